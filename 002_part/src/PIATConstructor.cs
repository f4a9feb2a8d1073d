/*
 * Runs an interactive anti-tank launcher scene. On touch-down, `Update` hit-tests the press
 * position against GUI textures for menus, zoom, side switching, follow camera and tutorial, and
 * raycasts for the trigger. While the finger is held, `SlideTouch` raycasts each frame into named
 * colliders to drag the missile, butt, stand and sights. A shot needs four things: the missile
 * dragged into the barrel and locked in fire position, the butt pulled back until
 * `buttSoundHasTriggered` latches, `safetyOn` false and ammo above zero. `FireGun` then launches
 * the missile as a pushed `Rigidbody`, and `Explode` resets it and scatters smoke, sound and
 * bricks. Everything is coordinated through public flags, with coroutine waits multiplied by
 * `slowMoFactor` so they keep real-time pace when time is slowed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PIATConstructor : MonoBehaviour
{
    /// <summary>
    /// Screen position captured at touch-down; every Check* method hit-tests against this stored
    /// point rather than the live pointer, so buttons respond to where the press began.
    /// </summary>
    private Vector3 fingerPos;

    /// <summary>
    /// Stays false until the first mouse-button release. Until then the release only sets this
    /// flag, and the touch-down handlers, Escape and Menu keys are all ignored.
    /// </summary>
    public bool firstTouch;

    public GameObject gunBody;

    public GameObject gunBack;

    public GameObject missile;

    public GameObject missileOtherSide;

    public GameObject trigger;

    public GameObject safety;

    public GameObject bricks;

    public GameObject butt;

    public GameObject pole;

    public GameObject poleOtherSide;

    public GameObject triggerOtherSide;

    public GameObject sights;

    public GameObject sightsRear;

    public GameObject sightsKnob;

    public GameObject stand;

    public GameObject standOtherSide;

    public GameObject muzzlePiece;

    public GameObject muzzlePieceOtherSide;

    public GameObject flash;

    public GameObject rigidBricks;

    public GameObject grenadeSmoke;

    public ParticleEmitter frontSmoke;

    public ParticleEmitter rubbleParticles;

    public ParticleEmitter frontExplosiveSmoke;

    public BoxCollider missileBoxCollider;

    public Transform missileTransform;

    public Transform safetyTransform;

    public GameObject clipFull;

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

    public GUITexture GUIFollowButton;

    public Texture2D followButtonActiveGUI;

    public Texture2D followButtonInactiveGUI;

    public GUITexture GUIControlCloseMenu;

    public GUITexture GUIControlReload;

    public GUITexture GUIControlSelectGun;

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

    public GUITexture followIndicator;

    public Texture2D followYES;

    public Texture2D followNO;

    public GUITexture TutorialArrow;

    public GUITexture TutorialTrigger;

    public Texture2D pilotNormal;

    public Texture2D pilotReverse;

    public Texture2D wheelNormal;

    public Texture2D wheelReverse;

    public Texture2D triggerNormal;

    public Texture2D triggerReverse;

    /// <summary>
    /// Current tutorial stage, 1 to 5; `TutorialStep` maps each value to a text texture and an
    /// arrow or trigger hint, and `AnimateArrow` loops only while this keeps the value it started
    /// with.
    /// </summary>
    public int tutorialStep = 1;

    public bool isTutorialOn;

    public bool arrowAnimating;

    /// <summary>
    /// Screen-relative x that `AnimateArrow` eases the tutorial arrow toward; `TutorialStep` sets
    /// it per step and per side of the gun.
    /// </summary>
    public float arrowDestination;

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

    /// <summary>
    /// Shows one of the textures `ammo0`…`ammo17`, chosen by `UpdateClip` from the current `ammo`
    /// count.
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

    public AudioClip pullingBack;

    public AudioClip pullingBack2;

    public AudioClip pulledBack;

    public AudioClip letGo;

    public AudioClip emptyClick;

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

    public AudioClip standSliding;

    public AudioClip bricksFall1;

    public AudioClip bricksFall2;

    /// <summary>
    /// Raised by a touch on the fire button or trigger collider and lowered on every release;
    /// `CheckAutoFire` keeps counting down ammo only while it stays true.
    /// </summary>
    public bool triggerHeldDown;

    /// <summary>
    /// True for 0.11 seconds after each release, set and cleared by `AutoFireHold`.
    /// </summary>
    public bool autoFireHold;

    public bool is3Round;

    // These guys define the "on/off" state
    public bool isSettingsMenu;

    public bool isAccessoriesMenu;

    /// <summary>
    /// Moving the finger over the trigger while held does not fire again; firing is triggered only
    /// from touch-down paths and shake.
    /// </summary>
    public bool isSwiping;

    /// <summary>
    /// Raised only by `TriggerHold` for one second; while set, both fire paths, `CheckColliders`
    /// and the special-zoom switch in `SlideTouch` do nothing.
    /// </summary>
    public bool isFiring;

    /// <summary>
    /// Guard raised by `ToggleSettings` for one frame and by `Reload` for its 1.15 s animation;
    /// firing, shake-firing and reopening settings are refused while it is true.
    /// </summary>
    public bool isBusy;

    /// <summary>
    /// Set each frame the butt control is dragged; on release it decides whether an un-cocked butt
    /// snaps back to its start with a click.
    /// </summary>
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
    /// X offset added to the camera's rest position in `Update` and mirrored into the camera
    /// script's `grenadeOffset`. Values set here are 0 normally, 0.25 during special zoom, and 6.4
    /// (front) or 4.8 (rear) while following the missile.
    /// </summary>
    public float grenadeFollowOffset;

    public float smoothing = 25;

    /// <summary>
    /// True once follow mode has actually swung the camera after a launch. While set, zoom is
    /// refused and `Explode` blows the bricks apart instead of bringing the missile straight back.
    /// </summary>
    public bool cameraHasFollowed;

    public bool grenadeLaunched;

    /// <summary>
    /// Latched when a drag starts on the "Bomb" collider, so `SlideTouch` keeps moving the missile
    /// even when the ray leaves that collider; cleared on release.
    /// </summary>
    public bool missileTouched;

    /// <summary>
    /// World hit point where the current missile drag began; the drag offset is measured from it.
    /// </summary>
    public Vector3 missileOriginal;

    public Vector3 missileCurrent;

    public Vector3 missileOffset;

    /// <summary>
    /// Missile local position cached at `Start`; `Explode` and `MissileAppear` put the missile back
    /// here.
    /// </summary>
    public Vector3 missileReturnLocation;

    /// <summary>
    /// Missile local position when the last drag ended; each new drag adds its offset to this so
    /// the missile continues from where it was left instead of jumping.
    /// </summary>
    public Vector3 missileLeftLocation;

    public bool specialZoomInitiated;

    /// <summary>
    /// True between insertion at the barrel mouth and being pulled left of x = −4; while set, x is
    /// clamped to −5…−1.91 and y is held at the barrel height set on insertion.
    /// </summary>
    public bool missileInBarrel;

    /// <summary>
    /// Locked when the missile slides right of x = −1.95 inside the barrel and unlocked left of
    /// −1.99; the 0.04 gap stops it flickering at the boundary. Required for firing.
    /// </summary>
    public bool missileInFirePosition;

    public float missileAcceleration;

    public float missileSpeed;

    public bool missileLaunched;

    public bool missileSlideSoundPlayed;

    public bool safetyTouched;

    public float safetyOriginal;

    /// <summary>
    /// Starts true; both fire paths require it to be false before a missile can launch.
    /// </summary>
    public bool safetyOn = true;

    public bool buttVertical;

    /// <summary>
    /// Acts as the cocked flag. It latches when the butt is dragged left of world x −0.375, is
    /// required to fire, and is cleared by a dry fire after 0.1 s or by `Explode`.
    /// </summary>
    public bool buttSoundHasTriggered;

    public bool buttTouched;

    public Vector3 buttOriginal;

    public Vector3 buttCurrent;

    /// <summary>
    /// Only x is used: the butt's world x at start, which release snaps back to and which the drag
    /// offset is built on.
    /// </summary>
    public Vector3 buttReturnPosition;

    /// <summary>
    /// Only x is used: the butt's computed target world x during a drag, also read on release to
    /// set click volume.
    /// </summary>
    public Vector3 buttOffset;

    public bool buttTurning;

    public Transform buttControlTransform;

    public bool buttStretchingHasPlayed;

    public bool buttStretching2HasPlayed;

    public bool standTouched;

    /// <summary>
    /// World y of the first hit on the stand control in the current drag.
    /// </summary>
    public float standOriginal;

    public float standCurrent;

    /// <summary>
    /// Stand local y at the end of the last drag; new drags add their scaled offset to it.
    /// </summary>
    public float standLeftPosition;

    public float standReturnPosition;

    public float standOffset;

    public bool standSlidePlayed;

    public bool standSlidePlayedDown;

    public bool sightsTouched;

    public float sightsOriginal;

    /// <summary>
    /// Sights z angle at the last release, mapped into −360…0 (with −360 turned back to 0) so it
    /// matches the drag's −90…0 range.
    /// </summary>
    public float sightsCurrent;

    public float sightsOffset;

    /// <summary>
    /// True from the start of `Explode` until two seconds after the flash; `ToggleOtherSide` leaves
    /// the missile renderers hidden while it is set.
    /// </summary>
    public bool exploding;

    /// <summary>
    /// True while `Zoom` steps the field of view; `CheckZoom` ignores taps during this.
    /// </summary>
    public bool zooming;

    public bool zoomedIn;

    public bool zoomedOut;

    /// <summary>
    /// Set when the missile is dragged left of x = 0 outside firing; nudges the camera offset to
    /// 0.25 until the missile is dragged back right or released in fire position.
    /// </summary>
    public bool specialZoom;

    public bool isSlowMo;

    public bool wheelTopTouched;

    public bool wheelBottomTouched;

    public bool triggerOffsetCalc;

    public bool hammerSoundHasTriggered;

    /// <summary>
    /// When true, a shake or a tap on the reload control runs `Bump` instead of firing or
    /// reloading, and the flag is cleared.
    /// </summary>
    public bool needsBump;

    /// <summary>
    /// Selects the "BumpToplock" animation instead of "Bump" in `Bump`.
    /// </summary>
    public bool topLock;

    /// <summary>
    /// True for the whole of `ToggleOtherSide`; blocks a second toggle and all dragging in
    /// `SlideTouch` until the switch settles.
    /// </summary>
    public bool movingToOtherSide;

    /// <summary>
    /// True for the front view, false after switching to the rear view.
    /// </summary>
    public bool viewNormal = true;

    /// <summary>
    /// Z offset added to the camera's rest position: 0 in front, 3.4 at the rear, and 1.62 as an
    /// intermediate point during a side switch.
    /// </summary>
    public float viewDifferentOffset;

    /// <summary>
    /// Y lift of 0.175 applied only during the first phase of a side switch and only when not
    /// zoomed in.
    /// </summary>
    public float viewHeightJumpOffset;

    public int ammo;

    public int zoomDirection;

    public int zoomPivot;

    /// <summary>
    /// Incremented on every release after the first.
    /// </summary>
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
    /// 1 normally and 0.25 in slow motion. Waits are multiplied by it and lerp rates divided by it,
    /// so under `timeScale` 0.25 a 0.016 s wait becomes 0.004 scaled seconds, which is 0.016 real
    /// seconds.
    /// </summary>
    public float slowMoFactor;

    public float inputAcceleration;

    /// <summary>
    /// Accelerometer axes smoothed with a 10% new, 90% old filter; `FixedUpdate` treats them as the
    /// resting baseline when looking for a shake.
    /// </summary>
    public float myAccelerometer1;
    public float myAccelerometer2;
    public float myAccelerometer3;
    /// <summary>
    /// Time of the last accepted shake; shakes within 0.5 s of it are ignored.
    /// </summary>
    public float lastTime;

    public float topLockOffset;

    public float animationFrameTime;

    /// <summary>
    /// Cycles 1, 2, 1, 2… in `CheckAutoFire` so ammo drops on every second check.
    /// </summary>
    public int ammoUpdateReference;

    public int pilotAnimationReference;

    public float valveRotationQuotient;

    /// <summary>
    /// Camera world position at `Start`; every camera offset in `Update` and `ReturnCamera` is
    /// applied relative to it.
    /// </summary>
    public Vector3 originalCameraPosition;

    public float originalWheelTopTouchPosition;

    public float originalWheelBottomTouchPosition;

    /// <summary>
    /// Camera control component that zoom, follow, slow motion and thumbstick settings are pushed
    /// into; `Main` fills it from the main camera.
    /// </summary>
    public PIATCameraControl cameraControlScript;

    public float speed = 5f;

    public Vector3 swipeVector = Vector3.zero;

    public float deceleration = 0.8f;

    public FlameLoopScript flameLoopScript;

    /// <summary>
    /// Unity calls this with true when the app is paused and false on resume. Pausing sets the
    /// analytics session-continuation window to 120000 ms (two minutes) and ends the session;
    /// resuming starts one again with the key string given.
    /// </summary>
    public void OnApplicationPause(bool paused)
    {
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

    public void Start()
    {
        FlurryAndroid.onPageView();
        FlurryAndroid.logEvent("Launched Gun - PIAT", false);
        // Forces landscape orientation for this scene.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        // Sets world gravity to −1 on y for every `Rigidbody` in the scene, which governs how the
        // physics bricks fall; the missile's own `Rigidbody` has gravity turned off in
        // `LaunchMissile`.
        Physics.gravity = new Vector3(0, -1, 0);
        chambered = true;
        // Captured before any offset is applied, since `Update` eases the camera toward this point
        // plus offsets every frame.
        originalCameraPosition = mainCamera.transform.position;
        slowMoGUI.texture = fastMo2DTexture;
        // set initial ammo
        ammo = 1;
        unlimitedAmmo = false;
        userSliding = false;
        triggerSliding = false;
        triggerPulledBack = false;
        // Must run before any drag, because the missile, butt and stand drags compute positions
        // from the values it stores.
        cacheReturnPosition();
        cameraTransform = mainCamera.GetComponent<Transform>();
        Debug.Log("Camera return Position is " + originalCameraPosition);
        isSettingsMenu = false;
        settingsMenuGUI.enabled = false;
        slowMoGUI.enabled = false;
        unlimitedAmmoGUI.enabled = false;
        thumbstickControlGUI.enabled = false;

        // `PlayerPrefs.GetFloat` returns 0 for a missing key, so a first run takes the regular
        // branch; only a stored −1 selects inverted control.
        if (PlayerPrefs.GetFloat("thumbstickDirection") == -1.0F)
        {
            Debug.Log("Using Inverted Thumbstick");
            cameraControlScript.thumbstickDirection = -1.0F;
            thumbstickControlGUI.texture = invertedControlTexture;
            regularThumbstick = false;
        }
        else
        {
            Debug.Log("Using Regular Thumbstick");
            cameraControlScript.thumbstickDirection = 1.0F;
            thumbstickControlGUI.texture = regularControlTexture;
            regularThumbstick = true;
        }

        // Adds a `BoxCollider` at runtime and then changes only its z size to 1, keeping the x and
        // y extents Unity assigned.
        missile.AddComponent(typeof(BoxCollider));
        missileBoxCollider = missile.GetComponent(typeof(BoxCollider)) as BoxCollider;
        Vector3 boxSize = missileBoxCollider.size;
        boxSize.z = 1;
        missileBoxCollider.size = boxSize;
        // `Once` makes the missile's "Appear" animation play a single time when `MissileAppear`
        // starts it.
        missile.animation.wrapMode = WrapMode.Once;
        slowMoFactor = 1;
        // Parents the smoke emitters and the butt control to the animated parts so they follow the
        // gun's animations.
        frontSmoke.transform.parent = gunBody.transform;
        frontExplosiveSmoke.transform.parent = gunBody.transform;
        buttControlTransform.parent = butt.transform;

        // Resets the time scale and the matching factor so coroutine waits and lerp rates start at
        // normal speed.
        Time.timeScale = 1.0F;
        slowMoFactor = 1;
    }

    /// <summary>
    /// Takes snapshots of the draggable parts' start positions. Both missile locations start equal,
    /// the butt stores its world x, and the stand stores world y in `standReturnPosition` but local
    /// y in `standLeftPosition`, which the drag code uses.
    /// </summary>
    public void cacheReturnPosition()
    {
        missileReturnLocation = missileTransform.localPosition;
        missileLeftLocation = missileTransform.localPosition;
        buttReturnPosition.x = butt.transform.position.x;
        standReturnPosition = stand.transform.position.y;
        standLeftPosition = stand.transform.localPosition.y;
        sightsCurrent = 0;
    }

    /// <summary>
    /// Shake detection: the filter is updated before the difference is taken. For example, with the
    /// baseline at 0 and raw x jumping to 2.5, the baseline becomes 0.25 and the delta 2.25, which
    /// passes the 2.2 threshold.
    /// </summary>
    public void FixedUpdate()
    {
        myAccelerometer1 = Input.acceleration.x * 0.1F + myAccelerometer1 * 0.9F;
        myAccelerometer2 = Input.acceleration.y * 0.1F + myAccelerometer2 * 0.9F;
        myAccelerometer3 = Input.acceleration.z * 0.1F + myAccelerometer3 * 0.9F;
        float deltaX = Input.acceleration.x - myAccelerometer1;
        float deltaY = Input.acceleration.y - myAccelerometer2;
        float deltaZ = Input.acceleration.z - myAccelerometer3;
        float deltaXYZ = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);

        if (deltaXYZ >= 2.2F && Time.time > lastTime + 0.5F)
        {
            // The two branches exclude each other: with no bump pending a shake tries to fire, and
            // with one pending it runs `Bump` instead.
            if (!needsBump && !isFiring && !isBusy)
            {
                StartCoroutine(FireFromButton());
            }
            if (needsBump)
            {
                needsBump = false;
                StartCoroutine(Bump());
            }
            // The cooldown restarts on every strong shake, even when firing was refused because
            // the gun was busy or firing.
            lastTime = Time.time;
        }
    }

    public void Update()
    {
        if (!zoomedIn)
        {
            // When not zoomed, eases the camera toward the rest point plus follow, height and side
            // offsets. The rate `Time.deltaTime * 15 / slowMoFactor` cancels the quartered
            // `deltaTime` in slow motion, so the real-time speed stays the same. Skipped while
            // `flameOn`.
            if (mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset, 0, viewDifferentOffset) && !flameOn)
            {
                cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 15 / slowMoFactor);
            }
        }
        else
        {
            // When zoomed, only the side offset is kept and the follow and height offsets are
            // dropped; the camera eases at the faster rate of 25.
            if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset && !flameOn)
            {
                cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, 0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
            }
        }

        if (Input.GetKeyUp(KeyCode.Escape) && firstTouch)
        {
            // Restores normal time before leaving so the next scene is not slowed. It stores the
            // scene name under "LoadLevel" in `PlayerPrefs` and loads the "Loading" scene.
            Time.timeScale = 1.0F;
            Time.fixedDeltaTime = 0.033F;
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }

        if (Input.GetKeyUp(KeyCode.Menu) && firstTouch)
        {
            audio.PlayOneShot(menuSound1);
            // Opens or closes settings directly, skipping the `isBusy` check that `CheckSettings`
            // applies.
            StartCoroutine(ToggleSettings());
        }

        if (Input.GetMouseButtonDown(0) && firstTouch)
        {
            downX = (int)Input.mousePosition.x;
            downY = (int)Input.mousePosition.y;

            fingerPos = Input.mousePosition;
            // Each Check* method tests the same stored point on its own, so a press over
            // overlapping GUI textures triggers every handler it hits, in this order.
            if (!isSettingsMenu)
            {
                CheckFollowMode();
                CheckTutorial();
                CheckOtherSide();
                CheckZoom();
                CheckSettings();
                CheckFireButton();
                StartCoroutine(CheckColliders());
            }
            else
            {
                // In the accessories menu only settings, close and back-to-selection respond.
                // `CheckSettings` acts only while the menu is closed, so a close started just
                // before by `CheckCloseSettings` leaves `isBusy` set, and the menu stays shut in
                // that same press.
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

        if (Input.GetMouseButtonUp(0))
        {
            // The first release after scene start only arms input; from the second release on, the
            // release logic below runs.
            if (firstTouch)
            {
                triggerTapReference++;

                // Ends any auto-fire countdown, because `CheckAutoFire` continues only while this
                // is true.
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
                    // disable slide on release
                    if (userSliding == true)
                    {
                        // A butt released before it latched as cocked snaps back to its start x.
                        // Click volume is `(-buttOffset.x - 0.27)` clamped to 0…0.12 and divided
                        // by 0.12; for example, an offset of −0.33 gives 0.06 and so half volume,
                        // while −0.27 or above is silent.
                        if (!buttSoundHasTriggered)
                        {
                            buttTouched = false;
                            Debug.Log("returning BUtt");
                            float x = buttReturnPosition.x;
                            Vector3 v = butt.transform.position;
                            v.x = x;
                            butt.transform.position = v;
                            float slideVolume = -buttOffset.x - 0.27f;
                            slideVolume = Mathf.Clamp(slideVolume, 0, 0.12f);
                            slideVolume /= 0.12f;
                            userSliding = false;
                            audio.PlayOneShot(emptyClick, slideVolume);
                            buttStretchingHasPlayed = false;
                            buttStretching2HasPlayed = false;
                        }
                    }

                    if (missileTouched)
                    {
                        // Stores where the missile stopped so the next drag continues from there;
                        // if it was left locked in fire position, the special-zoom camera nudge is
                        // removed.
                        missileLeftLocation = missileTransform.localPosition;
                        missileTouched = false;
                        if (missileInFirePosition)
                        {
                            grenadeFollowOffset = 0;
                            cameraControlScript.grenadeOffset = grenadeFollowOffset;
                            specialZoom = false;
                        }
                    }
                    safetyTouched = false;
                    buttTouched = false;
                    standTouched = false;
                    // Stores the stand's resting local y as the base for the next drag.
                    standLeftPosition = stand.transform.localPosition.y;
                    sightsTouched = false;
                    // `localEulerAngles.z` lies in 0…360, so subtracting 360 maps, for example,
                    // 300 to −60 within the drag's −90…0 range; an angle of 0 would become −360
                    // and is put back to 0.
                    sightsCurrent = sights.transform.localEulerAngles.z - 360;
                    if (sightsCurrent == -360)
                    {
                        sightsCurrent = 0;
                    }
                }
            }
            else
            {
                firstTouch = true;
            }
        }

        if (Input.GetMouseButton(0) && firstTouch && !isSettingsMenu)
        {
            // Runs every frame the button is held, so the drags follow the finger continuously.
            SlideTouch();
        }
    }

    // FUNCTIONS
    public void CheckBackToGunSelection()
    {
        // Same scene exit as the Escape key, but it stores "GunSelection4" as the level to load.
        if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
        {
            Time.fixedDeltaTime = 0.033F;
            Time.timeScale = 1.0F;
            PlayerPrefs.SetString("LoadLevel", "GunSelection4");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }
    }

    public void CheckZoom()
    {
        if (GUIZoomButton.guiTexture.HitTest(fingerPos))
        {
            // Refused while a zoom animation is running or while the camera is following a
            // launched missile.
            if (!zooming && !cameraHasFollowed)
            {
                StartCoroutine(Zoom());
                cameraControlScript.SetNavigate(false);
            }
            else
            {
                Debug.Log("ignored Zoom Command");
            }
        }
    }

    /// <summary>
    /// Zoom out steps the field of view through 9…17 (nine steps) and then sets 18.25. Zoom in
    /// steps through 18.2…10.2 (nine steps) and then sets 9.175. Each step waits about 16 ms of
    /// real time.
    /// </summary>
    public IEnumerator Zoom()
    {
        if (zoomedIn)
        {
            zooming = true;
            zoomedIn = false;
            cameraControlScript.zoomedIn = false;
            GUIZoomButton.texture = zoomButtonInactiveGUI;
            // When zooming out, the touchpad GUI is hidden, unless `silenced` or `knifeActive` is
            // set, in which case it is flashed instead.
            if (!silenced && !knifeActive)
            {
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
            }
            else
            {
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
            }
            for (float i = 9; i < 18; i++)
            {
                mainCamera.fieldOfView = i;
                yield return new WaitForSeconds(0.016F * slowMoFactor);
            }
            mainCamera.fieldOfView = 18.25f;
            zooming = false;
        }
        else
        {
            // Zooming in shuts the tutorial first, and `ToggleTutorialObjects` itself zooms out
            // when the tutorial turns on, so the two cannot be active together.
            if (isTutorialOn)
            {
                ToggleTutorialObjects();
            }
            zooming = true;
            zoomedIn = true;
            cameraControlScript.zoomedIn = true;
            GUIZoomButton.texture = zoomButtonActiveGUI;
            cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
            for (float i = 18.2f; i > 10; i--)
            {
                mainCamera.fieldOfView = i;
                yield return new WaitForSeconds(0.016F * slowMoFactor);
            }
            mainCamera.fieldOfView = 9.175f;
            zooming = false;
        }
    }

    public void CheckSlowMo()
    {
        if (slowMoGUI.guiTexture.HitTest(fingerPos))
        {
            SlowMo();
            cameraControlScript.SetNavigate(false);
        }
    }

    /// <summary>
    /// Toggles between normal settings (`timeScale` 1, `fixedDeltaTime` 0.033, pitch 1, factor 1)
    /// and slow-motion settings (`timeScale` 0.25, `fixedDeltaTime` 0.016, pitch 0.75, factor
    /// 0.25). The touchpad and camera-speed values are changed together with them.
    /// </summary>
    public void SlowMo()
    {
        if (isSlowMo)
        {
            audio.PlayOneShot(menuSound1);
            isSlowMo = false;
            cameraControlScript.moveTouchPad.slowMoFactor = 1;
            slowMoGUI.texture = fastMo2DTexture;
            audio.pitch = 1.0F;
            Time.timeScale = 1.0F;
            slowMoFactor = 1;
            cameraControlScript.speed = 1;
            animationFrameTime = 0.016F;
            Time.fixedDeltaTime = 0.033F;
        }
        else
        {
            audio.PlayOneShot(menuSound2);
            isSlowMo = true;
            cameraControlScript.moveTouchPad.slowMoFactor = 0.25F;
            slowMoGUI.texture = slowMo2DTexture;
            Time.timeScale = 0.25F;
            slowMoFactor = 0.25F;
            audio.pitch = 0.75F;
            cameraControlScript.speed = 2;
            animationFrameTime = 0.01F;
            Time.fixedDeltaTime = 0.016F;
        }
    }

    public void CheckLimitedAmmo()
    {
        if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos))
        {
            LimitAmmo();
            cameraControlScript.SetNavigate(false);
        }
    }

    /// <summary>
    /// Turning unlimited ammo on fills the clip to 17 and refreshes the indicator. Turning it off
    /// leaves the current count as it is.
    /// </summary>
    public void LimitAmmo()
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
            ammo = 17; // overwrite the clip ammo to make it full
            UpdateClip();
        }
    }

    public void CheckThumbstick()
    {
        if (thumbstickControlGUI.guiTexture.HitTest(fingerPos))
        {
            SetThumbstick();
            cameraControlScript.SetNavigate(false);
        }
    }

    /// <summary>
    /// Stores the choice in `PlayerPrefs` as ±1 so `Start` restores it next time, and pushes the
    /// same sign into the camera control.
    /// </summary>
    public void SetThumbstick()
    {
        if (regularThumbstick)
        {
            audio.PlayOneShot(menuSound1);
            regularThumbstick = false;
            PlayerPrefs.SetFloat("thumbstickDirection", -1.0F);
            cameraControlScript.thumbstickDirection = -1.0F;
            thumbstickControlGUI.texture = invertedControlTexture;
        }
        else
        {
            audio.PlayOneShot(menuSound2);
            regularThumbstick = true;
            PlayerPrefs.SetFloat("thumbstickDirection", 1.0F);
            cameraControlScript.thumbstickDirection = 1.0F;
            thumbstickControlGUI.texture = regularControlTexture;
        }
    }

    public void CheckOtherSide()
    {
        if (otherSideGUI.guiTexture.HitTest(fingerPos))
        {
            // A tap while a switch is still running is ignored, since the flag stays set until the
            // coroutine ends.
            if (!movingToOtherSide)
            {
                StartCoroutine(ToggleOtherSide());
            }
        }
    }

    /// <summary>
    /// Switching sides runs in two phases. First the intermediate offsets (z 1.62, y 0.175) start
    /// the camera moving, and after 0.25 real seconds the front-side and rear-side models swap
    /// visibility and the camera yaw flips. Then the final offsets are set, and the flag clears 0.2
    /// scaled seconds later.
    /// </summary>
    public IEnumerator ToggleOtherSide()
    {
        movingToOtherSide = true;
        if (viewNormal)
        {
            viewNormal = false;
            viewDifferentOffset = 1.62f;
            viewHeightJumpOffset = 0.175f;
            yield return new WaitForSeconds(0.25F * slowMoFactor);
            gunBack.renderer.enabled = true;
            gunBody.renderer.enabled = false;
            trigger.renderer.enabled = false;
            triggerOtherSide.renderer.enabled = true;
            sightsKnob.renderer.enabled = true;
            standOtherSide.renderer.enabled = true;
            stand.renderer.enabled = false;
            muzzlePiece.renderer.enabled = false;
            muzzlePieceOtherSide.renderer.enabled = true;
            if (!exploding)
            {
                missileOtherSide.renderer.enabled = true;
                missile.renderer.enabled = false;
            }
            pole.renderer.enabled = false;
            poleOtherSide.renderer.enabled = true;

            if (isTutorialOn)
            {
                TutorialStep(tutorialStep);
            }

            // Without follow, the rear view looks back at yaw 180. While following a launched
            // missile it uses yaw 120 with follow offset 4.8, mirroring the front's 30 and 6.4.
            if (!cameraHasFollowed)
            {
                Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
                cameraAngles.y = 180;
                mainCamera.transform.localEulerAngles = cameraAngles;
            }
            else
            {
                Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
                cameraAngles.y = 120;
                mainCamera.transform.localEulerAngles = cameraAngles;
                grenadeFollowOffset = 4.8f;
                cameraControlScript.grenadeOffset = grenadeFollowOffset;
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
            yield return new WaitForSeconds(0.25F * slowMoFactor);
            gunBack.renderer.enabled = false;
            if (isTutorialOn)
            {
                TutorialStep(tutorialStep);
            }
            gunBody.renderer.enabled = true;
            trigger.renderer.enabled = true;
            triggerOtherSide.renderer.enabled = false;
            sightsKnob.renderer.enabled = false;
            standOtherSide.renderer.enabled = false;
            stand.renderer.enabled = true;
            muzzlePiece.renderer.enabled = true;
            muzzlePieceOtherSide.renderer.enabled = false;
            if (!exploding)
            {
                missileOtherSide.renderer.enabled = false;
                missile.renderer.enabled = true;
            }
            pole.renderer.enabled = true;
            poleOtherSide.renderer.enabled = false;
            if (cameraHasFollowed)
            {
                grenadeFollowOffset = 6.4f;
                cameraControlScript.grenadeOffset = grenadeFollowOffset;
                Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
                cameraAngles.y = 30;
                mainCamera.transform.localEulerAngles = cameraAngles;
            }
            else
            {
                Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
                cameraAngles.y = 0;
                mainCamera.transform.localEulerAngles = cameraAngles;
            }
            viewDifferentOffset = 0;
            viewHeightJumpOffset = 0;

            yield return new WaitForSeconds(0.2f);
            movingToOtherSide = false;
        }
    }

    /// <summary>
    /// Moves the camera 31 times toward the bare rest position, ignoring the follow and side
    /// offsets, about 16 ms of real time apart.
    /// </summary>
    public IEnumerator ReturnCamera()
    {
        for (int i = 1; i < 32; i += 1)
        {
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
            yield return new WaitForSeconds(0.016F * slowMoFactor);
        }
    }

    // SETTINGS MENU
    public void CheckSettings()
    {
        // Opens settings only when it is closed and no other toggle is in progress.
        if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
        {
            StartCoroutine(ToggleSettings());
        }
    }

    /// <summary>
    /// `isBusy` covers exactly one frame. In the settings branch of `Update`, `CheckCloseSettings`
    /// runs first, and the flag it raises stops the later `CheckSettings` from reopening the menu
    /// in the same press.
    /// </summary>
    public IEnumerator ToggleSettings()
    {
        isBusy = true;
        if (isSettingsMenu == true)
        {
            // Closing from the accessories menu clears both flags and hides only the accessories
            // panel; the other settings textures keep their state.
            if (isAccessoriesMenu)
            {
                audio.PlayOneShot(menuSound1);
                isSettingsMenu = false;
                isAccessoriesMenu = false;
                accessoriesMenuGUI.enabled = false;
            }
            else
            {
                audio.PlayOneShot(menuSound1);
                isSettingsMenu = false;
                GUISettingsButton.texture = settingsButtonInactiveGUI;
                settingsMenuGUI.enabled = false;
                topMenuGUI.enabled = false;
                slowMoGUI.enabled = false;
                otherSideGUI.enabled = true;
                GUIFollowButton.enabled = true;
                unlimitedAmmoGUI.enabled = false;
                thumbstickControlGUI.enabled = false;
            }
        }
        else
        {
            // Opening swaps the side and follow buttons out for the settings controls, and closes
            // the tutorial so its hints do not overlap the menu.
            audio.PlayOneShot(menuSound2);
            isSettingsMenu = true;
            GUISettingsButton.texture = settingsButtonActiveGUI;
            settingsMenuGUI.enabled = true;
            topMenuGUI.enabled = true;
            slowMoGUI.enabled = true;
            otherSideGUI.enabled = false;
            GUIFollowButton.enabled = false;
            unlimitedAmmoGUI.enabled = true;
            thumbstickControlGUI.enabled = true;
            if (isTutorialOn)
            {
                ToggleTutorialObjects();
            }
        }
        yield return null;
        isBusy = false;
    }

    public void CheckCloseSettings()
    {
        // Any press outside the settings panel closes it, except a press on the
        // back-to-gun-selection control, which is left for `CheckBackToGunSelection`.
        if (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos))
        {
            StartCoroutine(ToggleSettings());
        }
    }

    // TUTORIAL STUFF
    public void CheckTutorial()
    {
        if (GUITutorialButton.guiTexture.HitTest(fingerPos))
        {
            ToggleTutorialObjects();
        }
    }

    /// <summary>
    /// Turning the tutorial on first leaves slow motion (`SlowMo` toggles it back) and zooms out,
    /// then shows the current step. Turning it off hides the arrow and trigger hints; a running
    /// `AnimateArrow` loop ends on its own because it tests `isTutorialOn`.
    /// </summary>
    public void ToggleTutorialObjects()
    {
        if (!isTutorialOn)
        {
            if (isSlowMo)
            {
                SlowMo();
            }
            GUITutorialButton.texture = tutorialButtonActiveGUI;
            isTutorialOn = true;
            tutorialText.enabled = true;
            if (zoomedIn)
            {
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
            {
                TutorialArrow.enabled = false;
            }

            if (TutorialTrigger.enabled)
            {
                TutorialTrigger.enabled = false;
            }

        }
    }

    /// <summary>
    /// Animates only for steps 1, 2 and 4. Each loop eases the arrow's x toward `arrowDestination`
    /// at rate `deltaTime * 4 / slowMoFactor` and runs until the step changes or the tutorial
    /// closes; after a loop ends, the following checks can pick up the new step.
    /// </summary>
    public IEnumerator AnimateArrow()
    {
        TutorialArrow.enabled = true;
        Transform arrowTransform = null;
        arrowTransform = TutorialArrow.transform;
        // the destination will sometimes be determined by the viewnormal bool
        if (tutorialStep == 1)
        {
            arrowAnimating = true;
            while (tutorialStep == 1 && isTutorialOn)
            {
                Vector3 arrowPosition = arrowTransform.position;
                arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
                arrowTransform.position = arrowPosition;
                yield return new WaitForSeconds(0.016F);
            }
            arrowAnimating = false;
        }
        if (tutorialStep == 2)
        {
            arrowAnimating = true;
            while (tutorialStep == 2 && isTutorialOn)
            {
                Vector3 arrowPosition = arrowTransform.position;
                arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
                arrowTransform.position = arrowPosition;
                yield return new WaitForSeconds(0.016F);
            }
            arrowAnimating = false;
        }
        if (tutorialStep == 4)
        {
            arrowAnimating = true;
            while (tutorialStep == 4 && isTutorialOn)
            {
                Vector3 arrowPosition = arrowTransform.position;
                arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
                arrowTransform.position = arrowPosition;
                yield return new WaitForSeconds(0.016F);
            }
            arrowAnimating = false;
        }
    }

    public void CheckFireButton()
    {
        if (GUIFireButton.guiTexture.HitTest(fingerPos))
        {
            // Marks the trigger as held even when firing is refused, so the release still resets
            // it.
            triggerHeldDown = true;
            if (!isBusy && !isFiring)
            {
                StartCoroutine(FireFromButton());
            }
        }
    }

    /// <summary>
    /// Fires only when armed: ammo above zero, safety off, missile in fire position and butt
    /// cocked. Otherwise, a cocked butt is released as a dry fire with an empty click and, 0.1 s
    /// later, uncocked; with the butt uncocked nothing happens beyond the button texture.
    /// </summary>
    public IEnumerator FireFromButton()
    {
        Debug.Log("Player Touched the GuiFireButton");
        if (!isBusy && !isFiring)
        {
            if (ammo > 0 && !safetyOn && missileInFirePosition && buttSoundHasTriggered)
            {
                PrepFireGun();
            }
            else
            {
                if (buttSoundHasTriggered)
                {
                    buttStretchingHasPlayed = false;
                    buttStretching2HasPlayed = false;
                    gunBody.animation.Play("Fire");
                    audio.PlayOneShot(emptyClick);
                    yield return new WaitForSeconds(0.1f);
                    buttSoundHasTriggered = false;
                }
            }
            GUIFireButton.texture = fireButtonActiveGUI;
        }
    }

    public void CheckFollowMode()
    {
        if (GUIFollowButton.guiTexture.HitTest(fingerPos))
        {
            ToggleFollowMode();
        }
    }

    /// <summary>
    /// Turning follow off removes the camera offset and restores the side's yaw. If the camera had
    /// followed a shot, it also brings the missile back after one second and rebuilds the bricks,
    /// setting their bodies to kinematic so the "Rebuild" animation controls them.
    /// </summary>
    public void ToggleFollowMode()
    {
        if (followingGrenade)
        {
            followingGrenade = false;
            grenadeFollowOffset = 0;
            cameraControlScript.grenadeOffset = grenadeFollowOffset;
            if (cameraHasFollowed)
            {
                Debug.Log("Fetching Missile");
                StartCoroutine(MissileAppear());
                bricks.SetActiveRecursively(true);
                bricks.animation.Play("Rebuild");
                foreach (Component rrr in rigidBricks.GetComponentsInChildren(typeof(Rigidbody)))
                {
                    (rrr as Rigidbody).isKinematic = true;
                }
                rigidBricks.animation.Play("Rebuild");
            }
            cameraHasFollowed = false;

            GUIFollowButton.texture = followButtonInactiveGUI;
            if (viewNormal)
            {
                Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
                cameraAngles.y = 0;
                mainCamera.transform.localEulerAngles = cameraAngles;
            }
            else
            {
                Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
                cameraAngles.y = 180;
                mainCamera.transform.localEulerAngles = cameraAngles;
            }
            audio.PlayOneShot(menuSound1);
        }
        else
        {
            // Turning follow on swings the camera at once only if a missile is already in flight
            // and the view is not zoomed; otherwise `FireGun` applies the same swing at launch.
            followingGrenade = true;
            GUIFollowButton.texture = followButtonActiveGUI;
            if (followingGrenade && !zoomedIn && grenadeLaunched)
            {
                cameraHasFollowed = true;
                if (viewNormal)
                {
                    grenadeFollowOffset = 6.4f;
                    cameraControlScript.grenadeOffset = grenadeFollowOffset;
                    Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
                    cameraAngles.y = 30;
                    mainCamera.transform.localEulerAngles = cameraAngles;
                }
                else
                {
                    grenadeFollowOffset = 4.8f;
                    cameraControlScript.grenadeOffset = grenadeFollowOffset;
                    Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
                    cameraAngles.y = 120;
                    mainCamera.transform.localEulerAngles = cameraAngles;
                }
            }
            audio.PlayOneShot(menuSound2);
            
        }
    }

    public IEnumerator AutoFireHold()
    {
        autoFireHold = true;
        yield return new WaitForSeconds(0.11f);
        autoFireHold = false;
    }

    /// <summary>
    /// Waits 0.65 real seconds (0.65 × `slowMoFactor` in scaled time) before checking again.
    /// </summary>
    public IEnumerator ConstantFireTimer()
    {
        yield return new WaitForSeconds(0.65f * slowMoFactor);
        CheckAutoFire();
    }

    /// <summary>
    /// Keeps scheduling itself while the trigger is held and ammo remains. `ammoUpdateReference`
    /// goes 0→1 (decrement), 1→2 (skip), 2→1 (decrement), so one round is taken per two checks,
    /// about every 1.3 s. An empty clip clicks and shows tutorial step 4.
    /// </summary>
    public void CheckAutoFire()
    {
        Debug.Log("Checking AutoFire");
        if (triggerHeldDown)
        {
            if (ammo > 0)
            {
                ammoUpdateReference = (ammoUpdateReference % 2) + 1;
                if (ammoUpdateReference == 1)
                {
                    ammo--;
                    UpdateClip();
                }
                StartCoroutine(ConstantFireTimer());
            }
            else
            {
                Debug.Log("Empty");
                audio.PlayOneShot(emptyClick);
                TutorialStep(4);
            }
        }
    }

    public void CheckReloadButton()
    {
        if (GUIControlReload.guiTexture.HitTest(fingerPos))
        {
            // When a bump is pending, the reload control performs the bump instead and clears the
            // flag.
            if (!needsBump)
            {
                Debug.Log("Touched Reload");
                cameraControlScript.SetNavigate(false);

                if (!isBusy)
                {
                    StartCoroutine(Reload());
                }
            }
            else
            {
                Debug.Log("touch Bump");
                needsBump = false;
                StartCoroutine(Bump());
            }
        }
    }

    /// <summary>
    /// The clip is emptied and redrawn even if the gun is busy. The reload animation and full-clip
    /// model run only when idle. This method leaves `ammo` at zero; `Bump` is the method here that
    /// refills it to 17.
    /// </summary>
    public IEnumerator Reload()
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

        valveRotationQuotient = 0;

        TutorialStep(1);
    }

    /// <summary>
    /// Refills to 17 and redraws the clip, choosing the animation variant by `topLock`. The final
    /// wait holds nothing else back.
    /// </summary>
    public IEnumerator Bump()
    {
        ammo = 17;
        UpdateClip();
        audio.PlayOneShot(reload3);
        Debug.Log("Bumped");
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

    /// <summary>
    /// Casts a ray up to 5 units from the touch through the camera tagged main. Only a hit on
    /// "TriggerControl" acts, using the same armed test and dry-fire handling as `FireFromButton`.
    /// </summary>
    public IEnumerator CheckColliders()
    {
        if (!isFiring)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 5))
            {
                if (hit.collider.name == "TriggerControl")
                {
                    triggerHeldDown = true;
                    Debug.Log("Player Touched the trigger");
                    cameraControlScript.SetNavigate(false);

                    if (!isBusy && !isFiring)
                    {
                        if (ammo > 0 && !safetyOn && missileInFirePosition && buttSoundHasTriggered)
                        {
                            PrepFireGun();
                        }
                        else
                        {
                            if (buttSoundHasTriggered)
                            {
                                buttStretchingHasPlayed = false;
                                buttStretching2HasPlayed = false;
                                gunBody.animation.Play("Fire");
                                audio.PlayOneShot(emptyClick);
                                yield return new WaitForSeconds(0.1f);
                                buttSoundHasTriggered = false;
                            }
                        }
                    }
                }
            }
        }
    }

    public void PrepFireGun()
    {
        FireGun();
        if (isTutorialOn)
        {
            TutorialTrigger.enabled = false;
        }
    }

    /// <summary>
    /// When following and not zoomed, the camera swings before launch: yaw 30 with offset 6.4 from
    /// the front, or yaw 120 with offset 4.8 from the rear.
    /// </summary>
    public void FireGun()
    {
        audio.PlayOneShot(gunShot);
        gunBody.animation.Play("Fire");
        if (followingGrenade && !zoomedIn)
        {
            cameraHasFollowed = true;
            if (viewNormal)
            {
                grenadeFollowOffset = 6.4f;
                cameraControlScript.grenadeOffset = grenadeFollowOffset;
                Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
                cameraAngles.y = 30;
                mainCamera.transform.localEulerAngles = cameraAngles;
            }
            else
            {
                grenadeFollowOffset = 4.8f;
                cameraControlScript.grenadeOffset = grenadeFollowOffset;
                Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
                cameraAngles.y = 120;
                mainCamera.transform.localEulerAngles = cameraAngles;
            }
        }
        LaunchMissile();
    }

    /// <summary>
    /// Adds a fresh `Rigidbody` for each launch; `Explode` destroys it again. Gravity is off, so
    /// the x force alone drives the missile: 300, or 600 in slow motion. The tutorial is closed at
    /// launch.
    /// </summary>
    public void LaunchMissile()
    {
        StartCoroutine(EmitSmoke());
        grenadeLaunched = true;
        missileInBarrel = false;
        missileInFirePosition = false;
        missileLaunched = true;
        missile.AddComponent(typeof(Rigidbody));
        missile.rigidbody.useGravity = false;
        if (!isSlowMo)
        {
            missile.rigidbody.AddForce(300, 0, 0);
        }
        else
        {
            missile.rigidbody.AddForce(600, 0, 0);
        }
        if (isTutorialOn)
        {
            ToggleTutorialObjects();
        }
    }

    /// <summary>
    /// Resets the missile to its cached spot hidden and uncocks the butt. It then scales the flash
    /// over three frames, (1,2,1) → (4,8,8) → (2,4,2), before hiding it. Without follow the missile
    /// reappears after a second; with follow the brick model plays "Explode", is deactivated after
    /// 0.033 s, and is replaced by physics bricks.
    /// </summary>
    public IEnumerator Explode()
    {
        grenadeLaunched = false;
        exploding = true;
        audio.PlayOneShot(explosionSound);
        grenadeSmoke.particleEmitter.Emit(6);
        rubbleParticles.Emit(200);
        missileLaunched = false;
        missile.renderer.enabled = false;
        missileOtherSide.renderer.enabled = false;
        missileTransform.localPosition = missileReturnLocation;
        StartCoroutine(BrickSounds());
        buttOffset.x = 0;
        buttSoundHasTriggered = false;
        Destroy((missile.GetComponent(typeof(Rigidbody))) as Rigidbody);
        flash.transform.localScale = new Vector3(1, 2, 1);
        flash.renderer.enabled = true;
        yield return null;
        flash.transform.localScale = new Vector3(4, 8, 8);
        yield return null;
        flash.transform.localScale = new Vector3(2, 4, 2);
        yield return null;
        flash.renderer.enabled = false;
        if (!cameraHasFollowed)
        {
            StartCoroutine(MissileAppear());
        }
        else
        {
            bricks.animation.Play("Explode");
            yield return new WaitForSeconds(0.033F);
            bricks.SetActiveRecursively(false);
            ActivateRigidBodies();
        }
        yield return new WaitForSeconds(2.0F);
        exploding = false;
    }

    /// <summary>
    /// The explosive smoke bursts for 0.15 s, and the front smoke keeps going 1.1 s more, 1.25 s in
    /// total; its x velocity is reset to 0.15 for each shot.
    /// </summary>
    public IEnumerator EmitSmoke()
    {
        Vector3 smokeVelocity = frontSmoke.localVelocity;
        smokeVelocity.x = 0.15f;
        frontSmoke.localVelocity = smokeVelocity;
        frontSmoke.emit = true;
        frontExplosiveSmoke.emit = true;
        yield return new WaitForSeconds(0.15F);
        frontExplosiveSmoke.emit = false;
        yield return new WaitForSeconds(1.1F);
        frontSmoke.emit = false;
    }

    /// <summary>
    /// Plays six brick sounds in both branches. Normal speed uses gaps of 0.2–0.5 s and then
    /// 0.05–0.2 s; slow motion uses 0.2–0.5 s and then 0.1–0.4 s, which under `timeScale` 0.25 are
    /// four times longer in real time.
    /// </summary>
    public IEnumerator BrickSounds()
    {
        float randomBrickTime = Random.Range(0.2F, 0.5F);
        audio.PlayOneShot(bricksFall2);
        if (!isSlowMo)
        {
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(bricksFall1);

            randomBrickTime = Random.Range(0.05F, 0.2F);
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(bricksFall2);

            randomBrickTime = Random.Range(0.05F, 0.2F);
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(bricksFall1);

            randomBrickTime = Random.Range(0.05F, 0.2F);
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(bricksFall1);


            randomBrickTime = Random.Range(0.05F, 0.2F);
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(bricksFall1);
        }
        else
        {
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(bricksFall1);

            randomBrickTime = Random.Range(0.1F, 0.4F);
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(bricksFall1);

            randomBrickTime = Random.Range(0.1F, 0.4F);
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(bricksFall1);

            randomBrickTime = Random.Range(0.1F, 0.4F);
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(bricksFall2);

            randomBrickTime = Random.Range(0.1F, 0.4F);
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(bricksFall1);
        }
    }

    /// <summary>
    /// Lowers the front smoke's x velocity by 0.005 every 0.05 s while it is above 0.01; starting
    /// from 0.15 this takes about 28 of the 30 steps.
    /// </summary>
    public IEnumerator SlowSmoke()
    {
        for (int i = 0; i < 30; i++)
        {
            if (frontSmoke.localVelocity.x > 0.01f)
            {
                Vector3 smokeVelocity = frontSmoke.localVelocity;
                smokeVelocity.x = frontSmoke.localVelocity.x - 0.005f;
                frontSmoke.localVelocity = smokeVelocity;
            }
            yield return new WaitForSeconds(0.05F);
        }
    }

    /// <summary>
    /// Frees each brick body and pushes it along x by 10 × a random −2.4…5.4, so −24…54, doubled in
    /// slow motion. The random torque puts the ±20 value on local x and the same ±10 value on both
    /// y and z.
    /// </summary>
    public void ActivateRigidBodies()
    {
        foreach (Component tnt in rigidBricks.GetComponentsInChildren(typeof(Rigidbody)))
        {
            float xTemp = Random.Range(-2.4f, 5.4f);
            float yTemp = Random.Range(-20.0f, 20.0f);
            float zTemp = Random.Range(-10.0f, 10.0f);
            (tnt as Rigidbody).isKinematic = false;
            (tnt as Rigidbody).detectCollisions = true;
            if (!isSlowMo)
            {
                (tnt as Rigidbody).AddForce(10.0F * xTemp, 0, 0);
            }
            else
            {
                (tnt as Rigidbody).AddForce(20.0F * xTemp, 0, 0);
            }
            (tnt as Rigidbody).AddRelativeTorque(yTemp, zTemp, zTemp);
        }
    }

    /// <summary>
    /// After one second, shows both missile renderers and resets the drag base to the cached start.
    /// It plays "Appear" and clears the barrel flags so loading starts over.
    /// </summary>
    public IEnumerator MissileAppear()
    {
        yield return new WaitForSeconds(1);
        missile.renderer.enabled = true;
        missileOtherSide.renderer.enabled = true;
        missileLeftLocation = missileReturnLocation;

        missile.animation.Play("Appear");
        missileInBarrel = false;
        missileInFirePosition = false;
    }

    /// <summary>
    /// `isMoving` covers the 0.5 s kick; `CameraKickReturn` plays "Return" at once if the kick has
    /// finished, otherwise it waits 0.5 s first.
    /// </summary>
    public IEnumerator CameraKickBack()
    {
        isMoving = true;
        gunBody.animation.Play("Fire");
        yield return new WaitForSeconds(0.5F);
        isMoving = false;
        isBack = true;
    }

    public IEnumerator CameraKickReturn()
    {
        if (isBack && !isMoving)
        {
            gunBody.animation.Play("Return");
            yield return new WaitForSeconds(0.3F);
            isBack = false;
        }
        else
        {
            yield return new WaitForSeconds(0.5F);
            gunBody.animation.Play("Return");
            yield return new WaitForSeconds(0.3F);
            isBack = false;
        }
    }

    /// <summary>
    /// Raises the camera's x toward i in steps of 0.03 from 0 to 0.78 but only when it is below i,
    /// so it never moves the camera back toward lower x.
    /// </summary>
    public IEnumerator MoveCamera()
    {
        for (float i = 0; i < 0.8f; i += 0.03f)
        {
            if (cameraTransform.position.x < i)
            {
                Vector3 cameraPosition = cameraTransform.position;
                cameraPosition.x = i;
                cameraTransform.position = cameraPosition;
            }
            yield return new WaitForSeconds(0.016F);
        }
    }

    public void EjectShell()
    {
    }

    public void ShellSpinSlow(GameObject shell)
    {
    }

    public void ShellSpinFast(GameObject shell)
    {
    }

    /// <summary>
    /// Maps counts 0…17 to their textures; any other value leaves the indicator unchanged. With
    /// unlimited ammo, reaching 1 shows `ammo1` and then sets 18, so the next decrement lands on 17
    /// and shows a full clip.
    /// </summary>
    public void UpdateClip()
    {
        switch (ammo)
        {
            case 0:
                clipIndicator.texture = ammo0;
                break;
            case 1:
                clipIndicator.texture = ammo1;
                if (unlimitedAmmo)
                {
                    ammo = 18; // overwrite the clip ammo to make it full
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
            case 8:
                clipIndicator.texture = ammo8;
                break;
            case 9:
                clipIndicator.texture = ammo9;
                break;
            case 10:
                clipIndicator.texture = ammo10;
                break;
            case 11:
                clipIndicator.texture = ammo11;
                break;
            case 12:
                clipIndicator.texture = ammo12;
                break;
            case 13:
                clipIndicator.texture = ammo13;
                break;
            case 14:
                clipIndicator.texture = ammo14;
                break;
            case 15:
                clipIndicator.texture = ammo15;
                break;
            case 16:
                clipIndicator.texture = ammo16;
                break;
            case 17:
                clipIndicator.texture = ammo17;
                break;
        }
    }

    public void Flash()
    {
    }

    public void EjectBullet()
    {
    }

    /// <summary>
    /// Holds `isFiring` true for one second of scaled time.
    /// </summary>
    public IEnumerator TriggerHold()
    {
        isFiring = true;
        yield return new WaitForSeconds(1);
        isFiring = false;
    }

    public void CheckSlide()
    {
    }

    public void ToggleFilteredTexture()
    {
    }

    /// <summary>
    /// Drag handler run every held frame. It casts a ray up to 5 units from the touch and
    /// dispatches by collider name; the missile and sights drags continue through their latched
    /// flags while the ray hits anything. Nothing moves while the side switch is in progress.
    /// </summary>
    public void SlideTouch()
    {
        Ray rayB = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hitB;
        if (Physics.Raycast(rayB, out hitB, 5))
        {
            if (!movingToOtherSide)
            {
                if (hitB.collider.name == "Bomb" || missileTouched)
                {
                    Vector3 missilePosition;
                    if (!missileTouched)
                    { //missileOriginal is the original touch point of the bomb, is set only once
                        missileTouched = true;

                        missileOriginal = hitB.point;
                    }
                    missileCurrent = hitB.point; //current point relative to original touch point
                    // Offset is the start point minus the current point, scaled by 12 and added to
                    // the last resting position. For example, a base x of 2 and an offset x of 0.1
                    // give 3.2, inside the −5…7 range outside the barrel.
                    missileOffset = missileOriginal - missileCurrent; //current offset from original touch point
                    if (!missileInBarrel)
                    {
                        float missileX;
                        missileX = Mathf.Clamp(missileLeftLocation.x + missileOffset.x * 12, -5.0f, 7); //missile always moves
                        missilePosition = missileTransform.localPosition;
                        missilePosition.x = missileX;
                        missileTransform.localPosition = missilePosition;
                    }
                    else
                    {
                        float missileX;
                        // Inside the barrel the missile can travel only between −5 and −1.91 on x.
                        missileX = Mathf.Clamp(missileLeftLocation.x + missileOffset.x * 12, -5.0f, -1.91f); //missile always moves
                        missilePosition = missileTransform.localPosition;
                        missilePosition.x = missileX;
                        missileTransform.localPosition = missilePosition;
                    }


                    if (!missileInBarrel)
                    {
                        //move the missile;
                        if (missileTransform.localPosition.x > -3.93) //main movement stage
                        {
                            if (missileTransform.localPosition.y > 7.89) //height limit reached
                            {
                                float y2 = Mathf.Clamp(missileLeftLocation.y - missileOffset.y * 12, 7.9f, 9.23f); //missile locked at height of 7.9
                                missilePosition = missileTransform.localPosition;
                                missilePosition.y = y2;
                                missileTransform.localPosition = missilePosition;
                            }

                            if (missileTransform.localPosition.y < 6.19) //height limit reached
                            {
                                float y3 = Mathf.Clamp(missileLeftLocation.y - missileOffset.y * 12, 4.5f, 6.18f);
                                missilePosition = missileTransform.localPosition;
                                missilePosition.y = y3;
                                missileTransform.localPosition = missilePosition;
                            }
                        }
                        else
                        {
                            float y4 = missileLeftLocation.y - missileOffset.y * 12; //missile always moves
                            missilePosition = missileTransform.localPosition;
                            missilePosition.y = y4;
                            missileTransform.localPosition = missilePosition;
                        }

                        // At heights in 7.22…7.9 or 6.22…6.9 the missile is held at x ≤ −3.84, so
                        // near barrel height it can enter from the left only through the insertion
                        // window.
                        if (missileTransform.localPosition.y < 7.9)
                        {
                            if (missileTransform.localPosition.y > 7.22)
                            {
                                float y5 = Mathf.Clamp(missileTransform.localPosition.x, -5.0f, -3.84f);
                                missilePosition = missileTransform.localPosition;
                                missilePosition.x = y5;
                                missileTransform.localPosition = missilePosition;
                            }
                        }
                        if (missileTransform.localPosition.y < 6.9)
                        {
                            if (missileTransform.localPosition.y > 6.22)
                            {
                                float y6 = Mathf.Clamp(missileTransform.localPosition.x, -5.0f, -3.84f);
                                missilePosition = missileTransform.localPosition;
                                missilePosition.x = y6;
                                missileTransform.localPosition = missilePosition;
                            }
                        }
                    }

                    // Dragging left of x = 0 nudges the camera offset to 0.25 and shows tutorial
                    // step 2; dragging back right of 0 while out of the barrel undoes this and
                    // returns to step 1.
                    if (missileTransform.localPosition.x < 0 && !specialZoomInitiated && !isFiring && !specialZoom)
                    {
                        specialZoom = true;
                        grenadeFollowOffset = 0.25f;
                        cameraControlScript.grenadeOffset = grenadeFollowOffset;
                        TutorialStep(2);
                    }

                    if (missileInBarrel)
                    {
                        // Pulling the missile left of x = −4 takes it out of the barrel.
                        if (missileTransform.localPosition.x < -4)
                        {
                            missileInBarrel = false;
                        }
                    }

                    // Insertion window: y between 6.88 and 7.2 and x between −3.95 and −3.05.
                    // Entering it snaps y to 7.05, plays the insert sound and advances the
                    // tutorial to step 3.
                    if (missileTransform.localPosition.y < 7.2)
                    {
                        if (missileTransform.localPosition.y > 6.88)
                        {
                            if (missileTransform.localPosition.x < -3.05)
                            {
                                if (missileTransform.localPosition.x > -3.95)
                                {
                                    if (!missileInBarrel)
                                    {
                                        audio.PlayOneShot(insertMissile);
                                        missileInBarrel = true;
                                        missilePosition = missileTransform.localPosition;
                                        missilePosition.y = 7.05f;
                                        missileTransform.localPosition = missilePosition;
                                        TutorialStep(3);
                                    }
                                }
                            }
                        }
                    }

                    //   if barrel sound is not played, and if we are inside the barrel, play the barrel sound
                    if (missileTransform.localPosition.x > -2.8)
                    {
                        if (!missileSlideSoundPlayed && missileInBarrel)
                        {
                            missileSlideSoundPlayed = true;
                            audio.PlayOneShot(missileSliding);
                        }
                    }

                    //   if barrel sound is played, and if we are still in the barrel, but the missile is returning to the left, stop the sound
                    if (missileTransform.localPosition.x < -3.2)
                    {
                        if (missileSlideSoundPlayed && missileInBarrel)
                        {
                            missileSlideSoundPlayed = false;
                            audio.PlayOneShot(missileSliding);
                        }
                    }

                    // Locking in fire position shows tutorial step 5 if the butt is already
                    // cocked, otherwise step 4, which prompts for cocking.
                    if (missileTransform.localPosition.x > -1.95)
                    {
                        if (missileInBarrel)
                        {
                            if (!missileInFirePosition)
                            {
                                missileInFirePosition = true;
                                audio.PlayOneShot(lockMissile);
                                if (!buttSoundHasTriggered)
                                {
                                    TutorialStep(4);
                                }
                                else
                                {
                                    TutorialStep(5);
                                }
                            }
                        }
                    }
                    if (missileTransform.localPosition.x < -1.99)
                    {
                        if (missileInBarrel)
                        {
                            if (missileInFirePosition)
                            {
                                missileInFirePosition = false;
                                audio.PlayOneShot(missileSliding);
                            }
                        }
                    }

                    if (missileTransform.localPosition.x > 0)
                    {
                        if (!isFiring)
                        {
                            if (specialZoom)
                            {
                                if (!missileInBarrel)
                                {
                                    specialZoom = false;
                                    grenadeFollowOffset = 0;
                                    cameraControlScript.grenadeOffset = grenadeFollowOffset;
                                    TutorialStep(1);
                                }
                            }
                        }
                    }
                }

                if (hitB.collider.name == "SlideControl")
                {// move grip
                    if (!buttTouched)
                    {

                        buttOriginal = hitB.point;
                        buttTouched = true;
                    }

                    buttCurrent = hitB.point;
                    // The butt's target x is its start plus the finger's x movement × 1.35. It is
                    // applied only between −0.39 and the start x and only before it cocks. For
                    // example, a start of −0.25 and a movement of −0.1 give −0.385.
                    buttOffset.x = buttReturnPosition.x + (hitB.point.x - buttOriginal.x) * 1.35f;
                    if (buttOffset.x > -0.39 && buttOffset.x < buttReturnPosition.x)
                    {
                        if (!buttSoundHasTriggered)
                        {
                            Vector3 buttPosition = butt.transform.position;
                            buttPosition.x = buttOffset.x;
                            butt.transform.position = buttPosition;
                        }
                    }

                    userSliding = true;
                    gunBody.animation.wrapMode = WrapMode.Once;

                    // Moving the finger more than 0.03 below the start point turns the butt
                    // vertical, and more than 0.03 above turns it back, unless a turn is already
                    // animating.
                    if (buttCurrent.y < buttOriginal.y - 0.03)
                    {
                        if (!buttVertical)
                        {
                            if (!buttTurning)
                            {
                                StartCoroutine(TurnVertical());
                            }
                        }
                    }
                    if (buttCurrent.y > buttOriginal.y + 0.03)
                    {
                        if (buttVertical)
                        {
                            if (!buttTurning)
                            {
                                StartCoroutine(TurnHorizontal());
                            }
                        }
                    }

                    // Thresholds as the butt goes left: −0.28 plays the first stretch sound, −0.34
                    // the second, and −0.375 cocks with a click, advancing the tutorial to step 5
                    // if the missile is already locked.
                    if (butt.transform.position.x < -0.375)
                    {
                        if (!buttSoundHasTriggered)
                        {
                            buttSoundHasTriggered = true;
                            audio.PlayOneShot(pulledBack);
                            if (missileInFirePosition)
                            {
                                TutorialStep(5);
                            }
                        }
                    }

                    if (butt.transform.position.x < -0.28)
                    {
                        if (!buttStretchingHasPlayed)
                        {
                            buttStretchingHasPlayed = true;
                            audio.PlayOneShot(pullingBack);
                        }
                    }

                    if (butt.transform.position.x < -0.34)
                    {
                        if (!buttStretching2HasPlayed)
                        {
                            buttStretching2HasPlayed = true;
                            audio.PlayOneShot(pullingBack2);
                        }
                    }
                }


                if (hitB.collider.name == "StandControl")
                {
                    if (!standTouched)
                    {
                        standTouched = true;
                        standOriginal = hitB.point.y;
                    }

                    // Stand height is the last resting local y plus the finger's y movement × 8,
                    // clamped to −2…−0.77; the sound plays once going below −1.2 and again,
                    // re-arming, going above −1.1.
                    standOffset = standLeftPosition + (hitB.point.y - standOriginal) * 8;
                    Vector3 standPosition = stand.transform.localPosition;
                    standPosition.y = Mathf.Clamp(standOffset, -2.0f, -0.77f);
                    stand.transform.localPosition = standPosition;
                    if (stand.transform.localPosition.y < -1.2)
                    {
                        if (!standSlidePlayed)
                        {
                            audio.PlayOneShot(standSliding);
                            standSlidePlayed = true;
                        }
                    }

                    if (stand.transform.localPosition.y > -1.1)
                    {
                        if (standSlidePlayed)
                        {
                            standSlidePlayed = false;
                            audio.PlayOneShot(standSliding);
                        }
                    }
                }

                // Ignored while a missile drag is active. The angle is the last resting angle
                // minus the finger's x movement × 1500, clamped to −90…0; for example, a movement
                // of 0.02 from 0 gives −30 degrees.
                if (hitB.collider.name == "SightsControl" || sightsTouched)
                {
                    if (!missileTouched)
                    {
                        if (!sightsTouched)
                        {
                            sightsTouched = true;
                            sightsOriginal = hitB.point.x;
                        }
                        sightsOffset = sightsCurrent - (hitB.point.x - sightsOriginal) * 1500;
                        Vector3 sightsAngles = sights.transform.localEulerAngles;
                        sightsAngles.z = Mathf.Clamp(sightsOffset, -90.0f, 0.0f);
                        sights.transform.localEulerAngles = sightsAngles;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shifts the butt texture offset through −0.125 × 1…5 about 16 ms of real time apart;
    /// `TurnHorizontal` runs the same offsets back from 5 to 0. `buttTurning` blocks a second turn
    /// meanwhile.
    /// </summary>
    public IEnumerator TurnVertical()
    {
        buttTurning = true;
        for (float i = 1; i < 6; i++)
        {
            butt.renderer.material.SetTextureOffset("_MainTex", new Vector2(-0.125f * i, 0));
            yield return new WaitForSeconds(0.016F * slowMoFactor);
        }
        buttVertical = true;
        buttTurning = false;
    }

    public IEnumerator TurnHorizontal()
    {
        buttTurning = true;
        for (float i = 5; i >= 0; i--)
        {
            butt.renderer.material.SetTextureOffset("_MainTex", new Vector2(-0.125f * i, 0));
            yield return new WaitForSeconds(0.016F * slowMoFactor);
        }
        buttVertical = false;
        buttTurning = false;
    }

    /// <summary>
    /// Sets the step and its hint. Steps 1 and 2 share the first text; steps 1, 2 and 4 place the
    /// arrow and its target mirrored for each view and start `AnimateArrow`; step 3 fades the hints
    /// out; step 5 fades the arrow out and the trigger marker in. Visual changes run only while the
    /// tutorial is on.
    /// </summary>
    public void TutorialStep(int newStep)
    {
        tutorialStep = newStep;
        switch (tutorialStep)
        {
            case 1:
                tutorialText.texture = tutorialStep1;
                if (viewNormal)
                {
                    TutorialArrow.transform.position = new Vector3(0.229f, 0.7314f, -1.0f);
                    arrowDestination = 0.9f;
                    Vector3 arrowScale = TutorialArrow.transform.localScale;
                    arrowScale.x = -0.2f;
                    TutorialArrow.transform.localScale = arrowScale;
                }
                else
                {
                    TutorialArrow.transform.position = new Vector3(0.7182f, 0.741f, -1.0f);
                    arrowDestination = 0.05f;
                    Vector3 arrowScale = TutorialArrow.transform.localScale;
                    arrowScale.x = 0;
                    TutorialArrow.transform.localScale = arrowScale;
                }
                if (isTutorialOn)
                {
                    StartCoroutine(AnimateArrow());
                    if (TutorialTrigger.enabled)
                    {
                        StartCoroutine(FadeOut(TutorialTrigger));
                    }
                }
                break;
            case 2:
                tutorialText.texture = tutorialStep1;
                if (viewNormal)
                {
                    TutorialArrow.transform.position = new Vector3(0.9f, 0.52f, -1.0f);
                    arrowDestination = 0.7f;
                    Vector3 arrowScale = TutorialArrow.transform.localScale;
                    arrowScale.x = 0;
                    TutorialArrow.transform.localScale = arrowScale;
                }
                else
                {
                    TutorialArrow.transform.position = new Vector3(0.05f, 0.52f, -1.0f);
                    arrowDestination = 0.25f;
                    Vector3 arrowScale = TutorialArrow.transform.localScale;
                    arrowScale.x = -0.2f;
                    TutorialArrow.transform.localScale = arrowScale;
                }
                if (isTutorialOn)
                {
                    StartCoroutine(AnimateArrow());
                    if (TutorialTrigger.enabled)
                    {
                        StartCoroutine(FadeOut(TutorialTrigger));
                    }
                }
                break;
            case 3:
                tutorialText.texture = tutorialStep2;
                if (isTutorialOn)
                {
                    if (TutorialTrigger.enabled)
                    {
                        StartCoroutine(FadeOut(TutorialTrigger));
                    }
                    if (TutorialArrow.enabled)
                    {
                        StartCoroutine(FadeOut(TutorialArrow));
                    }
                }
                break;
            case 4:
                tutorialText.texture = tutorialStep3;
                if (viewNormal)
                {
                    TutorialArrow.transform.position = new Vector3(0.1897f, 0.514f, -1.0f);
                    arrowDestination = 0.05f;
                    Vector3 arrowScale = TutorialArrow.transform.localScale;
                    arrowScale.x = 0;
                    TutorialArrow.transform.localScale = arrowScale;
                }
                else
                {
                    TutorialArrow.transform.position = new Vector3(0.6987f, 0.5139f, -1.0f);
                    arrowDestination = 0.91f;
                    Vector3 arrowScale = TutorialArrow.transform.localScale;
                    arrowScale.x = -0.2f;
                    TutorialArrow.transform.localScale = arrowScale;
                }
                if (isTutorialOn)
                {
                    StartCoroutine(AnimateArrow());
                    if (TutorialTrigger.enabled)
                    {
                        StartCoroutine(FadeOut(TutorialTrigger));
                    }
                }
                break;
            case 5:
                tutorialText.texture = tutorialStep4;
                if (viewNormal)
                {
                    TutorialTrigger.transform.position = new Vector3(0.5546f, 0.4257f, -1.0f);
                }
                else
                {
                    TutorialTrigger.transform.position = new Vector3(0.4465f, 0.4257f, -1.0f);
                }
                if (isTutorialOn)
                {
                    if (TutorialArrow.enabled)
                    {
                        StartCoroutine(FadeOut(TutorialArrow));
                    }
                    if (!TutorialTrigger.enabled)
                    {
                        StartCoroutine(FadeInGUITexture(TutorialTrigger));
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Fades alpha from 0.5 down by 0.025 per frame (20 frames), disables the texture, then
    /// restores alpha 0.5 so its next enable shows at the usual strength; `FadeOutGUITexture` and
    /// `FadeOut` do the same for any texture passed in.
    /// </summary>
    public IEnumerator TriggerFade()
    {
        for (float i = 0.5f; i > 0; )
        {
            float temp = i;
            Color tempColor = TutorialTrigger.color;
            tempColor.a = temp;
            TutorialTrigger.color = tempColor;
            yield return null;

            i -= 0.025f;
        }
        TutorialTrigger.enabled = false;
        float temp2 = 0.5f;
        Color tempColor2 = TutorialTrigger.color;
        tempColor2.a = temp2;
        TutorialTrigger.color = tempColor2;
    }

    public IEnumerator FadeOutGUITexture(GUITexture fadeOut)
    {
        for (float i = 0.5f; i > 0; )
        {
            float temp = i;
            Color tempColor = fadeOut.color;
            tempColor.a = temp;
            fadeOut.color = tempColor;
            yield return null;

            i -= 0.025f;
        }
        fadeOut.enabled = false;
        float temp2 = 0.5f;
        Color tempColor2 = fadeOut.color;
        tempColor2.a = temp2;
        fadeOut.color = tempColor2;
    }

    /// <summary>
    /// Starts at alpha 0 before enabling so no frame flashes at full strength, rises by 0.025 per
    /// frame for 20 frames, then sets exactly 0.5 to absorb float drift; `FadeIn` is identical.
    /// </summary>
    public IEnumerator FadeInGUITexture(GUITexture fadeIn)
    {
        // first make the gui texture transparent at 0 alpha
        float temp = 0;
        Color tempColor = fadeIn.color;
        tempColor.a = temp;
        fadeIn.color = tempColor;
        // then enable the gui texture in case it is not enabled
        fadeIn.enabled = true;
        // then fade it in until alpha = 0.5
        for (float i = 0; i < 0.5f; )
        {
            float temp1 = i;
            Color tempColor1 = fadeIn.color;
            tempColor1.a = temp1;
            fadeIn.color = tempColor1;
            yield return null;

            i += 0.025f;
        }
        float temp2 = 0.5f;
        Color tempColor2 = fadeIn.color;
        tempColor2.a = temp2;
        fadeIn.color = tempColor2;
    }

    public IEnumerator FadeIn(GUITexture fadeIn)
    {
        // first make the gui texture transparent at 0 alpha
        float temp = 0;
        Color tempColor = fadeIn.color;
        tempColor.a = temp;
        fadeIn.color = tempColor;
        // then enable the gui texture in case it is not enabled
        fadeIn.enabled = true;
        // then fade it in until alpha = 0.5
        for (float i = 0; i < 0.5f; )
        {
            float temp1 = i;
            Color tempColor1 = fadeIn.color;
            tempColor1.a = temp1;
            fadeIn.color = tempColor1;
            yield return null;

            i += 0.025f;
        }
        float temp2 = 0.5f;
        Color tempColor2 = fadeIn.color;
        tempColor2.a = temp2;
        fadeIn.color = tempColor2;
    }

    public IEnumerator FadeOut(GUITexture fadeOut)
    {
        for (float i = 0.5f; i > 0; )
        {
            float temp = i;
            Color tempColor = fadeOut.color;
            tempColor.a = temp;
            fadeOut.color = tempColor;
            yield return null;

            i -= 0.025f;
        }
        fadeOut.enabled = false;
        float temp2 = 0.5f;
        Color tempColor2 = fadeOut.color;
        tempColor2.a = temp2;
        fadeOut.color = tempColor2;
    }

    /// <summary>
    /// Reads the `PIATCameraControl` component from the main camera object into
    /// `cameraControlScript`.
    /// </summary>
    public void Main()
    {
        cameraControlScript = mainCamera.GetComponent(typeof(PIATCameraControl)) as PIATCameraControl;
    }
}
