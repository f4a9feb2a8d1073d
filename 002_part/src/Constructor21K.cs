/*
 * Turns touch, key and shake input into actions on a gun model in a Unity scene: tilting the
 * barrel, turning the elevation wheel, opening the breech cover, reloading and firing a physics
 * projectile that the camera can chase. Update sends each press to hit-test and raycast checks.
 * Which checks run depends on whether the settings or accessories menu is open, and SlideTouch
 * handles drags held across frames. Timed behaviour runs in coroutines that coordinate through
 * shared flags such as isBusy, isFiring, rearCoverOpen, chambered and ammoIsLoading. Update eases
 * the camera toward offsets that the view, zoom and follow code write, and LateUpdate then aims it
 * at the projectile. Slow motion stays consistent because easing rates are divided by slowMoFactor
 * and waits are multiplied by it.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using RuntimeServices = Boo.Lang.Runtime.RuntimeServices;

[Serializable]
public class Constructor21K : MonoBehaviour
{
    /// <summary>
    /// Unity calls this with true when the app goes to the background and with false when it
    /// returns. On pause, the session plugin is given a continuation window of 120000 ms (two
    /// minutes) and then the session is ended. On resume, a session is started.
    /// </summary>
    public virtual void  OnApplicationPause(bool paused)
    {
        bool set = true;

        if (paused == set)
        {
            FlurryAndroid.setContinueSessionMillis(120000);

            FlurryAndroid.onEndSession();
        }

        else FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
    }

// shoots
    private Vector3 mousePos;

    /// <summary>
    /// While true, LateUpdate pins the follow proxy to the projectile and aims the camera at it. It
    /// starts true, so currentMissile and missileTracking must be assigned before the first
    /// LateUpdate runs with it set.
    /// </summary>
    public bool moveCameraWithMissile = true;
    /// <summary>
    /// Set by MissileFinished when the chase ends. LateUpdate then eases the follow proxy toward
    /// wallFollowObject instead of the projectile, until the next launch clears it.
    /// </summary>
    public bool moveToWall;
    /// <summary>
    /// Easing rate for the wall approach, multiplied by Time.deltaTime, so larger values reach the
    /// wall in fewer frames.
    /// </summary>
    public float FollowSmoothing;
    public float missileRotationMultiplier;

    public GameObject gunBody;
    public GameObject ammoLoading;
    public GameObject ammoLoadingOS;
    public GameObject gunBack;
    public GameObject gunFront;
    public GameObject turret1;
    public GameObject turret2;
    public GameObject turretOS;
    public GameObject barrel;
    public GameObject wheel;
    public GameObject breechCover;
    public GameObject breechCoverOS;
    public GameObject leverCover;
    public GameObject leverCoverOS;
    public GameObject loadLever1;
    public GameObject loadLever2;
    public GameObject loadLever1OS;
    public GameObject loadLever2OS;
    /// <summary>
    /// Proxy that the camera looks at. During a chase its x and y copy the projectile's, while its
    /// z keeps whatever value it already had.
    /// </summary>
    public Transform missileFollowObject;
    public Transform wallFollowObject;
    /// <summary>
    /// Transform of the projectile spawned by the most recent FireGrenade call. It is replaced on
    /// every launch.
    /// </summary>
    public Transform currentMissile;
    /// <summary>
    /// Prefab for the falling aim point. missileTarget, in lower case, is the anchor on the gun
    /// where each instance is spawned and parented.
    /// </summary>
    public GameObject MissileTarget;
    public Transform missileTarget;
    /// <summary>
    /// The spawned aim-point instance that LateUpdate turns the projectile to face during a chase.
    /// </summary>
    public Transform missileTracking;

    /// <summary>
    /// Smoke emitters controlled through their emit flag. Flash switches barrel smoke on for a
    /// fixed span, and OpenCover switches chamber smoke on while a spent shell leaves.
    /// </summary>
    public ParticleEmitter barrelSmoke;
    public ParticleEmitter chamberSmoke;
    public ParticleEmitter shellSmoke;

    public GameObject newMuzzleFlash;
    public GameObject ammoControlCollider;
    public GameObject gunBodyColliders;

    /// <summary>
    /// Cooldown gate used only in unlimited-ammo mode. A shot clears it and it is restored 0.6 s
    /// later, so unlimited fire is capped at one shot per 0.6 scaled seconds.
    /// </summary>
    public bool canFireGun = true;
    public bool useRecoil;

    /// <summary>
    /// Parent of the target bricks. When follow mode is turned off after a chase, every Rigidbody
    /// under it is destroyed and its Rebuild animation is played.
    /// </summary>
    public GameObject rigidBricks;

// grenade
    public GameObject FireGrenadePrefab;
    /// <summary>
    /// Spawn point and parent for launched projectiles. Start moves it under the gun body so that
    /// launches follow the barrel tilt.
    /// </summary>
    public Transform fireGrenadeParent;
    /// <summary>
    /// True for one second of scaled time after each launch.
    /// </summary>
    public bool grenadeLaunched;
    /// <summary>
    /// Follow-mode switch. When on, projectiles are visible, brick physics stays enabled and the
    /// camera chases each shot. When off, projectiles launch with their renderer hidden and the
    /// bricks script's disablePhysics set.
    /// </summary>
    public bool followingGrenade;
    /// <summary>
    /// Records that the camera has turned to a chase angle. Turning follow mode off then rebuilds
    /// the bricks, and side switches use the chase yaw instead of the straight one.
    /// </summary>
    public bool cameraHasFollowed;
    public GameObject followIndicator;
    public Texture2D followYES;
    public Texture2D followNO;
    /// <summary>
    /// X offset that Update adds to the camera home position: 1.188 while chasing, 0 once follow
    /// mode is turned off.
    /// </summary>
    public float grenadeFollowOffset;
    /// <summary>
    /// Camera local Euler angles cached shortly after start-up. They are reapplied when follow mode
    /// is turned off.
    /// </summary>
    public Vector3 cameraRestorePos;
    public float lidControlColliderReturnPosition;
    public float lidControlColliderLowPosition;

// ammo
                                        // control

    public GameObject handleControl;
    /// <summary>
    /// Colliders re-enabled when a tilt drag ends, after the drag has run without them.
    /// </summary>
    public GameObject[] tiltExclusionColliders;
    public GameObject tiltControlCollider;
    public GameObject triggerControlCollider;

// shell ejection
    public GameObject shellEjectParent;
    public GameObject shellEjectParentOS;
    public GameObject physicsShellPrefab;
    public GameObject physicsShellPrefab2;
    public GameObject physicsShellPrefab3;

                                        // tilt/slide controls

    public bool tiltControlTouched;
    /// <summary>
    /// World y of the first raycast hit on the tilt control in the current drag. Every later frame
    /// measures its offset from this point.
    /// </summary>
    public float tiltControlOriginalPosition;
    public float tiltControlCurrentPosition;
    public float tiltControlOffset;
    public float tiltControlAdjustedOffset;
    /// <summary>
    /// Gun body roll in signed degrees, roughly -50 to 0. It is refreshed on the first contact and
    /// release of each drag, and FireGrenade reads it for the launch height.
    /// </summary>
    public float currentTiltAngle;
    /// <summary>
    /// Vertical launch force per degree of tilt. It is negative, so a more negative roll gives a
    /// larger upward push in FireGrenade.
    /// </summary>
    public float tiltAngleMultiplier = -2;
    public bool tiltSliding;

                                        // turret

    public bool turretActive;

    public GameObject turretGUI;

    public Texture2D turretActiveTexture;
    public Texture2D turretInactiveTexture;

                                        // wheel rotation

    public GameObject wheelOtherSide;
    public GameObject wheelShadow;
    public GameObject wheelShadowOtherSide;
    public Transform wheelTransform;
    public Transform wheelShadowTransform;

    /// <summary>
    /// Committed wheel angle in degrees, clamped to -789.6..0. A tilt drag adds wheelOffset to it
    /// only when the finger is released.
    /// </summary>
    public float wheelCurrentRotation;
    /// <summary>
    /// Wheel turn implied by the tilt drag in progress. It is shown on the wheel immediately but
    /// stays uncommitted until release.
    /// </summary>
    public float wheelOffset;
    /// <summary>
    /// Wheel degrees per degree of barrel roll. A wheel angle of about -679.2 corresponds to the
    /// -50 roll limit, since 679.2 / 13.5847 ≈ 50.
    /// </summary>
    public float wheelMultiplier = 13.5847f;
    public float wheelCalc;

    /// <summary>
    /// Records which wheel quadrant collider started the current drag, so its first contact point
    /// is captured once. All four are cleared on release.
    /// </summary>
    public bool wheelTopRightTouched;
    public bool wheelBottomRightTouched;
    public bool wheelBottomLeftTouched;
    public bool wheelTopLeftTouched;
    /// <summary>
    /// Last hit point seen on the wheel. Each frame's movement is judged against it, and then it is
    /// advanced to the new point.
    /// </summary>
    public Vector3 originalWheelTouchPosition;

    /// <summary>
    /// Target wheel angle that wheel-quadrant drags step up or down and UpdateWheel applies. After
    /// a tilt drag it is set equal to wheelCurrentRotation so the two stay in step.
    /// </summary>
    public float wheelRotationQuotient;
    /// <summary>
    /// Degrees added or removed in each frame where the finger moved on a wheel quadrant. The step
    /// is the same whatever the distance moved, so turning speed depends on the number of moving
    /// frames.
    /// </summary>
    public float wheelMovementAmount = 2;

    public bool wheelSound1Played;
    public bool wheelSound2Played;
    public bool wheelSound3Played;
    public bool wheelSound4Played;


                                        // camera shaking

    public GameObject cameraShakeGUI;
    public Texture2D cameraShakeEnabled;
    public Texture2D cameraShakeDisabled;

    /// <summary>
    /// Toggled by the camera-shake button, which also swaps that button's texture.
    /// </summary>
    public bool cameraShakeActive = true;
    /// <summary>
    /// Request flag set together with shakeTime and shakeDist. Update starts one Shake and clears
    /// the flag in the same frame, so each request produces exactly one shake.
    /// </summary>
    public bool shakeNow;
    public float shakeTime;
    public float shakeDist;
    /// <summary>
    /// Lerp fraction toward each random shake offset. Shake divides it by slowMoFactor.
    /// </summary>
    public float shakeSmooth;
    public Vector3 neutralPos;
    /// <summary>
    /// While true, Update eases only the camera's z, so its position easing does not overwrite the
    /// shake offsets.
    /// </summary>
    public bool isShaking;
    /// <summary>
    /// Per-frame decay applied to the shake distance. After 60 frames, 0.98^60 ≈ 0.30 of the
    /// starting distance remains.
    /// </summary>
    public float shakeDamping = 0.98f;


// views

                                        // tutorials
    public int tutorialStep = 1;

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
    /// <summary>
    /// Tutorial visibility. While it is on, side switches and reloads refresh the tutorial hints.
    /// </summary>
    public bool isTutorialOn;
    public bool arrowAnimating;
    public bool arrowAnimatingVertical;
    /// <summary>
    /// Screen x that the horizontal arrow eases toward during steps 1 and 8.
    /// </summary>
    public float arrowDestination;
    public float arrowDestinationVertical;
    public bool firstBulletFired;
    public bool waterCooled = true;

    /// <summary>
    /// True when the gun is seen from its front side. ToggleOtherSide flips it and swaps in the
    /// back-side meshes.
    /// </summary>
    public bool viewNormal = true;
    /// <summary>
    /// Z offset of the camera home used by Update: 0 on the normal side, 3.5 on the other side, and
    /// 1.72 during the middle of a swap.
    /// </summary>
    public float viewDifferentOffset;
    /// <summary>
    /// Y lift of 0.175 applied during the middle of a side swap, 0 at rest.
    /// </summary>
    public float viewHeightJumpOffset;

    /// <summary>
    /// Set while Zoom is stepping the field of view, so CheckZoom cannot start a second zoom part
    /// way through.
    /// </summary>
    public bool zooming;
    public bool zoomedIn;
    public bool zoomedOut;
    public bool isSlowMo;

    public bool slideOffsetCalc;
    public bool triggerOffsetCalc;

    public Transform cameraTransform;

    /// <summary>
    /// Upper bound of the random negative z torque given to ejected shells.
    /// </summary>
    public float rotationMultiplier = 5;
    /// <summary>
    /// Forward force on ejected shells. It is doubled in slow motion.
    /// </summary>
    public float ejectionSpeed = 5;
    public float bulletMoveDistance = 0.011f;
    public float moveSmoothing = 25.0f;

    public GUITexture clipIndicator;

// input
    private int downX;
    private int downY;
    private int upX;
    private int upY;
    private int mouseX;
    private int mouseY;

    private float touch1, touch2, touch3;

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
    /// Rounds available for the next chambering. The gun holds one round, so loading sets this to 1
    /// and a shot takes it to 0.
    /// </summary>
    public int ammo = 1;

    public bool triggerHeldDown;
    public int zoomDirection;
    public int zoomPivot;
    /// <summary>
    /// Incremented on every release. A shot compares it with currentTapReference 0.5 s later to
    /// tell whether the finger stayed down the whole time.
    /// </summary>
    public int triggerTapReference;
    public int currentTapReference;
    /// <summary>
    /// True for 0.11 s after each release. A press inside that window keeps the old
    /// currentTapReference, which already differs from the bumped counter, so it never turns into
    /// automatic fire.
    /// </summary>
    public bool autoFireHold;

    public int ejectShellReference = 1;
    public int ejectBulletReference = 1;

    /// <summary>
    /// Set while a load animation runs. It blocks cover-handle drags, and it makes Reload use the
    /// short load instead of the full one.
    /// </summary>
    public bool ammoIsLoading;

    public bool isSettingsMenu;
    public bool isAccessoriesMenu;
    public bool isSwiping;
    /// <summary>
    /// Set for 0.5 s by triggerHold after each shot. It blocks further shots and stops
    /// CheckColliders from looking for a trigger hit.
    /// </summary>
    public bool isFiring;
    /// <summary>
    /// Set by ToggleSettings for one frame. Firing, reloading and opening settings are all refused
    /// while it is set.
    /// </summary>
    public bool isBusy;

    public bool movingToOtherSide;
    /// <summary>
    /// A round sits in the chamber. It can be fired only while chamberedIsSpent is false.
    /// </summary>
    public bool chambered;
    /// <summary>
    /// Set by FireGun. It is cleared when the shell is ejected or a fresh round is loaded.
    /// </summary>
    public bool chamberedIsSpent;
    public bool unlimitedAmmo;
    public bool regularThumbstick;
    public bool triggerPulledBack;
    public bool silenced;
    public bool knifeActive;
    public bool textureFiltered;
    /// <summary>
    /// Set 0.2 s into OpenCover and cleared 0.2 s into CloseCover. Every firing path refuses to
    /// fire while it is true.
    /// </summary>
    public bool rearCoverOpen;

    public float slideOffset;
    /// <summary>
    /// Read when the slide is released: its negation, clamped to 0..0.08 and scaled to 0..1, sets
    /// the volume of the release sound.
    /// </summary>
    public float slideCalc;
    public float slideReturnPosition;
    public Vector3 slideReturnLocalPosition;
    public bool userSliding;
    public bool triggerSliding;

    public float triggerOffset;
    public float triggerCalc;
    public float triggerReturnPosition;
    /// <summary>
    /// 1 at normal speed and 0.25 in slow motion. Time.deltaTime and WaitForSeconds both scale with
    /// Time.timeScale, so easing rates are divided by this factor and waits multiplied by it to
    /// keep real-time speed unchanged.
    /// </summary>
    public float slowMoFactor;

    public float inputAcceleration; 
    /// <summary>
    /// Low-pass filtered acceleration, one value per axis. Each FixedUpdate keeps 90% of the
    /// previous value and takes 10% of the new reading.
    /// </summary>
    public float myAccelerometer1; 
    public float myAccelerometer2; 
    public float myAccelerometer3;
    /// <summary>
    /// Time of the last accepted shake gesture. Another gesture is ignored until 0.5 s of scaled
    /// time has passed.
    /// </summary>
    public float lastTime;

    /// <summary>
    /// Checked when the slide is released: if it is set, a round is chambered, provided ammo
    /// remains.
    /// </summary>
    public bool hammerSoundHasTriggered;
    /// <summary>
    /// When set, the next shake gesture refills through Bump instead of firing, and the flag is
    /// cleared.
    /// </summary>
    public bool needsBump;

    /// <summary>
    /// Chooses the BumpToplock animation in Bump. It is cleared, together with topLockOffset, on
    /// slide release.
    /// </summary>
    public bool topLock;
    public float topLockOffset;

    /// <summary>
    /// Marks the start of a cover-handle drag. handleTouchPosition holds the hit x that later
    /// movement is measured from.
    /// </summary>
    public bool handleTouched;
    public float handleTouchPosition;

    public bool handleMoving;
    /// <summary>
    /// True while a cover animation runs, so a handle drag cannot start a second OpenCover.
    /// </summary>
    public bool coverOpening;
    /// <summary>
    /// Set by Reload so that the OpenCover it starts skips its own eject-and-load branch. Otherwise
    /// both would clear the chamber and load.
    /// </summary>
    public bool autoReloading;

    public bool lidControlTouched;
    public Vector2 lidControlOriginalPosition;
    public Vector2 lidControlCurrentPosition;
    public bool lidOpen;

    public bool ammoControlTouched;
    public Vector2 ammoControlOriginalPosition;
    public Vector2 ammoControlCurrentPosition;
    public bool ammoAttaching;
    public bool ammoAttached = true;
    public Vector2 ammoControlOffset;
    public Vector2 ammoControlAdjustedOffset;
    public float ammoChainLoadingPosition = -0.1547f;
    public float ammoChainLoadedPosition = -0.5932f;
    public Vector2 ammoCrateReturnPosition;
    public bool ammoOnscreen = true;
    public Transform ammoTransform;
    public float ammoAcceleration;
    public bool ammoNeedsGuiding;

    public float animationFrameTime;

    public float ammoControlOffsetX;
    public float ammoControlOriginalPositionX;
    public float ammoControlCurrentPositionX;
    public float ammoCrateReturnPositionX;
    /// <summary>
    /// When false, Reload waits an extra 0.5 s and disables the tilt collider before playing the
    /// full load.
    /// </summary>
    public bool newAmmoOnscreen;
    public float newAmmoCrateReturnPosition;
    public float newAmmoCrateReturnPositionX;

    public Vector3 muzzlePositionViewNormal = new Vector3(-8.8156f, 0.4414f, 0.2143f);
    public Vector3 muzzlePositionOtherSide = new Vector3(-8.522f, 0.4283f, -0.04524f);
    public bool newAmmoTouchedOnce;

    /// <summary>
    /// Camera home position captured in Start. Every view, zoom and chase offset is measured from
    /// it.
    /// </summary>
    public Vector3 originalCameraPosition;
    public CameraControl21K cameraControlScript;
    public AnimatedTextureUV newMuzzleAnimationScript;

    public Transform gunBodyTransform;
    public float speed = 5f;
    public Vector3 swipeVector = Vector3.zero;
    public float deceleration = 0.8f;
    /// <summary>
    /// Pools of audio sources played round-robin, so that overlapping shots do not cut each other
    /// off. Both pools must contain at least one source, because indexing starts at 0.
    /// </summary>
    public AudioSource[] soundMaker;
    public AudioSource[] shellSoundMaker;
    /// <summary>
    /// Next index into soundMaker. It wraps back to 0 when it reaches the array length.
    /// </summary>
    private int soundEmitter;
    private int shellSoundEmitter;
    
    /// <summary>
    /// Binds menu objects by their hierarchy paths and loads button textures from Resources. A path
    /// that does not exist leaves its field null, and Start and the hit tests read these fields
    /// without a check, so every path must be present in the scene.
    /// </summary>
    public void  Awake()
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
        GUIControlAccessoriesTab = GameObject.Find("GUIControl/GUIControl-AccessoriesTab");
        GUIControlSettingsTab = GameObject.Find("GUIControl/GUIControl-SettingsTab");

        settingsButtonActiveGUI = Resources.Load("SimulatorGUI/Menu-SettingsActive") as Texture2D;
        settingsButtonInactiveGUI = Resources.Load("SimulatorGUI/Menu-SettingsInactive") as Texture2D;
        fireButtonActiveGUI = Resources.Load("SimulatorGUI/Menu-FireActive") as Texture2D;
        fireButtonInactiveGUI = Resources.Load("SimulatorGUI/Menu-FireInactive") as Texture2D;
        zoomButtonActiveGUI = Resources.Load("SimulatorGUI/Menu-ZoomActive") as Texture2D;
        zoomButtonInactiveGUI = Resources.Load("SimulatorGUI/Menu-ZoomInactive") as Texture2D;
        tutorialButtonActiveGUI = Resources.Load("SimulatorGUI/Menu-TutorialActive") as Texture2D;
        tutorialButtonInactiveGUI = Resources.Load("SimulatorGUI/Menu-TutorialInactive") as Texture2D;

        slowMo2DTexture = Resources.Load("SimulatorGUI/Menu-MotionSlow") as Texture2D;
        fastMo2DTexture = Resources.Load("SimulatorGUI/Menu-MotionNormal") as Texture2D;

        unlimitedAmmoTexture = Resources.Load("SimulatorGUI/Menu-AmmoUnlimited") as Texture2D;
        limitedAmmoTexture = Resources.Load("SimulatorGUI/Menu-AmmoLimited") as Texture2D;

        regularControlTexture = Resources.Load("SimulatorGUI/Menu-ThumbstickRegular") as Texture2D;
        invertedControlTexture = Resources.Load("SimulatorGUI/Menu-ThumbstickInverted") as Texture2D;

    }
    
    /// <summary>
    /// Sets the physics step, a weak gravity of -1 on y and landscape orientation. It then parents
    /// the controls, spawn points and emitters under the gun body so they move with its tilt,
    /// closes the menus, and restores the saved thumbstick direction.
    /// </summary>
    public void  Start()
    {
        Time.fixedDeltaTime = 0.02f;
        Physics.gravity = new Vector3(0, -1, 0);
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        originalCameraPosition = mainCamera.transform.position;
        slowMoGUI.guiTexture.texture = fastMo2DTexture;

                                        // gun state
        ammo = 1;
        unlimitedAmmo = false;
        userSliding = false;
        triggerSliding = false;
        triggerPulledBack = false;

        handleControl.transform.parent = gunBody.transform;
        shellEjectParent.transform.parent = gunBody.transform;
        shellEjectParentOS.transform.parent = gunBody.transform;
        missileTarget.transform.parent = gunBody.transform;
        fireGrenadeParent.transform.parent = gunBody.transform;
        ammoLoading.transform.parent = gunBody.transform;
        barrelSmoke.transform.parent = gunBody.transform;
        chamberSmoke.transform.parent = gunBody.transform;
        shellSmoke.transform.parent = FireGrenadePrefab.transform;

        // Started before cameraTransform is assigned below. The coroutine reads cameraTransform
        // only after waiting 0.2 s, by which time Start has set it.
        StartCoroutine_Auto(cacheReturnPosition());

        cameraTransform = mainCamera.transform;

                                        // menu states
        isSettingsMenu = false;
        settingsMenuGUI.guiTexture.enabled = false;
        slowMoGUI.guiTexture.enabled = false;
        unlimitedAmmoGUI.guiTexture.enabled = false;
        thumbstickControlGUI.guiTexture.enabled = false;

        // GetFloat returns 0 for a key that was never saved, and 0 falls into the regular branch.
        // Only a stored -1 inverts the thumbstick.
        var thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
        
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

        newMuzzleFlash.transform.parent = gunBody.transform;

        ammoControlCollider.transform.parent = ammoTransform;

        // Resets time scale and chambers the single round, so the scene opens at normal speed with
        // the gun ready to fire.
        Time.timeScale = 1;
        slowMoFactor = 1;
        chambered = true;
    }
    
    /// <summary>
    /// Waits 0.2 s so the camera has settled, then records its angles as the pose that
    /// ToggleFollowMode restores. The two lid-collider heights are fixed here as well.
    /// </summary>
    public virtual IEnumerator cacheReturnPosition()
    {
// waits for gun editor camera to move into place before cacheing view position
        yield return new WaitForSeconds(0.2f);
    
        cameraRestorePos = cameraTransform.localEulerAngles;
//caches the return position of the lid control colliders
        lidControlColliderReturnPosition = -11.77f;
        lidControlColliderLowPosition = -11.8f;
    }
    
    /// <summary>
    /// Detects a shake gesture with a high-pass filter. Each axis's filtered value is subtracted
    /// from the raw reading, and only a residual magnitude of at least 2.2 counts as a gesture.
    /// </summary>
    public virtual void  FixedUpdate()
    {
        myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
        myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
        myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;

        float alpha = Input.acceleration.x - myAccelerometer1;
        float beta = Input.acceleration.y - myAccelerometer2;
        float gamma = Input.acceleration.z - myAccelerometer3;

        // Example: a sudden raw x of 3 against a filtered x near 0 first updates the filter to
        // 0.3, then gives alpha 2.7, which passes on its own.
        float aMagnitude = Mathf.Sqrt(alpha * alpha + beta * beta + gamma * gamma);

        if (aMagnitude < 2.2f)
        {
            return;                 
        }

        // Accepts at most one gesture every 0.5 s of scaled time. lastTime is updated only when a
        // gesture gets past both checks.
        if (Time.time <= lastTime + 0.5f)
        {
            return;
        }

        // A shake fires through the same path as the fire button, unless a bump refill is pending.
        if (needsBump == false && !isFiring && !isBusy) StartCoroutine_Auto(FireFromButton());

        if (needsBump == true)
        {
            needsBump = false;
            StartCoroutine_Auto(Bump());
        }

        lastTime = Time.time;
    }
    
    /// <summary>
    /// Runs every frame. It eases the camera toward its current home, starts any requested shake,
    /// handles the back and menu keys, and routes presses, releases and held touches.
    /// </summary>
    public virtual void  Update()
    {
        bool set = true;
        
        // The easing rate is deltaTime*25/slowMoFactor, so the camera moves at the same real-time
        // speed in slow motion. At 60 fps, t ≈ 0.42 at normal speed, and in slow motion
        // 0.0042*25/0.25 gives the same value.
        if (zoomedIn == false && isShaking == false)
        {
            if (zoomedOut == false)
            {
                // Home position while zoomed out is skipped entirely when the silencer or knife is
                // active.
                if (mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset, 0, viewDifferentOffset) && silenced == false && knifeActive == false)
                    cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset), (Time.deltaTime * 25) / slowMoFactor);
            }

            else if (mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset))
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), (Time.deltaTime * 25) / slowMoFactor);
        }
        
        else
        {
            // While zoomed in or shaking, only z is eased. A side switch still slides the camera,
            // but the zoom pose and the shake keep their x and y.
            if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
            {
                var newZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, (Time.deltaTime * 25) / slowMoFactor);

                Vector3 pos = cameraTransform.position;

                pos.z = newZ;

                cameraTransform.position = pos;
            }
            
        }

        if (shakeNow == true)
        {
            StartCoroutine_Auto(Shake(shakeTime, shakeDist));
            shakeNow = false;
        }

        // Back key: restores normal time, stores the next scene name under LoadLevel, and switches
        // to the Loading scene.
        if (Input.GetKeyUp(KeyCode.Escape) && firstTouch == true)
        {
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.033f;
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }

        if (Input.GetKeyUp(KeyCode.Menu) && firstTouch == true)
        {
            audio.PlayOneShot(menuSound1);
            StartCoroutine_Auto(ToggleSettings());
        }


        // Presses are routed by menu state: gun controls when no menu is open, tab and close
        // controls in the accessories menu, and the settings toggles otherwise. Each check runs
        // its own hit test, so several can react to one press.
        if (Input.GetMouseButtonDown(0) && firstTouch == true)
        {
            downX = (int) Input.mousePosition.x;
            downY = (int) Input.mousePosition.y;
            mousePos = Input.mousePosition;
            fingerPos = Input.mousePosition;
            
            if (isSettingsMenu == false)
            {
                CheckTutorial();
                CheckZoom();
                CheckSettings();
                CheckFireButton();
                CheckReloadButton();
                CheckShakeButton();
                CheckFollowMode();
                StartCoroutine_Auto(CheckColliders());
                CheckOtherSide();
            }
            
            else if (isAccessoriesMenu == true)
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
        
        // The very first release in the scene only sets firstTouch. Every input path stays
        // inactive until one full tap has happened.
        if (Input.GetMouseButtonUp(0))
        {
            if (firstTouch == true)
            {
                // Incrementing the tap counter tells any pending ConstantFireTimer that the finger
                // was lifted. The released fire button also reverts to its inactive texture.
                triggerTapReference ++;
                triggerHeldDown = false;
                StartCoroutine_Auto(AutoFireHold());


                    upX = (int) Input.mousePosition.x;
                    upY = (int) Input.mousePosition.y;
                    GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
                
                if (isSettingsMenu == false)
                {
                    // Volume of the slide-release sound. For example, slideCalc -0.04 clamps to
                    // 0.04 and gives 0.04/0.08 = 0.5.
                    if (userSliding == set)
                    {
                        var vol = -slideCalc;
                        vol = Mathf.Clamp(vol, 0, 0.08f);
                        vol /= 0.08f;

                        userSliding = false;

                        audio.PlayOneShot(letGo, vol);

                        topLock = false;
                        topLockOffset = 0;

                        // A round is chambered only if the slide travelled far enough to sound the
                        // hammer. With no ammo left, the chamber is emptied instead.
                        if (hammerSoundHasTriggered == true)
                        {
                            if (ammo == 0) chambered = false;
                            
                            if (ammo >= 1)
                            {
                                chambered = true;
                                ammo--;
    
                            }
                        }

                        hammerSoundHasTriggered = false;
                    }

                    // Commits a tilt drag. The signed roll is passed to the camera as its tilt,
                    // and the drag's wheel offset is folded into the stored wheel angle so that
                    // later wheel drags continue from where the tilt left the wheel.
                    if (tiltControlTouched == true)
                    {
                        tiltControlTouched = false;
                    
                        currentTiltAngle = gunBodyTransform.localEulerAngles.z;
                        
                        // localEulerAngles returns 0..360, so readings above 9 are treated as
                        // wrapped negatives. For example, 330 becomes -30.
                        if (currentTiltAngle > 9)
                        {
                            currentTiltAngle -= 360;
                        }
                        
                        cameraControlScript.tiltAmount = currentTiltAngle;

                        var newCalc3 = Mathf.Clamp(wheelCurrentRotation + wheelOffset, -789.6f, 0);
                        
                        wheelCurrentRotation = newCalc3;

                        wheelRotationQuotient = newCalc3;
                        
                        // re-enables all movable colliders except tilt control
                        foreach (var exclusionCollider in tiltExclusionColliders)
                        {
                            exclusionCollider.active = true;
                        }
                    }

                    if (wheelTopRightTouched == true || wheelTopLeftTouched == true || wheelBottomLeftTouched == true || wheelBottomRightTouched == true)
                    {
                        currentTiltAngle = gunBodyTransform.localEulerAngles.z;
                        
                        if (currentTiltAngle > 9)
                        {
                            currentTiltAngle -= 360;
                        }
                    
                        cameraControlScript.tiltAmount = currentTiltAngle;
                    }

                    // Clears every drag state and re-enables the colliders switched off during
                    // drags or loading. Each release therefore starts the next gesture clean.
                    wheelTopLeftTouched = false;
                    wheelBottomLeftTouched = false;
                    wheelTopRightTouched = false;
                    wheelBottomRightTouched = false;
                
                    triggerOffsetCalc = false;

                    triggerPulledBack = false;
                    tiltControlTouched = false;
                    handleTouched = false;
                    ammoControlTouched = false;

                    tiltControlCollider.active = true;
                    handleControl.active = true;
                    ammoIsLoading = false;
                    gunBodyColliders.SetActiveRecursively(true);
                }
            }
            else firstTouch = true;
        }
        
        // While the finger is held, SlideTouch runs every frame to track whatever control is being
        // dragged.
        if (Input.GetMouseButton(0) && firstTouch == true)
        {
            mouseX = (int) Input.mousePosition.x;
            mouseY = (int) Input.mousePosition.y;
            
            if (isSettingsMenu == false)
                SlideTouch();
            
        }

    }
    
    /// <summary>
    /// Runs after Update's camera easing, so the aim set here takes precedence for the frame.
    /// </summary>
    public virtual void  LateUpdate()
    {
        // Chase: the proxy takes the projectile's x and y, the camera looks at the proxy, the
        // projectile is turned toward its falling aim point, and the field of view narrows to 8.
        if (moveCameraWithMissile == true)
        {
            float newX = currentMissile.transform.position.x;
            
            var tmp = missileFollowObject.transform.position;
            
            tmp.x = newX;
            
            missileFollowObject.transform.position = tmp;
            
            float newY = currentMissile.transform.position.y;
          
            var tmp2 = missileFollowObject.transform.position;
            
            tmp2.y = newY;
            
            missileFollowObject.transform.position = tmp2;

            cameraTransform.LookAt(missileFollowObject.transform);
            currentMissile.transform.LookAt(missileTracking.transform);
            mainCamera.fieldOfView = 8;
        }
        
        // After the chase, the proxy eases toward the wall each frame and the camera keeps looking
        // at it.
        if (moveToWall == true && moveCameraWithMissile == false)
        {
            float newX = Mathf.Lerp(missileFollowObject.transform.position.x, wallFollowObject.transform.position.x, Time.deltaTime * FollowSmoothing);
            
            var tmp = missileFollowObject.transform.position;
            
            tmp.x = newX;
            
            missileFollowObject.transform.position = tmp;

            float newY = Mathf.Lerp(missileFollowObject.transform.position.y, wallFollowObject.transform.position.y, Time.deltaTime * FollowSmoothing);
            
            var tmp2 = missileFollowObject.transform.position;
            
            tmp2.y = newY;
            
            missileFollowObject.transform.position = tmp2;

            cameraTransform.LookAt(missileFollowObject.transform);
        }
    }
    
    /// <summary>
    /// A zoom press also switches off camera navigation, so the same touch does not also steer the
    /// view.
    /// </summary>
    public virtual void  CheckZoom()
    {
        if (GUIZoomButton.guiTexture.HitTest(fingerPos) && zooming == false)
        {
            StartCoroutine_Auto(Zoom());
            cameraControlScript.SetNavigate(false);
        }
    }
    
    /// <summary>
    /// Same exit as the back key: normal time is restored and the game moves to the Loading scene
    /// with GunSelection3 recorded.
    /// </summary>
    public virtual void  CheckBackToGunSelection()
    {
        if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
        {
            Time.fixedDeltaTime = 0.033f;
            Time.timeScale = 1;
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }
    }
    
    /// <summary>
    /// Toggles zoom by changing the field of view one degree per wait of 0.016*slowMoFactor.
    /// Zooming out steps 9..17 and lands on 18.25. Zooming in steps 18.2 down to 10.2 (nine steps)
    /// and lands on 9.175.
    /// </summary>
    public virtual IEnumerator Zoom()
    {
        if (zoomedIn == true)
        {
            zooming = true;
            zoomedIn = false;
            cameraControlScript.zoomedIn = false;
            
            // The touch pad flashes instead of hiding when the silencer or knife is active.
            if (silenced == false && knifeActive == false) cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
            else cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
            
            GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
            
            for (var FoVNumber = 9 ; FoVNumber < 18 ; FoVNumber += 1)
            {
                mainCamera.fieldOfView = FoVNumber;
                yield return new WaitForSeconds(0.016f * slowMoFactor);
            }
            
            mainCamera.fieldOfView = 18.25f;
            zooming = false;
        }
        
        else
        {
            zooming = true;
            zoomedIn = true;
            cameraControlScript.zoomedIn = true;
            cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
            GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
            
            for (var FoVNumber = 18.2f ; FoVNumber > 10 ; FoVNumber -= 1)
            {
                mainCamera.fieldOfView = FoVNumber;
                yield return new WaitForSeconds(0.016f * slowMoFactor);
            }
            
            mainCamera.fieldOfView = 9.175f;
            zooming = false;
        }
    }
    
    public virtual void  CheckSlowMo()
    {
        if (slowMoGUI.guiTexture.HitTest(fingerPos))
        {
            SlowMo();
            cameraControlScript.SetNavigate(false);
        }
    }
    
    /// <summary>
    /// Toggles quarter-speed time. fixedDeltaTime drops from 0.033 to 0.016 so physics keeps
    /// stepping often in real time. Audio pitch, the touch pad, camera speed and muzzle animation
    /// are all given the new rate. Turning slow motion off restores 0.033, not the 0.02 set in
    /// Start.
    /// </summary>
    public virtual void  SlowMo()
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
            animationFrameTime = 0.016f;
            Time.fixedDeltaTime = 0.033f;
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
            animationFrameTime = 0.01f;
            Time.fixedDeltaTime = 0.016f;
        }
    }
    
    public virtual void  CheckLimitedAmmo()
    {
        if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos))
        {
            LimitAmmo();
            cameraControlScript.SetNavigate(false);
        }
    }
    
    /// <summary>
    /// Turning unlimited ammo on also refills and chambers a round. Turning it off leaves the
    /// chamber as it is.
    /// </summary>
    public virtual void  LimitAmmo()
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
            ammo = 1;
            chambered = true;
        }
    }
    
    public virtual void  CheckThumbstick()
    {
        if (thumbstickControlGUI.guiTexture.HitTest(fingerPos))
        {
            SetThumbstick();
            cameraControlScript.SetNavigate(false);
        }
    }
    
    /// <summary>
    /// Stores the direction as +1 or -1 under thumbstickDirection, the key Start reads on the next
    /// scene load.
    /// </summary>
    public virtual void  SetThumbstick()
    {
        if (regularThumbstick == true)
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
    
    public virtual void  CheckAccessories()
    {
        if (GUIControlAccessoriesTab.guiTexture.HitTest(fingerPos))
        {
            ChooseAccessories();
            cameraControlScript.SetNavigate(false);
        }
    }

    /// <summary>
    /// Swaps the settings panel for the accessories panel. isSettingsMenu is left as it is, and
    /// Update picks its accessories branch only while isSettingsMenu is true.
    /// </summary>
    public virtual void  ChooseAccessories()
    {
        isAccessoriesMenu = true;
        audio.PlayOneShot(menuSound2);

        settingsMenuGUI.guiTexture.enabled = false;
        slowMoGUI.guiTexture.enabled = false;
        unlimitedAmmoGUI.guiTexture.enabled = false;
        thumbstickControlGUI.guiTexture.enabled = false;

        accessoriesMenuGUI.guiTexture.enabled = true;

        turretGUI.guiTexture.enabled = true;
    }
    
    public virtual void  CheckFollowMode()
    {
        if (followIndicator.guiTexture.HitTest(fingerPos)) StartCoroutine_Auto(ToggleFollowMode());
    }
    
    /// <summary>
    /// Turning follow mode off resets the chase state, restores the field of view and cached
    /// angles, rebuilds the bricks if the camera chased, faces the camera to the current side, and
    /// then removes spawned projectiles one per frame. Turning it on only sets the flag; the chase
    /// begins with the next launch.
    /// </summary>
    public virtual IEnumerator ToggleFollowMode()
    {
        
        if (followingGrenade == true)
        {
            followingGrenade = false;
            grenadeFollowOffset = 0;
            moveToWall = false;
            moveCameraWithMissile = false;

            // Restores the field of view that matches the current zoom state, since a chase
            // narrows it to 8.
            if (zoomedIn == false) mainCamera.fieldOfView = 18.25f;
            else mainCamera.fieldOfView = 9.175f;

            cameraTransform.localEulerAngles = cameraRestorePos;

                                        // if the camera has moved to a grenade perspecitve, restore all bricks and destroy their rigidbodies
            if (cameraHasFollowed == true)
            {
                Component[] allRigidBodies = rigidBricks.GetComponentsInChildren(typeof(Rigidbody));

                foreach (Rigidbody eachRigidbody in allRigidBodies)
                {
                    Destroy(eachRigidbody);
                }
                
                rigidBricks.animation.Play("Rebuild");
            }
            
            cameraHasFollowed = false;

            followIndicator.guiTexture.texture = followNO;

            if (viewNormal == true)
            {
                var tmp = mainCamera.transform.localEulerAngles;
                tmp.y = 0;
                mainCamera.transform.localEulerAngles = tmp;
            }

            else
            {
                var tmp = mainCamera.transform.localEulerAngles;
                tmp.y = 180;
                mainCamera.transform.localEulerAngles = tmp;
            }
    
            audio.PlayOneShot(menuSound1);

            // Find returns the first child with that name, and Destroy takes effect at the end of
            // the frame. Yielding each pass lets the next Find reach a different projectile.
            for (var i = 0 ; i < fireGrenadeParent.transform.childCount ; i++)
            {
                Transform grenade = fireGrenadeParent.transform.Find("BoltFree(Clone)");
                
                if (grenade) Destroy(grenade.gameObject);
                
                yield return null;
            }
        }
        
        else
        {
            followingGrenade = true;
            followIndicator.guiTexture.texture = followYES;
            audio.PlayOneShot(menuSound2);
        }
    }
    
    /// <summary>
    /// Eases the camera toward its home position over 31 waits of 0.016*slowMoFactor seconds.
    /// </summary>
    public virtual IEnumerator ReturnCamera()
    {
        for (var i = 1 ; i < 32 ; i++)
        {
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
            yield return new WaitForSeconds(0.016f * slowMoFactor);
        }
    }
    
    public virtual void  CheckOtherSide()
    {
        // A press is ignored while a side swap is already running.
        if (otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide) StartCoroutine_Auto(ToggleOtherSide());
    }
    
    /// <summary>
    /// Swaps between the front and back views in three stages. First it sets an intermediate camera
    /// offset with a height lift. After 0.25 scaled seconds it switches which side's meshes render
    /// and turns the camera. Then it sets the final offset. movingToOtherSide blocks a second swap
    /// and tilt drags until the closing 0.2 s wait ends.
    /// </summary>
    public virtual IEnumerator ToggleOtherSide()
    {
        movingToOtherSide = true;

        if (viewNormal == true)
        {
            viewNormal = false;
            viewDifferentOffset = 1.72f;
            viewHeightJumpOffset = 0.175f;

            yield return new WaitForSeconds(0.25f * slowMoFactor);
            
            gunFront.renderer.enabled = false;
            gunBack.renderer.enabled = true;
            turret1.renderer.enabled = false;
            turret2.renderer.enabled = false;
            turretOS.renderer.enabled = true;
            ammoLoading.renderer.enabled = false;
            ammoLoadingOS.renderer.enabled = true;
            wheel.renderer.enabled = true;
            breechCover.renderer.enabled = false;
            breechCoverOS.renderer.enabled = true;
            leverCover.renderer.enabled = false;
            leverCoverOS.renderer.enabled = true;
            loadLever1.renderer.enabled = false;
            loadLever2.renderer.enabled = false;
            loadLever1OS.renderer.enabled = true;
            loadLever2OS.renderer.enabled = true;
            if (isTutorialOn == true) TutorialStep(tutorialStep);
        
            // The chase yaw is side-specific: 120 on this side and 58 on the normal side, matching
            // the angles FireGrenade sets.
            if (cameraHasFollowed == false)
            {
                var tmp = mainCamera.transform.localEulerAngles;
                tmp.y = 180;
                mainCamera.transform.localEulerAngles = tmp;
            }
        
            else
            {
                var tmp = mainCamera.transform.localEulerAngles;
                tmp.y = 120;
                mainCamera.transform.localEulerAngles = tmp;
                grenadeFollowOffset = 1.188f;
            }

            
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
            
            gunFront.renderer.enabled = true;
            gunBack.renderer.enabled = false;
            ammoLoading.renderer.enabled = true;
            ammoLoadingOS.renderer.enabled = false;
            turret1.renderer.enabled = true;
            turret2.renderer.enabled = true;
            turretOS.renderer.enabled = false;
            wheel.renderer.enabled = false;
            breechCover.renderer.enabled = true;
            breechCoverOS.renderer.enabled = false;
            leverCover.renderer.enabled = true;
            leverCoverOS.renderer.enabled = false;
            loadLever1.renderer.enabled = true;
            loadLever2.renderer.enabled = true;
            loadLever1OS.renderer.enabled = false;
            loadLever2OS.renderer.enabled = false;
            if (isTutorialOn == true) TutorialStep(tutorialStep);
        
            if (cameraHasFollowed == false)
            {
                var tmp = mainCamera.transform.localEulerAngles;
                tmp.y = 0;
                mainCamera.transform.localEulerAngles = tmp;
            }
        
            else
            {
                var tmp = mainCamera.transform.localEulerAngles;
                tmp.y = 58;
                mainCamera.transform.localEulerAngles = tmp;
                grenadeFollowOffset = 1.188f;
            }
               
            viewDifferentOffset = 0;
            viewHeightJumpOffset = 0;
            yield return new WaitForSeconds(0.2f);            
            movingToOtherSide = false;
        }
    }

    /// <summary>
    /// Outside the accessories menu, the settings button opens the menu only when it is closed and
    /// nothing is busy. Inside the accessories menu, the settings tab sets backToSettings so
    /// ToggleSettings returns to the settings panel instead of closing.
    /// </summary>
    public virtual void  CheckSettings()
    {
        if (isAccessoriesMenu == false)
        {
            if (GUISettingsButton.guiTexture.HitTest(fingerPos) && isSettingsMenu == false && isBusy == false) StartCoroutine_Auto(ToggleSettings());
        }        
        
        
        else if (GUIControlSettingsTab.guiTexture.HitTest(fingerPos))
        {
            backToSettings = true;
            StartCoroutine_Auto(ToggleSettings());
        }
    }

    /// <summary>
    /// The camera that all view code moves. Main looks up CameraControl21K on it.
    /// </summary>
    public Camera mainCamera;

    /// <summary>
    /// One-shot flag that ToggleSettings consumes and resets when returning from accessories to
    /// settings.
    /// </summary>
    public bool backToSettings;

    /// <summary>
    /// Press position that almost every GUI hit test uses.
    /// </summary>
    private Vector3 fingerPos;

    /// <summary>
    /// False until the first tap has been released. Every input path in Update requires it.
    /// </summary>
    public bool firstTouch;

    /// <summary>
    /// Chooses one of three closing paths or the opening path from isSettingsMenu,
    /// isAccessoriesMenu and backToSettings. isBusy stays set for one frame, so a second press in
    /// the same frame cannot toggle again.
    /// </summary>
    public virtual IEnumerator ToggleSettings()
    {
        
        isBusy = true;
                        // close settings menu
        if (isSettingsMenu == true)
        {
            if (isAccessoriesMenu == true && backToSettings == false)
            {
                audio.PlayOneShot(menuSound1);
                isSettingsMenu = false;
                isAccessoriesMenu = false;
                accessoriesMenuGUI.guiTexture.enabled = false;
                turretGUI.guiTexture.enabled = false;
                isSettingsMenu = false;
                GUISettingsButton.guiTexture.texture = settingsButtonInactiveGUI;
                settingsMenuGUI.guiTexture.enabled = false;
                slowMoGUI.guiTexture.enabled = false;
                unlimitedAmmoGUI.guiTexture.enabled = false;
                thumbstickControlGUI.guiTexture.enabled = false;
                otherSideGUI.guiTexture.enabled = true;
                topMenuGUI.guiTexture.enabled = false;
            }


            else if (isAccessoriesMenu == true && backToSettings == true)
            {
                audio.PlayOneShot(menuSound2);
                isSettingsMenu = true;
                isAccessoriesMenu = false;
                turretGUI.guiTexture.enabled = false;
                GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
                settingsMenuGUI.guiTexture.enabled = true;
                accessoriesMenuGUI.guiTexture.enabled = false;
                slowMoGUI.guiTexture.enabled = true;
                unlimitedAmmoGUI.guiTexture.enabled = true;
                thumbstickControlGUI.guiTexture.enabled = true;
                otherSideGUI.guiTexture.enabled = false;
                topMenuGUI.guiTexture.enabled = true;
                
                backToSettings = false;

                // Opening a menu while the tutorial is on turns the tutorial off, because
                // ToggleTutorialObjects flips its state.
                if (isTutorialOn == true) ToggleTutorialObjects();

            }
            
            else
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
        }
        
                        // open settings menu
        else
        {
            audio.PlayOneShot(menuSound2);
            isSettingsMenu = true;
                isAccessoriesMenu = false;
            turretGUI.guiTexture.enabled = false;
            GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
            settingsMenuGUI.guiTexture.enabled = true;
                accessoriesMenuGUI.guiTexture.enabled = false;
            slowMoGUI.guiTexture.enabled = true;
            unlimitedAmmoGUI.guiTexture.enabled = true;
            thumbstickControlGUI.guiTexture.enabled = true;
            otherSideGUI.guiTexture.enabled = false;
            topMenuGUI.guiTexture.enabled = true;
            if (isTutorialOn == true) ToggleTutorialObjects();
        }
        
        yield return null;
        
        isBusy = false;
    }
    
    /// <summary>
    /// In C#, &amp;&amp; binds tighter than ||. This therefore toggles when the close control is
    /// hit, or when the settings menu is open and the press misses both the panel and the
    /// gun-selection control.
    /// </summary>
    public virtual void  CheckCloseSettings()
    {
        if ((!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu == true) && (!GUIControlSelectGun.guiTexture.HitTest(fingerPos)) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
            StartCoroutine_Auto(ToggleSettings());
    }
    
    public virtual void  CheckTutorial()
    {
        if (GUITutorialButton.guiTexture.HitTest(fingerPos)) ToggleTutorialObjects();
    }
    
    /// <summary>
    /// Turning the tutorial on first leaves slow motion and zoom, then shows the current step.
    /// Turning it off hides the text and arrows and fades out any hint still visible.
    /// </summary>
    public virtual void  ToggleTutorialObjects()
    {
        if (isTutorialOn == false)
        {
            if (isSlowMo == true) SlowMo();
            isTutorialOn = true;
            tutorialText.guiTexture.enabled = true;
            GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;

            if (zoomedIn == true) StartCoroutine_Auto(Zoom());

            TutorialStep(tutorialStep);
        }
        
        else
        {
            isTutorialOn = false;
            tutorialText.guiTexture.enabled = false;
            TutorialArrow.guiTexture.enabled = false;
            TutorialArrowVertical.guiTexture.enabled = false;
            GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
            
            if (TutorialTrigger.guiTexture.enabled) StartCoroutine_Auto(FadeOut(TutorialTrigger));
            if (TutorialSlide.guiTexture.enabled) StartCoroutine_Auto(FadeOut(TutorialSlide));
        }
    }
    
    /// <summary>
    /// Shows the arrow. For steps 1 and 8 only, it eases the arrow's x toward arrowDestination
    /// every 0.016 s until the step changes or the tutorial closes; other steps just show it in
    /// place.
    /// </summary>
    public virtual IEnumerator AnimateArrow()
    {
        TutorialArrow.guiTexture.enabled = true;
        
        Transform arrowTransform = null;
        arrowTransform = TutorialArrow.transform;
        
        if (tutorialStep == 1)
        {
            arrowAnimating = true;
            
            while (tutorialStep == 1 && isTutorialOn == true)
            {
                var newX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, (Time.deltaTime * 4) / slowMoFactor);

                var tmp = arrowTransform.position;
                    
                tmp.x = newX;

                arrowTransform.position = tmp;

                yield return new WaitForSeconds(0.016f);
            }
            
            arrowAnimating = false;
        }
        
        if (tutorialStep == 8)
        {
            arrowAnimating = true;
            
            while (tutorialStep == 8 && isTutorialOn == true)
            {
                var newX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, (Time.deltaTime * 4) / slowMoFactor);

                var tmp = arrowTransform.position;
                    
                tmp.x = newX;

                arrowTransform.position = tmp;
                
                yield return new WaitForSeconds(0.016f);
            }
            
            arrowAnimating = false;
        }
    }
    
    /// <summary>
    /// Vertical counterpart of AnimateArrow. It animates y toward arrowDestinationVertical during
    /// steps 4 and 5 only.
    /// </summary>
    public virtual IEnumerator AnimateArrowVertical()
    {
        TutorialArrowVertical.guiTexture.enabled = true;
        
        Transform arrowTransformVertical = null;
        arrowTransformVertical = TutorialArrowVertical.transform;
        
        if (tutorialStep == 4)
        {
            arrowAnimatingVertical = true;
            
            while (tutorialStep == 4 && isTutorialOn == true)
            {
                var newY = Mathf.Lerp(arrowTransformVertical.position.y, arrowDestinationVertical, (Time.deltaTime * 4) / slowMoFactor);

                var tmp = arrowTransformVertical.position;
                    
                tmp.y = newY;

                arrowTransformVertical.position = tmp;

                yield return new WaitForSeconds(0.016f);
            }
            
            arrowAnimatingVertical = false;
        }
        
        if (tutorialStep == 5)
        {
            arrowAnimatingVertical = true;
            
            while (tutorialStep == 5 && isTutorialOn == true)
            {
                var newY = Mathf.Lerp(arrowTransformVertical.position.y, arrowDestinationVertical, (Time.deltaTime * 4) / slowMoFactor);

                var tmp = arrowTransformVertical.position;
                    
                tmp.y = newY;

                arrowTransformVertical.position = tmp;
                yield return new WaitForSeconds(0.016f);
            }
            
            arrowAnimatingVertical = false;
        }
    }
    
    public virtual void  CheckFireButton()
    {
        if (GUIFireButton.guiTexture.HitTest(fingerPos))
        {
            // Records this tap's id unless the press follows a release by less than 0.11 s.
            if (autoFireHold == false) currentTapReference = triggerTapReference;
            
            triggerHeldDown = true;
            GUIFireButton.guiTexture.texture = fireButtonActiveGUI;       
            if (isBusy == false && isFiring == false) StartCoroutine_Auto(FireFromButton());
        }       
    }
    
    /// <summary>
    /// Opens the 0.11 s window after each release.
    /// </summary>
    public virtual IEnumerator AutoFireHold()
    {
        autoFireHold = true;
        yield return new WaitForSeconds(0.11f);
        autoFireHold = false;
    }
    
    /// <summary>
    /// Shared by the on-screen button and the shake gesture. Unlimited mode fires whenever the 0.6
    /// s cooldown allows. Limited mode needs an unspent chambered round and otherwise plays the
    /// empty click.
    /// </summary>
    public virtual IEnumerator FireFromButton()
    {

        if (isBusy == false && isFiring == false && rearCoverOpen == false)
        {
                if (unlimitedAmmo == true && canFireGun == true)
                {
                        canFireGun = false;
                        FireGun();
                        yield return new WaitForSeconds(0.6f);
                        canFireGun = true;
                }

                else if (unlimitedAmmo == false)
                {
                    if (chambered == true && chamberedIsSpent == false)
                    {
                        FireGun();
                    
                        // With the single round, ammo goes from 1 to 0 and chambered stays true
                        // while FireGun has marked it spent. A second shot finds it spent and
                        // clicks until a reload.
                        if (ammo == 0) chambered = false;
                    
                        if (ammo > 0) ammo--;
                
                        StartCoroutine_Auto(triggerHold());
                    }
                    
                    else audio.PlayOneShot(emptyClick);
                }
        }
    }
    
    /// <summary>
    /// After 0.5 s, fires again only if no release has bumped the tap counter since the press.
    /// </summary>
    public virtual IEnumerator ConstantFireTimer()
    {            
        yield return new WaitForSeconds(0.5f);
        
                                                // if the user hasn't released
        if (triggerTapReference == currentTapReference) CheckAutoFire();
    }
    
    /// <summary>
    /// One follow-up shot under the same chamber rules as a normal shot. It also refuses while the
    /// cover is open.
    /// </summary>
    public virtual void  CheckAutoFire()
    {
        if (triggerHeldDown == true && !isFiring)
        {
            if (chambered == true && chamberedIsSpent == false && rearCoverOpen == false)
            {
                FireGun();
                    
                if (ammo == 0) chambered = false;
                    
                if (ammo > 0) ammo--;
            }
            
            else audio.PlayOneShot(emptyClick);
        }
    }
    
    /// <summary>
    /// A reload press also switches off camera navigation. Reload is refused while isBusy is set.
    /// </summary>
    public virtual void  CheckReloadButton()
    {
        if (GUIControlReload.guiTexture.HitTest(fingerPos))
        {
            cameraControlScript.SetNavigate(false);
            if (isBusy == false)  StartCoroutine_Auto(Reload());
        }
    }
    
    /// <summary>
    /// Full reload sequence. It opens the cover if it is closed, clears the chamber after 0.2 s
    /// (ejecting a spent shell with a 0.5 s wait, or unloading a live round with 0.8 s), loads a
    /// fresh round, and closes the cover. autoReloading is set first so the OpenCover started here
    /// does not run its own loading branch.
    /// </summary>
    public virtual IEnumerator Reload()
    
    {
        autoReloading = true;
        if (rearCoverOpen == false) StartCoroutine_Auto(OpenCover());
        yield return new WaitForSeconds(0.2f);
        
        if (chambered == true)
        
        {
                if (chamberedIsSpent == true)
                {
                    StartCoroutine_Auto(EjectShell());
                    chambered = false;           
                    chamberedIsSpent = false;
                    yield return new WaitForSeconds(0.5f);
                }
                
                else
                {
                    ammoLoading.animation.Play("Unload");
                    chambered = false;
                    yield return new WaitForSeconds(0.8f);
                }
        }
        
        // If a load is already running, the short load is used instead of the full sequence.
        if (ammoIsLoading == false)
        {
            ammoIsLoading = true;
            ammoControlCollider.active = false;
            

            if (newAmmoOnscreen == false)
            {
                tiltControlCollider.active = false;
                yield return new WaitForSeconds(0.5f);
                newAmmoOnscreen = true;
            }
            
            // The full load ends with the chamber holding a fresh unspent round and ammo at 1.
            if (newAmmoOnscreen == true)
            {
                ammoLoading.animation.Play("Load");
                yield return new WaitForSeconds(1);
                audio.PlayOneShot(reload3);
                newAmmoOnscreen = false;
                chambered = true;
                ammo = 1;
                chamberedIsSpent = false;
                ammoIsLoading = false;
            }

        }
        
        else StartCoroutine_Auto(LoadAmmoShort());

        if (rearCoverOpen == true) StartCoroutine_Auto(CloseCover());
        yield return new WaitForSeconds(0.2f);
        autoReloading = false;
        // Each reload returns the tutorial to its first step.
        TutorialStep(1);
    }

    /// <summary>
    /// Plays the lever animation and marks the cover open after 0.2 s. Outside Reload it also
    /// clears the chamber and chains into GetNewAmmo, which closes the cover again, so one handle
    /// drag performs a whole reload.
    /// </summary>
    public virtual IEnumerator OpenCover()
    
    {
        coverOpening = true;
        gunBody.animation.Rewind("LeverOpen");
        gunBody.animation.Play("LeverOpen");
        audio.PlayOneShot(coverOpenSound);

        yield return new WaitForSeconds(0.2f);
        
        rearCoverOpen = true;
        coverOpening = false;
        
        if (autoReloading == false)
        {
            if (chambered == true)
            {
              if (chamberedIsSpent == true)
                {
                    chamberSmoke.emit = true;
                    StartCoroutine_Auto(EjectShell());

                    chambered = false;           
                    chamberedIsSpent = false;
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine_Auto(GetNewAmmo());
                    yield return new WaitForSeconds(0.12f);
                    chamberSmoke.emit = false;
                }
        
                else
                {
                    ammoLoading.animation.Play("Unload");
                    chambered = false;
                    yield return new WaitForSeconds(0.8f);
                    StartCoroutine_Auto(GetNewAmmo());
                    
                    // Round-robin shell sound, wrapped the same way as soundEmitter.
                    shellSoundMaker[shellSoundEmitter].Stop();
                    shellSoundMaker[shellSoundEmitter].Play();
                    shellSoundEmitter++;                
                    if (shellSoundEmitter == shellSoundMaker.Length) shellSoundEmitter = 0;
                }
            }
        }
    }
    
    /// <summary>
    /// Plays the load animation and re-enables the tilt collider. After 0.5 s it chambers a fresh
    /// round and closes the cover.
    /// </summary>
    public virtual IEnumerator GetNewAmmo()
    {
            ammoLoading.animation.Rewind("Load");
            ammoLoading.animation.Play("Load");
            tiltControlCollider.active = true;
            yield return new WaitForSeconds(0.5f);
            chambered = true;
            ammo = 1;
            chamberedIsSpent = false;
            ammoIsLoading = false;
            StartCoroutine_Auto(CloseCover());
    }
    
    /// <summary>
    /// Mirror of OpenCover. rearCoverOpen clears after 0.2 s, so firing stays blocked until then.
    /// </summary>
    public virtual IEnumerator CloseCover()
    
    {
        coverOpening = true;
        gunBody.animation.Rewind("LeverClose");
        gunBody.animation.Play("LeverClose");
        audio.PlayOneShot(coverCloseSound);
        yield return new WaitForSeconds(0.2f);
        rearCoverOpen = false;
        coverOpening = false;
    }
    
    /// <summary>
    /// Refills ammo to 1 and plays the bump animation that matches topLock. chambered is not
    /// changed here.
    /// </summary>
    public virtual IEnumerator Bump()
    {
        ammo = 1;
        audio.PlayOneShot(reload3);
    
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

        yield return new WaitForSeconds(0.3f);
    }
    
    /// <summary>
    /// Raycasts up to 5 units from the main camera through the press and treats a hit on the
    /// collider named TriggerControl as a trigger pull. The name must match the scene object
    /// exactly. Firing follows the same rules as FireFromButton, and limited mode also starts the
    /// auto-fire timer.
    /// </summary>
    public virtual IEnumerator CheckColliders()
    {
        if (isFiring == false)
        {
            var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        
            var hit = new RaycastHit();
        
            // checks regular fire button
            if (Physics.Raycast(ray, out hit, 5))
            {
                if (hit.collider.name == "TriggerControl")
                {
                    triggerHeldDown = true;
                    cameraControlScript.SetNavigate(false);
                
                    if (autoFireHold == false) currentTapReference = triggerTapReference;
                
                    if (isBusy == false && isFiring == false && rearCoverOpen == false)
                    {
                        if (unlimitedAmmo == true && canFireGun == true)
                        {
                            canFireGun = false;
                            FireGun();
                            yield return new WaitForSeconds(0.6f);
                            canFireGun = true;
                        }
                        
                        else if (unlimitedAmmo == false)
                        {
                            if (chambered == true && chamberedIsSpent == false)
                            {
                                FireGun();
                                StartCoroutine_Auto(ConstantFireTimer());
                            
                                if (ammo == 0) chambered = false;
                            
                                if (ammo > 0) ammo--;
                            
                                if (unlimitedAmmo == true && needsBump == true) chambered = false;

                                StartCoroutine_Auto(triggerHold());
                            }
                        
                            else audio.PlayOneShot(emptyClick);
                        }
                    }
                }
            
            }
        }
    }
    
    /// <summary>
    /// Common firing path: plays the Fire animation, starts the hold window, launches the
    /// projectile and the muzzle effects, and marks the chambered round spent. Callers do the ammo
    /// counting.
    /// </summary>
    public virtual void  FireGun()
    {
        if (isTutorialOn == true && firstBulletFired == false)
        {
            firstBulletFired = false;
            StartCoroutine_Auto(FadeOut(TutorialTrigger));
        }
        
        if (unlimitedAmmo == false) TutorialStep(2);
        gunBody.animation.Rewind("Fire");
        gunBody.animation.Play("Fire");
            StartCoroutine_Auto(triggerHold());
        StartCoroutine_Auto(FireGrenade());
        UpdateClip();
        chamberedIsSpent = true;
        StartCoroutine_Auto(Flash());
    }
    
    public virtual void  MissileFinished()
    {
        if (moveCameraWithMissile == true)
        {
            moveCameraWithMissile = false;
            moveToWall = true;
        }
    }
    
    /// <summary>
    /// Launches one projectile with a randomised force. It spawns a falling aim point for the
    /// projectile to face, and when follow mode is on it turns the camera to the chase angle and
    /// enables the LateUpdate chase.
    /// </summary>
    public virtual IEnumerator FireGrenade()
    {
        var set = true;

        // Zoom clears zoomedIn before its first yield, so the chase check further down passes
        // during this same call.
        if (zoomedIn == set && followingGrenade == set) StartCoroutine_Auto(Zoom());
        
        grenadeLaunched = true;

        GameObject grenade = null;
        GameObject targetMissile = null;
        
        moveToWall = false;

        grenade = Instantiate(FireGrenadePrefab, fireGrenadeParent.transform.position, fireGrenadeParent.transform.rotation) as GameObject;

        // When not following, the projectile flies hidden and the bricks script's physics is
        // disabled.
        if (followingGrenade == false) grenade.renderer.enabled = false;

        FindBricksTrigger21K bricksScript = grenade.GetComponent(typeof(FindBricksTrigger21K)) as FindBricksTrigger21K;
        if (followingGrenade == false) bricksScript.disablePhysics = true;

        targetMissile = Instantiate(MissileTarget, missileTarget.transform.position, missileTarget.transform.rotation) as GameObject;
        
        targetMissile.transform.parent = missileTarget.transform;
        
        grenade.transform.parent = fireGrenadeParent.transform;
        
        
        // Example: with currentTiltAngle -20, the vertical force is -2*(-28) = 56 minus a random
        // 1..10, giving 46..55. The forward force is 250 times 1.25..1.55, giving 312.5..387.5,
        // doubled in slow motion.
        float randomVelocityMultiplier = Random.Range(1.25f, 1.55f);
        float randomHeightMultiplier = Random.Range(1f, 10f);
        float randomSideMultiplier = Random.Range(-1f, 1f);
        
        if (isSlowMo == false)
        grenade.rigidbody.AddForce(new Vector3(250 * randomVelocityMultiplier, tiltAngleMultiplier * (currentTiltAngle - 8) - (randomHeightMultiplier),
                                   randomSideMultiplier * 20));
        
        else grenade.rigidbody.AddForce(new Vector3(500 * randomVelocityMultiplier, tiltAngleMultiplier * (currentTiltAngle - 8) - (randomHeightMultiplier),
                                   randomSideMultiplier * 20));
                                                
        if (followingGrenade == true && zoomedIn == false)
        {
            cameraHasFollowed = true;
            
            if (viewNormal == true)
            {
                grenadeFollowOffset = 1.188f;
                mainCamera.transform.localEulerAngles = new Vector3(0, 58, 0);
            }
            
            else
            {
                grenadeFollowOffset = 1.188f;
                mainCamera.transform.localEulerAngles = new Vector3(0, 120, 0);
            }
        }
        
        // The aim point is pushed downward, and LateUpdate turns the projectile to face it.
        targetMissile.rigidbody.AddForce(new Vector3(0, -25,0));
        
        currentMissile = grenade.transform;
        missileTracking = targetMissile.transform;
        
        if (followingGrenade == true) moveCameraWithMissile = true;
        yield return new WaitForSeconds(1);
        grenadeLaunched = false;
        
    }
    
    /// <summary>
    /// Spawns one of three shell prefabs at random (Range(0,3) returns 0, 1 or 2) at the ejection
    /// point of the visible side. It then pushes the shell forward with a random sideways spread
    /// and spin. Slow motion doubles the forward push and widens the spread on all axes.
    /// </summary>
    public virtual IEnumerator EjectShell()
    {
        GameObject ejectedShell = null;
        int randomShellInt = Random.Range(0,3);

        if (viewNormal == true)
        {
            switch (randomShellInt)
            {
                case 0:
                    ejectedShell = Instantiate(physicsShellPrefab, shellEjectParent.transform.position, shellEjectParent.transform.rotation) as GameObject;
                    break;

                case 1:
                    ejectedShell = Instantiate(physicsShellPrefab2, shellEjectParent.transform.position, shellEjectParent.transform.rotation) as GameObject;
                    break;

                case 2:
                    ejectedShell = Instantiate(physicsShellPrefab3, shellEjectParent.transform.position, shellEjectParent.transform.rotation) as GameObject;
                    break;
            }
        }
        
        else
        {
            switch (randomShellInt)
            {
                case 0:
                    ejectedShell = Instantiate(physicsShellPrefab, shellEjectParentOS.transform.position, shellEjectParentOS.transform.rotation) as GameObject;
                    break;

                case 1:
                    ejectedShell = Instantiate(physicsShellPrefab2, shellEjectParentOS.transform.position, shellEjectParentOS.transform.rotation) as GameObject;
                    break;

                case 2:
                    ejectedShell = Instantiate(physicsShellPrefab3, shellEjectParentOS.transform.position, shellEjectParentOS.transform.rotation) as GameObject;
                    break;
            }
        }

        if (isSlowMo == false)
        {
            ejectedShell.rigidbody.AddForce(ejectedShell.transform.TransformDirection(Vector3.forward) * ejectionSpeed + new Vector3(Random.Range(-5.32f, 5.32f), 0, 0));
            ejectedShell.rigidbody.AddTorque(0, 0, Random.Range(-rotationMultiplier, 0));
        }
        
        else
        {
            ejectedShell.rigidbody.AddForce(ejectedShell.transform.TransformDirection(Vector3.forward) * ( 2 * ejectionSpeed) + new Vector3(Random.Range(-4, 4), Random.Range(-18, 18), Random.Range(-18, 18)));
            ejectedShell.rigidbody.AddTorque(0, 0, Random.Range(-rotationMultiplier, 0));
        }

        yield return new WaitForSeconds(Random.Range(0.6f, 1.1f));
    }
    
    public virtual void  UpdateClip()
    {
    }
    
    /// <summary>
    /// A silenced shot only plays the silenced clip. Otherwise the muzzle flash restarts from frame
    /// 0 and the next pooled source plays. Barrel smoke starts 0.1 s later and stops after another
    /// 2.25 s, both in scaled time.
    /// </summary>
    public virtual IEnumerator Flash()
    {
        if (silenced == true)
        {
            audio.PlayOneShot(silencedGunShot);
        }
    
                                                                        // fires flash
        else
        {
            newMuzzleFlash.active = true;
            newMuzzleAnimationScript.animationIndex = 0;
            soundMaker[soundEmitter].Stop();
            soundMaker[soundEmitter].Play();
            soundEmitter++;
            
            if (soundEmitter == soundMaker.Length) soundEmitter = 0;
        }
    
        yield return new WaitForSeconds(0.1f);
    
        barrelSmoke.emit = true;
    
        yield return new WaitForSeconds(2.25f);
    
        barrelSmoke.emit = false;
    }
    
    public virtual void  EjectBullet()
    {
    }
    
    /// <summary>
    /// Marks the gun as firing for 0.5 scaled seconds. Every firing path and trigger raycast waits
    /// for it to clear.
    /// </summary>
    public virtual IEnumerator triggerHold()
    {
        isFiring = true;
        yield return new WaitForSeconds(0.5f);
        isFiring = false;
    }
    
    /// <summary>
    /// Called every held frame. One raycast of up to 5 units decides by collider name which control
    /// is being dragged: the cover handle, the tilt control, or one of the four wheel quadrants.
    /// </summary>
    public virtual void  SlideTouch()
    
    {
        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        
        var hit = new RaycastHit();
        
        if (Physics.Raycast(ray, out hit, 5))

        {
                if (hit.collider.name == "HandleControl" && ammoIsLoading == false)
                {
                    if (handleTouched == false)
                    {
                        handleTouched = true;
                        handleTouchPosition = hit.point.x;
                    }
                
                    // Dragging 0.05 units toward negative x from the first contact opens the
                    // cover. coverOpening and rearCoverOpen keep it to one OpenCover per closed
                    // cover.
                    if (hit.point.x < (handleTouchPosition - 0.05f) && rearCoverOpen == false && coverOpening == false)
                    {
                        
                        StartCoroutine_Auto(OpenCover());
                    }
                }
            
                if (hit.collider.name == "TiltControl" && zoomedIn == false && movingToOtherSide == false)
                {        
                    
                        // First contact: records the start point and roll, and disables the handle
                        // and ammo colliders so the drag cannot also hit them.
                        if (tiltControlTouched == false)
                
                        {
                            tiltControlOriginalPosition = hit.point.y;
                            tiltControlTouched = true;
                            currentTiltAngle = gunBodyTransform.localEulerAngles.z;
                            wheelOffset = 0;
                        
                            handleControl.active = false;
                            ammoControlCollider.active = false;
                        
                            if (currentTiltAngle > 9) currentTiltAngle -= 360;
                            
                        }
                
                        tiltControlCurrentPosition = hit.point.y;
        
                        tiltControlOffset = tiltControlCurrentPosition - tiltControlOriginalPosition;
                        
                        // Each unit of vertical drag adds 250 degrees. For example, starting at
                        // -10 and dragging down 0.04 gives -20, and the result is clamped to
                        // -50..0.
                        tiltControlAdjustedOffset = currentTiltAngle + (tiltControlOffset * 250);
        
                        var tiltClampCalc = Mathf.Clamp(tiltControlAdjustedOffset, -50, 0);
                
                        var tmp = gunBodyTransform.localEulerAngles;
                        
                        tmp.z = tiltClampCalc;

                        gunBodyTransform.localEulerAngles = tmp; 

                        // The wheel follows at wheelMultiplier times the tilt change. A 0.04 unit
                        // drag gives about 135.8 wheel degrees.
                        wheelOffset = (tiltControlOffset * wheelMultiplier) * 250;
                

                           
                        // Shown on the wheel immediately, but committed to wheelCurrentRotation
                        // only on release.
                        var newCalc = Mathf.Clamp(wheelCurrentRotation + wheelOffset, -789.6f, 0);
                        
                        wheelCalc = newCalc;
                            
                        var tmp2 = wheelTransform.eulerAngles;
                        
                        tmp2.z = newCalc;

                        wheelTransform.eulerAngles = tmp2; 

                }

                // Each quadrant maps drag direction to one step. Horizontal movement is tested
                // first, and vertical movement only when x is exactly unchanged. On this quadrant,
                // moving left or up lowers the angle.
                if (hit.collider.name == "WheelControlBottomRight")
                {

                    
                    if (wheelBottomRightTouched == false)
                    {
                        originalWheelTouchPosition = hit.point;
                        wheelBottomRightTouched = true;
                        wheelBottomLeftTouched = false;
                        wheelTopRightTouched = false;
                    }
                    
                    if (hit.point.x < originalWheelTouchPosition.x)
                    {
                        wheelRotationQuotient = Mathf.Clamp(wheelRotationQuotient - wheelMovementAmount, -789.6f, 0);
                        originalWheelTouchPosition.x = hit.point.x;
                        UpdateWheel();
                    
                    }
                    
                    else if (hit.point.x > originalWheelTouchPosition.x)
                    {
                        wheelRotationQuotient = Mathf.Clamp(wheelRotationQuotient + wheelMovementAmount, -789.6f, 0);
                        originalWheelTouchPosition.x = hit.point.x;
                        UpdateWheel();
                    }
                    
                    else if (hit.point.y < originalWheelTouchPosition.y)
                    {
                        wheelRotationQuotient = Mathf.Clamp(wheelRotationQuotient + wheelMovementAmount, -789.6f, 0);
                        originalWheelTouchPosition.y = hit.point.y;
                        UpdateWheel();
                    
                    }
                    
                    else if (hit.point.y > originalWheelTouchPosition.y)
                    {
                        wheelRotationQuotient = Mathf.Clamp(wheelRotationQuotient - wheelMovementAmount, -789.6f, 0);
                        originalWheelTouchPosition.y = hit.point.y;                        
                        UpdateWheel();
                    }
                }

                // On this quadrant, moving left or down lowers the angle, and moving right or up
                // raises it.
                if (hit.collider.name == "WheelControlBottomLeft")
                {

                    
                    if (wheelBottomLeftTouched == false)
                    {
                        originalWheelTouchPosition = hit.point;
                        wheelBottomLeftTouched = true;
                        wheelBottomRightTouched = false;
                    }
                    
                    if (hit.point.x < originalWheelTouchPosition.x)
                    {
                        wheelRotationQuotient = Mathf.Clamp(wheelRotationQuotient - wheelMovementAmount, -789.6f, 0);
                        originalWheelTouchPosition.x = hit.point.x;
                        UpdateWheel();
                    
                    }
                    
                    else if (hit.point.x > originalWheelTouchPosition.x)
                    {
                        wheelRotationQuotient = Mathf.Clamp(wheelRotationQuotient + wheelMovementAmount, -789.6f, 0);
                        originalWheelTouchPosition.x = hit.point.x;
                        UpdateWheel();
                    }
                    
                    else if (hit.point.y < originalWheelTouchPosition.y)
                    {
                        wheelRotationQuotient = Mathf.Clamp(wheelRotationQuotient - wheelMovementAmount, -789.6f, 0);
                        originalWheelTouchPosition.y = hit.point.y;
                        UpdateWheel();
                    }
                    
                    else if (hit.point.y > originalWheelTouchPosition.y)
                    {
                        wheelRotationQuotient = Mathf.Clamp(wheelRotationQuotient + wheelMovementAmount, -789.6f, 0);
                        originalWheelTouchPosition.y = hit.point.y;                        
                        UpdateWheel();
                    }
                }

                // On this quadrant, moving right or up lowers the angle. Touching it also switches
                // off camera navigation.
                if (hit.collider.name == "WheelControlTopRight")
                {
                    cameraControlScript.SetNavigate(false);
                    
                    if (wheelTopRightTouched == false)
                    {
                        originalWheelTouchPosition = hit.point;
                        wheelTopRightTouched = true;
                        wheelBottomRightTouched = false;
                        wheelTopLeftTouched = false;
                        
                    }
                    
                    if (hit.point.x > originalWheelTouchPosition.x)
                    {
                        wheelRotationQuotient = Mathf.Clamp(wheelRotationQuotient - wheelMovementAmount, -789.6f, 0);
                        originalWheelTouchPosition.x = hit.point.x;
                        UpdateWheel();
                    
                    }
                    
                    else if (hit.point.x < originalWheelTouchPosition.x)
                    {
                        wheelRotationQuotient = Mathf.Clamp(wheelRotationQuotient + wheelMovementAmount, -789.6f, 0);
                        originalWheelTouchPosition.x = hit.point.x;
                        UpdateWheel();
                    }
                    
                    else if (hit.point.y > originalWheelTouchPosition.y)
                    {
                        wheelRotationQuotient = Mathf.Clamp(wheelRotationQuotient - wheelMovementAmount, -789.6f, 0);
                        originalWheelTouchPosition.y = hit.point.y;
                        UpdateWheel();
                    
                    }
                    
                    else if (hit.point.y < originalWheelTouchPosition.y)
                    {
                        wheelRotationQuotient = Mathf.Clamp(wheelRotationQuotient + wheelMovementAmount, -789.6f, 0);
                        originalWheelTouchPosition.y = hit.point.y;                        
                        UpdateWheel();
                    }
                }
 
                // On this quadrant, moving right or down lowers the angle. Touching it also
                // switches off camera navigation.
                if (hit.collider.name == "WheelControlTopLeft")
                {
                    cameraControlScript.SetNavigate(false);
                    
                    if (wheelTopLeftTouched == false)
                    {
                        originalWheelTouchPosition = hit.point;
                        wheelTopLeftTouched = true;
                        wheelBottomRightTouched = false;
                        wheelTopRightTouched = false;
                        
                    }
                    
                    if (hit.point.x > originalWheelTouchPosition.x)
                    {
                        wheelRotationQuotient = Mathf.Clamp(wheelRotationQuotient - wheelMovementAmount, -789.6f, 0);
                        originalWheelTouchPosition.x = hit.point.x;
                        UpdateWheel();
                    
                    }
                    
                    else if (hit.point.x < originalWheelTouchPosition.x)
                    {
                        wheelRotationQuotient = Mathf.Clamp(wheelRotationQuotient + wheelMovementAmount, -789.6f, 0);
                        originalWheelTouchPosition.x = hit.point.x;
                        UpdateWheel();
                    }
                    
                    else if (hit.point.y < originalWheelTouchPosition.y)
                    {
                        wheelRotationQuotient = Mathf.Clamp(wheelRotationQuotient - wheelMovementAmount, -789.6f, 0);
                        originalWheelTouchPosition.y = hit.point.y;
                        UpdateWheel();
                    
                    }
                    
                    else if (hit.point.y > originalWheelTouchPosition.y)
                    {
                        wheelRotationQuotient = Mathf.Clamp(wheelRotationQuotient + wheelMovementAmount, -789.6f, 0);
                        originalWheelTouchPosition.y = hit.point.y;
                        UpdateWheel();
                    }
                }
            
            
        }
    }        
        
        // load ammo short
    public virtual IEnumerator LoadAmmoShort()
    {
            // Short reload: plays the LoadShort animation, waits 0.4 s, chambers a fresh unspent
            // round, and closes the cover.
            ammoIsLoading = true;
            ammoLoading.animation.Play("LoadShort");
            ammoControlCollider.active = false;
            audio.PlayOneShot(reload3);
            yield return new WaitForSeconds(0.4f);
            newAmmoOnscreen = false;
            chambered = true;
            ammo = 1;
            chamberedIsSpent = false;
            ammoIsLoading = false;
            StartCoroutine_Auto(CloseCover());     

    }


    /// <summary>
    /// Applies wheelRotationQuotient to the wheel and derives the gun roll by dividing by
    /// wheelMultiplier. For example, -135.847 gives -10 degrees. Beyond about -679.2 the roll stays
    /// clamped at -50 while the wheel keeps turning to -789.6.
    /// </summary>
    public virtual void  UpdateWheel()
    
    {
    
        var wheelClamp = Mathf.Clamp(wheelRotationQuotient, -789.6f, 0);
           
        var tmp0 = wheel.transform.eulerAngles;
                        
        tmp0.z = wheelClamp;

        wheel.transform.eulerAngles = tmp0; 
        

        
        var tiltClamp = Mathf.Clamp(wheelRotationQuotient / wheelMultiplier, -50, 0);
        
        var tmp = gunBodyTransform.localEulerAngles;
                        
        tmp.z = tiltClamp;

        gunBodyTransform.localEulerAngles = tmp; 
    
        wheelCurrentRotation = Mathf.Clamp(wheelRotationQuotient, -789.6f, 0);
    
        wheelCalc = wheelCurrentRotation;
    }
    
    /// <summary>
    /// Only steps 1 and 2 change text or hints here. Any other value just updates tutorialStep,
    /// which the arrow coroutines poll.
    /// </summary>
    public virtual void  TutorialStep(int newStep)
    {
        tutorialStep = newStep;
        
        switch (tutorialStep)
        {
            case 1:
            
                tutorialText.guiTexture.texture = tutorialStep1;
                
                // The trigger hint sits at a different screen x on each side, given in viewport
                // fractions.
                if (viewNormal == true)
                    TutorialTrigger.transform.position = new Vector3(0.3681215f, 0.4756274f, 1);
                
                else TutorialTrigger.transform.position = new Vector3(0.6146891f, 0.4756274f, 1);
                
                if (isTutorialOn == true && TutorialTrigger.guiTexture.enabled == false)
                    StartCoroutine_Auto(FadeIn(TutorialTrigger));
                
                break;
                
            case 2:
                tutorialText.guiTexture.texture = tutorialStep2;

                if (isTutorialOn == true && TutorialTrigger.guiTexture.enabled == true) StartCoroutine_Auto(FadeOut(TutorialTrigger));
                break;
        }
    }
    
    /// <summary>
    /// Raises alpha from 0 by 0.025 per frame toward 0.5, over about twenty frames. It then sets
    /// exactly 0.5 so float drift cannot leave it short.
    /// </summary>
    public virtual IEnumerator FadeIn(GUITexture fadeIn)
    {
        var tmp = fadeIn.color;

        tmp.a = 0;

        fadeIn.color = tmp;
        
        fadeIn.guiTexture.enabled = true;
        
        for (float f = 0 ; f < 0.5f ; f += 0.025f)
        {
            var tmp2 = fadeIn.color;

            tmp2.a = f;

            fadeIn.color = tmp2;
            yield return null;
        }
        
        var tmp3 = fadeIn.color;

        tmp3.a = 0.5f;

        fadeIn.color = tmp3;
    }

    /// <summary>
    /// Lowers alpha from 0.5 by 0.025 per frame, then disables the texture and resets alpha to 0.5
    /// for the next time it is shown.
    /// </summary>
    public virtual IEnumerator FadeOut(GUITexture fadeOut)
    {
        for (float f = 0.5f ; f > 0 ; f -= 0.025f)
        {
           var tmp = fadeOut.color;

            tmp.a = f;

            fadeOut.color = tmp;
            yield return null;
        }
        
        fadeOut.guiTexture.enabled = false;
        
        var tmp2 = fadeOut.color;

        tmp2.a = 0.5f;

        fadeOut.color = tmp2;
    }
    
    /// <summary>
    /// Toggles cameraShakeActive and its button texture, using mousePos for the hit test.
    /// </summary>
    public virtual void  CheckShakeButton()
    {
        if (cameraShakeGUI.guiTexture.HitTest(mousePos))
            
            if (cameraShakeActive == true)
            {
                cameraShakeActive = false;
                audio.PlayOneShot(menuSound2);
                cameraShakeGUI.guiTexture.texture = cameraShakeDisabled;
            }
        
            else
            {
                cameraShakeActive = true;
                audio.PlayOneShot(menuSound1);
                cameraShakeGUI.guiTexture.texture = cameraShakeEnabled;
            }
    }
    
    /// <summary>
    /// Each frame moves the camera part of the way (shakeSmooth/slowMoFactor) toward a random point
    /// within newShakeDistance of the starting pose, then shrinks the distance by shakeDamping. It
    /// runs for shakeTime of scaled time, restores the pose, and clears isShaking one frame later.
    /// </summary>
    public virtual IEnumerator Shake(float shakeTime, float shakeDistance)
    {
        float startTime = Time.time;
        float newShakeDistance = shakeDistance;
        isShaking = true;
        neutralPos = mainCamera.transform.position;
        
        while(Time.time < startTime + shakeTime)
        {
            
            mainCamera.transform.position = Vector3.Lerp(neutralPos, neutralPos + (Random.insideUnitSphere) * newShakeDistance, shakeSmooth / slowMoFactor);
            
            yield return null;
        
            newShakeDistance *= shakeDamping;
        
        }
        
        mainCamera.transform.position = neutralPos;

        yield return null;
        isShaking = false;
    }
    
    /// <summary>
    /// Looks up the camera controller on mainCamera and the muzzle animation on the flash object,
    /// then hides the flash until Flash shows it.
    /// </summary>
    public virtual void  Main()
    {
        cameraControlScript = mainCamera.GetComponent(typeof(CameraControl21K)) as CameraControl21K;
        newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
        newMuzzleFlash.active = false;
    }
}
