/*
 * Moves this object each frame from a touch joystick's position, but only while zoomed in or while
 * silenced or knife mode is set, then clamps or pins the result to fixed bounds. Start caches the
 * transform and a saved direction multiplier, waits a frame, then hides the joystick. SetZoom
 * switches modes and shows or hides the joystick.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class Mk18Mod0CameraControl : MonoBehaviour
{
	public GameObject @object;
	
	public float speed = 4.0f;
	
	public bool silenced;
	
	public bool knifeActive;
	
	public bool canNavigate;
	
	public bool followingGrenade;
	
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
		// A stored value of -1 inverts stick motion, because the velocity is multiplied by it. It
		// falls back to 1 when nothing is saved.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		yield return null;
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}
	
	public virtual void Update()
	{
		if (zoomedIn)
		{
			var velocity = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			var halfScreen = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// The stick vector is scaled by speed times its larger absolute axis. For a stick at
			// (0.3, -0.8) with speed 4, the factor is 3.2.
			velocity *= (speed * (halfScreen.x <= halfScreen.y ? halfScreen.y : halfScreen.x));
			velocity *= Time.deltaTime;
			transform.position = transform.position + (velocity * thumbstickDirection);
			// In this mode, x is clamped to a wider range and y is pinned, not clamped.
			if (silenced || knifeActive)
			{
				var position = transform.position;
				position.x = Mathf.Clamp(position.x, -0.28f, 0.3f);
				transform.position = position;
				position = transform.position;
				position.y = 0.3999996f;
				transform.position = position;
			}
			else
			{
				var position = transform.position;
				position.x = Mathf.Clamp(position.x, -0.28f, 0.231532f);
				transform.position = position;
				position = transform.position;
				position.y = Mathf.Clamp(position.y, 0.36f, 0.46f);
				transform.position = position;
			}
		}
		else if (silenced || knifeActive)
		{
			var velocity = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			var halfScreen = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			velocity *= (speed * (halfScreen.x <= halfScreen.y ? halfScreen.y : halfScreen.x));
			velocity *= Time.deltaTime;
			// While following a grenade, stick input is dropped and x may reach 5 instead of 0.1.
			if (!followingGrenade)
			{
				transform.position = transform.position + (velocity * thumbstickDirection);
			}
			var position = transform.position;
			if (!followingGrenade)
			{
				position.x = Mathf.Clamp(position.x, -0.02f, 0.1f);
			}
			else
			{
				position.x = Mathf.Clamp(position.x, -0.02f, 5f);
			}
			transform.position = position;
			position = transform.position;
			position.y = 0.3999996f;
			transform.position = position;
		}
	}
	
	public virtual void SetZoom(bool i)
	{
		zoomedIn = i;
		if (zoomedIn)
		{
			// Zooming in flashes the joystick GUI, and zooming out hides it again.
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
	
	public Mk18Mod0CameraControl()
	{
		speed = 4f;
		slowMoFactor = 1;
	}
}
