/*
 * Moves the object this component sits on by touch joystick input each frame, scaled by speed,
 * frame time and a stored direction sign, then clamps its position to a small box. SetZoom
 * switches between a wider zoomed-in box with limited height and a narrow box with fixed height,
 * and shows or hides the joystick's GUI to match. Start loads the direction sign and hides that
 * GUI one frame later. DecreaseFlameOffset steps flameOffset down over time.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class GAU4CameraControl : MonoBehaviour
{
	public GameObject @object;
	public float speed = 4.0f;
	public bool silenced = false;
	public bool knifeActive = false;
	public bool canNavigate = false;
	public int slowMoFactor = 1;
	public Transform cameraTransform;

	public bool zoomedIn = false;
	public bool zoomedOut = false;

	public float thumbstickDirection;
	public float cameraX;

	public float flameOffset;

	public Joystick moveTouchPad;

	public virtual IEnumerator Start()
	{
		cameraTransform = GetComponent<Transform>();
		// PlayerPrefs.GetFloat gives 0 for a missing key, which would stop all movement, so a
		// missing key falls back to 1; a stored -1 inverts the stick.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");

		if(!PlayerPrefs.HasKey("thumbstickDirection"))
			thumbstickDirection = 1;
		yield return null;

		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}

	public virtual void Update()
	{
		if(zoomedIn)
		{
			Vector3 moveDirection2 = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 moveSpeed2 = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));

			// Speed uses the larger axis magnitude, not the vector length: stick (0.6, -0.3) with
			// speed 4 scales the direction by 4 × 0.6 = 2.4.
			moveDirection2 *= speed * (moveSpeed2.x > moveSpeed2.y ? moveSpeed2.x : moveSpeed2.y);
			moveDirection2 *= Time.deltaTime;

			transform.position = transform.position + (moveDirection2 * thumbstickDirection);

			float tempPosX = Mathf.Clamp(transform.position.x, -0.25f, 0.4f);
			Vector3 tempPosZ = transform.position;
			tempPosZ.x = tempPosX;
			transform.position = tempPosZ;

			float tempPosY = Mathf.Clamp(transform.position.y, 0.32f, 0.37f);
			Vector3 tempPosYZ = transform.position;
			tempPosYZ.y = tempPosY;
			transform.position = tempPosYZ;
		}
		else
		{
			Vector3 moveDirection = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 moveSpeed = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));

			moveDirection *= speed * (moveSpeed.x > moveSpeed.y ? moveSpeed.x : moveSpeed.y);
			moveDirection *= Time.deltaTime;

			transform.position = transform.position + (moveDirection * thumbstickDirection);

			// When not zoomed, x stays in a much narrower range and y is pinned, so only sideways
			// movement remains.
			float tempZPos = Mathf.Clamp(transform.position.x, -0.025f, 0.076f);
			Vector3 tempZZ = transform.position;
			tempZZ.x = tempZPos;
			transform.position = tempZZ;

			float tempPos = 0.3999996f;
			Vector3 tempZ = transform.position;
			tempZ.y = tempPos;
			transform.position = tempZ;
		}
	}

	public virtual void SetZoom(bool i)
	{
		zoomedIn = i;

		if(zoomedIn)
			moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		else
			moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}

	public virtual IEnumerator DecreaseFlameOffset()
	{
		float decrFlame = flameOffset;

		while(decrFlame > 0)
		{
			Debug.Log("flameOffset is " + flameOffset);

			flameOffset = decrFlame;
			yield return new WaitForSeconds(0.016f);
			// Each pass writes the value before the drop: starting at 0.12, flameOffset becomes
			// 0.12, 0.07, then 0.02, roughly 16 ms apart.
			decrFlame -= 0.05f;
		}
	}

	public virtual void SetNavigate(bool canMove)
	{
		canNavigate = canMove;
	}

	public virtual void ReloadCamera()
	{
	}
}
