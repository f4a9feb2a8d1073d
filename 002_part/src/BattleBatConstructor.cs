/*
 * Drives a bat that the player swings by shaking the device. FixedUpdate high-pass filters the
 * accelerometer and, past a threshold and a 1.25 s cooldown, starts either the Swing or the
 * Breakage coroutine. The shared fields broken, barbWireOn and shake tie these together: shake
 * builds up swing strength until a break, broken blocks further breaks and the barb-wire toggle,
 * and Breakage clears both after its reset delay. Update handles taps: the first release only sets
 * firstTouch, and after that taps toggle the barb-wire skin or leave through the back panel, as
 * Escape does.
 */
using System;
using System.Collections;
using UnityEngine;


[Serializable]
public class BattleBatConstructor : MonoBehaviour
{
    /// <summary>
    /// Set by the first mouse release; until then Escape, presses and the barb-wire toggle are all
    /// ignored.
    /// </summary>
    public bool firstTouch;

    public GameObject batBody;

    public GameObject batNormal;

    public GameObject batBarbWire;

    public GameObject barbWireButton;

    public GameObject brokenTopNorm;

    public GameObject brokenTopBarb;

    public GameObject brokenBottom;

    public ParticleEmitter shards;

    /// <summary>
    /// True from the moment a break starts until Breakage finishes its reset; while set, swings
    /// play the broken hit sound and shake stops growing.
    /// </summary>
    public bool broken;

    /// <summary>
    /// Chooses which intact mesh and which broken top are shown, and whether a swing with an intact
    /// bat plays the barb-wire hit.
    /// </summary>
    public bool barbWireOn;

    public AudioClip breakSound;

    public AudioClip hitOne;

    public AudioClip hitTwo;

    public AudioClip hitThree;

    public AudioClip hitFour;

    public AudioClip hitBroken;

    public AudioClip whoosh;

    public AudioClip barbWireHit;

    public AudioClip barbWireActivate;

    public GUITexture GUIPanel;

    /// <summary>
    /// Holds the last pointer position boxed as an object; readers cast it back to Vector3, so it
    /// must be set before CheckBackToGunSelection runs.
    /// </summary>
    private object fingerPos;

    public Camera mainCamera;

    public Transform cameraTransform;

    public GUITexture guiPanel;

    private int downX;

    private int downY;

    private int upX;

    private int upY;

    private int mouseX;

    private int mouseY;

    private float touch1;

    private float touch2;

    private float touch3;

    public AudioClip explode;

    public AudioClip pinDrop;

    public AudioClip pinPull;

    public AudioClip handleFly;

    public AudioClip menuSound1;

    public AudioClip menuSound2;

    public GUITexture tutorialText;

    public Texture2D tutorialStep1;

    public Texture2D tutorialStep2;

    public Texture2D tutorialStep3;

    public Texture2D tutorialStep4;

    public GUITexture TutorialHandle;

    public GUITexture TutorialArrow;

    public int tutorialStep = 1;

    public bool isTutorialOn;

    public bool arrowAnimating;

    public float arrowDestination;

    public bool isFiring;

    /// <summary>
    /// While true, FixedUpdate starts no swing or break.
    /// </summary>
    public bool isBusy;

    public bool userSliding;

    public bool pinPulledOut;

    public bool pin2PulledOut;

    public bool ringAtRest;

    public bool handleOn = true;

    public bool exploded;

    public bool pinDropped;

    public bool pin2Dropped;

    public bool handleHeldDown;

    public bool slideOffsetCalc;

    public float slideOffset;

    public float slideCalc;

    public float slideReturnPosition;

    /// <summary>
    /// Low-pass filtered acceleration per axis, blended 10% new and 90% old on each physics step in
    /// FixedUpdate.
    /// </summary>
    public float myAccelerometer1;

    public float myAccelerometer2;

    public float myAccelerometer3;

    /// <summary>
    /// Time.time of the last swing or break, used for the 1.25 s cooldown.
    /// </summary>
    public float lastTime;

    /// <summary>
    /// Running integer total of swing strengths; reaching 12 turns the next qualifying shake into a
    /// break, and Breakage resets it to 0.
    /// </summary>
    public int shake;

    public int handleFingerId = 999;

    public int pinFingerId = 444;

    public int pin2FingerId = 555;

    public float animationFrameTime = 0.016f;

    public Vector3 originalCameraPosition;

    public Transform pinTransform;

    public Vector3 originalPinPosition;

    public Vector3 originalPinRotation;

    public Transform pin2Transform;

    public Vector3 originalPin2Position;

    public Vector3 originalPin2Rotation;

    public Transform handleTransform;

    public Vector3 originalHandlePosition;

    public Transform ringTransform;

    public Vector3 originalRingRotation;

    public Vector2 touchLocation;

    public Vector2 previousTouchLocation;

    public Vector2 touchLocation2;

    public Vector2 previousTouchLocation2;

    public float speed = 5;

    /// <summary>
    /// Pausing sets a continue-session value of 120000 ms before ending the FlurryAndroid session;
    /// resuming starts a new one.
    /// </summary>
    public virtual void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            FlurryAndroid.setContinueSessionMillis(120000L);
            FlurryAndroid.onEndSession();
        }
        else
        {
            FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
        }
    }

    /// <summary>
    /// Caches the camera transform and its start position, forces landscape and normal time scale,
    /// and parents the shard emitter to the bat body so the shards follow the bat.
    /// </summary>
    public virtual void Start()
    {
        FlurryAndroid.onPageView();
        FlurryAndroid.logEvent("Launched Gun - Battle Bat", false);
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        originalCameraPosition = mainCamera.transform.position;
        cameraTransform = mainCamera.transform;
        shards.transform.parent = batBody.transform;
        Time.timeScale = 1;
    }

    public virtual void FixedUpdate()
    {
        // Subtracting each filtered value leaves only sudden changes: from rest with all filters
        // at 0, a jump to x = 2 gives a filter value of 0.2 and an offset of 1.8, so move is 1.8.
        myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
        // The y and z filters blend against their own previous values, and each offset below
        // subtracts the filter value of its own axis.
        myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
        myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
        float xOffset = Input.acceleration.x - myAccelerometer1;
        float yOffset = Input.acceleration.y - myAccelerometer2;
        float zOffset = Input.acceleration.z - myAccelerometer3;
        float move = Mathf.Sqrt(xOffset * xOffset + yOffset * yOffset + zOffset * zOffset);
        // A swing needs a move of at least 1.65, 1.25 s since the last one and isBusy clear; a
        // move above 3 breaks the bat at once.
        if (move >= 1.650000f && Time.time > lastTime + 1.25f && !isBusy)
        {
            if (move > 3.000000f && !broken)
            {
                broken = true;
                StartCoroutine(Breakage());
                lastTime = Time.time;
            }
            else
            {
                // A moderate shake breaks the bat once the total reaches 12; while the bat is
                // broken both break branches fail, so it only swings.
                if (shake >= 12 && !broken)
                {
                    broken = true;
                    StartCoroutine(Breakage());
                    lastTime = Time.time;
                }
                else
                {
                    if (!broken)
                    {
                        // The cast drops the fraction of the running sum: shake 0 plus a move of
                        // 1.8 gives 1, so twelve swings of 1.8 are needed before the next one
                        // breaks.
                        shake = (int)(shake + move);
                    }
                    StartCoroutine(Swing());
                    lastTime = Time.time;
                }
            }
        }
    }

    public virtual void Update()
    {
        // Escape and the back panel both store the target scene name under LoadLevel and then load
        // the Loading scene.
        if (Input.GetKeyUp(KeyCode.Escape) && firstTouch)
        {
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            this.audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }
        if (Input.GetMouseButtonDown(0) && firstTouch)
        {
            // fingerPos must be stored before CheckBackToGunSelection, which hit-tests against it.
            fingerPos = Input.mousePosition;
            downX = (int)Input.mousePosition.x;
            downY = (int)Input.mousePosition.y;
            CheckBackToGunSelection();
        }
        // The very first release only sets firstTouch, so the tap that starts play never toggles
        // the barb wire.
        if (Input.GetMouseButtonUp(0))
        {
            if (firstTouch)
            {
                upX = (int)Input.mousePosition.x;
                upY = (int)Input.mousePosition.y;
                fingerPos = Input.mousePosition;
                // The toggle is blocked while broken, so the skin cannot change between a break
                // and its reset.
                if (barbWireButton.guiTexture.HitTest((Vector3) fingerPos) && !broken)
                {
                    if (!barbWireOn)
                    {
                        this.audio.PlayOneShot(barbWireActivate);
                        batNormal.renderer.enabled = false;
                        batBarbWire.renderer.enabled = true;
                        barbWireOn = true;
                    }
                    else
                    {
                        this.audio.PlayOneShot(barbWireActivate);
                        batBarbWire.renderer.enabled = false;
                        batNormal.renderer.enabled = true;
                        barbWireOn = false;
                    }
                }
            }
            else
            {
                firstTouch = true;
            }
        }
    }

    /// <summary>
    /// Picks a direction from the raw x tilt and plays the swing animation. It waits 0.25 s before
    /// the impact sound, then 0.5 s more before the return animation; the 0.75 s total fits inside
    /// the 1.25 s cooldown in FixedUpdate.
    /// </summary>
    public virtual IEnumerator Swing()
    {
        this.audio.PlayOneShot(whoosh);
        // An x above -0.2 swings right; an x at or below -0.2 swings left.
        if (!(Input.acceleration.x <= -0.200000f))
        {
            batBody.animation.Play("SwingRight");
            yield return new WaitForSeconds(0.25f);
            if(barbWireOn && !broken)
            {
                this.audio.PlayOneShot(barbWireHit);
            }
            else
            {
                if(!broken)
                {
                    int hitNumRight = 0;
                    // The int overload excludes the maximum, giving 0 to 3, so each of the four
                    // hit clips can play.
                    hitNumRight = UnityEngine.Random.Range(0,4);
                    switch(hitNumRight)
                    {
                    case 0:
                        this.audio.PlayOneShot(hitOne);
                        break;
                    case 1:
                        this.audio.PlayOneShot(hitTwo);
                        break;
                    case 2:
                        this.audio.PlayOneShot(hitThree);
                        break;
                    case 3:
                        this.audio.PlayOneShot(hitFour);
                        break;
                    }
                }
                else
                {
                    this.audio.PlayOneShot(hitBroken);
                }
            }
            yield return new WaitForSeconds(0.5f);
            batBody.animation.Play("ReturnRight");
        }
        else
        {
            batBody.animation.Play("SwingLeft");
            yield return new WaitForSeconds(0.25f);
            if(barbWireOn && !broken)
            {
                this.audio.PlayOneShot(barbWireHit);
            }
            else
            {
                if(!broken)
                {
                    int hitNumLeft = 0;
                    hitNumLeft = UnityEngine.Random.Range(0,4);
                    switch(hitNumLeft)
                    {
                    case 0:
                        this.audio.PlayOneShot(hitOne);
                        break;
                    case 1:
                        this.audio.PlayOneShot(hitTwo);
                        break;
                    case 2:
                        this.audio.PlayOneShot(hitThree);
                        break;
                    case 3:
                        this.audio.PlayOneShot(hitFour);
                        break;
                    }
                }
                else
                {
                    this.audio.PlayOneShot(hitBroken);
                }
            }
            yield return new WaitForSeconds(0.5f);
            batBody.animation.Play("ReturnLeft");
        }
    }

    /// <summary>
    /// Breaks the bat in stages: the return animation, then shards and broken pieces after 0.065 s,
    /// the hit and break sounds, hiding the top after 0.4 s more, and after 5 s restoring the
    /// intact mesh that matches barbWireOn and clearing broken.
    /// </summary>
    public virtual IEnumerator Breakage()
    {
        if (!(Input.acceleration.x <= -0.200000f))
        {
            batBody.animation.Play("BreakReturnRight");
        }
        else
        {
            batBody.animation.Play("BreakReturnLeft");
        }
        yield return new WaitForSeconds(0.065f);
        shards.emit = true;
        if (!barbWireOn)
        {
            batNormal.renderer.enabled = false;
            brokenTopNorm.renderer.enabled = true;
        }
        else
        {
            batBarbWire.renderer.enabled = false;
            brokenTopBarb.renderer.enabled = true;
        }
        brokenBottom.renderer.enabled = true;
        yield return new WaitForSeconds(0.25f);
        this.audio.PlayOneShot(hitFour);
        // Waiting one frame plays the break sound just after the hit sound rather than at the same
        // moment.
        yield return null;
        this.audio.PlayOneShot(breakSound);
        yield return new WaitForSeconds(0.4f);
        brokenTopNorm.renderer.enabled = false;
        brokenTopBarb.renderer.enabled = false;
        shards.emit = false;
        // Clearing shake here means the restored bat has to build up its total again.
        shake = 0;
        yield return new WaitForSeconds(5);
        isBusy = true;
        batBody.animation.Play("BatReset");
        if (barbWireOn)
        {
            batBarbWire.renderer.enabled = true;
            batNormal.renderer.enabled = false;
        }
        else
        {
            batNormal.renderer.enabled = true;
            batBarbWire.renderer.enabled = false;
        }
        brokenBottom.renderer.enabled = false;
        // broken is cleared only after the reset, about 5.7 s after the break began, so swings in
        // between play the broken hit sound.
        broken = false;
        isBusy = false;
    }

    /// <summary>
    /// Leaves for the scene loader when the stored pointer position hits the back panel.
    /// </summary>
    public virtual void CheckBackToGunSelection()
    {
        if (GUIPanel.guiTexture.HitTest((Vector3) fingerPos))
        {
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            this.audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }
    }

    public virtual void Main()
    {
    }
}
