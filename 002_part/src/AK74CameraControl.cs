/*
 * Each frame, moves this object with the touch thumbstick while zoomed in or while silenced or the
 * knife is active, then clamps its position into fixed bounds. Start caches the transform, starts
 * the pad's HideGUI coroutine and reads a direction multiplier from PlayerPrefs. SetZoom switches
 * zoomedIn and starts FlashGUI or HideGUI on the pad.
 */
using UnityEngine;

[System.Serializable]
public class AK74CameraControl : MonoBehaviour 
{
	public GameObject @object;
	public float speed=4f;
	public bool silenced=false;
	public bool knifeActive=false;
	public bool canNavigate=true;
	public int slowMoFactor=1;
	public Transform cameraTransform;
	public bool zoomedIn=false;
	public bool zoomedOut=false;
	public float thumbstickDirection;
	public float cameraX;
	public Joystick moveTouchPad;
	
	
	public virtual void Start() {
		cameraTransform = ((Transform)(GetComponent(typeof(Transform))));
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
		// Update multiplies each step by this, so a negative stored value reverses movement;
		// missing keys give 1.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
	}
	
	public virtual void Update() {
		if(zoomedIn){
			// Pad x and y are rotated from camera-local into world axes, so motion follows the
			// camera's facing.
			var tempPosition = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x,moveTouchPad.position.y,0f));
			var touchPosition = new Vector2(Mathf.Abs(moveTouchPad.position.x),Mathf.Abs(moveTouchPad.position.y));
			// Scale by the larger axis magnitude: pad (0.2, -0.5) at speed 4 multiplies the vector
			// by 2, then deltaTime makes it per-second.
			if(touchPosition.x> touchPosition.y){
				tempPosition *= speed * touchPosition.x;
			}
			else{
				tempPosition *= speed * touchPosition.y;
			}
			tempPosition *= Time.deltaTime;
			transform.position = transform.position + (tempPosition * thumbstickDirection);
			
			// When zoomed in, the silenced or knife case allows a wider x range and pins y instead
			// of clamping it.
			if(silenced || knifeActive){	
				var xTransform = transform.position;
				xTransform.x = Mathf.Clamp(transform.position.x, -0.268468f, 0.35f);
				transform.position = xTransform;
				var zTransform =  transform.position;
				zTransform.y = 0.3999996f;
				transform.position = zTransform;
			}
			else{
				var xTransform = transform.position;
				xTransform.x = Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f);
				transform.position = xTransform;
				
				var yTransform = transform.position;
				yTransform.y = Mathf.Clamp(transform.position.y, 0.35f, 0.45f);
				transform.position = yTransform;
			}
		}
		
		else if(silenced || knifeActive){
			var tempPosition = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x,moveTouchPad.position.y,0f));
			var touchPosition = new Vector2(Mathf.Abs(moveTouchPad.position.x),Mathf.Abs(moveTouchPad.position.y));
			if(touchPosition.x> touchPosition.y){
				tempPosition *= speed * touchPosition.x;
			}
			else{
				tempPosition *= speed * touchPosition.y;
			}
			tempPosition *= Time.deltaTime;
			transform.position = transform.position + (tempPosition * thumbstickDirection);
			
			
			var xTransform = transform.position;
			// Outside zoom, x is held to a narrow window.
			xTransform.x = Mathf.Clamp(transform.position.x, 0.065f, 0.095f);
			transform.position = xTransform;
			var yTransform =  transform.position;
			yTransform.y = 0.3999996f;
			transform.position = yTransform;
		}
	}
	
	public virtual void SetZoom(bool i) {
		zoomedIn = i;
		if((zoomedIn))
		{
			moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		}
		else{
			moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
		}
	}
	
	public virtual void SetNavigate(bool canMove) {
		canNavigate = canMove;
	}
}
