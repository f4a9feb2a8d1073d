/*
 * Pans this object across a bounded region while zoomed in, driven by an on-screen thumbstick, and
 * shows or hides the thumbstick's GUI as zoom changes. Start caches the transform and reads a
 * movement multiplier from PlayerPrefs, then hides the pad. Update moves nothing until
 * SetZoom(true) is called.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Flintlock50CalCameraControl : MonoBehaviour
{
    public GameObject  @object;
    public float  speed;
    public bool  silenced;
    public bool  canNavigate;
    public int  slowMoFactor;
    public Transform  cameraTransform;
    public bool  zoomedIn;
    public bool  zoomedOut;
    public float  thumbstickDirection;
    public float  cameraX;
    public Joystick  moveTouchPad;
    public Flintlock50CalCameraControl ()
    {
        speed = 4;
        slowMoFactor = 1;
    }
    
    public virtual IEnumerator  Start ()
    {
        cameraTransform = (Transform) GetComponent (typeof(Transform));
        // Multiplies every move in Update; it is 1 when the key was never saved.
        thumbstickDirection = PlayerPrefs.GetFloat ("thumbstickDirection", 1);
        // The pad is hidden only after one frame has passed.
        yield return null;
        moveTouchPad.StartCoroutine (moveTouchPad.HideGUI ());
    }
    
    public virtual void  Update ()
    {
        if (zoomedIn) {
            var move = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x,moveTouchPad.position.y,0));
            var s = new Vector2 (Mathf.Abs (moveTouchPad.position.x), Mathf.Abs (moveTouchPad.position.y));
            // Scales by the larger stick axis, so with the stick at (0, 0.5) and speed 4 the
            // vector becomes 0.5 × 2 = 1 unit per second.
            move *= speed * (s.x <= s.y ? s.y : s.x);
            move *= Time.deltaTime;
            transform.position = transform.position + move * thumbstickDirection;
            var xPos = Mathf.Clamp (transform.position.x, -0.222f, 0.231f);
            var position = transform.position;
            position.x = xPos;
            transform.position = position;
            // X is clamped first, so this floor uses the clamped x: it rises from 0.33 at x =
            // -0.222 to about 0.481 at x = 0.231.
            var yPos = Mathf.Clamp (transform.position.y, 0.33f + (transform.position.x + 0.222f) / 3, 0.488f);
            position = transform.position;
            position.y = yPos;
            transform.position = position;
        }
    }
    
    public virtual void  SetZoom (bool  i)
    {
        zoomedIn = i;
        if (zoomedIn)
            moveTouchPad.StartCoroutine (moveTouchPad.FlashGUI ());
        else
            moveTouchPad.StartCoroutine (moveTouchPad.HideGUI ());
    }
    
    public virtual void  SetNavigate (bool  canMove)
    {
        canNavigate = canMove;
    }
    
    public virtual void  Main ()
    {
    }
}
