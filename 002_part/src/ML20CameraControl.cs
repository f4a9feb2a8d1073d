using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class ML20CameraControl : MonoBehaviour
{
	public GameObject @object;

	public float speed;

	public bool silenced;

	public bool knifeActive;

	public bool canNavigate;

	public float tiltAmount;

	public float tiltYMultiplier;

	public float tiltXMultiplierMin;

	public float tiltXMultiplierMax;

	public int slowMoFactor;

	public Transform cameraTransform;

	public bool zoomedIn;

	public bool zoomedOut;

	public float thumbstickDirection;

	public float cameraX;

	public Joystick moveTouchPad;

	public ML20CameraControl()
	{
		speed = 4f;
		tiltYMultiplier = -0.00666f;
		tiltXMultiplierMin = -0.0013f;
		tiltXMultiplierMax = 0.00438f;
		slowMoFactor = 1;
	}

	public virtual IEnumerator Start()
	{
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		yield return null;
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}

	public virtual void Update()
	{
		if (zoomedIn)
		{
			Vector3 vector = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 value = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// Speed scales with the larger axis of the thumbstick, so a diagonal push moves no
			// faster than a straight push of the same reach.
			vector *= speed * ((!(value.x > value.y)) ? value.y : value.x);
			vector *= Time.deltaTime;
			transform.position += vector * thumbstickDirection;
			// With the silenced weapon or knife, the tilt-based limits are ignored: x has fixed
			// bounds and y is pinned, so only horizontal panning stays.
			if (silenced || knifeActive)
			{
				float num = Mathf.Clamp(transform.position.x, -0.25f, 0.35f);
				Vector3 vector2 = transform.position;
				vector2.x = num;
				transform.position = vector2;
				float num2 = 0.3999996f;
				Vector3 vector4 = transform.position;
				vector4.y = num2;
				transform.position = vector4;
				return;
			}
			// The x bounds widen as tilt moves away from 8. At tilt 8 they are ±0.232; at tilt 18
			// they are -0.245 and about 0.276.
			float num3 = Mathf.Clamp(transform.position.x, -0.232f + (tiltAmount - 8f) * tiltXMultiplierMin, 0.232f + (tiltAmount - 8f) * tiltXMultiplierMax);
			Vector3 vector6 = transform.position;
			vector6.x = num3;
			transform.position = vector6;
			// The upper y bound falls as tilt rises. At tilt 18 it is about 0.326, which is close
			// to the fixed 0.323 floor.
			float num4 = Mathf.Clamp(transform.position.y, 0.323f, 0.393f + (tiltAmount - 8f) * tiltYMultiplier);
			Vector3 vector8 = transform.position;
			vector8.y = num4;
			transform.position = vector8;
		}
		else if (silenced || knifeActive)
		{
			Vector3 vector10 = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 value2 = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			vector10 *= speed * ((!(value2.x > value2.y)) ? value2.y : value2.x);
			vector10 *= Time.deltaTime;
			transform.position += vector10 * thumbstickDirection;
			float num5 = Mathf.Clamp(transform.position.x, -0.08f, 0.14f);
			Vector3 vector11 = transform.position;
			vector11.x = num5;
			transform.position = vector11;
			float num6 = 0.3999996f;
			Vector3 vector13 = transform.position;
			vector13.y = num6;
			transform.position = vector13;
		}
	}

	public virtual void SetZoom(bool i)
	{
		zoomedIn = i;
		// Zooming in shows the thumbstick and zooming out hides it again, so it is visible only
		// while panning can apply.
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
