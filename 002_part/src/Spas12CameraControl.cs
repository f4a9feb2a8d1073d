/*
 * Moves this object, which carries the camera, from a Joystick's position and keeps it inside
 * fixed x and y limits. Update moves it when zoomed in, or when neither zoomed out nor with the
 * stock folded. SetZoom sets the zoom flag and flashes or hides the joystick GUI. ZoomOut eases x
 * toward zero over several waits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class Spas12CameraControl : MonoBehaviour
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
    public float stockOffset;
    public bool stockFolded;
    public Joystick moveTouchPad;

    public Spas12CameraControl()
    {
        // stockFolded starts true, so Update does nothing until SetZoom(true) or until stockFolded
        // is cleared.
        speed = 4;
        swipeVector = Vector2.zero;
        cameraVector = Vector3.zero;
        slowMoFactor = 1;
        stockFolded = true;
    }

    public virtual System.Collections.IEnumerator Start()
    {
        cameraTransform = (Transform)GetComponent(typeof(Transform));
        // The default of 1 applies when the preference is missing; the value multiplies every
        // move, so -1 would reverse the stick.
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
        yield return null;
        System.Collections.IEnumerator iterator = moveTouchPad.HideGUI();
        // The coroutine runs on the joystick's own component, not on this one.
        moveTouchPad.StartCoroutine(iterator);
    }

    public virtual void Update()
    {
        if (zoomedIn)
        {
            Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            Vector2 axes = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            // Speed is scaled by the larger absolute axis, e.g. a stick at (0.3, -0.8) with speed
            // 4 gives a factor of 3.2.
            direction *= speed * (axes.x <= axes.y ? axes.y : axes.x);
            direction *= Time.deltaTime;
            transform.position += direction * thumbstickDirection;
            float x;
            // With stockOffset 0, x stays in -0.268 to 0.231532, and each unit of stockOffset
            // lowers the minimum by 0.2.
            transform.position = new Vector3(x = Mathf.Clamp(transform.position.x, -0.268f - stockOffset * 0.2f, 0.231532f), transform.position.y, transform.position.z);
            float cam;
            transform.position = new Vector3(transform.position.x, cam = Mathf.Clamp(transform.position.y, 0.4f, 0.45f), transform.position.z);
        }
        else if (!zoomedOut && !stockFolded)
        {
            // The x range here is -0.018 - 0.28 × stockOffset up to 0, while y keeps the same 0.4
            // to 0.45 limits.
            Vector3 direction2 = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            Vector2 axes2 = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            direction2 *= speed * (axes2.x <= axes2.y ? axes2.y : axes2.x);
            direction2 *= Time.deltaTime;
            transform.position += direction2 * thumbstickDirection;
            float get;
            transform.position = new Vector3(get = Mathf.Clamp(transform.position.x, -0.018f - stockOffset * 0.28f, 0), transform.position.y, transform.position.z);
            float gui;
            transform.position = new Vector3(transform.position.x, gui = Mathf.Clamp(transform.position.y, 0.4f, 0.45f), transform.position.z);
        }
    }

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

    public virtual System.Collections.IEnumerator ZoomOut()
    {
        var zoomStep = 0;
        // Each of the eight steps multiplies x by 0.65, leaving about 0.032 of the starting value,
        // e.g. 0.2 becomes about 0.0064.
        while (zoomStep < 8)
        {
            float x;
            float z;
            transform.position = new Vector3(x = (transform.position.x) * 0.65f, transform.position.y, z = transform.position.z);
            yield return new WaitForSeconds(0.003f);
            zoomStep++;
        }
    }

    public virtual void SetNavigate(bool canMove)
    {
        canNavigate = canMove;
    }

    public virtual void Main()
    {
    }
}
