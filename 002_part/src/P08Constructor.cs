/*
 * Simulates a handgun on a touch screen: the player racks the slide, pulls the trigger, cocks the
 * hammer, flips the safety, reloads and seats the clip, and a shake of the device fires. Each
 * frame, Update eases the camera toward an offset from its starting position and sends the press
 * to hit-test checks for the GUI buttons, or to raycasts for the controls on the gun model. Shared
 * flags such as chambered, ammo, needsBump, topLock, isBusy, isFiring and slideHold carry the
 * state of the action between those handlers. Timed work (zoom, side switch, reload, shell
 * ejection, fades) runs in coroutines. In slow motion, slowMoFactor scales their waits and divides
 * the lerp rates so that motion keeps its real-time speed.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class P08Constructor : MonoBehaviour
{

    public GameObject gunBody;
    public GameObject gunFront;
    public GameObject gunBack;
    public GameObject slideOtherSide;
    public GameObject backLatch;
    public GameObject backLatchOtherSide;
    public GameObject midLatch;
    public GameObject midLatchOtherSide;
    public GameObject frontLatch;
    public GameObject chamberIndicator;
    public GameObject safetyLever;
    public GameObject safetyFlag;
    public GameObject slide;
    public GameObject trigger;
    public GameObject innerBarrel;
    public GameObject magazineBullet;
    public GameObject TouchPad;

    public GameObject newMuzzleFlash;
    public GameObject clipFull;

    public Camera mainCamera;
    /// <summary>
    /// Screen position of the latest press, taken on mouse-down; every Check* method hit-tests GUI
    /// textures against this value rather than the live mouse position.
    /// </summary>
    Vector3 fingerPos = default(Vector3);

    /// <summary>
    /// Stays false until the first mouse release. That release only sets it, so the first
    /// press-and-release is consumed and every key and touch handler in Update ignores input until
    /// then.
    /// </summary>
    public bool firstTouch;



    GameObject otherSideGUI;
    GameObject topMenuGUI;
    GameObject GUISettingsButton;
    Texture2D settingsButtonActiveGUI;
    Texture2D settingsButtonInactiveGUI;

    GameObject GUIFireButton;
    Texture2D fireButtonActiveGUI;
    Texture2D fireButtonInactiveGUI;
    GameObject GUIZoomButton;
    Texture2D zoomButtonActiveGUI;
    Texture2D zoomButtonInactiveGUI;

    GameObject GUITutorialButton;
    Texture2D tutorialButtonActiveGUI;
    Texture2D tutorialButtonInactiveGUI;

    public Texture2D unfilteredTexture;
    public Texture2D filtered512;

    public GUITexture silencerAttachedGUI;
    public Texture2D silencerAttachedTexture;
    public Texture2D silencerDetachedTexture;

    public GUITexture tutorialText;
    public Texture2D tutorialStep1;
    public Texture2D tutorialStep2;
    public Texture2D tutorialStep3;
    public Texture2D tutorialStep4;
    public Texture2D tutorialStep5;
    public GUITexture TutorialArrow;
    public GUITexture TutorialTrigger;
    public GUITexture TutorialSafety;
    public Texture2D safetyNormalTexture;
    public Texture2D safetyOtherSideTexture;
    /// <summary>
    /// Current tutorial stage, handled by TutorialStep for values 1 to 6. It keeps advancing even
    /// while the tutorial is hidden, so turning the tutorial on shows the current stage.
    /// </summary>
    public int tutorialStep = 1;
    public bool isTutorialOn;
    public bool arrowAnimating;
    public float arrowDestination;
    public bool firstBulletFired;

    GameObject GUIControlCloseMenu;
    GameObject GUIControlReload;
    GameObject GUIControlSelectGun;


    public bool isCocked;
    public bool actionPulledBack;
    public Transform cameraTransform;

    public GUITexture clipIndicator;
    public Texture2D ammoBumpReverse;
    public Texture2D ammoBump;

    public Texture2D ammo8;
    public Texture2D ammo7;
    public Texture2D ammo6;
    public Texture2D ammo5;
    public Texture2D ammo4;
    public Texture2D ammo3;
    public Texture2D ammo2;
    public Texture2D ammo1;
    public Texture2D ammo0;

    GameObject settingsMenuGUI;
    GameObject accessoriesMenuGUI;

    GameObject slowMoGUI;
    Texture2D slowMo2DTexture;
    Texture2D fastMo2DTexture;

    GameObject unlimitedAmmoGUI;
    Texture2D unlimitedAmmoTexture;
    Texture2D limitedAmmoTexture;

    GameObject thumbstickControlGUI;
    Texture2D regularControlTexture;
    Texture2D invertedControlTexture;
    int downX;
    int downY;
    int upX;
    int upY;
    int mouseX;
    int mouseY;
    float touch1 = default(float);
    float touch2 = default(float);
    float touch3 = default(float);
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
    public AudioClip safety;
    public AudioClip hammerBack;
    /// <summary>
    /// True while the settings panel is open; Update then sends presses to the menu checks instead
    /// of the gun controls.
    /// </summary>
    public bool isSettingsMenu;
    public bool isAccessoriesMenu;
    public bool isSwiping;
    public bool isFiring;
    /// <summary>
    /// Raised by ToggleSettings for one frame and by Reload for its whole length; while set,
    /// firing, shake firing and settings opening are refused.
    /// </summary>
    public bool isBusy;
    public bool userSliding;
    public bool triggerSliding;
    /// <summary>
    /// Whether a round sits in the chamber. Firing requires it, releasing the racked slide with
    /// ammo left sets it, and firing the last round clears it.
    /// </summary>
    public bool chambered;
    public bool unlimitedAmmo;
    public bool regularThumbstick;
    public bool triggerPulledBack;
    public bool silenced;
    public bool textureFiltered;
    /// <summary>
    /// Set for 0.7 s after each shot by triggerHold; while true, Update skips SlideTouch, so the
    /// slide, the zoomed trigger and the hammer can't be dragged.
    /// </summary>
    public bool slideHold;
    public bool movingToOtherSide;
    /// <summary>
    /// True when the camera looks at the gun's normal side; ToggleOtherSide flips it and decides
    /// which meshes and tutorial positions apply.
    /// </summary>
    public bool viewNormal = true;
    /// <summary>
    /// Z offset added to originalCameraPosition for the camera target: 0 on the normal side, 3.5 on
    /// the other side, 1.72 for the halfway point during a side switch.
    /// </summary>
    public float viewDifferentOffset = 0f;
    public float viewHeightJumpOffset = 0f;
    public bool zooming;
    public bool zoomedIn;
    public bool zoomedOut;
    public bool isSlowMo;
    public bool slideOffsetCalc;
    public bool triggerOffsetCalc;
    public bool hammerSoundHasTriggered;
    /// <summary>
    /// Set when Reload has put a fresh clip in but not seated it. The next reload tap or shake
    /// calls Bump, which fills ammo to 8.
    /// </summary>
    public bool needsBump;
    /// <summary>
    /// Set when the last chambered round is fired, so the slide stays back; Reload and Bump then
    /// pick the "Lock" animation variants, and racking only clears the lock.
    /// </summary>
    public bool topLock;
    public bool safetyOn;
    public bool safetyAnimating;
    /// <summary>
    /// Rounds left in the clip, 0 to 8. Racking and firing decrement it; the round in the chamber
    /// is tracked separately by chambered.
    /// </summary>
    public int ammo = 8;
    public int zoomDirection;
    public int zoomPivot;
    /// <summary>
    /// Index 1 to 6 of the next pooled shell object EjectShell uses; it advances round-robin after
    /// each ejection.
    /// </summary>
    public int ejectShellReference = 1;
    public int ejectBulletReference = 1;
    /// <summary>
    /// World x where the current slide drag started; slideCalc measures the finger's movement from
    /// it.
    /// </summary>
    public float slideOffset;
    public float slideCalc;
    public float slideReturnPosition;
    public float triggerOffset;
    public float triggerCalc;
    public float triggerReturnPosition;
    public float localTriggerReturnPosition;
    /// <summary>
    /// 1 in normal play, 0.25 in slow motion. Waits are multiplied by it and lerp rates divided by
    /// it so that, in scaled time, they keep their real-time speed.
    /// </summary>
    public float slowMoFactor;
    public float inputAcceleration;
    /// <summary>
    /// Low-pass filtered accelerometer axes, used by FixedUpdate to separate sudden shakes from
    /// steady gravity.
    /// </summary>
    public float myAccelerometer1;
    public float myAccelerometer2;
    public float myAccelerometer3;
    /// <summary>
    /// Time.time of the last shake that was acted on, for the half-second debounce in FixedUpdate.
    /// </summary>
    public float lastTime;
    /// <summary>
    /// 0.02 after the last round locks the slide back, else 0; SlideTouch subtracts it so the drag
    /// starts from the locked-back slide position.
    /// </summary>
    public float topLockOffset;
    /// <summary>
    /// Seconds each sprite frame waits in ShellSpin and BulletSpin; SlowMo sets it to 0.008 or
    /// 0.02.
    /// </summary>
    public float animationFrameTime = 0.016f;
    public Vector3 originalCameraPosition;
    public P08CameraControl cameraControlScript;
    public AnimatedTextureUV newMuzzleAnimationScript;
    public bool decockerTouched;
    public float decockerTouchPosition;
    public bool decockerUp;
    public float decockerOffset;
    public float decockerRotation;
    public float lastDecockerRotation;
    public bool hammerTouched;
    public float hammerTouchPosition;
    /// <summary>
    /// Set when the hammer is cocked by dragging with the decocker not up; the next mouse release
    /// starts ReleaseHammer.
    /// </summary>
    public bool releaseHammerOnUp;
    public float speed = 5f;
    public Vector3 swipeVector = Vector3.zero;
    public float deceleration = 0.8f;
    /// <summary>
    /// Six shell objects reused in rotation by EjectShell, so up to six shells can be in flight at
    /// once without creating objects.
    /// </summary>
    public GameObject ejectShell1;
    public GameObject ejectShell2;
    public GameObject ejectShell3;
    public GameObject ejectShell4;
    public GameObject ejectShell5;
    public GameObject ejectShell6;

    /// <summary>
    /// Separate pool of six unfired-bullet objects that EjectBullet uses in rotation when a
    /// chambered round is racked out.
    /// </summary>
    public GameObject ejectBullet1;
    public GameObject ejectBullet2;
    public GameObject ejectBullet3;
    public GameObject ejectBullet4;
    public GameObject ejectBullet5;
    public GameObject ejectBullet6;



    /// <summary>
    /// Ends the analytics session when the app pauses, after setting a 120000 ms (two-minute)
    /// continue window; when the app resumes, a session is started again.
    /// </summary>
    public virtual void OnApplicationPause(bool paused)
    {
        if (paused == true)
        {
            FlurryAndroid.setContinueSessionMillis(120000);
            FlurryAndroid.onEndSession();
        }
        else
            FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
    }
    
    /// <summary>
    /// Finds the GUI objects by their hierarchy path and loads the paired active and inactive
    /// textures that the toggles swap between. It runs before Start, which uses several of these
    /// objects at once, so a missing path ends in a NullReferenceException there.
    /// </summary>
    public virtual void Awake()
    {
        otherSideGUI = GameObject.Find("GUITextures/GUITexture-OtherSide");
        topMenuGUI = GameObject.Find("GUITextures/GUITexture-SettingsOptions");
        GUISettingsButton = GameObject.Find("GUITextures/GUITexture-SettingsButton");
        GUIFireButton = GameObject.Find("GUITextures/GUITexture-FireButton");
        GUIZoomButton = GameObject.Find("GUITextures/GUITexture-ZoomButton");
        GUITutorialButton = GameObject.Find("GUITextures/GUITexture-TutorialButton");
        settingsMenuGUI = GameObject.Find("GUITextures/GUITexture-SettingsPanel");
        accessoriesMenuGUI = GameObject.Find("GUITextures/GUITexture-Accessories");
        slowMoGUI = GameObject.Find("GUITextures/GUITexture-Motion");
        unlimitedAmmoGUI = GameObject.Find("GUITextures/GUITexture-Ammo");
        thumbstickControlGUI = GameObject.Find("GUITextures/GUITexture-Thumbstick");
        GUIControlCloseMenu = GameObject.Find("GUIControl/GUIControl-CloseMenu");
        GUIControlReload = GameObject.Find("GUIControl/GUIControl-Reload");
        GUIControlSelectGun = GameObject.Find("GUIControl/GUIControl-SelectGun");

        // Resources.Load takes paths relative to a Resources folder; each pair below holds the two
        // states of one toggle button.
        settingsButtonActiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-SettingsActive", typeof(Texture2D));
        settingsButtonInactiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-SettingsInactive", typeof(Texture2D));

        fireButtonActiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-FireActive", typeof(Texture2D));
        fireButtonInactiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-FireInactive", typeof(Texture2D));

        zoomButtonActiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-ZoomActive", typeof(Texture2D));
        zoomButtonInactiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-ZoomInactive", typeof(Texture2D));

        tutorialButtonActiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-TutorialActive", typeof(Texture2D));
        tutorialButtonInactiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-TutorialInactive", typeof(Texture2D));

        slowMo2DTexture = (Texture2D) Resources.Load("SimulatorGUI/Menu-MotionSlow", typeof(Texture2D));
        fastMo2DTexture = (Texture2D) Resources.Load("SimulatorGUI/Menu-MotionNormal", typeof(Texture2D));

        unlimitedAmmoTexture = (Texture2D) Resources.Load("SimulatorGUI/Menu-AmmoUnlimited", typeof(Texture2D));
        limitedAmmoTexture = (Texture2D) Resources.Load("SimulatorGUI/Menu-AmmoLimited", typeof(Texture2D));

        regularControlTexture = (Texture2D) Resources.Load("SimulatorGUI/Menu-ThumbstickRegular", typeof(Texture2D));
        invertedControlTexture = (Texture2D) Resources.Load("SimulatorGUI/Menu-ThumbstickInverted", typeof(Texture2D));
    }

    /// <summary>
    /// Puts the scene into its starting state: it records the camera rest position, fills the clip,
    /// caches the slide and trigger rest positions, hides the settings panel and restores the saved
    /// thumbstick direction.
    /// </summary>
    public virtual void Start()
    {
        FlurryAndroid.onPageView();
        FlurryAndroid.logEvent("Launched Gun - Mateba6", false);

        // Every later camera move targets an offset from this position, so it must be captured
        // before anything moves the camera.
        originalCameraPosition = mainCamera.transform.position;

        slowMoGUI.guiTexture.texture = fastMo2DTexture;

        ammo = 8;
        unlimitedAmmo = false;

        userSliding = false;
        triggerSliding = false;
        triggerPulledBack = false;

        // The rest positions must be read here, while the slide and trigger are still at rest,
        // because SlideTouch and the release code clamp and snap to them.
        cacheReturnPosition();

        cameraTransform = mainCamera.transform;

        isSettingsMenu = false;
        settingsMenuGUI.guiTexture.enabled = false;
        slowMoGUI.guiTexture.enabled = false;
        unlimitedAmmoGUI.guiTexture.enabled = false;
        thumbstickControlGUI.guiTexture.enabled = false;

        // PlayerPrefs.GetFloat returns 0 for a missing key, so on first run the else branch picks
        // the regular direction; only a saved -1 inverts.
        float thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
        if (thumbstickDirection == -1)
        {
            cameraControlScript.thumbstickDirection = -1;
            thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
            regularThumbstick = false;
        }
        else
        {
            cameraControlScript.thumbstickDirection = 1;
            thumbstickControlGUI.guiTexture.texture = regularControlTexture;
            regularThumbstick = true;
        }

        animationFrameTime = 0.016f;

        // Parenting the muzzle flash to the front mesh makes it follow that part of the gun.
        newMuzzleFlash.transform.parent = gunFront.transform;

        // Time.timeScale is global and survives scene loads, so it is reset here along with
        // slowMoFactor so that a slow-motion setting left from another scene does not carry over.
        Time.timeScale = 1;
        slowMoFactor = 1;
    }

    /// <summary>
    /// Stores the slide's world x, and the trigger's x both locally and in world space. The world
    /// values feed the drag math in SlideTouch, and the local trigger x is what Update snaps the
    /// trigger back to on release.
    /// </summary>
    public virtual void cacheReturnPosition()
    {
        slideReturnPosition = slide.transform.position.x;
        localTriggerReturnPosition = trigger.transform.localPosition.x;
        triggerReturnPosition = trigger.transform.position.x;
    }

    /// <summary>
    /// Detects a shake. Each axis keeps an exponential moving average, and the difference between
    /// the raw reading and that average is the sudden change. When its length reaches 2.2 and half
    /// a second has passed since the last shake, the shake fires the gun, or seats a clip that is
    /// waiting to be bumped.
    /// </summary>
    public virtual void FixedUpdate()
    {
        // Filter weight 0.1 per physics step. Example: with the average at 0, a jump to x = 2.5
        // gives an average of 0.25 and deltaX = 2.25, which crosses the 2.2 threshold on its own;
        // a slow tilt lets the average catch up, and the delta stays small.
        myAccelerometer1 = Input.acceleration.x * .1f + myAccelerometer1 * .9f;
        myAccelerometer2 = Input.acceleration.y * .1f + myAccelerometer2 * .9f;
        myAccelerometer3 = Input.acceleration.z * .1f + myAccelerometer3 * .9f;
        float deltaX = Input.acceleration.x - myAccelerometer1;
        float deltaY = Input.acceleration.y - myAccelerometer2;
        float deltaZ = Input.acceleration.z - myAccelerometer3;
        float shakeMagnitude = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
        if (shakeMagnitude >= 2.2f)
        {
            // Time.time is scaled time, so at timeScale 0.25 this 0.5 s debounce lasts two real
            // seconds.
            if (Time.time > lastTime + 0.5f)
            {
                // The fire branch requires !needsBump and the bump branch clears needsBump, so a
                // single shake either fires or seats the clip, never both.
                if (!needsBump && !isFiring && !isBusy)
                {
                    FireFromButton();
                }
                if (needsBump)
                {
                    needsBump = false;
                    Bump();
                }
                // The debounce restarts on any qualifying shake, even one that did nothing because
                // the gun was busy or firing.
                lastTime = Time.time;
            }
        }
    }

    /// <summary>
    /// Eases the camera toward the target for the current zoom mode, then handles the back and menu
    /// keys, then press, release and hold, in that order.
    /// </summary>
    public virtual void Update()
    {
        // There are three camera modes: normal (neither flag set), zoomed out (target shifted 0.23
        // on x) and zoomed in (only z is eased here).
        if (!zoomedIn)
        {
            if (!zoomedOut)
            {
                // When silenced and in the normal mode, this block leaves the camera alone.
                if (!silenced)
                {
                    if (mainCamera.transform.position != originalCameraPosition + new Vector3(0, 0, viewDifferentOffset))
                    {
                        // Rate deltaTime*25/slowMoFactor: at 60 fps this is about 0.42 per frame.
                        // At timeScale 0.25, deltaTime drops to about 0.0042, giving 0.104, and
                        // dividing by 0.25 brings it back to 0.42, so easing looks the same in
                        // slow motion.
                        cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
                    }
                }
            }
            else
            {
                if (mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset))
                {
                    cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
                }
            }
        }
        else
        {
            // When zoomed in, only z follows the side offset; x and y keep whatever the Zoom
            // coroutine and the camera control left them at.
            if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
            {
                float cameraZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
                Vector3 cameraPosition = cameraTransform.position;
                cameraPosition.z = cameraZ;
                cameraTransform.position = cameraPosition;
            }
        }
        // The back key leads to the gun selection scene: time scale is reset first because it is
        // global, the destination name is stored under "LoadLevel", and the "Loading" scene is
        // loaded.
        if (Input.GetKeyUp(KeyCode.Escape) && firstTouch)
        {
            Time.timeScale = 1;
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }
        if (Input.GetKeyUp(KeyCode.Menu) && firstTouch)
        {
            audio.PlayOneShot(menuSound1);
            StartCoroutine(ToggleSettings());
        }
        // On press, the position is saved for the hit tests and every check for the current screen
        // runs on this same press. Outside the menu, the order matters: CheckSettings runs before
        // CheckFireButton, so the one frame of isBusy set by ToggleSettings keeps a press that
        // opens settings from also firing.
        if (Input.GetMouseButtonDown(0) && firstTouch)
        {
            downX = (int) Input.mousePosition.x;
            downY = (int) Input.mousePosition.y;
            fingerPos = Input.mousePosition;
            if (!isSettingsMenu)
            {
                CheckTutorial();
                CheckOtherSide();
                CheckZoom();
                CheckSettings();
                CheckFireButton();
                CheckReloadButton();
                CheckColliders();
            }
            else
            {
                // The accessories page has its own, smaller set of checks; the main settings page
                // also offers the slow motion, ammo and thumbstick toggles.
                if (isAccessoriesMenu)
                {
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
                    CheckBackToGunSelection();
                }
            }
        }
        // A release ends every drag. It re-enables camera navigation, restores the fire button
        // texture, lets go of the slide (closing the action and chambering if it was pulled back)
        // and snaps the trigger back.
        if (Input.GetMouseButtonUp(0))
        {
            if (firstTouch)
            {
                upX = (int) Input.mousePosition.x;
                upY = (int) Input.mousePosition.y;
                cameraControlScript.SetNavigate(true);
                GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
                if (!isSettingsMenu)
                {
                    if (!actionPulledBack)
                    {
                        // The slide was dragged but not far enough to open the action: it snaps
                        // back to rest, and the let-go sound gets louder the further it was
                        // pulled.
                        if (userSliding == true)
                        {
                            // Volume = clamp(-slideCalc, 0, 0.08) / 0.08. Example: slideCalc -0.04
                            // gives 0.5, -0.1 gives 1, and any value at or above 0 gives silence.
                            float letGoVolume = -slideCalc;
                            letGoVolume = Mathf.Clamp(letGoVolume, 0, 0.08f);
                            letGoVolume = letGoVolume / 0.08f;
                            userSliding = false;
                            audio.PlayOneShot(letGo, letGoVolume);
                            topLock = false;
                            hammerSoundHasTriggered = false;
                            slideOffsetCalc = false;
                            Vector3 slidePosition = slide.transform.position;
                            slidePosition.x = slideReturnPosition;
                            slide.transform.position = slidePosition;
                        }
                    }
                    else
                    {
                        // The action was opened: closing it chambers a round from the clip if one
                        // is left (for example, ammo 8 becomes 7 with chambered true) and moves
                        // the tutorial to step 3; an empty clip leaves the chamber empty and shows
                        // step 4.
                        audio.PlayOneShot(letGo);
                        gunBody.animation.Play("Close");
                        actionPulledBack = false;
                        hammerSoundHasTriggered = false;
                        slideOffsetCalc = false;
                        if (ammo > 0)
                        {
                            chamberIndicator.renderer.enabled = true;
                            chambered = true;
                            ammo--;
                            UpdateClip();
                            TutorialStep(3);
                        }
                        else
                        {
                            chambered = false;
                            chamberIndicator.renderer.enabled = false;
                            TutorialStep(4);
                        }
                    }
                    // These touch latches are cleared on every release outside the menu, so the
                    // next drag on the trigger, decocker or hammer records a fresh starting point.
                    triggerOffsetCalc = false;
                    triggerPulledBack = false;
                    decockerTouched = false;
                    hammerTouched = false;
                    lastDecockerRotation = decockerRotation;
                    // Set by SlideTouch when the hammer was cocked with the decocker not up; the
                    // hammer then drops on this release.
                    if (releaseHammerOnUp)
                    {
                        StartCoroutine(ReleaseHammer());
                    }
                    userSliding = false;
                    // The trigger is restored through its local position, using the local value
                    // cached in cacheReturnPosition.
                    Vector3 triggerPosition = trigger.transform.localPosition;
                    triggerPosition.x = localTriggerReturnPosition;
                    trigger.transform.localPosition = triggerPosition;
                }
            }
            else
            {
                firstTouch = true;
            }
        }
        // While the finger is held, SlideTouch raycasts each frame for the slide, trigger and
        // hammer drags; it is skipped for 0.7 s after each shot while slideHold is set.
        if (Input.GetMouseButton(0))
        {
            if (firstTouch)
            {
                mouseX = (int) Input.mousePosition.x;
                mouseY = (int) Input.mousePosition.y;
                if (!isSettingsMenu)
                {
                    if (!slideHold)
                    {
                        SlideTouch();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Does the same as the back key when the select-gun control is tapped inside the menu.
    /// </summary>
    public virtual void CheckBackToGunSelection()
    {
        if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
        {
            Time.timeScale = 1;
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }
    }

    /// <summary>
    /// A tap on the zoom button is ignored while a zoom animation runs. Navigation is turned off so
    /// that the tap is not also read as a camera drag.
    /// </summary>
    public virtual void CheckZoom()
    {
        if (GUIZoomButton.guiTexture.HitTest(fingerPos))
        {
            if (!zooming)
            {
                StartCoroutine(Zoom());
                cameraControlScript.SetNavigate(false);
            }
        }
    }

    /// <summary>
    /// Steps through the zoom states: zoomed out goes to normal, zoomed in goes to zoomed out when
    /// silenced and to normal otherwise, and normal goes to zoomed in. Each transition changes the
    /// field of view one degree per step and then sets an exact final value, because the loop stops
    /// on whole-degree steps.
    /// </summary>
    public virtual IEnumerator Zoom()
    {
        if (zoomedOut)
        {
            GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
            zooming = true;
            zoomedOut = false;
            cameraControlScript.zoomedOut = false;
            if (silenced)
            {
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
            }
            SetFilteredTexture(unfilteredTexture);
            {
                // Steps from 27.75 down to 19.75 in 9 steps, then sets 18.25. Each wait is
                // 0.016*slowMoFactor in scaled time, so each step lasts about 0.016 real seconds
                // in both speeds.
                float fieldOfView = 27.75f;
                while (fieldOfView > 19)
                {
                    mainCamera.fieldOfView = fieldOfView;
                    cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, 0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
                    yield return new WaitForSeconds(0.016f * slowMoFactor);
                    fieldOfView--;
                }
            }
            mainCamera.fieldOfView = 18.25f;
            zooming = false;
        }
        else
        {
            if (zoomedIn)
            {
                if (silenced)
                {
                    zooming = true;
                    zoomedIn = false;
                    zoomedOut = true;
                    GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
                    cameraControlScript.zoomedIn = false;
                    cameraControlScript.zoomedOut = true;
                    cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
                    SetFilteredTexture(filtered512);
                    {
                        // From zoomed in to zoomed out: 9 up to 26 in 18 steps, then 27.75, while
                        // the camera eases toward the 0.23 x offset.
                        float fieldOfView = 9;
                        while (fieldOfView < 27)
                        {
                            mainCamera.fieldOfView = fieldOfView;
                            cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
                            yield return new WaitForSeconds(0.016f * slowMoFactor);
                            fieldOfView++;
                        }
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
                    GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
                    {
                        // From zoomed in back to normal: 9 up to 17, then 18.25; the camera
                        // position is left to Update.
                        float fieldOfView = 9;
                        while (fieldOfView < 18)
                        {
                            mainCamera.fieldOfView = fieldOfView;
                            yield return new WaitForSeconds(0.016f * slowMoFactor);
                            fieldOfView++;
                        }
                    }
                    mainCamera.fieldOfView = 18.25f;
                    zooming = false;
                }
            }
            else
            {
                // Zooming in hides the tutorial first.
                if (isTutorialOn)
                {
                    ToggleTutorialObjects();
                }
                zooming = true;
                zoomedIn = true;
                cameraControlScript.zoomedIn = true;
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
                GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
                {
                    // 18.2 down to 10.2 in 9 steps, then 9.175. This target offset moves the
                    // camera slightly in x and y, and its lerp rate is not divided by
                    // slowMoFactor.
                    float fieldOfView = 18.2f;
                    while (fieldOfView > 10)
                    {
                        mainCamera.fieldOfView = fieldOfView;
                        cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.0537082f, 0.0449276f, viewDifferentOffset), Time.deltaTime * 25);
                        yield return new WaitForSeconds(0.016f * slowMoFactor);
                        fieldOfView--;
                    }
                }
                mainCamera.fieldOfView = 9.175f;
                zooming = false;
            }
        }
    }

    /// <summary>
    /// Goes straight from the normal view to zoomed out: it applies the filtered texture, hides the
    /// touch pad GUI and widens the view from 18.25 to 26.25 in 9 steps before setting 27.75.
    /// </summary>
    public virtual IEnumerator SilencerZoom()
    {
        zooming = true;
        zoomedIn = false;
        zoomedOut = true;
        cameraControlScript.zoomedIn = false;
        cameraControlScript.zoomedOut = true;
        cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
        SetFilteredTexture(filtered512);
        {
            float fieldOfView = 18.25f;
            while (fieldOfView < 27)
            {
                mainCamera.fieldOfView = fieldOfView;
                cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset), Time.deltaTime * 25);
                yield return new WaitForSeconds(0.016f * slowMoFactor);
                fieldOfView++;
            }
        }
        mainCamera.fieldOfView = 27.75f;
        zooming = false;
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
    /// Toggles slow motion. It pushes the factor to the muzzle flash animation and the touch pad,
    /// sets Time.timeScale and audio pitch, and changes the camera speed and the sprite frame time.
    /// </summary>
    public virtual void SlowMo()
    {
        if (isSlowMo)
        {
            audio.PlayOneShot(menuSound1);
            isSlowMo = false;
            newMuzzleAnimationScript.isSlowMo = false;
            cameraControlScript.moveTouchPad.slowMoFactor = 1;
            slowMoGUI.guiTexture.texture = fastMo2DTexture;
            audio.pitch = 1;
            Time.timeScale = 1;
            slowMoFactor = 1;
            cameraControlScript.speed = 1;
            // On leaving slow motion the frame time becomes 0.02, not the 0.016 that Start sets.
            animationFrameTime = 0.02f;
        }
        else
        {
            audio.PlayOneShot(menuSound2);
            isSlowMo = true;
            newMuzzleAnimationScript.isSlowMo = true;
            cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
            slowMoGUI.guiTexture.texture = slowMo2DTexture;
            Time.timeScale = 0.25f;
            slowMoFactor = 0.25f;
            audio.pitch = 0.75f;
            cameraControlScript.speed = 2;
            // Frame waits run in scaled time, so 0.008 at timeScale 0.25 lasts 0.032 real seconds
            // per sprite frame, compared with 0.02 s at normal speed.
            animationFrameTime = 0.008f;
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
    /// Toggles unlimited ammo. Turning it on refills the clip to 8 and updates the indicator;
    /// turning it off keeps the current count.
    /// </summary>
    public virtual void LimitAmmo()
    {
        if (unlimitedAmmo)
        {
            audio.PlayOneShot(menuSound1);
            unlimitedAmmo = false;
            unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture;
        }
        else
        {
            audio.PlayOneShot(menuSound2);
            unlimitedAmmo = true;
            unlimitedAmmoGUI.guiTexture.texture = unlimitedAmmoTexture;
            ammo = 8;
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
    /// Flips the thumbstick direction between 1 and -1 and saves it to PlayerPrefs, where Start
    /// reads it back on the next launch.
    /// </summary>
    public virtual void SetThumbstick()
    {
        if (regularThumbstick)
        {
            audio.PlayOneShot(menuSound1);
            regularThumbstick = false;
            PlayerPrefs.SetFloat("thumbstickDirection", -1);
            cameraControlScript.thumbstickDirection = -1;
            thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
        }
        else
        {
            audio.PlayOneShot(menuSound2);
            regularThumbstick = true;
            PlayerPrefs.SetFloat("thumbstickDirection", 1);
            cameraControlScript.thumbstickDirection = 1;
            thumbstickControlGUI.guiTexture.texture = regularControlTexture;
        }
    }

    public virtual void CheckAccessories()
    {
    }

    /// <summary>
    /// Switches the open settings panel to the accessories page: the main settings toggles are
    /// hidden and the accessories texture is shown. Setting isAccessoriesMenu makes Update use the
    /// accessories checks.
    /// </summary>
    public virtual void ChooseAccessories()
    {
        isAccessoriesMenu = true;
        audio.PlayOneShot(menuSound2);
        settingsMenuGUI.guiTexture.enabled = false;
        slowMoGUI.guiTexture.enabled = false;
        unlimitedAmmoGUI.guiTexture.enabled = false;
        thumbstickControlGUI.guiTexture.enabled = false;
        accessoriesMenuGUI.guiTexture.enabled = true;
    }

    /// <summary>
    /// Eases the camera back to its exact starting position over 31 steps (frame 1 to 31), each
    /// step waiting 0.016*slowMoFactor.
    /// </summary>
    public virtual IEnumerator ReturnCamera()
    {
        int frame = 1;
        while (frame < 32)
        {
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
            yield return new WaitForSeconds(0.016f * slowMoFactor);
            frame++;
        }
    }

    /// <summary>
    /// Starts a side switch unless one is already in progress.
    /// </summary>
    public virtual void CheckOtherSide()
    {
        if (otherSideGUI.guiTexture.HitTest(fingerPos))
        {
            if (!movingToOtherSide)
            {
                StartCoroutine(ToggleOtherSide());
            }
        }
    }

    /// <summary>
    /// Moves the view to the gun's other side in two phases. First it sets a halfway offset (1.72
    /// on z, 0.175 up) that Update eases the camera toward and waits 0.25*slowMoFactor; then it
    /// swaps which meshes are drawn, turns the camera 180 degrees and sets the final offset.
    /// movingToOtherSide blocks a second switch and the slide and hammer drags until the final 0.2
    /// s wait ends.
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
            gunBack.renderer.enabled = true;
            slideOtherSide.renderer.enabled = true;
            // A clip waiting to be bumped keeps its indicator, using the mirrored texture on this
            // side.
            if (needsBump)
            {
                clipIndicator.texture = ammoBumpReverse;
            }
            gunFront.renderer.enabled = false;
            slide.renderer.enabled = false;
            backLatch.renderer.enabled = false;
            backLatchOtherSide.renderer.enabled = true;
            midLatch.renderer.enabled = false;
            midLatchOtherSide.renderer.enabled = true;
            // The safety lever and its flag are drawn only on the other side.
            safetyLever.renderer.enabled = true;
            safetyFlag.renderer.enabled = true;
            // The negative x scale mirrors the ammo indicator so that it reads correctly from
            // behind.
            clipIndicator.transform.localScale = new Vector3(-0.1694f, 0.3125f, 1);
            if (isTutorialOn)
            {
                TutorialStep(tutorialStep);
            }
            Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
            cameraAngles.y = 180;
            mainCamera.transform.localEulerAngles = cameraAngles;
            // The final other-side offset is 3.5 on z, with no height offset; Update eases the
            // camera there.
            viewDifferentOffset = 3.5f;
            viewHeightJumpOffset = 0;
            // This wait is not multiplied by slowMoFactor, so at timeScale 0.25 it lasts 0.8 real
            // seconds.
            yield return new WaitForSeconds(0.2f);
            movingToOtherSide = false;
        }
        else
        {
            viewNormal = true;
            viewDifferentOffset = 1.72f;
            viewHeightJumpOffset = 0.175f;
            yield return new WaitForSeconds(0.25f * slowMoFactor);
            gunBack.renderer.enabled = false;
            slideOtherSide.renderer.enabled = false;
            if (needsBump)
            {
                clipIndicator.texture = ammoBump;
            }
            gunFront.renderer.enabled = true;
            slide.renderer.enabled = true;
            backLatch.renderer.enabled = true;
            backLatchOtherSide.renderer.enabled = false;
            midLatch.renderer.enabled = true;
            midLatchOtherSide.renderer.enabled = false;
            safetyLever.renderer.enabled = false;
            safetyFlag.renderer.enabled = false;
            if (isTutorialOn)
            {
                TutorialStep(tutorialStep);
            }
            // Positive x scale restores the indicator's normal orientation.
            clipIndicator.transform.localScale = new Vector3(0.1694f, 0.3125f, 1);
            Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
            cameraAngles.y = 0;
            mainCamera.transform.localEulerAngles = cameraAngles;
            viewDifferentOffset = 0;
            viewHeightJumpOffset = 0;
            yield return new WaitForSeconds(0.2f);
            movingToOtherSide = false;
        }
    }

    /// <summary>
    /// Opens settings only if they are closed and nothing holds isBusy.
    /// </summary>
    public virtual void CheckSettings()
    {
        if (GUISettingsButton.guiTexture.HitTest(fingerPos))
        {
            if (!isSettingsMenu)
            {
                if (!isBusy)
                {
                    StartCoroutine(ToggleSettings());
                }
            }
        }
    }

    /// <summary>
    /// Opens or closes the settings panel and swaps which GUI textures show. isBusy stays set until
    /// the next frame, so the later checks in the same press cannot act at once; for example,
    /// closing with the settings button is not followed by CheckSettings reopening the panel in the
    /// same Update.
    /// </summary>
    public virtual IEnumerator ToggleSettings()
    {
        isBusy = true;
        if (isSettingsMenu)
        {
            audio.PlayOneShot(menuSound1);
            isSettingsMenu = false;
            GUISettingsButton.guiTexture.texture = settingsButtonInactiveGUI;
            settingsMenuGUI.guiTexture.enabled = false;
            slowMoGUI.guiTexture.enabled = false;
            unlimitedAmmoGUI.guiTexture.enabled = false;
            thumbstickControlGUI.guiTexture.enabled = false;
            otherSideGUI.guiTexture.enabled = true;
            topMenuGUI.guiTexture.enabled = false;
        }
        else
        {
            audio.PlayOneShot(menuSound2);
            isSettingsMenu = true;
            isAccessoriesMenu = false;
            GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
            settingsMenuGUI.guiTexture.enabled = true;
            accessoriesMenuGUI.guiTexture.enabled = false;
            slowMoGUI.guiTexture.enabled = true;
            unlimitedAmmoGUI.guiTexture.enabled = true;
            thumbstickControlGUI.guiTexture.enabled = true;
            otherSideGUI.guiTexture.enabled = false;
            topMenuGUI.guiTexture.enabled = true;
            // Opening settings hides the tutorial.
            if (isTutorialOn)
            {
                ToggleTutorialObjects();
            }
        }
        yield return null;
        isBusy = false;
    }

    /// <summary>
    /// Closes the menu on a tap outside the settings panel (other than on the select-gun control),
    /// or on a tap on the close control anywhere.
    /// </summary>
    public virtual void CheckCloseSettings()
    {
        if ((!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos)) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
        {
            StartCoroutine(ToggleSettings());
        }
    }

    public virtual void CheckTutorial()
    {
        if (GUITutorialButton.guiTexture.HitTest(fingerPos))
        {
            ToggleTutorialObjects();
        }
    }

    /// <summary>
    /// Turns the tutorial on or off. Turning it on first leaves slow motion and zooms out if zoomed
    /// in, then shows the current step; turning it off hides every hint and parks the arrow at x
    /// 0.5.
    /// </summary>
    public virtual void ToggleTutorialObjects()
    {
        if (!isTutorialOn)
        {
            if (isSlowMo)
            {
                SlowMo();
            }
            GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
            isTutorialOn = true;
            tutorialText.enabled = true;
            if (!silenced)
            {
                if (zoomedIn)
                {
                    StartCoroutine(Zoom());
                }
            }
            else
            {
                if (zoomedIn)
                {
                    StartCoroutine(Zoom());
                }
            }
            TutorialStep(tutorialStep);
        }
        else
        {
            isTutorialOn = false;
            GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
            tutorialText.enabled = false;
            TutorialArrow.enabled = false;
            Vector3 arrowPosition = TutorialArrow.transform.position;
            arrowPosition.x = 0.5f;
            TutorialArrow.transform.position = arrowPosition;
            TutorialTrigger.enabled = false;
            TutorialSafety.enabled = false;
        }
    }

    /// <summary>
    /// Slides the tutorial arrow toward arrowDestination for as long as the tutorial is on and at
    /// step 1. Each frame covers deltaTime*4/slowMoFactor of the remaining distance, so the
    /// movement slows as the arrow nears its destination.
    /// </summary>
    public virtual IEnumerator AnimateArrow()
    {
        TutorialArrow.enabled = true;
        Transform arrowTransform = TutorialArrow.transform;
        while (tutorialStep == 1 && isTutorialOn)
        {
            float arrowX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
            Vector3 arrowPosition = arrowTransform.position;
            arrowPosition.x = arrowX;
            arrowTransform.position = arrowPosition;
            yield return new WaitForSeconds(0.016f);
        }
    }

    /// <summary>
    /// The fire button shows its pressed texture whenever it is hit, even when firing is refused;
    /// the release in Update restores the texture.
    /// </summary>
    public virtual void CheckFireButton()
    {
        if (GUIFireButton.guiTexture.HitTest(fingerPos))
        {
            if (!isBusy)
            {
                if (!isFiring)
                {
                    FireFromButton();
                    cameraControlScript.SetNavigate(false);
                }
            }
            GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
        }
    }

    /// <summary>
    /// Fires from the button or a shake. An empty chamber or the safety gives a click. Otherwise
    /// FireGun runs while ammo still holds its count before this shot, and then the clip count is
    /// updated.
    /// </summary>
    public virtual void FireFromButton()
    {
        if (!isBusy)
        {
            if (!chambered || safetyOn)
            {
                audio.PlayOneShot(emptyClick);
                FireEmpty();
            }
            else
            {
                PrepFireGun();
                // Only after the shot is the clip count checked: with ammo 0, the round just fired
                // was the last and the chamber empties; otherwise a round moves from the clip to
                // the chamber and ammo drops by one.
                if (ammo == 0)
                {
                    chambered = false;
                    chamberIndicator.renderer.enabled = false;
                }
                if (ammo > 0)
                {
                    chamberIndicator.renderer.enabled = true;
                    ammo--;
                    UpdateClip();
                }
                // With unlimited ammo and a clip waiting to be bumped, the chamber is emptied so
                // that the next shot needs the clip seated.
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

    /// <summary>
    /// The reload control works in two taps: the first starts Reload, which swaps the clip and sets
    /// needsBump; the next tap seats it through Bump.
    /// </summary>
    public virtual void CheckReloadButton()
    {
        if (GUIControlReload.guiTexture.HitTest(fingerPos))
        {
            if (!needsBump)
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
    /// Swaps the clip: it empties the count at once, plays the clip-out animation, waits 0.35 s,
    /// plays clip-in, and 0.5 s later shows the bump indicator and sets needsBump. The "Lock"
    /// variants are used when the slide is locked back. Any round already chambered stays
    /// chambered.
    /// </summary>
    public virtual IEnumerator Reload()
    {
        if (!isBusy)
        {
            if (!isFiring)
            {
                isBusy = true;
                ammo = 0;
                if (!topLock)
                {
                    gunBody.animation.Rewind("ClipOut");
                    gunBody.animation.Play("ClipOut");
                }
                else
                {
                    gunBody.animation.Rewind("ClipOutLock");
                    gunBody.animation.Play("ClipOutLock");
                }
                audio.PlayOneShot(reload1);
                yield return new WaitForSeconds(0.35f);
                if (!topLock)
                {
                    gunBody.animation.Rewind("ClipIn");
                    gunBody.animation.Play("ClipIn");
                }
                else
                {
                    gunBody.animation.Rewind("ClipInLock");
                    gunBody.animation.Play("ClipInLock");
                }
                yield return new WaitForSeconds(0.5f);
                audio.PlayOneShot(reload2);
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
    }

    /// <summary>
    /// Seats a fresh clip: the count becomes 8 and the full indicator shows. The tutorial moves to
    /// step 1 when the chamber is empty (the slide still needs racking) or to step 3 when a round
    /// is already chambered.
    /// </summary>
    public virtual void Bump()
    {
        ammo = 8;
        audio.PlayOneShot(reload3);
        clipIndicator.texture = ammo8;
        if (!topLock)
        {
            gunBody.animation.Rewind("Bump");
            gunBody.animation.Play("Bump");
        }
        else
        {
            gunBody.animation.Rewind("BumpLock");
            gunBody.animation.Play("BumpLock");
        }
        if (!chambered)
        {
            TutorialStep(1);
        }
        else
        {
            TutorialStep(3);
        }
    }

    /// <summary>
    /// On press, raycasts up to 5 units from the touch to find a gun control. A tap on the trigger
    /// fires only when not zoomed in, because zoomed in the trigger is dragged through SlideTouch.
    /// A tap on the safety toggles it unless it is still animating.
    /// </summary>
    public virtual void CheckColliders()
    {
        if (!isFiring)
        {
            Ray touchRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(touchRay, out hit, 5))
            {
                if (hit.collider.name == "TriggerControl")
                {
                    if (!zoomedIn)
                    {
                        cameraControlScript.SetNavigate(false);
                        if (!isBusy)
                        {
                            if (!chambered || safetyOn)
                            {
                                audio.PlayOneShot(emptyClick);
                                FireEmpty();
                            }
                            else
                            {
                                PrepFireGun();
                                if (ammo == 0)
                                {
                                    chambered = false;
                                    chamberIndicator.renderer.enabled = false;
                                }
                                if (ammo > 0)
                                {
                                    chamberIndicator.renderer.enabled = true;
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
                                StartCoroutine(triggerHold());
                            }
                        }
                    }
                }
                if (hit.collider.name == "SafetyControl")
                {
                    if (!safetyAnimating)
                    {
                        if (safetyOn)
                        {
                            StartCoroutine(TurnSafety(false));
                        }
                        else
                        {
                            StartCoroutine(TurnSafety(true));
                        }
                    }
                }
            }
        }
    }

    public virtual void PrepFireGun()
    {
        FireGun();
    }

    /// <summary>
    /// Plays the shot. It is called before the caller decrements ammo, so ammo &gt; 0 means rounds
    /// remain in the clip and the normal Fire animation plays. At 0 the chambered round was the
    /// last: the slide locks back (topLock, offset 0.02) and the tutorial shows step 4. It then
    /// ejects a shell and plays the flash and the sound.
    /// </summary>
    public virtual void FireGun()
    {
        if (isTutorialOn)
        {
            // The first shot during the tutorial fades out the trigger hint; step 3 clears
            // firstBulletFired so that the fade can happen again.
            if (!firstBulletFired)
            {
                firstBulletFired = true;
                StartCoroutine(TriggerFade());
            }
        }
        if (ammo > 0)
        {
            gunBody.animation.Rewind("Fire");
            gunBody.animation.Play("Fire");
        }
        else
        {
            topLock = true;
            topLockOffset = 0.02f;
            gunBody.animation.Rewind("FireLock");
            gunBody.animation.Play("FireLock");
            TutorialStep(4);
        }
        StartCoroutine(EjectShell());
        Flash();
    }

    public virtual void FireEmpty()
    {
    }

    /// <summary>
    /// Ejects a spent shell from the pool. It resets the sprite to its first frame, activates the
    /// object and plays "Eject", then advances the pool index. It starts the spin animation and,
    /// after a random delay, plays one of three landing sounds chosen at the start.
    /// </summary>
    public virtual IEnumerator EjectShell()
    {
        GameObject ejectedShell = null;
        int shellSoundReference = UnityEngine.Random.Range(0, 3);
        int shellReference = ejectShellReference;
        if (shellReference == 1)
        {
            ejectedShell = ejectShell1;
        }
        else
        {
            if (shellReference == 2)
            {
                ejectedShell = ejectShell2;
            }
            else
            {
                if (shellReference == 3)
                {
                    ejectedShell = ejectShell3;
                }
                else
                {
                    if (shellReference == 4)
                    {
                        ejectedShell = ejectShell4;
                    }
                    else
                    {
                        if (shellReference == 5)
                        {
                            ejectedShell = ejectShell5;
                        }
                        else
                        {
                            if (shellReference == 6)
                            {
                                ejectedShell = ejectShell6;
                            }
                        }
                    }
                }
            }
        }
        ejectedShell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f, 0));
        ejectedShell.active = true;
        ejectedShell.animation.Play("Eject");
        // Wraps the index through 1 to 6: 6 % 6 + 1 = 1, 3 % 6 + 1 = 4.
        ejectShellReference = ejectShellReference % 6;
        ejectShellReference = ejectShellReference + 1;
        int spinSpeed = 0;
        // Random.Range with int bounds excludes the maximum, so spinSpeed is 0 or 1, and it can be
        // 1 only in slow motion.
        if (isSlowMo)
        {
            spinSpeed = UnityEngine.Random.Range(0, 2);
        }
        StartCoroutine(ShellSpin(ejectedShell, spinSpeed));
        // Range(0, 6) gives 0 to 5, so the landing sound comes 0.5 to 1.0 s later, in steps of
        // 0.1.
        float waitTime = UnityEngine.Random.Range(0, 6);
        waitTime /= 10;
        yield return new WaitForSeconds(0.5f + waitTime);
        if (shellSoundReference == 0)
        {
            audio.PlayOneShot(shellEmpty);
        }
        else
        {
            if (shellSoundReference == 1)
            {
                audio.PlayOneShot(shellEmpty2);
            }
            else
            {
                if (shellSoundReference == 2)
                {
                    audio.PlayOneShot(shellEmpty3);
                }
            }
        }
    }

    /// <summary>
    /// Runs the shell's spin as a sprite sheet, stepping the texture offset by 1/8 in u per column
    /// and -1/16 in v per row, and waiting animationFrameTime per frame.
    /// </summary>
    public virtual IEnumerator ShellSpin(GameObject shell, int fast)
    {
        yield return new WaitForSeconds(0.02f);
        {
            float j = 0;
            // First pass over 8 rows: with fast 0 it shows all 8 columns (64 frames, about 1.02 s
            // at 0.016 s per frame); with fast 1 it skips every other column (32 frames).
            while (j < 8)
            {
                {
                    float i = 0;
                    while (i < 8)
                    {
                        shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
                        yield return new WaitForSeconds(animationFrameTime);
                        i = i + 1 + fast;
                    }
                }
                j++;
            }
        }
        {
            float j = 0;
            // The second pass always shows every other column: 32 frames.
            while (j < 8)
            {
                {
                    float i = 0;
                    while (i < 8)
                    {
                        shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
                        yield return new WaitForSeconds(animationFrameTime);
                        i = i + 2;
                    }
                }
                j++;
            }
        }
        // A third pass plays only when zoomed out and spinning fast.
        if (zoomedOut)
        {
            if (fast == 1)
            {
                {
                    float j = 0;
                    while (j < 8)
                    {
                        {
                            float i = 0;
                            while (i < 8)
                            {
                                shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
                                yield return new WaitForSeconds(animationFrameTime);
                                i = i + 2;
                            }
                        }
                        j++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the indicator texture for the current count from 0 to 8; any other value leaves the
    /// texture as it was.
    /// </summary>
    public virtual void UpdateClip()
    {
        int currentAmmo = ammo;
        if (currentAmmo == 0)
        {
            clipIndicator.texture = ammo0;
        }
        else
        {
            if (currentAmmo == 1)
            {
                clipIndicator.texture = ammo1;
                // With unlimited ammo, reaching 1 refills to 8 while the indicator still shows 1;
                // for example, firing at 2 drops ammo to 1, shows ammo1 and refills to 8, and the
                // next shot shows 7.
                if (unlimitedAmmo)
                {
                    ammo = 8;
                }
            }
            else
            {
                if (currentAmmo == 2)
                {
                    clipIndicator.texture = ammo2;
                }
                else
                {
                    if (currentAmmo == 3)
                    {
                        clipIndicator.texture = ammo3;
                    }
                    else
                    {
                        if (currentAmmo == 4)
                        {
                            clipIndicator.texture = ammo4;
                        }
                        else
                        {
                            if (currentAmmo == 5)
                            {
                                clipIndicator.texture = ammo5;
                            }
                            else
                            {
                                if (currentAmmo == 6)
                                {
                                    clipIndicator.texture = ammo6;
                                }
                                else
                                {
                                    if (currentAmmo == 7)
                                    {
                                        clipIndicator.texture = ammo7;
                                    }
                                    else
                                    {
                                        if (currentAmmo == 8)
                                        {
                                            clipIndicator.texture = ammo8;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// An unsilenced shot shows the muzzle flash, restarts its animation at index 0 and plays the
    /// loud shot; a silenced shot plays only its own sound.
    /// </summary>
    public virtual void Flash()
    {
        if (!silenced)
        {
            newMuzzleFlash.active = true;
            newMuzzleAnimationScript.animationIndex = 0;
            audio.PlayOneShot(gunShot);
        }
        else
        {
            audio.PlayOneShot(silencedGunShot);
        }
    }

    /// <summary>
    /// Throws out the unfired round when a chambered gun is racked. It waits 0.16*slowMoFactor,
    /// then uses its own six-object pool and index exactly as EjectShell does, and plays one sound
    /// after a random 0.5 to 1.0 s delay.
    /// </summary>
    public virtual IEnumerator EjectBullet()
    {
        yield return new WaitForSeconds(0.16f * slowMoFactor);
        GameObject ejectedBullet = null;
        int bulletReference = ejectBulletReference;
        if (bulletReference == 1)
        {
            ejectedBullet = ejectBullet1;
        }
        else
        {
            if (bulletReference == 2)
            {
                ejectedBullet = ejectBullet2;
            }
            else
            {
                if (bulletReference == 3)
                {
                    ejectedBullet = ejectBullet3;
                }
                else
                {
                    if (bulletReference == 4)
                    {
                        ejectedBullet = ejectBullet4;
                    }
                    else
                    {
                        if (bulletReference == 5)
                        {
                            ejectedBullet = ejectBullet5;
                        }
                        else
                        {
                            if (bulletReference == 6)
                            {
                                ejectedBullet = ejectBullet6;
                            }
                        }
                    }
                }
            }
        }
        // The bullet sprite starts at v 0.5, half a sheet away from the shell sprite's frames.
        ejectedBullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0.5f));
        ejectedBullet.active = true;
        ejectedBullet.animation.Play("Eject");
        ejectBulletReference = ejectBulletReference % 6;
        ejectBulletReference = ejectBulletReference + 1;
        int spinSpeed = 0;
        if (isSlowMo)
        {
            spinSpeed = UnityEngine.Random.Range(0, 2);
        }
        StartCoroutine(BulletSpin(ejectedBullet, spinSpeed));
        float waitTime = UnityEngine.Random.Range(0, 6);
        waitTime /= 10;
        yield return new WaitForSeconds(0.5f + waitTime);
        audio.PlayOneShot(shellFull);
    }

    /// <summary>
    /// Same frame stepping as ShellSpin, with the first two passes offset by 0.5 in v.
    /// </summary>
    public virtual IEnumerator BulletSpin(GameObject bullet, int fast)
    {
        yield return new WaitForSeconds(0.02f);
        {
            float j = 0;
            while (j < 8)
            {
                {
                    float i = 0;
                    while (i < 8)
                    {
                        bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5f + j * -0.0625f));
                        yield return new WaitForSeconds(animationFrameTime);
                        i = i + 1 + fast;
                    }
                }
                j++;
            }
        }
        {
            float j = 0;
            while (j < 8)
            {
                {
                    float i = 0;
                    while (i < 8)
                    {
                        bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5f + j * -0.0625f));
                        yield return new WaitForSeconds(animationFrameTime);
                        i = i + 2;
                    }
                }
                j++;
            }
        }
        if (zoomedOut)
        {
            if (fast == 1)
            {
                {
                    float j = 0;
                    while (j < 8)
                    {
                        {
                            float i = 0;
                            while (i < 8)
                            {
                                bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
                                yield return new WaitForSeconds(animationFrameTime);
                                i = i + 2;
                            }
                        }
                        j++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs after each live shot: isFiring blocks another shot for 0.2 s, and slideHold blocks
    /// slide, trigger and hammer drags for 0.7 s in total. Both waits are in scaled time, so they
    /// last four times longer in slow motion.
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

    /// <summary>
    /// Puts the same texture on all seven gun part renderers so that they switch together between
    /// the zoomed-out and normal textures.
    /// </summary>
    public virtual void SetFilteredTexture(Texture2D newTexture)
    {
        gunFront.renderer.material.SetTexture("_MainTex", newTexture);
        gunBack.renderer.material.SetTexture("_MainTex", newTexture);
        slideOtherSide.renderer.material.SetTexture("_MainTex", newTexture);
        slide.renderer.material.SetTexture("_MainTex", newTexture);
        trigger.renderer.material.SetTexture("_MainTex", newTexture);
        innerBarrel.renderer.material.SetTexture("_MainTex", newTexture);
        clipFull.renderer.material.SetTexture("_MainTex", newTexture);
    }

    /// <summary>
    /// Moves the safety over 20 frames, lerping the flag's height between 1.61 and 1.84 and the
    /// lever's z angle between 0 and 23 degrees. safetyOn changes before the animation starts, so
    /// fire checks honour the new state at once; safetyAnimating blocks another toggle until the
    /// animation ends.
    /// </summary>
    public virtual IEnumerator TurnSafety(bool state)
    {
        if (state == true)
        {
            safetyAnimating = true;
            safetyOn = true;
            audio.PlayOneShot(menuSound1);
            float frame = 0;
            while (frame < 20)
            {
                Vector3 flagPosition = safetyFlag.transform.localPosition;
                flagPosition.y = Mathf.Lerp(1.61f, 1.84f, frame / 20);
                safetyFlag.transform.localPosition = flagPosition;
                Vector3 leverAngles = safetyLever.transform.localEulerAngles;
                leverAngles.z = Mathf.Lerp(0, 23, frame / 20);
                safetyLever.transform.localEulerAngles = leverAngles;
                yield return null;
                frame++;
            }
        }
        else
        {
            safetyAnimating = true;
            safetyOn = false;
            audio.PlayOneShot(menuSound2);
            float frame = 0;
            while (frame < 20)
            {
                Vector3 flagPosition = safetyFlag.transform.localPosition;
                flagPosition.y = Mathf.Lerp(1.84f, 1.61f, frame / 20);
                safetyFlag.transform.localPosition = flagPosition;
                Vector3 leverAngles = safetyLever.transform.localEulerAngles;
                leverAngles.z = Mathf.Lerp(23, 0, frame / 20);
                safetyLever.transform.localEulerAngles = leverAngles;
                yield return null;
                frame++;
            }
        }
        safetyAnimating = false;
    }

    /// <summary>
    /// Runs every frame while the finger is held and raycasts up to 5 units. It drives three drags:
    /// the slide (racking), the trigger (only when zoomed in) and the hammer (cocking), each
    /// measured from where its drag began.
    /// </summary>
    public virtual void SlideTouch()
    {
        Ray touchRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(touchRay, out hit, 5))
        {
            if (hit.collider.name == "SlideControl")
            {
                if (!movingToOtherSide)
                {
                    cameraControlScript.SetNavigate(false);
                    if (!slideOffsetCalc)
                    {
                        // The first frame of a drag records where the finger started;
                        // slideOffsetCalc stays true until the release clears it.
                        slideOffset = hit.point.x;
                        slideOffsetCalc = true;
                    }
                    // Slide target = rest x + finger travel - lock offset. The slide moves only
                    // while the target is strictly between -0.02 and the rest x; outside that
                    // range it stays where it was last placed.
                    slideCalc = slideReturnPosition + (hit.point.x - slideOffset) - topLockOffset;
                    if (!(slideCalc <= -0.02f))
                    {
                        if (!(slideCalc >= slideReturnPosition))
                        {
                            float slideX = Mathf.Clamp(slideCalc, -0.02f, slideReturnPosition);
                            Vector3 slidePosition = slide.transform.position;
                            slidePosition.x = slideX;
                            slide.transform.position = slidePosition;
                        }
                    }
                    // A target below -0.04 opens the action once per drag: the "Open" animation
                    // plays, a chambered round is ejected, and the gun counts as chambered if the
                    // clip has rounds (the clip count drops on release). If the slide was locked
                    // back, racking only clears the lock, and the release then does the
                    // chambering.
                    if (!(slideCalc >= -0.04f))
                    {
                        if (!actionPulledBack)
                        {
                            if (!topLock)
                            {
                                actionPulledBack = true;
                                gunBody.animation.Play("Open");
                                audio.PlayOneShot(pullBack);
                                if (chambered)
                                {
                                    StartCoroutine(EjectBullet());
                                }
                                if (ammo > 0)
                                {
                                    chambered = true;
                                    TutorialStep(2);
                                }
                                else
                                {
                                    TutorialStep(4);
                                }
                            }
                            else
                            {
                                topLock = false;
                                topLockOffset = 0;
                                actionPulledBack = true;
                            }
                        }
                    }
                    userSliding = true;
                }
            }
            if (hit.collider.name == "TriggerControl")
            {
                if (zoomedIn)
                {
                    cameraControlScript.SetNavigate(false);
                    if (!triggerOffsetCalc)
                    {
                        triggerOffset = hit.point.x;
                        triggerOffsetCalc = true;
                    }
                    // The trigger follows half the finger's travel. It moves only while its target
                    // is between -0.013 and rest, and fires once the target passes -0.0128.
                    // triggerPulledBack stops the same pull from firing again until the release
                    // clears it.
                    triggerCalc = triggerReturnPosition + (hit.point.x - triggerOffset) / 2;
                    if (!(triggerCalc <= -0.013f))
                    {
                        if (!(triggerCalc >= triggerReturnPosition))
                        {
                            Vector3 triggerPosition = trigger.transform.position;
                            triggerPosition.x = triggerCalc;
                            trigger.transform.position = triggerPosition;
                        }
                    }
                    if (!(triggerCalc >= -0.0128f))
                    {
                        if (!triggerPulledBack)
                        {
                            triggerPulledBack = true;
                            if (!isBusy)
                            {
                                if (!chambered || safetyOn)
                                {
                                    audio.PlayOneShot(emptyClick);
                                    FireEmpty();
                                }
                                else
                                {
                                    PrepFireGun();
                                    if (ammo == 0)
                                    {
                                        chambered = false;
                                        chamberIndicator.renderer.enabled = false;
                                    }
                                    // Unlike the other fire paths, this one leaves the chamber
                                    // indicator alone when rounds remain, and it checks the
                                    // unlimited-ammo bump only after a decrement.
                                    if (ammo > 0)
                                    {
                                        ammo--;
                                        UpdateClip();
                                        if (unlimitedAmmo)
                                        {
                                            if (needsBump)
                                            {
                                                chambered = false;
                                            }
                                        }
                                    }
                                    StartCoroutine(triggerHold());
                                }
                            }
                        }
                    }
                    triggerSliding = true;
                }
            }
            // Dragging the hammer down by more than 0.025 in world y from where the touch started
            // cocks it once. If the decocker is not up, the hammer is set to drop again on
            // release.
            if (hit.collider.name == "HammerControl")
            {
                if (!movingToOtherSide)
                {
                    if (!hammerTouched)
                    {
                        hammerTouched = true;
                        hammerTouchPosition = hit.point.y;
                    }
                    if (!(hit.point.y >= hammerTouchPosition - 0.025f))
                    {
                        if (!isCocked)
                        {
                            isCocked = true;
                            gunBody.animation.Play("HammerBack");
                            audio.PlayOneShot(hammerBack);
                            if (!decockerUp)
                            {
                                releaseHammerOnUp = true;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Drops the cocked hammer. The flag is cleared first so that later releases do not start it
    /// again; the click plays one frame after the "HammerForward" animation starts, and then the
    /// hammer counts as uncocked.
    /// </summary>
    public virtual IEnumerator ReleaseHammer()
    {
        releaseHammerOnUp = false;
        gunBody.animation.Play("HammerForward");
        yield return null;
        audio.PlayOneShot(emptyClick);
        isCocked = false;
    }

    /// <summary>
    /// Sets the tutorial step and places its hints. The text texture and positions update even
    /// while the tutorial is off; the hints are only shown when isTutorialOn. Positions are
    /// GUITexture screen coordinates from 0 to 1 and differ by side; a negative x scale mirrors the
    /// arrow on the other side.
    /// </summary>
    public virtual void TutorialStep(int newStep)
    {
        tutorialStep = newStep;
        int step = tutorialStep;
        if (step == 1)
        {
            tutorialStep = 1;
            tutorialText.texture = tutorialStep1;
            if (viewNormal)
            {
                // Step 1: the arrow starts near the slide and AnimateArrow moves it toward
                // arrowDestination (0.1 on the normal side, 0.8 on the other).
                TutorialArrow.transform.position = new Vector3(0.3806f, 0.7022f, 0f);
                arrowDestination = 0.1f;
                Vector3 arrowScale = TutorialArrow.transform.localScale;
                arrowScale.x = 0.0652f;
                TutorialArrow.transform.localScale = arrowScale;
            }
            else
            {
                TutorialArrow.transform.position = new Vector3(0.5304f, 0.7022f, 0);
                arrowDestination = 0.8f;
                Vector3 arrowScale = TutorialArrow.transform.localScale;
                arrowScale.x = -0.0652f;
                TutorialArrow.transform.localScale = arrowScale;
            }
            TutorialTrigger.enabled = false;
            if (isTutorialOn)
            {
                StartCoroutine(AnimateArrow());
                if (TutorialSafety.enabled)
                {
                    StartCoroutine(FadeOut(TutorialSafety));
                }
            }
        }
        else
        {
            if (step == 2)
            {
                tutorialStep = 2;
                tutorialText.texture = tutorialStep2;
                TutorialArrow.enabled = false;
                Vector3 arrowPosition = TutorialArrow.transform.position;
                arrowPosition.x = 0.5f;
                TutorialArrow.transform.position = arrowPosition;
                TutorialTrigger.enabled = false;
            }
            else
            {
                if (step == 3)
                {
                    tutorialStep = 3;
                    firstBulletFired = false;
                    tutorialText.texture = tutorialStep3;
                    TutorialArrow.enabled = false;
                    Vector3 arrowPosition = TutorialArrow.transform.position;
                    arrowPosition.x = 0.5f;
                    TutorialArrow.transform.position = arrowPosition;
                    // Step 3 puts the trigger hint over the trigger for the current side and shows
                    // it only when the tutorial is on.
                    if (viewNormal)
                    {
                        TutorialTrigger.transform.position = new Vector3(0.5117f, 0.5254f, 0);
                    }
                    else
                    {
                        TutorialTrigger.transform.position = new Vector3(0.4904f, 0.5254f, 0);
                    }
                    if (isTutorialOn)
                    {
                        TutorialTrigger.enabled = true;
                        if (TutorialSafety.enabled)
                        {
                            StartCoroutine(FadeOut(TutorialSafety));
                        }
                    }
                }
                else
                {
                    if (step == 4)
                    {
                        tutorialStep = 4;
                        tutorialText.texture = tutorialStep4;
                        TutorialArrow.enabled = false;
                        Vector3 arrowPosition = TutorialArrow.transform.position;
                        arrowPosition.x = 0.5f;
                        TutorialArrow.transform.position = arrowPosition;
                        TutorialTrigger.enabled = false;
                    }
                    else
                    {
                        if (step == 5)
                        {
                            tutorialStep = 5;
                            tutorialText.texture = tutorialStep5;
                            TutorialArrow.enabled = false;
                            Vector3 arrowPosition = TutorialArrow.transform.position;
                            arrowPosition.x = 0.5f;
                            TutorialArrow.transform.position = arrowPosition;
                            TutorialTrigger.enabled = false;
                        }
                        else
                        {
                            if (step == 6)
                            {
                                tutorialStep = 6;
                                // Step 6 shows the safety hint at the position and texture for the
                                // current side and fades out the trigger and arrow hints if they
                                // are showing.
                                if (viewNormal)
                                {
                                    TutorialSafety.transform.position = new Vector3(0.0955f, 0.8164f, 0);
                                    TutorialSafety.texture = safetyNormalTexture;
                                }
                                else
                                {
                                    TutorialSafety.transform.position = new Vector3(0.5833f, 0.7047f, 0);
                                    TutorialSafety.texture = safetyOtherSideTexture;
                                }
                                if (isTutorialOn)
                                {
                                    if (!TutorialSafety.enabled)
                                    {
                                        StartCoroutine(FadeIn(TutorialSafety));
                                    }
                                    if (TutorialTrigger.enabled)
                                    {
                                        StartCoroutine(FadeOut(TutorialTrigger));
                                    }
                                    if (TutorialArrow.enabled)
                                    {
                                        StartCoroutine(FadeOut(TutorialArrow));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fades the trigger hint from alpha 0.5 to 0 in steps of 0.025 per frame (20 frames), hides
    /// it, then restores alpha 0.5 so that it shows at full strength the next time it is enabled.
    /// </summary>
    public virtual IEnumerator TriggerFade()
    {
        float triggerAlpha = 0.5f;
        while (triggerAlpha > 0)
        {
            Color triggerColor = TutorialTrigger.color;
            triggerColor.a = triggerAlpha;
            TutorialTrigger.color = triggerColor;
            yield return null;
            triggerAlpha -= 0.025f;
        }
        TutorialTrigger.enabled = false;
        Color resetColor = TutorialTrigger.color;
        resetColor.a = 0.5f;
        TutorialTrigger.color = resetColor;
    }

    /// <summary>
    /// Enables the texture at alpha 0 and raises it by 0.025 per frame to 0.5 (20 frames), then
    /// sets exactly 0.5 to remove float drift.
    /// </summary>
    public virtual IEnumerator FadeIn(GUITexture fadeIn)
    {
        Color startColor = fadeIn.color;
        startColor.a = 0;
        fadeIn.color = startColor;
        fadeIn.enabled = true;
        float fadeAlpha = 0;
        while (fadeAlpha < 0.5f)
        {
            Color fadeColor = fadeIn.color;
            fadeColor.a = fadeAlpha;
            fadeIn.color = fadeColor;
            yield return null;
            fadeAlpha += 0.025f;
        }
        Color endColor = fadeIn.color;
        endColor.a = 0.5f;
        fadeIn.color = endColor;
    }

    /// <summary>
    /// Does the same as TriggerFade for any GUI texture: it fades from 0.5 to 0 over 20 frames,
    /// disables the texture, then resets alpha to 0.5 for its next FadeIn or enable.
    /// </summary>
    public virtual IEnumerator FadeOut(GUITexture fadeOut)
    {
        float fadeAlpha = 0.5f;
        while (fadeAlpha > 0)
        {
            Color fadeColor = fadeOut.color;
            fadeColor.a = fadeAlpha;
            fadeOut.color = fadeColor;
            yield return null;
            fadeAlpha -= 0.025f;
        }
        fadeOut.enabled = false;
        Color resetColor = fadeOut.color;
        resetColor.a = 0.5f;
        fadeOut.color = resetColor;
    }

    /// <summary>
    /// Gets the camera control and muzzle animation components from their objects, replacing any
    /// Inspector-assigned references, and hides the muzzle flash until Flash turns it on.
    /// </summary>
    public virtual void Main()
    {
        cameraControlScript = mainCamera.GetComponent(typeof(P08CameraControl)) as P08CameraControl;
        newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
        newMuzzleFlash.active = false;
    }
}
