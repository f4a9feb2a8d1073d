using System;
using UnityEngine;

[Serializable]
public class ACRCameraControl : MonoBehaviour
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

	public ACRCameraControl()
	{
		speed = 4f;
		slowMoFactor = 1;
	}

	public virtual void Start()
	{
		cameraTransform = GetComponent<Transform>();
		// The joystick starts hidden and only appears once zoom is turned on.
		moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
	}

	public virtual void Update()
	{
		if (zoomedIn)
		{
			// The stick offset is turned into camera-local space, so up and right on the pad
			// follow the camera's own axes.
			Vector3 vector = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 vector2 = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// Speed scales with the larger absolute stick axis, so diagonals are no faster than
			// straight pushes; for example, a stick at (0.3, -0.8) moves at speed * 0.8 units per
			// second.
			vector *= speed * ((!(vector2.x > vector2.y)) ? vector2.y : vector2.x);
			vector *= Time.deltaTime;
			transform.position += vector * thumbstickDirection;
			if (silenced || knifeActive)
			{
				float num = Mathf.Clamp(transform.position.x, -0.268468f, 0.35f);
				Vector3 position = transform.position;
				position.x = num;
				transform.position = position;
				// With a silenced weapon or knife, height is pinned and only x can move.
				position.y = 0.3999996f;
				transform.position = position;
			}
			else
			{
				// Without a silenced weapon or knife, the right limit is tighter and y may range
				// between 0.35 and 0.45.
				float num6 = Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f);
				Vector3 position2 = transform.position;
				position2.x = num6;
				transform.position = position2;
				float num9 = Mathf.Clamp(transform.position.y, 0.35f, 0.45f);
				Vector3 position3 = transform.position;
				position3.y = num9;
				transform.position = position3;
			}
		}
		else if (silenced || knifeActive)
		{
			Vector3 vector10 = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 vector11 = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			vector10 *= speed * ((!(vector11.x > vector11.y)) ? vector11.y : vector11.x);
			vector10 *= Time.deltaTime;
			transform.position += vector10 * thumbstickDirection;
			float num12 = Mathf.Clamp(transform.position.x, -0.08f, 0.14f);
			Vector3 position4 = transform.position;
			position4.x = num12;
			transform.position = position4;
			position4.y = 0.3999996f;
			transform.position = position4;
		}
	}

	public virtual void SetZoom(bool i)
	{
		zoomedIn = i;
		if (zoomedIn)
		{
			moveTouchPad.StartCoroutine_Auto(moveTouchPad.FlashGUI());
			return;
		}
		moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
	}

	public virtual void SetNavigate(bool canMove)
	{
		canNavigate = canMove;
	}

	public virtual void Main()
	{
	}
}
