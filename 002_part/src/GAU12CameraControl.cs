/*
 * Moves this object each frame from a touch joystick's position, scaling by speed, the larger axis
 * magnitude and frame time, then clamping it to one of two ranges chosen by zoomedIn. SetZoom
 * switches that flag and starts the pad's FlashGUI or HideGUI coroutine. Start reads the saved
 * thumbstickDirection and starts HideGUI one frame later. DecreaseFlameOffset lowers flameOffset
 * in steps over time.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class GAU12CameraControl : MonoBehaviour
{
	public GameObject @object;

	public float speed = 4;

	public bool silenced;

	public bool knifeActive;

	public bool canNavigate;

	public int slowMoFactor = 1;

	public Transform cameraTransform;

	public bool zoomedIn;

	public bool zoomedOut;

	public float thumbstickDirection;

	public float cameraX;

	public float flameOffset;

	public Joystick moveTouchPad;

	public virtual IEnumerator Start()
	{
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		// Defaults to 1 when nothing is saved; it multiplies every move, so a negative value
		// inverts the controls.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		yield return null;
		moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
	}

	public virtual void Update()
	{
		if (zoomedIn)
		{
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 axes = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// The larger absolute axis scales a vector that already carries the pad's length: a
			// pad at (0.3, -0.8) with speed 4 gives a factor of 3.2.
			direction *= speed * ((!(axes.x > axes.y)) ? axes.y : axes.x);
			direction *= Time.deltaTime;
			transform.position = transform.position + direction * thumbstickDirection;
			float x = Mathf.Clamp(transform.position.x, -0.25f, 0.4f);
			Vector3 position = transform.position;
			position.x = x;
			transform.position = position;
			float y = Mathf.Clamp(transform.position.y, 0.36f, 0.5f);
			position = transform.position;
			position.y = y;
			transform.position = position;
		}
		else
		{
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 axes = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			direction *= speed * ((!(axes.x > axes.y)) ? axes.y : axes.x);
			direction *= Time.deltaTime;
			transform.position = transform.position + direction * thumbstickDirection;
			float x = Mathf.Clamp(transform.position.x, -0.025f, 0.076f);
			Vector3 position = transform.position;
			position.x = x;
			transform.position = position;
			position = transform.position;
			// Out of zoom, height is fixed and only x moves.
			position.y = 0.3999996f;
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

	public virtual IEnumerator DecreaseFlameOffset()
	{
		float i = flameOffset;
		// flameOffset is set before each 0.05 step, so it stops at the last positive value: 0.12
		// ends at 0.02, and zero or less does nothing.
		while (i > 0)
		{
			Debug.Log(RuntimeServices.op_Addition("flameOffset is ", flameOffset));
			flameOffset = i;
			yield return new WaitForSeconds(0.016f);
			i -= 0.05f;
		}
	}

	public virtual void SetNavigate(bool canMove)
	{
		canNavigate = canMove;
	}

	public virtual void ReloadCamera()
	{
	}

	public virtual void Main()
	{
	}
}
