/*
 * Each frame, moves this object in the camera's local X/Y plane by the touch joystick's position,
 * scaled by speed, frame time and a stored direction sign, then clamps it to fixed bounds. It
 * moves only while zoomed in, or while silenced or knifeActive is set, and those flags pick the
 * bounds. SetZoom shows or hides the joystick GUI along with the zoom flag.
 */
using System;
using UnityEngine;

[Serializable]
public class M249CameraControl : MonoBehaviour
{
	public GameObject @object;

	public float speed=4f;

	public bool silenced;

	public bool knifeActive;

	public bool canNavigate;

	public int slowMoFactor=1;

	public Transform cameraTransform;

	public bool zoomedIn;

	public bool zoomedOut;

	public float thumbstickDirection;

	public float cameraX;

	public Joystick moveTouchPad;

	public System.Collections.IEnumerator Start()
	{
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		// Defaults to 1 when no preference is saved; a negative stored value reverses the
		// movement.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		yield return null;
		moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
	}

	public void Update()
	{
		if (zoomedIn)
		{
			Vector3 motion = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 movement = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// Speed scales with the larger absolute axis, so position (0.3, -0.6) gives speed
			// times 0.6.
			motion *= speed * ((!(movement.x > movement.y)) ? movement.y : movement.x);
			motion *= Time.deltaTime;
			transform.position += motion * thumbstickDirection;
			Vector3 position;
			// When silenced or knifeActive, Y is pinned to the top of the zoomed range and only X
			// moves, across a wider X range.
			if (silenced || knifeActive)
			{
				float clampedX = Mathf.Clamp(transform.position.x, -0.268468f, 0.35f);
				position = transform.position;
				position.x = clampedX;
				transform.position = position;
				float fixedY = 0.3999996f;
				position = transform.position;
				position.y = fixedY;
				transform.position = position;
			}
			else
			{
				float clampedX = Mathf.Clamp(transform.position.x, -0.24f, 0.231532f);
				position = transform.position;
				position.x = clampedX;
				transform.position = position;
				float clampedY = Mathf.Clamp(transform.position.y, 0.345f, 0.3999996f);
				position = transform.position;
				position.y = clampedY;
				transform.position = position;
			}
		}
		else if (silenced || knifeActive)
		{
			Vector3 motion = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 movement = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			motion *= speed * ((!(movement.x > movement.y)) ? movement.y : movement.x);
			motion *= Time.deltaTime;
			transform.position += motion * thumbstickDirection;
			float clampedX = Mathf.Clamp(transform.position.x, -0.08f, 0.14f);
			Vector3 position = transform.position;
			position.x = clampedX;
			transform.position = position;
			float fixedY = 0.3999996f;
			position = transform.position;
			position.y = fixedY;
			transform.position = position;
		}
	}

	public virtual void SetZoom(bool i)
	{
		// Update reads this flag every frame to choose between the zoomed and unzoomed bounds.
		zoomedIn = i;
		if (zoomedIn)
		{
			moveTouchPad.StartCoroutine_Auto(moveTouchPad.FlashGUI());
		}
		else
		{
			moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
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
