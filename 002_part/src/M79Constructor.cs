/*
 * Drives an interactive grenade launcher scene. Touch presses, drags, device shakes and the
 * device's back and menu keys are read in Update and FixedUpdate. They are routed through Check
 * methods that hit-test GUI textures or raycast named colliders, and turned into barrel, sight,
 * round-loading, zoom, side-switch, settings and firing actions. A shot runs PrepFireGun, then
 * FireGun, then the LaunchMissile coroutine, which spawns a grenade rigidbody and pushes it.
 * Opening the barrel with a slide drag ejects the spent shell and, if no round is loaded, starts
 * MissileAppear to ready the next one. State is shared through public bool flags read by many
 * methods and overlapping coroutines, with isBusy, isFiring, missileFiring and movingToOtherSide
 * acting as locks. The camera lerps every frame toward positions chosen from perspectiveActive,
 * followingGrenade, missileFired and viewNormal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
using Boo.Lang;

[Serializable]
public class M79Constructor : MonoBehaviour {

	/// <summary>
	/// Model that plays the Fire, Reload, OpenBarrel, CloseBarrel, GrenadeAppear and GrenadeLoad
	/// clips; its renderer is swapped with gunBack and perspective when the view changes.
	/// </summary>
	public GameObject gunBody;
	/// <summary>
	/// Aim-down-sights model. Its position plus perspectiveViewBoltOffset is where perspective-view
	/// shots spawn and aim from, and RecoilSights shrinks its scale on each such shot.
	/// </summary>
	public GameObject perspective;
	
	public GameObject gunParent;
	
	/// <summary>
	/// Round shown in the open barrel; SlideTouch hides and shows it, and Start parents
	/// grenadeBoxCollider under it so the collider moves with it.
	/// </summary>
	public GameObject grenade;
	public GameObject barrel;
	
	/// <summary>
	/// Upright sight frame; sight15 to sight90 are the in-between frames SlideTouch enables one at
	/// a time to fold the sight down and back up.
	/// </summary>
	public GameObject sight;
	public GameObject sight15;
	public GameObject sight30;
	public GameObject sight45;
	public GameObject sight60;
	public GameObject sight75;
	public GameObject sight90;

	/// <summary>
	/// Four shell objects picked in turn by grenadeShellReference 0 to 3, so a new ejection does
	/// not restart a shell still spinning from the last one.
	/// </summary>
	public GameObject spentShell1;
	public GameObject spentShell2;
	public GameObject spentShell3;
	public GameObject spentShell4;

	public GameObject sightControl;
	
	public GameObject gunBack;
	public GameObject trigger;
	
	public GameObject safety;

	public GameObject bricks;
	public GameObject rigidBricks;
	
	public GameObject grenadeSmoke;
	
	/// <summary>
	/// Muzzle smoke; EmitSmoke sets its local x velocity to 0.15 and SlowSmoke bleeds that off over
	/// time.
	/// </summary>
	public ParticleEmitter frontSmoke;
	public ParticleEmitter perspectiveSmoke;
	public ParticleEmitter frontExplosiveSmoke;
	public ParticleEmitter rubbleParticles;
	
	public GameObject flash;
	
	public BoxCollider missileBoxCollider;
	
	public Transform safetyTransform;
	
	public bool perspectiveViewActive = false;
	public Vector3 perspectiveViewCameraPosition = new Vector3(-0.7897327f, 0.4277877f, -0.3813951f);
	/// <summary>
	/// Added to the raw accelerometer reading in FixedUpdate; Calibrate sets only its x, so the
	/// sideways tilt held at calibration time reads as zero.
	/// </summary>
	public Vector3 sightsCalibrationVector;
	
	public GameObject cameraTarget;
	public Transform cameraTargetTransform;
	
	/// <summary>
	/// Scales the camera-target step in perspective view: with 10 and a fixedDeltaTime of 0.033, a
	/// unit-length tilt moves the target 0.33 local units per physics step.
	/// </summary>
	public float objspeed = 10f;
	/// <summary>
	/// Set and cleared inside TogglePerspective; FixedUpdate and the barrel and sight drags check
	/// it.
	/// </summary>
	public bool movingToPerspectiveView = false;
	
	public Vector3 cameraTargetReturnPosition;
	/// <summary>
	/// Offset from the perspective model to the grenade spawn point and force origin used by
	/// LaunchMissile.
	/// </summary>
	public Vector3 perspectiveViewBoltOffset;
	
	Vector3 fingerPos;
	/// <summary>
	/// Stays false until the first mouse-button release in the scene; until then Update ignores
	/// presses, holds and the back and menu keys, so the first tap only arms input.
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
	public Texture2D ADSActiveTexture;
	public Texture2D ADSInactiveTexture;
	
	public GameObject clipFull;
	
	/// <summary>
	/// Instantiated once per shot; LaunchMissile reads its Rigidbody and M79FindBricksTrigger
	/// without null checks, so the prefab must carry both.
	/// </summary>
	public GameObject FireGrenadePrefab;
	public Transform fireGrenadeParent;
	
	public bool perspectiveActive;
	public bool perspectiveFollow;
	/// <summary>
	/// Set by FireGun and cleared by opening the barrel, turning follow mode off, or MissileAppear;
	/// Update uses it to choose between chasing the shot and resting.
	/// </summary>
	public bool missileFired;


	public Vector3 mainCameraReturnPosition;

	/// <summary>
	/// Camera z while in perspective view on the normal side; perspectiveZOffsetOS is the z used on
	/// the other side.
	/// </summary>
	public float perspectiveZOffset = -0.172f;
	public float perspectiveZOffsetOS = -1.999f;
	
	public GameObject missile3D;

	
	public Transform missile3DTransform;
	
	public Vector3 missile3DReturnLocation;	

	public ParticleEmitter missileSmoke;
	/// <summary>
	/// Shot lock: PrepFireGun sets it and LaunchMissile clears it 1.1 scaled seconds later, and
	/// both fire paths skip PrepFireGun while it is set.
	/// </summary>
	public bool missileFiring;
	
	public GameObject wallV2;

	public bool userStillSliding;
	/// <summary>
	/// When true, Update skips every camera lerp and FireGun skips the follow setup.
	/// </summary>
	public bool cameraFollowingMissile;
	
	public bool barrelTouched;
	
	public bool ableToOpen = true;
	/// <summary>
	/// True from the open animation until the close sequence ends; firing, entering perspective
	/// view and a second open all check it.
	/// </summary>
	public bool barrelOpen;
	
	public float barrelOffset;
	public float barrelCalc;
	
	/// <summary>
	/// Latches once a close starts in a drag so the same drag cannot close twice; cleared on mouse
	/// release.
	/// </summary>
	public bool barrelTouchedOnce;
	
	public bool sightTouched;
	public bool sightDown;
	
	public float sightOffset;
	public float sightCalc;
	
	public bool grenadeControlTouched;
	/// <summary>
	/// True while a fresh round is shown waiting to be dragged into the barrel; cleared when it
	/// loads or falls off screen.
	/// </summary>
	public bool newGrenadeOnScreen;
	/// <summary>
	/// Becomes true once the user has grabbed the new round; only then does Update let the released
	/// round fall.
	/// </summary>
	public bool newGrenadeTouchedOnce;
	
	/// <summary>
	/// True when a round sits in the barrel; the fire checks need it unless unlimitedAmmo is on.
	/// </summary>
	public bool grenadeLoaded = true;
	public bool grenadeOnScreen = true;
	
	public Transform grenadeTransform;
	public BoxCollider grenadeBoxCollider;
	
	public float grenadeReturnPosition;
	
	/// <summary>
	/// Local position a dragged new round starts from; SlideTouch adds the scaled finger offset to
	/// it.
	/// </summary>
	public Vector3 newGrenadeReturnPosition;
	
	public GameObject otherColliders;
	
	/// <summary>
	/// Extra fall distance per frame for a released new round, growing by 0.015 each frame and
	/// reset when the round is replaced.
	/// </summary>
	public float grenadeAcceleration;
	
	public float grenadeControlCurrentPosition;
	public float grenadeControlCurrentPositionX;
	public float grenadeControlOriginalPosition;
	public float grenadeControlOriginalPositionX;
	/// <summary>
	/// Finger travel since the grab, scaled by 10 on y and by -10 on x, so dragging left moves the
	/// round toward positive local x.
	/// </summary>
	public float grenadeControlOffset;
	public float grenadeControlOffsetX;

	/// <summary>
	/// Advanced modulo 4 by FireGun on every shot; picks which spent shell the next barrel opening
	/// ejects.
	/// </summary>
	public int grenadeShellReference;
	
	/// <summary>
	/// Set when a grenade launches and cleared when the barrel opens and ejects, so opening an
	/// unfired barrel ejects nothing.
	/// </summary>
	public bool chamberedIsSpent;
	
	public Camera mainCamera;

    public GameObject calibrateGUI;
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
	
	public GUITexture followIndicator;
	public Texture2D followYES;
	public Texture2D followNO;
	
	public GUITexture TutorialArrow;
	public GUITexture TutorialTrigger;
	public GUITexture TutorialArrowVertical;
	public Texture2D slideDown;
	public Texture2D slideDownReverse;
	
	public bool arrowAnimating = false;
	public bool arrowAnimatingVertical = false;
	
	public float arrowDestination;
	public float arrowDestinationVertical;
	
	/// <summary>
	/// TutorialStep sets textures for steps 1 to 4; AnimateArrow loops while it is 1 or 2 and
	/// AnimateArrowVertical while it is 5 or 9.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public bool firstBulletFired;
	
	public bool tempObjectsShowing;
	
	public GUITexture silencerAttachedGUI;
	public Texture2D silencerAttachedTexture;
	public Texture2D silencerDetachedTexture;
	
	public GUITexture fireModeGUI;
	public Texture2D autoFireTexture;
	public Texture2D round3Texture;
	
	public GUITexture knifeAttachedGUI;
	
	/// <summary>
	/// True from a press on the fire button or trigger collider until the mouse release;
	/// CheckAutoFire keeps rescheduling itself only while it holds.
	/// </summary>
	public bool triggerHeldDown;
	public bool autoFireHold;
	public bool is3Round;
	
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	
	public bool isSwiping;
	/// <summary>
	/// Held for one second by TriggerHold; every fire path refuses to act while it is set.
	/// </summary>
	public bool isFiring;
	/// <summary>
	/// General lock held during barrel open and close, reload, and one frame of a settings toggle;
	/// fire, settings, reload and barrel drags check it.
	/// </summary>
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
	
	/// <summary>
	/// Follow mode chosen with the follow indicator; when on, a shot turns the camera and shifts it
	/// along x to chase the grenade.
	/// </summary>
	public bool followingGrenade;

	/// <summary>
	/// X shift added to every camera target in Update: 0 at rest, about 20.4 to 21.4 while chasing
	/// a shot, depending on side.
	/// </summary>
	public float grenadeFollowOffset;

	public float smoothing = 25;
	
	/// <summary>
	/// True once the camera has switched to chase a shot; perspective toggling and calibration are
	/// refused until follow mode is turned off.
	/// </summary>
	public bool cameraHasFollowed;
	
	public Transform cameraTransform;
	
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
	
	/// <summary>
	/// Lock held by ToggleOtherSide for 0.25 × slowMoFactor plus 0.2 scaled seconds; blocks another
	/// switch, button firing and drags.
	/// </summary>
	public bool movingToOtherSide;
	/// <summary>
	/// True when the camera faces the gun from the normal side; ToggleOtherSide flips it, and most
	/// camera targets have a normal and an other-side variant.
	/// </summary>
	public bool viewNormal = true;
	/// <summary>
	/// Z shift of the resting camera: 0 on the normal side, 3.4 on the other, and 1.62 during the
	/// first phase of a switch so the camera passes a midpoint.
	/// </summary>
	public float viewDifferentOffset;
	/// <summary>
	/// Y lift of 0.175, set only during that midpoint phase, so the camera rises while it crosses
	/// sides.
	/// </summary>
	public float viewHeightJumpOffset;
	public float slideOffset;
	public float slideCalc;
	
	public float slideReturnPosition;
	public Vector3 absoluteSlideReturnPosition;
	
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	
	/// <summary>
	/// UpdateClip has textures only for 0 and 1; any other count leaves the indicator as it was.
	/// </summary>
	public int ammo;
	
	public bool engagedGrenade;
	
	public Vector3 sightReturnPosition;
	
	int downX;
	int downY;
	int upX;
	int upY;
	int mouseX;
	int mouseY;
	public int zoomDirection;
	public int zoomPivot;
	public int triggerTapReference;
	public int currentTapReference;

	public int bulletsFired = 0;
	
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	
	float touch1;
	float touch2;
	float touch3;
	
	/// <summary>
	/// 1 normally and 0.25 in slow motion; lerp rates are divided by it and many waits multiplied
	/// by it, keeping about the same real-time pace under Time.timeScale 0.25.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration;
	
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
	
	/// <summary>
	/// Low-pass filtered accelerometer axes for shake detection in FixedUpdate.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	/// <summary>
	/// Time of the last detected shake; another shake counts only 0.5 seconds later.
	/// </summary>
	public float lastTime;
	
	public float topLockOffset;
	public float animationFrameTime;
	
	/// <summary>
	/// Alternates 1 and 2 in CheckAutoFire so ammo drops only on every other call.
	/// </summary>
	public int ammoUpdateReference;
	public int pilotAnimationReference;
	
	public float valveRotationQuotient;
	
	/// <summary>
	/// Ends the analytics session when the app pauses and starts one when it resumes; 120000 is in
	/// milliseconds, that is two minutes, and is set just before the session ends.
	/// </summary>
	public virtual void OnApplicationPause(bool paused) {
		
		bool pauseSetting = true;
		
		if (paused == pauseSetting) {
			FlurryAndroid.setContinueSessionMillis(120000);
			FlurryAndroid.onEndSession();
		} else {
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");	
		}
		
	}
	
	/// <summary>
	/// Camera position captured in Start; Update's resting positions are this plus the follow and
	/// side offsets.
	/// </summary>
	public Vector3 originalCameraPosition;
	
	public float originalWheelTopTouchPosition;
	public float originalWheelBottomTouchPosition;
	
	/// <summary>
	/// Binds GUI objects by hierarchy path and loads menu textures from Resources before Start
	/// runs. GameObject.Find and Resources.Load give null when nothing matches, and Start
	/// dereferences several of these fields, so renaming a GUI object or asset breaks startup.
	/// </summary>
	public virtual void Awake(){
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
		settingsButtonActiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-SettingsActive");
		settingsButtonInactiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-SettingsInactive");
		fireButtonActiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-FireActive");
		fireButtonInactiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-FireInactive");
		zoomButtonActiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-ZoomActive");
		zoomButtonInactiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-ZoomInactive");
		tutorialButtonActiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-TutorialActive");
		tutorialButtonInactiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-TutorialInactive");
		slowMo2DTexture = (Texture2D) Resources.Load("SimulatorGUI/Menu-MotionSlow");
		fastMo2DTexture = (Texture2D) Resources.Load("SimulatorGUI/Menu-MotionNormal");
		unlimitedAmmoTexture = (Texture2D) Resources.Load("SimulatorGUI/Menu-AmmoUnlimited");
		limitedAmmoTexture = (Texture2D) Resources.Load("SimulatorGUI/Menu-AmmoLimited");
		regularControlTexture = (Texture2D) Resources.Load("SimulatorGUI/Menu-ThumbstickRegular");
		invertedControlTexture = (Texture2D) Resources.Load("SimulatorGUI/Menu-ThumbstickInverted");
	}
	
	public virtual void Start () { 
		
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		// Gravity of one unit down, about a tenth of Unity's default 9.81, so grenade arcs fall
		// slowly.
		Physics.gravity = new Vector3(0, -1, 0);

		chambered = true;
		
		// The scene starts with a round chambered, so the tutorial opens at step 4, which places
		// the trigger hint.
		TutorialStep(4);
		
		// Captured before any lerp moves the camera, since Update derives every resting position
		// from it.
		originalCameraPosition = mainCamera.transform.position;

		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		
		// Limited mode starting with a single round.
		ammo = 1;
		unlimitedAmmo = false;
		
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;

		// Needs mainCamera, missile3DTransform, cameraTargetTransform and grenadeTransform
		// assigned; later resets rely on these cached values.
		cacheReturnPosition();
		
		cameraTransform = mainCamera.transform;
		
		// Parented so the collider follows the round, and the sight control follows the barrel,
		// through their animations.
		grenadeBoxCollider.transform.parent = grenade.transform;
		sightControl.transform.parent = barrel.transform;
		
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		
		// GetFloat returns 0 when the key is absent, so only a stored -1 selects inverted; a first
		// run or any other value selects regular.
		float thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		
 	    if(thumbstickDirection == -1f){
			cameraControlScript.thumbstickDirection = -1f;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
			regularThumbstick = false;
		} else {
			cameraControlScript.thumbstickDirection = 1f;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
			regularThumbstick = true;
		}
		
		// Parenting the smoke emitters to the gun body makes them follow its Fire animation.
		frontSmoke.transform.parent = gunBody.transform;
		frontExplosiveSmoke.transform.parent = gunBody.transform;
		
		// Resets time in case slow motion was left on; Time.timeScale persists across scene loads.
		Time.timeScale = 1;
		slowMoFactor = 1;
	}
	
	/// <summary>
	/// Snapshots resting positions that later code resets to: the camera, the 3D missile, the
	/// camera target, and the round's starting local x and y.
	/// </summary>
	public virtual void cacheReturnPosition () {
		
		mainCameraReturnPosition = mainCamera.transform.position;
		missile3DReturnLocation = missile3DTransform.localPosition;
		cameraTargetReturnPosition = cameraTargetTransform.localPosition;
		// The new-round start point is fixed here rather than read from the scene.
		newGrenadeReturnPosition = new Vector3(-2.273f, -1.404f, -.171f);
		
		// These two are overwritten with hit-point coordinates whenever a drag on the round
		// begins.
		grenadeControlOriginalPosition = grenadeTransform.localPosition.y;
		grenadeControlOriginalPositionX = grenadeTransform.localPosition.x;
		
	}
	
	/// <summary>
	/// Runs two jobs per physics step: outside perspective view, a sharp shake fires the gun;
	/// inside it, tilt pans the camera target the camera looks at.
	/// </summary>
	public virtual void FixedUpdate () {
		
		if(!perspectiveActive){
			// Exponential low-pass filter with weight 0.1; subtracting it from the raw reading
			// leaves only sudden change. From rest, a raw x jump from 0 to 2.5 gives a filter
			// value of 0.25 and a delta of 2.25, which passes the 2.2 threshold.
			myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1*0.9f; 
			myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2*0.9f; 
			myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3*0.9f; 
			
			float deltaX = Input.acceleration.x - myAccelerometer1;
			float deltaY = Input.acceleration.y - myAccelerometer2;
			float deltaZ = Input.acceleration.z - myAccelerometer3;
			
			float accel = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
			
			// Debounces shakes by 0.5 seconds; lastTime updates even when the shot is refused, so
			// a refused shake still starts the wait.
			if (accel >= 2.2f && Time.time > (lastTime + 0.5f))
			{
				
				if (!needsBump && !isFiring && !isBusy)
				{
					FireFromButton();
				}
				
		    	lastTime = Time.time;
			}
			
		}
		
		// Tilt aiming is skipped while the camera is chasing a shot.
		if(!movingToPerspectiveView && !cameraHasFollowed && perspectiveActive){

			Vector3 move = Vector3.zero;
			Vector3 acceleration = Input.acceleration;  //Acceleration
			acceleration = sightsCalibrationVector + acceleration;

			// Device x tilt drives the target's local y (negated) and device y drives its local z;
			// x stays fixed.
			move.x = 0;
            move.y = -acceleration.x;
            move.z = acceleration.y;
			
            // Caps the move at unit length, so tilting past 1 g does not pan faster.
            if( move.sqrMagnitude > 1 ){
                move.Normalize();
			}
			
            // Example: calibrated tilt (0.3, -0.4) gives move (0, -0.3, -0.4) with squared length
            // 0.25, so no normalizing; times 0.033 and 10 it moves the target (0, -0.099, -0.132).
            move *= Time.fixedDeltaTime;
        	cameraTargetTransform.Translate(move * objspeed);
			
			
			// Clamps keep the target within z -1.5 to 1.5 and y -1.02 to 1.4 in local space,
			// bounding how far the sight can swing.
			float zChange = Mathf.Clamp(cameraTargetTransform.localPosition.z, -1.5f, 1.5f);
        	Vector3 newZPosition = cameraTargetTransform.localPosition;
        	newZPosition.z = zChange;
        	cameraTargetTransform.localPosition = newZPosition;
			
			float yChange = Mathf.Clamp(cameraTargetTransform.localPosition.y, -1.02f, 1.4f);
        	Vector3 newYPosition = cameraTargetTransform.localPosition;
        	newYPosition.y = yChange;
        	cameraTargetTransform.localPosition = newYPosition;
			
        	cameraTransform.LookAt(cameraTargetTransform);
        }
		
	}
	
	public virtual void Update () {
		
		// The else further down pairs with the inner if (!zoomedIn), so it runs when not following
		// a missile and zoomed in; when cameraFollowingMissile is true neither block runs.
		if(!cameraFollowingMissile) if(!zoomedIn) {
			
			if(!perspectiveActive){
				
				// Lerp rate is deltaTime × 15 / slowMoFactor. At 60 fps that is a 0.25 fraction
				// per frame; in slow motion deltaTime shrinks fourfold and the division restores
				// the same fraction.
				if(followingGrenade && missileFired){
					
					if(viewNormal){
						// Chase position: x follows grenadeFollowOffset, z is -5.630 on the normal
						// side and 4.543 on the other.
						cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(grenadeFollowOffset, 0.476f, -5.630f), Time.deltaTime * 15 / slowMoFactor);
					} else {
						cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(grenadeFollowOffset, 0.429f, 4.543f), Time.deltaTime * 15 / slowMoFactor);
					}
				}
				
				else if(mainCamera.transform.position != originalCameraPosition + new Vector3 (grenadeFollowOffset, 0, viewDifferentOffset)){
					// Rest position is the original plus the follow x, the side-switch height lift
					// and the side z shift.
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 15 / slowMoFactor);
				}
				
			} else {
			 
				// In perspective view with follow on, the camera holds the sight position until a
				// shot, then chases it.
				if(perspectiveActive && followingGrenade){
					
					if(!missileFired && mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset) {
						
						if(viewNormal){
							cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(-0.04f, 0.4f, perspectiveZOffset), Time.deltaTime * 25 / slowMoFactor);
						} else {
							cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(-0.04f, 0.4f, perspectiveZOffsetOS), Time.deltaTime * 25 / slowMoFactor);
						}
					}
					
					if (missileFired) {
						
						if(viewNormal){
							cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(grenadeFollowOffset, 0.476f, -5.630f), Time.deltaTime * 15 / slowMoFactor);
						} else {
							cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(grenadeFollowOffset, 0.429f, 4.543f), Time.deltaTime * 15 / slowMoFactor);
						}
					}
				}
				
				// Perspective view without follow holds the sight camera position, per side.
				if(perspectiveActive && !followingGrenade){
					
					if(mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset) {
					
						if(viewNormal){
							cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(-0.04f, 0.4f, perspectiveZOffset), Time.deltaTime * 25 / slowMoFactor);
						} else {
							cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(-0.04f, 0.4f, perspectiveZOffsetOS), Time.deltaTime * 25 / slowMoFactor);
						}
					}
				}
			}
		} else {
		 
			// Zoomed in on the plain view, only z is pulled back to rest, leaving x and y as they
			// are.
			if(!perspectiveActive && !followingGrenade){
				if(mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset) {
					
					float returnZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
					Vector3 returnPosition = cameraTransform.position;
					returnPosition.z = returnZ;
					cameraTransform.position = returnPosition;
				}
			}
			
			// Zoomed-in perspective with follow on but not entered through perspective: sight
			// position before a shot, chase after.
			if(perspectiveActive && followingGrenade && !perspectiveFollow){
				
				if(!missileFired && mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset) {
					
					
					if(viewNormal){
						cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(-0.04f, 0.4f, perspectiveZOffset), Time.deltaTime * 25 / slowMoFactor);
					} else {
						cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(-0.04f, 0.4f, perspectiveZOffsetOS), Time.deltaTime * 25 / slowMoFactor);
					}
				}
				
				if (missileFired) {
					
					
					if(viewNormal){
						cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(grenadeFollowOffset, 0.476f, -5.630f), Time.deltaTime * 15 / slowMoFactor);
					} else {
						cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(grenadeFollowOffset, 0.429f, 4.543f), Time.deltaTime * 15 / slowMoFactor);
					}
					
				}
				
			}
			
			// perspectiveFollow is set when follow is turned on inside perspective view; after a
			// shot the camera chases.
			if (missileFired && perspectiveFollow) {
				
				if(viewNormal){
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(grenadeFollowOffset, 0.476f, -5.630f), Time.deltaTime * 15 / slowMoFactor);
				} else {
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(grenadeFollowOffset, 0.429f, 4.543f), Time.deltaTime * 15 / slowMoFactor);
				}
				
			}
									
			if(perspectiveActive && !followingGrenade){
			
				if(mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset) {
					
					if(viewNormal){
						cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(-0.04f, 0.4f, perspectiveZOffset), Time.deltaTime * 25 / slowMoFactor);
					} else {
						cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(-0.04f, 0.4f, perspectiveZOffsetOS), Time.deltaTime * 25 / slowMoFactor);
					}
				}
					
			}
		}
		
		// Back key leaves the scene through the Loading scene; time is restored first and the
		// target scene name is stored under LoadLevel before loading.
		if (Input.GetKeyUp(KeyCode.Escape) && firstTouch) {
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.033f;
			
			PlayerPrefs.SetString ("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		
		// Menu key opens or closes the settings panel.
		if (Input.GetKeyUp(KeyCode.Menu) && firstTouch) {
			
			audio.PlayOneShot(menuSound1);	
			StartCoroutine(ToggleSettings());
		}
		
		
		
		// A new round released after being grabbed falls farther each frame, 0.05, then 0.065,
		// then 0.08 and so on; the step is per frame and not scaled by deltaTime.
		if(newGrenadeOnScreen && !grenadeLoaded){
			
			if (!grenadeControlTouched && newGrenadeTouchedOnce){
				float fallY = grenadeTransform.localPosition.y - (0.05f + grenadeAcceleration);
				Vector3 fallPosition = grenadeTransform.localPosition;
				fallPosition.y = fallY;
				grenadeTransform.localPosition = fallPosition;
				
				grenadeAcceleration += 0.015f;
			}
			
			// Below -16 the round is off screen, so another is requested and the fall state is
			// reset.
			if(grenadeTransform.localPosition.y < -16){
				
				newGrenadeOnScreen = false;
				GetNewGrenade();
				grenadeAcceleration = 0;
				newGrenadeTouchedOnce = false;
				
			}
		}
		
		// Press dispatch: the plain view checks each control in turn; the settings view routes to
		// either the accessories checks or the settings-option checks.
		if (Input.GetMouseButtonDown (0) && firstTouch) {

			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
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
				// Calibration is hit-tested only in perspective view.
				if(perspectiveActive){
					CheckCalibrate();
				}
			} else {
				if(isAccessoriesMenu){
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

        // Release ends hold-fire and clears every drag latch, so the next drag records a fresh
        // origin.
        if (Input.GetMouseButtonUp (0)){
		
			if(firstTouch){	
				
				triggerTapReference++;
				triggerHeldDown = false;
				bulletsFired = 0;
				// AutoFireHold raises autoFireHold for 0.11 scaled seconds after each release.
				StartCoroutine(AutoFireHold());
				
				wheelTopTouched = false;
				wheelBottomTouched = false;
				userSliding = false;
				
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				
				upX = (int) Input.mousePosition.x;
				upY = (int) Input.mousePosition.y;
				
	
					if(!isSettingsMenu){

						// Releasing a missile drag in fire position drops the follow x shift and
						// special zoom.
						if(missileTouched){
							
							missileTouched = false;
							
							if(missileInFirePosition)
							{
								grenadeFollowOffset = 0;
								cameraControlScript.grenadeOffset = 0;
								
								specialZoom = false;
							}
						}
						
						// Shrinks the round's collider back from the 0.3 size SlideTouch uses
						// during a drag, and re-enables the colliders it turned off.
						grenadeBoxCollider.size = new Vector3(0.09f, 0.12f, 0.05f);
						otherColliders.SetActiveRecursively(true);
						
						grenadeControlTouched = false;
						safetyTouched = false;
						barrelTouched = false;
						sightTouched = false;
						barrelTouchedOnce = false;  //Reset barrelTouchedOnce Variable for a new toggle swipe
					}
			  
			} else {
				
				// The first release in the scene only arms input.
				firstTouch = true;
				
			}
				
	    }
     
    	// While held, a new SlideTouch coroutine starts every frame; each does one raycast and may
    	// yield, so several can run at once, and flags such as barrelTouched, barrelOpen and
    	// isBusy gate repeated actions.
    	if ((Input.GetMouseButton (0)) && firstTouch) {

			if(!isSettingsMenu) StartCoroutine(SlideTouch());

		}		
		
	}
	
	/// <summary>
	/// Leaving by the select-gun control restores normal time, as the back key does.
	/// </summary>
	public virtual void CheckBackToGunSelection(){
		
		if(GUIControlSelectGun.guiTexture.HitTest(fingerPos)){
			Time.fixedDeltaTime = 0.033f;
			Time.timeScale = 1;
			PlayerPrefs.SetString ("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		
	}
	
	public virtual void CheckZoom(){
		
		// The zooming lock stops a second press from starting another Zoom while one runs.
		if(GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming){
			StartCoroutine(Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Steps the field of view over several waits. Zooming out sets 9 to 17 and then 18.25; zooming
	/// in sets 18.2, 17.2 down to 10.2, then 9.175. Each wait is 0.016 × slowMoFactor scaled
	/// seconds, about 16 ms of real time in either mode.
	/// </summary>
	public virtual IEnumerator Zoom(){

		if(zoomedIn){
			
			zooming = true;
			zoomedIn = false;
			cameraControlScript.zoomedIn = false;
			if(!silenced && !knifeActive) cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI()); else
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			
			for(int i = 9; i < 18; i++)
			{
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			 mainCamera.fieldOfView = 18.25f;
			
			zooming = false;
			
		} else {
			
			// Zooming in hides the tutorial.
			if(isTutorialOn) ToggleTutorialObjects();
			
			zooming = true;
			zoomedIn = true;
			
			cameraControlScript.zoomedIn = true;
			
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
			
			for(float i = 18.2f; i > 10; i--)
			{
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			 mainCamera.fieldOfView = 9.175f;
			
			zooming = false;
			
		}
	}
	
	public virtual void CheckSlowMo(){
		if(slowMoGUI.guiTexture.HitTest(fingerPos)) {
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Toggles slow motion. On sets timeScale 0.25, slowMoFactor 0.25, audio pitch 0.75 and a fixed
	/// step of 0.016 scaled seconds, which is 0.064 real seconds at that scale; off restores 1, 1,
	/// 1 and 0.033.
	/// </summary>
	public virtual void SlowMo(){
		
		if(isSlowMo){
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.guiTexture.texture = fastMo2DTexture;
			audio.pitch = 1;
			Time.timeScale = 1;
			slowMoFactor = 1;
			cameraControlScript.speed = 1;
			animationFrameTime = 0.016f;
			Time.fixedDeltaTime = 0.033f;
		} else {
			audio.PlayOneShot(menuSound2);
			isSlowMo = true;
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
	
	public virtual void CheckLimitedAmmo(){
		
		if(unlimitedAmmoGUI.guiTexture.HitTest(fingerPos)) {
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Switching to unlimited refills to one round; switching back to limited keeps the current
	/// count.
	/// </summary>
	public virtual void LimitAmmo(){
		
		if(unlimitedAmmo){
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture;
		} else{
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.guiTexture.texture = unlimitedAmmoTexture;
			ammo = 1;
		}
	}
	
	public virtual void CheckThumbstick(){
		
		if(thumbstickControlGUI.guiTexture.HitTest(fingerPos)) {
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Persists the choice under thumbstickDirection, which Start reads on the next load, and
	/// applies it to the camera control script now.
	/// </summary>
	public virtual void SetThumbstick(){
		
		if(regularThumbstick){
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1f);
			cameraControlScript.thumbstickDirection = -1f;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		} else{
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1f);
			cameraControlScript.thumbstickDirection = 1f;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
		}

	}
	
	public virtual void CheckAccessories(){
		
	}
	
	/// <summary>
	/// Swaps the settings options for the accessories panel; isAccessoriesMenu routes presses in
	/// Update to the accessories checks.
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
	
	
	public virtual void CheckPerspective(){
		
		// Refused while the camera chases a shot or the barrel is open.
		if(!cameraHasFollowed && !barrelOpen && ADSViewGUI.guiTexture.HitTest(fingerPos))
		{
			TogglePerspective();
		}
	}
	
	/// <summary>
	/// Leaving perspective hides and resets the 3D missile, frees the wall pieces for Rebuild, and
	/// places the camera and gun model for the current side. Entering raises a folded sight with no
	/// animation, hides the tutorial, turns the camera to yaw 90, hides the gun model and shows the
	/// sight model and missile.
	/// </summary>
	public virtual void TogglePerspective(){
		
		if(perspectiveActive){
			
			movingToPerspectiveView = true;
			
			missile3D.renderer.enabled = false;
			missile3DTransform.localPosition = missile3DReturnLocation;
			
			ADSViewGUI.guiTexture.texture = ADSInactiveTexture;
			
			perspectiveActive = false;
			calibrateGUI.guiTexture.enabled = false;
			

			// Destroying the wall pieces' rigidbodies stops their physics before the Rebuild
			// animation plays.
			foreach (Rigidbody rb in wallV2.GetComponentsInChildren(typeof(Rigidbody)))
				Destroy(rb);
			
			wallV2.animation.Play ("Rebuild");
			
			if(viewNormal){
				mainCamera.transform.position = new Vector3(-0.015f, 0.2f, -0.080f); 
			} else{
				mainCamera.transform.position = new Vector3(-0.015f, 0.2f, 0.75f);
			}
			
			if(viewNormal) mainCamera.transform.localEulerAngles = new Vector3(0, 0, 0); else mainCamera.transform.localEulerAngles = new Vector3(0, 180, 0);
			if(viewNormal) gunBody.renderer.enabled = true; else gunBack.renderer.enabled = true;
			perspective.renderer.enabled = false;
			
			missile3D.renderer.enabled = false;
			
			movingToPerspectiveView = false;
			
		} else {
			
			movingToPerspectiveView = true;
			
			perspectiveActive = true;
			calibrateGUI.guiTexture.enabled = true;
			
			ADSViewGUI.guiTexture.texture = ADSActiveTexture;
			
			if(sightDown){
				sight90.renderer.enabled = false;
				sight.renderer.enabled = true;
				sightDown = false;
			}
			
			if(isTutorialOn) ToggleTutorialObjects();
			
			if(viewNormal){
				mainCamera.transform.position = new Vector3(-0.015f, 0.2f, -0.080f); 
			} else { //Other Side Design
				mainCamera.transform.position = new Vector3(-0.015f, 0.4f, -0.167f);
			}
			
			// Both sides use yaw 90 for the sight view.
			if(viewNormal){
				Vector3 sightAngles = mainCamera.transform.localEulerAngles;
				sightAngles.y = 90;
				mainCamera.transform.localEulerAngles = sightAngles; 
			} else {
				Vector3 sightAngles = mainCamera.transform.localEulerAngles;
				sightAngles.y = 90;
				mainCamera.transform.localEulerAngles = sightAngles; 
			}
			if(viewNormal) gunBody.renderer.enabled = false; else gunBack.renderer.enabled = false;
			perspective.renderer.enabled = true;
		
			missile3D.renderer.enabled = true;
			
			movingToPerspectiveView = false;
		}
	}
	
	public virtual void CheckOtherSide(){
		
		if(otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide)
		{
			StartCoroutine(ToggleOtherSide());
		}
	}
	
	/// <summary>
	/// Switches sides in two phases. First the side offsets jump to the midpoint, 1.62 and a 0.175
	/// lift, so Update lerps there. After 0.25 × slowMoFactor seconds the camera turns: 180 or 0 in
	/// the plain view, 120 or 48 while chasing or in perspective. The final offset is then set and
	/// the lock held 0.2 seconds.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide(){
		
		movingToOtherSide = true;
		
		if(viewNormal){
			
			viewNormal = false;
			viewDifferentOffset = 1.62f;
			viewHeightJumpOffset = 0.175f;
			
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			
			if(!cameraHasFollowed && !perspectiveActive){
				Vector3 sideAngles = mainCamera.transform.localEulerAngles;
				sideAngles.y = 180;
				mainCamera.transform.localEulerAngles = sideAngles;
			} else {
				Vector3 sideAngles = mainCamera.transform.localEulerAngles;
				sideAngles.y = 120;
				mainCamera.transform.localEulerAngles = sideAngles;
				// A camera already chasing a shot gets the follow shifts that match the new side.
				if(cameraHasFollowed){
					grenadeFollowOffset = 20.420f;
					cameraControlScript.grenadeOffset = 19.8f;
				}
			}
			
			// Re-applies the tutorial step, since step 4 places the trigger hint by side.
			if(isTutorialOn) TutorialStep(tutorialStep);
			
			viewDifferentOffset = 3.4f;
			viewHeightJumpOffset = 0;
			
			if(!perspectiveActive){
				gunBack.renderer.enabled = true;
				gunBody.renderer.enabled = false;
			}
			
			yield return new WaitForSeconds(0.20f);
				
			movingToOtherSide = false;
			
		} else {
			
			viewNormal = true;
			viewDifferentOffset = 1.62f;
			viewHeightJumpOffset = 0.175f;
			
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			
			if(!cameraHasFollowed && !perspectiveActive){
				Vector3 sideAngles = mainCamera.transform.localEulerAngles;
				sideAngles.y = 0;
				mainCamera.transform.localEulerAngles = sideAngles;
			} else {
				if(cameraHasFollowed){
					grenadeFollowOffset = 21.38f;
					cameraControlScript.grenadeOffset = 20.6f;
				}
				
				Vector3 sideAngles = mainCamera.transform.localEulerAngles;
				sideAngles.y = 48;
				mainCamera.transform.localEulerAngles = sideAngles;
			}
			
			if(isTutorialOn) TutorialStep(tutorialStep);
			
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
				
			if(!perspectiveActive){
				gunBack.renderer.enabled = false;
				gunBody.renderer.enabled = true;
			}
			
			yield return new WaitForSeconds(0.20f);
			
			movingToOtherSide = false;
		}
	}
	
	public virtual void CheckSettings(){
		
		if(GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy) StartCoroutine(ToggleSettings());
	}
	
	/// <summary>
	/// StartCoroutine runs this synchronously up to the first yield, so isSettingsMenu has already
	/// changed when the following checks of the same press run; isBusy stays true for that frame,
	/// so CheckSettings cannot reopen a menu this press just closed.
	/// </summary>
	public virtual IEnumerator ToggleSettings(){

		isBusy = true;
		
		if(isSettingsMenu){
			
			audio.PlayOneShot(menuSound1);
			isSettingsMenu = false;
			GUISettingsButton.guiTexture.texture = settingsButtonInactiveGUI;
			settingsMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = false;
			unlimitedAmmoGUI.guiTexture.enabled = false;
			thumbstickControlGUI.guiTexture.enabled = false;
			otherSideGUI.guiTexture.enabled = true;
			topMenuGUI.guiTexture.enabled = false;
			
		} else {
			
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled = true;
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;
			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;
			
			if(isTutorialOn) ToggleTutorialObjects();
		}
		
		yield return null;
		
		isBusy = false;
	}
	
	/// <summary>
	/// Closes on a press outside the open panel, except on the select-gun control, or on the close
	/// control.
	/// </summary>
	public virtual void CheckCloseSettings(){
		
		if((!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos)) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos)) StartCoroutine(ToggleSettings());
	}

	/// <summary>
	/// Slides the horizontal hint toward arrowDestination at 4 × deltaTime / slowMoFactor every
	/// 0.016 scaled seconds while the step stays 1 or 2 and the tutorial is on; a change from 1 to
	/// 2 falls straight into the second loop.
	/// </summary>
	public virtual IEnumerator AnimateArrow(){
		
		TutorialArrow.guiTexture.enabled = true;
		
        Transform arrowTransform = null;
        arrowTransform = TutorialArrow.transform;
		
		if(tutorialStep == 1){
			
			arrowAnimating = true;
			
			while (tutorialStep == 1 && isTutorialOn){
				
				float arrowX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.x = arrowX;
				arrowTransform.position = arrowPosition;
			
				yield return new WaitForSeconds(0.016f);
			}
			
			arrowAnimating = false;
			
		} 
		
		if(tutorialStep == 2){
			
			arrowAnimating = true;
			
			while (tutorialStep == 2 && isTutorialOn){
				
				float arrowX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.x = arrowX;
				arrowTransform.position = arrowPosition;
			
				yield return new WaitForSeconds(0.016f);
			}
			
			arrowAnimating = false;
			
		} 
		
	}
	
	/// <summary>
	/// Same as AnimateArrow on y, for steps 5 and 9.
	/// </summary>
	public virtual IEnumerator AnimateArrowVertical(){
		
		TutorialArrowVertical.guiTexture.enabled = true;
		
        Transform arrowTransform = null;
        arrowTransform = TutorialArrowVertical.transform;
		
		if(tutorialStep == 5){
			
			arrowAnimatingVertical = true;
			
			while (tutorialStep == 5 && isTutorialOn){
				
				float arrowY = Mathf.Lerp(arrowTransform.position.y, arrowDestinationVertical, Time.deltaTime * 4 / slowMoFactor);
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.y = arrowY;
				arrowTransform.position = arrowPosition;
			
				yield return new WaitForSeconds(0.016f);
			}
			
			arrowAnimatingVertical = false;
		} 
		
		if(tutorialStep == 9){
			
			arrowAnimatingVertical = true;
			
			while (tutorialStep == 9 && isTutorialOn){
				
				float arrowY = Mathf.Lerp(arrowTransform.position.y, arrowDestinationVertical, Time.deltaTime * 4 / slowMoFactor);
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.y = arrowY;
				arrowTransform.position = arrowPosition;
			
				yield return new WaitForSeconds(0.016f);
			}
			
			arrowAnimatingVertical = false;
		} 
		
	}
	
	public virtual void CheckTutorial(){
		
		if(GUITutorialButton.guiTexture.HitTest(fingerPos) && !perspectiveActive) ToggleTutorialObjects();
	}
	
	/// <summary>
	/// Turning on leaves slow motion, zooms out if zoomed and re-applies the current step; turning
	/// off fades out any visible hints.
	/// </summary>
	public virtual void ToggleTutorialObjects(){
		
		if(!isTutorialOn){
			
			if(isSlowMo) SlowMo();
			
			isTutorialOn = true;
			
			tutorialText.guiTexture.enabled = true;
			
			if(!silenced){
				if(zoomedIn)StartCoroutine(Zoom());
			} else {
				if(zoomedIn)StartCoroutine(Zoom());
			}
			
			TutorialStep(tutorialStep);
			
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			
		} else {
			
			isTutorialOn = false;
			
			tutorialText.guiTexture.enabled = false;
			
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
			
			if(TutorialArrow.guiTexture.enabled) StartCoroutine(FadeOutGUITexture(TutorialArrow));
			if(TutorialArrowVertical.guiTexture.enabled) StartCoroutine(FadeOutGUITexture(TutorialArrowVertical));
			if(TutorialTrigger.guiTexture.enabled) StartCoroutine(FadeOutGUITexture(TutorialTrigger));
		}
		
	}
	
	public virtual void CheckFireButton(){
		
		// triggerHeldDown is set on any hit, but firing is refused while busy, firing or switching
		// sides; the button shows active until release.
		if(GUIFireButton.guiTexture.HitTest(fingerPos)){
			triggerHeldDown = true;
			if(!isBusy && !isFiring && !movingToOtherSide) FireFromButton();
			GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
		}
		
	}
	
	public virtual void FireFromButton(){
			
		// && binds tighter than ||, so unlimited ammo needs only a closed barrel. When busy or
		// firing there is neither shot nor click; the click plays when the gun is free but cannot
		// fire, and missileFiring makes the call do nothing.
		if(!isBusy && !isFiring) if(missileInFirePosition && grenadeLoaded && !barrelOpen || unlimitedAmmo && !barrelOpen){
				if(!missileFiring) PrepFireGun();
			} else audio.PlayOneShot(emptyClick);
	}
	
	public virtual void CheckFollowMode(){
		
		if(followIndicator.guiTexture.HitTest(fingerPos)) ToggleFollowMode();
	}
	
	/// <summary>
	/// Turning off clears follow and fired state, restores the sight model in perspective, resets
	/// the missile and wall, zeroes shifts and faces the camera by side. Turning on with a shot in
	/// flight jumps straight to the chase shift and yaw.
	/// </summary>
	public virtual void ToggleFollowMode(){
		
		
		if(followingGrenade){
			followingGrenade = false;
			perspectiveFollow = false;
			missileFired = false;
			
			if(perspectiveActive) perspective.renderer.enabled = true;
			missile3D.renderer.enabled = false;
			missile3DTransform.localPosition = missile3DReturnLocation;
			
			foreach (Rigidbody rb in wallV2.GetComponentsInChildren(typeof(Rigidbody)))
				Destroy(rb);
			
			wallV2.animation.Play ("Rebuild");
			
			grenadeFollowOffset = 0;
			cameraControlScript.grenadeOffset = 0;
			
			cameraHasFollowed = false;
			followIndicator.guiTexture.texture = followNO;
			
			if(!perspectiveActive) if(viewNormal){
				
				Vector3 followAngles = mainCamera.transform.localEulerAngles;
				followAngles.y = 0;
				mainCamera.transform.localEulerAngles = followAngles;
				
			} else {
				
				Vector3 followAngles = mainCamera.transform.localEulerAngles;
				followAngles.y = 180;
				mainCamera.transform.localEulerAngles = followAngles;
			}
			audio.PlayOneShot(menuSound1);
			
        } else {
			
			followingGrenade = true;
			followIndicator.guiTexture.texture = followYES;
			if(perspectiveActive && followingGrenade) perspectiveFollow = true;
			
			if(followingGrenade && missileFired){
				
				if(perspectiveActive) perspective.renderer.enabled = false;
				
				cameraHasFollowed = true;
				
				if(viewNormal){
					grenadeFollowOffset = 21.38f;
					cameraControlScript.grenadeOffset = 21.38f;
					
					Vector3 followAngles = mainCamera.transform.localEulerAngles;
					followAngles.y = 48;
					mainCamera.transform.localEulerAngles = followAngles;
					
				} else {
					grenadeFollowOffset = 20.42f;
					cameraControlScript.grenadeOffset = 21.19f;
					
					Vector3 followAngles = mainCamera.transform.localEulerAngles;
					followAngles.y = 120;
					mainCamera.transform.localEulerAngles = followAngles;
				}
	
			}
			audio.PlayOneShot(menuSound2);
		}
	}
	
	public virtual IEnumerator AutoFireHold() {
		autoFireHold = true;
        yield return new WaitForSeconds(0.11f);
        autoFireHold = false;
	}
	
	public virtual IEnumerator ConstantFireTimer(){
		yield return new WaitForSeconds(0.65f * slowMoFactor);
		CheckAutoFire();
	}
	
	/// <summary>
	/// While the trigger is held and ammo is above 0, this reschedules itself every 0.65 ×
	/// slowMoFactor seconds, and ammo drops every other call: reference 0 goes to 1 (drop), 1 to 2,
	/// 2 to 1 (drop). The else pairs with the ammo check, so a released trigger ends the chain
	/// silently, while an empty gun clicks.
	/// </summary>
	public virtual void CheckAutoFire(){
		if(triggerHeldDown) if(ammo>0) {
				ammoUpdateReference = (ammoUpdateReference % 2) + 1;
				if(ammoUpdateReference == 1){
					ammo--;
					UpdateClip();
				}
				StartCoroutine(ConstantFireTimer());
			} else{
				audio.PlayOneShot(emptyClick);
				TutorialStep(1);
			}
	}

	public virtual void CheckReloadButton () {
		if(GUIControlReload.guiTexture.HitTest(fingerPos) && !needsBump)
		{
			cameraControlScript.SetNavigate(false);
			if(!isBusy) StartCoroutine(Reload());
		}
	}
	
	/// <summary>
	/// Ammo is cleared and the clip indicator updated even when busy; only an idle gun plays the
	/// Reload clip and, after 1.15 seconds, shows the full clip.
	/// </summary>
	public virtual IEnumerator Reload(){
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
	
	public virtual void CheckColliders(){
		
			// Raycasts at most 5 units from the press; a hit on the TriggerControl collider acts
			// as a trigger pull, and unlike FireFromButton this path does not check isFiring.
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast (ray, out hit, 5)) {
				Transform objectHit = hit.transform;
				if(hit.collider.name == "TriggerControl")
				{
					triggerHeldDown = true;
					cameraControlScript.SetNavigate(false);
					if(!isBusy) if(missileInFirePosition && !barrelOpen && grenadeLoaded || unlimitedAmmo && !barrelOpen) {
							if(!missileFiring) PrepFireGun();
						} else audio.PlayOneShot(emptyClick);
				}
			}
	}
	
	public virtual void CheckCalibrate () {
		if(calibrateGUI.guiTexture.HitTest(fingerPos) && !cameraHasFollowed && perspectiveActive) Calibrate();
	}
	
	/// <summary>
	/// Holding x tilt 0.3 sets calibration x to -0.3, so FixedUpdate reads 0 on that axis; the
	/// target also snaps back to rest. Y and z are not calibrated.
	/// </summary>
	public virtual void Calibrate (){
		audio.PlayOneShot(menuSound1);
		
		Vector3 accelerationHeld = Input.acceleration;
		
	    cameraTargetTransform.localPosition = cameraTargetReturnPosition;
		
		sightsCalibrationVector.x = -accelerationHeld.x;
		
	}
	
	
	
	/// <summary>
	/// Following a perspective shot drops perspectiveActive without TogglePerspective's camera
	/// reset, so Update lerps the camera from the sight view into the chase.
	/// </summary>
	public virtual void PrepFireGun () {
		missileFiring = true;
		if (perspectiveActive && followingGrenade){
			perspectiveActive = false;
			if(viewNormal) gunBody.renderer.enabled = true; else gunBack.renderer.enabled = true;
			perspective.renderer.enabled = false;
		}
		FireGun();
		if(isTutorialOn) TutorialTrigger.guiTexture.enabled = false;
	}
	
	public virtual void FireGun () {
		missileFired = true;
		
		if(!isSlowMo) audio.PlayOneShot(gunShot); else audio.PlayOneShot(shootSlowMo);
		
		gunBody.animation.Play("Fire");
		
		if(perspectiveActive) StartCoroutine(RecoilSights());
		
		missile3D.renderer.enabled = false;
		
		// Example: reference 3 becomes 0, so the next ejection uses spentShell1.
		grenadeShellReference++;
		grenadeShellReference = grenadeShellReference % 4;
		
		// Chase setup: yaw 48 with shift 21.38 on the normal side, yaw 120 with 20.42 on the
		// other.
		if(followingGrenade && !cameraFollowingMissile){
			
			cameraHasFollowed = true;
			
			if(viewNormal){
				grenadeFollowOffset = 21.38f;
				cameraControlScript.grenadeOffset = 21.38f;
				Vector3 fireAngles = mainCamera.transform.localEulerAngles;
				fireAngles.y = 48;
				mainCamera.transform.localEulerAngles = fireAngles;
				
			} else {
				grenadeFollowOffset = 20.42f;
				cameraControlScript.grenadeOffset = 20.42f;
				Vector3 fireAngles = mainCamera.transform.localEulerAngles;
				fireAngles.y = 120;
				mainCamera.transform.localEulerAngles = fireAngles;
			}

		}
		
		StartCoroutine(LaunchMissile());
		
		if(zoomedIn) cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
	}
	
	public virtual IEnumerator LaunchMissile (){
		
		missile3D.renderer.enabled = true;
		chamberedIsSpent = true;
		
		// This local shadows the grenade field; only the spawned instance is used below.
		GameObject grenade = null;
		
		Quaternion sightsViewDirection = new Quaternion();
		
		Vector3 sightsViewVector = new Vector3();
		
		
		if(followingGrenade){
			ADSViewGUI.guiTexture.texture = ADSInactiveTexture;
			calibrateGUI.guiTexture.enabled = false;
		}
		
		
		// Perspective shots spawn at the sight plus the bolt offset with no rotation; others spawn
		// at fireGrenadeParent with its rotation.
		if(perspectiveActive) grenade =  Instantiate(FireGrenadePrefab, perspective.transform.position + perspectiveViewBoltOffset + new Vector3(0,0,0),
 		                                                Quaternion.identity) as GameObject; 
		else grenade = Instantiate(FireGrenadePrefab, fireGrenadeParent.position + new Vector3(0,0,0),
    	                                                 fireGrenadeParent.rotation) as GameObject;
		
		grenade.transform.parent = fireGrenadeParent;
		
		M79FindBricksTrigger FindBricksScript = grenade.GetComponent(typeof(M79FindBricksTrigger)) as M79FindBricksTrigger;
		
		// The flag is set on the spawned grenade's component when neither follow nor perspective
		// view is active.
		if(!followingGrenade && !perspectiveActive) FindBricksScript.disablePhysics = true;
		
		StartCoroutine(EmitSmoke());

		grenadeLaunched = true;
		grenadeLoaded = false;
		missileInBarrel = false;
		missileInFirePosition = false;
		
		missileLaunched = true;
		missileSpeed = 1.480f;

		grenade.rigidbody.isKinematic = false;		
			
		// Plain-view force ranges: x 550 to 605, y 12 to 30, z -15 to 22; perspective uses a
		// height multiplier of 1.
		float randomVelocityMultiplier = UnityEngine.Random.Range(1f, 1.1f);
		float randomHeightMultiplier = UnityEngine.Random.Range(1.2f, 3f);
		float randomSideMultiplier = UnityEngine.Random.Range(-1.5f, 2.2f);
		
		if(perspectiveActive) randomHeightMultiplier = 1;
		
		Vector3 forceDirection = new Vector3();
		
		// Negating gives target minus spawn point plus (0, 0.25, 0): a unit direction from the
		// bolt to a point 0.25 above the camera target.
		forceDirection = -((perspective.transform.position + perspectiveViewBoltOffset) - cameraTargetTransform.position + new Vector3(0,-0.25f,0));
		forceDirection.Normalize();
		
		
		if(perspectiveActive){
			
			// Rolls the grenade to match the camera's yaw, 90.5 minus that yaw.
			grenade.transform.localEulerAngles = new Vector3(0, 0, 90.5f - cameraTransform.localEulerAngles.y);
			// Slow-motion shots get larger forces, 1800 against 650 here and 1400 against 550
			// below.
			if(!isSlowMo) grenade.rigidbody.AddForce(650 * forceDirection); else grenade.rigidbody.AddForce(1800 * forceDirection);
			
		} else if(!isSlowMo) grenade.rigidbody.AddForce(new Vector3(550 * randomVelocityMultiplier, randomHeightMultiplier * 10, randomSideMultiplier * 10)); else
			grenade.rigidbody.AddForce(new Vector3(1400 * randomVelocityMultiplier, randomHeightMultiplier * 20, randomSideMultiplier * 20));

		TutorialStep(1);
		if(isTutorialOn && followingGrenade) ToggleTutorialObjects();
		
		// The shot lock opens 1.1 scaled seconds after launch.
		yield return new WaitForSeconds(1.1f);
		missileFiring = false;
	}
	
	/// <summary>
	/// Steps the shell texture through a grid of 1/8 cells, 8 columns by 4 rows, three times: 96
	/// frames at 0.016 scaled seconds, about 1.5 seconds.
	/// </summary>
	public virtual IEnumerator ShellSpin(GameObject shell){
		
        for (float j = 0; j < 4; j += 1) {
			for(float i = 0; i > -8; i-= 1){
           	 shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, j * 0.125f));
			 yield return new WaitForSeconds(0.016f);
			}
        }
		
		for (float j = 0; j < 4; j += 1) {
			for(float i = 0; i > -8; i-= 1){
           	 shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, j * 0.125f));
			 yield return new WaitForSeconds(0.016f);
			}
        }
		
		for (float j = 0; j < 4; j += 1) {
			for(float i = 0; i > -8; i-= 1){
           	 shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, j * 0.125f));
			 yield return new WaitForSeconds(0.016f);
			}
        }
	}
	
	/// <summary>
	/// Nudges the camera's local x on a shot, then shrinks the sight model's x and y scale in four
	/// steps from 0.089438 to 0.084438, 0.03 seconds apart.
	/// </summary>
	public virtual IEnumerator RecoilSights(){
		
		Vector3 recoilPosition = mainCamera.transform.localPosition;
		recoilPosition.x = -0.010f;
		mainCamera.transform.localPosition = recoilPosition;
		yield return null;
		Vector3 sightScale = perspective.transform.localScale;
		sightScale.x = 0.089438f;
		perspective.transform.localScale = sightScale;
		sightScale = perspective.transform.localScale;
		sightScale.y = 0.089438f;
		perspective.transform.localScale = sightScale;
		yield return new WaitForSeconds(0.03f);
		sightScale = perspective.transform.localScale;
		sightScale.x = 0.088438f;
		perspective.transform.localScale = sightScale;
		sightScale = perspective.transform.localScale;
		sightScale.y = 0.088438f;
		perspective.transform.localScale = sightScale;
		yield return new WaitForSeconds(0.03f);
		sightScale = perspective.transform.localScale;
		sightScale.x = 0.087438f;
		perspective.transform.localScale = sightScale;
		sightScale = perspective.transform.localScale;
		sightScale.y = 0.087438f;
		perspective.transform.localScale = sightScale;
		yield return new WaitForSeconds(0.03f);
		sightScale = perspective.transform.localScale;
		sightScale.x = 0.086438f;
		perspective.transform.localScale = sightScale;
		sightScale = perspective.transform.localScale;
		sightScale.y = 0.086438f;
		perspective.transform.localScale = sightScale;
		yield return new WaitForSeconds(0.03f);
		sightScale = perspective.transform.localScale;
		sightScale.x = 0.084438f;
		perspective.transform.localScale = sightScale;
		sightScale = perspective.transform.localScale;
		sightScale.y = 0.084438f;
		perspective.transform.localScale = sightScale;
		
	}
	
	/// <summary>
	/// Timeline: explosive smoke stops after 0.3 seconds, the other emitters 1.1 seconds later; the
	/// plain view uses the front emitters and perspective view its own.
	/// </summary>
	public virtual IEnumerator EmitSmoke(){
		
		Vector3 smokeVelocity = frontSmoke.localVelocity;
		smokeVelocity.x = 0.15f;
		frontSmoke.localVelocity = smokeVelocity;
		
		if(!perspectiveActive) {
		
			frontSmoke.emit = true;
			frontExplosiveSmoke.emit = true;
		} else perspectiveSmoke.emit = true;
		
		StartCoroutine(SlowSmoke());
			
		yield return new WaitForSeconds(0.3f); 
		frontExplosiveSmoke.emit = false;
		yield return new WaitForSeconds(1.1f); 
		perspectiveSmoke.emit = false;
		frontSmoke.emit = false;
		yield return new WaitForSeconds(0.6f); 

		
	}
	
	public virtual IEnumerator SlowSmoke(){
		
		
		// Thirty ticks of 0.05 seconds; from 0.15 the x velocity drops 0.005 per tick until it is
		// no longer above 0.01, about 28 ticks.
		for(byte i=0; i<30; i++){
			
			if(frontSmoke.localVelocity.x > 0.01f){
				float slowedX = frontSmoke.localVelocity.x - 0.005f;
				Vector3 smokeVelocity = frontSmoke.localVelocity;
				smokeVelocity.x = slowedX;
				frontSmoke.localVelocity = smokeVelocity;
			}
			
			yield return new WaitForSeconds(0.05f); 
			
		}
	}
	
	/// <summary>
	/// Hides the barrel missile and shows a new round. After 1.5 seconds the rubble freezes and the
	/// fired state clears; 0.1 seconds later the missile is back in fire position.
	/// </summary>
	public virtual IEnumerator MissileAppear(){
		
		missile3D.renderer.enabled = false;
		
		GetNewGrenade();
		newGrenadeOnScreen = true;
		grenadeOnScreen = false;
		
		yield return new WaitForSeconds(1.5f); 
		
		
		// Making the rubble kinematic stops its physics.
		Component[] allRigidBodies = rigidBricks.GetComponentsInChildren(typeof(Rigidbody));
		
		foreach (Rigidbody rb in allRigidBodies)
			rb.isKinematic = true;
		
		missileFired = false;
		yield return new WaitForSeconds(0.1f); 
		missile3D.renderer.enabled = true;
		missileInBarrel = true;
		missileInFirePosition = true;
		
	}

	/// <summary>
	/// Only 0 and 1 are mapped; in unlimited mode an empty count refills to 1 after showing the
	/// empty texture.
	/// </summary>
	public virtual void UpdateClip() {
		switch (ammo) {
			case 0:
			clipIndicator.guiTexture.texture = ammo0;
			if(unlimitedAmmo) ammo = 1;
			break;
			
			case 1:
			clipIndicator.guiTexture.texture = ammo1;
			break;
		}
	}
	
	/// <summary>
	/// Holds isFiring for one scaled second.
	/// </summary>
	public virtual IEnumerator TriggerHold() {
		isFiring = true;
        yield return new WaitForSeconds(1);
        isFiring = false;
    }
	
	/// <summary>
	/// Plays the appear clip and marks a new round as waiting.
	/// </summary>
	public virtual void GetNewGrenade() {
		
		gunBody.animation.Play("GrenadeAppear");
		
		newGrenadeOnScreen = true;
		
	}

	/// <summary>
	/// One raycast, up to 5 units, from the current touch, dispatched by collider name:
	/// RoundControl drags a new round toward the barrel, SlideControl opens or closes the barrel by
	/// vertical travel, and SightControl folds the sight by horizontal travel. The first hit of a
	/// drag stores the origin; later frames measure from it.
	/// </summary>
	public virtual IEnumerator SlideTouch() {
	    Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
	    RaycastHit hit = new RaycastHit();
	    if (Physics.Raycast (ray, out hit, 5) && !movingToOtherSide) {
		
	      if(hit.collider.name == "RoundControl" && !zoomedIn){
		
			if(!grenadeControlTouched){
				grenadeControlTouched = true;
				
				grenadeControlOriginalPosition = hit.point.y;
				grenadeControlOriginalPositionX = hit.point.x;
				// Disabling the other colliders and enlarging the round's collider keeps later
				// raycasts of this drag on the round.
				otherColliders.SetActiveRecursively(false);
				
				if(newGrenadeOnScreen) newGrenadeTouchedOnce = true;
				grenadeBoxCollider.size = new Vector3(0.3f, 0.3f, 0.05f);
			}
			
			grenadeControlCurrentPosition = hit.point.y;
			grenadeControlCurrentPositionX = hit.point.x;
			
			// Example: the finger moves up 0.2 and left 0.05, giving offsets 2.0 and 0.5, so the
			// round moves to about (-1.773, 0.596, -0.171).
			grenadeControlOffset = (grenadeControlCurrentPosition-grenadeControlOriginalPosition)*10;
			grenadeControlOffsetX = (grenadeControlCurrentPositionX-grenadeControlOriginalPositionX)*-10;
			
			
			if(!grenadeLoaded && newGrenadeOnScreen){
			
			newGrenadeTouchedOnce = true;
			

			grenadeTransform.localPosition = newGrenadeReturnPosition + new Vector3(grenadeControlOffsetX, grenadeControlOffset, 0);
			
			// Tilts the round with height: at y 0.596 the z angle is (0.596 + 0.7) × 10, about 13
			// degrees.
			float rotZ = (grenadeTransform.localPosition.y+0.7f)*10;
			
			Vector3 grenadeAngles = grenadeTransform.localEulerAngles;
			grenadeAngles.z = rotZ;
			grenadeTransform.localEulerAngles = grenadeAngles;
			
			Vector3 ammoPosition = grenadeTransform.localPosition;
		
				// Loads once the round enters the window x -2.24 to -1.273, y 0.361 to 1.429; the
				// example point above is inside it.
				if(ammoPosition.x < -1.273f && ammoPosition.x > -2.24f && ammoPosition.y < 1.429f && ammoPosition.y > 0.361f && !grenadeLoaded){
					audio.PlayOneShot(reload2);
					gunBody.animation.Play("GrenadeLoad");
						
					TutorialStep(3);
					
					grenadeLoaded = true;
					newGrenadeOnScreen = false;
					newGrenadeTouchedOnce = false;
					grenadeOnScreen = true;
					
				}
			}
			
		}
		
			if(hit.collider.name == "SlideControl" && !movingToOtherSide && !movingToPerspectiveView && !isBusy) {


			if(!barrelTouched){
				barrelTouched = true;
				barrelOffset = hit.point.y;
			}
			
			
			barrelCalc = hit.point.y - barrelOffset;
	
			// Dragging down more than 0.05 opens the barrel; busy is held until the ejection and
			// round handling finish.
			if(barrelCalc < -0.05f && !barrelOpen){
			
				missileFired = false;
				
				isBusy = true;
			
				gunBody.animation.Rewind("OpenBarrel");
				gunBody.animation.Play("OpenBarrel");
				audio.PlayOneShot(reload1);
				ableToOpen = false;
				barrelOpen = true;

				// The round in the barrel is hidden unless a new one is waiting on screen.
				if(!newGrenadeOnScreen)grenade.SetActiveRecursively(false);
				
				yield return new WaitForSeconds(0.3f);
				
				// Only a barrel holding a fired case ejects, using the shell chosen by
				// grenadeShellReference.
				if(chamberedIsSpent){
					
					chamberedIsSpent = false;

					switch(grenadeShellReference){
						
						case 0:
						
						spentShell1.active = true;
						spentShell1.animation.Play ("Eject");
						StartCoroutine(ShellSpin( spentShell1));

						break;
						
						case 1:
						
						spentShell2.active = true;
						spentShell2.animation.Play ("Eject");
						StartCoroutine(ShellSpin( spentShell2));
						break;
						
						case 2:
						
						spentShell3.active = true;
						spentShell3.animation.Play ("Eject");
						StartCoroutine(ShellSpin( spentShell3));
						break;
						
						case 3:
						
						spentShell4.active = true;
						spentShell4.animation.Play ("Eject");
						StartCoroutine(ShellSpin( spentShell4));
						break;
					}
				} 
				
				// In slow motion the wait is halved to 0.075 scaled seconds, which is 0.3 real
				// seconds.
				if(!isSlowMo) yield return new WaitForSeconds(0.15f); else yield return new WaitForSeconds(0.075f);
				
				// With no round loaded, tutorial step 2 shows and a new round is brought in unless
				// one is already waiting; a loaded barrel shows step 3.
				if(!grenadeLoaded) {
					
					TutorialStep(2);
					
					if(!newGrenadeOnScreen) StartCoroutine(MissileAppear());
					
					grenade.SetActiveRecursively(true);
					grenadeBoxCollider.gameObject.active = true;
				} else TutorialStep(3);
				
				isBusy = false;
			}
			
			// Dragging up more than 0.07 from the drag origin closes an open barrel; the sound
			// plays after 0.1 seconds and barrelOpen clears 0.2 seconds later.
			if(barrelCalc > 0.07f && barrelOpen && !barrelTouchedOnce){
				
				isBusy = true;
				barrelTouchedOnce = true;
				
				gunBody.animation.Rewind("CloseBarrel");
				gunBody.animation.Play("CloseBarrel");

				// A loaded barrel hides its round on closing and advances the tutorial to the fire
				// step.
				if(grenadeLoaded){
					TutorialStep(4);
					
					grenade.SetActiveRecursively(false);
					grenadeBoxCollider.gameObject.active = false;
				} else TutorialStep(1);
			
				yield return new WaitForSeconds(0.1f);

				audio.PlayOneShot(reload2);
			
				yield return new WaitForSeconds(0.2f);
			
				
				ableToOpen = false;
				barrelOpen = false;
				
				isBusy = false;
				
			}
			
			}
			

			if(hit.collider.name == "SightControl" && !movingToOtherSide && !movingToPerspectiveView) {

				if(!sightTouched){

					sightTouched = true;

					sightOffset = hit.point.x;

				}

				sightCalc = hit.point.x - sightOffset;
	
				// Past 0.05 to the right, the sight folds down through six frames 0.01 seconds
				// apart; sightDown is set only after the last frame.
				if(sightCalc > 0.05f && !sightDown) {

					sight.renderer.enabled = false;
					sight15.renderer.enabled = true;

					yield return new WaitForSeconds(0.01f);

					sight15.renderer.enabled = false;
					sight30.renderer.enabled = true;

					yield return new WaitForSeconds(0.01f);

					sight30.renderer.enabled = false;
					sight45.renderer.enabled = true;

					yield return new WaitForSeconds(0.01f);

					sight45.renderer.enabled = false;
					sight60.renderer.enabled = true;

					yield return new WaitForSeconds(0.01f);

					sight60.renderer.enabled = false;
					sight75.renderer.enabled = true;

					yield return new WaitForSeconds(0.01f);

					sight75.renderer.enabled = false;
					sight90.renderer.enabled = true;
	
					sightDown = true;

				}



				// Back under 0.05, the frames run in reverse to raise the sight.
				if(sightCalc < 0.05f && sightDown) {

					sight90.renderer.enabled = false;
					sight75.renderer.enabled = true;

					yield return new WaitForSeconds(0.01f);

					sight75.renderer.enabled = false;
					sight60.renderer.enabled = true;

					yield return new WaitForSeconds(0.01f);

					sight60.renderer.enabled = false;
					sight45.renderer.enabled = true;

					yield return new WaitForSeconds(0.01f);

					sight45.renderer.enabled = false;
					sight30.renderer.enabled = true;

					yield return new WaitForSeconds(0.01f);

					sight30.renderer.enabled = false;
					sight15.renderer.enabled = true;

					yield return new WaitForSeconds(0.01f);

					sight15.renderer.enabled = false;
					sight.renderer.enabled = true;
	
					sightDown = false;

				}
			}
			
		}
	}
	
	/// <summary>
	/// Sets the hint text for steps 1 to 4 and fades the hint graphics for that step in or out; the
	/// fades run only while the tutorial is on.
	/// </summary>
	public virtual void TutorialStep (int newStep){
		
		tutorialStep = newStep;
		
		switch(tutorialStep){
			
			case 1:
			tutorialText.guiTexture.texture = tutorialStep1;
			
			if(isTutorialOn){
				
				if(TutorialArrow.guiTexture.enabled) StartCoroutine(FadeOut(TutorialArrow));
				if(TutorialArrowVertical.guiTexture.enabled) StartCoroutine(FadeOut(TutorialArrowVertical));
				if(TutorialTrigger.guiTexture.enabled) StartCoroutine(FadeOut(TutorialTrigger));
			}
			break;
			
			case 2:
			tutorialText.guiTexture.texture = tutorialStep2;
			
			if(isTutorialOn)if(TutorialTrigger.guiTexture.enabled) StartCoroutine(FadeOut(TutorialTrigger));
			break;
			
			case 3:
			tutorialText.guiTexture.texture = tutorialStep3;
			
			if(isTutorialOn)if(TutorialTrigger.guiTexture.enabled) StartCoroutine(FadeOut(TutorialTrigger));
			break;
			
			case 4:
			tutorialText.guiTexture.texture = tutorialStep4;
			
			// The trigger hint sits at a different screen x on each side.
			if(viewNormal){
				TutorialTrigger.transform.position = new Vector3(0.4881565f, 0.4807151f, -1);
			} else {
				TutorialTrigger.transform.position = new Vector3(0.5178166f, 0.4807151f, -1);
			}
			
			if(isTutorialOn){
			
			if(!TutorialTrigger.guiTexture.enabled) StartCoroutine(FadeIn(TutorialTrigger));
			if(TutorialArrowVertical.guiTexture.enabled) StartCoroutine(FadeOut(TutorialArrowVertical));
			if(TutorialArrow.guiTexture.enabled) StartCoroutine(FadeOut(TutorialArrow));
			
			}
			break;
			
		}
		
	}
	
	/// <summary>
	/// Fades alpha from 0.5 toward 0 in 0.025 steps, one per frame, about 20 frames, then disables
	/// the texture and resets alpha to 0.5 for its next showing.
	/// </summary>
	public virtual IEnumerator FadeOutGUITexture (GUITexture fadeOut){
		
		for(float f = 0.5f; f > 0; f-= 0.025f){
			Color tColor = fadeOut.color;
			tColor.a = f;
			fadeOut.color = tColor;
			yield return null;
		}
		
		fadeOut.guiTexture.enabled = false;
		Color tColor2 = fadeOut.color;
		tColor2.a = 0.5f;
		fadeOut.color = tColor2;		
	}

	/// <summary>
	/// Sets alpha to 0 and enables the texture, raises alpha by 0.025 per frame to 0.5, then sets
	/// exactly 0.5 to absorb float drift.
	/// </summary>
	public virtual IEnumerator FadeInGUITexture (GUITexture fadeIn){
		
		Color tColor = fadeIn.color;
		tColor.a = 0;
		fadeIn.color = tColor;
		fadeIn.guiTexture.enabled = true;
		
		for(float f = 0f; f < 0.5f; f += 0.025f){
			Color tColor2 = fadeIn.color;
			tColor2.a = f;
			fadeIn.color = tColor2;
			
			yield return null;
		}
		
		Color tColor3 = fadeIn.color;
		tColor3.a = 0.5f;
		fadeIn.color = tColor3;		
	}

	/// <summary>
	/// Works the same as FadeInGUITexture; TutorialStep uses this and FadeOut.
	/// </summary>
	public virtual IEnumerator FadeIn (GUITexture fadeIn){
		
		Color tColor = fadeIn.color;
		tColor.a = 0;
		fadeIn.color = tColor;
		fadeIn.guiTexture.enabled = true;
		
		for(float f = 0f; f < 0.5f; f += 0.025f){
			Color tColor2 = fadeIn.color;
			tColor2.a = f;
			fadeIn.color = tColor2;
			
			yield return null;
		}
		
		Color tColor3 = fadeIn.color;
		tColor3.a = 0.5f;
		fadeIn.color = tColor3;		
	}

	public virtual IEnumerator FadeOut (GUITexture fadeOut){
		
		for(float f = 0.5f; f > 0; f-= 0.025f){
			Color tColor = fadeOut.color;
			tColor.a = f;
			fadeOut.color = tColor;
			yield return null;
		}
		
		fadeOut.guiTexture.enabled = false;
		Color tColor2 = fadeOut.color;
		tColor2.a = 0.5f;
		fadeOut.color = tColor2;		
	}
	
	/// <summary>
	/// Looks up the camera control component on mainCamera; Start and most handlers call into
	/// cameraControlScript without a null check.
	/// </summary>
	public virtual void Main () {
		cameraControlScript = mainCamera.GetComponent(typeof(M79CameraControl)) as M79CameraControl;
	}

	public M79CameraControl cameraControlScript;

	public float speed = 5.0f;
	
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;
}
