/*
 * Pans the camera while zoomed in, steered by an on-screen joystick, and keeps it inside a fixed x
 * and y box. SetZoom turns that panning on or off and shows or hides the joystick to match.
 * ZoomOut is a coroutine that pulls the camera's x toward zero over a few short steps. Start must
 * run before the first zoomed-in Update, because it fetches the Transform that Update uses.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ShotgunCameraControl : MonoBehaviour {

	public GameObject	@object;

	public float		speed					= 4.0f;
	public Vector2		swipeVector				= Vector2.zero;
	public Vector3		cameraVector			= Vector3.zero;
	public bool			canNavigate;
	public int			slowMoFactor			= 1;
	public Transform	cameraTransform;
	public bool			zoomedIn;
	public bool			zoomedOut;
	public float		thumbstickDirection		= 1.0f;
	public float		cameraX;

	public Joystick		moveTouchPad;

	// ----------------------------------------------------------------------
	// Use this for initialization
	public virtual void Start () {
		cameraTransform = GetComponent( typeof( Transform ) ) as Transform;
		moveTouchPad.StartCoroutine(  moveTouchPad.HideGUI() );

		// A saved preference overrides the inspector value; a value of -1 inverts the panning
		// direction.
		thumbstickDirection = PlayerPrefs.GetFloat( "thumbstickDirection", thumbstickDirection );
	}

	// ----------------------------------------------------------------------
	// Update is called once per frame
	public virtual void Update () {
		if( zoomedIn ) {
			// The stick offset is turned into world space using the camera's own axes, so the pan
			// follows its current orientation.
			Vector3 position = cameraTransform.TransformDirection( new Vector3( moveTouchPad.position.x, moveTouchPad.position.y, 0.0f ) );
			
			Vector2 abs = new Vector2( Mathf.Abs( moveTouchPad.position.x ), Mathf.Abs( moveTouchPad.position.y ) );
			// The direction is also scaled by its larger axis, so a stick at (0.3, -0.8) moves at
			// 0.8 times speed, times the vector itself.
			position *= speed * ( abs.x > abs.y ? abs.x : abs.y );

			position *= Time.deltaTime;
			
			transform.position = transform.position + ( position * thumbstickDirection );
			
			// The clamp runs after every move, so the camera never leaves the box, even when the
			// stick is pushed hard.
			transform.position = new Vector3( Mathf.Clamp( transform.position.x, -0.268468f, 0.231532f ), transform.position.y, transform.position.z );
			transform.position = new Vector3( transform.position.x, Mathf.Clamp( transform.position.y, 0.40f, 0.45f ), transform.position.z );
		}
	}

	// ----------------------------------------------------------------------
	public virtual void SetZoom( bool i ) {
		zoomedIn = i;

		if( zoomedIn )
			moveTouchPad.StartCoroutine(  moveTouchPad.FlashGUI() );
		else
			moveTouchPad.StartCoroutine(  moveTouchPad.HideGUI() );
	}

	// ----------------------------------------------------------------------
	// Zoom out
	public virtual IEnumerator ZoomOut () {
		int zoomStep = 0;
		// Each of the 8 steps multiplies x by 0.65, so x ends near 0.032 of its starting value.
		while (zoomStep < 8) {
			transform.position =  new Vector3( transform.position.x * 0.65f, transform.position.y, transform.position.z );
			
			yield return new WaitForSeconds(0.003f);
			zoomStep ++;
		}
	}

	// ----------------------------------------------------------------------
	public virtual void SetNavigate( bool canMove ) {
		canNavigate = canMove;
	}

	// ----------------------------------------------------------------------
	public virtual void Main() {
		
	}
}
