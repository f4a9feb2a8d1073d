/*
 * Pans the object this script is on, driven each frame by the touch pad's position, and keeps it
 * inside fixed bounds. Start reads a saved direction multiplier and, one frame later, has the pad
 * run HideGUI. SetZoom sets zoomedIn and starts the pad's FlashGUI or HideGUI. Update moves the
 * object only when zoomed in, or when silenced and not zoomed out, and clamps the position after
 * each move.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class SuperVCameraControl : MonoBehaviour {
	public GameObject @object;
	public float speed = 4;
	public bool silenced;
	public bool canNavigate;
	public int slowMoFactor = 1;
	public Transform cameraTransform;
	public bool zoomedIn;
	public bool zoomedOut;
	public float thumbstickDirection;
	public float cameraX;
	public Joystick moveTouchPad;

	public IEnumerator Start () {
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		// Waits one frame before starting the coroutine on the pad.
		yield return null;
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}

	public void Update () {
		if (zoomedIn) {
			Vector3 up = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 absoluteTouchPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));

			// Scales by the larger absolute axis, e.g. pad (0.3, -0.8) with speed 4 gives a factor
			// of 3.2.
			up *= speed * (absoluteTouchPos.x <= absoluteTouchPos.y ? absoluteTouchPos.y : absoluteTouchPos.x);//Increase the speed when diagonal movements are detected
			up *= Time.deltaTime;

			transform.position = transform.position + up * thumbstickDirection;
			//Set Limits
			if (silenced) {
				Vector3 position = transform.position;
				position.x = Mathf.Clamp(transform.position.x, -0.268468f, 0.65f);
				transform.position = position;
				// Left of this x, the y floor rises with x. At x = 0.3303 the floor is 0.15 +
				// 0.5993 / 1.5 ≈ 0.55, matching the fixed y on the right.
				if (transform.position.x < 0.3303f) {
					position = transform.position;
					position.y = Mathf.Clamp(transform.position.y, 0.15f + (transform.position.x + 0.269f) / 1.5f, 0.55f);
					transform.position = position;
				} else {
					position = transform.position;
					position.y = 0.55f;
					transform.position = position;
				}
			} else {
				Vector3 position = transform.position;
				position.x = Mathf.Clamp(transform.position.x, -0.22f, 0.22f);
				transform.position = position;
				position = transform.position;
				position.y = Mathf.Clamp(transform.position.y, 0.31f, 0.5f);
				transform.position = position;
			}
		} else if (silenced && !zoomedOut) {
			Vector3 up = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 absoluteTouchPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));

			up *= speed * (absoluteTouchPos.x <= absoluteTouchPos.y ? absoluteTouchPos.y : absoluteTouchPos.x);//Increase the speed when diagonal movements are detected
			up *= Time.deltaTime;

			transform.position = transform.position + up * thumbstickDirection;
			//Set Limits
			Vector3 position = transform.position;
			position.x = Mathf.Clamp(transform.position.x, -0.018f, 0.45f);
			transform.position = position;
			// cameraX is written here as the fixed y height, not an x value.
			cameraX = 0.3999996f;
			position = transform.position;
			position.y = cameraX;
			transform.position = position;
		}
	}

	public void SetZoom (bool i) {
		zoomedIn = i;
		if (zoomedIn)
			moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		else
			moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}

	public void SetNavigate (bool canMove) {
		canNavigate = canMove;
	}

}
