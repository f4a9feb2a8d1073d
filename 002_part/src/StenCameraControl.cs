/*
 * Pans this object in its local X/Y plane each frame from a touch joystick, scaled by speed, frame
 * time and a stored direction multiplier, then clamps the result to small position ranges. The
 * ranges depend on the zoom flag and the silenced/knife flags. SetZoom switches zoom mode and
 * shows or hides the joystick GUI. Start must run before Update so cameraTransform and
 * thumbstickDirection are set.
 */
using UnityEngine;

[System.Serializable]
public class StenCameraControl : MonoBehaviour {
	public GameObject		 						@object;
	public float											speed = 4f;
	public bool												silenced, knifeActive;
	public bool												canNavigate;
	public int												slowMoFactor = 1;
	public Transform									cameraTransform;
	public bool 											zoomedIn = false;
	public bool 											zoomedOut = false;
	public float 											thumbstickDirection;
	
	public float cameraX;
	
	public Joystick moveTouchPad;

	public virtual void Start () {
		cameraTransform = GetComponent(typeof (Transform)) as Transform;
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
		// PlayerPrefs.GetFloat returns 0 for a missing key, which would freeze movement. A
		// negative stored value reverses panning.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
	// Defaults to moving the camera forward (value 1) when no preference is stored.
	if (!PlayerPrefs.HasKey("thumbstickDirection"))
		thumbstickDirection = 1;
	}

	public virtual void Update ()
	{
		if(zoomedIn)
	   	{
		    Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x,moveTouchPad.position.y,0));
		    Vector2 absValue=new Vector2(Mathf.Abs(moveTouchPad.position.x),Mathf.Abs(moveTouchPad.position.y));
		    // Speed is scaled by the larger absolute axis. For example, input (0.3, -0.8) with
		    // speed 4 gives a factor of 3.2, so the vector becomes (0.96, -2.56) before the
		    // frame-time scaling.
		    direction *= speed * ((absValue.x <=absValue.y)?absValue.y:absValue.x);
		    direction *= Time.deltaTime;
			transform.position = transform.position + (direction) * thumbstickDirection;
			
			if(silenced || knifeActive)
			{
				Vector3 position = transform.position;
				position.x = Mathf.Clamp(position.x, -0.12f, 0.12f);
				// While zoomed in, height is pinned at 0.44, so only horizontal movement remains.
				// Silenced or knife mode narrows X to ±0.12.
				position.y = 0.44f;
				transform.position = position;
			}
			
			else
			{
				Vector3 position = transform.position;
				position.x = Mathf.Clamp(position.x, -0.25f, 0.20f);
				position.y = 0.44f;
				transform.position = position;
			}
		}
		
		else if (silenced || knifeActive)
		{
		    // Out of zoom, the object moves only in silenced or knife mode and otherwise keeps its
		    // position.
		    Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x,moveTouchPad.position.y,0));
		    Vector2 absValue=new Vector2(Mathf.Abs(moveTouchPad.position.x),Mathf.Abs(moveTouchPad.position.y));
		    direction *= speed * ((absValue.x <=absValue.y)?absValue.y:absValue.x);
		    direction *= Time.deltaTime;
			transform.position = transform.position + (direction) * thumbstickDirection;
			
			Vector3 position = transform.position;
			position.x = Mathf.Clamp(position.x, -0.12f, 0.12f);
			position.y = Mathf.Clamp(position.y, 0.255f, 0.55f);
			transform.position = position;
		}
	
	}
	
	public virtual void SetZoom (bool i)
	{
		// The joystick starts the coroutine, so it runs on the joystick's own object.
		zoomedIn = i;
		
		if(zoomedIn)
			moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		else
			moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}
	
	public virtual void SetNavigate (bool canMove)
	{
		canNavigate = canMove;
	}

}
