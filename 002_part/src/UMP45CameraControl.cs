/*
 * Moves this object each frame from a touch joystick's position, scaled by speed, frame time and a
 * saved direction multiplier, then clamps it to fixed bounds. Zoom state and the silenced, knife
 * and grenade flags choose which bounds apply and whether movement happens at all. Start caches
 * the transform and loads the multiplier before Update uses them.
 */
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
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
		// Defaults to 1 when nothing is saved; a negative value reverses every movement below.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
	}

	public virtual void Update()
	{
		// While zoomed, movement is applied even when followingGrenade is set.
		if (zoomedIn)
		{
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 absJoyPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// The step length uses the larger absolute axis: joystick (0.5, -0.8) with speed 4
			// gives 4 * 0.8 = 3.2, scaling the transformed (0.5, -0.8) vector.
			direction *= speed * ((!(absJoyPos.x > absJoyPos.y)) ? absJoyPos.y : absJoyPos.x);
			direction *= Time.deltaTime;
			transform.position = transform.position + direction * thumbstickDirection;
			if (silenced || knifeActive)
			{
				Vector3 position = transform.position;
				position.x = Mathf.Clamp(position.x, -0.268468f, 0.35f);
				transform.position = position;
				position = transform.position;
				position.y = 0.3999996f;
				transform.position = position;
			}
			else
			{
				Vector3 position = transform.position;
				position.x = Mathf.Clamp(position.x, -0.268468f, 0.231532f);
				transform.position = position;
				position = transform.position;
				position.y = Mathf.Clamp(position.y, 0.38f, 0.44f);
				transform.position = position;
			}
		}
		else if (silenced || knifeActive)
		{
			// Without zoom, only silenced or knife mode moves the camera; otherwise it stays put.
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 absJoyPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			direction *= speed * ((!(absJoyPos.x > absJoyPos.y)) ? absJoyPos.y : absJoyPos.x);
			direction *= Time.deltaTime;
			if (!followingGrenade)
			{
				transform.position = transform.position + direction * thumbstickDirection;
			}
			if (!followingGrenade)
			{
				Vector3 position = transform.position;
				position.x = Mathf.Clamp(position.x, -0.08f, 0.14f);
				transform.position = position;
			}
			else
			{
				Vector3 position = transform.position;
				// While following a grenade, joystick movement is skipped and x may reach 5
				// instead of 0.14.
				position.x = Mathf.Clamp(position.x, -0.08f, 5f);
				transform.position = position;
			}
			Vector3 pinned = transform.position;
			pinned.y = 0.3999996f;
			transform.position = pinned;
		}
	}

	public virtual void SetZoom(bool i)
	{
		zoomedIn = i;
		if (zoomedIn)
		{
			// Zooming in shows the joystick GUI; zooming out hides it again.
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
