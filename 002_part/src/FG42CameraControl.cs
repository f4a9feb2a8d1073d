/*
 * Each frame, moves the camera by the touch pad's position, scaled by speed, frame time and the
 * stored thumbstick direction, then clamps x to a range set by zoom and silenced or knife state
 * and pins y. SetZoom selects the zoomed branch and shows or hides the pad's GUI, while silenced
 * and knifeActive are set from outside.
 */
using UnityEngine;

// camera controls
// when zoomed in, allows panning the camera left and right limited to a certain extent, at a fixed height
// when not zoomed in, allows limited panning only while silenced or the knife is active

[System.Serializable]
public class FG42CameraControl : MonoBehaviour
{
	public GameObject @object = null;
	public float speed = 4; // how fast the camera can move
	public bool silenced = false;
	public bool knifeActive = false;
	public bool canNavigate = false;
	public int slowMoFactor = 1;
	public Transform cameraTransform = null;
	public bool zoomedIn = false;
	public bool zoomedOut = false;
	/// <summary>
	/// Multiplies every move. Start sets it to 1 when no preference is stored, and a negative value
	/// inverts panning.
	/// </summary>
	public float thumbstickDirection;
	public float cameraX;
	public Joystick moveTouchPad = null;

	public virtual void Start()
	{
		cameraTransform = GetComponent(typeof(Transform)) as Transform;
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
		// GetFloat yields 0 for a missing key, which would freeze all movement, so the check below
		// replaces it.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		if (!PlayerPrefs.HasKey("thumbstickDirection"))
			thumbstickDirection = 1f;
	}
	public virtual void Update()
	{
		if (zoomedIn)
		{
			Vector3 _camDirect = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 _newPosition = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// Scales by the larger absolute axis, so a pad position of (0.6, -0.8) with speed 4
			// moves 3.2 units per second along the camera-space direction.
			_camDirect *= speed * (_newPosition.x > _newPosition.y ? _newPosition.x : _newPosition.y);
			_camDirect *= Time.deltaTime;

			transform.position += _camDirect * thumbstickDirection;
			if (silenced || knifeActive) {
				// Clamping after the move keeps x in range even when one frame's step overshoots.
				var _posX = Mathf.Clamp(transform.position.x, -0.968468f, -0.650f);
				
				Vector3 _tempPos = transform.position;
				_tempPos.x = _posX;
				transform.position = _tempPos;
				
				// Overwritten every frame, so any vertical change from the move is discarded.
				var _posY = 0.3999996f;
				
				_tempPos = transform.position;
				_tempPos.y = _posY;
				transform.position = _tempPos;
			}
			else
			{
				var _posX = Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f);
				
				Vector3 _tempPos = transform.position;
				_tempPos.x = _posX;
				transform.position = _tempPos;
				
				var _posY = 0.3999996f;
				
				_tempPos = transform.position;
				_tempPos.y = _posY;
				transform.position = _tempPos;
			}
		}
		else
		{
			if (silenced || knifeActive)
			{
				Vector3 _camDirect = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
				Vector2 _newPosition = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
				_camDirect *= speed * (_newPosition.x > _newPosition.y ? _newPosition.x : _newPosition.y);
				_camDirect *= Time.deltaTime;
				
				transform.position += _camDirect * thumbstickDirection;
				var _posX = Mathf.Clamp(transform.position.x, -0.08f, 0.14f);
				
				Vector3 _tempPos = transform.position;
				_tempPos.x = _posX;
				transform.position = _tempPos;
				
				var _posY = 0.3999996f;
				
				_tempPos = transform.position;
				_tempPos.y = _posY;
				transform.position = _tempPos;
			}
		}
	}
	public virtual void SetZoom(bool i)
	{
		zoomedIn = i;
		if (zoomedIn)
		{
			// Entering zoom flashes the pad GUI and leaving hides it again, matching the hidden
			// state from Start.
			moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		}
		else
		{
			moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());	
		}
	}
	public virtual void SetNavigate(bool canMove)
	{
		canNavigate = canMove;
	}
}
