/*
 * Runs a touch-driven machine-gun scene. Update hit-tests GUI textures and raycasts named
 * colliders for each tap or drag, then routes them to the firing, cocking, tilting, ammo-box,
 * ammo-chain, zoom, menu, tutorial and side-switch handlers. FixedUpdate fires on a sharp shake
 * and, in sights view, steers the camera from the accelerometer. Firing is a set of overlapping
 * coroutines that spend rounds from four per-box counters, launch a projectile, eject shells and
 * play pooled sounds. Coroutines coordinate through shared flags such as isBusy, isFiring and
 * movingToSightsView, and waits are scaled by slowMoFactor so slow motion keeps real-time pacing.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MaximM4Constructor : MonoBehaviour {
	
	public GameObject gunBody;
	public GameObject gunBodyBehind;
	public GameObject gunBack;
	public GameObject gunFront;
	public GameObject receiver;
	public GameObject receiverOtherSide;
	public GameObject ammoBoxHolder;
	public GameObject ammoBoxHolderOtherSide;
	public GameObject wheel;
	public GameObject wheelOtherSide;
	public GameObject wheelStick;
	public GameObject wheelStickOtherSide;
	public GameObject frontAmmoHolder;
	public GameObject frontAmmoHolderBack;
	public GameObject handle;
	public GameObject handleOtherSide;
	public GameObject tripod;
	public GameObject tripodOtherSide;
	public GameObject ammoBox1Parent;
	public GameObject ammoBox1;
	public Transform ammoBox1Transform;
	public GameObject ammoBox2Parent;
	public GameObject ammoBox2;
	public Transform ammoBox2Transform;
	public GameObject ammoBox3Parent;
	public GameObject ammoBox3;
	public Transform ammoBox3Transform;
	public GameObject ammoBox4Parent;
	public GameObject ammoBox4;
	public Transform ammoBox4Transform;
	/// <summary>
	/// Per-box state in this array and the next six is indexed 1 to 4 throughout the class, so each
	/// array needs at least five entries; index 0 is never read or written here. The int arrays are
	/// flags that hold 1 for set and 0 for clear.
	/// </summary>
	public GameObject[] ammoBoxGroup;
	public int[] ammoBoxAnimatingGroup;
	public int[] ammoBoxOnscreenGroup;
	public int[] ammoBoxAttachedGroup;
	public int[] ammoChainAttachedGroup;
	public int[] ammoGroup;
	public bool[] chamberedGroup;
	public bool ammoBoxControlTouched;
	public Vector3 ammoBoxTouchPosition;
	/// <summary>
	/// True for the first 0.4 s of RemoveAmmoBox. While it is set, SlideTouch ignores further
	/// remove swipes, so a single swipe cannot pull several boxes in a row.
	/// </summary>
	public bool ammoBoxRemoveDelay;
	public bool ammoBoxAttachControlTouched;
	public Vector3 ammoBoxAttachTouchPosition;
	/// <summary>
	/// Drag distance from the first touch on the attach control, with x negated and both axes
	/// multiplied by ammoBoxAttachOffsetMultiplier. SlideTouch adds it to the chosen box's resting
	/// local position to move the box with the finger.
	/// </summary>
	public Vector2 ammoBoxAttachOffset;
	/// <summary>
	/// Which box (1 to 4) the current attach drag moves, chosen on the first touch. 0 means no box
	/// was onscreen, and the drag then moves nothing.
	/// </summary>
	public int ammoBoxAttachAnimatingReference;
	public Vector3 ammoBoxAttachOriginalPosition;
	public float ammoBoxAttachOffsetMultiplier = 10;
	public GameObject ammoBoxControlCollider;
	public Transform ammoBoxControlColliderTransform;
	public Vector3 ammoBoxControlColliderOriginalPosition;
	public Transform controlParent;
	public GameObject ammoBoxAttachControlCollider;
	public Vector2 sightsOffsetRange = new Vector2(0.001f, 0.001f);
	public GameObject[] ammoChainLoopFrames;
	public GameObject[] ammoChainLoadFrames;
	public GameObject[] ammoChainRunoutFrames;
	/// <summary>
	/// Step count of the manual chain-loading animation. UpdateAmmoLoading adds plus or minus one
	/// and shows the clamped frame, reaching 23 completes loading, and RemoveAmmoBox resets it to
	/// 0.
	/// </summary>
	public int ammoChainLoadingReference;
	public float ammoChainMinimumMovement = 0.01f;
	public float ammoChainDelay = 0.05f;
	/// <summary>
	/// Set while UpdateAmmoLoading shows a frame, so SlideTouch advances the chain at most one step
	/// per ammoChainDelay.
	/// </summary>
	public bool ammoChainIsWaiting;
	public GameObject cockingHandle;
	public Transform cockingHandleTransform;
	public float slideMultiplier;
	public GameObject ADSView;
	public GameObject tiltControlCollider;
	public GameObject triggerControlCollider;
	public GameObject shellEjectParent;
	public GameObject physicsShellPrefab;
	public GameObject physicsShellPrefab2;
	public GameObject physicsShellPrefab3;
	public GameObject newMuzzleFlash;
	public GameObject ADSMuzzleFlash;
	public GameObject gunRotater;
	public GameObject ammoControlCollider;
	public GameObject lidControlCollider;
	public GameObject tripodColliders;
	public GameObject gunBodyColliders;
	public bool useRecoil;
	public bool firingFromADS;
	public ParticleEmitter[] muzzleSmokeGroup;
	public ParticleEmitter[] muzzleSmokeGroupADS;
	public bool smokeEmitting;
	public GameObject rigidBricks;
	public GameObject rigidWood;
	public GameObject FireGrenadePrefab;
	public Transform fireGrenadeParent;
	public Transform ejectShellParent;
	public bool grenadeLaunched;
	public bool followingGrenade;
	public bool cameraHasFollowed;
	public GameObject followIndicator;
	public Texture2D followYES;
	public Texture2D followNO;
	public float grenadeFollowOffset;
	public float lidControlColliderReturnPosition;
	public float lidControlColliderLowPosition;
	public Camera mainCamera;
	public Vector3 fingerPos;
	/// <summary>
	/// Starts false. The first release in the scene only sets it, so the tap that was active when
	/// the scene opened does nothing, and every later press, release and hold is handled.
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
	public GameObject ADSViewGUI;
	public Texture2D ADSViewActiveTexture;
	public Texture2D ADSViewInactiveTexture;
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
	public Texture2D unfilteredTexture;
	public Texture2D filteredTexture;
	public GameObject silencerAttachedGUI;
	public Texture2D silencerAttachedTexture;
	public Texture2D silencerDetachedTexture;
	public GameObject knifeAttachedGUI;
	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public GUITexture TutorialArrow;
	public GUITexture TutorialArrowVertical;
	public GUITexture TutorialSlide;
	public GUITexture TutorialTrigger;
	public GUITexture TutorialTrigger2;
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public bool arrowAnimating;
	public bool arrowAnimatingVertical;
	public float arrowDestination;
	public float arrowDestinationVertical;
	public bool firstBulletFired;
	public Transform cameraTransform;
	public GUITexture clipIndicator;
	private int downX;
	private int downY;
	private int upX;
	private int upY;
	private int mouseX;
	private int mouseY;
	private float touch1;
	private float touch2;
	private float touch3;
	public float smoothing = 25;
	public GameObject calibrateGUI;
	public GameObject sightsView;
	public bool sightsViewActive;
	public Vector3 sightsViewCameraPosition = Vector3.zero;
	/// <summary>
	/// Added to the raw accelerometer reading in FixedUpdate's sights branch. ToggleSightsView
	/// stores the negated x and y of the tilt at entry, so that pose reads as zero and moves
	/// nothing.
	/// </summary>
	public Vector3 sightsCalibrationVector;
	public GameObject cameraTarget;
	public Transform cameraTargetTransform;
	public float objspeed = 10f;
	public bool movingToSightsView;
	/// <summary>
	/// Local position of the sights camera target recorded in Start. Entering sights view and
	/// Calibrate both put the target back here.
	/// </summary>
	public Vector3 cameraTargetReturnPosition;
	public Vector3 sightsViewBoltOffset;
	public Vector3 sightsViewForceOffset;
	public Vector2 torqueBounds = new Vector2(-4f, 4f);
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
	public AudioClip ammoBoxDrop;
	public AudioClip ammoBoxAttach;
	public AudioClip ammoChainAttach;
	public bool triggerHeldDown;
	/// <summary>
	/// True for 0.05 s after each release. While it is set, a new press keeps the old
	/// currentTapReference, so that press fires once but cannot start a repeat chain.
	/// </summary>
	public bool autoFireHold;
	public bool ammoIsLoading;
	public bool autoReloading;
	/// <summary>
	/// Wait in Reload before reattaching boxes that are not yet all onscreen. 1.5 s equals
	/// RemoveAmmoBox's 0.4 + 0.2 + 0.4 + 0.5 s before a removed box is flagged onscreen.
	/// </summary>
	public float autoReloadDelay = 1.5f;
	public float autoReloadDelay2 = 0.4f;
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	public bool isSwiping;
	public bool isFiring;
	/// <summary>
	/// True for one frame while ToggleSettings runs. Firing, reloading and the settings button all
	/// refuse to start while it is set.
	/// </summary>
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
	/// <summary>
	/// Extra z offset that Update adds to the camera's resting position. ToggleOtherSide moves it
	/// 0, then 1.72, then 3.35 and back again to swing the camera around the gun, while
	/// viewHeightJumpOffset lifts the camera 0.175 during the middle stage.
	/// </summary>
	public float viewDifferentOffset;
	public float viewHeightJumpOffset;
	public bool zooming;
	public bool zoomedIn;
	public bool zoomedOut;
	public bool isSlowMo;
	public bool slideOffsetCalc;
	/// <summary>
	/// Resting z angle of the cocking handle. SlideTouch adds the scaled drag to it and clamps the
	/// result to 0..153, and a release at 50 degrees or more snaps the handle straight back here.
	/// </summary>
	public float slideReturnRotation = 153f;
	public bool triggerOffsetCalc;
	public bool hammerSoundHasTriggered;
	/// <summary>
	/// When set, a shake in FixedUpdate runs Bump instead of firing. With unlimited ammo,
	/// CheckColliders also clears chambered after a trigger shot.
	/// </summary>
	public bool needsBump;
	public bool topLock;
	public bool sightsAttached = true;
	public bool tiltControlTouched;
	public float tiltControlOriginalPosition;
	public float tiltControlOriginalPositionX;
	public float tiltControlCurrentPosition;
	public float tiltControlCurrentPositionX;
	public float tiltControlOffset;
	/// <summary>
	/// Gun tilt in degrees from the last TiltControl drag (offset times 125). FireGun launches a
	/// projectile only while this is above -3.5, and Update zeroes it once the gun has swung back
	/// level.
	/// </summary>
	public float tiltControlAdjustedOffset;
	public bool tiltSliding;
	public float slideControlOffset;
	public float slideBackPosition = -500;
	public float boltReturnPosition;
	public float boltBackPosition = -0.1f;
	public bool lidControlTouched;
	public Vector2 lidControlOriginalPosition;
	public Vector2 lidControlCurrentPosition;
	public bool lidOpen;
	public bool lidAnimating;
	public bool ammoControlTouched;
	public Vector3 ammoControlTouchPosition;
	public bool ammoChainJustAttached = true;
	public float ammoControlOffset;
	public float ammoControlAdjustedOffset;
	public float ammoCrateReturnPosition;
	public bool ammoOnscreen = true;
	public Transform ammoTransform;
	public float ammoAcceleration;
	public bool ammoChainNeedsFeeding;
	public float ammoChainFeedPosition;
	public float ammoChainBoxPosition;
	public bool ammoChainAttached = true;
	public bool ammoChainInBox;
	public Transform ammoChainTransform;
	public bool ammoChainLiftedAboveGun;
	public bool ammoChainLoaded = true;
	public float ammoControlOffsetX;
	public float ammoControlOriginalPositionX;
	public float ammoControlCurrentPositionX;
	public float ammoCrateReturnPositionX;
	public bool newAmmoOnscreen;
	public float newAmmoCrateReturnPosition;
	public float newAmmoCrateReturnPositionX;
	public bool ammoAttaching;
	public float ammoChainLoadingPosition = -0.1547f;
	public float ammoChainLoadedPosition = -0.5932f;
	public bool ammoNeedsGuiding;
	public Vector3 muzzlePositionViewNormal = new Vector3(2.88f, 1.511f, -0.1599f);
	public Vector3 muzzlePositionOtherSide = new Vector3(-8.522f, 0.4283f, -0.04524f);
	public Vector3 muzzleRotationViewNormal = Vector3.zero;
	public Vector3 muzzleRotationOtherSide = new Vector3(7.46f, 13.5f, 331);
	public bool newAmmoTouchedOnce;
	public float rotationMultiplier = 5;
	public float randomXRotationBounds;
	public float randomYRotationBounds;
	public float ejectionSpeed = 5;
	public float randomEjectOffset = 3f;
	public float ejectionBooster = 1f;
	public float randomEjectRotationOffset = 0.5f;
	public float bulletMoveDistance = 0.011f;
	public float moveSmoothing = 25f;
	public float ejectionWaitTime = 0.048f;
	public Vector3 ejectionParentNormalRotation = new Vector3(0, 270, 0);
	public Vector3 ejectionParentAngleRotation = new Vector3(342, 320, 0);
	/// <summary>
	/// Single-counter ammo that refills set to 250 alongside ammoGroup. FireGun decrements only
	/// ammoGroup, not this field, and the slide release reads this field to decide chambered.
	/// </summary>
	public int ammo = 6;
	public int zoomDirection;
	public int zoomPivot;
	/// <summary>
	/// Incremented on every release. A press copies it into currentTapReference, and
	/// ConstantFireTimer repeats fire only while the two still match, so letting go ends the chain.
	/// </summary>
	public int triggerTapReference;
	public int currentTapReference;
	public bool triggerActivated;
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	public float slideOffset;
	public float slideCalc;
	public float slideReturnPosition;
	public Vector3 slideReturnLocalPosition;
	public float boltCalc;
	public bool triggerTouched;
	public Vector2 triggerTouchPosition;
	public float triggerOffset;
	public float triggerOffsetY;
	public float triggerCalc;
	public float triggerReturnPosition;
	public bool triggerAnimating;
	public int triggerFrameReference;
	/// <summary>
	/// 1 normally and 0.25 in slow motion, always set together with Time.timeScale. Scaled waits
	/// are multiplied by it and lerp rates are divided by it, so both keep the same speed in real
	/// time.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration;
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	public float lastTime;
	public float topLockOffset;
	public float animationFrameTime;
	public Vector3 originalCameraPosition;
	public MaximM4CameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	public AnimatedTextureUV ADSMuzzleFlashAnimationScript;
	public Transform gunBodyTransform;
	public float speed = 5f;
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;
	public bool touchPadInUse;
	public bool touchPadHidden = true;
	/// <summary>
	/// Pools of audio sources that Flash and EjectShell use in turn, so a new shot or shell sound
	/// plays on the next source instead of cutting off the one still playing.
	/// </summary>
	public AudioSource[] soundMaker;
	public AudioSource[] shellSoundMaker;
	private int soundEmitter;
	private int shellSoundEmitter;
	
	/// <summary>
	/// On pause the analytics session ends, after allowing 120000 ms (two minutes) for it to
	/// continue; on resume a new session starts.
	/// </summary>
	public virtual void  OnApplicationPause (  bool paused  ) {
		if (paused) {
			FlurryAndroid.setContinueSessionMillis(120000L);
			FlurryAndroid.onEndSession();
		}
		
		else {
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
		}
	}
	
	/// <summary>
	/// Looks up the HUD objects by hierarchy path and loads their active and inactive textures from
	/// Resources. GameObject.Find and Resources.Load return null when nothing matches, and the
	/// handlers use these fields without checks, so the paths must exist.
	/// </summary>
	public virtual void  Awake (){
		
		otherSideGUI = GameObject.Find ("GUITextures/GUITexture-OtherSide");
		topMenuGUI =  GameObject.Find ("GUITextures/GUITexture-SettingsOptions");
		GUISettingsButton = GameObject.Find ("GUITextures/GUITexture-SettingsButton");
		GUIFireButton = GameObject.Find ("GUITextures/GUITexture-FireButton");
		GUIZoomButton = GameObject.Find ("GUITextures/GUITexture-ZoomButton");
		GUITutorialButton = GameObject.Find ("GUITextures/GUITexture-TutorialButton");
		
		settingsMenuGUI = GameObject.Find ("GUITextures/GUITexture-SettingsPanel");
		accessoriesMenuGUI = GameObject.Find ("GUITextures/GUITexture-Accessories");
		slowMoGUI = GameObject.Find ("GUITextures/GUITexture-Motion");
		unlimitedAmmoGUI = GameObject.Find ("GUITextures/GUITexture-Ammo");
		thumbstickControlGUI = GameObject.Find ("GUITextures/GUITexture-Thumbstick");
		
		GUIControlCloseMenu = GameObject.Find("GUIControl/GUIControl-CloseMenu");
		GUIControlReload = GameObject.Find("GUIControl/GUIControl-Reload");
		GUIControlSelectGun = GameObject.Find("GUIControl/GUIControl-SelectGun");
		
		//GUI Textures
		settingsButtonActiveGUI = Resources.Load ("SimulatorGUI/Menu-SettingsActive") as Texture2D;
		settingsButtonInactiveGUI = Resources.Load ("SimulatorGUI/Menu-SettingsInactive") as Texture2D;
		fireButtonActiveGUI = Resources.Load ("SimulatorGUI/Menu-FireActive") as Texture2D;
		fireButtonInactiveGUI = Resources.Load ("SimulatorGUI/Menu-FireInactive") as Texture2D;
		zoomButtonActiveGUI = Resources.Load ("SimulatorGUI/Menu-ZoomActive") as Texture2D;
		zoomButtonInactiveGUI = Resources.Load ("SimulatorGUI/Menu-ZoomInactive") as Texture2D;
		tutorialButtonActiveGUI = Resources.Load ("SimulatorGUI/Menu-TutorialActive") as Texture2D;
		tutorialButtonInactiveGUI = Resources.Load ("SimulatorGUI/Menu-TutorialInactive") as Texture2D;
		
		slowMo2DTexture = Resources.Load ("SimulatorGUI/Menu-MotionSlow") as Texture2D;
		fastMo2DTexture = Resources.Load ("SimulatorGUI/Menu-MotionNormal") as Texture2D;
		unlimitedAmmoTexture = Resources.Load ("SimulatorGUI/Menu-AmmoUnlimited") as Texture2D;
		limitedAmmoTexture = Resources.Load("SimulatorGUI/Menu-AmmoLimited") as Texture2D;
		
		regularControlTexture = Resources.Load ("SimulatorGUI/Menu-ThumbstickRegular") as Texture2D;
		invertedControlTexture = Resources.Load ("SimulatorGUI/Menu-ThumbstickInverted") as Texture2D;
		
	}
	
	// Use this for initialization
	public virtual void  Start (){
			
		// Sets a 0.02 s physics step and a weak gravity of 1 unit/s² downward, roughly a tenth of
		// Earth's, for every rigidbody in the scene, and fixes the screen to landscape.
		Time.fixedDeltaTime = 0.02f;
		Physics.gravity = new Vector3(0f,-1f,0f);
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		// The camera's starting world position. Update's view offsets, ReturnCamera and
		// MoveCameraFromSightsView all measure from it.
		originalCameraPosition = mainCamera.transform.position;
		cameraTargetReturnPosition = cameraTargetTransform.localPosition;
		
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		
		// Fills the four per-box counters 1 to 4; entry 0 is not used.
		ammoGroup[1] = 250;
		ammoGroup[2] = 250;
		ammoGroup[3] = 250;
		ammoGroup[4] = 250;
		
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		
		// The cocking handle, collider and ejector positions are read 0.2 s later in
		// cacheReturnPosition, not here.
		StartCoroutine(cacheReturnPosition());
		cameraTransform = mainCamera.transform;
		Debug.Log ("Camera return Position is " + originalCameraPosition);
	
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		
		// PlayerPrefs.GetFloat returns 0 for a missing key. Only a stored -1 selects the inverted
		// thumbstick, so both 0 and 1 give the regular one.
		float thumbstick = PlayerPrefs.GetFloat("thumbstickDirection");
		if (thumbstick == -1) {
			Debug.Log ("Using Inverted Thumbstick");
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
			regularThumbstick = false;
		}
		
		else {
			Debug.Log ("Using Regular Thumbstick");
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
			regularThumbstick = true;
		}
		
		// Parents the flash, the shell-eject point and the ammo-box parents under gunBody, so they
		// follow its transform. The ammo control collider follows ammoTransform.
		newMuzzleFlash.transform.parent = gunBody.transform;
		shellEjectParent.transform.parent = gunBody.transform;
		ammoControlCollider.transform.parent = ammoTransform;
		
		ammoBox1Parent.transform.parent = gunBody.transform;
		ammoBox2Parent.transform.parent = gunBody.transform;
		ammoBox3Parent.transform.parent = gunBody.transform;
		ammoBox4Parent.transform.parent = gunBody.transform;
		
		// Tilt and the level-return in Update act on gunRotater, not on gunBody.
		gunBodyTransform = gunRotater.transform;
		
		// Normal-view smoke follows the gun body, and sights-view smoke follows the ADSView quad.
		foreach (ParticleEmitter muzzleSmoke in muzzleSmokeGroup) {
			muzzleSmoke.transform.parent = gunBody.transform;
		}
		
		foreach (ParticleEmitter muzzleSmoke in muzzleSmokeGroupADS) {
			muzzleSmoke.transform.parent = ADSView.transform;
		}
		
		// Time.timeScale and slowMoFactor must agree, because every scaled wait is multiplied by
		// slowMoFactor.
		Time.timeScale = 1;
		slowMoFactor = 1;

	}
	
	/// <summary>
	/// After 0.2 s, records three things: the cocking handle's world x, the ammo-box control
	/// collider's position (AttachAmmoBox restores it after a drag moves it), and the shell
	/// ejector's local rotation.
	/// </summary>
	public virtual IEnumerator  cacheReturnPosition (){
		yield return new WaitForSeconds(0.2f);
		slideReturnPosition = cockingHandleTransform.position.x;
		Debug.Log ("slide Returnb Position is " + slideReturnPosition);
		Debug.Log ("Trigger Return Position is " + triggerReturnPosition);	
		ammoBoxControlColliderOriginalPosition = ammoBoxControlCollider.transform.position;
		ejectionParentNormalRotation = shellEjectParent.transform.localEulerAngles;
	}
	
	public virtual void  FixedUpdate (){
		
		if (sightsViewActive == false) {
			// Input AccelDirs
			myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
			myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
			myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
			// Calculate the speed
			float xAccel = Input.acceleration.x - myAccelerometer1;
			float yAccel = Input.acceleration.y - myAccelerometer2;
			float zAccel = Input.acceleration.z - myAccelerometer3;
			
			float myAcceleration = Mathf.Sqrt((xAccel * xAccel) + (yAccel * yAccel) + (zAccel * zAccel));	
							
			// Check the speed and fire the gun if it's at least 2.2f
		  	if(myAcceleration >= 2.2f && Time.time > lastTime + 0.5f) {
		    	// Call the function
		    	if (!needsBump && !isFiring && !isBusy) {
		    		// Shakes act at most once per 0.5 s of game time, as set by lastTime. A shake
		    		// fires when no bump is pending and nothing is busy or firing; when needsBump
		    		// is set it clears the flag and runs Bump instead. The two branches never both
		    		// run.
		    		FireFromButton();
		    	}
		    	if (needsBump) {
		    		needsBump = false;
		    		StartCoroutine(Bump());
		    	}
		    	// Set timer
		    	lastTime = Time.time;
			}
		}
		
		else if (movingToSightsView == false) {
			
			// Adds the calibration to the reading and maps the tilt to the target's local y (from
			// -x) and z (from y). It caps the length at 1 and scales by the step and objspeed, so
			// the target moves at most 0.02 × 10 = 0.2 units per physics step.
			Vector3 mms = Vector3.zero;
			Vector3 dir = Input.acceleration;
			dir = sightsCalibrationVector + dir;

			mms.x = 0;
			mms.y = -dir.x;
			mms.z = dir.y;

			if ( mms.sqrMagnitude > 1 ){
                mms.Normalize();
            }

        	mms *= Time.fixedDeltaTime;
        	
        	cameraTargetTransform.Translate(mms * objspeed);
			
			// Keeps the target inside z -1.47..0.6 and y -0.3..0.8 so the camera cannot be steered
			// off the sights, then turns the camera to face the target.
			float clampZPosition = Mathf.Clamp(cameraTargetTransform.localPosition.z, -1.47f, 0.6f);
			Vector3 newZPosition = cameraTargetTransform.localPosition;
			newZPosition.z = clampZPosition;
			Vector3 clampedLocalPosition = newZPosition;
			cameraTargetTransform.localPosition = clampedLocalPosition;
			
			float clampYPosition = Mathf.Clamp(cameraTargetTransform.localPosition.y, -0.3f, 0.8f);
			Vector3 newYPosition = cameraTargetTransform.localPosition;
			newYPosition.y = clampYPosition;
			Vector3 clampedLocalYPosition = newYPosition;
			cameraTargetTransform.localPosition = clampedLocalYPosition;
			cameraTransform.LookAt(cameraTargetTransform);
		} 	

		
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		
			
		// Mirrors the touch-pad state from the camera script each frame. SlideTouch ignores
		// TiltControl while the pad is in use.
		touchPadInUse = cameraControlScript.moveTouchPad.touchPadInUse;
		touchPadHidden = cameraControlScript.moveTouchPad.touchPadHidden;
			
		if (sightsViewActive == false) {
			if (zoomedIn == false) {
				if (zoomedOut == false) {
						// New Camera Position when in Motion Mode
					if (mainCamera.transform.position != ( originalCameraPosition + new Vector3(grenadeFollowOffset, 0.0f, viewDifferentOffset)) && silenced == false  && knifeActive == false) {
							// Eases the camera toward its rest point plus the follow, height and
							// side offsets. Time.deltaTime shrinks with timeScale, so dividing by
							// slowMoFactor keeps the pace: at 60 fps, 0.0167 × 25 ≈ 0.42 of the
							// remaining gap per frame, and in slow motion 0.0042 × 25 / 0.25 gives
							// the same 0.42. Silenced and knife modes skip this move.
							cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);				
					}
					
					if (tiltControlTouched == false) {
						float gunAngle = gunBodyTransform.localEulerAngles.z;

						if (gunBodyTransform.localEulerAngles.z != 0) {
							// Euler z comes back in 0..360, so a downward tilt of -25 reads as
							// 335. Angles above 250 are eased toward 360 so the gun swings back
							// the short way rather than through 180. Within 0.05 degrees of level
							// the angle snaps to 0 and the stored tilt offset is cleared.
							if (Mathf.Abs(Mathf.DeltaAngle(gunAngle, 0)) > 0.05f) {
								if (gunAngle > 250) {
									float gunRotation = Mathf.Lerp(gunAngle, 360, Time.deltaTime * 15 /slowMoFactor);
									Vector3 deflection = gunBodyTransform.localEulerAngles;
									deflection.z = gunRotation;
									gunBodyTransform.localEulerAngles = deflection;
								}
								else {
									float gunRotation = Mathf.Lerp(gunAngle, 0, Time.deltaTime * 15 / slowMoFactor);
									Vector3 deflection = gunBodyTransform.localEulerAngles;
									deflection.z = gunRotation;
									gunBodyTransform.localEulerAngles = deflection;
								}
							}
							
							else { 
								int deflectZ = 0;
								Vector3 deflection = gunBodyTransform.localEulerAngles;
								deflection.z = deflectZ;
								gunBodyTransform.localEulerAngles = deflection;
								tiltControlAdjustedOffset = 0;
							}
						}
					}
				}
				
				else if (mainCamera.transform.position != (originalCameraPosition + new Vector3(0.23f, 0.0f, viewDifferentOffset))) {
					cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition + new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				}
			}

			else {
				// When zoomed in, only the camera's z is eased toward the side offset. The x and y
				// coordinates, including any follow offset, stay where they are.
				if (mainCamera.transform.position.z != (originalCameraPosition.z + viewDifferentOffset)) {
					float newCamPos = Mathf.Lerp (cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
					Vector3 updatedCameraPosition = cameraTransform.position;
					updatedCameraPosition.z = newCamPos;
					cameraTransform.position = updatedCameraPosition; 
				}	
			}
		} 
		
		// The back key stores the target scene under LoadLevel and opens the Loading scene. It
		// first restores normal time, because Time.timeScale and the physics step are global and
		// would otherwise carry slow motion into the next scene.
		if (Input.GetKeyUp(KeyCode.Escape) && firstTouch == true) { // Back button pressed
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			
			Application.LoadLevel("Loading");
		}
		
		if (Input.GetKeyUp (KeyCode.Menu) && firstTouch == true) {
			audio.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
		}
		
		// In which cases move the ammo chain into the gun?
		if (ammoChainAttached == false && ammoChainNeedsFeeding == true && ammoChainInBox == false) {
			if (ammoChainLoaded == false && ammoControlTouched == false) {
				
				float ammoBoxFeed = ammoChainTransform.localPosition.y - 0.1f;
				Vector3 feedVector = ammoChainTransform.localPosition;
				feedVector.y = ammoBoxFeed;
				ammoChainTransform.localPosition = feedVector;
				
				if ((ammoChainTransform.localPosition.y < ammoChainBoxPosition) && ammoChainLiftedAboveGun == false) {
					ammoChainInBox = true;
					float ammoBoxPositionLock = ammoChainBoxPosition;
					Vector3 ammoBoxPositionLockVector = ammoChainTransform.localPosition;
					ammoBoxPositionLockVector.y = ammoBoxPositionLock;
					ammoChainTransform.localPosition = ammoBoxPositionLockVector;
				}
				
				if ((ammoChainTransform.localPosition.y < 0.39f) && ammoChainLiftedAboveGun == true) {
					ammoChainLiftedAboveGun = false;
					ammoChainLoaded = true;
					
					ammoChainNeedsFeeding = false;
					ammoNeedsGuiding = false;
					
					chambered = true;
				}
			}
		}
		
		if (Input.GetMouseButtonDown (0) && firstTouch == true) {	// Touched Screen
			
			// The press position feeds every GUI hit test below. Buttons are tested first, then
			// the 3D controls by raycast, and the side switch only outside sights view. With
			// settings open only menu items are tested, and the accessories panel uses a shorter
			// set.
			fingerPos = Input.mousePosition;
						
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			
			
			if (isSettingsMenu == false) {	// if the Settings aren't open...
				CheckTutorial();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				
				CheckReloadButton();
				
				CheckFollowMode();
				
				CheckColliders();
				CheckSightsView();
				
				if (sightsViewActive == false) CheckOtherSide();
				
			}
			
			else { // Settings are open.....
				
				if (isAccessoriesMenu == true) {
					CheckSettings();
					CheckCloseSettings();
					CheckBackToGunSelection();
				}
				
				else {
					CheckSlowMo();
					CheckLimitedAmmo();
					CheckThumbstick();
					CheckCloseSettings();
					CheckSettings();
					CheckBackToGunSelection();
				}
			}
		}
		
		if (Input.GetMouseButtonUp (0)) { // No longer Touching Screen
			
			if (firstTouch == true) {
				// Each release increments the tap reference, which stops any pending auto-fire
				// repeat, and starts the 50 ms window in which a new press cannot start another
				// chain. Example: a press copies 3 into currentTapReference, the release makes the
				// tap reference 4, and the next ConstantFireTimer sees 4 ≠ 3 and stops.
				triggerTapReference += 1;
				triggerHeldDown = false;
				StartCoroutine(AutoFireHold ());
				
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				
				if (isSettingsMenu == false) {
					if (userSliding == true) {
						userSliding = false;
						
						// A handle let go at 50 degrees or more is set straight back to its rest
						// angle with a quieter click; nearer the rear stop the Release animation
						// plays instead. If the handle reached the rear during this pull
						// (hammerSoundHasTriggered), chambered then follows whether any ammo is
						// left.
						if (cockingHandleTransform.localEulerAngles.z >= 50) {
							Vector3 returnRotation = cockingHandleTransform.localEulerAngles;
							returnRotation.z = slideReturnRotation;
							cockingHandleTransform.localEulerAngles = returnRotation;
							audio.PlayOneShot(letGo,0.3f);
						}
					
						else {
							gunBody.animation.Play ("Release");
							audio.PlayOneShot(letGo);
						}
						
						topLock = false;
						topLockOffset = 0;
						
						if (hammerSoundHasTriggered) {
							if (ammo == 0) chambered = false;
							if (ammo > 0) chambered = true;
						}
						
						hammerSoundHasTriggered = false;
					}
					
					// Clears every drag state on release, so the next press re-records its start
					// points in SlideTouch instead of continuing from the old ones.
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					tiltControlTouched = false;
					lidControlTouched = false;
					
					triggerActivated = false;
					triggerTouched = false;
					slideOffsetCalc = false;
					
					ammoBoxControlTouched = false;
					ammoBoxAttachControlTouched = false;
					ammoControlTouched = false;
				}				
			}
			
			else {
				firstTouch = true;
			}
			
		}
		
		if (Input.GetMouseButton (0) && firstTouch == true) { // Touching Screen
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
			
			// While the press is held, SlideTouch raycasts every frame, so slide, tilt and ammo
			// drags track the finger continuously.
			if (isSettingsMenu == false) SlideTouch();
		}
	}
	
	public virtual void  CheckZoom (){
		if (GUIZoomButton.guiTexture.HitTest(fingerPos)) {
			// zooming stays true for the whole field-of-view animation, so a second tap during the
			// animation is ignored instead of starting an overlapping zoom.
			if (!zooming) {
				StartCoroutine(Zoom());
				cameraControlScript.SetNavigate(false);
			}
			
			else Debug.Log ("ignored Zoom Command");
		}
	}
	
	public virtual void  CheckBackToGunSelection (){
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos)) {
			
			// Makes the same scene change as the back key, but this path sets the physics step to
			// 0.033 s rather than 0.02 s.
			Time.fixedDeltaTime = 0.033f;
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot (menuSound1);
			Application.LoadLevel ("Loading");
		}
	}
	
	/// <summary>
	/// Moves the field of view one degree per step. Each step lasts 16 ms of real time because the
	/// wait is scaled by slowMoFactor (0.016 × 0.25 = 0.004 game seconds at timeScale 0.25).
	/// Zooming out runs 9 to 17 and then snaps to 18.25; zooming in runs 18.2 down to 10.2 and then
	/// snaps to 9.175. Each direction takes nine steps.
	/// </summary>
	public virtual IEnumerator  Zoom (){
		if (zoomedIn) {
			zooming = true;
			zoomedIn = false;
			cameraControlScript.zoomedIn = false;
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			// Leaving zoom hides the touch-pad GUI, except in silenced or knife mode where it
			// flashes; entering zoom always flashes it.
			if (!silenced && !knifeActive) cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI()); else cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			for (float i = 9; i < 18; i += 1) {
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}			
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		} 
		else {
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			for (float i = 18.2f; i > 10; i -= 1) {
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}
	}
	
	public virtual void  CheckSlowMo (){
		if (slowMoGUI.guiTexture.HitTest(fingerPos)) {
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Toggles between normal and quarter speed. The time scale, slowMoFactor, muzzle animation and
	/// touch pad all switch together. In slow motion the physics step shortens to 0.016 s, this
	/// object's audio pitch drops to 0.75, and the camera script's speed doubles.
	/// </summary>
	public virtual void  SlowMo (){
		if (isSlowMo) {
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.guiTexture.texture = fastMo2DTexture;
			audio.pitch = 1.0f;
			Time.timeScale = 1;
			slowMoFactor = 1;
			cameraControlScript.speed = 1;
			animationFrameTime = 0.016f;
			Time.fixedDeltaTime = 0.02f;
		}
		else {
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
			Time.fixedDeltaTime = 0.016f;
		}
	}
	
	public virtual void  CheckLimitedAmmo (){
		if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos)) {
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Switching to unlimited ammo refills all counters to 250 and chambers the gun, and FireGun
	/// then stops decrementing. Switching back leaves the counters as they are.
	/// </summary>
	public virtual void  LimitAmmo (){
		if (unlimitedAmmo) {
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture;
		}
		else {
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.guiTexture.texture = unlimitedAmmoTexture;
			ammo = 250;
			ammoGroup[1] = 250;
			ammoGroup[2] = 250;
			ammoGroup[3] = 250;
			ammoGroup[4] = 250;
			chambered = true;
		}
	}
	
	public virtual void  CheckThumbstick (){
		if (thumbstickControlGUI.guiTexture.HitTest(fingerPos)) {
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Flips the thumbstick direction and saves it under thumbstickDirection, so Start restores the
	/// choice the next time the scene loads.
	/// </summary>
	public virtual void  SetThumbstick (){
		if(regularThumbstick) {
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1);
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		}
		
		else {
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1);
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
		}
	}
	
	/// <summary>
	/// Swaps the settings panel for the accessories panel. isAccessoriesMenu makes Update route
	/// taps to the shorter accessories handler set.
	/// </summary>
	public virtual void  ChooseAccessories (){
		
		isAccessoriesMenu = true;
		
		audio.PlayOneShot (menuSound2);
		
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		
		accessoriesMenuGUI.guiTexture.enabled = true;
		knifeAttachedGUI.guiTexture.enabled = true;
	}
	
	public virtual void  CheckFollowMode (){
		if (followIndicator.guiTexture.HitTest(fingerPos)) StartCoroutine(ToggleFollowMode());
	}
	
	/// <summary>
	/// Turning follow mode off clears the follow offset. If the camera had followed a shot, the
	/// scene is also rebuilt before the view turns back.
	/// </summary>
	public virtual IEnumerator  ToggleFollowMode (){
		if (followingGrenade == true) {
			followingGrenade = false;
			grenadeFollowOffset = 0;
			
			if (cameraHasFollowed == true) {

				// Rebuilds the targets: it removes every child Rigidbody from the bricks and wood,
				// plays their Rebuild animations, and resets each wood piece's connection flags,
				// break state and hit count. Single pieces are reparented under rigidWood.
				Component[] allRigidBodies = rigidBricks.GetComponentsInChildren(typeof(Rigidbody));
				for (int i = 0; i < allRigidBodies.Length; i++) {
					Destroy(allRigidBodies[i] as Rigidbody);
				}
				rigidBricks.animation.Play("Rebuild");
				
				allRigidBodies = rigidWood.GetComponentsInChildren(typeof(Rigidbody));
				for (int i = 0; i < allRigidBodies.Length; i++) {
					Destroy(allRigidBodies[i] as Rigidbody);
				}
				rigidWood.animation.Play("Rebuild");
				
				Component[] allWoodScripts = rigidWood.GetComponentsInChildren(typeof(RigiWoodScript));
				for (int i = 0; i < allWoodScripts.Length; i++) {
					for (int a = 0; a < (allWoodScripts[i] as RigiWoodScript).connectionStatus.Length; a++) {
						(allWoodScripts[i] as RigiWoodScript).connectionStatus[a] = true;
					}
					(allWoodScripts[i] as RigiWoodScript).hasBrokenAway = false;
					(allWoodScripts[i] as RigiWoodScript).hasLoneConnection = false;
					(allWoodScripts[i] as RigiWoodScript).hitsOccurred = 0;
					
					if ((allWoodScripts[i] as RigiWoodScript).isMultiPiece == false) (allWoodScripts[i] as RigiWoodScript).transform.parent = rigidWood.transform;
				}
			}
			
			cameraHasFollowed = false;
			followIndicator.guiTexture.texture = followNO;
			
			// Restores the yaw for the current side, 0 on the normal side and 180 on the other
			// side.
			if (viewNormal) {
				int newZ = 0;
				Vector3 localAngles = mainCamera.transform.localEulerAngles;
				localAngles.y = newZ;
				mainCamera.transform.localEulerAngles = localAngles;
				
			}
			
			else {
				int resetFollowAngle = 180;
				Vector3 localAngles = mainCamera.transform.localEulerAngles;
				localAngles.y = resetFollowAngle;
				mainCamera.transform.localEulerAngles = localAngles;
			}
			
			audio.PlayOneShot(menuSound1);
			
			// Removes projectile clones by name, one per frame. Destroy takes effect at the end of
			// a frame, so yielding after each pass lets the next Find return a different clone.
			for(int i = 0; i < fireGrenadeParent.transform.childCount; i++) {
				Transform clone = fireGrenadeParent.transform.Find("BoltFree(Clone)");
				if(clone) Destroy(clone.gameObject);
				yield return null;
			}
		}
		
		else {
			followingGrenade = true;
			followIndicator.guiTexture.texture = followYES;
			
			// Turning follow on swings the camera only while a projectile is inside its one-second
			// launch window (grenadeLaunched) and the view is not zoomed. Otherwise FireGrenade
			// turns the camera on the next launch.
			if (followingGrenade && !zoomedIn && grenadeLaunched) {
				
				cameraHasFollowed = true;
				
				if (viewNormal) {
					grenadeFollowOffset = 1.188f;
					int newZ = 58;
					Vector3 localAngles = mainCamera.transform.localEulerAngles;
					localAngles.y = newZ;
					mainCamera.transform.localEulerAngles = localAngles;
				}
			
				else {
					grenadeFollowOffset = 1.188f;
					int newZ = 120;
					Vector3 localAngles = mainCamera.transform.localEulerAngles;
					localAngles.y = newZ;
					mainCamera.transform.localEulerAngles = localAngles;
				}
			}
			
			audio.PlayOneShot(menuSound2);
		}
	}
	
	/// <summary>
	/// Eases back toward the original camera position over 31 steps of 16 ms real time. Unlike
	/// Update's moves, the lerp rate here is not divided by slowMoFactor.
	/// </summary>
	public virtual IEnumerator  ReturnCamera (){
		for (int newCam = 1; newCam < 32; newCam++) {
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
	}
	
	public virtual void  CheckSettings (){
		if (GUISettingsButton.guiTexture.HitTest(fingerPos) && isSettingsMenu == false && isBusy == false) StartCoroutine(ToggleSettings());
	}
	
	/// <summary>
	/// Holds isBusy for one frame, so the tap that opened or closed the menu cannot also fire or
	/// toggle it again. Opening swaps the side-switch button for the top menu, shows the settings
	/// items and turns the tutorial off. Closing reverses the GUI swap.
	/// </summary>
	public virtual IEnumerator  ToggleSettings (){
		isBusy = true;
		if (isSettingsMenu == true) {
			audio.PlayOneShot (menuSound1);
			isSettingsMenu = false;
			GUISettingsButton.guiTexture.texture = settingsButtonInactiveGUI;
			
			settingsMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = false;
			unlimitedAmmoGUI.guiTexture.enabled = false;
			thumbstickControlGUI.guiTexture.enabled = false;
		
			otherSideGUI.guiTexture.enabled = true;
			topMenuGUI.guiTexture.enabled = false;
		} 

		else {
			audio.PlayOneShot (menuSound2);
			isSettingsMenu = true;
			isAccessoriesMenu = false;
			
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled = true;
			accessoriesMenuGUI.guiTexture.enabled = false;
			
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;
			
			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;
			
			if (isTutorialOn == true) ToggleTutorialObjects();
		}
	    
		yield return null;
		isBusy = false;
	}
	
	public virtual void  CheckCloseSettings (){
		// Settings close on a tap outside the settings panel that is not on the select-gun
		// control, or on a tap on the close control.
		if ((!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu == true && !GUIControlSelectGun.guiTexture.HitTest(fingerPos))|| GUIControlCloseMenu.guiTexture.HitTest(fingerPos))StartCoroutine(ToggleSettings());
	}
	
	public virtual void  CheckOtherSide (){
		if (otherSideGUI.guiTexture.HitTest(fingerPos) && movingToOtherSide == false && movingToSightsView == false) StartCoroutine(ToggleOtherSide());
	}
	
	/// <summary>
	/// Switches sides in two stages. First the side and height offsets move to a midpoint that
	/// Update eases toward. After 0.25 s the mirrored parts are swapped and the yaw is set, then
	/// the final offset is applied. movingToOtherSide blocks another switch and the tilt control
	/// until the last 0.2 s wait ends.
	/// </summary>
	public virtual IEnumerator  ToggleOtherSide (){
		movingToOtherSide = true;
		if (viewNormal) {
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunFront.renderer.enabled = false;
			gunBack.renderer.enabled = true;
			receiver.renderer.enabled = false;
			receiverOtherSide.renderer.enabled = true;
			ammoBoxHolder.renderer.enabled = false;
			ammoBoxHolderOtherSide.renderer.enabled = true;
			wheel.renderer.enabled = false;
			wheelOtherSide.renderer.enabled = true;
			wheelStick.renderer.enabled = false;
			wheelStickOtherSide.renderer.enabled = true;
			tripod.renderer.enabled = false;
			tripodOtherSide.renderer.enabled = true;
			cockingHandle.renderer.enabled = false;
			// Re-places the tutorial hints for the new side, because TutorialStep mirrors their
			// positions by viewNormal.
			if (isTutorialOn) TutorialStep(tutorialStep);
			// Faces the gun from behind at 180 degrees, or at 120 degrees with the follow offset
			// if the camera has followed a shot.
			if (cameraHasFollowed == false) {
				int newZ = 180;
				Vector3 localAngles = mainCamera.transform.localEulerAngles;
				localAngles.y = newZ;
				mainCamera.transform.localEulerAngles = localAngles;
			}
			
			else {
				int newZ = 120;
				Vector3 localAngles = mainCamera.transform.localEulerAngles;
				localAngles.y = newZ;
				mainCamera.transform.localEulerAngles = localAngles;
				grenadeFollowOffset = 1.188f;
			}
			
			viewDifferentOffset = 3.35f;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
		
		else {
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunFront.renderer.enabled = true;
			gunBack.renderer.enabled = false;
			receiver.renderer.enabled = true;
			receiverOtherSide.renderer.enabled = false;
			ammoBoxHolder.renderer.enabled = true;
			ammoBoxHolderOtherSide.renderer.enabled = false;
			wheel.renderer.enabled = true;
			wheelOtherSide.renderer.enabled = false;
			wheelStick.renderer.enabled = true;
			wheelStickOtherSide.renderer.enabled = false;
			tripod.renderer.enabled = true;
			tripodOtherSide.renderer.enabled = false;
			cockingHandle.renderer.enabled = true;
			if (isTutorialOn) TutorialStep(tutorialStep);
			if (cameraHasFollowed == false) {
				int newZ = 0;
				Vector3 localAngles = mainCamera.transform.localEulerAngles;
				localAngles.y = newZ;
				mainCamera.transform.localEulerAngles = localAngles;
			}
			
			else {
				int newZ = 58;
				Vector3 localAngles = mainCamera.transform.localEulerAngles;
				localAngles.y = newZ;
				mainCamera.transform.localEulerAngles = localAngles;
				grenadeFollowOffset = 1.188f;
			}
			
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
	}
	
	public virtual void  CheckTutorial (){
		if (GUITutorialButton.guiTexture.HitTest(fingerPos)) {
			if (sightsViewActive == false) ToggleTutorialObjects();
			Debug.Log ("Tutorial");
		}
	}
	
	/// <summary>
	/// Turning the tutorial on first leaves slow motion and zooms out, then shows the current
	/// step's hints. Turning it off hides the text and arrows and fades out any hint that is still
	/// shown.
	/// </summary>
	public virtual void  ToggleTutorialObjects (){
		if (isTutorialOn == false) {
			if (isSlowMo) SlowMo();
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			
			tutorialText.guiTexture.enabled = true;
			if (zoomedIn) StartCoroutine(Zoom());
			
			TutorialStep(tutorialStep);
		}
		
		else {
			isTutorialOn = false;
			tutorialText.guiTexture.enabled = false;
			TutorialArrow.guiTexture.enabled = false;
			TutorialArrowVertical.guiTexture.enabled = false;
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
			if (TutorialTrigger.guiTexture.enabled) StartCoroutine(FadeOut(TutorialTrigger));
			if (TutorialSlide.guiTexture.enabled) StartCoroutine(FadeOut(TutorialSlide));
		}
	}
	
	/// <summary>
	/// Re-centres the sights target and takes the current sideways tilt as zero by storing the
	/// negated x. The y calibration made when entering sights view is kept.
	/// </summary>
	public virtual void  Calibrate (){
		audio.PlayOneShot (menuSound1);
		
		Vector3 dir = Input.acceleration;
		cameraTargetTransform.localPosition = cameraTargetReturnPosition;

		sightsCalibrationVector.x = 0 - dir.x;
	}
	
	public virtual void  CheckSightsView (){
		// Calibration and the sights toggle both refuse while the camera is following a shot, and
		// the toggle also waits for any camera move into or out of sights to finish.
		if (calibrateGUI.guiTexture.HitTest(fingerPos) && cameraHasFollowed == false && sightsViewActive == true) Calibrate();
		if (ADSViewGUI.guiTexture.HitTest(fingerPos) && cameraHasFollowed == false && movingToSightsView == false) {
			Debug.Log ("Touched SightsView");
			ToggleSightsView();
		}
	}
	
	public virtual void  ToggleSightsView (){
	
		// Leaving sights view always returns to the normal side, because viewNormal is set true.
		// It restores that side's parts, the ammo boxes and the chain frame that matches the round
		// count, clears the sights smoke, then eases the camera back.
		if (sightsViewActive == true) {
			ADSViewGUI.guiTexture.texture = ADSViewInactiveTexture;
			ammoBoxAttachControlCollider.active = true;
			ammoBoxControlCollider.active = true;
			sightsViewActive = false;
			otherSideGUI.guiTexture.enabled = true;
			calibrateGUI.guiTexture.enabled = false;
			cameraControlScript.sightsViewActive = false;
			viewNormal = true;
			viewDifferentOffset = 0;
			
			if (viewNormal) {
				gunFront.renderer.enabled = true;
				tripod.renderer.enabled = true;
				cockingHandle.renderer.enabled = true;
				receiver.renderer.enabled = true;
				ammoBoxHolder.renderer.enabled = true;
				wheelStick.renderer.enabled = true;
				wheel.renderer.enabled = true;
				handle.renderer.enabled = true;
			}

			else {
				gunBack.renderer.enabled = true;
				tripodOtherSide.renderer.enabled = true;
				receiverOtherSide.renderer.enabled = true;
				ammoBoxHolderOtherSide.renderer.enabled = true;
				wheelStickOtherSide.renderer.enabled = true;
				wheelOtherSide.renderer.enabled = true;
				handleOtherSide.renderer.enabled = true;
			}
			
			if (ammoChainAttachedGroup[1] == 1) {
				if (ammoGroup[1] > 9) ammoChainLoopFrames[0].renderer.enabled = true;
				else ShowRunOutAmmo(ammoGroup[1]);
			}
			
			gunBodyBehind.renderer.enabled = true;
			ammoBox1.renderer.enabled = true;
			ammoBox2.renderer.enabled = true;
			ammoBox3.renderer.enabled = true;
			ammoBox4.renderer.enabled = true;
			frontAmmoHolder.renderer.enabled = true;
			frontAmmoHolderBack.renderer.enabled = true;
			
			ADSView.renderer.enabled = false;
			
			foreach (ParticleEmitter muzzleSmoke in muzzleSmokeGroupADS) {
				muzzleSmoke.emit = false;
				muzzleSmoke.ClearParticles();
			}
			
			StartCoroutine(MoveCameraFromSightsView());
			
			gunFront.renderer.enabled = true;
		}
	
		else {
			// Entering sights view disables the ammo-box colliders so drags cannot reach them,
			// records the tilt calibration, hides every gun part and chain frame behind the sights
			// quad, and clears the normal smoke.
			ADSViewGUI.guiTexture.texture = ADSViewActiveTexture;
			ammoBoxAttachControlCollider.active = false;
			ammoBoxControlCollider.active = false;
			sightsViewActive = true;
			otherSideGUI.guiTexture.enabled = false;
			calibrateGUI.guiTexture.enabled = true;
			cameraTargetTransform.localPosition = cameraTargetReturnPosition;
			cameraControlScript.sightsViewActive = true;
			// x and y are stored negated, so adding them in FixedUpdate cancels the current tilt.
			sightsCalibrationVector = Input.acceleration;
			sightsCalibrationVector.x = - Input.acceleration.x;
			sightsCalibrationVector.y = - Input.acceleration.y;
			StartCoroutine(MoveCameraToSightsView());
			
			ADSView.renderer.enabled = true;
			
			gunFront.renderer.enabled = false;
			gunBack.renderer.enabled = false;
			tripod.renderer.enabled = false;
			gunBodyBehind.renderer.enabled = false;
			ammoBox1.renderer.enabled = false;
			ammoBox2.renderer.enabled = false;
			ammoBox3.renderer.enabled = false;
			ammoBox4.renderer.enabled = false;
			receiver.renderer.enabled = false;
			receiverOtherSide.renderer.enabled = false;
			ammoBoxHolder.renderer.enabled = false;
			ammoBoxHolderOtherSide.renderer.enabled = false;
			wheel.renderer.enabled = false;
			wheelStick.renderer.enabled = false;
			frontAmmoHolder.renderer.enabled = false;
			frontAmmoHolderBack.renderer.enabled = false;
			handleOtherSide.renderer.enabled = false;
			handle.renderer.enabled = false;
			wheelStickOtherSide.renderer.enabled = false;
			wheelOtherSide.renderer.enabled = false;
			
			
			foreach (GameObject item in ammoChainLoopFrames) {
				item.renderer.enabled = false;
			}
			
			foreach (GameObject item in ammoChainRunoutFrames) {
				item.renderer.enabled = false;
			}
			
			foreach (GameObject item in ammoChainLoadFrames) {
				item.renderer.enabled = false;
			}
			
			cockingHandle.renderer.enabled = false;
			tripodOtherSide.renderer.enabled = false;
			
			foreach (ParticleEmitter muzzleSmoke in muzzleSmokeGroup) {
				muzzleSmoke.emit = false;
				muzzleSmoke.ClearParticles();
			}
		}
	}
	
	/// <summary>
	/// Runs 48 steps of 16 ms real time. movingToSightsView holds off FixedUpdate's tilt steering
	/// and the side switch until the camera has arrived.
	/// </summary>
	public virtual IEnumerator  MoveCameraToSightsView (){
		movingToSightsView = true;
		for (int newCamPosition = 0; newCamPosition < 48; newCamPosition++) {
			cameraTransform.localPosition = Vector3.Lerp(cameraTransform.position, sightsViewCameraPosition, Time.deltaTime * smoothing);
			float newCamEuler = Mathf.Lerp(cameraTransform.localEulerAngles.y, 90, Time.deltaTime * smoothing);
			Vector3 localAngles = cameraTransform.localEulerAngles;
			localAngles.y = newCamEuler;
			cameraTransform.localEulerAngles = localAngles;
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
		movingToSightsView = false;
	}
	
	/// <summary>
	/// Zeroes the rotation first, then eases the position back over 32 steps. The flag stays set
	/// until the final rotation is zeroed.
	/// </summary>
	public virtual IEnumerator  MoveCameraFromSightsView (){
		movingToSightsView = true;
		cameraTransform.localEulerAngles = new Vector3(0,0,0);
		for (int newCamPosition = 0; newCamPosition < 32; newCamPosition++) {
			cameraTransform.localPosition = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * smoothing);
			cameraTransform.localEulerAngles = Vector3.Lerp(cameraTransform.localEulerAngles, Vector3.zero, Time.deltaTime * smoothing);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
		
		cameraTransform.localEulerAngles = Vector3.zero;
		movingToSightsView = false;
	}
	
	/// <summary>
	/// While tutorial step 1 is active, slides the arrow's x toward arrowDestination by 4 ×
	/// deltaTime / slowMoFactor of the gap per tick. arrowAnimating stops TutorialStep from
	/// starting a second loop.
	/// </summary>
	public virtual IEnumerator  AnimateArrow (){
		TutorialArrow.guiTexture.enabled = true;
		
		Transform arrowTransform = null;
		arrowTransform = TutorialArrow.transform;
		
		if (tutorialStep == 1) {
			arrowAnimating = true;
			
			while (tutorialStep == 1 && isTutorialOn) {
				float newArrowX = Mathf.Lerp (arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
				Vector3 updatedArrow = arrowTransform.position;
				updatedArrow.x = newArrowX;
				arrowTransform.position = updatedArrow;
				yield return new WaitForSeconds(0.016f);
			}
			
			arrowAnimating = false;
		}
	}
	
	/// <summary>
	/// Works like AnimateArrow but moves y, and runs only for tutorial steps 4 and 5, each loop
	/// lasting while its step stays current.
	/// </summary>
	public virtual IEnumerator  AnimateArrowVertical (){
		TutorialArrowVertical.guiTexture.enabled = true;
		
		Transform arrowTransformVertical = null;
		arrowTransformVertical = TutorialArrowVertical.transform;
		
		if (tutorialStep == 4) {
			arrowAnimatingVertical = true;
			
			while (tutorialStep == 4 && isTutorialOn) {
				float newArrowY = Mathf.Lerp (arrowTransformVertical.position.y, arrowDestinationVertical, Time.deltaTime * 4 / slowMoFactor);
				Vector3 updatedArrow = arrowTransformVertical.position;
				updatedArrow.y = newArrowY;
				arrowTransformVertical.position = updatedArrow;
				yield return new WaitForSeconds(0.016f);
			}
			
			arrowAnimatingVertical = false;
		}
		
		if (tutorialStep == 5) {
			arrowAnimatingVertical = true;
			
			while (tutorialStep == 5 && isTutorialOn) {
				float newArrowY = Mathf.Lerp (arrowTransformVertical.position.y, arrowDestinationVertical, Time.deltaTime * 4 / slowMoFactor);
				Vector3 updatedArrow = arrowTransformVertical.position;
				updatedArrow.y = newArrowY;
				arrowTransformVertical.position = updatedArrow;
				yield return new WaitForSeconds(0.016f);
			}
			
			arrowAnimatingVertical = false;
		}
	}
	
	/// <summary>
	/// A press copies the tap reference unless it comes within 50 ms of a release, marks the
	/// trigger as held, and fires if nothing is busy or firing.
	/// </summary>
	public virtual void  CheckFireButton (){
		if(GUIFireButton.guiTexture.HitTest(fingerPos)) {
			if (autoFireHold == false) currentTapReference = triggerTapReference;
			triggerHeldDown = true;
			if (isBusy == false && isFiring == false) FireFromButton();
		}
	}
	
	public virtual IEnumerator  AutoFireHold (){
		autoFireHold = true;
		yield return new WaitForSeconds(0.05f);
		autoFireHold = false;
	}
	
	/// <summary>
	/// Does nothing while busy, firing or with the lid open. Otherwise it fires only when box 1 is
	/// chambered and clicks empty if not. A shot also starts the repeat timer and the 50 ms
	/// isFiring hold.
	/// </summary>
	public virtual void  FireFromButton (){
		if (isBusy == false && isFiring == false && lidOpen == false) {
			if (chamberedGroup[1] == true) {
				StartCoroutine(FireGun());
				StartCoroutine(ConstantFireTimer());
				StartCoroutine(triggerHold());
			}
		
			else audio.PlayOneShot(emptyClick);
			
			GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
		}		
	}
	
	/// <summary>
	/// Repeats at one shot per 0.1 game seconds, about ten per second at normal speed, and only
	/// while the press that started the chain has not been released.
	/// </summary>
	public virtual IEnumerator  ConstantFireTimer (){
		yield return new WaitForSeconds(0.1f);
		if (triggerTapReference == currentTapReference) CheckAutoFire();
	}
	
	/// <summary>
	/// Each repeat schedules the next timer, so the chain runs until release or until box 1 is no
	/// longer chambered, which gives one empty click and no further timer.
	/// </summary>
	public virtual void  CheckAutoFire (){
		if (triggerHeldDown == true && isFiring == false && lidOpen == false) {
			if (chamberedGroup[1] == true) {
				StartCoroutine(FireGun());
				StartCoroutine(ConstantFireTimer());
			}
			
			else audio.PlayOneShot(emptyClick);
		}	
	}
	
	public virtual void  CheckReloadButton (){
		if (GUIControlReload.guiTexture.HitTest (fingerPos)) {
			
			Debug.Log ("Touched Reload");
			cameraControlScript.SetNavigate(false);
			// Reload is refused while busy, in sights view, or while a reload is already running.
			if (isBusy == false && sightsViewActive == false && autoReloading == false) {
		 		StartCoroutine(Reload());
			}
		}
	}
	
	/// <summary>
	/// Drops and shows a fresh ammo box, then after 0.75 s in total marks the new ammo as onscreen
	/// and the chain as unloaded, and enables the ammo control.
	/// </summary>
	public virtual IEnumerator  GetNewAmmo (){
		audio.PlayOneShot(ammoBoxDrop);
		yield return new WaitForSeconds(0.25f);
		gunBody.animation.Play("Appear");
		clipIndicator.guiTexture.enabled = true;
		yield return new WaitForSeconds(0.5f);
		ammoOnscreen = false;
		newAmmoOnscreen = true;
		ammoControlCollider.active = true;
		ammoChainLoaded = false;
		newAmmoTouchedOnce = false;
	}
	
	/// <summary>
	/// After 0.5 s, disables the tilt and lid colliders and sets the chain to unattached and
	/// needing feed, which starts Update's chain feed.
	/// </summary>
	public virtual IEnumerator  AttachAmmo (){
		Debug.Log ("Attaching Ammo");
		ammoAttaching = true;
		newAmmoOnscreen = false;
		ammoOnscreen = true;
		yield return new WaitForSeconds(0.1f);
		audio.PlayOneShot (ammoBoxAttach);
		yield return new WaitForSeconds(0.4f);
		ammoNeedsGuiding = true;
		ammoControlTouched = false;
		tiltControlCollider.active = false;
		lidControlCollider.active = false;
		ammoAttaching = false;
		ammoChainAttached = false;
		ammoChainNeedsFeeding = true;
	}
	
	/// <summary>
	/// Completes chain attachment: it refills every counter to 250, re-enables the tilt, lid and
	/// ammo colliders, and chambers the gun.
	/// </summary>
	public virtual void  AttachAmmoChain (){
		ammoNeedsGuiding = false;
		ammoChainAttached = true;
		audio.PlayOneShot(ammoChainAttach);
		ammo = 250;
		ammoGroup[1] = 250;
		ammoGroup[2] = 250;
		ammoGroup[3] = 250;
		ammoGroup[4] = 250;
		tiltControlCollider.active = true;
		lidControlCollider.active = true;
		ammoControlCollider.active = true;
		newAmmoOnscreen = false;
		ammoOnscreen = true;
		chambered = true;
		ammoChainIsWaiting = false;
	}

	/// <summary>
	/// Timeline: the box is flagged as animating and detached at once. Removal swipes reopen after
	/// 0.4 s, the drop sound plays at 0.6 s, the box reappears at 1.0 s, and at 1.5 s it is flagged
	/// onscreen and ready to attach.
	/// </summary>
	public virtual IEnumerator  RemoveAmmoBox ( int ammoBoxReference  ){
		ammoBoxRemoveDelay = true;
		ammoBoxControlTouched = false;
		ammoBoxAnimatingGroup[ammoBoxReference] = 1;
		ammoBoxAttachedGroup[ammoBoxReference] = 0;
		ammoChainAttachedGroup[ammoBoxReference] = 0;
		
		// Box 1 carries the ammo chain, so removing it hides every chain frame.
		if (ammoBoxReference == 1) {
			foreach (GameObject item in ammoChainLoopFrames) {
				item.renderer.enabled = false;
			}
			
			foreach (GameObject item in ammoChainRunoutFrames) {
				item.renderer.enabled = false;
			}
			
			foreach (GameObject item in ammoChainLoadFrames) {
				item.renderer.enabled = false;
			}
		}
		
		ammoBoxGroup[ammoBoxReference].animation.Play("Remove");
		
		yield return new WaitForSeconds(0.4f);
		ammoBoxRemoveDelay = false;
		yield return new WaitForSeconds(0.2f);
		audio.PlayOneShot(ammoBoxDrop);
		yield return new WaitForSeconds(0.4f);
		ammoBoxGroup[ammoBoxReference].animation.Play("Appear");
		yield return new WaitForSeconds(0.5f);
		ammoBoxAnimatingGroup[ammoBoxReference] = 0;
		ammoBoxOnscreenGroup[ammoBoxReference] = 1;
		// Manual chain loading restarts from frame 0 after any removal.
		ammoChainLoadingReference = 0;
	}
	
	public virtual IEnumerator  AttachAmmoBox (  int ammoBoxReference ,   bool moveIntoPosition  ){
		
		if (moveIntoPosition == true) {
			ammoBoxAnimatingGroup[ammoBoxReference] = 1;
			ammoBoxGroup[ammoBoxReference].animation.Play("Attach");
			yield return new WaitForSeconds(0.5f);
			audio.PlayOneShot (ammoBoxAttach);
			yield return new WaitForSeconds(0.35f);
			ammoBoxAnimatingGroup[ammoBoxReference] = 0;
			ammoBoxAttachedGroup[ammoBoxReference] = 1;
			ammoBoxOnscreenGroup[ammoBoxReference] = 0;
			ammoBoxControlColliderTransform.position = ammoBoxControlColliderOriginalPosition;
			ammoBoxControlColliderTransform.localEulerAngles = Vector3.zero;
			ammoBoxControlColliderTransform.parent = controlParent;
		}
		
		else {
			ammoBoxAnimatingGroup[ammoBoxReference] = 1;
			ammoBoxGroup[ammoBoxReference].animation.Play("AttachShort");
			audio.PlayOneShot (ammoBoxAttach);
			yield return new WaitForSeconds(0.35f);
			ammoBoxAnimatingGroup[ammoBoxReference] = 0;
			ammoBoxAttachedGroup[ammoBoxReference] = 1;
			ammoBoxOnscreenGroup[ammoBoxReference] = 0;
			ammoBoxControlColliderTransform.position = ammoBoxControlColliderOriginalPosition;
			ammoBoxControlColliderTransform.localEulerAngles = Vector3.zero;
			ammoBoxControlColliderTransform.parent = controlParent;
		}
	}
	
	/// <summary>
	/// Removes attached boxes in the order 4, 3, 2, 1 with random 0.1 to 0.3 s gaps, then
	/// reattaches them in the same order. The boxes are usually still mid-removal at the onscreen
	/// check, so the autoReloadDelay branch waits first; only boxes that were already all onscreen
	/// reattach at once.
	/// </summary>
	public virtual IEnumerator  Reload (){
		
		bool localChambered = true;
		
		autoReloading = true;
		if (ammoBoxAttachedGroup[4] == 1) {
			StartCoroutine(RemoveAmmoBox(4));
			yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));
		}
		
		if (ammoBoxAttachedGroup[3] == 1) {
			StartCoroutine(RemoveAmmoBox(3));
			yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));
		}
		
		if (ammoBoxAttachedGroup[2] == 1) {	
			StartCoroutine(RemoveAmmoBox(2));
			yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));
		}
		
		if (ammoBoxAttachedGroup[1] == 1) {
			StartCoroutine(RemoveAmmoBox(1));
			yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));
		}
		
		if (ammoBoxOnscreenGroup[1] == 1 && ammoBoxOnscreenGroup[2] == 1 && ammoBoxOnscreenGroup[3] == 1 && ammoBoxOnscreenGroup[4] == 1) {
			StartCoroutine(AttachAmmoBox(4, true));
			yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));
			StartCoroutine(AttachAmmoBox(3, true));
			yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));
			StartCoroutine(AttachAmmoBox(2, true));
			yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));
			StartCoroutine(AttachAmmoBox(1, true));
			yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));	
		}
		
		else {
			yield return new WaitForSeconds(autoReloadDelay);
			StartCoroutine(AttachAmmoBox(4, true));
			yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));
			StartCoroutine(AttachAmmoBox(3, true));
			yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));
			StartCoroutine(AttachAmmoBox(2, true));
			yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));
			StartCoroutine(AttachAmmoBox(1, true));
			yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));
		}

		yield return new WaitForSeconds(autoReloadDelay2);
		
		// Plays the 23 chain-load frames (indices 0 to 22) at 32 ms each, about 0.74 s, hiding the
		// previous frame each time, then leaves the loop frame showing.
		for (int frameRef = 0; frameRef < 23; frameRef++)
		{
			if (frameRef > 0) ammoChainLoadFrames[frameRef - 1].renderer.enabled = false;
			ammoChainLoadFrames[frameRef].renderer.enabled = true;
			yield return new WaitForSeconds(0.032f);
		}
		
		ammoChainAttachedGroup[1] = 1;
		audio.PlayOneShot(ammoChainAttach);
		ammoChainLoadFrames[22].renderer.enabled = false;
		ammoChainLoopFrames[0].renderer.enabled = true;
		
		ammo = 250;
		ammoGroup[1] = 250;
		ammoGroup[2] = 250;
		ammoGroup[3] = 250;
		ammoGroup[4] = 250;
		newAmmoOnscreen = false;
		ammoOnscreen = true;
		ammoNeedsGuiding = false;
		autoReloading = false;
		// localChambered is always true, so this only tests whether box 1 is chambered: step 2 if
		// it is, step 1 if not.
		if (chamberedGroup[1] == localChambered) TutorialStep(2); else TutorialStep(1);
		
		ammoChainIsWaiting = false;
	}
	
	/// <summary>
	/// Refills every counter to 250 and restarts the bump animation that matches the top-lock
	/// state. Rewind makes a repeated bump play from the start.
	/// </summary>
	public virtual IEnumerator  Bump (){
		ammo = 250;
		ammoGroup[1] = 250;
		ammoGroup[2] = 250;
		ammoGroup[3] = 250;
		ammoGroup[4] = 250;
		
		audio.PlayOneShot(reload3);
		
		Debug.Log ("Bumped");
		if (!topLock) {
			gunBody.animation.Rewind("Bump");
			gunBody.animation.Play("Bump");
		}
		
		else {
			gunBody.animation.Rewind("BumpToplock");
			gunBody.animation.Play("BumpToplock");
		}
		
yield return new WaitForSeconds(0.3f);
	}
	
	/// <summary>
	/// Raycasts up to 5 units from the touch. TriggerControl fires only when box 1 is chambered,
	/// while ADSTriggerControl checks the single chambered flag; otherwise both behave like the
	/// fire button.
	/// </summary>
	public virtual void  CheckColliders (){
		if (isFiring == false) {
			
			// Fire Gun if Screen is Touched
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
       		RaycastHit hit = new RaycastHit();

        	if (Physics.Raycast(ray, out hit, 5)) {
           		 Transform hitTransform = hit.transform as Transform;
		   		 if (hit.collider.name == "TriggerControl") {
		   		 	triggerHeldDown = true;
		   		 	triggerTouched = true;
		   		 	Debug.Log ("Player Touched the trigger");
		   		 	cameraControlScript.SetNavigate(false);
		   		 
		   		 	if (autoFireHold == false) currentTapReference = triggerTapReference;
		   		 	
		   		 	if (isBusy == false && isFiring == false && lidOpen == false) {
			   		 	if (chamberedGroup[1] == true) {
			   		 		
			   		 		StartCoroutine(FireGun());
			   		 		StartCoroutine(ConstantFireTimer());
			   		 		
			   		 		if (unlimitedAmmo == true && needsBump == true) chambered = false;
			   		 		
			   		 		StartCoroutine(triggerHold());	
			   		 	}
			   		 	
			   		 	else audio.PlayOneShot(emptyClick);
		   		 	}
		 		 }
		 		 
		 		 if (hit.collider.name == "ADSTriggerControl") {
		   		 	triggerHeldDown = true;
		   		 	firingFromADS = true;
		   		 	Debug.Log ("Player Touched the trigger");
		   		 	cameraControlScript.SetNavigate(false);
		   		 
		   		 	if (autoFireHold == false) currentTapReference = triggerTapReference;
		   		 	
		   		 	if (isBusy == false && isFiring == false && lidOpen == false) {
			   		 	if (chambered == true) {
			   		 		
			   		 		StartCoroutine(FireGun());
			   		 		StartCoroutine(ConstantFireTimer());
			   		 		
			   		 		if (unlimitedAmmo == true && needsBump == true) chambered = false;
			   		 		
			   		 		StartCoroutine(triggerHold());	
			   		 	}
			   		 	
			   		 	else audio.PlayOneShot(emptyClick);
		   		 	}
		 		 }
		   	}
		}
	}
	
	public virtual IEnumerator  FireGun (){

		if (isTutorialOn && !firstBulletFired) {
			firstBulletFired = false;
			StartCoroutine(FadeOut(TutorialTrigger));
		}

		// Restarts the fire animation from frame 0 on every shot, so rapid fire does not wait for
		// the previous cycle.
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		
		// A box whose count is exactly 1 is unchambered before its count drops. Example: at 1
		// round, box 1 is unchambered and its count falls to 0, so the next press clicks empty.
		// With unlimited ammo the counts stay put.
		if (ammoGroup[1] == 1) chamberedGroup[1] = false;
		if (ammoGroup[2] == 1) chamberedGroup[2] = false;
		if (ammoGroup[3] == 1) chamberedGroup[3] = false;
		if (ammoGroup[4] == 1) chamberedGroup[4] = false;
		
		if (ammoGroup[1] > 0 && unlimitedAmmo == false) ammoGroup[1] = ammoGroup[1] - 1;
		if (ammoGroup[2] > 0 && unlimitedAmmo == false) ammoGroup[2] = ammoGroup[2] - 1;
		if (ammoGroup[3] > 0 && unlimitedAmmo == false) ammoGroup[3] = ammoGroup[3] - 1;
		if (ammoGroup[4] > 0 && unlimitedAmmo == false) ammoGroup[4] = ammoGroup[4] - 1;
		StartCoroutine(triggerHold());
		
		// A projectile launches only while the gun is not tilted below -3.5 degrees.
		if (tiltControlAdjustedOffset > -3.5f) StartCoroutine(FireGrenade());
		
		UpdateClip();
		
		// With the chain on box 1, more than 9 rounds animate the belt; 9 or fewer show the
		// run-out frame for that count.
		if (sightsViewActive == false) { 
			if (ammoChainAttachedGroup[1] == 1) {
				if (ammoGroup[1] > 9) StartCoroutine(AdvanceBullets());
				else ShowRunOutAmmo(ammoGroup[1]);
			}
		}
		Flash();
		
		// Ejects one shell per attached box that still has rounds, one per frame, so up to four
		// shells leave on successive frames.
		if (sightsViewActive == false) {
			if (ammoGroup[1] > 0 && ammoBoxAttachedGroup[1] == 1) StartCoroutine(EjectShell());
			yield return null;
			if (ammoGroup[2] > 0 && ammoBoxAttachedGroup[2] == 1) StartCoroutine(EjectShell());
			yield return null;
			if (ammoGroup[3] > 0 && ammoBoxAttachedGroup[3] == 1) StartCoroutine(EjectShell());
			yield return null;
			if (ammoGroup[4] > 0 && ammoBoxAttachedGroup[4] == 1) StartCoroutine(EjectShell());
			yield return null;
		}
	}
	
	/// <summary>
	/// Spawns the projectile hidden and parented to fireGrenadeParent. grenadeLaunched stays true
	/// for one second, which is the window ToggleFollowMode uses to swing the camera.
	/// </summary>
	public virtual IEnumerator  FireGrenade (){
		grenadeLaunched = true;
		GameObject grenade = null;
		Quaternion sightsViewDirection = new Quaternion();
		Vector3 sightsViewVector = new Vector3();
		
		if (sightsViewActive) {
			sightsViewDirection = sightsView.transform.rotation;
			sightsViewVector = cameraTransform.localEulerAngles;
			grenade = GameObject.Instantiate(FireGrenadePrefab, sightsView.transform.position + sightsViewBoltOffset, fireGrenadeParent.rotation) as GameObject;
			grenade.renderer.enabled = false;
		}
		
		else {
			grenade = GameObject.Instantiate(FireGrenadePrefab, fireGrenadeParent.position, fireGrenadeParent.rotation) as GameObject;
			grenade.renderer.enabled = false;
		}
		
		FindBricksTrigger bricksScript = grenade.GetComponent(typeof(FindBricksTrigger)) as FindBricksTrigger;
		// Projectile physics are disabled unless the shot is being followed or comes from sights
		// view.
		if (!followingGrenade && !sightsViewActive) bricksScript.disablePhysics = true;
		
		grenade.transform.parent = fireGrenadeParent;
		
		// Outside sights view the force is 380 times a random 1 to 1.15 forward, a random -10 to
		// 26 up and -18 to 18 sideways, all doubled in slow motion. Example: draws of 1.1, 2 and
		// -1 give (418, 20, -10).
		float randomVelocityMultiplier = Random.Range(1.0f,1.15f);
		float randomHeightMultiplier = Random.Range(-1.0f,2.6f);
		float randomSideMultiplier = Random.Range(-1.8f, 1.8f);
		
		if (sightsViewActive == true) randomHeightMultiplier = 1.0f;
		
		Vector3 forceDirection = new Vector3();
		// In sights view the shot aims along the line from the sight point (plus offsets) toward
		// the camera target, normalised and scaled by 380, or 760 in slow motion, and the
		// projectile is rolled to match the camera's yaw.
		forceDirection = -( (sightsView.transform.position + sightsViewBoltOffset) - cameraTargetTransform.position + sightsViewForceOffset);
		forceDirection.Normalize();
		
		if (sightsViewActive == true) {
			grenade.transform.localEulerAngles = new Vector3(0,0, 90.5f - cameraTransform.localEulerAngles.y);
		
			if (isSlowMo == false) grenade.rigidbody.AddForce (380 * forceDirection);
			else grenade.rigidbody.AddForce (760 * forceDirection);
		}		
		
		else {
			if (isSlowMo == false) grenade.rigidbody.AddForce(new Vector3((380) * randomVelocityMultiplier,randomHeightMultiplier * 10,randomSideMultiplier * 10));
			else grenade.rigidbody.AddForce(new Vector3((760) * randomVelocityMultiplier,randomHeightMultiplier * 20,randomSideMultiplier * 20));
		}
		
		// Following a shot first drops out of sights view and restores the parts of the current
		// side, then turns the camera to 58 or 120 degrees with the follow offset that Update adds
		// to its x.
		if (followingGrenade && !zoomedIn) {
			
			if (sightsViewActive == true) {
				sightsViewActive = false;
				ammoBoxAttachControlCollider.active = true;
				ammoBoxControlCollider.active = true;
				sightsView.renderer.enabled = false;
				ADSViewGUI.guiTexture.texture = ADSViewInactiveTexture;
				
				if (viewNormal) {
					gunFront.renderer.enabled = true;
					tripod.renderer.enabled = true;
					cockingHandle.renderer.enabled = true;
					receiver.renderer.enabled = true;
					ammoBoxHolder.renderer.enabled = true;
					wheel.renderer.enabled = true;
					wheelStick.renderer.enabled = true;
					
					gunBodyBehind.renderer.enabled = true;
					ammoBox1.renderer.enabled = true;
					ammoBox2.renderer.enabled = true;
					ammoBox3.renderer.enabled = true;
					ammoBox4.renderer.enabled = true;
					frontAmmoHolder.renderer.enabled = true;
					frontAmmoHolderBack.renderer.enabled = true;
					handle.renderer.enabled = true;
					if(ammoGroup[1] > 9) ammoChainLoopFrames[0].renderer.enabled = true; else ShowRunOutAmmo(ammoGroup[1]);
					}
					
				else {
					gunBack.renderer.enabled = true;
					tripodOtherSide.renderer.enabled = true;
					gunFront.renderer.enabled = false;
					tripodOtherSide.renderer.enabled = true;
					
					gunBodyBehind.renderer.enabled = true;
					ammoBox1.renderer.enabled = true;
					ammoBox2.renderer.enabled = true;
					ammoBox3.renderer.enabled = true;
					ammoBox4.renderer.enabled = true;
					receiverOtherSide.renderer.enabled = true;
					ammoBoxHolderOtherSide.renderer.enabled = true;
					handleOtherSide.renderer.enabled = true;
					wheelStickOtherSide.renderer.enabled = true;
					wheelOtherSide.renderer.enabled = true;
					if (ammoGroup[1] > 9) ammoChainLoopFrames[0].renderer.enabled = true; else ShowRunOutAmmo(ammoGroup[1]);
				}
			
				calibrateGUI.guiTexture.enabled = false;
				otherSideGUI.guiTexture.enabled = true;
				for (int i = 0; i < muzzleSmokeGroupADS.Length; i++) muzzleSmokeGroupADS[i].ClearParticles();

			}
			cameraHasFollowed = true;
			if (viewNormal) {
				grenadeFollowOffset = 1.188f;
				mainCamera.transform.localEulerAngles = new Vector3(0,58,0);
			}

			else {
				grenadeFollowOffset = 1.188f;
				mainCamera.transform.localEulerAngles = new Vector3(0,120,0);
			}
		}
		
		// After each sights shot, nudges the target by a random amount within ±sightsOffsetRange
		// (default ±0.001) on y and z to add a small aim wander.
		if (sightsViewActive == true) {
			yield return new WaitForSeconds(0.016f);
			
			Vector2 offsetBorders = new Vector2(Random.Range(-sightsOffsetRange.x, sightsOffsetRange.x), Random.Range(-sightsOffsetRange.y,sightsOffsetRange.y));
			float newTargetY = cameraTargetTransform.localPosition.y + offsetBorders.y;
			Vector3 tempVector = cameraTargetTransform.localPosition;
			tempVector.y = newTargetY;
			cameraTargetTransform.localPosition = tempVector;
			
			float newTargetZ = cameraTargetTransform.localPosition.z + offsetBorders.x;
			Vector3 tempVectorZ = cameraTargetTransform.localPosition;
			tempVectorZ.z = newTargetZ;
			cameraTargetTransform.localPosition = tempVectorZ;
		}
		
		yield return new WaitForSeconds(1);
		grenadeLaunched = false;
	}
	
	public virtual IEnumerator  EjectShell (){
		
		GameObject ejectedBullet = null;
		// Random.Range(0, 3) on ints returns 0, 1 or 2, so one of the three shell prefabs is
		// always spawned.
		int ejectRef = Random.Range(0,3);
		float torque = Random.Range(torqueBounds.x,torqueBounds.y);	
		
		if (ejectRef == 0) ejectedBullet = GameObject.Instantiate(physicsShellPrefab,shellEjectParent.transform.position, shellEjectParent.transform.rotation) as GameObject;
		if (ejectRef == 1) ejectedBullet = GameObject.Instantiate(physicsShellPrefab2,shellEjectParent.transform.position, shellEjectParent.transform.rotation) as GameObject;
		if (ejectRef == 2) ejectedBullet = GameObject.Instantiate(physicsShellPrefab3,shellEjectParent.transform.position, shellEjectParent.transform.rotation) as GameObject;
		
		// Pushes the shell along its own up axis with a small random sideways jitter and spins it
		// about z by a torque within torqueBounds (-4 to 4 by default). Force, jitter and torque
		// double in slow motion.
		if(isSlowMo==false) {
			ejectedBullet.rigidbody.AddForce (ejectedBullet.transform.TransformDirection(Vector3.up) * ejectionSpeed + new Vector3(Random.Range(-0.04f,0.04f),0,0));
			ejectedBullet.rigidbody.AddTorque (new Vector3(0,0,torque));		
		}
		
		else {
			ejectedBullet.rigidbody.AddForce (ejectedBullet.transform.TransformDirection(Vector3.up) * ejectionSpeed * 2 + new Vector3(Random.Range(-0.08f,0.08f),0,0));
			ejectedBullet.rigidbody.AddTorque (new Vector3(0,0,torque * 2));
		}
		
		yield return new WaitForSeconds(0.3f);
	
		// The shell sound plays 0.3 s after ejection on the next pooled source. Example with three
		// sources: successive shells use 0, 1, 2, then 0 again.
		shellSoundMaker[shellSoundEmitter].Stop();
		shellSoundMaker[shellSoundEmitter].Play();
		shellSoundEmitter += 1;
		if (shellSoundEmitter == shellSoundMaker.Length) shellSoundEmitter = 0;
	}
	
	public virtual void  UpdateClip (){
	}
	
	/// <summary>
	/// Silenced shots play only the quiet clip, with no flash, smoke or pooled sound. Otherwise the
	/// flash animation restarts from index 0 in the view that is active, and the shot plays on the
	/// next source in the pool.
	/// </summary>
	public virtual void  Flash (){
	
		if (silenced) audio.PlayOneShot(silencedGunShot);
		
		else {
			if (!sightsViewActive) {
				newMuzzleFlash.active = true;
				newMuzzleAnimationScript.animationIndex = 0;
				StartCoroutine(EmitSmoke());
			}
			
			else {
				ADSMuzzleFlash.active = true;
				ADSMuzzleFlashAnimationScript.animationIndex = 0;
				StartCoroutine(EmitSmokeADS());
				StartCoroutine(RecoilSights());
			}
			
			soundMaker[soundEmitter].Stop();
			soundMaker[soundEmitter].Play();
			soundEmitter += 1;
			if (soundEmitter == soundMaker.Length) soundEmitter = 0;
		}
	}
	
	/// <summary>
	/// Kicks the sights quad's x and y scale to 0.051, then to 0.0507, then back to 0.05 at 30 ms
	/// steps, a 2% pulse that ends at 0.05 whatever the starting scale was.
	/// </summary>
	public virtual IEnumerator  RecoilSights (){
		float recoilX = 0.051f; Vector3 recoilScale = ADSView.transform.localScale; recoilScale.x = recoilX; ADSView.transform.localScale = recoilScale;
		float recoilY = 0.051f; recoilScale = ADSView.transform.localScale; recoilScale.y = recoilY; ADSView.transform.localScale = recoilScale;
		yield return new WaitForSeconds(0.030f);

		recoilX = 0.0507f; recoilScale = ADSView.transform.localScale; recoilScale.x = recoilX; ADSView.transform.localScale = recoilScale;
		recoilY = 0.0507f; recoilScale = ADSView.transform.localScale; recoilScale.y = recoilY; ADSView.transform.localScale = recoilScale;
		yield return new WaitForSeconds(0.030f);
		
		recoilX = 0.0500f; recoilScale = ADSView.transform.localScale; recoilScale.x = recoilX; ADSView.transform.localScale = recoilScale;
		recoilY = 0.0500f; recoilScale = ADSView.transform.localScale; recoilScale.y = recoilY; ADSView.transform.localScale = recoilScale;
	}
	
	/// <summary>
	/// Emits at full rate, then lowers maxEmission to 10, 5 and 2 at 0.75 s intervals, stops and
	/// resets it to 15 at 3.0 s, and frees the flag at 3.5 s. A shot during that run clears the
	/// existing particles instead of restarting the run.
	/// </summary>
	public virtual IEnumerator  EmitSmoke (){
		if (smokeEmitting == false) {
			smokeEmitting = true;
			foreach (ParticleEmitter muzzleSmoke in muzzleSmokeGroup) {
				muzzleSmoke.emit = true;
			}
			
			yield return new WaitForSeconds(0.75f);
			
			foreach (ParticleEmitter muzzleSmoke in muzzleSmokeGroup) {
				muzzleSmoke.maxEmission = 10;
			}
			
			yield return new WaitForSeconds(0.75f);
			
			foreach (ParticleEmitter muzzleSmoke in muzzleSmokeGroup) {
				muzzleSmoke.maxEmission = 5;
			}
			
			yield return new WaitForSeconds(0.75f);
			
			foreach (ParticleEmitter muzzleSmoke in muzzleSmokeGroup) {
				muzzleSmoke.maxEmission = 2;
			}
			
			yield return new WaitForSeconds(0.75f);
			
			foreach (ParticleEmitter muzzleSmoke in muzzleSmokeGroup) {
				muzzleSmoke.emit = false;
				muzzleSmoke.maxEmission = 15;
			}
			
			yield return new WaitForSeconds(0.5f);
			smokeEmitting = false;
		}
		
		else {
			
			foreach (ParticleEmitter muzzleSmoke in muzzleSmokeGroup) {
				muzzleSmoke.ClearParticles();
			}
		}
	}
	
	/// <summary>
	/// Same schedule for the sights-view emitters. smokeEmitting is shared with EmitSmoke, so a run
	/// in one view makes shots in the other clear particles instead.
	/// </summary>
	public virtual IEnumerator  EmitSmokeADS (){
		if (smokeEmitting == false) {
			smokeEmitting = true;
			foreach (ParticleEmitter muzzleSmoke in muzzleSmokeGroupADS) {
				muzzleSmoke.emit = true;
			}
			
			yield return new WaitForSeconds(0.75f);
			
			foreach (ParticleEmitter muzzleSmoke in muzzleSmokeGroupADS) {
				muzzleSmoke.maxEmission = 10;
			}
			
			yield return new WaitForSeconds(0.75f);
			
			foreach (ParticleEmitter muzzleSmoke in muzzleSmokeGroupADS) {
				muzzleSmoke.maxEmission = 5;
			}
			
			yield return new WaitForSeconds(0.75f);
			
			foreach (ParticleEmitter muzzleSmoke in muzzleSmokeGroupADS) {
				muzzleSmoke.maxEmission = 2;
			}
			
			yield return new WaitForSeconds(0.75f);
			
			foreach (ParticleEmitter muzzleSmoke in muzzleSmokeGroupADS) {
				muzzleSmoke.emit = false;
				muzzleSmoke.maxEmission = 15;
			}
			
			yield return new WaitForSeconds(0.5f);
			smokeEmitting = false;
		}
		
		else {
			
			foreach (ParticleEmitter muzzleSmoke in muzzleSmokeGroupADS) {
				muzzleSmoke.ClearParticles();
			}
		}
	}
	
	public virtual void  EjectBullet (){		
	}
	
	/// <summary>
	/// Holds isFiring for 0.05 s. Every trigger path checks it, so two presses in quick succession
	/// fire once.
	/// </summary>
	public virtual IEnumerator  triggerHold (){
		isFiring = true;
		yield return new WaitForSeconds(0.05f);
		isFiring = false;
	}
	
	/// <summary>
	/// Moves the belt one frame at a time at 33 ms per frame, hiding the current frame and showing
	/// the next, and wraps to frame 0 at the end. Example with three frames: 0 to 1, 1 to 2, 2 to
	/// 0, so the belt always finishes on frame 0.
	/// </summary>
	public virtual IEnumerator  AdvanceBullets (){
		int frameRef = 0;
		foreach (GameObject item in ammoChainLoopFrames) {
			item.renderer.enabled = false;
			
			frameRef++;
			
			if (frameRef > (ammoChainLoopFrames.Length - 1)) frameRef = 0;
			ammoChainLoopFrames[frameRef].renderer.enabled = true;
			
			yield return new WaitForSeconds(0.033f);
		}
	}
	
	/// <summary>
	/// Shows the run-out frame whose index equals the rounds left, so the array needs an entry at
	/// each count from 1 to 9. At 0 the tutorial moves to step 3 and box 1 is unchambered.
	/// </summary>
	public virtual void  ShowRunOutAmmo ( int ammoAmount  ){
		ammoChainLoopFrames[0].renderer.enabled = false;
		
		foreach (GameObject item in ammoChainRunoutFrames) {
			item.renderer.enabled = false;
		}
		
		if (ammoAmount > 0) ammoChainRunoutFrames[ammoAmount].renderer.enabled = true;
		
		else {
			TutorialStep(3);
			chamberedGroup[1] = false;
			ammoChainRunoutFrames[1].renderer.enabled = false;
		}
	}
	
	public virtual void  SlideTouch (){
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
       		RaycastHit hit = new RaycastHit();

        	if (Physics.Raycast(ray, out hit, 5)) {		    		 
		   		 if (hit.collider.name == "SlideControl" && sightsViewActive == false) {
		   		 	// The slide offset is taken from the first hit of a drag and cleared on
		   		 	// release, so the slide angle depends only on how far the finger has moved.
		   		 	if (slideOffsetCalc == false) {
		   		 		slideOffset = hit.point.x;
		   		 		slideOffsetCalc = true;
	   		 		}
			   		 
			   		 slideCalc = hit.point.x - slideOffset;
			   		 
		   		 	// Angle equals drag times slideMultiplier plus 153, clamped to 0..153.
		   		 	// Example: with slideMultiplier 1500, a drag of -0.1 gives 153 - 150 = 3, just
		   		 	// at the rear threshold below.
		   		 	float newSlideY = Mathf.Clamp(slideCalc * slideMultiplier + slideReturnRotation, 0, 153);
		   		 	Vector3 tempVector = cockingHandleTransform.localEulerAngles;
		   		 	tempVector.z = newSlideY;
		   		 	cockingHandleTransform.localEulerAngles = tempVector;
		   		 	
		   		 	// Passing below 3 degrees counts as fully back once per pull: it plays the
		   		 	// pull sound, chambers box 1 and advances the tutorial. It also moves the belt
		   		 	// when the box feeding this side has its chain attached and more than 9
		   		 	// rounds, or otherwise shows the run-out frame.
		   		 	if (cockingHandleTransform.localEulerAngles.z < 3 && hammerSoundHasTriggered == false) {
			   		 	hammerSoundHasTriggered = true;
			   		 	audio.PlayOneShot(pullBack);
		   		 		chambered = true;
			   		 	chamberedGroup[1] = true;
			   		 	if (ammoGroup[1] > 0) TutorialStep(2); else TutorialStep(3);
			   		 	
			   		 	if (ammoGroup[1] > 9) {
				   		 	if (viewNormal) {
					   		 	if (ammoChainAttachedGroup[1] == 1) StartCoroutine(AdvanceBullets());
				   		 	}
				   		 	
				   		 	else {
					   		 	if (ammoChainAttachedGroup[4] == 1) StartCoroutine(AdvanceBullets());
				   		 	}
			   		 	}
			   		 	
			   		 	else ShowRunOutAmmo(ammoGroup[1]);
		   		 	} 
		   		 	
		   		 	userSliding = true;
		   		 }
		   		 
		   		 // Tilt is ignored while switching sides, moving to or from sights, using the
		   		 // touch pad, or in sights view.
		   		 if (hit.collider.name == "TiltControl" && movingToOtherSide == false && movingToSightsView == false && touchPadInUse == false && sightsViewActive == false) {
		   		 	if (tiltControlTouched == false) {
		   		 		tiltControlOriginalPosition = hit.point.y;
			   		 	tiltControlOriginalPositionX = hit.point.x;
			   		 	tiltControlTouched = true;
		   		 	}
		   		 	
		   		 	if (zoomedIn == false) {	
			   		 	tiltControlCurrentPosition = hit.point.y;
			   		 	tiltControlOffset = tiltControlCurrentPosition - tiltControlOriginalPosition;
			   		 	// Scales vertical drag by 125 into degrees, and applies it only between
			   		 	// -65 and 10. Example: a drag 0.2 units down gives -25 degrees, which
			   		 	// Update eases back to level after release.
			   		 	tiltControlAdjustedOffset = tiltControlOffset * 125;
			   		 	if (tiltControlAdjustedOffset > -65 && tiltControlAdjustedOffset < 10) {
				   		 	float newTiltRotation = tiltControlAdjustedOffset;
				   		 	Vector3 tempVector = gunBodyTransform.localEulerAngles;
				   		 	tempVector.z = newTiltRotation;
				   		 	gunBodyTransform.localEulerAngles = tempVector;
			   		 	}
		   		 	}
		   		 }
		   		 
		   		 if (hit.collider.name == "AmmoBoxControl" && sightsViewActive == false) {
		   		 	if (ammoBoxControlTouched == false) {
		   		 		ammoBoxControlTouched = true;
		   		 		ammoBoxTouchPosition = hit.point;
		   		 	}
		   		 	
		   		 	// A swipe more than 0.05 units right of the first touch removes the
		   		 	// lowest-numbered attached box, provided that box is not already animating.
		   		 	// RemoveAmmoBox clears the touch flag, so a continued drag re-bases and needs
		   		 	// another 0.05 to take the next box.
		   		 	if (hit.point.x > ammoBoxTouchPosition.x + 0.05f && ammoBoxRemoveDelay == false) {
		   		 		if (ammoBoxAttachedGroup[1] == 1) {
		   		 			if (ammoBoxAnimatingGroup[1] == 0) StartCoroutine(RemoveAmmoBox(1));
		   		 		}
		   		 		
		   		 		else if (ammoBoxAttachedGroup[2] == 1) {
		   		 			if (ammoBoxAnimatingGroup[2] == 0) StartCoroutine(RemoveAmmoBox(2));
		   		 		}
		   		 		
		   		 		else if (ammoBoxAttachedGroup[3] == 1) {
		   		 			if (ammoBoxAnimatingGroup[3] == 0) StartCoroutine(RemoveAmmoBox(3));
		   		 		}
		   		 		
		   		 		else if (ammoBoxAttachedGroup[4] == 1) {
		   		 			if (ammoBoxAnimatingGroup[4] == 0) StartCoroutine(RemoveAmmoBox(4));
		   		 		}
		   		 	}
		   		 }
		   		 
		   		 if (hit.collider.name == "AmmoBoxAttachControl" && sightsViewActive == false) {
		   		 	if (ammoBoxAttachControlTouched == false) {
		   		 		ammoBoxAttachControlTouched = true;
		   		 		ammoBoxAttachTouchPosition = hit.point;
		   		 		
		   		 		// On first touch, picks the highest-numbered onscreen box (4 first), moves
		   		 		// the shared control collider onto it and parents it there, so the
		   		 		// collider follows the box under the finger. AttachAmmoBox later undoes
		   		 		// this.
		   		 		if (ammoBoxOnscreenGroup[4] == 1) {
			   		 		ammoBoxControlColliderTransform.position = ammoBox4.transform.position;
			   		 		ammoBoxAttachOriginalPosition = ammoBox4.transform.localPosition;
			   		 		ammoBoxControlColliderTransform.parent = ammoBox4.transform;
			   		 		ammoBoxAttachAnimatingReference = 4;
		   		 		}
		   		 		
		   		 		else if (ammoBoxOnscreenGroup[3] == 1) {
			   		 		ammoBoxControlColliderTransform.position = ammoBox3.transform.position;
			   		 		ammoBoxAttachOriginalPosition = ammoBox3.transform.localPosition;
			   		 		ammoBoxControlColliderTransform.parent = ammoBox3.transform;
			   		 		ammoBoxAttachAnimatingReference = 3;
		   		 		}
		   		 		
		   		 		else if (ammoBoxOnscreenGroup[2] == 1) {
			   		 		ammoBoxControlColliderTransform.position = ammoBox2.transform.position;
			   		 		ammoBoxAttachOriginalPosition = ammoBox2.transform.localPosition;
			   		 		ammoBoxControlColliderTransform.parent = ammoBox2.transform;
			   		 		ammoBoxAttachAnimatingReference = 2;
		   		 		}
		   		 		
		   		 		else if (ammoBoxOnscreenGroup[1] == 1) {
			   		 		ammoBoxControlColliderTransform.position = ammoBox1.transform.position;
			   		 		ammoBoxAttachOriginalPosition = ammoBox1.transform.localPosition;
			   		 		ammoBoxControlColliderTransform.parent = ammoBox1.transform;
			   		 		ammoBoxAttachAnimatingReference = 1;
		   		 		}
		   		 		
		   		 		else ammoBoxAttachAnimatingReference = 0;
		   		 	}

		   		 	
		   		 	if (ammoBoxAttachAnimatingReference > 0) {
			   		 	// The box follows the drag, and it attaches as soon as its local x exceeds
			   		 	// -1 with y within ±0.2, unless it is animating or already attached.
			   		 	// Example: a box resting at x -1.5 dragged 0.06 units left gets offset
			   		 	// +0.6, reaching -0.9, which attaches if the vertical drag stays within
			   		 	// ±0.02.
			   		 	ammoBoxAttachOffset = new Vector2(ammoBoxAttachTouchPosition.x - hit.point.x,hit.point.y - ammoBoxAttachTouchPosition.y) * ammoBoxAttachOffsetMultiplier;
			   		 	switch(ammoBoxAttachAnimatingReference) {
				   		 	
				   		 	case 1:
				   		 	ammoBox1Transform.localPosition = new Vector3(ammoBoxAttachOriginalPosition.x + ammoBoxAttachOffset.x,ammoBoxAttachOriginalPosition.y + ammoBoxAttachOffset.y,ammoBoxAttachOriginalPosition.z);
				   		 	if (ammoBox1Transform.localPosition.x > -1) {
				   		 		if (ammoBox1Transform.localPosition.y < 0.2f) {
				   		 			if (ammoBox1Transform.localPosition.y > -0.2f) {
						   		 		if (ammoBoxAnimatingGroup[1] == 0) {
						   		 			if (ammoBoxAttachedGroup[1] != 1) StartCoroutine(AttachAmmoBox(1,false));
						   		 		}
					   		 		}
					   		 	}
				   		 	}
				   		 	break;
				   		 	
				   		 	case 2:
				   		 	ammoBox2Transform.localPosition = new Vector3(ammoBoxAttachOriginalPosition.x + ammoBoxAttachOffset.x,ammoBoxAttachOriginalPosition.y + ammoBoxAttachOffset.y,ammoBoxAttachOriginalPosition.z);
				   		 	if (ammoBox2Transform.localPosition.x > -1) {
				   		 		if (ammoBox2Transform.localPosition.y < 0.2f) {
				   		 			if (ammoBox2Transform.localPosition.y > -0.2f) {
						   		 		if (ammoBoxAnimatingGroup[2] == 0) {
						   		 			if (ammoBoxAttachedGroup[2] != 1) StartCoroutine(AttachAmmoBox(2,false));
						   		 		}
					   		 		}
					   		 	}
				   		 	}
				   		 	break;
				   		 	
				   		 	case 3:
				   		 	ammoBox3Transform.localPosition = new Vector3(ammoBoxAttachOriginalPosition.x + ammoBoxAttachOffset.x,ammoBoxAttachOriginalPosition.y + ammoBoxAttachOffset.y,ammoBoxAttachOriginalPosition.z);
				   		 	if (ammoBox3Transform.localPosition.x > -1) {
				   		 		if (ammoBox3Transform.localPosition.y < 0.2f) {
				   		 			if (ammoBox3Transform.localPosition.y > -0.2f) {
						   		 		if (ammoBoxAnimatingGroup[3] == 0) {
						   		 			if (ammoBoxAttachedGroup[3] != 1) StartCoroutine(AttachAmmoBox(3,false));
						   		 		}
					   		 		}
					   		 	}
				   		 	}
				   		 	break;
				   		 	
				   		 	case 4:
				   		 	ammoBox4Transform.localPosition = new Vector3(ammoBoxAttachOriginalPosition.x + ammoBoxAttachOffset.x,ammoBoxAttachOriginalPosition.y + ammoBoxAttachOffset.y,ammoBoxAttachOriginalPosition.z);
				   		 	if (ammoBox4Transform.localPosition.x > -1) {
				   		 		if (ammoBox4Transform.localPosition.y < 0.2f) {
				   		 			if (ammoBox4Transform.localPosition.y > -0.2f) {
						   		 		if (ammoBoxAnimatingGroup[4] == 0) {
						   		 			if (ammoBoxAttachedGroup[4] != 1) StartCoroutine(AttachAmmoBox(4,false));
						   		 		}
					   		 		}
					   		 	}
				   		 	}
				   		 	break;
			   		 	}
		   		 	}
		   		 }
		   		 
		   		 // The chain can be stepped only when it is off box 1, on the normal side, with
		   		 // box 1 attached and no step pending. The lid, an attaching box and sights view
		   		 // all block it.
		   		 if (hit.collider.name == "AmmoControl" && lidControlTouched == false && ammoAttaching == false && sightsViewActive == false) {
		   		 	
		   		 	if (ammoControlTouched == false) {
		   		 		ammoControlTouched = true;
		   		 		ammoControlTouchPosition = hit.point;
		   		 	}
		   		 	
		   		 	if (ammoChainAttachedGroup[1] == 0) {	
		   		 		if (viewNormal) {
				   		 	if (ammoChainIsWaiting == false) {
					   		 	if (ammoBoxAttachedGroup[1] == 1) {
						   		 	// Each move beyond ammoChainMinimumMovement (0.01 units) from
						   		 	// the last base point is one step. Right or down steps back by
						   		 	// -1, left or up steps forward by +1, and x is tested before
						   		 	// y. Clearing the touch flag makes the next frame re-base, so
						   		 	// one long drag gives several steps.
						   		 	if (hit.point.x > ammoControlTouchPosition.x + ammoChainMinimumMovement) {
							   		 	ammoControlTouched = false;
							   		 	StartCoroutine(UpdateAmmoLoading(-1));
						   		 	}
						   		 	
						   		 	else if (hit.point.x < ammoControlTouchPosition.x - ammoChainMinimumMovement) {
							   		 	ammoControlTouched = false;
							   		 	StartCoroutine(UpdateAmmoLoading(+1));
						   		 	}
						   		 	
						   		 	else if (hit.point.y > ammoControlTouchPosition.y + ammoChainMinimumMovement) {
							   		 	ammoControlTouched = false;
							   		 	StartCoroutine(UpdateAmmoLoading(+1));
						   		 	}
						   		 	
						   		 	else if (hit.point.y < ammoControlTouchPosition.y - ammoChainMinimumMovement) {
							   		 	ammoControlTouched = false;
							   		 	StartCoroutine(UpdateAmmoLoading(-1));
						   		 	}
					   		 	}
				   		 	}
		   		 		}
		   		 	}
		   		}
		   	}
		}

	public virtual IEnumerator  UpdateAmmoLoading ( int byAmount  ){
		
		bool localChambered = true;
		
		ammoChainIsWaiting = true;
		ammoChainLoadingReference += byAmount;
		// Shows only the clamped frame. From reference 21, a +1 step shows frame 22, and the next
		// +1 reaches 23, which is past the last load frame, so the chain counts as attached.
		int localAmmoRef = Mathf.Clamp(ammoChainLoadingReference,0,23);
		foreach (GameObject item in ammoChainLoadFrames) {
			item.renderer.enabled = false;
		}
		
		if (localAmmoRef < 23) {
			ammoChainLoadFrames[localAmmoRef].renderer.enabled = true;
			yield return new WaitForSeconds(ammoChainDelay);
			ammoChainIsWaiting = false;
		}
		
		else {
			// Completing the chain refills box 1 to 250, refills boxes 2 to 4 only if they are
			// attached, and replaces the last load frame with the loop frame.
			ammoGroup[1] = 250;
			if (ammoBoxAttachedGroup[2] != 0) ammoGroup[2] = 250;
			if (ammoBoxAttachedGroup[3] != 0) ammoGroup[3] = 250;
			if (ammoBoxAttachedGroup[4] != 0) ammoGroup[4] = 250;
			
			ammoChainAttachedGroup[1] = 1;
			audio.PlayOneShot(ammoChainAttach);
			ammoChainLoadFrames[22].renderer.enabled = false;
			ammoChainLoopFrames[0].renderer.enabled = true;
		}
		
		if (chamberedGroup[1] == localChambered) TutorialStep(2); else TutorialStep(1);
		ammoChainIsWaiting = false;
	}
	
	/// <summary>
	/// Sets the tutorial text and places hints in screen-fraction coordinates, mirrored by side.
	/// Fades and the arrow animation run only while the tutorial is on; when it is off only the
	/// texture and positions change.
	/// </summary>
	public virtual void  TutorialStep ( int newStep  ){
		tutorialStep = newStep;
		
		switch(tutorialStep) {
			case 1:
			tutorialText.guiTexture.texture = tutorialStep1;
			if (viewNormal) {
				// On the normal side the arrow starts at x 0.395 and slides left to 0.269. On the
				// other side a negative x scale flips it, and it slides right from 0.597 to 0.712.
				TutorialArrow.transform.position = new Vector3(0.3950003f,0.6224656f,1);
				float newScaleX = 0.05875f;
				Vector3 tempVector = TutorialArrow.transform.localScale;
				tempVector.x = newScaleX;
				TutorialArrow.transform.localScale = tempVector;
				arrowDestination = 0.2690028f;
			}
			
			else {
				TutorialArrow.transform.position = new Vector3(0.5967875f,0.6224656f,1);
				float newScaleX = -0.05875f;
				Vector3 tempVector = TutorialArrow.transform.localScale;
				tempVector.x = newScaleX;
				TutorialArrow.transform.localScale = tempVector;
				arrowDestination = 0.7118741f;
			}
			if (isTutorialOn) {
				if(TutorialArrow.guiTexture.enabled == false) StartCoroutine(FadeIn(TutorialArrow));
				if(!arrowAnimating) StartCoroutine(AnimateArrow());
				
				if(TutorialTrigger.guiTexture.enabled) StartCoroutine(FadeOut(TutorialTrigger));
			}
			break;
			
			case 2:
			tutorialText.guiTexture.texture = tutorialStep2;
			if (viewNormal) TutorialTrigger.transform.position = new Vector3(0.2147244f,0.6317922f,1);
			else TutorialTrigger.transform.position = new Vector3(0.7810678f,0.6317922f,1);
			if (isTutorialOn) {
				if(TutorialArrow.guiTexture.enabled) StartCoroutine(FadeOut(TutorialArrow));
				// The trigger hint fades in only on the normal side, although its position is set
				// for both sides.
				if(!TutorialTrigger.guiTexture.enabled && viewNormal) StartCoroutine(FadeIn(TutorialTrigger));
			}	
			break;
			
			case 3:
			tutorialText.guiTexture.texture = tutorialStep3;
			if (isTutorialOn) {
				if (TutorialArrow.guiTexture.enabled) StartCoroutine(FadeOut(TutorialArrow));
				if (TutorialTrigger.guiTexture.enabled) StartCoroutine(FadeOut(TutorialTrigger));
			}
			break;
		}
	}
	
	// CROSS FADE FUNCTIONS
	public virtual IEnumerator  FadeIn ( GUITexture fadeIn  ){
		
		// Alpha rises from 0 to 0.5 in 0.025 steps, one per frame, about 20 frames. It is then set
		// to exactly 0.5, because the loop stops just short of that value.
		Color tempAlpha = fadeIn.color;
		tempAlpha.a = 0;
        fadeIn.color = tempAlpha;
        fadeIn.guiTexture.enabled = true;
		
		// fade in
		for (float f = 0; f < 0.5f; f += 0.025f) {
			float newAlpha = f;
			Color tempAlpha2 = fadeIn.color;
			tempAlpha2.a = newAlpha;
			fadeIn.color = tempAlpha2;
			yield return null;
		}
		
		float newAlpha2 = 0.5f;
		Color finalAlpha = fadeIn.color;
		finalAlpha.a = newAlpha2;
        fadeIn.color = finalAlpha;
	}
	
	public virtual IEnumerator  FadeOut ( GUITexture fadeOut  ){
		
		// Fades from 0.5 to 0 over about 20 frames and disables the texture. Alpha is then
		// restored to 0.5, so a later plain enable, as in AnimateArrow, shows the texture fully.
		for (float f = 0.5f; f > 0; f -= 0.025f) {
			float newAlpha = f;
			Color tempAlpha = fadeOut.color;
			tempAlpha.a = newAlpha;
			fadeOut.color = tempAlpha;
			yield return null;
		}
		
		fadeOut.guiTexture.enabled = false;
		
		float newAlpha2 = 0.5f;
		Color finalAlpha = fadeOut.color;
		finalAlpha.a = newAlpha2;
        fadeOut.color = finalAlpha;
	}
	
	/// <summary>
	/// Fetches the camera control and muzzle animation components and hides the normal muzzle
	/// flash. Start, Update and Flash use these references, so they must be set before those run.
	/// </summary>
	public virtual void  Main (){
		cameraControlScript = mainCamera.GetComponent(typeof(MaximM4CameraControl)) as MaximM4CameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
		ADSMuzzleFlashAnimationScript = ADSMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
	}
}
