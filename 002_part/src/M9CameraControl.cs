/*
 * Pans the attached object from a touch joystick each frame and keeps it inside fixed bounds.
 * Start caches the transform, hides the pad and reads the stored thumbstick direction. Update then
 * moves the object only while zoomed in, or while silenced and not zoomed out, and picks the clamp
 * region from the zoomedIn and silenced flags. SetZoom switches zoomedIn and shows or hides the
 * pad to match.
 */
using System;
using UnityEngine;

[Serializable]
public class M9CameraControl : MonoBehaviour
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

	public M9CameraControl()
	{
		speed = 4f;
		slowMoFactor = 1;
	}

	public virtual void Start()
	{
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
		// The stored value multiplies every move in Update, so a negative value reverses the pad's
		// direction. It defaults to 1 when unset.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
	}

	public virtual void Update()
	{
		if (zoomedIn)
		{
			// Pad input is turned from camera-local to world axes, then scaled by speed times the
			// larger absolute axis. For example, speed 4 and pad (0.5, -0.8) give 3.2 times the
			// vector per second.
			Vector3 movement = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 absPosition = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			movement *= speed * ((absPosition.x <= absPosition.y) ? absPosition.y : absPosition.x);
			movement *= Time.deltaTime;
			transform.position = transform.position + movement * thumbstickDirection;
			if (silenced)
			{
				float clampedX = Mathf.Clamp(transform.position.x, -0.268468f, 0.65f);
				Vector3 position = transform.position;
				position.x = clampedX;
				transform.position = position;
				// At or past this x, y is pinned at the top. Left of it, y has a floor that rises
				// with x.
				if (!(transform.position.x >= 0.3303f))
				{
					// The floor rises with x: at x = -0.269 it is 0.15, and at x = 0.231 it is
					// about 0.483.
					float clampedY = Mathf.Clamp(transform.position.y, 0.15f + (transform.position.x + 0.269f) / 1.5f, 0.55f);
					Vector3 positionY = transform.position;
					positionY.y = clampedY;
					transform.position = positionY;
				}
				else
				{
					float fixedY = 0.55f;
					Vector3 positionY = transform.position;
					positionY.y = fixedY;
					transform.position = positionY;
				}
			}
			else
			{
				// X is clamped first so the y floor below is computed from the clamped x.
				float clampedX = Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f);
				Vector3 position = transform.position;
				position.x = clampedX;
				transform.position = position;
				float clampedY = Mathf.Clamp(transform.position.y, 0.15f + (transform.position.x + 0.269f) / 1.5f, 0.55f);
				Vector3 positionY = transform.position;
				positionY.y = clampedY;
				transform.position = positionY;
			}
		}
		else if (silenced && !zoomedOut)
		{
			// When silenced but not zoomed, only x pans, within a narrower range, and y is held
			// fixed.
			Vector3 movement = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 absPosition = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			movement *= speed * ((absPosition.x <= absPosition.y) ? absPosition.y : absPosition.x);
			movement *= Time.deltaTime;
			transform.position = transform.position + movement * thumbstickDirection;
			float clampedX = Mathf.Clamp(transform.position.x, -0.018f, 0.45f);
			Vector3 position = transform.position;
			position.x = clampedX;
			transform.position = position;
			float fixedY = 0.3999996f;
			Vector3 positionY = transform.position;
			positionY.y = fixedY;
			transform.position = positionY;
		}
	}

	/// <summary>
	/// Sets zoomedIn, which Update reads each frame. It flashes the pad when zooming in and hides
	/// it when zooming out.
	/// </summary>
	public virtual void SetZoom(bool i)
	{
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

	public virtual void Main()
	{
	}
}
