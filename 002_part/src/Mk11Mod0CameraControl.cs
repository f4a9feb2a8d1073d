using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class Mk11Mod0CameraControl : MonoBehaviour
{
	public GameObject @object;

	public float speed;

	public bool silenced;

	public bool knifeActive;

	public bool canNavigate;

	public bool followingGrenade;

	public int slowMoFactor;

	public Transform cameraTransform;

	public bool zoomedIn;

	public bool zoomedOut;

	public float thumbstickDirection;

	public float cameraX;

	public Joystick moveTouchPad;

	public Mk11Mod0CameraControl()
	{
		speed = 4f;
		slowMoFactor = 1;
	}

	public virtual IEnumerator Start()
	{
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		// Waits one frame before hiding the joystick, so moveTouchPad has run its own Start first.
		yield return null;
		moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
	}

	public virtual void Update()
	{
		if (zoomedIn)
		{
			Vector3 vector = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 vector2 = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// Speed scales with the larger joystick axis. With speed 4 and position (0.3, -0.5),
			// the factor is 4 × 0.5 = 2 before deltaTime.
			vector *= speed * ((!(vector2.x > vector2.y)) ? vector2.y : vector2.x);
			vector *= Time.deltaTime;
			((Component)this).transform.position = ((Component)this).transform.position + vector * thumbstickDirection;
			if (silenced || knifeActive)
			{
				float num = Mathf.Clamp(((Component)this).transform.position.x, -0.28f, 0.3f);
				Vector3 position = ((Component)this).transform.position;
				position.x = num;
				((Component)this).transform.position = position;
				// With silencer or knife, y is pinned to one height and only x can move.
				float num2 = 0.3999996f;
				Vector3 position2 = ((Component)this).transform.position;
				position2.y = num2;
				((Component)this).transform.position = position2;
			}
			else
			{
				float num3 = Mathf.Clamp(((Component)this).transform.position.x, -0.28f, 0.231532f);
				Vector3 position3 = ((Component)this).transform.position;
				position3.x = num3;
				((Component)this).transform.position = position3;
				float num4 = Mathf.Clamp(((Component)this).transform.position.y, 0.36f, 0.46f);
				Vector3 position4 = ((Component)this).transform.position;
				position4.y = num4;
				((Component)this).transform.position = position4;
			}
		}
		else
		{
			// When not zoomed in, the camera moves only with silencer or knife. Otherwise it stays
			// where it is.
			if (!silenced && !knifeActive)
			{
				return;
			}
			Vector3 vector3 = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 vector4 = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			vector3 *= speed * ((!(vector4.x > vector4.y)) ? vector4.y : vector4.x);
			vector3 *= Time.deltaTime;
			// While following a grenade, the joystick is ignored, but the x clamp below still
			// applies.
			if (!followingGrenade)
			{
				((Component)this).transform.position = ((Component)this).transform.position + vector3 * thumbstickDirection;
			}
			if (!followingGrenade)
			{
				float num5 = Mathf.Clamp(((Component)this).transform.position.x, -0.02f, 0.1f);
				Vector3 position5 = ((Component)this).transform.position;
				position5.x = num5;
				((Component)this).transform.position = position5;
			}
			else
			{
				// The upper x limit is widened to 5 so the camera can stay with the grenade.
				float num6 = Mathf.Clamp(((Component)this).transform.position.x, -0.02f, 5f);
				Vector3 position6 = ((Component)this).transform.position;
				position6.x = num6;
				((Component)this).transform.position = position6;
			}
			float num7 = 0.3999996f;
			Vector3 position7 = ((Component)this).transform.position;
			position7.y = num7;
			((Component)this).transform.position = position7;
		}
	}

	/// <summary>
	/// Sets the zoom flag and shows the joystick when zooming in, or hides it when zooming out.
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

	public virtual void Main()
	{
	}
}
