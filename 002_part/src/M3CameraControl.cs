/*
 * Moves this object in its own local plane from a touch joystick and keeps it inside fixed
 * position bounds. Start reads the stored thumbstickDirection preference and hides the joystick
 * GUI after one frame, while SetZoom sets zoomedIn and shows or hides that GUI. Each Update picks
 * one branch by zoomedIn, then silenced, then knifeActive, applies the same joystick step and
 * clamps to that branch's limits; with none set, nothing moves.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class M3CameraControl : MonoBehaviour {
	
	public GameObject  @object;
	public float  speed = 4.0f;
	public bool  silenced;
	public bool  knifeActive;
	public bool  canNavigate;
	public int  slowMoFactor = 1;
	
	public Transform cameraTransform;
	public bool  zoomedIn;
	public  bool zoomedOut;
	public float  thumbstickDirection;
	public float  cameraX;
    public Joystick moveTouchPad;
	
	
	IEnumerator  Start (){
	
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		
		// Defaults to 1 when nothing is stored; it multiplies every movement step, so a negative
		// value reverses the stick.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		
		
		// The joystick GUI is hidden only after one frame has passed.
		yield return null;
		
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}
	
	void  Update (){

		if (zoomedIn){

			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0)); 

			Vector2 leftRightForce = new Vector2(Mathf.Abs(moveTouchPad.position.x),Mathf.Abs(moveTouchPad.position.y));
			// Scales by the larger stick axis magnitude: a stick at (0.6, -0.8) moves along (0.6,
			// -0.8) times speed times 0.8.
			direction *= speed * (leftRightForce.x > leftRightForce.y ? leftRightForce.x : leftRightForce.y); 
			direction *= Time.deltaTime; 
			transform.position += direction * thumbstickDirection;
			
			Vector3 position = transform.position;
			
			if (silenced){
				position.x = Mathf.Clamp(position.x, -0.12f,0.12f); 
			
				// When zoomed with silenced or knifeActive, height is pinned rather than clamped,
				// so vertical stick input has no lasting effect.
				position.y = 0.44f;
				
				
			} else if (knifeActive){
			
				position.x = Mathf.Clamp(position.x, -0.12f,0.12f); 
			
				position.y = 0.44f;
			
			} else {	

				position.x = Mathf.Clamp(position.x, -0.25f,0.20f); 
				
				// The height floor rises with distance from centre, more steeply to the right: x =
				// -0.2 gives a minimum y of 0.335, x = 0.2 gives 0.385.
				if (position.x < 0) position.y = Mathf.Clamp(position.y, 0.235F + Mathf.Abs(position.x) * 0.5F, 0.48F); 
				
				if (position.x >= 0) position.y = Mathf.Clamp(position.y, 0.235F + Mathf.Abs(position.x) * 0.75F, 0.48F); 
	
			}			
			
			transform.position = position;
			
		} else if (silenced){
		
			Vector3 direction1 = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0)); 

			Vector2 leftRightForce1 = new Vector2(Mathf.Abs(moveTouchPad.position.x),Mathf.Abs(moveTouchPad.position.y));
			direction1 *= speed * (leftRightForce1.x > leftRightForce1.y ? leftRightForce1.x : leftRightForce1.y); 
			direction1 *= Time.deltaTime; 
			transform.position += direction1 * thumbstickDirection;
			
			Vector3 position1 = transform.position;
			
			position1.x = Mathf.Clamp(position1.x, -0.12f,0.12f); 
			
			position1.y = Mathf.Clamp(position1.y, 0.255f, 0.55f);
		
			transform.position = position1;
		
		} else if (knifeActive){
		
			Vector3 direction2 = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0)); 

			Vector2 leftRightForce2 = new Vector2(Mathf.Abs(moveTouchPad.position.x),Mathf.Abs(moveTouchPad.position.y));
			direction2 *= speed * (leftRightForce2.x > leftRightForce2.y ? leftRightForce2.x : leftRightForce2.y); 
			direction2 *= Time.deltaTime; 
			transform.position += direction2 * thumbstickDirection;
			
			Vector3 position2 = transform.position;
			
			position2.x = Mathf.Clamp(position2.x, -0.12f,0.12f); 
			
			position2.y = Mathf.Clamp(position2.y, 0.255f, 0.55f);
		
			transform.position = position2;
		
		}
		
	}
	
	
	/// <summary>
	/// Flashes the joystick GUI when entering zoom and hides it when leaving.
	/// </summary>
	public void  SetZoom ( bool i ){
		zoomedIn = i;
		
		if (zoomedIn){
			moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		} else {
			moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
		}
	}
	
	public void  SetNavigate ( bool canMove ){
		canNavigate = canMove;	
	}
}
