/*
 * Pans the camera with an on-screen joystick, but only while zoomed in, and keeps its x and y
 * inside a small fixed box. Start loads the stick direction sign, then hides the joystick GUI.
 * SetZoom toggles panning and flashes or hides the joystick to match. ZoomOut eases x toward zero
 * over eight short steps.
 */
using UnityEngine;
using System.Collections;

public class Sharps1874CameraControl : MonoBehaviour {
	
	public GameObject @object;
	public float speed = 4;
	public Vector2 swipeVector = Vector2.zero;
	public Vector3 cameraVector = Vector3.zero;
	public bool canNavigate;
	public int slowMoFactor = 1;
	public Transform cameraTransform;
	public bool zoomedIn;
	public bool zoomedOut;
	public float thumbstickDirection;
	public float cameraX;
	public Joystick moveTouchPad;
	
	public IEnumerator Start()
	{
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		// GetFloat returns 0 when the key has never been saved.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		yield return null;
		// A stored 0 would freeze panning, so it becomes 1 (normal direction).
		if (thumbstickDirection==0)
			thumbstickDirection = 1;
		yield return null;
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}

	
	public virtual void  Update (){
		
		
		if (zoomedIn==true)
		{
			Vector3 vector = (cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0)));
			Vector2 touchVector = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// Speed scales with the larger stick axis: for position (0.3, -0.8) and speed 4, the
			// multiplier is 3.2.
			vector *=  speed *  ((touchVector.x<=touchVector.y) ? touchVector.y : touchVector.x);
			vector *= Time.deltaTime;
			// A negative thumbstickDirection inverts panning.
			transform.position += vector * thumbstickDirection;
			Vector3 newVector;
			newVector = transform.position;
			newVector.x = Mathf.Clamp(transform.position.x,-0.268468f, 0.231532f);
			transform.position = newVector;
			
			newVector = transform.position;
			newVector.y = Mathf.Clamp(transform.position.y,0.4f, 0.45f);
			transform.position = newVector;
		}
		
	}
	
	public void SetZoom(bool i)
	{
		zoomedIn = i;
		if (zoomedIn==true) moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		else moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}
	
	public IEnumerator ZoomOut()
	{
		int zoomStep;
		for(zoomStep = 0; zoomStep < 8; zoomStep++)
		{
			Vector3 newPosition = transform.position;
			// After eight steps x is about 0.65^8 ≈ 3% of its starting value.
			newPosition.x = transform.position.x*.65f;
			transform.position = newPosition;
			yield return new WaitForSeconds(.003f);
		}
	}
	public void  SetNavigate ( bool canMove  ){
		canNavigate = canMove;
	}
	
}
