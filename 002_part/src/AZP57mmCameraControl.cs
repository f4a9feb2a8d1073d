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
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
        // Waiting one frame lets other Start methods run before the overlay is hidden.
        yield return null;

        moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
    }

    public void Update()
    {
        if (zoomedIn)
        {
            Vector3 motion2 = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            Vector2 absJoyPos2 = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            // Speed scales with the larger axis of the stick, so a diagonal push moves as fast as
            // a full push along one axis.
            motion2 *= this.speed * ((((double)absJoyPos2.x) <= ((double)absJoyPos2.y)) ? absJoyPos2.y : absJoyPos2.x);
            // Multiplying by deltaTime keeps movement per second the same at any frame rate.
            motion2 *= Time.deltaTime;
            transform.position = transform.position + motion2 * thumbstickDirection;
            if (silenced || knifeActive)
            {
                // In silenced or knife mode, x has its own range and y is pinned rather than
                // clamped.
                float float1 = Mathf.Clamp(transform.position.x, -0.25f, 0.35f);
                Vector3 vector1 = transform.position;
                vector1.x = float1;
                transform.position = vector1;
                Vector3 vector2 = transform.position;
                vector2.y = 0.3999996f;
                transform.position = vector2;
            }
            else
            {
                // Right limit widens with tilt. Example: tiltAmount 10 gives 0.214 + 0.024 =
                // 0.238.
                float float2 = Mathf.Clamp(transform.position.x, -0.214f, 0.214f + tiltAmount * tiltXMultiplierMax);
                Vector3 vector3 = transform.position;
                vector3.x = float2;
                transform.position = vector3;
                // After the clamp above, x is at least -0.214, so this branch runs only if the
                // first clamp's limits change.
                if (transform.position.x < -0.25f)
                {
                    float float2_2 = Mathf.Clamp(transform.position.y, 0.35f, 0.46f);
                    Vector3 vector4 = transform.position;
                    vector4.y = float2_2;
                    transform.position = vector4;
                }
                else
                {
                    // Upper y limit narrows as tilt and x grow, scaled by the negative
                    // tiltYMultiplier. Example: tiltAmount 10, x 0.0 gives 0.46 + 10 * -0.0043 *
                    // 0.2 * 2.17 ≈ 0.441. If this drops below 0.35, Mathf.Clamp returns the upper
                    // bound.
                    float float2_3 = Mathf.Clamp(transform.position.y, 0.35f, 0.46f + tiltAmount * tiltYMultiplier * (transform.position.x + 0.2f) * offsetMultiplier);
                    Vector3 vector5 = transform.position;
                    vector5.y = float2_3;
                    transform.position = vector5;
                }
            }
        }
        else if (silenced || knifeActive)
        {
            Vector3 motion = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            Vector2 absJoyPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            motion *= this.speed * ((((double)absJoyPos.x) <= ((double)absJoyPos.y)) ? absJoyPos.y : absJoyPos.x);
            motion *= Time.deltaTime;
            transform.position = transform.position + motion * thumbstickDirection;
            // When not zoomed, only silenced or knife mode moves the camera, within a narrower x
            // range. Otherwise Update leaves it still.
            float float3 = Mathf.Clamp(transform.position.x, -0.08f, 0.14f);
            Vector3 vector6 = transform.position;
            vector6.x = float3;
            transform.position = vector6;
            Vector3 vector7 = transform.position;
            vector7.y = 0.3999996f;
            transform.position = vector7;
        }
    }

    /// <summary>
    /// Shows the stick overlay when zooming in and hides it when zooming out.
    /// </summary>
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
