/*
 * Moves this object across a bounded region each frame according to a touch joystick's position,
 * and switches between two movement modes. In zoomed mode, joystick input moves it in both x and
 * y, and both are clamped. Otherwise it moves only while silenced or knifeActive is set; x is
 * clamped to a narrower range and y is held at a fixed height. SetZoom selects the mode and starts
 * the joystick's coroutine to show or hide its GUI. A stored direction multiplier from Start
 * scales every move.
 */
using System;
using UnityEngine;

[Serializable]
public class MP5SD3CameraControl : MonoBehaviour {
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

        public MP5SD3CameraControl () {
                this.speed = 4;
                this.slowMoFactor = 1;
        }

        public void Start () {
                this.cameraTransform = (Transform)this.GetComponent(typeof(Transform));
                var hideGUI = this.moveTouchPad.HideGUI();
                this.moveTouchPad.StartCoroutine_Auto(hideGUI);
                // GetFloat yields 0 for an absent key, and a multiplier of 0 would cancel all
                // movement in Update, hence the check below.
                this.thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
                // Without a stored preference the direction multiplier defaults to 1.
                if (!PlayerPrefs.HasKey("thumbstickDirection")) {
                        this.thumbstickDirection = 1;
                }
        }

        public void Update () {
                if (this.zoomedIn) {
                        // TransformDirection maps the joystick's x and y into world space along
                        // the camera's own axes, so input follows the camera's orientation.
                        var curPos = this.cameraTransform.TransformDirection(new Vector3 (this.moveTouchPad.position.x, this.moveTouchPad.position.y, 0));
                        var b = new Vector2(Mathf.Abs(this.moveTouchPad.position.x), Mathf.Abs(this.moveTouchPad.position.y));
                        // Scales by the larger absolute axis. For example, joystick (0.3, -0.8)
                        // with speed 4 gives 4 × 0.8 = 3.2.
                        curPos *= this.speed * (b.x <= b.y ? b.y : b.x);
                        // Multiplying by the frame time makes the distance per second independent
                        // of frame rate.
                        curPos *= Time.deltaTime;
                        this.transform.position = (this.transform.position + (curPos * this.thumbstickDirection));
                        // Clamps world x to [-0.3, 0.2] and y to [0.25, 0.45] after the move, so
                        // the object can never leave this box.
                        var x = Mathf.Clamp(this.transform.position.x, -0.3f, 0.2f);
                        // Transform.position returns a Vector3 copy, so the component is edited on
                        // a local and assigned back.
                        var vec = this.transform.position;
                        vec.x = x;
                        {
                                this.transform.position = vec;
                        }
                        var y = Mathf.Clamp(this.transform.position.y, 0.25f, 0.45f);
                        var vec2 = this.transform.position;
                        vec2.y = y;
                        {
                                this.transform.position = vec2;
                        }
                }
                else {
                        // Outside zoom, the object stays put unless silenced or knifeActive is
                        // true.
                        if (this.silenced || this.knifeActive) {
                                var pos = this.cameraTransform.TransformDirection(new Vector3 (this.moveTouchPad.position.x, this.moveTouchPad.position.y, 0));
                                var a = new Vector2(Mathf.Abs(this.moveTouchPad.position.x), Mathf.Abs(this.moveTouchPad.position.y));
                                pos *= this.speed * (a.x <= a.y ? a.y : a.x);
                                pos *= Time.deltaTime;
                                this.transform.position = (this.transform.position + (pos * this.thumbstickDirection));
                                // This mode allows a narrower x range of [-0.2, 0.16].
                                var s2 = Mathf.Clamp(this.transform.position.x, -0.2f, 0.16f);
                                var vec3 = this.transform.position;
                                vec3.x = s2;
                                {
                                        this.transform.position = vec3;
                                }
                                // Y is fixed after every move, so vertical joystick input has no
                                // lasting effect in this mode.
                                var s3 = 0.3999996f;
                                var vec4 = this.transform.position;
                                vec4.y = s3;
                                {
                                        this.transform.position = vec4;
                                }
                        }
                }
        }

        public virtual void SetZoom (bool i) {
                this.zoomedIn = i;
                if (this.zoomedIn) {
                        var flashGUI = this.moveTouchPad.FlashGUI();
                        this.moveTouchPad.StartCoroutine_Auto(flashGUI);
                }
                else {
                        var guis = this.moveTouchPad.HideGUI();
                        this.moveTouchPad.StartCoroutine_Auto(guis);
                }
        }

        public virtual void SetNavigate (bool canMove) {
                this.canNavigate = canMove;
        }

        public virtual void Main () {
        }
}
