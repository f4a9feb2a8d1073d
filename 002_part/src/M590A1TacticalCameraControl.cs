/// <summary>
/// Pans this object from a touch thumbstick while zoomed in, keeping it inside a small fixed box.
/// Start caches the transform, hides the pad's GUI and loads a saved pan multiplier. SetZoom
/// switches panning on or off and starts the pad's FlashGUI or HideGUI coroutine. Update reads
/// moveTouchPad.position only while zoomedIn, and ZoomOut is a coroutine that pulls x toward zero
/// over eight steps.
/// </summary>
[System.Serializable]
public class M590A1TacticalCameraControl : UnityEngine.MonoBehaviour {
    public UnityEngine.GameObject @object = null;
    public float speed = 4f;
    public UnityEngine.Vector2 swipeVector = UnityEngine.Vector2.zero;
    public UnityEngine.Vector3 cameraVector = UnityEngine.Vector3.zero;
    public bool canNavigate = default;
    public int slowMoFactor = 1;
    public UnityEngine.Transform cameraTransform = default;
    public bool zoomedIn = default;
    public bool zoomedOut = default;
    public float thumbstickDirection = default;
    public float cameraX = default;
    public Joystick moveTouchPad = null;
    public virtual void Start() {
        // moveTouchPad must be assigned before Start runs, because Start and Update use it without
        // a null check.
        this.cameraTransform = (UnityEngine.Transform)this.GetComponent(typeof(UnityEngine.Transform));
        this.moveTouchPad.StartCoroutine_Auto(this.moveTouchPad.HideGUI());
        this.thumbstickDirection = UnityEngine.PlayerPrefs.GetFloat("thumbstickDirection", 1f);
    }
    public virtual void Update() {
        if (this.zoomedIn) {
            // Speed scales with the larger stick axis, so the push grows roughly with its square:
            // stick (0.3, -0.6), speed 4 and deltaTime 0.02 give a local x of 0.3*4*0.6*0.02 =
            // 0.0144 before it is turned into world space.
            UnityEngine.Vector3 characterDelta = this.cameraTransform.TransformDirection(new UnityEngine.Vector3(this.moveTouchPad.position.x, this.moveTouchPad.position.y, 0.0f)) * this.speed * ((UnityEngine.Mathf.Abs(this.moveTouchPad.position.x) <= UnityEngine.Mathf.Abs(this.moveTouchPad.position.y)) ? UnityEngine.Mathf.Abs(this.moveTouchPad.position.y) : UnityEngine.Mathf.Abs(this.moveTouchPad.position.x)) * UnityEngine.Time.deltaTime;
            // thumbstickDirection multiplies the delta, so a saved value of -1 inverts panning and
            // 0 stops it entirely; when unset it reads as 1.
            this.transform.position += (characterDelta * this.thumbstickDirection);
            var position = this.transform.position;
            {
                // X and Y are clamped and written back one at a time, so the object stays inside
                // the box even after a large delta.
                var clampedX = UnityEngine.Mathf.Clamp(this.transform.position.x, -0.268468f, 0.231532f);
                position.x = clampedX;
            }
            this.transform.position = position;
            position = this.transform.position;
            {
                var clampedY = UnityEngine.Mathf.Clamp(this.transform.position.y, 0.4f, 0.45f);
                position.y = clampedY;
            }
            this.transform.position = position;
        }
    }
    public virtual void SetZoom(bool i) {
        this.zoomedIn = i;
        if (this.zoomedIn) {
            this.moveTouchPad.StartCoroutine_Auto(this.moveTouchPad.FlashGUI());
        }
        else  {
            this.moveTouchPad.StartCoroutine_Auto(this.moveTouchPad.HideGUI());
        }
        
    }
    public virtual System.Collections.IEnumerator ZoomOut() {
        int zoomStep = 0;
        while (zoomStep < 8) {
            var position = this.transform.position;
            {
                // Each of the eight steps multiplies x by 0.65, so x ends at about 0.032 of its
                // start, for example 0.2 becomes about 0.0064; y and zoomedIn are left unchanged.
                var scaledX = (this.transform.position.x * 0.65f);
                position.x = scaledX;
            }
            this.transform.position = position;
            yield return new UnityEngine.WaitForSeconds(0.003f);
            zoomStep += 1;
        }
    }
    public virtual void SetNavigate(bool canMove) {
        this.canNavigate = canMove;
    }
    public virtual void Main() {
    }
}
