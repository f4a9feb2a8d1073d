/*
 * Moves a camera across a small fixed area in its own x/y plane, steered by an on-screen joystick.
 * Update reads the joystick every frame and moves only while zoomedIn is set, or while silenced is
 * set and zoomedOut is not. After each move it clamps the position to limits that depend on
 * silenced. SetZoom switches zoomedIn and shows or hides the joystick GUI to match.
 */
using UnityEngine;

[System.Serializable]
public class P99CameraControl : MonoBehaviour {
	public GameObject 		 	@object;
	public float 					speed             = 4f;
	public bool 					silenced          = false;
	public bool 					canNavigate       = false;
	public int 						slowMoFactor      = 1;
	public Transform 			cameraTransform   = null;
	public bool 					zoomedIn;
	public bool 					zoomedOut;
	public float 					thumbstickDirection;
	public float 					cameraX;
	public Joystick 			moveTouchPad;

	// Use this for initialization
	public void Start () {
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
		// Falls back to 1 when nothing is saved; it multiplies every movement step.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
	}

	public void Update() {
		if(this.zoomedIn) {
			//	Navigation while zoomed in.
			Vector3 directionVector  = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 absJoyPos        = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));

			// Speed scales by the larger joystick axis, e.g. position (0.3, -0.8) gives 4 * 0.8 =
			// 3.2 before the deltaTime scaling.
			directionVector *= speed * (absJoyPos.x <= absJoyPos.y ? absJoyPos.y : absJoyPos.x);
			directionVector *= Time.deltaTime;
			transform.position = transform.position + (directionVector * thumbstickDirection);

			//	Constraint.
			Vector3 position = transform.position;
			if(silenced) {
				position.x = Mathf.Clamp(position.x, -0.268468f, 0.65f);
				transform.position = position;

				if(!(transform.position.x >= 0.3303f)) {
					// The lower y limit rises with x, e.g. x = 0 gives 0.15 + 0.269 / 1.5 ≈ 0.329.
					position.y = Mathf.Clamp(position.y, 0.15f + (position.x + 0.269f)/1.5f, 0.55f);
				}
				else {
					// From x = 0.3303 rightwards, y is pinned to the top limit.
					position.y = 0.55f;
				}
				transform.position = position;
			}
			else {
				position.x = Mathf.Clamp(position.x, -0.268468f, 0.231532f);
				transform.position = position;
				position.y = Mathf.Clamp(position.y, 0.15f + (position.x + 0.269f)/1.5f, 0.55f);
				transform.position = position;
			}
		}
		else {
			// Not zoomed in: movement happens only in this case; otherwise the camera stays put.
			if(this.silenced && !this.zoomedOut) {
				//	Navigation while sniping.
				Vector3 directionVector  = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
				Vector2 absJoyPos        = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));

				directionVector *= speed * (absJoyPos.x <= absJoyPos.y ? absJoyPos.y : absJoyPos.x);
				directionVector *= Time.deltaTime;
				transform.position = transform.position + (directionVector * thumbstickDirection);

				Vector3 position = transform.position;
				position.x = Mathf.Clamp(position.x, -0.018f, 0.45f);
				transform.position = position;
				// y is held just below 0.4, so only x moves here.
				position.y = 0.4f - 0.0000004f;
				transform.position = position;
			}
		}
	}

	public void SetZoom(bool i) {
		this.zoomedIn = i;

		if(this.zoomedIn)
			moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		else
			moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}

	public void SetNavigate(bool canMove) {
		this.canNavigate = canMove;
	}

	public void Main() {}
}
