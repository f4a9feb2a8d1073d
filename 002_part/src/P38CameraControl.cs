using System;
using UnityEngine;

[Serializable]
public class P38CameraControl : MonoBehaviour
{
	public GameObject @object;
	public float speed;
	public bool silenced;
	public bool canNavigate;
	public int slowMoFactor;
	public Transform cameraTransform;
	public bool zoomedIn;
	public bool zoomedOut;
	public float thumbstickDirection;
	public float cameraX;
	public Joystick moveTouchPad;

	public P38CameraControl()
	{
		this.speed = 4;
		this.slowMoFactor = 1;
	}

	public virtual void Start()
	{
		this.cameraTransform = (Transform)((Component)this).GetComponent(typeof(Transform));
		this.moveTouchPad.StartCoroutine_Auto(this.moveTouchPad.HideGUI());
		this.thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
	}

	public virtual void Update()
	{
		if (this.zoomedIn)
		{
			Vector3 vector = this.cameraTransform.TransformDirection(new Vector3(this.moveTouchPad.position.x, this.moveTouchPad.position.y, 0f));
			Vector2 vector2 = new Vector2(Mathf.Abs(this.moveTouchPad.position.x), Mathf.Abs(this.moveTouchPad.position.y));
			// Speed scales with the larger stick axis, so partial deflection moves slower. With
			// speed 4 and stick (0.6, 0.8), the step is (0.6, 0.8) * 3.2 = (1.92, 2.56) units per
			// second.
			vector *= this.speed * ((vector2.x <= vector2.y) ? vector2.y : vector2.x);
			vector *= Time.deltaTime;
			this.transform.position = this.transform.position + vector * this.thumbstickDirection;
			if (this.silenced)
			{
				// X is clamped before Y because the Y floor depends on the clamped X.
				float num = Mathf.Clamp(this.transform.position.x, -0.268468f, 0.65f);
				Vector3 vector2_ = this.transform.position;
				vector2_.x = num;
				this.transform.position = vector2_;
				// At x = 0.3303 the Y floor is 0.15 + 0.5993 / 1.5 ≈ 0.5495, nearly the 0.55
				// ceiling. From there on Y is pinned at 0.55 so the floor never passes the
				// ceiling.
				if (this.transform.position.x >= 0.3303f)
				{
					Vector3 vector2__ = this.transform.position;
					vector2__.y = 0.55f;
					this.transform.position = vector2__;
				}
				else
				{
					// The floor rises with X, from 0.15 at x = -0.269.
					float num3 = Mathf.Clamp(this.transform.position.y, 0.15f + (this.transform.position.x + 0.269f) / 1.5f, 0.55f);
					Vector3 vector2__ = this.transform.position;
					vector2__.y = num3;
					this.transform.position = vector2__;
				}
			}
			else
			{
				// At this X limit the floor is about 0.484, still below the 0.55 ceiling.
				float num4 = Mathf.Clamp(this.transform.position.x, -0.268468f, 0.231532f);
				Vector3 vector2__ = this.transform.position;
				vector2__.x = num4;
				this.transform.position = vector2__;
				float num5 = Mathf.Clamp(this.transform.position.y, 0.15f + (this.transform.position.x + 0.269f) / 1.5f, 0.55f);
				Vector3 vector2___ = this.transform.position;
				vector2___.y = num5;
				this.transform.position = vector2___;
			}
		}
		else if (this.silenced && !this.zoomedOut)
		{
			Vector3 vector2 = this.cameraTransform.TransformDirection(new Vector3(this.moveTouchPad.position.x, this.moveTouchPad.position.y, 0f));
			Vector2 vector2__ = new Vector2(Mathf.Abs(this.moveTouchPad.position.x), Mathf.Abs(this.moveTouchPad.position.y));
			vector2 *= this.speed * ((vector2__.x <= vector2__.y) ? vector2__.y : vector2__.x);
			vector2 *= Time.deltaTime;
			this.transform.position = this.transform.position + vector2 * this.thumbstickDirection;
			float num6 = Mathf.Clamp(this.transform.position.x, -0.018f, 0.45f);
			Vector3 vector3 = this.transform.position;
			vector3.x = num6;
			this.transform.position = vector3;
			// Y is fixed here, so the stick only pans sideways.
			Vector3 vector3_ = this.transform.position;
			vector3_.y = 0.3999996f;
			this.transform.position = vector3_;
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
}
