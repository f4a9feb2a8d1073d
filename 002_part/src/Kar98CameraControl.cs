/*
 * Moves this object from a touch joystick's position, clamping x to fixed ranges and pinning y to
 * a fixed height. Movement happens only while zoomed in, or while silenced or knife is active.
 * Start caches the transform, reads a stored direction multiplier, waits one frame, then hides the
 * joystick GUI. SetZoom switches the zoomed flag and shows or hides the pad.
 */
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
		yield return null;
		moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
	}

	public virtual void Update()
	{
		if (zoomedIn)
		{
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 axes = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// The pad vector is scaled by speed times its larger absolute axis. With speed 4 and
			// pad (0.5, -0.8), the factor is 4 × 0.8 = 3.2, so the vector becomes (1.6, -2.56) per
			// second before the deltaTime step.
			direction *= speed * (axes.x > axes.y ? axes.x : axes.y);
			direction *= Time.deltaTime;
			transform.position = transform.position + direction * thumbstickDirection;
			// When silenced or the knife is active, the right x limit is wider (0.35 instead of
			// 0.231532).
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
				position = transform.position;
				position.y = 0.3999996f;
				transform.position = position;
			}
		}
		else if (silenced || knifeActive)
		{
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 axes = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			direction *= speed * (axes.x > axes.y ? axes.x : axes.y);
			direction *= Time.deltaTime;
			transform.position = transform.position + direction * thumbstickDirection;
			// While following a grenade, x is left unclamped, but y is still pinned below.
			if (!followingGrenade)
			{
				float x = Mathf.Clamp(transform.position.x, -0.08f, 0.18f);
				Vector3 position = transform.position;
				position.x = x;
				transform.position = position;
			}
			Vector3 positionY = transform.position;
			positionY.y = 0.3999996f;
			transform.position = positionY;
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
