/*
 * Pans this object's transform from a touch joystick, but only while zoomed in. Movement scales by
 * speed, frame time and the stick's stronger axis, then the position is clamped to a region whose
 * lower edge rises with x. SetZoom shows or hides the joystick pad, and Start hides it after one
 * frame.
 */
using Boo.Lang.Runtime;
using UnityEngine;
[System.Serializable]
public class SWModel3CameraControl : MonoBehaviour
{
	public GameObject @object;
	public float speed;
	public bool silenced;
	public bool canNavigate;
	public int slowMoFactor;
	public Transform cameraTransform;
	public bool zoomedIn;
	public bool zoomedOut;
	public float thumbstickDirection;
	public float cameraX;
	public Joystick moveTouchPad;
	public SWModel3CameraControl()
	{
		speed = 4F;
		slowMoFactor = 1;
	}

	public virtual System.Collections.IEnumerator Start()
	{
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		// Defaults to 1; a stored negative value reverses the pan direction.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		yield return null;
		moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
	}

	public virtual void Update()
	{
		if (zoomedIn)
		{
			Vector3 position = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 sqrMagnitudes = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// Scales by the larger absolute axis. For example, a stick at (0.3, -0.8) gives 0.8,
			// so with speed 4 the direction is multiplied by 3.2.
			position *= speed * (sqrMagnitudes.x <= sqrMagnitudes.y ? sqrMagnitudes.y : sqrMagnitudes.x);
			position *= Time.deltaTime;
			transform.position += position * thumbstickDirection;
			Vector3 clampedX = transform.position;
			clampedX.x = Mathf.Clamp(transform.position.x, -0.222F, 0.231F);
			transform.position = clampedX;
			Vector3 clampedY = transform.position;
			// Uses the x value already clamped above. The floor runs from 0.33 at x = -0.222 up to
			// about 0.481 at x = 0.231, just under the 0.488 ceiling.
			clampedY.y = Mathf.Clamp(transform.position.y, 0.33F + (transform.position.x + 0.222F) / 3, 0.488F);
			transform.position = clampedY;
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
