/*
 * Runs a touch-driven four-tube rocket launcher scene. The player opens the front and rear lids,
 * drags the tube handle into the barrel and forward until it locks, then fires by touching the
 * trigger collider, pressing the fire button or shaking the device. Update sends each touch-down
 * to a set of hit-test checks, chosen by which menu is open, and sends held touches to SlideTouch,
 * which moves the handle and sets the flags that gate firing. FireGun starts LaunchMissile, which
 * gives missiles rigidbodies and forward force. Explode resets them, and once ammo reaches 0 the
 * tube drops off screen and MissileAppear refills it to 4. Camera offsets and zoom state are
 * mirrored into cameraControlScript, and TutorialStep updates the hint graphics at each of these
 * transitions.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// All launcher state lives in fields shared by frame callbacks and many concurrently running
/// coroutines. Changing when one flag is set or cleared therefore changes the behaviour of several
/// methods at once.
/// </summary>
[Serializable]
public class M202A1Constructor : MonoBehaviour
{
    /// <summary>
    /// Plays most launcher clips used here: Appear, TubeIn, Bump, BumpToplock, OpenBack, CloseBack,
    /// Fire, Fire2 and Return. The front lid's OpenFront and CloseFront clips play on frontLid
    /// instead.
    /// </summary>
    public GameObject animateGunBody;
    public GameObject gunBody;
    public GameObject frontLid;
    /// <summary>
    /// Closed and opened meshes of the front lid. CheckColliders swaps which renderer is on 0.15 s
    /// into the lid animation, so the swap happens partway through the motion. rearLidUp and
    /// rearLidDown below work the same way for the rear lid.
    /// </summary>
    public GameObject frontLidUp;
    public GameObject frontLidDown;
    public GameObject rearLidUp;
    public GameObject rearLidDown;
    public GameObject gunBack;
    /// <summary>
    /// The four missiles, launched one per shot in the order missile, missile2, missile3, missile4
    /// as ammo counts down from 4 to 1. Start gives each a BoxCollider, and each carries a
    /// Rigidbody only while it is in flight.
    /// </summary>
    public GameObject missile;
    public GameObject missile2;
    public GameObject missile3;
    public GameObject missile4;
    public GameObject missileTube;
    public GameObject handleFront;
    public GameObject trigger;
    public GameObject safety;
    /// <summary>
    /// Two versions of the target wall. bricks plays the Explode and Rebuild clips and is
    /// deactivated after an explosion. rigidBricks holds the child Rigidbodies that
    /// ActivateRigidBodies throws around and that ToggleFollowMode makes kinematic again.
    /// </summary>
    public GameObject bricks;
    public GameObject rigidBricks;
    public GameObject LidFrontParent;
    public GameObject lidFrontUp;
    public GameObject lidFrontDown;
    public GameObject grenadeSmoke;
    /// <summary>
    /// Launch smoke emitters. Start parents them to gunBody so they move with the launcher, and
    /// EmitSmoke and SlowSmoke turn them on and shape their x velocity.
    /// </summary>
    public ParticleEmitter rearSmoke;
    public ParticleEmitter frontSmoke;
    public ParticleEmitter explosiveSmoke;
    public ParticleEmitter frontExplosiveSmoke;
    public ParticleEmitter rubbleParticles;
    public GameObject flash;
    /// <summary>
    /// Colliders added to the missiles in Start. Their z size switches between 1, set by
    /// LaunchMissile shortly after launch, and 0.01, set by Explode when the missile is put back in
    /// the tube.
    /// </summary>
    public BoxCollider missileBoxCollider;
    public BoxCollider missileBoxCollider2;
    public BoxCollider missileBoxCollider3;
    public BoxCollider missileBoxCollider4;
    public BoxCollider handleCollider;
    /// <summary>
    /// Their local positions are read once in cacheReturnPosition and become the spots Explode
    /// snaps each missile back to.
    /// </summary>
    public Transform missileTransform;
    public Transform missileTransform2;
    public Transform missileTransform3;
    public Transform missileTransform4;
    /// <summary>
    /// The draggable tube handle. SlideTouch tests its local x and y against fixed thresholds to
    /// decide insertion, locking, unlocking and sound cues, so all those numbers are in its
    /// parent's local space.
    /// </summary>
    public Transform handleTransform;
    public Transform safetyTransform;
    public GameObject clipFull;
    public Camera mainCamera;
    /// <summary>
    /// Screen position of the latest touch-down. Every Check* hit test reads it, so it stays at the
    /// press point for the whole touch and is not updated while dragging.
    /// </summary>
    private Vector3 fingerPos;
    /// <summary>
    /// Stays false until the first mouse-up, which only sets it. Until then, presses, drags and the
    /// Escape and Menu keys are all ignored.
    /// </summary>
    public bool firstTouch;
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
    /// <summary>
    /// Acts as the menu area in CheckCloseSettings: a touch outside this panel, and outside the
    /// gun-selection button, closes the settings menu.
    /// </summary>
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
    public GUITexture tutorialText;
    public Texture2D tutorialStep1;
    public Texture2D tutorialStep2;
    public Texture2D tutorialStep3;
    public Texture2D tutorialStep4;
    public Texture2D tutorialStep5;
    /// <summary>
    /// Shows followYES or followNO. Tapping it calls ToggleFollowMode, which switches camera
    /// tracking of launched missiles.
    /// </summary>
    public GUITexture followIndicator;
    public Texture2D followYES;
    public Texture2D followNO;
    /// <summary>
    /// Tutorial hint graphics. TutorialStep places them in normalized screen coordinates, and the
    /// fade coroutines show or hide them by alpha, leaving alpha at 0.5 when they finish.
    /// </summary>
    public GUITexture TutorialArrow;
    public GUITexture TutorialTrigger;
    public GUITexture TutorialArrowVertical;
    public GUITexture TutorialArrowVertical2;
    public Texture2D slideDown;
    public Texture2D slideDownReverse;
    /// <summary>
    /// True while AnimateArrow is inside one of its per-step easing loops. arrowAnimatingVertical
    /// plays the same role for AnimateArrowVertical.
    /// </summary>
    public bool arrowAnimating;
    public bool arrowAnimatingVertical;
    /// <summary>
    /// Target x that AnimateArrow eases TutorialArrow toward. TutorialStep sets it per step and per
    /// view side; arrowDestinationVertical is the matching target y for the vertical arrow.
    /// </summary>
    public float arrowDestination;
    public float arrowDestinationVertical;
    public Texture2D pilotNormal;
    public Texture2D pilotReverse;
    public Texture2D wheelNormal;
    public Texture2D wheelReverse;
    public Texture2D triggerNormal;
    public Texture2D triggerReverse;
    /// <summary>
    /// Current tutorial step. Only TutorialStep assigns it, and the arrow coroutines keep looping
    /// until it changes.
    /// </summary>
    public int tutorialStep;
    public bool isTutorialOn;
    public bool firstBulletFired;
    public bool tempObjectsShowing;
    public GUITexture fourShotGUI;
    public Texture2D fourShotOnTexture;
    public Texture2D fourShotOffTexture;
    public GUITexture silencerAttachedGUI;
    public Texture2D silencerAttachedTexture;
    public Texture2D silencerDetachedTexture;
    public GUITexture fireModeGUI;
    public Texture2D autoFireTexture;
    public Texture2D round3Texture;
    public GUITexture knifeAttachedGUI;
    public Transform cameraTransform;
    /// <summary>
    /// Ammo image. UpdateClip chooses among the ammo0–ammo17 textures by the exact ammo value; any
    /// other value leaves the current image in place.
    /// </summary>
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
    public AudioClip emptyClick;
    public AudioClip wheel1;
    public AudioClip wheel2;
    public AudioClip wheel3;
    public AudioClip reload1;
    public AudioClip reload2;
    public AudioClip reload3;
    public AudioClip menuSound1;
    public AudioClip menuSound2;
    public AudioClip dropMissileTube;
    public AudioClip insertMissile;
    public AudioClip lockMissile;
    public AudioClip explosionSound;
    public AudioClip explosionMultiSound;
    public AudioClip safetySound;
    public AudioClip missileSliding;
    public AudioClip shootSlowMo;
    public AudioClip bricksFall1;
    public AudioClip bricksFall2;
    /// <summary>
    /// Set when the fire button or trigger collider is pressed and cleared on every release.
    /// CheckAutoFire only keeps repeating while it is true.
    /// </summary>
    public bool triggerHeldDown;
    /// <summary>
    /// True for 0.11 s after each release, started by AutoFireHold in Update.
    /// </summary>
    public bool autoFireHold;
    public bool is3Round;
    public bool isSettingsMenu;
    public bool isAccessoriesMenu;
    public bool isSwiping;
    /// <summary>
    /// True for one second in TriggerHold. While it is set, FireFromButton, CheckColliders and the
    /// shake handler do nothing, and SlideTouch will not switch special zoom on or off.
    /// </summary>
    public bool isFiring;
    /// <summary>
    /// Set while ToggleSettings runs and during the TubeIn wait in Reload. It blocks firing,
    /// reloading and opening the settings menu.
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
    /// <summary>
    /// While true, Update stops pulling the camera back to its rest position. FlameOff clears it.
    /// </summary>
    public bool flameOn;
    public bool pilotLit;
    public bool isBack;
    public bool isMoving;
    public bool tankFilling;
    /// <summary>
    /// Follow mode switch. When it is on and the view is not zoomed, firing sets cameraHasFollowed
    /// and moves the camera toward the target.
    /// </summary>
    public bool followingGrenade;
    /// <summary>
    /// Extra x added to the camera's rest position in Update: 20.6 when following from the normal
    /// side, 19.8 from the other side, -0.48 during special zoom and 0 otherwise. Every assignment
    /// is copied into cameraControlScript.grenadeOffset to keep both scripts in step.
    /// </summary>
    public float grenadeFollowOffset;
    public float smoothing;
    /// <summary>
    /// True once the camera has moved to the target for the current flight. It blocks CheckZoom,
    /// selects the follow yaw angles in ToggleOtherSide, and makes Explode knock down the wall.
    /// </summary>
    public bool cameraHasFollowed;
    public bool missileTouched;
    public Vector3 missileOriginal;
    public Vector3 missileCurrent;
    public Vector3 missileOffset;
    /// <summary>
    /// Local missile positions taken at Start. Explode moves each missile back to its own location
    /// after it explodes.
    /// </summary>
    public Vector3 missileReturnLocation;
    public Vector3 missileReturnLocation2;
    public Vector3 missileReturnLocation3;
    public Vector3 missileReturnLocation4;
    public Vector3 missileLeftLocation;
    public bool specialZoomInitiated;
    public bool missileInBarrel;
    public bool missileInFirePosition;
    public float missileAcceleration;
    public float missileSpeed;
    public bool missileLaunched;
    public bool missileSlideSoundPlayed;
    /// <summary>
    /// Set at each launch and cleared in Explode. ToggleFollowMode uses it to move the camera to
    /// the target at once if follow mode is switched on while a missile is in flight.
    /// </summary>
    public bool grenadeLaunched;
    public bool handleTouched;
    /// <summary>
    /// Raycast hit points in world space: handleOriginal is where the current drag began,
    /// handleCurrent is the latest hit, and handleOffset is their difference, which SlideTouch
    /// multiplies by 12.
    /// </summary>
    public Vector3 handleOriginal;
    public Vector3 handleCurrent;
    public Vector3 handleOffset;
    public Vector3 handleReturnLocation;
    /// <summary>
    /// Handle position a drag is measured from. Update stores the handle's position here on release
    /// so the next drag continues from there. cacheReturnPosition and MissileAppear reset it to
    /// (-1.86, 2.718, -0.05).
    /// </summary>
    public Vector3 handleLeftLocation;
    /// <summary>
    /// True once SlideTouch locks the handle forward in the barrel. Firing from the trigger
    /// collider and FireFromButton both require it together with ammo above 0.
    /// </summary>
    public bool handleInFirePosition;
    /// <summary>
    /// Starts true from the constructor. SlideTouch sets it when the handle is pushed into the
    /// barrel band and clears it when the handle is pulled back past -7.65, or past -6 after the
    /// last shot.
    /// </summary>
    public bool handleInBarrel;
    /// <summary>
    /// True while the handle sits far forward in the barrel, with x above -2.4. Once the handle is
    /// in the barrel, the rear lid can only be worked while this is set, and opening the lids then
    /// shows tutorial step 6 instead of step 2.
    /// </summary>
    public bool handleStoredInBarrel;
    public bool handleSlideSoundPlayed;
    /// <summary>
    /// Set when the handle locks. SlideTouch ignores dragging while it is true, so the finger must
    /// lift (Update clears it on release) before the handle can move again.
    /// </summary>
    public bool handleCutout;
    public bool safetyTouched;
    public float safetyOriginal;
    public bool safetyOn;
    /// <summary>
    /// True while Zoom is animating the field of view. CheckZoom will not start another zoom until
    /// it clears.
    /// </summary>
    public bool zooming;
    public bool zoomedIn;
    public bool zoomedOut;
    /// <summary>
    /// Close-in camera mode with grenadeFollowOffset at -0.48. SlideTouch turns it on when the
    /// handle is pulled far left and off at the -4.93 and -4.1 thresholds, and it also selects
    /// which lock threshold applies.
    /// </summary>
    public bool specialZoom;
    /// <summary>
    /// Slow-motion switch. SlowMo flips it together with timeScale, slowMoFactor, audio pitch and
    /// the physics step.
    /// </summary>
    public bool isSlowMo;
    public bool wheelTopTouched;
    public bool wheelBottomTouched;
    public bool triggerOffsetCalc;
    public bool hammerSoundHasTriggered;
    /// <summary>
    /// When true, a shake or the reload button plays Bump instead of firing or reloading.
    /// </summary>
    public bool needsBump;
    /// <summary>
    /// Chooses the BumpToplock clip over Bump.
    /// </summary>
    public bool topLock;
    /// <summary>
    /// True during ToggleOtherSide. It prevents starting a second side switch and freezes handle
    /// dragging until the switch ends.
    /// </summary>
    public bool movingToOtherSide;
    public bool viewNormal;
    /// <summary>
    /// Camera z offset from its rest position: 0 on the normal side, 3.4 on the other side and 1.62
    /// halfway through a switch. viewHeightJumpOffset is a height bump of 0.175 used only during
    /// the first half of a switch.
    /// </summary>
    public float viewDifferentOffset;
    public float viewHeightJumpOffset;
    /// <summary>
    /// Missiles left in the tube, 0 to 4. LaunchMissile picks which missile to fire from this
    /// value, and UpdateClip shows it.
    /// </summary>
    public int ammo;
    public int zoomDirection;
    public int zoomPivot;
    public int triggerTapReference;
    public int currentTapReference;
    public int bulletsFired;
    public int ejectShellReference;
    public int ejectBulletReference;
    public float slideCalc;
    public float slideReturnPosition;
    public float triggerOffset;
    public float triggerCalc;
    public float triggerReturnPosition;
    /// <summary>
    /// Either 1 or 0.25, matching Time.timeScale. Waits are multiplied by it and lerp rates divided
    /// by it so animations keep the same real-time speed. For example, a 0.016 s wait becomes 0.004
    /// s of scaled time, which is still 0.016 s of real time at a quarter speed.
    /// </summary>
    public float slowMoFactor;
    public float inputAcceleration;
    /// <summary>
    /// Low-pass filtered accelerometer axes used by FixedUpdate as a slowly moving baseline for
    /// shake detection.
    /// </summary>
    public float myAccelerometer1;
    public float myAccelerometer2;
    public float myAccelerometer3;
    /// <summary>
    /// Time of the last shake that passed the threshold, used to ignore further shakes for 0.5 s.
    /// </summary>
    public float lastTime;
    public float topLockOffset;
    public float animationFrameTime;
    /// <summary>
    /// Cycles 1, 2, 1, 2 in CheckAutoFire so ammo drops only on every second tick.
    /// </summary>
    public int ammoUpdateReference;
    public int pilotAnimationReference;
    public float valveRotationQuotient;
    /// <summary>
    /// Camera position at Start. All view offsets, Update's easing and ReturnCamera are relative to
    /// it.
    /// </summary>
    public Vector3 originalCameraPosition;
    public float originalWheelTopTouchPosition;
    public float originalWheelBottomTouchPosition;
    /// <summary>
    /// Camera control component on mainCamera, fetched in Main. Many methods read and write its
    /// zoom, offset, thumbstick and speed fields and call moveTouchPad through it.
    /// </summary>
    public M202A1CameraControl cameraControlScript;
    public float speed;
    public Vector3 swipeVector;
    public float deceleration;
    public bool fourShotOn;
    public bool rearLidOpen;
    public bool frontLidOpen;
    public bool handleLock;
    public bool missileLocked;
    public bool handleOriginalPosition;
    /// <summary>
    /// Set by Explode when ammo reaches 0. It makes Update drop the empty tube, and it changes the
    /// handle's pull-out threshold and blocks re-insertion in SlideTouch.
    /// </summary>
    public bool hasFired;
    /// <summary>
    /// True while the tube is visible. Update only runs the falling-tube step while it is set, and
    /// clears it once the tube is below y -7.
    /// </summary>
    public bool tubeOnScreen;
    /// <summary>
    /// Extra fall speed of the dropping tube per frame, grown by 0.005 each frame and reset when
    /// the tube leaves the screen.
    /// </summary>
    public float handleAcceleration;
    public bool insertSoundPlayed;
    /// <summary>
    /// In-flight markers for each single-shot launch. LaunchMissile sets them and Explode clears
    /// them.
    /// </summary>
    public bool missileAlive;
    public bool missileAlive2;
    public bool missileAlive3;
    public bool missileAlive4;
    public object missileCol;
    /// <summary>
    /// Boxed value compared with 1 through the Boo runtime equality helper. ToggleFourShot only
    /// changes mode while it equals 1, and resets it to 0 whenever it does.
    /// </summary>
    public object fourShotVar;
    /// <summary>
    /// Set to 1 by FireGun and set back to 0 by whichever LaunchMissile branch runs first. After
    /// that branch lowers ammo, the next branch sees the new count but finds 0 here, so one shot
    /// launches exactly one missile.
    /// </summary>
    private object shootVar;
    public FlameLoopScript flameLoopScript;

    /// <summary>
    /// Sets starting values for state fields. For public fields, values saved in the scene or
    /// prefab are applied after this, so the inspector values are the ones that take effect.
    /// </summary>
    public M202A1Constructor()
    {
        tutorialStep = 1;
        smoothing = 25;
        handleInBarrel = true;
        safetyOn = true;
        viewNormal = true;
        ejectShellReference = 1;
        ejectBulletReference = 1;
        speed = 5f;
        swipeVector = Vector3.zero;
        deceleration = 0.8f;
        handleOriginalPosition = true;
    }

    /// <summary>
    /// Ends the Flurry analytics session when the app is paused and starts one again when it
    /// resumes.
    /// </summary>
    public virtual void OnApplicationPause(bool paused)
    {
        bool a = true;

        if (paused == a)
        {
            FlurryAndroid.setContinueSessionMillis(0x1d4c0L);
            FlurryAndroid.onEndSession();
        }
        else
        {
            FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
        }
    }

    /// <summary>
    /// Prepares the scene for play: forces landscape, weakens gravity, plays the launcher's appear
    /// clip, loads ammo to 4, restores the saved thumbstick direction, adds the missile colliders
    /// and reparents effects so they follow the launcher.
    /// </summary>
    public virtual void Start()
    {
        FlurryAndroid.onPageView();
        FlurryAndroid.logEvent("Launched Gun - M202A1", false);
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        // Sets gravity for the whole scene to one unit downward, so free bricks fall slowly.
        // Missiles turn gravity off on their own rigidbodies.
        Physics.gravity = new Vector3(0, -1, 0);
        chambered = true;
        animateGunBody.animation.Play("Appear");
        // Must be read before anything offsets the camera, since every later camera target is
        // computed from it.
        originalCameraPosition = mainCamera.transform.position;
        slowMoGUI.texture = fastMo2DTexture;
        ammo = 4;
        unlimitedAmmo = false;
        userSliding = false;
        triggerSliding = false;
        triggerPulledBack = false;
        // Shows the first hint before the tutorial is switched on; the arrows only fade in once
        // isTutorialOn is true.
        TutorialStep(1);
        cacheReturnPosition();
        cameraTransform = mainCamera.transform;
        isSettingsMenu = false;
        settingsMenuGUI.enabled = false;
        slowMoGUI.enabled = false;
        unlimitedAmmoGUI.enabled = false;
        thumbstickControlGUI.enabled = false;
        // GetFloat returns 0 for a missing key, so a first run falls into the regular branch. Only
        // a stored -1 gives the inverted stick.
        float d = PlayerPrefs.GetFloat("thumbstickDirection");

        if (d == -1.0f)
        {
            cameraControlScript.thumbstickDirection = -1.0f;
            thumbstickControlGUI.texture = invertedControlTexture;
            regularThumbstick = false;
        }
        else
        {
            cameraControlScript.thumbstickDirection = 1.0f;
            thumbstickControlGUI.texture = regularControlTexture;
            regularThumbstick = true;
        }

        // Adds a collider to each missile and keeps a reference to it so LaunchMissile and Explode
        // can resize its depth.
        missile.AddComponent(typeof(BoxCollider));
        missile2.AddComponent(typeof(BoxCollider));
        missile3.AddComponent(typeof(BoxCollider));
        missile4.AddComponent(typeof(BoxCollider));
        missileBoxCollider = (BoxCollider)missile.GetComponent(typeof(BoxCollider));
        missileBoxCollider2 = (BoxCollider)missile2.GetComponent(typeof(BoxCollider));
        missileBoxCollider3 = (BoxCollider)missile3.GetComponent(typeof(BoxCollider));
        missileBoxCollider4 = (BoxCollider)missile4.GetComponent(typeof(BoxCollider));
        // Parents the handle's collider to the tube so it moves along with the tube.
        handleCollider.transform.parent = missileTube.transform;

        slowMoFactor = 1;

        // Parents the smoke and lid objects to gunBody so launcher animations carry them along.
        frontSmoke.transform.parent = gunBody.transform;
        rearSmoke.transform.parent = gunBody.transform;
        frontExplosiveSmoke.transform.parent = gunBody.transform;
        explosiveSmoke.transform.parent = gunBody.transform;
        LidFrontParent.transform.parent = gunBody.transform;
        // Time.timeScale is global and outlives scene loads, so it is forced back to normal speed
        // here together with slowMoFactor.
        Time.timeScale = 1;
        slowMoFactor = 1;
    }

    /// <summary>
    /// Records where the handle and missiles rest at startup so they can be returned later.
    /// handleLeftLocation gets a fixed starting point for drags instead of the handle's current
    /// spot.
    /// </summary>
    public virtual void cacheReturnPosition()
    {
        handleReturnLocation = handleTransform.localPosition;
        handleLeftLocation = new Vector3(-1.86f, 2.718f, -0.05f);
        missileReturnLocation = missileTransform.localPosition;
        missileReturnLocation2 = missileTransform2.localPosition;
        missileReturnLocation3 = missileTransform3.localPosition;
        missileReturnLocation4 = missileTransform4.localPosition;
        missileLeftLocation = missileTransform.localPosition;
    }

    /// <summary>
    /// Detects a device shake. Each axis keeps an exponential moving average that moves 10% toward
    /// the new reading every physics step, and the difference from that average removes steady
    /// gravity. A difference of 2.2 or more counts as a shake. For example, a device resting at (0,
    /// -1, 0) has a baseline near that reading, so a jolt reading of (2.5, -1, 0) gives a magnitude
    /// of about 2.5 and triggers.
    /// </summary>
    public virtual void FixedUpdate()
    {
        myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
        myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
        myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
        float aX = Input.acceleration.x - myAccelerometer1;
        float aY = Input.acceleration.y - myAccelerometer2;
        float aZ = Input.acceleration.z - myAccelerometer3;
        float acceleration = Mathf.Sqrt(aX * aX + aY * aY + aZ * aZ);

        // Shakes are counted at most once every 0.5 s of game time.
        if (!(acceleration < 2.2f))
        {
            if (!(Time.time <= lastTime + 0.5f))
            {
                // The two branches exclude each other: a shake fires only when no bump is pending,
                // and otherwise plays the pending Bump.
                if (!needsBump && !isFiring && !isBusy)
                    FireFromButton();

                if (needsBump)
                {
                    needsBump = false;
                    StartCoroutine(Bump());
                }

                // Updated even when firing was blocked by isBusy or isFiring, so the 0.5 s gap
                // also follows an ignored shake.
                lastTime = Time.time;
            }
        }
    }

    /// <summary>
    /// Per-frame driver. It eases the camera toward its offset rest position, handles the Back and
    /// Menu keys, drops the empty tube, and sends touch press, release and hold to the checks and
    /// the handle drag.
    /// </summary>
    public virtual void Update()
    {
        // When not zoomed, the check compares against the target without its height offset while
        // the lerp aims at the target with it, so during the first half of a side switch the
        // camera keeps easing every frame. Multiplying by 15 and dividing by slowMoFactor gives
        // the same step in slow motion: 0.004 × 15 / 0.25 = 0.24, as at normal speed, 0.016 × 15 =
        // 0.24. The zoomed branch checks only z and eases faster, at 25.
        if (!zoomedIn)
        {
            if (mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset, 0, viewDifferentOffset) && !flameOn)
                cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 15 / slowMoFactor);
        }
        else if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset && !flameOn)
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset, 0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);

        // The Back key (Escape) returns to gun selection. It restores normal time and the physics
        // step, stores the next scene name under LoadLevel, and switches to the Loading scene.
        if (Input.GetKeyUp(KeyCode.Escape))
            if (firstTouch)
            {
                Time.timeScale = 1;
                Time.fixedDeltaTime = 0.033f;
                PlayerPrefs.SetString("LoadLevel", "GunSelection3");
                audio.PlayOneShot(menuSound1);
                Application.LoadLevel("Loading");
            }

        // The Menu key opens or closes the settings menu.
        if (Input.GetKeyUp(KeyCode.Menu))
            if (firstTouch)
            {
                audio.PlayOneShot(menuSound1);
                StartCoroutine(ToggleSettings());
            }

        // After the last missile has exploded, the tube falls off the bottom once the handle has
        // been pulled out of the barrel to x below -5 and released.
        if (hasFired && tubeOnScreen && !handleInBarrel)
        {
            // The fall speeds up each frame: the first frame drops 0.04, the next 0.045, then
            // 0.05, and so on, while the finger is off the handle.
            if (!(handleTransform.localPosition.x >= -5f))
                if (!handleTouched)
                {
                    handleTransform.localPosition = handleTransform.localPosition = new Vector3(handleTransform.localPosition.x, handleTransform.localPosition.y - (0.04f + handleAcceleration), handleTransform.localPosition.z);
                    handleAcceleration += 0.005f;
                }

            // Once below y -7 the tube counts as gone. CheckMissileStatus removes leftover
            // rigidbodies and starts MissileAppear, which brings back a full tube.
            if (!(handleTransform.localPosition.y >= -7))
            {
                tubeOnScreen = false;
                CheckMissileStatus();
                handleAcceleration = 0;
            }
        }

        // Every check on the active screen runs for the same press, so overlapping targets can all
        // react. The main screen checks buttons and colliders, the accessories menu checks its
        // toggles, and the settings menu checks slow motion, ammo mode, stick direction, close and
        // exit.
        if (Input.GetMouseButtonDown(0))
            if (firstTouch)
            {
                downX = (int)Input.mousePosition.x;
                downY = (int)Input.mousePosition.y;
                fingerPos = Input.mousePosition;

                if (!isSettingsMenu)
                {
                    CheckFollowMode();
                    CheckTutorial();
                    CheckOtherSide();
                    CheckZoom();
                    CheckSettings();
                    CheckFireButton();
                    StartCoroutine(CheckColliders());
                    CheckFireMode();
                }
                else if (isAccessoriesMenu)
                {
                    CheckSilencer();
                    CheckKnife();
                    CheckFourShot();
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

        // On release: ends any held trigger, opens the short AutoFireHold window, and resets the
        // fire button image. If the handle was being dragged, it stores its position as the next
        // drag origin and levels the front handle. The very first release only sets firstTouch.
        if (Input.GetMouseButtonUp(0))
            if (firstTouch)
            {
                triggerTapReference++;
                triggerHeldDown = false;
                bulletsFired = 0;
                StartCoroutine(AutoFireHold());
                wheelTopTouched = false;
                wheelBottomTouched = false;
                GUIFireButton.texture = fireButtonInactiveGUI;
                upX = (int)Input.mousePosition.x;
                upY = (int)Input.mousePosition.y;

                if (!isSettingsMenu)
                {
                    if (handleTouched)
                    {
                        handleLeftLocation = handleTransform.localPosition;
                        handleTouched = false;
                        handleCutout = false;
                        handleFront.transform.localEulerAngles = handleFront.transform.localEulerAngles = new Vector3(handleFront.transform.localEulerAngles.x, handleFront.transform.localEulerAngles.y, 0);

                        // Releasing the handle while it is locked in fire position removes the
                        // close-in offset and special zoom.
                        if (handleInFirePosition)
                        {
                            grenadeFollowOffset = 0;
                            cameraControlScript.grenadeOffset = 0;
                            specialZoom = false;
                        }
                    }

                    safetyTouched = false;
                }
            }
            else
                firstTouch = true;

        // Handle dragging runs every frame the touch is held, except while the settings menu is
        // open.
        if (Input.GetMouseButton(0))
            if (firstTouch)
                if (!isSettingsMenu)
                    SlideTouch();
    }

    /// <summary>
    /// Same exit path as the Back key, taken when the gun-selection button is tapped in either
    /// menu.
    /// </summary>
    public virtual void CheckBackToGunSelection()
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

    public virtual void CheckFireMode()
    {
    }

    /// <summary>
    /// Switches between automatic and three-round mode and updates the mode image to match.
    /// </summary>
    public virtual void ToggleFireMode()
    {
        if (is3Round)
        {
            is3Round = false;
            fireModeGUI.texture = autoFireTexture;
        }
        else
        {
            is3Round = true;
            fireModeGUI.texture = round3Texture;
        }
    }

    /// <summary>
    /// Zooming is refused while a zoom is animating or while the camera is following a missile.
    /// Starting a zoom also calls SetNavigate(false) on the camera control.
    /// </summary>
    public virtual void CheckZoom()
    {
        if (GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming && !cameraHasFollowed)
        {
            StartCoroutine(Zoom());
            cameraControlScript.SetNavigate(false);
        }
    }

    /// <summary>
    /// Animates the field of view one degree per step, each step waiting 0.016 s × slowMoFactor so
    /// it lasts the same real time in slow motion. Zooming out runs 9 to 17 (nine steps) and then
    /// sets 18.25. Zooming in runs 18.2 down to 10.2 (nine steps) and then sets 9.175. The camera
    /// control's zoomedIn flag is updated together with this class's flag.
    /// </summary>
    public virtual IEnumerator Zoom()
    {
        if (zoomedIn)
        {
            zooming = true;
            zoomedIn = false;
            cameraControlScript.zoomedIn = false;
            GUIZoomButton.texture = zoomButtonInactiveGUI;

            // Zooming out hides the touch pad GUI unless silenced or knifeActive is set, in which
            // case it flashes it instead.
            if (!silenced && !knifeActive)
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
            else
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());

            float i = 9;

            while (i < 18)
            {
                mainCamera.fieldOfView = i;
                yield return new WaitForSeconds(0.016f * slowMoFactor);
                i += 1;
            }

            mainCamera.fieldOfView = 18.25f;
            zooming = false;
        }
        else
        {
            // Zooming in closes the tutorial first.
            if (isTutorialOn)
                ToggleTutorialObjects();

            zooming = true;
            zoomedIn = true;
            cameraControlScript.zoomedIn = true;
            cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
            GUIZoomButton.texture = zoomButtonActiveGUI;

            float i = 18.2f;

            while (i > 10)
            {
                mainCamera.fieldOfView = i;
                yield return new WaitForSeconds(0.016f * slowMoFactor);
                i -= 1;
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
    /// Switches slow motion. On: time runs at 0.25, slowMoFactor becomes 0.25, the physics step
    /// shrinks from 0.033 to 0.016, audio pitch drops to 0.75 and camera speed doubles. Off: all of
    /// these return to normal. Any code that sets Time.timeScale directly must check isSlowMo, as
    /// CheckColliders does.
    /// </summary>
    public virtual void SlowMo()
    {
        if (isSlowMo)
        {
            audio.PlayOneShot(menuSound1);
            isSlowMo = false;
            cameraControlScript.moveTouchPad.slowMoFactor = 1;
            slowMoGUI.texture = fastMo2DTexture;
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
            cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
            slowMoGUI.texture = slowMo2DTexture;
            Time.timeScale = 0.25f;
            slowMoFactor = 0.25f;
            audio.pitch = 0.75f;
            cameraControlScript.speed = 2;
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
    /// Switching to unlimited ammo also refills to 4. From then on, UpdateClip sets ammo back to 4
    /// whenever it is called with 1 left.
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
            ammo = 4;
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
    /// Flips the thumbstick direction, saves it under thumbstickDirection so Start restores it next
    /// launch, and passes it to the camera control.
    /// </summary>
    public virtual void SetThumbstick()
    {
        if (regularThumbstick)
        {
            audio.PlayOneShot(menuSound1);
            regularThumbstick = false;
            PlayerPrefs.SetFloat("thumbstickDirection", -1.0f);
            cameraControlScript.thumbstickDirection = -1.0f;
            thumbstickControlGUI.texture = invertedControlTexture;
        }
        else
        {
            audio.PlayOneShot(menuSound2);
            regularThumbstick = true;
            PlayerPrefs.SetFloat("thumbstickDirection", 1.0f);
            cameraControlScript.thumbstickDirection = 1.0f;
            thumbstickControlGUI.texture = regularControlTexture;
        }
    }

    public virtual void CheckAccessories()
    {
    }

    /// <summary>
    /// Replaces the settings panel with the accessories panel. Update then routes presses to the
    /// accessories checks while both menu flags are set.
    /// </summary>
    public virtual void ChooseAccessories()
    {
        isAccessoriesMenu = true;
        audio.PlayOneShot(menuSound2);
        settingsMenuGUI.enabled = false;
        slowMoGUI.enabled = false;
        unlimitedAmmoGUI.enabled = false;
        thumbstickControlGUI.enabled = false;
        accessoriesMenuGUI.enabled = true;
        fourShotGUI.enabled = true;
    }

    public virtual void CheckFourShot()
    {
    }

    /// <summary>
    /// The first branch sets fourShotVar to 0, which stops the second branch from undoing the
    /// change within the same call. Each call therefore flips the mode at most once, and only when
    /// fourShotVar equals 1.
    /// </summary>
    public virtual void ToggleFourShot()
    {
        bool a = true;

        if (!fourShotOn && RuntimeServices.EqualityOperator(fourShotVar, 1))
        {
            fourShotVar = 0;
            fourShotOn = true;
            fourShotGUI.texture = fourShotOnTexture;
        }

        if (fourShotOn == a && RuntimeServices.EqualityOperator(fourShotVar, 1))
        {
            fourShotVar = 0;
            fourShotOn = false;
            fourShotGUI.texture = fourShotOffTexture;
        }
    }

    public virtual void CheckSilencer()
    {
    }

    public virtual void ToggleSilencer()
    {
    }

    public virtual void CheckKnife()
    {
    }

    public virtual void ToggleKnife()
    {
    }

    /// <summary>
    /// Starts a side switch unless one is already in progress.
    /// </summary>
    public virtual void CheckOtherSide()
    {
        if (otherSideGUI.guiTexture.HitTest(fingerPos))
            if (!movingToOtherSide)
                StartCoroutine(ToggleOtherSide());
    }

    /// <summary>
    /// Moves the camera to the other side of the launcher in two stages. First it sets halfway
    /// offsets that Update eases toward and waits 0.25 s × slowMoFactor. Then it swaps the visible
    /// model (gunBack or gunBody), turns the camera, sets the final offsets, waits 0.2 s and clears
    /// movingToOtherSide.
    /// </summary>
    public virtual IEnumerator ToggleOtherSide()
    {
        movingToOtherSide = true;

        if (viewNormal)
        {
            viewNormal = false;
            viewDifferentOffset = 1.62f;
            viewHeightJumpOffset = 0.175f;
            yield return new WaitForSeconds(0.25f * slowMoFactor);
            gunBack.renderer.enabled = true;
            gunBody.renderer.enabled = false;

            if (isTutorialOn)
                TutorialStep(tutorialStep);

            // Yaw 180 faces the launcher from behind. While following a missile, the camera uses
            // yaw 120 and follow offset 19.8 instead.
            if (!cameraHasFollowed)
                mainCamera.transform.localEulerAngles = mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 180, mainCamera.transform.localEulerAngles.z);
            else
            {
                mainCamera.transform.localEulerAngles = mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 120, mainCamera.transform.localEulerAngles.z);
                grenadeFollowOffset = 19.8f;
                cameraControlScript.grenadeOffset = 19.8f;
            }

            viewDifferentOffset = 3.4f;
            viewHeightJumpOffset = 0;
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

            if (isTutorialOn)
                TutorialStep(tutorialStep);

            gunBody.renderer.enabled = true;

            // Returning to the normal side while following uses yaw 48 and offset 20.6, the same
            // values FireGun and ToggleFollowMode use for the normal side.
            if (cameraHasFollowed)
            {
                grenadeFollowOffset = 20.6f;
                cameraControlScript.grenadeOffset = 20.6f;
                mainCamera.transform.localEulerAngles = mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 48, mainCamera.transform.localEulerAngles.z);
            }
            else
                mainCamera.transform.localEulerAngles = mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 0, mainCamera.transform.localEulerAngles.z);

            viewDifferentOffset = 0;
            viewHeightJumpOffset = 0;
            yield return new WaitForSeconds(0.2f);
            movingToOtherSide = false;
        }
    }

    /// <summary>
    /// Eases the camera back to its starting position over 31 steps, each covering 25 × deltaTime
    /// of the remaining distance.
    /// </summary>
    public virtual IEnumerator ReturnCamera()
    {
        int i = 1;

        while (i < 32)
        {
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
            yield return new WaitForSeconds(0.016f * slowMoFactor);
            i++;
        }
    }

    /// <summary>
    /// Opens the settings menu from the main screen unless a settings toggle or reload is already
    /// running.
    /// </summary>
    public virtual void CheckSettings()
    {
        if (GUISettingsButton.guiTexture.HitTest(fingerPos))
            if (!isSettingsMenu)
                if (!isBusy)
                    StartCoroutine(ToggleSettings());
    }

    /// <summary>
    /// Shows or hides the settings panel and its toggles. isBusy stays set for one frame, which
    /// blocks a second toggle, firing and reloading during that frame. Opening the menu also closes
    /// the tutorial.
    /// </summary>
    public virtual IEnumerator ToggleSettings()
    {
        isBusy = true;

        if (isSettingsMenu)
        {
            audio.PlayOneShot(menuSound1);
            isSettingsMenu = false;
            GUISettingsButton.texture = settingsButtonInactiveGUI;
            settingsMenuGUI.enabled = false;
            slowMoGUI.enabled = false;
            unlimitedAmmoGUI.enabled = false;
            thumbstickControlGUI.enabled = false;
            otherSideGUI.enabled = true;
            topMenuGUI.enabled = false;
        }
        else
        {
            audio.PlayOneShot(menuSound2);
            isSettingsMenu = true;
            GUISettingsButton.texture = settingsButtonActiveGUI;
            settingsMenuGUI.enabled = true;
            slowMoGUI.enabled = true;
            unlimitedAmmoGUI.enabled = true;
            thumbstickControlGUI.enabled = true;
            otherSideGUI.enabled = false;
            topMenuGUI.enabled = true;

            if (isTutorialOn)
                ToggleTutorialObjects();
        }

        yield return null;
        isBusy = false;
    }

    public virtual void CheckCloseSettings()
    {
        // By C# precedence this reads (touch outside the panel and menu open and not on the
        // gun-selection button) or (touch on the close button). A tap anywhere off the panel
        // therefore closes the menu.
        if (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
            StartCoroutine(ToggleSettings());
    }

    /// <summary>
    /// Eases the horizontal tutorial arrow toward arrowDestination at 4 × deltaTime / slowMoFactor
    /// of the remaining distance about every 16 ms, for as long as the step stays the same and the
    /// tutorial is on. The step checks run in sequence, so a coroutine whose loop ends because the
    /// step moved from 2 to 3 carries on animating step 3.
    /// </summary>
    public virtual IEnumerator AnimateArrow()
    {
        TutorialArrow.enabled = true;
        Transform arrowTransform = null;
        arrowTransform = TutorialArrow.transform;

        if (tutorialStep == 2)
        {
            arrowAnimating = true;

            while (tutorialStep == 2)
                if (isTutorialOn)
                {
                    arrowTransform.position = new Vector3(Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor), arrowTransform.position.y, arrowTransform.position.z);
                    yield return new WaitForSeconds(0.016f);
                }
                else
                    break;

            arrowAnimating = false;
        }

        if (tutorialStep == 3)
        {
            arrowAnimating = true;

            while (tutorialStep == 3)
                if (isTutorialOn)
                {
                    arrowTransform.position = new Vector3(Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor), arrowTransform.position.y, arrowTransform.position.z);
                    yield return new WaitForSeconds(0.016f);
                }
                else
                    break;

            arrowAnimating = false;
        }

        if (tutorialStep == 6)
        {
            arrowAnimating = true;

            while (tutorialStep == 6)
                if (isTutorialOn)
                {
                    arrowTransform.position = new Vector3(Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor), arrowTransform.position.y, arrowTransform.position.z);
                    yield return new WaitForSeconds(0.016f);
                }
                else
                    break;

            arrowAnimating = false;
        }
    }

    /// <summary>
    /// Same easing as AnimateArrow, applied to the vertical arrow's y for steps 5 and 9.
    /// </summary>
    public virtual IEnumerator AnimateArrowVertical()
    {
        TutorialArrowVertical.enabled = true;
        Transform arrowTransform = null;
        arrowTransform = TutorialArrowVertical.transform;

        if (tutorialStep == 5)
        {
            arrowAnimatingVertical = true;

            while (tutorialStep == 5)
                if (isTutorialOn)
                {
                    arrowTransform.position = new Vector3(arrowTransform.position.x, Mathf.Lerp(arrowTransform.position.y, arrowDestinationVertical, Time.deltaTime * 4 / slowMoFactor), arrowTransform.position.z);
                    yield return new WaitForSeconds(0.016f);
                }
                else
                    break;

            arrowAnimatingVertical = false;
        }

        if (tutorialStep == 9)
        {
            arrowAnimatingVertical = true;

            while (tutorialStep == 9)
                if (isTutorialOn)
                {
                    arrowTransform.position = new Vector3(arrowTransform.position.x, Mathf.Lerp(arrowTransform.position.y, arrowDestinationVertical, Time.deltaTime * 4 / slowMoFactor), arrowTransform.position.z);
                    yield return new WaitForSeconds(0.016f);
                }
                else
                    break;

            arrowAnimatingVertical = false;
        }
    }

    public virtual void CheckTutorial()
    {
        if (GUITutorialButton.guiTexture.HitTest(fingerPos))
            ToggleTutorialObjects();
    }

    /// <summary>
    /// Turning the tutorial on first leaves slow motion and zooms out, then redraws the hints for
    /// the current step. Turning it off fades out each hint that is visible.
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

            if (!silenced)
            {
                if (zoomedIn)
                    StartCoroutine(Zoom());
            }
            else
            {
                if (zoomedOut)
                    ToggleSilencer();
                else if (zoomedIn)
                    StartCoroutine(Zoom());
            }

            TutorialStep(tutorialStep);
        }
        else
        {
            isTutorialOn = false;
            tutorialText.enabled = false;
            GUITutorialButton.texture = tutorialButtonInactiveGUI;

            if (TutorialArrow.enabled)
                StartCoroutine(FadeOutGUITexture(TutorialArrow));

            if (TutorialArrowVertical.enabled)
                StartCoroutine(FadeOutGUITexture(TutorialArrowVertical));

            if (TutorialArrowVertical2.enabled)
                StartCoroutine(FadeOutGUITexture(TutorialArrowVertical2));

            if (TutorialTrigger.enabled)
                StartCoroutine(FadeOutGUITexture(TutorialTrigger));
        }
    }

    /// <summary>
    /// Holding the fire button marks the trigger as held and fires at once when the launcher is
    /// idle. The button image stays active until release.
    /// </summary>
    public virtual void CheckFireButton()
    {
        if (GUIFireButton.guiTexture.HitTest(fingerPos))
        {
            triggerHeldDown = true;

            if (!isBusy && !isFiring)
                FireFromButton();

            GUIFireButton.texture = fireButtonActiveGUI;
        }
    }

    /// <summary>
    /// Fires only with both lids open. By C# else-binding, the empty click belongs to the
    /// ammo-and-lock check, so a busy or firing launcher stays silent, while missing ammo, an
    /// unlocked handle or a closed lid clicks.
    /// </summary>
    public virtual void FireFromButton()
    {
        if (frontLidOpen && rearLidOpen)
        {
            if (!isBusy)
                if (!isFiring)
                    if (ammo > 0 && handleInFirePosition)
                        PrepFireGun();
                    else
                        audio.PlayOneShot(emptyClick);
        }
        else
            audio.PlayOneShot(emptyClick);
    }

    public virtual void CheckFollowMode()
    {
        if (followIndicator.guiTexture.HitTest(fingerPos))
            ToggleFollowMode();
    }

    /// <summary>
    /// Switching follow off clears the offsets. If the camera had followed, it also rebuilds the
    /// wall by reactivating bricks and making the rigidBricks bodies kinematic, so the Rebuild
    /// clips can move them. It then restores the yaw for the current side. Switching on moves the
    /// camera to the target at once only if a missile is in flight and the view is not zoomed.
    /// </summary>
    public virtual void ToggleFollowMode()
    {
        if (followingGrenade)
        {
            followingGrenade = false;
            grenadeFollowOffset = 0;
            cameraControlScript.grenadeOffset = 0;

            if (cameraHasFollowed)
            {
                bricks.SetActiveRecursively(true);
                bricks.animation.Play("Rebuild");
                Component[] components = rigidBricks.GetComponentsInChildren(typeof(Rigidbody));

                foreach (Rigidbody rigidbody in components)
                    rigidbody.isKinematic = true;

                rigidBricks.animation.Play("Rebuild");
            }

            cameraHasFollowed = false;
            followIndicator.texture = followNO;

            if (viewNormal)
                mainCamera.transform.localEulerAngles = mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 0, mainCamera.transform.localEulerAngles.z);
            else
                mainCamera.transform.localEulerAngles = mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 180, mainCamera.transform.localEulerAngles.z);

            audio.PlayOneShot(menuSound1);
        }
        else
        {
            followingGrenade = true;
            followIndicator.texture = followYES;

            if (followingGrenade)
                if (!zoomedIn)
                    if (grenadeLaunched)
                    {
                        cameraHasFollowed = true;

                        if (viewNormal)
                        {
                            grenadeFollowOffset = 20.6f;
                            cameraControlScript.grenadeOffset = 20.6f;
                            mainCamera.transform.localEulerAngles = mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 48, mainCamera.transform.localEulerAngles.z);
                        }
                        else
                        {
                            grenadeFollowOffset = 19.8f;
                            cameraControlScript.grenadeOffset = 19.8f;
                            mainCamera.transform.localEulerAngles = mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 120, mainCamera.transform.localEulerAngles.z);
                        }
                    }

            audio.PlayOneShot(menuSound2);
        }
    }

    /// <summary>
    /// Opens a 0.11 s window after each release by raising autoFireHold and then clearing it.
    /// </summary>
    public virtual IEnumerator AutoFireHold()
    {
        autoFireHold = true;
        yield return new WaitForSeconds(0.11f);
        autoFireHold = false;
    }

    /// <summary>
    /// Waits 0.65 s × slowMoFactor, which is 0.65 s of real time at either speed, then runs the
    /// next CheckAutoFire tick.
    /// </summary>
    public virtual IEnumerator ConstantFireTimer()
    {
        yield return new WaitForSeconds(0.65f * slowMoFactor);
        CheckAutoFire();
    }

    /// <summary>
    /// Repeats while the trigger is held. Each tick plays the loop sound and schedules the next,
    /// and ammo drops on every second tick because ammoUpdateReference runs 0→1, 1→2, 2→1, and only
    /// the value 1 takes a shot. When ammo is gone it stops the flame, clicks and shows tutorial
    /// step 4.
    /// </summary>
    public virtual void CheckAutoFire()
    {
        if (triggerHeldDown)
            if (ammo > 0)
            {
                PlayLoopSound();
                ammoUpdateReference = ammoUpdateReference % 2 + 1;

                if (ammoUpdateReference == 1)
                {
                    ammo--;
                    UpdateClip();
                }

                StartCoroutine(ConstantFireTimer());
            }
            else
            {
                FlameOff();
                audio.PlayOneShot(emptyClick);
                TutorialStep(4);
            }
    }

    /// <summary>
    /// The reload button plays Bump instead when a bump is pending, and otherwise starts Reload
    /// unless the launcher is busy.
    /// </summary>
    public virtual void CheckReloadButton()
    {
        if (GUIControlReload.guiTexture.HitTest(fingerPos))
            if (!needsBump)
            {
                cameraControlScript.SetNavigate(false);

                if (!isBusy)
                    StartCoroutine(Reload());
            }
            else
            {
                needsBump = false;
                StartCoroutine(Bump());
            }
    }

    /// <summary>
    /// Ammo is set to 0 and displayed before the busy check, so a reload that is refused still
    /// empties the count. A reload that goes ahead plays TubeIn, shows the full clip after 1.15 s
    /// and returns the tutorial to step 1.
    /// </summary>
    public virtual IEnumerator Reload()
    {
        ammo = 0;
        UpdateClip();

        if (!isBusy)
            if (!isFiring)
            {
                isBusy = true;
                animateGunBody.animation.Rewind("TubeIn");
                animateGunBody.animation.Play("TubeIn");
                audio.PlayOneShot(reload1);
                yield return new WaitForSeconds(1.15f);
                audio.PlayOneShot(reload2);
                clipFull.active = true;
                isBusy = false;
            }

        valveRotationQuotient = 0;
        TutorialStep(1);
    }

    /// <summary>
    /// Plays the bump clip, picking the top-lock variant by topLock, and sets ammo to 47.
    /// UpdateClip has no image for 47, so the indicator keeps its current texture.
    /// </summary>
    public virtual IEnumerator Bump()
    {
        ammo = 47;
        UpdateClip();
        audio.PlayOneShot(reload3);

        if (!topLock)
        {
            animateGunBody.animation.Rewind("Bump");
            animateGunBody.animation.Play("Bump");
        }
        else
        {
            animateGunBody.animation.Rewind("BumpToplock");
            animateGunBody.animation.Play("BumpToplock");
        }

        yield return new WaitForSeconds(0.3f);
    }

    /// <summary>
    /// Casts a ray from the touch up to 5 units and acts on the collider it hits by name. This is a
    /// coroutine so the lid branches can wait for their animations.
    /// </summary>
    public virtual IEnumerator CheckColliders()
    {
        if (!isFiring)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = new RaycastHit();

            if (Physics.Raycast(ray, out hit, 5))
            {
                // Touching the trigger fires under the same rules as FireFromButton, apart from
                // the lid check, which FireGun repeats itself.
                if (hit.collider.name == "TriggerControl")
                {
                    triggerHeldDown = true;
                    cameraControlScript.SetNavigate(false);

                    if (!isBusy)
                        if (!isFiring)
                            if (ammo > 0 && handleInFirePosition)
                                PrepFireGun();
                            else
                                audio.PlayOneShot(emptyClick);
                }

                // Time slows to 0.8 for the 0.15 s before the lid meshes swap, unless slow motion
                // is already on, and returns to 1 afterwards. Opening the lid while the rear lid
                // is already open shows tutorial step 2, or step 6 if the handle is stored forward
                // in the barrel. Closing it shows step 1.
                if (hit.collider.name == "FrontLidControl")
                {
                    if (!isSlowMo)
                        Time.timeScale = 0.8f;

                    if (!frontLidOpen)
                    {
                        frontLid.animation.Play("OpenFront");
                        yield return new WaitForSeconds(0.15f);
                        frontLidUp.renderer.enabled = false;
                        frontLidDown.renderer.enabled = true;
                        frontLidOpen = true;

                        if (rearLidOpen)
                            if (!handleStoredInBarrel)
                                TutorialStep(2);
                            else
                                TutorialStep(6);
                    }
                    else
                    {
                        frontLid.animation.Play("CloseFront");
                        yield return new WaitForSeconds(0.15f);
                        frontLidUp.renderer.enabled = true;
                        frontLidDown.renderer.enabled = false;
                        frontLidOpen = false;
                        TutorialStep(1);
                    }

                    if (!isSlowMo)
                        Time.timeScale = 1;
                }

                // The rear lid can be worked freely while the handle is outside the barrel, and
                // only while it is stored far forward (x above -2.4) once it is inside. In any
                // other position a touch here does nothing.
                if (hit.collider.name == "RearLidControl")
                    if (!handleInBarrel)
                    {
                        if (!isSlowMo)
                            Time.timeScale = 0.8f;

                        if (!rearLidOpen)
                        {
                            animateGunBody.animation.Play("OpenBack");
                            yield return new WaitForSeconds(0.15f);
                            rearLidUp.renderer.enabled = false;
                            rearLidDown.renderer.enabled = true;
                            rearLidOpen = true;

                            if (frontLidOpen)
                                TutorialStep(2);
                        }
                        else
                        {
                            animateGunBody.animation.Play("CloseBack");
                            yield return new WaitForSeconds(0.15f);
                            rearLidUp.renderer.enabled = true;
                            rearLidDown.renderer.enabled = false;
                            rearLidOpen = false;
                            TutorialStep(1);
                        }

                        if (!isSlowMo)
                            Time.timeScale = 1;
                    }
                    else if (handleStoredInBarrel)
                    {
                        if (!isSlowMo)
                            Time.timeScale = 0.8f;

                        if (!rearLidOpen)
                        {
                            animateGunBody.animation.Play("OpenBack");
                            yield return new WaitForSeconds(0.15f);
                            rearLidUp.renderer.enabled = false;
                            rearLidDown.renderer.enabled = true;
                            rearLidOpen = true;

                            if (frontLidOpen)
                                if (!handleStoredInBarrel)
                                    TutorialStep(2);
                                else
                                    TutorialStep(6);
                        }
                        else
                        {
                            animateGunBody.animation.Play("CloseBack");
                            yield return new WaitForSeconds(0.15f);
                            rearLidUp.renderer.enabled = true;
                            rearLidDown.renderer.enabled = false;
                            rearLidOpen = false;
                            TutorialStep(1);
                        }

                        if (!isSlowMo)
                            Time.timeScale = 1;
                    }
            }
        }
    }

    /// <summary>
    /// Starts the shot and hides the trigger hint when the tutorial is on.
    /// </summary>
    public virtual void PrepFireGun()
    {
        StartCoroutine(FireGun());

        if (isTutorialOn)
            TutorialTrigger.enabled = false;
    }

    /// <summary>
    /// Plays the fire animation and sound: in four-shot mode Fire2 with a second shot sound 0.1 s
    /// later, otherwise Fire. In follow mode it moves the camera to the target. It then arms
    /// shootVar and starts LaunchMissile. With a lid closed it only clicks.
    /// </summary>
    public virtual IEnumerator FireGun()
    {
        if (frontLidOpen && rearLidOpen)
        {
            if (fourShotOn)
            {
                animateGunBody.animation.Play("Fire2");

                if (!isSlowMo)
                    audio.PlayOneShot(gunShot);
                else
                    audio.PlayOneShot(shootSlowMo);

                yield return new WaitForSeconds(0.1f);

                if (!isSlowMo)
                    audio.PlayOneShot(gunShot);
                else
                    audio.PlayOneShot(shootSlowMo);
            }
            else
            {
                animateGunBody.animation.Play("Fire");

                if (!isSlowMo)
                    audio.PlayOneShot(gunShot);
                else
                    audio.PlayOneShot(shootSlowMo);
            }

            if (followingGrenade && !zoomedIn)
            {
                cameraHasFollowed = true;

                if (viewNormal)
                {
                    grenadeFollowOffset = 20.6f;
                    cameraControlScript.grenadeOffset = 20.6f;
                    mainCamera.transform.localEulerAngles = mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 48, mainCamera.transform.localEulerAngles.z);
                }
                else
                {
                    grenadeFollowOffset = 19.8f;
                    cameraControlScript.grenadeOffset = 19.8f;
                    mainCamera.transform.localEulerAngles = mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 120, mainCamera.transform.localEulerAngles.z);
                }
            }

            shootVar = 1;
            StartCoroutine(LaunchMissile());
            cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
        }
        else
            audio.PlayOneShot(emptyClick);
    }

    /// <summary>
    /// Single mode launches the missile that matches the ammo count, from missile for 4 down to
    /// missile4 for 1. It adds a gravity-free Rigidbody with force 400 along x, or 900 in slow
    /// motion, and 0.1 s later gives the collider its full depth of 1. Four-shot mode empties the
    /// tube at once, pushing the four missiles 0.045 s apart. The tutorial, if on, closes when the
    /// launch sequence ends.
    /// </summary>
    public virtual IEnumerator LaunchMissile()
    {
        StartCoroutine(EmitSmoke());
        grenadeLaunched = true;

        if (!fourShotOn)
        {
            if (ammo == 4 && RuntimeServices.EqualityOperator(shootVar, 1))
            {
                shootVar = 0;
                ammo--;
                UpdateClip();
                missileLaunched = true;
                missileSpeed = 1.48f;
                missileAlive = true;
                missile.AddComponent(typeof(Rigidbody));
                missile.rigidbody.useGravity = false;

                if (!isSlowMo)
                    missile.rigidbody.AddForce(400, 0, 0);
                else
                    missile.rigidbody.AddForce(900, 0, 0);

                yield return new WaitForSeconds(0.1f);
                missileBoxCollider.size = missileBoxCollider.size = new Vector3(missileBoxCollider.size.x, missileBoxCollider.size.y, 1);
            }

            if (ammo == 3 && RuntimeServices.EqualityOperator(shootVar, 1))
            {
                shootVar = 0;
                ammo--;
                UpdateClip();
                missileLaunched = true;
                missileSpeed = 1.48f;
                missileAlive2 = true;
                missile2.AddComponent(typeof(Rigidbody));
                missile2.rigidbody.useGravity = false;

                if (!isSlowMo)
                    missile2.rigidbody.AddForce(400, 0, 0);
                else
                    missile2.rigidbody.AddForce(900, 0, 0);

                yield return new WaitForSeconds(0.1f);
                missileBoxCollider2.size = missileBoxCollider2.size = new Vector3(missileBoxCollider2.size.x, missileBoxCollider2.size.y, 1);
            }

            if (ammo == 2 && RuntimeServices.EqualityOperator(shootVar, 1))
            {
                shootVar = 0;
                ammo--;
                UpdateClip();
                missileLaunched = true;
                missileSpeed = 1.48f;
                missileAlive3 = true;
                missile3.AddComponent(typeof(Rigidbody));
                missile3.rigidbody.useGravity = false;

                if (!isSlowMo)
                    missile3.rigidbody.AddForce(400, 0, 0);
                else
                    missile3.rigidbody.AddForce(900, 0, 0);

                yield return new WaitForSeconds(0.1f);
                missileBoxCollider3.size = missileBoxCollider3.size = new Vector3(missileBoxCollider3.size.x, missileBoxCollider3.size.y, 1);
            }

            if (ammo == 1 && RuntimeServices.EqualityOperator(shootVar, 1))
            {
                shootVar = 0;
                ammo--;
                UpdateClip();
                // Only the last missile clears the barrel flags, which marks the tube as spent.
                missileInBarrel = false;
                missileInFirePosition = false;
                missileLaunched = true;
                missileSpeed = 1.48f;
                missileAlive4 = true;
                missile4.AddComponent(typeof(Rigidbody));
                missile4.rigidbody.useGravity = false;

                if (!isSlowMo)
                    missile4.rigidbody.AddForce(400, 0, 0);
                else
                    missile4.rigidbody.AddForce(900, 0, 0);

                yield return new WaitForSeconds(0.1f);
                missileBoxCollider4.size = missileBoxCollider4.size = new Vector3(missileBoxCollider4.size.x, missileBoxCollider4.size.y, 1);
            }
        }
        else
        {
            ammo = 0;
            missileInBarrel = false;
            missileInFirePosition = false;
            missileLaunched = true;
            missileSpeed = 1.48f;
            missile.AddComponent(typeof(Rigidbody));
            missile.rigidbody.useGravity = false;
            missile2.AddComponent(typeof(Rigidbody));
            missile2.rigidbody.useGravity = false;
            missile3.AddComponent(typeof(Rigidbody));
            missile3.rigidbody.useGravity = false;
            missile4.AddComponent(typeof(Rigidbody));
            missile4.rigidbody.useGravity = false;

            if (!isSlowMo)
                missile.rigidbody.AddForce(400, 0, 0);
            else
                missile.rigidbody.AddForce(900, 0, 0);

            yield return new WaitForSeconds(0.045f);

            if (!isSlowMo)
                missile2.rigidbody.AddForce(400, 0, 0);
            else
                missile2.rigidbody.AddForce(900, 0, 0);

            yield return new WaitForSeconds(0.045f);

            if (!isSlowMo)
                missile3.rigidbody.AddForce(400, 0, 0);
            else
                missile3.rigidbody.AddForce(900, 0, 0);

            yield return new WaitForSeconds(0.045f);

            if (!isSlowMo)
                missile4.rigidbody.AddForce(400, 0, 0);
            else
                missile4.rigidbody.AddForce(900, 0, 0);

            yield return new WaitForSeconds(0.2f);
            missileBoxCollider.size = missileBoxCollider.size = new Vector3(missileBoxCollider.size.x, missileBoxCollider.size.y, 1);
            missileBoxCollider2.size = missileBoxCollider2.size = new Vector3(missileBoxCollider2.size.x, missileBoxCollider2.size.y, 1);
            missileBoxCollider3.size = missileBoxCollider3.size = new Vector3(missileBoxCollider3.size.x, missileBoxCollider3.size.y, 1);
            missileBoxCollider4.size = missileBoxCollider4.size = new Vector3(missileBoxCollider4.size.x, missileBoxCollider4.size.y, 1);
            // Holds for 2 s after a four-shot salvo before the tutorial check below runs.
            yield return new WaitForSeconds(2);
        }

        if (isTutorialOn)
            ToggleTutorialObjects();
    }

    /// <summary>
    /// After 0.5 s, plays the appear clip, shows all four missiles, and resets the handle to
    /// unlocked and out of the barrel with the tube on screen.
    /// </summary>
    public virtual IEnumerator tubeReload()
    {
        yield return new WaitForSeconds(0.5f);
        animateGunBody.animation.Play("Appear");
        missile.renderer.enabled = true;
        missile2.renderer.enabled = true;
        missile3.renderer.enabled = true;
        missile4.renderer.enabled = true;
        handleInFirePosition = false;
        handleInBarrel = false;
        handleLock = false;
        tubeOnScreen = true;
    }

    /// <summary>
    /// Plays the tube-drop sound, removes any Rigidbody still on a missile so it is no longer
    /// simulated, and starts MissileAppear. Unity's bool conversion treats a missing component as
    /// false, so missiles without one are skipped.
    /// </summary>
    public virtual void CheckMissileStatus()
    {
        audio.PlayOneShot(dropMissileTube);

        if ((bool)(Rigidbody)missile.GetComponent(typeof(Rigidbody)))
            Destroy((Rigidbody)missile.GetComponent(typeof(Rigidbody)));

        if ((bool)(Rigidbody)missile2.GetComponent(typeof(Rigidbody)))
            Destroy((Rigidbody)missile2.GetComponent(typeof(Rigidbody)));

        if ((bool)(Rigidbody)missile3.GetComponent(typeof(Rigidbody)))
            Destroy((Rigidbody)missile3.GetComponent(typeof(Rigidbody)));

        if ((bool)(Rigidbody)missile4.GetComponent(typeof(Rigidbody)))
            Destroy((Rigidbody)missile4.GetComponent(typeof(Rigidbody)));

        StartCoroutine(MissileAppear());
    }

    /// <summary>
    /// Resets the exploded missile, or all four in four-shot mode: hides it, moves it back to its
    /// tube position, shrinks its collider to 0.01 and removes its Rigidbody. missileCol must be a
    /// boxed 1–4, and any other value resets no missile. It then shows a three-frame flash, starts
    /// the brick sounds, and knocks the wall down only if the camera was following.
    /// </summary>
    public virtual IEnumerator Explode(object missileCol)
    {
        grenadeLaunched = false;
        audio.PlayOneShot(explosionSound);
        grenadeSmoke.particleEmitter.Emit(6);
        rubbleParticles.Emit(200);
        missileLaunched = false;

        if (!fourShotOn)
        {
            object a = missileCol;

            if (RuntimeServices.EqualityOperator(a, 1))
            {
                missile.renderer.enabled = false;
                missileTransform.localPosition = missileReturnLocation;
                missileBoxCollider.size = missileBoxCollider.size = new Vector3(missileBoxCollider.size.x, missileBoxCollider.size.y, 0.01f);
                Destroy((Rigidbody)missile.GetComponent(typeof(Rigidbody)));
                missileAlive = false;
            }
            else if (RuntimeServices.EqualityOperator(a, 2))
            {
                missile2.renderer.enabled = false;
                missileTransform2.localPosition = missileReturnLocation2;
                missileBoxCollider2.size = missileBoxCollider2.size = new Vector3(missileBoxCollider2.size.x, missileBoxCollider2.size.y, 0.01f);
                Destroy((Rigidbody)missile2.GetComponent(typeof(Rigidbody)));
                missileAlive2 = false;
            }
            else if (RuntimeServices.EqualityOperator(a, 3))
            {
                missile3.renderer.enabled = false;
                missileTransform3.localPosition = missileReturnLocation3;
                missileBoxCollider3.size = missileBoxCollider3.size = new Vector3(missileBoxCollider3.size.x, missileBoxCollider3.size.y, 0.01f);
                Destroy((Rigidbody)missile3.GetComponent(typeof(Rigidbody)));
                missileAlive3 = false;
            }
            else if (RuntimeServices.EqualityOperator(a, 4))
            {
                missile4.renderer.enabled = false;
                missileTransform4.localPosition = missileReturnLocation4;
                missileBoxCollider4.size = missileBoxCollider4.size = new Vector3(missileBoxCollider4.size.x, missileBoxCollider4.size.y, 0.01f);
                Destroy((Rigidbody)missile4.GetComponent(typeof(Rigidbody)));
                missileAlive4 = false;
            }
        }
        else
        {
            audio.PlayOneShot(explosionSound);
            missile.renderer.enabled = false;
            missileTransform.localPosition = missileReturnLocation;
            missileBoxCollider.size = missileBoxCollider.size = new Vector3(missileBoxCollider.size.x, missileBoxCollider.size.y, 0.01f);
            Destroy((Rigidbody)missile.GetComponent(typeof(Rigidbody)));
            missileAlive = false;
            missile2.renderer.enabled = false;
            missileTransform2.localPosition = missileReturnLocation2;
            missileBoxCollider2.size = missileBoxCollider2.size = new Vector3(missileBoxCollider2.size.x, missileBoxCollider2.size.y, 0.01f);
            Destroy((Rigidbody)missile2.GetComponent(typeof(Rigidbody)));
            missileAlive2 = false;
            missile3.renderer.enabled = false;
            missileTransform3.localPosition = missileReturnLocation3;
            missileBoxCollider3.size = missileBoxCollider3.size = new Vector3(missileBoxCollider3.size.x, missileBoxCollider3.size.y, 0.01f);
            Destroy((Rigidbody)missile3.GetComponent(typeof(Rigidbody)));
            missileAlive3 = false;
            missile4.renderer.enabled = false;
            missileTransform4.localPosition = missileReturnLocation4;
            missileBoxCollider4.size = missileBoxCollider4.size = new Vector3(missileBoxCollider4.size.x, missileBoxCollider4.size.y, 0.01f);
            Destroy((Rigidbody)missile4.GetComponent(typeof(Rigidbody)));
            missileAlive4 = false;
        }

        // The flash is shown for three frames at increasing then decreasing sizes: (1,2,1), then
        // (4,8,8), then (2,4,2).
        flash.transform.localScale = new Vector3(1, 2, 1);
        flash.renderer.enabled = true;
        yield return null;
        flash.transform.localScale = new Vector3(4, 8, 8);
        yield return null;
        flash.transform.localScale = new Vector3(2, 4, 2);
        yield return null;
        flash.renderer.enabled = false;
        StartCoroutine(BrickSounds());

        if (cameraHasFollowed)
        {
            bricks.animation.Play("Explode");
            yield return new WaitForSeconds(0.033f);
            // The animated wall is turned off 0.033 s into its clip and replaced by the physics
            // bricks.
            bricks.SetActiveRecursively(false);
            ActivateRigidBodies();
        }

        // After the last missile, hasFired lets Update drop the empty tube, and tutorial step 5
        // asks the player to pull the handle out.
        if (ammo == 0)
        {
            hasFired = true;
            TutorialStep(5);
        }
    }

    /// <summary>
    /// Plays six brick-falling clips with random gaps: 0.2–0.5 s before the second, then 0.05–0.2 s
    /// between the rest, or 0.1–0.4 s in slow motion.
    /// </summary>
    public virtual IEnumerator BrickSounds()
    {
        float randomBrickTime = Random.Range(0.2f, 0.5f);
        audio.PlayOneShot(bricksFall2);

        if (!isSlowMo)
        {
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(bricksFall1);
            randomBrickTime = Random.Range(0.05f, 0.2f);
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(bricksFall2);
            randomBrickTime = Random.Range(0.05f, 0.2f);
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(bricksFall1);
            randomBrickTime = Random.Range(0.05f, 0.2f);
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(bricksFall1);
            randomBrickTime = Random.Range(0.05f, 0.2f);
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(bricksFall1);
        }
        else
        {
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(bricksFall1);
            randomBrickTime = Random.Range(0.1f, 0.4f);
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(bricksFall1);
            randomBrickTime = Random.Range(0.1f, 0.4f);
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(bricksFall1);
            randomBrickTime = Random.Range(0.1f, 0.4f);
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(bricksFall2);
            randomBrickTime = Random.Range(0.1f, 0.4f);
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(bricksFall1);
        }
    }

    /// <summary>
    /// Smoke timeline in scaled time: all four emitters start at once, the explosive ones stop at
    /// 0.3 s, front smoke at 1.4 s and rear smoke at 2.0 s. Front smoke starts drifting forward at
    /// 0.15 and rear smoke backward at -0.1, and SlowSmoke then slows both.
    /// </summary>
    public virtual IEnumerator EmitSmoke()
    {
        frontSmoke.localVelocity = frontSmoke.localVelocity = new Vector3(0.15f, frontSmoke.localVelocity.y, frontSmoke.localVelocity.z);
        rearSmoke.localVelocity = rearSmoke.localVelocity = new Vector3(-0.1f, rearSmoke.localVelocity.y, rearSmoke.localVelocity.z);
        explosiveSmoke.emit = true;
        rearSmoke.emit = true;
        frontSmoke.emit = true;
        StartCoroutine(SlowSmoke());
        frontExplosiveSmoke.emit = true;
        yield return new WaitForSeconds(0.3f);
        explosiveSmoke.emit = false;
        frontExplosiveSmoke.emit = false;
        yield return new WaitForSeconds(1.1f);
        frontSmoke.emit = false;
        yield return new WaitForSeconds(0.6f);
        rearSmoke.emit = false;
    }

    /// <summary>
    /// Every 0.05 s for 30 steps, it moves each smoke velocity toward zero. Front smoke drops 0.005
    /// per step and stops at or below 0.01, which takes 28 steps from 0.15. Rear smoke rises 0.003
    /// per step and stops at or above -0.01, which takes 30 steps from -0.1.
    /// </summary>
    public virtual IEnumerator SlowSmoke()
    {
        float i = 0;

        while (i < 30)
        {
            if (!(frontSmoke.localVelocity.x <= 0.01f))
                frontSmoke.localVelocity = frontSmoke.localVelocity = new Vector3(frontSmoke.localVelocity.x - 0.005f, frontSmoke.localVelocity.y, frontSmoke.localVelocity.z);

            if (!(rearSmoke.localVelocity.x >= -0.01f))
                rearSmoke.localVelocity = rearSmoke.localVelocity = new Vector3(rearSmoke.localVelocity.x + 0.003f, rearSmoke.localVelocity.y, rearSmoke.localVelocity.z);

            yield return new WaitForSeconds(0.05f);
            i += 1;
        }
    }

    /// <summary>
    /// Frees each brick body and gives it a random x push between -24 and 34 (10 ×
    /// Random.Range(-2.4, 3.4)) plus a random spin. Unlike the float version of Random.Range, an
    /// int version would exclude its upper bound; here all ranges are floats.
    /// </summary>
    public virtual void ActivateRigidBodies()
    {
        Component[] components = rigidBricks.GetComponentsInChildren(typeof(Rigidbody));

        foreach (Rigidbody rigidbody in components)
        {
            float speedx = Random.Range(-2.4f, 3.4f);
            float rand2 = Random.Range(-20f, 20f);
            float rand3 = Random.Range(-10f, 10f);
            rigidbody.isKinematic = false;
            rigidbody.detectCollisions = true;
            rigidbody.AddForce(10 * speedx, 0, 0);
            rigidbody.AddRelativeTorque(rand2, rand3, rand3);
        }
    }

    /// <summary>
    /// After 0.5 s, clears the follow and special-zoom offsets, shows the missiles and plays the
    /// appear clip. 0.1 s later it resets the handle and tube flags, refills ammo to 4 and clears
    /// hasFired. The tutorial step depends on whether both lids are already open.
    /// </summary>
    public virtual IEnumerator MissileAppear()
    {
        yield return new WaitForSeconds(0.5f);
        specialZoom = false;
        grenadeFollowOffset = 0;
        cameraControlScript.grenadeOffset = 0;
        handleOriginalPosition = true;
        missile.renderer.enabled = true;
        missile2.renderer.enabled = true;
        missile3.renderer.enabled = true;
        missile4.renderer.enabled = true;
        // handleLeftLocation is first set to the handle's rest spot and then, 0.1 s later, to the
        // fixed drag start used by cacheReturnPosition.
        handleLeftLocation = handleReturnLocation;
        animateGunBody.animation.Play("Appear");
        yield return new WaitForSeconds(0.1f);
        handleInBarrel = false;
        handleInFirePosition = false;
        handleLock = false;
        insertSoundPlayed = false;
        ammo = 4;
        hasFired = false;
        tubeOnScreen = true;
        handleLeftLocation = new Vector3(-1.86f, 2.718f, -0.05f);

        if (rearLidOpen && frontLidOpen)
            TutorialStep(2);
        else
            TutorialStep(1);
    }

    /// <summary>
    /// Plays a recoil clip and marks the launcher as back after 0.5 s. isMoving is true meanwhile,
    /// and CameraKickReturn checks it.
    /// </summary>
    public virtual IEnumerator CameraKickBack()
    {
        isMoving = true;

        if (fourShotOn)
            animateGunBody.animation.Play("Fire");
        else
            animateGunBody.animation.Play("Fire2");

        yield return new WaitForSeconds(0.5f);
        isMoving = false;
        isBack = true;
    }

    /// <summary>
    /// Plays the return clip at once if the recoil has finished, otherwise after a 0.5 s wait, and
    /// clears isBack 0.3 s after it starts.
    /// </summary>
    public virtual IEnumerator CameraKickReturn()
    {
        if (isBack && !isMoving)
        {
            animateGunBody.animation.Play("Return");
            yield return new WaitForSeconds(0.3f);
            isBack = false;
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            animateGunBody.animation.Play("Return");
            yield return new WaitForSeconds(0.3f);
            isBack = false;
        }
    }

    /// <summary>
    /// Moves the camera's x forward to a value that grows by 0.03 about every 16 ms, up to 0.78
    /// after 27 steps. It only moves the camera when its x is below that value, never backward.
    /// </summary>
    public virtual IEnumerator MoveCamera()
    {
        float i = 0;

        while (i < 0.8f)
        {
            if (!(cameraTransform.position.x >= i))
                cameraTransform.position = cameraTransform.position = new Vector3(i, cameraTransform.position.y, cameraTransform.position.z);

            yield return new WaitForSeconds(0.016f);
            i += 0.03f;
        }
    }

    public virtual void PlayLoopSound()
    {
        audio.PlayOneShot(loopSound);
    }

    /// <summary>
    /// Ends a held burst: marks the launcher as firing for one second, fades the loop sound, plays
    /// the recoil return and resets texture offsets. The clip's v offset is 0.5 when viewed from
    /// the other side. Clearing flameOn lets Update steer the camera again.
    /// </summary>
    public virtual void FlameOff()
    {
        StartCoroutine(TriggerHold());
        flameLoopScript.StartCoroutine(flameLoopScript.FadeOut());
        StartCoroutine(CameraKickReturn());
        gunBody.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, 0));

        if (viewNormal)
            clipFull.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, 0));
        else
            clipFull.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, 0.5f));

        cameraControlScript.flameOffset = 0;
        flameOn = false;
    }

    public virtual void EjectShell()
    {
    }

    public virtual void ShellSpinSlow(GameObject shell)
    {
    }

    public virtual void ShellSpinFast(GameObject shell)
    {
    }

    /// <summary>
    /// Picks the indicator image for the exact ammo count. With unlimited ammo, a count of 1 shows
    /// the ammo1 image and then puts ammo back to 4, so the display can show 1 while four missiles
    /// are ready.
    /// </summary>
    public virtual void UpdateClip()
    {
        int i = ammo;

        if (i == 0)
            clipIndicator.texture = ammo0;
        else if (i == 1)
        {
            clipIndicator.texture = ammo1;
            if (unlimitedAmmo) ammo = 4;
        }
        else if (i == 2)
            clipIndicator.texture = ammo2;
        else if (i == 3)
            clipIndicator.texture = ammo3;
        else if (i == 4)
            clipIndicator.texture = ammo4;
        else if (i == 5)
            clipIndicator.texture = ammo5;
        else if (i == 6)
            clipIndicator.texture = ammo6;
        else if (i == 7)
            clipIndicator.texture = ammo7;
        else if (i == 8)
            clipIndicator.texture = ammo8;
        else if (i == 9)
            clipIndicator.texture = ammo9;
        else if (i == 10)
            clipIndicator.texture = ammo10;
        else if (i == 11)
            clipIndicator.texture = ammo11;
        else if (i == 12)
            clipIndicator.texture = ammo12;
        else if (i == 13)
            clipIndicator.texture = ammo13;
        else if (i == 14)
            clipIndicator.texture = ammo14;
        else if (i == 15)
            clipIndicator.texture = ammo15;
        else if (i == 16)
            clipIndicator.texture = ammo16;
        else if (i == 17) clipIndicator.texture = ammo17;
    }

    public virtual void Flash()
    {
    }

    public virtual void EjectBullet()
    {
    }

    /// <summary>
    /// Keeps isFiring true for one second of scaled time, which blocks new shots and collider taps.
    /// </summary>
    public virtual IEnumerator TriggerHold()
    {
        isFiring = true;
        yield return new WaitForSeconds(1);
        isFiring = false;
    }

    public virtual void CheckSlide()
    {
    }

    public virtual void ToggleFilteredTexture()
    {
    }

    /// <summary>
    /// Moves the handle with the finger. Its new x is handleLeftLocation.x − 12 × handleOffset.x.
    /// For example, from -1.86, a finger 0.5 units to the left of where the drag began gives -1.86
    /// − 6 = -7.86, before clamping. The drag continues while handleTouched is set even if the ray
    /// hits another collider, but some collider must still be hit within 5 units. Side switches and
    /// a just-locked handle stop dragging.
    /// </summary>
    public virtual void SlideTouch()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = new RaycastHit();

        if (Physics.Raycast(ray, out hit, 5) && !movingToOtherSide && !handleCutout)
            if (hit.collider.name == "HandleControl" || handleTouched)
            {
                handleOriginalPosition = false;

                if (!handleTouched)
                {
                    handleTouched = true;
                    handleOriginal = hit.point;
                    handleFront.transform.localEulerAngles = handleFront.transform.localEulerAngles = new Vector3(handleFront.transform.localEulerAngles.x, handleFront.transform.localEulerAngles.y, -35);
                }

                handleCurrent = hit.point;
                handleOffset = handleOriginal - handleCurrent;

                if (!handleInBarrel)
                {
                    // Outside the barrel, the x range depends on the handle's height band. In the
                    // barrel band (y between 0.3 and 1) it may travel to 1.3 only with the rear
                    // lid open, and is otherwise held near the left edge between -8.7 and -7.9.
                    if (!(handleTransform.localPosition.y >= 1f) && !(handleTransform.localPosition.y <= 0.3f))
                    {
                        if (rearLidOpen)
                            handleTransform.localPosition = handleTransform.localPosition = new Vector3(Mathf.Clamp(handleLeftLocation.x - handleOffset.x * 12, -8.7f, 1.3f), handleTransform.localPosition.y, handleTransform.localPosition.z);
                        else
                            handleTransform.localPosition = handleTransform.localPosition = new Vector3(Mathf.Clamp(handleLeftLocation.x - handleOffset.x * 12, -8.7f, -7.9f), handleTransform.localPosition.y, handleTransform.localPosition.z);
                    }
                    else if (rearLidOpen)
                    {
                        // With the rear lid open, the bands just above and below the barrel (y
                        // 0.93–1.7 and -0.445–0.3) stop x at -7.56. This keeps the handle near the
                        // left edge until it lines up with the barrel.
                        if (!(handleTransform.localPosition.y <= 0.93f) && !(handleTransform.localPosition.y >= 1.7f))
                            handleTransform.localPosition = handleTransform.localPosition = new Vector3(Mathf.Clamp(handleLeftLocation.x - handleOffset.x * 12, -8.7f, -7.56f), handleTransform.localPosition.y, handleTransform.localPosition.z);
                        else if (!(handleTransform.localPosition.y <= -0.445f) && !(handleTransform.localPosition.y >= 0.3f))
                            handleTransform.localPosition = handleTransform.localPosition = new Vector3(Mathf.Clamp(handleLeftLocation.x - handleOffset.x * 12, -8.7f, -7.56f), handleTransform.localPosition.y, handleTransform.localPosition.z);
                        else
                            handleTransform.localPosition = handleTransform.localPosition = new Vector3(Mathf.Clamp(handleLeftLocation.x - handleOffset.x * 12, -8.7f, 1.3f), handleTransform.localPosition.y, handleTransform.localPosition.z);
                    }
                    else if (!(handleTransform.localPosition.y <= 0.93f) && !(handleTransform.localPosition.y >= 1.7f))
                        handleTransform.localPosition = handleTransform.localPosition = new Vector3(Mathf.Clamp(handleLeftLocation.x - handleOffset.x * 12, -8.7f, -7.9f), handleTransform.localPosition.y, handleTransform.localPosition.z);
                    else if (!(handleTransform.localPosition.y <= -0.445f) && !(handleTransform.localPosition.y >= 0.3f))
                        handleTransform.localPosition = handleTransform.localPosition = new Vector3(Mathf.Clamp(handleLeftLocation.x - handleOffset.x * 12, -8.7f, -7.9f), handleTransform.localPosition.y, handleTransform.localPosition.z);
                    else
                        handleTransform.localPosition = handleTransform.localPosition = new Vector3(Mathf.Clamp(handleLeftLocation.x - handleOffset.x * 12, -8.7f, 1.3f), handleTransform.localPosition.y, handleTransform.localPosition.z);
                }
                else
                    handleTransform.localPosition = handleTransform.localPosition = new Vector3(Mathf.Clamp(handleLeftLocation.x - handleOffset.x * 12, -8, -1.76f), handleTransform.localPosition.y, handleTransform.localPosition.z);

                // Away from the left edge (x above -7.56), a handle outside the barrel is held in
                // an upper lane (y 2.12–3.02) or a lower lane (y -2 to -0.7). Only at the left
                // edge does y follow the finger freely, so the handle changes lanes there.
                if (!handleInBarrel)
                    if (!(handleTransform.localPosition.x <= -7.56f))
                    {
                        if (!(handleTransform.localPosition.y <= 1.7f))
                            handleTransform.localPosition = handleTransform.localPosition = new Vector3(handleTransform.localPosition.x, Mathf.Clamp(handleLeftLocation.y - handleOffset.y * 12, 2.12f, 3.02f), handleTransform.localPosition.z);

                        if (!(handleTransform.localPosition.y >= -0.4f))
                            handleTransform.localPosition = handleTransform.localPosition = new Vector3(handleTransform.localPosition.x, Mathf.Clamp(handleLeftLocation.y - handleOffset.y * 12, -2, -0.7f), handleTransform.localPosition.z);
                    }
                    else
                        handleTransform.localPosition = handleTransform.localPosition = new Vector3(handleTransform.localPosition.x, handleLeftLocation.y - handleOffset.y * 12, handleTransform.localPosition.z);

                // Pulling the handle left past -6.45 switches on special zoom, moving the camera
                // close in, once per engagement and not while firing.
                if (!(handleTransform.localPosition.x >= -6.45f) && !specialZoomInitiated && !isFiring && !specialZoom)
                {
                    specialZoom = true;
                    grenadeFollowOffset = -0.48f;
                    cameraControlScript.grenadeOffset = -0.48f;
                    TutorialStep(2);
                }

                // The handle comes out of the barrel when pulled left past -7.65 before firing, or
                // past -6 once the tube is spent.
                if (handleInBarrel)
                    if (!(handleTransform.localPosition.x >= -7.65f) && !hasFired)
                        handleInBarrel = false;

                if (handleInBarrel)
                    if (!(handleTransform.localPosition.x >= -6f) && hasFired)
                        handleInBarrel = false;

                // Insertion needs the handle inside the barrel band (y 0.28–1.05 and x -7.6 to
                // -3.5), the rear lid open and missiles left. It then snaps y to the barrel centre
                // of 0.695 and moves the tutorial to step 3.
                if (!(handleTransform.localPosition.y >= 1.05f))
                    if (!(handleTransform.localPosition.y <= 0.28f))
                        if (!(handleTransform.localPosition.x <= -7.6f))
                            if (!(handleTransform.localPosition.x >= -3.5f))
                                if (!handleInBarrel && rearLidOpen && !hasFired)
                                {
                                    audio.PlayOneShot(insertMissile);
                                    handleInBarrel = true;
                                    handleTransform.localPosition = handleTransform.localPosition = new Vector3(handleTransform.localPosition.x, 0.695f, handleTransform.localPosition.z);
                                    TutorialStep(3);
                                }

                // The slide sound plays once when crossing -5.5 going forward and once when
                // crossing -6.5 going back. The 1-unit gap keeps it from retriggering on small
                // jitters.
                if (!(handleTransform.localPosition.x <= -5.5f))
                    if (!handleSlideSoundPlayed)
                        if (handleInBarrel)
                        {
                            handleSlideSoundPlayed = true;
                            audio.PlayOneShot(missileSliding);
                        }

                if (!(handleTransform.localPosition.x >= -6.5f))
                    if (handleSlideSoundPlayed)
                        if (handleInBarrel)
                        {
                            handleSlideSoundPlayed = false;
                            audio.PlayOneShot(missileSliding);
                        }

                // Locking depends on the camera mode: with special zoom it locks at x above -4.29,
                // without it at x below -4.31. Locking sets handleCutout, so the finger must lift
                // before the handle moves again.
                if (!(handleTransform.localPosition.x <= -4.29f))
                    if (handleInBarrel)
                        if (!handleInFirePosition)
                            if (specialZoom)
                            {
                                handleInFirePosition = true;
                                handleCutout = true;
                                audio.PlayOneShot(lockMissile);
                                TutorialStep(4);
                            }

                if (!(handleTransform.localPosition.x >= -4.31f))
                    if (handleInBarrel)
                        if (!handleInFirePosition)
                            if (!specialZoom)
                            {
                                handleInFirePosition = true;
                                handleCutout = true;
                                audio.PlayOneShot(lockMissile);
                                TutorialStep(4);
                            }

                // A locked handle pulled back past -5.8 unlocks and switches on special zoom;
                // pushed forward past -4.1 it unlocks and shows tutorial step 6.
                if (!(handleTransform.localPosition.x >= -5.8f))
                    if (handleInBarrel)
                        if (handleInFirePosition)
                        {
                            specialZoom = true;
                            grenadeFollowOffset = -0.48f;
                            cameraControlScript.grenadeOffset = -0.48f;
                            handleInFirePosition = false;
                            audio.PlayOneShot(missileSliding);
                        }

                if (!(handleTransform.localPosition.x <= -4.1f))
                    if (handleInBarrel)
                        if (handleInFirePosition)
                        {
                            handleInFirePosition = false;
                            audio.PlayOneShot(missileSliding);
                            TutorialStep(6);
                        }

                // Moving a handle that is out of the barrel right of -4.93 cancels special zoom
                // and returns the tutorial to step 1.
                if (!(handleTransform.localPosition.x <= -4.93f))
                    if (!isFiring)
                        if (specialZoom)
                            if (!handleInBarrel)
                            {
                                specialZoom = false;
                                grenadeFollowOffset = 0;
                                cameraControlScript.grenadeOffset = 0;
                                TutorialStep(1);
                            }

                // handleStoredInBarrel turns on above -2.4 and off below -2.45. The small gap
                // keeps it steady at the boundary.
                if (handleInBarrel)
                {
                    if (!(handleTransform.localPosition.x <= -2.4f))
                        if (!handleStoredInBarrel)
                            handleStoredInBarrel = true;

                    if (!(handleTransform.localPosition.x >= -2.45f))
                        if (handleStoredInBarrel)
                            handleStoredInBarrel = false;
                }

                if (!(handleTransform.localPosition.x <= -4.1f))
                    if (specialZoom)
                        if (handleInBarrel)
                        {
                            specialZoom = false;
                            grenadeFollowOffset = 0;
                            cameraControlScript.grenadeOffset = 0;
                        }
            }
    }

    /// <summary>
    /// Plays one of three wheel clips. The int version of Random.Range excludes its upper bound, so
    /// the choice is 0, 1 or 2.
    /// </summary>
    public virtual void PlayWheelSound()
    {
        int a1 = Random.Range(0, 3);
        int i = a1;

        if (i == 0)
            audio.PlayOneShot(wheel1);
        else if (i == 1)
            audio.PlayOneShot(wheel2);
        else if (i == 2) audio.PlayOneShot(wheel3);
    }

    /// <summary>
    /// Sets the tutorial step, picks its text and places the hints for the current side. Hint
    /// positions are normalized screen coordinates, and a negative x scale mirrors the arrow to
    /// point the other way. Fades and arrow animation start only while the tutorial is on. Step 6
    /// reuses step 3's text.
    /// </summary>
    public virtual void TutorialStep(int newStep)
    {
        tutorialStep = newStep;
        int i = tutorialStep;

        if (i == 1)
        {
            tutorialText.texture = tutorialStep1;

            if (viewNormal)
            {
                TutorialArrowVertical.transform.position = new Vector3(0.934f, 0.455f, -1);
                TutorialArrowVertical.texture = slideDown;
                TutorialArrowVertical2.transform.position = new Vector3(0.146f, 0.455f, -1);
                TutorialArrowVertical2.texture = slideDown;
            }
            else
            {
                TutorialArrowVertical.transform.position = new Vector3(0.844f, 0.455f, -1);
                TutorialArrowVertical.texture = slideDownReverse;
                TutorialArrowVertical2.transform.position = new Vector3(0.06f, 0.455f, -1);
                TutorialArrowVertical2.texture = slideDownReverse;
            }

            if (isTutorialOn)
            {
                if (TutorialArrow.enabled)
                    TutorialArrow.enabled = false;

                if (TutorialTrigger.enabled)
                    StartCoroutine(FadeOut(TutorialTrigger));

                if (!TutorialArrowVertical.enabled)
                    StartCoroutine(FadeIn(TutorialArrowVertical));

                if (!TutorialArrowVertical2.enabled)
                    StartCoroutine(FadeIn(TutorialArrowVertical2));
            }
        }
        else if (i == 2)
        {
            tutorialText.texture = tutorialStep2;

            if (viewNormal)
            {
                TutorialArrow.transform.position = new Vector3(0.81f, 0.7054f, -1);
                arrowDestination = 0.16f;
                TutorialArrow.transform.localScale = TutorialArrow.transform.localScale = new Vector3(0.0979f, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z);
            }
            else
            {
                TutorialArrow.transform.position = new Vector3(0.081f, 0.722f, -1);
                arrowDestination = 0.72f;
                TutorialArrow.transform.localScale = TutorialArrow.transform.localScale = new Vector3(-0.0979f, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z);
            }

            if (isTutorialOn)
            {
                StartCoroutine(AnimateArrow());

                if (TutorialArrowVertical.enabled)
                    StartCoroutine(FadeOut(TutorialArrowVertical));

                if (TutorialArrowVertical2.enabled)
                    StartCoroutine(FadeOut(TutorialArrowVertical2));
            }
        }
        else if (i == 3)
        {
            tutorialText.texture = tutorialStep3;

            if (viewNormal)
            {
                TutorialArrow.transform.position = new Vector3(0.235f, 0.4611f, -1);
                arrowDestination = 0.691f;
                TutorialArrow.transform.localScale = TutorialArrow.transform.localScale = new Vector3(-0.0979f, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z);
            }
            else
            {
                TutorialArrow.transform.position = new Vector3(0.68f, 0.4611f, -1);
                arrowDestination = 0.19f;
                TutorialArrow.transform.localScale = TutorialArrow.transform.localScale = new Vector3(0.0979f, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z);
            }

            if (isTutorialOn)
            {
                StartCoroutine(AnimateArrow());

                if (TutorialArrowVertical.enabled)
                    StartCoroutine(FadeOut(TutorialArrowVertical));

                if (TutorialTrigger.enabled)
                    StartCoroutine(FadeOut(TutorialTrigger));
            }
        }
        else if (i == 4)
        {
            tutorialText.texture = tutorialStep4;

            if (viewNormal)
                TutorialTrigger.transform.position = new Vector3(0.654f, 0.345f, -1);
            else
                TutorialTrigger.transform.position = new Vector3(0.345f, 0.345f, -1);

            if (isTutorialOn)
            {
                if (TutorialArrow.enabled)
                    StartCoroutine(FadeOut(TutorialArrow));

                if (!TutorialTrigger.enabled)
                    StartCoroutine(FadeInGUITexture(TutorialTrigger));
            }
        }
        else if (i == 5)
        {
            tutorialText.texture = tutorialStep5;

            if (isTutorialOn)
            {
                if (TutorialArrowVertical.enabled)
                    StartCoroutine(FadeOut(TutorialArrowVertical));

                if (TutorialArrowVertical2.enabled)
                    StartCoroutine(FadeOut(TutorialArrowVertical2));

                if (TutorialArrow.enabled)
                    StartCoroutine(FadeOut(TutorialArrow));

                if (TutorialTrigger.enabled)
                    StartCoroutine(FadeOutGUITexture(TutorialTrigger));
            }
        }
        else if (i == 6)
        {
            tutorialText.texture = tutorialStep3;

            if (viewNormal)
            {
                TutorialArrow.transform.position = new Vector3(0.68f, 0.4611f, -1);
                arrowDestination = 0.19f;
                TutorialArrow.transform.localScale = TutorialArrow.transform.localScale = new Vector3(0, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z);
            }
            else
            {
                TutorialArrow.transform.position = new Vector3(0.235f, 0.4611f, -1);
                arrowDestination = 0.691f;
                TutorialArrow.transform.localScale = TutorialArrow.transform.localScale = new Vector3(-0.2f, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z);
            }

            if (isTutorialOn)
            {
                StartCoroutine(AnimateArrow());

                if (TutorialArrowVertical.enabled)
                    StartCoroutine(FadeOut(TutorialArrowVertical));

                if (TutorialTrigger.enabled)
                    StartCoroutine(FadeOut(TutorialTrigger));
            }
        }
    }

    /// <summary>
    /// Fades the trigger hint from 0.5 to 0 in steps of 0.025 per frame (20 frames), disables it,
    /// then restores alpha to 0.5 so it appears at that alpha when next enabled.
    /// </summary>
    public virtual IEnumerator TriggerFade()
    {
        float i = 0.5f;

        while (i > 0)
        {
            float aValue = i;
            Color q = TutorialTrigger.color;
            q.a = aValue;
            TutorialTrigger.color = q;
            yield return null;
            i -= 0.025f;
        }

        TutorialTrigger.enabled = false;
        float aValue2 = 0.5f;
        Color q2 = TutorialTrigger.color;
        q2.a = aValue2;
        TutorialTrigger.color = q2;
    }

    /// <summary>
    /// Same 20-frame fade-out as TriggerFade, for any hint passed in. It ends with the hint
    /// disabled and its alpha back at 0.5.
    /// </summary>
    public virtual IEnumerator FadeOutGUITexture(GUITexture fadeOut)
    {
        float i = 0.5f;

        while (i > 0)
        {
            float aValue = i;
            Color q = fadeOut.color;
            q.a = aValue;
            fadeOut.color = q;
            yield return null;
            i -= 0.025f;
        }

        fadeOut.enabled = false;
        float aValue2 = 0.5f;
        Color q2 = fadeOut.color;
        q2.a = aValue2;
        fadeOut.color = q2;
    }

    /// <summary>
    /// Enables the hint at alpha 0 and raises alpha by 0.025 per frame to 0.5 over 20 frames, then
    /// sets exactly 0.5 to absorb float rounding.
    /// </summary>
    public virtual IEnumerator FadeInGUITexture(GUITexture fadeIn)
    {
        int a = 0;
        Color q = fadeIn.color;
        q.a = a;
        fadeIn.color = q;
        fadeIn.enabled = true;
        float i = 0;

        while (i < 0.5f)
        {
            float aValue = i;
            Color q2 = fadeIn.color;
            q2.a = aValue;
            fadeIn.color = q2;
            yield return null;
            i += 0.025f;
        }

        float aValue2 = 0.5f;
        Color q3 = fadeIn.color;
        q3.a = aValue2;
        fadeIn.color = q3;
    }

    /// <summary>
    /// Same fade-in as FadeInGUITexture; TutorialStep uses this one for steps 1 and 4.
    /// </summary>
    public virtual IEnumerator FadeIn(GUITexture fadeIn)
    {
        int a = 0;
        Color q = fadeIn.color;
        q.a = a;
        fadeIn.color = q;
        fadeIn.enabled = true;
        float i = 0;

        while (i < 0.5f)
        {
            float aValue = i;
            Color q2 = fadeIn.color;
            q2.a = aValue;
            fadeIn.color = q2;
            yield return null;
            i += 0.025f;
        }

        float aValue2 = 0.5f;
        Color q3 = fadeIn.color;
        q3.a = aValue2;
        fadeIn.color = q3;
    }

    /// <summary>
    /// Same fade-out as FadeOutGUITexture; TutorialStep uses this one for most hint removals.
    /// </summary>
    public virtual IEnumerator FadeOut(GUITexture fadeOut)
    {
        float i = 0.5f;

        while (i > 0)
        {
            float aValue = i;
            Color q = fadeOut.color;
            q.a = aValue;
            fadeOut.color = q;
            yield return null;
            i -= 0.025f;
        }

        fadeOut.enabled = false;
        float aValue2 = 0.5f;
        Color q2 = fadeOut.color;
        q2.a = aValue2;
        fadeOut.color = q2;
    }

    /// <summary>
    /// Fetches the camera control component from mainCamera. Every member that touches
    /// cameraControlScript depends on it being set here or in the inspector.
    /// </summary>
    public virtual void Main()
    {
        cameraControlScript = mainCamera.GetComponent(typeof(M202A1CameraControl)) as M202A1CameraControl;
    }
}
