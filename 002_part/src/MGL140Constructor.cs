/*
 * Runs an interactive six-shot revolving grenade launcher model from single-pointer touch input.
 * Update reads mouse-button state each frame. On press it hit-tests the GUI buttons against
 * fingerPos, or raycasts the "TriggerControl", "SlideControl" and "ReloadControl" colliders.
 * Holding the pointer runs SlideTouch every frame, and releasing it snaps dragged parts back.
 * Firing goes from PrepFireGun, which advances chamberPosition and reads that slot's position
 * flag, to FireGun, which spends the round and starts FireGrenade. Reloading opens the chamber
 * with Reload, drags load shells until AnimateShell records them, and unloads when the device is
 * turned over. Coroutines and Update share dozens of public flags (isBusy, isFiring, chamberOut,
 * zooming, zoomedIn, viewNormal) as locks and mode switches, and every timed step scales its waits
 * by slowMoFactor.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MGL140Constructor : MonoBehaviour {

    //construction variables 
    private Vector3 fingerPos;
    /// <summary>
    /// Touch handling in Update is gated on this flag; the first pointer release after the scene
    /// loads only sets it to true and triggers nothing.
    /// </summary>
    public bool firstTouch;
    /// <summary>
    /// Current tutorial stage, 1 to 5, written by TutorialStep and read back when the hints must be
    /// redrawn after a view switch or tutorial toggle.
    /// </summary>
    public int tutorialStep = 1;

    //Construction
    public bool hasBaseWeaponPack;
    public GameObject gunBody;
    public GameObject hammer;
    public GameObject trigger;
    public GameObject silencer;
    public GameObject chamber;
    public GameObject unloadParent;
    public GameObject barrelTurned;
    public GameObject barrelTurnedOtherSide;
    public GameObject barrel;
    public GameObject barrelOtherSide;
    public GameObject gunBack;
    public GameObject chamberOtherSide;
    /// <summary>
    /// Parent whose child Rigidbodies are made kinematic and rebuilt by the "Rebuild" animation
    /// when follow mode is switched off after the camera followed a grenade.
    /// </summary>
    public GameObject rigidBricks;

    //muzzle flash
    public GameObject newMuzzleFlash;

    //Collider Objects
    public GameObject reloadControlCollider;

    //Clips
    public GameObject clipFull;
    public GameObject clipEmpty;

    //fireGrenades
    public GameObject FireGrenadePrefab;
    /// <summary>
    /// Launch point for grenades; new grenades are spawned at and parented to it, and
    /// ToggleOtherSide shifts its local z for the rear view.
    /// </summary>
    public Transform fireGrenadeParent;
    public BoxCollider grenadeBounceCollider;

    //Explosion
    public Transform explosionMarkTransform;
    public GameObject explosionMark;

    //Cameras
    public Camera mainCamera;

    //GUI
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

    //control GUIs
    public GUITexture GUIControlCloseMenu;
    public GUITexture GUIControlReload;
    public GUITexture GUIControlSelectGun;

    //reload Ammo
    public GUITexture bullet6;
    public GUITexture bullet5;
    public GUITexture bullet4;
    public GUITexture bullet3;
    public GUITexture bullet2;
    public GUITexture bullet1;

    //menu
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
    public GUITexture followIndicator;
    public Texture2D followYES;
    public Texture2D followNO;


    //tutorial
    public GUITexture tutorialText;
    public Texture2D tutorialStep1;
    public Texture2D tutorialStep2;
    public Texture2D tutorialStep3;
    public Texture2D tutorialStep4;
    public Texture2D tutorialStep5;

    //arrow 
    public bool isTutorialOn;
    public GUITexture TutorialArrow;
    public GUITexture TutorialHammer;
    public GUITexture TutorialTrigger;
    public GUITexture TutorialChamber;
    public Texture2D slideHammer;
    public Texture2D slideHammerReverse;
    public bool arrowAnimating;
    /// <summary>
    /// Target x for AnimateArrow's lerp; TutorialStep(4) sets it to 0.6879 and resets the arrow to
    /// x 0.2987.
    /// </summary>
    public float arrowDestination;
    public bool firstBulletFired;
    /// <summary>
    /// Set by FireGun on the first shot of a tutorial run so that the next TutorialStep(2) skips
    /// fading in the trigger hint once, then clears itself.
    /// </summary>
    public bool skipOne;


    //silencer
    public GUITexture silencerAttachedGUI;
    public Texture2D silencerAttachedTexture;
    public Texture2D silencerDetachedTexture;
    public Transform cameraTransform;

    //shell
    public GUITexture clipIndicator;
    public Texture2D ammoBump;
    public Texture2D ammo6;
    public Texture2D ammo5;
    public Texture2D ammo4;
    public Texture2D ammo3;
    public Texture2D ammo2;
    public Texture2D ammo1;
    public Texture2D ammo0;

    //touchLocationX/Y
    private int downX;
    private int downY;
    private int upX;
    private int upY;
    private int mouseX;
    private int mouseY;

    //keeping track of which touch is which
    private float touch1;
    private float touch2;
    private float touch3;

    //audio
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
    public AudioClip spinChamberSound;
    public AudioClip openChamberSound;
    public AudioClip closeChamberSound;

    //Menu Flags
    public bool isSettingsMenu;
    public bool isAccessoriesMenu;

    //Thumbstick Flags
    public bool isSwiping;
    public bool isFiring;
    public bool isBusy;
    public bool userSliding;
    public bool triggerSliding;
    /// <summary>
    /// True when the chamber slot under chamberPosition holds a live round; PrepFireGun derives it
    /// from the position flags and FireGun fires only when it is set.
    /// </summary>
    public bool chambered = true;
    public bool unlimitedAmmo;
    public bool regularThumbstick;
    public bool triggerPulledBack;
    public bool silenced;
    public bool slideHold;
    public bool isCocked;
    public bool unloadingShells;
    public bool slidingBullets;
    public bool slidingTrigger;
    public bool movingToOtherSide;
    public bool zooming;
    public bool zoomedIn;
    public bool zoomedOut;
    public bool isSlowMo;
    public bool slideOffsetCalc;
    public bool triggerOffsetCalc;
    public bool hammerSoundHasTriggered;
    /// <summary>
    /// When set, the reload button calls Bump instead of Reload and clears the flag.
    /// </summary>
    public bool needsBump;
    /// <summary>
    /// Chooses the "BumpToplock" animation over "Bump"; it is cleared when the slide is released.
    /// </summary>
    public bool topLock;
    public bool spinPositionTouched;
    public bool chamberSpinning;
    /// <summary>
    /// Live-round flags for chamber slots 1 to 6. FireGun clears the slot it fires, AnimateShell
    /// fills empty slots during reloading, UnloadShells clears them all, and a refill sets them
    /// all.
    /// </summary>
    public bool position1;
    public bool position2;
    public bool position3;
    public bool position4;
    public bool position5;
    public bool position6;
    /// <summary>
    /// True for the front view and false for the rear view; many branches pick renderers, offsets
    /// and camera yaw from it.
    /// </summary>
    public bool viewNormal = true;
    public bool followingGrenade;
    public bool cameraHasFollowed;
    public bool grenadeLaunched;

    //Vars
    public float viewDifferentOffset;
    /// <summary>
    /// Camera y lift used only during a side switch (0.175), so the camera arcs over the gun; it
    /// returns to 0 once the switch ends.
    /// </summary>
    public float viewHeightJumpOffset;
    /// <summary>
    /// Live rounds left. Normally 0 to 6; Bump and the unlimited-ammo refill in UpdateClip set it
    /// to 7, which matches no clip icon case.
    /// </summary>
    public int ammo = 6;
    /// <summary>
    /// Total shells in the cylinder, spent or live; UnloadShells uses it to choose how many unload
    /// shells to drop.
    /// </summary>
    public int shellsInChamber = 6;
    /// <summary>
    /// Spent shells counted by FireGun; UnloadShells shows this many of the dropped shells with the
    /// spent texture frame.
    /// </summary>
    public int spentShellsInChamber;

    //zoom
    public int zoomDirection;
    public int zoomPivot;



    //balistics
    public int ejectShellReference = 1;
    public int ejectBulletReference = 1;
    public float slideOffset;
    /// <summary>
    /// Only read on slide release, where minus its value is clamped to 0..0.08 and scaled to a 0..1
    /// release volume.
    /// </summary>
    public float slideCalc;
    public float slideReturnPosition;
    /// <summary>
    /// World x of the touch when a zoomed trigger drag began; trigger travel is measured from it.
    /// </summary>
    public float triggerOffset;
    public float triggerCalc;
    /// <summary>
    /// Rest x of the trigger during a drag, -0.211, set by cacheReturnPosition.
    /// </summary>
    public float triggerReturnPosition;
    /// <summary>
    /// 1 in normal play and 0.25 in slow motion. Coroutine waits are multiplied by it and camera
    /// lerp rates divided by it, so both keep their real-time pace under the reduced
    /// Time.timeScale.
    /// </summary>
    public float slowMoFactor;
    public float inputAcceleration;

    //timing vars
    public float myAccelerometer1;
    public float myAccelerometer2;
    public float myAccelerometer3;
    /// <summary>
    /// Time.time of the last shake action; a further shake counts only after 0.5 s more.
    /// </summary>
    public float lastTime;
    public float topLockOffset;
    /// <summary>
    /// Per-frame wait for ShellSpin, BulletSpin and SpinChamber: 0.016 at start, 0.008 in slow
    /// motion and 0.02 after leaving slow motion.
    /// </summary>
    public float animationFrameTime = 0.016f;
    /// <summary>
    /// Cylinder slot 1 to 6 that will fire next after PrepFireGun advances it; it starts at 6 so
    /// the first advance lands on 1.
    /// </summary>
    public int chamberPosition = 6;

    //movment calculations
    public Vector2 originalSlideTouch;
    /// <summary>
    /// Slide-control hit point from the previous held frame; SlideTouch compares the new hit
    /// against it to sense a pull direction.
    /// </summary>
    public Vector3 lastSlideTouch;
    public float spinTouch;
    /// <summary>
    /// Camera position captured in Start before any offsets; every camera move in this class is an
    /// offset from it.
    /// </summary>
    public Vector3 originalCameraPosition;
    /// <summary>
    /// Camera x offset while following a grenade: 5.75 in the front view, 4 in the rear view, 0
    /// otherwise.
    /// </summary>
    public float grenadeFollowOffset;

    //Movement Vars
    public float smoothing = 25;

    //clean
    public Vector3 fireGrenadeReturnPosition;

    //Scripts 
    public MGL140CameraControl cameraControlScript;
    public AnimatedTextureUV newMuzzleAnimationScript;

    //Controls speed of camera
    public float speed = 5;
    public Vector3 swipeVector = Vector3.zero;
    public float deceleration = .8f;

    //Reload
    public GameObject load1;
    public GameObject load2;
    public GameObject load3;
    public GameObject load4;
    public GameObject load5;
    public GameObject load6;

    //unload
    public GameObject unload1;
    public GameObject unload2;
    public GameObject unload3;
    public GameObject unload4;
    public GameObject unload5;
    public GameObject unload6;

    //reload animation calculations
    public float reloadOffset;
    public bool reloadOffsetCalc;
    public float reloadCalc;
    public Vector3 reloadReturnPosition;
    public float reloadReturnPositionY;
    /// <summary>
    /// Spacing between neighbouring load shells, load1.x minus load2.x. For example, with load1 at
    /// 0.10 and load2 at 0.08 it is 0.02, so load3 rests at 0.06.
    /// </summary>
    public float distanceBetweenBullets;
    /// <summary>
    /// Number of shells, counted from load1, that one reload drag moves together; chosen from the
    /// bullet GUI touched when the drag starts.
    /// </summary>
    public int bulletsToMove;
    public bool chamberOut;
    /// <summary>
    /// A loadNReady flag is true while shell N is visible and waiting to be dragged; crossing the
    /// load threshold clears it so the shell is loaded only once and is not snapped back on
    /// release.
    /// </summary>
    public bool load1Ready;
    public bool load2Ready;
    public bool load3Ready;
    public bool load4Ready;
    public bool load5Ready;
    public bool load6Ready;
    /// <summary>
    /// Rest position of the reload collider, captured in Start; Zoom raises it 0.09 on y while
    /// zoomed in and restores it on zoom out.
    /// </summary>
    public Vector3 reloadColliderPosition;




   


    /// <summary>
    /// Ends the analytics session when the app is paused and starts a new one on resume.
    /// </summary>
    public virtual void OnApplicationPause(bool paused) {



        if (paused == true) {

            // Sets a 120000 ms (two-minute) continue-session window just before the session ends.
            FlurryAndroid.setContinueSessionMillis(120000);
            FlurryAndroid.onEndSession();

        } else {

            FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
        }

    }

    // Use this for initialization
    public virtual void Start() {

        // Start logs a page view and launch event, then puts the scene in its initial state:
        // landscape, weak gravity, a full cylinder, closed menus and the stored thumbstick
        // direction.
        FlurryAndroid.onPageView();
        FlurryAndroid.logEvent("Launched Gun - MGL140", false);

        Screen.orientation = ScreenOrientation.LandscapeLeft;
        // Gravity is set to -1 on y for every Rigidbody in the scene, so launched grenades arc
        // slowly.
        Physics.gravity = new Vector3(0, -1, 0);

        //Test to see if player is using paid version, or has purchased the base weapsons pack
        if (PlayerPrefs.GetInt("testbaseweaponpack") == 1 || PlayerPrefs.GetInt("paidVersion") == 1)
            hasBaseWeaponPack = true;
        else
            hasBaseWeaponPack = false;

        Debug.Log("Starting Constructor");

        // Captured before Update starts lerping the camera, so later offsets are measured from the
        // scene's authored position.
        originalCameraPosition = mainCamera.transform.position;

        //init 2D Elements
        slowMoGUI.texture = fastMo2DTexture;

        ammo = 6;
        unlimitedAmmo = false;

        userSliding = false;
        triggerSliding = false;
        triggerPulledBack = false;

        //Setting the bricks up to work
        gunBody.animation.wrapMode = WrapMode.ClampForever;

        // Sets the trigger rest x used by zoomed trigger drags.
        cacheReturnPosition();

        cameraTransform = mainCamera.transform;
        Debug.Log("Camera return Position is " + originalCameraPosition);

        //Menu Settings
        isSettingsMenu = false;
        settingsMenuGUI.enabled = false;
        slowMoGUI.enabled = false;
        unlimitedAmmoGUI.enabled = false;
        thumbstickControlGUI.enabled = false;

        //camera control 
        float thumbDirection = PlayerPrefs.GetFloat("thumbstickDirection");

        // PlayerPrefs.GetFloat returns 0 for a missing key, so anything but a stored -1 falls to
        // the regular direction.
        if (thumbDirection == -1) {
            Debug.Log("Using Inverted Thumbstick");
            cameraControlScript.thumbstickDirection = -1;
            thumbstickControlGUI.texture = invertedControlTexture;
            regularThumbstick = false;
        } else {
            Debug.Log("Using Regular Thumbstick");
            cameraControlScript.thumbstickDirection = 1;
            thumbstickControlGUI.texture = regularControlTexture;
            regularThumbstick = true;
        }

        Debug.Log("Initialised");

        // Per-frame timings are reset here along with the other modes, because Time.timeScale is
        // process-wide and may still hold a value from an earlier scene.
        animationFrameTime = 0.016f;
        slowMoFactor = 1;
        chambered = true;


        // Must be read while the load shells sit at their authored rest layout; every later
        // snap-back is computed from these two values.
        reloadReturnPosition = load1.transform.position;
        distanceBetweenBullets = load1.transform.position.x - load2.transform.position.x;

        // All six slots start live, matching ammo = 6.
        position1 = true;
        position2 = true;
        position3 = true;
        position4 = true;
        position5 = true;
        position6 = true;
        Time.timeScale = 1;
        slowMoFactor = 1;




        // Stored so Zoom can restore the collider after raising it for the zoomed-in view.
        reloadColliderPosition = reloadControlCollider.transform.position;

        //clean

        fireGrenadeReturnPosition = fireGrenadeParent.transform.localPosition;
    }

    public virtual void AnimationTest() {

    }

    /// <summary>
    /// Plays a shell's loading animation, then records it as loaded. Sixteen texture frames step x
    /// by 0.0625 four times per row over four rows, each held 0.016 * slowMoFactor. A further 12
    /// frame-times pass before the shell is hidden and ammo and shellsInChamber are set to
    /// shellRef.
    /// </summary>
    public virtual IEnumerator AnimateShell(GameObject shell, int shellRef) {
        // A zero wait still defers the first frame to a later frame than the one that started the
        // coroutine.
        yield return new WaitForSeconds(0);

        //set the first frame to 0,0
        
        for (float y = 0; y < 4; y++) {
            for (float x = 0; x < 4; x++) {
                shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(x * 0.0625f, y * -0.0625f));
                yield return new WaitForSeconds(0.016f * slowMoFactor);
            }
        }

        // Holds the last frame for twelve more frame-times (0.192 s at normal speed) before the
        // shell disappears.
        yield return new WaitForSeconds(0.016f * slowMoFactor * 12);

        // Shell N makes the count N, and the nested tests mark the lowest cleared slot among 1 to
        // N-1, or slot N if those are all live. For example, after an unload clears every slot,
        // shell 1 sets position1, then shell 2 finds position1 live and sets position2.
        if (shellRef == 1) {
            clipIndicator.texture = ammo1;
            load1.active = false;
            ammo = 1;
            shellsInChamber = 1;
            position1 = true;
        } else if (shellRef == 2) {
            clipIndicator.texture = ammo2;
            load2.active = false;
            ammo = 2;
            shellsInChamber = 2;
            if (position1)
                position2 = true;
            else
                position1 = true;
        } else if (shellRef == 3) {
            clipIndicator.texture = ammo3;
            load3.active = false;
            ammo = 3;
            shellsInChamber = 3;
            if (position1) {
                if (position2)
                    position3 = true;
                else
                    position2 = true;
            } else
                position1 = true;
        } else if (shellRef == 4) {
            clipIndicator.texture = ammo4;
            load4.active = false;
            ammo = 4;
            shellsInChamber = 4;
            if (position1) {
                if (position2) {
                    if (position3)
                        position4 = true;
                    else
                        position3 = true;

                } else
                    position2 = true;
            } else
                position1 = true;
        } else if (shellRef == 5) {
            clipIndicator.texture = ammo5;
            load5.active = false;
            ammo = 5;
            shellsInChamber = 5;
            if (position1) {
                if (position2) {
                    if (position3) {
                        if (position4)
                            position5 = true;
                        else
                            position4 = true;

                    } else
                        position3 = true;

                } else
                    position2 = true;
            } else
                position1 = true;
        } else if (shellRef == 6) {
            clipIndicator.texture = ammo6;
            load6.active = false;
            ammo = 6;
            shellsInChamber = 6;
            if (position1) {
                if (position2) {
                    if (position3) {
                        if (position4) {
                            if (position5)
                                position6 = true;
                            else
                                position5 = true;

                        } else
                            position4 = true;

                    } else
                        position3 = true;

                } else
                    position2 = true;
            } else
                position1 = true;
        }
    }
    /// <summary>
    /// Only the trigger rest x is set here; the slide value is just logged.
    /// </summary>
    public virtual void cacheReturnPosition() {
        //get the return Positions of the target
        Debug.Log("slide Returnb Position is " + slideReturnPosition);
        triggerReturnPosition = -0.211f;
        Debug.Log("Trigger Return Position is " + triggerReturnPosition);
    }


    /// <summary>
    /// Turns a phone shake into a reload or a shot. Each axis is filtered as 0.1 of the new reading
    /// plus 0.9 of the old one, and the shake size is the length of the raw-minus-filtered vector.
    /// For example, a still device that suddenly reads 2.5 on x gives a filtered value of 0.25 and
    /// a delta of 2.25, which passes the 2.2 threshold.
    /// </summary>
    public virtual void FixedUpdate() {
        myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
        myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
        myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;

        float deltaX = Input.acceleration.x - myAccelerometer1;
        float deltaY = Input.acceleration.y - myAccelerometer2;
        float deltaZ = Input.acceleration.z - myAccelerometer3;

        float shakeScale = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);

        // The 0.5 s cooldown on Time.time keeps one shake from triggering several actions over
        // consecutive physics steps.
        if (shakeScale >= 2.20f && Time.time > (lastTime + .5f)) {
            // An open chamber is closed by Reload; otherwise a shot is fired unless a shot or menu
            // change is already running.
            if (chamberOut)
                Reload();
            else if (!isFiring && !isBusy)
                FireFromButton();

            lastTime = Time.time;
        }
    }

    /// <summary>
    /// Runs every frame: starts an unload when the device is turned over, eases the camera toward
    /// its target, handles the Back and Menu keys, and routes pointer press, hold and release.
    /// </summary>
    public virtual void Update() {
        // Unloading needs the chamber open, no unload already running and at least one shell. The
        // device must be turned against the current view (upside-down portrait in the front view,
        // portrait in the rear view) and no reload drag may be in progress.
        if (chamberOut && !unloadingShells && shellsInChamber > 0) {

            //test device orientation against camera orientation
            if (Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown && viewNormal && !slidingBullets)
                StartCoroutine(UnloadShells());
            if (Input.deviceOrientation == DeviceOrientation.Portrait && !viewNormal && !slidingBullets)
                StartCoroutine(UnloadShells());
        }

        //test to see if camera has followed
        if (!zoomedIn) {
            // Eases the camera toward the base position plus the follow, lift and side offsets.
            // Dividing the rate by slowMoFactor offsets the smaller deltaTime under timeScale
            // 0.25. For example, at 60 fps the rate is 0.0167 * 25 = 0.42 normally, and 0.0042 *
            // 25 / 0.25 = 0.42 in slow motion.
            if (mainCamera.transform.position != (originalCameraPosition + new Vector3(grenadeFollowOffset, 0, viewDifferentOffset)))
                cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);

        } else {

            // While zoomed in, only z is eased, so the x and y framing set by Zoom is kept during
            // a side switch.
            if (mainCamera.transform.position.z != (originalCameraPosition.z + viewDifferentOffset)) {
                float newZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
                Vector3 cameraPosition = cameraTransform.position;
                cameraPosition.z = newZ;
                cameraTransform.position = cameraPosition;

            }
        }


        // Escape is the Android Back key. It restores normal time, stores the target scene name
        // under "LoadLevel" and loads the "Loading" scene.
        if (Input.GetKeyUp(KeyCode.Escape)) {
            if (firstTouch) {
                Time.timeScale = 1;
                Time.fixedDeltaTime = 0.033f;
                PlayerPrefs.SetString("LoadLevel", "GunSelection3");
                audio.PlayOneShot(menuSound1);
                Application.LoadLevel("Loading");
            }
        }

        if (Input.GetKeyUp(KeyCode.Menu)) {
            if (firstTouch) {
                audio.PlayOneShot(menuSound1);
                StartCoroutine(ToggleSettings());
            }
        }


        // fingerPos, the press position, is what every Check method hit-tests against.
        if (Input.GetMouseButtonDown(0)) {
            if (firstTouch) {
                downX = (int)Input.mousePosition.x;
                downY = (int)Input.mousePosition.y;
                fingerPos = Input.mousePosition;


                // Outside the settings menu, each gameplay check is an independent hit test, so
                // one press can trigger more than one of them when their areas overlap.
                if (!isSettingsMenu) {

                    CheckFollowMode();
                    CheckTutorial();
                    CheckOtherSide();
                    CheckZoom();
                    CheckSettings();
                    CheckFireButton();
                    CheckReloadButton();

                    // When zoomed in, the trigger is pulled by dragging in SlideTouch instead of
                    // by a tap raycast here.
                    if (!zoomedIn)
                        CheckColliders();
                } else {



                    // The accessories menu offers only its settings, close and gun-selection
                    // buttons; the full settings menu also offers slow motion, ammo mode and
                    // thumbstick direction.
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
        }

        // On release, camera navigation that a Check method may have disabled is turned back on,
        // and any slide, trigger or shell drag is ended.
        if (Input.GetMouseButtonUp(0)) {
            if (firstTouch) {
                upX = (int)Input.mousePosition.x;
                upY = (int)Input.mousePosition.y;

                cameraControlScript.SetNavigate(true);

                GUIFireButton.texture = fireButtonInactiveGUI;

                if (!isSettingsMenu) {
                    // The release sound's volume comes from slide travel. For example, slideCalc =
                    // -0.04 gives 0.04, which lies inside the 0 to 0.08 clamp and scales to 0.5.
                    if (userSliding == true) {
                        float volume = -slideCalc;
                        volume = Mathf.Clamp(volume, 0f, 0.08f);
                        volume /= 0.08f;
                        userSliding = false;
                        audio.PlayOneShot(letGo, volume);
                        topLock = false;
                        topLockOffset = 0;


                        // Only a pull that reached the cock point in SlideTouch chambers a round
                        // on release, spending one from ammo when any remain.
                        if (hammerSoundHasTriggered) {
                            if (ammo == 0)
                                chambered = false;
                            if (ammo > 0) {
                                chambered = true;
                                ammo--;
                                UpdateClip();
                            }
                        }

                        hammerSoundHasTriggered = false;
                        slideOffsetCalc = false;
                        originalSlideTouch = Vector2.zero;

                        Debug.Log("returning Slide");
                    }

                    // The trigger is snapped back to its rest local x and the pull latch is
                    // cleared, so the next drag can fire again.
                    if (slidingTrigger) {
                        triggerOffsetCalc = false;
                        triggerPulledBack = false;
                        trigger.transform.localPosition = new Vector3(-0.9775366f, trigger.transform.localPosition.y, trigger.transform.localPosition.z);
                        slidingTrigger = false;
                    }


                    // Restores the wrap mode that a trigger drag sets to Once.
                    gunBody.animation.wrapMode = WrapMode.ClampForever;
                    reloadOffsetCalc = false;
                    // slidingBullets stays set until ReloadHold's delay passes, which keeps Update
                    // from starting an unload right after a reload drag.
                    StartCoroutine(ReloadHold());
                    spinPositionTouched = false;

                    // Only shells still waiting to be loaded return to their rest spacing; shells
                    // already past the threshold are left to their load animation.
                    if (load1Ready)
                        load1.transform.position = reloadReturnPosition;

                    if (load2Ready)
                        load2.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets, 0, 0);

                    if (load3Ready)
                        load3.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets * 2, 0, 0);

                    if (load4Ready)
                        load4.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets * 3, 0, 0);

                    if (load5Ready)
                        load5.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets * 4, 0, 0);

                    if (load6Ready)
                        load6.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets * 5, 0, 0);

                }
            } else {
                // The first release after load only arms input, so the touch that opened the scene
                // does not press anything.
                firstTouch = true;
            }

        }


        

        // While the pointer is held outside the settings menu, SlideTouch runs every frame to
        // track drags on the slide, trigger and reload colliders.
        if (Input.GetMouseButton(0)) {
            if (firstTouch) {
                mouseX = (int)Input.mousePosition.x;
                mouseY = (int)Input.mousePosition.y;
                //Do left click action here.

                if (!isSettingsMenu)
                    SlideTouch();
            }
        }


    }

    /// <summary>
    /// Same exit path as the Back key: normal time, the stored target scene name, then the
    /// "Loading" scene.
    /// </summary>
    public virtual void CheckBackToGunSelection() {
        if (GUIControlSelectGun.guiTexture.HitTest(fingerPos)) {
            Time.fixedDeltaTime = 0.033f;
            Time.timeScale = 1;
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }
    }

    /// <summary>
    /// A zoom change is ignored while one is animating or while the camera is following a grenade.
    /// </summary>
    public virtual void CheckZoom() {
        if (GUIZoomButton.guiTexture.HitTest(fingerPos))
            if (!zooming && !cameraHasFollowed) {
                StartCoroutine(Zoom());
                cameraControlScript.SetNavigate(false);
            }

            else
                Debug.Log("ignored Zoom Command");
    }

    /// <summary>
    /// Moves between three framings. From the silencer wide view (zoomedOut, FOV 27.75) it returns
    /// to normal (18.25). From zoomed in (9.175) it goes to wide if silenced, otherwise to normal.
    /// From normal it zooms in. Each step sets the FOV, eases the camera and waits one frame-time,
    /// and zooming blocks new commands until the final FOV is set.
    /// </summary>
    public virtual IEnumerator Zoom() {
        if (zoomedOut) {
            zooming = true;
            zoomedOut = false;
            cameraControlScript.zoomedOut = false;
            GUIZoomButton.texture = zoomButtonInactiveGUI;
            if (silenced) cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());

            // Steps 27.75, 26.75 … 19.75 (nine frames), then snaps to 18.25.
            for (float i = 27.75f; i > 19; i -= 1) {
                mainCamera.fieldOfView = i;
                cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25 / slowMoFactor);
                yield return new WaitForSeconds(0.016f * slowMoFactor);
            }

            mainCamera.fieldOfView = 18.25f;
            zooming = false;
        } else if (zoomedIn) {
            if (silenced) {
                zooming = true;
                zoomedIn = false;
                zoomedOut = true;
                GUIZoomButton.texture = zoomButtonInactiveGUI;
                cameraControlScript.zoomedIn = false;
                cameraControlScript.zoomedOut = true;
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());

                // Steps 9 through 26 (eighteen frames) while easing the camera 0.23 right, then
                // snaps to 27.75.
                for (float i = 9; i < 27; i += 1) {
                    mainCamera.fieldOfView = i;
                    cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, 0, 0), Time.deltaTime * 25 / slowMoFactor);
                    yield return new WaitForSeconds(0.016f * slowMoFactor);
                }

                mainCamera.fieldOfView = 27.75f;
                zooming = false;
            } else {
                zooming = true;
                zoomedIn = false;
                cameraControlScript.zoomedIn = false;
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
                GUIZoomButton.texture = zoomButtonInactiveGUI;

                // Steps 9 through 17 (nine frames) with no camera move, then snaps to 18.25.
                for (float i = 9; i < 18; i += 1) {
                    mainCamera.fieldOfView = i;
                    yield return new WaitForSeconds(0.016f * slowMoFactor);
                }

                mainCamera.fieldOfView = 18.25f;
                // The reload collider goes back down to its rest height for the unzoomed view.
                reloadControlCollider.transform.position = reloadColliderPosition;
                zooming = false;
            }
        } else {
            // The tutorial is switched off before zooming in.
            if (isTutorialOn)
                ToggleTutorialObjects();
            zooming = true;
            zoomedIn = true;
            GUIZoomButton.texture = zoomButtonActiveGUI;
            cameraControlScript.zoomedIn = true;
            cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
            // Steps 18.2, 17.2 … 10.2 (nine frames) while easing toward the zoomed framing, then
            // snaps to 9.175.
            for (float i = 18.2f; i > 10; i -= 1) {
                mainCamera.fieldOfView = i;
                cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.1508349f, 0.0263364f, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
                yield return new WaitForSeconds(0.016f * slowMoFactor);
            }

            mainCamera.fieldOfView = 9.175f;
            // The collider is raised 0.09 so the reload drag area matches the zoomed view.
            reloadControlCollider.transform.position = reloadColliderPosition + new Vector3(0, 0.09f, 0);
            zooming = false;
        }



    }

    /// <summary>
    /// Goes straight from the normal view to the silencer wide view: FOV 18.25 … 26.25 (nine
    /// frames), then 27.75.
    /// </summary>
    public virtual IEnumerator SilencerZoom() {
        zooming = true;
        zoomedIn = false;
        zoomedOut = true;
        cameraControlScript.zoomedIn = false;
        cameraControlScript.zoomedOut = true;
        cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());

        for (float i = 18.25f; i < 27; i += 1) {
            mainCamera.fieldOfView = i;
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, 0, 0), Time.deltaTime * 25);
            yield return new WaitForSeconds(0.016f * slowMoFactor);
        }

        mainCamera.fieldOfView = 27.75f;
        zooming = false;


    }

    public virtual void CheckSlowMo() {
        if (slowMoGUI.guiTexture.HitTest(fingerPos)) {
            SlowMo();
            cameraControlScript.SetNavigate(false);
        }
    }

    /// <summary>
    /// Toggles slow motion. Slow mode sets timeScale 0.25, slowMoFactor 0.25, pitch 0.75,
    /// fixedDeltaTime 0.016 and animationFrameTime 0.008. Normal mode sets timeScale 1,
    /// slowMoFactor 1, pitch 1, fixedDeltaTime 0.033 and animationFrameTime 0.02. Because
    /// WaitForSeconds counts scaled time, a 0.016 * 0.25 wait under timeScale 0.25 still lasts
    /// about 0.016 real seconds.
    /// </summary>
    public virtual void SlowMo() {
        if (isSlowMo) {
            audio.PlayOneShot(menuSound1);
            isSlowMo = false;
            newMuzzleAnimationScript.isSlowMo = false;
            cameraControlScript.moveTouchPad.slowMoFactor = 1;
            slowMoGUI.texture = fastMo2DTexture;
            audio.pitch = 1;
            Time.timeScale = 1;
            slowMoFactor = 1;
            cameraControlScript.speed = 1;
            animationFrameTime = 0.02f;
            Time.fixedDeltaTime = 0.033f;
        } else {
            audio.PlayOneShot(menuSound2);
            isSlowMo = true;
            newMuzzleAnimationScript.isSlowMo = true;
            cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
            slowMoGUI.texture = slowMo2DTexture;
            Time.timeScale = 0.25f;
            slowMoFactor = 0.25f;
            audio.pitch = 0.75f;
            cameraControlScript.speed = 2;
            animationFrameTime = 0.008f;
            Time.fixedDeltaTime = 0.016f;
        }
    }

    public virtual void CheckLimitedAmmo() {
        if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos)) {
            LimitAmmo();
            cameraControlScript.SetNavigate(false);
        }
    }

    /// <summary>
    /// Switching to unlimited refills ammo to 6 with every slot live; switching back leaves the
    /// current count. UpdateClip later keeps unlimited ammo going by resetting the count when it
    /// reaches 1.
    /// </summary>
    public virtual void LimitAmmo() {
        if (unlimitedAmmo) {
            audio.PlayOneShot(menuSound1);
            unlimitedAmmo = false;
            unlimitedAmmoGUI.texture = limitedAmmoTexture;
        } else {
            audio.PlayOneShot(menuSound2);
            unlimitedAmmo = true;
            unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
            ammo = 6;
            position1 = true;
            position2 = true;
            position3 = true;
            position4 = true;
            position5 = true;
            position6 = true;
            UpdateClip();
        }
    }

    public virtual void CheckThumbstick() {
        if (thumbstickControlGUI.guiTexture.HitTest(fingerPos)) {
            SetThumbstick();
            cameraControlScript.SetNavigate(false);
        }
    }

    /// <summary>
    /// Flips the camera thumbstick direction and stores it under "thumbstickDirection" as -1 or 1,
    /// the value Start reads back.
    /// </summary>
    public virtual void SetThumbstick() {
        if (regularThumbstick) {
            audio.PlayOneShot(menuSound1);
            regularThumbstick = false;
            PlayerPrefs.SetFloat("thumbstickDirection", -1);
            cameraControlScript.thumbstickDirection = -1;
            thumbstickControlGUI.texture = invertedControlTexture;
        } else {
            audio.PlayOneShot(menuSound2);
            regularThumbstick = true;
            PlayerPrefs.SetFloat("thumbstickDirection", 1);
            cameraControlScript.thumbstickDirection = 1;
            thumbstickControlGUI.texture = regularControlTexture;
        }
    }

    /// <summary>
    /// Eases the camera back to its base position over 31 steps, one frame-time apart.
    /// </summary>
    public virtual IEnumerator ReturnCamera() {
        for (int i = 1; i < 32; i++) {
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
            yield return new WaitForSeconds(0.016f * slowMoFactor);
        }
    }

    public virtual void CheckFollowMode() {
        if (GUIFollowButton.guiTexture.HitTest(fingerPos))
            ToggleFollowMode();
    }

    /// <summary>
    /// Turning follow mode off clears the follow offset and restores yaw 0 (front) or 180 (rear).
    /// If the camera had followed, the brick Rigidbodies are also made kinematic and rebuilt.
    /// Turning it on while a grenade is in flight and the view is not zoomed follows at once with
    /// offset 5.75 and yaw 43 (front) or offset 4 and yaw 117 (rear). Otherwise FireGrenade applies
    /// the follow on the next shot.
    /// </summary>
    public virtual void ToggleFollowMode() {
        if (followingGrenade) {
            followingGrenade = false;
            grenadeFollowOffset = 0;

            if (cameraHasFollowed) {
                // Kinematic bodies stop responding to physics, so the "Rebuild" animation can move
                // the bricks back into place.
                Component[] Brick = rigidBricks.GetComponentsInChildren(typeof(Rigidbody));

                foreach (Rigidbody r in Brick)
                    r.isKinematic = true;

                rigidBricks.animation.Play("Rebuild");
            }


            cameraHasFollowed = false;
            GUIFollowButton.texture = followButtonInactiveGUI;

            if (viewNormal)
                mainCamera.transform.localEulerAngles = new Vector3
                    (mainCamera.transform.localEulerAngles.x, 0, mainCamera.transform.localEulerAngles.z);
            else
                mainCamera.transform.localEulerAngles = new Vector3
                    (mainCamera.transform.localEulerAngles.x, 180, mainCamera.transform.localEulerAngles.z);

            audio.PlayOneShot(menuSound1);
        } else {
            followingGrenade = true;
            GUIFollowButton.texture = followButtonActiveGUI;

            if (followingGrenade && !zoomedIn && grenadeLaunched) {
                cameraHasFollowed = true;

                if (viewNormal) {
                    grenadeFollowOffset = 5.75f;
                    mainCamera.transform.localEulerAngles = new Vector3
                        (mainCamera.transform.localEulerAngles.x, 43, mainCamera.transform.localEulerAngles.z);
                } else {
                    grenadeFollowOffset = 4;
                    mainCamera.transform.localEulerAngles = new Vector3
                        (mainCamera.transform.localEulerAngles.x, 117, mainCamera.transform.localEulerAngles.z);
                }
            }

            audio.PlayOneShot(menuSound2);
        }
    }

    /// <summary>
    /// A new side switch is refused while one is still running.
    /// </summary>
    public virtual void CheckOtherSide() {
        if (otherSideGUI.guiTexture.HitTest(fingerPos))
            if (!movingToOtherSide)
                StartCoroutine(ToggleOtherSide());

    }

    /// <summary>
    /// Moves the camera to the other side of the gun. It first sets a midway offset (z 1.62, y
    /// 0.175), which Update's lerp follows, and waits 0.25 * slowMoFactor. It then swaps the front
    /// and rear renderers, shifts the launch point, redraws the tutorial hints for the new side and
    /// sets the camera yaw. Finally it sets the end offset and holds movingToOtherSide for 0.2 s
    /// more.
    /// </summary>
    public virtual IEnumerator ToggleOtherSide() {
        movingToOtherSide = true;

        if (viewNormal) {
            viewNormal = false;
            viewDifferentOffset = 1.62f;
            viewHeightJumpOffset = 0.175f;

            yield return new WaitForSeconds(0.25f * slowMoFactor);

            //Show the faked out back
            gunBack.renderer.enabled = true;

            //See which barrel is supposed to be seen on the other side
            if (chamberOut) {
                barrelTurnedOtherSide.renderer.enabled = true;
                barrelTurned.renderer.enabled = false;

            } else {
                barrelOtherSide.renderer.enabled = true;
                barrel.renderer.enabled = false;
            }

            gunBody.renderer.enabled = false;
            // Grenades launched in the rear view start 0.019 nearer on local z.
            fireGrenadeParent.transform.localPosition = fireGrenadeReturnPosition + new Vector3(0, 0, -0.019f);

            // Hint positions depend on viewNormal, so the current step is re-applied after the
            // flag changes.
            if (isTutorialOn)
                TutorialStep(tutorialStep);

            //check to see if camera has followed
            if (!cameraHasFollowed)
                mainCamera.transform.localEulerAngles = new Vector3
                    (mainCamera.transform.localEulerAngles.x, 180, mainCamera.transform.localEulerAngles.z);
            else {
                mainCamera.transform.localEulerAngles = new Vector3
                    (mainCamera.transform.localEulerAngles.x, 117, mainCamera.transform.localEulerAngles.z);
                grenadeFollowOffset = 4;
            }

            viewDifferentOffset = 3.281828f;
            viewHeightJumpOffset = 0;

            yield return new WaitForSeconds(0.2f);

            movingToOtherSide = false;
        } else {
            viewNormal = true;
            viewDifferentOffset = 1.62f;
            viewHeightJumpOffset = 0.175f;

            yield return new WaitForSeconds(0.25f * slowMoFactor);
            gunBack.renderer.enabled = false;
            gunBody.renderer.enabled = true;

            if (chamberOut) {
                barrelTurned.renderer.enabled = true;
                barrelTurnedOtherSide.renderer.enabled = false;
            } else {
                barrel.renderer.enabled = true;
                barrelOtherSide.renderer.enabled = false;
            }

            if (isTutorialOn)
                TutorialStep(tutorialStep);

            fireGrenadeParent.transform.localPosition = fireGrenadeReturnPosition;

            if (cameraHasFollowed) {
                grenadeFollowOffset = 5.75f;
                mainCamera.transform.localEulerAngles = new Vector3
                    (mainCamera.transform.localEulerAngles.x, 43, mainCamera.transform.localEulerAngles.z);
            } else
                mainCamera.transform.localEulerAngles = new Vector3
                    (mainCamera.transform.localEulerAngles.x, 0, mainCamera.transform.localEulerAngles.z);
            viewDifferentOffset = 0;
            viewHeightJumpOffset = 0;

            yield return new WaitForSeconds(0.2f);

            movingToOtherSide = false;
        }
    }

    public virtual void CheckSettings() {
        if (GUISettingsButton.guiTexture.HitTest(fingerPos))
            if (!isSettingsMenu && !isBusy)
                StartCoroutine(ToggleSettings());
    }

    /// <summary>
    /// Opens or closes the settings menu and swaps which GUI elements are visible. isBusy stays set
    /// for one frame, which stops a second check on the same press from reopening the menu. For
    /// example, in the full menu CheckCloseSettings closes it, and the CheckSettings call that
    /// follows sees isBusy and does nothing.
    /// </summary>
    public virtual IEnumerator ToggleSettings() {
        isBusy = true;
        if (isSettingsMenu) {
            // Closing from the accessories menu clears only the accessories state and panel.
            if (isAccessoriesMenu) {
                audio.PlayOneShot(menuSound1);
                isSettingsMenu = false;
                isAccessoriesMenu = false;
                accessoriesMenuGUI.enabled = false;

            } else {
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
        } else {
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

            // Opening the menu turns the tutorial off.
            if (isTutorialOn)
                ToggleTutorialObjects();
        }
        // isBusy is released on the next frame, after the rest of this press's checks have run.
        yield return null;
        isBusy = false;
    }

    /// <summary>
    /// A press outside both the settings panel and the gun-selection button closes the menu.
    /// </summary>
    public virtual void CheckCloseSettings() {
        if
            (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu &&
            !GUIControlSelectGun.guiTexture.HitTest(fingerPos)) {
            StartCoroutine(ToggleSettings());

        }
    }

    public virtual void CheckTutorial() {
        if (GUITutorialButton.guiTexture.HitTest(fingerPos)) {
            ToggleTutorialObjects();
            Debug.Log("Tutorial");
        }
    }

    /// <summary>
    /// Turning the tutorial on first leaves slow motion and zoom, then shows the current step.
    /// Turning it off hides the text and arrow at once and fades out any hint still visible.
    /// </summary>
    public virtual void ToggleTutorialObjects() {
        if (!isTutorialOn) {
            if (isSlowMo)
                SlowMo();
            GUITutorialButton.texture = tutorialButtonActiveGUI;
            isTutorialOn = true;
            tutorialText.enabled = true;
            if (zoomedIn)
                StartCoroutine(Zoom());
            TutorialStep(tutorialStep);
        } else {
            isTutorialOn = false;
            tutorialText.enabled = false;
            TutorialArrow.enabled = false;
            GUITutorialButton.texture = tutorialButtonInactiveGUI;
            if (TutorialTrigger.enabled)
                StartCoroutine(FadeOut(TutorialTrigger));
            if (TutorialChamber.enabled)
                StartCoroutine(FadeOut(TutorialChamber));
            if (TutorialHammer.enabled)
                StartCoroutine(FadeOut(TutorialHammer));
            if (TutorialArrow.enabled)
                StartCoroutine(FadeOut(TutorialArrow));
        }
    }

    /// <summary>
    /// Eases the arrow's x toward arrowDestination at Time.deltaTime * 4 / slowMoFactor, one step
    /// every 0.016 s. It runs only while step 4 is active with the tutorial on, and arrowAnimating
    /// stops TutorialStep from starting a second loop.
    /// </summary>
    public virtual IEnumerator AnimateArrow() {
        TutorialArrow.enabled = true;
        Transform arrowTransform = TutorialArrow.transform;
        arrowAnimating = true;

        while (tutorialStep == 4 && isTutorialOn) {
            arrowTransform.position = new Vector3
                (Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 /
                slowMoFactor), arrowTransform.position.y, arrowTransform.position.z);
            yield return new WaitForSeconds(0.016f);
        }
        arrowAnimating = false;
    }

    /// <summary>
    /// Fires only when no shot or menu change is in progress, and stops this press from also moving
    /// the camera.
    /// </summary>
    public virtual void CheckFireButton() {
        if (GUIFireButton.guiTexture.HitTest(fingerPos) && !isBusy && !isFiring) {
            FireFromButton();
            cameraControlScript.SetNavigate(false);
        }
    }

    /// <summary>
    /// The fire button shows its active texture until the next pointer release resets it.
    /// </summary>
    public virtual void FireFromButton() {
        Debug.Log("Player Touched the GuiFireButton");
        if (!isBusy && !isFiring) {
            StartCoroutine(PrepFireGun());
            GUIFireButton.texture = fireButtonActiveGUI;
        }

    }

    /// <summary>
    /// When a bump is pending, the reload button performs it instead of opening or closing the
    /// chamber.
    /// </summary>
    public virtual void CheckReloadButton() {
        if (GUIControlReload.guiTexture.HitTest(fingerPos))
            if (!needsBump) {
                Debug.Log("Touched Reload");
                cameraControlScript.SetNavigate(false);
                Reload();
            } else {
                Debug.Log("touch Bump");
                needsBump = false;
                Bump();
            }
    }

    /// <summary>
    /// Acts only in the rear view, hiding the rear chamber piece after 0.05 s.
    /// </summary>
    public virtual IEnumerator HideChamber() {
        if (!viewNormal) {
            yield return new WaitForSeconds(0.05f);
            chamberOtherSide.renderer.enabled = false;
        }
    }

    /// <summary>
    /// Acts only in the rear view, showing the rear chamber piece after 0.2 * slowMoFactor.
    /// </summary>
    public virtual IEnumerator ShowChamber() {
        if (!viewNormal) {
            yield return new WaitForSeconds(0.2f * slowMoFactor);
            chamberOtherSide.renderer.enabled = true;
        }
    }

    /// <summary>
    /// Opens or closes the cylinder after leaving zoom; it does nothing while a shot is in
    /// progress. Closing hides the load shells and resets their texture frame. Opening lays them
    /// out at rest spacing and makes ready only the shells for empty slots.
    /// </summary>
    public virtual void Reload() {
        if (zoomedIn)
            StartCoroutine(Zoom());
        if (!isFiring) {
            if (chamberOut) {
                // On closing, the tutorial moves to step 3 (empty, open the chamber) or step 2
                // (pull the trigger).
                if (ammo == 0)
                    TutorialStep(3);
                else
                    TutorialStep(2);

                audio.PlayOneShot(closeChamberSound);
                chamberOut = false;

                // A closed cylinder with any ammo counts as chambered.
                if (ammo > 0)
                    chambered = true;
                if (viewNormal) {
                    barrelTurned.renderer.enabled = false;
                    chamber.renderer.enabled = true;
                    barrel.renderer.enabled = true;
                } else {
                    barrelTurnedOtherSide.renderer.enabled = false;
                    chamber.renderer.enabled = true;
                    barrelOtherSide.renderer.enabled = true;
                }

                //hide the unloading bullets
                load1.active = false;
                load2.active = false;
                load3.active = false;
                load4.active = false;
                load5.active = false;
                load6.active = false;


                //reset all the offsets to zero;
                load1.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
                load2.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
                load3.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
                load4.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
                load5.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
                load6.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
            } else {
                // On opening, the tutorial moves to step 4 (drag shells in) when a slot is free,
                // or step 5 when full.
                if (ammo < 6)
                    TutorialStep(4);
                else
                    TutorialStep(5);

                load1.transform.position = reloadReturnPosition;
                load2.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets, 0, 0);
                load3.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets * 2, 0, 0);
                load4.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets * 3, 0, 0);
                load5.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets * 4, 0, 0);
                load6.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets * 5, 0, 0);

                audio.PlayOneShot(openChamberSound);
                chamberOut = true;

                if (viewNormal) {
                    barrelTurned.renderer.enabled = true;
                    chamber.renderer.enabled = false;
                    barrel.renderer.enabled = false;
                } else {
                    barrelTurnedOtherSide.renderer.enabled = true;
                    chamber.renderer.enabled = false;
                    barrelOtherSide.renderer.enabled = false;
                }

                // With N rounds left, shells N+1 to 6 are shown and made ready. For example, ammo
                // 2 shows load3 to load6, and dragging load3 in sets ammo to 3 through
                // AnimateShell. With ammo 6 or 7 no case matches and no shell is shown.
                switch (ammo) {
                    case 0:
                        load1.active = true;
                        load2.active = true;
                        load3.active = true;
                        load4.active = true;
                        load5.active = true;
                        load6.active = true;
                        load1Ready = true;
                        load2Ready = true;
                        load3Ready = true;
                        load4Ready = true;
                        load5Ready = true;
                        load6Ready = true;
                        break;
                    case 1:
                        load2.active = true;
                        load3.active = true;
                        load4.active = true;
                        load5.active = true;
                        load6.active = true;
                        load2Ready = true;
                        load3Ready = true;
                        load4Ready = true;
                        load5Ready = true;
                        load6Ready = true;
                        break;
                    case 2:
                        load3.active = true;
                        load4.active = true;
                        load5.active = true;
                        load6.active = true;
                        load3Ready = true;
                        load4Ready = true;
                        load5Ready = true;
                        load6Ready = true;
                        break;
                    case 3:
                        load4.active = true;
                        load5.active = true;
                        load6.active = true;
                        load4Ready = true;
                        load5Ready = true;
                        load6Ready = true;
                        break;
                    case 4:
                        load5.active = true;
                        load6.active = true;
                        load5Ready = true;
                        load6Ready = true;
                        break;
                    case 5:
                        load6.active = true;
                        load6Ready = true;
                        break;
                }


            }
        }
    }

    /// <summary>
    /// Sets ammo to 7 and the full-clip icon, then restarts the bump animation for the current
    /// slide state. Rewind before Play restarts a clip that is already playing.
    /// </summary>
    public virtual void Bump() {
        ammo = 7;
        audio.PlayOneShot(reload3);
        Debug.Log("Bumped");
        clipIndicator.texture = ammo6;
        if (!topLock) {

            gunBody.animation.Rewind("Bump");
            gunBody.animation.Play("Bump");
        } else {

            gunBody.animation.Rewind("BumpToplock");
            gunBody.animation.Play("BumpToplock");
        }
    }

    /// <summary>
    /// Casts a 5-unit ray from the press and starts firing only on "TriggerControl" with the
    /// chamber closed and no zoom running; other colliders are left to SlideTouch.
    /// </summary>
    public virtual void CheckColliders() {
        if (!isFiring) {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, 5)) {
                Transform objectHit = hit.transform;

                if (hit.collider.name == "TriggerControl" && !chamberOut && !zooming) {
                    Debug.Log("Player Touched the trigger");
                    cameraControlScript.SetNavigate(false);
                    if (!isBusy && !isFiring)
                        StartCoroutine(PrepFireGun());
                }
            }
        }
    }

    /// <summary>
    /// Advances the cylinder one slot, cycling 1 to 6 as (p % 6) + 1, so 6 becomes 1 and 3 becomes
    /// 4. chambered is set from that slot's flag, and three chamber texture frames (x offsets 0.25,
    /// 0.5, 0.75) play before FireGun runs. With the chamber open it calls FireGun directly, which
    /// then clicks empty.
    /// </summary>
    public virtual IEnumerator PrepFireGun() {
        if (!chamberOut) {
            chamberPosition = (chamberPosition % 6) + 1;

            switch (chamberPosition) {
                case 1:
                    if (position1)
                        chambered = true;
                    else
                        chambered = false;
                    break;
                case 2:
                    if (position2)
                        chambered = true;
                    else
                        chambered = false;
                    break;
                case 3:
                    if (position3)
                        chambered = true;
                    else
                        chambered = false;
                    break;
                case 4:
                    if (position4)
                        chambered = true;
                    else
                        chambered = false;
                    break;
                case 5:
                    if (position5)
                        chambered = true;
                    else
                        chambered = false;
                    break;

                case 6:
                    if (position6)
                        chambered = true;
                    else
                        chambered = false;
                    break;
            }


            //spin chamber


            for (float i = 1; i < 4; i += 1) {
                chamber.renderer.material.SetTextureOffset("_MainTex", new Vector2(i * 0.25f, 0));
                yield return new WaitForSeconds(0.016f * slowMoFactor);
            }

            chamber.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);

        }
        FireGun();
    }

    /// <summary>
    /// Fires the current slot when it is chambered, the cylinder is closed and ammo remains. It
    /// clears that slot, counts a spent shell, updates the icon and launches a grenade. TriggerHold
    /// then blocks new shots for 0.4 s. Otherwise it plays the empty click.
    /// </summary>
    public virtual void FireGun() {
        Debug.Log("FireGun");

        // Firing the last round moves the tutorial to step 3, opening the chamber.
        if (ammo == 1)
            TutorialStep(3);

        if (isTutorialOn && !firstBulletFired) {
            firstBulletFired = false;
            StartCoroutine(FadeOut(TutorialTrigger));

            // From step 1 the tutorial jumps to step 2 with skipOne set, so the trigger hint that
            // was just faded out is not faded back in.
            if (tutorialStep == 1) {
                skipOne = true;
                TutorialStep(2);
            }

        }


        // For example, with every slot live, chamberPosition 6 and ammo 6, PrepFireGun moves to
        // slot 1, this clears position1 and ammo becomes 5.
        if (chambered && !chamberOut && ammo > 0) {


            Debug.Log("Setting " + chamberPosition + " to false");

            switch (chamberPosition) {
                case 1:
                    position1 = false;
                    break;
                case 2:
                    position2 = false;
                    break;
                case 3:
                    position3 = false;
                    break;
                case 4:
                    position4 = false;
                    break;
                case 5:
                    position5 = false;
                    break;
                case 6:
                    position6 = false;
                    break;
            }


            if (ammo > 0) {
                ammo--;
                spentShellsInChamber++;
                UpdateClip();

            }

            StartCoroutine(FireGrenade());
            StartCoroutine(TriggerHold());
            isCocked = false;
            gunBody.animation.Rewind("Fire");
            gunBody.animation.Play("Fire");
            audio.PlayOneShot(gunShot);

        } else
            audio.PlayOneShot(emptyClick);
    }

    /// <summary>
    /// Spawns a grenade at the launch point and pushes it with a randomised force. x is 250 times a
    /// factor from 0.9 to 1.1 (225 to 275), y is 0 to 20 and z is -12 to 12. Slow motion doubles
    /// all three. grenadeLaunched stays set for one scaled second so ToggleFollowMode can still
    /// follow this grenade.
    /// </summary>
    public virtual IEnumerator FireGrenade() {
        grenadeLaunched = true;
        GameObject grenade = null;

        grenade = Instantiate(FireGrenadePrefab, fireGrenadeParent.position, fireGrenadeParent.rotation) as GameObject;
        // Parented to the launch point, so the grenade starts in that object's space.
        grenade.transform.parent = fireGrenadeParent;

        float randomVelocityMultiplier = Random.Range(0.9f, 1.1f);
        float randomHeightMultiplier = Random.Range(0.0f, 2f);
        float randomSideMultiplier = Random.Range(-1.2f, 1.2f);

        if (!isSlowMo)
            grenade.rigidbody.AddForce(new Vector3(250 * randomVelocityMultiplier, randomHeightMultiplier * 10, randomSideMultiplier * 10));
        else
            grenade.rigidbody.AddForce(new Vector3(500 * randomVelocityMultiplier, randomHeightMultiplier * 20, randomSideMultiplier * 20));

        // With follow mode on and no zoom, the camera swings to follow: offset 5.75 and yaw 43 in
        // the front view, offset 4 and yaw 117 in the rear view.
        if (followingGrenade && !zoomedIn) {
            cameraHasFollowed = true;
            if (viewNormal) {
                grenadeFollowOffset = 5.75f;
                mainCamera.transform.localEulerAngles = new Vector3
                    (mainCamera.transform.localEulerAngles.x, 43, mainCamera.transform.localEulerAngles.z);
            } else {
                grenadeFollowOffset = 4;
                mainCamera.transform.localEulerAngles = new Vector3
                    (mainCamera.transform.localEulerAngles.x, 117, mainCamera.transform.localEulerAngles.z);
            }
        }

        // WaitForSeconds counts scaled time, so this lasts four real seconds at timeScale 0.25.
        yield return new WaitForSeconds(1);
        grenadeLaunched = false;
    }

    public virtual void EjectShell() {
    }

    /// <summary>
    /// Steps through an 8-by-8 texture grid, x by 0.125 and y by -0.0625 per row. With fast = 0 the
    /// first pass shows 64 frames; with fast = 1 it shows x 0, 2, 4, 6 for 32 frames. A second
    /// 32-frame pass follows, each frame held animationFrameTime.
    /// </summary>
    public virtual IEnumerator ShellSpin(GameObject shell, int fast) {
        yield return new WaitForSeconds(0.02f);

        for (float y = 0; y < 8; y += 1) {
            for (float x = 0; x < 8; x = x + 1 + fast) {
                shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * x, y * -0.0625f));
                yield return new WaitForSeconds(animationFrameTime);
            }

        }

        for (float y2 = 0; y2 < 8; y2 += 1) {
            for (float x2 = 0; x2 < 8; x2 = x2 + 2) {
                shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * x2, y2 * -0.0625f));
                yield return new WaitForSeconds(animationFrameTime);
            }
        }
    }

    /// <summary>
    /// Shows the clip icon for ammo 0 to 6; any other count leaves the icon unchanged.
    /// </summary>
    public virtual void UpdateClip() {
        switch (ammo) {
            case 0:
                clipIndicator.texture = ammo0;
                break;
            case 1:
                clipIndicator.texture = ammo1;
                // With unlimited ammo the count jumps from 1 to 7, so the next shot leaves 6 and
                // firing continues.
                if (unlimitedAmmo)
                    ammo = 7;

                // Every slot flag is set live here whenever the count reaches 1, in both ammo
                // modes.
                position1 = true;
                position2 = true;
                position3 = true;
                position4 = true;
                position5 = true;
                position6 = true;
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
        }
    }

    /// <summary>
    /// Unsilenced shots show the muzzle flash and restart its animation at frame 0; silenced shots
    /// only play the quieter sound.
    /// </summary>
    public virtual void Flash() {
        if (!silenced) {
            newMuzzleFlash.active = true;
            newMuzzleAnimationScript.animationIndex = 0;
            audio.PlayOneShot(gunShot);
        } else {
            audio.PlayOneShot(silencedGunShot);
        }
    }

    public virtual void EjectBullet() {
    }

    /// <summary>
    /// Same frame walk as ShellSpin, but every y offset is shifted by 0.5 into the other half of
    /// the texture.
    /// </summary>
    public virtual IEnumerator BulletSpin(GameObject bullet, int fast) {
        yield return new WaitForSeconds(0.02f);

        for (float y = 0; y < 8; y += 1) {
            for (float x = 0; x < 8; x = x + 1 + fast) {
                bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * x, .5f + y * -0.0625f));
                yield return new WaitForSeconds(animationFrameTime);
            }

        }

        for (float y2 = 0; y2 < 8; y2 += 1) {
            for (float x2 = 0; x2 < 8; x2 = x2 + 2) {
                bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * x2, .5f + y2 * -0.0625f));
                yield return new WaitForSeconds(animationFrameTime);
            }
        }
    }

    /// <summary>
    /// isFiring blocks the fire button, shakes and tap-fire for 0.4 scaled seconds after a shot.
    /// </summary>
    public virtual IEnumerator TriggerHold() {
        isFiring = true;
        slideHold = true;
        yield return new WaitForSeconds(0.4f);
        isFiring = false;
    }

    public virtual void CheckSlide() {
    }

    public virtual void SetFilteredTexture(Texture2D newTexture) {
    }

    /// <summary>
    /// Runs every held frame and raycasts 5 units from the pointer. On "SlideControl", a pull
    /// moving both left and down cocks the gun once. On "TriggerControl" while zoomed in, the
    /// trigger follows the finger and fires past its pull point. On "ReloadControl", the chosen
    /// shells are dragged and each is loaded once past its threshold.
    /// </summary>
    public virtual void SlideTouch() {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, 5)) {
            if (hit.collider.name == "SlideControl") {
                // The first frame of a slide drag records its start point; the flag is cleared on
                // release.
                if (!slideOffsetCalc) {
                    slideOffsetCalc = true;
                    originalSlideTouch = hit.point;
                }

                // A move counts as a pull only when the hit point drops more than 0.0005 on both x
                // and y from the previous held frame.
                if (hit.point.x < (lastSlideTouch.x - 0.0005f) && hit.point.y < (lastSlideTouch.y - 0.0005f)) {
                    // isCocked limits this to one cock per shot; FireGun clears it.
                    // hammerSoundHasTriggered tells the release code to chamber a round.
                    if (!isCocked) {
                        hammerSoundHasTriggered = true;
                        Debug.Log("Cocked");
                        isCocked = true;
                        audio.PlayOneShot(pullBack);
                        if (isSlowMo)
                            gunBody.animation.Play("ClickFast");
                        else
                            gunBody.animation.Play("ClickSlow");

                        // The tutorial moves to step 2 (fire) if a round is chambered, or step 3
                        // (open the chamber) if not.
                        if (chambered)
                            TutorialStep(2);
                        else
                            TutorialStep(3);


                    }
                }
                lastSlideTouch = hit.point;
            }

            if (hit.collider.name == "TriggerControl" && zoomedIn) {
                slidingTrigger = true;
                cameraControlScript.SetNavigate(false);
                if (!triggerOffsetCalc) {
                    triggerOffset = hit.point.x;
                    triggerOffsetCalc = true;
                }

                // Trigger travel is half the finger's x movement. For example, a finger 0.03 left
                // of its start gives -0.211 - 0.015 = -0.226.
                triggerCalc = triggerReturnPosition + ((hit.point.x - triggerOffset) / 2);

                Debug.Log("triggerOffset is " + triggerOffset);

                Debug.Log("triggerCalc is " + triggerCalc);

                // The trigger is drawn only between -0.226 and its rest x -0.211; past either end
                // it stays where it was last placed.
                if (triggerCalc > -0.226f && triggerCalc < triggerReturnPosition) {
                    Vector3 triggerPosition = trigger.transform.position;
                    triggerPosition.x = triggerCalc;
                    trigger.transform.position = triggerPosition;
                }


                // Past -0.225 a shot starts once per drag; triggerPulledBack latches until
                // release.
                if (triggerCalc < -0.225f && !triggerPulledBack) {
                    Debug.Log("Trigger pulled Back");
                    triggerPulledBack = true;
                    if (!isBusy)
                        StartCoroutine(PrepFireGun());

                }

                triggerSliding = true;
                gunBody.animation.wrapMode = WrapMode.Once;


            }



            if (hit.collider.name == "ReloadControl") {
                cameraControlScript.SetNavigate(false);

                // The first frame of a reload drag records the start x and which shell GUI was
                // touched. The tests run from 6 down to 1, so where shells overlap the lower
                // number wins. If no shell GUI is hit, bulletsToMove keeps its value from the
                // previous drag.
                if (!reloadOffsetCalc) {
                    reloadOffset = hit.point.x;

                    if (bullet6.guiTexture.HitTest(fingerPos))
                        bulletsToMove = 6;

                    if (bullet5.guiTexture.HitTest(fingerPos))
                        bulletsToMove = 5;

                    if (bullet4.guiTexture.HitTest(fingerPos))
                        bulletsToMove = 4;

                    if (bullet3.guiTexture.HitTest(fingerPos))
                        bulletsToMove = 3;

                    if (bullet2.guiTexture.HitTest(fingerPos))
                        bulletsToMove = 2;

                    if (bullet1.guiTexture.HitTest(fingerPos))
                        bulletsToMove = 1;

                    Debug.Log(bulletsToMove + " bullets To Move");

                    reloadOffsetCalc = true;

                    // slidingBullets keeps Update from starting an unload while shells are being
                    // dragged.
                    slidingBullets = true;

                }


                //test load offsets


                if (viewNormal)
                    reloadCalc = reloadReturnPosition.x + (hit.point.x - reloadOffset);
                else
                    reloadCalc = reloadReturnPosition.x - (hit.point.x - reloadOffset);

                // Shells move only at or right of their rest x, so dragging back past the start
                // leaves them where they were last placed.
                if (reloadCalc >= reloadReturnPosition.x) {



                    // The first bulletsToMove shells still waiting keep their rest spacing behind
                    // load1. For example, bulletsToMove 3 moves load1 to load3.
                    if (bulletsToMove > 0 && load1Ready)
                        load1.transform.position = new Vector3(reloadCalc,
                            load1.transform.position.y, load1.transform.position.z);

                    if (bulletsToMove > 1 && load2Ready)
                        load2.transform.position = new Vector3(reloadCalc - distanceBetweenBullets,
                            load2.transform.position.y, load2.transform.position.z);

                    if (bulletsToMove > 2 && load3Ready)
                        load3.transform.position = new Vector3(reloadCalc - (2 * distanceBetweenBullets),
                            load3.transform.position.y, load3.transform.position.z);

                    if (bulletsToMove > 3 && load4Ready)
                        load4.transform.position = new Vector3(reloadCalc - (3 * distanceBetweenBullets),
                            load4.transform.position.y, load4.transform.position.z);

                    if (bulletsToMove > 4 && load5Ready)
                        load5.transform.position = new Vector3(reloadCalc - (4 * distanceBetweenBullets),
                            load5.transform.position.y, load5.transform.position.z);

                    if (bulletsToMove > 5 && load6Ready)
                        load6.transform.position = new Vector3(reloadCalc - (5 * distanceBetweenBullets),
                            load6.transform.position.y, load6.transform.position.z);

                    // load1 loads past x 0.138, the others past 0.108. Crossing clears the shell's
                    // ready flag, plays "LoadFast" in slow motion or "Load" otherwise, and starts
                    // AnimateShell to record it. For example, with a rest x of 0.10, a 0.05 drag
                    // puts load1 at 0.15, past 0.138.
                    if (load1.transform.position.x > 0.138f && load1Ready) {
                        Debug.Log("Loading 1");
                        load1Ready = false;
                        if (isSlowMo) {
                            load1.animation.Rewind("LoadFast");
                            load1.animation.Play("LoadFast");
                        } else {
                            load1.animation.Rewind("Load");
                            load1.animation.Play("Load");
                        }
                        StartCoroutine(AnimateShell(load1, 1));
                    }

                    if (load2.transform.position.x > 0.108f && load2Ready) {
                        load2Ready = false;
                        if (isSlowMo) {
                            load2.animation.Rewind("LoadFast");
                            load2.animation.Play("LoadFast");
                        } else {
                            load2.animation.Rewind("Load");
                            load2.animation.Play("Load");
                        }
                        StartCoroutine(AnimateShell(load2, 2));
                    }

                    if (load3.transform.position.x > 0.108f && load3Ready) {
                        load3Ready = false;
                        if (isSlowMo) {
                            load3.animation.Rewind("LoadFast");
                            load3.animation.Play("LoadFast");
                        } else {
                            load3.animation.Rewind("Load");
                            load3.animation.Play("Load");
                        }
                        StartCoroutine(AnimateShell(load3, 3));
                    }

                    if (load4.transform.position.x > 0.108f && load4Ready) {
                        load4Ready = false;
                        if (isSlowMo) {
                            load4.animation.Rewind("LoadFast");
                            load4.animation.Play("LoadFast");
                        } else {
                            load4.animation.Rewind("Load");
                            load4.animation.Play("Load");
                        }
                        StartCoroutine(AnimateShell(load4, 4));
                    }

                    if (load5.transform.position.x > 0.108f && load5Ready) {
                        load5Ready = false;
                        if (isSlowMo) {
                            load5.animation.Rewind("LoadFast");
                            load5.animation.Play("LoadFast");
                        } else {
                            load5.animation.Rewind("Load");
                            load5.animation.Play("Load");
                        }
                        StartCoroutine(AnimateShell(load5, 5));
                    }

                    if (load6.transform.position.x > 0.108f && load6Ready) {
                        load6Ready = false;
                        if (isSlowMo) {
                            load6.animation.Rewind("LoadFast");
                            load6.animation.Play("LoadFast");
                        } else {
                            load6.animation.Rewind("Load");
                            load6.animation.Play("Load");
                        }
                        // Loading the sixth shell fills the cylinder, so the tutorial moves to
                        // step 5, closing it.
                        TutorialStep(5);
                        StartCoroutine(AnimateShell(load6, 6));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Drops the cylinder's shells, then resets the gun to empty with all six load shells ready.
    /// One unload shell is shown per shell present, and the first spentShellsInChamber of them show
    /// the spent frame. For example, 6 shells with 2 spent shows unload1 to unload6, with unload1
    /// and unload2 spent. unloadingShells stays set for one second so Update does not start another
    /// unload.
    /// </summary>
    public virtual IEnumerator UnloadShells() {
        Debug.Log("unloadingShells");
        unloadingShells = true;

        switch (shellsInChamber) {
            case 1:
                unload1.active = true;
                unload2.active = false;
                unload3.active = false;
                unload4.active = false;
                unload5.active = false;
                unload6.active = false;
                break;
            case 2:
                unload1.active = true;
                unload2.active = true;
                unload3.active = false;
                unload4.active = false;
                unload5.active = false;
                unload6.active = false;
                break;
            case 3:
                unload1.active = true;
                unload2.active = true;
                unload3.active = true;
                unload4.active = false;
                unload5.active = false;
                unload6.active = false;
                break;
            case 4:
                unload1.active = true;
                unload2.active = true;
                unload3.active = true;
                unload4.active = true;
                unload5.active = false;
                unload6.active = false;
                break;
            case 5:
                unload1.active = true;
                unload2.active = true;
                unload3.active = true;
                unload4.active = true;
                unload5.active = true;
                unload6.active = false;
                break;
            case 6:
                unload1.active = true;
                unload2.active = true;
                unload3.active = true;
                unload4.active = true;
                unload5.active = true;
                unload6.active = true;
                break;
        }

        //reset all the offsets to zero;
        unload1.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
        unload2.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
        unload3.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
        unload4.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
        unload5.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
        unload6.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);

        switch (spentShellsInChamber) {

            case 1:
                unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f, 0));
                break;
            case 2:
                unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f, 0));
                unload2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f, 0));
                break;
            case 3:
                unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f, 0));
                unload2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f, 0));
                unload3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f, 0));
                break;
            case 4:
                unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f, 0));
                unload2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f, 0));
                unload3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f, 0));
                unload4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f, 0));
                break;
            case 5:
                unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f, 0));
                unload2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f, 0));
                unload3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f, 0));
                unload4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f, 0));
                unload5.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f, 0));
                break;
            case 6:
                unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f, 0));
                unload2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f, 0));
                unload3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f, 0));
                unload4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f, 0));
                unload5.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f, 0));
                unload6.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f, 0));
                break;
        }

        // The sound coroutine receives the counts before they are zeroed just below.
        StartCoroutine(UnloadShellSounds(shellsInChamber, spentShellsInChamber));
        shellsInChamber = 0;
        spentShellsInChamber = 0;
        ammo = 0;
        position1 = false;
        position2 = false;
        position3 = false;
        position4 = false;
        position5 = false;
        position6 = false;

        //reset all the offsets to zero;
        load1.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
        load2.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
        load3.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
        load4.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
        load5.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
        load6.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);


        load1.transform.position = reloadReturnPosition;
        load2.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets, 0, 0);
        load3.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets * 2, 0, 0);
        load4.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets * 3, 0, 0);
        load5.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets * 4, 0, 0);
        load6.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets * 5, 0, 0);


        // After an unload all six slots are empty, so every load shell is shown and ready for the
        // next reload.
        load1.active = true;
        load2.active = true;
        load3.active = true;
        load4.active = true;
        load5.active = true;
        load6.active = true;
        load1Ready = true;
        load2Ready = true;
        load3Ready = true;
        load4Ready = true;
        load5Ready = true;
        load6Ready = true;
        unloadParent.animation.Play("Unload");
        Debug.Log("Set the clip texture to zero");
        clipIndicator.texture = ammo0;

        yield return new WaitForSeconds(1);

        unloadingShells = false;

    }

    /// <summary>
    /// Waits one second, then plays one sound per shell. Each of the first `spent` shells picks a
    /// spent-shell clip from Random.Range(0, 5), whose values 3 and 4 match no case and leave that
    /// shell silent. The remaining shells play the full-shell sound. The first gap is 0 to 0.5 s
    /// and later gaps 0 to 0.3 s.
    /// </summary>
    public virtual IEnumerator UnloadShellSounds(int shells, int spent) {
        yield return new WaitForSeconds(1);
        float randomWaitTime = Random.Range(0.0f, 0.5f);
        int shellReference = default(int);

        //need to play empty SoundS
        for (int i = 0; i < shells; i++) {
            if (spent > 0) {
                shellReference = Random.Range(0, 5);

                switch (shellReference) {
                    case 0:
                        audio.PlayOneShot(shellEmpty);
                        break;
                    case 1:
                        audio.PlayOneShot(shellEmpty2);
                        break;
                    case 2:
                        audio.PlayOneShot(shellEmpty3);
                        break;
                }
                spent--;
            } else
                audio.PlayOneShot(shellFull);
            yield return new WaitForSeconds(randomWaitTime);
            randomWaitTime = Random.Range(0.0f, 0.3f);
        }

    }

    /// <summary>
    /// Picks a random slot 1 to 6 (the int overload of Random.Range excludes 7). It then plays 36
    /// chamber frames, cycling x offsets 0 to 0.5 in 0.125 steps (i % 5), before clearing
    /// chamberSpinning.
    /// </summary>
    public virtual IEnumerator SpinChamber() {
        Debug.Log("SpinChamber");
        chamberPosition = Random.Range(1, 7);
        Debug.Log("ChamberPosition is " + chamberPosition);

        float spinIndex = default(float);
        audio.PlayOneShot(spinChamberSound);

        for (float i = 0; i <= 35; i += 1) {
            spinIndex = i % 5;
            chamber.renderer.material.SetTextureOffset("_MainTex", new Vector2(spinIndex * 0.125f, 0));
            yield return new WaitForSeconds(animationFrameTime);
        }
        chamberSpinning = false;

    }

    /// <summary>
    /// In slow motion the wait is 1 * 0.25 * 2 = 0.5 scaled seconds, two real seconds at timeScale
    /// 0.25; otherwise it is one second.
    /// </summary>
    public virtual IEnumerator ReloadHold() {
        if (isSlowMo)
            yield return new WaitForSeconds(1 * slowMoFactor * 2);
        else
            yield return new WaitForSeconds(1);
        slidingBullets = false;
    }

    /// <summary>
    /// Sets the step and its text texture in every case, but shows or fades hint graphics only
    /// while the tutorial is on. Step 1 shows the hammer hint, 2 the trigger hint, 3 and 5 the
    /// chamber hint, and 4 the sliding arrow. Hint positions are viewport coordinates chosen by
    /// viewNormal.
    /// </summary>
    public virtual void TutorialStep(int newStep) {
        tutorialStep = newStep;

        switch (tutorialStep) {
            case 1:
                tutorialText.texture = tutorialStep1;

                if (viewNormal) {

                    TutorialHammer.transform.position = new Vector3(0.0323f, 0.6227f, 0);
                    TutorialHammer.texture = slideHammer;
                } else {

                    TutorialHammer.transform.position = new Vector3(0.7623f, 0.6227f, 0);
                    TutorialHammer.texture = slideHammerReverse;
                }

                if (isTutorialOn) {
                    if (!TutorialHammer.enabled)
                        StartCoroutine(FadeIn(TutorialHammer));

                    if (TutorialChamber.enabled)
                        StartCoroutine(FadeOut(TutorialChamber));

                    if (TutorialArrow.enabled)
                        StartCoroutine(FadeOut(TutorialArrow));

                    if (TutorialTrigger.enabled)
                        StartCoroutine(FadeOut(TutorialTrigger));
                }
                break;
            case 2:
                tutorialText.texture = tutorialStep2;
                if (viewNormal) {

                    TutorialTrigger.transform.position = new Vector3(0.3664f, 0.3933f, 0);
                } else {

                    TutorialTrigger.transform.position = new Vector3(0.6349f, 0.3933f, 0);
                }

                if (isTutorialOn) {
                    if (TutorialHammer.enabled)
                        StartCoroutine(FadeOut(TutorialHammer));

                    if (TutorialArrow.enabled)
                        StartCoroutine(FadeOut(TutorialArrow));

                    if (TutorialChamber.enabled)
                        StartCoroutine(FadeOut(TutorialChamber));

                    // skipOne suppresses one trigger fade-in after the first tutorial shot, then
                    // clears itself.
                    if (!skipOne) {
                        if (!TutorialTrigger.enabled)
                            StartCoroutine(FadeIn(TutorialTrigger));
                    } else {
                        skipOne = false;
                    }
                } break;
            case 3:
                tutorialText.texture = tutorialStep3;

                if (isTutorialOn) {
                    if (TutorialHammer.enabled)
                        StartCoroutine(FadeOut(TutorialHammer));

                    if (TutorialTrigger.enabled)
                        StartCoroutine(FadeOut(TutorialTrigger));

                    if (!TutorialChamber.enabled)
                        StartCoroutine(FadeIn(TutorialChamber));

                    if (TutorialArrow.enabled)
                        StartCoroutine(FadeOut(TutorialArrow));
                } break;
            case 4:

                tutorialText.texture = tutorialStep4;
                TutorialArrow.transform.position = new Vector3(0.2987f, 0.2426f, 0);
                arrowDestination = 0.6879f;

                if (isTutorialOn) {
                    // The arrow loop starts only with a fresh fade-in and when no loop is running,
                    // so repeated calls do not stack loops.
                    if (!TutorialArrow.enabled) {
                        StartCoroutine(FadeIn(TutorialArrow));

                        if (!arrowAnimating)
                            StartCoroutine(AnimateArrow());
                    }

                    if (TutorialHammer.enabled)
                        StartCoroutine(FadeOut(TutorialHammer));

                    if (TutorialTrigger.enabled)
                        StartCoroutine(FadeOut(TutorialTrigger));

                    if (TutorialChamber.enabled)
                        StartCoroutine(FadeOut(TutorialChamber));
                } break;
            case 5:
                tutorialText.texture = tutorialStep5;

                if (isTutorialOn) {
                    if (TutorialArrow.enabled)
                        StartCoroutine(FadeOut(TutorialArrow));

                    if (!TutorialChamber.enabled)
                        StartCoroutine(FadeIn(TutorialChamber));

                    if (TutorialHammer.enabled)
                        StartCoroutine(FadeOut(TutorialHammer));

                    if (TutorialTrigger.enabled)
                        StartCoroutine(FadeOut(TutorialTrigger));
                } break;
        }
    }

    /// <summary>
    /// Starts transparent and raises alpha by 0.025 per frame up to 0.5, twenty frames in all.
    /// </summary>
    public virtual IEnumerator FadeIn(GUITexture fadeIn) {
        fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, 0);
        fadeIn.enabled = true;

        for (float i = 0; i < 0.5f; i += 0.025f) {
            fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, (i));
            yield return null;
        }

        fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, 0.5f);
    }

    /// <summary>
    /// Lowers alpha from 0.5 by 0.025 per frame, then disables the texture and resets alpha to 0.5,
    /// so a later direct enable shows it at full strength.
    /// </summary>
    public virtual IEnumerator FadeOut(GUITexture fadeOut) {
        for (float i = 0.5f; i > 0; i -= 0.025f) {
            fadeOut.color = new Color(fadeOut.color.r, fadeOut.color.g, fadeOut.color.b, (i));
            yield return null;
        }
        fadeOut.enabled = false;
        fadeOut.color = new Color(fadeOut.color.r, fadeOut.color.g, fadeOut.color.b, 0.5f);
    }

    /// <summary>
    /// Looks up the camera control and muzzle animation components used elsewhere in this class. It
    /// then hides the muzzle flash and parents it to the gun body, so it moves with the gun.
    /// </summary>
    public virtual void Main() {
        Debug.Log("Setting GameObjects");
        Debug.Log("Loading GUITextures");
        Debug.Log("Loading Audio");
        Debug.Log("Setting Flags");
        Debug.Log("Loading Scripts");

        //scripts
        cameraControlScript = mainCamera.GetComponent(typeof(MGL140CameraControl)) as MGL140CameraControl;
        newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
        newMuzzleFlash.active = false;
        newMuzzleFlash.transform.parent = gunBody.transform;

    }
}
