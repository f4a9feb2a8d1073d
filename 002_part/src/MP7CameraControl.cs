/*
 * Moves this object each frame by the touch joystick's position, then clamps it to bounds chosen
 * by zoom state and attachment flags. Start reads the saved direction sign and hides the pad, and
 * SetZoom shows or hides it when zoomedIn changes. The three zoom flags are checked independently,
 * so more than one block can run in the same frame.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MP7CameraControl : MonoBehaviour
{
	public GameObject @object;
	public float speed = 4f;
	public bool silenced = false;
	public bool knifeActive = false;
	public bool stockActive = false;
	public float stockOffset = 0f;
	public float stockOffsetOut = 0f;
	public bool silenceActive = false;
	public float silenceOffset = 0f;
	public float silenceOffsetOut = 0f;
	public bool canNavigate = true;
	public int slowMoFactor = 1;
	public Transform cameraTransform;
	public bool zoomedNorm;
	
	public bool zoomedIn;
	public bool zoomedOut;
	
	public float thumbstickDirection;
	public float cameraX;
	
	public Joystick moveTouchPad;
	
	public IEnumerator Start ()
	{
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		// Defaults to 1 when no preference is saved; a value of -1 would invert every displacement
		// below.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		// Waits one frame before hiding the pad GUI.
		yield return null;
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}
	
	public void Update ()
	{
		if (zoomedIn)
		{
			Vector3 moveDirection2 = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 inputVector = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// Speed scales with the larger joystick axis: a pad at (0.3, -0.8) moves at speed *
			// 0.8, not the vector length.
			moveDirection2 *= speed * (inputVector.x > inputVector.y ? inputVector.x : inputVector.y);
			moveDirection2 *= Time.deltaTime;
			transform.position = transform.position + (moveDirection2 * thumbstickDirection);
			
			// The attachment offsets widen the x range: the stock offset moves the lower bound and
			// the silencer offset moves the upper bound.
			float xClamp = Mathf.Clamp(transform.position.x, -0.3f + stockOffset, 0.36f + silenceOffset);
			Vector3 position1 = transform.position;
			position1.x = xClamp;
			
			transform.position = position1;
			
			// The lower y bound rises with distance from x = 0, using the already clamped x: at x
			// = 0.2 it is 0.24 + 0.05 = 0.29, capped at 0.55.
			float yClamp = Mathf.Clamp(transform.position.y, 0.24f + Mathf.Abs(transform.position.x) * 0.25f, 0.55f);
			
			Vector3 position2 = transform.position;
			position2.y = yClamp;
			
			transform.position = position2;

			
			
		}
		if (zoomedNorm)
			
		{
			
			// At normal zoom the camera only moves when the stock or silencer is active.
			if (stockActive || silenceActive)
				
			{
				Vector3 moveDirection2 = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
				Vector2 inputVector = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
				moveDirection2 *= speed * (inputVector.x > inputVector.y ? inputVector.x : inputVector.y);
				moveDirection2 *= Time.deltaTime;
				transform.position = transform.position + (moveDirection2 * thumbstickDirection);
				
				float xClamp = Mathf.Clamp(transform.position.x, -0.08f + stockOffset, .12f + silenceOffset);
				Vector3 position3 = transform.position;
				position3.x = xClamp;
				
				transform.position = position3;
				
				// Height is pinned rather than clamped, so only x follows the stick here.
				float yClamp = 0.3999996f;
				
				Vector3 position4 = transform.position;
				position4.y = yClamp;
				
				transform.position = position4;
			}
		}
		// Zoomed-out movement requires both attachments.
		if (zoomedOut && silenceActive && stockActive)
			
			
		{
			Vector3 moveDirection2 = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 inputVector = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			moveDirection2 *= speed * (inputVector.x > inputVector.y ? inputVector.x : inputVector.y);
			moveDirection2 *= Time.deltaTime;
			transform.position = transform.position + (moveDirection2 * thumbstickDirection);
			
			
			// The x range here comes entirely from the two out offsets.
			float xClamp = Mathf.Clamp(transform.position.x, 0f + stockOffsetOut, 0f + silenceOffsetOut);
			Vector3 position5 = transform.position;
			position5.x = xClamp;
			
			transform.position = position5;
			
			float yClamp = 0.3999996f;
			
			Vector3 position6 = transform.position;
			position6.y = yClamp;
			
			transform.position = position6;
			
		}
		
	}
	
	/// <summary>
	/// Changes only zoomedIn; zoomedNorm and zoomedOut must be set elsewhere.
	/// </summary>
	public void SetZoom ( bool i  )
{
		zoomedIn = i;
		if (zoomedIn)
		moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		else
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}
	
	public void SetNavigate ( bool canMove  )
{
		canNavigate = canMove;
	}
	
	public void Main ()
	{
	}
	
}
