/*
 * Moves the camera object in its local X/Y plane from an on-screen joystick, with limits that
 * depend on which zoom mode and which stock and silencer flags are set. Start caches the
 * transform, reads the saved stick direction and hides the joystick GUI. Update then checks three
 * zoom blocks in turn. Each block that matches moves the position and then clamps or pins it, so
 * more than one can run in a frame. SetZoom switches the zoomed-in mode and shows or hides the
 * joystick to match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class Vz61CameraControl : MonoBehaviour
{
    public GameObject @object;
    public float speed;
    public bool silenced;
    public bool knifeActive;
    public bool stockActive;
    public float stockOffset;
    public float stockOffsetOut;
    public bool silenceActive;
    public float silenceOffset;
    public float silenceOffsetOut;
    public bool canNavigate;
    public int slowMoFactor;
    public Transform cameraTransform;
    public bool zoomedNorm;
    public bool zoomedIn;
    public bool zoomedOut;
    public float thumbstickDirection;
    public float cameraX;
    public Joystick moveTouchPad;
    /// <summary>
    /// Defaults that values saved in the Unity inspector replace, since Unity applies serialized
    /// fields after construction.
    /// </summary>
    public Vz61CameraControl()
    {
        speed = 4;
        slowMoFactor = 1;
    }

    public virtual IEnumerator Start()
    {
        cameraTransform = (Transform)GetComponent(typeof(Transform));
        // Stored preference, defaulting to 1. Every movement step is multiplied by it, so a
        // negative value inverts the stick.
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
        // Waits one frame before calling into the joystick to hide its GUI.
        yield return null;
        moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
    }

    public virtual void Update()
    {
        if (zoomedIn)
        {
            // The joystick offset is turned into world space and scaled by speed times its larger
            // axis. For a stick at (0.6, -0.8) and speed 4, the factor is 0.8, so the offset is
            // multiplied by 3.2 and then by the frame time.
            Vector3 direction = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            Vector2 absVar = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            direction *= speed * (absVar.x > absVar.y ? absVar.x : absVar.y);
            direction *= Time.deltaTime;
            transform.position = transform.position + (direction * thumbstickDirection);
            // The horizontal limits move with the stock and silencer offsets, so those attachments
            // widen or shift the range.
            float clampVar1 = Mathf.Clamp(transform.position.x, (-0.3f + (stockOffset)), (0.36f + (silenceOffset)));
            Vector3 pos = transform.position;
            pos.x = clampVar1;
            transform.position = pos;
            // The floor rises with horizontal distance from zero: at x = 0.2 the lowest y is 0.24
            // + 0.05 = 0.29, and the ceiling stays 0.55.
            float clampVar2 = Mathf.Clamp(transform.position.y, (0.24f + (Mathf.Abs(transform.position.x) * 0.25f)), 0.55f);
            Vector3 pos1 = transform.position;
            pos1.y = clampVar2;
            transform.position = pos1;
        }
        // The normal zoom only moves when the stock or the silencer is active. It keeps a narrower
        // x range and pins y to a fixed height.
        if (zoomedNorm) if (this.stockActive || this.silenceActive)
        {
            Vector3 direction1 = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            Vector2 absVar1 = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            direction1 *= speed * (absVar1.x > absVar1.y ? absVar1.x : absVar1.y);
            direction1 *= Time.deltaTime;
            transform.position = transform.position + (direction1 * thumbstickDirection);
            float clampVar3 = Mathf.Clamp(transform.position.x, (-0.08f + (stockOffset)), (0.12f + (silenceOffset)));
            Vector3 pos2 = transform.position;
            pos2.x = clampVar3;
            transform.position = pos2;
            float clampVar4 = (0.3999996f);
            Vector3 pos3 = transform.position;
            pos3.y = clampVar4;
            transform.position = pos3;
        }
        // The zoomed-out view needs both attachments active. Its x range runs only between the two
        // "Out" offsets, and y is pinned as in the normal zoom.
        if (zoomedOut && silenceActive && stockActive)
        {
            Vector3 direction2 = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            Vector2 absVar2 = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            direction2 *= speed * (absVar2.x > absVar2.y ? absVar2.x : absVar2.y);
            direction2 *= Time.deltaTime;
            transform.position = transform.position + (direction2 * thumbstickDirection);
            float clampVar5 = Mathf.Clamp(transform.position.x, (0 + (stockOffsetOut)), (0 + (silenceOffsetOut)));
            Vector3 pos4 = transform.position;
            pos4.x = clampVar5;
            transform.position = pos4;
            float clampVar6 = (0.3999996f);
            Vector3 pos5 = transform.position;
            pos5.y = clampVar6;
            transform.position = pos5;
        }
    }

    public virtual void SetZoom(bool i)
    {
        zoomedIn = i;
        // Zooming in flashes the joystick GUI to show it can be used, and leaving the zoom hides
        // it.
        if (zoomedIn) moveTouchPad.StartCoroutine_Auto(moveTouchPad.FlashGUI()); else moveTouchPad.StartCoroutine_Auto(moveTouchPad.HideGUI());
        return ;
    }

    public virtual void SetNavigate(bool canMove)
    {
        canNavigate = canMove;
        return ;
    }

    public virtual void Main()
    {
    }
}
