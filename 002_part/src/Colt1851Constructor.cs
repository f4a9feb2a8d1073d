/*
 * Runs an interactive percussion-revolver simulator on a touch screen. Update turns presses into
 * actions: it hit-tests GUI textures against the press point and raycasts scene colliders to cock
 * the hammer, fire, work the lever, spin or unload the cylinder, guide a powder flask, zoom,
 * switch sides and drive the settings and accessory menus. Coroutines share many public flags,
 * chiefly isBusy, reloading, isFiring, isCocked, tilted and zooming. Each coroutine sets these
 * flags on entry and clears them after its waits, and other entry points check them first so
 * actions cannot overlap. ammo, chamberPosition and the position, leverLoad and powderLoaded flags
 * for each of the six chambers together decide whether a shot fires, and UpdateClip mirrors ammo
 * onto the clip indicator. Start reads cameraControlScript, which Main assigns, so that reference
 * must exist before Start runs.
 */
using System;

[Serializable]
public class Colt1851Constructor : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Set in Start from two PlayerPrefs flags; true when either of them equals 1.
    /// </summary>
    public bool hasBaseWeaponPack;
    public UnityEngine.GameObject gunBody;
    public UnityEngine.GameObject hammer;
    public UnityEngine.GameObject trigger;
    public UnityEngine.GameObject silencer;
    public UnityEngine.GameObject unloadParent;
    public UnityEngine.GameObject lever;
    public UnityEngine.GameObject piston;
    public UnityEngine.GameObject flask;
    public UnityEngine.GameObject flask2;
    /// <summary>
    /// Rotation frames for the cylinder shown from the normal side. Every spin routine steps
    /// through this array, hiding frame k and showing frame (k+1) mod 10 or mod 5. The OS array
    /// below takes the same role when viewNormal is false.
    /// </summary>
    public UnityEngine.GameObject[] chamberFrames;
    public UnityEngine.GameObject[] chamberFramesOS;
    public UnityEngine.GameObject gunBack;
    public UnityEngine.GameObject reloadAll;
    public UnityEngine.GameObject newMuzzleFlash;
    public UnityEngine.GameObject reloadControlCollider;
    public UnityEngine.GameObject ReloadAllGUI;
    public UnityEngine.GameObject clipFull;
    public UnityEngine.GameObject clipEmpty;
    /// <summary>
    /// FireGun emits five particles from both smoke emitters. ToggleOtherSide keeps only the
    /// emitter that matches the visible side active.
    /// </summary>
    public UnityEngine.ParticleEmitter chamberSmoke;
    public UnityEngine.ParticleEmitter chamberSmokeOS;
    public UnityEngine.ParticleEmitter flaskPowder;
    public UnityEngine.Camera mainCamera;
    /// <summary>
    /// Stays false until the first mouse-button release. Until then Update ignores presses, holds
    /// and the Escape and Menu keys, and that first release only sets this flag.
    /// </summary>
    public bool firstTouch;
    /// <summary>
    /// Screen position of the latest press. Every Check method hit-tests its GUI texture against
    /// this point, not against the live mouse position.
    /// </summary>
    private UnityEngine.Vector3 fingerPos;
    public UnityEngine.GameObject otherSideGUI;
    public UnityEngine.GameObject topMenuGUI;
    public UnityEngine.GameObject GUISettingsButton;
    public UnityEngine.Texture2D settingsButtonActiveGUI;
    public UnityEngine.Texture2D settingsButtonInactiveGUI;
    public UnityEngine.GameObject GUIFireButton;
    public UnityEngine.Texture2D fireButtonActiveGUI;
    public UnityEngine.Texture2D fireButtonInactiveGUI;
    public UnityEngine.GameObject GUIZoomButton;
    public UnityEngine.Texture2D zoomButtonActiveGUI;
    public UnityEngine.Texture2D zoomButtonInactiveGUI;
    public UnityEngine.GameObject GUITutorialButton;
    public UnityEngine.Texture2D tutorialButtonActiveGUI;
    public UnityEngine.Texture2D tutorialButtonInactiveGUI;
    public UnityEngine.GameObject GUIControlCloseMenu;
    public UnityEngine.GameObject GUIControlReload;
    public UnityEngine.GameObject GUIControlSelectGun;
    public UnityEngine.GameObject settingsMenuGUI;
    public UnityEngine.GameObject accessoriesMenuGUI;
    public UnityEngine.GameObject slowMoGUI;
    public UnityEngine.Texture2D slowMo2DTexture;
    public UnityEngine.Texture2D fastMo2DTexture;
    public UnityEngine.GameObject unlimitedAmmoGUI;
    public UnityEngine.Texture2D unlimitedAmmoTexture;
    public UnityEngine.Texture2D limitedAmmoTexture;
    public UnityEngine.GameObject thumbstickControlGUI;
    public UnityEngine.Texture2D regularControlTexture;
    public UnityEngine.Texture2D invertedControlTexture;
    public UnityEngine.GUITexture tutorialText;
    public UnityEngine.Texture2D tutorialStep1;
    public UnityEngine.Texture2D tutorialStep2;
    public UnityEngine.Texture2D tutorialStep3;
    public UnityEngine.Texture2D tutorialStep4;
    public UnityEngine.Texture2D tutorialStep5;
    public UnityEngine.GUITexture TutorialArrow;
    public UnityEngine.GUITexture TutorialHammer;
    public UnityEngine.GUITexture TutorialTrigger;
    public UnityEngine.GUITexture TutorialChamber;
    public UnityEngine.Texture2D slideHammer;
    public UnityEngine.Texture2D slideHammerReverse;
    /// <summary>
    /// Current tutorial stage, from 1 to 5. TutorialStep writes it, and AnimateArrow keeps running
    /// only while it equals 4.
    /// </summary>
    public int tutorialStep = 1;
    public bool isTutorialOn;
    public bool arrowAnimating;
    public float arrowDestination;
    public bool firstBulletFired;
    /// <summary>
    /// Set by FireGun when it moves the tutorial from step 1 to step 2, so that TutorialStep(2)
    /// skips the trigger hint's fade-in once and then clears this flag.
    /// </summary>
    public bool skipOne;
    public UnityEngine.GUITexture silencerAttachedGUI;
    public UnityEngine.Texture2D silencerAttachedTexture;
    public UnityEngine.Texture2D silencerDetachedTexture;
    public UnityEngine.Transform cameraTransform;
    public UnityEngine.GUITexture clipIndicator;
    public UnityEngine.Texture2D ammoBump;
    public UnityEngine.Texture2D ammo6;
    public UnityEngine.Texture2D ammo5;
    public UnityEngine.Texture2D ammo4;
    public UnityEngine.Texture2D ammo3;
    public UnityEngine.Texture2D ammo2;
    public UnityEngine.Texture2D ammo1;
    public UnityEngine.Texture2D ammo0;
    private int downX;
    private int downY;
    private int upX;
    private int upY;
    private int mouseX;
    private int mouseY;
    private float touch1;
    private float touch2;
    private float touch3;
    public UnityEngine.AudioClip gunShot;
    public UnityEngine.AudioClip silencedGunShot;
    public UnityEngine.AudioClip pullBack;
    public UnityEngine.AudioClip letGo;
    public UnityEngine.AudioClip emptyClick;
    public UnityEngine.AudioClip shellEmpty;
    public UnityEngine.AudioClip shellEmpty2;
    public UnityEngine.AudioClip shellEmpty3;
    public UnityEngine.AudioClip shellFull;
    public UnityEngine.AudioClip reload1;
    public UnityEngine.AudioClip reload2;
    public UnityEngine.AudioClip reload3;
    public UnityEngine.AudioClip menuSound1;
    public UnityEngine.AudioClip menuSound2;
    public UnityEngine.AudioClip spinChamberSound;
    public UnityEngine.AudioClip openChamberSound;
    public UnityEngine.AudioClip closeChamberSound;
    /// <summary>
    /// reloading and isBusy are the main locks. Reload, CheckReloadAll and flask loading set them,
    /// and most touch handlers refuse to start while either is true.
    /// </summary>
    public bool reloading;
    public bool isSettingsMenu;
    public bool isAccessoriesMenu;
    public bool isSwiping;
    public bool isFiring;
    public bool isBusy;
    public bool userSliding;
    public bool triggerSliding;
    public bool flaskTouched;
    public bool flaskTouchedOnce;
    public bool flaskOnScreen;
    public bool flaskNeedsGuiding;
    public bool flaskJustLoaded;
    public bool flaskControlTouched;
    /// <summary>
    /// Distance a released flask drops each frame in Update. It grows by fallingIncrement every
    /// frame, so a grab that resets it to 0.0331 gives a drop of 0.0441 per frame ten frames later.
    /// </summary>
    public float flaskAcceleration = 0.1815f;
    public float fallingIncrement = 1.1E-3f;
    public bool levering;
    public float reloadCounter;
    public bool gotNewFlask;
    /// <summary>
    /// Per-chamber powder flags that PrepFireGun requires, together with the matching position and
    /// leverLoad flags, before it marks the chamber as chambered. CheckReloadAll sets them back to
    /// true as it loads.
    /// </summary>
    public bool powderLoaded = true;
    public bool powderLoaded1 = true;
    public bool powderLoaded2 = true;
    public bool powderLoaded3 = true;
    public bool powderLoaded4 = true;
    public bool powderLoaded5 = true;
    public bool powderLoaded6 = true;
    public bool tilted;
    public bool flaskLoading;
    public float flaskCalc;
    public UnityEngine.Vector3 flaskOffset;
    public float flaskControlCurrentPositionY;
    public float flaskControlCurrentPositionZ;
    public float flaskControlOriginalPositionY;
    public float flaskControlOriginalPositionZ;
    public UnityEngine.GameObject flaskLoadCollider;
    public UnityEngine.GameObject flaskCollider;
    public UnityEngine.BoxCollider flaskBoxCollider;
    public UnityEngine.GameObject otherColliders;
    public UnityEngine.Transform flaskTransform;
    public UnityEngine.Vector3 flaskReturnPosition;
    /// <summary>
    /// Per-chamber lever flags. PrepFireGun also requires them, and they start true.
    /// </summary>
    public bool leverLoad1 = true;
    public bool leverLoad2 = true;
    public bool leverLoad3 = true;
    public bool leverLoad4 = true;
    public bool leverLoad5 = true;
    public bool leverLoad6 = true;
    public bool leverTouched;
    public float leverCalc;
    public float leverOffset;
    public float leverReturnPosition;
    /// <summary>
    /// Result of PrepFireGun's check on the chamber that has just advanced. FireGun emits a shot
    /// only when it is true.
    /// </summary>
    public bool chambered = true;
    /// <summary>
    /// When true, UpdateClip refills everything as soon as ammo drops to 1.
    /// </summary>
    public bool unlimitedAmmo;
    public bool regularThumbstick;
    public bool triggerPulledBack;
    public bool silenced;
    public bool slideHold;
    public bool userSpinning;
    /// <summary>
    /// Toggled by touches on the SlideControl collider. FireFromButton and the trigger paths start
    /// PrepFireGun only while it is true, and FireGun clears it.
    /// </summary>
    public bool isCocked;
    public bool unloadingShells;
    public bool slidingBullets;
    public bool slidingTrigger;
    public bool movingToOtherSide;
    public bool canSpin;
    public bool chamberSlideSpinning;
    public bool zooming;
    public bool zoomedIn;
    public bool zoomedOut;
    public bool isSlowMo;
    public bool slideOffsetCalc;
    public bool triggerOffsetCalc;
    public bool hammerSoundHasTriggered;
    public bool needsBump;
    public bool topLock;
    public bool spinPositionTouched;
    public bool chamberSpinning;
    /// <summary>
    /// Loaded flag for each of the six chambers. FireGun clears the flag of the chamber it fires,
    /// AnimateShell sets the lowest cleared flag again, UnloadShells clears all six, and
    /// CheckReloadAll counts the cleared ones to decide how many loads to run.
    /// </summary>
    public bool position1;
    public bool position2;
    public bool position3;
    public bool position4;
    public bool position5;
    public bool position6;
    /// <summary>
    /// True for the normal side and false after ToggleOtherSide. It selects which frame array to
    /// animate, where the tutorial hints sit and which device orientation unloads the shells.
    /// </summary>
    public bool viewNormal = true;
    /// <summary>
    /// Target offsets for the camera. Update lerps the camera toward originalCameraPosition + (0,
    /// viewHeightJumpOffset, viewDifferentOffset), so changing them moves the view smoothly.
    /// </summary>
    public float viewDifferentOffset;
    public float viewHeightJumpOffset;
    /// <summary>
    /// Round count, normally 0 to 6. Bump and UpdateClip's unlimited refill set it to 7, a value
    /// UpdateClip gives no texture of its own.
    /// </summary>
    public int ammo = 6;
    /// <summary>
    /// UnloadShells reads both counts to decide how many shells to show and how many to mark as
    /// spent, then resets both to 0.
    /// </summary>
    public int shellsInChamber = 6;
    public int spentShellsInChamber;
    public int zoomDirection;
    public int zoomPivot;
    public int ejectShellReference = 1;
    public int ejectBulletReference = 1;
    public float slideOffset;
    public float slideCalc;
    public float slideReturnPosition;
    public float triggerOffset;
    public float triggerCalc;
    public float triggerReturnPosition;
    /// <summary>
    /// Either 1 or 0.25, matching Time.timeScale in slow motion. Waits are multiplied by it and
    /// lerp rates divided by it, so real-time pacing stays the same: 0.016 × 0.25 = 0.004 game
    /// seconds at timeScale 0.25 is still 16 ms of real time.
    /// </summary>
    public float slowMoFactor;
    public float inputAcceleration;
    public float myAccelerometer1;
    public float myAccelerometer2;
    public float myAccelerometer3;
    public float lastTime;
    public float topLockOffset;
    /// <summary>
    /// Per-frame delay in ShellSpin and BulletSpin. SlowMo sets it to 0.008 or 0.02, while Start
    /// sets 0.016.
    /// </summary>
    public float animationFrameTime = 1.6E-2f;
    /// <summary>
    /// Current chamber, from 1 to 6. Every advance wraps 6 back to 1.
    /// </summary>
    public int chamberPosition = 6;
    public UnityEngine.Vector2 originalSlideTouch;
    public UnityEngine.Vector3 lastSlideTouch;
    public float spinTouch;
    public UnityEngine.Vector3 originalCameraPosition;
    public Colt1851CameraControl cameraControlScript;
    public AnimatedTextureUV newMuzzleAnimationScript;
    public float speed = 5f;
    public UnityEngine.Vector3 swipeVector = UnityEngine.Vector3.zero;
    public float deceleration = 0.8f;
    public UnityEngine.GameObject load1;
    public UnityEngine.GameObject load2;
    public UnityEngine.GameObject load3;
    public UnityEngine.GameObject load4;
    public UnityEngine.GameObject load5;
    public UnityEngine.GameObject load6;
    public UnityEngine.GameObject unload1;
    public UnityEngine.GameObject unload2;
    public UnityEngine.GameObject unload3;
    public UnityEngine.GameObject unload4;
    public UnityEngine.GameObject unload5;
    public UnityEngine.GameObject unload6;
    public float reloadOffset;
    public bool reloadOffsetCalc;
    public float reloadCalc;
    public UnityEngine.Vector3 reloadReturnPosition;
    public float reloadReturnPositionY;
    /// <summary>
    /// X gap between load1 and load2, measured in Start. Load n is always placed at
    /// reloadReturnPosition minus (n−1) times this gap.
    /// </summary>
    public float distanceBetweenBullets;
    public int bulletsToMove;
    public bool chamberOut;
    /// <summary>
    /// UnloadShells sets all six to true. Each mouse release then snaps every ready load back to
    /// its slot.
    /// </summary>
    public bool load1Ready;
    public bool load2Ready;
    public bool load3Ready;
    public bool load4Ready;
    public bool load5Ready;
    public bool load6Ready;
    /// <summary>
    /// Flips on every animated spin and chooses the frame modulus: 10 when it was false, 5 when it
    /// was true.
    /// </summary>
    public bool halfSpun;
    /// <summary>
    /// Cached in Start. Zooming in raises the reload collider 0.09 above this point, and both
    /// zoom-out paths put it back here.
    /// </summary>
    public UnityEngine.Vector3 reloadColliderPosition;
    /// <summary>
    /// Looks up the GUI objects by hierarchy path and loads the textures from Resources. It runs
    /// before Start, which immediately uses slowMoGUI, settingsMenuGUI and the thumbstick textures.
    /// A missing asset leaves the field null, and an asset of another type makes the Texture2D cast
    /// throw.
    /// </summary>
    public virtual void Awake()
    {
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
        settingsButtonActiveGUI = ((UnityEngine.Texture2D)(UnityEngine.Object)UnityEngine.Resources.Load("SimulatorGUI/Menu-SettingsActive"));
        settingsButtonInactiveGUI = ((UnityEngine.Texture2D)(UnityEngine.Object)UnityEngine.Resources.Load("SimulatorGUI/Menu-SettingsInactive"));
        fireButtonActiveGUI = ((UnityEngine.Texture2D)(UnityEngine.Object)UnityEngine.Resources.Load("SimulatorGUI/Menu-FireActive"));
        fireButtonInactiveGUI = ((UnityEngine.Texture2D)(UnityEngine.Object)UnityEngine.Resources.Load("SimulatorGUI/Menu-FireInactive"));
        zoomButtonActiveGUI = ((UnityEngine.Texture2D)(UnityEngine.Object)UnityEngine.Resources.Load("SimulatorGUI/Menu-ZoomActive"));
        zoomButtonInactiveGUI = ((UnityEngine.Texture2D)(UnityEngine.Object)UnityEngine.Resources.Load("SimulatorGUI/Menu-ZoomInactive"));
        tutorialButtonActiveGUI = ((UnityEngine.Texture2D)(UnityEngine.Object)UnityEngine.Resources.Load("SimulatorGUI/Menu-TutorialActive"));
        tutorialButtonInactiveGUI = ((UnityEngine.Texture2D)(UnityEngine.Object)UnityEngine.Resources.Load("SimulatorGUI/Menu-TutorialInactive"));
        slowMo2DTexture = ((UnityEngine.Texture2D)(UnityEngine.Object)UnityEngine.Resources.Load("SimulatorGUI/Menu-MotionSlow"));
        fastMo2DTexture = ((UnityEngine.Texture2D)(UnityEngine.Object)UnityEngine.Resources.Load("SimulatorGUI/Menu-MotionNormal"));
        unlimitedAmmoTexture = ((UnityEngine.Texture2D)(UnityEngine.Object)UnityEngine.Resources.Load("SimulatorGUI/Menu-AmmoUnlimited"));
        limitedAmmoTexture = ((UnityEngine.Texture2D)(UnityEngine.Object)UnityEngine.Resources.Load("SimulatorGUI/Menu-AmmoLimited"));
        regularControlTexture = ((UnityEngine.Texture2D)(UnityEngine.Object)UnityEngine.Resources.Load("SimulatorGUI/Menu-ThumbstickRegular"));
        invertedControlTexture = ((UnityEngine.Texture2D)(UnityEngine.Object)UnityEngine.Resources.Load("SimulatorGUI/Menu-ThumbstickInverted"));
    }
    /// <summary>
    /// Ends the FlurryAndroid session when the app pauses and starts a new one when it resumes. The
    /// continue window passed before ending is 120000 ms, which is 120 seconds.
    /// </summary>
    public virtual void OnApplicationPause(bool paused)
    {
        bool pausedState = true;
        if (paused == pausedState)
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
        UnityEngine.Screen.orientation = UnityEngine.ScreenOrientation.LandscapeLeft;
        // PlayerPrefs.GetInt returns 0 for an absent key, so when neither key exists this takes
        // the false branch.
        if (UnityEngine.PlayerPrefs.GetInt("testbaseweaponpack") == 1 || UnityEngine.PlayerPrefs.GetInt("paidVersion") == 1)
        {
            hasBaseWeaponPack = true;
        }
        else
        {
            hasBaseWeaponPack = false;
        }
        // Anchor for every camera move: Update, Zoom, SilencerZoom and ReturnCamera all lerp
        // relative to this position.
        originalCameraPosition = mainCamera.transform.position;
        slowMoGUI.guiTexture.texture = this.fastMo2DTexture;
        ammo = 6;
        unlimitedAmmo = false;
        userSliding = false;
        triggerSliding = false;
        triggerPulledBack = false;
        // Caches the lever height, the trigger's rest x and the starting flask position. The
        // trigger reset on mouse release depends on this cache.
        cacheReturnPosition();
        cameraTransform = mainCamera.transform;
        isSettingsMenu = false;
        settingsMenuGUI.guiTexture.enabled = false;
        slowMoGUI.guiTexture.enabled = false;
        unlimitedAmmoGUI.guiTexture.enabled = false;
        thumbstickControlGUI.guiTexture.enabled = false;
        // PlayerPrefs.GetFloat returns 0 when the key is absent, so only an explicit -1 saved by
        // SetThumbstick selects the inverted control; 0 or any other value gives the regular one.
        float thumbstickDirection = UnityEngine.PlayerPrefs.GetFloat("thumbstickDirection");
        if (thumbstickDirection == -1f)
        {
            cameraControlScript.thumbstickDirection = -1f;
            thumbstickControlGUI.guiTexture.texture = this.invertedControlTexture;
            regularThumbstick = false;
        }
        else
        {
            cameraControlScript.thumbstickDirection = 1f;
            thumbstickControlGUI.guiTexture.texture = this.regularControlTexture;
            regularThumbstick = true;
        }
        animationFrameTime = 1.6E-2f;
        slowMoFactor = 1;
        chambered = true;
        // Parents the collider and the powder emitter to the flask, so that SlideTouch's moves and
        // tilt carry them along.
        flaskCollider.transform.parent = flaskTransform;
        flaskPowder.transform.parent = flaskTransform;
        // Worked example for the slot layout: if load1.x is 0.50 and load2.x is 0.45, the gap is
        // 0.05 and load6 later sits at x 0.50 − 5 × 0.05 = 0.25.
        reloadReturnPosition = load1.transform.position;
        distanceBetweenBullets = load1.transform.position.x - load2.transform.position.x;
        position1 = true;
        position2 = true;
        position3 = true;
        position4 = true;
        position5 = true;
        position6 = true;
        // Time.timeScale is global across scenes, so resetting it here stops a slow-motion or
        // reload value from carrying over.
        UnityEngine.Time.timeScale = 1f;
        slowMoFactor = 1;
        reloadColliderPosition = reloadControlCollider.transform.position;
    }
    public virtual void AnimationTest()
    {
    }
    /// <summary>
    /// Scrolls the shell texture over 32 steps of 1/32, from offset 0 to 0.96875, at 16 ms of real
    /// time per step. It then hides the load object, sets ammo and shellsInChamber to shellRef, and
    /// sets the lowest cleared position flag among 1..shellRef. Example: with shellRef 3, position1
    /// true and position2 false, position2 becomes true.
    /// </summary>
    public virtual System.Collections.IEnumerator AnimateShell(UnityEngine.GameObject shell, int shellRef)
    {
        // A zero-second wait still defers the first texture step to a later frame.
        yield return new UnityEngine.WaitForSeconds(0f);
        float i = 0;
        while (i < 32)
        {
            shell.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2((((float)i) * 3.125E-2f), 0f));
            yield return new UnityEngine.WaitForSeconds(((16f / 1E3f) * slowMoFactor));
            i += 1;
        }
        // Callers pass the ammo count that has just been reached, so the ammo assignment below
        // writes back that same value after the animation.
        int shellNumber = shellRef;
        if (shellNumber == 1)
        {
            this.clipIndicator.guiTexture.texture = this.ammo1;
            load1.active = false;
            ammo = 1;
            shellsInChamber = 1;
            position1 = true;
        }
        else
        {
            if (shellNumber == 2)
            {
                this.clipIndicator.guiTexture.texture = this.ammo2;
                load2.active = false;
                ammo = 2;
                shellsInChamber = 2;
                if (position1)
                {
                    position2 = true;
                }
                else
                {
                    position1 = true;
                }
            }
            else
            {
                if (shellNumber == 3)
                {
                    this.clipIndicator.guiTexture.texture = this.ammo3;
                    load3.active = false;
                    ammo = 3;
                    shellsInChamber = 3;
                    if (position1)
                    {
                        if (position2)
                        {
                            position3 = true;
                        }
                        else
                        {
                            position2 = true;
                        }
                    }
                    else
                    {
                        position1 = true;
                    }
                }
                else
                {
                    if (shellNumber == 4)
                    {
                        this.clipIndicator.guiTexture.texture = this.ammo4;
                        load4.active = false;
                        ammo = 4;
                        shellsInChamber = 4;
                        if (position1)
                        {
                            if (position2)
                            {
                                if (position3)
                                {
                                    position4 = true;
                                }
                                else
                                {
                                    position3 = true;
                                }
                            }
                            else
                            {
                                position2 = true;
                            }
                        }
                        else
                        {
                            position1 = true;
                        }
                    }
                    else
                    {
                        if (shellNumber == 5)
                        {
                            this.clipIndicator.guiTexture.texture = this.ammo5;
                            load5.active = false;
                            ammo = 5;
                            shellsInChamber = 5;
                            if (position1)
                            {
                                if (position2)
                                {
                                    if (position3)
                                    {
                                        if (position4)
                                        {
                                            position5 = true;
                                        }
                                        else
                                        {
                                            position4 = true;
                                        }
                                    }
                                    else
                                    {
                                        position3 = true;
                                    }
                                }
                                else
                                {
                                    position2 = true;
                                }
                            }
                            else
                            {
                                position1 = true;
                            }
                        }
                        else
                        {
                            if (shellNumber == 6)
                            {
                                this.clipIndicator.guiTexture.texture = this.ammo6;
                                load6.active = false;
                                ammo = 6;
                                shellsInChamber = 6;
                                if (position1)
                                {
                                    if (position2)
                                    {
                                        if (position3)
                                        {
                                            if (position4)
                                            {
                                                if (position5)
                                                {
                                                    position6 = true;
                                                }
                                                else
                                                {
                                                    position5 = true;
                                                }
                                            }
                                            else
                                            {
                                                position4 = true;
                                            }
                                        }
                                        else
                                        {
                                            position3 = true;
                                        }
                                    }
                                    else
                                    {
                                        position2 = true;
                                    }
                                }
                                else
                                {
                                    position1 = true;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Caches the rest positions that later code snaps back to: the lever's world y, the trigger's
    /// local x and a fixed flask position. SlideTouch overwrites the flask position with the live
    /// one whenever the flask is first grabbed.
    /// </summary>
    public virtual void cacheReturnPosition()
    {
        leverReturnPosition = lever.transform.position.y;
        triggerReturnPosition = trigger.transform.localPosition.x;
        flaskReturnPosition = new UnityEngine.Vector3(-3.44E-1f, -1.1E-1f, 6.5E-1f);
    }
    /// <summary>
    /// Detects a shake. A low-pass filter with weight 0.1 tracks slow tilt, and the difference from
    /// the raw reading is the sudden part. Example: with the average at (0,-1,0) and a reading of
    /// (2,-1,2), the averages become 0.2 and 0.2, the deltas 1.8 and 1.8, and the magnitude is
    /// about 2.55, which passes the 2.2 threshold.
    /// </summary>
    public virtual void FixedUpdate()
    {
        myAccelerometer1 = ((UnityEngine.Input.acceleration.x * 1E-1f) + (myAccelerometer1 * 9E-1f));
        myAccelerometer2 = ((UnityEngine.Input.acceleration.y * 1E-1f) + (myAccelerometer2 * 9E-1f));
        myAccelerometer3 = ((UnityEngine.Input.acceleration.z * 1E-1f) + (myAccelerometer3 * 9E-1f));
        float deltaX = UnityEngine.Input.acceleration.x - myAccelerometer1;
        float deltaY = UnityEngine.Input.acceleration.y - myAccelerometer2;
        float deltaZ = UnityEngine.Input.acceleration.z - myAccelerometer3;
        float shakeMagnitude = UnityEngine.Mathf.Sqrt((((deltaX * deltaX) + (deltaY * deltaY)) + (deltaZ * deltaZ)));
        // The lastTime test allows at most one shake action per 0.5 seconds of scaled time.
        if (shakeMagnitude >= 2.2f && UnityEngine.Time.time > (lastTime + 5E-1f))
        {
            // A shake reloads when the cylinder is out. Otherwise it fires through FireFromButton,
            // which then still needs a cocked hammer.
            if (chamberOut)
            {
                StartCoroutine(Reload());
            }
            else
            {
                if (!isFiring && !isBusy)
                {
                    FireFromButton();
                }
            }
            lastTime = UnityEngine.Time.time;
        }
    }
    public virtual void Update()
    {
        bool expectedSliding = true;
        // With the cylinder out, shells present and no unload running, turning the device upside
        // down on the normal side, or upright on the other side, empties the chamber.
        // unloadingShells stays true for UnloadShells' one-second wait, which keeps this from
        // restarting every frame.
        if (chamberOut && !unloadingShells && shellsInChamber > 0)
        {
            if (UnityEngine.Input.deviceOrientation == UnityEngine.DeviceOrientation.PortraitUpsideDown && viewNormal && !slidingBullets)
            {
                StartCoroutine(UnloadShells());
            }
            if (UnityEngine.Input.deviceOrientation == UnityEngine.DeviceOrientation.Portrait && !viewNormal && !slidingBullets)
            {
                StartCoroutine(UnloadShells());
            }
        }
        // The lerp factor deltaTime × 25 / slowMoFactor is about 0.42 per frame at 60 fps. In slow
        // motion deltaTime shrinks by 0.25 and the division restores it, so the camera settles at
        // the same real-time speed.
        if (!zoomedIn && mainCamera.transform.position != (originalCameraPosition + new UnityEngine.Vector3(0f, 0f, viewDifferentOffset)))
        {
            cameraTransform.position = UnityEngine.Vector3.Lerp(cameraTransform.position, (originalCameraPosition + new UnityEngine.Vector3(0f, viewHeightJumpOffset, viewDifferentOffset)), ((UnityEngine.Time.deltaTime * 25) / slowMoFactor));
        }
        // The back key restores normal time, records GunSelection3 as the next level in
        // PlayerPrefs and loads the Loading scene.
        if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Escape) && firstTouch)
        {
            UnityEngine.Time.timeScale = 1;
            UnityEngine.PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            UnityEngine.Application.LoadLevel("Loading");
        }
        if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Menu) && firstTouch)
        {
            audio.PlayOneShot(menuSound1);
            StartCoroutine(ToggleSettings());
        }
        // Once the flask has been grabbed and let go, it falls faster each frame. When it drops
        // below y -2.2 it is removed, and if the gun is still tilted GetNewFlask brings in a
        // replacement.
        if (flaskOnScreen)
        {
            if (!flaskTouched && flaskTouchedOnce)
            {
                flaskAcceleration += fallingIncrement;
                float flaskY = flaskTransform.position.y - flaskAcceleration;
                UnityEngine.Vector3 flaskPosition = flaskTransform.position;
                flaskPosition.y = flaskY;
                flaskTransform.position = flaskPosition;
            }
            if (!(flaskTransform.position.y >= -2.2f))
            {
                gotNewFlask = false;
                flaskOnScreen = false;
                if (tilted)
                {
                    StartCoroutine(GetNewFlask());
                }
                flaskTouchedOnce = false;
            }
        }
        // Outside the menu every check runs on the same press, in this order. A coroutine started
        // by an early check runs until its first yield, so flags it sets, such as isBusy in
        // ToggleSettings, are already visible to the checks after it.
        if (UnityEngine.Input.GetMouseButtonDown(0) && firstTouch)
        {
            downX = ((int)UnityEngine.Input.mousePosition.x);
            downY = ((int)UnityEngine.Input.mousePosition.y);
            fingerPos = UnityEngine.Input.mousePosition;
            if (!isSettingsMenu)
            {
                CheckTutorial();
                CheckOtherSide();
                CheckZoom();
                CheckSettings();
                CheckFireButton();
                CheckReloadButton();
                StartCoroutine(CheckReloadAll());
                CheckColliders();
            }
            else
            {
                // In the menu the accessory panel and the settings panel get different hit tests;
                // both can close the menu or leave for gun selection.
                if (isAccessoriesMenu)
                {
                    CheckSilencer();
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
        // A release before firstTouch is set only arms input. Later releases reset all drag state:
        // spin, lever, flask, hammer slide and trigger.
        if (UnityEngine.Input.GetMouseButtonUp(0))
        {
            if (firstTouch)
            {
                upX = ((int)UnityEngine.Input.mousePosition.x);
                upY = ((int)UnityEngine.Input.mousePosition.y);
                // Restores the fire button texture that CheckFireButton switched to active on the
                // press.
                GUIFireButton.guiTexture.texture = this.fireButtonInactiveGUI;
                cameraControlScript.SetNavigate(true);
                userSpinning = false;
                leverTouched = false;
                flaskTouched = false;
                flaskLoading = false;
                levering = false;
                if (!isSettingsMenu)
                {
                    if (userSliding == expectedSliding)
                    {
                        // The release sound's volume comes from the slide distance: -slideCalc is
                        // clamped to 0..0.08 and scaled to 0..1, so a slideCalc of -0.04 plays at
                        // half volume.
                        float volume = -slideCalc;
                        volume = UnityEngine.Mathf.Clamp(volume, 0f, 8E-2f);
                        volume /= 8E-2f;
                        userSliding = false;
                        audio.PlayOneShot(letGo, volume);
                        topLock = false;
                        topLockOffset = 0;
                        // If the hammer was cocked during this slide, the release settles the
                        // chamber. With no ammo it is left unchambered; otherwise one round is
                        // taken and the clip display is updated.
                        if (hammerSoundHasTriggered)
                        {
                            if (ammo == 0)
                            {
                                chambered = false;
                            }
                            if (ammo > 0)
                            {
                                chambered = true;
                                ammo--;
                                UpdateClip();
                            }
                        }
                        hammerSoundHasTriggered = false;
                        slideOffsetCalc = false;
                        originalSlideTouch = UnityEngine.Vector2.zero;
                    }
                    // Snaps the trigger back to its cached rest x and clears triggerPulledBack,
                    // which allows the next drag to fire again.
                    if (slidingTrigger)
                    {
                        triggerOffsetCalc = false;
                        triggerPulledBack = false;
                        UnityEngine.Vector3 triggerPosition = trigger.transform.localPosition;
                        triggerPosition.x = triggerReturnPosition;
                        trigger.transform.localPosition = triggerPosition;
                        slidingTrigger = false;
                    }
                    reloadOffsetCalc = false;
                    // ReloadHold clears slidingBullets after one second, or after two real seconds
                    // in slow motion.
                    StartCoroutine(ReloadHold());
                    spinPositionTouched = false;
                    // Each ready load goes back to its slot: load n sits at reloadReturnPosition −
                    // (n−1) × distanceBetweenBullets on x.
                    if (load1Ready)
                    {
                        load1.transform.position = reloadReturnPosition;
                    }
                    if (load2Ready)
                    {
                        load2.transform.position = (reloadReturnPosition - new UnityEngine.Vector3(distanceBetweenBullets, 0f, 0f));
                    }
                    if (load3Ready)
                    {
                        load3.transform.position = (reloadReturnPosition - new UnityEngine.Vector3((2 * distanceBetweenBullets), 0f, 0f));
                    }
                    if (load4Ready)
                    {
                        load4.transform.position = (reloadReturnPosition - new UnityEngine.Vector3((3 * distanceBetweenBullets), 0f, 0f));
                    }
                    if (load5Ready)
                    {
                        load5.transform.position = (reloadReturnPosition - new UnityEngine.Vector3((4 * distanceBetweenBullets), 0f, 0f));
                    }
                    if (load6Ready)
                    {
                        load6.transform.position = (reloadReturnPosition - new UnityEngine.Vector3((5 * distanceBetweenBullets), 0f, 0f));
                    }
                }
            }
            else
            {
                firstTouch = true;
            }
        }
        // While the button is held, a new SlideTouch coroutine starts every frame. Its flags
        // (flaskTouched, leverTouched, levering, flaskLoading, triggerOffsetCalc,
        // triggerPulledBack) keep one-time work from repeating on each restart.
        if (UnityEngine.Input.GetMouseButton(0) && firstTouch)
        {
            mouseX = ((int)UnityEngine.Input.mousePosition.x);
            mouseY = ((int)UnityEngine.Input.mousePosition.y);
            if (!isSettingsMenu)
            {
                StartCoroutine(SlideTouch());
            }
        }
    }
    /// <summary>
    /// Leaves for gun selection the same way as the back key: normal time, GunSelection3 stored in
    /// PlayerPrefs, then the Loading scene.
    /// </summary>
    public virtual void CheckBackToGunSelection()
    {
        if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
        {
            UnityEngine.Time.timeScale = 1;
            UnityEngine.PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            UnityEngine.Application.LoadLevel("Loading");
        }
    }
    /// <summary>
    /// Advances the chamber by one, wrapping 6 to 1, even when the animation is skipped. The frame
    /// sweep and click run unless isBusy is true without reloading, so a running reload still
    /// animates.
    /// </summary>
    public virtual System.Collections.IEnumerator spinSpinSpin()
    {
        if (chamberPosition < 6)
        {
            chamberPosition++;
        }
        else
        {
            chamberPosition = 1;
        }
        if (!(isBusy && !reloading))
        {
            canSpin = false;
            chamberSpinning = true;
            int chamberVar = default(int);
            int incrementRef4 = 0;
            // With modulus 10 the shown index runs 1,2,…,9,0; with modulus 5 it cycles 1,2,3,4,0
            // and repeats. halfSpun alternates the two on successive spins.
            if (halfSpun)
            {
                halfSpun = false;
                chamberVar = 5;
            }
            else
            {
                halfSpun = true;
                chamberVar = 10;
            }
            if (viewNormal)
            {
                int frame = 0;
                UnityEngine.GameObject[] frames = this.chamberFrames;
                int frameCount = frames.Length;
                // Step k hides frame k and shows frame (k+1) mod chamberVar. Example: with modulus
                // 5, step 4 hides frame 4 and shows frame 0.
                for (; frame < frameCount; ++frame)
                {
                    frames[frame].renderer.enabled = false;
                    this.chamberFrames[((incrementRef4 + 1) % chamberVar)].renderer.enabled = true;
                    incrementRef4++;
                    // This wait is not scaled by slowMoFactor, so with timeScale at 0.25 each
                    // frame step lasts 64 ms of real time.
                    yield return new UnityEngine.WaitForSeconds(16f / 1E3f);
                }
            }
            else
            {
                int frame = 0;
                UnityEngine.GameObject[] frames = this.chamberFramesOS;
                int frameCount = frames.Length;
                for (; frame < frameCount; ++frame)
                {
                    frames[frame].renderer.enabled = false;
                    this.chamberFramesOS[((incrementRef4 + 1) % chamberVar)].renderer.enabled = true;
                    incrementRef4++;
                    yield return new UnityEngine.WaitForSeconds(16f / 1E3f);
                }
            }
            // The click is left out during a reload so that automatic spins between loads stay
            // silent.
            if (!reloading)
            {
                audio.PlayOneShot(this.emptyClick);
            }
            chamberSpinning = false;
        }
    }
    /// <summary>
    /// The zooming flag blocks new requests until the current Zoom coroutine finishes.
    /// </summary>
    public virtual void CheckZoom()
    {
        if (GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming)
        {
            StartCoroutine(Zoom());
            cameraControlScript.SetNavigate(false);
        }
    }
    /// <summary>
    /// Cycles between three views. From the silencer's wide view (zoomedOut) it returns to normal.
    /// From zoomed in it goes back to the wide view when silenced, or to normal when not. From
    /// normal it zooms in. Each path steps the field of view by 1 per 16 ms of real time and ends
    /// by snapping to an exact value.
    /// </summary>
    public virtual System.Collections.IEnumerator Zoom()
    {
        if (zoomedOut)
        {
            zooming = true;
            zoomedOut = false;
            cameraControlScript.zoomedOut = false;
            GUIZoomButton.guiTexture.texture = this.zoomButtonInactiveGUI;
            if (silenced)
            {
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
            }
            // The field of view steps 27.75, 26.75, …, 19.75 (nine steps), then snaps to the
            // normal 18.25.
            float i = 27.75f;
            while (i > 19)
            {
                mainCamera.fieldOfView = i;
                cameraTransform.position = UnityEngine.Vector3.Lerp(cameraTransform.position, originalCameraPosition, ((UnityEngine.Time.deltaTime * 25) / slowMoFactor));
                yield return new UnityEngine.WaitForSeconds(((16f / 1E3f) * slowMoFactor));
                i -= 1;
            }
            mainCamera.fieldOfView = 18.25f;
            zooming = false;
        }
        else
        {
            if (zoomedIn)
            {
                if (silenced)
                {
                    zooming = true;
                    zoomedIn = false;
                    zoomedOut = true;
                    cameraControlScript.zoomedIn = false;
                    cameraControlScript.zoomedOut = true;
                    cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
                    // The silenced exit from zoom steps 9 to 26 (eighteen steps), snaps to 27.75
                    // and moves the camera 0.23 along x.
                    float i = 9;
                    while (i < 27)
                    {
                        mainCamera.fieldOfView = i;
                        cameraTransform.position = UnityEngine.Vector3.Lerp(cameraTransform.position, (originalCameraPosition + new UnityEngine.Vector3(2.3E-1f, 0f, 0f)), ((UnityEngine.Time.deltaTime * 25) / slowMoFactor));
                        yield return new UnityEngine.WaitForSeconds(((16f / 1E3f) * slowMoFactor));
                        i += 1;
                    }
                    mainCamera.fieldOfView = 27.75f;
                    reloadControlCollider.transform.position = reloadColliderPosition;
                    zooming = false;
                    GUIZoomButton.guiTexture.texture = this.zoomButtonInactiveGUI;
                }
                else
                {
                    zooming = true;
                    zoomedIn = false;
                    cameraControlScript.zoomedIn = false;
                    cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
                    // The unsilenced exit steps 9 to 17 and snaps to 18.25 without moving the
                    // camera.
                    float i = 9;
                    while (i < 18)
                    {
                        mainCamera.fieldOfView = i;
                        yield return new UnityEngine.WaitForSeconds(((16f / 1E3f) * slowMoFactor));
                        i += 1;
                    }
                    mainCamera.fieldOfView = 18.25f;
                    GUIZoomButton.guiTexture.texture = this.zoomButtonInactiveGUI;
                    reloadControlCollider.transform.position = reloadColliderPosition;
                    zooming = false;
                }
            }
            else
            {
                // Zooming in first switches the tutorial off, because ToggleTutorialObjects turns
                // it off whenever it is on.
                if (isTutorialOn)
                {
                    ToggleTutorialObjects();
                }
                zooming = true;
                zoomedIn = true;
                cameraControlScript.zoomedIn = true;
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
                GUIZoomButton.guiTexture.texture = this.zoomButtonActiveGUI;
                // Steps 18.2 down to 10.2 (nine steps), then snaps to 9.175, while the camera
                // lerps toward a fixed offset from its original position.
                float i = 18.2f;
                while (i > 10)
                {
                    mainCamera.fieldOfView = i;
                    cameraTransform.position = UnityEngine.Vector3.Lerp(cameraTransform.position, (originalCameraPosition + new UnityEngine.Vector3(-2.5E-1f, 2.63364E-2f, viewDifferentOffset)), ((UnityEngine.Time.deltaTime * 25) / slowMoFactor));
                    yield return new UnityEngine.WaitForSeconds(((16f / 1E3f) * slowMoFactor));
                    i -= 1;
                }
                mainCamera.fieldOfView = 9.175f;
                // Raises the reload collider 0.09 while zoomed; both zoom-out paths restore the
                // cached position.
                reloadControlCollider.transform.position = (reloadColliderPosition + new UnityEngine.Vector3(0f, 9E-2f, 0f));
                zooming = false;
            }
        }
    }
    /// <summary>
    /// Moves from the normal view to the silencer's wide view. The field of view steps 18.25 to
    /// 26.25 and snaps to 27.75. Its lerp rate is not divided by slowMoFactor, unlike Zoom.
    /// </summary>
    public virtual System.Collections.IEnumerator SilencerZoom()
    {
        zooming = true;
        zoomedIn = false;
        zoomedOut = true;
        cameraControlScript.zoomedIn = false;
        cameraControlScript.zoomedOut = true;
        cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
        float i = 18.25f;
        while (i < 27)
        {
            mainCamera.fieldOfView = i;
            cameraTransform.position = UnityEngine.Vector3.Lerp(cameraTransform.position, (originalCameraPosition + new UnityEngine.Vector3(2.3E-1f, 0f, 0f)), (UnityEngine.Time.deltaTime * 25));
            yield return new UnityEngine.WaitForSeconds(((16f / 1E3f) * slowMoFactor));
            i += 1;
        }
        mainCamera.fieldOfView = 27.75f;
        zooming = false;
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
    /// Toggles slow motion. Time.timeScale, slowMoFactor, the touch pad's factor, the muzzle
    /// script's flag, audio pitch, camera speed and the shell frame time all change together. Waits
    /// across the class multiply by slowMoFactor, so changing one of these alone would alter
    /// real-time pacing.
    /// </summary>
    public virtual void SlowMo()
    {
        if (isSlowMo)
        {
            audio.PlayOneShot(menuSound1);
            isSlowMo = false;
            newMuzzleAnimationScript.isSlowMo = false;
            cameraControlScript.moveTouchPad.slowMoFactor = 1;
            slowMoGUI.guiTexture.texture = this.fastMo2DTexture;
            audio.pitch = 1;
            UnityEngine.Time.timeScale = 1;
            slowMoFactor = 1;
            cameraControlScript.speed = 1;
            // Leaving slow motion sets the shell frame time to 0.02, not the 0.016 that Start
            // uses.
            animationFrameTime = 2E-2f;
        }
        else
        {
            audio.PlayOneShot(menuSound2);
            isSlowMo = true;
            newMuzzleAnimationScript.isSlowMo = true;
            cameraControlScript.moveTouchPad.slowMoFactor = 2.5E-1f;
            slowMoGUI.guiTexture.texture = this.slowMo2DTexture;
            UnityEngine.Time.timeScale = 2.5E-1f;
            slowMoFactor = 2.5E-1f;
            audio.pitch = 7.5E-1f;
            cameraControlScript.speed = 2;
            animationFrameTime = 8E-3f;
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
    /// Turning unlimited ammo on refills to six rounds, marks all chambers loaded and updates the
    /// clip. Turning it off leaves the current count as it is.
    /// </summary>
    public virtual void LimitAmmo()
    {
        if (unlimitedAmmo)
        {
            audio.PlayOneShot(menuSound1);
            unlimitedAmmo = false;
            unlimitedAmmoGUI.guiTexture.texture = this.limitedAmmoTexture;
        }
        else
        {
            audio.PlayOneShot(menuSound2);
            unlimitedAmmo = true;
            unlimitedAmmoGUI.guiTexture.texture = this.unlimitedAmmoTexture;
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
    public virtual void CheckThumbstick()
    {
        if (thumbstickControlGUI.guiTexture.HitTest(fingerPos))
        {
            SetThumbstick();
            cameraControlScript.SetNavigate(false);
        }
    }
    /// <summary>
    /// Saves the chosen direction to PlayerPrefs as 1 or -1, the values Start reads back on the
    /// next load.
    /// </summary>
    public virtual void SetThumbstick()
    {
        if (regularThumbstick)
        {
            audio.PlayOneShot(menuSound1);
            regularThumbstick = false;
            UnityEngine.PlayerPrefs.SetFloat("thumbstickDirection", -1f);
            cameraControlScript.thumbstickDirection = -1f;
            thumbstickControlGUI.guiTexture.texture = this.invertedControlTexture;
        }
        else
        {
            audio.PlayOneShot(menuSound2);
            regularThumbstick = true;
            UnityEngine.PlayerPrefs.SetFloat("thumbstickDirection", 1f);
            cameraControlScript.thumbstickDirection = 1f;
            thumbstickControlGUI.guiTexture.texture = this.regularControlTexture;
        }
    }
    public virtual void CheckAccessories()
    {
    }
    /// <summary>
    /// Swaps the settings panel for the accessory panel. Update sends menu presses to the accessory
    /// checks while isAccessoriesMenu is true.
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
        silencerAttachedGUI.guiTexture.enabled = true;
    }
    public virtual void CheckSilencer()
    {
    }
    /// <summary>
    /// Attaching or detaching the silencer also changes the camera view. silenced is written before
    /// any Zoom starts, so Zoom reads the new value: attaching while zoomed in takes Zoom's
    /// silenced path to the wide view, and detaching from the wide view takes its path back to
    /// normal.
    /// </summary>
    public virtual void ToggleSilencer()
    {
        if (silenced)
        {
            silenced = false;
            cameraControlScript.silenced = false;
            audio.PlayOneShot(menuSound1);
            silencerAttachedGUI.guiTexture.texture = this.silencerDetachedTexture;
            silencer.active = false;
            // Detaching from the normal view has no zoom to undo, so the camera just lerps home
            // and the touch pad GUI hides.
            if (!zoomedIn && !zoomedOut)
            {
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
                StartCoroutine(ReturnCamera());
            }
            if (zoomedOut)
            {
                StartCoroutine(Zoom());
            }
        }
        else
        {
            silenced = true;
            cameraControlScript.silenced = true;
            audio.PlayOneShot(menuSound2);
            silencerAttachedGUI.guiTexture.texture = this.silencerAttachedTexture;
            silencer.active = true;
            if (!zoomedIn && !zoomedOut)
            {
                StartCoroutine(SilencerZoom());
            }
            if (zoomedIn)
            {
                StartCoroutine(Zoom());
            }
        }
    }
    /// <summary>
    /// Runs 31 lerp steps toward the original camera position at 16 ms of real time each, about
    /// half a second.
    /// </summary>
    public virtual System.Collections.IEnumerator ReturnCamera()
    {
        int i = 1;
        while (i < 32)
        {
            cameraTransform.position = UnityEngine.Vector3.Lerp(cameraTransform.position, originalCameraPosition, (UnityEngine.Time.deltaTime * 25));
            yield return new UnityEngine.WaitForSeconds(((16f / 1E3f) * slowMoFactor));
            i++;
        }
    }
    public virtual void CheckOtherSide()
    {
        // movingToOtherSide blocks a second toggle until the 0.45-second switch completes.
        if (otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide)
        {
            StartCoroutine(ToggleOtherSide());
        }
    }
    /// <summary>
    /// Switches the view in two phases. It first sets an intermediate offset of 1.62, raised by
    /// 0.175, which Update lerps toward for 0.25 s of real time. It then swaps the gun renderers
    /// and smoke emitters, turns the camera 180 degrees and sets the final offset: 3.4 for the
    /// other side, 0 for the normal one.
    /// </summary>
    public virtual System.Collections.IEnumerator ToggleOtherSide()
    {
        movingToOtherSide = true;
        if (viewNormal)
        {
            viewNormal = false;
            viewDifferentOffset = 1.62f;
            viewHeightJumpOffset = 1.75E-1f;
            yield return new UnityEngine.WaitForSeconds((2.5E-1f * slowMoFactor));
            gunBack.renderer.enabled = true;
            gunBody.renderer.enabled = false;
            chamberSmoke.gameObject.active = false;
            chamberSmokeOS.gameObject.active = true;
            if (isTutorialOn)
            {
                TutorialStep(tutorialStep);
            }
            // Moves the unload group 0.7 along z so that ejected shells line up with the reversed
            // view.
            unloadParent.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 0.7f);
            UnityEngine.Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
            cameraAngles.y = 180;
            mainCamera.transform.localEulerAngles = cameraAngles;
            viewDifferentOffset = 3.4f;
            viewHeightJumpOffset = 0;
            yield return new UnityEngine.WaitForSeconds(2E-1f);
            movingToOtherSide = false;
        }
        else
        {
            viewNormal = true;
            viewDifferentOffset = 1.62f;
            viewHeightJumpOffset = 1.75E-1f;
            yield return new UnityEngine.WaitForSeconds((2.5E-1f * slowMoFactor));
            gunBack.renderer.enabled = false;
            chamberSmoke.gameObject.active = true;
            chamberSmokeOS.gameObject.active = false;
            gunBody.renderer.enabled = true;
            if (isTutorialOn)
            {
                TutorialStep(tutorialStep);
            }
            unloadParent.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
            UnityEngine.Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
            cameraAngles.y = 0;
            mainCamera.transform.localEulerAngles = cameraAngles;
            viewDifferentOffset = 0;
            viewHeightJumpOffset = 0;
            yield return new UnityEngine.WaitForSeconds(2E-1f);
            movingToOtherSide = false;
        }
    }
    public virtual void CheckSettings()
    {
        // ToggleSettings holds isBusy for one frame, so a second settings press in that frame is
        // ignored.
        if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
        {
            StartCoroutine(ToggleSettings());
        }
    }
    /// <summary>
    /// Opens or closes the settings menu. isBusy is set before the first yield, so later checks in
    /// the same Update press, such as the fire button, reload and collider checks, see the gun as
    /// busy and do nothing.
    /// </summary>
    public virtual System.Collections.IEnumerator ToggleSettings()
    {
        isBusy = true;
        if (isSettingsMenu)
        {
            audio.PlayOneShot(menuSound1);
            isSettingsMenu = false;
            GUISettingsButton.guiTexture.texture = this.settingsButtonInactiveGUI;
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
            GUISettingsButton.guiTexture.texture = this.settingsButtonActiveGUI;
            settingsMenuGUI.guiTexture.enabled = true;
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
    public virtual void CheckCloseSettings()
    {
        // && binds tighter than ||, so this reads as: a press outside the panel while the menu is
        // open and not on the gun-select button, or any press on the close button. When it closes
        // the menu, the CheckSettings that follows in the settings branch does not reopen it,
        // because isBusy is still true.
        if (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
        {
            StartCoroutine(ToggleSettings());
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
    /// Turning the tutorial on first leaves slow motion and any zoom. An unsilenced zoom is undone
    /// by Zoom. A silenced wide view is undone by detaching the silencer. A silenced zoom-in goes
    /// to the wide view. It then shows the current step. Turning it off fades out each hint that is
    /// visible.
    /// </summary>
    public virtual void ToggleTutorialObjects()
    {
        if (!isTutorialOn)
        {
            if (isSlowMo)
            {
                SlowMo();
            }
            GUITutorialButton.guiTexture.texture = this.tutorialButtonActiveGUI;
            isTutorialOn = true;
            tutorialText.guiTexture.enabled = true;
            if (!silenced)
            {
                if (zoomedIn)
                {
                    StartCoroutine(Zoom());
                }
            }
            else
            {
                if (zoomedOut)
                {
                    ToggleSilencer();
                }
                else
                {
                    if (zoomedIn)
                    {
                        StartCoroutine(Zoom());
                    }
                }
            }
            TutorialStep(tutorialStep);
        }
        else
        {
            isTutorialOn = false;
            tutorialText.guiTexture.enabled = false;
            TutorialArrow.guiTexture.enabled = false;
            GUITutorialButton.guiTexture.texture = this.tutorialButtonInactiveGUI;
            if (TutorialTrigger.enabled)
            {
                StartCoroutine(FadeOut(TutorialTrigger));
            }
            if (TutorialChamber.enabled)
            {
                StartCoroutine(FadeOut(TutorialChamber));
            }
            if (TutorialHammer.enabled)
            {
                StartCoroutine(FadeOut(TutorialHammer));
            }
            if (TutorialArrow.enabled)
            {
                StartCoroutine(FadeOut(TutorialArrow));
            }
        }
    }
    /// <summary>
    /// Slides the arrow's x toward arrowDestination with factor deltaTime × 4 / slowMoFactor every
    /// 16 ms, while the tutorial stays on step 4. arrowAnimating keeps TutorialStep from starting a
    /// second loop.
    /// </summary>
    public virtual System.Collections.IEnumerator AnimateArrow()
    {
        TutorialArrow.guiTexture.enabled = true;
        UnityEngine.Transform arrowTransform = TutorialArrow.transform;
        arrowAnimating = true;
        while (tutorialStep == 4 && isTutorialOn)
        {
            arrowTransform.position = (arrowTransform.position = new UnityEngine.Vector3((UnityEngine.Mathf.Lerp(arrowTransform.position.x, arrowDestination, ((UnityEngine.Time.deltaTime * 4) / slowMoFactor))), arrowTransform.position.y, arrowTransform.position.z));
            yield return new UnityEngine.WaitForSeconds(16f / 1E3f);
        }
        arrowAnimating = false;
    }
    public virtual void CheckFireButton()
    {
        // The button texture turns active on any press, even when firing is refused. The release
        // in Update turns it back to inactive.
        if (GUIFireButton.guiTexture.HitTest(fingerPos))
        {
            if (!isBusy && !isFiring)
            {
                FireFromButton();
                cameraControlScript.SetNavigate(false);
            }
            GUIFireButton.guiTexture.texture = this.fireButtonActiveGUI;
        }
    }
    /// <summary>
    /// Fires only when not busy, not firing and cocked; any other press gives the empty click.
    /// </summary>
    public virtual void FireFromButton()
    {
        if (!isBusy && !isFiring && isCocked)
        {
            StartCoroutine(PrepFireGun());
        }
        else
        {
            audio.PlayOneShot(this.emptyClick);
        }
    }
    /// <summary>
    /// Loads every empty chamber automatically. It counts the cleared position flags, then for each
    /// one runs a flask pour, a LoadBullet animation and ammo++, starts AnimateShell for the new
    /// count and spins one chamber. Example: ammo 4 with positions 2 and 5 cleared gives
    /// reloadCounter 2, then AnimateShell for load5 and then load6. Both locks stay held until the
    /// gun untilts.
    /// </summary>
    public virtual System.Collections.IEnumerator CheckReloadAll()
    {
        if (reloadAll.guiTexture.HitTest(fingerPos) && ammo <= 5 && !reloading && !isBusy)
        {
            reloading = true;
            isBusy = true;
            ReloadAllGUI.guiTexture.guiTexture.enabled = false;
            int reloadVar = default(int);
            // The tutorial shows step 3 when the gun is empty and step 1 otherwise.
            if (ammo == 0)
            {
                TutorialStep(3);
            }
            else
            {
                TutorialStep(1);
            }
            if (ammo > 0)
            {
                chambered = true;
            }
            gunBody.animation.Play("Tilt");
            yield return new UnityEngine.WaitForSeconds(4E-1f);
            flask.animation.Play("ShortFlaskEnter");
            yield return new UnityEngine.WaitForSeconds(7E-1f);
            reloadCounter = 0;
            if (!position1)
            {
                reloadCounter += 1;
            }
            if (!position2)
            {
                reloadCounter += 1;
            }
            if (!position3)
            {
                reloadCounter += 1;
            }
            if (!position4)
            {
                reloadCounter += 1;
            }
            if (!position5)
            {
                reloadCounter += 1;
            }
            if (!position6)
            {
                reloadCounter += 1;
            }
            float i = 0;
            while (i < reloadCounter)
            {
                if (!isSlowMo)
                {
                    // Slows time to 0.8 during the pour only when slow motion is off, so that slow
                    // motion's 0.25 is not overwritten.
                    UnityEngine.Time.timeScale = 8E-1f;
                }
                flask.animation.Rewind("ShortFlaskIn");
                flask.animation.Play("ShortFlaskIn");
                yield return new UnityEngine.WaitForSeconds(3.5E-1f);
                flask.animation.Rewind("ShortFlaskOut");
                flask.animation.Play("ShortFlaskOut");
                yield return new UnityEngine.WaitForSeconds(5E-1f);
                if (!isSlowMo)
                {
                    UnityEngine.Time.timeScale = 1f;
                }
                gunBody.animation.Rewind("LoadBullet");
                gunBody.animation.Play("LoadBullet");
                yield return new UnityEngine.WaitForSeconds(2.5E-1f);
                ammo++;
                int remaining = ammo;
                if (remaining == 1)
                {
                    StartCoroutine(AnimateShell(load1, 1));
                    powderLoaded1 = true;
                }
                else
                {
                    if (remaining == 2)
                    {
                        StartCoroutine(AnimateShell(load2, 2));
                        powderLoaded2 = true;
                    }
                    else
                    {
                        if (remaining == 3)
                        {
                            StartCoroutine(AnimateShell(load3, 3));
                            powderLoaded3 = true;
                        }
                        else
                        {
                            if (remaining == 4)
                            {
                                StartCoroutine(AnimateShell(load4, 4));
                                powderLoaded4 = true;
                            }
                            else
                            {
                                if (remaining == 5)
                                {
                                    StartCoroutine(AnimateShell(load5, 5));
                                    powderLoaded5 = true;
                                }
                                else
                                {
                                    if (remaining == 6)
                                    {
                                        StartCoroutine(AnimateShell(load6, 6));
                                        powderLoaded6 = true;
                                    }
                                }
                            }
                        }
                    }
                }
                yield return new UnityEngine.WaitForSeconds(5.5E-1f);
                // isBusy and reloading are both true here, so spinSpinSpin's guard lets the
                // animation run, and its click stays silent.
                StartCoroutine(spinSpinSpin());
                yield return new UnityEngine.WaitForSeconds(2E-1f);
                i += 1;
            }
            if (!isSlowMo)
            {
                UnityEngine.Time.timeScale = 6.5E-1f;
            }
            yield return new UnityEngine.WaitForSeconds(3.5E-1f);
            flask.animation.Play("ShortFlaskExit");
            if (!isSlowMo)
            {
                UnityEngine.Time.timeScale = 1f;
            }
            gunBody.animation.Play("RevertTilt");
            isBusy = false;
            reloading = false;
        }
    }
    public virtual void CheckReloadButton()
    {
        // Only a gun that is not full can reload. Reload also closes an open reload, because its
        // second branch runs whenever the gun is tilted.
        if (GUIControlReload.guiTexture.HitTest(fingerPos) && ammo < 6)
        {
            cameraControlScript.SetNavigate(false);
            ReloadAllGUI.guiTexture.guiTexture.enabled = false;
            StartCoroutine(Reload());
        }
    }
    /// <summary>
    /// Both routines only wait when the other side is shown and change no state.
    /// </summary>
    public virtual System.Collections.IEnumerator HideChamber()
    {
        if (!viewNormal)
        {
            yield return new UnityEngine.WaitForSeconds(5E-2f);
        }
    }
    public virtual System.Collections.IEnumerator ShowChamber()
    {
        if (!viewNormal)
        {
            yield return new UnityEngine.WaitForSeconds((2E-1f * slowMoFactor));
        }
    }
    /// <summary>
    /// Works as a toggle. The first call tilts the gun, brings in the flask with its colliders,
    /// takes both locks and slows time to 0.55 unless slow motion is on. A later call while tilted
    /// reverses all of this, even if busy. It is entered from the reload button and from a shake
    /// with the cylinder out.
    /// </summary>
    public virtual System.Collections.IEnumerator Reload()
    {
        if (!tilted && !isFiring && !isBusy && !reloading)
        {
            TutorialStep(3);
            tilted = true;
            gotNewFlask = false;
            reloading = true;
            int reloadVar = UnityEngine.Random.Range(0, 10);
            flask.active = true;
            flaskLoadCollider.active = true;
            flaskCollider.active = true;
            if (tilted && !gotNewFlask)
            {
                flask.animation.Play("FlaskEnter");
            }
            if (ammo > 0)
            {
                chambered = true;
            }
            isBusy = true;
            if (!isSlowMo)
            {
                UnityEngine.Time.timeScale = 5.5E-1f;
            }
            gunBody.animation.Play("Tilt");
            yield return new UnityEngine.WaitForSeconds(4E-1f);
            ReloadAllGUI.guiTexture.guiTexture.enabled = false;
            // The flask is marked on screen only after the 0.4-second tilt, so Update's falling
            // and replacement logic starts once the flask has entered.
            flaskOnScreen = true;
        }
        else if (tilted)
        {
            // Tutorial updates run in order, so when the gun is full the final TutorialStep(1)
            // wins over step 4.
            TutorialStep(4);
            tilted = false;
            gotNewFlask = true;
            gunBody.animation.Rewind("RevertTilt");
            gunBody.animation.Play("RevertTilt");
            flask.animation.Rewind("FlaskExit");
            flask.animation.Play("FlaskExit");
            flask.active = false;
            flaskOnScreen = false;
            flaskLoadCollider.active = false;
            flaskCollider.active = false;
            if (tutorialStep == 3)
            {
                TutorialStep(4);
            }
            if (ammo == 6)
            {
                TutorialStep(1);
            }
            if (ammo <= 5)
            {
                ReloadAllGUI.guiTexture.guiTexture.enabled = true;
            }
            if (!isSlowMo)
            {
                UnityEngine.Time.timeScale = 1f;
            }
            isBusy = false;
            reloading = false;
        }
    }
    /// <summary>
    /// Sets ammo to 7, which UpdateClip leaves without a texture, and shows the six-round clip
    /// instead. topLock chooses between the two bump animations.
    /// </summary>
    public virtual void Bump()
    {
        ammo = 7;
        audio.PlayOneShot(reload3);
        clipIndicator.guiTexture.texture = this.ammo6;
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
    }
    /// <summary>
    /// Casts a ray up to 5 units from the press and dispatches by collider name. SpinControl starts
    /// a spin. SlideControl toggles the hammer between cocked and down. TriggerControl fires only
    /// when not zoomed, because SlideTouch handles zoomed trigger drags. Nothing is checked while
    /// isFiring.
    /// </summary>
    public virtual void CheckColliders()
    {
        if (!isFiring)
        {
            UnityEngine.Ray ray = UnityEngine.Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);
            UnityEngine.RaycastHit hit = default(UnityEngine.RaycastHit);
            if (UnityEngine.Physics.Raycast(ray, out hit, 5f))
            {
                UnityEngine.Transform hitTransform = hit.transform;
                if (hit.collider.name == "SpinControl" && !isBusy && !reloading)
                {
                    userSpinning = true;
                    StartCoroutine(chamberSetSpin());
                }
                if (hit.collider.name == "SlideControl" && !movingToOtherSide && !isBusy && !reloading)
                {
                    if (!isCocked)
                    {
                        gunBody.animation.Rewind("HammerBack");
                        gunBody.animation.Play("HammerBack");
                        // Tells the release code in Update that this slide cocked the hammer, so
                        // the release settles the chamber and its round.
                        hammerSoundHasTriggered = true;
                        audio.PlayOneShot(pullBack);
                        isCocked = true;
                        if (chambered)
                        {
                            TutorialStep(2);
                        }
                        else
                        {
                            TutorialStep(3);
                        }
                    }
                    else
                    {
                        gunBody.animation.Rewind("HammerForward");
                        gunBody.animation.Play("HammerForward");
                        hammerSoundHasTriggered = false;
                        audio.PlayOneShot(pullBack);
                        isCocked = false;
                        TutorialStep(1);
                    }
                }
                if (hit.collider.name == "TriggerControl" && !isBusy && !zoomedIn && !reloading)
                {
                    cameraControlScript.SetNavigate(false);
                    if (!isBusy && !isFiring && isCocked)
                    {
                        StartCoroutine(PrepFireGun());
                    }
                    else
                    {
                        audio.PlayOneShot(this.emptyClick);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Advances to the next chamber with (p mod 6) + 1, so 6 becomes 1 and 3 becomes 4. The chamber
    /// counts as chambered only if its position, leverLoad and powderLoaded flags are all true. The
    /// cylinder frames then animate and the hammer falls. With the cylinder out there is no advance
    /// or check.
    /// </summary>
    public virtual System.Collections.IEnumerator PrepFireGun()
    {
        if (!chamberOut)
        {
            chamberPosition = ((chamberPosition % 6) + 1);
            int chamber = chamberPosition;
            if (chamber == 1)
            {
                if (position1 && leverLoad1 && powderLoaded1)
                {
                    chambered = true;
                }
                else
                {
                    chambered = false;
                }
            }
            else
            {
                if (chamber == 2)
                {
                    if (position2 && leverLoad2 && powderLoaded2)
                    {
                        chambered = true;
                    }
                    else
                    {
                        chambered = false;
                    }
                }
                else
                {
                    if (chamber == 3)
                    {
                        if (position3 && leverLoad3 && powderLoaded3)
                        {
                            chambered = true;
                        }
                        else
                        {
                            chambered = false;
                        }
                    }
                    else
                    {
                        if (chamber == 4)
                        {
                            if (position4 && leverLoad4 && powderLoaded4)
                            {
                                chambered = true;
                            }
                            else
                            {
                                chambered = false;
                            }
                        }
                        else
                        {
                            if (chamber == 5)
                            {
                                if (position5 && leverLoad5 && powderLoaded5)
                                {
                                    chambered = true;
                                }
                                else
                                {
                                    chambered = false;
                                }
                            }
                            else
                            {
                                if (chamber == 6)
                                {
                                    if (position6 && leverLoad6 && powderLoaded6)
                                    {
                                        chambered = true;
                                    }
                                    else
                                    {
                                        chambered = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            int chamberVar1 = default(int);
            int incrementRef1 = 0;
            if (halfSpun)
            {
                halfSpun = false;
                chamberVar1 = 5;
            }
            else
            {
                halfSpun = true;
                chamberVar1 = 10;
            }
            if (viewNormal)
            {
                int frame = 0;
                UnityEngine.GameObject[] frames = this.chamberFrames;
                int frameCount = frames.Length;
                for (; frame < frameCount; ++frame)
                {
                    frames[frame].renderer.enabled = false;
                    this.chamberFrames[((incrementRef1 + 1) % chamberVar1)].renderer.enabled = true;
                    incrementRef1++;
                    yield return new UnityEngine.WaitForSeconds(16f / 1E3f);
                }
            }
            else
            {
                int frame = 0;
                UnityEngine.GameObject[] frames = this.chamberFramesOS;
                int frameCount = frames.Length;
                for (; frame < frameCount; ++frame)
                {
                    frames[frame].renderer.enabled = false;
                    this.chamberFramesOS[((incrementRef1 + 1) % chamberVar1)].renderer.enabled = true;
                    incrementRef1++;
                    yield return new UnityEngine.WaitForSeconds(16f / 1E3f);
                }
            }
            gunBody.animation.Play("HammerForward");
        }
        else
        {
            if (!isCocked)
            {
                gunBody.animation.Play("HammerForward");
            }
            isCocked = false;
        }
        // If another coroutine is spinning the cylinder at this moment, Random.Range(0, 10)
        // returns 0–9 and only 6–9 fire, a 40% chance. Otherwise the hammer drops on an empty
        // click.
        if (!chamberSpinning)
        {
            StartCoroutine(FireGun());
        }
        else
        {
            int chamberRotVar = UnityEngine.Random.Range(0, 10);
            if (chamberRotVar > 5)
            {
                StartCoroutine(FireGun());
            }
            else
            {
                isCocked = false;
                gunBody.animation.Play("HammerForward");
                audio.PlayOneShot(this.emptyClick);
            }
        }
    }
    /// <summary>
    /// Fires only with the hammer still cocked. A loaded chamber that is not out, with ammo above
    /// 0, clears its position flag, starts TriggerHold, emits smoke, plays Fire and Flash, then
    /// waits 0.6 s. In the cocked path, whichever branch ran, ammo still above 0 is decremented and
    /// counted as a spent shell, the clip updates and the tutorial moves to step 1, or to step 3 at
    /// zero.
    /// </summary>
    public virtual System.Collections.IEnumerator FireGun()
    {
        powderLoaded = false;
        // On the tutorial's first step, a shot moves it to step 2 with skipOne set, so the trigger
        // hint that has just faded out does not fade back in.
        if (isTutorialOn && !firstBulletFired)
        {
            firstBulletFired = false;
            StartCoroutine(FadeOut(TutorialTrigger));
            if (tutorialStep == 1)
            {
                skipOne = true;
                TutorialStep(2);
            }
        }
        if (isCocked)
        {
            if (chambered && !chamberOut && ammo > 0)
            {
                int chamber = chamberPosition;
                if (chamber == 1)
                {
                    position1 = false;
                }
                else
                {
                    if (chamber == 2)
                    {
                        position2 = false;
                    }
                    else
                    {
                        if (chamber == 3)
                        {
                            position3 = false;
                        }
                        else
                        {
                            if (chamber == 4)
                            {
                                position4 = false;
                            }
                            else
                            {
                                if (chamber == 5)
                                {
                                    position5 = false;
                                }
                                else
                                {
                                    if (chamber == 6)
                                    {
                                        position6 = false;
                                    }
                                }
                            }
                        }
                    }
                }
                // TriggerHold sets isFiring at once, blocking collider presses, shake fire and the
                // lever for the next 0.5 s.
                StartCoroutine(TriggerHold());
                chamberSmoke.Emit(5);
                chamberSmokeOS.Emit(5);
                isCocked = false;
                gunBody.animation.Rewind("Fire");
                gunBody.animation.Play("Fire");
                Flash();
                yield return new UnityEngine.WaitForSeconds(6E-1f);
            }
            else
            {
                isCocked = false;
                gunBody.animation.Play("HammerForward");
                audio.PlayOneShot(this.emptyClick);
            }
            if (ammo > 0)
            {
                ammo--;
                spentShellsInChamber++;
                UpdateClip();
                TutorialStep(1);
                if (ammo <= 5)
                {
                    ReloadAllGUI.guiTexture.guiTexture.enabled = true;
                }
            }
            if (ammo == 0)
            {
                TutorialStep(3);
            }
        }
        else
        {
            audio.PlayOneShot(this.closeChamberSound);
        }
    }
    public virtual void EjectShell()
    {
    }
    /// <summary>
    /// Plays a sprite sheet of 8 columns by 8 rows. Columns step by 0.125 and rows by -0.0625. The
    /// first pass advances the column by 1 + fast, so fast 0 shows all 64 cells and fast 1 every
    /// other cell. The second pass always shows every other column, 32 cells, each held for
    /// animationFrameTime.
    /// </summary>
    public virtual System.Collections.IEnumerator ShellSpin(UnityEngine.GameObject shell, int fast)
    {
        yield return new UnityEngine.WaitForSeconds(2E-2f);
        float j = 0;
        float i;
        while (j < 8)
        {
            for (i = 0; i < 8; i = i + 1 + fast)
            {
                shell.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2((1.25E-1f * ((float)i)), (((float)j) * -6.25E-2f)));
                yield return new UnityEngine.WaitForSeconds(this.animationFrameTime);
            }
            j++;
        }
        j = 0;
        while (j < 8)
        {
            for (i = 0; i < 8; i += 2)
            {
                shell.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2((1.25E-1f * ((float)i)), (((float)j) * -6.25E-2f)));
                yield return new UnityEngine.WaitForSeconds(this.animationFrameTime);
            }
            j++;
        }
    }
    /// <summary>
    /// Maps ammo 0–6 to the matching clip texture and leaves the texture unchanged for other
    /// values. With unlimited ammo, reaching 1 sets ammo to 7 and marks all chambers loaded while
    /// the texture still shows 1; the next shot then brings it to 6 and the six-round texture.
    /// </summary>
    public virtual void UpdateClip()
    {
        int remaining = ammo;
        if (remaining == 0)
        {
            clipIndicator.texture = this.ammo0;
        }
        else
        {
            if (remaining == 1)
            {
                clipIndicator.texture = this.ammo1;
                if (unlimitedAmmo)
                {
                    ammo = 7;
                    position1 = true;
                    position2 = true;
                    position3 = true;
                    position4 = true;
                    position5 = true;
                    position6 = true;
                }
            }
            else
            {
                if (remaining == 2)
                {
                    clipIndicator.texture = this.ammo2;
                }
                else
                {
                    if (remaining == 3)
                    {
                        clipIndicator.texture = this.ammo3;
                    }
                    else
                    {
                        if (remaining == 4)
                        {
                            clipIndicator.texture = this.ammo4;
                        }
                        else
                        {
                            if (remaining == 5)
                            {
                                clipIndicator.texture = this.ammo5;
                            }
                            else
                            {
                                if (remaining == 6)
                                {
                                    clipIndicator.texture = this.ammo6;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Unsilenced shots show the muzzle flash, restart its animation at index 0 and play the full
    /// report. Silenced shots only play the silenced sound.
    /// </summary>
    public virtual void Flash()
    {
        if (!silenced)
        {
            newMuzzleFlash.active = true;
            newMuzzleAnimationScript.animationIndex = 0;
            audio.PlayOneShot(this.gunShot);
        }
        else
        {
            audio.PlayOneShot(this.silencedGunShot);
        }
    }
    public virtual void EjectBullet()
    {
    }
    /// <summary>
    /// Same sheet walk as ShellSpin, except rows start 0.5 lower in the texture: row j sits at 0.5
    /// − 0.0625 × j.
    /// </summary>
    public virtual System.Collections.IEnumerator BulletSpin(UnityEngine.GameObject bullet, int fast)
    {
        yield return new UnityEngine.WaitForSeconds(2E-2f);
        float j = 0;
        float i;
        while (j < 8)
        {
            for (i = 0; i < 8; i = i + 1 + fast)
            {
                bullet.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2((1.25E-1f * ((float)i)), (5E-1f + ((float)j) * -6.25E-2f)));
                yield return new UnityEngine.WaitForSeconds(this.animationFrameTime);
            }
            j++;
        }
        j = 0;
        while (j < 8)
        {
            for (i = 0; i < 8; i += 2)
            {
                bullet.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2((1.25E-1f * ((float)i)), (5E-1f + ((float)j) * -6.25E-2f)));
                yield return new UnityEngine.WaitForSeconds(this.animationFrameTime);
            }
            j++;
        }
    }
    /// <summary>
    /// isFiring is held for 0.5 s and slideHold for 0.7 s of scaled time, so a new shot cannot
    /// start until the first window ends.
    /// </summary>
    public virtual System.Collections.IEnumerator TriggerHold()
    {
        isFiring = true;
        slideHold = true;
        yield return new UnityEngine.WaitForSeconds(5E-1f);
        isFiring = false;
        yield return new UnityEngine.WaitForSeconds(2E-1f);
        slideHold = false;
    }
    public virtual void CheckSlide()
    {
    }
    public virtual void SetFilteredTexture(UnityEngine.Texture2D newTexture)
    {
    }
    /// <summary>
    /// Runs once per frame while the button is held and handles three drags. The flask can be moved
    /// and poured, the lever can be pulled to advance the cylinder, and the trigger, while zoomed,
    /// can be squeezed to fire. Nothing happens unless the ray hits some collider within 5 units.
    /// </summary>
    public virtual System.Collections.IEnumerator SlideTouch()
    {
        UnityEngine.Ray ray = UnityEngine.Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);
        UnityEngine.RaycastHit hit = default(UnityEngine.RaycastHit);
        if (UnityEngine.Physics.Raycast(ray, out hit, 5f))
        {
            // Once grabbed, the flask keeps following as long as the ray hits any collider, not
            // only FlaskControl.
            if (hit.collider.name == "FlaskControl" || flaskTouched)
            {
                // Clears the lock that the Reload tilt set, on every drag frame, so the loading
                // check below can pass; flaskLoading then keeps the pour from repeating.
                isBusy = false;
                if (!flaskTouched)
                {
                    flaskOffset = hit.point;
                    flaskTouched = true;
                    flaskTouchedOnce = true;
                    flaskReturnPosition = flaskTransform.position;
                    flaskAcceleration = 3.31E-2f;
                }
                // The flask moves by the finger's displacement from the grab point. Example:
                // grabbed with the flask at x -0.34 and the hit at 0.10, a hit at 0.30 puts the
                // flask at -0.14.
                float x = (flaskReturnPosition.x + (hit.point.x - flaskOffset.x));
                UnityEngine.Vector3 flaskPosition = flaskTransform.position;
                flaskPosition.x = x;
                float y = (flaskReturnPosition.y + (hit.point.y - flaskOffset.y));
                UnityEngine.Vector3 newPosition = flaskPosition;
                newPosition.y = y;
                flaskTransform.position = newPosition;
                // Tilt follows x: (x − 0.34) × 270 + 360, clamped to 288–360 degrees. At x 0.34
                // the tilt is 360, at x 0.2 it is 322.2, and at x 0.07 it is 287.1, clamped to
                // 288.
                float tiltAngle = UnityEngine.Mathf.Clamp(((((flaskTransform.position.x - 3.4E-1f) * 270) + 360)), 288f, 360f);
                UnityEngine.Vector3 flaskAngles = flaskTransform.localEulerAngles;
                flaskAngles.x = tiltAngle;
                flaskTransform.localEulerAngles = flaskAngles;
                UnityEngine.Vector3 flaskCache = flaskTransform.position;
                // Pours only inside a small window: x strictly between 0.02 and 0.111, y strictly
                // between 0.36 and 0.5, with no pour already running and nothing busy.
                if (!(flaskCache.x <= 2E-2f || flaskCache.x >= 0.111f || flaskCache.y >= 0.5f || flaskCache.y <= 3.6E-1f || isBusy || flaskLoading))
                {
                    flaskLoading = true;
                    isBusy = true;
                    flask.animation.Rewind("FlaskLoad");
                    flask.animation.Play("FlaskLoad");
                    yield return new UnityEngine.WaitForSeconds(4.5E-1f);
                    flaskPowder.Emit(5);
                    yield return new UnityEngine.WaitForSeconds(1E-1f);
                    // Ammo is capped at 6. At 7, from an unlimited refill or Bump, there is no
                    // increment and no LoadBullet animation, and no shell animation starts.
                    if (ammo < 6)
                    {
                        ammo++;
                    }
                    if (ammo != 7)
                    {
                        gunBody.animation.Rewind("LoadBullet");
                        gunBody.animation.Play("LoadBullet");
                    }
                    int remaining = ammo;
                    if (remaining == 1)
                    {
                        StartCoroutine(AnimateShell(load1, 1));
                    }
                    else
                    {
                        if (remaining == 2)
                        {
                            StartCoroutine(AnimateShell(load2, 2));
                        }
                        else
                        {
                            if (remaining == 3)
                            {
                                StartCoroutine(AnimateShell(load3, 3));
                            }
                            else
                            {
                                if (remaining == 4)
                                {
                                    StartCoroutine(AnimateShell(load4, 4));
                                }
                                else
                                {
                                    if (remaining == 5)
                                    {
                                        StartCoroutine(AnimateShell(load5, 5));
                                    }
                                    else
                                    {
                                        if (remaining == 6)
                                        {
                                            StartCoroutine(AnimateShell(load6, 6));
                                        }
                                    }
                                }
                            }
                        }
                    }
                    canSpin = false;
                    yield return new UnityEngine.WaitForSeconds(7E-1f);
                    // Spins one chamber the same way as spinSpinSpin, but inline and without its
                    // busy check.
                    if (chamberPosition < 6)
                    {
                        chamberPosition++;
                    }
                    else
                    {
                        chamberPosition = 1;
                    }
                    chamberSpinning = true;
                    int chamberVar1 = default(int);
                    int incrementRef6 = 0;
                    if (halfSpun)
                    {
                        halfSpun = false;
                        chamberVar1 = 5;
                    }
                    else
                    {
                        halfSpun = true;
                        chamberVar1 = 10;
                    }
                    if (viewNormal)
                    {
                        int frame = 0;
                        UnityEngine.GameObject[] frames = this.chamberFrames;
                        int frameCount = frames.Length;
                        for (; frame < frameCount; ++frame)
                        {
                            frames[frame].renderer.enabled = false;
                            this.chamberFrames[((incrementRef6 + 1) % chamberVar1)].renderer.enabled = true;
                            incrementRef6++;
                            yield return new UnityEngine.WaitForSeconds(16f / 1E3f);
                        }
                    }
                    else
                    {
                        int frame = 0;
                        UnityEngine.GameObject[] frames = this.chamberFramesOS;
                        int frameCount = frames.Length;
                        for (; frame < frameCount; ++frame)
                        {
                            frames[frame].renderer.enabled = false;
                            this.chamberFramesOS[((incrementRef6 + 1) % chamberVar1)].renderer.enabled = true;
                            incrementRef6++;
                            yield return new UnityEngine.WaitForSeconds(16f / 1E3f);
                        }
                    }
                    if (!reloading)
                    {
                        audio.PlayOneShot(this.emptyClick);
                    }
                    chamberSpinning = false;
                    // A full gun ends the reload from here: it untilts, removes the flask,
                    // releases both locks and restores normal time when slow motion is off.
                    if (ammo == 6)
                    {
                        gunBody.animation.Play("RevertTilt");
                        flask.animation.Play("FlaskExit");
                        flaskLoadCollider.active = false;
                        flaskOnScreen = false;
                        tilted = false;
                        if (tutorialStep == 3)
                        {
                            TutorialStep(4);
                        }
                        if (ammo == 6)
                        {
                            TutorialStep(1);
                        }
                        if (!isSlowMo)
                        {
                            UnityEngine.Time.timeScale = 1f;
                        }
                        isBusy = false;
                        reloading = false;
                    }
                    // Releases the lock after every pour so the next pour can start while the
                    // flask stays on screen.
                    isBusy = false;
                }
            }
            // leverCalc adds the first hit height to the current one, so a first touch at y 0.5
            // gives 1.0, which is below 1.05 and acts immediately, while a touch at y 0.6 gives
            // 1.2 and does nothing. levering stays true until release, so each press gives at most
            // one lever cycle.
            if (hit.collider.name == "LeverControl" && !isFiring && !reloading)
            {
                if (!leverTouched)
                {
                    leverTouched = true;
                    leverOffset = hit.point.y;
                }
                leverCalc = (hit.point.y + leverOffset);
                if (!(leverCalc >= 1.05f))
                {
                    if (!levering)
                    {
                        levering = true;
                        canSpin = false;
                        gunBody.animation.Rewind("LeverQuick");
                        gunBody.animation.Play("LeverQuick");
                        yield return new UnityEngine.WaitForSeconds(3E-1f);
                        audio.PlayOneShot(this.openChamberSound);
                        yield return new UnityEngine.WaitForSeconds(1E-1f);
                        audio.PlayOneShot(this.closeChamberSound);
                        if (chamberPosition < 6)
                        {
                            chamberPosition++;
                        }
                        else
                        {
                            chamberPosition = 1;
                        }
                        chamberSpinning = true;
                        int chamberVar2 = default(int);
                        int incrementRef7 = 0;
                        if (halfSpun)
                        {
                            halfSpun = false;
                            chamberVar2 = 5;
                        }
                        else
                        {
                            halfSpun = true;
                            chamberVar2 = 10;
                        }
                        if (viewNormal)
                        {
                            int frame = 0;
                            UnityEngine.GameObject[] frames = this.chamberFrames;
                            int frameCount = frames.Length;
                            for (; frame < frameCount; ++frame)
                            {
                                frames[frame].renderer.enabled = false;
                                this.chamberFrames[((incrementRef7 + 1) % chamberVar2)].renderer.enabled = true;
                                incrementRef7++;
                                yield return new UnityEngine.WaitForSeconds(16f / 1E3f);
                            }
                        }
                        else
                        {
                            int frame = 0;
                            UnityEngine.GameObject[] frames = this.chamberFramesOS;
                            int frameCount = frames.Length;
                            for (; frame < frameCount; ++frame)
                            {
                                frames[frame].renderer.enabled = false;
                                this.chamberFramesOS[((incrementRef7 + 1) % chamberVar2)].renderer.enabled = true;
                                incrementRef7++;
                                yield return new UnityEngine.WaitForSeconds(16f / 1E3f);
                            }
                        }
                        if (!reloading)
                        {
                            audio.PlayOneShot(this.emptyClick);
                        }
                        chamberSpinning = false;
                    }
                    if (tutorialStep == 4 && ammo == 6)
                    {
                        TutorialStep(1);
                    }
                    else
                    {
                        TutorialStep(3);
                    }
                }
            }
            // Drag offset is scaled tenfold: triggerCalc = rest x − (hit x − first hit x) × 10.
            // Example: with a rest x of -0.30, moving 0.005 left gives -0.25, which moves the
            // trigger; moving 0.007 left gives -0.23, which fires.
            if (hit.collider.name == "TriggerControl" && zoomedIn && !reloading)
            {
                slidingTrigger = true;
                cameraControlScript.SetNavigate(false);
                if (!triggerOffsetCalc)
                {
                    triggerOffset = hit.point.x;
                    triggerOffsetCalc = true;
                }
                triggerCalc = (triggerReturnPosition - ((hit.point.x - triggerOffset) * 10));
                // The trigger moves only while triggerCalc lies strictly between its rest x and
                // -0.24.
                if (!(triggerCalc >= -2.4E-1f || triggerCalc <= triggerReturnPosition))
                {
                    UnityEngine.Vector3 triggerPosition = trigger.transform.localPosition;
                    triggerPosition.x = triggerCalc;
                    trigger.transform.localPosition = triggerPosition;
                }
                // Fires once when triggerCalc passes -0.238. triggerPulledBack stays true until
                // release, so holding the trigger past that point does not fire again.
                if (!(triggerCalc <= -2.38E-1f || triggerPulledBack))
                {
                    triggerPulledBack = true;
                    if (!isBusy && isCocked)
                    {
                        StartCoroutine(PrepFireGun());
                    }
                    else
                    {
                        audio.PlayOneShot(this.emptyClick);
                    }
                }
                triggerSliding = true;
                // Makes gun animations started later play once rather than loop.
                gunBody.animation.wrapMode = UnityEngine.WrapMode.Once;
            }
        }
    }
    /// <summary>
    /// After 0.15 s a new flask enters, unless one has already been granted. gotNewFlask becomes
    /// true 0.3 s later, which keeps repeated calls from replaying the entry in the meantime.
    /// </summary>
    public virtual System.Collections.IEnumerator GetNewFlask()
    {
        yield return new UnityEngine.WaitForSeconds(1.5E-1f);
        if (!gotNewFlask)
        {
            flask.animation.Play("FlaskEnter");
        }
        flaskOnScreen = true;
        flaskNeedsGuiding = true;
        yield return new UnityEngine.WaitForSeconds(3E-1f);
        gotNewFlask = true;
    }
    /// <summary>
    /// Waits 0.14 s to tell a tap from a hold. The release in Update clears userSpinning, so a
    /// quick tap advances one chamber and a finger still down gives a random spin.
    /// </summary>
    public virtual System.Collections.IEnumerator chamberSetSpin()
    {
        yield return new UnityEngine.WaitForSeconds(1.4E-1f);
        if (userSpinning)
        {
            StartCoroutine(SpinChamber());
        }
        else
        {
            StartCoroutine(spinSpinSpin());
        }
    }
    /// <summary>
    /// Empties the cylinder. It shows one unload object per shell in the chamber and marks the
    /// lowest-numbered ones as spent, then starts the drop sounds. It zeroes every count and
    /// chamber flag and puts all six loads back in their slots, visible and ready. Finally it plays
    /// the unload animation and holds unloadingShells for one second.
    /// </summary>
    public virtual System.Collections.IEnumerator UnloadShells()
    {
        unloadingShells = true;
        int shells = shellsInChamber;
        if (shells == 1)
        {
            unload1.active = true;
            unload2.active = false;
            unload3.active = false;
            unload4.active = false;
            unload5.active = false;
            unload6.active = false;
        }
        else
        {
            if (shells == 2)
            {
                unload1.active = true;
                unload2.active = true;
                unload3.active = false;
                unload4.active = false;
                unload5.active = false;
                unload6.active = false;
            }
            else
            {
                if (shells == 3)
                {
                    unload1.active = true;
                    unload2.active = true;
                    unload3.active = true;
                    unload4.active = false;
                    unload5.active = false;
                    unload6.active = false;
                }
                else
                {
                    if (shells == 4)
                    {
                        unload1.active = true;
                        unload2.active = true;
                        unload3.active = true;
                        unload4.active = true;
                        unload5.active = false;
                        unload6.active = false;
                    }
                    else
                    {
                        if (shells == 5)
                        {
                            unload1.active = true;
                            unload2.active = true;
                            unload3.active = true;
                            unload4.active = true;
                            unload5.active = true;
                            unload6.active = false;
                        }
                        else
                        {
                            if (shells == 6)
                            {
                                unload1.active = true;
                                unload2.active = true;
                                unload3.active = true;
                                unload4.active = true;
                                unload5.active = true;
                                unload6.active = true;
                            }
                        }
                    }
                }
            }
        }
        // Offsets are reset first so that shells marked spent on an earlier unload show as full
        // unless marked again below.
        unload1.renderer.material.SetTextureOffset("_MainTex", UnityEngine.Vector2.zero);
        unload2.renderer.material.SetTextureOffset("_MainTex", UnityEngine.Vector2.zero);
        unload3.renderer.material.SetTextureOffset("_MainTex", UnityEngine.Vector2.zero);
        unload4.renderer.material.SetTextureOffset("_MainTex", UnityEngine.Vector2.zero);
        unload5.renderer.material.SetTextureOffset("_MainTex", UnityEngine.Vector2.zero);
        unload6.renderer.material.SetTextureOffset("_MainTex", UnityEngine.Vector2.zero);
        // Spent markers go on the lowest numbers: with two spent shells, unload1 and unload2 take
        // the -0.0625 row offset.
        int spent = spentShellsInChamber;
        if (spent == 1)
        {
            unload1.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0f, -6.25E-2f));
        }
        else
        {
            if (spent == 2)
            {
                unload1.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0f, -6.25E-2f));
                unload2.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0f, -6.25E-2f));
            }
            else
            {
                if (spent == 3)
                {
                    unload1.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0f, -6.25E-2f));
                    unload2.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0f, -6.25E-2f));
                    unload3.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0f, -6.25E-2f));
                }
                else
                {
                    if (spent == 4)
                    {
                        unload1.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0f, -6.25E-2f));
                        unload2.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0f, -6.25E-2f));
                        unload3.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0f, -6.25E-2f));
                        unload4.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0f, -6.25E-2f));
                    }
                    else
                    {
                        if (spent == 5)
                        {
                            unload1.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0f, -6.25E-2f));
                            unload2.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0f, -6.25E-2f));
                            unload3.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0f, -6.25E-2f));
                            unload4.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0f, -6.25E-2f));
                            unload5.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0f, -6.25E-2f));
                        }
                        else
                        {
                            if (spent == 6)
                            {
                                unload1.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0f, -6.25E-2f));
                                unload2.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0f, -6.25E-2f));
                                unload3.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0f, -6.25E-2f));
                                unload4.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0f, -6.25E-2f));
                                unload5.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0f, -6.25E-2f));
                                unload6.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0f, -6.25E-2f));
                            }
                        }
                    }
                }
            }
        }
        // The counts are passed as values before they are zeroed below, so the sounds still use
        // the old numbers.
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
        load1.renderer.material.SetTextureOffset("_MainTex", UnityEngine.Vector2.zero);
        load2.renderer.material.SetTextureOffset("_MainTex", UnityEngine.Vector2.zero);
        load3.renderer.material.SetTextureOffset("_MainTex", UnityEngine.Vector2.zero);
        load4.renderer.material.SetTextureOffset("_MainTex", UnityEngine.Vector2.zero);
        load5.renderer.material.SetTextureOffset("_MainTex", UnityEngine.Vector2.zero);
        load6.renderer.material.SetTextureOffset("_MainTex", UnityEngine.Vector2.zero);
        load1.transform.position = reloadReturnPosition;
        load2.transform.position = (reloadReturnPosition - new UnityEngine.Vector3(distanceBetweenBullets, 0f, 0f));
        load3.transform.position = (reloadReturnPosition - new UnityEngine.Vector3((2 * distanceBetweenBullets), 0f, 0f));
        load4.transform.position = (reloadReturnPosition - new UnityEngine.Vector3((3 * distanceBetweenBullets), 0f, 0f));
        load5.transform.position = (reloadReturnPosition - new UnityEngine.Vector3((4 * distanceBetweenBullets), 0f, 0f));
        load6.transform.position = (reloadReturnPosition - new UnityEngine.Vector3((5 * distanceBetweenBullets), 0f, 0f));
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
        clipIndicator.guiTexture.texture = this.ammo0;
        yield return new UnityEngine.WaitForSeconds(1f);
        unloadingShells = false;
    }
    /// <summary>
    /// After one second, plays one sound per shell. Random.Range(0, 3) returns 0, 1 or 2 to pick
    /// one of three spent-shell sounds for the first spent shells, and the rest play the full-shell
    /// sound. The first gap is 0–0.2 s; later gaps are 0–0.3 s.
    /// </summary>
    public virtual System.Collections.IEnumerator UnloadShellSounds(int shells, int spent)
    {
        yield return new UnityEngine.WaitForSeconds(1f);
        float randomWaitTime = UnityEngine.Random.Range(0f, 2E-1f);
        int i = 0;
        int shellReference;
        for (; i < shells; ++i)
        {
            if (spent > 0)
            {
                shellReference = UnityEngine.Random.Range(0, 3);
                int soundChoice = shellReference;
                if (soundChoice == 0)
                {
                    audio.PlayOneShot(this.shellEmpty);
                }
                else
                {
                    if (soundChoice == 1)
                    {
                        audio.PlayOneShot(this.shellEmpty2);
                    }
                    else
                    {
                        if (soundChoice == 2)
                        {
                            audio.PlayOneShot(this.shellEmpty3);
                        }
                    }
                }
                spent--;
            }
            else
            {
                audio.PlayOneShot(this.shellFull);
            }
            yield return new UnityEngine.WaitForSeconds(randomWaitTime);
            randomWaitTime = UnityEngine.Random.Range(0f, 3E-1f);
        }
    }
    /// <summary>
    /// Random.Range(1, 7) over integers returns 1–6, so the landing chamber is random. It is chosen
    /// even when the busy check then skips the animation.
    /// </summary>
    public virtual System.Collections.IEnumerator SpinChamber()
    {
        chamberPosition = UnityEngine.Random.Range(1, 7);
        if (!isBusy)
        {
            canSpin = false;
            chamberSpinning = true;
            int chamberVar = default(int);
            int incrementRef4 = 0;
            if (halfSpun)
            {
                halfSpun = false;
                chamberVar = 5;
            }
            else
            {
                halfSpun = true;
                chamberVar = 10;
            }
            audio.PlayOneShot(spinChamberSound);
            float i = 0;
            // Sweeps the whole frame array six times with a fixed modulus of 10. halfSpun still
            // flips, which changes the modulus of the next single-chamber spin.
            for (; i <= 5; i += 1)
            {
                if (viewNormal)
                {
                    int frame = 0;
                    UnityEngine.GameObject[] frames = this.chamberFrames;
                    int frameCount = frames.Length;
                    for (; frame < frameCount; ++frame)
                    {
                        frames[frame].renderer.enabled = false;
                        this.chamberFrames[((incrementRef4 + 1) % 10)].renderer.enabled = true;
                        incrementRef4++;
                        yield return new UnityEngine.WaitForSeconds(16f / 1E3f);
                    }
                }
                else
                {
                    int frame = 0;
                    UnityEngine.GameObject[] frames = this.chamberFramesOS;
                    int frameCount = frames.Length;
                    for (; frame < frameCount; ++frame)
                    {
                        frames[frame].renderer.enabled = false;
                        this.chamberFramesOS[((incrementRef4 + 1) % 10)].renderer.enabled = true;
                        incrementRef4++;
                        yield return new UnityEngine.WaitForSeconds(16f / 1E3f);
                    }
                }
            }
            chamberSpinning = false;
        }
    }
    /// <summary>
    /// In slow motion the wait is 1 × 0.25 × 2 = 0.5 game seconds, which at timeScale 0.25 is two
    /// real seconds. Otherwise it is one second.
    /// </summary>
    public virtual System.Collections.IEnumerator ReloadHold()
    {
        if (isSlowMo)
        {
            yield return new UnityEngine.WaitForSeconds(((1 * slowMoFactor) * 2));
        }
        else
        {
            yield return new UnityEngine.WaitForSeconds(1f);
        }
        slidingBullets = false;
    }
    /// <summary>
    /// Records the step, sets the step's text texture and its screen position (GUITexture
    /// coordinates are viewport fractions), and places the hint for the current side. It runs even
    /// with the tutorial off, so switching the tutorial on shows the right step. Fades run only
    /// while the tutorial is on, showing this step's hint and fading the others.
    /// </summary>
    public virtual void TutorialStep(int newStep)
    {
        tutorialStep = newStep;
        int step = tutorialStep;
        if (step == 1)
        {
            tutorialText.transform.position = new UnityEngine.Vector3(2.995E-1f, 1.729E-1f, 0f);
            tutorialText.guiTexture.texture = this.tutorialStep1;
            if (viewNormal)
            {
                TutorialHammer.transform.position = new UnityEngine.Vector3(3.23E-2f, 6.227E-1f, 0f);
                TutorialHammer.guiTexture.texture = this.slideHammer;
            }
            else
            {
                TutorialHammer.transform.position = new UnityEngine.Vector3(7.623E-1f, 6.227E-1f, 0f);
                TutorialHammer.guiTexture.texture = this.slideHammerReverse;
            }
            if (isTutorialOn)
            {
                if (!TutorialHammer.enabled)
                {
                    StartCoroutine(FadeIn(TutorialHammer));
                }
                if (TutorialChamber.enabled)
                {
                    StartCoroutine(FadeOut(TutorialChamber));
                }
                if (TutorialArrow.enabled)
                {
                    StartCoroutine(FadeOut(TutorialArrow));
                }
                if (TutorialTrigger.enabled)
                {
                    StartCoroutine(FadeOut(TutorialTrigger));
                }
            }
        }
        else
        {
            if (step == 2)
            {
                tutorialText.transform.position = new UnityEngine.Vector3(2.995E-1f, 1.729E-1f, 0f);
                tutorialText.guiTexture.texture = this.tutorialStep2;
                if (viewNormal)
                {
                    TutorialTrigger.transform.position = new UnityEngine.Vector3(2.733E-1f, 3.345E-1f, 0f);
                }
                else
                {
                    TutorialTrigger.transform.position = new UnityEngine.Vector3(6.18E-1f, 3.345E-1f, 0f);
                }
                if (isTutorialOn)
                {
                    if (TutorialHammer.enabled)
                    {
                        StartCoroutine(FadeOut(TutorialHammer));
                    }
                    if (TutorialArrow.enabled)
                    {
                        StartCoroutine(FadeOut(TutorialArrow));
                    }
                    if (TutorialChamber.enabled)
                    {
                        StartCoroutine(FadeOut(TutorialChamber));
                    }
                    if (!skipOne)
                    {
                        if (!TutorialTrigger.enabled)
                        {
                            StartCoroutine(FadeIn(TutorialTrigger));
                        }
                    }
                    else
                    {
                        skipOne = false;
                    }
                }
            }
            else
            {
                if (step == 3)
                {
                    tutorialText.transform.position = new UnityEngine.Vector3(2.605E-1f, 1.7E-1f, 0f);
                    tutorialText.guiTexture.texture = this.tutorialStep3;
                    if (isTutorialOn)
                    {
                        if (TutorialHammer.enabled)
                        {
                            StartCoroutine(FadeOut(TutorialHammer));
                        }
                        if (TutorialTrigger.enabled)
                        {
                            StartCoroutine(FadeOut(TutorialTrigger));
                        }
                        if (TutorialArrow.enabled)
                        {
                            StartCoroutine(FadeOut(TutorialArrow));
                        }
                    }
                }
                else
                {
                    if (step == 4)
                    {
                        tutorialText.transform.position = new UnityEngine.Vector3(2.605E-1f, 1.7E-1f, 0f);
                        tutorialText.guiTexture.texture = this.tutorialStep4;
                        if (viewNormal)
                        {
                            // On the normal side the arrow starts at x 0.869 and AnimateArrow
                            // slides it toward 0.6196; the other side uses 0.0243 toward 0.2804
                            // with a negative x scale.
                            TutorialArrow.transform.position = new UnityEngine.Vector3(8.69E-1f, 5.236E-1f, 0f);
                            arrowDestination = 6.196E-1f;
                            UnityEngine.Vector3 arrowScale = TutorialArrow.transform.localScale;
                            arrowScale.x = 0;
                            TutorialArrow.transform.localScale = arrowScale;
                        }
                        else
                        {
                            TutorialArrow.transform.position = new UnityEngine.Vector3(2.43E-2f, 5.153E-1f, 0f);
                            arrowDestination = 2.804E-1f;
                            UnityEngine.Vector3 arrowScale = TutorialArrow.transform.localScale;
                            arrowScale.x = -2E-1f;
                            TutorialArrow.transform.localScale = arrowScale;
                        }
                        if (isTutorialOn)
                        {
                            if (!TutorialChamber.enabled)
                            {
                                StartCoroutine(FadeOut(TutorialChamber));
                            }
                            if (!TutorialArrow.enabled)
                            {
                                StartCoroutine(FadeIn(TutorialArrow));
                            }
                            if (!arrowAnimating)
                            {
                                StartCoroutine(AnimateArrow());
                            }
                        }
                    }
                    else
                    {
                        if (step == 5)
                        {
                            tutorialText.transform.position = new UnityEngine.Vector3(2.995E-1f, 1.729E-1f, 0f);
                            tutorialText.guiTexture.texture = this.tutorialStep5;
                            if (isTutorialOn)
                            {
                                if (TutorialArrow.enabled)
                                {
                                    StartCoroutine(FadeOut(TutorialArrow));
                                }
                                if (!TutorialChamber.enabled)
                                {
                                    StartCoroutine(FadeIn(TutorialChamber));
                                }
                                if (TutorialHammer.enabled)
                                {
                                    StartCoroutine(FadeOut(TutorialHammer));
                                }
                                if (TutorialTrigger.enabled)
                                {
                                    StartCoroutine(FadeOut(TutorialTrigger));
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Starts fully transparent, enables the texture and raises alpha by 0.025 per frame until it
    /// reaches 0.5, about 20 frames, then sets exactly 0.5 to absorb float drift.
    /// </summary>
    public virtual System.Collections.IEnumerator FadeIn(UnityEngine.GUITexture fadeIn)
    {
        UnityEngine.Color startColor = fadeIn.color;
        startColor.a = 0;
        fadeIn.color = startColor;
        fadeIn.guiTexture.enabled = true;
        float i = 0;
        for (; i < 5E-1f; i += 2.5E-2f)
        {
            UnityEngine.Color stepColor = fadeIn.color;
            stepColor.a = i;
            fadeIn.color = stepColor;
            yield return null;
        }
        UnityEngine.Color endColor = fadeIn.color;
        endColor.a = 5E-1f;
        fadeIn.color = endColor;
    }
    /// <summary>
    /// Lowers alpha from 0.5 by 0.025 per frame, disables the texture, then restores alpha to 0.5
    /// so a later plain enable shows the hint at its usual strength.
    /// </summary>
    public virtual System.Collections.IEnumerator FadeOut(UnityEngine.GUITexture fadeOut)
    {
        float i = 5E-1f;
        for (; i > 0; i -= 2.5E-2f)
        {
            UnityEngine.Color stepColor = fadeOut.color;
            stepColor.a = i;
            fadeOut.color = stepColor;
            yield return null;
        }
        fadeOut.guiTexture.enabled = false;
        UnityEngine.Color endColor = fadeOut.color;
        endColor.a = 5E-1f;
        fadeOut.color = endColor;
    }
    /// <summary>
    /// Fetches the camera control and muzzle animation components. It hides the muzzle flash and
    /// parents it to the gun body so the flash follows the gun's animations. Start and many
    /// handlers use cameraControlScript, so it must run before them.
    /// </summary>
    public virtual void Main()
    {
        cameraControlScript = ((Colt1851CameraControl)mainCamera.GetComponent(typeof(Colt1851CameraControl)));
        newMuzzleAnimationScript = ((AnimatedTextureUV)newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)));
        newMuzzleFlash.active = false;
        newMuzzleFlash.transform.parent = gunBody.transform;
    }
}
