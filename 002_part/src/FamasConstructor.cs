/*
 * Drives a touch-controlled rifle simulator scene: it reads taps, drags and device shakes,
 * animates the gun model and its parts, counts rounds, updates the on-screen ammo indicator, and
 * runs the settings, accessories and tutorial overlays. Update is the hub: it eases the camera
 * toward a target set by the zoom and side-view state, sends each new tap to the Check methods for
 * the current menu, and sends each held touch to SlideTouch, which raycasts to the slide and
 * magazine controls. Firing goes from a tap or a shake through FireFromButton or CheckColliders
 * into FireGun, which plays animations, decrements ammo, ejects pooled shells and calls Flash and
 * UpdateClip. While the same touch is held, ConstantFireTimer calls CheckAutoFire again. The
 * shared flags isBusy and isFiring hold actions back from each other, and slowMoFactor scales
 * waits and lerps so they keep their real-time pace when Time.timeScale is lowered.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FamasConstructor : MonoBehaviour 
{
	
	//public variables
	public bool hasBaseWeaponPack;
	//objects to switch visibility on
	public GameObject gunBody;
	public GameObject slide;
	public GameObject trigger;
	public GameObject knife;
	public GameObject bullet;
	public GameObject stock;
	public GameObject stockOS;	
	public GameObject bipodUp;
	public GameObject bipodDown;
	public GameObject bipodDownRear;	
	public GameObject bipodUpOS;
	public GameObject bipodDownOS;
	public GameObject bipodDownRearOS;
	public GameObject gunBack;
	public GameObject slideOtherSide;
	public GameObject slideHandleOtherSide;
	public GameObject innerBarrel;
	public GameObject innerSpring;
	public GameObject innerSpringOtherSide;	
	//bullet objects
	public GameObject chamber;
	public GameObject clipFull;
	//booleans	
	public bool bipodActive = false;		
	public bool safetyOn = false;
	public bool semiOn = false;
	public bool autoOn = true;
	/// <summary>
	/// Records which way the selector is moving through its cycle: it is set when moving from auto
	/// back to semi, so the next tap from semi goes to safety instead of to auto.
	/// </summary>
	public bool needToBeSafe = false;
	public bool burstFire = false;
	public bool is3Round;
	public bool chambered;
	public bool unlimitedAmmo;
	public bool regularThumbstick;
	/// <summary>
	/// Number of rounds the current burst fires, set from the remaining ammo in FireGun; Flash also
	/// reads it to choose the burst sound.
	/// </summary>
	public int burstVar = 0;
	public AudioClip burstShot;		
	public GameObject ejectingObjects;
	public bool triggerHeldDown = false;
	//gui objects
	public GUITexture GUIFireMode;
	public Texture2D GUIAutoOn;
	public Texture2D GUISemiOn;
	public Texture2D GUISafetyOn;
	public Texture2D GUIBurstOn;

	//alternate ammo
	//==================                                             
	//touch, control for ammo
	public bool ammoControlTouched = false;
	public float ammoControlOriginalPosition;
	public float ammoControlCurrentPosition;
	public bool ammoAttached = true;
	/// <summary>
	/// Vertical finger travel on the magazine since the drag began, multiplied by 10; a negative
	/// value means the finger moved down.
	/// </summary>
	public float ammoControlOffset;
	public float ammoControlAdjustedOffset;
	public float ammoCrateReturnPosition;
	public bool ammoOnscreen = true;
	public bool newAmmoOnScreen = false;
	/// <summary>
	/// The magazine transform, assigned in cacheReturnPosition; the falling, dragging and insertion
	/// code all move this transform.
	/// </summary>
	public Transform ammoTransform;
	public float ammoAcceleration;
	public bool ammoNeedsGuiding = false;
	public Vector3 newAmmoReturnPosition;
	public float ammoControlOriginalPositionX;
	public float ammoControlCurrentPositionX;
	public float ammoControlOffsetX;
	public bool newAmmoTouchedOnce = false;
	public bool gettingAmmo = false;
	public GameObject magazineCollider;
	public BoxCollider magazineBoxCollider;
	public GameObject otherColliders;	
	//==================
	
	//touch variables
	//==================
	public bool autoFireHold = false;
	//==================
	
	//camera fx
	public FamasCameraControl cameraControlScript;
	public Vector3 originalCameraPosition;
	public float tutorialCameraOffset;
	
	//animation stuff
	public GameObject slideColliderControl;
	//==================
	
	//bullet objects
	//==================
	public GameObject newMuzzleFlash;
	public AnimatedTextureUV newMuzzleAnimationScript;
	//==================
	
	//more objects
	//==================
	public Camera mainCamera;
	//==================
	
	//settings menu
	//==================
	public bool isSettingsMenu = false;
	public bool isAccessoriesMenu = false;
	public bool backToSettings = false;
	//==================
	
	//touch phase
	//==================
	Vector3 fingerPos;
	/// <summary>
	/// Stays false until the first touch release in the scene, so that first tap is swallowed;
	/// every tap, hold and key handler in Update waits for it.
	/// </summary>
	public bool firstTouch = false;
	public bool isSwiping = false;
	public bool isFiring = false;
	/// <summary>
	/// Held true while a settings toggle, reload or bayonet thrust runs; it blocks firing, slide
	/// and magazine dragging, and reopening settings until that coroutine clears it.
	/// </summary>
	public bool isBusy = false;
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
	//others
	public GameObject GUIControlCloseMenu;
	public GameObject GUIControlReload;
	public GameObject GUIControlSelectGun;
	public GameObject GUIControlSettingsTab;
	public GameObject GUIControlAccessoriesTab;
	//settings objects and vars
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
	//accessories
	public GUITexture silencerAttachedGUI;
	public Texture2D silencerAttachedTexture;
	public Texture2D silencerDetachedTexture;
	public GUITexture fireModeGUI;
	public Texture2D autoFireTexture;
	public Texture2D round3Texture;
	public GUITexture knifeAttachedGUI;
	public Texture2D accessoriesNone;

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
	/// Current tutorial stage, 1 to 5, advanced by TutorialStep from reload, slide and firing
	/// events even while the tutorial is hidden, so reopening the tutorial resumes at that stage.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn = false;
	public bool arrowAnimating = false;
	public float arrowDestination;
	public bool triggerPulledBack;
	public bool firstBulletFired = false;
	public bool silenced = false;
	public bool knifeActive = false;
	public bool viewNormal = true;
	/// <summary>
	/// Extra z offset added to the camera's rest position for the side view: 0 normally, 1.72
	/// during the turn and 3.36 once the camera faces the other side. Update, Zoom and ReturnCamera
	/// all aim at originalCameraPosition plus this value.
	/// </summary>
	public float viewDifferentOffset = 0;
	public float viewHeightJumpOffset = 0;
	public float stockOffset = 0;	
	public int bulletsFired;
	/// <summary>
	/// Slot 1 to 8 into the shell1..shell8 and bullet1..bullet8 pools, shared by EjectShell and
	/// EjectBullet; each ejection uses the current slot and then advances it.
	/// </summary>
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	public Transform cameraTransform;
	//========		
	//clip indicator
	public GUITexture clipIndicator;
	public Texture2D ammoBumpReverse;
	public Texture2D ammoBump;
	public Texture2D ammo30;
	public Texture2D ammo29;
	public Texture2D ammo28;
	public Texture2D ammo27;
	public Texture2D ammo26;
	public Texture2D ammo25;
	public Texture2D ammo24;
	public Texture2D ammo23;
	public Texture2D ammo22;
	public Texture2D ammo21;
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
	//========		
	//touch stuff
	int downX;
	int downY;
	int upX;
	int upY;
	int mouseX;
	int mouseY;
	float touch1;
	float touch2;
	float touch3;
	public bool userSliding = false;
	public bool triggerSliding = false;
	public float slideOffset = 0;
	/// <summary>
	/// Slide x position the finger asks for, set by SlideTouch; Update treats a value below -0.0218
	/// as the slide pulled fully back, and the release code uses its size for the let-go volume.
	/// </summary>
	public float slideCalc = 0;
	public float slideReturnPosition;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	public float globalTriggerReturnPosition;
	public bool slideOffsetCalc = false;
	public bool triggerOffsetCalc = false;
	/// <summary>
	/// Latches once per pull so that the pull-back sound, the tutorial advance and the ejection of
	/// a chambered round happen only once; on release it decides whether a round gets chambered.
	/// </summary>
	public bool hammerSoundHasTriggered = false;
	
	//SLIDE SOUND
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
	public AudioClip selectiveFireSound;
	public AudioClip whoosh;
	//==================
	
	//clipCrate stuff
	public bool needsBump = false;
	//==================
	
	//==================
	public int ammo = 18;
	//==================
	
	//==================
	public float speed = 5.0f;
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;
	public float lastTime = 0.0f;
	//==================
	
	//zoom fields
	//==================
	public int zoomDirection;
	public int zoomPivot;	
	public bool zooming = false;
	public bool zoomedIn = false;
	public bool zoomedOut = false;
	//==================
	
	//time change
	//==================
	public bool isSlowMo = false;
	/// <summary>
	/// 1 at normal speed and 0.25 in slow motion, matching Time.timeScale. Waits are multiplied by
	/// it and per-frame lerp rates are divided by it, so UI motion keeps its real-time pace while
	/// game time runs at a quarter.
	/// </summary>
	public float slowMoFactor;
	//==================
	
	//shells
	//===================
	public GameObject shell1;
	public GameObject shell2;  
	public GameObject shell3;
	public GameObject shell4;
	public GameObject shell5;
	public GameObject shell6;
	public GameObject shell7;
	public GameObject shell8;
	//===================
	
	//bullets
	//===================
	public GameObject bullet1;
	public GameObject bullet2;  
	public GameObject bullet3;
	public GameObject bullet4;
	public GameObject bullet5;
	public GameObject bullet6;
	public GameObject bullet7;
	public GameObject bullet8;
	//===================
	
	//wait cycles
	//===================
	public float animationFrameTime;
	//===================
	
	//SLIDING
	public bool topLock = false;
	public float topLockOffset;
	//==================
	
	//draggingMag
	public int triggerTapReference = 0;
	/// <summary>
	/// triggerTapReference counts touch releases, because Update increments it on each one. A press
	/// stores that value here, and a pending ConstantFireTimer continues auto fire only while the
	/// two still match, meaning no release has happened since the press.
	/// </summary>
	public int currentTapReference;
	//==================
	
	//audiosource emitters
	//==================
	public AudioSource[] soundMaker;
	/// <summary>
	/// Pools of audio sources used in rotation for shell-drop and gunshot sounds; the two counters
	/// below index the next source and wrap to 0 at the array length.
	/// </summary>
	public AudioSource[] shellSoundMaker;
	int soundEmitter = 0;	
	int shellSoundEmitter = 0;	
	//==================
	
	//inertia
	//==================
	public float inputAcceleration = 0;
	/// <summary>
	/// Low-pass filtered accelerometer axes, kept between FixedUpdate calls; the difference between
	/// the raw reading and these values is what counts as a shake.
	/// </summary>
	public float myAccelerometer1 = 0;
	public float myAccelerometer2 = 0;
	public float myAccelerometer3 = 0;
	//==================
	
	public void Awake()
	{
		// Finds the GUI objects by scene path and loads the menu textures from Resources before
		// Start runs; each path must exist, because later code uses these references without
		// checking them.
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
	
	/// <summary>
	/// When the app is paused, sets the FlurryAndroid continue-session time to 120000 ms and ends
	/// the session; on resume it starts a session again.
	/// </summary>
	public void OnApplicationPause(bool paused)
	{
		if (paused)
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
	/// Forces landscape, fills the magazine to 30, resets the fire and slide state, hides the
	/// settings widgets and restores the saved thumbstick direction; the cacheReturnPosition
	/// coroutine it starts finishes 0.2 s later.
	/// </summary>
	public void Start()
	{
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		hasBaseWeaponPack = true;
		is3Round = false;
		originalCameraPosition = mainCamera.transform.position;
		newMuzzleFlash.transform.parent = gunBody.transform;
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		ammo = 30;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		gunBody.animation.wrapMode = WrapMode.ClampForever;
		StartCoroutine(cacheReturnPosition());
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		// PlayerPrefs.GetFloat returns 0 for a key that was never saved, so only an explicit -1
		// selects inverted control; any other value takes the regular branch.
		float thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		if (thumbstickDirection == -1f)
		{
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
		// Time.timeScale is global and outlives a level load, so it is reset here in case slow
		// motion was on.
		Time.timeScale = 1;
		slowMoFactor = 1;
		gunBody.animation.Play("Auto");
	}
	
	/// <summary>
	/// Records the rest positions of the slide and trigger, takes the magazine transform and
	/// reparents the magazine collider to it so the collider moves with the magazine, then sets the
	/// fixed spot where a replacement magazine appears. Slide and magazine handling compare against
	/// these values, so they have no meaning until this has run.
	/// </summary>
	public IEnumerator cacheReturnPosition()
	{
		yield return new WaitForSeconds(0.2f);
		slideReturnPosition = slide.transform.position.x;
		globalTriggerReturnPosition = trigger.transform.position.x;
		triggerReturnPosition = trigger.transform.localPosition.x;
		ammoTransform = clipFull.transform;
		magazineCollider.transform.parent = ammoTransform;
		ammoCrateReturnPosition = ammoTransform.localPosition.y;
		newAmmoReturnPosition = new Vector3(-2.49f, -1.56f, -0.186f);
	}
	
	/// <summary>
	/// Detects a shake by high-pass filtering the accelerometer: each axis's running average moves
	/// 10% toward the new sample, and the shake strength is the length of the difference vector.
	/// For example, from rest a sudden reading of 3 on x gives an average of 0.3 and a strength of
	/// 2.7, which passes the 2.2 threshold.
	/// </summary>
	public void FixedUpdate()
	{
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		float shakeStrength = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
		// lastTime enforces a 0.5 s gap so one shake does not trigger several times. A shake fires
		// only when the gun is idle and no bump is pending; with a bump pending it refills the
		// magazine instead.
		if (shakeStrength >= 2.2f && Time.time > lastTime + 0.5f)
		{
			if (!needsBump && !isFiring && !isBusy && !triggerHeldDown)
			{
				FireFromButton();
			}
			if (needsBump)
			{
				needsBump = false;
				StartCoroutine(Bump());
			}
			lastTime = Time.time;
		}
	}
	
	/// <summary>
	/// Per-frame work runs in a fixed order: camera easing, the Escape and Menu keys, magazine
	/// falling, slide-back detection, then touch down, touch up and touch held. Touches are read
	/// through Unity's mouse input API.
	/// </summary>
	public void Update()
	{
		// The camera eases toward its rest spot plus the side-view offsets. The zoomedOut branch
		// adds 0.23 on x, and the zoomed-in branch moves only z so the x offset set by Zoom is
		// kept. deltaTime × 25 gives a fast ease, and dividing by slowMoFactor cancels the scaled
		// deltaTime in slow motion.
		if (!zoomedIn)
		{
			if (!zoomedOut)
			{
				if (mainCamera.transform.position != originalCameraPosition + new Vector3(0, 0, viewDifferentOffset))
				{
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				}
			}
			else if (mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset))
			{
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
			}
		}
		else if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
		{
			Vector3 cameraPosition = cameraTransform.position;
			cameraPosition.z = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
			cameraTransform.position = cameraPosition;
		}
		
		// Escape stores the gun selection level name under LoadLevel and loads the Loading scene,
		// resetting the time scale first so slow motion does not carry over.
		if (Input.GetKeyUp(KeyCode.Escape) && firstTouch)
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		if (Input.GetKeyUp(KeyCode.Menu) && firstTouch)
		{
			audio.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
		}
		
		// A detached magazine that is not being held falls with growing speed. Each frame it drops
		// by 0.05 plus ammoAcceleration, which then grows by 0.015, so the drops run 0.05, 0.065,
		// 0.08 and so on. Below -7 it counts as gone, and GetNewAmmo brings in a replacement.
		if (!ammoAttached && ammoOnscreen)
		{
			if (!ammoControlTouched)
			{
				Vector3 fallingPosition = ammoTransform.localPosition;
				fallingPosition.y = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
				ammoTransform.localPosition = fallingPosition;
				ammoAcceleration += 0.015f;
			}
			if (ammoTransform.localPosition.y < -7)
			{
				ammoOnscreen = false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration = 0;
			}
		}
		
		// The replacement magazine falls only after it has been touched once, so it waits in place
		// until the player grabs it; dropping it below -10 resets its flags and calls GetNewAmmo
		// again.
		if (newAmmoOnScreen && !ammoAttached)
		{
			if (!ammoControlTouched && newAmmoTouchedOnce)
			{
				Vector3 fallingPosition = ammoTransform.localPosition;
				fallingPosition.y = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
				ammoTransform.localPosition = fallingPosition;
				ammoAcceleration += 0.015f;
			}
			if (ammoTransform.localPosition.y < -10)
			{
				newAmmoOnScreen = false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration = 0;
				newAmmoTouchedOnce = false;
			}
		}
		
		// Runs once when the slide is dragged past -0.0218. It snaps the slide to its rearmost x,
		// plays the pull sound, moves the tutorial to step 2 if rounds are left or step 4 if the
		// magazine is empty, and ejects the chambered round unless a shot is in progress.
		// Chambering itself waits for the release.
		if (userSliding && slideCalc < -0.0218f && !hammerSoundHasTriggered)
		{
			Vector3 slidePosition = slide.transform.position;
			slidePosition.x = -0.0219f;
			slide.transform.position = slidePosition;
			audio.PlayOneShot(pullBack);
			hammerSoundHasTriggered = true;
			if (ammo > 0)
			{
				TutorialStep(2);
			}
			else
			{
				TutorialStep(4);
			}
			if (chambered && !isFiring)
			{
				StartCoroutine(EjectBullet());
			}
		}
		
		// A new touch is stored in fingerPos for the HitTest checks, then routed by menu state to
		// the gun view, the accessories panel or the settings panel, each with its own set of
		// checks. Every check in the chosen set runs, so overlapping areas can all act on one tap.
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
				CheckFireButton();
				CheckReloadButton();
				CheckColliders();
				CheckFireRate();
			}
			else if (isAccessoriesMenu)
			{
				CheckBipod();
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
				CheckAccessories();
				CheckBackToGunSelection();
			}
		}
		
		// Any release stops auto fire: the tap counter advances so pending ConstantFireTimer
		// chains end, the shot count resets, and AutoFireHold opens a short window in which a new
		// press keeps the old tap reference.
		if (Input.GetMouseButtonUp(0))
		{
			if (firstTouch)
			{
				triggerTapReference++;
				triggerHeldDown = false;
				bulletsFired = 0;
				StartCoroutine(AutoFireHold());
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				if (!isSettingsMenu)
				{
					if (userSliding)
					{
						// Release volume scales with how far the slide was pulled: a slideCalc of
						// -0.04 gives 0.04 / 0.08 = 0.5, and anything at or beyond -0.08 plays at
						// full volume.
						float letGoVolume = Mathf.Clamp(-slideCalc, 0, 0.08f);
						letGoVolume /= 0.08f;
						userSliding = false;
						audio.PlayOneShot(letGo, letGoVolume);
						topLock = false;
						topLockOffset = 0;
						// Only a full pull chambers a round. With rounds left, one moves from the
						// magazine count into the chamber and the tutorial goes to step 3; with an
						// empty magazine the chamber ends up empty. A partial pull leaves
						// chambered as it was.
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
								TutorialStep(3);
							}
						}
						hammerSoundHasTriggered = false;
						slideOffsetCalc = false;
						Vector3 slidePosition = slide.transform.position;
						slidePosition.x = slideReturnPosition;
						slide.transform.position = slidePosition;
					}
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					Vector3 triggerPosition = trigger.transform.localPosition;
					triggerPosition.x = triggerReturnPosition;
					trigger.transform.localPosition = triggerPosition;
					// Drag state resets on every release: the trigger returns to rest, the
					// colliders disabled during a magazine drag come back, and a magazine that is
					// still attached snaps back to its seat with its collider shrunk to normal
					// size.
					otherColliders.SetActiveRecursively(true);
					magazineCollider.active = true;
					if (ammoControlTouched)
					{
						if (ammoAttached)
						{
							Vector3 ammoPosition = ammoTransform.localPosition;
							ammoPosition.y = ammoCrateReturnPosition;
							ammoTransform.localPosition = ammoPosition;
						}
						magazineBoxCollider.size = new Vector3(0.09f, 0.12f, 0.05f);
					}
					ammoControlTouched = false;
				}
			}
			else
			{
				// The first release only arms input; see firstTouch.
				firstTouch = true;
			}
		}
		
		// On every frame the finger is down, SlideTouch raycasts under it, so slide and magazine
		// drags follow the finger continuously; this is skipped while a menu is open or isBusy is
		// set.
		if (Input.GetMouseButton(0) && firstTouch)
		{
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
			if (!isSettingsMenu && !isBusy)
			{
				StartCoroutine(SlideTouch());
			}
		}
	}
	
	/// <summary>
	/// Leaves for the gun selection screen the same way the Escape key does.
	/// </summary>
	public void CheckBackToGunSelection()
	{
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}
	
	public void CheckFireMode()
	{
	}
	
	/// <summary>
	/// Toggles between three-round and full-auto modes. With is3Round set, a held trigger fires
	/// three shots: one from the press and two from the timer, stopping once bulletsFired reaches
	/// 3.
	/// </summary>
	public void ToggleFireMode()
	{
		audio.PlayOneShot(selectiveFireSound);
		if (is3Round)
		{
			is3Round = false;
			fireModeGUI.guiTexture.texture = autoFireTexture;
		}
		else
		{
			is3Round = true;
			fireModeGUI.guiTexture.texture = round3Texture;
		}
	}
	
	public void CheckZoom()
	{
		if (GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming)
		{
			StartCoroutine(Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Animates the field of view in or out one degree per step and sets zooming so CheckZoom
	/// ignores taps in the meantime. It also passes the new state to the camera control script and
	/// its touch pad. Zooming in first closes the tutorial, and each step also nudges the camera
	/// toward a 0.1 x offset.
	/// </summary>
	public IEnumerator Zoom()
	{
		if (zoomedIn)
		{
			zooming = true;
			zoomedIn = false;
			cameraControlScript.zoomedIn = false;
			if (!silenced && !knifeActive)
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
			}
			else
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			}
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			// Zooming out steps through 9 to 17 in 9 steps and then settles on 18.25. Each wait is
			// 0.016 × slowMoFactor game seconds, which is 0.016 s of real time at either time
			// scale.
			for (float fieldOfView = 9; fieldOfView < 18; fieldOfView += 1)
			{
				mainCamera.fieldOfView = fieldOfView;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		}
		else
		{
			if (isTutorialOn)
			{
				ToggleTutorialObjects();
			}
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
			// Zooming in runs 18.2, 17.2 … 11.2, which is 8 steps, then jumps to 9.175.
			for (float fieldOfView = 18.2f; fieldOfView > 10; fieldOfView -= 1)
			{
				mainCamera.fieldOfView = fieldOfView;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.1f, 0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}
	}
	
	public void CheckSlowMo()
	{
		if (slowMoGUI.guiTexture.HitTest(fingerPos))
		{
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Switches between normal and quarter speed. It changes Time.timeScale, slowMoFactor, audio
	/// pitch, the touch pad and muzzle-flash scripts, and the shell frame time together; these must
	/// stay in step because waits elsewhere are scaled by slowMoFactor. In slow motion the ejected
	/// objects are parented to the gun body; at normal speed they are detached.
	/// </summary>
	public void SlowMo()
	{
		if (isSlowMo)
		{
			ejectingObjects.transform.parent = null;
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
		}
		else
		{
			ejectingObjects.transform.parent = gunBody.transform;
			audio.PlayOneShot(menuSound2);
			isSlowMo = true;
			newMuzzleAnimationScript.isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			slowMoGUI.guiTexture.texture = slowMo2DTexture;
			// At a time scale of 0.25, a WaitForSeconds of 0.01 lasts 0.04 real seconds, so shell
			// spin frames show longer than at normal speed, where 0.016 lasts 0.016 s.
			Time.timeScale = 0.25f;
			slowMoFactor = 0.25f;
			audio.pitch = 0.75f;
			cameraControlScript.speed = 2;
			animationFrameTime = 0.01f;
		}
	}
	
	public void CheckLimitedAmmo()
	{
		if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos))
		{
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Toggles unlimited ammo, and turning it on refills to 30. The unlimited behaviour itself
	/// happens in UpdateClip, which resets the count to 30 whenever it reaches 1.
	/// </summary>
	public void LimitAmmo()
	{
		if (unlimitedAmmo)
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
			ammo = 30;
			UpdateClip();
		}
	}
	
	public void CheckThumbstick()
	{
		if (thumbstickControlGUI.guiTexture.HitTest(fingerPos))
		{
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Flips the thumbstick direction, saves it to PlayerPrefs so Start restores it later, and
	/// passes it to the camera control script.
	/// </summary>
	public void SetThumbstick()
	{
		if (regularThumbstick)
		{
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1f);
			cameraControlScript.thumbstickDirection = -1f;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1f);
			cameraControlScript.thumbstickDirection = 1f;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
		}
	}
	
	public void CheckAccessories()
	{
		if (GUIControlAccessoriesTab.guiTexture.HitTest(fingerPos))
		{
			ChooseAccessories();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Opens the accessories panel over settings: isSettingsMenu stays true while isAccessoriesMenu
	/// becomes true, which is what routes Update's taps to the accessories checks.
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
	
	/// <summary>
	/// The fire selector cycles safety → semi → auto → semi → safety. modeChanged makes the four
	/// ifs act as a single choice, so each tap moves exactly one step, and needToBeSafe tells the
	/// two semi states apart. For example, a tap from auto gives semi with needToBeSafe set, and
	/// the next tap gives safety rather than auto.
	/// </summary>
	public void CheckFireRate()
	{
		if (GUIFireMode.guiTexture.HitTest(fingerPos))
		{
			bool modeChanged = false;
			if (safetyOn && !modeChanged)
			{
				modeChanged = true;
				semiOn = true;
				safetyOn = false;
				GUIFireMode.guiTexture.texture = GUISemiOn;
				gunBody.animation.Play("Semi");
				audio.PlayOneShot(emptyClick);
			}
			if (semiOn && !needToBeSafe && !modeChanged)
			{
				modeChanged = true;
				semiOn = false;
				autoOn = true;
				if (!burstFire)
				{
					GUIFireMode.guiTexture.texture = GUIAutoOn;
				}
				else
				{
					GUIFireMode.guiTexture.texture = GUIBurstOn;
				}
				gunBody.animation.Play("Auto");
				audio.PlayOneShot(emptyClick);
			}
			if (autoOn && !modeChanged)
			{
				modeChanged = true;
				autoOn = false;
				semiOn = true;
				needToBeSafe = true;
				GUIFireMode.guiTexture.texture = GUISemiOn;
				gunBody.animation.Play("SemiReturn");
				audio.PlayOneShot(emptyClick);
			}
			if (semiOn && needToBeSafe && !modeChanged)
			{
				modeChanged = true;
				semiOn = false;
				safetyOn = true;
				needToBeSafe = false;
				GUIFireMode.guiTexture.texture = GUISafetyOn;
				gunBody.animation.Play("SafeReturn");
				audio.PlayOneShot(emptyClick);
			}
		}
	}
	
	public void CheckBipod()
	{
		if (silencerAttachedGUI.guiTexture.HitTest(fingerPos))
		{
			ToggleBipod();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Shows the folded or deployed bipod meshes for whichever side is in view and swaps the toggle
	/// texture. Folding it outside zoom also hides the touch pad GUI and eases the camera back with
	/// ReturnCamera; deploying it flashes the touch pad GUI.
	/// </summary>
	public void ToggleBipod()
	{
		if (bipodActive)
		{
			bipodActive = false;
			audio.PlayOneShot(menuSound1);
			silencerAttachedGUI.guiTexture.texture = silencerAttachedTexture;
			if (viewNormal)
			{
				bipodUp.renderer.enabled = true;
				bipodDown.renderer.enabled = false;
				bipodDownRear.renderer.enabled = false;
			}
			else
			{
				bipodUpOS.renderer.enabled = true;
				bipodDownOS.renderer.enabled = false;
				bipodDownRearOS.renderer.enabled = false;
			}
			if (!zoomedIn && !zoomedOut)
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				StartCoroutine(ReturnCamera());
			}
		}
		else
		{
			bipodActive = true;
			audio.PlayOneShot(menuSound2);
			silencerAttachedGUI.guiTexture.texture = silencerDetachedTexture;
			if (viewNormal)
			{
				bipodUp.renderer.enabled = false;
				bipodDown.renderer.enabled = true;
				bipodDownRear.renderer.enabled = true;
			}
			else
			{
				bipodUpOS.renderer.enabled = false;
				bipodDownOS.renderer.enabled = true;
				bipodDownRearOS.renderer.enabled = true;
			}
			if (!zoomedIn && !zoomedOut)
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			}
		}
	}
	
	/// <summary>
	/// Eases the camera toward its rest spot over 31 steps spaced about 0.016 s of real time apart.
	/// </summary>
	public IEnumerator ReturnCamera()
	{
		for (int step = 1; step < 32; step++)
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, 0, viewDifferentOffset), Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
	}
	
	public void CheckOtherSide()
	{
		if (otherSideGUI.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine(ToggleOtherSide());
		}
	}
	
	/// <summary>
	/// Turns to the other side of the gun in two phases. It first sets an intermediate camera
	/// offset that Update begins easing toward and waits a quarter second of real time. It then
	/// swaps the visible meshes, mirrors the ammo indicator, rotates the camera to y 180 and sets
	/// the final offset. The return trip mirrors this and ends at offset 0.
	/// </summary>
	public IEnumerator ToggleOtherSide()
	{
		if (viewNormal)
		{
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBody.renderer.enabled = false;
			innerBarrel.renderer.enabled = false;
			gunBack.renderer.enabled = true;
			if (bipodActive)
			{
				bipodUp.renderer.enabled = false;
				bipodDown.renderer.enabled = false;
				bipodDownRear.renderer.enabled = false;
				bipodUpOS.renderer.enabled = false;
				bipodDownOS.renderer.enabled = true;
				bipodDownRearOS.renderer.enabled = true;
			}
			else
			{
				bipodUp.renderer.enabled = false;
				bipodDown.renderer.enabled = false;
				bipodDownRear.renderer.enabled = false;
				bipodUpOS.renderer.enabled = true;
				bipodDownOS.renderer.enabled = false;
				bipodDownRearOS.renderer.enabled = false;
			}
			// A negative x scale mirrors the ammo indicator for the reversed view, and a pending
			// bump switches to its mirrored texture.
			Vector3 indicatorScale = clipIndicator.transform.localScale;
			indicatorScale.x = -0.0875f;
			clipIndicator.transform.localScale = indicatorScale;
			if (needsBump)
			{
				clipIndicator.guiTexture.texture = ammoBumpReverse;
			}
			if (isTutorialOn)
			{
				TutorialStep(tutorialStep);
			}
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 180;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 3.36f;
			viewHeightJumpOffset = 0;
		}
		else
		{
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBody.renderer.enabled = true;
			innerBarrel.renderer.enabled = true;
			gunBack.renderer.enabled = false;
			if (bipodActive)
			{
				bipodUp.renderer.enabled = false;
				bipodDown.renderer.enabled = true;
				bipodDownRear.renderer.enabled = true;
				bipodUpOS.renderer.enabled = false;
				bipodDownOS.renderer.enabled = false;
				bipodDownRearOS.renderer.enabled = false;
			}
			else
			{
				bipodUp.renderer.enabled = true;
				bipodDown.renderer.enabled = false;
				bipodDownRear.renderer.enabled = false;
				bipodUpOS.renderer.enabled = false;
				bipodDownOS.renderer.enabled = false;
				bipodDownRearOS.renderer.enabled = false;
			}
			if (needsBump)
			{
				clipIndicator.guiTexture.texture = ammoBump;
			}
			Vector3 indicatorScale = clipIndicator.transform.localScale;
			indicatorScale.x = 0.0875f;
			clipIndicator.transform.localScale = indicatorScale;
			if (isTutorialOn)
			{
				TutorialStep(tutorialStep);
			}
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 0;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
		}
	}
	
	public void CheckSettings()
	{
		if (!isAccessoriesMenu)
		{
			if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
			{
				StartCoroutine(ToggleSettings());
			}
		}
		else if (GUIControlSettingsTab.guiTexture.HitTest(fingerPos))
		{
			backToSettings = true;
			StartCoroutine(ToggleSettings());
		}
	}
	
	/// <summary>
	/// Opens or closes the settings panel, or switches from accessories back to settings when
	/// backToSettings is set, enabling the matching GUI textures in each case. isBusy stays true
	/// until the next frame, which blocks CheckSettings, firing and SlideTouch in the meantime.
	/// </summary>
	public IEnumerator ToggleSettings()
	{
		isBusy = true;
		if (isSettingsMenu)
		{
			// When the menu is open there are three cases: closing from accessories, returning
			// from accessories to settings (which clears backToSettings), or closing plain
			// settings. Opening settings also closes the tutorial overlay.
			if (isAccessoriesMenu && !backToSettings)
			{
				audio.PlayOneShot(menuSound1);
				isSettingsMenu = false;
				isAccessoriesMenu = false;
				accessoriesMenuGUI.guiTexture.enabled = false;
				knifeAttachedGUI.guiTexture.enabled = false;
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
				audio.PlayOneShot(menuSound2);
				isSettingsMenu = true;
				isAccessoriesMenu = false;
				knifeAttachedGUI.guiTexture.enabled = false;
				GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
				settingsMenuGUI.guiTexture.enabled = true;
				accessoriesMenuGUI.guiTexture.enabled = false;
				slowMoGUI.guiTexture.enabled = true;
				unlimitedAmmoGUI.guiTexture.enabled = true;
				thumbstickControlGUI.guiTexture.enabled = true;
				otherSideGUI.guiTexture.enabled = false;
				topMenuGUI.guiTexture.enabled = true;
				backToSettings = false;
				if (isTutorialOn)
				{
					ToggleTutorialObjects();
				}
			}
			else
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
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			isAccessoriesMenu = false;
			knifeAttachedGUI.guiTexture.enabled = false;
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
	
	/// <summary>
	/// Closes settings on a tap outside the settings panel that is not on the select-gun control,
	/// or on a tap on the close control at any time.
	/// </summary>
	public void CheckCloseSettings()
	{
		if ((!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos)) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine(ToggleSettings());
		}
	}
	
	public void CheckTutorial()
	{
		if (GUITutorialButton.guiTexture.HitTest(fingerPos))
		{
			ToggleTutorialObjects();
		}
	}
	
	/// <summary>
	/// Turning the tutorial on first leaves slow motion and zoom, then shows the current step.
	/// Turning it off hides the text and arrow and fades out any visible slide or trigger hint.
	/// </summary>
	public void ToggleTutorialObjects()
	{
		if (!isTutorialOn)
		{
			if (isSlowMo)
			{
				SlowMo();
			}
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.guiTexture.enabled = true;
			if (zoomedIn)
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
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
			if (TutorialTrigger.enabled)
			{
				StartCoroutine(FadeOut(TutorialTrigger));
			}
			if (TutorialSlide.enabled)
			{
				StartCoroutine(FadeOut(TutorialSlide));
			}
		}
	}
	
	/// <summary>
	/// Moves the arrow toward arrowDestination every 0.016 s while the tutorial is on and at step
	/// 1; arrowAnimating stops TutorialStep from starting a second copy.
	/// </summary>
	public IEnumerator AnimateArrow()
	{
		TutorialArrow.guiTexture.enabled = true;
		Transform arrowTransform = TutorialArrow.transform;
		arrowAnimating = true;
		while (tutorialStep == 1 && isTutorialOn)
		{
			Vector3 arrowPosition = arrowTransform.position;
			arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
			arrowTransform.position = arrowPosition;
			yield return new WaitForSeconds(0.016f);
		}
		arrowAnimating = false;
	}
	
	/// <summary>
	/// A fire button press marks the trigger as held, fires if the gun is idle, and records the tap
	/// reference unless the press falls inside AutoFireHold's window after a release. Inside that
	/// window the references differ, so the timer started by this press does not continue auto
	/// fire.
	/// </summary>
	public void CheckFireButton()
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
			GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
		}
	}
	
	/// <summary>
	/// A chambered gun fires and starts the auto-fire timer; an empty chamber clicks, or thrusts
	/// the bayonet when the knife is active.
	/// </summary>
	public void FireFromButton()
	{
		if (!isBusy)
		{
			if (chambered)
			{
				StartCoroutine(FireGun());
				StartCoroutine(ConstantFireTimer());
			}
			else if (!knifeActive)
			{
				audio.PlayOneShot(emptyClick);
			}
			else
			{
				StartCoroutine(FireBayonet());
			}
		}
	}
	
	/// <summary>
	/// Keeps autoFireHold true for 0.11 s after each release.
	/// </summary>
	public IEnumerator AutoFireHold()
	{
		autoFireHold = true;
		yield return new WaitForSeconds(0.11f);
		autoFireHold = false;
	}
	
	/// <summary>
	/// Waits one cycle, 0.0625 s or 0.1 s in burst mode, then continues auto fire only if no
	/// release has happened since the press that started it. These are game seconds, so in slow
	/// motion the real fire rate drops to a quarter.
	/// </summary>
	public IEnumerator ConstantFireTimer()
	{
		if (!burstFire)
		{
			yield return new WaitForSeconds(0.0625f);
		}
		else
		{
			yield return new WaitForSeconds(0.1f);
		}
		if (triggerTapReference == currentTapReference)
		{
			CheckAutoFire();
		}
	}
	
	/// <summary>
	/// Repeats a shot only in full auto (not semi, safety or burst) while the trigger is held, and
	/// schedules the next check. Three-round mode stops scheduling once bulletsFired reaches 3, and
	/// an empty chamber clicks and ends the chain.
	/// </summary>
	public void CheckAutoFire()
	{
		if (triggerHeldDown && !semiOn && !safetyOn && !burstFire)
		{
			if (chambered)
			{
				StartCoroutine(FireGun());
				if (is3Round)
				{
					if (bulletsFired < 3)
					{
						StartCoroutine(ConstantFireTimer());
					}
				}
				else
				{
					StartCoroutine(ConstantFireTimer());
				}
				if (unlimitedAmmo && needsBump)
				{
					chambered = false;
				}
			}
			else
			{
				audio.PlayOneShot(emptyClick);
			}
		}
	}
	
	/// <summary>
	/// The reload control normally starts Reload; when a bump is pending it refills with Bump
	/// instead.
	/// </summary>
	public void CheckReloadButton()
	{
		if (GUIControlReload.guiTexture.HitTest(fingerPos))
		{
			if (!needsBump)
			{
				cameraControlScript.SetNavigate(false);
				StartCoroutine(Reload());
			}
			else
			{
				needsBump = false;
				StartCoroutine(Bump());
			}
		}
	}
	
	/// <summary>
	/// Plays the reload animation and refills to 30, dropping the count to 0 at once. ClipOut is
	/// skipped when a replacement magazine is already on screen. Nothing happens while busy or
	/// firing, and isBusy is held for about 1.25 s, or 0.45 s when ClipOut is skipped.
	/// </summary>
	public IEnumerator Reload()
	{
		if (!isBusy && !isFiring)
		{
			ammo = 0;
			isBusy = true;
			if (!newAmmoOnScreen)
			{
				audio.PlayOneShot(reload1);
				gunBody.animation.Rewind("ClipOut");
				gunBody.animation.Play("ClipOut");
				yield return new WaitForSeconds(0.8f);
			}
			bullet.renderer.enabled = true;
			gunBody.animation.Rewind("ClipIn");
			gunBody.animation.Play("ClipIn");
			yield return new WaitForSeconds(0.45f);
			audio.PlayOneShot(reload2);
			clipFull.active = true;
			isBusy = false;
			ammo = 30;
			// With nothing chambered the tutorial returns to the slide step; otherwise it goes to
			// the trigger step.
			if (!chambered)
			{
				TutorialStep(1);
			}
			else
			{
				TutorialStep(3);
			}
			UpdateClip();
			newAmmoOnScreen = false;
			ammoNeedsGuiding = false;
			ammoAttached = true;
			ammoOnscreen = true;
		}
	}
	
	/// <summary>
	/// After 0.5 s, plays the replacement magazine's entrance and marks it as on screen, which lets
	/// SlideTouch grab it and lets Update drop it.
	/// </summary>
	public IEnumerator GetNewAmmo()
	{
		gettingAmmo = true;
		audio.PlayOneShot(reload3);
		bullet.renderer.enabled = true;
		clipIndicator.guiTexture.enabled = true;
		yield return new WaitForSeconds(0.5f);
		gunBody.animation.Play("ClipAppear");
		newAmmoOnScreen = true;
		ammoNeedsGuiding = true;
		gettingAmmo = false;
	}
	
	/// <summary>
	/// Refills to 30 and plays the bump animation, using the top-lock variant when topLock is set.
	/// </summary>
	public IEnumerator Bump()
	{
		ammo = 30;
		UpdateClip();
		audio.PlayOneShot(reload3);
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
	/// Raycasts up to 5 units from the tap and acts on the named control it hits: the burst
	/// selector, fire selector, trigger or auto-fire toggle. It is skipped while isFiring is set,
	/// which triggerHold keeps on briefly after each trigger shot.
	/// </summary>
	public void CheckColliders()
	{
		if (isFiring)
		{
			return;
		}
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (!Physics.Raycast(ray, out hit, 5))
		{
			return;
		}
		
		// Burst toggle: the indicator shows the burst texture only in auto, because semi keeps its
		// own texture.
		if (hit.collider.name == "BurstSelectorControl")
		{
			if (burstFire)
			{
				burstFire = false;
				audio.PlayOneShot(emptyClick);
				if (autoOn)
				{
					GUIFireMode.guiTexture.texture = GUIAutoOn;
				}
				if (semiOn)
				{
					GUIFireMode.guiTexture.texture = GUISemiOn;
				}
			}
			else
			{
				burstFire = true;
				audio.PlayOneShot(emptyClick);
				if (autoOn)
				{
					GUIFireMode.guiTexture.texture = GUIBurstOn;
				}
				if (semiOn)
				{
					GUIFireMode.guiTexture.texture = GUISemiOn;
				}
			}
		}
		
		// The same selector cycle as CheckFireRate, reached by tapping the selector on the model.
		if (hit.collider.name == "FireSelectorControl")
		{
			bool modeChanged = false;
			if (safetyOn && !modeChanged)
			{
				modeChanged = true;
				semiOn = true;
				safetyOn = false;
				GUIFireMode.guiTexture.texture = GUISemiOn;
				gunBody.animation.Play("Semi");
				audio.PlayOneShot(emptyClick);
			}
			if (semiOn && !needToBeSafe && !modeChanged)
			{
				modeChanged = true;
				semiOn = false;
				autoOn = true;
				if (!burstFire)
				{
					GUIFireMode.guiTexture.texture = GUIAutoOn;
				}
				else
				{
					GUIFireMode.guiTexture.texture = GUIBurstOn;
				}
				gunBody.animation.Play("Auto");
				audio.PlayOneShot(emptyClick);
			}
			if (autoOn && !modeChanged)
			{
				modeChanged = true;
				autoOn = false;
				semiOn = true;
				needToBeSafe = true;
				GUIFireMode.guiTexture.texture = GUISemiOn;
				gunBody.animation.Play("SemiReturn");
				audio.PlayOneShot(emptyClick);
			}
			if (semiOn && needToBeSafe && !modeChanged)
			{
				modeChanged = true;
				semiOn = false;
				safetyOn = true;
				needToBeSafe = false;
				GUIFireMode.guiTexture.texture = GUISafetyOn;
				gunBody.animation.Play("SafeReturn");
				audio.PlayOneShot(emptyClick);
			}
		}
		
		// A trigger press acts like the fire button, and triggerHold also sets isFiring briefly,
		// which blocks further collider taps and shake firing.
		if (hit.collider.name == "TriggerControl")
		{
			if (!autoFireHold)
			{
				currentTapReference = triggerTapReference;
			}
			triggerHeldDown = true;
			cameraControlScript.SetNavigate(false);
			if (!isBusy)
			{
				if (chambered)
				{
					StartCoroutine(FireGun());
					StartCoroutine(ConstantFireTimer());
					if (unlimitedAmmo && needsBump)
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
		
		if (hit.collider.name == "AutoFireControl")
		{
			ToggleFireMode();
		}
	}
	
	/// <summary>
	/// Outside burst mode, fires one shot unless safety is on. In burst mode the auto position
	/// fires a burst, safety clicks and semi fires one shot. FireGun yields only inside the burst
	/// loop, so single shots complete within the StartCoroutine call.
	/// </summary>
	public IEnumerator FireGun()
	{
		if (!burstFire)
		{
			if (!safetyOn)
			{
				FireSingleShot();
			}
			else
			{
				audio.PlayOneShot(emptyClick);
			}
		}
		else
		{
			if (autoOn)
			{
				gunBody.animation.Rewind("BurstFire");
				gunBody.animation.Play("BurstFire");
				if (ammo < 0)
				{
					ammo = 0;
				}
				// Burst length follows the magazine: 3 with at least 3 rounds or with unlimited
				// ammo, otherwise the remaining 2 or 1.
				if (ammo >= 3 || unlimitedAmmo)
				{
					burstVar = 3;
				}
				if (ammo == 2 && !unlimitedAmmo)
				{
					burstVar = 2;
				}
				if (ammo == 1 && !unlimitedAmmo)
				{
					burstVar = 1;
				}
				if (isTutorialOn && !firstBulletFired)
				{
					firstBulletFired = false;
					StartCoroutine(FadeOut(TutorialTrigger));
				}
				if (ammo == 0)
				{
					TutorialStep(4);
				}
				Flash();
				// Each round in the burst takes one from the count, ejects a shell, restarts the
				// muzzle flash and counts toward bulletsFired, with 0.0341 s between rounds; Flash
				// plays the burst sound once before the loop.
				for (int shot = 0; shot < burstVar; shot++)
				{
					if (ammo > 0)
					{
						ammo--;
						UpdateClip();
					}
					StartCoroutine(EjectShell());
					newMuzzleFlash.active = true;
					newMuzzleAnimationScript.animationIndex = 0;
					bulletsFired++;
					yield return new WaitForSeconds(0.0341f);
				}
				// A magazine that is empty after the burst leaves the chamber empty and hides the
				// visible round.
				if (ammo == 0)
				{
					chambered = false;
					bullet.renderer.enabled = false;
				}
			}
			if (safetyOn)
			{
				audio.PlayOneShot(emptyClick);
			}
			if (semiOn)
			{
				FireSingleShot();
			}
		}
	}
	
	/// <summary>
	/// Fires one shot: chooses the bipod or standing fire animation, ejects a shell, flashes and
	/// counts the shot. The chamber check comes before the decrement because ammo does not include
	/// the chambered round: with 1 in the magazine, a shot leaves 0 and still chambered, and the
	/// next shot finds 0 and empties the chamber.
	/// </summary>
	void FireSingleShot()
	{
		if (bipodActive)
		{
			gunBody.animation.Rewind("FireBipod");
			gunBody.animation.Play("FireBipod");
		}
		else
		{
			gunBody.animation.Rewind("Fire");
			gunBody.animation.Play("Fire");
		}
		if (ammo == 0)
		{
			chambered = false;
			bullet.renderer.enabled = false;
		}
		if (ammo > 0)
		{
			ammo--;
			UpdateClip();
		}
		if (isTutorialOn && !firstBulletFired)
		{
			firstBulletFired = false;
			StartCoroutine(FadeOut(TutorialTrigger));
		}
		if (ammo == 0)
		{
			TutorialStep(4);
		}
		StartCoroutine(EjectShell());
		Flash();
		bulletsFired++;
	}
	
	/// <summary>
	/// The bayonet thrust holds isBusy for 0.85 s, with the whoosh 0.35 s in.
	/// </summary>
	public IEnumerator FireBayonet()
	{
		isBusy = true;
		gunBody.animation.Rewind("FireBayonet");
		gunBody.animation.Play("FireBayonet");
		yield return new WaitForSeconds(0.35f);
		audio.PlayOneShot(whoosh);
		yield return new WaitForSeconds(0.5f);
		isBusy = false;
	}
	
	/// <summary>
	/// Takes the shell in the current pool slot, enables it, restarts its Eject animation and
	/// chooses a slow or fast texture spin at random, then advances the slot. After a delay it
	/// plays the shell-drop sound on the next source in the rotation.
	/// </summary>
	public IEnumerator EjectShell()
	{
		GameObject ejectedShell = null;
		switch (ejectShellReference)
		{
			case 1: ejectedShell = shell1; break;
			case 2: ejectedShell = shell2; break;
			case 3: ejectedShell = shell3; break;
			case 4: ejectedShell = shell4; break;
			case 5: ejectedShell = shell5; break;
			case 6: ejectedShell = shell6; break;
			case 7: ejectedShell = shell7; break;
			case 8: ejectedShell = shell8; break;
		}
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		int randomShellSpeed = Random.Range(0, 2);
		if (randomShellSpeed == 0)
		{
			StartCoroutine(ShellSpinSlow(ejectedShell));
		}
		else
		{
			StartCoroutine(ShellSpinFast(ejectedShell));
		}
		float waitTime = 0.6f + ejectShellReference / 10;
		// The slot cycles 1 → 2 → … → 8 → 1: 8 % 8 gives 0, and the increment then gives 1.
		ejectShellReference %= 8;
		ejectShellReference++;
		yield return new WaitForSeconds(waitTime);
		shellSoundMaker[shellSoundEmitter].Stop();
		shellSoundMaker[shellSoundEmitter].Play();
		shellSoundEmitter++;
		if (shellSoundEmitter == shellSoundMaker.Length)
		{
			shellSoundEmitter = 0;
		}
	}
	
	/// <summary>
	/// Plays spin frames from a texture sheet divided into eighths across and sixteenths down,
	/// using columns 1 to 7 for each of the rows from 0 to -0.4375. That gives 56 frames, each held
	/// for animationFrameTime.
	/// </summary>
	public IEnumerator ShellSpinSlow(GameObject shell)
	{
		yield return new WaitForSeconds(0.02f);
		for (float frame = 1; frame < 8; frame += 1)
		{
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * frame, 0));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * frame, -0.0625f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * frame, -0.125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * frame, -0.1875f));
			yield return new WaitForSeconds(animationFrameTime);
		}
		for (float frame = 1; frame < 8; frame += 1)
		{
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * frame, -0.25f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * frame, -0.3125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * frame, -0.375f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * frame, -0.4375f));
			yield return new WaitForSeconds(animationFrameTime);
		}
	}
	
	/// <summary>
	/// A faster spin over the same sheet: it uses every other row (0, -0.125, -0.25, -0.375) and
	/// runs the pattern twice, 56 frames in all.
	/// </summary>
	public IEnumerator ShellSpinFast(GameObject shell)
	{
		for (int pass = 0; pass < 2; pass++)
		{
			for (float frame = 1; frame < 8; frame += 1)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * frame, 0));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * frame, -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
			for (float frame = 1; frame < 8; frame += 1)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * frame, -0.25f));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * frame, -0.375f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}
	
	/// <summary>
	/// Shows the indicator texture for the current count, 0 to 30; values outside that range leave
	/// the texture unchanged. With unlimited ammo, a count of 1 shows ammo1 and is then reset to
	/// 30, so a shot from 2 leaves 1 and this turns it into 30.
	/// </summary>
	public void UpdateClip()
	{
		switch (ammo)
		{
			case 0: clipIndicator.guiTexture.texture = ammo0; break;
			case 1:
				clipIndicator.guiTexture.texture = ammo1;
				if (unlimitedAmmo)
				{
					ammo = 30;
				}
				break;
			case 2: clipIndicator.guiTexture.texture = ammo2; break;
			case 3: clipIndicator.guiTexture.texture = ammo3; break;
			case 4: clipIndicator.guiTexture.texture = ammo4; break;
			case 5: clipIndicator.guiTexture.texture = ammo5; break;
			case 6: clipIndicator.guiTexture.texture = ammo6; break;
			case 7: clipIndicator.guiTexture.texture = ammo7; break;
			case 8: clipIndicator.guiTexture.texture = ammo8; break;
			case 9: clipIndicator.guiTexture.texture = ammo9; break;
			case 10: clipIndicator.guiTexture.texture = ammo10; break;
			case 11: clipIndicator.guiTexture.texture = ammo11; break;
			case 12: clipIndicator.guiTexture.texture = ammo12; break;
			case 13: clipIndicator.guiTexture.texture = ammo13; break;
			case 14: clipIndicator.guiTexture.texture = ammo14; break;
			case 15: clipIndicator.guiTexture.texture = ammo15; break;
			case 16: clipIndicator.guiTexture.texture = ammo16; break;
			case 17: clipIndicator.guiTexture.texture = ammo17; break;
			case 18: clipIndicator.guiTexture.texture = ammo18; break;
			case 19: clipIndicator.guiTexture.texture = ammo19; break;
			case 20: clipIndicator.guiTexture.texture = ammo20; break;
			case 21: clipIndicator.guiTexture.texture = ammo21; break;
			case 22: clipIndicator.guiTexture.texture = ammo22; break;
			case 23: clipIndicator.guiTexture.texture = ammo23; break;
			case 24: clipIndicator.guiTexture.texture = ammo24; break;
			case 25: clipIndicator.guiTexture.texture = ammo25; break;
			case 26: clipIndicator.guiTexture.texture = ammo26; break;
			case 27: clipIndicator.guiTexture.texture = ammo27; break;
			case 28: clipIndicator.guiTexture.texture = ammo28; break;
			case 29: clipIndicator.guiTexture.texture = ammo29; break;
			case 30: clipIndicator.guiTexture.texture = ammo30; break;
		}
	}
	
	/// <summary>
	/// In burst mode with more than one round, the whole burst is a single burstShot clip.
	/// Otherwise the muzzle flash restarts and the gunshot plays on the next pooled source, so
	/// recent shots on other sources keep playing instead of being cut off.
	/// </summary>
	public void Flash()
	{
		if (burstFire && !semiOn && burstVar != 1)
		{
			if (burstVar > 1)
			{
				audio.PlayOneShot(burstShot);
			}
			else
			{
				audio.PlayOneShot(gunShot);
			}
		}
		else
		{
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
	}
	
	/// <summary>
	/// Throws out a live round when the slide is pulled on a chambered gun. It uses the bullet pool
	/// but shares the slot counter with EjectShell, so shells and rounds advance one rotation; the
	/// drop sound plays through the main audio source.
	/// </summary>
	public IEnumerator EjectBullet()
	{
		GameObject ejectedShell = null;
		switch (ejectShellReference)
		{
			case 1: ejectedShell = bullet1; break;
			case 2: ejectedShell = bullet2; break;
			case 3: ejectedShell = bullet3; break;
			case 4: ejectedShell = bullet4; break;
			case 5: ejectedShell = bullet5; break;
			case 6: ejectedShell = bullet6; break;
			case 7: ejectedShell = bullet7; break;
			case 8: ejectedShell = bullet8; break;
		}
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		int randomShellSpeed = Random.Range(0, 2);
		if (randomShellSpeed == 0)
		{
			StartCoroutine(ShellSpinSlow(ejectedShell));
		}
		else
		{
			StartCoroutine(ShellSpinFast(ejectedShell));
		}
		float waitTime = 0.6f + ejectShellReference / 10;
		ejectShellReference %= 8;
		ejectShellReference++;
		yield return new WaitForSeconds(waitTime);
		audio.PlayOneShot(shellEmpty);
	}
	
	/// <summary>
	/// Keeps isFiring true for 0.1 s after a trigger shot, or 0.2 s in burst mode.
	/// </summary>
	public IEnumerator triggerHold()
	{
		isFiring = true;
		if (!burstFire)
		{
			yield return new WaitForSeconds(0.1f);
		}
		else
		{
			yield return new WaitForSeconds(0.2f);
		}
		isFiring = false;
	}
	
	public void CheckSlide()
	{
	}
	
	public void ToggleFilteredTexture()
	{
	}
	
	/// <summary>
	/// Follows a held touch each frame. On the slide control it moves the slide by the finger's x
	/// travel since the drag began. On the magazine control, outside zoom, it pulls the attached
	/// magazine down and detaches it past a threshold, or drags the replacement magazine and seats
	/// it when it reaches the well.
	/// </summary>
	public IEnumerator SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (!Physics.Raycast(ray, out hit, 5))
		{
			yield break;
		}
		
		if (hit.collider.name == "SlideControl")
		{
			cameraControlScript.SetNavigate(false);
			if (!slideOffsetCalc)
			{
				slideOffset = hit.point.x;
				slideOffsetCalc = true;
			}
			// Slide x equals the rest position plus the finger travel; for example, a 0.01 drag to
			// the left from rest gives slideReturnPosition - 0.01. The slide follows only while
			// the result lies between -0.0217 and the rest position, so it never moves forward of
			// rest; the snap to the rear happens in Update.
			slideCalc = slideReturnPosition + hit.point.x - slideOffset;
			if (slideCalc > -0.0217f && slideCalc < slideReturnPosition)
			{
				Vector3 slidePosition = slide.transform.position;
				slidePosition.x = slideCalc;
				slide.transform.position = slidePosition;
			}
			userSliding = true;
			gunBody.animation.wrapMode = WrapMode.Once;
		}
		
		// First contact stores the start point, disables the other colliders so the raycast keeps
		// hitting the magazine, and enlarges the magazine's box collider for the drag; the release
		// code in Update undoes both.
		if (hit.collider.name == "MagazineControl" && !zoomedIn)
		{
			if (!ammoControlTouched)
			{
				ammoControlTouched = true;
				ammoControlOriginalPosition = hit.point.y;
				ammoControlOriginalPositionX = hit.point.x;
				otherColliders.SetActiveRecursively(false);
				if (newAmmoOnScreen)
				{
					newAmmoTouchedOnce = true;
				}
				magazineBoxCollider.size = new Vector3(0.3f, 0.3f, 0.05f);
			}
			ammoControlCurrentPosition = hit.point.y;
			ammoControlCurrentPositionX = hit.point.x;
			// Offsets are finger travel times 10, with x also negated, so 0.025 of downward travel
			// gives -0.25, the detach threshold.
			ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10;
			ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX) * -10;
			if (ammoAttached)
			{
				if (ammoControlOffset <= 0)
				{
					Vector3 magazinePosition = ammoTransform.localPosition;
					magazinePosition.y = ammoCrateReturnPosition + ammoControlOffset;
					ammoTransform.localPosition = magazinePosition;
				}
				// Pulling an attached magazine down past -0.25 detaches it and empties the count;
				// the position is applied only for downward offsets, so the magazine cannot rise
				// above its seat.
				if (ammoControlOffset < -0.25f && ammoAttached)
				{
					ammoAttached = false;
					ammo = 0;
					audio.PlayOneShot(reload1);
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
					// The replacement magazine follows the finger from its spawn position and
					// tilts with height: at local y -1.5 the z angle is (-1.5 + 0.7) × 10 = -8.
					ammoTransform.localPosition = newAmmoReturnPosition + new Vector3(ammoControlOffsetX, ammoControlOffset, 0);
					Vector3 magazineAngles = ammoTransform.localEulerAngles;
					magazineAngles.z = (ammoTransform.localPosition.y + 0.7f) * 10;
					ammoTransform.localEulerAngles = magazineAngles;
					Vector3 ammoPosition = ammoTransform.localPosition;
					// Inside this box the magazine counts as inserted: ammo is refilled and the
					// flags return to the attached state, which also stops Update from moving it.
					if (ammoPosition.x > 1.01f && ammoPosition.x < 1.48f && ammoPosition.y < -1.06f && ammoPosition.y > -1.74f && !ammoAttached)
					{
						audio.PlayOneShot(reload2);
						gunBody.animation.Play("InsertClip");
						ammo = 30;
						UpdateClip();
						ammoAttached = true;
						ammoOnscreen = true;
						newAmmoOnScreen = false;
						ammoNeedsGuiding = false;
						newAmmoTouchedOnce = false;
						ammoAttached = true;
						yield return new WaitForSeconds(0.5f);
					}
				}
			}
			gunBody.animation.wrapMode = WrapMode.Once;
		}
	}
	
	/// <summary>
	/// Sets the tutorial text and hint graphics for a step. Hint positions are viewport
	/// coordinates, with separate values for each side of the gun. Steps 1 to 3 fade hints in or
	/// out only while the tutorial is showing; steps 4 and 5 change only the text.
	/// </summary>
	public void TutorialStep(int newStep)
	{
		tutorialStep = newStep;
		switch (tutorialStep)
		{
			case 1:
				tutorialText.guiTexture.texture = tutorialStep1;
				if (viewNormal)
				{
					// On the other side the arrow is flipped with a negative x scale and travels
					// toward the opposite edge.
					TutorialSlide.transform.position = new Vector3(0.5694f, 0.6732f, 1);
					TutorialArrow.transform.position = new Vector3(0.4893f, 0.6281f, 1);
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = 0;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.2266f;
				}
				else
				{
					TutorialSlide.transform.position = new Vector3(0.3244f, 0.6732f, 1);
					TutorialArrow.transform.position = new Vector3(0.3966f, 0.6281f, 1);
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = -0.2f;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.6219f;
				}
				if (isTutorialOn)
				{
					if (!TutorialSlide.enabled)
					{
						StartCoroutine(FadeIn(TutorialSlide));
					}
					if (!TutorialArrow.enabled)
					{
						StartCoroutine(FadeIn(TutorialArrow));
					}
					if (!arrowAnimating)
					{
						StartCoroutine(AnimateArrow());
					}
				}
				break;
			case 2:
				tutorialText.guiTexture.texture = tutorialStep2;
				if (isTutorialOn)
				{
					if (TutorialArrow.enabled)
					{
						StartCoroutine(FadeOut(TutorialArrow));
					}
					if (TutorialSlide.enabled)
					{
						StartCoroutine(FadeOut(TutorialSlide));
					}
				}
				break;
			case 3:
				tutorialText.guiTexture.texture = tutorialStep3;
				if (viewNormal)
				{
					TutorialTrigger.transform.position = new Vector3(0.441f, 0.4044f, 1);
				}
				else
				{
					TutorialTrigger.transform.position = new Vector3(0.39f, 0.4044f, 1);
				}
				if (isTutorialOn && !TutorialTrigger.enabled)
				{
					StartCoroutine(FadeIn(TutorialTrigger));
				}
				break;
			case 4:
				tutorialText.guiTexture.texture = tutorialStep4;
				break;
			case 5:
				tutorialText.guiTexture.texture = tutorialStep5;
				break;
		}
	}
	
	/// <summary>
	/// Fades a GUI texture from transparent to half alpha in 20 frames of 0.025 each, then sets it
	/// to exactly 0.5.
	/// </summary>
	public IEnumerator FadeIn(GUITexture fadeIn)
	{
		Color fadeColor = fadeIn.color;
		fadeColor.a = 0;
		fadeIn.color = fadeColor;
		fadeIn.guiTexture.enabled = true;
		for (float alpha = 0; alpha < 0.5f; alpha += 0.025f)
		{
			fadeColor = fadeIn.color;
			fadeColor.a = alpha;
			fadeIn.color = fadeColor;
			yield return null;
		}
		fadeColor = fadeIn.color;
		fadeColor.a = 0.5f;
		fadeIn.color = fadeColor;
	}
	
	/// <summary>
	/// Fades from half alpha to 0 over 20 frames, disables the texture, then restores alpha to 0.5
	/// for the next time it is shown.
	/// </summary>
	public IEnumerator FadeOut(GUITexture fadeOut)
	{
		Color fadeColor;
		for (float alpha = 0.5f; alpha > 0; alpha -= 0.025f)
		{
			fadeColor = fadeOut.color;
			fadeColor.a = alpha;
			fadeOut.color = fadeColor;
			yield return null;
		}
		fadeOut.guiTexture.enabled = false;
		fadeColor = fadeOut.color;
		fadeColor.a = 0.5f;
		fadeOut.color = fadeColor;
	}
	
	/// <summary>
	/// Fetches the camera control and muzzle animation scripts from their objects and hides the
	/// muzzle flash; much of the class uses these two references without checking them.
	/// </summary>
	public void Main()
	{
		cameraControlScript = mainCamera.GetComponent(typeof(FamasCameraControl)) as FamasCameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
