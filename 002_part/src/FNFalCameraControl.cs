using UnityEngine;
using System;

[System.Serializable]
public class FNFalCameraControl : UnityEngine.MonoBehaviour
{
  
        public UnityEngine.GameObject @object;
        public float speed;
        public bool silenced;
        public bool knifeActive;
        public bool canNavigate;
        public int slowMoFactor;
        public UnityEngine.Transform cameraTransform;
        public bool zoomedIn;
        public bool zoomedOut;
        public float thumbstickDirection;
        public float cameraX;
        public Joystick moveTouchPad;
        
        public FNFalCameraControl()
        {
            this.speed = 4F;
            this.slowMoFactor = 1;
        }
        
        public virtual void Start()
        {
            // Uses this object's own Transform, so the stick input in Update is turned into world
            // space relative to this object's orientation.
            this.cameraTransform = ((UnityEngine.Transform)(UnityEngine.Component)this.GetComponent(typeof(UnityEngine.Transform)));
            // zoomedIn starts false, so the touch pad is hidden to match the unzoomed state until
            // SetZoom(true) shows it.
            this.moveTouchPad.StartCoroutine_Auto(this.moveTouchPad.HideGUI());
            // Defaults to 1, which keeps stick motion as given, while a stored -1 would mirror
            // every move on both axes.
            this.thumbstickDirection = UnityEngine.PlayerPrefs.GetFloat("thumbstickDirection", 1);
        }
        
        public virtual void Update()
        {
            // When zoomed in, the stick moves the camera on both axes. When not zoomed, it moves
            // only while silenced or knifeActive is set.
            if (this.zoomedIn)
            {
                    // Stick x and y are treated as local right/up and converted to world space,
                    // with z left at zero.
                    var moveDirection = this.cameraTransform.TransformDirection(new UnityEngine.Vector3(this.moveTouchPad.position.x, this.moveTouchPad.position.y, 0));
                    var inputMagnitude = new UnityEngine.Vector2(UnityEngine.Mathf.Abs(this.moveTouchPad.position.x), UnityEngine.Mathf.Abs(this.moveTouchPad.position.y));
                    // The scale comes from the larger absolute axis, not the vector length. For
                    // example, with stick (0.3, -0.8) and speed 4, the direction is multiplied by
                    // 4 × 0.8 = 3.2.
                    moveDirection *= this.speed * ((inputMagnitude.x <= inputMagnitude.y) ? inputMagnitude.y : inputMagnitude.x);
                    // Scaling by frame time makes the movement per second independent of frame
                    // rate.
                    moveDirection *= UnityEngine.Time.deltaTime;
                    this.transform.position = this.transform.position + moveDirection * this.thumbstickDirection;
                // Height is pinned to one value, and x may reach 0.35 instead of 0.231532 on the
                // right.
                if (this.silenced || this.knifeActive)
                {
                    var position = this.transform.position;
                    position.x = UnityEngine.Mathf.Clamp(position.x, -0.268468F, 0.35F);
                    position.y = 0.3999996F;
                    this.transform.position = position;
                }
                else
                {
                    var position = this.transform.position;
                    position.x = UnityEngine.Mathf.Clamp(position.x, -0.268468F, 0.231532F);
                    position.y = UnityEngine.Mathf.Clamp(position.y, 0.35F, 0.45F);
                    this.transform.position = position;
                }
            }
            else
            {
                // Unzoomed motion is kept to a narrower x band of -0.08 to 0.14 with the same
                // fixed height, and with neither flag set the camera stays put.
                if (this.silenced || this.knifeActive)
                {
                        var moveDirection = this.cameraTransform.TransformDirection(new UnityEngine.Vector3(this.moveTouchPad.position.x, this.moveTouchPad.position.y, 0));
                        var inputMagnitude = new UnityEngine.Vector2(UnityEngine.Mathf.Abs(this.moveTouchPad.position.x), UnityEngine.Mathf.Abs(this.moveTouchPad.position.y));
                        moveDirection *= this.speed * ((inputMagnitude.x <= inputMagnitude.y) ? inputMagnitude.y : inputMagnitude.x);
                        moveDirection *= UnityEngine.Time.deltaTime;
                        this.transform.position = this.transform.position + moveDirection * this.thumbstickDirection;
                    var position = this.transform.position;
                    position.x = UnityEngine.Mathf.Clamp(position.x, -0.08F, 0.14F);
                    position.y = 0.3999996F;
                    this.transform.position = position;
                }
            }
        }
        
        public virtual void SetZoom(bool i)
        {
            this.zoomedIn = i;
            if (this.zoomedIn)
            {
                // The pad is flashed when zooming in and hidden when zooming out, so its
                // visibility tracks zoomedIn.
                this.moveTouchPad.StartCoroutine_Auto(this.moveTouchPad.FlashGUI());
            }
            else
            {
                this.moveTouchPad.StartCoroutine_Auto(this.moveTouchPad.HideGUI());
            }
        }
        
        public virtual void SetNavigate(bool canMove)
        {
            // Only stores the flag, since Update decides movement from zoomedIn, silenced and
            // knifeActive.
            this.canNavigate = canMove;
        }
        
        public virtual void Main()
        {
        }
}
