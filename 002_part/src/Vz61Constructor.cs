/*
 * Runs an interactive gun simulator scene: each frame it reads touches and mouse input, hit-tests
 * on-screen GUITexture buttons, raycasts the gun's named colliders, and turns these into firing,
 * slide racking, magazine drag, eject and insert, fire-mode and stock toggles, zoom and side-flip
 * camera moves, and the settings, accessories and tutorial overlays. Awake finds the GUI objects
 * and loads textures, Start resets state, and cacheReturnPosition later records the rest positions
 * that the slide, trigger and magazine drags measure against. Shots enter through FireFromButton,
 * CheckColliders or SlideTouch, go through FireGun (animation, shell, flash and sound), and then
 * lower ammo and call UpdateClip; full auto chains ConstantFireTimer into CheckAutoFire. Shared
 * flags (ammo, chambered, isBusy, isFiring, the zoom flags, slowMoFactor) gate these paths, and
 * the zoom and accessory state is copied into the Vz61CameraControl script.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class Vz61Constructor : MonoBehaviour {
	/// <summary>
	/// Screen position saved when a press begins; every Check* hit test reads this rather than the
	/// live mouse position, so a button is judged where the touch started.
	/// </summary>
	private Vector3 fingerPos = new Vector3();
	/// <summary>
	/// Stays false until the first mouse release. Until then presses, holds and the Escape and Menu
	/// keys are ignored, so the touch that opened the scene cannot fire or open menus.
	/// </summary>
	public bool firstTouch;
	/// <summary>
	/// Holds the Animation component that plays every gun clip used here (Fire, ClipOut, ClipIn,
	/// InsertClip, ClipAppear, Bump, BumpToplock, StockExtend, StockCollapse, Semi, Safe, Full);
	/// its renderer is swapped with gunBack when the view flips sides.
	/// </summary>
	public GameObject gunBody;
	public GameObject gunBack;
	/// <summary>
	/// Dragged along world x by SlideTouch and put back at slideReturnPosition when the finger
	/// lifts.
	/// </summary>
	public GameObject slide;
	public GameObject knife;
	public GameObject scope;
	public GameObject scopeOS;
	public GameObject stock;
	public GameObject stockBack;
	/// <summary>
	/// For silencer, stock, stockBack and innerBarrel, ToggleOtherSide enables the OS-suffixed
	/// renderer and hides the plain one while viewNormal is false, and swaps them back when it
	/// returns to true.
	/// </summary>
	public GameObject stockOS;
	public GameObject stockBackOS;
	public GameObject trigger;
	/// <summary>
	/// Only one of Magazine and Drum renders at a time, chosen by ToggleMagazine; the drag, drop
	/// and insert code always moves Magazine's transform through ammoTransform.
	/// </summary>
	public GameObject Magazine;
	public GameObject Drum;
	public GameObject silencer;
	public GameObject silencerOS;
	public GameObject frontSight;
	public GameObject rearSight;
	public GameObject barrelStockIn;
	public GameObject barrelStockOut;
	public GameObject stockHolder;
	public GameObject stockHolder2;
	public GameObject stockHolderOS;
	public GameObject stockHolder2OS;
	public GameObject innerBarrel;
	public GameObject innerBarrelOS;
	public GameObject chamber;
	/// <summary>
	/// Re-parented under the magazine transform in cacheReturnPosition, so the collider follows the
	/// magazine while it is dragged or falls.
	/// </summary>
	public GameObject magazineCollider;
	/// <summary>
	/// Enlarged to 0.3 by 0.3 once a magazine drag starts and reset to 0.09 by 0.12 on release, so
	/// the finger can stray from the magazine without losing the raycast hit.
	/// </summary>
	public BoxCollider magazineBoxCollider;
	/// <summary>
	/// Switched off recursively while the magazine is held and back on at every release, so during
	/// a drag the per-frame raycast is not caught by other controls.
	/// </summary>
	public GameObject otherColliders;
	public GameObject slideColliderControl;
	public GameObject RearSightControl;
	public GameObject FrontSightControl;
	/// <summary>
	/// Selects 50-round capacity and drumIndicator when true, 20-round capacity and clipIndicator
	/// when false; Reload, LimitAmmo, UpdateClip and the insert path all branch on it.
	/// </summary>
	public bool drumActive;
	public GameObject newMuzzleFlash;
	public GameObject FireModeAuto;
	public GameObject FireModeSemi;
	public GameObject FireModeSafe;
	public GameObject FireModeAutoOS;
	public GameObject FireModeSemiOS;
	public GameObject FireModeSafeOS;
	public Camera mainCamera;
	/// <summary>
	/// Set when the settings tab is tapped inside the accessories panel, so ToggleSettings switches
	/// panels instead of closing the menu; ToggleSettings clears it after switching.
	/// </summary>
	public bool backToSettings;
//GUI Functions and Elements
	private GameObject otherSideGUI;
	private GameObject topMenuGUI;
	
	private GameObject GUISettingsButton;
	private Texture2D settingsButtonActiveGUI;
	private Texture2D settingsButtonInactiveGUI;
	
	/// <summary>
	/// The fire button shows its active texture after a press reaches FireFromButton and its
	/// inactive texture after every release.
	/// </summary>
	private GameObject GUIFireButton;
	private Texture2D fireButtonActiveGUI;
	private Texture2D fireButtonInactiveGUI;
	
	private GameObject GUIZoomButton;
	private Texture2D zoomButtonActiveGUI;
	private Texture2D zoomButtonInactiveGUI;
	
	private GameObject GUITutorialButton;
	private Texture2D tutorialButtonActiveGUI;
	private Texture2D tutorialButtonInactiveGUI;
	
	private GameObject GUIControlCloseMenu;
	private GameObject GUIControlReload;
	private GameObject GUIControlSelectGun;
	private GameObject GUIControlAccessoriesTab;
	private GameObject GUIControlSettingsTab;
	
	private GameObject settingsMenuGUI;
	private GameObject accessoriesMenuGUI;
	
	/// <summary>
	/// Each settings toggle below has its GUITexture plus two textures for its two states; the
	/// toggle methods swap the texture along with the flag.
	/// </summary>
	private GameObject slowMoGUI;
	private Texture2D slowMo2DTexture;
	private Texture2D fastMo2DTexture;
	
	private GameObject unlimitedAmmoGUI;
	private Texture2D unlimitedAmmoTexture;
	private Texture2D limitedAmmoTexture;
	
	private GameObject thumbstickControlGUI;
	private Texture2D regularControlTexture;
	private Texture2D invertedControlTexture;
	public GUITexture silencerAttachedGUI;
	public Texture2D silencerAttachedTexture;
	public Texture2D silencerDetachedTexture;
	public GUITexture magazineAttachedGUI;
	public Texture2D magazineTexture;
	public Texture2D drumTexture;
	public GUITexture scopeAttachedGUI;
	public Texture2D attachedTexture;
	public Texture2D detachedTexture;
	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	public Texture2D tutorialStep5;
	public GUITexture TutorialArrow;
	public GUITexture TutorialSlide;
	public GUITexture TutorialTrigger;
	/// <summary>
	/// Current tutorial step, 1 to 5, written only through TutorialStep: Reload sets 1 or 3,
	/// pulling the slide far enough sets 2 (rounds left) or 4 (empty), chambering sets 3, and a
	/// shot fired with ammo at 0 sets 4.
	/// </summary>
	public int tutorialStep =1;
	public bool isTutorialOn;

	public bool arrowAnimating;
	/// <summary>
	/// World x that AnimateArrow eases the tutorial arrow toward: 0.174 on the normal side, 0.724
	/// on the flipped side.
	/// </summary>
	public float arrowDestination;
	public bool firstBulletFired;
	public GameObject switchIndicator;
	public Texture2D switchAuto;
	public Texture2D switchSemi;
	public Texture2D switchSafe;
	public Transform cameraTransform;
	
	/// <summary>
	/// UpdateClip shows the texture whose number equals ammo; a count outside 0 to 20 leaves the
	/// previous texture in place.
	/// </summary>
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
	/// Drum counterpart of the clip textures, covering counts 0 to 50.
	/// </summary>
	public GUITexture drumIndicator;
	public Texture2D Dammo50;
	public Texture2D Dammo49;
	public Texture2D Dammo48;
	public Texture2D Dammo47;
	public Texture2D Dammo46;
	public Texture2D Dammo45;
	public Texture2D Dammo44;
	public Texture2D Dammo43;
	public Texture2D Dammo42;
	public Texture2D Dammo41;
	public Texture2D Dammo40;
	public Texture2D Dammo39;
	public Texture2D Dammo38;
	public Texture2D Dammo37;
	public Texture2D Dammo36;
	public Texture2D Dammo35;
	public Texture2D Dammo34;
	public Texture2D Dammo33;
	public Texture2D Dammo32;
	public Texture2D Dammo31;
	public Texture2D Dammo30;
	public Texture2D Dammo29;
	public Texture2D Dammo28;
	public Texture2D Dammo27;
	public Texture2D Dammo26;
	public Texture2D Dammo25;
	public Texture2D Dammo24;
	public Texture2D Dammo23;
	public Texture2D Dammo22;
	public Texture2D Dammo21;
	public Texture2D Dammo20;
	public Texture2D Dammo19;
	public Texture2D Dammo18;
	public Texture2D Dammo17;
	public Texture2D Dammo16;
	public Texture2D Dammo15;
	public Texture2D Dammo14;
	public Texture2D Dammo13;
	public Texture2D Dammo12;
	public Texture2D Dammo11;
	public Texture2D Dammo10;
	public Texture2D Dammo9;
	public Texture2D Dammo8;
	public Texture2D Dammo7;
	public Texture2D Dammo6;
	public Texture2D Dammo5;
	public Texture2D Dammo4;
	public Texture2D Dammo3;
	public Texture2D Dammo2;
	public Texture2D Dammo1;
	public Texture2D Dammo0;
	
    /// <summary>
    /// Pixel coordinates of the press, the release and the current hold, truncated to whole pixels.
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
    
    //Audio
    public AudioClip gunShot;
    public AudioClip silencedGunShot;
    /// <summary>
    /// pullBack plays once per rack when the slide crosses the pull threshold; letGo plays on every
    /// slide release.
    /// </summary>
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

    //Vars
    public bool triggerHeldDown;
    /// <summary>
    /// True for a short window after each release (see AutoFireHold). A press inside that window
    /// does not refresh currentTapReference, so an auto-fire chain started by it stops at its first
    /// timer check.
    /// </summary>
    public bool autoFireHold;
    public bool isSettingsMenu;
    public bool isAccessoriesMenu;
    public bool isSwiping;
    
    /// <summary>
    /// Held true for 0.2 s after a full-auto shot and 0.08 s after other trigger shots; while true,
    /// shake fire, the fire button, Reload, every raycast control and the live-round eject on
    /// racking are all skipped.
    /// </summary>
    public bool isFiring;
    /// <summary>
    /// Set during Reload and for one frame in ToggleSettings; blocks firing and opening settings
    /// from the button.
    /// </summary>
    public bool isBusy;
    /// <summary>
    /// True while the slide is being dragged; the release handler uses it to decide whether to
    /// chamber and snap the slide back.
    /// </summary>
    public bool userSliding;
    public bool triggerSliding;
    /// <summary>
    /// Set true only by a full slide rack released with ammo above 0; a shot taken with ammo
    /// already at 0 clears it.
    /// </summary>
    public bool chambered;
    /// <summary>
    /// When true, UpdateClip refills the count as soon as it reaches 1, so the indicator never
    /// shows an empty magazine.
    /// </summary>
    public bool unlimitedAmmo;
    public bool regularThumbstick;
    public bool triggerPulledBack;
    public bool silenced;
    public bool knifeActive;
    public bool textureFiltered;
    public bool stockActive;
    public bool silenceActive;
    public bool scopeActive;
    public bool zooming;
    public bool zoomedIn;
    public bool zoomedOut;
    public bool isSlowMo;
    /// <summary>
    /// Latch for the first frame of a slide drag; slideOffset then keeps the first hit x, so the
    /// slide moves relative to where the finger landed and not to the finger's absolute position.
    /// </summary>
    public bool slideOffsetCalc;
    public bool triggerOffsetCalc;
    /// <summary>
    /// Set once per rack when slideCalc passes -0.151; the release chambers a round only if this
    /// was set, so a partial pull does nothing.
    /// </summary>
    public bool hammerSoundHasTriggered;
    /// <summary>
    /// When true, the next shake runs Bump instead of firing and clears the flag; it also disables
    /// the reload button and makes a shot in unlimited mode leave the gun unchambered.
    /// </summary>
    public bool needsBump;
    /// <summary>
    /// Chooses the BumpToplock clip over Bump; cleared, along with topLockOffset, on every slide
    /// release.
    /// </summary>
    public bool topLock;
    /// <summary>
    /// True for the whole ToggleOtherSide coroutine; blocks a second flip, stops slide dragging,
    /// and is the only time Update eases the camera while zoomed out.
    /// </summary>
    public bool movingToOtherSide;
    public bool viewNormal=true;
    
    /// <summary>
    /// Z offset added to originalCameraPosition by every camera target: 0 on the normal side, 3.4
    /// on the flipped side, and 1.72 during the first phase of a flip.
    /// </summary>
    public float viewDifferentOffset;
    /// <summary>
    /// Extra camera height used only during the first phase of a side flip (0.175), reset to 0 once
    /// the flip finishes.
    /// </summary>
    public float viewHeightJumpOffset;
    /// <summary>
    /// Start overwrites this with 20, so the initial count the player sees is always a full box
    /// magazine.
    /// </summary>
    public int ammo= 30;
    public int zoomDirection;
    public int zoomPivot;
    public int triggerTapReference;
    public int currentTapReference;
    /// <summary>
    /// 0 is full auto (shots chain through ConstantFireTimer), 1 is one shot per press, and 2
    /// blocks firing; ToggleFireMode cycles 0, 1, 2, 0.
    /// </summary>
    public int fireMode;
    /// <summary>
    /// Next pooled shell (1 to 14) and next pooled bullet (1 to 7) to reuse; both wrap around after
    /// the last one.
    /// </summary>
    public int ejectShellReference =1;
    public int ejectBulletReference =1;
    public float slideOffset;
    /// <summary>
    /// Candidate slide x computed each drag frame; Update compares it with -0.151 to decide when
    /// the rack counts.
    /// </summary>
    public float slideCalc;
    public float slideReturnPosition;
    public float triggerOffset;
    public float triggerCalc;
    public float triggerReturnPosition;
    public float localTriggerReturnPosition;
    /// <summary>
    /// Either 1 or 0.25, matching Time.timeScale. Lerp rates are divided by it and coroutine waits
    /// multiplied by it, which cancels the time scale: at 0.25, deltaTime shrinks to a quarter and
    /// dividing by 0.25 restores the normal rate, so camera moves keep their real-time speed in
    /// slow motion.
    /// </summary>
    public float slowMoFactor;
    public float inputAcceleration;
    /// <summary>
    /// Low-pass filtered acceleration per axis, used by FixedUpdate as the gravity estimate that is
    /// subtracted to find sudden shakes.
    /// </summary>
    public float myAccelerometer1;
    public float myAccelerometer2;
    public float myAccelerometer3;
    /// <summary>
    /// Time of the last accepted shake; FixedUpdate ignores shakes for 0.5 s after it.
    /// </summary>
    public float lastTime;
    public float topLockOffset;
    /// <summary>
    /// Wait between sprite frames in the shell and bullet spin coroutines; SlowMo sets 0.016 at
    /// normal speed and 0.01 in slow motion, and until SlowMo first runs it keeps its default of 0.
    /// </summary>
    public float animationFrameTime;
    public float smoothing= 25;
    /// <summary>
    /// Camera position captured in Start; every zoom, flip and accessory move targets an offset
    /// from it.
    /// </summary>
    public Vector3 originalCameraPosition;
    public bool stockMoving;
    public bool ammoControlTouched;
    /// <summary>
    /// World y of the finger when a magazine drag starts; the drag offset is the later y minus
    /// this, multiplied by 10.
    /// </summary>
    public float ammoControlOriginalPosition;
    public float ammoControlCurrentPosition;
    public bool ammoAttached=true;
    public float ammoControlOffset;
    public float ammoControlAdjustedOffset;
    /// <summary>
    /// Magazine's resting local y, used to snap an attached magazine back and as the base of the
    /// pull-down offset.
    /// </summary>
    public float ammoCrateReturnPosition;
    /// <summary>
    /// True while the ejected magazine is still falling; it turns false once the magazine passes
    /// local y -7, which starts GetNewAmmo.
    /// </summary>
    public bool ammoOnscreen=true;
    /// <summary>
    /// True while a replacement magazine waits to be dragged into the well; SlideTouch then
    /// positions it from newAmmoReturnPosition.
    /// </summary>
    public bool newAmmoOnScreen;
    public Transform ammoTransform;
    /// <summary>
    /// Extra downward step per frame for a falling magazine, growing by 0.015 each frame and reset
    /// when the magazine leaves the screen.
    /// </summary>
    public float ammoAcceleration;
    public bool ammoNeedsGuiding;
    /// <summary>
    /// Local spot where a replacement magazine appears; the drag offsets are added to it.
    /// </summary>
    public Vector3 newAmmoReturnPosition;
    /// <summary>
    /// Latch set when a replacement magazine reaches the insert window, so the insert runs once;
    /// cleared on release.
    /// </summary>
    public bool ammoAttaching;
    public float ammoControlOriginalPositionX;
    public float ammoControlCurrentPositionX;
    public float ammoControlOffsetX;
    /// <summary>
    /// A replacement magazine hovers until it is first grabbed; after that, letting go makes it
    /// fall, and past local y -10 another replacement is fetched.
    /// </summary>
    public bool newAmmoTouchedOnce;
    public bool gettingAmmo;
	//Scripts 
	public Vz61CameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
    
    
    
    public float speed= 5.0f;
    public Vector3 swipeVector=Vector3.zero;
    public float deceleration = 0.8f;
    
    //new shells
    public GameObject shell1;
	/// <summary>
	/// Pool of 14 shell objects that EjectShell reuses in turn rather than creating new ones.
	/// </summary>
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
	
	//new bullets
    public GameObject bullet1;
	/// <summary>
	/// Bullet objects that EjectBullet reuses in turn; the rotation covers bullet1 to bullet7.
	/// </summary>
	public GameObject bullet2;
	public GameObject bullet3;
	public GameObject bullet4;
	public GameObject bullet5;
	public GameObject bullet6;
	public GameObject bullet7;
	public GameObject bullet8;
	
    private int varFireMode = 0;
	/// <summary>
	/// 0 when the stock is folded, 1 when extended; CheckColliders reads it to pick extend or
	/// collapse.
	/// </summary>
	private int stockState = 0;
	private bool rearSightUp = true;
	private bool frontSightUp = true;
	
	//Camera offsets when toggling accesories
	private float stockOffsetCamera;
	/// <summary>
	/// Camera x shift for accessories: 0.15 with the silencer and 0.302 with the stock. Targets add
	/// silenceOffsetCamera minus stockOffsetCamera, so with both fitted x moves by -0.152.
	/// </summary>
	private float silenceOffsetCamera;
	/// <summary>
	/// SoundChange copies one of these two sources into the firing sound slots.
	/// </summary>
	public AudioSource silencedSound;
	public AudioSource fireSound;
	
	//Sound system Variables
	public AudioSource[] soundMaker;
	/// <summary>
	/// Sources that play shell landing sounds in turn, indexed by shellSoundEmitter.
	/// </summary>
	public AudioSource[] shellSoundMaker;
	/// <summary>
	/// Round-robin indices into soundMaker and shellSoundMaker; each use stops and restarts the
	/// current source, then moves on and wraps at the array length.
	/// </summary>
	private int soundEmitter = 0;
	private int shellSoundEmitter = 0;
	

	/// <summary>
	/// On pause it ends the analytics session, allowing a 120000 ms (two minute) continuation
	/// window; on resume it starts a session again.
	/// </summary>
	public virtual void OnApplicationPause (bool paused) {
		bool pause = true;
		if(paused == pause) {
			FlurryAndroid.setContinueSessionMillis(120000);
			FlurryAndroid.onEndSession();
      } else {
         FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
      }
	}
	/// <summary>
	/// Looks up GUI objects by hierarchy path and loads the menu textures from Resources. Start and
	/// the input handlers dereference these without null checks, so a renamed path makes later
	/// calls throw.
	/// </summary>
	public virtual void Awake () {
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
		GUIControlSettingsTab = GameObject.Find("GUIControl/GUIControl-SettingsTab");
		GUIControlAccessoriesTab = GameObject.Find("GUIControl/GUIControl-AccessoriesTab");
		settingsButtonActiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-SettingsActive", typeof(Texture2D));
		settingsButtonInactiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-SettingsInactive", typeof(Texture2D));
		fireButtonActiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-FireActive", typeof(Texture2D));
		fireButtonInactiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-FireInactive", typeof(Texture2D));
		zoomButtonActiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-ZoomActive", typeof(Texture2D));
		zoomButtonInactiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-ZoomInactive", typeof(Texture2D));
		tutorialButtonActiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-TutorialActive", typeof(Texture2D));
		tutorialButtonInactiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-TutorialInactive", typeof(Texture2D));
		slowMo2DTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-MotionSlow", typeof(Texture2D));
		fastMo2DTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-MotionNormal", typeof(Texture2D));
		unlimitedAmmoTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-AmmoUnlimited", typeof(Texture2D));
		limitedAmmoTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-AmmoLimited", typeof(Texture2D));
		regularControlTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-ThumbstickRegular", typeof(Texture2D));
		invertedControlTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-ThumbstickInverted", typeof(Texture2D));
		// These assignments replace whatever the inspector held in the public silencer and
		// magazine texture fields.
		silencerAttachedTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-SilencerAttached", typeof(Texture2D));
		silencerDetachedTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-SilencerDetached", typeof(Texture2D));
		drumTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-MagazineDrum", typeof(Texture2D));
		magazineTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-MagazineBox", typeof(Texture2D));
	}
	/// <summary>
	/// Resets the scene to a known state: landscape, normal speed, 20 rounds, nothing chambered,
	/// menus hidden, and the thumbstick direction restored from PlayerPrefs.
	/// </summary>
	public virtual void Start () {
		FlurryAndroid.onPageView();
		FlurryAndroid.logEvent("Launched Gun - P99", false);
		Screen.orientation = ScreenOrientation.Landscape;
		// Must be captured before any zoom or flip runs, since every camera target is an offset
		// from it.
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		ammo = 20;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		
		// ClampForever keeps clips on their last frame; slide and magazine drags switch to Once,
		// and each release sets ClampForever back.
		gunBody.animation.wrapMode = WrapMode.ClampForever;
		// Rest positions are read after a short delay rather than here; see cacheReturnPosition.
		StartCoroutine(cacheReturnPosition());

		cameraTransform = mainCamera.transform;
		
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		// PlayerPrefs.GetFloat returns 0 for a missing key, so with nothing saved the else branch
		// picks regular control; only a stored -1 gives inverted.
		float holderFloat = PlayerPrefs.GetFloat("thumbstickDirection");
		if(holderFloat == -1) {
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
			regularThumbstick = false;
		} else {
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
			regularThumbstick = true;
			
		}
		
		// Time.timeScale is global and persists across scene loads, so slow motion from an earlier
		// session is undone here.
		Time.timeScale = 1;
		slowMoFactor = 1;
	}
	
	/// <summary>
	/// Waits 0.2 s, then records where the slide, trigger and magazine rest. Slide, trigger and
	/// magazine handling measure against these values, which keep their defaults of 0 until the
	/// wait ends.
	/// </summary>
	public virtual IEnumerator cacheReturnPosition () {
		yield return new WaitForSeconds (0.2f);
		
		slideReturnPosition = slide.transform.position.x;
		triggerReturnPosition = trigger.transform.position.x;
		localTriggerReturnPosition = trigger.transform.localPosition.x;
		ammoTransform = Magazine.transform;
		// Parenting the collider to the magazine makes raycasts for MagazineControl follow the
		// magazine as it moves.
		magazineCollider.transform.parent = ammoTransform;
		ammoCrateReturnPosition = ammoTransform.localPosition.y;
		newAmmoReturnPosition = new Vector3(-5.16f, -1.2f, -0.02f);
	}
	
	/// <summary>
	/// Detects a shake: filtered = 0.1 × raw + 0.9 × filtered per axis, and the shake strength is
	/// the length of raw minus filtered. For example, with x filtered at 0 and a raw x of 2.5, the
	/// filter moves to 0.25 and the residual 2.25 passes the 2.2 threshold; a raw x of 2 gives 1.8
	/// and is ignored.
	/// </summary>
	public virtual void FixedUpdate () {
        //Update the gravity vector, while filtering the acceleration values to account for 
        //transverse acceleration of the player.
        myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * (1.0f - 0.1f);
        myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * (1.0f - 0.1f);
        myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * (1.0f - 0.1f);
 
        // Compute the magnitude of movement by the current event.
        float accX = Input.acceleration.x - myAccelerometer1;
        float accY = Input.acceleration.y - myAccelerometer2;
        float accZ = Input.acceleration.z - myAccelerometer3;
 
        //If the movement speed reached, we execute the code contains... 
        //  and Time.time is to prevent it from being executed for the following 0.5 second.
        if (Mathf.Sqrt(accX * accX + accY * accY + accZ * accZ) >= 2.2f && Time.time > lastTime + 0.5f)
        {
			
			// A shake fires only when no bump is pending, no shot or reload is in progress, and
			// the trigger is not held.
			if(!needsBump && !isFiring && !isBusy && triggerHeldDown == false)
			FireFromButton();
			// A pending bump takes the shake instead; lastTime is set either way, starting the 0.5
			// s cooldown.
			if(needsBump) {
				needsBump = false;
				StartCoroutine(Bump());
			}
            lastTime = Time.time;
        }  
		
	}
	
	/// <summary>
	/// Per-frame driver, in order: ease the camera, handle the back and menu keys, move falling
	/// magazines, check the slide rack threshold, dispatch a new press, handle a release, and keep
	/// dragging while held.
	/// </summary>
	public virtual void Update () {
	//Zoom the camera in and out when toggled.

		if(!zooming) {
			// While zoomed in, only z is eased toward the side offset; x, y and the field of view
			// were set by Zoom.
			if(zoomedIn) {
				if(mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset) {
					// t = deltaTime × 25 / slowMoFactor; at 60 fps this is about 0.42, so each
					// frame closes roughly 42% of the remaining gap.
					float camX = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime*25/ slowMoFactor);
					Vector3 camY = cameraTransform.position;
					camY.z = camX;
					cameraTransform.position = camY;
				}
			} else if(zoomedOut) {
				// While zoomed out, the camera is eased here only during a side flip; otherwise
				// Zoom, StockZoom or SilenceZoom placed it.
				if(movingToOtherSide) {
					if(mainCamera.transform.position != originalCameraPosition + new Vector3(silenceOffsetCamera - stockOffsetCamera, 0, viewDifferentOffset)) {
						cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(silenceOffsetCamera - stockOffsetCamera, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime*25/ slowMoFactor);
					}
				}
			} else {
				// With no accessory fitted the whole position is eased back to base plus the side
				// and height offsets; with an accessory fitted only z is eased, leaving the
				// accessory x shift in place.
				if(!stockActive && !silenceActive) {
					if(mainCamera.transform.position != originalCameraPosition + new Vector3(0, 0, viewDifferentOffset)) {
						cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition+ new Vector3(0, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime*25/ slowMoFactor);
					}
				} else {
					if(mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset) {
						float camX = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime*25/ slowMoFactor);
						Vector3 camY = cameraTransform.position;
						camY.z = camX;
						cameraTransform.position = camY;
					}
				}
			}
		}
		// Back key: restores normal speed, stores the gun selection scene name under LoadLevel,
		// and loads the Loading scene, which is expected to read that key.
		if(Input.GetKeyUp(KeyCode.Escape) && firstTouch == true) {
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			GetComponent<AudioSource>().PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		if(Input.GetKeyUp(KeyCode.Menu) && firstTouch == true) {
			GetComponent<AudioSource>().PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
		}
		// The ejected magazine falls unless the finger holds it: each frame it drops 0.05 plus
		// ammoAcceleration, which grows by 0.015, giving steps of 0.05, 0.065, 0.08 and so on. The
		// steps are per frame, so the fall speed depends on the frame rate.
		if(ammoAttached == false) {
			if(ammoOnscreen) {
				if(!ammoControlTouched) {
					ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoTransform.localPosition.y - (.05f + ammoAcceleration), ammoTransform.localPosition.z);
					ammoAcceleration += .015f;
				}
				// Once the magazine passes local y -7 it counts as gone and a replacement is
				// fetched.
				if(ammoTransform.localPosition.y < -7) {
					ammoOnscreen = false;
					StartCoroutine(GetNewAmmo());
					ammoAcceleration = 0;
				}
			}
		}
		// A replacement magazine falls the same way only after it has been grabbed once and let
		// go; below -10 it is discarded and another one is fetched.
		if(newAmmoOnScreen == true && ammoAttached == false) {
			if(!ammoControlTouched && newAmmoTouchedOnce == true) {
				ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoTransform.localPosition.y - (.05f + ammoAcceleration), ammoTransform.localPosition.z);
					ammoAcceleration += .015f;
			}
			if(ammoTransform.localPosition.y < -10) {
				newAmmoOnScreen = false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration = 0;
				newAmmoTouchedOnce = false;
			}
		}
		
		// While racking, crossing slideCalc below -0.151 counts as a full pull;
		// hammerSoundHasTriggered makes the sound, tutorial step and eject run once per pull.
		if(userSliding == true) {
			if(slideCalc >= -.151f) {
			} else {
				if(hammerSoundHasTriggered == false) {
					 GetComponent<AudioSource>().PlayOneShot(pullBack);
					hammerSoundHasTriggered = true;
					if(ammo > 0) {
						TutorialStep(2);
					} else {
						TutorialStep(4);
					}
					
					// Racking with a round already chambered throws out a live round; the release
					// then chambers the next round from the magazine.
					if(chambered == true && !isFiring) {
						StartCoroutine(EjectBullet());
					}
				}
			}
		}
		// A press runs a different set of hit tests for normal play, the settings panel and the
		// accessories panel; raycast controls are handled by the CheckColliders coroutine.
		if(Input.GetMouseButtonDown(0) == true && firstTouch == true) {
	        downX = (int)Input.mousePosition.x;
	        downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			if(isSettingsMenu == false) {
				CheckTutorial();
				CheckOtherSide();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				StartCoroutine(CheckColliders());

			} else {
				if(isAccessoriesMenu) {
					CheckSilencer();
					CheckMagazine();
					CheckSettings();
					CheckCloseSettings();
					CheckBackToGunSelection();
				} else {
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
		// Each release bumps triggerTapReference, which ends any auto-fire chain begun by the last
		// press, and opens the AutoFireHold window.
		if(Input.GetMouseButtonUp(0) == true) {
			if(firstTouch == true) {
				triggerTapReference += 1;
				triggerHeldDown = false;
				StartCoroutine(AutoFireHold());
		        upX = (int)Input.mousePosition.x;
		        upY = (int)Input.mousePosition.y;
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				if(isSettingsMenu == false) {
					
				
					
					if(userSliding == true) {
						float normalizedCalc = -slideCalc;
					normalizedCalc = Mathf.Clamp (normalizedCalc, 0.0f, 0.08f);
					normalizedCalc /= 0.08f;
						
						userSliding = false;
						GetComponent<AudioSource>().PlayOneShot(letGo);
						
						topLock = false;
						topLockOffset = 0;
						// Chambering happens only for a full rack. For example, with 20 rounds, a
						// full pull and release leaves chambered true and ammo 19; with ammo at 0
						// the chamber is left empty.
						if(hammerSoundHasTriggered == true) {
							if(ammo == 0) {
								chambered = false;
							}
							if(ammo > 0) {
								chambered = true;
								ammo -= 1;
								UpdateClip();
								TutorialStep(3);
							}
						}
						hammerSoundHasTriggered = false;
						slideOffsetCalc = false;
						// The slide and trigger snap back to the rest positions cached by
						// cacheReturnPosition.
						slide.transform.position = new Vector3(slideReturnPosition, slide.transform.position.y, slide.transform.position.z);
					}
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					trigger.transform.localPosition = new Vector3(localTriggerReturnPosition, trigger.transform.localPosition.y, trigger.transform.localPosition.z);
					otherColliders.SetActiveRecursively(true);
					magazineCollider.active = true;
					// A magazine that was pulled but not far enough to eject jumps back to its
					// rest height, and its grip collider returns to normal size.
					if(ammoControlTouched == true) {
						if(ammoAttached == true) {
							ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoCrateReturnPosition, ammoTransform.localPosition.z);
						}
						magazineBoxCollider.size = new Vector3(0.09f, 0.12f, 0.05f);//Remove emphasize on magazine grip
						}
					ammoControlTouched = false;
					ammoAttaching = false;
						gunBody.animation.wrapMode = WrapMode.ClampForever;
				}

			}
			else {
				
				firstTouch = true;
				
				
			}
			
		}
		// While held outside menus, SlideTouch is started every frame; each run raycasts once and
		// updates whichever drag is under the finger.
		if(Input.GetMouseButton(0) == true) {
			if(firstTouch == true) {
				mouseX = (int)Input.mousePosition.x;
				mouseY = (int)Input.mousePosition.y;
				if(isSettingsMenu == false) {
					StartCoroutine(SlideTouch());
				}
			}
		}
	}
	
	/// <summary>
	/// Starts a zoom step only when none is running, since Zoom reads and flips the zoom flags at
	/// its start.
	/// </summary>
	public virtual void CheckZoom() {
		if(GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming) {
			StartCoroutine(Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}
	public virtual void CheckBackToGunSelection () {
		if(GUIControlSelectGun.guiTexture.HitTest(fingerPos)) {
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			GetComponent<AudioSource>().PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}
	/// <summary>
	/// Three-state zoom cycle: normal goes to zoomed in; zoomed in goes to zoomed out when the
	/// stock or silencer is fitted, otherwise back to normal; zoomed out goes back to normal. Each
	/// branch steps the field of view one degree per wait of 0.016 × slowMoFactor seconds, eases
	/// the camera, then snaps to a final value. The flags are copied to the camera control script
	/// so it matches.
	/// </summary>
	public virtual IEnumerator Zoom () {
		if(zoomedOut == true) { 
			zooming = true;
			zoomedOut = false;
			cameraControlScript.zoomedOut = false;
			cameraControlScript.zoomedNorm = true;
			cameraControlScript.zoomedIn = false;
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			if(stockActive || silenceActive) {
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			}
			// Zoomed out to normal: field of view 31 down to 20 in 12 steps, then 18.25.
			for(int i = 31; i > 19; i -= 1) {
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.1f, 0, viewDifferentOffset), Time.deltaTime*25/ slowMoFactor);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		} else if(zoomedIn == true) {
			
			
			if(stockActive || silenceActive) {
				zooming = true;
				zoomedIn = false;
				zoomedOut = true;
				cameraControlScript.zoomedNorm = false;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.zoomedOut = true;
				GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
				if(!silenceActive) {
					cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
					// Zoomed in to out: 22 steps from 9 to 30, then 31; the target x is shifted by
					// the stock offset, or by 0.1 when the silencer is fitted.
					for(int i = 9; i < 31; i += 1) {
						mainCamera.fieldOfView = i;
						cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0 - stockOffsetCamera, 0, viewDifferentOffset), Time.deltaTime*25/ slowMoFactor);
						yield return new WaitForSeconds(0.016f * slowMoFactor);
					}
				} else {
					for(int i = 9; i < 31; i += 1) {
						mainCamera.fieldOfView = i;
						cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.1f, 0, viewDifferentOffset), Time.deltaTime*25/ slowMoFactor);
						yield return new WaitForSeconds(0.016f * slowMoFactor);
					}
				}
				if(silenceActive) {
					cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
				}
				mainCamera.fieldOfView = 31f;
				zooming = false;
			} else {
				zooming = true;
				zoomedIn = false;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.zoomedOut = false;
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
				// Zoomed in to normal without accessories: 9 steps from 9 to 17, then 18.25.
				for(int i = 9; i < 18; i += 1) {
					mainCamera.fieldOfView = i;
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, 0, viewDifferentOffset), Time.deltaTime*25);
					yield return new WaitForSeconds(0.016f * slowMoFactor);
				}
				mainCamera.fieldOfView = 18.25f;
				zooming = false;
			}
			
			
		} else {
			// Zooming in hides the tutorial, since the tutorial is switched off here whenever it
			// is on.
			if(isTutorialOn) {
				ToggleTutorialObjects();
			}
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.zoomedOut = false;
			cameraControlScript.zoomedNorm = false;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;			
			// Steps run 18.2, 17.2 … 10.2 (9 steps) before snapping to 9.175.
			for(float i = 18.2f; i > 10; i -= 1) {
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.18f, 0.03f, viewDifferentOffset), Time.deltaTime*25/ slowMoFactor);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}
		
	}
	
	
	
		
	/// <summary>
	/// Forces the zoomed-out state when the stock extends from the normal view: 13 field of view
	/// steps from 18.25 to 30.25, then 31, easing the camera toward x -0.314.
	/// </summary>
	public virtual IEnumerator StockZoom () { 
		zooming = true;
		zoomedIn = false;
		zoomedOut = true;
		cameraControlScript.zoomedIn = false;
		cameraControlScript.zoomedNorm = false;
		cameraControlScript.zoomedOut = true;
		for(float i = 18.25f; i < 31; i += 1) {
			mainCamera.fieldOfView = i;
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.314f, 0, viewDifferentOffset), Time.deltaTime*25/ slowMoFactor);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
		mainCamera.fieldOfView = 31f;
		zooming = false;
	}
	
	/// <summary>
	/// Same as StockZoom but for fitting the silencer, easing toward x +0.218.
	/// </summary>
	public virtual IEnumerator SilenceZoom () { 
		zooming = true;
		zoomedIn = false;
		zoomedOut = true;
		cameraControlScript.zoomedIn = false;
		cameraControlScript.zoomedNorm = false;
		cameraControlScript.zoomedOut = true;
		for(float i = 18.25f; i < 31; i += 1) {
			mainCamera.fieldOfView = i;
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.218f, 0, viewDifferentOffset), Time.deltaTime*25/ slowMoFactor);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
		mainCamera.fieldOfView = 31f;
		zooming = false;
	}
	
	public virtual void CheckSlowMo () {
		if(slowMoGUI.guiTexture.HitTest(fingerPos) == true) {
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Toggles slow motion. It sets Time.timeScale and slowMoFactor together (0.25 or 1), lowers
	/// the audio pitch to 0.75, and tells the muzzle animation, touch pad and camera control about
	/// the new speed.
	/// </summary>
	public virtual void SlowMo () {
		
		if(isSlowMo) {
			GetComponent<AudioSource>().PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.guiTexture.texture = fastMo2DTexture;
			GetComponent<AudioSource>().pitch = 1;
			Time.timeScale = 1;
			slowMoFactor = 1;
			cameraControlScript.speed = 1;
			animationFrameTime = .016f;
		} else {
			GetComponent<AudioSource>().PlayOneShot(menuSound2);
			isSlowMo = true;
			newMuzzleAnimationScript.isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = .25f;
			slowMoGUI.guiTexture.texture = slowMo2DTexture;
			Time.timeScale = .25f;
			slowMoFactor = .25f;
			GetComponent<AudioSource>().pitch = .75f;
			cameraControlScript.speed = 2;
			animationFrameTime = .01f;
		}
	}
	
	public virtual void CheckLimitedAmmo () {
		if(unlimitedAmmoGUI.guiTexture.HitTest(fingerPos) == true) {
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Switching unlimited ammo on refills to full capacity (20 box, 50 drum); switching it off
	/// keeps the current count.
	/// </summary>
	public virtual void LimitAmmo () {
		if(unlimitedAmmo) {
			GetComponent<AudioSource>().PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture;
		} else {
			GetComponent<AudioSource>().PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.guiTexture.texture = unlimitedAmmoTexture;
			if(drumActive == false) {
				ammo = 20;
			} else {
				ammo = 50;
			}
			UpdateClip();
		}
	}
	
	public virtual void CheckThumbstick () {
		if(thumbstickControlGUI.guiTexture.HitTest(fingerPos) == true) {
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Toggles the thumbstick direction and saves it under thumbstickDirection, which Start reads
	/// on the next launch.
	/// </summary>
	public virtual void SetThumbstick () {
		if(regularThumbstick) {
			GetComponent<AudioSource>().PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1.0f);
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		} else {
			GetComponent<AudioSource>().PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1.0f);
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
		}
	}


	
	public virtual void CheckAccessories () {
		if(GUIControlAccessoriesTab.guiTexture.HitTest(fingerPos) == true) {
			ChooseAccessories();
			cameraControlScript.SetNavigate(false);
		}
	}
	/// <summary>
	/// Swaps the settings panel for the accessories panel; isSettingsMenu stays true, so Update
	/// sends presses to the accessories handlers.
	/// </summary>
	public virtual void ChooseAccessories () {
		isAccessoriesMenu = true;
								GetComponent<AudioSource>().PlayOneShot(menuSound2);
								settingsMenuGUI.guiTexture.enabled = false;
								slowMoGUI.guiTexture.enabled = false;
								unlimitedAmmoGUI.guiTexture.enabled = false;
								thumbstickControlGUI.guiTexture.enabled = false;
								accessoriesMenuGUI.guiTexture.enabled = true;
								silencerAttachedGUI.enabled = true;
								magazineAttachedGUI.enabled = true;
	}

	public virtual void CheckSilencer () {
		if(silencerAttachedGUI.guiTexture.HitTest(fingerPos) == true) {
			ToggleSilencer();
			cameraControlScript.SetNavigate(false);
		}
	}
	/// <summary>
	/// Removing the silencer clears its camera offsets, hides both silencer renderers, brings back
	/// the muzzle flash, and reframes the camera for the current zoom state; with the stock fitted,
	/// camera x is set straight to -0.22. Fitting it sets the offsets, shows the renderer for the
	/// current side and hides the flash. silenceActive is set before Zoom is started, so a
	/// zoomed-in view moves to zoomed out.
	/// </summary>
	public virtual void ToggleSilencer () {
		if(silenced) {
			silenced = false;
			silenceActive = false;
			SoundChange();
			silenceOffsetCamera = 0;
			cameraControlScript.silenceOffset = 0;
			cameraControlScript.silenceOffsetOut = 0;
			cameraControlScript.silenceActive = false;
			GetComponent<AudioSource>().PlayOneShot(menuSound1);
			silencer.renderer.enabled = false;
			silencerOS.renderer.enabled = false;
			silencerAttachedGUI.texture = silencerDetachedTexture;
			if(!stockActive) {
				if(!zoomedIn && !zoomedOut) {
					
					StartCoroutine(ReturnCamera());
				} if(zoomedOut) {
					StartCoroutine(Zoom());
				} if(zoomedIn) {
					StartCoroutine(Zoom());
				}
			} if(stockActive) {
				mainCamera.transform.position = new Vector3(-0.22f, mainCamera.transform.position.y, mainCamera.transform.position.z);
			}
			
			newMuzzleFlash.renderer.enabled = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
		} else {
			silenced = true;
			silenceActive = true;
			SoundChange();
			silenceOffsetCamera = 0.15f;
			cameraControlScript.silenceOffset = .28f;
			cameraControlScript.silenceOffsetOut = .10f;
			cameraControlScript.silenceActive = true;
			
			GetComponent<AudioSource>().PlayOneShot(menuSound2);
			if(viewNormal) {
				silencer.renderer.enabled = true;
			} else {
				silencerOS.renderer.enabled = true;
			}
			
			silencerAttachedGUI.texture = silencerAttachedTexture;
			if(!zoomedIn && !zoomedOut) {
				if(stockActive) {
					cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
				}
				StartCoroutine(SilenceZoom());
			}
			if(zoomedOut && stockActive) {
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			}
			
			newMuzzleFlash.renderer.enabled = false;
			if(zoomedIn) {
				StartCoroutine(Zoom());
			}
		}
	}

	
	public virtual void CheckMagazine () {
		if(magazineAttachedGUI.guiTexture.HitTest(fingerPos) == true) {
			ToggleMagazine();
		}
	}
	/// <summary>
	/// Switching magazine type reloads to the new type's full count. Since ammo is set just before
	/// the lookup, the chain resolves to Dammo50 for the drum and ammo20 for the box.
	/// </summary>
	public virtual void ToggleMagazine () {
		if(drumActive == false) {
			ammo = 50;
			magazineAttachedGUI.texture = drumTexture;
			// After these lines the drum indicator is visible and the clip indicator hidden.
			clipIndicator.gameObject.active = true;
			drumIndicator.gameObject.active = false;
			Drum.renderer.enabled = true;
			Magazine.renderer.enabled = false;
			drumActive = true;
			clipIndicator.gameObject.active = false;
			drumIndicator.gameObject.active = true;
			int varAmmo = ammo;
						if(varAmmo == 0){
							drumIndicator.texture=Dammo0;}
			else if(varAmmo == 1){
							drumIndicator.texture=Dammo1;
							}
			else if(varAmmo == 2){
							drumIndicator.texture=Dammo2;}
			else if(varAmmo == 3){
							drumIndicator.texture=Dammo3;}
			else if(varAmmo == 4){
							drumIndicator.texture=Dammo4;}
			else if(varAmmo == 5){
							drumIndicator.texture=Dammo5;}
			else if(varAmmo == 6){
							drumIndicator.texture=Dammo6;}
			else if(varAmmo == 7){
							drumIndicator.texture=Dammo7;}
			else if(varAmmo == 8){
							drumIndicator.texture=Dammo8;}
			else if(varAmmo == 9){
							drumIndicator.texture=Dammo9;}
			else if(varAmmo == 10){
							drumIndicator.texture=Dammo10;}
			else if(varAmmo == 11){
							drumIndicator.texture=Dammo11;}
			else if(varAmmo == 12){
							drumIndicator.texture=Dammo12;}
			else if(varAmmo == 13){
							drumIndicator.texture=Dammo13;}
			else if(varAmmo == 14){
							drumIndicator.texture=Dammo14;}
			else if(varAmmo == 15){
							drumIndicator.texture=Dammo15;}
			else if(varAmmo == 16){
							drumIndicator.texture=Dammo16;}
			else if(varAmmo == 17){
							drumIndicator.texture=Dammo17;}
			else if(varAmmo == 18){
							drumIndicator.texture=Dammo18;}
			else if(varAmmo == 19){
							drumIndicator.texture=Dammo19;}
			else if(varAmmo == 20){
							drumIndicator.texture=Dammo20;}
			else if(varAmmo == 21){
							drumIndicator.texture=Dammo21;}
			else if(varAmmo == 22){
							drumIndicator.texture=Dammo22;}
			else if(varAmmo == 23){
							drumIndicator.texture=Dammo23;}
			else if(varAmmo == 24){
							drumIndicator.texture=Dammo24;}
			else if(varAmmo == 25){
							drumIndicator.texture=Dammo25;}
			else if(varAmmo == 26){
							drumIndicator.texture=Dammo26;}
			else if(varAmmo == 27){
							drumIndicator.texture=Dammo27;}
			else if(varAmmo == 28){
							drumIndicator.texture=Dammo28;}
			else if(varAmmo == 29){
							drumIndicator.texture=Dammo29;}
			else if(varAmmo == 30){
							drumIndicator.texture=Dammo30;}
			else if(varAmmo == 31){
							drumIndicator.texture=Dammo31;}
			else if(varAmmo == 32){
							drumIndicator.texture=Dammo32;}
			else if(varAmmo == 33){
							drumIndicator.texture=Dammo33;}
			else if(varAmmo == 34){
							drumIndicator.texture=Dammo34;}
			else if(varAmmo == 35){
							drumIndicator.texture=Dammo35;}
			else if(varAmmo == 36){
							drumIndicator.texture=Dammo36;}
			else if(varAmmo == 37){
							drumIndicator.texture=Dammo37;}
			else if(varAmmo == 38){
							drumIndicator.texture=Dammo38;}
			else if(varAmmo == 39){
							drumIndicator.texture=Dammo39;}
			else if(varAmmo == 40){
							drumIndicator.texture=Dammo40;}
			else if(varAmmo == 41){
							drumIndicator.texture=Dammo41;}
			else if(varAmmo == 42){
							drumIndicator.texture=Dammo42;}
			else if(varAmmo == 43){
							drumIndicator.texture=Dammo43;}
			else if(varAmmo == 44){
							drumIndicator.texture=Dammo44;}
			else if(varAmmo == 45){
							drumIndicator.texture=Dammo45;}
			else if(varAmmo == 46){
							drumIndicator.texture=Dammo46;}
			else if(varAmmo == 47){
							drumIndicator.texture=Dammo47;}
			else if(varAmmo == 48){
							drumIndicator.texture=Dammo48;}
			else if(varAmmo == 49){
							drumIndicator.texture=Dammo49;}
			else if(varAmmo == 50){
							drumIndicator.texture=Dammo50;}
		} else {
			// Going back to the box magazine refills to 20 and shows the clip indicator.
			ammo = 20;
			magazineAttachedGUI.texture = magazineTexture;
			Drum.renderer.enabled = false;
			Magazine.renderer.enabled = true;
			drumActive = false;
			clipIndicator.gameObject.active = true;
			drumIndicator.gameObject.active = false;
			int varAmmo = ammo;
						if(varAmmo == 0){
							clipIndicator.texture=ammo0;}
			else if(varAmmo == 1){
							clipIndicator.texture=ammo1;
						if(unlimitedAmmo) {
							ammo = 20;
						}
					}
			else if(varAmmo == 2){
							clipIndicator.texture=ammo2;}
			else if(varAmmo == 3){
				clipIndicator.texture=ammo3;}
			else if(varAmmo == 4){
				clipIndicator.texture=ammo4;}
			else if(varAmmo == 5){
				clipIndicator.texture=ammo5;}
			else if(varAmmo == 6){
				clipIndicator.texture=ammo6;}
			else if(varAmmo == 7){
				clipIndicator.texture=ammo7;}
			else if(varAmmo == 8){
				clipIndicator.texture=ammo8;}
			else if(varAmmo == 9){
				clipIndicator.texture=ammo9;}
			else if(varAmmo == 10){
				clipIndicator.texture=ammo10;}
			else if(varAmmo == 11){
				clipIndicator.texture=ammo11;}
			else if(varAmmo == 12){
				clipIndicator.texture=ammo12;}
			else if(varAmmo == 13){
				clipIndicator.texture=ammo13;}
			else if(varAmmo == 14){
				clipIndicator.texture=ammo14;}
			else if(varAmmo == 15){
				clipIndicator.texture=ammo15;}
			else if(varAmmo == 16){
				clipIndicator.texture=ammo16;}
			else if(varAmmo == 17){
				clipIndicator.texture=ammo17;}
			else if(varAmmo == 18){
				clipIndicator.texture=ammo18;}
			else if(varAmmo == 19){
				clipIndicator.texture=ammo19;}
			else if(varAmmo == 20){
				clipIndicator.texture=ammo20;}
			
		}
	}
	
	
	/// <summary>
	/// Eases the camera over 31 steps toward base plus the accessory x shift; for example, with
	/// only the silencer fitted, toward x +0.15.
	/// </summary>
	public virtual IEnumerator ReturnCamera () {
		
		for(int i = 1; i < 32; i += 1) {
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(silenceOffsetCamera - stockOffsetCamera, 0, viewDifferentOffset), Time.deltaTime*25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
	}

//Other Side GUI Functions

	public virtual void CheckOtherSide () {
		// A flip is ignored while one is in progress, because ToggleOtherSide waits across several
		// frames.
		if(otherSideGUI.guiTexture.HitTest(fingerPos) == true) {
			if(movingToOtherSide == false) {
				StartCoroutine(ToggleOtherSide());
			}
		}
	}
	/// <summary>
	/// Flips between the two sides in two phases. First it sets a midway offset (z 1.72, lift
	/// 0.175) for 0.25 × slowMoFactor seconds while Update eases the camera. Then it swaps the
	/// side-specific renderers, turns the camera to yaw 180 or 0, and sets the final offset (3.4 or
	/// 0). After another 0.2 s it releases movingToOtherSide.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide () {
		movingToOtherSide = true;
		if(viewNormal) {
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f*slowMoFactor);
			
			gunBack.renderer.enabled = true;
			gunBody.renderer.enabled = false;
			slide.renderer.enabled = true;
			innerBarrelOS.renderer.enabled = true;
			innerBarrel.renderer.enabled = false;
			if(silenceActive) {
				silencerOS.renderer.enabled = true;
				silencer.renderer.enabled = false;
			}
			stockBack.renderer.enabled = false;
			stockBackOS.renderer.enabled = true;
			stockOS.renderer.enabled = true;
			stock.renderer.enabled = false;
			// A negative x scale mirrors the clip indicator so it matches the view from the
			// flipped side.
			clipIndicator.transform.localScale = new Vector3(-0.0986f, 0.28125f, 1);
			
			if(isTutorialOn) {
				// Repositions tutorial hints for the new side.
				TutorialStep(tutorialStep);
			}
			mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 180, mainCamera.transform.localEulerAngles.z);
			viewDifferentOffset = 3.4f;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		} else {
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f*slowMoFactor);
			
			gunBack.renderer.enabled = false;
			gunBody.renderer.enabled = true;
			slide.renderer.enabled = true;
			innerBarrelOS.renderer.enabled = false;
			innerBarrel.renderer.enabled = true;
			if(silenceActive) {
				silencer.renderer.enabled = true;
				silencerOS.renderer.enabled = false;
			}
			stock.renderer.enabled = true;
			stockOS.renderer.enabled = false;
			stockBack.renderer.enabled = true;
			stockBackOS.renderer.enabled = false;
			if(isTutorialOn) {
				TutorialStep(tutorialStep);
			}
			clipIndicator.transform.localScale = new Vector3(0.0986f, 0.28125f, 1);
			
			mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 0, mainCamera.transform.localEulerAngles.z);
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
	}
	
	/// <summary>
	/// Cycles fireMode 0 → 1 → 2 → 0 and plays the clip for the new mode. It is reached only from
	/// SelectorSwitchControl while the flipped view is showing.
	/// </summary>
	public virtual void ToggleFireMode () {
		GetComponent<AudioSource>().PlayOneShot(menuSound1);
		varFireMode = 0;
		var varFireModeTemp = fireMode;
			if(varFireModeTemp == 0){
				fireMode = 1;
			varFireMode = 1;
			gunBody.animation.Play("Semi");
			}
			else if(varFireModeTemp == 1){
				fireMode = 2;
			varFireMode = 2;
			
			gunBody.animation.Play("Safe");
			}
			else if(varFireModeTemp == 2){
				fireMode = 0;
			varFireMode = 0;
			gunBody.animation.Play("Full");
			}
						}
	/// <summary>
	/// In the main view, the settings button only opens the menu and only when not busy; inside the
	/// accessories panel the settings tab returns to the settings panel.
	/// </summary>
	public virtual void CheckSettings () {
		if(isAccessoriesMenu == false) {
			if(GUISettingsButton.guiTexture.HitTest(fingerPos) == true) {
				if(isSettingsMenu == false) {
					if(isBusy == false) {
						StartCoroutine(ToggleSettings());
					}
				}
			}
		} else {
			if(GUIControlSettingsTab.guiTexture.HitTest(fingerPos) == true) {
				backToSettings = true;
				StartCoroutine(ToggleSettings());
			}
		}
	}
	/// <summary>
	/// Three cases: an open accessories panel closes outright, an open accessories panel with
	/// backToSettings switches to settings, and otherwise the settings menu toggles. isBusy holds
	/// for one frame through the yield.
	/// </summary>
	public virtual IEnumerator ToggleSettings () {
		isBusy = true;
		if(isSettingsMenu == true) {
			if(isAccessoriesMenu == true && backToSettings == false) {
				GetComponent<AudioSource>().PlayOneShot(menuSound1);
				isSettingsMenu = false;
				isAccessoriesMenu = false;
				accessoriesMenuGUI.guiTexture.enabled = false;
				silencerAttachedGUI.enabled = false;
				magazineAttachedGUI.enabled = false;
				isSettingsMenu = false;
				GUISettingsButton.guiTexture.texture = settingsButtonInactiveGUI;
				settingsMenuGUI.guiTexture.enabled = false;
				slowMoGUI.guiTexture.enabled = false;
				unlimitedAmmoGUI.guiTexture.enabled = false;
				thumbstickControlGUI.guiTexture.enabled = false;
				
				otherSideGUI.guiTexture.enabled = true;
				
				topMenuGUI.guiTexture.enabled = false;
			} else if(isAccessoriesMenu == true && backToSettings == true) {
				GetComponent<AudioSource>().PlayOneShot(menuSound2);
				isSettingsMenu = true;
				isAccessoriesMenu = false;
				silencerAttachedGUI.enabled = false;
				magazineAttachedGUI.enabled = false;
				GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
				settingsMenuGUI.guiTexture.enabled = true;
				accessoriesMenuGUI.guiTexture.enabled = false;
				slowMoGUI.guiTexture.enabled = true;
				unlimitedAmmoGUI.guiTexture.enabled = true;
				thumbstickControlGUI.guiTexture.enabled = true;
				
				otherSideGUI.guiTexture.enabled = false;
				
				topMenuGUI.guiTexture.enabled = true;
				backToSettings = false;
				if(isTutorialOn) {
					ToggleTutorialObjects();
				}
			} else {
				GetComponent<AudioSource>().PlayOneShot(menuSound1);
				isSettingsMenu = false;
				GUISettingsButton.guiTexture.texture = settingsButtonInactiveGUI;
				settingsMenuGUI.guiTexture.enabled = false;
				slowMoGUI.guiTexture.enabled = false;
				unlimitedAmmoGUI.guiTexture.enabled = false;
				thumbstickControlGUI.guiTexture.enabled = false;
				
				otherSideGUI.guiTexture.enabled = true;
				
				topMenuGUI.guiTexture.enabled = false;
			}
		} else {
			GetComponent<AudioSource>().PlayOneShot(menuSound2);
			isSettingsMenu = true;
			isAccessoriesMenu = false;
			silencerAttachedGUI.enabled = false;
			magazineAttachedGUI.enabled = false;
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled = true;
			accessoriesMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;
			
			otherSideGUI.guiTexture.enabled = false;
			
			topMenuGUI.guiTexture.enabled = true;
			if(isTutorialOn) {
				ToggleTutorialObjects();
			}
		}
		yield return null;
		isBusy = false;
	}
	public virtual void CheckCloseSettings () {
			// && binds tighter than ||: the menu closes when the press is outside the settings
			// panel, the menu is open and the gun select button was not hit, or whenever the close
			// button is hit.
			if(settingsMenuGUI.guiTexture.HitTest(fingerPos) == false && isSettingsMenu == true && GUIControlSelectGun.guiTexture.HitTest(fingerPos) == false || GUIControlCloseMenu.guiTexture.HitTest(fingerPos) == true) {
				StartCoroutine(ToggleSettings());
			}
	}
	//TUTORIAL
	public virtual void CheckTutorial () {
		if(GUITutorialButton.guiTexture.HitTest(fingerPos) == true) {
				ToggleTutorialObjects();
		}
	}
	/// <summary>
	/// Turning the tutorial on first leaves slow motion and redraws the current step; turning it
	/// off fades out any visible hint.
	/// </summary>
	public virtual void ToggleTutorialObjects () {
		if(isTutorialOn == false) {
			if(isSlowMo) {
				SlowMo();
			}
			isTutorialOn = true;
			tutorialText.enabled = true;
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			TutorialStep(tutorialStep);
		} else {
			isTutorialOn = false;
			tutorialText.enabled = false;
			TutorialArrow.enabled = false;
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
			if(TutorialTrigger.enabled == true) {
				StartCoroutine(FadeOut(TutorialTrigger));
			}
			if(TutorialSlide.enabled == true) {
				StartCoroutine(FadeOut(TutorialSlide));
			}
		}
	}
	/// <summary>
	/// Eases the arrow's x toward arrowDestination at 4 × deltaTime / slowMoFactor per 0.016 s tick
	/// for as long as the tutorial is on and at step 1; arrowAnimating stops TutorialStep from
	/// starting a second copy.
	/// </summary>
	public virtual IEnumerator AnimateArrow () {
		TutorialArrow.enabled = true;

		Transform arrowTransform = TutorialArrow.transform;
		arrowAnimating = true;
		while(tutorialStep == 1 && isTutorialOn) {
			float animationTimer = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime*4/ slowMoFactor);
			arrowTransform.position = new Vector3(animationTimer, arrowTransform.position.y, arrowTransform.position.z);
			yield return new WaitForSeconds(0.016f);
		}
		arrowAnimating = false;
	}
	/// <summary>
	/// Fires on a fire button press unless a shot or reload is in progress; triggerHeldDown lets
	/// auto fire continue while the press lasts.
	/// </summary>
	public virtual void CheckFireButton () {
		if(GUIFireButton.guiTexture.HitTest(fingerPos) == true) {
            if(autoFireHold == false) {
				currentTapReference = triggerTapReference;
			}
			triggerHeldDown = true;
			
				if(isBusy == false && isFiring == false) {
					FireFromButton();
				}
		}
	}
 
	/// <summary>
	/// Length of the re-tap window. In slow motion it lifts Time.timeScale to 0.5 for 0.0455 scaled
	/// seconds (about 0.091 s real) and then restores 0.25; at normal speed it lasts 0.11 s. For
	/// example, a press, a release, and a second press 0.05 s later fires once but leaves
	/// currentTapReference one behind, so no burst follows.
	/// </summary>
	public virtual IEnumerator AutoFireHold() {
        autoFireHold = true;
        
		if(isSlowMo) {
			Time.timeScale = .50f;
        	yield return new WaitForSeconds(0.0455f);
			Time.timeScale = .25f;
		} else {
			yield return new WaitForSeconds(0.11f);	
		}
        	autoFireHold = false;
        
	}
	
	
	
	/// <summary>
	/// Fires the chambered round unless in safe mode, where it returns before the button texture
	/// changes. Ammo is taken after the shot: from a fresh 20-round rack (chambered, ammo 19), 19
	/// shots bring ammo to 0 and the 20th shot fires the chambered round and clears chambered.
	/// </summary>
	public virtual void FireFromButton () {
		if(isBusy == false) {
			if(chambered == true) {
					if(fireMode != 2) {
						FireGun();
					} else {
						return;
					}
					if(fireMode == 0) {
						StartCoroutine(ConstantFireTimer());
					}
					if(ammo == 0) {
							chambered = false;
						}
					if(ammo > 0) {
						ammo -= 1;
						UpdateClip();
					}
					if(unlimitedAmmo == true) {
						if(needsBump == true) {
							chambered = false;
						}
					}
					if(fireMode == 0) {
						StartCoroutine(triggerHold());
					}
			} else {
				GetComponent<AudioSource>().PlayOneShot(emptyClick);
			}
		}
		GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
	}
	/// <summary>
	/// Spacing of full-auto shots: 0.07 scaled seconds, about 14 shots per second at normal speed.
	/// A shot follows only if no release has bumped triggerTapReference since the press.
	/// </summary>
	public virtual IEnumerator ConstantFireTimer () {
		
		yield return new WaitForSeconds(0.07f);
		
		if(triggerTapReference == currentTapReference) {
			CheckAutoFire();
		}
		
	}
	
	/// <summary>
	/// One full-auto step. It fires while the trigger is held and starts the next timer itself;
	/// fire mode and isBusy are not checked here, because the chain only starts from mode 0.
	/// </summary>
	public virtual void CheckAutoFire () {
		if(triggerHeldDown == true) {
			if(chambered == true) {
				FireGun();
				StartCoroutine(ConstantFireTimer());
				if(ammo == 0) {
					chambered = false;
				}
				if(ammo > 0) {
					ammo -= 1;
					UpdateClip();
				}
				if(unlimitedAmmo == true) {
					if(needsBump == true) {
						chambered = false;
					}
				}
			} else {
				GetComponent<AudioSource>().PlayOneShot(emptyClick);
			}
		}
	}
	/// <summary>
	/// Reload is skipped while a bump is pending.
	/// </summary>
	public virtual void CheckReloadButton () {
		if(GUIControlReload.guiTexture.HitTest(fingerPos) == true) {
			if(needsBump == false) {
				cameraControlScript.SetNavigate(false);
				StartCoroutine(Reload());
			}
		}
	}
	
	/// <summary>
	/// Runs only when not busy or firing. It empties the count, plays the remove-and-insert clips
	/// (or only InsertClip if a replacement magazine is showing), then resets every magazine-drag
	/// flag and refills to capacity. A chambered round is kept, and the tutorial step reflects
	/// that.
	/// </summary>
	public virtual IEnumerator Reload () {
		gettingAmmo = true;
		if(isBusy == false && isFiring == false) {
			isBusy = true;
			ammo = 0;
			if(newAmmoOnScreen == false) {
				gunBody.animation.Rewind("ClipOut");
				gunBody.animation.Play("ClipOut");
				GetComponent<AudioSource>().PlayOneShot(reload1);
				yield return new WaitForSeconds(0.8f);
				gunBody.animation.Rewind("ClipIn");
				gunBody.animation.Play("ClipIn");
				yield return new WaitForSeconds(0.46f);
				GetComponent<AudioSource>().PlayOneShot(reload2);
			} else {
				gunBody.animation.Rewind("InsertClip");
				gunBody.animation.Play("InsertClip");
				yield return new WaitForSeconds(0.1f);
				GetComponent<AudioSource>().PlayOneShot(reload2);
			}
			newAmmoOnScreen = false;
			ammoOnscreen = true;
			ammoNeedsGuiding = false;
			newAmmoTouchedOnce = false;
			ammoAttached = true;
			Magazine.active = true;
			isBusy = false;
			if(drumActive == false) {
				ammo = 20;
			} else {
				ammo = 50;
			}
			UpdateClip();
			if(chambered == false) {
				TutorialStep(1);
			} else {
				TutorialStep(3);
			}
		}
		gettingAmmo = false;
	}
	/// <summary>
	/// Fetches a replacement magazine: a sound, 1 s wait, the ClipAppear clip, then 0.5 s more
	/// before the replacement becomes draggable.
	/// </summary>
	public virtual IEnumerator GetNewAmmo () {
		gettingAmmo = true;
		GetComponent<AudioSource>().PlayOneShot(reload3);
		clipIndicator.enabled = true;
		yield return new WaitForSeconds(1);
		gunBody.animation.Play ("ClipAppear");
		yield return new WaitForSeconds(0.5f);
		newAmmoOnScreen = true;
		ammoNeedsGuiding = true;
		gettingAmmo = false;
	}
	/// <summary>
	/// Points the firing sound slots 0 to 3 at the silenced or normal source; all four get the same
	/// source, and any slots beyond index 3 keep what they had.
	/// </summary>
	public virtual void SoundChange () {
		if(silenced == true) {
			soundMaker[0] = silencedSound;
			soundMaker[1] = silencedSound;
			soundMaker[2] = silencedSound;
			soundMaker[3] = silencedSound;
		} else {
			soundMaker[0] = fireSound;
			soundMaker[1] = fireSound;
			soundMaker[2] = fireSound;
			soundMaker[3] = fireSound;
		}
	}
	/// <summary>
	/// Refills to 20 whatever magazine type is fitted, and plays the bump clip that matches
	/// topLock.
	/// </summary>
	public virtual IEnumerator Bump () {
		ammo = 20;
			UpdateClip();
		GetComponent<AudioSource>().PlayOneShot(reload3);
		if(topLock == false) {
			gunBody.animation.Rewind("Bump");
			gunBody.animation.Play ("Bump");
		} else {
			gunBody.animation.Rewind("BumpToplock");
			gunBody.animation.Play ("BumpToplock");
		}
		yield return new WaitForSeconds(0.3f);
	}
	//COLLIDER BEGIN
	

	public virtual IEnumerator CheckColliders () {
                // Raycasts up to 5 units from the main camera through the press point and acts on
                // the collider name. It does nothing while a shot is in progress, and it runs as a
                // coroutine so the stock moves can hold stockMoving for their length.
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit= new RaycastHit();
                if (!isFiring && Physics.Raycast(ray, out hit,5)) {
                    var objecthit = hit.transform as Transform;
                    
					if(hit.collider.name == "SelectorSwitchControl" && viewNormal == false && viewNormal == false) {
							ToggleFireMode();
					}
					// varStock stops both blocks from running on one press: extending sets
					// stockState to 1, which would otherwise let the collapse block match in the
					// same call.
					if(hit.collider.name == "StockControl")  {
						
						var varStock = 0;
						if(varStock == 0 && stockState == 0 && !isFiring) {
							stockMoving = true;
							gunBody.animation.Play("StockExtend");
							gunBody.animation.Rewind("StockExtend");
							varStock = 1;
							stockState = 1;
							stockActive = true;
							stockOffsetCamera = 0.302f;
							cameraControlScript.stockOffset = -0.6f;
							cameraControlScript.stockOffsetOut = -0.328f;
							cameraControlScript.stockActive = true;
							if(!zoomedIn && !zoomedOut) {
								StartCoroutine(StockZoom());
							}
							if(zoomedIn) {
								StartCoroutine(Zoom());
							} 
							if(silenceActive) {
								cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
							}
							
							barrelStockOut.renderer.enabled = true;
							barrelStockIn.renderer.enabled = false;
							// stockMoving stays true for the length of the stock move, which keeps
							// the trigger control from firing meanwhile.
							yield return new WaitForSeconds(.545f);
							stockMoving = false;
						}
						if(varStock == 0 && stockState == 1 && !isFiring) {
							stockMoving = true;
							gunBody.animation.Play("StockCollapse");
							gunBody.animation.Rewind("StockCollapse");
							varStock = 1;
							stockState = 0;
							stockActive = false;
							stockOffsetCamera = 0;
							cameraControlScript.stockOffset = 0;
							cameraControlScript.stockOffsetOut = 0;
							cameraControlScript.stockActive = false;
							if(!silenceActive) {
								if(!zoomedIn && !zoomedOut) {
								cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
								
								StartCoroutine(ReturnCamera());
								} if(zoomedOut) {
								StartCoroutine(Zoom());
								} if(zoomedIn) {
									StartCoroutine(Zoom());
								}
							} if(silenceActive) {
								if(zoomedOut) {
									StartCoroutine(ReturnCamera());
								}
							
							}
							
							
							
							barrelStockOut.renderer.enabled = false;
							barrelStockIn.renderer.enabled = true;
							
							yield return new WaitForSeconds(.5f);
							stockMoving = false;
						}
					}
					
					
					if(hit.collider.name == "MagazineReleaseControl") {
						StartCoroutine(Reload());
					}
					
					// A trigger tap fires directly only when not zoomed in; when zoomed in the
					// trigger is dragged through SlideTouch instead.
					if(hit.collider.name == "TriggerControl" && zoomedIn == false && !stockMoving) {
						triggerHeldDown = true;
						cameraControlScript.SetNavigate(false);
			            if(autoFireHold == false) {
							currentTapReference = triggerTapReference;
						}
						if(isBusy == false) {
							if(chambered == true) {
								if(fireMode != 2) {
									FireGun();
								} else {
									yield break;
								}
								if(fireMode == 0) {
									StartCoroutine(ConstantFireTimer());
								}
								if(ammo == 0) {
									chambered = false;
								}
								if(ammo > 0) {
									ammo -= 1;
									UpdateClip();
								}
								if(unlimitedAmmo == true) {
									if(needsBump == true) {
										chambered = false;
									}
								}
								if(fireMode == 0) {
									StartCoroutine(triggerHold());
								} else {
									// Non-auto shots hold isFiring only 0.08 s instead of 0.2 s.
									StartCoroutine(SlowTriggerHold());
								}
							} else {
								GetComponent<AudioSource>().PlayOneShot(emptyClick);
							}
						}
					}
        		}
        }
        
		
	/// <summary>
	/// Plays the shot (fire clip, shell ejection, muzzle flash and sound) without touching ammo or
	/// chambered, which the callers update afterwards. A shot taken with ammo at 0, the last
	/// chambered round, moves the tutorial to step 4.
	/// </summary>
	public virtual void FireGun () {
		if(isTutorialOn == true) {
			if(firstBulletFired == false) {
				firstBulletFired = false;
				StartCoroutine(FadeOut(TutorialTrigger));
			}
		}
		if(ammo == 0) {
			TutorialStep(4);
		}
		
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		StartCoroutine(EjectShell());
		Flash();
	}
	
	/// <summary>
	/// After 0.065 s, takes the next pooled shell, resets its sprite frame, plays Eject, and starts
	/// the spin. The index advances with mod then +1, so 5 becomes 6 and 14 becomes 1. In slow
	/// motion the spin randomly skips every other column or not (Range(0, 2) gives 0 or 1).
	/// </summary>
	public virtual IEnumerator EjectShell () {
	
		yield return new WaitForSeconds(.065f);
		GameObject thisShell = null;
		var varEjectShell = ejectShellReference;
		
		if(varEjectShell == 1) {
			thisShell = shell1;
		}else if(varEjectShell == 2) {
			thisShell = shell2;
		}else if(varEjectShell == 3) {
			thisShell = shell3;
		}else if(varEjectShell == 4) {
			thisShell = shell4;
		}else if(varEjectShell == 5) {
			thisShell = shell5;
		}else if(varEjectShell == 6) {
			thisShell = shell6;
		}else if(varEjectShell == 7) {
			thisShell = shell7;
		}else if(varEjectShell == 8) {
			thisShell = shell8;
		}else if(varEjectShell == 9) {
			thisShell = shell9;
		}else if(varEjectShell == 10) {
			thisShell = shell10;
		}else if(varEjectShell == 11) {
			thisShell = shell11;
		}else if(varEjectShell == 12) {
			thisShell = shell12;
		}else if(varEjectShell == 13) {
			thisShell = shell13;
		}else if(varEjectShell == 14) {
			thisShell = shell14;
		}
		
		thisShell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f,0f));
		thisShell.active = true;
		thisShell.animation.Rewind("Eject");
		thisShell.animation.Play("Eject");
		ejectShellReference %= 14;
		ejectShellReference+=1;
		
		int spinSpeed = 0;
		if(isSlowMo) {
			spinSpeed = UnityEngine.Random.Range(0, 2);
		}
		
		StartCoroutine(ShellSpin(thisShell, spinSpeed));
		
		// The landing sound comes 0.5 to 1.0 s later: Range(0, 6) gives an integer from 0 to 5,
		// divided by 10.
		float waitTime = UnityEngine.Random.Range(0,6);
		waitTime /= 10;
		
		yield return new WaitForSeconds(.5f + waitTime);
		
		//Shell Audio call
		shellSoundMaker[shellSoundEmitter].Stop();
		shellSoundMaker[shellSoundEmitter].Play();
		shellSoundEmitter+=1;
		
 	            if(shellSoundEmitter == shellSoundMaker.Length) {
				shellSoundEmitter = 0;	            	
	            }
		
	}
	
	/// <summary>
	/// Walks the shell's sprite sheet by texture offset: 8 columns 0.125 apart and rows 0.0625
	/// apart. First 8 rows of 8 frames each (4 when fast is 1), then 6 rows of 4 frames, so 88
	/// frames normally and 56 when fast.
	/// </summary>
	public virtual IEnumerator ShellSpin(GameObject shell, int fast) {
	
		yield return new WaitForSeconds (0.02f);
		
		float i;
		float j = 0;
			while(j < 8) {
		
				for(i = 0; i < 8; i += 1 + fast) {
				
					shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,j*-0.0625f));
					yield return new WaitForSeconds(animationFrameTime);
				}
				
				j += 1;
				
			}
			j = 0;
			while(j < 6) {
		
				for(i = 0; i < 8; i += 2) {
				
					shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,j*-0.0625f));
					yield return new WaitForSeconds(animationFrameTime);
				}
				
				j += 1;
				
			}
			
			
			
	}
	/// <summary>
	/// Another spin sequence: two passes over columns 1 to 7 alternating between two row pairs,
	/// then 31 steps through columns 0.0625 apart on the first two rows.
	/// </summary>
	public virtual IEnumerator ShellSpinFast(GameObject shell) {
	
		float i;
			for(int z = 0; z < 2; z += 1) {
				for(i = 1; i < 8; i += 1) {
					shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,0));
					yield return new WaitForSeconds(animationFrameTime);
					
					shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,-0.125f));
					yield return new WaitForSeconds(animationFrameTime);
				}
				
				for(i = 1; i < 8; i += 1) {
		
				
					shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,-0.25f));
					yield return new WaitForSeconds(animationFrameTime);
					
					shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,-0.375f));
					yield return new WaitForSeconds(animationFrameTime);
				}
			}
			
			yield return new WaitForSeconds (0.02f);
			
			for(i = 1; i < 32; i += 1) {
		
				shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.0625f*i,0));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.0625f*i,-0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
	}

	/// <summary>
	/// Sets the indicator for the fitted magazine to the texture numbered like ammo. In unlimited
	/// mode a count of 1 shows its texture and then becomes full again; for example ammo 2, one
	/// shot, ammo 1 shows ammo1 and resets to 20, and the next shot shows 19.
	/// </summary>
	public virtual void UpdateClip () {
	
		if(drumActive == false) {
			var varAmmo2 = ammo;
			
						if(varAmmo2 == 0){
							clipIndicator.texture=ammo0;}
			else if(varAmmo2 == 1){
							clipIndicator.texture=ammo1;
						if(unlimitedAmmo) {
							ammo = 20;
						}
							}
			else if(varAmmo2 == 2){
							clipIndicator.texture=ammo2;}
			else if(varAmmo2 == 3){
							clipIndicator.texture=ammo3;}
			else if(varAmmo2 == 4){
							clipIndicator.texture=ammo4;}
			else if(varAmmo2 == 5){
							clipIndicator.texture=ammo5;}
			else if(varAmmo2 == 6){
							clipIndicator.texture=ammo6;}
			else if(varAmmo2 == 7){
							clipIndicator.texture=ammo7;}
			else if(varAmmo2 == 8){
							clipIndicator.texture=ammo8;}
			else if(varAmmo2 == 9){
							clipIndicator.texture=ammo9;}
			else if(varAmmo2 == 10){
							clipIndicator.texture=ammo10;}
			else if(varAmmo2 == 11){
							clipIndicator.texture=ammo11;}
			else if(varAmmo2 == 12){
							clipIndicator.texture=ammo12;}
			else if(varAmmo2 == 13){
							clipIndicator.texture=ammo13;}
			else if(varAmmo2 == 14){
							clipIndicator.texture=ammo14;}
			else if(varAmmo2 == 15){
							clipIndicator.texture=ammo15;}
			else if(varAmmo2 == 16){
							clipIndicator.texture=ammo16;}
			else if(varAmmo2 == 17){
							clipIndicator.texture=ammo17;}
			else if(varAmmo2 == 18){
							clipIndicator.texture=ammo18;}
			else if(varAmmo2 == 19){
							clipIndicator.texture=ammo19;}
			else if(varAmmo2 == 20){
							clipIndicator.texture=ammo20;}
		} else {
			var varAmmo3 = ammo;
			
						if(varAmmo3 == 0){
							drumIndicator.texture=Dammo0;}
			else if(varAmmo3 == 1){
							drumIndicator.texture=Dammo1;
						if(unlimitedAmmo) {
							ammo = 50;
						}
							}
			else if(varAmmo3 == 2){
							drumIndicator.texture=Dammo2;}
			else if(varAmmo3 == 3){
							drumIndicator.texture=Dammo3;}
			else if(varAmmo3 == 4){
							drumIndicator.texture=Dammo4;}
			else if(varAmmo3 == 5){
							drumIndicator.texture=Dammo5;}
			else if(varAmmo3 == 6){
							drumIndicator.texture=Dammo6;}
			else if(varAmmo3 == 7){
							drumIndicator.texture=Dammo7;}
			else if(varAmmo3 == 8){
							drumIndicator.texture=Dammo8;}
			else if(varAmmo3 == 9){
							drumIndicator.texture=Dammo9;}
			else if(varAmmo3 == 10){
							drumIndicator.texture=Dammo10;}
			else if(varAmmo3 == 11){
							drumIndicator.texture=Dammo11;}
			else if(varAmmo3 == 12){
							drumIndicator.texture=Dammo12;}
			else if(varAmmo3 == 13){
							drumIndicator.texture=Dammo13;}
			else if(varAmmo3 == 14){
							drumIndicator.texture=Dammo14;}
			else if(varAmmo3 == 15){
							drumIndicator.texture=Dammo15;}
			else if(varAmmo3 == 16){
							drumIndicator.texture=Dammo16;}
			else if(varAmmo3 == 17){
							drumIndicator.texture=Dammo17;}
			else if(varAmmo3 == 18){
							drumIndicator.texture=Dammo18;}
			else if(varAmmo3 == 19){
							drumIndicator.texture=Dammo19;}
			else if(varAmmo3 == 20){
							drumIndicator.texture=Dammo20;}
			else if(varAmmo3 == 21){
							drumIndicator.texture=Dammo21;}
			else if(varAmmo3 == 22){
							drumIndicator.texture=Dammo22;}
			else if(varAmmo3 == 23){
							drumIndicator.texture=Dammo23;}
			else if(varAmmo3 == 24){
							drumIndicator.texture=Dammo24;}
			else if(varAmmo3 == 25){
							drumIndicator.texture=Dammo25;}
			else if(varAmmo3 == 26){
							drumIndicator.texture=Dammo26;}
			else if(varAmmo3 == 27){
							drumIndicator.texture=Dammo27;}
			else if(varAmmo3 == 28){
							drumIndicator.texture=Dammo28;}
			else if(varAmmo3 == 29){
							drumIndicator.texture=Dammo29;}
			else if(varAmmo3 == 30){
							drumIndicator.texture=Dammo30;}
			else if(varAmmo3 == 31){
							drumIndicator.texture=Dammo31;}
			else if(varAmmo3 == 32){
							drumIndicator.texture=Dammo32;}
			else if(varAmmo3 == 33){
							drumIndicator.texture=Dammo33;}
			else if(varAmmo3 == 34){
							drumIndicator.texture=Dammo34;}
			else if(varAmmo3 == 35){
							drumIndicator.texture=Dammo35;}
			else if(varAmmo3 == 36){
							drumIndicator.texture=Dammo36;}
			else if(varAmmo3 == 37){
							drumIndicator.texture=Dammo37;}
			else if(varAmmo3 == 38){
							drumIndicator.texture=Dammo38;}
			else if(varAmmo3 == 39){
							drumIndicator.texture=Dammo39;}
			else if(varAmmo3 == 40){
							drumIndicator.texture=Dammo40;}
			else if(varAmmo3 == 41){
							drumIndicator.texture=Dammo41;}
			else if(varAmmo3 == 42){
							drumIndicator.texture=Dammo42;}
			else if(varAmmo3 == 43){
							drumIndicator.texture=Dammo43;}
			else if(varAmmo3 == 44){
							drumIndicator.texture=Dammo44;}
			else if(varAmmo3 == 45){
							drumIndicator.texture=Dammo45;}
			else if(varAmmo3 == 46){
							drumIndicator.texture=Dammo46;}
			else if(varAmmo3 == 47){
							drumIndicator.texture=Dammo47;}
			else if(varAmmo3 == 48){
							drumIndicator.texture=Dammo48;}
			else if(varAmmo3 == 49){
							drumIndicator.texture=Dammo49;}
			else if(varAmmo3 == 50){
							drumIndicator.texture=Dammo50;}
		}
	}
	
	/// <summary>
	/// Shows the muzzle flash from its first animation frame and plays the next firing source in
	/// turn, so rapid shots can overlap when the slots hold different sources.
	/// </summary>
	public virtual void Flash () {
		newMuzzleFlash.active = true;
		newMuzzleAnimationScript.animationIndex = 0;
		
		 // fire with multiple sources
 		soundMaker[soundEmitter].Stop();
		soundMaker[soundEmitter].Play();
		soundEmitter+=1;
		
 	            if(soundEmitter == soundMaker.Length) {
				soundEmitter = 0;	            	
	            }
	}
	
	/// <summary>
	/// Throws a live round when the slide is racked with one chambered: the same pooling and spin
	/// as EjectShell but over 7 bullets, with the sprite offset 0.5 higher in v, and a shellFull
	/// sound 0.5 to 1.0 s later.
	/// </summary>
	public virtual IEnumerator EjectBullet () {
		GameObject ejectedBullet = null;
		var varEjectBullet = ejectBulletReference;
		if(varEjectBullet == 1) {
			ejectedBullet = bullet1;
		}else if(varEjectBullet == 2) {
			ejectedBullet = bullet2;
		}else if(varEjectBullet == 3) {
			ejectedBullet = bullet3;
		}else if(varEjectBullet == 4) {
			ejectedBullet = bullet4;
		}else if(varEjectBullet == 5) {
			ejectedBullet = bullet5;
		}else if(varEjectBullet == 6) {
			ejectedBullet = bullet6;
		}else if(varEjectBullet == 7) {
			ejectedBullet = bullet7;
		}
		
		ejectedBullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0f,0.5f));
		ejectedBullet.active = true;
		ejectedBullet.animation.Rewind("Eject");
		ejectedBullet.animation.Play("Eject");
		ejectBulletReference %= 7;
		ejectBulletReference+=1;
		
		int spinSpeed = 0;
		if(isSlowMo) {
			spinSpeed = UnityEngine.Random.Range(0, 2);
		}
		
		StartCoroutine(BulletSpin(ejectedBullet, spinSpeed));
		
		float waitTime = UnityEngine.Random.Range(0,6);
		waitTime /= 10;
		
		yield return new WaitForSeconds(.5f + waitTime);
		
		//Bullet Audio call
		
		GetComponent<AudioSource>().PlayOneShot(shellFull);
		
		
	}
	
	/// <summary>
	/// Same frame walk as ShellSpin, shifted 0.5 in v to use the bullet frames.
	/// </summary>
	public virtual IEnumerator BulletSpin(GameObject bullet, int fast) {
	
		yield return new WaitForSeconds (0.02f);
		float i;
		float j = 0;
			while(j < 8) {
		
				for(i = 0; i < 8; i += 1 + fast) {
				
					bullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,.5f+j*-0.0625f));
					yield return new WaitForSeconds(animationFrameTime);
				}
				
				j += 1;
				
			}
			j = 0;
			while(j < 6) {
		
				for(i = 0; i < 8; i += 2) {
				
					bullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,.5f+j*-0.0625f));
					yield return new WaitForSeconds(animationFrameTime);
				}
				
				j += 1;
				
			}
	}
	
	/// <summary>
	/// Marks a full-auto shot in progress for 0.2 scaled seconds.
	/// </summary>
	public virtual IEnumerator triggerHold () {
		isFiring = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
	}
	
	/// <summary>
	/// Marks a shot in progress for 0.08 scaled seconds.
	/// </summary>
	public virtual IEnumerator SlowTriggerHold () {
		isFiring = true;
		yield return new WaitForSeconds(0.08f);
		isFiring = false;
	}

	public virtual void SetFilteredTexture (Texture2D newTexture) {
	}
	public virtual void CheckSlide () {
		
	}
	public virtual void ToggleFilteredTexture () {
	}
	/// <summary>
	/// One frame of a drag under the finger. Slide: slideCalc = rest + (hit x − first hit x), so
	/// with a rest of -0.05 and the finger 0.08 left of where it landed, slideCalc is -0.13; the
	/// slide follows only between -0.154 and its rest. Magazine: pull down, drop, or guide a
	/// replacement in. Zoomed-in trigger: squeeze to fire.
	/// </summary>
	public virtual IEnumerator SlideTouch() {
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit= new RaycastHit();
                if (Physics.Raycast(ray, out hit,5)) {
					if(hit.collider.name == "SlideControl") {
						if(!movingToOtherSide) {
						cameraControlScript.SetNavigate(false);
							if(slideOffsetCalc == false) {
								slideOffset = hit.point.x;
								slideOffsetCalc = true;
							}
							slideCalc = slideReturnPosition + hit.point.x - slideOffset;
							if(slideCalc <= -0.154f) {
							} else {
								if(slideCalc < slideReturnPosition) {
									slide.transform.position = new Vector3(slideCalc, slide.transform.position.y, slide.transform.position.z);
								}
							} 
							userSliding = true;
							gunBody.animation.wrapMode = WrapMode.Once;
						}
					} else if(hit.collider.name == "MagazineControl" && zoomedIn == false) {
						//Check for magazine drop. If travel distance is high enough, eject the mag.
							if(ammoControlTouched == false) {
								ammoControlTouched = true;
								ammoControlOriginalPosition = hit.point.y;
								ammoControlOriginalPositionX = hit.point.x;
								otherColliders.SetActiveRecursively(false);
								if(newAmmoOnScreen == true) {
									newAmmoTouchedOnce = true;
								}
								magazineBoxCollider.size = new Vector3(.3f, .3f, .05f);//Emphasize on magazine grip
							}
							ammoControlCurrentPosition = hit.point.y;
							ammoControlCurrentPositionX = hit.point.x;
							// Finger travel is multiplied by 10, with x inverted: moving the
							// finger 0.05 down gives an offset of -0.5.
							ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10;
							ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX) * -10;
							if(ammoAttached == true && ammoAttaching == false) {
								if(ammoControlOffset <= 0) {
									ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoCrateReturnPosition + ammoControlOffset, ammoTransform.localPosition.z);
								}
								// Pulling an attached magazine down past an offset of -0.44
								// (finger travel of 0.044) ejects it and empties the count; after
								// the finger lifts, Update makes it fall.
								if(ammoControlOffset < -.44f && ammoAttached == true) {
									ammoAttached = false;
									ammo = 0;
									GetComponent<AudioSource>().PlayOneShot(reload1);
								}
							} else {
								if(ammoOnscreen == true && ammoAttaching == false) {
									if(ammoAttached == false) {
										ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoCrateReturnPosition + ammoControlOffset, ammoTransform.localPosition.z);
									}
								}
								
								if(newAmmoOnScreen == true) {
									// The replacement magazine follows the finger from its spawn
									// point and tilts by (y + 0.7) × 10 degrees; for example, at y
									// -1.2 the tilt is -5.
									ammoTransform.localPosition = newAmmoReturnPosition + new Vector3(ammoControlOffsetX, ammoControlOffset, 0);
									ammoTransform.localEulerAngles = new Vector3(ammoTransform.localEulerAngles.x, ammoTransform.localEulerAngles.y, (ammoTransform.localPosition.y + 0.7f) * 10);
									Vector3 ammoPosition = ammoTransform.localPosition;
									// Insert window: local x between -4.02 and -3.12 and y between
									// -1.54 and -1. From the spawn point (-5.16, -1.2), moving the
									// finger 0.15 in -x gives offsetX 1.5 and x -3.66, which is
									// inside the window, so the magazine seats and refills.
									if(ammoPosition.x > -4.02f &&  ammoPosition.x < -3.12f && ammoPosition.y < -1 && ammoPosition.y > -1.54f && ammoAttached == false) {
									ammoAttaching = true;
									GetComponent<AudioSource>().PlayOneShot(reload2);
									
									gunBody.animation.Play("InsertClip");
									if(drumActive == true) {
										ammo = 50;
									} else {
										ammo = 20;
									}
									UpdateClip();
									ammoAttached = true;
									ammoOnscreen = true;
									newAmmoOnScreen = false;
									ammoNeedsGuiding = false;
									newAmmoTouchedOnce = false;
									yield return new WaitForSeconds(.5f);
									}
								}
							}
							gunBody.animation.wrapMode = WrapMode.Once;
					} else if(hit.collider.name == "TriggerControl" && zoomedIn) {
						cameraControlScript.SetNavigate(false);
						if(triggerOffsetCalc == false) {
							triggerOffset = hit.point.x;
							triggerOffsetCalc = true;
						}
						// The trigger moves half as far as the finger and only between -0.052 and
						// its rest; crossing -0.05 fires once per squeeze, because
						// triggerPulledBack is cleared only on release.
						triggerCalc = triggerReturnPosition + (hit.point.x - triggerOffset) / 2;
						if(triggerCalc <= -0.052f) {
						} else {
							
							if(triggerCalc < triggerReturnPosition) {
								trigger.transform.position = new Vector3(triggerCalc, trigger.transform.position.y, trigger.transform.position.z);
								}
						}
						if(triggerCalc < -0.05f && triggerPulledBack == false) {
							triggerPulledBack = true;
							triggerHeldDown = true;
							if(autoFireHold == false) {
								currentTapReference = triggerTapReference;
							}
							if(isBusy == false) {
							if(chambered == true) {
								if(fireMode != 2) {
									FireGun();
								} else {
									yield break;
								}
								if(fireMode == 0) {
									StartCoroutine(ConstantFireTimer());
								}
								if(ammo == 0) {
									chambered = false;
								}
								if(ammo > 0) {
									ammo -= 1;
									UpdateClip();
								}
								if(unlimitedAmmo == true) {
									if(needsBump == true) {
										chambered = false;
									}
								}
								if(fireMode == 0) {
									StartCoroutine(triggerHold());
								} else {
									StartCoroutine(SlowTriggerHold());
								}
							} else {
								GetComponent<AudioSource>().PlayOneShot(emptyClick);
							}
						}
						}
						triggerSliding = true;
					}
					
            }
	}
	/// <summary>
	/// Stores the step and shows its text; step 1 places and animates the arrow for the current
	/// side, step 2 fades the arrow and slide hints, and step 3 places and fades in the trigger
	/// hint. Hints are animated only while the tutorial is on.
	/// </summary>
	public virtual void TutorialStep (int newStep) {
		tutorialStep = newStep;
			if(tutorialStep == 1){
					tutorialText.texture = tutorialStep1;
					if(viewNormal == true) {
						TutorialArrow.transform.position = new Vector3(.62f, .703f, -1);
						float tempScale = .0652f;
						Vector3 holdScale = TutorialArrow.transform.localScale;
						holdScale.x = tempScale;
						TutorialArrow.transform.localScale = holdScale;
						arrowDestination = .174f;
					} else {
						TutorialArrow.transform.position = new Vector3(.18f, .703f, -1);
						float tempScale = -.0652f;
						Vector3 holdScale = TutorialArrow.transform.localScale;
						holdScale.x = tempScale;
						TutorialArrow.transform.localScale = holdScale;
					arrowDestination = .724f;
					}
					
					if(isTutorialOn) {
						if(!TutorialArrow.enabled) {
							StartCoroutine(FadeIn(TutorialArrow));
						}
						
						if(!arrowAnimating) {
							StartCoroutine(AnimateArrow());
						}
					}
				} else if(tutorialStep == 2){
					tutorialText.texture = tutorialStep2;
					if(isTutorialOn) {
						if(TutorialArrow.enabled == true) {
							StartCoroutine(FadeOut(TutorialArrow));
						}
						if(TutorialSlide.enabled == true) {
							StartCoroutine(FadeOut(TutorialSlide));
						}
					}
					
				} else if(tutorialStep == 3){
					tutorialText.texture = tutorialStep3;
					if(viewNormal == true) {
					TutorialTrigger.transform.position = new Vector3(.356f, .452f, 0);
					} else {
						TutorialTrigger.transform.position = new Vector3(.631f, .452f, 0);
					}
					if(isTutorialOn) {
						if(TutorialTrigger.enabled == false) {
							StartCoroutine(FadeIn(TutorialTrigger));
						}
					}
				} else if(tutorialStep == 4){
					tutorialText.texture = tutorialStep4;
				} else if(tutorialStep == 5){
					tutorialText.texture = tutorialStep5;
				}
	}
	/// <summary>
	/// Fades the element from alpha 0 to 0.5 in 0.025 steps, one per frame (20 frames), then sets
	/// exactly 0.5.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn) {
		Color startColor = fadeIn.color;
		startColor.a = 0;
		fadeIn.color = startColor;
		fadeIn.enabled = true;
		float i = 0.0f;
		while(i < .5f) {
			float fade = i;
			Color fadeColor = fadeIn.color;
			fadeColor.a = fade;
			fadeIn.color = fadeColor;
            yield return null;			
			i += 0.025f;
		}
		
		float finalFade = 0.5f;
		Color endColor = fadeIn.color;
		endColor.a = finalFade;
		fadeIn.color = endColor;
	}
	/// <summary>
	/// Fades from 0.5 to 0 over 20 frames, disables the element, then restores alpha 0.5 so that
	/// anything enabling it directly later, as AnimateArrow does, shows it visible.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut) {
		float i = 0.5f;
		while(i > 0) {
			float fade = i;
			Color fadeColor = fadeOut.color;
			fadeColor.a = fade;
			fadeOut.color = fadeColor;
            yield return null;			
			i -= 0.025f;
		}
		fadeOut.enabled = false;
		float finalFade = 0.5f;
		Color endColor = fadeOut.color;
		endColor.a = finalFade;
		fadeOut.color = endColor;
	}
	
	/// <summary>
	/// Gets the camera control and muzzle animation scripts from their objects and hides the muzzle
	/// flash until the first shot.
	/// </summary>
	public virtual void Main () {
cameraControlScript = mainCamera.GetComponent < Vz61CameraControl>() as Vz61CameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent < AnimatedTextureUV>() as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
