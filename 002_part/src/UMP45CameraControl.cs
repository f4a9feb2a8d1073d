using System;
using UnityEngine;

[Serializable]
public class UMP45CameraControl : MonoBehaviour
{
	public GameObject @object;

	public float speed = 4f;

	public bool silenced = false;

	public bool knifeActive = false;

	public bool canNavigate;

	public bool followingGrenade = false;

	public int slowMoFactor = 1;

	public Transform cameraTransform;

	public bool zoomedIn = false;

	public bool zoomedOut = false;

	public float thumbstickDirection = 0f;

	public float cameraX = 0f;

	public Joystick moveTouchPad;

	public virtual void Start()
	{
		Component component = GetComponent(typeof(Transform));
		cameraTransform = (Transform)component;
		moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
	}

	public virtual void Update()
	{
		if (zoomedIn)
		{
			Vector3 vector = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 vector2 = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// Scales the stick direction by its larger axis, so speed follows how far the stick is
			// pushed, not its diagonal length. For example, a stick at (0.6, 0.8) moves at speed *
			// 0.8 along that direction.
			vector *= speed * ((!(vector2.x > vector2.y)) ? vector2.y : vector2.x);
			vector *= Time.deltaTime;
			// thumbstickDirection is always 1 after Start, so the stored preference never inverts
			// movement.
			transform.position = transform.position + vector * thumbstickDirection;
			if (silenced || knifeActive)
			{
				Vector3 position = transform.position;
				position.x = Mathf.Clamp(position.x, -0.268468f, 0.35f);
				transform.position = position;
				Vector3 position2 = transform.position;
				// Height is pinned, not clamped, when silenced or using the knife, so vertical
				// stick input only ever changes x.
				position2.y = 0.3999996f;
				transform.position = position2;
			}
			else
			{
				Vector3 position3 = transform.position;
				position3.x = Mathf.Clamp(position3.x, -0.268468f, 0.231532f);
				transform.position = position3;
				Vector3 position4 = transform.position;
				position4.y = Mathf.Clamp(position4.y, 0.38f, 0.44f);
				transform.position = position4;
			}
		}
		else if (silenced || knifeActive)
		{
			Vector3 vector7 = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 vector8 = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			vector7 *= speed * ((!(vector8.x > vector8.y)) ? vector8.y : vector8.x);
			vector7 *= Time.deltaTime;
			if (!followingGrenade)
			{
				transform.position = transform.position + vector7 * thumbstickDirection;
			}
			// While following a grenade the stick input is ignored, and the wider x range up to 5
			// lets the view travel with the throw.
			if (!followingGrenade)
			{
				Vector3 position5 = transform.position;
				position5.x = Mathf.Clamp(position5.x, -0.08f, 0.14f);
				transform.position = position5;
			}
			else
			{
				Vector3 position6 = transform.position;
				position6.x = Mathf.Clamp(position6.x, -0.08f, 5f);
				transform.position = position6;
			}
			Vector3 position7 = transform.position;
			position7.y = 0.3999996f;
			transform.position = position7;
		}
	}

	public virtual void SetZoom(bool i)
	{
		zoomedIn = i;
		if (zoomedIn)
		{
			// The stick is shown only while zoomed in, matching the zoomed branch of Update.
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
