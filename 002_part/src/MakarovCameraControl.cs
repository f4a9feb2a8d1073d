/*
 * Moves this object across its camera plane with an on-screen stick, either while zoomed in or
 * while silenced and not zoomed out, then clamps the result to a fixed region. Start hides the
 * stick's GUI and loads the stick direction from PlayerPrefs. SetZoom switches the zoomed state
 * and shows or hides the stick to match.
 */
using System;
using UnityEngine;

[Serializable]
public class MakarovCameraControl : MonoBehaviour
{
	public GameObject @object;

	public float speed = 4;

	public bool silenced;

	public bool canNavigate;

	public int slowMoFactor = 1;

	public Transform cameraTransform;

	public bool zoomedIn;

	public bool zoomedOut;

	public float thumbstickDirection;

	public float cameraX;

	public Joystick moveTouchPad;

	void Start()
	{
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
		thumbstickDirection = 1f;
		// A saved value replaces the default of 1, and a stored -1 reverses every move in Update.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", thumbstickDirection);
	}

	void Update()
	{
		if (zoomedIn)
		{
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 absStick = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// The direction is scaled by the larger absolute stick axis, not by the vector length.
			// With stick (0.3, -0.8) and speed 4, the direction is multiplied by 3.2.
			direction *= speed * ((!(absStick.x > absStick.y)) ? absStick.y : absStick.x);
			direction *= Time.deltaTime;
			transform.position = transform.position + direction * thumbstickDirection;
			if (silenced)
			{
				// When silenced, the x range reaches 0.65 instead of 0.231532.
				float clampedX = Mathf.Clamp(transform.position.x, -0.268468f, 0.65f);
				Vector3 positionX = transform.position;
				positionX.x = clampedX;
				transform.position = positionX;
				if (!(transform.position.x >= 0.3303f))
				{
					// The y floor rises with x. At x = -0.268468 it is about 0.1504, and at x =
					// 0.231532 it is about 0.4837.
					float clampedY = Mathf.Clamp(transform.position.y, 0.15f + (transform.position.x + 0.269f) / 1.5f, 0.55f);
					Vector3 positionY = transform.position;
					positionY.y = clampedY;
					transform.position = positionY;
				}
				else
				{
					// At x 0.3303 the sloped floor already reaches about 0.5495, so y is pinned to
					// the 0.55 ceiling.
					float fixedY = 0.55f;
					Vector3 positionY = transform.position;
					positionY.y = fixedY;
					transform.position = positionY;
				}
			}
			else
			{
				float clampedX = Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f);
				Vector3 positionX = transform.position;
				positionX.x = clampedX;
				transform.position = positionX;
				float clampedY = Mathf.Clamp(transform.position.y, 0.15f + (transform.position.x + 0.269f) / 1.5f, 0.55f);
				Vector3 positionY = transform.position;
				positionY.y = clampedY;
				transform.position = positionY;
			}
		}
		else if (silenced && !zoomedOut)
		{
			// This is the same movement as the zoomed branch, with a narrower x range and y held
			// fixed.
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 absStick = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			direction *= speed * ((!(absStick.x > absStick.y)) ? absStick.y : absStick.x);
			direction *= Time.deltaTime;
			transform.position = transform.position + direction * thumbstickDirection;
			float clampedX = Mathf.Clamp(transform.position.x, -0.018f, 0.45f);
			Vector3 positionX = transform.position;
			positionX.x = clampedX;
			transform.position = positionX;
			float fixedY = 0.3999996f;
			Vector3 positionY = transform.position;
			positionY.y = fixedY;
			transform.position = positionY;
		}
	}

	public virtual void SetZoom(bool i)
	{
		// Position is not reset here, so Update clamps from wherever the object is.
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
}
