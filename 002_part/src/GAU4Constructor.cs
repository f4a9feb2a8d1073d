/*
 * Drives an interactive minigun model in a Unity scene, turning taps and held touches into
 * spin-up, sustained fire, wind-down, zoom, slow motion, side switching and menu toggles. Awake
 * finds the GUI objects and loads button textures, Start sets the starting state, and Update reads
 * mouse or touch input each frame and dispatches each press to a chain of hit-test checks chosen
 * by which menu is open. Firing runs as a coroutine chain, PrepFireGun to FireGun to a repeating
 * ConstantFireTimer and CheckAutoFire loop, ending in WindDown. The shared flags isFiring,
 * windingUp and windingDown tell Update when to animate barrel, gear and ammo-belt frames. The
 * shared slowMoFactor scales most coroutine waits and camera lerps so motion keeps its real-time
 * pace under Time.timeScale 0.25.
 */
using UnityEngine;
using System;
using System.Collections;
[Serializable]
public class GAU4Constructor : MonoBehaviour
{
    public GameObject gunBody;
    public GameObject[] barrelFrames;
    public GameObject[] gearFrames;
    public GameObject gearsStill;
    public GameObject barrelStill;
    public GameObject gunBodyBack;
    public GameObject gunBodyOtherSide;
    public GameObject ammoLoadHider;
    public GameObject shellEjection;
    public GameObject shellEjectionOtherSide;
    public GameObject stand;
    public GameObject cradle;
    public GameObject cradleOtherSide;
    public GameObject ammoChain;
    public GameObject ammoChainOtherSide;
    public bool coverAttached = true;
    public GameObject muzzleFlash;
    /// <summary>
    /// Index of the visible barrel frame; Update cycles it through 0 to 3, so barrelFrames needs at
    /// least four entries.
    /// </summary>
    public int barrelFrameReference = 1;
    /// <summary>
    /// Index of the visible gear frame; Update cycles it through 0 to 2, so gearFrames needs at
    /// least three entries.
    /// </summary>
    public int gearFrameReference = 1;
    public Transform ammoTransform;
    public Transform ammoOtherSideTransform;
    /// <summary>
    /// Step of the ammo-belt animation, wrapped by ammoMoveFrames; the belt offset is this step
    /// times ammoMoveDistance.
    /// </summary>
    public float ammoFrameReference = 1;
    public float ammoMoveDistance;
    public float ammoReturnPosition;
    public float ammoOtherSideReturnPosition;
    public int ammoMoveFrames = 6;
    public Camera mainCamera;
    private Vector3 fingerPos;
    /// <summary>
    /// Stays false until the first mouse or touch release, and every input branch in Update needs
    /// it true, so the release of the first touch only arms input.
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
    public GUITexture coverAttachedGUI;
    public Texture2D coverAttachedTexture;
    public Texture2D coverDetachedTexture;
    public GUITexture knifeAttachedGUI;
    public GUITexture tutorialText;
    public Texture2D tutorialStep1;
    public Texture2D tutorialStep2;
    public GUITexture TutorialTrigger;
    public int tutorialStep = 1;
    public bool isTutorialOn;
    public Transform cameraTransform;
    public GUITexture clipIndicator;
    public bool viewNormal = true;
    /// <summary>
    /// Z offset added to the camera's start position; ToggleOtherSide moves it through 1.72 to 3.4
    /// or back to 0, and Update and Zoom lerp toward it.
    /// </summary>
    public float viewDifferentOffset = 0.0f;
    public float viewHeightJumpOffset = 0.0f;
    public bool movingToOtherSide;
    public float barrelViewNormalPosition = 0.0170f;
    public float barrelOtherSidePosition = -0.0700f;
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
    public AudioClip reload1;
    public AudioClip reload2;
    public AudioClip reload3;
    public AudioClip menuSound1;
    public AudioClip menuSound2;
    public AudioClip reloadSound;
    public bool triggerHeldDown;
    public bool autoFireHold;
    public bool is3Round;
    public bool isSettingsMenu;
    public bool isAccessoriesMenu;
    public bool isSwiping;
    public bool isFiring;
    /// <summary>
    /// Set by ToggleSettings for one frame so a settings toggle and a press in the same frame can't
    /// reopen the menu at once; firing and reloading also check it.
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
    public bool ammoNeedsAnimation;
    public bool ammoReloading;
    public bool windingDown;
    public bool windingUp;
    public bool zooming;
    public bool zoomedIn;
    public bool zoomedOut;
    public bool isSlowMo;
    public bool wheelTopTouched;
    public bool wheelBottomTouched;
    public bool triggerOffsetCalc;
    public bool hammerSoundHasTriggered;
    public bool needsBump;
    public bool topLock;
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
    /// 1 in normal speed, 0.25 in slow motion; waits multiply by it and lerp rates divide by it, so
    /// under the matching Time.timeScale they keep their real-time length.
    /// </summary>
    public float slowMoFactor = 1;
    public float inputAcceleration;
    public float myAccelerometer1;
    public float myAccelerometer2;
    public float myAccelerometer3;
    public float lastTime;
    public float topLockOffset;
    public float animationFrameTime;
    public int ammoUpdateReference;
    public int pilotAnimationReference;
    public float valveRotationQuotient;
    public float ammoTextureOffset;
    public bool ammoRunningOut;
    public float muzzlePositionViewNormal;
    public float muzzlePositionOtherSide = 0.05f;
    public Vector3 originalCameraPosition;
    public float originalWheelTopTouchPosition;
    public float originalWheelBottomTouchPosition;
    public GAU4CameraControl cameraControlScript;
    public float speed = 5f;
    public Vector3 swipeVector = Vector3.zero;
    public float deceleration = 0.8f;
    public bool touchPadBeingUsed = false;
    public MinigunBarrelLoopScript minigunBarrelLoopScript;
    public AudioSource[] soundMaker;
    public AudioSource[] shellSoundMaker;
    /// <summary>
    /// Next slot in soundMaker for Flash, used round-robin.
    /// </summary>
    private int soundEmitter;
    private int shellSoundEmitter;

    /// <summary>
    /// Ends the analytics session when the app pauses, allowing 120000 milliseconds (two minutes)
    /// for the session to resume, and starts a new one when the app returns.
    /// </summary>
    public virtual void OnApplicationPause(bool paused)
    {
        const bool pauseValue = true;
        if (paused == pauseValue)
        {
            FlurryAndroid.setContinueSessionMillis(120000);
            FlurryAndroid.onEndSession();
        }
        else
            FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
    }


    /// <summary>
    /// Runs before Start, so the GUI objects Start disables and the textures it assigns are already
    /// found here by hierarchy path and loaded from Resources.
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


    public virtual void Start()
    {
        // Fixes the screen to landscape, since the GUI hit areas and touch-pad corner assume that
        // layout.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        barrelStill.active = true;
        muzzleFlash.AddComponent("MinigunMuzzleLoopScript");
        muzzleFlash.active = false;
        chambered = true;
        originalCameraPosition = mainCamera.transform.position;
        slowMoGUI.guiTexture.texture = fastMo2DTexture;
        // Starting round count; LimitAmmo also resets to this value.
        ammo = 660;
        unlimitedAmmo = false;
        userSliding = false;
        triggerSliding = false;
        triggerPulledBack = false;
        // ClampForever holds the gun body animation on its last frame after it ends rather than
        // rewinding.
        gunBody.animation.wrapMode = WrapMode.ClampForever;
        // Must run before Update animates the ammo belt, because the belt offsets are added to the
        // positions cached here.
        cacheReturnPosition();
        cameraTransform = mainCamera.transform;
        isSettingsMenu = false;
        settingsMenuGUI.guiTexture.enabled = false;
        slowMoGUI.guiTexture.enabled = false;
        unlimitedAmmoGUI.guiTexture.enabled = false;
        thumbstickControlGUI.guiTexture.enabled = false;
        // GetFloat gives 0 when the key was never saved, so only a stored -1 (written by
        // SetThumbstick) picks inverted control; 0 or 1 both give regular control.
        float thumbstickPref = PlayerPrefs.GetFloat("thumbstickDirection");
        if (thumbstickPref == -1)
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

        // Resets slow motion each time the scene starts, since Time.timeScale outlasts scene
        // loads.
        slowMoFactor = 1;
        Time.timeScale = 1;
    }


    /// <summary>
    /// Records the resting muzzle z and the resting ammo-belt positions, one per side; the belt
    /// animation and the side switch add offsets to these, so they must be read while the objects
    /// are at rest.
    /// </summary>
    public virtual void cacheReturnPosition()
    {
        muzzlePositionViewNormal = muzzleFlash.transform.localPosition.z;
        ammoReturnPosition = ammoTransform.localPosition.y;
        ammoOtherSideReturnPosition = ammoOtherSideTransform.localPosition.x;
    }


    /// <summary>
    /// Keeps a running average of each accelerometer axis, moving 10% toward the new sample each
    /// physics step, and takes the size of the sample minus that average, so only quick shakes
    /// count and steady tilt or gravity drops out.
    /// </summary>
    public virtual void FixedUpdate()
    {
        myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
        myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
        myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
        float xLowPass = Input.acceleration.x - myAccelerometer1;
        float yLowPass = Input.acceleration.y - myAccelerometer2;
        float zLowPass = Input.acceleration.z - myAccelerometer3;
        float inputAcceleration = Mathf.Sqrt(xLowPass * xLowPass + yLowPass * yLowPass + zLowPass * zLowPass);
    }


    public virtual void Update()
    {
        // Spins the barrel and gears by hiding the current frame and showing the next, once per
        // rendered frame, during spin-up, fire and spin-down alike.
        if (isFiring || windingDown || windingUp)
        {
            barrelFrames[barrelFrameReference].renderer.enabled = false;
            // Wraps after four frames, e.g. 3 goes to (3 + 1) % 4 = 0.
            barrelFrameReference = (barrelFrameReference + 1) % 4;
            barrelFrames[barrelFrameReference].renderer.enabled = true;
            gearFrames[gearFrameReference].renderer.enabled = false;
            gearFrameReference = (gearFrameReference + 1) % 3;
            gearFrames[gearFrameReference].renderer.enabled = true;
            // Only the belt on the side in view moves, and only during sustained fire, not while
            // winding up or down.
            if (isFiring)
                if (viewNormal)
                {
                    ammoFrameReference = (ammoFrameReference + 1) % ammoMoveFrames;
                    // Example: with ammoMoveFrames 6 the step runs 0 to 5, so at step 3 and a move
                    // distance of 0.01 the belt sits 0.03 from its rest position, then snaps back
                    // at step 0.
                    float ammoMovePosition = ammoReturnPosition + (ammoMoveDistance * ammoFrameReference);
                    Vector3 tempAmmoPos = ammoTransform.localPosition;
                    tempAmmoPos.y = ammoMovePosition;
                    ammoTransform.localPosition = tempAmmoPos;
                }
                else
                {
                    ammoFrameReference = (ammoFrameReference + 1) % ammoMoveFrames;
                    float ammoMovePosition = ammoOtherSideReturnPosition + (ammoMoveDistance * ammoFrameReference);
                    Vector3 tempAmmoPos = ammoOtherSideTransform.localPosition;
                    tempAmmoPos.x = ammoMovePosition;
                    ammoOtherSideTransform.localPosition = tempAmmoPos;
                }
        }

        // When not zoomed the camera eases toward its start position plus the side offsets; while
        // the touch pad is in use this is paused so the pad can move the camera freely.
        if (!zoomedIn)
        {
            if (mainCamera.transform.position != originalCameraPosition + new Vector3(0, 0, viewDifferentOffset))
            {
                if (!touchPadBeingUsed)
                    cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, viewHeightJumpOffset, viewDifferentOffset), (Time.deltaTime * 10) / slowMoFactor);
            }
        }
        else if (cameraTransform.position.z != originalCameraPosition.z + viewDifferentOffset)
        {
            // When zoomed only z is eased, at 25 per second, so the zoomed framing keeps its x and
            // y.
            float newViewOffset = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, (Time.deltaTime * 25) / slowMoFactor);
            Vector3 tempCamPos = cameraTransform.position;
            tempCamPos.z = newViewOffset;
            cameraTransform.position = tempCamPos;
        }

        // The back key leaves for the gun selection scene by way of the loading scene, resetting
        // timeScale first so slow motion does not carry over.
        if (Input.GetKeyUp(KeyCode.Escape) && firstTouch)
        {
            Time.timeScale = 1;
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }

        if (Input.GetKeyUp(KeyCode.Menu) && firstTouch)
        {
            audio.PlayOneShot(menuSound1);
            StartCoroutine(ToggleSettings());
        }

        // fingerPos, stored here, is what each Check method hit-tests against, so it must be set
        // before they run.
        if (Input.GetMouseButtonDown(0) && firstTouch)
        {
            downX = (int)Input.mousePosition.x;
            downY = (int)Input.mousePosition.y;
            fingerPos = Input.mousePosition;
            // Which checks run depends on the open menu: the main view, the accessories panel or
            // the settings panel. Several checks can act on one press, in the order listed.
            if (!isSettingsMenu)
            {
                CheckTutorial();
                CheckZoom();
                CheckSettings();
                CheckFireButton();
                CheckReloadButton();
                CheckOtherSide();
                CheckColliders();
                CheckFireMode();
                CheckTouchPad();
            }
            else
                if (isAccessoriesMenu)
                {
                    CheckKnife();
                    CheckSettings();
                    CheckCloseSettings();
                    CheckBackToGunSelection();
                }
                else
                {
                    CheckSlowMo();
                    CheckLimitedAmmo();
                    CheckThumbstick();
                    // CheckCloseSettings runs before CheckSettings; the close sets isBusy
                    // synchronously, so CheckSettings in the same frame does not reopen the menu.
                    CheckCloseSettings();
                    CheckSettings();
                    CheckBackToGunSelection();
                }
        }

        if (Input.GetMouseButtonUp(0))
            if (firstTouch)
            {
                // Releasing ends a held trigger; if the gun was firing, AutoFireHold blocks
                // PrepFireGun for one second so a quick re-tap can't restart the spin at once.
                triggerTapReference += 1;
                triggerHeldDown = false;
                bulletsFired = 0;
                if (isFiring)
                    StartCoroutine(AutoFireHold());
                wheelTopTouched = false;
                wheelBottomTouched = false;
                GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
                upX = (int)Input.mousePosition.x;
                upY = (int)Input.mousePosition.y;
                touchPadBeingUsed = false;
            }
            else
                firstTouch = true;


        if (Input.GetMouseButton(0) && firstTouch)
        {
            mouseX = (int)Input.mousePosition.x;
            mouseY = (int)Input.mousePosition.y;
            // Drag handling runs only outside the menu and while valveRotationQuotient is above
            // -360.
            if (!isSettingsMenu && !(valveRotationQuotient <= -360))
                SlideTouch();
        }
    }


    /// <summary>
    /// A press in the bottom-left 140 by 80 pixel corner (mouse coordinates start at the bottom
    /// left) marks the touch pad in use, which pauses the camera easing in Update until release.
    /// </summary>
    public virtual void CheckTouchPad()
    {
        if (downX < 140 && downY < 80)
        {
            touchPadBeingUsed = true;
        }
    }


    public virtual void CheckBackToGunSelection()
    {
        // Same exit path as the back key, reached through the select-gun control in either menu.
        if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
        {
            Time.timeScale = 1;
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }
    }

    //=================================
    // FIRE MODE
    //=================================
    public virtual void CheckFireMode()
    {
    }


    public virtual void ToggleFireMode()
    {
    }

    //=================================
    // ZOOM
    //=================================
    public virtual void CheckZoom()
    {
        // zooming blocks a new zoom until the running one finishes its field-of-view steps.
        if (GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming)
        {
            StartCoroutine(Zoom());
            cameraControlScript.SetNavigate(false);
        }
    }


    /// <summary>
    /// Steps the field of view one degree per 0.016 scaled seconds and then sets an exact end
    /// value: zooming out covers 9 through 17 and ends at 18.25, zooming in covers 18.2 down to
    /// 10.2 and ends at 9.175, nine steps each way.
    /// </summary>
    public virtual IEnumerator Zoom()
    {
        if (zoomedIn)
        {
            zooming = true;
            zoomedIn = false;
            cameraControlScript.zoomedIn = false;
            // This is true when silenced or knifeActive is set.
            if (!(!silenced && !knifeActive))
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
            GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
            for (float i = 9; i < 18; i++)
            {
                mainCamera.fieldOfView = i;
                yield return new WaitForSeconds(0.016f * slowMoFactor);
            }
            mainCamera.fieldOfView = 18.25f;
            zooming = false;
        }
        else
        {
            // The tutorial is turned off before zooming in.
            if (isTutorialOn)
                ToggleTutorialObjects();
            zooming = true;
            zoomedIn = true;
            cameraControlScript.zoomedIn = true;
            cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
            GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
            for (float i = 18.2f; i > 10; i--)
            {
                mainCamera.fieldOfView = i;
                yield return new WaitForSeconds(0.016f * slowMoFactor);
            }
            mainCamera.fieldOfView = 9.175f;
            zooming = false;
        }
    }

    //=================================
    // SLOW-MO
    //=================================
    public virtual void CheckSlowMo()
    {
        if (slowMoGUI.guiTexture.HitTest(fingerPos))
        {
            SlowMo();
            cameraControlScript.SetNavigate(false);
        }
    }


    /// <summary>
    /// Flips between normal speed and a quarter of it; slowMoFactor, the touch pad's own factor,
    /// timeScale, audio pitch, camera speed and animationFrameTime all change together, so a new
    /// time-dependent value should be added to both branches.
    /// </summary>
    public virtual void SlowMo()
    {
        if (isSlowMo)
        {
            audio.PlayOneShot(menuSound1);
            isSlowMo = false;
            cameraControlScript.moveTouchPad.slowMoFactor = 1;
            slowMoGUI.guiTexture.texture = fastMo2DTexture;
            audio.pitch = 1;
            Time.timeScale = 1;
            slowMoFactor = 1;
            cameraControlScript.speed = 1;
            animationFrameTime = 0.016f;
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
            cameraControlScript.speed = 2;
            animationFrameTime = 0.01f;
        }
    }

    //=================================
    // LIMITED AMMO
    //=================================
    public virtual void CheckLimitedAmmo()
    {
        if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos))
        {
            LimitAmmo();
            cameraControlScript.SetNavigate(false);
        }
    }


    /// <summary>
    /// Switching to unlimited refills to 660 and refreshes the clip display; switching back to
    /// limited leaves the count where it was.
    /// </summary>
    public virtual void LimitAmmo()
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
            ammo = 660;
            UpdateClip();
        }
    }

    //=================================
    // THUMBSTICK
    //=================================
    public virtual void CheckThumbstick()
    {
        if (thumbstickControlGUI.guiTexture.HitTest(fingerPos))
        {
            SetThumbstick();
            cameraControlScript.SetNavigate(false);
        }
    }


    /// <summary>
    /// The choice is saved under thumbstickDirection so Start restores it on the next load; the
    /// camera script's direction is set right away as well.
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

    //=================================
    // ACCESSORIES
    //=================================
    public virtual void CheckAccessories()
    {
    }


    /// <summary>
    /// Hides the settings panel items and shows the accessories panel; isAccessoriesMenu then makes
    /// Update route presses to the accessories checks.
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


    public virtual void CheckKnife()
    {
    }


    public virtual void ToggleKnife()
    {
    }


    /// <summary>
    /// Eases the camera toward its start position over 31 steps, each waiting 0.016 scaled seconds.
    /// The lerp uses the scaled deltaTime without dividing by slowMoFactor.
    /// </summary>
    public virtual IEnumerator ReturnCamera()
    {
        for (int i = 1; i < 32; i++)
        {
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
            yield return new WaitForSeconds(0.016f * slowMoFactor);
        }
    }

    //=================================
    // MENUS
    //=================================
    public virtual void CheckSettings()
    {
        // Only opens the menu; closing goes through CheckCloseSettings or the menu key.
        if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
            StartCoroutine(ToggleSettings());
    }


    /// <summary>
    /// Opening shows the settings items and top menu, hides the other-side button and turns off the
    /// tutorial; closing reverses the visibility. isBusy stays set until the next frame.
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
            GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
            settingsMenuGUI.guiTexture.enabled = true;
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


    public virtual void CheckCloseSettings()
    {
        // Closes when the press lands outside the settings panel and not on the select-gun
        // control, or on the close control.
        if ((!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos)) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
            StartCoroutine(ToggleSettings());
    }

    //=================================
    // OTHER SIDE
    //=================================
    public virtual void CheckOtherSide()
    {
        if (otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide)
            StartCoroutine(ToggleOtherSide());
    }


    /// <summary>
    /// Swaps the gun between its two faces. The camera first eases toward the 1.72 offset with a
    /// 0.4 height lift, then after 0.25 scaled seconds the renderers for the new side are swapped,
    /// the camera turns to 180 or 0 degrees, and the barrel and muzzle move to that side's z.
    /// </summary>
    public virtual IEnumerator ToggleOtherSide()
    {
        movingToOtherSide = true;
        if (viewNormal)
        {
            viewNormal = false;
            // Midway offset and lift give the camera an arc while the model is swapped out of
            // sight.
            viewDifferentOffset = 1.72f;
            viewHeightJumpOffset = 0.4f;
            yield return new WaitForSeconds(0.25f * slowMoFactor);
            gunBody.renderer.enabled = false;
            gunBodyOtherSide.renderer.enabled = true;
            shellEjection.renderer.enabled = false;
            shellEjectionOtherSide.renderer.enabled = true;
            cradle.renderer.enabled = false;
            cradleOtherSide.renderer.enabled = true;
            ammoLoadHider.renderer.enabled = true;
            gunBodyBack.renderer.enabled = false;
            ammoChainOtherSide.renderer.enabled = true;
            ammoChain.renderer.enabled = false;
            const int viewAngle = 180;
            int holder = viewAngle;
            Vector3 tempCamAngle = mainCamera.transform.localEulerAngles;
            tempCamAngle.y = holder;
            mainCamera.transform.localEulerAngles = tempCamAngle;
            float tempBarrelPos = barrelOtherSidePosition;
            Vector3 tempBarrelAngle = barrelStill.transform.localPosition;
            tempBarrelAngle.z = tempBarrelPos;
            barrelStill.transform.localPosition = tempBarrelAngle;
            float tempMuzzleAngle = muzzlePositionOtherSide;
            Vector3 tempMuzzlePos = muzzleFlash.transform.localPosition;
            tempMuzzlePos.z = tempMuzzleAngle;
            muzzleFlash.transform.localPosition = tempMuzzlePos;
            if (isTutorialOn)
                TutorialStep(tutorialStep);
            // Final offset for the far side; the lift drops back to 0.
            viewDifferentOffset = 3.4f;
            viewHeightJumpOffset = 0f;
            // This wait is not scaled by slowMoFactor, so in slow motion it lasts 0.8 real seconds
            // before another switch is allowed.
            yield return new WaitForSeconds(0.2f);
            movingToOtherSide = false;
        }
        else
        {
            viewNormal = true;
            viewDifferentOffset = 1.72f;
            viewHeightJumpOffset = 0.4f;
            yield return new WaitForSeconds(0.25f * slowMoFactor);
            gunBody.renderer.enabled = true;
            gunBodyOtherSide.renderer.enabled = false;
            gunBodyBack.renderer.enabled = true;
            shellEjection.renderer.enabled = true;
            shellEjectionOtherSide.renderer.enabled = false;
            cradle.renderer.enabled = true;
            cradleOtherSide.renderer.enabled = false;
            ammoLoadHider.renderer.enabled = false;
            ammoChainOtherSide.renderer.enabled = false;
            ammoChain.renderer.enabled = true;
            const int viewAngle = 0;
            int holder = viewAngle;
            Vector3 tempCamAngle = mainCamera.transform.localEulerAngles;
            tempCamAngle.y = holder;
            mainCamera.transform.localEulerAngles = tempCamAngle;
            float tempBarrelPos = barrelViewNormalPosition;
            Vector3 tempBarrelAngle = barrelStill.transform.localPosition;
            tempBarrelAngle.z = tempBarrelPos;
            barrelStill.transform.localPosition = tempBarrelAngle;
            // Uses the muzzle z cached by cacheReturnPosition.
            float tempMuzzleAngle = muzzlePositionViewNormal;
            Vector3 tempMuzzlePos = muzzleFlash.transform.localPosition;
            tempMuzzlePos.z = tempMuzzleAngle;
            muzzleFlash.transform.localPosition = tempMuzzlePos;
            if (isTutorialOn)
                TutorialStep(tutorialStep);
            viewDifferentOffset = 0f;
            viewHeightJumpOffset = 0f;
            yield return new WaitForSeconds(0.2f);
            movingToOtherSide = false;
        }
    }

    //=================================
    // TUTORIAL
    //=================================
    public virtual void CheckTutorial()
    {
        if (GUITutorialButton.guiTexture.HitTest(fingerPos))
            ToggleTutorialObjects();
    }


    /// <summary>
    /// Turning the tutorial on leaves slow motion and zoom first, then shows the current step;
    /// turning it off hides the text and fades out the trigger marker if shown.
    /// </summary>
    public virtual void ToggleTutorialObjects()
    {
        if (!isTutorialOn)
        {
            if (isSlowMo)
                SlowMo();
            isTutorialOn = true;
            tutorialText.guiTexture.enabled = true;
            if (zoomedIn)
                StartCoroutine(Zoom());
            GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
            TutorialStep(tutorialStep);
        }
        else
        {
            isTutorialOn = false;
            tutorialText.guiTexture.enabled = false;
            if (TutorialTrigger.guiTexture.enabled)
                StartCoroutine(FadeOut(TutorialTrigger));
            GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
        }
    }

    //=================================
    // FIRE
    //=================================
    public virtual void CheckFireButton()
    {
        // triggerHeldDown stays true until release, which is what keeps sustained fire going.
        if (GUIFireButton.guiTexture.HitTest(fingerPos))
        {
            triggerHeldDown = true;
            if (!isBusy && !isFiring)
                FireFromButton();
            GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
        }
    }


    /// <summary>
    /// Starts the spin-up unless ammo is above 0 while flameOn is set. With no ammo it still
    /// starts, so FireGun spins up and then winds down with WindDown(0).
    /// </summary>
    public virtual void FireFromButton()
    {
        if (!isBusy && !isFiring)
            if (ammo > 0)
            {
                if (!flameOn)
                    StartCoroutine(PrepFireGun());
            }
            else
                StartCoroutine(PrepFireGun());
    }


    /// <summary>
    /// For one second after a release during fire, PrepFireGun refuses to start a new spin-up.
    /// </summary>
    public virtual IEnumerator AutoFireHold()
    {
        autoFireHold = true;
        yield return new WaitForSeconds(1);
        autoFireHold = false;
    }


    /// <summary>
    /// Delay between bursts of the sustained-fire loop; in slow motion 0.1345 scaled seconds under
    /// timeScale 0.25 gives about 0.54 real seconds, close to the normal 0.528.
    /// </summary>
    public virtual IEnumerator ConstantFireTimer()
    {
        if (!isSlowMo)
            yield return new WaitForSeconds(0.528f);
        else
            yield return new WaitForSeconds(0.1345f);
        CheckAutoFire();
    }


    /// <summary>
    /// One turn of the fire loop: while the trigger is held and ammo is above 0 it plays a shot and
    /// schedules the next turn, otherwise it winds down and the loop ends.
    /// </summary>
    public virtual void CheckAutoFire()
    {
        if (triggerHeldDown)
            if (ammo > 0)
            {
                Flash();
                // Alternates 1 and 2: 1 % 2 + 1 = 2, then 2 % 2 + 1 = 1; a starting 0 becomes 1.
                ammoUpdateReference = ammoUpdateReference % 2 + 1;
                StartCoroutine(ConstantFireTimer());
            }
            else
                StartCoroutine(WindDown(1));
        else
            StartCoroutine(WindDown(1));
    }


    /// <summary>
    /// Holds the belt still for half a second, then winds down and sets ammo to 0.
    /// </summary>
    public virtual IEnumerator AmmoRunOut()
    {
        ammoRunningOut = true;
        ammoNeedsAnimation = false;
        yield return new WaitForSeconds(0.5f);
        ammoRunningOut = false;
        StartCoroutine(WindDown(0));
        ammo = 0;
    }


    /// <summary>
    /// The windingDown check keeps overlapping calls from running twice. Clearing isFiring at once
    /// stops the belt and fire loop, while Update keeps spinning frames through windingDown until
    /// the still barrel and gears are shown after 0.549 scaled seconds.
    /// </summary>
    public virtual IEnumerator WindDown(int ammoLeft)
    {
        if (!windingDown)
        {
            isFiring = false;
            windingDown = true;
            windingUp = false;
            audio.PlayOneShot(loopEnd);
            muzzleFlash.active = false;
            yield return new WaitForSeconds(0.549f * slowMoFactor);
            HideBarrelFrames();
            barrelStill.renderer.enabled = true;
            gearsStill.renderer.enabled = true;
            windingDown = false;
        }
    }


    /// <summary>
    /// Disables every barrel and gear frame renderer so only the still models show after spin-down.
    /// </summary>
    public virtual void HideBarrelFrames()
    {
        int barrelIndex = 0;
        GameObject[] barrelFramesTemp = barrelFrames;
        int barrelCount;
        for (barrelCount = barrelFramesTemp.Length; barrelIndex < barrelCount; barrelIndex++)
        {
            barrelFramesTemp[barrelIndex].renderer.enabled = false;
        }
        int gearIndex = 0;
        GameObject[] gearFramesTemp = gearFrames;
        for (int gearCount = gearFramesTemp.Length; gearIndex < gearCount; gearIndex++)
        {
            gearFramesTemp[gearIndex].renderer.enabled = false;
        }
    }

    //=================================
    // RELOAD
    //=================================
    public virtual void CheckReloadButton()
    {
        // While needsBump is set, a press on reload only clears it; the next press reloads, unless
        // isBusy is set.
        if (GUIControlReload.guiTexture.HitTest(fingerPos))
            if (!needsBump)
            {
                cameraControlScript.SetNavigate(false);
                if (!isBusy)
                    Reload();
            }
            else
                needsBump = false;
    }


    public virtual void Reload()
    {
    }

    //=================================
    // COLLIDERS
    //=================================
    public virtual void CheckColliders()
    {
        // Presses aim a ray up to 5 units from the camera through the touch point; only a collider
        // named TriggerControl starts a spin-up, with the same ammo and flameOn rule as
        // FireFromButton.
        if (!isFiring)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(ray, out hit, 5))
            {
                Transform objectHit = hit.transform;
                if (hit.collider.name == "TriggerControl")
                {
                    triggerHeldDown = true;
                    cameraControlScript.SetNavigate(false);
                    if (!isBusy && !isFiring)
                        if (ammo > 0)
                        {
                            if (!flameOn)
                                StartCoroutine(PrepFireGun());
                        }
                        else
                            StartCoroutine(PrepFireGun());
                }
            }
        }
    }


    /// <summary>
    /// The 0.1 scaled-second delay lets a quick tap-and-release go by without firing: the trigger
    /// must still be held and the gun must not be firing, winding down or held off by AutoFireHold.
    /// </summary>
    public virtual IEnumerator PrepFireGun()
    {
        yield return new WaitForSeconds(0.1f * slowMoFactor);
        if (triggerHeldDown && !isFiring && !autoFireHold && !windingDown)
            StartCoroutine(FireGun());
    }


    /// <summary>
    /// Shows the first spinning barrel frame and sets windingUp so Update spins during the 0.195
    /// scaled-second spin-up. After that, held trigger and ammo start sustained fire, while a
    /// release winds down with 1 and no ammo with 0.
    /// </summary>
    public virtual IEnumerator FireGun()
    {
        windingUp = true;
        audio.PlayOneShot(gunShot);
        barrelFrames[1].renderer.enabled = true;
        barrelStill.renderer.enabled = false;
        gearsStill.renderer.enabled = false;

        yield return new WaitForSeconds(0.195f * slowMoFactor);
        if (ammo > 0)
            if (triggerHeldDown)
            {
                isFiring = true;
                windingUp = false;
                muzzleFlash.active = true;
                Flash();
                StartCoroutine(ConstantFireTimer());
            }
            else
                StartCoroutine(WindDown(1));
        else
            StartCoroutine(WindDown(0));
        // Runs on every outcome of the spin-up.
        cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
    }


    public virtual void PlayLoopSound()
    {
        audio.PlayOneShot(loopSound);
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


    public virtual void UpdateClip()
    {
    }


    /// <summary>
    /// Plays the shot on the next AudioSource in the pool, so a new shot doesn't cut off the one
    /// before; with 3 sources the order is 0, 1, 2, 0. Stop before Play restarts a source already
    /// sounding. The pool needs at least one source.
    /// </summary>
    public virtual void Flash()
    {
        soundMaker[soundEmitter].Stop();
        soundMaker[soundEmitter].Play();
        soundEmitter += 1;
        if (soundEmitter == soundMaker.Length)
            soundEmitter = 0;
    }


    public virtual void EjectBullet()
    {
    }


    /// <summary>
    /// Marks the gun as firing for one second.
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


    public virtual void SlideTouch()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(ray, out hit, 5))
        {
        }
    }


    /// <summary>
    /// Stores the step and, for step 1 only, sets the tutorial text and moves the trigger marker to
    /// the side in view. The marker position is in screen-relative units, so x 0.817 sits near the
    /// right edge.
    /// </summary>
    public virtual void TutorialStep(int newStep)
    {
        tutorialStep = newStep;
        switch (tutorialStep)
        {
            case 1:
                tutorialText.guiTexture.texture = tutorialStep1;
                if (viewNormal)
                    TutorialTrigger.transform.position = new Vector3(-0.018f, 0.3f, 0);
                else
                    TutorialTrigger.transform.position = new Vector3(0.817f, 0.3f, 0);
                TutorialTrigger.guiTexture.enabled = true;
                break;
        }
    }


    /// <summary>
    /// Raises alpha from 0 by 0.025 each frame, about 20 frames, then sets exactly 0.5, the full
    /// alpha these textures use.
    /// </summary>
    public virtual IEnumerator FadeIn(GUITexture fadeIn)
    {
        int startAlpha = 0;
        Color startColor = fadeIn.color;
        startColor.a = startAlpha;
        fadeIn.color = startColor;
        fadeIn.guiTexture.enabled = true;
        for (float i = 0; i < 0.5f; i += 0.025f)
        {
            float guiAlpha = i;
            Color tempColor = fadeIn.color;
            tempColor.a = guiAlpha;
            fadeIn.color = tempColor;
            yield return null;
        }
        float finalAlpha = 0.5f;
        Color finalColor = fadeIn.color;
        finalColor.a = finalAlpha;
        fadeIn.color = finalColor;
    }


    /// <summary>
    /// Lowers alpha from 0.5 by 0.025 each frame, then hides the texture and sets alpha back to 0.5
    /// so the next time it shows it is not left transparent.
    /// </summary>
    public virtual IEnumerator FadeOut(GUITexture fadeOut)
    {
        for (float i = 0.5f; i > 0; i -= 0.025f)
        {
            float guiAlpha = i;
            Color tempColor = fadeOut.color;
            tempColor.a = guiAlpha;
            fadeOut.color = tempColor;
            yield return null;
        }
        fadeOut.guiTexture.enabled = false;
        float resetAlpha = 0.5f;
        Color resetColor = fadeOut.color;
        resetColor.a = resetAlpha;
        fadeOut.color = resetColor;
    }


    public virtual void Main()
    {
        // Takes the camera control script from the main camera; the as cast leaves it null if the
        // camera has no such component.
        cameraControlScript = mainCamera.GetComponent(typeof(GAU4CameraControl)) as GAU4CameraControl;
    }
}
