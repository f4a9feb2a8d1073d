/*
 * Moves this object in its local X/Y plane each frame from a touch joystick's position, then
 * clamps it to fixed bounds chosen by the zoomedIn, silenced and zoomedOut flags. Start caches the
 * transform and loads a saved direction multiplier. SetZoom toggles zoomedIn and shows or hides
 * the joystick GUI.
 */
using UnityEngine;

[System.Serializable]
public class P08CameraControl : MonoBehaviour {
	public GameObject @object;
	public float speed=4;
	public bool silenced;
	public bool canNavigate;
	public int slowMoFactor=1;
	public Transform cameraTransform;
	public bool zoomedIn;
	public bool zoomedOut;
	public float thumbstickDirection;
	public float cameraX = 0;
	public Joystick moveTouchPad; 
	public virtual void Start (){
		cameraTransform = GetComponent(typeof(Transform)) as Transform;
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
		// Defaults to 1 when nothing is saved; it multiplies every move, so a value of -1 inverts
		// the controls.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
	}
	public virtual void Update (){
		if (zoomedIn) {
			var direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			var inputVector = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// Strength is the larger absolute joystick component, e.g. position (0.3, -0.8) gives
			// 0.8.
			var inputStrength = (inputVector.x <= inputVector.y) ? inputVector.y : inputVector.x;
			direction = direction * speed * inputStrength;
			// Scaling by deltaTime makes speed a per-second rate rather than a per-frame one.
			direction = direction * Time.deltaTime;
			this.transform.position = this.transform.position + direction * thumbstickDirection;
			if (silenced) {
				var pos = this.transform.position;
				pos.x  = Mathf.Clamp(this.transform.position.x, -0.268468f, 0.65f);
				this.transform.position = pos;
				// x is clamped first because the y bound below is computed from the clamped x.
				if (this.transform.position.x < 0.330300f) {
					var diagPos = this.transform.position;
					// The lower y bound rises with x: at x = 0 it is 0.15 + 0.269/1.5 ≈ 0.329,
					// capped above by 0.55.
					diagPos.y = Mathf.Clamp(this.transform.position.y, 0.15f + (0.269f + this.transform.position.x)/1.5f, 0.55f);
					this.transform.position = diagPos;
				}
				else {
					var diagTop = this.transform.position;
					// At or past the x threshold, y is pinned to the top bound.
					diagTop.y = 0.55f;
					this.transform.position = diagTop;
				}
			}
			else {
				var unsPos = this.transform.position;
				// Without silenced, the x range is narrower, but the same y clamp follows.
				unsPos.x = Mathf.Clamp(this.transform.position.x, -0.268468f, 0.231532f);
				this.transform.position = unsPos;
				var unsDiagPos = this.transform.position;
				unsDiagPos.y = Mathf.Clamp(this.transform.position.y, 0.15f + (0.269f + this.transform.position.x)/1.5f, 0.55f);
				this.transform.position = unsDiagPos;
			}
		}
		else if (silenced && !zoomedOut) {
			var directionZoom = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			var inputVectorZoom = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			var inputStrengthZoom = (inputVectorZoom.x <= inputVectorZoom.y) ? inputVectorZoom.y : inputVectorZoom.x;
			directionZoom = directionZoom * speed * inputStrengthZoom;
			directionZoom = directionZoom * Time.deltaTime;
			this.transform.position = this.transform.position + directionZoom * thumbstickDirection;
			var zoomPos = this.transform.position;
			// This branch allows a narrower x range and holds y at a fixed height.
			zoomPos.x  = Mathf.Clamp(this.transform.position.x, -0.018f, 0.45f);
			this.transform.position = zoomPos;
			var cam = 0.3999996f;
			var zoomDiag = this.transform.position;
			zoomDiag.y = cam;
			this.transform.position = zoomDiag;
		}
	}
	public virtual void SetZoom (bool i){
		zoomedIn = i;
		// The coroutine is started on the joystick, so it runs on the joystick's own GameObject.
		if (zoomedIn) moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		else moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}
	public virtual void SetNavigate (bool canMove){
		canNavigate = canMove;
	}
}
