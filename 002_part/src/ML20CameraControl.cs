/*
 * Pans this object from a touch joystick each frame, but only while zoomed in or while silenced or
 * knifeActive is set, then clamps the result. When zoomed in without silenced or knifeActive, the
 * x range and the y ceiling follow tiltAmount; otherwise x gets a fixed range and y a fixed
 * height. SetZoom picks the branch and flashes or hides the joystick GUI.
 */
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

	/// <summary>
	/// Caches the transform used by TransformDirection and reads the saved thumbstickDirection
	/// multiplier, which is 1 if none is stored. The one-frame yield delays hiding the joystick GUI
	/// until the next frame.
	/// </summary>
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
			Vector3 motion = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 movement = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// The step is multiplied by the larger axis magnitude, so a pad at (0.3, -0.8) scales
			// it by 0.8 × speed.
			motion *= speed * ((!(movement.x > movement.y)) ? movement.y : movement.x);
			motion *= Time.deltaTime;
			// A negative saved thumbstickDirection reverses the panning.
			transform.position += motion * thumbstickDirection;
			if (silenced || knifeActive)
			{
				float clampedX = Mathf.Clamp(transform.position.x, -0.25f, 0.35f);
				Vector3 position = transform.position;
				position.x = clampedX;
				transform.position = position;
				float fixedY = 0.3999996f;
				position = transform.position;
				position.y = fixedY;
				transform.position = position;
				return;
			}
			// The x range is ±0.232 when tiltAmount is 8 and shifts linearly from there. At 18 it
			// becomes -0.245 to 0.2758.
			float tiltClampedX = Mathf.Clamp(transform.position.x, -0.232f + (tiltAmount - 8f) * tiltXMultiplierMin, 0.232f + (tiltAmount - 8f) * tiltXMultiplierMax);
			Vector3 tiltPosition = transform.position;
			tiltPosition.x = tiltClampedX;
			transform.position = tiltPosition;
			// The y floor stays at 0.323 while the ceiling drops as tiltAmount rises: it is 0.393
			// at 8 and 0.3264 at 18.
			float tiltClampedY = Mathf.Clamp(transform.position.y, 0.323f, 0.393f + (tiltAmount - 8f) * tiltYMultiplier);
			tiltPosition = transform.position;
			tiltPosition.y = tiltClampedY;
			transform.position = tiltPosition;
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
