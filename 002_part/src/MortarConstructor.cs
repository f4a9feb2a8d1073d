/*
 * Runs a touch-driven mortar scene. Awake binds GUI objects by scene path and loads menu textures,
 * and Start sets one round, normal speed and the saved thumbstick direction. Each frame, Update
 * moves the camera toward a target picked from the loading, zoom and follow flags, then routes
 * taps to hit-test checks. Holding the pointer starts SlideTouch, which raycasts into the scene so
 * the player can drag the round into the barrel, which fires it, or drag the bipod to switch
 * between left, middle and right aim. Firing goes from FireGun to LaunchMissile, which spawns the
 * projectile with random forces, and MissileAppear later brings a round back; a hard shake or the
 * fire button fires only when missileInFirePosition is set. Most state lives in shared public
 * flags, and many waits and lerps are scaled by slowMoFactor so their real-time pace holds in slow
 * motion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class MortarConstructor : MonoBehaviour
{
    public GameObject gunBody;
    public GameObject gunBack;
    public GameObject stand;
    public GameObject standOS;
    public GameObject barrel;
    public GameObject barrelOS;
    public GameObject missile;
    public GameObject trigger;
    public GameObject safety;
    public GameObject bricks;
    public GameObject rigidBricks;
    public GameObject grenadeSmoke;
    public ParticleEmitter rearSmoke;
    public ParticleEmitter frontSmoke;
    public ParticleEmitter explosiveSmoke;
    public ParticleEmitter frontExplosiveSmoke;
    public ParticleEmitter rubbleParticles;
    public GameObject flash;
    public BoxCollider missileBoxCollider;
    public Transform missileTransform;
    public Transform safetyTransform;
    public GameObject bipodControl;
    public GameObject FireGrenadePrefab;
    public Transform fireGrenadeParent;
    public GameObject wallV2;
    /// <summary>
    /// Height of the camera target while it follows a launched projectile; ToggleFollowMode,
    /// FireGun and ToggleOtherSide set it to plus or minus 0.0167 together with
    /// grenadeFollowOffset.
    /// </summary>
    public float viewHeightOffset;
    public GameObject missileShoot;
    /// <summary>
    /// Set by LaunchMissile once the projectile's forces are applied and cleared when the player
    /// grabs the next round in SlideTouch. While true, Update neither drops a released round nor
    /// restores it, and LaunchMissile calls MissileAppear only if it is still true after its final
    /// wait.
    /// </summary>
    public bool justFired;
    public GameObject clipFull;
    /// <summary>
    /// True while a dragged round is held above local y 2; Update then moves the camera to the
    /// close loading view given by loadRoundXOffset and loadRoundOffset instead of its other
    /// targets.
    /// </summary>
    public bool loadingRound;
    /// <summary>
    /// Set when a dragged round lands in the barrel window in SlideTouch and cleared by
    /// MissileAppear; while set, the round can't be dragged again and Update doesn't drop it.
    /// </summary>
    public bool roundLoaded;
    /// <summary>
    /// Camera y target for the loading view, with loadRoundXOffset as its x; SlideTouch picks both
    /// for the side being viewed.
    /// </summary>
    public float loadRoundOffset;
    public float loadRoundXOffset;
    /// <summary>
    /// Latched on the first BipodControl hit of a press and cleared on release; while set, the
    /// round can't be picked up in that press.
    /// </summary>
    public bool bipodTouched;
    /// <summary>
    /// Aim position of the mortar. Start has only mortarMidPos true, and each bipod move in
    /// SlideTouch clears one flag and sets another, so one of the three is true at a time. FireGun,
    /// LaunchMissile and SlideTouch pick their animations and launch force from it.
    /// </summary>
    public bool mortarRightPos;
    public bool mortarLeftPos;
    public bool mortarMidPos = true;
    /// <summary>
    /// Horizontal world distance the pointer has moved across the bipod since bipodTouchPosition
    /// was taken at the start of the press.
    /// </summary>
    public float bipodCalc;
    public float bipodTouchPosition;
    /// <summary>
    /// A value of 1 allows a single aim change per press. SlideTouch sets it to 0 after a change
    /// and release resets it to 1, so the four checks in one call can't chain, for example from
    /// right to middle to left.
    /// </summary>
    public int bipodSlideVar = 1;
    /// <summary>
    /// True from the first MissileControl hit until release. On release, Update sets ammoOnscreen
    /// false, so a round let go before it reaches the barrel falls off screen and comes back.
    /// </summary>
    public bool ammoControlTouched;
    /// <summary>
    /// Hit-point y at the start of the drag, with ammoControlOriginalPositionX as its x; SlideTouch
    /// measures the drag from them.
    /// </summary>
    public float ammoControlOriginalPosition;
    public float ammoControlCurrentPosition;
    public bool ammoAttached = true;
    /// <summary>
    /// Vertical drag scaled by 10 into a local offset for the round; its x counterpart,
    /// ammoControlOffsetX, uses -10, so its sign is reversed.
    /// </summary>
    public float ammoControlOffset;
    public float ammoControlAdjustedOffset;
    public float ammoCrateReturnPosition;
    /// <summary>
    /// False while a released round is falling. Update lowers the round each frame until its local
    /// y passes below -14, then sets this true and starts MissileAppear.
    /// </summary>
    public bool ammoOnscreen = true;
    public bool newAmmoOnScreen = true;
    public Transform ammoTransform;
    /// <summary>
    /// Extra fall distance per frame for a released round, growing by 0.015 each frame. The round
    /// drops 0.05, then 0.065, then 0.08, which is 0.195 in the first three frames; it resets to 0
    /// when the round is restored.
    /// </summary>
    public float ammoAcceleration;
    public bool ammoNeedsGuiding;
    /// <summary>
    /// Local position the dragged round is offset from in SlideTouch; cacheReturnPosition fixes it.
    /// </summary>
    public Vector3 newAmmoReturnPosition;
    public float ammoControlOriginalPositionX;
    public float ammoControlCurrentPositionX;
    public float ammoControlOffsetX;
    public bool newAmmoTouchedOnce;
    public bool gettingAmmo;
    public GameObject magazineCollider;
    public BoxCollider magazineBoxCollider;
    public GameObject otherColliders;
    public GameObject slideColliderControl;
    public Camera mainCamera;
    /// <summary>
    /// Pointer position taken on press; the GUI hit tests in the Check methods use it rather than
    /// the live pointer.
    /// </summary>
    private Vector3 fingerPos;
    /// <summary>
    /// Stays false until the first release. The first press after load therefore triggers no
    /// checks, drags or key actions, and its release only sets this flag.
    /// </summary>
    public bool firstTouch;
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
    public GUITexture tutorialText;
    public Texture2D tutorialStep1;
    public Texture2D tutorialStep2;
    public Texture2D tutorialStep3;
    public Texture2D tutorialStep4;
    public GUITexture followIndicator;
    public Texture2D followYES;
    public Texture2D followNO;
    public GUITexture TutorialArrow;
    public GUITexture TutorialTrigger;
    public GUITexture TutorialArrowVertical;
    public Texture2D slideDown;
    public Texture2D slideDownReverse;
    public bool arrowAnimating;
    public bool arrowAnimatingVertical;
    public float arrowDestination;
    public float arrowDestinationVertical;
    public Texture2D pilotNormal;
    public Texture2D pilotReverse;
    public Texture2D wheelNormal;
    public Texture2D wheelReverse;
    public Texture2D triggerNormal;
    public Texture2D triggerReverse;
    /// <summary>
    /// Only steps 1 and 2 have a text texture in TutorialStep; the arrow coroutines also loop on
    /// steps 5 and 9.
    /// </summary>
    public int tutorialStep = 1;
    public bool isTutorialOn;
    public bool firstBulletFired;
    public bool tempObjectsShowing;
    public GUITexture silencerAttachedGUI;
    public Texture2D silencerAttachedTexture;
    public Texture2D silencerDetachedTexture;
    public GUITexture fireModeGUI;
    public Texture2D autoFireTexture;
    public Texture2D round3Texture;
    public GUITexture knifeAttachedGUI;
    public Transform cameraTransform;
    public GUITexture clipIndicator;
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
    public AudioClip loopSound;
    public AudioClip loopEnd;
    public AudioClip mortarFallSound;
    public AudioClip emptyClick;
    public AudioClip wheel1;
    public AudioClip wheel2;
    public AudioClip wheel3;
    public AudioClip reload1;
    public AudioClip reload2;
    public AudioClip reload3;
    public AudioClip menuSound1;
    public AudioClip menuSound2;
    public AudioClip insertMissile;
    public AudioClip lockMissile;
    public AudioClip explosionSound;
    public AudioClip safetySound;
    public AudioClip missileSliding;
    public AudioClip shootSlowMo;
    public AudioClip bricksFall1;
    public AudioClip bricksFall2;
    public AudioClip fireDenied;
    public AudioClip fireApproved;
    public AudioClip roundFalling;
    /// <summary>
    /// Idle prompts: after a release during the first or second play, noTouch makes Update count
    /// frames in noTouchNum, and a press resets the count. More than 400 idle frames plays
    /// fireApproved once; after that, more than 500 idle frames plays it a second time, and then no
    /// further prompts occur.
    /// </summary>
    public bool firstPlay = true;
    public bool secondPlay;
    public bool noTouch;
    public int noTouchNum;
    /// <summary>
    /// Counts fire attempts made without a round in fire position. The first five play emptyClick;
    /// with limited ammo, the sixth plays fireDenied and resets the count.
    /// </summary>
    public int requestNum;
    public bool triggerHeldDown;
    public bool autoFireHold;
    public bool is3Round;
    public bool isSettingsMenu;
    public bool isAccessoriesMenu;
    public bool isSwiping;
    public bool isFiring;
    /// <summary>
    /// Held by ToggleSettings for one frame and by Reload during its animation; it blocks firing
    /// and opening settings meanwhile.
    /// </summary>
    public bool isBusy;
    public bool userSliding;
    public bool triggerSliding;
    public bool chambered;
    public bool unlimitedAmmo;
    public bool regularThumbstick;
    public bool triggerPulledBack;
    public bool silenced;
    public bool knifeActive;
    public bool flameOn;
    public bool pilotLit;
    public bool isBack;
    public bool isMoving;
    public bool tankFilling;
    public bool followingGrenade;
    /// <summary>
    /// X offset of the camera target: 0 at rest, and 18.56 or 17.247 while following a projectile.
    /// Each place that changes it copies the value to cameraControlScript.grenadeOffset.
    /// </summary>
    public float grenadeFollowOffset;
    public float smoothing = 25f;
    /// <summary>
    /// Set once the camera has swung to follow a launched projectile. While set, zoom is blocked
    /// and LaunchMissile doesn't restore a round; turning follow mode off restores it and rebuilds
    /// the wall.
    /// </summary>
    public bool cameraHasFollowed;
    public bool missileTouched;
    public Vector3 missileOriginal;
    public Vector3 missileCurrent;
    public Vector3 missileOffset;
    public Vector3 missileReturnLocation;
    public Vector3 missileLeftLocation;
    public bool specialZoomInitiated;
    public bool missileInBarrel;
    /// <summary>
    /// FireFromButton launches only when this is true. Here LimitAmmo sets it, as does
    /// LaunchMissile in unlimited-ammo mode; PrepFireGun, MissileAppear and switching back to
    /// limited ammo clear it.
    /// </summary>
    public bool missileInFirePosition;
    public float missileAcceleration;
    public float missileSpeed;
    public bool missileLaunched;
    public bool missileSlideSoundPlayed;
    public bool grenadeLaunched;
    public bool safetyTouched;
    public float safetyOriginal;
    public bool safetyOn = true;
    public bool zooming;
    public bool zoomedIn;
    public bool zoomedOut;
    public bool specialZoom;
    public bool isSlowMo;
    public bool wheelTopTouched;
    public bool wheelBottomTouched;
    public bool triggerOffsetCalc;
    public bool hammerSoundHasTriggered;
    public bool needsBump;
    public bool topLock;
    public bool movingToOtherSide;
    /// <summary>
    /// True when the camera views the mortar from its starting side; ToggleOtherSide flips it and
    /// swaps which set of models renders.
    /// </summary>
    public bool viewNormal = true;
    /// <summary>
    /// Z added to originalCameraPosition for the camera target: 0 on the starting side, 3.4 on the
    /// other side, and 1.62 halfway through ToggleOtherSide.
    /// </summary>
    public float viewDifferentOffset;
    /// <summary>
    /// Extra camera height during a side change: 0.175 for the first phase of ToggleOtherSide,
    /// otherwise 0.
    /// </summary>
    public float viewHeightJumpOffset;
    /// <summary>
    /// Read by UpdateClip; Start sets it to 1.
    /// </summary>
    public int ammo;
    public int zoomDirection;
    public int zoomPivot;
    public int triggerTapReference;
    public int currentTapReference;
    public int bulletsFired;
    public int ejectShellReference = 1;
    public int ejectBulletReference = 1;
    public float slideCalc;
    public float slideReturnPosition;
    public float triggerOffset;
    public float triggerCalc;
    public float triggerReturnPosition;
    /// <summary>
    /// Equals 1 normally and 0.25 in slow motion. Waits are multiplied by it and lerp rates divided
    /// by it, and Time.timeScale matches it, so both keep their real-time pace. For example,
    /// WaitForSeconds(0.5f * 0.25f) is 0.125 game seconds, which is still 0.5 real seconds at a
    /// 0.25 time scale.
    /// </summary>
    public float slowMoFactor;
    public float inputAcceleration;
    /// <summary>
    /// Low-pass filtered accelerometer axes, updated in FixedUpdate.
    /// </summary>
    public float myAccelerometer1;
    public float myAccelerometer2;
    public float myAccelerometer3;
    /// <summary>
    /// Time of the last detected shake; later shakes within 0.5 s of it are ignored.
    /// </summary>
    public float lastTime;
    public float topLockOffset;
    public float animationFrameTime;
    public int ammoUpdateReference;
    public int pilotAnimationReference;
    public float valveRotationQuotient;
    /// <summary>
    /// Camera position captured in Start; the resting camera target is this plus the follow, height
    /// and side offsets.
    /// </summary>
    public Vector3 originalCameraPosition;
    public float originalWheelTopTouchPosition;
    public float originalWheelBottomTouchPosition;
    /// <summary>
    /// Camera controller that receives zoom, follow offset, loading and navigation state from this
    /// class. Main fills it from the main camera, and Start reads it at once, so it must be set
    /// before Start runs.
    /// </summary>
    public MortarCameraControl cameraControlScript;
    public float speed = 5f;
    public Vector3 swipeVector = Vector3.zero;
    public float deceleration = 0.8f;
    
    /// <summary>
    /// Ends the analytics session when the app is paused, after setting a session-continue window
    /// of 120000 ms (two minutes), and starts a session again on resume.
    /// </summary>
    public virtual void OnApplicationPause(bool paused)
    {
        bool isPaused = paused == true;
        if (isPaused)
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
    /// Binds GUI objects by scene path and loads the menu textures from Resources, overwriting any
    /// values set in the inspector. Start enables and disables these objects right after, so each
    /// path must exist in the scene.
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
    
    /// <summary>
    /// Starts in landscape with gravity of -1 on y, which affects every rigidbody including the
    /// projectile and the wall's bricks. It also sets one chambered round, normal time scale and a
    /// hidden settings panel, and picks up the camera's rest position.
    /// </summary>
    public virtual void Start()
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        Physics.gravity = new Vector3(0f, -1f, 0f);
        chambered = true;
        originalCameraPosition = mainCamera.transform.position;
        slowMoGUI.guiTexture.texture = fastMo2DTexture;
        ammo = 1;
        unlimitedAmmo = false;
        userSliding = false;
        triggerSliding = false;
        triggerPulledBack = false;
        cacheReturnPosition();
        cameraTransform = mainCamera.transform;
        isSettingsMenu = false;
        settingsMenuGUI.guiTexture.enabled = false;
        slowMoGUI.guiTexture.enabled = false;
        unlimitedAmmoGUI.guiTexture.enabled = false;
        thumbstickControlGUI.guiTexture.enabled = false;
        // A missing key reads as 0, so only an explicit -1 saved by SetThumbstick selects inverted
        // control.
        float thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
        if (thumbstickDirection == -1f)
        {
            cameraControlScript.thumbstickDirection = -1f;
            thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
            regularThumbstick = false;
        }
        else
        {
            cameraControlScript.thumbstickDirection = 1f;
            thumbstickControlGUI.guiTexture.texture = regularControlTexture;
            regularThumbstick = true;
        }
        slowMoFactor = 1f;
        // Parenting the smoke emitters to the mortar body makes them follow its fire and slide
        // animations.
        frontSmoke.transform.parent = gunBody.transform;
        rearSmoke.transform.parent = gunBody.transform;
        explosiveSmoke.transform.parent = gunBody.transform;
        Time.timeScale = 1f;
        slowMoFactor = 1f;
    }
    
    /// <summary>
    /// Records where the round rests so later code can return it there, and parents the magazine
    /// collider to the round so the collider moves with it. It needs missileTransform, missile and
    /// magazineCollider assigned; Start calls it.
    /// </summary>
    public virtual void cacheReturnPosition()
    {
        missileReturnLocation = missileTransform.localPosition;
        missileLeftLocation = missileTransform.localPosition;
        ammoTransform = missile.transform;
        magazineCollider.transform.parent = ammoTransform;
        ammoCrateReturnPosition = ammoTransform.localPosition.y;
        newAmmoReturnPosition = new Vector3(-3.621f, -1.756f, -1f);
    }
    
    /// <summary>
    /// Detects a device shake and fires. It runs per physics step: with the steps SlowMo sets, that
    /// is about 30 times a real second at normal speed and about 15 in slow motion, so the filter
    /// settles at different real speeds.
    /// </summary>
    public virtual void FixedUpdate()
    {
        // Low-pass filter on the accelerometer: each physics step keeps 90% of the running value
        // and mixes in 10% of the new reading, so a steady tilt settles into the filter while a
        // sudden jerk does not.
        myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
        myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
        myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
        float deltaX;
        float deltaY;
        float deltaZ;
        float shakeMagnitude;
        // The shake vector subtracts each axis's filtered value. For example, with settled
        // values of 0.0 and a reading of (0.5, -2.0, 1.0), the magnitude is sqrt(0.25 + 4 + 1)
        // ≈ 2.29, which is enough to fire.
        deltaX = Input.acceleration.x - myAccelerometer1;
        deltaY = Input.acceleration.y - myAccelerometer2;
        deltaZ = Input.acceleration.z - myAccelerometer3;
        shakeMagnitude = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
        // Both must hold: a shake of at least 2.2 and more than 0.5 s since lastTime. lastTime
        // updates even when a busy state blocks the shot, so a blocked shake still starts the
        // cooldown.
        if (!(shakeMagnitude < 2.2f) && !(Time.time <= lastTime + 0.5f))
        {
            if (!isFiring && !isBusy)
            {
                FireFromButton();
            }
            lastTime = Time.time;
        }
    }
    
    /// <summary>
    /// Handles, in order, the camera, the hardware keys, the falling round, the idle prompts and
    /// touch. Press, release and hold are handled in that order, so a tap's checks run before the
    /// same frame's SlideTouch.
    /// </summary>
    public virtual void Update()
    {
        Vector3 newAmmoPosition;
        // Camera target priority: loading a round wins, then zoom, then following a launched
        // projectile, then the resting position. The lerp factor Time.deltaTime * 15 /
        // slowMoFactor is about 0.25 at 60 fps, closing a quarter of the gap each frame. In slow
        // motion the smaller deltaTime is divided by 0.25, so the real-time speed stays the same.
        if (!loadingRound)
        {
            if (!zoomedIn)
            {
                if (followingGrenade && grenadeLaunched)
                {
                    if (viewNormal)
                    {
                        cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(grenadeFollowOffset, viewHeightOffset, -5.427f), Time.deltaTime * 15 / slowMoFactor);
                    }
                    else
                    {
                        cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(grenadeFollowOffset, viewHeightOffset, 4.613f), Time.deltaTime * 15 / slowMoFactor);
                    }
                }
                else
                {
                    // Unity's Vector3 inequality uses a small tolerance, so the lerp stops once
                    // the camera is close. This check leaves out viewHeightJumpOffset, so while
                    // that offset is nonzero the lerp keeps running.
                    if (mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset, 0f, viewDifferentOffset))
                    {
                        cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 15 / slowMoFactor);
                    }
                }
            }
            else
            {
                // While zoomed in, the camera heads to the resting side position at the faster
                // rate of 25, and only z is compared.
                if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
                {
                    cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset, 0f, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
                }
            }
        }
        else
        {
            // While loading, the camera lerps to a fixed close view at z -2 on the starting side
            // or 1.39999 on the other side.
            if (viewNormal)
            {
                cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(loadRoundXOffset, loadRoundOffset, -2f), Time.deltaTime * 15 / slowMoFactor);
            }
            else
            {
                cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(loadRoundXOffset, loadRoundOffset, 1.39999f), Time.deltaTime * 15 / slowMoFactor);
            }
        }
        // Escape is also the Android back key. The time scale and the 0.033 physics step are
        // restored before leaving, since slow motion changes both. The target name is then stored
        // under LoadLevel in PlayerPrefs and the scene named Loading is loaded.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (firstTouch)
            {
                Time.timeScale = 1f;
                Time.fixedDeltaTime = 0.033f;
                PlayerPrefs.SetString("LoadLevel", "GunSelection3");
                audio.PlayOneShot(menuSound1);
                Application.LoadLevel("Loading");
            }
        }
        // The hardware menu key toggles the settings panel like the on-screen button, but without
        // CheckSettings's isBusy guard.
        if (Input.GetKeyUp(KeyCode.Menu))
        {
            if (firstTouch)
            {
                audio.PlayOneShot(menuSound1);
                StartCoroutine_Auto(ToggleSettings());
            }
        }
        // A round released short of the barrel drops with growing speed until it is below local y
        // -14, then MissileAppear restores it after a second. While the round is held or justFired
        // is set, neither step runs.
        if (!roundLoaded)
        {
            if (!ammoOnscreen)
            {
                if (!ammoControlTouched && !justFired)
                {
                    newAmmoPosition = ammoTransform.localPosition;
                    newAmmoPosition.y = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
                    ammoTransform.localPosition = newAmmoPosition;
                    ammoAcceleration = ammoAcceleration + 0.015f;
                }
                if (!(ammoTransform.localPosition.y >= -14f) && !justFired)
                {
                    ammoOnscreen = true;
                    StartCoroutine_Auto(MissileAppear());
                    ammoAcceleration = 0;
                }
            }
        }
        // noTouchNum counts frames, so the idle prompts depend on the frame rate.
        if (noTouch)
        {
            noTouchNum++;
        }
        if (noTouch && firstPlay && noTouchNum > 400)
        {
            noTouch = false;
            firstPlay = false;
            secondPlay = true;
            audio.PlayOneShot(fireApproved);
        }
        if (noTouch && !firstPlay && secondPlay && noTouchNum > 500)
        {
            noTouch = false;
            secondPlay = false;
            audio.PlayOneShot(fireApproved);
        }
        // On press, the pointer is stored for hit tests, idle counting stops, and the checks for
        // the current screen run.
        if (Input.GetMouseButtonDown(0))
        {
            if (firstTouch)
            {
                downX = (int)Input.mousePosition.x;
                downY = (int)Input.mousePosition.y;
                fingerPos = Input.mousePosition;
                noTouch = false;
                noTouchNum = 0;
                if (!isSettingsMenu)
                {
                    CheckFollowMode();
                    CheckTutorial();
                    CheckOtherSide();
                    CheckZoom();
                    CheckSettings();
                    CheckFireButton();
                    CheckColliders();
                    CheckFireMode();
                }
                else
                {
                    // CheckCloseSettings runs before CheckSettings. ToggleSettings sets isBusy
                    // before its one-frame yield, so CheckSettings can't reopen a panel the same
                    // tap just closed.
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
        }
        // Release ends every drag: the fire button image resets, the bipod becomes touchable again
        // with one aim change allowed, and a held round is let go to fall.
        if (Input.GetMouseButtonUp(0))
        {
            if (firstTouch)
            {
                if (firstPlay || secondPlay)
                {
                    noTouch = true;
                }
                triggerTapReference++;
                triggerHeldDown = false;
                bulletsFired = 0;
                wheelTopTouched = false;
                wheelBottomTouched = false;
                bipodControl.active = true;
                if (ammoControlTouched)
                {
                    ammoOnscreen = false;
                    ammoControlTouched = false;
                    loadingRound = false;
                }
                bipodSlideVar = 1;
                bipodTouched = false;
                GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
                upX = (int)Input.mousePosition.x;
                upY = (int)Input.mousePosition.y;
                if (!isSettingsMenu)
                {
                    if (missileTouched)
                    {
                        missileLeftLocation = missileTransform.localPosition;
                        missileTouched = false;
                        if (missileInFirePosition)
                        {
                            grenadeFollowOffset = 0f;
                            cameraControlScript.grenadeOffset = 0f;
                            specialZoom = false;
                        }
                    }
                    safetyTouched = false;
                }
            }
            else
            {
                firstTouch = true;
            }
        }
        // A new SlideTouch starts every frame the pointer is held. Most runs finish at once; only
        // the insert branch waits, and roundLoaded stops a later frame's run from inserting twice.
        if (Input.GetMouseButton(0))
        {
            if (firstTouch)
            {
                if (!isSettingsMenu)
                {
                    StartCoroutine_Auto(SlideTouch());
                }
            }
        }
    }
    
    /// <summary>
    /// Returns to gun selection, restoring the time settings first as the Escape key does.
    /// </summary>
    public virtual void CheckBackToGunSelection()
    {
        if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
        {
            Time.fixedDeltaTime = 0.033f;
            Time.timeScale = 1f;
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }
    }
    
    /// <summary>
    /// A fixed rectangle in screen pixels, x 6 to 87 and y 254 to 313 from the bottom-left, so the
    /// hit area depends on the screen resolution.
    /// </summary>
    public virtual void CheckFireMode()
    {
        if (downX > 5 && downX < 88 && downY < 314 && downY > 253)
        {
            ToggleFireMode();
        }
    }
    
    public virtual void ToggleFireMode()
    {
        if (is3Round)
        {
            is3Round = false;
            fireModeGUI.guiTexture.texture = autoFireTexture;
        }
        else
        {
            is3Round = true;
            fireModeGUI.guiTexture.texture = round3Texture;
        }
    }
    
    /// <summary>
    /// Zoom starts only when no zoom animation is running and the camera hasn't swung to follow a
    /// projectile; starting it also turns off the camera controller's navigation.
    /// </summary>
    public virtual void CheckZoom()
    {
        if (GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming)
        {
            if (!cameraHasFollowed)
            {
                StartCoroutine_Auto(Zoom());
                cameraControlScript.SetNavigate(false);
            }
        }
    }
    
    /// <summary>
    /// Steps the field of view by one degree per wait of 0.016 times slowMoFactor. Zooming out runs
    /// 9 to 17 and then snaps to 18.25; zooming in runs from 18.2 down to 10.2 in nine steps and
    /// then snaps to 9.175. zooming stays true throughout, so CheckZoom can't start a second run.
    /// </summary>
    public virtual IEnumerator Zoom()
    {
        float z;
        if (zoomedIn)
        {
            zooming = true;
            zoomedIn = false;
            cameraControlScript.zoomedIn = false;
            GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
            if (!silenced && !knifeActive)
            {
                cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
            }
            else
            {
                cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
            }
            for (z = 9f; z < 18f; z += 1f)
            {
                mainCamera.fieldOfView = z;
                yield return new WaitForSeconds(0.016f * slowMoFactor);
            }
            mainCamera.fieldOfView = 18.25f;
            zooming = false;
        }
        else
        {
            if (isTutorialOn)
            {
                ToggleTutorialObjects();
            }
            zooming = true;
            zoomedIn = true;
            cameraControlScript.zoomedIn = true;
            cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
            GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
            for (z = 18.2f; z > 10f; z -= 1f)
            {
                mainCamera.fieldOfView = z;
                yield return new WaitForSeconds(0.016f * slowMoFactor);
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
    /// Toggles slow motion. Slow mode uses a 0.25 time scale with fixedDeltaTime 0.016, so physics
    /// takes about 0.25 / 0.016 ≈ 15.6 steps per real second, against 1 / 0.033 ≈ 30 at normal
    /// speed. Pitch drops to 0.75, the camera controller's speed doubles, and slowMoFactor and the
    /// touch pad's factor stay equal to the time scale.
    /// </summary>
    public virtual void SlowMo()
    {
        if (isSlowMo)
        {
            audio.PlayOneShot(menuSound1);
            isSlowMo = false;
            cameraControlScript.moveTouchPad.slowMoFactor = 1f;
            slowMoGUI.guiTexture.texture = fastMo2DTexture;
            audio.pitch = 1f;
            Time.timeScale = 1f;
            slowMoFactor = 1f;
            cameraControlScript.speed = 1f;
            animationFrameTime = 0.016f;
            Time.fixedDeltaTime = 0.033f;
        }
        else
        {
            audio.PlayOneShot(menuSound2);
            isSlowMo = true;
            cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
            slowMoGUI.guiTexture.texture = slowMo2DTexture;
            Time.timeScale = 0.25f;
            slowMoFactor = 0.25f;
            audio.pitch = 0.75f;
            cameraControlScript.speed = 2f;
            animationFrameTime = 0.01f;
            Time.fixedDeltaTime = 0.016f;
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
    /// In unlimited mode the round is hidden and kept in fire position, so the fire button and a
    /// shake launch without dragging. Switching back shows the round and requires loading it by
    /// hand.
    /// </summary>
    public virtual void LimitAmmo()
    {
        if (unlimitedAmmo)
        {
            audio.PlayOneShot(menuSound1);
            missile.renderer.enabled = true;
            missileInFirePosition = false;
            missileInBarrel = false;
            unlimitedAmmo = false;
            unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture;
        }
        else
        {
            audio.PlayOneShot(menuSound2);
            missile.renderer.enabled = false;
            missileInFirePosition = true;
            missileInBarrel = true;
            unlimitedAmmo = true;
            unlimitedAmmoGUI.guiTexture.texture = unlimitedAmmoTexture;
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
    /// Flips the camera thumbstick direction, saves it to PlayerPrefs for Start to restore, and
    /// updates its menu texture.
    /// </summary>
    public virtual void SetThumbstick()
    {
        if (regularThumbstick)
        {
            audio.PlayOneShot(menuSound1);
            regularThumbstick = false;
            PlayerPrefs.SetFloat("thumbstickDirection", -1f);
            cameraControlScript.thumbstickDirection = -1f;
            thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
        }
        else
        {
            audio.PlayOneShot(menuSound2);
            regularThumbstick = true;
            PlayerPrefs.SetFloat("thumbstickDirection", 1f);
            cameraControlScript.thumbstickDirection = 1f;
            thumbstickControlGUI.guiTexture.texture = regularControlTexture;
        }
    }
    
    public virtual void CheckAccessories()
    {
    }
    
    /// <summary>
    /// Swaps the settings panel for the accessories panel. While isAccessoriesMenu is set, Update's
    /// press handling offers only the settings, close and back-to-gun-selection checks.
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
        knifeAttachedGUI.guiTexture.enabled = true;
    }
    
    /// <summary>
    /// Taps are ignored while a side change is already running.
    /// </summary>
    public virtual void CheckOtherSide()
    {
        if (otherSideGUI.guiTexture.HitTest(fingerPos))
        {
            if (!movingToOtherSide)
            {
                StartCoroutine_Auto(ToggleOtherSide());
            }
        }
    }
    
    /// <summary>
    /// Moves the camera to the other side in two phases. First it sets a halfway offset (z 1.62,
    /// 0.175 higher) for Update's lerp to chase and waits a quarter second of real time. Then it
    /// swaps which model set renders, turns the camera (yaw 180 or 0, or 120 or 48 when following)
    /// and sets the final offset. The closing 0.2 s wait isn't scaled, so it lasts 0.8 real seconds
    /// in slow motion; movingToOtherSide blocks new side changes and SlideTouch until then.
    /// </summary>
    public virtual IEnumerator ToggleOtherSide()
    {
        Vector3 cameraAngles;
        movingToOtherSide = true;
        if (viewNormal)
        {
            viewNormal = false;
            viewDifferentOffset = 1.62f;
            viewHeightJumpOffset = 0.175f;
            yield return new WaitForSeconds(0.25f * slowMoFactor);
            gunBack.renderer.enabled = true;
            standOS.renderer.enabled = true;
            barrelOS.renderer.enabled = true;
            gunBody.renderer.enabled = false;
            stand.renderer.enabled = false;
            barrel.renderer.enabled = false;
            if (isTutorialOn)
            {
                TutorialStep(tutorialStep);
            }
            if (!cameraHasFollowed)
            {
                cameraAngles = mainCamera.transform.localEulerAngles;
                cameraAngles.y = 180f;
                mainCamera.transform.localEulerAngles = cameraAngles;
            }
            else
            {
                cameraAngles = mainCamera.transform.localEulerAngles;
                cameraAngles.y = 120f;
                mainCamera.transform.localEulerAngles = cameraAngles;
                yield return null;
                grenadeFollowOffset = 17.247f;
                cameraControlScript.grenadeOffset = 17.247f;
                viewHeightOffset = -0.0167f;
            }
            viewDifferentOffset = 3.4f;
            viewHeightJumpOffset = 0f;
            yield return new WaitForSeconds(0.2f);
            movingToOtherSide = false;
        }
        else
        {
            viewNormal = true;
            viewDifferentOffset = 1.62f;
            viewHeightJumpOffset = 0.175f;
            yield return new WaitForSeconds(0.25f * slowMoFactor);
            gunBack.renderer.enabled = false;
            standOS.renderer.enabled = false;
            barrelOS.renderer.enabled = false;
            gunBody.renderer.enabled = true;
            stand.renderer.enabled = true;
            barrel.renderer.enabled = true;
            if (isTutorialOn)
            {
                TutorialStep(tutorialStep);
            }
            if (cameraHasFollowed)
            {
                cameraAngles = mainCamera.transform.localEulerAngles;
                cameraAngles.y = 48f;
                mainCamera.transform.localEulerAngles = cameraAngles;
                yield return null;
                grenadeFollowOffset = 18.56f;
                cameraControlScript.grenadeOffset = 18.56f;
                viewHeightOffset = 0.0167f;
            }
            else
            {
                cameraAngles = mainCamera.transform.localEulerAngles;
                cameraAngles.y = 0f;
                mainCamera.transform.localEulerAngles = cameraAngles;
            }
            viewDifferentOffset = 0f;
            viewHeightJumpOffset = 0f;
            yield return new WaitForSeconds(0.2f);
            movingToOtherSide = false;
        }
    }
    
    /// <summary>
    /// Opens the panel only when it is closed and no other action holds isBusy; closing is handled
    /// by CheckCloseSettings.
    /// </summary>
    public virtual void CheckSettings()
    {
        if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
        {
            StartCoroutine_Auto(ToggleSettings());
        }
    }
    
    /// <summary>
    /// Opens or closes the settings panel with its three option buttons and the top menu, and hides
    /// the side-change button while open. Opening also turns the tutorial off. isBusy covers the
    /// frame of the toggle, so the same tap's later checks can't toggle it again.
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
            if (isTutorialOn)
            {
                ToggleTutorialObjects();
            }
        }
        yield return null;
        isBusy = false;
    }
    
    /// <summary>
    /// Closes on the close control, or on any tap outside the panel except the gun-selection
    /// control, which is left to its own check.
    /// </summary>
    public virtual void CheckCloseSettings()
    {
        if ((!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos)) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
        {
            StartCoroutine_Auto(ToggleSettings());
        }
    }
    
    /// <summary>
    /// Shows the horizontal tutorial arrow and, for steps 1 and 2, eases its x toward
    /// arrowDestination until the step changes or the tutorial is turned off. The factor is divided
    /// by slowMoFactor like the camera lerps; for other steps the arrow is only shown.
    /// </summary>
    public virtual IEnumerator AnimateArrow()
    {
        Transform arrowTransform;
        Vector3 arrowPosition;
        TutorialArrow.guiTexture.enabled = true;
        arrowTransform = null;
        arrowTransform = TutorialArrow.transform;
        if (tutorialStep == 1)
        {
            arrowAnimating = true;
            while (tutorialStep == 1 && isTutorialOn) {
                arrowPosition = arrowTransform.position;
                arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
                arrowTransform.position = arrowPosition;
                yield return new WaitForSeconds(0.016f);
            }
            arrowAnimating = false;
        }
        if (tutorialStep == 2)
        {
            arrowAnimating = true;
            while (tutorialStep == 2 && isTutorialOn) {
                arrowPosition = arrowTransform.position;
                arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
                arrowTransform.position = arrowPosition;
                yield return new WaitForSeconds(0.016f);
            }
            arrowAnimating = false;
        }
    }
    
    /// <summary>
    /// Same pattern as AnimateArrow for the vertical arrow, easing y toward
    /// arrowDestinationVertical during steps 5 and 9.
    /// </summary>
    public virtual IEnumerator AnimateArrowVertical()
    {
        Transform arrowTransform;
        Vector3 arrowPosition;
        TutorialArrowVertical.guiTexture.enabled = true;
        arrowTransform = null;
        arrowTransform = TutorialArrowVertical.transform;
        if (tutorialStep == 5)
        {
            arrowAnimatingVertical = true;
            while (tutorialStep == 5 && isTutorialOn) {
                arrowPosition = arrowTransform.position;
                arrowPosition.y = Mathf.Lerp(arrowTransform.position.y, arrowDestinationVertical, Time.deltaTime * 4 / slowMoFactor);
                arrowTransform.position = arrowPosition;
                yield return new WaitForSeconds(0.016f);
            }
            arrowAnimatingVertical = false;
        }
        if (tutorialStep == 9)
        {
            arrowAnimatingVertical = true;
            while (tutorialStep == 9 && isTutorialOn) {
                arrowPosition = arrowTransform.position;
                arrowPosition.y = Mathf.Lerp(arrowTransform.position.y, arrowDestinationVertical, Time.deltaTime * 4 / slowMoFactor);
                arrowTransform.position = arrowPosition;
                yield return new WaitForSeconds(0.016f);
            }
            arrowAnimatingVertical = false;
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
    /// Turning the tutorial on forces normal speed, zooms out and shows the text for the current
    /// step. Turning it off fades out whichever arrow and trigger images are showing.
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
            tutorialText.guiTexture.enabled = true;
            if (zoomedIn)
            {
                StartCoroutine_Auto(Zoom());
            }
            TutorialStep(tutorialStep);
        }
        else
        {
            isTutorialOn = false;
            tutorialText.guiTexture.enabled = false;
            GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
            if (TutorialArrow.guiTexture.enabled)
            {
                StartCoroutine_Auto(FadeOutGUITexture(TutorialArrow));
            }
            if (TutorialArrowVertical.guiTexture.enabled)
            {
                StartCoroutine_Auto(FadeOutGUITexture(TutorialArrowVertical));
            }
            if (TutorialTrigger.guiTexture.enabled)
            {
                StartCoroutine_Auto(FadeOutGUITexture(TutorialTrigger));
            }
        }
    }
    
    /// <summary>
    /// triggerHeldDown and the active texture are set even when firing is blocked; release restores
    /// the texture.
    /// </summary>
    public virtual void CheckFireButton()
    {
        if (GUIFireButton.guiTexture.HitTest(fingerPos))
        {
            triggerHeldDown = true;
            if (!isBusy && !isFiring)
            {
                FireFromButton();
            }
            GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
        }
    }
    
    /// <summary>
    /// With the round in fire position it launches; otherwise it counts the request (see
    /// requestNum). Both the fire button and a shake lead here, and the busy and firing flags are
    /// checked again for direct callers.
    /// </summary>
    public virtual void FireFromButton()
    {
        if (!isBusy && !isFiring)
        {
            if (missileInFirePosition)
            {
                PrepFireGun();
            }
            else
            {
                if (requestNum < 5)
                {
                    requestNum++;
                    audio.PlayOneShot(emptyClick);
                }
                else
                {
                    if (!unlimitedAmmo)
                    {
                        audio.PlayOneShot(fireDenied);
                        requestNum = 0;
                    }
                }
            }
        }
    }
    
    public virtual void CheckFollowMode()
    {
        if (followIndicator.guiTexture.HitTest(fingerPos))
        {
            ToggleFollowMode();
        }
    }
    
    /// <summary>
    /// Turning follow off clears the follow offset. If the camera had swung, it also restores a
    /// round in limited-ammo mode and rebuilds the wall, making its rigidbodies kinematic so the
    /// "Rebuild" animation moves the bricks without physics acting on them. Turning follow on
    /// swings the camera at once only if grenadeLaunched is set and the view isn't zoomed;
    /// otherwise FireGun does it at the next launch.
    /// </summary>
    public virtual void ToggleFollowMode()
    {
        Component[] rigidbodies;
        Vector3 cameraAngles;
        if (followingGrenade)
        {
            followingGrenade = false;
            grenadeLaunched = false;
            grenadeFollowOffset = 0f;
            cameraControlScript.grenadeOffset = 0f;
            if (cameraHasFollowed)
            {
                if (!unlimitedAmmo)
                {
                    StartCoroutine_Auto(MissileAppear());
                }
                rigidbodies = wallV2.GetComponentsInChildren(typeof(Rigidbody));
                for (int i = 0; i < rigidbodies.Length; i++) ((Rigidbody)rigidbodies[i]).isKinematic = true;
                wallV2.animation.Play("Rebuild");
            }
            cameraHasFollowed = false;
            followIndicator.guiTexture.texture = followNO;
            if (viewNormal)
            {
                cameraAngles = mainCamera.transform.localEulerAngles;
                cameraAngles.y = 0f;
                mainCamera.transform.localEulerAngles = cameraAngles;
            }
            else
            {
                cameraAngles = mainCamera.transform.localEulerAngles;
                cameraAngles.y = 180f;
                mainCamera.transform.localEulerAngles = cameraAngles;
            }
            cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
            audio.PlayOneShot(menuSound1);
        }
        else
        {
            followingGrenade = true;
            followIndicator.guiTexture.texture = followYES;
            if (followingGrenade && !zoomedIn && grenadeLaunched)
            {
                cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
                cameraHasFollowed = true;
                if (viewNormal)
                {
                    grenadeFollowOffset = 18.56f;
                    cameraControlScript.grenadeOffset = 18.56f;
                    viewHeightOffset = -0.0167f;
                    cameraAngles = mainCamera.transform.localEulerAngles;
                    cameraAngles.y = 48f;
                    mainCamera.transform.localEulerAngles = cameraAngles;
                }
                else
                {
                    grenadeFollowOffset = 17.247f;
                    cameraControlScript.grenadeOffset = 17.247f;
                    viewHeightOffset = 0.0167f;
                    cameraAngles = mainCamera.transform.localEulerAngles;
                    cameraAngles.y = 120f;
                    mainCamera.transform.localEulerAngles = cameraAngles;
                }
            }
            audio.PlayOneShot(menuSound2);
        }
    }
    
    public virtual void CheckReloadButton()
    {
    }
    
    /// <summary>
    /// Empties the clip display at once. If nothing is busy, it plays the reload animation with two
    /// sounds 1.15 s apart and shows the full clip; either way the tutorial returns to step 1.
    /// </summary>
    public virtual IEnumerator Reload()
    {
        ammo = 0;
        UpdateClip();
        if (!isBusy && !isFiring)
        {
            isBusy = true;
            gunBody.animation.Rewind("Reload");
            gunBody.animation.Play("Reload");
            audio.PlayOneShot(reload1);
            yield return new WaitForSeconds(1.15f);
            audio.PlayOneShot(reload2);
            clipFull.active = true;
            isBusy = false;
        }
        valveRotationQuotient = 0f;
        TutorialStep(1);
    }
    
    public virtual void CheckColliders()
    {
        RaycastHit hit;
        if (!isFiring)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            hit = default(RaycastHit);
            if (Physics.Raycast(ray, out hit, 5f))
            {
                Transform tempTransform = hit.transform as Transform;
            }
        }
    }
    
    /// <summary>
    /// Clears the fire-position flags before FireGun starts, so another fire request while it runs
    /// only counts as an empty attempt.
    /// </summary>
    public virtual void PrepFireGun()
    {
        missileInBarrel = false;
        missileInFirePosition = false;
        missileLaunched = true;
        StartCoroutine_Auto(FireGun());
    }
    
    /// <summary>
    /// Plays the fire animation for the current aim, bursts front smoke and hides the round. If
    /// follow mode is on and the view isn't zoomed, it swings the camera to the follow view. Half a
    /// second of real time later, LaunchMissile spawns the projectile.
    /// </summary>
    public virtual IEnumerator FireGun()
    {
        Vector3 cameraAngles;
        if (mortarMidPos)
        {
            gunBody.animation.Play("FireMid");
        }
        if (mortarLeftPos)
        {
            gunBody.animation.Play("FireLeft");
        }
        if (mortarRightPos)
        {
            gunBody.animation.Play("FireRight");
        }
        grenadeLaunched = true;
        StartCoroutine_Auto(EmitSmoke());
        missile.renderer.enabled = false;
        // Follow view: offset 18.56 and yaw 48 on the starting side, or 17.247 and yaw 120 on the
        // other side, the same values ToggleFollowMode uses.
        if (followingGrenade && !zoomedIn)
        {
            cameraHasFollowed = true;
            if (viewNormal)
            {
                grenadeFollowOffset = 18.56f;
                cameraControlScript.grenadeOffset = 18.56f;
                viewHeightOffset = -0.0167f;
                cameraAngles = mainCamera.transform.localEulerAngles;
                cameraAngles.y = 48f;
                mainCamera.transform.localEulerAngles = cameraAngles;
            }
            else
            {
                grenadeFollowOffset = 17.247f;
                cameraControlScript.grenadeOffset = 17.247f;
                viewHeightOffset = 0.0167f;
                cameraAngles = mainCamera.transform.localEulerAngles;
                cameraAngles.y = 120f;
                mainCamera.transform.localEulerAngles = cameraAngles;
            }
        }
        yield return new WaitForSeconds(0.5f * slowMoFactor);
        StartCoroutine_Auto(LaunchMissile());
        if (followingGrenade)
        {
            cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
        }
    }
    
    /// <summary>
    /// Spawns the projectile at fireGrenadeParent, parented to it, and picks a random y force by
    /// aim. The middle uses a float range of -13 to -10.75; left and right use Unity's integer
    /// overload, whose upper bound is exclusive, so left gets -18, -17 or -16 and right gets -10 or
    /// -9. The side push is randomSideMultiplier × 10, between -25 and 30 on z.
    /// </summary>
    public virtual IEnumerator LaunchMissile()
    {
        GameObject grenade;
        RPG7FindBricksTrigger FindBricksScript;
        float randomVelocityMultiplier;
        float randomHeightMultiplier;
        float randomSideMultiplier;
        grenade = null;
        grenade = Instantiate(FireGrenadePrefab, fireGrenadeParent.position, fireGrenadeParent.rotation) as GameObject;
        grenade.transform.parent = fireGrenadeParent;
        FindBricksScript = grenade.GetComponent(typeof(RPG7FindBricksTrigger)) as RPG7FindBricksTrigger;
        missileSpeed = 1.48f;
        randomVelocityMultiplier = 0f;
        if (mortarMidPos)
        {
            randomVelocityMultiplier = UnityEngine.Random.Range(-13f, -10.75f);
        }
        if (mortarLeftPos)
        {
            randomVelocityMultiplier = UnityEngine.Random.Range(-18, -15);
        }
        if (mortarRightPos)
        {
            randomVelocityMultiplier = UnityEngine.Random.Range(-10, -8);
        }
        randomHeightMultiplier = UnityEngine.Random.Range(0f, 2f);
        randomSideMultiplier = UnityEngine.Random.Range(-2.5f, 3f);
        // These two waits aren't multiplied by slowMoFactor, so in slow motion they last four
        // times as long in real seconds.
        yield return new WaitForSeconds(1f);
        audio.PlayOneShot(roundFalling);
        yield return new WaitForSeconds(0.5f);
        // Slow motion doubles the x and y constant force and the side push.
        if (!isSlowMo)
        {
            grenade.constantForce.force = new Vector3(5f, randomVelocityMultiplier, 0f);
            grenade.rigidbody.AddForce(new Vector3(0f, 0f, randomSideMultiplier * 10));
        }
        else
        {
            grenade.constantForce.force = new Vector3(10f, randomVelocityMultiplier * 2, 0f);
            grenade.rigidbody.AddForce(new Vector3(0f, 0f, randomSideMultiplier * 20));
        }
        if (isTutorialOn)
        {
            ToggleTutorialObjects();
        }
        // If SlideTouch clears justFired during the next wait because the player grabbed the
        // round, MissileAppear is skipped here.
        justFired = true;
        yield return new WaitForSeconds(1f * slowMoFactor);
        if (!unlimitedAmmo && !cameraHasFollowed && justFired)
        {
            StartCoroutine_Auto(MissileAppear());
        }
        // Unlimited ammo re-arms at once by restoring the fire-position flags instead of showing a
        // new round.
        if (unlimitedAmmo)
        {
            missileInFirePosition = true;
            missileInBarrel = true;
        }
    }
    
    /// <summary>
    /// Plays six brick sounds. The first gap is 0.2 to 0.5 s, then the gaps are 0.05 to 0.2 s, or
    /// 0.1 to 0.4 s in slow motion. The gaps are game seconds, so they stretch further with the
    /// time scale.
    /// </summary>
    public virtual IEnumerator BrickSounds()
    {
        float randomBrickTime = UnityEngine.Random.Range(0.2f, 0.5f);
        audio.PlayOneShot(bricksFall2);
        if (!isSlowMo)
        {
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(bricksFall1);
            randomBrickTime = UnityEngine.Random.Range(0.05f, 0.2f);
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(bricksFall2);
            randomBrickTime = UnityEngine.Random.Range(0.05f, 0.2f);
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(bricksFall1);
            randomBrickTime = UnityEngine.Random.Range(0.05f, 0.2f);
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(bricksFall1);
            randomBrickTime = UnityEngine.Random.Range(0.05f, 0.2f);
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(bricksFall1);
        }
        else
        {
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(bricksFall1);
            randomBrickTime = UnityEngine.Random.Range(0.1f, 0.4f);
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(bricksFall1);
            randomBrickTime = UnityEngine.Random.Range(0.1f, 0.4f);
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(bricksFall1);
            randomBrickTime = UnityEngine.Random.Range(0.1f, 0.4f);
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(bricksFall2);
            randomBrickTime = UnityEngine.Random.Range(0.1f, 0.4f);
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(bricksFall1);
        }
    }
    
    /// <summary>
    /// Turns the front smoke emitter on for 0.3 game seconds.
    /// </summary>
    public virtual IEnumerator EmitSmoke()
    {
        frontExplosiveSmoke.particleEmitter.emit = true;
        yield return new WaitForSeconds(0.3f);
        frontExplosiveSmoke.particleEmitter.emit = false;
    }
    
    /// <summary>
    /// After a one-second wait, shows the round again through the "RoundAppear" animation and
    /// clears roundLoaded and the fire-position flags, so it can be dragged again.
    /// </summary>
    public virtual IEnumerator MissileAppear()
    {
        yield return new WaitForSeconds(1f);
        roundLoaded = false;
        missile.renderer.enabled = true;
        missileLeftLocation = missileReturnLocation;
        missile.animation.Rewind("RoundAppear");
        missile.animation.Play("RoundAppear");
        missileInBarrel = false;
        missileInFirePosition = false;
    }
    
    /// <summary>
    /// Plays the "Fire" animation and marks the kick as back after 0.5 s; isMoving covers that
    /// time.
    /// </summary>
    public virtual IEnumerator CameraKickBack()
    {
        isMoving = true;
        gunBody.animation.Play("Fire");
        yield return new WaitForSeconds(0.5f);
        isMoving = false;
        isBack = true;
    }
    
    /// <summary>
    /// Plays "Return" at once if the kick has finished, otherwise after a 0.5 s wait; in both cases
    /// isBack clears 0.3 s later.
    /// </summary>
    public virtual IEnumerator CameraKickReturn()
    {
        if (isBack && !isMoving)
        {
            gunBody.animation.Play("Return");
            yield return new WaitForSeconds(0.3f);
            isBack = false;
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            gunBody.animation.Play("Return");
            yield return new WaitForSeconds(0.3f);
            isBack = false;
        }
    }
    
    /// <summary>
    /// Raises the camera's x to a threshold that climbs from 0 to 0.78 in 0.03 steps, one step per
    /// 0.016 s wait, about 27 steps. It only raises x, so a camera already past the threshold isn't
    /// pulled back.
    /// </summary>
    public virtual IEnumerator MoveCamera()
    {
        float i;
        Vector3 cameraPosition;
        i = 0f;
        while (i < 0.8f)
        {
            if (!(cameraTransform.position.x >= i))
            {
                cameraPosition = cameraTransform.position;
                cameraPosition.x = i;
                cameraTransform.position = cameraPosition;
            }
            yield return new WaitForSeconds(0.016f);
            i += 0.03f;
        }
    }
    
    /// <summary>
    /// Shows the clip image for 0 to 17 rounds; any other count leaves the image unchanged. With
    /// unlimited ammo, reaching 1 refills the count to 18 while the one-round image stays.
    /// </summary>
    public virtual void UpdateClip()
    {
        int currentAmmo = (int)ammo;
        if (currentAmmo == 0)
        {
            clipIndicator.guiTexture.texture = ammo0;
        }
        else if (currentAmmo == 1)
        {
            clipIndicator.guiTexture.texture = ammo1;
            if (unlimitedAmmo)
            {
                ammo = 18;
            }
        }
        else if (currentAmmo == 2)
        {
            clipIndicator.guiTexture.texture = ammo2;
        }
        else if (currentAmmo == 3)
        {
            clipIndicator.guiTexture.texture = ammo3;
        }
        else if (currentAmmo == 4)
        {
            clipIndicator.guiTexture.texture = ammo4;
        }
        else if (currentAmmo == 5)
        {
            clipIndicator.guiTexture.texture = ammo5;
        }
        else if (currentAmmo == 6)
        {
            clipIndicator.guiTexture.texture = ammo6;
        }
        else if (currentAmmo == 7)
        {
            clipIndicator.guiTexture.texture = ammo7;
        }
        else if (currentAmmo == 8)
        {
            clipIndicator.guiTexture.texture = ammo8;
        }
        else if (currentAmmo == 9)
        {
            clipIndicator.guiTexture.texture = ammo9;
        }
        else if (currentAmmo == 10)
        {
            clipIndicator.guiTexture.texture = ammo10;
        }
        else if (currentAmmo == 11)
        {
            clipIndicator.guiTexture.texture = ammo11;
        }
        else if (currentAmmo == 12)
        {
            clipIndicator.guiTexture.texture = ammo12;
        }
        else if (currentAmmo == 13)
        {
            clipIndicator.guiTexture.texture = ammo13;
        }
        else if (currentAmmo == 14)
        {
            clipIndicator.guiTexture.texture = ammo14;
        }
        else if (currentAmmo == 15)
        {
            clipIndicator.guiTexture.texture = ammo15;
        }
        else if (currentAmmo == 16)
        {
            clipIndicator.guiTexture.texture = ammo16;
        }
        else if (currentAmmo == 17)
        {
            clipIndicator.guiTexture.texture = ammo17;
        }
    }
    
    /// <summary>
    /// Raycasts up to 5 units from the main camera through the pointer and acts on the hit
    /// collider's name. On "MissileControl" the round follows the drag; on "BipodControl" the drag
    /// can change the aim. Nothing happens during a side change.
    /// </summary>
    public virtual IEnumerator SlideTouch()
    {
        Ray ray;
        RaycastHit hit;
        Vector3 ammoPosition;
        Vector3 ammoAngles;
        ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        hit = default(RaycastHit);
        if (Physics.Raycast(ray, out hit, 5f))
        {
            if (!movingToOtherSide)
            {
                if (hit.collider.name == "MissileControl" && !roundLoaded && !bipodTouched)
                {
                    bipodControl.active = false;
                    // On the first hit of a drag, it records the start point and clears justFired
                    // so LaunchMissile won't restore a round. It also resizes the magazine
                    // collider.
                    if (!ammoControlTouched)
                    {
                        ammoControlTouched = true;
                        ammoControlOriginalPosition = hit.point.y;
                        ammoControlOriginalPositionX = hit.point.x;
                        justFired = false;
                        magazineBoxCollider.size = new Vector3(0.3f, 0.3f, 0.05f);
                    }
                    ammoControlCurrentPosition = hit.point.y;
                    ammoControlCurrentPositionX = hit.point.x;
                    // For example, a pointer moved 0.25 world units up and 0.05 left gives offsets
                    // 2.5 and 0.5, so the round sits at local (-3.121, 0.744, -1).
                    ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10;
                    ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX) * -10f;
                    ammoTransform.localPosition = newAmmoReturnPosition + new Vector3(ammoControlOffsetX, ammoControlOffset, 0f);
                    ammoAngles = ammoTransform.localEulerAngles;
                    // The round tilts with its height by (y + 0.7) × 10 degrees: about -10.6° at
                    // the rest height -1.756 and 30° at y 2.3.
                    ammoAngles.z = (ammoTransform.localPosition.y + 0.7f) * 10;
                    ammoTransform.localEulerAngles = ammoAngles;
                    ammoPosition = ammoTransform.localPosition;
                    // Above local y 2 the camera moves to the loading view for the current side;
                    // at 2 or below it goes back.
                    if (!(ammoPosition.y <= 2f)) {
                        loadingRound = true;
                        cameraControlScript.loadingRound = true;
                        if (viewNormal)
                        {
                            loadRoundXOffset = -0.0184f;
                            loadRoundOffset = 0.655f;
                        }
                        else
                        {
                            loadRoundXOffset = -0.0552f;
                            loadRoundOffset = 0.6897f;
                        }
                    }
                    else
                    {
                        loadRoundXOffset = 0f;
                        loadingRound = false;
                    }
                    // The insert window is x strictly between -1.57 and -0.244 and y strictly
                    // between 2.72 and 4.151. Setting roundLoaded before the one-frame yield stops
                    // later SlideTouch runs from inserting again. The round then plays the insert
                    // animation for its aim, and FireGun runs one real second later.
                    if (!(ammoPosition.x <= -1.57f) && !(ammoPosition.x >= -0.244f) && !(ammoPosition.y >= 4.151f) && !(ammoPosition.y <= 2.72f) && !roundLoaded) {
                        loadingRound = false;
                        roundLoaded = true;
                        yield return null;
                        // Setting this true here means that once MissileAppear clears roundLoaded,
                        // Update won't start dropping the round because of a release made during
                        // the yield.
                        ammoOnscreen = true;
                        if (mortarMidPos)
                        {
                            missile.animation.Play("InsertRoundMid");
                        }
                        if (mortarLeftPos)
                        {
                            missile.animation.Play("InsertRoundLeft");
                        }
                        if (mortarRightPos)
                        {
                            missile.animation.Play("InsertRoundRight");
                        }
                        audio.PlayOneShot(gunShot);
                        yield return new WaitForSeconds(1f * slowMoFactor);
                        StartCoroutine_Auto(FireGun());
                    }
                }
                if (hit.collider.name == "BipodControl")
                {
                    // The bipod responds unless a round is both loaded and being dragged.
                    if (!roundLoaded || !ammoControlTouched)
                    {
                        if (!bipodTouched)
                        {
                            bipodTouchPosition = hit.point.x;
                            bipodTouched = true;
                        }
                        // Thresholds from the press start: middle to right needs more than 0.15 to
                        // the right, left to middle more than 0.05 right, right to middle any move
                        // left, and middle to left more than 0.1 left. Each change plays its slide
                        // animation and moves the front smoke emitter to a fixed spot for that
                        // aim. For example, from the middle a drag of 0.2 right aims right, and
                        // aiming back needs a new press.
                        bipodCalc = hit.point.x - bipodTouchPosition;
                        if (!(bipodCalc <= 0.15f) && mortarMidPos && bipodSlideVar == 1)
                        {
                            gunBody.animation.Play("SlideRight");
                            frontExplosiveSmoke.transform.position = new Vector3(0.04845f, 0.643f, -0.171f);
                            mortarRightPos = true;
                            mortarMidPos = false;
                            bipodSlideVar = 0;
                        }
                        if (!(bipodCalc <= 0.05f) && mortarLeftPos && bipodSlideVar == 1)
                        {
                            gunBody.animation.Play("LeftReturn");
                            frontExplosiveSmoke.transform.position = new Vector3(0.018f, 0.634f, -0.309f);
                            mortarLeftPos = false;
                            mortarMidPos = true;
                            bipodSlideVar = 0;
                        }
                        if (!(bipodCalc >= 0f) && mortarRightPos && bipodSlideVar == 1)
                        {
                            gunBody.animation.Play("RightReturn");
                            frontExplosiveSmoke.transform.position = new Vector3(0.018f, 0.634f, -0.309f);
                            mortarRightPos = false;
                            mortarMidPos = true;
                            bipodSlideVar = 0;
                        }
                        if (!(bipodCalc >= -0.1f) && mortarMidPos && bipodSlideVar == 1)
                        {
                            gunBody.animation.Play("SlideLeft");
                            frontExplosiveSmoke.transform.position = new Vector3(-0.0117f, 0.677f, -0.171f);
                            mortarLeftPos = true;
                            mortarMidPos = false;
                            bipodSlideVar = 0;
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// The integer Range excludes its upper bound, so rand is 0, 1 or 2 with equal chance and one
    /// of the three wheel sounds always plays.
    /// </summary>
    public virtual void PlayWheelSound()
    {
        int rand = UnityEngine.Random.Range(0, 3);
        if (rand == 0)
        {
            audio.PlayOneShot(wheel1);
        }
        else if (rand == 1)
        {
            audio.PlayOneShot(wheel2);
        }
        else if (rand == 2)
        {
            audio.PlayOneShot(wheel3);
        }
    }
    
    /// <summary>
    /// Stores the step. Steps 1 and 2 set the text texture and, when the tutorial is on, fade out
    /// any arrow or trigger image that is showing; other steps only store the number.
    /// </summary>
    public virtual void TutorialStep(int newStep)
    {
        tutorialStep = newStep;
        int currentStep = (int)tutorialStep;
        if (currentStep == 1)
        {
            tutorialText.guiTexture.texture = tutorialStep1;
            if (isTutorialOn)
            {
                if (TutorialArrow.guiTexture.enabled)
                {
                    StartCoroutine_Auto(FadeOut(TutorialArrow));
                }
                if (TutorialArrowVertical.guiTexture.enabled)
                {
                    StartCoroutine_Auto(FadeOut(TutorialArrowVertical));
                }
                if (TutorialTrigger.guiTexture.enabled)
                {
                    StartCoroutine_Auto(FadeOut(TutorialTrigger));
                }
            }
        }
        else if (currentStep == 2)
        {
            tutorialText.guiTexture.texture = tutorialStep2;
            if (isTutorialOn)
            {
                if (TutorialArrow.guiTexture.enabled)
                {
                    StartCoroutine_Auto(FadeOut(TutorialArrow));
                }
                if (TutorialArrowVertical.guiTexture.enabled)
                {
                    StartCoroutine_Auto(FadeOut(TutorialArrowVertical));
                }
                if (TutorialTrigger.guiTexture.enabled)
                {
                    StartCoroutine_Auto(FadeOut(TutorialTrigger));
                }
            }
        }
    }
    
    /// <summary>
    /// Fades the trigger image from alpha 0.5 toward 0 by 0.025 per frame, about 20 frames whatever
    /// the time scale. It then hides the image and restores alpha 0.5, so it shows at that alpha
    /// when enabled again.
    /// </summary>
    public virtual IEnumerator TriggerFade()
    {
        float i;
        Color color;
        i = 0.5f;
        while (i > 0)
        {
            color = TutorialTrigger.color;
            color.a = i;
            TutorialTrigger.color = color;
            yield return null;
            i -= 0.025f;
        }
        TutorialTrigger.guiTexture.enabled = false;
        color = TutorialTrigger.color;
        color.a = 0.5f;
        TutorialTrigger.color = color;
    }
    
    /// <summary>
    /// Same fade, hide and alpha restore as TriggerFade, for any GUITexture passed in.
    /// </summary>
    public virtual IEnumerator FadeOutGUITexture(GUITexture fadeOut)
    {
        float i;
        Color color;
        i = 0.5f;
        while (i > 0)
        {
            color = fadeOut.color;
            color.a = i;
            fadeOut.color = color;
            yield return null;
            i -= 0.025f;
        }
        fadeOut.guiTexture.enabled = false;
        color = fadeOut.color;
        color.a = 0.5f;
        fadeOut.color = color;
    }
    
    /// <summary>
    /// Enables the texture at alpha 0 and raises the alpha by 0.025 per frame, about 20 frames,
    /// ending at exactly 0.5.
    /// </summary>
    public virtual IEnumerator FadeInGUITexture(GUITexture fadeIn)
    {
        Color color = fadeIn.color;
        color.a = 0f;
        fadeIn.color = color;
        fadeIn.guiTexture.enabled = true;
        float i = 0f;
        while (i < 0.5f)
        {
            color = fadeIn.color;
            color.a = i;
            fadeIn.color = color;
            yield return null;
            i += 0.025f;
        }
        color = fadeIn.color;
        color.a = 0.5f;
        fadeIn.color = color;
    }
    
    /// <summary>
    /// Same fade-in as FadeInGUITexture.
    /// </summary>
    public virtual IEnumerator FadeIn(GUITexture fadeIn)
    {
        Color color = fadeIn.color;
        color.a = 0f;
        fadeIn.color = color;
        fadeIn.guiTexture.enabled = true;
        float i = 0f;
        while (i < 0.5f)
        {
            color = fadeIn.color;
            color.a = i;
            fadeIn.color = color;
            yield return null;
            i += 0.025f;
        }
        color = fadeIn.color;
        color.a = 0.5f;
        fadeIn.color = color;
    }
    
    /// <summary>
    /// Same fade-out as FadeOutGUITexture; TutorialStep uses this one.
    /// </summary>
    public virtual IEnumerator FadeOut(GUITexture fadeOut)
    {
        float i;
        Color color;
        i = 0.5f;
        while (i > 0)
        {
            color = fadeOut.color;
            color.a = i;
            fadeOut.color = color;
            yield return null;
            i -= 0.025f;
        }
        fadeOut.guiTexture.enabled = false;
        color = fadeOut.color;
        color.a = 0.5f;
        fadeOut.color = color;
    }
    
    /// <summary>
    /// Looks up the MortarCameraControl on the main camera and stores it for the many calls into
    /// the camera controller.
    /// </summary>
    public virtual void Main()
    {
        cameraControlScript = mainCamera.GetComponent(typeof(MortarCameraControl)) as MortarCameraControl;
    }
    
}
