using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Mk38CameraControl : MonoBehaviour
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

	public bool sightsViewActive;

	public float thumbstickDirection;

	public float cameraX;

	public Joystick moveTouchPad;

	public Mk38CameraControl()
	{
		this.speed = 4;
		this.slowMoFactor = 1;
	}

	public virtual IEnumerator Start()
	{
		this.cameraTransform = (Transform) ((Component) this).GetComponent(typeof(Transform));
		this.thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		// The joystick is hidden only after one frame has passed.
		yield return null;
		this.moveTouchPad.StartCoroutine_Auto(this.moveTouchPad.HideGUI());
	}

	public virtual void Update()
	{
		if (this.zoomedIn && !this.sightsViewActive)
		{
			// The stick offset is turned into a camera-relative direction before scaling, so
			// panning follows the camera's orientation.
			Vector3 d = this.cameraTransform.TransformDirection(new Vector3(this.moveTouchPad.position.x, this.moveTouchPad.position.y, 0f));
			Vector2 vector = new Vector2(Mathf.Abs(this.moveTouchPad.position.x), Mathf.Abs(this.moveTouchPad.position.y));
			// Speed scales with the larger of the two stick components, so a full diagonal or full
			// straight push both give full speed; e.g. stick (0.6, -0.8) scales by 0.8.
			d *= this.speed * ((vector.x <= vector.y) ? vector.y : vector.x);
			d *= Time.deltaTime;
			((Component) this).transform.position = ((Component) this).transform.position + d * this.thumbstickDirection;
			Vector3 vector2 = ((Component) this).transform.position;
			// X and y are clamped separately after moving, so the camera stays in x
			// -0.258468..0.256532 and y 0.29..0.52 even on a large frame step.
			float num = Mathf.Clamp(((Component) this).transform.position.x, -0.258468f, 0.256532f);
			vector2.x = num;
			((Component) this).transform.position = vector2;
			Vector3 vector6 = ((Component) this).transform.position;
			float num4 = Mathf.Clamp(((Component) this).transform.position.y, 0.29f, 0.52f);
			vector6.y = num4;
			((Component) this).transform.position = vector6;
		}
	}

	public virtual void SetZoom(bool i)
	{
		this.zoomedIn = i;
		if (this.zoomedIn)
		{
			this.moveTouchPad.StartCoroutine_Auto(this.moveTouchPad.FlashGUI());
		}
		else
		{
			this.moveTouchPad.StartCoroutine_Auto(this.moveTouchPad.HideGUI());
		}
	}

	public virtual void SetNavigate(bool canMove)
	{
		this.canNavigate = canMove;
	}

	public virtual void Main()
	{
	}
}
