/*
 * Moves this object inside a bounded box each frame, pushing it along camera-relative directions
 * taken from the touch joystick's position. The zoom flag picks the mode: zoomed in moves more
 * slowly and clamps both X and Y, while zoomed out moves five times faster and pins Y at 0.4.
 * SetZoom switches the mode and flashes or hides the joystick GUI. In both modes, grenadeOffset
 * widens the upper X bound.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class M79CameraControl : MonoBehaviour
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

    public float thumbstickDirection;

    public float cameraX;

    public float flameOffset;

    public float grenadeOffset;

    public Joystick moveTouchPad;

    public M79CameraControl()
    {
        speed = 4.0f;
        slowMoFactor = 1;
    }

    public virtual void Start()
    {
        cameraTransform = (Transform)GetComponent(typeof(Transform));
        moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
        // Defaults to 1 when nothing is saved. Every move is multiplied by this value, so a
        // negative saved value reverses the stick.
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
    }

    public virtual void Update()
    {
        if (zoomedIn)
        {
            Vector3 motion = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
            Vector2 movement = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            // Scales the move by the larger absolute stick axis. For example, a stick position of
            // (0.3, -0.8) multiplies the transformed (0.3, -0.8, 0) vector by 4 × 0.8 = 3.2.
            motion *= speed * ((movement.x <= movement.y) ? movement.y : movement.x);
            motion *= Time.deltaTime;
            transform.position = transform.position + (motion * thumbstickDirection);
            // Transform.position returns a copy, so each clamped axis is written into a local
            // vector and assigned back.
            float clampedX = Mathf.Clamp(transform.position.x, -0.251f, 0.4f + grenadeOffset);
            Vector3 position = transform.position;
            position.x = clampedX;
            transform.position = position;
            float clampedY = Mathf.Clamp(transform.position.y, 0.37f, 0.5f);
            position = transform.position;
            position.y = clampedY;
            transform.position = position;
        }
        else
        {
            Vector3 motion = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
            Vector2 movement = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            motion *= speed * ((movement.x <= movement.y) ? movement.y : movement.x);
            // The extra factor of 5 makes zoomed-out panning five times faster per frame.
            motion *= Time.deltaTime * 5;
            transform.position = transform.position + (motion * thumbstickDirection);
            float clampedX = Mathf.Clamp(transform.position.x, -0.04f, 0.25f + grenadeOffset);
            Vector3 position = transform.position;
            position.x = clampedX;
            transform.position = position;
            float fixedY = 0.4f;
            position = transform.position;
            position.y = fixedY;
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

    /// <summary>
    /// Lowers flameOffset by 0.05 about every 0.016 seconds. Each value is stored before it is
    /// decremented, so flameOffset keeps the last positive step: starting at 0.12, it ends at 0.02,
    /// not at zero.
    /// </summary>
    public virtual IEnumerator DecreaseFlameOffset()
    {
        float offset = flameOffset;
        while (offset > 0)
        {
            Debug.Log("flameOffset is " + flameOffset);
            flameOffset = offset;
            yield return new WaitForSeconds(0.016f);
            offset -= 0.05f;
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
