using UnityEngine;

[System.Serializable]
public class MP44CameraControl : MonoBehaviour {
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

	public virtual void Start() {
		cameraTransform = (Transform)GetComponent (typeof(Transform));
		moveTouchPad.StartCoroutine (moveTouchPad.HideGUI ());
		// Read as a multiplier on every frame's movement in Update; with no saved preference it is
		// 1, so the joystick direction is used as is.
		thumbstickDirection = PlayerPrefs.GetFloat ("thumbstickDirection", 1);
	}

	public virtual void Update() {
		if (zoomedIn == true) {
			Vector3 Direction;
			// The stick's x and y are turned from camera-local into world space, so the camera
			// moves along its own axes. Example with speed 4 and stick (0.5, 0.2): the larger
			// magnitude 0.5 gives a factor of 2, so the local step is (1, 0.4) per second before
			// deltaTime.
			Direction = cameraTransform.TransformDirection (new Vector3 (moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 absJoyPos;
			absJoyPos = new Vector2 (Mathf.Abs (moveTouchPad.position.x), Mathf.Abs (moveTouchPad.position.y));
			Direction *= speed * (absJoyPos.x <= absJoyPos.y ? absJoyPos.y : absJoyPos.x);
			Direction *= Time.deltaTime;
			transform.position = transform.position + Direction * thumbstickDirection;
			// With silenced or knife active, x gets a wider right bound and y is pinned, so only
			// sideways movement remains.
			if (silenced || knifeActive) {
				float _x = Mathf.Clamp(transform.position.x, -0.2684680f, 0.35f);
				Vector3 posX = transform.position;
				posX.x = _x;
				transform.position = posX;
				float _y = 0.399999619f;
				Vector3 posY = transform.position;
				posY.y = _y;
				transform.position = posY;
			} else {
				// Otherwise both x and y are held inside a small box.
				float x = Mathf.Clamp(transform.position.x, -0.2684680f, 0.2315320f);
				Vector3 posX = transform.position;
				posX.x = x;
				transform.position = posX;
				float y = Mathf.Clamp(transform.position.y, 0.37999964f, 0.41f);
				Vector3 posY = transform.position;
				posY.y = y;
				transform.position = posY;
			}
		} else {
			// When not zoomed in, the camera moves only with silenced or knife active, using the
			// same motion and a narrower x range.
			if (silenced || knifeActive) {
				Vector3 Direction2;
				Direction2 = cameraTransform.TransformDirection (new Vector3 (moveTouchPad.position.x, moveTouchPad.position.y, 0));
				Vector2 absJoyPos2;
				absJoyPos2 = new Vector2 (Mathf.Abs (moveTouchPad.position.x), Mathf.Abs (moveTouchPad.position.y));
				Direction2 *= speed * (absJoyPos2.x <= absJoyPos2.y ? absJoyPos2.y : absJoyPos2.x);
				Direction2 *= Time.deltaTime;
				transform.position = transform.position + Direction2 * thumbstickDirection;
				float x2 = Mathf.Clamp(transform.position.x, -0.08F, 0.14F);
				Vector3 posX = transform.position;
				posX.x = x2;
				transform.position = posX;
				float y2 = 0.399999619f;
				Vector3 posY = transform.position;
				posY.y = y2;
				transform.position = posY;
			}
		}
	}

	public virtual void SetZoom(bool i) {
		zoomedIn = i;
		// Zooming in flashes the touch pad GUI; zooming out hides it, as Start does.
		if (zoomedIn == true) {
			moveTouchPad.StartCoroutine (moveTouchPad.FlashGUI ());
		} else {
			moveTouchPad.StartCoroutine (moveTouchPad.HideGUI ());
		}
	}

	public virtual void SetNavigate(bool canMove) {
		canNavigate = canMove;
	}
}
