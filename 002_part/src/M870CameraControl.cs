/*
 * Pans the camera with an on-screen touch stick while zoomed in, keeping it inside a small fixed
 * box. SetZoom turns panning on or off and shows or hides the stick to match; Update does nothing
 * while zoomedIn is false. ZoomOut separately eases the camera's x position toward zero over eight
 * short steps.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class M870CameraControl : MonoBehaviour {
	//this object will move the camera.
	public GameObject @object;
	//Movement speed of the camera, if standard mouse, 4 is good, if Mac mouse, >20.
	public float speed = 4;

	public Vector2 swipeVector = Vector2.zero;
	public Vector3 cameraVector = Vector3.zero;

	public bool canNavigate = true;
	
	public int slowMoFactor = 1;
	
	public Transform cameraTransform;
	
	public bool zoomedIn = false;
	public bool zoomedOut = false;
	
	public bool stockExtended = false;
	
	public float thumbstickDirection = 0f;
	
	public float cameraX = 0.0f;
	
	public Joystick moveTouchPad;
	
	public virtual void  Start () {
	
		cameraTransform = GetComponent(typeof(Transform)) as Transform;
		
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
      	
      	thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1f);
      	
	}

	public virtual void  Update () {
	
		if (zoomedIn) {
	
			// The stick input is turned into a camera-relative direction, so panning follows the
			// camera's orientation.
			Vector3 moveVector = cameraTransform.TransformDirection(
				new Vector3(moveTouchPad.position.x,
						moveTouchPad.position.y, 
						0)
				);
				
			Vector2 absolutePosition = new Vector2 (Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			
					
			// Speed grows with the stick's larger axis. Example: a stick at (0.3, -0.8) with speed
			// 4 scales the vector by 3.2 before the frame-time factor.
			if (absolutePosition.x > absolutePosition.y) {
				moveVector *= speed * absolutePosition.x;
			} else {
				moveVector *= speed * absolutePosition.y;
			}	        
      	
			moveVector *= Time.deltaTime;
      	
			// The saved thumbstickDirection multiplies the motion; when the key is missing
			// GetFloat returns 1, so the camera moves in the stick's direction.
			transform.position += moveVector * thumbstickDirection;
		
			// After every move the camera is clamped to x between -0.268468 and 0.231532 and y
			// between 0.40 and 0.45.
			cameraX = Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f);
			Vector3 clampedPosition = transform.position;
			clampedPosition.x = cameraX;
			transform.position = clampedPosition;
			float cameraY = Mathf.Clamp(transform.position.y, 0.400f, 0.450f);
			clampedPosition = transform.position;
			clampedPosition.y = cameraY;
			transform.position = clampedPosition;

		}
	}
	
	public virtual void  SetZoom ( bool  i  ) {
		zoomedIn = i;
		
		if (zoomedIn) {
			moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		} else {
			moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
		}

	}


	public virtual IEnumerator ZoomOut () {
		int zoomStep = 0;
		
		// Each step multiplies x by 0.65, so after eight steps x is about 3% of its start; for
		// example, 0.2 ends near 0.0064.
		while (zoomStep < 8) {
			Vector3 zoomPosition = transform.position;
      	    zoomPosition.x *= 0.65f;
			transform.position = zoomPosition;
			yield return new WaitForSeconds(0.003f);
			zoomStep ++;
		}
	}

	public virtual void  SetNavigate ( bool  canMove  ) {
		canNavigate = canMove;
	}

}
