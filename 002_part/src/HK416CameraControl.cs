/*
 * Moves this object's transform each frame from an on-screen joystick, in two modes: zoomed in, or
 * not zoomed with the silenced, knife or sniper flag set. In either mode the stick offset is
 * turned into a world direction, scaled by speed, stick strength, frame time and a saved direction
 * factor, and then the position is clamped. When none of these conditions holds, Update leaves the
 * position alone. SetZoom switches the zoomed mode and shows or hides the joystick GUI to match.
 */
using UnityEngine;

[System.Serializable]
public class HK416CameraControl : MonoBehaviour
{
    public UnityEngine.GameObject @object;

    public float speed;

    public bool silenced;

    public bool knifeActive;

    public bool sniperActive;

    public bool canNavigate;

    public bool followingGrenade;

    public int slowMoFactor;

    public UnityEngine.Transform cameraTransform;

    public bool zoomedIn;

    public bool zoomedOut;

    /// <summary>
    /// Multiplies every movement step, so 1 keeps the stick's direction and a negative value
    /// reverses it.
    /// </summary>
    public float thumbstickDirection;

    public float cameraX;

    public Joystick moveTouchPad;

    public HK416CameraControl()
    {
        speed = 4;
        slowMoFactor = 1;
    }

    public virtual void Start()
    {
        cameraTransform = (UnityEngine.Transform)GetComponent(typeof(UnityEngine.Transform));
        moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
        // Falls back to 1 when no preference has been saved, which gives unreversed movement.
        thumbstickDirection = UnityEngine.PlayerPrefs.GetFloat("thumbstickDirection", 1);
    }

    public virtual void Update()
    {
        UnityEngine.Vector3 direction;
        UnityEngine.Vector2 vector;
        UnityEngine.Vector3 position;
        if (zoomedIn)
        {
            // Converts the stick offset from this object's local axes into world space, so
            // movement follows the object's orientation.
            direction = cameraTransform.TransformDirection(new UnityEngine.Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
            vector = new UnityEngine.Vector2(UnityEngine.Mathf.Abs(moveTouchPad.position.x), UnityEngine.Mathf.Abs(moveTouchPad.position.y));
            // Scales by the larger stick axis. For stick (0.3, -0.6) and speed 4, the factor is 4
            // * 0.6 = 2.4.
            direction *= speed * ((vector.x <= vector.y) ? vector.y : vector.x);
            direction *= UnityEngine.Time.deltaTime;
            transform.position = transform.position + direction * thumbstickDirection;
            // In these modes the height is pinned to a fixed value instead of being clamped to a
            // range.
            if (silenced || knifeActive || sniperActive)
            {
                position = transform.position;
                position.x = UnityEngine.Mathf.Clamp(transform.position.x, -0.268468f, 0.35f);
                transform.position = position;
                position = transform.position;
                position.y = 0.3999996f;
                transform.position = position;
            }
            else
            {
                position = transform.position;
                position.x = UnityEngine.Mathf.Clamp(transform.position.x, -0.268468f, 0.331532f);
                transform.position = position;
                position = transform.position;
                position.y = UnityEngine.Mathf.Clamp(transform.position.y, 0.38f, 0.44f);
                transform.position = position;
            }
        }
        else if (silenced || knifeActive || sniperActive)
        {
            direction = cameraTransform.TransformDirection(new UnityEngine.Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
            vector = new UnityEngine.Vector2(UnityEngine.Mathf.Abs(moveTouchPad.position.x), UnityEngine.Mathf.Abs(moveTouchPad.position.y));
            direction *= speed * ((vector.x <= vector.y) ? vector.y : vector.x);
            direction *= UnityEngine.Time.deltaTime;
            if (!followingGrenade)
                transform.position = transform.position + direction * thumbstickDirection;
            // While a grenade is followed, stick input is not applied, but x is still clamped,
            // with its upper bound widened from 2 to 5.
            if (!followingGrenade)
            {
                position = transform.position;
                position.x = UnityEngine.Mathf.Clamp(transform.position.x, -0.08f, 2f);
                transform.position = position;
            }
            else
            {
                position = transform.position;
                position.x = UnityEngine.Mathf.Clamp(transform.position.x, -0.08f, 5f);
                transform.position = position;
            }

            position = transform.position;
            position.y = 0.3999996f;
            transform.position = position;
        }
    }

    /// <summary>
    /// Starts a joystick coroutine that flashes the GUI when zooming in and hides it when zooming
    /// out.
    /// </summary>
    public virtual void SetZoom(bool i)
    {
        zoomedIn = i;
        if (zoomedIn)
            moveTouchPad.StartCoroutine_Auto(moveTouchPad.FlashGUI());
        else
            moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
    }

    public virtual void SetNavigate(bool canMove)
        => canNavigate = canMove;
}
