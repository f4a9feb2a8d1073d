/*
 * Runs a touch-screen missile launcher simulator in Unity. It reads taps, device shakes and tilt,
 * switches between the side view, the far side and a sight view, and launches a physics-driven
 * missile that the camera can follow. Update sends each tap through the Check* methods, which
 * hit-test GUI textures or raycast scene colliders and then start coroutines such as Zoom,
 * ToggleOtherSide, ToggleSettings or LaunchMissile. A shot runs PrepFireGun, FireGun and
 * LaunchMissile, which spawns the projectile and hands it to StartMissileSequence, CameraFollow
 * and EmitSmoke. LateUpdate then rolls the missile and watches for the top-attack peak, and
 * MissileAppear reloads. Shared flags such as isBusy, missileFiring, missileInFirePosition,
 * missileIsExploded, perspectiveActive and viewNormal decide which actions a tap may start.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FGM148Constructor : MonoBehaviour {
	/// <summary>
	/// Scene parts that the view toggles show and hide as a set. The normal side uses gunBody,
	/// targetingFront/Back and tube, and the far side uses gunBack, the *OtherSide sights, the tube
	/// and the attack switch meshes.
	/// </summary>
	public GameObject gunBody;
	public GameObject perspective;
	public GameObject switchUp;
	public GameObject attackModeCollider;
	public GameObject targetingFront;
	public GameObject targetingBack;
	public GameObject targetingFrontOtherSide;
	public GameObject targetingBackOtherSide;
	public GameObject switchDownOtherSide;
	public GameObject switchUpOtherSide;
	public GameObject tube;
	public GameObject tubeOtherSide;
	public GameObject gunBack;
	public GameObject trigger;
	public GameObject safety;
	public GameObject bricks;
	public GameObject rigidBricks;
	public GameObject grenadeSmoke;
	/// <summary>
	/// Smoke emitters started and stopped on a timeline by EmitSmoke; Start reparents four of them
	/// to the tube or body so they move with the launcher.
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
	public GameObject clipFull;
	public GameObject FireGrenadePrefab;
	public Transform fireGrenadeParent;
	
	/// <summary>
	/// True while the camera looks through the sight. FixedUpdate then steers cameraTargetTransform
	/// by tilt instead of checking for shakes, and LaunchMissile aims along the sight line.
	/// </summary>
	public bool perspectiveActive;
	public bool perspectiveFollow;
	public float perspectiveZOffset = -0.172f;
	public float perspectiveZOffsetOS = -1.999f;
	/// <summary>
	/// Set by FireGun and cleared only at the end of MissileAppear. Update's follow easing and
	/// LateUpdate's missile handling run while it is true.
	/// </summary>
	public bool missileFired;
	public Vector3 mainCameraReturnPosition;
	
	public GameObject missile3D;
	public Transform missile3DTransform;
	/// <summary>
	/// Rest local position of missile3D, stored by cacheReturnPosition and put back whenever the
	/// sight view or follow mode is left.
	/// </summary>
	public Vector3 missile3DReturnLocation;
	public ParticleEmitter missileSmoke;
	public bool missileFiring;
	
	public GameObject wallV2;
	/// <summary>
	/// Delay before the spawned missile plays its "Open" animation in StartMissileSequence;
	/// thrusterIgniteWaitTime is the further delay before the trail smoke and thrust start.
	/// </summary>
	public float finDeployWaitTime = 0.25f;
	public float thrusterIgniteWaitTime = 0.75f;
	public float thrusterEndWaitTime = 1.0f;
	public ParticleEmitter missileTrailSmoke;
	/// <summary>
	/// Total direct-attack thrust, split over thrusterFrames physics steps. With the default 7
	/// frames, each step adds about (1.43, 0.14, 0).
	/// </summary>
	public Vector3 ThrusterForce = new Vector3(10,1,0);
	/// <summary>
	/// Top-attack thrust, used when directAttackMode is false. Its large y part, about 42.9 per
	/// step over 7 steps, lifts the missile until LateUpdate sees it falling and starts
	/// AttackFromTop.
	/// </summary>
	public Vector3 topAttackThrusterForce = new Vector3(10,300,0);
	
	/// <summary>
	/// Overwritten by CameraFollow with 21.38/48 on the normal side and 20.42/120 on the far side.
	/// </summary>
	public float maxCameraOffset = 21.38f;
	public float maxCameraRotationOffset = 48;
	public float cameraFollowAdjustment = -6.1f;
	public bool moveCameraWithMissile;
	/// <summary>
	/// The projectile now in flight. LaunchMissile and CameraFollow set it, and LateUpdate,
	/// AttackFromTop and MissileFinished read its transform and rigidbody.
	/// </summary>
	public Transform currentMissile;
	/// <summary>
	/// Point the follow camera looks at. LateUpdate copies only the missile's x into it, so the
	/// view pans along the flight path without climbing or dropping.
	/// </summary>
	public Transform missileFollowObject;
	public Vector3 missileFollowOriginalPosition;
	/// <summary>
	/// Degrees of roll per unit of vertical speed in LateUpdate; a y velocity of 0.4 gives a 20
	/// degree roll.
	/// </summary>
	public float missileRotationMultiplier = 50;
	public float missileSpinMultiplier = 5;
	
	public GameObject missileFlame;
	
	/// <summary>
	/// Set true by MissileFinished and false by LaunchMissile. FireFromButton fires only while it
	/// is true, so a button shot waits for the previous missile to end.
	/// </summary>
	public bool missileIsExploded;
	/// <summary>
	/// Number of FixedUpdate steps each thrust burst is split across, in both StartMissileSequence
	/// and AttackFromTop.
	/// </summary>
	public int thrusterFrames = 7;
	public float explosionWaitTime = 1.0f;
	public bool directAttackMode = true;
	/// <summary>
	/// Armed after the top-attack climb. LateUpdate clears it when vertical velocity turns
	/// negative, so the dive starts once per launch.
	/// </summary>
	public bool testForMissilePeak;
	/// <summary>
	/// Total dive force in AttackFromTop. With the default 10 over 7 steps, the missile gets about
	/// 1.43 per step along the unit aim vector, doubled in slow motion.
	/// </summary>
	public float targetForceMultiplier = 10.0f;
	
	
	public bool perspectiveViewActive;
	public Vector3 perspectiveViewCameraPosition = new Vector3(-0.789732701f,0.4277877f,-0.3813951f);
	/// <summary>
	/// Added to raw tilt in the sight view. Calibrate sets its x to the negated current tilt, so
	/// the phone's present sideways angle reads as level.
	/// </summary>
	public Vector3 sightsCalibrationVector;
	public GameObject cameraTarget;
	public Transform cameraTargetTransform;
	/// <summary>
	/// Speed scale for the tilt-driven aim target. A full unit tilt at a 0.033 s fixed step moves
	/// it 0.33 units per step.
	/// </summary>
	public float objspeed = 10.0f;
	
	public bool movingToPerspectiveView;
	/// <summary>
	/// Rest position of the aim target, restored by Calibrate.
	/// </summary>
	public Vector3 cameraTargetReturnPosition;
	public Vector3 perspectiveViewBoltOffset;
	public bool followFromPerspective;
	
	public Camera mainCamera;
	
	public GameObject calibrateGUI;
	
	/// <summary>
	/// Screen point of the latest press. Every HitTest in the Check* methods reads it, so Update
	/// stores it before calling them.
	/// </summary>
	private Vector3 fingerPos;
	/// <summary>
	/// Stays false until the first release, so the touch that was already down when the scene
	/// opened is not taken as a tap.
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
	
	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	
	public GameObject followIndicator;
	public Texture2D followYES;
	public Texture2D followNO;
	
	public GUITexture TutorialArrow;
	public GUITexture TutorialTrigger;
	public GUITexture TutorialArrowVertical;
	public Texture2D slideDown;
	public Texture2D slideDownReverse;
	
	public bool arrowAnimating;
	public bool arrowAnimatingVertical;
	public float arrowDestination;
	public float arrowDestinationVertical;
	
	
	public Texture2D pilotNormal;
	public Texture2D pilotReverse;
	public Texture2D wheelNormal;
	public Texture2D wheelReverse;
	public Texture2D triggerNormal;
	public Texture2D triggerReverse;
	/// <summary>
	/// Current tutorial step. AnimateArrow watches steps 1 and 2, AnimateArrowVertical watches
	/// steps 5 and 9, and TutorialStep places a hint only for step 1.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn;
	
	public bool firstBulletFired;
	public bool tempObjectsShowing;
	
	public GameObject fireModeGUI;
	public Texture2D autoFireTexture;
	public Texture2D round3Texture;
	
	public GameObject knifeAttachedGUI;
	
	public Transform cameraTransform;
	
	public GUITexture perspectiveButton;
	public Texture2D perspectiveIcon;
	public Texture2D perspectiveExitIcon;
	public Texture2D ammo17;public Texture2D ammo16;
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
	
	public bool triggerHeldDown;
	public bool autoFireHold;
	public bool is3Round;
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	public bool isSwiping;
	public bool isFiring;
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
	public bool pilotLit;
	public bool isBack;
	public bool isMoving;
	public bool tankFilling;
	public bool followingGrenade;
	/// <summary>
	/// x offset added to the camera's rest point by Update; it is reset to 0 when a touched missile
	/// is released in fire position.
	/// </summary>
	public float grenadeFollowOffset;
	public float smoothing = 25;
	public bool cameraHasFollowed;
	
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
	
	public bool safetyTouched;
	public float safetyOriginal;
	public bool safetyOn = true;
	
	public bool zooming;
	public bool zoomedIn;
	public bool zoomedOut;
	public bool specialZoom;
	
	public bool isSlowMo;
	
	public bool wheelTopTouched;
	public bool wheelBottomTouched;
	public bool triggerOffsetCalc;
	public bool hammerSoundHasTriggered;
	public bool needsBump;
	public bool topLock;
	
	public bool movingToOtherSide;
	public bool viewNormal = true;
	/// <summary>
	/// z offset from originalCameraPosition that Update eases the camera toward. ToggleOtherSide
	/// uses 1.62 mid-swing, 3.4 on the far side and 0 on the normal side.
	/// </summary>
	public float viewDifferentOffset;
	/// <summary>
	/// Short lift of 0.175 during the side swing. Only the non-follow branch of Update applies it.
	/// </summary>
	public float viewHeightJumpOffset;
	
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
	/// 1 at normal speed, 0.25 in slow motion. Waits are multiplied by it and lerp rates divided by
	/// it, which cancels Time.timeScale and keeps real-time timing the same; WaitForSeconds(0.016 *
	/// 0.25) lasts 0.004 game seconds, which is 0.016 real seconds.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration;
	/// <summary>
	/// Low-pass filtered accelerometer axes kept between FixedUpdate calls.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	
	/// <summary>
	/// Time of the last shake-detected event, used for the half-second debounce.
	/// </summary>
	public float lastTime;
	public float topLockOffset;
	
	public float animationFrameTime;
	public int ammoUpdateReference;
	public int pilotAnimationReference;
	public float valveRotationQuotient;
	public Vector3 originalCameraPosition;
	public float originalWheelTopTouchPosition;
	public float originalWheelBottomTouchPosition;
	
	public FGM148CameraControl cameraControlScript;
	public float speed = 5.0f;
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;
	public FlameLoopScript flameLoopScript;
	
	/// <summary>
	/// Ends the analytics session on pause and allows it to resume within 120000 ms, two minutes. A
	/// new session starts on resume.
	/// </summary>
	public void OnApplicationPause(bool paused)
	{
		if(paused == true)
		{
			FlurryAndroid.setContinueSessionMillis(120000);
            FlurryAndroid.onEndSession();
		}
		else
		{
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
			
		}
	}	
	
	/// <summary>
	/// Looks up GUI objects by hierarchy path and loads button textures from Resources, so they
	/// exist before any Start uses them. The paths must match the scene hierarchy, because the
	/// later .guiTexture accesses assume each lookup found an object.
	/// </summary>
	public void Awake () {
		
		
		otherSideGUI = GameObject.Find ("GUITextures/GUITexture-OtherSide");
		topMenuGUI = GameObject.Find	("GUITextures/GUITexture-SettingsOptions");
		GUISettingsButton = GameObject.Find	("GUITextures/GUITexture-SettingsButton");
		GUIFireButton = GameObject.Find		("GUITextures/GUITexture-FireButton");
		GUIZoomButton = GameObject.Find		("GUITextures/GUITexture-ZoomButton");
		GUITutorialButton = GameObject.Find	("GUITextures/GUITexture-TutorialButton");
		settingsMenuGUI = GameObject.Find	("GUITextures/GUITexture-SettingsPanel");
		accessoriesMenuGUI = GameObject.Find("GUITextures/GUITexture-Accessories");
		slowMoGUI = GameObject.Find			("GUITextures/GUITexture-Motion");
		unlimitedAmmoGUI = GameObject.Find	("GUITextures/GUITexture-Ammo");
		thumbstickControlGUI = GameObject.Find("GUITextures/GUITexture-Thumbstick");
		GUIControlCloseMenu = GameObject.Find("GUIControl/GUIControl-CloseMenu");
		GUIControlReload = GameObject.Find	("GUIControl/GUIControl-Reload");
		GUIControlSelectGun = GameObject.Find("GUIControl/GUIControl-SelectGun");
		GameObject accessoriesTab = GameObject.Find ("GUIControl/GUIControl-AccessoriesTab");
		GameObject settingsTab = GameObject.Find	("GUIControl/GUIControl-SettingsTab");
		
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
	
	public void Start () {
		
		
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		
		// Gravity is about a tenth of Earth's, which gives launched missiles long, shallow arcs.
		Physics.gravity = new Vector3 (0.0f, -1.0f, 0.0f);
		
		
		
		chambered = true;
		// Rest point for all the camera easing in Update; it must be captured before any view
		// change moves the camera.
		originalCameraPosition = mainCamera.transform.position;
		
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		
		ammo = 1;
		unlimitedAmmo = false;
		
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		
		gunBody.animation.wrapMode = WrapMode.ClampForever;
		// Records the rest poses while the scene is still in its starting layout.
		cacheReturnPosition();
		
		cameraTransform = mainCamera.transform;
		
		isSettingsMenu = false;
		
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		
		
		
		// GetFloat returns 0 when the key was never saved, so a first run takes the regular
		// branch; only a stored -1 selects inverted.
		float thumbDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		
		if(thumbDirection == -1.0f)
		{
			cameraControlScript.thumbstickDirection = -1.0f;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
			regularThumbstick = false;
			
		}
		else
		{
			cameraControlScript.thumbstickDirection = 1.0f;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
			regularThumbstick = true;
		}
		
		slowMoFactor = 1;
		
		// Parenting the emitters makes the smoke follow the launcher when it moves or animates.
		frontSmoke.transform.parent = tube.transform;
		rearSmoke.transform.parent = tube.transform;
		frontExplosiveSmoke.transform.parent = gunBody.transform;
		explosiveSmoke.transform.parent = gunBody.transform;
		
		
		// Time.timeScale persists across scene loads, so normal speed is set again here.
		Time.timeScale = 1;
		slowMoFactor = 1;
		
	}
	
	/// <summary>
	/// Stores the camera, missile, follow-point and aim-target rest positions that
	/// TogglePerspective, ToggleFollowMode, ReturnMissileCamera and Calibrate restore. Call it only
	/// while everything is in its rest pose.
	/// </summary>
	public void cacheReturnPosition()
	{
		mainCameraReturnPosition = mainCamera.transform.position;
		missile3DReturnLocation = missile3DTransform.localPosition;
		missileFollowOriginalPosition = missileFollowObject.position;
		cameraTargetReturnPosition = cameraTarget.transform.position;
	}	
	
	
	/// <summary>
	/// Outside the sight view, fires on a sharp shake. In the sight view, it moves the aim target
	/// by tilt and points the camera at it, except while the view is switching or the camera
	/// follows a missile.
	/// </summary>
	public void FixedUpdate () 
	{
		if(perspectiveActive == false)
		{
			/*accelerometer begins */
			
	        // Low pass filter  
           myAccelerometer1 = (Input.acceleration.x * 0.1f) + (myAccelerometer1 * (1.0f - 0.1f));
           // Exponential low-pass with weight 0.1. A steady raw reading of 1 gives 0.1, 0.19,
           // 0.271 and so on, so slow tilt is absorbed into these values.
           myAccelerometer2 = (Input.acceleration.y * 0.1f) + (myAccelerometer2 * (1.0f - 0.1f));
           myAccelerometer3 = (Input.acceleration.z * 0.1f) + (myAccelerometer3 * (1.0f - 0.1f));
            // high pass = raw - low  
           var accelerationX = Input.acceleration.x - myAccelerometer1;
           var accelerationY = Input.acceleration.y - myAccelerometer2;
           var accelerationZ = Input.acceleration.z - myAccelerometer3;
            var Acceleration = Mathf.Sqrt(accelerationX * accelerationX + accelerationY * accelerationY + accelerationZ * accelerationZ);
            
            // A jolt of 2.2 g or more counts as a shake. The timestamp updates even when firing is
            // blocked, so any jolt starts a fresh 0.5 s lockout.
            if(Acceleration >= 2.2f)
            {
            	if(Time.time > lastTime + .5f)
            	{
					if(!needsBump && !isFiring && !isBusy)
					FireFromButton();
					lastTime = Time.time; 
            	}
            }
            
            /*accelerometer ends */
		}
		else if(!movingToPerspectiveView && !cameraHasFollowed)
		{
			Vector3 dir = Vector3.zero;
        	Vector3 tilt = Input.acceleration;
        	// Calibration shifts the tilt, so the angle captured by Calibrate acts as zero.
        	tilt = sightsCalibrationVector + tilt;
			dir.x = 0;
			// Sideways tilt moves the target up or down, with the sign flipped, and forward tilt
			// moves it in depth; x is held at 0.
			dir.y = -tilt.x;
			dir.z = tilt.y;
			// Normalizing only above length 1 caps full-tilt speed and keeps small tilts
			// proportional.
			if (dir.sqrMagnitude > 1)
				dir.Normalize();           
	        dir *= Time.fixedDeltaTime;
	        cameraTargetTransform.Translate (dir * objspeed);
	       
	       	// Limits the aim target to z in [-1.5, 1.5] and y in [-1.02, 1.1] of local space, so
	       	// the sight cannot swing past the scene.
	       	var newCamPos1 = Mathf.Clamp(cameraTargetTransform.localPosition.z, -1.5f, 1.5f);
	       	var udpatePosition1 = cameraTargetTransform.localPosition;
	       	udpatePosition1.z = newCamPos1;
	       	cameraTargetTransform.localPosition = udpatePosition1;
	       	
	       	
	       	var newCamPos = Mathf.Clamp(cameraTargetTransform.localPosition.y, -1.02f, 1.1f);
	       	var udpatePosition = cameraTargetTransform.localPosition;
	       	udpatePosition.y = newCamPos;
	       	cameraTargetTransform.localPosition = udpatePosition;
	       	
			cameraTransform.LookAt(cameraTargetTransform);
		}
	}
	
	/// <summary>
	/// Eases the camera toward its rest offset, handles the back and menu keys, and dispatches
	/// press, release and hold input. Camera easing comes first, so the offsets set this frame by
	/// the coroutines take effect next frame.
	/// </summary>
	public void Update () 
	{
		if(zoomedIn == false && perspectiveActive == false)
		{
			if(followingGrenade && missileFired == true)
			{
				if(cameraTransform.position != originalCameraPosition + new Vector3(grenadeFollowOffset,0,viewDifferentOffset))
				{
					if(viewNormal)
						cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset,0,viewDifferentOffset), Time.deltaTime * 15 / slowMoFactor);
					else
						cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset,0,viewDifferentOffset), Time.deltaTime * 15 / slowMoFactor);
				}
			}
			else if(mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset,0,viewDifferentOffset))
			{
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime * 15 / slowMoFactor);
			}
		}
		else if(zoomedIn == true && perspectiveActive == false)
		{
			// Zoomed in, only z is compared and the rate rises to 25, about 0.4 per frame. Easing
			// is skipped while flameOn is set.
			if(mainCamera.transform.position.z !=originalCameraPosition.z + viewDifferentOffset && !flameOn)
			{
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset,0,viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
			}
		}
		
		// The Android back key arrives as Escape. Time settings are restored before leaving,
		// because they persist into the next scene; the level name is left in PlayerPrefs under
		// "LoadLevel".
		if(Input.GetKeyUp(KeyCode.Escape) && firstTouch == true)
		{
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.033F;
			PlayerPrefs.SetString("LoadLevel","GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		
		if(Input.GetKeyUp(KeyCode.Menu) && firstTouch == true)
		{
			//sets the options panel
			audio.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
			
		}
		
		// Every Check* method hit-tests the same fingerPos on its own, so one tap can start more
		// than one action if their GUI textures overlap.
		if(Input.GetMouseButtonDown(0) && firstTouch == true)
		{
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
				
				if(!isSettingsMenu)
				{
					CheckFollowMode();
					CheckTutorial();
					CheckOtherSide();
					CheckPerspective();
					CheckZoom();
					CheckSettings();
					CheckFireButton();
					CheckColliders();
					CheckCalibrate();
				}
				
				else 
				{
					// With a menu open, only the menu controls are checked, so taps on the
					// launcher or the view buttons are ignored.
					if(isAccessoriesMenu == true)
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
		
		// A release ends the trigger hold and wheel touches. AutoFireHold briefly raises
		// autoFireHold to mark that a release just happened.
		if (Input.GetMouseButtonUp(0)) 
		{
			if(firstTouch == true)
			{
				triggerTapReference+=1;
				triggerHeldDown = false;
				
				bulletsFired = 0;
				
				StartCoroutine(AutoFireHold());
				wheelTopTouched = false;
				wheelBottomTouched = false;
				
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				
				if(isSettingsMenu == false)
				{
					
					if(missileTouched == true)
					{
						missileTouched = false;
						if(missileInFirePosition == true)
						{
							grenadeFollowOffset = 0;
							cameraControlScript.grenadeOffset = 0;
						    specialZoom = false;
						}
					}
					
					
					safetyTouched = false;
				}
			}
			
			else
			{
				// The first release after load only arms input; see firstTouch.
				firstTouch = true;
			}
		}
		
		if (Input.GetMouseButton(0) && firstTouch==true)
		{
			if(!isSettingsMenu)
			{
				SlideTouch();
			}
		}
       
	}
	
	
	/// <summary>
	/// Runs after physics each frame. It rolls the live missile by its vertical speed, starts the
	/// top-attack dive at the peak, and pans the follow camera.
	/// </summary>
	public void LateUpdate()
	{
		if(missileFired == true && missileIsExploded == false)
		{
			float directionCheck = currentMissile.rigidbody.velocity.y;
			
			// A negative y velocity means the climb is over; clearing the flag first keeps
			// AttackFromTop from starting again on later frames.
			if(testForMissilePeak == true && directionCheck < 0)
			{
				testForMissilePeak = false;
				StartCoroutine(AttackFromTop());
			}
			
			//spin with the move...
			float missileRotationZ = directionCheck*missileRotationMultiplier;
			
			Vector3 missileRotate = currentMissile.localEulerAngles;
			missileRotate.z = missileRotationZ;
			currentMissile.localEulerAngles = missileRotate;
			
			if(moveCameraWithMissile)
			{
				//move the camera with the grenade...
				float missileMoveLocation = currentMissile.position.x;
				Vector3 missileMoveObject = missileFollowObject.position;
				missileMoveObject.x = missileMoveLocation;
				missileFollowObject.position = missileMoveObject;
				cameraTransform.LookAt(missileFollowObject);
				
			}
		}
	}
	
	/// <summary>
	/// Leaves for gun selection. Time settings are reset first, because they persist across scene
	/// loads.
	/// </summary>
	public void CheckBackToGunSelection()
	{
		if(GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			Time.fixedDeltaTime = 0.033F;
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel","GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}
	
	/// <summary>
	/// The zooming flag blocks a second tap while the FOV steps; zoom is also refused while the
	/// camera follows a missile.
	/// </summary>
	public void CheckZoom()
	{
		if(GUIZoomButton.guiTexture.HitTest(fingerPos) && zooming == false && cameraHasFollowed == false)
		{
			StartCoroutine(Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Steps the field of view one degree per tick, then snaps to the exact end value. In the sight
	/// view the FOV runs between 18.25 and 5.20 in 13 steps, and otherwise between 18.25 and 9.175
	/// in 9 steps. Each wait is multiplied by slowMoFactor, so a zoom takes the same real time in
	/// slow motion.
	/// </summary>
	public IEnumerator Zoom()
	{
		if(perspectiveActive == true)
		{
			if(zoomedIn == true)
			{
				zooming = true;
				zoomedIn = false;
				cameraControlScript.zoomedIn = false;
				if(silenced == false && knifeActive == false)
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				else 
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
				GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
				// Counts 5 to 17, which gives 13 frames, before the final 18.25.
				for(int i = 5;i<18;i+=1)
				{
					mainCamera.fieldOfView = i;
					yield return new WaitForSeconds(0.016f * slowMoFactor);
				}
				mainCamera.fieldOfView = 18.25f;
				zooming = false;
			}
			else
			{
				if(isTutorialOn)
				ToggleTutorialObjects();
				
				zooming = true;
				zoomedIn = true;
				cameraControlScript.zoomedIn = true;
				
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
				GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
				// Starts at 18.2 and steps down while above 5: 18.2, 17.2 … 6.2, then snaps to
				// 5.20.
				for(float i = 18.2f;i>5;i-=1)
				{
					mainCamera.fieldOfView = i;
					yield return new WaitForSeconds(0.016f * slowMoFactor);
				}
				mainCamera.fieldOfView = 5.20f;
				zooming = false;
			}
		}
		else
		{
			if(zoomedIn == true)
			{
				zooming = true;
				zoomedIn = false;
				cameraControlScript.zoomedIn = false;
				if(silenced == false && knifeActive == false)
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				else 
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
				GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
				for(int i = 9;i<18;i+=1)
				{
					mainCamera.fieldOfView = i;
					yield return new WaitForSeconds(0.016f * slowMoFactor);
				}
				mainCamera.fieldOfView = 18.25f;
				zooming = false;
			}
			else
			{
				if(isTutorialOn)
				ToggleTutorialObjects();
				
				zooming = true;
				zoomedIn = true;
				cameraControlScript.zoomedIn = true;
				
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
				GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
				// 18.2 down to 10.2 in 9 steps, then 9.175.
				for(float i = 18.2f;i>10;i-=1)
				{
					mainCamera.fieldOfView = i;
					yield return new WaitForSeconds(0.016f * slowMoFactor);
				}
				mainCamera.fieldOfView = 9.175f;
				zooming = false;
			}
		}
	}
	
	public void CheckSlowMo()
	{
		if(slowMoGUI.guiTexture.HitTest(fingerPos))
		{
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Toggles slow motion. Game time runs at a quarter of normal speed, and the physics step drops
	/// from 0.033 to 0.016 game seconds, which is 0.064 real seconds. Halving the step halves the
	/// impulse each AddForce(ForceMode.Force) call gives, which is why the launch and thrust code
	/// doubles its forces while isSlowMo.
	/// </summary>
	public void SlowMo()
	{
		if(isSlowMo == true)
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
			Time.fixedDeltaTime = 0.033F;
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
			
			animationFrameTime = 0.010f;
			Time.fixedDeltaTime = 0.016F;
		}
	}
	
	public void CheckLimitedAmmo()
	{
		if(unlimitedAmmoGUI.guiTexture.HitTest(fingerPos))
		{
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Turning unlimited on also resets ammo to 1; turning it off leaves ammo as it was.
	/// </summary>
	public void LimitAmmo()
	{
		if(unlimitedAmmo == true)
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
			ammo=1;
		}
	}
	
	public void CheckThumbstick()
	{
		if(thumbstickControlGUI.guiTexture.HitTest(fingerPos))
		{
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Flips the thumbstick direction and saves it under "thumbstickDirection", which Start reads
	/// on the next load.
	/// </summary>
	public void SetThumbstick()
	{
		if(regularThumbstick == true)
		{
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1.0f);
			cameraControlScript.thumbstickDirection = -1.0f;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1.0f);
			cameraControlScript.thumbstickDirection = 1.0f;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
		}
	}
	
	public void CheckAccessories()
	{
	}
	
	/// <summary>
	/// Switches the open menu to the accessories panel; isAccessoriesMenu changes which Check*
	/// methods Update runs while a menu is open.
	/// </summary>
	public void ChooseAccessories()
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
	
	public void CheckPerspective()
	{
		if(cameraHasFollowed==false)
		{
			if(perspectiveButton.guiTexture.HitTest(fingerPos))
			{
				TogglePerspective();
			}
		}
	}
	
	/// <summary>
	/// Switches between the side view and the sight view. Leaving the sight view removes
	/// missile3D's physics, resets it, rebuilds the wall and restores the launcher meshes for the
	/// current side. Entering it turns the camera 90 degrees, hides the launcher and shows the
	/// sight overlay and calibrate button.
	/// </summary>
	public void TogglePerspective()
	{
		if(perspectiveActive)
		{
			movingToPerspectiveView = true;
			
			// Removing the Rigidbody and resetting the local position puts the display missile
			// back in the tube even if it had fallen.
			Destroy(missile3D.GetComponent(typeof(Rigidbody)));
			missile3D.renderer.enabled = false;
			missile3DTransform.localPosition = missile3DReturnLocation;
			
			perspectiveButton.guiTexture.texture = perspectiveIcon;
			perspectiveActive = false;
			attackModeCollider.active = false;
			// If a shot was fired with limited ammo, the reload sequence starts on the way out.
			if(missileFired == true && unlimitedAmmo == false) StartCoroutine(MissileAppear());
			
			// Removing every brick Rigidbody lets the "Rebuild" animation move the bricks without
			// physics pulling them back.
			Component[] everyBrickRigidbody = wallV2.GetComponentsInChildren(typeof(Rigidbody));
			foreach(Component brickRigidbody in everyBrickRigidbody)
			        Destroy(brickRigidbody);
			
			wallV2.animation.Play("Rebuild");
			
			
			if(viewNormal)
			{
				// Fixed camera poses for each side. They do not use originalCameraPosition, so
				// Update then eases from here toward its usual target.
				mainCamera.transform.position = new Vector3(-0.015f,0.2f,-0.08f);
				mainCamera.transform.localEulerAngles = new Vector3(0,0,0);
				
				gunBody.renderer.enabled = true;
				targetingFront.renderer.enabled = true;
				targetingBack.renderer.enabled = true;
				tube.renderer.enabled = true;
			}
			else
			{
				mainCamera.transform.position = new Vector3(-0.015f,0.2f,0.75f);
				mainCamera.transform.localEulerAngles = new Vector3(0,180,0);
				
				gunBack.renderer.enabled = true;
				targetingFrontOtherSide.renderer.enabled = true;
				targetingBackOtherSide.renderer.enabled = true;
				tubeOtherSide.renderer.enabled = true;
				if(directAttackMode)
					switchDownOtherSide.renderer.enabled = true;
				else
					switchUpOtherSide.renderer.enabled = true;
			}
			
			zoomedIn = false;
			          
			        mainCamera.fieldOfView = 18.25f;
			
			perspective.renderer.enabled = false;
			switchUp.renderer.enabled = false;
			calibrateGUI.guiTexture.enabled = false;
			
			missile3D.renderer.enabled = false;
			
			movingToPerspectiveView = false;
		}
		else
		{
			movingToPerspectiveView = true;
			
			perspectiveActive = true;
			attackModeCollider.active = true;
			perspectiveButton.guiTexture.texture = perspectiveExitIcon;
			
			if(isTutorialOn)
			ToggleTutorialObjects();
			
			if(viewNormal)
			mainCamera.transform.position = new Vector3(-0.015f,0.2f,-0.08f);
			else
			mainCamera.transform.position = new Vector3(-0.015f,0.4f,-0.167f);
			
			if(viewNormal) 
			{
				Vector3 turn;
				int turnDegree = 90;
				turn = mainCamera.transform.localEulerAngles;
				turn.y = turnDegree;
				mainCamera.transform.localEulerAngles = turn;
				
			}
			else
			{
				Vector3 turn2;
				int turnDegree2 = 90;
				turn2 = mainCamera.transform.localEulerAngles;
				turn2.y = turnDegree2;
				mainCamera.transform.localEulerAngles = turn2;
			}
			
			if(viewNormal) 
			{
				gunBody.renderer.enabled = false;
				targetingFront.renderer.enabled = false;
				targetingBack.renderer.enabled = false;
				tube.renderer.enabled = false;
			}
			else
			{
				gunBack.renderer.enabled = false;
				targetingFrontOtherSide.renderer.enabled = false;
				targetingBackOtherSide.renderer.enabled = false;
				tubeOtherSide.renderer.enabled = false;
			}
			
			perspective.renderer.enabled = true;
			// The top-attack indicator in the sight is shown only when direct attack is off.
			if(!directAttackMode)
			switchUp.renderer.enabled = true;
			calibrateGUI.guiTexture.enabled = true;
			missile3D.renderer.enabled = true;
			movingToPerspectiveView = false;
		}
	}
	
	
	public void CheckOtherSide()
	{
		if(otherSideGUI.guiTexture.HitTest(fingerPos) && movingToOtherSide == false && perspectiveActive == false && moveCameraWithMissile == false)
		{
			StartCoroutine(ToggleOtherSide());
		}
	}
	
	
	/// <summary>
	/// Swings the camera to the other side in two stages. For 0.25 s it heads for a midpoint that
	/// is 1.62 deep and raised 0.175; it then flips the yaw and sets the final depth, 3.4 or 0, and
	/// Update's easing makes the motion. movingToOtherSide blocks another swing and button firing
	/// until the last 0.2 s has passed.
	/// </summary>
	public IEnumerator ToggleOtherSide()
	{
		movingToOtherSide = true;
		if(viewNormal==true)
		{
			viewNormal = false;
			
			viewDifferentOffset = 1.62f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f*slowMoFactor);
			
			if(isTutorialOn)
			TutorialStep(tutorialStep);
			
			Vector3 turn;
			int turnDegree180 = 180;
			turn = cameraTransform.localEulerAngles;
			turn.y = turnDegree180;
			cameraTransform.localEulerAngles = turn;
			viewDifferentOffset = 3.4f;
			viewHeightJumpOffset = 0f;
			
			// Mesh swapping is skipped in the sight view, because that view hides the launcher.
			if(!perspectiveActive)
			{
				targetingFront.renderer.enabled = false;
				targetingBack.renderer.enabled = false;
				targetingFrontOtherSide.renderer.enabled = true;
				targetingBackOtherSide.renderer.enabled = true;
				if(directAttackMode)
					switchDownOtherSide.renderer.enabled = true;
				else
					switchUpOtherSide.renderer.enabled = true;
				tube.renderer.enabled = false;
				tubeOtherSide.renderer.enabled = true;
			}
			
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
		else
		{
			viewNormal = true;
			viewDifferentOffset = 1.62f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f*slowMoFactor);
			
			if(isTutorialOn)
			TutorialStep(tutorialStep);
			
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0f;
			
			
			Vector3 turn2;
			int turnDegree0 = 0;
			turn2 = cameraTransform.localEulerAngles;
			turn2.y = turnDegree0;
			cameraTransform.localEulerAngles = turn2;
			if(!perspectiveActive)
			{
				targetingFront.renderer.enabled = true;
				targetingBack.renderer.enabled = true;
				targetingFrontOtherSide.renderer.enabled = false;
				targetingBackOtherSide.renderer.enabled = false;
				if(directAttackMode)
					switchDownOtherSide.renderer.enabled = false;
				else
					switchUpOtherSide.renderer.enabled = false;
				tube.renderer.enabled = true;
				tubeOtherSide.renderer.enabled = false;
			}
			
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
				
		}
		
		
		
	}
	
	public void CheckSettings()
	{
		if(GUISettingsButton.guiTexture.HitTest(fingerPos) && isSettingsMenu == false && isBusy == false)
		{
			StartCoroutine(ToggleSettings());
		}
	}
	
	/// <summary>
	/// Opens or closes the settings panel. isBusy is held for one frame, which keeps a fire or
	/// reload from starting in the same frame as the toggle.
	/// </summary>
	public IEnumerator ToggleSettings()
	{
		isBusy = true;
		if(isSettingsMenu == true)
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
			
			if(isTutorialOn)
			ToggleTutorialObjects();
			
		}
		
		yield return null;
		isBusy = false;
		
	}
	
	/// <summary>
	/// Closes the menu on a tap outside the panel, unless the tap is on the gun-select control, or
	/// on the close control.
	/// </summary>
	public void CheckCloseSettings()
	{
		if((!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu == true && !GUIControlSelectGun.guiTexture.HitTest(fingerPos)) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine(ToggleSettings());
		}
	}
	
	
	/// <summary>
	/// Slides the horizontal tutorial arrow toward arrowDestination while the step stays 1 or 2.
	/// When step 1 ends by moving to step 2, the second block picks up the animation at once; any
	/// other change ends the coroutine.
	/// </summary>
	public IEnumerator AnimateArrow()
	{
		TutorialArrow.guiTexture.enabled = true;
		Transform arrowTransform=null;
		arrowTransform = TutorialArrow.transform;
	
		if(tutorialStep==1)
		{
			arrowAnimating = true;
			while(tutorialStep == 1 && isTutorialOn == true)
			{ 
				Vector3 arrowPosition = arrowTransform.position;
				// Each tick moves 4 * deltaTime / slowMoFactor of the gap, about 6% at 60 fps, so
				// the arrow slows as it nears the target.
				arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime*4/slowMoFactor);
				arrowTransform.position = arrowPosition;
	        	yield return new WaitForSeconds(0.016f);
	       	
			}
			arrowAnimating = false;
		}
		if(tutorialStep==2)
		{
			arrowAnimating = true;
			while(tutorialStep == 2 && isTutorialOn == true)
			{ 
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime*4/slowMoFactor);
				arrowTransform.position = arrowPosition;
	        	yield return new WaitForSeconds(0.016f);
	       	
			}
			arrowAnimating = false;
		}
	}
	
	/// <summary>
	/// Vertical version of AnimateArrow, active for tutorial steps 5 and 9.
	/// </summary>
	public IEnumerator AnimateArrowVertical()
	{
		TutorialArrowVertical.guiTexture.enabled = true;
		Transform arrowTransform=null;
		arrowTransform = TutorialArrowVertical.transform;
	
		if(tutorialStep==5)
		{
			arrowAnimatingVertical = true;
			while(tutorialStep == 5 && isTutorialOn == true)
			{ 
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.y = Mathf.Lerp(arrowTransform.position.y, arrowDestinationVertical, Time.deltaTime*4/slowMoFactor);
				arrowTransform.position = arrowPosition;
	        	yield return new WaitForSeconds(0.016f);
	       	
			}
			arrowAnimatingVertical = false;
		}
		if(tutorialStep==9)
		{
			arrowAnimatingVertical = true;
			while(tutorialStep == 9 && isTutorialOn == true)
			{ 
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.y = Mathf.Lerp(arrowTransform.position.y, arrowDestinationVertical, Time.deltaTime*4/slowMoFactor);
				arrowTransform.position = arrowPosition;
	        	yield return new WaitForSeconds(0.016f);
	       	
			}
			arrowAnimatingVertical = false;
		}
	}
	
	
	public void CheckTutorial()
	{
		if(GUITutorialButton.guiTexture.HitTest(fingerPos) && perspectiveActive == false)
		{
			ToggleTutorialObjects();
		}
	}
	
	/// <summary>
	/// Turning the tutorial on leaves slow motion and zooms out first, because Zoom toggles when
	/// zoomedIn is true, and then shows the current step. Turning it off fades out the hint
	/// textures that are visible.
	/// </summary>
	public void ToggleTutorialObjects()
	{
		if(isTutorialOn==false)
		{
			if(isSlowMo == true) SlowMo();
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			if(silenced==false)
			{
				if(zoomedIn==true)
					StartCoroutine(Zoom());
			}
			else
			{
				if(zoomedIn==true)
					StartCoroutine(Zoom());
			}
			TutorialStep(tutorialStep);
				
		}				
		else
		{
			isTutorialOn = false;
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
			if(TutorialArrow.guiTexture.enabled == true) StartCoroutine(FadeOutGUITexture(TutorialArrow));
			if(TutorialArrowVertical.guiTexture.enabled == true) StartCoroutine(FadeOutGUITexture(TutorialArrowVertical));
	
			if(TutorialTrigger.guiTexture.enabled == true) StartCoroutine(FadeOutGUITexture(TutorialTrigger));
		}
	}
	
	public void CheckFireButton()
	{
		if(GUIFireButton.guiTexture.HitTest(fingerPos))
		{
			triggerHeldDown = true;
						
			if(isBusy == false && isFiring == false && movingToOtherSide == false)
			{
				FireFromButton();
			}
			GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
		}
	}
	
	/// <summary>
	/// Fires only when nothing is busy, a missile is loaded or ammo is unlimited, and the previous
	/// missile has finished. With no missile loaded, it clicks empty.
	/// </summary>
	public void FireFromButton()
	{
		if(isBusy == false && isFiring == false)
		{
			if(missileInFirePosition==true || unlimitedAmmo == true)
			{
				if(missileFiring == false && missileIsExploded == true)
				PrepFireGun();
			}
			else
			{
				audio.PlayOneShot(emptyClick);
			}
		}
	}
	
	public void CheckFollowMode()
	{
		if(followIndicator.guiTexture.HitTest(fingerPos))
		{
			ToggleFollowMode();
		}
	}
	
	/// <summary>
	/// Toggles the camera follow mode. Turning it off resets the display missile, wall, launcher,
	/// FOV and yaw for the current side. Turning it on mid-flight attaches the camera at once, but
	/// only when not zoomed and not in the sight view.
	/// </summary>
	public void ToggleFollowMode()
	{
		if(followingGrenade==true)
		{
			followingGrenade = false;
			perspectiveFollow = false;
			
			Destroy(missile3D.GetComponent(typeof(Rigidbody)));
			missile3D.renderer.enabled = false;
			missile3DTransform.localPosition = missile3DReturnLocation;
		
			RebuildWall();
			ShowGun();
			if(cameraHasFollowed == true)
			{
				if(unlimitedAmmo == false) StartCoroutine(MissileAppear());
				mainCamera.fieldOfView = 18.25f;
				cameraTransform.localEulerAngles = new Vector3(0,0,0);
				zoomedIn = false;
			}
			followFromPerspective = false;
			moveCameraWithMissile = false;
			cameraHasFollowed = false;
			followIndicator.guiTexture.texture = followNO;
			
			if(!perspectiveActive)
			{
				if(viewNormal) 
				{
					int turnDegree = 0;
					Vector3 turn;
					turn = mainCamera.transform.localEulerAngles;
					turn.y = turnDegree;
					mainCamera.transform.localEulerAngles = turn;
				}
				else
				{
					int turnDegree2 = 180;
					Vector3 turn2;
					turn2 = mainCamera.transform.localEulerAngles;
					turn2.y = turnDegree2;
					mainCamera.transform.localEulerAngles = turn2;
				}
			}
			
			audio.PlayOneShot(menuSound1);
		}
		else
		{
			followingGrenade = true;
			followIndicator.guiTexture.texture = followYES;
			if(followingGrenade==true && zoomedIn==false && missileFired && !missileIsExploded && !perspectiveActive)
			{
				cameraHasFollowed = true;
				moveCameraWithMissile = true;
			}
			audio.PlayOneShot(menuSound2);
		}
	}
	
	public void RebuildWall()
	{
		Component[] everyBrickRigidbody = wallV2.GetComponentsInChildren(typeof(Rigidbody));
			foreach(Component brickRigidbody in everyBrickRigidbody)
			        Destroy(brickRigidbody);
		
		wallV2.animation.Play("Rebuild");
	}
	
	/// <summary>
	/// Marks the 0.11 s after a release.
	/// </summary>
	public IEnumerator AutoFireHold()
	{
		autoFireHold = true;
		yield return new WaitForSeconds(0.11f);
		autoFireHold = false;
	}
	
	public IEnumerator ConstantFireTimer()
	{
		yield return new WaitForSeconds(0.65f * slowMoFactor);
		CheckAutoFire();
	}
	
	/// <summary>
	/// While the trigger is held and ammo remains, it reschedules itself every 0.65 s of real time
	/// through ConstantFireTimer.
	/// </summary>
	public void CheckAutoFire()
	{
		if(triggerHeldDown)
		{
			if(ammo > 0)
			{
				// Cycles 1, 2, 1, 2: from 0 it gives 1, from 1 gives 2, from 2 gives 1. Ammo
				// therefore drops on every second check.
				ammoUpdateReference = ammoUpdateReference % 2 + 1;
				if(ammoUpdateReference == 1)
				{
					ammo--;
					UpdateClip();
				}
				StartCoroutine(ConstantFireTimer());
			}
			else
			{
				audio.PlayOneShot(emptyClick);
				TutorialStep(4);
			}
		}
	}
	
	public void CheckReloadButton()
	{
		if(GUIControlReload.guiTexture.HitTest(fingerPos) && !needsBump)
		{
			cameraControlScript.SetNavigate(false);
			if(!isBusy)
				StartCoroutine(Reload());
		}
	}
	
	/// <summary>
	/// Empties the clip, then plays the 1.15 s reload animation if nothing else is running. The
	/// step 1 tutorial hint is shown whether or not the reload ran.
	/// </summary>
	public IEnumerator Reload()
	{
		ammo = 0;
		UpdateClip();
		if(!isBusy && !isFiring)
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
	/// Casts a ray from the tap up to 5 units and matches scene controls by collider name. Unlike
	/// FireFromButton, the trigger path checks missileFiring but not isFiring or missileIsExploded.
	/// </summary>
	public void CheckColliders()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, 5))
		{
			if(hit.collider.name == "TriggerControl")
			{
				triggerHeldDown = true;
				cameraControlScript.SetNavigate(false);
				if(!isBusy)
				{
					if(missileInFirePosition || unlimitedAmmo)
					{
						if(!missileFiring)
							PrepFireGun();
					}
					else
					{
						audio.PlayOneShot(emptyClick);
					}
				}
			}
			
			// The attack switch flips directAttackMode, which StartMissileSequence reads at
			// launch. In the sight view the indicator overlay changes; otherwise the far-side
			// switch meshes swap.
			if(hit.collider.name == "AttackModeControl")
			{
				if(directAttackMode)
				{
					directAttackMode = false;
					if(perspectiveActive)
						switchUp.renderer.enabled = true;
					else
					{
						switchUpOtherSide.renderer.enabled = true;
						switchDownOtherSide.renderer.enabled = false;
					}
					audio.PlayOneShot(menuSound1);
				}
				else
				{
					directAttackMode = true;
					if(perspectiveActive)
						switchUp.renderer.enabled = false;
					else
					{
						switchUpOtherSide.renderer.enabled = false;
						switchDownOtherSide.renderer.enabled = true;
					}
					audio.PlayOneShot(menuSound2);
				}
			}
		}
	}
	
	/// <summary>
	/// missileFiring is raised before the launch, so taps are ignored until LaunchMissile clears it
	/// 3.1 s later.
	/// </summary>
	public void PrepFireGun()
	{
		missileFiring = true;
		FireGun();
		if(isTutorialOn)
			TutorialTrigger.guiTexture.enabled = false;
	}
	
	public void FireGun()
	{
		missileFired = true;
		if(!isSlowMo)
			audio.PlayOneShot(gunShot);
		else
			audio.PlayOneShot(shootSlowMo);
		gunBody.animation.Play("Fire");
		if(perspectiveActive)
			StartCoroutine(RecoilSights());
		missile3D.renderer.enabled = true;
		StartCoroutine(LaunchMissile());
	}
	
	/// <summary>
	/// Records the projectile and, in follow mode, resets zoom, sets the side-specific follow
	/// offsets, enables LateUpdate's camera panning and widens the FOV to 6 for direct attack or 10
	/// for top attack.
	/// </summary>
	public void CameraFollow(Transform objectToFollow)
	{
		currentMissile = objectToFollow;
		if(followingGrenade)
		{
			if(zoomedIn)
			{
				mainCamera.fieldOfView = 18.25f;
				zoomedIn = false;
			}
			cameraHasFollowed = true;
			if(viewNormal)
			{
				cameraControlScript.grenadeOffset = 21.38f;
				maxCameraOffset = 21.38f;
				maxCameraRotationOffset = 48;
			}
			else
			{
				cameraControlScript.grenadeOffset = 20.42f;
				maxCameraOffset = 20.42f;
				maxCameraRotationOffset = 120;
			}
		}
		
		if(followingGrenade)
		{
			moveCameraWithMissile = true;
			if(directAttackMode)
				StartCoroutine(AdjustCameraField(6, 180f));
			else
				StartCoroutine(AdjustCameraField(10, 180f));
		}
	}
	
	/// <summary>
	/// Lerps the yaw for 25 frames and then snaps to newAngle, so the end angle is exact whatever
	/// the frame rate.
	/// </summary>
	public IEnumerator AdjustCameraAngle(float newAngle)
	{
		for(int i = 0; i < 25; i++)
		{
			Vector3 cameraAngle = cameraTransform.localEulerAngles;
			cameraAngle.y = Mathf.Lerp(cameraTransform.localEulerAngles.y, newAngle, Time.deltaTime * 25);
			cameraTransform.localEulerAngles = cameraAngle;
			yield return null;
		}
		
		Vector3 finalAngle = cameraTransform.localEulerAngles;
		finalAngle.y = newAngle;
		cameraTransform.localEulerAngles = finalAngle;
	}
	
	/// <summary>
	/// Lerps the FOV over a time span of maxFrames / 60 seconds, 3 s for 180, while the loop counts
	/// frames. At 60 fps both end together; at 30 fps t reaches 1 after 90 frames, and the
	/// remaining frames hold the target.
	/// </summary>
	public IEnumerator AdjustCameraField(float newField, float maxFrames)
	{
		float prevCameraField = mainCamera.fieldOfView;
		float startTime = Time.time;
		float adjustmentDuration = maxFrames / 60;
		for(int i = 0; i < maxFrames; i++)
		{
			mainCamera.fieldOfView = Mathf.Lerp(prevCameraField, newField, (Time.time - startTime) / adjustmentDuration);
			yield return null;
		}
	}
	
	/// <summary>
	/// Marks the flight over, hides the projectile and stops its trail. After explosionWaitTime it
	/// brings a following camera back when ammo is limited.
	/// </summary>
	public IEnumerator MissileFinished(string explodedWhere)
	{
		missileIsExploded = true;
		currentMissile.gameObject.renderer.enabled = false;
		missileTrailSmoke.emit = false;
		yield return new WaitForSeconds(explosionWaitTime);
		if(cameraHasFollowed && followingGrenade && !unlimitedAmmo)
			StartCoroutine(ReturnMissileCamera());
	}
	
	/// <summary>
	/// Levels the camera's pitch and roll, then over 32 frames eases the look point back to its
	/// stored x and the FOV toward 18.25. After that it reloads, rebuilds the wall and restores the
	/// side view.
	/// </summary>
	public IEnumerator ReturnMissileCamera()
	{
		Vector3 cameraAngle = cameraTransform.localEulerAngles;
		cameraAngle.x = 0;
		cameraTransform.localEulerAngles = cameraAngle;
		
		cameraAngle = cameraTransform.localEulerAngles;
		cameraAngle.z = 0;
		cameraTransform.localEulerAngles = cameraAngle;
		
		for(float i = 0; i < 32; i += 1)
		{
			Vector3 followPosition = missileFollowObject.position;
			followPosition.x = Mathf.Lerp(missileFollowObject.position.x, missileFollowOriginalPosition.x, Time.deltaTime * 15);
			missileFollowObject.position = followPosition;
			mainCamera.fieldOfView = Mathf.Lerp(mainCamera.fieldOfView, 18.25f, Time.deltaTime * 25);
			cameraTransform.LookAt(missileFollowObject);
			yield return null;
		}
		
		if(!unlimitedAmmo)
			StartCoroutine(MissileAppear());
		RebuildWall();
		ShowGun();
		cameraHasFollowed = false;
		moveCameraWithMissile = false;
		followFromPerspective = false;
		mainCamera.fieldOfView = 18.25f;
		if(viewNormal)
			cameraTransform.localEulerAngles = new Vector3(0,0,0);
		else
			cameraTransform.localEulerAngles = new Vector3(0,180,0);
	}
	
	public void ShowGun()
	{
		if(viewNormal)
		{
			gunBody.renderer.enabled = true;
			targetingFront.renderer.enabled = true;
			targetingBack.renderer.enabled = true;
			tube.renderer.enabled = true;
		}
		else
		{
			gunBack.renderer.enabled = true;
			targetingFrontOtherSide.renderer.enabled = true;
			targetingBackOtherSide.renderer.enabled = true;
			tubeOtherSide.renderer.enabled = true;
			if(directAttackMode)
				switchDownOtherSide.renderer.enabled = true;
			else
				switchUpOtherSide.renderer.enabled = true;
		}
	}
	
	/// <summary>
	/// Spawns a projectile at the sight or at the launcher's muzzle point, gives it a Rigidbody and
	/// a single launch push, and starts the thrust, follow and smoke sequences. After 1.1 s it
	/// reloads when no other path will, and 2 s later it allows the next shot.
	/// </summary>
	public IEnumerator LaunchMissile()
	{
		missile3D.renderer.enabled = true;
		missileIsExploded = false;
		GameObject grenade = null;
		
		if(perspectiveActive)
			grenade = Instantiate(FireGrenadePrefab, perspective.transform.position + perspectiveViewBoltOffset, Quaternion.identity) as GameObject;
		else
			grenade = Instantiate(FireGrenadePrefab, fireGrenadeParent.position, fireGrenadeParent.rotation) as GameObject;
		
		// Parenting to fireGrenadeParent keeps the projectile in that hierarchy; with a
		// non-kinematic Rigidbody, physics still moves it freely.
		grenade.transform.parent = fireGrenadeParent;
		StartCoroutine(StartMissileSequence(grenade));
		currentMissile = grenade.transform;
		CameraFollow(grenade.transform);
		StartCoroutine(EmitSmoke());
		grenadeLaunched = true;
		missileInBarrel = false;
		missileInFirePosition = false;
		missileLaunched = true;
		// After this step the launcher counts as empty, so FireFromButton clicks until
		// MissileAppear sets these flags again.
		missileSpeed = 1.48f;
		
		grenade.AddComponent(typeof(Rigidbody));
		grenade.rigidbody.useGravity = true;
		grenade.rigidbody.isKinematic = false;
		
		float randomVelocityMultiplier = Random.Range(1.0f, 1.16f);
		float randomHeightMultiplier = Random.Range(-0.45f, 1.1f);
		float randomSideMultiplier = Random.Range(-0.4f, 0.4f);
		
		// Expands to target - sight + (0, 0.25, 0): a unit vector from the sight to a point 0.25
		// above the aim target.
		Vector3 forceDirection = -(perspective.transform.position + perspectiveViewBoltOffset - cameraTargetTransform.position + new Vector3(0, -0.25f, 0));
		forceDirection.Normalize();
		
		if(perspectiveActive)
		{
			// Rolls the projectile to match the camera's yaw, so its nose lines up with the sight
			// direction.
			grenade.transform.localEulerAngles = new Vector3(0, 0, 90.5f - cameraTransform.localEulerAngles.y);
			if(!isSlowMo)
				grenade.rigidbody.AddForce(216 * forceDirection);
			else
				grenade.rigidbody.AddForce(432 * forceDirection);
		}
		else
		{
			// The side-view shot uses a random forward strength of 200 to 232 and a sideways drift
			// of up to ±4 on z, so shots spread.
			if(!isSlowMo)
				grenade.rigidbody.AddForce(new Vector3(200 * randomVelocityMultiplier, 0, randomSideMultiplier * 10));
			else
				grenade.rigidbody.AddForce(new Vector3(400 * randomVelocityMultiplier, 0, randomSideMultiplier * 20));
		}
		
		// A shot taken from the sight while following drops out of the sight view at once, and the
		// UI for that view is turned off; followFromPerspective records this.
		if(perspectiveActive && followingGrenade)
		{
			perspectiveActive = false;
			followFromPerspective = true;
			switchUp.renderer.enabled = false;
			attackModeCollider.active = false;
			perspective.renderer.enabled = false;
			perspectiveButton.guiTexture.texture = perspectiveIcon;
			calibrateGUI.guiTexture.enabled = false;
		}
		
		if(isTutorialOn)
			ToggleTutorialObjects();
		
		// With limited ammo in the plain side view, the reload starts here. The follow path
		// reloads from ReturnMissileCamera, and the sight view reloads when TogglePerspective
		// leaves it.
		yield return new WaitForSeconds(1.1f);
		if(!perspectiveActive && !followingGrenade && !unlimitedAmmo)
			StartCoroutine(MissileAppear());
		yield return new WaitForSeconds(2f);
		missileFiring = false;
	}
	
	/// <summary>
	/// Runs the projectile's flight stages: it opens the fins after finDeployWaitTime, waits
	/// thrusterIgniteWaitTime, starts the trail, then pushes for thrusterFrames physics steps. A
	/// top-attack flight arms the peak test only after the climb thrust ends.
	/// </summary>
	public IEnumerator StartMissileSequence(GameObject onThisObject)
	{
		// The trail is the first ParticleEmitter found in the spawned prefab's children;
		// MissileFinished later turns it off through this field.
		missileTrailSmoke = onThisObject.GetComponentInChildren(typeof(ParticleEmitter)) as ParticleEmitter;
		yield return new WaitForSeconds(finDeployWaitTime);
		onThisObject.animation.Play("Open");
		yield return new WaitForSeconds(thrusterIgniteWaitTime);
		missileTrailSmoke.emit = true;
		
		if(directAttackMode)
		{
			for(int i = 0; i < thrusterFrames; i++)
			{
				if(!isSlowMo)
					onThisObject.rigidbody.AddForce(ThrusterForce / thrusterFrames);
				else
					onThisObject.rigidbody.AddForce(2 * ThrusterForce / thrusterFrames);
				// Waiting for FixedUpdate applies exactly one slice of the thrust per physics
				// step.
				yield return new WaitForFixedUpdate();
			}
		}
		else
		{
			for(int i = 0; i < thrusterFrames; i++)
			{
				if(!isSlowMo)
					onThisObject.rigidbody.AddForce(topAttackThrusterForce / thrusterFrames);
				else
					onThisObject.rigidbody.AddForce(2 * topAttackThrusterForce / thrusterFrames);
				yield return new WaitForFixedUpdate();
			}
			testForMissilePeak = true;
		}
	}
	
	public IEnumerator AttackFromTop()
	{
		// The dive vector points from the missile to the aim target, and the force along it is
		// spread over thrusterFrames physics steps. Gravity and the current velocity are cleared
		// first so the push alone sets the new path.
		Vector3 missileCurrentPosition = currentMissile.transform.position;
		// The dive aims at the same target the tilt controls move, so it heads where the sight
		// pointed at the moment of the peak.
		Vector3 missileTargetPosition = cameraTargetTransform.position;
		Vector3 missileVector = missileTargetPosition - missileCurrentPosition;
		missileVector.Normalize();
		
		Rigidbody missileRigidbody = currentMissile.rigidbody;
		missileRigidbody.useGravity = false;
		missileRigidbody.velocity = Vector3.zero;
		
		for(int i = 0; i < thrusterFrames; i++)
		{
			if(!isSlowMo)
				missileRigidbody.AddForce(missileVector * targetForceMultiplier / thrusterFrames);
			else
				missileRigidbody.AddForce(2 * missileVector * targetForceMultiplier / thrusterFrames);
			yield return new WaitForFixedUpdate();
		}
	}
	
	/// <summary>
	/// Nudges the camera to x = -0.01 and shrinks the sight overlay in five steps about 0.03 s
	/// apart, which shows as a short recoil.
	/// </summary>
	public IEnumerator RecoilSights()
	{
		Vector3 recoilPosition = mainCamera.transform.localPosition;
		recoilPosition.x = -0.01f;
		mainCamera.transform.localPosition = recoilPosition;
		yield return null;
		
		float[] sightsScales = { 0.089328f, 0.088328f, 0.087328f, 0.086328f, 0.084328f };
		for(int i = 0; i < sightsScales.Length; i++)
		{
			if(i > 0)
				yield return new WaitForSeconds(0.03f);
			
			Vector3 sightsScale = perspective.transform.localScale;
			sightsScale.x = sightsScales[i];
			sightsScale.y = sightsScales[i];
			perspective.transform.localScale = sightsScale;
		}
	}
	
	public void CheckCalibrate()
	{
		if(calibrateGUI.guiTexture.HitTest(fingerPos) && !cameraHasFollowed && perspectiveActive)
		{
			Calibrate();
		}
	}
	
	/// <summary>
	/// Returns the aim target to its rest point and stores only the sideways tilt; the other
	/// calibration components keep their earlier values.
	/// </summary>
	public void Calibrate()
	{
		audio.PlayOneShot(menuSound1);
		Vector3 calibrationAcceleration = Input.acceleration;
		cameraTargetTransform.position = cameraTargetReturnPosition;
		sightsCalibrationVector.x = -calibrationAcceleration.x;
	}
	
	/// <summary>
	/// Smoke timeline after a shot. Launch flash emitters stop at 0.3 s, front and sight smoke stop
	/// at 2.4 s, and rear smoke stops at 3.0 s. Meanwhile SlowSmoke slows the front and rear drift.
	/// </summary>
	public IEnumerator EmitSmoke()
	{
		Vector3 frontVelocity = frontSmoke.localVelocity;
		frontVelocity.x = 0.15f;
		frontSmoke.localVelocity = frontVelocity;
		
		Vector3 rearVelocity = rearSmoke.localVelocity;
		rearVelocity.x = -0.1f;
		rearSmoke.localVelocity = rearVelocity;
		
		if(perspectiveActive)
		{
			perspectiveSmoke.emit = true;
		}
		else
		{
			explosiveSmoke.emit = true;
			rearSmoke.emit = true;
			frontSmoke.emit = true;
			frontExplosiveSmoke.emit = true;
		}
		
		StartCoroutine(SlowSmoke());
		yield return new WaitForSeconds(0.3f);
		explosiveSmoke.emit = false;
		frontExplosiveSmoke.emit = false;
		yield return new WaitForSeconds(2.1f);
		perspectiveSmoke.emit = false;
		frontSmoke.emit = false;
		yield return new WaitForSeconds(0.6f);
		rearSmoke.emit = false;
	}
	
	/// <summary>
	/// Over 30 ticks 0.05 s apart, front drift falls by 0.005 a tick from 0.15 and stops at 0.01
	/// after 28 ticks. Rear drift rises by 0.003 a tick from -0.1 to about -0.01 by the last tick.
	/// </summary>
	public IEnumerator SlowSmoke()
	{
		for(float i = 0; i < 30; i += 1)
		{
			if(frontSmoke.localVelocity.x > 0.01f)
			{
				Vector3 frontVelocity = frontSmoke.localVelocity;
				frontVelocity.x = frontSmoke.localVelocity.x - 0.005f;
				frontSmoke.localVelocity = frontVelocity;
			}
			if(rearSmoke.localVelocity.x < -0.01f)
			{
				Vector3 rearVelocity = rearSmoke.localVelocity;
				rearVelocity.x = rearSmoke.localVelocity.x + 0.003f;
				rearSmoke.localVelocity = rearVelocity;
			}
			yield return new WaitForSeconds(0.05f);
		}
	}
	
	/// <summary>
	/// Reload sequence, about 4.85 s in all. It waits 1.25 s, hides the display missile, plays
	/// "Remove" and then "Attach", freezes the loose bricks, and finally marks the launcher loaded
	/// so FireFromButton can fire again.
	/// </summary>
	public IEnumerator MissileAppear()
	{
		yield return new WaitForSeconds(0.25f);
		yield return new WaitForSeconds(1);
		missile3D.SetActiveRecursively(false);
		gunBody.animation.Play("Remove");
		yield return new WaitForSeconds(2);
		gunBody.animation.Play("Attach");
		yield return new WaitForSeconds(1.5f);
		
		// Making the bricks kinematic stops their physics, so the next shot meets a still wall.
		Component[] allRigidBodies = rigidBricks.GetComponentsInChildren(typeof(Rigidbody));
		foreach(Component brickRigidbody in allRigidBodies)
			((Rigidbody)brickRigidbody).isKinematic = true;
		
		missileFired = false;
		yield return new WaitForSeconds(0.1f);
		missile3D.renderer.enabled = true;
		missileInBarrel = true;
		missileInFirePosition = true;
	}
	
	public void UpdateClip()
	{
	}
	
	/// <summary>
	/// Holds isFiring for 3 s, which blocks FireFromButton and the shake trigger.
	/// </summary>
	public IEnumerator TriggerHold()
	{
		isFiring = true;
		yield return new WaitForSeconds(3);
		isFiring = false;
	}
	
	public void SlideTouch()
	{
	}
	
	/// <summary>
	/// Stores the step for the arrow coroutines. Only step 1 moves the trigger hint, to a
	/// side-specific point, and fades it in if the tutorial is on and the hint is hidden.
	/// </summary>
	public void TutorialStep(int newStep)
	{
		tutorialStep = newStep;
		if(tutorialStep == 1)
		{
			if(viewNormal)
				TutorialTrigger.transform.position = new Vector3(0.6513442f, 0.4221406f, -1);
			else
				TutorialTrigger.transform.position = new Vector3(0.2963467f, 0.4714873f, -1);
			
			if(isTutorialOn && !TutorialTrigger.guiTexture.enabled)
				StartCoroutine(FadeInGUITexture(TutorialTrigger));
		}
	}
	
	/// <summary>
	/// Drops alpha from 0.5 in steps of 0.025, about 20 frames, then hides the texture and resets
	/// alpha to 0.5, so a later plain enable shows it at full half alpha.
	/// </summary>
	public IEnumerator FadeOutGUITexture(GUITexture fadeOut)
	{
		for(float i = 0.5f; i > 0; i -= 0.025f)
		{
			Color fadeColor = fadeOut.color;
			fadeColor.a = i;
			fadeOut.color = fadeColor;
			yield return null;
		}
		
		fadeOut.guiTexture.enabled = false;
		Color resetColor = fadeOut.color;
		resetColor.a = 0.5f;
		fadeOut.color = resetColor;
	}
	
	/// <summary>
	/// Starts from alpha 0 and rises to 0.5 over about 20 frames; the final set makes the end value
	/// exact despite float steps.
	/// </summary>
	public IEnumerator FadeInGUITexture(GUITexture fadeIn)
	{
		Color startColor = fadeIn.color;
		startColor.a = 0;
		fadeIn.color = startColor;
		fadeIn.guiTexture.enabled = true;
		
		for(float i = 0; i < 0.5f; i += 0.025f)
		{
			Color fadeColor = fadeIn.color;
			fadeColor.a = i;
			fadeIn.color = fadeColor;
			yield return null;
		}
		
		Color endColor = fadeIn.color;
		endColor.a = 0.5f;
		fadeIn.color = endColor;
	}
	
	/// <summary>
	/// Returns the same enumerator as FadeInGUITexture; it still has to be passed to StartCoroutine
	/// to run.
	/// </summary>
	public IEnumerator FadeIn(GUITexture fadeIn)
	{
		return FadeInGUITexture(fadeIn);
	}
	
	public IEnumerator FadeOut(GUITexture fadeOut)
	{
		return FadeOutGUITexture(fadeOut);
	}
	
	/// <summary>
	/// Takes cameraControlScript from the main camera's FGM148CameraControl component; the rest of
	/// the class reads that field.
	/// </summary>
	public void Main () {
		cameraControlScript = mainCamera.GetComponent(typeof(FGM148CameraControl)) as FGM148CameraControl;
	}
}
