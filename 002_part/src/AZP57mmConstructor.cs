/*
 * Runs a touch-driven mounted grenade launcher scene. Update sends each press first to the
 * GUITexture buttons (zoom, settings, fire, reload, follow, other side). It then raycasts for the
 * trigger collider, and on every held frame SlideTouch raycasts for the ammo crate, tilt handle
 * and four wheel quadrants. FireGun is the one shooting path: it spends a round, plays the Fire
 * clip, launches a physics grenade, ejects a shell, emits smoke and flashes. Coroutines share
 * boolean locks (isBusy, isFiring, autoReloading, zooming, movingToOtherSide, ammoIsLoading) that
 * stop actions from overlapping. Barrel tilt and elevation wheel stay in step through
 * wheelMultiplier, and slowMoFactor rescales lerps and waits during slow motion.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class AZP57mmConstructor : MonoBehaviour
{
	public GameObject gunBody;
	public GameObject[] ammoFrames;
	public GameObject[] ammoTurnFrames;
	public GameObject barrel;
	public GameObject barrelOtherSide;
	public GameObject barrelEnd;
	public GameObject barrelEndOtherSide;
	public GameObject staticEjectionParent;
	public GameObject ammoLoadChute;
	public GameObject ammoLoadChuteTop;
	public GameObject ejectionChute;
	public GameObject ejectionChuteColliders;
	public GameObject piston;
	public Transform pistonTransform;
	public GameObject pistonOtherSide;
	public Transform pistonTransformOtherSide;
	public GameObject gunPivot;
	public GameObject wheel;
	public GameObject wheelOtherSide;
	public GameObject wheelShadow;
	public GameObject wheelShadowOtherSide;
	public Transform wheelTransform;
	public Transform wheelShadowTransform;
	/// <summary>
	/// Committed wheel angle in degrees, kept in -789.6..0; a tilt-handle drag adds wheelOffset to
	/// it, and UpdateWheel writes it directly.
	/// </summary>
	public float wheelCurrentRotation;
	/// <summary>
	/// Wheel change from the current tilt-handle drag, equal to
	/// tiltControlOffset*wheelMultiplier*250; it is folded into wheelCurrentRotation on release.
	/// </summary>
	public float wheelOffset;
	/// <summary>
	/// Wheel degrees per degree of body tilt. UpdateWheel divides by it: the wheel limit -789.6 /
	/// 13.5847 ≈ -58.1, clamped to -58, so the full wheel range covers the full tilt range.
	/// </summary>
	public float wheelMultiplier  =  13.5847F;
	public float wheelCalc;
	/// <summary>
	/// The four quadrant flags record which wheel quadrant collider the current drag started on;
	/// release clears all of them.
	/// </summary>
	public bool wheelTopRightTouched;
	public bool wheelBottomRightTouched;
	public bool wheelBottomLeftTouched;
	public bool wheelTopLeftTouched;
	/// <summary>
	/// Reference point for wheel drags; after each step of movement its x or y is reset to the new
	/// hit point, so movement is measured from frame to frame.
	/// </summary>
	public Vector3 originalWheelTouchPosition;
	/// <summary>
	/// Target wheel angle set by quadrant drags, clamped to -789.6..0 and applied by UpdateWheel.
	/// </summary>
	public float wheelRotationQuotient;
	/// <summary>
	/// Fixed step per frame with movement, whatever the finger distance; 2 wheel degrees ≈ 0.147
	/// degrees of body tilt (2 / 13.5847).
	/// </summary>
	public float wheelMovementAmount  =  2;
	public bool wheelSound1Played;
	public bool wheelSound2Played;
	public bool wheelSound3Played;
	public bool wheelSound4Played;
	public GameObject gunBack;
	public GameObject gunFront;
	public GameObject sights;
	public Transform sightsTransform;
	public GameObject sightsOtherSide;
	public Transform sightsTransformOtherSide;
	/// <summary>
	/// Sight pitch per degree of body tilt, used by LateUpdate; the two Current rotations below are
	/// the sight pitches when the body is level.
	/// </summary>
	public float sightsRotateMultiplier  =  1.5F;
	public float sightsRotateMultiplierOtherSide  =  1.5F;
	public float sightsCurrentRotation  =  320;
	public float sightsCurrentRotationOtherSide  =  330;
	public Transform pistonLookAtObject;
	public Transform topControlsLookAtObject;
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
	public GameObject[] tiltExclusionColliders;
	public GameObject handleCollider;
	public GameObject handleBackCollider;
	public Vector3 ammoLoadPosition;
	public GameObject newMuzzleFlash;
	public GameObject ammoControlCollider;
	public GameObject ammoLoadParent;
	public Vector3 ammoLoadParentOriginalPosition;
	public bool ammoIsUnsupported;
	public GameObject tripodColliders;
	public GameObject gunBodyColliders;
	public bool useRecoil;
	public GameObject rigidBricks;
	public GameObject FireGrenadePrefab;
	public Transform fireGrenadeParent;
	public ParticleEmitter muzzleSmoke;
	public bool grenadeLaunched;
	public bool followingGrenade;
	public bool cameraHasFollowed;
	public GameObject followIndicator;
	public Texture2D followYES;
	public Texture2D followNO;
	public float grenadeFollowOffset;
	public GameObject staticGrenadeParent;
	/// <summary>
	/// Both lid values are set only in cacheReturnPosition, 0.2 s after Start.
	/// </summary>
	public float lidControlColliderReturnPosition;
	public float lidControlColliderLowPosition;
	public Camera mainCamera;
	public Vector3 fingerPos;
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
	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public GUITexture TutorialArrow;
	public GUITexture TutorialArrowVertical;
	public GUITexture TutorialSlide;
	public GUITexture TutorialTrigger;
	/// <summary>
	/// TutorialStep gives content to steps 1 and 2 only; the arrow coroutines also react to 1, 4, 5
	/// and 8.
	/// </summary>
	public int tutorialStep  =  1;
	public bool isTutorialOn;
	public bool arrowAnimating;
	public bool arrowAnimatingVertical;
	public float arrowDestination;
	public float arrowDestinationVertical;
	public bool firstBulletFired;
	public bool waterCooled  =  true;
	public Transform cameraTransform;
	public GUITexture clipIndicator;
	/// <summary>
	/// Screen pixel coordinates of the last press, release and held position; CheckFollowMode and
	/// CheckAccessories test the press coordinates against fixed pixel rectangles.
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
	public AudioClip ammoBoxDrop;
	public AudioClip ammoBoxAttach;
	public AudioClip ammoChainAttach;
	public AudioClip coverOpenSound;
	public AudioClip coverCloseSound;
	public AudioClip loaderSound;
	public AudioClip missileSlideSound;
	public AudioClip wheelSound;
	public bool triggerHeldDown;
	public bool autoFireHold;
	public bool ammoIsLoading;
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	public bool isSwiping;
	public bool isFiring;
	public bool isBusy;
	public bool userSliding;
	public bool triggerSliding;
	public bool movingToOtherSide;
	public bool chambered;
	public bool chamberedIsSpent;
	public bool unlimitedAmmo;
	public bool regularThumbstick;
	public bool triggerPulledBack;
	public bool silenced;
	public bool knifeActive;
	public bool textureFiltered;
	public bool rearCoverOpen;
	public bool viewNormal  =  true;
	public float viewDifferentOffset;
	public float viewHeightJumpOffset;
	public bool zooming;
	public bool zoomedIn;
	public bool zoomedOut;
	public bool isSlowMo;
	public bool slideOffsetCalc;
	public bool triggerOffsetCalc;
	public bool hammerSoundHasTriggered;
	public bool needsBump;
	public bool topLock;
	public bool handleTouched;
	public float handleTouchPosition;
	public bool handleMoving;
	public bool coverOpening;
	public bool handleBackTouched;
	public bool autoReloading;
	public bool lidControlTouched;
	public Vector2 lidControlOriginalPosition;
	public Vector2 lidControlCurrentPosition;
	public bool lidOpen;
	public bool ammoControlTouched;
	public Vector2 ammoControlOriginalPosition;
	public Vector2 ammoControlCurrentPosition;
	public bool ammoAttached  =  true;
	public Vector2 ammoControlOffset;
	public Vector2 ammoControlAdjustedOffset;
	public Vector2 ammoCrateReturnPosition;
	public bool ammoOnscreen  =  true;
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
	public float ammoChainLoadingPosition  =  (- 0.1547F);
	public float ammoChainLoadedPosition  =  (- 0.5932F);
	public bool ammoNeedsGuiding;
	public Vector3 muzzlePositionViewNormal  =  new Vector3 ( (- 8.8156F), 0.4414F, 0.2143F );
	public Vector3 muzzlePositionOtherSide  =  new Vector3 ( (- 8.522F), 0.4283F, (- 0.04524F) );
	public bool newAmmoTouchedOnce;
	public float rotationMultiplier  =  5;
	public float ejectionSpeed  =  5;
	public float bulletMoveDistance  =  0.011F;
	public float moveSmoothing  =  25F;
	public bool tiltControlTouched;
	public float tiltControlOriginalPosition;
	public float tiltControlCurrentPosition;
	public float tiltControlOffset;
	public float tiltControlAdjustedOffset;
	public float currentTiltAngle;
	/// <summary>
	/// Scales the vertical grenade force, -2*(currentTiltAngle - 8). For a tilt of -30 that is -2 *
	/// -38 = 76.
	/// </summary>
	public float tiltAngleMultiplier  =  (- 2);
	public bool tiltSliding;
	public float ammoLoadParentZPosition  =  (- 0.53F);
	public float ammoLoadParentZPositionOtherSide  =  0.35F;
	public float barrelSmoothing  =  10F;
	public float barrelWheelRatio  =  13.6138F;
	/// <summary>
	/// Index into ammoFrames through ShowCorrectAmmo, so it must stay within that array. Start sets
	/// it to 12.
	/// </summary>
	public int ammo  =  1;
	public int zoomDirection;
	public int zoomPivot;
	/// <summary>
	/// Incremented on every release. ConstantFireTimer compares it with currentTapReference to tell
	/// whether the same press is still held.
	/// </summary>
	public int triggerTapReference;
	public int currentTapReference;
	public int ejectShellReference  =  1;
	public int ejectBulletReference  =  1;
	public float slideOffset;
	public float slideCalc;
	public float slideReturnPosition;
	public Vector3 slideReturnLocalPosition;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	/// <summary>
	/// Either 1 or 0.25, always set together with Time.timeScale in SlowMo. Lerp rates divide by it
	/// and coroutine waits multiply by it, so motion keeps its real-time speed in slow motion.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration;
	/// <summary>
	/// Low-pass gravity estimates for each accelerometer axis, updated in FixedUpdate.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	public float lastTime;
	public float topLockOffset;
	public float animationFrameTime;
	public Vector3 originalCameraPosition;
	public AZP57mmCameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	public Transform gunBodyTransform;
	public float speed  =  5F;
	public Vector3 swipeVector  =  Vector3.zero;
	public float deceleration  =  0.8F;
	/// <summary>
	/// AudioSources for the shot sound, used in turn by Flash so overlapping shots don't cut each
	/// other off.
	/// </summary>
	public AudioSource[] soundMaker;
	public AudioSource[] shellSoundMaker;
	/// <summary>
	/// Next soundMaker slot to use; it wraps to 0 after the last one.
	/// </summary>
	private int soundEmitter;
	private int shellSoundEmitter;

	/// <summary>
	/// Ends the analytics session on pause with a 120000 ms (two minute) continuation window, and
	/// starts a session again on resume. The comparison with HEY is the same as testing paused.
	/// </summary>
	public virtual void OnApplicationPause ( bool paused  )  {
		bool HEY  =  true;
		if ( HEY  ==  paused  )		{
			FlurryAndroid.setContinueSessionMillis(120000);
			FlurryAndroid.onEndSession();
		}
		else
		{
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
		}
	}

	/// <summary>
	/// Binds the GUI objects by hierarchy path and loads the menu textures from Resources. Later
	/// code reads .guiTexture on these fields with no null checks, so every path must exist in the
	/// scene.
	/// </summary>
	public virtual void Awake ( )  {
		otherSideGUI  =  GameObject.Find("GUITextures/GUITexture-OtherSide");
		topMenuGUI  =  GameObject.Find("GUITextures/GUITexture-SettingsOptions");
		GUISettingsButton  =  GameObject.Find("GUITextures/GUITexture-SettingsButton");
		GUIFireButton  =  GameObject.Find("GUITextures/GUITexture-FireButton");
		GUIZoomButton  =  GameObject.Find("GUITextures/GUITexture-ZoomButton");
		GUITutorialButton  =  GameObject.Find("GUITextures/GUITexture-TutorialButton");
		settingsMenuGUI  =  GameObject.Find("GUITextures/GUITexture-SettingsPanel");
		accessoriesMenuGUI  =  GameObject.Find("GUITextures/GUITexture-Accessories");
		slowMoGUI  =  GameObject.Find("GUITextures/GUITexture-Motion");
		unlimitedAmmoGUI  =  GameObject.Find("GUITextures/GUITexture-Ammo");
		thumbstickControlGUI  =  GameObject.Find("GUITextures/GUITexture-Thumbstick");
		GUIControlCloseMenu  =  GameObject.Find("GUIControl/GUIControl-CloseMenu");
		GUIControlReload  =  GameObject.Find("GUIControl/GUIControl-Reload");
		GUIControlSelectGun  =  GameObject.Find("GUIControl/GUIControl-SelectGun");
		GameObject GUIControlAccessories  =  GameObject.Find("GUIControl/GUIControl-AccessoriesTab");
		GameObject GUIControlSettings  =  GameObject.Find("GUIControl/GUIControl-SettingsTab");
		settingsButtonActiveGUI  =  ((Texture2D)Resources.Load("SimulatorGUI/Menu-SettingsActive"));
		settingsButtonInactiveGUI  =  ((Texture2D)Resources.Load("SimulatorGUI/Menu-SettingsInactive"));
		fireButtonActiveGUI  =  ((Texture2D)Resources.Load("SimulatorGUI/Menu-FireActive"));
		fireButtonInactiveGUI  =  ((Texture2D)Resources.Load("SimulatorGUI/Menu-FireInactive"));
		zoomButtonActiveGUI  =  ((Texture2D)Resources.Load("SimulatorGUI/Menu-ZoomActive"));
		zoomButtonInactiveGUI  =  ((Texture2D)Resources.Load("SimulatorGUI/Menu-ZoomInactive"));
		tutorialButtonActiveGUI  =  ((Texture2D)Resources.Load("SimulatorGUI/Menu-TutorialActive"));
		tutorialButtonInactiveGUI  =  ((Texture2D)Resources.Load("SimulatorGUI/Menu-TutorialInactive"));
		slowMo2DTexture  =  ((Texture2D)Resources.Load("SimulatorGUI/Menu-MotionSlow"));
		fastMo2DTexture  =  ((Texture2D)Resources.Load("SimulatorGUI/Menu-MotionNormal"));
		unlimitedAmmoTexture  =  ((Texture2D)Resources.Load("SimulatorGUI/Menu-AmmoUnlimited"));
		limitedAmmoTexture  =  ((Texture2D)Resources.Load("SimulatorGUI/Menu-AmmoLimited"));
		regularControlTexture  =  ((Texture2D)Resources.Load("SimulatorGUI/Menu-ThumbstickRegular"));
		invertedControlTexture  =  ((Texture2D)Resources.Load("SimulatorGUI/Menu-ThumbstickInverted"));
	}

	public virtual void Start ( )  {
		// Base physics step at scene start; SlowMo later switches it between 0.033 and 0.016.
		Time.fixedDeltaTime  =  0.02F;
		// Gravity is -1 instead of the default -9.81, which sets the slow arcs of grenades and
		// ejected shells.
		Physics.gravity  =  new Vector3 ( 0F, (- 1F), 0F );
		Screen.orientation  =  ScreenOrientation.LandscapeLeft;
		// Captured before Update starts moving the camera; every camera target in Update is an
		// offset from this position.
		originalCameraPosition  =  mainCamera.transform.position;
		slowMoGUI.guiTexture.texture  =  fastMo2DTexture;
		ammo  =  12;
		unlimitedAmmo  =  false;
		userSliding  =  false;
		triggerSliding  =  false;
		triggerPulledBack  =  false;
		StartCoroutine_Auto(cacheReturnPosition());
		cameraTransform  =  mainCamera.transform;
		UnityEngine.Debug.Log(("Camera return Position is " + originalCameraPosition));
		isSettingsMenu  =  false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		// GetFloat returns 0 when the key is missing, so a first run or any stored value other
		// than -1 selects the regular thumbstick.
		float setThumbstick  =  PlayerPrefs.GetFloat("thumbstickDirection");
		if ( setThumbstick  ==  (- 1F) )		{
			UnityEngine.Debug.Log("Using Inverted Thumbstick");
			cameraControlScript.thumbstickDirection  =  (- 1F);
			thumbstickControlGUI.guiTexture.texture  =  invertedControlTexture;
			regularThumbstick  =  false;
		}
		else
		{
			UnityEngine.Debug.Log("Using Regular Thumbstick");
			cameraControlScript.thumbstickDirection  =  (1F);
			thumbstickControlGUI.guiTexture.texture  =  regularControlTexture;
			regularThumbstick  =  true;
		}
		// Reparents effects, spawn points and colliders under the gun body, so tilting the body
		// carries the muzzle, shell and grenade spawn points along.
		newMuzzleFlash.transform.parent  =  gunBody.transform;
		ammoControlCollider.transform.parent  =  ammoTransform;
		gunBodyColliders.transform.parent  =  gunBodyTransform;
		shellEjectParent.transform.parent  =  gunBodyTransform;
		tripodCollidersParent.transform.parent  =  gunBodyTransform;
		fireGrenadeParent.transform.parent  =  gunBodyTransform;
		muzzleSmoke.transform.parent  =  gunBodyTransform;
		ejectionChuteColliders.transform.parent  =  gunBodyTransform;
		Time.timeScale  =  1;
		slowMoFactor  =  1;
		chambered  =  true;
	}

	/// <summary>
	/// Runs 0.2 s after Start, logs the slide and trigger return positions, and sets the two lid
	/// collider heights.
	/// </summary>
	public virtual IEnumerator cacheReturnPosition ( )  {
		yield return new WaitForSeconds(0.2F);
		UnityEngine.Debug.Log(("slide Returnb Position is " + slideReturnPosition));
		UnityEngine.Debug.Log(("Trigger Return Position is " + triggerReturnPosition));
		lidControlColliderReturnPosition  =  (- 11.77F);
		lidControlColliderLowPosition  =  (- 11.8F);
	}

	/// <summary>
	/// Detects a shake. The 0.1/0.9 filter tracks gravity, so input minus filter is the sudden
	/// part. For example, a filter of (0,-1,0) and a reading of (0,1.5,0) give a length of 2.5,
	/// above 2.2, which fires or bumps at most once per 0.5 s.
	/// </summary>
	public virtual void FixedUpdate ( )  {
		myAccelerometer1  =  (Input.acceleration.x*0.1F) + (myAccelerometer1*0.9F);
		myAccelerometer2  =  (Input.acceleration.y*0.1F) + (myAccelerometer2*0.9F);
		myAccelerometer3  =  (Input.acceleration.z*0.1F) + (myAccelerometer3*0.9F);
		float x  =  Input.acceleration.x - myAccelerometer1;
		float y  =  Input.acceleration.y - myAccelerometer2;
		float z  =  Input.acceleration.z - myAccelerometer3;
		float length  =  Mathf.Sqrt(x*x + y*y + z*z);
		if ( ( length >= 2.2F ) && ( Time.time > (lastTime + 0.5F) ) )		{
			// A shake fires only when no bump is pending and no shot or menu action holds the
			// locks; a pending bump takes the shake instead.
			if ( ! needsBump && ! isFiring && ! isBusy )FireFromButton();
			if ( needsBump )			{
				needsBump  =  false;
				StartCoroutine_Auto(Bump());
			}
			// The 0.5 s rate limit restarts on any shake above the threshold, even when the locks
			// blocked the shot.
			lastTime  =  Time.time;
		}
	}

	/// <summary>
	/// Turns the piston toward its target, then copies its x angle to the other-side piston so both
	/// meshes match.
	/// </summary>
	public virtual void LateUpdate ( )  {
		pistonTransform.LookAt(pistonLookAtObject);
		float temp  =  pistonTransform.localEulerAngles.x;
		Vector3 vecTemp_0  =  pistonTransformOtherSide.localEulerAngles;
		vecTemp_0.x = temp;
		pistonTransformOtherSide.localEulerAngles = vecTemp_0;
		// Unity reports a negative tilt as 0..360, so z - 360 gives the signed tilt. At z = 330
		// the sight pitch is 320 + (-30 * 1.5) = 275. At exactly 0 the sights keep their last
		// pitch.
		if ( gunBodyTransform.localEulerAngles.z > 0  )		{
			sightsTransform.localEulerAngles  =  new Vector3 ( (sightsCurrentRotation + ((gunBodyTransform.localEulerAngles.z - 360)*sightsRotateMultiplier)), 270F, 0F );
			sightsTransformOtherSide.localEulerAngles  =  new Vector3 ( (sightsCurrentRotationOtherSide + ((gunBodyTransform.localEulerAngles.z - 360)*sightsRotateMultiplierOtherSide)), 90F, 0F );
		}
	}

	/// <summary>
	/// Each frame moves the camera toward the target for the current zoom, side and follow state,
	/// then routes key and touch input.
	/// </summary>
	public virtual void Update ( )  {
		bool HEY2  =  true;
		if ( ! zoomedIn )		{
			if ( ! zoomedOut )			{
				// Deltatime already shrinks with timeScale, so dividing by slowMoFactor restores
				// the real-time rate. At 60 fps normal speed each frame covers about 0.42 of the
				// remaining distance. The silencer and knife states leave the camera where it is.
				if ( mainCamera.transform.position  !=  (originalCameraPosition + new Vector3 ( grenadeFollowOffset, 0F, viewDifferentOffset )) && ! silenced && ! knifeActive )cameraTransform.position  =  Vector3.Lerp(cameraTransform.position, (originalCameraPosition + new Vector3 ( grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset )), ((Time.deltaTime*25)/slowMoFactor));
			}
			else
			{
				if ( mainCamera.transform.position  !=  (originalCameraPosition + new Vector3 ( 0.23F, 0F, viewDifferentOffset )) )cameraTransform.position  =  Vector3.Lerp(cameraTransform.position, (originalCameraPosition + new Vector3 ( 0.23F, viewHeightJumpOffset, viewDifferentOffset )), ((Time.deltaTime*25)/slowMoFactor));
			}
		}
		else
		{
			// When zoomed in only z is eased, so x and y stay where they were at zoom time.
			if ( mainCamera.transform.position.z  !=  (originalCameraPosition.z + viewDifferentOffset) )			{
				float valueOne  =  Mathf.Lerp(cameraTransform.position.z, (originalCameraPosition.z + viewDifferentOffset), ((Time.deltaTime*25)/slowMoFactor));
				Vector3 temp  =  cameraTransform.position;
				temp.z = valueOne;
				cameraTransform.position = temp;
			}
		}
		// Back key returns to gun selection. Time scale is reset first so slow motion doesn't
		// carry over, and the target scene name is passed through PlayerPrefs to the Loading
		// scene.
		if ( Input.GetKeyUp(KeyCode.Escape) && firstTouch )		{
			Time.timeScale  =  1;
			Time.fixedDeltaTime  =  0.033F;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		if ( Input.GetKeyUp(KeyCode.Menu) && firstTouch )		{
			audio.PlayOneShot(menuSound1);
			StartCoroutine_Auto(ToggleSettings());
		}
		// Presses count only after firstTouch is set by the first release, so the touch that was
		// active when the scene opened does nothing.
		if ( Input.GetMouseButtonDown(0) && firstTouch )		{
			downX  =  ((int)Input.mousePosition.x);
			downY  =  ((int)Input.mousePosition.y);
			fingerPos  =  Input.mousePosition;
			// Every check runs for a single press, in this order, so one tap can trigger more than
			// one action. With settings open only the menu checks run.
			if ( ! isSettingsMenu )			{
				CheckTutorial();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				CheckFollowMode();
				CheckColliders();
				CheckOtherSide();
			}
			else
			{
				if ( isAccessoriesMenu )				{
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
		// Incrementing triggerTapReference cancels any pending ConstantFireTimer from this press.
		// AutoFireHold opens a 0.11 s window during which the next press keeps the old reference.
		if ( Input.GetMouseButtonUp(0) )		{
			if ( firstTouch )			{
				triggerTapReference +=1;
				triggerHeldDown  =  false;
				StartCoroutine_Auto(AutoFireHold());
				upX  =  ((int)Input.mousePosition.x);
				upY  =  ((int)Input.mousePosition.y);
				GUIFireButton.guiTexture.texture  =  fireButtonInactiveGUI;
				if ( ! isSettingsMenu )				{
					// Release volume of the slide sound scales with how far it was pulled:
					// slideCalc -0.04 gives clamp(0.04, 0, 0.08) / 0.08 = 0.5.
					if ( userSliding  ==  HEY2 )					{
						float temp  =  ( - slideCalc );
						temp  =  Mathf.Clamp(temp, 0F, 0.08F);
						temp  /=  (0.08F);
						userSliding  =  false;
						audio.PlayOneShot(letGo, temp);
						topLock  =  false;
						topLockOffset  =  0;
						// A round is moved into the chamber only if the pull went far enough to
						// set hammerSoundHasTriggered; with no rounds left the chamber empties.
						if ( hammerSoundHasTriggered )						{
							if ( ammo  ==  0 )chambered  =  false;
							if ( ammo  >  0 )							{
								chambered  =  true;
								ammo -=  1;
							}
						}
						hammerSoundHasTriggered  =  false;
					}
					triggerOffsetCalc  =  false;
					triggerPulledBack  =  false;
					handleTouched  =  false;
					handleBackTouched  =  false;
					ammoControlTouched  =  false;
					// Commits the tilt drag. Angles above 9 are read as negative (330 becomes -30)
					// for the camera, and the drag's wheel offset is folded into the stored wheel
					// rotation so later wheel drags start from it.
					if ( tiltControlTouched )					{
						tiltControlTouched  =  false;
						currentTiltAngle  =  gunBodyTransform.localEulerAngles.z;
						if ( currentTiltAngle  >  9 )currentTiltAngle -=  360;
						cameraControlScript.tiltAmount  =  currentTiltAngle;
						float yellowOne  =  Mathf.Clamp((wheelCurrentRotation + wheelOffset), (- 789.6F), 0F);
						wheelCurrentRotation  =  yellowOne;
						wheelRotationQuotient  =  yellowOne;
						// Restores the colliders that were switched off at the start of the tilt
						// drag so they wouldn't catch the ray.
						for ( int index = 0; index < tiltExclusionColliders.Length; index++ )tiltExclusionColliders[ index ].active  =  true;
					}
					if ( wheelTopRightTouched || wheelTopLeftTouched || wheelBottomLeftTouched || wheelBottomRightTouched )					{
						currentTiltAngle  =  gunBodyTransform.localEulerAngles.z;
						if ( currentTiltAngle  >  9 )currentTiltAngle -=  360;
						cameraControlScript.tiltAmount  =  currentTiltAngle;
					}
					wheelTopLeftTouched  =  false;
					wheelBottomLeftTouched  =  false;
					wheelTopRightTouched  =  false;
					wheelBottomRightTouched  =  false;
					// Turns the tripod and body colliders back on after an ammo crate drag
					// switched them off.
					tripodColliders.SetActiveRecursively(true);
					gunBodyColliders.SetActiveRecursively(true);
				}
			}
			else
			{
				firstTouch  =  true;
			}
		}
		// While the finger stays down, SlideTouch runs every frame to drag the crate, tilt handle
		// or wheel.
		if ( Input.GetMouseButton(0) )		{
			if ( firstTouch )			{
				mouseX  =  ((int)Input.mousePosition.x);
				mouseY  =  ((int)Input.mousePosition.y);
				if ( ! isSettingsMenu )SlideTouch();
			}
		}
	}

	/// <summary>
	/// Zooming acts as a lock, so taps during the zoom animation are dropped.
	/// </summary>
	public virtual void CheckZoom ( )  {
		if ( GUIZoomButton.guiTexture.HitTest(fingerPos) )		{
			if ( ! zooming )			{
				StartCoroutine_Auto(Zoom());
				cameraControlScript.SetNavigate(false);
			}
			else
			{
				UnityEngine.Debug.Log("ignored Zoom Command");
			}
		}
	}

	public virtual void CheckBackToGunSelection ( )  {
		if ( GUIControlSelectGun.guiTexture.HitTest(fingerPos) )		{
			Time.fixedDeltaTime  =  0.033F;
			Time.timeScale  =  1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}

	/// <summary>
	/// Steps the field of view one degree per wait. Out: 9 to 17 in nine steps, then 18.25. In:
	/// 18.2 down to 10.2, then 9.175. WaitForSeconds runs on scaled time, so 0.016*slowMoFactor
	/// stays about 0.016 real seconds.
	/// </summary>
	public virtual IEnumerator Zoom ( )  {
		if ( zoomedIn )		{
			zooming  =  true;
			zoomedIn  =  false;
			GUIZoomButton.guiTexture.texture  =  zoomButtonInactiveGUI;
			cameraControlScript.zoomedIn  =  false;
			// Zooming out hides the move touch pad, except with silencer or knife, where it
			// flashes as on zoom-in.
			if ( ! silenced && ! knifeActive )cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
			else
			{
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
			}

			float fieldOfViewOut  =  9;
			while ( fieldOfViewOut < 18 ) {
				mainCamera.fieldOfView  =  fieldOfViewOut;
				yield return new WaitForSeconds(0.016F*slowMoFactor);
				fieldOfViewOut += 1;
			}
			mainCamera.fieldOfView  =  18.25F;
			zooming  =  false;
		}
		else
		{
			zooming  =  true;
			zoomedIn  =  true;
			GUIZoomButton.guiTexture.texture  =  zoomButtonActiveGUI;
			cameraControlScript.zoomedIn  =  true;
			cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
			float fieldOfViewIn  =  18.2F;
			while ( fieldOfViewIn > 10 ) {
				mainCamera.fieldOfView  =  fieldOfViewIn;
				yield return new WaitForSeconds(0.016F*slowMoFactor);
				fieldOfViewIn -= 1;
			}
			mainCamera.fieldOfView  =  9.175F;
			zooming  =  false;
		}
	}

	public virtual void CheckSlowMo ( )  {
		if ( slowMoGUI.guiTexture.HitTest(fingerPos) )		{
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Switches between normal and quarter speed. Time.timeScale, slowMoFactor, the touch pad
	/// factor and audio pitch are set as a group, and timeScale and slowMoFactor must stay equal
	/// because lerps and waits rescale by slowMoFactor.
	/// </summary>
	public virtual void SlowMo ( )  {
		if ( isSlowMo )		{
			audio.PlayOneShot(menuSound1);
			isSlowMo  =  false;
			newMuzzleAnimationScript.isSlowMo  =  false;
			cameraControlScript.moveTouchPad.slowMoFactor  =  1;
			slowMoGUI.guiTexture.texture  =  fastMo2DTexture;
			audio.pitch  =  1;
			Time.timeScale  =  1;
			slowMoFactor  =  1;
			cameraControlScript.speed  =  1;
			animationFrameTime  =  0.016F;
			Time.fixedDeltaTime  =  0.033F;
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			isSlowMo  =  true;
			newMuzzleAnimationScript.isSlowMo  =  true;
			cameraControlScript.moveTouchPad.slowMoFactor  =  0.25F;
			slowMoGUI.guiTexture.texture  =  slowMo2DTexture;
			Time.timeScale  =  0.25F;
			slowMoFactor  =  0.25F;
			audio.pitch  =  0.75F;
			cameraControlScript.speed  =  2;
			animationFrameTime  =  0.01F;
			Time.fixedDeltaTime  =  0.016F;
		}
	}

	public virtual void CheckLimitedAmmo ( )  {
		if ( unlimitedAmmoGUI.guiTexture.HitTest(fingerPos) )		{
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Switching to unlimited refills to 12 and chambers a round; switching back to limited keeps
	/// the current count.
	/// </summary>
	public virtual void LimitAmmo ( )  {
		if ( unlimitedAmmo )		{
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo  =  false;
			unlimitedAmmoGUI.guiTexture.texture  =  limitedAmmoTexture;
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo  =  true;
			unlimitedAmmoGUI.guiTexture.texture  =  unlimitedAmmoTexture;
			ammo  =  12;
			chambered  =  true;
		}
	}

	public virtual void CheckThumbstick ( )  {
		if ( thumbstickControlGUI.guiTexture.HitTest(fingerPos) )		{
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Stores the choice in PlayerPrefs so Start restores it next time: -1 inverted, 1 regular.
	/// </summary>
	public virtual void SetThumbstick ( )  {
		if ( regularThumbstick )		{
			audio.PlayOneShot(menuSound1);
			regularThumbstick  =  false;
			PlayerPrefs.SetFloat("thumbstickDirection", (- 1F));
			cameraControlScript.thumbstickDirection  =  (- 1F);
			thumbstickControlGUI.guiTexture.texture  =  invertedControlTexture;
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			regularThumbstick  =  true;
			PlayerPrefs.SetFloat("thumbstickDirection", (1F));
			cameraControlScript.thumbstickDirection  =  (1F);
			thumbstickControlGUI.guiTexture.texture  =  regularControlTexture;
		}
	}

	/// <summary>
	/// Uses a fixed pixel rectangle (x 177..313, y 116..141 from the bottom-left) instead of a
	/// GUITexture hit test.
	/// </summary>
	public virtual void CheckAccessories ( )  {
		if ( (downX < 314) && (downX > 176) && (downY < 142) && (downY > 115) )		{
			UnityEngine.Debug.Log("About the run Accessories");
			ChooseAccessories();
			cameraControlScript.SetNavigate(false);
		}
	}

	public virtual void ChooseAccessories ( )  {
		isAccessoriesMenu  =  true;
		audio.PlayOneShot(menuSound2);
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		accessoriesMenuGUI.guiTexture.enabled = true;
	}

	/// <summary>
	/// Any press with x above 400 and y above 270 pixels toggles grenade follow mode.
	/// </summary>
	public virtual void CheckFollowMode ( )  {
		if ( ( downX>400 ) && ( downY > 270 ) )		{
			StartCoroutine_Auto(ToggleFollowMode());
		}
	}

	/// <summary>
	/// Turning follow off: if the camera followed a grenade, the bricks' Rigidbodies are destroyed
	/// and the Rebuild clip plays. The camera yaw goes back to 0 or 180 for the current side, and
	/// BoltFree(Clone) children are removed one per frame.
	/// </summary>
	public virtual IEnumerator ToggleFollowMode ( )  {
		if ( followingGrenade )		{
			followingGrenade  =  false;
			grenadeFollowOffset  =  0;
			if ( cameraHasFollowed )			{
				Component[] allRigidBodies  =  rigidBricks.GetComponentsInChildren(typeof(Rigidbody));
				for ( int index = 0; index < allRigidBodies.Length; index++ )				{
					Rigidbody rgb  =  ((Rigidbody)(allRigidBodies[index]));
					UnityEngine.Object.Destroy(rgb);
				}
				rigidBricks.animation.Play("Rebuild");
			}
			cameraHasFollowed  =  false;
			followIndicator.guiTexture.texture  =  followNO;
			if ( viewNormal )			{
				Vector3 cameraAngles  =  mainCamera.transform.localEulerAngles;
				cameraAngles.y = 0;
				mainCamera.transform.localEulerAngles = cameraAngles;
			}
			else
			{
				Vector3 cameraAngles  =  mainCamera.transform.localEulerAngles;
				cameraAngles.y = 180;
				mainCamera.transform.localEulerAngles = cameraAngles;
			}
			audio.PlayOneShot(menuSound1);
			int childIndex  =  0;
			while ( childIndex < fireGrenadeParent.transform.childCount ) {
				Transform boltTransforms  =  fireGrenadeParent.transform.Find("BoltFree(Clone)");
				if ( boltTransforms )UnityEngine.Object.Destroy(boltTransforms.gameObject);
				yield return null;
				childIndex += 1;
			}
		}
		else
		{
			// Turning follow on swings the camera right away only while a grenade is in flight and
			// the view is not zoomed; otherwise FireGrenade does it on the next shot. Yaw is 58
			// from the normal side and 120 from the other side.
			followingGrenade  =  true;
			followIndicator.guiTexture.texture  =  followYES;
			if ( followingGrenade && ! zoomedIn && grenadeLaunched )			{
				cameraHasFollowed  =  true;
				if ( viewNormal )				{
					grenadeFollowOffset  =  1.188F;
					Vector3 cameraAngles  =  mainCamera.transform.localEulerAngles;
					cameraAngles.y = 58;
					mainCamera.transform.localEulerAngles = cameraAngles;
				}
				else
				{
					grenadeFollowOffset  =  1.188F;
					Vector3 cameraAngles  =  mainCamera.transform.localEulerAngles;
					cameraAngles.y = 120;
					mainCamera.transform.localEulerAngles = cameraAngles;
				}
			}
			audio.PlayOneShot(menuSound2);
		}
	}

	/// <summary>
	/// Eases the camera back to its start position over 31 waits of about 0.016 real seconds each.
	/// </summary>
	public virtual IEnumerator ReturnCamera ( )  {
		int step  =  1;
		while ( step < 32 ) {
			cameraTransform.position  =  Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime*25);
			yield return new WaitForSeconds(0.016F*slowMoFactor);
			step += 1;
		}
	}

	/// <summary>
	/// Only opens the menu; closing goes through CheckCloseSettings or the Menu key. isBusy blocks
	/// a second toggle until the previous one has finished.
	/// </summary>
	public virtual void CheckSettings ( )  {
		if ( GUISettingsButton.guiTexture.HitTest(fingerPos) && ! isSettingsMenu && ! isBusy )StartCoroutine_Auto(ToggleSettings());
	}

	/// <summary>
	/// isBusy stays true for one frame, which also blocks FireFromButton and shakes during that
	/// frame. Opening the menu also hides the tutorial and the accessories panel.
	/// </summary>
	public virtual IEnumerator ToggleSettings ( )  {
		isBusy  =  true;
		if ( isSettingsMenu )		{
			audio.PlayOneShot(menuSound1);
			isSettingsMenu  =  false;
			GUISettingsButton.guiTexture.texture  =  settingsButtonInactiveGUI;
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
			isSettingsMenu  =  true;
			isAccessoriesMenu  =  false;
			GUISettingsButton.guiTexture.texture  =  settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled = true;
			accessoriesMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;
			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;
			if ( isTutorialOn )ToggleTutorialObjects();
		}
		yield return null;
		isBusy  =  false;
	}

	/// <summary>
	/// Closes on a tap outside the panel that isn't on the select-gun control, or on a tap of the
	/// close control.
	/// </summary>
	public virtual void CheckCloseSettings ( )  {
		if ( ( ( ! settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && ! GUIControlSelectGun.guiTexture.HitTest(fingerPos) ) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos) ) )StartCoroutine_Auto(ToggleSettings());
	}

	public virtual void CheckOtherSide ( )  {
		if ( otherSideGUI.guiTexture.HitTest(fingerPos) && ! movingToOtherSide )StartCoroutine_Auto(ToggleOtherSide());
	}

	/// <summary>
	/// The first offsets (1.72 sideways, 0.175 up) start Update's camera lerp. After 0.25 s the
	/// renderers swap to the other-side meshes and the camera yaw turns, then the final offset is
	/// set (3.5 other side, 0 normal). movingToOtherSide blocks re-entry and tilt drags until 0.2 s
	/// later.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide ( )  {
		movingToOtherSide  =  true;
		if ( viewNormal )		{
			viewNormal  =  false;
			viewDifferentOffset  =  1.72F;
			viewHeightJumpOffset  =  0.175F;
			yield return new WaitForSeconds(0.25F*slowMoFactor);
			gunFront.renderer.enabled = false;
			gunBack.renderer.enabled = true;
			barrel.renderer.enabled = false;
			barrelOtherSide.renderer.enabled = true;
			barrelEnd.renderer.enabled = false;
			barrelEndOtherSide.renderer.enabled = true;
			piston.renderer.enabled = false;
			pistonOtherSide.renderer.enabled = true;
			tripod.renderer.enabled = false;
			tripodOtherSide.renderer.enabled = true;
			tripodBack.renderer.enabled = false;
			tripodBackOtherSide.renderer.enabled = true;
			wheel.renderer.enabled = false;
			wheelOtherSide.renderer.enabled = true;
			sights.renderer.enabled = false;
			sightsOtherSide.renderer.enabled = true;
			// The ammo load chute is shown only from the other side.
			ammoLoadChute.renderer.enabled = true;
			ammoLoadChuteTop.renderer.enabled = true;
			if ( isTutorialOn )TutorialStep(tutorialStep);
			if ( ! cameraHasFollowed )			{
				Vector3 cameraAngles  =  mainCamera.transform.localEulerAngles;
				cameraAngles.y = 180;
				mainCamera.transform.localEulerAngles = cameraAngles;
			}
			else
			{
				Vector3 cameraAngles  =  mainCamera.transform.localEulerAngles;
				cameraAngles.y = 120;
				mainCamera.transform.localEulerAngles = cameraAngles;
				grenadeFollowOffset  =  1.188F;
			}
			viewDifferentOffset  =  3.5F;
			viewHeightJumpOffset  =  0;
			yield return new WaitForSeconds(0.2F);
			movingToOtherSide  =  false;
		}
		else
		{
			viewNormal  =  true;
			viewDifferentOffset  =  1.72F;
			viewHeightJumpOffset  =  0.175F;
			yield return new WaitForSeconds(0.25F*slowMoFactor);
			gunFront.renderer.enabled = true;
			gunBack.renderer.enabled = false;
			barrel.renderer.enabled = true;
			barrelOtherSide.renderer.enabled = false;
			barrelEnd.renderer.enabled = true;
			barrelEndOtherSide.renderer.enabled = false;
			piston.renderer.enabled = true;
			pistonOtherSide.renderer.enabled = false;
			tripod.renderer.enabled = true;
			tripodOtherSide.renderer.enabled = false;
			tripodBack.renderer.enabled = true;
			tripodBackOtherSide.renderer.enabled = false;
			wheel.renderer.enabled = true;
			wheelOtherSide.renderer.enabled = true;
			sights.renderer.enabled = true;
			sightsOtherSide.renderer.enabled = false;
			ammoLoadChute.renderer.enabled = false;
			ammoLoadChuteTop.renderer.enabled = false;
			if ( isTutorialOn )TutorialStep(tutorialStep);
			if ( ! cameraHasFollowed )			{
				Vector3 cameraAngles  =  mainCamera.transform.localEulerAngles;
				cameraAngles.y = 0;
				mainCamera.transform.localEulerAngles = cameraAngles;
			}
			else
			{
				Vector3 cameraAngles  =  mainCamera.transform.localEulerAngles;
				cameraAngles.y = 58;
				mainCamera.transform.localEulerAngles = cameraAngles;
				grenadeFollowOffset  =  1.188F;
			}
			viewDifferentOffset  =  0;
			viewHeightJumpOffset  =  0;
			yield return new WaitForSeconds(0.2F);
			movingToOtherSide  =  false;
		}
	}

	public virtual void CheckTutorial ( )  {
		if ( GUITutorialButton.guiTexture.HitTest(fingerPos) )		{
			ToggleTutorialObjects();
			UnityEngine.Debug.Log("Tutorial");
		}
	}

	/// <summary>
	/// Turning the tutorial on forces normal speed and zooms out first, then shows the current
	/// step; turning it off fades out whatever overlays are visible.
	/// </summary>
	public virtual void ToggleTutorialObjects ( )  {
		if ( ! isTutorialOn )		{
			if ( isSlowMo )			{
				SlowMo();
			}
			isTutorialOn  =  true;
			tutorialText.guiTexture.enabled = true;
			GUITutorialButton.guiTexture.texture  =  tutorialButtonActiveGUI;
			if ( zoomedIn )			{
				StartCoroutine_Auto(Zoom());
			}
			TutorialStep(tutorialStep);
		}
		else
		{
			isTutorialOn  =  false;
			tutorialText.guiTexture.enabled = false;
			TutorialArrow.guiTexture.enabled = false;
			TutorialArrowVertical.guiTexture.enabled = false;
			GUITutorialButton.guiTexture.texture  =  tutorialButtonInactiveGUI;
			if ( TutorialTrigger.guiTexture.enabled )			{
				StartCoroutine_Auto(FadeOut(TutorialTrigger));
			}
			if ( TutorialSlide.guiTexture.enabled )			{
				StartCoroutine_Auto(FadeOut(TutorialSlide));
			}
		}
	}

	/// <summary>
	/// Each wait moves the arrow x a 4*deltaTime/slowMoFactor fraction of the way to
	/// arrowDestination, until the step changes or the tutorial closes. Only steps 1 and 8 animate;
	/// for any other step the arrow is just shown.
	/// </summary>
	public virtual IEnumerator AnimateArrow ( )  {
		TutorialArrow.guiTexture.enabled = true;
		Transform arrowTransform  =  null;
		arrowTransform  =  TutorialArrow.transform;
		if ( tutorialStep == 1 )		{
			arrowAnimating  =  true;
			while ( tutorialStep == 1 && isTutorialOn )			{
				float var_one  =  Mathf.Lerp(arrowTransform.position.x, arrowDestination, (Time.deltaTime*4)/slowMoFactor);
				Vector3 temp  =  arrowTransform.position;
				temp.x = var_one;
				arrowTransform.position = temp;
				yield return new WaitForSeconds(0.016F);
			}
			arrowAnimating  =  false;
		}
		if ( tutorialStep == 8 )		{
			arrowAnimating  =  true;
			while ( tutorialStep == 8 && isTutorialOn )			{
				float yellowvalue  =  Mathf.Lerp(arrowTransform.position.x, arrowDestination, (Time.deltaTime*4)/slowMoFactor);
				Vector3 purplevector  =  arrowTransform.position;
				purplevector.x = yellowvalue;
				arrowTransform.position = purplevector;
				yield return new WaitForSeconds(0.016F);
			}
			arrowAnimating  =  false;
		}
	}

	/// <summary>
	/// Works like AnimateArrow but on y toward arrowDestinationVertical, and only for steps 4 and
	/// 5.
	/// </summary>
	public virtual IEnumerator AnimateArrowVertical ( )  {
		TutorialArrowVertical.guiTexture.enabled = true;
		Transform arrowTransformVertical  =  null;
		arrowTransformVertical  =  TutorialArrowVertical.transform;
		if ( tutorialStep == 4 )		{
			arrowAnimatingVertical  =  true;
			while ( tutorialStep == 4 && isTutorialOn )			{
				float redValue  =  Mathf.Lerp(arrowTransformVertical.position.y, arrowDestinationVertical, (Time.deltaTime*4)/slowMoFactor);
				Vector3 bluevector  =  arrowTransformVertical.position;
				bluevector.y = redValue;
				arrowTransformVertical.position = bluevector;
				yield return new WaitForSeconds(0.016F);
			}
			arrowAnimatingVertical  =  false;
		}
		if ( tutorialStep == 5 )		{
			arrowAnimatingVertical  =  true;
			while ( tutorialStep == 5 && isTutorialOn )			{
				float redValue  =  Mathf.Lerp(arrowTransformVertical.position.y, arrowDestinationVertical, (Time.deltaTime*4)/slowMoFactor);
				Vector3 bluevector  =  arrowTransformVertical.position;
				bluevector.y = redValue;
				arrowTransformVertical.position = bluevector;
				yield return new WaitForSeconds(0.016F);
			}
			arrowAnimatingVertical  =  false;
		}
	}

	/// <summary>
	/// Records the press as the current tap unless it comes within 0.11 s of the last release. A
	/// quick re-tap therefore keeps the old reference, so a pending ConstantFireTimer won't match.
	/// </summary>
	public virtual void CheckFireButton ( )  {
		if ( GUIFireButton.guiTexture.HitTest(fingerPos) )		{
			if ( ! autoFireHold )currentTapReference  =  triggerTapReference;
			triggerHeldDown  =  true;
			if ( ! isBusy && ! isFiring && ! autoReloading )FireFromButton();
		}
	}

	public virtual IEnumerator AutoFireHold ( )  {
		autoFireHold  =  true;
		yield return new WaitForSeconds(0.11F);
		autoFireHold  =  false;
	}

	/// <summary>
	/// Unlimited ammo fires without a chamber check; limited ammo needs a chambered round,
	/// otherwise it only clicks. The fire button shows active even on a click, and the next release
	/// resets it.
	/// </summary>
	public virtual void FireFromButton ( )  {
		UnityEngine.Debug.Log("Player Touched the GuiFireButton");
		if ( ! isBusy && ! isFiring )		{
			if ( unlimitedAmmo )			{
				FireGun();
			}
			else
			{
				if ( chambered )				{
					FireGun();
					StartCoroutine_Auto(triggerHold());
				}
				else
				{
					UnityEngine.Debug.Log("Not Chambered");
					audio.PlayOneShot(emptyClick);
				}
			}
			GUIFireButton.guiTexture.texture  =  fireButtonActiveGUI;
		}
	}

	/// <summary>
	/// Gives at most one follow-up shot. Press and hold: reference 3 equals current 3 after 0.5 s,
	/// so CheckAutoFire runs. A release at 0.3 s makes the reference 4, so nothing happens.
	/// </summary>
	public virtual IEnumerator ConstantFireTimer ( )  {
		yield return new WaitForSeconds(0.5F);
		if ( triggerTapReference  ==  currentTapReference )		{
			CheckAutoFire();
		}
	}

	/// <summary>
	/// Release clears triggerHeldDown, and isFiring must have dropped; a shot leaves ammo at 0 only
	/// when the last round was used.
	/// </summary>
	public virtual void CheckAutoFire ( )  {
		if ( triggerHeldDown && ! isFiring )		{
			if ( chambered )			{
				FireGun();
				if ( ammo  ==  0 )chambered  =  false;
			}
			else
			{
				UnityEngine.Debug.Log("Not Chambered");
				audio.PlayOneShot(emptyClick);
			}
		}
	}

	/// <summary>
	/// Reload is allowed only at 8 rounds or fewer, so the +4 in PlayAmmoTurn leaves at most 12.
	/// </summary>
	public virtual void CheckReloadButton ( )  {
		if ( GUIControlReload.guiTexture.HitTest(fingerPos) )		{
			UnityEngine.Debug.Log("Touched Reload");
			cameraControlScript.SetNavigate(false);
			if ( ! isBusy && ammo <= 8 && ! autoReloading )StartCoroutine_Auto(Reload());
		}
	}

	/// <summary>
	/// After the 0.9 s LoadAuto clip, the frame flip runs in parallel while the short clip is
	/// chosen by count (low under 4). autoReloading clears 0.1 s later, before PlayAmmoTurn has
	/// added the rounds.
	/// </summary>
	public virtual IEnumerator Reload ( )  {
		autoReloading  =  true;
		ammoTurnFrames[ 0 ].renderer.enabled = true;
		gunBody.animation.Play("LoadAuto");
		yield return new WaitForSeconds(0.9F);
		StartCoroutine_Auto(PlayAmmoTurn());
		if ( ammo < 4 )gunBody.animation.Play("LoadShortLow");
		else
		{
			gunBody.animation.Play("LoadShortMed");
		}

		yield return new WaitForSeconds(0.1F);
		autoReloading  =  false;
		TutorialStep(1);
	}

	/// <summary>
	/// Shows ammoTurnFrames one after another, 0.033 s each, then adds four rounds, chambers and
	/// refreshes the clip. With 10 frames the flip takes 9 waits, about 0.3 s.
	/// </summary>
	public virtual IEnumerator PlayAmmoTurn ( )  {
		int frame  =  0;
		while ( frame < ammoTurnFrames.Length - 1 ) {
			ammoTurnFrames[ frame ].renderer.enabled = false;
			if ( frame < ammoTurnFrames.Length - 1 )ammoTurnFrames[ frame+1 ].renderer.enabled = true;
			yield return new WaitForSeconds(0.033F);
			frame += 1;
		}
		ammoTurnFrames[ ammoTurnFrames.Length - 1 ].renderer.enabled = false;
		ammo  =  ammo + 4;
		audio.PlayOneShot(reload3);
		chambered  =  true;
		UpdateClip();
	}

	/// <summary>
	/// After 2 s the crate loses its Rigidbody and goes back under the load parent at its stored
	/// position; from the other side z is 0.45. A new crate is then offered.
	/// </summary>
	public virtual IEnumerator AmmoExplodeSequence ( )  {
		yield return new WaitForSeconds(2F);
		UnityEngine.Object.Destroy(ammoTransform.gameObject.rigidbody);
		ammoTransform.parent  =  ammoLoadParent.transform;
		ammoLoadParent.transform.localPosition  =  ammoLoadParentOriginalPosition;
		if ( ! viewNormal )		{
			float otherSideZ = 0.45F;
			Vector3 loadParentPosition = ammoLoadParent.transform.localPosition;
			loadParentPosition.z = otherSideZ;
			ammoLoadParent.transform.localPosition = loadParentPosition;
		}
		StartCoroutine_Auto(GetNewAmmo());
	}

	/// <summary>
	/// newAmmoOnscreen turns true 0.5 s after the Appear clip starts and blocks tilt drags until
	/// LoadAmmoShort clears it.
	/// </summary>
	public virtual IEnumerator GetNewAmmo ( )  {
		ammoControlCollider.active = true;
		gunBody.animation.Play("Appear");
		yield return new WaitForSeconds(0.5F);
		newAmmoOnscreen  =  true;
	}

	/// <summary>
	/// A shake refill to 12 rounds. Rewind before Play restarts the clip if it is already running;
	/// the variant depends on topLock.
	/// </summary>
	public virtual IEnumerator Bump ( )  {
		ammo  =  12;
		audio.PlayOneShot(reload3);
		UnityEngine.Debug.Log("Bumped");
		if ( ! topLock )		{
			gunBody.animation.Rewind("Bump");
			gunBody.animation.Play("Bump");
		}
		else
		{
			gunBody.animation.Rewind("BumpToplock");
			gunBody.animation.Play("BumpToplock");
		}

		yield return new WaitForSeconds(0.3F);
	}

	/// <summary>
	/// The ray is limited to 5 units. Only TriggerControl acts on a press; the other colliders are
	/// handled frame by frame in SlideTouch.
	/// </summary>
	public virtual void CheckColliders ( )  {
		if ( ! isFiring )		{
			Ray ray  =  Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit  =  new RaycastHit();
			if ( Physics.Raycast(ray,out hit,5F) )			{
				if ( hit.collider.name  ==  "TriggerControl" )				{
					triggerHeldDown  =  true;
					UnityEngine.Debug.Log("Player Touched the trigger");
					cameraControlScript.SetNavigate(false);
					if ( ! autoFireHold )currentTapReference  =  triggerTapReference;
					// The trigger path is also blocked while the rear cover is open, and in
					// limited mode it needs a round that isn't spent (LoadAmmoShort clears spent).
					if ( ! isBusy && ! isFiring && ! rearCoverOpen && ! autoReloading )					{
						if ( unlimitedAmmo )						{
							FireGun();
						}
						else
						{
							if ( chambered && ! chamberedIsSpent )							{
								FireGun();
								StartCoroutine_Auto(ConstantFireTimer());
								if ( unlimitedAmmo && needsBump )chambered  =  false;
								StartCoroutine_Auto(triggerHold());
							}
							else
							{
								UnityEngine.Debug.Log("Not Chambered");
								audio.PlayOneShot(emptyClick);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// The count stops at 0; reaching 0 unchambers and, in limited mode, shows tutorial step 2. In
	/// unlimited mode the callers skip the chamber check, so firing goes on at 0.
	/// </summary>
	public virtual void FireGun ( )  {
		if ( isTutorialOn && ! firstBulletFired )		{
			firstBulletFired  =  false;
			StartCoroutine_Auto(FadeOut(TutorialTrigger));
		}
		// Rewinding first restarts the Fire clip on rapid shots instead of continuing one already
		// playing.
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		if ( ammo > 0 )ammo -=  1;
		if ( ammo == 0 )		{
			chambered  =  false;
			if ( ! unlimitedAmmo )TutorialStep(2);
		}
		StartCoroutine_Auto(triggerHold());
		StartCoroutine_Auto(FireGrenade());
		UpdateClip();
		StartCoroutine_Auto(EmitSmoke());
		StartCoroutine_Auto(EjectShell());
		Flash();
	}

	/// <summary>
	/// Tapers the smoke over 3 s (emission 10, 5, 2, then off) and sets maxEmission back to 15 for
	/// the next shot.
	/// </summary>
	public virtual IEnumerator EmitSmoke ( )  {
		muzzleSmoke.emit  =  true;
		yield return new WaitForSeconds(0.75F);
		muzzleSmoke.maxEmission  =  10;
		yield return new WaitForSeconds(0.75F);
		muzzleSmoke.maxEmission  =  5;
		yield return new WaitForSeconds(0.75F);
		muzzleSmoke.maxEmission  =  2;
		yield return new WaitForSeconds(0.75F);
		muzzleSmoke.emit  =  false;
		muzzleSmoke.maxEmission  =  15;
	}

	/// <summary>
	/// The grenade is placed under a static parent so later tilting doesn't move it. Without follow
	/// mode it is hidden and its bricks script has physics turned off. Force: x 500–575 (1000–1150
	/// in slow motion), sideways ±18 (±36), vertical per tiltAngleMultiplier; at tilt -20 that is
	/// 56.
	/// </summary>
	public virtual IEnumerator FireGrenade ( )  {
		grenadeLaunched  =  true;
		GameObject grenade  =  null;
		float randomVelocityMultiplier;
		float randomSideMultiplier;
		grenade  =  ((GameObject)(UnityEngine.Object.Instantiate(FireGrenadePrefab, fireGrenadeParent.position, fireGrenadeParent.rotation)));
		if ( ! followingGrenade )grenade.renderer.enabled = false;
		grenade.transform.parent  =  staticGrenadeParent.transform;
		FindBricksTrigger bricksScript  =  ((FindBricksTrigger)(grenade.GetComponent(typeof(FindBricksTrigger))));
		if ( ! followingGrenade )bricksScript.disablePhysics  =  true;
		randomVelocityMultiplier  =  UnityEngine.Random.Range(1F, 1.15F);
		randomSideMultiplier  =  UnityEngine.Random.Range(- 1.8F, 1.8F);
		if ( ! isSlowMo )grenade.rigidbody.AddForce(new Vector3 ( 500*randomVelocityMultiplier, (tiltAngleMultiplier*(currentTiltAngle - 8)), (randomSideMultiplier*10) ));
		else
		{
			grenade.rigidbody.AddForce(new Vector3 ( 1000*randomVelocityMultiplier, (tiltAngleMultiplier*(currentTiltAngle - 8)), (randomSideMultiplier*20) ));
		}

		if ( followingGrenade && ! zoomedIn )		{
			cameraHasFollowed  =  true;
			if ( viewNormal )			{
				grenadeFollowOffset  =  1.188F;
				mainCamera.transform.localEulerAngles  =  new Vector3 ( 0F, 58F, 0F );
			}
			else
			{
				grenadeFollowOffset  =  1.188F;
				mainCamera.transform.localEulerAngles  =  new Vector3 ( 0F, 120F, 0F );
			}
		}
		// grenadeLaunched stays true for 1 s of scaled time; ToggleFollowMode reads it to decide
		// whether to swing the camera.
		yield return new WaitForSeconds(1);
		grenadeLaunched  =  false;
	}

	/// <summary>
	/// The int Range upper bound is exclusive, so 0..2 picks one of three shell prefabs. Spawning
	/// 0.033 s after the shot lines it up with the Fire clip. The push follows the shell's local up
	/// times ejectionSpeed plus a random x, doubled in slow motion.
	/// </summary>
	public virtual IEnumerator EjectShell ( )  {
		GameObject ejectedShell  =  null;
		int randomShellInt  =  UnityEngine.Random.Range(0, 3);
		yield return new WaitForSeconds(0.033F);
		switch ( randomShellInt ) {
			case 0:
				ejectedShell  =  ((GameObject)(UnityEngine.Object.Instantiate(physicsShellPrefab, shellEjectParent.transform.position, shellEjectParent.transform.rotation)));
				break;
			case 1:
				ejectedShell  =  ((GameObject)(UnityEngine.Object.Instantiate(physicsShellPrefab2, shellEjectParent.transform.position, shellEjectParent.transform.rotation)));
				break;
			case 2:
				ejectedShell  =  ((GameObject)(UnityEngine.Object.Instantiate(physicsShellPrefab3, shellEjectParent.transform.position, shellEjectParent.transform.rotation)));
				break;
		}
		ejectedShell.transform.parent  =  staticEjectionParent.transform;
		if ( ! isSlowMo )		{
			ejectedShell.rigidbody.AddForce(ejectedShell.transform.TransformDirection(Vector3.up)*ejectionSpeed + new Vector3 ( UnityEngine.Random.Range(- 0.5F, 0.1F), 0F, 0F ));
			ejectedShell.rigidbody.AddTorque(0F, 0F, UnityEngine.Random.Range(- rotationMultiplier, 0F));
		}
		else
		{
			ejectedShell.rigidbody.AddForce(ejectedShell.transform.TransformDirection(Vector3.up)*2*ejectionSpeed + new Vector3 ( UnityEngine.Random.Range(- 1F, 0.2F), 0F, 0F ));
			ejectedShell.rigidbody.AddTorque(0F, 0F, UnityEngine.Random.Range(- rotationMultiplier, 0F));
		}
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.6F, 1.1F));
	}

	public virtual void UpdateClip ( )  {
		ShowCorrectAmmo(ammo);
	}

	/// <summary>
	/// Silenced shots play one clip with no flash. Otherwise the flash restarts at frame 0 and the
	/// AudioSources are used in turn; with 3 sources, shots go 0, 1, 2, 0. Stop before Play
	/// restarts a reused source.
	/// </summary>
	public virtual void Flash ( )  {
		if ( silenced )		{
			audio.PlayOneShot(silencedGunShot);
		}
		else
		{
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex  =  0;
			soundMaker[ soundEmitter ].Stop();
			soundMaker[ soundEmitter ].Play();
			soundEmitter +=  1;
			if ( soundEmitter  ==  soundMaker.Length )soundEmitter  =  0;
		}
	}

	public virtual void EjectBullet ( )  {
	}

	/// <summary>
	/// Holds the isFiring lock for 0.5 s of scaled time. Several can run for one shot, and each
	/// clears the flag when its own wait ends.
	/// </summary>
	public virtual IEnumerator triggerHold ( )  {
		isFiring  =  true;
		yield return new WaitForSeconds(0.5F);
		isFiring  =  false;
	}

	/// <summary>
	/// On the first frame of a crate drag, the grab point and crate position are stored and the
	/// tripod and body colliders are switched off so the ray keeps hitting the crate. The crate x
	/// then follows the finger's x movement; y is left alone.
	/// </summary>
	public virtual void SlideTouch ( )  {
		Ray ray  =  Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit  =  new RaycastHit();
		Vector3 ammoPosition;
		if ( Physics.Raycast(ray,out hit,5F) )		{
			if ( hit.collider.name  ==  "AmmoControl" && ! ammoIsLoading )			{
				if ( ! ammoControlTouched )				{
					tripodColliders.SetActiveRecursively(false);
					gunBodyColliders.SetActiveRecursively(false);
					ammoControlOriginalPosition  =  ( (Vector2)hit.point );
					ammoControlTouched  =  true;
					ammoCrateReturnPosition  =  ( (Vector2)ammoTransform.position );
				}
				ammoControlCurrentPosition  =  ( (Vector2)hit.point );
				ammoControlOffset  =  ammoControlCurrentPosition - ammoControlOriginalPosition + ammoCrateReturnPosition;
				float blueone  =  ammoControlOffset.x;
				Vector3 okvector  =  ammoTransform.position;
				okvector.x = blueone;
				ammoTransform.position = okvector;
				ammoPosition  =  ammoTransform.position;
				// Loads only when the crate is within 0.02 of ammoLoadPosition in x and y and the
				// rear cover is open; since only x moves here, y must already be in range.
				if ( ammoPosition.x > (ammoLoadPosition.x - 0.02F) && ammoPosition.x < (ammoLoadPosition.x + 0.02F) && ammoPosition.y > (ammoLoadPosition.y - 0.02F) && ammoPosition.y < (ammoLoadPosition.y + 0.02F) )				if ( ! ammoIsLoading && rearCoverOpen )StartCoroutine_Auto(LoadAmmoShort());
				// Hysteresis on the support state: below -0.37 it becomes unsupported, above -0.36
				// supported again, and between them (for example -0.365) it keeps its last state.
				if ( ! (ammoPosition.x >= (- 0.37F)) )				if ( ! ammoIsUnsupported )ammoIsUnsupported  =  true;
				if ( ! (ammoPosition.x <= (- 0.36F)) )				{
					if ( ammoIsUnsupported )ammoIsUnsupported  =  false;
				}
			}
			// Tilt drag: the angle is the start angle plus 250 per unit of finger rise, clamped to
			// -58..0. From -10, a drop of 0.1 gives -35 and a rise of 0.1 gives 15, clamped to 0.
			// The wheel follows by wheelMultiplier times as much.
			if ( hit.collider.name  ==  "TiltControl" && ! zoomedIn && ! newAmmoOnscreen && ! movingToOtherSide )			{
				if ( ! tiltControlTouched )				{
					tiltControlOriginalPosition  =  hit.point.y;
					tiltControlTouched  =  true;
					currentTiltAngle  =  gunBodyTransform.localEulerAngles.z;
					wheelOffset  =  0;
					// Readings above 9 are wrapped to negative (350 becomes -10) so the sum with
					// the drag offset stays in the clamp range.
					if ( currentTiltAngle  >  9 )currentTiltAngle  -=  360;
					for ( int index = 0; index < tiltExclusionColliders.Length; index++ )tiltExclusionColliders[ index ].active  =  false;
				}
				tiltControlCurrentPosition  =  hit.point.y;
				tiltControlOffset  =  tiltControlCurrentPosition - tiltControlOriginalPosition;
				tiltControlAdjustedOffset  =  currentTiltAngle + tiltControlOffset*250;
				float tiltValue  =  Mathf.Clamp(tiltControlAdjustedOffset, (- 58), 0F);
				Vector3 tiltVector  =  gunBodyTransform.localEulerAngles;
				tiltVector.z = tiltValue;
				gunBodyTransform.localEulerAngles = tiltVector;
				wheelOffset  =  tiltControlOffset*wheelMultiplier*250;
				wheelCalc  =  Mathf.Clamp((wheelCurrentRotation + wheelOffset), (- 789.6F), 0F);
				float wheelClamp  =  wheelCalc;
				Vector3 safewheel_oncoming  =  wheelTransform.eulerAngles;
				safewheel_oncoming.z = wheelClamp;
				wheelTransform.eulerAngles = safewheel_oncoming;
			}
			// Bottom-right quadrant: moving right or up turns the wheel -2, moving left or down
			// turns it +2. x is checked before y, so diagonal moves count only x.
			if ( hit.collider.name  ==  "WheelControlBottomRight" )			{
				if ( ! wheelBottomRightTouched )				{
					originalWheelTouchPosition  =  hit.point;
					wheelBottomRightTouched  =  true;
					wheelBottomLeftTouched  =  false;
				}
				if ( ! (hit.point.x <= originalWheelTouchPosition.x) )				{
					wheelRotationQuotient  =  Mathf.Clamp((wheelRotationQuotient - wheelMovementAmount), (- 789.6F), 0F);
					originalWheelTouchPosition.x  =  hit.point.x;
					UpdateWheel();
				}
				else
				{
					if ( ! (hit.point.x >= originalWheelTouchPosition.x) )					{
						wheelRotationQuotient  =  Mathf.Clamp((wheelRotationQuotient + wheelMovementAmount), (- 789.6F), 0F);
						originalWheelTouchPosition.x  =  hit.point.x;
						UpdateWheel();
					}
					else
					{
						if ( ! (hit.point.y >= originalWheelTouchPosition.y) )						{
							wheelRotationQuotient  =  Mathf.Clamp((wheelRotationQuotient + wheelMovementAmount), (- 789.6F), 0F);
							originalWheelTouchPosition.y  =  hit.point.y;
							UpdateWheel();
						}
						else
						{
							if ( ! (hit.point.y <= originalWheelTouchPosition.y) )							{
								wheelRotationQuotient  =  Mathf.Clamp((wheelRotationQuotient - wheelMovementAmount), (- 789.6F), 0F);
								originalWheelTouchPosition.y  =  hit.point.y;
								UpdateWheel();
							}
						}
					}
				}
			}
			// Bottom-left quadrant: moving right or down turns -2, moving left or up turns +2.
			if ( hit.collider.name  ==  "WheelControlBottomLeft" )			{
				if ( ! wheelBottomLeftTouched )				{
					originalWheelTouchPosition  =  hit.point;
					wheelBottomLeftTouched  =  true;
					wheelBottomRightTouched  =  false;
				}
				if ( ! (hit.point.x <= originalWheelTouchPosition.x) )				{
					wheelRotationQuotient  =  Mathf.Clamp((wheelRotationQuotient - wheelMovementAmount), (- 789.6F), 0F);
					originalWheelTouchPosition.x  =  hit.point.x;
					UpdateWheel();
				}
				else
				{
					if ( ! (hit.point.x >= originalWheelTouchPosition.x) )					{
						wheelRotationQuotient  =  Mathf.Clamp((wheelRotationQuotient + wheelMovementAmount), (- 789.6F), 0F);
						originalWheelTouchPosition.x  =  hit.point.x;
						UpdateWheel();
					}
					else
					{
						if ( ! (hit.point.y >= originalWheelTouchPosition.y) )						{
							wheelRotationQuotient  =  Mathf.Clamp((wheelRotationQuotient - wheelMovementAmount), (- 789.6F), 0F);
							originalWheelTouchPosition.y  =  hit.point.y;
							UpdateWheel();
						}
						else
						{
							if ( ! (hit.point.y <= originalWheelTouchPosition.y) )							{
								wheelRotationQuotient  =  Mathf.Clamp((wheelRotationQuotient + wheelMovementAmount), (- 789.6F), 0F);
								originalWheelTouchPosition.y  =  hit.point.y;
								UpdateWheel();
							}
						}
					}
				}
			}
			// Top-right quadrant: moving left or up turns -2, moving right or down turns +2;
			// touching it also stops camera navigation.
			if ( hit.collider.name  ==  "WheelControlTopRight" )			{
				cameraControlScript.SetNavigate(false);
				if ( ! wheelTopRightTouched )				{
					originalWheelTouchPosition  =  hit.point;
					wheelTopRightTouched  =  true;
					wheelBottomRightTouched  =  false;
					wheelTopLeftTouched  =  false;
				}
				if ( ! (hit.point.x >= originalWheelTouchPosition.x) )				{
					wheelRotationQuotient  =  Mathf.Clamp((wheelRotationQuotient - wheelMovementAmount), (- 789.6F), 0F);
					originalWheelTouchPosition.x  =  hit.point.x;
					UpdateWheel();
				}
				else
				{
					if ( ! (hit.point.x <= originalWheelTouchPosition.x) )					{
						wheelRotationQuotient  =  Mathf.Clamp((wheelRotationQuotient + wheelMovementAmount), (- 789.6F), 0F);
						originalWheelTouchPosition.x  =  hit.point.x;
						UpdateWheel();
					}
					else
					{
						if ( ! (hit.point.y <= originalWheelTouchPosition.y) )						{
							wheelRotationQuotient  =  Mathf.Clamp((wheelRotationQuotient - wheelMovementAmount), (- 789.6F), 0F);
							originalWheelTouchPosition.y  =  hit.point.y;
							UpdateWheel();
						}
						else
						{
							if ( ! (hit.point.y >= originalWheelTouchPosition.y) )							{
								wheelRotationQuotient  =  Mathf.Clamp((wheelRotationQuotient + wheelMovementAmount), (- 789.6F), 0F);
								originalWheelTouchPosition.y  =  hit.point.y;
								UpdateWheel();
							}
						}
					}
				}
			}
			// Top-left quadrant: moving left or down turns -2, moving right or up turns +2;
			// touching it also stops camera navigation.
			if ( hit.collider.name  ==  "WheelControlTopLeft" )			{
				cameraControlScript.SetNavigate(false);
				if ( ! wheelTopLeftTouched )				{
					originalWheelTouchPosition  =  hit.point;
					wheelTopLeftTouched  =  true;
					wheelBottomRightTouched  =  false;
					wheelTopRightTouched  =  false;
				}
				if ( ! (hit.point.x >= originalWheelTouchPosition.x) )				{
					wheelRotationQuotient  =  Mathf.Clamp((wheelRotationQuotient - wheelMovementAmount), (- 789.6F), 0F);
					originalWheelTouchPosition.x  =  hit.point.x;
					UpdateWheel();
				}
				else
				{
					if ( ! (hit.point.x <= originalWheelTouchPosition.x) )					{
						wheelRotationQuotient  =  Mathf.Clamp((wheelRotationQuotient + wheelMovementAmount), (- 789.6F), 0F);
						originalWheelTouchPosition.x  =  hit.point.x;
						UpdateWheel();
					}
					else
					{
						if ( ! (hit.point.y >= originalWheelTouchPosition.y) )						{
							wheelRotationQuotient  =  Mathf.Clamp((wheelRotationQuotient - wheelMovementAmount), (- 789.6F), 0F);
							originalWheelTouchPosition.y  =  hit.point.y;
							UpdateWheel();
						}
						else
						{
							if ( ! (hit.point.y <= originalWheelTouchPosition.y) )							{
								wheelRotationQuotient  =  Mathf.Clamp((wheelRotationQuotient + wheelMovementAmount), (- 789.6F), 0F);
								originalWheelTouchPosition.y  =  hit.point.y;
								UpdateWheel();
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Applies the wheel angle and derives the body tilt from it: a wheel angle of -271.7 gives
	/// -271.7 / 13.5847 = -20 degrees. The committed rotation is then set so a later tilt-handle
	/// drag starts from this angle.
	/// </summary>
	public virtual void UpdateWheel ( )  {
		{
			float wheelZ = Mathf.Clamp(wheelRotationQuotient, (- 789.6F), 0F);
			Vector3 temp  =  wheel.transform.eulerAngles;
			temp.z = wheelZ;
			wheel.transform.eulerAngles = temp;
		}
		{
			float gunBodyZ = Mathf.Clamp((wheelRotationQuotient/wheelMultiplier), (- 58), 0F);
			Vector3 temp  =  gunBodyTransform.localEulerAngles;
			temp.z = gunBodyZ;
			gunBodyTransform.localEulerAngles = temp;
		}
		wheelCurrentRotation  =  Mathf.Clamp(wheelRotationQuotient, (- 789.6F), 0F);
		wheelCalc  =  wheelCurrentRotation;
	}

	/// <summary>
	/// ammoIsLoading and the switched-off crate collider stop a second load; 0.4 s later the crate
	/// is cleared from the screen, 12 rounds are loaded and chambered, and the spent flag is
	/// cleared.
	/// </summary>
	public virtual IEnumerator LoadAmmoShort ( )  {
		ammoIsLoading  =  true;
		gunBody.animation.Play("LoadShort");
		ammoControlCollider.active = false;
		audio.PlayOneShot(reload3);
		yield return new WaitForSeconds(0.4F);
		newAmmoOnscreen  =  false;
		chambered  =  true;
		ammo  =  12;
		chamberedIsSpent  =  false;
		ammoIsLoading  =  false;
	}

	/// <summary>
	/// Hides every frame and then shows the frame indexed by the count, so ammoAmount must be
	/// 0..ammoFrames.Length-1.
	/// </summary>
	public virtual void ShowCorrectAmmo ( int ammoAmount )  {
		for ( int index = 0; index < ammoFrames.Length; index++ )		{
			GameObject thingy  =  ammoFrames[ index ];
			thingy.renderer.enabled = false;
		}
		ammoFrames[ ammoAmount ].renderer.enabled = true;
	}

	/// <summary>
	/// Stores the step for the arrow coroutines. Step 1 places the trigger hint in viewport
	/// coordinates (x 0.246 normal side, 0.745 other side) and fades it in; step 2 fades it out.
	/// </summary>
	public virtual void TutorialStep ( int newStep )  {
		tutorialStep  =  newStep;
		switch ( tutorialStep ) {
			case 1:
				tutorialText.guiTexture.texture  =  tutorialStep1;
				if ( viewNormal )TutorialTrigger.transform.position  =  new Vector3 ( 0.2461736F, 0.4010814F, 1F );
				else
				{
					TutorialTrigger.transform.position  =  new Vector3 ( 0.7452262F, 0.4010814F, 1F );
				}

				if ( isTutorialOn && ! TutorialTrigger.guiTexture.enabled )StartCoroutine_Auto(FadeIn(TutorialTrigger));
				break;
			case 2:
				tutorialText.guiTexture.texture  =  tutorialStep2;
				if ( isTutorialOn && ( TutorialTrigger.guiTexture.enabled ) )StartCoroutine_Auto(FadeOut(TutorialTrigger));
				break;
		}
	}

	/// <summary>
	/// Alpha is set to 0 before enabling so no old alpha flashes. It then rises 0.025 per frame to
	/// 0.5, about 20 frames.
	/// </summary>
	public virtual IEnumerator FadeIn ( GUITexture fadeIn )  {
		{
			Color startColor = fadeIn.color;
			startColor.a = 0F;
			fadeIn.color = startColor;
		}
		fadeIn.guiTexture.enabled = true;
		float alpha  =  0F;
		while ( alpha < 0.5F ) {
			Color stepColor = fadeIn.color;
			stepColor.a = alpha;
			fadeIn.color = stepColor;
			yield return null;
			alpha +=  0.025F;
		}
		{
			Color endColor = fadeIn.color;
			endColor.a = 0.5F;
			fadeIn.color = endColor;
		}
	}

	/// <summary>
	/// Fades from 0.5 to 0 in about 20 frames, disables the texture, then sets alpha back to 0.5 so
	/// a direct re-enable shows it at full hint strength.
	/// </summary>
	public virtual IEnumerator FadeOut ( GUITexture fadeOut )  {
		float alpha  =  0.5F;
		while ( alpha > 0 ) {
			Color stepColor = fadeOut.color;
			stepColor.a = alpha;
			fadeOut.color = stepColor;
			yield return null;
			alpha -=  0.025F;
		}
		fadeOut.guiTexture.enabled = false;
		{
			Color endColor = fadeOut.color;
			endColor.a = 0.5F;
			fadeOut.color = endColor;
		}
	}

	/// <summary>
	/// Finds the camera control and muzzle animation components used throughout, and hides the
	/// muzzle flash until Flash shows it.
	/// </summary>
	public virtual void Main ( )  {
		cameraControlScript  =  ((AZP57mmCameraControl)(mainCamera.GetComponent(typeof(AZP57mmCameraControl))));
		newMuzzleAnimationScript  =  ((AnimatedTextureUV)(newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV))));
		newMuzzleFlash.active = false;
	}
}
