/*
 * Pans this object across a bounded area, driven each frame by a touch joystick while zoomed in.
 * Start caches the transform, loads a stored pan multiplier, and hides the joystick GUI one frame
 * later. SetZoom turns panning on or off and flashes or hides that GUI to match.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class BlunderbussCameraControl : MonoBehaviour
{
    public GameObject @object;

    public float speed = 4f;

    public bool silenced;

    public bool canNavigate;

    public int slowMoFactor = 1;

    public Transform cameraTransform;

    public bool zoomedIn;

    public bool zoomedOut;

    public float thumbstickDirection;

    public float cameraX;

    public Joystick moveTouchPad;

    public virtual IEnumerator Start()
    {
        cameraTransform = (Transform)GetComponent(typeof(Transform));
        // Defaults to 1 when nothing is stored; a negative stored value inverts panning.
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
        yield return null;
        moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
    }

    public virtual void Update()
    {
        if (zoomedIn)
        {
            Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
            Vector2 axes = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            // Speed scales by the larger absolute stick axis: position (0.3, -0.8) moves at speed
            // times 0.8.
            direction = direction * (float)speed * ((axes.x <= axes.y) ? axes.y : axes.x);
            direction *= Time.deltaTime;
            transform.position += direction * thumbstickDirection;
            // x is clamped first because y's lower bound below depends on the clamped x.
            float x = Mathf.Clamp(transform.position.x, -0.222f, 0.231f);
            Vector3 position = transform.position;
            position.x = x;
            transform.position = position;
            // The floor rises with x, from 0.33 at x -0.222 to about 0.481 at x 0.231.
            float y = Mathf.Clamp(transform.position.y, 0.33f + (transform.position.x + 0.222f) / 3f, 0.488f);
            position = transform.position;
            position.y = y;
            transform.position = position;
        }
    }

    public virtual void SetZoom(bool i)
    {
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
