using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class SKSCameraControl : MonoBehaviour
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

	public virtual IEnumerator Start()
	{
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", (float)1);
		yield return null;
		moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
	}

	public virtual void Update()
	{
		if (zoomedIn)
		{
			Vector3 direction;
			Vector3 moveDirection2 = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, (float)0));
			Vector2 val = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			Vector3 val2 = moveDirection2 * speed;
			// The larger absolute stick axis scales the move, so speed grows with deflection
			// squared. For a stick at (0.5, -0.8), speed 4 and a 0.02 s frame, the step is (0.5,
			// -0.8) × 4 × 0.8 × 0.02 = (0.032, -0.0512) before the camera rotation.
			direction = ((val.x <= val.y) ? new Vector3(val.y, (float)0, (float)0) : new Vector3(val.x, (float)0, (float)0));
			moveDirection2 = val2 * direction.x;
			// Scaling by frame time keeps the pan rate independent of frame rate.
			moveDirection2 = moveDirection2 * Time.deltaTime;
			((Component)this).transform.position = ((Component)this).transform.position + moveDirection2 * thumbstickDirection;
			if (silenced || knifeActive)
			{
				// Silenced or knife zoom gets its own horizontal limits.
				float x = Mathf.Clamp(((Component)this).transform.position.x, -0.268468f, 0.35f);
				Vector3 position = ((Component)this).transform.position;
				position.x = x;
				position.y = 0.3999996f;
				((Component)this).transform.position = position;
				// Height is pinned here too, as in the other zoomed mode.
				return;
			}
			float x2 = Mathf.Clamp(((Component)this).transform.position.x, -0.25f, 0.21f);
			Vector3 position2 = ((Component)this).transform.position;
			position2.x = x2;
			((Component)this).transform.position = position2;
			// Height is pinned after every move, so vertical stick input never changes y here.
			Vector3 position3 = ((Component)this).transform.position;
			position3.y = 0.3999996f;
			((Component)this).transform.position = position3;
		}
		else if (silenced || knifeActive)
		{
			// Outside zoom, only a silenced weapon or knife lets the camera pan, within a narrower
			// range.
			Vector3 moveDirection = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, (float)0));
			Vector2 val3 = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			Vector3 val4 = moveDirection * speed;
			Vector3 vector5 = ((val3.x <= val3.y) ? new Vector3(val3.y, (float)0, (float)0) : new Vector3(val3.x, (float)0, (float)0));
			moveDirection = val4 * vector5.x;
			moveDirection = moveDirection * Time.deltaTime;
			((Component)this).transform.position = ((Component)this).transform.position + moveDirection * thumbstickDirection;
			// These limits are tighter than either zoomed range.
			float x3 = Mathf.Clamp(((Component)this).transform.position.x, -0.08f, 0.14f);
			Vector3 position4 = ((Component)this).transform.position;
			position4.x = x3;
			((Component)this).transform.position = position4;
			Vector3 position5 = ((Component)this).transform.position;
			position5.y = 0.3999996f;
			((Component)this).transform.position = position5;
		}
	}

	/// <summary>
	/// The joystick overlay follows the zoom state, flashed in on zoom and hidden on leaving it.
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
