/*
 * Moves the camera in its own x-y plane from a touch joystick, but only while zoomed in or while
 * silenced or knife mode is on, then clamps x to a range chosen by mode and holds y fixed. Start
 * loads a direction multiplier from PlayerPrefs and hides the pad GUI after one frame; SetZoom
 * switches modes and starts the pad's flash or hide coroutine.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class M14CameraControl : MonoBehaviour {
	public GameObject @object;
	public float speed = 4;

	public bool silenced;
	public  bool knifeActive;
	public bool canNavigate;
	public int slowMoFactor = 1;
	public Transform cameraTransform;
	public  bool zoomedIn;
	public bool zoomedOut;
	public float thumbstickDirection;
	public float cameraX;
	public Joystick moveTouchPad;

	IEnumerator Start () {
		cameraTransform=(Transform)GetComponent(typeof(Transform));
		// Defaults to 1 when unset; it multiplies every movement step, so a negative value
		// reverses joystick motion.
		thumbstickDirection=PlayerPrefs.GetFloat("thumbstickDirection", 1);
		yield return null;
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}
	
	void Update () {
		if(zoomedIn){
			var direction = cameraTransform.TransformDirection (new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			var absJoyPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			
			// Scales by the larger absolute axis: a pad at (0.3, -0.8) with speed 4 gives a factor
			// of 3.2 units per second.
			direction *= speed * (absJoyPos.x <= absJoyPos.y ? absJoyPos.y : absJoyPos.x);
			direction *= Time.deltaTime;
			transform.position += direction*thumbstickDirection;
			
			if(silenced || knifeActive){
				Vector3 cam;
				var x=Mathf.Clamp(transform.position.x, -0.268468f, 0.35f);
				cam=transform.position;
				cam.x=x;
				cam.y=0.39999960f;
				transform.position=cam;
			}
			else{
				var xInZoom=Mathf.Clamp(transform.position.x, -0.25f, 0.21f);
				Vector3 cam=transform.position;
				cam.x=xInZoom;
				transform.position=cam;
				// Equal bounds make this clamp pin y to a single value.
				var yInZoom=Mathf.Clamp(transform.position.y,0.39999960f,0.39999960f);
				cam=transform.position;
				cam.y=yInZoom;
				transform.position=cam;
			}
		}
		else{
			// When not zoomed in, the camera moves only in these modes; otherwise it stays where
			// it is.
			if(silenced || knifeActive){
				var nav = cameraTransform.TransformDirection (new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
				var absJoy = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
				
				nav *= speed * (absJoy.x <= absJoy.y ? absJoy.y : absJoy.x);
				nav *= Time.deltaTime;
				transform.position += nav*thumbstickDirection;
				
				// This x range is narrower than the ones used when zoomed in.
				var X=Mathf.Clamp(transform.position.x, -0.08f, 0.14f);
				
				Vector3 CameraPos;
				CameraPos=transform.position;
				CameraPos.x=X;
				transform.position=CameraPos;
				
				var Y=Mathf.Clamp(transform.position.y,0.39999960f,0.39999960f);
				
				CameraPos=transform.position;
				CameraPos.y=Y;
				transform.position=CameraPos;
			}
		}
	}
	
	public void SetZoom(bool i){
		zoomedIn=i;
		if(zoomedIn)
			moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		else
			moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}
	
	public void SetNavigate(bool canMove){
		canNavigate=canMove;
	}
}
