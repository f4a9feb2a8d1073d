/*
 * Runs an interactive tripod-mounted launcher scene: it finds GUI objects and loads menu textures
 * in Awake, sets time, gravity and initial gun state in Start, then turns touches, keys and device
 * shakes into gun actions. Each frame Update handles input in three stages. On press it hit-tests
 * the GUI at fingerPos, or raycasts into scene colliders. While the finger is held, SlideTouch
 * drags the cover handles, ammo crate and tilt control. On release it commits the tilt and clears
 * the touch flags. The fire button, the trigger collider and a shake all reach FireGun, which
 * plays the fire animation, launches a grenade, emits smoke and flash, and marks the chamber
 * spent; the OpenCover, GetNewAmmo, LoadAmmoShort and Reload coroutines bring it back to a live
 * round. Coroutines coordinate through shared flags such as isFiring, isBusy, chambered,
 * chamberedIsSpent, rearCoverOpen and viewNormal. Timed waits set and clear these flags, and
 * slowMoFactor keeps those waits at a steady real-time pace.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ML20Constructor : MonoBehaviour
{
    /// <summary>
    /// Its animation component plays the Fire, Bump and BumpToplock clips; Start parents the muzzle
    /// flash under it.
    /// </summary>
    public GameObject gunBody;

    /// <summary>
    /// Plays the Appear, Load, LoadShort and Unload clips for the visible round; ToggleOtherSide
    /// moves its local z between ammoLoadParentZPosition and ammoLoadParentZPositionOtherSide.
    /// </summary>
    public GameObject ammoLoadingParent;

    public GameObject ammoLoading;

    public GameObject ammoLoadingWarhead;

    /// <summary>
    /// Ordered cover-handle frames, shown one at a time by PlayHandleFramesOpen (forwards) and
    /// PlayHandleFramesClose (backwards); both index element 0, so the array must not be empty.
    /// </summary>
    public GameObject[] handleFrames;

    /// <summary>
    /// Same frame sequence for the far side, used when viewNormal is false.
    /// </summary>
    public GameObject[] handleFramesOtherSide;

    public GameObject hatchClosed;

    public GameObject hatchOpen;

    public GameObject hatchClosedOtherSide;

    public GameObject hatchOpenOtherSide;

    public GameObject barrel;

    public GameObject barrelOtherSide;

    public GameObject pistonFront;

    public GameObject pistonBack;

    public GameObject pistonFrontOtherSide;

    public GameObject pistonBackOtherSide;

    /// <summary>
    /// LateUpdate aims the pistons and rods at these targets every frame after animation has run,
    /// so the linkage follows the tilted gun body.
    /// </summary>
    public Transform pistonLookAtObject;

    public Transform pistonLookAtObjectOtherSide;

    public Transform pistonTransform;

    public Transform pistonTransformOtherSide;

    public Transform pistonRodLookAtObject;

    public Transform pistonRodLookAtObjectOtherSide;

    public Transform pistonRodTransform;

    public Transform pistonRodTransformOtherSide;

    public GameObject pistonRodFront;

    public GameObject pistonRodBack;

    public GameObject pistonRodFrontOtherSide;

    public GameObject pistonRodBackOtherSide;

    public GameObject wheel;

    /// <summary>
    /// Committed wheel angle in degrees, clamped to -618.4..110.4; a tilt release adds the drag's
    /// wheelOffset to it.
    /// </summary>
    public float wheelCurrentRotation = 0f;

    public float wheelOffset = 0f;

    /// <summary>
    /// Converts tilt drag into wheel degrees. Tilt and wheel share the factor 250, so the wheel
    /// turns about 13.58 times as far as the body tilts: a drag of 0.02 tilts by 5 degrees and
    /// turns the wheel by 0.02*13.5847*250, about 67.9.
    /// </summary>
    public float wheelMultiplier = 13.5847f;

    public GameObject gunBack;

    public GameObject gunFront;

    public GameObject tripod;

    public GameObject tripodOtherSide;

    public GameObject tripodBack;

    public GameObject tripodBackOtherSide;

    public GameObject tripodCollidersParent;

    public GameObject tiltControlCollider;

    public GameObject triggerControlCollider;

    public GameObject shellEjectParent;

    public GameObject physicsShellPrefab;

    public GameObject physicsShellPrefab2;

    public GameObject physicsShellPrefab3;

    /// <summary>
    /// Switched off while the tilt control is dragged so they cannot block raycasts to TiltControl,
    /// and switched back on when the finger lifts.
    /// </summary>
    public GameObject[] tiltExclusionColliders;

    public GameObject handleBackCollider;

    /// <summary>
    /// World position of handleBackCollider, read 0.2 s after Start and again after every tilt
    /// release; a dragged ammo crate loads when it is within 0.02 of this point in both x and y.
    /// </summary>
    public Vector3 ammoLoadPosition;

    public GameObject newMuzzleFlash;

    public GameObject ammoControlCollider;

    public GameObject tripodColliders;

    public GameObject gunBodyColliders;

    public bool useRecoil;

    public GameObject rigidBricks;

    public GameObject FireGrenadePrefab;

    public Transform fireGrenadeParent;

    public Transform staticGrenadeParent;

    /// <summary>
    /// Legacy particle emitter that EmitSmoke switches on and tapers off after each shot.
    /// </summary>
    public ParticleEmitter muzzleSmoke;

    /// <summary>
    /// True for one second after each FireGrenade; ToggleFollowMode only swings the camera when
    /// this is set.
    /// </summary>
    public bool grenadeLaunched = false;

    /// <summary>
    /// When false, new grenades are hidden and their FindBricksTrigger has physics disabled.
    /// </summary>
    public bool followingGrenade = false;

    /// <summary>
    /// Set once the camera has swung to follow a grenade; turning follow mode off while it is set
    /// strips the brick rigidbodies and plays Rebuild.
    /// </summary>
    public bool cameraHasFollowed = false;

    public GameObject followIndicator;

    public Texture2D followYES;

    public Texture2D followNO;

    /// <summary>
    /// X offset added to the camera target in Update: 1.188 while following a grenade, 0 otherwise.
    /// </summary>
    public float grenadeFollowOffset = 0f;

    public float lidControlColliderReturnPosition;

    public float lidControlColliderLowPosition;

    public Camera mainCamera;

    /// <summary>
    /// Screen position captured on each press; every GUI HitTest uses it.
    /// </summary>
    public Vector3 fingerPos;

    /// <summary>
    /// Stays false until the first mouse-button release. Until then, presses, held input and the
    /// Escape and Menu keys are ignored, so the first tap only arms input.
    /// </summary>
    public bool firstTouch = false;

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

    public Texture2D unfilteredTexture;

    public Texture2D filteredTexture;

    public GameObject silencerAttachedGUI;

    public Texture2D silencerAttachedTexture;

    public Texture2D silencerDetachedTexture;

    public GameObject knifeAttachedGUI;

    public GUITexture tutorialText;

    public Texture2D tutorialStep1;

    public Texture2D tutorialStep2;

    public GUITexture TutorialArrow;

    public GUITexture TutorialArrowVertical;

    public GUITexture TutorialSlide;

    public GUITexture TutorialTrigger;

    /// <summary>
    /// TutorialStep reacts to steps 1 and 2; AnimateArrow loops while the step is 1 or 8, and
    /// AnimateArrowVertical while it is 4 or 5.
    /// </summary>
    public int tutorialStep = 1;

    public bool isTutorialOn = false;

    public bool arrowAnimating = false;

    public bool arrowAnimatingVertical = false;

    /// <summary>
    /// X position that AnimateArrow eases the arrow toward.
    /// </summary>
    public float arrowDestination;

    /// <summary>
    /// Y position that AnimateArrowVertical eases the vertical arrow toward.
    /// </summary>
    public float arrowDestinationVertical;

    public bool firstBulletFired = false;

    public bool waterCooled = true;

    public Transform cameraTransform;

    public GUITexture clipIndicator;

    /// <summary>
    /// Pixel coordinates recorded at press, release and while held.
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

    public AudioClip ammoBoxDrop;

    public AudioClip ammoBoxAttach;

    public AudioClip ammoChainAttach;

    public AudioClip coverOpenSound;

    public AudioClip coverCloseSound;

    /// <summary>
    /// True from a press on the fire button or the trigger collider until release; CheckAutoFire
    /// refires only while it is still true.
    /// </summary>
    public bool triggerHeldDown = false;

    /// <summary>
    /// True for 0.11 s after each release. A press inside that window keeps the old
    /// currentTapReference, so a ConstantFireTimer started by that press finds the counters unequal
    /// and does not refire.
    /// </summary>
    public bool autoFireHold = false;

    /// <summary>
    /// Guard held while a round is being loaded; it blocks the ammo-crate drag and a second
    /// LoadAmmoShort.
    /// </summary>
    public bool ammoIsLoading = false;

    public bool isSettingsMenu = false;

    public bool isAccessoriesMenu = false;

    public bool isSwiping = false;

    /// <summary>
    /// Set by triggerHold for 0.5 s after a shot; it blocks every fire path and the collider
    /// raycast on press.
    /// </summary>
    public bool isFiring = false;

    /// <summary>
    /// True only across the single frame a ToggleSettings coroutine spans; it blocks firing,
    /// reloading and reopening the menu during that frame.
    /// </summary>
    public bool isBusy = false;

    public bool userSliding = false;

    public bool triggerSliding = false;

    public bool movingToOtherSide = false;

    /// <summary>
    /// Firing needs chambered true and chamberedIsSpent false. FireGun sets the spent flag, and the
    /// reload paths end with chambered true and spent false.
    /// </summary>
    public bool chambered = false;

    public bool chamberedIsSpent = false;

    /// <summary>
    /// When true, the fire paths call FireGun without checking the chamber.
    /// </summary>
    public bool unlimitedAmmo = false;

    public bool regularThumbstick = false;

    public bool triggerPulledBack = false;

    public bool silenced = false;

    public bool knifeActive = false;

    public bool textureFiltered = false;

    /// <summary>
    /// Low-pass filtered acceleration, one field per axis; FixedUpdate compares raw input against
    /// these to detect a shake.
    /// </summary>
    public float myAccelerometer1;

    public float myAccelerometer2;

    public float myAccelerometer3;

    /// <summary>
    /// Time of the last accepted shake; shakes within 0.5 s of it are ignored.
    /// </summary>
    public float lastTime;

    /// <summary>
    /// Cleared on release; topLock chooses between the Bump and BumpToplock clips.
    /// </summary>
    public float topLockOffset = 0f;

    public bool rearCoverOpen = false;

    /// <summary>
    /// Which side of the gun is shown. It picks the renderer set, the handle frames, the piston
    /// transforms and the camera yaw (0 or 180, or 58 or 120 while following).
    /// </summary>
    public bool viewNormal = true;

    /// <summary>
    /// Camera target z offset: 0 on the normal side, 3.5 on the other side, 1.72 during the first
    /// part of a side switch.
    /// </summary>
    public float viewDifferentOffset = 0f;

    /// <summary>
    /// Camera target y lift: 0.175 during the first part of a side switch, 0 otherwise.
    /// </summary>
    public float viewHeightJumpOffset = 0f;

    /// <summary>
    /// True while a Zoom coroutine is stepping the field of view; further zoom taps are ignored
    /// meanwhile.
    /// </summary>
    public bool zooming = false;

    public bool zoomedIn = false;

    public bool zoomedOut = false;

    public bool isSlowMo = false;

    /// <summary>
    /// Set to 0.016 at normal speed and 0.01 in slow motion.
    /// </summary>
    public float animationFrameTime;

    public bool slideOffsetCalc = false;

    public bool triggerOffsetCalc = false;

    public bool hammerSoundHasTriggered = false;

    /// <summary>
    /// When set, a shake plays Bump instead of firing and clears the flag.
    /// </summary>
    public bool needsBump = false;

    public bool topLock = false;

    /// <summary>
    /// Records that the current drag has touched HandleControl; a drag from this collider onto
    /// HandleBackControl can open the cover.
    /// </summary>
    public bool handleTouched = false;

    /// <summary>
    /// X of the first hit on the handle collider touched most recently in this drag; the cover
    /// toggles once the finger moves 0.01 beyond it.
    /// </summary>
    public float handleTouchPosition;

    public bool handleMoving = false;

    /// <summary>
    /// True while OpenCover or CloseCover runs; handle gestures are ignored meanwhile.
    /// </summary>
    public bool coverOpening = false;

    public bool handleBackTouched = false;

    /// <summary>
    /// True during Reload so that the OpenCover it starts skips its own eject or unload step.
    /// </summary>
    public bool autoReloading = false;

    public bool lidControlTouched = false;

    public Vector2 lidControlOriginalPosition;

    public Vector2 lidControlCurrentPosition;

    public bool lidOpen = false;

    public bool ammoControlTouched = false;

    public Vector2 ammoControlOriginalPosition;

    public Vector2 ammoControlCurrentPosition;

    public bool ammoAttached = true;

    public Vector2 ammoControlOffset;

    /// <summary>
    /// Built as current hit minus first hit plus the crate's starting position, giving the crate's
    /// new x and y. Example: grabbed at (1.00, 0.50) with the crate at (2.0, 0.4); a finger at
    /// (1.10, 0.45) moves the crate to (2.10, 0.35).
    /// </summary>
    public Vector2 ammoControlAdjustedOffset;

    public Vector2 ammoCrateReturnPosition;

    public bool ammoOnscreen = true;

    public Transform ammoTransform;

    public float ammoAcceleration;

    public float ammoControlOffsetX;

    public float ammoControlOriginalPositionX;

    public float ammoControlCurrentPositionX;

    public float ammoCrateReturnPositionX;

    /// <summary>
    /// True once the Appear clip has finished and a round is waiting; tilt dragging is refused
    /// meanwhile.
    /// </summary>
    public bool newAmmoOnscreen = false;

    public float newAmmoCrateReturnPosition;

    public float newAmmoCrateReturnPositionX;

    public bool ammoAttaching = false;

    public float ammoChainLoadingPosition = -0.1547f;

    public float ammoChainLoadedPosition = -0.5932f;

    public bool ammoNeedsGuiding = false;

    public Vector3 muzzlePositionViewNormal = new Vector3(-8.8156f, 0.4414f, 0.2143f);

    public Vector3 muzzlePositionOtherSide = new Vector3(-8.522f, 0.4283f, -0.04524f);

    public bool newAmmoTouchedOnce = false;

    /// <summary>
    /// Largest size of the random negative z torque put on an ejected shell.
    /// </summary>
    public float rotationMultiplier = 5f;

    /// <summary>
    /// Forward force on ejected shells; doubled in slow motion.
    /// </summary>
    public float ejectionSpeed = 5f;

    public float bulletMoveDistance = 0.011f;

    public float moveSmoothing = 25f;

    public bool tiltControlTouched = false;

    public float tiltControlOriginalPosition;

    public float tiltControlCurrentPosition;

    public float tiltControlOffset;

    public float tiltControlAdjustedOffset;

    /// <summary>
    /// Gun body z angle as a signed value. Euler angles read back as 0..360, so readings above 9
    /// are reduced by 360: 350 becomes -10. FireGrenade also uses it for the vertical force.
    /// </summary>
    public float currentTiltAngle = 0f;

    /// <summary>
    /// Scales the vertical grenade force from the tilt: with a tilt of -20, -2*(-20-8) gives 56
    /// upward.
    /// </summary>
    public float tiltAngleMultiplier = -2;

    public bool tiltSliding = false;

    public float ammoLoadParentZPosition = -0.53f;

    public float ammoLoadParentZPositionOtherSide = 0.35f;

    /// <summary>
    /// Round counter. Every reload path sets it to 1. A shot clears chambered only when it is
    /// already 0, and otherwise takes one off. So after a reload the first shot leaves 0 with
    /// chambered still true but spent, and the next shot clicks empty until reloaded.
    /// </summary>
    public int ammo = 1;

    public int zoomDirection;

    public int zoomPivot = 0;

    /// <summary>
    /// Counts releases. currentTapReference copies it on press, so ConstantFireTimer refires only
    /// if no release happened during its 0.5 s wait.
    /// </summary>
    public int triggerTapReference = 0;

    public int currentTapReference = 0;

    public int ejectShellReference = 1;

    public int ejectBulletReference = 1;

    public float slideOffset = 0f;

    /// <summary>
    /// Read on release to set the let-go sound's volume.
    /// </summary>
    public float slideCalc;

    public float slideReturnPosition;

    public Vector3 slideReturnLocalPosition;

    public float triggerOffset = 0f;

    public float triggerCalc;

    public float triggerReturnPosition;

    /// <summary>
    /// Camera world position captured in Start; every camera target in this class is an offset from
    /// it.
    /// </summary>
    public Vector3 originalCameraPosition;

    /// <summary>
    /// 1 at normal speed, 0.25 in slow motion. WaitForSeconds counts scaled time, so waits are
    /// multiplied by it: 0.016*0.25 scaled seconds is still about 0.016 real seconds. Per-frame
    /// lerp rates are divided by it to undo the scaled deltaTime.
    /// </summary>
    public float slowMoFactor;

    public float inputAcceleration;

    public ML20CameraControl cameraControlScript;

    public AnimatedTextureUV newMuzzleAnimationScript;

    public Transform gunBodyTransform;

    public float speed = 5f;

    public Vector3 swipeVector = Vector3.zero;

    public float deceleration = 0.8f;

    /// <summary>
    /// Pool of shot sources used round-robin. Each shot stops and restarts only the next source, so
    /// a new shot does not cut off the sound of the one just before it.
    /// </summary>
    public AudioSource[] soundMaker;

    public AudioSource[] shellSoundMaker;

    /// <summary>
    /// Next pool index for soundMaker; it wraps to 0 after the last source.
    /// </summary>
    private int soundEmitter = 0;

    private int shellSoundEmitter = 0;

    /// <summary>
    /// On pause it sets the FlurryAndroid continue window to 120000 ms and ends the session; on
    /// resume it starts a session again.
    /// </summary>
    public virtual void OnApplicationPause(bool paused)
    {
        if (paused == true) {
            FlurryAndroid.setContinueSessionMillis(120000);
            FlurryAndroid.onEndSession();
        } else {
            FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
        }
    }
    
    /// <summary>
    /// Looks up scene GUI objects by hierarchy path and loads menu textures from Resources. Start
    /// and the menu handlers dereference these, so each path must exist.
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
        settingsButtonActiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-SettingsActive");
        settingsButtonInactiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-SettingsInactive");
        fireButtonActiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-FireActive");
        fireButtonInactiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-FireInactive");
        zoomButtonActiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-ZoomActive");
        zoomButtonInactiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-ZoomInactive");
        tutorialButtonActiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-TutorialActive");
        tutorialButtonInactiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-TutorialInactive");
        slowMo2DTexture = (Texture2D) Resources.Load("SimulatorGUI/Menu-MotionSlow");
        fastMo2DTexture = (Texture2D) Resources.Load("SimulatorGUI/Menu-MotionNormal");
        unlimitedAmmoTexture = (Texture2D) Resources.Load("SimulatorGUI/Menu-AmmoUnlimited");
        limitedAmmoTexture = (Texture2D) Resources.Load("SimulatorGUI/Menu-AmmoLimited");
        regularControlTexture = (Texture2D) Resources.Load("SimulatorGUI/Menu-ThumbstickRegular");
        invertedControlTexture = (Texture2D) Resources.Load("SimulatorGUI/Menu-ThumbstickInverted");
    }
    
    public virtual void Start()
    {
        // Fixed step of 0.02 s and a scene-wide downward gravity of 1 unit, which every rigidbody
        // here uses, including grenades and shells.
        Time.fixedDeltaTime = 0.02f;
        Physics.gravity = new Vector3(0f, -1f, 0f);
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        originalCameraPosition = mainCamera.transform.position;
        slowMoGUI.guiTexture.texture = fastMo2DTexture;
        ammo = 1;
        unlimitedAmmo = false;
        userSliding = false;
        triggerSliding = false;
        triggerPulledBack = false;
        // ammoLoadPosition is captured only after this coroutine's 0.2 s wait, not in Start
        // itself.
        StartCoroutine_Auto(cacheReturnPosition());
        cameraTransform = mainCamera.transform;
        Debug.Log(("Camera return Position is " + originalCameraPosition));
        isSettingsMenu = false;
        settingsMenuGUI.guiTexture.enabled = false;
        slowMoGUI.guiTexture.enabled = false;
        unlimitedAmmoGUI.guiTexture.enabled = false;
        thumbstickControlGUI.guiTexture.enabled = false;
        // GetFloat returns 0 for a missing key, so a first run falls into the regular branch; only
        // a stored -1 selects inverted.
        float savedDirection = PlayerPrefs.GetFloat("thumbstickDirection");
        if (savedDirection == -1f) {
            Debug.Log("Using Inverted Thumbstick");
            cameraControlScript.thumbstickDirection = -1f;
            thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
            regularThumbstick = false;
        } else {
            Debug.Log("Using Regular Thumbstick");
            cameraControlScript.thumbstickDirection = 1f;
            thumbstickControlGUI.guiTexture.texture = regularControlTexture;
            regularThumbstick = true;
        }
        // Reparents these parts under the gun body so they follow its tilt.
        newMuzzleFlash.transform.parent = gunBody.transform;
        ammoControlCollider.transform.parent = ammoTransform;
        pistonRodLookAtObject.transform.parent = gunBodyTransform;
        pistonRodLookAtObjectOtherSide.transform.parent = gunBodyTransform;
        gunBodyColliders.transform.parent = gunBodyTransform;
        shellEjectParent.transform.parent = gunBodyTransform;
        tripodCollidersParent.transform.parent = gunBodyTransform;
        fireGrenadeParent.transform.parent = gunBodyTransform;
        muzzleSmoke.transform.parent = gunBodyTransform;
        Time.timeScale = 1f;
        slowMoFactor = 1f;
        // The scene starts with a live round chambered and ammo at 1.
        chambered = true;
    }

    public virtual IEnumerator cacheReturnPosition()
    {
        yield return new WaitForSeconds(0.2f);
        Debug.Log(("slide Returnb Position is " + slideReturnPosition));
        Debug.Log(("Trigger Return Position is " + triggerReturnPosition));
        lidControlColliderReturnPosition = -11.77f;
        lidControlColliderLowPosition = -11.8f;
        ammoLoadPosition = handleBackCollider.transform.position;
    }
    
    public virtual void FixedUpdate()
    {
        // Each step keeps 90% of the old filtered value, so raw minus filtered is the sudden
        // change. Example: readings steady at 0, then x jumps to 3: the filter moves to 0.3, delta
        // is 2.7, and 2.7 is at least 2.2, so it counts as a shake.
        myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
        myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
        myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
        float deltaX = Input.acceleration.x - myAccelerometer1;
        float deltaY = Input.acceleration.y - myAccelerometer2;
        float deltaZ = Input.acceleration.z - myAccelerometer3;
        float shakeMagnitude = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
        if (!(shakeMagnitude < 2.2f)) {
            // Half-second debounce; lastTime is updated even when neither action runs because the
            // gun is busy.
            if (!(Time.time <= lastTime + 0.5f)) {
                if (!needsBump && !isFiring && !isBusy) {
                    FireFromButton();
                }
                if (needsBump) {
                    needsBump = false;
                    StartCoroutine_Auto(Bump());
                }
                lastTime = Time.time;
            }
        }
    }
    
    public virtual void Update()
    {
        // Constant true, compared against userSliding and assigned to the exclusion colliders.
        bool alwaysTrue = true;
        // Three camera modes: normal (eases to the follow and side offsets), zoom flag set without
        // zoomedIn (eases to x offset 0.23), and zoomed in (eases z only).
        if (!zoomedIn && !zoomedOut) {
            // Vector3 inequality in Unity is approximate, so easing stops once the camera is
            // within a tiny distance of the target. Easing is also skipped entirely while silenced
            // or knifeActive is set.
            if (mainCamera.transform.position != 
                originalCameraPosition + new Vector3(grenadeFollowOffset, 0f, viewDifferentOffset) &&
                !(silenced || knifeActive)) {
                // Moves a fraction of the remaining distance each frame: at 60 fps and normal
                // speed, about 0.0167*25, roughly 42%.
                cameraTransform.position = Vector3.Lerp(cameraTransform.position, 
                    originalCameraPosition + new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset),
                    Time.deltaTime * 25 / slowMoFactor);
            }
        } else {
            if (!zoomedIn) {
                if (mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f, 0f, viewDifferentOffset)) {
                    cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), 
                        Time.deltaTime * 25 / slowMoFactor);
                }
            } else {
                // When zoomed in only z is eased, so x and y stay as the camera control left them.
                if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset) {
                    float z = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
                    Vector3 cameraPosition = cameraTransform.position;
                    cameraPosition.z = z;
                    cameraTransform.position = cameraPosition;
                }
            }
        }
        // Restores normal time, stores the scene to load next, and loads the Loading scene.
        if (Input.GetKeyUp(KeyCode.Escape) && firstTouch) {
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.033f;
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }
        if (Input.GetKeyUp(KeyCode.Menu) && firstTouch) {
            audio.PlayOneShot(menuSound1);
            StartCoroutine_Auto(ToggleSettings());
        }
        if (Input.GetMouseButtonDown(0) && firstTouch) {
            fingerPos = Input.mousePosition;
            downX = (int) Input.mousePosition.x;
            downY = (int) Input.mousePosition.y;
            // In the settings panel only the menu checks run. StartCoroutine runs a coroutine up
            // to its first yield at once, so if CheckCloseSettings starts ToggleSettings,
            // isSettingsMenu is already false and isBusy true when CheckSettings runs next, and
            // the menu is not reopened in the same tap.
            if (!isSettingsMenu) {
                CheckTutorial();
                CheckZoom();
                CheckSettings();
                CheckFireButton();
                CheckReloadButton();
                CheckFollowMode();
                CheckColliders();
                CheckOtherSide();
            } else {
                if (isAccessoriesMenu) {
                    CheckSettings();
                    CheckCloseSettings();
                    CheckBackToGunSelection();
                } else {
                    CheckSlowMo();
                    CheckLimitedAmmo();
                    CheckThumbstick();
                    CheckCloseSettings();
                    CheckSettings();
                    CheckBackToGunSelection();
                }
            }
        }
        if (Input.GetMouseButtonUp(0)) {
            if (firstTouch) {
                // A release always advances the tap counter and opens the short AutoFireHold
                // window, even in the settings menu.
                triggerTapReference++;
                triggerHeldDown = false;
                StartCoroutine_Auto(AutoFireHold());
                upX = (int) Input.mousePosition.x;
                upY = (int) Input.mousePosition.y;
                GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
                if (!isSettingsMenu) {
                    if (userSliding == alwaysTrue) {
                        // Let-go volume comes from how far the slide was pulled: -slideCalc
                        // clamped to 0..0.08 and scaled to 0..1, so a slideCalc of -0.04 plays at
                        // 0.5.
                        float letGoVolume = -slideCalc;
                        letGoVolume = Mathf.Clamp(letGoVolume, 0f, 0.08f);
                        letGoVolume /= 0.08f;
                        userSliding = false;
                        audio.PlayOneShot(letGo, letGoVolume);
                        topLock = false;
                        topLockOffset = 0f;
                        // A completed pull with the hammer sound heard chambers a round if ammo
                        // remains.
                        if (hammerSoundHasTriggered) {
                            if (ammo == 0) {
                                chambered = false;
                            }
                            if (ammo > 0) {
                                chambered = true;
                                ammo--;
                            }
                        }
                        hammerSoundHasTriggered = false;
                    }
                    triggerOffsetCalc = false;
                    triggerPulledBack = false;
                    handleTouched = false;
                    handleBackTouched = false;
                    ammoControlTouched = false;
                    // Tilt release: stores the signed body angle for firing and for the camera,
                    // re-reads the load point now that the body has moved, and commits the wheel
                    // rotation.
                    if (tiltControlTouched) {
                        tiltControlTouched = false;
                        currentTiltAngle = gunBodyTransform.localEulerAngles.z;
                        if (!(currentTiltAngle <= 9f)) {
                            currentTiltAngle -= 360;
                        }
                        cameraControlScript.tiltAmount = currentTiltAngle;
                        ammoLoadPosition = handleBackCollider.transform.position;
                        wheelCurrentRotation = Mathf.Clamp(wheelCurrentRotation + wheelOffset, -618.4f, 110.4f);
                        int i = 0;
                        GameObject[] colliders = tiltExclusionColliders;
                        int count = colliders.Length;
                        for (; i < count; i++) {
                            colliders[i].active = alwaysTrue;
                        }
                    }
                    // Turns back on the colliders that an ammo-crate drag switched off.
                    tripodColliders.SetActiveRecursively(true);
                    gunBodyColliders.SetActiveRecursively(true);
                }
            } else {
                firstTouch = true;
            }
        }
        // While held outside the menu, SlideTouch raycasts every frame, so drags are tracked
        // continuously.
        if (Input.GetMouseButton(0) && firstTouch) {
            mouseX = (int) Input.mousePosition.x;
            mouseY = (int) Input.mousePosition.y;
            if (!isSettingsMenu) {
                SlideTouch();
            }
        }
    }
    
    /// <summary>
    /// Runs after animation so the piston aim uses this frame's animated positions; only the
    /// visible side is updated.
    /// </summary>
    public virtual void LateUpdate()
    {
        if (viewNormal) {
            pistonTransform.LookAt(pistonLookAtObject);
            pistonRodTransform.LookAt(pistonRodLookAtObject);
        } else {
            pistonTransformOtherSide.LookAt(pistonLookAtObjectOtherSide);
            pistonRodTransformOtherSide.LookAt(pistonRodLookAtObjectOtherSide);
        }
    }
    
    public virtual void CheckZoom()
    {
        if (GUIZoomButton.guiTexture.HitTest(fingerPos)) {
            if (!zooming) {
                StartCoroutine_Auto(Zoom());
                // A zoom tap also stops camera navigation for this touch.
                cameraControlScript.SetNavigate(false);
            } else {
                Debug.Log("ignored Zoom Command");
            }
        }
    }
    
    public virtual void CheckBackToGunSelection()
    {
        if (GUIControlSelectGun.guiTexture.HitTest(fingerPos)) {
            Time.fixedDeltaTime = 0.033f;
            Time.timeScale = 1f;
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }
    }

    /// <summary>
    /// Steps the field of view one degree per 0.016 real seconds. Zooming out goes 9 to 17 and then
    /// snaps to 18.25; zooming in goes 18.2 down to 11.2 and then snaps to 9.175. The zooming flag
    /// is held for the whole run.
    /// </summary>
    public virtual IEnumerator Zoom()
    {
        if (zoomedIn) {
            zooming = true;
            zoomedIn = false;
            cameraControlScript.zoomedIn = false;
            GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
            if (!silenced && !knifeActive) {
                cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
            } else {
                cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
            }
            for (float fieldOfView = 9; fieldOfView < 18; fieldOfView += 1) {
                mainCamera.fieldOfView = fieldOfView;
                yield return new WaitForSeconds(0.016f * slowMoFactor);
            }
            mainCamera.fieldOfView = 18.25f;
            zooming = false;
        } else {
            zooming = true;
            zoomedIn = true;
            cameraControlScript.zoomedIn = true;
            GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
            cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
            for (float fieldOfView = 18.2f; fieldOfView > 10; fieldOfView -= 1) {
                mainCamera.fieldOfView = fieldOfView;
                yield return new WaitForSeconds(0.016f * slowMoFactor);
            }
            mainCamera.fieldOfView = 9.175f;
            zooming = false;
        }
    }
    
    public virtual void CheckSlowMo()
    {
        if (slowMoGUI.guiTexture.HitTest(fingerPos)) {
            SlowMo();
            cameraControlScript.SetNavigate(false);
        }
    }
    
    /// <summary>
    /// Switches all time-dependent settings together: time scale, slowMoFactor, touch-pad factor,
    /// audio pitch, camera speed, frame time and fixed step, so they stay consistent with each
    /// other.
    /// </summary>
    public virtual void SlowMo()
    {
        if (isSlowMo) {
            audio.PlayOneShot(menuSound1);
            isSlowMo = false;
            newMuzzleAnimationScript.isSlowMo = false;
            cameraControlScript.moveTouchPad.slowMoFactor = 1f;
            slowMoGUI.guiTexture.texture = fastMo2DTexture;
            audio.pitch = 1f;
            Time.timeScale = 1f;
            slowMoFactor = 1f;
            cameraControlScript.speed = 1f;
            animationFrameTime = 0.016f;
            Time.fixedDeltaTime = 0.033f;
        } else {
            audio.PlayOneShot(menuSound2);
            isSlowMo = true;
            newMuzzleAnimationScript.isSlowMo = true;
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
        if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos)) {
            LimitAmmo();
            cameraControlScript.SetNavigate(false);
        }
    }
    
    /// <summary>
    /// Switching to unlimited also reloads, setting ammo to 1 and chambered true; switching back
    /// leaves the chamber as it is.
    /// </summary>
    public virtual void LimitAmmo()
    {
        if (unlimitedAmmo) {
            audio.PlayOneShot(menuSound1);
            unlimitedAmmo = false;
            unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture;
        } else {
            audio.PlayOneShot(menuSound2);
            unlimitedAmmo = true;
            unlimitedAmmoGUI.guiTexture.texture = unlimitedAmmoTexture;
            ammo = 1;
            chambered = true;
        }
    }
    
    public virtual void CheckThumbstick()
    {
        if (thumbstickControlGUI.guiTexture.HitTest(fingerPos)) {
            SetThumbstick();
            cameraControlScript.SetNavigate(false);
        }
    }
    
    /// <summary>
    /// Persists the choice under the key that Start reads, so it survives a restart.
    /// </summary>
    public virtual void SetThumbstick()
    {
        if (regularThumbstick) {
            audio.PlayOneShot(menuSound1);
            regularThumbstick = false;
            PlayerPrefs.SetFloat("thumbstickDirection", -1f);
            cameraControlScript.thumbstickDirection = -1f;
            thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
        } else {
            audio.PlayOneShot(menuSound2);
            regularThumbstick = true;
            PlayerPrefs.SetFloat("thumbstickDirection", 1f);
            cameraControlScript.thumbstickDirection = 1f;
            thumbstickControlGUI.guiTexture.texture = regularControlTexture;
        }
    }
    
    /// <summary>
    /// Hides the settings panel and its toggles and shows the accessories panel.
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
    
    public virtual void CheckFollowMode()
    {
        if (followIndicator.guiTexture.HitTest(fingerPos)) {
            StartCoroutine_Auto(ToggleFollowMode());
        }
    }
    
    /// <summary>
    /// Turning follow off resets the camera offset and yaw. If the camera had followed a grenade,
    /// it also destroys every brick rigidbody and plays Rebuild. Turning follow on swings the
    /// camera only when a grenade was launched in the last second and the view is not zoomed in.
    /// </summary>
    public virtual IEnumerator ToggleFollowMode()
    {
        if (followingGrenade) {
            followingGrenade = false;
            grenadeFollowOffset = 0f;
            if (cameraHasFollowed) {
                Component[] brickBodies = rigidBricks.GetComponentsInChildren(typeof(Rigidbody));
                int i = 0;
                Component[] bodies = brickBodies;
                int count = bodies.Length;
                for (; i < count; i++) {
                    UnityEngine.Object.Destroy((Rigidbody) bodies[i]);
                }
                rigidBricks.animation.Play("Rebuild");
            }
            cameraHasFollowed = false;
            followIndicator.guiTexture.texture = followNO;
            if (viewNormal) {
                Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
                cameraAngles.y = 0;
                mainCamera.transform.localEulerAngles = cameraAngles;
            } else {
                Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
                cameraAngles.y = 180;
                mainCamera.transform.localEulerAngles = cameraAngles;
            }
            audio.PlayOneShot(menuSound1);
            // Destroys at most one child named BoltFree(Clone) each frame, rechecking childCount
            // on every pass.
            for (int i = 0; i < fireGrenadeParent.transform.childCount; i++) {
                Transform bolt = fireGrenadeParent.transform.Find("BoltFree(Clone)");
                if (bolt) {
                    UnityEngine.Object.Destroy(bolt.gameObject);
                }
                yield return null;
            }
        } else {
            followingGrenade = true;
            followIndicator.guiTexture.texture = followYES;
            if (followingGrenade && !zoomedIn && grenadeLaunched) {
                cameraHasFollowed = true;
                if (viewNormal) {
                    grenadeFollowOffset = 1.188f;
                    Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
                    cameraAngles.y = 58;
                    mainCamera.transform.localEulerAngles = cameraAngles;
                } else {
                    grenadeFollowOffset = 1.188f;
                    Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
                    cameraAngles.y = 120;
                    mainCamera.transform.localEulerAngles = cameraAngles;
                }
            }
            audio.PlayOneShot(menuSound2);
        }
    }
    
    /// <summary>
    /// Eases the camera back toward its start position over 31 steps of 0.016 real seconds.
    /// </summary>
    public virtual IEnumerator ReturnCamera()
    {
        for (int i = 1; i < 32; i++) {
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
            yield return new WaitForSeconds(0.016f * slowMoFactor);
        }
    }
    
    public virtual void CheckSettings()
    {
        if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy) {
            StartCoroutine_Auto(ToggleSettings());
        }
    }
    
    /// <summary>
    /// Flips between the settings panel and the normal HUD. isBusy stays set until the next frame,
    /// so repeated taps in that frame do nothing. Opening the panel also turns the tutorial off.
    /// </summary>
    public virtual IEnumerator ToggleSettings()
    {
        isBusy = true;
        if (isSettingsMenu) {
            audio.PlayOneShot(menuSound1);
            isSettingsMenu = false;
            GUISettingsButton.guiTexture.texture = settingsButtonInactiveGUI;
            settingsMenuGUI.guiTexture.enabled = false;
            slowMoGUI.guiTexture.enabled = false;
            unlimitedAmmoGUI.guiTexture.enabled = false;
            thumbstickControlGUI.guiTexture.enabled = false;
            otherSideGUI.guiTexture.enabled = true;
            topMenuGUI.guiTexture.enabled = false;
        } else {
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
            if (isTutorialOn) {
                ToggleTutorialObjects();
            }
        }
        yield return null;
        isBusy = false;
    }
    
    public virtual void CheckCloseSettings()
    {
        // Closes when the tap lands outside the panel and not on the gun-select control, or when
        // it lands on the close control.
        if ((!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && 
            !GUIControlSelectGun.guiTexture.HitTest(fingerPos)) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos)) {
            StartCoroutine_Auto(ToggleSettings());
        }
    }
    
    public virtual void CheckOtherSide()
    {
        if (otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide) {
            StartCoroutine_Auto(ToggleOtherSide());
        }
    }
    
    /// <summary>
    /// Side switch in two stages. The camera first heads for a midpoint (z 1.72, lifted 0.175);
    /// after 0.25 real seconds the renderers swap and the final offsets are set. movingToOtherSide
    /// blocks another switch until 0.2 s later.
    /// </summary>
    public virtual IEnumerator ToggleOtherSide()
    {
        movingToOtherSide = true;
        if (viewNormal) {
            viewNormal = false;
            viewDifferentOffset = 1.72f;
            viewHeightJumpOffset = 0.175f;
            yield return new WaitForSeconds(0.25f * slowMoFactor);
            gunFront.renderer.enabled = false;
            gunBack.renderer.enabled = true;
            barrel.renderer.enabled = false;
            barrelOtherSide.renderer.enabled = true;
            if (rearCoverOpen) {
                hatchOpen.renderer.enabled = false;
                hatchOpenOtherSide.renderer.enabled = true;
            } else {
                hatchClosed.renderer.enabled = false;
                hatchClosedOtherSide.renderer.enabled = true;
            }
            pistonFront.renderer.enabled = false;
            pistonBack.renderer.enabled = false;
            pistonFrontOtherSide.renderer.enabled = true;
            pistonBackOtherSide.renderer.enabled = true;
            pistonRodFront.renderer.enabled = false;
            pistonRodBack.renderer.enabled = false;
            pistonRodFrontOtherSide.renderer.enabled = true;
            pistonRodBackOtherSide.renderer.enabled = true;
            tripod.renderer.enabled = false;
            tripodOtherSide.renderer.enabled = true;
            tripodBack.renderer.enabled = false;
            tripodBackOtherSide.renderer.enabled = true;
            wheel.renderer.enabled = false;
            Vector3 ammoParentPosition = ammoLoadingParent.transform.localPosition;
            ammoParentPosition.z = ammoLoadParentZPositionOtherSide;
            ammoLoadingParent.transform.localPosition = ammoParentPosition;
            if (isTutorialOn) {
                TutorialStep(tutorialStep);
            }
            // Yaw depends on whether the camera is following a grenade: 180 plain, 120 following.
            if (!cameraHasFollowed) {
                Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
                cameraAngles.y = 180;
                mainCamera.transform.localEulerAngles = cameraAngles;
            } else {
                Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
                cameraAngles.y = 120;
                mainCamera.transform.localEulerAngles = cameraAngles;
                grenadeFollowOffset = 1.188f;
            }
            viewDifferentOffset = 3.5f;
            viewHeightJumpOffset = 0;
            yield return new WaitForSeconds(0.2f);
            movingToOtherSide = false;
        } else {
            viewNormal = true;
            viewDifferentOffset = 1.72f;
            viewHeightJumpOffset = 0.175f;
            yield return new WaitForSeconds(0.25f * slowMoFactor);
            gunFront.renderer.enabled = true;
            gunBack.renderer.enabled = false;
            barrel.renderer.enabled = true;
            barrelOtherSide.renderer.enabled = false;
            if (rearCoverOpen) {
                hatchOpen.renderer.enabled = true;
                hatchOpenOtherSide.renderer.enabled = false;
            } else {
                hatchClosed.renderer.enabled = true;
                hatchClosedOtherSide.renderer.enabled = false;
            }
            pistonFront.renderer.enabled = true;
            pistonBack.renderer.enabled = true;
            pistonFrontOtherSide.renderer.enabled = false;
            pistonBackOtherSide.renderer.enabled = false;
            pistonRodFront.renderer.enabled = true;
            pistonRodBack.renderer.enabled = true;
            pistonRodFrontOtherSide.renderer.enabled = false;
            pistonRodBackOtherSide.renderer.enabled = false;
            tripod.renderer.enabled = true;
            tripodOtherSide.renderer.enabled = false;
            tripodBack.renderer.enabled = true;
            tripodBackOtherSide.renderer.enabled = false;
            wheel.renderer.enabled = true;
            Vector3 ammoParentPosition = ammoLoadingParent.transform.localPosition;
            ammoParentPosition.z = ammoLoadParentZPosition;
            ammoLoadingParent.transform.localPosition = ammoParentPosition;
            if (isTutorialOn) {
                TutorialStep(tutorialStep);
            }
            // Back on the normal side the yaw is 0 plain, or 58 while following.
            if (!cameraHasFollowed) {
                Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
                cameraAngles.y = 0;
                mainCamera.transform.localEulerAngles = cameraAngles;
            } else {
                Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
                cameraAngles.y = 58;
                mainCamera.transform.localEulerAngles = cameraAngles;
                grenadeFollowOffset = 1.188f;
            }
            viewDifferentOffset = 0;
            viewHeightJumpOffset = 0;
            yield return new WaitForSeconds(0.2f);
            movingToOtherSide = false;
        }
    }
    
    public virtual void CheckTutorial()
    {
        if (GUITutorialButton.guiTexture.HitTest(fingerPos)) {
            ToggleTutorialObjects();
            Debug.Log("Tutorial");
        }
    }
    
    /// <summary>
    /// Turning the tutorial on cancels slow motion and zoom first, then shows the current step.
    /// Turning it off hides the text and arrows and fades out any visible highlight.
    /// </summary>
    public virtual void ToggleTutorialObjects()
    {
        if (!isTutorialOn) {
            if (isSlowMo) {
                SlowMo();
            }
            isTutorialOn = true;
            tutorialText.guiTexture.enabled = true;
            if (zoomedIn) {
                StartCoroutine_Auto(Zoom());
            }
            TutorialStep(tutorialStep);
        } else {
            isTutorialOn = false;
            tutorialText.guiTexture.enabled = false;
            TutorialArrow.guiTexture.enabled = false;
            TutorialArrowVertical.guiTexture.enabled = false;
            if (TutorialTrigger.guiTexture.enabled) {
                StartCoroutine_Auto(FadeOut(TutorialTrigger));
            }
            if (TutorialSlide.guiTexture.enabled) {
                StartCoroutine_Auto(FadeOut(TutorialSlide));
            }
        }
    }
    
    /// <summary>
    /// Eases the arrow toward arrowDestination while the step stays at 1 or 8 and the tutorial is
    /// on; a step change or turning the tutorial off ends the loop.
    /// </summary>
    public virtual IEnumerator AnimateArrow()
    {
        TutorialArrow.guiTexture.enabled = true;
        Transform arrowTransform = TutorialArrow.transform;
        if (tutorialStep == 1) {
            arrowAnimating = true;
            while (tutorialStep == 1 && isTutorialOn) {
                float arrowX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, (Time.deltaTime * 4) / slowMoFactor);
                Vector3 arrowPosition = arrowTransform.position;
                arrowPosition.x = arrowX;
                arrowTransform.position = arrowPosition;
                yield return new WaitForSeconds(0.016f);
            }
            arrowAnimating = false;
        }
        if (tutorialStep == 8) {
            arrowAnimating = true;
            while (tutorialStep == 8 && isTutorialOn) {
                float arrowX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, (Time.deltaTime * 4) / slowMoFactor);
                Vector3 arrowPosition = arrowTransform.position;
                arrowPosition.x = arrowX;
                arrowTransform.position = arrowPosition;
                yield return new WaitForSeconds(0.016f);
            }
            arrowAnimating = false;
        }
    }
    
    /// <summary>
    /// Same easing on y toward arrowDestinationVertical, for steps 4 and 5.
    /// </summary>
    public virtual IEnumerator AnimateArrowVertical()
    {
        TutorialArrowVertical.guiTexture.enabled = true;
        Transform arrowTransformVertical = TutorialArrowVertical.transform;
        if (tutorialStep == 4) {
            arrowAnimatingVertical = true;
            while (tutorialStep == 4 && isTutorialOn) {
                float arrowY = Mathf.Lerp(arrowTransformVertical.position.y, arrowDestinationVertical, 
                    (Time.deltaTime * 4) / slowMoFactor);
                Vector3 arrowPosition = arrowTransformVertical.position;
                arrowPosition.y = arrowY;
                arrowTransformVertical.position = arrowPosition;
                yield return new WaitForSeconds(0.016f);
            }
            arrowAnimatingVertical = false;
        }
        if (tutorialStep == 5) {
            arrowAnimatingVertical = true;
            while (tutorialStep == 5 && isTutorialOn) {
                float arrowY = Mathf.Lerp(arrowTransformVertical.position.y, 
                    arrowDestinationVertical, (Time.deltaTime * 4) / slowMoFactor);
                Vector3 arrowPosition = arrowTransformVertical.position;
                arrowPosition.y = arrowY;
                arrowTransformVertical.position = arrowPosition;
                yield return new WaitForSeconds(0.016f);
            }
            arrowAnimatingVertical = false;
        }
    }
    
    public virtual void CheckFireButton()
    {
        if (GUIFireButton.guiTexture.HitTest(fingerPos)) {
            // Outside the AutoFireHold window, the press records the current tap count so a later
            // auto-fire check can tell whether the finger was lifted.
            if (!autoFireHold) {
                currentTapReference = triggerTapReference;
            }
            triggerHeldDown = true;
            if (!isBusy && !isFiring) {
                FireFromButton();
            }
        }
    }
    
    public virtual IEnumerator AutoFireHold()
    {
        autoFireHold = true;
        yield return new WaitForSeconds(0.11f);
        autoFireHold = false;
    }
    
    /// <summary>
    /// Shared by the fire button and shake. Unlike the trigger-collider path, it starts no
    /// ConstantFireTimer, so holding the button does not refire. An open rear cover blocks firing.
    /// </summary>
    public virtual void FireFromButton()
    {
        Debug.Log("Player Touched the GuiFireButton");
        if (!isBusy && !isFiring && !rearCoverOpen) {
            if (unlimitedAmmo) {
                FireGun();
            } else {
                if (chambered && !chamberedIsSpent) {
                    FireGun();
                    if (ammo == 0) {
                        chambered = false;
                    }
                    if (ammo > 0) {
                        ammo--;
                    }
                    StartCoroutine_Auto(triggerHold());
                } else {
                    Debug.Log("Not Chambered");
                    audio.PlayOneShot(emptyClick);
                }
            }
            GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
        }
    }
    
    /// <summary>
    /// Refires once after 0.5 s, and only if no release has advanced the tap counter meanwhile.
    /// </summary>
    public virtual IEnumerator ConstantFireTimer()
    {
        yield return new WaitForSeconds(0.5f);
        if (triggerTapReference == currentTapReference) {
            CheckAutoFire();
        }
    }
    
    /// <summary>
    /// Needs the trigger still held, no shot in progress, the cover closed and a live round.
    /// </summary>
    public virtual void CheckAutoFire()
    {
        if (triggerHeldDown && !isFiring && !rearCoverOpen) {
            if (chambered && !chamberedIsSpent) {
                FireGun();
                if (ammo == 0) {
                    chambered = false;
                }
                if (ammo > 0) {
                    ammo--;
                }
            } else {
                Debug.Log("Not Chambered");
                audio.PlayOneShot(emptyClick);
            }
        }
    }
    
    public virtual void CheckReloadButton()
    {
        if (GUIControlReload.guiTexture.HitTest(fingerPos)) {
            Debug.Log("Touched Reload");
            cameraControlScript.SetNavigate(false);
            if (!isBusy) {
                StartCoroutine_Auto(Reload());
            }
        }
    }
    
    /// <summary>
    /// Full automatic reload. With the cover closed it opens it, ejects a spent case or unloads a
    /// live round, shows a round if none is waiting, plays Load, marks a live round with ammo 1,
    /// and closes the cover. With the cover already open it just closes it over a live round, or
    /// loads a waiting round and then closes.
    /// </summary>
    public virtual IEnumerator Reload()
    {
        // Set before OpenCover starts so that coroutine skips its own eject or unload, which this
        // method does itself.
        autoReloading = true;
        if (!rearCoverOpen) {
            StartCoroutine_Auto(OpenCover());
            if (chambered) {
                if (chamberedIsSpent) {
                    StartCoroutine_Auto(EjectShell());
                    chambered = false;
                    chamberedIsSpent = false;
                    yield return new WaitForSeconds(0.5f);
                } else {
                    ammoLoading.renderer.enabled = true;
                    ammoLoadingWarhead.renderer.enabled = true;
                    ammoLoadingParent.animation.Play("Unload");
                    chambered = false;
                    yield return new WaitForSeconds(0.8f);
                }
            }
            // Skipped when another load is already in progress.
            if (!ammoIsLoading) {
                ammoIsLoading = true;
                ammoControlCollider.active = false;
                if (!newAmmoOnscreen) {
                    ammoLoading.renderer.enabled = true;
                    ammoLoadingWarhead.renderer.enabled = true;
                    ammoLoadingParent.animation.Play("Appear");
                    yield return new WaitForSeconds(0.5f);
                    newAmmoOnscreen = true;
                }
                if (newAmmoOnscreen) {
                    ammoLoadingParent.animation.Play("Load");
                    yield return new WaitForSeconds(1f);
                    audio.PlayOneShot(reload3);
                    ammoLoading.renderer.enabled = false;
                    ammoLoadingWarhead.renderer.enabled = false;
                    newAmmoOnscreen = false;
                    chambered = true;
                    ammo = 1;
                    chamberedIsSpent = false;
                    ammoIsLoading = false;
                }
            }
            if (rearCoverOpen) {
                StartCoroutine_Auto(CloseCover());
            }
            yield return new WaitForSeconds(0.1f);
            autoReloading = false;
        } else {
            if (chambered && !chamberedIsSpent) {
                StartCoroutine_Auto(CloseCover());
            } else {
                if (newAmmoOnscreen) {
                    ammoLoadingParent.animation.Play("Load");
                    yield return new WaitForSeconds(1f);
                    audio.PlayOneShot(reload3);
                    ammoLoading.renderer.enabled = false;
                    ammoLoadingWarhead.renderer.enabled = false;
                    newAmmoOnscreen = false;
                    chambered = true;
                    ammo = 1;
                    chamberedIsSpent = false;
                    ammoIsLoading = false;
                    if (rearCoverOpen) {
                        StartCoroutine_Auto(CloseCover());
                    }
                    yield return new WaitForSeconds(0.1f);
                    autoReloading = false;
                }
            }
        }
        // Always ends by returning the tutorial to step 1.
        autoReloading = false;
        TutorialStep(1);
    }
    
    /// <summary>
    /// Plays the handle frames and sound, then after 0.2 s ejects a spent case or unloads a live
    /// round and brings up a new round. It sets rearCoverOpen only after that work, and keeps
    /// coverOpening for a further 0.8 s. The tilt control stays off until CloseCover.
    /// </summary>
    public virtual IEnumerator OpenCover()
    {
        coverOpening = true;
        tiltControlCollider.active = false;
        StartCoroutine_Auto(PlayHandleFramesOpen());
        audio.PlayOneShot(coverOpenSound);
        yield return new WaitForSeconds(0.2f);
        if (!autoReloading && chambered) {
            if (chamberedIsSpent) {
                StartCoroutine_Auto(EjectShell());
                chambered = false;
                chamberedIsSpent = false;
                yield return new WaitForSeconds(0.5f);
                StartCoroutine_Auto(GetNewAmmo());
            } else {
                ammoLoading.renderer.enabled = true;
                ammoLoadingWarhead.renderer.enabled = true;
                ammoLoadingParent.animation.Play("Unload");
                chambered = false;
                yield return new WaitForSeconds(0.8f);
                StartCoroutine_Auto(GetNewAmmo());
                // Plays the next source in the shell pool and wraps the index at the pool's
                // length.
                shellSoundMaker[shellSoundEmitter].Stop();
                shellSoundMaker[shellSoundEmitter].Play();
                shellSoundEmitter++;
                if (shellSoundEmitter == shellSoundMaker.Length) {
                    shellSoundEmitter = 0;
                }
            }
        }
        TutorialStep(2);
        rearCoverOpen = true;
        yield return new WaitForSeconds(0.8f);
        coverOpening = false;
    }
    
    /// <summary>
    /// Shows the round, enables the ammo-crate collider for dragging, and marks the round as
    /// waiting after the 0.5 s Appear clip.
    /// </summary>
    public virtual IEnumerator GetNewAmmo()
    {
        ammoLoading.renderer.enabled = true;
        ammoLoadingWarhead.renderer.enabled = true;
        ammoControlCollider.active = true;
        ammoLoadingParent.animation.Play("Appear");
        yield return new WaitForSeconds(0.5f);
        newAmmoOnscreen = true;
    }
    
    /// <summary>
    /// rearCoverOpen clears 0.2 s in, so firing is possible before the animation ends; the tilt
    /// control comes back only at the end.
    /// </summary>
    public virtual IEnumerator CloseCover()
    {
        coverOpening = true;
        StartCoroutine_Auto(PlayHandleFramesClose());
        audio.PlayOneShot(coverCloseSound);
        yield return new WaitForSeconds(0.2f);
        rearCoverOpen = false;
        yield return new WaitForSeconds(0.8f);
        coverOpening = false;
        tiltControlCollider.active = true;
    }
    
    /// <summary>
    /// Shows one frame at a time. With 3 frames: frame 0 is shown, then each step hides the current
    /// frame and shows the next, and the last frame is left visible when hatchOpen appears.
    /// </summary>
    public virtual IEnumerator PlayHandleFramesOpen()
    {
        int frameIndex = 0;
        if (viewNormal) {
            hatchClosed.renderer.enabled = false;
            handleFrames[0].renderer.enabled = true;
            yield return null;
            foreach (GameObject frame in handleFrames) {
                if (frameIndex < handleFrames.Length - 1) {
                    frame.renderer.enabled = false;
                }
                if (frameIndex < handleFrames.Length - 1) {
                    handleFrames[frameIndex + 1].renderer.enabled = true;
                }
                yield return new WaitForSeconds(0.016f * slowMoFactor);
                frameIndex++;
            }
            hatchOpen.renderer.enabled = true;
        } else {
            hatchClosedOtherSide.renderer.enabled = false;
            handleFramesOtherSide[0].renderer.enabled = true;
            yield return null;
            foreach (GameObject frame in handleFramesOtherSide) {
                if (frameIndex < handleFramesOtherSide.Length - 1) {
                    frame.renderer.enabled = false;
                }
                if (frameIndex < handleFramesOtherSide.Length - 1) {
                    handleFramesOtherSide[frameIndex + 1].renderer.enabled = true;
                }
                yield return new WaitForSeconds(0.016f * slowMoFactor);
                frameIndex++;
            }
            hatchOpenOtherSide.renderer.enabled = true;
        }
    }
    
    /// <summary>
    /// Reverse order. With 3 frames: frame 2 is shown, then steps show 1 and then 0; the last pass
    /// finds frameNumber 0 and changes nothing, and finally the closed hatch appears and frame 0 is
    /// hidden.
    /// </summary>
    public virtual IEnumerator PlayHandleFramesClose()
    {
        int frameNumber = handleFrames.Length - 1;
        int index = 0;
        GameObject frame = null;
        if (viewNormal) {
            hatchOpen.renderer.enabled = false;
            handleFrames[handleFrames.Length - 1].renderer.enabled = true;
            yield return null;
            for (index = handleFrames.Length - 1; index >= 0; index--) {
                frame = handleFrames[index];
                if (frameNumber > 0) {
                    frame.renderer.enabled = false;
                }
                if (frameNumber > 0) {
                    handleFrames[frameNumber - 1].renderer.enabled = true;
                }
                yield return new WaitForSeconds(0.016f * slowMoFactor);
                frameNumber--;
            }
            hatchClosed.renderer.enabled = true;
            handleFrames[0].renderer.enabled = false;
        } else {
            hatchOpenOtherSide.renderer.enabled = false;
            handleFramesOtherSide[handleFrames.Length - 1].renderer.enabled = true;
            yield return null;
            for (index = handleFramesOtherSide.Length - 1; index >= 0; index--) {
                frame = handleFramesOtherSide[index];
                if (frameNumber > 0) {
                    frame.renderer.enabled = false;
                }
                if (frameNumber > 0) {
                    handleFramesOtherSide[frameNumber - 1].renderer.enabled = true;
                }
                yield return new WaitForSeconds(0.016f * slowMoFactor);
                frameNumber--;
            }
            hatchClosedOtherSide.renderer.enabled = true;
            handleFramesOtherSide[0].renderer.enabled = false;
        }
    }
    
    /// <summary>
    /// Resets ammo to 1 and replays the bump clip from its start; Rewind lets it restart even while
    /// already playing.
    /// </summary>
    public virtual IEnumerator Bump()
    {
        ammo = 1;
        audio.PlayOneShot(reload3);
        Debug.Log("Bumped");
        if (!topLock) {
            gunBody.animation.Rewind("Bump");
            gunBody.animation.Play("Bump");
        } else {
            gunBody.animation.Rewind("BumpToplock");
            gunBody.animation.Play("BumpToplock");
        }
        yield return new WaitForSeconds(0.3f);
    }
    
    public virtual void CheckColliders()
    {
        if (!isFiring) {
            // Casts a ray of 5 units from the camera through the touch and reacts only to the
            // collider named TriggerControl.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitInfo = default(RaycastHit);
            if (Physics.Raycast(ray, out hitInfo, 5f)) {
                if (hitInfo.collider.name == "TriggerControl") {
                    triggerHeldDown = true;
                    Debug.Log("Player Touched the trigger");
                    cameraControlScript.SetNavigate(false);
                    if (!autoFireHold) {
                        currentTapReference = triggerTapReference;
                    }
                    if (!isBusy && !isFiring && !rearCoverOpen) {
                        if (unlimitedAmmo) {
                            FireGun();
                        } else {
                            if (chambered && !chamberedIsSpent) {
                                FireGun();
                                // Only this trigger path arms the half-second auto-fire check.
                                StartCoroutine_Auto(ConstantFireTimer());
                                if (ammo == 0) {
                                    chambered = false;
                                }
                                if (ammo > 0) {
                                    ammo--;
                                }
                                if (unlimitedAmmo && needsBump) {
                                    chambered = false;
                                }
                                StartCoroutine_Auto(triggerHold());
                            } else {
                                Debug.Log("Not Chambered");
                                audio.PlayOneShot(emptyClick);
                            }
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Core shot shared by every fire path. It assumes the callers have checked the chamber, and
    /// sets chamberedIsSpent itself. It also starts the 0.5 s isFiring hold, a grenade, smoke and
    /// the flash or sound.
    /// </summary>
    public virtual void FireGun()
    {
        if (isTutorialOn && !firstBulletFired) {
            firstBulletFired = false;
            StartCoroutine_Auto(FadeOut(TutorialTrigger));
        }
        if (!unlimitedAmmo) {
            TutorialStep(2);
        }
        gunBody.animation.Rewind("Fire");
        gunBody.animation.Play("Fire");
        StartCoroutine_Auto(triggerHold());
        StartCoroutine_Auto(FireGrenade());
        UpdateClip();
        StartCoroutine_Auto(EmitSmoke());
        chamberedIsSpent = true;
        Flash();
    }
    
    /// <summary>
    /// Tapers the smoke over 3 s in four 0.75 s stages, then restores maxEmission to 15 for the
    /// next shot.
    /// </summary>
    public virtual IEnumerator EmitSmoke()
    {
        muzzleSmoke.emit = true;
        yield return new WaitForSeconds(0.75f);
        muzzleSmoke.maxEmission = 10f;
        yield return new WaitForSeconds(0.75f);
        muzzleSmoke.maxEmission = 5f;
        yield return new WaitForSeconds(0.75f);
        muzzleSmoke.maxEmission = 2f;
        yield return new WaitForSeconds(0.75f);
        muzzleSmoke.emit = false;
        muzzleSmoke.maxEmission = 15f;
    }
    
    /// <summary>
    /// Spawns the grenade at the launcher and reparents it to staticGrenadeParent so it no longer
    /// moves with the gun. Force: x is 380 times a random 1..1.15, y follows the tilt, z is a
    /// random side push. Example: multiplier 1.1 and tilt -20 give (418, 56, side). Slow motion
    /// doubles each part.
    /// </summary>
    public virtual IEnumerator FireGrenade()
    {
        grenadeLaunched = true;
        GameObject grenade = null;
        float randomVelocityMultiplier = 0f;
        float randomSideMultiplier = 0f;
        grenade = (UnityEngine.Object.Instantiate(FireGrenadePrefab, fireGrenadeParent.position, fireGrenadeParent.rotation) as GameObject);
        if (!followingGrenade) {
            grenade.renderer.enabled = false;
        }
        grenade.transform.parent = staticGrenadeParent;
        FindBricksTrigger bricksScript = (grenade.GetComponent(typeof(FindBricksTrigger)) as FindBricksTrigger);
        if (!followingGrenade) {
            bricksScript.disablePhysics = true;
        }
        randomVelocityMultiplier = UnityEngine.Random.Range(1f, 1.15f);
        randomSideMultiplier = UnityEngine.Random.Range(-1.8f, 1.8f);
        if (!isSlowMo) {
            grenade.rigidbody.AddForce(new Vector3(380f * 
                randomVelocityMultiplier, tiltAngleMultiplier * (currentTiltAngle - 8f), 
                randomSideMultiplier * 10f));
        } else {
            grenade.rigidbody.AddForce(new Vector3(760f * 
                randomVelocityMultiplier, tiltAngleMultiplier * (currentTiltAngle - 8f) * 
                2f, randomSideMultiplier * 20f));
        }
        // A newly fired grenade swings the camera to follow it when follow mode is on and the view
        // is not zoomed in.
        if (followingGrenade && !zoomedIn) {
            cameraHasFollowed = true;
            if (viewNormal) {
                grenadeFollowOffset = 1.188f;
                mainCamera.transform.localEulerAngles = new Vector3(0f, 58f, 0f);
            } else {
                grenadeFollowOffset = 1.188f;
                mainCamera.transform.localEulerAngles = new Vector3(0f, 120f, 0f);
            }
        }
        yield return new WaitForSeconds(1f);
        grenadeLaunched = false;
    }
    
    public virtual IEnumerator EjectShell()
    {
        GameObject ejectedShell = null;
        // The integer Range excludes its upper bound, so the result is 0, 1 or 2, choosing one of
        // the three shell prefabs.
        int randomShellInt = UnityEngine.Random.Range(0, 3);
        int switchValue;
        switchValue = randomShellInt;
        if (switchValue == 0) {
            ejectedShell = (UnityEngine.Object.Instantiate(physicsShellPrefab, shellEjectParent.transform.position, 
                shellEjectParent.transform.rotation) as GameObject);
        } else {
            if (switchValue == 1) {
                ejectedShell = (UnityEngine.Object.Instantiate(physicsShellPrefab2, shellEjectParent.transform.position, 
                    shellEjectParent.transform.rotation) as GameObject);
            } else {
                if (switchValue == 2) {
                    ejectedShell = (UnityEngine.Object.Instantiate(physicsShellPrefab3, shellEjectParent.transform.position, 
                        shellEjectParent.transform.rotation) as GameObject);
                }
            }
        }
        // Forward push plus random sideways spread and a random negative z spin. In slow motion
        // the push is doubled and the spread widens to y and z.
        if (!isSlowMo) {
            ejectedShell.rigidbody.AddForce(
                ejectedShell.transform.TransformDirection(Vector3.forward) * 
                ejectionSpeed + new Vector3(UnityEngine.Random.Range(-5.32f, 5.32f), 0f, 0f));
            ejectedShell.rigidbody.AddTorque(0f, 0f, 
                UnityEngine.Random.Range(-rotationMultiplier, 0f));
        } else {
            ejectedShell.rigidbody.AddForce(
                ejectedShell.transform.TransformDirection(Vector3.forward) * 2f * 
                ejectionSpeed + new Vector3((float) UnityEngine.Random.Range(-4, 4), (float) UnityEngine.Random.Range(-18, 18), 
                (float) UnityEngine.Random.Range(-18, 18)));
            ejectedShell.rigidbody.AddTorque(0f, 0f, 
                UnityEngine.Random.Range(-rotationMultiplier, 0f));
        }
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.6f, 1.1f));
    }
    
    public virtual void UpdateClip()
    {
    }
    
    /// <summary>
    /// A silenced shot plays only its one-shot sound. Otherwise it shows the muzzle flash, restarts
    /// the flash animation at frame 0, and plays the next source in the shot pool.
    /// </summary>
    public virtual void Flash()
    {
        if (silenced) {
            audio.PlayOneShot(silencedGunShot);
        } else {
            newMuzzleFlash.active = true;
            newMuzzleAnimationScript.animationIndex = 0;
            soundMaker[soundEmitter].Stop();
            soundMaker[soundEmitter].Play();
            soundEmitter++;
            if (soundEmitter == soundMaker.Length) {
                soundEmitter = 0;
            }
        }
    }
    
    public virtual void EjectBullet()
    {
    }
    
    /// <summary>
    /// Holds isFiring for 0.5 s of scaled time; several paths start it for one shot, and each copy
    /// clears the flag when its own wait ends.
    /// </summary>
    public virtual IEnumerator triggerHold()
    {
        isFiring = true;
        yield return new WaitForSeconds(0.5f);
        isFiring = false;
    }
    
    public virtual void SlideTouch()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hitInfo = default(RaycastHit);
        if (Physics.Raycast(ray, out hitInfo, 5f)) {
            // Cover gesture: a drag that touches HandleControl first, slides onto
            // HandleBackControl and then moves more than 0.01 in -x opens the cover. Starting on
            // the back collider and moving onto the front, then more than 0.01 in +x, closes it.
            if (hitInfo.collider.name == "HandleControl") {
                if (!handleTouched) {
                    handleTouched = true;
                    handleTouchPosition = hitInfo.point.x;
                }
                if (!coverOpening && handleBackTouched) {
                    if (!(hitInfo.point.x <= handleTouchPosition + 0.01f) && rearCoverOpen) {
                        StartCoroutine_Auto(CloseCover());
                    }
                }
            }
            if (hitInfo.collider.name == "HandleBackControl") {
                if (!handleBackTouched) {
                    handleBackTouched = true;
                    handleTouchPosition = hitInfo.point.x;
                }
                if (!coverOpening && handleTouched) {
                    if (!(hitInfo.point.x >= handleTouchPosition - 0.01f) && !rearCoverOpen) {
                        StartCoroutine_Auto(OpenCover());
                    }
                }
            }
            // Ammo drag: the first frame stores the grab point and the crate's position and turns
            // off the tripod and body colliders, so the ray keeps hitting the crate.
            if (hitInfo.collider.name == "AmmoControl" && !ammoIsLoading) {
                if (!ammoControlTouched) {
                    tripodColliders.SetActiveRecursively(false);
                    gunBodyColliders.SetActiveRecursively(false);
                    ammoControlOriginalPosition = hitInfo.point;
                    ammoControlTouched = true;
                    ammoCrateReturnPosition = ammoTransform.position;
                    Debug.Log(("OriginalPosition is " + ammoControlOriginalPosition));
                }
                ammoControlCurrentPosition = hitInfo.point;
                ammoControlOffset = ammoControlCurrentPosition - ammoControlOriginalPosition + ammoCrateReturnPosition;
                ammoTransform.position = 
                    new Vector3(ammoControlOffset.x, ammoControlOffset.y, ammoTransform.position.z);
                Vector3 position = ammoTransform.position;
                // Pitches the crate by height: (y-0.4)*-300 clamped to -30..0, so y 0.45 gives
                // -15, y 0.4 or lower gives 0, and y 0.5 or higher gives -30.
                float pitch = Mathf.Clamp((position.y - 0.4f) * -300, -30f, 0f);
                Vector3 ammoAngles = ammoTransform.localEulerAngles;
                ammoAngles.x = pitch;
                ammoTransform.localEulerAngles = ammoAngles;
                // Loads only when the crate is within 0.02 of ammoLoadPosition in both x and y, no
                // load is running and the cover is open.
                if (!(position.x <= ammoLoadPosition.x - 0.02f) && 
                    !(position.x >= ammoLoadPosition.x + 0.02f) && 
                    !(position.y <= ammoLoadPosition.y - 0.02f) && 
                    !(position.y >= ammoLoadPosition.y + 0.02f) && !ammoIsLoading && rearCoverOpen) {
                    StartCoroutine_Auto(LoadAmmoShort());
                }
            }
            // Tilt drag is refused while zoomed in or while a round is waiting to be loaded.
            if (hitInfo.collider.name == "TiltControl" && !zoomedIn && !newAmmoOnscreen) {
                if (!tiltControlTouched) {
                    tiltControlOriginalPosition = hitInfo.point.y;
                    tiltControlTouched = true;
                    currentTiltAngle = gunBodyTransform.localEulerAngles.z;
                    wheelOffset = 0f;
                    if (!(currentTiltAngle <= 9f)) {
                        currentTiltAngle -= 360;
                    }
                    Debug.Log(("OriginalPosition is " + tiltControlOriginalPosition));
                    int i = 0;
                    GameObject[] colliders = tiltExclusionColliders;
                    int count = colliders.Length;
                    for (; i < count; i++) {
                        colliders[i].active = false;
                    }
                }
                tiltControlCurrentPosition = hitInfo.point.y;
                tiltControlOffset = tiltControlCurrentPosition - tiltControlOriginalPosition;
                // 250 degrees per unit of vertical drag added to the starting angle, then clamped
                // to -45..8. Example: start -10 and a drag of 0.02 give -5.
                tiltControlAdjustedOffset = currentTiltAngle + tiltControlOffset * 250;
                float tiltAngle = Mathf.Clamp(tiltControlAdjustedOffset, -45f, 8f);
                Vector3 gunBodyAngles = gunBodyTransform.localEulerAngles;
                gunBodyAngles.z = tiltAngle;
                gunBodyTransform.localEulerAngles = gunBodyAngles;
                wheelOffset = tiltControlOffset * wheelMultiplier * 250f;
                float wheelRotation = Mathf.Clamp(wheelCurrentRotation + wheelOffset, -618.4f, 110.4f);
                Vector3 wheelAngles = wheel.transform.eulerAngles;
                wheelAngles.z = wheelRotation;
                wheel.transform.eulerAngles = wheelAngles;
            }
        }
    }
    
    /// <summary>
    /// Quick load for a dragged round: plays LoadShort, disables the crate collider, and after 0.4
    /// s marks a live round with ammo 1.
    /// </summary>
    public virtual IEnumerator LoadAmmoShort()
    {
        ammoIsLoading = true;
        ammoLoadingParent.animation.Play("LoadShort");
        ammoControlCollider.active = false;
        audio.PlayOneShot(reload3);
        yield return new WaitForSeconds(0.4f);
        ammoLoading.renderer.enabled = false;
        ammoLoadingWarhead.renderer.enabled = false;
        newAmmoOnscreen = false;
        chambered = true;
        ammo = 1;
        chamberedIsSpent = false;
        ammoIsLoading = false;
    }
    
    /// <summary>
    /// Step 1 shows the first text and fades in the trigger highlight, placed for the visible side;
    /// step 2 shows the second text and fades the highlight out. Other steps only record the
    /// number.
    /// </summary>
    public virtual void TutorialStep(int newStep)
    {
        int switchValue;
        tutorialStep = newStep;
        switchValue = tutorialStep;
        if (switchValue == 1) {
            tutorialText.guiTexture.texture = tutorialStep1;
            if (viewNormal) {
               TutorialTrigger.transform.position = new Vector3(0.2898791f, 0.4824385f, 1f);
            } else {
                TutorialTrigger.transform.position = new Vector3(0.698042f, 0.4824385f, 1f);
            }
            if (isTutorialOn && !TutorialTrigger.guiTexture.enabled) {
                StartCoroutine_Auto(FadeIn(TutorialTrigger));
            }
        } else {
            if (switchValue == 2) {
                tutorialText.guiTexture.texture = tutorialStep2;
                if (isTutorialOn && TutorialTrigger.guiTexture.enabled) {
                    StartCoroutine_Auto(FadeOut(TutorialTrigger));
                }
            }
        }
    }
    
    /// <summary>
    /// Frame-based fade from alpha 0 up to 0.5 in 0.025 steps, about 20 frames, ending exactly at
    /// 0.5.
    /// </summary>
    public virtual IEnumerator FadeIn(GUITexture fadeIn)
    {
        Color startColor = fadeIn.color;
        startColor.a = 0;
        fadeIn.color = startColor;
        fadeIn.guiTexture.enabled = true;
        for (float alpha = 0; alpha < 0.5f; alpha += 0.025f) {
            Color color = fadeIn.color;
            color.a = alpha;
            fadeIn.color = color;
            yield return null;
        }
        Color endColor = fadeIn.color;
        endColor.a = 0.5f;
        fadeIn.color = endColor;
    }
    
    /// <summary>
    /// Fades from 0.5 down over about 20 frames, disables the texture, then restores alpha 0.5 so
    /// the next enable or FadeIn starts from a known value.
    /// </summary>
    public virtual IEnumerator FadeOut(GUITexture fadeOut)
    {
        for (float alpha = 0.5f; alpha > 0; alpha -= 0.025f) {
            Color color = fadeOut.color;
            color.a = alpha;
            fadeOut.color = color;
            yield return null;
        }
        fadeOut.guiTexture.enabled = false;
        Color resetColor = fadeOut.color;
        resetColor.a = 0.5f;
        fadeOut.color = resetColor;
    }

    /// <summary>
    /// Finds the camera-control and muzzle-animation components and hides the flash; Start, Update
    /// and Flash dereference both scripts, so they must be set before those run.
    /// </summary>
    public virtual void Main()
    {
        cameraControlScript = (this.mainCamera.GetComponent(typeof(ML20CameraControl)) as ML20CameraControl);
        newMuzzleAnimationScript = (this.newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV);
        this.newMuzzleFlash.active = false;
    }
}
