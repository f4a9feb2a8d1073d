/*
 * Moves the camera object each frame from a touch joystick's position, but only while zoomed in or
 * while silenced or knifeActive is set; otherwise Update leaves it still. The step scales with
 * speed, the larger stick axis and the frame time, and is then multiplied by thumbstickDirection,
 * which is read from PlayerPrefs with a default of 1. Each mode clamps the position to its own
 * box. SetZoom switches zoom mode and flashes or hides the joystick's GUI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class M107CameraControl : MonoBehaviour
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
	public bool superZoom;
	public Joystick moveTouchPad;

	public virtual IEnumerator Start()
	{
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		// Every move is multiplied by this stored value, so a value of -1 would invert the stick.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		yield return null;
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}

	public virtual void Update()
	{
		if (zoomedIn)
		{
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			var aux = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// The direction is scaled by the larger absolute axis, so a stick at (0.3, -0.6)
			// multiplies it by speed * 0.6.
			direction *= speed * ((aux.x <= aux.y) ? aux.y : aux.x);
			direction *= Time.deltaTime;
			transform.position = transform.position + direction * thumbstickDirection;
			// superZoom uses a box that is wider on both axes than normal zoom.
			if (superZoom)
			{
				var pos = transform.position;
				pos.x = Mathf.Clamp(transform.position.x, -0.340f, 0.320f);
				transform.position = pos;
				pos = transform.position;
				pos.y = Mathf.Clamp(transform.position.y, 0.360f, 0.440f);
				transform.position = pos;
			}
			else
			{
				var pos = transform.position;
				pos.x = Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f);
				transform.position = pos;
				pos = transform.position;
				pos.y = Mathf.Clamp(transform.position.y, 0.370f, 0.410f);
				transform.position = pos;
			}
		}
		else if (silenced || knifeActive)
		{
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			var aux = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			direction *= speed * ((aux.x <= aux.y) ? aux.y : aux.x);
			direction *= Time.deltaTime;
			transform.position = transform.position + direction * thumbstickDirection;
			var pos = transform.position;
			pos.x = Mathf.Clamp(transform.position.x, -0.080f, 0.140f);
			transform.position = pos;
			pos = transform.position;
			// In this mode only horizontal movement remains, because y is pinned to a fixed height
			// after the x clamp.
			pos.y = 0.3999996f;
			transform.position = pos;
		}
	}

	public virtual void SetZoom(bool i)
	{
		zoomedIn = i;
		// Turning zoom off hides the stick's GUI, but Update still moves the camera if silenced or
		// knifeActive is set.
		if (zoomedIn)
			moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		else
			moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}

	public virtual void SetNavigate(bool canMove)
	{
		canNavigate = canMove;
	}
}
