/*
 * Pans the object from the on-screen joystick while zoomed in, clamped to a fixed box. Start
 * caches the transform and a saved direction sign, then hides the pad a frame later; SetZoom sets
 * the flag Update checks and flashes or hides the pad.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;

[System.Serializable]
public class NavyFlintlockCameraControl : MonoBehaviour
{
	public GameObject @object;

	public float speed = 4;

	public bool silenced;

	public bool canNavigate;

	public int slowMoFactor = 1;

	public Transform cameraTransform;

	public bool zoomedIn;

	public bool zoomedOut;

	public float thumbstickDirection;

	public float cameraX;

	public Joystick moveTouchPad;

	public virtual IEnumerator Start()
	{
		cameraTransform = ((Transform)GetComponent(typeof(Transform)));
		// Defaults to 1 when nothing is saved; Update multiplies movement by it.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		yield return null;
		moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
	}

	public virtual void Update()
	{
		if (zoomedIn)
		{
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 absJoyPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// Scales by the larger axis magnitude: joystick (0.3, -0.8) gives speed * 0.8.
			direction *= speed * ((absJoyPos.x <= absJoyPos.y) ? absJoyPos.y : absJoyPos.x);
			direction *= Time.deltaTime;
			transform.position += direction * thumbstickDirection;
			// X is clamped first so the Y floor below uses the final x.
			float clampedX = Mathf.Clamp(transform.position.x, -0.222f, 0.231f);
			Vector3 position = transform.position;
			position.x = clampedX;
			transform.position = position;
			// The floor rises with x: 0.33 at x = -0.222, about 0.481 at x = 0.231.
			float clampedY = Mathf.Clamp(transform.position.y, 0.33f + (transform.position.x + 0.222f) / 3, 0.488f);
			position = transform.position;
			position.y = clampedY;
			transform.position = position;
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
