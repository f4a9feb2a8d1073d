/*
 * Moves this object each frame from a touch joystick, but only while zoomed in or while the
 * silenced or knife flag is set, and keeps the result inside fixed bounds. Start caches the
 * transform, reads the stick direction setting and hides the joystick GUI. SetZoom switches
 * between the two movement modes and shows or hides that GUI to match.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class M1903CameraControl : MonoBehaviour
{
    public GameObject @object;
    public float speed;
    public bool silenced;
    public bool knifeActive;
    public bool canNavigate;
    public bool followingGrenade;
    public int slowMoFactor;
    public Transform cameraTransform;
    public bool zoomedIn;
    public bool zoomedOut;
    public float thumbstickDirection;
    public float cameraX;
    public Joystick moveTouchPad;

    /// <summary>
    /// These are defaults only; values serialized on the component in the scene replace them.
    /// </summary>
    public M1903CameraControl()
    {
        speed = 4f;
        slowMoFactor = 1;
    }

    public virtual IEnumerator Start()
    {
        cameraTransform = (Transform)GetComponent(typeof(Transform));
        // Defaults to 1; since Update multiplies the step by this value, a stored -1 inverts the
        // stick.
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
        // Yielding puts the hide call in the next frame, after every other component's Start has
        // run.
        yield return null;
        moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
    }

    public virtual void Update()
    {
        if (zoomedIn)
        {
            Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
            Vector2 absJoyPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            // Using the larger axis makes speed grow with deflection: at full x deflection (1, 0),
            // speed 4 and deltaTime 0.02, the step is 1 × 4 × 1 × 0.02 = 0.08 units.
            float largerAxis = absJoyPos.x <= absJoyPos.y ? absJoyPos.y : absJoyPos.x;
            direction *= speed * largerAxis;
            direction *= Time.deltaTime;
            transform.position = transform.position + direction * thumbstickDirection;
            if (silenced || knifeActive)
            {
                // Silenced or knife mode allows a wider right limit (0.35 instead of 0.231532).
                float clampedX = Mathf.Clamp(transform.position.x, -0.268468f, 0.35f);
                Vector3 position = transform.position;
                position.x = clampedX;
                transform.position = position;
                // Pinning y after the move cancels any vertical drift, so only x stays bounded. z
                // is never clamped.
                float pinnedY = 0.3999996f;
                Vector3 position2 = transform.position;
                position2.y = pinnedY;
                transform.position = position2;
            }
            else
            {
                float clampedX = Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f);
                Vector3 position3 = transform.position;
                position3.x = clampedX;
                transform.position = position3;
                float pinnedY = 0.3999996f;
                Vector3 position4 = transform.position;
                position4.y = pinnedY;
                transform.position = position4;
            }
        }
        else if (silenced || knifeActive)
        {
            Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
            Vector2 absJoyPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            float largerAxis = absJoyPos.x <= absJoyPos.y ? absJoyPos.y : absJoyPos.x;
            direction *= speed * largerAxis;
            direction *= Time.deltaTime;
            transform.position = transform.position + direction * thumbstickDirection;
            // While following a grenade, x has no bounds in this mode.
            if (!followingGrenade)
            {
                float clampedX = Mathf.Clamp(transform.position.x, -0.08f, 0.18f);
                Vector3 position5 = transform.position;
                position5.x = clampedX;
                transform.position = position5;
            }
            float pinnedY = 0.3999996f;
            Vector3 position6 = transform.position;
            position6.y = pinnedY;
            transform.position = position6;
        }
    }

    public virtual void SetZoom(bool i)
    {
        zoomedIn = i;
        if (zoomedIn)
        {
            // Zooming in shows the joystick GUI and zooming out hides it, so the GUI stays in step
            // with the flag.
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
}
