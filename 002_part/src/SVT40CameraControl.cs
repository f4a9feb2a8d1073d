/*
 * Pans the object this script is on from a touch joystick, but only while the scope is zoomed in
 * or while silenced or knifeActive is set. Each frame, Update turns the stick input into world
 * space using the camera transform's orientation and applies it. It then clamps x to a range
 * chosen by the mode and pins y. SetZoom switches zoom and shows or hides the joystick GUI, while
 * Start hides it and loads the pan direction.
 */
using UnityEngine;
using System;

[Serializable]
public class SVT40CameraControl : MonoBehaviour
{
	public GameObject @object;
	public float speed;
	public bool silenced;
	public bool knifeActive;
	public bool canNavigate;
	public int slowMoFactor;
	public Transform cameraTransform;
	public bool zoomedIn;
	public bool zoomedOut;
	
	public float thumbstickDirection;
	public float cameraX;

	public Joystick moveTouchPad;
	
	
	public SVT40CameraControl()
	{
		speed = 4; //move speed
		slowMoFactor = 1;
	}
	
	public virtual void Start()
	{
		//set up default values
		cameraTransform = (Transform) GetComponent(typeof(Transform));
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
		// The stored value multiplies every movement, so a value of 0 would freeze panning.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		// Without a stored preference, panning defaults to direction 1.
		if (!PlayerPrefs.HasKey("thumbstickDirection"))
			thumbstickDirection = 1.0f;
	}
	
	public virtual void Update()
	{
		//if scope lens is zoomed in, pan with its own limits, else if scope active, pan within narrower limits
		if (zoomedIn)
		{
			Vector3 lateralMovement = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 lateral = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// The stick is scaled by its larger axis magnitude, so stick (0.6, -0.8) gives a
			// factor of 0.8 and, at speed 4, moves 3.2 units per second.
			lateralMovement *= speed * (lateral.x > lateral.y ? lateral.x : lateral.y);
			lateralMovement *= Time.deltaTime;
			// A negative thumbstickDirection inverts panning.
			transform.position = transform.position + lateralMovement * thumbstickDirection;
			
			if (silenced || knifeActive) {
				// While zoomed with silenced or knifeActive, x keeps this wider range.
				float clamp = Mathf.Clamp(transform.position.x, -0.268468f, 0.35f);
				Vector3 cam = transform.position;
				cam.x =  clamp;
				cam.y = 0.3999996f;
				transform.position = cam;
			}
			else
			{
				// The zoomed range without silenced or knifeActive.
				float clampThree = Mathf.Clamp(transform.position.x, -0.23f, 0.21f);
				Vector3 cam3 = transform.position;
				cam3.x = clampThree;
				transform.position = cam3;
				
				float clampTwo = 0.3999996f;
				Vector3 cam2 = transform.position;
				cam2.y = clampTwo;
				transform.position = cam2;
			}
		}
		else if (silenced || knifeActive)
		{
			Vector3 lateralMovement = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 lateral = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			lateralMovement *= speed * (lateral.x > lateral.y ? lateral.x : lateral.y);
			lateralMovement *= Time.deltaTime;
			transform.position = transform.position + lateralMovement * thumbstickDirection;

			// Unzoomed panning is held to the narrowest x range.
			float clampThree = Mathf.Clamp(transform.position.x, -0.08f, 0.14f);
			Vector3 cam3 = transform.position;
			cam3.x = clampThree;
			transform.position = cam3;

			float clampTwo = 0.3999996f;
			Vector3 cam2 = transform.position;
			cam2.y = clampTwo;
			transform.position = cam2;
		}
	}

	public virtual void SetZoom( bool i )
	{
		zoomedIn = i;

		if (zoomedIn)
			moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		else
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}

	public virtual void SetNavigate( bool canMove )
	{
		canNavigate = canMove;
	}

	public virtual void Main()
	{
	}
}
