/*
 * Moves this object's transform each frame from a touch joystick's position, scaled by speed,
 * frame time and a saved sign, then clamps the result into fixed bounds. When zoomed in,
 * stockActive picks which of two bounding regions applies; when not zoomed but stockActive, only x
 * moves within a narrow range. SetZoom sets zoomedIn and shows or hides the joystick GUI through
 * coroutines run on the joystick.
 */
using UnityEngine;

[System.Serializable]
public class UziCameraControl : MonoBehaviour {
	public GameObject @object;
	public float speed = 4;
	public bool silenced;
	public bool knifeActive;
	public bool stockActive;
	public bool canNavigate;
	public int slowMoFactor = 1;
	public Transform cameraTransform;
	public bool zoomedIn;
	public bool zoomedOut;
	public float thumbstickDirection;
	public float cameraX;
	public Joystick moveTouchPad;	
	
	public virtual void Start () {
		cameraTransform = GetComponent(typeof(Transform)) as Transform;	
		// The pad starts hidden; it is shown again only through SetZoom(true).
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
		// Multiplies every move, so a negative stored value inverts pad direction; 1 is used when
		// nothing is stored.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
	}	

	public virtual void Update () {
		if (zoomedIn) {
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));			
			Vector2 forceAmount = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y)); 			
			// Scales by the larger absolute axis; pad (0.3, -0.8) with speed 4 gives a factor of
			// 3.2 on the transformed vector.
			direction *= speed * (forceAmount.x <= forceAmount.y ? forceAmount.y : forceAmount.x);
			direction *= Time.deltaTime; // Movement is relative to time. Not units per frame.
		
			// Move to the new location
			transform.position = transform.position + direction * thumbstickDirection;
			
			if (stockActive) {						
				// X is clamped before the y bands are chosen, so the band always reflects the
				// final x.
				float clampedX = Mathf.Clamp(transform.position.x, -.5f, .1327f);				
				Vector3 moveDownDirection = transform.position;
				moveDownDirection.x = clampedX;	
				transform.position = moveDownDirection;
				
				if (transform.position.x > -0.1f) {				
					float clampedYBottom = Mathf.Clamp(transform.position.y, 0.25f, .55f);
					Vector3 moveBottomDirection = transform.position;
					moveBottomDirection.y = clampedYBottom;				
					transform.position = moveBottomDirection;					
				} else if (transform.position.x > -0.4f) {				
					// The lower y bound rises with distance left: at x = -0.3 it becomes 0.45, up
					// to the 0.55 cap.
					float clampedYMiddle = Mathf.Clamp(transform.position.y, .15f+Mathf.Abs(transform.position.x), .55f);
					Vector3 moveMiddleDirection = transform.position;
					moveMiddleDirection.y = clampedYMiddle;				
					transform.position = moveMiddleDirection;				
				} else {				
					// At x of -0.4 or less, y is pinned to the top value.
					float clampedYTop = 0.55f;
					Vector3 moveTopDirection = transform.position;
					moveTopDirection.y = clampedYTop;				
					transform.position = moveTopDirection;				
				}					
			} else {			
				// Without stockActive, both axes stay inside one fixed rectangle.
				float clampedMagazineX = Mathf.Clamp(transform.position.x, -.12f, .12f);				
				Vector3 moveMagazineDirection = transform.position;
				moveMagazineDirection.x = clampedMagazineX;	
				transform.position = moveMagazineDirection;
			
				float clampedMagazineY = Mathf.Clamp(transform.position.y, 0.255f, .55f);
				Vector3 moveMagazineDirectionY = transform.position;
				moveMagazineDirectionY.y = clampedMagazineY;				
				transform.position = moveMagazineDirectionY;										
			}
		} else if (stockActive) {
			Vector3 newDirection = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));			
			Vector2 newForceAmount = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y)); 			
			newDirection *= speed * (newForceAmount.x <= newForceAmount.y ? newForceAmount.y : newForceAmount.x);
			newDirection *= Time.deltaTime; // Movement is relative to time. Not units per frame.
		
			// Move to the new location
			transform.position = transform.position + newDirection * thumbstickDirection;
			
			// Outside zoom, only x can change; y is forced to a constant after each move.
			float clampedCamera = Mathf.Clamp(transform.position.x, -.2924f, -.082f);				
			Vector3 moveCameraDirection = transform.position;
			moveCameraDirection.x = clampedCamera;	
			transform.position = moveCameraDirection;
			
			float clampedCameraY = 0.3999996f;
			Vector3 moveCameraDirectionY = transform.position;
			moveCameraDirectionY.y = clampedCameraY;				
			transform.position = moveCameraDirectionY;
			
		}
	}
	public virtual void SetZoom (bool i) {
		zoomedIn = i;
		if (zoomedIn)
			moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		else
			moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	} 
	public virtual void SetNavigate (bool canMove) { canNavigate = canMove; }
}
