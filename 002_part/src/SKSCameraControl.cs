/*
 * Moves the camera from a virtual joystick while zoomed in, or while silenced or knife mode is on,
 * keeping it in a narrow horizontal band at a fixed height. Start reads a stick-direction factor
 * and hides the joystick GUI after one frame. SetZoom sets the zoom flag that Update checks each
 * frame.
 */
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class SKSCameraControl : MonoBehaviour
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
		// Defaults to 1. A stored negative value reverses the stick motion applied in Update.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1f);
		yield return null;
		moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
	}

	public virtual void Update()
	{
		if (zoomedIn)
		{
			Vector3 largerAxis;
			Vector3 moveDirection = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 absJoyPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			Vector3 velocity = moveDirection * speed;
			// The raw stick vector is scaled again by its larger absolute axis, so speed grows
			// with deflection squared: stick (0.5, 0) at speed 4 gives 4 × 0.5 × 0.5 = 1 unit per
			// second.
			largerAxis = ((absJoyPos.x <= absJoyPos.y) ? new Vector3(absJoyPos.y, 0f, 0f) : new Vector3(absJoyPos.x, 0f, 0f));
			moveDirection = velocity * largerAxis.x;
			moveDirection = moveDirection * Time.deltaTime;
			transform.position = transform.position + moveDirection * thumbstickDirection;
			// Silenced or knife zoom allows a wider x range than plain zoom below. Only x is
			// clamped and y pinned, so z keeps whatever the movement gave it.
			if (silenced || knifeActive)
			{
				float x = Mathf.Clamp(transform.position.x, -0.268468f, 0.35f);
				Vector3 position = transform.position;
				position.x = x;
				position.y = 0.3999996f;
				transform.position = position;
				// Height is pinned here too, as in the other zoomed mode.
				return;
			}
			float clampedX = Mathf.Clamp(transform.position.x, -0.25f, 0.21f);
			Vector3 newPosition = transform.position;
			newPosition.x = clampedX;
			transform.position = newPosition;
			newPosition = transform.position;
			newPosition.y = 0.3999996f;
			transform.position = newPosition;
		}
		else if (silenced || knifeActive)
		{
			// When not zoomed, the same movement runs only for silenced or knife mode, with the
			// narrowest x range. With neither mode on, the camera does not move.
			Vector3 moveDirection = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 absJoyPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			Vector3 velocity = moveDirection * speed;
			Vector3 largerAxis = ((absJoyPos.x <= absJoyPos.y) ? new Vector3(absJoyPos.y, 0f, 0f) : new Vector3(absJoyPos.x, 0f, 0f));
			moveDirection = velocity * largerAxis.x;
			moveDirection = moveDirection * Time.deltaTime;
			transform.position = transform.position + moveDirection * thumbstickDirection;
			float clampedX = Mathf.Clamp(transform.position.x, -0.08f, 0.14f);
			Vector3 position = transform.position;
			position.x = clampedX;
			transform.position = position;
			position = transform.position;
			position.y = 0.3999996f;
			transform.position = position;
		}
	}

	public virtual void SetZoom(bool i)
	{
		zoomedIn = i;
		// The joystick GUI follows the flag on every call, even if the value is unchanged.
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
