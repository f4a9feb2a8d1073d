/*
 * Simulates a touch-controlled rifle. It turns taps, drags and device shakes into firing, slide
 * racking, magazine removal and insertion, zoom, switching the camera to the gun's other side,
 * settings menus and a step-by-step tutorial overlay. Update is the hub: it eases the camera
 * toward the offset the view flags ask for and animates falling magazines. It also routes each
 * press through the Check methods for the open menu and raycasts held presses into SlideTouch.
 * Most actions are coroutines coordinated through shared flags such as isBusy, isFiring, zooming
 * and chambered. The ammo count drives the clip indicator through UpdateClip.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AK74Constructor : MonoBehaviour {
	public bool hasBaseWeaponPack;
	
	public GameObject gunBody;
	public GameObject slide;
	public GameObject trigger;
	public GameObject knife;
	public GameObject stock; 
	public GameObject stockOS;
	public GameObject gunBack;
	public GameObject slideOtherSide;
	public GameObject slideHandleOtherSide;
	public GameObject innerBarrel;
	public GameObject innerSpring; 
	public GameObject innerSpringOtherSide;
	public GameObject chamber;
	public GameObject clipFull;
	
	public bool slideLocked = false;
	public bool stockFolded = false;
	/// <summary>
	/// True from the first frame a finger drags the magazine control in SlideTouch until the next
	/// release in Update.
	/// </summary>
	public bool ammoControlTouched = false;
	/// <summary>
	/// Hit-point y where the current magazine drag began; SlideTouch measures drag distance from
	/// it.
	/// </summary>
	public float ammoControlOriginalPosition;
	public float ammoControlCurrentPosition;
	public bool ammoAttached = true;
	public float ammoControlOffset;
	public float ammoControlAdjustedOffset;
	/// <summary>
	/// Local y of the attached magazine at rest, captured in cacheReturnPosition; drags and
	/// releases of an attached magazine are measured from and snapped back to this height.
	/// </summary>
	public float ammoCrateReturnPosition;
	/// <summary>
	/// True while the old magazine is still visible; Update lets a detached one fall until its
	/// local y passes -7.
	/// </summary>
	public bool ammoOnscreen = true;
	/// <summary>
	/// True while a fresh magazine from GetNewAmmo is waiting to be dragged into the gun.
	/// </summary>
	public bool newAmmoOnScreen = false;
	public Transform ammoTransform;
	/// <summary>
	/// Extra fall distance per frame for a dropping magazine; it grows by 0.015 each frame and
	/// resets to 0 once the magazine leaves the screen.
	/// </summary>
	public float ammoAcceleration;
	public bool ammoNeedsGuiding = false;
	/// <summary>
	/// Local start point of a fresh magazine; SlideTouch adds the scaled drag offsets to it.
	/// </summary>
	public Vector3 newAmmoReturnPosition;
	public float ammoControlOriginalPositionX;
	public float ammoControlCurrentPositionX;
	public float ammoControlOffsetX;
	/// <summary>
	/// A fresh magazine only starts to fall after it has been grabbed at least once and then
	/// released.
	/// </summary>
	public bool newAmmoTouchedOnce = false;
	public bool gettingAmmo = false;
	
	public float speed = 5.0f;
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = .8f;
	
	public GameObject magazineCollider;
	public BoxCollider magazineBoxCollider;
	public GameObject otherColliders;
	public GameObject slideColliderControl;
	
	public GameObject newMuzzleFlash;
	
	/// <summary>
	/// Screen position of the latest press; every GUI HitTest in the Check methods reads it, so it
	/// must be set before they run.
	/// </summary>
	private Vector3 fingerPos;
	
	public Camera mainCamera;
	
	/// <summary>
	/// Set by the settings tab in the accessories panel so that ToggleSettings returns to the
	/// settings panel instead of closing the menu.
	/// </summary>
	public bool backToSettings = false;
	/// <summary>
	/// Stays false until the first release, so the touch that started the scene is never treated as
	/// a control press.
	/// </summary>
	public bool firstTouch = false;
	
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

	public GameObject silencerAttachedGUI;
	public Texture2D silencerAttachedTexture;
	public Texture2D silencerDetachedTexture;
	
	public GUITexture fireModeGUI;
	public Texture2D autoFireTexture;
	public Texture2D round3Texture;
	
	public GUITexture knifeAttachedGUI;
	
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
	/// Current tutorial step, 1 to 5; TutorialStep sets it and picks the text and markers for it.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn = false;
	public bool arrowAnimating;
	/// <summary>
	/// Normalized screen x that AnimateArrow eases the tutorial arrow toward; it depends on the
	/// side and stock state.
	/// </summary>
	public float arrowDestination;
	public bool firstBulletFired = false;
	
	public Transform cameraTransform;
	
	public Texture2D accessoriesNone;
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
	
	/// <summary>
	/// True from a press on the fire button or trigger control until the next release;
	/// CheckAutoFire only keeps shooting while it is set.
	/// </summary>
	public bool triggerHeldDown = false;
	/// <summary>
	/// True for 0.11 s after each release; a press inside that window does not refresh
	/// currentTapReference.
	/// </summary>
	public bool autoFireHold = false;
	/// <summary>
	/// Selects three-round bursts instead of continuous fire in CheckAutoFire.
	/// </summary>
	public bool is3Round = false;
	public bool isSettingsMenu = false;
	public bool isAccessoriesMenu = false;
	public bool isSwiping = false;
	/// <summary>
	/// True for 0.2 s after a shot (triggerHold); blocks a second shot, reloads, the raycast
	/// controls and ejecting a chambered round while racking.
	/// </summary>
	public bool isFiring = false;
	/// <summary>
	/// Raised by menu toggles, reloads and bayonet thrusts; while set, shots are refused and
	/// SlideTouch is not started.
	/// </summary>
	public bool isBusy = false;
	/// <summary>
	/// True while the slide is being dragged; the release path in Update reads it to decide whether
	/// to chamber a round.
	/// </summary>
	public bool userSliding = false;
	public bool triggerSliding = false;
	/// <summary>
	/// Whether a round is in the chamber; a shot needs it, racking past full travel sets it, and
	/// running dry clears it.
	/// </summary>
	public bool chambered = false;
	public bool unlimitedAmmo = false;
	public bool regularThumbstick = false;
	public bool triggerPulledBack = false;
	public bool silenced = false;
	public bool knifeActive = false;
	
	public bool viewNormal = true;
	/// <summary>
	/// Z offset added to the camera's rest position; 0 on the normal side, 3.36 on the reverse side
	/// and 1.72 at the midpoint of a side switch.
	/// </summary>
	public float viewDifferentOffset = 0f;
	/// <summary>
	/// Extra camera height used only during the first leg of a side switch.
	/// </summary>
	public float viewHeightJumpOffset = 0f;
	public float stockOffset = 0f;
	
	public bool zooming = false;
	public bool zoomedIn = false;
	public bool zoomedOut = false;
	
	public bool isSlowMo = false;
	
	/// <summary>
	/// Rounds in the magazine, 0 to 30; UpdateClip shows it and, with unlimited ammo, refills it on
	/// reaching 1.
	/// </summary>
	public int ammo = 18;
	public int zoomDirection = 0;
	public int zoomPivot = 0;
	
	/// <summary>
	/// Incremented on every release; a pending ConstantFireTimer compares it with
	/// currentTapReference to tell whether the trigger was let go.
	/// </summary>
	public int triggerTapReference;
	/// <summary>
	/// Value of triggerTapReference captured on the press that started the current shot chain.
	/// </summary>
	public int currentTapReference;
	
	/// <summary>
	/// Hit-point x where the current slide drag began.
	/// </summary>
	public float slideOffset;
	/// <summary>
	/// Slide x the finger is asking for: rest position plus finger movement since the grab.
	/// </summary>
	public float slideCalc;
	/// <summary>
	/// Slide world x at rest, cached in cacheReturnPosition; the slide cannot be pulled beyond it
	/// and snaps back to it on release.
	/// </summary>
	public float slideReturnPosition;
	public bool slideOffsetCalc = false;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	public float globalTriggerReturnPosition;
	public bool triggerOffsetCalc = false;
	/// <summary>
	/// Shots since the last release; burst mode stops after 3.
	/// </summary>
	public int bulletsFired = 0;
	
	/// <summary>
	/// Set once per pull when the slide reaches full travel; the release path only chambers a round
	/// when it is set.
	/// </summary>
	public bool hammerSoundHasTriggered = false;
	
	/// <summary>
	/// When set, a shake or the reload button refills through Bump instead of firing or reloading.
	/// </summary>
	public bool needsBump = false;
	/// <summary>
	/// Always equal to Time.timeScale (1 or 0.25); waits are multiplied by it and camera lerp rates
	/// divided by it so their real-time speed stays the same.
	/// </summary>
	public float slowMoFactor;
	
	/// <summary>
	/// Selects the top-lock variant of the bump animation; each release clears it.
	/// </summary>
	public bool topLock;
	public float topLockOffset;
	
	public float inputAcceleration;
	
	/// <summary>
	/// Low-pass filtered accelerometer axes used by FixedUpdate for shake detection.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	public float lastTime;
	
	/// <summary>
	/// Seconds between shell-spin frames: 0.016 at normal speed, 0.01 in slow motion.
	/// </summary>
	public float animationFrameTime;
	
	/// <summary>
	/// Camera world position at Start; every view target is this point plus an offset.
	/// </summary>
	public Vector3 originalCameraPosition;
	public float tutorialCameraOffset;
	
	public AK74CameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	
	/// <summary>
	/// Next pooled shell or bullet to eject, cycling 1 to 8; EjectShell and EjectBullet share it.
	/// </summary>
	public int ejectShellReference = 1; 
	public int ejectBulletReference = 1; 
	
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
	/// Round-robin pools: each shot or shell drop plays on the next source so earlier sounds are
	/// not cut off.
	/// </summary>
	public AudioSource[] soundMaker;
	public AudioSource[] shellSoundMaker;
	private int soundEmitter;
	private int shellSoundEmitter;
	
	/// <summary>
	/// Looks up GUI objects by hierarchy path and loads button textures from Resources, before any
	/// Start runs; a path that is not found leaves its field null.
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
	
	/// <summary>
	/// When the app pauses, sets the analytics continue-session interval to 120000 ms (two minutes)
	/// and ends the session; on resume it starts a session again.
	/// </summary>
	public virtual void OnApplicationPause(bool paused)
	{
		if (paused == true)
		{
			FlurryAndroid.setContinueSessionMillis (120000);
			FlurryAndroid.onEndSession();
		}
		else
		{
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
		}
	}
	
	/// <summary>
	/// Resets the gun to a full 30-round magazine, limited ammo and normal speed, hides the
	/// settings widgets, and restores the saved thumbstick direction.
	/// </summary>
	public virtual void Start ()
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
		// Gun animations hold their last frame until SlideTouch switches the wrap mode to Once.
		gunBody.animation.wrapMode = WrapMode.ClampForever;
		// Rest positions are only read after the 0.2 s delay in cacheReturnPosition, so slide and
		// magazine values are still defaults before then.
		StartCoroutine(cacheReturnPosition());
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		
		// GetFloat returns 0 for a key that was never saved, so only a stored -1 selects inverted
		// control; 0 and 1 both give regular control.
		float thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		if (thumbstickDirection == -1)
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
		// timeScale and slowMoFactor must agree, because coroutine waits are multiplied by the
		// factor and camera easing is divided by it.
		Time.timeScale = 1;
		slowMoFactor = 1;
	}
	
	/// <summary>
	/// Waits 0.2 s, then records rest positions: the slide's world x, the trigger's world and local
	/// x, and the attached magazine's local y. It also parents the magazine collider to the
	/// magazine so the touch target moves with it, and sets the point where a fresh magazine
	/// appears.
	/// </summary>
	public virtual IEnumerator cacheReturnPosition() 
    {
    	yield return new WaitForSeconds(0.2f);
    	slideReturnPosition = slide.transform.position.x;
    	globalTriggerReturnPosition = trigger.transform.position.x;
    	triggerReturnPosition = trigger.transform.localPosition.x;
    	ammoTransform = clipFull.transform;
    	magazineCollider.transform.parent = ammoTransform;
    	ammoCrateReturnPosition = ammoTransform.localPosition.y;
    	// SlideTouch inserts a fresh magazine once this point plus the drag offset falls inside x
    	// -2.63..-1.44 and y -1.37..-0.73.
    	newAmmoReturnPosition = new Vector3(-2.72f, -1.42f, -0.186f);
    }
	
	/// <summary>
	/// Detects a shake. Each axis keeps a running average that takes 10% of the new sample, and the
	/// raw reading minus that average is the sudden part of the motion. For example, with averages
	/// at 0 and a reading of (2.5, 0, 0), the average becomes 0.25 and the difference 2.25, which
	/// passes the 2.2 threshold.
	/// </summary>
	public virtual void FixedUpdate () 
	{
		myAccelerometer1 = Input.acceleration.x * .1f + myAccelerometer1 * .9f;
		myAccelerometer2 = Input.acceleration.y * .1f + myAccelerometer2 * .9f;
		myAccelerometer3 = Input.acceleration.z * .1f + myAccelerometer3 * .9f;
		
		float moveX = Input.acceleration.x - myAccelerometer1;
		float moveY = Input.acceleration.y - myAccelerometer2;
		float moveZ = Input.acceleration.z - myAccelerometer3;
		
		float moveCalc = Mathf.Sqrt (moveX*moveX + moveY*moveY + moveZ*moveZ);
		
		if (moveCalc >= 2.2f)
		{
			// At most one shake action per 0.5 s of game time; in slow motion that is 2 real
			// seconds. lastTime moves even when neither action runs.
			if (Time.time > lastTime + 0.5f)
			{
				// A shake fires one shot only when nothing else is in progress. triggerHeldDown is
				// false here, so CheckAutoFire does not continue it into a burst.
				if (!needsBump && !isFiring && !isBusy && !triggerHeldDown)
				{
					FireFromButton ();
				}
				// A pending bump takes priority over firing; the flag is cleared first so the next
				// shake does not repeat it.
				if (needsBump)
				{
					needsBump = false;
					StartCoroutine(Bump());
				}
				lastTime = Time.time;
			}
		}
	}
	
	/// <summary>
	/// Per frame, in order: camera easing, back and menu keys, falling magazines, the full-pull
	/// slide check, then press, release and hold handling.
	/// </summary>
	public virtual void Update () {
	
		//VIEW OFFSETS 
		
		if (zoomedIn == false)
		{
			if (zoomedOut == false)
			{
				if (stockFolded == false)
				{	
	   				if (mainCamera.transform.position != originalCameraPosition + new Vector3 (0, 0, viewDifferentOffset))
	   				{					
						// The rate Time.deltaTime * 25 / slowMoFactor keeps real-time speed: at
						// normal speed 0.016 * 25 = 0.4 of the gap per frame, and at timeScale
						// 0.25 deltaTime is 0.004, giving 0.004 * 25 / 0.25 = 0.4 again.
						cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3 (0, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
					}
					
				}
				else if (!mainCamera.transform.position.z.Equals(originalCameraPosition + new Vector3 (0, 0, viewDifferentOffset)))
				{
					// With the stock folded, the rest point shifts 0.0968 to the right;
					// tutorialCameraOffset records the camera's current x distance from its
					// original position.
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3 (0.09676364f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
					tutorialCameraOffset = cameraTransform.position.x - originalCameraPosition.x;
					
					if (isTutorialOn == true)
					{
						if (viewNormal == true)
						{
							// Tutorial markers sit at normalized screen positions for the
							// folded-stock layout, and their x is mirrored for the reverse side.
							TutorialTrigger.transform.position = new Vector3 (0.242f, 0.403f, 1);
							TutorialSlide.transform.position = new Vector3 (0.435f, 0.609f, 1);
							arrowDestination = 0.09f;
						}
						else
						{
							TutorialTrigger.transform.position = new Vector3 (0.576f, 0.403f, 1);
							TutorialSlide.transform.position = new Vector3 (0.435f, 0.609f, 1);
							arrowDestination = 0.82f;
						}
					}
				}
			}
			
			else if (mainCamera.transform.position != originalCameraPosition + new Vector3 (0.23f, 0, viewDifferentOffset))
			{
				// The zoomed-out view eases toward a point 0.23 to the right of the rest position.
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3 (0.23f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
			}
		}

		else if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
		{
			// While zoomed in, only z is eased to the current side's depth; x and y are left where
			// Zoom moved them.
			float newZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
			Vector3 cameraPosition = cameraTransform.position;
   			cameraPosition.z = newZ;
			cameraTransform.position = cameraPosition;
		}

		// The back key returns to gun selection through the Loading scene, which reads the
		// LoadLevel preference; timeScale is reset first because it carries over to the next
		// scene.
		if (Input.GetKeyUp("escape") && firstTouch == true)
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel","GunSelection3");
			AudioSource audioScript2 = audio; 
			audioScript2.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		
		// The hardware menu key toggles the settings menu like the on-screen button.
		if (Input.GetKeyUp("menu") && firstTouch == true)
		{
			AudioSource audioScript3 = audio; 
			audioScript3.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
		}
		
		// A released magazine falls while it is not held. Each frame it drops 0.05 plus an
		// acceleration that grows by 0.015, so it moves 0.05, 0.065, 0.08 and so on.
		if (ammoAttached == false && ammoOnscreen == true)
		{
			if (ammoControlTouched == false)
			{
			Vector3 fallingAmmoPosition = ammoTransform.localPosition;
			fallingAmmoPosition.y = fallingAmmoPosition.y - (.05f + ammoAcceleration);
			ammoTransform.localPosition = fallingAmmoPosition;
			ammoAcceleration = ammoAcceleration + .015f;
			}
			// Below local y -7 the old magazine counts as gone: a fresh one is requested and the
			// acceleration is reset for the next fall.
			if (ammoTransform.localPosition.y < -7)
			{
				ammoOnscreen = false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration = 0;
			}
		}
		
		//GRAB NEW AMMO ANIMATION
		
		if (newAmmoOnScreen == true && ammoAttached == false)
		{
			// A fresh magazine falls only after it has been grabbed once and released; untouched,
			// it stays where ClipAppear leaves it.
			if (ammoControlTouched == false && newAmmoTouchedOnce == true)
			{
			Vector3 droppedAmmoPosition = ammoTransform.localPosition;
			droppedAmmoPosition.y = droppedAmmoPosition.y - (.05f + ammoAcceleration);
			ammoTransform.localPosition = droppedAmmoPosition;
			ammoAcceleration = ammoAcceleration + .015f;
			}
			// A dropped fresh magazine has a lower cut-off of -10, after which GetNewAmmo brings
			// in another one.
			if (ammoTransform.localPosition.y < -10)
			{
				newAmmoOnScreen = false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration = 0;
				newAmmoTouchedOnce = false;
			}
		}
		
		//SLIDE OFFSET
		
		if (userSliding == true)
	  	{
			// SlideTouch never moves the slide below 0.0126, so slideCalc under 0.0125 means the
			// finger went past full travel. The slide is snapped to 0.0116 and this block runs
			// once per pull.
			if (slideCalc < 0.0125f)
			{
				if (hammerSoundHasTriggered == false)
				{
					Vector3 slidePosition = slide.transform.position;
					slidePosition.x = 0.0116f;
					slide.transform.position = slidePosition;
					AudioSource audioScript4 = audio; 
					audioScript4.PlayOneShot(pullBack);
					hammerSoundHasTriggered = true;
					// At full travel the tutorial moves to step 2 when there is a round to
					// chamber, otherwise to step 4.
					if (ammo > 0)
					{
						TutorialStep(2);
					}
					else
					{
						TutorialStep(4);
					}
					// Racking with a round already chambered throws that unfired round out, except
					// during the 0.2 s firing window.
					if (chambered == true && isFiring == false)
					{
						StartCoroutine(EjectBullet());
					}
				}
			}
		}
		
	//MOUSE CONTROLS
		
		if (Input.GetMouseButtonDown(0) && firstTouch == true)
		{
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			
			if (isSettingsMenu == false)
			{
				CheckTutorial();
				CheckOtherSide();
				
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				
				CheckColliders();
			}
			else if (isAccessoriesMenu == true)
			{
				CheckStock();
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
		
		if(Input.GetMouseButtonUp(0))
		{
			//KILL ALL EVENTS IF FIRST TOUCH ISN'T MADE
			if (firstTouch == true)
			{
				//AUTO FIRE TIMER
				triggerTapReference = triggerTapReference + 1;
				triggerHeldDown = false;
				bulletsFired = 0;
				// After a release, a press within 0.11 s keeps the old currentTapReference and
				// fires one shot without auto fire. Example: a press captures 5, the release
				// raises the counter to 6, a re-press keeps 5, and 0.09 s later the timer sees 6 ≠
				// 5 and stops.
				StartCoroutine(AutoFireHold());
			
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				
				if (isSettingsMenu == false)
				{
					if (userSliding == true)
					{		
						// Release volume scales with how far the slide was dragged, clamped to
						// 0..0.08 and mapped to 0..1. For example, a pull of 0.04 gives 0.04 /
						// 0.08 = 0.5 volume.
						float slideReturnCalc = slideReturnPosition - slideCalc;
						slideReturnCalc = Mathf.Clamp(slideReturnCalc, 0, 0.08f);
						slideReturnCalc = slideReturnCalc/0.08f;
						userSliding = false;
						AudioSource audioScript5 = audio; 
						audioScript5.PlayOneShot(letGo, slideReturnCalc);
						topLock = false;
						topLockOffset = 0;
						// A round is chambered and taken from the count only if this drag reached
						// full travel; a partial pull just returns the slide.
						if (hammerSoundHasTriggered == true)
						{
							// Racking an empty gun leaves the chamber empty, so the next trigger
							// pull clicks.
							if (ammo == 0)
							{
								chambered = false;
							}
							if (ammo > 0)
							{
								chambered = true;
								ammo = ammo - 1;
								UpdateClip();
								TutorialStep(3);
							}
						}
						hammerSoundHasTriggered = false;	
						slideOffsetCalc = false;
						Vector3 slideReturnVector = slide.transform.position;
						slideReturnVector.x = slideReturnPosition;
						slide.transform.position = slideReturnVector;		
					}
					// Every release returns the trigger to its rest x and re-enables the colliders
					// that a magazine drag disabled.
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					Vector3 triggerPosition = trigger.transform.localPosition;
					triggerPosition.x = triggerReturnPosition;
					trigger.transform.localPosition = triggerPosition;
					otherColliders.SetActiveRecursively(true);
					magazineCollider.active = true;
					// Ends a magazine drag. An attached magazine not pulled far enough snaps back
					// to its rest height, and the collider shrinks from the 0.3 × 0.3 drag size to
					// its normal size.
					if (ammoControlTouched == true)
					{
						if (ammoAttached == true)
						{
							float ammoReturnCalc = ammoCrateReturnPosition;
							Vector3 ammoReturnVector = ammoTransform.localPosition;
							ammoReturnVector.y = ammoReturnCalc;
							ammoTransform.localPosition = ammoReturnVector;
						}
						magazineBoxCollider.size = new Vector3(0.09f, 0.12f, 0.05f);
					}
					ammoControlTouched = false;
				}
			}
			else
			{
				firstTouch = true;
			}
		}
		
		// While a press is held outside the menus and nothing is busy, SlideTouch raycasts again
		// every frame, so slide and magazine drags follow the finger continuously.
		if(Input.GetMouseButton(0) && firstTouch == true)
		{
	        mouseX = (int)Input.mousePosition.x;
	        mouseY = (int)Input.mousePosition.y;
	        
	        //SLIDE TOUCH 
			
			if (isSettingsMenu == false)
			{
				if (isBusy == false)
				{
					StartCoroutine(SlideTouch());
				}
			}
	    }
	}
	
	//POST MAIN CONTROL SCRIPTS
	
	public virtual void CheckBackToGunSelection()
	{
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel","GunSelection3");
			AudioSource audioScript3 = audio; 
			audioScript3.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}
	
	public virtual void CheckFireMode()
	{
	}
	
	/// <summary>
	/// Switches between continuous fire and three-round bursts, which CheckAutoFire reads, and
	/// swaps the selector indicator texture.
	/// </summary>
	public virtual void ToggleFireMode()
	{
		AudioSource audioScript3 = audio; 
		audioScript3.PlayOneShot(selectiveFireSound);
		
		if (is3Round == true)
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
	
	/// <summary>
	/// Ignored while a zoom is still stepping, because zooming stays true until Zoom finishes.
	/// </summary>
	public virtual void CheckZoom()
	{
		if (GUIZoomButton.guiTexture.HitTest(fingerPos))
		{ 
			if (zooming == false)
			{
				StartCoroutine(Zoom());
				cameraControlScript.SetNavigate(false);
			}
		}
	}
	
	/// <summary>
	/// Toggles the aimed view by stepping the field of view one degree per 0.016 s of real time,
	/// then snapping to a final value. With the stock unfolded, zooming out runs 9 to 17 and ends
	/// at 18.25, and zooming in runs 18.2, 17.2 … 10.2 and ends at 9.175. With the stock folded,
	/// the range is 7 to 12.
	/// </summary>
	public virtual IEnumerator Zoom()
	{
		if (zoomedIn == true)
		{
			zooming = true;
			zoomedIn = false;
			cameraControlScript.zoomedIn = false;
			
			if (silenced == false && knifeActive == false)
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
			}
			else
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			}
			
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			
			if (stockFolded == false)
			{
				for (var i = 9; i < 18; i += 1)
				{
   					mainCamera.fieldOfView = i;
   					
					yield return new WaitForSeconds (0.016f * slowMoFactor);
				}
				
				mainCamera.fieldOfView = 18.25f;
			}
			else
			{
				for (var j = 7; j < 12; j += 1)
				{
   					mainCamera.fieldOfView = j;
   					
					yield return new WaitForSeconds (0.016f * slowMoFactor);
				}
				
				mainCamera.fieldOfView = 12;
			}
			zooming = false;
		} 
		else 
		{
			// The tutorial is switched off before zooming in.
			if (isTutorialOn == true)
			{
				ToggleTutorialObjects();
			}
			
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
			
			if (stockFolded == false)
			{
				for (var i2 = 18.2f; i2 > 10; i2 -= 1)
				{
   					mainCamera.fieldOfView = i2;
   					// Each step also eases the camera toward the sight position 0.128 to the left
   					// of its rest x; Update's zoomed-in branch then adjusts only z.
   					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3 (-0.1284743f, 0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
					yield return new WaitForSeconds (0.016f * slowMoFactor);
				}
				
				mainCamera.fieldOfView = 9.175f;
			}
			else
			{
				for (var j2 = 12; j2 > 7; j2 -= 1)
				{
   					mainCamera.fieldOfView = j2;
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3 (-0.1284743f, 0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
					yield return new WaitForSeconds (0.016f * slowMoFactor);
				}
				
				mainCamera.fieldOfView = 7;
			}
			
			zooming = false;
		}
	}
	
	//SETTINGS MENU SCRIPTS
	
	public virtual void CheckSlowMo()
	{
		if (slowMoGUI.guiTexture.HitTest(fingerPos))
		{ 
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Switches between normal and quarter speed. Time.timeScale, slowMoFactor and the touch pad's
	/// factor are set together to 1 or 0.25, so coroutine waits and camera easing keep their
	/// real-time pace while animations slow. Audio pitch drops to 0.75, and the shell frame time of
	/// 0.01 game seconds becomes 0.04 real seconds.
	/// </summary>
	public virtual void SlowMo()
	{
		if (isSlowMo == true)
		{
			AudioSource audioScript4 = audio; 
			audioScript4.PlayOneShot(menuSound1);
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
			AudioSource audioScript5 = audio; 
			audioScript5.PlayOneShot(menuSound2);
			isSlowMo = true;
			newMuzzleAnimationScript.isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = .25f;
			slowMoGUI.guiTexture.texture = slowMo2DTexture;
			Time.timeScale = .25f;
			slowMoFactor = .25f;
			audio.pitch = .75f;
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
	/// Turning unlimited ammo on refills the magazine to 30; turning it off leaves the count as it
	/// is. The ongoing refill happens in UpdateClip.
	/// </summary>
	public virtual void LimitAmmo()
	{
		if (unlimitedAmmo == true)
		{
			AudioSource audioScript5 = audio; 
			audioScript5.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture;
		}
		else
		{
			AudioSource audioScript6 = audio; 
			audioScript6.PlayOneShot(menuSound2);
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
	/// Saves the choice so Start restores it: -1 for inverted, 1 for regular.
	/// </summary>
	public virtual void SetThumbstick()
	{
		if (regularThumbstick == true)
		{
			AudioSource audioScript7 = audio; 
			audioScript7.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection",-1);
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		}
		else
		{
			AudioSource audioScript8 = audio; 
			audioScript8.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection",1);
			cameraControlScript.thumbstickDirection = 1;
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
	/// Replaces the settings panel with the accessories panel. isSettingsMenu stays true, which is
	/// what makes Update route presses to the accessories branch.
	/// </summary>
	public virtual void ChooseAccessories()
	{
		isAccessoriesMenu = true;
		AudioSource audioScript9 = audio; 
		audioScript9.PlayOneShot(menuSound2);
		
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		
		accessoriesMenuGUI.guiTexture.enabled = true;
		
		silencerAttachedGUI.guiTexture.enabled = true;
	}
	
	/// <summary>
	/// The stock toggle is driven by the silencerAttachedGUI widget and its two textures.
	/// </summary>
	public virtual void CheckStock()
	{
		if (silencerAttachedGUI.guiTexture.HitTest(fingerPos))
		{ 
			StartCoroutine(ToggleStock());
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Folds or unfolds the stock. It swaps which stock renderer is visible and steps the field of
	/// view between 12 (folded) and 18.25 (unfolded). Unfolding also drops the zoomed-in state and
	/// resets the zoom button.
	/// </summary>
	public virtual IEnumerator ToggleStock()
	{
		if (stockFolded == true)
		{
			stockFolded = false;
			AudioSource audioScript9 = audio; 
			audioScript9.PlayOneShot(menuSound1);
			silencerAttachedGUI.guiTexture.texture = silencerDetachedTexture;
	
			stockOS.renderer.enabled = false;
			stock.renderer.enabled = true;

			
			for (var i = 12; i < 18; i += 1)
			{
   				mainCamera.fieldOfView = i;
   				
				yield return new WaitForSeconds (0.016f * slowMoFactor);
			}
				
			mainCamera.fieldOfView = 18.25f;
			
			if (zoomedIn == true)
			{
				GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
				zoomedIn = false;
			}
		}
		else
		{
			stockFolded = true;
			AudioSource audioScript10 = audio; 
			audioScript10.PlayOneShot(menuSound2);
			silencerAttachedGUI.guiTexture.texture = silencerAttachedTexture;
	
			stockOS.renderer.enabled = true;
			stock.renderer.enabled = false;
			
			for (var j = 18; j > 12; j -= 1)
			{
   				mainCamera.fieldOfView = j;
				yield return new WaitForSeconds (0.016f * slowMoFactor);
			}
		
			mainCamera.fieldOfView = 12;
		}
	}
	
	/// <summary>
	/// Eases the camera back toward the current side's rest point over 31 steps. The rate is not
	/// divided by slowMoFactor, so each step covers 0.4 of the gap at normal speed and 0.1 at
	/// quarter speed.
	/// </summary>
	public virtual IEnumerator ReturnCamera()
	{
		for (var i = 1; i < 32; i += 1)
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3 (0, 0, viewDifferentOffset), Time.deltaTime * 25);
			yield return new WaitForSeconds (0.016f * slowMoFactor);
		}
	}
	
	//TOP MENU SCRIPTS
	
	public virtual void CheckOtherSide()
	{
		if (otherSideGUI.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine(ToggleOtherSide());
		}
	}
	
	/// <summary>
	/// Moves the camera to the gun's other side in two legs. First it sets a midpoint 1.72 deeper
	/// and 0.175 higher, which Update eases toward for 0.25 s of real time. Then it swaps the
	/// visible meshes, mirrors the clip indicator, turns the camera 180° and sets the final depth:
	/// 3.36 on the reverse side, 0 on the normal side.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide()
	{
		if (viewNormal == true)
		{
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds (0.25f * slowMoFactor);
			gunBody.renderer.enabled = false;
			innerBarrel.renderer.enabled = false;
			slide.renderer.enabled = false;
			chamber.renderer.enabled = false;
			gunBack.renderer.enabled = true;
			Vector3 clipScale = clipIndicator.transform.localScale;
			clipScale.x = -0.0875f;
			clipIndicator.transform.localScale = clipScale;
			// The bump image has a mirrored version because the clip indicator is flipped on this
			// side.
			if (needsBump == true)
			{ 
				clipIndicator.guiTexture.texture = ammoBumpReverse;
			}
			
			// Reapplying the current step moves the tutorial markers to their positions for the
			// new side.
			if (isTutorialOn == true)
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
			yield return new WaitForSeconds (0.25f * slowMoFactor);
			gunBody.renderer.enabled = true;
			innerBarrel.renderer.enabled = true;
			slide.renderer.enabled = true;
			chamber.renderer.enabled = true;
			gunBack.renderer.enabled = false;
			if (needsBump == true)
			{ 
				clipIndicator.guiTexture.texture = ammoBump;
			}
			Vector3 clipScale = clipIndicator.transform.localScale;
			clipScale.x = 0.0875f;
			clipIndicator.transform.localScale = clipScale;
			
			if (isTutorialOn == true)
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
	
	//EXIT SETTINGS SCRIPTS
	
	public virtual void CheckSettings()
	{
		if (isAccessoriesMenu == false)
		{ 
			if (GUISettingsButton.guiTexture.HitTest(fingerPos) && isSettingsMenu == false && isBusy == false)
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
	/// Handles three menu states: closed, settings and accessories. An open menu closes unless
	/// backToSettings asks to go from accessories back to settings, which also clears the flag. A
	/// closed menu opens to settings, turning the tutorial off. isBusy stays true until the next
	/// frame, so nothing fires in between.
	/// </summary>
	public virtual IEnumerator ToggleSettings()
	{
		isBusy = true;	
		if (isSettingsMenu == true)
		{	
			if (isAccessoriesMenu == true && backToSettings == false)
			{
				AudioSource audioScript15 = audio; 
				audioScript15.PlayOneShot(menuSound1);
				isSettingsMenu = false;
				isAccessoriesMenu = false;
				
				accessoriesMenuGUI.guiTexture.enabled = false;
				silencerAttachedGUI.guiTexture.enabled = false;
				isSettingsMenu = false;
				GUISettingsButton.guiTexture.texture = settingsButtonInactiveGUI;
				settingsMenuGUI.guiTexture.enabled = false;
				slowMoGUI.guiTexture.enabled = false;
				unlimitedAmmoGUI.guiTexture.enabled = false;
				thumbstickControlGUI.guiTexture.enabled = false;
				otherSideGUI.guiTexture.enabled = true;
				topMenuGUI.guiTexture.enabled = false;
			}
			else if (isAccessoriesMenu == true && backToSettings == true)
			{
				AudioSource audioScript11 = audio; 
				audioScript11.PlayOneShot(menuSound2);
				isSettingsMenu = true;
				isAccessoriesMenu = false;
				
				silencerAttachedGUI.guiTexture.enabled = false;
				GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
				settingsMenuGUI.guiTexture.enabled = true;
				accessoriesMenuGUI.guiTexture.enabled = false;
				slowMoGUI.guiTexture.enabled = true;
				unlimitedAmmoGUI.guiTexture.enabled = true;
				thumbstickControlGUI.guiTexture.enabled = true;
				otherSideGUI.guiTexture.enabled = false;
				topMenuGUI.guiTexture.enabled = true;
				backToSettings = false;
				if (isTutorialOn == true)
				{
					ToggleTutorialObjects();
				}
			}
			else
			{
				AudioSource audioScript12 = audio; 
				audioScript12.PlayOneShot(menuSound1);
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
			AudioSource audioScript14 = audio; 
			audioScript14.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			isAccessoriesMenu = false;
			silencerAttachedGUI.guiTexture.enabled = false;
			
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled = true;
			accessoriesMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;
			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;
			
			if (isTutorialOn == true)
			{
				ToggleTutorialObjects();
			}
		}
		yield return null;
		isBusy = false;
	}
	
	/// <summary>
	/// Closes the menu on a tap outside the settings panel that is not on the select-gun control,
	/// or on the close control.
	/// </summary>
	public virtual void CheckCloseSettings()
	{
		if ((settingsMenuGUI.guiTexture.HitTest(fingerPos) == false && isSettingsMenu == true && GUIControlSelectGun.guiTexture.HitTest(fingerPos) == false) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine(ToggleSettings());
		}
	}
	
	//TUTORIAL MENU SCRIPTS
	
	public virtual void CheckTutorial()
	{ 
		if (GUITutorialButton.guiTexture.HitTest(fingerPos))
		{ 
			ToggleTutorialObjects();
		}
	}
	
	/// <summary>
	/// Turning the tutorial on leaves slow motion, zooms out if zoomed in, and shows the current
	/// step. Turning it off hides the text and arrow at once and fades out whichever marker is
	/// showing.
	/// </summary>
	public virtual void ToggleTutorialObjects()
	{
		if (isTutorialOn == false)
		{
			if (isSlowMo == true)
			{
				SlowMo();
			}
			
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.guiTexture.enabled = true;
			if (silenced == false)
			{
				if (zoomedIn == true)
				{
					StartCoroutine(Zoom());
				}
			}
			else
			{
				if (zoomedOut == true)
				{
					StartCoroutine(ToggleStock());
				}
				else if (zoomedIn == true)
				{
					StartCoroutine(Zoom());
				}
			}
			TutorialStep(tutorialStep);
		}
		else
		{
			isTutorialOn = false;
			tutorialText.guiTexture.enabled = false;
			TutorialArrow.guiTexture.enabled = false;
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
			if (TutorialTrigger.enabled == true)
			{
				StartCoroutine(FadeOut(TutorialTrigger));
			}
			if (TutorialSlide.enabled == true)
			{
				StartCoroutine(FadeOut(TutorialSlide));
			}
		}
	}
	
	/// <summary>
	/// Runs only while the tutorial is on and at step 1. Every 0.016 s it moves the arrow's x by
	/// deltaTime * 4 / slowMoFactor of the remaining distance to arrowDestination, about 0.064 at
	/// normal speed. arrowAnimating stops TutorialStep from starting a second copy.
	/// </summary>
	public virtual IEnumerator AnimateArrow()
	{
		TutorialArrow.guiTexture.enabled = true;
		Transform arrowTransform = null;
		arrowTransform = TutorialArrow.transform;
		arrowAnimating = true;
		while(tutorialStep == 1 && isTutorialOn == true)
		{
			float newArrowX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
			Vector3 arrowPosition = arrowTransform.position;
			arrowPosition.x = newArrowX;
			arrowTransform.position = arrowPosition;
			yield return new WaitForSeconds (0.016f);
		}
		arrowAnimating = false;
	}

	//FIRE MODE SCRIPTS

	public virtual void CheckFireButton()
	{
		if (GUIFireButton.guiTexture.HitTest(fingerPos))
		{
			if (autoFireHold == false)
			{
				currentTapReference = triggerTapReference;
			}
			triggerHeldDown = true;
			GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
			if (isBusy == false && isFiring == false)
			{
				FireFromButton();
			}
		}
	}
	
	/// <summary>
	/// Fires one shot and starts the auto-fire chain. With nothing chambered it gives an empty
	/// click, or a bayonet thrust when the knife is active.
	/// </summary>
	public virtual void FireFromButton()
	{
		if (isBusy == false)
		{
			if (chambered == true)
        	{              
				FireGun();
				StartCoroutine(ConstantFireTimer());
				if (ammo == 0)
				{
					chambered = false;
				}
				// With unlimited ammo and a pending bump, the chamber is cleared after this shot,
				// so later pulls click until the gun is racked again.
				if (unlimitedAmmo == true && needsBump == true)
				{
					chambered = false;
				}
				// triggerHold keeps isFiring true for 0.2 s, blocking another shot, reloads and
				// the raycast controls.
				StartCoroutine(triggerHold());
			}
			else 
			{  
				if (knifeActive == false)
				{
					AudioSource audioScript14 = audio; 
					audioScript14.PlayOneShot(emptyClick);
				}
				else
				{
					StartCoroutine(FireBayonet());
				}
			}
		}
	}
	
	public virtual IEnumerator AutoFireHold()
	{
		autoFireHold = true;
		yield return new WaitForSeconds(0.11f);
		autoFireHold = false;
	}
	
	/// <summary>
	/// Continues firing after 0.09 s only if no release has happened since the press, so continuous
	/// fire runs at about 11 shots per second of game time.
	/// </summary>
	public virtual IEnumerator ConstantFireTimer()
	{
		yield return new WaitForSeconds(0.09f);
		if (triggerTapReference == currentTapReference)
		{
			CheckAutoFire();
		}	
	}
	
	/// <summary>
	/// Burst mode stops at 3 shots: the release resets bulletsFired to 0, the first shot makes it
	/// 1, and chained shots make it 2 and then 3, after which no timer starts. An empty chamber
	/// gives one click and ends the chain.
	/// </summary>
	public virtual void CheckAutoFire()
	{
		if (triggerHeldDown == true)
		{
			if (chambered == true)
        	{               
				FireGun();
				if (is3Round == true)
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
				if (unlimitedAmmo == true && needsBump == true)
				{
					chambered = false;
				}
			}
			else 
			{  
				AudioSource audioScript14 = audio; 
				audioScript14.PlayOneShot(emptyClick);
			}
		}
	}

	//RELOAD SCRIPTS
	
	public virtual void CheckReloadButton()
	{
		if (GUIControlReload.guiTexture.HitTest(fingerPos))
		{ 
			if (needsBump == false)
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
	/// Plays a magazine change. The count drops to 0 at once, and isBusy blocks shots and slide
	/// drags until the new magazine is in. The 0.8 s ClipOut stage is skipped if a fresh magazine
	/// is already on screen; ClipIn then plays for 0.45 s before the count returns to 30 and the
	/// magazine flags return to the attached state.
	/// </summary>
	public virtual IEnumerator Reload()
	{
		if (isBusy == false && isFiring == false)
		{
			ammo = 0;	
			isBusy = true;
			
			if (newAmmoOnScreen == true)
			{
				//new Mag is on the screen. Skip to blend animation.
			}
			else
			{
				AudioSource audioScript2 = audio; 
				audioScript2.PlayOneShot(reload1);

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
			
			// The tutorial goes to step 1, with its slide marker and arrow, when nothing is
			// chambered, and otherwise to step 3.
			if (chambered == false)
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
	/// Plays a sound and shows the clip indicator, then after 0.5 s brings a fresh magazine on
	/// screen for SlideTouch to drag into the gun; gettingAmmo is true during the wait.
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
	/// Refills the count to 30 without a magazine change, playing the top-lock bump animation while
	/// topLock is set and the plain one otherwise.
	/// </summary>
	public virtual IEnumerator Bump()
	{
		ammo = 30;
		UpdateClip();
		AudioSource audioScript1 = audio;
		audioScript1.PlayOneShot(reload3);
		if (topLock == false)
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
	
	//HIT COLLIDER SCRIPTS 
	
	public virtual void CheckColliders()
	{
		if (isFiring == false)
		{
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
	        RaycastHit hit = new RaycastHit();
	        bool colliderCheck = Physics.Raycast(ray, out hit, 5);
	        if (colliderCheck)
	        {
			    switch (hit.collider.name)
	            {
	                // The trigger collider follows the same tap-reference, auto-fire and
	                // firing-window path as CheckFireButton.
	                case "TriggerControl":
	                	if (autoFireHold == false)
						{
							currentTapReference = triggerTapReference;
						}
	                	triggerHeldDown = true;
					    cameraControlScript.SetNavigate(false);
	                	if (isBusy == false)
	                	{
				    		if (chambered == true)
							{
								FireGun();
								StartCoroutine(ConstantFireTimer());
								if (unlimitedAmmo == true && needsBump == true)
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
	                	break;
	            	// Starts a full Reload, which itself ignores the request while busy or firing.
	            	case "MagReleaseControl":
					    StartCoroutine(Reload());
	                	break;
					case "AutoFireControl":
						ToggleFireMode();
						break;
				}
			}
		}
	}
	
	//FIRE GUN SCRIPTS 
	
	public virtual void FireGun()
	{
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		if (ammo == 0)
		{
			chambered = false;
		}
		if(ammo > 0)
		{
			ammo = ammo - 1;
			UpdateClip();
		}
		
		if (isTutorialOn == true && firstBulletFired == false)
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
	/// Keeps isBusy set for 0.85 s, with the whoosh sound 0.35 s in, so shots are refused during
	/// the thrust.
	/// </summary>
	public virtual IEnumerator FireBayonet()
	{
		isBusy = true;
		gunBody.animation.Rewind("FireBayonet");
		gunBody.animation.Play("FireBayonet");
		yield return new WaitForSeconds (0.35f);
 		audio.PlayOneShot(whoosh);
		yield return new WaitForSeconds (0.5f);
 		
 		isBusy = false;
	}
	
	//SHELL SCRIPTS
	
	public virtual IEnumerator EjectShell()
	{
		GameObject ejectedShell = null;
		switch (ejectShellReference)
		{
			case 1:
				ejectedShell = shell1;
				break;
			case 2:
				ejectedShell = shell2;
				break;
			case 3:
				ejectedShell = shell3;
				break;
			case 4:
				ejectedShell = shell4;
				break;
			case 5:
				ejectedShell = shell5;
				break;
			case 6:	
				ejectedShell = shell6;
				break;
			case 7:
				ejectedShell = shell7;
				break;
			case 8:
				ejectedShell = shell8;
				break;
		}
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		// The integer overload of Random.Range excludes its upper bound, so this returns 0 or 1
		// with equal chance.
		int randomShellSpeed = Random.Range (0,2);
		if (randomShellSpeed == 0)
		{
			StartCoroutine(ShellSpinSlow(ejectedShell));
		}
		else
		{
			StartCoroutine(ShellSpinFast(ejectedShell));
		}
		float waitTime = .6f + ejectShellReference / 10;
		// Cycles the pool index 1 to 8: (8 % 8) + 1 = 1 and (3 % 8) + 1 = 4.
		ejectShellReference = ejectShellReference % 8;
		ejectShellReference = ejectShellReference + 1;
   		yield return new WaitForSeconds (waitTime);
   		
		// Stop then Play restarts this source; moving to the next source lets several drop sounds
		// overlap.
		shellSoundMaker[shellSoundEmitter].Stop();
		shellSoundMaker[shellSoundEmitter].Play();
		shellSoundEmitter = shellSoundEmitter + 1;
		if (shellSoundEmitter == shellSoundMaker.Length)
		{
			shellSoundEmitter = 0;
		} 
	}
	
	/// <summary>
	/// Steps the shell's texture offset through a sheet of 0.125-wide columns and 0.0625-high rows:
	/// columns 1 to 7 over rows 0 to 3, then over rows 4 to 7. That is 56 frames, each shown for
	/// animationFrameTime.
	/// </summary>
	public virtual IEnumerator ShellSpinSlow(GameObject shell)
	{
		yield return new WaitForSeconds (0.02f);
		for (var i = 1; i < 8; i += 1)
		{
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f*i,0));
			yield return new WaitForSeconds (animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f*i,-0.0625f));
			yield return new WaitForSeconds (animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f*i,-0.125f));
			yield return new WaitForSeconds (animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f*i,-0.1875f));
			yield return new WaitForSeconds (animationFrameTime);
		}
		for (var i2 = 1; i2 < 8; i2 += 1)
		{
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f*i2,-0.25f));
			yield return new WaitForSeconds (animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f*i2,-0.3125f));
			yield return new WaitForSeconds (animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f*i2,-0.375f));
			yield return new WaitForSeconds (animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f*i2,-0.4375f));
			yield return new WaitForSeconds (animationFrameTime);
		}
	}
	
	/// <summary>
	/// Same sheet, but only every other row, played twice: 2 × (7 × 2 + 7 × 2) = 56 frames, so the
	/// shell appears to spin twice as fast.
	/// </summary>
	public virtual IEnumerator ShellSpinFast(GameObject shell)
	{
		for (var j = 0; j < 2; j += 1)
		{
			for (var i = 1; i < 8; i += 1)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f*i,0));
				yield return new WaitForSeconds (animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f*i,-0.125f));
				yield return new WaitForSeconds (animationFrameTime);
			}
			for (var i2 = 1; i2 < 8; i2 += 1)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f*i2,-0.25f));
				yield return new WaitForSeconds (animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f*i2,-0.375f));
				yield return new WaitForSeconds (animationFrameTime);
			}
		}
	}
	
	//CLIP UPDATE
	
	public virtual void UpdateClip()
	{
		switch(ammo)
		{
		case 0:
			clipIndicator.guiTexture.texture = ammo0;
			break;
		case 1:
			clipIndicator.guiTexture.texture = ammo1;
			// With unlimited ammo, reaching 1 refills to 30 while still showing the one-round
			// image. For example, a shot at 2 shows ammo1 and sets 30, and the next shot shows 29.
			if (unlimitedAmmo == true)
			{
				ammo = 30;
			}
			break;
		case 2:
			clipIndicator.guiTexture.texture = ammo2;
			break;
		case 3:
			clipIndicator.guiTexture.texture = ammo3;
			break;
		case 4:
			clipIndicator.guiTexture.texture = ammo4;
			break;
		case 5:
			clipIndicator.guiTexture.texture = ammo5;
			break;
		case 6:	
			clipIndicator.guiTexture.texture = ammo6;
			break;
		case 7:	
			clipIndicator.guiTexture.texture = ammo7;
			break;
		case 8:	
			clipIndicator.guiTexture.texture = ammo8;
			break;
		case 9:
			clipIndicator.guiTexture.texture = ammo9;
			break;
		case 10:
			clipIndicator.guiTexture.texture = ammo10;
			break;
		case 11:
			clipIndicator.guiTexture.texture = ammo11;
			break;
		case 12:	
			clipIndicator.guiTexture.texture = ammo12;
			break;
		case 13:
			clipIndicator.guiTexture.texture = ammo13;
			break;
		case 14:
			clipIndicator.guiTexture.texture = ammo14;
			break;
		case 15:
			clipIndicator.guiTexture.texture = ammo15;
			break;
		case 16:
			clipIndicator.guiTexture.texture = ammo16;
			break;
		case 17:
			clipIndicator.guiTexture.texture = ammo17;
			break;
		case 18:
			clipIndicator.guiTexture.texture = ammo18;
			break;
		case 19:
			clipIndicator.guiTexture.texture = ammo19;
			break;
		case 20:
			clipIndicator.guiTexture.texture = ammo20;
			break;
		case 21:
			clipIndicator.guiTexture.texture = ammo21;
			break;
		case 22:
			clipIndicator.guiTexture.texture = ammo22;
			break;
		case 23:
			clipIndicator.guiTexture.texture = ammo23;
			break;
		case 24:
			clipIndicator.guiTexture.texture = ammo24;
			break;
		case 25:
			clipIndicator.guiTexture.texture = ammo25;
			break;
		case 26:
			clipIndicator.guiTexture.texture = ammo26;
			break;
		case 27:
			clipIndicator.guiTexture.texture = ammo27;
			break;
		case 28:
			clipIndicator.guiTexture.texture = ammo28;
			break;
		case 29:
			clipIndicator.guiTexture.texture = ammo29;
			break;
		case 30:
			clipIndicator.guiTexture.texture = ammo30;
			break;
		}
	}
	
	//FLASH
	
	public virtual void Flash()
	{
		if (silenced == true)
		{
			audio.PlayOneShot(silencedGunShot);
		}
		else
		{
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			soundMaker[soundEmitter].Stop();
			soundMaker[soundEmitter].Play();
			soundEmitter = soundEmitter + 1;
			if (soundEmitter == soundMaker.Length)
			{
				soundEmitter = 0;
			}
		}
	}

	//NEW SHELL SCRIPTS
	
	public virtual IEnumerator EjectBullet()
	{
		GameObject ejectedShell = null;
		switch (ejectShellReference)
		{
			case 1:
				ejectedShell = bullet1;
				break;
			case 2:
				ejectedShell = bullet2;
				break;
			case 3:
				ejectedShell = bullet3;
				break;
			case 4:
				ejectedShell = bullet4;
				break;
			case 5:
				ejectedShell = bullet5;
				break;
			case 6:	
				ejectedShell = bullet6;
				break;
			case 7:	
				ejectedShell = bullet7;
				break;
			case 8:	
				ejectedShell = bullet8;
				break;
		}
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		int randomShellSpeed = Random.Range (0,2);
		if (randomShellSpeed == 0)
		{
			StartCoroutine(ShellSpinSlow(ejectedShell));
		}
		else
		{
			StartCoroutine(ShellSpinFast(ejectedShell));
		}
		float waitTime = .6f + ejectShellReference/10;
		ejectShellReference = ejectShellReference % 8;
		ejectShellReference = ejectShellReference + 1;
   		yield return new WaitForSeconds (waitTime);
		
		audio.PlayOneShot(shellEmpty);
	}
	
	/// <summary>
	/// Holds isFiring for 0.2 s after a shot; FireFromButton, CheckColliders and Reload all check
	/// it.
	/// </summary>
	public virtual IEnumerator triggerHold()
	{
		isFiring = true;
		yield return new WaitForSeconds (0.2f);
   		isFiring = false;
	}

	//SLIDE SCRIPTS
	
	public virtual void CheckSlide()
	{
	}
	
	public virtual void ToggleFilteredTexture()
	{
	}
	
	/// <summary>
	/// Started every frame while a press is held. It raycasts up to 5 units from the main camera
	/// through the press point and drags the control it hits: the slide, or the magazine when not
	/// zoomed in.
	/// </summary>
	public virtual IEnumerator SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
	    RaycastHit hit = new RaycastHit();
	    bool colliderCheck = Physics.Raycast(ray, out hit, 5);
	    if (colliderCheck)
	    {
			switch (hit.collider.name)
	        {
	            case "SlideControl":
				    cameraControlScript.SetNavigate(false);
					// The first frame of a slide drag records the grab point. Later frames set
					// slideCalc to the rest x plus the finger's movement: with rest 0.08, grab
					// 0.50 and finger 0.47, slideCalc is 0.05.
					if (slideOffsetCalc == false)
					{
						slideOffset = hit.point.x;
						slideOffsetCalc = true;
					}
					slideCalc = slideReturnPosition + hit.point.x - slideOffset;
	                // The slide only moves between 0.0126 and its rest x, so it can be pulled back
	                // but never pushed forward; Update handles pulls beyond 0.0126.
	                if (slideCalc > 0.0126f)
					{
		                if (slideCalc < slideReturnPosition)
				        {
					        Vector3 slidePosition = slide.transform.position;
					        slidePosition.x = slideCalc;
					        slide.transform.position = slidePosition;
				        }
	                }
	                userSliding = true;
	                
	                // Switches the gun's animation wrap mode from the ClampForever set in Start to
	                // Once.
	                gunBody.animation.wrapMode = WrapMode.Once;
	                break;
	
	            case "MagazineControl":
	            	if (zoomedIn == false)
	            	{
						if (ammoControlTouched == false)
						{
							ammoControlTouched = true;
							ammoControlOriginalPosition = hit.point.y;
							ammoControlOriginalPositionX = hit.point.x;
							otherColliders.SetActiveRecursively(false);
							if (newAmmoOnScreen == true)
							{
								newAmmoTouchedOnce = true;
							}
							// The collider grows to 0.3 × 0.3 so the finger stays on it during the
							// drag; the release path in Update shrinks it again.
							magazineBoxCollider.size = new Vector3(0.3f, 0.3f, 0.05f);
						}
						ammoControlCurrentPosition = hit.point.y;
						ammoControlCurrentPositionX = hit.point.x;
						// Finger movement is scaled by 10 on both axes; the x offset is negated,
						// so moving the finger toward smaller x moves the magazine toward larger
						// local x.
						ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10;
						ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX) * -10;
						if (ammoAttached == true)
						{
							// An attached magazine follows only downward drags. Past an offset of
							// -0.25 (the finger 0.025 lower) it detaches, the count drops to 0,
							// and Update starts it falling once it is released.
							if (ammoControlOffset <= 0)
							{
								float magazineCalc = ammoCrateReturnPosition + ammoControlOffset;
								Vector3 magazinePosition = ammoTransform.localPosition;
								magazinePosition.y = magazineCalc;
								ammoTransform.localPosition = magazinePosition;
							}
							if (ammoControlOffset < -0.25f && ammoAttached == true)
							{
								ammoAttached = false;
								ammo = 0;
								audio.PlayOneShot(reload1);
							}
						}
						else
						{
							// The old magazine still follows vertical drags from its rest height
							// while it is on screen.
							if (ammoOnscreen == true)
							{
								float magazineCalc3 = ammoCrateReturnPosition + ammoControlOffset;
								Vector3 magazinePosition3 = ammoTransform.localPosition;
								magazinePosition3.y = magazineCalc3;
								ammoTransform.localPosition = magazinePosition3;
							}
							
							if(newAmmoOnScreen == true)
							{
								// A fresh magazine follows both axes from its start point and
								// tilts with height: z rotation = (y + 0.7) * 10, so at the start
								// height of -1.42 it tilts -7.2°.
								ammoTransform.localPosition = newAmmoReturnPosition + new Vector3(ammoControlOffsetX, ammoControlOffset, 0);
								float magazineRotation = (ammoTransform.localPosition.y + 0.7f) * 10;
								Vector3 magazineAngles = ammoTransform.localEulerAngles;
								magazineAngles.z = magazineRotation;
								ammoTransform.localEulerAngles = magazineAngles;
								Vector3 ammoPosition = ammoTransform.localPosition;
								// Insertion check: from (-2.72, -1.42), moving the finger 0.02
								// toward smaller x and 0.02 up gives offsets (0.2, 0.2) and a
								// position of (-2.52, -1.22), which is inside the window, so the
								// magazine locks in with 30 rounds.
								if (ammoPosition.x > -2.63f && ammoPosition.x < -1.44f
									&& ammoPosition.y < -0.73f && ammoPosition.y > -1.37f && ammoAttached == false)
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
									yield return new WaitForSeconds (0.5f);
								}
							}
						}
						gunBody.animation.wrapMode = WrapMode.Once;
					}
					break;
			}
		}
	}
	
	/// <summary>
	/// Stores the step and shows its text. Step 1 places the slide marker and arrow, and step 3
	/// places the trigger marker, by side and stock state, fading them in while the tutorial is on;
	/// step 2 fades the slide marker and arrow out.
	/// </summary>
	public virtual void TutorialStep(int newStep)
	{
		//SLIDE TUTORIAL
		
		tutorialStep = newStep;
		
		switch(tutorialStep)
		{
		case 1:
			tutorialText.guiTexture.texture = tutorialStep1;
			if (viewNormal == true)
			{
				if (stockFolded == true)
				{
					TutorialSlide.transform.position = new Vector3 (0.435f, 0.609f, 1);
					TutorialArrow.transform.position = new Vector3 (0.351f, 0.591f, 1);
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = 0;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.09f;
				}
				else
				{
					TutorialSlide.transform.position = new Vector3 (0.559f, 0.609f, 1);
					TutorialArrow.transform.position = new Vector3 (0.562f, 0.591f, 1);
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = 0;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.338f;
				}
			}
			else
			{
				if (stockFolded == true)
				{
					TutorialSlide.transform.position = new Vector3 (0.435f, 0.609f, 1);
					TutorialArrow.transform.position = new Vector3 (0.52f, 0.591f, 1);
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = -0.2f;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.82f;
				}
				else
				{
					TutorialSlide.transform.position = new Vector3 (0.362f, 0.609f, 1);
					TutorialArrow.transform.position = new Vector3 (0.344f, 0.591f, 1);
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = -0.2f;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.579f;
				}
			}
			if (isTutorialOn == true)
			{
				// A fade starts only for a hidden marker, so repeated calls do not restart one
				// that is already visible.
				if (TutorialSlide.enabled == false)
				{
					StartCoroutine(FadeIn(TutorialSlide));
				}
				if (TutorialArrow.enabled == false)
				{
					StartCoroutine(FadeIn(TutorialArrow));
				}
				if (arrowAnimating == false)
				{
					StartCoroutine(AnimateArrow());
				}
			}
			break;
		case 2:
			tutorialText.guiTexture.texture = tutorialStep2;
			if (isTutorialOn == true)
			{
				if (TutorialArrow.enabled == true)
				{
					StartCoroutine(FadeOut(TutorialArrow));
				}
				if (TutorialSlide.enabled == true)
				{
					StartCoroutine(FadeOut(TutorialSlide));
				}
			}
			break;
		case 3:
			tutorialText.guiTexture.texture = tutorialStep3;
			if (viewNormal == true)
			{
				if (stockFolded == true)
				{
					TutorialTrigger.transform.position = new Vector3 (0.242f, 0.403f, 1);
				}
				else
				{
					TutorialTrigger.transform.position = new Vector3 (0.349f, 0.403f, 1);
				}
			}
			else
			{
				if (stockFolded == true)
				{
					TutorialTrigger.transform.position = new Vector3 (0.576f, 0.403f, 1);
				}
				else
				{
					TutorialTrigger.transform.position = new Vector3 (0.483f, 0.403f, 1);
				}
			}
			if (isTutorialOn == true)
			{
				if (TutorialTrigger.enabled == false)
				{
					StartCoroutine(FadeIn(TutorialTrigger));
				}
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
	/// Starts the texture at alpha 0, enables it, and raises alpha by 0.025 per frame to 0.5 over
	/// 20 frames; the final assignment sets exactly 0.5 after the float steps.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn)
	{
		Color startColor = fadeIn.color;
		startColor.a = 0;
		fadeIn.color = startColor;
		fadeIn.guiTexture.enabled = true;
		for (var i = 0.00f; i < 0.5f; i += 0.025f)
		{
			float alphaFadeIn = i;
			Color stepColor = fadeIn.color;
			stepColor.a = alphaFadeIn;
			fadeIn.color = stepColor;
			yield return null;
		}
		float alphaFadeIn2 = 0.5f;
		Color endColor = fadeIn.color;
		endColor.a = alphaFadeIn2;
		fadeIn.color = endColor;
	}
	
	/// <summary>
	/// Lowers alpha from 0.5 by 0.025 per frame, then disables the texture and resets alpha to 0.5,
	/// so it is hidden but has its normal alpha the next time it is enabled.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut)
	{
		for (var i = 0.5f; i > 0; i -= 0.025f)
		{
			float alphaFadeOut = i;
			Color stepColor = fadeOut.color;
			stepColor.a = alphaFadeOut;
			fadeOut.color = stepColor;
			yield return null;
		}
		fadeOut.guiTexture.enabled = false;
		float alphaFadeOut2 = 0.5f;
		Color endColor = fadeOut.color;
		endColor.a = alphaFadeOut2;
		fadeOut.color = endColor;
	}
	
	/// <summary>
	/// Fetches the camera control and muzzle-animation components from their objects and hides the
	/// muzzle flash until Flash shows it.
	/// </summary>
	public virtual void Main() {
		
		cameraControlScript = mainCamera.GetComponent<AK74CameraControl>();
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent<AnimatedTextureUV>();
		
		
		newMuzzleFlash.active = false;
	}
}
