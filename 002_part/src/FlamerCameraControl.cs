/*
 * Pans the camera from a joystick's position, either while zoomed in or while zoomed out with a
 * nonzero flame offset, and clamps it to a box whose x range widens with flameOffset. SetZoom
 * switches the zoomed-in mode and shows or hides the joystick GUI, and DecreaseFlameOffset eases
 * the offset to zero, which narrows the box and stops zoomed-out panning.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class FlamerCameraControl : MonoBehaviour
{
	public virtual IEnumerator Start()
	{
		cameraTransform = (Transform) GetComponent(typeof (Transform));
		// Stored preference with a default of 1; it multiplies every movement, so -1 would invert
		// the stick.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		yield return null;
		yield return moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
	}

	public virtual void Update()
	{
		if (zoomedIn)
		{
			Vector3 dir = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 vel = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// Speed scales with the stick's larger axis: position (0.3, -0.6) with speed 4 gives a
			// factor of 2.4, which is then multiplied by the frame time.
			dir *= speed * ((vel.x > vel.y) ? vel.x : vel.y);
			dir *= Time.deltaTime;
			transform.position = transform.position + dir * thumbstickDirection;
			// With flameOffset 0, x stays in [-0.251, 0.25]; with 0.3 the range becomes [-0.551,
			// 0.35].
			float blah = Mathf.Clamp(transform.position.x, -0.251f - flameOffset, 0.25f + flameOffset / 3);
			Vector3 blah2 = transform.position;
			blah2.x = blah;
			transform.position = blah2;
			float blahY = Mathf.Clamp(transform.position.y, 0.37f, 0.45f);
			Vector3 blah2Y = transform.position;
			blah2Y.y = blahY;
			transform.position = blah2Y;
		}

		if (zoomedOut && flameOffset != 0)
		{
			Vector3 dir = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 vel = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			dir *= speed * ((vel.x > vel.y) ? vel.x : vel.y);
			dir *= Time.deltaTime;
			transform.position = transform.position + dir * thumbstickDirection;
			// Zoomed out, an offset of 0.32 gives x in [-0.36, 0.27], and y is pinned to 0.4.
			float blah = Mathf.Clamp(transform.position.x, -0.04f - flameOffset, 0.25f + flameOffset / 16);
			Vector3 blah2 = transform.position;
			blah2.x = blah;
			transform.position = blah2;
			float blahY = 0.4f;
			Vector3 blah2Y = transform.position;
			blah2Y.y = blahY;
			transform.position = blah2Y;
		}
	}

	public virtual void SetZoom(bool i)
	{
		zoomedIn = i;
		if (zoomedIn)
			StartCoroutine(moveTouchPad.FlashGUI());
		else
			StartCoroutine(moveTouchPad.HideGUI());
	}

	public virtual IEnumerator DecreaseFlameOffset()
	{
		float i = flameOffset;
		// Steps down 0.05 every 0.016 s; the last stepped value stays above zero, so flameOffset
		// is set to 0 once the steps are done.
		while (i > 0)
		{
			// Logs the value from the previous step, since flameOffset is updated after this line.
			Debug.Log(RuntimeServices.op_Addition("flameOffset is ", flameOffset));
			flameOffset = i;
			yield return new WaitForSeconds(0.016f);
			i -= 0.05f;
		}
		flameOffset = 0;
	}

	public virtual void SetNavigate(bool canMove)
	{
		canNavigate = canMove;
	}

	public virtual void Main()
	{
	}

	public FlamerCameraControl()
	{
		speed = 4;
		slowMoFactor = 1;
	}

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
	public Joystick moveTouchPad;
}
