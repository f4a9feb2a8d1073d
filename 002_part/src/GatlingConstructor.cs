/*
 * Runs a touch-driven Gatling gun scene in Unity. Each frame, Update reads mouse or touch input
 * and sends presses either to GUI hit tests or to physics raycasts, depending on whether the
 * settings or accessories menu is open; it also eases the camera, gun tilt and a loose magazine
 * toward their targets. Cranking the handle (dragging around it, holding the fire button, or
 * touching the tilt control) feeds handleRotationQuotient into UpdateHandle. UpdateHandle rotates
 * the handle and steps IncrementBarrel, a 56-step cycle that swaps barrel frame renderers and
 * calls PrepFireGun between one and eight times per cycle, depending on maxRpmSetting. FireGun
 * spends a round, refreshes the clip texture, spawns a physics shell and plays pooled audio.
 * Shared flags such as isSettingsMenu, isBusy, zooming, movingToOtherSide and pivotAnimating keep
 * coroutines from being started again mid-run. Main fills in cameraControlScript and
 * newMuzzleAnimationScript, which most of the other methods use.
 */
using System;
using System.Collections.Generic;
using UnityScript.Lang;

/// <summary>
/// As a MonoBehaviour, its public fields are serialized and can be set on the scene object. Awake,
/// Start and Main also overwrite some of them: GUI objects, textures, component references and
/// starting values.
/// </summary>
[Serializable]
public class GatlingConstructor : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Each visible gun part comes as a gold and a bronze mesh, and some also have an OtherSide
    /// copy for the rear view. ToggleOtherSide and ToggleVersion enable only the renderer that
    /// matches goldGun and viewNormal, and disable the rest.
    /// </summary>
    public UnityEngine.GameObject gunBody;
    public UnityEngine.GameObject gunBodyBronze;
    public UnityEngine.GameObject gunBack;
    public UnityEngine.GameObject gunBackBronze;
    public UnityEngine.GameObject boxMagazine;
    public UnityEngine.GameObject chamberBack;
    public UnityEngine.GameObject barrelBack;
    public UnityEngine.GameObject barrelBackBronze;
    public UnityEngine.GameObject centrePole;
    public UnityEngine.GameObject centrePoleBronze;
    public UnityEngine.GameObject barrelBackOtherSide;
    public UnityEngine.GameObject barrelBackBronzeOtherSide;
    public UnityEngine.GameObject centrePoleOtherSide;
    public UnityEngine.GameObject centrePoleBronzeOtherSide;
    /// <summary>
    /// Selects the gold renderers (true) or the bronze ones (false). ToggleVersion flips it, and
    /// ToggleOtherSide reads it when choosing which rear or front meshes to show.
    /// </summary>
    public bool goldGun = true;
    public UnityEngine.GameObject barrelStill;
    /// <summary>
    /// IncrementBarrel indexes entries 0 to 6 directly, so this array needs at least seven frames.
    /// SpinBarrel walks the whole array one frame per rendered frame.
    /// </summary>
    public UnityEngine.GameObject[] barrelFrames;
    public UnityEngine.GameObject trigger;
    public UnityEngine.GameObject knife;
    public UnityEngine.GameObject pivot;
    public UnityEngine.GameObject pivotOtherSide;
    public UnityEngine.GameObject stand;
    public UnityEngine.GameObject handle;
    public UnityEngine.GameObject pivotLever;
    public UnityEngine.GameObject pivotLeverOtherSide;
    /// <summary>
    /// OpenLever activates this and CloseLever deactivates it, while they do the opposite to
    /// handleCollider. This decides whether the SlideTouch raycast can reach TiltControl or the
    /// handle controls.
    /// </summary>
    public UnityEngine.GameObject tiltControlCollider;
    public UnityEngine.GameObject triggerControlCollider;
    public UnityEngine.GameObject shellEjectParent;
    public UnityEngine.GameObject physicsShellPrefab;
    public UnityEngine.GameObject physicsShellPrefab2;
    public UnityEngine.GameObject physicsShellPrefab3;
    public UnityEngine.GameObject newMuzzleFlash;
    /// <summary>
    /// gunBodyTransform points at this object in Start. Tilt from the TiltControl drag and the
    /// easing back to level in Update are both written to its local z angle.
    /// </summary>
    public UnityEngine.GameObject gunRotater;
    public UnityEngine.GameObject ammoControlCollider;
    /// <summary>
    /// SlideTouch deactivates these colliders when the magazine control is first touched. Update
    /// reactivates them on every release made outside the menus.
    /// </summary>
    public UnityEngine.GameObject tripodColliders;
    public UnityEngine.GameObject gunBodyColliders;
    public bool useRecoil;
    public bool handleTouched;
    public UnityEngine.Vector2 handleTouchPosition;
    /// <summary>
    /// Accumulated handle angle in degrees, written straight to the handle's world z rotation in
    /// UpdateHandle. It only returns to 0 when handleQuadrant is 4 and the value reaches 360.
    /// </summary>
    public float handleRotationQuotient;
    /// <summary>
    /// Current position in IncrementBarrel's 56-step cycle, kept in the range 0 to 55 by a modulo
    /// after each increment.
    /// </summary>
    public int barrelRotationReference;
    /// <summary>
    /// SlideTouch and UpdateHandle act only on the values 1 to 4. It moves 1→2→3→4→1 as
    /// handleRotationQuotient crosses 90, 180, 270 and 360. The default of 0 matches none of those
    /// branches.
    /// </summary>
    public int handleQuadrant;
    public UnityEngine.GameObject handleCollider;
    /// <summary>
    /// Degrees added per accepted drag step, or per frame while the trigger is held. It is
    /// multiplied by handleTouchMultiplier, so 2.5 × 2 gives 5 degrees per step.
    /// </summary>
    public float handleRotationIncrement = 2.5f;
    /// <summary>
    /// Set to 1 by HandleForwardControl, to handleTouchMultiplierDifference by
    /// HandleForwardControl2, and to 2 by the fire button and the tilt control. Any value above 1
    /// makes UpdateHandle double maxRpmSetting.
    /// </summary>
    public float handleTouchMultiplier = 2f;
    public float handleTouchMultiplierDifference = 2f;
    /// <summary>
    /// maxRpm is the menu choice, which ToggleMaxRPM cycles through 100, 200, 400 and 800.
    /// maxRpmSetting is the threshold IncrementBarrel actually tests; UpdateHandle recomputes it,
    /// and each release resets it to maxRpm.
    /// </summary>
    public int maxRpm = 200;
    public int maxRpmSetting = 200;
    /// <summary>
    /// pivotAnimating blocks lever taps while OpenLever or CloseLever is running. canPivot records
    /// whether the lever is open, which means the tilt control is active instead of the handle.
    /// </summary>
    public bool pivotAnimating;
    public bool canPivot;
    public UnityEngine.Camera mainCamera;
    /// <summary>
    /// One-shot flag set by the accessories menu's settings tab. It tells ToggleSettings to switch
    /// back to the settings panel rather than close, and ToggleSettings clears it.
    /// </summary>
    public bool backToSettings;
    /// <summary>
    /// Screen position of the latest press. Every Check* method passes it to GUITexture.HitTest.
    /// </summary>
    UnityEngine.Vector3 fingerPos;
    /// <summary>
    /// Stays false until the first mouse-up after the scene loads. Until then, presses, holds,
    /// Escape and Menu are ignored, and that first release only sets this flag.
    /// </summary>
    public bool firstTouch;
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
    public UnityEngine.GameObject GUIControlSettingsTab;
    public UnityEngine.GameObject GUIControlAccessoriesTab;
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
    public UnityEngine.Texture2D unfilteredTexture;
    public UnityEngine.Texture2D filteredTexture;
    public UnityEngine.GameObject silencerAttachedGUI;
    public UnityEngine.Texture2D silencerAttachedTexture;
    public UnityEngine.Texture2D silencerDetachedTexture;
    public UnityEngine.GameObject knifeAttachedGUI;
    public UnityEngine.GameObject gunVersionGUI;
    public UnityEngine.Texture2D goldGunTexture;
    public UnityEngine.Texture2D bronzeGunTexture;
    public UnityEngine.GameObject maxRPMGUI;
    public UnityEngine.Texture2D max100Texture;
    public UnityEngine.Texture2D max200Texture;
    public UnityEngine.Texture2D max400Texture;
    public UnityEngine.Texture2D max800Texture;
    public UnityEngine.GameObject tutorialText;
    public UnityEngine.Texture2D tutorialStep1a;
    public UnityEngine.Texture2D tutorialStep1b;
    public UnityEngine.Texture2D tutorialStep2;
    public UnityEngine.Texture2D tutorialClockWise;
    public UnityEngine.Texture2D tutorialAntiClockWise;
    public UnityEngine.GUITexture TutorialHandle;
    public UnityEngine.GUITexture TutorialLever;
    public UnityEngine.GUITexture TutorialUpDown;
    /// <summary>
    /// Current tutorial stage. TutorialStep gives meaning only to 1 (operate the gun) and 2 (clip
    /// empty); any other value is stored without changing the display.
    /// </summary>
    public int tutorialStep = 1;
    public bool isTutorialOn;
    public bool arrowAnimating;
    public bool arrowAnimatingVertical;
    public float arrowDestination;
    public float arrowDestinationVertical;
    public bool firstBulletFired;
    public bool waterCooled = true;
    public UnityEngine.Transform cameraTransform;
    /// <summary>
    /// Shows the remaining rounds. UpdateClip swaps its texture to the ammoN texture whose N equals
    /// the current ammo count.
    /// </summary>
    public UnityEngine.GUITexture clipIndicator;
    int downX;
    int downY;
    int upX;
    int upY;
    int mouseX;
    int mouseY;
    float touch1;
    float touch2;
    float touch3;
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
    public UnityEngine.AudioClip ammoAttach;
    public UnityEngine.AudioClip ammoDetach;
    public UnityEngine.AudioClip ammoDrop;
    public bool triggerHeldDown;
    public bool autoFireHold;
    public bool isSettingsMenu;
    public bool isAccessoriesMenu;
    public bool isSwiping;
    public bool isFiring;
    public bool isBusy;
    public bool userSliding;
    public bool triggerSliding;
    public bool movingToOtherSide;
    public bool chambered;
    public bool unlimitedAmmo;
    public bool regularThumbstick;
    public bool triggerPulledBack;
    public bool silenced;
    public bool knifeActive;
    public bool textureFiltered;
    public bool viewNormal = true;
    public float viewDifferentOffset;
    public float viewHeightJumpOffset;
    public bool zooming;
    public bool zoomedIn;
    public bool zoomedOut;
    public bool isSlowMo;
    public bool triggerOffsetCalc;
    public bool hammerSoundHasTriggered;
    public bool needsBump;
    public bool topLock;
    public bool tiltControlTouched;
    public float tiltControlOriginalPosition;
    public float tiltControlCurrentPosition;
    public float tiltControlOffset;
    public float tiltControlAdjustedOffset;
    public bool tiltSliding;
    public bool ammoControlTouched;
    public UnityEngine.Vector2 ammoControlOriginalPosition;
    public UnityEngine.Vector2 ammoControlCurrentPosition;
    public bool ammoAttached = true;
    public UnityEngine.Vector2 ammoControlOffset;
    public float ammoControlAdjustedOffset;
    public UnityEngine.Vector2 ammoCrateReturnPosition;
    public UnityEngine.Vector2 ammoCrateAttachPosition;
    public bool ammoOnscreen = true;
    public UnityEngine.Transform ammoTransform;
    public float ammoAcceleration;
    public UnityEngine.GameObject ammoCollider;
    public bool newAmmoOnscreen;
    public bool newAmmoTouchedOnce;
    /// <summary>
    /// One texture per round count from 50 down to 0. UpdateClip picks one by exact match, so
    /// counts outside 0 to 50 leave the indicator unchanged.
    /// </summary>
    public UnityEngine.Texture2D ammo50;
    public UnityEngine.Texture2D ammo49;
    public UnityEngine.Texture2D ammo48;
    public UnityEngine.Texture2D ammo47;
    public UnityEngine.Texture2D ammo46;
    public UnityEngine.Texture2D ammo45;
    public UnityEngine.Texture2D ammo44;
    public UnityEngine.Texture2D ammo43;
    public UnityEngine.Texture2D ammo42;
    public UnityEngine.Texture2D ammo41;
    public UnityEngine.Texture2D ammo40;
    public UnityEngine.Texture2D ammo39;
    public UnityEngine.Texture2D ammo38;
    public UnityEngine.Texture2D ammo37;
    public UnityEngine.Texture2D ammo36;
    public UnityEngine.Texture2D ammo35;
    public UnityEngine.Texture2D ammo34;
    public UnityEngine.Texture2D ammo33;
    public UnityEngine.Texture2D ammo32;
    public UnityEngine.Texture2D ammo31;
    public UnityEngine.Texture2D ammo30;
    public UnityEngine.Texture2D ammo29;
    public UnityEngine.Texture2D ammo28;
    public UnityEngine.Texture2D ammo27;
    public UnityEngine.Texture2D ammo26;
    public UnityEngine.Texture2D ammo25;
    public UnityEngine.Texture2D ammo24;
    public UnityEngine.Texture2D ammo23;
    public UnityEngine.Texture2D ammo22;
    public UnityEngine.Texture2D ammo21;
    public UnityEngine.Texture2D ammo20;
    public UnityEngine.Texture2D ammo19;
    public UnityEngine.Texture2D ammo18;
    public UnityEngine.Texture2D ammo17;
    public UnityEngine.Texture2D ammo16;
    public UnityEngine.Texture2D ammo15;
    public UnityEngine.Texture2D ammo14;
    public UnityEngine.Texture2D ammo13;
    public UnityEngine.Texture2D ammo12;
    public UnityEngine.Texture2D ammo11;
    public UnityEngine.Texture2D ammo10;
    public UnityEngine.Texture2D ammo9;
    public UnityEngine.Texture2D ammo8;
    public UnityEngine.Texture2D ammo7;
    public UnityEngine.Texture2D ammo6;
    public UnityEngine.Texture2D ammo5;
    public UnityEngine.Texture2D ammo4;
    public UnityEngine.Texture2D ammo3;
    public UnityEngine.Texture2D ammo2;
    public UnityEngine.Texture2D ammo1;
    public UnityEngine.Texture2D ammo0;
    /// <summary>
    /// Rounds in the attached magazine. Start overrides the 250 initializer with 50, and every
    /// refill path also sets 50, which matches the highest indicator texture.
    /// </summary>
    public int ammo = 250;
    public int zoomDirection;
    public int zoomPivot;
    /// <summary>
    /// Tap counters for chained fire. Each release increments triggerTapReference, and a press
    /// copies it into currentTapReference unless autoFireHold is set. ConstantFireTimer fires again
    /// only while the two are equal, so a release ends the chain.
    /// </summary>
    public int triggerTapReference;
    public int currentTapReference;
    public int ejectShellReference = 1;
    public int ejectBulletReference = 1;
    public float triggerOffset;
    public float triggerCalc;
    public float triggerReturnPosition;
    /// <summary>
    /// 1 at normal speed and 0.25 in slow motion. Coroutine waits are multiplied by it and lerp
    /// rates divided by it, so animations keep roughly the same real-time speed under
    /// Time.timeScale 0.25.
    /// </summary>
    public float slowMoFactor = 1f;
    public float inputAcceleration;
    public float myAccelerometer1;
    public float myAccelerometer2;
    public float myAccelerometer3;
    public float lastTime;
    public float topLockOffset;
    public float animationFrameTime;
    public UnityEngine.Vector3 originalCameraPosition;
    /// <summary>
    /// Filled in by Main from mainCamera. Navigation, zoom, silencer, knife, thumbstick and
    /// slow-motion state are all pushed into this object.
    /// </summary>
    public GatlingCameraControl cameraControlScript;
    public AnimatedTextureUV newMuzzleAnimationScript;
    public UnityEngine.Transform gunBodyTransform;
    public float speed = 5f;
    public UnityEngine.Vector3 swipeVector = UnityEngine.Vector3.zero;
    public float deceleration = 0.8f;
    /// <summary>
    /// Sideways force range for ejected shells. At normal speed the random force covers ±half of
    /// this value (±0.125 by default); in slow motion it covers the full ±0.25.
    /// ejectedShellRotationSpread applies the same rule to torque.
    /// </summary>
    public float ejectedShellSpread = 0.25f;
    public float ejectedShellRotationSpread = 30f;
    /// <summary>
    /// Pools of audio sources used round-robin, so a new shot or shell sound can start while
    /// earlier ones are still playing.
    /// </summary>
    public UnityEngine.AudioSource[] soundMaker;
    public UnityEngine.AudioSource[] shellSoundMaker;
    /// <summary>
    /// Next index into soundMaker and shellSoundMaker. Each wraps to 0 when it reaches the array
    /// length.
    /// </summary>
    int soundEmitter;
    int shellSoundEmitter;
    /// <summary>
    /// Sets the same defaults as the field initializers above.
    /// </summary>
    public GatlingConstructor()
    {
        tutorialStep = 1;
        viewNormal = true;
        ammoAttached = true;
        ammoOnscreen = true;
        ammo = 250;
        ejectShellReference = 1;
        ejectBulletReference = 1;
        speed = 5f;
        swipeVector = UnityEngine.Vector3.zero;
        deceleration = 0.8f;
        ejectedShellSpread = 0.25f;
        ejectedShellRotationSpread = 30f;
    }

    /// <summary>
    /// Looks up the menu and control GUI objects by hierarchy path, then loads their state textures
    /// from the SimulatorGUI folder under Resources. GameObject.Find returns null when a path does
    /// not match, and the later guiTexture accesses depend on these lookups succeeding.
    /// </summary>
    public new virtual void Awake()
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
        GUIControlSettingsTab = UnityEngine.GameObject.Find("GUIControl/GUIControl-SettingsTab");
        GUIControlAccessoriesTab = UnityEngine.GameObject.Find("GUIControl/GUIControl-AccessoriesTab");
        maxRPMGUI = UnityEngine.GameObject.Find("GUITextures/GUITexture-MaxRpm");
        gunVersionGUI = UnityEngine.GameObject.Find("GUITextures/GUITexture-Gold");
        // Each GUI toggle keeps a pair or set of textures, and the toggle methods swap between
        // them to show the current state.
        settingsButtonActiveGUI = (UnityEngine.Texture2D)UnityEngine.Resources.Load("SimulatorGUI/Menu-SettingsActive");
        settingsButtonInactiveGUI = (UnityEngine.Texture2D)UnityEngine.Resources.Load("SimulatorGUI/Menu-SettingsInactive");
        fireButtonActiveGUI = (UnityEngine.Texture2D)UnityEngine.Resources.Load("SimulatorGUI/Menu-FireActive");
        fireButtonInactiveGUI = (UnityEngine.Texture2D)UnityEngine.Resources.Load("SimulatorGUI/Menu-FireInactive");
        zoomButtonActiveGUI = (UnityEngine.Texture2D)UnityEngine.Resources.Load("SimulatorGUI/Menu-ZoomActive");
        zoomButtonInactiveGUI = (UnityEngine.Texture2D)UnityEngine.Resources.Load("SimulatorGUI/Menu-ZoomInactive");
        tutorialButtonActiveGUI = (UnityEngine.Texture2D)UnityEngine.Resources.Load("SimulatorGUI/Menu-TutorialActive");
        tutorialButtonInactiveGUI = (UnityEngine.Texture2D)UnityEngine.Resources.Load("SimulatorGUI/Menu-TutorialInactive");
        slowMo2DTexture = (UnityEngine.Texture2D)UnityEngine.Resources.Load("SimulatorGUI/Menu-MotionSlow");
        fastMo2DTexture = (UnityEngine.Texture2D)UnityEngine.Resources.Load("SimulatorGUI/Menu-MotionNormal");
        unlimitedAmmoTexture = (UnityEngine.Texture2D)UnityEngine.Resources.Load("SimulatorGUI/Menu-AmmoUnlimited");
        limitedAmmoTexture = (UnityEngine.Texture2D)UnityEngine.Resources.Load("SimulatorGUI/Menu-AmmoLimited");
        regularControlTexture = (UnityEngine.Texture2D)UnityEngine.Resources.Load("SimulatorGUI/Menu-ThumbstickRegular");
        invertedControlTexture = (UnityEngine.Texture2D)UnityEngine.Resources.Load("SimulatorGUI/Menu-ThumbstickInverted");
        goldGunTexture = (UnityEngine.Texture2D)UnityEngine.Resources.Load("SimulatorGUI/Menu-GatlingGold");
        bronzeGunTexture = (UnityEngine.Texture2D)UnityEngine.Resources.Load("SimulatorGUI/Menu-GatlingBronze");
        max100Texture = (UnityEngine.Texture2D)UnityEngine.Resources.Load("SimulatorGUI/Menu-RPM100");
        max200Texture = (UnityEngine.Texture2D)UnityEngine.Resources.Load("SimulatorGUI/Menu-RPM200");
        max400Texture = (UnityEngine.Texture2D)UnityEngine.Resources.Load("SimulatorGUI/Menu-RPM400");
        max800Texture = (UnityEngine.Texture2D)UnityEngine.Resources.Load("SimulatorGUI/Menu-RPM800");
    }

    /// <summary>
    /// Reports the app's pause and resume to the FlurryAndroid analytics session.
    /// </summary>
    public virtual void OnApplicationPause(bool paused)
    {
        if (paused == true)
        {
            //pausing
            FlurryAndroid.setContinueSessionMillis(2 * 60 * 1000); // 120,000 ms = 2 minutes
            // The continue window is set before the session ends, so a resume within two minutes
            // can continue the same session.
            FlurryAndroid.onEndSession();
        }
        else
        {
            // Resuming opens a session again with the application key.
            FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
        }
    }

    /// <summary>
    /// Initializes scene-wide physics, orientation, ammo, menu visibility and the saved thumbstick
    /// direction, and wires transforms together. It reads mainCamera, slowMoGUI and the other GUI
    /// objects, so those must already be assigned by the scene or by Awake.
    /// </summary>
    public new virtual void Start()
    {
        // Replaces Unity's default gravity of about 9.81 downward with 1 unit per second squared.
        // This applies to every rigidbody, including the spawned shells.
        UnityEngine.Physics.gravity = new UnityEngine.Vector3(0, -1, 0);
        UnityEngine.Screen.orientation = UnityEngine.ScreenOrientation.LandscapeLeft;
        originalCameraPosition = mainCamera.transform.position;
        slowMoGUI.guiTexture.texture = fastMo2DTexture;
        // Starts with a full 50-round magazine and limited ammo, overriding the 250 field default.
        ammo = 50;
        unlimitedAmmo = false;
        userSliding = false;
        triggerSliding = false;
        triggerPulledBack = false;
        // The magazine's resting position is recorded 0.2 seconds later. Until that happens, both
        // cached positions remain zero vectors.
        StartCoroutine(cacheReturnPosition());
        cameraTransform = mainCamera.transform;
        isSettingsMenu = false;
        settingsMenuGUI.guiTexture.enabled = false;
        slowMoGUI.guiTexture.enabled = false;
        unlimitedAmmoGUI.guiTexture.enabled = false;
        thumbstickControlGUI.guiTexture.enabled = false;
        // PlayerPrefs.GetFloat returns 0 for a missing key, so only a stored -1 selects inverted
        // control; a missing key or any other value gives regular control.
        float direction = UnityEngine.PlayerPrefs.GetFloat("thumbstickDirection");

        if (direction == -1f)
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

        // Reparenting makes the muzzle flash and shell spawn point follow gunBody's transform, and
        // the handle collider follow the handle. Gun tilt itself is applied through gunRotater.
        newMuzzleFlash.transform.parent = gunBody.transform;
        shellEjectParent.transform.parent = gunBody.transform;
        handleCollider.transform.parent = handle.transform;
        gunBodyTransform = gunRotater.transform;
        ammoCollider.transform.parent = ammoTransform;
        // Clears any slow motion left in Time.timeScale, since that setting carries over between
        // scenes.
        UnityEngine.Time.timeScale = 1;
        slowMoFactor = 1;
    }

    /// <summary>
    /// After a 0.2-second wait, copies the magazine's local x and y into both the return and attach
    /// positions. The release handler snaps the attached magazine back to this attach height.
    /// </summary>
    public virtual System.Collections.IEnumerator cacheReturnPosition()
    {
        yield return new UnityEngine.WaitForSeconds(0.2f);
        ammoCrateReturnPosition = ammoTransform.localPosition;
        ammoCrateAttachPosition = ammoTransform.localPosition;
    }

    public virtual void FixedUpdate()
    {
    }

    /// <summary>
    /// Per-frame driver. It cranks the handle while the trigger is held, eases the camera and tilt,
    /// handles the back keys, animates a loose magazine, and dispatches press, release and hold
    /// input in that order.
    /// </summary>
    public new virtual void Update()
    {
        // Holding the fire button or tilt control turns the handle every frame. With the default
        // increment of 2.5 and a multiplier of 2, that is 5 degrees and one barrel step per frame.
        if (triggerHeldDown)
        {
            handleRotationQuotient += handleRotationIncrement * handleTouchMultiplier;
            UpdateHandle();
        }

        // Three camera modes. Neither zoom flag set means the normal view, which is eased toward
        // the side offset plus height jump. zoomedOut adds 0.23 on x. zoomedIn eases only z.
        if (!zoomedIn)
        {
            if (!zoomedOut)
            {
                // deltaTime already shrinks under timeScale 0.25, so dividing by slowMoFactor
                // quadruples the factor to keep the glide speed. The silencer or knife view skips
                // this glide.
                if (mainCamera.transform.position != originalCameraPosition + new UnityEngine.Vector3(0, 0, viewDifferentOffset) && !silenced && !knifeActive)
                    cameraTransform.position = UnityEngine.Vector3.Lerp(cameraTransform.position, originalCameraPosition + new UnityEngine.Vector3(0, viewHeightJumpOffset, viewDifferentOffset), UnityEngine.Time.deltaTime * 25 / slowMoFactor);

                // When the tilt control is released, the gun eases back to level, taking the
                // shorter way around based on the 0 to 360 reading of the Euler angle.
                if (!tiltControlTouched)
                {
                    float rotation = gunBodyTransform.localEulerAngles.z;

                    // A tilt of -20 reads as 340, which is above 250, so it lerps toward 360. A
                    // tilt of +25 stays at 25 and lerps toward 0. Angles within 0.05 of zero snap
                    // straight to 0.
                    if (gunBodyTransform.localEulerAngles.z != 0)
                        if (!(UnityEngine.Mathf.Abs(rotation) <= 0.05f))
                            if (!(rotation <= 250))
                            {
                                float z = UnityEngine.Mathf.Lerp(rotation, 360, UnityEngine.Time.deltaTime * 15 / slowMoFactor);
                                UnityEngine.Vector3 angles = gunBodyTransform.localEulerAngles;
                                angles.z = z;
                                gunBodyTransform.localEulerAngles = angles;
                            }
                            else
                            {
                                float z = UnityEngine.Mathf.Lerp(rotation, 0, UnityEngine.Time.deltaTime * 15 / slowMoFactor);
                                UnityEngine.Vector3 angles = gunBodyTransform.localEulerAngles;
                                angles.z = z;
                                gunBodyTransform.localEulerAngles = angles;
                            }
                        else
                        {
                            // Snapping avoids the endless small lerp steps a value near zero would
                            // otherwise take.
                            UnityEngine.Vector3 angles = gunBodyTransform.localEulerAngles;
                            angles.z = 0;
                            gunBodyTransform.localEulerAngles = angles;
                        }
                }
            }
            else
            {
                // zoomedOut shifts the camera 0.23 to the side of the normal target while keeping
                // the same height jump and side offset.
                if (mainCamera.transform.position != originalCameraPosition + new UnityEngine.Vector3(0.23f, 0, viewDifferentOffset))
                    cameraTransform.position = UnityEngine.Vector3.Lerp(cameraTransform.position, originalCameraPosition + new UnityEngine.Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), UnityEngine.Time.deltaTime * 25 / slowMoFactor);
            }
        }
        else if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
        {
            // While zoomed in, only the z distance follows viewDifferentOffset, so the side switch
            // still works under zoom.
            float zoom = UnityEngine.Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, UnityEngine.Time.deltaTime * 25 / slowMoFactor);
            UnityEngine.Vector3 position = cameraTransform.position;
            position.z = zoom;
            cameraTransform.position = position;
        }

        // Escape resets time settings, stores the destination scene name in PlayerPrefs under
        // LoadLevel, and loads the Loading scene. Resetting time matters because timeScale
        // persists across scene loads.
        if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Escape) && firstTouch)
        {
            UnityEngine.Time.timeScale = 1;
            UnityEngine.Time.fixedDeltaTime = 0.033f;
            UnityEngine.PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            UnityEngine.Application.LoadLevel("Loading");
        }

        // The Menu key opens or closes the settings panel through the same coroutine that the
        // on-screen button uses.
        if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Menu) && firstTouch)
        {
            audio.PlayOneShot(menuSound1);
            StartCoroutine(ToggleSettings());
        }

        // A detached magazine that is not being held falls with growing speed. Once below y -7 it
        // leaves the screen and a new magazine is requested.
        if (!ammoAttached)
            if (ammoOnscreen)
            {
                if (!ammoControlTouched)
                {
                    // The fall per frame grows by 0.015 each frame: 0.05, then 0.065, then 0.08,
                    // and so on. The speed resets to 0 once the magazine is gone.
                    float fallY = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
                    UnityEngine.Vector3 position = ammoTransform.localPosition;
                    position.y = fallY;
                    ammoTransform.localPosition = position;
                    ammoAcceleration += 0.015f;
                }

                // Dropping past y -7 plays the drop sound once, clears ammoOnscreen so this branch
                // stops, and starts GetNewAmmo.
                if (!(ammoTransform.localPosition.y >= -7))
                {
                    ammoOnscreen = false;
                    audio.PlayOneShot(ammoDrop);
                    StartCoroutine(GetNewAmmo());
                    ammoAcceleration = 0;
                }
            }
            else
                if (newAmmoOnscreen)
                {
                    // A new magazine hangs in place until it has been touched once. After that,
                    // whenever it is released away from the attach zone, it falls with the same
                    // acceleration.
                    if(!ammoControlTouched && newAmmoTouchedOnce)
                    {
                        float fallY = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
                        UnityEngine.Vector3 position = ammoTransform.localPosition;
                        position.y = fallY;
                        ammoTransform.localPosition = position;
                        ammoAcceleration += 0.015f;
                    }

                    // A new magazine that falls away is replaced by another through GetNewAmmo,
                    // without the drop sound.
                    if (!(ammoTransform.localPosition.y >= -7))
                    {
                        newAmmoOnscreen = false;
                        StartCoroutine(GetNewAmmo());
                        ammoAcceleration = 0;
                    }
                }

        // On press, fingerPos is stored for HitTest and the press goes to whichever control set
        // matches the open menu. The checks run in sequence, so one press can trigger more than
        // one check.
        if (UnityEngine.Input.GetMouseButtonDown(0) && firstTouch)
        {
            downX = (int)UnityEngine.Input.mousePosition.x;
            downY = (int)UnityEngine.Input.mousePosition.y;
            fingerPos = UnityEngine.Input.mousePosition;

            // Without a menu, the press goes to the HUD buttons and, through CheckColliders, to
            // raycasts on the gun's trigger and lever.
            if(!isSettingsMenu)
            {
                CheckTutorial();
                CheckZoom();
                CheckSettings();
                CheckFireButton();
                CheckReloadButton();
                CheckColliders();
                CheckOtherSide();
            }
            else
                if(isAccessoriesMenu)
                {
                    // Accessories menu: version, max RPM, the settings tab, closing and leaving
                    // the scene. ToggleSettings sets isBusy before it first yields, so a second
                    // toggle in the same press is refused where CheckSettings tests isBusy.
                    CheckSilencer();
                    CheckVersion();
                    CheckMaxRPM();
                    CheckSettings();
                    CheckCloseSettings();
                    CheckBackToGunSelection();
                }
                else
                {
                    // Settings menu: slow motion, ammo mode, thumbstick direction, close, the
                    // accessories tab and leaving the scene.
                    CheckSlowMo();
                    CheckLimitedAmmo();
                    CheckThumbstick();
                    CheckCloseSettings();
                    CheckSettings();
                    CheckAccessories();
                    CheckBackToGunSelection();
                }
        }

        // Release ends any hold. It breaks fire chains, resets the fire button texture and,
        // outside menus, clears trigger, tilt and magazine-drag state. The very first release
        // after load only sets firstTouch.
        if (UnityEngine.Input.GetMouseButtonUp(0))
            if (firstTouch)
            {
                // Incrementing this makes pending ConstantFireTimer checks see a mismatch, so
                // chained fire stops.
                triggerTapReference++;

                triggerHeldDown = false;
                // For 0.11 seconds after release, a new press keeps the old currentTapReference.
                // That leaves it unequal to triggerTapReference, so a quick re-tap does not
                // restart chained fire.
                StartCoroutine(AutoFireHold());

                upX = (int)UnityEngine.Input.mousePosition.x;
                upY = (int)UnityEngine.Input.mousePosition.y;
                GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;

                if(!isSettingsMenu)
                {
                    triggerOffsetCalc = false;
                    triggerPulledBack = false;

                    tiltControlTouched = false;

                    // An attached magazine that was lifted but not pulled off drops back to its
                    // cached attach height when released.
                    if (ammoControlTouched)
                    {
                        if(ammoAttached)
                        {
                            float attachY = ammoCrateAttachPosition.y;
                            UnityEngine.Vector3 position = ammoTransform.localPosition;
                            position.y = attachY;
                            ammoTransform.localPosition = position;
                        }

                        ammoControlTouched = false;
                    }

                    // Restores the colliders hidden during the magazine drag, and drops any
                    // doubled rate that UpdateHandle set for a multiplier above 1.
                    tripodColliders.SetActiveRecursively(true);
                    maxRpmSetting = maxRpm;
                }
            }
            else
                firstTouch = true;

        // While held outside menus, SlideTouch raycasts each frame to drive the handle, tilt or
        // magazine drag.
        if (UnityEngine.Input.GetMouseButton(0) && firstTouch)
            if (firstTouch)
            {
                mouseX = (int)UnityEngine.Input.mousePosition.x;
                mouseY = (int)UnityEngine.Input.mousePosition.y;

                if (!isSettingsMenu)
                    SlideTouch();
            }
            else
                firstTouch = true;
    }

    /// <summary>
    /// Starts a zoom only when the zoom button is hit and no zoom animation is already running,
    /// then turns off camera navigation for this press.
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
    /// Leaves for the gun selection scene through the Loading scene, resetting timeScale and
    /// fixedDeltaTime first so slow motion does not carry over.
    /// </summary>
    public virtual void CheckBackToGunSelection()
    {
        if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
        {
            UnityEngine.Time.fixedDeltaTime = 0.033f;
            UnityEngine.Time.timeScale = 1;
            UnityEngine.PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            UnityEngine.Application.LoadLevel("Loading");
        }
    }

    /// <summary>
    /// Toggles zoom by stepping the camera field of view across several frames. zooming blocks
    /// another zoom until this finishes. The camera control's touch pad GUI is hidden or flashed to
    /// match the new state.
    /// </summary>
    public virtual System.Collections.IEnumerator Zoom()
    {
        if (zoomedIn)
        {
            zooming = true;
            zoomedIn = false;
            cameraControlScript.zoomedIn = false;

            if (!silenced && !knifeActive)
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
            else
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());

            GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;

            // Zooming out sets the field of view to 9, 10, … 17 (nine steps), each waiting 0.016 ×
            // slowMoFactor seconds, then lands exactly on 18.25.
            for (float i = 9; i < 18; i += 1f)
            {
                mainCamera.fieldOfView = i;

                yield return new UnityEngine.WaitForSeconds(0.016f * slowMoFactor);
            }

            mainCamera.fieldOfView = 18.25f;
            zooming = false;
        }
        else
        {
            zooming = true;
            zoomedIn = true;
            cameraControlScript.zoomedIn = true;
            cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
            GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;

            // Zooming in steps 18.2, 17.2, … 10.2 (nine steps), then lands on 9.175.
            for (float i = 18.2f; i > 10; i -= 1f)
            {
                mainCamera.fieldOfView = i;
                yield return new UnityEngine.WaitForSeconds(0.016f * slowMoFactor);
            }

            mainCamera.fieldOfView = 9.175f;
            zooming = false;
        }
    }

    /// <summary>
    /// Slow-motion toggle on the settings panel. It also turns off camera navigation for this
    /// press.
    /// </summary>
    public virtual void CheckSlowMo()
    {
        if (slowMoGUI.guiTexture.HitTest(fingerPos))
        {
            SlowMo();
            cameraControlScript.SetNavigate(false);
        }
    }

    /// <summary>
    /// Switches every time-dependent setting together: timeScale, fixedDeltaTime, audio pitch,
    /// slowMoFactor, the muzzle animation and touch pad flags, camera speed and animationFrameTime.
    /// Changing only some of them would leave lerps and waits running at mixed speeds.
    /// </summary>
    public virtual void SlowMo()
    {
        if (isSlowMo)
        {
            audio.PlayOneShot(menuSound1);
            isSlowMo = false;
            newMuzzleAnimationScript.isSlowMo = false;
            cameraControlScript.moveTouchPad.slowMoFactor = 1;
            slowMoGUI.guiTexture.texture = fastMo2DTexture;
            audio.pitch = 1;
            UnityEngine.Time.timeScale = 1;
            slowMoFactor = 1;
            cameraControlScript.speed = 1;
            animationFrameTime = 0.016f;
            UnityEngine.Time.fixedDeltaTime = 0.033f;
        }
        else
        {
            audio.PlayOneShot(menuSound2);
            isSlowMo = true;
            newMuzzleAnimationScript.isSlowMo = true;
            // 0.25 matches Time.timeScale below. fixedDeltaTime drops from 0.033 to 0.016, so
            // physics steps more often in game time.
            cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
            slowMoGUI.guiTexture.texture = slowMo2DTexture;
            UnityEngine.Time.timeScale = 0.25f;
            slowMoFactor = 0.25f;
            audio.pitch = 0.75f;
            cameraControlScript.speed = 2;
            animationFrameTime = 0.01f;
            UnityEngine.Time.fixedDeltaTime = 0.016f;
        }
    }

    /// <summary>
    /// Ammo-mode toggle on the settings panel.
    /// </summary>
    public virtual void CheckLimitedAmmo()
    {
        if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos))
        {
            LimitAmmo();
            cameraControlScript.SetNavigate(false);
        }
    }

    /// <summary>
    /// Switching to unlimited refills the magazine to 50 and redraws the clip. Switching back to
    /// limited leaves the current count as it is.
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
            ammo = 50;
            UpdateClip();
        }
    }

    /// <summary>
    /// Thumbstick-direction toggle on the settings panel.
    /// </summary>
    public virtual void CheckThumbstick()
    {
        if (thumbstickControlGUI.guiTexture.HitTest(fingerPos))
        {
            SetThumbstick();
            cameraControlScript.SetNavigate(false);
        }
    }

    /// <summary>
    /// Flips the camera thumbstick direction between 1 and -1 and saves it to PlayerPrefs, where
    /// Start reads it on the next load.
    /// </summary>
    public virtual void SetThumbstick()
    {
        if (regularThumbstick)
        {
            audio.PlayOneShot(menuSound1);
            regularThumbstick = false;
            UnityEngine.PlayerPrefs.SetFloat("thumbstickDirection", -1f);
            cameraControlScript.thumbstickDirection = -1f;
            thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
        }
        else
        {
            audio.PlayOneShot(menuSound2);
            regularThumbstick = true;
            UnityEngine.PlayerPrefs.SetFloat("thumbstickDirection", 1f);
            cameraControlScript.thumbstickDirection = 1f;
            thumbstickControlGUI.guiTexture.texture = regularControlTexture;
        }
    }

    /// <summary>
    /// Accessories tab on the settings panel.
    /// </summary>
    public virtual void CheckAccessories()
    {
        if (GUIControlAccessoriesTab.guiTexture.HitTest(fingerPos))
        {
            ChooseAccessories();
            cameraControlScript.SetNavigate(false);
        }
    }

    /// <summary>
    /// Swaps panels by hiding the settings textures and showing the accessories ones.
    /// isSettingsMenu stays true, so input keeps going to the menu branches in Update.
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
        maxRPMGUI.guiTexture.enabled = true;
        gunVersionGUI.guiTexture.enabled = true;
    }

    public virtual void CheckSilencer()
    {
    }

    /// <summary>
    /// Toggles the silencer view along with knife.active. When turning it off outside both zoom
    /// modes, it hides the touch pad GUI and glides the camera back to its original position.
    /// </summary>
    public virtual void ToggleSilencer()
    {
        if (silenced)
        {
            silenced = false;
            cameraControlScript.silenced = false;
            audio.PlayOneShot(menuSound1);
            silencerAttachedGUI.guiTexture.texture = silencerDetachedTexture;
            knife.active = false;

            if(!zoomedIn && !zoomedOut)
            {
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
                StartCoroutine(ReturnCamera());
            }
        }
        else
        {
            silenced = true;
            cameraControlScript.silenced = true;
            audio.PlayOneShot(menuSound2);
            silencerAttachedGUI.guiTexture.texture = silencerAttachedTexture;
            knife.active = true;

            if(!zoomedIn && !zoomedOut)
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
        }
    }

    public virtual void CheckKnife()
    {
    }

    /// <summary>
    /// Same pattern as ToggleSilencer, driven by knifeActive. It reuses the silencer textures on
    /// knifeAttachedGUI.
    /// </summary>
    public virtual void ToggleKnife()
    {
        if (knifeActive)
        {
            knifeActive = false;
            cameraControlScript.knifeActive = false;
            audio.PlayOneShot(menuSound1);
            knifeAttachedGUI.guiTexture.texture = silencerDetachedTexture;
            knife.active = false;

            if (!zoomedIn && !zoomedOut)
            {
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
                StartCoroutine(ReturnCamera());
            }
        }
        else
        {
            knifeActive = true;
            cameraControlScript.knifeActive = true;
            audio.PlayOneShot(menuSound2);
            knifeAttachedGUI.guiTexture.texture = silencerAttachedTexture;
            knife.active = true;

            if (!zoomedIn && !zoomedOut)
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
        }
    }

    /// <summary>
    /// Lerps the camera toward originalCameraPosition 31 times, waiting 0.016 × slowMoFactor
    /// seconds between steps. The step factor is not divided by slowMoFactor here.
    /// </summary>
    public virtual System.Collections.IEnumerator ReturnCamera()
    {
        for (int i = 1; i < 32; i++)
        {
            cameraTransform.position = UnityEngine.Vector3.Lerp(cameraTransform.position, originalCameraPosition, UnityEngine.Time.deltaTime * 25);
            yield return new UnityEngine.WaitForSeconds(0.016f * slowMoFactor);
        }
    }

    /// <summary>
    /// Starts the side switch only when no switch is already under way.
    /// </summary>
    public virtual void CheckOtherSide()
    {
        if (otherSideGUI.guiTexture.HitTest(fingerPos))
            if(!movingToOtherSide)
                StartCoroutine(ToggleOtherSide());
    }

    /// <summary>
    /// Moves the view between the front and rear of the gun in two phases. First it sets a midpoint
    /// offset and height jump for Update's camera lerp to glide toward. After 0.25 × slowMoFactor
    /// seconds it swaps the visible meshes, moves the muzzle flash, yaws the camera and sets the
    /// final offset. movingToOtherSide holds until 0.2 seconds later.
    /// </summary>
    public virtual System.Collections.IEnumerator ToggleOtherSide()
    {
        movingToOtherSide = true;

        if (viewNormal)
        {
            viewNormal = false;
            viewDifferentOffset = 1.72f;
            viewHeightJumpOffset = 0.175f;
            // Front meshes are hidden only after this wait, while the camera is partway through
            // its glide.
            yield return new UnityEngine.WaitForSeconds(0.25f * slowMoFactor);

            gunBody.renderer.enabled = false;
            gunBodyBronze.renderer.enabled = false;
            barrelBack.renderer.enabled = false;
            barrelBackBronze.renderer.enabled = false;
            centrePole.renderer.enabled = false;
            centrePoleBronze.renderer.enabled = false;

            if (goldGun)
            {
                gunBack.renderer.enabled = true;
                barrelBackOtherSide.renderer.enabled = true;
                centrePoleOtherSide.renderer.enabled = true;
                barrelBackOtherSide.renderer.enabled = true;
            }
            else
            {
                gunBackBronze.renderer.enabled = true;
                barrelBackBronzeOtherSide.renderer.enabled = true;
                centrePoleBronzeOtherSide.renderer.enabled = true;
                barrelBackBronzeOtherSide.renderer.enabled = true;
            }

            pivot.renderer.enabled = false;
            pivotOtherSide.renderer.enabled = true;
            pivotLever.renderer.enabled = false;
            pivotLeverOtherSide.renderer.renderer.enabled = true;
            
            // On the rear view the muzzle flash sits at local z -0.94; the front view puts it back
            // at -0.018.
            float flashZ = -0.94f;
            UnityEngine.Vector3 flashPosition = newMuzzleFlash.transform.localPosition;
            flashPosition.z = flashZ;
            newMuzzleFlash.transform.localPosition = flashPosition;

            // Tutorial hints are repositioned for the new side, because TutorialStep reads
            // viewNormal.
            if (isTutorialOn)
                TutorialStep(tutorialStep);

            // A yaw of 180 turns the camera to face the gun from behind. The final offset of 3.4
            // places it on that side.
            int cameraYaw = 180;
            UnityEngine.Vector3 cameraRotation = mainCamera.transform.localEulerAngles;
            cameraRotation.y = cameraYaw;
            mainCamera.transform.localEulerAngles = cameraRotation;

            viewDifferentOffset = 3.4F;
            viewHeightJumpOffset = 0;
            yield return new UnityEngine.WaitForSeconds(0.2f);
            movingToOtherSide = false;
            yield break;
        }

        // Reaching this point means the view was already the rear one: it returns to the front
        // through the same midpoint offsets.
        viewNormal = true;
        viewDifferentOffset = 1.72f;
        viewHeightJumpOffset = 0.175f;
        yield return new UnityEngine.WaitForSeconds(0.25f * slowMoFactor);

        gunBack.renderer.enabled = false;
        gunBackBronze.renderer.enabled = false;
        barrelBackOtherSide.renderer.enabled = false;
        barrelBackBronzeOtherSide.renderer.enabled = false;
        centrePoleOtherSide.renderer.enabled = false;
        centrePoleBronzeOtherSide.renderer.enabled = false;

        if (goldGun)
        {
            gunBody.renderer.enabled = true;
            barrelBack.renderer.enabled = true;
            centrePole.renderer.enabled = true;
            barrelBack.renderer.enabled = true;
        }
        else
        {
            gunBodyBronze.renderer.enabled = true;
            barrelBackBronze.renderer.enabled = true;
            centrePoleBronze.renderer.enabled = true;
            barrelBackBronze.renderer.enabled = true;
        }

        pivot.renderer.enabled = true;
        pivotOtherSide.renderer.enabled = false;
        pivotLever.renderer.enabled = true;
        pivotLeverOtherSide.renderer.renderer.enabled = false;
        float muzzleZ = -0.018f;
        UnityEngine.Vector3 muzzlePosition = newMuzzleFlash.transform.localPosition;
        muzzlePosition.z = muzzleZ;
        newMuzzleFlash.transform.localPosition = muzzlePosition;

        if (isTutorialOn)
            TutorialStep(tutorialStep);

        int normalYaw = 0;
        UnityEngine.Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
        cameraAngles.y = normalYaw;
        mainCamera.transform.localEulerAngles = cameraAngles;

        // An offset of 0 lets Update glide the camera back to originalCameraPosition.
        viewDifferentOffset = 0;
        viewHeightJumpOffset = 0;
        yield return new UnityEngine.WaitForSeconds(0.2f);
        movingToOtherSide = false;

        yield break;
    }

    /// <summary>
    /// Outside the accessories menu, the settings button only opens the panel; closing goes through
    /// CheckCloseSettings. Inside the accessories menu, the settings tab switches back to settings
    /// by way of backToSettings.
    /// </summary>
    public virtual void CheckSettings()
    {
        if (!isAccessoriesMenu)
        {
            if (GUISettingsButton.guiTexture.HitTest(fingerPos))
                if (!isBusy)
                    if(!isSettingsMenu)
                        StartCoroutine(ToggleSettings());
        }
        else
            if(GUIControlSettingsTab.guiTexture.HitTest(fingerPos))
            {
                backToSettings = true;
                StartCoroutine(ToggleSettings());
            }
    }

    /// <summary>
    /// Drives the menu state through four transitions: close from accessories, accessories back to
    /// settings, close from settings, and open settings. isBusy stays set until the next frame, so
    /// button checks that test it in the same press do nothing.
    /// </summary>
    public virtual System.Collections.IEnumerator ToggleSettings()
    {
        isBusy = true;

        // When the panel is open, the case is picked from isAccessoriesMenu and backToSettings.
        // Accessories without the flag closes everything; accessories with the flag returns to
        // settings; plain settings closes.
        if (isSettingsMenu)
            if (isAccessoriesMenu && !backToSettings)
            {
                audio.PlayOneShot(menuSound1);
                isSettingsMenu = false;
                isAccessoriesMenu = false;
                accessoriesMenuGUI.guiTexture.enabled = false;
                gunVersionGUI.guiTexture.enabled = false;
                maxRPMGUI.guiTexture.enabled = false;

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
                if(isAccessoriesMenu && backToSettings)
                {
                    // Restores the settings panel and clears backToSettings, so the next toggle
                    // from settings closes normally.
                    audio.PlayOneShot(menuSound2);
                    isSettingsMenu = true;
                    isAccessoriesMenu = false;
                    gunVersionGUI.guiTexture.enabled = false;
                    maxRPMGUI.guiTexture.enabled = false;

                    GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
                    settingsMenuGUI.guiTexture.enabled = true;
                    accessoriesMenuGUI.guiTexture.enabled = false;
                    slowMoGUI.guiTexture.enabled = true;
                    unlimitedAmmoGUI.guiTexture.enabled = true;
                    thumbstickControlGUI.guiTexture.enabled = true;
                    otherSideGUI.guiTexture.enabled = false;
                    topMenuGUI.guiTexture.enabled = true;
                    backToSettings = false;

                    // When the tutorial is on, opening the menu turns it off and fades its hints
                    // out.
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
        else
        {
            // Opening from the closed state hides the other-side button and shows the top menu.
            // The tutorial is turned off the same way.
            audio.PlayOneShot(menuSound2);
            isSettingsMenu = true;
            isAccessoriesMenu = false;
            gunVersionGUI.guiTexture.enabled = false;
            maxRPMGUI.guiTexture.enabled = false;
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

        // Waiting one frame before clearing isBusy covers every other check in the same Update
        // pass.
        yield return null;
        isBusy = false;
    }

    /// <summary>
    /// Toggles when the close control is hit, or when the settings menu is open and the press lands
    /// outside the settings panel and off the gun-select control.
    /// </summary>
    public virtual void CheckCloseSettings()
    {
        if( (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos)) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos) )
            StartCoroutine(ToggleSettings());
    }

    /// <summary>
    /// The tutorial button toggles the tutorial overlay on and off.
    /// </summary>
    public virtual void CheckTutorial()
    {
        if (GUITutorialButton.guiTexture.HitTest(fingerPos))
            ToggleTutorialObjects();
    }

    /// <summary>
    /// Turning the tutorial on leaves slow motion and zoom first, so hints line up with the normal
    /// view, then shows the current step. Turning it off hides the text and fades out whichever
    /// hint textures are visible.
    /// </summary>
    public virtual void ToggleTutorialObjects()
    {
        if (!isTutorialOn)
        {
            // SlowMo toggles, so it is called only when slow motion is on, which turns it off.
            if (isSlowMo)
                SlowMo();
            
            GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
            isTutorialOn = true;
            tutorialText.guiTexture.enabled = true;

            // In the silencer view, a zoomedOut camera is reset by turning the silencer off rather
            // than by zooming. Otherwise a zoomed-in camera is zoomed back out.
            if (!silenced)
            {
                if(zoomedIn)
                    StartCoroutine(Zoom());
            }
            else
                if(zoomedOut)
                    ToggleSilencer();
                else
                    if(zoomedIn)
                        StartCoroutine(Zoom());

            TutorialStep(tutorialStep);
        }
        else
        {
            isTutorialOn = false;
            tutorialText.guiTexture.enabled = false;
            GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;

            if(TutorialUpDown.enabled)
                StartCoroutine(FadeOut(TutorialUpDown));

            if(TutorialHandle.enabled)
                StartCoroutine(FadeOut(TutorialHandle));

            if(TutorialLever.enabled)
                StartCoroutine(FadeOut(TutorialLever));
        }
    }

    /// <summary>
    /// The version toggle on the accessories panel.
    /// </summary>
    public virtual void CheckVersion()
    {
        if(gunVersionGUI.guiTexture.HitTest(fingerPos))
            ToggleVersion();
    }

    /// <summary>
    /// Flips goldGun and swaps the gold and bronze renderers on the side currently in view. The
    /// hidden side is updated later by ToggleOtherSide, which reads goldGun.
    /// </summary>
    public virtual void ToggleVersion()
    {
        if (goldGun)
        {
            goldGun = false;
            audio.PlayOneShot(menuSound1);
            gunVersionGUI.guiTexture.texture = bronzeGunTexture;

            if (viewNormal)
            {
                gunBody.renderer.enabled = false;
                gunBodyBronze.renderer.enabled = true;
                barrelBack.renderer.enabled = false;
                barrelBackBronze.renderer.enabled = true;
                centrePole.renderer.enabled = false;
                centrePoleBronze.renderer.enabled = true;
            }
            else
            {
                gunBack.renderer.enabled = false;
                gunBackBronze.renderer.enabled = true;
                barrelBackOtherSide.renderer.enabled = false;
                barrelBackBronzeOtherSide.renderer.enabled = true;
                centrePoleOtherSide.renderer.enabled = false;
                centrePoleBronzeOtherSide.renderer.enabled = true;
            }
        }
        else
        {
            goldGun = true;
            audio.PlayOneShot(menuSound2);
            gunVersionGUI.guiTexture.texture = goldGunTexture;

            if (viewNormal)
            {
                gunBody.renderer.enabled = true;
                gunBodyBronze.renderer.enabled = false;
                barrelBack.renderer.enabled = true;
                barrelBackBronze.renderer.enabled = false;
                centrePole.renderer.enabled = true;
                centrePoleBronze.renderer.enabled = false;
            }
            else
            {
                gunBack.renderer.enabled = true;
                gunBackBronze.renderer.enabled = false;
                barrelBackOtherSide.renderer.enabled = true;
                barrelBackBronzeOtherSide.renderer.enabled = false;
                centrePoleOtherSide.renderer.enabled = true;
                centrePoleBronzeOtherSide.renderer.enabled = false;
            }
        }
    }

    /// <summary>
    /// The max-RPM toggle on the accessories panel.
    /// </summary>
    public virtual void CheckMaxRPM()
    {
        if(maxRPMGUI.guiTexture.HitTest(fingerPos))
            ToggleMaxRPM();
    }

    /// <summary>
    /// Cycles maxRpm 100 → 200 → 400 → 800 → 100 and shows the matching texture. Any other value
    /// stays unchanged, though the click still plays.
    /// </summary>
    public virtual void ToggleMaxRPM()
    {
        audio.PlayOneShot(menuSound1);
        int rpm = maxRpm;

        if (rpm == 100)
        {
            maxRpm = 200;
            maxRPMGUI.guiTexture.texture = max200Texture;
        }
        else
            if (rpm == 200)
            {
                maxRpm = 400;
                maxRPMGUI.guiTexture.texture = max400Texture;
            }
            else
                if (rpm == 400)
                {
                    maxRpm = 800;
                    maxRPMGUI.guiTexture.texture = max800Texture;
                }
                else
                    if (rpm == 800)
                    {
                        maxRpm = 100;
                        maxRPMGUI.guiTexture.texture = max100Texture;
                    }
    }

    /// <summary>
    /// Holding the fire button turns the handle from Update at multiplier 2, so UpdateHandle
    /// doubles the fire rate. It does not fire directly; IncrementBarrel fires as the barrel
    /// reaches firing steps.
    /// </summary>
    public virtual void CheckFireButton()
    {
        if (GUIFireButton.guiTexture.HitTest(fingerPos))
        {
            if (!autoFireHold)
                currentTapReference = triggerTapReference;

            handleTouchMultiplier = 2;
            triggerHeldDown = true;
            GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
        }
    }

    /// <summary>
    /// Marks the 0.11 seconds after each release, during which presses do not resync
    /// currentTapReference.
    /// </summary>
    public virtual System.Collections.IEnumerator AutoFireHold()
    {
        autoFireHold = true;
        yield return new UnityEngine.WaitForSeconds(0.11f);
        autoFireHold = false;
    }

    /// <summary>
    /// Chains the next shot 0.1 seconds of scaled time later, or 0.4 real seconds in slow motion,
    /// but only if no release has happened since the chain began.
    /// </summary>
    public virtual System.Collections.IEnumerator ConstantFireTimer()
    {
        yield return new UnityEngine.WaitForSeconds(0.1f);

        if (triggerTapReference == currentTapReference)
            CheckAutoFire();
    }

    /// <summary>
    /// Ammo is decremented by FireGun, so each chained shot uses one round.
    /// </summary>
    public virtual void CheckAutoFire()
    {
        // Fires and schedules the next check while the trigger stays held and a round is
        // chambered; otherwise it plays an empty click. This ends the chain. Reaching 0 rounds, or
        // unlimited ammo with needsBump set, unchambers the gun.
        if (triggerHeldDown)
            if (chambered)
            {
                FireGun();
                StartCoroutine(ConstantFireTimer());

                if (ammo == 0)
                    chambered = false;

                if (unlimitedAmmo && needsBump)
                    chambered = false;
            }
            else
                audio.PlayOneShot(emptyClick);
    }

    /// <summary>
    /// Stops camera navigation for this press and starts Reload. Nothing stops a second Reload from
    /// starting while one is still running.
    /// </summary>
    public virtual void CheckReloadButton()
    {
        if (GUIControlReload.guiTexture.HitTest(fingerPos))
        {
            cameraControlScript.SetNavigate(false);
            StartCoroutine(Reload());
            return;
        }
    }

    /// <summary>
    /// Refills to 50 through timed animation and sound steps, then resets the tutorial to step 1.
    /// </summary>
    public virtual System.Collections.IEnumerator Reload()
    {
        // A new magazine already on screen only needs the Attach animation. After 0.25 seconds in
        // total, ammo is 50.
        if (newAmmoOnscreen)
        {
            gunBody.animation.Play("Attach");
            yield return new UnityEngine.WaitForSeconds(0.15f);
            audio.PlayOneShot(ammoAttach);
            yield return new UnityEngine.WaitForSeconds(0.1f);

            newAmmoOnscreen = false;
            ammoAttached = true;
            ammoOnscreen = true;
            ammo = 50;
            UpdateClip();
        }
        else
        {
            // An attached magazine is emptied and detached first, with the MagOut animation and an
            // 0.8-second wait. Then a new one appears, which takes 0.55 seconds, and is attached.
            if (ammoAttached)
            {
                ammo = 0;
                UpdateClip();
                gunBody.animation.Play("MagOut");
                ammoAttached = false;
                audio.PlayOneShot(ammoDetach);
                yield return new UnityEngine.WaitForSeconds(0.8f);
            }

            gunBody.animation.Play("Appear");
            yield return new UnityEngine.WaitForSeconds(0.55f);

            gunBody.animation.Play("Attach");
            yield return new UnityEngine.WaitForSeconds(0.15f);
            audio.PlayOneShot(ammoAttach);
            yield return new UnityEngine.WaitForSeconds(0.1f);

            ammoAttached = true;
            newAmmoOnscreen = false;
            ammoOnscreen = true;
            ammo = 50;
            UpdateClip();
        }

        TutorialStep(1);
        yield break;
    }

    /// <summary>
    /// Refills to 50 and restarts whichever bump animation matches topLock. Rewind first so a bump
    /// that is already playing starts over.
    /// </summary>
    public virtual System.Collections.IEnumerator Bump()
    {
        ammo = 50;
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

        yield return new UnityEngine.WaitForSeconds(0.3f);
    }

    /// <summary>
    /// While isFiring, held for 0.2 seconds after a trigger shot, presses skip this raycast.
    /// Otherwise a ray from the press point, up to 5 units long, picks the trigger or lever by
    /// collider name.
    /// </summary>
    public virtual void CheckColliders()
    {
        if (!isFiring)
        {
            UnityEngine.Ray ray = UnityEngine.Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);
            UnityEngine.RaycastHit hit = new UnityEngine.RaycastHit();

            if (UnityEngine.Physics.Raycast(ray, out hit, 5))
            {
                // A trigger hit fires at once when chambered and not busy, starts the 0.1-second
                // chained-fire timer, and holds isFiring through triggerHold.
                if (hit.collider.name == "TriggerControl")
                {
                    triggerHeldDown = true;
                    cameraControlScript.SetNavigate(false);

                    // Same autoFireHold rule as CheckFireButton: a re-tap within 0.11 seconds of a
                    // release does not start a new chain.
                    if (!autoFireHold)
                        currentTapReference = triggerTapReference;

                    if (!isBusy)
                        if (chambered)
                        {
                            FireGun();
                            StartCoroutine(ConstantFireTimer());

                            if (ammo == 0)
                                chambered = false;

                            if (unlimitedAmmo && needsBump)
                                chambered = false;

                            StartCoroutine(triggerHold());
                        }
                        else
                            audio.PlayOneShot(emptyClick);
                }

                // The lever tap toggles canPivot and animates the lever. Further taps are ignored
                // until the animation finishes.
                if (hit.collider.name == "PivotLeverControl" && !pivotAnimating)
                    if (canPivot)
                    {
                        canPivot = false;
                        StartCoroutine(CloseLever());
                    }
                    else
                    {
                        canPivot = true;
                        StartCoroutine(OpenLever());
                    }

                return;
            }

            return;
        }
    }

    /// <summary>
    /// Opening the lever enables the tilt control and disables the handle colliders, so dragging
    /// now tilts the gun instead of turning the handle.
    /// </summary>
    public virtual System.Collections.IEnumerator OpenLever()
    {
        pivotAnimating = true;
        tiltControlCollider.active = true;
        handleCollider.SetActiveRecursively(false);

        // Rotates the rear lever from 0 to 24 degrees, one degree per rendered frame, over 25
        // frames.
        for (float angle = 0; angle < 25f; angle += 1) 
        {
            float leverZ = angle;
            UnityEngine.Vector3 leverAngles = pivotLeverOtherSide.transform.localEulerAngles;
            leverAngles.z = leverZ;
            pivotLeverOtherSide.transform.localEulerAngles = leverAngles;
            yield return null;
        }

        pivotAnimating = false;

        // At tutorial step 1, swaps the hint from turning the handle to tilting the gun.
        if (isTutorialOn && tutorialStep == 1)
        {
            if(!TutorialUpDown.enabled)
                StartCoroutine(FadeIn(TutorialUpDown));

            if(TutorialHandle.enabled)
                StartCoroutine(FadeOut(TutorialHandle));
        }

        yield break;
    }

    /// <summary>
    /// Reverses OpenLever: handle colliders back on, tilt control off, and the rear lever stepped
    /// from 25 down to 1 degree.
    /// </summary>
    public virtual System.Collections.IEnumerator CloseLever()
    {
        pivotAnimating = true;
        handleCollider.SetActiveRecursively(true);
        tiltControlCollider.active = false;
        
        for (float angle = 25f; angle > 0; angle -= 1) 
        {
            float leverZ = angle;
            UnityEngine.Vector3 leverAngles = pivotLeverOtherSide.transform.localEulerAngles;
            leverAngles.z = leverZ;
            pivotLeverOtherSide.transform.localEulerAngles = leverAngles;
            yield return null;
        }

        // The front lever is set flat at z 0 once the loop finishes.
        int restZ = 0;
        UnityEngine.Vector3 pivotAngles = pivotLever.transform.localEulerAngles;
        pivotAngles.z = restZ;
        pivotLever.transform.localEulerAngles = pivotAngles;

        pivotAnimating = false;

        if (isTutorialOn && tutorialStep == 1)
        {
            if(TutorialUpDown.enabled)
                StartCoroutine(FadeOut(TutorialUpDown));

            if(!TutorialHandle.enabled)
                StartCoroutine(FadeIn(TutorialHandle));
        }

        yield break;
    }

    /// <summary>
    /// The path used by the handle and barrel. It fires only with rounds left and a magazine
    /// attached, without checking chambered.
    /// </summary>
    public virtual void PrepFireGun()
    {
        if (ammo > 0 && ammoAttached)
            FireGun();
        else
            audio.PlayOneShot(emptyClick);
    }

    /// <summary>
    /// Spends one round, refreshes the clip, and starts the shell and flash effects. The first shot
    /// with the tutorial on fades out the handle and tilt hints.
    /// </summary>
    public virtual void FireGun()
    {
        if (isTutorialOn && !firstBulletFired)
        {
            firstBulletFired = false;

            if(TutorialHandle.enabled)
                StartCoroutine(FadeOut(TutorialHandle));

            if(TutorialUpDown.enabled)
                StartCoroutine(FadeOut(TutorialUpDown));
        }

        // UpdateClip runs right after the decrement. With unlimited ammo, it refills at 1, so the
        // count never reaches 0.
        ammo--;
        UpdateClip();

        // Running dry with limited ammo switches the tutorial to step 2.
        if (ammo == 0 && !unlimitedAmmo)
            TutorialStep(2);

        StartCoroutine(EjectShell());
        Flash();
    }

    /// <summary>
    /// Spawns a random one of three shell prefabs at the ejection point and pushes it out. After
    /// 0.3 seconds it plays the next shell-drop source in the pool.
    /// </summary>
    public virtual System.Collections.IEnumerator EjectShell()
    {
        UnityEngine.GameObject shell = null;
        // Random.Range with integer bounds excludes the upper bound, so shellType is 0, 1 or 2.
        int shellType = UnityEngine.Random.Range(0, 3);

        if (shellType == 0)
            shell = UnityEngine.Object.Instantiate(physicsShellPrefab, shellEjectParent.transform.position, shellEjectParent.transform.rotation) as UnityEngine.GameObject;
        else if (shellType == 1)
            shell = UnityEngine.Object.Instantiate(physicsShellPrefab2, shellEjectParent.transform.position, shellEjectParent.transform.rotation) as UnityEngine.GameObject;
        else if (shellType == 2)
            shell = UnityEngine.Object.Instantiate(physicsShellPrefab3, shellEjectParent.transform.position, shellEjectParent.transform.rotation) as UnityEngine.GameObject;

        // The push is along the shell's local down axis, plus a random sideways force and spin. In
        // slow motion the push doubles from 0.085 to 0.17, and the spread and torque use their
        // full ranges instead of half.
        if (!isSlowMo)
        {
            shell.rigidbody.AddForce(shell.transform.TransformDirection(UnityEngine.Vector3.up) * -0.085f + new UnityEngine.Vector3(UnityEngine.Random.Range(-ejectedShellSpread / 2, ejectedShellSpread / 2), 0, 0));
            shell.rigidbody.AddTorque(0, 0, UnityEngine.Random.Range(-ejectedShellRotationSpread / 2, ejectedShellRotationSpread / 2));
        }
        else
        {
            shell.rigidbody.AddForce(shell.transform.TransformDirection(UnityEngine.Vector3.up) * -0.17f + new UnityEngine.Vector3(UnityEngine.Random.Range(-ejectedShellSpread, ejectedShellSpread), 0, 0));
            shell.rigidbody.AddTorque(0, 0, UnityEngine.Random.Range(-ejectedShellRotationSpread, ejectedShellRotationSpread));
        }

        yield return new UnityEngine.WaitForSeconds(0.3f);

        shellSoundMaker[shellSoundEmitter].Stop();
        shellSoundMaker[shellSoundEmitter].Play();
        shellSoundEmitter++;

        if (shellSoundEmitter == shellSoundMaker.Length)
            shellSoundEmitter = 0;
    }

    /// <summary>
    /// Chooses the indicator texture matching the ammo count. At exactly 1 with unlimited ammo, it
    /// shows 1 but resets ammo to 50, so the next shot reads 49.
    /// </summary>
    public virtual void UpdateClip()
    {
        int count = ammo;

        if (count == 0)
            clipIndicator.guiTexture.texture = ammo0;
        else
            if (count == 1)
            {
                clipIndicator.guiTexture.texture = ammo1;

                if (unlimitedAmmo)
                    ammo = 50;
            }
            else if (count == 2) clipIndicator.guiTexture.texture = ammo2; else if (count == 3) clipIndicator.guiTexture.texture = ammo3; else if (count == 4) clipIndicator.guiTexture.texture = ammo4; else if (count == 5) clipIndicator.guiTexture.texture = ammo5; else if (count == 6) clipIndicator.guiTexture.texture = ammo6; else if (count == 7) clipIndicator.guiTexture.texture = ammo7; else if (count == 8) clipIndicator.guiTexture.texture = ammo8; else if (count == 9) clipIndicator.guiTexture.texture = ammo9; else if (count == 10) clipIndicator.guiTexture.texture = ammo10; else if (count == 11) clipIndicator.guiTexture.texture = ammo11; else if (count == 12) clipIndicator.guiTexture.texture = ammo12; else if (count == 13) clipIndicator.guiTexture.texture = ammo13; else if (count == 14) clipIndicator.guiTexture.texture = ammo14; else if (count == 15) clipIndicator.guiTexture.texture = ammo15; else if (count == 16) clipIndicator.guiTexture.texture = ammo16; else if (count == 17) clipIndicator.guiTexture.texture = ammo17; else if (count == 18) clipIndicator.guiTexture.texture = ammo18; else if (count == 19) clipIndicator.guiTexture.texture = ammo19; else if (count == 20) clipIndicator.guiTexture.texture = ammo20; else if (count == 21) clipIndicator.guiTexture.texture = ammo21; else if (count == 22) clipIndicator.guiTexture.texture = ammo22; else if (count == 23) clipIndicator.guiTexture.texture = ammo23; else if (count == 24) clipIndicator.guiTexture.texture = ammo24; else if (count == 25) clipIndicator.guiTexture.texture = ammo25; else if (count == 26) clipIndicator.guiTexture.texture = ammo26; else if (count == 27) clipIndicator.guiTexture.texture = ammo27; else if (count == 28) clipIndicator.guiTexture.texture = ammo28; else if (count == 29) clipIndicator.guiTexture.texture = ammo29; else if (count == 30) clipIndicator.guiTexture.texture = ammo30; else if (count == 31) clipIndicator.guiTexture.texture = ammo31; else if (count == 32) clipIndicator.guiTexture.texture = ammo32; else if (count == 33) clipIndicator.guiTexture.texture = ammo33; else if (count == 34) clipIndicator.guiTexture.texture = ammo34; else if (count == 35) clipIndicator.guiTexture.texture = ammo35; else if (count == 36) clipIndicator.guiTexture.texture = ammo36; else if (count == 37) clipIndicator.guiTexture.texture = ammo37; else if (count == 38) clipIndicator.guiTexture.texture = ammo38; else if (count == 39) clipIndicator.guiTexture.texture = ammo39; else if (count == 40) clipIndicator.guiTexture.texture = ammo40; else if (count == 41) clipIndicator.guiTexture.texture = ammo41; else if (count == 42) clipIndicator.guiTexture.texture = ammo42; else if (count == 43) clipIndicator.guiTexture.texture = ammo43; else if (count == 44) clipIndicator.guiTexture.texture = ammo44; else if (count == 45) clipIndicator.guiTexture.texture = ammo45; else if (count == 46) clipIndicator.guiTexture.texture = ammo46; else if (count == 47) clipIndicator.guiTexture.texture = ammo47; else if (count == 48) clipIndicator.guiTexture.texture = ammo48; else if (count == 49) clipIndicator.guiTexture.texture = ammo49; else if (count == 50) clipIndicator.guiTexture.texture = ammo50;
    }

    /// <summary>
    /// Silenced shots play one quiet clip. Otherwise the muzzle flash is activated, its animation
    /// restarts from frame 0, and the next pooled source plays the shot.
    /// </summary>
    public virtual void Flash()
    {
        if (silenced)
        {
            audio.PlayOneShot(silencedGunShot);
        }
        else
        {
            newMuzzleFlash.active = true;
            newMuzzleAnimationScript.animationIndex = 0;
            // Stop then Play restarts a source that may still be playing from its last turn in the
            // pool.
            soundMaker[soundEmitter].Stop();
            soundMaker[soundEmitter].Play();
            soundEmitter++;

            if (soundEmitter == soundMaker.Length)
                soundEmitter = 0;
        }
    }

    public virtual void EjectBullet()
    {

    }

    /// <summary>
    /// Holds isFiring for 0.2 seconds, during which CheckColliders ignores presses.
    /// </summary>
    public virtual System.Collections.IEnumerator triggerHold()
    {
        isFiring = true;
        yield return new UnityEngine.WaitForSeconds(0.2f);
        isFiring = false;
    }

    /// <summary>
    /// Applies the accumulated angle to the handle, advances the quadrant as the angle crosses each
    /// 90 degrees, recomputes the effective rate, and steps the barrel once per call.
    /// </summary>
    public virtual void UpdateHandle()
    {
        float z = handleRotationQuotient;
        UnityEngine.Vector3 handleAngles = handle.transform.eulerAngles;
        handleAngles.z = z;
        handle.transform.eulerAngles = handleAngles;

        // Each check needs the previous quadrant, so a big jump advances at most one quadrant per
        // threshold in a single call. At quadrant 4, reaching 360 wraps the angle to 0.
        if (!(handleRotationQuotient < 90))
            if (handleQuadrant == 1)
                handleQuadrant = 2;

        if (!(handleRotationQuotient < 180))
            if (handleQuadrant == 2)
                handleQuadrant = 3;

        if (!(handleRotationQuotient < 270))
            if (handleQuadrant == 3)
                handleQuadrant = 4;

        if (!(handleRotationQuotient < 360))
            if (handleQuadrant == 4)
            {
                handleQuadrant = 1;
                handleRotationQuotient = 0;
            }

        // Any multiplier above 1 doubles the threshold. For example, maxRpm 200 becomes 400, so
        // IncrementBarrel fires four times per cycle instead of two.
        if (!(handleTouchMultiplier <= 1))
            maxRpmSetting = 2 * maxRpm;
        else
            maxRpmSetting = maxRpm;

        IncrementBarrel();
    }

    /// <summary>
    /// Hides the still barrel, shows each frame of barrelFrames for one rendered frame while hiding
    /// the previous one, then shows the still barrel again. The last frame shown stays enabled.
    /// </summary>
    public virtual System.Collections.IEnumerator SpinBarrel()
    {
        barrelStill.renderer.enabled = false;
        int barrelSpinRef = 0;
        int index = 0;
        UnityEngine.GameObject[] frames = barrelFrames;
        int frameCount = frames.Length;

        while (index < frameCount)
        {
            frames[index].renderer.enabled = true;

            if (barrelSpinRef != 0)
                barrelFrames[barrelSpinRef - 1].renderer.enabled = false;

            barrelSpinRef++;

            yield return null;
            index++;
        }

        barrelStill.renderer.enabled = true;
    }

    /// <summary>
    /// One call is one barrel step of 56. Even steps show frame (step / 2) mod 7 and hide its two
    /// neighbours; odd steps change nothing. That gives four full seven-frame rotations per cycle.
    /// </summary>
    public virtual void IncrementBarrel()
    {
        barrelRotationReference++;
        barrelRotationReference %= 56;
        int step = barrelRotationReference;

        // Firing steps per cycle: step 0 always, step 28 at 200 or more, steps 14 and 42 at 400 or
        // more, and steps 6, 20, 34 and 48 at 800 or more. That is 1, 2, 4 or 8 shots per 56
        // steps.
        if (step == 0)
        {
            barrelFrames[0].renderer.enabled = true;
            barrelFrames[6].renderer.enabled = false;
            barrelFrames[1].renderer.enabled = false;
            PrepFireGun();
        }
        else
        {
            if (step == 2)
            {
                barrelFrames[1].renderer.enabled = true;
                barrelFrames[0].renderer.enabled = false;
                barrelFrames[2].renderer.enabled = false;
            }
            else
            {
                if (step == 4)
                {
                    barrelFrames[2].renderer.enabled = true;
                    barrelFrames[1].renderer.enabled = false;
                    barrelFrames[3].renderer.enabled = false;
                }
                else
                {
                    if (step == 6)
                    {
                        barrelFrames[3].renderer.enabled = true;
                        barrelFrames[2].renderer.enabled = false;
                        barrelFrames[4].renderer.enabled = false;

                        // Reached only at the 800 setting: one of the four extra shots that fill
                        // the gaps between the 400-rate shots.
                        if (maxRpmSetting >= 800)
                            PrepFireGun();
                    }
                    else
                    {
                        if (step == 8)
                        {
                            barrelFrames[4].renderer.enabled = true;
                            barrelFrames[3].renderer.enabled = false;
                            barrelFrames[5].renderer.enabled = false;
                        }
                        else
                        {
                            if (step == 10)
                            {
                                barrelFrames[5].renderer.enabled = true;
                                barrelFrames[4].renderer.enabled = false;
                                barrelFrames[6].renderer.enabled = false;
                            }
                            else
                            {
                                if (step == 12)
                                {
                                    barrelFrames[6].renderer.enabled = true;
                                    barrelFrames[5].renderer.enabled = false;
                                    barrelFrames[0].renderer.enabled = false;
                                }
                                else
                                {
                                    if (step == 14)
                                    {
                                        barrelFrames[0].renderer.enabled = true;
                                        barrelFrames[6].renderer.enabled = false;
                                        barrelFrames[1].renderer.enabled = false;

                                        // At 400 or more, this shot and the one at step 42 sit
                                        // halfway between shots 0 and 28.
                                        if (maxRpmSetting >= 400)
                                            PrepFireGun();
                                    }
                                    else
                                    {
                                        if (step == 16)
                                        {
                                            barrelFrames[1].renderer.enabled = true;
                                            barrelFrames[0].renderer.enabled = false;
                                            barrelFrames[2].renderer.enabled = false;
                                        }
                                        else
                                        {
                                            if (step == 18)
                                            {
                                                barrelFrames[2].renderer.enabled = true;
                                                barrelFrames[1].renderer.enabled = false;
                                                barrelFrames[3].renderer.enabled = false;
                                            }
                                            else
                                            {
                                                if (step == 20)
                                                {
                                                    barrelFrames[3].renderer.enabled = true;
                                                    barrelFrames[2].renderer.enabled = false;
                                                    barrelFrames[4].renderer.enabled = false;

                                                    if (maxRpmSetting >= 800)
                                                        PrepFireGun();
                                                }
                                                else
                                                {
                                                    if (step == 22)
                                                    {
                                                        barrelFrames[4].renderer.enabled = true;
                                                        barrelFrames[3].renderer.enabled = false;
                                                        barrelFrames[5].renderer.enabled = false;
                                                    }
                                                    else
                                                    {
                                                        if (step == 24)
                                                        {
                                                            barrelFrames[5].renderer.enabled = true;
                                                            barrelFrames[4].renderer.enabled = false;
                                                            barrelFrames[6].renderer.enabled = false;
                                                        }
                                                        else
                                                        {
                                                            if (step == 26)
                                                            {
                                                                barrelFrames[6].renderer.enabled = true;
                                                                barrelFrames[5].renderer.enabled = false;
                                                                barrelFrames[0].renderer.enabled = false;
                                                            }
                                                            else
                                                            {
                                                                if (step == 28)
                                                                {
                                                                    barrelFrames[0].renderer.enabled = true;
                                                                    barrelFrames[6].renderer.enabled = false;
                                                                    barrelFrames[1].renderer.enabled = false;

                                                                    // At 200 or more, this is the second shot in the
                                                                    // cycle, half a cycle after step 0.
                                                                    if (maxRpmSetting >= 200)
                                                                        PrepFireGun();
                                                                }
                                                                else
                                                                {
                                                                    if (step == 30)
                                                                    {
                                                                        barrelFrames[1].renderer.enabled = true;
                                                                        barrelFrames[0].renderer.enabled = false;
                                                                        barrelFrames[2].renderer.enabled = false;
                                                                    }
                                                                    else
                                                                    {
                                                                        if (step == 32)
                                                                        {
                                                                            barrelFrames[2].renderer.enabled = true;
                                                                            barrelFrames[1].renderer.enabled = false;
                                                                            barrelFrames[3].renderer.enabled = false;
                                                                        }
                                                                        else
                                                                        {
                                                                            if (step == 34)
                                                                            {
                                                                                barrelFrames[3].renderer.enabled = true;
                                                                                barrelFrames[2].renderer.enabled = false;
                                                                                barrelFrames[4].renderer.enabled = false;

                                                                                if (maxRpmSetting >= 800)
                                                                                    PrepFireGun();
                                                                            }
                                                                            else
                                                                            {
                                                                                if (step == 36)
                                                                                {
                                                                                    barrelFrames[4].renderer.enabled = true;
                                                                                    barrelFrames[3].renderer.enabled = false;
                                                                                    barrelFrames[5].renderer.enabled = false;
                                                                                }
                                                                                else
                                                                                {
                                                                                    if (step == 38)
                                                                                    {
                                                                                        barrelFrames[5].renderer.enabled = true;
                                                                                        barrelFrames[4].renderer.enabled = false;
                                                                                        barrelFrames[6].renderer.enabled = false;
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        if (step == 40)
                                                                                        {
                                                                                            barrelFrames[6].renderer.enabled = true;
                                                                                            barrelFrames[5].renderer.enabled = false;
                                                                                            barrelFrames[0].renderer.enabled = false;
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            if (step == 42)
                                                                                            {
                                                                                                barrelFrames[0].renderer.enabled = true;
                                                                                                barrelFrames[6].renderer.enabled = false;
                                                                                                barrelFrames[1].renderer.enabled = false;

                                                                                                if (maxRpmSetting >= 400)
                                                                                                    PrepFireGun();
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                if (step == 44)
                                                                                                {
                                                                                                    barrelFrames[1].renderer.enabled = true;
                                                                                                    barrelFrames[0].renderer.enabled = false;
                                                                                                    barrelFrames[2].renderer.enabled = false;
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    if (step == 46)
                                                                                                    {
                                                                                                        barrelFrames[2].renderer.enabled = true;
                                                                                                        barrelFrames[1].renderer.enabled = false;
                                                                                                        barrelFrames[3].renderer.enabled = false;
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        if (step == 48)
                                                                                                        {
                                                                                                            barrelFrames[3].renderer.enabled = true;
                                                                                                            barrelFrames[2].renderer.enabled = false;
                                                                                                            barrelFrames[4].renderer.enabled = false;

                                                                                                            if (maxRpmSetting >= 800)
                                                                                                                PrepFireGun();
                                                                                                        }
                                                                                                        else
                                                                                                        {
                                                                                                            if (step == 50)
                                                                                                            {
                                                                                                                barrelFrames[4].renderer.enabled = true;
                                                                                                                barrelFrames[3].renderer.enabled = false;
                                                                                                                barrelFrames[5].renderer.enabled = false;
                                                                                                            }
                                                                                                            else
                                                                                                            {
                                                                                                                if (step == 52)
                                                                                                                {
                                                                                                                    barrelFrames[5].renderer.enabled = true;
                                                                                                                    barrelFrames[4].renderer.enabled = false;
                                                                                                                    barrelFrames[6].renderer.enabled = false;
                                                                                                                }
                                                                                                                else
                                                                                                                    if (step == 54)
                                                                                                                    {
                                                                                                                        barrelFrames[6].renderer.enabled = true;
                                                                                                                        barrelFrames[5].renderer.enabled = false;
                                                                                                                        barrelFrames[0].renderer.enabled = false;
                                                                                                                    }
                                                                                                            }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// While a press is held, raycasts up to 5 units from the touch point and acts on every named
    /// control the ray hits: the handle zones turn the handle, TiltControl tilts the gun, and
    /// AmmoControl drags the magazine.
    /// </summary>
    public virtual void SlideTouch()
    {
        UnityEngine.Ray ray = UnityEngine.Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);
        UnityEngine.RaycastHit hit = new UnityEngine.RaycastHit();

        if (UnityEngine.Physics.Raycast(ray, out hit, 5))
        {
            // The first contact records a reference point. The handle turns only when the drag
            // moves in that quadrant's forward direction relative to the last accepted point.
            if (hit.collider.name == "HandleForwardControl" || hit.collider.name == "HandleForwardControl2")
            {
                if (!handleTouched)
                {
                    handleTouched = true;
                    handleTouchPosition = new UnityEngine.Vector2(hit.point.x, hit.point.y);
                }

                // The two handle zones give different turn rates per step. A multiplier of 1 keeps
                // the normal rate, and a higher one also doubles maxRpmSetting in UpdateHandle.
                if (hit.collider.name == "HandleForwardControl")
                    handleTouchMultiplier = 1f;

                if (hit.collider.name == "HandleForwardControl2")
                    handleTouchMultiplier = handleTouchMultiplierDifference;

                int quadrant = handleQuadrant;

                // Accepted drag directions: quadrant 1 needs x to rise or y to fall; 2 needs x or
                // y to fall; 3 needs x to fall or y to rise; 4 needs x or y to rise. Each accepted
                // step moves the reference point to the hit. Quadrants outside 1 to 4 ignore the
                // drag.
                if (quadrant == 1)
                {
                    if (!(hit.point.x <= handleTouchPosition.x))
                    {
                        handleRotationQuotient += handleRotationIncrement * handleTouchMultiplier;
                        handleTouchPosition = new UnityEngine.Vector2(hit.point.x, hit.point.y);
                        UpdateHandle();
                    }
                    else
                        if (!(hit.point.y >= handleTouchPosition.y))
                        {
                            handleRotationQuotient += handleRotationIncrement * handleTouchMultiplier;
                            handleTouchPosition = new UnityEngine.Vector2(hit.point.x, hit.point.y);
                            UpdateHandle();
                        }
                }
                else
                    if (quadrant == 2)
                    {
                        if (!(hit.point.x >= handleTouchPosition.x))
                        {
                            handleRotationQuotient += handleRotationIncrement * handleTouchMultiplier;
                            handleTouchPosition = new UnityEngine.Vector2(hit.point.x, hit.point.y);
                            UpdateHandle();
                        }
                        else
                            if (!(hit.point.y >= handleTouchPosition.y))
                            {
                                handleRotationQuotient += handleRotationIncrement * handleTouchMultiplier;
                                handleTouchPosition = new UnityEngine.Vector2(hit.point.x, hit.point.y);
                                UpdateHandle();
                            }
                    }
                    else
                        if (quadrant == 3)
                        {
                            if (!(hit.point.x >= handleTouchPosition.x))
                            {
                                handleRotationQuotient += handleRotationIncrement * handleTouchMultiplier;
                                handleTouchPosition = new UnityEngine.Vector2(hit.point.x, hit.point.y);
                                UpdateHandle();
                            }
                            else
                                if (!(hit.point.y <= handleTouchPosition.y))
                                {
                                    handleRotationQuotient += handleRotationIncrement * handleTouchMultiplier;
                                    handleTouchPosition = new UnityEngine.Vector2(hit.point.x, hit.point.y);
                                    UpdateHandle();
                                }
                        }
                        else
                            if (quadrant == 4)
                                if (!(hit.point.x <= handleTouchPosition.x))
                                {
                                    handleRotationQuotient += handleRotationIncrement * handleTouchMultiplier;
                                    handleTouchPosition = new UnityEngine.Vector2(hit.point.x, hit.point.y);
                                    UpdateHandle();
                                }
                                else
                                    if (!(hit.point.y <= handleTouchPosition.y))
                                    {
                                        handleRotationQuotient += handleRotationIncrement * handleTouchMultiplier;
                                        handleTouchPosition = new UnityEngine.Vector2(hit.point.x, hit.point.y);
                                        UpdateHandle();
                                    }
            }

            // Tilt works only when not zoomed in and with a magazine attached. The first contact
            // also starts turning the handle at multiplier 2 through triggerHeldDown.
            if (hit.collider.name == "TiltControl" && !zoomedIn && ammoAttached)
            {
                if (!tiltControlTouched)
                {
                    tiltControlOriginalPosition = hit.point.y;
                    tiltControlTouched = true;
                    triggerHeldDown = true;
                    handleTouchMultiplier = 2;
                }

                tiltControlCurrentPosition = hit.point.y;
                tiltControlOffset = tiltControlCurrentPosition - tiltControlOriginalPosition;
                // The vertical drag is scaled by 250 into degrees. A 0.1-unit drag gives 25
                // degrees and is applied; 0.2 gives 50, which is outside the range, so the gun
                // keeps its last tilt.
                tiltControlAdjustedOffset = tiltControlOffset * 250;

                // Only values strictly between -40 and 30 are written, which limits the tilt to
                // that range.
                if (!(tiltControlAdjustedOffset <= -40))
                    if (!(tiltControlAdjustedOffset >= 30))
                    {
                        float tilt = tiltControlAdjustedOffset;
                        UnityEngine.Vector3 tiltAngles = gunBodyTransform.localEulerAngles;
                        tiltAngles.z = tilt;
                        gunBodyTransform.localEulerAngles = tiltAngles;
                    }
            }

            // Magazine dragging. The first contact records the touch and the magazine position and
            // hides the tripod colliders. On a new magazine, it also marks that magazine as
            // touched so it can fall later.
            if (hit.collider.name == "AmmoControl")
            {
                if (!ammoControlTouched)
                {
                    ammoControlTouched = true;
                    ammoControlOriginalPosition = new UnityEngine.Vector2(hit.point.x, hit.point.y);
                    ammoCrateReturnPosition = new UnityEngine.Vector2(ammoTransform.localPosition.x, ammoTransform.localPosition.y);
                    tripodColliders.SetActiveRecursively(false);
                
                    if(newAmmoOnscreen)
                        newAmmoTouchedOnce = true;
                }

                ammoControlCurrentPosition = new UnityEngine.Vector2(hit.point.x, hit.point.y);
                // Drag offsets are scaled by 10 from world hit units into the magazine's local
                // units.
                ammoControlOffset = new UnityEngine.Vector2((ammoControlCurrentPosition.x - ammoControlOriginalPosition.x) * 10, (ammoControlCurrentPosition.y - ammoControlOriginalPosition.y) * 10);

                // An attached magazine can only be lifted, never pushed down. Lifting it above
                // local y 1 detaches it, plays the detach sound and empties the clip.
                if (ammoAttached)
                {
                    if (!(ammoControlOffset.y <= 0))
                    {
                        float liftY = ammoCrateReturnPosition.y + ammoControlOffset.y;
                        UnityEngine.Vector3 cratePosition = ammoTransform.localPosition;
                        cratePosition.y = liftY;
                        ammoTransform.localPosition = cratePosition;
                    }

                    if (!(ammoTransform.localPosition.y <= 1f))
                        if (ammoAttached)
                        {
                            ammoAttached = false;
                            audio.PlayOneShot(ammoDetach);
                            ammo = 0;
                            UpdateClip();
                        }
                }
                else
                    if (ammoOnscreen)
                    {
                        // A detached magazine follows the finger with x mirrored and a fixed
                        // depth, and tilts by 22.5 degrees per unit above y 1, clamped to 0 to 45.
                        // At y 2 that is 22.5 degrees.
                        ammoTransform.localPosition = new UnityEngine.Vector3(ammoCrateReturnPosition.x - ammoControlOffset.x, ammoCrateReturnPosition.y + ammoControlOffset.y, -0.0358f);
                        float crateTilt = UnityEngine.Mathf.Clamp((ammoTransform.localPosition.y - 1) * 22.5f, 0, 45);
                        UnityEngine.Vector3 crateAngles = ammoTransform.localEulerAngles;
                        crateAngles.z = crateTilt;
                        ammoTransform.localEulerAngles = crateAngles;
                    }
                    else
                        if (newAmmoOnscreen)
                        {
                            // A new magazine attaches when dragged into the zone x 0.8 to 1.5 and
                            // y 0.8 to 1.2, with all bounds exclusive. It then refills to 50 and
                            // plays the short attach animation.
                            ammoTransform.localPosition = new UnityEngine.Vector2(ammoCrateReturnPosition.x - ammoControlOffset.x, ammoCrateReturnPosition.y + ammoControlOffset.y);

                            if (!(ammoTransform.localPosition.x <= 0.8f))
                                if (!(ammoTransform.localPosition.x >= 1.5f))
                                    if (!(ammoTransform.localPosition.y <= 0.8f))
                                        if (!(ammoTransform.localPosition.y >= 1.2f))
                                            if (!ammoAttached)
                                            {
                                                audio.PlayOneShot(ammoAttach);
                                                ammoAttached = true;
                                                gunBody.animation.Play("AttachShort");
                                                newAmmoOnscreen = false;
                                                ammoOnscreen = true;
                                                ammo = 50;
                                            }
                        }
            }
        }
    }

    /// <summary>
    /// Plays the Appear animation 0.25 seconds after the magazine leaves, and 0.5 seconds later
    /// marks the new magazine on screen. It stays still until touched.
    /// </summary>
    public virtual System.Collections.IEnumerator GetNewAmmo()
    {
        yield return new UnityEngine.WaitForSeconds(0.25f);
        gunBody.animation.Play("Appear");
        yield return new UnityEngine.WaitForSeconds(0.5f);

        newAmmoOnscreen = true;
        newAmmoTouchedOnce = false;
    }

    /// <summary>
    /// Stores the step and updates the tutorial display. Step 1 places the hints in viewport
    /// coordinates for the current side, and picks the clockwise or anticlockwise handle arrow.
    /// Step 2 shows the reload text and clears the operating hints.
    /// </summary>
    public virtual void TutorialStep(int newStep)
    {
        tutorialStep = newStep;
        int step = tutorialStep;

        if (step == 1)
        {
            if (viewNormal)
            {
                tutorialText.guiTexture.texture = tutorialStep1a;
                TutorialHandle.transform.position = new UnityEngine.Vector3(0.1778739f, 0.5071098f, 1);
                TutorialUpDown.transform.position = new UnityEngine.Vector3(0.0537f, 0.3153f, 1);
                TutorialLever.transform.position = new UnityEngine.Vector3(0.4029408f, 0.6212499f, 1);
                TutorialHandle.guiTexture.texture = tutorialClockWise;
            }
            else
            {
                tutorialText.guiTexture.texture = tutorialStep1b;
                TutorialHandle.transform.position = new UnityEngine.Vector3(0.8223942f, 0.5071098f, 1);
                TutorialUpDown.transform.position = new UnityEngine.Vector3(0.7959f, 0.3153f, 1);
                TutorialLever.transform.position = new UnityEngine.Vector3(0.491892f, 0.642492f, 1);
                TutorialHandle.guiTexture.texture = tutorialAntiClockWise;
            }

            // With the lever closed, the handle hint fades in; with it open, the tilt hint does.
            // The lever hint fades in either way.
            if (isTutorialOn)
            {
                if (!canPivot)
                {
                    if(!TutorialHandle.enabled)
                        StartCoroutine(FadeIn(TutorialHandle));
                }
                else
                    if(!TutorialUpDown.enabled)
                        StartCoroutine(FadeIn(TutorialUpDown));
                    
                if(!TutorialLever.enabled)
                    StartCoroutine(FadeIn(TutorialLever));
            }
        }
        else if (step == 2)
        {
            // Only the text changes here. The lever hint stays visible, while the handle and tilt
            // hints fade out.
            tutorialText.guiTexture.texture = tutorialStep2;

            if (isTutorialOn)
            {
                if(TutorialHandle.enabled)
                    StartCoroutine(FadeOut(TutorialHandle));

                if(TutorialUpDown.enabled)
                    StartCoroutine(FadeOut(TutorialUpDown));
            }
        }
    }

    /// <summary>
    /// Enables the texture at alpha 0 and raises it by 0.025 per rendered frame to about 0.5, over
    /// roughly 20 frames. It then sets exactly 0.5 to remove float drift.
    /// </summary>
    public virtual System.Collections.IEnumerator FadeIn(UnityEngine.GUITexture fadeIn)
    {
        int startAlpha = 0;
        UnityEngine.Color color = fadeIn.color;
        color.a = startAlpha;
        fadeIn.color = color;
        fadeIn.guiTexture.enabled = true;

        for (float alpha = 0; alpha < 0.5f; alpha += 0.025f) 
        {
            color = fadeIn.color;
            color.a = alpha;
            fadeIn.color = color;
            yield return null;
        }

        float endAlpha = 0.5f;
        color = fadeIn.color;
        color.a = endAlpha;
        fadeIn.color = color;
    }

    /// <summary>
    /// Lowers alpha from 0.5 by 0.025 per frame, disables the texture, then resets alpha to 0.5.
    /// Callers test enabled to decide whether a fade is needed.
    /// </summary>
    public virtual System.Collections.IEnumerator FadeOut(UnityEngine.GUITexture fadeOut)
    {
        UnityEngine.Color color;

        for (float alpha = 0.5f; alpha > 0; alpha -= 0.025f) 
        {
            color = fadeOut.color;
            color.a = alpha;
            fadeOut.color = color;
            yield return null;
        }

        fadeOut.guiTexture.enabled = false;
        float resetAlpha = 0.5f;
        color = fadeOut.color;
        color.a = resetAlpha;
        fadeOut.color = color;
    }

    /// <summary>
    /// Looks up the camera control and muzzle animation components that the rest of the class uses.
    /// It deactivates the muzzle flash until Flash turns it on.
    /// </summary>
    public virtual void Main()
    {
        cameraControlScript = mainCamera.GetComponent(typeof(GatlingCameraControl)) as GatlingCameraControl;
        newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
        newMuzzleFlash.active = false;
    }
}
