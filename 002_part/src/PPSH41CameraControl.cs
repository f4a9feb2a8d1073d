using System;
using UnityEngine;

[Serializable]
public class PPSH41CameraControl : MonoBehaviour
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
    public Joystick moveTouchPad;
    public PPSH41CameraControl()
    {
        speed = 4f;
        slowMoFactor = 1;
    }

    public virtual void Start()
    {
        cameraTransform = (Transform)GetComponent(typeof(Transform));
        moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
    }

    public virtual void Update()
    {
        if (zoomedIn)
        {
            Vector3 vector = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
            Vector2 vector2 = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            // Scales by the larger stick axis, so a full push along either axis gives full speed;
            // e.g. stick (0.3, 0.8) with speed 4 gives 3.2 units per second along the transformed
            // direction.
            vector *= speed * (vector2.x <= vector2.y ? vector2.y : vector2.x);
            // Per-frame step, so movement speed is frame-rate independent.
            vector *= Time.deltaTime;
            transform.position += vector * thumbstickDirection;
            if (silenced || knifeActive)
            {
                // Silenced or knife use allows a wider right limit (0.35) than the default
                // 0.231532 while zoomed in.
                float x = Mathf.Clamp(transform.position.x, -0.268468f, 0.35f);
                Vector3 vector3 = transform.position;
                vector3.x = x;
                transform.position = vector3;
                // Height is forced every frame, so any vertical stick input only ever shifts x
                // before being discarded.
                Vector3 vector5 = transform.position;
                vector5.y = 0.3999996f;
                transform.position = vector5;
            }
            else
            {
                float x2 = Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f);
                Vector3 vector7 = transform.position;
                vector7.x = x2;
                transform.position = vector7;
                Vector3 vector9 = transform.position;
                vector9.y = 0.3999996f;
                transform.position = vector9;
            }
        }
        else if (silenced || knifeActive)
        {
            Vector3 vector11 = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
            Vector2 vector12 = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            vector11 *= speed * (vector12.x <= vector12.y ? vector12.y : vector12.x);
            vector11 *= Time.deltaTime;
            transform.position += vector11 * thumbstickDirection;
            float x3 = Mathf.Clamp(transform.position.x, -0.08f, 0.14f);
            Vector3 vector13 = transform.position;
            vector13.x = x3;
            transform.position = vector13;
            Vector3 vector15 = transform.position;
            vector15.y = 0.3999996f;
            transform.position = vector15;
        }
    }

    /// <summary>
    /// The thumbstick is shown only while zoomed in and hidden otherwise.
    /// </summary>
    public virtual void SetZoom(bool i)
    {
        zoomedIn = i;
        if (zoomedIn)
        {
            moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
        }
        else
        {
            moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
        }
    }

    /// <summary>
    /// The stored flag is never read by Update here.
    /// </summary>
    public virtual void SetNavigate(bool canMove)
    {
        canNavigate = canMove;
    }
}
