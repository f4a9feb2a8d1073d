/*
 * Moves the attached camera with a touch joystick while zoomed in, or while the silenced or knife
 * flags are set, and clamps it to a small region that depends on those flags and on tiltAmount.
 * Start caches the transform and the saved thumbstick direction, then hides the joystick GUI one
 * frame later. SetZoom switches zoom mode and flashes or hides that GUI to match. Update reads the
 * pad each frame and applies the move before clamping.
 */
using System;
using System.Collections;
using UnityScript.Lang;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class AZP57mmCameraControl : MonoBehaviour
{
    public GameObject @object;
    public float speed;
    public bool silenced;
    public bool knifeActive;
    public bool canNavigate;
    public float tiltAmount;
    public float tiltYMultiplier;
    public float tiltXMultiplierMax;
    public float offsetMultiplier;
    public int slowMoFactor;
    public Transform cameraTransform;
    public bool zoomedIn;
    public bool zoomedOut;
    public float thumbstickDirection;
    public float cameraX;
    public Joystick moveTouchPad;

    public AZP57mmCameraControl()
    {
        speed = 4;
        tiltYMultiplier = -0.0043f;
        tiltXMultiplierMax = 0.0024f;
        offsetMultiplier = 2.17f;
        slowMoFactor = 1;
    }

    public IEnumerator Start()
    {
        cameraTransform = (Transform)(this).GetComponent(typeof(Transform));
        // Defaults to 1 when no preference is saved; because the step is multiplied by this value,
        // a negative setting reverses movement.
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
        yield return null;

        moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
    }

    public void Update()
    {
        if (zoomedIn)
        {
            Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            Vector2 axes = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            // The pad-sized vector is scaled again by speed times its larger absolute axis, so for
            // a pad of (0.3, -0.8) the factor is 4 * 0.8 = 3.2 before the frame time is applied.
            direction *= this.speed * ((((double)axes.x) <= ((double)axes.y)) ? axes.y : axes.x);
            direction *= Time.deltaTime;
            transform.position = transform.position + direction * thumbstickDirection;
            if (silenced || knifeActive)
            {
                // With silenced or knife active, zoomed movement gets a fixed horizontal range,
                // and the height is then pinned so only sideways motion remains.
                float x = Mathf.Clamp(transform.position.x, -0.25f, 0.35f);
                Vector3 position = transform.position;
                position.x = x;
                transform.position = position;
                position = transform.position;
                position.y = 0.3999996f;
                transform.position = position;
            }
            else
            {
                // The right edge grows with tiltAmount; for example, tiltAmount 10 gives 0.214 +
                // 10 * 0.0024 = 0.238.
                float x = Mathf.Clamp(transform.position.x, -0.214f, 0.214f + tiltAmount * tiltXMultiplierMax);
                Vector3 position = transform.position;
                position.x = x;
                transform.position = position;
                if (transform.position.x < -0.25f)
                {
                    float y = Mathf.Clamp(transform.position.y, 0.35f, 0.46f);
                    Vector3 positionY = transform.position;
                    positionY.y = y;
                    transform.position = positionY;
                }
                else
                {
                    // Because tiltYMultiplier is negative, a positive tilt lowers the top edge as
                    // x moves right; for tiltAmount 10 and x 0 it is 0.46 - 0.043 * 0.2 * 2.17,
                    // about 0.441.
                    float y = Mathf.Clamp(transform.position.y, 0.35f, 0.46f + tiltAmount * tiltYMultiplier * (transform.position.x + 0.2f) * offsetMultiplier);
                    Vector3 positionY = transform.position;
                    positionY.y = y;
                    transform.position = positionY;
                }
            }
        }
        else if (silenced || knifeActive)
        {
            Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            Vector2 axes = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            direction *= this.speed * ((((double)axes.x) <= ((double)axes.y)) ? axes.y : axes.x);
            direction *= Time.deltaTime;
            transform.position = transform.position + direction * thumbstickDirection;
            // When not zoomed, the horizontal range is narrower than the zoomed one.
            float x = Mathf.Clamp(transform.position.x, -0.08f, 0.14f);
            Vector3 position = transform.position;
            position.x = x;
            transform.position = position;
            position = transform.position;
            position.y = 0.3999996f;
            transform.position = position;
        }
    }

    public void SetZoom(bool i)
    {
        zoomedIn = i;
        if (zoomedIn) moveTouchPad.StartCoroutine_Auto(moveTouchPad.FlashGUI());
        else moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
    }

    public void SetNavigate(bool canMove)
    {
        canNavigate = canMove;
    }

    public void Main()
    {
    }
}
