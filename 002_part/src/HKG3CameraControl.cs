/*
 * Moves this object in its local plane by a touch joystick's position and then clamps it into
 * small boxes chosen by the zoom and weapon flags. Start caches the transform, reads a stored
 * direction sign, waits one frame, then hides the joystick GUI. SetZoom switches zoom mode and
 * shows or hides that GUI. Each frame, Update reads zoomedIn, silenced, knifeActive and
 * followingGrenade, which other code sets through the public fields.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class HKG3CameraControl : MonoBehaviour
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

    public HKG3CameraControl()
    {
        this.speed = 4f;
        this.slowMoFactor = 1;
    }

    public virtual IEnumerator Start()
    {
        this.cameraTransform = base.GetComponent<Transform>();
        // Defaults to 1 when nothing is saved; the movement step is multiplied by it, so a stored
        // -1 reverses joystick movement.
        this.thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);
        yield return null;
        this.moveTouchPad.StartCoroutine_Auto(this.moveTouchPad.HideGUI());
    }

    public virtual void Update()
    {
        if (this.zoomedIn)
        {
            Vector3 direction = this.cameraTransform.TransformDirection(new Vector3(this.moveTouchPad.position.x, this.moveTouchPad.position.y, 0f));
            Vector2 axes = new Vector2(Mathf.Abs(this.moveTouchPad.position.x), Mathf.Abs(this.moveTouchPad.position.y));
            // The step scales with the larger absolute axis as well as the vector itself, so it
            // grows faster than linearly with deflection: with speed 4 and pad (0.3, -0.8) the
            // vector is multiplied by 4 × 0.8 = 3.2, then by deltaTime.
            direction *= this.speed * ((axes.x <= axes.y) ? axes.y : axes.x);
            direction *= Time.deltaTime;
            base.transform.position = base.transform.position + (direction * this.thumbstickDirection);
            if (this.silenced || this.knifeActive)
            {
                Vector3 position = base.transform.position;
                // With a silencer or knife, x keeps a wider upper bound and y is pinned to a fixed
                // height instead of clamped.
                position.x = Mathf.Clamp(base.transform.position.x, -0.2684680f, 0.3f);
                base.transform.position = position;
                // The same struct copy is reused, so the clamped x from the previous assignment is
                // kept.
                position.y = 0.3999996f;
                base.transform.position = position;
            }
            else
            {
                Vector3 position = base.transform.position;
                position.x = Mathf.Clamp(base.transform.position.x, -0.2684680f, 0.2315320f);
                base.transform.position = position;
                position.y = Mathf.Clamp(base.transform.position.y, 0.3800000f, 0.4400000f);
                base.transform.position = position;
            }
        }
        else
        {
            // When not zoomed, only the silenced or knife case moves or clamps the object;
            // otherwise Update leaves it alone.
            if (this.silenced || this.knifeActive)
            {
                Vector3 direction = this.cameraTransform.TransformDirection(new Vector3(this.moveTouchPad.position.x, this.moveTouchPad.position.y, 0f));
                Vector2 axes = new Vector2(Mathf.Abs(this.moveTouchPad.position.x), Mathf.Abs(this.moveTouchPad.position.y));
                float largerAxis = (axes.x <= axes.y) ? axes.y : axes.x;
                direction *= this.speed * largerAxis;
                direction *= Time.deltaTime;
                // While following a grenade, joystick input is ignored, but the clamp below still
                // runs with a far larger x limit.
                if (!this.followingGrenade)
                {
                    base.transform.position = base.transform.position + (direction * this.thumbstickDirection);
                }
                Vector3 position = base.transform.position;
                if (!this.followingGrenade)
                {
                    position.x = Mathf.Clamp(base.transform.position.x, -0.02f, 0.1f);
                    base.transform.position = position;
                }
                else
                {
                    position.x = Mathf.Clamp(base.transform.position.x, -0.02f, 5f);
                    base.transform.position = position;
                }
                position.y = 0.3999996f;
                base.transform.position = position;
            }
        }
    }

    /// <summary>
    /// Updates the zoom flag and starts the matching joystick GUI coroutine on each call, including
    /// repeated calls with the same value.
    /// </summary>
    public virtual void SetZoom(bool i)
    {
        this.zoomedIn = i;
        if (this.zoomedIn)
        {
            this.moveTouchPad.StartCoroutine_Auto(this.moveTouchPad.FlashGUI());
        }
        else
        {
            this.moveTouchPad.StartCoroutine_Auto(this.moveTouchPad.HideGUI());
        }
    }

    public virtual void SetNavigate(bool canMove) =>
        this.canNavigate = canMove;

    public virtual void Main()
    {
    }
}
