using UnityEngine;

[System.Serializable]
public class MP5KCameraControl : MonoBehaviour
{
    public GameObject @object;
    public float speed = 4;  // amount of camera speed
    public bool silenced;
    public bool knifeActive;
    public bool canNavigate;
    public int slowMoFactor = 1;  // how much time slows down by when in slow motion
    public Transform cameraTransform;
    public bool zoomedIn;
    public bool zoomedOut;
    public float thumbstickDirection;
    public float cameraX;
    public Joystick moveTouchPad;  // move thumb joystick

    public void Start()
    {
        cameraTransform = GetComponent(typeof(Transform)) as Transform;
        moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());  // hide thumbstick GUI at beginning

        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
    }

    public void Update()
    {
        Vector3 direction1a;
        Vector2 absPosition;

        // ZOOMED IN //
        //--------------------------------------------------------------------------//
        if (zoomedIn)
        {
            //----------------------Move the camera according to thumbstick input----------------------//
            direction1a = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));  // camera moves in direction being faced
            absPosition = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            // The move scales by the larger stick axis, so a diagonal push is not slower than a
            // straight one. For example, with the stick at (0.3, -0.8) and speed 4, the factor is
            // 4 × 0.8 = 3.2 before frame time is applied.
            direction1a *= speed * (absPosition.x <= absPosition.y ? absPosition.y : absPosition.x);
            // Multiplying by frame time keeps the movement rate per second the same at any frame
            // rate.
            direction1a *= Time.deltaTime;
            transform.position += direction1a * thumbstickDirection;  // move MP5K if thumbstick position is in certian direction

            //----------------------PUT UNITY CAMERA RANGE BOUNDRIES----------------------//
            if (silenced || knifeActive)
            {
                var clampedPosition = Mathf.Clamp(transform.position.x, -.268468f, .35f);
                // Vector3 is a struct, so the copy is edited and then assigned back. Setting
                // transform.position.x directly would not compile.
                var temp = transform.position;
                temp.x = clampedPosition;
                transform.position = temp;

                // With a silencer or knife the height is pinned rather than clamped, so vertical
                // stick input never has a lasting effect.
                var clampedPosition1 = .3999996f;
                var temp1 = transform.position;
                temp1.y = clampedPosition1;
                transform.position = temp1;

            }
            else
            {
                // The range is symmetric, ±0.25, around the centre when nothing extra is equipped.
                var clampedPosition3 = Mathf.Clamp(transform.position.x, -.25f, .25f);
                var temp3 = transform.position;
                temp3.x = clampedPosition3;
                transform.position = temp3;

                // The clamp on x is written back first, so this read of y sees the
                // already-corrected position.
                var clampedPosition2 = Mathf.Clamp(transform.position.y, .25f, .55f);  // camera looking a little upwards
                var temp2 = transform.position;
                temp2.y = clampedPosition2;
                transform.position = temp2;
            }

        }  // end if zoomed-in

        // SILENCED or KNIFE - NOT ZOOMED IN //
        //--------------------------------------------------------------------------//
        else if (silenced || knifeActive)
        {
            //----------------------Move the camera according to thumbstick input----------------------//
            direction1a = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));  // camera moves in direction being faced
            absPosition = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            direction1a *= speed * (absPosition.x <= absPosition.y ? absPosition.y : absPosition.x);
            direction1a *= Time.deltaTime;
            transform.position += direction1a * thumbstickDirection;  // move MP5K if thumbstick position is in certian direction

            //----------------------PUT UNITY CAMERA RANGE BOUNDRIES----------------------//
            var clampedPosition = Mathf.Clamp(transform.position.x, -.08f, .14f);
            // When not zoomed, the silencer or knife range is narrower, -0.08 to 0.14, than the
            // zoomed ranges.
            var temp = transform.position;
            temp.x = clampedPosition;
            transform.position = temp;

            var clampedPosition1 = .3999996f;
            var temp1 = transform.position;
            temp1.y = clampedPosition1;
            transform.position = temp1;

        }  // end if silenced

    }  // end Update() function


    /// <summary>
    /// Zooming in flashes the stick's display, and any other value hides it. Update moves the
    /// camera only while zoomed in, or while a silencer or knife is in use.
    /// </summary>
    public void SetZoom(bool i)
    {
        zoomedIn = i;

        if (zoomedIn)
            moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());  // flash GUI when zoom in
        else
            moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());  // hide GUI if zoom out
    }


    public void SetNavigate(bool canMove)
    {
        canNavigate = canMove;
    }

}
