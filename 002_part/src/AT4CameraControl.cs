using UnityEngine;

[System.Serializable]
public class AT4CameraControl : MonoBehaviour
{
    public GameObject @object;

    public float speed = 4f;

    public bool silenced;

    public bool knifeActive;

    public bool canNavigate;

    public int slowMoFactor = 1;

    public Transform cameraTransform;

    public bool zoomedIn;

    public bool zoomedOut;

    public float thumbstickDirection;

    public float cameraX;

    public float flameOffset;

    public float grenadeOffset;

    public Joystick moveTouchPad;

    public virtual void Start()
    {
        // The pad's x/y is turned into a world direction using this object's own rotation, because
        // the object moves its own Transform.
        cameraTransform = (Transform)GetComponent(typeof(Transform));
        moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
        // Defaults to 1 when no value is saved; Update multiplies every step by it, so its sign
        // and size scale the whole move.
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
    }

    public virtual void Update()
    {
        // Zoomed in: slower movement with a small box limit on both axes; otherwise five times the
        // per-frame step, a narrower x range and y pinned at 0.4.
        if (zoomedIn)
        {
            Vector3 move = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
            Vector2 magnitude = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            // Scales speed by the larger of |x| and |y| on the pad. For example, pad (0.8, -0.2)
            // gives 4 × 0.8 = 3.2 units per second.
            move *= speed * ((!(magnitude.x <= magnitude.y)) ? magnitude.x : magnitude.y);
            move *= Time.deltaTime;
            base.transform.position = base.transform.position + move * thumbstickDirection;
            // grenadeOffset only widens the upper x bound; the lower bound is fixed.
            float clampedX = Mathf.Clamp(base.transform.position.x, -0.251f, 0.4f + grenadeOffset);
            Vector3 positionX = base.transform.position;
            positionX.x = clampedX;
            base.transform.position = positionX;
            float clampedY = Mathf.Clamp(base.transform.position.y, 0.37f, 0.5f);
            Vector3 positionY = base.transform.position;
            positionY.y = clampedY;
            base.transform.position = positionY;
        }
        else
        {
            Vector3 move = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
            Vector2 magnitude = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            move *= speed * ((!(magnitude.x <= magnitude.y)) ? magnitude.x : magnitude.y);
            move *= Time.deltaTime * 5;
            base.transform.position = base.transform.position + move * thumbstickDirection;
            float clampedX = Mathf.Clamp(base.transform.position.x, -0.04f, 0.25f + grenadeOffset);
            Vector3 positionX = base.transform.position;
            positionX.x = clampedX;
            base.transform.position = positionX;
            float fixedY = 0.4f;
            Vector3 positionY = base.transform.position;
            positionY.y = fixedY;
            base.transform.position = positionY;
        }
    }

    /// <summary>
    /// Zooming in flashes the touch pad's GUI and zooming out hides it again, as Start does.
    /// </summary>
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

    public virtual System.Collections.IEnumerator DecreaseFlameOffset()
    {
        // Assigns i, waits about one 60 fps frame, then steps down by 0.05. A start of 0.12
        // assigns 0.12, 0.07 and 0.02, then stops once i drops below zero.
        float i = flameOffset;
        while (i > 0)
        {
            Debug.Log("flameOffset is " + flameOffset);
            flameOffset = i;
            yield return new WaitForSeconds(0.016f);
            i -= 0.05f;
        }
    }

    public virtual void SetNavigate(bool canMove)
    {
        canNavigate = canMove;
    }
}
