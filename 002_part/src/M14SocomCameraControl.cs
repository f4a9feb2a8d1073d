/// <summary>
/// Moves the object it is attached to each frame from a touch joystick's position, scaled by speed,
/// frame time and a stored direction multiplier, then clamps the result to a box chosen by the zoom
/// state and the silenced or knife flags. Start loads that multiplier from PlayerPrefs and hides
/// the joystick GUI, while SetZoom switches the zoom state and shows or hides the same GUI. When
/// the object is not zoomed in and neither flag is set, Update leaves the position alone.
/// </summary>
[System.Serializable]
public class M14SocomCameraControl : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject @object;
    public float speed = 4;
    public bool silenced;
    public bool knifeActive;
    public bool canNavigate;
    public int slowMoFactor = 1;
    public UnityEngine.Transform cameraTransform;
    public bool zoomedIn;
    public bool zoomedOut;
    /// <summary>
    /// Multiplies every movement step; Start loads it from PlayerPrefs with a default of 1.
    /// </summary>
    public float thumbstickDirection;
    public float cameraX;
    public Joystick moveTouchPad;

    public virtual System.Collections.IEnumerator Start( )
    {
        // This is the object's own transform, so TransformDirection below turns the stick's x and
        // y into world space using this object's rotation.
        this.cameraTransform = ((UnityEngine.Transform)this.GetComponent(typeof(UnityEngine.Transform)));
        this.thumbstickDirection = UnityEngine.PlayerPrefs.GetFloat("thumbstickDirection", 1);
        // Waits one frame, so the hide coroutine starts on the next frame rather than inside this
        // Start call.
        yield return null;
        this.moveTouchPad.StartCoroutine_Auto(this.moveTouchPad.HideGUI());
    }

    public virtual void Update( )
    {
        if (this.zoomedIn)
        {
            UnityEngine.Vector3 movement = this.cameraTransform.TransformDirection(new UnityEngine.Vector3(this.moveTouchPad.position.x, this.moveTouchPad.position.y, 0));
            UnityEngine.Vector2 stickAmount = new UnityEngine.Vector2(UnityEngine.Mathf.Abs(this.moveTouchPad.position.x), UnityEngine.Mathf.Abs(this.moveTouchPad.position.y));
            // The speed is scaled by the larger stick axis: with a stick of (0.3, -0.8) the factor
            // is 0.8, so a speed of 4 becomes 3.2 on top of the direction vector's own length.
            movement *= this.speed * ((stickAmount.x <= stickAmount.y) ? stickAmount.y : stickAmount.x);
            // Multiplying by deltaTime makes the motion per second, whatever the frame rate.
            movement *= UnityEngine.Time.deltaTime;
            this.transform.position += movement * this.thumbstickDirection;
            // When zoomed in, silenced or knife mode allows a wider x range (-0.268 to 0.35) than
            // the default (-0.25 to 0.21); the y range is the same in both.
            if (this.silenced || this.knifeActive)
            {
                float clampedX = UnityEngine.Mathf.Clamp(this.transform.position.x, -0.268468f, 0.35f);
                // Transform.position returns a copy, so each axis is set on a local vector and
                // written back.
                UnityEngine.Vector3 positionX = this.transform.position;
                positionX.x = clampedX;
                this.transform.position = positionX;
                float clampedY = UnityEngine.Mathf.Clamp(this.transform.position.y, 0.32f, 0.45f);
                UnityEngine.Vector3 positionY = this.transform.position;
                positionY.y = clampedY;
                this.transform.position = positionY;
            }
            else
            {
                float clampedX = UnityEngine.Mathf.Clamp(this.transform.position.x, -0.25f, 0.21f);
                UnityEngine.Vector3 positionX = this.transform.position;
                positionX.x = clampedX;
                this.transform.position = positionX;
                float clampedY = UnityEngine.Mathf.Clamp(this.transform.position.y, 0.32f, 0.45f);
                UnityEngine.Vector3 positionY = this.transform.position;
                positionY.y = clampedY;
                this.transform.position = positionY;
            }
        }
        else if (this.silenced || this.knifeActive)
        {
            // When not zoomed, movement is computed the same way, but x is held to a narrow band.
            UnityEngine.Vector3 movement = this.cameraTransform.TransformDirection(new UnityEngine.Vector3(this.moveTouchPad.position.x, this.moveTouchPad.position.y, 0));
            UnityEngine.Vector2 stickAmount = new UnityEngine.Vector2(UnityEngine.Mathf.Abs(this.moveTouchPad.position.x), UnityEngine.Mathf.Abs(this.moveTouchPad.position.y));
            movement *= this.speed * ((stickAmount.x <= stickAmount.y) ? stickAmount.y : stickAmount.x);
            movement *= UnityEngine.Time.deltaTime;
            this.transform.position += movement * this.thumbstickDirection;
            float clampedX = UnityEngine.Mathf.Clamp(this.transform.position.x, -0.08f, 0.14f);
            UnityEngine.Vector3 positionX = this.transform.position;
            positionX.x = clampedX;
            this.transform.position = positionX;
            // y is reset every frame, so vertical stick input has no lasting effect here.
            float fixedY = 0.3999996f;
            UnityEngine.Vector3 positionY = this.transform.position;
            positionY.y = fixedY;
            this.transform.position = positionY;
        }
    }

    public virtual void SetZoom( bool i )
    {
        // The joystick GUI flashes when zooming in and hides when zooming out.
        this.zoomedIn = i;
        if (this.zoomedIn)
            this.moveTouchPad.StartCoroutine_Auto(this.moveTouchPad.FlashGUI());
        else
            this.moveTouchPad.StartCoroutine_Auto(this.moveTouchPad.HideGUI());
    }

    public virtual void SetNavigate( bool canMove )
    {
        // Only stores the flag; nothing in this class reads it.
        this.canNavigate = canMove;
    }
}
