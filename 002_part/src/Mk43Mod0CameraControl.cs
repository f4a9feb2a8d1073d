/*
 * Pans the attached camera over a model each frame from a touch joystick, keeping it inside fixed
 * position limits. Start caches the transform and a stored direction multiplier, then after one
 * frame hides the joystick's GUI. Update pans while zoomed in, or while silenced or knife mode is
 * set, and those flags pick the clamp ranges. SetZoom switches zoom and flashes or hides the
 * joystick GUI to match.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Mk43Mod0CameraControl : MonoBehaviour
{
	public GameObject @object;
	public float speed = 4.0f;
	public bool silenced = false;
	public bool knifeActive = false;
	public bool canNavigate = false;
	public int slowMoFactor = 1;
	public Transform cameraTransform;
	public bool zoomedIn = false;
	public bool zoomedOut = false;
	public float thumbstickDirection;
	public float cameraX;
	public Joystick moveTouchPad;

	IEnumerator Start()
	{
		cameraTransform = GetComponent(typeof(Transform)) as Transform;
		// Defaults to 1 when nothing is stored; it multiplies every pan step, so a stored -1
		// reverses the controls.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		yield return null;
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}
	public void Update()
	{
		if (zoomedIn)
		{
			// move the position of the camera on the object depending on joystick axis
			Vector3 joystick = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 absAxis = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));

			// Scales by the larger axis magnitude: axes (0.3, -0.8) with speed 4 give a factor of
			// 4 × 0.8 = 3.2.
			joystick *= speed * ((absAxis.x <= absAxis.y) ? absAxis.y : absAxis.x);
			// Turns the step into units per second, independent of frame rate.
			joystick *= Time.deltaTime;

			transform.position += joystick * thumbstickDirection;

			// In these modes y is pinned, so the joystick can only pan sideways.
			if (silenced || knifeActive)
			{
				Vector3 pos = transform.position;
				pos.x = Mathf.Clamp(transform.position.x, -0.268468f, 0.35f);
				transform.position = pos;
				pos = transform.position;
				pos.y = 0.3999996f;
				transform.position = pos;
			}
			else
			{
				Vector3 pos = transform.position;
				pos.x = Mathf.Clamp(transform.position.x, -0.24f, 0.231532f);
				transform.position = pos;
				pos = transform.position;
				// Plain zoomed mode clamps both axes instead of pinning y.
				pos.y = Mathf.Clamp(transform.position.y, 0.345f, 0.3999996f);
				transform.position = pos;
			}
		}
		else {
			// When not zoomed, only silenced or knife mode moves the camera, with a narrower x
			// range; otherwise it stays where it is.
			if (silenced || knifeActive)
			{
				// move the position of the camera on the object depending on joystick axis
				Vector3 joystick = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
				Vector2 absAxis = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));

				joystick *= speed * ((absAxis.x <= absAxis.y) ? absAxis.y : absAxis.x);
				joystick *= Time.deltaTime;

				transform.position += joystick * thumbstickDirection;

				Vector3 pos = transform.position;
				pos.x = Mathf.Clamp(transform.position.x, -0.08f, 0.14f);
				transform.position = pos;
				pos = transform.position;
				pos.y = 0.3999996f;
				transform.position = pos;
			}
		}
	}
	public void SetZoom(bool i)
	{
		zoomedIn = i;
		// The coroutines run on the joystick's own component.
		if (zoomedIn)
			moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		else
			moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}

	public void SetNavigate(bool canMove)
	{
		canNavigate = canMove;
	}
	public void Main()
	{

	}
}
