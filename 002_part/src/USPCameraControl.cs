/*
 * Moves this object each frame from the joystick's position, either while zoomed in or while
 * silenced and not zoomed out, then clamps it into a region chosen by the silenced flag. SetZoom
 * switches the zoomed state and shows or hides the joystick GUI to match.
 */
using System;
using UnityEngine;
[System.Serializable]
public class USPCameraControl : MonoBehaviour
{
public virtual void Start()
{
cameraTransform = GetComponent(typeof(Transform)) as Transform;
moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
// Defaults to 1 when nothing is stored; it multiplies every movement step, so a stored -1 reverses
// the stick.
thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
}
public virtual void Update()
{
if (zoomedIn)
{
var FPSmovement = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
var keyValue = new Vector2(Mathf.Abs(moveTouchPad.position.x),Mathf.Abs(moveTouchPad.position.y));
// Speed scales with the larger absolute axis, e.g. stick (0.3, -0.8) gives speed*0.8.
FPSmovement *= speed*((keyValue.x<=keyValue.y)?keyValue.y:keyValue.x);
FPSmovement *= Time.deltaTime;
transform.position += FPSmovement * thumbstickDirection;
Vector3 pos;
if(silenced)
{
	pos = transform.position;
	pos.x = Mathf.Clamp(transform.position.x, -0.268468f, 0.65f);
	transform.position = pos;
	// The lower y bound rises with x. At x=0.3303 it is 0.15+0.5993/1.5≈0.55, so pinning y to 0.55
	// beyond that point keeps the boundary continuous.
	if(transform.position.x < 0.3303f)
	{
		pos = transform.position;
		pos.y = Mathf.Clamp(transform.position.y, 0.15f+(transform.position.x+0.269f)/1.5f, 0.55f);
		transform.position = pos;
	}
	else
	{
		var temp = 0.55f;
		pos = transform.position;
		pos.y = temp;
		transform.position = pos;
	}
}
else
{
	pos = transform.position;
	pos.x = Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f);
	transform.position = pos;
	pos = transform.position;
	// At the x limit 0.231532 the lower bound reaches about 0.483.
	pos.y = Mathf.Clamp(transform.position.y, 0.15f+(transform.position.x+0.269f)/1.5f, 0.55f);
	transform.position = pos;
}
}
else
{
if(silenced && !zoomedOut)
{
	var FPSmovement2 = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
	var keyValue2 = new Vector2(Mathf.Abs(moveTouchPad.position.x),Mathf.Abs(moveTouchPad.position.y));
	FPSmovement2 *= speed*((keyValue2.x<=keyValue2.y)?keyValue2.y:keyValue2.x);
	FPSmovement2 *= Time.deltaTime;
	transform.position += FPSmovement2 * thumbstickDirection;
	Vector3 pos2 = transform.position;
	// Unzoomed silenced movement keeps y fixed and only clamps x.
	pos2.x = Mathf.Clamp(transform.position.x, -0.018f, 0.45f);
	transform.position = pos2;
	var temp = 0.3999996f;
	pos2 = transform.position;
	pos2.y = temp;
	transform.position = pos2;
}
}
}
public virtual void SetZoom(bool i)
{
zoomedIn = i;
// Zooming in flashes the joystick GUI, and zooming out hides it.
if(zoomedIn)
moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
else
moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
}
public virtual void SetNavigate(bool canMove)
{
canNavigate = canMove;
}
public GameObject @object;
public float speed = 4;
public bool silenced;
public bool canNavigate;
public int slowMoFactor = 1;
public Transform cameraTransform;
public bool zoomedIn;
public bool zoomedOut;
public float thumbstickDirection;
public float cameraX;
public Joystick moveTouchPad;
}
