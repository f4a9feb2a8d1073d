/*
 * Moves this object each frame from the joystick input, scaled by speed and by the larger of the
 * joystick's two axis magnitudes, then clamps it into a small box that depends on the zoom state.
 * SetZoom switches between the two movement modes and shows or hides the joystick GUI. Start hides
 * the GUI and reads a direction sign from player preferences. DecreaseFlameOffset steps
 * flameOffset down over several frames.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class M72CameraControl : MonoBehaviour
{
    public GameObject @object;

    public float speed = 4;

    public bool silenced;

    public bool knifeActive;

    public bool canNavigate;

    public int slowMoFactor = 1;

    public Transform cameraTransform;

    public bool zoomedIn;

    public bool zoomedOut;

    public float thumbstickDirection;

    public float cameraX;

    public float flameOffset;

    public float grenadeOffset;

    public Joystick moveTouchPad;

    public virtual void Start()
    {
        cameraTransform = (Transform)GetComponent(typeof(Transform));
        moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
        // Defaults to 1 when no value is saved; a value of -1 inverts all joystick movement,
        // because Update multiplies every step by it.
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
    }

    public virtual void Update()
    {
        if (zoomedIn) {
            var screenDirection = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));

            Vector2 movement = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            // Input (0.3, -0.8) gives speed * 0.8, which is 3.2 at the default speed of 4.
            screenDirection *= speed * (movement.x <= movement.y ? movement.y : movement.x);

            screenDirection *= Time.deltaTime;
            transform.position += screenDirection * thumbstickDirection;
            // grenadeOffset widens only the right bound. Each axis is written back through a copy
            // because Vector3 is a struct.
            var clampedX = Mathf.Clamp(transform.position.x, -0.251f, 0.4f + grenadeOffset);
            Vector3 position = transform.position;
            position.x = clampedX;
            transform.position = position;
            var clampedY = Mathf.Clamp(transform.position.y, 0.37f, 0.5f);
            position = transform.position;
            position.y = clampedY;
            transform.position = position;
        } else {
            var direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            Vector2 movement = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            direction *= speed * (movement.x <= movement.y ? movement.y : movement.x);
            // For the same input, zoomed-out movement is five times faster than zoomed-in
            // movement.
            direction *= Time.deltaTime * 5;
            transform.position += direction * thumbstickDirection;
            var clampedX = Mathf.Clamp(transform.position.x, -0.04f, 0.25f + grenadeOffset);
            Vector3 position = transform.position;
            position.x = clampedX;
            transform.position = position;
            // Y is pinned here rather than clamped, so only horizontal movement persists.
            var fixedY = 0.4f;
            position = transform.position;
            position.y = fixedY;
            transform.position = position;
        }
    }

    public virtual void SetZoom(bool i)
    {
        zoomedIn = i;
        if (zoomedIn)
            moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
        else
            moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
    }

    public virtual IEnumerator DecreaseFlameOffset()
    {
        // Counts down in 0.05 steps about every 0.016 seconds. For example, 0.12 becomes 0.07 and
        // then 0.02 before the loop ends, so flameOffset keeps the last positive step.
        var temp = flameOffset;
        while (temp > 0) {
            Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("flameOffset is ", flameOffset));
            flameOffset = temp;
            yield return new WaitForSeconds(0.016f);
            temp -= 0.05f;
        }
        yield break;
    }

    public virtual void SetNavigate(bool canMove)
    {
        canNavigate = canMove;
    }

    public virtual void Main()
    {
    }
}
