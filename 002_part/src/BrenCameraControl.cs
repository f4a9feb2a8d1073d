/*
 * Moves the camera each frame by the touch joystick's position and then clamps it to one of three
 * boxes chosen by zoomedIn and by silenced or knifeActive. When not zoomed in, the camera moves
 * only if silenced or knifeActive is set. SetZoom switches zoomedIn and flashes or hides the
 * joystick's GUI through coroutines run on the joystick, and Start hides that GUI one frame after
 * it begins.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BrenCameraControl : MonoBehaviour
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
    /// Multiplies every move. It is loaded from PlayerPrefs with a default of 1, so a stored
    /// negative value reverses the stick.
    /// </summary>
    public float thumbstickDirection;
    public float cameraX;
    public Joystick moveTouchPad;

    public BrenCameraControl()
    {
        // These are constructor defaults. Values serialized on the component replace them when it
        // loads.
        this.speed = 4.0f;
        this.slowMoFactor = 1;
    }

    public virtual IEnumerator Start()
    {
        // This returns this object's own Transform, so TransformDirection below turns stick input
        // by the camera's own rotation.
        this.cameraTransform = (Transform)GetComponent(typeof(Transform));
        this.thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
        // Waits one frame before hiding the joystick GUI.
        yield return null;
        this.moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
    }

    public virtual void Update()
    {
        if (zoomedIn)
        {
            var offsets = cameraTransform.TransformDirection(
                new Vector3(moveTouchPad.position.x, moveTouchPad.position.y,
                    0));


            // The move is scaled by the larger absolute stick axis. For a stick at (0.3, -0.6)
            // with speed 4, the direction (0.3, -0.6) is multiplied by 4 × 0.6 = 2.4 and then by
            // deltaTime. Small deflections therefore move the camera much less than in proportion.
            var deltaOffsetN = new Vector2(Mathf.Abs(moveTouchPad.position.x),
                Mathf.Abs(moveTouchPad.position.y));
            offsets *= speed * (deltaOffsetN.x <= deltaOffsetN.y
                ? deltaOffsetN.y
                : deltaOffsetN.x);
            offsets *= Time.deltaTime;
            transform.position = transform.position + offsets * thumbstickDirection;


            if (silenced || knifeActive)
            {
                var cx = Mathf.Clamp(transform.position.x, -0.268468f,
                    0.35f);

                var position = transform.position;
                position.x = cx;
                transform.position = position;

                // The height is pinned to this constant rather than clamped, so vertical stick
                // input has no lasting effect in this mode.
                var cy = 0.4f - 0.0000004f;
                var position2 = transform.position;
                position2.y = cy;
                transform.position = position2;
            }
            else
            {
                var cx = Mathf.Clamp(transform.position.x, -0.268468f,
                    0.231532f);
                var position = transform.position;
                position.x = cx;
                transform.position = position;


                var cy = Mathf.Clamp(transform.position.y, 0.32f, 0.53f);
                var position2 = transform.position;

                position2.y = cy;
                transform.position = position2;
            }
        }
        else
        {
            // When not zoomed in and neither flag is set, the camera is left where it is.
            if (silenced || knifeActive)
            {
                var offsets = cameraTransform.TransformDirection(
                    new Vector3(moveTouchPad.position.x,
                        moveTouchPad.position.y, 0));


                var deltaOffsetN = new Vector2(
                    Mathf.Abs(moveTouchPad.position.x),
                    Mathf.Abs(moveTouchPad.position.y));
                offsets *= speed * (deltaOffsetN.x <= deltaOffsetN.y
                    ? deltaOffsetN.y
                    : deltaOffsetN.x);
                offsets *= Time.deltaTime;
                transform.position = transform.position +
                                     offsets * thumbstickDirection;

                // This box is narrower than the zoomed-in ranges.
                var cx = Mathf.Clamp(transform.position.x, -0.08f, 0.14f);
                var position = transform.position;
                position.x = cx;
                transform.position = position;


                var cy = 0.4f - 0.0000004f;
                var position2 = transform.position;
                position2.y = cy;
                transform.position = position2;
            }
        }
    }

    /// <summary>
    /// zoomedIn is stored before the GUI call, so Update uses the new mode from its next frame.
    /// </summary>
    public virtual void SetZoom(bool i)
    {
        this.zoomedIn = i;
        if (this.zoomedIn)
        {
            this.moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
        }
        else
        {
            this.moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
        }
    }

    public virtual void SetNavigate(bool canMove)
    {
        this.canNavigate = canMove;
    }

    public virtual void Main()
    {
    }
}
