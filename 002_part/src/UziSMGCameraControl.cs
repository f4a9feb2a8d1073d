/// <summary>
/// Moves this object across its own view plane from a touch joystick each frame, within bounds set
/// by zoom flags and by stock and silencer offsets. Start caches the transform and a direction
/// preference, then hides the pad one frame later. SetZoom switches zoomed-in mode and flashes or
/// hides the pad. Update turns moveTouchPad.position into a world-space step and clamps x and then
/// y for each true mode flag. The flags are checked independently, so more than one mode can act in
/// the same frame.
/// </summary>
[System.Serializable]
public class UziSMGCameraControl : UnityEngine.MonoBehaviour
{
    public virtual System.Collections.IEnumerator Start()
    {
        // Update uses this transform's TransformDirection to turn pad input into a step along this
        // object's own rotated x and y axes.
        cameraTransform = (UnityEngine.Transform) GetComponent(typeof(UnityEngine.Transform));
        // The stored value defaults to 1 and multiplies every step in Update, so -1 reverses the
        // pad's direction.
        thumbstickDirection = UnityEngine.PlayerPrefs.GetFloat("thumbstickDirection", 1);
        // Waits one frame before the pad's HideGUI coroutine is started.
        yield return null;
        moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
    }

    /// <summary>
    /// Values serialized in the Inspector replace these defaults after construction.
    /// </summary>
    public UziSMGCameraControl() {
        speed = 4;
        slowMoFactor = 1;
    }

    public UnityEngine.GameObject @object;

    public float speed;

    public bool silenced;

    public bool knifeActive;

    public bool stockActive;

    public float stockOffset;

    public float stockOffsetOut;

    public bool silenceActive;

    public float silenceOffset;

    public float silenceOffsetOut;

    public bool canNavigate;

    public int slowMoFactor;

    public UnityEngine.Transform cameraTransform;

    public bool zoomedNorm;

    public bool zoomedIn;

    public bool zoomedOut;

    public float thumbstickDirection;

    public float cameraX;

    public Joystick moveTouchPad;

    public virtual void Update()
    {
        if (zoomedIn == true)
        {
            UnityEngine.Vector3 eco0 =
                cameraTransform.TransformDirection(new UnityEngine.Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            UnityEngine.Vector2 eco1 =
                new UnityEngine.Vector2(UnityEngine.Mathf.Abs(moveTouchPad.position.x),
                                        UnityEngine.Mathf.Abs(moveTouchPad.position.y));
            // Scales by the larger absolute pad axis: a pad at (0.6, -0.8) gives 4 * 0.8 = 3.2,
            // and since that vector has length 1 the step is 3.2 units per second.
            eco0 *= speed * (eco1.x <= eco1.y ? eco1.y : eco1.x);
            // Turns the per-second rate into this frame's step.
            eco0 *= UnityEngine.Time.deltaTime;
            transform.position = transform.position + eco0 * thumbstickDirection;
            // With both offsets at zero, x stays within -0.3 to 0.36.
            var eco1c = UnityEngine.Mathf.Clamp((transform.position).x,
                                                -0.3F + stockOffset, 0.36F + silenceOffset);
            var eco1d = transform.position;
            eco1d.x = eco1c;
            var eco1e = transform.position = eco1d;
            // The y floor uses the x value already clamped above and rises with distance from
            // centre: x = 0.2 gives 0.29, x = -0.3 gives 0.315, and the ceiling stays at 0.55.
            var eco2c =
                UnityEngine.Mathf.Clamp((transform.position).y,
                                        0.24F + (UnityEngine.Mathf.Abs((transform.position).x) * 0.25F), 0.55F);
            var eco2d = transform.position;
            eco2d.y = eco2c;
            var eco2e = transform.position = eco2d;
        }
        
        if (zoomedNorm == true)
        {
            // In normal zoom the pad moves the object only while the stock or the silencer is
            // active; otherwise the position is left alone.
            if (stockActive == true || silenceActive == true)
            {
                UnityEngine.Vector3 eco0 =
                    cameraTransform.TransformDirection(new UnityEngine.Vector3(moveTouchPad.position.x,
                                                                               moveTouchPad.position.y, 0));
                UnityEngine.Vector2 eco1 =
                    new UnityEngine.Vector2(UnityEngine.Mathf.Abs(moveTouchPad.position.x),
                                            UnityEngine.Mathf.Abs(moveTouchPad.position.y));
                eco0 *= speed * (eco1.x <= eco1.y ? eco1.y : eco1.x);
                eco0 *= UnityEngine.Time.deltaTime;
                transform.position = transform.position + eco0 * thumbstickDirection;
                var eco1c = UnityEngine.Mathf.Clamp((transform.position).x,
                                                    -0.08F + stockOffset, 0.12F + silenceOffset);
                var eco1d = transform.position;
                eco1d.x = eco1c;
                var eco1e = transform.position = eco1d;
                // Y is pinned to a fixed height, so the vertical part of the step is discarded
                // here.
                var eco2c = 0.39999961853027344F;
                var eco2d = transform.position;
                eco2d.y = eco2c;
                var eco2e = transform.position = eco2d;
            }
        }
        
        if (zoomedOut == true)
        {
            // Zoomed-out movement needs both the silencer and the stock active.
            if (silenceActive == true && stockActive == true)
            {
                UnityEngine.Vector3 eco0 =
                    cameraTransform.TransformDirection(new UnityEngine.Vector3(moveTouchPad.position.x,
                                                                               moveTouchPad.position.y, 0));
                UnityEngine.Vector2 eco1 =
                    new UnityEngine.Vector2(UnityEngine.Mathf.Abs(moveTouchPad.position.x),
                                            UnityEngine.Mathf.Abs(moveTouchPad.position.y));
                eco0 *= speed * (eco1.x <= eco1.y ? eco1.y : eco1.x);
                eco0 *= UnityEngine.Time.deltaTime;
                transform.position = transform.position + eco0 * thumbstickDirection;
                var eco1c =
                    UnityEngine.Mathf.Clamp((transform.position).x, 0 + stockOffsetOut, 0 + silenceOffsetOut);
                var eco1d = transform.position;
                eco1d.x = eco1c;
                var eco1e = transform.position = eco1d;
                var eco2c = 0.39999961853027344F;
                var eco2d = transform.position;
                eco2d.y = eco2c;
                var eco2e = transform.position = eco2d;
            }
        }
    }

    public virtual void SetZoom(bool i)
    {
        // Only zoomedIn is set here; zoomedNorm and zoomedOut are left as they are.
        zoomedIn = i;
        if (zoomedIn == true)
        {
            moveTouchPad.StartCoroutine_Auto(moveTouchPad.FlashGUI());
        }
        else
        {
            moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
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
