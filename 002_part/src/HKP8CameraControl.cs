/*
 * Moves the object each frame from joystick input, but only while zoomed in, or while silenced and
 * not zoomed out. Each step turns the stick vector into camera space, scales it, adds it to the
 * position and clamps the result to a region that depends on the silenced flag. SetZoom sets the
 * zoom state and flashes or hides the joystick GUI to match.
 */
using System;
using UnityEngine;

[Serializable]
public class HKP8CameraControl : MonoBehaviour
{
	public HKP8CameraControl()
	{
		speed = 4f;
		slowMoFactor = 1;
	}

	public virtual void Start()
	{
		cameraTransform = (Transform)base.GetComponent(typeof(Transform));
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
		// The stored value defaults to 1 when absent; it multiplies every movement step, so a
		// negative value reverses the stick.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
	}

	public virtual void Update()
	{
		if (zoomedIn)
		{
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			var axes = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// The factor is the larger absolute stick axis: with speed 4 and stick (0.3, -0.6) it
			// is 2.4.
			direction *= speed * (axes.x > axes.y ? axes.x : axes.y);
			direction *= Time.deltaTime;
			base.transform.position = base.transform.position + direction * thumbstickDirection;
			if (silenced)
			{
				float x = Mathf.Clamp(base.transform.position.x, -0.268468f, 0.65f);
				Vector3 position = base.transform.position;
				position.x = x;
				base.transform.position = position;
				if (base.transform.position.x < 0.3303f)
				{
					// The floor of y rises linearly with x: about 0.150 at x = -0.268 and 0.484 at
					// x = 0.2315. It reaches 0.55 near x = 0.3303, so the else branch pins y
					// there.
					float y = Mathf.Clamp(base.transform.position.y, 0.15f + (base.transform.position.x + 0.269f) / 1.5f, 0.55f);
					Vector3 positionY = base.transform.position;
					positionY.y = y;
					base.transform.position = positionY;
				}
				else
				{
					Vector3 positionY = base.transform.position;
					positionY.y = 0.55f;
					base.transform.position = positionY;
				}
			}
			else
			{
				// When not silenced, x stops at 0.2315, so the sloped floor stays below the 0.55
				// ceiling.
				float x = Mathf.Clamp(base.transform.position.x, -0.268468f, 0.231532f);
				Vector3 position = base.transform.position;
				position.x = x;
				base.transform.position = position;
				float y = Mathf.Clamp(base.transform.position.y, 0.15f + (base.transform.position.x + 0.269f) / 1.5f, 0.55f);
				position = base.transform.position;
				position.y = y;
				base.transform.position = position;
			}
		}
		else if (silenced && !zoomedOut)
		{
			// In this branch y is then fixed, so the stick only moves the object sideways within a
			// narrower band.
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			var axes = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			direction *= speed * (axes.x > axes.y ? axes.x : axes.y);
			direction *= Time.deltaTime;
			base.transform.position = base.transform.position + direction * thumbstickDirection;
			float x = Mathf.Clamp(base.transform.position.x, -0.018f, 0.450000018f);
			Vector3 position = base.transform.position;
			position.x = x;
			base.transform.position = position;
			position = base.transform.position;
			position.y = 0.399999619f;
			base.transform.position = position;
		}
	}

	public virtual void SetZoom(bool i)
	{
		// The GUI coroutine starts on every call, even when the state is unchanged.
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
}
