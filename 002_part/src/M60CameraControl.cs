/*
 * Moves this object within small fixed bounds from a touch joystick each frame, with the allowed
 * region set by the zoom state and by the silenced or knife flags. Start caches the transform,
 * hides the joystick GUI and loads a stored direction multiplier. SetZoom switches zoom and shows
 * or hides that GUI. Update moves nothing unless zoomed in, silenced or knife active.
 */
using System;
using UnityEngine;

[Serializable]
public class M60CameraControl : MonoBehaviour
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
    /// <summary>
    /// Multiplies every movement step; loaded from PlayerPrefs with a default of 1, so a negative
    /// stored value reverses the movement.
    /// </summary>
    public float thumbstickDirection;
    public float cameraX;
    public Joystick moveTouchPad;

    public M60CameraControl()
    {
        speed = 4;
        slowMoFactor = 1;
    }

    public virtual void Start()
    {
        cameraTransform = GetComponent(typeof(Transform)) as Transform;
        moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
    }

    public virtual void Update()
    {
        if (zoomedIn)
        {
            // Joystick x and y are mapped from this transform's local axes into world space before
            // scaling.
            var directionVector = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            var movementScale = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            // The vector is scaled by speed times the larger absolute axis: at joystick (0.3,
            // -0.8) and speed 4, it is multiplied by 3.2.
            directionVector *= speed * (movementScale.x > movementScale.y ? movementScale.x : movementScale.y);
            // Converts the per-second step into a per-frame step.
            directionVector *= Time.deltaTime;
            transform.position = transform.position + directionVector * thumbstickDirection;
            if (silenced || knifeActive)
            {
                // Silenced or knife while zoomed allows a wider x range but pins y to its upper
                // limit.
                transform.position = new Vector3(Mathf.Clamp(transform.position.x, -0.268468f, 0.35f), transform.position.y,
                    transform.position.z);
                transform.position = new Vector3(transform.position.x, 0.3999996f, transform.position.z);
            }
            else
            {
                transform.position = new Vector3(Mathf.Clamp(transform.position.x, -0.24f, 0.231532f), transform.position.y,
                    transform.position.z);
                transform.position = new Vector3(transform.position.x,
                    Mathf.Clamp(transform.position.y, 0.345f, 0.3999996f), transform.position.z);
            }
        }
        else if (silenced || knifeActive)
        {
            // Unzoomed silenced or knife mode uses the same movement but a narrower x range, with
            // y pinned.
            var directionVector = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            var movementScale = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            directionVector *= speed * (movementScale.x > movementScale.y ? movementScale.x : movementScale.y);
            directionVector *= Time.deltaTime;
            transform.position = transform.position + directionVector * thumbstickDirection;
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, -0.08f, 0.14f), transform.position.y,
                transform.position.z);
            transform.position = new Vector3(transform.position.x, 0.3999996f, transform.position.z);
        }
    }

    public virtual void SetZoom(bool i)
    {
        zoomedIn = i;
        if (zoomedIn)
            moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
        else
            moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
    }

    public virtual void SetNavigate(bool canMove)
    {
        // Only stores the flag; Update does not read it.
        canNavigate = canMove;
    }
}
