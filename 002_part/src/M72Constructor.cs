/*
 * Runs a single-shot launcher scene. Awake finds the GUI objects and loads the button art, and
 * Start fixes screen orientation, gravity and time scale and caches where the slide, sight, camera
 * and missile rest. Each frame, Update eases the camera toward a spot picked by the follow, zoom,
 * perspective and side flags, and sends each mouse press to hit-test checks for the buttons or for
 * the settings panel. Dragging the slide past a threshold raises the sight and arms the shot. The
 * fire button, the trigger collider or a shake of the device then runs PrepFireGun, FireGun and
 * LaunchMissile to spawn a physics projectile, and MissileAppear plays the reload animation that
 * makes the next round ready. Coroutines share flags such as isBusy, isFiring, missileFiring and
 * movingToOtherSide, which keep actions from starting while another is under way.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class M72Constructor : MonoBehaviour{
	
	//Game Objects
	public GameObject gunBody;
	public GameObject perspective;
	public GameObject gunParent;
	public GameObject rearSlide;
	public GameObject rearSlideOS;
	public GameObject rearSlideCatch1;
	public GameObject rearSlideCatch2;
	public GameObject rearSlideCatch1OS;
	public GameObject rearSlideCatch2OS;
	public GameObject rearSight;
	public GameObject rearSightOS;
	public GameObject gunBack;
	public GameObject trigger;
	public GameObject safety;
	public GameObject bricks;
	public GameObject rigidBricks;
	public GameObject grenadeSmoke;
	/// <summary>
	/// Smoke emitters. Start parents these to gunBody, and EmitSmoke and SlowSmoke switch them on
	/// and off and set their velocity.
	/// </summary>
	public ParticleEmitter rearSmoke;
	public ParticleEmitter frontSmoke;
	public ParticleEmitter explosiveSmoke;
	public ParticleEmitter perspectiveSmoke;
	public ParticleEmitter frontExplosiveSmoke;
	public ParticleEmitter rubbleParticles;
	public GameObject flash;
	public BoxCollider missileBoxCollider;
	public Transform safetyTransform;
	
	//Camera Movement
	public bool perspectiveViewActive;
	public Vector3 perspectiveViewCameraPosition = new Vector3(-0.7897327f, 0.4277877f, -0.3813951f);
	/// <summary>
	/// Added to the raw accelerometer reading while aiming in perspective view. Calibrate writes
	/// only its x component.
	/// </summary>
	public Vector3 sightsCalibrationVector;
	public GameObject cameraTarget;
	/// <summary>
	/// The point the camera looks at in perspective view. FixedUpdate moves it by tilt within
	/// clamped local bounds, and LaunchMissile aims the projectile toward it.
	/// </summary>
	public Transform cameraTargetTransform;
	/// <summary>
	/// Scales the tilt step applied to cameraTargetTransform on each physics step.
	/// </summary>
	public float objspeed = 10f;
	public bool movingToPerspectiveView;
	/// <summary>
	/// Local position of the look target, cached at start and restored by Calibrate.
	/// </summary>
	public Vector3 cameraTargetReturnPosition;
	/// <summary>
	/// Added to the perspective sight's position to get the spawn point in perspective view, and
	/// also used in the aim direction.
	/// </summary>
	public Vector3 perspectiveViewBoltOffset;
	
	//Missiles
	public GameObject clipFull;
	/// <summary>
	/// Instantiated once per shot by LaunchMissile, which then adds a Rigidbody to the new
	/// instance.
	/// </summary>
	public GameObject FireGrenadePrefab;
	public Transform fireGrenadeParent;
	/// <summary>
	/// True while the sight view is shown. It switches FixedUpdate from shake detection to tilt
	/// aiming and selects which branch of the camera easing in Update runs.
	/// </summary>
	public bool perspectiveActive;
	public bool perspectiveFollow;
	/// <summary>
	/// Set by FireGun and cleared by MissileAppear. The camera follows the projectile only while
	/// this and followingGrenade are both true.
	/// </summary>
	public bool missileFired;
	public Vector3 mainCameraReturnPosition;
	/// <summary>
	/// Camera z target in perspective view on the normal side. The OS value below is the target on
	/// the other side.
	/// </summary>
	public float perspectiveZOffset = -0.172f;
	public float perspectiveZOffsetOS = -1.999f;
	public GameObject missile3D;
	public Transform missile3DTransform;
	/// <summary>
	/// Local rest position of missile3D, restored whenever a mode change removes its Rigidbody.
	/// </summary>
	public Vector3 missile3DReturnLocation;
	public ParticleEmitter missileSmoke;
	/// <summary>
	/// True from PrepFireGun until 1.1 s after launch. Fire paths check it, so a second shot can't
	/// start while one is in flight.
	/// </summary>
	public bool missileFiring;
	public GameObject wallV2;
	/// <summary>
	/// Set when the launch delay ends while the finger is still on the slide. The next mouse
	/// release then starts MissileAppear, so the reload isn't lost.
	/// </summary>
	public bool userStillSliding;

	//GUI
	public bool cameraFollowingMissile;
	public Camera mainCamera;
	/// <summary>
	/// Screen position of the latest press. Every Check method hit-tests against this value and not
	/// against the live mouse position.
	/// </summary>
	Vector3 fingerPos;
	/// <summary>
	/// Stays false until the first mouse release, which only sets it. The press that carried the
	/// player into the scene therefore triggers nothing.
	/// </summary>
	public bool firstTouch;
	
	//Settings Menus
	public GameObject otherSideGUI;
	public GameObject topMenuGUI;
	
		//Buttons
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
		public GameObject calibrateGUI;
		public GameObject ADSViewGUI;
		public Texture2D ADSActiveTexture;
		public Texture2D ADSInactiveTexture;
		
		//Settings
		public GameObject settingsMenuGUI;
		public GameObject accessoriesMenuGUI;
		
		//Slow-Mo
		public GameObject slowMoGUI;
		public Texture2D slowMo2DTexture;
		public Texture2D fastMo2DTexture;
		
		//Ammo
		public GameObject unlimitedAmmoGUI;
		public Texture2D unlimitedAmmoTexture;
		public Texture2D limitedAmmoTexture;
		
		//Stick
		public GameObject thumbstickControlGUI;
		public Texture2D regularControlTexture;
		public Texture2D invertedControlTexture;
		
		//Tutorial
		public GUITexture tutorialText;
		public Texture2D tutorialStep1;
		public Texture2D tutorialStep2;
		public Texture2D tutorialStep3;
		public Texture2D tutorialStep4;
		
		//Gameplay Indicators
		public GUITexture followIndicator;
		public Texture2D followYES;
		public Texture2D followNO;
		
		//Tutorial Objects
		public GUITexture TutorialArrow;
		public GUITexture TutorialTrigger;
		public GUITexture TutorialArrowVertical;
		public Texture2D slideDown;
		public Texture2D slideDownReverse;
		public bool arrowAnimating = false;
		public bool arrowAnimatingVertical = false;
		public float arrowDestination;
		public float arrowDestinationVertical;
		
		//Tutorial
		public Texture2D pilotNormal;
		public Texture2D pilotReverse;
		public Texture2D wheelNormal;
		public Texture2D wheelReverse;
		public Texture2D triggerNormal;
		public Texture2D triggerReverse;
		/// <summary>
		/// Current tutorial step. TutorialStep sets it, and the arrow coroutines loop only while it
		/// keeps the value they started with.
		/// </summary>
		public int tutorialStep = 1;
		public bool isTutorialOn = false;
		public bool firstBulletFired;
		public bool tempObjectsShowing;
	
		//Accessories
		
		//Silencer
		public GUITexture silencerAttachedGUI;
		public Texture2D silencerAttachedTexture;
		public Texture2D silencerDetachedTexture;
		
		//Fire Mode
		public GUITexture fireModeGUI;
		public Texture2D autoFireTexture;
		public Texture2D round3Texture;
		
		//Knife
		public GUITexture knifeAttachedGUI;
	
	//System
	public Transform cameraTransform;
	
		//Buttons
		public GUITexture perspectiveButton;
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
		
		//Swipe
		private int downX;
		private int downY;
		private int upX;
		private int upY;
		private int mouseX;
		private int mouseY;
		public float speed = 5.0f;
		public Vector3 swipeVector = Vector3.zero;
		public float deceleration = 0.8f;
		private float touch1;
		private float touch2;
		private float touch3;
		
	//Audio
	public AudioClip gunShot;
	public AudioClip loopSound;
	public AudioClip loopEnd;
	public AudioClip emptyClick;
	public AudioClip wheel1;
	public AudioClip wheel2;
	public AudioClip wheel3;
	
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
	
	public AudioClip shootSlowMo;
	
	//Triggers
	public bool triggerHeldDown;
	public bool autoFireHold;
	
	//Number Triggers
	public bool is3Round;
	
	//Window Triggers
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	
	public bool isSwiping;
	public bool isFiring;
	public bool isBusy;
	public bool userSliding;
	public bool triggerSliding;
	public bool slideOffsetCalc;
	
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
	/// x offset added to the camera's follow targets. FireGun and ToggleFollowMode set it per side,
	/// and a release in fire position or leaving follow mode sets it back to 0.
	/// </summary>
	public float grenadeFollowOffset;
	public float smoothing = 25.0f;
	/// <summary>
	/// True once the camera has started chasing a shot. Perspective toggling and calibration are
	/// refused while it is set.
	/// </summary>
	public bool cameraHasFollowed;
	
	
	//Missile
	public bool missileTouched;
	public Vector3 missileOriginal;
	public Vector3 missileCurrent;
    public Vector3 missileOffset;
	public Vector3 missileReturnLocation;
	public Vector3 missileLeftLocation;
	
	public bool specialZoomInitiated;
	
	public bool missileInBarrel;
	public bool missileInFirePosition;
	public float missileAcceleration;
	public float missileSpeed;
	public bool missileLaunched;
	public bool missileSlideSoundPlayed;
	
	public bool grenadeLaunched;
	
	//Safety
	public bool safetyTouched;
	public float safetyOriginal;
	/// <summary>
	/// Starts true. No shown method changes it.
	/// </summary>
	public bool safetyOn = true;
	
	//Zoom
	public bool zooming;
	public bool zoomedIn;
	public bool zoomedOut;
	public bool specialZoom;
	public bool isSlowMo;
	
	//Trigger & Wheel
	public bool wheelTopTouched;
	public bool wheelBottomTouched;
	public bool triggerOffsetCalc;
	public bool hammerSoundHasTriggered;
	public bool needsBump;
	public bool topLock;
	
	//Slow Mo
	public bool movingToOtherSide;
	
	
	//M72's
	public bool viewNormal = true;
	/// <summary>
	/// z offset added to originalCameraPosition. It is 0 on the normal side and 3.4 (1.62 + 1.78)
	/// on the other side, and it is held at 1.62 for the first 0.25 s of a side change.
	/// </summary>
	public float viewDifferentOffset;
	/// <summary>
	/// Raises the camera by 0.175 during the first part of a side change and is 0 otherwise. This
	/// makes the camera hop over the launcher as it moves.
	/// </summary>
	public float viewHeightJumpOffset;
	
	
	//Sliding
	public float slideOffset;
	/// <summary>
	/// Slide x that the current drag asks for. It can go past the range the slide is actually moved
	/// to, and Update tests it against the arming thresholds.
	/// </summary>
	public float slideCalc;
	/// <summary>
	/// World x of the slide at rest, cached at start. It is the upper bound of the drag range.
	/// </summary>
	public float slideReturnPosition;
	public Vector3 absoluteSlideReturnPosition;
	/// <summary>
	/// True while the sight is up and the shot is armed. Every fire path needs it.
	/// </summary>
	public bool engagedGrenade;
	public Vector3 sightReturnPosition;
	
	/// <summary>
	/// Rounds loaded. Start, LimitAmmo and UpdateClip set it to 1, and Reload and CheckAutoFire
	/// lower it.
	/// </summary>
	public int ammo;
	public int zoomDirection;
	public int zoomPivot;
	public int triggerTapReference;
	public int currentTapReference;
	public int bulletsFired;
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	
	/// <summary>
	/// 1 at normal speed and 0.25 in slow motion. Easing rates are divided by it and wait times
	/// multiplied by it, so on-screen speed stays about the same after Time.timeScale changes.
	/// </summary>
	public float slowMoFactor;
	
	public float inputAcceleration;
	/// <summary>
	/// Low-pass filtered accelerometer axes, which FixedUpdate subtracts from each new reading to
	/// find sudden jerks.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	/// <summary>
	/// Time of the last detected shake, used for a 0.5 s cooldown.
	/// </summary>
	public float lastTime;
	
	public float topLockOffset;
	public float animationFrameTime;
	/// <summary>
	/// Alternates between 1 and 2 on each auto-fire tick. Ammo drops only on the ticks where it
	/// equals 1.
	/// </summary>
	public int ammoUpdateReference;
	public int pilotAnimationReference;
	public float valveRotationQuotient;
	
	public Vector3 originalCameraPosition;
	
	public float originalWheelTopTouchPosition;
	public float originalWheelBottomTouchPosition;
	
	//Script reference
	public M72CameraControl cameraControlScript;
	
	/// <summary>
	/// Looks up the camera control component on mainCamera. Start and most input handlers use
	/// cameraControlScript, so this lookup has to happen before them.
	/// </summary>
	public virtual void Main(){
		cameraControlScript = mainCamera.GetComponent(typeof(M72CameraControl)) as M72CameraControl;
	}
	
	//MARK: Pause
	
	public virtual void OnApplicationPause(bool paused) {
		// On pause, sets a 120000 ms session continuation window and ends the analytics session.
		// On resume, a new session is started.
		if(paused) {
			FlurryAndroid.setContinueSessionMillis(120000);
			FlurryAndroid.onEndSession();
		}
		else {
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
		}
	}
	
	//MARK: Awake
		
	public virtual void Awake () {
		// GameObject.Find matches these hierarchy paths exactly. A renamed object yields null, and
		// the guiTexture accesses in Start and the Check methods then fail.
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
		// Resources.Load reads these textures from a Resources folder by path without extension.
		// The casts turn them into the active and inactive art that the toggles swap between.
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
	
	//MARK: Start

	public virtual void Start () {
		// Physics.gravity is global, so every rigidbody in the scene, such as bricks knocked
		// loose, falls at 1 unit/s² instead of the default.
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		
		Physics.gravity = new Vector3(0, -1, 0);
		chambered = true;
		// Base position for all camera easing in Update. The side offsets are added to this value.
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.guiTexture.texture = fastMo2DTexture as Texture;
		ammo = 1;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		
		gunBody.animation.wrapMode = WrapMode.ClampForever;
		// Must run before the first drag, because SlideTouch measures from slideReturnPosition.
		cacheReturnPosition();
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		
		// GetFloat returns 0 when the key was never saved. Anything other than -1 therefore falls
		// to the regular branch, and a first launch uses regular control.
		float thumbDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		
		if(thumbDirection == -1)
		{
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture as Texture;
			regularThumbstick = false;
		}
		else
		{
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture as Texture;
			regularThumbstick = true;
		}
		
		slowMoFactor = 1;
		// Parenting the emitters to gunBody makes the smoke follow the launcher's animations.
		frontSmoke.transform.parent = gunBody.transform;
		rearSmoke.transform.parent = gunBody.transform;
		frontExplosiveSmoke.transform.parent = gunBody.transform;
		explosiveSmoke.transform.parent = gunBody.transform;
		
		// Start sets normal speed. SlowMo is the only shown method that lowers it, and the scene
		// exits reset it to 1.
		Time.timeScale = 1;
		slowMoFactor = 1;
	}
	
	//MARK: Cache Return
	
	public virtual void cacheReturnPosition(){
		// Stores the rest values that other code restores or measures from. The slide is cached
		// both as world x (used by SlideTouch) and as a local position.
		slideReturnPosition = rearSlide.transform.position.x;
		absoluteSlideReturnPosition = rearSlide.transform.localPosition;
		sightReturnPosition = rearSight.transform.position;
		mainCameraReturnPosition = mainCamera.transform.position;
		missile3DReturnLocation = missile3DTransform.localPosition;
		
		cameraTargetReturnPosition = cameraTargetTransform.localPosition;
	}
	
	//MARK: Fixed Update
	
	public virtual void FixedUpdate(){

		// Outside the sight view, the device is used as a shake detector. Each axis is smoothed as
		// 0.1 × new + 0.9 × old, and the jerk is how far the new reading is from that average.
		if(!perspectiveActive){
			myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
			myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
			myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
		
			var accelerationMagnitudeX = Input.acceleration.x - myAccelerometer1;
			var accelerationMagnitudeY = Input.acceleration.y - myAccelerometer2;
			var accelerationMagnitudeZ = Input.acceleration.z - myAccelerometer3;
		
			// Example: at rest with an average of 0, a reading of x = 2.5 moves the average to
			// 0.25. The jerk is 2.25, which passes the 2.2 threshold.
			var magnitude = Mathf.Sqrt(accelerationMagnitudeX * accelerationMagnitudeX + accelerationMagnitudeY * accelerationMagnitudeY + accelerationMagnitudeZ * accelerationMagnitudeZ);
			
			// The 0.5 s cooldown is restarted even when firing is blocked, so one long shake can't
			// fire again as soon as the block lifts.
			if (magnitude >= 2.2f && Time.time > lastTime + 0.5f){
				if(!needsBump && !isFiring && !isBusy){
					FireFromButton();
				}
				lastTime = Time.time;
			}
		}
		
		else if(!movingToPerspectiveView && !cameraHasFollowed){
			var direction = Vector3.zero;
			var inputVector = Input.acceleration;
			inputVector = sightsCalibrationVector + inputVector;
			direction.x = 0;
			direction.y = -inputVector.x;
			direction.z = inputVector.y;
			
			// Only vectors longer than 1 are normalized. Small tilts keep their size, so fine
			// aiming stays proportional.
			if (direction.sqrMagnitude > 1){
				direction.Normalize();
			}
			// Step = direction × fixedDeltaTime × objspeed. With a fixed step of 0.033 and
			// objspeed 10, a tilt of 0.3 moves the target about 0.099 units per step.
			direction *= Time.fixedDeltaTime;
			cameraTargetTransform.Translate(direction * objspeed);
			
			// Keeps the target within z −1.5..1.5 and y −1.02..1.1, so the view can't swing
			// outside the aiming area.
			var zLimit = Mathf.Clamp(cameraTargetTransform.localPosition.z, -1.5f, 1.5f);
			var cameraPositionInformationZ = cameraTargetTransform.localPosition;
			cameraPositionInformationZ.z = zLimit;
			cameraTargetTransform.localPosition = cameraPositionInformationZ;
				
			var pLimit = Mathf.Clamp(cameraTargetTransform.localPosition.y, -1.02f, 1.1f);
			var cameraPositionInformation = cameraTargetTransform.localPosition;
			cameraPositionInformation.y = pLimit;
			cameraTargetTransform.localPosition = cameraPositionInformation;
		
			cameraTransform.LookAt(cameraTargetTransform);
		}
	
	}
	
	//MARK: Update
		
	public virtual void Update () {
		
				//MARK: Grenade following cam
		
		if(!cameraFollowingMissile){
			// Camera easing. Each Lerp uses t = deltaTime × rate / slowMoFactor. At 60 fps and
			// rate 15, t is about 0.25. In slow motion deltaTime shrinks four-fold while the
			// divisor 0.25 multiplies t by four, so the camera moves at the same on-screen speed.
			if(!zoomedIn){
				if(!perspectiveActive){
					
					// While following a fired shot, the camera eases toward a fixed point shifted
					// along x by grenadeFollowOffset. The point's z is −5.63 on the normal side
					// and 4.543 on the other side.
					if(followingGrenade && missileFired){
						if(viewNormal){
							cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(grenadeFollowOffset, 0.476f, -5.63f), Time.deltaTime * 15 / slowMoFactor);
						}
						else{
							cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(grenadeFollowOffset, 0.429f, 4.543f), Time.deltaTime * 15 / slowMoFactor);
						}
					}
					
					else if(mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset, 0, viewDifferentOffset)){
						
						cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 15 / slowMoFactor);
					}
				}
				
				else{
					if(perspectiveActive && followingGrenade){
						if(!missileFired){
							// Only z is compared here, but the Lerp moves all three axes toward
							// the fixed sight position.
							if(mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset){
								if(viewNormal){
									cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(-0.04f, 0.4f, perspectiveZOffset), Time.deltaTime * 25 / slowMoFactor);
								}
								else{
									cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(-0.04f, 0.4f, perspectiveZOffsetOS), Time.deltaTime * 25 / slowMoFactor);
								}
							}
						}
						
						if(missileFired){
							if(viewNormal){
								cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(grenadeFollowOffset, 0.476f, -5.63f), Time.deltaTime * 15 / slowMoFactor);
							}
							
							else{
								cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(grenadeFollowOffset, 0.429f, 4.543f), Time.deltaTime * 15 / slowMoFactor);
							}
						}
					}
					
					if(perspectiveActive && !followingGrenade){
						if(mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset){
							if(viewNormal){
								cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(-0.04f, 0.4f, perspectiveZOffset), Time.deltaTime * 25 / slowMoFactor);
							}
							else{
								cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(-0.04f, 0.4f, perspectiveZOffsetOS), Time.deltaTime * 25 / slowMoFactor);
							}
						}
					}
				}
			}
			
			else{
				// When zoomed in and not in the sight view, only z is eased. x and y keep whatever
				// aim the zoomed camera has.
				if(!perspectiveActive && !followingGrenade){
					if(mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset){
						float zVelocityConstructor;
						var cameraPositionInformationConstructor = cameraTransform.position;
						cameraPositionInformationConstructor.z = zVelocityConstructor = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
						cameraTransform.position = cameraPositionInformationConstructor;
					}
				}
			
				if(perspectiveActive && followingGrenade && !perspectiveFollow){
					if(!missileFired){
							if(mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset){
								if(viewNormal){
									cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(-0.04f, 0.4f, perspectiveZOffset), Time.deltaTime * 25 / slowMoFactor);
								}
								else{
									cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(-0.04f, 0.4f, perspectiveZOffsetOS), Time.deltaTime * 25 / slowMoFactor);
								}
							}
						}
						
						if(missileFired){
							if(viewNormal){
								cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(grenadeFollowOffset, 0.476f, -5.63f), Time.deltaTime * 15 / slowMoFactor);
							}
							
							else{
								cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(grenadeFollowOffset, 0.429f, 4.543f), Time.deltaTime * 15 / slowMoFactor);
							}
						}
				}
				
				// perspectiveFollow is set when follow mode is turned on in the sight view. It
				// lets a fired shot be chased even while zoomed.
				if(missileFired && perspectiveFollow){
					if(viewNormal){
						cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(grenadeFollowOffset, 0.476f, -5.63f), Time.deltaTime * 15 / slowMoFactor);
					}
				
					else{
						cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(grenadeFollowOffset, 0.429f, 4.543f), Time.deltaTime * 15 / slowMoFactor);
					}
				}
				
				if(perspectiveActive && !followingGrenade){
						if(mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset){
							if(viewNormal){
								cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(-0.04f, 0.4f, perspectiveZOffset), Time.deltaTime * 25 / slowMoFactor);
							}
							else{
								cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(-0.04f, 0.4f, perspectiveZOffsetOS), Time.deltaTime * 25 / slowMoFactor);
							}
						}
				}
			}
		}
			
		//MARK: Key codes
			
		if(Input.GetKeyUp(KeyCode.Escape) && firstTouch){
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.033f;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		
		// The hardware menu key opens or closes settings the same way the on-screen button does.
		if(Input.GetKeyUp(KeyCode.Menu) && firstTouch){
			audio.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
		}
		
		//MARK: Automate Sight
			
		if(userSliding == true){
			if(slideCalc < -0.255f && !engagedGrenade){
				var slideCalcRelinquish = -0.256f;
				var slideCalcReattribution = rearSlide.transform.position;
				slideCalcReattribution.x = slideCalcRelinquish;
				rearSlide.transform.position = slideCalcReattribution;
				gunBody.animation.Play("sightUp");
				audio.PlayOneShot(safetySound);
				engagedGrenade = true;
				TutorialStep(2);
			}
				
			if(slideCalc > -0.254f && engagedGrenade == true){
				gunBody.animation.Play("sightDown");
				audio.PlayOneShot(safetySound);
				engagedGrenade = false;
				TutorialStep(1);
			}
		}
		
		//MARK: Raycast Input
		
		if(Input.GetMouseButtonDown(0) && firstTouch){
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			fingerPos = Input.mousePosition;
			
			if(!isSettingsMenu){
				CheckFollowMode();
				CheckTutorial();
				CheckOtherSide();
				CheckPerspective();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckColliders();
				if(perspectiveActive){
					CheckCalibrate();
				}
			}
			
			else if(isAccessoriesMenu){
				CheckSettings();
				CheckCloseSettings();
				CheckBackToGunSelection();
			}
			
			else{
				CheckSlowMo();
				CheckLimitedAmmo();
				CheckThumbstick();
				CheckCloseSettings();
				CheckSettings();
				CheckBackToGunSelection();
			}
		}
		
		//MARK: Mouse Up
		
		if(Input.GetMouseButtonUp(0)){
			if(firstTouch){
				triggerTapReference++;
				triggerHeldDown = false;
				bulletsFired = 0;
				StartCoroutine(AutoFireHold());
				wheelTopTouched = false;
				wheelBottomTouched = false;
				userSliding = false;
				slideOffsetCalc = false;
				
				// Finishes the reload that LaunchMissile put off because the finger was still on
				// the slide when its delay ended.
				if(userStillSliding == true){
					userStillSliding = false;
					StartCoroutine(MissileAppear());
				}
				
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI as Texture;
				
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
			
				//Throw out release missile
			
				if(!isSettingsMenu){
					// Releasing a held missile that sits in fire position clears the follow
					// offsets and the special zoom.
					if(missileTouched){
						missileTouched = false;
						if(missileInFirePosition){
							grenadeFollowOffset = 0;
							cameraControlScript.grenadeOffset = 0;
							specialZoom = false;
						}
					}
			
					safetyTouched = false;
				}
			}
			
			else{
				firstTouch = true;
			}
		}
		
		// While the button is held in play, the slide is updated every frame from the pointer.
		if(Input.GetMouseButton(0) && firstTouch){
			if(!isSettingsMenu){
				SlideTouch();
			}	
		}
	}
	
	//MARK: CheckBackToGunSelection
	
	public virtual void CheckBackToGunSelection(){
		// Leaves to gun selection through the Loading scene. Time scale and fixed step are reset
		// first so slow motion doesn't carry over.
		if(GUIControlSelectGun.guiTexture.HitTest(fingerPos)){
			Time.fixedDeltaTime = 0.033f;
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}
	
	//MARK: Zoom
	
	public virtual void CheckZoom(){
		// Ignored while a zoom is running, so two coroutines can't step the field of view at the
		// same time.
		if(GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming){
			StartCoroutine(Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Steps the field of view in 1-degree frames. Zooming out runs 9..17 (9 steps), then sets
	/// 18.25. Zooming in runs 18.2 down to 10.2 (9 steps), then sets 9.175.
	/// </summary>
	public virtual IEnumerator Zoom(){
		if(zoomedIn){
			zooming = true;
			zoomedIn = false;
			cameraControlScript.zoomedIn = false;
			
			// The touch pad GUI is hidden when zooming out, unless the silencer or knife is
			// active, in which case it flashes instead.
			if(!silenced && !knifeActive){
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
			}
			
			else{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			}
			
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI as Texture;
			
			for (float i = 9; i < 18; i += 1) {
				mainCamera.fieldOfView = i;
				// WaitForSeconds uses scaled time. Multiplying by slowMoFactor 0.25 at timeScale
				// 0.25 keeps each step at 0.016 real seconds.
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
				
			mainCamera.fieldOfView = 18.25f;
			
			zooming = false;
		}
		
		else{
			
			// Zooming in turns the tutorial off first, so its hints don't sit over the zoomed
			// view.
			if(isTutorialOn){
				ToggleTutorialObjects();
			}
			
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI as Texture;
			
			for (float i = 18.2f; i > 10; i -= 1) {
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			
			mainCamera.fieldOfView = 9.175f;
			
			zooming = false;
		}
	}
	
	//MARK: Slowmotion
	
	public virtual void CheckSlowMo(){
		if(slowMoGUI.guiTexture.HitTest(fingerPos)){
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Toggles slow motion. Time scale, audio pitch, the camera control speed, the touch pad factor
	/// and the fixed step change together.
	/// </summary>
	public virtual void SlowMo(){
		if(isSlowMo){
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.guiTexture.texture = fastMo2DTexture as Texture;
			audio.pitch = 1;
			
			Time.timeScale = 1;
			slowMoFactor = 1;
			cameraControlScript.speed = 1;
			
			animationFrameTime = 0.016f;
			
			Time.fixedDeltaTime = 0.033f;
		}
		
		else{
			audio.PlayOneShot(menuSound2);
			isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			slowMoGUI.guiTexture.texture = slowMo2DTexture as Texture;
			// With timeScale 0.25 and fixedDeltaTime 0.016, physics steps twice as often in game
			// time as at normal speed (0.033). LaunchMissile doubles its force to match.
			Time.timeScale = 0.25f;
			slowMoFactor = 0.25f;
			
			audio.pitch = 0.75f;
			cameraControlScript.speed = 2;
			
			animationFrameTime = 0.01f;
			
			Time.fixedDeltaTime = 0.016f;
		}
	}
	
	//MARK: Ammunition
	
	public virtual void CheckLimitedAmmo(){
		if(unlimitedAmmoGUI.guiTexture.HitTest(fingerPos)){
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Turning unlimited ammo on reloads at once by setting ammo to 1. UpdateClip later refills it
	/// whenever it reaches 0.
	/// </summary>
	public virtual void LimitAmmo(){
		if(unlimitedAmmo){
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture as Texture;
		}
		
		else{
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.guiTexture.texture = unlimitedAmmoTexture as Texture;
			ammo = 1;
		}
	}
	
	//MARK: Stick
	
	public virtual void CheckThumbstick(){
		if(thumbstickControlGUI.guiTexture.HitTest(fingerPos)){
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// The choice is saved in PlayerPrefs under the key Start reads back, so it survives restarts.
	/// </summary>
	public virtual void SetThumbstick(){
		if(regularThumbstick){
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			
			PlayerPrefs.SetFloat("thumbstickDirection", -1.0f);
			
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture as Texture;
		}
		
		else{
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			
			PlayerPrefs.SetFloat("thumbstickDirection", 1.0f);
			
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture as Texture;
		}
	}
	
	//MARK: Accessories
	
	public virtual void CheckAccessories(){
	}
	
	/// <summary>
	/// Hides the settings controls and shows the accessories panel. Setting isAccessoriesMenu sends
	/// later presses to the accessories branch in Update.
	/// </summary>
	public virtual void ChooseAccessories(){
		isAccessoriesMenu = true;
		audio.PlayOneShot(menuSound2);
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		accessoriesMenuGUI.guiTexture.enabled = true;
		knifeAttachedGUI.guiTexture.enabled = true;
	}
	
	//MARK: Perspective
	
	public virtual void CheckPerspective(){
		// Refused after the camera has started chasing a shot.
		if(!cameraHasFollowed && ADSViewGUI.guiTexture.HitTest(fingerPos)){
			TogglePerspective();
		}
	}
	
	/// <summary>
	/// Switches between the launcher view and the sight view. movingToPerspectiveView is set at the
	/// start and cleared at the end of the same call.
	/// </summary>
	public virtual void TogglePerspective(){
		if(perspectiveActive){
			movingToPerspectiveView = true;
			// Leaving the sight view removes the physics body from the shown missile and puts it
			// back at rest. Destroy takes effect at the end of the frame.
			Destroy(missile3D.GetComponent(typeof(Rigidbody)));
			missile3D.renderer.enabled = false;
			missile3DTransform.localPosition = missile3DReturnLocation;
			ADSViewGUI.guiTexture.texture = ADSInactiveTexture as Texture;
			perspectiveActive = false;
			calibrateGUI.guiTexture.enabled = false;
			
			// With limited ammo, a shot fired in the sight view is reloaded when the player leaves
			// it, because LaunchMissile doesn't reload from this view.
			if(missileFired && !unlimitedAmmo){
				StartCoroutine(MissileAppear());
			}
			
			//Remove Rigidbodies from BriksV2
			
			var allRigidBodies = wallV2.GetComponentsInChildren(typeof(Rigidbody));
    		for (var i = 0; i < allRigidBodies.Length; i++) {
        		Destroy(allRigidBodies[i]);
    		}
			
			wallV2.animation.Play("Rebuild");
			
			if(viewNormal){
				mainCamera.transform.position = new Vector3(-0.015f, 0.2f, -0.08f);
			}
			
			else{
				mainCamera.transform.position = new Vector3(-0.015f, 0.2f, 0.75f);
			}
			
			if(viewNormal){
				mainCamera.transform.localEulerAngles = new Vector3(0, 0, 0);
			}
			else{
				mainCamera.transform.localEulerAngles = new Vector3(0, 180, 0);
			}
			
			if(viewNormal){
				gunBody.renderer.enabled = true;
			}
			
			else{
				gunBack.renderer.enabled = true;
			}
			perspective.renderer.enabled = false;
			missile3D.renderer.enabled = false;
			
			movingToPerspectiveView = false;
		}
		
		else{
			movingToPerspectiveView = true;
			perspectiveActive = true;
			calibrateGUI.guiTexture.enabled = true;
			ADSViewGUI.guiTexture.texture = ADSActiveTexture as Texture;
			
			if(isTutorialOn){
				ToggleTutorialObjects();
			}	
			
			// On entering, the camera is moved to the sight position and turned to yaw 90 on both
			// sides. The launcher mesh is hidden and the sight mesh shown.
			if(viewNormal){
				mainCamera.transform.position = new Vector3(-0.015f, 0.2f, -0.08f);
			}
			
			else{
				mainCamera.transform.position = new Vector3(-0.015f, 0.4f, -0.167f);
			}
			
			if(viewNormal){
				Vector3 myRotationVector = mainCamera.transform.localEulerAngles;
				myRotationVector.y = 90;
				mainCamera.transform.localEulerAngles = myRotationVector;
			}
			
			else{
				Vector3 myRotationVector2 = mainCamera.transform.localEulerAngles;
				myRotationVector2.y = 90;
				mainCamera.transform.localEulerAngles = myRotationVector2;
			}
			
			if(viewNormal){
				gunBody.renderer.enabled = false;
			}
			
			else{
				gunBack.renderer.enabled = false;
			}
			perspective.renderer.enabled = true;
			missile3D.renderer.enabled = true;
			
			movingToPerspectiveView = false;
		}
	}
	
	public virtual void CheckOtherSide(){
		if(otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide){
			StartCoroutine(ToggleOtherSide());
		}
	}
		
	/// <summary>
	/// Moves the camera to the other side in stages. First the offsets are set to 1.62 and 0.175,
	/// so the camera eases up and over. After 0.25 s the yaw and final offsets are set and the
	/// meshes are swapped. A further 0.2 s passes before movingToOtherSide clears.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide(){
		movingToOtherSide = true;
		
		if(viewNormal){
			viewNormal = false;
			viewDifferentOffset = 1.62f;
			viewHeightJumpOffset = 0.175f;
			
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			
			// In plain view the camera faces back with yaw 180. When following or sighting, it
			// uses yaw 120 and the other side's follow offsets.
			if(!cameraHasFollowed && !perspectiveActive){
				Vector3 myRotationVector = mainCamera.transform.localEulerAngles;
				myRotationVector.y = 180;
				mainCamera.transform.localEulerAngles = myRotationVector;
			}
			
			else{
				Vector3 myRotationVector2 = mainCamera.transform.localEulerAngles;
				myRotationVector2.y = 120;
				mainCamera.transform.localEulerAngles = myRotationVector2;
				if(cameraHasFollowed){
					grenadeFollowOffset = 20.38f + 0.04f;
					cameraControlScript.grenadeOffset = 19.76f + 0.04f;
				}
			}
	
			if(isTutorialOn){
				TutorialStep(tutorialStep);
			}
			
			// Final offset on the other side is 1.62 + 1.78 = 3.4 along z.
			viewDifferentOffset = 1.62f + 1.78f;
			viewHeightJumpOffset = 0;
	
			if(!perspectiveActive){
				gunBack.renderer.enabled = true;
				gunBody.renderer.enabled = false;
				rearSlide.renderer.enabled = false;
				rearSlideOS.renderer.enabled = true;
				rearSight.renderer.enabled = false;
				rearSightOS.renderer.enabled = true;
				rearSlideCatch1.renderer.enabled = false;
				rearSlideCatch2.renderer.enabled = false;
				rearSlideCatch1OS.renderer.enabled = true;
				rearSlideCatch2OS.renderer.enabled = true;
			}
			
			// This wait isn't scaled by slowMoFactor, so at timeScale 0.25 it lasts 0.8 real
			// seconds.
			yield return new WaitForSeconds(0.2f);
			
			movingToOtherSide = false;
		}
		
		else{
			viewNormal = true;
			viewDifferentOffset = 1.62f;
			viewHeightJumpOffset = 0.175f;
			
			yield return new WaitForSeconds(0.25f * slowMoFactor);
		
			// Coming back, the camera faces forward with yaw 0, or yaw 48 when following or
			// sighting. The follow offsets are set back to the normal side's values.
			if(!cameraHasFollowed && !perspectiveActive){
				Vector3 myRotationVector = mainCamera.transform.localEulerAngles;
				myRotationVector.y = 0;
				mainCamera.transform.localEulerAngles = myRotationVector;
			}
			
			else{
				if(cameraHasFollowed){
					grenadeFollowOffset = 21.38f;
					cameraControlScript.grenadeOffset = 20.6f;
				}
			
				Vector3 myRotationVector2 = mainCamera.transform.localEulerAngles;
				myRotationVector2.y = 48;
				mainCamera.transform.localEulerAngles = myRotationVector2;
			}
	
			if(isTutorialOn){
				TutorialStep(tutorialStep);
			}
			
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			
			if(!perspectiveActive){
				gunBack.renderer.enabled = false;
				gunBody.renderer.enabled = true;
				rearSlide.renderer.enabled = true;
				rearSlideOS.renderer.enabled = false;
				rearSight.renderer.enabled = true;
				rearSightOS.renderer.enabled = false;
				rearSlideCatch1.renderer.enabled = true;
				rearSlideCatch2.renderer.enabled = true;
				rearSlideCatch1OS.renderer.enabled = false;
				rearSlideCatch2OS.renderer.enabled = false;
			}
			
			yield return new WaitForSeconds(0.2f);
			
			movingToOtherSide = false;
		}
	}
	
	public virtual void CheckSettings(){
		if(GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy){
			StartCoroutine(ToggleSettings());
		}
	}
	
	/// <summary>
	/// Opens or closes the settings panel. isBusy stays set for one frame, which blocks
	/// CheckSettings and the fire paths while the GUI switches.
	/// </summary>
	public virtual IEnumerator ToggleSettings(){
		
		isBusy = true;
		
		if(isSettingsMenu){
			audio.PlayOneShot(menuSound1);
			isSettingsMenu = false;
			GUISettingsButton.guiTexture.texture = settingsButtonInactiveGUI as Texture;
			settingsMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = false;
			unlimitedAmmoGUI.guiTexture.enabled = false;
			thumbstickControlGUI.guiTexture.enabled = false;
			otherSideGUI.guiTexture.enabled = true;
			topMenuGUI.guiTexture.enabled = false;
		}
		
		else{
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI as Texture;
			settingsMenuGUI.guiTexture.enabled = true;
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;
			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;
			
			// Opening settings turns the tutorial off, so its hints don't cover the panel.
			if(isTutorialOn){
				ToggleTutorialObjects();
			}
		}
		
		yield return null;
		isBusy = false;
	}
	
	public virtual void CheckCloseSettings(){
		// && binds tighter than ||. The menu closes on (a tap outside the panel while it is open,
		// not on the gun-select button) or on any tap of the close button.
		if(!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && 
		!GUIControlSelectGun.guiTexture.HitTest(fingerPos) || 
		GUIControlCloseMenu.guiTexture.HitTest(fingerPos)){
			StartCoroutine(ToggleSettings());
		}
	}
	
	//MARK: Animate Arrow
	
	public virtual IEnumerator AnimateArrow(){
		TutorialArrow.guiTexture.enabled = true;
		Transform arrowTransform;
		arrowTransform = TutorialArrow.transform;
		
		if(tutorialStep == 1){
		arrowAnimating = true;
		
			while(tutorialStep == 1 && isTutorialOn == true){
				float zVelocityConstructor;
				var cameraPositionInformationConstructor = arrowTransform.position;
				cameraPositionInformationConstructor.x = zVelocityConstructor = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
				arrowTransform.position = cameraPositionInformationConstructor;
				yield return new WaitForSeconds(0.016f);
			}
			
			arrowAnimating = false;
		}
		
		// Runs right after the first loop when the step moves from 1 to 2, so one coroutine can
		// animate both steps.
		if(tutorialStep == 2){
			arrowAnimating = true;
		
			while(tutorialStep == 2 && isTutorialOn == true){
				float zVelocityConstructor2;
				var cameraPositionInformationConstructor2 = arrowTransform.position;
				cameraPositionInformationConstructor2.x = zVelocityConstructor2 = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
				arrowTransform.position = cameraPositionInformationConstructor2;
				yield return new WaitForSeconds(0.016f);
			}
		
			arrowAnimating = false;
		}
	}
	
	//MARK: Animate Vertical Arrow
	
	public virtual IEnumerator AnimateArrowVertical(){
		
		TutorialArrowVertical.guiTexture.enabled = true;
		Transform arrowTransform;
		arrowTransform = TutorialArrowVertical.transform;
		
		if(tutorialStep == 5){
			arrowAnimatingVertical = true;
			
			while(tutorialStep == 5 && isTutorialOn == true){
				float zVelocityConstructor;
				var cameraPositionInformationConstructor = arrowTransform.position;
				cameraPositionInformationConstructor.y = zVelocityConstructor = Mathf.Lerp(arrowTransform.position.y, arrowDestinationVertical, Time.deltaTime * 4 / slowMoFactor);
				arrowTransform.position = cameraPositionInformationConstructor;
				yield return new WaitForSeconds(0.016f);
			}
			
			arrowAnimatingVertical = false;
		}
		
		if(tutorialStep == 9){
			arrowAnimatingVertical = true;
			while(tutorialStep == 9 && isTutorialOn == true){
				float zVelocityConstructor2;
				var cameraPositionInformationConstructor2 = arrowTransform.position;
				cameraPositionInformationConstructor2.y = zVelocityConstructor2 = Mathf.Lerp(arrowTransform.position.y, arrowDestinationVertical, Time.deltaTime * 4 / slowMoFactor);
				arrowTransform.position = cameraPositionInformationConstructor2;
				yield return new WaitForSeconds(0.016f);
			}
			
			arrowAnimatingVertical = false;
		}
	}
	
	//MARK: Tutorial
		
	public virtual void CheckTutorial(){
		// Not offered in the sight view.
		if(GUITutorialButton.guiTexture.HitTest(fingerPos) && !perspectiveActive){
			ToggleTutorialObjects();
		}
	}
	
	/// <summary>
	/// Turning the tutorial on leaves slow motion and zooms out if zoomed in (the same on both
	/// silencer branches). It then redraws the current step. Turning it off fades out whichever
	/// hints are visible.
	/// </summary>
	public virtual void ToggleTutorialObjects(){
		if(!isTutorialOn){
			if(isSlowMo){
				SlowMo();
			}
			
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI as Texture;
			isTutorialOn = true;
			
			if(!silenced){
			if(zoomedIn){
				StartCoroutine(Zoom());
			}
			}
			
			else{
			if(zoomedIn){
				StartCoroutine(Zoom());
			}
			}
				
			TutorialStep(tutorialStep);
		}
		
		else{
			isTutorialOn = false;
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI as Texture;
			
			//MARK: Clean Up
			
			if(TutorialArrow.guiTexture.enabled){
				StartCoroutine(FadeOutGUITexture(TutorialArrow));
			}
			
			if(TutorialArrowVertical.guiTexture.enabled){
				StartCoroutine(FadeOutGUITexture(TutorialArrowVertical));
			}
			
			if(TutorialTrigger.guiTexture.enabled){
				StartCoroutine(FadeOutGUITexture(TutorialTrigger));
			}
		}
	}
	
	//MARK: Fire Button
	
	public virtual void CheckFireButton(){
		// Marks the trigger held and lights the button even when firing is blocked. The next
		// release resets both.
		if(GUIFireButton.guiTexture.HitTest(fingerPos)){
			triggerHeldDown = true;
			if(!isBusy && !isFiring && !movingToOtherSide){
				FireFromButton();
			}
			GUIFireButton.guiTexture.texture = fireButtonActiveGUI as Texture;
		}
	}
	
	/// <summary>
	/// Fires only with the sight up, and either a missile in fire position or unlimited ammo. With
	/// unlimited ammo, a raised sight is enough even before MissileAppear finishes. Any other idle
	/// press just clicks.
	/// </summary>
	public virtual void FireFromButton(){
		
		if(!isBusy && !isFiring){
			if((missileInFirePosition && engagedGrenade) || (unlimitedAmmo && engagedGrenade)){
				if(!missileFiring){
					PrepFireGun();
				}
			}
			else{
				audio.PlayOneShot(emptyClick);
			}
		}
	}
	
	//MARK: Follow Mode
	
	public virtual void CheckFollowMode(){
		if(followIndicator.guiTexture.HitTest(fingerPos)){
			ToggleFollowMode();
		}
	}
	
	public virtual void ToggleFollowMode(){
		if(followingGrenade){
			followingGrenade = false;
			perspectiveFollow = false;
			if(perspectiveActive){
				perspective.renderer.enabled = true;
			}
			
			Destroy(missile3D.GetComponent(typeof(Rigidbody)));
			missile3D.renderer.enabled = false;
			missile3DTransform.localPosition = missile3DReturnLocation;
			
			//Remove Rigidbodies from BriksV2
			
			var allRigidBodies = wallV2.GetComponentsInChildren(typeof(Rigidbody));
    		for (var i = 0; i < allRigidBodies.Length; i++) {
        		Destroy(allRigidBodies[i]);
    		}
			
			wallV2.animation.Play("Rebuild");
			
			grenadeFollowOffset = 0;
			cameraControlScript.grenadeOffset = 0;
			
			if(cameraHasFollowed){
			if(missileFired && !unlimitedAmmo || !cameraHasFollowed && !unlimitedAmmo){
				StartCoroutine(MissileAppear());
			}
			}
			cameraHasFollowed = false;
			followIndicator.guiTexture.texture = followNO as Texture;
			
			if(!perspectiveActive){
				if(viewNormal){
					Vector3 myRotationVector = mainCamera.transform.localEulerAngles;
					myRotationVector.y = 0;
					mainCamera.transform.localEulerAngles = myRotationVector;
				}
				
				else{
					Vector3 myRotationVector2 = mainCamera.transform.localEulerAngles;
					myRotationVector2.y = 180;
					mainCamera.transform.localEulerAngles = myRotationVector2;
				}
			}
			audio.PlayOneShot(menuSound1);
		}
		
		else{
			followingGrenade = true;
			followIndicator.guiTexture.texture = followYES as Texture;
			if(perspectiveActive && followingGrenade){
				perspectiveFollow = true;
			}
			
			if(followingGrenade && missileFired){
				if(perspectiveActive){
				perspective.renderer.enabled = false;
				}
				
				cameraHasFollowed = true;
				
				if(viewNormal){
					grenadeFollowOffset = 21.38f;
					cameraControlScript.grenadeOffset = 21.38f;
					Vector3 myRotationVector = mainCamera.transform.localEulerAngles;
					myRotationVector.y = 48;
					mainCamera.transform.localEulerAngles = myRotationVector;
				}
				
				else{
					grenadeFollowOffset = 20.38f + 0.04f;
					cameraControlScript.grenadeOffset = 21.19f;
					Vector3 myRotationVector2 = mainCamera.transform.localEulerAngles;
					myRotationVector2.y = 120;
					mainCamera.transform.localEulerAngles = myRotationVector2;
				}
			}
			audio.PlayOneShot(menuSound2);
		}
	}
	
	//MARK: Fire Control
	
	public virtual IEnumerator AutoFireHold(){
		autoFireHold = true;
		yield return new WaitForSeconds(0.11f);
		autoFireHold = false;
	}
	
	/// <summary>
	/// Re-checks the trigger every 0.65 × slowMoFactor seconds, which keeps the same real-time pace
	/// in slow motion.
	/// </summary>
	public virtual IEnumerator ConstantFireTimer(){
		yield return new WaitForSeconds(0.65f * slowMoFactor);
		CheckAutoFire();
	}
	
	/// <summary>
	/// While the trigger is held and ammo remains, each tick reschedules itself. Ammo drops on
	/// every second tick: from 0 the counter goes 1 (drop), 2, 1 (drop), and so on. Empty gives a
	/// click and tutorial step 4.
	/// </summary>
	public virtual void CheckAutoFire(){
		if(triggerHeldDown){
			if(ammo > 0){
				ammoUpdateReference = (ammoUpdateReference % 2) + 1;
				
				if(ammoUpdateReference == 1){
					ammo--;
					UpdateClip();
				}
				
				StartCoroutine(ConstantFireTimer());
			}
			else{
				audio.PlayOneShot(emptyClick);
				TutorialStep(4);
			}
		}
	}
	
	/// <summary>
	/// Reload is ignored while a bump is needed, and is started only when nothing else holds
	/// isBusy.
	/// </summary>
	public virtual void CheckReloadButton(){
		if(GUIControlReload.guiTexture.HitTest(fingerPos) && !needsBump){
			cameraControlScript.SetNavigate(false);
			if(!isBusy){
				StartCoroutine(Reload());
			}
		}
	}
	
	/// <summary>
	/// Ammo is emptied and the indicator updated before the busy check. With unlimited ammo,
	/// UpdateClip puts it straight back to 1.
	/// </summary>
	public virtual IEnumerator Reload(){
		ammo = 0;
		
		UpdateClip();
		
		// When idle, plays the reload animation and sounds with a 1.15 s gap and shows the full
		// clip. isBusy blocks other actions during that time.
		if(!isBusy && !isFiring){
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
	/// Casts 5 units from the main camera through the pointer. The trigger is found by collider
	/// name, so renaming that object disables this path. Unlike FireFromButton, it doesn't check
	/// isFiring.
	/// </summary>
	public virtual void CheckColliders(){
		
		var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hitInfo;
	
		if(Physics.Raycast(ray, out hitInfo, 5)){
		
			if(hitInfo.collider.name == "TriggerControl"){
				triggerHeldDown = true;
				cameraControlScript.SetNavigate(false);
			
				if(!isBusy){
					if((missileInFirePosition && engagedGrenade) || (unlimitedAmmo && engagedGrenade)){
						if(!missileFiring){
							PrepFireGun();
						}
					}
					else{
						audio.PlayOneShot(emptyClick);
					}
				}
			}
		}
	}
	
	public virtual void CheckCalibrate(){
		if(calibrateGUI.guiTexture.HitTest(fingerPos) && !cameraHasFollowed && perspectiveActive){
			Calibrate();
		}
	}
	
	/// <summary>
	/// Stores the negated current x tilt, so the same tilt later adds up to 0 and the aim holds
	/// still. Example: a tilt of 0.2 at calibration stores −0.2, and a later reading of 0.2 becomes
	/// 0. The look target is also reset to its rest position. y tilt isn't calibrated.
	/// </summary>
	public virtual void Calibrate(){
		audio.PlayOneShot(menuSound1);
		var inputVector = Input.acceleration;
		cameraTargetTransform.localPosition = cameraTargetReturnPosition;
		sightsCalibrationVector.x = -inputVector.x;
	}
	
	/// <summary>
	/// missileFiring is set first so no other path can start a second shot. With follow on in the
	/// sight view, the view is dropped back to the launcher so Update's follow easing can chase the
	/// shot.
	/// </summary>
	public virtual void PrepFireGun(){
		missileFiring = true;
		
		if(perspectiveActive && followingGrenade){
			perspectiveActive = false;
			
			if(viewNormal){
				gunBody.renderer.enabled = true;
			}
			
			else{
				gunBack.renderer.enabled = true;
			}
			perspective.renderer.enabled = false;
		}
		
		FireGun();
		
		if(isTutorialOn){
			TutorialTrigger.guiTexture.enabled = false;
		}
	}
	
	/// <summary>
	/// Holds isFiring for one second.
	/// </summary>
	public virtual IEnumerator TriggerHold(){
		isFiring = true;
		yield return new WaitForSeconds(1.0f);
		isFiring = false;
	}
	
	/// <summary>
	/// Marks the shot as fired and plays the shot sound (the slow-motion variant in slow mo) and
	/// the Fire animation. The shown missile is hidden, because LaunchMissile spawns a separate
	/// projectile.
	/// </summary>
	public virtual void FireGun(){
		missileFired = true;
		
		if(!isSlowMo){
			audio.PlayOneShot(gunShot);
		}
		
		else{
			audio.PlayOneShot(shootSlowMo);
		}
		
		gunBody.animation.Play("Fire");
		
		if(perspectiveActive){
			StartCoroutine(RecoilSights());
		}
		
		missile3D.renderer.enabled = false;
		
		// In follow mode the camera is turned and offset toward where the shot travels. Yaw is 48
		// on the normal side and 120 on the other side.
		if(followingGrenade && !cameraFollowingMissile){
			cameraHasFollowed = true;
			
			if(viewNormal){
				grenadeFollowOffset = 21.38f;
				cameraControlScript.grenadeOffset = 21.38f;
				Vector3 myRotationVector = mainCamera.transform.localEulerAngles;
				myRotationVector.y = 48;
				mainCamera.transform.localEulerAngles = myRotationVector;
			}
			
			else{
				grenadeFollowOffset = 20.38f + 0.04f;
				cameraControlScript.grenadeOffset = 20.38f + 0.04f;
				Vector3 myRotationVector2 = mainCamera.transform.localEulerAngles;
				myRotationVector2.y = 120;
				mainCamera.transform.localEulerAngles = myRotationVector2;
			}
		}
		
		StartCoroutine(LaunchMissile());
		
		// When zoomed, the touch pad GUI flashes at the shot.
		if(zoomedIn){
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
		}
	}
	
	/// <summary>
	/// Spawns the projectile at the sight point in the sight view, otherwise at fireGrenadeParent,
	/// and parents it there. It is pushed once by a force and its Rigidbody doesn't use gravity.
	/// After 1.1 s missileFiring clears, and in plain view with limited ammo the reload starts.
	/// </summary>
	public virtual IEnumerator LaunchMissile(){
		missile3D.renderer.enabled = true;
		GameObject grenade = null;
		
		if(followingGrenade){
			ADSViewGUI.guiTexture.texture = ADSInactiveTexture as Texture;
			calibrateGUI.guiTexture.enabled = false;
		}
		
		if(perspectiveActive){
		 grenade = Instantiate(FireGrenadePrefab, perspective.transform.position + perspectiveViewBoltOffset, Quaternion.identity) as GameObject;
		}
		
		else{
		 grenade = Instantiate(FireGrenadePrefab, fireGrenadeParent.position, fireGrenadeParent.rotation) as GameObject;
		}
		
		grenade.transform.parent = fireGrenadeParent;
		
		M72FindBricksTrigger FindBricksScript = grenade.GetComponent(typeof(M72FindBricksTrigger)) as M72FindBricksTrigger;
		
		// In plain view without follow, the spawned script's disablePhysics flag is set.
		if(!followingGrenade && !perspectiveActive){
			FindBricksScript.disablePhysics = true;
		}
	
		StartCoroutine(EmitSmoke());
		grenadeLaunched = true;
		missileInBarrel = false;
		missileInFirePosition = false;
		missileLaunched = true;
		missileSpeed = 1.48f;
		grenade.AddComponent(typeof(Rigidbody));
   		grenade.rigidbody.useGravity = false;
		grenade.rigidbody.isKinematic = false;
		// Spread for plain-view shots: forward force 450 × 1..1.16, plus a random vertical and
		// sideways push. Example: multipliers 1.1, 0.5 and −1 give a force of (495, 5, −10).
		float randomVelocityMultiplier = Random.Range(1f, 1.16f);
		float randomHeightMultiplier = Random.Range(-0.45f, 1.1f);
		float randomSideMultiplier = Random.Range(-1.5f, 2.2f);
		
		if(perspectiveActive){
			randomHeightMultiplier = 1;
		}
		
		Vector3 forceDirection;
		// Equals target − spawn + (0, 0.25, 0). The shot points from the sight toward a spot 0.25
		// above the look target.
		forceDirection = -((perspective.transform.position + perspectiveViewBoltOffset) - cameraTargetTransform.position + new Vector3(0, -0.25f, 0));
      	forceDirection.Normalize();
		
		if(perspectiveActive){
			// Rolls the projectile to match the camera's yaw.
			grenade.transform.localEulerAngles = new Vector3(0, 0, 90.5f - cameraTransform.localEulerAngles.y);
			
			if(!isSlowMo){
				grenade.rigidbody.AddForce(1000 * forceDirection);
			}
			
			else{
				// Doubled because slow motion halves fixedDeltaTime and AddForce pushes over one
				// physics step. 2000 × 0.016 ≈ 32 is about the same push as 1000 × 0.033 ≈ 33.
				grenade.rigidbody.AddForce(2000 * forceDirection);
			}
		}
		
		else{
			if(!isSlowMo){
				grenade.rigidbody.AddForce(new Vector3(450 * randomVelocityMultiplier, randomHeightMultiplier * 10, randomSideMultiplier * 10));
			}
			else{
				grenade.rigidbody.AddForce(new Vector3(900 * randomVelocityMultiplier, randomHeightMultiplier * 20, randomSideMultiplier * 20));
			}
		}
		
		if(isTutorialOn){
			ToggleTutorialObjects();
		}
   		
		yield return new WaitForSeconds(1.1f);
		missileFiring = false;
		
		// Plain view with limited ammo reloads on its own. The sight view and follow mode reload
		// when the player leaves them instead. If the finger is still on the slide, the reload
		// waits for release through userStillSliding.
		if(!perspectiveActive && !followingGrenade && !unlimitedAmmo){
			//Reload automatically if user isn't sliding
			if(!userSliding){
				StartCoroutine(MissileAppear());
			}
			else{
				userStillSliding = true;
			}
		}
	}
	
	/// <summary>
	/// Kicks the camera slightly along local x, then shrinks the sight in 0.03 s steps from
	/// 0.089328 to 0.084328 to show recoil. The last step is twice the size of the others.
	/// </summary>
	public virtual IEnumerator RecoilSights(){
		Vector3 cameraLocalPosition = mainCamera.transform.localPosition;
		cameraLocalPosition.x = -0.01f;
		mainCamera.transform.localPosition = cameraLocalPosition;
		
		yield return null;
		
		Vector3 sightsScale = perspective.transform.localScale;
		sightsScale.x = 0.089328f;
		sightsScale.y = 0.089328f;
		perspective.transform.localScale = sightsScale;
		yield return new WaitForSeconds(0.03f);
		
		sightsScale = perspective.transform.localScale;
		sightsScale.x = 0.088328f;
		sightsScale.y = 0.088328f;
		perspective.transform.localScale = sightsScale;
		yield return new WaitForSeconds(0.03f);
		
		sightsScale = perspective.transform.localScale;
		sightsScale.x = 0.087328f;
		sightsScale.y = 0.087328f;
		perspective.transform.localScale = sightsScale;
		yield return new WaitForSeconds(0.03f);
		
		sightsScale = perspective.transform.localScale;
		sightsScale.x = 0.086328f;
		sightsScale.y = 0.086328f;
		perspective.transform.localScale = sightsScale;
		yield return new WaitForSeconds(0.03f);
		
		sightsScale = perspective.transform.localScale;
		sightsScale.x = 0.084328f;
		sightsScale.y = 0.084328f;
		perspective.transform.localScale = sightsScale;
	}
	
	/// <summary>
	/// Sets the front smoke drifting forward at 0.15 and the rear smoke backward at −0.1, and
	/// starts SlowSmoke to slow them. In the sight view only the sight smoke is turned on. The
	/// emitters stop in stages: blast smoke after 0.3 s, front and sight smoke after a further 1.1
	/// s, rear smoke after a further 0.6 s, 2 s in all.
	/// </summary>
	public virtual IEnumerator EmitSmoke(){
		float zVelocityConstructor;
		var cameraPositionInformationConstructor = frontSmoke.localVelocity;
		cameraPositionInformationConstructor.x = zVelocityConstructor = 0.15f;
		frontSmoke.localVelocity = cameraPositionInformationConstructor;
		
		float zVelocityConstructor2;
		var cameraPositionInformationConstructor2 = rearSmoke.localVelocity;
		cameraPositionInformationConstructor2.x = zVelocityConstructor2 = -0.1f;
		rearSmoke.localVelocity = cameraPositionInformationConstructor2;
		
		if(perspectiveActive){
			perspectiveSmoke.emit = true;
		}
		
		else{
			explosiveSmoke.emit = true;
			rearSmoke.emit = true;
			frontSmoke.emit = true;
			frontExplosiveSmoke.emit = true;
		}
		
		StartCoroutine(SlowSmoke());
		yield return new WaitForSeconds(0.3f);
		
		explosiveSmoke.emit = false;
		frontExplosiveSmoke.emit = false;
		
		yield return new WaitForSeconds(1.1f);
		
		perspectiveSmoke.emit = false;
		frontSmoke.emit = false;
		
		yield return new WaitForSeconds(0.6f);
		
		rearSmoke.emit = false;
	}
	
	/// <summary>
	/// Slows both emitters over 30 ticks of 0.05 s (1.5 s). Front velocity drops by 0.005 until it
	/// reaches 0.01, about 28 ticks from 0.15. Rear velocity rises by 0.003 toward −0.01, which
	/// takes all 30 ticks from −0.1.
	/// </summary>
	public virtual IEnumerator SlowSmoke(){
	
		for(var i = 0; i < 30; i++){
			if(!(frontSmoke.localVelocity.x <= 0.01f)){
				float zVelocityConstructor;
				var cameraPositionInformationConstructor = frontSmoke.localVelocity;
				cameraPositionInformationConstructor.x = zVelocityConstructor = frontSmoke.localVelocity.x - 0.005f;
				frontSmoke.localVelocity = cameraPositionInformationConstructor;
			}
			
			if(!(rearSmoke.localVelocity.x >= -0.01f)){
				float zVelocityConstructor2;
				var cameraPositionInformationConstructor2 = rearSmoke.localVelocity;
				cameraPositionInformationConstructor2.x = zVelocityConstructor2 = rearSmoke.localVelocity.x + 0.003f;
				rearSmoke.localVelocity = cameraPositionInformationConstructor2;
			}
			
			yield return new WaitForSeconds(0.05f);
		}
	}
	
	/// <summary>
	/// Disarms at once, then plays the reload over about 2.93 s. After a 1.25 s wait the spent
	/// launcher is discarded, after another 1 s a new one comes in, and after a further 0.43 s the
	/// sight is lowered. After 0.15 s the sight is shown again, and after the final 0.1 s the
	/// missile is shown and ready to fire.
	/// </summary>
	public virtual IEnumerator MissileAppear(){
		engagedGrenade = false;
		missileFired = false;
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(1);
        
        missile3D.renderer.enabled = false;
        rearSight.renderer.enabled = false;
        
        gunBody.animation.Play("Trash");
        
        yield return new WaitForSeconds(1);
        gunBody.animation.Play("NewLauncher");
        yield return new WaitForSeconds(0.43f);
        gunBody.animation.Play("sightDown");
        
        yield return new WaitForSeconds(0.15f);
        
        rearSight.renderer.enabled = true;
        
        TutorialStep(1);
        
        // Freezes all wall bricks as kinematic, so they stop moving until the next hit.
        var allRigidBodies = rigidBricks.GetComponentsInChildren(typeof(Rigidbody));
    	for (var i = 0; i < allRigidBodies.Length; i++) {
        	((Rigidbody)allRigidBodies[i]).isKinematic = true;
    	}
    	
    	missileFired = false;
    	
    	yield return new WaitForSeconds(0.1f);
    	
    	missile3D.renderer.enabled = true;
    	missileInBarrel = true;
    	missileInFirePosition = true;
	}
	
	/// <summary>
	/// Updates the ammo indicator. Only 0 and 1 have art, and other values leave it unchanged. At 0
	/// with unlimited ammo, the count is refilled to 1.
	/// </summary>
	public virtual void UpdateClip(){
		
		var ammoPass = ammo;
		switch(ammoPass){
			case 0:
				clipIndicator.guiTexture.texture = ammo0 as Texture;
				if(unlimitedAmmo){
					ammo = 1;
				}
				break;
			case 1:
				clipIndicator.guiTexture.texture = ammo1 as Texture;
				break;
		}
	}
	
	//MARK: Slides
	
	public virtual void SlideTouch(){
	
		// Drags the slide by the pointer's travel along x on the collider named SlideControl.
		// Nothing happens while zoomed, changing sides or changing view.
		var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hitInfo;
	
		if(Physics.Raycast(ray, out hitInfo, 5) && !movingToOtherSide && !movingToPerspectiveView){
		
			if(hitInfo.collider.name == "SlideControl"){
				if(!zoomedIn){
					// The first hit of a drag is stored as the reference point. Update clears the
					// flag on release, so each new drag measures from its own start.
					if(!slideOffsetCalc){
						slideOffset = hitInfo.point.x;
						slideOffsetCalc = true;
					}
				
					// Example: with the slide at rest at −0.1, a drag starting at x 0.30 and now
					// at 0.12 gives −0.1 + 0.12 − 0.30 = −0.28.
					slideCalc = slideReturnPosition + hitInfo.point.x - slideOffset;
				
					// The slide is moved only while slideCalc lies strictly between −0.258 and its
					// rest x. At −0.28 it stays put, but Update still sees slideCalc below −0.255,
					// arms the shot and snaps the slide to −0.256.
					if(!(slideCalc <= -0.258f) && !(slideCalc >= slideReturnPosition)){
						float cameraPositionInformationConstructor;
						cameraPositionInformationConstructor = slideCalc;
						var cameraPositionInformation = rearSlide.transform.position;
						cameraPositionInformation.x = cameraPositionInformationConstructor;
						rearSlide.transform.position = cameraPositionInformation;
					}
					
						// Set whenever the slide collider is hit, even out of range, so the arming
						// check in Update runs.
						userSliding = true;
				
				}
			}
		}
	}
	
	//MARK: Tutorial
	
	public virtual void TutorialStep(int newStep){
		tutorialStep = newStep;
		
		switch(tutorialStep){
			case 1:
				tutorialText.guiTexture.texture = tutorialStep1 as Texture;
				
				// Step 1 places the horizontal arrow per side and sets its target. The x scale is
				// 0 on the normal side and −0.2 on the other, which mirrors it. When the tutorial
				// is on, the arrow animation starts and the other hints fade.
				if(viewNormal){
					TutorialArrow.transform.position = new Vector3(0.2642f, 0.4733f, -1);
					arrowDestination = -0.0078f;
					float myTransformVectorConstructor;
					Vector3 myTransformVector = TutorialArrow.transform.localScale;
					myTransformVector.x = myTransformVectorConstructor = 0;
					TutorialArrow.transform.localScale = myTransformVector;
				}
				
				else{
					TutorialArrow.transform.position = new Vector3(0.6386f, 0.4733f, -1);
					arrowDestination = 0.9123f;
					
					float myTransformVectorConstructor2;
					Vector3 myTransformVector2 = TutorialArrow.transform.localScale;
					myTransformVector2.x = myTransformVectorConstructor2 = -0.2f;
					TutorialArrow.transform.localScale = myTransformVector2;
				}
				
				if(isTutorialOn){
					StartCoroutine(AnimateArrow());
					
					if(TutorialArrow.guiTexture.enabled){
						StartCoroutine(FadeInGUITexture(TutorialArrow));
					}
					
					if(TutorialArrowVertical.guiTexture.enabled){
						StartCoroutine(FadeOut(TutorialArrowVertical));
					}
					
					if(TutorialTrigger.guiTexture.enabled){
						StartCoroutine(FadeOut(TutorialTrigger));
					}
				}
			break;
			
			case 2:
				tutorialText.guiTexture.texture = tutorialStep2 as Texture;
				if(viewNormal){
					// Step 2 puts the trigger hint over the trigger for the current side, fades it
					// in if hidden and fades out the arrows.
					TutorialTrigger.guiTexture.transform.position = new Vector3(0.4003f, 0.5292f, -1);
				}
				else{
					TutorialTrigger.guiTexture.transform.position = new Vector3(0.4499f, 0.5292f, -1);
				}
				
				if(isTutorialOn){
					if(!TutorialTrigger.guiTexture.enabled){
						StartCoroutine(FadeInGUITexture(TutorialTrigger));
					}
					
					if(TutorialArrowVertical.guiTexture.enabled){
						StartCoroutine(FadeOut(TutorialArrowVertical));
					}
					
					if(TutorialArrow.guiTexture.enabled){
						StartCoroutine(FadeOut(TutorialArrow));
					}
				}
			break;
		}
	}
	
	/// <summary>
	/// Lowers alpha from 0.5 in steps of 0.025, one step per frame, over about 20 frames. It then
	/// disables the texture and sets alpha back to 0.5, so the next plain enable shows at full
	/// strength.
	/// </summary>
	public virtual IEnumerator FadeOutGUITexture(GUITexture fadeOut){
		for (float i = 0.5f; i > 0; i -= 0.025f) {
			float cameraPositionInformationConstructor;
			Color cameraPositionInformationConstructor2;
			var cameraPositionInformation = fadeOut.color;
			cameraPositionInformation.a = cameraPositionInformationConstructor = i;
			fadeOut.color = cameraPositionInformationConstructor2 = cameraPositionInformation;
			yield return null;
		}
		
		fadeOut.guiTexture.enabled = false;
		float cameraPositionInformationConstructor3;
		Color cameraPositionInformationConstructor4;
		var cameraPositionInformation2 = fadeOut.color;
		cameraPositionInformation2.a = cameraPositionInformationConstructor3 = 0.5f;
		fadeOut.color = cameraPositionInformationConstructor4 = cameraPositionInformation2;
	}
	
	/// <summary>
	/// Sets alpha to 0 before enabling so the texture doesn't flash at full strength. Alpha then
	/// rises by 0.025 per frame and is set to 0.5 at the end.
	/// </summary>
	public virtual IEnumerator FadeInGUITexture(GUITexture fadeIn){
		int cameraPositionInformationConstructor;
		Color cameraPositionInformationConstructor2;
		var cameraPositionInformation = fadeIn.color;
		cameraPositionInformation.a = cameraPositionInformationConstructor = 0;
		fadeIn.color = cameraPositionInformationConstructor2 = cameraPositionInformation;
		fadeIn.guiTexture.enabled = true;
		
		for (float i = 0; i < 0.5f; i += 0.025f) {
			float cameraPositionInformationConstructor3;
			Color cameraPositionInformationConstructor4;
			var cameraPositionInformation2 = fadeIn.color;
			cameraPositionInformation2.a = cameraPositionInformationConstructor3 = i;
			fadeIn.color = cameraPositionInformationConstructor4 = cameraPositionInformation2;
			yield return null;
		}
		float cameraPositionInformationConstructor5;
		Color cameraPositionInformationConstructor6;
		var cameraPositionInformation3 = fadeIn.color;
		cameraPositionInformation3.a = cameraPositionInformationConstructor5 = 0.5f;
		fadeIn.color = cameraPositionInformationConstructor6 = cameraPositionInformation3;
	}
	
	/// <summary>
	/// Same sequence as FadeInGUITexture.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn){
		int cameraPositionInformationConstructor;
		Color cameraPositionInformationConstructor2;
		var cameraPositionInformation = fadeIn.color;
		cameraPositionInformation.a = cameraPositionInformationConstructor = 0;
		fadeIn.color = cameraPositionInformationConstructor2 = cameraPositionInformation;
		fadeIn.guiTexture.enabled = true;
		
		for (float i = 0; i < 0.5f; i += 0.025f) {
			float cameraPositionInformationConstructor3;
			Color cameraPositionInformationConstructor4;
			var cameraPositionInformation2 = fadeIn.color;
			cameraPositionInformation2.a = cameraPositionInformationConstructor3 = i;
			fadeIn.color = cameraPositionInformationConstructor4 = cameraPositionInformation2;
			yield return null;
		}
		float cameraPositionInformationConstructor5;
		Color cameraPositionInformationConstructor6;
		var cameraPositionInformation3 = fadeIn.color;
		cameraPositionInformation3.a = cameraPositionInformationConstructor5 = 0.5f;
		fadeIn.color = cameraPositionInformationConstructor6 = cameraPositionInformation3;
	}
	
	/// <summary>
	/// Same sequence as FadeOutGUITexture. TutorialStep uses this one to hide the hints that don't
	/// belong to the new step.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut){
		for (float i = 0.5f; i > 0; i -= 0.025f) {
			float cameraPositionInformationConstructor;
			Color cameraPositionInformationConstructor2;
			var cameraPositionInformation = fadeOut.color;
			cameraPositionInformation.a = cameraPositionInformationConstructor = i;
			fadeOut.color = cameraPositionInformationConstructor2 = cameraPositionInformation;
			yield return null;
		}
		
		fadeOut.guiTexture.enabled = false;
		float cameraPositionInformationConstructor3;
		Color cameraPositionInformationConstructor4;
		var cameraPositionInformation2 = fadeOut.color;
		cameraPositionInformation2.a = cameraPositionInformationConstructor3 = 0.5f;
		fadeOut.color = cameraPositionInformationConstructor4 = cameraPositionInformation2;
	}
}
