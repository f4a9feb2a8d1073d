/*
 * Moves this camera each frame from a touch joystick's position, but only while zoomed in or while
 * silenced or knifeActive is set, then clamps the position to a small box. Start reads a direction
 * multiplier from PlayerPrefs, waits one frame, then hides the joystick GUI. SetZoom switches zoom
 * mode and flashes or hides the joystick GUI to match.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class B30CameraControl : MonoBehaviour {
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

	/// <summary>
	/// Runs as a coroutine; yielding null delays the HideGUI call by one frame.
	/// </summary>
	public IEnumerator Start () {
		cameraTransform = GetComponent<Transform>();

		// Movement is multiplied by this stored value (default 1), so a negative value reverses
		// the stick direction.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);

		yield return null;

		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}

	public void Update () {
		if (zoomedIn) {
			// Maps the stick's x/y onto the camera's own local axes in world space.
			Vector3 direction = cameraTransform.TransformDirection (new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 absMove = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// Scales by the larger axis magnitude: with speed 4 and stick (0.6, -0.8), the factor
			// is 4 × 0.8 = 3.2.
			direction *= speed * (absMove.x > absMove.y ? absMove.x : absMove.y);
			direction *= Time.deltaTime;
			transform.position += direction * thumbstickDirection;

			// In silenced or knife mode the height is pinned and x may reach further right.
			if (silenced || knifeActive) {
				Vector3 position = transform.position;
				position.x = Mathf.Clamp(transform.position.x, -0.268468f, 0.35f);
				transform.position = position;
				position = transform.position;
				position.y = 0.3999996f;
				transform.position = position;
			}
			else {
				Vector3 position = transform.position;
				position.x = Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f);
				transform.position = position;
				position = transform.position;
				position.y = Mathf.Clamp(transform.position.y, 0.26f, 0.5f);
				transform.position = position;
			}
		}
		else if (silenced || knifeActive) {
			Vector3 direction = cameraTransform.TransformDirection (new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 absMove = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			direction *= speed * (absMove.x > absMove.y ? absMove.x : absMove.y);
			direction *= Time.deltaTime;

			transform.position += direction * thumbstickDirection;
			Vector3 position = transform.position;
			position.x = Mathf.Clamp(transform.position.x, -0.08f, 0.14f);
			transform.position = position;
			position = transform.position;
			position.y = 0.3999996f;
			transform.position = position;
		}
	}

	public void SetZoom (bool i) {
		zoomedIn = i;

		if (zoomedIn) {
			moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		}
		else {
			moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
		}
	}

	public void SetNavigate(bool canMove) {
		canNavigate = canMove;
	}
}
