/*
 * Pans this object with an on-screen joystick while zoomed in, keeping it inside a fixed
 * rectangle. SetZoom switches the zoom state and shows or hides the joystick, and Update moves the
 * object only while zoomed in. Start must run first because it caches the transform and loads the
 * movement multiplier.
 */
using UnityEngine;
[System.Serializable]
public class MGL140CameraControl
        : MonoBehaviour
{
        public GameObject @object;
        public float speed = 4f;
        public bool silenced;
        public bool canNavigate;
        public int slowMoFactor = 1;
        public Transform cameraTransform;
        public bool zoomedIn;
        public bool zoomedOut;
        public float thumbstickDirection;
        public float cameraX;
        public Joystick moveTouchPad;


        // Use this for initialization
        public virtual void  Start ()
        {
                cameraTransform = ((Transform)(GetComponent(typeof(Transform))));
                moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
                // With no saved value the multiplier is 1, so the object follows the stick as is.
                thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
        }

                public virtual void Main () {}

        // Update is called once per frame
        public virtual void  Update ()
        {
                if (zoomedIn)
                {
                        Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x
                                , moveTouchPad.position.y
                                , 0f));

                        Vector2 joystickSpeed = new Vector2(Mathf.Abs(moveTouchPad.position.x)
                                , Mathf.Abs(moveTouchPad.position.y));

                        // The speed scale is the larger stick axis magnitude; for example, a stick
                        // at (0.3, -0.8) gives 0.8, so the direction is scaled by 4 × 0.8 = 3.2 at
                        // the default speed.
                        direction = speed * (joystickSpeed.x <= joystickSpeed.y ? joystickSpeed.y : joystickSpeed.x) * direction;

                        direction *= Time.deltaTime;
                        transform.position += direction * thumbstickDirection;
                        float x;
                        // Clamps x to [-0.222, 0.231], and the next step clamps y to [0.33,
                        // 0.488], while z passes through unchanged.
                        transform.position = new Vector3(x = Mathf.Clamp(transform.position.x, -0.222f, 0.231f), transform.position.y, transform.position.z);
                        float y;
                        transform.position = new Vector3(transform.position.x, y = Mathf.Clamp(transform.position.y, 0.33f, 0.488f), transform.position.z);
                }
        }

        public virtual void  SetZoom ( bool  i  )
        {
                zoomedIn = i;

                // Both branches run on the joystick as coroutines, flashing it on zoom-in and
                // hiding it on zoom-out.
                if (zoomedIn)
                        moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
                else
                        moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
        }

        public virtual void  SetNavigate ( bool  canMove  )
        {
                this.canNavigate  =  canMove;
        }
}
