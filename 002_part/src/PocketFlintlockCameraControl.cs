/*
 * Pans this object with a touch joystick while zoomed in and keeps it inside a fixed region. Start
 * caches the transform and reads a stored direction multiplier. SetZoom sets the zoomedIn flag
 * that gates all movement in Update, and starts the pad's FlashGUI or HideGUI coroutine.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
[Serializable]
public class PocketFlintlockCameraControl : MonoBehaviour
{
	public PocketFlintlockCameraControl ()
	{
		this.speed = 4;
		this.slowMoFactor = 1;
	}

	public virtual IEnumerator Start()
	{
		this.cameraTransform = (Transform)this.GetComponent(typeof(Transform));
		this.thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		// Waits one frame, so HideGUI is started on the next frame rather than inside Start.
		yield return null;
		this.moveTouchPad.StartCoroutine_Auto(this.moveTouchPad.HideGUI());
	}

	public virtual void Update()
	{
		if (this.zoomedIn) {
			UnityEngine.Vector3 dir = this.cameraTransform.TransformDirection(new UnityEngine.Vector3(this.moveTouchPad.position.x, this.moveTouchPad.position.y, 0f));
			UnityEngine.Vector2 absJoy = new UnityEngine.Vector2(Mathf.Abs(this.moveTouchPad.position.x), Mathf.Abs(this.moveTouchPad.position.y));
			// Speed scales with the larger joystick axis. For position (0.3, -0.6), the factor is
			// 0.6 * speed, which is 2.4 at the default of 4.
			dir = dir * (this.speed * (absJoy.x <= absJoy.y? absJoy.y : absJoy.x));
			dir = dir * Time.deltaTime;
			// A negative stored thumbstickDirection reverses the pan.
			this.transform.position = this.transform.position + dir * this.thumbstickDirection;
			float clampedX = Mathf.Clamp(this.transform.position.x, -0.222f, 0.231f);
			UnityEngine.Vector3 newPosition = this.transform.position;
			newPosition.x = clampedX;
			this.transform.position = newPosition;
			// Uses the already clamped x. The lower y bound rises from 0.33 at x = -0.222 to about
			// 0.481 at x = 0.231.
			float clampedY = Mathf.Clamp(this.transform.position.y, 0.33f + (this.transform.position.x + 0.222f) / 3, 0.488f);
			newPosition = this.transform.position;
			newPosition.y = clampedY;
			this.transform.position = newPosition;
		}
	}

	public virtual void SetZoom(bool i)
	{
		this.zoomedIn = i;
		if (this.zoomedIn) this.moveTouchPad.StartCoroutine_Auto(this.moveTouchPad.FlashGUI()); else this.moveTouchPad.StartCoroutine_Auto(this.moveTouchPad.HideGUI());
	}

	public virtual void SetNavigate(bool canMove)
	{
		this.canNavigate = canMove;
	}

	public virtual void Main()
	{
	}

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
}
