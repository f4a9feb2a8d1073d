/*
 * Moves this object across its camera's view with a touch joystick each frame and keeps it within
 * bounds set by the zoom and silenced flags. Each step scales the joystick direction, in camera
 * space, by speed, the larger absolute axis, frame time and a saved direction factor. SetZoom
 * switches modes and flashes or hides the joystick GUI.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DeagleCameraControl : MonoBehaviour
{
	public GameObject @object;
	public float speed = 4.0f;
	public bool silenced = false;
	public bool canNavigate = false;
	public int slowMoFactor = 1;
	public Transform cameraTransform;
	public bool zoomedIn;
	public bool zoomedOut;

	public float thumbstickDirection;
	public float cameraX;
	
	public Joystick moveTouchPad;
	
	// Use this for initialization
	public IEnumerator Start () 
	{
		cameraTransform = GetComponent(typeof(Transform)) as Transform;
		
		// Defaults to 1 when nothing is saved; a negative value reverses joystick motion.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		yield return null;
		this.moveTouchPad.StartCoroutine(this.moveTouchPad.HideGUI());
		
	}
	
	// Update is called once per frame
	public void Update () 
	{
		
		if(zoomedIn)
		{
			var move = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			
			var xzMove = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// The larger axis sets the magnitude, so joystick (0.3, -0.8) scales the step by 0.8
			// times speed.
			move *= speed * (xzMove.x > xzMove.y ? xzMove.x : xzMove.y);
			move *= Time.deltaTime;
			transform.position += move * thumbstickDirection;
			
			
			if(silenced)
			{
				var xIncrement = Mathf.Clamp(transform.position.x, -0.268468f, 0.65f);	
			
				var vec = transform.position;
				vec.x = xIncrement;
				transform.position = vec;
				
				if(transform.position.x < 0.3303f)
				{
					
				
				// The floor rises with x: at x = -0.269 it is 0.15, near x = 0.33 it reaches about
				// 0.55.
				var yIncrement = Mathf.Clamp(transform.position.y, 0.15f + (transform.position.x+0.269f)/1.50f, 0.55f);
				
				var vec2 = transform.position;
				vec2.y = yIncrement;
				transform.position = vec2;
				}
				else
				{
					// Beyond the x threshold, y is pinned at the ceiling.
					var yDec = 0.55f;
					var vec2 = transform.position;
					vec2.y = yDec;
					transform.position = vec2;
				}
			}
			else
			{
				
				var xIncrement = Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f);
				
				var vec = transform.position;
				vec.x = xIncrement;
				transform.position = vec;
				
				var yIncrement = Mathf.Clamp(transform.position.y, 0.15f + (transform.position.x+0.269f)/1.50f, 0.55f);
				
				var vec2 = transform.position;
				vec2.y = yIncrement;
				transform.position = vec2;
	
			}
		}
		else if(silenced && ! zoomedOut)
		{
			
			// Only when not zoomed in: x is clamped to a narrower range, and y is then computed
			// from x rather than clamped.
			var move = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			
			var xzMove = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			move *= speed * (xzMove.x > xzMove.y ? xzMove.x : xzMove.y);
			move *= Time.deltaTime;
			
			transform.position += move * thumbstickDirection;
		
			var xIncrement = Mathf.Clamp(transform.position.x, -0.018f, 0.45f);
			
			var vec = transform.position;
			vec.x = xIncrement;
			transform.position = vec;
			
			// y falls linearly as x grows: x = -0.018 gives 0.399, and x = 0.45 gives about 0.332.
			var yIncrement = 0.4f + (0.1f-0.4f)*(((transform.position.x + 0.018f))*(0.4804878f))-0.001f;
			
			var vec2 = transform.position;
			vec2.y = yIncrement;
			transform.position = vec2;
			
		}
	}
	
	
	public void SetZoom(bool i)
	{
		zoomedIn = i;
		if(zoomedIn)
			this.moveTouchPad.StartCoroutine(this.moveTouchPad.FlashGUI());
		else
		 this.moveTouchPad.StartCoroutine(this.moveTouchPad.HideGUI());
	}
	
	public void SetNavigate(bool canMove)
	{
		canNavigate = canMove;
	}
}
