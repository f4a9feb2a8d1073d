/// <summary>
/// Pans this object from a touch joystick while zoomed in and keeps it inside a bounded region.
/// Start caches the transform, reads a stored direction multiplier, then hides the joystick's GUI
/// one frame later. SetZoom turns panning on or off and flashes or hides the joystick GUI to match.
/// </summary>
[System.Serializable]
public class Colt1860CameraControl : UnityEngine.MonoBehaviour {
	public UnityEngine.GameObject @object;
	public System.Single speed;
	public System.Boolean silenced;
	public System.Boolean canNavigate;
	public System.Int32 slowMoFactor;
	public UnityEngine.Transform cameraTransform;
	public System.Boolean zoomedIn;
	public System.Boolean zoomedOut;
	public System.Single thumbstickDirection;
	public System.Single cameraX;
	public Joystick moveTouchPad;
	public Colt1860CameraControl() {
		speed = 4f;
		slowMoFactor = 1;
	}
	public virtual System.Collections.IEnumerator Start() {
		cameraTransform = (UnityEngine.Transform)GetComponent(typeof(UnityEngine.Transform));
		// Defaults to 1 when nothing is saved; a negative value reverses the pan, since Update
		// multiplies the move by it.
		thumbstickDirection = UnityEngine.PlayerPrefs.GetFloat("thumbstickDirection", 1);
		yield return null;
		moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
	}
	public virtual void Update() {
		if (zoomedIn) {
			UnityEngine.Vector3 move;
			move = cameraTransform.TransformDirection(new UnityEngine.Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			UnityEngine.Vector2 magnitude;
			magnitude = new UnityEngine.Vector2(UnityEngine.Mathf.Abs(moveTouchPad.position.x), UnityEngine.Mathf.Abs(moveTouchPad.position.y));
			// Scales by the larger absolute stick axis, so at speed 4 a stick reading of (0.3,
			// -0.8) moves at 3.2 units per second.
			move *= speed * (magnitude.x <= magnitude.y ? magnitude.y : magnitude.x);
			move *= UnityEngine.Time.deltaTime;
			transform.position = transform.position + move * thumbstickDirection;
			System.Single clampedX;
			clampedX = UnityEngine.Mathf.Clamp(transform.position.x, -0.222f, 0.231f);
			UnityEngine.Vector3 positionX;
			positionX = transform.position;
			positionX.x = clampedX;
			transform.position = positionX;
			System.Single clampedY;
			// X is clamped first, so this floor stays between 0.33 at x = -0.222 and about 0.481
			// at x = 0.231, below the 0.488 ceiling.
			clampedY = UnityEngine.Mathf.Clamp(transform.position.y, 0.33f + (transform.position.x + 0.222f) / 3f, 0.488f);
			UnityEngine.Vector3 positionY;
			positionY = transform.position;
			positionY.y = clampedY;
			transform.position = positionY;
		}
	}
	public virtual void SetZoom(System.Boolean i) {
		zoomedIn = i;
		if (zoomedIn) moveTouchPad.StartCoroutine_Auto(moveTouchPad.FlashGUI()); else moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
	}
	public virtual void SetNavigate(System.Boolean canMove) => canNavigate = canMove;
}
