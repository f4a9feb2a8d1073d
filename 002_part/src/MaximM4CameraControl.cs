/*
 * Pans the camera with an on-screen joystick while zoomed in, keeping it inside a fixed box. Start
 * caches the transform, reads a stored direction multiplier, waits one frame, then hides the pad.
 * SetZoom turns panning on or off and shows or hides the pad to match.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MaximM4CameraControl : MonoBehaviour
{
    public GameObject @object;
    public float speed = 4;
    public bool silenced = false;
    public bool knifeActive;
    public bool canNavigate;
    public int slowMoFactor = 1;
    public Transform cameraTransform;
    public bool zoomedIn = false;
    public bool zoomedOut = true;
    public bool sightsViewActive;
    public float thumbstickDirection;
    public float cameraX;
    public Joystick moveTouchPad;

    public virtual IEnumerator Start() {
        cameraTransform = gameObject.GetComponent(typeof(Transform)) as Transform;

        // Defaults to 1 when nothing is stored; a negative stored value would reverse the pan.
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);

        yield return null;
        moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
    }

    public virtual void Update() {
        if(zoomedIn && !sightsViewActive) {
            Vector3 dir = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x,moveTouchPad.position.y,0));
            Vector2 pad = new Vector2(Mathf.Abs(moveTouchPad.position.x),Mathf.Abs(moveTouchPad.position.y));
            // Speed scales with the larger axis deflection: with a pad at (0.3, -0.8) and speed 4,
            // the direction is multiplied by 3.2.
            dir *= speed * (pad.x > pad.y ? pad.x : pad.y);
            dir *= Time.deltaTime;
            transform.position = transform.position + dir*thumbstickDirection;
            var position = transform.position;
            // The position is a struct, so it is copied, clamped on x and y in turn, and written
            // back.
            position.x = Mathf.Clamp(transform.position.x,-0.268468f,0.231532f);
            transform.position = position;
            position = transform.position;
            position.y = Mathf.Clamp(transform.position.y,0.3f,0.432f);
            transform.position = position;
            }
        }

    public virtual void  SetZoom (bool i){
        zoomedIn = i;
        if(zoomedIn)
            moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
        else
            moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
    }

    public virtual void SetNavigate (bool canMove) {
        canNavigate = canMove;
    }

    public virtual void Main() {
    }
}
