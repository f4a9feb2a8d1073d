/*
 * Moves this camera in its plane from a touch joystick, and only in two cases: when zoomed in, or
 * when the silenced or knifeActive flag is set. After each move the position is clamped to a fixed
 * box for that case. Start caches the transform, hides the joystick GUI and reads
 * thumbstickDirection from PlayerPrefs (default 1), which multiplies every move, so -1 inverts
 * control. SetZoom toggles zoomedIn and shows or hides the joystick GUI.
 */
using UnityEngine;

[System.Serializable]
public class SR25CameraControl : MonoBehaviour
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
	
	public virtual void Start()
	{
		cameraTransform = ((Transform)GetComponent(typeof(Transform)));
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
	}
	
	public virtual void Update()
	{
		if (zoomedIn)
		{
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 stickDistance = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// Speed scales with the larger absolute stick axis, and the direction is not
			// normalized. For example, stick (0.3, -0.8) with speed 4 gives a factor of 3.2, so
			// the camera moves about 0.854 × 3.2 ≈ 2.73 units per second.
			direction *= speed * (stickDistance.x <= stickDistance.y ? stickDistance.y : stickDistance.x);
			direction *= Time.deltaTime;
			transform.position = transform.position + direction * thumbstickDirection;
			// While zoomed with the silenced or knife flag set, X may reach 0.35 and Y is pinned.
			// Otherwise X stops at 0.231532 and Y stays within 0.35–0.45.
			if (silenced || knifeActive)
			{
				float clampedX = Mathf.Clamp(transform.position.x, -0.268468f, 0.35f);
				Vector3 position = transform.position;
				position.x = clampedX;
				transform.position = position;
				float fixedY = 0.3999996f;
				position = transform.position;
				position.y = fixedY;
				transform.position = position;
			}
			else
			{
				float clampedX = Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f);
				Vector3 position = transform.position;
				position.x = clampedX;
				transform.position = position;
				float clampedY = Mathf.Clamp(transform.position.y, 0.35f, 0.45f);
				position = transform.position;
				position.y = clampedY;
				transform.position = position;
			}
		}
		else if (silenced || knifeActive)
		{
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 stickDistance = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			direction *= speed * (stickDistance.x <= stickDistance.y ? stickDistance.y : stickDistance.x);
			direction *= Time.deltaTime;
			transform.position = transform.position + direction * thumbstickDirection;
			float clampedX = Mathf.Clamp(transform.position.x, 0.065f, 0.095f);
			Vector3 position = transform.position;
			position.x = clampedX;
			transform.position = position;
			float fixedY = 0.3999996f;
			position = transform.position;
			position.y = fixedY;
			transform.position = position;
		}
	}
	
	public virtual void SetZoom(bool i)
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
	
	/// <summary>
	/// canNavigate is stored here but not read by Update.
	/// </summary>
	public virtual void SetNavigate(bool canMove)
	{
		canNavigate = canMove;
	}
}
