/*
 * Moves this object across a bounded area in response to a touch joystick and keeps it inside
 * fixed position limits. Update reads the pad's position every frame and turns it into a movement
 * step. Which limits apply depends on the zoomedIn, silenced and knifeActive flags. SetZoom sets
 * zoomedIn and also shows or hides the pad, so it should be used instead of writing the field
 * directly.
 */
using UnityEngine;

[System.Serializable]
public class GalilCameraControl : MonoBehaviour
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

    public GalilCameraControl()
    {
        speed = 4f;
        slowMoFactor = 1;
    }

    // Use this for initialization
    public void Start()
    {
        // Because this is the object's own transform, pad input is turned into world space using
        // this object's rotation.
        cameraTransform = ((Transform)(GetComponent(typeof(Transform))));
        moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
        // Each movement step is multiplied by this value: the default 1 keeps the pad's direction,
        // and a negative stored value reverses it.
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
    }

    public void Update()
    {
        if (zoomedIn)
        {
            Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            Vector2 position = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            // The step scales with whichever pad axis is larger in magnitude. For example, a pad
            // at (0.5, -0.8) with speed 4 gives 4 × 0.8 = 3.2.
            direction *= speed * ((position.x <= position.y) ? position.y : position.x);
            direction *= Time.deltaTime;
            transform.position = transform.position + direction * thumbstickDirection;
            // The step is applied before clamping, so any overshoot is pulled back to the limits
            // in the same frame.
            if (silenced || knifeActive)
            {
                float xPos = Mathf.Clamp(transform.position.x, -0.268468f, 0.35f);
                Vector3 tempXPos = transform.position;
                transform.position = tempXPos = new Vector3(tempXPos.x = xPos, tempXPos.y, tempXPos.z);
                // In silenced or knife mode, height is pinned to one value instead of being
                // clamped to a range.
                float yPos = 0.3999996f;
                Vector3 tempYPos = transform.position;
                transform.position = tempYPos = new Vector3(tempYPos.x, tempYPos.y = yPos, tempYPos.z);
            }
            else
            {
                float xPos = Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f);
                Vector3 tempXPos = transform.position;
                transform.position = tempXPos = new Vector3(tempXPos.x = xPos, tempXPos.y, tempXPos.z);
                float yPos = Mathf.Clamp(transform.position.y, 0.35f, 0.45f);
                Vector3 tempYPos = transform.position;
                transform.position = tempYPos = new Vector3(tempYPos.x, tempYPos.y = yPos, tempYPos.z);
            }
        }
        else if (silenced || knifeActive)
        {
            Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            Vector2 position = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            direction *= speed * ((position.x <= position.y) ? position.y : position.x);
            direction *= Time.deltaTime;
            transform.position = transform.position + direction * thumbstickDirection;
            float xPos = Mathf.Clamp(transform.position.x, 0.065f, 0.095f);
            Vector3 tempXPos = transform.position;
            transform.position = tempXPos = new Vector3(tempXPos.x = xPos, tempXPos.y, tempXPos.z);
            float yPos = 0.3999996f;
            Vector3 tempYPos = transform.position;
            transform.position = tempYPos = new Vector3(tempYPos.x, tempYPos.y = yPos, tempYPos.z);
        }
    }

    /// <summary>
    /// Zooming in flashes the pad's GUI and zooming out hides it, matching the hidden state set in
    /// Start.
    /// </summary>
    public void SetZoom(bool i)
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

    public void SetNavigate(bool canMove)
    {
        canNavigate = canMove;
    }
}
