/*
 * Drives an interactive touch model of a submachine gun in Unity. Update reads touches and sends
 * them, by menu mode, either to hit tests on GUI textures or to raycasts against the colliders
 * named SlideControl, StockControl, MagazineControl and TriggerControl. Coroutines then play the
 * matching animations, sounds and camera moves. Ammunition is a magazine count plus a separate
 * chambered flag: racking the slide chambers a round, a held trigger keeps firing through
 * ConstantFireTimer, and an empty magazine is dropped, replaced and seated by dragging or by the
 * reload button. Shared flags such as isBusy, isFiring, zooming and movingToOtherSide decide which
 * actions may start, and slowMoFactor is folded into lerp rates and waits so slow motion keeps its
 * on-screen pacing.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class UziConstructor : MonoBehaviour
{
    /// <summary>
    /// Gates all touch handling in Update. While it is false, presses and drags are ignored, and
    /// the next release only sets it back to true instead of doing the normal release work.
    /// </summary>
    public bool firstTouch = true;

    /// <summary>
    /// Screen position of the latest press. Every Check* hit test reads this rather than the live
    /// mouse position, so it must be stored before those checks run.
    /// </summary>
    private Vector3 fingerPos;

    public UnityEngine.GameObject gunBody;

    public UnityEngine.GameObject slide;

    public UnityEngine.GameObject trigger;

    public UnityEngine.GameObject knife;

    public UnityEngine.GameObject innerBarrel;

    public UnityEngine.GameObject stockParent;

    public UnityEngine.GameObject stock;

    public UnityEngine.GameObject stockCollider;

    public bool stockExtended;

    public bool stockTouched;

    public bool stockMoving;

    /// <summary>
    /// World x of the first contact in a StockControl drag. SlideTouch extends or collapses the
    /// stock once the finger moves more than 0.05 past it.
    /// </summary>
    public float stockTouchPosition;

    /// <summary>
    /// Set to -0.09 while the stock is extended and to 0 when it is collapsed. Zoom adds it to the
    /// camera's x target when leaving the stock view.
    /// </summary>
    public float stockCameraOffset;

    public UnityEngine.GameObject newMuzzleFlash;

    public UnityEngine.GameObject clipFull;

    public UnityEngine.GameObject gunFront;

    public UnityEngine.GameObject gunBack;

    /// <summary>
    /// Copied each frame from the camera control's touch pad. While it is true, slide, stock and
    /// zoomed-in trigger drags are ignored, so the two controls do not fight over one finger.
    /// </summary>
    public bool touchPadInUse = false;

    public bool touchPadHidden = true;

    public bool ammoControlTouched;

    /// <summary>
    /// hit.point.y where the current magazine drag began. SlideTouch scales the distance from it by
    /// 10 to get ammoControlOffset.
    /// </summary>
    public float ammoControlOriginalPosition;

    public float ammoControlCurrentPosition;

    /// <summary>
    /// Magazine lifecycle: while attached, the magazine sits in the gun. Dragging it down detaches
    /// it, and with ammoOnscreen still true it falls in Update. Once it falls below y -10,
    /// GetNewAmmo raises newAmmoOnScreen and a replacement must be dragged into the seating window.
    /// </summary>
    public bool ammoAttached = true;

    public float ammoControlOffset;

    public float ammoControlAdjustedOffset;

    public float ammoCrateReturnPosition;

    public bool ammoOnscreen = true;

    public bool newAmmoOnScreen = false;

    public Transform ammoTransform;

    /// <summary>
    /// Extra per-frame fall distance for a released magazine. Update adds 0.015 to it on each frame
    /// of a fall and resets it to 0 once the magazine leaves the screen.
    /// </summary>
    public float ammoAcceleration = 0f;

    public bool ammoNeedsGuiding;

    /// <summary>
    /// Local position where a replacement magazine appears. The seating window in SlideTouch is
    /// reached by dragging away from this point.
    /// </summary>
    public Vector3 newAmmoReturnPosition;

    public float ammoControlOriginalPositionX;

    public float ammoControlCurrentPositionX;

    public float ammoControlOffsetX;

    /// <summary>
    /// A replacement magazine only starts falling after it has been grabbed once. This keeps a
    /// freshly spawned magazine in place until the user touches it.
    /// </summary>
    public bool newAmmoTouchedOnce;

    public bool gettingAmmo;

    public GameObject magazineCollider;

    public BoxCollider magazineBoxCollider;

    public GameObject otherColliders;

    public Camera mainCamera;

    public GUITexture otherSideGUI;

    public GUITexture topMenuGUI;

    public GUITexture GUISettingsButton;

    public Texture2D settingsButtonActiveGUI;

    public Texture2D settingsButtonInactiveGUI;

    public GUITexture GUIFireButton;

    public Texture2D fireButtonActiveGUI;

    public Texture2D fireButtonInactiveGUI;

    public GUITexture GUIZoomButton;

    public Texture2D zoomButtonActiveGUI;

    public Texture2D zoomButtonInactiveGUI;

    public GUITexture GUITutorialButton;

    public Texture2D tutorialButtonActiveGUI;

    public Texture2D tutorialButtonInactiveGUI;

    public GUITexture GUIControlCloseMenu;

    public GUITexture GUIControlReload;

    public GUITexture GUIControlSelectGun;

    public GUITexture settingsMenuGUI;

    public GUITexture accessoriesMenuGUI;

    public GUITexture slowMoGUI;

    public Texture2D slowMo2DTexture;

    public Texture2D fastMo2DTexture;

    public GUITexture unlimitedAmmoGUI;

    public Texture2D unlimitedAmmoTexture;

    public Texture2D limitedAmmoTexture;

    public GUITexture thumbstickControlGUI;

    public Texture2D regularControlTexture;

    public Texture2D invertedControlTexture;

    public GUITexture silencerAttachedGUI;

    public Texture2D silencerAttachedTexture;

    public Texture2D silencerDetachedTexture;

    public GUITexture knifeAttachedGUI;

    public GUITexture tutorialText;

    public Texture2D tutorialStep1;

    public Texture2D tutorialStep2;

    public Texture2D tutorialStep3;

    public Texture2D tutorialStep4;

    public GUITexture TutorialArrow;

    public GUITexture TutorialSlide;

    public GUITexture TutorialTrigger;

    public int tutorialStep = 1;

    public bool isTutorialOn;

    public bool arrowAnimating;

    public float arrowDestination;

    public bool firstBulletFired;

    public Transform cameraTransform;

    public GUITexture clipIndicator;

    public Texture2D ammoBumpReverse;

    public Texture2D ammoBump;

    /// <summary>
    /// Indicator textures, one for each count from 0 to 30. UpdateClip picks one of them from ammo.
    /// </summary>
    public Texture2D ammo30;

    public Texture2D ammo29;

    public Texture2D ammo28;

    public Texture2D ammo27;

    public Texture2D ammo26;

    public Texture2D ammo25;

    public Texture2D ammo24;

    public Texture2D ammo23;

    public Texture2D ammo22;

    public Texture2D ammo21;

    public Texture2D ammo20;

    public Texture2D ammo19;

    public Texture2D ammo18;

    public Texture2D ammo17;

    public Texture2D ammo16;

    public Texture2D ammo15;

    public Texture2D ammo14;

    public Texture2D ammo13;

    public Texture2D ammo12;

    public Texture2D ammo11;

    public Texture2D ammo10;

    public Texture2D ammo9;

    public Texture2D ammo8;

    public Texture2D ammo7;

    public Texture2D ammo6;

    public Texture2D ammo5;

    public Texture2D ammo4;

    public Texture2D ammo3;

    public Texture2D ammo2;

    public Texture2D ammo1;

    public Texture2D ammo0;

    private int downX;

    private int downY;

    private int upX;

    private int upY;

    private int mouseX;

    private int mouseY;

    private float touch1;

    private float touch2;

    private float touch3;

    public AudioClip gunShot;

    public AudioClip silencedGunShot;

    public AudioClip pullBack;

    public AudioClip letGo;

    public AudioClip emptyClick;

    public AudioClip shellEmpty;

    public AudioClip shellEmpty2;

    public AudioClip shellEmpty3;

    public AudioClip shellFull;

    public AudioClip reload1;

    public AudioClip reload2;

    public AudioClip reload3;

    public AudioClip menuSound1;

    public AudioClip menuSound2;

    public AudioClip stockSlide;

    /// <summary>
    /// Set by a press on the fire button, the trigger collider or a zoomed-in trigger drag, and
    /// cleared on any release. CheckAutoFire only fires while it is set, and the shake handler
    /// won't fire while it is set.
    /// </summary>
    public bool triggerHeldDown;

    /// <summary>
    /// True for 0.11 s after each release. While it is set, a new press does not refresh
    /// currentTapReference, so a quick re-tap fires one shot without starting an auto-fire chain.
    /// </summary>
    public bool autoFireHold;

    public bool isSettingsMenu;

    public bool isAccessoriesMenu;

    public bool isSwiping;

    /// <summary>
    /// True for 0.2 s after each trigger press, via triggerHold. It blocks new button, shake and
    /// trigger-collider shots, and blocks EjectBullet when racking.
    /// </summary>
    public bool isFiring;

    public bool isBusy;

    public bool isBumping;

    public bool isReturningCamera;

    public bool userSliding;

    public bool triggerSliding;

    /// <summary>
    /// Whether a round sits in the chamber, separate from ammo. Closing the slide sets it when the
    /// magazine has rounds, and dry-fire paths clear it.
    /// </summary>
    public bool chambered;

    public bool unlimitedAmmo;

    public bool regularThumbstick;

    public bool triggerPulledBack;

    public bool silenced;

    public bool knifeActive;

    public bool textureFiltered;

    public bool slideReturned = false;

    public bool isOpen;

    public bool movingToOtherSide;

    public bool zooming;

    public bool zoomedIn;

    public bool zoomedOut;

    public bool isSlowMo;

    public bool slideOffsetCalc;

    public bool triggerOffsetCalc;

    /// <summary>
    /// Serves as the "bolt cocked" flag. It is set when the slide is dragged past the open
    /// threshold or when Reload or Bump open the gun. PrepFireGun only fires while it is set, and
    /// closing the slide or dry-firing clears it.
    /// </summary>
    public bool hammerSoundHasTriggered;

    /// <summary>
    /// Set when a fresh magazine is in and must still be bumped home. While it is set, the reload
    /// button, a magazine touch or a shake all run Bump instead of their normal action.
    /// </summary>
    public bool needsBump;

    public bool topLock;

    public bool viewNormal = true;

    /// <summary>
    /// Z offset added to every camera target. It is 0 for the front view and 3.5 for the back view,
    /// and ToggleOtherSide uses 1.72 as the midpoint during the switch.
    /// </summary>
    public float viewDifferentOffset;

    public float viewHeightJumpOffset;

    public float globalTriggerReturnPosition;

    /// <summary>
    /// Rounds left in the magazine, from 0 to 30. It does not count the chambered round, and it is
    /// decremented each time the slide closes on a round and each time a shot is fired.
    /// </summary>
    public int ammo = 30;

    public int zoomDirection;

    public int zoomPivot;

    /// <summary>
    /// Tap token, incremented on every release. An auto-fire chain keeps going only while this
    /// still equals currentTapReference, so any release ends the chain.
    /// </summary>
    public int triggerTapReference;

    public int currentTapReference;

    /// <summary>
    /// Next shell object to use, from 1 to 14. EjectShell takes the matching shell and then wraps
    /// the value round-robin.
    /// </summary>
    public int ejectShellReference = 1;

    public int ejectBulletReference = 1;

    public float slideOffset;

    public float slideCalc;

    /// <summary>
    /// World x of the slide at rest, sampled by cacheReturnPosition. Slide drag positions and the
    /// close threshold are measured against it.
    /// </summary>
    public float slideReturnPosition;

    public float triggerOffset;

    public float triggerCalc;

    public float triggerReturnPosition;

    /// <summary>
    /// Equals Time.timeScale: 1 in normal play and 0.25 in slow motion. Lerp rates are divided by
    /// it and coroutine waits are multiplied by it.
    /// </summary>
    public float slowMoFactor;

    public float inputAcceleration;

    /// <summary>
    /// Low-pass filtered accelerometer axes. FixedUpdate subtracts them from the raw reading to
    /// isolate sudden shakes.
    /// </summary>
    public float myAccelerometer1;

    public float myAccelerometer2;

    public float myAccelerometer3;

    public float lastTime;

    public float topLockOffset;

    /// <summary>
    /// Seconds per frame for the shell and bullet spin animations. SlowMo sets it to 0.016 in
    /// normal play and 0.01 in slow motion.
    /// </summary>
    public float animationFrameTime;

    public Vector3 originalCameraPosition;

    public UziCameraControl cameraControlScript;

    public AnimatedTextureUV newMuzzleAnimationScript;

    public float speed = 5f;

    public Vector3 swipeVector = Vector3.zero;

    public float deceleration = 0.8f;

    public GameObject shell1;

    public GameObject shell2;

    public GameObject shell3;

    public GameObject shell4;

    public GameObject shell5;

    public GameObject shell6;

    public GameObject shell7;

    public GameObject shell8;

    public GameObject shell9;

    public GameObject shell10;

    public GameObject shell11;

    public GameObject shell12;

    public GameObject shell13;

    public GameObject shell14;

    public GameObject bullet1;

    public GameObject bullet2;

    public GameObject bullet3;

    public GameObject bullet4;

    public GameObject bullet5;

    public GameObject bullet6;

    public GameObject bullet7;

    public GameObject bullet8;

    /// <summary>
    /// Pools of AudioSources used round-robin by Flash and EjectShell, so rapid shots and shell
    /// drops can overlap instead of cutting each other off.
    /// </summary>
    public AudioSource[] soundMaker;

    public AudioSource[] shellSoundMaker;

    private int soundEmitter;

    private int shellSoundEmitter;

    public virtual void OnApplicationPause(bool paused)
    {
        bool isPaused = true;
        // When the app pauses, the analytics session is ended with a 120000 ms (two minute) window
        // in which a resume continues it. When the app resumes, a new session is started.
        if (paused == isPaused)
            {
                FlurryAndroid.setContinueSessionMillis(120000L);
                FlurryAndroid.onEndSession();
            }
        else
            FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
    }

    public virtual void Start()
    {
        FlurryAndroid.onPageView();
        FlurryAndroid.logEvent("Launched Gun - Mac10", false);
        Screen.orientation = ScreenOrientation.Landscape;
        // Every camera target in Update, Zoom, StockZoom and ReturnCamera is an offset from this
        // starting position.
        originalCameraPosition = mainCamera.transform.position;
        slowMoGUI.texture = fastMo2DTexture;
        ammo = 30;
        unlimitedAmmo = false;
        userSliding = false;
        triggerSliding = false;
        triggerPulledBack = false;
        // Parenting the stock to gunBody makes it move with the body's transform. The muzzle flash
        // is parented the same way further down.
        stockParent.transform.parent = gunBody.transform;
        StartCoroutine(cacheReturnPosition());
        cameraTransform = mainCamera.transform;
        isSettingsMenu = false;
        settingsMenuGUI.enabled = false;
        slowMoGUI.enabled = false;
        unlimitedAmmoGUI.enabled = false;
        thumbstickControlGUI.enabled = false;
        // GetFloat returns 0 when the key has never been saved, so a first run falls into the
        // regular (1) branch.
        float direction = PlayerPrefs.GetFloat("thumbstickDirection");
        if (direction == -1f)
            {
                cameraControlScript.thumbstickDirection = -1f;
                thumbstickControlGUI.texture = invertedControlTexture;
                regularThumbstick = false;
            }
        else
            {
                cameraControlScript.thumbstickDirection = 1f;
                thumbstickControlGUI.texture = regularControlTexture;
                regularThumbstick = true;
            }
        newMuzzleFlash.transform.parent = gunBody.transform;
        // Time.timeScale is global and survives scene loads, so it is reset here in case slow
        // motion was on when the last scene was left.
        Time.timeScale = 1f;
        slowMoFactor = 1;
    }

    public virtual IEnumerator cacheReturnPosition()
    {
        // Rest positions are sampled 0.2 s after Start. Until then slideReturnPosition and the
        // trigger rest values read 0 and ammoTransform is unset.
        yield return new WaitForSeconds(0.2f);
        slideReturnPosition = slide.transform.position.x;
        triggerReturnPosition = trigger.transform.localPosition.x;
        globalTriggerReturnPosition = trigger.transform.position.x;
        ammoTransform = clipFull.transform;
        // Parenting the magazine collider to the clip makes it travel with the magazine while the
        // magazine is dragged or falls.
        magazineCollider.transform.parent = ammoTransform;
        ammoCrateReturnPosition = ammoTransform.localPosition.y;
        newAmmoReturnPosition = new Vector3(-1.667f, -3.2518f, -0.0704f);
    }

    public virtual void FixedUpdate()
    {
        // Each axis is an exponential moving average that keeps 90% of the old value. Subtracting
        // it from the raw reading leaves only the sudden change.
        myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
        myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
        myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
        float deltaX = Input.acceleration.x - myAccelerometer1;
        float deltaY = Input.acceleration.y - myAccelerometer2;
        float deltaZ = Input.acceleration.z - myAccelerometer3;
        float shake = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
        // Example: with the filter at rest on (0, 0, -1), a reading of (2, 0, -1) moves the filter
        // x to 0.2 and gives a shake of 1.8, so nothing happens. A reading of (2.5, 0, -1) gives
        // 2.25, which passes the 2.2 threshold.
        if (shake >= 2.2f)
            {
                // The 0.5 s debounce stops a single jolt, which spans several physics steps, from
                // firing or bumping more than once.
                if (Time.time > lastTime + 0.5f)
                {
                    if (!needsBump && !isFiring && !isBusy && !triggerHeldDown)
                        FireFromButton();
                    // A shake also seats a fresh magazine, in the same way as the reload button.
                    if (needsBump)
                        {
                            needsBump = false;
                            StartCoroutine(Bump());
                        }
                    lastTime = Time.time;
                }
            }
    }

    public virtual void Update()
    {
        bool aied = true;
        touchPadInUse = cameraControlScript.moveTouchPad.touchPadInUse;
        touchPadHidden = cameraControlScript.moveTouchPad.touchPadHidden;
        // Camera easing by view state. In the normal view without the stock, the camera eases
        // toward its full offset. With the stock extended, or when zoomed in, only z is eased, so
        // StockZoom and Zoom own x and y. In the zoomed-out stock view, the camera eases toward an
        // x offset of -0.182.
        if (!zoomedIn)
            {
                if (!zoomedOut)
                    {
                        if (stockExtended == false)
                            {
                                // Time.deltaTime is scaled by timeScale, so dividing by
                                // slowMoFactor cancels slow motion. At 60 fps the factor is about
                                // 0.42 per frame in both modes.
                                if (mainCamera.transform.position != originalCameraPosition + new Vector3(0f, 0f, viewDifferentOffset))
                                    cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
                            }
                        else if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
                            {
                                float behindView = UnityEngine.Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
                                Vector3 behindViewPosition = cameraTransform.position;
                                behindViewPosition.z = behindView;
                                cameraTransform.position = behindViewPosition;
                            }
                    }
                else if (mainCamera.transform.position != originalCameraPosition + new Vector3(-0.182f, 0f, viewDifferentOffset))
                    cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.182f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
            }
        else if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
            {
                float behindView2 = UnityEngine.Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
                Vector3 behindViewPosition2 = cameraTransform.position;
                behindViewPosition2.z = behindView2;
                cameraTransform.position = behindViewPosition2;
            }
        // Back leaves for the loading scene, with the next level name stored in PlayerPrefs. The
        // Menu key opens the settings menu instead.
        if (Input.GetKeyUp(KeyCode.Escape) && firstTouch)
            {
                Time.timeScale = 1f;
                PlayerPrefs.SetString("LoadLevel", "GunSelection4");
                audio.PlayOneShot(menuSound1);
                Application.LoadLevel("Loading");
            }
        if (Input.GetKeyUp(KeyCode.Menu) && firstTouch)
            {
                audio.PlayOneShot(menuSound1);
                StartCoroutine(ToggleSettings());
            }
        // A detached magazine falls only while it is not being held. Its per-frame drop grows by
        // 0.015 each frame, so falling 10 units from rest takes about 34 frames. The fall is
        // counted in frames, so it does not depend on time scale.
        if (!ammoAttached && ammoOnscreen)
            {
                if (!ammoControlTouched)
                    {
                        ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoTransform.localPosition.y - (0.05f + ammoAcceleration), ammoTransform.localPosition.z);
                        ammoAcceleration += 0.015f;
                    }
                // Once the old magazine is below y -10, a replacement is requested and the fall
                // speed is reset.
                if (ammoTransform.localPosition.y < -10)
                    {
                        ammoOnscreen = false;
                        StartCoroutine(GetNewAmmo());
                        ammoAcceleration = 0;
                    }
            }
        if (newAmmoOnScreen && !ammoAttached)
            {
                // The replacement magazine falls and respawns like the old one, but only after it
                // has been touched once.
                if (!ammoControlTouched && newAmmoTouchedOnce)
                    {
                        ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoTransform.localPosition.y - (0.05f + ammoAcceleration), ammoTransform.localPosition.z);
                        ammoAcceleration += 0.015f;
                    }
                if (ammoTransform.localPosition.y < -10)
                    {
                        newAmmoOnScreen = false;
                        StartCoroutine(GetNewAmmo());
                        ammoAcceleration = 0;
                        newAmmoTouchedOnce = false;
                    }
            }
        // The slide thresholds are checked every frame while the user is dragging the slide, using
        // slideCalc from SlideTouch.
        if (userSliding == aied)
            {
                // Passing x -0.055 cocks the gun once per pull: the slide snaps fully back to
                // -0.06, and the tutorial moves to trigger or reload. If a round was already
                // chambered, racking ejects it as a whole bullet.
                if (slideCalc < -0.055f && !hammerSoundHasTriggered)
                    {
                        isOpen = true;
                        slide.transform.position = new Vector3(-0.06f, slide.transform.position.y, slide.transform.position.z);
                        audio.PlayOneShot(pullBack);
                        hammerSoundHasTriggered = true;
                        if (ammo > 0)
                            TutorialStep(2);
                        else
                            TutorialStep(3);
                        if (chambered && !isFiring)
                            StartCoroutine(EjectBullet());
                    }
                // Returning within 0.01 of rest closes the bolt. A round is chambered only if the
                // magazine has one. Example: racking with 30 rounds leaves 29 plus one chambered,
                // and racking again ejects that round and chambers another, leaving 28.
                if (slideCalc > slideReturnPosition - 0.01f && hammerSoundHasTriggered)
                    {
                        isOpen = false;
                        hammerSoundHasTriggered = false;
                        slide.transform.position = new Vector3(slideReturnPosition, slide.transform.position.y, slide.transform.position.z);
                        if (ammo > 0)
                            {
                                chambered = true;
                                ammo--;
                                UpdateClip();
                            }
                        else
                            chambered = false;
                        audio.PlayOneShot(letGo);
                        if (ammo > 0)
                            TutorialStep(1);
                        else
                            TutorialStep(3);
                    }
            }
        // Presses are sent to different checks depending on the menu state. On the gun screen,
        // tutorial, zoom, settings, fire, reload, collider, other-side checks all test the same
        // fingerPos.
        if (Input.GetMouseButtonDown(0) && firstTouch)
            {
                downX = (int)Input.mousePosition.x;
                downY = (int)Input.mousePosition.y;
                fingerPos = Input.mousePosition;
                if (!isSettingsMenu)
                    {
                        CheckTutorial();
                        CheckZoom();
                        CheckSettings();
                        CheckFireButton();
                        CheckReloadButton();
                        CheckColliders();
                        CheckOtherSide();
                    }
                else
                if (isAccessoriesMenu)
                    {
                        // Accessories menu: only the settings, close and gun-selection checks
                        // apply here.
                        CheckSettings();
                        CheckCloseSettings();
                        CheckBackToGunSelection();
                    }
                else
                    {
                        // Settings menu: the toggles are checked before CheckCloseSettings, so a
                        // tap on a toggle changes it while a tap outside the menu closes it.
                        CheckSlowMo();
                        CheckLimitedAmmo();
                        CheckThumbstick();
                        CheckCloseSettings();
                        CheckSettings();
                        CheckBackToGunSelection();
                    }
            }
        if (Input.GetMouseButtonUp(0))
            {
                if (firstTouch)
                    {
                        // Bumping the tap token ends any running auto-fire chain, and AutoFireHold
                        // opens the 0.11 s window that keeps the next press from restarting one.
                        triggerTapReference++;
                        triggerHeldDown = false;
                        StartCoroutine(AutoFireHold());
                        upX = (int)Input.mousePosition.x;
                        upY = (int)Input.mousePosition.y;
                        GUIFireButton.texture = fireButtonInactiveGUI;
                        if (!isSettingsMenu)
                            {
                                // A slide released after it passed the open threshold stays locked
                                // back. A slide released before that snaps home, and the letGo
                                // volume scales with how far it was pulled: slideCalc of -0.04
                                // gives a loudness of 0.04 / 0.08 = 0.5.
                                if (userSliding == aied)
                                    if (hammerSoundHasTriggered)
                                        topLock = true;
                                    else
                                    {
                                        float loudness = -slideCalc;
                                        loudness = Mathf.Clamp(loudness, 0f, 0.08f);
                                        loudness /= 0.08f;
                                        userSliding = false;
                                        audio.PlayOneShot(letGo, loudness);
                                        topLock = false;
                                        topLockOffset = 0;
                                        isOpen = false;
                                        hammerSoundHasTriggered = false;
                                        slideOffsetCalc = false;
                                        slide.transform.position = new Vector3(slideReturnPosition, slide.transform.position.y, slide.transform.position.z);
                                    }
                                // The trigger always springs back to its rest x on release, and
                                // triggerPulledBack is cleared so the next zoomed drag can fire
                                // again.
                                triggerOffsetCalc = false;
                                triggerPulledBack = false;
                                stockTouched = false;
                                trigger.transform.localPosition = new Vector3(triggerReturnPosition, trigger.transform.localPosition.y, trigger.transform.localPosition.z);
                                // A magazine released while still attached snaps back to its rest
                                // height. The collider, which was enlarged for the drag, shrinks
                                // back to its normal size.
                                if (ammoControlTouched)
                                    {
                                        if (ammoAttached)
                                            ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoCrateReturnPosition, ammoTransform.localPosition.z);
                                        magazineBoxCollider.size = new Vector3(0.08f, 0.3f, 0.025f);
                                    }
                                ammoControlTouched = false;
                            }
                    }
                else
                    firstTouch = true;
            }
        // SlideTouch is started every frame while the finger is down, and each run does one
        // raycast. It only yields when it seats a magazine.
        if (Input.GetMouseButton(0) && firstTouch)
            {
                mouseX = (int)Input.mousePosition.x;
                mouseY = (int)Input.mousePosition.y;
                if (!isSettingsMenu)
                    StartCoroutine(SlideTouch());
            }
    }

    public virtual void CheckZoom()
    {
        if (GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming)
            {
                StartCoroutine(Zoom());
                cameraControlScript.SetNavigate(false);
            }
    }

    /// <summary>
    /// Switches to the stock view (zoomedOut). The field of view steps from 18.25 by 1 up to 26.25
    /// over nine waits of 0.016 × slowMoFactor, and then settles at 22 while the camera eases
    /// toward x -0.2.
    /// </summary>
    public virtual IEnumerator StockZoom()
    {
        zooming = true;
        zoomedIn = false;
        zoomedOut = true;
        cameraControlScript.zoomedIn = false;
        cameraControlScript.zoomedOut = true;
        cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
        float fov = 18.25f;
        while (fov < 27)
            {
                mainCamera.fieldOfView = fov;
                cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.2f, 0f, viewDifferentOffset), Time.deltaTime * 25);
                yield return new WaitForSeconds(0.016f * slowMoFactor);
                fov += 1;
            }
        mainCamera.fieldOfView = 22f;
        zooming = false;
    }

    public virtual void CheckBackToGunSelection()
    {
        if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
            {
                Time.timeScale = 1f;
                PlayerPrefs.SetString("LoadLevel", "GunSelection3");
                audio.PlayOneShot(menuSound1);
                Application.LoadLevel("Loading");
            }
    }

    /// <summary>
    /// Cycles the zoom states. From zoomedOut it goes to the normal view. From zoomedIn it goes to
    /// zoomedOut if the stock is extended, and to the normal view if not. From the normal view it
    /// goes to zoomedIn. Each wait is 0.016 × slowMoFactor of scaled time, which stays 0.016 s of
    /// real time in either speed mode.
    /// </summary>
    public virtual IEnumerator Zoom()
    {
        if (zoomedOut)
            {
                zooming = true;
                zoomedOut = false;
                cameraControlScript.zoomedOut = false;
                GUIZoomButton.texture = zoomButtonInactiveGUI;
                if (stockExtended)
                    cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
                // The field of view falls from 22 in steps of 0.35 while it is above 19, which is
                // nine frames, and then snaps to the normal 18.25. The camera x target picks up
                // stockCameraOffset.
                float fov = 22f;
                while (fov > 19)
                    {
                        mainCamera.fieldOfView = fov;
                        cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(stockCameraOffset, 0f, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
                        yield return new WaitForSeconds(0.016f * slowMoFactor);
                        fov -= 0.35f;
                    }
                mainCamera.fieldOfView = 18.25f;
                zooming = false;
            }
        else
        if (zoomedIn)
            {
                // With the stock out, leaving zoomedIn lands in the stock view. The field of view
                // runs from 9 up to 21 in 13 steps and ends at 22.
                if (stockExtended)
                    {
                        zooming = true;
                        GUIZoomButton.texture = zoomButtonInactiveGUI;
                        zoomedIn = false;
                        zoomedOut = true;
                        cameraControlScript.zoomedIn = false;
                        cameraControlScript.zoomedOut = true;
                        cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
                        float fov = 9;
                        while (fov < 22)
                            {
                                mainCamera.fieldOfView = fov;
                                cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.2f, 0f, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
                                yield return new WaitForSeconds(0.016f * slowMoFactor);
                                fov += 1;
                            }
                        mainCamera.fieldOfView = 22f;
                        zooming = false;
                    }
                else
                    {
                        // Without the stock, the field of view steps from 9 to 17 and ends at the
                        // normal 18.25. The camera position is left to Update.
                        zooming = true;
                        zoomedIn = false;
                        cameraControlScript.zoomedIn = false;
                        cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
                        GUIZoomButton.texture = zoomButtonInactiveGUI;
                        float fov = 9;
                        while (fov < 18)
                            {
                                mainCamera.fieldOfView = fov;
                                yield return new WaitForSeconds(0.016f * slowMoFactor);
                                fov += 1;
                            }
                        mainCamera.fieldOfView = 18.25f;
                        zooming = false;
                    }
            }
        else
            {
                // Zooming in hides the tutorial. The field of view goes from 18.2 down to 10.2 in
                // nine steps and ends at 9.175, while the camera rises 0.1.
                if (isTutorialOn)
                    ToggleTutorialObjects();
                zooming = true;
                zoomedIn = true;
                cameraControlScript.zoomedIn = true;
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
                GUIZoomButton.texture = zoomButtonActiveGUI;
                float fov = 18.2f;
                while (fov > 10)
                    {
                        mainCamera.fieldOfView = fov;
                        cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0f, 0.1f, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
                        yield return new WaitForSeconds(0.016f * slowMoFactor);
                        fov -= 1;
                    }
                mainCamera.fieldOfView = 9.175f;
                zooming = false;
            }
    }

    public virtual void CheckSlowMo()
    {
        if (slowMoGUI.guiTexture.HitTest(fingerPos))
            {
                SlowMo();
                cameraControlScript.SetNavigate(false);
            }
    }

    /// <summary>
    /// Toggles quarter-speed play. Time scale, slowMoFactor, the touch pad's factor, the muzzle
    /// animation flag, the audio pitch and the shell animation frame time all change together, and
    /// the other timing code relies on them matching.
    /// </summary>
    public virtual void SlowMo()
    {
        if (isSlowMo)
            {
                audio.PlayOneShot(menuSound1);
                isSlowMo = false;
                newMuzzleAnimationScript.isSlowMo = false;
                cameraControlScript.moveTouchPad.slowMoFactor = 1f;
                slowMoGUI.texture = fastMo2DTexture;
                audio.pitch = 1f;
                Time.timeScale = 1f;
                slowMoFactor = 1f;
                cameraControlScript.speed = 1f;
                animationFrameTime = 0.016f;
            }
        else
            {
                audio.PlayOneShot(menuSound2);
                isSlowMo = true;
                newMuzzleAnimationScript.isSlowMo = true;
                cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
                slowMoGUI.texture = slowMo2DTexture;
                Time.timeScale = 0.25f;
                slowMoFactor = 0.25f;
                audio.pitch = 0.75f;
                cameraControlScript.speed = 2f;
                animationFrameTime = 0.01f;
            }
    }

    public virtual void CheckLimitedAmmo()
    {
        if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos))
            {
                LimitAmmo();
                cameraControlScript.SetNavigate(false);
            }
    }

    /// <summary>
    /// Toggles unlimited ammunition. Turning it on also refills the magazine to 30, and UpdateClip
    /// keeps it topped up from then on.
    /// </summary>
    public virtual void LimitAmmo()
    {
        if (unlimitedAmmo)
            {
                audio.PlayOneShot(menuSound1);
                unlimitedAmmo = false;
                unlimitedAmmoGUI.texture = limitedAmmoTexture;
            }
        else
            {
                audio.PlayOneShot(menuSound2);
                unlimitedAmmo = true;
                unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
                ammo = 30;
                UpdateClip();
            }
    }

    public virtual void CheckThumbstick()
    {
        if (thumbstickControlGUI.guiTexture.HitTest(fingerPos))
            {
                SetThumbstick();
                cameraControlScript.SetNavigate(false);
            }
    }

    /// <summary>
    /// Flips the look direction and saves it in PlayerPrefs, where Start reads it back on the next
    /// launch.
    /// </summary>
    public virtual void SetThumbstick()
    {
        if (regularThumbstick)
            {
                audio.PlayOneShot(menuSound1);
                regularThumbstick = false;
                PlayerPrefs.SetFloat("thumbstickDirection", -1f);
                cameraControlScript.thumbstickDirection = -1f;
                thumbstickControlGUI.texture = invertedControlTexture;
            }
        else
            {
                audio.PlayOneShot(menuSound2);
                regularThumbstick = true;
                PlayerPrefs.SetFloat("thumbstickDirection", 1f);
                cameraControlScript.thumbstickDirection = 1f;
                thumbstickControlGUI.texture = regularControlTexture;
            }
    }

    /// <summary>
    /// Eases the camera back to the un-zoomed target over 31 steps of 0.016 × slowMoFactor. This
    /// lerp's rate is not divided by slowMoFactor.
    /// </summary>
    public virtual IEnumerator ReturnCamera()
    {
        isReturningCamera = true;
        int i = 1;
        while (i < 32)
            {
                cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0f, 0f, viewDifferentOffset), Time.deltaTime * 25);
                yield return new WaitForSeconds(0.016f * slowMoFactor);
                i++;
            }
        isReturningCamera = false;
    }

    public virtual void CheckOtherSide()
    {
        if (otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide)
            StartCoroutine(ToggleOtherSide());
    }

    /// <summary>
    /// Moves the view between the front and back of the gun in two stages. First the camera target
    /// is set to a midpoint (z 1.72, raised 0.175), and Update eases toward it for 0.25 ×
    /// slowMoFactor s. Then the visible models are swapped, the camera turns, and the final offset
    /// is set.
    /// </summary>
    public virtual IEnumerator ToggleOtherSide()
    {
        movingToOtherSide = true;
        if (viewNormal)
            {
                viewNormal = false;
                viewDifferentOffset = 1.72f;
                viewHeightJumpOffset = 0.175f;
                yield return new WaitForSeconds(0.25f * slowMoFactor);
                gunBody.renderer.enabled = false;
                innerBarrel.renderer.enabled = false;
                gunBack.renderer.enabled = true;
                if (isTutorialOn)
                    TutorialStep(tutorialStep);
                // A y rotation of 180 looks at the gun from behind, and the z offset of 3.5 places
                // the camera on that side.
                mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 180, mainCamera.transform.localEulerAngles.z);
                // A negative x scale mirrors the clip indicator so that it reads correctly from
                // the back. The bump texture is swapped for its reversed version as well.
                clipIndicator.transform.localScale = new Vector3(-0.0583f, 0.4166f, 1f);
                if (needsBump)
                    clipIndicator.texture = ammoBumpReverse;
                viewDifferentOffset = 3.5f;
                viewHeightJumpOffset = 0f;
            }
        else
            {
                viewNormal = true;
                viewDifferentOffset = 1.72f;
                viewHeightJumpOffset = 0.175f;
                yield return new WaitForSeconds(0.25f * slowMoFactor);
                gunBody.renderer.enabled = true;
                innerBarrel.renderer.enabled = true;
                gunBack.renderer.enabled = false;
                clipIndicator.transform.localScale = new Vector3(0.0583f, 0.4166f, 1f);
                if (needsBump)
                    clipIndicator.texture = ammoBump;
                if (isTutorialOn)
                    TutorialStep(tutorialStep);
                mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 0, mainCamera.transform.localEulerAngles.z);
                viewDifferentOffset = 0f;
                viewHeightJumpOffset = 0f;
            }
        movingToOtherSide = false;
    }

    public virtual void CheckSettings()
    {
        if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
            StartCoroutine(ToggleSettings());
    }

    /// <summary>
    /// Opens the settings menu, or closes the settings or accessories menu. isBusy stays set for
    /// one frame so that CheckSettings, FireFromButton and Reload cannot start in the same frame as
    /// the toggle.
    /// </summary>
    public virtual IEnumerator ToggleSettings()
    {
        isBusy = true;
        if (isSettingsMenu)
            {
                if (isAccessoriesMenu)
                    {
                        audio.PlayOneShot(menuSound1);
                        isSettingsMenu = false;
                        isAccessoriesMenu = false;
                        accessoriesMenuGUI.enabled = false;
                    }
                else
                    {
                        audio.PlayOneShot(menuSound1);
                        isSettingsMenu = false;
                        GUISettingsButton.texture = settingsButtonInactiveGUI;
                        settingsMenuGUI.enabled = false;
                        topMenuGUI.enabled = false;
                        slowMoGUI.enabled = false;
                        otherSideGUI.enabled = true;
                        unlimitedAmmoGUI.enabled = false;
                        thumbstickControlGUI.enabled = false;
                    }
            }
        else
            {
                audio.PlayOneShot(menuSound2);
                isSettingsMenu = true;
                GUISettingsButton.texture = settingsButtonActiveGUI;
                settingsMenuGUI.enabled = true;
                topMenuGUI.enabled = true;
                slowMoGUI.enabled = true;
                otherSideGUI.enabled = false;
                unlimitedAmmoGUI.enabled = true;
                thumbstickControlGUI.enabled = true;
                if (isTutorialOn)
                    ToggleTutorialObjects();
            }
        yield return null;
        isBusy = false;
    }

    /// <summary>
    /// Any tap outside the settings panel closes the menu, except a tap on the gun-selection
    /// button, which has its own handler.
    /// </summary>
    public virtual void CheckCloseSettings()
    {
        if (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos))
            StartCoroutine(ToggleSettings());
    }

    public virtual void CheckTutorial()
    {
        if (GUITutorialButton.guiTexture.HitTest(fingerPos))
            ToggleTutorialObjects();
    }

    /// <summary>
    /// Turning the tutorial on first cancels slow motion and backs out of zoomedIn through Zoom,
    /// then shows the hint for the current step. Turning it off fades out whichever hint overlays
    /// are still visible.
    /// </summary>
    public virtual void ToggleTutorialObjects()
    {
        if (!isTutorialOn)
            {
                if (isSlowMo)
                    SlowMo();
                GUITutorialButton.texture = tutorialButtonActiveGUI;
                isTutorialOn = true;
                tutorialText.enabled = true;
                if (zoomedIn)
                    StartCoroutine(Zoom());
                TutorialStep(tutorialStep);
            }
        else
            {
                isTutorialOn = false;
                tutorialText.enabled = false;
                TutorialArrow.enabled = false;
                GUITutorialButton.texture = tutorialButtonInactiveGUI;
                if (TutorialTrigger.enabled)
                    StartCoroutine(FadeOut(TutorialTrigger));
                if (TutorialSlide.enabled)
                    StartCoroutine(FadeOut(TutorialSlide));
            }
    }

    /// <summary>
    /// Eases the arrow toward arrowDestination every 0.016 s for as long as the tutorial is on and
    /// at step 1. TutorialStep resets its start point each time step 1 is entered.
    /// </summary>
    public virtual IEnumerator AnimateArrow()
    {
        TutorialArrow.enabled = true;
        Transform arrowTransform = TutorialArrow.transform;
        arrowAnimating = true;
        while (tutorialStep == 1 && isTutorialOn)
            {
                float toPos = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
                arrowTransform.position = new Vector3(toPos, arrowTransform.position.y, arrowTransform.position.z);
                yield return new WaitForSeconds(0.016f);
            }
        arrowAnimating = false;
    }

    /// <summary>
    /// A press on the fire button marks the trigger as held. It fires only when no reload or menu
    /// toggle is running and the last trigger press is more than 0.2 s old.
    /// </summary>
    public virtual void CheckFireButton()
    {
        if (GUIFireButton.guiTexture.HitTest(fingerPos))
            {
                // This press becomes the current tap unless it follows a release by less than 0.11
                // s.
                if (autoFireHold == false)
                    currentTapReference = triggerTapReference;
                triggerHeldDown = true;
                if (!isBusy && !isFiring)
                    FireFromButton();
            }
    }

    /// <summary>
    /// Runs after every release and holds autoFireHold for 0.11 s of scaled time.
    /// </summary>
    public virtual IEnumerator AutoFireHold()
    {
        autoFireHold = true;
        yield return new WaitForSeconds(0.11f);
        autoFireHold = false;
    }

    /// <summary>
    /// A press fires if the gun is cocked and clicks empty if it is not. With unlimited ammo and a
    /// magazine waiting for a bump, the chambered flag is cleared.
    /// </summary>
    public virtual void FireFromButton()
    {
        if (!isBusy)
            {
                if (hammerSoundHasTriggered)
                    PrepFireGun();
                else
                    audio.PlayOneShot(emptyClick);
                if (unlimitedAmmo)
                    {
                        if (needsBump)
                            {
                                chambered = false;
                            }
                    }
                StartCoroutine(triggerHold());
                GUIFireButton.texture = fireButtonActiveGUI;
            }
    }

    /// <summary>
    /// Continues auto fire 0.06 s of scaled time after a shot, which is about 16 shots per second.
    /// A full magazine of 30 empties in about 1.8 s, or four times as long in real time under slow
    /// motion.
    /// </summary>
    public virtual IEnumerator ConstantFireTimer()
    {
        yield return new WaitForSeconds(0.06f);
        if (triggerTapReference == currentTapReference)
            CheckAutoFire();
    }

    /// <summary>
    /// Fires the next round in a held-trigger chain and schedules the one after it. When the
    /// chamber is empty it dry-fires instead: FireEmpty plays and the bolt flags drop, so the next
    /// press only clicks until the slide is racked.
    /// </summary>
    public virtual void CheckAutoFire()
    {
        if (triggerHeldDown)
            {
                if (chambered)
                    {
                        FireGun();
                        StartCoroutine(ConstantFireTimer());
                        if (ammo == 0)
                            {
                                chambered = false;
                            }
                        if (ammo > 0)
                            {
                                ammo--;
                                UpdateClip();
                            }
                        if (unlimitedAmmo)
                            {
                                if (needsBump)
                                    {
                                        chambered = false;
                                    }
                            }
                    }
                else
                    {
                        gunBody.animation.Play("FireEmpty");
                        audio.PlayOneShot(letGo);
                        slideCalc = 0;
                        hammerSoundHasTriggered = false;
                        isOpen = false;
                    }
            }
    }

    /// <summary>
    /// With a fresh magazine waiting, the reload button bumps it home. Otherwise it starts Reload,
    /// unless the user is already dragging the magazine.
    /// </summary>
    public virtual void CheckReloadButton()
    {
        if (GUIControlReload.guiTexture.HitTest(fingerPos))
            if (!needsBump)
                {
                    cameraControlScript.SetNavigate(false);
                    if (!ammoControlTouched)
                        StartCoroutine(Reload());
                }
            else
                {
                    needsBump = false;
                    StartCoroutine(Bump());
                }
    }

    /// <summary>
    /// If a replacement magazine is waiting, it is seated at once. Otherwise the gun is opened if
    /// needed and the reload animation plays, ending with needsBump set so that the clip still has
    /// to be bumped home.
    /// </summary>
    public virtual IEnumerator Reload()
    {
        // The count is emptied when seating starts or the reload passes the busy check. The refill
        // comes from seating or from Bump.
        if (newAmmoOnScreen && ammoNeedsGuiding)
            {
                // Same seating sequence as a successful drag in SlideTouch: the insert animation
                // is picked from the bolt state, and the count is filled after 0.5 s.
                ammo = 0;
                audio.PlayOneShot(reload2);
                if (isOpen)
                    gunBody.animation.Play("InsertClip");
                else
                    gunBody.animation.Play("InsertClipClosed");
                ammoAttached = true;
                ammoOnscreen = true;
                newAmmoOnScreen = false;
                ammoNeedsGuiding = false;
                newAmmoTouchedOnce = false;
                ammoControlTouched = false;
                yield return new WaitForSeconds(0.5f);
                ammoAttached = true;
                ammo = 30;
                UpdateClip();
            }
        else
            {
                if (!isOpen)
                    {
                        gunBody.animation.Play("Open");
                        audio.PlayOneShot(pullBack);
                        isOpen = true;
                        hammerSoundHasTriggered = true;
                        yield return new WaitForSeconds(0.3f);
                    }
                // isBusy covers the 0.95 s reload animation. During that time fire presses, shakes
                // and the settings button do nothing.
                if (!isBusy && !isFiring)
                    {
                        isBusy = true;
                        ammo = 0;
                        gunBody.animation.Rewind("Reload");
                        gunBody.animation.Play("Reload");
                        audio.PlayOneShot(reload1);
                        yield return new WaitForSeconds(0.95f);
                        audio.PlayOneShot(reload2);
                        if (viewNormal)
                            clipIndicator.texture = ammoBump;
                        else
                            clipIndicator.texture = ammoBumpReverse;
                        clipFull.active = true;
                        isBusy = false;
                        // The indicator shows the bump texture, mirrored for the back view, until
                        // Bump runs.
                        needsBump = true;
                        TutorialStep(4);
                    }
            }
    }

    /// <summary>
    /// Seats a fresh magazine: opens the bolt first if it is closed, fills the count to 30, and
    /// plays the Bump animation. isBumping blocks magazine drags for the whole sequence.
    /// </summary>
    public virtual IEnumerator Bump()
    {
        isBumping = true;
        if (!isOpen)
            {
                gunBody.animation.Play("Open");
                audio.PlayOneShot(pullBack);
                isOpen = true;
                hammerSoundHasTriggered = true;
                yield return new WaitForSeconds(0.3f);
            }
        ammo = 30;
        UpdateClip();
        audio.PlayOneShot(reload3);
        gunBody.animation.Rewind("Bump");
        gunBody.animation.Play("Bump");
        yield return new WaitForSeconds(0.3f);
        // The tutorial goes to the trigger step when the gun is cocked and to the slide step when
        // it is not.
        if (hammerSoundHasTriggered)
            TutorialStep(2);
        else
            TutorialStep(1);
        isBumping = false;
    }

    /// <summary>
    /// Handles taps on the trigger model in the unzoomed view, using a 5-unit raycast from the
    /// touch. When zoomed in, the trigger is dragged through SlideTouch instead. The whole check is
    /// skipped while isFiring is set.
    /// </summary>
    public virtual void CheckColliders()
    {
        if (isFiring == false)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                hit = default(RaycastHit);
                if (Physics.Raycast(ray, out hit, 5f))
                    {
                        if (hit.collider.name == "TriggerControl" && !zoomedIn)
                            {
                                triggerHeldDown = true;
                                cameraControlScript.SetNavigate(false);
                                if (autoFireHold == false)
                                    currentTapReference = triggerTapReference;
                                if (!isBusy)
                                    {
                                        if (hammerSoundHasTriggered)
                                            PrepFireGun();
                                        else
                                            audio.PlayOneShot(emptyClick);
                                        if (unlimitedAmmo)
                                            {
                                                if (needsBump)
                                                    {
                                                        chambered = false;
                                                    }
                                            }
                                        StartCoroutine(triggerHold());
                                    }
                            }
                    }
            }
    }

    /// <summary>
    /// Decides from the magazine count alone. With ammo 0 it plays FireEmpty, clears chambered and
    /// closes the bolt flags. With rounds left and the gun cocked it fires, schedules auto fire,
    /// and decrements the count.
    /// </summary>
    public virtual void PrepFireGun()
    {
        if (ammo == 0)
            {
                chambered = false;
                gunBody.animation.Play("FireEmpty");
                audio.PlayOneShot(letGo);
                slideCalc = 0;
                hammerSoundHasTriggered = false;
                isOpen = false;
            }
        if (ammo > 0 && hammerSoundHasTriggered)
            {
                chambered = true;
                FireGun();
                StartCoroutine(ConstantFireTimer());
                if (ammo == 0)
                    {
                        chambered = false;
                    }
                if (ammo > 0)
                    {
                        ammo--;
                        UpdateClip();
                    }
            }
    }

    /// <summary>
    /// Plays the fire animation that matches the stock state, then starts the shell ejection and
    /// the muzzle flash and sound. It does not change ammo: callers decrement it after this
    /// returns.
    /// </summary>
    public virtual void FireGun()
    {
        if (isTutorialOn && !firstBulletFired)
            {
                firstBulletFired = false;
                StartCoroutine(FadeOut(TutorialTrigger));
            }
        if (ammo == 0)
            TutorialStep(3);
        if (stockExtended)
            {
                gunBody.animation.Rewind("Fire");
                gunBody.animation.Play("Fire");
            }
        else
            {
                gunBody.animation.Rewind("FireNoStock");
                gunBody.animation.Play("FireNoStock");
            }
        StartCoroutine(EjectShell());
        Flash();
    }

    /// <summary>
    /// Brings in a replacement magazine after 0.5 s. Its z rotation is reset, since dragging had
    /// tilted it. The appear animation is picked from the bolt state, and the flags are set so that
    /// SlideTouch starts guiding it.
    /// </summary>
    public virtual IEnumerator GetNewAmmo()
    {
        gettingAmmo = true;
        audio.PlayOneShot(reload3);
        clipIndicator.enabled = true;
        ammoTransform.localEulerAngles = new Vector3(ammoTransform.localEulerAngles.x, ammoTransform.localEulerAngles.y, 0);
        yield return new WaitForSeconds(0.5f);
        if (isOpen)
            gunBody.animation.Play("ClipAppear");
        else
            gunBody.animation.Play("ClipAppearClosed");
        newAmmoOnScreen = true;
        ammoNeedsGuiding = true;
        gettingAmmo = false;
    }

    /// <summary>
    /// Ejects a shell 0.065 s after a shot, using a pool of 14 shell objects in rotation. A shell
    /// drop sound follows after a random delay.
    /// </summary>
    public virtual IEnumerator EjectShell()
    {
        yield return new WaitForSeconds(0.065f);
        GameObject ejectedShell = null;
        int reference = ejectShellReference;
        if (reference == 1)
            ejectedShell = shell1;
        else
        if (reference == 2)
            ejectedShell = shell2;
        else
        if (reference == 3)
            ejectedShell = shell3;
        else
        if (reference == 4)
            ejectedShell = shell4;
        else
        if (reference == 5)
            ejectedShell = shell5;
        else
        if (reference == 6)
            ejectedShell = shell6;
        else
        if (reference == 7)
            ejectedShell = shell7;
        else
        if (reference == 8)
            ejectedShell = shell8;
        else
        if (reference == 9)
            ejectedShell = shell9;
        else
        if (reference == 10)
            ejectedShell = shell10;
        else
        if (reference == 11)
            ejectedShell = shell11;
        else
        if (reference == 12)
            ejectedShell = shell12;
        else
        if (reference == 13)
            ejectedShell = shell13;
        else
        if (reference == 14)
            ejectedShell = shell14;
        ejectedShell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f, 0f));
        ejectedShell.active = true;
        ejectedShell.animation.Rewind("Eject");
        ejectedShell.animation.Play("Eject");
        // Wraps the index from 14 back to 1: 13 % 14 + 1 = 14, then 14 % 14 + 1 = 1.
        ejectShellReference = ejectShellReference % 14;
        ejectShellReference = ejectShellReference + 1;
        int spinSpeed = 0;
        // In slow motion, the spin randomly skips every other frame.
        if (isSlowMo)
            spinSpeed = UnityEngine.Random.Range(0, 2);
        StartCoroutine(ShellSpin(ejectedShell, spinSpeed));
        // Random.Range with int arguments returns 0 to 5, so the drop sound comes 0.5 to 1.0 s
        // after the ejection.
        float waitTime = UnityEngine.Random.Range(0, 6);
        waitTime = waitTime / 10;
        yield return new WaitForSeconds(0.5f + waitTime);
        // Stop then Play restarts a pooled source that may still be playing. The emitter index
        // then wraps at the pool length.
        shellSoundMaker[shellSoundEmitter].Stop();
        shellSoundMaker[shellSoundEmitter].Play();
        shellSoundEmitter = shellSoundEmitter + 1;
        if (shellSoundEmitter == shellSoundMaker.Length)
            shellSoundEmitter = 0;
    }

    /// <summary>
    /// Steps a sprite sheet of eight columns (0.125 wide) down rows of 0.0625. The first eight rows
    /// play every column, or every other one when fast is 1, and six more rows play every other
    /// column. That is 88 frames normally, or 56 when fast.
    /// </summary>
    public virtual IEnumerator ShellSpin(GameObject shell, int fast)
    {
        yield return new WaitForSeconds(0.02f);
        float j = 0;
        float i;
        while (j < 8)
            {
                i = 0;
                while (i < 8)
                    {
                        shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
                        yield return new WaitForSeconds(animationFrameTime);
                        i = i + 1 + fast;
                    }
                j += 1;
            }
        j = 0;
        while (j < 6)
            {
                i = 0;
                while (i < 8)
                    {
                        shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
                        yield return new WaitForSeconds(animationFrameTime);
                        i += 2;
                    }
                j += 1;
            }
    }

    /// <summary>
    /// Plays 31 horizontal steps of 0.0625, each shown on two rows in turn, for 62 frames in all.
    /// </summary>
    public virtual IEnumerator ShellSpinFast(GameObject shell)
    {
        yield return new WaitForSeconds(0.02f);
        float i = 1;
        while (i < 32)
            {
                shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, 0f));
                yield return new WaitForSeconds(animationFrameTime);
                shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, -0.0625f));
                yield return new WaitForSeconds(animationFrameTime);
                i += 1;
            }
    }

    /// <summary>
    /// Shows the indicator texture for counts from 0 to 30. Any other count leaves the texture as
    /// it was.
    /// </summary>
    public virtual void UpdateClip()
    {
        int clip = ammo;
        if (clip == 0)
            clipIndicator.texture = ammo0;
        else
        if (clip == 1)
            {
                // With unlimited ammo, reaching 1 refills the count to 30. The indicator still
                // shows 1, and the next shot shows 29.
                clipIndicator.texture = ammo1;
                if (unlimitedAmmo)
                    ammo = 30;
            }
        else
        if (clip == 2)
            clipIndicator.texture = ammo2;
        else
        if (clip == 3)
            clipIndicator.texture = ammo3;
        else
        if (clip == 4)
            clipIndicator.texture = ammo4;
        else
        if (clip == 5)
            clipIndicator.texture = ammo5;
        else
        if (clip == 6)
            clipIndicator.texture = ammo6;
        else
        if (clip == 7)
            clipIndicator.texture = ammo7;
        else
        if (clip == 8)
            clipIndicator.texture = ammo8;
        else
        if (clip == 9)
            clipIndicator.texture = ammo9;
        else
        if (clip == 10)
            clipIndicator.texture = ammo10;
        else
        if (clip == 11)
            clipIndicator.texture = ammo11;
        else
        if (clip == 12)
            clipIndicator.texture = ammo12;
        else
        if (clip == 13)
            clipIndicator.texture = ammo13;
        else
        if (clip == 14)
            clipIndicator.texture = ammo14;
        else
        if (clip == 15)
            clipIndicator.texture = ammo15;
        else
        if (clip == 16)
            clipIndicator.texture = ammo16;
        else
        if (clip == 17)
            clipIndicator.texture = ammo17;
        else
        if (clip == 18)
            clipIndicator.texture = ammo18;
        else
        if (clip == 19)
            clipIndicator.texture = ammo19;
        else
        if (clip == 20)
            clipIndicator.texture = ammo20;
        else
        if (clip == 21)
            clipIndicator.texture = ammo21;
        else
        if (clip == 22)
            clipIndicator.texture = ammo22;
        else
        if (clip == 23)
            clipIndicator.texture = ammo23;
        else
        if (clip == 24)
            clipIndicator.texture = ammo24;
        else
        if (clip == 25)
            clipIndicator.texture = ammo25;
        else
        if (clip == 26)
            clipIndicator.texture = ammo26;
        else
        if (clip == 27)
            clipIndicator.texture = ammo27;
        else
        if (clip == 28)
            clipIndicator.texture = ammo28;
        else
        if (clip == 29)
            clipIndicator.texture = ammo29;
        else
        if (clip == 30)
            clipIndicator.texture = ammo30;
    }

    /// <summary>
    /// A silenced shot plays one clip on this object and shows no flash. An unsilenced shot
    /// restarts the muzzle animation at frame 0 and plays the next pooled gunshot source.
    /// </summary>
    public virtual void Flash()
    {
        if (silenced)
            audio.PlayOneShot(silencedGunShot);
        else
            {
                newMuzzleFlash.active = true;
                newMuzzleAnimationScript.animationIndex = 0;
                soundMaker[soundEmitter].Stop();
                soundMaker[soundEmitter].Play();
                soundEmitter++;
                if (soundEmitter == soundMaker.Length)
                    soundEmitter = 0;
            }
    }

    /// <summary>
    /// Ejects a live round when a chambered gun is racked, cycling through bullets 1 to 7 in the
    /// same way as EjectShell. The spin uses the sheet rows that start at a v offset of 0.5.
    /// </summary>
    public virtual IEnumerator EjectBullet()
    {
        GameObject ejectedBullet = null;
        int reference = ejectBulletReference;
        if (reference == 1)
            ejectedBullet = bullet1;
        else
        if (reference == 2)
            ejectedBullet = bullet2;
        else
        if (reference == 3)
            ejectedBullet = bullet3;
        else
        if (reference == 4)
            ejectedBullet = bullet4;
        else
        if (reference == 5)
            ejectedBullet = bullet5;
        else
        if (reference == 6)
            ejectedBullet = bullet6;
        else
        if (reference == 7)
            ejectedBullet = bullet7;
        ejectedBullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0.5f));
        ejectedBullet.active = true;
        ejectedBullet.animation.Rewind("Eject");
        ejectedBullet.animation.Play("Eject");
        // Wraps the index from 7 back to 1: 7 % 7 + 1 = 1.
        ejectBulletReference = ejectBulletReference % 7;
        ejectBulletReference = ejectBulletReference + 1;
        int spinSpeed = 0;
        if (isSlowMo)
            spinSpeed = UnityEngine.Random.Range(0, 2);
        StartCoroutine(BulletSpin(ejectedBullet, spinSpeed));
        float waitTime = UnityEngine.Random.Range(0, 6);
        waitTime = waitTime / 10;
        yield return new WaitForSeconds(0.5f + waitTime);
        audio.PlayOneShot(shellFull);
    }

    /// <summary>
    /// Same frame pattern as ShellSpin, shifted by 0.5 in v to reach the bullet rows of the sheet.
    /// </summary>
    public virtual IEnumerator BulletSpin(GameObject bullet, int fast)
    {
        yield return new WaitForSeconds(0.02f);
        float j = 0;
        float i;
        while (j < 8)
            {
                i = 0;
                while (i < 8)
                    {
                        bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5f + j * -0.0625f));
                        yield return new WaitForSeconds(animationFrameTime);
                        i = i + 1 + fast;
                    }
                j += 1;
            }
        j = 0;
        while (j < 6)
            {
                i = 0;
                while (i < 8)
                    {
                        bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5f + j * -0.0625f));
                        yield return new WaitForSeconds(animationFrameTime);
                        i += 2;
                    }
                j += 1;
            }
    }

    /// <summary>
    /// Opens the 0.2 s isFiring window that follows each trigger press.
    /// </summary>
    public virtual IEnumerator triggerHold()
    {
        isFiring = true;
        yield return new WaitForSeconds(0.2f);
        isFiring = false;
    }

    public virtual void CheckSlide()
    {
    }

    public virtual void ToggleFilteredTexture()
    {
    }

    /// <summary>
    /// Raycasts the held touch and handles whichever named control it hits: slide drag, stock
    /// swipe, magazine drag, or trigger drag when zoomed in.
    /// </summary>
    public virtual IEnumerator SlideTouch()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        hit = default(RaycastHit);
        if (Physics.Raycast(ray, out hit, 5f))
            {
                if (hit.collider.name == "SlideControl" && !movingToOtherSide && !touchPadInUse)
                    {
                        cameraControlScript.SetNavigate(false);
                        // The first contact of a slide drag becomes the reference point. Later
                        // frames measure the finger's travel from it, so grabbing the slide
                        // anywhere does not make it jump.
                        if (!slideOffsetCalc)
                            {
                                slideOffset = hit.point.x;
                                slideOffsetCalc = true;
                            }
                        // Example: with a rest x of 0.02, moving the finger 0.05 left gives
                        // slideCalc -0.03, and the slide is drawn there.
                        slideCalc = slideReturnPosition + hit.point.x - slideOffset;
                        // The slide is drawn only strictly between -0.06 and rest. slideCalc
                        // itself is not clamped, so Update's thresholds still see pulls past
                        // either end.
                        if (!(slideCalc <= -0.06f) && !(slideCalc >= slideReturnPosition))
                            slide.transform.position = new Vector3(slideCalc, slide.transform.position.y, slide.transform.position.z);
                        userSliding = true;
                    }
                if (hit.collider.name == "StockControl" && !movingToOtherSide && !touchPadInUse)
                    {
                        if (!stockTouched)
                            {
                                stockTouched = true;
                                stockTouchPosition = hit.point.x;
                            }
                        // A swipe left of more than 0.05 from the first touch extends the stock,
                        // and a swipe right of more than 0.05 collapses it. stockMoving blocks
                        // repeats during the 0.5 s animation.
                        if (hit.point.x < stockTouchPosition - 0.05f && !stockMoving && stockExtended == false)
                            StartCoroutine(ExtendStock());
                        if (hit.point.x > stockTouchPosition + 0.05f && !stockMoving && stockExtended == true)
                            StartCoroutine(CollapseStock());
                    }
                // Magazine drags are ignored while zooming, bumping or changing sides. When a
                // fresh magazine still needs a bump, a touch performs the bump.
                if (hit.collider.name == "MagazineControl" && !zoomedIn && !zooming && !isBumping && !movingToOtherSide)
                    {
                        if (!needsBump)
                            {
                                if (!ammoControlTouched)
                                    {
                                        ammoControlTouched = true;
                                        ammoControlOriginalPosition = hit.point.y;
                                        ammoControlOriginalPositionX = hit.point.x;
                                        if (newAmmoOnScreen)
                                            newAmmoTouchedOnce = true;
                                        // The collider is enlarged while it is held so the finger
                                        // stays on it as the magazine moves. Update restores the
                                        // normal size on release.
                                        magazineBoxCollider.size = new Vector3(0.3f, 0.3f, 0.05f);
                                    }
                                ammoControlCurrentPosition = hit.point.y;
                                ammoControlCurrentPositionX = hit.point.x;
                                // The offset is the finger's travel times 10. The x offset is
                                // negated so that the magazine moves in the direction of the drag.
                                ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10;
                                ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX) * -10;
                                if (ammoAttached)
                                    {
                                        // An attached magazine only follows downward drags.
                                        // Dragging 0.025 world units down reaches -0.25 and pulls
                                        // it out, emptying the count. The chambered round is kept.
                                        if (ammoControlOffset <= 0)
                                            ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoCrateReturnPosition + ammoControlOffset, ammoTransform.localPosition.z);
                                        if (ammoControlOffset < -0.25f && ammoAttached)
                                            {
                                                ammoAttached = false;
                                                ammo = 0;
                                                audio.PlayOneShot(reload1);
                                            }
                                    }
                                else
                                    {
                                        // The old, detached magazine follows the finger vertically
                                        // while held. Once released, Update lets it fall.
                                        if (ammoOnscreen)
                                            ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoCrateReturnPosition + ammoControlOffset, ammoTransform.localPosition.z);
                                        if (newAmmoOnScreen)
                                            {
                                                // The replacement follows both axes from its spawn
                                                // point. It tilts 10 degrees for each unit it moves
                                                // right of its spawn x: at x 0 the tilt is about
                                                // -16.7.
                                                ammoTransform.localPosition = newAmmoReturnPosition + new Vector3(ammoControlOffsetX, ammoControlOffset, 0f);
                                                float toZ = (ammoTransform.localPosition.x + 1.667019f) * -10;
                                                ammoTransform.localEulerAngles = new Vector3(ammoTransform.localEulerAngles.x, ammoTransform.localEulerAngles.y, toZ);
                                                Vector3 ammoPosition = ammoTransform.localPosition;
                                                // The seating window is x between -0.2 and 0.1 and y
                                                // between -4.43 and -3.37. From the spawn point that
                                                // means a finger move of about 0.13 to 0.17 to the
                                                // left and 0.012 to 0.118 down.
                                                if (ammoPosition.x > -0.2f && ammoPosition.x < 0.1f && ammoPosition.y < -3.37f && ammoPosition.y > -4.43f && !ammoAttached)
                                                    {
                                                        audio.PlayOneShot(reload2);
                                                        if (isOpen)
                                                            gunBody.animation.Play("InsertClip");
                                                        else
                                                            gunBody.animation.Play("InsertClipClosed");
                                                        ammoAttached = true;
                                                        ammoOnscreen = true;
                                                        newAmmoOnScreen = false;
                                                        ammoNeedsGuiding = false;
                                                        newAmmoTouchedOnce = false;
                                                        ammoControlTouched = false;
                                                        // The count stays empty while the insert animation
                                                        // plays for 0.5 s, then fills to 30. The same
                                                        // sequence appears in Reload.
                                                        yield return new WaitForSeconds(0.5f);
                                                        ammoAttached = true;
                                                        ammo = 30;
                                                        UpdateClip();
                                                    }
                                            }
                                    }
                            }
                        else
                            {
                                needsBump = false;
                                StartCoroutine(Bump());
                            }
                    }
                // When zoomed in, the trigger is pulled by dragging rather than tapping. The first
                // contact sets the reference, as with the slide.
                if (hit.collider.name == "TriggerControl" && zoomedIn && !touchPadInUse)
                    {
                        cameraControlScript.SetNavigate(false);
                        if (!triggerOffsetCalc)
                            {
                                triggerOffset = hit.point.x;
                                triggerOffsetCalc = true;
                            }
                        // Example: with a rest x of 0.02, dragging 0.019 left reaches 0.001. Going
                        // past that fires once. triggerPulledBack then blocks further shots until
                        // a release clears it.
                        triggerCalc = globalTriggerReturnPosition + (hit.point.x - triggerOffset);
                        if (!(triggerCalc <= -0.01f) && !(triggerCalc >= globalTriggerReturnPosition))
                            trigger.transform.position = new Vector3(triggerCalc, trigger.transform.position.y, trigger.transform.position.z);
                        // This press always becomes the current tap, so holding the pulled trigger
                        // lets ConstantFireTimer continue the chain.
                        if (triggerCalc < 0.001f && !triggerPulledBack)
                            {
                                triggerPulledBack = true;
                                triggerHeldDown = true;
                                currentTapReference = triggerTapReference;
                                if (hammerSoundHasTriggered)
                                    PrepFireGun();
                                else
                                    audio.PlayOneShot(emptyClick);
                            }
                        triggerSliding = true;
                    }
            }
    }

    /// <summary>
    /// Extends the stock. From the normal view it also flashes the touch pad and moves to the stock
    /// view through StockZoom. stockExtended changes only after the 0.5 s animation, so Update's
    /// camera easing switches to the stock behaviour at that point.
    /// </summary>
    public virtual IEnumerator ExtendStock()
    {
        stockMoving = true;
        stockCameraOffset = -0.09f;
        cameraControlScript.stockActive = true;
        audio.PlayOneShot(stockSlide);
        if (!zoomedIn && !zoomedOut)
            {
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
                StartCoroutine(StockZoom());
            }
        stock.animation.Play("Extend");
        yield return new WaitForSeconds(0.5f);
        stockMoving = false;
        stockExtended = true;
    }

    public virtual IEnumerator CollapseStock()
    {
        stockMoving = true;
        stockCameraOffset = 0f;
        cameraControlScript.stockActive = false;
        audio.PlayOneShot(stockSlide);
        // From the normal view the camera eases back with ReturnCamera. From the stock view, Zoom
        // returns it to the normal view. stockCameraOffset is already 0 by then, so the x target
        // is the plain one.
        if (!zoomedIn && !zoomedOut)
            {
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
                StartCoroutine(ReturnCamera());
            }
        else
        if (zoomedOut)
            StartCoroutine(Zoom());
        stock.animation.Play("Collapse");
        yield return new WaitForSeconds(0.5f);
        stockMoving = false;
        stockExtended = false;
    }

    /// <summary>
    /// Stores the step and sets its text in every case, so a later tutorial toggle shows the right
    /// hint. Overlays are faded in or out only while the tutorial is on. Positions are in
    /// normalized screen coordinates, with mirrored layouts for the back view.
    /// </summary>
    public virtual void TutorialStep(int newStep)
    {
        tutorialStep = newStep;
        int step = tutorialStep;
        if (step == 1)
            {
                tutorialText.texture = tutorialStep1;
                if (viewNormal)
                    {
                        // In the front view, the arrow points right (positive x scale) and slides
                        // from 0.5052 toward 0.2956.
                        TutorialSlide.transform.position = new Vector3(0.6151f, 0.8954f, 0f);
                        TutorialArrow.transform.position = new Vector3(0.5052f, 0.8406f, -1f);
                        float move = 0.0652f;
                        TutorialArrow.transform.localScale = new Vector3(move, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z);
                        arrowDestination = 0.2956f;
                    }
                else
                    {
                        // In the back view, the slide hint moves to the other side, the arrow is
                        // mirrored with a negative x scale, and it slides from 0.4118 toward
                        // 0.6025.
                        TutorialSlide.transform.position = new Vector3(0.3936f, 0.8954f, 0f);
                        TutorialArrow.transform.position = new Vector3(0.4118f, 0.8062f, -1f);
                        float move2 = -0.0652f;
                        TutorialArrow.transform.localScale = new Vector3(move2, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z);
                        arrowDestination = 0.6025f;
                    }
                if (isTutorialOn)
                    {
                        if (!TutorialSlide.enabled)
                            StartCoroutine(FadeIn(TutorialSlide));
                        if (!TutorialArrow.enabled)
                            StartCoroutine(FadeIn(TutorialArrow));
                        if (!arrowAnimating)
                            StartCoroutine(AnimateArrow());
                        if (TutorialTrigger.enabled)
                            StartCoroutine(FadeOut(TutorialTrigger));
                    }
            }
        else
        if (step == 2)
            {
                tutorialText.texture = tutorialStep2;
                if (viewNormal)
                    TutorialTrigger.transform.position = new Vector3(0.5468f, 0.6025f, 0f);
                else
                    TutorialTrigger.transform.position = new Vector3(0.4605f, 0.6025f, 0f);
                if (isTutorialOn)
                    {
                        if (!TutorialTrigger.enabled)
                            StartCoroutine(FadeIn(TutorialTrigger));
                        if (TutorialArrow.enabled)
                            StartCoroutine(FadeOut(TutorialArrow));
                        if (TutorialSlide.enabled)
                            StartCoroutine(FadeOut(TutorialSlide));
                    }
            }
        else
        if (step == 3)
            {
                tutorialText.texture = tutorialStep3;
                if (isTutorialOn)
                    {
                        if (TutorialArrow.enabled)
                            StartCoroutine(FadeOut(TutorialArrow));
                        if (TutorialSlide.enabled)
                            StartCoroutine(FadeOut(TutorialSlide));
                        if (TutorialTrigger.enabled)
                            StartCoroutine(FadeOut(TutorialTrigger));
                    }
            }
        else
        if (step == 4)
            {
                tutorialText.texture = tutorialStep4;
                if (isTutorialOn)
                    {
                        if (TutorialArrow.enabled)
                            StartCoroutine(FadeOut(TutorialArrow));
                        if (TutorialSlide.enabled)
                            StartCoroutine(FadeOut(TutorialSlide));
                        if (TutorialTrigger.enabled)
                            StartCoroutine(FadeOut(TutorialTrigger));
                    }
            }
    }

    /// <summary>
    /// Fades the overlay from alpha 0 to 0.5 in steps of 0.025, one per frame, which takes 20
    /// frames.
    /// </summary>
    public virtual IEnumerator FadeIn(GUITexture fadeIn)
    {
        fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, 0f);
        fadeIn.enabled = true;
        float i = 0;
        while (i < 0.5f)
            {
                float toAlpha = i;
                fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, toAlpha);
                yield return null;
                i += 0.025f;
            }
        float toAlpha2 = 0.5f;
        fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, toAlpha2);
    }

    /// <summary>
    /// Fades the overlay from alpha 0.5 to 0 over 20 frames, then disables it.
    /// </summary>
    public virtual IEnumerator FadeOut(GUITexture fadeOut)
    {
        float i = 0.5f;
        while (i > 0)
            {
                float toAlpha = i;
                fadeOut.color = new Color(fadeOut.color.r, fadeOut.color.g, fadeOut.color.b, toAlpha);
                yield return null;
                i -= 0.025f;
            }
        // The alpha is reset to 0.5 after disabling, so an overlay that is later enabled without
        // FadeIn appears at its normal strength.
        fadeOut.enabled = false;
        float toAlpha2 = 0.5f;
        fadeOut.color = new Color(fadeOut.color.r, fadeOut.color.g, fadeOut.color.b, toAlpha2);
    }

    /// <summary>
    /// Looks up the camera control and muzzle animation components and hides the muzzle flash.
    /// Update, Zoom, SlowMo and Flash all dereference these references, so they must be set before
    /// those run.
    /// </summary>
    public virtual void Main()
    {
        cameraControlScript = mainCamera.GetComponent(typeof(UziCameraControl)) as UziCameraControl;
        newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
        newMuzzleFlash.active = false;
    }
}
