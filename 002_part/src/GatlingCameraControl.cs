/*
 * Pans the Gatling gun camera with an on-screen joystick and keeps it inside fixed bounds. Start
 * caches the transform, reads the stick-direction preference and hides the joystick GUI after one
 * frame. SetZoom toggles zoomedIn and shows or hides that GUI. Each Update moves the camera only
 * while it is zoomed in, or while silenced or knifeActive is set, and then clamps the new
 * position, with tighter limits when not zoomed.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;

/*
	The camera used with the Gatling gun, this script lets the use move the camera around to fire around the scene.
*/

[Serializable]
public class GatlingCameraControl : MonoBehaviour
{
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
	
	public virtual IEnumerator Start()
	{
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		// Defaults to 1. Update multiplies every move by this value, so a negative stored value
		// reverses the stick.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		yield return null;
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}
	
	public virtual void Update()
	{
		if (zoomedIn)
		{
			Vector3 speedCalc;
			
			speedCalc = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 vector;
			
			vector = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// The move is scaled by the larger stick axis. For a stick at (0.6, -0.8) and speed 4,
			// the factor is 4 * 0.8 = 3.2, and the deltaTime step makes it a per-second rate.
			speedCalc *= speed * ((vector.x <= vector.y) ? vector.y : vector.x);
			speedCalc *= Time.deltaTime;
			transform.position = transform.position + speedCalc * thumbstickDirection;
			// With silenced or knifeActive set, the height is pinned to one value and x may reach
			// further right than in the plain zoomed case.
			if (silenced || knifeActive)
			{
				Vector3 clampedPosition;
				
				clampedPosition = transform.position;
				clampedPosition.x = Mathf.Clamp(transform.position.x, -0.268468f, 0.35f);
				transform.position = clampedPosition;
				clampedPosition = transform.position;
				clampedPosition.y = 0.3999996f;
				transform.position = clampedPosition;
			}
			else
			{
				Vector3 clampedPosition;
				
				clampedPosition = transform.position;
				clampedPosition.x = Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f);
				transform.position = clampedPosition;
				clampedPosition = transform.position;
				clampedPosition.y = Mathf.Clamp(transform.position.y, 0.26f, 0.5f);
				transform.position = clampedPosition;
			}
		}
		else if (silenced || knifeActive)
		{
			Vector3 speedCalc;
			
			speedCalc = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 vector;
			
			vector = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			speedCalc *= speed * ((vector.x <= vector.y) ? vector.y : vector.x);
			speedCalc *= Time.deltaTime;
			transform.position = transform.position + speedCalc * thumbstickDirection;
			Vector3 clampedPosition;
			
			clampedPosition = transform.position;
			clampedPosition.x = Mathf.Clamp(transform.position.x, -0.08f, 0.14f);
			transform.position = clampedPosition;
			clampedPosition = transform.position;
			clampedPosition.y = 0.3999996f;
			transform.position = clampedPosition;
		}
	}
	
	public virtual void SetZoom(bool i)
	{
		zoomedIn = i;
		// Zooming in flashes the joystick GUI, and zooming out hides it again.
		if (zoomedIn)
		{
			moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		}
		else
		{
			moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
		}
	}
	
	public virtual void SetNavigate(bool canMove)
	{
		canNavigate = canMove;
	}
	
	public virtual void Main()
	{
	}
	
	public GatlingCameraControl()
	{
		speed = 4f;
		slowMoFactor = 1;
	}
}
