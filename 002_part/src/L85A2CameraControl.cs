/*
 * Moves the camera each frame by the touch joystick's position and then clamps it to fixed
 * boundaries that depend on the zoom and weapon flags. Start caches the transform, hides the pad
 * and loads the saved direction multiplier. SetZoom switches between zoomed and unzoomed handling
 * and shows or hides the pad to match. When not zoomed in and neither silenced nor knifeActive is
 * set, Update leaves the camera where it is.
 */
using System;
using UnityEngine;
[Serializable]
public class L85A2CameraControl : MonoBehaviour
{
	public GameObject @object;
	public float speed;
	public bool silenced;
	public bool knifeActive;
	public bool canNavigate;
	public bool followingGrenade;
	public int slowMoFactor;
	public Transform cameraTransform;
	public bool zoomedIn;
	public bool zoomedOut;
	public float thumbstickDirection;
	public float cameraX;
	public Joystick moveTouchPad;
	public L85A2CameraControl()
	{
		speed = 4f;
		slowMoFactor = 1;
	}
	public virtual void Start()
	{
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
		// Every move is multiplied by this value, so a negative stored value reverses the
		// movement. It is 1 when no value has been saved.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
	}
	public virtual void Update()
	{
		if (zoomedIn)
		{
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 axes = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// The step length uses the larger absolute stick axis, not the vector length. For
			// example, a pad at (0.6, -0.8) with speed 4 gives 4 × 0.8 = 3.2 before frame time is
			// applied.
			direction *= speed * ((!(axes.x > axes.y)) ? axes.y : axes.x);
			direction *= Time.deltaTime;
			transform.position = transform.position + direction * thumbstickDirection;
			// With silenced or knifeActive, x may reach 0.35 and y is pinned to 0.3999996.
			// Otherwise x stops at 0.231532 and y stays within 0.38 to 0.44.
			if (silenced || knifeActive)
			{
				float x = Mathf.Clamp(transform.position.x, -0.268468f, 0.35f);
				Vector3 position = transform.position;
				position.x = x;
				transform.position = position;
				position = transform.position;
				position.y = 0.3999996f;
				transform.position = position;
			}
			else
			{
				float x = Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f);
				Vector3 position = transform.position;
				position.x = x;
				transform.position = position;
				float y = Mathf.Clamp(transform.position.y, 0.38f, 0.44f);
				position = transform.position;
				position.y = y;
				transform.position = position;
			}
		}
		else if (silenced || knifeActive)
		{
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 axes = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			direction *= speed * ((!(axes.x > axes.y)) ? axes.y : axes.x);
			direction *= Time.deltaTime;
			// While following a grenade, stick input is ignored and only the clamp runs, with an
			// upper x bound of 5 instead of 0.14.
			if (!followingGrenade)
			{
				transform.position = transform.position + direction * thumbstickDirection;
			}
			if (!followingGrenade)
			{
				float x = Mathf.Clamp(transform.position.x, -0.08f, 0.14f);
				Vector3 position = transform.position;
				position.x = x;
				transform.position = position;
			}
			else
			{
				float x = Mathf.Clamp(transform.position.x, -0.08f, 5f);
				Vector3 position = transform.position;
				position.x = x;
				transform.position = position;
			}
			Vector3 positionY = transform.position;
			positionY.y = 0.3999996f;
			transform.position = positionY;
		}
	}
	public virtual void SetZoom(bool i)
	{
		// Update reads this flag on the next frame.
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
