/*
 * Moves the object this component sits on across its own view plane, driven by a touch joystick,
 * then keeps it inside fixed bounds. Start caches the transform, hides the joystick GUI and reads
 * a stored direction sign. Update then reads the joystick every frame. The zoomedIn and silenced
 * flags choose which bounds apply. SetZoom switches zoom and either flashes or hides the joystick
 * GUI.
 */
using System;
using UnityEngine;

[Serializable]
public class AutoMag180CameraControl : MonoBehaviour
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

	public AutoMag180CameraControl()
	{
		speed = 4f;
		slowMoFactor = 1;
	}

	public virtual void Start()
	{
		// Update uses this transform to turn joystick input into a world direction, so Start must
		// run first.
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
		// Defaults to 1 when nothing is stored. A negative stored value reverses all joystick
		// movement.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
	}

	public virtual void Update()
	{
		if (zoomedIn)
		{
			Vector3 move = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 magnitude = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// Speed scales with the larger absolute axis. For input (0.3, -0.8) the factor is 0.8,
			// so with speed 4 the direction is multiplied by 3.2.
			move *= speed * ((magnitude.x <= magnitude.y) ? magnitude.y : magnitude.x);
			move *= Time.deltaTime;
			transform.position = transform.position + move * thumbstickDirection;
			if (silenced)
			{
				Vector3 position = transform.position;
				position.x = Mathf.Clamp(transform.position.x, -0.268468f, 0.65f);
				transform.position = position;
				if (!(transform.position.x >= 0.3303f))
				{
					// The floor rises with x. At x = 0.031 it is 0.15 + 0.3 / 1.5 = 0.35.
					float y = Mathf.Clamp(transform.position.y, 0.15f + (transform.position.x + 0.269f) / 1.5f, 0.55f);
					position = transform.position;
					position.y = y;
					transform.position = position;
				}
				else
				{
					position = transform.position;
					position.y = 0.55f;
					transform.position = position;
				}
			}
			else
			{
				Vector3 position = transform.position;
				position.x = Mathf.Clamp(transform.position.x, -0.35f, 0.231532f);
				transform.position = position;
				if (!(transform.position.x <= -0.0727f))
				{
					float y = Mathf.Clamp(transform.position.y, 0.15f + (transform.position.x + 0.269f) / 1.5f, 0.5f);
					position = transform.position;
					position.y = y;
					transform.position = position;
				}
				else
				{
					float y = Mathf.Clamp(transform.position.y, 0.2808f, 0.5f);
					position = transform.position;
					position.y = y;
					transform.position = position;
				}
			}
		}
		else if (silenced && !zoomedOut)
		{
			// When not zoomed in, movement happens only while silenced and not zoomed out. Here x
			// is clamped and y is pinned to one height.
			Vector3 move = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 magnitude = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			move *= speed * ((magnitude.x <= magnitude.y) ? magnitude.y : magnitude.x);
			move *= Time.deltaTime;
			transform.position = transform.position + move * thumbstickDirection;
			Vector3 position = transform.position;
			position.x = Mathf.Clamp(transform.position.x, -0.018f, 0.45f);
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
}
