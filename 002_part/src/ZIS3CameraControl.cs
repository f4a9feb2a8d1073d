/*
 * Pans the object's own transform from a virtual joystick's position each frame, then clamps it
 * into fixed ranges. Panning runs while zoomed in, or while not zoomed but silenced or knifeActive
 * is set; otherwise the transform stays put. Start caches the transform, the starting position and
 * the saved direction preference, then hides the pad a frame later; SetZoom toggles zoom and shows
 * or hides the pad to match.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ZIS3CameraControl : MonoBehaviour
{
	public GameObject
		@object;

	public float
		speed = 4;

	public bool
		silenced,
		knifeActive,
		canNavigate;

	public int
		slowMoFactor = 1;

	public Transform
		cameraTransform;

	public bool
		zoomedIn,
		zoomedOut;

	public float
		thumbstickDirection,
		cameraX;

	public Joystick
		moveTouchPad;

	public Vector3
		cameraResetPosition;

	public IEnumerator Start ()
	{
		cameraTransform = (Transform) GetComponent (typeof(Transform));
		cameraResetPosition = transform.position;
		// Defaults to 1 when no value is saved; every pan step is multiplied by it, so its sign
		// sets the pan direction.
		thumbstickDirection = PlayerPrefs.GetFloat ("thumbstickDirection", 1);
		yield return null;
		moveTouchPad.StartCoroutine (moveTouchPad.HideGUI ());
	}
	
	public void Update () 
	{
		if (zoomedIn) {
			Vector3 move = cameraTransform.TransformDirection (new Vector3 (moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 absMove = new Vector2 (Mathf.Abs (moveTouchPad.position.x), Mathf.Abs (moveTouchPad.position.y));
			// Scales by the larger absolute axis: a pad at (0.3, -0.8) with speed 4 gives 0.8 × 4
			// = 3.2, which is then multiplied by frame time.
			move *= speed * (absMove.x <= absMove.y ? absMove.y : absMove.x );
			move *= Time.deltaTime;
			transform.position = transform.position + (move * thumbstickDirection);
			if (silenced || knifeActive) {
				transform.position = new Vector3 (Mathf.Clamp (transform.position.x, -0.25f, 0.35f), transform.position.y, transform.position.z);
				// In these modes the height is pinned to one value, so any vertical input is
				// discarded.
				transform.position = new Vector3 (transform.position.x, 0.3999996f, transform.position.z);
			} else {
				transform.position = new Vector3 ( Mathf.Clamp (transform.position.x, -0.232f, 0.231532f)  , transform.position.y, transform.position.z );
				transform.position = new Vector3 (transform.position.x, Mathf.Clamp (transform.position.y, 0.35f + -0.027f, 0.42f + -0.027f), transform.position.z);
			}

		} else {
			// Unzoomed panning clamps X to a narrower range than zoomed panning does.
			if (silenced || knifeActive) {
				Vector3 move = cameraTransform.TransformDirection (new Vector3 (moveTouchPad.position.x, moveTouchPad.position.y, 0));
				Vector2 absMove = new Vector2 (Mathf.Abs (moveTouchPad.position.x), Mathf.Abs (moveTouchPad.position.y));
				move *= speed * (absMove.x <= absMove.y ? absMove.y : absMove.x );
				move *= Time.deltaTime;
				transform.position = transform.position + (move * thumbstickDirection);
				transform.position = new Vector3 (Mathf.Clamp (transform.position.x, -0.08f, 0.14f), transform.position.y, transform.position.z);
				transform.position = new Vector3 (transform.position.x, 0.3999996f, transform.position.z);
			}
		}

	}

	public virtual void SetZoom ( bool i  ) 
	{
		zoomedIn = i;
		if (zoomedIn)
			moveTouchPad.StartCoroutine (moveTouchPad.FlashGUI ());
		else
			moveTouchPad.StartCoroutine (moveTouchPad.HideGUI ());
	}

	public virtual void SetNavigate ( bool canMove )
	{
		canNavigate = canMove;
	}

	public virtual void Main ()
	{

	}
}
