/*
 * Slides this object sideways according to a joystick's position each frame, but only while zoomed
 * in or while the silenced or knife flag is set. After moving, x is clamped to a range and y is
 * pinned. SetZoom switches zoom and shows or hides the joystick GUI.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class AK47CameraControl : MonoBehaviour
{
	public IEnumerator Start()
	{
		cameraTransform = (Transform)GetComponent(typeof(Transform));
		// Defaults to 1 when the key is missing. The value multiplies the movement below, so a
		// stored -1 inverts it.
		thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		// HideGUI is started one frame after startup rather than in the same frame.
		yield return null;
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}

	public void Update()
	{
		if (zoomedIn)
		{
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 axes = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			// The step is scaled by speed times the larger absolute axis. For example, position
			// (0.3, -0.8) scales it by 4 * 0.8 = 3.2.
			direction *= speed * (axes.x <= axes.y ? axes.y : axes.x);
			direction *= Time.deltaTime;
			transform.position += direction * thumbstickDirection;
			if (silenced || knifeActive)
			{
				// The right limit is wider (0.35) when silenced or the knife is active.
				transform.position = new Vector3(x: Mathf.Clamp(transform.position.x, -0.268468f, 0.35f), y: 0.3999996f, z: transform.position.z);
			}
			else
			{
				transform.position = new Vector3(x: Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f), y: 0.3999996f, z: transform.position.z);
			}
		}
		else if (silenced || knifeActive)
		{
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
			Vector2 axes = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
			direction *= speed * (axes.x <= axes.y ? axes.y : axes.x);
			direction *= Time.deltaTime;
			transform.position += direction * thumbstickDirection;
			// When not zoomed, the range is much narrower.
			transform.position = new Vector3(x: Mathf.Clamp(transform.position.x, -0.08f, 0.14f), y: 0.3999996f, z: transform.position.z);
		}
	}

	public void SetZoom(bool i)
	{
		zoomedIn = i;
		if (zoomedIn)
		{
			moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		}
		else
		{
			moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
		}
	}

	public void SetNavigate(bool canMove)
	{
		canNavigate = canMove;
	}

	public void Main() {}

	public GameObject @object;

	public float speed = 4f;

	public bool silenced;

	public bool knifeActive;

	public bool canNavigate;

	public int slowMoFactor = 1;

	public Transform cameraTransform;

	public bool zoomedIn;

	public bool zoomedOut;

	public float thumbstickDirection;

	public float cameraX;

	public Joystick moveTouchPad;
}
