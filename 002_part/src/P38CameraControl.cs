/*
 * Moves this object each frame in the camera's local x/y plane from a touch joystick, then clamps
 * the result to fixed bounds chosen by the zoom and silenced flags. Start caches the transform,
 * starts the pad's HideGUI coroutine and loads the stick direction sign. SetZoom switches
 * zoomedIn, which selects the movement branch in Update.
 */
using System;
using UnityEngine;

[Serializable]
public class P38CameraControl : MonoBehaviour
{
	public GameObject @object;
	public float speed;
	public bool silenced;
	public bool canNavigate;
	public int slowMoFactor;
	public Transform cameraTransform;
	public bool zoomedIn;
	public bool zoomedOut;
	public float thumbstickDirection;
	public float cameraX;
	public Joystick moveTouchPad;

	public P38CameraControl()
	{
		this.speed = 4;
		this.slowMoFactor = 1;
	}

	public virtual void Start()
	{
		this.cameraTransform = (Transform)GetComponent(typeof(Transform));
		this.moveTouchPad.StartCoroutine_Auto(this.moveTouchPad.HideGUI());
		// Stored preference, default 1; it multiplies every movement step, so a negative value
		// reverses joystick motion.
		this.thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
	}

	public virtual void Update()
	{
		if (this.zoomedIn)
		{
			Vector3 direction = this.cameraTransform.TransformDirection(new Vector3(this.moveTouchPad.position.x, this.moveTouchPad.position.y, 0f));
			Vector2 absJoyPos = new Vector2(Mathf.Abs(this.moveTouchPad.position.x), Mathf.Abs(this.moveTouchPad.position.y));
			// The step length follows the larger absolute axis: pad (0.3, -0.8) with speed 4
			// scales the direction by 3.2, before the frame-time factor.
			direction *= this.speed * ((absJoyPos.x <= absJoyPos.y) ? absJoyPos.y : absJoyPos.x);
			direction *= Time.deltaTime;
			this.transform.position = this.transform.position + direction * this.thumbstickDirection;
			if (this.silenced)
			{
				// Silenced zoom allows x up to 0.65 instead of 0.231532.
				float clampedX = Mathf.Clamp(this.transform.position.x, -0.268468f, 0.65f);
				Vector3 position = this.transform.position;
				position.x = clampedX;
				this.transform.position = position;
				// Past x 0.3303 the y position is pinned at the 0.55 ceiling.
				if (this.transform.position.x >= 0.3303f)
				{
					position = this.transform.position;
					position.y = 0.55f;
					this.transform.position = position;
				}
				else
				{
					// The y floor rises with x: 0.15 at x -0.269, about 0.483 at x 0.231.
					float clampedY = Mathf.Clamp(this.transform.position.y, 0.15f + (this.transform.position.x + 0.269f) / 1.5f, 0.55f);
					position = this.transform.position;
					position.y = clampedY;
					this.transform.position = position;
				}
			}
			else
			{
				float clampedX = Mathf.Clamp(this.transform.position.x, -0.268468f, 0.231532f);
				Vector3 position = this.transform.position;
				position.x = clampedX;
				this.transform.position = position;
				float clampedY = Mathf.Clamp(this.transform.position.y, 0.15f + (this.transform.position.x + 0.269f) / 1.5f, 0.55f);
				position = this.transform.position;
				position.y = clampedY;
				this.transform.position = position;
			}
		}
		else if (this.silenced && !this.zoomedOut)
		{
			Vector3 direction = this.cameraTransform.TransformDirection(new Vector3(this.moveTouchPad.position.x, this.moveTouchPad.position.y, 0f));
			Vector2 absJoyPos = new Vector2(Mathf.Abs(this.moveTouchPad.position.x), Mathf.Abs(this.moveTouchPad.position.y));
			direction *= this.speed * ((absJoyPos.x <= absJoyPos.y) ? absJoyPos.y : absJoyPos.x);
			direction *= Time.deltaTime;
			this.transform.position = this.transform.position + direction * this.thumbstickDirection;
			// Outside zoom only x is steered; y is held fixed below.
			float clampedX = Mathf.Clamp(this.transform.position.x, -0.018f, 0.45f);
			Vector3 position = this.transform.position;
			position.x = clampedX;
			this.transform.position = position;
			position = this.transform.position;
			position.y = 0.3999996f;
			this.transform.position = position;
		}
	}

	/// <summary>
	/// Setting zoom on starts FlashGUI on the pad, off starts HideGUI.
	/// </summary>
	public virtual void SetZoom(bool i)
	{
		this.zoomedIn = i;
		if (this.zoomedIn)
		{
			this.moveTouchPad.StartCoroutine_Auto(this.moveTouchPad.FlashGUI());
		}
		else
		{
			this.moveTouchPad.StartCoroutine_Auto(this.moveTouchPad.HideGUI());
		}
	}

	public virtual void SetNavigate(bool canMove)
	{
		this.canNavigate = canMove;
	}
}
