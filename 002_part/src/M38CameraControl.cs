using UnityEngine;
using System.Collections;

[System.Serializable]
public class M38CameraControl : MonoBehaviour
{
	public GameObject @object;
	public float speed = 4f;
	public bool silenced = false;
	public bool knifeActive = false;
	public bool canNavigate = false;
	public bool followingGrenade = false;
	public int slowMoFactor = 1;
	public Transform cameraTransform;
	public bool zoomedIn;
	public bool zoomedOut = false;
	/// <summary>
	/// Scales every frame's pad motion; it is read from PlayerPrefs in Start with 1 as the default,
	/// and a negative value reverses the direction.
	/// </summary>
	public float thumbstickDirection;
	public float cameraX;
	public Joystick moveTouchPad;

	public virtual IEnumerator Start ()
	{
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		// Waits one frame, so HideGUI on the pad starts only on the frame after Start begins.
		yield return null;
		moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
	}

	/// <summary>
	/// Moves the camera only while zoomed in, or while silenced or knifeActive is set; otherwise
	/// the pad input is ignored.
	/// </summary>
	public virtual void Update ()
	{
		if (zoomedIn)
		{
			Vector3 motion = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 movement = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// The speed scales with the larger absolute pad axis: a pad at (0.3, -0.8) with speed
			// 4 gives a factor of 3.2, before deltaTime.
			motion *= speed * ((!((movement.x > movement.y)) ? movement.y : movement.x));
			motion *= Time.deltaTime;
			transform.position += motion * thumbstickDirection;

			if (silenced || knifeActive)
			{
				// While zoomed in, x stays between -0.268468 and 0.35 here, and only up to
				// 0.231532 in the other branch.
				float clampedX = Mathf.Clamp(transform.position.x, -0.268468f, 0.35f);
				Vector3 position = transform.position;
				position.x = clampedX;
				transform.position = position;
				
				// The height is pinned after each move, so vertical pad input never changes y.
				float fixedY = 0.3999996f;
				position = transform.position;
				position.y = fixedY;
				transform.position = position;
			}
			else
			{
				float clampedX = Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f);
				Vector3 position = transform.position;
				position.x = clampedX;
				transform.position = position;
				
				float fixedY = 0.3999996f;
				position = transform.position;
				position.y = fixedY;
				transform.position = position;
			}
		}
		else if (silenced || knifeActive)
		{
			Vector3 motion = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
			Vector2 movement = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			motion *= speed * ((!((movement.x > movement.y)) ? movement.y : movement.x));
			motion *= Time.deltaTime;
			transform.position += motion * thumbstickDirection;

			// While a grenade is being followed, x is left unclamped and only y is pinned.
			if (!followingGrenade)
			{
				float clampedX = Mathf.Clamp(transform.position.x, -0.08f, 0.18f);
				Vector3 clampedPosition = transform.position;
				clampedPosition.x = clampedX;
				transform.position = clampedPosition;
			}	
			
			float fixedY = 0.3999996f;
			Vector3 position = transform.position;
			position.y = fixedY;
			transform.position = position;
		}
	}

	/// <summary>
	/// Shows the pad GUI with FlashGUI when zooming in and hides it when zooming out.
	/// </summary>
	public virtual void SetZoom (bool i)
	{
		zoomedIn = i;

		if (zoomedIn)
			moveTouchPad.StartCoroutine_Auto(moveTouchPad.FlashGUI());
		else
			moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
	}

	public virtual void SetNavigate (bool canMove)
	{
		canNavigate = canMove;
	}

	public virtual void Main () {}
}
