/*
 * Moves this object by a touch joystick, scaled by frame time, but only while zoomed in or while
 * silenced or knifeActive is set. After each move it clamps the x position and pins the y
 * position. The x range depends on zoom and on those two flags. SetZoom switches zoom and shows or
 * hides the joystick GUI, and Start hides that GUI one frame after startup.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class M16CameraControl : MonoBehaviour
{
    public GameObject @object;
    public float speed = 4.0f;
    public bool silenced;
    public bool knifeActive;
    public bool canNavigate;
    public int slowMoFactor = 1;
    public Transform cameraTransform;
    public bool zoomedIn;
    public bool zoomedOut;
    /// <summary>
    /// Multiplies every touchpad step and is read from PlayerPrefs with a default of 1, so a
    /// negative stored value reverses movement.
    /// </summary>
    public float thumbstickDirection;
    public float cameraX;
    public Joystick moveTouchPad;

    public IEnumerator Start()
    {
        cameraTransform = (Transform)GetComponent(typeof(Transform));
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
        yield return null;
        moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
    }

    public void Update()
    {
        if (zoomedIn)
        {
            MoveWithTouchPad();

            Vector3 position = transform.position;
            // Silenced or knife mode allows a wider right limit while zoomed in, 0.35 instead of
            // 0.231532.
            if (silenced || knifeActive)
            {
                position.x = Mathf.Clamp(position.x, -0.268468f, 0.35f);
            }
            else
            {
                position.x = Mathf.Clamp(position.x, -0.268468f, 0.231532f);
            }
            transform.position = position;

            position = transform.position;
            position.y = 0.3999996f;
            transform.position = position;
        }
        else if (silenced || knifeActive)
        {
            MoveWithTouchPad();

            Vector3 position = transform.position;
            position.x = Mathf.Clamp(position.x, -0.08f, 0.14f);
            transform.position = position;

            position = transform.position;
            position.y = 0.3999996f;
            transform.position = position;
        }
    }

    private void MoveWithTouchPad()
    {
        Vector3 movement = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
        Vector2 absoluteInput = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
        // Scales by the larger absolute stick axis. For example, a stick of (0.5, -0.8) at speed 4
        // gives a factor of 3.2, so the step is (1.6, -2.56) per second along the camera axes
        // before deltaTime is applied.
        movement *= speed * (absoluteInput.x <= absoluteInput.y ? absoluteInput.y : absoluteInput.x);
        movement *= Time.deltaTime;
        transform.position = transform.position + movement * thumbstickDirection;
    }

    public void SetZoom(bool zoom)
    {
        zoomedIn = zoom;
        if (zoomedIn)
        {
            moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
        }
        else
        {
            moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
        }
    }

    public void SetNavigate(bool canMove)
    {
        canNavigate = canMove;
    }
}
