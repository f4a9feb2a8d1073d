/*
 * Moves this object's own transform by a touch joystick's position each frame, then clamps it to a
 * small box that depends on zoom and on whether the silenced gun or knife is in use. Start caches
 * the transform, reads a saved direction multiplier, waits one frame and hides the joystick.
 * SetZoom switches the mode and shows or hides the joystick. Update moves the object only when
 * zoomed in, or when silenced or knifeActive is set, and leaves it still otherwise.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BoforsCameraControl : MonoBehaviour
{
    public GameObject @object;
    /// <summary>
    /// World units per second for a fully deflected joystick, before deltaTime and
    /// thumbstickDirection are applied.
    /// </summary>
    public float speed = 4;
    public bool silenced; //Determines if we are using a silenced gun or not
    public bool knifeActive; //Determines if we are using the knife or not
    public bool canNavigate;
    public int slowMoFactor=1;

    public Transform cameraTransform;
    public bool zoomedIn;
    public bool zoomedOut;

    public float thumbstickDirection;

    public float cameraX;

    public Joystick moveTouchPad;

    // Use this for initialization
    public virtual IEnumerator Start()
    {
        cameraTransform = (Transform)GetComponent(typeof(Transform));
        // Defaults to 1 when nothing is saved; a negative saved value reverses every joystick
        // movement, since the step is multiplied by it.
        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
        yield return null;
        moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
    }

    public virtual void Update()
    {
        if (zoomedIn)
        {
            // The joystick's x and y are treated as local axes and rotated into world space by
            // this object's own orientation.
            Vector3 movementDirection = cameraTransform.
                TransformDirection(
                new Vector3(moveTouchPad.position.x, 
                            moveTouchPad.position.y, 
                            0));
            Vector2 movementDirectionFlat = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            // Scales by the larger of |x| and |y|, so at (0.6, -0.8) with speed 4 the unit-length
            // direction moves 3.2 units per second.
            movementDirection *= speed * (movementDirectionFlat.x > movementDirectionFlat.y ?
                                 movementDirectionFlat.x : movementDirectionFlat.y);
            // Makes the step per second rather than per frame.
            movementDirection *= Time.deltaTime;
            this.transform.position = (this.transform.position + (movementDirection * thumbstickDirection));
            if (silenced || knifeActive)
            {
                // With the silenced gun or knife, height is pinned and only x is clamped.
                transform.position = new Vector3(x: Mathf.Clamp(this.transform.position.x, 
                                                                       -0.25f, 0.35f),
                                                        y: 0.3999996f,
                                                        z: this.transform.position.z);
            }
            else
            {
                // Otherwise both x and y are clamped; z is never clamped.
                transform.position = new Vector3(x: Mathf.Clamp(this.transform.position.x, 
                                                                       -0.268468f, 0.231532f),
                                                        y: Mathf.Clamp(this.transform.position.y, 
                                                                       0.3f, 0.432f),
                                                        z: this.transform.position.z);
            }
        }
        else if (silenced || knifeActive)
        {
            // Not zoomed in: same motion, but x is held to a narrower range and y stays pinned.
            Vector3 movementDirection = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            Vector2 movementDirectionFlat = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            movementDirection *= speed * (movementDirectionFlat.x > movementDirectionFlat.y ?
                movementDirectionFlat.x : movementDirectionFlat.y);
            movementDirection *= Time.deltaTime;
            this.transform.position = (this.transform.position + (movementDirection * thumbstickDirection));
            transform.position = new Vector3(x: Mathf.Clamp(this.transform.position.x, -0.08f, 0.14f),
                                                    y: 0.3999996f,
                                                    z: this.transform.position.z);
        }
    }

    public virtual void SetZoom(bool i)
    {
        zoomedIn = i;
        // Turn on the joystick for zooming in
        if (zoomedIn) moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
        // Hide the joystick otherwise
        else moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
    }

    public virtual void SetNavigate(bool canMove)
    {
        canNavigate = canMove;
    }

    public virtual void Main()
    {
    }
}
