using UnityEngine;
using System.Collections;

[System.Serializable]
public class M14EBRCameraControl : MonoBehaviour{
	
	public GameObject @object;
	public float speed=4;
	public bool silenced;
	public bool knifeActive;
	public bool canNavigate;
	public int slowMoFactor=1;
	public Transform cameraTransform;
	public bool zoomedIn;
	public bool zoomedOut;
	public float thumbstickDirection;
	public float cameraX;
	public Joystick moveTouchPad;

	 /// <summary>
	 /// Caches this object's transform and reads the stored thumbstick direction (1 when unset),
	 /// then waits one frame before hiding the touch pad's GUI, with the coroutine run on the pad
	 /// itself.
	 /// </summary>
	 IEnumerator Start(){
		 cameraTransform = (Transform)GetComponent(typeof(Transform));
		 thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		 yield return null;
		 	 moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	 }
	 void Update(){
		 if(zoomedIn == true){
			
		  	var direction = (cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0)));
			var absPosition = new Vector2(Mathf.Abs(moveTouchPad.position.x),Mathf.Abs(moveTouchPad.position.y));
			// Speed is scaled by the larger absolute pad axis, e.g. speed 4 and pad (0.3, -0.8)
			// give a factor of 3.2 on a direction about 0.85 long.
			direction = direction * speed* (absPosition.x <= absPosition.y ? absPosition.y : absPosition.x);
			direction *= Time.deltaTime;
			// A negative thumbstickDirection reverses the movement.
			transform.position = transform.position + direction*thumbstickDirection;
			// In silenced or knife mode, only x is clamped and y moves freely.
			if(silenced || knifeActive){
				var cam = transform.position; cam.x = cam.x = Mathf.Clamp(transform.position.x,-0.268468f,0.35f); transform.position = cam;
			}
			else{
				 var camX = transform.position; camX.x = camX.x = Mathf.Clamp(transform.position.x,-0.35f,0.21f); transform.position = camX;
				 var camY = transform.position; camY.y = camY.y = Mathf.Clamp(transform.position.y,0.36f,0.45f); transform.position = camY;
			}		
		}	
		else{
			 // Unzoomed, the camera moves only in silenced or knife mode, with x held to a
			 // narrower range and y pinned to a fixed height.
			 if(silenced || knifeActive){
				var direction2 = (cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0)));
				var absPosition2 = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));

				direction2 = direction2 * speed * (absPosition2.x <= absPosition2.y ? absPosition2.y : absPosition2.x);
				direction2 *= Time.deltaTime;
				transform.position = transform.position + direction2*thumbstickDirection;
				var dummyX = transform.position; dummyX.x = dummyX.x = Mathf.Clamp(transform.position.x,-0.08f,0.14f); transform.position = dummyX;	
				var dummyY = transform.position; dummyY.y = dummyY.y = .3999996f; transform.position = dummyY;				
				
			}
		}
	}
	/// <summary>
	/// Switches modes for Update and shows the pad's GUI when zooming in or hides it when zooming
	/// out.
	/// </summary>
	public void SetZoom(bool i){
		zoomedIn = i;
		if(zoomedIn)moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		else moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}
	public void SetNavigate(bool canMove){
		canNavigate = canMove;
	}
}
