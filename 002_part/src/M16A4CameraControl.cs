using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Drives the weapon view's position from the thumbstick each frame. Zoomed in, every mode moves;
/// zoomed out, only silenced or knife modes do.
/// </summary>
[Serializable]
public class M16A4CameraControl : MonoBehaviour
{

    // Basic Setup
    public GameObject @object;
    // The object to be rotated (like M16A4 for this game)

    public float speed = 4;
    // Rotation velocity

    public bool silenced;
    // Are we manipulating silenced?

    public bool knifeActive;
    // Are we manipulating knife?

    public bool canNavigate;
    // Can we navigate?

    public bool followingGrenade;
    // Are we following a grenade?

    public int slowMoFactor = 1;
    // The slow motion factor

    public Transform cameraTransform;
    // To get the camera.

    public bool zoomedIn;
    // Are we zoomedIn?

    public bool zoomedOut;
    // Are we zoomedOut?

    /************************************************************************
	** Configurations
	*************************************************************************/
    // These are little variables to config the input

    public float thumbstickDirection;
    // This tells the rotation direction
    // If value is negative it reverses the process

    public float cameraX;

    /************************************************************************
	 * Components
	 ************************************************************************/
    public Joystick moveTouchPad; // The movement thumbstick

    /************************************************************************
	** First loaded
	************************************************************************/
    public IEnumerator Start()
    {
        cameraTransform = (Transform)GetComponent(typeof(Transform));

        thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection", 1);

        // Waits one frame before hiding the thumbstick, so the hide starts after the first frame.
        yield return null;
        moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
    }

    /************************************************************************
	** To read the input on thumbstick
	************************************************************************/
    public void Update()
    {
        if (zoomedIn)
        {
            // The step is scaled by the larger of the two axis magnitudes. For example, x = 0.8
            // and y = 0.3 move by speed * 0.8 per second, and a purely horizontal push still moves.
            Vector3 directionTouch = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
            // We get the direction of the rotation

            Vector2 swipeDirectionComponent = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
            // Here we get range of the rotation based on the value of the thumbstick on each axis

            directionTouch *= speed * (swipeDirectionComponent.x > swipeDirectionComponent.y ? swipeDirectionComponent.x : swipeDirectionComponent.y);
            // We setup the rotation pan

            directionTouch *= Time.deltaTime;
            // And apply the time in the delta

            @object.transform.position += directionTouch * thumbstickDirection;
            // Finally make the magic happens
            if (silenced || knifeActive)
            {

                // The clamps run after the move, so an overshoot in one frame is pulled back
                // before rendering. Moving them above the move would let the view leave its range.
                @object.transform.position = new Vector3(
                Mathf.Clamp(@object.transform.position.x, -0.268468f, 0.3f),
                @object.transform.position.y,
                @object.transform.position.z);

                // Height is pinned here, so any vertical thumbstick motion is discarded in these
                // modes.
                @object.transform.position = new Vector3(
                @object.transform.position.x,
                0.3999996f,
                @object.transform.position.z);
            }
            else
            {

                // The other weapons get a narrower right limit (0.231532) than silenced or knife
                // (0.3).
                @object.transform.position = new Vector3(
                Mathf.Clamp(@object.transform.position.x, -0.268468f, 0.231532f),
                @object.transform.position.y,
                @object.transform.position.z);

                // Here the height is free but kept between 0.38 and 0.44.
                @object.transform.position = new Vector3(
                @object.transform.position.x,
                Mathf.Clamp(@object.transform.position.y, 0.38f, 0.44f),
                @object.transform.position.z);
            }
        }
        else
        {
            // When not zoomed in, any other mode leaves the view where it was.
            if (silenced || knifeActive)
            {
                Vector3 directionTouch = cameraTransform.TransformDirection(new Vector3(moveTouchPad.position.x, moveTouchPad.position.y, 0));
                // We get the direction of the rotation

                Vector2 swipeDirectionComponent = new Vector2(Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
                // Here we get range of the rotation based on the value of the thumbstick on each axis

                directionTouch *= speed * (swipeDirectionComponent.x > swipeDirectionComponent.y ? swipeDirectionComponent.x : swipeDirectionComponent.y);
                // We setup the rotation pan

                directionTouch *= Time.deltaTime;
                // And apply the time in the delta

                if (!followingGrenade)
                    @object.transform.position += directionTouch * thumbstickDirection;
                // Finally make the magic happens

                if (!followingGrenade)
                {
                    @object.transform.position = new Vector3(
                    Mathf.Clamp(@object.transform.position.x, -0.02f, 0.1f),
                    @object.transform.position.y,
                    @object.transform.position.z);
                }
                else
                {
                    // While following a grenade, no thumbstick step is added, but the position is
                    // still clamped. The upper limit of 5 leaves room for the grenade-following
                    // position.
                    @object.transform.position = new Vector3(
                    Mathf.Clamp(@object.transform.position.x, -0.02f, 5f),
                    @object.transform.position.y,
                    @object.transform.position.z);
                }

                // Height is fixed in every zoomed-out mode, with or without a grenade.
                @object.transform.position = new Vector3(
                @object.transform.position.x,
                0.3999996f,
                @object.transform.position.z);
            }
        }
    }

    /// <summary>
    /// The coroutines are started on the thumbstick's own component, so they run with it rather
    /// than with this camera. Zooming in shows the thumbstick, and zooming out hides it.
    /// </summary>
    public virtual void SetZoom(bool i)
    {
        zoomedIn = i;
        if (zoomedIn)
            moveTouchPad.StartCoroutine(moveTouchPad.FlashGUI());
        else
            moveTouchPad.StartCoroutine(moveTouchPad.HideGUI());
    }

    public virtual void SetNavigate(bool canMove)
    {
        canNavigate = canMove;
    }
}
