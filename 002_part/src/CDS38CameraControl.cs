/*
 * Pans this object in its own plane from a touch joystick while zoomed in, and keeps it inside a
 * box whose lower y edge rises with x. Start loads a stored direction sign and hides the pad after
 * one frame, and SetZoom turns panning on or off while flashing or hiding the pad.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CDS38CameraControl : MonoBehaviour
{
	
	public GameObject              @object;
	public float                   speed = 4;
	public bool                    silenced;
	public bool                    canNavigate;
	public int                     slowMoFactor = 1;
	public Transform               cameraTransform;
	public bool                    zoomedIn;
	public bool                    zoomedOut;


	public float                   thumbstickDirection;


	public float                   cameraX;


	public Joystick                moveTouchPad;
	
	public virtual IEnumerator Start ()
	{
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		// Defaults to 1 when nothing is stored; it multiplies every move, so a stored -1 reverses
		// panning.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		yield return null;
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}
	public virtual void Update ()
	{
		if (zoomedIn)
		{
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 scale = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// Speed follows the stick's larger axis: a stick at (0.3, -0.8) moves at speed times
			// 0.8.
			direction *= speed * ((scale.x <= scale.y) ? scale.y : scale.x);
			direction *= Time.deltaTime;
			transform.position = transform.position + direction * thumbstickDirection;
			// X is clamped first because the y bound below is computed from the clamped x.
			float clampedX = Mathf.Clamp(transform.position.x, -0.222f, 0.231f);
			Vector3 position = transform.position;
			position.x = clampedX;
			transform.position = position;
			// The lower bound is 0.33 at x = -0.222 and about 0.481 at x = 0.231.
			float clampedY = Mathf.Clamp(transform.position.y, 0.33f + (transform.position.x + 0.222f) / 3, 0.488f);
			position = transform.position;
			position.y = clampedY;
			transform.position = position;
		}
	}
	public virtual void SetZoom (bool i)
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
	public virtual void SetNavigate (bool canMove)
	{
		canNavigate = canMove;
	}
	public virtual void Main ()
	{
	}
}
