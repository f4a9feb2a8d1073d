/*
 * Pans the camera's object with a touch joystick while zoomed in and keeps it inside a fixed box;
 * SetZoom switches zoom and shows or hides the joystick, and a saved setting can invert the
 * steering.
 */
using UnityEngine;

[System.Serializable]
public class M203CameraControl : MonoBehaviour {
	public GameObject @object ;
public float speed = 4;
public bool @silenced ;
public bool @canNavigate ;
public int slowMoFactor = 1;
public Transform cameraTransform;
public bool @zoomedIn;
public bool @zoomedOut;
public float thumbstickDirection;
public float cameraX ;
public Joystick moveTouchPad;

	public void Start () {
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
		thumbstickDirection = 1f;
		// The stored preference, or 1 if none is saved, multiplies all movement, so -1 inverts the
		// stick.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", thumbstickDirection);
	}
	
	public void Update () {
		if (zoomedIn){
			Vector3 forward = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 pos2d = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// Speed scales with the larger stick axis, e.g. stick (0.5, -0.8) with speed 4 gives a
			// factor of 3.2.
			forward *= speed * ((pos2d.x > pos2d.y)? pos2d.x : pos2d.y);
			forward *= Time.deltaTime;
			transform.position += (forward*thumbstickDirection);
			
			//-0.222
			//0.231
			Vector3 clampedX = transform.position;
			// X and Y are clamped separately after the move, so pushing into one edge still lets
			// the other axis move.
			clampedX.x = Mathf.Clamp(transform.position.x, -0.222f, 0.231f);
			transform.position = clampedX;
			
			//0.33
			//0.488
			Vector3 clampedY = transform.position;
			clampedY.y = Mathf.Clamp(transform.position.y, 0.33f, 0.488f);
			transform.position = clampedY;
		}
	}
	
	public void SetZoom (bool i) {
		zoomedIn = i;
		if (zoomedIn)
			moveTouchPad.StartCoroutine_Auto(moveTouchPad.FlashGUI());
		else
			moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
	}
	
	public void SetNavigate (bool canMove) {
		canNavigate = canMove;
	}
}
