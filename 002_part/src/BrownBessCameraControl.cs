using UnityEngine;
using System.Collections;

[System.Serializable]
public class BrownBessCameraControl : MonoBehaviour{
    public GameObject @object;
    public float speed;
    public bool silenced;
    public bool canNavigate;
    public int slowMoFactor;
	public Transform cameraTransform;
	//camera zooming
	public bool zoomedIn;
	public bool zoomedOut;

	//for the touchpad
	public float thumbstickDirection;

    public float cameraX;
	
	public Joystick moveTouchPad;
	
    public BrownBessCameraControl(){
        speed = 4;
        slowMoFactor = 1;
    }
	
	public virtual IEnumerator Start(){
		//makes a reference to the camera's transform
		cameraTransform = GetComponent(typeof(Transform)) as Transform;
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		// Waiting one frame lets the joystick initialise before it is hidden.
		yield return null;
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}

	public virtual void Update (){
		if(zoomedIn){
			//get the joystick and camera direction 
			//vector to where the camera is currently pointing
			var moveDirection = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			//get the joystick and camera direction 
			var maxSpeed = new Vector2(UnityEngine.Mathf.Abs(moveTouchPad.position.x),UnityEngine.Mathf.Abs(moveTouchPad.position.y));
			//maxspeed is the largest axis
			float maxAxis;
			// Speed follows the larger stick axis, so a push of (0.3, 0.8) moves at 0.8 of speed;
			// direction still comes from both axes.
			if(maxSpeed.x <= maxSpeed.y)maxAxis = maxSpeed.y;
			else maxAxis = maxSpeed.x;
			//multiply the traveldistance by the speed and then the timestep
			moveDirection *= (speed * (maxAxis));
			// Scaling by frame time keeps pan speed the same at any frame rate.
			moveDirection *= Time.deltaTime; 
			
			//move in the thumbstick direction
			transform.position = transform.position + moveDirection * thumbstickDirection;
	
			//simple limiting of the camera, first on the x, then on the y using the current x position
			var xLimited = UnityEngine.Mathf.Clamp(transform.position.x,-.222f,.231f);
			transform.position = new Vector3(xLimited,transform.position.y,transform.position.z);
			
			// Lower Y bound rises with X: at x=-.222 it is .33, at x=.231 it is .33+.453/3=.481,
			// just under the .488 cap. X is clamped first so this bound never passes the cap.
			var yLimited = UnityEngine.Mathf.Clamp(transform.position.y,.33f+((transform.position.x+.222f)/3),.488f);
			transform.position = new Vector3(transform.position.x,yLimited,transform.position.z);
		}
	}
	
	public virtual void SetZoom(bool i){
		zoomedIn = i;
		// Joystick is shown only while zoomed in, matching the panning in Update.
		if(zoomedIn)moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		else moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}
	
	public virtual void SetNavigate(bool canMove){
		canNavigate = canMove;
	}
	
	public virtual void Main(){
	}
}
