using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MP40CameraControl : MonoBehaviour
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

	public MP40CameraControl()
	{
	}

	public virtual IEnumerator Start()
	{
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		yield return null;
		moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
	}

	public virtual void Update()
	{
		if (zoomedIn)
		{
			Vector3 vector = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 vector2 = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// Speed also scales with the larger stick axis, on top of the already scaled
			// direction: stick (0.3, -0.8) at speed 4 multiplies the direction by 3.2.
			vector *= speed * ((!(vector2.x > vector2.y)) ? vector2.y : vector2.x);
			vector *= Time.deltaTime;
			transform.position += vector * thumbstickDirection;
			// When zoomed with silencer or knife, x stays within ±0.12, y is pinned at 0.44, and
			// the return skips the wider bounds below.
			if (silenced || knifeActive)
			{
				float num = Mathf.Clamp(transform.position.x, -0.12f, 0.12f);
				Vector3 position = transform.position;
				position.x = num;
				transform.position = position;
				float num2 = 0.44f;
				Vector3 position2 = transform.position;
				position2.y = num2;
				transform.position = position2;
				return;
			}
			float num3 = Mathf.Clamp(transform.position.x, -0.25f, 0.2f);
			Vector3 position3 = transform.position;
			position3.x = num3;
			transform.position = position3;
			// Minimum y rises with |x|, more steeply right of centre: x 0.2 gives 0.46, which pins
			// y, while x -0.18 gives 0.36.
			if (!(transform.position.x < 0f))
			{
				float num4 = Mathf.Clamp(transform.position.y, 0.26f + Mathf.Abs(transform.position.x), 0.46f);
				Vector3 position5 = transform.position;
				position5.y = num4;
				transform.position = position5;
			}
			else
			{
				float num5 = Mathf.Clamp(transform.position.y, 0.26f + Mathf.Abs(transform.position.x) / 1.8f, 0.46f);
				Vector3 position4 = transform.position;
				position4.y = num5;
				transform.position = position4;
			}
		}
		else if (silenced || knifeActive)
		{
			Vector3 vector3 = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 vector4 = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			vector3 *= speed * ((!(vector4.x > vector4.y)) ? vector4.y : vector4.x);
			vector3 *= Time.deltaTime;
			transform.position += vector3 * thumbstickDirection;
			float num6 = Mathf.Clamp(transform.position.x, -0.12f, 0.12f);
			Vector3 position6 = transform.position;
			position6.x = num6;
			transform.position = position6;
			float num7 = Mathf.Clamp(transform.position.y, 0.255f, 0.55f);
			Vector3 position7 = transform.position;
			position7.y = num7;
			transform.position = position7;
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
