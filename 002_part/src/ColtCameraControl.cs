/*
 * Moves this object from touch-joystick input while zoomed in, or while silenced and not zoomed
 * out, then clamps the result to fixed bounds. Each move is scaled by speed, by the larger
 * joystick axis, by frame time and by a saved direction sign. Start must run first, because it
 * fills cameraTransform and thumbstickDirection. SetZoom switches between the two movement modes
 * and starts the touch pad's show or hide coroutine.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ColtCameraControl : MonoBehaviour {
	
	/// player properties
	public GameObject @object;
	public float speed = 4;
	
	public bool silenced;
	public bool canNavigate;
	public int slowMoFactor = 1;

	/// camera properties
	public Transform cameraTransform;
	public bool zoomedIn;
	public bool zoomedOut;
	
	public float thumbstickDirection;
	public float cameraX;
	public Joystick moveTouchPad;
	
	public void Start(){
		cameraTransform = GetComponent(typeof(Transform)) as Transform;
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
		// Defaults to 1 when no value is saved; a negative saved value reverses movement.
		thumbstickDirection = PlayerPrefs.GetFloat ("thumbstickDirection", 1);
	}

	public void Update() {	
		if (zoomedIn == true) {
			var direction = new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0);
			direction = cameraTransform.TransformDirection(direction);
			
			var magnitude = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// The larger absolute axis scales the whole vector: joystick (0.3, -0.6) with speed 4
			// gives (0.72, -1.44) before deltaTime.
			direction = direction * speed * (magnitude.x <= magnitude.y ? magnitude.y : magnitude.x);
			direction *= Time.deltaTime;
			transform.position = transform.position + direction * thumbstickDirection;
			
			Vector3 position = transform.position;
			if (silenced) {
				position.x = Mathf.Clamp(position.x, -0.268468f, 0.650000f);
				// Beyond this x, y is pinned to the top bound instead of clamped.
				if (position.x >= 0.330300f) {
					position.y = 0.550000f;
				} else {
					position.y = Mathf.Clamp(position.y, 0.150000f + (position.x + 0.269f) / 1.5f, 0.550000f);
				}
			} else {
				position.x = Mathf.Clamp(position.x, -0.268468f, 0.231532f);
				// The lower y bound rises with x: 0.15 at x = -0.269, about 0.483 at x = 0.231.
				position.y = Mathf.Clamp(position.y, 0.150000f + (position.x + 0.269f) / 1.5f, 0.550000f);
			}
			transform.position = position;
		} else if (silenced && !zoomedOut) {
			var direction = new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0);
			direction = cameraTransform.TransformDirection(direction);
			
			var magnitude = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			direction = direction * speed * (magnitude.x <= magnitude.y ? magnitude.y : magnitude.x);
			direction *= Time.deltaTime;
			transform.position = transform.position + direction * thumbstickDirection;
			
			Vector3 position = transform.position;
			position.x = Mathf.Clamp(position.x, -0.018000f, 0.450000f);
			// In this mode only horizontal movement survives.
			position.y = 0.399999600f;
			transform.position = position;
		}
	}
	
	public void SetZoom (bool i) {
		zoomedIn = i;
		if (zoomedIn == true) {
			moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		} else {
			moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
		}
	}
	
	public void SetNavigate (bool canMove) {
		canNavigate = canMove;
	}
	public void Main () {}
}
