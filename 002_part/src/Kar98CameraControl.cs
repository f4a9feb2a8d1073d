using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class Kar98CameraControl : MonoBehaviour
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

	public Kar98CameraControl()
	{
		speed = 4f;
		slowMoFactor = 1;
	}

	public virtual IEnumerator Start()
	{
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		// Waits one frame before hiding the thumbstick, so it starts hidden until the first zoom
		// in.
		yield return null;
		moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
	}

	public virtual void Update()
	{
		if (zoomedIn)
		{
			Vector3 vector = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 vector2 = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			vector *= speed * (vector2.x > vector2.y ? vector2.x : vector2.y);
			vector *= Time.deltaTime;
			// Pan offset: a touch-pad reading of (0.5, 0.2) at speed 4 scales the view-space
			// direction by 4 × 0.5 = 2, then by deltaTime, so the pan rate follows the larger
			// stick axis.
			transform.position = transform.position + vector * thumbstickDirection;
			// Silenced and knife modes allow a wider right limit (0.35) than the default zoomed
			// range (up to 0.231532).
			if (silenced || knifeActive)
			{
				float x = Mathf.Clamp(transform.position.x, -0.268468f, 0.35f);
				Vector3 position = transform.position;
				position.x = x;
				transform.position = position;
				Vector3 position2 = transform.position;
				position2.y = 0.3999996f;
				transform.position = position2;
			}
			else
			{
				float x2 = Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f);
				Vector3 position3 = transform.position;
				position3.x = x2;
				transform.position = position3;
				Vector3 position4 = transform.position;
				position4.y = 0.3999996f;
				transform.position = position4;
			}
		}
		else if (silenced || knifeActive)
		{
			Vector3 vector7 = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 vector8 = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			vector7 *= speed * (vector8.x > vector8.y ? vector8.x : vector8.y);
			vector7 *= Time.deltaTime;
			transform.position = transform.position + vector7 * thumbstickDirection;
			// While a grenade is being followed, horizontal movement is not clamped; the height is
			// still pinned below.
			if (!followingGrenade)
			{
				float num6 = Mathf.Clamp(transform.position.x, -0.08f, 0.18f);
				Vector3 position5 = transform.position;
				position5.x = num6;
				transform.position = position5;
			}
			// Height is reset every frame in this mode, so vertical stick input never changes the
			// view height.
			Vector3 position6 = transform.position;
			position6.y = 0.3999996f;
			transform.position = position6;
		}
	}

	/// <summary>
	/// Shows the thumbstick on zoom in and hides it on zoom out.
	/// </summary>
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
