using UnityEngine;
using System.Collections;

[System.Serializable]
public class M202A1CameraControl : MonoBehaviour {
	
	// Revised for M202A1 Missile simulator
	// Initial speed is 4f
	public GameObject @object; 
	public float speed = 4.0f;	
		
	// Silenced
	public bool silenced = false;
	public bool knifeActive = false;	// Added for silenced M79B1 script initialization
	
	// Can the grenade camera move at all
	public bool canNavigate = true;

	public int slowMoFactor = 1; // 1 = normal time, 2 = half time, etc.
	
	//------------------------------------------------------------------/
	
	public Transform cameraTransform;
	
	// Too zoomed-in to track grenade
	public bool zoomedIn = false;
	public bool zoomedOut = false;
	
	// Will we move the camera horizontally or vertically
	public float thumbstickDirection = 1.0f;
	
	public float cameraX = 0.0f;
	
	// Height of camera tailing grenade
	public float flameOffset = 0.0f;
	
	public float grenadeOffset = 0.0f; // Lateral offset of camera to right of grenade
	
	// Touchpads
	public Joystick moveTouchPad;
	
	//------------------------------------------------------------------/

	public virtual void Start() {
			
		cameraTransform = gameObject.GetComponent(typeof(Transform)) as Transform;
		// Start needs moveTouchPad assigned, since the pad runs its own GUI coroutines.
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);

	}

	//------------------------------------------------------------------/

	public virtual void Update() {

		if(zoomedIn) {
			// Convert joystick input in Screen space to world space
			Vector3 moveDirection = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			
			Vector2 moveDirectionNormalized;
			moveDirectionNormalized.x = Mathf.Abs(moveTouchPad.position.x);
			moveDirectionNormalized.y = Mathf.Abs(moveTouchPad.position.y);
				
			// Speed scales by the larger of the pad's absolute x and y rather than the vector
			// length. For example, pad (0.3, -0.8) at speed 4 gives a factor of 3.2.
			moveDirection *= speed*(moveDirectionNormalized.x <= moveDirectionNormalized.y ? moveDirectionNormalized.y : moveDirectionNormalized.x);

			moveDirection *= Time.deltaTime;
			// A thumbstickDirection of -1 would invert panning on both axes.
			transform.position += moveDirection*thumbstickDirection;			
			
			// Clamp camera tracking position to maximums and minimums
			Vector3 clampedPosition = transform.position;
			clampedPosition.x = Mathf.Clamp(transform.position.x, -0.251f, 0.4f + grenadeOffset);
			transform.position = clampedPosition;
			clampedPosition = transform.position;
			clampedPosition.y = Mathf.Clamp(transform.position.y, 0.37f, 0.5f);
			transform.position = clampedPosition;
		}
		else {
			// Convert joystick input in Screen space to world space
			Vector3 moveDirection2 = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			
			Vector2 moveDirection2Normalized; // absolute values used in computing 2D vector magnitude according to greatest orthogonal thumbstick position			
		
			moveDirection2Normalized.x = Mathf.Abs(moveTouchPad.position.x);
			moveDirection2Normalized.y = Mathf.Abs(moveTouchPad.position.y);
			
			moveDirection2 *= speed*(moveDirection2Normalized.x <= moveDirection2Normalized.y ? moveDirection2Normalized.y : moveDirection2Normalized.x);

			// Unzoomed panning moves five times as far per second as zoomed panning.
			moveDirection2 *= Time.deltaTime*5;
			transform.position += moveDirection2*thumbstickDirection;			
			
			Vector3 clampedPosition2 = transform.position;
			// This window is 0.04 wide and ends at grenadeOffset. For example, offset 1.0 allows x
			// from 0.96 to 1.0.
			clampedPosition2.x = Mathf.Clamp(transform.position.x, -0.04f + grenadeOffset, grenadeOffset);
			transform.position = clampedPosition2;
			clampedPosition2 = transform.position;
			// Height is pinned, so vertical pad input has no lasting effect until zoomed in again.
			clampedPosition2.y = 0.4f;
			transform.position = clampedPosition2;
		}

	}
	
	//------------------------------------------------------------------/

	public virtual void SetZoom(bool i) {
		zoomedIn = i;
		
		if(zoomedIn) moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		else moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());		
	}

	//------------------------------------------------------------------/
	// Imitate the gradual drop in height the flare experiences as it descends
	
	public virtual IEnumerator DecreaseFlameOffset() {
		// Steps down by 0.05 per wait and stops before writing a non-positive value. For example,
		// 0.12 writes 0.12, 0.07, 0.02, so flameOffset never reaches 0. A start at or below 0
		// writes nothing.
		float i = flameOffset;
						   
		while (i > 0) {
			Debug.Log("flameOffset is " + flameOffset);
			flameOffset = i;
			
			yield return new WaitForSeconds(0.016f);
			i -= 0.05f;
		}
	}
	
	//------------------------------------------------------------------/

	public virtual void SetNavigate(bool canMove) {
		canNavigate = canMove;
	}

}
