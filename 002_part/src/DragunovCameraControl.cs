/*
 * Pans the camera's object from an on-screen joystick's position each frame, but only while zoomed
 * in or while the silenced or knife flag is set. Each step is the joystick vector turned into
 * world space by the camera's rotation, then clamped to a small box. The zoomed box depends on
 * superZoom, and the other mode pins y to a fixed height. SetZoom switches zoom and shows or hides
 * the joystick's GUI to match.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class DragunovCameraControl : MonoBehaviour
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

    public bool superZoom;

    public Joystick moveTouchPad;

    /// <summary>
    /// Field defaults; values serialized in the inspector replace them when the component loads.
    /// </summary>
    public DragunovCameraControl()
    {
        this.speed = 4f;
        this.slowMoFactor = 1;
    }

    public virtual IEnumerator Start()
    {
        this.cameraTransform = (Transform) this.GetComponent(typeof(Transform));
        // Saved multiplier applied to every movement step; it is 1 when no preference was stored.
        this.thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
        // Waiting one frame lets other objects' Start methods run before the joystick GUI is
        // hidden.
        yield return null;
        moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
    }

    public virtual void Update()
    {
        // Zoom is checked first, so it wins over the silenced and knife flags.
        if (this.zoomedIn)
        {
            var worldDirection = this.cameraTransform.TransformDirection(
                new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
            var absPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            // The unnormalized vector is scaled by the larger absolute axis: for input (0.6, -0.8)
            // and speed 4, the factor is 4 × 0.8 = 3.2.
            worldDirection *= this.speed * (absPos.x <= absPos.y ? absPos.y : absPos.x);
            worldDirection *= Time.deltaTime;
            this.transform.position = this.transform.position + worldDirection * this.thumbstickDirection;
            // Super zoom allows a wider x range and a different y band than normal zoom.
            if (this.superZoom)
            {
                var clampedPosition = this.transform.position;
                clampedPosition.x = Mathf.Clamp(this.transform.position.x, -0.34f, 0.32f);
                this.transform.position = clampedPosition;
                var clampedPositiony = this.transform.position;
                clampedPositiony.y = Mathf.Clamp(this.transform.position.y, 0.36f, 0.44f);
                this.transform.position = clampedPositiony;
            }
            else
            {
                var clampedPosition = this.transform.position;
                clampedPosition.x = Mathf.Clamp(this.transform.position.x, -0.268468f, 0.231532f);
                this.transform.position = clampedPosition;
                var clampedPositiony = this.transform.position;
                clampedPositiony.y = Mathf.Clamp(this.transform.position.y, 0.37f, 0.41f);
                this.transform.position = clampedPositiony;
            }
        }
        else if (this.silenced || this.knifeActive)
        {
            // Same movement as in zoom mode, but with a narrower x range.
            var worldDirection = this.cameraTransform.TransformDirection(
                new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
            var absPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            worldDirection *= this.speed * (absPos.x <= absPos.y ? absPos.y : absPos.x);
            worldDirection *= Time.deltaTime;
            this.transform.position = this.transform.position + worldDirection * this.thumbstickDirection;
            var clampedPosition = this.transform.position;
            clampedPosition.x = Mathf.Clamp(this.transform.position.x, -0.08f, 0.14f);
            this.transform.position = clampedPosition;
            var clampedPositiony = this.transform.position;
            // y is fixed here, so only horizontal input has any lasting effect.
            clampedPositiony.y = 0.3999996f;
            this.transform.position = clampedPositiony;
        }
    }

    /// <summary>
    /// Also starts the joystick coroutine that flashes or hides its GUI, keeping it in step with
    /// the zoom state.
    /// </summary>
    public virtual void SetZoom(bool i)
    {
        this.zoomedIn = i;
        if (this.zoomedIn)
            moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
        else
            moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
    }

    public virtual void SetNavigate(bool canMove)
    {
        this.canNavigate = canMove;
    }

    public virtual void Main()
    {
    }
}
