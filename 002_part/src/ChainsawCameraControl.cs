/*
 * Moves this object each frame by the touch joystick's position, either while zoomed in or while
 * silenced and not zoomed out, then clamps it into a box whose bounds depend on the silenced flag.
 * Start caches the transform, reads the saved thumbstick direction and hides the joystick GUI a
 * frame later. SetZoom switches mode and flashes or hides that GUI to match.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ChainsawCameraControl : MonoBehaviour {
	public GameObject @object;
	public float speed  = 4;
	public bool silenced = false;
	public bool canNavigate = false;
	public int slowMoFactor = 1;
	public Transform cameraTransform;
	public bool zoomedIn = false;
	public bool zoomedOut = false;
	public float thumbstickDirection;
	public float cameraX;
	public Joystick moveTouchPad;

	public virtual IEnumerator Start(){
		cameraTransform = (Transform) GetComponent(typeof(Transform));
        // Defaults to 1 when nothing is saved; it multiplies every move, so -1 inverts the
        // controls.
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
		yield return null;
		moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}
	
	public virtual void  Update (){
		if(zoomedIn){
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x,moveTouchPad.position.y, 0));
			Vector2 absAxis = new Vector2(Mathf.Abs(moveTouchPad.position.x),
			                              Mathf.Abs(moveTouchPad.position.y));
			// Speed scales by the larger absolute axis: a joystick at (0.5, -0.8) gives speed*0.8
			// on top of the direction's own components.
			direction *= speed * ((absAxis.x > absAxis.y) ? absAxis.x : absAxis.y);
			direction *= Time.deltaTime;
			transform.position = transform.position + direction * thumbstickDirection;
			if(silenced){	
				Vector3 pos = transform.position;
				pos.x = Mathf.Clamp(pos.x , -0.268468f, 0.65f);
				transform.position = pos;
				// Left of x 0.3303 the lower y bound rises with x, from 0.15 at x=-0.269 to about
				// 0.5495 at x=0.3303, meeting the 0.55 cap; right of that, y is pinned at 0.55.
				if(transform.position.x < 0.3303f)
					pos.y = Mathf.Clamp(transform.position.y, 0.15f + ((transform.position.x + 0.269f)/1.5f),  0.55f);
				else
					pos.y = 0.55f;
				transform.position = pos;
			}
			else{
				Vector3 pos = transform.position;
				pos.x = Mathf.Clamp(pos.x , -0.2f, 0.2f);
				transform.position = pos;
				pos.y = Mathf.Clamp(transform.position.y , 0.4f, 0.45f);
				transform.position = pos;
			}
		}
		else if(silenced && !zoomedOut){
			Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x,moveTouchPad.position.y, 0));
			Vector2 absAxis = new Vector2(Mathf.Abs(moveTouchPad.position.x),
			                              Mathf.Abs(moveTouchPad.position.y));
			direction *= speed * ((absAxis.x > absAxis.y) ? absAxis.x : absAxis.y);
			direction *= Time.deltaTime;
			transform.position = transform.position + direction * thumbstickDirection;
			Vector3 pos = transform.position;
			pos.x = Mathf.Clamp(pos.x , -0.018f, 0.45f);
			transform.position = pos;
			// Y is fixed at one height here, so only horizontal motion survives.
			var cam = 0.3999996f;
			pos.y = cam;
			transform.position = pos;
		}
	}
	public virtual void  SetZoom ( bool i ){
		zoomedIn = i;
		if(zoomedIn)
			moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
		else
			moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
	}
	public virtual void  SetNavigate ( bool canMove  )
	{
		canNavigate = canMove;

	}

}
