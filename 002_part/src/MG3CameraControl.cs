/*
 * Moves this object in response to a touch joystick each frame and clamps the result to fixed
 * position ranges. Start reads a stored direction multiplier and hides the pad's GUI, and SetZoom
 * sets the zoom flag and shows or hides that GUI. Update picks one of three clamp rules from the
 * zoom flag and the silenced and knife flags. When zoom and both flags are all off, the position
 * is left unchanged.
 */
using System;
using Boo.Lang;
using UnityEngine;
using System.Collections;



[System.Serializable]
public class MG3CameraControl : MonoBehaviour
{
    public GameObject @object;

    public float speed = 4;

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

    public virtual IEnumerator Start()
    {
        cameraTransform = (Transform) GetComponent(typeof(Transform));
        // Falls back to 1 when nothing is stored. Update multiplies every move by this value, so a
        // stored -1 would reverse the motion.
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
        // The pad's GUI is hidden only after one frame has passed.
        yield return null;
        moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
    }

    public virtual void Update()
    {
        if (zoomedIn)
        {
            // The pad's x and y are turned from camera-local into a world direction before
            // scaling.
            Vector3 temp = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            Vector2 moveVector = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            // The move is scaled by speed times the larger absolute pad axis. For example, pad
            // (0.3, -0.6) with speed 4 gives 2.4, and the next line's Time.deltaTime makes the
            // move frame-rate independent.
            temp *= speed*(moveVector.x > moveVector.y ? moveVector.x : moveVector.y);
            temp *= Time.deltaTime;
            transform.position += (temp) * thumbstickDirection;
            if (silenced || knifeActive)
            {
                float clampX;
                clampX = Mathf.Clamp(transform.position.x, -.268468F, .35F);
                Vector3 tempTranslate15 = transform.position;
                tempTranslate15.x = clampX;
                transform.position = tempTranslate15;
                float clampY;
                // With silenced or knife active, y is set to one fixed value rather than clamped
                // to a range.
                clampY = .3999996F;
                Vector3 tempTranslate16 = transform.position;
                tempTranslate16.y = clampY;
                transform.position = tempTranslate16;
            }
            else
            {
                float clampX;
                clampX = Mathf.Clamp(transform.position.x, -.24F, .231532F);
                Vector3 tempTranslate19 = transform.position;
                tempTranslate19.x = clampX;
                transform.position = tempTranslate19;
                float clampY;
                // Without silenced or knife, y may move freely within [.38, .44].
                clampY = Mathf.Clamp(transform.position.y, .38F, .44F);
                Vector3 tempTranslate20 = transform.position;
                tempTranslate20.y = clampY;
                transform.position = tempTranslate20;
            }
        }
        else
        {
            // When not zoomed, the object moves only while silenced or knife is active, and x is
            // held to a narrower range than when zoomed.
            if (silenced || knifeActive)
            {
                Vector3 temp = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y,
                    0));
                Vector2 moveVector = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
                temp *= speed*(moveVector.x > moveVector.y ? moveVector.x : moveVector.y);
                temp *= Time.deltaTime;
                transform.position += (temp) * thumbstickDirection;
                float clampX;
                clampX = Mathf.Clamp(transform.position.x, -.08F, .14F);
                Vector3 tempTranslate23 = transform.position;
                tempTranslate23.x = clampX;
                transform.position = tempTranslate23;
                float clampY;
                clampY = .3999996F;
                Vector3 tempTranslate24 = transform.position;
                tempTranslate24.y = clampY;
                transform.position = tempTranslate24;
            }
        }
    }

    public virtual void SetZoom(bool i)
    {
        zoomedIn = i;
        // Zooming in flashes the pad's GUI, and zooming out hides it again.
        if (zoomedIn) moveTouchPad.StartCoroutine_Auto(moveTouchPad.FlashGUI());
        else moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
    }

    public virtual void SetNavigate(bool canMove) => canNavigate = canMove;

    public virtual void Main()
    {
    }
}
