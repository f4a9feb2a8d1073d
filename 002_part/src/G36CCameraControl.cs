/*
 * Moves this object each frame from the touch pad's x/y input, turned into camera space and scaled
 * by speed, the larger of the two input magnitudes, frame time and thumbstickDirection, then
 * clamps the position to fixed bounds. When zoomedIn, both x and y are clamped, with a higher x
 * ceiling if silenced or knifeActive. Otherwise it acts only when silenced or knifeActive, clamps
 * x and pins y. SetZoom switches the mode and starts a touch-pad coroutine; Start fills
 * cameraTransform before Update can use it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class G36CCameraControl : MonoBehaviour
{
	public GameObject @object;
	public float speed;
	public bool silenced;
	public bool knifeActive;
	public float stockOffset;
	public bool canNavigate;
	public bool followingGrenade;
	public int slowMoFactor;
	public Transform cameraTransform;
	public bool zoomedIn;
	public bool zoomedOut;
	public float thumbstickDirection;
	public float cameraX;
	public Joystick moveTouchPad;

	public G36CCameraControl ()
	{
		speed = 4;
		stockOffset = -0.283f;
		slowMoFactor = 1;
	}

	public virtual IEnumerator Start ()
	{
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		// Defaults to 1 when the key is absent; since it multiplies the step, -1 would invert
		// movement.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		// Waits one frame before starting the coroutine on the touch pad.
		yield return null;
		moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
		yield break;
	}
	
	public virtual void Update ()
	{
		if (zoomedIn)
		{
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 input = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// For pad position (0.3, -0.6), input is (0.3, 0.6), so with speed 4 the direction is
			// scaled by 2.4.
			direction *= speed * ((input.x <= input.y) ? input.y : input.x);
			direction *= Time.deltaTime;
			transform.position = (transform.position + (direction * thumbstickDirection));
			if (silenced || knifeActive)
			{
				// With the default stockOffset the lower x bound is 0.017 - 0.283 = -0.266.
				float x = Mathf.Clamp(transform.position.x, 0.017f + stockOffset, 0.35f);
				Vector3 position = transform.position;
				position.x = x;
				transform.position = position;
				float y = Mathf.Clamp(transform.position.y, 0.35f, 0.5f);
				Vector3 position2 = transform.position;
				position2.y = y;
				transform.position = position2;
			}
			else
			{
				float x2 = Mathf.Clamp(transform.position.x, 0.017f + stockOffset, 0.23f);
				Vector3 position3 = transform.position;
				position3.x = x2;
				transform.position = position3;
				float y2 = Mathf.Clamp(transform.position.y, 0.35f, 0.5f);
				Vector3 position4 = transform.position;
				position4.y = y2;
				transform.position = position4;
			}
		}
		else
		{
			if (silenced || knifeActive)
			{
				Vector3 direction2 = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
				Vector2 input2 = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
				direction2 *= speed * ((input2.x <= input2.y) ? input2.y : input2.x);
				direction2 *= Time.deltaTime;
				// While following a grenade, pad input is ignored for this frame.
				if (!followingGrenade)
				{
					transform.position = (transform.position + (direction2 * thumbstickDirection));
				}
				if (!followingGrenade)
				{
					float x3 = Mathf.Clamp(transform.position.x, -0.03f, 0.18f);
					Vector3 position5 = transform.position;
					position5.x = x3;
					transform.position = position5;
				}
				else
				{
					// The x ceiling rises from 0.18 to 5 here.
					float x4 = Mathf.Clamp(transform.position.x, -0.03f, 5);
					Vector3 position6 = transform.position;
					position6.x = x4;
					transform.position = position6;
				}
				// y is pinned rather than clamped in this mode.
				var y3 = 0.3999996f;
				Vector3 position7 = transform.position;
				position7.y = y3;
				transform.position = position7;
			}
		}
	}
	
	public virtual void SetZoom (bool i)
	{
		zoomedIn = i;
		if (zoomedIn)
		{
			moveTouchPad.StartCoroutine_Auto(moveTouchPad.FlashGUI());
		}
		else
		{
			moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
		}
	}
	
	public virtual void SetNavigate (bool canMove)
	{
		canNavigate = canMove;
	}
	
	public virtual void Main ()
	{
	}
}
