/*
 * Moves this object each frame from a touch joystick, but only while zoomed in or in silenced or
 * knife mode. The stick vector is turned into world space by the cached transform, then scaled by
 * speed, the larger stick axis, frame time and a stored sign. The result is clamped to a box whose
 * limits depend on the mode. SetZoom switches zoom and flashes or hides the joystick GUI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MP40CameraControl : MonoBehaviour
{
	public GameObject @object;

	public float speed = 4f;

	public bool silenced;

	public bool knifeActive;

	public bool canNavigate;

	public int slowMoFactor = 1;

	public Transform cameraTransform;

	public bool zoomedIn;

	public bool zoomedOut;

	public float thumbstickDirection;

	public float cameraX;

	public Joystick moveTouchPad;

	public MP40CameraControl()
	{
	}

	public virtual IEnumerator Start()
	{
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		// Defaults to 1 when never saved; it multiplies each movement, so a stored -1 reverses the
		// stick.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		yield return null;
		// Runs after a one-frame wait and hides the joystick GUI until SetZoom flashes it.
		moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
	}

	public virtual void Update()
	{
		if (zoomedIn)
		{
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 absStick = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// Scales by the larger absolute stick axis: speed 4 and stick (0.3, -0.8) multiply the
			// direction by 3.2.
			direction *= speed * ((!(absStick.x > absStick.y)) ? absStick.y : absStick.x);
			direction *= Time.deltaTime;
			transform.position += direction * thumbstickDirection;
			// Silenced or knife mode narrows x to ±0.12 and pins y at 0.44, returning before the
			// clamps below.
			if (silenced || knifeActive)
			{
				float narrowX = Mathf.Clamp(transform.position.x, -0.12f, 0.12f);
				Vector3 narrowPosition = transform.position;
				narrowPosition.x = narrowX;
				transform.position = narrowPosition;
				float fixedY = 0.44f;
				Vector3 positionY = transform.position;
				positionY.y = fixedY;
				transform.position = positionY;
				return;
			}
			float clampedX = Mathf.Clamp(transform.position.x, -0.25f, 0.2f);
			Vector3 positionX = transform.position;
			positionX.x = clampedX;
			transform.position = positionX;
			if (!(transform.position.x < 0f))
			{
				// The y floor rises with |x|, faster on the right: at x = 0.2 it reaches 0.46 and
				// pins y there; at x = -0.25 it is about 0.399.
				float clampedY = Mathf.Clamp(transform.position.y, 0.26f + Mathf.Abs(transform.position.x), 0.46f);
				Vector3 positionY = transform.position;
				positionY.y = clampedY;
				transform.position = positionY;
			}
			else
			{
				float clampedY = Mathf.Clamp(transform.position.y, 0.26f + Mathf.Abs(transform.position.x) / 1.8f, 0.46f);
				Vector3 positionY = transform.position;
				positionY.y = clampedY;
				transform.position = positionY;
			}
		}
		else if (silenced || knifeActive)
		{
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 absStick = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			direction *= speed * ((!(absStick.x > absStick.y)) ? absStick.y : absStick.x);
			direction *= Time.deltaTime;
			transform.position += direction * thumbstickDirection;
			float clampedX = Mathf.Clamp(transform.position.x, -0.12f, 0.12f);
			Vector3 positionX = transform.position;
			positionX.x = clampedX;
			transform.position = positionX;
			float clampedY = Mathf.Clamp(transform.position.y, 0.255f, 0.55f);
			Vector3 positionY = transform.position;
			positionY.y = clampedY;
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
