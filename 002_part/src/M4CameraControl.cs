/*
 * Pans the camera each frame from the moveTouchPad joystick, but only while zoomedIn, silenced or
 * knifeActive is set; otherwise Update leaves the position alone. Movement is scaled by speed, the
 * larger joystick axis, frame time and the stored thumbstickDirection, then clamped to a fixed x
 * range with y pinned or clamped. SetZoom switches zoomed mode and shows or hides the joystick GUI
 * to match.
 */
using UnityEngine;
using UnityScript;
using System.Collections;
using System.Runtime;
using System.Runtime.CompilerServices;
using Boo;
using Boo.Lang;
using Boo.Lang.Runtime;
using Boo.Lang.Runtime.DynamicDispatching;
[System.Serializable]
public class M4CameraControl : MonoBehaviour
{
	public GameObject @object;
	public float speed = 4;
	public bool silenced;
	public bool knifeActive;
	public bool canNavigate;
	public bool followingGrenade;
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
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		// Hiding the joystick GUI waits until the next frame.
		yield return null;
		moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
	}
	public virtual void Update()
	{
		if (zoomedIn)
		{
			Vector3 moveThisWay = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 mult = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// Scales by the larger axis magnitude, not the vector length: a pad at (0.3, -0.6)
			// with speed 4 scales the direction by 2.4 before frame time is applied.
			moveThisWay *= speed * (mult.x <= mult.y ? mult.y : mult.x);
			moveThisWay *= Time.deltaTime;
			transform.position += (moveThisWay * thumbstickDirection);
			if ((silenced || knifeActive))
			{
				Vector3 pos = transform.position;
				pos.x = Mathf.Clamp(pos.x, -0.268468f, 0.35f);
				pos.y = 0.3999996f;
				transform.position = pos;
			}
			else
			{
				Vector3 pos = transform.position;
				pos.x = Mathf.Clamp(pos.x, -0.268468f, 0.231532f);
				pos.y = Mathf.Clamp(pos.y, 0.38f, 0.44f);
				transform.position = pos;
			}
		}
		else if ((silenced || knifeActive))
		{
			Vector3 moveThisWay = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 mult = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			moveThisWay *= speed * (mult.x <= mult.y ? mult.y : mult.x);
			moveThisWay *= Time.deltaTime;
			// While following a grenade, joystick input is ignored and only the clamp applies,
			// with x allowed up to 5.
			if (!followingGrenade) transform.position += (moveThisWay * thumbstickDirection);
			Vector3 pos = transform.position;
			if (!followingGrenade) pos.x = Mathf.Clamp(pos.x, -0.08f, 0.14f);
			else pos.x = Mathf.Clamp(pos.x, -0.08f, 5f);
			pos.y = 0.3999996f;
			transform.position = pos;
		}
	}
	public virtual void SetZoom(bool i)
	{
		zoomedIn = i;
		if (zoomedIn) moveTouchPad.StartCoroutine_Auto(moveTouchPad.FlashGUI()); else moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
	}
	public virtual void SetNavigate(bool canMove)
	{
		canNavigate = canMove;
	}
	public virtual void Main()
	{
	}
}
