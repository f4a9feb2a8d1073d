/*
 * Moves this object across the camera's own X/Y plane from a touch joystick while zoomed in,
 * keeping it inside a fixed box whose right edge grows with grenadeOffset. Start caches the
 * transform, hides the pad and loads the saved thumbstick sign, and SetZoom turns movement on or
 * off while showing or hiding the pad.
 */
using UnityEngine;

[System.Serializable]
public class BazookaCameraControl : MonoBehaviour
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
	public float flameOffset;
	public float grenadeOffset;
	public Joystick moveTouchPad;
		
	public BazookaCameraControl() {
		speed = 4;
		slowMoFactor = 1;
	}
	
	public virtual void Start()
	{
		cameraTransform = (Transform)gameObject.GetComponent(typeof(Transform));
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
		// Defaults to 1, and a negative saved value reverses movement.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
	}
	
	public virtual void Update()
	{
		if(zoomedIn) {
			var direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x,moveTouchPad.position.y,0));
			var outsideCircle = new Vector2(Mathf.Abs(moveTouchPad.position.x),Mathf.Abs(moveTouchPad.position.y));
			// Scales by the larger axis magnitude, e.g. pad (0.3, -0.8) multiplies the vector by 4
			// × 0.8 = 3.2.
			direction *= speed * (outsideCircle.x <= outsideCircle.y ? outsideCircle.y : outsideCircle.x);
			direction *= Time.deltaTime;
			transform.position = transform.position + direction * thumbstickDirection;
			var position = transform.position;
			// transform.position returns a copy, so each axis is clamped on it and written back.
			position.x = Mathf.Clamp(transform.position.x, -0.251f, 0.400f + grenadeOffset);
			transform.position = position;
			position = transform.position;
			position.y = Mathf.Clamp(transform.position.y, 0.370f, 0.500f);
			transform.position = position;
		}
	}
	
	public virtual void SetZoom(bool i)
	{
		zoomedIn = i;
		if(zoomedIn) moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI()); else moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}
	
	public virtual System.Collections.IEnumerator DecreaseFlameOffset()
	{
		var flameOffsetSave = flameOffset;
		// Steps flameOffset down by 0.05 about every 16 ms, e.g. 0.12 writes 0.12, 0.07, 0.02,
		// then stops.
		while(flameOffsetSave > 0) {
			Debug.Log("flameOffset is " + flameOffset);
			flameOffset = flameOffsetSave;
			yield return new WaitForSeconds(0.016f);
			flameOffsetSave -= 0.05f;
		}
	}
	
	public virtual void SetNavigate(bool canMove)
	{
		canNavigate = canMove;
	}
	
	public virtual void Main()
	{
	}
}
