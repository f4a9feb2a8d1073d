/*
 * Simulates handling a rifle on a touch screen, in landscape. Update reads the single mouse/touch
 * pointer each frame and sends each press either to GUITexture hit tests or to physics raycasts
 * against colliders found by name. FixedUpdate treats a hard shake of the device as a trigger
 * pull. Shared flags such as isBusy, isFiring, chambered, ammoAttached and userSliding, plus the
 * ammo count, let the many coroutines started with StartCoroutine_Auto block one another and hand
 * work along. The usual round trip is: a full slide pull chambers a round and takes one from ammo,
 * each shot takes another, and UpdateClip shows the count. Awake must run first to find the GUI
 * objects, and cacheReturnPosition must finish 0.2 s after Start before any slide, trigger or
 * magazine drag can work.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
public class FNFalConstructor : MonoBehaviour
{
	public bool hasBaseWeaponPack;
	public GameObject gunBody;
	public GameObject slideHandle;
	public GameObject slide;
	public GameObject stock30;
	public GameObject stock60;
	public GameObject stock90;
	public GameObject stock120;
	public GameObject stock150;
	public GameObject stock180;
	public GameObject stockOS55;
	public GameObject stockOS85;
	/// <summary>
	/// Normal-side stock models, one per fold frame; stockState indexes this array from 0
	/// (unfolded) to 6 (folded), and exactly one entry is meant to be rendered.
	/// </summary>
	public GameObject[] stock;
	/// <summary>
	/// Other-side stock models, indexed by stockStateOS from 0 (unfolded) to 3 (folded).
	/// </summary>
	public GameObject[] stockOS;
	public GameObject trigger;
	public GameObject knife;
	public GameObject innerBarrel;
	public GameObject scope;
	public GameObject scopeOS;
	public GameObject grip;
	public GameObject gripOS;
	public GameObject torch;
	public GameObject torchOS1;
	public GameObject torchOS2;
	public GameObject torchGlow;
	public GameObject gunBack;
	public GameObject fireModeAuto;
	public GameObject fireModeSemi;
	public GameObject fireModeSafe;
	public GameObject chamber;
	public GameObject clipFull;
	public GameObject magazineCollider;
	public BoxCollider magazineBoxCollider;
	public GameObject otherColliders;
	public GameObject slideColliderControl;
	/// <summary>
	/// Selector state: 1 is full auto, 2 is semi and 3 is safe. Firing is refused at 3, and
	/// CheckAutoFire repeats shots only at 1.
	/// </summary>
	public float fireMode = 1;
	/// <summary>
	/// Records whether semi was reached from auto, so ToggleFireMode knows whether to go on to safe
	/// or back to auto.
	/// </summary>
	public bool modeJustAuto;
	public bool movingToOtherSide;
	public bool movingStock;
	public bool stockFolded;
	public bool stockTouched;
	public float stockCalc;
	public float stockTouchPosition;
	public bool slideTouched;
	public bool ammoControlTouched;
	public float ammoControlOriginalPosition;
	public float ammoControlCurrentPosition;
	/// <summary>
	/// True while the magazine sits in the gun. Dragging it down clears this flag, and any of the
	/// insert, Reload or Bump paths sets it again.
	/// </summary>
	public bool ammoAttached = true;
	public float ammoControlOffset;
	public float ammoControlAdjustedOffset;
	/// <summary>
	/// Local y of the seated magazine, cached once. Drags are measured from it, and a partly pulled
	/// magazine snaps back to it.
	/// </summary>
	public float ammoCrateReturnPosition;
	public bool ammoOnscreen = true;
	/// <summary>
	/// True while a replacement magazine, brought in by GetNewAmmo, waits to be dragged into the
	/// well.
	/// </summary>
	public bool newAmmoOnScreen;
	public Transform ammoTransform;
	public float ammoAcceleration;
	public bool ammoNeedsGuiding;
	public Vector3 newAmmoReturnPosition;
	public float ammoControlOriginalPositionX;
	public float ammoControlCurrentPositionX;
	public float ammoControlOffsetX;
	/// <summary>
	/// Set on the first grab of the replacement magazine. After that grab, letting go makes it fall
	/// like the old one.
	/// </summary>
	public bool newAmmoTouchedOnce;
	public bool gettingAmmo;
	public Camera mainCamera;
	public bool backToSettings;
	private Vector3 fingerPos;
	public GameObject newMuzzleFlash;
	public int stockState;
	public int stockStateOS;
	/// <summary>
	/// Stays false until the first release. Presses are ignored before then, so the touch still
	/// down when the scene opens cannot act on the gun.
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
	public GameObject GUIControlSettingsTab;
	public GameObject GUIControlAccessoriesTab;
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
	public GUITexture silencerAttachedGUI;
	public Texture2D silencerAttachedTexture;
	public Texture2D silencerDetachedTexture;
	public GUITexture fireModeGUI;
	public Texture2D autoFireTexture;
	public Texture2D round3Texture;
	public GUITexture lowerRailAttachedGUI;
	public Texture2D gripTorchTexture;
	public Texture2D gripTexture;
	public Texture2D nothingLowerTexture;
	public GUITexture gripAttachedGUI;
	public Texture2D gripAttachedTexture;
	public Texture2D gripDetachedTexture;
	public GUITexture torchAttachedGUI;
	public Texture2D torchAttachedTexture;
	public Texture2D torchDetachedTexture;
	public GUITexture scopeAttachedGUI;
	public Texture2D enabledTexture;
	public Texture2D disabledTexture;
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
	/// Current tutorial stage, 1 to 5, kept even while the tutorial is hidden so that turning it on
	/// resumes at the right hint.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public bool arrowAnimating;
	public float arrowDestination;
	public bool firstBulletFired;
	public Transform cameraTransform;
	public Texture2D accessoriesNone;
	public GUITexture clipIndicatorControl;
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
	public AudioClip selectiveFireSound;
	public AudioClip whoosh;
	public AudioClip torchClick;
	public AudioClip stockClick;
	public bool scopeAttached = true;
	public bool torchActive;
	public bool gripTorchAttached = true;
	public bool gripAttached;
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
	public bool viewNormal = true;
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
	/// <summary>
	/// Rounds left in the magazine, not counting a chambered round. Start overwrites this default
	/// with 30.
	/// </summary>
	public int ammo = 18;
	public int zoomDirection;
	public int zoomPivot;
	/// <summary>
	/// Counts releases. An auto-fire timer only goes on while this still equals
	/// currentTapReference, meaning no release has happened since the press.
	/// </summary>
	public int triggerTapReference;
	public int currentTapReference;
	public int bulletsFired;
	/// <summary>
	/// Picks which pooled shell or bullet object (1 to 8) the next ejection uses. EjectShell and
	/// EjectBullet both advance it.
	/// </summary>
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	public float slideOffset;
	public float slideCalc;
	public float slideReturnPosition;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	/// <summary>
	/// Either 1 or 0.25, matching Time.timeScale. Lerp rates are divided by it and waits are
	/// multiplied by it, so camera and UI motion keep real-time speed in slow motion.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration;
	/// <summary>
	/// Low-pass filtered accelerometer axes, used as the resting baseline in shake detection.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	/// <summary>
	/// Time of the last shake acted on, for the 0.5 s cooldown.
	/// </summary>
	public float lastTime;
	public float globalTriggerReturnPosition;
	public float topLockOffset;
	public float animationFrameTime;
	public Vector3 originalCameraPosition;
	public float tutorialCameraOffset;
	public FNFalCameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	public float speed = 5f;
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;
	public GameObject shell1;
	public GameObject shell2;
	public GameObject shell3;
	public GameObject shell4;
	public GameObject shell5;
	public GameObject shell6;
	public GameObject shell7;
	public GameObject shell8;
	public GameObject bullet1;
	public GameObject bullet2;
	public GameObject bullet3;
	public GameObject bullet4;
	public GameObject bullet5;
	public GameObject bullet6;
	public GameObject bullet7;
	public GameObject bullet8;
	/// <summary>
	/// Pool of sources for gunshots, used round-robin so that a new shot does not cut off the one
	/// before it.
	/// </summary>
	public AudioSource[] soundMaker;
	public AudioSource[] shellSoundMaker;
	private int soundEmitter;
	private int shellSoundEmitter;
	/// <summary>
	/// On pause, the FlurryAndroid session gets a 120000 ms (two minute) continue window and is
	/// then ended. On resume a new session is started.
	/// </summary>
	public virtual void OnApplicationPause(bool paused)
	{
		bool pausedState = true;
		if (paused == pausedState)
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
	/// Finds the GUI objects by hierarchy path and loads the menu textures from Resources.
	/// GameObject.Find returns null for a missing path, and later use of that field would then
	/// throw.
	/// </summary>
	public virtual void Awake()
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
	public virtual void Start()
	{
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		hasBaseWeaponPack = true;
		is3Round = false;
		// Every camera target in Update, Zoom and SlideTouch is this captured position plus an
		// offset, so it has to be read before the camera moves.
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		ammo = 30;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// The return positions are read after a short delay, not here.
		StartCoroutine_Auto(cacheReturnPosition());
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		// GetFloat returns 0 for a missing key, so only an explicitly saved -1 selects inverted
		// control. A first run gets regular control.
		float thumbstickValue = PlayerPrefs.GetFloat("thumbstickDirection");
		if (thumbstickValue == -1f)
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
		// Parenting these to gunBody makes them follow the body's fire and reload animations.
		newMuzzleFlash.transform.parent = gunBody.transform;
		torchGlow.transform.parent = gunBody.transform;
		// Time.timeScale is global and survives scene loads, so it is reset here together with
		// slowMoFactor to keep them in step.
		Time.timeScale = 1;
		slowMoFactor = 1;
	}
	/// <summary>
	/// Waits 0.2 s, then records where the slide, trigger and magazine rest. The slide uses world x
	/// and the trigger uses local x, matching how each is moved back on release.
	/// </summary>
	public virtual IEnumerator cacheReturnPosition()
	{
		yield return new WaitForSeconds(0.2f);
		slideReturnPosition = slide.transform.position.x;
		globalTriggerReturnPosition = trigger.transform.position.x;
		triggerReturnPosition = trigger.transform.localPosition.x;
		ammoTransform = clipFull.transform;
		// Makes the magazine's touch collider ride along with the magazine while it is dragged or
		// dropped.
		magazineCollider.transform.parent = ammoTransform;
		ammoCrateReturnPosition = ammoTransform.localPosition.y;
		// Local spawn point of a replacement magazine. SlideTouch adds the finger's drag offset to
		// it.
		newAmmoReturnPosition = new Vector3(-4.148f, -0.981f, -0.29f);
	}
	/// <summary>
	/// Shake detection. Each step blends 10% of the new reading into the filtered baseline, so the
	/// difference from the baseline is the sudden part. For example, a jump in x from 0 to 2.5
	/// moves the baseline only to 0.25, giving a delta of 2.25, which passes the 2.2 threshold.
	/// </summary>
	public virtual void FixedUpdate()
	{
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		float shakeAcceleration = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
		// Ignores gentle motion, and also any shake within 0.5 s of the last one, so one shake
		// gesture fires only once.
		if (shakeAcceleration < 2.2f || Time.time <= lastTime + 0.5f)
		{
			return;
		}
		// A shake only pulls the trigger when nothing else is animating and the fire button is not
		// being held.
		if (!needsBump && !isFiring && !isBusy && !triggerHeldDown)
		{
			FireFromButton();
		}
		if (needsBump)
		{
			needsBump = false;
			StartCoroutine_Auto(Bump());
		}
		lastTime = Time.time;
	}
	public virtual void Update()
	{
		bool expectedSliding = true;
		// Default view with the stock unfolded: the camera eases toward its rest point, shifted by
		// the current side and height offsets. At 60 fps the rate is about 0.0167 × 25 ≈ 0.42 of
		// the remaining gap per frame. In slow motion, deltaTime shrinks by 0.25 and dividing by
		// slowMoFactor restores it.
		if (!zoomedIn && !zoomedOut && !stockFolded)
		{
			if (mainCamera.transform.position != originalCameraPosition + new Vector3(0, 0, viewDifferentOffset))
			{
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.025f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
			}
		}
		// With the stock folded, only z is eased here (x follows in the next block). The camera's
		// x shift is then fed to the tutorial hints.
		if (!zoomedIn && !zoomedOut && stockFolded && !Boo.Lang.Runtime.RuntimeServices.EqualityOperator(mainCamera.transform.position.z, originalCameraPosition + new Vector3(0.1155f, 0, viewDifferentOffset)))
		{
			Vector3 foldedCameraPosition = cameraTransform.position;
			foldedCameraPosition.z = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
			cameraTransform.position = foldedCameraPosition;
			// Hints move 1.22 screen units per world unit of camera shift, mirrored on the other
			// side. For example, an offset of 0.1 puts the trigger hint at 0.2587 − 0.122 =
			// 0.1367.
			tutorialCameraOffset = cameraTransform.position.x - originalCameraPosition.x;
			if (isTutorialOn)
			{
				Vector3 hintPosition;
				if (viewNormal)
				{
					hintPosition = TutorialTrigger.transform.position;
					hintPosition.x = 0.2587f - tutorialCameraOffset * 1.22f;
					TutorialTrigger.transform.position = hintPosition;
					hintPosition = TutorialSlide.transform.position;
					hintPosition.x = 0.2142f - tutorialCameraOffset * 1.22f;
					TutorialSlide.transform.position = hintPosition;
					arrowDestination = 0.1448f - tutorialCameraOffset * 1.22f;
				}
				else
				{
					hintPosition = TutorialTrigger.transform.position;
					hintPosition.x = 0.5683f + tutorialCameraOffset * 1.22f;
					TutorialTrigger.transform.position = hintPosition;
					hintPosition = TutorialSlide.transform.position;
					hintPosition.x = 0.668f + tutorialCameraOffset * 1.22f;
					TutorialSlide.transform.position = hintPosition;
					arrowDestination = 0.7382f + tutorialCameraOffset * 1.22f;
				}
			}
		}
		// Moves the folded-stock view sideways by 0.23 so that the folded stock stays framed.
		if (!zoomedIn && !zoomedOut && stockFolded && mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset))
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
		}
		// When zoomed in, only z is eased here. The Zoom coroutine sets x.
		if (zoomedIn && mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
		{
			Vector3 zoomedCameraPosition = cameraTransform.position;
			zoomedCameraPosition.z = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
			cameraTransform.position = zoomedCameraPosition;
		}
		// The back key saves the gun-selection scene name under LoadLevel and switches to the
		// Loading scene. timeScale is reset first because slow motion would otherwise carry over.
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
			StartCoroutine_Auto(ToggleSettings());
		}
		// A released old magazine falls faster each frame: 0.05, then 0.065, then 0.08, and so on.
		// After n frames it has dropped 0.05n + 0.0075n(n−1). It stays put while the finger holds
		// it.
		if (!ammoAttached && ammoOnscreen)
		{
			if (!ammoControlTouched)
			{
				Vector3 droppingAmmoPosition = ammoTransform.localPosition;
				droppingAmmoPosition.y = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
				ammoTransform.localPosition = droppingAmmoPosition;
				ammoAcceleration += 0.015f;
			}
			// Once it is below −7 it counts as off screen, and a replacement is requested.
			if (!(ammoTransform.localPosition.y >= -7))
			{
				ammoOnscreen = false;
				StartCoroutine_Auto(GetNewAmmo());
				ammoAcceleration = 0;
			}
		}
		if (newAmmoOnScreen && !ammoAttached)
		{
			// A replacement magazine only falls after it has been grabbed once and let go.
			// Untouched, it hangs where it appeared.
			if (!ammoControlTouched && newAmmoTouchedOnce)
			{
				Vector3 droppingNewAmmoPosition = ammoTransform.localPosition;
				droppingNewAmmoPosition.y = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
				ammoTransform.localPosition = droppingNewAmmoPosition;
				ammoAcceleration += 0.015f;
			}
			// A dropped replacement that falls past −10 is thrown away and another is fetched. The
			// touched flag is reset so the new one hangs again.
			if (!(ammoTransform.localPosition.y >= -10))
			{
				newAmmoOnScreen = false;
				StartCoroutine_Auto(GetNewAmmo());
				ammoAcceleration = 0;
				newAmmoTouchedOnce = false;
			}
		}
		// A full pull locks the slide back and does its work once per pull: sound, tutorial step
		// (2 if rounds remain, 4 if empty), and ejecting any chambered round.
		// hammerSoundHasTriggered keeps this from repeating every frame while the slide is held.
		if (userSliding == expectedSliding && !(slideCalc >= -0.0788f) && !hammerSoundHasTriggered)
		{
			Vector3 lockedSlidePosition = slide.transform.position;
			lockedSlidePosition.x = -0.0789f;
			slide.transform.position = lockedSlidePosition;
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
				StartCoroutine_Auto(EjectBullet());
			}
		}
		// On press, the pointer is stored for the hit tests, then sent by menu state: gameplay
		// controls, the accessories panel, or the settings panel. isAccessoriesMenu is only
		// checked once settings are open, because the accessories panel is shown with
		// isSettingsMenu still true.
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
			}
			else if (isAccessoriesMenu)
			{
				CheckLowerRail();
				CheckScope();
				CheckSettings();
				CheckCloseSettings();
				CheckBackToGunSelection();
			}
			else
			{
				CheckSlowMo();
				CheckLimitedAmmo();
				CheckThumbstick();
				// CheckCloseSettings runs before CheckSettings. When it closes the menu,
				// ToggleSettings has already set isBusy, so CheckSettings cannot reopen the menu
				// on the same tap.
				CheckCloseSettings();
				CheckSettings();
				CheckAccessories();
				CheckBackToGunSelection();
			}
		}
		// On release, the tap counter moves on so that any pending ConstantFireTimer stops auto
		// fire. AutoFireHold then opens a 0.11 s window in which a quick re-tap is not allowed to
		// restart auto fire.
		if (Input.GetMouseButtonUp(0))
		{
			if (firstTouch)
			{
				triggerTapReference++;
				triggerHeldDown = false;
				bulletsFired = 0;
				StartCoroutine_Auto(AutoFireHold());
				stockTouched = false;
				slideTouched = false;
				bool ammoWasTouched = ammoControlTouched;
				ammoControlTouched = false;
				// Shrinks the magazine collider from its drag size (0.3) back to normal. A
				// magazine that was being dragged gets a slightly wider size further down.
				magazineBoxCollider.size = new Vector3(0.065f, 0.12f, 0.05f);
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				if (!isSettingsMenu)
				{
					// Releasing the slide plays the let-go sound louder the further slideCalc is
					// below zero. The value is clamped to 0 to 0.08, then scaled to 0 to 1, so a
					// slideCalc of −0.04 plays at volume 0.5.
					if (userSliding == expectedSliding)
					{
						float newCalc;
						newCalc = -slideCalc;
						newCalc = Mathf.Clamp(newCalc, 0, 0.08f);
						newCalc /= 0.08f;
						userSliding = false;
						audio.PlayOneShot(letGo, newCalc);
						topLock = false;
						topLockOffset = 0;
						// Only a pull that reached the lock chambers a round. With rounds left,
						// one moves from the magazine into the chamber. With none left, the
						// chamber ends empty, so anything chambered before was ejected at the
						// lock.
						if (hammerSoundHasTriggered)
						{
							if (ammo == 0)
							{
								chambered = false;
							}
							if (ammo > 0)
							{
								chambered = true;
								ammo -= 1;
								UpdateClip();
								TutorialStep(3);
							}
						}
						hammerSoundHasTriggered = false;
						slideOffsetCalc = false;
						Vector3 returnedSlidePosition = slide.transform.position;
						returnedSlidePosition.x = slideReturnPosition;
						slide.transform.position = returnedSlidePosition;
					}
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					Vector3 returnedTriggerPosition = trigger.transform.localPosition;
					returnedTriggerPosition.x = triggerReturnPosition;
					trigger.transform.localPosition = returnedTriggerPosition;
					// Turns back on the colliders that a magazine drag switched off, so the slide,
					// stock and trigger respond again.
					otherColliders.SetActiveRecursively(true);
					magazineCollider.active = true;
					if (ammoWasTouched)
					{
						// A seated magazine that was pulled but not far enough to detach springs
						// back to its resting height.
						if (ammoAttached)
						{
							Vector3 returnedAmmoPosition = ammoTransform.localPosition;
							returnedAmmoPosition.y = ammoCrateReturnPosition;
							ammoTransform.localPosition = returnedAmmoPosition;
						}
						magazineBoxCollider.size = new Vector3(0.09f, 0.12f, 0.05f);
					}
					ammoControlTouched = false;
				}
			}
			else
			{
				// The first release only arms input (see firstTouch). Nothing else happens on it.
				firstTouch = true;
			}
		}
		// While the pointer is held, SlideTouch runs every frame. That is why its long stock
		// animations guard themselves with movingStock.
		if (Input.GetMouseButton(0) && firstTouch)
		{
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
			if (!isSettingsMenu && !isBusy)
			{
				StartCoroutine_Auto(SlideTouch());
			}
		}
	}
	/// <summary>
	/// Same exit path as the back key: reset time scale, store the target scene, load the Loading
	/// scene.
	/// </summary>
	public virtual void CheckBackToGunSelection()
	{
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}
	public virtual void CheckFireMode()
	{
	}
	/// <summary>
	/// Steps the selector once per call through the cycle auto → semi → safe → semi → auto. modeVar
	/// is cleared after a change so the later checks in the same call cannot also match.
	/// modeJustAuto tells the two passes through semi apart. Each later check runs one frame later
	/// because of the yields.
	/// </summary>
	public virtual IEnumerator ToggleFireMode()
	{
		bool expectedJustAuto = true;
		audio.PlayOneShot(selectiveFireSound);
		int modeVar = 1;
		if (fireMode == 1 && modeVar == 1)
		{
			fireModeAuto.renderer.enabled = false;
			fireModeSemi.renderer.enabled = true;
			modeJustAuto = true;
			fireMode = 2;
			modeVar = 0;
		}
		yield return null;
		if (fireMode == 2 && modeVar == 1 && modeJustAuto == expectedJustAuto)
		{
			fireModeSemi.renderer.enabled = false;
			fireModeSafe.renderer.enabled = true;
			modeJustAuto = false;
			fireMode = 3;
			modeVar = 0;
		}
		yield return null;
		if (fireMode == 3 && modeVar == 1)
		{
			fireModeSafe.renderer.enabled = false;
			fireModeSemi.renderer.enabled = true;
			fireMode = 2;
			modeVar = 0;
		}
		yield return null;
		if (fireMode == 2 && modeVar == 1 && !modeJustAuto)
		{
			fireModeSemi.renderer.enabled = false;
			fireModeAuto.renderer.enabled = true;
			fireMode = 1;
			modeVar = 0;
		}
	}
	public virtual void CheckZoom()
	{
		if (GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming)
		{
			StartCoroutine_Auto(Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}
	/// <summary>
	/// Toggles the zoom by stepping the field of view once every 0.016 × slowMoFactor seconds. In
	/// slow motion, 0.004 scaled seconds at timeScale 0.25 is still 0.016 real seconds, so zoom
	/// speed looks the same. zooming stays true until the end and blocks CheckZoom from starting a
	/// second run.
	/// </summary>
	public virtual IEnumerator Zoom()
	{
		if (zoomedIn)
		{
			zooming = true;
			zoomedIn = false;
			cameraControlScript.zoomedIn = false;
			// When leaving zoom, the move touch pad is hidden unless a silencer or knife is on, in
			// which case it only flashes.
			if (!silenced && !knifeActive)
			{
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
			}
			else
			{
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
			}
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			// With the stock folded, zooming out ends at FOV 12.25 and eases x toward the folded
			// framing. Otherwise it counts 9 to 15 and ends at 16.25.
			if (stockFolded)
			{
				float i = 16;
				for (; i > 12; )
				{
					mainCamera.fieldOfView = i;
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.14557016f, 0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
					yield return new WaitForSeconds(0.016f * slowMoFactor);
					i -= 1;
				}
				mainCamera.fieldOfView = 12.25f;
			}
			else
			{
				float i = 9;
				for (; i < 16; )
				{
					mainCamera.fieldOfView = i;
					yield return new WaitForSeconds(0.016f * slowMoFactor);
					i += 1;
				}
				mainCamera.fieldOfView = 16.25f;
			}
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
			cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
			// Zooming in counts the FOV down from 16 to 11 over six steps while sliding the camera
			// sideways, then settles at 9.175.
			float i = 16;
			for (; i > 10; )
			{
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.1284743f, 0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				i -= 1;
			}
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}
	}
	public virtual void CheckSlowMo()
	{
		if (slowMoGUI.guiTexture.HitTest(fingerPos))
		{
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}
	/// <summary>
	/// Toggles slow motion. timeScale and slowMoFactor always change together, because the rest of
	/// the class divides or multiplies by slowMoFactor to undo the global time scale.
	/// </summary>
	public virtual void SlowMo()
	{
		if (isSlowMo)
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
			// Frame delay for the shell spin. WaitForSeconds uses scaled time, so 0.016 here is
			// 0.016 real seconds, while 0.01 under timeScale 0.25 is 0.04 real seconds, so shells
			// spin visibly slower.
			animationFrameTime = 0.016f;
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
		}
	}
	public virtual void CheckLimitedAmmo()
	{
		if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos))
		{
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}
	/// <summary>
	/// Switching to unlimited ammo also refills to 30 straight away. After that, UpdateClip refills
	/// whenever the count reaches 1.
	/// </summary>
	public virtual void LimitAmmo()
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
	public virtual void CheckThumbstick()
	{
		if (thumbstickControlGUI.guiTexture.HitTest(fingerPos))
		{
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}
	/// <summary>
	/// Flips the control direction, saves it to PlayerPrefs so Start restores it next time, and
	/// pushes it to the camera control script.
	/// </summary>
	public virtual void SetThumbstick()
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
	public virtual void CheckAccessories()
	{
		if (GUIControlAccessoriesTab.guiTexture.HitTest(fingerPos))
		{
			ChooseAccessories();
			cameraControlScript.SetNavigate(false);
		}
	}
	/// <summary>
	/// Swaps the settings panel for the accessories panel. isSettingsMenu stays true, which is what
	/// sends presses in Update to the accessories branch.
	/// </summary>
	public virtual void ChooseAccessories()
	{
		isAccessoriesMenu = true;
		audio.PlayOneShot(menuSound2);
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		accessoriesMenuGUI.guiTexture.enabled = true;
		torchAttachedGUI.guiTexture.enabled = true;
		gripAttachedGUI.guiTexture.enabled = true;
		scopeAttachedGUI.guiTexture.enabled = true;
	}
	public virtual void CheckScope()
	{
		if (scopeAttachedGUI.guiTexture.HitTest(fingerPos))
		{
			ToggleScope();
		}
	}
	/// <summary>
	/// Only the scope model for the side now facing the camera is shown or hidden. ToggleOtherSide
	/// uses scopeAttached to set the other model when the view flips.
	/// </summary>
	public virtual void ToggleScope()
	{
		if (scopeAttached)
		{
			scopeAttached = false;
			if (viewNormal)
			{
				scope.renderer.enabled = false;
			}
			else
			{
				scopeOS.renderer.enabled = false;
			}
			audio.PlayOneShot(menuSound2);
			scopeAttachedGUI.guiTexture.texture = disabledTexture;
		}
		else
		{
			scopeAttached = true;
			if (viewNormal)
			{
				scope.renderer.enabled = true;
			}
			else
			{
				scopeOS.renderer.enabled = true;
			}
			audio.PlayOneShot(menuSound2);
			scopeAttachedGUI.guiTexture.texture = enabledTexture;
		}
	}
	public virtual void CheckLowerRail()
	{
		if (torchAttachedGUI.guiTexture.HitTest(fingerPos))
		{
			ToggleLowerRail();
		}
		if (gripAttachedGUI.guiTexture.HitTest(fingerPos))
		{
			ToggleLowerRail();
		}
	}
	/// <summary>
	/// Cycles the lower rail through three states: grip plus torch, then grip only, then nothing,
	/// then back. mode is cleared after a change because the first branch sets gripAttached, which
	/// the second branch would otherwise act on in the same call.
	/// </summary>
	public virtual void ToggleLowerRail()
	{
		int mode = 1;
		if (gripTorchAttached && mode == 1)
		{
			gripTorchAttached = false;
			gripAttached = true;
			if (viewNormal)
			{
				torch.renderer.enabled = false;
			}
			else
			{
				torchOS1.renderer.enabled = false;
				torchOS2.renderer.enabled = false;
			}
			// Removing the torch also switches off its beam, so a glow cannot be left floating
			// with no torch.
			if (torchActive)
			{
				torchGlow.renderer.enabled = false;
				torchActive = false;
			}
			audio.PlayOneShot(menuSound2);
			torchAttachedGUI.guiTexture.texture = torchDetachedTexture;
			gripAttachedGUI.guiTexture.texture = gripAttachedTexture;
			mode = 0;
		}
		if (gripAttached && mode == 1)
		{
			gripAttached = false;
			if (viewNormal)
			{
				grip.renderer.enabled = false;
			}
			else
			{
				gripOS.renderer.enabled = false;
			}
			audio.PlayOneShot(menuSound2);
			torchAttachedGUI.guiTexture.texture = torchDetachedTexture;
			gripAttachedGUI.guiTexture.texture = gripDetachedTexture;
			mode = 0;
		}
		if (!gripAttached && !gripTorchAttached && mode == 1)
		{
			gripTorchAttached = true;
			if (viewNormal)
			{
				torch.renderer.enabled = true;
				grip.renderer.enabled = true;
			}
			else
			{
				gripOS.renderer.enabled = true;
				torchOS1.renderer.enabled = true;
				torchOS2.renderer.enabled = true;
			}
			audio.PlayOneShot(menuSound2);
			torchAttachedGUI.guiTexture.texture = torchAttachedTexture;
			gripAttachedGUI.guiTexture.texture = gripAttachedTexture;
			mode = 0;
		}
	}
	/// <summary>
	/// Eases the camera back toward the rest position for the current side over 31 steps. Unlike
	/// Update, the lerp rate is not divided by slowMoFactor.
	/// </summary>
	public virtual IEnumerator ReturnCamera()
	{
		int i = 1;
		for (; i < 32; )
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, 0, viewDifferentOffset), Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
			i++;
		}
	}
	public virtual void CheckOtherSide()
	{
		if (otherSideGUI.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine_Auto(ToggleOtherSide());
		}
	}
	/// <summary>
	/// Flips between the two sides of the gun. The camera first pulls out (offset 1.72, raised
	/// 0.175) for 0.25 s. The models are then swapped, the camera turns 180° on y, and Update eases
	/// it to the final offset. movingToOtherSide blocks slide drags for the whole move plus 0.2 s.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide()
	{
		if (viewNormal)
		{
			viewNormal = false;
			movingToOtherSide = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBody.renderer.enabled = false;
			innerBarrel.renderer.enabled = false;
			slide.renderer.enabled = false;
			if (scopeAttached)
			{
				scope.renderer.enabled = false;
			}
			if (gripAttached || gripTorchAttached)
			{
				grip.renderer.enabled = false;
			}
			if (gripTorchAttached)
			{
				torch.renderer.enabled = false;
			}
			// The other side only has frames for unfolded and fully folded. Any folded normal
			// frame maps to the last other-side frame (3), and unfolded maps to 0.
			stock[stockState].renderer.enabled = false;
			if (stockState == 0)
			{
				stockStateOS = 0;
			}
			else
			{
				stockStateOS = 3;
			}
			stockOS[stockStateOS].renderer.enabled = true;
			gunBack.renderer.enabled = true;
			if (scopeAttached)
			{
				scopeOS.renderer.enabled = true;
			}
			if (gripAttached || gripTorchAttached)
			{
				gripOS.renderer.enabled = true;
			}
			if (gripTorchAttached)
			{
				torchOS1.renderer.enabled = true;
			}
			if (gripTorchAttached)
			{
				torchOS2.renderer.enabled = true;
			}
			// A negative x scale mirrors the ammo indicator so that it reads correctly from
			// behind.
			Vector3 indicatorScale = clipIndicator.transform.localScale;
			indicatorScale.x = -0.04444445f;
			clipIndicator.transform.localScale = indicatorScale;
			// Re-running the current step moves the tutorial hints to this side's screen
			// positions.
			if (isTutorialOn)
			{
				TutorialStep(tutorialStep);
			}
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 180;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 3.36f;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
		else
		{
			viewNormal = true;
			movingToOtherSide = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBody.renderer.enabled = true;
			innerBarrel.renderer.enabled = true;
			slide.renderer.enabled = true;
			if (scopeAttached)
			{
				scope.renderer.enabled = true;
			}
			if (gripAttached || gripTorchAttached)
			{
				grip.renderer.enabled = true;
			}
			if (gripTorchAttached)
			{
				torch.renderer.enabled = true;
			}
			stockOS[stockStateOS].renderer.enabled = false;
			if (stockStateOS == 0)
			{
				stockState = 0;
			}
			else
			{
				// Coming back, any folded other-side state maps to the fully folded normal frame,
				// 6.
				stockState = 6;
			}
			stock[stockState].renderer.enabled = true;
			gunBack.renderer.enabled = false;
			if (scopeAttached)
			{
				scopeOS.renderer.enabled = false;
			}
			if (gripAttached || gripTorchAttached)
			{
				gripOS.renderer.enabled = false;
			}
			if (gripTorchAttached)
			{
				torchOS1.renderer.enabled = false;
			}
			if (gripTorchAttached)
			{
				torchOS2.renderer.enabled = false;
			}
			Vector3 indicatorScale = clipIndicator.transform.localScale;
			indicatorScale.x = 0.04444445f;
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
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
	}
	/// <summary>
	/// Outside the accessories panel, the settings button only opens the menu, and not while busy.
	/// Inside it, the settings tab sets backToSettings so that ToggleSettings switches panels
	/// instead of closing.
	/// </summary>
	public virtual void CheckSettings()
	{
		if (!isAccessoriesMenu)
		{
			if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
			{
				StartCoroutine_Auto(ToggleSettings());
			}
		}
		else if (GUIControlSettingsTab.guiTexture.HitTest(fingerPos))
		{
			backToSettings = true;
			StartCoroutine_Auto(ToggleSettings());
		}
	}
	/// <summary>
	/// Three cases: close everything from the accessories panel, go from accessories back to
	/// settings, or simply toggle settings. isBusy is held for one frame so that other checks
	/// during the same press, such as CheckSettings or a held-pointer SlideTouch, cannot act on it.
	/// </summary>
	public virtual IEnumerator ToggleSettings()
	{
		isBusy = true;
		if (isSettingsMenu)
		{
			if (isAccessoriesMenu && !backToSettings)
			{
				audio.PlayOneShot(menuSound1);
				isSettingsMenu = false;
				isAccessoriesMenu = false;
				accessoriesMenuGUI.guiTexture.enabled = false;
				torchAttachedGUI.guiTexture.enabled = false;
				gripAttachedGUI.guiTexture.enabled = false;
				scopeAttachedGUI.guiTexture.enabled = false;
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
				torchAttachedGUI.guiTexture.enabled = false;
				gripAttachedGUI.guiTexture.enabled = false;
				scopeAttachedGUI.guiTexture.enabled = false;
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
			torchAttachedGUI.guiTexture.enabled = false;
			gripAttachedGUI.guiTexture.enabled = false;
			scopeAttachedGUI.guiTexture.enabled = false;
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled = true;
			accessoriesMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;
			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;
			// Opening settings hides the tutorial, because its hints would sit over the panel.
			if (isTutorialOn)
			{
				ToggleTutorialObjects();
			}
		}
		yield return null;
		isBusy = false;
	}
	public virtual void CheckCloseSettings()
	{
		// && binds tighter than ||, so this closes either for a tap outside the panel while the
		// menu is open (not on the gun-select control), or for any tap on the close control.
		if (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine_Auto(ToggleSettings());
		}
	}
	public virtual void CheckTutorial()
	{
		if (GUITutorialButton.guiTexture.HitTest(fingerPos))
		{
			ToggleTutorialObjects();
		}
	}
	/// <summary>
	/// Turning the tutorial on leaves slow motion and zoom, so the hints line up with the default
	/// view, then shows the hint for the saved step. Turning it off fades out whichever hints are
	/// showing.
	/// </summary>
	public virtual void ToggleTutorialObjects()
	{
		if (!isTutorialOn)
		{
			if (isSlowMo)
			{
				SlowMo();
			}
			isTutorialOn = true;
			tutorialText.guiTexture.enabled = true;
			if (!silenced)
			{
				if (zoomedIn)
				{
					StartCoroutine_Auto(Zoom());
				}
			}
			else if (zoomedIn)
			{
				StartCoroutine_Auto(Zoom());
			}
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			TutorialStep(tutorialStep);
		}
		else
		{
			isTutorialOn = false;
			tutorialText.guiTexture.enabled = false;
			TutorialArrow.guiTexture.enabled = false;
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
			if (TutorialTrigger.guiTexture.enabled)
			{
				StartCoroutine_Auto(FadeOut(TutorialTrigger));
			}
			if (TutorialSlide.guiTexture.enabled)
			{
				StartCoroutine_Auto(FadeOut(TutorialSlide));
			}
		}
	}
	/// <summary>
	/// Slides the arrow toward arrowDestination, which Update keeps adjusting for camera shift, for
	/// as long as the tutorial is on and at step 1. arrowAnimating stops TutorialStep from starting
	/// a second loop.
	/// </summary>
	public virtual IEnumerator AnimateArrow()
	{
		TutorialArrow.guiTexture.enabled = true;
		Transform arrowTransform = TutorialArrow.transform;
		arrowAnimating = true;
		for (; tutorialStep == 1 && isTutorialOn; )
		{
			Vector3 arrowPosition = arrowTransform.position;
			arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
			arrowTransform.position = arrowPosition;
			yield return new WaitForSeconds(0.016f);
		}
		arrowAnimating = false;
	}
	public virtual void CheckFireButton()
	{
		if (GUIFireButton.guiTexture.HitTest(fingerPos))
		{
			// currentTapReference is only renewed outside the 0.11 s after a release. For a quick
			// re-tap it keeps the old value, which no longer matches triggerTapReference, so that
			// tap fires one shot without auto repeat.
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
	/// Fires the chambered round unless on safe. ammo counts only the magazine, so with ammo 1 and
	/// a round chambered the first shot leaves ammo 0 and still chambered. The next shot finds ammo
	/// 0 and empties the chamber, and the one after that clicks. With nothing chambered, the knife
	/// stabs if fitted and the gun clicks otherwise.
	/// </summary>
	public virtual void FireFromButton()
	{
		if (!isBusy)
		{
			if (chambered && fireMode != 3)
			{
				FireGun();
				StartCoroutine_Auto(ConstantFireTimer());
				if (ammo == 0)
				{
					chambered = false;
				}
				if (ammo > 0)
				{
					ammo -= 1;
					UpdateClip();
				}
				if (unlimitedAmmo && needsBump)
				{
					chambered = false;
				}
				// Marks the gun as firing for 0.2 s, which blocks slide ejection, magazine release
				// and new shots from the colliders.
				StartCoroutine_Auto(triggerHold());
			}
			else if (!knifeActive)
			{
				audio.PlayOneShot(emptyClick);
			}
			else
			{
				StartCoroutine_Auto(FireBayonet());
			}
		}
	}
	/// <summary>
	/// Opens the 0.11 s window after each release during which CheckFireButton and CheckColliders
	/// keep the old tap reference.
	/// </summary>
	public virtual IEnumerator AutoFireHold()
	{
		autoFireHold = true;
		yield return new WaitForSeconds(0.11f);
		autoFireHold = false;
	}
	/// <summary>
	/// Schedules the next automatic shot 0.108 s later, about 9.3 rounds a second. The shot only
	/// happens if the finger has not lifted since the press.
	/// </summary>
	public virtual IEnumerator ConstantFireTimer()
	{
		yield return new WaitForSeconds(0.108f);
		if (triggerTapReference == currentTapReference)
		{
			CheckAutoFire();
		}
	}
	/// <summary>
	/// Fires one repeat shot while the trigger is held in full auto and then reschedules itself.
	/// Round and chamber bookkeeping match FireFromButton. In 3-round mode it stops rescheduling
	/// once bulletsFired reaches 3, and bulletsFired is reset on release.
	/// </summary>
	public virtual void CheckAutoFire()
	{
		if (triggerHeldDown && fireMode == 1)
		{
			if (chambered)
			{
				FireGun();
				if (is3Round)
				{
					if (bulletsFired < 3)
					{
						StartCoroutine_Auto(ConstantFireTimer());
					}
				}
				else
				{
					StartCoroutine_Auto(ConstantFireTimer());
				}
				if (ammo == 0)
				{
					chambered = false;
				}
				if (ammo > 0)
				{
					ammo -= 1;
					UpdateClip();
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
	public virtual void CheckReloadButton()
	{
		if (GUIControlReload.guiTexture.HitTest(fingerPos))
		{
			if (!needsBump)
			{
				cameraControlScript.SetNavigate(false);
				StartCoroutine_Auto(Reload());
			}
			else
			{
				needsBump = false;
				StartCoroutine_Auto(Bump());
			}
		}
	}
	/// <summary>
	/// Runs a full magazine swap: empties the count, plays the removal animation (skipped when a
	/// replacement is already on screen), waits, inserts, then refills to 30. isBusy is held
	/// throughout, which blocks firing, settings and slide drags. The chamber is left as it was,
	/// and the tutorial step is chosen from it.
	/// </summary>
	public virtual IEnumerator Reload()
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
			gunBody.animation.Rewind("ClipIn");
			gunBody.animation.Play("ClipIn");
			yield return new WaitForSeconds(0.45f);
			audio.PlayOneShot(reload2);
			clipFull.active = true;
			isBusy = false;
			ammo = 30;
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
	/// Brings in a replacement magazine after 0.5 s. The flags set at the end let Update's fall
	/// logic and SlideTouch's insert logic take over.
	/// </summary>
	public virtual IEnumerator GetNewAmmo()
	{
		gettingAmmo = true;
		audio.PlayOneShot(reload3);
		clipIndicator.guiTexture.enabled = true;
		yield return new WaitForSeconds(0.5f);
		gunBody.animation.Play("ClipAppear");
		newAmmoOnScreen = true;
		ammoNeedsGuiding = true;
		gettingAmmo = false;
	}
	/// <summary>
	/// Refills to 30 and plays a bump animation. The variant is chosen by whether the slide is
	/// locked at the top.
	/// </summary>
	public virtual IEnumerator Bump()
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
	/// Casts a ray up to 5 units from the camera through the touch point and acts on whichever
	/// named control collider it hits first. Nothing is checked while a shot is in progress.
	/// </summary>
	public virtual void CheckColliders()
	{
		if (!isFiring)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = default(RaycastHit);
			if (Physics.Raycast(ray, out hit, 5))
			{
				if (hit.collider.name == "TriggerControl")
				{
					// The on-gun trigger follows the same tap-reference and ammo rules as the fire
					// button, but always clicks when it cannot fire, with no bayonet path.
					if (!autoFireHold)
					{
						currentTapReference = triggerTapReference;
					}
					triggerHeldDown = true;
					cameraControlScript.SetNavigate(false);
					if (!isBusy)
					{
						if (chambered && fireMode != 3)
						{
							FireGun();
							StartCoroutine_Auto(ConstantFireTimer());
							if (ammo == 0)
							{
								chambered = false;
							}
							if (ammo > 0)
							{
								ammo -= 1;
								UpdateClip();
							}
							if (unlimitedAmmo && needsBump)
							{
								chambered = false;
							}
							StartCoroutine_Auto(triggerHold());
						}
						else
						{
							audio.PlayOneShot(emptyClick);
						}
					}
				}
				if (hit.collider.name == "TorchControl" && gripTorchAttached)
				{
					if (torchActive)
					{
						torchGlow.renderer.enabled = false;
						torchActive = false;
						audio.PlayOneShot(torchClick);
					}
					else
					{
						torchGlow.renderer.enabled = true;
						torchActive = true;
						audio.PlayOneShot(torchClick);
					}
				}
				if (hit.collider.name == "MagReleaseControl")
				{
					StartCoroutine_Auto(Reload());
				}
				// The selector collider only works from the other side, where the fire mode
				// markings are modelled.
				if (hit.collider.name == "FireModeControl" && !viewNormal)
				{
					StartCoroutine_Auto(ToggleFireMode());
				}
			}
		}
	}
	/// <summary>
	/// Plays the recoil animation (a grip variant when a grip is fitted), throws a shell, shows the
	/// flash and sound, and counts the shot for 3-round bursts. Ammo is handled by the callers. At
	/// 0 the tutorial moves to the reload step.
	/// </summary>
	public virtual void FireGun()
	{
		if (isTutorialOn && !firstBulletFired)
		{
			firstBulletFired = false;
			StartCoroutine_Auto(FadeOut(TutorialTrigger));
		}
		if (ammo == 0)
		{
			TutorialStep(4);
		}
		if (!gripAttached && !gripTorchAttached)
		{
			gunBody.animation.Rewind("Fire");
			gunBody.animation.Play("Fire");
		}
		else
		{
			gunBody.animation.Rewind("GripFire");
			gunBody.animation.Play("GripFire");
		}
		StartCoroutine_Auto(EjectShell());
		Flash();
		bulletsFired += 1;
	}
	/// <summary>
	/// The stab animation holds isBusy for 0.85 s, which blocks further shots and menu toggles.
	/// </summary>
	public virtual IEnumerator FireBayonet()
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
	/// Takes the next of eight pooled shell objects, restarts its eject animation and picks a spin
	/// speed at random: the integer Range(0, 2) gives 0 or 1. ejectShellReference must stay within
	/// 1 to 8, or no shell is found. The modulo-then-add cycle goes 8 → 1 and 3 → 4.
	/// </summary>
	public virtual IEnumerator EjectShell()
	{
		GameObject shell = null;
		int shellReferenceInt = ejectShellReference;
		if (shellReferenceInt == 1)
		{
			shell = shell1;
		}
		else
		{
			if (shellReferenceInt == 2)
			{
				shell = shell2;
			}
			else
			{
				if (shellReferenceInt == 3)
				{
					shell = shell3;
				}
				else
				{
					if (shellReferenceInt == 4)
					{
						shell = shell4;
					}
					else
					{
						if (shellReferenceInt == 5)
						{
							shell = shell5;
						}
						else
						{
							if (shellReferenceInt == 6)
							{
								shell = shell6;
							}
							else
							{
								if (shellReferenceInt == 7)
								{
									shell = shell7;
								}
								else
								{
									if (shellReferenceInt == 8)
									{
										shell = shell8;
									}
								}
							}
						}
					}
				}
			}
		}
		shell.active = true;
		shell.animation.Rewind("Eject");
		shell.animation.Play("Eject");
		int randomShellSpeed;
		randomShellSpeed = UnityEngine.Random.Range(0, 2);
		if (randomShellSpeed == 0)
		{
			StartCoroutine_Auto(ShellSpinSlow(shell));
		}
		else
		{
			StartCoroutine_Auto(ShellSpinFast(shell));
		}
		float waitTime;
		waitTime = 0.6f + ejectShellReference / 10;
		ejectShellReference %= 8;
		ejectShellReference += 1;
		// After the shell has flown, its landing sound plays on the next pooled shell source,
		// wrapping to 0 at the end of the array.
		yield return new WaitForSeconds(waitTime);
		shellSoundMaker[shellSoundEmitter].Stop();
		shellSoundMaker[shellSoundEmitter].Play();
		shellSoundEmitter += 1;
		if (shellSoundEmitter == shellSoundMaker.Length)
		{
			shellSoundEmitter = 0;
		}
	}
	/// <summary>
	/// Steps through a sprite sheet of 8 columns (0.125 wide) and rows 0.0625 tall. Columns 1 to 7
	/// are shown across rows 0 to 3, then across rows 4 to 7: 56 frames, each lasting
	/// animationFrameTime.
	/// </summary>
	public virtual IEnumerator ShellSpinSlow(GameObject shell)
	{
		yield return new WaitForSeconds(0.02f);
		float i = 1;
		for (; i < 8; )
		{
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.0625f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.1875f));
			yield return new WaitForSeconds(animationFrameTime);
			i += 1;
		}
		float j = 1;
		for (; j < 8; )
		{
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * j, -0.25f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * j, -0.3125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * j, -0.375f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * j, -0.4375f));
			yield return new WaitForSeconds(animationFrameTime);
			j += 1;
		}
	}
	/// <summary>
	/// Uses every other row, so each pass is 28 frames, and runs two passes. That gives the same 56
	/// frames but two full turns, so the shell seems to spin twice as fast.
	/// </summary>
	public virtual IEnumerator ShellSpinFast(GameObject shell)
	{
		int p = 0;
		for (; p < 2; )
		{
			float i = 1;
			for (; i < 8; )
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
				i += 1;
			}
			float j = 1;
			for (; j < 8; )
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * j, -0.25f));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * j, -0.375f));
				yield return new WaitForSeconds(animationFrameTime);
				j += 1;
			}
			p++;
		}
	}
	/// <summary>
	/// Shows the indicator texture that matches the round count. Counts outside 0 to 30 leave the
	/// texture unchanged.
	/// </summary>
	public virtual void UpdateClip()
	{
		int cachedAmmoCount = ammo;
		if (ammo == 0)
		{
			clipIndicator.guiTexture.texture = ammo0;
		}
		else
		{
			if (cachedAmmoCount == 1)
			{
				clipIndicator.guiTexture.texture = ammo1;
				// In unlimited mode, reaching 1 refills the count to 30. The indicator keeps the 1
				// texture until the next update.
				if (unlimitedAmmo)
				{
					ammo = 30;
				}
			}
			else
			{
				if (cachedAmmoCount == 2)
				{
					clipIndicator.guiTexture.texture = ammo2;
				}
				else
				{
					if (cachedAmmoCount == 3)
					{
						clipIndicator.guiTexture.texture = ammo3;
					}
					else
					{
						if (cachedAmmoCount == 4)
						{
							clipIndicator.guiTexture.texture = ammo4;
						}
						else
						{
							if (cachedAmmoCount == 5)
							{
								clipIndicator.guiTexture.texture = ammo5;
							}
							else
							{
								if (cachedAmmoCount == 6)
								{
									clipIndicator.guiTexture.texture = ammo6;
								}
								else
								{
									if (cachedAmmoCount == 7)
									{
										clipIndicator.guiTexture.texture = ammo7;
									}
									else
									{
										if (cachedAmmoCount == 8)
										{
											clipIndicator.guiTexture.texture = ammo8;
										}
										else
										{
											if (cachedAmmoCount == 9)
											{
												clipIndicator.guiTexture.texture = ammo9;
											}
											else
											{
												if (cachedAmmoCount == 10)
												{
													clipIndicator.guiTexture.texture = ammo10;
												}
												else
												{
													if (cachedAmmoCount == 11)
													{
														clipIndicator.guiTexture.texture = ammo11;
													}
													else
													{
														if (cachedAmmoCount == 12)
														{
															clipIndicator.guiTexture.texture = ammo12;
														}
														else
														{
															if (cachedAmmoCount == 13)
															{
																clipIndicator.guiTexture.texture = ammo13;
															}
															else
															{
																if (cachedAmmoCount == 14)
																{
																	clipIndicator.guiTexture.texture = ammo14;
																}
																else
																{
																	if (cachedAmmoCount == 15)
																	{
																		clipIndicator.guiTexture.texture = ammo15;
																	}
																	else
																	{
																		if (cachedAmmoCount == 16)
																		{
																			clipIndicator.guiTexture.texture = ammo16;
																		}
																		else
																		{
																			if (cachedAmmoCount == 17)
																			{
																				clipIndicator.guiTexture.texture = ammo17;
																			}
																			else
																			{
																				if (cachedAmmoCount == 18)
																				{
																					clipIndicator.guiTexture.texture = ammo18;
																				}
																				else
																				{
																					if (cachedAmmoCount == 19)
																					{
																						clipIndicator.guiTexture.texture = ammo19;
																					}
																					else
																					{
																						if (cachedAmmoCount == 20)
																						{
																							clipIndicator.guiTexture.texture = ammo20;
																						}
																						else
																						{
																							if (cachedAmmoCount == 21)
																							{
																								clipIndicator.guiTexture.texture = ammo21;
																							}
																							else
																							{
																								if (cachedAmmoCount == 22)
																								{
																									clipIndicator.guiTexture.texture = ammo22;
																								}
																								else
																								{
																									if (cachedAmmoCount == 23)
																									{
																										clipIndicator.guiTexture.texture = ammo23;
																									}
																									else
																									{
																										if (cachedAmmoCount == 24)
																										{
																											clipIndicator.guiTexture.texture = ammo24;
																										}
																										else
																										{
																											if (cachedAmmoCount == 25)
																											{
																												clipIndicator.guiTexture.texture = ammo25;
																											}
																											else
																											{
																												if (cachedAmmoCount == 26)
																												{
																													clipIndicator.guiTexture.texture = ammo26;
																												}
																												else
																												{
																													if (cachedAmmoCount == 27)
																													{
																														clipIndicator.guiTexture.texture = ammo27;
																													}
																													else
																													{
																														if (cachedAmmoCount == 28)
																														{
																															clipIndicator.guiTexture.texture = ammo28;
																														}
																														else
																														{
																															if (cachedAmmoCount == 29)
																															{
																																clipIndicator.guiTexture.texture = ammo29;
																															}
																															else
																															{
																																if (cachedAmmoCount == 30)
																																{
																																	clipIndicator.guiTexture.texture = ammo30;
																																}
																															}
																														}
																													}
																												}
																											}
																										}
																									}
																								}
																							}
																						}
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// A silenced shot only plays its one-shot sound. An open shot restarts the muzzle-flash
	/// animation and plays the gunshot on the next pooled source. With three sources, for example,
	/// shots use 0, 1, 2, 0 and so on, so up to three overlap.
	/// </summary>
	public virtual void Flash()
	{
		if (silenced)
		{
			audio.PlayOneShot(silencedGunShot);
		}
		else
		{
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			soundMaker[soundEmitter].Stop();
			soundMaker[soundEmitter].Play();
			soundEmitter += 1;
			if (soundEmitter == soundMaker.Length)
			{
				soundEmitter = 0;
			}
		}
	}
	/// <summary>
	/// Throws out an unfired round when the slide locks with one chambered. It uses the bullet pool
	/// but the same ejectShellReference counter as EjectShell, so shells and bullets take turns on
	/// one index.
	/// </summary>
	public virtual IEnumerator EjectBullet()
	{
		GameObject ejectedShell = null;
		int shellReferenceInt = ejectShellReference;
		if (shellReferenceInt == 1)
		{
			ejectedShell = bullet1;
		}
		else
		{
			if (shellReferenceInt == 2)
			{
				ejectedShell = bullet2;
			}
			else
			{
				if (shellReferenceInt == 3)
				{
					ejectedShell = bullet3;
				}
				else
				{
					if (shellReferenceInt == 4)
					{
						ejectedShell = bullet4;
					}
					else
					{
						if (shellReferenceInt == 5)
						{
							ejectedShell = bullet5;
						}
						else
						{
							if (shellReferenceInt == 6)
							{
								ejectedShell = bullet6;
							}
							else
							{
								if (shellReferenceInt == 7)
								{
									ejectedShell = bullet7;
								}
								else
								{
									if (shellReferenceInt == 8)
									{
										ejectedShell = bullet8;
									}
								}
							}
						}
					}
				}
			}
		}
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		int randomShellSpeed = UnityEngine.Random.Range(0, 2);
		if (randomShellSpeed == 0)
		{
			StartCoroutine_Auto(ShellSpinSlow(ejectedShell));
		}
		else
		{
			StartCoroutine_Auto(ShellSpinFast(ejectedShell));
		}
		float waitTime;
		waitTime = 0.6f + ejectShellReference / 10;
		ejectShellReference %= 8;
		ejectShellReference += 1;
		yield return new WaitForSeconds(waitTime);
		audio.PlayOneShot(shellEmpty);
	}
	/// <summary>
	/// Keeps isFiring true for 0.2 s after a shot.
	/// </summary>
	public virtual IEnumerator triggerHold()
	{
		isFiring = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
	}
	public virtual void CheckSlide()
	{
	}
	public virtual void ToggleFilteredTexture()
	{
	}
	/// <summary>
	/// Runs every frame while the pointer is down. It raycasts once and drags whichever control is
	/// under the finger: the slide, the magazine or the stock.
	/// </summary>
	public virtual IEnumerator SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = default(RaycastHit);
		if (Physics.Raycast(ray, out hit, 5))
		{
			if (hit.collider.name == "SlideControl" && !stockTouched && !movingToOtherSide)
			{
				cameraControlScript.SetNavigate(false);
				if (!slideTouched)
				{
					slideTouched = true;
				}
				// The first contact point is the zero for the drag, so the slide moves by how far
				// the finger has travelled, not by where the finger is. For example, return 0.02,
				// first hit 0.10 and current hit 0.05 give slideCalc −0.03.
				if (!slideOffsetCalc)
				{
					slideOffset = hit.point.x;
					slideOffsetCalc = true;
				}
				slideCalc = slideReturnPosition + hit.point.x - slideOffset;
				// The slide only follows the finger between the lock point and its rest position.
				// slideCalc is still updated outside that range, and Update uses it to detect the
				// lock.
				if (!(slideCalc <= -0.0789f) && !(slideCalc >= slideReturnPosition))
				{
					Vector3 slidePosition = slide.transform.position;
					slidePosition.x = slideCalc;
					slide.transform.position = slidePosition;
				}
				userSliding = true;
			}
			if (hit.collider.name == "MagazineControl" && !zoomedIn)
			{
				// On the first magazine contact, the other colliders are switched off and this one
				// is enlarged to 0.3, so the raycast keeps hitting the magazine as the finger
				// moves past its edges.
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
				// Finger travel is scaled by 10 into local magazine units, and x is negated to
				// match the magazine's local axis.
				ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10;
				ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX) * -10;
				if (ammoAttached)
				{
					// A seated magazine can only be pulled down. Upward drags are ignored.
					if (!(ammoControlOffset > 0))
					{
						Vector3 attachedMagazinePosition = ammoTransform.localPosition;
						attachedMagazinePosition.y = ammoCrateReturnPosition + ammoControlOffset;
						ammoTransform.localPosition = attachedMagazinePosition;
					}
					// Pulling more than 0.25 local units, which is 0.025 of finger travel,
					// releases the magazine and empties the count.
					if (!(ammoControlOffset >= -0.25f) && ammoAttached)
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
						Vector3 looseMagazinePosition = ammoTransform.localPosition;
						looseMagazinePosition.y = ammoCrateReturnPosition + ammoControlOffset;
						ammoTransform.localPosition = looseMagazinePosition;
					}
					if (newAmmoOnScreen)
					{
						// A replacement magazine follows the finger in both axes and tilts with
						// height by (y + 0.7) × 10 degrees, so at y −1.0 it leans −3°.
						ammoTransform.localPosition = newAmmoReturnPosition + new Vector3(ammoControlOffsetX, ammoControlOffset, 0);
						Vector3 magazineAngles = ammoTransform.localEulerAngles;
						magazineAngles.z = (ammoTransform.localPosition.y + 0.7f) * 10;
						ammoTransform.localEulerAngles = magazineAngles;
						Vector3 ammoPosition = ammoTransform.localPosition;
						// Inserts once the magazine is inside the well window: x between −1.69 and
						// −0.708, and y between −1.27 and −0.637.
						if (!(ammoPosition.x <= -1.69f) && !(ammoPosition.x >= -0.708f) && !(ammoPosition.y >= -0.637f) && !(ammoPosition.y <= -1.27f) && !ammoAttached)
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
			}
			// Dragging the stock more than 0.05 to the side folds it, and dragging back unfolds
			// it. Each fold plays frame by frame while the FOV and camera change. movingStock
			// stops the fresh SlideTouch started every frame from beginning a second fold.
			if (hit.collider.name == "StockControl" && !slideTouched && !zoomedIn)
			{
				if (!stockTouched)
				{
					stockTouchPosition = hit.point.x;
					stockTouched = true;
				}
				stockCalc = hit.point.x - stockTouchPosition;
				if (viewNormal)
				{
					if (!(stockCalc <= 0.05f) && !movingStock && !stockFolded)
					{
						movingStock = true;
						stockFolded = true;
						// The normal-side fold runs 16 steps (FOV 16 down to 12 by 0.25). The
						// stock frame advances on the first six until it reaches 6.
						float i = 16;
						for (; i > 12; )
						{
							if (stockState < 6)
							{
								stock[stockState].renderer.enabled = false;
								stockState += 1;
								stock[stockState].renderer.enabled = true;
							}
							mainCamera.fieldOfView = i;
							cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.1155f, 0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
							yield return new WaitForSeconds(0.016f * slowMoFactor);
							i -= 0.25f;
						}
						mainCamera.fieldOfView = 12.25f;
						audio.PlayOneShot(stockClick);
						movingStock = false;
					}
					if (!(stockCalc >= 0.05f) && !movingStock && stockFolded)
					{
						movingStock = true;
						stockFolded = false;
						// Unfolding runs 8 steps (FOV 12 to 16 by 0.5), with the stock frame going
						// back one per step until it reaches 0.
						float i = 12;
						for (; i < 16; )
						{
							if (stockState > 0)
							{
								stock[stockState].renderer.enabled = false;
								stockState -= 1;
								stock[stockState].renderer.enabled = true;
							}
							mainCamera.fieldOfView = i;
							yield return new WaitForSeconds(0.016f * slowMoFactor);
							i += 0.5f;
						}
						mainCamera.fieldOfView = 16.25f;
						audio.PlayOneShot(stockClick);
						movingStock = false;
					}
				}
				else
				{
					if (!(stockCalc >= 0.05f) && !movingStock && stockFolded)
					{
						movingStock = true;
						stockFolded = false;
						// Other-side unfold: FOV 14 to 17 over four steps, with stockStateOS
						// counting down to 0.
						float i = 14;
						for (; i < 18; )
						{
							if (stockStateOS > 0)
							{
								stockOS[stockStateOS].renderer.enabled = false;
								stockStateOS -= 1;
								stockOS[stockStateOS].renderer.enabled = true;
							}
							mainCamera.fieldOfView = i;
							yield return new WaitForSeconds(0.016f * slowMoFactor);
							i += 1;
						}
						mainCamera.fieldOfView = 16.25f;
						audio.PlayOneShot(stockClick);
						movingStock = false;
					}
					if (!(stockCalc <= 0.05f) && !movingStock && !stockFolded)
					{
						movingStock = true;
						stockFolded = true;
						// Other-side fold: FOV 18 down to 14 over five steps, with stockStateOS
						// counting up to 3 while the camera shifts sideways.
						float i = 18;
						for (; i > 13; )
						{
							if (stockStateOS < 3)
							{
								stockOS[stockStateOS].renderer.enabled = false;
								stockStateOS += 1;
								stockOS[stockStateOS].renderer.enabled = true;
							}
							mainCamera.fieldOfView = i;
							cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.2f, 0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
							yield return new WaitForSeconds(0.016f * slowMoFactor);
							i -= 1;
						}
						mainCamera.fieldOfView = 13.5f;
						audio.PlayOneShot(stockClick);
						movingStock = false;
					}
				}
			}
		}
	}
	/// <summary>
	/// Stores the step, then updates the text and hints for it, with screen positions chosen by
	/// side. Step 1 shows the slide hint and animated arrow, step 2 fades them out, step 3 shows
	/// the trigger hint, and steps 4 and 5 change only the text. Other numbers are stored but
	/// change nothing.
	/// </summary>
	public virtual void TutorialStep(int newStep)
	{
		tutorialStep = newStep;
		int tutorialStepCache = tutorialStep;
		if (tutorialStepCache == 1)
		{
			tutorialText.guiTexture.texture = tutorialStep1;
			Vector3 arrowScale;
			if (viewNormal)
			{
				TutorialSlide.transform.position = new Vector3(0.514f, 0.567f, 1);
				TutorialArrow.transform.position = new Vector3(0.461f, 0.555f, 1);
				arrowScale = TutorialArrow.transform.localScale;
				// On the normal side the arrow's x scale is set to 0. On the other side it is set
				// to −0.2, mirroring the arrow.
				arrowScale.x = 0;
				TutorialArrow.transform.localScale = arrowScale;
				arrowDestination = 0.181f;
			}
			else
			{
				TutorialSlide.transform.position = new Vector3(0.368f, 0.547f, 1);
				TutorialArrow.transform.position = new Vector3(0.432f, 0.531f, 1);
				arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = -0.2f;
				TutorialArrow.transform.localScale = arrowScale;
				arrowDestination = 0.704f;
			}
			if (isTutorialOn)
			{
				if (!TutorialSlide.guiTexture.enabled)
				{
					StartCoroutine_Auto(FadeIn(TutorialSlide));
				}
				if (!TutorialArrow.guiTexture.enabled)
				{
					StartCoroutine_Auto(FadeIn(TutorialArrow));
				}
				if (!arrowAnimating)
				{
					StartCoroutine_Auto(AnimateArrow());
				}
			}
		}
		else
		{
			if (tutorialStepCache == 2)
			{
				tutorialText.guiTexture.texture = tutorialStep2;
				if (isTutorialOn)
				{
					if (TutorialArrow.guiTexture.enabled)
					{
						StartCoroutine_Auto(FadeOut(TutorialArrow));
					}
					if (TutorialSlide.guiTexture.enabled)
					{
						StartCoroutine_Auto(FadeOut(TutorialSlide));
					}
				}
			}
			else
			{
				if (tutorialStepCache == 3)
				{
					tutorialText.guiTexture.texture = tutorialStep3;
					if (viewNormal)
					{
						TutorialTrigger.transform.position = new Vector3(0.354f, 0.379f, 1);
					}
					else
					{
						TutorialTrigger.transform.position = new Vector3(0.483f, 0.379f, 1);
					}
					if (isTutorialOn && !TutorialTrigger.guiTexture.enabled)
					{
						StartCoroutine_Auto(FadeIn(TutorialTrigger));
					}
				}
				else
				{
					if (tutorialStepCache == 4)
					{
						tutorialText.guiTexture.texture = tutorialStep4;
					}
					else
					{
						if (tutorialStepCache == 5)
						{
							tutorialText.guiTexture.texture = tutorialStep5;
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Raises alpha from 0 to 0.5 in steps of 0.025, one step per frame, so about 20 frames, then
	/// sets exactly 0.5 to remove any float drift.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn)
	{
		Color fadeColor = fadeIn.color;
		fadeColor.a = 0;
		fadeIn.color = fadeColor;
		fadeIn.guiTexture.enabled = true;
		float i = 0;
		for (; i < 0.5f; )
		{
			fadeColor = fadeIn.color;
			fadeColor.a = i;
			fadeIn.color = fadeColor;
			yield return null;
			i += 0.025f;
		}
		fadeColor = fadeIn.color;
		fadeColor.a = 0.5f;
		fadeIn.color = fadeColor;
	}
	/// <summary>
	/// Lowers alpha from 0.5 to 0 over about 20 frames, then disables the texture and puts alpha
	/// back to 0.5, so a later enable without a fade is visible.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut)
	{
		Color fadeColor;
		float i = 0.5f;
		for (; i > 0; )
		{
			fadeColor = fadeOut.color;
			fadeColor.a = i;
			fadeOut.color = fadeColor;
			yield return null;
			i -= 0.025f;
		}
		fadeOut.guiTexture.enabled = false;
		fadeColor = fadeOut.color;
		fadeColor.a = 0.5f;
		fadeOut.color = fadeColor;
	}
	/// <summary>
	/// Gets the camera control script from the main camera and the muzzle-flash animator from the
	/// flash object, then hides the flash until Flash enables it.
	/// </summary>
	public virtual void Main()
	{
		cameraControlScript = (FNFalCameraControl)mainCamera.GetComponent(typeof(FNFalCameraControl)) as FNFalCameraControl;
		newMuzzleAnimationScript = (AnimatedTextureUV)newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
