/*
 * Moves the attached camera each frame from a virtual touchpad's position, keeping it inside fixed
 * bounds. Start caches the transform, hides the pad and loads a direction multiplier from saved
 * preferences. Update then uses either the zoomed mode or the silenced/knife/sniper mode, and
 * SetZoom switches zoom on or off. If neither mode applies, the position is left unchanged.
 */
using UnityEngine;

[System.Serializable]
public class HK417CameraControl : MonoBehaviour {
    public GameObject	@object;
    public float speed = 4.0f;
    public bool silenced = false;
    public bool knifeActive = false;
    public bool sniperActive = false;
    public bool assaultActive = false;
    public bool canNavigate = false;
    public bool followingGrenade = false;
    public int slowMoFactor = 1;
    public Transform cameraTransform;
    public bool zoomedIn = false;
    public bool zoomedOut = false;
    public float thumbstickDirection = 0.0f;
    public float cameraX;
    public Joystick moveTouchPad;			// The virtual touchpad
    
    // Use this for initialization
    public virtual void Start () {
        cameraTransform = GetComponent<Transform> ();
        
        moveTouchPad.StartCoroutine (moveTouchPad.HideGUI ());
        
        // Defaults to 1 when nothing is saved. Every pad step in Update is multiplied by it, so a
        // negative value reverses the movement.
        thumbstickDirection = PlayerPrefs.GetFloat ("thumbstickDirection", 1);
        
    }
    
    // Update is called once per frame
    public virtual void Update () {
        
        if (zoomedIn) {
            
            Vector3 directionZ = cameraTransform.TransformDirection (new Vector3 (moveTouchPad.position.x, moveTouchPad.position.y, 0));
            
            // The larger absolute axis sets the speed factor. For example, a pad at (0.3, -0.8)
            // gives 0.8, so at speed 4 the direction is scaled by 3.2 on top of its own pad
            // magnitude.
            Vector2 moveVector = new Vector2 (Mathf.Abs (moveTouchPad.position.x), Mathf.Abs (moveTouchPad.position.y));
            
            directionZ *= (speed * ((moveVector.x > moveVector.y) ? moveVector.x : moveVector.y));
            
            // Scaling by frame time makes the distance per second independent of frame rate.
            directionZ *= Time.deltaTime;
            
            transform.position = transform.position + (directionZ * thumbstickDirection);
            
            // With the assault weapon, x and y are each clamped to a small window. Otherwise x
            // gets a wider upper bound and the height is pinned.
            if (assaultActive) {
                var clampX = Mathf.Clamp (transform.position.x, -0.268468f, 0.231532f);
                
                transform.position = new Vector3 (clampX, transform.position.y, transform.position.z);
                
                var clampY = Mathf.Clamp (transform.position.y, 0.38f, 0.44f);
                transform.position = new Vector3 (transform.position.x, clampY, transform.position.z);
            } else {
                var clampX = Mathf.Clamp (transform.position.x, -0.268468f, 0.35f);
                
                transform.position = new Vector3 (clampX, transform.position.y, transform.position.z);
                
                // Pinning y throws away any vertical pad movement applied above.
                float y = 0.3999996f;
                
                transform.position = new Vector3 (transform.position.x, y, transform.position.z);
            }
            
        } else if (silenced || knifeActive || sniperActive) {
            
            Vector3 directionZ = cameraTransform.TransformDirection (new Vector3 (moveTouchPad.position.x, moveTouchPad.position.y, 0));
            
            Vector2 moveVector = new Vector2 (Mathf.Abs (moveTouchPad.position.x), Mathf.Abs (moveTouchPad.position.y));
            
            directionZ *= (speed * ((moveVector.x > moveVector.y) ? moveVector.x : moveVector.y));
            
            directionZ *= Time.deltaTime;
            
            // While a grenade is being followed, pad input is ignored.
            if (!followingGrenade) transform.position = transform.position + (directionZ * thumbstickDirection);
            
            if (!followingGrenade) {
                var clampX = Mathf.Clamp (transform.position.x, -.08f, .1f);
                
                transform.position = new Vector3 (clampX, transform.position.y, transform.position.z);
            } else {
                // The upper bound of 5 lets the camera sit much farther along x than the normal
                // 0.1 limit.
                var clampX = Mathf.Clamp (transform.position.x, -.08f, 5.0f);
                
                transform.position = new Vector3 (clampX, transform.position.y, transform.position.z);
            }
            
            
            float y = 0.3999996f;
            
            transform.position = new Vector3 (transform.position.x, y, transform.position.z);
        }
    }
    
    public virtual void SetZoom (bool i) {
        zoomedIn = i;
        
        // The pad is flashed when zoom turns on and hidden when it turns off, matching its hidden
        // state after Start.
        if (zoomedIn) moveTouchPad.StartCoroutine (moveTouchPad.FlashGUI ());
        else moveTouchPad.StartCoroutine (moveTouchPad.HideGUI ());
    }
    
    public virtual void SetNavigate (bool canMove) {
        canNavigate = canMove;
    }
}
