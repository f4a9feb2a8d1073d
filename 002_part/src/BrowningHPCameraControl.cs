/*
 * Moves the camera's own transform from a touch joystick, then clamps it into a fixed region each
 * frame. While zoomed in it moves freely. When silenced and not zoomed out it slides along one
 * horizontal line. Start fetches the transform, hides the pad and reads the thumbstickDirection
 * preference, which multiplies every move, so a negative value reverses the controls. SetZoom
 * toggles zoom and shows or hides the pad to match.
 */
using UnityEngine;

public class BrowningHPCameraControl : MonoBehaviour
{
	public GameObject @object;
	public float speed = 4;
	
	public bool silenced;
	public bool canNavigate;
	public int slowMoFactor = 1;
	
	public Transform cameraTransform;
	public bool zoomedIn;
  	public bool zoomedOut;
    public float thumbstickDirection;
    	
    public float cameraX;
    public Joystick moveTouchPad;
    
	virtual public void Start()
	{
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
	}
		
	virtual public void Update()
	{
		if( zoomedIn )
		{
			// The pad's x and y are taken as axes in camera space and turned into a world
			// direction; the vector is not normalised but scaled by the larger axis, e.g. pad
			// (0.6, -0.8) gives factor 0.8, then made per-second by deltaTime.
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 absPad = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			
			direction *= speed *  ( (absPad.x <= absPad.y) ?  absPad.y : absPad.x  );

			direction *= Time.deltaTime;
			
			transform.position += direction* thumbstickDirection;
						
			if(silenced)
			{
				Vector3 position = transform.position;
				position.x = Mathf.Clamp( transform.position.x, -0.268468f, 0.65f);
				transform.position = position;
			
				position = transform.position;
				// Left of x 0.3303 the floor rises with x, e.g. x -0.269 gives 0.15 and x 0.3303
				// gives about 0.5495, so pinning y to 0.55 beyond that point meets the slope
				// without a jump.
				if(!(transform.position.x >= 0.3303f))
				{
					position.y = Mathf.Clamp( transform.position.y, 0.15f + (transform.position.x + 0.269f)/1.5f, 0.55f); 
				} else {
					position.y = 0.55f; 
				}
				transform.position = position;
			} else {
				Vector3 position = transform.position;
				position.x = Mathf.Clamp( transform.position.x, -0.268468f, 0.231532f);
				transform.position = position;
				position = transform.position;
				// Same sloped floor, but with x capped at 0.231532 the floor tops out near 0.483,
				// below the 0.55 ceiling.
				position.y = Mathf.Clamp( transform.position.y, 0.15f + (transform.position.x + 0.269f)/1.5f, 0.55f); 
				transform.position = position;
			}
		} 
		else if(silenced && !zoomedOut)
		{  
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			
			Vector2 absPad = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			direction *= speed *( (absPad.x <= absPad.y) ?  absPad.y : absPad.x  );
			direction *= Time.deltaTime;
			
			transform.position += direction * thumbstickDirection;
			
			Vector3 position = transform.position;
			// This mode only slides along x; y is pinned each frame, so any vertical pad input is
			// discarded.
			position.x = Mathf.Clamp( transform.position.x, -0.018f, 0.45f);
			transform.position = position;
			position = transform.position;
			position.y = 0.3999996f;
			transform.position = position;
		}
	}

	virtual public void SetZoom (bool i)
	{
		zoomedIn = i;
		
		if(zoomedIn)
		{
			moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		} else {
			moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
		}
	}
		
	virtual public void SetNavigate(bool canMove)
	{
		canNavigate = canMove;
	}
} 
