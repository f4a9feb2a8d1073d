/*
 * Runs a touch-driven gun simulator scene in Unity: Awake binds GUI objects and menu textures,
 * Start sets physics, time and camera defaults, and Update turns each press, hold and release into
 * hit tests on GUI textures or raycasts against named colliders. Shots go through FireFromButton,
 * CheckColliders or CheckAutoFire into FireGun, which starts the projectile, shell and flash
 * routines, while a short firing lock and a pair of tap counters decide whether a held trigger
 * keeps firing. FixedUpdate reads the accelerometer, firing or bumping on a sharp shake, or in
 * sights view steering a camera target. Coroutines animate zoom, side switching, sights view,
 * tutorial hints and fades, and flags such as isBusy, isFiring, movingToOtherSide and
 * movingToSightsView stop overlapping runs. slowMoFactor is shared by many timed steps so their
 * pace holds in real time during slow motion.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Mk38Constructor : MonoBehaviour
{
	public GameObject gunBody;
	public GameObject gunBack;
	public GameObject gunFront;
	public GameObject tripod;
	public	GameObject tiltControlCollider;
	public	GameObject triggerControlCollider;
	public	GameObject shellEjectParent;

	public	GameObject physicsShellPrefab;
	public	GameObject physicsShellPrefab2;
	public	GameObject physicsShellPrefab3;
	public GameObject newMuzzleFlash;
	public GameObject gunRotater;

	public GameObject ammoControlCollider;
	public	GameObject lidControlCollider;
	public GameObject tripodColliders;
	public	GameObject gunBodyColliders;
	public bool useRecoil;

	public GameObject angleFloorCollider;
	public GameObject gunCollider;

	public GameObject rigidBricks;
	public	GameObject FireGrenadePrefab;
	public Transform fireGrenadeParent;
	public Transform ejectShellParent;
	public bool grenadeLaunched;
	public bool followingGrenade;
	public	bool cameraHasFollowed;
	public GameObject followIndicator;
	public Texture2D followYES;
	public Texture2D followNO;
	public float grenadeFollowOffset;

	public	float lidControlColliderReturnPosition;
	public	float lidControlColliderLowPosition;
	public	Camera mainCamera;
	/// <summary>
	/// Screen position of the latest press, set on mouse-down in Update; every GUI hit test in the
	/// Check methods uses it, not the live pointer.
	/// </summary>
	private Vector3 fingerPos;
	/// <summary>
	/// Stays false until the first mouse release after the scene starts; until then Update ignores
	/// presses, holds, Escape and Menu.
	/// </summary>
	public bool firstTouch;

	public GameObject otherSideGUI;
	public GameObject topMenuGUI;

	public GameObject ADSGUIButton;
	public GameObject CALGUIButton;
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

	public	GameObject GUIControlCloseMenu;
	public	GameObject GUIControlReload;
	public	GameObject GUIControlSelectGun;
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
	/// Current tutorial stage; TutorialStep writes it, and the arrow coroutines keep looping only
	/// while it stays at their stage (1 or 8 horizontal, 4 or 5 vertical).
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
	private int downX;
	private int downY;
	private int upX;
	private int upY;
	private int mouseX;
	private int mouseY;
	private float touch1;
	private float touch2;
	private float touch3;
	/// <summary>
	/// Rate used by the sights-view camera moves as Time.deltaTime * smoothing in Lerp; at 60
	/// frames per second, 25 gives a fraction of about 0.42 per step.
	/// </summary>
	public float smoothing = 25;

	public GUITexture calibrateGUI;
	public GameObject sightsView;
	public bool sightsViewActive;
	public Vector3 sightsViewCameraPosition = Vector3.zero;
	/// <summary>
	/// Accelerometer offset added to each live reading in sights view; ToggleSightsView and
	/// Calibrate set it so the tilt held at that moment reads as rest.
	/// </summary>
	public Vector3 sightsCalibrationVector;
	public GameObject cameraTarget;
	public Transform cameraTargetTransform;

	public float objspeed = 10.0f;
	public bool movingToSightsView;
	public Vector3 cameraTargetReturnPosition;
	public Vector3 sightsViewBoltOffset;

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

	/// <summary>
	/// True from a press on the fire button or trigger collider until the next release;
	/// CheckAutoFire fires again only while it holds.
	/// </summary>
	public bool triggerHeldDown;
	/// <summary>
	/// True for 0.11 s after each release; while set, a new press does not refresh
	/// currentTapReference, so a quick re-tap does not start the auto-fire chain.
	/// </summary>
	public bool autoFireHold;
	public bool ammoIsLoading;

	public bool isSettingsMenu;
	public bool isAccessoriesMenu;

	public bool isSwiping;
	public bool isFiring;
	/// <summary>
	/// Set by ToggleSettings for one frame; firing, reloading and opening settings all wait on it.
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

	/// <summary>
	/// True for the front view, false after ToggleOtherSide switches sides; decides camera yaw,
	/// muzzle pose and which gun renderers show.
	/// </summary>
	public	bool viewNormal = true;
	/// <summary>
	/// Camera z offset from originalCameraPosition that Update eases toward: 0 in front, 3.35 on
	/// the other side, 1.72 during the switch.
	/// </summary>
	public float viewDifferentOffset;
	/// <summary>
	/// Extra camera height during a side switch (0.175), zero once settled.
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
	/// When true, the next strong shake in FixedUpdate runs Bump instead of firing, and clears this
	/// flag.
	/// </summary>
	public bool needsBump;
	/// <summary>
	/// Chooses the BumpToplock clip in Bump; cleared when the slide is released.
	/// </summary>
	public bool topLock;

	//	Tilt Control - The rear piece of the gun body
	public bool tiltControlTouched;
	public float tiltControlOriginalPosition;
	public float tiltControlCurrentPosition;
	public float tiltControlOffset;
	public float tiltControlAdjustedOffset;
	public bool tiltSliding;

	//	Lid Control - The part that closes over the ammo
	public bool lidControlTouched;
	public Vector2 lidControlOriginalPosition;
	public Vector2 lidControlCurrentPosition;
	public bool lidOpen;

	//	Ammo Control - Controls the ammobox
	public bool ammoControlTouched;
	public float ammoControlOriginalPosition;
	public float ammoControlCurrentPosition;
	public bool ammoAttached			= true;
	public float ammoControlOffset;
	public float ammoControlAdjustedOffset;
	public float ammoCrateReturnPosition;
	public bool ammoOnscreen			= true;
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
	public float ammoChainLoadingPosition	= -0.1547f;
	public float ammoChainLoadedPosition	= -0.5932f;
	public bool ammoNeedsGuiding;

	public	Vector3 muzzlePositionViewNormal	= new Vector3(2.88f, 1.511f, -0.1599f);
	public	Vector3 muzzlePositionOtherSide	= new Vector3(-8.522f, 0.4283f, -0.04524f);
	public	Vector3 muzzleRotationViewNormal	= Vector3.zero;
	public	Vector3 muzzleRotationOtherSide	= new Vector3(7.46f, 13.5f, 331);

	public bool newAmmoTouchedOnce;

	//	Ejecting Shell and Bullets
	public float rotationMultiplier			= 5;
	public float ejectionSpeed				= 5;
	public float randomEjectOffset			= 3.0f;
	public float ejectionBooster			= 1;
	public float randomEjectRotationOffset	= 0.5f;
	public float bulletMoveDistance			= 0.011f;
	public float moveSmoothing				= 25;

	public Vector3 ejectionParentNormalRotation	= new Vector3(0, 270, 0);
	public Vector3 ejectionParentAngleRotation	= new Vector3(342, 320, 0);

	//	Ammo Management
	public int ammo							= 6;
	public int zoomDirection;
	public int zoomPivot;

	/// <summary>
	/// Counts mouse releases. A press copies it into currentTapReference, and each pending
	/// ConstantFireTimer fires again only if no release has changed it since.
	/// </summary>
	public int triggerTapReference;
	public int currentTapReference;
	public int ejectShellReference			= 1;
	public int ejectBulletReference			= 1;

	public float slideOffset;
	public float slideCalc;
	public float slideReturnPosition;
	public Vector3 slideReturnLocalPosition;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	/// <summary>
	/// 1 at normal speed, 0.25 in slow motion. Lerp rates are divided by it and many waits
	/// multiplied by it, which cancels Time.timeScale: at 0.25, WaitForSeconds(0.016 * 0.25) still
	/// lasts 0.016 real seconds.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration			= 0;

	/// <summary>
	/// Running low-pass values of the three accelerometer axes, kept across FixedUpdate steps;
	/// subtracting them from a reading leaves only sudden motion.
	/// </summary>
	public float myAccelerometer1			= 0;
	public float myAccelerometer2			= 0;
	public float myAccelerometer3			= 0;
	/// <summary>
	/// Time of the last shake response; shakes within 0.5 s of it are ignored.
	/// </summary>
	public float lastTime					= 0;
	public float topLockOffset				= 0;

	public	float animationFrameTime;

	public Vector3 originalCameraPosition;

	//	Script References
	public Mk38CameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;

	public Transform gunBodyTransform;
	public float speed						= 5f;
	public Vector3 swipeVector				= Vector3.zero;
	public float deceleration				= 0.8f;

	/// <summary>
	/// Pools of audio sources used in turn by Flash and EjectShell so a new shot or shell sound
	/// does not cut off the one before; each pool needs at least one entry.
	/// </summary>
	public AudioSource[] soundMaker;
	public AudioSource[] shellSoundMaker;
	private int soundEmitter;
	private int shellSoundEmitter;

	/// <summary>
	/// Pausing sets the session continuation window and ends the analytics session; resuming starts
	/// a new one.
	/// </summary>
	virtual public void OnApplicationPause(bool paused)
	{
		if (paused == true)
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
	/// Binds the scene's GUI objects by hierarchy path and loads menu textures from a Resources
	/// folder. Each path must exist and be active when Awake runs, or the field stays null and the
	/// first later access to its guiTexture throws.
	/// </summary>
	virtual public void Awake()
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

	/// <summary>
	/// Sets global physics and time values, restores the saved thumbstick direction, and records
	/// the camera baselines that later camera moves return to.
	/// </summary>
	virtual public void Start ()
	{
		Time.fixedDeltaTime = 0.02f;
		// Time.fixedDeltaTime and Physics.gravity are global, so these values hold for every
		// rigidbody in the scene, including shells and projectiles; gravity here is about a tenth
		// of the usual 9.81.
		Physics.gravity = new Vector3(0, -1, 0);

		Screen.orientation = ScreenOrientation.LandscapeLeft;

		// Baselines for Update's camera easing, ReturnCamera, MoveCameraFromSightsView and
		// sights-view recentring; taken once, so later camera moves do not change them.
		originalCameraPosition = mainCamera.transform.position;
		cameraTargetReturnPosition = cameraTargetTransform.localPosition;

		slowMoGUI.guiTexture.texture = fastMo2DTexture;

		ammo = 6;
		unlimitedAmmo = false;

		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;

		// Runs after a 0.2 s delay, so the values it writes are not yet set while Start and the
		// first frames run.
		StartCoroutine(cacheReturnPosition());

		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;

		// GetFloat returns 0 when the key was never saved, so only a stored -1 gives inverted
		// control; 0 and 1 both give regular.
		float dir = PlayerPrefs.GetFloat("thumbstickDirection");

		if (dir == -1)
		{
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
			regularThumbstick = false;
		}

		else
		{
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
			regularThumbstick = true;
		}

		// Parenting the muzzle flash and shell ejector to the gun body makes them follow its tilt;
		// gunRotater's transform is the one the tilt code rotates.
		newMuzzleFlash.transform.parent = gunBody.transform;
		shellEjectParent.transform.parent = gunBody.transform;
		gunBodyTransform = gunRotater.transform;
		Time.timeScale = 1;
		slowMoFactor = 1;
		chambered = true;

	}

	/// <summary>
	/// After 0.2 scaled seconds writes fixed lid and crate positions and captures the ejector's
	/// current local rotation as its front-view rotation, replacing the inspector default;
	/// ToggleOtherSide restores that value when returning to the front.
	/// </summary>
	public virtual IEnumerator cacheReturnPosition(){
		yield return new WaitForSeconds(0.2f);
		lidControlColliderReturnPosition = -11.77f;
		lidControlColliderLowPosition = -11.8f;

		newAmmoCrateReturnPositionX = -3.32f;
		newAmmoCrateReturnPosition = -1.62f;
		ejectionParentNormalRotation = shellEjectParent.transform.localEulerAngles;
	}

	/// <summary>
	/// Outside sights view, detects a sharp shake from the accelerometer; in sights view, once the
	/// entry move has finished, steers the camera target by tilt.
	/// </summary>
	virtual public void FixedUpdate ()
	{
		if(!sightsViewActive)
		{
			// Exponential low-pass with weight 0.1 per step; subtracting it below leaves the
			// sudden part. Example: resting x = 0 then a jolt reads 2.5, the filter moves to 0.25
			// and the difference is 2.25.
			myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
			myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
			myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;

			float accelerometerInput = Input.acceleration.x - myAccelerometer1;
			float accelerometerInput2 = Input.acceleration.y - myAccelerometer2;
			float accelerometerInput3 = Input.acceleration.z - myAccelerometer3;

			float accMagnitude = Mathf.Sqrt((accelerometerInput * accelerometerInput) + (accelerometerInput2 * accelerometerInput2) + (accelerometerInput3 * accelerometerInput3));

			// Threshold 2.2 on the magnitude of that difference, at most once per 0.5 s. In the
			// example above 2.25 passes; a jolt to 2.0 gives 1.8 and does not.
			if(accMagnitude >= 2.2f && Time.time > lastTime + 0.5f)
			{

				// needsBump takes priority: when set, the shake refills through Bump rather than
				// firing.
				if(!needsBump && !isFiring && !isBusy)
				{
					FireFromButton();
				}

				if(needsBump)
				{
					needsBump = false;
					StartCoroutine(Bump());
				}

				lastTime = Time.time;
			}
		}
		else if(!movingToSightsView)
		{
			//	If you have moved the gun outside of the ADS
			Vector3 dir = Vector3.zero;
			// Calibration is added before mapping, so at the tilt held on entry x and y cancel to
			// zero and the target holds still.
			Vector3 dirTemp = Input.acceleration;

			dirTemp = sightsCalibrationVector + dirTemp;
			dir.x = 0;

			// Device x tilt moves the target vertically with its sign reversed, and device y moves
			// it along local z.
			dir.y = -dirTemp.x;
			dir.z = dirTemp.y;

			// normalize input if it exceeds 1 in length
			if (dir.sqrMagnitude > 1)
				dir.Normalize();

			// Make it move 10 meters per second instead of 10 meters per frame...
			dir *= Time.fixedDeltaTime;
			// Move object
			cameraTargetTransform.Translate(dir * objspeed);

			// After Translate, local z is clamped to [-1.47, 0.6] and y to [-0.3, 0.8]. Example: a
			// 0.1 x offset gives dir.y = -0.1, times 0.02 and objspeed 10, a move of 0.02 down per
			// step.
			float temp = Mathf.Clamp(cameraTargetTransform.localPosition.z, -1.47f, 0.6f);

			Vector3 tempPos = cameraTargetTransform.localPosition;
			tempPos.z = temp;
			cameraTargetTransform.localPosition = tempPos;

			temp = Mathf.Clamp(cameraTargetTransform.localPosition.y, -0.3f, 0.8f);

			tempPos = cameraTargetTransform.localPosition;
			tempPos.y = temp;
			cameraTargetTransform.localPosition = tempPos;

			// Only the camera's rotation is set here; its position comes from
			// MoveCameraToSightsView, and Update leaves it alone in sights view.
			cameraTransform.LookAt(cameraTargetTransform);
		}
	}

	/// <summary>
	/// Eases the camera toward its view-dependent rest pose each frame, returns the tilted gun body
	/// to level, then routes input: presses to the Check methods, releases to slide and trigger
	/// cleanup, holds to SlideTouch.
	/// </summary>
	virtual public void Update ()
	{
		if (!sightsViewActive)
		{
			if (zoomedIn == false)
			{
				// If you're zoomed out
				if (zoomedOut == false)
				{
					//if zoomed out means the slow zoom out from the zoom in effect

					if(mainCamera.transform.position != originalCameraPosition + (new Vector3(grenadeFollowOffset, 0, viewDifferentOffset))
						&& silenced == false && knifeActive == false)
					{
						// Speed is divided by slowMoFactor so the ease keeps real-time pace: at
						// 0.25, Time.deltaTime is a quarter as large and the division restores it.
						// The target adds the follow and side offsets; this step is skipped while
						// silenced or knifeActive.
						cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + (new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset)), (Time.deltaTime * 25) / slowMoFactor);
					}

					if (tiltControlTouched == false)
					{
						// localEulerAngles.z lies in [0, 360), so a tilt of -15 reads 345. Values
						// above 250 are eased up to 360, the same as 0, and the rest down to 0, so
						// the gun levels the short way.
						float currentTilt = gunBodyTransform.localEulerAngles.z;

						if (gunBodyTransform.localEulerAngles.z != 0)
						{

							if (Mathf.Abs(currentTilt) > 0.05f)
							{
								if (currentTilt > 250.0f)
								{
									float newPosition = Mathf.Lerp(currentTilt, 360, (Time.deltaTime * 15) / slowMoFactor);
									Vector3 temp = gunBodyTransform.localEulerAngles;
									temp.z = newPosition;
									gunBodyTransform.localEulerAngles = temp;
								}
								else
								{
									float newPosition = Mathf.Lerp(currentTilt, 0, (Time.deltaTime * 15) / slowMoFactor);
									Vector3 temp = gunBodyTransform.localEulerAngles;
									temp.z = newPosition;
									gunBodyTransform.localEulerAngles = temp;
								}
							}
							else
							{
								// Once the tilt is under 0.05 degrees it snaps to exactly zero.
								int tilt = 0;
								Vector3 temp = gunBodyTransform.localEulerAngles;
								temp.z = tilt;
								gunBodyTransform.localEulerAngles = temp;
							}

						}

					}
				}

				// Else, if you are zoomedOut (or not zoomed in aka where the return to originalCameraPosition is at)
				else
				{
					// Zoomed-out pose uses a fixed x offset of 0.23 instead of the follow offset.
					if(mainCamera.transform.position != originalCameraPosition + (new Vector3(0.23f, 0, viewDifferentOffset)))
					{
						cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + (new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset)), (Time.deltaTime * 25) / slowMoFactor);
					}
				}
			}

			//	If you're zoomed in
			else
			{
				// Zoomed in, only z is eased, so x and y set elsewhere stay put.
				if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
				{
					float newPositionZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, (Time.deltaTime * 25) / slowMoFactor);
					Vector3 newCameraPosition = cameraTransform.position;
					newCameraPosition.z = newPositionZ;
					cameraTransform.position = newCameraPosition;
				}
			}
		}

		// Time.timeScale and fixedDeltaTime are global and persist across scene loads, so they are
		// reset first; the target scene name goes under LoadLevel and the Loading scene opens.
		if (Input.GetKeyUp(KeyCode.Escape) && firstTouch == true)
		{
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}

		if (Input.GetKeyUp(KeyCode.Menu) && firstTouch == true)
		{
			audio.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
		}

		// Each Check tests fingerPos on its own, so a press over overlapping areas can trigger
		// more than one of them.
		if (Input.GetMouseButtonDown(0) && firstTouch == true) {
			downX = ((int)Input.mousePosition.x);
			downY = ((int)Input.mousePosition.y);
			fingerPos = Input.mousePosition;

			if(isSettingsMenu == false){

				CheckTutorial();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				CheckFollowMode();
				CheckColliders();
				CheckSightsView();

				if(sightsViewActive == false){
					CheckOtherSide();
				}
			}

			else
			{
				// CheckCloseSettings runs before CheckSettings here; the ToggleSettings it starts
				// sets isBusy at once, which stops CheckSettings reopening the panel on the same
				// tap.
				if(isAccessoriesMenu == true)
				{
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
		}

		if (Input.GetMouseButtonUp(0) && firstTouch == true) {
			// Each release bumps the tap counter, which ends any auto-fire chain begun by the last
			// press, and opens the 0.11 s window of AutoFireHold.
			triggerTapReference++;
			triggerHeldDown = false;
			StartCoroutine(AutoFireHold());
			upX = ((int)Input.mousePosition.x);
			upY = ((int)Input.mousePosition.y);

			if(isSettingsMenu == false)
			{

				if(userSliding)
				{
					// Release volume scales with how far the slide was pulled: slideCalc of -0.04
					// gives 0.04 / 0.08 = 0.5, and anything past -0.08 plays at full volume.
					float slideTemp = -slideCalc;
					slideTemp = Mathf.Clamp(slideTemp,0,0.08f);
					slideTemp = slideTemp/0.08f;
					userSliding = false;
					audio.PlayOneShot(letGo, slideTemp);
					topLock = false;
					topLockOffset = 0;

					// Only a pull that reached the hammer point rechambers: with rounds left the
					// gun is chambered, at zero it is not.
					if(hammerSoundHasTriggered == true)
					{
						if(ammo == 0)
						{
							chambered = false;
						}

						if(ammo > 0)
						{
							chambered = true;
						}
					}

					hammerSoundHasTriggered = false;
				}

				// Clearing tiltControlTouched lets Update ease the gun body back to level, and the
				// next tilt touch takes a new origin.
				triggerOffsetCalc = false;
				triggerPulledBack = false;
				tiltControlTouched = false;
			}
		}

		else if(Input.GetMouseButtonUp(0) && firstTouch == false)
		{
			firstTouch = true;
		}

		if (Input.GetMouseButton(0) && firstTouch == true) {
			mouseX = ((int)Input.mousePosition.x);
			mouseY = ((int)Input.mousePosition.y);
			if(isSettingsMenu == false)
			{
				SlideTouch();
			}
		}

	}

	/// <summary>
	/// zooming blocks a second Zoom while the field-of-view steps of the first are still running.
	/// </summary>
	virtual public void CheckZoom()
	{
		if (GUIZoomButton.guiTexture.HitTest(fingerPos) && zooming == false)
		{
			StartCoroutine(Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Resets time scale before opening the Loading scene with GunSelection3 stored under
	/// LoadLevel; the fixed step set here is 0.033.
	/// </summary>
	virtual public void CheckBackToGunSelection()
	{
		if(GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			Time.fixedDeltaTime = 0.033f;
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}
	/// <summary>
	/// Toggles field of view in nine 1-degree steps, one every 0.016 real seconds since the wait is
	/// scaled by slowMoFactor, then settles exactly: zoom out runs 9 to 17 and ends at 18.25, zoom
	/// in runs 18.2 down to 10.2 and ends at 9.175. zooming stays true throughout.
	/// </summary>
	virtual public IEnumerator Zoom()
	{

		if (zoomedIn == true)
		{
			zooming = true;
			zoomedIn = false;
			cameraControlScript.zoomedIn = false;

			// Leaving zoom hides the touch pad GUI unless silenced or knifeActive, in which case
			// it is flashed instead.
			if(silenced == false && knifeActive == false){
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
			}
			else{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			}

			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;

			for (float i = 9; i < 18; i += 1f)
			{
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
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

			for (float i = 18.2f; i > 10; i -= 1f)
			{

				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}

			mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}


	}

	virtual public void CheckSlowMo()
	{
		if(slowMoGUI.guiTexture.HitTest(fingerPos))
		{
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Toggles slow motion by changing Time.timeScale, slowMoFactor, the touch pad factor, camera
	/// control speed, muzzle animation flag, audio pitch and fixed step together. Normal: scale 1,
	/// step 0.02; slow: scale 0.25, step 0.016.
	/// </summary>
	virtual public void SlowMo()
	{
		if(isSlowMo)
		{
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
			Time.fixedDeltaTime = 0.02f;
		}

		else
		{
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

	virtual public void CheckLimitedAmmo()
	{
		if(unlimitedAmmoGUI.guiTexture.HitTest(fingerPos))
		{
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Switching to unlimited also refills to 6 and chambers the gun; switching back leaves ammo as
	/// it is.
	/// </summary>
	virtual public void LimitAmmo()
	{
		if(unlimitedAmmo)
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
			ammo = 6;
			chambered = true;
		}
	}

	virtual public void CheckThumbstick()
	{
		if(thumbstickControlGUI.guiTexture.HitTest(fingerPos))
		{
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Saves the choice under thumbstickDirection, which Start reads on the next load.
	/// </summary>
	virtual public void SetThumbstick()
	{
		if(regularThumbstick)
		{
			audio.PlayOneShot(menuSound1);

			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1);
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		}

		else
		{
			audio.PlayOneShot(menuSound2);

			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1);
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
		}
	}

	virtual public void CheckAccessories()
	{
	}

	/// <summary>
	/// Hides the settings controls and shows the accessories panel; isAccessoriesMenu makes Update
	/// send presses to the accessories checks.
	/// </summary>
	virtual public void ChooseAccessories()
	{
		isAccessoriesMenu = true;
		audio.PlayOneShot(menuSound2);

		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;

		accessoriesMenuGUI.guiTexture.enabled = true;

	}

	virtual public void CheckFollowMode()
	{
		if(followIndicator.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine(ToggleFollowMode());
		}
	}

	/// <summary>
	/// Turning follow off resets camera yaw to the side's rest angle (0 front, 180 other side) and
	/// removes fired projectiles; if the camera had followed a shot, it also strips every Rigidbody
	/// under rigidBricks and plays Rebuild. Turning it on moves the camera at once only if a shot
	/// went off within the last second and the view is not zoomed.
	/// </summary>
	virtual public IEnumerator ToggleFollowMode()
	{
		if(followingGrenade)
		{
			followingGrenade = false;
			grenadeFollowOffset = 0;

			if(cameraHasFollowed == true)
			{

				Component[] allRigidBodies = rigidBricks.GetComponentsInChildren(typeof(Rigidbody));
				for(int i = 0; i < allRigidBodies.Length; i++)
				{
					Destroy((Rigidbody)allRigidBodies[i]);
				}

				rigidBricks.animation.Play("Rebuild");

			}

			cameraHasFollowed = false;
			followIndicator.guiTexture.texture = followNO;

			if(viewNormal)
			{
				int tempYRotation = 0;
				Vector3 tempRotation = mainCamera.transform.localEulerAngles;
				tempRotation.y = tempYRotation;
				mainCamera.transform.localEulerAngles = tempRotation;
			}

			else
			{
				int tempYRotation = 180;
				Vector3 tempRotation = mainCamera.transform.localEulerAngles;
				tempRotation.y = tempYRotation;
				mainCamera.transform.localEulerAngles = tempRotation;
			}

			audio.PlayOneShot(menuSound1);

			// Each pass destroys at most one child named BoltFree(Clone) and waits a frame; the
			// loop bound is the child count read on each pass.
			for(int i = 0; i < fireGrenadeParent.transform.childCount; i++)
			{
				Transform FireGrenadeTransform = fireGrenadeParent.transform.Find("BoltFree(Clone)");

				if(FireGrenadeTransform)
				{
					Destroy(FireGrenadeTransform.gameObject);
				}
				yield return null;
			}

		}

		else
		{
			followingGrenade= true;
			followIndicator.guiTexture.texture = followYES;

			if(followingGrenade == true && zoomedIn == false && grenadeLaunched == true)
			{

				cameraHasFollowed = true;
				if(viewNormal)
				{
					grenadeFollowOffset = 1.188f;
					int tempYRotation = 58;
					Vector3 tempRotation = mainCamera.transform.localEulerAngles;
					tempRotation.y = tempYRotation;
					mainCamera.transform.localEulerAngles = tempRotation;
				}

				else
				{
					grenadeFollowOffset = 1.188f;
					int tempYRotation = 120;
					Vector3 tempRotation = mainCamera.transform.localEulerAngles;
					tempRotation.y = tempYRotation;
					mainCamera.transform.localEulerAngles = tempRotation;
				}

			}

			audio.PlayOneShot(menuSound2);
		}
	}

	/// <summary>
	/// Eases the camera toward originalCameraPosition over 31 steps of 0.016 real seconds; the lerp
	/// rate here is not divided by slowMoFactor.
	/// </summary>
	virtual public IEnumerator ReturnCamera()
	{
		for (int i = 1; i < 32; i++)
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, (Time.deltaTime * 25));
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
	}

	virtual public void CheckOtherSide()
	{
		if(otherSideGUI.guiTexture.HitTest(fingerPos) && movingToOtherSide == false && movingToSightsView == false)
		{
			StartCoroutine(ToggleOtherSide());
		}
	}

	/// <summary>
	/// Switches views in two stages. It first sets halfway offsets (1.72 back, 0.175 up) so Update
	/// eases the camera there, then after 0.25 real seconds swaps renderers, ejector rotation,
	/// shell boost, muzzle pose and colliders and sets yaw and the final offset. movingToOtherSide
	/// stays true until 0.2 scaled seconds later, blocking another switch.
	/// </summary>
	virtual public IEnumerator ToggleOtherSide()
	{
		movingToOtherSide = true;
		if (viewNormal)
		{
			viewNormal = false;

			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;

			yield return new WaitForSeconds(0.25f * slowMoFactor);

			gunFront.renderer.enabled = false;
			gunBack.renderer.enabled = true;
			tripod.renderer.enabled = false;
			shellEjectParent.transform.localEulerAngles = ejectionParentAngleRotation;
			// Shells on this side are pushed 1.75 times as hard; EjectShell multiplies both force
			// and torque range by this.
			ejectionBooster = 1.75f;

			newMuzzleFlash.transform.localPosition = muzzlePositionOtherSide;
			newMuzzleFlash.transform.localEulerAngles = muzzleRotationOtherSide;

			angleFloorCollider.active = true;
			gunCollider.active = false;

			if(isTutorialOn){
				TutorialStep(tutorialStep);
			}

			// If the camera is following shots, it keeps the follow yaw for this side (120 here,
			// 58 in front) and the follow offset.
			if(cameraHasFollowed == false)
			{
				int tempYRotation = 180;
				Vector3 tempRotation = mainCamera.transform.localEulerAngles;
				tempRotation.y = tempYRotation;
				mainCamera.transform.localEulerAngles = tempRotation;
			}
			else
			{
				int tempYRotation = 120;
				Vector3 tempRotation = mainCamera.transform.localEulerAngles;
				tempRotation.y = tempYRotation;
				mainCamera.transform.localEulerAngles = tempRotation;
				grenadeFollowOffset = 1.188f;
			}

			viewDifferentOffset = 3.35f;
			viewHeightJumpOffset = 0;

			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}

		else
		{
			viewNormal = true;

			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;

			yield return new WaitForSeconds(0.25f * slowMoFactor);

			gunFront.renderer.enabled = true;
			gunBack.renderer.enabled = false;
			tripod.renderer.enabled = true;
			shellEjectParent.transform.localEulerAngles = ejectionParentNormalRotation;
			ejectionBooster = 1;

			newMuzzleFlash.transform.localPosition = muzzlePositionViewNormal;
			newMuzzleFlash.transform.localEulerAngles = muzzleRotationViewNormal;

			angleFloorCollider.active =	false ;
			gunCollider.active = true;

			if(isTutorialOn){
				TutorialStep(tutorialStep);
			}

			if(cameraHasFollowed == false)
			{
				int tempYRotation = 0;
				Vector3 tempRotation = mainCamera.transform.localEulerAngles;
				tempRotation.y = tempYRotation;
				mainCamera.transform.localEulerAngles = tempRotation;
			}

			else
			{
				int tempYRotation = 58;
				Vector3 tempRotation = mainCamera.transform.localEulerAngles;
				tempRotation.y = tempYRotation;
				mainCamera.transform.localEulerAngles = tempRotation;
				grenadeFollowOffset = 1.188f;
			}

			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}

	}

	virtual public void CheckSettings()
	{
		if(GUISettingsButton.guiTexture.HitTest(fingerPos) && isSettingsMenu== false && isBusy == false)
		{
			StartCoroutine(ToggleSettings());
		}
	}

	/// <summary>
	/// Opens or closes the settings panel and swaps which GUI textures show. isBusy is set before
	/// any change and cleared a frame later, so a tap handled on the same frame can neither fire
	/// nor toggle again. Opening with the tutorial on turns the tutorial off.
	/// </summary>
	virtual public IEnumerator ToggleSettings()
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
			isAccessoriesMenu = false;
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled = true;
			accessoriesMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;
			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;

			if(isTutorialOn){
				ToggleTutorialObjects();

			}

		}

		yield return null;
		isBusy = false;
	}

	virtual public void CheckCloseSettings()
	{
		// Closes when the press lands outside the panel and outside the select-gun control while
		// the menu is open, or on the close control at any time.
		if((settingsMenuGUI.guiTexture.HitTest(fingerPos) == false && isSettingsMenu == true && GUIControlSelectGun.guiTexture.HitTest(fingerPos) == false)
		   || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine(ToggleSettings());
		}
	}

	virtual public void CheckTutorial()
	{
		if(GUITutorialButton.guiTexture.HitTest(fingerPos))
		{
			ToggleTutorialObjects();
		}
	}

	/// <summary>
	/// Turning on first leaves slow motion and zoom, each by calling its toggle once, then shows
	/// the text and runs the current step. Turning off hides text and arrows and fades out any
	/// highlight still shown.
	/// </summary>
	virtual public void ToggleTutorialObjects(){
		if(isTutorialOn == false)
		{
			if(isSlowMo == true){
				SlowMo();
			}

			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.guiTexture.enabled = true;

			if(zoomedIn == true)
			{
				StartCoroutine(Zoom());
			}

			TutorialStep(tutorialStep);
		}

		else
		{
			isTutorialOn = false;
			tutorialText.guiTexture.enabled = false;
			TutorialArrow.guiTexture.enabled = false;
			TutorialArrowVertical.guiTexture.enabled = false;
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;

			if(TutorialTrigger.guiTexture.enabled == true)
			{
				StartCoroutine(FadeOut(TutorialTrigger));
			}

			if(TutorialSlide.guiTexture.enabled == true)
			{
				StartCoroutine(FadeOut(TutorialSlide));
			}
		}
	}

	/// <summary>
	/// Recentres the aim target and re-zeroes only the x axis to the current tilt; y keeps the
	/// value set on entering sights view.
	/// </summary>
	virtual public void Calibrate()
	{
		audio.PlayOneShot(menuSound1);

		Vector3 temp = Input.acceleration;
		cameraTargetTransform.localPosition = cameraTargetReturnPosition;

		sightsCalibrationVector.x = -temp.x;
	}

	virtual public void CheckSightsView()
	{
		// Calibrate and the sights toggle are both unavailable while the camera is following a
		// shot.
		if(CALGUIButton.guiTexture.HitTest(fingerPos) && cameraHasFollowed == false && sightsViewActive == true)
		{
			Calibrate();
		}

		if(ADSGUIButton.guiTexture.HitTest(fingerPos) && cameraHasFollowed == false && movingToSightsView == false)
		{
			ToggleSightsView();
		}
	}

	/// <summary>
	/// Leaving restores the front view (viewNormal true, offset 0) whichever side it was entered
	/// from, and starts the move back. Entering recentres the target, stores the calibration,
	/// starts the move in and hides the gun models so only the sights model shows.
	/// </summary>
	virtual public void ToggleSightsView()
	{
		if(sightsViewActive)
		{
			sightsViewActive = false;
			otherSideGUI.guiTexture.enabled = true;
			calibrateGUI.guiTexture.enabled =false;

			cameraControlScript.sightsViewActive = false;

			viewNormal = true;
			viewDifferentOffset = 0;
			gunFront.renderer.enabled = true;
			tripod.renderer.enabled = true;

			sightsView.renderer.enabled = false;


			StartCoroutine(MoveCameraFromSightsView());

			gunFront.renderer.enabled = true;

		}

		else
		{
			sightsViewActive = true;
			otherSideGUI.guiTexture.enabled = false;
			calibrateGUI.guiTexture.enabled =true;

			cameraTargetTransform.localPosition = cameraTargetReturnPosition;

			cameraControlScript.sightsViewActive = true;

			// x and y are stored negated, so when FixedUpdate adds the live reading, the tilt
			// held at entry gives zero.
			sightsCalibrationVector = Input.acceleration;
			sightsCalibrationVector.x = -Input.acceleration.x;
			sightsCalibrationVector.y = -Input.acceleration.y;

			StartCoroutine(MoveCameraToSightsView());

			gunFront.renderer.enabled = false;
			gunBack.renderer.enabled = false;
			tripod.renderer.enabled = false;

			sightsView.renderer.enabled = true;

		}
	}

	/// <summary>
	/// Over 48 steps of 0.016 real seconds eases the camera toward sightsViewCameraPosition and its
	/// yaw toward 90. movingToSightsView blocks FixedUpdate steering, the sights toggle and side
	/// switching until it ends.
	/// </summary>
	virtual public IEnumerator MoveCameraToSightsView()
	{
		movingToSightsView = true;
		for (int i = 0; i < 48; i++)
		{
			cameraTransform.localPosition = Vector3.Lerp(cameraTransform.position, sightsViewCameraPosition, (Time.deltaTime * smoothing));
			float test = Mathf.Lerp(cameraTransform.localEulerAngles.y, 90, (Time.deltaTime * smoothing));
			Vector3 temp = cameraTransform.localEulerAngles;
			temp.y = test;

			cameraTransform.localEulerAngles = temp;
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}

		movingToSightsView = false;
	}

	/// <summary>
	/// Zeroes rotation at once, eases back toward originalCameraPosition over 32 steps, then zeroes
	/// rotation again.
	/// </summary>
	virtual public IEnumerator MoveCameraFromSightsView()
	{
		movingToSightsView = true;
		cameraTransform.localEulerAngles = new Vector3(0,0,0);
		for (int i = 0; i < 32; i++)
		{
			cameraTransform.localPosition = Vector3.Lerp(cameraTransform.position, originalCameraPosition, (Time.deltaTime * smoothing));
			cameraTransform.localEulerAngles = Vector3.Lerp(cameraTransform.localEulerAngles, Vector3.zero, (Time.deltaTime * smoothing));
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}

		cameraTransform.localEulerAngles = Vector3.zero;
		movingToSightsView = false;
	}

	/// <summary>
	/// Shows the arrow and, while the tutorial stays on at step 1 or 8, eases its x toward
	/// arrowDestination every 0.016 scaled seconds; leaving the step or turning the tutorial off
	/// ends the loop. At any other step it only enables the arrow.
	/// </summary>
	virtual public IEnumerator AnimateArrow()
	{
		TutorialArrow.guiTexture.enabled = true;

		Transform arrowTransform = null;
		arrowTransform = TutorialArrow.transform;

		if(tutorialStep == 1)
		{
			arrowAnimating = true;
			while(tutorialStep == 1 && isTutorialOn == true)
			{
				float newPosition = Mathf.Lerp(arrowTransform.position.x, arrowDestination, (Time.deltaTime * 4) / slowMoFactor);
				Vector3 temp = arrowTransform.position;
				temp.x = newPosition;
				arrowTransform.position = temp;
				yield return new WaitForSeconds(0.016f);
			}

			arrowAnimating = false;
		}

		if(tutorialStep == 8)
		{
			arrowAnimating = true;
			while(tutorialStep == 8 && isTutorialOn == true)
			{
				float newPosition = Mathf.Lerp(arrowTransform.position.x, arrowDestination, (Time.deltaTime * 4) / slowMoFactor);
				Vector3 temp = arrowTransform.position;
				temp.x = newPosition;
				arrowTransform.position = temp;
				yield return new WaitForSeconds(0.016f);
			}

			arrowAnimating = false;
		}
	}

	/// <summary>
	/// Same as AnimateArrow on the y axis toward arrowDestinationVertical, looping at steps 4 and
	/// 5.
	/// </summary>
	virtual public IEnumerator AnimateArrowVertical()
	{
		TutorialArrowVertical.guiTexture.enabled = true;

		Transform arrowTransformVertical = null;
		arrowTransformVertical = TutorialArrowVertical.transform;

		if(tutorialStep == 4)
		{
			arrowAnimatingVertical = true;
			while(tutorialStep == 4 && isTutorialOn == true)
			{

				float newPosition = Mathf.Lerp(arrowTransformVertical.position.y, arrowDestinationVertical, (Time.deltaTime * 4) / slowMoFactor);
				Vector3 temp = arrowTransformVertical.position;
				temp.y = newPosition;
				arrowTransformVertical.position = temp;
				yield return new WaitForSeconds(0.016f);
			}

			arrowAnimatingVertical = false;
		}

		if(tutorialStep == 5)
		{
			arrowAnimatingVertical = true;
			while(tutorialStep == 5 && isTutorialOn == true)
			{
				float newPosition = Mathf.Lerp(arrowTransformVertical.position.y, arrowDestinationVertical, (Time.deltaTime * 4) / slowMoFactor);
				Vector3 temp = arrowTransformVertical.position;
				temp.y = newPosition;
				arrowTransformVertical.position = temp;
				yield return new WaitForSeconds(0.016f);
			}

			arrowAnimatingVertical = false;
		}
	}

	/// <summary>
	/// A press on the fire button marks the trigger held and fires if free. Unless within 0.11 s of
	/// the last release, it records the tap count so ConstantFireTimer can keep firing while this
	/// press lasts.
	/// </summary>
	virtual public void CheckFireButton()
	{
		if(GUIFireButton.guiTexture.HitTest(fingerPos))
		{

			if(autoFireHold == false)
			{
				currentTapReference = triggerTapReference;
			}

			triggerHeldDown = true;
			if(isBusy == false && isFiring == false)
			{
				FireFromButton();
			}

		}
	}

	/// <summary>
	/// Marks the 0.11 scaled-second window after a release in which presses keep the old tap
	/// reference.
	/// </summary>
	virtual public IEnumerator AutoFireHold()
	{
		autoFireHold = true;

		yield return new WaitForSeconds(0.11f);
		autoFireHold = false;
	}

	/// <summary>
	/// Fires one round when nothing is firing or busy, then starts the auto-fire timer and firing
	/// lock; an unchambered gun gives an empty click. When ammo reads 1 the gun is left unchambered
	/// so the next pull clicks.
	/// </summary>
	virtual public void FireFromButton()
	{
		if(isBusy == false && isFiring == false)
		{
			if(chambered == true)
			{
				FireGun();
				StartCoroutine(ConstantFireTimer());
				if(ammo == 1)
				{
					chambered = false;
				}

				StartCoroutine(triggerHold());
			}

			else
			{
				audio.PlayOneShot(emptyClick);
			}

		}
	}

	/// <summary>
	/// Waits 0.26667 scaled seconds, longer than the 0.2 s firing lock, then fires again only if no
	/// release has changed the counter. Example: a press at count 3 records 3; still held at the
	/// timer, both read 3 and CheckAutoFire runs and starts the next timer; a release makes it 4
	/// and the chain stops.
	/// </summary>
	virtual public IEnumerator ConstantFireTimer()
	{
		yield return new WaitForSeconds(0.26667f);

		if(triggerTapReference == currentTapReference)
		{
			CheckAutoFire();
		}
	}

	/// <summary>
	/// Fires the next round of a held trigger and restarts ConstantFireTimer itself, giving one
	/// shot per 0.26667 s; FireGun supplies the firing lock.
	/// </summary>
	virtual public void CheckAutoFire()
	{

		if(triggerHeldDown == true && isFiring == false)
		{

			if(chambered == true)
			{
				FireGun();
				StartCoroutine(ConstantFireTimer());

				if(ammo == 1)
				{
					chambered = false;
					TutorialStep(2);
				}
			}

			else
			{
				audio.PlayOneShot(emptyClick);
			}
		}
	}

	/// <summary>
	/// The reload area is a fixed pixel rectangle, x between 377 and 455 and y between 20 and 90
	/// from the bottom, tested against the press point rather than a GUI texture.
	/// </summary>
	virtual public void CheckReloadButton()
	{
		if(downX > 377 && downX < 455 && downY < 90 && downY > 20)
		{
			cameraControlScript.SetNavigate(false);
			if(isBusy == false)
			{
				Reload();
			}
		}
	}

	virtual public void Reload()
	{
	}

	/// <summary>
	/// Refills to 6 and replays the bump clip from its start; Rewind before Play makes a second
	/// bump restart rather than continue. topLock picks BumpToplock.
	/// </summary>
	virtual public IEnumerator Bump()
	{
		ammo = 6;

		audio.PlayOneShot(reload3);
		if(topLock == false)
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
	/// Raycasts up to 5 units from the main camera through the pointer; a hit on the collider named
	/// TriggerControl fires like the fire button. With unlimited ammo and needsBump set, the gun
	/// unchambers after the shot so the next pull clicks until a shake runs Bump.
	/// </summary>
	virtual public void CheckColliders()
	{

		if (!isFiring) {
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit raycastHit;

			if (Physics.Raycast (ray, out raycastHit, 5)) {
				Transform hitTransform = raycastHit.transform;

				if (raycastHit.collider.name == "TriggerControl") {
					triggerHeldDown = true;
					cameraControlScript.SetNavigate (false);

					if (autoFireHold == false) {
						currentTapReference = triggerTapReference;
					}

					if (isBusy == false && isFiring == false) {
						if (chambered == true) {
							FireGun ();
							StartCoroutine (ConstantFireTimer ());

							if (ammo == 1) {
								chambered = false;
								TutorialStep (2);
							}

							if (unlimitedAmmo && needsBump) {
								chambered = false;
							}

							StartCoroutine (triggerHold ());
						} else {
							audio.PlayOneShot (emptyClick);
						}

					}
				}
			}

		}
	}


	/// <summary>
	/// Starts the projectile, firing lock, clip update and muzzle flash; shells are ejected only
	/// outside sights view. Callers check chambered and isFiring before calling it.
	/// </summary>
	virtual public void FireGun()
	{

		if(isTutorialOn == true)
		{
			if(firstBulletFired == false)
			{
				firstBulletFired = false;
				StartCoroutine(FadeOut(TutorialTrigger));
			}
		}

		if(ammo == 0)
		{
			TutorialStep(2);
		}

		StartCoroutine(triggerHold());
		StartCoroutine(FireGrenade());
		UpdateClip();

		if(sightsViewActive == false)
		{
			StartCoroutine(EjectShell());
		}

		Flash();

	}

	/// <summary>
	/// Spawns a projectile under fireGrenadeParent and pushes it once. In sights view it starts at
	/// the sights model plus sightsViewBoltOffset and is pushed toward the camera target; otherwise
	/// it starts at the parent's pose with random spread. grenadeLaunched stays true for 1 scaled
	/// second so ToggleFollowMode can follow a shot in flight.
	/// </summary>
	virtual public IEnumerator FireGrenade()
	{
		grenadeLaunched = true;
		GameObject grenade = null;
		Quaternion sightsViewDirection = new Quaternion();
		Vector3 sightsViewVector = new Vector3();

		if(sightsViewActive == true)
		{
			sightsViewDirection = sightsView.transform.rotation;
			sightsViewVector = cameraTransform.localEulerAngles;
			grenade = Instantiate(FireGrenadePrefab, sightsView.transform.position + sightsViewBoltOffset, Quaternion.identity) as GameObject;
		}
		else
		{
			grenade = Instantiate(FireGrenadePrefab,fireGrenadeParent.position, fireGrenadeParent.rotation) as GameObject;
		}

		grenade.transform.parent = fireGrenadeParent;

		// Ranges: speed 1 to 1.15, height -1 to 2.6, side -1.8 to 1.8; height is fixed at 1 in
		// sights view.
		float randomVelocityMultiplier = Random.Range(1f, 1.15f);
		float randomHeightMultiplier = Random.Range(-1.0f, 2.6f);
		float randomSideMultiplier = Random.Range(-1.8f, 1.8f);

		if(sightsViewActive == true)
		{
			randomHeightMultiplier = 1.0f;
		}

		Vector3 forceDirection = new Vector3();
		// Equals target minus spawn point plus 0.225 up, normalised, so the shot heads from the
		// bolt point toward the aim target, slightly raised; computed in both modes but used only
		// in sights view.
		forceDirection = -((sightsView.transform.position + sightsViewBoltOffset) - cameraTargetTransform.position + new Vector3(0, -0.225f, 0));
		forceDirection.Normalize();

		if(sightsViewActive == true)
		{
			// Rolls the projectile to match the camera yaw: at the 90 degree sights yaw the roll
			// is 0.5.
			grenade.transform.localEulerAngles = new Vector3(0,0,90.5f-cameraTransform.localEulerAngles.y);

			if(isSlowMo == false)
			{
				grenade.rigidbody.AddForce(500 * forceDirection);
			}

			else
			{
				grenade.rigidbody.AddForce(1000 * forceDirection);
			}

		}

		else
		{

			if(isSlowMo == false)
			{
				// Example: speed 1.1, height 2, side -1 gives (275, 20, -10); slow motion doubles
				// each term.
				grenade.rigidbody.AddForce(new Vector3(250 * randomVelocityMultiplier, randomHeightMultiplier*10, randomSideMultiplier*10));
			}

			else
			{
				grenade.rigidbody.AddForce(new Vector3(500 * randomVelocityMultiplier, randomHeightMultiplier*20, randomSideMultiplier*20));
			}

		}

		// With follow on and not zoomed, each shot drops sights view directly, without
		// ToggleSightsView, and swings the camera to the follow yaw for the current side.
		if(followingGrenade == true && zoomedIn == false)
		{
			if(sightsViewActive == true)
			{
				sightsViewActive = false;
				sightsView.renderer.enabled = false;

				if(viewNormal)
				{
					gunFront.renderer.enabled = true;
					tripod.renderer.enabled = true;
				}

				else
				{
					gunBack.renderer.enabled = true;
				}

				calibrateGUI.guiTexture.enabled =false;
				otherSideGUI.guiTexture.enabled = true;
			}

			cameraHasFollowed = true;
			if(viewNormal)
			{
				grenadeFollowOffset = 1.188f;
				mainCamera.transform.localEulerAngles = new Vector3(0,58,0);
			}
			else
			{
				grenadeFollowOffset = 1.188f;
				mainCamera.transform.localEulerAngles = new Vector3(0,120,0);
			}
		}

		yield return new WaitForSeconds(1);
		grenadeLaunched = false;

	}

	/// <summary>
	/// Random.Range(0, 3) on ints gives 0, 1 or 2, so one of three shell prefabs is always spawned
	/// at the ejector. Force runs along its forward axis times ejectionSpeed and ejectionBooster
	/// plus a random x up to randomEjectOffset; slow motion doubles the forward part. Example at
	/// defaults on the other side: 8.75 forward, x in [-3, 3], torque z in [-8.75, 0] + 0.5.
	/// </summary>
	virtual public IEnumerator EjectShell()
	{
		GameObject newShell = null;

		int random = Random.Range(0,3);
		if(random == 0)
		{
			newShell = Instantiate(physicsShellPrefab,shellEjectParent.transform.position,shellEjectParent.transform.rotation) as GameObject;
		}

		else if(random == 1)
		{
			newShell = Instantiate(physicsShellPrefab2,shellEjectParent.transform.position,shellEjectParent.transform.rotation) as GameObject;
		}
		else if(random == 2)
		{
			newShell = Instantiate(physicsShellPrefab3,shellEjectParent.transform.position,shellEjectParent.transform.rotation) as GameObject;
		}

		if(isSlowMo == false)
		{
			newShell.rigidbody.AddForce(newShell.transform.TransformDirection(Vector3.forward) * ejectionSpeed * ejectionBooster + new Vector3(Random.Range(-randomEjectOffset, randomEjectOffset),0,0));
			newShell.rigidbody.AddTorque(0, 0, Random.Range(-rotationMultiplier * ejectionBooster, 0) + randomEjectRotationOffset);
		}

		else
		{
			newShell.rigidbody.AddForce(newShell.transform.TransformDirection(Vector3.forward) * ejectionSpeed * ejectionBooster * 2 + new Vector3(Random.Range(-randomEjectOffset, randomEjectOffset),0,0));
			newShell.rigidbody.AddTorque(0, 0, Random.Range(-rotationMultiplier * ejectionBooster, 0) + randomEjectRotationOffset);
		}

		newShell.transform.parent = ejectShellParent;

		// Setting this up for screen touch sound, rather than engine sound.
		yield return new WaitForSeconds(Random.Range(0.8f, 1.4f));

		// After the wait, the next pooled source restarts and the index wraps to 0 at the pool's
		// length.
		shellSoundMaker[shellSoundEmitter].Stop();
		shellSoundMaker[shellSoundEmitter].Play();
		shellSoundEmitter+=1;

		if(shellSoundEmitter == shellSoundMaker.Length)
		{
			shellSoundEmitter = 0;
		}
	}

	virtual public void UpdateClip()
	{
	}

	/// <summary>
	/// Silenced shots only play the silenced clip. Otherwise the muzzle flash is shown and
	/// restarted unless in sights view, and the next source in soundMaker plays; with three
	/// sources, shots use 0, 1, 2, 0 and so on.
	/// </summary>
	virtual public void Flash()
	{

		if(silenced == true)
		{
			audio.PlayOneShot(silencedGunShot);
		}

		else
		{
			if(sightsViewActive == false){
				newMuzzleFlash.active = true;
				newMuzzleAnimationScript.animationIndex = 0;
			}

			soundMaker[soundEmitter].Stop();
			soundMaker[soundEmitter].Play();

			soundEmitter+=1;

			if(soundEmitter == soundMaker.Length)
			{
				soundEmitter = 0;
			}
		}

	}

	virtual public void EjectBullet()
	{

	}

	/// <summary>
	/// Holds isFiring for 0.2 scaled seconds; CheckColliders, FireFromButton and CheckAutoFire do
	/// not fire while it is set.
	/// </summary>
	virtual public IEnumerator triggerHold()
	{
		isFiring = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
	}

	/// <summary>
	/// While held, raycasts from the pointer and, on TiltControl when not zoomed, tilts the gun
	/// body by vertical drag. The first hit stores the origin; the offset times 125 becomes the z
	/// angle, used only within (-20, 10). Example: drag 0.1 down gives -12.5, stored as 347.5,
	/// which Update eases to 360 after release; 0.1 up gives 12.5 and is ignored.
	/// </summary>
	virtual public void SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit raycastHit;

		if (Physics.Raycast(ray, out raycastHit, 5))
		{
			if(raycastHit.collider.name == "TiltControl" && zoomedIn == false)
			{

				if (tiltControlTouched == false)
				{
					tiltControlOriginalPosition = raycastHit.point.y;
					tiltControlTouched = true;
				}

				tiltControlCurrentPosition = raycastHit.point.y;
				tiltControlOffset = tiltControlCurrentPosition - tiltControlOriginalPosition;
				tiltControlAdjustedOffset = tiltControlOffset * 125;

				if(tiltControlAdjustedOffset > -20 && tiltControlAdjustedOffset < 10)
				{
					float newPosition = tiltControlAdjustedOffset;
					Vector3 temp = gunBodyTransform.localEulerAngles;
					temp.z = newPosition;
					gunBodyTransform.localEulerAngles = temp;
				}

			}
		}
	}

	/// <summary>
	/// Stores the step and updates the text. Step 1 places the trigger highlight at the side's
	/// screen spot and fades it in if hidden; step 2 fades it out if shown. Other values only store
	/// the step, which is kept even while the tutorial is off.
	/// </summary>
	virtual public void TutorialStep(int newStep)
	{
		tutorialStep = newStep;

		switch(tutorialStep){

		case 1:
			tutorialText.guiTexture.texture = tutorialStep1;

			//	Shifting Tutorial Trigger to proper Position for View Side
			if(viewNormal)
			{
				TutorialTrigger.transform.position = new Vector3(0.09498816f,0.5806848f,1);
			}

			else
			{
				TutorialTrigger.transform.position = new Vector3(0.874177f,0.5806848f,1);
			}

			if(isTutorialOn && TutorialTrigger.guiTexture.enabled == false)
			{
				StartCoroutine(FadeIn(TutorialTrigger));
			}

			break;

		case 2:
			tutorialText.guiTexture.texture = tutorialStep2;

			if(isTutorialOn && TutorialTrigger.guiTexture.enabled == true){
				StartCoroutine(FadeOut(TutorialTrigger));
			}

			break;
		}

	}

	/// <summary>
	/// Enables the texture at alpha 0, raises alpha 0.025 per frame to just under 0.5 (about 20
	/// frames, unaffected by slow motion), then sets 0.5.
	/// </summary>
	virtual public IEnumerator FadeIn(GUITexture fadeIn)
	{
		Color newColor = fadeIn.color;
		newColor.a = 0;
		fadeIn.color = newColor;
		fadeIn.guiTexture.enabled = true;

		for(float f = 0.00f; f < 0.5f; f += 0.025f)
		{
			newColor = fadeIn.color;
			newColor.a = f;
			fadeIn.color = newColor;
			yield return null;
		}

		newColor = fadeIn.color;
		newColor.a = 0.5f;
		fadeIn.color = newColor;

	}

	/// <summary>
	/// Lowers alpha from 0.5 by 0.025 per frame, disables the texture, then restores alpha 0.5 so
	/// it shows at that strength if enabled without a fade.
	/// </summary>
	virtual public IEnumerator FadeOut(GUITexture fadeOut)
	{
		for(float f = 0.5f; f > 0; f -= 0.025f)
		{
			Color newColor = fadeOut.color;
			newColor.a = f;
			fadeOut.color = newColor;
			yield return null;

		}

		fadeOut.guiTexture.enabled = false;
		Color anotherColor = fadeOut.color;
		anotherColor.a = 0.5f;
		fadeOut.color = anotherColor;

	}


	/// <summary>
	/// Fetches the camera control and muzzle animation components and hides the muzzle flash;
	/// SlowMo, Zoom, Flash and the menu toggles read the fields set here.
	/// </summary>
	virtual public void Main()
	{
		cameraControlScript = (Mk38CameraControl)mainCamera.GetComponent (typeof(Mk38CameraControl));
		newMuzzleAnimationScript = (AnimatedTextureUV)newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV));
		newMuzzleFlash.active = false;
	}
}
