/*
 * Pans a camera with an on-screen joystick while zoomed in, keeping it inside a fixed x and y box.
 * SetZoom switches that mode and flashes or hides the joystick GUI to match. Start hides the
 * joystick and reads the direction multiplier from PlayerPrefs, and ZoomOut shrinks x toward 0
 * over eight short steps.
 */
using System.Collections;
using UnityEngine;


[System.Serializable]
public class DoubleBarrelCameraControl : MonoBehaviour
{
    public GameObject @object;

    public float speed = 4;

    public Vector2 swipeVector = Vector2.zero;

    public Vector3 cameraVector = Vector3.zero;

    public bool canNavigate;

    public int slowMoFactor = 1;

    public Transform cameraTransform;

    public bool zoomedIn;

    public bool zoomedOut;

    public float thumbstickDirection;

    public float cameraX;

    public Joystick moveTouchPad;

    public virtual void Start()
    {
        cameraTransform = (Transform) GetComponent(typeof(Transform));
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
        moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
    }

    public virtual void Update()
    {
        if (zoomedIn)
        {
            // The joystick vector is turned from camera-local axes to world axes, then scaled by
            // speed times its larger absolute axis, so a push of (0.5, 0.5) with speed 4 is scaled
            // by 2 before deltaTime is applied.
            Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            Vector2 touchpadPosition = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            direction *= speed * ((touchpadPosition.x <= touchpadPosition.y) ? touchpadPosition.y : touchpadPosition.x);
            direction *= Time.deltaTime;
            // thumbstickDirection multiplies the step, so a stored value of -1 would reverse the
            // pan.
            transform.position = transform.position + direction * thumbstickDirection;
            Vector3 clampedPosition = transform.position;
            // Clamping after the move keeps x within -0.268468 to 0.231532 and y within 0.4 to
            // 0.45.
            clampedPosition.x = Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f);
            transform.position = clampedPosition;
            clampedPosition = transform.position;
            clampedPosition.y = Mathf.Clamp(transform.position.y, 0.400000f, 0.450000f);
            transform.position = clampedPosition;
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

    public virtual IEnumerator ZoomOut()
    {
        // Each step scales x by 0.65, so eight steps leave about 0.032 of it: an x of 0.2 ends
        // near 0.0064.
        for (int zoomStep = 0; zoomStep < 8; zoomStep++)
        {
            Vector3 zoomPosition = transform.position;
            zoomPosition.x = transform.position.x * 0.6500000f;
            transform.position = zoomPosition;
            yield return new WaitForSeconds(0.003f);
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
