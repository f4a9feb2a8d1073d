/*
 * Moves the camera object from the on-screen joystick each frame and keeps it inside a box that
 * depends on zoom and the silenced or knife flags. Start reads the thumbstickDirection multiplier
 * from PlayerPrefs and hides the joystick GUI after one frame. SetZoom switches modes and shows or
 * hides that GUI. When not zoomed and neither flag is set, the camera does not move.
 */
using UnityEngine;
using System.Collections;

public class DP28CameraControl : MonoBehaviour
{
    public GameObject @object = null;
    public float speed = 4;
    public bool silenced = false;
    public bool knifeActive = false;
    public bool canNavigate = false;
    public int slowMoFactor = 1;
    public Transform cameraTransform = null;
    public bool zoomedIn = false;
    public bool zoomedOut = false;
    public float thumbstickDirection = 0;
    public float cameraX = 0;
    public Joystick moveTouchPad = null;
    public virtual IEnumerator Start()
    {
        cameraTransform = (Transform)(GetComponent(typeof(Transform)));
        // Multiplies every move, so a stored value of -1 would reverse the stick.
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
        yield return null;
        // The coroutine runs on the joystick component, so its lifetime follows that component,
        // not this one.
        moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
    }
    
    public virtual void Update()
    {
        if (zoomedIn)
        {
            // The stick vector is turned into world space by the camera's rotation.
            Vector3 directionVector = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            var direction = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            // Speed scales with the larger stick axis. With the stick at (0.5, -0.8) and speed 4:
            // (0.5, -0.8) × 4 × 0.8 = (1.6, -2.56) per second before deltaTime.
            directionVector *= speed * ((direction.x <= direction.y) ? direction.y : direction.x);
            directionVector *= Time.deltaTime;
            transform.position = transform.position + directionVector * thumbstickDirection;
            // Silenced or knife while zoomed: x may reach 0.35 and y is pinned at about 0.4;
            // otherwise x stops at 0.2315 and y moves within 0.32 to 0.53.
            if ((silenced || knifeActive))
            {
                Vector3 position = transform.position;
                position.x = Mathf.Clamp(transform.position.x, -0.268468f, 0.350000f);
                transform.position = position;
                position = transform.position;
                position.y = 0.399999619f;
                transform.position = position;
            }
            else
            {
                Vector3 position = transform.position;
                position.x = Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f);
                transform.position = position;
                position = transform.position;
                position.y = Mathf.Clamp(transform.position.y, 0.320000f, 0.530000f);
                transform.position = position;
            }
        }
        else
        {
            if ((silenced || knifeActive))
            {
                Vector3 directionVector = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
                var direction = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
                directionVector *= speed * ((direction.x <= direction.y) ? direction.y : direction.x);
                directionVector *= Time.deltaTime;
                transform.position = transform.position + directionVector * thumbstickDirection;
                Vector3 position = transform.position;
                // Unzoomed movement uses a narrower x range, -0.08 to 0.14, with y pinned at the
                // same height.
                position.x = Mathf.Clamp(transform.position.x, -0.0800000f, 0.140000f);
                transform.position = position;
                position = transform.position;
                position.y = 0.399999619f;
                transform.position = position;
            }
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
    
    public virtual void SetNavigate(bool canMove)
    {
        canNavigate = canMove;
    }
}
