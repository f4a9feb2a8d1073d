/*
 * Pans this GameObject's transform from a touch joystick each frame, then clamps x and pins y to a
 * fixed height. Update chooses one of three x ranges from zoomedIn and from silenced or
 * knifeActive. When it is not zoomed and both flags are false, it does not move at all. SetZoom
 * sets zoomedIn and shows or hides the joystick GUI to match. Start hides that GUI at first and
 * must run before Update, because it assigns cameraTransform.
 */
using System;
using UnityEngine;

[Serializable]
public class PPSH41CameraControl : MonoBehaviour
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
    public PPSH41CameraControl()
    {
        speed = 4f;
        slowMoFactor = 1;
    }

    public virtual void Start()
    {
        cameraTransform = (Transform)GetComponent(typeof(Transform));
        moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
        // Defaults to 1, which leaves joystick movement unchanged; Update multiplies every step by
        // this value.
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
    }

    public virtual void Update()
    {
        if (zoomedIn)
        {
            Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
            Vector2 absJoyPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            // Scales by the larger absolute axis: joystick (0.5, -1) with speed 4 multiplies the
            // vector by 4, so its length goes from about 1.12 to about 4.47 units per second.
            direction *= speed * (absJoyPos.x <= absJoyPos.y ? absJoyPos.y : absJoyPos.x);
            direction *= Time.deltaTime;
            transform.position += direction * thumbstickDirection;
            if (silenced || knifeActive)
            {
                float clampedX = Mathf.Clamp(transform.position.x, -0.268468f, 0.35f);
                Vector3 position = transform.position;
                position.x = clampedX;
                transform.position = position;
                position = transform.position;
                // y is overwritten every frame, so any vertical movement in world space never
                // persists.
                position.y = 0.3999996f;
                transform.position = position;
            }
            else
            {
                // Without silenced or knifeActive, the right edge stops at 0.231532 instead of
                // 0.35.
                float clampedX = Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f);
                Vector3 position = transform.position;
                position.x = clampedX;
                transform.position = position;
                position = transform.position;
                position.y = 0.3999996f;
                transform.position = position;
            }
        }
        else if (silenced || knifeActive)
        {
            Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
            Vector2 absJoyPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            direction *= speed * (absJoyPos.x <= absJoyPos.y ? absJoyPos.y : absJoyPos.x);
            direction *= Time.deltaTime;
            transform.position += direction * thumbstickDirection;
            // Unzoomed movement gets a much narrower x range than either zoomed range.
            float clampedX = Mathf.Clamp(transform.position.x, -0.08f, 0.14f);
            Vector3 position = transform.position;
            position.x = clampedX;
            transform.position = position;
            position = transform.position;
            position.y = 0.3999996f;
            transform.position = position;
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
