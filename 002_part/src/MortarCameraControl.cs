/*
 * Moves the camera from the touch pad while zoomed in, and otherwise holds it in a narrower
 * horizontal range at a fixed height. Start caches the transform, hides the pad and reads the
 * saved thumbstick direction. SetZoom switches between the two modes and shows or hides the pad to
 * match.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class MortarCameraControl : MonoBehaviour{
	public  GameObject  @object;
	public float speed = 4f;
	public bool silenced;
	public bool knifeActive;
	public bool canNavigate = false;
	public int slowMoFactor = 1;
	public Transform cameraTransform;
	public bool zoomedIn;
	public bool zoomedOut;
	public bool loadingRound;
	public float thumbstickDirection;
	public float cameraX;
	public float flameOffset;
	public float grenadeOffset;
	public Joystick moveTouchPad;
	
	// Use this for initialization
	public virtual void  Start() {
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
		// Movement is multiplied by this value in Update, so a value of -1 would invert the
		// controls. The default is 1.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
	}
	
	// Update is called once per frame
	public virtual void  Update() {
		if(zoomedIn)
		{
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 absStick = new Vector2(UnityEngine.Mathf.Abs(moveTouchPad.position.x), UnityEngine.Mathf.Abs(moveTouchPad.position.y));
			// The stick vector is scaled by the larger absolute axis. For example, with the stick
			// at (0.3, -0.8) and a speed of 4, the factor is 3.2.
			direction = direction * (speed * ((absStick.x <= absStick.y) ?  absStick.y :  absStick.x));
			direction = direction * UnityEngine.Time.deltaTime;
			transform.position = transform.position + (direction * thumbstickDirection);
			// grenadeOffset widens the right-hand limit.
			float clampedX = UnityEngine.Mathf.Clamp(transform.position.x, -0.2f, (0.15f + grenadeOffset));
			Vector3 position = transform.position;
			position.x = clampedX;
			transform.position = position;
			float clampedY = UnityEngine.Mathf.Clamp(transform.position.y, 0.2f, 0.55f);
			position = transform.position;
			position.y = clampedY;
			transform.position = position;
		}
		else
		{
			// While a round is loading, neither the clamp nor the fixed height is applied.
			if(!( loadingRound ))
			{
				float clampedX = UnityEngine.Mathf.Clamp(transform.position.x, -0.04f, (0.25f + grenadeOffset));
				Vector3 position = transform.position;
				position.x = clampedX;
				transform.position = position;
			}
			if(!( loadingRound ))
			{
				float fixedY = 0.4f;
				Vector3 position = transform.position;
				position.y = fixedY;
				transform.position = position;
			}
		}
	}
	
	public virtual void  SetZoom( bool i ) {
		zoomedIn = i;
		if(zoomedIn)
		{
			moveTouchPad.StartCoroutine_Auto(moveTouchPad.FlashGUI());
		}
		else
		{
			moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
		}
	}
	
	/// <summary>
	/// Lowers flameOffset by 0.05 about every 0.016 seconds, and the last value it writes is still
	/// positive. Starting at 0.12, it writes 0.12, 0.07 and 0.02, then stops.
	/// </summary>
	public virtual  System.Collections.IEnumerator DecreaseFlameOffset() {
		float t =  flameOffset;
		while(t > 0)
		{
			UnityEngine.Debug.Log(RuntimeServices.op_Addition("flameOffset is ", (object)flameOffset));
			flameOffset = t;
			yield return new WaitForSeconds(0.016f);
			t -= 0.05f;
		}
	}
	
	public virtual void  SetNavigate( bool canMove ) {
		canNavigate = canMove;
	}
	
	public virtual void  Main() {
	}
}
