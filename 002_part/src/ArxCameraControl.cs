/*
 * Pans a camera from a touch joystick every frame and keeps it inside a small box that depends on
 * the zoom state and the silenced and knife flags. Start caches the transform and reads the stored
 * thumbstick sign, then hides the joystick GUI. SetZoom switches the zoom flag and shows or hides
 * that GUI. Update moves the camera by the joystick position, then clamps it.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ArxCameraControl : MonoBehaviour
{
    public ArxCameraControl()
    {
        speed = 4f;
        slowMoFactor = 1;
    }

    /// <summary>
    /// Runs as a coroutine, so the GUI is hidden one frame after the transform and the preference
    /// are read.
    /// </summary>
    public virtual IEnumerator Start()
    {
        cameraTransform = (Transform)GetComponent(typeof(Transform));
        // Defaults to 1 when no preference is stored. A negative value reverses every pan in
        // Update.
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
        yield return null;
        moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
    }

    public virtual void Update()
    {
        Vector3 direction;
        Vector2 result;
        Vector3 position;
        float clampedX;
        float clampedY;
        if (zoomedIn)
        {
            direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
            result = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            // Scales by the larger joystick axis, so speed grows faster than deflection. With
            // speed 4 and the joystick at (0.3, -0.6), the local vector of length about 0.67 is
            // multiplied by 2.4, giving about 1.61 units per second before deltaTime.
            direction *= speed * ((result.x <= result.y) ? result.y : result.x);
            direction *= Time.deltaTime;
            transform.position = transform.position + direction * thumbstickDirection;
            // With either flag set, the height is pinned to a fixed value and only the horizontal
            // position is clamped.
            if (silenced || knifeActive)
            {
                clampedX = Mathf.Clamp(transform.position.x, -0.268468f, 0.35f);
                position = transform.position;
                position.x = clampedX;
                transform.position = position;
                clampedY = 0.3999996f;
                position = transform.position;
                position.y = clampedY;
                transform.position = position;
            }
            else
            {
                clampedX = Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f);
                position = transform.position;
                position.x = clampedX;
                transform.position = position;
                clampedY = Mathf.Clamp(transform.position.y, 0.38f, 0.44f);
                position = transform.position;
                position.y = clampedY;
                transform.position = position;
            }
        }
        else
        {
            // When not zoomed, the camera moves only while silenced or the knife is active.
            // Otherwise it stays where it is.
            if (!silenced && !knifeActive)
            {
                return;
            }
            direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
            result = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            direction *= speed * ((result.x <= result.y) ? result.y : result.x);
            direction *= Time.deltaTime;
            transform.position = transform.position + direction * thumbstickDirection;
            // The unzoomed horizontal range is narrower than either zoomed range.
            clampedX = Mathf.Clamp(transform.position.x, -0.08f, 0.14f);
            position = transform.position;
            position.x = clampedX;
            transform.position = position;
            clampedY = 0.3999996f;
            position = transform.position;
            position.y = clampedY;
            transform.position = position;
        }
    }

    public virtual void SetZoom(bool i)
    {
        zoomedIn = i;
        // Zooming in flashes the joystick GUI, and zooming out hides it again as Start does.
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

    public GameObject @object;
    public float speed;
    public bool silenced;
    public bool knifeActive;
    public bool canNavigate;
    public int slowMoFactor;
    public Transform cameraTransform;
    public bool zoomedIn;
    public bool zoomedOut;
    public float thumbstickDirection;
    public float cameraX;
    public Joystick moveTouchPad;
}
