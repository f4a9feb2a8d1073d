/*
 * While zoomed in and not in sights view, each frame moves this object along its local x and y
 * axes by the touch pad position, scaled by speed, the larger absolute pad axis, frame time and a
 * stored multiplier, then clamps x and y to a fixed box. SetZoom toggles this panning and flashes
 * or hides the pad.
 */
using System;
using UnityEngine;

[Serializable]
public class Arwen37CameraControl : MonoBehaviour
{
    public GameObject @object;
    public float speed = 4.0f;
    public bool silenced;
    public bool canNavigate;

    public int slowMoFactor = 1;
    public Transform cameraTransform;
    public bool zoomedIn;
    public bool zoomedOut;
    public bool sightsViewActive;
    public float thumbstickDirection;
    public float cameraX;
    public Joystick moveTouchPad;

    public virtual void Start()
    {
        cameraTransform = (Transform) GetComponent(typeof(Transform));

        moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());

        // A missing preference gives 1; a stored negative value reverses the panning.
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
    }

    public virtual void Update()
    {
        if (zoomedIn && !sightsViewActive)
        {
            Vector3 direction =
                cameraTransform.TransformDirection (
                    new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0)
                );

            var axis = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            // The larger absolute axis is kept, e.g. pad (0.3, -0.8) gives 0.8, so the step grows
            // with how far the pad is pushed.
            var touchPosition = axis.x <= axis.y ? axis.y : axis.x;

            direction *= speed * touchPosition * Time.deltaTime;

            transform.position += direction * thumbstickDirection;

            Vector3 clampedX = transform.position;
            // X and y are clamped separately after moving, e.g. x 0.5 becomes 0.231 and y 0.1
            // becomes 0.33.
            clampedX.x = Mathf.Clamp(transform.position.x, -0.222f, 0.231f);
            transform.position = clampedX;

            Vector3 clampedY = transform.position;
            clampedY.y = Mathf.Clamp(transform.position.y, 0.33f, 0.488f);
            transform.position = clampedY;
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
        canNavigate = canMove;
    }
}
