/*
 * Moves this object across its own local XY plane from a touch joystick each frame, then clamps
 * the result into a region chosen by the zoomedIn and silenced flags. Start loads a direction
 * multiplier from PlayerPrefs, and SetZoom switches zoomedIn while showing or hiding the pad's
 * GUI. When the object is not zoomed in, it moves only if silenced is set and zoomedOut is clear.
 */
using UnityEngine;

[System.Serializable]
public class PPKCameraControl : MonoBehaviour 
{
	public GameObject    @object;
	public float         speed = 4;
	public bool          silenced;
	public bool          canNavigate;
	public int           slowMoFactor = 1;
	public Transform     cameraTransform;
	public bool          zoomedIn;
	public bool          zoomedOut;
	public float         thumbstickDirection;
	public float         cameraX;
	public Joystick      moveTouchPad;

	
		public virtual void Start () 
		{
			cameraTransform = GetComponent( typeof( Transform ) ) as Transform;
			moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
			thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		    // GetFloat returns 0 for a missing key, so an unset preference becomes 1; a negative
		    // stored value reverses all movement.
		    if (thumbstickDirection == 0) thumbstickDirection = 1;
		}
	
		public virtual void Update () 
		{
			if(zoomedIn)
			{
				// The pad offset is turned from camera-local axes into world axes.
				Vector3 direction = cameraTransform.TransformDirection( new Vector3( moveTouchPad.position.x, moveTouchPad.position.y, 0 ) );	
				Vector2 velXY = new Vector2( Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y) );
				// The step scales by the larger axis magnitude. For example, pad (0.3, -0.8) with
				// speed 4 scales by 3.2 before deltaTime.
				direction *= speed * (( velXY.x <= velXY.y ) ? velXY.y : velXY.x);
	
				direction *= Time.deltaTime;
	
				transform.position = transform.position + direction*thumbstickDirection;
				
				if(silenced) 
				{
					Vector3 position = transform.position;
					position.x = Mathf.Clamp(transform.position.x, -0.268468f, 0.65f);
					transform.position = position;
					// Past x 0.3303, y is pinned to 0.55 instead of the sloped lower bound.
					if( transform.position.x < 0.3303f )
					{
						position = transform.position;
						// The lower y bound rises with x. At x = 0 it is about 0.15 + 0.269/1.5 ≈
						// 0.329, capped above at 0.55.
						position.y = Mathf.Clamp(transform.position.y, (0.15f+ ((transform.position.x + 0.269f )/1.5f)), 0.55f);
						transform.position = position;                           
					}
					else 
					{
						float fixY = 0.55f;
						position = transform.position;
						position.y = fixY;
						transform.position = position;
					}
				}
				else
				{
					Vector3 position = transform.position;
					// Without silenced, x stops at 0.231532, so the pinned-y branch is never
					// reached.
					position.x = Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f);
					transform.position = position;
					position = transform.position;
					position.y = Mathf.Clamp(transform.position.y, (0.15f+( (transform.position.x + 0.269f )/1.5f)), 0.55f);
					transform.position = position;
				}															
			}
		

			else if( silenced && zoomedOut == false )
			{
				Vector3 coordsFinal = cameraTransform.TransformDirection( new Vector3( moveTouchPad.position.x, moveTouchPad.position.y, 0 ) );	
				Vector2 velocityXY = new Vector2( Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y) );
				coordsFinal *= speed * (( velocityXY.x <= velocityXY.y ) ? velocityXY.y : velocityXY.x);
	
				coordsFinal *= Time.deltaTime;
	
				transform.position = transform.position + coordsFinal*thumbstickDirection;
				Vector3 position = transform.position;
				position.x = Mathf.Clamp(transform.position.x, -0.018f,  0.45f);
				transform.position = position;
                // In this mode only x moves; y is reset every frame.
                float cameraY = 0.3999996f;
				position = transform.position;
				position.y = cameraY;
				transform.position = position;
			}
		}
	
		/// <summary>
		/// The coroutines run on the pad's own MonoBehaviour.
		/// </summary>
		public virtual void SetZoom(bool i) { zoomedIn = i;
		if(zoomedIn)
	         	moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
               else
	         	moveTouchPad.StartCoroutine(moveTouchPad.HideGUI()); }
	
		public virtual void SetNavigate(bool canMove) { canNavigate = canMove; }
}
