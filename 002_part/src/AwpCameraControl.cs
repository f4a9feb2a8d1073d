/*
 * Moves this object across a fixed-height plane from the touch pad's position each frame, scaled
 * by speed, frame time and a stored direction sign. Movement happens only while zoomed in, or
 * while silenced or knifeActive is set; each case clamps x to its own range and pins y. SetZoom
 * switches between these cases and starts a GUI coroutine on the pad.
 */
using System;
using System.Collections.Generic;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AwpCameraControl : MonoBehaviour 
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
	public Joystick moveTouchPad;
	
	public virtual System.Collections.IEnumerator Start () 
	{
		cameraTransform = (Transform) GetComponent(typeof(Transform));
		// Update multiplies every step by this value, so a stored -1 would reverse movement; 1 is
		// used when nothing is stored.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		yield return null;
		// Waits one frame before starting the pad's HideGUI coroutine.
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}
	
	public virtual void Update () 
	{
		if (zoomedIn)
		{
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			var axisValues = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// The multiplier comes from the larger absolute axis: a pad at (0.3, -0.8) with speed
			// 4 gives 4 * 0.8 = 3.2.
			direction *= speed * (axisValues.x <= axisValues.y ? axisValues.y : axisValues.x);
			// Scaling by frame time makes the step a rate per second rather than per frame.
			direction *= Time.deltaTime;
			transform.position = transform.position + direction*thumbstickDirection;
			if (silenced || knifeActive)
			{
				// When zoomed in with silenced or knifeActive set, x may reach .35 instead of
				// .231532.
				float posX = Mathf.Clamp(transform.position.x,-.268468f,.35f);
				Vector3 temp = transform.position;
				temp.x = posX;
				transform.position = temp;
				float posY = .3999996f;
				temp = transform.position;
				temp.y = posY;
				transform.position = temp;
			}
			else
			{
				float posX = Mathf.Clamp(transform.position.x,-.268468f,.231532f);
				Vector3 temp = transform.position;
				temp.x = posX;
				transform.position = temp;
				float posY = .3999996f;
				temp = transform.position;
				temp.y = posY;
				transform.position = temp;
			}
		}	
		else if (silenced || knifeActive)
		{
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			var axisValues = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			direction *= speed * (axisValues.x <= axisValues.y ? axisValues.y : axisValues.x);
			direction *= Time.deltaTime;
			transform.position = transform.position + direction*thumbstickDirection;
			float posX = Mathf.Clamp(transform.position.x,-.08f,.14f);
			Vector3 temp = transform.position;
			temp.x = posX;
			transform.position = temp;
			float posY = .3999996f;
			temp = transform.position;
			temp.y = posY;
			transform.position = temp;			
		}
	}
	
	/// <summary>
	/// Starts FlashGUI on the pad when zooming in and HideGUI when zooming out.
	/// </summary>
	public virtual void SetZoom (bool i) 
	{
		zoomedIn = i;
		if (zoomedIn)
			moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		else
			moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}
	
	public virtual void SetNavigate (bool canMove) 
	{
		canNavigate = canMove;
	}
	
	public virtual void Main () 
	{
	}
}
