/*
 * Moves this object each frame from joystick input, then keeps it inside fixed position bounds.
 * Start reads the inversion sign from PlayerPrefs and hides the joystick GUI. Update moves only
 * when zoomed in or when silenced or knife mode is on; otherwise the object stays still. SetZoom
 * switches zoom and shows or hides the joystick to match.
 */
using System;
using UnityEngine;

[Serializable]
public class ACRCameraControl : MonoBehaviour
{
	public GameObject @object;

	public float speed;

	public bool silenced;

	public bool knifeActive;

	public bool canNavigate;

	public int slowMoFactor;

	public Transform cameraTransform;

	public bool zoomedIn;

	public bool zoomedOut;

	public float thumbstickDirection;

	public float cameraX;

	public Joystick moveTouchPad;

	public ACRCameraControl()
	{
		speed = 4f;
		slowMoFactor = 1;
	}

	public virtual void Start()
	{
		cameraTransform = GetComponent<Transform>();
		// moveTouchPad must be assigned before Start, or this call fails.
		moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
		// Defaults to 1 when nothing is saved; a stored negative value reverses movement.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
	}

	public virtual void Update()
	{
		if (zoomedIn)
		{
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 axes = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// Speed scales by the larger axis magnitude: pad (0.3, -0.6) gives 4 × 0.6 = 2.4 units
			// per second.
			direction *= speed * ((!(axes.x > axes.y)) ? axes.y : axes.x);
			direction *= Time.deltaTime;
			transform.position += direction * thumbstickDirection;
			// With zoom and silenced or knife, y is pinned and x may reach 0.35 instead of
			// 0.231532.
			if (silenced || knifeActive)
			{
				float x = Mathf.Clamp(transform.position.x, -0.268468f, 0.35f);
				Vector3 position = transform.position;
				position.x = x;
				transform.position = position;
				position.y = 0.3999996f;
				transform.position = position;
			}
			else
			{
				float x = Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f);
				Vector3 position = transform.position;
				position.x = x;
				transform.position = position;
				float y = Mathf.Clamp(transform.position.y, 0.35f, 0.45f);
				position = transform.position;
				position.y = y;
				transform.position = position;
			}
		}
		else if (silenced || knifeActive)
		{
			// Same movement as the zoomed case, but x gets a narrower range and y is fixed.
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 axes = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			direction *= speed * ((!(axes.x > axes.y)) ? axes.y : axes.x);
			direction *= Time.deltaTime;
			transform.position += direction * thumbstickDirection;
			float x = Mathf.Clamp(transform.position.x, -0.08f, 0.14f);
			Vector3 position = transform.position;
			position.x = x;
			transform.position = position;
			position.y = 0.3999996f;
			transform.position = position;
		}
	}

	public virtual void SetZoom(bool i)
	{
		// When zoom is off, Update moves the object only if silenced or knifeActive is set.
		zoomedIn = i;
		if (zoomedIn)
		{
			moveTouchPad.StartCoroutine_Auto(moveTouchPad.FlashGUI());
			return;
		}
		moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
	}

	public virtual void SetNavigate(bool canMove)
	{
		canNavigate = canMove;
	}

	public virtual void Main()
	{
	}
}
