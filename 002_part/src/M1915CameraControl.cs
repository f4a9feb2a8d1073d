/*
 * Moves this object across its X and Y axes each frame from a touch joystick's position, then
 * clamps the result to a zone. Zoomed in, the zone depends on whether silenced or knifeActive is
 * set. When not zoomed, movement happens only with either flag set, in a narrower zone. SetZoom
 * switches modes and starts a joystick coroutine.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class M1915CameraControl : MonoBehaviour
{
	public GameObject @object;
	public float speed = 4;
	public bool silenced;
	public bool knifeActive;
	public bool canNavigate;
	public float tiltAmount;
	public float tiltYMultiplier = -0.0043f;
	public float tiltXMultiplierMax = 0.0024f;
	public int slowMoFactor = 1;
	public Transform cameraTransform;
	public bool zoomedIn;
	public bool zoomedOut;
	public float thumbstickDirection;
	public float cameraX;
    public Joystick moveTouchPad;

	IEnumerator Start()
	{
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		// Multiplies every move, so a stored value of -1 reverses direction; it is 1 when the key
		// is absent.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		// Waits one frame before starting the joystick coroutine.
		yield return null;
		
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}
		
	void Update () 
	{	
		if (zoomedIn)
		{
			Vector3 moveDirection = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 pos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			
			// Speed scales by the larger axis magnitude: position (0.3, -0.8) gives speed times
			// 0.8.
			moveDirection *= speed * (pos.x > pos.y ? pos.x : pos.y);
			moveDirection *= Time.deltaTime;
			this.transform.position += moveDirection * thumbstickDirection;
			
			if (silenced || knifeActive)
			{
			
				float clampedXSilenced = Mathf.Clamp(transform.position.x, -.25f, .35f);
				transform.position = new Vector3(clampedXSilenced, transform.position.y, transform.position.z);
			
				// Y is pinned to a constant, so only X movement survives in this mode.
				float clampedYSilenced = 0.3999996f;
				transform.position = new Vector3(transform.position.x, clampedYSilenced, transform.position.z);	
			}
			
			else 
			{

				// The right X limit widens with tiltAmount: tiltAmount 10 gives .232 + .024 =
				// .256.
				float clampedX = Mathf.Clamp(transform.position.x, -.232f, .232f + (tiltAmount * tiltXMultiplierMax));
				transform.position = new Vector3(clampedX, transform.position.y, transform.position.z);				
				
				if (transform.position.x < -.15f) 
				{
					float clampedY = Mathf.Clamp(transform.position.y, .29f, .46f);
					transform.position = new Vector3(transform.position.x, clampedY, transform.position.z);
				}
				
				else 
				{
					// Past x = -.15 the top Y limit shifts with tilt and distance: tiltAmount 10
					// at x = .05 gives .46 - .043 = .417.
					float clampedYRight = Mathf.Clamp(transform.position.y, .29f, .46f + (tiltAmount * tiltYMultiplier * (transform.position.x + .15f) * 5));
					transform.position = new Vector3(transform.position.x, clampedYRight, transform.position.z);				
				}
			}	
		}
		
		else if (silenced || knifeActive)
		{
			Vector3 moveDirectionDeck = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 posDeck = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			
			moveDirectionDeck *= speed * (posDeck.x > posDeck.y ? posDeck.x : posDeck.y);
			moveDirectionDeck *= Time.deltaTime;
			this.transform.position += moveDirectionDeck * thumbstickDirection;
		
			// Not zoomed, X stays within a narrower band than when zoomed in.
			float clampedDeckX = Mathf.Clamp(transform.position.x, -.08f, .14f);
			transform.position = new Vector3(clampedDeckX, transform.position.y, transform.position.z);
		
			float clampedDeckY = 0.3999996f;
			transform.position = new Vector3(transform.position.x, clampedDeckY, transform.position.z);
		}
	}
	
	public void SetZoom(bool i)
	{
		zoomedIn = i;
		
		// Zooming in starts FlashGUI and zooming out starts HideGUI.
		if (zoomedIn)
			moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		else
			moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}
	
	public void SetNavigate(bool canMove)
	{
		canNavigate = canMove;
	}
}
