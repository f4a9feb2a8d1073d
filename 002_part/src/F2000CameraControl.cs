/*
 * Pans the attached camera each frame from the touch joystick's position, but only while zoomed in
 * or while silenced or knifeActive is set, then clamps the new position into fixed bounds.
 * Movement is frame-rate scaled, and its sign comes from a saved player preference. SetZoom
 * switches between the two Update branches and shows or hides the joystick GUI to match.
 */
using UnityEngine;

[System.Serializable]
public class F2000CameraControl : MonoBehaviour
{
	public GameObject @object;
	public float speed = 4;
	public bool silenced;
	public bool knifeActive;
	public bool canNavigate;
	public bool followingGrenade;
	public int slowMoFactor=1;
	public Transform cameraTransform;
	public bool zoomedIn;
	public bool zoomedOut;

	public float thumbstickDirection;
	public float cameraX;
	public Joystick moveTouchPad;

	
	public virtual void Start ()
	{
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
		// Defaults to 1 when nothing is saved; a negative stored value reverses the pan direction.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
	}
	
	public virtual void Update (){
		
		if(zoomedIn){ // deals with weapon camera mouvement - side to side to look around
			
			var directionVector = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x,moveTouchPad.position.y,0));
			var absJoyPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			
			
			
			// Scale factor is speed times the larger absolute axis, e.g. joystick (0.5, -0.8) with
			// speed 4 gives 3.2.
			if(absJoyPos.x > absJoyPos.y) 	directionVector *= speed *absJoyPos.x;
			else							directionVector *= speed * absJoyPos.y;
						
			
			directionVector*= Time.deltaTime;
			
			transform.position = transform.position + directionVector*thumbstickDirection; //controls panning inverted or not.
			
			// In these modes y is pinned so only horizontal panning remains, with a wider right
			// limit than plain zoom.
			if( silenced|| knifeActive ){
				var position = transform.position;
				position.x = Mathf.Clamp (position.x, -.268468f, 0.35f);
				position.y = 0.39999960f;
				transform.position = position;
				
			}else{ 
				var position = transform.position;
				position.x = Mathf.Clamp (position.x, -.268468f, 0.231532f);
				position.y = Mathf.Clamp (position.y, 0.38f, 0.44f);
				transform.position = position;
			}
		}else if(silenced || knifeActive ){
			var directionVector = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x,moveTouchPad.position.y,0));
			var absJoyPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			
			
			
			if(absJoyPos.x > absJoyPos.y) 	directionVector *= speed *absJoyPos.x;
			else						directionVector *= speed * absJoyPos.y;
						

			directionVector*= Time.deltaTime;
			
			// While followingGrenade is set, joystick input is ignored, but clamping still runs
			// with the right limit widened to 5.
			if(followingGrenade ==false)transform.position = transform.position + directionVector*thumbstickDirection;
			
			var position = transform.position;
			if(followingGrenade ==false)
				position.x = Mathf.Clamp (position.x, -.08f, 0.14f);
			else
				position.x = Mathf.Clamp (position.x, -.08f, 5);
			
			position.y = 0.39999960f;
			transform.position = position;
			
		}
	}
	
	/// <summary>
	/// True enables the zoomed branch of Update and flashes the joystick GUI; false hides it.
	/// </summary>
	public virtual void SetZoom(bool i){
		zoomedIn = i;
		if(zoomedIn){
			moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		}else{
			moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
		}
	}
	
	public virtual void SetNavigate(bool flag){
		canNavigate = flag;
		
	}
	
	
}
