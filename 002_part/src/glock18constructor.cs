/*
 * Drives an interactive handgun model: screen touches become GUI button hits and physics raycasts
 * that drag the slide and trigger, fire single or automatic shots, reload, switch to the other
 * side, zoom, toggle accessories and run a step-by-step tutorial. State lives in many public flags
 * (chambered, ammo, needsBump, topLock, isBusy, isFiring, zoomedIn, zoomedOut, viewNormal) that
 * Update, the Check methods and the coroutines started with StartCoroutine all read and write, so
 * the timing of those coroutines matters. Each frame Update eases the camera toward a target built
 * from originalCameraPosition and the view offsets, and FixedUpdate treats a device shake as a
 * shot or a magazine bump. cameraControlScript and newMuzzleAnimationScript must be set, as Main
 * does, before Update or Flash runs.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class glock18constructor : MonoBehaviour
{
    /// <summary>
    /// Screen position of the latest press; every Check method hit-tests GUI textures against this
    /// value rather than the live mouse position.
    /// </summary>
    private Vector3 fingerPos;
    /// <summary>
    /// Stays false until the first mouse or touch release, so the first tap in the scene is
    /// consumed only to arm input; every input branch in Update is gated on it.
    /// </summary>
    public bool firstTouch;
    public GameObject gunBody;
    public GameObject gunFront;
    public GameObject gunBack;
    public GameObject slideOtherSide;
    public GameObject slide;
    public GameObject trigger;
    public GameObject silencer;
    public GameObject innerBarrel;
    public GameObject innerChamber;
    public GameObject magazineBullet;
    public GameObject magazineBack;
    public GameObject laser;
    public GameObject laserOtherSide;
    public GameObject fireSwitch;
    public GameObject fireSwitchSemi;
    public GameObject slideRelease;
    public GameObject fireModeCollider;
    public GameObject laserBeam;
    public GameObject laserBeamOtherSide;
    public GameObject laserTriggerCollider;
    public GameObject barrel;
    public GameObject torchGlow;
    public GameObject torchGlowOtherSide;
    public GameObject torchTriggerCollider;
    public GameObject TouchPad;
    public GameObject newMuzzleFlash;
    public GameObject clipFull;
    public bool hasBaseWeaponPack;
    public bool backToSettings;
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
    public GUITexture GUIControlSettingsTab;
    public GUITexture GUIControlAccessoriesTab;
    public GUITexture settingsMenuGUI;
    public GUITexture accessoriesMenuGUI;
    public GUITexture GUIPanelBottom;
    public GUITexture GUIOtherSide;
    public GUITexture slowMoGUI;
    public Texture2D slowMo2DTexture;
    public Texture2D fastMo2DTexture;
    public GUITexture unlimitedAmmoGUI;
    public Texture2D unlimitedAmmoTexture;
    public Texture2D limitedAmmoTexture;
    public GUITexture thumbstickControlGUI;
    public Texture2D regularControlTexture;
    public Texture2D invertedControlTexture;
    public GUITexture laserGUI;
    public Texture2D laserAttachedTexture;
    public Texture2D laserDetachedTexture;
    public GUITexture tutorialText;
    public Texture2D tutorialStep1;
    public Texture2D tutorialStep2;
    public Texture2D tutorialStep3;
    public Texture2D tutorialStep4;
    public Texture2D tutorialStep5;
    public GUITexture TutorialArrow;
    public GUITexture TutorialTrigger;
    /// <summary>
    /// Current tutorial stage, 1 to 5, as set by TutorialStep; AnimateArrow keeps running only
    /// while this is 1.
    /// </summary>
    public int tutorialStep;
    public bool isTutorialOn;
    public bool arrowAnimating;
    /// <summary>
    /// Screen-space x the tutorial arrow eases toward: 0.2 in the normal view, 0.8 on the other
    /// side.
    /// </summary>
    public float arrowDestination;
    /// <summary>
    /// Set by the first shot after tutorial step 3 begins so TriggerFade starts only once per step;
    /// TutorialStep(3) clears it again.
    /// </summary>
    public bool firstBulletFired;
    public Texture2D unfilteredTexture;
    public Texture2D filtered512;
    public GUITexture silencerAttachedGUI;
    public Texture2D silencerAttachedTexture;
    public Texture2D silencerDetachedTexture;
    public Texture2D accessoriesNone;
    public Transform cameraTransform;
    public GUITexture clipIndicator;
    public Texture2D ammoBumpReverse;
    public Texture2D ammoBump;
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
    /// Press and release coordinates are recorded but the shown code only reads fingerPos and
    /// Input.mousePosition.
    /// </summary>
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
    public AudioClip laserBeamOnSound;
    public AudioClip laserBeamOffSound;
    public AudioClip torchSound;
    public bool isSettingsMenu;
    public bool isAccessoriesMenu;
    public bool isSwiping;
    public bool isFiring;
    public bool isBusy;
    public bool userSliding;
    public bool triggerSliding;
    public bool triggerHeldDown;
    public bool autoFireHold;
    public bool chambered;
    /// <summary>
    /// Rounds left in the magazine, not counting a chambered one; a full load is 19 and, with the
    /// chambered round, gives 20 shots before FireGun reaches the locked-back state.
    /// </summary>
    public int ammo;
    public bool unlimitedAmmo;
    public bool regularThumbstick;
    public bool triggerPulledBack;
    public bool silenced;
    public bool textureFiltered;
    /// <summary>
    /// zoomDirection and zoomPivot are not read or written anywhere in this class.
    /// </summary>
    public int zoomDirection;
    public int zoomPivot;
    /// <summary>
    /// While true, Update skips SlideTouch, so a slide or trigger drag cannot start during the 0.7
    /// s window triggerHold keeps it set after an automatic shot.
    /// </summary>
    public bool slideHold;
    public bool movingToOtherSide;
    public bool viewNormal;
    /// <summary>
    /// Extra z added to the camera target; 0 in the normal view, 3.5 on the other side, and 1.72
    /// during the first 0.25 s of a side change so the camera first pulls back.
    /// </summary>
    public float viewDifferentOffset;
    /// <summary>
    /// Extra y added to the camera target in the normal and zoomed-out cases; only nonzero (0.175)
    /// during the first phase of ToggleOtherSide.
    /// </summary>
    public float viewHeightJumpOffset;
    public bool zooming;
    public bool zoomedIn;
    public bool zoomedOut;
    public bool isSlowMo;
    /// <summary>
    /// Incremented on every release. Each press copies it into currentTapReference unless the press
    /// falls inside the AutoFireHold window, and ConstantFireTimer only continues automatic fire
    /// while the two still match.
    /// </summary>
    public int triggerTapReference;
    public int currentTapReference;
    /// <summary>
    /// Next pooled shell to use, always cycling 1..18; ejectBulletReference does the same over
    /// 1..6.
    /// </summary>
    public int ejectShellReference;
    public int ejectBulletReference;
    /// <summary>
    /// False until a slide drag has captured its starting hit x in slideOffset; reset on release so
    /// the next drag re-anchors. triggerOffsetCalc does the same for the trigger.
    /// </summary>
    public bool slideOffsetCalc;
    public bool triggerOffsetCalc;
    /// <summary>
    /// Set once per slide pull when slideCalc passes -0.149, so the pull-back sound, barrel tilt
    /// and live-round ejection happen once and the release knows a round can be chambered.
    /// </summary>
    public bool hammerSoundHasTriggered;
    /// <summary>
    /// World x where the current slide drag began; slideCalc measures the finger's travel from
    /// here.
    /// </summary>
    public float slideOffset;
    public float slideCalc;
    /// <summary>
    /// World x of the slide at rest, read from the scene in Start through cacheReturnPosition; the
    /// slide is snapped back here on release.
    /// </summary>
    public float slideReturnPosition;
    public float triggerOffset;
    public float triggerCalc;
    public float triggerReturnPosition;
    /// <summary>
    /// True after Reload empties the magazine and until Bump refills it; while set, the reload
    /// button and a shake perform Bump instead of reloading or firing.
    /// </summary>
    public bool needsBump;
    /// <summary>
    /// True once the last round is fired and the slide locks back (FireLock animation); cleared
    /// when a slide release plays SlideRelease.
    /// </summary>
    public bool topLock;
    public bool fullAuto;
    public bool laserAttached;
    public bool laserOn;
    public bool barrelUp;
    public bool torchOn;
    /// <summary>
    /// 1 at normal speed and 0.25 in slow motion; waits are multiplied by it and camera easing
    /// divides by it so on-screen speed in real time stays about the same while Time.timeScale is
    /// 0.25.
    /// </summary>
    public float slowMoFactor;
    public float inputAcceleration;
    /// <summary>
    /// Low-pass filtered accelerometer axes used by FixedUpdate to strip gravity and slow tilt from
    /// the raw reading.
    /// </summary>
    public float myAccelerometer1;
    public float myAccelerometer2;
    public float myAccelerometer3;
    public float lastTime;
    /// <summary>
    /// 0.128 while topLock is set, subtracted in SlideTouch so a locked-back slide starts its drag
    /// already near the rear stop.
    /// </summary>
    public float topLockOffset;
    /// <summary>
    /// Scaled seconds per frame of the shell and bullet spin animations; 0.016 at start, 0.008 in
    /// slow motion and 0.02 after leaving slow motion.
    /// </summary>
    public float animationFrameTime;
    public Vector3 originalCameraPosition;
    public Glock18CameraControl cameraControlScript;
    public AnimatedTextureUV newMuzzleAnimationScript;
    public float speed;
    public Vector3 swipeVector;
    /// <summary>
    /// speed, swipeVector and deceleration are given defaults but no shown method reads them.
    /// </summary>
    public float deceleration;
    public GameObject ejectShell1;
    public GameObject ejectShell2;
    public GameObject ejectShell3;
    public GameObject ejectShell4;
    public GameObject ejectShell5;
    public GameObject ejectShell6;
    public GameObject ejectShell7;
    public GameObject ejectShell8;
    public GameObject ejectShell9;
    public GameObject ejectShell10;
    public GameObject ejectShell11;
    public GameObject ejectShell12;
    public GameObject ejectShell13;
    public GameObject ejectShell14;
    public GameObject ejectShell15;
    public GameObject ejectShell16;
    public GameObject ejectShell17;
    public GameObject ejectShell18;
    public GameObject ejectBullet1;
    public GameObject ejectBullet2;
    public GameObject ejectBullet3;
    public GameObject ejectBullet4;
    public GameObject ejectBullet5;
    public GameObject ejectBullet6;
    public bool touchPadInUse;
    public bool touchPadHidden;
    /// <summary>
    /// Round-robin pools of audio sources so overlapping silenced shots and shell landings each get
    /// their own source instead of cutting the previous one off.
    /// </summary>
    public AudioSource[] soundMaker;
    public AudioSource[] shellSoundMaker;
    /// <summary>
    /// Index of the next source in soundMaker and shellSoundMaker; each wraps to 0 after the last
    /// element.
    /// </summary>
    private int soundEmitter;
    private int shellSoundEmitter;

    public glock18constructor()
    {
        // Default values before Start runs: a full 19-round magazine, full-auto mode, the normal
        // view, and both eject pools starting at their first object.
        this.tutorialStep = 1;
        this.viewNormal = true;
        this.fullAuto = true;
        this.ammo = 19;
        this.ejectShellReference = 1;
        this.ejectBulletReference = 1;
        this.animationFrameTime = 0.016f;
        this.speed = 5f;
        this.swipeVector = Vector3.zero;
        this.deceleration = 0.8f;
        this.touchPadHidden = true;
    }

    public virtual void OnApplicationPause(bool paused)
    {
        // On pause the FlurryAndroid session calls receive a 120000 ms continue window and an
        // end-session call; on resume a session is started again.
        if(paused == true)
        {
            FlurryAndroid.setContinueSessionMillis(120000L);
            FlurryAndroid.onEndSession();
        }
        else
        {
            FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
        }
    }

    public virtual void Start()
    {
        // Start resets the ammo, slide and trigger flags, restores normal speed and reads the
        // saved thumbstick direction before any input is handled.
        FlurryAndroid.onPageView();
        FlurryAndroid.logEvent("Launched Gun - Glock18", false);
        this.originalCameraPosition = this.mainCamera.transform.position;
        this.slowMoGUI.texture = this.fastMo2DTexture;
        this.ammo = 19;
        this.unlimitedAmmo = false;
        this.userSliding = false;
        this.triggerSliding = false;
        this.triggerPulledBack = false;
        // ClampForever holds each gun animation on its last frame, so the slide stays where Fire
        // or FireLock left it until another clip plays.
        this.gunBody.animation.wrapMode = WrapMode.ClampForever;
        // Must run before any drag so slideReturnPosition holds the slide's rest position in the
        // loaded scene.
        this.cacheReturnPosition();
        this.cameraTransform = this.mainCamera.transform;
        this.isSettingsMenu = false;
        this.settingsMenuGUI.enabled = false;
        this.slowMoGUI.enabled = false;
        this.unlimitedAmmoGUI.enabled = false;
        this.thumbstickControlGUI.enabled = false;
        // The preference is -1 for inverted and 1 for regular; any other value, including the 0
        // returned when the key was never saved, selects regular.
        var thumbstickPref = PlayerPrefs.GetFloat("thumbstickDirection");
        if(thumbstickPref == -1f)
        {
            this.cameraControlScript.thumbstickDirection = -1f;
            this.thumbstickControlGUI.texture = this.invertedControlTexture;
            this.regularThumbstick = false;
        }
        else
        {
            this.cameraControlScript.thumbstickDirection = 1f;
            this.thumbstickControlGUI.texture = this.regularControlTexture;
            this.regularThumbstick = true;
        }
        this.animationFrameTime = 0.016f;
        // Parenting the muzzle flash, laser beam and torch glow to gunFront keeps them following
        // the front body when it moves with animations.
        this.newMuzzleFlash.transform.parent = this.gunFront.transform;
        this.laserBeam.transform.parent = this.gunFront.transform;
        this.torchGlow.transform.parent = this.gunFront.transform;
        // Time.timeScale is global and survives scene loads, so it is reset here in case a
        // previous scene left slow motion on.
        Time.timeScale = 1f;
        this.slowMoFactor = 1f;
    }

    public virtual void cacheReturnPosition()
    {
        this.slideReturnPosition = this.slide.transform.position.x;
        this.triggerReturnPosition = -0.06726235f;
    }

    /// <summary>
    /// Shake detection: each axis is low-pass filtered with weight 0.1, the difference from the
    /// filter is the sudden part, and a magnitude of 2.2 g or more counts as a shake. Example:
    /// steady at (0, 0, -1) then y jumps to 3, so the y filter becomes 0.3 and the difference 2.7,
    /// which passes.
    /// </summary>
    public virtual void FixedUpdate()
    {
        this.myAccelerometer1 = (Input.acceleration.x * 0.1f) + (this.myAccelerometer1 * 0.9f);
        this.myAccelerometer2 = (Input.acceleration.y * 0.1f) + (this.myAccelerometer2 * 0.9f);
        this.myAccelerometer3 = (Input.acceleration.z * 0.1f) + (this.myAccelerometer3 * 0.9f);
        var deltaX = Input.acceleration.x - this.myAccelerometer1;
        var deltaY = Input.acceleration.y - this.myAccelerometer2;
        var deltaZ = Input.acceleration.z - this.myAccelerometer3;
        var shakeMagnitude = Mathf.Sqrt((deltaX * deltaX) + (deltaY * deltaY) + (deltaZ * deltaZ));
        if(shakeMagnitude >= 2.2f)
        {
            // At most one shake action per 0.5 s of scaled time, since lastTime is updated after
            // either action.
            if(Time.time > (this.lastTime + 0.5f))
            {
                // A shake fires only when no bump is pending and nothing is busy or firing; when a
                // bump is pending it performs Bump instead, and FireFromButton never sets
                // needsBump so both branches cannot run together.
                if(this.needsBump == false)
                    if(this.isFiring == false)
                        if(this.isBusy == false)
                            this.FireFromButton();
                if(this.needsBump == true)
                {
                    this.needsBump = false;
                    this.Bump();
                }
                this.lastTime = Time.time;
            }
        }
    }

    /// <summary>
    /// Runs once per frame: mirrors the touch pad state, eases the camera, handles the back and
    /// menu keys, processes slide thresholds, then dispatches press, release and hold events.
    /// </summary>
    public virtual void Update()
    {
        // Copied every frame so the hold branch below can skip SlideTouch while the thumbstick
        // touch pad is being used.
        this.touchPadInUse = this.cameraControlScript.moveTouchPad.touchPadInUse;
        this.touchPadHidden = this.cameraControlScript.moveTouchPad.touchPadHidden;
        // Four camera cases: normal view eases all axes toward original plus (0, height jump,
        // offset); silenced, and zoomed in, ease only z; zoomed out adds 0.23 on x.
        if(this.zoomedIn == false)
        {
            if(this.zoomedOut == false)
            {
                if(this.silenced == false)
                {
                    if(this.mainCamera.transform.position != (this.originalCameraPosition + new Vector3(0f, 0f, this.viewDifferentOffset)))
                        this.cameraTransform.position = Vector3.Lerp(this.cameraTransform.position, this.originalCameraPosition + new Vector3(0f, this.viewHeightJumpOffset, this.viewDifferentOffset), (Time.deltaTime * 25f) / this.slowMoFactor);
                }
                else
                {
                    if(this.mainCamera.transform.position.z != (this.originalCameraPosition.z + this.viewDifferentOffset))
                    {
                        var zPos = Mathf.Lerp(this.cameraTransform.position.z, this.originalCameraPosition.z + this.viewDifferentOffset, (Time.deltaTime * 25f) / this.slowMoFactor);
                        var cameraPosition = this.cameraTransform.position;
                        cameraPosition.z = zPos;
                        this.cameraTransform.position = cameraPosition;
                    }
                }
            }
            else
            {
                if(this.mainCamera.transform.position != (this.originalCameraPosition + new Vector3(0.23f, 0f, this.viewDifferentOffset)))
                    this.cameraTransform.position = Vector3.Lerp(this.cameraTransform.position, this.originalCameraPosition + new Vector3(0.23f, this.viewHeightJumpOffset, this.viewDifferentOffset), (Time.deltaTime * 25f) / this.slowMoFactor);
            }
        }
        else
        {
            if(this.mainCamera.transform.position.z != (this.originalCameraPosition.z + this.viewDifferentOffset))
            {
                var zPos2 = Mathf.Lerp(this.cameraTransform.position.z, this.originalCameraPosition.z + this.viewDifferentOffset, (Time.deltaTime * 25f) / this.slowMoFactor);
                var cameraPosition2 = this.cameraTransform.position;
                cameraPosition2.z = zPos2;
                this.cameraTransform.position = cameraPosition2;
            }
        }
        if(Input.GetKeyUp(KeyCode.Escape))
            if(this.firstTouch == true)
            {
                Time.timeScale = 1f;
                // The next scene name is stored under LoadLevel and then the Loading scene is
                // opened; timeScale is reset first so slow motion does not carry over.
                PlayerPrefs.SetString("LoadLevel", "GunSelection3");
                this.audio.PlayOneShot(this.menuSound1);
                Application.LoadLevel("Loading");
            }
        if(Input.GetKeyUp(KeyCode.Menu))
            if(this.firstTouch == true)
            {
                this.audio.PlayOneShot(this.menuSound1);
                this.StartCoroutine(this.ToggleSettings());
            }
        // While the slide is being dragged, crossing -0.149 marks the pull as complete and
        // crossing back above -0.148 lowers the barrel; the 0.001 gap keeps the barrel from
        // flickering at the boundary.
        if(this.userSliding == true)
        {
            if(this.slideCalc < -0.149f)
                if(this.hammerSoundHasTriggered == false)
                {
                    var slidePosition = this.slide.transform.position;
                    // The slide is snapped to its rear stop at -0.15, because SlideTouch only
                    // moves it while slideCalc stays above -0.15.
                    slidePosition.x = -0.15f;
                    this.slide.transform.position = slidePosition;
                    this.audio.PlayOneShot(this.pullBack);
                    this.hammerSoundHasTriggered = true;
                    if(this.barrelUp == false)
                    {
                        this.barrelUp = true;
                        var barrelAngles = this.barrel.transform.localEulerAngles;
                        barrelAngles.z = -1f;
                        this.barrel.transform.localEulerAngles = barrelAngles;
                    }
                    // With rounds left the tutorial moves to step 2, otherwise to step 4.
                    if(this.ammo > 0)
                        this.TutorialStep(2);
                    else
                        this.TutorialStep(4);
                    // Pulling the slide on a chambered gun throws out the unfired round, unless a
                    // shot is in progress.
                    if(this.chambered == true)
                        if(this.isFiring == false)
                            this.StartCoroutine(this.EjectBullet());
                }
            if(this.slideCalc > -0.148f)
                if(this.barrelUp == true)
                {
                    this.barrelUp = false;
                    var barrelAngles2 = this.barrel.transform.localEulerAngles;
                    barrelAngles2.z = 0f;
                    this.barrel.transform.localEulerAngles = barrelAngles2;
                }
        }
        if(Input.GetMouseButtonDown(0))
        {
            if(this.firstTouch == true)
            {
                this.downX = (int)(Input.mousePosition.x);
                this.downY = (int)(Input.mousePosition.y);
                this.fingerPos = Input.mousePosition;
                // Taps are routed by menu state: the main view checks its buttons and then
                // raycasts scene colliders; the settings panel and the accessories panel each have
                // their own set of buttons.
                if(this.isSettingsMenu == false)
                {
                    // Order matters: each Check method hit-tests the same fingerPos, and earlier
                    // ones can change state (for example the tutorial or zoom) before later ones
                    // read it.
                    this.CheckTutorial();
                    this.CheckOtherSide();
                    this.CheckZoom();
                    this.CheckSettings();
                    this.CheckFireButton();
                    this.CheckReloadButton();
                    this.CheckColliders();
                }
                else
                {
                    if(this.isAccessoriesMenu == true)
                    {
                        this.CheckLaser();
                        this.CheckSettings();
                        this.CheckCloseSettings();
                        this.CheckBackToGunSelection();
                    }
                    else
                    {
                        this.CheckSlowMo();
                        this.CheckLimitedAmmo();
                        this.CheckThumbstick();
                        this.CheckCloseSettings();
                        this.CheckSettings();
                        this.CheckAccessories();
                        this.CheckBackToGunSelection();
                    }
                }
            }
        }
        if(Input.GetMouseButtonUp(0))
        {
            if(this.firstTouch == true)
            {
                this.upX = (int)(Input.mousePosition.x);
                this.upY = (int)(Input.mousePosition.y);
                // Every release clears the held trigger, bumps triggerTapReference so pending
                // automatic fire stops, and opens a 0.11 s AutoFireHold window.
                this.GUIFireButton.texture = this.fireButtonInactiveGUI;
                this.triggerTapReference++;
                this.triggerHeldDown = false;
                this.StartCoroutine(this.AutoFireHold());
                this.cameraControlScript.SetNavigate(true);
                if(this.isSettingsMenu == false)
                {
                    if(this.userSliding == true)
                    {
                        // Release volume scales with how far the slide was pulled, clamped to
                        // 0.08. Example: slideCalc -0.04 gives 0.5; anything at or past -0.08
                        // gives full volume 1.
                        var slideDif = -this.slideCalc;
                        slideDif = Mathf.Clamp(slideDif, 0f, 0.08f);
                        slideDif /= 0.08f;
                        this.userSliding = false;
                        this.audio.PlayOneShot(this.letGo, slideDif);
                        // Letting go of a locked-back slide plays SlideRelease and removes the
                        // lock offset so later drags start from the normal rest position.
                        if(this.topLock == true)
                        {
                            this.gunBody.animation.Play("SlideRelease");
                            this.topLock = false;
                            this.topLockOffset = 0f;
                        }
                        // Only a pull that reached the hammer point chambers a round: a round is
                        // taken from the magazine if one is left, otherwise the chamber is left
                        // empty.
                        if(this.hammerSoundHasTriggered == true)
                        {
                            if(this.ammo == 0)
                                this.chambered = false;
                            if(this.ammo > 0)
                            {
                                this.chambered = true;
                                this.ammo--;
                                this.UpdateClip();
                                this.TutorialStep(3);
                            }
                        }
                        this.hammerSoundHasTriggered = false;
                        this.slideOffsetCalc = false;
                        var slideReturn = this.slide.transform.position;
                        slideReturn.x = this.slideReturnPosition;
                        this.slide.transform.position = slideReturn;
                        // The fire-mode collider is turned off while the slide is dragged, and is
                        // restored here only when the view is on the other side, where that switch
                        // is used.
                        if(this.viewNormal == false)
                            this.fireModeCollider.active = true;
                    }
                    // Trigger drag state is reset on every release outside the settings menu,
                    // returning the trigger to its fixed rest x.
                    this.triggerOffsetCalc = false;
                    this.triggerPulledBack = false;
                    this.gunBody.animation.wrapMode = WrapMode.ClampForever;
                    var triggerReturn = this.trigger.transform.position;
                    triggerReturn.x = this.triggerReturnPosition;
                    this.trigger.transform.position = triggerReturn;
                }
            }
            else
                this.firstTouch = true;
        }
        if(Input.GetMouseButton(0))
        {
            if(this.firstTouch == true)
            {
                this.mouseX = (int)(Input.mousePosition.x);
                this.mouseY = (int)(Input.mousePosition.y);
                // Dragging works only outside the settings menu, outside the slideHold window and
                // while the touch pad is not in use.
                if(this.isSettingsMenu == false)
                    if(this.slideHold == false)
                        if(this.touchPadInUse == false)
                            this.SlideTouch();
            }
        }
    }

    /// <summary>
    /// Goes back to gun selection through the Loading scene, with normal time restored.
    /// </summary>
    public virtual void CheckBackToGunSelection()
    {
        if(this.GUIControlSelectGun.guiTexture.HitTest(this.fingerPos))
        {
            Time.timeScale = 1f;
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            this.audio.PlayOneShot(this.menuSound1);
            Application.LoadLevel("Loading");
        }
    }

    /// <summary>
    /// A zoom tap is ignored while a zoom animation is running; SetNavigate(false) keeps the same
    /// tap from also steering the camera.
    /// </summary>
    public virtual void CheckZoom()
    {
        if(this.GUIZoomButton.guiTexture.HitTest(this.fingerPos))
            if(this.zooming == false)
            {
                this.StartCoroutine(this.Zoom());
                this.cameraControlScript.SetNavigate(false);
            }
    }

    /// <summary>
    /// Cycles between three zoom states depending on the current one and on silenced. Each step
    /// lowers or raises the field of view by 1 and waits 0.016 * slowMoFactor scaled seconds, which
    /// is 0.016 real seconds at either speed, and a final assignment sets the exact end value.
    /// </summary>
    public virtual System.Collections.IEnumerator Zoom()
    {
        // Zoomed out to normal: field of view 27.75, 26.75 down to 19.75, which is 9 steps, then
        // 18.25, with the unfiltered texture restored.
        if(this.zoomedOut == true)
        {
            this.GUIZoomButton.texture = this.zoomButtonInactiveGUI;
            this.zooming = true;
            this.zoomedOut = false;
            this.cameraControlScript.zoomedOut = false;
            if(this.silenced == true)
                this.cameraControlScript.moveTouchPad.StartCoroutine(this.cameraControlScript.moveTouchPad.FlashGUI());
            this.SetFilteredTexture(this.unfilteredTexture);
            var fov = 27.75f;
            while(fov > 19f)
            {
                this.mainCamera.fieldOfView = fov;
                this.cameraTransform.position = Vector3.Lerp(this.cameraTransform.position, this.originalCameraPosition + new Vector3(0f, 0f, this.viewDifferentOffset), (Time.deltaTime * 25f) / this.slowMoFactor);
                yield return new WaitForSeconds(0.016f * this.slowMoFactor);
                fov -= 1f;
            }
            this.mainCamera.fieldOfView = 18.25f;
            this.zooming = false;
        }
        else
        {
            if(this.zoomedIn == true)
            {
                // Zoomed in and silenced goes straight to the zoomed-out view: field of view 9 to
                // 26 in 18 steps, then 27.75, with the filtered texture.
                if(this.silenced == true)
                {
                    this.GUIZoomButton.texture = this.zoomButtonInactiveGUI;
                    this.zooming = true;
                    this.zoomedIn = false;
                    this.zoomedOut = true;
                    this.cameraControlScript.zoomedIn = false;
                    this.cameraControlScript.zoomedOut = true;
                    this.cameraControlScript.moveTouchPad.StartCoroutine(this.cameraControlScript.moveTouchPad.HideGUI());
                    this.SetFilteredTexture(this.filtered512);
                    var fovOut = 9f;
                    while(fovOut < 27f)
                    {
                        this.mainCamera.fieldOfView = fovOut;
                        this.cameraTransform.position = Vector3.Lerp(this.cameraTransform.position, this.originalCameraPosition + new Vector3(0.23f, 0f, this.viewDifferentOffset), (Time.deltaTime * 25f) / this.slowMoFactor);
                        yield return new WaitForSeconds(0.016f * this.slowMoFactor);
                        fovOut += 1f;
                    }
                    this.mainCamera.fieldOfView = 27.75f;
                    this.zooming = false;
                }
                else
                {
                    // Zoomed in without a silencer returns to normal: 9 to 17 in 9 steps, then
                    // 18.25, without moving the camera in the loop.
                    this.zooming = true;
                    this.zoomedIn = false;
                    this.cameraControlScript.zoomedIn = false;
                    this.cameraControlScript.moveTouchPad.StartCoroutine(this.cameraControlScript.moveTouchPad.HideGUI());
                    this.GUIZoomButton.texture = this.zoomButtonInactiveGUI;
                    var fovNormal = 9f;
                    while(fovNormal < 18f)
                    {
                        this.mainCamera.fieldOfView = fovNormal;
                        yield return new WaitForSeconds(0.016f * this.slowMoFactor);
                        fovNormal += 1f;
                    }
                    this.mainCamera.fieldOfView = 18.25f;
                    this.zooming = false;
                }
            }
            else
            {
                // Normal to zoomed in: 18.2 down to 10.2 in 9 steps, then 9.175, while the camera
                // eases toward a small up-and-left offset.
                this.zooming = true;
                this.zoomedIn = true;
                this.GUIZoomButton.texture = this.zoomButtonActiveGUI;
                this.cameraControlScript.zoomedIn = true;
                this.cameraControlScript.moveTouchPad.StartCoroutine(this.cameraControlScript.moveTouchPad.FlashGUI());
                var fovIn = 18.2f;
                while(fovIn > 10f)
                {
                    this.mainCamera.fieldOfView = fovIn;
                    this.cameraTransform.position = Vector3.Lerp(this.cameraTransform.position, this.originalCameraPosition + new Vector3(-0.0537082f, 0.0449276f, this.viewDifferentOffset), (Time.deltaTime * 25f) / this.slowMoFactor);
                    yield return new WaitForSeconds(0.016f * this.slowMoFactor);
                    fovIn -= 1f;
                }
                this.mainCamera.fieldOfView = 9.175f;
                this.zooming = false;
            }
        }
    }

    /// <summary>
    /// Goes from the normal field of view 18.25 straight to the zoomed-out view: 18.25 to 26.25 in
    /// 9 steps, then 27.75, with the filtered texture and the camera shifted 0.23 on x.
    /// </summary>
    public virtual System.Collections.IEnumerator SilencerZoom()
    {
        this.zooming = true;
        this.zoomedIn = false;
        this.zoomedOut = true;
        this.GUIZoomButton.texture = this.zoomButtonInactiveGUI;
        this.cameraControlScript.zoomedIn = false;
        this.cameraControlScript.zoomedOut = true;
        this.cameraControlScript.moveTouchPad.StartCoroutine(this.cameraControlScript.moveTouchPad.HideGUI());
        this.SetFilteredTexture(this.filtered512);
        var fov = 18.25f;
        while(fov < 27f)
        {
            this.mainCamera.fieldOfView = fov;
            this.cameraTransform.position = Vector3.Lerp(this.cameraTransform.position, this.originalCameraPosition + new Vector3(0.23f, 0f, this.viewDifferentOffset), (Time.deltaTime * 25f) / this.slowMoFactor);
            yield return new WaitForSeconds(0.016f * this.slowMoFactor);
            fov += 1f;
        }
        this.mainCamera.fieldOfView = 27.75f;
        this.zooming = false;
    }

    public virtual void CheckSlowMo()
    {
        if(this.slowMoGUI.guiTexture.HitTest(this.fingerPos))
        {
            this.SlowMo();
            this.cameraControlScript.SetNavigate(false);
        }
    }

    /// <summary>
    /// Toggles between normal speed and quarter speed, keeping the muzzle animation, the touch pad,
    /// the camera control speed, the audio pitch and the frame time of the spin animations in step
    /// with Time.timeScale.
    /// </summary>
    public virtual void SlowMo()
    {
        if(this.isSlowMo)
        {
            this.audio.PlayOneShot(this.menuSound1);
            this.isSlowMo = false;
            this.newMuzzleAnimationScript.isSlowMo = false;
            this.cameraControlScript.moveTouchPad.slowMoFactor = 1f;
            this.slowMoGUI.texture = this.fastMo2DTexture;
            this.audio.pitch = 1f;
            Time.timeScale = 1f;
            this.slowMoFactor = 1f;
            this.cameraControlScript.speed = 1f;
            this.animationFrameTime = 0.02f;
        }
        else
        {
            this.audio.PlayOneShot(this.menuSound2);
            this.isSlowMo = true;
            this.newMuzzleAnimationScript.isSlowMo = true;
            this.cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
            this.slowMoGUI.texture = this.slowMo2DTexture;
            Time.timeScale = 0.25f;
            this.slowMoFactor = 0.25f;
            this.audio.pitch = 0.75f;
            this.cameraControlScript.speed = 2f;
            // At timeScale 0.25 a wait of 0.008 scaled seconds is 0.032 real seconds, so spinning
            // shells play slower on screen than at normal speed.
            this.animationFrameTime = 0.008f;
        }
    }

    public virtual void CheckLimitedAmmo()
    {
        if(this.unlimitedAmmoGUI.guiTexture.HitTest(this.fingerPos))
        {
            this.LimitAmmo();
            this.cameraControlScript.SetNavigate(false);
        }
    }

    /// <summary>
    /// Switching unlimited ammo on refills the magazine to 19 at once; switching it off leaves the
    /// current count.
    /// </summary>
    public virtual void LimitAmmo()
    {
        if(this.unlimitedAmmo)
        {
            this.audio.PlayOneShot(this.menuSound1);
            this.unlimitedAmmo = false;
            this.unlimitedAmmoGUI.texture = this.limitedAmmoTexture;
        }
        else
        {
            this.audio.PlayOneShot(this.menuSound2);
            this.unlimitedAmmo = true;
            this.unlimitedAmmoGUI.texture = this.unlimitedAmmoTexture;
            this.ammo = 19;
            this.UpdateClip();
        }
    }

    public virtual void CheckThumbstick()
    {
        if(this.thumbstickControlGUI.guiTexture.HitTest(this.fingerPos))
        {
            this.SetThumbstick();
            this.cameraControlScript.SetNavigate(false);
        }
    }

    /// <summary>
    /// Saves the choice as -1 or 1 in PlayerPrefs so Start restores it in later sessions.
    /// </summary>
    public virtual void SetThumbstick()
    {
        if(this.regularThumbstick)
        {
            this.audio.PlayOneShot(this.menuSound1);
            this.regularThumbstick = false;
            PlayerPrefs.SetFloat("thumbstickDirection", -1f);
            this.cameraControlScript.thumbstickDirection = -1f;
            this.thumbstickControlGUI.texture = this.invertedControlTexture;
        }
        else
        {
            this.audio.PlayOneShot(this.menuSound2);
            this.regularThumbstick = true;
            PlayerPrefs.SetFloat("thumbstickDirection", 1f);
            this.cameraControlScript.thumbstickDirection = 1f;
            this.thumbstickControlGUI.texture = this.regularControlTexture;
        }
    }

    public virtual void CheckAccessories()
    {
        if(this.GUIControlAccessoriesTab.guiTexture.HitTest(this.fingerPos))
            this.ChooseAccessories();
    }

    /// <summary>
    /// isSettingsMenu stays true, so Update now routes taps to the accessories branch, which checks
    /// the laser, the settings tab and closing.
    /// </summary>
    public virtual void ChooseAccessories()
    {
        this.isAccessoriesMenu = true;
        this.audio.PlayOneShot(this.menuSound2);
        this.settingsMenuGUI.enabled = false;
        this.slowMoGUI.enabled = false;
        this.unlimitedAmmoGUI.enabled = false;
        this.thumbstickControlGUI.enabled = false;
        this.accessoriesMenuGUI.enabled = true;
        this.laserGUI.enabled = true;
    }

    public virtual void CheckLaser()
    {
        if(this.laserGUI.guiTexture.HitTest(this.fingerPos))
        {
            this.ToggleLaser();
            this.cameraControlScript.SetNavigate(false);
        }
    }

    /// <summary>
    /// Detaching also turns the laser beam and torch off and hides every laser, beam and glow
    /// renderer on both sides. Attaching shows only the laser body on the visible side; the beam
    /// and torch stay off until their colliders are tapped.
    /// </summary>
    public virtual void ToggleLaser()
    {
        if(this.laserAttached == true)
        {
            this.laserAttached = false;
            this.laserTriggerCollider.active = false;
            this.torchTriggerCollider.active = false;
            this.laserOn = false;
            this.torchOn = false;
            this.audio.PlayOneShot(this.menuSound1);
            this.laserGUI.texture = this.laserDetachedTexture;
            this.laser.renderer.enabled = false;
            this.laserOtherSide.renderer.enabled = false;
            this.laserBeam.renderer.enabled = false;
            this.laserBeamOtherSide.renderer.enabled = false;
            this.torchGlow.renderer.enabled = false;
            this.torchGlowOtherSide.renderer.enabled = false;
        }
        else
        {
            this.laserAttached = true;
            this.laserTriggerCollider.active = true;
            this.torchTriggerCollider.active = true;
            this.audio.PlayOneShot(this.menuSound2);
            this.laserGUI.texture = this.laserAttachedTexture;
            if(this.viewNormal == true)
                this.laser.renderer.enabled = true;
            else
                this.laserOtherSide.renderer.enabled = true;
        }
    }

    /// <summary>
    /// Eases the camera back toward the normal target for 31 steps (step 1 to 31). The fraction
    /// here is not divided by slowMoFactor, so in slow motion each step moves the camera a quarter
    /// as far.
    /// </summary>
    public virtual System.Collections.IEnumerator ReturnCamera()
    {
        var step = 1;
        while(step < 32)
        {
            this.cameraTransform.position = Vector3.Lerp(this.cameraTransform.position, this.originalCameraPosition + new Vector3(0f, 0f, this.viewDifferentOffset), Time.deltaTime * 25f);
            yield return new WaitForSeconds(0.016f * this.slowMoFactor);
            step++;
        }
    }

    /// <summary>
    /// Ignored while a side change is still running, so taps cannot stack ToggleOtherSide calls.
    /// </summary>
    public virtual void CheckOtherSide()
    {
        if(this.otherSideGUI.guiTexture.HitTest(this.fingerPos))
            if(this.movingToOtherSide == false)
                this.StartCoroutine(this.ToggleOtherSide());
    }

    /// <summary>
    /// Two phases. The camera offset is first set to 1.72 back and 0.175 up for 0.25 * slowMoFactor
    /// scaled seconds so Update eases it away, then renderers are swapped, the camera is turned 180
    /// degrees on y and the final offset is set.
    /// </summary>
    public virtual System.Collections.IEnumerator ToggleOtherSide()
    {
        this.movingToOtherSide = true;
        if(this.viewNormal == true)
        {
            this.viewNormal = false;
            this.viewDifferentOffset = 1.72f;
            this.viewHeightJumpOffset = 0.175f;
            yield return new WaitForSeconds(0.25f * this.slowMoFactor);
            this.gunBack.renderer.enabled = true;
            this.slideOtherSide.renderer.enabled = true;
            // The magazine-pending indicator has a mirrored texture for the other side, and the
            // clip indicator is mirrored by a negative x scale.
            if(this.needsBump == true)
                this.clipIndicator.texture = this.ammoBumpReverse;
            this.gunFront.renderer.enabled = false;
            this.slide.renderer.enabled = false;
            if(this.isTutorialOn == true)
            {
                var arrowScale = this.TutorialArrow.transform.localScale;
                arrowScale.x = -0.2f;
                this.TutorialArrow.transform.localScale = arrowScale;
                this.arrowDestination = 0.8f;
                var triggerPosition = this.TutorialTrigger.transform.position;
                triggerPosition.x = 0.412f;
                this.TutorialTrigger.transform.position = triggerPosition;
            }
            // The fire-mode switch is only visible from the other side, showing the auto or semi
            // model depending on fullAuto.
            if(this.fullAuto == true)
            {
                this.fireSwitch.renderer.enabled = true;
                this.fireSwitchSemi.renderer.enabled = false;
            }
            else
            {
                this.fireSwitch.renderer.enabled = false;
                this.fireSwitchSemi.renderer.enabled = true;
            }
            if(this.laserAttached == true)
            {
                this.laser.renderer.enabled = false;
                this.laserOtherSide.renderer.enabled = true;
                if(this.laserOn == true)
                {
                    this.laserBeam.renderer.enabled = false;
                    this.laserBeamOtherSide.renderer.enabled = true;
                }
                if(this.torchOn == true)
                {
                    this.torchGlow.renderer.enabled = false;
                    this.torchGlowOtherSide.renderer.enabled = true;
                }
            }
            this.slideRelease.renderer.enabled = true;
            this.clipIndicator.transform.localScale = new Vector3(-0.1458f, 0.3541f, 1f);
            this.fireModeCollider.active = true;
            var cameraAngles = this.mainCamera.transform.localEulerAngles;
            cameraAngles.y = 180f;
            this.mainCamera.transform.localEulerAngles = cameraAngles;
            this.viewDifferentOffset = 3.5f;
            this.viewHeightJumpOffset = 0f;
            // This wait is not scaled by slowMoFactor, so in slow motion movingToOtherSide stays
            // set for 0.8 real seconds instead of 0.2.
            yield return new WaitForSeconds(0.2f);
            this.movingToOtherSide = false;
        }
        else
        {
            this.viewNormal = true;
            this.viewDifferentOffset = 1.72f;
            this.viewHeightJumpOffset = 0.175f;
            yield return new WaitForSeconds(0.25f * this.slowMoFactor);
            this.gunBack.renderer.enabled = false;
            this.slideOtherSide.renderer.enabled = false;
            this.gunFront.renderer.enabled = true;
            this.slide.renderer.enabled = true;
            if(this.isTutorialOn == true)
            {
                var arrowScale = this.TutorialArrow.transform.localScale;
                arrowScale.x = 0f;
                this.TutorialArrow.transform.localScale = arrowScale;
                this.arrowDestination = 0.2f;
                var triggerPosition = this.TutorialTrigger.transform.position;
                triggerPosition.x = 0.348f;
                this.TutorialTrigger.transform.position = triggerPosition;
            }
            if(this.laserAttached == true)
            {
                this.laser.renderer.enabled = true;
                this.laserOtherSide.renderer.enabled = false;
                if(this.laserOn == true)
                {
                    this.laserBeam.renderer.enabled = true;
                    this.laserBeamOtherSide.renderer.enabled = false;
                }
                if(this.torchOn == true)
                {
                    this.torchGlow.renderer.enabled = true;
                    this.torchGlowOtherSide.renderer.enabled = false;
                }
            }
            // The fire-mode switch, slide release and fire-mode collider belong to the other side
            // only and are turned off when coming back.
            this.fireSwitch.renderer.enabled = false;
            this.fireSwitchSemi.renderer.enabled = false;
            this.slideRelease.renderer.enabled = false;
            if(this.needsBump == true)
                this.clipIndicator.texture = this.ammoBump;
            this.clipIndicator.transform.localScale = new Vector3(0.1458f, 0.3541f, 1f);
            this.fireModeCollider.active = false;
            var cameraAngles = this.mainCamera.transform.localEulerAngles;
            cameraAngles.y = 0f;
            this.mainCamera.transform.localEulerAngles = cameraAngles;
            this.viewDifferentOffset = 0f;
            this.viewHeightJumpOffset = 0f;
            yield return new WaitForSeconds(0.2f);
            this.movingToOtherSide = false;
        }
    }

    public virtual void CheckTutorial()
    {
        if(this.GUITutorialButton.guiTexture.HitTest(this.fingerPos))
            this.ToggleTutorialObjects();
    }

    /// <summary>
    /// Turning the tutorial on leaves slow motion (SlowMo toggles, and it is on here), zooms out of
    /// the zoomed-in view, and redisplays the stored step. Turning it off hides the text, arrow and
    /// trigger highlight and recentres the arrow.
    /// </summary>
    public virtual void ToggleTutorialObjects()
    {
        if(this.isTutorialOn == false)
        {
            if(this.isSlowMo == true)
                this.SlowMo();
            this.GUITutorialButton.texture = this.tutorialButtonActiveGUI;
            this.isTutorialOn = true;
            this.tutorialText.enabled = true;
            if(this.zoomedIn == true)
                this.StartCoroutine(this.Zoom());
            this.TutorialStep(this.tutorialStep);
        }
        else
        {
            this.isTutorialOn = false;
            this.GUITutorialButton.texture = this.tutorialButtonInactiveGUI;
            this.tutorialText.enabled = false;
            this.TutorialArrow.enabled = false;
            var arrowPosition = this.TutorialArrow.transform.position;
            arrowPosition.x = 0.5f;
            this.TutorialArrow.transform.position = arrowPosition;
            this.TutorialTrigger.enabled = false;
        }
    }

    /// <summary>
    /// Runs while the tutorial is on and at step 1, easing the arrow's x toward arrowDestination by
    /// deltaTime * 4 / slowMoFactor each pass; it stops by itself once either condition changes.
    /// </summary>
    public virtual System.Collections.IEnumerator AnimateArrow()
    {
        this.TutorialArrow.enabled = true;
        Transform arrowTransform = this.TutorialArrow.transform;
        while(this.tutorialStep == 1 && this.isTutorialOn == true)
        {
            var arrowPosition = arrowTransform.position;
            arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, this.arrowDestination, (Time.deltaTime * 4f) / this.slowMoFactor);
            arrowTransform.position = arrowPosition;
            yield return new WaitForSeconds(0.016f);
        }
    }

    /// <summary>
    /// Outside the accessories panel the settings button opens settings, unless settings are
    /// already open or something is busy. Inside the accessories panel the settings tab sets
    /// backToSettings so ToggleSettings returns to the settings panel instead of closing.
    /// </summary>
    public virtual void CheckSettings()
    {
        if(this.isAccessoriesMenu == false)
        {
            if(this.GUISettingsButton.guiTexture.HitTest(this.fingerPos))
                if(this.isSettingsMenu == false)
                    if(this.isBusy == false)
                        this.StartCoroutine(this.ToggleSettings());
        }
        else
        {
            if(this.GUIControlSettingsTab.guiTexture.HitTest(this.fingerPos))
            {
                this.backToSettings = true;
                this.StartCoroutine(this.ToggleSettings());
            }
        }
    }

    /// <summary>
    /// isBusy is held for one frame, through the yield below, so firing, reloading and repeated
    /// settings taps are ignored while the panels switch.
    /// </summary>
    public virtual System.Collections.IEnumerator ToggleSettings()
    {
        this.isBusy = true;
        if(this.isSettingsMenu == true)
        {
            // Three ways out when settings are open: close from the accessories panel, go from
            // accessories back to the settings panel, or close the settings panel.
            if(this.isAccessoriesMenu == true && this.backToSettings == false)
            {
                this.audio.PlayOneShot(this.menuSound1);
                this.isSettingsMenu = false;
                this.isAccessoriesMenu = false;
                this.accessoriesMenuGUI.enabled = false;
                this.laserGUI.enabled = false;
                this.isSettingsMenu = false;
                this.GUISettingsButton.texture = this.settingsButtonInactiveGUI;
                this.settingsMenuGUI.enabled = false;
                this.slowMoGUI.enabled = false;
                this.unlimitedAmmoGUI.enabled = false;
                this.thumbstickControlGUI.enabled = false;
                this.otherSideGUI.enabled = true;
                this.topMenuGUI.enabled = false;
            }
            else if(this.isAccessoriesMenu == true && this.backToSettings == true)
            {
                this.audio.PlayOneShot(this.menuSound2);
                this.isSettingsMenu = true;
                this.isAccessoriesMenu = false;
                this.laserGUI.enabled = false;
                this.GUISettingsButton.texture = this.settingsButtonActiveGUI;
                this.settingsMenuGUI.enabled = true;
                this.accessoriesMenuGUI.enabled = false;
                this.slowMoGUI.enabled = true;
                this.unlimitedAmmoGUI.enabled = true;
                this.thumbstickControlGUI.enabled = true;
                this.otherSideGUI.enabled = false;
                this.topMenuGUI.enabled = true;
                this.backToSettings = false;
                // The tutorial is switched off whenever the settings panel opens, because its
                // overlays would sit under the menu.
                if(this.isTutorialOn == true)
                    this.ToggleTutorialObjects();
            }
            else
            {
                this.audio.PlayOneShot(this.menuSound1);
                this.isSettingsMenu = false;
                this.GUISettingsButton.texture = this.settingsButtonInactiveGUI;
                this.settingsMenuGUI.enabled = false;
                this.slowMoGUI.enabled = false;
                this.unlimitedAmmoGUI.enabled = false;
                this.thumbstickControlGUI.enabled = false;
                this.otherSideGUI.enabled = true;
                this.topMenuGUI.enabled = false;
            }
        }
        else
        {
            this.audio.PlayOneShot(this.menuSound2);
            this.isSettingsMenu = true;
            this.isAccessoriesMenu = false;
            this.laserGUI.enabled = false;
            this.GUISettingsButton.texture = this.settingsButtonActiveGUI;
            this.settingsMenuGUI.enabled = true;
            this.accessoriesMenuGUI.enabled = false;
            this.slowMoGUI.enabled = true;
            this.unlimitedAmmoGUI.enabled = true;
            this.thumbstickControlGUI.enabled = true;
            this.otherSideGUI.enabled = false;
            this.topMenuGUI.enabled = true;
            if(this.isTutorialOn == true)
                this.ToggleTutorialObjects();
        }
        yield return null;
        this.isBusy = false;
    }

    /// <summary>
    /// A tap outside the settings panel closes the menu, except when it lands on the select-gun
    /// button, which CheckBackToGunSelection handles.
    /// </summary>
    public virtual void CheckCloseSettings()
    {
        if(this.settingsMenuGUI.guiTexture.HitTest(this.fingerPos) == false)
            if(this.isSettingsMenu == true)
                if(this.GUIControlSelectGun.guiTexture.HitTest(this.fingerPos) == false)
                    this.StartCoroutine(this.ToggleSettings());
    }

    /// <summary>
    /// The tap reference is copied only outside the 0.11 s AutoFireHold window, so a quick re-tap
    /// after a release fires a single shot that does not continue automatically.
    /// </summary>
    public virtual void CheckFireButton()
    {
        if(this.GUIFireButton.guiTexture.HitTest(this.fingerPos))
        {
            if(this.autoFireHold == false)
                this.currentTapReference = this.triggerTapReference;
            this.triggerHeldDown = true;
            if(this.isBusy == false)
                if(this.isFiring == false)
                    this.FireFromButton();
        }
    }

    /// <summary>
    /// With a round chambered this fires once and, in full auto, starts triggerHold. The button
    /// shows its active texture even when nothing was chambered, and no empty click is played here.
    /// </summary>
    public virtual void FireFromButton()
    {
        if(this.isBusy == false)
        {
            if(this.chambered == true)
            {
                this.PrepFireGun();
                // With unlimited ammo and a magazine still waiting for its bump, the chamber is
                // emptied after the shot.
                if(this.unlimitedAmmo == true)
                    if(this.needsBump == true)
                        this.chambered = false;
                if(this.fullAuto == true)
                {
                    this.StartCoroutine(this.triggerHold());
                }
            }
            this.GUIFireButton.texture = this.fireButtonActiveGUI;
        }
    }

    /// <summary>
    /// Fires the chambered round and then feeds the next. FireGun checks ammo before this
    /// decrement: at ammo 1 a shot plays Fire and leaves 0; the next shot at ammo 0 plays FireLock,
    /// sets topLock and leaves the chamber empty.
    /// </summary>
    public virtual void PrepFireGun()
    {
        this.chambered = true;
        this.FireGun();
        if(this.fullAuto == true)
        {
            // In full auto the next shot is scheduled 0.05 s later, about 20 rounds per second
            // while the trigger stays held.
            this.StartCoroutine(this.ConstantFireTimer());
        }
        if(this.ammo == 0)
            this.chambered = false;
        if(this.ammo > 0)
        {
            this.ammo--;
            this.UpdateClip();
        }
    }

    /// <summary>
    /// The shot goes ahead only if no release happened since the press, because every release bumps
    /// triggerTapReference.
    /// </summary>
    public virtual System.Collections.IEnumerator ConstantFireTimer()
    {
        yield return new WaitForSeconds(0.05f);
        if(this.triggerTapReference == this.currentTapReference)
            this.CheckAutoFire();
    }

    /// <summary>
    /// Repeats the full-auto shot while the trigger is held and a round is chambered, then
    /// schedules the next. When the chamber is empty the slide position and hammer flag are reset.
    /// </summary>
    public virtual void CheckAutoFire()
    {
        if(this.triggerHeldDown == true)
            if(this.chambered == true)
            {
                this.FireGun();
                if(this.fullAuto == true)
                {
                    this.StartCoroutine(this.ConstantFireTimer());
                }
                if(this.ammo == 0)
                    this.chambered = false;
                if(this.ammo > 0)
                {
                    this.ammo--;
                    this.UpdateClip();
                }
                if(this.unlimitedAmmo == true)
                    if(this.needsBump == true)
                        this.chambered = false;
            }
            else
            {
                this.slideCalc = 0f;
                this.hammerSoundHasTriggered = false;
            }
    }

    /// <summary>
    /// Keeps autoFireHold true for 0.11 scaled seconds after each release.
    /// </summary>
    public virtual System.Collections.IEnumerator AutoFireHold()
    {
        this.autoFireHold = true;
        yield return new WaitForSeconds(0.11f);
        this.autoFireHold = false;
    }

    /// <summary>
    /// The reload button starts Reload when no bump is pending, or performs the bump when one is.
    /// </summary>
    public virtual void CheckReloadButton()
    {
        if(this.GUIControlReload.guiTexture.HitTest(this.fingerPos))
            if(this.needsBump == false)
            {
                this.cameraControlScript.SetNavigate(false);
                this.StartCoroutine(this.Reload());
            }
            else
            {
                this.needsBump = false;
                this.Bump();
            }
    }

    /// <summary>
    /// Empties the magazine, plays the reload animation that matches topLock and shows the new
    /// magazine after 0.3 s. The rounds are only restored by a later Bump, so after this the gun is
    /// left waiting for a bump.
    /// </summary>
    public virtual System.Collections.IEnumerator Reload()
    {
        if(this.isBusy == false)
            if(this.isFiring == false)
            {
                this.isBusy = true;
                this.ammo = 0;
                if(this.topLock == false)
                {
                    this.gunBody.animation.Rewind("Reload");
                    this.gunBody.animation.Play("Reload");
                }
                else
                {
                    this.gunBody.animation.Rewind("ReloadToplock");
                    this.gunBody.animation.Play("ReloadToplock");
                }
                this.audio.PlayOneShot(this.reload1);
                yield return new WaitForSeconds(0.3f);
                this.magazineBullet.renderer.enabled = true;
                yield return new WaitForSeconds(0.3f);
                this.audio.PlayOneShot(this.reload2);
                if(this.viewNormal == true)
                    this.clipIndicator.texture = this.ammoBump;
                else
                    this.clipIndicator.texture = this.ammoBumpReverse;
                // isBusy is held for the 0.6 s of the sequence, blocking firing and settings; a
                // chambered round stays chambered.
                this.isBusy = false;
                this.needsBump = true;
                this.TutorialStep(5);
            }
    }

    /// <summary>
    /// Seats the magazine: ammo becomes 19 and the clip indicator shows its ammo20 texture. If no
    /// round is chambered the tutorial asks for a slide pull (step 1), otherwise it moves to step
    /// 3.
    /// </summary>
    public virtual void Bump()
    {
        this.ammo = 19;
        this.audio.PlayOneShot(this.reload3);
        this.clipIndicator.texture = this.ammo20;
        if(this.topLock == false)
        {
            this.gunBody.animation.Rewind("Bump");
            this.gunBody.animation.Play("Bump");
        }
        else
        {
            this.gunBody.animation.Rewind("BumpToplock");
            this.gunBody.animation.Play("BumpToplock");
        }
        if(this.chambered == false)
            this.TutorialStep(1);
        else
            this.TutorialStep(3);
    }

    /// <summary>
    /// Raycasts up to 5 units from the main camera through the press position and acts on the hit
    /// collider's name; nothing is tested while a shot is in progress.
    /// </summary>
    public virtual void CheckColliders()
    {
        if(this.isFiring == false)
        {
            var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = default(RaycastHit);
            if(Physics.Raycast(ray, out hit, 5f))
            {
                // The laser and torch switches only respond while the accessory is attached, and
                // each one changes the renderer for the side currently in view.
                if(hit.collider.name == "LaserControl")
                    if(this.laserAttached == true)
                        if(this.laserOn == true)
                        {
                            this.audio.PlayOneShot(this.laserBeamOffSound);
                            this.laserOn = false;
                            if(this.viewNormal == true)
                                this.laserBeam.renderer.enabled = false;
                            else
                                this.laserBeamOtherSide.renderer.enabled = false;
                        }
                        else
                        {
                            this.audio.PlayOneShot(this.laserBeamOnSound);
                            this.laserOn = true;
                            if(this.viewNormal == true)
                                this.laserBeam.renderer.enabled = true;
                            else
                                this.laserBeamOtherSide.renderer.enabled = true;
                        }
                if(hit.collider.name == "LightControl")
                    if(this.laserAttached == true)
                        if(this.torchOn == true)
                        {
                            this.audio.PlayOneShot(this.torchSound);
                            this.torchOn = false;
                            if(this.viewNormal == true)
                                this.torchGlow.renderer.enabled = false;
                            else
                                this.torchGlowOtherSide.renderer.enabled = false;
                        }
                        else
                        {
                            this.audio.PlayOneShot(this.torchSound);
                            this.torchOn = true;
                            if(this.viewNormal == true)
                                this.torchGlow.renderer.enabled = true;
                            else
                                this.torchGlowOtherSide.renderer.enabled = true;
                        }
                // The fire-mode switch only works from the other side, matching where its model is
                // shown.
                if(hit.collider.name == "FireModeControl")
                    if(this.viewNormal == false)
                        if(this.fullAuto == true)
                        {
                            this.audio.PlayOneShot(this.menuSound1);
                            this.fullAuto = false;
                            this.fireSwitch.renderer.enabled = false;
                            this.fireSwitchSemi.renderer.enabled = true;
                        }
                        else
                        {
                            this.audio.PlayOneShot(this.menuSound2);
                            this.fullAuto = true;
                            this.fireSwitch.renderer.enabled = true;
                            this.fireSwitchSemi.renderer.enabled = false;
                        }
                // A tap on the trigger fires at once only outside the zoomed-in view; in the
                // zoomed-in view the trigger has to be dragged back in SlideTouch.
                if(hit.collider.name == "TriggerControl")
                    if(this.zoomedIn == false)
                    {
                        this.triggerHeldDown = true;
                        this.cameraControlScript.SetNavigate(false);
                        if(this.autoFireHold == false)
                            this.currentTapReference = this.triggerTapReference;
                        if(this.isBusy == false)
                            if(this.chambered == true)
                            {
                                this.PrepFireGun();
                                if(this.unlimitedAmmo == true)
                                    if(this.needsBump == true)
                                        this.chambered = false;
                                if(this.fullAuto == true)
                                {
                                    this.StartCoroutine(this.triggerHold());
                                }
                            }
                    }
            }
        }
    }

    /// <summary>
    /// Plays the shot animation, ejects a shell and shows the flash or the silenced sound. With
    /// ammo at 0 this is the last round, so the slide locks back (topLock, 0.128 offset) and the
    /// tutorial moves to step 4.
    /// </summary>
    public virtual void FireGun()
    {
        if(this.isTutorialOn == true)
            if(this.firstBulletFired == false)
            {
                this.firstBulletFired = true;
                this.StartCoroutine(this.TriggerFade());
            }
        if(this.ammo == 0)
        {
            this.gunBody.animation.Rewind("FireLock");
            this.gunBody.animation.Play("FireLock");
            this.topLock = true;
            this.topLockOffset = 0.128f;
            this.TutorialStep(4);
        }
        else
        {
            this.gunBody.animation.Rewind("Fire");
            this.gunBody.animation.Play("Fire");
        }
        this.StartCoroutine(this.EjectShell());
        this.Flash();
    }

    /// <summary>
    /// Reuses 18 pooled shell objects in rotation, restarting the Eject animation on the next one.
    /// </summary>
    public virtual System.Collections.IEnumerator EjectShell()
    {
        GameObject ejectedShell = null;
        var shellIndex = this.ejectShellReference;
        if(shellIndex == 1)
            ejectedShell = this.ejectShell1;
        else if(shellIndex == 2)
            ejectedShell = this.ejectShell2;
        else if(shellIndex == 3)
            ejectedShell = this.ejectShell3;
        else if(shellIndex == 4)
            ejectedShell = this.ejectShell4;
        else if(shellIndex == 5)
            ejectedShell = this.ejectShell5;
        else if(shellIndex == 6)
            ejectedShell = this.ejectShell6;
        else if(shellIndex == 7)
            ejectedShell = this.ejectShell7;
        else if(shellIndex == 8)
            ejectedShell = this.ejectShell8;
        else if(shellIndex == 9)
            ejectedShell = this.ejectShell9;
        else if(shellIndex == 10)
            ejectedShell = this.ejectShell10;
        else if(shellIndex == 11)
            ejectedShell = this.ejectShell11;
        else if(shellIndex == 12)
            ejectedShell = this.ejectShell12;
        else if(shellIndex == 13)
            ejectedShell = this.ejectShell13;
        else if(shellIndex == 14)
            ejectedShell = this.ejectShell14;
        else if(shellIndex == 15)
            ejectedShell = this.ejectShell15;
        else if(shellIndex == 16)
            ejectedShell = this.ejectShell16;
        else if(shellIndex == 17)
            ejectedShell = this.ejectShell17;
        else if(shellIndex == 18)
            ejectedShell = this.ejectShell18;
        // Resets the shell to its first atlas frame before it becomes visible.
        ejectedShell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f, 0f));
        ejectedShell.active = true;
        ejectedShell.animation.Play("Eject");
        // Wraps the index: 18 % 18 = 0, then 1, so the sequence runs 1 to 18 and back to 1.
        this.ejectShellReference %= 18;
        this.ejectShellReference++;
        var spinSpeed = 0;
        // Random.Range with int arguments excludes the upper bound, so spinSpeed is 0 or 1 and is
        // nonzero only in slow motion.
        if(this.isSlowMo == true)
            spinSpeed = UnityEngine.Random.Range(0, 2);
        this.StartCoroutine(this.ShellSpin(ejectedShell, spinSpeed));
        // The landing sound comes 0.5 to 1.0 s later, in steps of 0.1 s, so shells fired together
        // do not land in unison.
        var waitTime = (float)UnityEngine.Random.Range(0, 6);
        waitTime /= 10f;
        yield return new WaitForSeconds(0.5f + waitTime);
        this.shellSoundMaker[this.shellSoundEmitter].Stop();
        this.shellSoundMaker[this.shellSoundEmitter].Play();
        this.shellSoundEmitter++;
        if(this.shellSoundEmitter == this.shellSoundMaker.Length)
            this.shellSoundEmitter = 0;
    }

    /// <summary>
    /// Steps the shell through an 8 by 8 grid of atlas frames, each cell 0.125 wide and 0.0625
    /// high, so the grid fills the upper half of the texture. The first pass moves one column per
    /// frame, or two when fast is 1; the second pass moves two.
    /// </summary>
    public virtual System.Collections.IEnumerator ShellSpin(GameObject shell, int fast)
    {
        yield return new WaitForSeconds(0.02f);
        var row = 0f;
        float column = default(float);
        while(row < 8f)
        {
            column = 0f;
            while(column < 8f)
            {
                shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, row * -0.0625f));
                // Frames wait animationFrameTime scaled seconds. With fast 0, 64 plus 32 frames at
                // 0.016 take about 1.54 s.
                yield return new WaitForSeconds(this.animationFrameTime);
                column += 1f + fast;
            }
            row++;
        }
        row = 0f;
        while(row < 8f)
        {
            column = 0f;
            while(column < 8f)
            {
                shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, row * -0.0625f));
                yield return new WaitForSeconds(this.animationFrameTime);
                column += 2f;
            }
            row++;
        }
        // A third pass is played only in the zoomed-out view with fast set.
        if(this.zoomedOut == true)
            if(fast == 1)
            {
                row = 0f;
                while(row < 8f)
                {
                    column = 0f;
                    while(column < 8f)
                    {
                        shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, row * -0.0625f));
                        yield return new WaitForSeconds(this.animationFrameTime);
                        column += 2f;
                    }
                    row++;
                }
            }
    }

    /// <summary>
    /// Shows the clip texture for the current ammo count; counts above 19 or below 0 leave the
    /// texture unchanged.
    /// </summary>
    public virtual void UpdateClip()
    {
        var currentAmmo = this.ammo;
        if(currentAmmo == 0)
        {
            this.clipIndicator.texture = this.ammo0;
            // An empty magazine also hides the visible top round.
            this.magazineBullet.renderer.enabled = false;
        }
        else
        {
            if(currentAmmo == 1)
            {
                this.clipIndicator.texture = this.ammo1;
                // Unlimited ammo refills to 19 when the count reaches 1, so the magazine never
                // runs dry in that mode while the indicator briefly shows one round.
                if(this.unlimitedAmmo == true)
                    this.ammo = 19;
            }
            else if(currentAmmo == 2)
                this.clipIndicator.texture = this.ammo2;
            else if(currentAmmo == 3)
                this.clipIndicator.texture = this.ammo3;
            else if(currentAmmo == 4)
                this.clipIndicator.texture = this.ammo4;
            else if(currentAmmo == 5)
                this.clipIndicator.texture = this.ammo5;
            else if(currentAmmo == 6)
                this.clipIndicator.texture = this.ammo6;
            else if(currentAmmo == 7)
                this.clipIndicator.texture = this.ammo7;
            else if(currentAmmo == 8)
                this.clipIndicator.texture = this.ammo8;
            else if(currentAmmo == 9)
                this.clipIndicator.texture = this.ammo9;
            else if(currentAmmo == 10)
                this.clipIndicator.texture = this.ammo10;
            else if(currentAmmo == 11)
                this.clipIndicator.texture = this.ammo11;
            else if(currentAmmo == 12)
                this.clipIndicator.texture = this.ammo12;
            else if(currentAmmo == 13)
                this.clipIndicator.texture = this.ammo13;
            else if(currentAmmo == 14)
                this.clipIndicator.texture = this.ammo14;
            else if(currentAmmo == 15)
                this.clipIndicator.texture = this.ammo15;
            else if(currentAmmo == 16)
                this.clipIndicator.texture = this.ammo16;
            else if(currentAmmo == 17)
                this.clipIndicator.texture = this.ammo17;
            else if(currentAmmo == 18)
                this.clipIndicator.texture = this.ammo18;
            else if(currentAmmo == 19)
                this.clipIndicator.texture = this.ammo19;
        }
    }

    /// <summary>
    /// Unsilenced shots restart the muzzle flash animation at frame 0 and play the gunshot on this
    /// object's audio source. Silenced shots take the next source in soundMaker, stopping it first
    /// so it restarts.
    /// </summary>
    public virtual void Flash()
    {
        if(this.silenced == false)
        {
            this.newMuzzleFlash.active = true;
            this.newMuzzleAnimationScript.animationIndex = 0;
            this.audio.PlayOneShot(this.gunShot);
        }
        else
        {
            this.soundMaker[this.soundEmitter].Stop();
            this.soundMaker[this.soundEmitter].Play();
            this.soundEmitter++;
            if(this.soundEmitter == this.soundMaker.Length)
                this.soundEmitter = 0;
        }
    }

    /// <summary>
    /// Same rotation as EjectShell but over 6 pooled live rounds, starting in the lower half of the
    /// atlas (y offset 0.5), and the landing sound plays on this object's source.
    /// </summary>
    public virtual System.Collections.IEnumerator EjectBullet()
    {
        GameObject ejectedBullet = null;
        var bulletIndex = this.ejectBulletReference;
        if(bulletIndex == 1)
            ejectedBullet = this.ejectBullet1;
        else if(bulletIndex == 2)
            ejectedBullet = this.ejectBullet2;
        else if(bulletIndex == 3)
            ejectedBullet = this.ejectBullet3;
        else if(bulletIndex == 4)
            ejectedBullet = this.ejectBullet4;
        else if(bulletIndex == 5)
            ejectedBullet = this.ejectBullet5;
        else if(bulletIndex == 6)
            ejectedBullet = this.ejectBullet6;
        ejectedBullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0.5f));
        ejectedBullet.active = true;
        ejectedBullet.animation.Play("Eject");
        // 6 % 6 = 0, then 1, so the bullet index runs 1 to 6.
        this.ejectBulletReference %= 6;
        this.ejectBulletReference++;
        var spinSpeed = 0;
        if(this.isSlowMo == true)
            spinSpeed = UnityEngine.Random.Range(0, 2);
        this.StartCoroutine(this.BulletSpin(ejectedBullet, spinSpeed));
        var waitTime = (float)UnityEngine.Random.Range(0, 6);
        waitTime /= 10f;
        yield return new WaitForSeconds(0.5f + waitTime);
        this.audio.PlayOneShot(this.shellFull);
    }

    /// <summary>
    /// Same frame stepping as ShellSpin, shifted by 0.5 in y to use the bullet half of the atlas.
    /// </summary>
    public virtual System.Collections.IEnumerator BulletSpin(GameObject bullet, int fast)
    {
        yield return new WaitForSeconds(0.02f);
        var row = 0f;
        float column = default(float);
        while(row < 8f)
        {
            column = 0f;
            while(column < 8f)
            {
                bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, 0.5f + (row * -0.0625f)));
                yield return new WaitForSeconds(this.animationFrameTime);
                column += 1f + fast;
            }
            row++;
        }
        row = 0f;
        while(row < 8f)
        {
            column = 0f;
            while(column < 8f)
            {
                bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, 0.5f + (row * -0.0625f)));
                yield return new WaitForSeconds(this.animationFrameTime);
                column += 2f;
            }
            row++;
        }
        if(this.zoomedOut == true)
            if(fast == 1)
            {
                row = 0f;
                while(row < 8f)
                {
                    column = 0f;
                    while(column < 8f)
                    {
                        bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, 0.5f + (row * -0.0625f)));
                        yield return new WaitForSeconds(this.animationFrameTime);
                        column += 2f;
                    }
                    row++;
                }
            }
    }

    /// <summary>
    /// Marks a shot in progress for 0.2 s, which blocks new button shots, reloads and collider
    /// taps, and blocks slide and trigger drags for 0.7 s in total.
    /// </summary>
    public virtual System.Collections.IEnumerator triggerHold()
    {
        this.isFiring = true;
        this.slideHold = true;
        yield return new WaitForSeconds(0.2f);
        this.isFiring = false;
        yield return new WaitForSeconds(0.5f);
        this.slideHold = false;
    }

    public virtual void CheckSlide()
    {
    }

    /// <summary>
    /// Puts the same texture on all seven gun parts that share the main atlas, which lets Zoom
    /// switch between the unfiltered and filtered textures.
    /// </summary>
    public virtual void SetFilteredTexture(Texture2D newTexture)
    {
        this.gunFront.renderer.material.SetTexture("_MainTex", newTexture);
        this.gunBack.renderer.material.SetTexture("_MainTex", newTexture);
        this.slideOtherSide.renderer.material.SetTexture("_MainTex", newTexture);
        this.slide.renderer.material.SetTexture("_MainTex", newTexture);
        this.trigger.renderer.material.SetTexture("_MainTex", newTexture);
        this.innerBarrel.renderer.material.SetTexture("_MainTex", newTexture);
        this.clipFull.renderer.material.SetTexture("_MainTex", newTexture);
    }

    /// <summary>
    /// Called each frame while a press is held; raycasts up to 5 units and drags either the slide
    /// or, in the zoomed-in view, the trigger.
    /// </summary>
    public virtual void SlideTouch()
    {
        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = default(RaycastHit);
        if(Physics.Raycast(ray, out hit, 5f))
        {
            if(hit.collider.name == "SlideControl")
            {
                if(this.movingToOtherSide == false)
                {
                    this.cameraControlScript.SetNavigate(false);
                    // The first hit of a drag is stored as the anchor, and the fire-mode collider
                    // is turned off so the drag cannot hit it.
                    if(this.slideOffsetCalc == false)
                    {
                        this.slideOffset = hit.point.x;
                        this.slideOffsetCalc = true;
                        this.fireModeCollider.active = false;
                    }
                    // slideCalc is the rest x plus the finger's travel minus the lock offset.
                    // Example: rest -0.02, anchor 0.10, finger at 0.00 gives -0.12, inside (-0.15,
                    // -0.02), so the slide moves; with topLock the drag starts at -0.148.
                    this.slideCalc = (this.slideReturnPosition + (hit.point.x - this.slideOffset)) - this.topLockOffset;
                    if(this.slideCalc > -0.15f && this.slideCalc < this.slideReturnPosition)
                    {
                        var slidePosition = this.slide.transform.position;
                        slidePosition.x = this.slideCalc;
                        this.slide.transform.position = slidePosition;
                    }
                    this.userSliding = true;
                    // Once wrapMode is Once the clamped animation pose no longer holds, so the
                    // dragged position is what is seen; release restores ClampForever.
                    this.gunBody.animation.wrapMode = WrapMode.Once;
                }
            }
            if(hit.collider.name == "TriggerControl")
            {
                if(this.zoomedIn == true)
                {
                    this.cameraControlScript.SetNavigate(false);
                    if(this.triggerOffsetCalc == false)
                    {
                        this.triggerOffset = hit.point.x;
                        this.triggerOffsetCalc = true;
                    }
                    // The trigger moves at half the finger's travel from its fixed rest x
                    // -0.06726235. A drag of -0.04 gives -0.08726, past the -0.0859 firing point;
                    // at least about 0.0373 units of leftward travel are needed.
                    this.triggerCalc = this.triggerReturnPosition + ((hit.point.x - this.triggerOffset) / 2f);
                    // The trigger model only follows inside (-0.086, rest), so it stops just
                    // before the firing point.
                    if(this.triggerCalc > -0.086f && this.triggerCalc < this.triggerReturnPosition)
                    {
                        var triggerPosition = this.trigger.transform.position;
                        triggerPosition.x = this.triggerCalc;
                        this.trigger.transform.position = triggerPosition;
                    }
                    // triggerPulledBack makes a pull fire only once, until the release in Update
                    // clears it.
                    if(this.triggerCalc < -0.0859f)
                        if(this.triggerPulledBack == false)
                        {
                            this.triggerPulledBack = true;
                            this.triggerHeldDown = true;
                            if(this.autoFireHold == false)
                                this.currentTapReference = this.triggerTapReference;
                            if(this.isBusy == false)
                                if(this.chambered == true)
                                {
                                    this.PrepFireGun();
                                    if(this.unlimitedAmmo == true)
                                        if(this.needsBump == true)
                                            this.chambered = false;
                                    if(this.fullAuto == true)
                                    {
                                        this.StartCoroutine(this.triggerHold());
                                    }
                                }
                                else
                                {
                                    // A pulled trigger with nothing chambered clicks, but only
                                    // while not busy.
                                    this.audio.PlayOneShot(this.emptyClick);
                                }
                        }
                    this.triggerSliding = true;
                    this.gunBody.animation.wrapMode = WrapMode.Once;
                }
            }
        }
    }

    /// <summary>
    /// Stores the step and sets the tutorial text and overlays for it; a value outside 1 to 5 is
    /// only stored. Step 1 shows the animated arrow, step 3 the trigger highlight, and steps 2, 4
    /// and 5 hide the arrow and recentre it at x 0.5.
    /// </summary>
    public virtual void TutorialStep(int newStep)
    {
        this.tutorialStep = newStep;
        var step = this.tutorialStep;
        if(step == 1)
        {
            this.tutorialStep = 1;
            this.tutorialText.texture = this.tutorialStep1;
            // The arrow's destination and x scale depend on which side is in view, matching the
            // values set in ToggleOtherSide.
            if(this.viewNormal == true)
            {
                this.arrowDestination = 0.2f;
                var arrowScale = this.TutorialArrow.transform.localScale;
                arrowScale.x = 0f;
                this.TutorialArrow.transform.localScale = arrowScale;
            }
            else
            {
                this.arrowDestination = 0.8f;
                var arrowScale = this.TutorialArrow.transform.localScale;
                arrowScale.x = -0.2f;
                this.TutorialArrow.transform.localScale = arrowScale;
            }
            this.TutorialTrigger.enabled = false;
            if(this.isTutorialOn == true)
                this.StartCoroutine(this.AnimateArrow());
        }
        else if(step == 2)
        {
            this.tutorialStep = 2;
            this.tutorialText.texture = this.tutorialStep2;
            this.TutorialArrow.enabled = false;
            var arrowPosition = this.TutorialArrow.transform.position;
            arrowPosition.x = 0.5f;
            this.TutorialArrow.transform.position = arrowPosition;
            this.TutorialTrigger.enabled = false;
        }
        else if(step == 3)
        {
            this.tutorialStep = 3;
            this.firstBulletFired = false;
            this.tutorialText.texture = this.tutorialStep3;
            this.TutorialArrow.enabled = false;
            var arrowPosition = this.TutorialArrow.transform.position;
            arrowPosition.x = 0.5f;
            this.TutorialArrow.transform.position = arrowPosition;
            // The trigger highlight sits at x 0.348 in the normal view and 0.412 from the other
            // side, and is only shown while the tutorial is on.
            if(this.viewNormal == true)
            {
                var triggerPosition = this.TutorialTrigger.transform.position;
                triggerPosition.x = 0.348f;
                this.TutorialTrigger.transform.position = triggerPosition;
            }
            else
            {
                var triggerPosition = this.TutorialTrigger.transform.position;
                triggerPosition.x = 0.412f;
                this.TutorialTrigger.transform.position = triggerPosition;
            }
            if(this.isTutorialOn == true)
                this.TutorialTrigger.enabled = true;
        }
        else if(step == 4)
        {
            this.tutorialStep = 4;
            this.tutorialText.texture = this.tutorialStep4;
            this.TutorialArrow.enabled = false;
            var arrowPosition = this.TutorialArrow.transform.position;
            arrowPosition.x = 0.5f;
            this.TutorialArrow.transform.position = arrowPosition;
            this.TutorialTrigger.enabled = false;
        }
        else if(step == 5)
        {
            this.tutorialStep = 5;
            this.tutorialText.texture = this.tutorialStep5;
            this.TutorialArrow.enabled = false;
            var arrowPosition = this.TutorialArrow.transform.position;
            arrowPosition.x = 0.5f;
            this.TutorialArrow.transform.position = arrowPosition;
            this.TutorialTrigger.enabled = false;
        }
    }

    /// <summary>
    /// Lowers the trigger highlight's alpha from 0.5 by 0.025 each frame, about 20 frames, then
    /// hides it and puts alpha back to 0.5 so it shows at full strength next time.
    /// </summary>
    public virtual System.Collections.IEnumerator TriggerFade()
    {
        var alpha = 0.5f;
        while(alpha > 0f)
        {
            var triggerColor = this.TutorialTrigger.color;
            triggerColor.a = alpha;
            this.TutorialTrigger.color = triggerColor;
            yield return null;
            alpha -= 0.025f;
        }
        this.TutorialTrigger.enabled = false;
        var resetColor = this.TutorialTrigger.color;
        resetColor.a = 0.5f;
        this.TutorialTrigger.color = resetColor;
    }

    /// <summary>
    /// Finds the camera control component on the main camera and the muzzle animation on the flash
    /// object, and hides the flash until the first unsilenced shot.
    /// </summary>
    public virtual void Main()
    {
        this.cameraControlScript = (Glock18CameraControl)this.mainCamera.GetComponent(typeof(Glock18CameraControl));
        this.newMuzzleAnimationScript = (AnimatedTextureUV)this.newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV));
        this.newMuzzleFlash.active = false;
    }
}
