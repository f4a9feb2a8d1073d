/*
 * Moves this object each frame by a joystick's position, then holds the result inside fixed
 * position ranges. The joystick vector is turned into a world direction using this object's own
 * orientation. It is then scaled by speed, by the larger stick axis, by frame time and by a saved
 * direction sign. The zoomedIn flag and the silenced or knifeActive flags choose which ranges
 * apply. When none of these flags is set, Update moves nothing. SetZoom changes zoomedIn and
 * starts a coroutine on the joystick that flashes or hides its GUI.
 */
using System;
using UnityEngine;

[Serializable]
    public class LR308CameraControl : MonoBehaviour
    {
        public GameObject @object;
        public float speed = 4f;
        public bool silenced;
        public bool knifeActive;
        public bool canNavigate;
        public int slowMoFactor = 1;
        public Transform cameraTransform;
        public bool zoomedIn;
        public bool zoomedOut;
        /// <summary>
        /// Multiplies every movement step, so a negative stored value reverses the stick's
        /// direction.
        /// </summary>
        public float thumbstickDirection;
        public float cameraX;
        public Joystick moveTouchPad;

        public virtual void Start()
        {
            // Start must run before Update, because every movement branch dereferences this field.
            cameraTransform = (Transform) this.GetComponent(typeof (Transform));
            this.moveTouchPad.StartCoroutine(this.moveTouchPad.HideGUI());
            // The saved value is read, falling back to 1 when no preference has been stored.
            this.thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
            if (!PlayerPrefs.HasKey("thumbstickDirection")) this.thumbstickDirection = 1f;
        }

        public virtual void Update()
        {
            Vector3 move;
            Vector2 stickMagnitude;
            Vector3 position;
            if (this.zoomedIn)
            {
                move = this.cameraTransform.TransformDirection(new Vector3(this.moveTouchPad.position.x, this.moveTouchPad.position.y, 0f));
                stickMagnitude = new Vector2(Mathf.Abs(this.moveTouchPad.position.x), Mathf.Abs(this.moveTouchPad.position.y));
                // The stick's largest absolute axis sets the speed. For example, a stick at (0.6,
                // -0.8) gives 0.8, so with speed 4 the direction vector is scaled by 3.2.
                move *= this.speed * ((stickMagnitude.x <= stickMagnitude.y) ? stickMagnitude.y : stickMagnitude.x);
                move *= Time.deltaTime;
                this.transform.position += (move * this.thumbstickDirection);
                // In this mode the upper x bound is 0.35 instead of 0.231532, and y is pinned to
                // one value rather than clamped.
                if (this.silenced || this.knifeActive)
                {
                    position = this.transform.position;
                    position.x = Mathf.Clamp(this.transform.position.x, -0.268468f, 0.35f);
                    this.transform.position = position;
                    position = this.transform.position;
                    position.y = 0.3999996f;
                    this.transform.position = position;
                }
                else
                {
                    position = this.transform.position;
                    position.x = Mathf.Clamp(this.transform.position.x, -0.268468f, 0.231532f);
                    this.transform.position = position;
                    position = this.transform.position;
                    position.y = Mathf.Clamp(this.transform.position.y, 0.35f, 0.45f);
                    this.transform.position = position;
                }
            }
            else if (this.silenced || this.knifeActive)
            {
                move = this.cameraTransform.TransformDirection(new Vector3(this.moveTouchPad.position.x, this.moveTouchPad.position.y, 0f));
                stickMagnitude = new Vector2(Mathf.Abs(this.moveTouchPad.position.x), Mathf.Abs(this.moveTouchPad.position.y));
                move *= this.speed * ((stickMagnitude.x <= stickMagnitude.y) ? stickMagnitude.y : stickMagnitude.x);
                move *= Time.deltaTime;
                this.transform.position += (move * this.thumbstickDirection);
                position = this.transform.position;
                position.x = Mathf.Clamp(this.transform.position.x, 0.065f, 0.095f);
                this.transform.position = position;
                position = this.transform.position;
                position.y = 0.3999996f;
                this.transform.position = position;
            }
        }

        public virtual void SetZoom(bool i)
        {
            this.zoomedIn = i;
            // Setting zoomedIn here means the next Update uses the zoomed ranges.
            if (this.zoomedIn != false)
            {
                this.moveTouchPad.StartCoroutine(this.moveTouchPad.FlashGUI());
            }
            else
            {
                this.moveTouchPad.StartCoroutine(this.moveTouchPad.HideGUI());
            }
        }

        public virtual void SetNavigate(bool canMove)
        {
            this.canNavigate = canMove;
        }
    }
