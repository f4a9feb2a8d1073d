/*
 * Moves the camera each frame from a touch joystick's position, but only while zoomed in or while
 * silenced or knife mode is on, then clamps the result to fixed bounds that depend on the mode.
 * Start caches the transform, hides the joystick GUI and loads a direction multiplier from
 * PlayerPrefs. SetZoom switches modes and shows or hides that GUI. Update needs Start to have run
 * and moveTouchPad to be assigned.
 */
using UnityEngine;

[System.Serializable]
public class M4A1CameraControl : MonoBehaviour
{
    public GameObject @object;
    public float speed;
    public bool silenced;
    public bool knifeActive ;
    public bool canNavigate = false; 
    public bool followingGrenade = false; 
    public bool stockExtended = false;
    public int slowMoFactor;
    public Transform cameraTransform;
    public bool zoomedIn = false;
    public bool zoomedOut;
    /// <summary>
    /// Multiplies every movement step. Its default is 1, and a negative stored value reverses the
    /// stick.
    /// </summary>
    public float thumbstickDirection; 
    public float cameraX; 
    public Joystick moveTouchPad;

    public M4A1CameraControl()
    {
        this.speed = 4;
        this.slowMoFactor = 1;
    }

    public virtual void Start()
    {
        this.cameraTransform = (Transform)this.GetComponent(typeof(Transform));
		this.moveTouchPad.StartCoroutine(moveTouchPad.HideGUI ());

        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
    }

    /// <summary>
    /// When neither zoomedIn nor silenced or knifeActive is set, no branch runs and the camera
    /// stays put.
    /// </summary>
    public virtual void Update()
    {


        if (this.zoomedIn == true)
        {

            // The stick's x and y are mapped from camera-local space to world space, then scaled
            // by speed times the larger axis magnitude. For example, a stick at (0.5, -0.8) with
            // speed 4 gives a scale of 3.2, or a local step of (1.6, -2.56) before deltaTime.
            Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));

            Vector2 absVal = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));

            direction *= speed * (absVal.x > absVal.y ? absVal.x : absVal.y);
            direction *= Time.deltaTime;
            transform.position = transform.position + direction * thumbstickDirection;

            // When zoomed with silenced or knife mode on, y is pinned and x may reach 0.35 rather
            // than 0.231532.
            if (silenced || knifeActive)
            {
                transform.position =
               new Vector3
               (
                      Mathf.Clamp(transform.position.x, -0.268468f, 0.35f),
                      0.3999996f, transform.position.z
               );
            }
            else
            {
                transform.position =
                new Vector3
                (
                       Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f),
                       Mathf.Clamp(transform.position.y, 0.38f, 0.44f),
                       transform.position.z
                );
            }
        }
        else if (silenced || knifeActive)
        {
            Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));

            Vector2 absVal = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));

            direction *= speed * (absVal.x > absVal.y ? absVal.x : absVal.y);
            direction *= Time.deltaTime;

            // While following a grenade, stick input is ignored, but the clamp below still runs
            // with a far wider upper x bound of 5.
            if (!followingGrenade)
                transform.position = transform.position + direction * thumbstickDirection;
            
            if (!followingGrenade)
            {

            transform.position =
           new Vector3
           (   
                  Mathf.Clamp( transform.position.x, -0.08f, 0.14f ),
                  transform.position.y,
                  transform.position.z
           );
            }
            else
            {
                
                transform.position =
                new Vector3
                (
                       Mathf.Clamp( transform.position.x, -0.08f, 5 ),
                      transform.position.y,
                      transform.position.z
                );
            }

            // Pins height in both grenade cases, after the x clamp.
            transform.position =
              new Vector3
              ( 
                   transform.position.x,
                   0.3999996f,
                   transform.position.z
              );
        }

    }

    #region PublicFunctions 
    /// <summary>
    /// The GUI coroutine runs on moveTouchPad, so it is tied to that component's lifetime.
    /// </summary>
    public virtual void SetZoom(bool i)
    {
        this.zoomedIn = i;

        if (zoomedIn)
            moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
        else
            moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());

    }

    public virtual void SetNavigate(bool canMove)
    {
        this.canNavigate = canMove;
    }


    #endregion

    public virtual void Main()
    {
    }
}
