/*
 * Moves this object each frame from a touch joystick, along the axes of its own transform, then
 * clamps x to a range and pins y. Which range applies depends on whether it is zoomed in and
 * whether silenced or knifeActive is set. When neither zoomed in nor silenced/knifeActive, Update
 * leaves the position alone. SetZoom switches the zoom mode and starts the joystick's show or hide
 * coroutine.
 */
using System;
using UnityEngine;

[Serializable]
public class M200CameraControl : MonoBehaviour
{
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

    public virtual void Start()
    {
        cameraTransform = (Transform)GetComponent(typeof(Transform));
        moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
        // Defaults to 1; this value multiplies each frame's displacement, so a negative stored
        // value reverses movement.
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
    }

    public virtual void Update()
    {
        Vector3 direction;
        if (zoomedIn)
        {
            direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            var up = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            // The speed factor is the larger stick axis. With speed 4 and a stick of (0.3, -0.6),
            // the factor is 2.4, giving (0.72, -1.44) per second before the rotation is applied.
            direction *= speed * (up.x <= up.y ? up.y : up.x);
            // Scaling by frame time makes the result a per-second rate, independent of frame rate.
            direction *= Time.deltaTime;
            transform.position = transform.position + (direction * thumbstickDirection);
            // When zoomed in, silenced or knifeActive allows x up to 0.35 instead of 0.231532.
            if (silenced || knifeActive)
            {
                var clampedPosition = transform.position;
                var clampedX = Mathf.Clamp(transform.position.x, -0.268468f, 0.35f);
                clampedPosition.x = clampedX;
                transform.position = clampedPosition;
                // y is overwritten every frame, so only the x and z parts of the movement persist.
                var fixedY = 0.3999996f;
                var heightPosition = transform.position;
                heightPosition.y = fixedY;
                transform.position = heightPosition;
            }
            else
            {
                var clampedPosition = transform.position;
                var clampedX = Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f);
                clampedPosition.x = clampedX;
                transform.position = clampedPosition;
                var fixedY = 0.3999996f;
                var heightPosition = transform.position;
                heightPosition.y = fixedY;
                transform.position = heightPosition;
            }
        }
        else if (silenced || knifeActive)
        {
            direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            var up2 = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            direction *= speed * (up2.x <= up2.y ? up2.y : up2.x);
            direction *= Time.deltaTime;
            transform.position = transform.position + (direction * thumbstickDirection);
            var clampedPosition = transform.position;
            // When not zoomed in, the x range is much narrower.
            var clampedX = Mathf.Clamp(transform.position.x, -0.08f, 0.14f);
            clampedPosition.x = clampedX;
            transform.position = clampedPosition;
            var fixedY = 0.3999996f;
            var heightPosition = transform.position;
            heightPosition.y = fixedY;
            transform.position = heightPosition;
        }
    }

    public virtual void SetZoom(bool i)
    {
        zoomedIn = i;
        // Flashes the joystick GUI when zooming in and hides it when zooming out.
        if (zoomedIn)
            moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
        else
            moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
    }

    public virtual void SetNavigate(bool canMove)
    {
        canNavigate = canMove;
    }

    public virtual void Main()
    {
    }
}
