/*
 * Moves this object's transform from a touch joystick every frame unless touchPadHold is set,
 * clamping the result to a box that depends on the zoom and silenced flags. Start reads the stored
 * thumbstick direction and hides the joystick GUI; SetZoom switches zoomedIn and starts the
 * matching show or hide coroutine on the same joystick.
 */
using System;
using UnityEngine;

[Serializable]
public class P90CameraControl : MonoBehaviour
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
    public bool touchPadHold;
    public P90CameraControl()
    {
        speed = 4f;
        slowMoFactor = 1;
    }

    public virtual void Start()
    {
        cameraTransform = GetComponent<Transform>();
        moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
        // PlayerPrefs.GetFloat returns 0 for a missing key, so 0 is treated as unset and becomes
        // 1; a stored negative value inverts every move.
        if (thumbstickDirection == 0f) thumbstickDirection = 1f;
    }

    public virtual void Update()
    {
        if (!touchPadHold)
        {
            if (zoomedIn)
            {
                Vector3 move = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
                Vector2 absInput = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
                // The move vector comes from the raw input, which is then scaled again by the
                // larger absolute axis. For example, input (0.3, -0.8) with speed 4 gives a factor
                // of 3.2 before deltaTime.
                move *= speed * (absInput.x <= absInput.y ? absInput.y : absInput.x);
                move *= Time.deltaTime;
                transform.position = transform.position + (move * thumbstickDirection);
                if (silenced)
                {
                    // transform.position returns a copy, so each axis is clamped on a local and
                    // written back.
                    Vector3 position = transform.position;
                    position.x = Mathf.Clamp(position.x, -0.23f, 0.4f);
                    transform.position = position;
                    position = transform.position;
                    position.y = Mathf.Clamp(position.y, 0.32f, 0.55f);
                    transform.position = position;
                }
                else
                {
                    Vector3 position = transform.position;
                    position.x = Mathf.Clamp(position.x, -0.268468f, 0.231532f);
                    transform.position = position;
                    position = transform.position;
                    position.y = Mathf.Clamp(position.y, 0.32f, 0.55f);
                    transform.position = position;
                }
            }
            else
            {
                // When not zoomed, only the silenced state moves the object, and y is then pinned
                // to a fixed height.
                if (silenced)
                {
                    Vector3 move = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
                    Vector2 absInput = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
                    move *= speed * (absInput.x <= absInput.y ? absInput.y : absInput.x);
                    move *= Time.deltaTime;
                    transform.position = transform.position + (move * thumbstickDirection);
                    Vector3 position = transform.position;
                    position.x = Mathf.Clamp(position.x, -0.018f, 0.2f);
                    transform.position = position;
                    position = transform.position;
                    position.y = 0.3999996f;
                    transform.position = position;
                }
            }
        }
    }

    public virtual void SetZoom(bool i)
    {
        // The joystick GUI is shown when zoomed in and hidden when zoomed out.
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
