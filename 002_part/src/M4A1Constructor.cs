/*
 * Simulates a rifle on a touch screen, turning taps, drags and device shakes into slide pulls,
 * shots, magazine swaps, stock moves, zoom, side swaps, a settings and accessories menu and a
 * tutorial overlay. Update is the hub: it eases the camera toward offsets other methods set, moves
 * a dropped magazine, finishes slide pulls and sends each press to Check methods, which hit-test
 * GUI textures or raycast named colliders and start toggles or coroutines. Shots go through
 * FireGun, which starts shell ejection and the muzzle flash. Most timed waits are multiplied by
 * slowMoFactor so they keep their real-time length in slow motion.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang.Runtime.DynamicDispatching;
using Boo.Lang;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;
using UnityEngine;

[Serializable]
public class M4A1Constructor : MonoBehaviour
{
    /// <summary>
    /// Scene objects for the gun parts, accessories and colliders; the OS-suffixed variants are the
    /// ones shown when viewNormal is false, and the toggles keep the pairs in step.
    /// </summary>
    public GameObject gunBody;
    public GameObject slide;
    public GameObject ejectionPort;
    public GameObject ironSight;
    public GameObject ironSightOS;
    public GameObject explosion;
    public GameObject flash;
    public GameObject silencer1;
    public GameObject silencer2;
    public GameObject silencerOS1;
    public GameObject silencerOS2;
    public GameObject newMuzzleFlash;
    public GameObject ClipFull;
    public GameObject trigger;
    public GameObject grip;
    public GameObject gripOS;
    public GameObject fireModeSafe;
    public GameObject fireModeSemi;
    public GameObject fireModeAuto;
    public GameObject gunBack;
    public GameObject scope;
    public GameObject scopeOS;
    public GameObject magazineBullet;
    public GameObject grenadeSlideControlCollider;
    public GameObject fireModeCollider;
    public GameObject magazineCollider;
    /// <summary>
    /// Grown to 0.3 x 0.3 x 0.05 while the magazine is being dragged and set back to 0.1 x 0.2 x
    /// 0.025 on release, giving the finger a larger target during a drag.
    /// </summary>
    public BoxCollider magazineBoxCollider;
    public GameObject otherColliders;
    public GameObject slideColliderControl;
    public Camera mainCamera;
    public bool backToSettings;
    /// <summary>
    /// Screen position of the latest press, copied from the mouse position on button-down; every
    /// GUI hit test in the Check methods uses it.
    /// </summary>
    private Vector3 fingerPos;
    /// <summary>
    /// Stays false until the first button release; until then Update ignores presses, holds, Escape
    /// and Menu, and that first release only sets this flag.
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
    public GameObject silencerAttachedGUI;
    public Texture2D silencerAttachedTexture;
    public Texture2D silencerDetachedTexture;
    public GameObject midAccessoriesGUI;
    public Texture2D infaredTexture;
    public Texture2D torchTexture;
    public Texture2D infaredAndTorchTexture;
    public GameObject lowerAccessoriesGUI;
    public Texture2D grenadeTexture;
    public Texture2D gripTexture;
    public GameObject upperAccessoriesGUI;
    public Texture2D scopeTexture;
    public Texture2D holographicTexture;
    public Texture2D nothingTexture;
    public GameObject knifeAttachedGUI;
    /// <summary>
    /// The switchIndicator textures and the clipIndicator ammo textures are swapped in as state
    /// changes: UpdateClip picks ammoN for ammo == N.
    /// </summary>
    public GUITexture switchIndicator;
    public Texture2D switchAuto;
    public Texture2D switchSemi;
    public Texture2D switchSafe;
    public GUITexture tutorialText;
    public GUITexture tutorialTextSelection;
    public Texture2D tutorialSelection556;
    public Texture2D tutorialSelectionGrenade;
    public Texture2D tutorialStep1;
    public Texture2D tutorialStep2;
    public Texture2D tutorialStep3;
    public Texture2D tutorialStep4;
    public Texture2D grenadeStep1;
    public Texture2D grenadeStep2;
    public Texture2D grenadeStep3;
    public Texture2D grenadeStep4;
    public Texture2D safetyOn;
    public GUITexture TutorialArrow;
    public GUITexture tutorialGrenade;
    public GUITexture TutorialTrigger;
    /// <summary>
    /// Tutorial state: tutorialStep is 1 while the slide still has to be pulled with ammo loaded, 2
    /// while it is pulled back, 3 once a round is chambered, and 4 when the gun is empty;
    /// tutorialGroup is set to 1 by every path in this class.
    /// </summary>
    public int tutorialStep;
    public int tutorialGroup;
    public bool isTutorialOn;
    public bool arrowAnimating;
    public bool arrow2Animating;
    /// <summary>
    /// Screen-space x that AnimateArrow eases the tutorial arrow toward: 0.148 in the normal view
    /// and 0.71 on the other side.
    /// </summary>
    public float arrowDestination;
    /// <summary>
    /// Cleared whenever tutorial step 3 starts; the next FireGun sets it and fades out the trigger
    /// hint once.
    /// </summary>
    public bool firstBulletFired;
    public Transform cameraTransform;
    public GUITexture clipIndicator;
    public Texture2D ammoBump;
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
    /// <summary>
    /// Pixel coordinates from the mouse at press, release and hold; CheckTutorial556 and
    /// CheckFireMode test fixed pixel rectangles against downX and downY.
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
    public AudioClip sights;
    public AudioClip laserBeamOnSound;
    public AudioClip laserBeamOffSound;
    public AudioClip stockSlideSound;
    /// <summary>
    /// True from a fire-button or trigger-collider press until release; CheckAutoFire keeps firing
    /// only while it holds, and the shake and magazine-drag checks skip their work while it is set.
    /// </summary>
    public bool triggerHeldDown;
    /// <summary>
    /// True for a short window after each release, set by AutoFireHold; while it is set a new press
    /// does not refresh currentTapReference.
    /// </summary>
    public bool autoFireHold;
    public bool isSettingsMenu;
    public bool isAccessoriesMenu;
    public bool isSwiping;
    public bool isFiring;
    /// <summary>
    /// isBusy blocks firing and settings changes during a reload or a settings toggle; isFiring
    /// blocks new shots, slide ejection and collider checks for the hold time after a shot.
    /// </summary>
    public bool isBusy;
    public bool userSliding;
    public bool triggerSliding;
    /// <summary>
    /// Whether a round sits in the chamber; a shot needs it, and it is cleared when a shot is taken
    /// with ammo already at 0.
    /// </summary>
    public bool chambered;
    public bool unlimitedAmmo;
    public bool regularThumbstick;
    public bool triggerPulledBack;
    public bool silenced;
    public bool knifeActive;
    public bool textureFiltered;
    public bool followingGrenade;
    public bool firingGrenade;
    public bool grenadeOnScreen;
    public bool canChangeTutorial;
    public bool zooming;
    public bool zoomedIn;
    public bool zoomedOut;
    public bool manualExplosionReturn;
    public bool isSlowMo;
    /// <summary>
    /// Set on the first frame of a slide or trigger drag so slideOffset and triggerOffset record
    /// the start point once; cleared on release.
    /// </summary>
    public bool slideOffsetCalc;
    public bool triggerOffsetCalc;
    /// <summary>
    /// Set once the slide has been pulled past its end stop so the pull-back sound and chambering
    /// run once per pull; release checks it to decide whether a round is fed.
    /// </summary>
    public bool hammerSoundHasTriggered;
    /// <summary>
    /// When set, a shake or a reload tap runs Bump (refill and bump animation) instead of firing or
    /// reloading, and FireFromButton unchambers after a shot with unlimited ammo.
    /// </summary>
    public bool needsBump;
    /// <summary>
    /// Chooses the BumpToplock animation over Bump; release clears it together with topLockOffset.
    /// </summary>
    public bool topLock;
    public bool movingToOtherSide;
    public bool stockTouched;
    public bool stockExtended;
    public bool stockMoving;
    public bool silencerAttached;
    public bool scopeAttached;
    public bool laserAttached;
    public bool infaredAttached;
    public bool torchAttached;
    public bool gripAttached;
    public bool nothingAttached;
    public bool laserBeamOn;
    public bool torchOn;
    public bool rearSightUp;
    public bool frontSightUp;
    public bool viewNormal;
    /// <summary>
    /// Camera offsets added to originalCameraPosition by Update: viewDifferentOffset on z,
    /// grenadeFollowOffset on x and viewHeightJumpOffset on y. The values depend on silencer, stock
    /// and viewNormal, and the same table is repeated in ToggleSilencer, ToggleOtherSide and
    /// SlideTouch, so a change must be made in all of them.
    /// </summary>
    public float viewDifferentOffset;
    public float viewHeightJumpOffset;
    /// <summary>
    /// Rounds left in the magazine; in this class it is set only to 0 or 30 and decremented only
    /// while above 0, so it stays within 0 to 30, the range UpdateClip has textures for.
    /// </summary>
    public int ammo;
    public int zoomDirection;
    public int zoomPivot;
    /// <summary>
    /// triggerTapReference grows by one on every release; a press stores it into
    /// currentTapReference, and ConstantFireTimer keeps auto fire going only while the two still
    /// match, so a release ends the chain.
    /// </summary>
    public int triggerTapReference;
    public int currentTapReference;
    /// <summary>
    /// Fire-selector state cycled by ToggleFireMode through 0, 1, 2, 3: 0 fires automatically, 2 is
    /// the safe position that blocks firing, and 1 and 3 fire single shots.
    /// </summary>
    public int fireMode;
    public float stockCalc;
    public float stockTouchPosition;
    /// <summary>
    /// Ring indices into shell1 to shell14 and bullet1 to bullet8; each ejection takes the current
    /// index and advances it, wrapping to 1.
    /// </summary>
    public int ejectShellReference;
    public int ejectBulletReference;
    /// <summary>
    /// slideOffset is the finger's world x when the drag began; slideCalc is slideReturnPosition
    /// plus the finger's travel since then, and Update and the release code read it to detect a
    /// full pull.
    /// </summary>
    public float slideOffset;
    public float slideCalc;
    public float slideReturnPosition;
    public float triggerOffset;
    public float triggerCalc;
    public float triggerReturnPosition;
    /// <summary>
    /// 1 at normal speed and 0.25 in slow motion; timed waits are multiplied by it and lerp rates
    /// divided by it so they keep their real-time pace while Time.timeScale is 0.25.
    /// </summary>
    public float slowMoFactor;
    public float inputAcceleration;
    /// <summary>
    /// Low-pass filtered accelerometer axes used by FixedUpdate's shake detection; lastTime holds
    /// when the last shake was handled, for a 0.5 s lockout.
    /// </summary>
    public float myAccelerometer1;
    public float myAccelerometer2;
    public float myAccelerometer3;
    public float lastTime;
    public float topLockOffset;
    /// <summary>
    /// Delay between frames of the shell spin animations; it keeps its default of 0 until SlowMo
    /// sets it to 0.016 at normal speed or 0.01 in slow motion.
    /// </summary>
    public float animationFrameTime;
    public float grenadeFollowOffset;
    /// <summary>
    /// Lerp rate for camera easing; with deltaTime around 0.0167 s, 25 moves the camera about 42 %
    /// of the remaining distance each frame.
    /// </summary>
    public float smoothing;
    public Vector3 originalCameraPosition;
    /// <summary>
    /// Magazine drag state: the original positions are the finger's world y and x at first contact,
    /// the offsets are ten times the finger's travel since then (x negated), and ammoAcceleration
    /// adds to the fall speed of a released magazine on each frame.
    /// </summary>
    public bool ammoControlTouched;
    public float ammoControlOriginalPosition;
    public float ammoControlCurrentPosition;
    public bool ammoAttached;
    public float ammoControlOffset;
    public float ammoControlAdjustedOffset;
    public float ammoCrateReturnPosition;
    public float ammoCrateReturnPositionX;
    public bool ammoOnscreen;
    public bool newAmmoOnScreen;
    /// <summary>
    /// Transform of ClipFull, set by cacheReturnPosition; the drag, fall and insert code all move
    /// this one transform.
    /// </summary>
    public Transform ammoTransform;
    public float ammoAcceleration;
    public bool ammoNeedsGuiding;
    /// <summary>
    /// Local position that a dragged new magazine's offsets are added to, set in
    /// cacheReturnPosition.
    /// </summary>
    public Vector3 newAmmoReturnPosition;
    public float ammoControlOriginalPositionX;
    public float ammoControlCurrentPositionX;
    public float ammoControlOffsetX;
    public bool newAmmoTouchedOnce;
    /// <summary>
    /// True while Reload or GetNewAmmo is running.
    /// </summary>
    public bool gettingAmmo;
    public M4A1CameraControl cameraControlScript;
    public AnimatedTextureUV newMuzzleAnimationScript;
    public float speed;
    public Vector3 swipeVector;
    public float deceleration;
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
    public bool touchPadInUse;
    public bool touchPadHidden;
    /// <summary>
    /// Cached by cacheReturnPosition from the ejection port's world x.
    /// </summary>
    private object ejectionPortResetPosition;
    public bool holographicAttached;
    /// <summary>
    /// Upper rail accessory: 0 shows the iron sight and 1 the scope; railVar is a one-shot guard so
    /// CheckUpperRail flips it only once per tap.
    /// </summary>
    private int upperRail;
    private object railVar;
    public AudioSource silencedSound1;
    public AudioSource silencedSound2;
    public AudioSource silencedSound3;
    public AudioSource silencedSound4;
    public AudioSource fireSound1;
    public AudioSource fireSound2;
    public AudioSource fireSound3;
    public AudioSource fireSound4;
    /// <summary>
    /// Round-robin pools of audio sources: Flash and EjectShell each play the next source so a new
    /// shot does not cut off the one before. SoundChange fills soundMaker's first four slots, so it
    /// needs at least four entries.
    /// </summary>
    public AudioSource[] soundMaker;
    public AudioSource[] shellSoundMaker;
    private int soundEmitter;
    private int shellSoundEmitter;

    public M4A1Constructor()
    {
        // Field defaults: the accessory flags, a full 30-round magazine, the first tutorial step
        // and the ring indices starting at 1. Start later resets several of these again.
        tutorialStep = 1;
        tutorialGroup = 1;
        grenadeOnScreen = true;
        canChangeTutorial = true;
        laserAttached = true;
        infaredAttached = true;
        torchAttached = true;
        gripAttached = true;
        rearSightUp = true;
        frontSightUp = true;
        viewNormal = true;
        ammo = 30;
        ejectShellReference = 1;
        ejectBulletReference = 1;
        smoothing = 25;
        ammoAttached = true;
        ammoOnscreen = true;
        speed = 5f;
        swipeVector = Vector3.zero;
        deceleration = 0.8f;
        touchPadHidden = true;
    }

    public virtual new void OnApplicationPause(bool paused)
    {
        // On pause the FlurryAndroid session is ended after setting its continuation window to
        // 120000 ms (two minutes); on resume a new session is started.
        if (paused == true)
        {
            FlurryAndroid.setContinueSessionMillis(120000L);
            FlurryAndroid.onEndSession();
        }
        else
        {
            FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
        }
    }

    public virtual new void Awake()
    {
        // Looks up GUI objects by hierarchy path and loads menu textures from Resources. Start and
        // the Check methods use these without null checks, so every path must exist in the scene
        // and resource folder.
        otherSideGUI = UnityEngine.GameObject.Find("GUITextures/GUITexture-OtherSide");
        topMenuGUI = UnityEngine.GameObject.Find("GUITextures/GUITexture-SettingsOptions");
        GUISettingsButton = UnityEngine.GameObject.Find("GUITextures/GUITexture-SettingsButton");
        GUIFireButton = UnityEngine.GameObject.Find("GUITextures/GUITexture-FireButton");
        GUIZoomButton = UnityEngine.GameObject.Find("GUITextures/GUITexture-ZoomButton");
        GUITutorialButton = UnityEngine.GameObject.Find("GUITextures/GUITexture-TutorialButton");
        settingsMenuGUI = UnityEngine.GameObject.Find("GUITextures/GUITexture-SettingsPanel");
        accessoriesMenuGUI = UnityEngine.GameObject.Find("GUITextures/GUITexture-Accessories");
        slowMoGUI = UnityEngine.GameObject.Find("GUITextures/GUITexture-Motion");
        unlimitedAmmoGUI = UnityEngine.GameObject.Find("GUITextures/GUITexture-Ammo");
        thumbstickControlGUI = UnityEngine.GameObject.Find("GUITextures/GUITexture-Thumbstick");
        GUIControlCloseMenu = UnityEngine.GameObject.Find("GUIControl/GUIControl-CloseMenu");
        GUIControlReload = UnityEngine.GameObject.Find("GUIControl/GUIControl-Reload");
        GUIControlSelectGun = UnityEngine.GameObject.Find("GUIControl/GUIControl-SelectGun");
        GUIControlAccessoriesTab = UnityEngine.GameObject.Find("GUIControl/GUIControl-AccessoriesTab");
        GUIControlSettingsTab = UnityEngine.GameObject.Find("GUIControl/GUIControl-SettingsTab");
        settingsButtonActiveGUI = ((Texture2D) UnityEngine.Resources.Load("SimulatorGUI/Menu-SettingsActive"));
        settingsButtonInactiveGUI =
            ((Texture2D) UnityEngine.Resources.Load("SimulatorGUI/Menu-SettingsInactive"));
        fireButtonActiveGUI = ((Texture2D) UnityEngine.Resources.Load("SimulatorGUI/Menu-FireActive"));
        fireButtonInactiveGUI = ((Texture2D) UnityEngine.Resources.Load("SimulatorGUI/Menu-FireInactive"));
        zoomButtonActiveGUI = ((Texture2D) UnityEngine.Resources.Load("SimulatorGUI/Menu-ZoomActive"));
        zoomButtonInactiveGUI = ((Texture2D) UnityEngine.Resources.Load("SimulatorGUI/Menu-ZoomInactive"));
        tutorialButtonActiveGUI = ((Texture2D) UnityEngine.Resources.Load("SimulatorGUI/Menu-TutorialActive"));
        tutorialButtonInactiveGUI =
            ((Texture2D) UnityEngine.Resources.Load("SimulatorGUI/Menu-TutorialInactive"));
        slowMo2DTexture = ((Texture2D) UnityEngine.Resources.Load("SimulatorGUI/Menu-MotionSlow"));
        fastMo2DTexture = ((Texture2D) UnityEngine.Resources.Load("SimulatorGUI/Menu-MotionNormal"));
        unlimitedAmmoTexture = ((Texture2D) UnityEngine.Resources.Load("SimulatorGUI/Menu-AmmoUnlimited"));
        limitedAmmoTexture = ((Texture2D) UnityEngine.Resources.Load("SimulatorGUI/Menu-AmmoLimited"));
        regularControlTexture = ((Texture2D) UnityEngine.Resources.Load("SimulatorGUI/Menu-ThumbstickRegular"));
        invertedControlTexture = ((Texture2D) UnityEngine.Resources.Load("SimulatorGUI/Menu-ThumbstickInverted"));
    }

    public virtual new void Start()
    {
        // Start fixes landscape orientation, records the camera's resting position, clears slow
        // motion and firing state, hides the settings panel and schedules cacheReturnPosition.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        originalCameraPosition = mainCamera.transform.position;
        slowMoGUI.guiTexture.texture = fastMo2DTexture;
        ammo = 30;
        unlimitedAmmo = false;
        userSliding = false;
        triggerSliding = false;
        triggerPulledBack = false;
        StartCoroutine_Auto(cacheReturnPosition());
        cameraTransform = mainCamera.transform;
        isSettingsMenu = false;
        settingsMenuGUI.guiTexture.enabled = false;
        slowMoGUI.guiTexture.enabled = false;
        unlimitedAmmoGUI.guiTexture.enabled = false;
        thumbstickControlGUI.guiTexture.enabled = false;
        // The saved thumbstickDirection picks the control direction: exactly -1 means inverted,
        // while any other value, including 0 when nothing is stored, means regular.
        float thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
        if (thumbstickDirection == -1f)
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

        // Parenting the muzzle flash to the gun body makes it follow the fire animation;
        // ToggleSilencer later moves it along local x to the muzzle.
        newMuzzleFlash.transform.parent = gunBody.transform;
        Time.timeScale = 1f;
        slowMoFactor = 1;
        scope.renderer.enabled = false;
        grip.renderer.enabled = true;
    }

    /// <summary>
    /// Runs 0.2 s after Start and records the slide's resting x, the magazine's resting local
    /// position and the new-magazine anchor. SlideTouch, Update and the reload code move parts
    /// relative to these values.
    /// </summary>
    public virtual IEnumerator cacheReturnPosition()
    {
        yield return new WaitForSeconds(0.2f);
        slideReturnPosition = slide.transform.position.x;
        ejectionPortResetPosition = ejectionPort.transform.position.x;
        ammoTransform = ClipFull.transform;
        // The magazine collider is reparented to the magazine so the drag target moves with it.
        magazineCollider.transform.parent = ammoTransform;
        ammoCrateReturnPosition = ammoTransform.localPosition.y;
        ammoCrateReturnPositionX = ammoTransform.localPosition.x;
        newAmmoReturnPosition = new Vector3(-2.42f, -1.153f, -0.219f);
    }

    /// <summary>
    /// Shake to fire. Each axis is smoothed as 10 % of the new reading plus 90 % of the stored
    /// value. The shake size is the length of the three current readings minus those values. At
    /// 2.2 or more, a shot fires unless a shot, a bump, a busy action or a held trigger is in
    /// progress.
    /// </summary>
    public virtual new void FixedUpdate()
    {
        // Each axis is smoothed as 10 % of the new reading plus 90 % of the stored value, so the
        // stored value follows slow tilt and the difference keeps only sudden motion. Example:
        // stored x at 0 and a jolt reading x = 2 gives stored 0.2 and a difference of 1.8, below
        // the 2.2 limit.
        myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
        myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
        myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
        float deltaMyAccelerometer1 = Input.acceleration.x - myAccelerometer1;
        float deltaMyAccelerometer2 = Input.acceleration.y - myAccelerometer2;
        float deltaMyAccelerometer3 = Input.acceleration.z - myAccelerometer3;
        float velocity = Mathf.Sqrt((deltaMyAccelerometer1 * deltaMyAccelerometer1) +
                                    (deltaMyAccelerometer2 * deltaMyAccelerometer2) +
                                    (deltaMyAccelerometer3 * deltaMyAccelerometer3));
        // Time.time follows timeScale, so in slow motion the 0.5 s lockout lasts longer in real
        // time.
        if (velocity >= 2.2f && Time.time > (lastTime + 0.5f))
        {
            if (!needsBump && !isFiring && !isBusy && !triggerHeldDown)
            {
                FireFromButton();
            }

            if (needsBump)
            {
                needsBump = false;
                StartCoroutine_Auto(Bump());
            }

            lastTime = Time.time;
        }
    }

    public virtual new void Update()
    {
        // Update first eases the camera, then handles Escape and Menu, moves a dropped magazine,
        // finishes a full slide pull, and handles press, release and hold in that order.
        bool slidingActive = true;
        touchPadInUse = cameraControlScript.moveTouchPad.touchPadInUse;
        touchPadHidden = cameraControlScript.moveTouchPad.touchPadHidden;
        // Camera target is originalCameraPosition plus (grenadeFollowOffset, viewHeightJumpOffset,
        // viewDifferentOffset). The test compares against a target with zero height, so while
        // viewHeightJumpOffset is nonzero the lerp keeps running each frame.
        if (!zoomedIn)
        {
            if (!silenced)
            {
                if (mainCamera.transform.position !=
                    originalCameraPosition + new Vector3(grenadeFollowOffset, 0f, viewDifferentOffset))
                {
                    cameraTransform.position = Vector3.Lerp(cameraTransform.position,
                        originalCameraPosition +
                        new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset),
                        Time.deltaTime * smoothing);
                }
            }
            else if (!followingGrenade)
            {
                if (RuntimeServices.EqualityOperator(mainCamera.transform.position.z,
                    originalCameraPosition + new Vector3(0f, 0f, viewDifferentOffset)))
                {
                }
                else
                {
                    // Only z is eased here; the rate is divided by slowMoFactor so it keeps its
                    // real-time speed in slow motion.
                    Vector3 cameraPosition = cameraTransform.position;
                    cameraPosition.z = Mathf.Lerp(cameraTransform.position.z,
                        originalCameraPosition.z + viewDifferentOffset,
                        (((Time.deltaTime * 25) / slowMoFactor)));
                    cameraTransform.position = cameraPosition;
                }
            }
            else if (mainCamera.transform.position !=
                     originalCameraPosition + new Vector3(grenadeFollowOffset, 0f, viewDifferentOffset))
            {
                cameraTransform.position = Vector3.Lerp(cameraTransform.position,
                    originalCameraPosition +
                    new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset),
                    Time.deltaTime * smoothing);
            }
        }
        else
        {
            // While zoomed in only the camera's z follows viewDifferentOffset, so x and y stay
            // where they were when the zoom began.
            if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
            {
                Vector3 cameraPosition = cameraTransform.position;
                cameraPosition.z = Mathf.Lerp(cameraTransform.position.z,
                    originalCameraPosition.z + viewDifferentOffset,
                    (((Time.deltaTime * 25) / slowMoFactor)));
                cameraTransform.position = cameraPosition;
            }
        }

        // Going back sets timeScale to 1 so slow motion does not carry into the next scene, names
        // the target scene in the LoadLevel preference and loads the Loading scene.
        if (Input.GetKeyUp(KeyCode.Escape) && firstTouch)
        {
            Time.timeScale = 1f;
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            UnityEngine.Application.LoadLevel("Loading");
        }

        if (Input.GetKeyUp(KeyCode.Menu))
        {
            if (firstTouch)
            {
                audio.PlayOneShot(menuSound1);
                StartCoroutine_Auto(ToggleSettings());
            }
        }

        // A detached magazine falls while not held: each frame it drops 0.05 plus
        // ammoAcceleration, which grows by 0.015, giving steps of 0.05, 0.065, 0.08 and so on.
        // Once its local y is below -7 it is off screen and GetNewAmmo brings a new one.
        if (!ammoAttached && ammoOnscreen)
        {
            if (!ammoControlTouched)
            {
                Vector3 ammoPosition = ammoTransform.localPosition;
                ammoPosition.y = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
                ammoTransform.localPosition = ammoPosition;
                ammoAcceleration += 0.015f;
            }

            if (ammoTransform.localPosition.y >= -7)
            {
            }
            else
            {
                ammoOnscreen = false;
                StartCoroutine_Auto(GetNewAmmo());
                ammoAcceleration = 0;
            }
        }

        // The same fall for the new magazine, but only after it has been touched once, so an
        // untouched new magazine waits in place.
        if (newAmmoOnScreen && !ammoAttached)
        {
            if (!ammoControlTouched && newAmmoTouchedOnce)
            {
                Vector3 ammoPosition = ammoTransform.localPosition;
                ammoPosition.y = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
                ammoTransform.localPosition = ammoPosition;
                ammoAcceleration += 0.015f;
            }

            if (ammoTransform.localPosition.y >= -7)
            {
            }
            else
            {
                newAmmoOnScreen = false;
                StartCoroutine_Auto(GetNewAmmo());
                ammoAcceleration = 0;
                newAmmoTouchedOnce = false;
            }
        }

        // Fires once per pull when the drag has taken slideCalc below -0.1375: the slide snaps to
        // -0.1378, the pull sound plays and the tutorial advances. A pull with a round already
        // chambered ejects that live round unless a shot is in progress; otherwise the gun is
        // marked chambered.
        if (userSliding == slidingActive && !(slideCalc >= -0.1375f) && !hammerSoundHasTriggered)
        {
            Vector3 slidePosition = slide.transform.position;
            slidePosition.x = -0.1378f;
            slide.transform.position = slidePosition;
            audio.PlayOneShot(pullBack);
            hammerSoundHasTriggered = true;
            if (tutorialGroup == 1)
            {
                if (ammo > 0)
                {
                    tutorialStep = 2;
                    tutorialText.guiTexture.texture = tutorialStep2;
                    TutorialArrow.guiTexture.enabled = false;
                    Vector3 arrowPosition = TutorialArrow.transform.position;
                    arrowPosition.x = 0.5f;
                    TutorialArrow.transform.position = arrowPosition;
                }
                else
                {
                    tutorialStep = 4;
                    tutorialText.guiTexture.texture = tutorialStep4;
                    TutorialArrow.guiTexture.enabled = false;
                    Vector3 arrowPosition = TutorialArrow.transform.position;
                    arrowPosition.x = 0.5f;
                    TutorialArrow.transform.position = arrowPosition;
                }
            }

            if (chambered)
            {
                if (!isFiring)
                    StartCoroutine_Auto(EjectBullet());
            }
            else
            {
                chambered = true;
            }
        }

        // A press records its position and runs the Check methods for the current screen: gun
        // controls when no menu is open, accessory controls in the accessories panel, and the
        // speed, ammo and thumbstick options in the settings panel. Each Check hit-tests fingerPos
        // itself.
        if (Input.GetMouseButtonDown(0) && firstTouch)
        {
            downX = ((int) Input.mousePosition.x);
            downY = ((int) Input.mousePosition.y);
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
                if (isTutorialOn)
                {
                    CheckTutorial556();
                }
            }
            else
            {
                if (isAccessoriesMenu)
                {
                    CheckSilencer();
                    CheckLowerRail();
                    CheckUpperRail();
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

        // A release ends any auto-fire chain by bumping triggerTapReference and starts the short
        // AutoFireHold window before the slide, trigger, stock and magazine drags are finished.
        if (Input.GetMouseButtonUp(0))
        {
            if (firstTouch)
            {
                triggerTapReference += 1;
                triggerHeldDown = false;
                StartCoroutine_Auto(AutoFireHold());
                upX = ((int) Input.mousePosition.x);
                upY = ((int) Input.mousePosition.y);
                GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
                if (!isSettingsMenu)
                {
                    if (userSliding == slidingActive)
                    {
                        // Release sound volume comes from how far past -0.13 the slide was pulled,
                        // clamped to 0 to 0.08 and scaled to 0 to 1. Example: slideCalc -0.17
                        // gives 0.04, a volume of 0.5, so letGo plays; at -0.1375 the volume is
                        // about 0.09 and this first play is skipped.
                        float volume = -slideCalc - 0.13f;
                        volume = Mathf.Clamp(volume, 0f, 0.08f);
                        volume = volume / 0.08f;
                        userSliding = false;
                        if (volume <= 0.25f)
                        {
                        }
                        else
                        {
                            audio.PlayOneShot(letGo, volume);
                        }

                        topLock = false;
                        topLockOffset = 0;
                        // After a full pull the release feeds a round: with ammo left it chambers
                        // and takes one from the magazine; with an empty magazine the chamber is
                        // left empty.
                        if (hammerSoundHasTriggered)
                        {
                            if (ammo == 0)
                                chambered = false;
                            if (ammo > 0)
                            {
                                chambered = true;
                                ammo -= 1;
                                UpdateClip();
                                if (tutorialGroup == 1)
                                {
                                    tutorialStep = 3;
                                    firstBulletFired = false;
                                    tutorialText.guiTexture.texture = tutorialStep3;
                                    TutorialArrow.guiTexture.enabled = false;
                                    Vector3 arrowPosition = TutorialArrow.transform.position;
                                    arrowPosition.x = 0.5f;
                                    TutorialArrow.transform.position = arrowPosition;
                                    if (viewNormal)
                                    {
                                        TutorialTrigger.transform.position =
                                            new Vector3(0.4343652f, 0.4874199f, -1f);
                                    }
                                    else
                                    {
                                        TutorialTrigger.transform.position =
                                            new Vector3(0.5641071f, 0.4874199f, -1f);
                                    }

                                    if (isTutorialOn && !stockExtended && !silencerAttached &&
                                        !TutorialTrigger.guiTexture.enabled)
                                        StartCoroutine_Auto(FadeIn(TutorialTrigger));
                                }
                            }
                        }

                        hammerSoundHasTriggered = false;
                        audio.PlayOneShot(letGo);
                        Vector3 slidePosition = slide.transform.position;
                        slidePosition.x = slideReturnPosition;
                        slide.transform.position = slidePosition;
                    }

                    triggerOffsetCalc = false;
                    triggerPulledBack = false;
                    slideOffsetCalc = false;
                    stockTouched = false;
                    // Colliders hidden during a magazine drag come back, and an attached magazine
                    // snaps to its resting y.
                    otherColliders.SetActiveRecursively(true);
                    magazineCollider.active = true;
                    if (ammoControlTouched)
                    {
                        if (ammoAttached)
                        {
                            Vector3 ammoPosition = ammoTransform.localPosition;
                            ammoPosition.y = ammoCrateReturnPosition;
                            ammoTransform.localPosition = ammoPosition;
                        }

                        magazineBoxCollider.size = new Vector3(0.1f, 0.2f, 0.025f);
                    }

                    ammoControlTouched = false;
                }
            }
            else
            {
                firstTouch = true;
            }
        }

        // While held, SlideTouch is started again every frame, so its drag state lives in fields
        // such as slideOffsetCalc, stockTouched and ammoControlTouched rather than in locals.
        if (Input.GetMouseButton(0))
        {
            if (firstTouch)
            {
                mouseX = ((int) Input.mousePosition.x);
                mouseY = ((int) Input.mousePosition.y);
                if (!isSettingsMenu && !touchPadInUse)
                    StartCoroutine_Auto(SlideTouch());
            }
        }
    }

    public virtual new void CheckZoom()
    {
        // Starts a zoom only when none is running; SetNavigate(false) is called on the camera
        // control alongside it.
        if (GUIZoomButton.guiTexture.HitTest(fingerPos))
        {
            if (!zooming)
            {
                StartCoroutine_Auto(Zoom());
                cameraControlScript.SetNavigate(false);
            }
        }
    }

    public virtual new void CheckBackToGunSelection()
    {
        if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
        {
            Time.timeScale = 1f;
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            UnityEngine.Application.LoadLevel("Loading");
        }
    }

    public virtual new IEnumerator Zoom()
    {
        // Zooming out steps the field of view from 9 to 17 one degree at a time, then sets 15.25;
        // zooming in steps from 18.2 down to 10.2, then sets 9.175. Each step waits 0.016 s times
        // slowMoFactor, which keeps the real-time length the same in slow motion because
        // WaitForSeconds counts scaled time.
        if (zoomedIn)
        {
            zooming = true;
            zoomedIn = false;
            // The fire-mode collider is active only while zoomed in, so the selector can be
            // switched only in that state.
            fireModeCollider.active = false;
            cameraControlScript.zoomedIn = false;
            if (!silenced && !knifeActive)
                cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
            else
            {
                cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
            }

            GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
            float i2 = 9f;
            while (i2 < 18f)
            {
                mainCamera.fieldOfView = i2;
                yield return new WaitForSeconds(0.016f * slowMoFactor);
                i2 += 1;
            }

            mainCamera.fieldOfView = 15.25f;
            zooming = false;
        }
        else
        {
            fireModeCollider.active = true;
            // Zooming in turns the tutorial off first.
            if (isTutorialOn)
                ToggleTutorialObjects();
            zooming = true;
            zoomedIn = true;
            cameraControlScript.zoomedIn = true;
            cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
            GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
            float i = 18.2f;
            while (i > 10f)
            {
                mainCamera.fieldOfView = i;
                yield return new WaitForSeconds(0.016f * slowMoFactor);
                i -= 1;
            }

            mainCamera.fieldOfView = 9.175f;
            zooming = false;
        }
    }

    public virtual new void CheckSlowMo()
    {
        if (slowMoGUI.guiTexture.HitTest(fingerPos))
        {
            SlowMo();
            cameraControlScript.SetNavigate(false);
        }
    }

    public virtual new void SlowMo()
    {
        // Toggles slow motion: timeScale and slowMoFactor go to 0.25 or back to 1, and the same
        // factor goes to the touch pad and muzzle animation. Audio pitch, camera speed and the
        // shell frame delay change with it.
        if (isSlowMo)
        {
            audio.PlayOneShot(menuSound1);
            isSlowMo = false;
            newMuzzleAnimationScript.isSlowMo = false;
            cameraControlScript.moveTouchPad.slowMoFactor = 1;
            slowMoGUI.guiTexture.texture = fastMo2DTexture;
            audio.pitch = 1f;
            Time.timeScale = 1f;
            slowMoFactor = 1;
            cameraControlScript.speed = 1;
            animationFrameTime = 0.016f;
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
        }
    }

    public virtual new void CheckLimitedAmmo()
    {
        if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos))
        {
            LimitAmmo();
            cameraControlScript.SetNavigate(false);
        }
    }

    public virtual new void LimitAmmo()
    {
        // Turning unlimited ammo on also refills the magazine to 30 at once; turning it off leaves
        // the current count.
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
            ammo = 30;
            UpdateClip();
        }
    }

    public virtual new void CheckThumbstick()
    {
        if (thumbstickControlGUI.guiTexture.HitTest(fingerPos))
        {
            SetThumbstick();
            cameraControlScript.SetNavigate(false);
        }
    }

    public virtual new void SetThumbstick()
    {
        // The thumbstick direction is saved to PlayerPrefs as -1 or 1, which Start reads back on
        // the next load.
        if (regularThumbstick)
        {
            audio.PlayOneShot(menuSound1);
            regularThumbstick = false;
            PlayerPrefs.SetFloat("thumbstickDirection", 0f - 1);
            cameraControlScript.thumbstickDirection = 0f - 1;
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

    public virtual new void CheckAccessories()
    {
        if (GUIControlAccessoriesTab.guiTexture.HitTest(fingerPos))
        {
            ChooseAccessories();
            cameraControlScript.SetNavigate(false);
        }
    }

    public virtual new void ChooseAccessories()
    {
        // Switches the panel to the accessories view by hiding the settings textures and showing
        // the accessory ones; ToggleSettings reverses this.
        isAccessoriesMenu = true;
        audio.PlayOneShot(menuSound2);
        settingsMenuGUI.guiTexture.enabled = false;
        slowMoGUI.guiTexture.enabled = false;
        unlimitedAmmoGUI.guiTexture.enabled = false;
        thumbstickControlGUI.guiTexture.enabled = false;
        accessoriesMenuGUI.guiTexture.enabled = true;
        lowerAccessoriesGUI.guiTexture.enabled = true;
        upperAccessoriesGUI.guiTexture.enabled = true;
        silencerAttachedGUI.guiTexture.enabled = true;
    }

    public virtual new void CheckSilencer()
    {
        if (silencerAttachedGUI.guiTexture.HitTest(fingerPos))
        {
            ToggleSilencer();
            cameraControlScript.SetNavigate(false);
        }
    }

    public virtual new void ToggleSilencer()
    {
        // Detaching hides the silencer on the visible side, switches to unsilenced sounds and
        // moves the flash back to x -6.070646; attaching does the opposite with x -7.660259. Both
        // then set the camera offsets for the current stock and view side.
        if (silencerAttached)
        {
            silencerAttached = false;
            audio.PlayOneShot(menuSound2);
            silencerAttachedGUI.guiTexture.texture = silencerDetachedTexture;
            if (viewNormal)
            {
                silencer1.renderer.enabled = false;
                silencer2.renderer.enabled = false;
            }
            else
            {
                silencerOS1.renderer.enabled = false;
                silencerOS2.renderer.enabled = false;
            }

            SoundChange();
            Vector3 flashPosition = newMuzzleFlash.transform.localPosition;
            flashPosition.x = -6.070646f;
            newMuzzleFlash.transform.localPosition = flashPosition;
            // The tutorial trigger and arrow hints are shown only without silencer and stock, so
            // they fade in here when the silencer comes off and fade out when it goes on.
            if (isTutorialOn && !stockExtended)
            {
                if (!TutorialTrigger.guiTexture.enabled)
                    StartCoroutine_Auto(FadeIn(TutorialTrigger));
                if (!TutorialArrow.guiTexture.enabled)
                    StartCoroutine_Auto(FadeIn(TutorialArrow));
            }

            if (!stockExtended)
            {
                if (viewNormal)
                {
                    viewDifferentOffset = 0;
                    grenadeFollowOffset = 0;
                }
                else
                {
                    viewDifferentOffset = 3.5f;
                    grenadeFollowOffset = 0;
                }
            }
            else if (viewNormal)
            {
                viewDifferentOffset = -0.156f;
                grenadeFollowOffset = -0.02589f;
            }
            else
            {
                viewDifferentOffset = 3.499f;
                grenadeFollowOffset = -0.02152f;
            }
        }
        else
        {
            silencerAttached = true;
            audio.PlayOneShot(menuSound2);
            silencerAttachedGUI.guiTexture.texture = silencerAttachedTexture;
            if (viewNormal)
            {
                silencer1.renderer.enabled = true;
                silencer2.renderer.enabled = true;
            }
            else
            {
                silencerOS1.renderer.enabled = true;
                silencerOS2.renderer.enabled = true;
            }

            SoundChange();
            Vector3 flashPosition = newMuzzleFlash.transform.localPosition;
            flashPosition.x = -7.660259f;
            newMuzzleFlash.transform.localPosition = flashPosition;
            if (isTutorialOn)
            {
                if (TutorialTrigger.guiTexture.enabled)
                    StartCoroutine_Auto(FadeOut(TutorialTrigger));
                if (TutorialArrow.guiTexture.enabled)
                    StartCoroutine_Auto(FadeOut(TutorialArrow));
            }

            if (!stockExtended)
            {
                if (viewNormal)
                {
                    viewDifferentOffset = -0.32f;
                    grenadeFollowOffset = 0.07887f;
                }
                else
                {
                    viewDifferentOffset = 3.70746f;
                    grenadeFollowOffset = 0.07786f;
                }
            }
            else if (viewNormal)
            {
                viewDifferentOffset = -0.491f;
                grenadeFollowOffset = 0.04234f;
            }
            else
            {
                viewDifferentOffset = 3.8718f;
                grenadeFollowOffset = 0.04846f;
            }
        }
    }

    public virtual new void CheckUpperRail()
    {
        if (upperAccessoriesGUI.guiTexture.HitTest(fingerPos))
        {
            // railVar is cleared to 0 and the first matching branch sets it to 1, which stops the
            // second check from flipping upperRail back. Example: upperRail 0 becomes 1 and the
            // second test sees railVar 1 and does nothing.
            railVar = 0;
            if (upperRail == 0)
            {
                if (RuntimeServices.EqualityOperator(railVar, 0))
                {
                    upperRail = 1;
                    railVar = 1;
                }
            }

            if (upperRail == 1)
            {
                if (RuntimeServices.EqualityOperator(railVar, 0))
                {
                    upperRail = 0;
                    railVar = 1;
                }
            }

            ToggleUpperRail();
            cameraControlScript.SetNavigate(false);
        }
    }

    public virtual new void ToggleUpperRail()
    {
        // Shows the scope or iron sight for upperRail on the current side; both scope renderers or
        // both iron-sight renderers are hidden, whichever is removed.
        int upperRailVar = upperRail;
        if (upperRailVar == 0)
        {
            if (viewNormal)
                ironSight.renderer.enabled = true;
            else
                ironSightOS.renderer.enabled = true;
            scopeAttached = false;
            scope.renderer.enabled = false;
            scopeOS.renderer.enabled = false;
            audio.PlayOneShot(menuSound2);
            upperAccessoriesGUI.guiTexture.texture = nothingTexture;
        }
        else if (upperRailVar == 1)
        {
            scopeAttached = true;
            if (viewNormal)
                scope.renderer.enabled = true;
            else
                scopeOS.renderer.enabled = true;
            ironSight.renderer.enabled = false;
            ironSightOS.renderer.enabled = false;
            audio.PlayOneShot(menuSound2);
            upperAccessoriesGUI.guiTexture.texture = scopeTexture;
        }
    }

    public virtual new void CheckLowerRail()
    {
        if (lowerAccessoriesGUI.guiTexture.HitTest(fingerPos))
        {
            ToggleLowerRail();
            cameraControlScript.SetNavigate(false);
        }
    }

    public virtual new void ToggleLowerRail()
    {
        // Toggles between grip and grenade launcher on the lower rail; only the menu image marks
        // the grenade state, and both grip renderers are hidden.
        if (!gripAttached)
        {
            gripAttached = true;
            if (viewNormal)
                grip.renderer.enabled = true;
            else
                gripOS.renderer.enabled = true;
            audio.PlayOneShot(menuSound2);
            lowerAccessoriesGUI.guiTexture.texture = gripTexture;
        }
        else
        {
            gripAttached = false;
            grip.renderer.enabled = false;
            gripOS.renderer.enabled = false;
            audio.PlayOneShot(menuSound2);
            lowerAccessoriesGUI.guiTexture.texture = grenadeTexture;
        }
    }

    public virtual new void CheckOtherSide()
    {
        if (otherSideGUI.guiTexture.HitTest(fingerPos))
        {
            // movingToOtherSide blocks a second swap, and SlideTouch ignores the slide while it is
            // set.
            if (!movingToOtherSide)
                StartCoroutine_Auto(ToggleOtherSide());
        }
    }

    public virtual new IEnumerator ToggleOtherSide()
    {
        // Swapping sides first moves the camera to a midpoint (z offset 1.72, height 0.175), waits
        // 0.25 s real time, then swaps the visible meshes, turns the camera 180 degrees on y and
        // sets the offsets for the new side. movingToOtherSide is cleared 0.2 s later.
        movingToOtherSide = true;
        if (viewNormal)
        {
            viewNormal = false;
            viewDifferentOffset = 1.72f;
            viewHeightJumpOffset = 0.175f;
            yield return new WaitForSeconds(0.25f * slowMoFactor);
            gunBack.renderer.enabled = true;
            gunBody.renderer.enabled = false;
            if (gripAttached)
            {
                grip.renderer.enabled = false;
                gripOS.renderer.enabled = true;
            }
            else
            {
                grip.renderer.enabled = false;
                gripOS.renderer.enabled = false;
            }

            if (silencerAttached)
            {
                silencer1.renderer.enabled = false;
                silencer2.renderer.enabled = false;
                silencerOS1.renderer.enabled = true;
                silencerOS2.renderer.enabled = true;
            }

            if (scopeAttached)
            {
                scope.renderer.enabled = false;
                scopeOS.renderer.enabled = true;
            }
            else
            {
                ironSightOS.renderer.enabled = true;
                ironSight.renderer.enabled = false;
            }

            // A negative x scale mirrors the ammo indicator for the other side.
            clipIndicator.transform.localScale = new Vector3(-0.0875f, 0.2604167f, 1f);
            if (isTutorialOn)
            {
                if (tutorialGroup == 1)
                {
                    Vector3 arrowPosition = TutorialArrow.transform.position;
                    arrowPosition.x = 0.352f;
                    TutorialArrow.transform.position = arrowPosition;
                    Vector3 arrowScale = TutorialArrow.transform.localScale;
                    arrowScale.x = -0.05875f;
                    TutorialArrow.transform.localScale = arrowScale;
                    arrowDestination = 0.148f;
                    if (viewNormal)
                    {
                        TutorialTrigger.transform.position = new Vector3(0.4343652f, 0.4874199f, -1f);
                    }
                    else
                    {
                        TutorialTrigger.transform.position = new Vector3(0.5641071f, 0.4874199f, -1f);
                    }
                }
                else
                {
                    if (tutorialStep == 1)
                    {
                        Vector3 arrowPosition = TutorialArrow.transform.position;
                        arrowPosition.x = 0.352f;
                        TutorialArrow.transform.position = arrowPosition;
                        Vector3 arrowScale = TutorialArrow.transform.localScale;
                        arrowScale.x = -0.05875f;
                        TutorialArrow.transform.localScale = arrowScale;
                        arrowDestination = 0.148f;
                    }

                    if (tutorialStep == 3)
                    {
                        Vector3 arrowPosition = TutorialArrow.transform.position;
                        arrowPosition.x = 0.352f;
                        TutorialArrow.transform.position = arrowPosition;
                        Vector3 arrowScale = TutorialArrow.transform.localScale;
                        arrowScale.x = -0.05875f;
                        TutorialArrow.transform.localScale = arrowScale;
                        arrowDestination = 0.148f;
                    }

                    if (tutorialStep == 4)
                    {
                        if (viewNormal)
                        {
                            TutorialTrigger.transform.position = new Vector3(0.4343652f, 0.4874199f, -1f);
                        }
                        else
                        {
                            TutorialTrigger.transform.position = new Vector3(0.5641071f, 0.4874199f, -1f);
                        }
                    }
                }
            }

            Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
            cameraAngles.y = 180;
            mainCamera.transform.localEulerAngles = cameraAngles;
            viewHeightJumpOffset = 0;
            // The four silencer and stock combinations give the other-side camera offsets; without
            // the silencer and stock, grenadeFollowOffset keeps its earlier value.
            if (!silencerAttached && !stockExtended)
                viewDifferentOffset = 3.5f;
            if (silencerAttached && !stockExtended)
            {
                viewDifferentOffset = 3.70746f;
                grenadeFollowOffset = 0.07786f;
            }

            if (!silencerAttached && stockExtended)
            {
                viewDifferentOffset = 3.499f;
                grenadeFollowOffset = -0.02152f;
            }

            if (silencerAttached && stockExtended)
            {
                viewDifferentOffset = 3.8718f;
                grenadeFollowOffset = 0.04846f;
            }

            yield return new WaitForSeconds(0.2f);
            movingToOtherSide = false;
        }
        else
        {
            // Return to the normal side, mirroring the branch above with the normal-side meshes, a
            // 0 degree camera yaw and normal-side offsets.
            viewNormal = true;
            viewDifferentOffset = 1.72f;
            viewHeightJumpOffset = 0.175f;
            yield return new WaitForSeconds(0.25f * slowMoFactor);
            gunBack.renderer.enabled = false;
            gunBody.renderer.enabled = true;
            slide.renderer.enabled = true;
            if (gripAttached)
            {
                grip.renderer.enabled = true;
                gripOS.renderer.enabled = false;
            }
            else
            {
                grip.renderer.enabled = false;
                gripOS.renderer.enabled = false;
            }

            if (silencerAttached)
            {
                silencer1.renderer.enabled = true;
                silencer2.renderer.enabled = true;
                silencerOS1.renderer.enabled = false;
                silencerOS2.renderer.enabled = false;
            }

            if (scopeAttached)
            {
                scope.renderer.enabled = true;
                scopeOS.renderer.enabled = false;
            }
            else
            {
                ironSightOS.renderer.enabled = false;
                ironSight.renderer.enabled = true;
            }

            clipIndicator.transform.localScale = new Vector3(0.0875f, 0.2604167f, 1f);
            if (isTutorialOn)
            {
                if (tutorialGroup == 1)
                {
                    Vector3 arrowPosition = TutorialArrow.transform.position;
                    arrowPosition.x = 0.352f;
                    TutorialArrow.transform.position = arrowPosition;
                    Vector3 arrowScale = TutorialArrow.transform.localScale;
                    arrowScale.x = 0.05875f;
                    TutorialArrow.transform.localScale = arrowScale;
                    arrowDestination = 0.148f;
                    if (viewNormal)
                    {
                        TutorialTrigger.transform.position = new Vector3(0.4343652f, 0.4874199f, -1f);
                    }
                    else
                    {
                        TutorialTrigger.transform.position = new Vector3(0.5641071f, 0.4874199f, -1f);
                    }
                }
                else
                {
                    if (tutorialStep == 1)
                    {
                        Vector3 arrowPosition = TutorialArrow.transform.position;
                        arrowPosition.x = 0.352f;
                        TutorialArrow.transform.position = arrowPosition;
                        Vector3 arrowScale = TutorialArrow.transform.localScale;
                        arrowScale.x = 0.05875f;
                        TutorialArrow.transform.localScale = arrowScale;
                        arrowDestination = 0.148f;
                    }

                    if (tutorialStep == 3)
                    {
                        Vector3 arrowPosition = TutorialArrow.transform.position;
                        arrowPosition.x = 0.352f;
                        TutorialArrow.transform.position = arrowPosition;
                        Vector3 arrowScale = TutorialArrow.transform.localScale;
                        arrowScale.x = 0.05875f;
                        TutorialArrow.transform.localScale = arrowScale;
                        arrowDestination = 0.148f;
                    }

                    if (tutorialStep == 4)
                    {
                        if (viewNormal)
                        {
                            TutorialTrigger.transform.position = new Vector3(0.4343652f, 0.4874199f, -1f);
                        }
                        else
                        {
                            TutorialTrigger.transform.position = new Vector3(0.5641071f, 0.4874199f, -1f);
                        }
                    }
                }
            }

            Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
            cameraAngles.y = 0;
            mainCamera.transform.localEulerAngles = cameraAngles;
            // Normal-side offsets for the four silencer and stock combinations, matching those in
            // ToggleSilencer and SlideTouch.
            if (!silencerAttached && !stockExtended)
                viewDifferentOffset = 0;
            if (silencerAttached && !stockExtended)
            {
                viewDifferentOffset = -0.32f;
                grenadeFollowOffset = 0.07887f;
            }

            if (!silencerAttached && stockExtended)
            {
                viewDifferentOffset = -0.156f;
                grenadeFollowOffset = -0.02589f;
            }

            if (silencerAttached && stockExtended)
            {
                viewDifferentOffset = -0.491f;
                grenadeFollowOffset = 0.04234f;
            }

            viewHeightJumpOffset = 0;
            yield return new WaitForSeconds(0.2f);
            movingToOtherSide = false;
        }
    }

    public virtual new void CheckTutorial()
    {
        if (GUITutorialButton.guiTexture.HitTest(fingerPos))
        {
            ToggleTutorialObjects();
        }
    }

    public virtual new void ToggleTutorialObjects()
    {
        // Turning the tutorial on leaves slow motion, zooms out, forces group 1, may start the
        // arrow animation and calls Tutorial556 to pick the step from the gun's state. Turning it
        // off hides the text and arrow, resets the arrow's x and fades out any visible hint.
        if (!isTutorialOn)
        {
            canChangeTutorial = true;
            if (isSlowMo)
                SlowMo();
            isTutorialOn = true;
            tutorialText.guiTexture.enabled = true;
            tutorialGroup = 1;
            GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
            if (zoomedIn)
                StartCoroutine_Auto(Zoom());
            if (tutorialGroup == 1)
            {
                if (tutorialStep == 1)
                {
                    if (!arrowAnimating)
                    {
                        if (!stockExtended)
                        {
                            if (!silencerAttached)
                            {
                                StartCoroutine_Auto(AnimateArrow());
                            }
                        }
                    }
                }
            }
            else if (tutorialStep == 1)
            {
                if (!arrowAnimating)
                {
                    if (!stockExtended)
                    {
                        if (!silencerAttached)
                        {
                            StartCoroutine_Auto(AnimateArrow());
                        }
                    }
                }
            }
            else if (tutorialStep == 3)
            {
                if (!arrow2Animating)
                {
                    if (!stockExtended)
                    {
                        if (!silencerAttached)
                        {
                            StartCoroutine_Auto(AnimateArrow());
                        }
                    }
                }
            }

            if (tutorialGroup == 1)
                Tutorial556();
        }
        else
        {
            isTutorialOn = false;
            tutorialText.guiTexture.enabled = false;
            tutorialTextSelection.guiTexture.enabled = false;
            TutorialArrow.guiTexture.enabled = false;
            if (viewNormal)
            {
                Vector3 arrowPosition = TutorialArrow.transform.position;
                arrowPosition.x = 0.352f;
                TutorialArrow.transform.position = arrowPosition;
            }
            else
            {
                Vector3 arrowPosition = TutorialArrow.transform.position;
                arrowPosition.x = 0.47f;
                TutorialArrow.transform.position = arrowPosition;
            }

            GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
            if (TutorialTrigger.guiTexture.enabled)
                StartCoroutine_Auto(FadeOut(TutorialTrigger));
            if (tutorialGrenade.guiTexture.enabled)
                StartCoroutine_Auto(FadeOut(tutorialGrenade));
        }
    }

    /// <summary>
    /// Eases the arrow's x toward arrowDestination every 0.016 s by a fraction of deltaTime * 4 /
    /// slowMoFactor, for as long as the step stays the same and the tutorial is on. arrowAnimating
    /// and arrow2Animating mark the running loop so callers do not start a second one.
    /// </summary>
    public virtual new IEnumerator AnimateArrow()
    {
        TutorialArrow.guiTexture.enabled = true;
        Transform arrowTransform = TutorialArrow.transform;
        if (tutorialStep == 1)
        {
            arrowAnimating = true;
            while (tutorialStep == 1 && isTutorialOn)
            {
                Vector3 arrowPosition = arrowTransform.position;
                arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination,
                    ((((Time.deltaTime * 4) / slowMoFactor))));
                arrowTransform.position = arrowPosition;
                yield return new WaitForSeconds(0.016f);
            }

            arrowAnimating = false;
        }

        if (tutorialStep == 3)
        {
            arrow2Animating = true;
            while (tutorialStep == 3 && isTutorialOn)
            {
                Vector3 arrowPosition = arrowTransform.position;
                arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination,
                    ((((Time.deltaTime * 4) / slowMoFactor))));
                arrowTransform.position = arrowPosition;
                yield return new WaitForSeconds(0.016f);
            }

            arrow2Animating = false;
        }
    }

    public virtual new void CheckTutorial556()
    {
        // Pixel hit box for the 5.56 tutorial choice: downX between 155 and 213 and downY between
        // 283 and 301, both bounds exclusive; for example a press at (180, 290) hits it.
        if (downX > 155 && (downY > 283 && (downX < 213 && (downY < 301 && canChangeTutorial))))
        {
            Tutorial556();
        }
    }

    public virtual new void Tutorial556()
    {
        // Chooses the tutorial step from the gun's state: an empty magazine and empty chamber give
        // step 4, a chambered round gives step 3 with the trigger hint, and ammo with an empty
        // chamber gives step 1 with the arrow placed for the current side.
        tutorialGroup = 1;
        TutorialTrigger.guiTexture.enabled = false;
        tutorialGrenade.guiTexture.enabled = false;
        tutorialTextSelection.guiTexture.texture = tutorialSelection556;
        audio.PlayOneShot(menuSound2);
        if (zoomedIn)
            StartCoroutine_Auto(Zoom());
        if (ammo == 0)
        {
            if (!chambered)
            {
                tutorialStep = 4;
                tutorialText.guiTexture.texture = tutorialStep4;
                TutorialArrow.guiTexture.enabled = false;
            }
            else
            {
                tutorialStep = 3;
                tutorialText.guiTexture.texture = tutorialStep3;
                TutorialArrow.guiTexture.enabled = false;
                firstBulletFired = false;
                if (viewNormal)
                {
                    TutorialTrigger.transform.position = new Vector3(0.4343652f, 0.4874199f, -1f);
                }
                else
                {
                    TutorialTrigger.transform.position = new Vector3(0.5641071f, 0.4874199f, -1f);
                }

                if (isTutorialOn && !stockExtended && !silencerAttached && !TutorialTrigger.guiTexture.enabled)
                {
                    StartCoroutine_Auto(FadeIn(TutorialTrigger));
                }
            }
        }
        else
        {
            if (!chambered)
            {
                tutorialStep = 1;
                tutorialText.guiTexture.texture = tutorialStep1;
                Vector3 arrowPosition = TutorialArrow.transform.position;
                arrowPosition.y = 0.7006233f;
                TutorialArrow.transform.position = arrowPosition;
                if (viewNormal)
                {
                    arrowPosition = TutorialArrow.transform.position;
                    arrowPosition.x = 0.352f;
                    TutorialArrow.transform.position = arrowPosition;
                    Vector3 arrowScale = TutorialArrow.transform.localScale;
                    arrowScale.x = 0.05875f;
                    TutorialArrow.transform.localScale = arrowScale;
                    arrowDestination = 0.148f;
                }
                else
                {
                    arrowPosition = TutorialArrow.transform.position;
                    arrowPosition.x = 0.47f;
                    TutorialArrow.transform.position = arrowPosition;
                    Vector3 arrowScale = TutorialArrow.transform.localScale;
                    arrowScale.x = -0.05875f;
                    TutorialArrow.transform.localScale = arrowScale;
                    arrowDestination = 0.71f;
                }

                if (!arrowAnimating)
                {
                    if (!stockExtended)
                    {
                        if (!silencerAttached)
                        {
                            StartCoroutine_Auto(AnimateArrow());
                        }
                    }
                }
            }
            else
            {
                tutorialStep = 3;
                tutorialText.guiTexture.texture = tutorialStep3;
                TutorialArrow.guiTexture.enabled = false;
                firstBulletFired = false;
                if (viewNormal)
                {
                    TutorialTrigger.transform.position = new Vector3(0.4343652f, 0.4874199f, -1f);
                }
                else
                {
                    TutorialTrigger.transform.position = new Vector3(0.5641071f, 0.4874199f, -1f);
                }

                if (isTutorialOn && !stockExtended && !silencerAttached && !TutorialTrigger.guiTexture.enabled)
                {
                    StartCoroutine_Auto(FadeIn(TutorialTrigger));
                }
            }
        }
    }

    public virtual new void CheckFireMode()
    {
        // Pixel region test for the selector: x above 400 and y above 270.
        if (downX > 400 && downY > 270)
        {
            ToggleFireMode();
        }
    }

    public virtual new void ToggleFireMode()
    {
        // Cycles the mode 0, 1, 2, 3 and back to 0, and each step swaps two selector renderers, so
        // the visible selector goes auto, semi, safe, semi, auto.
        audio.PlayOneShot(menuSound1);
        int fireModeVar = fireMode;
        if (fireModeVar == 0)
        {
            fireMode = 1;
            fireModeSemi.renderer.enabled = true;
            fireModeAuto.renderer.enabled = false;
        }
        else if (fireModeVar == 1)
        {
            fireMode = 2;
            fireModeSafe.renderer.enabled = true;
            fireModeSemi.renderer.enabled = false;
        }
        else if (fireModeVar == 2)
        {
            fireMode = 3;
            fireModeSemi.renderer.enabled = true;
            fireModeSafe.renderer.enabled = false;
        }
        else if (fireModeVar == 3)
        {
            fireMode = 0;
            fireModeAuto.renderer.enabled = true;
            fireModeSemi.renderer.enabled = false;
        }
    }

    public virtual new void CheckSettings()
    {
        // In the main view the settings button opens the panel unless it is already open or
        // another action is busy; in the accessories view the settings tab sets backToSettings and
        // goes back to the settings panel.
        if (!isAccessoriesMenu)
        {
            if (GUISettingsButton.guiTexture.HitTest(fingerPos))
            {
                if (!isSettingsMenu)
                {
                    if (!isBusy)
                        StartCoroutine_Auto(ToggleSettings());
                }
            }
        }
        else
        {
            if (GUIControlSettingsTab.guiTexture.HitTest(fingerPos))
            {
                backToSettings = true;
                StartCoroutine_Auto(ToggleSettings());
            }
        }
    }

    public virtual new IEnumerator ToggleSettings()
    {
        // isBusy is held for one frame while the menu changes, which blocks CheckSettings and
        // firing. The three open branches close the accessories view, go from accessories back to
        // settings, or close settings; opening also turns the tutorial off.
        isBusy = true;
        if (isSettingsMenu)
        {
            if (isAccessoriesMenu && !backToSettings)
            {
                audio.PlayOneShot(menuSound1);
                isSettingsMenu = false;
                isAccessoriesMenu = false;
                accessoriesMenuGUI.guiTexture.enabled = false;
                silencerAttachedGUI.guiTexture.enabled = false;
                upperAccessoriesGUI.guiTexture.enabled = false;
                lowerAccessoriesGUI.guiTexture.enabled = false;
                isSettingsMenu = false;
                GUISettingsButton.guiTexture.texture = settingsButtonInactiveGUI;
                settingsMenuGUI.guiTexture.enabled = false;
                slowMoGUI.guiTexture.enabled = false;
                unlimitedAmmoGUI.guiTexture.enabled = false;
                thumbstickControlGUI.guiTexture.enabled = false;
                otherSideGUI.guiTexture.enabled = true;
                topMenuGUI.guiTexture.enabled = false;
            }
            else if (isAccessoriesMenu && backToSettings)
            {
                audio.PlayOneShot(menuSound2);
                isSettingsMenu = true;
                isAccessoriesMenu = false;
                silencerAttachedGUI.guiTexture.enabled = false;
                upperAccessoriesGUI.guiTexture.enabled = false;
                lowerAccessoriesGUI.guiTexture.enabled = false;
                GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
                settingsMenuGUI.guiTexture.enabled = true;
                accessoriesMenuGUI.guiTexture.enabled = false;
                slowMoGUI.guiTexture.enabled = true;
                unlimitedAmmoGUI.guiTexture.enabled = true;
                thumbstickControlGUI.guiTexture.enabled = true;
                otherSideGUI.guiTexture.enabled = false;
                topMenuGUI.guiTexture.enabled = true;
                backToSettings = false;
                if (isTutorialOn)
                    ToggleTutorialObjects();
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
        else
        {
            audio.PlayOneShot(menuSound2);
            isSettingsMenu = true;
            isAccessoriesMenu = false;
            silencerAttachedGUI.guiTexture.enabled = false;
            upperAccessoriesGUI.guiTexture.enabled = false;
            lowerAccessoriesGUI.guiTexture.enabled = false;
            GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
            settingsMenuGUI.guiTexture.enabled = true;
            accessoriesMenuGUI.guiTexture.enabled = false;
            slowMoGUI.guiTexture.enabled = true;
            unlimitedAmmoGUI.guiTexture.enabled = true;
            thumbstickControlGUI.guiTexture.enabled = true;
            otherSideGUI.guiTexture.enabled = false;
            topMenuGUI.guiTexture.enabled = true;
            if (isTutorialOn)
                ToggleTutorialObjects();
        }

        yield return null;
        isBusy = false;
    }
    
    public virtual new void CheckCloseSettings()
    {
        // Closes the panel on a tap outside the settings panel that is not on the gun selection
        // control, or on any tap on the close control.
        if ((!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu &&
             !GUIControlSelectGun.guiTexture.HitTest(fingerPos)) ||
            GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
        {
            StartCoroutine_Auto(ToggleSettings());
        }
    }

    public virtual new void CheckFireButton()
    {
        if (GUIFireButton.guiTexture.HitTest(fingerPos))
        {
            // A press outside the AutoFireHold window stores the current tap count so
            // ConstantFireTimer can tell whether this same press is still held.
            if (!autoFireHold)
                currentTapReference = triggerTapReference;
            triggerHeldDown = true;
            if (!isBusy)
            {
                if (!isFiring)
                    FireFromButton();
            }

            GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
        }
    }

    public virtual new IEnumerator AutoFireHold()
    {
        // Keeps autoFireHold set for a short window after release: 0.11 s of game time normally,
        // or 0.041 s in slow motion with timeScale raised to 0.4 for that wait and then put back
        // to 0.25.
        autoFireHold = true;
        if (isSlowMo)
        {
            Time.timeScale = 0.4f;
            yield return new WaitForSeconds(0.041f);
            Time.timeScale = 0.25f;
        }
        else
        {
            yield return new WaitForSeconds(0.11f);
        }

        autoFireHold = false;
    }

    public virtual new IEnumerator FlashHelp()
    {
        // Shows the safety image for 0.75 s real time, then restores the tutorial selection image
        // for the current group.
        tutorialTextSelection.guiTexture.texture = safetyOn;
        yield return new WaitForSeconds(0.75f * slowMoFactor);
        if (tutorialGroup == 1)
        {
            tutorialTextSelection.guiTexture.texture = tutorialSelection556;
        }
        else
        {
            tutorialTextSelection.guiTexture.texture = tutorialSelectionGrenade;
        }
    }

    public virtual new void FireFromButton()
    {
        // A shot needs the gun free and a round chambered. In safe mode it shows the safety hint
        // and returns; in auto mode it starts the repeat timer. After the shot one round moves
        // from the magazine, and when the magazine was already empty the chamber is cleared, so a
        // full load of 30 plus the chambered round gives 31 shots.
        if (!isBusy)
        {
            if (chambered)
            {
                if (fireMode != 2)
                    FireGun();
                else
                {
                    StartCoroutine_Auto(FlashHelp());
                    return;
                }

                if (fireMode == 0)
                    StartCoroutine_Auto(ConstantFireTimer());
                if (ammo == 0)
                    chambered = false;
                if (ammo > 0)
                {
                    ammo -= 1;
                    UpdateClip();
                }

                if (unlimitedAmmo)
                {
                    if (needsBump)
                        chambered = false;
                }

                if (fireMode == 0)
                    StartCoroutine_Auto(triggerHold());
            }
            else
            {
                audio.PlayOneShot(emptyClick);
            }
        }
    }

    public virtual new IEnumerator ConstantFireTimer()
    {
        // After 0.085 s, fires again only if no release has happened since the press, because a
        // release increases triggerTapReference.
        yield return new WaitForSeconds(0.085f);
        if (triggerTapReference == currentTapReference)
            CheckAutoFire();
    }

    public virtual new void CheckAutoFire()
    {
        // Each auto shot restarts the timer, so the chain continues about every 0.085 s until
        // release or until the chamber is empty, which plays the empty click once and stops the
        // chain.
        if (triggerHeldDown)
        {
            if (chambered)
            {
                FireGun();
                StartCoroutine_Auto(ConstantFireTimer());
                if (ammo == 0)
                    chambered = false;
                if (ammo > 0)
                {
                    ammo -= 1;
                    UpdateClip();
                }

                if (unlimitedAmmo)
                {
                    if (needsBump)
                        chambered = false;
                }
            }
            else
            {
                audio.PlayOneShot(emptyClick);
            }
        }
    }

    public virtual new void SoundChange()
    {
        // Fills the first four entries of soundMaker with silenced or normal shot sources; Flash
        // plays whichever set is there.
        if (silencerAttached)
        {
            soundMaker[0] = silencedSound1;
            soundMaker[1] = silencedSound2;
            soundMaker[2] = silencedSound3;
            soundMaker[3] = silencedSound4;
        }
        else
        {
            soundMaker[0] = fireSound1;
            soundMaker[1] = fireSound2;
            soundMaker[2] = fireSound3;
            soundMaker[3] = fireSound4;
        }
    }

    public virtual new void CheckReloadButton()
    {
        // With needsBump set, the reload control runs Bump instead of Reload.
        if (GUIControlReload.guiTexture.HitTest(fingerPos))
        {
            if (!needsBump)
            {
                cameraControlScript.SetNavigate(false);
                StartCoroutine_Auto(Reload());
            }
            else
            {
                needsBump = false;
                StartCoroutine_Auto(Bump());
            }
        }
    }

    public virtual new IEnumerator Reload()
    {
        // Runs only if no other action is busy and no shot is in progress. Ammo drops to 0 during
        // the animation. When no new magazine is waiting, the clip-out and clip-in animations play
        // over 1.4 s; otherwise the insert animation plays at once. Then the magazine state resets
        // and it refills to 30.
        gettingAmmo = true;
        if (!isBusy)
        {
            if (!isFiring)
            {
                isBusy = true;
                ammo = 0;
                if (!newAmmoOnScreen)
                {
                    gunBody.animation.Rewind("ClipOut");
                    gunBody.animation.Play("ClipOut");
                    audio.PlayOneShot(reload1);
                    yield return new WaitForSeconds(0.8f);
                    gunBody.animation.Rewind("ClipIn");
                    gunBody.animation.Play("ClipIn");
                    yield return new WaitForSeconds(0.6f);
                    audio.PlayOneShot(reload2);
                }
                else
                {
                    gunBody.animation.Rewind("InsertClip");
                    gunBody.animation.Play("InsertClip");
                    audio.PlayOneShot(reload2);
                }

                newAmmoOnScreen = false;
                ammoOnscreen = true;
                ammoNeedsGuiding = false;
                newAmmoTouchedOnce = false;
                ammoAttached = true;
                ClipFull.active = true;
                isBusy = false;
                ammo = 30;
                UpdateClip();
                // After reloading, the tutorial goes to step 1 if the chamber is empty (pull the
                // slide) or to step 3 if a round is already chambered (pull the trigger).
                if (tutorialGroup == 1)
                {
                    if (!chambered)
                    {
                        tutorialStep = 1;
                        tutorialText.guiTexture.texture = tutorialStep1;
                        Vector3 arrowPosition = TutorialArrow.transform.position;
                        arrowPosition.y = 0.7006233f;
                        TutorialArrow.transform.position = arrowPosition;
                        if (viewNormal)
                        {
                            arrowPosition = TutorialArrow.transform.position;
                            arrowPosition.x = 0.352f;
                            TutorialArrow.transform.position = arrowPosition;
                            Vector3 arrowScale = TutorialArrow.transform.localScale;
                            arrowScale.x = 0.05875f;
                            TutorialArrow.transform.localScale = arrowScale;
                            arrowDestination = 0.148f;
                        }
                        else
                        {
                            arrowPosition = TutorialArrow.transform.position;
                            arrowPosition.x = 0.473f;
                            TutorialArrow.transform.position = arrowPosition;
                            Vector3 arrowScale = TutorialArrow.transform.localScale;
                            arrowScale.x = -0.05875f;
                            TutorialArrow.transform.localScale = arrowScale;
                            arrowDestination = 0.71f;
                        }

                        if (isTutorialOn && !stockExtended && !silencerAttached && !arrowAnimating)
                        {
                            StartCoroutine_Auto(AnimateArrow());
                        }
                    }
                    else
                    {
                        tutorialStep = 3;
                        tutorialText.guiTexture.texture = tutorialStep3;
                        firstBulletFired = false;
                        if (viewNormal)
                        {
                            TutorialTrigger.transform.position = new Vector3(0.4343652f, 0.4874199f, -1f);
                        }
                        else
                        {
                            TutorialTrigger.transform.position = new Vector3(0.5641071f, 0.4874199f, -1f);
                        }

                        if (isTutorialOn && !stockExtended && !silencerAttached &&
                            !TutorialTrigger.guiTexture.enabled)
                        {
                            StartCoroutine_Auto(FadeIn(TutorialTrigger));
                        }
                    }
                }
            }
        }

        gettingAmmo = false;
    }

    public virtual new IEnumerator GetNewAmmo()
    {
        // Plays the reload sound, waits 1 s, plays the clip-appear animation and after another 0.5
        // s marks the new magazine as on screen and waiting to be guided in.
        gettingAmmo = true;
        audio.PlayOneShot(reload3);
        clipIndicator.guiTexture.enabled = true;
        yield return new WaitForSeconds(1f);
        gunBody.animation.Rewind("ClipAppear");
        gunBody.animation.Play("ClipAppear");
        yield return new WaitForSeconds(0.5f);
        newAmmoOnScreen = true;
        ammoNeedsGuiding = true;
        gettingAmmo = false;
    }

    public virtual new IEnumerator Bump()
    {
        // Refills to 30 and plays the bump animation, or the top-lock version when topLock is set.
        ammo = 30;
        UpdateClip();
        audio.PlayOneShot(reload3);
        if (!topLock)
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

    public virtual new void CheckColliders()
    {
        // Raycasts from the press through the main camera, up to 5 units. The selector collider
        // changes fire mode only on the other side. The trigger collider fires much like
        // FireFromButton, but safe mode returns without the hint, and semi mode also holds
        // isFiring for 0.08 s.
        if (!isFiring)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = default(RaycastHit);
            if (Physics.Raycast(ray, out hit, 5))
            {
                if (hit.collider.name == "SelectorSwitchControl")
                {
                    if (!viewNormal)
                        ToggleFireMode();
                }

                if (hit.collider.name == "TriggerControl")
                {
                    triggerHeldDown = true;
                    cameraControlScript.SetNavigate(false);
                    if (!autoFireHold)
                        currentTapReference = triggerTapReference;
                    if (!isBusy)
                    {
                        if (chambered)
                        {
                            if (fireMode != 2)
                                FireGun();
                            else
                                return;

                            if (fireMode == 0)
                                StartCoroutine_Auto(ConstantFireTimer());
                            if (ammo == 0)
                                chambered = false;
                            if (ammo > 0)
                            {
                                ammo -= 1;
                                UpdateClip();
                            }

                            if (unlimitedAmmo)
                            {
                                if (needsBump)
                                    chambered = false;
                            }

                            if (fireMode == 0)
                                StartCoroutine_Auto(triggerHold());
                            else
                                StartCoroutine_Auto(SlowTriggerHold());
                        }
                        else
                        {
                            audio.PlayOneShot(emptyClick);
                        }
                    }
                }
            }
        }
    }

    public virtual new void FireGun()
    {
        // Firing with an empty magazine moves the tutorial to step 4 (reload).
        if (ammo == 0)
        {
            if (tutorialGroup == 1)
            {
                tutorialStep = 4;
                tutorialText.guiTexture.texture = tutorialStep4;
            }
        }

        if (!firstBulletFired)
        {
            firstBulletFired = true;
            if (TutorialTrigger.guiTexture.enabled)
            {
                if (tutorialGroup == 1)
                    StartCoroutine_Auto(FadeOut(TutorialTrigger));
            }
        }

        // Each shot moves the ejection port to x -2.5, plays the grip or plain fire animation from
        // its start, then starts shell ejection and the flash.
        Vector3 portPosition = ejectionPort.transform.position;
        portPosition.x = -2.5f;
        ejectionPort.transform.position = portPosition;
        if (gripAttached)
        {
            gunBody.animation.Rewind("GripFire");
            gunBody.animation.Play("GripFire");
        }
        else
        {
            gunBody.animation.Rewind("Fire");
            gunBody.animation.Play("Fire");
        }

        StartCoroutine_Auto(EjectShell());
        Flash();
    }

    public virtual new IEnumerator EjectShell()
    {
        // After 0.065 s the next shell in the ring of 14 is reset to its first frame, shown and
        // played; the index advances by modulo then +1, so 14 wraps to 1 and 5 goes to 6. In slow
        // motion the spin randomly skips every other column. The casing sound plays 0.5 to 1.0 s
        // later on the next shell audio source.
        yield return new WaitForSeconds(0.065f);
        GameObject ejectedShell = null;
        int ejectShellReferenceVar = ejectShellReference;
        if (ejectShellReferenceVar == 1)
        {
            ejectedShell = shell1;
        }
        else if (ejectShellReferenceVar == 2)
        {
            ejectedShell = shell2;
        }
        else if (ejectShellReferenceVar == 3)
        {
            ejectedShell = shell3;
        }
        else if (ejectShellReferenceVar == 4)
        {
            ejectedShell = shell4;
        }
        else if (ejectShellReferenceVar == 5)
        {
            ejectedShell = shell5;
        }
        else if (ejectShellReferenceVar == 6)
        {
            ejectedShell = shell6;
        }
        else if (ejectShellReferenceVar == 7)
        {
            ejectedShell = shell7;
        }
        else if (ejectShellReferenceVar == 8)
        {
            ejectedShell = shell8;
        }
        else if (ejectShellReferenceVar == 9)
        {
            ejectedShell = shell9;
        }
        else if (ejectShellReferenceVar == 10)
        {
            ejectedShell = shell10;
        }
        else if (ejectShellReferenceVar == 11)
        {
            ejectedShell = shell11;
        }
        else if (ejectShellReferenceVar == 12)
        {
            ejectedShell = shell12;
        }
        else if (ejectShellReferenceVar == 13)
        {
            ejectedShell = shell13;
        }
        else if (ejectShellReferenceVar == 14)
        {
            ejectedShell = shell14;
        }

        ejectedShell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f, 0f));
        ejectedShell.active = true;
        ejectedShell.animation.Rewind("Eject");
        ejectedShell.animation.Play("Eject");
        ejectShellReference %= 14;
        ejectShellReference += 1;
        // Random.Range with integer bounds excludes the upper one, so this gives 0 or 1 and the
        // wait below gives 0, 0.1, … 0.5.
        int randomShellSpeed = 0;
        if (isSlowMo)
            randomShellSpeed = UnityEngine.Random.Range(0, 2);
        StartCoroutine_Auto(ShellSpin(ejectedShell, randomShellSpeed));
        float waitTime = UnityEngine.Random.Range(0, 6);
        waitTime /= 10;
        yield return new WaitForSeconds(0.5f + waitTime);
        shellSoundMaker[shellSoundEmitter].Stop();
        shellSoundMaker[shellSoundEmitter].Play();
        shellSoundEmitter += 1;
        if (shellSoundEmitter == shellSoundMaker.Length)
            shellSoundEmitter = 0;
    }

    /// <summary>
    /// Steps the shell's texture offset across a sprite sheet of 8 columns (x = 0.125 * i) and rows
    /// of height 0.0625 going down. The first pass shows 8 rows, using every column, or every other
    /// one when fast is 1. The second pass shows 6 rows at every other column.
    /// </summary>
    public virtual new IEnumerator ShellSpin(GameObject shell, int fast)
    {
        yield return new WaitForSeconds(0.02f);
        float j = 0f;
        float i;
        while (j < 8)
        {
            i = 0f;
            while (i < 8)
            {
                shell.renderer.material.SetTextureOffset("_MainTex",
                    new Vector2(0.125f * i, j * -0.0625f));
                yield return new WaitForSeconds(animationFrameTime);
                i = i + 1 + fast;
            }

            j += 1;
        }

        j = 0f;
        while (j < 6)
        {
            i = 0f;
            while (i < 8)
            {
                shell.renderer.material.SetTextureOffset("_MainTex",
                    new Vector2(0.125f * i, j * -0.0625f));
                yield return new WaitForSeconds(animationFrameTime);
                i += 2;
            }

            j += 1;
        }
    }

    public virtual new void UpdateClip()
    {
        // Shows the ammo image for the current count; counts outside 0 to 30 leave the image
        // unchanged. With unlimited ammo, reaching 1 refills to 30 after the image is set.
        // Example: firing from 2 leaves 1, which shows ammo1 and refills, so the next shot takes
        // it to 29.
        int ammoVar = ammo;
        if (ammoVar == 0)
        {
            clipIndicator.guiTexture.texture = ammo0;
        }
        else if (ammoVar == 1)
        {
            clipIndicator.guiTexture.texture = ammo1;
            if (unlimitedAmmo)
                ammo = 30;
        }
        else if (ammoVar == 2)
        {
            clipIndicator.guiTexture.texture = ammo2;
        }
        else if (ammoVar == 3)
        {
            clipIndicator.guiTexture.texture = ammo3;
        }
        else if (ammoVar == 4)
        {
            clipIndicator.guiTexture.texture = ammo4;
        }
        else if (ammoVar == 5)
        {
            clipIndicator.guiTexture.texture = ammo5;
        }
        else if (ammoVar == 6)
        {
            clipIndicator.guiTexture.texture = ammo6;
        }
        else if (ammoVar == 7)
        {
            clipIndicator.guiTexture.texture = ammo7;
        }
        else if (ammoVar == 8)
        {
            clipIndicator.guiTexture.texture = ammo8;
        }
        else if (ammoVar == 9)
        {
            clipIndicator.guiTexture.texture = ammo9;
        }
        else if (ammoVar == 10)
        {
            clipIndicator.guiTexture.texture = ammo10;
        }
        else if (ammoVar == 11)
        {
            clipIndicator.guiTexture.texture = ammo11;
        }
        else if (ammoVar == 12)
        {
            clipIndicator.guiTexture.texture = ammo12;
        }
        else if (ammoVar == 13)
        {
            clipIndicator.guiTexture.texture = ammo13;
        }
        else if (ammoVar == 14)
        {
            clipIndicator.guiTexture.texture = ammo14;
        }
        else if (ammoVar == 15)
        {
            clipIndicator.guiTexture.texture = ammo15;
        }
        else if (ammoVar == 16)
        {
            clipIndicator.guiTexture.texture = ammo16;
        }
        else if (ammoVar == 17)
        {
            clipIndicator.guiTexture.texture = ammo17;
        }
        else if (ammoVar == 18)
        {
            clipIndicator.guiTexture.texture = ammo18;
        }
        else if (ammoVar == 19)
        {
            clipIndicator.guiTexture.texture = ammo19;
        }
        else if (ammoVar == 20)
        {
            clipIndicator.guiTexture.texture = ammo20;
        }
        else if (ammoVar == 21)
        {
            clipIndicator.guiTexture.texture = ammo21;
        }
        else if (ammoVar == 22)
        {
            clipIndicator.guiTexture.texture = ammo22;
        }
        else if (ammoVar == 23)
        {
            clipIndicator.guiTexture.texture = ammo23;
        }
        else if (ammoVar == 24)
        {
            clipIndicator.guiTexture.texture = ammo24;
        }
        else if (ammoVar == 25)
        {
            clipIndicator.guiTexture.texture = ammo25;
        }
        else if (ammoVar == 26)
        {
            clipIndicator.guiTexture.texture = ammo26;
        }
        else if (ammoVar == 27)
        {
            clipIndicator.guiTexture.texture = ammo27;
        }
        else if (ammoVar == 28)
        {
            clipIndicator.guiTexture.texture = ammo28;
        }
        else if (ammoVar == 29)
        {
            clipIndicator.guiTexture.texture = ammo29;
        }
        else if (ammoVar == 30)
        {
            clipIndicator.guiTexture.texture = ammo30;
        }
    }

    public virtual new void Flash()
    {
        // Shows the muzzle flash, restarts its animation and plays the next source in soundMaker
        // so shots in quick succession overlap instead of cutting off.
        newMuzzleFlash.active = true;
        newMuzzleAnimationScript.animationIndex = 0;
        soundMaker[soundEmitter].Stop();
        soundMaker[soundEmitter].Play();
        soundEmitter += 1;
        if (soundEmitter == soundMaker.Length)
            soundEmitter = 0;
    }

    /// <summary>
    /// Slow spin: for columns 1 to 7, shows rows 0 to 3, then repeats the columns for rows 4 to 7,
    /// waiting animationFrameTime after each frame, 56 frames in all.
    /// </summary>
    public virtual new IEnumerator ShellSpinSlow(GameObject shell)
    {
        yield return new WaitForSeconds(0.02f);
        float i = 1f;
        while (i < 8)
        {
            shell.renderer.material.SetTextureOffset("_MainTex",
                new Vector2(0.125f * i, 0f));
            yield return new WaitForSeconds(animationFrameTime);
            shell.renderer.material.SetTextureOffset("_MainTex",
                new Vector2(0.125f * i, -0.0625f));
            yield return new WaitForSeconds(animationFrameTime);
            shell.renderer.material.SetTextureOffset("_MainTex",
                new Vector2(0.125f * i, -0.125f));
            yield return new WaitForSeconds(animationFrameTime);
            shell.renderer.material.SetTextureOffset("_MainTex",
                new Vector2(0.125f * i, -0.1875f));
            yield return new WaitForSeconds(animationFrameTime);
            i += 1;
        }

        float i2 = 1f;
        while (i2 < 8)
        {
            shell.renderer.material.SetTextureOffset("_MainTex",
                new Vector2(0.125f * i2, -0.25f));
            yield return new WaitForSeconds(animationFrameTime);
            shell.renderer.material.SetTextureOffset("_MainTex",
                new Vector2(0.125f * i2, -0.3125f));
            yield return new WaitForSeconds(animationFrameTime);
            shell.renderer.material.SetTextureOffset("_MainTex",
                new Vector2(0.125f * i2, -0.375f));
            yield return new WaitForSeconds(animationFrameTime);
            shell.renderer.material.SetTextureOffset("_MainTex",
                new Vector2(0.125f * i2, -0.4375f));
            yield return new WaitForSeconds(animationFrameTime);
            i2 += 1;
        }
    }

    /// <summary>
    /// Fast spin: two passes over columns 1 to 7, each showing rows 0 and 2 and then rows 4 and 6,
    /// so it also shows 56 frames but skips alternate rows.
    /// </summary>
    public virtual new IEnumerator ShellSpinFast(GameObject shell)
    {
        int p = 0;
        while (p < 2)
        {
            float i = 1f;
            while (i < 8)
            {
                shell.renderer.material.SetTextureOffset("_MainTex",
                    new Vector2(0.125f * i, 0f));
                yield return new WaitForSeconds(animationFrameTime);
                shell.renderer.material.SetTextureOffset("_MainTex",
                    new Vector2(0.125f * i, -0.125f));
                yield return new WaitForSeconds(animationFrameTime);
                i += 1;
            }

            float i2 = 1f;
            while (i2 < 8)
            {
                shell.renderer.material.SetTextureOffset("_MainTex",
                    new Vector2(0.125f * i2, -0.25f));
                yield return new WaitForSeconds(animationFrameTime);
                shell.renderer.material.SetTextureOffset("_MainTex",
                    new Vector2(0.125f * i2, -0.375f));
                yield return new WaitForSeconds(animationFrameTime);
                i2 += 1;
            }

            p++;
        }
    }

    public virtual new IEnumerator EjectBullet()
    {
        // Ejects the next live round from the ring of 8, picks the slow or fast spin at random
        // (Range(0, 2) gives 0 or 1), advances the index with wraparound from 8 to 1, and plays
        // the casing sound after the wait.
        GameObject ejectedShell = null;
        int ejectBulletReferenceVar = ejectBulletReference;
        if (ejectBulletReferenceVar == 1)
        {
            ejectedShell = bullet1;
        }
        else if (ejectBulletReferenceVar == 2)
        {
            ejectedShell = bullet2;
        }
        else if (ejectBulletReferenceVar == 3)
        {
            ejectedShell = bullet3;
        }
        else if (ejectBulletReferenceVar == 4)
        {
            ejectedShell = bullet4;
        }
        else if (ejectBulletReferenceVar == 5)
        {
            ejectedShell = bullet5;
        }
        else if (ejectBulletReferenceVar == 6)
        {
            ejectedShell = bullet6;
        }
        else if (ejectBulletReferenceVar == 7)
        {
            ejectedShell = bullet7;
        }
        else if (ejectBulletReferenceVar == 8)
        {
            ejectedShell = bullet8;
        }

        ejectedShell.active = true;
        ejectedShell.animation.Rewind("Eject");
        ejectedShell.animation.Play("Eject");
        int randomShellSpeed = UnityEngine.Random.Range(0, 2);
        if (randomShellSpeed == 0)
        {
            StartCoroutine_Auto(ShellSpinSlow(ejectedShell));
        }
        else
        {
            StartCoroutine_Auto(ShellSpinFast(ejectedShell));
        }

        float waitTime = 0.6f + ejectBulletReference / 10;
        ejectBulletReference %= 8;
        ejectBulletReference += 1;
        yield return new WaitForSeconds(waitTime);
        audio.PlayOneShot(shellEmpty);
    }

    /// <summary>
    /// Same sheet walk as ShellSpin but with 0.5 added to the y offset, so it reads a different
    /// region of the sheet.
    /// </summary>
    public virtual new IEnumerator BulletSpin(GameObject bullet, int fast)
    {
        yield return new WaitForSeconds(0.02f);
        float j = 0f;
        float i;
        while (j < 8)
        {
            i = 0f;
            while (i < 8)
            {
                bullet.renderer.material.SetTextureOffset("_MainTex",
                    new Vector2(0.125f * i, 0.5f + j * -0.0625f));
                yield return new WaitForSeconds(animationFrameTime);
                i = i + 1 + fast;
            }

            j += 1;
        }

        j = 0f;
        while (j < 6)
        {
            i = 0f;
            while (i < 8)
            {
                bullet.renderer.material.SetTextureOffset("_MainTex",
                    new Vector2(0.125f * i, 0.5f + j * -0.0625f));
                yield return new WaitForSeconds(animationFrameTime);
                i += 2;
            }

            j += 1;
        }
    }

    public virtual new IEnumerator triggerHold()
    {
        // Holds isFiring for 0.2 s after an auto shot, blocking new shots, live-round ejection and
        // collider checks for that time.
        isFiring = true;
        yield return new WaitForSeconds(0.2f);
        isFiring = false;
    }

    public virtual new IEnumerator SlowTriggerHold()
    {
        isFiring = true;
        yield return new WaitForSeconds(0.08f);
        isFiring = false;
    }

    public virtual new IEnumerator SlideTouch()
    {
        // Called every frame while held; raycasts up to 5 units and handles whichever control the
        // finger is over. Slide: the first frame stores the finger's x, then slideCalc =
        // slideReturnPosition + travel. The slide follows only between -0.138 and its resting x,
        // and Update handles the full pull.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = default(RaycastHit);
        if (Physics.Raycast(ray, out hit, 5))
        {
            if (hit.collider.name == "SlideControl" && !movingToOtherSide)
            {
                cameraControlScript.SetNavigate(false);
                if (!slideOffsetCalc)
                {
                    slideOffset = hit.point.x;
                    slideOffsetCalc = true;
                }

                slideCalc = slideReturnPosition + hit.point.x - slideOffset;
                // Example: with a resting x of -0.1 and the finger 0.03 to the left of where it
                // started, slideCalc is -0.13 and the slide moves there.
                if (!(slideCalc <= -0.138f))
                {
                    if (!(slideCalc >= slideReturnPosition))
                    {
                        Vector3 slidePosition = slide.transform.position;
                        slidePosition.x = slideCalc;
                        slide.transform.position = slidePosition;
                    }
                }

                userSliding = true;
            }

            // Once a magazine drag starts, ammoControlTouched keeps it going even when the ray no
            // longer hits the magazine, until release; it is not started or continued while the
            // trigger is held.
            if (((hit.collider.name == "MagazineControl" && !triggerHeldDown) ||
                 (ammoControlTouched && !triggerHeldDown)))
            {
                if (!ammoControlTouched)
                {
                    // First contact records the finger position, hides the other colliders, marks
                    // a new magazine as touched and enlarges its collider.
                    ammoControlTouched = true;
                    ammoControlOriginalPosition = hit.point.y;
                    ammoControlOriginalPositionX = hit.point.x;
                    otherColliders.SetActiveRecursively(false);
                    if (newAmmoOnScreen)
                        newAmmoTouchedOnce = true;
                    magazineBoxCollider.size = new Vector3(0.3f, 0.3f, 0.05f);
                }

                ammoControlCurrentPosition = hit.point.y;
                ammoControlCurrentPositionX = hit.point.x;
                ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10;
                ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX) * -10;
                // An attached magazine follows the finger only downward; once the finger has moved
                // more than 0.045 units down (offset below -0.45), the magazine detaches, ammo
                // goes to 0 and Update lets it fall.
                if (ammoAttached)
                {
                    if (!(ammoControlOffset > 0))
                    {
                        Vector3 magazinePosition = ammoTransform.localPosition;
                        magazinePosition.y = ammoCrateReturnPosition + ammoControlOffset;
                        ammoTransform.localPosition = magazinePosition;
                    }

                    if (!(ammoControlOffset >= -0.45f))
                    {
                        if (ammoAttached)
                        {
                            ammoAttached = false;
                            ammo = 0;
                            audio.PlayOneShot(reload1);
                        }
                    }
                }
                else
                {
                    if (newAmmoOnScreen)
                    {
                        // A new magazine follows the finger from newAmmoReturnPosition and tilts
                        // with its height. It locks in when its local x is between -1.33 and -0.63
                        // and its y between -1.741 and -1.181. Example: from x -2.42 it needs
                        // offsetX 1.09 to 1.79, a finger move of 0.109 to 0.179 to the left.
                        ammoTransform.localPosition = newAmmoReturnPosition +
                                                      new Vector3(ammoControlOffsetX, ammoControlOffset, 0f);
                        Vector3 magazineAngles = ammoTransform.localEulerAngles;
                        magazineAngles.z = (ammoTransform.localPosition.y + 0.7f) * 10;
                        ammoTransform.localEulerAngles = magazineAngles;
                        Vector3 ammoPosition = ammoTransform.localPosition;
                        if (!(ammoPosition.x >= -0.63f))
                        {
                            if (!(ammoPosition.x <= -1.33f))
                            {
                                if (!(ammoPosition.y >= -1.181f))
                                {
                                    if (!(ammoPosition.y <= -1.741f))
                                    {
                                        if (!ammoAttached)
                                        {
                                            audio.PlayOneShot(reload2);
                                            gunBody.animation.Play("InsertClip");
                                            ammo = 30;
                                            UpdateClip();
                                            ammoOnscreen = true;
                                            newAmmoOnScreen = false;
                                            ammoNeedsGuiding = false;
                                            newAmmoTouchedOnce = false;
                                            // ammoAttached is set only after a 0.05 s wait, so
                                            // drag frames during the insert animation do not take
                                            // the attached branch yet.
                                            yield return new WaitForSeconds(0.05f);
                                            ammoAttached = true;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // After an insert, ammoOnscreen is set and the magazine's y follows the drag
                    // offset from its resting height.
                    if (ammoOnscreen)
                    {
                        Vector3 magazinePosition = ammoTransform.localPosition;
                        magazinePosition.y = ammoCrateReturnPosition + ammoControlOffset;
                        ammoTransform.localPosition = magazinePosition;
                    }
                }
            }

            // Stock: the first contact stores the finger's x and stockCalc is the travel since
            // then. Travel below 0.05, first contact included, extends a retracted stock; travel
            // above 0.05 retracts an extended one. Both turn the tutorial off and set the camera
            // offsets; stockMoving blocks a second change for 0.05 s.
            if (hit.collider.name == "StockControl")
            {
                if (!zoomedIn)
                {
                    if (!stockTouched)
                    {
                        stockTouchPosition = hit.point.x;
                        stockTouched = true;
                    }

                    stockCalc = hit.point.x - stockTouchPosition;
                    if (!(stockCalc >= 0.05f))
                    {
                        if (!stockMoving)
                        {
                            if (!stockExtended)
                            {
                                stockMoving = true;
                                stockExtended = true;
                                gunBody.animation.Play("StockExtend");
                                cameraControlScript.stockExtended = true;
                                if (isTutorialOn)
                                    ToggleTutorialObjects();
                                if (!silencerAttached)
                                {
                                    if (viewNormal)
                                    {
                                        viewDifferentOffset = -0.156f;
                                        grenadeFollowOffset = -0.02589f;
                                    }
                                    else
                                    {
                                        viewDifferentOffset = 3.499f;
                                        grenadeFollowOffset = -0.02152f;
                                    }
                                }
                                else if (viewNormal)
                                {
                                    viewDifferentOffset = -0.491f;
                                    grenadeFollowOffset = 0.04234f;
                                }
                                else
                                {
                                    viewDifferentOffset = 3.8718f;
                                    grenadeFollowOffset = 0.04846f;
                                }

                                yield return new WaitForSeconds(0.05f);
                                stockMoving = false;
                            }
                        }
                    }

                    if (!(stockCalc <= 0.05f))
                    {
                        if (!stockMoving)
                        {
                            if (stockExtended)
                            {
                                stockMoving = true;
                                stockExtended = false;
                                gunBody.animation.Play("StockRetract");
                                cameraControlScript.stockExtended = false;
                                if (isTutorialOn)
                                    ToggleTutorialObjects();
                                if (!silencerAttached)
                                {
                                    if (viewNormal)
                                    {
                                        viewDifferentOffset = 0;
                                        grenadeFollowOffset = 0;
                                    }
                                    else
                                    {
                                        viewDifferentOffset = 3.5f;
                                        grenadeFollowOffset = 0;
                                    }
                                }
                                else if (viewNormal)
                                {
                                    viewDifferentOffset = -0.32f;
                                    grenadeFollowOffset = 0.07887f;
                                }
                                else
                                {
                                    viewDifferentOffset = 3.70746f;
                                    grenadeFollowOffset = 0.07786f;
                                }

                                yield return new WaitForSeconds(0.05f);
                                stockMoving = false;
                            }
                        }
                    }
                }
            }
        }
    }

    public virtual new IEnumerator FadeIn(GUITexture fadeIn)
    {
        // Fades a hint in from alpha 0 to 0.5 in steps of 0.025 per frame (20 frames), then sets
        // exactly 0.5.
        Color startColor = fadeIn.color;
        startColor.a = 0;
        fadeIn.color = startColor;
        fadeIn.guiTexture.enabled = true;
        float i = 0f;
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

    public virtual new IEnumerator FadeOut(GUITexture fadeOut)
    {
        // Fades from 0.5 to 0 over 20 frames, disables the texture, then puts alpha back to 0.5 so
        // a later plain enable shows at full hint strength.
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

    public virtual new void Main()
    {
        // Fetches the camera control and muzzle animation scripts and hides the flash; Start,
        // Update, SlowMo and Flash use these references, so they must be set before those run.
        cameraControlScript =
            ((M4A1CameraControl) mainCamera.GetComponent(typeof(M4A1CameraControl)));
        newMuzzleAnimationScript =
            ((AnimatedTextureUV) newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)));
        newMuzzleFlash.active = false;
    }
}
