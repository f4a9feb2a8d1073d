/*
 * Pans the camera in its X/Y plane from an on-screen joystick, clamping it to a wider box while
 * zoomed in and a narrower one otherwise. Start loads a saved direction multiplier and hides the
 * joystick GUI one frame later. SetZoom picks which box Update uses and flashes or hides the
 * joystick. DecreaseFlameOffset steps flameOffset down over time.
 */
using UnityEngine;
using System;
using System.Collections;
    [Serializable]
    public class MinigunCameraControl : MonoBehaviour
    {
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
        public float flameOffset;
        public Joystick moveTouchPad;
        /// <summary>
        /// These defaults apply before Unity deserializes Inspector values, so serialized scene
        /// values override them.
        /// </summary>
        public MinigunCameraControl()
        {
            this.speed = 4f;
            this.slowMoFactor = 1;
        }
        
        public virtual IEnumerator Start()
        {
            cameraTransform = (Transform)this.GetComponent(typeof(Transform));
            thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
            yield return null;
            moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
        }
        
        public virtual void Update()
        {
            if (zoomedIn)
            {
                Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
                Vector2 absStick = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
                // The direction is not normalized, so the step is the stick's length times speed
                // times its larger absolute axis: (0.3, -0.6) at speed 4 gives about 0.671 × 2.4 ≈
                // 1.61 units per second.
                direction *= speed * (absStick.x <= absStick.y ? absStick.y : absStick.x);
                direction *= Time.deltaTime;
                // thumbstickDirection scales every step, so a saved value of -1 inverts panning.
                this.transform.position = this.transform.position + direction * thumbstickDirection;
                // X and Y are clamped one after the other, writing the position back after each,
                // to keep the zoomed-in camera within X -0.507 to 0.25 and Y 0.067 to 0.45.
                float clampedX = Mathf.Clamp(this.transform.position.x, -0.507f, 0.25f);
                Vector3 clampedPositionX = this.transform.position;
                clampedPositionX.x = clampedX;
                this.transform.position = clampedPositionX;
                float clampedY = Mathf.Clamp(this.transform.position.y, 0.067f, 0.45f);
                Vector3 clampedPositionY = this.transform.position;
                clampedPositionY.y = clampedY;
                this.transform.position = clampedPositionY;
            }
            else
            {
                Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0f));
                Vector2 absStick = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
                direction *= speed * (absStick.x <= absStick.y ? absStick.y : absStick.x);
                direction *= Time.deltaTime;
                this.transform.position = this.transform.position + direction * thumbstickDirection;
                // This is the same movement with a tighter box: X -0.266 to 0.031 and Y 0.19 to
                // about 0.4.
                float clampedX = Mathf.Clamp(this.transform.position.x, -0.266f, 0.031f);
                Vector3 clampedPositionX = this.transform.position;
                clampedPositionX.x = clampedX;
                this.transform.position = clampedPositionX;
                float clampedY = Mathf.Clamp(this.transform.position.y, 0.19f, 0.3999996f);
                Vector3 clampedPositionY = this.transform.position;
                clampedPositionY.y = clampedY;
                this.transform.position = clampedPositionY;
            }
        }
        
        /// <summary>
        /// The next Update clamps to the chosen box, so zooming out snaps a camera outside the
        /// narrow box back into it.
        /// </summary>
        public virtual void SetZoom(bool i)
        {
            zoomedIn = i;
            if (zoomedIn)
                moveTouchPad.StartCoroutine_Auto(moveTouchPad.FlashGUI())
            ;
            else
                moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI())
            ;
        }
        
        /// <summary>
        /// A local copy drops by 0.05 about every 0.016 s and is written before each wait, so
        /// flameOffset stops at the last positive value: 0.12 becomes 0.07, then 0.02. Values of
        /// zero or below are left unchanged.
        /// </summary>
        public virtual IEnumerator DecreaseFlameOffset()
        {
            float i = flameOffset;
            while (i > 0)
            {
                Debug.Log("flameOffset is " + flameOffset);
                flameOffset = i;
                yield return new WaitForSeconds(0.016f);
                i -= 0.05f;
            }
        }
        
        public virtual void SetNavigate(bool canMove)
        {
            canNavigate = canMove;
        }
        
        public virtual void ReloadCamera()
        {
        }
        
        public virtual void Main()
        {
        }
        
    }
