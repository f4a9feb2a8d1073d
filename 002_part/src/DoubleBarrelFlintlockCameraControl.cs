/*
 * Pans this object's transform with an on-screen joystick, but only while zoomed in. Start caches
 * the transform, loads the stick direction preference and hides the pad after one frame. SetZoom
 * sets the zoom flag and shows or hides the pad. Update moves the transform by the pad input each
 * frame and clamps it to a small slanted region.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DoubleBarrelFlintlockCameraControl : MonoBehaviour
{

    /*-------------------------------------------
     
    INSPECTOR 
     
    -------------------------------------------*/

    public GameObject @object;

    /// <summary>
    /// Pan rate at full stick deflection along one axis; Update scales it by the larger stick axis
    /// and by frame time.
    /// </summary>
    public float speed = 4;


    public bool silenced;


    public bool canNavigate;


    public int slowMoFactor = 1;

    
    public Transform cameraTransform;

    
    public bool zoomedIn;

    
    public bool zoomedOut;


    public float thumbstickDirection;


    public float  cameraX ;

    
    public Joystick moveTouchPad;

    
    /*-------------------------------------------
     
  START 
     
  -------------------------------------------*/

    public IEnumerator Start()
    {
        cameraTransform = (Transform)GetComponent(typeof(Transform));
        // Defaults to 1 when no preference is stored; Update multiplies every move by it, so a
        // value of -1 inverts panning.
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
        
        yield return null;

        moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
  
    }


    /*-------------------------------------------
     
      UPDATE
     
  -------------------------------------------*/
 
    public void Update()
    {
        if (zoomedIn)
        {
            Vector3 localMove = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            Vector2 absPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            // Uses the larger absolute axis as the speed factor, e.g. stick (0.3, -0.8) gives 0.8.
            float axis = absPos.x > absPos.y ? absPos.x : absPos.y;
            localMove *= speed * axis;
            localMove *= Time.deltaTime;
            transform.position += localMove * thumbstickDirection;
            float camX = Mathf.Clamp(transform.position.x, -0.222f,0.231f);
            transform.position = new Vector3(camX, transform.position.y, transform.position.z);
            // The lower y bound rises with x: at x = -0.222 it is 0.33, and at x = 0.231 it is
            // 0.33 + 0.453 / 3 = 0.481, just under the 0.488 ceiling.
            transform.position = new Vector3(transform.position.x, Mathf.Clamp(transform.position.y, 0.33f + (transform.position.x + 0.222f) / 3, 0.488f), transform.position.z);
            

        }
        

    }
    /// <summary>
    /// Sets the zoom.
    /// </summary>
    public void  SetZoom (bool i)
    {
       // Update pans only while this is true, so leaving zoom freezes the camera where it is.
       zoomedIn = i;
        // kick off GUI tween
        if (zoomedIn)
            moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
        else
            moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
    }

    /// <summary>
    /// Sets the navigate.
    /// </summary>
    public void SetNavigate (bool canMove)
    {
        canNavigate = canMove;
    }





    /*-------------------------------------------
     
     MAIN
   
  -------------------------------------------*/
 
    public void Main()
    {
    }
 
        
 }
