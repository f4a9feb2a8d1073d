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
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		// Wait one frame so the pad is hidden only after every script's Start has run.
		yield return null;
		moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
	}

	/// <summary>
	/// The camera pans only when zoomed in, or when a silencer or knife is active. Otherwise it
	/// stays where it is.
	/// </summary>
	public void Update()
	{
		if (zoomedIn)
		{
			Vector3 vector = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 vector2 = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// Scaling by the larger axis deflection slows small movements. For example, pad (0.6,
			// -0.8) is scaled by speed * 0.8.
			vector *= speed * ((!(vector2.x > vector2.y)) ? vector2.y : vector2.x);
			vector *= Time.deltaTime;
			// A negative thumbstickDirection would invert panning; Start sets it to 1.
			transform.position += vector * thumbstickDirection;
			Vector3 position;
			if (silenced || knifeActive)
			{
				// Only x moves here. y is pinned to the top of the plain zoom range.
				float x = Mathf.Clamp(transform.position.x, -0.268468f, 0.35f);
				Vector3 position2 = transform.position;
				position2.x = x;
				transform.position = position2;
				float y = 0.3999996f;
				position = transform.position;
				position.y = y;
				transform.position = position;
			}
			else
			{
				float x2 = Mathf.Clamp(transform.position.x, -0.24f, 0.231532f);
				Vector3 position3 = transform.position;
				position3.x = x2;
				transform.position = position3;
				// Plain zoom lets y move between 0.345 and 0.3999996.
				float y2 = Mathf.Clamp(transform.position.y, 0.345f, 0.3999996f);
				position = transform.position;
				position.y = y2;
				transform.position = position;
			}
		}
		else if (silenced || knifeActive)
		{
			Vector3 vector7 = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 vector8 = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			vector7 *= speed * ((!(vector8.x > vector8.y)) ? vector8.y : vector8.x);
			vector7 *= Time.deltaTime;
			transform.position += vector7 * thumbstickDirection;
			// This unzoomed range is narrower than either zoomed range, and y stays pinned.
			float x3 = Mathf.Clamp(transform.position.x, -0.08f, 0.14f);
			Vector3 position4 = transform.position;
			position4.x = x3;
			transform.position = position4;
			float y3 = 0.3999996f;
			Vector3 position5 = transform.position;
			position5.y = y3;
			transform.position = position5;
		}
	}

	public virtual void SetZoom(bool i)
	{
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
