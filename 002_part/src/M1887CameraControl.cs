/*
 * Pans the attached camera with a touch joystick while zoomed in, and shows or hides the
 * joystick's GUI when zoom changes. Start loads a saved direction multiplier, then hides the pad.
 * SetZoom sets the flag that Update checks each frame, and Update keeps the camera inside a small
 * fixed box.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class M1887CameraControl : MonoBehaviour
{
    public GameObject @object;
    public float speed;
    public Vector2 swipeVector;
    public Vector3 cameraVector;
    public bool canNavigate;
    public int slowMoFactor;
    public Transform cameraTransform;
    public bool zoomedIn;
    public bool zoomedOut;
    public float thumbstickDirection;
    public float cameraX;
    public Joystick moveTouchPad;

    public M1887CameraControl()
    {
        speed = 4;
        swipeVector = Vector2.zero;
        cameraVector = Vector3.zero;
        slowMoFactor = 1;
    }

    public virtual IEnumerator Start()
    {
        cameraTransform = (Transform) GetComponent(typeof(Transform));
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
        yield return null;
        // PlayerPrefs.GetFloat returns 0 for a missing key, so an unsaved preference becomes 1,
        // which leaves movement unflipped.
        if (thumbstickDirection == 0) thumbstickDirection = 1;
        yield return null;
        moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
    }

    public virtual void Update()
    {
        if (zoomedIn)
        {
            var direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x,
                moveTouchPad.position.y, 0));
            var absJoyPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            // The speed factor is the larger absolute axis, so for a stick at (0.3, -0.6) the
            // factor is 0.6, giving 4 × 0.6 = 2.4 units per second.
            direction *= speed * (absJoyPos.x <= absJoyPos.y ? absJoyPos.y : absJoyPos.x);
            direction *= Time.deltaTime;
            // A thumbstickDirection of -1 inverts the pan.
            transform.position += direction * thumbstickDirection;
            // Vector3 is a struct, so each axis is clamped on a copy that is then assigned back.
            var position = transform.position;
            position.x = Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f);
            transform.position = position;
            position = transform.position;
            position.y = Mathf.Clamp(transform.position.y, 0.4f, 0.45f);
            transform.position = position;
        }
    }

    public virtual void SetZoom(bool i)
    {
        zoomedIn = i;
        if (zoomedIn) moveTouchPad.StartCoroutine_Auto(moveTouchPad.FlashGUI());
        else
            moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
    }

    public virtual IEnumerator ZoomOut()
    {
        var zoomStep = 0;
        while (zoomStep < 8)
        {
            // Eight steps of ×0.65 leave about 0.032 of the starting x.
            var scaledX = transform.position.x * 0.65f;
            var position = transform.position;
            position.x = scaledX;
            transform.position = position;
            yield return new WaitForSeconds(0.003f);
            zoomStep++;
        }
    }

    public virtual void SetNavigate(bool canMove)
    {
        canNavigate = canMove;
    }
}
