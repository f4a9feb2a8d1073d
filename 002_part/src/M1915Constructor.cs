/*
 * Runs an interactive mounted-launcher simulator scene. Each frame Update reads mouse or touch
 * input, sends taps to GUI hit tests (zoom, settings, fire, reload, follow, side switch, shake,
 * tutorial) and sends held drags to SlideTouch, which raycasts against named colliders to work the
 * handle, rear cover, loader, ammo crate, tilt control and elevation wheel. Firing goes through
 * FireFromButton, CheckColliders or CheckAutoFire; each checks shared flags such as chambered,
 * chamberedIsSpent and isFiring before calling FireGun, which spawns the projectile and plays the
 * fire animation, smoke, flash and shake. Reload, OpenCover, GetNewAmmo and LoadAmmoShort are
 * coroutines that sequence animations with timed waits and pass state to each other through flags
 * like rearCoverOpen, loaderIsDown, newAmmoOnscreen and ammoIsLoading.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class M1915Constructor : MonoBehaviour
{
	public GameObject gunBody;
	public GameObject ammoLoading;
	/// <summary>
	/// Flipbook frames for the rear cover handle, shown one at a time by PlayHandleFramesOpen and
	/// PlayHandleFramesClose; the OtherSide array plays the same role for the mirrored view, and
	/// both are indexed from element 0 to the last.
	/// </summary>
	public GameObject[] handleFrames;
	public GameObject[] handleFramesOtherSide;
	public GameObject hatchClosed;
	public GameObject hatchOpen;
	public GameObject hatchClosedOtherSide;
	public GameObject hatchOpenOtherSide;
	public GameObject barrel;
	public GameObject barrelOtherSide;
	public GameObject wheel;
	public GameObject wheelOtherSide;
	public GameObject wheelShadow;
	public GameObject wheelShadowOtherSide;
	/// <summary>
	/// The coroutines Reload, OpenCover and the tilt drag rotate these transforms directly, while
	/// UpdateWheel goes through the wheel and wheelShadow objects instead.
	/// </summary>
	public Transform wheelTransform;
	public Transform wheelShadowTransform;
	/// <summary>
	/// Last committed wheel angle in degrees, kept in the range -789.6 to 0; tilt drags add
	/// wheelOffset to it and the sum is written back on release.
	/// </summary>
	public float wheelCurrentRotation;
	public float wheelOffset;
	/// <summary>
	/// Ratio of wheel degrees to gun tilt degrees: UpdateWheel divides by it, so the wheel limit
	/// -789.6 gives about -58.1 degrees, just past the -58 tilt clamp.
	/// </summary>
	public float wheelMultiplier = 13.5847f;

	/// <summary>
	/// Current wheel angle as last drawn; Reload and OpenCover keep leveling the gun until their
	/// own reset sets this to 0.
	/// </summary>
	public float wheelCalc;
	/// <summary>
	/// Records which wheel quadrant collider the finger is dragging, because each quadrant maps
	/// drag direction to rotation sign differently; all four are cleared on release.
	/// </summary>
	public bool wheelTopRightTouched;
	public bool wheelBottomRightTouched;
	public bool wheelBottomLeftTouched;
	public bool wheelTopLeftTouched;
	public Vector3 originalWheelTouchPosition;
	/// <summary>
	/// Wheel angle accumulated by quadrant drags in steps of wheelMovementAmount and clamped to
	/// -789.6..0; UpdateWheel turns it into wheel and gun rotation.
	/// </summary>
	public float wheelRotationQuotient;
	public float wheelMovementAmount = 2;
	public bool wheelSound1Played;
	public bool wheelSound2Played;
	public bool wheelSound3Played;
	public bool wheelSound4Played;



	public GameObject gunBack;
	public GameObject gunFront;
	public GameObject cradleBack;
	public GameObject cradleBackOtherSide;
	public GameObject sights;
	public GameObject sightsOtherSide;

	public GameObject loader;
	public GameObject loaderCollider;
	/// <summary>
	/// loaderMoving is true while a loader up or down animation plays; it blocks side switching,
	/// new loader drags and wheel drags until the 0.75 s sequence ends.
	/// </summary>
	public bool loaderIsDown;
	public bool loaderMoving;
	public bool loaderTouched;
	public Vector3 loaderTouchPosition;
	/// <summary>
	/// Force and torque given to the ammo crate when it is thrown off the loader: full values in
	/// LoaderUp, force divided by 3 and torque multiplied by 4 when it is released unsupported.
	/// </summary>
	public Vector3 loaderForce = new Vector3(-1,1,0);
	public Vector3 loaderTorque = new Vector3(0,0,-1);

	public GameObject tripod; 
	public GameObject tripodOtherSide;
	public GameObject tripodBack;
	public GameObject tripodBackOtherSide;
	public GameObject tripodCollidersParent;
	public GameObject tiltControlCollider;
	public GameObject triggerControlCollider;
	public GameObject shellEjectParent;
	public GameObject physicsShellPrefab;
	public GameObject physicsShellPrefab2;
	public GameObject physicsShellPrefab3;
	/// <summary>
	/// Colliders switched off while the tilt control is dragged so the drag ray is not caught by
	/// them, and switched back on when the finger lifts.
	/// </summary>
	public GameObject[] tiltExclusionColliders;
	public GameObject handleCollider;
	public GameObject handleBackCollider;

	/// <summary>
	/// World position of handleBackCollider, captured 0.2 s after Start; dragging the crate to
	/// within 0.02 of it in both x and y starts LoadAmmoShort.
	/// </summary>
	public Vector3 ammoLoadPosition;
	public GameObject newMuzzleFlash; 
	public GameObject ammoControlCollider;
	public GameObject ammoLoadParent;
	public Vector3 ammoLoadParentOriginalPosition;
	/// <summary>
	/// Set when the dragged crate goes left of x -0.37 and cleared right of -0.36, so values
	/// between leave it unchanged; if it is set on release the crate falls.
	/// </summary>
	public bool ammoIsUnsupported;
	public GameObject tripodColliders;
	public GameObject gunBodyColliders;
	
	public bool useRecoil;
	public GameObject rigidBricks;
	public GameObject FireGrenadePrefab;
	public Transform fireGrenadeParent;
	public Transform staticGrenadeParent;
	public ParticleEmitter muzzleSmoke;
	/// <summary>
	/// True for one second after each shot; ToggleFollowMode only swings the camera out when it is
	/// set.
	/// </summary>
	public bool grenadeLaunched;
	public bool followingGrenade;
	public bool cameraHasFollowed;
	public GameObject followIndicator;
	public Texture2D followYES;
	public Texture2D followNO;
	/// <summary>
	/// Extra x offset added to the camera rest position while following a projectile: 0 normally,
	/// 1.188 while following.
	/// </summary>
	public float grenadeFollowOffset;

	public float lidControlColliderReturnPosition;
	public float lidControlColliderLowPosition;

	public GameObject cameraShakeGUI;
	public Texture2D cameraShakeEnabled;
	public Texture2D cameraShakeDisabled;
	public bool cameraShakeActive = true;
	/// <summary>
	/// One-shot request flag: EnableShake sets it and the next Update starts Shake with shakeTime
	/// and shakeDist, then clears it.
	/// </summary>
	public bool shakeNow;	
	public float shakeTime;
	public float shakeDist;
	public float shakeSmooth;
	public Vector3 neutralPos;
	public bool isShaking;
	/// <summary>
	/// Shake multiplies its distance by this each frame; after 30 frames the offset is 0.98^30,
	/// about 0.55 of the start.
	/// </summary>
	public float shakeDamping = 0.98f; 
	public float miniShakeTime = 0.5f;
	public float miniShakeDist = 0.0175f;

	public Camera mainCamera;
	public Vector3 fingerPos;
	/// <summary>
	/// Stays false until the first mouse release after load; that release only sets it, and until
	/// then no press, key or drag is handled.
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
	public Texture2D unfilteredTexture;
	public Texture2D filteredTexture;
	public GameObject silencerAttachedGUI;
	public Texture2D silencerAttachedTexture;
	public Texture2D silencerDetachedTexture;
	public GameObject knifeAttachedGUI;

	//tutorial
	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public GUITexture TutorialArrow;
	public GUITexture TutorialArrowVertical;
	public GUITexture TutorialSlide;
	public GUITexture TutorialTrigger;
	/// <summary>
	/// Only steps 1 and 2 have cases in TutorialStep; the arrow coroutines also check steps 4, 5
	/// and 8.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public bool arrowAnimating;
	public bool arrowAnimatingVertical;
	public float arrowDestination;
	public float arrowDestinationVertical;
	public bool firstBulletFired;

	public bool waterCooled = true;
	public Transform cameraTransform;

	public GUITexture clipIndicator;
	/// <summary>
	/// Integer screen coordinates of the last press, release and held position, cast from
	/// Input.mousePosition.
	/// </summary>
	int downX;
	int downY;
	int upX;
	int upY;
	int mouseX;
	int mouseY;

	float touch1;
	float touch2;
	float touch3;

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
	public AudioClip coverOpenSound;
	public AudioClip coverCloseSound;
	public AudioClip loaderSound;
	public AudioClip missileSlideSound;
	public AudioClip wheelSound;
	
	/// <summary>
	/// Set when the fire button or trigger collider is pressed and cleared on any release;
	/// CheckAutoFire only fires while it is still set.
	/// </summary>
	public bool triggerHeldDown;
	/// <summary>
	/// True for 0.11 s after each release; while it is true a new press keeps the old
	/// currentTapReference instead of taking a fresh one.
	/// </summary>
	public bool autoFireHold;
	public bool ammoIsLoading;
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	public bool isSwiping;
	public bool isFiring;
	/// <summary>
	/// Held for one frame by ToggleSettings; while set, settings, reload and every firing path
	/// ignore input.
	/// </summary>
	public bool isBusy;
	public bool userSliding;
	public bool triggerSliding;
	public bool movingToOtherSide;
	/// <summary>
	/// chambered means a round is in place and chamberedIsSpent means it has already been fired;
	/// FireGun sets spent, and the loading coroutines set chambered and clear spent.
	/// </summary>
	public bool chambered;
	public bool chamberedIsSpent;
	/// <summary>
	/// When set, FireFromButton and the trigger collider fire without looking at chambered, spent
	/// or ammo.
	/// </summary>
	public bool unlimitedAmmo;

	public bool regularThumbstick;

	public bool triggerPulledBack;
	public bool silenced;
	public bool knifeActive;
	public bool textureFiltered;
	public bool rearCoverOpen;
	public bool viewNormal = true;
	/// <summary>
	/// z offset added to the camera rest position: 0 on the normal side, 3.5 on the other side,
	/// 1.72 during the switch.
	/// </summary>
	public float viewDifferentOffset;
	/// <summary>
	/// y offset added during a side switch (0.175) so the camera rises while it moves, then returns
	/// to 0.
	/// </summary>
	public float viewHeightJumpOffset;
	public bool zooming;
	public bool zoomedIn;
	public bool zoomedOut;
	public bool isSlowMo;
	public bool slideOffsetCalc;
	public bool triggerOffsetCalc;
	public bool hammerSoundHasTriggered;
	/// <summary>
	/// When set, the next sharp device shake runs Bump instead of firing.
	/// </summary>
	public bool needsBump;
	public bool topLock;
	public bool handleTouched;
	/// <summary>
	/// x of the hit point where the handle drag began; it is shared by HandleControl and
	/// HandleBackControl, whichever was touched first, and cover moves need the finger 0.01 past
	/// it.
	/// </summary>
	public float handleTouchPosition;
	public bool handleMoving;
	public bool coverOpening;
	public bool handleBackTouched;
	public bool autoReloading;

	public bool lidControlTouched;
	public Vector2 lidControlOriginalPosition;
	public Vector2 lidControlCurrentPosition;
	public bool lidOpen = false;

	public bool ammoControlTouched;
	public Vector2 ammoControlOriginalPosition;
	public Vector2 ammoControlCurrentPosition;
	public bool ammoAttached = true;
	public Vector2 ammoControlOffset;
	public Vector2 ammoControlAdjustedOffset;
	public Vector2 ammoCrateReturnPosition;
	public bool ammoOnscreen = true;
	public Transform ammoTransform;
	public float ammoAcceleration;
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

	public Vector3 muzzlePositionViewNormal = new Vector3(-8.8156f,0.4414f,0.2143f);
	public Vector3 muzzlePositionOtherSide = new Vector3(-8.522f,0.4283f,-0.04524f);
	public bool newAmmoTouchedOnce;
	public float rotationMultiplier = 5;
	public float ejectionSpeed = 5;
	public float bulletMoveDistance = 0.011f;
	public float moveSmoothing = 25;

	public bool tiltControlTouched;
	public float tiltControlOriginalPosition;
	public float tiltControlCurrentPosition;
	public float tiltControlOffset;
	public float tiltControlAdjustedOffset;
	public float currentTiltAngle;
	/// <summary>
	/// Scales (currentTiltAngle - 8) into the projectile's vertical force; with -2 and a tilt of
	/// -30 the y force is -2 * -38 = 76.
	/// </summary>
	public float tiltAngleMultiplier = -2;
	public bool tiltSliding;

	public float ammoLoadParentZPosition = -0.53f;
	public float ammoLoadParentZPositionOtherSide = 0.35f;

	public float barrelSmoothing = 10;
	/// <summary>
	/// Used while leveling in Reload and OpenCover: wheel angle = (tilt - 360) * ratio, so a tilt
	/// of 340 gives -20 * 13.6138, about -272.3 degrees.
	/// </summary>
	public float barrelWheelRatio = 13.6138f;

	/// <summary>
	/// Rounds held beyond the chambered one; shown code only sets it to 1 or decrements it to 0.
	/// </summary>
	public int ammo = 1;
	public int zoomDirection;
	public int zoomPivot;

	/// <summary>
	/// triggerTapReference goes up on every release and currentTapReference copies it at a press;
	/// ConstantFireTimer fires again only if they still match, meaning no release happened in
	/// between.
	/// </summary>
	public int triggerTapReference;
	public int currentTapReference;

	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;

	public float slideOffset;
	public float slideCalc;
	public float slideReturnPosition;
	public Vector3 slideReturnLocalPosition;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	/// <summary>
	/// 1 at normal speed and 0.25 in slow motion; waits are multiplied by it and lerp speeds
	/// divided by it.
	/// </summary>
	public float slowMoFactor;

	public float inputAcceleration;
	/// <summary>
	/// Low-pass averages of the three accelerometer axes, kept across FixedUpdate calls.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	/// <summary>
	/// Time of the last shake-triggered action, for a half-second cooldown.
	/// </summary>
	public float lastTime;

	public float topLockOffset;

	public float animationFrameTime;
	public Vector3 originalCameraPosition;

	public M1915CameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;

	public Transform gunBodyTransform;

	public float speed = 5.0f;
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f; 

	/// <summary>
	/// Pools of AudioSources played round-robin; soundEmitter and shellSoundEmitter index the next
	/// one and wrap to 0 at the array length.
	/// </summary>
	public UnityEngine.AudioSource[] soundMaker;
	public UnityEngine.AudioSource[] shellSoundMaker;
	int soundEmitter;
	int shellSoundEmitter;
   
	/// <summary>
	/// On pause it sets a 120000 ms (two minute) continuation window and ends the FlurryAndroid
	/// analytics session; on resume it starts a session again.
	/// </summary>
	public virtual void OnApplicationPause(bool paused)
	{
		if(paused == true){
			FlurryAndroid.setContinueSessionMillis(120000);
			FlurryAndroid.onEndSession();
		}else{
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
		}
	}
   
	/// <summary>
	/// Finds the GUI objects by hierarchy path and loads the menu textures from Resources; it runs
	/// before Start, which uses slowMoGUI, settingsMenuGUI and the others right away.
	/// </summary>
	public virtual void Awake (){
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
			GameObject GUIControlAccessoriesTab = GameObject.Find("GUIControl/GUIControl-AccessoriesTab");
			GameObject GUIControlSettingsTab = GameObject.Find("GUIControl/GUIControl-SettingsTab");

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
	public virtual void Start (){
		// Start uses a 0.02 s physics step, while SlowMo and leaving the scene set 0.033 or 0.016.
		Time.fixedDeltaTime = 0.02f;
		// Lowered gravity applies to every rigidbody in the scene: shells, projectiles, bricks and
		// a dropped ammo crate.
		Physics.gravity = new Vector3(0,-1,0);
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		// Captured before any offsets are applied; Update lerps the camera back toward this point
		// plus the view offsets each frame.
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		ammo = 1;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// The coroutine waits 0.2 s before caching collider and ammo positions, after the
		// reparenting below has been done.
		StartCoroutine(cacheReturnPosition());
		cameraTransform = mainCamera.transform;
		Debug.Log("Camera return Position is "+originalCameraPosition);
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;

		// GetFloat returns 0 when the key was never saved, which falls through to the regular
		// branch.
		float thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		if(thumbstickDirection==-1){
			Debug.Log("Using Inverted Thumbstick");
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
			regularThumbstick = false;
		}else{
			Debug.Log("Using Regular Thumbstick");
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
			regularThumbstick = true;
		}

		// Reparenting these under the gun body makes the muzzle flash, colliders, shell and
		// projectile spawn points and smoke follow the gun as it tilts.
		newMuzzleFlash.transform.parent = gunBody.transform;
		ammoControlCollider.transform.parent = ammoTransform;
		gunBodyColliders.transform.parent = gunBodyTransform;
		shellEjectParent.transform.parent = gunBodyTransform;
		tripodCollidersParent.transform.parent = gunBodyTransform;
		fireGrenadeParent.transform.parent = gunBodyTransform;
		muzzleSmoke.transform.parent = gunBodyTransform;
		loaderCollider.transform.parent = loader.transform;
		


		
		Time.timeScale = 1;
		slowMoFactor=1;
		// The scene starts with a live round ready, so the first shot needs no reload.
		chambered = true;

	}
	
	
	/// <summary>
	/// Besides the delay, it fixes the lid collider heights and caches the two ammo positions that
	/// later drag and reset logic compare against.
	/// </summary>
	public virtual IEnumerator cacheReturnPosition(){
		yield return new WaitForSeconds(0.2f);
		Debug.Log("slide Returnb Position is "+slideReturnPosition);
		Debug.Log("Trigger Return Position is "+triggerReturnPosition);
		lidControlColliderReturnPosition = -11.77f;
		lidControlColliderLowPosition = -11.8f;
		ammoLoadPosition = handleBackCollider.transform.position;
		ammoLoadParentOriginalPosition = ammoLoadParent.transform.localPosition;
	}
	
	public virtual void FixedUpdate(){
		
		// Each average moves 10% toward the new reading; subtracting it leaves only sudden change.
		// A jump from a steady 0 to 3 g gives an average of 0.3 and a difference of 2.7.
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
		float accelX = Input.acceleration.x - myAccelerometer1;
		var accelY = Input.acceleration.y - myAccelerometer2;
		var accelZ = Input.acceleration.z - myAccelerometer3;
		
		// The variable holds the vector length, not its square; anything under 2.2 g is ignored.
		var directionSqrMagnitude = Mathf.Sqrt(accelX*accelX + accelY*accelY + accelZ*accelZ);
		
		if (directionSqrMagnitude < 2.2f) return;
		// At most one action per half second, however long the shake lasts.
		if (Time.time > (lastTime + 0.5f)) {
			// Without braces this condition only guards FireFromButton; the bump check below runs
			// on its own.
			if(!needsBump && !isFiring && !isBusy)
			FireFromButton();
			if (needsBump) {
				needsBump = false;
				StartCoroutine(Bump());
			}
			
			lastTime = Time.time;
		}
		
	}
	
	public virtual void Update (){
		
		//Logic to zoom in and out each frame to mimic holding down the zoom button
		if (!zoomedIn){
			if (!zoomedOut){
				// Unity's Vector3 inequality is approximate, so this stops lerping once the camera
				// is within a very small distance.
				if (mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset,0,viewDifferentOffset) && !silenced && !knifeActive){
					// deltaTime is already scaled by timeScale, so dividing by slowMoFactor keeps
					// the step equal: about 0.42 of the distance per frame at 60 fps, at either
					// speed.
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime*25/slowMoFactor);
				}
			} else{
				if (mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f,0,viewDifferentOffset)){
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime*25/slowMoFactor);
				}
			}
		} else {
			if (mainCamera.transform.position.z != originalCameraPosition.z+viewDifferentOffset){
				var newZPosition = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z+viewDifferentOffset, Time.deltaTime*25/slowMoFactor);
				cameraTransform.position = cameraTransform.position = new Vector3(cameraTransform.position.x, cameraTransform.position.y, newZPosition);
			}
		}

		// Starting Shake here, not in EnableShake, means external callers only set a flag and the
		// coroutine runs from this component.
		if (shakeNow == true){
			StartCoroutine(Shake(shakeTime, shakeDist));
			shakeNow = false;
		}
		
		//record finger input
      	if(Input.GetMouseButtonDown (0)){		
			if(firstTouch){
				fingerPos = Input.mousePosition;
				downX = (int)Input.mousePosition.x;
				downY = (int)Input.mousePosition.y;

     			// Gameplay checks run when no menu is open; the accessories branch and the
     			// settings panel branch each offer only their own buttons plus close and gun
     			// selection.
     			if (!isSettingsMenu){
					CheckTutorial();
					CheckZoom();
					CheckSettings();
					CheckFireButton();
					CheckReloadButton();
					CheckFollowMode();
					CheckColliders();
	     			CheckOtherSide();
					CheckShakeButton();
				} else if(isAccessoriesMenu){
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
     	
		// Escape is the back key on Android; it resets time settings, stores the next scene name
		// in PlayerPrefs and loads the Loading scene.
		if(Input.GetKeyUp(KeyCode.Escape) ){
			if(firstTouch){				
				Time.timeScale = 1;
				Time.fixedDeltaTime = 0.033f;
				PlayerPrefs.SetString("LoadLevel","GunSelection3");
				audio.PlayOneShot(menuSound1);
				Application.LoadLevel("Loading");
			}
		}
		
		if(Input.GetKeyUp(KeyCode.Menu) ){
			if(firstTouch){
				audio.PlayOneShot(menuSound1);
				StartCoroutine(ToggleSettings());
			}
		}
		
		
		
		
		//UI controls
      	if(Input.GetMouseButtonUp (0)){
			if(firstTouch)
			{
				// Every release bumps the tap counter and starts the 0.11 s AutoFireHold window,
				// even when a menu is open.
				triggerTapReference++;
				triggerHeldDown = false;
				StartCoroutine(AutoFireHold());
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				if (!isSettingsMenu){
					if (userSliding == true){
						// slideCalc is negative when pulled, so the release sound volume is the
						// pull distance clamped to 0..0.08 and scaled to 0..1; slideCalc -0.04
						// gives volume 0.5.
						float volLossX = -slideCalc;
						volLossX = Mathf.Clamp(volLossX, 0, 0.08f);
						volLossX = volLossX/0.08f;
						userSliding = false;
						audio.PlayOneShot(letGo, volLossX);
						topLock = false;
						topLockOffset = 0;
						// The chamber only changes if the pull went far enough to trigger the
						// hammer sound.
						if ( hammerSoundHasTriggered == true){
							if (ammo == 0){
								chambered = false;
							}
							if (ammo > 0){
								chambered = true;
								ammo--;
							}
						}
						hammerSoundHasTriggered = false;
					}
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					handleTouched = false;
					handleBackTouched = false;
					ammoControlTouched = false;
					loaderTouched = false;
					if (tiltControlTouched == true){
						tiltControlTouched = false;
						// localEulerAngles gives 0..360, so tilts of -58..0 read as 302..360;
						// anything above 9 is shifted down by 360, turning 330 into -30.
						currentTiltAngle = gunBodyTransform.localEulerAngles.z;
						if (currentTiltAngle > 9 )
						{
							currentTiltAngle -= 360;
						}
						cameraControlScript.tiltAmount = currentTiltAngle; //update this again just in case in the mean time it changed - we can needlessly send this information a couple of times but it'll be ok as it's sent once
						// The drag's wheel offset is committed into the stored rotation, clamped
						// to the wheel range, so the next drag starts from here.
						var clampedWheelRotation = Mathf.Clamp(wheelCurrentRotation + wheelOffset, -789.6f, 0); //make sure the handleControl affected rotation value is not used in this logic
						wheelCurrentRotation = clampedWheelRotation;
						wheelRotationQuotient = clampedWheelRotation;
						foreach (GameObject collider in tiltExclusionColliders){
							collider.active = true;
						}
					}

					// A crate let go while unsupported is handed to the loader with its own
					// Rigidbody, pushed and spun, and AmmoExplodeSequence restores it after two
					// seconds.
					if (newAmmoOnscreen == true && ammoIsUnsupported == true){
						newAmmoOnscreen = false;
						Rigidbody ammoRigidbody = null;
						ammoTransform.parent = loader.transform;
						ammoRigidbody = (Rigidbody)ammoTransform.gameObject.AddComponent("Rigidbody");
						ammoRigidbody.AddForce(loaderForce/3);
						ammoRigidbody.AddTorque(loaderTorque*4);
						StartCoroutine(AmmoExplodeSequence());
					}
					
					// The tilt is re-read and sent to the camera script only if a wheel quadrant
					// was being dragged.
					if (wheelTopRightTouched == true || wheelTopLeftTouched == true || wheelBottomLeftTouched == true || wheelBottomRightTouched == true)
					{
						currentTiltAngle = gunBodyTransform.localEulerAngles.z;
						if (currentTiltAngle > 9 )
						{
							currentTiltAngle -= 360;
						}
						cameraControlScript.tiltAmount = currentTiltAngle; //update this again just in case in the mean time it changed - we can needlessly send this information a couple of times but it'll be ok as it's sent once
					}

					wheelTopLeftTouched = false;
					wheelBottomLeftTouched = false;
					wheelTopRightTouched = false;
					wheelBottomRightTouched = false;

					// Restores the colliders that an ammo crate drag switched off.
					tripodColliders.SetActiveRecursively(true);
					gunBodyColliders.SetActiveRecursively(true);
					//make sure the rear cover handle back collider doesn't stay on after I accidentally swiped it
					if (!rearCoverOpen){
						handleBackCollider.active = false;
					}
				} 
			}
			else{
				firstTouch = true;
			}
     	}
     	
     	// SlideTouch is a coroutine started every held frame, so a call that reaches the loader-up
     	// wait keeps running while later frames start new calls; loaderMoving keeps those from
     	// repeating the move.
     	if(Input.GetMouseButton(0) && firstTouch)
     	{
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
     
  			//Logic to be done if the input is being held down (finger moving across the touchpad)
		
			if (!isSettingsMenu){StartCoroutine(SlideTouch());}
     	}

	}
	
	
	/// <summary>
	/// A press during a running zoom is ignored so the field of view steps do not interleave.
	/// </summary>
	public virtual void CheckZoom(){
		if (GUIZoomButton.guiTexture.HitTest(fingerPos)){
			if (!zooming){
				StartCoroutine(Zoom());
				cameraControlScript.SetNavigate(false);
			} else{
				Debug.Log("ignored Zoom Command");
			}
		}
	}
	
	public virtual void CheckBackToGunSelection(){
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos)){
			Time.fixedDeltaTime = 0.033f; //return to normal physics time - just to make sure nothing gets stuck in bad physics behavoir
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel","GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}
	
	/// <summary>
	/// WaitForSeconds counts scaled time, so multiplying by slowMoFactor at timeScale 0.25 keeps
	/// each step 0.016 s in real time. Zooming out steps 9 to 17 then sets 18.25; zooming in steps
	/// 18.2 to 11.2 then sets 9.175.
	/// </summary>
	public virtual IEnumerator Zoom(){
		if (zoomedIn){
				zooming = true;
				zoomedIn = false;
				cameraControlScript.zoomedIn = false;
				GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
				if (!silenced && !knifeActive){
					cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				}else{
					cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
				}
				for (float i =9; i < 18; i+= 1){
					mainCamera.fieldOfView = i;
					yield return new WaitForSeconds(0.016f*slowMoFactor);
				}
				mainCamera.fieldOfView = 18.25f;
				zooming = false;
				
		} else {
				zooming = true;
				zoomedIn = true;
				cameraControlScript.zoomedIn = true;
				GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
				for (float i = 18.2f; i > 10; i -= 1){
					mainCamera.fieldOfView = i;
					yield return new WaitForSeconds(0.016f*slowMoFactor);
				}
				
				mainCamera.fieldOfView = 9.175f;
				zooming = false;
		}
		
	}
	
	public virtual void CheckSlowMo(){
		if (slowMoGUI.guiTexture.HitTest(fingerPos)){
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Toggles together time scale, physics step, audio pitch, camera speed, muzzle animation and
	/// the move pad factor; these must stay consistent or motion and sound drift apart.
	/// </summary>
	public virtual void SlowMo(){
		if (isSlowMo){
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.guiTexture.texture = fastMo2DTexture;
			audio.pitch = 1;
			Time.timeScale = 1;
			slowMoFactor = 1;
			cameraControlScript.speed = 1;
			animationFrameTime = 0.016f;
			Time.fixedDeltaTime = 0.033f; //return to normal physics time
		}else{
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
			Time.fixedDeltaTime = 0.016f; //implement a fixed timestep in our current ~63fps time to 62.5 (50 + 12.5) in order to have smoother physics at 0.25 simulation speed
		}
	}
	
	public virtual void CheckLimitedAmmo(){
		if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos)){
			LimitAmmo();
			cameraControlScript.SetNavigate(false);	
		}
	}
	
	/// <summary>
	/// Switching to unlimited also puts a live round in the chamber so firing works at once.
	/// </summary>
	public virtual void LimitAmmo(){
		if (unlimitedAmmo){
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture;
		}else{
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.guiTexture.texture = unlimitedAmmoTexture;
			ammo=1;
			chambered = true;
		}
	}
	
	public virtual void CheckThumbstick(){
		if (thumbstickControlGUI.guiTexture.HitTest(fingerPos)){
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Saves the choice in PlayerPrefs so Start restores it next time, and pushes the sign to the
	/// camera script.
	/// </summary>
	public virtual void SetThumbstick(){
		if (regularThumbstick){
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection",-1);
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		}else{
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection",1);
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
		}
	}
	
	/// <summary>
	/// Swaps the settings panel items for the accessories panel and marks that menu state for
	/// Update's press routing.
	/// </summary>
	public virtual void ChooseAccessories(){
		isAccessoriesMenu = true;
		audio.PlayOneShot(menuSound2);
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		accessoriesMenuGUI.guiTexture.enabled = true;
	}
	
	public virtual void CheckFollowMode(){
		if (followIndicator.guiTexture.HitTest(fingerPos)){
			StartCoroutine(ToggleFollowMode());
		}
	}
	
	/// <summary>
	/// Turning follow off rebuilds the bricks only if the camera had followed a shot, resets camera
	/// yaw for the current side, then looks for a child named BoltFree(Clone) under
	/// fireGrenadeParent and destroys one per frame.
	/// </summary>
	public virtual IEnumerator ToggleFollowMode(){
		if (followingGrenade){
			followingGrenade = false;
			grenadeFollowOffset = 0;
			if (cameraHasFollowed){
				Component[] allRigidBodies = rigidBricks.GetComponentsInChildren(typeof(Rigidbody));
				foreach (Rigidbody brickRigidBody in allRigidBodies){
					Destroy(brickRigidBody);
				}
				rigidBricks.animation.Play("Rebuild");
				}
			cameraHasFollowed = false;
			followIndicator.guiTexture.texture = followNO;
			if (viewNormal){
				mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 0, mainCamera.transform.localEulerAngles.z);
			} else {
				mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 180, mainCamera.transform.localEulerAngles.z);
			}
			audio.PlayOneShot(menuSound1);
			
			
			for (int i = 0; i < fireGrenadeParent.transform.childCount; i++){
				Transform fireGrenade = fireGrenadeParent.transform.Find("BoltFree(Clone)");
				if (fireGrenade){
	                Destroy(fireGrenade.gameObject);
            	}
				yield return null;
			}

		} else {
			followingGrenade = true;
			followIndicator.guiTexture.texture = followYES;
			// followingGrenade was just set, so the camera only swings out when not zoomed and a
			// shot fired in the last second.
			if (followingGrenade && !zoomedIn && grenadeLaunched){
				cameraHasFollowed = true;
				if (viewNormal){
					grenadeFollowOffset = 1.188f;
					mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 58, mainCamera.transform.localEulerAngles.z);
				} else {
					grenadeFollowOffset = 1.188f;
					mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 120, mainCamera.transform.localEulerAngles.z);
				}
			}
			audio.PlayOneShot(menuSound2);
		}
	}
	
	/// <summary>
	/// 31 steps toward the rest position, each a lerp of deltaTime*25 followed by a wait of
	/// 0.016*slowMoFactor seconds.
	/// </summary>
	public virtual IEnumerator ReturnCamera(){
		for (int i = 1; i < 32; i++){
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime*25);
			yield return new WaitForSeconds(0.016f*slowMoFactor);
		}
	}
	
	public virtual void CheckSettings(){
		if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy){
			StartCoroutine(ToggleSettings());
		}
	}
	
	/// <summary>
	/// isBusy is set before the toggle and cleared one frame later; when the settings branch calls
	/// CheckCloseSettings then CheckSettings in the same press, the menu is already closed but
	/// isBusy blocks it from reopening.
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
		}else{
			audio.PlayOneShot(menuSound2);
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
			// Opening settings turns the tutorial off so its overlays do not sit over the panel.
			if (isTutorialOn){
				ToggleTutorialObjects();
			}
			
		}
		yield return null;
		isBusy = false;
	}
	
	public virtual void CheckCloseSettings(){
		// && binds tighter than ||: the menu closes on a press outside the panel that misses the
		// gun-selection button, or on any hit of the close button.
		if (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos)){
			StartCoroutine(ToggleSettings());
		}
	}
	
	/// <summary>
	/// Side switching waits until any previous switch, cover move and loader move has finished.
	/// </summary>
	public virtual void CheckOtherSide(){
		if (otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide && !coverOpening && !loaderMoving){
			StartCoroutine(ToggleOtherSide());
		}
	}
	
	/// <summary>
	/// The camera first heads to a midpoint (z 1.72, raised 0.175); after 0.25*slowMoFactor s the
	/// visible models swap to the mirrored set and the final offset is set, and Update's lerp does
	/// the actual movement.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide(){
		movingToOtherSide = true;
		if (viewNormal){
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds (0.25f*slowMoFactor);
			gunFront.renderer.enabled = false;
			gunBack.renderer.enabled = true;
			cradleBack.renderer.enabled = false;
			cradleBackOtherSide.renderer.enabled = true;
			barrel.renderer.enabled = false;
			barrelOtherSide.renderer.enabled = true;
			foreach (GameObject item in handleFrames) {
     			item.renderer.enabled = false;
   			}
   			if (rearCoverOpen){
   				hatchOpen.renderer.enabled = false;
   				hatchOpenOtherSide.renderer.enabled = true;
   			} else {
   				hatchClosed.renderer.enabled = false;
   				hatchClosedOtherSide.renderer.enabled = true;
   			}
   			tripod.renderer.enabled = false;
			tripodOtherSide.renderer.enabled = true;
   			tripodBack.renderer.enabled = false;
			tripodBackOtherSide.renderer.enabled = true;
			wheel.renderer.enabled = false;
			wheelOtherSide.renderer.enabled = true;
			wheelShadow.renderer.enabled = false;
			wheelShadowOtherSide.renderer.enabled = true;
			sights.renderer.enabled = false;
			sightsOtherSide.renderer.enabled = true;
			// On the other side the ammo parent sits at local z 0.45; AmmoExplodeSequence applies
			// the same value when it restores the crate.
			ammoLoadParent.transform.localPosition = new Vector3(ammoLoadParent.transform.localPosition.x, ammoLoadParent.transform.localPosition.y, 0.45f);
			if (isTutorialOn){
				TutorialStep(tutorialStep);
			}
			if (!cameraHasFollowed){
				mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 180, mainCamera.transform.localEulerAngles.z);
			} else {
				mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 120, mainCamera.transform.localEulerAngles.z);
				grenadeFollowOffset = 1.188f;
			}
			viewDifferentOffset = 3.5f;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds (0.2f);
			// movingToOtherSide stays true for 0.2 s more, blocking tilt and wheel drags until the
			// camera settles.
			movingToOtherSide = false;
	
		} else {
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds (0.25f*slowMoFactor);
			gunFront.renderer.enabled = true;
			gunBack.renderer.enabled = false;
			cradleBack.renderer.enabled = true;
			cradleBackOtherSide.renderer.enabled = false;
			barrel.renderer.enabled = true;
			barrelOtherSide.renderer.enabled = false;
			foreach (GameObject item in handleFramesOtherSide) {
     			item.renderer.enabled = false;
   			}
   			if (rearCoverOpen){
   				hatchOpen.renderer.enabled = true;
   				hatchOpenOtherSide.renderer.enabled = false;
   			} else {
   				hatchClosed.renderer.enabled = true;
   				hatchClosedOtherSide.renderer.enabled = false;
   			}
			tripod.renderer.enabled = true;
			tripodOtherSide.renderer.enabled = false;
   			tripodBack.renderer.enabled = true;
			tripodBackOtherSide.renderer.enabled = false;
			wheel.renderer.enabled = true;
			wheelOtherSide.renderer.enabled = true;
			wheelShadow.renderer.enabled = true;
			wheelShadowOtherSide.renderer.enabled = false;
			sights.renderer.enabled = true;
			sightsOtherSide.renderer.enabled = false;
			ammoLoadParent.transform.localPosition = new Vector3(ammoLoadParent.transform.localPosition.x, ammoLoadParent.transform.localPosition.y, 0);
			if (isTutorialOn){
				TutorialStep(tutorialStep);
			}
			if (!cameraHasFollowed){
				mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 0, mainCamera.transform.localEulerAngles.z);
			} else {
				mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 58, mainCamera.transform.localEulerAngles.z);
				grenadeFollowOffset = 1.188f;
			}
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds (0.2f);
			movingToOtherSide = false;

		}
	}
	
	public virtual void CheckTutorial(){
		if (GUITutorialButton.guiTexture.HitTest(fingerPos)){
			ToggleTutorialObjects();
			Debug.Log("Tutorial");
		}
	}
	
	/// <summary>
	/// Enabling the tutorial turns off slow motion and zooms out first, then shows the current
	/// step.
	/// </summary>
	public virtual void ToggleTutorialObjects(){
		if (isTutorialOn == false){
			if (isSlowMo){
				SlowMo();
			}
			isTutorialOn = true;
			tutorialText.guiTexture.enabled = true;
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			if (zoomedIn){
				StartCoroutine(Zoom());
			}
			TutorialStep(tutorialStep);
			
			
		} else {
			isTutorialOn = false;
			tutorialText.guiTexture.enabled = false;
			TutorialArrow.guiTexture.enabled = false;
			TutorialArrowVertical.guiTexture.enabled = false;
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
			if (TutorialTrigger.guiTexture.enabled){
				StartCoroutine(FadeOut(TutorialTrigger));
			}
			if (TutorialSlide.guiTexture.enabled){
				StartCoroutine(FadeOut(TutorialSlide));
			}
		}
	}
	
	/// <summary>
	/// Eases the arrow's x toward arrowDestination at 4/slowMoFactor per second, only while the
	/// step stays 1 or 8 and the tutorial is on; it ends when either changes.
	/// </summary>
	public virtual IEnumerator AnimateArrow(){
		TutorialArrow.guiTexture.enabled = true;
		Transform arrowTransform = null;
		arrowTransform = TutorialArrow.transform;
		if (tutorialStep == 1){
			arrowAnimating = true;
			while (tutorialStep == 1 && isTutorialOn){
				arrowTransform.position = new Vector3(Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime*4/slowMoFactor), arrowTransform.position.y, arrowTransform.position.z);
				yield return new WaitForSeconds (0.016f);
			}
			arrowAnimating = false;
		}

		if (tutorialStep == 8){
			arrowAnimating = true;
			while (tutorialStep == 8 && isTutorialOn){
				arrowTransform.position = new Vector3(Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime*4/slowMoFactor), arrowTransform.position.y, arrowTransform.position.z);
				yield return new WaitForSeconds (0.016f);
			}
			arrowAnimating = false;
		}
	}
	
	/// <summary>
	/// Vertical version of AnimateArrow for steps 4 and 5, easing y toward
	/// arrowDestinationVertical.
	/// </summary>
	public virtual IEnumerator AnimateArrowVertical(){
		TutorialArrowVertical.guiTexture.enabled = true;
		Transform arrowTransformVertical = null;
		arrowTransformVertical = TutorialArrowVertical.transform;
		if (tutorialStep == 4){
			arrowAnimatingVertical = true;
			while (tutorialStep == 4 && isTutorialOn){
				arrowTransformVertical.position = new Vector3(arrowTransformVertical.position.x, Mathf.Lerp(arrowTransformVertical.position.y, arrowDestinationVertical, Time.deltaTime*4/slowMoFactor), arrowTransformVertical.position.z);
				yield return new WaitForSeconds (0.016f);
			}
			arrowAnimatingVertical = false;
		}
		
		if (tutorialStep == 5){
			arrowAnimatingVertical = true;
			while (tutorialStep == 5 && isTutorialOn){
				arrowTransformVertical.position = new Vector3(arrowTransformVertical.position.x, Mathf.Lerp(arrowTransformVertical.position.y, arrowDestinationVertical, Time.deltaTime*4/slowMoFactor), arrowTransformVertical.position.z);
				yield return new WaitForSeconds (0.016f);
			}
			arrowAnimatingVertical = false;
		}
	}
	
	/// <summary>
	/// Marks the trigger held even when a shot is blocked, so the auto-fire check can act later.
	/// </summary>
	public virtual void CheckFireButton(){
		if (GUIFireButton.guiTexture.HitTest(fingerPos)){
			if (!autoFireHold){
				currentTapReference = triggerTapReference;
			}

			triggerHeldDown = true;
			if (!isBusy && !isFiring){
				FireFromButton();
			}
		}
	}
	
	/// <summary>
	/// Any release started within the last 0.11 s keeps the flag set; each coroutine clears it when
	/// its own wait ends.
	/// </summary>
	public virtual IEnumerator AutoFireHold(){
		autoFireHold = true;
		yield return new WaitForSeconds(0.11f);
		autoFireHold = false;
	}
	
	/// <summary>
	/// With ammo 1 a shot leaves ammo 0 with chambered still true, but FireGun marks it spent, so
	/// the next press clicks empty until a reload.
	/// </summary>
	public virtual void FireFromButton(){
		Debug.Log("Player Touched the GuiFireButton");
		if (!isBusy && !isFiring && !rearCoverOpen){
			if (unlimitedAmmo){
				FireGun();
			} else if (chambered && !chamberedIsSpent && !loaderIsDown){
				FireGun();
				if (ammo == 0){
					chambered = false;
				}
				if (ammo > 0){
					ammo--;
				}
				// FireGun also starts triggerHold; both set isFiring for the same 0.5 s.
				StartCoroutine(triggerHold());
			} else {
				Debug.Log("Not Chambered");
				audio.PlayOneShot(emptyClick);
			}	
			GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
		}
		
	}
	
	/// <summary>
	/// Fires a follow-up shot 0.5 s after a trigger press only if no release came in between.
	/// </summary>
	public virtual IEnumerator ConstantFireTimer(){
		yield return new WaitForSeconds(0.5f);
		if (triggerTapReference == currentTapReference){
			CheckAutoFire();
		}
	}
	
	/// <summary>
	/// Unlike the press paths, this does not check rearCoverOpen, isBusy or unlimitedAmmo.
	/// </summary>
	public virtual void CheckAutoFire(){
		if (triggerHeldDown && !isFiring){
			if (chambered && !chamberedIsSpent){
				FireGun();
				if (ammo == 0){
					chambered = false;
				}
				if (ammo > 0){
					ammo--;
				}
			} else {
				Debug.Log("Not Chambered");
				audio.PlayOneShot(emptyClick);
			}	
		}
	}
	
	public virtual void CheckReloadButton(){
		if (GUIControlReload.guiTexture.HitTest(fingerPos)){
			Debug.Log("Touched Reload");
			cameraControlScript.SetNavigate(false);
			if (!isBusy){
				StartCoroutine(Reload());
			}
		}
	}
	
	/// <summary>
	/// First levels the gun if it is tilted, then either runs a full reload with the cover closed
	/// or finishes a partly done reload with the cover open, and ends at tutorial step 1.
	/// </summary>
	public virtual IEnumerator Reload(){	
		autoReloading = true;
		
		if(gunBodyTransform.localEulerAngles.z!=0){
			float newWheelRot;
			Debug.Log("Moving The Wheel Back Automatically");
			
			while(wheelCalc!=0){
					// Lerps the stored angle toward 360 instead of 0 because tilts read as
					// 302..360; with z 330, dt 0.016 and smoothing 10, one frame gives 330 +
					// 30*0.16 = 334.8.
					gunBodyTransform.localEulerAngles = new Vector3(gunBodyTransform.localEulerAngles.x, gunBodyTransform.localEulerAngles.y, Mathf.Lerp(gunBodyTransform.localEulerAngles.z, 360, Time.deltaTime*barrelSmoothing));
					
					newWheelRot =  (gunBodyTransform.localEulerAngles.z-360)*barrelWheelRatio;
					
					wheelTransform.localEulerAngles = new Vector3(wheelTransform.localEulerAngles.x, wheelTransform.localEulerAngles.y, newWheelRot);
					wheelShadowTransform.localEulerAngles = new Vector3(wheelShadowTransform.localEulerAngles.x, wheelShadowTransform.localEulerAngles.y, newWheelRot);

					yield return null;
					// Checked after the frame yield; once within half a degree it snaps to 0 and
					// clears every wheel value, which ends the loop through wheelCalc.
					if(gunBodyTransform.localEulerAngles.z>=359.5f){				
						gunBodyTransform.localEulerAngles = new Vector3(gunBodyTransform.localEulerAngles.x, gunBodyTransform.localEulerAngles.y, 0);
						wheelCalc=0; 
						wheelOffset=0;
						wheelCurrentRotation = 0;
						currentTiltAngle = 0;
						wheelRotationQuotient = 0;
					}
			}
		}		
		
		// autoReloading is already true when OpenCover starts here, so OpenCover skips its own
		// eject and unload steps and this coroutine does them.
		if (!rearCoverOpen){
			StartCoroutine(OpenCover());
			if (chambered == true){
				if(chamberedIsSpent == true){
					StartCoroutine(EjectShell());
					chambered = false;
					chamberedIsSpent = false;
					yield return new WaitForSeconds(0.5f);
				}else{
					if(loaderIsDown == false){
						loaderMoving = true;
						tripod.animation.Play("LoaderDown");
						yield return new WaitForSeconds(0.5f);
						audio.PlayOneShot(loaderSound);
						yield return new WaitForSeconds(0.25f);
						loaderMoving = false;
						loaderIsDown = true;
					}
					bool ammoUnloading = true;
					ammoLoading.renderer.enabled = true;
					audio.PlayOneShot(missileSlideSound);
					ammoLoading.animation.Play("Unload");
					chambered = false;
					yield return new WaitForSeconds(1.4f);
					ammoUnloading = false;
				}
			}
			// If a crate is not already shown it is brought in on the lowered loader; then the
			// load animation chambers it.
			if (ammoIsLoading == false){
				ammoIsLoading = true;
				ammoControlCollider.active = false;
				if (newAmmoOnscreen == false){
					if(loaderIsDown == false){
						loaderMoving = true;
						tripod.animation.Play("LoaderDown");
						yield return new WaitForSeconds(0.5f);
						audio.PlayOneShot(loaderSound);
						yield return new WaitForSeconds(0.25f);
						loaderIsDown = true;
						loaderMoving = false;
					}
					ammoLoading.renderer.enabled = true;
					ammoLoading.animation.Play("Appear");
					yield return new WaitForSeconds(0.65f);
					audio.PlayOneShot(loaderSound);
					newAmmoOnscreen = true;
				}
				if (newAmmoOnscreen){
					ammoLoading.animation.Play("Load");
					audio.PlayOneShot(missileSlideSound);
					yield return new WaitForSeconds(1f);
					audio.PlayOneShot(reload3);
					ammoLoading.renderer.enabled = false;
					newAmmoOnscreen = false;
					chambered = true;
					ammo = 1;
					chamberedIsSpent = false;
					ammoIsLoading = false;
				}
				

			}
			
			// The loader is raised before the cover closes so both finish in the resting pose.
			if(loaderIsDown){
				loaderMoving = true;
				tripod.animation.Play("LoaderUp");
				yield return new WaitForSeconds(0.5f);
				audio.PlayOneShot(loaderSound);
				yield return new WaitForSeconds(0.25f);
				loaderIsDown = false;
				loaderMoving = false;
			}
			
			if(rearCoverOpen){
				StartCoroutine(CloseCover());
			}
			yield return new WaitForSeconds(0.1f);
			autoReloading = false;
			handleCollider.active = true;
			
		} else{
			// With the cover open: a live round only needs the cover shut; a waiting crate is
			// loaded first; with neither, nothing happens.
			if (chambered == true && chamberedIsSpent == false){
				StartCoroutine(CloseCover());
			} else if (newAmmoOnscreen){
				ammoLoading.animation.Play("Load");
				audio.PlayOneShot(missileSlideSound);
				yield return new WaitForSeconds(1f);
				audio.PlayOneShot(reload3);
				ammoLoading.renderer.enabled = false;
				newAmmoOnscreen = false;
				chambered = true;
				ammo = 1;
				chamberedIsSpent = false;
				ammoIsLoading = false;
				
				if(loaderIsDown){
					loaderMoving = true;
					tripod.animation.Play("LoaderUp");
					yield return new WaitForSeconds(0.5f);
					audio.PlayOneShot(loaderSound);
					yield return new WaitForSeconds(0.25f);
					loaderIsDown = false;
					loaderMoving = false;
				}
				
				if(rearCoverOpen){
					StartCoroutine(CloseCover());
				}
				yield return new WaitForSeconds(0.1f);
				autoReloading = false;
				handleCollider.active = true;
			}
			autoReloading = false;
		}
		TutorialStep(1);
		
		
	}
	
	/// <summary>
	/// Disables the tilt collider until CloseCover and levels the gun the same way Reload does.
	/// Unless a reload drives it, it ejects a spent round or unloads a live one, then calls
	/// GetNewAmmo.
	/// </summary>
	public virtual IEnumerator OpenCover(){
		coverOpening = true;
		tiltControlCollider.active = false;
		
		if(gunBodyTransform.localEulerAngles.z!=0){
			float newWheelRot;
			
			while(wheelCalc!=0){
					gunBodyTransform.localEulerAngles = new Vector3(gunBodyTransform.localEulerAngles.x, gunBodyTransform.localEulerAngles.y, Mathf.Lerp(gunBodyTransform.localEulerAngles.z, 360, Time.deltaTime*barrelSmoothing));
					
					newWheelRot =  (gunBodyTransform.localEulerAngles.z-360)*barrelWheelRatio;
					
					wheelTransform.localEulerAngles = new Vector3(wheelTransform.localEulerAngles.x, wheelTransform.localEulerAngles.y, newWheelRot);
					wheelShadowTransform.localEulerAngles = new Vector3(wheelShadowTransform.localEulerAngles.x, wheelShadowTransform.localEulerAngles.y, newWheelRot);

					yield return null;
					if(gunBodyTransform.localEulerAngles.z>=359.5f){				
						gunBodyTransform.localEulerAngles = new Vector3(gunBodyTransform.localEulerAngles.x, gunBodyTransform.localEulerAngles.y, 0);
						wheelCalc=0; 
						wheelOffset=0;
						wheelCurrentRotation = 0;
					}
			}
		}

			
		StartCoroutine(PlayHandleFramesOpen());
		audio.PlayOneShot(coverOpenSound);
		yield return new WaitForSeconds(0.2f);
		if (autoReloading == false){
			if (chambered == true){
				if(chamberedIsSpent == true){
					StartCoroutine(EjectShell());
					chambered = false;
					chamberedIsSpent = false;
					yield return new WaitForSeconds(0.5f);
					StartCoroutine(GetNewAmmo());
				}else{
					if(loaderIsDown == false){
						loaderMoving = true;
						tripod.animation.Play("LoaderDown");
						yield return new WaitForSeconds(0.5f);
						audio.PlayOneShot(loaderSound);
						yield return new WaitForSeconds(0.25f);
						loaderMoving = false;
						loaderIsDown = true;
					}
					bool ammoUnloading = true;
					ammoLoading.renderer.enabled = true;
					audio.PlayOneShot(missileSlideSound);
					ammoLoading.animation.Play("Unload");
					chambered = false;
					yield return new WaitForSeconds(1.4f);
					ammoUnloading = false;
					StartCoroutine(GetNewAmmo());
					// Shell sounds use their own round-robin pool so overlapping casings do not
					// cut each other off.
					shellSoundMaker[shellSoundEmitter].Stop();
					shellSoundMaker[shellSoundEmitter].Play();
					shellSoundEmitter++;
					if (shellSoundEmitter == shellSoundMaker.Length){shellSoundEmitter = 0;} 
				}
			}
		}


		TutorialStep(2);
		// rearCoverOpen is set only after the eject or unload waits, while coverOpening stays true
		// 0.8 s longer to block handle and side input.
		rearCoverOpen = true;
		yield return new WaitForSeconds(0.8f);
		coverOpening = false;
		

	}
	
	/// <summary>
	/// After two seconds the thrown crate loses its Rigidbody and goes back under the ammo parent
	/// at the cached local position (z 0.45 on the other side), and a new crate is brought in.
	/// </summary>
	public virtual IEnumerator AmmoExplodeSequence(){
		yield return new WaitForSeconds(2);
		Destroy(ammoTransform.gameObject.rigidbody);
		ammoTransform.parent = ammoLoadParent.transform;
		ammoLoadParent.transform.localPosition = ammoLoadParentOriginalPosition;
		if (!viewNormal){
			ammoLoadParent.transform.localPosition = new Vector3(ammoLoadParent.transform.localPosition.x, ammoLoadParent.transform.localPosition.y, 0.45f);
		}
		StartCoroutine(GetNewAmmo());
	}
	
	/// <summary>
	/// Raising the loader while a crate sits on it throws the crate off with full loaderForce and
	/// loaderTorque.
	/// </summary>
	public virtual IEnumerator LoaderUp(){
		if (newAmmoOnscreen == true){
			Rigidbody ammoRigidbody = null;
			ammoTransform.parent = loader.transform;
			ammoRigidbody = (Rigidbody)ammoTransform.gameObject.AddComponent("Rigidbody");
			ammoRigidbody.AddForce(loaderForce);
			ammoRigidbody.AddTorque(loaderTorque);
			StartCoroutine(AmmoExplodeSequence());
		}
		loaderMoving = true;
		tripod.animation.Play("LoaderUp");
		yield return new WaitForSeconds(0.5f);
		audio.PlayOneShot(loaderSound);
		yield return new WaitForSeconds(0.25f);
		loaderIsDown = false;
		loaderMoving = false;
	}
	
	public virtual IEnumerator LoaderDown(){
		loaderMoving = true;
		tripod.animation.Play("LoaderDown");
		yield return new WaitForSeconds(0.5f);
		audio.PlayOneShot(loaderSound);
		yield return new WaitForSeconds(0.25f);
		loaderMoving = false;
		loaderIsDown = true;
	}
	
	/// <summary>
	/// Shows the crate on the lowered loader and turns on its drag collider; both handle colliders
	/// go off so the cover cannot be closed until LoadAmmoShort turns them back on.
	/// </summary>
	public virtual IEnumerator GetNewAmmo(){
		ammoLoading.renderer.enabled = true;
		if(!loaderIsDown){
			StartCoroutine(LoaderDown());
			yield return new WaitForSeconds(0.7f);
		}
		ammoControlCollider.active = true;
		handleCollider.active = false;
		handleBackCollider.active = false;
		ammoLoading.animation.Play("Appear");
		yield return new WaitForSeconds(0.5f);
		audio.PlayOneShot(loaderSound);
		newAmmoOnscreen = true;
	}
	
	/// <summary>
	/// rearCoverOpen clears 0.2 s in, but coverOpening and the disabled tilt collider last until 1
	/// s in.
	/// </summary>
	public virtual IEnumerator CloseCover(){
		coverOpening = true;
		StartCoroutine(PlayHandleFramesClose());
		audio.PlayOneShot(coverCloseSound);
		yield return new WaitForSeconds(0.2f);
		rearCoverOpen = false;
		yield return new WaitForSeconds(0.8f);
		coverOpening = false;
		tiltControlCollider.active = true;
	}
	
	/// <summary>
	/// Flipbook: frame 0 is shown, then each step hides the current frame and shows the next; the
	/// last frame is never hidden, so with 5 frames it ends on frame 4 and the open hatch appears.
	/// </summary>
	public virtual IEnumerator PlayHandleFramesOpen(){
		int handleFrameRef = 0;
		if (viewNormal){
			hatchClosed.renderer.enabled = false;
		} else {
			hatchClosedOtherSide.renderer.enabled = false;
		}
		
		if (viewNormal){
			handleFrames[0].renderer.enabled = true;
		} else{
			handleFramesOtherSide[0].renderer.enabled = true;
		}
		yield return null;
		
		if (viewNormal){
			foreach (GameObject item in handleFrames) {
				if (handleFrameRef < handleFrames.Length-1){
					item.renderer.enabled = false;
				}
				if (handleFrameRef < handleFrames.Length-1){
					handleFrames[handleFrameRef+1].renderer.enabled = true;
				}
				yield return new WaitForSeconds(0.016f*slowMoFactor);
				handleFrameRef++;
			}
			hatchOpen.renderer.enabled = true;
		}else{
			foreach (GameObject item in handleFramesOtherSide) {
				if (handleFrameRef < handleFramesOtherSide.Length-1){
					item.renderer.enabled = false;
				}
				if (handleFrameRef < handleFramesOtherSide.Length-1){
					handleFramesOtherSide[handleFrameRef+1].renderer.enabled = true;
				}
				yield return new WaitForSeconds(0.016f*slowMoFactor);
				handleFrameRef++;
			}
			hatchOpenOtherSide.renderer.enabled = true;
		}
		
	}
	
	/// <summary>
	/// Reverse flipbook that starts from the last frame and steps down to 0, then hides frame 0 and
	/// shows the closed hatch.
	/// </summary>
	public virtual IEnumerator PlayHandleFramesClose(){
		int handleFrameRef = handleFrames.Length-1;
		int handleFrameRefInt = 0;
		GameObject item = null;
		if (viewNormal){
			hatchOpen.renderer.enabled = false;
		}else{
			hatchOpenOtherSide.renderer.enabled = false;
		}
		
		if (viewNormal){
			handleFrames[handleFrames.Length-1].renderer.enabled = true;
		}else{
			handleFramesOtherSide[handleFrames.Length-1].renderer.enabled = true;
		}
		yield return null;
		
		if (viewNormal){
			for (handleFrameRefInt = handleFrames.Length-1; handleFrameRefInt >= 0; handleFrameRefInt--) {
				item = handleFrames[handleFrameRefInt];
				if (handleFrameRef > 0){
					item.renderer.enabled = false;
				}
				if (handleFrameRef > 0){
					handleFrames[handleFrameRef-1].renderer.enabled = true;
				}
				yield return new WaitForSeconds(0.016f*slowMoFactor);
				handleFrameRef--;
			}
			hatchClosed.renderer.enabled = true;
			handleFrames[0].renderer.enabled = false;
		}else{
			for (handleFrameRefInt = handleFramesOtherSide.Length-1; handleFrameRefInt >= 0; handleFrameRefInt--) {
				item = handleFramesOtherSide[handleFrameRefInt];
				if (handleFrameRef > 0){
					item.renderer.enabled = false;
				}
				if (handleFrameRef > 0){
					handleFramesOtherSide[handleFrameRef-1].renderer.enabled = true;
				}
				yield return new WaitForSeconds(0.016f*slowMoFactor);
				handleFrameRef--;
			}
			hatchClosedOtherSide.renderer.enabled = true;
			handleFramesOtherSide[0].renderer.enabled = false;
		}
			
	}
	
	/// <summary>
	/// Restores one round and replays the bump animation from the start; topLock picks the variant.
	/// </summary>
	public virtual IEnumerator Bump(){
		ammo = 1;
		audio.PlayOneShot(reload3);
		Debug.Log("Bumped");
		if (!topLock){
			gunBody.animation.Rewind("Bump");
			gunBody.animation.Play("Bump");
		} else {
			gunBody.animation.Rewind("BumpToplock");
			gunBody.animation.Play("BumpToplock");
		}
		yield return new WaitForSeconds(0.3f);					
	}
	
	/// <summary>
	/// Raycasts up to 5 units from the press point; unlike the fire button, a trigger hit also
	/// starts ConstantFireTimer and does not check loaderIsDown.
	/// </summary>
	public virtual void CheckColliders(){
		if (!isFiring){
			Ray ray1 = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray1, out hit, 5)){
				Transform T = hit.transform as Transform;
				if (hit.collider.name == "TriggerControl") {
					triggerHeldDown = true;
					Debug.Log("Player Touched the trigger");
					cameraControlScript.SetNavigate(false);
					if (!autoFireHold){
						currentTapReference = triggerTapReference;
					}
					if(!isBusy && !isFiring && !rearCoverOpen){
						if (unlimitedAmmo){
							FireGun();
						} else if (chambered && !chamberedIsSpent){
						
							FireGun();
							StartCoroutine(ConstantFireTimer());	
							if (ammo == 0){
								chambered = false;
							}
							if (ammo > 0){
								ammo--;
							}
							if (unlimitedAmmo && needsBump){
								chambered = false;
							}
							StartCoroutine(triggerHold());
						} else {
							Debug.Log("Not Chambered");
							audio.PlayOneShot(emptyClick);
						}	
					} 
				}
			}
		}
	}
	
	/// <summary>
	/// Limited-ammo shots move the tutorial to step 2; every shot restarts the fire animation,
	/// spawns a projectile, starts smoke and an optional small shake, and marks the chamber spent.
	/// </summary>
	public virtual void FireGun(){
		if (isTutorialOn){
			if (!firstBulletFired){
				firstBulletFired = false;
				StartCoroutine(FadeOut(TutorialTrigger));
			}
		}
		if (!unlimitedAmmo){
			TutorialStep(2);
		}
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		StartCoroutine(triggerHold());
		StartCoroutine(FireGrenade());
		UpdateClip();
		StartCoroutine(EmitSmoke());
		chamberedIsSpent = true;
		if (cameraShakeActive){
			StartCoroutine(Shake(miniShakeTime,miniShakeDist));
		}
		Flash();
	}
	
	/// <summary>
	/// The emitter tapers from 10 to 5 to 2 particles at 0.75 s intervals, stops after 3 s of
	/// scaled time, and is reset to 15 for the next shot.
	/// </summary>
	public virtual IEnumerator EmitSmoke(){
		muzzleSmoke.emit = true;
		yield return new WaitForSeconds (0.75f);
		muzzleSmoke.maxEmission = 10;
		yield return new WaitForSeconds (0.75f);
		muzzleSmoke.maxEmission = 5;
		yield return new WaitForSeconds (0.75f);
		muzzleSmoke.maxEmission = 2;
		yield return new WaitForSeconds (0.75f);
		muzzleSmoke.emit = false;
		muzzleSmoke.maxEmission = 15;
	}
	
	/// <summary>
	/// When not following, the projectile is spawned hidden and with brick physics off. Force x is
	/// 500 times a random 1..1.15, y depends on tilt, z up to ±18; slow motion doubles x and the
	/// side spread.
	/// </summary>
	public virtual IEnumerator FireGrenade(){
		grenadeLaunched = true;
		GameObject grenade = null;
		float randomVelocityMultiplier;
		float randomHeightMultiplier;
		float randomSideMultiplier;

		grenade = Instantiate(FireGrenadePrefab, fireGrenadeParent.position, fireGrenadeParent.rotation) as GameObject;
		if (!followingGrenade){
			grenade.renderer.enabled = false;
		}
		grenade.transform.parent = staticGrenadeParent;
		FindBricksTrigger bricksScript = grenade.GetComponent(typeof(FindBricksTrigger)) as FindBricksTrigger;
		if (!followingGrenade){
			bricksScript.disablePhysics = true;
		}
		randomVelocityMultiplier = Random.Range(1f,1.15f);
		randomHeightMultiplier = 1;
		randomSideMultiplier = Random.Range(-1.8f,1.8f);
		if (!isSlowMo){
			grenade.rigidbody.AddForce(new Vector3(500*randomVelocityMultiplier,tiltAngleMultiplier*(currentTiltAngle-8),randomSideMultiplier*10));
		}else{
			grenade.rigidbody.AddForce(new Vector3(1000*randomVelocityMultiplier,tiltAngleMultiplier*(currentTiltAngle-8),randomSideMultiplier*20));
		}
		if (followingGrenade && !zoomedIn){
			cameraHasFollowed = true;
			if (viewNormal){
				grenadeFollowOffset = 1.188f;
				// Camera yaw 58 on the normal side and 120 on the other matches the angles
				// ToggleFollowMode and ToggleOtherSide use.
				mainCamera.transform.localEulerAngles = new Vector3(0,58,0);
			} else {
				grenadeFollowOffset = 1.188f;
				mainCamera.transform.localEulerAngles = new Vector3(0,120,0);
			}
		}
		yield return new WaitForSeconds(1);
		grenadeLaunched = false;
		}
	
	/// <summary>
	/// The integer Random.Range excludes its upper bound, so 0..3 picks one of the three prefabs.
	/// </summary>
	public virtual IEnumerator EjectShell(){
		// shell ejection
		GameObject ejectedShell = null;		
		int randomShellInt = Random.Range(0,3);
		
		yield return new WaitForSeconds(0.2f);
		switch (randomShellInt){
			
			case 0:
				ejectedShell = Instantiate(physicsShellPrefab, shellEjectParent.transform.position, shellEjectParent.transform.rotation) as GameObject;
				break;
			case 1:
				ejectedShell = Instantiate(physicsShellPrefab2, shellEjectParent.transform.position, shellEjectParent.transform.rotation) as GameObject;
				break;
			case 2:
				ejectedShell = Instantiate(physicsShellPrefab3, shellEjectParent.transform.position, shellEjectParent.transform.rotation) as GameObject;
				break;
		} 
		if (!isSlowMo){
			ejectedShell.rigidbody.AddForce(ejectedShell.transform.TransformDirection(Vector3.right)*ejectionSpeed+new Vector3(Random.Range(-5.32f, 5.32f), 0, 0));
			ejectedShell.rigidbody.AddTorque(0,0,Random.Range(-rotationMultiplier,0));
		} else {
			// These are integer ranges too, so x lands in -4..3 and y and z in -18..17.
			ejectedShell.rigidbody.AddForce(ejectedShell.transform.TransformDirection(Vector3.right)*2*ejectionSpeed+new Vector3(Random.Range(-4, 4), Random.Range(-18, 18), Random.Range(-18, 18)));
			ejectedShell.rigidbody.AddTorque(0,0,Random.Range(-rotationMultiplier,0));
		}
		yield return new WaitForSeconds(Random.Range(0.6f, 1.1f));
		}
	
	public virtual void UpdateClip(){
		}
		
	/// <summary>
	/// A silenced shot plays a one-shot; otherwise the next pooled source is stopped and restarted,
	/// so with N sources only the shot N rounds back is cut off.
	/// </summary>
	public virtual void Flash(){
		if (silenced){
			audio.PlayOneShot(silencedGunShot);
		} else {
			newMuzzleFlash.active = true; 
			newMuzzleAnimationScript.animationIndex = 0;
			soundMaker[soundEmitter].Stop();
			soundMaker[soundEmitter].Play();
			soundEmitter = soundEmitter+1;
			if (soundEmitter == soundMaker.Length){soundEmitter = 0;} 
		}
	}
		
	public virtual void EjectBullet(){
	}
	/// <summary>
	/// isFiring blocks new shots and trigger raycasts for half a second of scaled time.
	/// </summary>
	public virtual IEnumerator triggerHold(){
		isFiring = true;
		yield return new WaitForSeconds(0.5f);
		isFiring = false;
	}
	
	/// <summary>
	/// Raycasts 5 units from the finger each held frame and acts on the collider's name; each name
	/// has its own drag rule.
	/// </summary>
	public virtual IEnumerator SlideTouch() //from the fingerHit (although it was MouseHit back at the time of writing)
	{
		Ray ray1 = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast(ray1, out hit, 5)){
			if (hit.collider.name == "HandleControl") {

				// Touching the handle turns on the back collider; with both touched, moving right
				// by more than 0.01 with the cover open raises the loader if needed and closes the
				// cover.
				if (!handleTouched){
					handleTouched = true;
					handleTouchPosition = hit.point.x;
					handleBackCollider.active = true;
				} 
				
				
  				if (!coverOpening && handleBackTouched){
					if (hit.point.x > handleTouchPosition+0.01f && rearCoverOpen && !loaderMoving){
						if(loaderIsDown == true){
							loaderMoving = true;
							tripod.animation.Play("LoaderUp");
							yield return new WaitForSeconds(0.5f);
							audio.PlayOneShot(loaderSound);
							yield return new WaitForSeconds(0.25f);
							loaderIsDown = false;
							loaderMoving = false;
						}
						StartCoroutine(CloseCover());
					}
				}
  				
			}
			if (hit.collider.name == "HandleBackControl") {
  				if (!handleBackTouched){
  					handleBackTouched = true;
  					handleTouchPosition = hit.point.x;
  				} 
				
			
  				// Dragging left by more than 0.01 from the start, with the cover closed, opens it.
  				if (!coverOpening && handleTouched){
  					if (hit.point.x < handleTouchPosition-0.01f && !rearCoverOpen){
  						StartCoroutine(OpenCover());
  					}
  				}
  				
			}

			if (hit.collider.name == "LoaderControl") {
  				if (!loaderTouched){
  					loaderTouched = true;
  					loaderTouchPosition = hit.point;
  				} 
				
			
  				// A drag right by 0.01 lowers the loader; a drag up by 0.01 raises it, throwing
  				// any crate on it.
  				if (hit.point.x > loaderTouchPosition.x+0.01f && !loaderIsDown && !loaderMoving){
  					StartCoroutine(LoaderDown());
  				}
  				
  				if (hit.point.y > loaderTouchPosition.y+0.01f && loaderIsDown && !loaderMoving){
  					StartCoroutine(LoaderUp());
  				}
			}
			if (hit.collider.name == "AmmoControl") {
  				if (!ammoIsLoading){
  				if (!ammoControlTouched){
					tripodColliders.SetActiveRecursively(false);
					gunBodyColliders.SetActiveRecursively(false);
  					// Assigning the hit point to a Vector2 drops its z.
  					ammoControlOriginalPosition = hit.point;
  					ammoControlTouched = true;
  					ammoCrateReturnPosition = ammoTransform.position;
  				} 
  				ammoControlCurrentPosition = hit.point;
  					
  				
  				// Crate x follows the finger relative to where the drag began: hit start 0.10,
  				// crate start -0.30, hit now 0.05 gives crate x -0.35.
  				ammoControlOffset = ammoControlCurrentPosition - ammoControlOriginalPosition + ammoCrateReturnPosition;
  				
				
  				var ammoControlOffsetX = ammoControlOffset.x;
  				var ammoTransformPosition = ammoTransform.position;
  				ammoTransformPosition.x = ammoControlOffsetX;
  				ammoTransform.position = ammoTransformPosition;
  				var ammoCache = ammoTransform.position;
  				
  				// Only x moves, so the crate's y must already lie within 0.02 of the load position
  				// for the load to start.
  				if(ammoCache.x>ammoLoadPosition.x-0.02f && ammoCache.x<ammoLoadPosition.x+0.02f && ammoCache.y>ammoLoadPosition.y-0.02f && ammoCache.y<ammoLoadPosition.y+0.02f){
  					if (!ammoIsLoading && rearCoverOpen){					
  						StartCoroutine(LoadAmmoShort());			
					}
				}	
				if(ammoCache.x<-0.37f){
					if (!ammoIsUnsupported){
						ammoIsUnsupported = true;
					}
				}
				if (ammoCache.x>-0.36f){
					if (ammoIsUnsupported){
						ammoIsUnsupported = false;
					}
				}
  				}
			}
			if (hit.collider.name == "TiltControl" && !zoomedIn && !newAmmoOnscreen && !movingToOtherSide && !zooming) {
				if (!tiltControlTouched){
					tiltControlOriginalPosition = hit.point.y;
					tiltControlTouched = true;
					currentTiltAngle = gunBodyTransform.localEulerAngles.z;
					wheelOffset = 0;
					if (currentTiltAngle > 9 )
					{
						currentTiltAngle -= 360;
					}
					foreach (GameObject collider in tiltExclusionColliders){
						collider.active = false;
					}
				}
				tiltControlCurrentPosition = hit.point.y;
				tiltControlOffset = tiltControlCurrentPosition - tiltControlOriginalPosition;
				// Drag height maps to tilt at 250 degrees per unit from the start angle, clamped
				// to -58..0; start -10 with a 0.1 downward drag gives -35.
				tiltControlAdjustedOffset = currentTiltAngle + tiltControlOffset*250;
				var clampedTiltControlAdjustedOffset = Mathf.Clamp(tiltControlAdjustedOffset, -58, 0);
				gunBodyTransform.localEulerAngles = new Vector3(gunBodyTransform.localEulerAngles.x, gunBodyTransform.localEulerAngles.y, clampedTiltControlAdjustedOffset);
				
				// The wheel turns wheelMultiplier times the tilt offset, clamped to the wheel
				// range, so wheel and gun stay proportional.
				wheelOffset = tiltControlOffset*wheelMultiplier*250;
				wheelCalc = Mathf.Clamp(wheelCurrentRotation + wheelOffset, -789.6f, 0);
				wheelTransform.eulerAngles = new Vector3(wheelTransform.eulerAngles.x, wheelTransform.eulerAngles.y, wheelCalc);
				wheelShadowTransform.eulerAngles = new Vector3(wheelShadowTransform.eulerAngles.x, wheelShadowTransform.eulerAngles.y, wheelCalc);
			}
			
			// Wheel drags are ignored while a crate is shown or any camera, cover, loader or
			// reload motion runs.
			if (!newAmmoOnscreen && !movingToOtherSide && !zooming && !coverOpening && !loaderMoving && !autoReloading){
				// x movement is tested first; y only counts when x is unchanged. Each moving frame
				// turns the wheel a fixed wheelMovementAmount (2 degrees), whatever the distance.
				if (hit.collider.name == "WheelControlBottomRight") {
					if (!wheelBottomRightTouched){
						originalWheelTouchPosition = hit.point;
						wheelBottomRightTouched = true;
						wheelBottomLeftTouched = false;
						bool wheelTopRightTOuched = false;
					}
					if (hit.point.x > originalWheelTouchPosition.x) {
						wheelRotationQuotient = Mathf.Clamp(wheelRotationQuotient - wheelMovementAmount, -789.6f, 0);
						originalWheelTouchPosition.x = hit.point.x;
						UpdateWheel();
					} else if (hit.point.x < originalWheelTouchPosition.x) {
						wheelRotationQuotient = Mathf.Clamp(wheelRotationQuotient + wheelMovementAmount, -789.6f, 0);
						originalWheelTouchPosition.x = hit.point.x;
						UpdateWheel();
					} else if (hit.point.y < originalWheelTouchPosition.y) {
						wheelRotationQuotient = Mathf.Clamp(wheelRotationQuotient + wheelMovementAmount, -789.6f, 0);
						originalWheelTouchPosition.y = hit.point.y;
						UpdateWheel();
					} else if (hit.point.y > originalWheelTouchPosition.y) {
						wheelRotationQuotient = Mathf.Clamp(wheelRotationQuotient - wheelMovementAmount, -789.6f, 0);
						originalWheelTouchPosition.y = hit.point.y;
						UpdateWheel();
					}
				}
				
				if (hit.collider.name == "WheelControlBottomLeft") {
					if (!wheelBottomLeftTouched){
						originalWheelTouchPosition = hit.point;
						wheelBottomLeftTouched = true;
						bool wheelTopTouchedLeft = false;
						wheelBottomRightTouched = false;
					}
					if (hit.point.x > originalWheelTouchPosition.x) {
						wheelRotationQuotient = Mathf.Clamp(wheelRotationQuotient - wheelMovementAmount, -789.6f, 0);
						originalWheelTouchPosition.x = hit.point.x;
						UpdateWheel();
					} else if (hit.point.x < originalWheelTouchPosition.x) {
						wheelRotationQuotient = Mathf.Clamp(wheelRotationQuotient + wheelMovementAmount, -789.6f, 0);
						originalWheelTouchPosition.x = hit.point.x;
						UpdateWheel();
					} else if (hit.point.y < originalWheelTouchPosition.y) {
						wheelRotationQuotient = Mathf.Clamp(wheelRotationQuotient - wheelMovementAmount, -789.6f, 0);
						originalWheelTouchPosition.y = hit.point.y;
						UpdateWheel();
					} else if (hit.point.y > originalWheelTouchPosition.y) {
						wheelRotationQuotient = Mathf.Clamp(wheelRotationQuotient + wheelMovementAmount, -789.6f, 0);
						originalWheelTouchPosition.y = hit.point.y;
						UpdateWheel();
					}
				}
				if (hit.collider.name == "WheelControlTopRight") {
					cameraControlScript.SetNavigate(false);
					if (!wheelTopRightTouched){
						originalWheelTouchPosition = hit.point;
						wheelTopRightTouched = true;
						wheelBottomRightTouched = false;
						wheelTopLeftTouched = false;
					}
					if (hit.point.x < originalWheelTouchPosition.x) {
						wheelRotationQuotient = Mathf.Clamp(wheelRotationQuotient - wheelMovementAmount, -789.6f, 0);
						originalWheelTouchPosition.x = hit.point.x;
						UpdateWheel();
					} else if (hit.point.x > originalWheelTouchPosition.x) {
						wheelRotationQuotient = Mathf.Clamp(wheelRotationQuotient + wheelMovementAmount, -789.6f, 0);
						originalWheelTouchPosition.x = hit.point.x;
						UpdateWheel();
					} else if (hit.point.y > originalWheelTouchPosition.y) {
						wheelRotationQuotient = Mathf.Clamp(wheelRotationQuotient - wheelMovementAmount, -789.6f, 0);
						originalWheelTouchPosition.y = hit.point.y;
						UpdateWheel();
					} else if (hit.point.y < originalWheelTouchPosition.y) {
						wheelRotationQuotient = Mathf.Clamp(wheelRotationQuotient + wheelMovementAmount, -789.6f, 0);
						originalWheelTouchPosition.y = hit.point.y;
						UpdateWheel();
					}
				}
				
				if (hit.collider.name == "WheelControlTopLeft") {
					cameraControlScript.SetNavigate(false);
					if (!wheelTopLeftTouched){
						originalWheelTouchPosition = hit.point;
						wheelTopLeftTouched = true;
						wheelBottomRightTouched = false;
						wheelTopRightTouched = false;
					}
					if (hit.point.x < originalWheelTouchPosition.x) {
						wheelRotationQuotient = Mathf.Clamp(wheelRotationQuotient - wheelMovementAmount, -789.6f, 0);
						originalWheelTouchPosition.x = hit.point.x;
						UpdateWheel();
					} else if (hit.point.x > originalWheelTouchPosition.x) {
						wheelRotationQuotient = Mathf.Clamp(wheelRotationQuotient + wheelMovementAmount, -789.6f, 0);
						originalWheelTouchPosition.x = hit.point.x;
						UpdateWheel();
					} else if (hit.point.y < originalWheelTouchPosition.y) {
						wheelRotationQuotient = Mathf.Clamp(wheelRotationQuotient - wheelMovementAmount, -789.6f, 0);
						originalWheelTouchPosition.y = hit.point.y;
						UpdateWheel();
					} else if (hit.point.y > originalWheelTouchPosition.y) {
						wheelRotationQuotient = Mathf.Clamp(wheelRotationQuotient + wheelMovementAmount, -789.6f, 0);
						originalWheelTouchPosition.y = hit.point.y;
						UpdateWheel();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Sets wheel and shadow to the stored angle and the gun tilt to angle / wheelMultiplier,
	/// clamped to -58..0; -271.7 gives a tilt of -20.
	/// </summary>
	public virtual void UpdateWheel(){
			var newWheelRotation  = Mathf.Clamp(wheelRotationQuotient, -789.6f, 0);
			wheel.transform.eulerAngles = new Vector3(wheel.transform.eulerAngles.x, wheel.transform.eulerAngles.y, newWheelRotation);
			wheelShadow.transform.eulerAngles = new Vector3(wheelShadow.transform.eulerAngles.x, wheelShadow.transform.eulerAngles.y, newWheelRotation);
			gunBodyTransform.localEulerAngles = new Vector3(gunBodyTransform.localEulerAngles.x, gunBodyTransform.localEulerAngles.y, Mathf.Clamp(wheelRotationQuotient/wheelMultiplier, -58, 0));
			wheelCurrentRotation = Mathf.Clamp(wheelRotationQuotient, -789.6f, 0);
			wheelCalc = wheelCurrentRotation;
	}
		
	/// <summary>
	/// Chambers a round 0.2 s after the crate reaches the load point and turns the handle colliders
	/// back on so the cover can close.
	/// </summary>
	public virtual IEnumerator LoadAmmoShort(){
		ammoIsLoading = true;
		ammoLoading.animation.Play("LoadShort");
		ammoControlCollider.active = false;
		audio.PlayOneShot(missileSlideSound);
		yield return new WaitForSeconds(0.2f);
		audio.PlayOneShot(reload3);
		ammoLoading.renderer.enabled = false;
		handleCollider.active = true;
		handleBackCollider.active = true;
		newAmmoOnscreen = false;
		chambered = true;
		ammo = 1;
		chamberedIsSpent = false;
		ammoIsLoading = false;
	}
	
	/// <summary>
	/// Stores the step, then sets the text and fades the trigger hint in (step 1) or out (step 2);
	/// other step numbers only store the value.
	/// </summary>
	public virtual void TutorialStep(int newStep){
		tutorialStep = newStep;
		switch(tutorialStep){
			case 1:
				tutorialText.guiTexture.texture = tutorialStep1;
				if (viewNormal){
					// GUITexture positions are viewport fractions, so the hint moves to the
					// trigger's screen place for each side.
					TutorialTrigger.transform.position = new Vector3(0.4634256f,0.6204365f,1);
				} else{
					TutorialTrigger.transform.position = new Vector3(0.5373202f,0.6204365f,1);
				}
				if (isTutorialOn && !TutorialTrigger.guiTexture.enabled){
					StartCoroutine(FadeIn(TutorialTrigger));
				}
				break;
			case 2:
				tutorialText.guiTexture.texture = tutorialStep2;
				if (isTutorialOn && TutorialTrigger.guiTexture.enabled){
				StartCoroutine(FadeOut(TutorialTrigger));
				}
				break;
		}
	}
	
	/// <summary>
	/// Raises alpha from 0 to 0.5 in 0.025 steps, one per frame (20 frames), then sets exactly 0.5.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn){
		fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, 0);
		fadeIn.guiTexture.enabled = true;
		for (float i = 0; i < 0.5f; i += 0.025f){
			fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, i);
			yield return null;
		}
		fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, 0.5f);
	}
	
	/// <summary>
	/// Fades from 0.5 to 0 over 20 frames, disables the texture, then restores alpha 0.5 so a later
	/// enable starts visible.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut){
		for (float i = 0.5f; i > 0; i -= 0.025f){
			fadeOut.color = new Color(fadeOut.color.r, fadeOut.color.g, fadeOut.color.b, i);
			yield return null;
		}
		fadeOut.guiTexture.enabled = false;
		fadeOut.color = new Color(fadeOut.color.r, fadeOut.color.g, fadeOut.color.b, 0.5f);
	}
	
	public virtual void EnableShake (){
		shakeNow = true;
	}
	
	/// <summary>
	/// Any value other than "Remote" starts a shake when shaking is enabled.
	/// </summary>
	public virtual void MissileFinished(string explodedWhere){
		if (explodedWhere != "Remote" && cameraShakeActive){
			EnableShake();
			Debug.Log("Shake Triggered by wall");
		} 
	}
	
	public virtual void CheckShakeButton(){
		if (cameraShakeGUI.guiTexture.HitTest(fingerPos)){
			if (cameraShakeActive){
				cameraShakeActive = false;
				audio.PlayOneShot(menuSound2);
				cameraShakeGUI.guiTexture.texture = cameraShakeDisabled;
			} else {
				cameraShakeActive = true;
				audio.PlayOneShot(menuSound1);
				cameraShakeGUI.guiTexture.texture = cameraShakeEnabled;
			}
		}
	}
	
	/// <summary>
	/// The parameters hide the fields of the same name. Each frame the camera is pushed toward a
	/// random point around its current spot, with the distance decayed by shakeDamping; at the end
	/// it returns to the last recorded neutral position.
	/// </summary>
	public virtual IEnumerator Shake(float shakeTime, float shakeDistance){
		var startTime = Time.time;
		var newShakeDistance = shakeDistance;
		isShaking = true;
		while (Time.time < startTime + shakeTime){
			neutralPos = mainCamera.transform.position;
			mainCamera.transform.position = Vector3.Lerp(neutralPos, neutralPos + Random.insideUnitSphere*newShakeDistance, shakeSmooth/slowMoFactor);
			yield return null;
			newShakeDistance *= shakeDamping;
		}
		mainCamera.transform.position = neutralPos;
		yield return null;
		isShaking = false;
	}
	
	/// <summary>
	/// Fetches the camera control and muzzle animation scripts that many methods use, and hides the
	/// muzzle flash until Flash enables it.
	/// </summary>
	public virtual void Main (){
		cameraControlScript = mainCamera.GetComponent(typeof(M1915CameraControl)) as M1915CameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
	
}
