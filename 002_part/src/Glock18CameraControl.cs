/*
 * Moves this object with a touch joystick and clamps the result to fixed position bounds. Start
 * loads the stored thumbstick direction and hides the joystick after one frame. Each Update reads
 * the joystick and applies one of three clamp regions. Which region applies depends on zoomedIn
 * and silenced. SetZoom switches the zoomed state and flashes or hides the joystick.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Glock18CameraControl : MonoBehaviour
{
    public GameObject @object;
    public float speed = 4f;
    public bool silenced;
    public bool canNavigate;
    public int slowMoFactor = 1;
    public Transform cameraTransform;
    public bool zoomedIn = false;
    public bool zoomedOut = false;
    /// <summary>
    /// Multiplies every movement step, so a negative value reverses the stick direction.
    /// </summary>
    public float thumbstickDirection = 0f;
    public float cameraX;
    public Joystick moveTouchPad;

    IEnumerator Start()
    {
        // This is the object's own Transform, so TransformDirection turns stick input into
        // movement along this object's local right and up axes.
        cameraTransform = (Transform)GetComponent(typeof(Transform));
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
        yield return null;
        moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
    }

    void Update()
    {
        if (zoomedIn == true)
        {
            Vector3 position2 = (cameraTransform.TransformDirection(new Vector3(
            moveTouchPad.position.x,
            moveTouchPad.position.y, 0)));
            Vector2 absJoyPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));

            // The direction is not normalized, and speed scales by the larger absolute axis. For
            // stick (0.3, -0.8) and speed 4, the vector (0.3, -0.8) is multiplied by 4 × 0.8 =
            // 3.2, then by deltaTime.
            position2 *= speed * (absJoyPos.x <= absJoyPos.y ? absJoyPos.y : absJoyPos.x);
            position2 *= Time.deltaTime;
            transform.position = transform.position + position2 * this.thumbstickDirection;
            if (this.silenced == true)
            {
                Vector3 clamped = transform.position;
                clamped.x =
                    Mathf.Clamp(transform.position.x,
                    -0.268468f,
                    0.65f);
                transform.position = clamped;
                // Left of x 0.3303 the y floor rises with x. At x = 0 the floor is 0.15 + 0.269 /
                // 1.5 ≈ 0.329, capped at 0.55. Right of that, y is pinned to 0.55.
                if (transform.position.x < 0.3303f)
                {
                    clamped = transform.position;
                    clamped.y = Mathf.Clamp(transform.position.y,
                                                       (0.15f) + ((transform.position.x + 0.269f) / 1.5f),
                                                       0.55f);
                    transform.position = clamped;
                }
                else
                {
                    clamped = transform.position;
                    clamped.y = 0.55f;
                    transform.position = clamped;
                }

            }
            else
            {
                Vector3 clamped = transform.position;
                // Without silenced the x range ends at 0.231532, and the same sloped y floor is
                // applied after x is clamped.
                clamped.x =
                Mathf.Clamp(transform.position.x,
                -0.268468f,
                0.231532f);
                transform.position = clamped;
                clamped = transform.position;
                clamped.y = Mathf.Clamp(transform.position.y,
                                                       (0.15f) + ((transform.position.x + 0.269f) / 1.5f),
                                                       0.55f);
                transform.position = clamped;
            }
        }
        else if ((this.silenced == true) && (zoomedOut == false))
        {
            Vector3 position2 = (cameraTransform.TransformDirection(new Vector3(
            moveTouchPad.position.x,
            moveTouchPad.position.y, 0)));
            Vector2 absJoyPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));

            position2 *= speed * (absJoyPos.x <= absJoyPos.y ? absJoyPos.y : absJoyPos.x);

            position2 *= Time.deltaTime;

            transform.position = transform.position + position2 * this.thumbstickDirection;

            // Silenced and not zoomed: x stays in [-0.018, 0.45] and y is fixed near 0.4, so only
            // horizontal motion remains.
            Vector3 clamped = this.transform.position;
            clamped.x =
                Mathf.Clamp(this.transform.position.x,
                -0.018f,
                0.45f);
            this.transform.position = clamped;

            clamped = this.transform.position;
            clamped.y =
                (0.5f - 0.1000004f);
            this.transform.position = clamped;
        }
    }


    //ZOOM IN MOOOOOOOOOOOO

    public void SetZoom(bool i)
    {
        // Only zoomedIn changes; zoomedOut is left as it was.
        zoomedIn = i;
        if (zoomedIn == true)
            moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
        else moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
    }
    public void SetNavigate(bool canMove)
    {
        canNavigate = canMove;
    }
}
