/*
 * Moves this object in the camera's screen plane, driven by a touch Joystick, but only while
 * zoomedIn is set, or while stockActive is set and zoomedOut is not. Start reads a movement
 * multiplier from PlayerPrefs and then hides the joystick GUI. SetZoom switches zoom mode and
 * flashes or hides that GUI to match. After each move, Update clamps x to a range chosen by
 * stockActive. When zoomed in, it clamps y between a floor that rises with the distance of x from
 * zero and a ceiling of 0.55; otherwise it pins y to one height.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class MP5Mark2CameraControl : MonoBehaviour
{
    public GameObject @object;
    public float speed;
    public bool silenced;
    public bool knifeActive;
    public bool stockActive;
    public bool canNavigate;
    public int slowMoFactor;
    public Transform cameraTransform;
    public bool zoomedIn;
    public bool zoomedOut;
    public float thumbstickDirection;
    public float cameraX;
    public Joystick moveTouchPad;

    public MP5Mark2CameraControl()
    {
        speed = 4;
        slowMoFactor = 1;
    }

    public virtual IEnumerator Start()
    {
        cameraTransform = (Transform)GetComponent(typeof(Transform));
        // GetFloat returns 0 when the key was never saved, and a 0 multiplier would cancel every
        // move, so 0 is replaced with 1.
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
        if (thumbstickDirection == 0f)
            thumbstickDirection = 1f;
        // Waits one frame, so the joystick GUI is hidden on the frame after Start rather than
        // during it.
        yield return null;
        moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
    }

    public virtual void Update()
    {
        if (zoomedIn)
        {
            // Treats the stick's x and y as camera-local right and up and converts them to a world
            // direction, so the object slides across the view.
            Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            var absStick = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            // The factor is the larger of the two absolute stick axes, and the vector is not
            // normalized. For stick (0.8, -0.3) with speed 4, the vector is scaled by 4 × 0.8 =
            // 3.2, and by deltaTime below.
            direction *= speed * (!(absStick.x <= absStick.y) ? absStick.x : absStick.y);
            direction *= Time.deltaTime;
            transform.position = transform.position + direction * thumbstickDirection;
            if (stockActive)
            {
                float clampedX = Mathf.Clamp(transform.position.x, -0.65f, 0.35f);
                Vector3 positionX = transform.position;
                positionX.x = clampedX;
                transform.position = positionX;
                // Left of x = 0 the y floor rises 0.25 per unit of x; right of it, 0.75 per unit.
                // For x = -0.4 the floor is 0.34; for x = 0.2 it is 0.39.
                if (!(transform.position.x >= 0))
                {
                    float clampedY = Mathf.Clamp(transform.position.y, 0.24f + Mathf.Abs(transform.position.x) * 0.25f, 0.55f);
                    Vector3 positionY = transform.position;
                    positionY.y = clampedY;
                    transform.position = positionY;
                }
                else
                {
                    float clampedY = Mathf.Clamp(transform.position.y, 0.24f + Mathf.Abs(transform.position.x) * 0.75f, 0.55f);
                    Vector3 positionY = transform.position;
                    positionY.y = clampedY;
                    transform.position = positionY;
                }
            }
            else
            {
                // Without the stock, x gets a narrower 0.5-wide range; the y rules match the stock
                // case.
                float clampedX = Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f);
                Vector3 positionX = transform.position;
                positionX.x = clampedX;
                transform.position = positionX;
                if (!(transform.position.x >= 0))
                {
                    float clampedY = Mathf.Clamp(transform.position.y, 0.24f + Mathf.Abs(transform.position.x) * 0.25f, 0.55f);
                    Vector3 positionY = transform.position;
                    positionY.y = clampedY;
                    transform.position = positionY;
                }
                else
                {
                    float clampedY = Mathf.Clamp(transform.position.y, 0.24f + Mathf.Abs(transform.position.x) * 0.75f, 0.55f);
                    Vector3 positionY = transform.position;
                    positionY.y = clampedY;
                    transform.position = positionY;
                }
            }
        }
        else if (stockActive && !zoomedOut)
        {
            Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            var absStick = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            direction *= speed * (!(absStick.x <= absStick.y) ? absStick.x : absStick.y);
            direction *= Time.deltaTime;
            transform.position = transform.position + direction * thumbstickDirection;
            float clampedX = Mathf.Clamp(transform.position.x, -0.45f, 0.018f);
            Vector3 positionX = transform.position;
            positionX.x = clampedX;
            transform.position = positionX;
            float fixedY = 0.3999996f;
            Vector3 positionY = transform.position;
            positionY.y = fixedY;
            transform.position = positionY;
        }
    }

    public virtual void SetZoom(bool i)
    {
        zoomedIn = i;
        if (zoomedIn)
            moveTouchPad.StartCoroutine_Auto(moveTouchPad.FlashGUI());
        else
            moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
    }

    public virtual void SetNavigate(bool canMove)
    {
        canNavigate = canMove;
    }

    public virtual void Main()
    {
    }
}
