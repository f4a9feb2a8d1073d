/*
 * Moves this object in its own screen plane from a touch joystick, and keeps it inside fixed
 * bounds. Start reads a saved direction multiplier and hides the pad's GUI after one frame. Each
 * frame, Update moves the object only when zoomed in, or when silenced or knifeActive is set.
 * SetZoom switches the mode and shows or hides the pad's GUI to match.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class AUGCameraControl : MonoBehaviour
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
		// The joystick input is turned into directions in this object's own frame, because this is
		// its own transform.
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		// Defaults to 1. A negative saved value reverses every move made in Update.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		yield return null;
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}

	public virtual void Update()
	{
		if (zoomedIn)
		{
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 axes = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// Speed scales with the larger axis. For example, pad (0.5, -0.8) with speed 4 gives a
			// factor of 4 × 0.8 = 3.2.
			direction *= speed * ((axes.x > axes.y) ? axes.x : axes.y);
			direction *= Time.deltaTime;
			transform.position = transform.position + direction * thumbstickDirection;
			// While zoomed in, either flag gives a wider x range and a fixed height instead of a
			// clamped one.
			if (silenced || knifeActive)
			{
				float x = Mathf.Clamp(transform.position.x, -0.268468f, 0.35f);
				Vector3 position = transform.position;
				position.x = x;
				transform.position = position;
				position = transform.position;
				position.y = 0.3999996f;
				transform.position = position;
			}
			else
			{
				float x = Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f);
				Vector3 position = transform.position;
				position.x = x;
				transform.position = position;
				float y = Mathf.Clamp(transform.position.y, 0.36f, 0.42f);
				position = transform.position;
				position.y = y;
				transform.position = position;
			}
		}
		else if (silenced || knifeActive)
		{
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 axes = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			direction *= speed * ((axes.x > axes.y) ? axes.x : axes.y);
			direction *= Time.deltaTime;
			transform.position = transform.position + direction * thumbstickDirection;
			float x = Mathf.Clamp(transform.position.x, -0.08f, 0.14f);
			Vector3 position = transform.position;
			position.x = x;
			transform.position = position;
			position = transform.position;
			position.y = 0.3999996f;
			transform.position = position;
		}
	}

	public virtual void SetZoom(bool i)
	{
		// Update uses the new mode from the next frame on.
		zoomedIn = i;
		if (zoomedIn)
		{
			moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		}
		else
		{
			moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
		}
	}

	public virtual void SetNavigate(bool canMove)
	{
		canNavigate = canMove;
	}
}
