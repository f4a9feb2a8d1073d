/*
 * Moves this object in the plane of its own axes from the moveTouchPad position each frame, then
 * clamps it to fixed bounds. Start caches the Transform and reads a direction multiplier from
 * PlayerPrefs, and one frame later starts the pad's HideGUI coroutine. SetZoom picks which branch
 * Update takes and starts FlashGUI or HideGUI on the pad.
 */
using System;

using System.Collections;

using UnityEngine;

[Serializable]
public class AA12CameraControl : MonoBehaviour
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
		// Defaults to 1 when the key is absent; it multiplies every step, so a negative value
		// reverses movement.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		yield return null;
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}
	
	public virtual void Update()
	{
		if (zoomedIn)
		{
			Vector3 cam = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 dist = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// The step is scaled by the larger absolute axis: for pad (0.3, -0.8) and speed 4, the
			// factor is 3.2 times a vector about 0.85 long, about 2.7 units per second.
			cam *= speed * ((dist.x <= dist.y) ? dist.y : dist.x);
			cam *= Time.deltaTime;
			transform.position = transform.position + cam * thumbstickDirection;
			// With silenced or knifeActive set, only x is clamped while zoomed, so y is left
			// unbounded.
			if (silenced || knifeActive)
			{
				Vector3 v = transform.position;
				v.x = Mathf.Clamp(transform.position.x, -0.12f, 0.12f);
				transform.position = v;
			}
			else
			{
				Vector3 v0 = transform.position;
				v0.y = Mathf.Clamp(transform.position.y, 0.3398673f, 0.4260109f);
				transform.position = v0;
				Vector3 v1 = transform.position;
				v1.x = Mathf.Clamp(transform.position.x, -0.2206303f, 0.2f);
				transform.position = v1;
			}
		}
		else
		{
			// When unzoomed, the object moves only if silenced or knifeActive is set, and then
			// both axes are clamped.
			if (silenced || knifeActive)
			{
				Vector3 cam0 = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
				Vector2 dist0 = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
				cam0 *= speed * ((dist0.x <= dist0.y) ? dist0.y : dist0.x);
				cam0 *= Time.deltaTime;
				transform.position = transform.position + cam0 * thumbstickDirection;
				Vector3 v0 = transform.position;
				v0.x = Mathf.Clamp(transform.position.x, -0.12f, 0.12f);
				transform.position = v0;
				Vector3 v1 = transform.position;
				v1.y = Mathf.Clamp(transform.position.y, 0.255f, 0.55f);
				transform.position = v1;
			}
		}
	}
	
	public virtual void SetZoom(bool i)
	{
		zoomedIn = i;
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
}
