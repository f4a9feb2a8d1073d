/*
 * Moves this object from the touch pad's position while zoomed in, scaled by speed, frame time and
 * a stored direction sign, then clamps it to a sloped region. SetZoom turns that movement on or
 * off and starts the pad's flash or hide coroutine, while Start reads the sign and hides the pad
 * one frame later.
 */
using UnityEngine;

[System.Serializable]
public class Corrige1777CameraControl : MonoBehaviour
{
    public GameObject @object;
    public float speed = 4f;
    public bool silenced;
    public bool canNavigate;
    public int slowMoFactor = 1;
    public Transform cameraTransform;
    public bool zoomedIn;
    public bool zoomedOut;
    public float thumbstickDirection;
    public float cameraX;
    public Joystick moveTouchPad;

    public virtual System.Collections.IEnumerator Start()
    {
        cameraTransform = (transform as Transform);
        // Defaults to 1 when no preference is stored, and this sign multiplies every move made in
        // Update.
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
        yield return null;
        moveTouchPad.StartCoroutine(moveTouchPad.HideGUI() as System.Collections.IEnumerator);
    }

    public virtual void Update()
    {
        if (zoomedIn)
        {
            var delta = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            var maxAbs = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            // Speed scales by the larger axis magnitude, so a pad at (0.3, -0.8) moves at speed
            // times 0.8.
            delta *= (speed * ((maxAbs.x <= maxAbs.y) ? maxAbs.y : maxAbs.x));
            delta *= Time.deltaTime;
            transform.position = (transform.position + (delta * thumbstickDirection));
            var clampX = Mathf.Clamp(transform.position.x, -0.222f, 0.231f);
            var posX = transform.position;
            posX.x = clampX;
            transform.position = posX;
            // X is clamped first because the y floor rises with x: at x = -0.222 it is 0.33, and
            // at x = 0.231 it is about 0.481.
            var clampY = Mathf.Clamp(transform.position.y, ((0.33f + ((transform.position.x + 0.222f) / 3))), 0.488f);
            var posY = transform.position;
            posY.y = clampY;
            transform.position = posY;
        }
    }

    public virtual void SetZoom(bool i)
    {
        zoomedIn = i;
        if (zoomedIn)
            moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI() as System.Collections.IEnumerator);
        else
            moveTouchPad.StartCoroutine(moveTouchPad.HideGUI() as System.Collections.IEnumerator);
    }

    public virtual void SetNavigate(bool canMove)
    {
        canNavigate = canMove;
    }
}
