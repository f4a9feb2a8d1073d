/*
 * Each frame, moves this object in the camera's local x and y by a touch joystick, then clamps the
 * result into a small box. Movement happens only while zoomed in, or while the silenced or knife
 * flag is set. SetZoom toggles zoom and flashes or hides the joystick GUI by starting coroutines
 * on the joystick. moveTouchPad must be assigned before Start runs.
 */
using UnityEngine;
using System;

[Serializable]
public class Tar21CameraControl : MonoBehaviour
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
	/// <summary>
	/// Multiplier on every movement step; a negative value reverses the stick's direction.
	/// </summary>
	public float thumbstickDirection;
	public float cameraX;
	public Joystick moveTouchPad;
	
	/// <summary>
	/// Inspector-serialized values replace these defaults after construction.
	/// </summary>
	public Tar21CameraControl ()
	{
		this.speed = 4;
		this.slowMoFactor = 1;
	}
	
	public virtual void Start ()
	{
		this.cameraTransform = (Transform)this.GetComponent<Transform>();
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
		// Falls back to 1, unchanged direction, when no value has been stored.
		this.thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
	}
	
	public virtual void Update ()
	{
		if (this.zoomedIn)
		{
			Vector3 direction = this.cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 absJoyPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// Scales by the larger absolute axis: stick (0.3, -0.8) with speed 4 multiplies the
			// rotated vector by 3.2.
			direction *= (float)(this.speed * ((absJoyPos.x <= absJoyPos.y) ? absJoyPos.y : absJoyPos.x));
			// Makes the step per second rather than per frame.
			direction *= Time.deltaTime;
			this.transform.position = this.transform.position + (direction * this.thumbstickDirection);
			// Silenced or knife mode allows more room to the right (0.35) and pins y instead of
			// clamping it.
			if (this.silenced || this.knifeActive)
			{
				float localObject = Mathf.Clamp(this.transform.position.x, -0.268468f, 0.35f);
				Vector3 localVector = this.transform.position;
				localVector.x = localObject;
				this.transform.position = localVector;
				float localObject1 = 0.3999996f;
				Vector3 localVector1 = this.transform.position;
				localVector1.y = localObject1;
				this.transform.position = localVector1;
			}
			else
			{
				float localObject2 = Mathf.Clamp(this.transform.position.x, -0.268468f, 0.231532f);
				Vector3 localVector2 = this.transform.position;
				localVector2.x = localObject2;
				this.transform.position = localVector2;
				float localObject3 = Mathf.Clamp(this.transform.position.y, 0.35f, 0.45f);
				Vector3 localVector3 = this.transform.position;
				localVector3.y = localObject3;
				this.transform.position = localVector3;
			}
		}
		else if (this.silenced || this.knifeActive)
		{
			Vector3 direction = this.cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 absJoyPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			direction *= (float)(this.speed * ((absJoyPos.x <= absJoyPos.y) ? absJoyPos.y : absJoyPos.x));
			direction *= Time.deltaTime;
			this.transform.position = this.transform.position + (direction * this.thumbstickDirection);
			float localObject = Mathf.Clamp(this.transform.position.x, -0.08f, 0.14f);
			Vector3 localVector = this.transform.position;
			localVector.x = localObject;
			this.transform.position = localVector;
			float localObject1 = 0.3999996f;
			Vector3 localVector1 = this.transform.position;
			localVector1.y = localObject1;
			this.transform.position = localVector1;
		}
	}
	
	/// <summary>
	/// The zoom state both enables movement in Update and decides whether the joystick GUI is
	/// flashed or hidden.
	/// </summary>
	public virtual void SetZoom (bool i)
	{
		this.zoomedIn = i;
		if (this.zoomedIn)
		{
			moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		}
		else
		{
			moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
		}
	}

	public virtual void SetNavigate(bool canMove)
	{
		canNavigate = canMove;
	}
}
