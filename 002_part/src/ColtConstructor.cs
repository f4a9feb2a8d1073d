/*
 * Drives an interactive handgun model on a touch screen. Presses are hit-tested against GUI
 * textures for buttons and menus, and raycast against colliders to drag the slide and trigger; a
 * sharp shake of the device fires or seats the magazine. Update routes each press through the
 * Check* methods, which call toggles such as SlowMo, ToggleSilencer and ToggleSettings or start
 * coroutines such as Zoom, Reload and ToggleOtherSide. Every firing path shares the chambered,
 * ammo, needsBump, isBusy and isFiring flags: it calls FireGun, then takes a round from the
 * magazine when any is left and refreshes the clip indicator through UpdateClip. A reload sets
 * ammo to zero and needsBump, and only Bump restores seven rounds, so loading takes a reload
 * followed by a bump.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class ColtConstructor : MonoBehaviour
{
    /// <summary>
    /// Stays false until the first release after load; until then Escape, Menu, press and hold
    /// handling are all skipped, and that first release only sets this flag.
    /// </summary>
    public bool firstTouch;
    /// <summary>
    /// Screen position of the latest press, captured in Update and used by every Check* hit test.
    /// </summary>
    private Vector3 fingerPos;
    public GameObject gunBody;
    public GameObject gunFront;
    public GameObject gunBack;
    public GameObject slideOtherSide;
    public GameObject coltFix;
    public GameObject slide;
    public GameObject trigger;
    public GameObject silencer;
    public GameObject innerBarrel;
    public GameObject magazineBullet;
    public GameObject TouchPad;
    public GameObject newMuzzleFlash;
    public GameObject clipFull;
    public bool hasBaseWeaponPack;
    public Camera mainCamera;
    public bool backToSettings;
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
    public GUITexture GUIControlSettingsTab;
    public GUITexture GUIControlAccessoriesTab;
    public GUITexture settingsMenuGUI;
    public GUITexture accessoriesMenuGUI;
    public GUITexture silencerGUI;
    public Texture2D silencerAttachedGUI;
    public Texture2D silencerDetachedGUI;
    public GUITexture slowMoGUI;
    public Texture2D slowMo2DTexture;
    public Texture2D fastMo2DTexture;
    public GUITexture unlimitedAmmoGUI;
    public Texture2D unlimitedAmmoTexture;
    public Texture2D limitedAmmoTexture;
    public GUITexture thumbstickControlGUI;
    public Texture2D regularControlTexture;
    public Texture2D invertedControlTexture;
    public GUITexture tutorialText;
    public Texture2D tutorialStep1;
    public Texture2D tutorialStep2;
    public Texture2D tutorialStep3;
    public Texture2D tutorialStep4;
    public Texture2D tutorialStep5;
    public GUITexture TutorialArrow;
    public GUITexture TutorialTrigger;
    /// <summary>
    /// Current tutorial stage, normally 1 to 5, set through TutorialStep; only step 1 keeps
    /// AnimateArrow looping.
    /// </summary>
    public int tutorialStep = 1;
    public bool isTutorialOn;
    public bool arrowAnimating;
    /// <summary>
    /// Screen-space x the tutorial arrow eases toward: 0.2 on the normal side and 0.8 on the
    /// flipped side.
    /// </summary>
    public float arrowDestination;
    public bool firstBulletFired;
    public Texture2D accessoriesNone;
    public Transform cameraTransform;
    public GUITexture clipIndicator;
    public Texture2D ammoBumpReverse;
    public Texture2D ammoBump;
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
    public bool isSettingsMenu;
    public bool isAccessoriesMenu;
    public bool isSwiping;
    /// <summary>
    /// True for 0.2 s after each shot (see triggerHold); it blocks button and shake fire, Reload
    /// and trigger-collider taps.
    /// </summary>
    public bool isFiring;
    /// <summary>
    /// Set while Reload runs and for one frame during ToggleSettings; the fire paths and the
    /// settings button do nothing while it is true.
    /// </summary>
    public bool isBusy;
    public bool userSliding;
    public bool triggerSliding;
    /// <summary>
    /// Whether a round sits in the chamber; firing needs it, and releasing a fully racked slide
    /// with rounds left sets it.
    /// </summary>
    public bool chambered;
    public bool unlimitedAmmo;
    public bool regularThumbstick;
    public bool triggerPulledBack;
    public bool silenced;
    public bool textureFiltered;
    /// <summary>
    /// Blocks slide and trigger dragging for 0.7 s after a shot; set and cleared by triggerHold.
    /// </summary>
    public bool slideHold;
    public bool movingToOtherSide;
    public bool viewNormal = true;
    /// <summary>
    /// Extra z offset on every camera target: 0 on the normal side, 3.5 on the flipped side, 1.72
    /// while a flip is in progress.
    /// </summary>
    public float viewDifferentOffset;
    /// <summary>
    /// Extra y offset on the camera target; 0.175 only during a flip, so the camera lifts while it
    /// swings around.
    /// </summary>
    public float viewHeightJumpOffset;
    /// <summary>
    /// zoomedIn is the close sight view and zoomedOut the wider silencer view; both false is the
    /// default view, and zooming blocks a new Zoom while one animates.
    /// </summary>
    public bool zooming;
    public bool zoomedIn;
    public bool zoomedOut;
    public bool isSlowMo;
    public bool slideOffsetCalc;
    public bool triggerOffsetCalc;
    public bool hammerSoundHasTriggered;
    /// <summary>
    /// Set when Reload finishes; the next reload press or qualifying shake calls Bump instead of
    /// reloading or firing.
    /// </summary>
    public bool needsBump;
    /// <summary>
    /// Set when the last round is fired; it selects the Toplock variants of the reload and bump
    /// animations and is cleared when a slide drag is released.
    /// </summary>
    public bool topLock;
    /// <summary>
    /// Rounds left in the magazine, 0 to 7; with unlimited ammo UpdateClip briefly raises it to 8.
    /// </summary>
    public int ammo = 7;
    public int zoomDirection;
    public int zoomPivot;
    /// <summary>
    /// Next pooled shell to use, cycling 1 to 6; the bullet counter below works the same way.
    /// </summary>
    public int ejectShellReference = 1;
    public int ejectBulletReference = 1;
    /// <summary>
    /// World x of the first raycast hit on the slide in the current drag, so the slide moves by
    /// finger travel rather than jumping to the finger.
    /// </summary>
    public float slideOffset;
    public float slideCalc;
    /// <summary>
    /// Resting x of the slide, read from the scene by cacheReturnPosition; drags are measured from
    /// it and releases snap back to it.
    /// </summary>
    public float slideReturnPosition;
    public float triggerOffset;
    public float triggerCalc;
    public float triggerReturnPosition;
    /// <summary>
    /// 1 at normal speed, 0.25 in slow motion; camera lerp rates are divided by it and most
    /// coroutine waits multiplied by it, so those steps keep about the same real-time pace under
    /// Time.timeScale 0.25.
    /// </summary>
    public float slowMoFactor;
    public float inputAcceleration;
    /// <summary>
    /// Low-pass filtered accelerometer axes (10% new reading, 90% previous) that FixedUpdate
    /// subtracts from the raw reading to detect jolts.
    /// </summary>
    public float myAccelerometer1;
    public float myAccelerometer2;
    public float myAccelerometer3;
    /// <summary>
    /// Time of the last qualifying shake; shakes within 0.5 s of it are ignored.
    /// </summary>
    public float lastTime;
    /// <summary>
    /// Subtracted from the dragged slide position; 0.108 once the last round is fired, reset to 0
    /// when the slide is released.
    /// </summary>
    public float topLockOffset;
    /// <summary>
    /// Delay between spin frames in ShellSpin and BulletSpin: 0.016 at start, 0.008 in slow motion,
    /// 0.02 after leaving slow motion.
    /// </summary>
    public float animationFrameTime = 0.016f;
    /// <summary>
    /// Camera position captured in Start; every camera target in the class is this plus an offset.
    /// </summary>
    public Vector3 originalCameraPosition;
    public ColtCameraControl cameraControlScript;
    public AnimatedTextureUV newMuzzleAnimationScript;
    public float speed = 5f;
    public Vector3 swipeVector = Vector3.zero;
    public float deceleration = 0.8f;
    /// <summary>
    /// Six pooled spent-shell objects reused in turn by EjectShell.
    /// </summary>
    public GameObject ejectShell1;
    public GameObject ejectShell2;
    public GameObject ejectShell3;
    public GameObject ejectShell4;
    public GameObject ejectShell5;
    public GameObject ejectShell6;
    /// <summary>
    /// Six pooled live-round objects reused in turn by EjectBullet when a chambered round is racked
    /// out.
    /// </summary>
    public GameObject ejectBullet1;
    public GameObject ejectBullet2;
    public GameObject ejectBullet3;
    public GameObject ejectBullet4;
    public GameObject ejectBullet5;
    public GameObject ejectBullet6;

    /// <summary>
    /// Unity calls this with true on pause and false on resume; pausing sets a 120000 ms continue
    /// window and ends the analytics session, resuming starts a new one with the configured key.
    /// </summary>
    public virtual void OnApplicationPause(bool paused)
    {
        bool boo_is_expr = true;
        if (paused == boo_is_expr)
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
    /// Resets gun, menu and time state for a fresh scene, restores the saved thumbstick direction
    /// and, when requested through PlayerPrefs, attaches the silencer.
    /// </summary>
    public virtual void Start()
    {
        FlurryAndroid.onPageView();
        FlurryAndroid.logEvent("Launched Gun - 1911", false);
        // Captured before any view offset is applied, since every later camera target is built
        // from it.
        originalCameraPosition = mainCamera.transform.position;
        slowMoGUI.texture = fastMo2DTexture;
        ammo = 7;
        unlimitedAmmo = false;
        userSliding = false;
        triggerSliding = false;
        triggerPulledBack = false;
        // ClampForever holds the gun body on the last frame of a finished clip; slide and trigger
        // drags switch it to Once and releases switch it back.
        gunBody.animation.wrapMode = WrapMode.ClampForever;
        cacheReturnPosition();
        cameraTransform = mainCamera.transform;
        isSettingsMenu = false;
        settingsMenuGUI.enabled = false;
        slowMoGUI.enabled = false;
        unlimitedAmmoGUI.enabled = false;
        thumbstickControlGUI.enabled = false;
        // GetFloat returns 0 for a missing key, which falls to the regular branch; only a stored
        // -1 selects the inverted direction.
        float thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
        if (thumbstickDirection == -1f)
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
        animationFrameTime = 0.016f;
        // Parenting the flash to the front model makes it move with the gun front.
        newMuzzleFlash.transform.parent = gunFront.transform;
        Time.timeScale = 1;
        slowMoFactor = 1;
        // ToggleSilencer starts from silenced false here, so it attaches the silencer and, when
        // neither zoom flag is set, also starts SilencerZoom.
        if (PlayerPrefs.GetString("loadSilenced") == "Yes")
        {
            ToggleSilencer();
            PlayerPrefs.SetString("loadSilencer", "No");
        }
    }

    /// <summary>
    /// Records the resting x positions that drags measure from and releases snap back to; the
    /// slide's comes from the scene, the trigger's is a fixed value.
    /// </summary>
    public virtual void cacheReturnPosition()
    {
        slideReturnPosition = slide.transform.position.x;
        triggerReturnPosition = -0.06726235f;
    }

    public virtual void FixedUpdate()
    {
        // Exponential smoothing: each reading moves the filtered value 10% of the way toward the
        // raw value.
        myAccelerometer1 = (Input.acceleration.x * 0.1f) + (myAccelerometer1 * 0.9f);
        myAccelerometer2 = (Input.acceleration.y * 0.1f) + (myAccelerometer2 * 0.9f);
        myAccelerometer3 = (Input.acceleration.z * 0.1f) + (myAccelerometer3 * 0.9f);
        float deltaX = Input.acceleration.x - myAccelerometer1;
        float deltaY = Input.acceleration.y - myAccelerometer2;
        float deltaZ = Input.acceleration.z - myAccelerometer3;
        // The residual (raw minus filtered) magnitude measures a sudden jolt. Example: filtered x
        // at 0 and a raw x of 2.5 gives filtered 0.25 and residual 2.25, which passes the 2.2
        // threshold.
        float difference = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
        if (difference >= 2.2f && Time.time > lastTime + 0.5f)
        {
            // A shake fires only when no magazine is waiting to be seated and nothing is firing or
            // busy.
            if (!needsBump && !isFiring && !isBusy)
            {
                FireFromButton();
            }

            // Tested after the fire attempt; with needsBump set that attempt was skipped, so this
            // shake seats the magazine instead.
            if (needsBump)
            {
                needsBump = false;
                Bump();
            }

            // Updated even when neither action ran, so any qualifying shake starts a new 0.5 s
            // cooldown.
            lastTime = Time.time;
        }
    }

    public virtual void Update()
    {
        // Camera easing: each branch lerps toward a target for its view at 25 per scaled second,
        // divided by slowMoFactor to keep real-time pace in slow motion.
        if (zoomedIn == false)
        {
            if (zoomedOut == false)
            {
                if (silenced == false)
                {
                    // The comparison target omits viewHeightJumpOffset, so during a flip the lerp
                    // keeps running toward the raised target until the offset returns to 0.
                    if (mainCamera.transform.position != originalCameraPosition + new Vector3(0, 0, viewDifferentOffset))
                    {
                        cameraTransform.position = Vector3.Lerp(cameraTransform.position,
                            originalCameraPosition + new Vector3(0, viewHeightJumpOffset, viewDifferentOffset),
                            Time.deltaTime * 25 / slowMoFactor);
                    }
                }
                else if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
                {
                    // With the silencer on in the default view only z is eased, leaving x and y
                    // where the zoom coroutines put them.
                    cameraTransform.position = new Vector3(cameraTransform.position.x, cameraTransform.position.y,
                        Mathf.Lerp(cameraTransform.position.z,
                            originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor));
                }
            }
            else if (mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset))
            {
                // The wider silencer view sits 0.23 to the side of the default target.
                cameraTransform.position = Vector3.Lerp(cameraTransform.position,
                    originalCameraPosition + new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset),
                    Time.deltaTime * 25 / slowMoFactor);
            }
        }
        else if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
        {
            // In the close sight view only z follows the side offset; Zoom moves x and y toward
            // the sight position.
            cameraTransform.position = new Vector3(cameraTransform.position.x, cameraTransform.position.y,
                Mathf.Lerp(cameraTransform.position.z,
                    originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor));
        }

        // Time scale is reset before loading so the next scene starts at normal speed; the target
        // scene name is saved under LoadLevel before the Loading scene is loaded.
        if (Input.GetKeyUp(KeyCode.Escape) && firstTouch)
        {
            Time.timeScale = 1;
            PlayerPrefs.SetString("LoadLevel", "GunSelection4");
            this.audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }

        // The Menu key toggles settings directly, without the isSettingsMenu and isBusy checks the
        // on-screen button uses.
        if (Input.GetKeyUp(KeyCode.Menu) && firstTouch)
        {
            this.audio.PlayOneShot(menuSound1);
            StartCoroutine(ToggleSettings());
        }

        // Racking: once the dragged slide passes -0.095 it is snapped to -0.105 and the pull-back
        // sound plays once per drag, guarded by hammerSoundHasTriggered.
        if (userSliding)
        {
            if (slideCalc < -0.095f)
            {
                if (!hammerSoundHasTriggered)
                {
                    slide.transform.position = slide.transform.position =
                        new Vector3(-0.105f, slide.transform.position.y, slide.transform.position.z);
                    this.audio.PlayOneShot(pullBack);
                    hammerSoundHasTriggered = true;
                    // Tutorial moves to step 2 when rounds remain, step 4 when the magazine is
                    // empty.
                    if (ammo > 0)
                    {
                        TutorialStep(2);
                    }
                    else
                    {
                        TutorialStep(4);
                    }

                    // Racking with a round already chambered throws that round out; chambered
                    // itself is only updated on release.
                    if (chambered && !isFiring)
                    {
                        StartCoroutine(EjectBullet());
                    }
                }
            }
        }

        // Press dispatch: each Check* hit-tests independently, so one press can trigger several.
        // The trigger collider is checked only outside the close sight view, where SlideTouch
        // handles trigger drags instead.
        if (Input.GetMouseButtonDown(0) && firstTouch)
        {
            downX = (int) Input.mousePosition.x;
            downY = (int) Input.mousePosition.y;
            fingerPos = Input.mousePosition;
            if (isSettingsMenu == false)
            {
                CheckTutorial();
                CheckOtherSide();
                CheckZoom();
                CheckSettings();
                CheckFireButton();
                CheckReloadButton();
                if (zoomedIn == false)
                {
                    CheckColliders();
                }
            }
            else
            {
                // Inside settings the accessories page and the main settings page test different
                // controls; both close the menu on a press outside the settings panel and
                // gun-select control.
                if (isAccessoriesMenu)
                {
                    CheckSilencer();
                    CheckSettings();
                    CheckCloseSettings();
                    CheckBackToGunSelection();
                }
                else
                {
                    CheckSlowMo();
                    CheckLimitedAmmo();
                    CheckThumbstick();
                    CheckCloseSettings();
                    CheckSettings();
                    CheckAccessories();
                    CheckBackToGunSelection();
                }
            }
        }

        // On release the fire button texture resets and camera navigation is turned back on;
        // outside settings a slide drag springs back and the trigger resets.
        if (Input.GetMouseButtonUp(0))
        {
            if (firstTouch)
            {
                upX = (int) Input.mousePosition.x;
                upY = (int) Input.mousePosition.y;
                GUIFireButton.texture = fireButtonInactiveGUI;
                cameraControlScript.SetNavigate(true);
                if (isSettingsMenu == false)
                {
                    if (userSliding)
                    {
                        // Release volume (passed as gunPitch) is -slideCalc clamped to 0..0.08 and
                        // divided by 0.08. Example: slideCalc -0.04 gives 0.5; -0.08 or lower
                        // gives 1; 0 or higher gives 0.
                        float gunPitch = -slideCalc;
                        gunPitch = Mathf.Clamp(gunPitch, 0, 0.08f);
                        gunPitch /= 0.08f;
                        userSliding = false;
                        this.audio.PlayOneShot(letGo, gunPitch);
                        topLock = false;
                        topLockOffset = 0;
                        // A round is chambered only when the slide reached full rack. Example:
                        // ammo 7 and a full rack gives chambered true and ammo 6; a full rack with
                        // ammo 0 leaves the chamber empty.
                        if (hammerSoundHasTriggered)
                        {
                            if (ammo == 0)
                            {
                                chambered = false;
                            }

                            if (ammo > 0)
                            {
                                chambered = true;
                                ammo--;
                                UpdateClip();
                                TutorialStep(3);
                            }
                        }

                        hammerSoundHasTriggered = false;
                        slideOffsetCalc = false;
                        // Snaps the slide back to its cached rest position and clears the drag
                        // anchor so the next drag measures afresh.
                        slide.transform.position = slide.transform.position =
                            new Vector3(slideReturnPosition, slide.transform.position.y, slide.transform.position.z);
                    }

                    // Trigger state resets on any release outside settings, even without a trigger
                    // drag, so the next pull can fire again.
                    triggerOffsetCalc = false;
                    triggerPulledBack = false;
                    gunBody.animation.wrapMode = WrapMode.ClampForever;
                    trigger.transform.position = trigger.transform.position =
                        new Vector3(triggerReturnPosition, trigger.transform.position.y,
                            trigger.transform.position.z);
                }
            }
            else
            {
                // The first release after load only sets firstTouch; no release handling runs for
                // it.
                firstTouch = true;
            }
        }

        // While held, slide and trigger drags are tracked every frame unless slideHold from a
        // recent shot is active.
        if (Input.GetMouseButton(0) && firstTouch)
        {
            mouseX = (int) Input.mousePosition.x;
            mouseY = (int) Input.mousePosition.y;
            if (isSettingsMenu == false && !slideHold)
            {
                SlideTouch();
            }
        }
    }

    //Back to gun selection.........
    public virtual void CheckBackToGunSelection()
    {
        // Resets time scale and loads the Loading scene after saving a gun-selection scene name
        // under LoadLevel.
        if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
        {
            Time.timeScale = 1;
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            this.audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }
    }

    //Weapon zoom.........
    public virtual void CheckZoom()
    {
        // Ignored while a zoom is animating; camera navigation is switched off for this press and
        // turned back on at release.
        if (GUIZoomButton.guiTexture.HitTest(fingerPos) && zooming == false)
        {
            StartCoroutine(Zoom());
            cameraControlScript.SetNavigate(false);
        }
    }

    /// <summary>
    /// Cycles the view: default goes to the close sight view; the close sight view goes to the wide
    /// view when silenced, otherwise to default; the wide view goes to default. Each branch steps
    /// fieldOfView by 1 per wait, then sets a final value and clears zooming.
    /// </summary>
    public virtual IEnumerator Zoom()
    {
        // This branch does not check silenced: from the wide view it always returns to the default
        // view.
        if (zoomedOut)
        {
            zooming = true;
            zoomedOut = false;
            cameraControlScript.zoomedOut = false;
            if (silenced)
            {
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
            }

            GUIZoomButton.texture = zoomButtonInactiveGUI;
            // Field of view runs 27.75, 26.75 … 19.75 in nine steps, then settles at 18.25, the
            // default value.
            for (float i = 27.75f; i > 19; i -= 1)
            {
                mainCamera.fieldOfView = i;
                cameraTransform.position = Vector3.Lerp(cameraTransform.position,
                    originalCameraPosition + new Vector3(0, 0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
                // Waits scale with slowMoFactor so the steps take about the same real time under
                // timeScale 0.25.
                yield return new WaitForSeconds(0.016f * slowMoFactor);
            }

            mainCamera.fieldOfView = 18.25f;
            zooming = false;
        }
        else
        {
            if (zoomedIn)
            {
                //if silenced
                if (silenced)
                {
                    // silenced is read at the start of this call, so ToggleSilencer sets it before
                    // starting Zoom to pick this branch.
                    zooming = true;
                    zoomedIn = false;
                    zoomedOut = true;
                    cameraControlScript.zoomedIn = false;
                    cameraControlScript.zoomedOut = true;
                    cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
                    GUIZoomButton.texture = zoomButtonInactiveGUI;
                    // Field of view runs 9 to 26 in 18 steps, then settles at 27.75, the wide
                    // value SilencerZoom also ends on.
                    for (float i = 9; i < 27; i += 1)
                    {
                        mainCamera.fieldOfView = i;
                        cameraTransform.position = Vector3.Lerp(cameraTransform.position,
                            originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset),
                            Time.deltaTime * 25 / slowMoFactor);
                        yield return new WaitForSeconds(0.016f * slowMoFactor);
                    }

                    mainCamera.fieldOfView = 27.75f;
                    zooming = false;
                }
                else
                {
                    zooming = true;
                    zoomedIn = false;
                    cameraControlScript.zoomedIn = false;
                    cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
                    GUIZoomButton.texture = zoomButtonInactiveGUI;
                    // Only the field of view changes here; once zoomedIn is false, Update's
                    // default-view lerp moves the camera back.
                    for (float i = 9; i < 18; i += 1)
                    {
                        mainCamera.fieldOfView = i;
                        yield return new WaitForSeconds(0.016f * slowMoFactor);
                    }

                    mainCamera.fieldOfView = 18.25f;
                    zooming = false;
                }
            }
            else
            {
                zooming = true;
                zoomedIn = true;
                cameraControlScript.zoomedIn = true;
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
                GUIZoomButton.texture = zoomButtonActiveGUI;
                // Zooming into the sight view switches the tutorial off.
                if (isTutorialOn)
                {
                    ToggleTutorialObjects();
                }

                // Field of view runs 18.2 down to 10.2 in nine steps, then settles at 9.175, while
                // the camera eases toward the sight offset.
                for (float i = 18.2f; i > 10; i -= 1)
                {
                    mainCamera.fieldOfView = i;
                    cameraTransform.position = Vector3.Lerp(cameraTransform.position,
                        originalCameraPosition + new Vector3(-0.0537082f, 0.0449276f, viewDifferentOffset),
                        Time.deltaTime * 25 / slowMoFactor);
                    yield return new WaitForSeconds(0.016f * slowMoFactor);
                }

                mainCamera.fieldOfView = 9.175f;
                zooming = false;
            }
        }
    }

    /// <summary>
    /// Moves from the default view to the wide view when the silencer is attached outside any zoom;
    /// field of view runs 18.25 to 26.25, then settles at 27.75.
    /// </summary>
    public virtual IEnumerator SilencerZoom()
    {
        zooming = true;
        zoomedIn = false;
        zoomedOut = true;
        cameraControlScript.zoomedIn = false;
        cameraControlScript.zoomedOut = true;
        cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
        for (float i = 18.25f; i < 27; i += 1)
        {
            mainCamera.fieldOfView = i;
            cameraTransform.position = Vector3.Lerp(cameraTransform.position,
                originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
            yield return new WaitForSeconds(0.016f * slowMoFactor);
        }

        mainCamera.fieldOfView = 27.75f;
        zooming = false;
    }

    //Slow motion on/off.........
    public virtual void CheckSlowMo()
    {
        // Toggles slow motion when the press lands on its settings control and keeps this press
        // from navigating the camera.
        if (slowMoGUI.guiTexture.HitTest(fingerPos))
        {
            SlowMo();
            cameraControlScript.SetNavigate(false);
        }
    }

    /// <summary>
    /// Toggles slow motion and keeps every speed value in step: Time.timeScale and slowMoFactor (1
    /// or 0.25), the touch pad and muzzle flash flags, audio pitch (1 or 0.75), camera control
    /// speed (1 or 2) and the spin frame delay.
    /// </summary>
    public virtual void SlowMo()
    {
        if (isSlowMo)
        {
            this.audio.PlayOneShot(menuSound1);
            isSlowMo = false;
            
            newMuzzleAnimationScript.isSlowMo = false;
            cameraControlScript.moveTouchPad.slowMoFactor = 1;
            slowMoGUI.texture = fastMo2DTexture;
            this.audio.pitch = 1;
            Time.timeScale = 1;
            slowMoFactor = 1;
            cameraControlScript.speed = 1;
            animationFrameTime = 0.02f;
        }
        else
        {
            this.audio.PlayOneShot(menuSound2);
            isSlowMo = true;
            newMuzzleAnimationScript.isSlowMo = true;
            cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
            slowMoGUI.texture = slowMo2DTexture;
            Time.timeScale = 0.25f;
            slowMoFactor = 0.25f;
            this.audio.pitch = 0.75f;
            cameraControlScript.speed = 2;
            animationFrameTime = 0.008f;
        }
    }

    //Limit or unlimit ammo.........
    public virtual void CheckLimitedAmmo()
    {
        // Toggles unlimited ammo when the press lands on its settings control and keeps this press
        // from navigating the camera.
        if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos))
        {
            LimitAmmo();
            cameraControlScript.SetNavigate(false);
        }
    }

    /// <summary>
    /// Turning unlimited ammo on refills to 7 and redraws the clip; turning it off leaves the
    /// current count as it is.
    /// </summary>
    public virtual void LimitAmmo()
    {
        if (unlimitedAmmo)
        {
            this.audio.PlayOneShot(menuSound1);
            unlimitedAmmo = false;
            unlimitedAmmoGUI.texture = limitedAmmoTexture;
        }
        else
        {
            this.audio.PlayOneShot(menuSound2);
            unlimitedAmmo = true;
            unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
            ammo = 7;
            UpdateClip();
        }
    }

    //Set thumbstick control.........
    public virtual void CheckThumbstick()
    {
        // Flips the thumbstick direction when the press lands on its settings control and keeps
        // this press from navigating the camera.
        if (thumbstickControlGUI.guiTexture.HitTest(fingerPos))
        {
            SetThumbstick();
            cameraControlScript.SetNavigate(false);
        }
    }

    /// <summary>
    /// Flips the saved direction between 1 and -1, stores it in PlayerPrefs for Start to read, and
    /// passes it to the camera control.
    /// </summary>
    public virtual void SetThumbstick()
    {
        if (regularThumbstick)
        {
            this.audio.PlayOneShot(menuSound1);
            regularThumbstick = false;
            PlayerPrefs.SetFloat("thumbstickDirection", -1f);
            cameraControlScript.thumbstickDirection = -1f;
            thumbstickControlGUI.texture = invertedControlTexture;
        }
        else
        {
            this.audio.PlayOneShot(menuSound2);
            regularThumbstick = true;
            PlayerPrefs.SetFloat("thumbstickDirection", 1f);
            cameraControlScript.thumbstickDirection = 1f;
            thumbstickControlGUI.texture = regularControlTexture;
        }
    }

    //Open accessory settings.......
    public virtual void CheckAccessories()
    {
        // Opens the accessories page when the press lands on its tab and keeps this press from
        // navigating the camera.
        if (GUIControlAccessoriesTab.guiTexture.HitTest(fingerPos))
        {
            ChooseAccessories();
            cameraControlScript.SetNavigate(false);
        }
    }

    /// <summary>
    /// Swaps the settings page for the accessories page; isSettingsMenu stays true, so Update keeps
    /// routing presses to the menu checks.
    /// </summary>
    public virtual void ChooseAccessories()
    {
        isAccessoriesMenu = true;
        this.audio.PlayOneShot(menuSound2);
        settingsMenuGUI.enabled = false;
        slowMoGUI.enabled = false;
        unlimitedAmmoGUI.enabled = false;
        thumbstickControlGUI.enabled = false;
        accessoriesMenuGUI.enabled = true;
        silencerGUI.enabled = true;
    }

    //Attach silencer.........
    public virtual void CheckSilencer()
    {
        // Toggles the silencer when the press lands on its accessories control and keeps this
        // press from navigating the camera.
        if (silencerGUI.guiTexture.HitTest(fingerPos))
        {
            ToggleSilencer();
            cameraControlScript.SetNavigate(false);
        }
    }

    /// <summary>
    /// Detaching in the default view sends the camera back with ReturnCamera; detaching in the wide
    /// view runs Zoom, which returns to default. Attaching in the default view moves to the wide
    /// view with SilencerZoom; attaching in the sight view runs Zoom, which goes to the wide view
    /// because silenced is already true.
    /// </summary>
    public virtual void ToggleSilencer()
    {
        if (silenced)
        {
            silenced = false;
            cameraControlScript.silenced = false;
            this.audio.PlayOneShot(menuSound1);
            silencerGUI.texture = silencerDetachedGUI;
            silencer.active = false;
            if (zoomedIn == false && zoomedOut == false)
            {
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
                StartCoroutine(ReturnCamera());
            }

            if (zoomedOut)
            {
                StartCoroutine(Zoom());
            }
        }
        else
        {
            silenced = true;
            cameraControlScript.silenced = true;
            this.audio.PlayOneShot(menuSound2);
            silencerGUI.texture = silencerAttachedGUI;
            silencer.active = true;
            if (zoomedIn == false && zoomedOut == false)
            {
                StartCoroutine(SilencerZoom());
            }

            if (zoomedIn)
            {
                StartCoroutine(Zoom());
            }
        }
    }

    /// <summary>
    /// Eases the camera toward the default target over 31 waits; its lerp rate is not divided by
    /// slowMoFactor.
    /// </summary>
    public virtual IEnumerator ReturnCamera()
    {
        for (int i = 1; i < 32; i++)
        {
            cameraTransform.position = Vector3.Lerp(cameraTransform.position,
                originalCameraPosition + new Vector3(0, 0, viewDifferentOffset), Time.deltaTime * 25);
            yield return new WaitForSeconds(0.016f * slowMoFactor);
        }
    }

    //Turn gun around.........
    public virtual void CheckOtherSide()
    {
        // Ignored while a flip is already running.
        if (otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide)
        {
            StartCoroutine(ToggleOtherSide());
        }
    }

    /// <summary>
    /// Flips the view in two stages: offsets 1.72 and 0.175 first pull the camera back and up
    /// through Update's lerp, then after 0.25 s (scaled) the renderers swap, the camera turns on y,
    /// and the final offsets are set. movingToOtherSide blocks new flips and slide drags until 0.2
    /// s later.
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
            // Back-side meshes replace the front and slide meshes, since the camera now faces the
            // other side.
            gunBack.GetComponent<Renderer>().enabled = true;
            slideOtherSide.GetComponent<Renderer>().enabled = true;
            coltFix.GetComponent<Renderer>().enabled = true;
            if (needsBump)
            {
                clipIndicator.texture = ammoBumpReverse;
            }

            gunFront.GetComponent<Renderer>().enabled = false;
            slide.GetComponent<Renderer>().enabled = false;
            if (isTutorialOn)
            {
                Vector3 scaleCam = TutorialArrow.transform.localScale;
                scaleCam.x = -0.2f;
                TutorialArrow.transform.localScale = scaleCam;
                arrowDestination = 0.8f;
                Vector3 posCam = TutorialTrigger.transform.position;
                posCam.x = 0.412f;
                TutorialTrigger.transform.position = posCam;
            }

            // A negative x scale mirrors the clip indicator for the reversed view.
            clipIndicator.transform.localScale = new Vector3(-0.15f, 0.375f, 1);
            Vector3 newYCam = mainCamera.transform.localEulerAngles;
            newYCam.y = 180;
            mainCamera.transform.localEulerAngles = newYCam;
            // The reversed view rests 3.5 along z from the original camera position.
            viewDifferentOffset = 3.5f;
            viewHeightJumpOffset = 0;
            yield return new WaitForSeconds(0.2f);
            movingToOtherSide = false;
        }
        else
        {
            viewNormal = true;
            viewDifferentOffset = 1.72f;
            viewHeightJumpOffset = 0.175f;
            yield return new WaitForSeconds(0.25f * slowMoFactor);
            gunBack.GetComponent<Renderer>().enabled = false;
            slideOtherSide.GetComponent<Renderer>().enabled = false;
            coltFix.GetComponent<Renderer>().enabled = false;
            gunFront.GetComponent<Renderer>().enabled = true;
            slide.GetComponent<Renderer>().enabled = true;
            if (isTutorialOn)
            {
                Vector3 scale = TutorialArrow.transform.localScale;
                scale.x = 0;
                TutorialArrow.transform.localScale = scale;
                arrowDestination = 0.2f;
                Vector3 pos = TutorialTrigger.transform.position;
                pos.x = 0.348f;
                TutorialTrigger.transform.position = pos;
            }

            if (needsBump)
            {
                clipIndicator.texture = ammoBump;
            }

            // A positive x scale restores the unmirrored clip indicator.
            clipIndicator.transform.localScale = new Vector3(0.15f, 0.375f, 1);
            Vector3 newY = mainCamera.transform.localEulerAngles;
            newY.y = 0;
            mainCamera.transform.localEulerAngles = newY;
            viewDifferentOffset = 0;
            viewHeightJumpOffset = 0;
            yield return new WaitForSeconds(0.2f);
            movingToOtherSide = false;
        }
    }

    //Turn on/off tutorial mode.........
    public virtual void CheckTutorial()
    {
        if (GUITutorialButton.guiTexture.HitTest(fingerPos))
        {
            // Switches the tutorial on or off when the press lands on its button.
            ToggleTutorialObjects();
        }
    }

    /// <summary>
    /// Turning on leaves slow motion and adjusts the view: without the silencer a sight view zooms
    /// back to default; with it the wide view detaches the silencer and a sight view runs Zoom,
    /// which moves to the wide view. Turning off hides the text, arrow and trigger hint and
    /// recentres the arrow.
    /// </summary>
    public virtual void ToggleTutorialObjects()
    {
        if (isTutorialOn == false)
        {
            if (isSlowMo)
            {
                SlowMo();
            }

            GUITutorialButton.texture = tutorialButtonActiveGUI;
            isTutorialOn = true;
            tutorialText.enabled = true;
            if (silenced == false)
            {
                if (zoomedIn)
                {
                    StartCoroutine(Zoom());
                }
            }
            else
            {
                if (zoomedOut)
                {
                    ToggleSilencer();
                }
                else if (zoomedIn)
                {
                    StartCoroutine(Zoom());
                }
            }

            // Re-applies the stored step so the display matches progress made while the tutorial
            // was off.
            TutorialStep(tutorialStep);
        }
        else
        {
            isTutorialOn = false;
            GUITutorialButton.texture = tutorialButtonInactiveGUI;
            tutorialText.enabled = false;
            TutorialArrow.enabled = false;
            Vector3 pos = TutorialArrow.transform.position;
            pos.x = 0.5f;
            TutorialArrow.transform.position = pos;
            TutorialTrigger.enabled = false;
        }
    }

    //Animate tutorial arrow.........
    public virtual IEnumerator AnimateArrow()
    {
        // Eases the arrow's x toward arrowDestination on each wait while on step 1 with the
        // tutorial on; leaving step 1 or turning the tutorial off ends the loop.
        TutorialArrow.enabled = true;
        Transform arrowTransform = null;
        arrowTransform = TutorialArrow.transform;
        while (tutorialStep == 1 && isTutorialOn)
        {
            Vector3 posCam = arrowTransform.position;
            posCam.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
            arrowTransform.position = posCam;
            yield return new WaitForSeconds(0.016f);
        }
    }

    //Open settings menu.........
    public virtual void CheckSettings()
    {
        // Outside accessories the settings button opens the menu only while closed and not busy;
        // on the accessories page the settings tab sets backToSettings so ToggleSettings returns
        // to the settings page instead of closing.
        if (isAccessoriesMenu == false)
        {
            if (GUISettingsButton.guiTexture.HitTest(fingerPos) && isSettingsMenu == false && isBusy == false)
            {
                StartCoroutine(ToggleSettings());
            }
        }
        else
        {
            if (GUIControlSettingsTab.guiTexture.HitTest(fingerPos))
            {
                backToSettings = true;
                StartCoroutine(ToggleSettings());
            }
        }
    }

    /// <summary>
    /// Handles four cases: closing from accessories, returning from accessories to settings,
    /// closing from settings, and opening settings; opening switches the tutorial off. isBusy is
    /// held for one frame, so CheckSettings, which Update calls right after CheckCloseSettings in
    /// the same press, cannot reopen the menu just closed.
    /// </summary>
    public virtual IEnumerator ToggleSettings()
    {
        isBusy = true;
        if (isSettingsMenu)
        {
            if (isAccessoriesMenu && backToSettings == false)
            {
                this.audio.PlayOneShot(menuSound1);
                isSettingsMenu = false;
                isAccessoriesMenu = false;
                accessoriesMenuGUI.enabled = false;
                silencerGUI.enabled = false;
                isSettingsMenu = false;
                GUISettingsButton.texture = settingsButtonInactiveGUI;
                settingsMenuGUI.enabled = false;
                slowMoGUI.enabled = false;
                unlimitedAmmoGUI.enabled = false;
                thumbstickControlGUI.enabled = false;
                otherSideGUI.enabled = true;
                topMenuGUI.enabled = false;
            }
            else if (isAccessoriesMenu && backToSettings)
            {
                this.audio.PlayOneShot(menuSound2);
                isSettingsMenu = true;
                isAccessoriesMenu = false;
                silencerGUI.enabled = false;
                GUISettingsButton.texture = settingsButtonActiveGUI;
                settingsMenuGUI.enabled = true;
                accessoriesMenuGUI.enabled = false;
                slowMoGUI.enabled = true;
                unlimitedAmmoGUI.enabled = true;
                thumbstickControlGUI.enabled = true;
                otherSideGUI.enabled = false;
                topMenuGUI.enabled = true;
                backToSettings = false;
                if (isTutorialOn)
                {
                    ToggleTutorialObjects();
                }
            }
            else
            {
                this.audio.PlayOneShot(menuSound1);
                isSettingsMenu = false;
                GUISettingsButton.texture = settingsButtonInactiveGUI;
                settingsMenuGUI.enabled = false;
                slowMoGUI.enabled = false;
                unlimitedAmmoGUI.enabled = false;
                thumbstickControlGUI.enabled = false;
                otherSideGUI.enabled = true;
                topMenuGUI.enabled = false;
            }
        }
        else
        {
            this.audio.PlayOneShot(menuSound2);
            isSettingsMenu = true;
            isAccessoriesMenu = false;
            silencerGUI.enabled = false;
            GUISettingsButton.texture = settingsButtonActiveGUI;
            settingsMenuGUI.enabled = true;
            accessoriesMenuGUI.enabled = false;
            slowMoGUI.enabled = true;
            unlimitedAmmoGUI.enabled = true;
            thumbstickControlGUI.enabled = true;
            otherSideGUI.enabled = false;
            topMenuGUI.enabled = true;
            if (isTutorialOn)
            {
                ToggleTutorialObjects();
            }
        }

        // Runs synchronously up to here when started, so isBusy is already true for the rest of
        // the current press handling.
        yield return null;
        isBusy = false;
    }

    //Close settings.........
    public virtual void CheckCloseSettings()
    {
        // Any press outside both the settings panel and the gun-select control toggles the menu,
        // which closes it from either page.
        if (settingsMenuGUI.guiTexture.HitTest(fingerPos) == false && isSettingsMenu &&
            GUIControlSelectGun.guiTexture.HitTest(fingerPos) == false)
        {
            StartCoroutine(ToggleSettings());
        }
    }

    //Fire the gun from the button.........
    public virtual void CheckFireButton()
    {
        // Fires from the on-screen button only when not busy or already firing, and keeps this
        // press from navigating the camera.
        if (GUIFireButton.guiTexture.HitTest(fingerPos) && isBusy == false && isFiring == false)
        {
            FireFromButton();
            cameraControlScript.SetNavigate(false);
        }
    }

    /// <summary>
    /// Shared by the fire button and shake: fires when chambered, otherwise clicks. After FireGun,
    /// ammo 0 empties the chamber (FireGun has locked the slide), otherwise one round feeds from
    /// the magazine. Example: ammo 3 gives a shot, ammo 2, still chambered.
    /// </summary>
    public virtual void FireFromButton()
    {
        if (isBusy == false)
        {
            if (chambered)
            {
                FireGun();
                if (ammo == 0)
                {
                    chambered = false;
                }

                if (ammo > 0)
                {
                    ammo--;
                    UpdateClip();
                }

                // With unlimited ammo and a magazine waiting to be seated, the chamber is emptied
                // as well.
                if (unlimitedAmmo && needsBump)
                {
                    chambered = false;
                }

                StartCoroutine(triggerHold());
            }
            else
            {
                this.audio.PlayOneShot(emptyClick);
            }

            // Set even on an empty click; the release in Update resets it.
            GUIFireButton.texture = fireButtonActiveGUI;
        }
    }

    //Reload the gun.........
    public virtual void CheckReloadButton()
    {
        // A press after a finished reload seats the magazine with Bump instead of reloading again.
        if (GUIControlReload.guiTexture.HitTest(fingerPos))
        {
            if (needsBump == false)
            {
                cameraControlScript.SetNavigate(false);
                StartCoroutine(Reload());
            }
            else
            {
                needsBump = false;
                Bump();
            }
        }
    }

    /// <summary>
    /// Runs only when idle: empties the magazine at once, plays the reload animation (Toplock
    /// variant when the slide is locked back), and after 0.6 s shows the bump clip indicator for
    /// the current side and sets needsBump. ammo stays 0 until Bump.
    /// </summary>
    public virtual IEnumerator Reload()
    {
        if (isBusy == false && isFiring == false)
        {
            ammo = 0;
            isBusy = true;
            if (topLock == false)
            {
                gunBody.animation.Rewind("Reload");
                gunBody.animation.Play("Reload");
            }
            else
            {
                gunBody.animation.Rewind("ReloadToplock");
                gunBody.animation.Play("ReloadToplock");
            }

            this.audio.PlayOneShot(reload1);
            yield return new WaitForSeconds(0.3f);
            // The magazine bullet, hidden by UpdateClip at zero rounds, is shown again partway
            // through the reload.
            magazineBullet.GetComponent<Renderer>().enabled = true;
            yield return new WaitForSeconds(0.3f);
            this.audio.PlayOneShot(reload2);
            if (viewNormal)
            {
                clipIndicator.texture = ammoBump;
            }
            else
            {
                clipIndicator.texture = ammoBumpReverse;
            }

            isBusy = false;
            needsBump = true;
            TutorialStep(5);
        }
    }

    /// <summary>
    /// Seats the magazine: refills to 7, shows the full clip and plays the bump animation for the
    /// current slide state. The tutorial goes to step 1 when nothing is chambered, step 3 when a
    /// round is.
    /// </summary>
    public virtual void Bump()
    {
        ammo = 7;
        this.audio.PlayOneShot(reload3);
        clipIndicator.texture = ammo7;
        if (topLock == false)
        {
            gunBody.animation.Rewind("Bump");
            gunBody.animation.Play("Bump");
        }
        else
        {
            gunBody.animation.Rewind("BumpToplock");
            gunBody.animation.Play("BumpToplock");
        }

        if (chambered == false)
        {
            TutorialStep(1);
        }
        else
        {
            TutorialStep(3);
        }
    }

    //Check for ray/collider hits.........
    public virtual void CheckColliders()
    {
        // Tapping the trigger collider within 5 units of the main camera fires with the same
        // bookkeeping as FireFromButton; camera navigation is switched off even when busy.
        if (isFiring == false)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = default (RaycastHit);
            if (Physics.Raycast(ray, out hit, 5))
            {
                if (hit.collider.name == "TriggerControl")
                {
                    cameraControlScript.SetNavigate(false);
                    if (isBusy == false)
                    {
                        if (chambered)
                        {
                            FireGun();
                            if (ammo == 0)
                            {
                                chambered = false;
                            }

                            if (ammo > 0)
                            {
                                ammo--;
                                UpdateClip();
                            }

                            if (unlimitedAmmo && needsBump)
                            {
                                chambered = false;
                            }

                            StartCoroutine(triggerHold());
                        }
                        else
                        {
                            this.audio.PlayOneShot(emptyClick);
                        }
                    }
                }
            }
        }
    }

    //Fire the gun.........
    public virtual void FireGun()
    {
        // Callers decrement ammo after this call, so ammo 0 here means the chambered round is the
        // last one. The first shot with the tutorial on fades the trigger hint; TutorialStep(3)
        // clears firstBulletFired for the next time.
        if (isTutorialOn && firstBulletFired == false)
        {
            firstBulletFired = true;
            StartCoroutine(TriggerFade());
        }

        // The last shot plays FireLock and sets topLock with a 0.108 slide offset, so a later
        // slide drag starts from the locked-back position.
        if (ammo == 0)
        {
            gunBody.animation.Rewind("FireLock");
            gunBody.animation.Play("FireLock");
            topLock = true;
            topLockOffset = 0.108f;
            TutorialStep(4);
        }
        else
        {
            gunBody.animation.Rewind("Fire");
            gunBody.animation.Play("Fire");
        }

        StartCoroutine(EjectShell());
        Flash();
    }

    //Shell ejection.........
    public virtual IEnumerator EjectShell()
    {
        // Picks the next of six pooled shells, shows its first sheet frame, plays its Eject
        // animation and spin, then after 0.5 to 1.0 s plays one of three random landing sounds.
        GameObject ejectedShell = null;
        // Integer Random.Range excludes the upper bound, so this gives 0, 1 or 2, one per landing
        // sound.
        int shellSoundReference = UnityEngine.Random.Range(0, 3);
        switch (ejectShellReference)
        {
            case 1:
                ejectedShell = ejectShell1;
                break;
            case 2:
                ejectedShell = ejectShell2;
                break;
            case 3:
                ejectedShell = ejectShell3;
                break;
            case 4:
                ejectedShell = ejectShell4;
                break;
            case 5:
                ejectedShell = ejectShell5;
                break;
            case 6:
                ejectedShell = ejectShell6;
                break;
        }

        ejectedShell.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0.125f, 0));
        ejectedShell.active = true;
        ejectedShell.animation.Play("Eject");
        // Wraps the pool index: 6 % 6 is 0, then ++ gives 1; 3 % 6 is 3, then 4.
        ejectShellReference = ejectShellReference % 6;
        ejectShellReference++;
        int spinSpeed = 0;
        if (isSlowMo)
        {
            // In slow motion the spin randomly steps every other column (1) or every column (0);
            // at normal speed it always steps every column.
            spinSpeed = UnityEngine.Random.Range(0, 2);
        }

        StartCoroutine(ShellSpin(ejectedShell, spinSpeed));
        // Random.Range(0, 6) gives 0 to 5, so after dividing by 10 the landing waits 0.5 to 1.0 s.
        float waitTime = UnityEngine.Random.Range(0, 6);
        waitTime /= 10;
        yield return new WaitForSeconds(0.5f + waitTime);
        switch (shellSoundReference)
        {
            case 0:
                this.audio.PlayOneShot(shellEmpty);
                break;
            case 1:
                this.audio.PlayOneShot(shellEmpty2);
                break;
            case 2:
                this.audio.PlayOneShot(shellEmpty3);
                break;
        }
    }

    /// <summary>
    /// Walks the texture offset through an 8×8 sprite sheet: x is 0.125 per column, y is -0.0625
    /// per row. The first pass steps columns by 1 + fast, the second by 2, and a third runs only in
    /// the wide view with fast 1. Example with fast 0: 64 frames then 32, each waiting
    /// animationFrameTime.
    /// </summary>
    public virtual IEnumerator ShellSpin(GameObject shell, int fast)
    {
        yield return new WaitForSeconds(0.02f);
        for (float j = 0; j < 8; j += 1)
        {
            for (float i = 0; i < 8; i = i + 1 + fast)
            {
                shell.GetComponent<Renderer>()
                    .material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
                yield return new WaitForSeconds(animationFrameTime);
            }
        }

        for (float j = 0; j < 8; j += 1)
        {
            for (float i = 0; i < 8; i = i + 2)
            {
                shell.GetComponent<Renderer>()
                    .material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
                yield return new WaitForSeconds(animationFrameTime);
            }
        }

        if (zoomedOut && fast == 1)
        {
            for (float j = 0; j < 8; j += 1)
            {
                for (float i = 0; i < 8; i = i + 2)
                {
                    shell.GetComponent<Renderer>()
                        .material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
                    yield return new WaitForSeconds(animationFrameTime);
                }
            }
        }
    }

    //Update ammo in clip.........
    public virtual void UpdateClip()
    {
        // Maps ammo 0 to 7 to the clip indicator texture; 0 also hides the magazine bullet and
        // other values leave the indicator as is. With unlimited ammo, reaching 1 sets ammo to 8
        // while showing ammo1, so the next shot brings it to 7: firing at 2 gives 1, then 8, then
        // the next shot shows 7.
        switch (ammo)
        {
            case 0:
                clipIndicator.texture = ammo0;
                magazineBullet.GetComponent<Renderer>().enabled = false;
                break;
            case 1:
                clipIndicator.texture = ammo1;
                if (unlimitedAmmo)
                {
                    ammo = 8;
                }

                break;
            case 2:
                clipIndicator.texture = ammo2;
                break;
            case 3:
                clipIndicator.texture = ammo3;
                break;
            case 4:
                clipIndicator.texture = ammo4;
                break;
            case 5:
                clipIndicator.texture = ammo5;
                break;
            case 6:
                clipIndicator.texture = ammo6;
                break;
            case 7:
                clipIndicator.texture = ammo7;
                break;
        }
    }

    //Flash fire.........
    public virtual void Flash()
    {
        // Unsilenced shots activate the muzzle flash, set its animationIndex to 0 and play
        // gunShot; silenced shots only play silencedGunShot.
        if (silenced == false)
        {
            newMuzzleFlash.active = true;
            newMuzzleAnimationScript.animationIndex = 0;
            this.audio.PlayOneShot(gunShot);
        }
        else
        {
            this.audio.PlayOneShot(silencedGunShot);
        }
    }

    /// <summary>
    /// Same pooling, spin and timing as EjectShell, but uses the live-round pool and the sheet half
    /// at y offset 0.5, and plays one landing sound.
    /// </summary>
    public virtual IEnumerator EjectBullet()
    {
        GameObject ejectedBullet = null;
        switch (ejectBulletReference)
        {
            case 1:
                ejectedBullet = ejectBullet1;
                break;
            case 2:
                ejectedBullet = ejectBullet2;
                break;
            case 3:
                ejectedBullet = ejectBullet3;
                break;
            case 4:
                ejectedBullet = ejectBullet4;
                break;
            case 5:
                ejectedBullet = ejectBullet5;
                break;
            case 6:
                ejectedBullet = ejectBullet6;
                break;
        }

        ejectedBullet.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0, 0.5f));
        ejectedBullet.active = true;
        ejectedBullet.animation.Play("Eject");
        ejectBulletReference = ejectBulletReference % 6;
        ejectBulletReference++;
        int spinSpeed = 0;
        if (isSlowMo)
        {
            spinSpeed = UnityEngine.Random.Range(0, 2);
        }

        StartCoroutine(BulletSpin(ejectedBullet, spinSpeed));
        float waitTime = UnityEngine.Random.Range(0, 6);
        waitTime /= 10;
        yield return new WaitForSeconds(0.5f + waitTime);
        this.audio.PlayOneShot(shellFull);
    }

    /// <summary>
    /// Same frame walk as ShellSpin, shifted by 0.5 in y to the live-round half of the sheet.
    /// </summary>
    public virtual IEnumerator BulletSpin(GameObject bullet, int fast)
    {
        yield return new WaitForSeconds(0.02f);
        for (float j = 0; j < 8; j += 1)
        {
            for (float i = 0; i < 8; i = i + 1 + fast)
            {
                bullet.GetComponent<Renderer>()
                    .material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5f + (j * -0.0625f)));
                yield return new WaitForSeconds(animationFrameTime);
            }
        }

        for (float j = 0; j < 8; j += 1)
        {
            for (float i = 0; i < 8; i = i + 2)
            {
                bullet.GetComponent<Renderer>()
                    .material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5f + (j * -0.0625f)));
                yield return new WaitForSeconds(animationFrameTime);
            }
        }

        if (zoomedOut && fast == 1)
        {
            for (float j = 0; j < 8; j += 1)
            {
                for (float i = 0; i < 8; i = i + 2)
                {
                    bullet.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5f + (j * -0.0625f)));
                    yield return new WaitForSeconds(animationFrameTime);
                }
            }
        }
    }

    /// <summary>
    /// Started after every shot: isFiring blocks further shots, reloads and trigger taps for 0.2 s,
    /// and slideHold blocks slide and trigger dragging for 0.7 s in all.
    /// </summary>
    public virtual IEnumerator triggerHold()
    {
        isFiring = true;
        slideHold = true;
        yield return new WaitForSeconds(0.2f);
        isFiring = false;
        yield return new WaitForSeconds(0.5f);
        slideHold = false;
    }

    public virtual void CheckSlide()
    {
    }

    //Set gun texture.........
    public virtual void SetFilteredTexture(Texture2D newTexture)
    {
        // Applies one texture to all eight gun part materials, including both side meshes, so the
        // gun looks the same from either view.
        gunFront.GetComponent<Renderer>().material.SetTexture("_MainTex", newTexture);
        gunBack.GetComponent<Renderer>().material.SetTexture("_MainTex", newTexture);
        slideOtherSide.GetComponent<Renderer>().material.SetTexture("_MainTex", newTexture);
        coltFix.GetComponent<Renderer>().material.SetTexture("_MainTex", newTexture);
        slide.GetComponent<Renderer>().material.SetTexture("_MainTex", newTexture);
        trigger.GetComponent<Renderer>().material.SetTexture("_MainTex", newTexture);
        innerBarrel.GetComponent<Renderer>().material.SetTexture("_MainTex", newTexture);
        clipFull.GetComponent<Renderer>().material.SetTexture("_MainTex", newTexture);
    }

    //Drag slide.........
    public virtual void SlideTouch()
    {
        // Raycasts the held touch each frame; slide drags are ignored during a flip, and trigger
        // drags work only in the close sight view.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = default (RaycastHit);
        if (Physics.Raycast(ray, out hit, 5))
        {
            if (hit.collider.name == "SlideControl" && movingToOtherSide == false)
            {
                cameraControlScript.SetNavigate(false);
                if (slideOffsetCalc == false)
                {
                    // Taken once per drag and cleared on release, so the slide moves by finger
                    // travel rather than to the finger's absolute x.
                    slideOffset = hit.point.x;
                    slideOffsetCalc = true;
                }

                // Example for a rest position of 0: a finger move of -0.05 gives slideCalc -0.05;
                // with topLock the 0.108 offset makes it -0.158, beyond the stop, so the slide is
                // not moved but the rack test in Update still sees the value.
                slideCalc = slideReturnPosition + (hit.point.x - slideOffset) - topLockOffset;

                // Positions at or past -0.105 or at or forward of rest are not applied, leaving
                // the slide at its last valid spot; slideCalc and userSliding still update.
                if (slideCalc <= -0.105f || slideCalc >= slideReturnPosition)
                {
                }
                else
                {
                    slide.transform.position = slide.transform.position =
                        new Vector3(slideCalc, slide.transform.position.y, slide.transform.position.z);
                }

                userSliding = true;
                // Once lets a playing gun body clip end instead of holding its last frame; the
                // release in Update restores ClampForever.
                gunBody.animation.wrapMode = WrapMode.Once;
            }

            if (hit.collider.name == "TriggerControl" && zoomedIn)
            {
                cameraControlScript.SetNavigate(false);
                if (triggerOffsetCalc == false)
                {
                    triggerOffset = hit.point.x;
                    triggerOffsetCalc = true;
                }

                // The trigger follows half the finger travel. Example: rest -0.06726 and a finger
                // move of -0.04 gives -0.08726, past the -0.086 stop so the trigger is not moved,
                // yet below -0.0859 so it counts as a pull.
                triggerCalc = triggerReturnPosition + (hit.point.x - triggerOffset) / 2;

                if (triggerCalc <= -0.086f || triggerCalc >= triggerReturnPosition)
                {
                }
                else
                {
                    trigger.transform.position = trigger.transform.position =
                        new Vector3(triggerCalc, trigger.transform.position.y, trigger.transform.position.z);
                }

                // Fires once per pull; triggerPulledBack is cleared only on release.
                if (triggerCalc < -0.0859f && triggerPulledBack == false)
                {
                    triggerPulledBack = true;
                    if (isBusy == false)
                    {
                        if (chambered)
                        {
                            FireGun();
                            if (ammo == 0)
                            {
                                chambered = false;
                            }

                            if (ammo > 0)
                            {
                                ammo--;
                                UpdateClip();
                                // On this path the unlimited-ammo chamber check runs only when a
                                // round was taken from the magazine.
                                if (unlimitedAmmo && needsBump)
                                {
                                    chambered = false;
                                }
                            }

                            StartCoroutine(triggerHold());
                        }
                        else
                        {
                            this.audio.PlayOneShot(emptyClick);
                        }
                    }
                }

                triggerSliding = true;
                gunBody.animation.wrapMode = WrapMode.Once;
            }
        }
    }

    //Different tutorial messages per step.........
    public virtual void TutorialStep(int newStep)
    {
        // Stores the step and sets the tutorial text, arrow and trigger hint for it. Step 1 starts
        // AnimateArrow, and step 3 shows the trigger hint, only while the tutorial is on; a value
        // outside 1 to 5 is stored with no display change.
        tutorialStep = newStep;
        switch (tutorialStep)
        {
            case 1:
                tutorialStep = 1;
                tutorialText.texture = tutorialStep1;
                if (viewNormal)
                {
                    // Normal side: the arrow eases toward x 0.2 with x scale 0; the flipped side
                    // below uses 0.8 and a mirrored scale of -0.2.
                    arrowDestination = 0.2f;
                    Vector3 scaleZero = TutorialArrow.transform.localScale;
                    scaleZero.x = 0f;
                    TutorialArrow.transform.localScale = scaleZero;
                }
                else
                {
                    arrowDestination = 0.8f;
                    Vector3 scaleZero = TutorialArrow.transform.localScale;
                    scaleZero.x = -0.2f;
                    TutorialArrow.transform.localScale = scaleZero;
                }

                TutorialTrigger.enabled = false;
                if (isTutorialOn)
                {
                    StartCoroutine(AnimateArrow());
                }

                break;
            case 2:
                tutorialStep = 2;
                tutorialText.texture = tutorialStep2;
                TutorialArrow.enabled = false;
                Vector3 pos = TutorialArrow.transform.position;
                pos.x = 0.5f;
                TutorialArrow.transform.position = pos;
                TutorialTrigger.enabled = false;
                break;
            case 3:
                tutorialStep = 3;
                firstBulletFired = false;
                tutorialText.texture = tutorialStep3;
                TutorialArrow.enabled = false;
                Vector3 posCam = TutorialArrow.transform.position;
                posCam.x = 0.5f;
                TutorialArrow.transform.position = posCam;
                // The trigger hint's x depends on which side of the gun is showing.
                if (viewNormal)
                {
                    Vector3 posCam2 = TutorialTrigger.transform.position;
                    posCam2.x = 0.4686f;
                    TutorialTrigger.transform.position = posCam2;
                }
                else
                {
                    Vector3 posCam2 = TutorialTrigger.transform.position;
                    posCam2.x = 0.5306f;
                    TutorialTrigger.transform.position = posCam2;
                }

                if (isTutorialOn)
                {
                    TutorialTrigger.enabled = true;
                }

                break;
            case 4:
                tutorialStep = 4;
                tutorialText.texture = tutorialStep4;
                TutorialArrow.enabled = false;
                Vector3 pos2 = TutorialArrow.transform.position;
                pos2.x = 0.5f;
                TutorialArrow.transform.position = pos2;
                TutorialTrigger.enabled = false;
                break;
            case 5:
                tutorialStep = 5;
                tutorialText.texture = tutorialStep5;
                TutorialArrow.enabled = false;
                Vector3 posCam3 = TutorialArrow.transform.position;
                posCam3.x = 0.5f;
                TutorialArrow.transform.position = posCam3;
                TutorialTrigger.enabled = false;
                break;
        }
    }

    /// <summary>
    /// Fades the trigger hint's alpha from 0.5 by 0.025 per frame, 20 frames, then hides it and
    /// restores alpha 0.5 for the next time it is shown.
    /// </summary>
    public virtual IEnumerator TriggerFade()
    {
        float colFade = 0.5f;
        while (colFade > 0)
        {
            Color fadeColor = TutorialTrigger.color;
            fadeColor.a = colFade;
            TutorialTrigger.color = fadeColor;
            yield return null;
            colFade -= 0.025f;
        }

        TutorialTrigger.enabled = false;
        Color colFade2 = TutorialTrigger.color;
        colFade2.a = 0.5f;
        TutorialTrigger.color = colFade2;
    }

    /// <summary>
    /// Looks up the camera control and muzzle animation components the rest of the class calls into
    /// and hides the muzzle flash.
    /// </summary>
    public virtual void Main()
    {
        cameraControlScript =
            (ColtCameraControl) mainCamera.GetComponent(typeof (ColtCameraControl)) as ColtCameraControl;
        newMuzzleAnimationScript = (AnimatedTextureUV) newMuzzleFlash.GetComponent(typeof (AnimatedTextureUV)) as
            AnimatedTextureUV;
        newMuzzleFlash.active = false;
    }
}
