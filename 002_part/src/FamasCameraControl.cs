/*
 * Moves this object's transform every frame from a touch joystick's x and y, scaled by speed,
 * frame time and a stored direction sign, then clamps the result into fixed ranges. Zoomed in, it
 * uses a wider box, and silenced or knife mode pins y. Unzoomed, it moves only in silenced or
 * knife mode, within a narrow x range. SetZoom switches modes and shows or hides the pad, which
 * Start hides first.
 */
using UnityEngine;

[System.Serializable]
public class FamasCameraControl : MonoBehaviour {

	//-----------------------------------------------
	// Public Variables (dragged in via editor)
	//-----------------------------------------------
	public GameObject @object;
	public float speed = 4;

	//-----------------------------------------------
	// State variables
	//-----------------------------------------------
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

	//---------------------------------------------
	// Set Default Values
	//---------------------------------------------
	public virtual void Start () {
		cameraTransform = GetComponent( typeof( Transform) ) as Transform;
		moveTouchPad.StartCoroutine( moveTouchPad.HideGUI() );
		// Falls back to 1 when nothing is saved; every movement step in Update is multiplied by
		// this, so its sign sets the direction.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
	}

	//---------------------------------------------
	// Called every frame
	//---------------------------------------------
	public virtual void  Update () {

		if(zoomedIn){

			var dir = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x , moveTouchPad.position.y , 0));
			var move = new Vector2 (Mathf.Abs (moveTouchPad.position.x), Mathf.Abs (moveTouchPad.position.y));
			// Scales by the larger axis magnitude; for a pad at (0.3, -0.8) the factor is speed
			// times 0.8, which is 3.2 with the default speed of 4.
			dir *= speed * ((move.x <= move.y) ? move.y : move.x);
			// Turns the rate into a per-frame step.
			dir *= Time.deltaTime;

			transform.position = transform.position + dir * thumbstickDirection;

			if(silenced || knifeActive){
				// Position is copied, edited and assigned back because changing the returned
				// Vector3 alone would not move the transform.
				var pos = transform.position;
				pos.x = Mathf.Clamp(pos.x , -0.268468f , 0.35f);
				transform.position = pos;
				pos = transform.position;
				pos.y = 0.3999996f;
				transform.position = pos;
			}else{
				var pos = transform.position;
				pos.x = Mathf.Clamp(pos.x , -0.268468f , 0.231532f);
				transform.position = pos;
				pos = transform.position;
				pos.y = Mathf.Clamp(pos.y , 0.35f , 0.45f);
				transform.position = pos;
			}
		}else if(silenced || knifeActive){

			// Same motion as the zoomed branch, but with a much narrower clamp.
			var dir = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x , moveTouchPad.position.y , 0));
			var move = new Vector2 (Mathf.Abs (moveTouchPad.position.x), Mathf.Abs (moveTouchPad.position.y));
			dir *= speed * ((move.x <= move.y) ? move.y : move.x);
			dir *= Time.deltaTime;

			transform.position = transform.position + dir * thumbstickDirection;

			var pos = transform.position;
			pos.x = Mathf.Clamp(pos.x , 0.065f , 0.095f);
			transform.position = pos;
			pos = transform.position;
			pos.y = 0.3999996f;
			transform.position = pos;

		}

	}

	//---------------------------------------------
	// Sets the camera view parameters
	//---------------------------------------------
	public virtual void  SetZoom ( bool i  ){
		zoomedIn = i;

		// The coroutines are started on the pad's own MonoBehaviour, so they run under that
		// object.
		if(zoomedIn)
			moveTouchPad.StartCoroutine( moveTouchPad.FlashGUI() );
		else
			moveTouchPad.StartCoroutine( moveTouchPad.HideGUI() );
	}

	public virtual void  SetNavigate ( bool canMove  )  {
		canNavigate = canMove;
	}
}
