/*
 * Moves this object within a bounded area from touch-joystick input, only while zoomed in. SetZoom
 * toggles that mode and flashes or hides the joystick GUI; Start loads a saved direction
 * multiplier and hides the GUI a frame later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SW357CameraControl : MonoBehaviour {
	public GameObject @object;
	public float speed = 4f;
	public bool silenced;
	public bool canNavigate;
	public int slowMoFactor = 1;
	public Transform cameraTransform;
	public bool zoomedIn;
	public bool zoomedOut;
	public float thumbstickDirection;
	public float cameraX;
	public Joystick moveTouchPad;
	public IEnumerator Start() {
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		// Defaults to 1 when nothing is saved; a negative value reverses the movement applied in
		// Update.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		yield return null;
		moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
	}

	public void Update() {
		if (zoomedIn) {
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 absJoyPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// The larger absolute axis sets the magnitude, so a pad at (0.6, -0.3) with speed 4
			// scales the direction by 2.4.
			direction *= speed * (absJoyPos.x > absJoyPos.y ? absJoyPos.x : absJoyPos.y);
			direction *= Time.deltaTime;
			transform.position = transform.position + direction * thumbstickDirection;
			Vector3 position = this.transform.position;
			position.x = Mathf.Clamp(this.transform.position.x, -0.222f, 0.231f);
			this.transform.position = position;
			position = this.transform.position;
			// The lower limit climbs with the already clamped x, from 0.33 at x = -0.222 to about
			// 0.481 at x = 0.231.
			position.y = Mathf.Clamp(this.transform.position.y, 0.33f + (this.transform.position.x + 0.222f) / 3f, 0.488f);
			this.transform.position = position;
		}
	}

	public void SetZoom(bool i) {
		zoomedIn = i;
		if (zoomedIn) moveTouchPad.StartCoroutine_Auto(moveTouchPad.FlashGUI());
		else moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
	}

	public void SetNavigate(bool canMove) {
		canNavigate = canMove;
	}

	public void Main() {
	}
}
