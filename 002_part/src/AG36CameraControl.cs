/*
 * Moves this object from the touch joystick, but only while zoomed in or while silenced or
 * knifeActive is set. Each frame the pad's x and y are turned into world space by the camera
 * transform and scaled by speed, deltaTime and thumbstickDirection. The position is then clamped
 * to a small box that depends on those three flags. SetZoom switches between the two modes and
 * shows or hides the pad.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class AG36CameraControl : MonoBehaviour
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

	/// <summary>
	/// Loads thumbstickDirection from PlayerPrefs, defaulting to 1, so a stored -1 reverses
	/// movement. The pad is hidden only after one yielded frame.
	/// </summary>
	public virtual IEnumerator Start()
	{
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		yield return null;
		moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
	}

	public virtual void Update()
	{
		if (zoomedIn)
		{
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 axes = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// The vector is scaled by the larger absolute axis, not normalized. For example, pad
			// (0.3, -0.8) with speed 4 becomes the transformed (0.3, -0.8, 0) times 4 times 0.8,
			// then times deltaTime.
			direction = direction * speed * ((!(axes.x > axes.y)) ? axes.y : axes.x);
			direction *= Time.deltaTime;
			transform.position = transform.position + direction * thumbstickDirection;
			// With silenced or knife, x may reach 0.35 and y is pinned instead of clamped.
			if (silenced || knifeActive)
			{
				float xPos = Mathf.Clamp(transform.position.x, -0.268468f, 0.35f);
				Vector3 position = transform.position;
				position.x = xPos;
				transform.position = position;
				position = transform.position;
				position.y = 0.3999996f;
				transform.position = position;
			}
			else
			{
				float xPos = Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f);
				Vector3 position = transform.position;
				position.x = xPos;
				transform.position = position;
				float yPos = Mathf.Clamp(transform.position.y, 0.38f, 0.44f);
				position = transform.position;
				position.y = yPos;
				transform.position = position;
			}
		}
		else if (silenced || knifeActive)
		{
			// Outside zoom, movement is allowed only for silenced or knife, in a narrower x range
			// of -0.08 to 0.14 with y pinned.
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 axes = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			direction = direction * speed * ((!(axes.x > axes.y)) ? axes.y : axes.x);
			direction *= Time.deltaTime;
			transform.position = transform.position + direction * thumbstickDirection;
			float xPos = Mathf.Clamp(transform.position.x, -0.08f, 0.14f);
			Vector3 position = transform.position;
			position.x = xPos;
			transform.position = position;
			position = transform.position;
			position.y = 0.3999996f;
			transform.position = position;
		}
	}

	public virtual void SetZoom(bool i)
	{
		zoomedIn = i;
		// Zooming in flashes the pad GUI, and zooming out hides it, so the pad is shown only while
		// it can move the view.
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
