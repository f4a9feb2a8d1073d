/*
 * Moves a camera object inside a fixed box using a touch joystick while zoomed in, and can shrink
 * its x position toward zero over several steps. Start reads a stored direction multiplier, waits
 * one frame and then starts the joystick's HideGUI coroutine. SetZoom sets the zoomedIn flag that
 * Update checks, and starts FlashGUI or HideGUI to match.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class M1014CameraControl : MonoBehaviour {
	public GameObject @object;
	public float speed=4;
	public Vector2 swipeVector = Vector2.zero;
	public Vector3 cameraVector = Vector3.zero;
	public bool canNavigate;
	public int slowMoFactor = 1;
	public Transform cameraTransform;
	public bool zoomedIn;
	public bool zoomedOut;
	public float thumbstickDirection;
	public float cameraX;
	public Joystick moveTouchPad;
	
	IEnumerator Start () {
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		// A missing key also reads as 0, so movement would be zeroed without this fallback to 1.
		if (thumbstickDirection == 0)thumbstickDirection =1;
		yield return null;
		
		
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}
	
	
	
	
	void Update (){
		
		if (zoomedIn){
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			float a = Mathf.Abs(moveTouchPad.position.x);
			float b = Mathf.Abs(moveTouchPad.position.y);
			// Speed scales with the larger axis, e.g. joystick (0.3, -0.8) with speed 4 gives 3.2.
			direction *= speed * ((a<=b) ? b : a);
			direction *= Time.deltaTime;
			
			transform.position += direction*thumbstickDirection;
			
			Vector3 position = transform.position;
			// Clamping runs after the move, so a push past the box edge stops at the edge.
			position.x = Mathf.Clamp (position.x,-0.268468f, 0.231532f);
			transform.position = position;
			position = transform.position;
			position.y = Mathf.Clamp (position.y,0.4f, 0.45f);
			transform.position = position;
			
			
		}
	
	}
	
	public void SetZoom(bool i){
		zoomedIn = i;
		if (zoomedIn)moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		else moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	
	}
	
	public IEnumerator ZoomOut () {
		int zoomStep = 0;
		// Eight steps of 0.65 leave x at about 0.032 of its starting value.
		while (zoomStep<8){
			Vector3 position = transform.position;
			position.x = transform.position.x*0.65f;
			transform.position = position;
			yield return new WaitForSeconds (0.003f);
			zoomStep++;
		}
		
	}
	
	public void SetNavigate(bool canMove){
		canNavigate = canMove;
		
	}
	
	
}
