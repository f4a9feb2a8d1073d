/*
 * Moves this object in its own local x–y plane from a touch joystick, then clamps x to a band and
 * pins y to a fixed height. Start loads a saved direction multiplier, and SetZoom switches zoom
 * mode and starts a coroutine on the joystick to show or hide its GUI. Update moves the object
 * only while zoomed in, or while silenced or knifeActive is set. The allowed x band depends on
 * both flags: it is widest when zoomed with silenced or knife.
 */
using UnityEngine;

[System.Serializable]
public class SMGCameraControl : MonoBehaviour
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
    public Joystick moveTouchPad;

    /// <summary>
    /// Default pan speed in units per second at full stick deflection, before the magnitude scaling
    /// in Update.
    /// </summary>
    public SMGCameraControl()
    {
        speed = 4;
        slowMoFactor = 1;
    }

    public virtual void Start()
    {
        // The same transform that Update moves, so stick input is rotated by the object's own
        // orientation.
        cameraTransform = (Transform)GetComponent(typeof(Transform));
        moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
        this.thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
        // Falls back to 1 when no preference is stored, since 0 would stop panning entirely.
        if (this.thumbstickDirection == 0f)
            this.thumbstickDirection = 1f;
    }

    public virtual void Update()
    {
        if (zoomedIn)
        {
            Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            Vector2 absDirection = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            // Scales by the larger stick axis, so the push grows with deflection. For a stick at
            // (0.6, -0.3) with speed 4, the rotated vector is multiplied by 4 × 0.6 = 2.4, then by
            // deltaTime.
            direction *= speed * Mathf.Max(absDirection.x, absDirection.y);
            direction *= Time.deltaTime;
            // A stored value of -1 reverses the pan direction; any other stored value scales it.
            transform.position += direction * thumbstickDirection;

            // While zoomed, silenced or knife raises the right x limit from 0.231532 to 0.35.
            if (silenced || knifeActive)
            {
                float nextX = Mathf.Clamp(transform.position.x, -0.268468f, 0.35f);
                transform.position = (
                    new Vector3(
                        nextX,
                        transform.position.y,
                        transform.position.z
                    )
                );
                // Vertical stick input is discarded here, since y is reset to this height every
                // frame.
                float nextY = 0.3999996f;
                transform.position = (
                    new Vector3(
                        transform.position.x,
                        nextY,
                        transform.position.z
                    )
                );
            }
            else
            {
                float nextX = Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f);
                transform.position = (
                    new Vector3(
                        nextX,
                        transform.position.y,
                        transform.position.z
                    )
                );
                float nextY = 0.3999996f;
                transform.position = (
                    new Vector3(
                        transform.position.x,
                        nextY,
                        transform.position.z
                    )
                );
            }
        }
        else if (silenced || knifeActive)
        {
            // When not zoomed, the object can move only in the silenced or knife state, and only
            // within the narrow x band of -0.08 to 0.14.
            Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            Vector2 absDirection = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            direction *= speed * Mathf.Max(absDirection.x, absDirection.y);
            direction *= Time.deltaTime;
            transform.position += direction * thumbstickDirection;

            float nextX = Mathf.Clamp(transform.position.x, -0.08f, 0.14f);
            transform.position = (
                new Vector3(
                    nextX,
                    transform.position.y,
                    transform.position.z
                )
            );
            float nextY = 0.3999996f;
            transform.position = (
                new Vector3(
                    transform.position.x,
                    nextY,
                    transform.position.z
                )
            );
        }
    }

    /// <summary>
    /// Entering zoom flashes the joystick GUI, and leaving it hides the GUI again.
    /// </summary>
    public virtual void SetZoom(bool i)
    {
        zoomedIn = i;

        if (zoomedIn)
            moveTouchPad.StartCoroutine_Auto(moveTouchPad.FlashGUI());
        else
            moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
    }

    public virtual void SetNavigate(bool canMove) => canNavigate = canMove;
    public virtual void Main()
    {
    }
}
