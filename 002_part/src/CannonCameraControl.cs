/*
 * Pans this object around a small fixed area using a touch joystick, but only while zoom is on and
 * the sights view is off. SetZoom turns panning on or off and shows or hides the joystick to
 * match. The pan direction can be flipped by a saved "thumbstickDirection" setting, which defaults
 * to 1.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class CannonCameraControl : MonoBehaviour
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
    public bool sightsViewActive;
    public float thumbstickDirection;
    public float cameraX;
    public Joystick moveTouchPad;
    
    public CannonCameraControl()
    {
        speed = 4f;
        slowMoFactor = 1;
    }
    
    public virtual IEnumerator Start()
    {
        cameraTransform = (Transform) GetComponent(typeof(Transform));
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
        yield return null;
        // This runs one frame after Start begins, because of the yield just before it, so the
        // joystick starts hidden.
        moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
    }
    
    public virtual void Update()
    {
        if (zoomedIn && !sightsViewActive)
        {
            Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            Vector2 axes = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            // The step is scaled by the larger stick axis. With the stick at (0.5, -0.8) and speed
            // 4, the step is (0.5, -0.8) times 3.2 times deltaTime.
            direction = direction * (speed * (axes.x <= axes.y ? axes.y : axes.x)) * Time.deltaTime;
            // A saved value of -1 flips the panning direction.
            transform.position = transform.position + direction * thumbstickDirection;
            Vector3 position = transform.position;
            // Position is a struct copy, so each axis is clamped on the copy and written back.
            // This keeps x and y inside fixed limits.
            position.x = Mathf.Clamp(position.x, -0.268468f, 0.231532f);
            transform.position = position;
            position = transform.position;
            position.y = Mathf.Clamp(position.y, 0.3f, 0.432f);
            transform.position = position;
        }
    }
    
    public virtual void SetZoom(bool i)
    {
        // Update only reads this flag, so turning zoom off stops panning on the next frame.
        zoomedIn = i;
        if (zoomedIn)
        {
            moveTouchPad.StartCoroutine_Auto(moveTouchPad.FlashGUI());
        }
        else
        {
            moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
        }
    }
    
    public virtual void SetNavigate(bool canMove)
    {
        canNavigate = canMove;
    }
    
    public virtual void Main()
    {
    }
}
