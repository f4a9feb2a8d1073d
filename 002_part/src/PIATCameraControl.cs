/*
 * Moves this object by an on-screen joystick inside one of two clamped regions, chosen by zoom
 * state. Start caches the transform, hides the joystick GUI and loads the movement multiplier.
 * Update then applies joystick input every frame. SetZoom switches between the regions, and
 * flameOffset and grenadeOffset widen their horizontal limits.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PIATCameraControl : MonoBehaviour {
    
    public GameObject @object;
    public float speed = 4;
    public bool silenced;
    public bool knifeActive;
    public bool canNavigate;
    public int slowMoFactor = 1;
    public Transform cameraTransform;
    public bool zoomedIn;
    public bool zoomedOut;
    /// <summary>
    /// Multiplies each frame's movement. Start reads it from PlayerPrefs with a default of 1, and a
    /// negative value reverses the joystick.
    /// </summary>
    public float thumbstickDirection;
    
    public float cameraX;
    
    public float flameOffset;
    public float grenadeOffset;

    public Joystick moveTouchPad;
    

    public virtual void Start(){
        cameraTransform = (Transform) GetComponent(typeof(Transform));
        moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
    }

    public virtual void Update (){
        
        if(zoomedIn == true)
        {
            // The joystick axes are turned from local into world space, then scaled by speed times
            // the larger absolute axis, so a push of (0.5, 0.8) moves at speed times 0.8 per
            // second.
            var z = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            var absoluteX = Mathf.Abs(moveTouchPad.position.x);
            var absoluteZ = Mathf.Abs(moveTouchPad.position.y);
        
            z *= speed * (absoluteX <= absoluteZ ? absoluteZ : absoluteX);
           
            z*=Time.deltaTime;
            transform.position = transform.position + (z * thumbstickDirection);
        
            Vector3 position = transform.position;
            // With flameOffset 0.3, x is held between -0.551 and 0.35, while y stays between 0.37
            // and 0.45.
            position.x = Mathf.Clamp(transform.position.x, -0.251f-flameOffset, 0.25f+flameOffset/3);
            transform.position = position;
            position = transform.position;
            position.y = Mathf.Clamp(transform.position.y, 0.37f, 0.45f);
            transform.position = position;
        }
        else
        {
            var xx = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            var absoluteX2 = Mathf.Abs(moveTouchPad.position.x);
            var absoluteZ2 = Mathf.Abs(moveTouchPad.position.y);
        
            xx *= speed * (absoluteX2 <= absoluteZ2 ? absoluteZ2 : absoluteX2);
            
            xx*=Time.deltaTime;
            transform.position = transform.position + (xx * thumbstickDirection);
           Vector3 position = transform.position;
           // Only the upper x limit follows grenadeOffset, and y is pinned to 0.4 whatever the
           // input.
           position.x = Mathf.Clamp(transform.position.x, -0.01846898f, grenadeOffset + 0.2f);
           transform.position = position;
           position = transform.position;
           position.y = 0.4f;
           transform.position = position;
        }
        
    }
        
    public virtual void SetZoom(bool i){
        zoomedIn = i;
        // The GUI coroutines are started on the joystick's own MonoBehaviour, not on this one.
        if(zoomedIn == true) moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
        else moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
    }
    
    public virtual IEnumerator DecreaseFlameOffset()
    {
        // Lowers flameOffset by 0.05 about every 0.016 seconds while the counter stays above zero,
        // which narrows the zoomed x range step by step.
        for(float i = flameOffset; i>0; i-=0.05f)
        {
            Debug.Log("flameOffset is "+flameOffset);
            flameOffset = i;
            yield return new WaitForSeconds(0.016f);
        }
    }
    
    public virtual void SetNavigate(bool canMove){
        canNavigate = canMove;
    }
}
