/*
 * Moves this object each frame by the touch pad's deflection, then clamps its position to bounds
 * that depend on the zoomedIn, silenced and zoomedOut flags. While zoomed in, the lowest allowed Y
 * rises with X along a slope. When not zoomed in, the object moves only if silenced is set and
 * zoomedOut is clear. SetZoom switches zoom and starts FlashGUI or HideGUI on the pad.
 */
using System;
using UnityEngine;

[Serializable]
public class PistolCameraControl : MonoBehaviour
{
    public GameObject @object;

    public float speed;

    public bool silenced;

    public bool canNavigate;

    public int slowMoFactor;

    public Transform cameraTransform;
    public bool zoomedIn;
    public bool zoomedOut;
    /// <summary>
    /// Multiplies every movement step; read from PlayerPrefs with a default of 1, so a negative
    /// stored value reverses the motion.
    /// </summary>
    public float thumbstickDirection;

    public float cameraX;

    public float minX;
    public float minY;
    public float minXZoomedIn;
    public float minYZoomedIn;
    public float maxX;
    public float maxY;
    public float maxXZoomedIn;
    public float maxYZoomedIn;
    public float xOffset;
    public float gradientStart;
    public float gradientBottomOffset;

    public float gradientMultiplier;

    public float silencedOffset;

    public bool needsYMovementZoomedOut;

    public Joystick moveTouchPad;
    /// <summary>
    /// Unity replaces these defaults with any values serialized on the component.
    /// </summary>
    public PistolCameraControl()
    {
        this.speed = 4;
        this.slowMoFactor = 1;
        this.minX = -0.018F;
        this.minY = 0.3999996F;
        this.minXZoomedIn = -0.268F;
        this.maxX = 0.45F;
        this.maxY = 0.3999996F;
        this.maxXZoomedIn = 0.232F;
        this.maxYZoomedIn = 0.55F;
        this.xOffset = 0.269F;
        this.gradientStart = 0.3303F;
        this.gradientBottomOffset = 0.15F;
        this.gradientMultiplier = 1.5F;
        this.silencedOffset = 0.43F;
    }

    public virtual void Start()
    {
        this.cameraTransform = ((Transform) this.GetComponent(typeof(Transform)));
        this.moveTouchPad.StartCoroutine(this.moveTouchPad.HideGUI());
        this.thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
    }

    public virtual void Update()
    {
        if (this.zoomedIn)
        {
            // TransformDirection keeps the input's length, and z is 0, so the step lies in the
            // camera's own X/Y plane.
            Vector3 direction = this.cameraTransform.TransformDirection(new Vector3(this.moveTouchPad.position.x, this.moveTouchPad.position.y, 0));
            Vector2 forwardCoords = new Vector2(Mathf.Abs(this.moveTouchPad.position.x), Mathf.Abs(this.moveTouchPad.position.y));
            // The direction is not normalized, so speed grows roughly with the square of the
            // deflection: (1,0) gives 4 units per second, but (0.5,0) gives 0.5·4·0.5 = 1.
            direction *= this.speed * (forwardCoords.x <= forwardCoords.y ? forwardCoords.y : forwardCoords.x);
            // Scaling by Time.deltaTime turns units per second into this frame's step.
            direction *= Time.deltaTime;
            this.transform.position = this.transform.position + (direction * this.thumbstickDirection);
            if (this.silenced)
            {
                // Silenced widens the right bound to 0.232 + 0.43 = 0.662.
                this.transform.position = new Vector3(Mathf.Clamp(this.transform.position.x, this.minXZoomedIn, this.maxXZoomedIn + this.silencedOffset), this.transform.position.y, this.transform.position.z);
                if (this.transform.position.x < this.gradientStart)
                {
                    // Floor = 0.15 + (x + 0.269) / 1.5. At x = -0.268 this is about 0.1507, and at
                    // x = 0.3303 it is about 0.5495, so with the defaults the slope meets the 0.55
                    // ceiling at gradientStart.
                    this.transform.position = new Vector3(this.transform.position.x, Mathf.Clamp(this.transform.position.y, this.gradientBottomOffset + ((this.transform.position.x + this.xOffset) / this.gradientMultiplier), this.maxYZoomedIn), this.transform.position.z);
                }
                else
                {
                    // Past gradientStart, Y is pinned to the ceiling instead of clamped.
                    this.transform.position = new Vector3(this.transform.position.x, this.maxYZoomedIn, this.transform.position.z);
                }
            }
            else
            {
                this.transform.position = new Vector3(Mathf.Clamp(this.transform.position.x, this.minXZoomedIn, this.maxXZoomedIn), this.transform.position.y, this.transform.position.z);
                // Here X stops at 0.232, below gradientStart, so the slope always applies; at x =
                // 0.232 the floor is about 0.484.
                this.transform.position = new Vector3(this.transform.position.x, Mathf.Clamp(this.transform.position.y, this.gradientBottomOffset + ((this.transform.position.x + this.xOffset) / this.gradientMultiplier), this.maxYZoomedIn), this.transform.position.z);
            }
        }
        else if (this.silenced && !this.zoomedOut)
        {
            Vector3 direction = this.cameraTransform.TransformDirection(new Vector3(this.moveTouchPad.position.x, this.moveTouchPad.position.y, 0));
            Vector2 forwardCoords = new Vector2(Mathf.Abs(this.moveTouchPad.position.x), Mathf.Abs(this.moveTouchPad.position.y));
            direction *= this.speed * (forwardCoords.x <= forwardCoords.y ? forwardCoords.y : forwardCoords.x);
            direction *= Time.deltaTime;
            this.transform.position = this.transform.position + (direction * this.thumbstickDirection);
            this.transform.position = new Vector3(Mathf.Clamp(this.transform.position.x, this.minX, this.maxX), this.transform.position.y, this.transform.position.z);
            // With the defaults, minY equals maxY, so both branches give the same Y.
            if (!(this.needsYMovementZoomedOut))
            {
                this.transform.position = new Vector3(this.transform.position.x, this.maxY, this.transform.position.z);
            }
            else
            {
                this.transform.position = new Vector3(this.transform.position.x, Mathf.Clamp(this.transform.position.y, this.minY, this.maxY), this.transform.position.z);
            }
        }
    }

    /// <summary>
    /// Only zoomedIn changes here, and zoomedOut is left as it is.
    /// </summary>
    public virtual void SetZoom(bool i)
    {
        this.zoomedIn = i;
        if (this.zoomedIn)
            this.moveTouchPad.StartCoroutine(this.moveTouchPad.FlashGUI());
        else
            this.moveTouchPad.StartCoroutine(this.moveTouchPad.HideGUI());
    }

    public virtual void SetNavigate(bool canMove)
    {
        this.canNavigate = canMove;
    }
}
