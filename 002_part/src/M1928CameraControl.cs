/*
 * Moves this object each frame from a touch joystick's position, but only while zoomed in or while
 * silenced or knifeActive is set; otherwise Update leaves it still. The step scales with the pad's
 * larger axis and with thumbstickDirection, then the position is clamped to a box chosen by the
 * current mode. SetZoom switches modes and starts the pad's FlashGUI or HideGUI coroutine.
 */
using UnityEngine;

[System.Serializable]
public class M1928CameraControl : MonoBehaviour {

	public GameObject @object;

	public float speed = 4;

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
	
	void Start() {

		cameraTransform = (Transform) GetComponent(typeof(Transform));

		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
		// Stored preference, defaulting to 1; it multiplies every step, so a negative value
		// reverses movement.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		
	}

    void Update() {

		
		if (zoomedIn)  {

			var dir = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			var movementVector = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// Scales by the larger absolute axis, e.g. pad (0.3, -0.8) gives factor 0.8, so with
			// speed 4 the direction is multiplied by 3.2.
			dir *= speed * (movementVector.x > movementVector.y ? movementVector.x : movementVector.y);
			// Multiplying by frame time makes the step a per-second rate.
			dir *= Time.deltaTime;
			transform.position = transform.position + dir * thumbstickDirection;

			if (silenced || knifeActive) {
	
				var position = transform.position;
				position.x = Mathf.Clamp(position.x, -0.268468f, 0.35f);
				transform.position = position;
				position = transform.position;
		    	// Vertical input is discarded here, because y is reset to a fixed height after
		    	// every step.
		    	position.y = 0.3999996f;
		    	transform.position = position;
		    	
		    }
		    else {
		    
				var position = transform.position;
		    	position.x = Mathf.Clamp(position.x, -0.268468f, 0.231532f);
		    	transform.position = position;
		    	position = transform.position;
		    	position.y = Mathf.Clamp(position.y, 0.35f, 0.45f);
		    	transform.position = position;
		    
		    }
		    
		   }
	    	
	     else if (silenced || knifeActive) {

			var dir = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			var movementVector = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			dir *= speed * (movementVector.x > movementVector.y ? movementVector.x : movementVector.y);
			dir *= Time.deltaTime;
			transform.position = transform.position + dir * thumbstickDirection;

			var position = transform.position;
	    	// Not zoomed, x gets a narrower range than when zoomed.
	    	position.x = Mathf.Clamp(position.x, -0.08f, 0.14f);
	    	transform.position = position;
	    	position = transform.position;
	    	position.y = 0.3999996f;
	    	transform.position = position;
	    	
	    }

    }
    
	public void SetZoom(bool i) {

		// Update reads this flag on the next frame to pick the movement branch.
		zoomedIn = i;
		if (zoomedIn)
			moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		else
			moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	
	}

    public void SetNavigate(bool canMove) {
    
    	canNavigate = canMove;
    
    }
}
