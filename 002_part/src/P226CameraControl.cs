/*
 * Moves this object in its local plane from a touch joystick's position, scaled by speed, frame
 * time and a saved sign. Start hides the pad and loads the sign, and SetZoom turns zoom on or off
 * while showing or hiding the pad. Each frame Update moves the object only when zoomed in, or when
 * silenced and not zoomed out, then clamps the position to fixed bounds that depend on the
 * silenced flag.
 */
using System;
using UnityEngine;

/// <summary>
/// Handles camera control for the P226 pistol view, including zoom in/out and movement.
/// </summary>
[System.Serializable]
public class P226CameraControl : MonoBehaviour
{
    // Public fields
    public GameObject @object;
    public float speed = 4.0f;
    public bool silenced;
    public bool canNavigate;
    public int slowMoFactor = 1;
    public Transform cameraTransform;
    public bool zoomedIn;
    public bool zoomedOut;
    public float thumbstickDirection;
    public float cameraX;
    public Joystick moveTouchPad;

    // Start is called before the first frame update
    public virtual void Start()
    {
        cameraTransform = GetComponent(typeof(Transform)) as Transform;
        moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
        // PlayerPrefs.GetFloat returns 0 for a missing key, so an unset preference falls back to
        // 1, meaning the input is not inverted.
        if (thumbstickDirection == 0f) thumbstickDirection = 1f;
    }

    // Update is called once per frame
    public virtual void Update()
    {
        if (zoomedIn)
        {
            Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            Vector2 absPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            // Speed is scaled by the larger absolute axis. For example, a pad at (0.3, -0.6) gives
            // speed * 0.6.
            direction *= speed * (absPos.x > absPos.y ? absPos.x : absPos.y);
            direction *= Time.deltaTime;
            transform.position = transform.position + direction * thumbstickDirection;

            if (silenced)
            {
                transform.position = new Vector3(Mathf.Clamp(transform.position.x, -0.268468f, 0.65f), transform.position.y, transform.position.z);
                // Left of this x, y has a sloped lower bound; right of it, y is pinned to 0.55. At
                // x = 0.3303 the slope gives 0.15 + 0.5993 / 1.5 ≈ 0.5495, so the two cases meet
                // almost without a jump.
                if (transform.position.x < 0.3303f)
                {
                    transform.position = new Vector3(transform.position.x, Mathf.Clamp(transform.position.y, 0.15f + (transform.position.x + 0.269f) / 1.5f, 0.55f), transform.position.z);
                }
                else
                {
                    transform.position = new Vector3(transform.position.x, 0.55f, transform.position.z);
                }
            }
            else
            {
                transform.position = new Vector3(Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f), transform.position.y, transform.position.z);
                // The floor rises with x. At x = 0.231532 it is about 0.15 + 0.5005 / 1.5 ≈ 0.484.
                transform.position = new Vector3(transform.position.x, Mathf.Clamp(transform.position.y, 0.15f + (transform.position.x + 0.269f) / 1.5f, 0.55f), transform.position.z);
            }
        }
        else if (silenced && !zoomedOut)
        {
            Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            Vector2 absPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            direction *= speed * (absPos.x > absPos.y ? absPos.x : absPos.y);
            direction *= Time.deltaTime;
            transform.position = transform.position + direction * thumbstickDirection;

            // When not zoomed, x is kept in a narrower range and y is fixed, so movement runs
            // along a single horizontal line.
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, -0.018f, 0.45f), transform.position.y, transform.position.z);
            float cam = 0.3999996f;
            transform.position = new Vector3(transform.position.x, cam, transform.position.z);
        }
    }

    // Sets zoom state and triggers appropriate GUI visibility coroutine
    public virtual void SetZoom(bool i)
    {
        zoomedIn = i;
        // The pad is flashed only while zoomed in and hidden otherwise, which matches the hidden
        // state set in Start.
        if (zoomedIn)
            moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
        else
            moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
    }

    // Sets navigation permission
    public virtual void SetNavigate(bool canMove)
    {
        this.canNavigate = canMove;
    }

    // Main routine (no-op)
    public virtual void Main()
    {
    }
}
