/*
 * Moves this object by joystick input while zoomedIn is set, or while silenced or knifeActive is
 * set, and keeps it inside small fixed position bounds. Start waits one frame and then hides the
 * joystick GUI. SetZoom flashes or hides that GUI whenever the zoom changes. Update reads
 * moveTouchPad each frame and turns it into a camera-space step.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class M102CameraControl : MonoBehaviour
{
	public GameObject @object;
	public float speed = 4;
	public bool silenced;
	public bool knifeActive;
	public bool canNavigate;
	public int slowMoFactor = 0x1;
	public Transform cameraTransform;
	public bool zoomedIn;
	public bool zoomedOut;
	public float thumbstickDirection;
	public float cameraX;
	public Joystick moveTouchPad;

	public virtual IEnumerator Start()
	{
		cameraTransform = (Transform)GetComponent( typeof(Transform) );
		// The stored preference multiplies every step, so a negative value reverses the joystick
		// direction, and the default of 1 leaves it unchanged.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		// HideGUI is started only on the frame after Start begins.
		yield return null;
		moveTouchPad.StartCoroutine( moveTouchPad.HideGUI() );
	}

	public virtual void Update()
	{
		if ( zoomedIn )
		{
			Vector3 direction = cameraTransform.TransformDirection( new Vector3( moveTouchPad.position.x, moveTouchPad.position.y, 0x0 ) );
			Vector2 absolutes = new Vector2( Mathf.Abs( moveTouchPad.position.x ), Mathf.Abs( moveTouchPad.position.y ) );
			// Scales by the larger absolute axis: a stick at (0.3, -0.6) with speed 4 gives 4 ×
			// 0.6 = 2.4.
			direction *= speed * (absolutes.x <= absolutes.y ? absolutes.y : absolutes.x);
			direction *= Time.deltaTime;
			// The step is applied before clamping, so any overshoot is pulled back within the same
			// frame.
			transform.position = transform.position + direction * thumbstickDirection;
			if ( silenced || knifeActive )
			{
				transform.position = new Vector3( Mathf.Clamp( transform.position.x, -0.25f, 0.35f ), transform.position.y, transform.position.z );
				// Height is pinned rather than clamped, so only horizontal motion remains.
				transform.position = new Vector3( transform.position.x, 0.3999996f, transform.position.z );
			}
			else
			{
				transform.position = new Vector3( Mathf.Clamp( transform.position.x, -0.232f, 0.231532f ), transform.position.y, transform.position.z );
				transform.position = new Vector3( transform.position.x, Mathf.Clamp( transform.position.y, 0.323f, 0.393f ), transform.position.z );
			}
		}
		else if ( silenced || knifeActive )
		{
			Vector3 direction2 = cameraTransform.TransformDirection( new Vector3( moveTouchPad.position.x, moveTouchPad.position.y, 0x0 ) );
			Vector2 absolutes = new Vector2( Mathf.Abs( moveTouchPad.position.x ), Mathf.Abs( moveTouchPad.position.y ) );
			direction2 *= speed * (absolutes.x <= absolutes.y ? absolutes.y : absolutes.x);
			direction2 *= Time.deltaTime;
			transform.position = transform.position + direction2 * thumbstickDirection;
			// Without zoom the horizontal range is narrower than in either zoomed case.
			transform.position = new Vector3( Mathf.Clamp( transform.position.x, -0.08f, 0.14f ), transform.position.y, transform.position.z );
			transform.position = new Vector3( transform.position.x, 0.3999996f, transform.position.z );
		}
	}

	public virtual void SetZoom( bool i )
	{
		zoomedIn = i;
		if ( zoomedIn )
			moveTouchPad.StartCoroutine( moveTouchPad.FlashGUI() );
		else
			moveTouchPad.StartCoroutine( moveTouchPad.HideGUI() );
	}

	public virtual void SetNavigate( bool canMove )
	{
		canNavigate = canMove;
	}

	public virtual void Main()
	{
	}
}
