/*
 * Moves this object each frame by the touch pad's position, scaled by speed, frame time and a
 * stored direction sign, then clamps the new position into a region chosen by the zoom, stock,
 * silencer and sights fields. Start caches the transform, starts the pad's HideGUI coroutine and
 * loads the direction sign. SetZoom switches zoomedIn and starts FlashGUI or HideGUI to match. If
 * zoomedIn is false and the stock branch does not apply, Update leaves the position unchanged.
 */
using UnityEngine;

[System.Serializable]
public class Mac11CameraControl : MonoBehaviour 
{
	public GameObject @object; 
	public float speed = 4;
	public bool silenced = false; 
	public bool knifeActive = false;
	public bool stockActive = false;
	public bool canNavigate = false;
	public bool sightsActive = false;
	public float sightsActiveOffset = 0.04444f;
	public float silencerActiveOffset = 0.0f;
	public int slowMoFactor = 1; 
	public Transform cameraTransform; 
	public bool zoomedIn = false;
	public bool zoomedOut = false;
	public float thumbstickDirection = 0;
	public float cameraX;
	public Joystick moveTouchPad;
	
	void Start() 
	{
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		moveTouchPad.StartCoroutine( moveTouchPad.HideGUI() );
		// Every movement is multiplied by this value. It defaults to 1 when nothing is stored, and
		// a negative stored value reverses the motion.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
	}
	
	void Update() 
	{
		if(zoomedIn == true)
		{
		 	Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			
			Vector2 movementDistance = new Vector2(Mathf.Abs(moveTouchPad.position.x),Mathf.Abs(moveTouchPad.position.y));
			// Scales by the larger of |x| and |y|. For example, pad (0.6, -0.3) with speed 4 gives
			// a factor of 0.6, so the x rate is 0.6*4*0.6 = 1.44 per second before deltaTime.
			direction = direction * speed * (movementDistance.x > movementDistance.y ? movementDistance.x : movementDistance.y);
			
			direction *= Time.deltaTime;
			
			transform.position = transform.position + (direction * thumbstickDirection); 
			
			if(stockActive)
			{
				// X is clamped first because each y band below is chosen by the clamped x.
				float newX =  Mathf.Clamp(transform.position.x, -0.5f, 0.12f + silencerActiveOffset); 
				Vector3 newPosition = transform.position;                                    
				newPosition.x = newX; 
				transform.position = newPosition;
				float newY;

				// X can exceed 0.12 only when silencerActiveOffset is positive. The y floor then
				// rises with x, so x = 0.15 gives a floor of 0.28.
				if(!(transform.position.x <= 0.12f))
				{
					newY =  Mathf.Clamp(transform.position.y, 0.13f + Mathf.Abs(transform.position.x), 0.55f); 
					newPosition = transform.position;                                    
					newPosition.y = newY; 
					transform.position = newPosition;				
				}
		
				// This check follows the one above. For x above 0.12 both clamps run, and the 0.25
				// floor cannot lower a y already lifted higher.
				if(!(transform.position.x <= -0.1f)) 
				{
					newY =  Mathf.Clamp(transform.position.y, 0.25f, 0.55f); 
					newPosition = transform.position;                                    
					newPosition.y = newY; 
					transform.position = newPosition;				
				} 
				else if(!(transform.position.x < -0.5f))
				{
					// For x between -0.5 and -0.1, the y floor is 0.2 plus half of |x|, so x =
					// -0.3 gives a floor of 0.35.
					newY =  Mathf.Clamp(transform.position.y, 0.2f + Mathf.Abs(transform.position.x) * 0.5f, 0.55f); 
					newPosition = transform.position;                                    
					newPosition.y = newY; 
					transform.position = newPosition;	
				}
			}
			else
			{
				// Without the stock, x may only reach -0.12 on the left.
				float newX =  Mathf.Clamp(transform.position.x, -0.12f, 0.12f + silencerActiveOffset); 
				Vector3 newPosition = transform.position;                                    
				newPosition.x = newX; 
				transform.position = newPosition;
				float newY;
				if(!(transform.position.x <= 0.12f))
				{
					newY =  Mathf.Clamp(transform.position.y, 0.13f + Mathf.Abs(transform.position.x), 0.55f); 
					newPosition = transform.position;                                    
					newPosition.y = newY; 
					transform.position = newPosition;				
				} 
				else
				{
					newY =  Mathf.Clamp(transform.position.y, 0.25f, 0.55f); 
					newPosition = transform.position;                                    
					newPosition.y = newY; 
					transform.position = newPosition;				
				}
			}
			
		} 
		else if(zoomedOut == false && stockActive == true)
		{
			// Reached when zoomedIn and zoomedOut are both false and the stock is active. The
			// movement is computed as in the zoomed branch.
			Vector3 direction2 = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			
			Vector2 movementDistance2 = new Vector2(Mathf.Abs(moveTouchPad.position.x),Mathf.Abs(moveTouchPad.position.y));
			direction2 = direction2 * speed * (movementDistance2.x > movementDistance2.y ? movementDistance2.x : movementDistance2.y);
			
			direction2 *= Time.deltaTime;
			
			transform.position = transform.position + (direction2 * thumbstickDirection); 
			
			float newX =  Mathf.Clamp(transform.position.x, -0.2924f,  -0.082f + silencerActiveOffset); 
			Vector3 newPosition2 = transform.position;                                    
			newPosition2.x = newX; 
			transform.position = newPosition2;

			if(sightsActive)
			{
				// Y is pinned here rather than clamped. Without sights it sits lower by
				// sightsActiveOffset, which is about 0.3556 with the default offset.
				float newZ =  0.3999996f; 
				Vector3 newPosition3 = transform.position;                                    
				newPosition3.y = newZ; 
				transform.position = newPosition3;
			}
			else
			{
				float newZ2 =  0.3999996f - sightsActiveOffset; 
				Vector3 newPosition4 = transform.position;                                    
				newPosition4.y = newZ2; 
				transform.position = newPosition4;				
			}

		}
	}
	
	public void SetZoom(bool i) 
	{
		zoomedIn = i;
		
		if(zoomedIn)
			moveTouchPad.StartCoroutine( moveTouchPad.FlashGUI() );
		else
			moveTouchPad.StartCoroutine( moveTouchPad.HideGUI() );	
	}
	
	public void SetNavigate(bool canMove) 
	{
		canNavigate = canMove;
	}
	
}
