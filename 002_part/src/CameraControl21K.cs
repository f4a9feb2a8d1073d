/*
 * Moves this object in its local X/Y plane from a touch joystick, either while zoomed in or while
 * silenced or knifeActive is set, and then clamps the result to a fixed box. Start caches the
 * transform, reads the saved thumbstick direction and hides the pad's GUI. SetZoom switches the
 * mode that Update checks each frame, and flashes or hides the pad to match.
 */
using UnityEngine;
[System.Serializable]
public class CameraControl21K : MonoBehaviour {
	public GameObject @object;
	public float speed = 4;
	public bool silenced;
	public bool knifeActive;
	public bool canNavigate;
	public int slowMoFactor = 1;
	public float tiltAmount;
	public float tiltYMultiplier = -0.0048f;
	public float tiltXMultiplierMax = 0.00956f;
	public Transform cameraTransform;
	public bool zoomedIn;
	public bool zoomedOut;
	public float thumbstickDirection;
	public float cameraX;
	public Joystick moveTouchPad;
	public Vector3 cameraResetPosition;
	public System.Collections.IEnumerator Start() {
				cameraTransform = GetComponent(typeof (Transform)) as Transform;
				cameraResetPosition = transform.position;
				// Defaults to 1 when nothing is saved; it multiplies every movement step, so a
				// negative saved value reverses the stick.
				thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
				// Waits one frame before hiding the pad GUI.
				yield return null;
				moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
			}
	public virtual void Update() {
				if (zoomedIn) {
					var moveDirection = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
					var absTouch = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
					// Scales by the larger absolute stick axis, so the speed grows with
					// deflection: with speed 4 and a stick of (0.5, -1), the factor is 4 × 1 = 4
					// units per second on the transformed direction.
					moveDirection = moveDirection * speed * ((absTouch.x <= absTouch.y) ? absTouch.y : absTouch.x);
					moveDirection = moveDirection * Time.deltaTime;
					transform.position = transform.position + moveDirection * thumbstickDirection;
					if (silenced || knifeActive) {
						var position = transform.position;
						position.x = Mathf.Clamp(position.x, -0.25f, 0.35f);
						transform.position = position;
						position = transform.position;
						// Height is pinned instead of clamped, so vertical stick input has no
						// lasting effect here.
						position.y = 0.3999996f;
						transform.position = position;
					} else {
						var position = transform.position;
						// Tilt widens the right edge: with tiltAmount 10 the limit is 0.232 +
						// 0.0956 = 0.3276.
						position.x = Mathf.Clamp(position.x, -0.232f, 0.232f + tiltAmount * tiltXMultiplierMax);
						transform.position = position;
						position = transform.position;
						if (position.x >= -0.15f) {
							// With tiltAmount 10 at x = 0.05, the ceiling is 0.46 − 0.048 × 1.0 =
							// 0.412, and it drops further as x moves right.
							position.y = Mathf.Clamp(position.y, 0.29f, 0.46f + tiltAmount * tiltYMultiplier * (position.x + 0.15f) * 5);
						} else {
							position.y = Mathf.Clamp(position.y, 0.29f, 0.46f);
						}
						transform.position = position;
					}
				} else if (silenced || knifeActive) {
					var moveDirection = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
					var absTouch = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
					moveDirection = moveDirection * speed * ((absTouch.x <= absTouch.y) ? absTouch.y : absTouch.x);
					moveDirection = moveDirection * Time.deltaTime;
					transform.position = transform.position + moveDirection * thumbstickDirection;
					var position = transform.position;
					position.x = Mathf.Clamp(position.x, -0.08f, 0.14f);
					transform.position = position;
					position = transform.position;
					position.y = 0.3999996f;
					transform.position = position;
				}
			}
	public virtual void SetZoom(bool i) {
				zoomedIn = i;
				if (zoomedIn) {
					moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
				} else {
					moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
				}
			}
	public virtual void SetNavigate(bool canMove) {
				canNavigate = canMove;
			}
	public virtual void Main() {
			}
}
