/*
 * Pans this object's transform from a touch joystick while zoomed in and not in sights view,
 * keeping its x and y inside a small fixed box. Start caches the transform, reads a saved
 * direction multiplier, then hides the joystick GUI one frame later. SetZoom switches panning on
 * or off and flashes or hides that GUI to match.
 */
using System;
using UnityEngine;

[Serializable]
public class HKGMGCameraControl : MonoBehaviour
{
    public GameObject @object;

    public float speed= 4;

    public bool silenced;

    public bool knifeActive;

    public bool canNavigate;

    public int slowMoFactor= 1;

    public Transform cameraTransform;

    public bool zoomedIn;

    public bool zoomedOut;

    public bool sightsViewActive;

    public float thumbstickDirection;

    public float cameraX;

    public Joystick moveTouchPad;

    [System.Diagnostics.DebuggerHidden()]
    public virtual System.Collections.IEnumerator Start()
    {
        cameraTransform= (Transform)GetComponent(typeof(Transform));
        // Defaults to 1 when nothing is saved; Update multiplies every pan step by it, so a saved
        // -1 reverses panning.
        thumbstickDirection= PlayerPrefs.GetFloat("thumbstickDirection", 1);
        yield return null;
        moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
        yield break;
    }

    public virtual void Update()
    {
        if (zoomedIn && !sightsViewActive)
        {
            Vector3 direction= cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
            Vector2 thumbstickPosition = new Vector2( Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            // Scales by the larger absolute axis. For example, a joystick at (0.3, -0.8) scales
            // the vector by speed*0.8.
            direction *= speed * ((thumbstickPosition.x <= thumbstickPosition.y) ? thumbstickPosition.y : thumbstickPosition.x);
            direction *= Time.deltaTime;
            transform.position += direction* thumbstickDirection;
            Vector3 clampedPosition= transform.position;
            // Position is copied, edited and reassigned because a struct property can't be changed
            // in place.
            clampedPosition.x= Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f);
            transform.position= clampedPosition;
            clampedPosition= transform.position;
            clampedPosition.y= Mathf.Clamp(transform.position.y, 0.3f, 0.432f);
            transform.position= clampedPosition;
        }
    }

    public virtual void SetZoom(bool i)
    {
        zoomedIn= i;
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
        canNavigate= canMove;
    }

    public virtual void Main()
    {
    }
}
