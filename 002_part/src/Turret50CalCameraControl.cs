/*
 * Pans the object this component sits on across its own local X/Y plane using a touch joystick,
 * but only while zoomed in or while silenced or knifeActive is set, then clamps the position to
 * fixed ranges. Start caches the transform and a saved direction multiplier, then starts the pad's
 * HideGUI coroutine. SetZoom switches zoomedIn and starts FlashGUI or HideGUI on the pad.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Turret50CalCameraControl : MonoBehaviour
{
	public IEnumerator Start ()
	{
		cameraTransform = (Transform) GetComponent(typeof(Transform));	
		// Defaults to 1 when no preference is saved; it multiplies every move, so a value of -1
		// inverts the controls.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);

		// Waiting one frame means the pad call happens on the next frame rather than during
		// Start's first run.
		yield return null;
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}

	public void Update ()
	{		
		if (zoomedIn)
		{
			// Turns the pad's x and y from this object's local space into world space.
			Vector3 rotatedVelocityVector = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 absVelocityVector = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// Scales by the larger absolute axis, so a pad at (0.3, -0.8) gives a factor of 0.8.
			rotatedVelocityVector = rotatedVelocityVector * speed * (absVelocityVector.x > absVelocityVector.y ? absVelocityVector.x : absVelocityVector.y);
			rotatedVelocityVector = rotatedVelocityVector * Time.deltaTime;		
			transform.position = transform.position + rotatedVelocityVector * thumbstickDirection;
			if (silenced || knifeActive)
			{				
				Vector3 position = transform.position;
				position.x = Mathf.Clamp(transform.position.x, -.25F, .35F);
				transform.position = position;
				position = transform.position;
				// In this mode the height is pinned and only x can change.
				position.y = .39999962F;
				transform.position = position;
			}
			else
			{
				Vector3 position = transform.position;
				position.x = Mathf.Clamp(transform.position.x, -.268468F, .231532F);
				transform.position = position;
				position = transform.position;
				position.y = Mathf.Clamp(transform.position.y, .3F, .432F);
				transform.position = position;
			}
		}
		else if (silenced || knifeActive)
		{
			Vector3 rotatedVelocityVector = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 absVelocityVector = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			rotatedVelocityVector = rotatedVelocityVector * speed * (absVelocityVector.x > absVelocityVector.y ? absVelocityVector.x : absVelocityVector.y);
			rotatedVelocityVector = rotatedVelocityVector * Time.deltaTime;		
			transform.position = transform.position + rotatedVelocityVector * thumbstickDirection;
			Vector3 position = transform.position;
			position.x = Mathf.Clamp(transform.position.x, -.08f, .14f);
			transform.position = position;
			position = transform.position;
			position.y = .39999962F;
			transform.position = position;
		}
	}
	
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
	
	public GameObject @object;
	
	public float speed = 4f;
	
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
}
