/*
 * Moves the camera in a plane from a touch joystick and keeps it inside fixed bounds that depend
 * on whether the silenced setup is active. Start hides the joystick and reads a saved direction
 * multiplier that defaults to 1. SetZoom switches zoom and shows or hides the joystick to match.
 * Each frame, Update scales the stick input by speed and frame time, applies it, then clamps x and
 * y.
 */
using System;
using UnityEngine;

[Serializable]
public class OldColtConversionCameraControl : MonoBehaviour
{
	public GameObject @object;

	public float speed;

	public bool silenced;

	public bool canNavigate;

	public int slowMoFactor;

	public Transform cameraTransform;

	public bool zoomedIn;

	public bool zoomedOut;

	public float thumbstickDirection;

	public float cameraX;

	public Joystick moveTouchPad;

	public OldColtConversionCameraControl()
	{
		speed = 4f;
		slowMoFactor = 1;
	}

	public void Start()
	{
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
	}

	public void Update()
	{
		if (zoomedIn)
		{
			Vector3 move = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 stick = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// Uses the larger axis magnitude, so a stick at (0.3, -0.8) moves at 0.8 × speed.
			move *= speed * ((stick.x <= stick.y) ? stick.y : stick.x);
			move *= Time.deltaTime;
			base.transform.position = base.transform.position + move * thumbstickDirection;
			Vector3 position = base.transform.position;
			if (silenced)
			{
				position.x = Mathf.Clamp(position.x, -0.268468f, 0.65f);
				base.transform.position = position;
				position = base.transform.position;
				// The y floor rises with x: it is 0.15 at x = -0.269 and about 0.483 at x = 0.231.
				// Past x = 0.3303, y is pinned to the 0.55 ceiling.
				if (!(position.x >= 0.3303f))
				{
					position.y = Mathf.Clamp(position.y, 0.15f + (position.x + 0.269f) / 1.5f, 0.55f);
				}
				else
				{
					position.y = 0.55f;
				}
				base.transform.position = position;
			}
			else
			{
				position.x = Mathf.Clamp(position.x, -0.268468f, 0.231532f);
				base.transform.position = position;
				position = base.transform.position;
				position.y = Mathf.Clamp(position.y, 0.15f + (position.x + 0.269f) / 1.5f, 0.55f);
				base.transform.position = position;
			}
		}
		else if (silenced && !zoomedOut)
		{
			// When not zoomed in, but silenced and not zoomed out, the camera slides only along x
			// and y stays fixed.
			Vector3 move = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 stick = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			move *= speed * ((stick.x <= stick.y) ? stick.y : stick.x);
			move *= Time.deltaTime;
			base.transform.position = base.transform.position + move * thumbstickDirection;
			Vector3 position = base.transform.position;
			position.x = Mathf.Clamp(position.x, -0.018f, 0.45f);
			base.transform.position = position;
			position = base.transform.position;
			position.y = 0.3999996f;
			base.transform.position = position;
		}
	}

	public void SetZoom(bool i)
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

	public void SetNavigate(bool canMove)
	{
		canNavigate = canMove;
	}

	public void Main()
	{
	}
}
