/*
 * Drives an interactive gun model in a Unity scene. Taps, drags and device shakes work the slide,
 * trigger, stock and magazine, and fire rounds with sound, muzzle flash and ejected casings; the
 * same input also runs zoom, a side switch, and the settings, accessories and tutorial overlays.
 * Update is the hub: it eases the camera toward a target built from shared offsets, drops a
 * released magazine, and turns slide positions into open and close events. On each tap it routes
 * to the Check methods for the current menu, and SlideTouch handles drags on every frame the
 * finger is held. Firing depends on shared flags and the ammo count, which UpdateClip mirrors on
 * screen, and most timed steps are coroutines waiting in scaled time, so slow motion stretches
 * them.
 */
using UnityEngine;
using System.Collections;

public class Mac11Constructor : MonoBehaviour {

	/// <summary>
	/// Parent of the stock, muzzle flash and torch glow after Start; its Animation component plays
	/// the Fire, FireNoStock, FireEmpty, Open, Reload, Bump and clip insert clips.
	/// </summary>
	public GameObject	gunBody;
	/// <summary>
	/// Moved along world x between its cached rest position and the open position -0.011 by
	/// SlideTouch and Update.
	/// </summary>
	public GameObject	slide;
	public GameObject	trigger;
	public GameObject	knife;
	public GameObject	innerBarrel;
	public GameObject	railsBack;
	public GameObject	chamberShadow;
	public GameObject	scope1;
	public GameObject	scope2;
	public GameObject	scope1OtherSide;
	public GameObject	scope2OtherSide;
	public GameObject	underLight;
	public GameObject	underLightOtherSide;
	public GameObject	silencer;
	public GameObject	silencerOtherSide;
	public GameObject	slideHandle;
	public GameObject	torchGlow;
	public GameObject	torchGlowOtherSide;

	/// <summary>
	/// Only switched by tapping TorchControl in CheckColliders; ToggleLowerRails clears it when the
	/// light is removed.
	/// </summary>
	public bool			torchActivated;

	public GameObject	stockParent;
	public GameObject	stock;
	public GameObject	stockCollider;

	/// <summary>
	/// stockExtended becomes true only after the 0.5 s extend animation ends, and stockMoving
	/// blocks a second swipe while either stock coroutine runs.
	/// </summary>
	public bool			stockExtended;
	public bool			stockTouched;
	public bool			stockMoving;
	/// <summary>
	/// World x where the current drag on the stock began; a later drag point more than 0.05 away
	/// from it extends or collapses the stock.
	/// </summary>
	public float		stockTouchPosition;

	/// <summary>
	/// X offset added to the camera target while zooming: -0.09 with the stock extended, 0 when
	/// collapsed.
	/// </summary>
	public float		stockCameraOffset;
	/// <summary>
	/// Y offset of every camera target: 0 with either sight attached, -0.044444 with none, set by
	/// ToggleUpperRails.
	/// </summary>
	public float		sightsCameraOffset 	= -0.044444f;
	/// <summary>
	/// X offset added to every camera target; ToggleSilencer sets it to 0.091 when attaching the
	/// silencer and to 0 when removing it.
	/// </summary>
	public float		silencerCameraOffset = 0.113f;

	/// <summary>
	/// At most one of the two sight flags is true; ToggleUpperRails steps through sights1, sights2
	/// and no sight in that order.
	/// </summary>
	public bool			sights2Attached;
	public bool			sights1Attached 	= true;
	public bool			lightAttached 	= true;
	public bool			silencerAttached;

	/// <summary>
	/// Added to the y of the tutorial overlays so they line up with the sight in use; 0.0835907
	/// with no sight, 0 otherwise.
	/// </summary>
	public float		tutorialYOffset;

	public GameObject	newMuzzleFlash;
	public GameObject	clipFull;

	public GameObject	gunFront;
	public GameObject	gunBack;

	/// <summary>
	/// Copied each frame from the camera control's touch pad; while true, drags on the slide, stock
	/// and zoomed trigger are ignored.
	/// </summary>
	public bool			touchPadInUse;
	public bool			touchPadHidden		= true;

	/// <summary>
	/// True from the first frame a drag hits the magazine until the finger lifts; while set, the
	/// falling code in Update leaves the magazine where the finger holds it.
	/// </summary>
	public bool			ammoControlTouched;
	public float		ammoControlOriginalPosition;
	public float		ammoControlCurrentPosition;
	public bool			ammoAttached 		= true;
	/// <summary>
	/// Vertical drag distance times 10; a value below -0.25, i.e. a drag of 0.025 world units
	/// downward, pulls the attached magazine free.
	/// </summary>
	public float		ammoControlOffset;
	public float		ammoControlAdjustedOffset;
	/// <summary>
	/// Local y of the attached magazine, cached 0.2 s after Start; drags and release put the
	/// magazine back relative to it.
	/// </summary>
	public float		ammoCrateReturnPosition;
	/// <summary>
	/// ammoOnscreen covers the magazine being dropped, newAmmoOnScreen the replacement magazine
	/// that GetNewAmmo brings in for guiding into the gun.
	/// </summary>
	public bool			ammoOnscreen		= true;
	public bool			newAmmoOnScreen;
	public Transform	ammoTransform;
	/// <summary>
	/// Extra fall per frame for a released magazine; it grows by 0.015 each frame so the fall
	/// speeds up, and resets to 0 once the magazine is below -10.
	/// </summary>
	public float		ammoAcceleration;
	/// <summary>
	/// Set with newAmmoOnScreen by GetNewAmmo; while both are set, the reload button inserts the
	/// replacement magazine at once instead of starting a full reload.
	/// </summary>
	public bool			ammoNeedsGuiding;
	/// <summary>
	/// Local position the replacement magazine is dragged from; it is reset to the magazine's
	/// current position whenever a new drag on it begins.
	/// </summary>
	public Vector3		newAmmoReturnPosition;

	public float		ammoControlOriginalPositionX;
	public float		ammoControlCurrentPositionX;
	public float		ammoControlOffsetX;
	public bool			newAmmoTouchedOnce;

	public bool			gettingAmmo;

	public GameObject	magazineCollider;
	public BoxCollider	magazineBoxCollider;
	public GameObject	otherColliders;
	public Camera		mainCamera;

	/// <summary>
	/// Set only when the settings tab is tapped inside the accessories menu, so ToggleSettings
	/// switches panels instead of closing; ToggleSettings clears it again.
	/// </summary>
	public bool			backToSettings;

	private Vector3		fingerPos;
	/// <summary>
	/// Stays false until the first finger lift, which only sets it; until then every tap, key and
	/// drag handler in Update is skipped.
	/// </summary>
	public bool			firstTouch;

	/// <summary>
	/// Inside the accessories menu: true while the three rail choices are shown, false while one
	/// rail's attachment buttons are shown.
	/// </summary>
	public bool			isRailMenu;
	public bool			topRailActive;
	public bool			midRailActive;
	public bool			botRailActive;
	public GameObject 	railOptions;
	public GameObject 	accessoriesBackButton;

	//--------GUI----------------

	public GameObject	otherSideGUI;
	public GameObject 	topMenuGUI;

	public GameObject	GUISettingsButton;
	public Texture2D 	settingsButtonActiveGUI;
	public Texture2D 	settingsButtonInactiveGUI;

	public GameObject	GUIFireButton;
	public Texture2D 	fireButtonActiveGUI;
	public Texture2D 	fireButtonInactiveGUI;

	public GameObject	GUIZoomButton;
	public Texture2D 	zoomButtonActiveGUI;
	public Texture2D 	zoomButtonInactiveGUI;

	public GameObject	GUITutorialButton;
	public Texture2D 	tutorialButtonActiveGUI;
	public Texture2D 	tutorialButtonInactiveGUI;

	public GameObject	GUIControlCloseMenu;
	public GameObject	GUIControlReload;
	public GameObject 	GUIControlSelectGun;

	public GameObject 	GUIControlSettingsTab;
	public GameObject	GUIControlAccessoriesTab;

	public GameObject	GUIControlAccTopRail;
	public GameObject 	GUIControlAccMidRail;
	public GameObject	GUIControlAccBotRail;
	
	public GameObject	settingsMenuGUI;

	public GameObject	accessoriesMenuGUI;

	public GameObject	slowMoGUI;
	public Texture2D 	slowMo2DTexture;
	public Texture2D 	fastMo2DTexture;
	
	public GameObject	unlimitedAmmoGUI;
	public Texture2D 	unlimitedAmmoTexture;
	public Texture2D 	limitedAmmoTexture;

	public GameObject	thumbstickControlGUI;
	public Texture2D 	regularControlTexture;
	public Texture2D 	invertedControlTexture;

	public GameObject 	silencerAttachedGUI;
	public Texture2D 	silencerAttachedTexture;
	public Texture2D 	silencerDetachedTexture;

	public GameObject 	torchAttachedGUI;
	public Texture2D 	torchAttachedTexture;
	public Texture2D 	torchDetachedTexture;

	public GameObject 	scopeAttachedGUI;
	public Texture2D 	scopeAttachedTexture;
	public Texture2D 	scopeDetachedTexture;

	public GameObject 	holographicAttachedGUI;
	public Texture2D 	holographicAttachedTexture;
	public Texture2D 	holographicDetachedTexture;

	public GameObject 	upperRailsGUI;
	public Texture2D 	sights1NameTexture;
	public Texture2D 	sights2NameTexture;

	public GameObject 	lowerRailsGUI;

	public GUITexture 	tutorialText;
	public Texture2D	tutorialStep1;
	public Texture2D	tutorialStep2;
	public Texture2D	tutorialStep3;
	public Texture2D	tutorialStep4;
	public GUITexture	TutorialArrow;
	public GUITexture	TutorialSlide;
	public GUITexture	TutorialTrigger;
	/// <summary>
	/// Current tutorial stage, 1 to 4, as last set by TutorialStep; ToggleOtherSide and
	/// ToggleTutorialObjects replay it to reposition the overlays.
	/// </summary>
	public int			tutorialStep = 1;

	public bool 		isTutorialOn;
	public bool			arrowAnimating;
	public float		arrowDestination;
	public bool			firstBulletFired;

	public Transform	cameraTransform;

	/// <summary>
	/// Shows the magazine count; UpdateClip picks one of the ammo0 to ammo30 textures, and the bump
	/// textures mark a reload that still needs a bump.
	/// </summary>
	public GUITexture	clipIndicator;
	public Texture2D 	ammoBumpReverse;
	public Texture2D 	ammoBump;
	public Texture2D 	ammo30;
	public Texture2D 	ammo29;
	public Texture2D 	ammo28;
	public Texture2D 	ammo27;
	public Texture2D 	ammo26;
	public Texture2D 	ammo25;
	public Texture2D 	ammo24;
	public Texture2D 	ammo23;
	public Texture2D 	ammo22;
	public Texture2D 	ammo21;
	public Texture2D 	ammo20;
	public Texture2D 	ammo19;
	public Texture2D 	ammo18;
	public Texture2D 	ammo17;
	public Texture2D 	ammo16;
	public Texture2D 	ammo15;
	public Texture2D 	ammo14;
	public Texture2D 	ammo13;
	public Texture2D 	ammo12;
	public Texture2D 	ammo11;
	public Texture2D 	ammo10;
	public Texture2D 	ammo9;
	public Texture2D 	ammo8;
	public Texture2D 	ammo7;
	public Texture2D 	ammo6;
	public Texture2D 	ammo5;
	public Texture2D 	ammo4;
	public Texture2D 	ammo3;
	public Texture2D 	ammo2;
	public Texture2D 	ammo1;
	public Texture2D 	ammo0;

	private int			downX;
	private int			downY;
	private int			upX;
	private int			upY;
	private int			mouseX;
	private int			mouseY;

	private float		touch1;
	private float		touch2;
	private float		touch3;

	public AudioClip	gunShot;
	public AudioClip	silencedGunShot;
	public AudioClip	pullBack;
	public AudioClip	letGo;
	public AudioClip	emptyClick;
	public AudioClip	shellEmpty;
	public AudioClip	shellEmpty2;
	public AudioClip	shellEmpty3;
	public AudioClip	shellFull;
	public AudioClip	reload1;
	public AudioClip	reload2;
	public AudioClip	reload3;
	public AudioClip	menuSound1;
	public AudioClip	menuSound2;
	public AudioClip	stockSlide;
	public AudioClip	torchSwitch;

	/// <summary>
	/// True while a finger that pressed the fire button or trigger is still down; cleared on every
	/// finger lift, which ends auto fire in CheckAutoFire.
	/// </summary>
	public bool			triggerHeldDown;
	/// <summary>
	/// True for 0.11 s after each finger lift; a press in that window keeps the old
	/// currentTapReference, so the tap fires once and does not start auto fire.
	/// </summary>
	public bool			autoFireHold;

	public bool 		isSettingsMenu;
	public bool			isAccessoriesMenu;
	public bool			isSwiping;
	public bool 		isFiring;
	/// <summary>
	/// Blocks firing and reopening the settings while ToggleSettings runs (one frame) and while the
	/// reload animation plays.
	/// </summary>
	public bool			isBusy;
	public bool			isBumping;
	public bool			isReturningCamera;
	public bool 		userSliding;
	public bool 		triggerSliding;
	/// <summary>
	/// Whether a round sits in the chamber apart from the magazine count in ammo; closing the slide
	/// sets it when ammo is above 0 and moves one round from the magazine.
	/// </summary>
	public bool			chambered;
	public bool			unlimitedAmmo;
	public bool 		regularThumbstick;
	public bool			triggerPulledBack;
	public bool			silenced;
	public bool			knifeActive;
	public bool			textureFiltered;

	public bool			slideReturned;
	public bool			isOpen;
	public bool			movingToOtherSide;
	public bool			zooming;
	public bool			zoomedIn;
	public bool			zoomedOut;

	public bool			isSlowMo;
	public bool			slideOffsetCalc;
	public bool			triggerOffsetCalc;

	/// <summary>
	/// True from the moment the slide is pulled fully open until it closes; the trigger paths fire
	/// only while it is set and give an empty click otherwise.
	/// </summary>
	public bool			hammerSoundHasTriggered;
	/// <summary>
	/// Set when a reload animation ends; the next shake, reload tap or magazine touch runs Bump
	/// instead, which refills the magazine.
	/// </summary>
	public bool			needsBump;
	/// <summary>
	/// Set when the finger lifts with the slide fully open, so the slide stays back; cleared when a
	/// partly pulled slide is let go.
	/// </summary>
	public bool 		topLock;

	/// <summary>
	/// True when the camera views the gun from its normal side; chooses between the normal and the
	/// OtherSide copies of the sights, light and silencer.
	/// </summary>
	public bool			viewNormal		= true;
	/// <summary>
	/// Z offset added to the camera target: 0 on the normal side, 3.5 on the other side, and 1.72
	/// while ToggleOtherSide is halfway through.
	/// </summary>
	public float		viewDifferentOffset;
	public float		viewHeightJumpOffset;

	/// <summary>
	/// Rounds left in the magazine, kept from 0 to 30; the round in the chamber is tracked
	/// separately by chambered.
	/// </summary>
	public int			ammo			= 30;
	public int			zoomDirection;
	public int			zoomPivot;

	/// <summary>
	/// Counts finger lifts; auto fire keeps going only while it still equals currentTapReference,
	/// which is copied at the press that began firing.
	/// </summary>
	public int			triggerTapReference;
	public int			currentTapReference;
	/// <summary>
	/// Index of the next casing object to eject, cycling 1 to 14; ejectBulletReference does the
	/// same for live rounds, 1 to 7.
	/// </summary>
	public int			ejectShellReference	= 1;
	public int			ejectBulletReference = 1;

	/// <summary>
	/// World x where the current slide drag first hit, so the slide follows the finger's movement
	/// and does not jump to the touch point.
	/// </summary>
	public float		slideOffset;
	/// <summary>
	/// Slide x the finger asks for, before clamping; Update compares it with -0.01 and with the
	/// rest position minus 0.01 to open and close the slide.
	/// </summary>
	public float		slideCalc;
	public float		slideReturnPosition;
	
	public float		triggerOffset;
	public float		triggerCalc;
	public float		triggerReturnPosition;
	public float		globalTriggerReturnPosition;

	/// <summary>
	/// 1 at normal speed and 0.25 in slow motion; lerp rates are divided by it and waits are
	/// multiplied by it, which cancels the change in Time.timeScale.
	/// </summary>
	public float		slowMoFactor;
	public float 		inputAcceleration;
	/// <summary>
	/// Low-pass filtered accelerometer axes used by FixedUpdate to separate sudden shakes from the
	/// steady pull of gravity.
	/// </summary>
	public float		myAccelerometer1;
	public float		myAccelerometer2;
	public float		myAccelerometer3;
	
	/// <summary>
	/// Time of the last accepted shake; a new shake counts only 0.5 s later.
	/// </summary>
	public float		lastTime;

	public float		topLockOffset;

	/// <summary>
	/// Delay between frames of the casing and bullet spin animations: 0.016 s at normal speed and
	/// 0.01 s in slow motion, set by SlowMo.
	/// </summary>
	public float 		animationFrameTime;

	/// <summary>
	/// Ends the analytics session when the app is paused and starts a new one on resume.
	/// </summary>
	void OnApplicationPause ( bool paused  ){
				if(paused){
					
					// Sets how long, in milliseconds, a session may stay paused and still resume
					// as the same session.
					FlurryAndroid.setContinueSessionMillis(120000);

					FlurryAndroid.onEndSession();
					
				}
				else {
					
					FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
				
				}
		}  

	/// <summary>
	/// Finds the GUI objects by scene path and loads the menu button textures from Resources,
	/// before Start reads any of them.
	/// </summary>
	public void Awake() {

		otherSideGUI 			= GameObject.Find("GUITextures/GUITexture-OtherSide");
		topMenuGUI  			= GameObject.Find("GUITextures/GUITexture-SettingsOptions");
		GUISettingsButton		= GameObject.Find("GUITextures/GUITexture-SettingsButton");
		GUIFireButton			= GameObject.Find("GUITextures/GUITexture-FireButton");
		GUIZoomButton			= GameObject.Find("GUITextures/GUITexture-ZoomButton");
		GUITutorialButton		= GameObject.Find("GUITextures/GUITexture-TutorialButton");

		settingsMenuGUI 		= GameObject.Find("GUITextures/GUITexture-SettingsPanel");
		accessoriesMenuGUI		= GameObject.Find("GUITextures/GUITexture-Accessories");

		slowMoGUI    			= GameObject.Find("GUITextures/GUITexture-Motion");
		unlimitedAmmoGUI    	= GameObject.Find("GUITextures/GUITexture-Ammo");
		thumbstickControlGUI    = GameObject.Find("GUITextures/GUITexture-Thumbstick");
		
		GUIControlCloseMenu		= GameObject.Find("GUIControl/GUIControl-CloseMenu");
		GUIControlReload		= GameObject.Find("GUIControl/GUIControl-Reload");
		GUIControlSelectGun		= GameObject.Find("GUIControl/GUIControl-SelectGun");
		GUIControlAccessoriesTab= GameObject.Find("GUIControl/GUIControl-AccessoriesTab");
		GUIControlSettingsTab	= GameObject.Find("GUIControl/GUIControl-SettingsTab");

		// Each texture pair gives the on and off look of one toggle; the casts assume these
		// Resources paths hold Texture2D assets.
		settingsButtonActiveGUI  	= (Texture2D)Resources.Load("SimulatorGUI/Menu-SettingsActive");
		settingsButtonInactiveGUI   = (Texture2D)Resources.Load("SimulatorGUI/Menu-SettingsInactive");
		fireButtonActiveGUI  		= (Texture2D)Resources.Load("SimulatorGUI/Menu-FireActive");
		fireButtonInactiveGUI   	= (Texture2D)Resources.Load("SimulatorGUI/Menu-FireInactive");
		zoomButtonActiveGUI   		= (Texture2D)Resources.Load("SimulatorGUI/Menu-ZoomActive");
		zoomButtonInactiveGUI   	= (Texture2D)Resources.Load("SimulatorGUI/Menu-ZoomInactive");
		tutorialButtonActiveGUI   	= (Texture2D)Resources.Load("SimulatorGUI/Menu-TutorialActive");
		tutorialButtonInactiveGUI   = (Texture2D)Resources.Load("SimulatorGUI/Menu-TutorialInactive");

		slowMo2DTexture    	 	= (Texture2D)Resources.Load("SimulatorGUI/Menu-MotionSlow");
		fastMo2DTexture    		= (Texture2D)Resources.Load("SimulatorGUI/Menu-MotionNormal");

		unlimitedAmmoTexture    	= (Texture2D)Resources.Load("SimulatorGUI/Menu-AmmoUnlimited");
		limitedAmmoTexture      	= (Texture2D)Resources.Load("SimulatorGUI/Menu-AmmoLimited");

		regularControlTexture    	= (Texture2D)Resources.Load("SimulatorGUI/Menu-ThumbstickRegular");
		invertedControlTexture      = (Texture2D)Resources.Load("SimulatorGUI/Menu-ThumbstickInverted");
		
	}

	/// <summary>
	/// Sets landscape orientation, stores the camera's starting position, resets firing state and
	/// slow motion, hides the settings panel, and applies the saved thumbstick direction.
	/// </summary>
	public void Start() {

		Screen.orientation 		= ScreenOrientation.LandscapeLeft;

		// Every camera target in Update, Zoom and ReturnCamera is this position plus offsets, so
		// it has to be captured before any of them run.
		originalCameraPosition 	= mainCamera.transform.position;

		slowMoGUI.guiTexture.texture	= (Texture)fastMo2DTexture;

		ammo					= 30;
		unlimitedAmmo			= false;
		userSliding				= false;
		triggerSliding			= false;
		triggerPulledBack 		= false;

		// Parenting the stock, muzzle flash and torch glow to the gun body makes them follow its
		// firing and reload animations.
		stockParent.transform.parent 	= gunBody.transform;

		// Rest positions are cached 0.2 s later, not here; until then slideReturnPosition and the
		// other cached values keep their field values.
		StartCoroutine(cacheReturnPosition());

		cameraTransform = mainCamera.transform;

		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled		= false;
		slowMoGUI.guiTexture.enabled			= false;
		unlimitedAmmoGUI.guiTexture.enabled		= false;
		thumbstickControlGUI.guiTexture.enabled	= false;

		// GetFloat returns 0 when the key was never saved, so only a stored -1 selects the
		// inverted thumbstick and everything else selects regular.
		float thumbstickCheck = PlayerPrefs.GetFloat("thumbstickDirection");

		if(thumbstickCheck == -1){
			
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture 	= (Texture)invertedControlTexture;
			regularThumbstick = false;
			
		}

		else {
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture 	= (Texture)regularControlTexture;
			regularThumbstick = true;
		}

		newMuzzleFlash.transform.parent = gunBody.transform;
		torchGlow.transform.parent = gunBody.transform;

		// Resets any slow motion the scene might have been left in.
		Time.timeScale = 1;
		slowMoFactor = 1;
	}

	/// <summary>
	/// Waits 0.2 s, then records the slide and trigger rest positions and the magazine's rest
	/// height and puts the magazine collider under the magazine.
	/// </summary>
	public IEnumerator cacheReturnPosition() {

		yield return new WaitForSeconds(0.2f);

		slideReturnPosition	 		= slide.transform.position.x;
		triggerReturnPosition 		= trigger.transform.localPosition.x;
		globalTriggerReturnPosition	= trigger.transform.position.x;
		ammoTransform				= clipFull.transform;
		// Parenting the collider to the magazine makes the collider follow the magazine while it
		// is dragged or falls.
		magazineCollider.transform.parent = ammoTransform;
		ammoCrateReturnPosition		= ammoTransform.localPosition.y;
		newAmmoReturnPosition 		= new Vector3 (-1.667f, -3.2518f, -0.0704f);

	}

	/// <summary>
	/// Fires when the device is shaken: a jolt of at least 2.2 away from the filtered acceleration,
	/// at least 0.5 s after the last one, fires a shot or performs a pending bump.
	/// </summary>
	public void FixedUpdate() {

		// Exponential moving average with weight 0.1, e.g. a steady x of 1.0 brings
		// myAccelerometer1 to 0.1 after one step and to about 0.19 after two.
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * (1.0f - 0.1f);
     	myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * (1.0f - 0.1f);
     	myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * (1.0f - 0.1f);

		// The distance between the raw reading and its average is the sudden part of the motion; a
		// jump from rest to (3, 0, 0) gives 3 - 0.3 = 2.7, above the 2.2 threshold.
		float a = Input.acceleration.x - myAccelerometer1;
		float b = Input.acceleration.y - myAccelerometer2;
		float c = Input.acceleration.z - myAccelerometer3;

		float acceleration = Mathf.Sqrt( (a*a) + (b*b) + (c*c) );
				
		if(acceleration >= (2.2f) && Time.time > lastTime + 0.5f) {

			// A shake fires only when nothing else owns the gun: no pending bump, no 0.2 s firing
			// window, no menu or reload in progress, and no finger on the trigger.
			if(!needsBump && !isFiring && !isBusy && !triggerHeldDown)
				FireFromButton();

			// When a bump is pending, the same shake seats the magazine instead of firing.
			if (needsBump) {
				needsBump = false;
				StartCoroutine(Bump());
			}

			lastTime = Time.time;
		}

    }

	/// <summary>
	/// Runs once per frame in this order: camera easing, the Escape and Menu keys, magazine
	/// falling, slide open and close events, then the tap-down, finger-lift and held-finger
	/// handlers.
	/// </summary>
	void Update () {

		// aied is a local that is never changed from true, so the tests against it are true
		// exactly when userSliding is.
		bool aied = true;
		// Read each frame so that SlideTouch and the trigger drag ignore the gun while the
		// camera's touch pad is in use.
		touchPadInUse			= cameraControlScript.moveTouchPad.touchPadInUse;
		touchPadHidden			= cameraControlScript.moveTouchPad.touchPadHidden;

//-----------CAMERA TRANSLATIONS---------------

		if(!zoomedIn) {
				if(!zoomedOut) {
					if (!stockExtended) {
						// Time.deltaTime shrinks with Time.timeScale, so dividing by slowMoFactor
						// 0.25 keeps the camera moving at the same real-time speed in slow motion.
						if (mainCamera.transform.position != originalCameraPosition + new Vector3(silencerCameraOffset, sightsCameraOffset, viewDifferentOffset))
							cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(silencerCameraOffset, viewHeightJumpOffset + sightsCameraOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
					}
					else if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset) {

						// Only z is eased here, so the side switch offset still applies while the
						// x and y set by the stock zoom stay as they are.
						float newZoom = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
						Vector3 newPos = cameraTransform.position;
						newPos.z = newZoom;
						cameraTransform.position = newPos;

					}
				}
				else if(mainCamera.transform.position != originalCameraPosition + new Vector3(-0.182f + silencerCameraOffset, sightsCameraOffset, viewDifferentOffset))
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.182f + silencerCameraOffset, viewHeightJumpOffset + sightsCameraOffset, viewDifferentOffset),  Time.deltaTime * 25 / slowMoFactor);
		}
		else {
			// Zoomed in, only z follows viewDifferentOffset; Zoom has placed x and y for the
			// sight.
			if(mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset) {

				float newZoom2 = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
				Vector3 newPos2 = cameraTransform.position;
				newPos2.z = newZoom2;
				cameraTransform.position = newPos2;

			}
		}

//----------EXIT GAME-----------------

		if(Input.GetKeyUp(KeyCode.Escape) && firstTouch) {
			// Time scale is reset before the scene change so slow motion does not carry over, and
			// the target scene name is stored under LoadLevel for the Loading scene.
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}

//---------GUI FOR TOUCH CONTROLS-----------

		if (Input.GetKeyUp(KeyCode.Menu) && firstTouch) {
			// The Menu key opens or closes settings just like the on-screen button.
			audio.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
		}


//----------SLIDE AT REST--------------

		if(!ammoAttached && ammoOnscreen) {
			
			// A magazine pulled free falls a little faster each frame, 0.05, 0.065, 0.08 and so
			// on, unless a finger is holding it.
			if(!ammoControlTouched) {
				// The fall step is 0.05 plus the growing ammoAcceleration, applied to the local y
				// only.
				float tempPos 	= ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
				Vector3 v3 		= ammoTransform.localPosition;
				v3.y 			= tempPos;
				ammoTransform.localPosition = v3;
				ammoAcceleration += 0.015f;
			}
			
			// Below -10 the magazine counts as gone; GetNewAmmo then brings in the replacement and
			// the fall speed is reset.
			if(ammoTransform.localPosition.y < -10) {
				ammoOnscreen 	= false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration = 0;
			}
		}

		// A replacement magazine falls the same way, but only after it has been touched once and
		// let go; left untouched it stays where it appeared.
		if(newAmmoOnScreen && !ammoAttached) {
			
			// Once it falls off screen, GetNewAmmo brings it back and the touched flag is cleared
			// so it waits again.
			if(!ammoControlTouched && newAmmoTouchedOnce) {
				float tempPos 	= ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
				Vector3 v3 		= ammoTransform.localPosition;
				v3.y 			= tempPos;
				ammoTransform.localPosition = v3;
				ammoAcceleration += 0.015f;
			}
			
			if(ammoTransform.localPosition.y < -10) {
				newAmmoOnScreen 	= false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration 	= 0;
				newAmmoTouchedOnce 	= false;
			}
		}

		// Slide events, checked while the finger drives the slide: pulling past -0.01 opens it
		// once, and returning to within 0.01 of rest closes it once; hammerSoundHasTriggered makes
		// each event fire only once per stroke.
		if(userSliding == aied) { 	
			
			// For example, with a rest x of 0.05 a finger moving from x 0.3 to 0.24 gives
			// slideCalc 0.05 + 0.24 - 0.3 = -0.01, right at the open threshold.
			if(slideCalc < (-0.01f)) {
				if (!hammerSoundHasTriggered) {
					isOpen = true;
					Vector3 slidePos 		= slide.transform.position;
					// The open slide is snapped to -0.011, just past the threshold, so it rests in
					// a fixed open position.
					slidePos.x 				= -0.011f;
					slide.transform.position 	= slidePos;
					audio.PlayOneShot(pullBack); 
					hammerSoundHasTriggered = true;
					// Tutorial step 2 prompts for the trigger when rounds remain; step 3 is used
					// when the magazine is empty.
					if(ammo > 0)
						TutorialStep(2);
					else
						TutorialStep(3);
					// Pulling the slide with a round chambered throws that live round out, unless
					// a shot's 0.2 s firing window is still open.
					if(chambered && !isFiring)
						StartCoroutine(EjectBullet());
				}
			}
						
			// Closing the slide feeds the next round: with ammo above 0 the chamber is filled and
			// the magazine count drops by one, otherwise the chamber is left empty.
			if(slideCalc > (slideReturnPosition - 0.01f)) {
				if(hammerSoundHasTriggered) {
					isOpen = false;
					hammerSoundHasTriggered = false;
					Vector3 slidePos 		= slide.transform.position;
					slidePos.x 				= slideReturnPosition;
					slide.transform.position 	= slidePos; 
					
					// For example, 30 rounds in the magazine become 29 plus a chambered round, and
					// the clip indicator is redrawn to 29.
					if(ammo > 0) {
						chambered 	= true;
						ammo		-= 1;
						UpdateClip();
					}
					else
						chambered 	= false;
					
					audio.PlayOneShot(letGo);
					if(ammo > 0)
						TutorialStep(1);
					else
						TutorialStep(3);
				}
			}
		}

		//---------------------------------------TOUCH HANDLINGS----------------
		
		
		if(Input.GetMouseButtonDown (0) && firstTouch) {
			// downX and downY hold where this tap began; fingerPos is the position all HitTest
			// checks in the Check methods use.
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;

			// Each Check method below does its own hit test on fingerPos, so which ones run
			// decides which controls a tap can reach in the current menu.
			if(!isSettingsMenu) {
				
				// These run in order within one tap, and a coroutine they start runs up to its
				// first yield at once, so a later check already sees the state an earlier one
				// changed.
				CheckTutorial();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				CheckColliders();
				CheckOtherSide();

			}
			else {
				// In the accessories menu, the rail view tests the three rail buttons, and a
				// rail's detail view tests only that rail's attachment buttons and the back
				// button.
				if(isAccessoriesMenu) {
					if(isRailMenu) {
						CheckTopRail();
						CheckBottomRail();
						CheckSilencerRail();
						CheckSettings();
						CheckCloseSettings();
						CheckBackToGunSelection();
					}

					else {
						// Only the rail that was opened is tested, so a tap cannot reach
						// attachment buttons of rails that are hidden.
						if(botRailActive)
							ToggleBottomRail();
						if(topRailActive)
							ToggleTopRail();
						if(midRailActive)
							CheckSilencer();

						CheckAccessoriesBack();

						CheckSettings();
						CheckCloseSettings();
						CheckBackToGunSelection();
					}
				}
				else {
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
		
		
		// Finger lift: increments the tap counter so auto fire stops, opens the 0.11 s re-tap
		// window, lets go of the slide, trigger, stock and magazine, and resets the fire button
		// texture; the very first lift only sets firstTouch.
		if (Input.GetMouseButtonUp (0)) {

			if(firstTouch) {
							
				// Changing the counter makes the pending ConstantFireTimer see a mismatch and stop
				// auto fire.
				triggerTapReference += 1;
				triggerHeldDown = false;
				StartCoroutine(AutoFireHold());
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				GUIFireButton.guiTexture.texture	= (Texture)fireButtonInactiveGUI;
				
				if(!isSettingsMenu) {

					// A slide let go after being pulled fully open stays locked back; a slide let
					// go part way snaps back to rest.
					if(userSliding == aied) { 	
						
						// userSliding is left set here, so Update keeps seeing the open slide and
						// the next drag closes it.
						if(hammerSoundHasTriggered)
							topLock = true;
						else {
							// Release volume grows with how far the slide was pulled: slideCalc
							// -0.04 gives 0.04 / 0.08 = 0.5, and 0.08 or more gives full volume.
							float calc = -slideCalc;
							calc = Mathf.Clamp(calc, 0, 0.08f); 
							calc = calc / 0.08f;
							userSliding = false;
							audio.PlayOneShot(letGo, calc);
							topLock = false;
							topLockOffset = 0;
							isOpen = false;
							hammerSoundHasTriggered = false;
							slideOffsetCalc = false;
							// The slide returns to its cached rest x, and slideOffsetCalc is
							// cleared so the next drag measures from a new touch point.
							Vector3 returnpos 		= slide.transform.position;
							returnpos.x 			= slideReturnPosition;
							slide.transform.position 	= returnpos;
						}
					}

					triggerOffsetCalc = false;
					triggerPulledBack = false;
					stockTouched = false;
			
					// The trigger snaps back to its cached local rest x, and triggerPulledBack is
					// cleared so the next pull can fire again.
					float triggerX = triggerReturnPosition;
					Vector3 triggerPos = trigger.transform.localPosition;
					triggerPos.x = triggerX;
					trigger.transform.localPosition = triggerPos;
					// An attached magazine that was only dragged part way down snaps back to its
					// rest height.
					if(ammoControlTouched) {
						if(ammoAttached) {
							float ammoOrigPos 	= ammoCrateReturnPosition;
							Vector3 temp2 		= ammoTransform.localPosition;
							temp2.y 			= ammoOrigPos;
							ammoTransform.localPosition 	= temp2;
						}
					
						// Shrinks the magazine collider back from the larger size SlideTouch gives
						// it during a drag.
						magazineBoxCollider.size = new Vector3(0.08f, 0.3f, 0.025f);
					}
					ammoControlTouched 	= false;
				}
			}
			else
				firstTouch 				= true;

		}
		
		// While the finger is held, SlideTouch is started every frame so drags on the slide,
		// stock, magazine and zoomed trigger follow the finger.
		if (Input.GetMouseButton (0) && firstTouch) {
			
			mouseX = (int) Input.mousePosition.x;
			mouseY = (int) Input.mousePosition.y;
			if(!isSettingsMenu) {
				StartCoroutine(SlideTouch());
			}
		}
	}

	/// <summary>
	/// Starts a zoom step only when none is running; SetNavigate(false) keeps the tap from also
	/// steering the camera.
	/// </summary>
	void CheckZoom() {

		if(GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming ) {
			StartCoroutine(Zoom());
			cameraControlScript.SetNavigate(false);
		}

	}

	/// <summary>
	/// Widens the view to the zoomed-out state used with the extended stock: the field of view goes
	/// 18.25, 19.25 and on to 24.25 in 7 steps, then ends at 25.5, while the camera moves -0.2
	/// along x.
	/// </summary>
	IEnumerator StockZoom() {

		zooming = true;
		zoomedIn = false;
		zoomedOut = true;
		cameraControlScript.zoomedIn = false;
		cameraControlScript.zoomedOut = true;
		cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
		// Each step waits 0.016 s of scaled time, about 0.11 s in all at normal speed.
		for(float i = 18.25f; i < 25; i += 1) {
			mainCamera.fieldOfView = i;
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.2f + silencerCameraOffset, sightsCameraOffset, viewDifferentOffset), Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}

		mainCamera.fieldOfView = 25.5f;
		zooming = false;
	}

	/// <summary>
	/// Returns to gun selection the same way as the Escape key: normal time, the LoadLevel target
	/// stored, then the Loading scene.
	/// </summary>
	void CheckBackToGunSelection() {
		if(GUIControlSelectGun.guiTexture.HitTest(fingerPos)) {
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}

	/// <summary>
	/// Moves between three views. From zoomed out it goes to the default view (13 steps from 25.5
	/// to 19.5, ending at 18.25). From zoomed in it goes to zoomed out if the stock is extended, or
	/// to default if not. From default it zooms in on the sight (9 steps from 18.2 to 10.2, ending
	/// at 9.175).
	/// </summary>
	IEnumerator Zoom() {
		if(zoomedOut) {
			zooming = true;
			zoomedOut = false;
			cameraControlScript.zoomedOut = false;
			if(stockExtended)
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.guiTexture.texture	= (Texture)zoomButtonInactiveGUI;
			// The field of view moves in half-degree steps while the camera eases toward the stock
			// offset; each step waits 0.016 s scaled.
			for(float i = 25.5f; i > 19; i-= 0.5f) {
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(stockCameraOffset + silencerCameraOffset, sightsCameraOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			// The loop stops at 19.5, so the final value is set separately.
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		}
		else if(zoomedIn) {
			if(stockExtended) {
				zooming = true;
				zoomedIn = false;
				zoomedOut = true;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.zoomedOut = true;
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				GUIZoomButton.guiTexture.texture	= (Texture)zoomButtonInactiveGUI;
				// Leaving the sight view with the stock extended goes straight to the wide
				// zoomed-out view, 16 steps from 9 to 24, then 25.5.
				for(float i = 9; i < 25; i += 1) {
					mainCamera.fieldOfView = i;
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.2f + silencerCameraOffset, sightsCameraOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
					yield return new WaitForSeconds(0.016f * slowMoFactor);
				}
				mainCamera.fieldOfView = 25.5f;
				zooming = false;
			}
			else {
				zooming = true;
				zoomedIn = false;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				GUIZoomButton.guiTexture.texture	= (Texture)zoomButtonInactiveGUI;
				// Leaving the sight view without the stock only changes the field of view; Update
				// then eases the camera back to the default target.
				for(float i = 9; i < 18; i += 1) {
					mainCamera.fieldOfView = i;
					yield return new WaitForSeconds(0.016f * slowMoFactor);
				}
				mainCamera.fieldOfView = 18.25f;
				zooming = false;
			}
		}
		else {
			if(isTutorialOn)
				ToggleTutorialObjects();
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.guiTexture.texture	= (Texture)zoomButtonInactiveGUI;
			// Zooming in first turns the tutorial off, then eases the camera 0.1 up toward the
			// sight line.
			for(float i = 18.2f; i > 10; i -= 1) {
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(silencerCameraOffset, 0.1f + sightsCameraOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}
	}

	/// <summary>
	/// Tapping the motion button in the settings panel toggles slow motion.
	/// </summary>
	void CheckSlowMo() {

		if(slowMoGUI.guiTexture.HitTest(fingerPos)) {
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Switches between normal speed and quarter speed, setting Time.timeScale, slowMoFactor, audio
	/// pitch, the camera control's speed and the touch pad factor together so they stay in step.
	/// </summary>
	void SlowMo() {

		if(isSlowMo) {
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.guiTexture.texture	= (Texture)fastMo2DTexture;
			audio.pitch = 1;
			Time.timeScale = 1;
			slowMoFactor = 1;
			cameraControlScript.speed = 1;
			animationFrameTime = 0.016f;

		}
		else {
			audio.PlayOneShot(menuSound2);
			isSlowMo = true;
			newMuzzleAnimationScript.isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			slowMoGUI.guiTexture.texture	= (Texture)slowMo2DTexture;
			// At 0.25 scale every WaitForSeconds in this class takes four times as long in real
			// time unless it is multiplied by slowMoFactor.
			Time.timeScale = 0.25f;
			slowMoFactor = 0.25f;
			audio.pitch = 0.75f;
			// The spin animations get a shorter frame delay in slow motion, 0.01 s instead of
			// 0.016 s of scaled time, so casings spin with more frames per turn.
			cameraControlScript.speed = 2;
			animationFrameTime = 0.01f;

		}
	}

	void CheckLimitedAmmo() {

		if(unlimitedAmmoGUI.guiTexture.HitTest(fingerPos)) {
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Toggles unlimited ammo; turning it on also fills the magazine to 30 at once.
	/// </summary>
	void LimitAmmo() {

		if(unlimitedAmmo) {
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.guiTexture.texture	= (Texture)limitedAmmoTexture;
		}
		else {
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.guiTexture.texture	= (Texture)unlimitedAmmoTexture;
			// With unlimited ammo, UpdateClip refills the magazine to 30 whenever the count
			// reaches 1.
			ammo = 30;
			UpdateClip();
		}

	}

	void CheckThumbstick() {
		
		if(thumbstickControlGUI.guiTexture.HitTest(fingerPos)) {
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
		
	}
	
	/// <summary>
	/// Flips the camera thumbstick direction and saves it, so Start restores the same choice next
	/// time.
	/// </summary>
	void SetThumbstick() {
		
		if(regularThumbstick) {
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			// The value is stored as a float because Start reads it back with GetFloat and
			// compares it with -1.
			PlayerPrefs.SetFloat("thumbstickDirection", -1);
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture	= (Texture)invertedControlTexture;
		}
		
		else {
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1);
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture	= (Texture)regularControlTexture;
		}
		
	}

	void CheckAccessories() {
		
		if(GUIControlAccessoriesTab.guiTexture.HitTest(fingerPos)) {
			ChooseAccessories();
			cameraControlScript.SetNavigate(false);
		}
		
	}
	
	/// <summary>
	/// Replaces the settings panel with the accessories panel and its rail choice, leaving
	/// isSettingsMenu set so taps still go through the menu branch of Update.
	/// </summary>
	void ChooseAccessories() {
		isAccessoriesMenu = true;
		audio.PlayOneShot(menuSound2);
		settingsMenuGUI.guiTexture.enabled		= false;
		slowMoGUI.guiTexture.enabled			= false;
		unlimitedAmmoGUI.guiTexture.enabled		= false;
		thumbstickControlGUI.guiTexture.enabled	= false;
		accessoriesMenuGUI.guiTexture.enabled	= true;
		railOptions.guiTexture.enabled			= true;
		isRailMenu								= true;
	}

	/// <summary>
	/// Goes back from a rail's attachment buttons to the rail choice and clears every rail flag, so
	/// no detail buttons keep receiving taps.
	/// </summary>
	void CheckAccessoriesBack() {

		if(accessoriesBackButton.guiTexture.HitTest(fingerPos)) {
			isRailMenu								= true;
			railOptions.guiTexture.enabled			= true;
			scopeAttachedGUI.guiTexture.enabled		= false;
			torchAttachedGUI.guiTexture.enabled		= false;
			silencerAttachedGUI.guiTexture.enabled	= false;
			holographicAttachedGUI.guiTexture.enabled= false;

			topRailActive = false;
			botRailActive = false;
			midRailActive = false;

			accessoriesBackButton.guiTexture.enabled = false;
		}

	}

	void CheckTopRail() {
		
		if(GUIControlAccTopRail.guiTexture.HitTest(fingerPos)) {
			AccessoriesTopRail();
		}
		
	}

	/// <summary>
	/// Opens the top rail view with the two sight buttons; Update then routes taps to
	/// ToggleTopRail.
	/// </summary>
	void AccessoriesTopRail() {
		
		isRailMenu								= false;
		railOptions.guiTexture.enabled			= false;
		accessoriesBackButton.guiTexture.enabled= true;

		scopeAttachedGUI.guiTexture.enabled			= true;
		holographicAttachedGUI.guiTexture.enabled 	= true;
		topRailActive 								= true;
		
	}

	void CheckBottomRail() {
		
		if(GUIControlAccBotRail.guiTexture.HitTest(fingerPos)) {
			AccessoriesBottomRail();
		}
		
	}
	
	void AccessoriesBottomRail() {
		
		isRailMenu	= false;
		accessoriesBackButton.guiTexture.enabled= true;
		railOptions.guiTexture.enabled = false;
		torchAttachedGUI.guiTexture.enabled = true;
		botRailActive = true;

	}

	void CheckSilencerRail() {
		
		if(GUIControlAccMidRail.guiTexture.HitTest(fingerPos)) {
			AccessoriesSilencerRail();
		}
		
	}
	
	void AccessoriesSilencerRail() {
		
		isRailMenu	= false;
		accessoriesBackButton.guiTexture.enabled= true;
		railOptions.guiTexture.enabled = false;
		silencerAttachedGUI.guiTexture.enabled = true;
		midRailActive = true;

		
	}

	/// <summary>
	/// Either sight button advances the same three-state sight cycle.
	/// </summary>
	void ToggleTopRail() {
		
		if(scopeAttachedGUI.guiTexture.HitTest(fingerPos) || holographicAttachedGUI.guiTexture.HitTest(fingerPos)) {
			ToggleUpperRails();
		}
		
	}

	void ToggleBottomRail() {
		
		if(torchAttachedGUI.guiTexture.HitTest(fingerPos)) {
			ToggleLowerRails();
		}
		
	}

	/// <summary>
	/// Steps the sights through sights1, sights2 and none, in that order. Each step sets the
	/// camera's y offset, tells the camera control whether a sight is active, shifts the tutorial
	/// overlays, swaps both button textures and shows the matching model on the side currently in
	/// view.
	/// </summary>
	void ToggleUpperRails() {
		
		//STRAIGHT RED TO SIGHTS
		if(sights1Attached == true) {
			sights1Attached = false;
			sights2Attached = true;
			tutorialYOffset = 0;
			cameraControlScript.sightsActive = true;
			// With a sight mounted, the default camera height is 0; with none it drops to
			// -0.044444.
			sightsCameraOffset = 0;
			
			audio.PlayOneShot(menuSound1);
			scopeAttachedGUI.guiTexture.texture	= (Texture)scopeAttachedTexture;
			holographicAttachedGUI.guiTexture.texture	= (Texture)holographicDetachedTexture;
			
			if(viewNormal) {
				scope1.renderer.enabled 		= false;
				scope2.renderer.enabled 		= true;
			}
			else {
				scope1OtherSide.renderer.enabled	= false;
				scope2OtherSide.renderer.enabled	= true;
			}
			
		}
		//SIGHTS TO NONE
		else if(sights2Attached == true) {
			sights1Attached = false;
			sights2Attached = false;
			cameraControlScript.sightsActive = false;
			// Both sight flags are now false, which is the state the final else branch treats as
			// no sight.
			sightsCameraOffset = -0.044444f;
			tutorialYOffset = 0.0835907f;
			
			audio.PlayOneShot(menuSound1);
			scopeAttachedGUI.guiTexture.texture	= (Texture)scopeDetachedTexture;
			holographicAttachedGUI.guiTexture.texture	= (Texture)holographicDetachedTexture;
			
			if(viewNormal) {
				scope1.renderer.enabled				= false;
				scope2.renderer.enabled				= false;
			}
			else {
				scope1OtherSide.renderer.enabled			= false;
				scope2OtherSide.renderer.enabled			= false;
			}
		}
		
		//NONE TO RED
		else {
			sights1Attached = true;
			sights2Attached = false;
			cameraControlScript.sightsActive = true;
			sightsCameraOffset = 0;
			tutorialYOffset = 0;
			
			audio.PlayOneShot(menuSound2);
			scopeAttachedGUI.guiTexture.texture	= (Texture)scopeDetachedTexture;
			holographicAttachedGUI.guiTexture.texture	= (Texture)holographicAttachedTexture;
			
			if(viewNormal) {
				scope1.renderer.enabled				= true;
				scope2.renderer.enabled				= false;
			}
			else {
				scope1OtherSide.renderer.enabled			= true;
				scope2OtherSide.renderer.enabled			= false;
			}
			
		}
	}
	
	/// <summary>
	/// Removes or mounts the under-barrel light; removing it also switches the torch off on both
	/// sides so no glow stays lit without the light.
	/// </summary>
	void ToggleLowerRails() {
		
		if(lightAttached == true) {
			
			lightAttached = false;
			audio.PlayOneShot(menuSound2);
			lowerRailsGUI.guiTexture.texture	= (Texture)torchDetachedTexture;
			// torchActivated is cleared so a later tap on TorchControl starts from off.
			torchActivated 						= false;
			torchGlow.renderer.enabled			= false;
			torchGlowOtherSide.renderer.enabled	= false;
			if(viewNormal)
				underLight.renderer.enabled		= false;
			else
				underLightOtherSide.renderer.enabled 	= false;
		}
		else {
			
			lightAttached = true;
			audio.PlayOneShot(menuSound1);
			lowerRailsGUI.guiTexture.texture	= (Texture)torchAttachedTexture;
			if(viewNormal) 
				underLight.renderer.enabled			= true;
			else
				underLightOtherSide.renderer.enabled	= true;
		}
	}

	void CheckSilencer() {
		
		if(silencerAttachedGUI.guiTexture.HitTest(fingerPos)) {
			ToggleSilencer();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Attaches or removes the silencer: swaps the gunshot clips, sets the camera x offset and the
	/// camera control's silencer state, and shows or hides the silencer model.
	/// </summary>
	void ToggleSilencer() {
		
		if(silenced) {
			silenced = false;
			SoundChange();
			silencerCameraOffset = 0;
			// silencerActiveOffset is set to 0.2 in both branches; only silencerCameraOffset
			// differs between them.
			cameraControlScript.silencerActiveOffset = 0.2f;
			cameraControlScript.silenced = false;
			audio.PlayOneShot(menuSound1);
			silencerAttachedGUI.guiTexture.texture	= (Texture)silencerDetachedTexture;
			if(viewNormal) {
				silencer.renderer.enabled 		= false;
				silencerOtherSide.renderer.enabled 		= false;
			}
			else {
				silencer.renderer.enabled 		= false;
				silencerOtherSide.renderer.enabled 		= false;
			}
			// In the default view the camera is eased back at once, since the target moved by the
			// change in silencerCameraOffset.
			if(!zoomedIn && !zoomedOut) {
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				StartCoroutine(ReturnCamera());
			}
			
		}
		else {
			silenced = true;
			SoundChange();
			cameraControlScript.silenced = true;
			cameraControlScript.silencerActiveOffset = 0.2f;
			// Attaching shifts every camera target by 0.091 along x.
			silencerCameraOffset = 0.091f;
			audio.PlayOneShot(menuSound2);
			silencerAttachedGUI.guiTexture.texture	= (Texture)silencerAttachedTexture;
			if(viewNormal)
				silencer.renderer.enabled 			= true;
			else
				silencerOtherSide.renderer.enabled 			= true;
			// The touch pad GUI is flashed only in the default view with the stock extended.
			if(!zoomedIn && !zoomedOut && stockExtended)
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
		}
	}

	/// <summary>
	/// Sets the first four shot sources to the silenced or normal gunshot to match silenced; Flash
	/// then plays whichever source is next.
	/// </summary>
	void SoundChange() {
		if(silenced) {
			soundMaker[0].clip = silencedGunShot;
			soundMaker[1].clip = silencedGunShot;
			soundMaker[2].clip = silencedGunShot;
			soundMaker[3].clip = silencedGunShot;
		}
		
		else {
			soundMaker[0].clip = gunShot;
			soundMaker[1].clip = gunShot;
			soundMaker[2].clip = gunShot;
			soundMaker[3].clip = gunShot;
		}
	}

	/// <summary>
	/// Eases the camera toward the default target over 31 steps of 0.016 s scaled time, flagging
	/// isReturningCamera meanwhile.
	/// </summary>
	IEnumerator ReturnCamera() {

		isReturningCamera = true;

		// Each step covers the share Time.deltaTime * 25 of the remaining distance, so the camera
		// slows as it nears the target.
		for(int i = 1; i < 32; i++) {
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(silencerCameraOffset, sightsCameraOffset, viewDifferentOffset), Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}

		isReturningCamera = false;
	}

	/// <summary>
	/// Ignores taps while a switch is already under way, so the two halves of ToggleOtherSide
	/// cannot interleave.
	/// </summary>
	void CheckOtherSide() {
		if(otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide)
			StartCoroutine(ToggleOtherSide());
	}

	/// <summary>
	/// Moves the camera to the other side of the gun in two stages: an offset to a halfway point, a
	/// 0.25 s scaled wait, then the swap of model renderers, the 180 degree camera turn and the
	/// final offset. Going back runs the same stages the other way.
	/// </summary>
	IEnumerator ToggleOtherSide() {

		movingToOtherSide = true;
		if(viewNormal) {
			viewNormal = false;
			// Update eases the camera toward z offset 1.72 and raised by 0.175 during the wait,
			// then on toward 3.5 once the side is swapped.
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			// The renderer swap happens after this wait, partway through the camera's move.
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBody.renderer.enabled 			= false;
			innerBarrel.renderer.enabled			= false;
			
			scope1.renderer.enabled				= false;
			scope2.renderer.enabled				= false;
			underLight.renderer.enabled			= false;
			silencer.renderer.enabled			= false;
			chamberShadow.renderer.enabled		= false;
			
			if(sights2Attached == true)
				scope2OtherSide.renderer.enabled		= true;
			if(sights1Attached == true)
				scope1OtherSide.renderer.enabled		= true;
			if(silenced == true)
				silencerOtherSide.renderer.enabled		= true;
			if(lightAttached == true)
				underLightOtherSide.renderer.enabled	= true;
			
			slideHandle.renderer.enabled		= true;
			gunBack.renderer.enabled			= true;
			
			if(isTutorialOn)
				TutorialStep(tutorialStep);
			
			// The camera's local y angle is set to 180 to face the gun from the other side; the
			// return sets it back to 0.
			int angle = 180;
			Vector3 angleValue = mainCamera.transform.localEulerAngles;
			angleValue.y = angle;
			mainCamera.transform.localEulerAngles = angleValue;	

			// A negative x scale mirrors the clip indicator so it reads correctly from the other
			// side.
			float otherSideClip = -0.0525f;
			Vector3 clipTemp = clipIndicator.transform.localScale;
			clipTemp.x = otherSideClip;
			clipIndicator.transform.localScale = clipTemp;
			
			// A pending bump keeps its marker, using the mirrored texture on this side.
			if(needsBump)
				clipIndicator.guiTexture.texture 	= (Texture)ammoBumpReverse;

			// Final offsets for the other side; Update eases the camera the rest of the way.
			viewDifferentOffset = 3.5f;
			viewHeightJumpOffset = 0;
		}

		else {
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBody.renderer.enabled				= true;
			chamberShadow.renderer.enabled			= true;
			
			scope2OtherSide.renderer.enabled		= false;
			scope1OtherSide.renderer.enabled		= false;
			silencerOtherSide.renderer.enabled		= false;
			underLightOtherSide.renderer.enabled	= false;
			
			slideHandle.renderer.enabled			= false;
			
			if(sights2Attached == true)
				scope2.renderer.enabled				= true;
			if(sights1Attached == true)
				scope1.renderer.enabled				= true;
			if(silenced == true)
				silencer.renderer.enabled			= true;
			if(lightAttached == true)
				underLight.renderer.enabled			= true;

			innerBarrel.renderer.enabled					= true;
			gunBack.renderer.enabled						= false;
			
			float clipDefault = 0.0525f;
			Vector3 clipTemp = clipIndicator.transform.localScale;
			clipTemp.x = clipDefault;
			clipIndicator.transform.localScale = clipTemp;
			
			if(needsBump)
				clipIndicator.guiTexture.texture 	= (Texture)ammoBump;
			
			if(isTutorialOn)
				TutorialStep(tutorialStep);

			int angle = 0;
			Vector3 angleValue = mainCamera.transform.localEulerAngles;
			angleValue.y = angle;
			mainCamera.transform.localEulerAngles = angleValue;	

			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
		}

		movingToOtherSide = false;
	}

	/// <summary>
	/// Outside the accessories menu the settings button can only open settings, and not while
	/// ToggleSettings is busy. Inside accessories the settings tab switches back to the settings
	/// panel.
	/// </summary>
	void CheckSettings() {

		if(!isAccessoriesMenu) {
			if(GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
				StartCoroutine(ToggleSettings());
		}

		else {
			// backToSettings tells ToggleSettings to switch panels instead of closing the menu.
			if(GUIControlSettingsTab.guiTexture.HitTest(fingerPos)) {
				backToSettings = true;
				StartCoroutine(ToggleSettings());
			}
		}

	}

	/// <summary>
	/// Opens, closes or switches the settings and accessories panels, showing and hiding their GUI
	/// textures together, and holds isBusy for one frame so the same tap cannot reopen the menu
	/// through another check.
	/// </summary>
	IEnumerator ToggleSettings() {

		isBusy = true;
		if(isSettingsMenu) {
			// Closing from the accessories menu hides every accessories and rail control as well
			// as the settings panel, and shows the side switch button again.
			if(isAccessoriesMenu && !backToSettings) {
				audio.PlayOneShot(menuSound1);
				isSettingsMenu = false;
				isAccessoriesMenu = false;
				accessoriesMenuGUI.guiTexture.enabled	= false;
				silencerAttachedGUI.guiTexture.enabled	= false;
				scopeAttachedGUI.guiTexture.enabled		= false;
				torchAttachedGUI.guiTexture.enabled		= false;
				holographicAttachedGUI.guiTexture.enabled= false;
				accessoriesBackButton.guiTexture.enabled = false;
				railOptions.guiTexture.enabled			= false;
				
				topRailActive = false;
				midRailActive = false;
				botRailActive = false;
				
				isSettingsMenu = false;
				GUISettingsButton.guiTexture.texture	= (Texture)settingsButtonInactiveGUI;
				settingsMenuGUI.guiTexture.enabled		= false;
				slowMoGUI.guiTexture.enabled			= false;
				unlimitedAmmoGUI.guiTexture.enabled		= false;
				thumbstickControlGUI.guiTexture.enabled	= false;
				otherSideGUI.guiTexture.enabled			= true;
				topMenuGUI.guiTexture.enabled			= false;
			}

			else if(isAccessoriesMenu && backToSettings) {
				// Switching from accessories back to settings keeps the menu open; the flags go
				// from accessories back to settings and backToSettings is cleared.
				audio.PlayOneShot(menuSound2);
				isSettingsMenu = true;
				isAccessoriesMenu = false;
				silencerAttachedGUI.guiTexture.enabled	= false;
				scopeAttachedGUI.guiTexture.enabled		= false;
				torchAttachedGUI.guiTexture.enabled		= false;
				holographicAttachedGUI.guiTexture.enabled= false;
				accessoriesBackButton.guiTexture.enabled = false;
				railOptions.guiTexture.enabled			= false;
				
				topRailActive	= false;
				midRailActive	= false;
				botRailActive	= false;
				
				GUISettingsButton.guiTexture.texture	= (Texture)settingsButtonActiveGUI;
				settingsMenuGUI.guiTexture.enabled		= true;
				accessoriesMenuGUI.guiTexture.enabled	= false;
				slowMoGUI.guiTexture.enabled			= true;
				unlimitedAmmoGUI.guiTexture.enabled		= true;
				thumbstickControlGUI.guiTexture.enabled	= true;
				otherSideGUI.guiTexture.enabled			= false;
				topMenuGUI.guiTexture.enabled			= true;
				backToSettings = false;
				if(isTutorialOn)
					ToggleTutorialObjects();
			}

			else {
				// A plain close from the settings panel.
				audio.PlayOneShot(menuSound1);
				isSettingsMenu = false;
				GUISettingsButton.guiTexture.texture	= (Texture)settingsButtonInactiveGUI;
				settingsMenuGUI.guiTexture.enabled		= false;
				slowMoGUI.guiTexture.enabled			= false;
				unlimitedAmmoGUI.guiTexture.enabled		= false;
				thumbstickControlGUI.guiTexture.enabled	= false;
				otherSideGUI.guiTexture.enabled			= true;
				topMenuGUI.guiTexture.enabled			= false;
			}
		}
		else {
			// Opening the menu always starts on the settings panel, hides any rail views, and
			// turns a running tutorial off.
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			isAccessoriesMenu = false;
			silencerAttachedGUI.guiTexture.enabled	= false;
			scopeAttachedGUI.guiTexture.enabled		= false;
			torchAttachedGUI.guiTexture.enabled		= false;
			holographicAttachedGUI.guiTexture.enabled= false;
			accessoriesBackButton.guiTexture.enabled = false;
			railOptions.guiTexture.enabled			= false;
			
			topRailActive = false;
			midRailActive = false;
			botRailActive = false;
			
			GUISettingsButton.guiTexture.texture	= (Texture)settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled		= true;
			accessoriesMenuGUI.guiTexture.enabled	= false;
			slowMoGUI.guiTexture.enabled			= true;
			unlimitedAmmoGUI.guiTexture.enabled		= true;
			thumbstickControlGUI.guiTexture.enabled	= true;
			otherSideGUI.guiTexture.enabled			= false;
			topMenuGUI.guiTexture.enabled			= true;
			if(isTutorialOn)
				ToggleTutorialObjects();
		}
		// isBusy is cleared one frame later, after the rest of this tap's checks have run.
		yield return null;
		isBusy = false;
	}

	/// <summary>
	/// Closes the menu when a tap lands outside the settings panel while it is open (except on the
	/// select-gun button), or on the close control from anywhere.
	/// </summary>
	void CheckCloseSettings() {

		if((!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos)) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
			StartCoroutine(ToggleSettings());

	}

	void CheckTutorial() {
		
		if(GUITutorialButton.guiTexture.HitTest(fingerPos))
			ToggleTutorialObjects();
	
	}

	/// <summary>
	/// Turning the tutorial on first returns the gun to the plain setup it explains: normal speed,
	/// the default view, the stock collapsed and the silencer removed. It then shows the overlays
	/// for the current step. Turning it off hides the text and arrow at once and fades the slide
	/// and trigger overlays.
	/// </summary>
	void ToggleTutorialObjects() {
		
		if(isTutorialOn == false) {
			// SlowMo is a toggle, so it is called only when slow motion is on.
			if(isSlowMo)
				SlowMo();
			GUITutorialButton.guiTexture.texture	= (Texture)tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.guiTexture.enabled = true;
			// With the silencer attached, ToggleSilencer removes it after the zoom or stock change
			// is started.
			if(!silenced) {
				if(zoomedIn)
					StartCoroutine(Zoom());
				if(stockExtended)
					StartCoroutine(CollapseStock());
			}
			else {
				if(zoomedOut){
					if(stockExtended)
						StartCoroutine(CollapseStock());
				}
				else if(zoomedIn)
					StartCoroutine(Zoom());
				ToggleSilencer();
			}
			TutorialStep(tutorialStep);
		}
		else {
			// The arrow is hidden at once, and AnimateArrow stops on its next step because
			// isTutorialOn is now false.
			isTutorialOn = false;
			tutorialText.guiTexture.enabled 	= false;
			TutorialArrow.guiTexture.enabled 	= false;
			GUITutorialButton.guiTexture.texture	= (Texture)tutorialButtonInactiveGUI;
			if(TutorialTrigger.guiTexture.enabled)
				StartCoroutine(FadeOut(TutorialTrigger));
			if(TutorialSlide.guiTexture.enabled)
				StartCoroutine(FadeOut(TutorialSlide));
		}
	}

	/// <summary>
	/// Slides the tutorial arrow toward arrowDestination for as long as the tutorial stays on step
	/// 1; arrowAnimating keeps TutorialStep from starting a second copy.
	/// </summary>
	IEnumerator AnimateArrow() {
		
		TutorialArrow.guiTexture.enabled = true;
		Transform arrowTransform = null;
		arrowTransform = TutorialArrow.transform;
		arrowAnimating = true;
		
		// The loop ends as soon as the step changes or the tutorial is turned off.
		while(tutorialStep == 1 && isTutorialOn) {
			
			float newXPos = arrowTransform.position.x;
			// Each tick covers the share Time.deltaTime * 4 of the remaining gap, divided by
			// slowMoFactor so slow motion does not slow the arrow.
			newXPos = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
			Vector3 newArrowPos = arrowTransform.position;
			newArrowPos.x = newXPos;
			arrowTransform.position = newArrowPos;
			yield return new WaitForSeconds(0.016f);
		}
		
		arrowAnimating = false;
		
	}

	/// <summary>
	/// The fire button works like the trigger: it marks the finger as held, starts a new auto-fire
	/// chain unless it is a re-tap within 0.11 s, and fires when no shot window or menu action is
	/// running.
	/// </summary>
	void CheckFireButton() {
		
		if(GUIFireButton.guiTexture.HitTest(fingerPos)) {
			// Copying the lift counter ties this press to the auto-fire chain that
			// ConstantFireTimer checks.
			if(!autoFireHold)
				currentTapReference = triggerTapReference;
			triggerHeldDown = true;
			if(!isBusy && !isFiring)
				FireFromButton();
			GUIFireButton.guiTexture.texture	= (Texture)fireButtonActiveGUI;
		}
	}

	/// <summary>
	/// Opens the 0.11 s re-tap window after each finger lift; CheckFireButton and CheckColliders
	/// read it.
	/// </summary>
	IEnumerator AutoFireHold() {

		autoFireHold = true;
		yield return new WaitForSeconds(0.11f);
		autoFireHold = false;
	}
	
	/// <summary>
	/// Fires if the slide has been racked and otherwise gives an empty click, then opens the 0.2 s
	/// firing window in triggerHold.
	/// </summary>
	void FireFromButton() {
		
		if(!isBusy) {
			// hammerSoundHasTriggered stands for a racked slide, so PrepFireGun runs only after
			// the slide has been pulled back at least once.
			if(hammerSoundHasTriggered)
				PrepFireGun();
			else
				audio.PlayOneShot(emptyClick);
			// With unlimited ammo and a pending bump the chamber is cleared, so auto fire stops
			// until the bump is done.
			if(unlimitedAmmo && needsBump)
				chambered = false;
			StartCoroutine(triggerHold());
		}
	}

	/// <summary>
	/// Waits 0.05 s of scaled time, then fires again only if the finger has not lifted since the
	/// press that began the chain.
	/// </summary>
	IEnumerator ConstantFireTimer() {

		yield return new WaitForSeconds(0.05f);
		// At normal speed this gives up to about 20 shots a second while the trigger is held; in
		// slow motion the scaled wait makes that 5 a second in real time.
		if(triggerTapReference == currentTapReference)
			CheckAutoFire();
	}

	/// <summary>
	/// One auto-fire shot: fires the chambered round and schedules the next check, or plays a dry
	/// fire that drops the slide if the chamber is empty.
	/// </summary>
	void CheckAutoFire() {

		if(triggerHeldDown) {
			if(chambered) {
				// FireGun runs before the count changes, so its ammo == 0 test sees the magazine
				// as it was before this shot.
				FireGun();
				StartCoroutine(ConstantFireTimer());
				// With ammo 1: the shot leaves 0 in the magazine and a round still chambered; the
				// next shot finds ammo 0 and clears the chamber; the one after that is a dry fire.
				if(ammo == 0)
					chambered = false;
				if(ammo > 0) {
					ammo -= 1;
					UpdateClip();
				}
				if(unlimitedAmmo && needsBump)
					chambered = false;
			}
			else {
				// A dry fire also clears hammerSoundHasTriggered, so the slide must be racked
				// again before the next shot.
				gunBody.animation.Play("FireEmpty");
				audio.PlayOneShot(letGo);
				slideCalc = 0;
				hammerSoundHasTriggered = false;
				isOpen = false;
			}
		}
	}

	/// <summary>
	/// The reload control starts a full reload, or inserts a waiting replacement magazine; when a
	/// bump is pending it performs the bump instead.
	/// </summary>
	void CheckReloadButton() {
		
		if(GUIControlReload.guiTexture.HitTest(fingerPos)) {
			// A reload is not started while a finger is dragging the magazine.
			if (!needsBump) {
				cameraControlScript.SetNavigate(false);
				if(!ammoControlTouched)
					StartCoroutine(Reload());
			} else {
				needsBump = false;
				StartCoroutine(Bump());
			}
		}
	}

	/// <summary>
	/// Two paths. If a replacement magazine is waiting to be guided in, it is inserted at once and
	/// the magazine is filled to 30 after 0.5 s. Otherwise the slide is opened if needed, and the
	/// reload animation sets ammo to 0, waits 0.95 s and leaves the gun needing a bump before the
	/// magazine is full.
	/// </summary>
	IEnumerator Reload() {
		// The magazine is emptied as soon as a reload begins, so an interrupted reload never
		// leaves stale rounds.
		if(newAmmoOnScreen && ammoNeedsGuiding)
			ammo = 0;

		// The insert animation depends on whether the slide is open.
		if(newAmmoOnScreen && ammoNeedsGuiding) {
			
			audio.PlayOneShot(reload2);
			if(isOpen)
				gunBody.animation.Play("InsertClip");
			else
				gunBody.animation.Play("InsertClipClosed");
			ammoAttached = true;
			ammoOnscreen = true;
			newAmmoOnScreen = false;
			ammoNeedsGuiding = false;
			newAmmoTouchedOnce 		= false;
			ammoControlTouched 		= false;
			// The count is set to 30 only after the insert animation has had 0.5 s to play.
			yield return new WaitForSeconds(0.5f);
			ammoAttached = true;
			ammo = 30;
			UpdateClip();
		}
		else {
			// Opening the slide here also sets hammerSoundHasTriggered, so the gun is ready to
			// fire once the magazine is seated.
			if(!isOpen) {
				gunBody.animation.Play("Open");
				audio.PlayOneShot(pullBack);
				isOpen = true;
				hammerSoundHasTriggered = true;
				yield return new WaitForSeconds(0.3f);
			}
			
			// If a shot's firing window or another reload is running at this point, the reload
			// part is skipped and only the slide opening takes effect.
			if(!isBusy && !isFiring) {
				isBusy = true;
				ammo = 0;
				gunBody.animation.Rewind("Reload");
				gunBody.animation.Play("Reload");
				audio.PlayOneShot(reload1);
				// While the animation plays the magazine count is 0; afterwards the clip indicator
				// shows the bump marker for the side in view.
				yield return new WaitForSeconds(0.95f);
				audio.PlayOneShot(reload2);
				if(viewNormal)
					clipIndicator.guiTexture.texture 	= (Texture)ammoBump;
				else
					clipIndicator.guiTexture.texture 	= (Texture)ammoBumpReverse;
				clipFull.active						= true;
				isBusy = false;
				// needsBump makes the next shake, reload tap or magazine touch run Bump.
				needsBump = true;
				TutorialStep(4);
			}
		}
	}

	/// <summary>
	/// Seats a freshly loaded magazine: opens the slide if closed, fills the magazine to 30 and
	/// plays the bump animation, holding isBumping so magazine drags are ignored meanwhile.
	/// </summary>
	IEnumerator Bump() {

		isBumping = true;
		if(!isOpen) {
			gunBody.animation.Play("Open");
			audio.PlayOneShot(pullBack);
			isOpen = true;
			hammerSoundHasTriggered = true;
			yield return new WaitForSeconds(0.3f);
		}
		// The count is filled before the animation, so the clip indicator shows 30 right away.
		ammo = 30;
		UpdateClip();
		audio.PlayOneShot(reload3);
		gunBody.animation.Rewind("Bump");
		gunBody.animation.Play("Bump");
		yield return new WaitForSeconds(0.3f);

		// hammerSoundHasTriggered is normally set by this point, so the tutorial moves to step 2;
		// step 1 covers a slide that was closed again during the waits.
		if(hammerSoundHasTriggered)
			TutorialStep(2);
		else
			TutorialStep(1);
		
		isBumping = false;
	}

	/// <summary>
	/// Handles taps on 3D controls by casting a 5-unit ray from the touch point: TriggerControl
	/// fires like the fire button when not zoomed in, and TorchControl switches the torch while the
	/// light is mounted. Nothing is tested during a shot's firing window.
	/// </summary>
	void CheckColliders() {

		if(!isFiring) {
			// The ray uses the current mouse position, which matches fingerPos on the tap that
			// calls this.
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast (ray, out hit, 5)) {

				Transform objectHit = hit.transform as Transform;
				
				// Zoomed in, the trigger responds to dragging in SlideTouch instead of tapping
				// here.
				if(hit.collider.name == "TriggerControl" && !zoomedIn) {
					
					triggerHeldDown = true;
					cameraControlScript.SetNavigate(false);
					if(!autoFireHold)
						currentTapReference = triggerTapReference;
					if(!isBusy) {
						if(hammerSoundHasTriggered)
							PrepFireGun();
						else
							audio.PlayOneShot(emptyClick);
						if(unlimitedAmmo && needsBump)
							chambered = false;
						StartCoroutine(triggerHold());
					}
				}

				// Only the normal side torch glow is toggled here.
				if(hit.collider.name == "TorchControl" && lightAttached) {
					
					if(torchActivated) {
						torchActivated = false;
						audio.PlayOneShot(torchSwitch);
						torchGlow.renderer.enabled = false;
					}
					else {
						torchActivated = true;
						audio.PlayOneShot(torchSwitch);
						torchGlow.renderer.enabled = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Fires one round if the magazine count is above 0 and the slide is racked; with an empty
	/// magazine it dry fires and drops the slide instead.
	/// </summary>
	void PrepFireGun() {

		// A dry fire clears the chamber and the racked state, so the next shot needs the slide
		// pulled again.
		if(ammo == 0) {
			chambered = false;
			gunBody.animation.Play("FireEmpty");
			audio.PlayOneShot(letGo);
			slideCalc = 0;
			hammerSoundHasTriggered = false;
			isOpen = false;
		}

		// Firing marks the chamber full, since the slide is racked and rounds remain, then starts
		// the auto-fire timer.
		if(ammo > 0 && hammerSoundHasTriggered) {
			chambered = true;
			FireGun();
			StartCoroutine(ConstantFireTimer());
			// As in CheckAutoFire, the count drops after FireGun, and a magazine at 0 leaves the
			// chamber cleared.
			if(ammo == 0)
				chambered = false;
			if(ammo > 0) {
				ammo -= 1;
				UpdateClip();
			}
		}
	}

	/// <summary>
	/// Plays the firing animation for the current stock state, starts the casing ejection and fires
	/// the sound and muzzle flash.
	/// </summary>
	void FireGun() {

		if(isTutorialOn && !firstBulletFired) {
			firstBulletFired = false;
			StartCoroutine(FadeOut(TutorialTrigger));
		}

		// The tutorial moves to step 3 on the shot fired with an empty magazine.
		if(ammo == 0)
			TutorialStep(3);

		// Separate recoil animations are used with and without the stock.
		if(stockExtended) {
			gunBody.animation.Rewind("Fire");
			gunBody.animation.Play("Fire");
		}
		else {
			gunBody.animation.Rewind("FireNoStock");
			gunBody.animation.Play("FireNoStock");
		}

		StartCoroutine(EjectShell());
		Flash();
	}

	/// <summary>
	/// Brings in a replacement magazine after the old one has fallen off screen: shows the clip
	/// indicator, levels the magazine's tilt, and after 0.5 s plays the appear animation and marks
	/// the magazine as waiting to be guided in.
	/// </summary>
	IEnumerator GetNewAmmo() {
		

		gettingAmmo = true;
		audio.PlayOneShot(reload3);
		clipIndicator.guiTexture.enabled	= true;
		int temp = 0;
		// The z angle is reset because dragging the replacement tilts it in SlideTouch.
		Vector3 ammoAngle = ammoTransform.localEulerAngles;
		ammoAngle.z = temp;
		ammoTransform.localEulerAngles = ammoAngle;
		// gettingAmmo stays true for this 0.5 s wait.
		yield return new WaitForSeconds(0.5f);
		if(isOpen)
			gunBody.animation.Play("ClipAppear");
		else
			gunBody.animation.Play("ClipAppearClosed");
		// From here, SlideTouch lets the finger drag the magazine into the gun, and Reload can
		// insert it directly.
		newAmmoOnScreen = true;
		ammoNeedsGuiding = true;
		gettingAmmo = false;
	}

	/// <summary>
	/// Throws out one spent casing 0.065 s after the shot, using a pool of 14 casing objects in
	/// turn, spins its texture and plays a casing sound 0.5 to 1.0 s later.
	/// </summary>
	IEnumerator EjectShell() {
		
		// The short delay lines the casing up with the recoil animation.
		yield return new WaitForSeconds(0.065f);
		
		GameObject ejectedShell = null;

		// The pool is reused in turn, so a 15th shot reuses the first casing while its earlier
		// animation restarts.
		switch(ejectShellReference) {
	    	case 1: ejectedShell = shell1; break;
		    case 2: ejectedShell = shell2; break;
		    case 3: ejectedShell = shell3; break;
		    case 4: ejectedShell = shell4; break;
		    case 5: ejectedShell = shell5; break;
		    case 6: ejectedShell = shell6; break;
		    case 7: ejectedShell = shell7; break;
		    case 8: ejectedShell = shell8; break;
		    case 9: ejectedShell = shell9; break;
		    case 10: ejectedShell = shell10; break;
		    case 11: ejectedShell = shell11; break;
		    case 12: ejectedShell = shell12; break;
		    case 13: ejectedShell = shell13; break;
		    case 14: ejectedShell = shell14; break;
		  } 

		// Sets the texture offset to (0.125, 0) before the object is shown; ShellSpin then steps
		// through the rest of the sheet.
		ejectedShell.renderer.material.SetTextureOffset ("_MainTex",  new Vector2 (0.125f, 0));
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		// Wraps the index 1 to 14: 14 % 14 is 0, plus 1 gives 1 again.
		ejectShellReference %= 14;
		ejectShellReference += 1;

		
		int spinSpeed = 0;

		// With integer bounds Random.Range excludes the upper one, so in slow motion the spin
		// randomly uses every frame (0) or every other frame (1); at normal speed it uses every
		// frame.
		if(isSlowMo)
			spinSpeed = Random.Range(0, 2);

		StartCoroutine(ShellSpin(ejectedShell, spinSpeed));

		// The integer range 0 to 5 divided by 10 adds 0 to 0.5 s in steps of 0.1, so casing sounds
		// do not land in a fixed rhythm.
		float waitTime = Random.Range(0, 6);
		waitTime /= 10;

		yield return new WaitForSeconds(0.5f + waitTime);

		// The casing sound sources are played in turn so that overlapping casing sounds do not cut
		// one another off.
		shellSoundMaker[shellSoundEmitter].Stop();
		shellSoundMaker[shellSoundEmitter].Play();
		shellSoundEmitter++;
		if(shellSoundEmitter == shellSoundMaker.Length)
			shellSoundEmitter = 0;


	}	
		
	/// <summary>
	/// Animates a casing by stepping its texture offset over a grid of 8 columns (0.125 wide) and
	/// rows 0.0625 high: first 8 rows at every column or every other column, then 6 rows at every
	/// other column.
	/// </summary>
	IEnumerator ShellSpin(GameObject shell, int fast) {

		yield return new WaitForSeconds(0.02f);
		
		// With fast 0 this part takes 64 frames and with fast 1 it takes 32; the second part adds
		// 24, so 88 or 56 frames in all, each animationFrameTime long.
		for(float row = 0; row < 8; row += 1) {
			
			for(float i = 0; i < 8; i+= (1 + (float)fast)) {
				
				shell.renderer.material.SetTextureOffset ("_MainTex",  new Vector2 (0.125f*i, row * -0.0625f));
				
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		
		// The last 6 rows always skip every other column, so the spin speeds up as it ends.
		for(float row = 0; row < 6; row += 1) {
			
			for(float i = 0; i < 8; i+= 2) {
				
				shell.renderer.material.SetTextureOffset ("_MainTex",  new Vector2 (0.125f*i, row * -0.0625f));
				
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		
	}

	/// <summary>
	/// Alternates the first two texture rows while stepping the column in sixteenths, 31 steps of
	/// two frames each.
	/// </summary>
	IEnumerator ShellSpinFast(GameObject shell) {


		yield return new WaitForSeconds(0.02f);

		// The u offset runs from 0.0625 to 1.9375, so the texture wraps once across the sheet if
		// it repeats.
		for(float i = 1; i < 32; i+= 1) {
				
			shell.renderer.material.SetTextureOffset ("_MainTex",  new Vector2 (0.0625f*i, 0));
				
			yield return new WaitForSeconds(animationFrameTime);
				
			shell.renderer.material.SetTextureOffset ("_MainTex",  new Vector2 (0.0625f*i, -0.0625f));
				
			yield return new WaitForSeconds(animationFrameTime);
		}
	}

	/// <summary>
	/// Shows the magazine count on the clip indicator; counts outside 0 to 30 leave the current
	/// texture unchanged.
	/// </summary>
	void UpdateClip() {

		// Each case maps a count to its texture; the ammo0 to ammo30 fields must all be assigned.
		switch(ammo) {
	    	case 0: clipIndicator.guiTexture.texture 	= (Texture)ammo0; break;
		    case 1: 
				clipIndicator.guiTexture.texture 	= (Texture)ammo1; 
				// The refill comes after the texture is set, so the indicator keeps showing 1
				// until the next UpdateClip call.
				if(unlimitedAmmo)
					ammo = 30;
				break;
		    case 2: clipIndicator.guiTexture.texture 	= (Texture)ammo2; break;
		    case 3: clipIndicator.guiTexture.texture 	= (Texture)ammo3; break;
		    case 4: clipIndicator.guiTexture.texture 	= (Texture)ammo4; break;
		    case 5: clipIndicator.guiTexture.texture 	= (Texture)ammo5; break;
		    case 6: clipIndicator.guiTexture.texture 	= (Texture)ammo6; break;
		    case 7: clipIndicator.guiTexture.texture 	= (Texture)ammo7; break;
		    case 8: clipIndicator.guiTexture.texture 	= (Texture)ammo8; break;
		    case 9: clipIndicator.guiTexture.texture 	= (Texture)ammo9; break;
		    case 10: clipIndicator.guiTexture.texture 	= (Texture)ammo10; break;
		    case 11: clipIndicator.guiTexture.texture 	= (Texture)ammo11; break;
		    case 12: clipIndicator.guiTexture.texture 	= (Texture)ammo12; break;
		    case 13: clipIndicator.guiTexture.texture 	= (Texture)ammo13; break;
		    case 14: clipIndicator.guiTexture.texture 	= (Texture)ammo14; break;
		    case 15: clipIndicator.guiTexture.texture 	= (Texture)ammo15; break;
		    case 16: clipIndicator.guiTexture.texture 	= (Texture)ammo16; break;
		    case 17: clipIndicator.guiTexture.texture 	= (Texture)ammo17; break;
		    case 18: clipIndicator.guiTexture.texture 	= (Texture)ammo18; break;
		    case 19: clipIndicator.guiTexture.texture 	= (Texture)ammo19; break;
		    case 20: clipIndicator.guiTexture.texture 	= (Texture)ammo20; break;
		    case 21: clipIndicator.guiTexture.texture 	= (Texture)ammo21; break;
		    case 22: clipIndicator.guiTexture.texture 	= (Texture)ammo22; break;
		    case 23: clipIndicator.guiTexture.texture 	= (Texture)ammo23; break;
		    case 24: clipIndicator.guiTexture.texture 	= (Texture)ammo24; break;
		    case 25: clipIndicator.guiTexture.texture 	= (Texture)ammo25; break;
		    case 26: clipIndicator.guiTexture.texture 	= (Texture)ammo26; break;
		    case 27: clipIndicator.guiTexture.texture 	= (Texture)ammo27; break;
		    case 28: clipIndicator.guiTexture.texture 	= (Texture)ammo28; break;
		    case 29: clipIndicator.guiTexture.texture 	= (Texture)ammo29; break;
		    case 30: clipIndicator.guiTexture.texture 	= (Texture)ammo30; break;

		  } 

	}

	/// <summary>
	/// Plays the gunshot on the next sound source in turn, and shows and restarts the muzzle flash
	/// unless the silencer is attached.
	/// </summary>
	void Flash() {

		if(silenced) {
			// Stop then Play restarts the source, and moving the index on lets the next shot use a
			// different source so rapid shots overlap.
			soundMaker[soundEmitter].Stop();
			soundMaker[soundEmitter].Play();
			soundEmitter++;
			if(soundEmitter == soundMaker.Length)
				soundEmitter = 0;

		}
		else {
			// Resetting animationIndex restarts the flash animation from its first frame.
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			soundMaker[soundEmitter].Stop();
			soundMaker[soundEmitter].Play();
			soundEmitter++;
			if(soundEmitter == soundMaker.Length)
				soundEmitter = 0;

		}
	}

	/// <summary>
	/// Throws out the live round when the slide is pulled back with a round chambered, taking
	/// bullet objects 1 to 7 in turn, spinning it and playing the full-round sound after 0.5 to 1.0
	/// s.
	/// </summary>
	IEnumerator EjectBullet() {

		GameObject ejectedBullet = null;

		switch(ejectBulletReference) {
	    	case 1: ejectedBullet = bullet1; break;
		    case 2: ejectedBullet = bullet2; break;
		    case 3: ejectedBullet = bullet3; break;
		    case 4: ejectedBullet = bullet4; break;
		    case 5: ejectedBullet = bullet5; break;
		    case 6: ejectedBullet = bullet6; break;
		    case 7: ejectedBullet = bullet7; break;
		  } 

		// Bullet frames use the texture sheet from v offset 0.5 downward, above the casing frames.
		ejectedBullet.renderer.material.SetTextureOffset ("_MainTex",  new Vector2 (0, 0.5f));
		ejectedBullet.active = true;
		ejectedBullet.animation.Rewind("Eject");
		ejectedBullet.animation.Play("Eject");
		// Cycles 1 to 7: 7 % 7 is 0, plus 1 gives 1.
		ejectBulletReference %= 7;
		ejectBulletReference += 1;
		
		int spinSpeed = 0;
		
		if(isSlowMo)
		 	spinSpeed = Random.Range(0, 2);

		StartCoroutine(BulletSpin(ejectedBullet, spinSpeed));

		float waitTime = Random.Range(0, 6);
		waitTime /= 10;
		
		yield return new WaitForSeconds(0.5f + waitTime);
		// The round's landing sound plays on this component's own source, not on the casing sound
		// pool.
		audio.PlayOneShot(shellFull);

	}

	/// <summary>
	/// Same frame walk as ShellSpin (88 frames, or 56 with fast 1), shifted 0.5 in v onto the
	/// bullet rows.
	/// </summary>
	IEnumerator BulletSpin(GameObject bullet, int fast) {
		
		yield return new WaitForSeconds(0.02f);
		
		for(float row = 0; row < 8; row += 1) {
			
			for(float i = 0; i < 8; i+= (1 + (float)fast)) {
				
				// Row r sits at v = 0.5 - 0.0625 r, so row 7 is at 0.0625.
				bullet.renderer.material.SetTextureOffset ("_MainTex",  new Vector2 (0.125f*i, 0.5f + (row * -0.0625f)));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		
		for(float row = 0; row < 6; row += 1) {
			
			for(float i = 0; i < 8; i += 2) {
				
				bullet.renderer.material.SetTextureOffset ("_MainTex",  new Vector2 (0.125f*i, 0.5f + (row * -0.0625f)));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}		
	
	/// <summary>
	/// Holds isFiring for 0.2 s of scaled time after each trigger use; this window blocks repeated
	/// taps, shakes, slide ejections, 3D control taps and reloads.
	/// </summary>
	IEnumerator triggerHold() {
		isFiring = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
	}

	void CheckSlide() {
	}
	
	void ToggleFilteredTexture() {
	}
	
	/// <summary>
	/// Handles drags while the finger is held, using a 5-unit ray from the touch point:
	/// SlideControl moves the slide, StockControl extends or collapses the stock, MagazineControl
	/// pulls, bumps or guides the magazine, and TriggerControl, when zoomed in, is pulled until it
	/// fires. Started every frame, it runs straight through except when a magazine is inserted.
	/// </summary>
	IEnumerator SlideTouch() {

		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit = new RaycastHit();
		
		// A frame where the ray misses every control changes nothing; the drag state stays as it
		// was.
		if (Physics.Raycast (ray, out hit, 5)) {
				
			// Slide drags are ignored during a side switch or while the touch pad is in use.
			if(hit.collider.name == "SlideControl" && !movingToOtherSide && !touchPadInUse) {
				cameraControlScript.SetNavigate(false);
				// The first hit of a drag fixes slideOffset, and later frames measure against it
				// until the finger lifts.
				if(!slideOffsetCalc) {
					slideOffset 	= hit.point.x;
					slideOffsetCalc = true;
				}

				// The slide target is the rest x plus the finger's movement since the drag began.
				slideCalc = slideReturnPosition + hit.point.x - slideOffset;

				// The model is only moved inside -0.012 to rest; targets beyond still reach
				// Update's open and close checks through slideCalc.
				if(slideCalc > (-0.012f) && slideCalc < slideReturnPosition) {
					float slideActualPos;
					slideActualPos = slideCalc;
					Vector3 slidePos 	= slide.transform.position;
					slidePos.x 			= slideActualPos;
					slide.transform.position 	= slidePos;
				}

				// Lets Update apply the open and close thresholds to slideCalc.
				userSliding = true;
			}

			// The stock moves on a horizontal swipe of more than 0.05 world units: to lower x to
			// extend, to higher x to collapse, and not while it is already moving.
			if(hit.collider.name == "StockControl" && !movingToOtherSide && !touchPadInUse) {

				if(!stockTouched) {
					stockTouched = true;
					stockTouchPosition = hit.point.x;
				}

				// For example, a drag starting at x 0.40 extends the stock once the ray hits below
				// 0.35.
				if(hit.point.x < stockTouchPosition - 0.05f && !stockMoving && !stockExtended)
					StartCoroutine(ExtendStock());

				if(hit.point.x > stockTouchPosition + 0.05f && !stockMoving && stockExtended)
					StartCoroutine(CollapseStock());


			}

			// Magazine drags are ignored zoomed in, while zooming or bumping, and during a side
			// switch.
			if(hit.collider.name == "MagazineControl" && !zoomedIn && !zooming && !isBumping && !movingToOtherSide) {

				// With a bump pending, touching the magazine seats it instead of starting a drag.
				if(needsBump) {
					needsBump = false;
					StartCoroutine(Bump());
				}
				else {

					// The start of a drag records the touch point and where the replacement
					// magazine sits, and marks a replacement as touched so it falls if released.
					if(!ammoControlTouched) {
						ammoControlTouched = true;
						ammoControlOriginalPosition = hit.point.y;
						ammoControlOriginalPositionX = hit.point.x;
						newAmmoReturnPosition = ammoTransform.localPosition;
						if(newAmmoOnScreen)
							newAmmoTouchedOnce = true;
						// The collider is enlarged during the drag so the ray keeps hitting it
						// while the magazine moves with the finger.
						magazineBoxCollider.size = new Vector3(0.3f, 0.3f, 0.05f);

					}

					ammoControlCurrentPosition	= hit.point.y;
					ammoControlCurrentPositionX	= hit.point.x;
					// Offsets are finger movement times 10, with x negated; a move of 0.01 down
					// and 0.02 right gives an offset of -0.1 and an x offset of -0.2.
					ammoControlOffset			= (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10;
					ammoControlOffsetX			= (ammoControlCurrentPositionX - ammoControlOriginalPositionX) * -10;
					
					if(ammoAttached) {

						// An attached magazine only follows downward drags; upward movement leaves
						// it at its rest height.
						if(ammoControlOffset <= 0) {
							float ammoCrateFinalPos = ammoCrateReturnPosition + ammoControlOffset;
							Vector3 temp2 	= ammoTransform.localPosition;
							

							temp2.y 			= ammoCrateFinalPos;
							ammoTransform.localPosition 	= temp2;
						}

						// Pulling past -0.25 frees the magazine and empties the count; from then
						// on Update drops it whenever it is let go.
						if(ammoControlOffset < -.25f && ammoAttached) {
							ammoAttached			= false;
							ammo					= 0;
							audio.PlayOneShot(reload1);
						}

					}
					
					else {
						
						// The freed magazine follows the finger up and down from its rest height.
						if(ammoOnscreen) {
							float ammoCrateFinalPos = ammoCrateReturnPosition + ammoControlOffset;
							Vector3 temp3 	= ammoTransform.localPosition;
							temp3.y 		= ammoCrateFinalPos;
							ammoTransform.localPosition 	= temp3;
						}
						
						if(newAmmoOnScreen) {
							// The replacement follows the finger on both axes from where the drag
							// began.
							ammoTransform.localPosition 	= newAmmoReturnPosition + new Vector3(ammoControlOffsetX, ammoControlOffset, 0);
						
							// Tilt follows horizontal position: at x -1.667019 the tilt is 0, and
							// at x -0.667019 it is -10 degrees.
							float ammoEular	= (ammoTransform.localPosition.x + 1.667019f) * -10;
							Vector3 ammoAngle = ammoTransform.localEulerAngles;
							ammoAngle.z = ammoEular;
							ammoTransform.localEulerAngles = ammoAngle;
						
							Vector3 ammoPosition = ammoTransform.localPosition;

							// Inside this box (x from -0.9 to -0.2, y from -3.8 to -2.66) the
							// replacement counts as lined up and is inserted, with the same steps
							// as Reload's insert path.
							if(ammoPosition.x > -0.9f && ammoPosition.x < -0.2f && ammoPosition.y < -2.66f && ammoPosition.y > -3.8f && !ammoAttached) {

								audio.PlayOneShot(reload2);
								if(isOpen)
									gunBody.animation.Play("InsertClip");
								else
									gunBody.animation.Play("InsertClipClosed");
								ammoAttached 		= true;
								ammoOnscreen 		= true;
								newAmmoOnScreen		= false;
								ammoNeedsGuiding 	= false;
								newAmmoTouchedOnce 	= false;
								ammoControlTouched 	= false;
								// While this wait runs, further frames do not insert again because
								// ammoAttached is already true.
								yield return new WaitForSeconds(0.5f);
								ammoAttached 		= true;
								ammo 				= 30;
								UpdateClip();

							}
					
						}
					
					}
				}
			}
			
			// Zoomed in, the trigger is pulled by dragging it; it fires once when the pull passes
			// 0.001, and can fire again only after the finger lifts.
			if(hit.collider.name == "TriggerControl" && zoomedIn && !touchPadInUse) {

				cameraControlScript.SetNavigate(false);
				if(!triggerOffsetCalc) {
					triggerOffset 		= hit.point.x;
					triggerOffsetCalc 	= true;
				}
				
				// The trigger target is its world rest x plus the finger's movement since the drag
				// began.
				triggerCalc = globalTriggerReturnPosition + (hit.point.x - triggerOffset);

				// The model moves only between -0.01 and its rest x.
				if(triggerCalc > -0.01f && triggerCalc < globalTriggerReturnPosition) {
					float triggerActualPos = triggerCalc;
					Vector3 triggerPos = trigger.transform.position;
					triggerPos.x = triggerActualPos;
					trigger.transform.position = triggerPos;
				}
				
				// Crossing the threshold also starts a fresh auto-fire chain, so keeping the
				// trigger pulled keeps firing.
				if(triggerCalc < 0.001f && !triggerPulledBack) {
					triggerPulledBack 	= true;
					triggerHeldDown 	= true;
					currentTapReference = triggerTapReference;
					if(hammerSoundHasTriggered)
						PrepFireGun();
					else
						audio.PlayOneShot(emptyClick);
				}
				
				
				
				triggerSliding = true;
			}
		}
	}

	/// <summary>
	/// Extends the stock over 0.5 s scaled time: sets the stock camera offset, turns off the
	/// tutorial, and widens to the zoomed-out view if in the default view.
	/// </summary>
	IEnumerator ExtendStock() {

		stockMoving 			= true;
		// Zoom reads this offset when it returns from the zoomed-out view.
		stockCameraOffset = -0.09f;
		cameraControlScript.stockActive = true;
		audio.PlayOneShot(stockSlide);
		if(isTutorialOn)
			ToggleTutorialObjects();
		// From the sight view the view stays zoomed in; only the default view widens.
		if(!zoomedIn && !zoomedOut) {
			StartCoroutine(StockZoom());
		}
		stock.animation.Play("Extend");
		// stockExtended is set only after the animation, so swipes during it are blocked by
		// stockMoving.
		yield return new WaitForSeconds(0.5f);
		stockMoving = false;
		stockExtended = true;
	}

	/// <summary>
	/// Collapses the stock over 0.5 s scaled time and brings the camera back: eased home in the
	/// default view, or returned from the zoomed-out view through Zoom.
	/// </summary>
	IEnumerator CollapseStock() {

		stockMoving 			= true;
		stockCameraOffset = 0;
		cameraControlScript.stockActive = false;
		audio.PlayOneShot(stockSlide);
		// Zoomed in, only the offset changes here; Zoom applies it on the next change of view.
		if(!zoomedIn && !zoomedOut) {
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
			StartCoroutine(ReturnCamera());
		}
		else if(zoomedOut) {
			// Zoom sees zoomedOut and goes back to the default view, which needs no stock.
			StartCoroutine(Zoom());
		}
		stock.animation.Play("Collapse");
		yield return new WaitForSeconds(0.5f);
		stockMoving = false;
		stockExtended = false;
	}

	/// <summary>
	/// Sets the tutorial step, shows its text and places the overlays for the side in view; fades
	/// run only while the tutorial is on. Step 1 shows the slide overlay and moving arrow, step 2
	/// the trigger overlay, and steps 3 and 4 hide all overlays.
	/// </summary>
	void TutorialStep(int newStep) {
		
		tutorialStep = newStep;
		
		switch (tutorialStep) {
			case 1:
				tutorialText.guiTexture.texture		= (Texture)tutorialStep1;
				
			
				// Overlay positions are in screen-relative units with y raised by tutorialYOffset
				// for the sight in use; z sets which texture draws on top.
				if(viewNormal) {
					TutorialSlide.transform.position 			= new Vector3(0.5729386f, 0.7332428f + tutorialYOffset, 1);
					TutorialArrow.transform.position 			= new Vector3(0.5757623f, 0.746573f + tutorialYOffset, -1);
					float arrowX = 0.05875f;
					Vector3 arrowTemp = TutorialArrow.transform.localScale;
					arrowTemp.x = arrowX;
					TutorialArrow.transform.localScale = arrowTemp;
					// The arrow slides from its start x toward this x in AnimateArrow.
					arrowDestination = 0.46915390f;
				}
				else {
					TutorialSlide.transform.position 			= new Vector3(0.4341105f, 0.715071f + tutorialYOffset, 1);
					TutorialArrow.transform.position 			= new Vector3(0.4300545f, 0.7244188f + tutorialYOffset, -1);
					// A negative x scale mirrors the arrow to point the other way on the reversed
					// side.
					float arrowX = -0.05875f;
					Vector3 arrowTemp = TutorialArrow.transform.localScale;
					arrowTemp.x = arrowX;
					TutorialArrow.transform.localScale = arrowTemp;
					arrowDestination = 0.53060560f;
				}
				
				
				// The text texture changes even with the tutorial off, so turning it on later
				// shows the right step.
				if(isTutorialOn) {
					if(!TutorialSlide.guiTexture.enabled)
						StartCoroutine(FadeIn(TutorialSlide));
					if(!TutorialArrow.guiTexture.enabled)
						StartCoroutine(FadeIn(TutorialArrow));
					if(!arrowAnimating)
						StartCoroutine(AnimateArrow());
					if(TutorialTrigger.guiTexture.enabled)
						StartCoroutine(FadeOut(TutorialTrigger));
				}
				break;
			case 2:
				tutorialText.guiTexture.texture		= (Texture)tutorialStep2;
				
				
				// The trigger overlay has the same height on both sides; only x changes.
				if(viewNormal)
					TutorialTrigger.transform.position 			= new Vector3(0.5428022f, 0.4925293f + tutorialYOffset, 1);
				else
					TutorialTrigger.transform.position 			= new Vector3(0.4651282f, 0.4925293f + tutorialYOffset, 1);
				
				
				if(isTutorialOn) {
					if(!TutorialTrigger.guiTexture.enabled)
						StartCoroutine(FadeIn(TutorialTrigger));
					if(TutorialArrow.guiTexture.enabled)
						StartCoroutine(FadeOut(TutorialArrow));
					if(TutorialSlide.guiTexture.enabled)
						StartCoroutine(FadeOut(TutorialSlide));
				}
				break;
			// Step 3 only changes the text and hides all the overlays.
			case 3:
				tutorialText.guiTexture.texture		= (Texture)tutorialStep3;

				
				if(isTutorialOn) {
					if(TutorialArrow.guiTexture.enabled)
						StartCoroutine(FadeOut(TutorialArrow));
					if(TutorialSlide.guiTexture.enabled)
						StartCoroutine(FadeOut(TutorialSlide));
					if(TutorialTrigger.guiTexture.enabled)
						StartCoroutine(FadeOut(TutorialTrigger));
				}
				break;
			case 4:
				tutorialText.guiTexture.texture		= (Texture)tutorialStep4;
				
				if(isTutorialOn) {
					if(TutorialArrow.guiTexture.enabled)
						StartCoroutine(FadeOut(TutorialArrow));
					if(TutorialSlide.guiTexture.enabled)
						StartCoroutine(FadeOut(TutorialSlide));
					if(TutorialTrigger.guiTexture.enabled)
						StartCoroutine(FadeOut(TutorialTrigger));
				}
				break;
			}
	}

	/// <summary>
	/// Shows a GUI texture and raises its alpha from 0 by 0.025 per frame to 0.5, about 20 frames,
	/// ending at exactly 0.5.
	/// </summary>
	IEnumerator FadeIn(GUITexture fadeIn) {

		float a = 0;
		Color fadeColor = fadeIn.color;
		fadeColor.a = a;
		fadeIn.color = fadeColor;
		fadeIn.guiTexture.enabled = true;
		// Steps count rendered frames (yield null), not time, so the fade is not affected by slow
		// motion.
		for(float i = 0; i < 0.5f; i += 0.025f) {
			
			float a2 = i;
			Color stepColor = fadeIn.color;
			stepColor.a = a2;
			fadeIn.color = stepColor;
			yield return null;

		}

		// The loop can stop just short of 0.5 because of float steps, so the end value is set
		// exactly.
		float a3 = 0.5f;
		Color endColor = fadeIn.color;
		endColor.a = a3;
		fadeIn.color = endColor;
	}

	/// <summary>
	/// Lowers a GUI texture's alpha from 0.5 by 0.025 per frame, then hides it and restores alpha
	/// 0.5 for the next show.
	/// </summary>
	IEnumerator FadeOut(GUITexture fadeOut) {

		for(float i = 0.5f; i > 0; i -= .025f) {
			
			float a = i;
			Color stepColor = fadeOut.color;
			stepColor.a = a;
			fadeOut.color = stepColor;
			yield return null;

		}

		// Disabling comes after the fade, so enabled stays true while fading; TutorialStep's
		// checks see it as still showing during that time.
		fadeOut.guiTexture.enabled = false;
		float a2 = 0.5f;
		Color endColor = fadeOut.color;
		endColor.a = a2;
		fadeOut.color = endColor;
	}

	/// <summary>
	/// Looks up the camera control on the main camera and the flash animator on the muzzle flash,
	/// then hides the flash; much of the class uses cameraControlScript and
	/// newMuzzleAnimationScript from Start onward.
	/// </summary>
	public void Main() {
		
		cameraControlScript = mainCamera.GetComponent(typeof (Mac11CameraControl)) as Mac11CameraControl;
		
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof (AnimatedTextureUV)) as AnimatedTextureUV;
		
		newMuzzleFlash.active = false;
	}

	
	public float  		speed 			= 5.0F;
	public Vector3 		swipeVector 	= Vector3.zero;
	public float		deceleration 	= 0.8f;
	/// <summary>
	/// The camera position captured in Start; every camera target is this plus offsets.
	/// </summary>
	public Vector3		originalCameraPosition;

	/// <summary>
	/// Pool of 14 casing objects that EjectShell uses in turn.
	/// </summary>
	public GameObject	shell1;
	public GameObject	shell2;
	public GameObject	shell3;
	public GameObject	shell4;
	public GameObject	shell5;
	public GameObject	shell6;
	public GameObject	shell7;
	public GameObject	shell8;
	public GameObject	shell9;
	public GameObject	shell10;
	public GameObject	shell11;
	public GameObject	shell12;
	public GameObject	shell13;
	public GameObject	shell14;

	/// <summary>
	/// Bullet objects that EjectBullet uses in turn; its cycle reaches bullet1 to bullet7.
	/// </summary>
	public GameObject	bullet1;
	public GameObject	bullet2;
	public GameObject	bullet3;
	public GameObject	bullet4;
	public GameObject	bullet5;
	public GameObject	bullet6;
	public GameObject	bullet7;
	public GameObject	bullet8;

	public Mac11CameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;

	/// <summary>
	/// Gunshot sources played in turn by Flash; SoundChange sets the clip of the first four.
	/// </summary>
	public AudioSource[] soundMaker;
	/// <summary>
	/// Index of the next gunshot source, wrapped to 0 at the array length.
	/// </summary>
	private int 		soundEmitter;

	/// <summary>
	/// Casing sound sources played in turn by EjectShell, with shellSoundEmitter as the wrapping
	/// index.
	/// </summary>
	public AudioSource[] shellSoundMaker;
	private int 		shellSoundEmitter;

}
