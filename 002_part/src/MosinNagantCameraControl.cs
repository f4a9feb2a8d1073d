/*
 * Pans the object this component is on from touch-joystick input, but only in a zoomed-in mode or
 * a silenced/knife mode. In both modes it keeps the height fixed and the horizontal position
 * within limits. Start caches the transform, reads a direction multiplier from PlayerPrefs and
 * hides the joystick GUI one frame later; SetZoom switches modes and shows or hides that GUI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MosinNagantCameraControl : MonoBehaviour
{
    public GameObject @object;
    public float speed = 4f;
    public bool silenced;
    public bool knifeActive;
    public bool canNavigate;
    public bool followingGrenade;
    public int slowMoFactor = 1;
    public Transform cameraTransform;
    public bool zoomedIn;
    public bool zoomedOut;
    public float thumbstickDirection;
    public float cameraX;
    public Joystick moveTouchPad;

    public IEnumerator Start()
    {
        cameraTransform = (Transform) GetComponent(typeof(Transform));
        // Falls back to 1 when nothing is saved; since every per-frame step is multiplied by it, a
        // negative value reverses panning.
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
        // Resumes on the next frame, so hiding the GUI happens after the first frame.
        yield return null;
        moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
    }
    public void Update()
    {
        if (zoomedIn)
        {
            Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
            Vector2 absJoyPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            // The offset is scaled by the larger absolute stick axis: stick (0.3, -0.8) with speed
            // 4 scales the vector by 3.2.
            direction *= (speed * ((absJoyPos.x <= absJoyPos.y) ? absJoyPos.y : absJoyPos.x));
            direction *= Time.deltaTime;
            transform.position = transform.position + direction * thumbstickDirection;
            if (silenced || knifeActive)
            {
                // While zoomed, the silenced/knife modes allow x up to 0.35 instead of 0.231532; y
                // is pinned in every branch.
                transform.position = WithX(transform.position, Mathf.Clamp(transform.position.x, -0.268468f, 0.35f));
                transform.position = WithY(transform.position, 0.3999996f);
            }
            else
            {
                transform.position = WithX(transform.position, Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f));
                transform.position = WithY(transform.position, 0.3999996f);
            }
        }
        else if (silenced || knifeActive)
        {
            Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
            Vector2 absJoyPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            direction *= (speed * ((absJoyPos.x <= absJoyPos.y) ? absJoyPos.y : absJoyPos.x));
            direction *= Time.deltaTime;
            transform.position = transform.position + direction * thumbstickDirection;
            // Following a grenade lifts the x limit but not the fixed height.
            if (!followingGrenade) transform.position = WithX(transform.position, Mathf.Clamp(transform.position.x, -0.08f, 0.18f));

            transform.position = WithY(transform.position, 0.3999996f);
        }
    }
    /// <summary>
    /// Vector3 is a struct, so this copies, edits and returns it for reassignment to
    /// transform.position.
    /// </summary>
    private static Vector3 WithX(Vector3 position, float x)
    {
        position.x = x;
        return position;
    }
    private static Vector3 WithY(Vector3 position, float y)
    {
        position.y = y;
        return position;
    }
    public void SetZoom(bool i)
    {
        zoomedIn = i;
        if (zoomedIn) moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
        else moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
    }
    public void SetNavigate(bool canMove) => canNavigate = canMove;
    public void Main() { }
}
