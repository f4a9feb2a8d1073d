/*
 * While zoomed in, each frame pans the object by the joystick's position, scaled by speed, the
 * stronger stick axis, frame time and a stored stick direction. It then clamps x and y to a narrow
 * window. SetZoom switches this panning on or off and flashes or hides the joystick's GUI to
 * match. The ZoomOut coroutine eases x toward zero.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class M870TacticalCameraControl : MonoBehaviour
{
	public M870TacticalCameraControl()
	{
		this.speed = 4;
		this.swipeVector = Vector2.zero;
		this.cameraVector = Vector3.zero;
		this.slowMoFactor = 1;
	}

	public virtual void Start()
	{
		// Update reads this cached transform once zoomedIn is set, so Start must run before
		// panning begins.
		this.cameraTransform = ((Transform)this.GetComponent(typeof(Transform)));
		this.moveTouchPad.StartCoroutine(this.moveTouchPad.HideGUI());
		this.thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
	}

	public virtual void Update()
	{
		if (this.zoomedIn)
		{
			// The stick's x and y are read as camera-local axes and rotated into a world-space
			// direction.
			Vector3 a = this.cameraTransform.TransformDirection(new Vector3(this.moveTouchPad.position.x, this.moveTouchPad.position.y, 0f));
			Vector2 v = new Vector2(Mathf.Abs(this.moveTouchPad.position.x), Mathf.Abs(this.moveTouchPad.position.y));
			// Only the larger absolute axis sets the pace: stick (0.5, -0.8) with speed 4 scales
			// the direction by 4 × 0.8 = 3.2.
			a *= this.speed * ((v.x > v.y) ? v.x : v.y);
			a *= Time.deltaTime;
			// thumbstickDirection comes from PlayerPrefs and defaults to 1 when unset; a negative
			// value inverts the stick.
			this.transform.position += a * this.thumbstickDirection;
			// Only x and y are clamped; any z part of the rotated direction is left unbounded.
			float clampedX = Mathf.Clamp(this.transform.position.x, -0.268468f, 0.231532f);
			Vector3 position = this.transform.position;
			position.x = clampedX;
			this.transform.position = position;
			float clampedY = Mathf.Clamp(this.transform.position.y, 0.4f, 0.45f);
			position = this.transform.position;
			position.y = clampedY;
			this.transform.position = position;
		}
	}

	public virtual void SetZoom(bool i)
	{
		this.zoomedIn = i;
		if (this.zoomedIn)
		{
			this.moveTouchPad.StartCoroutine(this.moveTouchPad.FlashGUI());
		}
		else
		{
			this.moveTouchPad.StartCoroutine(this.moveTouchPad.HideGUI());
		}
	}

	public virtual IEnumerator ZoomOut()
	{
		int zoomStep = 0;
		// x is multiplied by 0.65 eight times, about 0.032 overall, so x = 0.2 ends near 0.0064.
		while (zoomStep < 8)
		{
			float x = this.transform.position.x * 0.65f;
			Vector3 position = this.transform.position;
			position.x = x;
			this.transform.position = position;
			yield return new WaitForSeconds(0.003f);
			zoomStep++;
		}
	}

	public virtual void SetNavigate(bool canMove)
	{
		this.canNavigate = canMove;
	}

	public GameObject @object;

	public float speed;

	public Vector2 swipeVector;

	public Vector3 cameraVector;

	public bool canNavigate;

	public int slowMoFactor;

	public Transform cameraTransform;

	public bool zoomedIn;

	public bool zoomedOut;

	public float thumbstickDirection;

	public float cameraX;

	public Joystick moveTouchPad;
}
