/*
 * Pans the camera from a touch joystick while zoomed in, then clamps it to a sloped region. Start
 * reads a stored direction factor, waits one frame, then hides the joystick GUI. SetZoom switches
 * panning on or off and shows or hides the pad to match.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class Colt1851CameraControl : MonoBehaviour{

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

	public virtual IEnumerator Start () {
		cameraTransform = (Transform) GetComponent (typeof(Transform));
		
		// The default of 1 keeps the stick's direction, and a stored -1 reverses all panning
		// because it multiplies the step.
		thumbstickDirection = PlayerPrefs.GetFloat ("thumbstickDirection", 1);
		yield return null;
		var tempf = moveTouchPad.HideGUI();
		moveTouchPad.StartCoroutine(tempf);
	}

	public virtual void Update (){

		if(zoomedIn){
			var forw = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			var temp = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// The step scales by the larger axis magnitude, so a stick at (0.3, -0.8) moves at 0.8
			// times speed.
			forw *= speed * (temp.x > temp.y ? temp.x : temp.y);
			forw *= Time.deltaTime;
			
			transform.position = transform.position + (forw * thumbstickDirection);
			
			
			
					float x = Mathf.Clamp(transform.position.x, -.222f, .231f);
			
			transform.position = new Vector3 (x, transform.position.y, transform.position.z);
			
			
			
		// The floor rises with x, from 0.33 at x = -0.222 to about 0.481 at x = 0.231, just under
		// the 0.488 ceiling.
		float y = Mathf.Clamp(transform.position.y, .33f+ ((transform.position.x+.222f)/3), .488f);
			
			transform.position = new Vector3 (transform.position.x, y, transform.position.z);
			
		}
	}

	public virtual void SetZoom ( bool i  ){
		zoomedIn = i;
		if(zoomedIn){
		var tempf = moveTouchPad.FlashGUI();
		moveTouchPad.StartCoroutine(tempf);
		}
		else{
		var tempf = moveTouchPad.HideGUI();
		moveTouchPad.StartCoroutine(tempf);
		}
	}

	public virtual void SetNavigate ( bool canMove  ){
		canNavigate = canMove;
	}
}
