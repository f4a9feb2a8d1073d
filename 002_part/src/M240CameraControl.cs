/*
 * Moves this object's transform in its local X/Y plane from a touch joystick each frame, and only
 * while zoomed in or while silenced or knifeActive is set. The flags pick which clamp box bounds
 * the result. SetZoom switches between the zoomed and unzoomed branches of Update and shows or
 * hides the joystick GUI to match. Start must run first so that cameraTransform and
 * thumbstickDirection are set before movement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class M240CameraControl : MonoBehaviour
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

	public virtual IEnumerator Start()
	{
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		// A multiplier on every movement step, defaulting to 1 when no preference is stored; a
		// stored -1 would reverse the stick.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		// Waits one frame before hiding the joystick GUI.
		yield return null;
		moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
	}

	public virtual void Update()
	{
		if (zoomedIn)
		{
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 absJoyPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// Scales the vector by the larger axis deflection rather than its length, e.g. speed 4
			// and stick (0.3, -0.8) gives a factor of 4 × 0.8 = 3.2.
			direction *= speed * ((absJoyPos.x <= absJoyPos.y) ? absJoyPos.y : absJoyPos.x);
			// Multiplying by frame time makes the speed per second rather than per frame.
			direction *= Time.deltaTime;
			transform.position = transform.position + direction * thumbstickDirection;
			if (silenced || knifeActive)
			{
				// In this mode only X is clamped and Y is pinned to the top of the range used in
				// the other zoomed branch.
				float clampedX = Mathf.Clamp(transform.position.x, -0.268468f, 0.35f);
				Vector3 position = transform.position;
				position.x = clampedX;
				transform.position = position;
				float pinnedY = 0.3999996f;
				Vector3 position2 = transform.position;
				position2.y = pinnedY;
				transform.position = position2;
			}
			else
			{
				float clampedX = Mathf.Clamp(transform.position.x, -0.24f, 0.231532f);
				Vector3 position3 = transform.position;
				position3.x = clampedX;
				transform.position = position3;
				float clampedY = Mathf.Clamp(transform.position.y, 0.345f, 0.3999996f);
				Vector3 position4 = transform.position;
				position4.y = clampedY;
				transform.position = position4;
			}
		}
		else if (silenced || knifeActive)
		{
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 absJoyPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			direction *= speed * ((absJoyPos.x <= absJoyPos.y) ? absJoyPos.y : absJoyPos.x);
			direction *= Time.deltaTime;
			transform.position = transform.position + direction * thumbstickDirection;
			float clampedX = Mathf.Clamp(transform.position.x, -0.08f, 0.14f);
			Vector3 position5 = transform.position;
			position5.x = clampedX;
			transform.position = position5;
			float pinnedY = 0.3999996f;
			Vector3 position6 = transform.position;
			position6.y = pinnedY;
			transform.position = position6;
		}
	}

	public virtual void SetZoom(bool i)
	{
		// Update reads this flag each frame, so the change takes effect on the next frame.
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
