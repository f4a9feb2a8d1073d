/*
 * Runs a touch-controlled mounted gun in a Unity scene. Awake and Start wire up scene objects and
 * GUI textures. Each Update then reads mouse or touch input, hit-tests GUI textures for menu and
 * toggle buttons, and raycasts against named colliders for the trigger, cover handle and tilt
 * control. Every shot goes through FireGun, which launches a physics grenade, flashes the muzzle
 * and marks the chamber spent. The Reload, OpenCover and GetNewAmmo coroutines put a fresh round
 * back, coordinating through shared flags such as chambered, isBusy, isFiring and rearCoverOpen.
 * LateUpdate steers the camera after a launched grenade, and slow motion scales Time.timeScale
 * while coroutines multiply their waits by slowMoFactor to keep real-time pacing.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Public fields come from the inspector or from Awake's GameObject.Find and Resources.Load
/// lookups. Most runtime state is public flags that several concurrently running coroutines set and
/// read, so changing when a flag flips can change what another coroutine sees.
/// </summary>
[Serializable]
public class ZIS3Constructor : MonoBehaviour
{
    /// <summary>
    /// Stays false until the first mouse or touch release, and that release only sets it. The touch
    /// that was down when the scene opened therefore cannot fire or press buttons, and Escape, Menu
    /// and press handling in Update do nothing before then.
    /// </summary>
    public bool firstTouch;

    public GameObject gunBody;

    public GameObject ammoLoading;

    /// <summary>
    /// Each object ending in OS is the counterpart that ToggleOtherSide shows when viewNormal is
    /// false, while it hides the object without the suffix. The turret and shield pairs also depend
    /// on turretActive.
    /// </summary>
    public GameObject ammoLoadingOS;

    /// <summary>
    /// Stepped through by PlayHandleFramesOpen and PlayHandleFramesClose, which toggle renderers so
    /// one frame shows at a time.
    /// </summary>
    public GameObject[] handleFrames;

    public GameObject rearCover;

    public GameObject lowerLever;

    public GameObject gunBack;

    public GameObject gunFront;

    public GameObject barrel;

    public GameObject barrelOS;

    public GameObject recoilSuppressor;

    public GameObject recoilSuppressorOS;

    public GameObject barrelHousingAdjustment1;

    public GameObject barrelHousingAdjustment2;

    public GameObject barrelHousingAdjustment1OS;

    public GameObject barrelHousingAdjustment2OS;

    public GameObject barrelHousingLeverage1;

    public GameObject barrelHousingLeverage2;

    public GameObject barrelHousingLeverageOS;

    public GameObject firingLever;

    public GameObject firingLeverRecoil;

    public GameObject chamberHousing;

    public GameObject chamberHousingOS;

    public GameObject shield1;

    public GameObject shield2;

    public GameObject shield1OS;

    public GameObject shield2OS;

    public GameObject turret;

    public GameObject turretBottom;

    public GameObject turretBase;

    public GameObject turretOS;

    public GameObject turretBottomOS;

    public GameObject turretBaseOS;

    public GameObject tripod;

    public GameObject tripodOtherSide;

    public GameObject tripodBack;

    /// <summary>
    /// Switched through emit. Flash turns barrelSmoke on 0.1 s after a shot for 2.25 s. Reload and
    /// OpenCover turn chamberSmoke on while they eject a spent shell.
    /// </summary>
    public ParticleEmitter barrelSmoke;

    public ParticleEmitter chamberSmoke;

    public ParticleEmitter shellSmoke;

    public GameObject handleControl;

    /// <summary>
    /// Look-at target for the camera in LateUpdate. Only its x changes: it copies currentMissile's
    /// x while moveCameraWithMissile is set, and eases toward wallFollowObject's x while moveToWall
    /// is set.
    /// </summary>
    public Transform missileFollowObject;

    public Transform wallFollowObject;

    public Transform currentMissile;

    public bool moveCameraWithMissile;

    public bool moveToWall;

    /// <summary>
    /// Lerp rate per second for the moveToWall easing; with 0 the follow object would not move at
    /// all.
    /// </summary>
    public float FollowSmoothing;

    /// <summary>
    /// Camera local Euler angles captured by cacheReturnPosition 0.2 s after Start;
    /// ToggleFollowMode restores them when follow mode is turned off.
    /// </summary>
    public Vector3 cameraRestorePos;

    /// <summary>
    /// Deactivated when a tilt drag begins and reactivated on release, which keeps them out of the
    /// SlideTouch raycast for the whole drag.
    /// </summary>
    public GameObject[] tiltExclusionColliders;

    public GameObject tiltControlCollider;

    public GameObject triggerControlCollider;

    public GameObject shellEjectParent;

    public GameObject physicsShellPrefab;

    public GameObject physicsShellPrefab2;

    public GameObject physicsShellPrefab3;

    public bool tiltControlTouched;

    /// <summary>
    /// Finger y, in world units, on TiltControl when the current drag began; tiltControlOffset is
    /// measured from it.
    /// </summary>
    public float tiltControlOriginalPosition;

    public float tiltControlCurrentPosition;

    public float tiltControlOffset;

    public float tiltControlAdjustedOffset;

    /// <summary>
    /// Gun body tilt on z as a signed angle, because localEulerAngles wraps so that 355 becomes -5.
    /// It is read at drag start and on release, and FireGrenade turns it into the grenade's
    /// vertical force.
    /// </summary>
    public float currentTiltAngle;

    /// <summary>
    /// Scales tilt into FireGrenade's upward force. With -2 and a tilt of -5, the y term is -2 *
    /// (-5 - 8) = 26 before random jitter.
    /// </summary>
    public float tiltAngleMultiplier;

    public bool tiltSliding;

    public bool turretActive;

    public GameObject turretGUI;

    public Texture2D turretActiveTexture;

    public Texture2D turretInactiveTexture;

    public GameObject cameraShakeGUI;

    public Texture2D cameraShakeEnabled;

    public Texture2D cameraShakeDisabled;

    public bool cameraShakeActive;

    /// <summary>
    /// A request flag: Update starts Shake with shakeTime and shakeDist and clears the flag in the
    /// same frame, so one request gives one shake.
    /// </summary>
    public bool shakeNow;

    public float shakeTime;

    public float shakeDist;

    public float shakeSmooth;

    public Vector3 neutralPos;

    /// <summary>
    /// True while Shake moves the camera. During that time Update eases only z, so it does not pull
    /// x and y against the shake.
    /// </summary>
    public bool isShaking;

    /// <summary>
    /// Multiplier applied to the shake radius every frame. At 0.98, after 60 frames the radius is
    /// about 0.30 of its start (0.98^60 ≈ 0.298).
    /// </summary>
    public float shakeDamping;

    public GameObject newMuzzleFlash;

    public GameObject tripodColliders;

    public GameObject gunBodyColliders;

    public bool useRecoil;

    public GameObject rigidBricks;

    public GameObject FireGrenadePrefab;

    public Transform fireGrenadeParent;

    /// <summary>
    /// True for one second of scaled time after each FireGrenade starts. ToggleFollowMode swings
    /// the camera onto a grenade only inside that window.
    /// </summary>
    public bool grenadeLaunched;

    public bool followingGrenade;

    /// <summary>
    /// Set when the camera was turned to follow a grenade. When follow mode is turned off, this
    /// triggers stripping the brick rigidbodies and playing Rebuild. ToggleOtherSide also uses it
    /// to choose yaw 58/120 instead of 0/180.
    /// </summary>
    public bool cameraHasFollowed;

    public GameObject followIndicator;

    public Texture2D followYES;

    public Texture2D followNO;

    /// <summary>
    /// Extra x added to the camera's resting position in Update; 1.188 while following a grenade, 0
    /// otherwise.
    /// </summary>
    public float grenadeFollowOffset;

    public float lidControlColliderReturnPosition;

    public float lidControlColliderLowPosition;

    public Camera mainCamera;

    /// <summary>
    /// Set by CheckSettings when the settings tab is tapped inside the accessories menu. It tells
    /// ToggleSettings to switch back to the settings panel instead of closing, and ToggleSettings
    /// clears it.
    /// </summary>
    public bool backToSettings;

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

    public int tutorialStep;

    public bool isTutorialOn;

    public bool arrowAnimating;

    public bool arrowAnimatingVertical;

    public float arrowDestination;

    public float arrowDestinationVertical;

    public bool firstBulletFired;

    public bool waterCooled;

    public Transform cameraTransform;

    public GUITexture clipIndicator;

    private int downX;

    private int downY;

    private int upX;

    private int upY;

    private int mouseX;

    private int mouseY;

    private float touch1;

    private float touch2;

    private float touch3;

    /// <summary>
    /// Screen position of the latest press. Every Check* method hit-tests GUI textures against it,
    /// so Update sets it before calling them.
    /// </summary>
    private Vector3 fingerPos;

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
    /// True from a press on the trigger collider or fire button until the next release;
    /// CheckAutoFire fires only while it is still set.
    /// </summary>
    public bool triggerHeldDown;

    /// <summary>
    /// True for 0.11 s after each release. A press inside that window keeps the old
    /// currentTapReference, which no longer equals the incremented triggerTapReference, so that
    /// press's ConstantFireTimer does not fire again.
    /// </summary>
    public bool autoFireHold;

    /// <summary>
    /// Guards Reload's loading block so a second Reload does not replay the Appear and Load
    /// animations while one is running; cleared once a round is loaded.
    /// </summary>
    public bool ammoIsLoading;

    public bool isSettingsMenu;

    public bool isAccessoriesMenu;

    public bool isSwiping;

    /// <summary>
    /// Set only by triggerHold, for 0.5 s of scaled time after a shot. Every caller of FireGun
    /// refuses while it is set, which caps firing at two shots per second of game time.
    /// </summary>
    public bool isFiring;

    /// <summary>
    /// Held by ToggleSettings until the next frame. CheckSettings, FireFromButton,
    /// CheckReloadButton and the device-shake fire path do nothing while it is set.
    /// </summary>
    public bool isBusy;

    public bool userSliding;

    public bool triggerSliding;

    /// <summary>
    /// True for the length of ToggleOtherSide; blocks a second side switch and tilt dragging.
    /// </summary>
    public bool movingToOtherSide;

    /// <summary>
    /// A shot in limited-ammo mode needs chambered true and chamberedIsSpent false. FireGun sets
    /// the round spent, so each shot must be followed by Reload, a cover cycle or a slide cycle
    /// before the next one.
    /// </summary>
    public bool chambered;

    public bool chamberedIsSpent;

    public bool unlimitedAmmo;

    public bool regularThumbstick;

    public bool triggerPulledBack;

    public bool silenced;

    public bool knifeActive;

    public bool textureFiltered;

    /// <summary>
    /// While true, no firing path fires. OpenCover sets it after 0.2 s and CloseCover clears it
    /// after 0.2 s, with coverOpening true during each transition.
    /// </summary>
    public bool rearCoverOpen;

    /// <summary>
    /// Which side of the gun is shown: true for the normal side, false after ToggleOtherSide. It
    /// decides which object of each pair renders, the camera yaw and where the tutorial marker is
    /// placed.
    /// </summary>
    public bool viewNormal;

    /// <summary>
    /// Camera z offset from originalCameraPosition that Update eases toward. It is 0 on the normal
    /// side and 3.5 on the other side. During a switch it is 1.72, with viewHeightJumpOffset 0.175
    /// lifting the camera mid-move.
    /// </summary>
    public float viewDifferentOffset;

    public float viewHeightJumpOffset;

    public bool zooming;

    public bool zoomedIn;

    public bool zoomedOut;

    public bool isSlowMo;

    public bool slideOffsetCalc;

    public bool triggerOffsetCalc;

    public bool hammerSoundHasTriggered;

    /// <summary>
    /// Read when FixedUpdate detects a device shake: if set, the shake plays Bump instead of firing
    /// and the flag is cleared.
    /// </summary>
    public bool needsBump;

    /// <summary>
    /// Selects BumpToplock over Bump; cleared together with topLockOffset whenever a slide drag is
    /// released.
    /// </summary>
    public bool topLock;

    public bool handleTouched;

    /// <summary>
    /// World x where the current handle drag began; moving the finger 0.05 units lower in x opens
    /// the cover.
    /// </summary>
    public float handleTouchPosition;

    public bool handleMoving;

    public bool coverOpening;

    /// <summary>
    /// True for the length of Reload. OpenCover reads it after its 0.2 s delay and then skips its
    /// own eject and reload, so the two coroutines do not both handle the round.
    /// </summary>
    public bool autoReloading;

    public bool lidControlTouched;

    public Vector2 lidControlOriginalPosition;

    public Vector2 lidControlCurrentPosition;

    public bool lidOpen;

    public bool ammoControlTouched;

    public Vector2 ammoControlOriginalPosition;

    public Vector2 ammoControlCurrentPosition;

    public bool ammoAttached;

    public Vector2 ammoControlOffset;

    public Vector2 ammoControlAdjustedOffset;

    public Vector2 ammoCrateReturnPosition;

    public bool ammoOnscreen;

    public Transform ammoTransform;

    public float ammoAcceleration;

    public float ammoControlOffsetX;

    public float ammoControlOriginalPositionX;

    public float ammoControlCurrentPositionX;

    public float ammoCrateReturnPositionX;

    /// <summary>
    /// True from the Appear animation until the new box is loaded; blocks tilt dragging in the
    /// meantime.
    /// </summary>
    public bool newAmmoOnscreen;

    public float newAmmoCrateReturnPosition;

    public float newAmmoCrateReturnPositionX;

    public bool ammoAttaching;

    public float ammoChainLoadingPosition;

    public float ammoChainLoadedPosition;

    public bool ammoNeedsGuiding;

    public Vector3 muzzlePositionViewNormal;

    public Vector3 muzzlePositionOtherSide;

    public bool newAmmoTouchedOnce;

    public float rotationMultiplier;

    public float ejectionSpeed;

    public float bulletMoveDistance;

    public float moveSmoothing;

    /// <summary>
    /// Rounds left beyond the chambered one. Every reload path sets it to 1. Firing with 1 leaves 0
    /// and keeps chambered; firing with 0 clears chambered.
    /// </summary>
    public int ammo;

    public int zoomDirection;

    public int zoomPivot;

    /// <summary>
    /// Incremented on every release. A press copies it into currentTapReference, and
    /// ConstantFireTimer fires again only if no release happened during its 0.5 s wait.
    /// </summary>
    public int triggerTapReference;

    public int currentTapReference;

    public int ejectShellReference;

    public int ejectBulletReference;

    public float slideOffset;

    public float slideCalc;

    public float slideReturnPosition;

    public Vector3 slideReturnLocalPosition;

    public float triggerOffset;

    public float triggerCalc;

    public float triggerReturnPosition;

    /// <summary>
    /// 1 normally and 0.25 in slow motion, always matching Time.timeScale. Waits are multiplied by
    /// it and per-frame lerp rates divided by it to keep real-time pacing. For example, 0.016 *
    /// 0.25 = 0.004 scaled seconds is still 0.016 real seconds.
    /// </summary>
    public float slowMoFactor;

    public float inputAcceleration;

    /// <summary>
    /// Exponential averages of the accelerometer axes, kept across FixedUpdate calls. FixedUpdate
    /// subtracts them from the raw reading to isolate sudden jolts.
    /// </summary>
    public float myAccelerometer1;

    public float myAccelerometer2;

    public float myAccelerometer3;

    /// <summary>
    /// Time.time of the last accepted device shake; gives a 0.5 s cool-down between shake triggers.
    /// </summary>
    public float lastTime;

    public float topLockOffset;

    public float animationFrameTime;

    public Vector3 originalCameraPosition;

    public ZIS3CameraControl cameraControlScript;

    public AnimatedTextureUV newMuzzleAnimationScript;

    public Transform gunBodyTransform;

    public float speed;

    public Vector3 swipeVector;

    public float deceleration;

    /// <summary>
    /// AudioSource pools used in rotation, so a new shot or shell sound does not cut off the
    /// previous one. soundEmitter and shellSoundEmitter hold the next index and wrap to 0 at the
    /// array length.
    /// </summary>
    public AudioSource[] soundMaker;

    public AudioSource[] shellSoundMaker;

    private int soundEmitter;

    private int shellSoundEmitter;

    /// <summary>
    /// Defaults only. Unity's serialization writes saved scene values into public fields after
    /// construction, so these hold only for fields the scene does not store.
    /// </summary>
    public ZIS3Constructor()
    {
        this.moveCameraWithMissile = true;
        this.tiltAngleMultiplier = -2;
        this.cameraShakeActive = true;
        this.shakeDamping = 0.98f;
        this.tutorialStep = 1;
        this.waterCooled = true;
        this.viewNormal = true;
        this.ammoAttached = true;
        this.ammoOnscreen = true;
        this.ammoChainLoadingPosition = -0.1547f;
        this.ammoChainLoadedPosition = -0.5932f;
        this.muzzlePositionViewNormal = new Vector3(-8.8156f, 0.4414f, 0.2143f);
        this.muzzlePositionOtherSide = new Vector3(-8.522f, 0.4283f, -0.04524f);
        this.rotationMultiplier = 5;
        this.ejectionSpeed = 5;
        this.bulletMoveDistance = 0.011f;
        this.moveSmoothing = 25f;
        this.ammo = 1;
        this.ejectShellReference = 1;
        this.ejectBulletReference = 1;
        this.speed = 5f;
        this.swipeVector = Vector3.zero;
        this.deceleration = 0.8f;
    }

    /// <summary>
    /// Unity calls this with true when the app is paused and false when it resumes. Pausing sets a
    /// 120000 ms continue-session window on FlurryAndroid and ends the session; resuming starts one
    /// again.
    /// </summary>
    public virtual void OnApplicationPause(bool paused)
    {
        bool result = true;
        if (paused == result)
        {
            FlurryAndroid.setContinueSessionMillis(120000);
            FlurryAndroid.onEndSession();
        }
        else
        {
            FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
        }
    }

    /// <summary>
    /// Looks up GUI objects by hierarchy path and loads button textures before any Start runs.
    /// GameObject.Find returns null for a path that is not in the scene, and the later guiTexture
    /// accesses on that object would then fail.
    /// </summary>
    public virtual void Awake()
    {
        this.otherSideGUI = GameObject.Find("GUITextures/GUITexture-OtherSide");
        this.topMenuGUI = GameObject.Find("GUITextures/GUITexture-SettingsOptions");
        this.GUISettingsButton = GameObject.Find("GUITextures/GUITexture-SettingsButton");
        this.GUIFireButton = GameObject.Find("GUITextures/GUITexture-FireButton");
        this.GUIZoomButton = GameObject.Find("GUITextures/GUITexture-ZoomButton");
        this.GUITutorialButton = GameObject.Find("GUITextures/GUITexture-TutorialButton");
        this.settingsMenuGUI = GameObject.Find("GUITextures/GUITexture-SettingsPanel");
        this.accessoriesMenuGUI = GameObject.Find("GUITextures/GUITexture-Accessories");
        this.slowMoGUI = GameObject.Find("GUITextures/GUITexture-Motion");
        this.unlimitedAmmoGUI = GameObject.Find("GUITextures/GUITexture-Ammo");
        this.thumbstickControlGUI = GameObject.Find("GUITextures/GUITexture-Thumbstick");
        this.GUIControlCloseMenu = GameObject.Find("GUIControl/GUIControl-CloseMenu");
        this.GUIControlReload = GameObject.Find("GUIControl/GUIControl-Reload");
        this.GUIControlSelectGun = GameObject.Find("GUIControl/GUIControl-SelectGun");
        this.GUIControlAccessoriesTab = GameObject.Find("GUIControl/GUIControl-AccessoriesTab");
        this.GUIControlSettingsTab = GameObject.Find("GUIControl/GUIControl-SettingsTab");
        // Resources.Load paths are relative to a Resources folder; a path with no asset gives
        // null, so that button would show no texture when swapped.
        this.settingsButtonActiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-SettingsActive");
        this.settingsButtonInactiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-SettingsInactive");
        this.fireButtonActiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-FireActive");
        this.fireButtonInactiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-FireInactive");
        this.zoomButtonActiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-ZoomActive");
        this.zoomButtonInactiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-ZoomInactive");
        this.tutorialButtonActiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-TutorialActive");
        this.tutorialButtonInactiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-TutorialInactive");
        this.slowMo2DTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-MotionSlow");
        this.fastMo2DTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-MotionNormal");
        this.unlimitedAmmoTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-AmmoUnlimited");
        this.limitedAmmoTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-AmmoLimited");
        this.regularControlTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-ThumbstickRegular");
        this.invertedControlTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-ThumbstickInverted");
    }

    /// <summary>
    /// Sets global time and physics values, captures the camera resting position that Update eases
    /// back to, parents moving parts to the gun body and restores the saved thumbstick direction.
    /// </summary>
    public virtual void Start()
    {
        // Both values are global, so they affect every rigidbody in the scene, grenades and shells
        // included; -1 on y is about a tenth of Unity's default gravity.
        Time.fixedDeltaTime = 0.02f;
        Physics.gravity = new Vector3(0, -1, 0);
        Screen.orientation = ScreenOrientation.Landscape;
        // Captured once; all later camera easing in Update and ReturnCamera is relative to this
        // position.
        this.originalCameraPosition = this.mainCamera.transform.position;
        this.slowMoGUI.guiTexture.texture = this.fastMo2DTexture;
        this.ammo = 1;
        this.unlimitedAmmo = false;
        this.userSliding = false;
        this.triggerSliding = false;
        this.triggerPulledBack = false;
        // Parenting these to gunBody makes them follow its tilt and animations.
        this.handleControl.transform.parent = this.gunBody.transform;
        this.ammoLoading.transform.parent = this.gunBody.transform;
        this.barrelSmoke.transform.parent = this.gunBody.transform;
        this.chamberSmoke.transform.parent = this.gunBody.transform;
        this.shellSmoke.transform.parent = this.FireGrenadePrefab.transform;
        // The coroutine reads cameraTransform only after its 0.2 s wait, by which time the
        // assignment just below has run.
        StartCoroutine(cacheReturnPosition());
        this.cameraTransform = this.mainCamera.transform;
        this.isSettingsMenu = false;
        this.settingsMenuGUI.guiTexture.enabled = false;
        this.slowMoGUI.guiTexture.enabled = false;
        this.unlimitedAmmoGUI.guiTexture.enabled = false;
        this.thumbstickControlGUI.guiTexture.enabled = false;
        // GetFloat returns 0 for a key that was never saved, which falls into the else branch, so
        // the default is the regular direction.
        float fly = PlayerPrefs.GetFloat("thumbstickDirection");
        if (fly == -1f)
        {
            this.cameraControlScript.thumbstickDirection = -1f;
            this.thumbstickControlGUI.guiTexture.texture = this.invertedControlTexture;
            this.regularThumbstick = false;
        }
        else
        {
            this.cameraControlScript.thumbstickDirection = 1f;
            this.thumbstickControlGUI.guiTexture.texture = this.regularControlTexture;
            this.regularThumbstick = true;
        }
        this.newMuzzleFlash.transform.parent = this.gunBody.transform;
        Time.timeScale = 1;
        this.slowMoFactor = 1;
        // The scene starts with one live round chambered and ammo 1.
        this.chambered = true;
    }

    public virtual IEnumerator cacheReturnPosition()
    {
        yield return new WaitForSeconds(0.2f);
        this.cameraRestorePos = this.cameraTransform.localEulerAngles;
        this.lidControlColliderReturnPosition = -11.77f;
        this.lidControlColliderLowPosition = -11.8f;
    }

    /// <summary>
    /// Detects a sharp device jolt. Each axis keeps an exponential average (10% new reading, 90%
    /// old), and the difference between the raw reading and the average is the jolt. Example: raw x
    /// jumps from 0 to 2.5 with the average at 0. The average becomes 0.25 and the difference 2.25,
    /// above the 2.2 threshold.
    /// </summary>
    public virtual void FixedUpdate()
    {
        this.myAccelerometer1 = ((Input.acceleration.x * 0.1f) + (this.myAccelerometer1 * 0.9f));
        this.myAccelerometer2 = ((Input.acceleration.y * 0.1f) + (this.myAccelerometer2 * 0.9f));
        this.myAccelerometer3 = ((Input.acceleration.z * 0.1f) + (this.myAccelerometer3 * 0.9f));
        float newAcceX = (Input.acceleration.x - this.myAccelerometer1);
        float newAcceY = (Input.acceleration.y - this.myAccelerometer2);
        float newAcceZ = (Input.acceleration.z - this.myAccelerometer3);
        float filteredShake = Mathf.Sqrt((newAcceX * newAcceX) + (newAcceY * newAcceY) + (newAcceZ * newAcceZ));
        // The 0.5 s cool-down after lastTime keeps one physical shake, which spans several fixed
        // steps, from triggering more than once.
        if ((filteredShake >= 2.2f) && (Time.time > (this.lastTime + 0.5f)))
        {
            // A shake fires only when no bump is pending and neither the fire cool-down nor a
            // settings toggle is running; with needsBump set it plays Bump instead.
            if (!this.needsBump && !this.isFiring && !this.isBusy)
            {
                FireFromButton();
            }
            if (this.needsBump)
            {
                this.needsBump = false;
                StartCoroutine(Bump());
            }
            this.lastTime = Time.time;
        }
    }

    /// <summary>
    /// Each frame this eases the camera to its resting place, handles the hardware keys and routes
    /// a press to the Check* methods for the screen that is showing. A release ends drags and
    /// commits slide state, and a held press drives SlideTouch.
    /// </summary>
    public virtual void Update()
    {
        bool result = true;
        int i;
        // Full 3D easing happens only when not zoomed in and not shaking; otherwise only z eases,
        // leaving x and y to the zoom view or Shake.
        if (!this.zoomedIn && !this.isShaking)
        {
            if (!this.zoomedOut)
            {
                // The target adds grenadeFollowOffset on x and the side offset on z. At a real
                // frame of 0.016 s the factor is 0.016 * 25 = 0.4, closing 40% of the gap per
                // frame. In slow motion deltaTime is 0.004, but dividing by 0.25 gives the same
                // 0.4. Easing is skipped while silenced or knifeActive is set.
                if (this.mainCamera.transform.position != this.originalCameraPosition + new Vector3(this.grenadeFollowOffset, 0, this.viewDifferentOffset) && !this.silenced && !this.knifeActive)
                {
                    this.cameraTransform.position = Vector3.Lerp(this.cameraTransform.position, this.originalCameraPosition + new Vector3(this.grenadeFollowOffset, this.viewHeightJumpOffset, this.viewDifferentOffset), Time.deltaTime * 25 / this.slowMoFactor);
                }
            }
            else
            {
                // When zoomedOut is set, a fixed 0.23 x offset replaces the grenade follow offset.
                if (this.mainCamera.transform.position != this.originalCameraPosition + new Vector3(0.23f, 0, this.viewDifferentOffset))
                {
                    this.cameraTransform.position = Vector3.Lerp(this.cameraTransform.position, this.originalCameraPosition + new Vector3(0.23f, this.viewHeightJumpOffset, this.viewDifferentOffset), Time.deltaTime * 25 / this.slowMoFactor);
                }
            }
        }
        else
        {
            float newZ;
            Vector3 cameraPosition;
            if (this.mainCamera.transform.position.z != this.originalCameraPosition.z + this.viewDifferentOffset)
            {
                newZ = Mathf.Lerp(this.cameraTransform.position.z, this.originalCameraPosition.z + this.viewDifferentOffset, Time.deltaTime * 25 / this.slowMoFactor);
                cameraPosition = this.cameraTransform.position;
                cameraPosition.z = newZ;
                this.cameraTransform.position = cameraPosition;
            }
        }
        // Leaving for the loading scene. Time scale and fixed step are reset first so the next
        // scene does not inherit slow motion.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (this.firstTouch)
            {
                Time.timeScale = 1;
                Time.fixedDeltaTime = 0.033f;
                PlayerPrefs.SetString("LoadLevel", "GunSelection3");
                this.audio.PlayOneShot(this.menuSound1);
                Application.LoadLevel("Loading");
            }
        }
        if (Input.GetKeyUp(KeyCode.Menu))
        {
            if (this.firstTouch)
            {
                this.audio.PlayOneShot(this.menuSound1);
                StartCoroutine(ToggleSettings());
            }
        }
        if (this.shakeNow)
        {
            StartCoroutine(Shake(this.shakeTime, this.shakeDist));
            this.shakeNow = false;
        }
        // Which checks run depends on the open menu. Each check hit-tests fingerPos on its own, so
        // one press can trigger more than one check if their GUI areas overlap.
        if (Input.GetMouseButtonDown(0) && this.firstTouch)
        {
            this.downX = (int)Input.mousePosition.x;
            this.downY = (int)Input.mousePosition.y;
            this.fingerPos = Input.mousePosition;
            if (!this.isSettingsMenu)
            {
                CheckTutorial();
                CheckZoom();
                CheckSettings();
                CheckFireButton();
                CheckReloadButton();
                CheckShakeButton();
                CheckFollowMode();
                CheckColliders();
                CheckOtherSide();
            }
            else
            {
                // The accessories panel and the settings panel each get their own set of checks;
                // CheckCloseSettings runs in both, so tapping outside closes either one.
                if (this.isAccessoriesMenu)
                {
                    CheckTurret();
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
        if (Input.GetMouseButtonUp(0))
        {
            if (this.firstTouch)
            {
                // Incrementing the tap counter cancels any pending ConstantFireTimer from the
                // earlier press, and AutoFireHold opens the 0.11 s window.
                this.triggerTapReference++;
                this.triggerHeldDown = false;
                StartCoroutine(AutoFireHold());
                this.upX = (int)Input.mousePosition.x;
                this.upY = (int)Input.mousePosition.y;
                this.GUIFireButton.guiTexture.texture = this.fireButtonInactiveGUI;
                if (!this.isSettingsMenu)
                {
                    // Ending a slide drag plays the release sound at a volume set by how far the
                    // slide was pulled. Example: slideCalc -0.04 gives 0.04, clamped into 0..0.08
                    // and divided by 0.08, which is 0.5 volume. Pulls past 0.08 play at full
                    // volume.
                    if (this.userSliding == result)
                    {
                        float letGoVolume;
                        letGoVolume = -this.slideCalc;
                        letGoVolume = Mathf.Clamp(letGoVolume, 0f, 0.08f);
                        letGoVolume /= 0.08f;
                        this.userSliding = false;
                        this.audio.PlayOneShot(this.letGo, letGoVolume);
                        this.topLock = false;
                        this.topLockOffset = 0;
                        // If the hammer sound fired during the drag, the slide has cycled. With
                        // ammo 1, a round is chambered and ammo drops to 0; with ammo 0, the
                        // chamber empties.
                        if (this.hammerSoundHasTriggered)
                        {
                            if (this.ammo == 0)
                            {
                                this.chambered = false;
                            }
                            if (this.ammo > 0)
                            {
                                this.chambered = true;
                                this.ammo--;
                            }
                        }
                        this.hammerSoundHasTriggered = false;
                    }
                    // Ending a tilt drag stores the final tilt as a signed angle (a
                    // localEulerAngles.z of 352 becomes -8) and re-enables the colliders hidden
                    // when the drag began.
                    if (this.tiltControlTouched)
                    {
                        this.tiltControlTouched = false;
                        this.currentTiltAngle = this.gunBodyTransform.localEulerAngles.z;
                        if (this.currentTiltAngle > 9)
                        {
                            this.currentTiltAngle -= 360;
                        }
                        i = 0;
                        GameObject[] colliders = this.tiltExclusionColliders;
                        int colliderCount;
                        for (colliderCount = colliders.Length; i < colliderCount; i++)
                        {
                            colliders[i].active = true;
                        }
                    }
                    this.triggerOffsetCalc = false;
                    this.triggerPulledBack = false;
                    this.tiltControlTouched = false;
                    this.handleTouched = false;
                    this.ammoControlTouched = false;
                    this.tripodColliders.SetActiveRecursively(true);
                    this.gunBodyColliders.SetActiveRecursively(true);
                }
            }
            else
            {
                this.firstTouch = true;
            }
        }
        // While the press is held outside the menus, SlideTouch updates the handle and tilt drags
        // every frame.
        if (Input.GetMouseButton(0) && this.firstTouch)
        {
            this.mouseX = (int)Input.mousePosition.x;
            this.mouseY = (int)Input.mousePosition.y;
            if (!this.isSettingsMenu)
            {
                SlideTouch();
            }
        }
    }

    /// <summary>
    /// Runs after every Update, so LookAt uses this frame's grenade position. While tracking, the
    /// follow object copies the grenade's x each frame.
    /// </summary>
    public virtual void LateUpdate()
    {
        float missileX;
        Vector3 followPosition;
        float wallX;
        Vector3 wallFollowPosition;
        if (this.moveCameraWithMissile)
        {
            missileX = this.currentMissile.position.x;
            followPosition = this.missileFollowObject.position;
            followPosition.x = missileX;
            this.missileFollowObject.position = followPosition;
            this.cameraTransform.LookAt(this.missileFollowObject);
        }
        if (this.moveToWall)
        {
            // Eases the look target toward the wall's x at FollowSmoothing per second; at 60 fps
            // with a value of 5, about 8% of the gap closes per frame.
            wallX = Mathf.Lerp(this.missileFollowObject.position.x, this.wallFollowObject.position.x, Time.deltaTime * this.FollowSmoothing);
            wallFollowPosition = this.missileFollowObject.position;
            wallFollowPosition.x = wallX;
            this.missileFollowObject.position = wallFollowPosition;
            this.cameraTransform.LookAt(this.missileFollowObject);
        }
    }

    public virtual void CheckZoom()
    {
        // The zooming check keeps a second tap from starting another Zoom while the field of view
        // is still animating.
        if (this.GUIZoomButton.guiTexture.HitTest(this.fingerPos) && !this.zooming)
        {
            StartCoroutine(Zoom());
            this.cameraControlScript.SetNavigate(false);
        }
    }

    public virtual void CheckBackToGunSelection()
    {
        if (this.GUIControlSelectGun.guiTexture.HitTest(this.fingerPos))
        {
            Time.fixedDeltaTime = 0.033f;
            Time.timeScale = 1;
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            this.audio.PlayOneShot(this.menuSound1);
            Application.LoadLevel("Loading");
        }
    }

    /// <summary>
    /// Animates the field of view in 1-degree steps, one every 0.016 s of real time. Zooming out
    /// goes 9, 10 … 17 and then snaps to 18.25; zooming in goes 18.2, 17.2 … 10.2 and then snaps to
    /// 9.175, nine steps each way. The zoom flags flip before the first yield, so other code sees
    /// the new state at once.
    /// </summary>
    public virtual IEnumerator Zoom()
    {
        if (this.zoomedIn)
        {
            this.zooming = true;
            this.zoomedIn = false;
            this.cameraControlScript.zoomedIn = false;
            if (!this.silenced && !this.knifeActive)
            {
                this.cameraControlScript.moveTouchPad.StartCoroutine(this.cameraControlScript.moveTouchPad.HideGUI());
            }
            else
            {
                this.cameraControlScript.moveTouchPad.StartCoroutine(this.cameraControlScript.moveTouchPad.FlashGUI());
            }
            this.GUIZoomButton.guiTexture.texture = this.zoomButtonInactiveGUI;
            float i = 9;
            while (i < 18)
            {
                this.mainCamera.fieldOfView = i;
                yield return new WaitForSeconds(0.016f * this.slowMoFactor);
                i += 1;
            }
            this.mainCamera.fieldOfView = 18.25f;
            this.zooming = false;
        }
        else
        {
            this.zooming = true;
            this.zoomedIn = true;
            this.cameraControlScript.zoomedIn = true;
            this.cameraControlScript.moveTouchPad.StartCoroutine(this.cameraControlScript.moveTouchPad.FlashGUI());
            this.GUIZoomButton.guiTexture.texture = this.zoomButtonActiveGUI;
            float j = 18.2f;
            while (j > 10)
            {
                this.mainCamera.fieldOfView = j;
                yield return new WaitForSeconds(0.016f * this.slowMoFactor);
                j -= 1;
            }
            this.mainCamera.fieldOfView = 9.175f;
            this.zooming = false;
        }
    }

    public virtual void CheckSlowMo()
    {
        if (this.slowMoGUI.guiTexture.HitTest(this.fingerPos))
        {
            SlowMo();
            this.cameraControlScript.SetNavigate(false);
        }
    }

    /// <summary>
    /// Toggles slow motion. Time.timeScale and slowMoFactor change together and must stay equal for
    /// waits and lerps elsewhere to keep real-time pacing. fixedDeltaTime is in scaled time, so
    /// 0.016 at a 0.25 scale means one physics step per 0.064 real seconds.
    /// </summary>
    public virtual void SlowMo()
    {
        if (this.isSlowMo)
        {
            this.audio.PlayOneShot(this.menuSound1);
            this.isSlowMo = false;
            this.newMuzzleAnimationScript.isSlowMo = false;
            this.cameraControlScript.moveTouchPad.slowMoFactor = 1;
            this.slowMoGUI.guiTexture.texture = this.fastMo2DTexture;
            this.audio.pitch = 1;
            Time.timeScale = 1;
            this.slowMoFactor = 1;
            this.cameraControlScript.speed = 1;
            this.animationFrameTime = 0.016f;
            Time.fixedDeltaTime = 0.033f;
        }
        else
        {
            this.audio.PlayOneShot(this.menuSound2);
            this.isSlowMo = true;
            this.newMuzzleAnimationScript.isSlowMo = true;
            this.cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
            this.slowMoGUI.guiTexture.texture = this.slowMo2DTexture;
            Time.timeScale = 0.25f;
            this.slowMoFactor = 0.25f;
            this.audio.pitch = 0.75f;
            this.cameraControlScript.speed = 2;
            this.animationFrameTime = 0.01f;
            Time.fixedDeltaTime = 0.016f;
        }
    }

    public virtual void CheckLimitedAmmo()
    {
        if (this.unlimitedAmmoGUI.guiTexture.HitTest(this.fingerPos))
        {
            LimitAmmo();
            this.cameraControlScript.SetNavigate(false);
        }
    }

    /// <summary>
    /// Turning unlimited ammo on also sets ammo to 1 and chambered to true; chamberedIsSpent keeps
    /// its value either way.
    /// </summary>
    public virtual void LimitAmmo()
    {
        if (this.unlimitedAmmo)
        {
            this.audio.PlayOneShot(this.menuSound1);
            this.unlimitedAmmo = false;
            this.unlimitedAmmoGUI.guiTexture.texture = this.limitedAmmoTexture;
        }
        else
        {
            this.audio.PlayOneShot(this.menuSound2);
            this.unlimitedAmmo = true;
            this.unlimitedAmmoGUI.guiTexture.texture = this.unlimitedAmmoTexture;
            this.ammo = 1;
            this.chambered = true;
        }
    }

    public virtual void CheckThumbstick()
    {
        if (this.thumbstickControlGUI.guiTexture.HitTest(this.fingerPos))
        {
            SetThumbstick();
            this.cameraControlScript.SetNavigate(false);
        }
    }

    /// <summary>
    /// Stores the choice in PlayerPrefs so Start restores it next time; -1 inverts the thumbstick
    /// on the camera control.
    /// </summary>
    public virtual void SetThumbstick()
    {
        if (this.regularThumbstick)
        {
            this.audio.PlayOneShot(this.menuSound1);
            this.regularThumbstick = false;
            PlayerPrefs.SetFloat("thumbstickDirection", -1f);
            this.cameraControlScript.thumbstickDirection = -1f;
            this.thumbstickControlGUI.guiTexture.texture = this.invertedControlTexture;
        }
        else
        {
            this.audio.PlayOneShot(this.menuSound2);
            this.regularThumbstick = true;
            PlayerPrefs.SetFloat("thumbstickDirection", 1f);
            this.cameraControlScript.thumbstickDirection = 1f;
            this.thumbstickControlGUI.guiTexture.texture = this.regularControlTexture;
        }
    }

    public virtual void CheckAccessories()
    {
        if (this.GUIControlAccessoriesTab.guiTexture.HitTest(this.fingerPos))
        {
            ChooseAccessories();
            this.cameraControlScript.SetNavigate(false);
        }
    }

    /// <summary>
    /// Swaps the settings widgets for the accessories panel. isSettingsMenu stays true, so Update
    /// keeps routing presses to the menu checks.
    /// </summary>
    public virtual void ChooseAccessories()
    {
        this.isAccessoriesMenu = true;
        this.audio.PlayOneShot(this.menuSound2);
        this.settingsMenuGUI.guiTexture.enabled = false;
        this.slowMoGUI.guiTexture.enabled = false;
        this.unlimitedAmmoGUI.guiTexture.enabled = false;
        this.thumbstickControlGUI.guiTexture.enabled = false;
        this.accessoriesMenuGUI.guiTexture.enabled = true;
        this.turretGUI.guiTexture.enabled = true;
    }

    public virtual void CheckTurret()
    {
        if (this.turretGUI.guiTexture.HitTest(this.fingerPos))
        {
            ToggleTurret();
        }
    }

    /// <summary>
    /// Swaps turret and shield renderers. Turning the turret on hides every shield and base on both
    /// sides but shows only the current side's turret. Turning it off hides the turret on both
    /// sides and shows the current side's shields and base. ToggleOtherSide reads turretActive to
    /// keep the other side consistent.
    /// </summary>
    public virtual void ToggleTurret()
    {
        if (this.turretActive)
        {
            this.turretActive = false;
            this.turret.renderer.enabled = false;
            this.turretOS.renderer.enabled = false;
            this.turretBottom.renderer.enabled = false;
            this.turretBottomOS.renderer.enabled = false;
            this.audio.PlayOneShot(this.menuSound2);
            this.turretGUI.guiTexture.texture = this.turretInactiveTexture;
            if (this.viewNormal)
            {
                this.shield1.renderer.enabled = true;
                this.shield2.renderer.enabled = true;
                this.turretBase.renderer.enabled = true;
            }
            else
            {
                this.shield1OS.renderer.enabled = true;
                this.shield2OS.renderer.enabled = true;
                this.turretBaseOS.renderer.enabled = true;
            }
        }
        else
        {
            this.turretActive = true;
            this.turretGUI.guiTexture.texture = this.turretActiveTexture;
            this.audio.PlayOneShot(this.menuSound1);
            if (this.viewNormal)
            {
                this.turret.renderer.enabled = true;
                this.turretBottom.renderer.enabled = true;
            }
            else
            {
                this.turretOS.renderer.enabled = true;
                this.turretBottomOS.renderer.enabled = true;
            }
            this.shield1.renderer.enabled = false;
            this.shield2.renderer.enabled = false;
            this.shield1OS.renderer.enabled = false;
            this.shield2OS.renderer.enabled = false;
            this.turretBase.renderer.enabled = false;
            this.turretBaseOS.renderer.enabled = false;
        }
    }

    public virtual void CheckFollowMode()
    {
        if (this.followIndicator.guiTexture.HitTest(this.fingerPos))
        {
            StartCoroutine(ToggleFollowMode());
        }
    }

    /// <summary>
    /// Turning follow mode off clears the follow offsets and restores the camera angles captured at
    /// start. If the camera had followed a grenade, it also strips the brick rigidbodies and plays
    /// Rebuild. Turning it on turns the camera only when a grenade was launched in the last second
    /// and the view is not zoomed; otherwise the next FireGrenade does it.
    /// </summary>
    public virtual IEnumerator ToggleFollowMode()
    {
        if (this.followingGrenade)
        {
            this.followingGrenade = false;
            this.moveToWall = false;
            this.grenadeFollowOffset = 0;
            this.moveToWall = false;
            this.moveCameraWithMissile = false;
            this.cameraTransform.localEulerAngles = this.cameraRestorePos;
            if (this.cameraHasFollowed)
            {
                // Destroy takes effect at the end of the frame, so the bricks lose their physics
                // just as Rebuild starts playing.
                Component[] allRigidBodies = this.rigidBricks.GetComponentsInChildren(typeof(Rigidbody));
                int i = 0;
                Component[] rigidBodies = allRigidBodies;
                int rigidBodyCount;
                for (rigidBodyCount = rigidBodies.Length; i < rigidBodyCount; i++)
                {
                    UnityEngine.Object.Destroy(rigidBodies[i]);
                }
                this.rigidBricks.animation.Play("Rebuild");
            }
            this.cameraHasFollowed = false;
            this.followIndicator.guiTexture.texture = this.followNO;
            // Yaw returns to 0 on the normal side or 180 on the other side.
            if (this.viewNormal)
            {
                Vector3 eulerAngles = this.mainCamera.transform.localEulerAngles;
                eulerAngles.y = 0;
                this.mainCamera.transform.localEulerAngles = eulerAngles;
            }
            else
            {
                Vector3 eulerAngles2 = this.mainCamera.transform.localEulerAngles;
                eulerAngles2.y = 180;
                this.mainCamera.transform.localEulerAngles = eulerAngles2;
            }
            this.audio.PlayOneShot(this.menuSound1);
            int childIndex;
            // Each pass removes at most one child named BoltFree(Clone) and then waits a frame, so
            // the deferred Destroy has shrunk childCount before the next check.
            for (childIndex = 0; childIndex < this.fireGrenadeParent.transform.childCount; childIndex++)
            {
                Transform bolt = this.fireGrenadeParent.transform.Find("BoltFree(Clone)");
                if (bolt)
                {
                    UnityEngine.Object.Destroy(bolt.gameObject);
                }
                yield return null;
            }
        }
        else
        {
            this.followingGrenade = true;
            this.followIndicator.guiTexture.texture = this.followYES;
            // followingGrenade was just set, so only the zoom state and the one-second
            // grenadeLaunched window decide this test.
            if (this.followingGrenade && !this.zoomedIn && this.grenadeLaunched)
            {
                this.cameraHasFollowed = true;
                if (this.viewNormal)
                {
                    this.grenadeFollowOffset = 1.188f;
                    Vector3 eulerAngles3 = this.mainCamera.transform.localEulerAngles;
                    eulerAngles3.y = 58;
                    this.mainCamera.transform.localEulerAngles = eulerAngles3;
                }
                else
                {
                    this.grenadeFollowOffset = 1.188f;
                    Vector3 eulerAngles4 = this.mainCamera.transform.localEulerAngles;
                    eulerAngles4.y = 120;
                    this.mainCamera.transform.localEulerAngles = eulerAngles4;
                }
            }
            this.audio.PlayOneShot(this.menuSound2);
        }
    }

    /// <summary>
    /// Eases the camera toward originalCameraPosition over 31 steps of 0.016 s real time, ignoring
    /// the side and grenade offsets.
    /// </summary>
    public virtual IEnumerator ReturnCamera()
    {
        int i = 1;
        while (i < 32)
        {
            this.cameraTransform.position = Vector3.Lerp(this.cameraTransform.position, this.originalCameraPosition, Time.deltaTime * 25);
            yield return new WaitForSeconds(0.016f * this.slowMoFactor);
            i++;
        }
    }

    public virtual void CheckOtherSide()
    {
        if (this.otherSideGUI.guiTexture.HitTest(this.fingerPos) && !this.movingToOtherSide)
        {
            StartCoroutine(ToggleOtherSide());
        }
    }

    /// <summary>
    /// Switches the gun to its other side in two camera moves. First comes an intermediate offset
    /// (z 1.72, lifted 0.175). After 0.25 s of real time every paired renderer swaps and the final
    /// offset is set: 3.5 for the other side or 0 for the normal side. Update does the actual
    /// camera easing, and movingToOtherSide blocks re-entry until the end.
    /// </summary>
    public virtual IEnumerator ToggleOtherSide()
    {
        this.movingToOtherSide = true;
        if (this.viewNormal)
        {
            this.viewNormal = false;
            this.viewDifferentOffset = 1.72f;
            this.viewHeightJumpOffset = 0.175f;
            // Scaled by slowMoFactor so the pause is 0.25 real seconds, while Update eases the
            // camera toward the intermediate offset.
            yield return new WaitForSeconds(0.25f * this.slowMoFactor);
            this.gunFront.renderer.enabled = false;
            this.gunBack.renderer.enabled = true;
            this.barrel.renderer.enabled = false;
            this.barrelOS.renderer.enabled = true;
            this.ammoLoading.renderer.enabled = false;
            this.ammoLoadingOS.renderer.enabled = true;
            this.recoilSuppressor.renderer.enabled = false;
            this.recoilSuppressorOS.renderer.enabled = true;
            this.barrelHousingAdjustment1.renderer.enabled = false;
            this.barrelHousingAdjustment2.renderer.enabled = false;
            this.barrelHousingAdjustment1OS.renderer.enabled = true;
            this.barrelHousingAdjustment2OS.renderer.enabled = true;
            this.barrelHousingLeverage1.renderer.enabled = false;
            this.barrelHousingLeverage2.renderer.enabled = true;
            this.barrelHousingLeverageOS.renderer.enabled = true;
            this.firingLever.renderer.enabled = true;
            this.firingLeverRecoil.renderer.enabled = true;
            this.chamberHousing.renderer.enabled = false;
            this.chamberHousingOS.renderer.enabled = true;
            if (!this.turretActive)
            {
                this.shield1.renderer.enabled = false;
                this.shield2.renderer.enabled = false;
                this.shield1OS.renderer.enabled = true;
                this.shield2OS.renderer.enabled = true;
                this.turretBase.renderer.enabled = false;
                this.turretBaseOS.renderer.enabled = true;
            }
            else
            {
                this.turret.renderer.enabled = false;
                this.turretBottom.renderer.enabled = false;
                this.turretOS.renderer.enabled = true;
                this.turretBottomOS.renderer.enabled = true;
            }
            // Re-running the current tutorial step moves its marker to the position for the new
            // side.
            if (this.isTutorialOn)
            {
                TutorialStep(this.tutorialStep);
            }
            // Yaw 180 faces the other side; while a grenade is being followed, yaw 120 and the
            // follow offset are used instead.
            if (!this.cameraHasFollowed)
            {
                Vector3 eulerAngles = this.mainCamera.transform.localEulerAngles;
                eulerAngles.y = 180;
                this.mainCamera.transform.localEulerAngles = eulerAngles;
            }
            else
            {
                Vector3 eulerAngles2 = this.mainCamera.transform.localEulerAngles;
                eulerAngles2.y = 120;
                this.mainCamera.transform.localEulerAngles = eulerAngles2;
                this.grenadeFollowOffset = 1.188f;
            }
            this.viewDifferentOffset = 3.5f;
            this.viewHeightJumpOffset = 0;
            // This wait is not multiplied by slowMoFactor, so in slow motion the lock lasts 0.2
            // game seconds, which is 0.8 real seconds.
            yield return new WaitForSeconds(0.2f);
            this.movingToOtherSide = false;
        }
        else
        {
            this.viewNormal = true;
            this.viewDifferentOffset = 1.72f;
            this.viewHeightJumpOffset = 0.175f;
            yield return new WaitForSeconds(0.25f * this.slowMoFactor);
            this.gunFront.renderer.enabled = true;
            this.gunBack.renderer.enabled = false;
            this.barrel.renderer.enabled = true;
            this.barrelOS.renderer.enabled = false;
            this.ammoLoading.renderer.enabled = true;
            this.ammoLoadingOS.renderer.enabled = false;
            this.recoilSuppressor.renderer.enabled = true;
            this.recoilSuppressorOS.renderer.enabled = false;
            this.barrelHousingAdjustment1.renderer.enabled = true;
            this.barrelHousingAdjustment2.renderer.enabled = true;
            this.barrelHousingAdjustment1OS.renderer.enabled = false;
            this.barrelHousingAdjustment2OS.renderer.enabled = false;
            this.barrelHousingLeverage1.renderer.enabled = true;
            this.barrelHousingLeverage2.renderer.enabled = true;
            this.barrelHousingLeverageOS.renderer.enabled = false;
            this.firingLever.renderer.enabled = true;
            this.firingLeverRecoil.renderer.enabled = true;
            this.chamberHousing.renderer.enabled = true;
            this.chamberHousingOS.renderer.enabled = false;
            if (!this.turretActive)
            {
                this.shield1.renderer.enabled = true;
                this.shield2.renderer.enabled = true;
                this.shield1OS.renderer.enabled = false;
                this.shield2OS.renderer.enabled = false;
                this.turretBase.renderer.enabled = true;
                this.turretBaseOS.renderer.enabled = false;
            }
            else
            {
                this.turret.renderer.enabled = true;
                this.turretBottom.renderer.enabled = true;
                this.turretOS.renderer.enabled = false;
                this.turretBottomOS.renderer.enabled = false;
            }
            if (this.isTutorialOn)
            {
                TutorialStep(this.tutorialStep);
            }
            if (!this.cameraHasFollowed)
            {
                Vector3 eulerAngles3 = this.mainCamera.transform.localEulerAngles;
                eulerAngles3.y = 0;
                this.mainCamera.transform.localEulerAngles = eulerAngles3;
            }
            else
            {
                Vector3 eulerAngles4 = this.mainCamera.transform.localEulerAngles;
                eulerAngles4.y = 58;
                this.mainCamera.transform.localEulerAngles = eulerAngles4;
                this.grenadeFollowOffset = 1.188f;
            }
            this.viewDifferentOffset = 0;
            this.viewHeightJumpOffset = 0;
            yield return new WaitForSeconds(0.2f);
            this.movingToOtherSide = false;
        }
    }

    /// <summary>
    /// Outside accessories, opening needs a press on the settings button, a closed menu and no
    /// toggle in progress. Inside accessories, the settings tab returns to settings through
    /// backToSettings.
    /// </summary>
    public virtual void CheckSettings()
    {
        if (!this.isAccessoriesMenu)
        {
            if (this.GUISettingsButton.guiTexture.HitTest(this.fingerPos) && !this.isSettingsMenu && !this.isBusy)
            {
                StartCoroutine(ToggleSettings());
            }
        }
        else
        {
            if (this.GUIControlSettingsTab.guiTexture.HitTest(this.fingerPos))
            {
                this.backToSettings = true;
                StartCoroutine(ToggleSettings());
            }
        }
    }

    /// <summary>
    /// Has three outcomes: closing from accessories, returning from accessories to settings when
    /// backToSettings is set, or closing or opening the settings panel. Opening shows the menu
    /// widgets and hides the side, follow and shake buttons; closing reverses that. isBusy is held
    /// until the next frame, so checks later in the same press see the toggle in progress.
    /// </summary>
    public virtual IEnumerator ToggleSettings()
    {
        this.isBusy = true;
        if (this.isSettingsMenu)
        {
            if (this.isAccessoriesMenu && !this.backToSettings)
            {
                this.audio.PlayOneShot(this.menuSound1);
                this.isSettingsMenu = false;
                this.isAccessoriesMenu = false;
                this.accessoriesMenuGUI.guiTexture.enabled = false;
                this.turretGUI.guiTexture.enabled = false;
                this.isSettingsMenu = false;
                this.GUISettingsButton.guiTexture.texture = this.settingsButtonInactiveGUI;
                this.settingsMenuGUI.guiTexture.enabled = false;
                this.slowMoGUI.guiTexture.enabled = false;
                this.unlimitedAmmoGUI.guiTexture.enabled = false;
                this.thumbstickControlGUI.guiTexture.enabled = false;
                this.otherSideGUI.guiTexture.enabled = true;
                this.followIndicator.guiTexture.enabled = true;
                this.cameraShakeGUI.guiTexture.enabled = true;
                this.topMenuGUI.guiTexture.enabled = false;
            }
            else
            {
                if (this.isAccessoriesMenu && this.backToSettings)
                {
                    this.audio.PlayOneShot(this.menuSound2);
                    this.isSettingsMenu = true;
                    this.isAccessoriesMenu = false;
                    this.turretGUI.guiTexture.enabled = false;
                    this.GUISettingsButton.guiTexture.texture = this.settingsButtonActiveGUI;
                    this.settingsMenuGUI.guiTexture.enabled = true;
                    this.accessoriesMenuGUI.guiTexture.enabled = false;
                    this.slowMoGUI.guiTexture.enabled = true;
                    this.unlimitedAmmoGUI.guiTexture.enabled = true;
                    this.thumbstickControlGUI.guiTexture.enabled = true;
                    this.otherSideGUI.guiTexture.enabled = false;
                    this.followIndicator.guiTexture.enabled = false;
                    this.cameraShakeGUI.guiTexture.enabled = false;
                    this.topMenuGUI.guiTexture.enabled = true;
                    this.backToSettings = false;
                    // ToggleTutorialObjects flips the tutorial, so opening the menu with the
                    // tutorial on turns it off.
                    if (this.isTutorialOn)
                    {
                        ToggleTutorialObjects();
                    }
                }
                else
                {
                    this.audio.PlayOneShot(this.menuSound1);
                    this.isSettingsMenu = false;
                    this.GUISettingsButton.guiTexture.texture = this.settingsButtonInactiveGUI;
                    this.settingsMenuGUI.guiTexture.enabled = false;
                    this.slowMoGUI.guiTexture.enabled = false;
                    this.unlimitedAmmoGUI.guiTexture.enabled = false;
                    this.thumbstickControlGUI.guiTexture.enabled = false;
                    this.otherSideGUI.guiTexture.enabled = true;
                    this.followIndicator.guiTexture.enabled = true;
                    this.cameraShakeGUI.guiTexture.enabled = true;
                    this.topMenuGUI.guiTexture.enabled = false;
                }
            }
        }
        else
        {
            this.audio.PlayOneShot(this.menuSound2);
            this.isSettingsMenu = true;
            this.isAccessoriesMenu = false;
            this.turretGUI.guiTexture.enabled = false;
            this.GUISettingsButton.guiTexture.texture = this.settingsButtonActiveGUI;
            this.settingsMenuGUI.guiTexture.enabled = true;
            this.accessoriesMenuGUI.guiTexture.enabled = false;
            this.slowMoGUI.guiTexture.enabled = true;
            this.unlimitedAmmoGUI.guiTexture.enabled = true;
            this.thumbstickControlGUI.guiTexture.enabled = true;
            this.otherSideGUI.guiTexture.enabled = false;
            this.followIndicator.guiTexture.enabled = false;
            this.cameraShakeGUI.guiTexture.enabled = false;
            this.topMenuGUI.guiTexture.enabled = true;
            if (this.isTutorialOn)
            {
                ToggleTutorialObjects();
            }
        }
        yield return null;
        this.isBusy = false;
    }

    public virtual void CheckCloseSettings()
    {
        // A tap outside the settings panel that is not on the select-gun control closes the menu;
        // a tap on the close control closes it no matter where the panel is.
        if ((!this.settingsMenuGUI.guiTexture.HitTest(this.fingerPos) && this.isSettingsMenu && !this.GUIControlSelectGun.guiTexture.HitTest(this.fingerPos)) || this.GUIControlCloseMenu.guiTexture.HitTest(this.fingerPos))
        {
            StartCoroutine(ToggleSettings());
        }
    }

    public virtual void CheckTutorial()
    {
        if (this.GUITutorialButton.guiTexture.HitTest(this.fingerPos))
        {
            ToggleTutorialObjects();
        }
    }

    /// <summary>
    /// Turning the tutorial on first leaves slow motion and zoom, then shows the current step.
    /// Turning it off hides the text and arrows and fades out any marker that is visible.
    /// </summary>
    public virtual void ToggleTutorialObjects()
    {
        if (!this.isTutorialOn)
        {
            if (this.isSlowMo)
            {
                SlowMo();
            }
            this.GUITutorialButton.guiTexture.texture = this.tutorialButtonActiveGUI;
            this.isTutorialOn = true;
            this.tutorialText.guiTexture.enabled = true;
            if (this.zoomedIn)
            {
                StartCoroutine(Zoom());
            }
            TutorialStep(this.tutorialStep);
        }
        else
        {
            this.isTutorialOn = false;
            this.tutorialText.guiTexture.enabled = false;
            this.TutorialArrow.guiTexture.enabled = false;
            this.TutorialArrowVertical.guiTexture.enabled = false;
            this.GUITutorialButton.guiTexture.texture = this.tutorialButtonInactiveGUI;
            if (this.TutorialTrigger.guiTexture.enabled)
            {
                StartCoroutine(FadeOut(this.TutorialTrigger));
            }
            if (this.TutorialSlide.guiTexture.enabled)
            {
                StartCoroutine(FadeOut(this.TutorialSlide));
            }
        }
    }

    /// <summary>
    /// Eases the arrow's x toward arrowDestination while the tutorial stays on step 1 or step 8.
    /// The loop ends as soon as the step changes or the tutorial is turned off, and then clears
    /// arrowAnimating. The lerp rate is divided by slowMoFactor to keep real-time speed.
    /// </summary>
    public virtual IEnumerator AnimateArrow()
    {
        this.TutorialArrow.guiTexture.enabled = true;
        Transform arrowTransform = null;
        arrowTransform = this.TutorialArrow.transform;
        if (this.tutorialStep == 1)
        {
            this.arrowAnimating = true;
            while (this.tutorialStep == 1 && this.isTutorialOn)
            {
                float newX = Mathf.Lerp(arrowTransform.position.x, this.arrowDestination, Time.deltaTime * 4 / this.slowMoFactor);
                Vector3 arrowPosition = arrowTransform.position;
                arrowPosition.x = newX;
                arrowTransform.position = arrowPosition;
                yield return new WaitForSeconds(0.016f);
            }
            this.arrowAnimating = false;
        }
        if (this.tutorialStep == 8)
        {
            this.arrowAnimating = true;
            while (this.tutorialStep == 8 && this.isTutorialOn)
            {
                float newX2 = Mathf.Lerp(arrowTransform.position.x, this.arrowDestination, Time.deltaTime * 4 / this.slowMoFactor);
                Vector3 arrowPosition2 = arrowTransform.position;
                arrowPosition2.x = newX2;
                arrowTransform.position = arrowPosition2;
                yield return new WaitForSeconds(0.016f);
            }
            this.arrowAnimating = false;
        }
    }

    /// <summary>
    /// Same pattern as AnimateArrow on the y axis, for steps 4 and 5, toward
    /// arrowDestinationVertical.
    /// </summary>
    public virtual IEnumerator AnimateArrowVertical()
    {
        this.TutorialArrowVertical.guiTexture.enabled = true;
        Transform arrowTransformVertical = null;
        arrowTransformVertical = this.TutorialArrowVertical.transform;
        if (this.tutorialStep == 4)
        {
            this.arrowAnimatingVertical = true;
            while (this.tutorialStep == 4 && this.isTutorialOn)
            {
                float newY = Mathf.Lerp(arrowTransformVertical.position.y, this.arrowDestinationVertical, Time.deltaTime * 4 / this.slowMoFactor);
                Vector3 arrowPosition = arrowTransformVertical.position;
                arrowPosition.y = newY;
                arrowTransformVertical.position = arrowPosition;
                yield return new WaitForSeconds(0.016f);
            }
            this.arrowAnimatingVertical = false;
        }
        if (this.tutorialStep == 5)
        {
            this.arrowAnimatingVertical = true;
            while (this.tutorialStep == 5 && this.isTutorialOn)
            {
                float newY2 = Mathf.Lerp(arrowTransformVertical.position.y, this.arrowDestinationVertical, Time.deltaTime * 4 / this.slowMoFactor);
                Vector3 arrowPosition2 = arrowTransformVertical.position;
                arrowPosition2.y = newY2;
                arrowTransformVertical.position = arrowPosition2;
                yield return new WaitForSeconds(0.016f);
            }
            this.arrowAnimatingVertical = false;
        }
    }

    /// <summary>
    /// A press on the fire button marks the trigger held and fires at once if the gun is ready.
    /// Unlike the trigger-collider path, it does not start ConstantFireTimer.
    /// </summary>
    public virtual void CheckFireButton()
    {
        if (this.GUIFireButton.guiTexture.HitTest(this.fingerPos))
        {
            if (!this.autoFireHold)
            {
                this.currentTapReference = this.triggerTapReference;
            }
            this.triggerHeldDown = true;
            if (!this.isBusy && !this.isFiring)
            {
                FireFromButton();
            }
        }
    }

    public virtual IEnumerator AutoFireHold()
    {
        this.autoFireHold = true;
        yield return new WaitForSeconds(0.11f);
        this.autoFireHold = false;
    }

    /// <summary>
    /// Shared by the fire button and the device shake. In limited mode a shot needs a live, unspent
    /// round; firing marks it spent, so the next call clicks empty until a reload. Example: with
    /// ammo 1 the shot fires, ammo drops to 0 and chambered stays true. The button texture switches
    /// to active even when nothing fires.
    /// </summary>
    public virtual void FireFromButton()
    {
        if (!this.isBusy && !this.isFiring && !this.rearCoverOpen)
        {
            if (this.unlimitedAmmo)
            {
                FireGun();
            }
            else
            {
                if (this.chambered && !this.chamberedIsSpent)
                {
                    FireGun();
                    if (this.ammo == 0)
                    {
                        this.chambered = false;
                    }
                    if (this.ammo > 0)
                    {
                        this.ammo--;
                    }
                    StartCoroutine(triggerHold());
                }
                else
                {
                    this.audio.PlayOneShot(this.emptyClick);
                }
            }
        }
        this.GUIFireButton.guiTexture.texture = this.fireButtonActiveGUI;
    }

    /// <summary>
    /// Gives held-trigger repeat fire. 0.5 s after a trigger press, if no release has happened
    /// since (the tap counters still match), CheckAutoFire tries one more shot. It does not
    /// reschedule itself, so each press gets one extra attempt.
    /// </summary>
    public virtual IEnumerator ConstantFireTimer()
    {
        yield return new WaitForSeconds(0.5f);
        if (this.triggerTapReference == this.currentTapReference)
        {
            CheckAutoFire();
        }
    }

    /// <summary>
    /// Fires only while the trigger is still held, the fire cool-down is over and an unspent round
    /// is chambered; a held trigger with no usable round clicks empty.
    /// </summary>
    public virtual void CheckAutoFire()
    {
        if (this.triggerHeldDown && !this.isFiring)
        {
            if (this.chambered && !this.chamberedIsSpent)
            {
                FireGun();
                if (this.ammo == 0)
                {
                    this.chambered = false;
                }
                if (this.ammo > 0)
                {
                    this.ammo--;
                }
            }
            else
            {
                this.audio.PlayOneShot(this.emptyClick);
            }
        }
    }

    public virtual void CheckReloadButton()
    {
        if (this.GUIControlReload.guiTexture.HitTest(this.fingerPos))
        {
            this.cameraControlScript.SetNavigate(false);
            if (!this.isBusy)
            {
                StartCoroutine(Reload());
            }
        }
    }

    /// <summary>
    /// The full reload sequence. It opens the cover if shut and clears the chamber: a spent shell
    /// is ejected with smoke (0.5 s), a live round is unloaded (0.8 s). It then shows and loads a
    /// new ammo box (0.5 s plus 1 s), closes the cover and resets the tutorial to step 1.
    /// autoReloading is set first so the OpenCover started here does not also eject and reload.
    /// </summary>
    public virtual IEnumerator Reload()
    {
        this.gunBody.animation.Play("idle");
        this.autoReloading = true;
        if (!this.rearCoverOpen)
        {
            StartCoroutine(OpenCover());
        }
        if (this.chambered)
        {
            if (this.chamberedIsSpent)
            {
                this.chamberSmoke.emit = true;
                StartCoroutine(EjectShell());
                this.chambered = false;
                this.chamberedIsSpent = false;
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                this.ammoLoading.animation.Play("Unload");
                this.chambered = false;
                yield return new WaitForSeconds(0.8f);
            }
        }
        // ammoIsLoading keeps two overlapping reloads from both running the load animations.
        if (!this.ammoIsLoading)
        {
            this.ammoIsLoading = true;
            if (!this.newAmmoOnscreen)
            {
                this.ammoLoading.animation.Play("Appear");
                this.tiltControlCollider.active = false;
                yield return new WaitForSeconds(0.5f);
                this.newAmmoOnscreen = true;
            }
            if (this.newAmmoOnscreen)
            {
                this.ammoLoading.animation.Play("Load");
                yield return new WaitForSeconds(1);
                this.audio.PlayOneShot(this.reload3);
                this.newAmmoOnscreen = false;
                this.chambered = true;
                this.ammo = 1;
                this.chamberedIsSpent = false;
                this.ammoIsLoading = false;
                this.chamberSmoke.emit = false;
            }
        }
        // OpenCover's 0.2 s delay has passed by now, so a cover opened by this reload reads as
        // open and is closed again.
        if (this.rearCoverOpen)
        {
            StartCoroutine(CloseCover());
        }
        yield return new WaitForSeconds(0.1f);
        this.autoReloading = false;
        TutorialStep(1);
    }

    /// <summary>
    /// Opens the rear cover, with coverOpening set during the 0.2 s transition. When opened by hand
    /// rather than by Reload, with a round chambered, it clears the chamber and starts GetNewAmmo,
    /// which reloads and closes the cover. With nothing chambered the cover stays open, and no
    /// firing path fires until it closes.
    /// </summary>
    public virtual IEnumerator OpenCover()
    {
        this.coverOpening = true;
        this.audio.PlayOneShot(this.coverOpenSound);
        yield return new WaitForSeconds(0.2f);
        this.rearCoverOpen = true;
        this.coverOpening = false;
        if (!this.autoReloading && this.chambered)
        {
            if (this.chamberedIsSpent)
            {
                this.chamberSmoke.emit = true;
                StartCoroutine(EjectShell());
                this.chambered = false;
                this.chamberedIsSpent = false;
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(GetNewAmmo());
                yield return new WaitForSeconds(0.2f);
                this.chamberSmoke.emit = false;
            }
            else
            {
                this.ammoLoading.animation.Play("Unload");
                this.chambered = false;
                yield return new WaitForSeconds(0.8f);
                StartCoroutine(GetNewAmmo());
                // Shell sound rotation: stop and replay the current source, then advance and wrap.
                // With 3 sources the index goes 0, 1, 2, 0.
                this.shellSoundMaker[this.shellSoundEmitter].Stop();
                this.shellSoundMaker[this.shellSoundEmitter].Play();
                this.shellSoundEmitter = this.shellSoundEmitter + 1;
                if (this.shellSoundEmitter == this.shellSoundMaker.Length)
                {
                    this.shellSoundEmitter = 0;
                }
            }
        }
    }

    public virtual IEnumerator GetNewAmmo()
    {
        // Rewind restarts Load even if it is mid-play. 0.25 s later the chamber holds a fresh
        // round and the cover closes.
        this.ammoLoading.animation.Rewind("Load");
        this.ammoLoading.animation.Play("Load");
        yield return new WaitForSeconds(0.25f);
        this.newAmmoOnscreen = false;
        this.chambered = true;
        this.ammo = 1;
        this.chamberedIsSpent = false;
        this.ammoIsLoading = false;
        StartCoroutine(CloseCover());
    }

    public virtual IEnumerator CloseCover()
    {
        this.coverOpening = true;
        this.audio.PlayOneShot(this.coverCloseSound);
        yield return new WaitForSeconds(0.2f);
        this.rearCoverOpen = false;
        this.coverOpening = false;
    }

    /// <summary>
    /// Steps forward through handleFrames, one per 0.016 s of real time, hiding frame n and showing
    /// n+1. With 4 frames it shows 1, 2 and 3, then stops on the last one; the final pass only
    /// waits.
    /// </summary>
    public virtual IEnumerator PlayHandleFramesOpen()
    {
        int handleFrame = 0;
        int currentFrame = 0;
        GameObject[] frames = this.handleFrames;
        int frameCount;
        for (frameCount = frames.Length; currentFrame < frameCount; currentFrame++)
        {
            if (handleFrame < this.handleFrames.Length - 1)
            {
                this.handleFrames[currentFrame].renderer.enabled = false;
            }
            if (handleFrame < this.handleFrames.Length - 1)
            {
                this.handleFrames[handleFrame + 1].renderer.enabled = true;
            }
            yield return new WaitForSeconds(0.016f * this.slowMoFactor);
            handleFrame++;
        }
    }

    /// <summary>
    /// Mirror of PlayHandleFramesOpen. With 4 frames it hides 3 and shows 2, then 1, then 0, and
    /// the final pass only waits, leaving frame 0 visible.
    /// </summary>
    public virtual IEnumerator PlayHandleFramesClose()
    {
        int startNumber = this.handleFrames.Length - 1;
        int handleFrame = this.handleFrames.Length - 1;
        while (handleFrame >= 0)
        {
            GameObject currentFrame = this.handleFrames[handleFrame];
            if (startNumber > 0)
            {
                currentFrame.renderer.enabled = false;
            }
            if (startNumber > 0)
            {
                this.handleFrames[startNumber - 1].renderer.enabled = true;
            }
            yield return new WaitForSeconds(0.016f * this.slowMoFactor);
            startNumber--;
            handleFrame--;
        }
    }

    /// <summary>
    /// Refills ammo to 1 and plays the bump animation, the toplock variant when topLock is set;
    /// Rewind restarts it if it is already playing.
    /// </summary>
    public virtual IEnumerator Bump()
    {
        this.ammo = 1;
        this.audio.PlayOneShot(this.reload3);
        if (!this.topLock)
        {
            this.gunBody.animation.Rewind("Bump");
            this.gunBody.animation.Play("Bump");
        }
        else
        {
            this.gunBody.animation.Rewind("BumpToplock");
            this.gunBody.animation.Play("BumpToplock");
        }
        yield return new WaitForSeconds(0.3f);
    }

    /// <summary>
    /// Raycasts the press up to 5 units. A hit on the collider named TriggerControl fires like
    /// FireFromButton and also starts ConstantFireTimer for held repeat fire. The match is by name,
    /// so a collider renamed in the scene no longer works here.
    /// </summary>
    public virtual void CheckColliders()
    {
        if (!this.isFiring)
        {
            Ray ray;
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit rayHit = new RaycastHit();
            if (Physics.Raycast(ray, out rayHit, 5))
            {
                if (rayHit.collider.name == "TriggerControl")
                {
                    this.triggerHeldDown = true;
                    this.cameraControlScript.SetNavigate(false);
                    if (!this.autoFireHold)
                    {
                        this.currentTapReference = this.triggerTapReference;
                    }
                    if (!this.isBusy && !this.isFiring && !this.rearCoverOpen)
                    {
                        if (this.unlimitedAmmo)
                        {
                            FireGun();
                        }
                        else
                        {
                            if (this.chambered && !this.chamberedIsSpent)
                            {
                                FireGun();
                                StartCoroutine(ConstantFireTimer());
                                if (this.ammo == 0)
                                {
                                    this.chambered = false;
                                }
                                if (this.ammo > 0)
                                {
                                    this.ammo--;
                                }
                                if (this.unlimitedAmmo && this.needsBump)
                                {
                                    this.chambered = false;
                                }
                                StartCoroutine(triggerHold());
                            }
                            else
                            {
                                this.audio.PlayOneShot(this.emptyClick);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Every firing path ends here. It restarts the Fire animation, starts the 0.5 s fire
    /// cool-down, launches the grenade, plays the flash and sound and marks the chamber spent. It
    /// checks none of the firing guards itself, so callers must check them.
    /// </summary>
    public virtual void FireGun()
    {
        if (this.isTutorialOn)
        {
            if (!this.firstBulletFired)
            {
                this.firstBulletFired = false;
                StartCoroutine(FadeOut(this.TutorialTrigger));
            }
        }
        // In limited mode each shot moves the tutorial to step 2, which fades out the trigger
        // marker.
        if (!this.unlimitedAmmo)
        {
            TutorialStep(2);
        }
        this.gunBody.animation.Rewind("Fire");
        this.gunBody.animation.Play("Fire");
        StartCoroutine(triggerHold());
        StartCoroutine(FireGrenade());
        UpdateClip();
        this.chamberedIsSpent = true;
        StartCoroutine(Flash());
    }

    /// <summary>
    /// Switches the camera from tracking the grenade to easing toward the wall; does nothing unless
    /// tracking was on.
    /// </summary>
    public virtual void MissileFinished()
    {
        if (this.moveCameraWithMissile)
        {
            this.moveCameraWithMissile = false;
            this.moveToWall = true;
        }
    }

    /// <summary>
    /// Spawns the grenade at fireGrenadeParent and pushes it with a random force. Example at normal
    /// speed with tilt -5: x is 250 times 1.15..1.3, giving 287.5..325; y is -2 * (-5 - 8) = 26,
    /// plus up to ±0.5; z is up to ±36. Slow motion doubles the x base to 500. Without follow mode
    /// the grenade is invisible and its ZIS3FindBricksTrigger gets disablePhysics.
    /// </summary>
    public virtual IEnumerator FireGrenade()
    {
        bool result = true;
        // Zoom flips zoomedIn to false before its first yield, so the follow-camera setup below
        // still runs for this shot.
        if (this.zoomedIn == result && this.followingGrenade == result)
        {
            StartCoroutine(Zoom());
        }
        this.grenadeLaunched = true;
        GameObject grenade = null;
        this.moveToWall = false;
        grenade = UnityEngine.Object.Instantiate(this.FireGrenadePrefab, this.fireGrenadeParent.position, this.fireGrenadeParent.rotation) as GameObject;
        if (!this.followingGrenade)
        {
            grenade.renderer.enabled = false;
        }
        grenade.transform.parent = this.fireGrenadeParent;
        float randomVelocityMultiplier = UnityEngine.Random.Range(1.15f, 1.3f);
        float randomHeightMultiplier = UnityEngine.Random.Range(-0.5f, 0.5f);
        float randomSideMultiplier = UnityEngine.Random.Range(-1.8f, 1.8f);
        ZIS3FindBricksTrigger FindBricksScript = grenade.GetComponent(typeof(ZIS3FindBricksTrigger)) as ZIS3FindBricksTrigger;
        if (!this.followingGrenade)
        {
            FindBricksScript.disablePhysics = true;
        }
        if (!this.isSlowMo)
        {
            grenade.rigidbody.AddForce(new Vector3(250 * randomVelocityMultiplier, this.tiltAngleMultiplier * (this.currentTiltAngle - 8) + randomHeightMultiplier, randomSideMultiplier * 20));
        }
        else
        {
            grenade.rigidbody.AddForce(new Vector3(500 * randomVelocityMultiplier, this.tiltAngleMultiplier * (this.currentTiltAngle - 8) + randomHeightMultiplier, randomSideMultiplier * 20));
        }
        if (this.followingGrenade && !this.zoomedIn)
        {
            this.cameraHasFollowed = true;
            if (this.viewNormal)
            {
                this.grenadeFollowOffset = 1.188f;
                this.mainCamera.transform.localEulerAngles = new Vector3(0, 58, 0);
            }
            else
            {
                this.grenadeFollowOffset = 1.188f;
                this.mainCamera.transform.localEulerAngles = new Vector3(0, 120, 0);
            }
        }
        this.currentMissile = grenade.transform;
        if (this.followingGrenade)
        {
            this.moveCameraWithMissile = true;
        }
        // grenadeLaunched stays true for 1 s, the window in which turning follow mode on still
        // catches this grenade.
        yield return new WaitForSeconds(1f);
        this.grenadeLaunched = false;
    }

    /// <summary>
    /// Picks one of three shell prefabs; Random.Range with ints excludes the upper bound, giving
    /// 0..2. It throws the shell forward with sideways jitter up to ±5.32 and a random spin up to
    /// rotationMultiplier. In slow motion the forward push doubles and the jitter adds y and z in
    /// the integer range -18..17.
    /// </summary>
    public virtual IEnumerator EjectShell()
    {
        GameObject ejectedShell = null;
        int randomShellInt = UnityEngine.Random.Range(0, 3);
        int shellChoice = randomShellInt;
        if (shellChoice == 0)
        {
            ejectedShell = UnityEngine.Object.Instantiate(this.physicsShellPrefab, this.shellEjectParent.transform.position, this.shellEjectParent.transform.rotation) as GameObject;
        }
        else
        {
            if (shellChoice == 1)
            {
                ejectedShell = UnityEngine.Object.Instantiate(this.physicsShellPrefab2, this.shellEjectParent.transform.position, this.shellEjectParent.transform.rotation) as GameObject;
            }
            else
            {
                if (shellChoice == 2)
                {
                    ejectedShell = UnityEngine.Object.Instantiate(this.physicsShellPrefab3, this.shellEjectParent.transform.position, this.shellEjectParent.transform.rotation) as GameObject;
                }
            }
        }
        if (!this.isSlowMo)
        {
            ejectedShell.rigidbody.AddForce(ejectedShell.transform.TransformDirection(Vector3.forward) * this.ejectionSpeed + new Vector3(UnityEngine.Random.Range(-5.32f, 5.32f), 0, 0));
            ejectedShell.rigidbody.AddTorque(0, 0, UnityEngine.Random.Range(-this.rotationMultiplier, 0));
        }
        else
        {
            ejectedShell.rigidbody.AddForce(ejectedShell.transform.TransformDirection(Vector3.forward) * 2 * this.ejectionSpeed + new Vector3(UnityEngine.Random.Range(-4, 4), UnityEngine.Random.Range(-18, 18), UnityEngine.Random.Range(-18, 18)));
            ejectedShell.rigidbody.AddTorque(0, 0, UnityEngine.Random.Range(-this.rotationMultiplier, 0));
        }
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.6f, 1.1f));
    }

    public virtual void UpdateClip()
    {
    }

    /// <summary>
    /// Silenced shots play the silenced clip with no muzzle flash. Otherwise the flash object is
    /// shown with its animation restarted, and the next pooled AudioSource plays. Barrel smoke
    /// starts 0.1 s later and runs for 2.25 s of scaled time.
    /// </summary>
    public virtual IEnumerator Flash()
    {
        if (this.silenced)
        {
            this.audio.PlayOneShot(this.silencedGunShot);
        }
        else
        {
            this.newMuzzleFlash.active = true;
            this.newMuzzleAnimationScript.animationIndex = 0;
            this.soundMaker[this.soundEmitter].Stop();
            this.soundMaker[this.soundEmitter].Play();
            this.soundEmitter = this.soundEmitter + 1;
            if (this.soundEmitter == this.soundMaker.Length)
            {
                this.soundEmitter = 0;
            }
        }
        yield return new WaitForSeconds(0.1f);
        this.barrelSmoke.emit = true;
        yield return new WaitForSeconds(2.25f);
        this.barrelSmoke.emit = false;
    }

    public virtual void EjectBullet()
    {
    }

    public virtual IEnumerator triggerHold()
    {
        this.isFiring = true;
        yield return new WaitForSeconds(0.5f);
        this.isFiring = false;
    }

    /// <summary>
    /// Handles drags while the press is held, using a raycast from the finger and the collider's
    /// name. HandleControl remembers the x of the first touch and opens the cover once the finger
    /// is 0.05 units lower in x. TiltControl maps vertical finger movement to gun tilt.
    /// </summary>
    public virtual void SlideTouch()
    {
        Ray ray;
        ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit rayHit = new RaycastHit();
        if (Physics.Raycast(ray, out rayHit, 5))
        {
            if (rayHit.collider.name == "HandleControl")
            {
                if (!this.handleTouched)
                {
                    this.handleTouched = true;
                    this.handleTouchPosition = rayHit.point.x;
                }
                if (rayHit.point.x < this.handleTouchPosition - 0.05f)
                {
                    if (!this.rearCoverOpen && !this.coverOpening)
                    {
                        StartCoroutine(OpenCover());
                    }
                }
            }
            int j;
            GameObject[] colliders;
            int colliderCount;
            float clampedTilt;
            Vector3 eulerAngles;
            if (rayHit.collider.name == "TiltControl")
            {
                // Tilt is blocked while zoomed in, while a new ammo box is on screen and during a
                // side switch.
                if (!this.zoomedIn && !this.newAmmoOnscreen && !this.movingToOtherSide)
                {
                    if (!this.tiltControlTouched)
                    {
                        this.tiltControlOriginalPosition = rayHit.point.y;
                        this.tiltControlTouched = true;
                        this.currentTiltAngle = this.gunBodyTransform.localEulerAngles.z;
                        // localEulerAngles.z comes back in 0..360, so values past 7 are wrapped to
                        // negative; 350 becomes -10.
                        if (this.currentTiltAngle > 7)
                        {
                            this.currentTiltAngle -= 360;
                        }
                        // These colliders stay off until the release handling in Update turns them
                        // back on.
                        j = 0;
                        colliders = this.tiltExclusionColliders;
                        colliderCount = colliders.Length;
                        while (j < colliderCount)
                        {
                            colliders[j].active = false;
                            j++;
                        }
                    }
                    this.tiltControlCurrentPosition = rayHit.point.y;
                    this.tiltControlOffset = this.tiltControlCurrentPosition - this.tiltControlOriginalPosition;
                    // The factor is 250 degrees per world unit. Starting at -5, a finger 0.02
                    // higher gives 0, and 0.04 lower gives -15, which the clamp holds at -12. The
                    // tilt always stays between -12 and 0 degrees.
                    this.tiltControlAdjustedOffset = this.currentTiltAngle + this.tiltControlOffset * 250;
                    clampedTilt = Mathf.Clamp(this.tiltControlAdjustedOffset, -12, 0);
                    eulerAngles = this.gunBodyTransform.localEulerAngles;
                    eulerAngles.z = clampedTilt;
                    this.gunBodyTransform.localEulerAngles = eulerAngles;
                }
            }
        }
    }

    /// <summary>
    /// A shorter load than Reload's Load step: it plays LoadShort and, 0.4 s later, leaves a fresh
    /// unspent round chambered with ammo 1.
    /// </summary>
    public virtual IEnumerator LoadAmmoShort()
    {
        this.ammoIsLoading = true;
        this.ammoLoading.animation.Play("LoadShort");
        this.audio.PlayOneShot(this.reload3);
        yield return new WaitForSeconds(0.4f);
        this.newAmmoOnscreen = false;
        this.chambered = true;
        this.ammo = 1;
        this.chamberedIsSpent = false;
        this.ammoIsLoading = false;
    }

    /// <summary>
    /// Only steps 1 and 2 change anything here; any other number just stores the step, which
    /// AnimateArrow and AnimateArrowVertical loop on. Step 1 places the trigger marker for the
    /// current side and fades it in if hidden; step 2 fades it out.
    /// </summary>
    public virtual void TutorialStep(int newStep)
    {
        this.tutorialStep = newStep;
        int step = this.tutorialStep;
        if (step == 1)
        {
            this.tutorialText.guiTexture.texture = this.tutorialStep1;
            if (this.viewNormal)
            {
                this.TutorialTrigger.transform.position = new Vector3(0.3531202f, 0.4662527f, 1f);
            }
            else
            {
                this.TutorialTrigger.transform.position = new Vector3(0.6300665f, 0.4662527f, 1f);
            }
            if (this.isTutorialOn && !this.TutorialTrigger.guiTexture.enabled)
            {
                StartCoroutine(FadeIn(this.TutorialTrigger));
            }
        }
        else
        {
            if (step == 2)
            {
                this.tutorialText.guiTexture.texture = this.tutorialStep2;
                if (this.isTutorialOn && this.TutorialTrigger.guiTexture.enabled)
                {
                    StartCoroutine(FadeOut(this.TutorialTrigger));
                }
            }
        }
    }

    /// <summary>
    /// The texture is enabled at alpha 0 so the fade is visible from the start. Alpha then rises by
    /// 0.025 per frame, about 20 frames, and is pinned at 0.5.
    /// </summary>
    public virtual IEnumerator FadeIn(GUITexture fadeIn)
    {
        Color startColor = fadeIn.color;
        startColor.a = 0;
        fadeIn.color = startColor;
        fadeIn.guiTexture.enabled = true;
        float i = 0;
        while (i < 0.5f)
        {
            Color fadeColor = fadeIn.color;
            fadeColor.a = i;
            fadeIn.color = fadeColor;
            yield return null;
            i += 0.025f;
        }
        Color endColor = fadeIn.color;
        endColor.a = 0.5f;
        fadeIn.color = endColor;
    }

    /// <summary>
    /// Fades from 0.5 toward 0 over about 20 frames and disables the texture. It then restores
    /// alpha to 0.5, and FadeIn sets alpha back to 0 before its next fade anyway.
    /// </summary>
    public virtual IEnumerator FadeOut(GUITexture fadeOut)
    {
        float i = 0.5f;
        while (i > 0)
        {
            Color fadeColor = fadeOut.color;
            fadeColor.a = i;
            fadeOut.color = fadeColor;
            yield return null;
            i -= 0.025f;
        }
        fadeOut.guiTexture.enabled = false;
        Color endColor = fadeOut.color;
        endColor.a = 0.5f;
        fadeOut.color = endColor;
    }

    public virtual void CheckShakeButton()
    {
        if (this.cameraShakeGUI.guiTexture.HitTest(this.fingerPos))
        {
            if (this.cameraShakeActive)
            {
                this.cameraShakeActive = false;
                this.audio.PlayOneShot(this.menuSound2);
                this.cameraShakeGUI.guiTexture.texture = this.cameraShakeDisabled;
            }
            else
            {
                this.cameraShakeActive = true;
                this.audio.PlayOneShot(this.menuSound1);
                this.cameraShakeGUI.guiTexture.texture = this.cameraShakeEnabled;
            }
        }
    }

    /// <summary>
    /// Jitters the camera around the position it had when the shake began, shrinking the radius by
    /// shakeDamping every frame, then snaps back. The lerp factor is shakeSmooth / slowMoFactor,
    /// four times larger in slow motion; Vector3.Lerp clamps factors above 1. isShaking stays set
    /// for one more frame after the snap.
    /// </summary>
    public virtual IEnumerator Shake(float shakeTime, float shakeDistance)
    {
        float newShakeDistance = shakeDistance;
        float startTime = Time.time;
        this.isShaking = true;
        this.neutralPos = this.mainCamera.transform.position;
        while (Time.time < startTime + shakeTime)
        {
            this.mainCamera.transform.position = Vector3.Lerp(this.neutralPos, this.neutralPos + UnityEngine.Random.insideUnitSphere * newShakeDistance, this.shakeSmooth / this.slowMoFactor);
            yield return null;
            newShakeDistance *= this.shakeDamping;
        }
        this.mainCamera.transform.position = this.neutralPos;
        yield return null;
        this.isShaking = false;
    }

    /// <summary>
    /// Looks up the camera control and muzzle animation components and hides the muzzle flash.
    /// Start, SlowMo, Zoom and Flash dereference these fields, so they must be assigned before
    /// input arrives.
    /// </summary>
    public virtual void Main()
    {
        this.cameraControlScript = this.mainCamera.GetComponent(typeof(ZIS3CameraControl)) as ZIS3CameraControl;
        this.newMuzzleAnimationScript = this.newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
        this.newMuzzleFlash.active = false;
    }
}
