/*
 * Pans this GameObject each frame from a touch joystick's position, in one of two modes: zoomed
 * in, or silenced while not zoomed in. The stick vector is turned into the object's own space,
 * scaled by speed, the larger stick axis, frame time and a stored direction factor, then clamped
 * to fixed x and y bands for the mode. SetZoom switches zoomed-in mode and shows or hides the
 * joystick GUI, which Start hides after one frame.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class M4TacticalCameraControl : MonoBehaviour
{
    public GameObject @object;
    public float speed = 4f;

    public Vector2 swipeVector = Vector2.zero;
    public Vector3 cameraVector = Vector3.zero;

    public bool canNavigate;
    public bool silenced;

    public int slowMoFactor = 1;
    public Transform cameraTransform;

    public bool zoomedIn;
    public bool zoomedOut;

    public float thumbstickDirection;

    public float cameraX;

    public Joystick moveTouchPad;

    public IEnumerator Start()
    {
        // Cached so TransformDirection uses this object's own rotation.
        cameraTransform = (Transform) GetComponent(typeof (Transform));
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1f);
        yield return null;
        moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
    }

    public void Update()
    {
        if (zoomedIn)
        {
            var directionalShift = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            var dif = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            // Scales by the larger absolute axis, so with speed 4 and stick (0.3, -0.8) the factor
            // is 4*0.8 = 3.2; the turned vector also grows with deflection, so movement speed
            // rises faster than stick deflection.
            directionalShift *= speed*((dif.x <= dif.y) ? dif.y : dif.x);
            directionalShift *= Time.deltaTime;
            // thumbstickDirection is read from PlayerPrefs (1 when unset) and multiplies the whole
            // shift, so a stored 0 freezes the camera and a negative value inverts
            // it.
            transform.position = transform.position + (directionalShift*thumbstickDirection);

            // Silenced widens the x range from about -0.27..0.23 to -0.35..0.36, while y keeps the
            // same 0.4..0.45 band.
            if (silenced)
            {
                var finalPosition = transform.position;
                finalPosition.x = Mathf.Clamp(transform.position.x, -.35f, .36f);
                transform.position = finalPosition;

                finalPosition = transform.position;
                finalPosition.y = Mathf.Clamp(transform.position.y, .4f, .45f);
                transform.position = finalPosition;
            }
            else
            {
                var finalPosition = transform.position;
                finalPosition.x = Mathf.Clamp(transform.position.x, -.268468f, .231532f);
                transform.position = finalPosition;

                finalPosition = transform.position;
                finalPosition.y = Mathf.Clamp(transform.position.y, .4f, .45f);
                transform.position = finalPosition;
            }
        }
        else if (silenced)
        {
            var directionalShift = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            var dif = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            directionalShift *= speed*((dif.x <= dif.y) ? dif.y : dif.x);
            directionalShift *= Time.deltaTime;
            transform.position = transform.position + (directionalShift*thumbstickDirection);
            var finalPosition = transform.position;
            finalPosition.x = Mathf.Clamp(transform.position.x, -.1f, .26f);
            transform.position = finalPosition;
            
            finalPosition = transform.position;
            finalPosition.y = .3999996f;
            transform.position = finalPosition;
        }
    }

    public void SetZoom(bool i)
    {
        zoomedIn = i;

        if (zoomedIn)
            moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
        else
            moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
    }

    public IEnumerator ZoomOut()
    {
        var zoomStep = 0;
        // Each of the eight steps multiplies x by 0.65, leaving about 0.032 of the starting x; the
        // 0.003 s wait is shorter than most frames, so it gives roughly one step per frame.
        while (zoomStep < 8)
        {
            var finalPosition = transform.position;
            finalPosition.x = transform.position.x*.65f;

            transform.position = finalPosition;
            yield return new WaitForSeconds(0.003f);
            zoomStep++;
        }
    }

    public void SetNavigate(bool canMove)
    {
        canNavigate = canMove;
    }

    public void Main()
    {
    }
}
