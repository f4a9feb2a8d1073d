/*
 * Pans the camera with an on-screen joystick, but only while zoomed in, and keeps it inside fixed
 * x and y bounds. Start caches the transform and reads a stored direction multiplier (default 1),
 * then waits one frame before hiding the pad. SetZoom turns panning on or off and shows or hides
 * the pad to match.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RevolvingRifleCameraControl : MonoBehaviour 
{
	public GameObject 	@object;
	public float speed = 4;
	public bool silenced = false;
	public bool canNavigate = false;
	public int slowMoFactor = 1;
	public Transform cameraTransform = null;
	public bool zoomedIn = false;
	public bool zoomedOut = false;
	public float thumbstickDirection = 0;
	public float cameraX = 0;
	public Joystick moveTouchPad;


	public IEnumerator Start () 
	{
		cameraTransform = (Transform)GetComponent ( typeof (Transform));
		thumbstickDirection = PlayerPrefs.GetFloat ("thumbstickDirection", 1);
		yield return null;
		moveTouchPad.StartCoroutine (moveTouchPad.HideGUI());
	}

	public  void Update () 
	{
		if(zoomedIn == true)
		{
			// Pad input is turned into a world direction relative to the camera's current
			// orientation.
			Vector3 dir = cameraTransform.TransformDirection( new Vector3(moveTouchPad.position.x, moveTouchPad.position.y,0));
			Vector2 absPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// Speed scales with the larger axis of deflection; pad (0.3, -0.8) gives a factor of
			// 0.8.
			dir *= speed * ( absPos.x <= absPos.y ? absPos.y:absPos.x);
			dir *= Time.deltaTime;
			// A negative stored multiplier reverses the panning direction.
			this.transform.position = this.transform.position + dir * thumbstickDirection;
			
			//Clamp the camera to a set of predefined bounds 
			//(wont allow it to go outside)
			transform.position = new Vector3 (Mathf.Clamp (transform.position.x, -0.222f , + 0.231f), transform.position.y, transform.position.z);
			transform.position = new Vector3 (transform.position.x, Mathf.Clamp (transform.position.y, + 0.33f, + 0.488f), transform.position.z); 
		}
	}

	public  void SetZoom  ( bool i ) 
	{
		zoomedIn = i;
		if(zoomedIn)
			moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		else
			moveTouchPad.StartCoroutine (moveTouchPad.HideGUI());
	}

	public  void SetNavigate  ( bool canMove ) 
	{
		canNavigate = canMove;
	}

	public virtual void Main () {}
}
