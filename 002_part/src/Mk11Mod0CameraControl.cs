/*
 * Moves this object each frame from a virtual thumbstick's position, scaled by speed, frame time
 * and a stored sign, then limits the result to bounds chosen by zoom, silenced or knife mode and
 * grenade following. Start caches the transform, reads the sign from player prefs and hides the
 * stick's GUI one frame later. SetZoom switches the zoom flag and flashes or hides that GUI.
 * Update reads moveTouchPad, so it must be assigned before this component runs.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class Mk11Mod0CameraControl : MonoBehaviour
{
	public GameObject @object;

	public float speed;

	public bool silenced;

	public bool knifeActive;

	public bool canNavigate;

	public bool followingGrenade;

	public int slowMoFactor;

	public Transform cameraTransform;

	public bool zoomedIn;

	public bool zoomedOut;

	public float thumbstickDirection;

	public float cameraX;

	public Joystick moveTouchPad;

	public Mk11Mod0CameraControl()
	{
		speed = 4f;
		slowMoFactor = 1;
	}

	public virtual IEnumerator Start()
	{
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		// Defaults to 1 when no value is saved; a value of -1 reverses every stick movement,
		// because it multiplies the step in Update.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		// Waits one frame before hiding the stick GUI.
		yield return null;
		moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
	}

	public virtual void Update()
	{
		if (zoomedIn)
		{
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 absStick = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// The step is scaled by the larger stick axis: stick (0.3, -0.8) with speed 4
			// multiplies the direction by 3.2.
			direction *= speed * ((!(absStick.x > absStick.y)) ? absStick.y : absStick.x);
			direction *= Time.deltaTime;
			transform.position = transform.position + direction * thumbstickDirection;
			// When zoomed in with the silencer or knife, Y is pinned instead of clamped.
			if (silenced || knifeActive)
			{
				float clampedX = Mathf.Clamp(transform.position.x, -0.28f, 0.3f);
				Vector3 positionX = transform.position;
				positionX.x = clampedX;
				transform.position = positionX;
				float fixedY = 0.3999996f;
				Vector3 positionY = transform.position;
				positionY.y = fixedY;
				transform.position = positionY;
			}
			else
			{
				float clampedX = Mathf.Clamp(transform.position.x, -0.28f, 0.231532f);
				Vector3 positionX = transform.position;
				positionX.x = clampedX;
				transform.position = positionX;
				float clampedY = Mathf.Clamp(transform.position.y, 0.36f, 0.46f);
				Vector3 positionY = transform.position;
				positionY.y = clampedY;
				transform.position = positionY;
			}
		}
		else
		{
			// Without zoom, the camera moves only in silenced or knife mode.
			if (!silenced && !knifeActive)
			{
				return;
			}
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 absStick = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			direction *= speed * ((!(absStick.x > absStick.y)) ? absStick.y : absStick.x);
			direction *= Time.deltaTime;
			// While following a grenade, stick input is ignored, but X may range up to 5.
			if (!followingGrenade)
			{
				transform.position = transform.position + direction * thumbstickDirection;
			}
			if (!followingGrenade)
			{
				float clampedX = Mathf.Clamp(transform.position.x, -0.02f, 0.1f);
				Vector3 positionX = transform.position;
				positionX.x = clampedX;
				transform.position = positionX;
			}
			else
			{
				float clampedX = Mathf.Clamp(transform.position.x, -0.02f, 5f);
				Vector3 positionX = transform.position;
				positionX.x = clampedX;
				transform.position = positionX;
			}
			float fixedY = 0.3999996f;
			Vector3 positionY = transform.position;
			positionY.y = fixedY;
			transform.position = positionY;
		}
	}

	public virtual void SetZoom(bool i)
	{
		zoomedIn = i;
		if (zoomedIn)
		{
			moveTouchPad.StartCoroutine_Auto(moveTouchPad.FlashGUI());
		}
		else
		{
			moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
		}
	}

	public virtual void SetNavigate(bool canMove)
	{
		canNavigate = canMove;
	}

	public virtual void Main()
	{
	}
}
