/*
 * Moves this GameObject each frame from the Joystick's stick position, keeping it inside a small
 * clamped box. Zoomed in, it moves at the base rate and clamps both X and Y; zoomed out, it moves
 * five times faster and holds Y at 0.4. SetZoom switches modes and starts the joystick's FlashGUI
 * or HideGUI coroutine. The stored thumbstickDirection multiplies all movement, and grenadeOffset
 * pushes out the right-hand X limit in both modes.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class RPG7CameraControl : MonoBehaviour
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
    public float grenadeOffset;
    public Joystick moveTouchPad;
    public RPG7CameraControl()
    {
        speed = 4;
        slowMoFactor = 1;
    }
    public virtual void Start()
    {
        cameraTransform = (Transform)GetComponent(typeof(Transform));
        moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
        // GetFloat returns 0 for a missing key, which would freeze all movement, so the multiplier
        // falls back to 1 until a value is saved.
        if (!PlayerPrefs.HasKey("thumbstickDirection")) thumbstickDirection = 1;
    }
    public virtual void Update()
    {
        if (zoomedIn)
        {
            Vector3 direction;
            Vector2 absJoyPos;
            // The stick's X and Y are treated as camera-local axes and turned into a world-space
            // direction.
            direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            // For a stick at (0.3, -0.8), the larger absolute axis is 0.8, so with speed 4 the
            // direction is scaled by 3.2 before the frame-time factor.
            absJoyPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            //multiply by the highest analog axis
            direction *= speed * (absJoyPos.x <= absJoyPos.y ? absJoyPos.y : absJoyPos.x);
            direction *= Time.deltaTime;
            transform.position = transform.position + direction * thumbstickDirection;
            Vector3 position;
            // X stays between -0.251 and 0.4 plus grenadeOffset, so a positive offset lets the
            // view travel further right.
            float clampedX = Mathf.Clamp(transform.position.x, -0.251f, 0.4f + grenadeOffset);
            position = transform.position;
            position.x = clampedX;
            transform.position = position;
            float clampedY = Mathf.Clamp(transform.position.y, 0.37f, 0.5f);
            position = transform.position;
            position.y = clampedY;
            transform.position = position;
        }
        else
        {
            Vector3 direction;
            Vector2 absJoyPos;
            //zoomedOut code
            direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            absJoyPos = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            direction *= speed * (absJoyPos.x <= absJoyPos.y ? absJoyPos.y : absJoyPos.x);
            // The extra factor of 5 makes zoomed-out panning five times faster than zoomed-in
            // panning for the same stick input.
            direction *= Time.deltaTime * 5;
            transform.position = transform.position + direction * thumbstickDirection;
            Vector3 position;
            // The zoomed-out X range, -0.04 to 0.25 plus grenadeOffset, is narrower than the
            // zoomed-in one.
            float clampedX = Mathf.Clamp(transform.position.x, -0.04f, 0.25f + grenadeOffset);
            position = transform.position;
            position.x = clampedX;
            transform.position = position;
            float fixedY = 0.4f;
            position = transform.position;
            position.y = fixedY;
            transform.position = position;
        }
    }
    public virtual void SetZoom(bool i)
    {
        zoomedIn = i;
        if (zoomedIn)
        {
            moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
        }
        else
        {
            moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
        }
    }
    public virtual IEnumerator DecreaseFlameOffset()
    {
        // The offset is written before each 0.05 step, roughly every 0.016 s, so it never reaches
        // zero: starting from 0.12 it is set to 0.12, 0.07 and 0.02, then the loop ends.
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
}
