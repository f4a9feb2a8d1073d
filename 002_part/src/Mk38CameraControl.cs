/*
 * Moves this object while zoomed in and not in sights view, driving it each frame from the
 * joystick position and clamping it to a fixed box. Start caches the transform, loads a direction
 * multiplier from player preferences, waits one frame, then hides the joystick GUI. SetZoom sets
 * the zoomedIn flag that gates Update and shows or hides that GUI.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Mk38CameraControl : MonoBehaviour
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

	public bool sightsViewActive;

	public float thumbstickDirection;

	public float cameraX;

	public Joystick moveTouchPad;

	public Mk38CameraControl()
	{
		this.speed = 4;
		this.slowMoFactor = 1;
	}

	public virtual IEnumerator Start()
	{
		this.cameraTransform = (Transform) GetComponent(typeof(Transform));
		// Defaults to 1 when no value is saved; it multiplies each step in Update, so a negative
		// value reverses movement.
		this.thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		yield return null;
		this.moveTouchPad.StartCoroutine_Auto(this.moveTouchPad.HideGUI());
	}

	public virtual void Update()
	{
		if (this.zoomedIn && !this.sightsViewActive)
		{
			Vector3 direction = this.cameraTransform.TransformDirection(new Vector3(this.moveTouchPad.position.x, this.moveTouchPad.position.y, 0f));
			Vector2 absStick = new Vector2(Mathf.Abs(this.moveTouchPad.position.x), Mathf.Abs(this.moveTouchPad.position.y));
			// Scales by the larger absolute axis: stick (0.3, -0.8) with speed 4 multiplies the
			// direction by 3.2.
			direction *= this.speed * ((absStick.x <= absStick.y) ? absStick.y : absStick.x);
			direction *= Time.deltaTime;
			transform.position = transform.position + direction * this.thumbstickDirection;
			Vector3 positionX = transform.position;
			// X and Y are clamped separately after the move; Z is never clamped.
			float clampedX = Mathf.Clamp(transform.position.x, -0.258468f, 0.256532f);
			positionX.x = clampedX;
			transform.position = positionX;
			Vector3 positionY = transform.position;
			float clampedY = Mathf.Clamp(transform.position.y, 0.29f, 0.52f);
			positionY.y = clampedY;
			transform.position = positionY;
		}
	}

	public virtual void SetZoom(bool i)
	{
		this.zoomedIn = i;
		if (this.zoomedIn)
		{
			this.moveTouchPad.StartCoroutine_Auto(this.moveTouchPad.FlashGUI());
		}
		else
		{
			this.moveTouchPad.StartCoroutine_Auto(this.moveTouchPad.HideGUI());
		}
	}

	public virtual void SetNavigate(bool canMove)
	{
		this.canNavigate = canMove;
	}

	public virtual void Main()
	{
	}
}
