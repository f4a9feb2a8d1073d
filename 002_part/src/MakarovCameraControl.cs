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
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", thumbstickDirection);
	}

	void Update()
	{
		if (zoomedIn)
		{
			Vector3 vector = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 vector2 = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// Speed scales by the larger stick axis, so a full push along one axis or diagonally
			// moves at the same top rate.
			vector *= speed * ((!(vector2.x > vector2.y)) ? vector2.y : vector2.x);
			// Scaling by frame time keeps panning speed independent of frame rate.
			vector *= Time.deltaTime;
			transform.position = transform.position + vector * thumbstickDirection;
			if (silenced)
			{
				// X is clamped before Y because the Y floor below depends on the clamped X.
				float num = Mathf.Clamp(transform.position.x, -0.268468f, 0.65f);
				Vector3 vector3 = transform.position;
				vector3.x = num;
				transform.position = vector3;
				// Past this X the sloped floor would already reach about 0.55 (0.15 + 0.5993 /
				// 1.5), so Y is simply pinned there.
				if (!(transform.position.x >= 0.3303f))
				{
					// The Y floor rises with X: 0.15 at X = -0.269, about 0.483 at X = 0.2315.
					float num2 = Mathf.Clamp(transform.position.y, 0.15f + (transform.position.x + 0.269f) / 1.5f, 0.55f);
					Vector3 vector4 = transform.position;
					vector4.y = num2;
					transform.position = vector4;
				}
				else
				{
					float num3 = 0.55f;
					Vector3 vector6 = transform.position;
					vector6.y = num3;
					transform.position = vector6;
				}
			}
			else
			{
				float num4 = Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f);
				Vector3 vector8 = transform.position;
				vector8.x = num4;
				transform.position = vector8;
				float num5 = Mathf.Clamp(transform.position.y, 0.15f + (transform.position.x + 0.269f) / 1.5f, 0.55f);
				Vector3 vector10 = transform.position;
				vector10.y = num5;
				transform.position = vector10;
			}
		}
		else if (silenced && !zoomedOut)
		{
			Vector3 vector12 = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 vector13 = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			vector12 *= speed * ((!(vector13.x > vector13.y)) ? vector13.y : vector13.x);
			vector12 *= Time.deltaTime;
			transform.position = transform.position + vector12 * thumbstickDirection;
			// Unzoomed silenced view pans only sideways; Y is held fixed below.
			float num6 = Mathf.Clamp(transform.position.x, -0.018f, 0.45f);
			Vector3 vector14 = transform.position;
			vector14.x = num6;
			transform.position = vector14;
			float num7 = 0.3999996f;
			Vector3 vector16 = transform.position;
			vector16.y = num7;
			transform.position = vector16;
		}
	}

	/// <summary>
	/// Showing or hiding the stick runs as a coroutine on the stick itself.
	/// </summary>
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
}
