/*
 * Moves the camera with the touch joystick while it is zoomed in and the sights view is off, along
 * the camera's own axes and clamped to a small box in X and Y. SetZoom switches this mode and
 * shows or hides the joystick GUI, and Start hides that GUI and reads thumbstickDirection, which
 * defaults to 1.
 */
using UnityEngine;

[System.Serializable]
public class CrossbowCameraControl : MonoBehaviour {
	public float speed = 4.0f;
	public GameObject @object;
	public bool silenced;
	public bool canNavigate;
	public int slowMoFactor = 1;
	public Transform cameraTransform;
	public bool zoomedIn = false;
	public bool zoomedOut = false;
	public bool sightsViewActive = false;
	public float thumbstickDirection;
	public float cameraX;
	
	public Joystick moveTouchPad;

	public virtual void Start()
	{
		cameraTransform = (Transform)(GetComponent(typeof(Transform)));
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
		// This value multiplies every move, so -1 inverts the controls.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
	}
	
	public virtual void Update()
	{
	if (zoomedIn == true && sightsViewActive == false)
		{
			// offset is relative to camera direction
			Vector3 moveDirection = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 absJoyPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// Speed is scaled by the larger absolute axis, so a joystick at (0.3, -0.6) with speed
			// 4 moves the camera about 0.67 × 0.6 × 4, roughly 1.6 units per second.
			moveDirection *= speed * ((absJoyPos.x <= absJoyPos.y) ? absJoyPos.y : absJoyPos.x);
			// Make it move independent of frame rate
			moveDirection *= Time.deltaTime;
			// Move the controller
			transform.position += moveDirection * thumbstickDirection;
			// define the boudnaries for 
			// Clamp the Y value to a limit (hor. position is follow y-axis)
			Vector3 clampedPosition = transform.position;
			// Movement follows the camera's axes, but the clamps apply to world X and Y.
			clampedPosition.x = Mathf.Clamp(transform.position.x, -0.222f, 0.231f);
			transform.position = clampedPosition;
			clampedPosition = transform.position;
			clampedPosition.y = Mathf.Clamp(transform.position.y, 0.33f, 0.488f);
			transform.position = clampedPosition;
		}
	}

	public virtual void SetZoom (bool i)
	{
		zoomedIn = i;
		
		if (zoomedIn == true)
			moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		else
			moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}
	
	public virtual void SetNavigate (bool canMove)
	{
		canNavigate = canMove;
	}
	
	public virtual void Main()
	{}
}
