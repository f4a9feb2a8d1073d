/*
 * Moves this object inside a bounded region while zoomed in, steered by an on-screen thumbstick.
 * Start caches the transform and a stored direction multiplier, then hides the stick's GUI.
 * SetZoom turns movement on or off and shows or hides the stick to match. Update reads the stick
 * every frame but moves only while zoomedIn is true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Mateba6CameraControl : MonoBehaviour
{
    public GameObject @object;

    public float speed;

    public bool silenced;

    public bool canNavigate;

    public int slowMoFactor;

    public Transform cameraTransform;

    public bool zoomedIn;

    public bool zoomedOut;

    public float thumbstickDirection;

    public float cameraX;

    public Joystick moveTouchPad;

    public Mateba6CameraControl()
    {
        speed = 4f;
        slowMoFactor = 1;
    }

    public virtual IEnumerator Start()
    {
        cameraTransform = (Transform)(GetComponent(typeof(Transform)));
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
        // Waits one frame, so the stick's GUI is hidden on the next frame rather than during
        // Start.
        yield return null;
        moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
    }

    public virtual void Update()
    {
        if (zoomedIn)
        {
            Vector3 direction = cameraTransform.TransformDirection(
                new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0)
            );

            Vector2 absStick = new Vector2(
                Mathf.Abs(moveTouchPad.position.x),
                Mathf.Abs(moveTouchPad.position.y)
            );
            // The larger axis sets the speed: a stick at (0.3, -0.8) gives 4 × 0.8 = 3.2 units per
            // second.
            direction *= speed * (absStick.x <= absStick.y ? absStick.y : absStick.x);

            direction *= Time.deltaTime;

            // The stored multiplier defaults to 1; a stored -1 would reverse the movement.
            transform.position = transform.position + direction * thumbstickDirection;

            // X is clamped first because the lower Y bound below depends on the clamped X.
            float clampedX = Mathf.Clamp(transform.position.x, -0.222f, 0.231f);
            Vector3 positionX = transform.position;
            positionX.x = clampedX;
            transform.position = positionX;

            // The floor rises with X, from 0.28 at x = -0.222 to about 0.431 at x = 0.231.
            float clampedY = Mathf.Clamp(
                transform.position.y,
                0.28f + (transform.position.x + 0.222f) / 3,
                0.488f
            );
            Vector3 positionY = transform.position;
            positionY.y = clampedY;
            transform.position = positionY;
        }
    }

    public virtual void SetZoom(bool i)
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

    public virtual void SetNavigate(bool canMove)
    {
        canNavigate = canMove;
    }

    public virtual void Main() { }
}
