/*
 * Moves this object's transform from a Joystick's position while zoomed in and keeps it inside a
 * sloped, bounded region. Start caches the transform and a stored direction multiplier, waits one
 * frame, then hides the pad. SetZoom switches zoom on or off and flashes or hides the pad to
 * match.
 */
using System;
using UnityEngine;

[Serializable]
public class MagnumCameraControl : MonoBehaviour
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

	public MagnumCameraControl()
	{
		speed = 4f;
		slowMoFactor = 1;
	}

	public virtual System.Collections.IEnumerator Start()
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
			Vector2 absStick = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// Scales by the larger axis magnitude, e.g. stick (0.3, -0.8) at speed 4 gives 3.2.
			direction *= speed * ((absStick.x <= absStick.y) ? absStick.y : absStick.x);
			direction *= Time.deltaTime;
			transform.position = transform.position + direction * thumbstickDirection;
			float clampedX = Mathf.Clamp(transform.position.x, -0.222f, 0.231f);
			Vector3 position = transform.position;
			position.x = clampedX;
			transform.position = position;
			// The Y floor rises with X, from 0.33 at x=-0.222 to about 0.481 at x=0.231, so it
			// stays under the 0.488 cap; X is clamped first to keep this true.
			float clampedY = Mathf.Clamp(transform.position.y, 0.33f + (transform.position.x + 0.222f) / 3f, 0.488f);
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
