/*
 * Moves this object each frame from the touch joystick's position, turned into world space by this
 * object's own rotation (cameraTransform is its own Transform). Movement runs only while zoomed in
 * or while silenced or knifeActive, and after each move the position is clamped to a small box.
 * Start must run first so that cameraTransform and thumbstickDirection are set. SetZoom switches
 * zoom mode and starts the joystick's show or hide coroutine.
 */
using System;
using UnityEngine;

[Serializable]
public class ScarCameraControl : MonoBehaviour
{
    public GameObject @object;
    public float speed;
    public bool silenced;
    public bool knifeActive;
    public bool canNavigate;
    public bool followingGrenade;
    public int slowMoFactor;
    public Transform cameraTransform;
    public bool zoomedIn;
    public bool zoomedOut;
    public float thumbstickDirection;
    public float cameraX;
    public Joystick moveTouchPad;

    public ScarCameraControl()
    {
        speed = 4.0f;
        slowMoFactor = 1;
    }

    public virtual void Start()
    {
        cameraTransform = (Transform)this.GetComponent(typeof(Transform));
        // The joystick GUI starts hidden and is shown only when SetZoom(true) is called.
        moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
        // GetFloat returns 0 when the key is missing, which would stop all motion.
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
        // With no stored preference, thumbstickDirection defaults to 1 after Start.
        if (!PlayerPrefs.HasKey("thumbstickDirection"))
            thumbstickDirection = 1.0f;
    }

    public virtual void Update()
    {
        if (zoomedIn)
        {
            var hMotion = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0.0f));
            var tempVector = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            // Scales by the larger absolute stick axis. For example, with stick (0.3, -0.8) and
            // speed 4, the factor is 4 × 0.8 = 3.2.
            hMotion *= speed * (tempVector.x <= tempVector.y ? tempVector.y : tempVector.x);
            hMotion *= Time.deltaTime;
            // A thumbstickDirection of -1 inverts both axes.
            transform.position += hMotion * thumbstickDirection;

            if (silenced || knifeActive)
            {
                // When zoomed with silenced or knifeActive, the upper x bound is wider and y is
                // fixed, not clamped.
                float clampedX_HOR_TitleScreen = Mathf.Clamp(transform.position.x, -0.268468f, 0.35f);
                Vector3 tempPos_HOR_TitleScreen = transform.position;
                tempPos_HOR_TitleScreen.x = clampedX_HOR_TitleScreen;
                transform.position = tempPos_HOR_TitleScreen;
                float clampedY_HOR_TitleScreen = 0.3999996f;
                Vector3 tempPos2_HOR_TitleScreen = transform.position;
                tempPos2_HOR_TitleScreen.y = clampedY_HOR_TitleScreen;
                transform.position = tempPos2_HOR_TitleScreen;
            }
            else
            {
                // When zoomed otherwise, x and y are each clamped within their own range.
                float clampedX = Mathf.Clamp(transform.position.x, -0.268468f, 0.231532f);
                Vector3 tempPos = transform.position;
                tempPos.x = clampedX;
                transform.position = tempPos;
                float clampedY = Mathf.Clamp(transform.position.y, 0.38f, 0.44f);
                Vector3 tempPos2 = transform.position;
                tempPos2.y = clampedY;
                transform.position = tempPos2;
            }
        }
        else if (silenced || knifeActive)
        {
            var headMotion = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0.0f));
            var tempVector = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));

            headMotion *= speed * (tempVector.x <= tempVector.y ? tempVector.y : tempVector.x);
            headMotion *= Time.deltaTime;

            // While following a grenade, stick input is ignored and the position is only bounded.
            if (!followingGrenade)
                transform.position += headMotion * thumbstickDirection;

            if (!followingGrenade)
            {
                float clampedX = Mathf.Clamp(transform.position.x, -0.08f, 0.14f);
                Vector3 tempPos = transform.position;
                tempPos.x = clampedX;
                transform.position = tempPos;
            }
            else
            {
                float clampedX = Mathf.Clamp(transform.position.x, -0.08f, 5.0f);
                Vector3 tempPos = transform.position;
                tempPos.x = clampedX;
                transform.position = tempPos;
            }

            // In this branch, y is fixed every frame, whether or not a grenade is being followed.
            float clampedY = 0.3999996f;
            Vector3 tempPos2 = transform.position;
            tempPos2.y = clampedY;
            transform.position = tempPos2;
        }
    }

    public virtual void SetZoom(bool i)
    {
        // Update reads this flag on the next frame, so the movement mode changes right away.
        zoomedIn = i;
        if (zoomedIn)
            moveTouchPad.StartCoroutine_Auto(moveTouchPad.FlashGUI());
        else
            moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
    }

    public virtual void SetNavigate(bool canMove) => canNavigate = canMove;
}
