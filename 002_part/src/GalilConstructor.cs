/*
 * Runs an interactive rifle on a touch screen. Each frame, Update reads the mouse or touch state
 * and routes a press by which panel is open. The press goes either to hit tests against GUI
 * textures or to raycasts against named colliders, and a held press drags the slide or magazine
 * through SlideTouch. Firing, reloading, menus, zoom, side flips and tutorial prompts run as
 * coroutines that share flags such as isBusy, isFiring, chambered, ammo and the tap counters, so
 * most actions are refused while another one is running. FixedUpdate adds shake-to-fire from the
 * accelerometer, and Start depends on the GUI objects and textures that Awake looks up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[Serializable()]
public class GalilConstructor : MonoBehaviour {

    public bool hasBaseWeaponPack;
    // Meshes

    public GameObject gunBody;
    public GameObject slide;
    public GameObject trigger;
    public GameObject knife;
    public GameObject stock;
    public GameObject stockOS;
    public GameObject gunBack;
    public GameObject slideOtherSide;
    public GameObject slideHandleOtherSide;
    public GameObject innerBarrel;
    public GameObject innerSpring;
    public GameObject innerSpringOtherSide;
    public GameObject chamber;
    /// <summary>
    /// Magazine mesh. cacheReturnPosition makes its transform ammoTransform, and every magazine
    /// drag, fall and insertion moves that transform.
    /// </summary>
    public GameObject clipFull;
    public GameObject handleUp;

    public GameObject handleDown;

    public GameObject bipodFolded;

    public GameObject bipodExtended;

    public bool slideLocked;
    /// <summary>
    /// Set while the folded stock mesh is shown. It selects the camera path in Update and the
    /// tutorial marker positions in TutorialStep.
    /// </summary>
    public bool stockFolded;

    // Attachments

    public bool bipodActive = true;
    /// <summary>
    /// Tracks which handle mesh is visible. ToggleHandle flips it together with the menu texture;
    /// bipodActive plays the same role for the bipod and also chooses the fire animation.
    /// </summary>
    public bool handleActive = true;

    public GUITexture bipodPositionGUI; // GUI Information for the bipod position.

    public Texture2D bipodIsExtended;

    public Texture2D bipodIsFolded;

    public GUITexture handlePositionGUI; // GUI Information for the handle position.

    public Texture2D handleIsUp;

    public Texture2D handleIsDown;

    public GUITexture handleHit;

    public GUITexture stockHit; // GUI Button for the stock toggle.

    public GUITexture bipodHit; // GUI Button for the bipod deployment toggle.

    /// <summary>
    /// Set from the first frame a drag hits MagazineControl until the release. While it is set,
    /// Update does not apply gravity to a detached magazine.
    /// </summary>
    public bool ammoControlTouched; // Magazine 

    /// <summary>
    /// Hit-point y where the current magazine drag began. The vertical drag offset is measured from
    /// it.
    /// </summary>
    public float ammoControlOriginalPosition;

    public float ammoControlCurrentPosition;

    public bool ammoAttached = true;

    /// <summary>
    /// Vertical drag distance times 10. A drop of 0.03 in hit y gives -0.3, which is past the -0.25
    /// detach threshold in SlideTouch.
    /// </summary>
    public float ammoControlOffset;

    public float ammoControlAdjustedOffset;
    /// <summary>
    /// Local y of the attached magazine, cached after start-up. An attached magazine snaps back to
    /// it on release, and pulls are measured from it.
    /// </summary>
    public float ammoCrateReturnPosition;

    public bool ammoOnscreen = true;

    public bool newAmmoOnScreen;

    public Transform ammoTransform;

    /// <summary>
    /// Extra per-frame fall distance of a released magazine. It grows by 0.015 each frame and
    /// resets to 0 once the magazine leaves the screen.
    /// </summary>
    public float ammoAcceleration;

    public bool ammoNeedsGuiding;

    /// <summary>
    /// Fixed local position where a fresh magazine waits. The new-magazine drag adds the scaled
    /// finger offsets to it.
    /// </summary>
    public Vector3 newAmmoReturnPosition;

    public float ammoControlOriginalPositionX;

    public float ammoControlCurrentPositionX;

    public float ammoControlOffsetX;

    /// <summary>
    /// Set on the first drag of a fresh magazine. Until then that magazine hangs still instead of
    /// falling when not held.
    /// </summary>
    public bool newAmmoTouchedOnce;

    public bool gettingAmmo;


    public GameObject magazineCollider;

    /// <summary>
    /// Enlarged while a magazine drag is active so the ray keeps hitting it as the finger moves,
    /// and shrunk back on release.
    /// </summary>
    public BoxCollider magazineBoxCollider;

    /// <summary>
    /// Parent of the other touch colliders. It is switched off during a magazine drag so rays can
    /// hit only the magazine, and switched back on at release.
    /// </summary>
    public GameObject otherColliders;

    public GameObject slideColliderControl;

    public GameObject newMuzzleFlash;

    public Camera mainCamera;

    /// <summary>
    /// Set by the settings tab inside the accessories panel. The next ToggleSettings then returns
    /// to the settings options instead of closing, and clears the flag.
    /// </summary>
    public bool backToSettings;

    /// <summary>
    /// Screen position of the current press. Every GUI HitTest check in this class reads it.
    /// </summary>
    Vector3 fingerPos;

    /// <summary>
    /// False until the first mouse release. Until then every press is ignored, so the release that
    /// follows the scene load only arms input.
    /// </summary>
    public bool firstTouch;

    //--------------------------

    public GameObject otherSideGUI;
    public GameObject topMenuGUI;
    public GameObject GUISettingsButton;
    public Texture2D settingsButtonActiveGUI;
    public Texture2D settingsButtonInactiveGUI;
    public GameObject GUIFireButton;
    public Texture2D fireButtonActiveGUI;
    public Texture2D fireButtonInactiveGUI;
    public GameObject GUIZoomButton;
    public Texture2D zoomButtonActiveGUI;
    public Texture2D zoomButtonInactiveGUI;

    public GameObject GUITutorialButton;
    public Texture2D tutorialButtonActiveGUI;
    public Texture2D tutorialButtonInactiveGUI;
    public GameObject GUIControlCloseMenu;
    public GameObject GUIControlReload;
    public GameObject GUIControlSelectGun;
    public GameObject GUIControlSettingsTab;
    public GameObject GUIControlAccessoriesTab;
    public GameObject settingsMenuGUI;
    public GameObject accessoriesMenuGUI;
    public GameObject slowMoGUI;
    public Texture2D slowMo2DTexture;
    public Texture2D fastMo2DTexture;
    public GameObject unlimitedAmmoGUI;
    public Texture2D unlimitedAmmoTexture;
    public Texture2D limitedAmmoTexture;
    public GameObject thumbstickControlGUI;
    public Texture2D regularControlTexture;
    public Texture2D invertedControlTexture;
    public GUITexture silencerAttachedGUI;
    public Texture2D silencerAttachedTexture;
    public Texture2D silencerDetachedTexture;

    public GUITexture fireModeGUI;
    public Texture2D autoFireTexture;

    public Texture2D round3Texture;

    //------------- Bayonet

    public GUITexture knifeAttachedGUI;

    // Tutorial

    public GUITexture tutorialText;
    public Texture2D tutorialStep1;
    public Texture2D tutorialStep2;
    public Texture2D tutorialStep3;
    public Texture2D tutorialStep4;
    public Texture2D tutorialStep5;
    public GUITexture TutorialArrow;
    public GUITexture TutorialSlide;
    public GUITexture TutorialTrigger;
    /// <summary>
    /// Current tutorial stage from 1 to 5, set by TutorialStep. AnimateArrow keeps running only
    /// while it is 1.
    /// </summary>
    public int tutorialStep = 1;
    public bool isTutorialOn;
    public bool arrowAnimating;
    /// <summary>
    /// Screen-space x that the tutorial arrow slides toward. It is set together with the marker
    /// positions for the current side and stock state.
    /// </summary>
    public float arrowDestination;
    public bool firstBulletFired;

    /// <summary>
    /// Set while the fire control is pressed. CheckAutoFire repeats only while it stays set, and
    /// every release clears it.
    /// </summary>
    public bool triggerHeldDown;
    /// <summary>
    /// Set for 0.11 s after each release. A press inside that window keeps the old
    /// currentTapReference, so it fires a single shot with no auto repeat.
    /// </summary>
    public bool autoFireHold;
    public bool is3Round;
    public bool isSettingsMenu;
    public bool isAccessoriesMenu;
    public bool isSwiping;
    public bool isFiring;
    /// <summary>
    /// Guards against overlapping actions. ToggleSettings, Reload and FireBayonet set it while they
    /// run, and firing, sliding and opening settings check it first.
    /// </summary>
    public bool isBusy;
    public bool userSliding;
    public bool triggerSliding;
    public Transform cameraTransform;
    /// <summary>
    /// Set when a round sits in the chamber. Releasing the slide after a full pull with rounds left
    /// sets it, and firing with ammo at 0 clears it.
    /// </summary>
    public bool chambered = false;
    public bool unlimitedAmmo;
    public bool regularThumbstick;
    public bool triggerPulledBack;
    public bool silenced;
    public bool knifeActive;
    public Texture2D accessoriesNone;
    /// <summary>
    /// Shows the remaining rounds. UpdateClip picks its texture, and ToggleOtherSide mirrors it
    /// with a negative x scale on the far side.
    /// </summary>
    public GUITexture clipIndicator;
    /// <summary>
    /// Shown in place of ammoBump when needsBump is set and the view is on the far side.
    /// </summary>
    public Texture2D ammoBumpReverse;
    public Texture2D ammoBump;
    public Texture2D ammo30; // Ammo Indicator Textures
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

    /// <summary>
    /// Pixel positions of the last press, release and held pointer, truncated to int. CheckFireMode
    /// reads downX and downY.
    /// </summary>
    int downX = 0;
    int downY = 0;

    int upX = 0;
    int upY = 0;

    int mouseX = 0;
    int mouseY = 0;

    float touch1 = 0;
    float touch2 = 0;
    float touch3 = 0;

    // AUDIO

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
    public AudioClip selectiveFireSound;
    public AudioClip whoosh;
    /// <summary>
    /// Delay between shell-spin frames: 0.016 normally and 0.01 in slow motion. WaitForSeconds runs
    /// on scaled time, so 0.01 at time scale 0.25 lasts 0.04 real seconds.
    /// </summary>
    public float animationFrameTime;

    /// <summary>
    /// World x of the hit point when the current slide drag began. It is captured once per drag and
    /// cleared through slideOffsetCalc on release.
    /// </summary>
    public float slideOffset;
    /// <summary>
    /// Slide x requested by the finger: slideReturnPosition plus the drag distance. Below -0.0609
    /// the slide counts as fully pulled back.
    /// </summary>
    public float slideCalc;
    /// <summary>
    /// Rest x of the slide in world space, cached after start-up. The slide snaps back to it on
    /// release.
    /// </summary>
    public float slideReturnPosition;

    public float triggerOffset;
    public float triggerCalc;
    public float triggerReturnPosition;

    /// <summary>
    /// Set when the camera faces the gun's normal side. ToggleOtherSide flips it, and the tutorial
    /// markers are placed according to it.
    /// </summary>
    public bool viewNormal = true;
    /// <summary>
    /// Z offset from the start position that Update eases the camera toward. It is 0 on the normal
    /// side, 3.36 on the far side and 1.72 during the 0.25 s flip.
    /// </summary>
    public float viewDifferentOffset;
    /// <summary>
    /// Extra camera height during a side flip: 0.175 mid-flip and 0 otherwise.
    /// </summary>
    public float viewHeightJumpOffset;
    /// <summary>
    /// 1 at normal speed and 0.25 in slow motion. Lerp rates divide by it and coroutine waits
    /// multiply by it, so real-time speeds stay the same under Time.timeScale.
    /// </summary>
    public float slowMoFactor;
    public float stockOffset;

    /// <summary>
    /// Rounds in the magazine, from 0 to 30. Start sets it to 30, so the initializer matters only
    /// before Start runs.
    /// </summary>
    public int ammo = 18;

    public bool zooming;
    public bool zoomedIn;
    public bool zoomedOut;
    public bool isSlowMo;
    public bool slideOffsetCalc;
    public bool triggerOffsetCalc;
    public bool hammerSoundHasTriggered;
    /// <summary>
    /// When set, a shake or the reload button calls Bump instead of firing or reloading. With
    /// unlimited ammo, the chamber is also emptied after each shot.
    /// </summary>
    public bool needsBump;
    /// <summary>
    /// Makes Bump play the BumpToplock animation. It is cleared on slide release.
    /// </summary>
    public bool topLock;
    public int zoomDirection;
    public int zoomPivot;

    /// <summary>
    /// triggerTapReference counts releases, and currentTapReference keeps its value from the press
    /// that started firing. A pending ConstantFireTimer fires again only while the two match, so
    /// any release stops auto fire.
    /// </summary>
    public int triggerTapReference;
    public int currentTapReference;
    /// <summary>
    /// Shots since the last release. In 3-round mode, CheckAutoFire stops scheduling repeats once
    /// this reaches 3.
    /// </summary>
    public int bulletsFired;
    /// <summary>
    /// Index from 1 to 8 into the shell and bullet pools. EjectShell and EjectBullet share it, so
    /// both pools advance together.
    /// </summary>
    public int ejectShellReference = 1;
    public int ejectBulletReference = 1;

    public float inputAcceleration;
    /// <summary>
    /// Low-pass filtered accelerometer axes. FixedUpdate uses them to separate a quick shake from
    /// the steady pull of gravity.
    /// </summary>
    public float myAccelerometer1;
    public float myAccelerometer2;
    public float myAccelerometer3;
    /// <summary>
    /// Time of the last shake that passed the threshold. Shakes within 0.5 s after it are ignored.
    /// </summary>
    public float lastTime;
    public float globalTriggerReturnPosition;

    public float topLockOffset;

    /// <summary>
    /// Camera position captured in Start. Every camera target in Update, Zoom and ReturnCamera is
    /// an offset from it.
    /// </summary>
    public Vector3 originalCameraPosition;
    /// <summary>
    /// X distance of the camera from its start position, recorded while the folded-stock camera
    /// path runs.
    /// </summary>
    public float tutorialCameraOffset;

    public GalilCameraControl cameraControlScript;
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

    public GameObject bullet1;
    public GameObject bullet2;
    public GameObject bullet3;
    public GameObject bullet4;
    public GameObject bullet5;
    public GameObject bullet6;
    public GameObject bullet7;
    public GameObject bullet8;

    /// <summary>
    /// Audio sources played round robin, so a new gunshot or shell sound does not cut off the
    /// previous one. soundEmitter and shellSoundEmitter index them and wrap to 0 at the array
    /// length.
    /// </summary>
    public AudioSource[] soundMaker;
    public AudioSource[] shellSoundMaker;
    int soundEmitter;
    int shellSoundEmitter;

    // Use this for initialization
    void Awake() {
        // Looks up the scene's GUI objects by hierarchy path and loads the menu textures from
        // Resources. Later HitTest checks and texture swaps all use these; a path that is not
        // found leaves its field null.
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
        GUIControlAccessoriesTab = GameObject.Find("GUIControl/GUIControl-AccessoriesTab");
        GUIControlSettingsTab = GameObject.Find("GUIControl/GUIControl-SettingsTab");
        settingsButtonActiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-SettingsActive");
        settingsButtonInactiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-SettingsInactive");
        fireButtonActiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-FireActive");
        fireButtonInactiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-FireInactive");
        zoomButtonActiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-ZoomActive");
        zoomButtonInactiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-ZoomInactive");
        tutorialButtonActiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-TutorialActive");
        tutorialButtonInactiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-TutorialInactive");
        slowMo2DTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-MotionSlow");
        fastMo2DTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-MotionNormal");
        unlimitedAmmoTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-AmmoUnlimited");
        limitedAmmoTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-AmmoLimited");
        regularControlTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-ThumbstickRegular");
        invertedControlTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-ThumbstickInverted");
    }

    void OnApplicationPause(bool paused)
    {
        // On pause, the analytics session ends with a 120000 ms continue window. On resume, a
        // session is started again.
        if(paused == true)
        {
            FlurryAndroid.setContinueSessionMillis(120000);
            FlurryAndroid.onEndSession();
        }//end of if(paused == true){

        else
        {
            FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
        }//end of else{

    }

    // Use this for initialization
    void Start() {
        // Forces landscape and resets the gun to a known state: full 30-round magazine, limited
        // ammo, normal speed and the settings panel hidden. The thumbstick direction is read back
        // from PlayerPrefs.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        hasBaseWeaponPack = true;
        is3Round = false;
        originalCameraPosition = mainCamera.transform.position;
        // Parenting the muzzle flash to the gun body makes the flash move with the body's
        // animations.
        newMuzzleFlash.transform.parent = gunBody.transform;
        slowMoGUI.guiTexture.texture = fastMo2DTexture;
        ammo = 30;
        unlimitedAmmo = false;

        userSliding = false;
        triggerSliding = false;
        triggerPulledBack = false;
        // ClampForever holds the last frame of each body animation. SlideTouch switches this to
        // Once as soon as the slide or magazine is touched.
        gunBody.animation.wrapMode = WrapMode.ClampForever;
        // Slide, trigger and magazine rest positions are cached by this coroutine after a delay,
        // not here.
        StartCoroutine(cacheReturnPosition());
        cameraTransform = mainCamera.transform;

        isSettingsMenu = false;
        settingsMenuGUI.guiTexture.enabled = false;
        slowMoGUI.guiTexture.enabled = false;
        unlimitedAmmoGUI.guiTexture.enabled = false;
        thumbstickControlGUI.guiTexture.enabled = false;

        // SETTING THUMBSTICK DIRECTION FROM PLAYER PREFS

        float readFloat = PlayerPrefs.GetFloat("thumbstickDirection");
        // GetFloat returns 0 when the key was never saved, so only a stored -1 selects inverted
        // control. A stored 1 or a missing key both give the regular direction.
        if (readFloat == -1)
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
        
        // Time.timeScale is global, so this clears any slow motion carried over from an earlier
        // scene.
        Time.timeScale = 1;
        slowMoFactor = 1;
    }

    /// <summary>
    /// Waits 0.2 s, then records the rest positions of the slide, trigger and magazine that the
    /// drag and release code snaps back to. It also parents the magazine collider under the
    /// magazine so the collider follows every magazine move.
    /// </summary>
    IEnumerator cacheReturnPosition()
    {
        yield return new WaitForSeconds(.2f);
        slideReturnPosition = slide.transform.position.x;
        globalTriggerReturnPosition = trigger.transform.position.x;
        triggerReturnPosition = trigger.transform.localPosition.x;
        ammoTransform = clipFull.transform;
        magazineCollider.transform.parent = ammoTransform;
        
        ammoCrateReturnPosition = ammoTransform.localPosition.y;
        newAmmoReturnPosition = new Vector3(-2.7f, -1.23f, -.186f);
    }

    void FixedUpdate()
    {
        
        // Shake-to-fire: each axis passes through a low-pass filter with weight 0.1, and the raw
        // reading minus that average leaves only sudden changes. With the filter settled at (0,
        // -1, 0), a reading of (0, -1, 2.5) gives a magnitude of 2.5, which is above the 2.2
        // threshold.
        myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * (1.0f - 0.1f);
        myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * (1.0f - 0.1f);
        myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * (1.0f - 0.1f);
        float x = Input.acceleration.x - myAccelerometer1;
        float y = Input.acceleration.y - myAccelerometer2;
        float z = Input.acceleration.z - myAccelerometer3;
        
        
        float accelValue = Mathf.Sqrt(x * x + y * y + z * z);

        // The 0.5 s gap keeps one shake from triggering over and over. lastTime is updated even
        // when busy flags block the shot.
        if (accelValue >= 2.2f && Time.time > lastTime + 0.5f)
        {
            // A shake fires only when no bump is due, no shot or action is in progress and the
            // fire control is not already held, so it never adds shots to a held trigger.
            if (needsBump == false)
                if (isFiring == false)
                    if (isBusy == false)
                    {
                        if (triggerHeldDown == false)
                            FireFromButton();

                    }

            // When a bump is due, the shake performs the bump instead of firing.
            if (needsBump == true)
            {
                needsBump = false;
                StartCoroutine(Bump());
            }
            lastTime = Time.time;
        }
    }

	// Update is called once per frame
	void Update () {
	


        // ZOOM

        if (zoomedIn == false)
        {
            // Each frame the camera moves toward the target for the current view. At normal view
            // the whole position is eased; with the stock folded only z is eased; zoomedOut adds
            // an x shift of 0.23; zoomed in eases only z. Each step covers deltaTime * 25 /
            // slowMoFactor of the gap, and at time scale 0.25 the division by 0.25 cancels the
            // fourfold smaller deltaTime.
            if (zoomedOut == false)
            {
                if (stockFolded == false)
                {
                    // The check ignores viewHeightJumpOffset, so during a flip the lerp keeps
                    // running toward the raised midpoint until the offset drops back to 0.
                    if (mainCamera.transform.position != originalCameraPosition + new Vector3(0, 0, viewDifferentOffset))
                    {
                        cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
                    }
                }
                else
                {
                    // With the stock folded, only z follows the side offset and
                    // tutorialCameraOffset records the x drift. While the tutorial is on, the
                    // trigger and slide markers and the arrow target move to the folded-stock
                    // positions for the current side.
                    if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
                    {
                        float zeez = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
                        Vector3 posVector = cameraTransform.position;
                        cameraTransform.position = new Vector3(posVector.x, posVector.y, zeez);
                        tutorialCameraOffset = cameraTransform.position.x - originalCameraPosition.x;



                        if (isTutorialOn == true)
                        {
                            if (viewNormal == true)
                            {
                                TutorialTrigger.transform.position = new Vector3(0.205f, 0.414f, 1);
                                TutorialSlide.transform.position = new Vector3(0.358f, 0.609f, 1);
                                arrowDestination = 0.072f;
                            }

                            else
                            {
                                TutorialTrigger.transform.position = new Vector3(0.642f, 0.414f, 1);
                                TutorialSlide.transform.position = new Vector3(0.544f, 0.609f, 1);
                                arrowDestination = 0.846f;
                            }
                        }
                    }
                }
            }

            else
            {
                // Targets the normal position shifted 0.23 along x, with the same height and side
                // offsets.
                if (mainCamera.transform.position != originalCameraPosition + new Vector3(.23f, 0, viewDifferentOffset))
                {
                    cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(.23f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
                }
            }
        }
        else
        {
            // While zoomed in, Zoom sets x and y itself, so only z follows the side offset here.
            if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
            {
                float zeez = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
                Vector3 posVector = cameraTransform.position;
                cameraTransform.position = new Vector3(posVector.x, posVector.y, zeez);
            }
        }



        // Back loads the Loading scene with GunSelection3 stored under LoadLevel in PlayerPrefs.
        // Time is reset to normal first so the next scene does not start slowed.
        if (Input.GetKeyUp(KeyCode.Escape) == true && firstTouch == true)
        {
            Time.timeScale = 1;
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }
        // The Menu key opens or closes the settings panel, the same as the on-screen settings
        // button.
        if (Input.GetKeyUp(KeyCode.Menu) == true && firstTouch == true)
        {
            audio.PlayOneShot(menuSound1);
            StartCoroutine(ToggleSettings());
        }

        // A detached magazine falls with a simple acceleration unless it is held. It drops 0.05 +
        // ammoAcceleration per frame, which gives 0.05, 0.065, 0.08 and so on. Once below local y
        // -7 it counts as gone and GetNewAmmo brings in a fresh one.
        if (ammoAttached == false)
        {
            if (ammoOnscreen == true)
            {
                if (ammoControlTouched == false)
                {
                    ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoTransform.localPosition.y - (.05f + ammoAcceleration), ammoTransform.localPosition.z);
                    ammoAcceleration += .015f;
                }
                if (ammoTransform.localPosition.y < -7)
                {
                    ammoOnscreen = false;
                    StartCoroutine(GetNewAmmo());
                    ammoAcceleration = 0;
                }
            }
            
        }

        // A fresh magazine hangs in place until it is first touched, then falls the same way
        // whenever it is let go. If it falls below -10 without being inserted, another fresh
        // magazine is summoned.
        if (newAmmoOnScreen == true)
        {
            if (ammoAttached == false)
            {
                if (ammoControlTouched == false)
                {
                    if (newAmmoTouchedOnce == true)
                    {
                        ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoTransform.localPosition.y - (.05f + ammoAcceleration), ammoTransform.localPosition.z);
                        ammoAcceleration += .015f;
                    }
                }
                if (ammoTransform.localPosition.y < -10)
                {
                    newAmmoOnScreen = false;
                    StartCoroutine(GetNewAmmo());
                    ammoAcceleration = 0;
                    newAmmoTouchedOnce = false;
                }
            }
        }

        

        // KICK SOUND
        
        if (userSliding == true) {
            // Once the slide is dragged past -0.0609, it is pinned at -0.0611 and the rack sound
            // plays once per pull, because hammerSoundHasTriggered is cleared only on release. The
            // tutorial moves to step 2 if rounds remain and to step 4 if not. A chambered round is
            // thrown out unless a shot is still in progress.
            if (slideCalc < -.0609f) {

                if (hammerSoundHasTriggered == false) {
                    slide.transform.position = new Vector3 (-.0611f, slide.transform.position.y, slide.transform.position.z);
                    audio.PlayOneShot (pullBack);
                    hammerSoundHasTriggered = true;

                    if (ammo > 0)
                        TutorialStep (2);
                    
                    else
                        TutorialStep (4);

                    if (chambered == true) {
                        if (isFiring == false)
                            StartCoroutine (EjectBullet ());
                    }

                }
            }
        }


        

        // TOUCHES
        
        if (Input.GetMouseButtonDown (0) == true) {
            // Presses are routed by menu state. With no menu open, the gun controls and the top
            // buttons are tested. In the accessories panel, the attachment toggles and tabs are
            // tested. Otherwise the settings options are tested. Several checks run in sequence,
            // so one press can trigger more than one of them.
            if (firstTouch == true) {
                downX = (int)Input.mousePosition.x;
                downY = (int)Input.mousePosition.y;

                fingerPos = Input.mousePosition;

                if (isSettingsMenu == false) {
                    CheckTutorial ();
                    CheckOtherSide ();
                    CheckZoom ();
                    CheckSettings ();
                    CheckFireButton ();
                    CheckReloadButton ();
                    CheckColliders ();
                    
                }

                else if (isAccessoriesMenu == true) {
                    CheckStock ();
                    CheckBipod ();
                    CheckHandle ();
                    CheckSettings ();
                    CheckCloseSettings ();
                    CheckBackToGunSelection ();


                }
                
                else {
                    CheckSlowMo ();
                    CheckLimitedAmmo ();
                    CheckThumbstick ();
                    CheckCloseSettings ();
                    CheckSettings ();
                    CheckAccessories ();
                    CheckBackToGunSelection ();
                }
            }
        }

        if (Input.GetMouseButtonUp (0) == true) {
            if (firstTouch == true) {
                // Each release increments the tap counter so pending auto-fire timers from this
                // press stop. It also clears the shot count for 3-round mode and opens the 0.11 s
                // AutoFireHold window.
                triggerTapReference++;
                triggerHeldDown = false;
                bulletsFired = 0;
                StartCoroutine(AutoFireHold());

                upX = (int)Input.mousePosition.x;
                upY = (int)Input.mousePosition.y;

                GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;

                if (isSettingsMenu == false) {

                    if (userSliding == true) {
                        // Release volume grows with how far the slide was pulled. A slideCalc of
                        // -0.04 gives 0.04 / 0.08 = 0.5, and any pull of 0.08 or more plays at
                        // full volume.
                        float volume;
                        volume = -slideCalc;

                        volume = Mathf.Clamp (volume, 0, .08f);

                        volume = volume / .08f;
                        userSliding = false;

                        audio.PlayOneShot (letGo, volume);
                        topLock = false;
                        topLockOffset = 0;


                        // A round is chambered only if the slide reached the rear stop. Chambering
                        // takes a round from the magazine, so a full 30 shows 29 after racking,
                        // while an empty magazine leaves the chamber empty.
                        if (hammerSoundHasTriggered == true) {
                            if (ammo == 0) {
                                chambered = false;
                            }

                            if (ammo > 0) {
                                chambered = true;
                                ammo--;
                                UpdateClip ();

                                TutorialStep(3);
                            }
                        }
                        hammerSoundHasTriggered = false;
                        slideOffsetCalc = false;
                        slide.transform.position = new Vector3 (slideReturnPosition, slide.transform.position.y, slide.transform.position.z);
                    }


                    // The trigger, colliders and magazine are reset on every release, even without
                    // a slide drag. A dragged magazine that is still attached snaps back to its
                    // cached height, while a detached one keeps falling from where it was let go.
                    triggerOffsetCalc = false;
                    triggerPulledBack = false;
                    trigger.transform.localPosition = new Vector3 (triggerReturnPosition, trigger.transform.localPosition.y, trigger.transform.localPosition.z);
                    otherColliders.SetActiveRecursively (true);
                    magazineCollider.active = true;
                    if (ammoControlTouched == true) {
                        if (ammoAttached == true)
                            ammoTransform.localPosition = new Vector3 (ammoTransform.localPosition.x, ammoCrateReturnPosition, ammoTransform.localPosition.z);

                        // Restores the normal collider size after the enlarged drag size set in
                        // SlideTouch.
                        magazineBoxCollider.size = new Vector3 (.09f, .12f, .05f);
                    }

                    ammoControlTouched = false;



                }
            }
            else {
                // The first release only arms input and does nothing else.
                firstTouch = true;
            }
        }

        // While the pointer is held, SlideTouch raycasts every frame to drag the slide or
        // magazine. This is skipped while an action holds isBusy.
        if (Input.GetMouseButton (0) == true) {
            if (firstTouch == true) {
                mouseX = (int)Input.mousePosition.x;
                mouseY = (int)Input.mousePosition.y;

                if (isSettingsMenu == false) {

                    if (isBusy == false) {
                        StartCoroutine (SlideTouch ());

                    }

                }
            }
        }
    }

    void CheckBackToGunSelection()
    {
        // Same exit path as the Back key, triggered by the select-gun button in either panel.
        if(GUIControlSelectGun.guiTexture.HitTest(fingerPos))
        {
            Time.timeScale = 1;
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }
    }

    void CheckFireMode ()
    {
        if (downX > 400) {
            if (downX < 465) {
                if (downY < 314) {
                    if (downY > 253) {
                    }
                }
            }
        }
    }
    


    /// <summary>
    /// Switches between automatic fire and 3-round bursts. CheckAutoFire reads is3Round to limit
    /// repeats.
    /// </summary>
    public void ToggleFireMode ()
    {
        audio.PlayOneShot (selectiveFireSound);
        if (is3Round == true) {
            is3Round = false;
            fireModeGUI.guiTexture.texture = autoFireTexture;
        }

        else {
            is3Round = true;
            fireModeGUI.guiTexture.texture = round3Texture;
        }


    }

    void CheckZoom ()
    {
        // Starts a zoom only when none is already running, and stops camera navigation for this
        // press.
        if (GUIZoomButton.guiTexture.HitTest(fingerPos) == true) {
            if (zooming == false)
            {
                StartCoroutine(Zoom());
                cameraControlScript.SetNavigate(false);
            }
        }
    }

    public IEnumerator Zoom()
    {

        // Toggles zoom by stepping the field of view every 0.016 * slowMoFactor seconds of scaled
        // time, about one real 60 Hz frame at either speed. Zooming out steps from 9 to 17 and
        // settles at 18.25. Zooming in steps from 18.2 down to 10.2 while easing the camera toward
        // an x offset of -0.128, then settles at 9.175. zooming stays set for the whole run, so
        // CheckZoom ignores taps until it ends.
        if (zoomedIn == true) {
            zooming = true;
			zoomedIn = false;
			cameraControlScript.zoomedIn = false;


            // Leaving zoom hides the touch pad GUI. When silenced or the knife is active, the GUI
            // flashes instead.
            if (silenced == false && knifeActive == false)
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
            else
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			
			
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;

			for (float i = 9; i < 18; i += 1) {
				mainCamera.fieldOfView = i;

                yield return new WaitForSeconds(0.016f * slowMoFactor);


			}

			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		}
		else {
            // The tutorial is switched off before zooming in. This mirrors ToggleTutorialObjects,
            // which zooms out when the tutorial is turned on.
            if (isTutorialOn == true)
                ToggleTutorialObjects();
			zooming = true;
			zoomedIn = true;
			
			cameraControlScript.zoomedIn = true;
            cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
			
			for (float i = 18.2f; i > 10; i -= 1) {
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.1284743f, 0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
                yield return new WaitForSeconds(0.016f * slowMoFactor);


			}
			
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}

	}

    void CheckSlowMo()
    {
        if (slowMoGUI.guiTexture.HitTest(fingerPos) == true)
        {
            SlowMo();
            cameraControlScript.SetNavigate(false);
        }
    }

    public void SlowMo ()
    {
        // Switches between normal and quarter speed. Time.timeScale 0.25 slows physics, animation
        // and scaled waits, and slowMoFactor 0.25 is passed to this class, the muzzle flash and
        // the touch pad so their timing compensates. Audio pitch drops to 0.75 and the camera
        // control speed doubles.
        if (isSlowMo == true)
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
            animationFrameTime = .016f;

        }

        else
        {
            audio.PlayOneShot(menuSound2);
            isSlowMo = true;
            newMuzzleAnimationScript.isSlowMo = true;
            cameraControlScript.moveTouchPad.slowMoFactor = .25f;
            slowMoGUI.guiTexture.texture = slowMo2DTexture;
            Time.timeScale = .25f;
            slowMoFactor = .25f;
            audio.pitch = .75f;
            cameraControlScript.speed = 2;
            animationFrameTime = .01f;
        }
    }

    void CheckLimitedAmmo()
    {
        if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos) == true)
        {
            LimitAmmo();
            cameraControlScript.SetNavigate(false);
        }
    }

    public void LimitAmmo()
    {
        // Turning unlimited ammo on refills the magazine to 30 and updates the indicator. Turning
        // it off keeps the current count.
        if (unlimitedAmmo == true)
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
            ammo = 30;
            UpdateClip();
        }
    }

    void CheckThumbstick()
    {
        if (thumbstickControlGUI.guiTexture.HitTest(fingerPos) == true)
        {
            SetThumbstick();
            cameraControlScript.SetNavigate(false);
        }
    }

    public void SetThumbstick()
    {
        // Stores the choice as 1 or -1 under thumbstickDirection, so Start restores it on the next
        // run. The same sign goes to the camera control right away.
        if (regularThumbstick == true)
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

    void CheckAccessories()
    {
        if (GUIControlAccessoriesTab.guiTexture.HitTest(fingerPos) == true)
        {
            ChooseAccessories();
            cameraControlScript.SetNavigate(false);
        }
    }

    public void ChooseAccessories()
    {
        // Swaps the settings options for the accessories panel and its three toggles.
        // isSettingsMenu stays set, and that is what routes Update's presses to the accessories
        // branch.
        isAccessoriesMenu = true;
        audio.PlayOneShot(menuSound2);
        settingsMenuGUI.guiTexture.enabled = false;
        slowMoGUI.guiTexture.enabled = false;
        unlimitedAmmoGUI.guiTexture.enabled = false;
        thumbstickControlGUI.guiTexture.enabled = false;
        accessoriesMenuGUI.guiTexture.enabled = true;
        silencerAttachedGUI.guiTexture.enabled = true;
        bipodPositionGUI.guiTexture.enabled = true;
        handlePositionGUI.guiTexture.enabled = true;
    }

    void CheckStock()
    {
        // The silencer-named button and textures drive the stock toggle here.
        if (silencerAttachedGUI.guiTexture.HitTest(fingerPos) == true)
        {
            ToggleStock();
            cameraControlScript.SetNavigate(false);
        }

    }

    public void ToggleStock()
    {
        // Folding shows the stockOS mesh and sets the camera control's silenced flag. Unfolding
        // reverses both and, unless zoomed, runs ReturnCamera to ease the camera back to its
        // normal position.
        if (stockFolded == true)
        {
            stockFolded = false;
            cameraControlScript.silenced = false;
            audio.PlayOneShot(menuSound1);
            silencerAttachedGUI.guiTexture.texture = silencerDetachedTexture;
            stockOS.renderer.enabled = false;
            stock.renderer.enabled = true;
            if (!zoomedIn && !zoomedOut)
                StartCoroutine(ReturnCamera());
        }
        else
        {
            stockFolded = true;
            cameraControlScript.silenced = true;
            audio.PlayOneShot(menuSound2);
            silencerAttachedGUI.guiTexture.texture = silencerAttachedTexture;
            stockOS.renderer.enabled = true;
            stock.renderer.enabled = false;
        }
    }

    void CheckBipod()
    {
        if (bipodPositionGUI.guiTexture.HitTest(fingerPos) == true)
        {
            ToggleBipod();
        }
    }

    public void ToggleBipod()
    {
        // bipodActive decides whether FireGun plays BipodFire or the plain Fire animation.
        if (bipodActive == true)
        {
            bipodActive = false;
            audio.PlayOneShot(menuSound1);
            bipodPositionGUI.guiTexture.texture = bipodIsFolded;
            bipodFolded.renderer.enabled = true;
            bipodExtended.renderer.enabled = false;
        }

        else
        {
            bipodActive = true;
            audio.PlayOneShot(menuSound2);
            bipodPositionGUI.guiTexture.texture = bipodIsExtended;
            bipodFolded.renderer.enabled = false;
            bipodExtended.renderer.enabled = true;
        }
    }


    void CheckHandle()
    {
        if (handlePositionGUI.guiTexture.HitTest(fingerPos) == true)
        {
            ToggleHandle();
        }
    }

    public void ToggleHandle()
    {
        // Swaps which handle mesh renders and updates the menu icon to match.
        if (handleActive == true)
        {
            handleActive = false;
            audio.PlayOneShot(menuSound1);
            handlePositionGUI.guiTexture.texture = handleIsDown;
            handleUp.renderer.enabled = false;
            handleDown.renderer.enabled = true;
        }

        else
        {
            handleActive = true;
            audio.PlayOneShot(menuSound2);
            handlePositionGUI.guiTexture.texture = handleIsUp;
            handleUp.renderer.enabled = true;
            handleDown.renderer.enabled = false;
        }
    }

    public IEnumerator ReturnCamera()
    {
        // Eases the camera toward its normal position over 31 steps of 0.016 * slowMoFactor
        // seconds. Unlike Update, it does not divide by slowMoFactor, so the step size follows
        // scaled deltaTime.
        for (int i = 1; i < 32; i++)
        {
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, 0, viewDifferentOffset), Time.deltaTime * 25);
            yield return new WaitForSeconds(0.016f * slowMoFactor);
        }
    }

    void CheckOtherSide ()
    {
        // A tap on the other-side button starts the side flip.
        if (otherSideGUI.guiTexture.HitTest(fingerPos) == true) {
            StartCoroutine (ToggleOtherSide ());
        }
    }


    public IEnumerator ToggleOtherSide()
    {
        


            // Flips the view in two phases. First the camera is sent to a midpoint (z offset 1.72,
            // 0.175 higher) that Update eases toward for 0.25 s. Then the meshes are swapped, the
            // camera is turned to yaw 180 or 0, and the final offset is set to 3.36 or 0. On the
            // far side the clip indicator is mirrored with a negative x scale, and the tutorial
            // markers are placed again for the new side.
            if (viewNormal == true) {
                viewNormal = false;

                viewDifferentOffset = 1.72f;

            viewHeightJumpOffset = .175f;
            yield return new WaitForSeconds(.25f * slowMoFactor);

                // Front meshes are hidden and gunBack is shown, because the far side is drawn by a
                // separate mesh.
                gunBody.renderer.enabled = false;
                innerBarrel.renderer.enabled = false;
                slide.renderer.enabled = false;
                gunBack.renderer.enabled = true;

                Vector3 temp;

                float toBeAssign = -.0875f;

                temp = clipIndicator.transform.localScale;
                temp.x = toBeAssign;
                clipIndicator.transform.localScale = temp;

                // The bump indicator has its own mirrored texture for this side.
                if (needsBump == true)
                    clipIndicator.guiTexture.texture = ammoBumpReverse;

                if (isTutorialOn == true) {
                    TutorialStep (tutorialStep);
                }
                int estimate = 180;
                Vector3 temp1;

                temp1 = mainCamera.transform.localEulerAngles;
                temp1.y = estimate;
                mainCamera.transform.localEulerAngles = temp1;


                viewDifferentOffset = 3.36f;
                viewHeightJumpOffset = 0;
            }

            else {
                viewNormal = true;

                viewDifferentOffset = 1.72f;

            viewHeightJumpOffset = .175f;
            yield return new WaitForSeconds(.25f * slowMoFactor);

                gunBody.renderer.enabled = true;
                innerBarrel.renderer.enabled = true;
                slide.renderer.enabled = true;
                gunBack.renderer.enabled = false;

                if (needsBump == true)
                    clipIndicator.guiTexture.texture = ammoBump;


                Vector3 temp;

                float toBeAssign = .0875f;

                temp = clipIndicator.transform.localScale;
                temp.x = toBeAssign;
                clipIndicator.transform.localScale = temp;

                if (isTutorialOn == true) {
                    TutorialStep (tutorialStep);
                }
                int estimate = 0;
                Vector3 temp1;

                temp1 = mainCamera.transform.localEulerAngles;
                temp1.y = estimate;
                mainCamera.transform.localEulerAngles = temp1;
                viewDifferentOffset = 0;
                viewHeightJumpOffset = 0;
            }
        }
    

    
    

    void CheckSettings ()
    {
        // Outside the accessories panel, the settings button only opens settings. Inside it, the
        // settings tab sets backToSettings so the toggle returns to the settings options.
        if (isAccessoriesMenu == false) {
            if (GUISettingsButton.guiTexture.HitTest (fingerPos) == true) {
                if (isSettingsMenu == false) {
                    if (isBusy == false)
                        StartCoroutine (ToggleSettings ());
                }
            }
        }
        else {
            if (GUIControlSettingsTab.guiTexture.HitTest (fingerPos) == true) {
                backToSettings = true;
                StartCoroutine (ToggleSettings ());
            }
        }
    }

    public IEnumerator ToggleSettings()
    {

        // Handles three transitions: closed to settings, settings to closed, and accessories
        // either to closed or back to settings when backToSettings is set. isBusy is held for one
        // frame, so firing, sliding and a second toggle wait until the next frame. Opening
        // settings also hides the other-side button and turns the tutorial off.
        isBusy = true;
        if (isSettingsMenu == false)
        {
            audio.PlayOneShot(menuSound2);
            isSettingsMenu = true;
            isAccessoriesMenu = false;
            silencerAttachedGUI.guiTexture.enabled = false;
            bipodPositionGUI.guiTexture.enabled = false;
            handlePositionGUI.guiTexture.enabled = false;
            GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
            settingsMenuGUI.guiTexture.enabled = true;
            accessoriesMenuGUI.guiTexture.enabled = false;
            slowMoGUI.guiTexture.enabled = true;
            unlimitedAmmoGUI.guiTexture.enabled = true;
            thumbstickControlGUI.guiTexture.enabled = true;
            otherSideGUI.guiTexture.enabled = false;
            topMenuGUI.guiTexture.enabled = true;

			if (isTutorialOn == true)
				ToggleTutorialObjects();
        }

        else
        {
            if (isAccessoriesMenu == false) {
            audio.PlayOneShot (menuSound1);
                isSettingsMenu = false;
            GUISettingsButton.guiTexture.texture = settingsButtonInactiveGUI;
                settingsMenuGUI.guiTexture.enabled = false;
                slowMoGUI.guiTexture.enabled = false;
                unlimitedAmmoGUI.guiTexture.enabled = false;
                thumbstickControlGUI.guiTexture.enabled = false;
                otherSideGUI.guiTexture.enabled = true;
                topMenuGUI.guiTexture.enabled = false;
            }
            else {
                // Without backToSettings, the accessories panel and its toggles close and the gun
                // view returns. With it, the settings options come back and the flag is cleared.
                if (backToSettings == false) {
                    audio.PlayOneShot (menuSound1);
                    isSettingsMenu = false;
                    isAccessoriesMenu = false;
                    accessoriesMenuGUI.guiTexture.enabled = false;
                    silencerAttachedGUI.guiTexture.enabled = false;
                    bipodPositionGUI.guiTexture.enabled = false;
                    handlePositionGUI.guiTexture.enabled = false;
                    isSettingsMenu = false;
                    GUISettingsButton.guiTexture.texture = settingsButtonInactiveGUI;
                    settingsMenuGUI.guiTexture.enabled = false;
                    slowMoGUI.guiTexture.enabled = false;
                    unlimitedAmmoGUI.guiTexture.enabled = false;
                    thumbstickControlGUI.guiTexture.enabled = false;
                    otherSideGUI.guiTexture.enabled = true;
                    topMenuGUI.guiTexture.enabled = false;
                    
                }
                else {
                    audio.PlayOneShot (menuSound2);
                    isSettingsMenu = true;
                    isAccessoriesMenu = false;
                    silencerAttachedGUI.guiTexture.enabled = false;
                    bipodPositionGUI.guiTexture.enabled = false;
                    handlePositionGUI.guiTexture.enabled = false;
                    GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
                    settingsMenuGUI.guiTexture.enabled = true;
                    accessoriesMenuGUI.guiTexture.enabled = false;
                    slowMoGUI.guiTexture.enabled = true;
                    unlimitedAmmoGUI.guiTexture.enabled = true;
                    thumbstickControlGUI.guiTexture.enabled = true;
                    otherSideGUI.guiTexture.enabled = false;
                    topMenuGUI.guiTexture.enabled = true;
                    backToSettings = false;
                    if (isTutorialOn == true)
                        ToggleTutorialObjects();
                }
            }
        }

        yield return null;
        isBusy = false;
    }

    void CheckCloseSettings()
    {
        // Closes the panel on a tap outside it while settings are open, except on the select-gun
        // button, which has its own handler. A tap on the close button always closes it.
        if ((settingsMenuGUI.guiTexture.HitTest(fingerPos) == false && isSettingsMenu == true
            && GUIControlSelectGun.guiTexture.HitTest(fingerPos) == false) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
            {
            StartCoroutine(ToggleSettings());
        }
    }

    void CheckTutorial ()
    {
        if (GUITutorialButton.guiTexture.HitTest (fingerPos) == true) {
            ToggleTutorialObjects ();
        }
    }

    public void ToggleTutorialObjects ()
    {
        // Turning the tutorial on first leaves slow motion and any zoom. When silenced and
        // zoomedOut, ToggleStock runs instead of Zoom. Turning it off hides the text and arrow at
        // once and fades the trigger and slide markers.
        if (isTutorialOn == false) {

            if (isSlowMo == true) {
                SlowMo ();

            }

            GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;

            isTutorialOn = true;
            tutorialText.guiTexture.enabled = true;


            if (silenced == false) {

                if (zoomedIn == true) {
                    StartCoroutine(Zoom());
                }
               

            } else {

                if (zoomedOut == true) {
                    ToggleStock();

                } else {

                  if (zoomedIn == true) {
                      StartCoroutine(Zoom());
                  }
                }
            }

            // Shows the prompt for the step already reached, so switching the tutorial back on
            // resumes where the user left off.
            TutorialStep (tutorialStep);


        } else {
            isTutorialOn = false;
            tutorialText.guiTexture.enabled = false;

            TutorialArrow.guiTexture.enabled = false;
            GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;

            if (TutorialTrigger.guiTexture.enabled == true) {
                StartCoroutine (FadeOut (TutorialTrigger));
            }

            if (TutorialSlide.guiTexture.enabled == true) {
                StartCoroutine (FadeOut (TutorialSlide));
            }
        }
    }



    public IEnumerator AnimateArrow ()
    {
        // Slides the arrow toward arrowDestination while the tutorial is on and at step 1. Each
        // pass covers deltaTime * 4 / slowMoFactor of the remaining gap and waits 0.016 s of
        // scaled time. arrowAnimating stops TutorialStep from starting a second copy.
        TutorialArrow.guiTexture.enabled = true;
        Transform arrowTransform = null;
        arrowTransform = TutorialArrow.transform;
        arrowAnimating = true;

        while (tutorialStep == 1 && isTutorialOn == true) {
            float toBeAssigned = Mathf.Lerp (arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
            Vector3 temp = arrowTransform.position;

            temp.x = toBeAssigned;
            arrowTransform.position = temp;

            yield return new WaitForSeconds (.016f);
        }

        arrowAnimating = false;
    }

    void CheckFireButton ()
    {
        // Outside the AutoFireHold window, the press records the current tap count so auto fire
        // can continue. For example, a press when the count is 5 keeps repeating until the release
        // makes it 6. A new press within 0.11 s keeps 5, so its timer sees 6 and fires only once.
        if (GUIFireButton.guiTexture.HitTest (fingerPos) == true) {
            if (autoFireHold == false) {
            currentTapReference = triggerTapReference;
            }

            triggerHeldDown = true;
            if (isBusy == false) {
                if (isFiring == false) {
                    FireFromButton ();


                }
            }
            GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
        }
    }

    public void FireFromButton ()
    {
        // Fires the chambered round and schedules auto fire 0.09 s later. If that shot empties the
        // magazine, the chamber is cleared at once. Without a chambered round it clicks, or
        // thrusts the bayonet when the knife is active. triggerHold sets isFiring for 0.2 s, which
        // blocks new presses and shake fire.
        if (isBusy == false) {
            if (chambered == true) {

                FireGun ();
				StartCoroutine (ConstantFireTimer ());
                if (ammo == 0) {
                    chambered = false;
                }

            

                if (unlimitedAmmo == true)
                {
                    if (needsBump == true)
                    {
                        chambered = false;
                    }
                }
			StartCoroutine( triggerHold());
            }

            else {
                if (knifeActive == false) {
                    audio.PlayOneShot (emptyClick);
                }

                else {
                    StartCoroutine(FireBayonet());
                }
            }
        }
    }
    
    public IEnumerator AutoFireHold()
    {
        // Opens the 0.11 s window during which a new press does not restart auto fire.
        autoFireHold = true;
        yield return new WaitForSeconds(.11f);
        autoFireHold = false;
    }

	public IEnumerator ConstantFireTimer()
    {


        // Waits 0.09 s of scaled time and fires again only if no release has happened since the
        // press. Holding therefore fires about 11 shots a second at normal speed.
        yield return new WaitForSeconds(.09f);

        if (triggerTapReference == currentTapReference)
            CheckAutoFire();
		
	}

    void CheckAutoFire ()
    {

		// Fires again and reschedules while the trigger is held and a round is chambered. In
		// 3-round mode, the first shot leaves bulletsFired at 1; the repeats raise it to 2, which
		// reschedules, and then 3, which stops, so one press fires 3 shots. An empty chamber
		// clicks and ends the chain.
		if (triggerHeldDown == true) {
            if (chambered == true) {
                FireGun ();

                if (is3Round == true) {
                    if (bulletsFired < 3) {
						StartCoroutine(ConstantFireTimer());
                    }

                }

                else {
						StartCoroutine(ConstantFireTimer());
                }


                if(unlimitedAmmo == true)
                {
                    if (needsBump == true)
                    {
                        chambered = false;
                    }
                } 
            }
            else {
                audio.PlayOneShot (emptyClick);
            }
		}
    }

    void CheckReloadButton()
    {
        // Normally the button starts a full reload. When a bump is due, it performs the bump
        // instead.
        if (GUIControlReload.guiTexture.HitTest(fingerPos) == true)
        {
            if (needsBump == false)
            {
                cameraControlScript.SetNavigate(false);
                StartCoroutine(Reload());
            }

            else
            {
                needsBump = false;
                StartCoroutine(Bump());
            }
        }
    }

    public IEnumerator Reload ()
    {
        // Refused while busy or firing. The magazine is emptied, the ClipOut and ClipIn animations
        // play with waits of 0.8 s and 0.415 s, and then ammo returns to 30. The tutorial goes to
        // step 1 if the chamber is empty and to step 3 if it is loaded. Magazine flags are reset
        // so a dragged or fresh magazine is treated as attached.
        if (isBusy == false && isFiring == false) {
            ammo = 0;
            isBusy = true;

            // When a fresh magazine is already on screen, the ClipOut step and its 0.8 s wait are
            // skipped.
            if (newAmmoOnScreen == true)
            {

            }

            else
            {
                audio.PlayOneShot(reload1);
                gunBody.animation.Rewind("ClipOut");
                gunBody.animation.Play("ClipOut");

                
                yield return new WaitForSeconds(.8f);
            }

            gunBody.animation.Rewind("ClipIn");
            gunBody.animation.Play("ClipIn");
            yield return new WaitForSeconds(.415f);
            audio.PlayOneShot(reload2);
            clipFull.active = true;
            isBusy = false;
            ammo = 30;
            if (chambered == false)
                TutorialStep(1);
            else
                TutorialStep(3);

            UpdateClip ();
            newAmmoOnScreen = false;
            ammoNeedsGuiding = false;

            ammoAttached = true;
            ammoOnscreen = true;
        }
    }

    public IEnumerator GetNewAmmo()
    {
        // Shows the indicator and, after 0.5 s, plays ClipAppear to bring a fresh magazine into
        // view. Setting newAmmoOnScreen hands that magazine to the drag code in SlideTouch and the
        // fall code in Update.
        gettingAmmo = true;
        audio.PlayOneShot(reload3);
        clipIndicator.guiTexture.enabled = true;
        yield return new WaitForSeconds(.5f);
        gunBody.animation.Play("ClipAppear");
        
        
        newAmmoOnScreen = true;
        ammoNeedsGuiding = true;
        gettingAmmo = false;
    }

    public IEnumerator Bump ()
    {
            // Refills to 30 at once, then plays the bump animation. The top-lock variant plays
            // while topLock is set.
            ammo = 30;
            UpdateClip ();
            audio.PlayOneShot (reload3);

        if (topLock == false) {
            gunBody.animation.Rewind ("Bump");
            gunBody.animation.Play ("Bump");
        }
        else {
            gunBody.animation.Rewind ("BumpToplock");
            gunBody.animation.Play ("BumpToplock");
        }

        yield return new WaitForSeconds (.3f);
    }

    void CheckColliders()
    {
        // Casts a ray up to 5 units through the press point and acts on controls by collider name.
        // TriggerControl fires like the fire button, MagReleaseControl reloads and AutoFireControl
        // switches the fire mode. Nothing is tested while a shot is in progress.
        if (isFiring == false) {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);

            if (Physics.Raycast (ray, out hit, 5f)) {

                // Same tap-reference logic as CheckFireButton, so a quick re-press fires a single
                // shot.
                if (hit.collider.name == "TriggerControl") {
                    if (autoFireHold == false)
                    currentTapReference = triggerTapReference;

                    triggerHeldDown = true;
					cameraControlScript.SetNavigate(false);

                    if (isBusy == false) {
                        if (chambered == true) {
                            FireGun ();
							StartCoroutine (ConstantFireTimer ());

                            if (unlimitedAmmo == true)
                            {
                                if (needsBump == true)
                                {
                                    chambered = false;
                                }
                            } 
                            StartCoroutine( triggerHold());
                        }
                        else {
                            audio.PlayOneShot (emptyClick);
                        }
                    }
                }

                if (hit.collider.name == "MagReleaseControl") {
                    StartCoroutine (Reload ());
                }

                if (hit.collider.name == "AutoFireControl") {
                    ToggleFireMode ();
                }
            }
        }
    }

    public void FireGun ()
    {
        // With ammo at 0, the shot still plays but clears the chamber, modelling the last
        // chambered round. With ammo above 0, one round is taken and the indicator is updated. For
        // example, ammo 1 fires and becomes 0 and the tutorial moves to step 4; the next call
        // fires, leaves 0 and unchambers.
        if (bipodActive == true) {
            gunBody.animation.Rewind ("BipodFire");
            gunBody.animation.Play ("BipodFire");
        }
        else {
            gunBody.animation.Rewind ("Fire");
            gunBody.animation.Play ("Fire");
        }

        if (ammo == 0) {
            chambered = false;
            
        }

        if (ammo > 0) {
            ammo--;
            UpdateClip ();
            
        }

        if (isTutorialOn == true)
        {
            if (firstBulletFired == false)
            {
                firstBulletFired = false;
                StartCoroutine(FadeOut(TutorialTrigger));
            }
  
                
        }

        if (ammo == 0)
            TutorialStep(4);

        // Every shot ejects a shell, shows the flash or silenced sound and counts toward the
        // 3-round limit.
        StartCoroutine (EjectShell ());
        Flash();

        bulletsFired++;
    }

    public IEnumerator FireBayonet ()
    {
        // Holds isBusy for 0.85 s. The whoosh plays 0.35 s in, timed with the FireBayonet
        // animation.
        isBusy = true;
        gunBody.animation.Rewind ("FireBayonet");
        gunBody.animation.Play ("FireBayonet");

        yield return new WaitForSeconds (.35f);
        audio.PlayOneShot (whoosh);
        yield return new WaitForSeconds (.5f);
        isBusy = false;
    }

    public IEnumerator EjectShell ()
    {
        // Takes the next of eight pooled shell objects, restarts its Eject animation and gives it
        // a slow or fast spin. Random.Range with int bounds (0, 2) returns 0 or 1.
        GameObject ejectedShell = null;

        switch (ejectShellReference)
        {
            case 1:
                ejectedShell = shell1;
                break;

            case 2:
                ejectedShell = shell2;
                break;

            case 3:
                ejectedShell = shell3;
                break;

            case 4:
                ejectedShell = shell4;
                break;

            case 5:
                ejectedShell = shell5;
                break;

            case 6:
                ejectedShell = shell6;
                break;

            case 7:
                ejectedShell = shell7;
                break;

            case 8:
                ejectedShell = shell8;
                break;
        }


        ejectedShell.active = true;
        ejectedShell.animation.Rewind("Eject");
        ejectedShell.animation.Play("Eject");

        int randomShellSpeed = UnityEngine.Random.Range(0, 2);

        if (randomShellSpeed == 0)
            StartCoroutine(ShellSpinSlow(ejectedShell));

        else StartCoroutine(ShellSpinFast(ejectedShell));


        // ejectShellReference / 10 is integer division, so for values 1 to 8 it adds 0 and the
        // shell sound follows 0.6 s later.
        float waitTime = .6f + ejectShellReference / 10;

        // Advances the index 1, 2, ... 8, 1: 8 % 8 is 0, then the increment gives 1.
        ejectShellReference %= 8;
        ejectShellReference++;
        

        yield return new WaitForSeconds (waitTime);

        // Stop then Play restarts the source even if it is still sounding. The emitter index then
        // wraps to 0 at the array length.
        shellSoundMaker[shellSoundEmitter].Stop();
        shellSoundMaker[shellSoundEmitter].Play();
        shellSoundEmitter++;
        if (shellSoundEmitter == shellSoundMaker.Length)
            shellSoundEmitter = 0;

    }

    public IEnumerator ShellSpinSlow(GameObject shell)
    {
        // Plays 56 frames from a texture atlas: column offset 0.125 * i for i from 1 to 7, and 8
        // rows stepping down by 0.0625, with four rows per pass. At 0.016 per frame the spin lasts
        // about 0.9 s after the first 0.02 s wait.
        yield return new WaitForSeconds(0.02f);
        for (int i = 1; i < 8; i++)
        {
            shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f * i, 0f));
            yield return new WaitForSeconds(animationFrameTime);

            shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f * i, -.0625f));
            yield return new WaitForSeconds(animationFrameTime);

            shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f * i, -.125f));
            yield return new WaitForSeconds(animationFrameTime);

            shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f * i, -.1875f));
            yield return new WaitForSeconds(animationFrameTime);
        }

        

        for (int i = 1; i < 8; i++)
        {
            shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f * i, -.25f));
            yield return new WaitForSeconds(animationFrameTime);

            shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f * i, -.3125f));
            yield return new WaitForSeconds(animationFrameTime);

            shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f * i, -.375f));
            yield return new WaitForSeconds(animationFrameTime);

            shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f * i, -.4375f));
            yield return new WaitForSeconds(animationFrameTime);
        }
    }

    public IEnumerator ShellSpinFast(GameObject shell)
    {
        // Covers the same atlas using every other row, run twice, so it also shows 56 frames but
        // moves through the atlas twice as fast.
        for (int j = 0; j < 2; j++)
        {
            for (int i = 1; i < 8; i++)
            {
                shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f * i, 0f));
                yield return new WaitForSeconds(animationFrameTime);

                shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f * i, -.125f));
                yield return new WaitForSeconds(animationFrameTime);
            }
            for (int i = 1; i < 8; i++)
            {
                shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f * i, -.25f));
                yield return new WaitForSeconds(animationFrameTime);

                shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f * i, -.375f));
                yield return new WaitForSeconds(animationFrameTime);
            }
        }
    }

    public void UpdateClip ()
    {
        // Picks the indicator texture for 0 to 30 rounds. A value outside that range leaves the
        // texture unchanged.
        int again = ammo;

        if (again == 0)
            clipIndicator.guiTexture.texture = ammo0;
        else if (again == 1)
        {
            clipIndicator.guiTexture.texture = ammo1;
            // With unlimited ammo, the count goes back to 30 after the 1-round texture is shown.
            // The indicator catches up on the next call.
            if (unlimitedAmmo == true)
                ammo = 30;
        }
            
        else if (again == 2)
            clipIndicator.guiTexture.texture = ammo2;
        else if (again == 3)
            clipIndicator.guiTexture.texture = ammo3;
        else if (again == 4)
            clipIndicator.guiTexture.texture = ammo4;
        else if (again == 5)
            clipIndicator.guiTexture.texture = ammo5;
        else if (again == 6)
            clipIndicator.guiTexture.texture = ammo6;
        else if (again == 7)
            clipIndicator.guiTexture.texture = ammo7;
        else if (again == 8)
            clipIndicator.guiTexture.texture = ammo8;
        else if (again == 9)
            clipIndicator.guiTexture.texture = ammo9;
        else if (again == 10)
            clipIndicator.guiTexture.texture = ammo10;
        else if (again == 11)
            clipIndicator.guiTexture.texture = ammo11;
        else if (again == 12)
            clipIndicator.guiTexture.texture = ammo12;
        else if (again == 13)
            clipIndicator.guiTexture.texture = ammo13;
        else if (again == 14)
            clipIndicator.guiTexture.texture = ammo14;
        else if (again == 15)
            clipIndicator.guiTexture.texture = ammo15;
        else if (again == 16)
            clipIndicator.guiTexture.texture = ammo16;
        else if (again == 17)
            clipIndicator.guiTexture.texture = ammo17;
        else if (again == 18)
            clipIndicator.guiTexture.texture = ammo18;
        else if (again == 19)
            clipIndicator.guiTexture.texture = ammo19;
        else if (again == 20)
            clipIndicator.guiTexture.texture = ammo20;
        else if (again == 21)
            clipIndicator.guiTexture.texture = ammo21;
        else if (again == 22)
            clipIndicator.guiTexture.texture = ammo22;
        else if (again == 23)
            clipIndicator.guiTexture.texture = ammo23;
        else if (again == 24)
            clipIndicator.guiTexture.texture = ammo24;
        else if (again == 25)
            clipIndicator.guiTexture.texture = ammo25;
        else if (again == 26)
            clipIndicator.guiTexture.texture = ammo26;
        else if (again == 27)
            clipIndicator.guiTexture.texture = ammo27;
        else if (again == 28)
            clipIndicator.guiTexture.texture = ammo28;
        else if (again == 29)
            clipIndicator.guiTexture.texture = ammo29;
        else if (again == 30)
            clipIndicator.guiTexture.texture = ammo30;
    }
    
    public void Flash ()
	{
        // A silenced shot only plays its one-shot sound. Otherwise the muzzle flash is shown, its
        // animation restarted from frame 0, and the next gunshot source played round robin.
        if (silenced == true)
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

    public IEnumerator EjectBullet ()
    {
        // Same pooling and spin as EjectShell, but with the bullet objects and a one-shot sound.
        // It advances the shared ejectShellReference, so the next spent shell uses the following
        // slot.
        GameObject ejectedShell = null;

        switch (ejectShellReference)
        {
            case 1:
                ejectedShell = bullet1;
                break;

            case 2:
                ejectedShell = bullet2;
                break;

            case 3:
                ejectedShell = bullet3;
                break;

            case 4:
                ejectedShell = bullet4;
                break;

            case 5:
                ejectedShell = bullet5;
                break;

            case 6:
                ejectedShell = bullet6;
                break;

            case 7:
                ejectedShell = bullet7;
                break;

            case 8:
                ejectedShell = bullet8;
                break;
        }

		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
        ejectedShell.animation.Play("Eject");

        int randomShellSpeed = UnityEngine.Random.Range(0, 2);

        if (randomShellSpeed == 0)
            StartCoroutine(ShellSpinSlow(ejectedShell));

        else StartCoroutine(ShellSpinFast(ejectedShell));


        float waitTime = .6f + ejectShellReference / 10;

        ejectShellReference %= 8;
        ejectShellReference++;

        yield return new WaitForSeconds (waitTime);
        audio.PlayOneShot (shellEmpty);
    }

    public IEnumerator triggerHold()
    {
        // Marks a shot in progress for 0.2 s. Shake fire, the fire button, raycast controls and
        // slide racking check isFiring.
        isFiring = true;
        yield return new WaitForSeconds(.2f);
        isFiring = false;
    }

    void CheckSlide ()
    {
        

    }


    void ToggleFilteredTexture ()
    {
    }

    public IEnumerator SlideTouch ()
    {
        // Raycasts up to 5 units through the held pointer and drags whichever control it hits: the
        // slide or the magazine.
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);

        if (Physics.Raycast (ray, out hit, 5f)) {

            if (hit.collider.name == "SlideControl") {
				cameraControlScript.SetNavigate(false);
                // The first hit of a drag fixes the reference point. slideOffsetCalc is cleared on
                // release, so the next drag measures from its own start.
                if (slideOffsetCalc == false) {
                    slideOffset = hit.point.x;
                    slideOffsetCalc = true;
                }

                // For example, with a rest x of 0.02, a start hit of 0.30 and a current hit of
                // 0.25, slideCalc is -0.03 and the slide moves. A hit of 0.20 gives -0.08; the
                // slide is not moved here, and Update pins it at -0.0611 because slideCalc is past
                // -0.0609.
                slideCalc = slideReturnPosition + hit.point.x - slideOffset;

                if (slideCalc > -.061f) {
                    if (slideCalc < slideReturnPosition) {
                        slide.transform.position = new Vector3(slideCalc, slide.transform.position.y, slide.transform.position.z);
                    }
                }

                userSliding = true;
                gunBody.animation.wrapMode = WrapMode.Once;

            }

            // Magazine drags are ignored while zoomed in.
            if (hit.collider.name == "MagazineControl" && zoomedIn == false) {

                

                // The first hit records the start point, turns off the other colliders, marks a
                // fresh magazine as touched and enlarges the collider for the rest of the drag.
                if (ammoControlTouched == false) {
                    ammoControlTouched = true;
                    ammoControlOriginalPosition = hit.point.y;

                    
                    ammoControlOriginalPositionX = hit.point.x;


                    otherColliders.SetActiveRecursively(false);

                    if (newAmmoOnScreen == true)
                        newAmmoTouchedOnce = true;

                    magazineBoxCollider.size = new Vector3(.3f, .3f, .05f);
                }

                ammoControlCurrentPosition = hit.point.y;

                ammoControlCurrentPositionX = hit.point.x;

                ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10;

                // Horizontal drag distance is scaled by -10, so moving the hit point 0.15 toward
                // negative x moves the magazine 1.5 toward positive local x.
                ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX) * -10;

                if (ammoAttached == true) {

                    // An attached magazine follows only downward pulls. Once the offset passes
                    // -0.25, it detaches, ammo drops to 0 and Update begins its fall after
                    // release.
                    if (ammoControlOffset <= 0)
                        ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoCrateReturnPosition + ammoControlOffset, ammoTransform.localPosition.z);


                    if (ammoControlOffset < -.25f) {
                        if (ammoAttached == true) {
                            ammoAttached = false;
                            ammo = 0;
                            audio.PlayOneShot(reload1);
                        }
                    }
                }

                else {
                    if (ammoOnscreen == true)
                        ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoCrateReturnPosition + ammoControlOffset, ammoTransform.localPosition.z);

                    // A fresh magazine follows both drag axes from its waiting position and tilts
                    // by (y + 0.7) * 10 degrees as it rises.
                    if (newAmmoOnScreen == true) {
                        ammoTransform.localPosition = new Vector3(newAmmoReturnPosition.x + ammoControlOffsetX, newAmmoReturnPosition.y + ammoControlOffset, newAmmoReturnPosition.z);
                        ammoTransform.localEulerAngles = new Vector3(ammoTransform.localEulerAngles.x, ammoTransform.localEulerAngles.y, (ammoTransform.localPosition.y + .7f) * 10);

                        Vector3 ammoPosition = ammoTransform.localPosition;

                        
                        
                        // Insertion happens when the magazine enters the window x in (-1.46,
                        // -0.55) and y in (-1.07, -0.71). Starting from (-2.7, -1.23), a drag of
                        // 0.15 toward negative x and about 0.03 up gives (-1.2, -0.93), which
                        // inserts it and refills to 30.
                        if (ammoPosition.x > -1.46f && ammoPosition.x < -.55f) {
                            if (ammoPosition.y < -.71f && ammoPosition.y > -1.07f) {
                                if (ammoAttached == false) {
                                    audio.PlayOneShot(reload2);
                                    gunBody.animation.Play("InsertClip");
                                    ammo = 30;
                                    UpdateClip();
                                    ammoAttached = true;
                                    ammoOnscreen = true;
                                    newAmmoOnScreen = false;
                                    ammoNeedsGuiding = false;
                                    newAmmoTouchedOnce = false;
                                    ammoAttached = true;
                                    yield return new WaitForSeconds(.5f);
                                }

                            }
                        }
                    }
                }

                gunBody.animation.wrapMode = WrapMode.Once;
            }
        }
    }

    public void TutorialStep (int newStep)
    {
        // Sets the step and its prompt text. Step 1 places the slide marker and arrow for the
        // current side and stock state, mirrors the arrow on the far side and starts the arrow
        // animation. Step 2 fades them out. Step 3 places and fades in the trigger marker. Steps 4
        // and 5 change only the text. Markers fade in only while the tutorial is on.
        tutorialStep = newStep;

        

        switch (tutorialStep) {
            case 1:
                tutorialText.guiTexture.texture = tutorialStep1;

                if (viewNormal == true) {
                    if (stockFolded == true) {
                    TutorialSlide.transform.position = new Vector3 (.358f, .609f, 1);
                        TutorialArrow.transform.position = new Vector3 (.296f, .591f, 1);



                        Vector3 temp;

                        float toBeAssign = 0;

                        temp = TutorialArrow.transform.localScale;
                        temp.x = toBeAssign;
                        TutorialArrow.transform.localScale = temp;


                        arrowDestination = .072f;
                    }

                    else {
                    TutorialSlide.transform.position = new Vector3 (.459f, .609f, 1);
                        TutorialArrow.transform.position = new Vector3 (.405f, .591f, 1);



                        Vector3 temp;

                        float toBeAssign = 0;

                        temp = TutorialArrow.transform.localScale;
                        temp.x = toBeAssign;
                        TutorialArrow.transform.localScale = temp;


                        arrowDestination = .179f;
                    }
                }

                else {
                    if (stockFolded == true) {
                    TutorialSlide.transform.position = new Vector3 (.544f, .609f, 1);
                        TutorialArrow.transform.position = new Vector3 (.629f, .591f, 1);



                        Vector3 temp;

                        float toBeAssign = -.2f;

                        temp = TutorialArrow.transform.localScale;
                        temp.x = toBeAssign;
                        TutorialArrow.transform.localScale = temp;


                        arrowDestination = .846f;
                    }

                    else {
                    TutorialSlide.transform.position = new Vector3 (.459f, .609f, 1);
                        TutorialArrow.transform.position = new Vector3 (.527f, .591f, 1);



                        Vector3 temp;

                        float toBeAssign = -.2f;

                        temp = TutorialArrow.transform.localScale;
                        temp.x = toBeAssign;
                        TutorialArrow.transform.localScale = temp;


                        arrowDestination = .735f;
                    }
                }

                if (isTutorialOn == true) {
                    if (TutorialSlide.guiTexture.enabled == false)
                        StartCoroutine (FadeIn (TutorialSlide));

                    if (TutorialArrow.guiTexture.enabled == false)
                        StartCoroutine (FadeIn (TutorialArrow));

                    if (arrowAnimating == false)
                        StartCoroutine (AnimateArrow ());
                }


                break;

            case 2:
                tutorialText.guiTexture.texture = tutorialStep2;
                if (isTutorialOn == true) {
                    if (TutorialArrow.guiTexture.enabled == true)
                        StartCoroutine (FadeOut (TutorialArrow));

                    if (TutorialSlide.guiTexture.enabled == true)
                        StartCoroutine (FadeOut (TutorialSlide));
                }
                break;

            case 3:
                tutorialText.guiTexture.texture = tutorialStep3;
                if (viewNormal == true) {
                    if (stockFolded == true) {
                    TutorialTrigger.transform.position = new Vector3 (.205f, .414f, 1);
                    }

                    else {
                    TutorialTrigger.transform.position = new Vector3 (.297f, .414f, 1);
                    }
                }

                else {
                    if (stockFolded == true) {
                    TutorialTrigger.transform.position = new Vector3 (.642f, .414f, 1);
                    }

                    else {
                    TutorialTrigger.transform.position = new Vector3 (.535f, .414f, 1);
                    }
                }

                if (isTutorialOn == true) {
                    if (TutorialTrigger.guiTexture.enabled == false)
                        StartCoroutine (FadeIn (TutorialTrigger));
                }
                break;

            case 4:
                tutorialText.guiTexture.texture = tutorialStep4;
                break;

            case 5:
                tutorialText.guiTexture.texture = tutorialStep5;
                break;
        }
    }

    public IEnumerator FadeIn (GUITexture fadeIn) {
        Color tempColor;
        float toBeAssign = 0;

        // Starts at alpha 0 and raises it by 0.025 each frame, about 20 frames, ending at 0.5.
        // Enabling the texture after zeroing alpha keeps it from flashing at full strength.
        tempColor = fadeIn.color;
        tempColor.a = toBeAssign;
        fadeIn.color = tempColor;

        fadeIn.guiTexture.enabled = true;
        for (float i = 0; i < .5f; i += .025f) {
            float toBeAssignInside = i;
            Color tempColorInside = fadeIn.color;

            tempColorInside.a = toBeAssignInside;
            fadeIn.color = tempColorInside;
            yield return null;
        }

        float toBeAssignOutside = .5f;
        Color tempColorOutside = fadeIn.color;

        tempColorOutside.a = toBeAssignOutside;
        fadeIn.color = tempColorOutside;
    }

    public IEnumerator FadeOut (GUITexture fadeOut) {

        // Lowers alpha from 0.5 in steps of 0.025 each frame, then disables the texture and sets
        // alpha back to 0.5, so a later plain enable shows it at the usual strength.
        for (float i = .5f; i > 0; i -= .025f) {
            float toBeAssignInside = i;
            Color tempColorInside = fadeOut.color;

            tempColorInside.a = toBeAssignInside;
            fadeOut.color = tempColorInside;
            yield return null;
        }

        fadeOut.guiTexture.enabled = false;

        float toBeAssignOutside = .5f;
        Color tempColorOutside = fadeOut.color;

        tempColorOutside.a = toBeAssignOutside;
        fadeOut.color = tempColorOutside;
    }

    public void Main ()
    {
        // Fetches the camera control and muzzle animation components this class drives, and hides
        // the muzzle flash until Flash shows it.
        cameraControlScript = mainCamera.GetComponent (typeof(GalilCameraControl)) as GalilCameraControl;
        newMuzzleAnimationScript = newMuzzleFlash.GetComponent (typeof(AnimatedTextureUV)) as AnimatedTextureUV;
        newMuzzleFlash.active = false;

    }
}
