/*
 * Pans the camera from a touch joystick while zoomed in, or while the silenced or knife flag is
 * set. The horizontal position is clamped to a range that depends on those flags, and the height
 * is pinned. Start reads the saved stick direction and hides the joystick GUI a frame later.
 * SetZoom switches the zoom flag and flashes or hides that GUI, and SetNavigate only stores its
 * flag.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class M1CameraControl : MonoBehaviour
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
		// Defaults to 1 when nothing is saved; Update multiplies each step by it, so -1 inverts
		// panning.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		// Waits one frame, so the joystick's HideGUI coroutine starts on the next frame.
		yield return null;
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}

	public virtual void Update()
	{
		if (zoomedIn)
		{
			Vector3 vec = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 vec2 = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// The step scales by the larger absolute axis: a stick at (0.3, -0.6) with speed 4
			// moves 2.4 units per second along the camera-relative direction.
			vec *= speed * ((vec2.x <= vec2.y ) ? vec2.y : vec2.x);
			vec *= Time.deltaTime;
			transform.position = transform.position + (vec*thumbstickDirection);
			if (silenced || knifeActive)
			{
				// Silenced or knife while zoomed allows the widest range, -0.268468 to 0.35;
				// height is locked as on the other paths.
				float cam = Mathf.Clamp(transform.position.x, -0.268468f, 0.35f);
				Vector3 _vec = transform.position;
				_vec.x = cam;
				_vec.y = 0.3999996f;
				transform.position = _vec;
			}
			else
			{
				// Other zoomed panning is held to -0.25 to 0.21, then y is pinned at 0.3999996.
				float fps = Mathf.Clamp(transform.position.x, -0.25f, 0.21f);
				Vector3 _vec = transform.position;
				_vec.x = fps;
				transform.position = _vec;
				float gui = 0.3999996f;
				Vector3 __vec = transform.position;
				__vec.y = gui;
				transform.position = __vec;
			}
		}
		else if (silenced || knifeActive)
		{
			Vector3 vec = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 vec2 = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			vec *= speed * ( (vec2.x <= vec2.y ) ? vec2.y : vec2.x);
			vec *= Time.deltaTime;
			transform.position = transform.position + (vec*thumbstickDirection);
			float lid = Mathf.Clamp(transform.position.x, -0.08f, 0.14f);
			Vector3 max = transform.position;
			max.x = lid;
			transform.position = max;
			float flush = 0.3999996f;
			Vector3 __vec = transform.position;
			__vec.y = flush;
			transform.position = __vec;
		}
	}

	public virtual void SetZoom(bool i)
	{
		zoomedIn = i;
		// Zooming in flashes the joystick GUI, and zooming out hides it.
		if (zoomedIn)
		{
			moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		}
		else
			moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}

	public virtual void SetNavigate(bool canMove)
	{
		canNavigate = canMove;
	}
}
