/*
 * Drives an interactive rifle scene from pointer, key and accelerometer input. Update moves the
 * camera toward an offset built from shared fields, then reads presses and releases and routes
 * each press either to screen-space GUI hit tests or, through physics raycasts, to named colliders
 * on the gun. Firing, reloading, slide, stock, bipod, lever and grenade actions run as coroutines
 * that coordinate through flags such as isBusy, isFiring, zooming and movingToOtherSide, and
 * through the shared ammo count that UpdateClip mirrors onto the magazine indicator. viewNormal
 * picks between each part and its OtherSide twin, so every toggle must switch the renderer that
 * matches the current view. Main must resolve cameraControlScript before Update runs,
 * cacheReturnPosition fills in slide and magazine positions 0.2 seconds after Start, and
 * PlayerPrefs carries the thumbstick direction and scene load flags across runs.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class HKG3Constructor : MonoBehaviour
{
	/// <summary>
	/// Set in Start when the "testSas" preference is 1. It gates ToggleModel in CheckModel and
	/// decides whether ChooseAccessories opens the rail menu or the limited scope and silencer
	/// options.
	/// </summary>
	public bool hasSasWeaponPack;

	public GameObject gunBody;

	public GameObject slide;

	public GameObject knife;

	public GameObject innerBarrel;

	public GameObject innerChamber;

	public GameObject grenade;

	public GameObject grenadeReverse;

	public GameObject grenadeProjectile;

	public GameObject grenadeProjectileReverse;

	public GameObject explosion;

	public GameObject flash;

	public GameObject laserBeam;

	public GameObject laserBeamOtherSide;

	public GameObject newMuzzleFlash;

	public GameObject clipFull;

	/// <summary>
	/// Shown instead of clipFull while the reverse side is in view; ToggleOtherSide swaps the two
	/// renderers.
	/// </summary>
	public GameObject magazineOtherSide;

	public GameObject trigger;

	public GameObject triggerOtherSide;

	public GameObject stockPole;

	public GameObject stockPoleOtherSide;

	public GameObject stockBase;

	public GameObject stockBaseOtherSide;

	public GameObject suppressor;

	public GameObject suppressorOtherSide;

	public GameObject ironSights;

	public GameObject grenadeSlide;

	public GameObject grenadeSlideBack;

	public GameObject gunBack;

	public GameObject grenadeSlideOtherSide;

	public GameObject fireModeSwitch;

	public GameObject fireModeSwitchOtherSide;

	public GameObject slideOtherSide;

	public GameObject chamberFront;

	public GameObject chamberFrontOtherSide;

	public GameObject topRail;

	public GameObject topRailOtherSide;

	public GameObject leverClosed;

	public GameObject leverOpen;

	/// <summary>
	/// PullLever and ReleaseLever index entries 0 through 4 directly, so the array needs at least
	/// five objects.
	/// </summary>
	public GameObject[] leverFrames;

	public GameObject clampFront;

	public GameObject clampBack;

	public GameObject clampFrontOtherSide;

	public GameObject lowerRail;

	public GameObject lowerRailOtherSide;

	public GameObject fixedStock;

	public GameObject fixedStockOtherSide;

	public GameObject rearSights;

	public GameObject rearSightsOtherSide;

	public GameObject grip;

	public GameObject gripOtherSide;

	public GameObject bipodDown;

	public GameObject bipodDownOtherSide;

	public GameObject bipodUp;

	public GameObject bipodUpOtherSide;

	/// <summary>
	/// FoldBipod shows entries 0 up to Length-2 and then reads entry i-1, so this array needs at
	/// least two entries; UnfoldBipod walks it from the last entry down to 0.
	/// </summary>
	public GameObject[] bipodFrames;

	/// <summary>
	/// Mirror of bipodFrames for the reverse view. UnfoldBipod sizes its reverse-side loop by
	/// bipodFrames.Length, so the two arrays are expected to have the same length.
	/// </summary>
	public GameObject[] bipodFramesOtherSide;

	public GameObject greenHandle;

	public GameObject greenHandleOtherSide;

	/// <summary>
	/// True selects the configuration in which ToggleScope only toggles the large sights with their
	/// clamps, and ToggleModel strips every rail accessory when returning to it. Start clears it
	/// when the "LoadAG3F2" preference is 1.
	/// </summary>
	public bool fixedStockAttached = true;

	public bool gripAttached;

	public bool largeSightsAttached;

	public bool ACOGSightsAttached;

	public bool redDotSightsAttached;

	public bool bipodAttached;

	/// <summary>
	/// ToggleBipod sets this back to true on both attach and detach, so a freshly attached bipod
	/// always starts folded down.
	/// </summary>
	public bool bipodIsDown = true;

	/// <summary>
	/// Guard that stops SlideTouch from starting a second fold or unfold while the frame animation
	/// is still running.
	/// </summary>
	public bool bipodIsMoving;

	public GameObject grenadeLauncher;

	public GameObject grenadeLauncherOtherSide;

	public GameObject grenadeLauncherClip;

	public GameObject grenadeLauncherClipOtherSide;

	public GameObject grenadeSights;

	public GameObject grenadeSightsOtherSide;

	public GameObject grenadeSightsFlipUp;

	public GameObject ACOGSights;

	public GameObject ACOGSightsOtherSide;

	public GameObject redDotSights;

	public GameObject redDotSightsOtherSide;

	public GameObject largeSights;

	public GameObject largeSightsOtherSide;

	public GameObject stockClasp;

	public GameObject stockClaspOtherSide;

	public GameObject stockClaspButton;

	public GameObject stockClaspButtonOtherSide;

	public GameObject infared;

	public GameObject infaredOtherSide;

	public GameObject torch;

	public GameObject torchOtherSide;

	public GameObject laser;

	public GameObject laserOtherSide;

	public GameObject barrel;

	public GameObject barrelLight;

	public GameObject barrelLightGrenade;

	public GameObject silencerLight;

	public GameObject torchGlow;

	public GameObject torchGlowOtherSide;

	public GameObject magazineBullet;

	public GameObject magazineCollider;

	public BoxCollider magazineBoxCollider;

	public GameObject otherColliders;

	public GameObject slideColliderControl;

	public GameObject grenadeSlideControlCollider;

	public Transform GrenadeSlideTransform;

	public Camera mainCamera;

	/// <summary>
	/// Screen position captured on mouse-down. Every Check method hit-tests this stored point, not
	/// the live pointer, so all checks in one press agree on where the tap landed.
	/// </summary>
	private Vector3 fingerPos = default(Vector3);

	/// <summary>
	/// Stays false until the first mouse-button release. That release only sets this flag, so the
	/// press that opened the scene is ignored and input handling starts with the next press.
	/// </summary>
	public bool firstTouch;

	/// <summary>
	/// Set by CheckSettings when the settings tab is tapped inside the accessories menu.
	/// ToggleSettings uses it to go back to the settings panel instead of closing everything, then
	/// clears it.
	/// </summary>
	public bool backToSettings;

	/// <summary>
	/// True while the rail chooser is showing. Update then routes taps to the three rail buttons;
	/// otherwise the active rail's own toggles receive the taps.
	/// </summary>
	public bool isRailMenu;

	/// <summary>
	/// These three rail flags record which rail sub-menu is open, so that Update sends taps to
	/// ToggleTopRail, ToggleMidRail or ToggleBottomRail. The back button and ToggleSettings clear
	/// all three.
	/// </summary>
	public bool topRailActive;

	public bool midRailActive;

	public bool botRailActive;

	public GameObject otherSideGUI;

	public GameObject topMenuGUI;

	public GameObject railOptions;

	public GameObject accessoriesBackButton;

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

	public GameObject GUIControlAccTopRail;

	public GameObject GUIControlAccMidRail;

	public GameObject GUIControlAccBotRail;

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

	public GameObject modelGUI;

	public Texture2D g3a3Texture;

	public Texture2D ag3f2Texture;

	public GameObject bipodGUI;

	public Texture2D bipodAttachedTexture;

	public Texture2D bipodDetachedTexture;

	public GameObject gripGUI;

	public Texture2D gripAttachedTexture;

	public Texture2D gripDetachedTexture;

	public GameObject scopeGUI;

	public Texture2D scopeTexture;

	public Texture2D ACOGTexture;

	public Texture2D redDotTexture;

	public Texture2D nothingTexture;

	public GameObject scopeGUILimited;

	public Texture2D scopeAttachedTexture;

	public Texture2D scopeDetachedTexture;

	public GameObject laserGUI;

	public Texture2D laserAttachedTexture;

	public Texture2D laserDetachedTexture;

	public GameObject torchGUI;

	public Texture2D torchAttachedTexture;

	public Texture2D torchDetachedTexture;

	public GameObject knifeAttachedGUI;

	public GameObject switchIndicator;

	public Texture2D switchAuto;

	public Texture2D switchSemi;

	public Texture2D switchSafe;

	public GameObject grenadeButtonGUI;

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
	/// Current step within the active tutorial group, 1 to 4. AnimateArrow keeps looping only while
	/// this stays at the step it started with.
	/// </summary>
	public int tutorialStep = 1;

	/// <summary>
	/// 1 selects the rifle tutorial and 2 the grenade tutorial. Several actions only advance the
	/// tutorial while the group is 1.
	/// </summary>
	public int tutorialGroup = 1;

	public bool isTutorialOn;

	public bool arrowAnimating;

	public bool arrow2Animating;

	/// <summary>
	/// Screen x that AnimateArrow eases the tutorial arrow toward. TutorialStep sets it separately
	/// for each step and each view side.
	/// </summary>
	public float arrowDestination;

	/// <summary>
	/// Cleared by rifle tutorial step 3. The next FireGun sets it and fades out the trigger hint,
	/// so the hint disappears after the first shot of that step.
	/// </summary>
	public bool firstBulletFired;

	public Transform cameraTransform;

	public GUITexture clipIndicator;

	public Texture2D ammoBump;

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
	/// downX and downY hold the pixel position of the latest press. CheckKnife, CheckTutorial556,
	/// CheckTutorialGrenade and CheckFireMode test them against fixed pixel rectangles.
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

	public AudioClip grenadeSlideOpenSound;

	public AudioClip grenadeSlideCloseSound;

	public AudioClip grenadeLoadSound;

	public AudioClip grenadeFireSound;

	public AudioClip grenadeExplodeSound;

	public AudioClip laserBeamOnSound;

	public AudioClip laserBeamOffSound;

	public AudioClip stockSlideSound;

	public AudioClip bipodFoldSound;

	public AudioClip bipodUnfoldSound;

	/// <summary>
	/// True from a press on the fire button or trigger collider until the next release.
	/// CheckAutoFire stops a burst once it clears, and FixedUpdate will not fire from a shake while
	/// it is set.
	/// </summary>
	public bool triggerHeldDown;

	/// <summary>
	/// Set for 0.11 s after every release. A press inside that window does not resync
	/// currentTapReference, so ConstantFireTimer sees a mismatch and no automatic burst continues
	/// from that press.
	/// </summary>
	public bool autoFireHold;

	public bool isSettingsMenu;

	public bool isAccessoriesMenu;

	public bool isSwiping;

	/// <summary>
	/// Set for 0.2 s by triggerHold after an automatic-mode shot, or for 0.08 s by SlowTriggerHold
	/// after a trigger-collider shot in other modes. It blocks new shots, shake fire, Reload and
	/// CheckColliders meanwhile.
	/// </summary>
	public bool isFiring;

	/// <summary>
	/// Held for one frame by ToggleSettings and for the whole reload animation by Reload. While
	/// set, FireFromButton, the trigger collider and CheckSettings do nothing.
	/// </summary>
	public bool isBusy;

	/// <summary>
	/// True while a drag on the slide collider is in progress. The release branch of Update uses it
	/// to play the let-go sound, chamber a round and snap the slide back.
	/// </summary>
	public bool userSliding;

	public bool triggerSliding;

	/// <summary>
	/// Whether a round sits in the chamber. Firing needs it; the slide release sets it when ammo
	/// remains, and firing with ammo at 0 clears it.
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

	public bool grenadeOnScreen = true;

	public bool canChangeTutorial = true;

	public bool zooming;

	public bool zoomedIn;

	public bool zoomedOut;

	public bool manualExplosionReturn;

	public bool isSlowMo;

	public bool slideOffsetCalc;

	public bool GrenadeSlideOffsetCalc;

	public bool triggerOffsetCalc;

	/// <summary>
	/// Latched once per slide pull when slideCalc goes below -0.039, so the pull-back sound,
	/// tutorial step and round ejection happen only once. Cleared on release.
	/// </summary>
	public bool hammerSoundHasTriggered;

	/// <summary>
	/// When set, a shake or a tap on reload runs Bump instead of firing or reloading, and a shot
	/// with unlimited ammo also clears chambered.
	/// </summary>
	public bool needsBump;

	/// <summary>
	/// Picks the BumpToplock animation over Bump. The slide release clears it along with
	/// topLockOffset.
	/// </summary>
	public bool topLock;

	public bool grenadeSlideOpen;

	public bool grenadeLoadingAuto;

	public bool grenadeChambered;

	public bool grenadeSlideOpenFull;

	public bool grenadeSlideClosedFull = true;

	/// <summary>
	/// True for the whole ToggleOtherSide coroutine. It blocks another side switch and every slide,
	/// magazine, stock and bipod drag while the view flips.
	/// </summary>
	public bool movingToOtherSide;

	public bool stockTouched;

	/// <summary>
	/// Finger x when a stock or bipod drag began. Both controls share it and stockTouched, so a
	/// drag moves whichever part it started on by 0.025 in either direction.
	/// </summary>
	public float stockTouchOriginal;

	public bool stockExtended = true;

	public bool stockMoving;

	public bool grenadeSightsTouched;

	public Vector2 grenadeSightsTouchPosition;

	public float grenadeSightsOffset;

	public float grenadeSightsCurrentRotation;

	public Transform grenadeSightsTransform;

	public bool laserAttached = true;

	public bool infaredAttached = true;

	public bool torchAttached = true;

	public bool silencerAttached = true;

	public bool grenadeAttached = true;

	public bool laserBeamOn;

	public bool torchOn;

	public bool leverIsClosed = true;

	public bool leverMoving;

	public bool viewNormal = true;

	/// <summary>
	/// z part of the camera offset: 0 on the front view, 3.5 on the reverse view, and 1.72 as a
	/// midway target during the first 0.25 s of a flip.
	/// </summary>
	public float viewDifferentOffset;

	/// <summary>
	/// Extra camera height used only during a side flip, 0.175 at the start and 0 once the flip
	/// completes.
	/// </summary>
	public float viewHeightJumpOffset;

	/// <summary>
	/// Rounds left in the magazine, 0 to 20; the chambered round is tracked separately by
	/// chambered. UpdateClip shows no indicator texture for values outside 0 to 20.
	/// </summary>
	public int ammo = 20;

	public int zoomDirection;

	public int zoomPivot;

	public int triggerTapReference;

	public int currentTapReference;

	/// <summary>
	/// Selector state cycled by ToggleFireMode as 0, 1, 2, 3 and back to 0. Mode 0 runs
	/// ConstantFireTimer for automatic fire and mode 2 refuses to fire.
	/// </summary>
	public int fireMode;

	/// <summary>
	/// Slot 1 to 8 for the next ejected object. EjectShell and EjectBullet share it, so a spent
	/// shell and an unfired round never use the same slot number back to back.
	/// </summary>
	public int ejectShellReference = 1;

	public int ejectBulletReference = 1;

	/// <summary>
	/// World x where the finger first hit the slide during this drag. SlideTouch subtracts it so
	/// the slide moves by the finger's travel rather than jumping to the finger.
	/// </summary>
	public float slideOffset;

	public Vector2 slideTouchPosition;

	public float slideCalc;

	/// <summary>
	/// Resting world x of the slide, cached by cacheReturnPosition. The release branch of Update
	/// snaps the slide back to it.
	/// </summary>
	public float slideReturnPosition;

	public float GrenadeSlideOffset;

	public float GrenadeSlideCalc;

	public float GrenadeSlideReturnPosition;

	public float GrenadeSlideCurrentPosition;

	public float triggerOffset;

	public float triggerCalc;

	public float triggerReturnPosition;

	/// <summary>
	/// 1 in normal time and 0.25 in slow motion. Waits are multiplied by it so they keep their
	/// real-time length: with timeScale 0.25, WaitForSeconds(0.016 * 0.25) lasts about 0.016 real
	/// seconds. Lerp factors are divided by it for the same reason.
	/// </summary>
	public float slowMoFactor;

	public float inputAcceleration;

	/// <summary>
	/// These three fields hold a low-pass filtered copy of each accelerometer axis. FixedUpdate
	/// compares raw input against them to detect a shake.
	/// </summary>
	public float myAccelerometer1;

	public float myAccelerometer2;

	public float myAccelerometer3;

	/// <summary>
	/// Time of the last shake that passed the threshold; shakes less than 0.5 s later are ignored.
	/// </summary>
	public float lastTime;

	public float topLockOffset;

	public float animationFrameTime;

	/// <summary>
	/// Camera x offset of 4.5 while following a fired grenade, 0 otherwise.
	/// </summary>
	public float grenadeFollowOffset;

	/// <summary>
	/// Camera x offset of 0.05 with the silencer on, added into the camera target by Update.
	/// </summary>
	public float silencerOffset;

	/// <summary>
	/// Camera x offset of 0.05 while the stock is collapsed. ToggleModel clears it and shifts the
	/// camera back when returning to the fixed stock.
	/// </summary>
	public float stockOffset;

	/// <summary>
	/// Lerp speed for the camera in Update: 25 normally, 3 while following a grenade so the camera
	/// trails the projectile slowly.
	/// </summary>
	public float smoothing = 25f;

	/// <summary>
	/// Camera position captured in Start. Every camera target in this class is this position plus
	/// the offset fields.
	/// </summary>
	public Vector3 originalCameraPosition;

	/// <summary>
	/// True from the first frame a drag hits the magazine until release. While set, SlideTouch
	/// keeps driving the magazine even if the ray no longer hits its collider.
	/// </summary>
	public bool ammoControlTouched;

	public float ammoControlOriginalPosition;

	public float ammoControlCurrentPosition;

	public bool ammoAttached = true;

	public float ammoControlOffset;

	public float ammoControlAdjustedOffset;

	/// <summary>
	/// Resting local y of the attached magazine, cached after Start. Dragging offsets from it, and
	/// releasing an attached magazine restores it.
	/// </summary>
	public float ammoCrateReturnPosition;

	/// <summary>
	/// True while the detached old magazine is still on screen and falling.
	/// </summary>
	public bool ammoOnscreen = true;

	/// <summary>
	/// True once GetNewAmmo has brought a fresh magazine on screen for the player to guide into the
	/// gun.
	/// </summary>
	public bool newAmmoOnScreen;

	public Transform ammoTransform;

	/// <summary>
	/// Extra fall distance per frame for a dropped magazine. It grows by 0.015 each frame and is
	/// reset to 0 once the magazine leaves the screen.
	/// </summary>
	public float ammoAcceleration;

	public bool ammoNeedsGuiding;

	/// <summary>
	/// Local position that a grabbed new magazine is dragged relative to. It is overwritten with
	/// the current position at the start of every grab.
	/// </summary>
	public Vector3 newAmmoReturnPosition;

	public float ammoControlOriginalPositionX;

	public float ammoControlCurrentPositionX;

	public float ammoControlOffsetX;

	/// <summary>
	/// Set when a new magazine is first grabbed. Only after that does Update let the new magazine
	/// fall when released.
	/// </summary>
	public bool newAmmoTouchedOnce;

	/// <summary>
	/// True while a reload or new-magazine delivery is in progress.
	/// </summary>
	public bool gettingAmmo;

	public HKG3CameraControl cameraControlScript;

	public AnimatedTextureUV newMuzzleAnimationScript;

	public float speed = 5f;

	public Vector3 swipeVector = Vector3.zero;

	public float deceleration = 0.8f;

	public GameObject shell1;

	public GameObject shell2;

	public GameObject shell3;

	public GameObject shell4;

	public GameObject shell5;

	public GameObject shell6;

	public GameObject shell7;

	public GameObject shell8;

	public GameObject bullet1;

	public GameObject bullet2;

	public GameObject bullet3;

	public GameObject bullet4;

	public GameObject bullet5;

	public GameObject bullet6;

	public GameObject bullet7;

	public GameObject bullet8;

	public bool touchPadInUse;

	public bool touchPadHidden = true;

	/// <summary>
	/// Pool of sources for gunshots, used round-robin by Flash so overlapping shots do not cut each
	/// other off.
	/// </summary>
	public AudioSource[] soundMaker;

	public AudioSource[] shellSoundMaker;

	private int soundEmitter;

	private int shellSoundEmitter;

	/// <summary>
	/// When the app pauses, sets a 120000 ms continue-session window on the analytics library and
	/// ends the session; resuming starts it again.
	/// </summary>
	public virtual void OnApplicationPause(bool paused)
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

	/// <summary>
	/// Looks up menu objects by hierarchy path and loads menu textures from Resources. Start reads
	/// several of these, so the lookups must finish first, and any missing path leaves a null that
	/// later calls will dereference.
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
		GUIControlAccessoriesTab = GameObject.Find("GUIControl/GUIControl-AccessoriesTab");
		GUIControlSettingsTab = GameObject.Find("GUIControl/GUIControl-SettingsTab");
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
		// Locks the screen to landscape, which the fixed pixel rectangles in CheckKnife,
		// CheckTutorial556 and the others assume.
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		// Base for every camera target. It has to be read before any offset is applied.
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		ammo = 20;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// The slide and magazine positions are read 0.2 s later, not here.
		StartCoroutine_Auto(cacheReturnPosition());
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		// PlayerPrefs.GetFloat returns 0 when the key is unset, so on first run this falls into
		// the regular branch. Only a stored -1 selects inverted.
		float thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		if (thumbstickDirection == -1f)
		{
			Debug.Log("Using Inverted Thumbstick");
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
		// Parents the laser beam to the gun body so it follows the gun's firing animations.
		laserBeam.transform.parent = gunBody.transform;
		// The "LoadAG3F2" flag is consumed once: it is reset to 0 after applying the stripped-down
		// configuration, so the next scene load starts with the fixed stock again.
		if (PlayerPrefs.GetInt("testSas") == 1)
		{
			hasSasWeaponPack = true;
			if (PlayerPrefs.GetInt("LoadAG3F2") == 1)
			{
				fixedStockAttached = false;
				gripAttached = true;
				ACOGSightsAttached = true;
				bipodGUI.guiTexture.texture = bipodDetachedTexture;
				gripGUI.guiTexture.texture = gripAttachedTexture;
				modelGUI.guiTexture.texture = ag3f2Texture;
				scopeGUI.guiTexture.texture = ACOGTexture;
				ACOGSights.renderer.enabled = true;
				stockPole.renderer.enabled = true;
				stockBase.renderer.enabled = true;
				stockClasp.renderer.enabled = true;
				stockClaspButton.renderer.enabled = true;
				lowerRail.renderer.enabled = true;
				topRail.renderer.enabled = true;
				greenHandle.renderer.enabled = false;
				fixedStock.renderer.enabled = false;
				grip.renderer.enabled = true;
				PlayerPrefs.SetInt("LoadAG3F2", 0);
			}
			modelGUI.guiTexture.enabled = true;
		}
		// Resets any slow motion carried over, keeping Time.timeScale and slowMoFactor in step.
		Time.timeScale = 1f;
		slowMoFactor = 1f;
	}

	/// <summary>
	/// Waits 0.2 s so the scene has settled before it samples the slide's resting x and the
	/// magazine's resting local y. A release before then would snap the slide to x 0, the field's
	/// default.
	/// </summary>
	public virtual IEnumerator cacheReturnPosition()
	{
		yield return new WaitForSeconds(0.2f);
		slideReturnPosition = slide.transform.position.x;
		ammoTransform = clipFull.transform;
		// Parents the magazine collider to the magazine so the collider travels with it while it
		// is dragged or falls.
		magazineCollider.transform.parent = ammoTransform;
		ammoCrateReturnPosition = ammoTransform.localPosition.y;
		// Default start point for a new magazine; it is replaced by the magazine's actual position
		// the first time it is grabbed.
		newAmmoReturnPosition = new Vector3(-2.52f, -0.841f, -0.11f);
	}

	public virtual void FixedUpdate()
	{
		// Exponential moving average: each step keeps 90 % of the old filtered value and takes 10
		// % of the new reading. Subtracting it from the raw reading below leaves only fast
		// changes.
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
		// Each delta subtracts its own axis's filtered value.
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		// Length of the fast-change vector. For example a sudden jolt of 3 on x, with the filtered
		// value near 0, gives about 3 and clears the 2.2 threshold.
		float shakeStrength = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
		// A shake counts only when the strength is at least 2.2 and more than 0.5 s have passed
		// since the last one.
		if (!(shakeStrength < 2.2f) && !(Time.time <= lastTime + 0.5f))
		{
			// A shake fires like the fire button, unless a bump is pending or a shot, busy action
			// or held trigger is already in progress.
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

	public virtual void Update()
	{
		// Copies the touch pad state each frame so the rest of this class can read it without
		// going through the camera script.
		touchPadInUse = cameraControlScript.moveTouchPad.touchPadInUse;
		touchPadHidden = cameraControlScript.moveTouchPad.touchPadHidden;
		// The target camera position is originalCameraPosition plus (grenadeFollowOffset +
		// silencerOffset + stockOffset, viewHeightJumpOffset, viewDifferentOffset). At 60 fps with
		// smoothing 25 each frame closes about 42 % of the gap, since 0.0167 times 25 is about
		// 0.42.
		if (!zoomedIn)
		{
			if (!silenced)
			{
				if (mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset + stockOffset + silencerOffset, 0f, viewDifferentOffset))
				{
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset + silencerOffset + stockOffset, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * smoothing);
				}
			}
			else if (!followingGrenade)
			{
				// With the silencer on and no grenade to follow, only z is eased, so the
				// silencer's x offset comes from AdjustCameraBy rather than from this loop.
				if (!RuntimeServices.EqualityOperator(mainCamera.transform.position.z, originalCameraPosition + new Vector3(0f, 0f, viewDifferentOffset)))
				{
					// Dividing by slowMoFactor cancels the shortened deltaTime under timeScale
					// 0.25, so the camera eases at the same real-time speed.
					float targetZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25f / slowMoFactor);
					Vector3 position = cameraTransform.position;
					position.z = targetZ;
					cameraTransform.position = position;
				}
			}
			else if (mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset + stockOffset + silencerOffset, 0f, viewDifferentOffset))
			{
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset + silencerOffset + stockOffset, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * smoothing);
			}
		}
		else if (!(mainCamera.transform.position.z == originalCameraPosition.z + viewDifferentOffset))
		{
			float targetZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25f / slowMoFactor);
			Vector3 position = cameraTransform.position;
			position.z = targetZ;
			cameraTransform.position = position;
		}
		// Escape returns to gun selection through the "Loading" scene, which reads the "LoadLevel"
		// preference written just before.
		if (Input.GetKeyUp(KeyCode.Escape) && firstTouch)
		{
			Time.timeScale = 1f;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			GetComponent<AudioSource>().PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		if (Input.GetKeyUp(KeyCode.Menu) && firstTouch)
		{
			GetComponent<AudioSource>().PlayOneShot(menuSound1);
			StartCoroutine_Auto(ToggleSettings());
		}
		// A detached magazine that is not held falls faster each frame: 0.05, then 0.065, then
		// 0.08 and so on. Once its local y goes below -7 it is off screen and a new one is
		// requested.
		if (!ammoAttached && ammoOnscreen)
		{
			if (!ammoControlTouched)
			{
				Vector3 localPosition = ammoTransform.localPosition;
				localPosition.y = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
				ammoTransform.localPosition = localPosition;
				ammoAcceleration += 0.015f;
			}
			if (!(ammoTransform.localPosition.y >= -7f))
			{
				ammoOnscreen = false;
				StartCoroutine_Auto(GetNewAmmo());
				ammoAcceleration = 0f;
			}
		}
		// A new magazine falls only after it has been grabbed and released. Once below -10 another
		// is requested and the grabbed flag resets.
		if (newAmmoOnScreen && !ammoAttached)
		{
			if (!ammoControlTouched && newAmmoTouchedOnce)
			{
				Vector3 localPosition = ammoTransform.localPosition;
				localPosition.y = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
				ammoTransform.localPosition = localPosition;
				ammoAcceleration += 0.015f;
			}
			if (!(ammoTransform.localPosition.y >= -10f))
			{
				newAmmoOnScreen = false;
				StartCoroutine_Auto(GetNewAmmo());
				ammoAcceleration = 0f;
				newAmmoTouchedOnce = false;
			}
		}
		// slideCalc is not clamped to the slide's visible travel, so it keeps falling as the
		// finger moves on, and the thresholds below stay reachable.
		if (userSliding)
		{
			// Pulling past -0.039 counts as a full pull: the sound plays once, the rifle tutorial
			// moves to step 2 or 4, and a round already chambered is ejected unfired.
			if (!(slideCalc >= -0.039f) && !hammerSoundHasTriggered)
			{
				GetComponent<AudioSource>().PlayOneShot(pullBack);
				hammerSoundHasTriggered = true;
				if (tutorialGroup == 1)
				{
					if (ammo > 0)
					{
						TutorialStep(1, 2);
					}
					else
					{
						TutorialStep(1, 4);
					}
				}
				if (chambered && !isFiring)
				{
					StartCoroutine_Auto(EjectBullet());
				}
			}
			// Pulling the slide past -0.16 while the stock is collapsed extends it automatically.
			if (!(slideCalc >= -0.16f) && !stockExtended && !stockMoving)
			{
				Debug.Log("AutoExtendStock");
				StartCoroutine_Auto(ExtendStock());
			}
		}
		// A press is routed by menu state: the gun view with its GUI buttons and collider raycast,
		// the accessories menu with or without rails, or the settings panel.
		if (Input.GetMouseButtonDown(0) && firstTouch)
		{
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			if (!isSettingsMenu)
			{
				CheckTutorial();
				CheckOtherSide();
				CheckZoom();
				CheckSettings();
				CheckModel();
				CheckFireButton();
				CheckReloadButton();
				// CheckColliders is a coroutine because some of its collider actions wait before
				// finishing.
				StartCoroutine_Auto(CheckColliders());
				if (isTutorialOn)
				{
					CheckTutorial556();
					CheckTutorialGrenade();
				}
			}
			else if (isAccessoriesMenu)
			{
				// The rail chooser exists only when the fixed stock is off. With the fixed stock
				// on, the accessories menu offers just the silencer and scope.
				if (!fixedStockAttached)
				{
					if (isRailMenu)
					{
						CheckTopRail();
						CheckMidRail();
						CheckBottomRail();
						CheckSettings();
						CheckCloseSettings();
						CheckBackToGunSelection();
					}
					else
					{
						if (botRailActive)
						{
							ToggleBottomRail();
						}
						if (midRailActive)
						{
							ToggleMidRail();
						}
						if (topRailActive)
						{
							ToggleTopRail();
						}
						CheckAccessoriesBack();
						CheckSettings();
						CheckCloseSettings();
						CheckBackToGunSelection();
					}
				}
				else
				{
					CheckSilencer();
					CheckScope();
					CheckSettings();
					CheckCloseSettings();
					CheckBackToGunSelection();
				}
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
		if (Input.GetMouseButtonUp(0))
		{
			if (firstTouch)
			{
				// Bumping triggerTapReference makes any pending ConstantFireTimer see a mismatch,
				// which ends an automatic burst on release.
				triggerTapReference++;
				triggerHeldDown = false;
				StartCoroutine_Auto(AutoFireHold());
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				if (!isSettingsMenu)
				{
					if (userSliding)
					{
						// Release volume scales with pull depth. slideCalc -0.04 gives 0.082,
						// clamped to 0.08, so full volume 1.0; slideCalc -0.01 gives 0.052 and
						// volume 0.65.
						float releaseVolume = -slideCalc + 0.042f;
						releaseVolume = Mathf.Clamp(releaseVolume, 0.02f, 0.08f);
						releaseVolume /= 0.08f;
						userSliding = false;
						GetComponent<AudioSource>().PlayOneShot(letGo, releaseVolume);
						topLock = false;
						topLockOffset = 0f;
						// A round is chambered only if the pull passed the hammer threshold and
						// ammo remains. Chambering takes that round from the magazine.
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
								if (tutorialGroup == 1)
								{
									TutorialStep(1, 3);
								}
							}
						}
						hammerSoundHasTriggered = false;
						// Only x is restored; y and z of the slide are never changed by the drag.
						Vector3 slidePosition = slide.transform.position;
						slidePosition.x = slideReturnPosition;
						slide.transform.position = slidePosition;
					}
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					slideOffsetCalc = false;
					stockTouched = false;
					// Restores the colliders that SlideTouch switched off at the start of a
					// magazine drag.
					otherColliders.SetActiveRecursively(true);
					magazineCollider.active = true;
					// A magazine that was only pulled part way snaps back to its rest height. The
					// box collider returns from its enlarged drag size in either case.
					if (ammoControlTouched)
					{
						if (ammoAttached)
						{
							Vector3 magazinePosition = ammoTransform.localPosition;
							magazinePosition.y = ammoCrateReturnPosition;
							ammoTransform.localPosition = magazinePosition;
						}
						magazineBoxCollider.size = new Vector3(0.09f, 0.12f, 0.05f);
					}
					ammoControlTouched = false;
					// A lever left open by PullLever during a reverse-side slide drag closes again
					// on release.
					if (!leverIsClosed)
					{
						StartCoroutine_Auto(ReleaseLever());
					}
				}
			}
			else
			{
				// This first release is swallowed to arm input; see firstTouch.
				firstTouch = true;
			}
		}
		if (Input.GetMouseButton(0) && firstTouch)
		{
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
			// Slide and magazine drags are ignored while the on-screen touch pad is in use.
			if (!isSettingsMenu && !touchPadInUse)
			{
				SlideTouch();
			}
		}
	}

	public virtual void CheckZoom()
	{
		if (GUIZoomButton.guiTexture.HitTest(fingerPos))
		{
			// Repeated taps during an animation are dropped; Zoom clears zooming when it finishes.
			if (!zooming)
			{
				StartCoroutine_Auto(Zoom());
				cameraControlScript.SetNavigate(false);
			}
			else
			{
				Debug.Log("ignored Zoom Command");
			}
		}
	}

	public virtual void CheckBackToGunSelection()
	{
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			Time.timeScale = 1f;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			GetComponent<AudioSource>().PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}

	/// <summary>
	/// Toggles zoom by stepping the field of view every 0.016 s of real time. Zooming out goes 9 up
	/// to 17 in 9 steps, then 18.25; zooming in goes 18.2 down to 10.2 in 9 steps, then 9.175.
	/// zooming stays true throughout and blocks zoom taps and magazine drags.
	/// </summary>
	public virtual IEnumerator Zoom()
	{
		if (zoomedIn)
		{
			zooming = true;
			zoomedIn = false;
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			// After zooming out the grenade model returns in place of its GUI button, unless the
			// silencer hides it.
			if (!silenced && grenadeAttached)
			{
				grenadeButtonGUI.guiTexture.enabled = false;
				if (viewNormal)
				{
					grenade.renderer.enabled = true;
				}
				else
				{
					grenadeReverse.renderer.enabled = true;
				}
			}
			cameraControlScript.zoomedIn = false;
			// The touch pad hides after zooming out unless the silencer or knife needs it, in
			// which case it flashes instead.
			if (!silenced && !knifeActive)
			{
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
			}
			else
			{
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
			}
			float i = 9f;
			while (i < 18f)
			{
				mainCamera.fieldOfView = i;
				// Zooming out also eases the camera back to its x offset with the height jump left
				// out.
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset + silencerOffset + stockOffset, 0f, viewDifferentOffset), Time.deltaTime * 25f);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				i += 1f;
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		}
		else
		{
			if (grenadeAttached)
			{
				grenade.renderer.enabled = false;
				grenadeReverse.renderer.enabled = false;
				if (grenadeAttached)
				{
					grenadeButtonGUI.guiTexture.enabled = true;
				}
			}
			// Entering zoom switches the tutorial off, since the tutorial overlays do not fit the
			// zoomed view.
			if (isTutorialOn)
			{
				ToggleTutorialObjects();
			}
			zooming = true;
			zoomedIn = true;
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
			float j = 18.2f;
			while (j > 10f)
			{
				mainCamera.fieldOfView = j;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				j -= 1f;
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
	/// Toggles slow motion. Time.timeScale, slowMoFactor, audio pitch, camera speed, the touch pad
	/// factor, the muzzle flash script and the shell frame time all change together, so a new
	/// time-dependent value needs setting in both branches.
	/// </summary>
	public virtual void SlowMo()
	{
		if (isSlowMo)
		{
			GetComponent<AudioSource>().PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1f;
			slowMoGUI.guiTexture.texture = fastMo2DTexture;
			GetComponent<AudioSource>().pitch = 1f;
			Time.timeScale = 1f;
			slowMoFactor = 1f;
			cameraControlScript.speed = 1f;
			animationFrameTime = 0.016f;
		}
		else
		{
			GetComponent<AudioSource>().PlayOneShot(menuSound2);
			isSlowMo = true;
			newMuzzleAnimationScript.isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			slowMoGUI.guiTexture.texture = slowMo2DTexture;
			// timeScale 0.25 and slowMoFactor 0.25 must stay equal for the real-time wait
			// compensation used across the class.
			Time.timeScale = 0.25f;
			slowMoFactor = 0.25f;
			GetComponent<AudioSource>().pitch = 0.75f;
			cameraControlScript.speed = 2f;
			animationFrameTime = 0.01f;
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
	/// Toggles unlimited ammo. Switching it on also refills the magazine to 20, and UpdateClip then
	/// keeps it from dropping below 1.
	/// </summary>
	public virtual void LimitAmmo()
	{
		if (unlimitedAmmo)
		{
			GetComponent<AudioSource>().PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture;
		}
		else
		{
			GetComponent<AudioSource>().PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.guiTexture.texture = unlimitedAmmoTexture;
			ammo = 20;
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
	/// Flips the thumbstick direction and stores it, so Start restores it on the next load.
	/// </summary>
	public virtual void SetThumbstick()
	{
		if (regularThumbstick)
		{
			GetComponent<AudioSource>().PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1f);
			cameraControlScript.thumbstickDirection = -1f;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		}
		else
		{
			GetComponent<AudioSource>().PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1f);
			cameraControlScript.thumbstickDirection = 1f;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
		}
	}

	public virtual void CheckAccessories()
	{
		if (GUIControlAccessoriesTab.guiTexture.HitTest(fingerPos))
		{
			Debug.Log("About the run Accessories");
			ChooseAccessories();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Swaps the settings panel for the accessories panel. With the weapon pack and the fixed stock
	/// off it opens the rail chooser; otherwise it shows only the scope and silencer options.
	/// </summary>
	public virtual void ChooseAccessories()
	{
		isAccessoriesMenu = true;
		GetComponent<AudioSource>().PlayOneShot(menuSound2);
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		accessoriesMenuGUI.guiTexture.enabled = true;
		if (hasSasWeaponPack)
		{
			if (!fixedStockAttached)
			{
				railOptions.guiTexture.enabled = true;
				isRailMenu = true;
			}
			else
			{
				scopeGUILimited.guiTexture.enabled = true;
				silencerAttachedGUI.guiTexture.enabled = true;
			}
		}
		else
		{
			scopeGUILimited.guiTexture.enabled = true;
			silencerAttachedGUI.guiTexture.enabled = true;
		}
	}

	/// <summary>
	/// Leaves a rail sub-menu and returns to the rail chooser, hiding every accessory option and
	/// clearing all three rail flags.
	/// </summary>
	public virtual void CheckAccessoriesBack()
	{
		if (accessoriesBackButton.guiTexture.HitTest(fingerPos))
		{
			isRailMenu = true;
			railOptions.guiTexture.enabled = true;
			scopeGUI.guiTexture.enabled = false;
			gripGUI.guiTexture.enabled = false;
			bipodGUI.guiTexture.enabled = false;
			silencerAttachedGUI.guiTexture.enabled = false;
			torchGUI.guiTexture.enabled = false;
			laserGUI.guiTexture.enabled = false;
			topRailActive = false;
			midRailActive = false;
			botRailActive = false;
			accessoriesBackButton.guiTexture.enabled = false;
		}
	}

	public virtual void CheckTopRail()
	{
		if (GUIControlAccTopRail.guiTexture.HitTest(fingerPos))
		{
			AccessoriesTopRail();
		}
	}

	/// <summary>
	/// ToggleTopRail, ToggleMidRail and ToggleBottomRail hit-test the option buttons of the open
	/// rail sub-menu.
	/// </summary>
	public virtual void ToggleTopRail()
	{
		if (scopeGUI.guiTexture.HitTest(fingerPos))
		{
			ToggleScope();
		}
	}

	public virtual void CheckMidRail()
	{
		if (GUIControlAccMidRail.guiTexture.HitTest(fingerPos))
		{
			AccessoriesMidRail();
		}
	}

	public virtual void ToggleMidRail()
	{
		if (silencerAttachedGUI.guiTexture.HitTest(fingerPos))
		{
			ToggleSilencer();
		}
		if (laserGUI.guiTexture.HitTest(fingerPos))
		{
			ToggleLaser();
		}
		if (torchGUI.guiTexture.HitTest(fingerPos))
		{
			ToggleTorch();
		}
	}

	public virtual void CheckBottomRail()
	{
		if (GUIControlAccBotRail.guiTexture.HitTest(fingerPos))
		{
			AccessoriesBottomRail();
		}
	}

	public virtual void ToggleBottomRail()
	{
		if (gripGUI.guiTexture.HitTest(fingerPos))
		{
			ToggleGrip();
		}
		if (bipodGUI.guiTexture.HitTest(fingerPos))
		{
			ToggleBipod();
		}
	}

	/// <summary>
	/// AccessoriesTopRail, AccessoriesMidRail and AccessoriesBottomRail open one rail sub-menu.
	/// Each hides the chooser, shows the back button and that rail's options, and sets its active
	/// flag so Update routes the next taps there.
	/// </summary>
	public virtual void AccessoriesTopRail()
	{
		isRailMenu = false;
		railOptions.guiTexture.enabled = false;
		accessoriesBackButton.guiTexture.enabled = true;
		scopeGUI.guiTexture.enabled = true;
		topRailActive = true;
	}

	public virtual void AccessoriesMidRail()
	{
		isRailMenu = false;
		railOptions.guiTexture.enabled = false;
		accessoriesBackButton.guiTexture.enabled = true;
		silencerAttachedGUI.guiTexture.enabled = true;
		torchGUI.guiTexture.enabled = true;
		laserGUI.guiTexture.enabled = true;
		midRailActive = true;
	}

	public virtual void AccessoriesBottomRail()
	{
		isRailMenu = false;
		accessoriesBackButton.guiTexture.enabled = true;
		railOptions.guiTexture.enabled = false;
		gripGUI.guiTexture.enabled = true;
		bipodGUI.guiTexture.enabled = true;
		botRailActive = true;
	}

	/// <summary>
	/// Toggles the grip, showing or hiding only the model for the current view side.
	/// ToggleOtherSide swaps the pair later from gripAttached.
	/// </summary>
	public virtual void ToggleGrip()
	{
		if (gripAttached)
		{
			gripAttached = false;
			GetComponent<AudioSource>().PlayOneShot(menuSound1);
			gripGUI.guiTexture.texture = gripDetachedTexture;
			if (viewNormal)
			{
				grip.renderer.enabled = false;
			}
			else
			{
				gripOtherSide.renderer.enabled = false;
			}
		}
		else
		{
			gripAttached = true;
			gripGUI.guiTexture.texture = gripAttachedTexture;
			GetComponent<AudioSource>().PlayOneShot(menuSound2);
			if (viewNormal)
			{
				grip.renderer.enabled = true;
			}
			else
			{
				gripOtherSide.renderer.enabled = true;
			}
		}
	}

	/// <summary>
	/// Toggles the bipod. Both branches set bipodIsDown, so re-attaching shows the folded-down
	/// model and FireGun uses the bipod firing animation.
	/// </summary>
	public virtual void ToggleBipod()
	{
		if (bipodAttached)
		{
			bipodAttached = false;
			bipodIsDown = true;
			GetComponent<AudioSource>().PlayOneShot(menuSound1);
			bipodGUI.guiTexture.texture = bipodDetachedTexture;
			if (viewNormal)
			{
				bipodDown.renderer.enabled = false;
				bipodUp.renderer.enabled = false;
			}
			else
			{
				bipodDownOtherSide.renderer.enabled = false;
				bipodUpOtherSide.renderer.enabled = false;
			}
		}
		else
		{
			bipodAttached = true;
			bipodIsDown = true;
			GetComponent<AudioSource>().PlayOneShot(menuSound2);
			bipodGUI.guiTexture.texture = bipodAttachedTexture;
			if (viewNormal)
			{
				bipodDown.renderer.enabled = true;
			}
			else
			{
				bipodDownOtherSide.renderer.enabled = true;
			}
		}
	}

	public virtual void CheckSilencer()
	{
		if (silencerAttachedGUI.guiTexture.HitTest(fingerPos))
		{
			ToggleSilencer();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Toggles the silencer. The camera moves by 0.05 in x through AdjustCameraBy and the matching
	/// silencerOffset, and the grenade model is swapped for its GUI button while the silencer is
	/// on.
	/// </summary>
	public virtual void ToggleSilencer()
	{
		if (silenced)
		{
			silenced = false;
			silencerOffset = 0f;
			StartCoroutine_Auto(AdjustCameraBy(new Vector3(-0.05f, 0f, 0f), 10));
			if (!zoomedIn && grenadeAttached)
			{
				grenadeButtonGUI.guiTexture.enabled = false;
				if (viewNormal)
				{
					grenade.renderer.enabled = true;
				}
				else
				{
					grenadeReverse.renderer.enabled = true;
				}
			}
			cameraControlScript.silenced = false;
			GetComponent<AudioSource>().PlayOneShot(menuSound1);
			silencerAttachedGUI.guiTexture.texture = silencerDetachedTexture;
			if (viewNormal)
			{
				suppressor.renderer.enabled = false;
			}
			else
			{
				suppressorOtherSide.renderer.enabled = false;
			}
			if (!zoomedIn && !zoomedOut)
			{
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
			}
		}
		else
		{
			silenced = true;
			silencerOffset = 0.05f;
			StartCoroutine_Auto(AdjustCameraBy(new Vector3(0.05f, 0f, 0f), 10));
			if (grenadeAttached)
			{
				grenadeButtonGUI.guiTexture.enabled = true;
			}
			if (grenadeAttached)
			{
				grenade.renderer.enabled = false;
			}
			if (grenadeAttached)
			{
				grenadeReverse.renderer.enabled = false;
			}
			cameraControlScript.silenced = true;
			GetComponent<AudioSource>().PlayOneShot(menuSound2);
			silencerAttachedGUI.guiTexture.texture = silencerAttachedTexture;
			if (viewNormal)
			{
				suppressor.renderer.enabled = true;
			}
			else
			{
				suppressorOtherSide.renderer.enabled = true;
			}
			if (!zoomedIn && !zoomedOut)
			{
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
			}
		}
	}

	public virtual void CheckScope()
	{
		if (scopeGUILimited.guiTexture.HitTest(fingerPos))
		{
			ToggleScope();
		}
	}

	/// <summary>
	/// Changes the sights. With the fixed stock only the large sights toggle, together with their
	/// clamps. Otherwise each call steps through none, ACOG, red dot, large, none; red dot is
	/// tested before ACOG and ACOG before large so each state has one next state.
	/// </summary>
	public virtual void ToggleScope()
	{
		if (fixedStockAttached)
		{
			if (largeSightsAttached)
			{
				GetComponent<AudioSource>().PlayOneShot(menuSound1);
				scopeGUILimited.guiTexture.texture = scopeDetachedTexture;
				scopeGUI.guiTexture.texture = nothingTexture;
				largeSightsAttached = false;
				if (viewNormal)
				{
					// clampBack has no reverse-side twin, so the same clamp is switched on both
					// views.
					clampFront.renderer.enabled = false;
					clampBack.renderer.enabled = false;
					largeSights.renderer.enabled = false;
				}
				else
				{
					clampFrontOtherSide.renderer.enabled = false;
					clampBack.renderer.enabled = false;
					largeSightsOtherSide.renderer.enabled = false;
				}
			}
			else
			{
				GetComponent<AudioSource>().PlayOneShot(menuSound2);
				scopeGUILimited.guiTexture.texture = scopeAttachedTexture;
				scopeGUI.guiTexture.texture = scopeTexture;
				largeSightsAttached = true;
				if (viewNormal)
				{
					clampFront.renderer.enabled = true;
					clampBack.renderer.enabled = true;
					largeSights.renderer.enabled = true;
				}
				else
				{
					clampFrontOtherSide.renderer.enabled = true;
					clampBack.renderer.enabled = true;
					largeSightsOtherSide.renderer.enabled = true;
				}
			}
		}
		else if (redDotSightsAttached)
		{
			GetComponent<AudioSource>().PlayOneShot(menuSound2);
			scopeGUI.guiTexture.texture = scopeTexture;
			ACOGSightsAttached = false;
			largeSightsAttached = true;
			redDotSightsAttached = false;
			if (viewNormal)
			{
				ACOGSights.renderer.enabled = false;
				largeSights.renderer.enabled = true;
				redDotSights.renderer.enabled = false;
			}
			else
			{
				ACOGSightsOtherSide.renderer.enabled = false;
				largeSightsOtherSide.renderer.enabled = true;
				redDotSightsOtherSide.renderer.enabled = false;
			}
		}
		else if (ACOGSightsAttached)
		{
			GetComponent<AudioSource>().PlayOneShot(menuSound2);
			scopeGUI.guiTexture.texture = redDotTexture;
			redDotSightsAttached = true;
			ACOGSightsAttached = false;
			if (viewNormal)
			{
				redDotSights.renderer.enabled = true;
				ACOGSights.renderer.enabled = false;
				largeSights.renderer.enabled = false;
			}
			else
			{
				redDotSightsOtherSide.renderer.enabled = true;
				ACOGSightsOtherSide.renderer.enabled = false;
				largeSightsOtherSide.renderer.enabled = false;
			}
		}
		else if (largeSightsAttached)
		{
			GetComponent<AudioSource>().PlayOneShot(menuSound2);
			scopeGUI.guiTexture.texture = nothingTexture;
			largeSightsAttached = false;
			ACOGSightsAttached = false;
			redDotSightsAttached = false;
			if (viewNormal)
			{
				largeSights.renderer.enabled = false;
				redDotSights.renderer.enabled = false;
				ACOGSights.renderer.enabled = false;
			}
			else
			{
				largeSightsOtherSide.renderer.enabled = false;
				redDotSightsOtherSide.renderer.enabled = false;
				ACOGSightsOtherSide.renderer.enabled = false;
			}
		}
		else
		{
			GetComponent<AudioSource>().PlayOneShot(menuSound2);
			scopeGUI.guiTexture.texture = ACOGTexture;
			redDotSightsAttached = false;
			ACOGSightsAttached = true;
			largeSightsAttached = false;
			if (viewNormal)
			{
				redDotSights.renderer.enabled = false;
				ACOGSights.renderer.enabled = true;
			}
			else
			{
				redDotSightsOtherSide.renderer.enabled = false;
				ACOGSightsOtherSide.renderer.enabled = true;
			}
		}
	}

	/// <summary>
	/// The model button still disables camera navigation without the weapon pack; it just does not
	/// change the model.
	/// </summary>
	public virtual void CheckModel()
	{
		if (modelGUI.guiTexture.HitTest(fingerPos))
		{
			if (hasSasWeaponPack)
			{
				ToggleModel();
			}
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Switches between the fixed-stock model and the railed model. The switch to the railed model
	/// only swaps structural parts; the switch back also detaches and hides every rail accessory,
	/// turns off the torch and laser beam, and shows clamps only if the large sights are kept.
	/// </summary>
	public virtual void ToggleModel()
	{
		if (fixedStockAttached)
		{
			fixedStockAttached = false;
			GetComponent<AudioSource>().PlayOneShot(menuSound2);
			modelGUI.guiTexture.texture = ag3f2Texture;
			fixedStock.renderer.enabled = false;
			stockPole.renderer.enabled = true;
			clampFront.renderer.enabled = false;
			clampBack.renderer.enabled = false;
			clampFrontOtherSide.renderer.enabled = false;
			if (viewNormal)
			{
				stockBase.renderer.enabled = true;
				stockClasp.renderer.enabled = true;
				stockClaspButton.renderer.enabled = true;
				lowerRail.renderer.enabled = true;
				topRail.renderer.enabled = true;
				greenHandle.renderer.enabled = false;
			}
			else
			{
				stockBaseOtherSide.renderer.enabled = true;
				stockClaspOtherSide.renderer.enabled = true;
				stockClaspButtonOtherSide.renderer.enabled = true;
				lowerRailOtherSide.renderer.enabled = true;
				topRailOtherSide.renderer.enabled = true;
				greenHandleOtherSide.renderer.enabled = false;
			}
			return;
		}
		fixedStockAttached = true;
		// A collapsed stock shifted the camera by 0.05, so returning to the fixed stock shifts it
		// back and clears the offset.
		if (stockOffset != 0f)
		{
			stockOffset = 0f;
			StartCoroutine_Auto(AdjustCameraBy(new Vector3(-0.05f, 0f, 0f), 10));
		}
		GetComponent<AudioSource>().PlayOneShot(menuSound2);
		modelGUI.guiTexture.texture = g3a3Texture;
		bipodGUI.guiTexture.texture = bipodDetachedTexture;
		laserGUI.guiTexture.texture = laserDetachedTexture;
		torchGUI.guiTexture.texture = torchDetachedTexture;
		gripGUI.guiTexture.texture = gripDetachedTexture;
		laserBeam.renderer.enabled = false;
		laserBeamOtherSide.renderer.enabled = false;
		torchGlow.renderer.enabled = false;
		torchGlowOtherSide.renderer.enabled = false;
		torchOn = false;
		laserBeamOn = false;
		fixedStock.renderer.enabled = true;
		stockPole.renderer.enabled = false;
		redDotSights.renderer.enabled = false;
		redDotSightsOtherSide.renderer.enabled = false;
		ACOGSights.renderer.enabled = false;
		ACOGSightsOtherSide.renderer.enabled = false;
		grip.renderer.enabled = false;
		gripOtherSide.renderer.enabled = false;
		bipodDown.renderer.enabled = false;
		bipodDownOtherSide.renderer.enabled = false;
		bipodUp.renderer.enabled = false;
		bipodUpOtherSide.renderer.enabled = false;
		torch.renderer.enabled = false;
		laserOtherSide.renderer.enabled = false;
		torchAttached = false;
		laserAttached = false;
		gripAttached = false;
		bipodAttached = false;
		redDotSightsAttached = false;
		ACOGSightsAttached = false;
		if (viewNormal)
		{
			stockBase.renderer.enabled = false;
			stockClasp.renderer.enabled = false;
			stockClaspButton.renderer.enabled = false;
			lowerRail.renderer.enabled = false;
			topRail.renderer.enabled = false;
			greenHandle.renderer.enabled = true;
			if (largeSightsAttached)
			{
				clampFront.renderer.enabled = true;
				clampBack.renderer.enabled = true;
			}
			else
			{
				scopeGUI.guiTexture.texture = nothingTexture;
			}
		}
		else
		{
			stockBaseOtherSide.renderer.enabled = false;
			stockClaspOtherSide.renderer.enabled = false;
			stockClaspButtonOtherSide.renderer.enabled = false;
			lowerRailOtherSide.renderer.enabled = false;
			topRailOtherSide.renderer.enabled = false;
			greenHandleOtherSide.renderer.enabled = true;
			if (largeSightsAttached)
			{
				clampBack.renderer.enabled = true;
				clampFrontOtherSide.renderer.enabled = true;
			}
		}
	}

	/// <summary>
	/// Toggles the torch. Only the front-view torch model exists, so attaching on the reverse view
	/// shows nothing until the view flips back.
	/// </summary>
	public virtual void ToggleTorch()
	{
		if (torchAttached)
		{
			torchAttached = false;
			GetComponent<AudioSource>().PlayOneShot(menuSound1);
			torchGUI.guiTexture.texture = torchDetachedTexture;
			torch.renderer.enabled = false;
		}
		else
		{
			torchAttached = true;
			GetComponent<AudioSource>().PlayOneShot(menuSound2);
			torchGUI.guiTexture.texture = torchAttachedTexture;
			if (viewNormal)
			{
				torch.renderer.enabled = true;
			}
		}
	}

	/// <summary>
	/// Toggles the laser. Only the reverse-view laser model is switched here.
	/// </summary>
	public virtual void ToggleLaser()
	{
		if (laserAttached)
		{
			laserAttached = false;
			GetComponent<AudioSource>().PlayOneShot(menuSound1);
			laserGUI.guiTexture.texture = laserDetachedTexture;
			laserOtherSide.renderer.enabled = false;
			return;
		}
		laserAttached = true;
		GetComponent<AudioSource>().PlayOneShot(menuSound2);
		laserGUI.guiTexture.texture = laserAttachedTexture;
		if (!viewNormal)
		{
			laserOtherSide.renderer.enabled = true;
		}
	}

	/// <summary>
	/// Pixel rectangle x 281 to 341, y 214 to 235 in screen coordinates from the bottom-left.
	/// </summary>
	public virtual void CheckKnife()
	{
		if (downX < 342 && downX > 280 && downY < 236 && downY > 213)
		{
			ToggleKnife();
		}
	}

	/// <summary>
	/// Toggles the knife and the matching camera script flag. Detaching it outside zoom also hides
	/// the touch pad and eases the camera back to its base offset.
	/// </summary>
	public virtual void ToggleKnife()
	{
		if (knifeActive)
		{
			knifeActive = false;
			cameraControlScript.knifeActive = false;
			GetComponent<AudioSource>().PlayOneShot(menuSound1);
			knifeAttachedGUI.guiTexture.texture = silencerDetachedTexture;
			knife.active = false;
			if (!zoomedIn && !zoomedOut)
			{
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
				StartCoroutine_Auto(ReturnCamera());
				return;
			}
		}
		else
		{
			knifeActive = true;
			cameraControlScript.knifeActive = true;
			GetComponent<AudioSource>().PlayOneShot(menuSound2);
			knifeAttachedGUI.guiTexture.texture = silencerAttachedTexture;
			knife.active = true;
			if (!zoomedIn && !zoomedOut)
			{
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
			}
		}
	}

	/// <summary>
	/// Eases the camera toward the view-side base position over 31 steps of about 0.016 real
	/// seconds, ignoring the grenade, stock and silencer offsets.
	/// </summary>
	public virtual IEnumerator ReturnCamera()
	{
		int i = 1;
		while (i < 32)
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0f, 0f, viewDifferentOffset), Time.deltaTime * 25f);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
			i++;
		}
	}

	public virtual void CheckOtherSide()
	{
		// A side flip is refused while one is running, while a grenade loads, or while the camera
		// follows a grenade.
		if (otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide && !grenadeLoadingAuto && !followingGrenade)
		{
			StartCoroutine_Auto(ToggleOtherSide());
		}
	}

	/// <summary>
	/// Flips the view to the other side of the gun. It first sets a midway camera target, waits
	/// 0.25 real seconds, swaps every visible part for its twin based on the attachment flags,
	/// mirrors the ammo indicator, turns the camera 180 degrees and sets the final offset.
	/// movingToOtherSide stays set for 0.2 s more.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide()
	{
		movingToOtherSide = true;
		if (viewNormal)
		{
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBack.renderer.enabled = true;
			fireModeSwitchOtherSide.renderer.enabled = true;
			gunBody.renderer.enabled = false;
			leverClosed.renderer.enabled = true;
			slide.renderer.enabled = true;
			innerBarrel.renderer.enabled = true;
			innerChamber.renderer.enabled = false;
			if (silenced)
			{
				suppressor.renderer.enabled = false;
				suppressorOtherSide.renderer.enabled = true;
			}
			if (!fixedStockAttached)
			{
				stockBase.renderer.enabled = false;
				stockBaseOtherSide.renderer.enabled = true;
				stockClasp.renderer.enabled = false;
				stockClaspOtherSide.renderer.enabled = true;
				stockClaspButton.renderer.enabled = false;
				stockClaspButtonOtherSide.renderer.enabled = true;
				lowerRail.renderer.enabled = false;
				lowerRailOtherSide.renderer.enabled = true;
				topRail.renderer.enabled = false;
				topRailOtherSide.renderer.enabled = true;
				if (gripAttached)
				{
					grip.renderer.enabled = false;
					gripOtherSide.renderer.enabled = true;
				}
				if (laserAttached)
				{
					laserOtherSide.renderer.enabled = true;
				}
				if (torchAttached)
				{
					torch.renderer.enabled = false;
				}
				if (ACOGSightsAttached)
				{
					ACOGSights.renderer.enabled = false;
					ACOGSightsOtherSide.renderer.enabled = true;
				}
				if (redDotSightsAttached)
				{
					redDotSights.renderer.enabled = false;
					redDotSightsOtherSide.renderer.enabled = true;
				}
				if (bipodAttached)
				{
					if (bipodIsDown)
					{
						bipodDown.renderer.enabled = false;
						bipodDownOtherSide.renderer.enabled = true;
					}
					else
					{
						bipodUp.renderer.enabled = false;
						bipodUpOtherSide.renderer.enabled = true;
					}
				}
			}
			else
			{
				greenHandleOtherSide.renderer.enabled = true;
				greenHandle.renderer.enabled = false;
			}
			if (largeSightsAttached)
			{
				largeSights.renderer.enabled = false;
				largeSightsOtherSide.renderer.enabled = true;
				if (fixedStockAttached)
				{
					clampFront.renderer.enabled = false;
					clampFrontOtherSide.renderer.enabled = true;
					clampBack.renderer.enabled = true;
				}
			}
			clipFull.renderer.enabled = false;
			magazineOtherSide.renderer.enabled = true;
			// A negative x scale mirrors the ammo indicator so it reads correctly from the reverse
			// side.
			Vector3 indicatorScale = clipIndicator.transform.localScale;
			indicatorScale.x = -0.08125f;
			clipIndicator.transform.localScale = indicatorScale;
			if (isTutorialOn)
			{
				// Re-running the current step moves the tutorial arrow and hints to the positions
				// for the new side.
				TutorialStep(tutorialGroup, tutorialStep);
			}
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 180f;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 3.5f;
			viewHeightJumpOffset = 0f;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
		else
		{
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBack.renderer.enabled = false;
			gunBody.renderer.enabled = true;
			slide.renderer.enabled = true;
			fireModeSwitchOtherSide.renderer.enabled = false;
			leverClosed.renderer.enabled = false;
			slide.renderer.enabled = false;
			innerBarrel.renderer.enabled = false;
			innerChamber.renderer.enabled = true;
			if (silenced)
			{
				suppressor.renderer.enabled = true;
				suppressorOtherSide.renderer.enabled = false;
			}
			if (!fixedStockAttached)
			{
				stockBase.renderer.enabled = true;
				stockBaseOtherSide.renderer.enabled = false;
				stockClasp.renderer.enabled = true;
				stockClaspOtherSide.renderer.enabled = false;
				stockClaspButton.renderer.enabled = true;
				stockClaspButtonOtherSide.renderer.enabled = false;
				lowerRail.renderer.enabled = true;
				lowerRailOtherSide.renderer.enabled = false;
				topRail.renderer.enabled = true;
				topRailOtherSide.renderer.enabled = false;
				if (gripAttached)
				{
					grip.renderer.enabled = true;
					gripOtherSide.renderer.enabled = false;
				}
				if (laserAttached)
				{
					laserOtherSide.renderer.enabled = false;
				}
				if (torchAttached)
				{
					torch.renderer.enabled = true;
				}
				if (ACOGSightsAttached)
				{
					ACOGSights.renderer.enabled = true;
					ACOGSightsOtherSide.renderer.enabled = false;
				}
				if (redDotSightsAttached)
				{
					redDotSights.renderer.enabled = true;
					redDotSightsOtherSide.renderer.enabled = false;
				}
				if (bipodAttached)
				{
					if (bipodIsDown)
					{
						bipodDown.renderer.enabled = true;
						bipodDownOtherSide.renderer.enabled = false;
					}
					else
					{
						bipodUp.renderer.enabled = true;
						bipodUpOtherSide.renderer.enabled = false;
					}
				}
			}
			else
			{
				greenHandleOtherSide.renderer.enabled = false;
				greenHandle.renderer.enabled = true;
			}
			if (largeSightsAttached)
			{
				largeSights.renderer.enabled = true;
				largeSightsOtherSide.renderer.enabled = false;
				if (fixedStockAttached)
				{
					clampFront.renderer.enabled = true;
					clampFrontOtherSide.renderer.enabled = false;
					clampBack.renderer.enabled = true;
				}
			}
			clipFull.renderer.enabled = true;
			magazineOtherSide.renderer.enabled = false;
			Vector3 indicatorScale = clipIndicator.transform.localScale;
			indicatorScale.x = 0.08125f;
			clipIndicator.transform.localScale = indicatorScale;
			if (isTutorialOn)
			{
				TutorialStep(tutorialGroup, tutorialStep);
			}
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 0f;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 0f;
			viewHeightJumpOffset = 0f;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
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
	/// Switches the tutorial overlay. Turning it on cancels slow motion, the silencer and zoom,
	/// locks the group to the rifle when no grenade launcher is attached, restarts the arrow if the
	/// step needs it and applies the group's current step. Turning it off hides the overlays and
	/// fades out the hints.
	/// </summary>
	public virtual void ToggleTutorialObjects()
	{
		if (!isTutorialOn)
		{
			canChangeTutorial = true;
			if (isSlowMo)
			{
				SlowMo();
			}
			isTutorialOn = true;
			tutorialText.guiTexture.enabled = true;
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			if (grenadeAttached)
			{
				tutorialTextSelection.guiTexture.enabled = true;
				canChangeTutorial = true;
			}
			else
			{
				tutorialTextSelection.guiTexture.enabled = false;
				tutorialGroup = 1;
				canChangeTutorial = false;
			}
			if (silenced)
			{
				ToggleSilencer();
			}
			if (zoomedIn)
			{
				StartCoroutine_Auto(Zoom());
			}
			if (tutorialGroup == 1)
			{
				if (tutorialStep == 1 && !arrowAnimating)
				{
					StartCoroutine_Auto(AnimateArrow());
				}
			}
			else if (tutorialStep == 1)
			{
				if (!arrowAnimating)
				{
					StartCoroutine_Auto(AnimateArrow());
				}
			}
			else if (tutorialStep == 3 && !arrow2Animating)
			{
				StartCoroutine_Auto(AnimateArrow());
			}
			if (tutorialGroup == 1)
			{
				Tutorial556();
			}
			else
			{
				TutorialGrenade();
			}
			return;
		}
		isTutorialOn = false;
		GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
		tutorialText.guiTexture.enabled = false;
		tutorialTextSelection.guiTexture.enabled = false;
		TutorialArrow.guiTexture.enabled = false;
		if (viewNormal)
		{
			// The arrow's x is reset for the current side so it starts from a known place the next
			// time the tutorial opens.
			Vector3 arrowPosition = TutorialArrow.transform.position;
			arrowPosition.x = 0.34f;
			TutorialArrow.transform.position = arrowPosition;
		}
		else
		{
			Vector3 arrowPosition = TutorialArrow.transform.position;
			arrowPosition.x = 0.5f;
			TutorialArrow.transform.position = arrowPosition;
		}
		if (TutorialTrigger.guiTexture.enabled)
		{
			StartCoroutine_Auto(FadeOut(TutorialTrigger));
		}
		if (tutorialGrenade.guiTexture.enabled)
		{
			StartCoroutine_Auto(FadeOut(tutorialGrenade));
		}
	}

	/// <summary>
	/// Eases the arrow toward arrowDestination every 0.016 s while the tutorial stays on the same
	/// step. arrowAnimating and arrow2Animating let callers avoid starting a second loop for step 1
	/// or step 3.
	/// </summary>
	public virtual IEnumerator AnimateArrow()
	{
		TutorialArrow.guiTexture.enabled = true;
		Transform arrowTransform = TutorialArrow.transform;
		if (tutorialStep == 1)
		{
			arrowAnimating = true;
			while (tutorialStep == 1 && isTutorialOn)
			{
				float x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4f / slowMoFactor);
				Vector3 position = arrowTransform.position;
				position.x = x;
				arrowTransform.position = position;
				yield return new WaitForSeconds(0.016f);
			}
			arrowAnimating = false;
		}
		if (tutorialStep == 3)
		{
			arrow2Animating = true;
			while (tutorialStep == 3 && isTutorialOn)
			{
				float x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4f / slowMoFactor);
				Vector3 position = arrowTransform.position;
				position.x = x;
				arrowTransform.position = position;
				yield return new WaitForSeconds(0.016f);
			}
			arrow2Animating = false;
		}
	}

	/// <summary>
	/// Pixel rectangle x 156 to 212, y 284 to 300 for the rifle tutorial tab.
	/// </summary>
	public virtual void CheckTutorial556()
	{
		if (downX > 155 && downY > 283 && downX < 213 && downY < 301 && canChangeTutorial)
		{
			Tutorial556();
		}
	}

	/// <summary>
	/// Selects the rifle tutorial and chooses the step from state: empty and unchambered gives 4,
	/// chambered gives 3, otherwise 1.
	/// </summary>
	public virtual void Tutorial556()
	{
		tutorialGroup = 1;
		TutorialTrigger.guiTexture.enabled = false;
		tutorialGrenade.guiTexture.enabled = false;
		tutorialTextSelection.guiTexture.texture = tutorialSelection556;
		GetComponent<AudioSource>().PlayOneShot(menuSound2);
		if (zoomedIn)
		{
			StartCoroutine_Auto(Zoom());
		}
		if (ammo == 0)
		{
			if (!chambered)
			{
				TutorialStep(1, 4);
			}
			else
			{
				TutorialStep(1, 3);
			}
		}
		else if (!chambered)
		{
			TutorialStep(1, 1);
		}
		else
		{
			TutorialStep(1, 3);
		}
	}

	/// <summary>
	/// Pixel rectangle x 245 to 304, y 284 to 300 for the grenade tutorial tab.
	/// </summary>
	public virtual void CheckTutorialGrenade()
	{
		if (downX > 244 && downY > 283 && downX < 305 && downY < 301 && canChangeTutorial)
		{
			TutorialGrenade();
		}
	}

	/// <summary>
	/// Selects the grenade tutorial and chooses the step: not chambered with the slide not fully
	/// open gives 1, fully open gives 2, chambered with the slide open gives 3, otherwise 4.
	/// </summary>
	public virtual void TutorialGrenade()
	{
		tutorialGroup = 2;
		TutorialTrigger.guiTexture.enabled = false;
		tutorialTextSelection.guiTexture.texture = tutorialSelectionGrenade;
		GetComponent<AudioSource>().PlayOneShot(menuSound1);
		if (zoomedIn)
		{
			StartCoroutine_Auto(Zoom());
		}
		Vector3 arrowPosition = TutorialArrow.transform.position;
		arrowPosition.y = 0.396f;
		TutorialArrow.transform.position = arrowPosition;
		if (viewNormal)
		{
			arrowPosition = TutorialArrow.transform.position;
			arrowPosition.x = 0.56f;
			TutorialArrow.transform.position = arrowPosition;
			Vector3 arrowScale = TutorialArrow.transform.localScale;
			arrowScale.x = 0f;
			TutorialArrow.transform.localScale = arrowScale;
		}
		else
		{
			arrowPosition = TutorialArrow.transform.position;
			arrowPosition.x = 0.45f;
			TutorialArrow.transform.position = arrowPosition;
			Vector3 arrowScale = TutorialArrow.transform.localScale;
			arrowScale.x = -0.2f;
			TutorialArrow.transform.localScale = arrowScale;
		}
		if (!grenadeChambered)
		{
			if (!grenadeSlideOpenFull)
			{
				TutorialStep(2, 1);
			}
			else
			{
				TutorialStep(2, 2);
			}
		}
		else if (grenadeSlideOpen)
		{
			TutorialStep(2, 3);
		}
		else
		{
			TutorialStep(2, 4);
		}
	}

	/// <summary>
	/// Pixel region to the right of x 400 and above y 270.
	/// </summary>
	public virtual void CheckFireMode()
	{
		if (downX > 400 && downY > 270)
		{
			ToggleFireMode();
		}
	}

	/// <summary>
	/// Cycles fireMode 0, 1, 2, 3, 0 and rotates the reverse-side selector model to 40, 80, 40 and
	/// 0 degrees, so modes 1 and 3 look the same.
	/// </summary>
	public virtual void ToggleFireMode()
	{
		Debug.Log("Selector Switch activated");
		GetComponent<AudioSource>().PlayOneShot(menuSound1);
		int currentMode = fireMode;
		if (currentMode == 0)
		{
			Debug.Log("Gun Set to Semi");
			fireMode = 1;
			Vector3 switchAngles = fireModeSwitchOtherSide.transform.localEulerAngles;
			switchAngles.z = 40f;
			fireModeSwitchOtherSide.transform.localEulerAngles = switchAngles;
		}
		else if (currentMode == 1)
		{
			Debug.Log("Gun Set To Safety");
			fireMode = 2;
			Vector3 switchAngles = fireModeSwitchOtherSide.transform.localEulerAngles;
			switchAngles.z = 80f;
			fireModeSwitchOtherSide.transform.localEulerAngles = switchAngles;
		}
		else if (currentMode == 2)
		{
			Debug.Log("Gun Set to Semi");
			fireMode = 3;
			Vector3 switchAngles = fireModeSwitchOtherSide.transform.localEulerAngles;
			switchAngles.z = 40f;
			fireModeSwitchOtherSide.transform.localEulerAngles = switchAngles;
		}
		else if (currentMode == 3)
		{
			Debug.Log(" Gun Set To Auto");
			fireMode = 0;
			Vector3 switchAngles = fireModeSwitchOtherSide.transform.localEulerAngles;
			switchAngles.z = 0f;
			fireModeSwitchOtherSide.transform.localEulerAngles = switchAngles;
		}
	}

	/// <summary>
	/// Outside the accessories menu the settings button opens the settings panel unless it is
	/// already open or busy. Inside it the settings tab returns to the settings panel.
	/// </summary>
	public virtual void CheckSettings()
	{
		if (!isAccessoriesMenu)
		{
			if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
			{
				StartCoroutine_Auto(ToggleSettings());
			}
		}
		else if (GUIControlSettingsTab.guiTexture.HitTest(fingerPos))
		{
			backToSettings = true;
			StartCoroutine_Auto(ToggleSettings());
		}
	}

	/// <summary>
	/// Opens or closes the menus. The three closing cases are: closing everything from accessories,
	/// going from accessories back to settings, and closing settings. isBusy is held for one frame
	/// so the CheckSettings that Update calls after CheckCloseSettings in the same press cannot
	/// reopen the panel.
	/// </summary>
	public virtual IEnumerator ToggleSettings()
	{
		isBusy = true;
		if (isSettingsMenu)
		{
			if (isAccessoriesMenu && !backToSettings)
			{
				GetComponent<AudioSource>().PlayOneShot(menuSound1);
				isSettingsMenu = false;
				isAccessoriesMenu = false;
				accessoriesMenuGUI.guiTexture.enabled = false;
				bipodGUI.guiTexture.enabled = false;
				gripGUI.guiTexture.enabled = false;
				scopeGUI.guiTexture.enabled = false;
				scopeGUILimited.guiTexture.enabled = false;
				silencerAttachedGUI.guiTexture.enabled = false;
				laserGUI.guiTexture.enabled = false;
				torchGUI.guiTexture.enabled = false;
				accessoriesBackButton.guiTexture.enabled = false;
				railOptions.guiTexture.enabled = false;
				topRailActive = false;
				midRailActive = false;
				botRailActive = false;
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
				GetComponent<AudioSource>().PlayOneShot(menuSound2);
				isSettingsMenu = true;
				isAccessoriesMenu = false;
				bipodGUI.guiTexture.enabled = false;
				gripGUI.guiTexture.enabled = false;
				scopeGUI.guiTexture.enabled = false;
				scopeGUILimited.guiTexture.enabled = false;
				silencerAttachedGUI.guiTexture.enabled = false;
				laserGUI.guiTexture.enabled = false;
				torchGUI.guiTexture.enabled = false;
				accessoriesBackButton.guiTexture.enabled = false;
				topRailActive = false;
				midRailActive = false;
				botRailActive = false;
				railOptions.guiTexture.enabled = false;
				GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
				settingsMenuGUI.guiTexture.enabled = true;
				accessoriesMenuGUI.guiTexture.enabled = false;
				slowMoGUI.guiTexture.enabled = true;
				unlimitedAmmoGUI.guiTexture.enabled = true;
				thumbstickControlGUI.guiTexture.enabled = true;
				otherSideGUI.guiTexture.enabled = false;
				topMenuGUI.guiTexture.enabled = true;
				backToSettings = false;
				// Opening settings hides the tutorial; ToggleTutorialObjects switches it off when
				// it is on.
				if (isTutorialOn)
				{
					ToggleTutorialObjects();
				}
			}
			else
			{
				GetComponent<AudioSource>().PlayOneShot(menuSound1);
				isSettingsMenu = false;
				GUISettingsButton.guiTexture.texture = settingsButtonInactiveGUI;
				settingsMenuGUI.guiTexture.enabled = false;
				slowMoGUI.guiTexture.enabled = false;
				unlimitedAmmoGUI.guiTexture.enabled = false;
				thumbstickControlGUI.guiTexture.enabled = false;
				otherSideGUI.guiTexture.enabled = true;
				topMenuGUI.guiTexture.enabled = false;
				topRailActive = false;
				midRailActive = false;
				botRailActive = false;
			}
		}
		else
		{
			GetComponent<AudioSource>().PlayOneShot(menuSound2);
			isSettingsMenu = true;
			isAccessoriesMenu = false;
			bipodGUI.guiTexture.enabled = false;
			gripGUI.guiTexture.enabled = false;
			scopeGUI.guiTexture.enabled = false;
			scopeGUILimited.guiTexture.enabled = false;
			silencerAttachedGUI.guiTexture.enabled = false;
			laserGUI.guiTexture.enabled = false;
			torchGUI.guiTexture.enabled = false;
			accessoriesBackButton.guiTexture.enabled = false;
			railOptions.guiTexture.enabled = false;
			topRailActive = false;
			midRailActive = false;
			botRailActive = false;
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled = true;
			accessoriesMenuGUI.guiTexture.enabled = false;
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
		// A tap outside the settings panel closes it, except a tap on the gun-selection button,
		// which CheckBackToGunSelection handles.
		if (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine_Auto(ToggleSettings());
		}
		else if (GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine_Auto(ToggleSettings());
		}
	}

	/// <summary>
	/// A press on the fire button marks the trigger held and fires once. Outside the 0.11 s window
	/// after a release it also resyncs currentTapReference so an automatic burst can continue.
	/// </summary>
	public virtual void CheckFireButton()
	{
		if (GUIFireButton.guiTexture.HitTest(fingerPos))
		{
			if (!autoFireHold)
			{
				currentTapReference = triggerTapReference;
			}
			triggerHeldDown = true;
			if (!isBusy && !isFiring)
			{
				FireFromButton();
			}
		}
	}

	/// <summary>
	/// Opens the 0.11 s window after each release; see autoFireHold.
	/// </summary>
	public virtual IEnumerator AutoFireHold()
	{
		autoFireHold = true;
		yield return new WaitForSeconds(0.11f);
		autoFireHold = false;
	}

	/// <summary>
	/// Shows the safety message for 0.75 real seconds, then restores the selection tab for the
	/// current group.
	/// </summary>
	public virtual IEnumerator FlashHelp()
	{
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

	/// <summary>
	/// Fires one shot from the button or a shake. The round is fired first and ammo decremented
	/// after, so with 20 rounds the slide pull chambers one (ammo 19) and the gun fires 20 times:
	/// the last shot, at ammo 0, clears chambered.
	/// </summary>
	public virtual void FireFromButton()
	{
		if (!isBusy)
		{
			if (chambered)
			{
				if (fireMode != 2)
				{
					FireGun();
				}
				else
				{
					StartCoroutine_Auto(FlashHelp());
					return;
				}
				if (fireMode == 0)
				{
					// In automatic mode the next shot is scheduled before ammo is decremented; the
					// timer checks chambered again when it fires.
					StartCoroutine_Auto(ConstantFireTimer());
				}
				if (ammo == 0)
				{
					chambered = false;
				}
				if (ammo > 0)
				{
					ammo--;
					UpdateClip();
				}
				if (unlimitedAmmo && needsBump)
				{
					chambered = false;
				}
				if (fireMode == 0)
				{
					// Only automatic mode sets isFiring here, for 0.2 s.
					StartCoroutine_Auto(triggerHold());
				}
				GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
			}
			else
			{
				Debug.Log("Not Chambered");
				GetComponent<AudioSource>().PlayOneShot(emptyClick);
			}
		}
	}

	/// <summary>
	/// Waits 0.109 s, about 9 shots per second, then continues the burst only if no release has
	/// bumped triggerTapReference since the press.
	/// </summary>
	public virtual IEnumerator ConstantFireTimer()
	{
		yield return new WaitForSeconds(0.109f);
		if (triggerTapReference == currentTapReference)
		{
			CheckAutoFire();
		}
	}

	/// <summary>
	/// One automatic shot with the same ammo rules as FireFromButton, then the next timer. A
	/// release clearing triggerHeldDown ends the chain, as does running dry, which plays the empty
	/// click.
	/// </summary>
	public virtual void CheckAutoFire()
	{
		if (!triggerHeldDown)
		{
			return;
		}
		if (chambered)
		{
			FireGun();
			StartCoroutine_Auto(ConstantFireTimer());
			if (ammo == 0)
			{
				chambered = false;
			}
			if (ammo > 0)
			{
				ammo--;
				UpdateClip();
			}
			if (unlimitedAmmo && needsBump)
			{
				chambered = false;
			}
		}
		else
		{
			Debug.Log("Not Chambered");
			GetComponent<AudioSource>().PlayOneShot(emptyClick);
		}
	}

	/// <summary>
	/// When a bump is pending, the reload button performs the bump instead of a full reload.
	/// </summary>
	public virtual void CheckReloadButton()
	{
		if (GUIControlReload.guiTexture.HitTest(fingerPos))
		{
			if (!needsBump)
			{
				Debug.Log("Touched Reload");
				cameraControlScript.SetNavigate(false);
				StartCoroutine_Auto(Reload());
			}
			else
			{
				Debug.Log("touch Bump");
				needsBump = false;
				StartCoroutine_Auto(Bump());
			}
		}
	}

	/// <summary>
	/// If a shot or another action is in progress the coroutine exits, leaving gettingAmmo set.
	/// </summary>
	public virtual IEnumerator Reload()
	{
		gettingAmmo = true;
		if (!isBusy && !isFiring)
		{
			// Ammo is zeroed before the animation so the magazine counts as empty for its whole
			// length.
			ammo = 0;
			isBusy = true;
			// A new magazine already on screen skips the ClipOut step and only plays the insert.
			if (newAmmoOnScreen)
			{
				gunBody.animation.Rewind("ClipInOnscreen");
				gunBody.animation.Play("ClipInOnscreen");
				yield return new WaitForSeconds(0.6f);
				GetComponent<AudioSource>().PlayOneShot(reload2);
			}
			else
			{
				gunBody.animation.Rewind("ClipOut");
				gunBody.animation.Play("ClipOut");
				GetComponent<AudioSource>().PlayOneShot(reload1);
				yield return new WaitForSeconds(0.85f);
				magazineBullet.renderer.enabled = true;
				gunBody.animation.Rewind("ClipIn");
				gunBody.animation.Play("ClipIn");
				yield return new WaitForSeconds(0.6f);
				GetComponent<AudioSource>().PlayOneShot(reload2);
			}
			newAmmoOnScreen = false;
			ammoOnscreen = true;
			ammoNeedsGuiding = false;
			newAmmoTouchedOnce = false;
			ammoAttached = true;
			clipFull.active = true;
			isBusy = false;
			// The refill happens after the animations; isBusy is cleared just before it.
			ammo = 20;
			magazineBullet.renderer.enabled = true;
			UpdateClip();
			if (tutorialGroup == 1)
			{
				if (!chambered)
				{
					TutorialStep(1, 1);
				}
				else
				{
					TutorialStep(1, 3);
				}
			}
			gettingAmmo = false;
		}
	}

	/// <summary>
	/// Loads a grenade with the load animation of the current side's model. The reverse side waits
	/// 0.9 s before the load sound and the front 0.5 s; both then wait 0.3 s before marking the
	/// grenade chambered.
	/// </summary>
	public virtual IEnumerator ReloadGrenade()
	{
		grenadeButtonGUI.guiTexture.enabled = false;
		grenadeLoadingAuto = true;
		if (isTutorialOn && tutorialGrenade.guiTexture.enabled)
		{
			StartCoroutine_Auto(FadeOut(tutorialGrenade));
		}
		if (viewNormal)
		{
			grenade.renderer.enabled = true;
			grenade.animation.Play("LoadAuto");
			yield return new WaitForSeconds(0.5f);
			GetComponent<AudioSource>().PlayOneShot(grenadeLoadSound);
			yield return new WaitForSeconds(0.3f);
		}
		else
		{
			grenadeReverse.renderer.enabled = true;
			grenadeReverse.animation.Play("LoadAuto");
			yield return new WaitForSeconds(0.9f);
			GetComponent<AudioSource>().PlayOneShot(grenadeLoadSound);
			yield return new WaitForSeconds(0.3f);
		}
		if (tutorialGroup == 2)
		{
			TutorialStep(2, 3);
		}
		grenadeLoadingAuto = false;
		grenadeChambered = true;
	}

	/// <summary>
	/// Delivers a new magazine: plays a sound, shows the indicator, waits 0.8 s, plays the appear
	/// animation and 0.5 s later marks the magazine ready to be guided in.
	/// </summary>
	public virtual IEnumerator GetNewAmmo()
	{
		gettingAmmo = true;
		GetComponent<AudioSource>().PlayOneShot(reload3);
		clipIndicator.guiTexture.enabled = true;
		yield return new WaitForSeconds(0.8f);
		magazineBullet.renderer.enabled = true;
		gunBody.animation.Play("ClipAppear");
		yield return new WaitForSeconds(0.5f);
		newAmmoOnScreen = true;
		ammoNeedsGuiding = true;
		gettingAmmo = false;
	}

	/// <summary>
	/// Refills to 20 and plays the bump animation that matches topLock.
	/// </summary>
	public virtual IEnumerator Bump()
	{
		ammo = 20;
		UpdateClip();
		GetComponent<AudioSource>().PlayOneShot(reload3);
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
	/// Casts a ray up to 5 units from the main camera through the pointer and acts on the collider
	/// name. Nothing happens while a shot is in progress.
	/// </summary>
	public virtual IEnumerator CheckColliders()
	{
		if (!isFiring)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = default(RaycastHit);
			if (Physics.Raycast(ray, out hit, 5f))
			{
				if (hit.collider.name == "ReturnCameraControl")
				{
					Debug.Log("ManualReturn");
					// manualExplosionReturn tells FollowGrenade to skip its own camera return
					// after the explosion.
					manualExplosionReturn = true;
					followingGrenade = false;
					cameraControlScript.followingGrenade = false;
					grenadeFollowOffset = 0f;
					smoothing = 25f;
					yield return new WaitForSeconds(0.5f);
					// The grenade model reappears only when not zoomed, not silenced and a
					// launcher is attached; otherwise the grenade GUI button is shown.
					if (!zoomedIn && !silenced && grenadeAttached)
					{
						if (viewNormal)
						{
							grenade.renderer.enabled = true;
							grenade.animation.Play("Appear");
						}
						else
						{
							grenadeReverse.renderer.enabled = true;
							grenadeReverse.animation.Play("Appear");
						}
					}
					else
					{
						grenadeButtonGUI.guiTexture.enabled = true;
					}
					yield return new WaitForSeconds(0.4f);
					grenadeOnScreen = true;
					firingGrenade = false;
					canChangeTutorial = true;
				}
				if (hit.collider.name == "GrenadeTriggerControl" && grenadeAttached)
				{
					Debug.Log("GrenadeFirePressed!");
					// A grenade fires only when chambered and with its slide fully closed. The
					// slide collider is switched off briefly so the same touch does not open it.
					if (grenadeChambered && grenadeSlideClosedFull)
					{
						firingGrenade = true;
						grenadeOnScreen = false;
						StartCoroutine_Auto(DisableGrenadeSlide());
						FireGrenade();
					}
				}
				if (hit.collider.name == "SelectorSwitchControl")
				{
					ToggleFireMode();
				}
				// The torch switch works only on the front view, where the torch model is visible.
				if (hit.collider.name == "TorchTriggerControl" && viewNormal && torchAttached)
				{
					if (torchOn)
					{
						torchOn = false;
						GetComponent<AudioSource>().PlayOneShot(menuSound1);
						torchGlow.renderer.enabled = false;
						torchGlowOtherSide.renderer.enabled = false;
					}
					else
					{
						torchOn = true;
						GetComponent<AudioSource>().PlayOneShot(menuSound2);
						torchGlow.renderer.enabled = true;
					}
				}
				if (hit.collider.name == "LaserTriggerControl" && laserAttached)
				{
					if (laserBeamOn)
					{
						laserBeamOn = false;
						GetComponent<AudioSource>().PlayOneShot(laserBeamOffSound);
						if (viewNormal)
						{
							laserBeam.renderer.enabled = false;
						}
						else
						{
							laserBeamOtherSide.renderer.enabled = false;
						}
					}
					else
					{
						laserBeamOn = true;
						GetComponent<AudioSource>().PlayOneShot(laserBeamOnSound);
						if (viewNormal)
						{
							laserBeam.renderer.enabled = true;
						}
						else
						{
							laserBeamOtherSide.renderer.enabled = true;
						}
					}
				}
				// Same firing sequence as FireFromButton, with two differences: in safety mode the
				// coroutine simply ends without the safety message, and non-automatic shots hold
				// isFiring for 0.08 s through SlowTriggerHold.
				if (hit.collider.name == "TriggerControl")
				{
					triggerHeldDown = true;
					cameraControlScript.SetNavigate(false);
					if (!autoFireHold)
					{
						currentTapReference = triggerTapReference;
					}
					if (!isBusy)
					{
						if (chambered)
						{
							if (fireMode != 2)
							{
								FireGun();
							}
							else
							{
								yield break;
							}
							if (fireMode == 0)
							{
								StartCoroutine_Auto(ConstantFireTimer());
							}
							if (ammo == 0)
							{
								chambered = false;
							}
							if (ammo > 0)
							{
								ammo--;
								UpdateClip();
							}
							if (unlimitedAmmo && needsBump)
							{
								chambered = false;
							}
							if (fireMode == 0)
							{
								StartCoroutine_Auto(triggerHold());
							}
							else
							{
								StartCoroutine_Auto(SlowTriggerHold());
							}
						}
						else
						{
							Debug.Log("Not Chambered");
							GetComponent<AudioSource>().PlayOneShot(emptyClick);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Disables the grenade slide collider for 0.2 s so the touch that fired the grenade cannot
	/// also drag the slide.
	/// </summary>
	public virtual IEnumerator DisableGrenadeSlide()
	{
		grenadeSlideControlCollider.active = false;
		yield return new WaitForSeconds(0.2f);
		grenadeSlideControlCollider.active = true;
	}

	/// <summary>
	/// Plays the recoil animation: the bipod animation whenever a lowered bipod is attached, else
	/// the extended-stock animation if the stock is out, else the grip animation, else the plain
	/// one. Each is rewound first so rapid shots restart it.
	/// </summary>
	public virtual void FireGun()
	{
		// Firing the last chambered round with the magazine empty moves the rifle tutorial to its
		// empty step.
		if (ammo == 0 && tutorialGroup == 1)
		{
			TutorialStep(1, 4);
		}
		if (!firstBulletFired)
		{
			firstBulletFired = true;
			if (TutorialTrigger.guiTexture.enabled && tutorialGroup == 1)
			{
				StartCoroutine_Auto(FadeOut(TutorialTrigger));
			}
		}
		if (stockExtended)
		{
			if (bipodIsDown && bipodAttached)
			{
				gunBody.animation.Rewind("FireBipod");
				gunBody.animation.Play("FireBipod");
			}
			else
			{
				gunBody.animation.Rewind("FireStockExtended");
				gunBody.animation.Play("FireStockExtended");
			}
		}
		else if (bipodIsDown && bipodAttached)
		{
			gunBody.animation.Rewind("FireBipod");
			gunBody.animation.Play("FireBipod");
		}
		else if (gripAttached)
		{
			Debug.Log("Firing Grip");
			gunBody.animation.Rewind("FireGrip");
			gunBody.animation.Play("FireGrip");
		}
		else
		{
			gunBody.animation.Rewind("Fire");
			gunBody.animation.Play("Fire");
		}
		StartCoroutine_Auto(EjectShell());
		Flash();
	}

	/// <summary>
	/// Fires the grenade from the current side's model, marks it unchambered and starts the camera
	/// follow.
	/// </summary>
	public virtual void FireGrenade()
	{
		canChangeTutorial = false;
		manualExplosionReturn = false;
		TutorialTrigger.guiTexture.enabled = false;
		if (viewNormal)
		{
			grenade.renderer.enabled = false;
			grenadeProjectile.renderer.enabled = true;
			grenade.animation.Play("Fire");
			GetComponent<AudioSource>().PlayOneShot(grenadeFireSound);
			grenadeChambered = false;
			StartCoroutine_Auto(FollowGrenade());
		}
		else
		{
			grenadeReverse.renderer.enabled = false;
			grenadeProjectileReverse.renderer.enabled = true;
			grenadeReverse.animation.Play("Fire");
			GetComponent<AudioSource>().PlayOneShot(grenadeFireSound);
			grenadeChambered = false;
			StartCoroutine_Auto(FollowGrenade());
		}
	}

	/// <summary>
	/// Grenade timeline: the camera follows with offset 4.5 and slow smoothing; after 0.6 s the
	/// grenade explodes; 1.5 s later the camera returns unless a manual return already happened;
	/// 0.5 s after that the grenade reappears; 0.4 s later firing is finished.
	/// </summary>
	public virtual IEnumerator FollowGrenade()
	{
		Debug.Log("About To Follow Grenade");
		followingGrenade = true;
		cameraControlScript.followingGrenade = true;
		grenadeFollowOffset = 4.5f;
		smoothing = 3f;
		yield return new WaitForSeconds(0.6f);
		grenade.renderer.enabled = false;
		grenadeReverse.renderer.enabled = false;
		StartCoroutine_Auto(ExplodeGrenade());
		yield return new WaitForSeconds(1.5f);
		if (!manualExplosionReturn)
		{
			followingGrenade = false;
			cameraControlScript.followingGrenade = false;
			grenadeFollowOffset = 0f;
			smoothing = 25f;
			yield return new WaitForSeconds(0.5f);
			if (!zoomedIn && !silenced && grenadeAttached)
			{
				if (viewNormal)
				{
					grenade.renderer.enabled = true;
					grenade.animation.Play("Appear");
				}
				else
				{
					grenadeReverse.renderer.enabled = true;
					grenadeReverse.animation.Play("Appear");
				}
			}
			else
			{
				grenadeButtonGUI.guiTexture.enabled = true;
			}
			yield return new WaitForSeconds(0.4f);
			grenadeOnScreen = true;
			firingGrenade = false;
			canChangeTutorial = true;
		}
	}

	/// <summary>
	/// Shows the flash at scale 1.4, then 2, each for 0.033 s, then hides it.
	/// </summary>
	public virtual IEnumerator GrenadeFlash()
	{
		flash.renderer.enabled = true;
		flash.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
		yield return new WaitForSeconds(0.033f);
		flash.transform.localScale = new Vector3(2f, 2f, 2f);
		yield return new WaitForSeconds(0.033f);
		flash.renderer.enabled = false;
	}

	/// <summary>
	/// Emits 9 explosion particles and hides both projectiles. With the grenade tutorial on, the
	/// text is hidden and the tutorial restarts at step 1 after 2.25 real seconds.
	/// </summary>
	public virtual IEnumerator ExplodeGrenade()
	{
		GetComponent<AudioSource>().PlayOneShot(grenadeExplodeSound);
		explosion.particleEmitter.Emit(9);
		grenadeProjectile.renderer.enabled = false;
		grenadeProjectileReverse.renderer.enabled = false;
		if (tutorialGroup == 2 && isTutorialOn)
		{
			tutorialText.guiTexture.enabled = false;
			yield return new WaitForSeconds(2.25f * slowMoFactor);
			TutorialStep(2, 1);
		}
	}

	/// <summary>
	/// Ejects a spent shell from the slot given by ejectShellReference, spins it at a random speed,
	/// advances the slot and plays a shell sound when it lands. Slots outside 1 to 8 would leave
	/// ejectedShell null.
	/// </summary>
	public virtual IEnumerator EjectShell()
	{
		GameObject ejectedShell = null;
		int shellReference = ejectShellReference;
		if (shellReference == 1)
		{
			ejectedShell = shell1;
		}
		else if (shellReference == 2)
		{
			ejectedShell = shell2;
		}
		else if (shellReference == 3)
		{
			ejectedShell = shell3;
		}
		else if (shellReference == 4)
		{
			ejectedShell = shell4;
		}
		else if (shellReference == 5)
		{
			ejectedShell = shell5;
		}
		else if (shellReference == 6)
		{
			ejectedShell = shell6;
		}
		else if (shellReference == 7)
		{
			ejectedShell = shell7;
		}
		else if (shellReference == 8)
		{
			ejectedShell = shell8;
		}
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		// The int overload of Random.Range excludes the upper bound, so this is 0 or 1 with equal
		// chance.
		int fastorslow = UnityEngine.Random.Range(0, 2);
		if (fastorslow == 0)
		{
			StartCoroutine_Auto(ShellSpinSlow(ejectedShell));
		}
		else
		{
			StartCoroutine_Auto(ShellSpinFast(ejectedShell));
		}
		// ejectShellReference / 10 is integer division, so for slots 1 to 8 it adds 0 and the wait
		// is 0.6 s.
		float waitTime = 0.6f + ejectShellReference / 10;
		// Wraps the slot: 8 becomes 0 then 1, while 3 becomes 3 then 4.
		ejectShellReference %= 8;
		ejectShellReference++;
		yield return new WaitForSeconds(waitTime);
		// Shell sounds rotate through shellSoundMaker the same way gunshots rotate through
		// soundMaker.
		shellSoundMaker[shellSoundEmitter].Stop();
		shellSoundMaker[shellSoundEmitter].Play();
		shellSoundEmitter++;
		if (shellSoundEmitter == shellSoundMaker.Length)
		{
			shellSoundEmitter = 0;
		}
	}

	/// <summary>
	/// Spins a shell by stepping its texture offset through a sprite sheet: columns 0.125 to 0.875
	/// in x, with four rows per column from 0 down to -0.1875 and then four more from -0.25 down to
	/// -0.4375. That is 56 frames of animationFrameTime after a 0.02 s delay.
	/// </summary>
	public virtual IEnumerator ShellSpinSlow(GameObject shell)
	{
		yield return new WaitForSeconds(0.02f);
		float i = 1f;
		while (i < 8f)
		{
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.0625f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.1875f));
			yield return new WaitForSeconds(animationFrameTime);
			i += 1f;
		}
		float i2 = 1f;
		while (i2 < 8f)
		{
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.25f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.3125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.375f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.4375f));
			yield return new WaitForSeconds(animationFrameTime);
			i2 += 1f;
		}
	}

	/// <summary>
	/// Faster spin over the same sheet: two rows per column pass, skipping every other row, with
	/// the whole sequence played twice, so 56 frames in all.
	/// </summary>
	public virtual IEnumerator ShellSpinFast(GameObject shell)
	{
		int p = 0;
		while (p < 2)
		{
			float i = 1f;
			while (i < 8f)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0f));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
				i += 1f;
			}
			float i2 = 1f;
			while (i2 < 8f)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.25f));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.375f));
				yield return new WaitForSeconds(animationFrameTime);
				i2 += 1f;
			}
			p++;
		}
	}

	/// <summary>
	/// Shows the indicator texture for the current ammo count and hides the magazine's top bullet
	/// at 0. With unlimited ammo a count of 1 is reset to 20 after showing, so the gun never runs
	/// dry.
	/// </summary>
	public virtual void UpdateClip()
	{
		int remaining = ammo;
		if (remaining == 0)
		{
			clipIndicator.guiTexture.texture = ammo0;
			magazineBullet.renderer.enabled = false;
		}
		else if (remaining == 1)
		{
			clipIndicator.guiTexture.texture = ammo1;
			if (unlimitedAmmo)
			{
				ammo = 20;
			}
		}
		else if (remaining == 2)
		{
			clipIndicator.guiTexture.texture = ammo2;
		}
		else if (remaining == 3)
		{
			clipIndicator.guiTexture.texture = ammo3;
		}
		else if (remaining == 4)
		{
			clipIndicator.guiTexture.texture = ammo4;
		}
		else if (remaining == 5)
		{
			clipIndicator.guiTexture.texture = ammo5;
		}
		else if (remaining == 6)
		{
			clipIndicator.guiTexture.texture = ammo6;
		}
		else if (remaining == 7)
		{
			clipIndicator.guiTexture.texture = ammo7;
		}
		else if (remaining == 8)
		{
			clipIndicator.guiTexture.texture = ammo8;
		}
		else if (remaining == 9)
		{
			clipIndicator.guiTexture.texture = ammo9;
		}
		else if (remaining == 10)
		{
			clipIndicator.guiTexture.texture = ammo10;
		}
		else if (remaining == 11)
		{
			clipIndicator.guiTexture.texture = ammo11;
		}
		else if (remaining == 12)
		{
			clipIndicator.guiTexture.texture = ammo12;
		}
		else if (remaining == 13)
		{
			clipIndicator.guiTexture.texture = ammo13;
		}
		else if (remaining == 14)
		{
			clipIndicator.guiTexture.texture = ammo14;
		}
		else if (remaining == 15)
		{
			clipIndicator.guiTexture.texture = ammo15;
		}
		else if (remaining == 16)
		{
			clipIndicator.guiTexture.texture = ammo16;
		}
		else if (remaining == 17)
		{
			clipIndicator.guiTexture.texture = ammo17;
		}
		else if (remaining == 18)
		{
			clipIndicator.guiTexture.texture = ammo18;
		}
		else if (remaining == 19)
		{
			clipIndicator.guiTexture.texture = ammo19;
		}
		else if (remaining == 20)
		{
			clipIndicator.guiTexture.texture = ammo20;
		}
	}

	/// <summary>
	/// A silenced shot only plays the silenced sound. Otherwise it restarts the muzzle flash
	/// animation and plays the gunshot on the next pooled source, wrapping to the first after the
	/// last.
	/// </summary>
	public virtual void Flash()
	{
		if (silenced)
		{
			GetComponent<AudioSource>().PlayOneShot(silencedGunShot);
			return;
		}
		newMuzzleFlash.active = true;
		newMuzzleAnimationScript.animationIndex = 0;
		soundMaker[soundEmitter].Stop();
		soundMaker[soundEmitter].Play();
		soundEmitter++;
		if (soundEmitter == soundMaker.Length)
		{
			soundEmitter = 0;
		}
	}

	/// <summary>
	/// Ejects an unfired round when the slide is pulled with one chambered. It shares the slot
	/// counter and timing with EjectShell and plays the full-round sound on landing.
	/// </summary>
	public virtual IEnumerator EjectBullet()
	{
		GameObject ejectedShell = null;
		int shellReference = ejectShellReference;
		if (shellReference == 1)
		{
			ejectedShell = bullet1;
		}
		else if (shellReference == 2)
		{
			ejectedShell = bullet2;
		}
		else if (shellReference == 3)
		{
			ejectedShell = bullet3;
		}
		else if (shellReference == 4)
		{
			ejectedShell = bullet4;
		}
		else if (shellReference == 5)
		{
			ejectedShell = bullet5;
		}
		else if (shellReference == 6)
		{
			ejectedShell = bullet6;
		}
		else if (shellReference == 7)
		{
			ejectedShell = bullet7;
		}
		else if (shellReference == 8)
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
		float waitTime = 0.6f + ejectShellReference / 10;
		ejectShellReference %= 8;
		ejectShellReference++;
		yield return new WaitForSeconds(waitTime);
		GetComponent<AudioSource>().PlayOneShot(shellFull);
	}

	/// <summary>
	/// Holds isFiring for 0.2 s after an automatic-mode shot.
	/// </summary>
	public virtual IEnumerator triggerHold()
	{
		isFiring = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
	}

	/// <summary>
	/// Holds isFiring for 0.08 s after a non-automatic shot from the trigger collider.
	/// </summary>
	public virtual IEnumerator SlowTriggerHold()
	{
		isFiring = true;
		yield return new WaitForSeconds(0.08f);
		isFiring = false;
	}

	public virtual void CheckSlide()
	{
	}

	public virtual void ToggleFilteredTexture()
	{
	}

	/// <summary>
	/// Shows five lever frames, each for 0.016 real seconds, then the open lever, and marks the
	/// lever open.
	/// </summary>
	public virtual IEnumerator PullLever()
	{
		leverClosed.renderer.enabled = false;
		leverFrames[0].renderer.enabled = true;
		yield return new WaitForSeconds(0.016f * slowMoFactor);
		leverFrames[1].renderer.enabled = true;
		leverFrames[0].renderer.enabled = false;
		yield return new WaitForSeconds(0.016f * slowMoFactor);
		leverFrames[2].renderer.enabled = true;
		leverFrames[1].renderer.enabled = false;
		yield return new WaitForSeconds(0.016f * slowMoFactor);
		leverFrames[3].renderer.enabled = true;
		leverFrames[2].renderer.enabled = false;
		yield return new WaitForSeconds(0.016f * slowMoFactor);
		leverFrames[4].renderer.enabled = true;
		leverFrames[3].renderer.enabled = false;
		yield return new WaitForSeconds(0.016f * slowMoFactor);
		leverFrames[4].renderer.enabled = false;
		leverOpen.renderer.enabled = true;
		leverIsClosed = false;
	}

	/// <summary>
	/// Plays the lever frames in reverse back to the closed model and marks the lever closed.
	/// </summary>
	public virtual IEnumerator ReleaseLever()
	{
		leverOpen.renderer.enabled = false;
		leverFrames[4].renderer.enabled = true;
		yield return new WaitForSeconds(0.016f * slowMoFactor);
		leverFrames[3].renderer.enabled = true;
		leverFrames[4].renderer.enabled = false;
		yield return new WaitForSeconds(0.016f * slowMoFactor);
		leverFrames[2].renderer.enabled = true;
		leverFrames[3].renderer.enabled = false;
		yield return new WaitForSeconds(0.016f * slowMoFactor);
		leverFrames[1].renderer.enabled = true;
		leverFrames[2].renderer.enabled = false;
		yield return new WaitForSeconds(0.016f * slowMoFactor);
		leverFrames[0].renderer.enabled = true;
		leverFrames[1].renderer.enabled = false;
		yield return new WaitForSeconds(0.016f * slowMoFactor);
		leverFrames[0].renderer.enabled = false;
		leverClosed.renderer.enabled = true;
		leverIsClosed = true;
	}

	/// <summary>
	/// Runs every frame the button is held. It casts a ray up to 5 units from the pointer and
	/// drives the slide, magazine, stock or bipod, depending on the collider hit and the drag
	/// already in progress.
	/// </summary>
	public virtual void SlideTouch()
	{
		RaycastHit hit = default(RaycastHit);
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		if (Physics.Raycast(ray, out hit, 5f))
		{
			if (hit.collider.name == "SlideControl" && !movingToOtherSide)
			{
				cameraControlScript.SetNavigate(false);
				if (!slideOffsetCalc)
				{
					// The first frame of a drag records where the finger hit, and on the reverse
					// side also opens the lever.
					slideOffset = hit.point.x;
					slideTouchPosition = hit.point;
					slideOffsetCalc = true;
					if (!viewNormal && leverIsClosed && !leverMoving)
					{
						StartCoroutine_Auto(PullLever());
					}
				}
				// slideCalc is the rest position plus the finger's travel; the slide follows only
				// while slideCalc lies above -0.05 and below slideReturnPosition.
				slideCalc = slideReturnPosition + hit.point.x - slideOffset;
				if (!(slideCalc <= -0.05f) && !(slideCalc >= slideReturnPosition))
				{
					Vector3 slidePosition = slide.transform.position;
					slidePosition.x = slideCalc;
					slide.transform.position = slidePosition;
				}
				userSliding = true;
			}
			// Once a magazine drag starts it keeps going while the flag is set, even when the ray
			// misses, and the collider is enlarged to 0.3 by 0.3 so the finger keeps hitting it.
			if (hit.collider.name == "MagazineControl" || ammoControlTouched)
			{
				if (!movingToOtherSide && !zooming)
				{
					if (!ammoControlTouched)
					{
						ammoControlTouched = true;
						ammoControlOriginalPosition = hit.point.y;
						ammoControlOriginalPositionX = hit.point.x;
						otherColliders.SetActiveRecursively(false);
						newAmmoReturnPosition = ammoTransform.localPosition;
						if (newAmmoOnScreen)
						{
							newAmmoTouchedOnce = true;
						}
						magazineBoxCollider.size = new Vector3(0.3f, 0.3f, 0.05f);
					}
					ammoControlCurrentPosition = hit.point.y;
					ammoControlCurrentPositionX = hit.point.x;
					// Finger travel is scaled by 10 for y and by -10 for x, so moving 0.03 down
					// gives an offset of -0.3.
					ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10f;
					ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX) * -10f;
					if (ammoAttached)
					{
						// An attached magazine only moves down. Pulling it more than 0.25 below
						// rest, a finger travel of 0.025, detaches it and drops all loaded rounds.
						if (!(ammoControlOffset > 0f))
						{
							Vector3 magazinePosition = ammoTransform.localPosition;
							magazinePosition.y = ammoCrateReturnPosition + ammoControlOffset;
							ammoTransform.localPosition = magazinePosition;
						}
						if (!(ammoControlOffset >= -0.25f) && ammoAttached)
						{
							ammoAttached = false;
							ammo = 0;
							GetComponent<AudioSource>().PlayOneShot(reload1);
						}
					}
					else
					{
						if (ammoOnscreen)
						{
							Vector3 magazinePosition = ammoTransform.localPosition;
							magazinePosition.y = ammoCrateReturnPosition + ammoControlOffset;
							ammoTransform.localPosition = magazinePosition;
						}
						if (newAmmoOnScreen)
						{
							// A new magazine follows the finger and tilts by (x - 0.3) * 10
							// degrees around z.
							ammoTransform.localPosition = newAmmoReturnPosition + new Vector3(ammoControlOffsetX, ammoControlOffset, 0f);
							Vector3 magazineAngles = ammoTransform.localEulerAngles;
							magazineAngles.z = (ammoTransform.localPosition.x - 0.3f) * 10f;
							ammoTransform.localEulerAngles = magazineAngles;
							Vector3 newAmmoPosition = ammoTransform.localPosition;
							// The magazine seats when its local x lies between -2.66 and -2.2 and
							// its y between -1.1 and -0.2. Seating refills to 20 and moves the
							// rifle tutorial to step 3 or 1 depending on chambered.
							if (!(newAmmoPosition.x <= -2.66f) && !(newAmmoPosition.x >= -2.2f) && !(newAmmoPosition.y >= -0.2f) && !(newAmmoPosition.y <= -1.1f) && !ammoAttached)
							{
								GetComponent<AudioSource>().PlayOneShot(reload2);
								gunBody.animation.Play("InsertClip");
								ammo = 20;
								UpdateClip();
								ammoAttached = true;
								ammoOnscreen = true;
								newAmmoOnScreen = false;
								ammoNeedsGuiding = false;
								newAmmoTouchedOnce = false;
								ammoAttached = true;
								if (chambered)
								{
									TutorialStep(1, 3);
								}
								else
								{
									TutorialStep(1, 1);
								}
							}
						}
					}
				}
			}
			if (hit.collider.name == "StockControl" && !movingToOtherSide && !fixedStockAttached)
			{
				if (!stockTouched)
				{
					stockTouchOriginal = hit.point.x;
					stockTouched = true;
				}
				// Moving right of the start by more than 0.025 collapses an extended stock; moving
				// left by more than 0.025 extends a collapsed one.
				if (!(hit.point.x <= stockTouchOriginal + 0.025f) && stockExtended && !stockMoving)
				{
					StartCoroutine_Auto(CollapseStock());
				}
				if (!(hit.point.x >= stockTouchOriginal - 0.025f) && !stockExtended && !stockMoving)
				{
					StartCoroutine_Auto(ExtendStock());
				}
			}
			if (hit.collider.name == "BipodControl" && !movingToOtherSide && !fixedStockAttached && bipodAttached)
			{
				if (!stockTouched)
				{
					stockTouchOriginal = hit.point.x;
					stockTouched = true;
				}
				// The bipod uses the same 0.025 thresholds: right folds it up, left unfolds it.
				if (!(hit.point.x <= stockTouchOriginal + 0.025f) && bipodIsDown && !bipodIsMoving)
				{
					StartCoroutine_Auto(FoldBipod());
				}
				if (!(hit.point.x >= stockTouchOriginal - 0.025f) && !bipodIsDown && !bipodIsMoving)
				{
					StartCoroutine_Auto(UnfoldBipod());
				}
			}
		}
	}

	/// <summary>
	/// Starts a hint at alpha 0 and raises it by 0.025 per frame to 0.5, which takes 20 frames.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn)
	{
		Color color = fadeIn.color;
		color.a = 0f;
		fadeIn.color = color;
		fadeIn.guiTexture.enabled = true;
		float i = 0f;
		while (i < 0.5f)
		{
			color = fadeIn.color;
			color.a = i;
			fadeIn.color = color;
			yield return null;
			i += 0.025f;
		}
		color = fadeIn.color;
		color.a = 0.5f;
		fadeIn.color = color;
	}

	/// <summary>
	/// Lowers alpha from 0.5 by 0.025 per frame, then disables the hint and resets alpha to 0.5 so
	/// a later enable shows it at half strength.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut)
	{
		Color color;
		float i = 0.5f;
		while (i > 0f)
		{
			color = fadeOut.color;
			color.a = i;
			fadeOut.color = color;
			yield return null;
			i -= 0.025f;
		}
		fadeOut.guiTexture.enabled = false;
		color = fadeOut.color;
		color.a = 0.5f;
		fadeOut.color = color;
	}

	/// <summary>
	/// Collapses the stock, shifts the camera by 0.05 in x, and after 0.25 s marks it collapsed.
	/// stockMoving blocks a second stock move meanwhile.
	/// </summary>
	public virtual IEnumerator CollapseStock()
	{
		stockMoving = true;
		GetComponent<AudioSource>().PlayOneShot(stockSlideSound);
		gunBody.animation.Play("StockCollapse");
		StartCoroutine_Auto(AdjustCameraBy(new Vector3(0.05f, 0f, 0f), 16));
		stockOffset = 0.05f;
		yield return new WaitForSeconds(0.25f);
		stockMoving = false;
		stockExtended = false;
	}

	/// <summary>
	/// The reverse of CollapseStock: extends the stock, clears the camera offset and marks it
	/// extended after 0.25 s.
	/// </summary>
	public virtual IEnumerator ExtendStock()
	{
		stockMoving = true;
		GetComponent<AudioSource>().PlayOneShot(stockSlideSound);
		gunBody.animation.Play("StockExtend");
		StartCoroutine_Auto(AdjustCameraBy(new Vector3(-0.05f, 0f, 0f), 16));
		stockOffset = 0f;
		yield return new WaitForSeconds(0.25f);
		stockMoving = false;
		stockExtended = true;
	}

	/// <summary>
	/// Eases the camera toward its start position plus amount over a fixed number of steps. At 60
	/// fps each step closes about 42 %, so after 10 steps about 0.5 % of the gap remains. Update is
	/// easing toward the matching offset field at the same time.
	/// </summary>
	public virtual IEnumerator AdjustCameraBy(Vector3 amount, int steps)
	{
		Vector3 currentPosition = cameraTransform.position;
		int frame = 0;
		while (frame < steps)
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, currentPosition + amount, Time.deltaTime * 25f);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
			frame++;
		}
	}

	/// <summary>
	/// Folds the bipod by showing the frames in order, each for 0.016 real seconds, then shows the
	/// raised model and marks it up.
	/// </summary>
	public virtual IEnumerator FoldBipod()
	{
		bipodIsMoving = true;
		GetComponent<AudioSource>().PlayOneShot(bipodFoldSound);
		int i = 0;
		if (viewNormal)
		{
			bipodDown.renderer.enabled = false;
			i = 0;
			while (i < bipodFrames.Length - 1)
			{
				bipodFrames[i].renderer.enabled = true;
				if (i > 0)
				{
					bipodFrames[i - 1].renderer.enabled = false;
				}
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				i++;
			}
			bipodFrames[i - 1].renderer.enabled = false;
			bipodUp.renderer.enabled = true;
		}
		else
		{
			bipodDownOtherSide.renderer.enabled = false;
			i = 0;
			while (i < bipodFramesOtherSide.Length - 1)
			{
				bipodFramesOtherSide[i].renderer.enabled = true;
				if (i > 0)
				{
					bipodFramesOtherSide[i - 1].renderer.enabled = false;
				}
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				i++;
			}
			bipodFramesOtherSide[i - 1].renderer.enabled = false;
			bipodUpOtherSide.renderer.enabled = true;
		}
		bipodIsMoving = false;
		bipodIsDown = false;
	}

	/// <summary>
	/// Unfolds the bipod by showing the frames from last to first, then shows the lowered model and
	/// marks it down.
	/// </summary>
	public virtual IEnumerator UnfoldBipod()
	{
		bipodIsMoving = true;
		GetComponent<AudioSource>().PlayOneShot(bipodUnfoldSound);
		int i = 0;
		if (viewNormal)
		{
			bipodUp.renderer.enabled = false;
			i = bipodFrames.Length - 1;
			while (i >= 0)
			{
				bipodFrames[i].renderer.enabled = true;
				if (i < bipodFrames.Length - 1)
				{
					bipodFrames[i + 1].renderer.enabled = false;
				}
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				i--;
			}
			bipodFrames[0].renderer.enabled = false;
			bipodDown.renderer.enabled = true;
		}
		else
		{
			bipodUpOtherSide.renderer.enabled = false;
			i = bipodFrames.Length - 1;
			while (i >= 0)
			{
				bipodFramesOtherSide[i].renderer.enabled = true;
				if (i < bipodFrames.Length - 1)
				{
					bipodFramesOtherSide[i + 1].renderer.enabled = false;
				}
				Debug.Log(i);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				i--;
			}
			bipodFramesOtherSide[0].renderer.enabled = false;
			bipodDownOtherSide.renderer.enabled = true;
		}
		bipodIsMoving = false;
		bipodIsDown = true;
	}

	/// <summary>
	/// Applies a tutorial step: sets the text and moves the arrow or trigger hint to screen
	/// positions for the current side. It also sets arrowDestination and starts or fades the
	/// matching hints when the tutorial is on. Group 1 is the rifle and any other group the
	/// grenade.
	/// </summary>
	public virtual void TutorialStep(int groupReference, int step)
	{
		if (groupReference == 1)
		{
			if (step == 1)
			{
				tutorialStep = 1;
				tutorialText.guiTexture.texture = tutorialStep1;
				Vector3 arrowPosition = TutorialArrow.transform.position;
				arrowPosition.y = 0.6062312f;
				TutorialArrow.transform.position = arrowPosition;
				if (viewNormal)
				{
					arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.502741f;
					TutorialArrow.transform.position = arrowPosition;
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					// A negative x scale on the reverse side mirrors the arrow so it points the
					// other way.
					arrowScale.x = 0.05875f;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.3033692f;
				}
				else
				{
					arrowPosition = TutorialArrow.transform.position;
					arrowPosition.y = 0.6062312f;
					TutorialArrow.transform.position = arrowPosition;
					arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.4951732f;
					TutorialArrow.transform.position = arrowPosition;
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = -0.05875f;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.6829872f;
				}
				if (!arrowAnimating && isTutorialOn)
				{
					StartCoroutine_Auto(AnimateArrow());
				}
			}
			else if (step == 2)
			{
				tutorialStep = 2;
				tutorialText.guiTexture.texture = tutorialStep2;
				TutorialArrow.guiTexture.enabled = false;
			}
			else if (step == 3)
			{
				tutorialStep = 3;
				tutorialText.guiTexture.texture = tutorialStep3;
				TutorialArrow.guiTexture.enabled = false;
				// Clearing firstBulletFired lets the next shot fade out the trigger hint shown
				// here.
				firstBulletFired = false;
				if (viewNormal)
				{
					TutorialTrigger.transform.position = new Vector3(0.3632411f, 0.4377989f, -1f);
				}
				else
				{
					TutorialTrigger.transform.position = new Vector3(0.6372361f, 0.4377989f, -1f);
				}
				if (isTutorialOn && !TutorialTrigger.guiTexture.enabled)
				{
					StartCoroutine_Auto(FadeIn(TutorialTrigger));
				}
			}
			else if (step == 4)
			{
				tutorialStep = 4;
				tutorialText.guiTexture.texture = tutorialStep4;
				TutorialArrow.guiTexture.enabled = false;
			}
		}
		else
		{
			if (step == 1)
			{
				Vector3 arrowPosition = TutorialArrow.transform.position;
				arrowPosition.y = 0.403f;
				TutorialArrow.transform.position = arrowPosition;
				tutorialStep = 1;
				tutorialText.guiTexture.texture = grenadeStep1;
				if (tutorialGrenade.guiTexture.enabled)
				{
					StartCoroutine_Auto(FadeOut(tutorialGrenade));
				}
				if (viewNormal)
				{
					arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.557f;
					TutorialArrow.transform.position = arrowPosition;
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = -0.2f;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.75f;
				}
				else
				{
					arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.35f;
					TutorialArrow.transform.position = arrowPosition;
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = 0f;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.16f;
				}
				if (isTutorialOn)
				{
					TutorialArrow.guiTexture.enabled = true;
					if (TutorialTrigger.guiTexture.enabled)
					{
						StartCoroutine_Auto(FadeOut(TutorialTrigger));
					}
					if (!arrowAnimating)
					{
						StartCoroutine_Auto(AnimateArrow());
					}
				}
			}
			else if (step == 2)
			{
				tutorialStep = 2;
				tutorialText.guiTexture.texture = grenadeStep2;
				TutorialArrow.guiTexture.enabled = false;
				if (zoomedIn)
				{
					StartCoroutine_Auto(Zoom());
				}
				tutorialGrenade.transform.position = new Vector3(0.6352f, 0.1531f, -1f);
				if (isTutorialOn)
				{
					if (TutorialTrigger.guiTexture.enabled)
					{
						StartCoroutine_Auto(FadeOut(TutorialTrigger));
					}
					if (!tutorialGrenade.guiTexture.enabled)
					{
						StartCoroutine_Auto(FadeIn(tutorialGrenade));
					}
				}
			}
			else if (step == 3)
			{
				tutorialStep = 3;
				tutorialText.guiTexture.texture = grenadeStep3;
				if (viewNormal)
				{
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = 0f;
					TutorialArrow.transform.localScale = arrowScale;
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.75f;
					TutorialArrow.transform.position = arrowPosition;
					arrowDestination = 0.54f;
				}
				else
				{
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = -0.2f;
					TutorialArrow.transform.localScale = arrowScale;
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.16f;
					TutorialArrow.transform.position = arrowPosition;
					arrowDestination = 0.35f;
				}
				if (isTutorialOn)
				{
					TutorialArrow.guiTexture.enabled = true;
					if (TutorialTrigger.guiTexture.enabled)
					{
						StartCoroutine_Auto(FadeOut(TutorialTrigger));
					}
					if (!arrowAnimating)
					{
						StartCoroutine_Auto(AnimateArrow());
					}
				}
			}
			else if (step == 4)
			{
				TutorialArrow.guiTexture.enabled = false;
				tutorialStep = 4;
				tutorialText.guiTexture.texture = grenadeStep4;
				if (viewNormal)
				{
					TutorialTrigger.transform.position = new Vector3(0.43f, 0.312f, -1f);
				}
				else
				{
					TutorialTrigger.transform.position = new Vector3(0.42f, 0.312f, -1f);
				}
				if (isTutorialOn && !TutorialTrigger.guiTexture.enabled)
				{
					StartCoroutine_Auto(FadeIn(TutorialTrigger));
				}
			}
		}
	}

	/// <summary>
	/// Resolves the camera control and muzzle animation scripts and hides the muzzle flash. Update,
	/// Flash and most toggles use these references, so they must be set before input arrives.
	/// </summary>
	public virtual void Main()
	{
		cameraControlScript = mainCamera.GetComponent(typeof(HKG3CameraControl)) as HKG3CameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
