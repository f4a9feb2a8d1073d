/*
 * Moves the attached object each frame by the touch joystick's position, scaled by speed, frame
 * time and the saved thumbstick direction, then clamps it to a small box whose limits depend on
 * the zoom mode. SetZoom switches that mode and shows or hides the joystick GUI. Start must run
 * first to cache the transform and load the saved direction.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FGM148CameraControl : MonoBehaviour
{
	public GameObject @object;
	
	public float speed;
	
	public bool silenced;
	
	public bool knifeActive;
	
	public bool canNavigate;
	
	public int slowMoFactor;
	
	public Transform cameraTransform;
	
	public bool zoomedIn;
	
	public bool zoomedOut;
	
	public float thumbstickDirection;
	
	public float cameraX;
	
	public float flameOffset;
	
	public float grenadeOffset;
	
	public Joystick moveTouchPad;
	
	public FGM148CameraControl()
	{
		this.speed = 4f;
		this.slowMoFactor = 1;
	}

	public virtual void Start()
	{
		cameraTransform = ((Transform)(this.GetComponent(typeof(Transform))));
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
		// Defaults to 1; since the step is multiplied by this value, a stored negative value
		// reverses movement.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
	}

	public virtual void Update()
	{
		if (zoomedIn)
		{
			Vector3 moveDirection = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 posAbs = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// Step length follows the larger axis, e.g. joystick (0.3, -0.8) with speed 4 gives 4
			// * 0.8 = 3.2 per second.
			moveDirection *= speed * (posAbs.x > posAbs.y ? posAbs.x : posAbs.y);
			moveDirection *= Time.deltaTime;
			transform.position = transform.position + (moveDirection * thumbstickDirection);
			// A larger grenadeOffset pushes the right-hand limit further out.
			float clampedX = Mathf.Clamp(transform.position.x, -0.251f, 0.4f + grenadeOffset);
			Vector3 cam = transform.position;
			cam.x = clampedX;
			transform.position = cam;
			float clampedY = Mathf.Clamp(transform.position.y, 0.37f, 0.5f);
			Vector3 cam2 = transform.position;
			cam2.y = clampedY;
			transform.position = cam2;
		}
		else
		{
			Vector3 moveDirection = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 posAbs = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			moveDirection *= speed * (posAbs.x > posAbs.y ? posAbs.x : posAbs.y);
			// The unzoomed view moves five times faster for the same stick deflection.
			moveDirection *= Time.deltaTime * 5f;
			transform.position = transform.position + (moveDirection * thumbstickDirection);
			float clampedX = Mathf.Clamp(transform.position.x, -0.04f, 0.25f + grenadeOffset);
			Vector3 cam = transform.position;
			cam.x = clampedX;
			transform.position = cam;
			// Without zoom, Y is pinned and only X moves.
			float fixedY = 0.4f;
			Vector3 cam2 = transform.position;
			cam2.y = fixedY;
			transform.position = cam2;
		}
	}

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

	public virtual IEnumerator DecreaseFlameOffset()
	{
		// Steps down by 0.05 about every 0.016 seconds, e.g. 0.2 writes 0.2, 0.15, 0.1, 0.05, then
		// the loop ends.
		for (float timePassed = flameOffset; timePassed > 0; timePassed -= 0.05f)
		{
			Debug.Log("flameOffset is " + flameOffset);
			flameOffset = timePassed;
			yield return new WaitForSeconds(0.016f);
		}
		yield break;
	}

	public virtual void SetNavigate(bool canMove)
	{
		canNavigate = canMove;
	}

	public virtual void Main()
	{
	}
}
