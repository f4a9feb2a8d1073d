/*
 * Drives a rifle simulator scene: taps, drags and device shakes move the slide, trigger and
 * magazine models, play gun animations and sounds, eject pooled shells and keep the round counter,
 * chamber flag and overlays in step. Update is the hub: it eases the camera toward the pose set by
 * the zoom and side flags, drops a detached magazine, and routes each press, hold and release to
 * GUI hit tests or to raycasts by collider name. The fire button, the trigger collider and a shake
 * in FixedUpdate fire rounds through FireGun, and ConstantFireTimer chains more shots while one
 * press is held. Longer actions run as coroutines that set isBusy, isFiring or zooming to hold off
 * other input.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ACRConstructor : MonoBehaviour {

	public bool hasBaseWeaponPack;
	
	private Vector3 fingerPos;
	
	//GameObjects
	public GameObject gunBody;
	public GameObject slide;
	public GameObject trigger;
	public GameObject knife;
	
	public GameObject rearSight;
	public GameObject frontSight;
	public GameObject rearSightOS;
	public GameObject frontSightOS;
	public GameObject redDotSight;
	public GameObject redDotSightOS;
	
	//Firing Modes
	public float fireMode = 1;
	public GameObject gunBack;
	public GameObject fireModeAuto;
	public GameObject fireModeSemi;
	public GameObject fireModeSafe;
	public GameObject slideOtherSide;
	public GameObject slideHandleOtherSide;
	public GameObject innerBarrel;
	public GameObject innerSpring;
	public GameObject innerSpringOtherSide;
	/// <summary>
	/// Records that mode 2 was reached from mode 1, so the next ToggleFireMode goes on to 3 rather
	/// than back to 1.
	/// </summary>
	public bool modeJustAuto;
	public bool rearSightDown = true;
	public bool frontSightDown = true;
	public bool redDotAttached = true;
	
	//clip management
	public GameObject chamber;
	public GameObject clipFull;
	public GameObject magazineCollider;
	public BoxCollider magazineBoxCollider;
	public GameObject otherColliders;
	public GameObject slideColliderControl;
	/// <summary>
	/// True from the first frame a drag hits MagazineControl until the release; while it is set the
	/// magazine follows the finger and does not fall.
	/// </summary>
	public bool ammoControlTouched = false;
	public float ammoControlOriginalPosition;
	public float ammoControlCurrentPosition;
	/// <summary>
	/// False once the magazine has been dragged far enough down to detach. ammoOnscreen stays true
	/// while that old magazine is still falling in view, and newAmmoOnScreen is true once
	/// GetNewAmmo has brought in a replacement to drag into place.
	/// </summary>
	public bool ammoAttached = true;
	public float ammoControlOffset;
	public float ammoControlAdjustedOffset;
	public float ammoCrateReturnPosition;
	public bool ammoOnscreen = true;
	public bool newAmmoOnScreen = false;
	public Transform ammoTransform;
	/// <summary>
	/// Extra fall distance per frame for a loose magazine; it grows by 0.015 every frame and is
	/// reset to 0 when the magazine leaves the screen.
	/// </summary>
	public float ammoAcceleration;
	public bool ammoNeedsGuiding = false;
	public Vector3 newAmmoReturnPosition;
	public float ammoControlOriginalPositionX;
	public float ammoControlCurrentPositionX;
	public float ammoControlOffsetX;
	/// <summary>
	/// A replacement magazine only starts falling after it has been grabbed once, so one that is
	/// never touched waits in view.
	/// </summary>
	public bool newAmmoTouchedOnce = false;
	public bool gettingAmmo = false;
	
	//GUI
	public Camera mainCamera;
	/// <summary>
	/// The first release after the scene loads only sets this flag; every press, hold, release and
	/// key path ignores input until then.
	/// </summary>
	public bool firstTouch = false;
	public bool backToSettings = false;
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
	
	//GUI touch regions
	public GameObject GUIControlCloseMenu;
	public GameObject GUIControlReload;
	public GameObject GUIControlSelectGun;
	public GameObject GUIControlSettingsTab;
	public GameObject GUIControlAccessoriesTab;
	
	//Settings Menu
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
	
	//Accessories
	public GUITexture sightAttachedGUI;
	public Texture2D sightAttachedTexture;
	public Texture2D sightDetachedTexture;
	public GUITexture silencerAttachedGUI;
	public Texture2D silencerAttachedTexture;
	public Texture2D silencerDetachedTexture;
	public GUITexture fireModeGUI;
	public Texture2D autoFireTexture;
	public Texture2D round3Texture;
	public GUITexture knifeAttachedGUI;
	public bool is3Round = false;
	
	//Tutorial
	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	public Texture2D tutorialStep5;
	public GUITexture TutorialArrow;
	public GUITexture TutorialSlide;
	public GUITexture TutorialTrigger;
	public int tutorialStep = 1;
	public bool isTutorialOn = false;
	public bool arrowAnimating = false;
	public float arrowDestination;
	public bool firstBulletFired;
	
	//camera management
	public Transform cameraTransform;
	public bool movingToOtherSide = false;
	public bool viewNormal = true;
	/// <summary>
	/// Offsets added to originalCameraPosition in z and y. ToggleOtherSide sets them in two stages
	/// (1.72 and 0.175 mid-turn, then 3.36 and 0), and Update eases the camera toward the result.
	/// </summary>
	public float viewDifferentOffset = 0f;
	public float viewHeightJumpOffset = 0f;
	public bool zooming = false;
	public bool zoomedIn = false;
	public bool zoomedOut = false;
	public Vector3 originalCameraPosition;
	/// <summary>
	/// Camera x distance from its starting x, refreshed while zoomed in so tutorial markers can be
	/// shifted to match.
	/// </summary>
	public float tutorialCameraOffset;
	public ACRCameraControl cameraControlScript;
	
	//Accessories
	public Texture2D accessoriesNone;
	
	public bool isSettingsMenu = false;
	public bool isAccessoriesMenu = false;
	public bool isSwiping = false;
	/// <summary>
	/// Held true for 0.2 s after each shot by triggerHold; while set, shake firing, Reload, raycast
	/// controls and ejecting a live round from the slide are skipped.
	/// </summary>
	public bool isFiring = false;
	/// <summary>
	/// Set by ToggleSettings, Reload and FireBayonet while they run; firing, slide dragging and
	/// opening settings wait until it clears.
	/// </summary>
	public bool isBusy = false;
	public bool userSliding = false;
	public bool triggerSliding = false;
	/// <summary>
	/// True when a round sits in the chamber. Releasing a full slide pull with ammo left sets it;
	/// firing with ammo already at 0 clears it.
	/// </summary>
	public bool chambered = false;
	public bool unlimitedAmmo = false;
	public bool regularThumbstick;
	
	/// <summary>
	/// On-screen round counter; UpdateClip picks its texture from ammo, and ToggleOtherSide mirrors
	/// it by flipping the sign of its x scale.
	/// </summary>
	public GUITexture clipIndicator;
	//animated ammo textures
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
	
	/// <summary>
	/// True from a press on the fire button or trigger collider until the next release;
	/// CheckAutoFire only keeps firing while it holds.
	/// </summary>
	public bool triggerHeldDown = false;
	/// <summary>
	/// True for 0.11 s after each release; a press inside that window does not refresh
	/// currentTapReference.
	/// </summary>
	public bool autoFireHold;
	
	public bool triggerPulledBack = false;
	public bool silenced = false;
	public bool knifeActive = false;
	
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
	/// Rounds left in the magazine, not counting a chambered one. Start replaces this default with
	/// 30, and UpdateClip has a texture for each value from 0 to 30.
	/// </summary>
	public int ammo = 18;
	
	public int zoomDirection;
	public int zoomPivot;
	
	/// <summary>
	/// Counts releases. A press copies it into currentTapReference, and ConstantFireTimer only
	/// fires again while the two still match, meaning no release has happened since.
	/// </summary>
	public int triggerTapReference;
	public int currentTapReference;
	/// <summary>
	/// Shots in the current press; FireGun increments it and every release resets it to 0, which
	/// limits 3-round bursts.
	/// </summary>
	public int bulletsFired;
	
	/// <summary>
	/// Index 1 to 8 of the next pooled shell or bullet object, advanced after each ejection and
	/// wrapping from 8 back to 1.
	/// </summary>
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	
	/// <summary>
	/// slideOffset is the finger x where a slide drag began, slideCalc the slide x that drag asks
	/// for, and slideReturnPosition the resting slide x cached by cacheReturnPosition.
	/// </summary>
	public float slideOffset = 0f;
	public float slideCalc = 0f;
	public float slideReturnPosition;
	public float triggerOffset = 0f;
	public float triggerCalc = 0f;
	public float triggerReturnPosition;
	public float globalTriggerReturnPosition;
	//sounds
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
	/// Set on the first frame of a slide drag so slideOffset keeps the starting hit x; cleared on
	/// release so the next drag starts fresh.
	/// </summary>
	public bool slideOffsetCalc = false;
	public bool triggerOffsetCalc = false;
	
	/// <summary>
	/// Makes the pull-back sound, tutorial step and live-round ejection happen once per drag, and
	/// tells the release handler that the slide went all the way back.
	/// </summary>
	public bool hammerSoundHasTriggered = false;
	
	/// <summary>
	/// When set, a reload tap or shake runs Bump instead of Reload or firing, and ToggleOtherSide
	/// shows the bump texture on the counter.
	/// </summary>
	public bool needsBump = false;
	/// <summary>
	/// Chooses the BumpToplock animation over Bump; every slide release clears it.
	/// </summary>
	public bool topLock = false;
	public float topLockOffset = 0;
	
	public bool isSlowMo = false;
	/// <summary>
	/// 1 normally and 0.25 in slow motion. Lerp rates are divided by it and waits multiplied by it
	/// so on-screen speed stays the same under Time.timeScale.
	/// </summary>
	public float slowMoFactor;
	
	/// <summary>
	/// Delay between shell sprite frames; SlowMo sets it to 0.016 or 0.01.
	/// </summary>
	public float animationFrameTime;
	
	public AnimatedTextureUV newMuzzleAnimationScript;
	public GameObject newMuzzleFlash;
	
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
	
	//sounds
	public AudioSource[] soundMaker;
	public AudioSource[] shellSoundMaker;
	private int soundEmitter = 0;
	private int shellSoundEmitter = 0;
	
	/// <summary>
	/// Pausing ends the analytics session after passing a continue window of 120000 ms, that is two
	/// minutes; resuming starts a session again.
	/// </summary>
	public void OnApplicationPause(bool paused) {
	    if (paused == true) {
	        FlurryAndroid.setContinueSessionMillis(120000L);
            FlurryAndroid.onEndSession();
	    }
	    else {
	        FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
	    }
	}
	
	/// <summary>
	/// Looks up GUI objects by hierarchy path and loads the button and settings textures from
	/// Resources. A missing path or asset leaves its field null, and the first use of that field in
	/// Start or a Check method fails.
	/// </summary>
	public void Awake() {
	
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
		
		settingsButtonActiveGUI = Resources.Load("SimulatorGUI/Menu-SettingsActive") as Texture2D;
		settingsButtonInactiveGUI = Resources.Load("SimulatorGUI/Menu-SettingsInactive") as Texture2D;
		fireButtonActiveGUI = Resources.Load("SimulatorGUI/Menu-FireActive") as Texture2D;
		fireButtonInactiveGUI = Resources.Load("SimulatorGUI/Menu-FireInactive") as Texture2D;
		zoomButtonActiveGUI = Resources.Load("SimulatorGUI/Menu-ZoomActive") as Texture2D;
		zoomButtonInactiveGUI = Resources.Load("SimulatorGUI/Menu-ZoomInactive") as Texture2D;
		tutorialButtonActiveGUI = Resources.Load("SimulatorGUI/Menu-TutorialActive") as Texture2D;
		tutorialButtonInactiveGUI = Resources.Load("SimulatorGUI/Menu-TutorialInactive") as Texture2D;
		
		
		slowMo2DTexture = Resources.Load("SimulatorGUI/Menu-MotionSlow") as Texture2D;
		fastMo2DTexture = Resources.Load("SimulatorGUI/Menu-MotionNormal") as Texture2D;
		unlimitedAmmoTexture = Resources.Load("SimulatorGUI/Menu-AmmoUnlimited") as Texture2D;
		limitedAmmoTexture = Resources.Load("SimulatorGUI/Menu-AmmoLimited") as Texture2D;
		regularControlTexture = Resources.Load("SimulatorGUI/Menu-ThumbstickRegular") as Texture2D;
		invertedControlTexture = Resources.Load("SimulatorGUI/Menu-ThumbstickInverted") as Texture2D;
	}
	
	/// <summary>
	/// Puts the scene in its starting state: landscape, 30 rounds, no slide or trigger drag,
	/// settings panel and its toggles hidden, and the stored thumbstick direction applied to the
	/// camera control.
	/// </summary>
	public void Start () {
		
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		
		hasBaseWeaponPack = true;
		
		is3Round = false;		
		
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		ammo = 30;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// The cached positions arrive 0.2 s later, so until then slideReturnPosition and the other
		// cached fields keep their defaults.
		StartCoroutine(cacheReturnPosition());
		cameraTransform = mainCamera.transform;
		
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		
		// GetFloat returns 0 for a key that was never saved, so a first run takes the else branch
		// and uses the regular direction; only a stored -1 inverts it.
		float thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		if(thumbstickDirection == -1) {
			cameraControlScript.thumbstickDirection = -1f;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
			regularThumbstick = false;
		} else {
			cameraControlScript.thumbstickDirection = 1f;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
			regularThumbstick = true;
		}

		// Time.timeScale is global in Unity, so it is set back to 1 here together with
		// slowMoFactor so the scene starts at normal speed.
		Time.timeScale = 1;
		slowMoFactor = 1;
	}
	
	/// <summary>
	/// After a 0.2 s wait, stores the resting slide x in world space and the trigger x in both
	/// world and local space, parents the magazine collider to the full clip so it moves with it,
	/// and records the clip's resting local y. newAmmoReturnPosition is the local spot a
	/// replacement magazine is dragged from.
	/// </summary>
	public IEnumerator cacheReturnPosition() {
		yield return new WaitForSeconds(0.2f);
		slideReturnPosition = slide.transform.position.x;
		globalTriggerReturnPosition = trigger.transform.position.x;
		triggerReturnPosition = trigger.transform.localPosition.x;
		
		ammoTransform = clipFull.transform;
		
		magazineCollider.transform.parent = ammoTransform;
		ammoCrateReturnPosition = ammoTransform.localPosition.y;
		
		newAmmoReturnPosition = new Vector3(-3.55f, -1.15f, -0.09f);
	}
	
	/// <summary>
	/// Shake detection. Each axis keeps a low-pass average (10 percent new sample, 90 percent old),
	/// and the distance of the raw reading from that average is the shake strength. Example: a
	/// steady device whose x reading jumps by 2.5 moves the average only 0.25, leaving a difference
	/// of 2.25, which passes the 2.2 threshold.
	/// </summary>
	public void FixedUpdate () {

    	myAccelerometer1= Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
    	myAccelerometer2= Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
    	myAccelerometer3= Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;

    	var deltaX = Input.acceleration.x - myAccelerometer1;
    	var deltaY = Input.acceleration.y - myAccelerometer2;
    	var deltaZ = Input.acceleration.z - myAccelerometer3;
    	
    	var acceleration = Mathf.Sqrt(deltaX*deltaX + deltaY*deltaY + deltaZ*deltaZ);
    	if (acceleration >= 2.2f) {
    		// At most one shake action every 0.5 s; lastTime only advances when an action window
    		// is taken.
    		if(Time.time > lastTime + 0.5f) {

	    		// A shake fires like the button only when nothing else is running and no bump is
	    		// pending; if a bump is pending, the block below runs Bump instead.
	    		if(!needsBump && !isFiring && !isBusy && !triggerHeldDown) {
					FireFromButton();
		    	}  


	    		if(needsBump == true) {
					needsBump = false;
					StartCoroutine(Bump());
				}

		   		lastTime = Time.time;
		   	}
    	}
	}
	
	public float inputAcceleration;
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	
	public float lastTime;
	
	/// <summary>
	/// Runs every frame: eases the camera, handles back and menu keys, moves a loose magazine,
	/// detects a full slide pull, then handles press, release and hold of the primary pointer in
	/// that order.
	/// </summary>
	public void Update () {
		
		// Picks the camera target: the base pose when neither zoom flag nor the knife is active, a
		// pose shifted 0.23 in x when zoomedOut alone is set, and otherwise eases z only, leaving
		// x to the zoom code and camera control.
		if (zoomedIn == false && zoomedOut == false && knifeActive == false) {
			if(mainCamera.transform.position != (originalCameraPosition + new Vector3(0,0,viewDifferentOffset))) {
				// Each frame covers about deltaTime * 25 of the remaining gap. At 60 frames per
				// second that is 0.0167 * 25, about 0.42; in slow motion deltaTime shrinks by 0.25
				// and dividing by slowMoFactor 0.25 brings it back to 0.42.
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
			}
		} else {
		
			if (zoomedIn == false && zoomedOut == true) {
				if(mainCamera.transform.position != (originalCameraPosition + new Vector3(0.23f,0,viewDifferentOffset))) {
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				}
			} else {
				if (knifeActive == false) {
					if(mainCamera.transform.position.z != (originalCameraPosition + new Vector3(0,0,viewDifferentOffset)).z){
						float z = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
						var newPosition = cameraTransform.position;
						newPosition.z = z;
						cameraTransform.position = newPosition;
						// While zoomed, the tutorial trigger, slide marker and arrow target are
						// moved by 1.22 times the camera's x offset, with the sign reversed on the
						// other side, so they stay over the gun as the camera pans.
						tutorialCameraOffset = cameraTransform.position.x - originalCameraPosition.x;
						if(isTutorialOn == true) {
							if(viewNormal == true) {
								float tCTriggerX = 0.2587f - (tutorialCameraOffset) * 1.22f;
								var tempTriggerX = TutorialTrigger.transform.position;
								tempTriggerX.x = tCTriggerX;
								TutorialTrigger.transform.position = tempTriggerX;
								
								float tCX = 0.2142f - (tutorialCameraOffset) * 1.22f;
								var tempX = TutorialSlide.transform.position;
								tempX.x = tCX;
								TutorialSlide.transform.position = tempX;
								
								arrowDestination = 0.1448f - (tutorialCameraOffset) * 1.22f;
								
							} else {
								float tCTriggerXTwo = 0.5683f + (tutorialCameraOffset) * 1.22f;
								var tempTriggerXTwo = TutorialTrigger.transform.position;
								tempTriggerXTwo.x = tCTriggerXTwo;
								TutorialTrigger.transform.position = tempTriggerXTwo;
								
								float tCXTwo = 0.668f + (tutorialCameraOffset) * 1.22f;
								var tempXTwo = TutorialSlide.transform.position;
								tempXTwo.x = tCXTwo;
								TutorialSlide.transform.position = tempXTwo;
								
								arrowDestination = 0.7382f + (tutorialCameraOffset) * 1.22f;
							}
						}
					}
				} else {
					if(mainCamera.transform.position.z != (originalCameraPosition + new Vector3(0,0,viewDifferentOffset)).z) {
						float z1 = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
						var newPosition1 = cameraTransform.position;
						newPosition1.z = z1;
						cameraTransform.position = newPosition1;
					}
				}
			}
			
		}
		
		// Back key leaves for the gun selection scene by writing its name to the LoadLevel
		// preference and loading the Loading scene; time scale is reset first because it is
		// global.
		if(Input.GetKeyUp(KeyCode.Escape)) {
			if(firstTouch == true) {
				Time.timeScale = 1;
				PlayerPrefs.SetString("LoadLevel", "GunSelection3");
				audio.PlayOneShot(menuSound1);
				Application.LoadLevel("Loading");
			}
		}
		
		if(Input.GetKeyUp(KeyCode.Menu)) {
			if(firstTouch == true) {
				audio.PlayOneShot(menuSound1);
				StartCoroutine(ToggleSettings());
			}
		}
		
		// A detached magazine falls faster each frame unless held. Example: it drops 0.05, then
		// 0.065, then 0.08 as ammoAcceleration grows by 0.015.
		if(!ammoAttached && ammoOnscreen) {
			if(!ammoControlTouched) {
				var fallingPosition = ammoTransform.localPosition;
				fallingPosition.y = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
				ammoTransform.localPosition = fallingPosition;
				ammoAcceleration = ammoAcceleration + 0.015f;
			}
			
			// Once the old magazine is below local y -7 it is off screen, so a replacement is
			// requested and the fall speed reset.
			if(ammoTransform.localPosition.y < -7) {
				ammoOnscreen = false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration = 0;
			}
		}
		// A replacement magazine falls the same way, but only after it has been grabbed once;
		// below local y -10 another replacement is requested.
		if(newAmmoOnScreen) {
			if(!ammoAttached) {
				if(!ammoControlTouched && newAmmoTouchedOnce == true) {
					var newFallingPosition = ammoTransform.localPosition;
					newFallingPosition.y = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
					ammoTransform.localPosition = newFallingPosition;
					ammoAcceleration = ammoAcceleration + 0.015f;
				}
				
				if(ammoTransform.localPosition.y < -10) {
					newAmmoOnScreen = false;
					StartCoroutine(GetNewAmmo());
					ammoAcceleration = 0;
					newAmmoTouchedOnce = false;
				}
			}
		}
		
		// A slide drag past -0.0136 counts as a full pull: the slide is pinned at -0.0137 and the
		// one-time pull effects run.
		if(userSliding == true) {
			if(slideCalc < -0.0136f) {
				if(hammerSoundHasTriggered == false) {
					var pulledPosition = slide.transform.position;
					pulledPosition.x = -0.0137f;
					slide.transform.position = pulledPosition;
					audio.PlayOneShot(pullBack);
					hammerSoundHasTriggered = true;
					// With rounds left the tutorial moves on to releasing the slide; with none it
					// shows the empty-magazine step.
					if(ammo > 0) {
						TutorialStep(2);
					} else {
						TutorialStep(4);
					}
					
					// Pulling the slide with a round already chambered throws out a live round.
					if(chambered == true && isFiring == false) {
						StartCoroutine(EjectBullet());
					}
				}
			}
		}
		
		
		// Which checks run depends on the menu state: the main view, the accessories panel, or the
		// settings panel.
		if (Input.GetMouseButtonDown(0)) {
			if(firstTouch == true) {
				downX = (int)Input.mousePosition.x;
				downY = (int)Input.mousePosition.y;
				
				var mousePos = Input.mousePosition;
				fingerPos = mousePos;
				
				if(isSettingsMenu == false) {
					CheckTutorial();
					CheckOtherSide();
					CheckZoom();
					CheckSettings();
					CheckFireButton();
					CheckReloadButton();
					CheckColliders();
				} else {
					if(isAccessoriesMenu == true) {
						CheckSight();
						CheckSettings();
						CheckCloseSettings();
						CheckBackToGunSelection();
					} else {
						CheckSlowMo();
						CheckLimitedAmmo();
						CheckThumbstick();
						CheckCloseSettings();
						CheckSettings();
						CheckAccessories();
						CheckBackToGunSelection();
					}
				}
				
			}
			
		}
		
		if (Input.GetMouseButtonUp(0)) {
			
			if(firstTouch == true) {

				// A release ends the held trigger, bumps the tap counter so pending auto-fire
				// timers stop, resets the burst count and opens the 0.11 s window of AutoFireHold.
				triggerTapReference++;
				triggerHeldDown = false;
				bulletsFired = 0;
				
				StartCoroutine(AutoFireHold());
				
				
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				
				if(isSettingsMenu == false) {
					if(userSliding == true) {
						
						// Release volume follows pull depth, capped at 0.08. Example: slideCalc of
						// -0.04 gives 0.04 / 0.08 = 0.5 volume.
						float actualPullback = -slideCalc;
						actualPullback = Mathf.Clamp(actualPullback, 0, 0.08f);
						actualPullback = actualPullback/0.08f;
						userSliding = false;
						audio.PlayOneShot(letGo, actualPullback);
						topLock = false;
						topLockOffset = 0;
						// Only a full pull chambers: with ammo left one round moves from the
						// magazine to the chamber, and with none the chamber empties.
						if(hammerSoundHasTriggered == true) {
							if(ammo == 0) {
								chambered = false;
							} 
							
							if(ammo > 0) {
								chambered = true;
								ammo--;
								UpdateClip();
								TutorialStep(3);
							} 
						}
						hammerSoundHasTriggered = false;
						slideOffsetCalc = false;
						var returnedPosition = slide.transform.position;
						returnedPosition.x = slideReturnPosition;
						slide.transform.position = returnedPosition;
					}
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					var triggerPosition = trigger.transform.localPosition;
					triggerPosition.x = triggerReturnPosition;
					trigger.transform.localPosition = triggerPosition;
					// Restores the colliders that SlideTouch disabled when a magazine drag began.
					otherColliders.SetActiveRecursively(true);
					magazineCollider.active = true;
					// A still-attached magazine snaps back to its resting height, and the enlarged
					// drag collider shrinks back to its normal size.
					if(ammoControlTouched == true) {
						if(ammoAttached == true) {
							var cratePosition = ammoTransform.localPosition;
							cratePosition.y = ammoCrateReturnPosition;
							ammoTransform.localPosition = cratePosition;
						} 
						magazineBoxCollider.size = new Vector3(0.09f,0.12f,0.05f);
					}
					ammoControlTouched = false;

					// SlideTouch sets the wrap mode to Once during drags; release restores
					// ClampForever.
					gunBody.animation.wrapMode = WrapMode.ClampForever;
				}
				
			} else {
				firstTouch = true;
			}
			
		}
		
		// While held and not busy, SlideTouch raycasts every frame so the slide or magazine
		// follows the finger.
		if (Input.GetMouseButton(0)) {
			if(firstTouch == true) {
				mouseX = (int)Input.mousePosition.x;
				mouseY = (int)Input.mousePosition.y;
				
				if(isSettingsMenu == false) {
					if(isBusy == false) {
						StartCoroutine(SlideTouch());
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Ignored while a zoom animation is still running, so the zoom state cannot flip
	/// mid-animation.
	/// </summary>
	public void CheckZoom() {
		if(GUIZoomButton.guiTexture.HitTest(fingerPos) == true && zooming == false) {
			StartCoroutine(Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Same exit to gun selection as the back key, taken from the menu control.
	/// </summary>
	public void CheckBackToGunSelection() {
		if(GUIControlSelectGun.guiTexture.HitTest(fingerPos) == true) {
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}
	
	public void CheckFireMode() {
		if(downX > 400 && downX < 465 && downY < 314 && downY > 253) {
		}
	}
	
	/// <summary>
	/// Advances the fire mode one step per call; modeVar stops a second step within the same call.
	/// Example: from 1 it goes to 2 with modeJustAuto set, the next call goes to 3, the next back
	/// to 2 with modeJustAuto cleared, and the next to 1. The checks are spread across frames by
	/// yield return null.
	/// </summary>
	public IEnumerator ToggleFireMode() {
		audio.PlayOneShot(selectiveFireSound);
		int modeVar = 1;
		if(fireMode == 1 && modeVar == 1){
			fireModeAuto.renderer.enabled = false;
			fireModeSemi.renderer.enabled = true;
			modeJustAuto = true;
			fireMode = 2;
			modeVar = 0;
		} 
		yield return null;
		if(fireMode == 2 && modeVar == 1 && modeJustAuto == true){
			fireModeSemi.renderer.enabled = false;
			fireModeSafe.renderer.enabled = true;
			modeJustAuto = false;
			fireMode = 3;
			modeVar = 0;
		}
		yield return null;
		if(fireMode == 3 && modeVar == 1){
			fireModeSafe.renderer.enabled = false;
			fireModeSemi.renderer.enabled = true;
			fireMode = 2;
			modeVar = 0;
		}
		yield return null;
		if(fireMode == 2 && modeVar == 1 && modeJustAuto == false){
			fireModeSemi.renderer.enabled = false;
			fireModeAuto.renderer.enabled = true;
			fireMode = 1;
			modeVar = 0;
		}
	}
	
	/// <summary>
	/// Zooming out raises the field of view from 9 to 17 in steps, then sets 18.25; zooming in
	/// lowers it from 18.2 through 11.2 while easing the camera sideways, then sets 9.175, since
	/// the loop steps never land on the final value.
	/// </summary>
	public IEnumerator Zoom() {
			if(zoomedIn == true) {
				zooming = true;
				zoomedIn = false;
				GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
				cameraControlScript.zoomedIn = false;
				
				if(silenced == false && knifeActive == false) {
					cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				} else {
					cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());	
				}
				for (var i = 9; i < 18; i += 1) {
					mainCamera.fieldOfView = i;
					// WaitForSeconds runs on scaled time, so multiplying by slowMoFactor keeps
					// each step about 0.016 real seconds: in slow motion 0.004 scaled seconds at a
					// time scale of 0.25.
					yield return new WaitForSeconds(0.016f * slowMoFactor);
				}
				mainCamera.fieldOfView = 18.25f;
				zooming = false;
			} else {
				if(isTutorialOn == true) {
					ToggleTutorialObjects();
				}
				zooming = true;
				zoomedIn = true;
				GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
				cameraControlScript.zoomedIn = true;
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
				for (var i2 = 18.2f; i2 > 10; i2 -= 1) {
					mainCamera.fieldOfView = i2;
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.1284743f,0,viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
					yield return new WaitForSeconds(0.016f * slowMoFactor);
				}
				mainCamera.fieldOfView = 9.175f;
				zooming = false;
			}
			
	}
	
	public void CheckSlowMo() {
		if(slowMoGUI.guiTexture.HitTest(fingerPos) == true) {
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Toggles slow motion: time scale 0.25, audio pitch 0.75, a faster camera control and shorter
	/// shell frames, or back to normal values; the muzzle and touch pad scripts get the same flag
	/// and factor.
	/// </summary>
	public void SlowMo() {
		if(isSlowMo == true) {
			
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
		} else {
			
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
	
	public void CheckLimitedAmmo() {
		if(unlimitedAmmoGUI.guiTexture.HitTest(fingerPos) == true) {
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Turning unlimited ammo on refills the magazine to 30 at once; turning it off leaves the
	/// count as is.
	/// </summary>
	public void LimitAmmo() {
		if(unlimitedAmmo == true) {
			
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture;
		} else {
			
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.guiTexture.texture = unlimitedAmmoTexture;
			ammo = 30;
			UpdateClip();
		}
	}
	
	public void CheckThumbstick() {
		if(thumbstickControlGUI.guiTexture.HitTest(fingerPos) == true) {
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Flips the thumbstick direction and saves it, so Start restores it in the next session.
	/// </summary>
	public void SetThumbstick() {
		if(regularThumbstick == true) {
			
			audio.PlayOneShot(menuSound1);	
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1f);
			cameraControlScript.thumbstickDirection = -1f;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		} else {
			
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1f);
			cameraControlScript.thumbstickDirection = 1f;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
		}
	}
	
	public void CheckAccessories() {
		if(GUIControlAccessoriesTab.guiTexture.HitTest(fingerPos) == true) {
			ChooseAccessories();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Swaps the settings panel and its toggles for the accessories panel; isSettingsMenu stays
	/// true, so touches keep going to the menu checks.
	/// </summary>
	public void ChooseAccessories() {
		isAccessoriesMenu = true;
		
		audio.PlayOneShot(menuSound2);
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		accessoriesMenuGUI.guiTexture.enabled = true;
		knifeAttachedGUI.guiTexture.enabled = true;
	}
	
	public void CheckSight() {
		if(sightAttachedGUI.guiTexture.HitTest(fingerPos) == true) {
			ToggleSight();
		}
	}
	
	/// <summary>
	/// Detaching hides both sight models; re-attaching shows only the one for the side currently in
	/// view.
	/// </summary>
	public void ToggleSight() {
		if(redDotAttached == true) {
			redDotSight.renderer.enabled = false;
			redDotSightOS.renderer.enabled = false;
			sightAttachedGUI.guiTexture.texture = sightDetachedTexture;
			redDotAttached = false;
		} else {
			if(viewNormal == true) {
				redDotSight.renderer.enabled = true;
			} else {
				redDotSightOS.renderer.enabled = true;
			}	
			sightAttachedGUI.guiTexture.texture = sightAttachedTexture;
			redDotAttached = true;
		}
		audio.PlayOneShot(menuSound2);
	}
	
	/// <summary>
	/// Eases the camera to the base pose over 31 steps; unlike Update, the lerp rate is not divided
	/// by slowMoFactor.
	/// </summary>
	public IEnumerator ReturnCamera() {
		for (var i = 1; i < 32; i++) {
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0,0,viewDifferentOffset), Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
	}
	
	public void CheckOtherSide() {
		if(otherSideGUI.guiTexture.HitTest(fingerPos) == true) {
			StartCoroutine(ToggleOtherSide());
		}
	}
	
	/// <summary>
	/// Turns the view to the other side of the gun in two stages: the camera first heads to a
	/// raised midpoint for 0.25 s, then the models for the new side are swapped in, the camera is
	/// rotated to 180 or 0 degrees and the final offset set. movingToOtherSide blocks sight toggles
	/// meanwhile.
	/// </summary>
	public IEnumerator ToggleOtherSide() {
		if(viewNormal == true) {
			movingToOtherSide = true;
			viewNormal = false;
			
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBody.renderer.enabled = false;
			innerBarrel.renderer.enabled = false;
			slide.renderer.enabled = false;
			gunBack.renderer.enabled = true;
			rearSight.renderer.enabled = false;
			frontSight.renderer.enabled = false;
			rearSightOS.renderer.enabled = true;
			frontSightOS.renderer.enabled = true;
			if(redDotAttached == true) {
				redDotSight.renderer.enabled = false;
				redDotSightOS.renderer.enabled = true;
			}
			
			// The counter is mirrored on the far side by a negative x scale, and the bump texture
			// switches to its reversed version.
			var clipRectFlip = -0.0875f;
			var clipScaleFlip = clipIndicator.transform.localScale;
			clipScaleFlip.x = clipRectFlip;
			clipIndicator.transform.localScale = clipScaleFlip;
			
			if(needsBump == true) {
				clipIndicator.guiTexture.texture = ammoBumpReverse;
			}
			if(isTutorialOn == true) {
				TutorialStep(tutorialStep);
			}
			var screenRotation = 180;
			var cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = screenRotation;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 3.36f;
			viewHeightJumpOffset = 0f;
			movingToOtherSide = false;
			
		} else {
			movingToOtherSide = true;
			viewNormal = true;
			
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBody.renderer.enabled = true;
			rearSight.renderer.enabled = true;
			frontSight.renderer.enabled = true;
			rearSightOS.renderer.enabled = false;
			frontSightOS.renderer.enabled = false;
			if(redDotAttached == true) {	
				redDotSightOS.renderer.enabled = false;
				redDotSight.renderer.enabled = true;
			}
			innerBarrel.renderer.enabled = true;
			slide.renderer.enabled = true;
			gunBack.renderer.enabled = false;
			
			if(needsBump == true) {
				clipIndicator.guiTexture.texture = ammoBump;
			}
			
			var clipRect = 0.0875f;
			var clipScale = clipIndicator.transform.localScale;
			clipScale.x = clipRect;
			clipIndicator.transform.localScale = clipScale;
			
			if(isTutorialOn == true) {
				TutorialStep(tutorialStep);
			}
			var screenRotationTwo = 0;
			var cameraAnglesTwo = mainCamera.transform.localEulerAngles;
			cameraAnglesTwo.y = screenRotationTwo;
			mainCamera.transform.localEulerAngles = cameraAnglesTwo;
			viewDifferentOffset = 0f;
			viewHeightJumpOffset = 0f;
			movingToOtherSide = false;
		}
	}
	
	/// <summary>
	/// From the main view the settings button opens settings when not busy; from the accessories
	/// panel the settings tab sets backToSettings so ToggleSettings reopens the settings panel
	/// instead of closing.
	/// </summary>
	public void CheckSettings() {
		if(isAccessoriesMenu == false) {
			if(GUISettingsButton.guiTexture.HitTest(fingerPos) == true) {
				if(isSettingsMenu == false) {
					if(isBusy == false) {
						StartCoroutine(ToggleSettings());
					}
				} 
			}
		} else {
			if(GUIControlSettingsTab.guiTexture.HitTest(fingerPos) == true) {
				backToSettings = true;
				StartCoroutine(ToggleSettings());
			}
		}
	}
	
	/// <summary>
	/// Handles three cases: open settings from the main view, close everything from accessories, or
	/// return from accessories to the settings panel when backToSettings is set; otherwise it
	/// closes the settings panel.
	/// </summary>
	public IEnumerator ToggleSettings() {
		isBusy = true;
		if(isSettingsMenu == false) {
			
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			isAccessoriesMenu = false;
			sightAttachedGUI.guiTexture.enabled = false;
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled = true;
			accessoriesMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;
			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;
			
			// The tutorial is turned off when a menu opens so its overlays do not sit over the
			// panel.
			if(isTutorialOn == true) {
				ToggleTutorialObjects();
			}
			
		} else {
			if(isAccessoriesMenu == true && backToSettings == false) {
				audio.PlayOneShot(menuSound1);
				isSettingsMenu = false;
				isAccessoriesMenu = false;
				accessoriesMenuGUI.guiTexture.enabled = false;
				sightAttachedGUI.guiTexture.enabled = false;
				isSettingsMenu = false;
				GUISettingsButton.guiTexture.texture = settingsButtonInactiveGUI;
				settingsMenuGUI.guiTexture.enabled = false;
				slowMoGUI.guiTexture.enabled = false;
				unlimitedAmmoGUI.guiTexture.enabled = false;
				thumbstickControlGUI.guiTexture.enabled = false;
				otherSideGUI.guiTexture.enabled = true;
				topMenuGUI.guiTexture.enabled = false;
			} else {
				if(isAccessoriesMenu == true && backToSettings == true) {
					
					audio.PlayOneShot(menuSound2);
					isSettingsMenu = true;
					isAccessoriesMenu = false;
					sightAttachedGUI.guiTexture.enabled = false;
					GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
					settingsMenuGUI.guiTexture.enabled = true;
					accessoriesMenuGUI.guiTexture.enabled = false;
					slowMoGUI.guiTexture.enabled = true;
					unlimitedAmmoGUI.guiTexture.enabled = true;
					thumbstickControlGUI.guiTexture.enabled = true;
					otherSideGUI.guiTexture.enabled = false;
					topMenuGUI.guiTexture.enabled = true;
					backToSettings = false;
					if(isTutorialOn == true) {
						ToggleTutorialObjects();
					}
				} else {
					audio.PlayOneShot(menuSound1);
					sightAttachedGUI.guiTexture.enabled = false;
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
		}
		// isBusy stays set for one frame, so checks run on the same touch do not start a second
		// toggle.
		yield return null;
		isBusy = false;
	}
	
	public void CheckCloseSettings() {
		
		
		// && binds tighter than ||: this closes when the menu is open and the tap misses both the
		// panel and the gun selection control, or whenever the close control is hit.
		if(settingsMenuGUI.guiTexture.HitTest(fingerPos) == false && isSettingsMenu == true && GUIControlSelectGun.guiTexture.HitTest(fingerPos) == false || GUIControlCloseMenu.guiTexture.HitTest(fingerPos) == true) {
			StartCoroutine(ToggleSettings());
		}
	}
	
	public void CheckTutorial() {
		if(GUITutorialButton.guiTexture.HitTest(fingerPos) == true) {
			ToggleTutorialObjects();
		}
	}
	
	/// <summary>
	/// Turning the tutorial on leaves slow motion and zoom and shows the stored step; turning it
	/// off hides the text and arrow and fades out any visible markers.
	/// </summary>
	public void ToggleTutorialObjects() {
		if(isTutorialOn == false) {
			if(isSlowMo == true) {
				SlowMo();
			}
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.guiTexture.enabled = true;
			
			if(silenced == false) {
				if(zoomedIn == true) {
					StartCoroutine(Zoom());
				}
			} else {
				if(zoomedIn == true) {
					StartCoroutine(Zoom());
				}
			}
			
			TutorialStep(tutorialStep);
			
			
		} else {	
			isTutorialOn = false;
			tutorialText.guiTexture.enabled = false;
			TutorialArrow.guiTexture.enabled = false;
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
			if(TutorialTrigger.guiTexture.enabled == true) {
				StartCoroutine(FadeOut(TutorialTrigger));
			}
			
			if(TutorialSlide.guiTexture.enabled == true) {
				StartCoroutine(FadeOut(TutorialSlide));
			}	
		}
	}
	
	/// <summary>
	/// Moves the arrow toward arrowDestination while the tutorial stays on step 1; Update and
	/// TutorialStep change that destination, and arrowAnimating keeps a second loop from starting.
	/// </summary>
	public IEnumerator AnimateArrow() {
		TutorialArrow.guiTexture.enabled = true;
		Transform arrowTransform = null;
		arrowTransform = TutorialArrow.transform;
		arrowAnimating = true;
		while(tutorialStep == 1 && isTutorialOn == true) {
			var arrowPosition = arrowTransform.position;
			arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
			arrowTransform.position = arrowPosition;
			yield return new WaitForSeconds(0.016f);
		}
		arrowAnimating = false;
	}
	
	public void CheckFireButton() {
		if(GUIFireButton.guiTexture.HitTest(fingerPos) == true) {
			// A press within 0.11 s of the last release keeps the old reference, so
			// ConstantFireTimer sees a mismatch and that press cannot start automatic fire.
			if(autoFireHold == false) {
				currentTapReference = triggerTapReference;
			}
			triggerHeldDown = true;
			if(isBusy == false) {
				if(isFiring == false) {
					FireFromButton();
				}
			}
		}
		
	}
	
	/// <summary>
	/// Fires when a round is chambered and the mode is not 3; otherwise it clicks empty or, with
	/// the knife on, starts a bayonet thrust.
	/// </summary>
	public void FireFromButton() {
		if(isBusy == false) {
			if(chambered == true && fireMode != 3) {
				FireGun();
				StartCoroutine(ConstantFireTimer());
				// The zero check runs before the decrement. Example: with ammo 1 a shot leaves 0
				// and the chamber loaded; the next shot finds 0 and clears the chamber, so the
				// chambered round is the last to fire.
				if(ammo == 0) {
					chambered = false;
				} 
				
				if(ammo > 0) {
					ammo--;
					UpdateClip();
				} 
				
				// With unlimited ammo and a bump pending the chamber is emptied, so firing stops
				// until Bump runs.
				if(unlimitedAmmo == true && needsBump == true) {
					chambered = false;
				} 
				StartCoroutine(triggerHold());
			} else {
				if(knifeActive == false) {
					
					audio.PlayOneShot(emptyClick);
				} else {
					StartCoroutine(FireBayonet());
				}
			}
			GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
		}
	}
	
	/// <summary>
	/// Opens the 0.11 s window after a release; see CheckFireButton.
	/// </summary>
	public IEnumerator AutoFireHold() {
		autoFireHold = true;
		yield return new WaitForSeconds(0.11f);
		autoFireHold = false;
	}
	
	/// <summary>
	/// Waits 0.108 s, then fires again only if no release has come since the press that started the
	/// chain.
	/// </summary>
	public IEnumerator ConstantFireTimer() {
		yield return new WaitForSeconds(0.108f);
		if(triggerTapReference == currentTapReference) {
			CheckAutoFire();
		}
	}
	
	/// <summary>
	/// In mode 1 with the trigger held, fires and schedules the next timer. In 3-round mode it
	/// stops after three shots: the first shot makes bulletsFired 1, the next 2, and the third
	/// makes 3, so no further timer is started.
	/// </summary>
	public void CheckAutoFire() {
		if(triggerHeldDown == true && fireMode == 1) {
			if(chambered == true) {
				FireGun();
				if(is3Round == true) {
					if(bulletsFired < 3) {
						StartCoroutine(ConstantFireTimer());
					}
				} else {
					StartCoroutine(ConstantFireTimer());
				}
				
				if(ammo == 0) {
					chambered = false;
				} 
				
				if(ammo > 0) {
					ammo--;
					UpdateClip();
				} 
				
				if(unlimitedAmmo == true && needsBump == true) {
					chambered = false;
				}
			} else {
				
				audio.PlayOneShot(emptyClick);
			}
		}
	}
	
	/// <summary>
	/// Uses Bump when one is pending, otherwise a full reload.
	/// </summary>
	public void CheckReloadButton() {
		if(GUIControlReload.guiTexture.HitTest(fingerPos) == true) {
			if(needsBump == false) {
				cameraControlScript.SetNavigate(false);
				StartCoroutine(Reload());
			} else {
				needsBump = false;
				StartCoroutine(Bump());
			}
		}
	}

	/// <summary>
	/// Empties the count, plays the magazine out and in animations (0.8 s and 0.45 s), then sets 30
	/// rounds and resets the magazine flags. The clip out part is skipped when a replacement is
	/// already on screen, since the old magazine is gone.
	/// </summary>
	public IEnumerator Reload() {
		if(isBusy == false) {
			if(isFiring == false) {
				isBusy = true;
				ammo = 0;
				if(newAmmoOnScreen == false) {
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
				
				// Without a chambered round the tutorial goes back to pulling the slide; with one
				// it moves to firing.
				if(chambered == false) {
					TutorialStep(1);
				} else {
					TutorialStep(3);
				}
				
				UpdateClip();
				
				newAmmoOnScreen = false;
				ammoNeedsGuiding = false;
				ammoAttached = true;
				ammoOnscreen = true;
			}
		}
	}
	
	/// <summary>
	/// Requests a replacement magazine: plays a sound, shows the counter, and after 0.5 s plays
	/// ClipAppear and marks the new magazine as ready to drag.
	/// </summary>
	public IEnumerator GetNewAmmo() {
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
	/// Refills to 30 and plays the bump animation that matches topLock.
	/// </summary>
	public IEnumerator Bump() {
		ammo = 30;
		UpdateClip();
		audio.PlayOneShot(reload3);
		if(topLock == false) {
			gunBody.animation.Rewind("Bump");
			gunBody.animation.Play("Bump");
		} else {
			gunBody.animation.Rewind("BumpToplock");
			gunBody.animation.Play("BumpToplock");
		}
			
			
		yield return new WaitForSeconds(0.3f);
	}
	
	/// <summary>
	/// Raycasts up to 5 units from the pointer through Camera.main and acts by the name of the
	/// collider hit; nothing happens while a shot is in progress.
	/// </summary>
	public void CheckColliders() {
		if(isFiring == false)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
		
			if (Physics.Raycast (ray, out hit, 5.0f)) {
				if(hit.collider.name == "TriggerControl")
				{
					
					if(autoFireHold == false) {
						currentTapReference = triggerTapReference;
					}
					triggerHeldDown = true;
					cameraControlScript.SetNavigate(false);
					if(isBusy == false) {
						// Same firing rule as FireFromButton, but an empty or safe trigger only
						// clicks; the bayonet is not offered here.
						if(chambered == true && fireMode != 3) {
							FireGun();
							StartCoroutine(ConstantFireTimer());
							if(ammo == 0) {
								chambered = false;
							} 
							
							if(ammo > 0) {
								ammo--;
								UpdateClip();
							} 
							
							if(unlimitedAmmo == true && needsBump == true) {
								chambered = false;
							} 
							
							StartCoroutine(triggerHold());
						} else {
							
							audio.PlayOneShot(emptyClick);
						}
					}
				}
				if(hit.collider.name == "MagReleaseControl")
				{
					StartCoroutine(Reload());
				}
				// The fire mode switch only responds from the normal side.
				if(hit.collider.name == "FireModeControl")
				{
					if(viewNormal == true) {
						StartCoroutine(ToggleFireMode());
					}
				}
				if(hit.collider.name == "RearSightControl")
				{
					// Sight toggles are ignored during a side turn.
					if(movingToOtherSide == false) {
						if(rearSightDown == true) {
							gunBody.animation.Play("RearSightUp");
							rearSightDown = false;
							audio.PlayOneShot(menuSound2);
						} else {
							gunBody.animation.Play("RearSightDown");
							rearSightDown = true;
							audio.PlayOneShot(menuSound2);
						}
					}
				}
				if(hit.collider.name == "FrontSightControl")
				{
					if(movingToOtherSide == false) {
						if(frontSightDown == true) {
							gunBody.animation.Play("FrontSightUp");
							frontSightDown = false;
							audio.PlayOneShot(menuSound2);
						} else {
							gunBody.animation.Play("FrontSightDown");
							frontSightDown = true;
							audio.PlayOneShot(menuSound2);
						}
					}
				}
			  
			}
		}
	}
	
	/// <summary>
	/// Plays the shot animation, ejects a shell, shows the flash and counts the shot; ammo and
	/// chambered are left to the callers.
	/// </summary>
	public void FireGun() {
		
		if(isTutorialOn == true) {
			if(firstBulletFired == false) {
				firstBulletFired = false;
				StartCoroutine(FadeOut(TutorialTrigger));
			}
		}
		
		
		// Callers decrement after this call, so ammo 0 here means the magazine is already empty
		// and the tutorial shows its empty step.
		if(ammo == 0) {
			TutorialStep(4);
		}
		
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		
		StartCoroutine(EjectShell());
		Flash();
		bulletsFired++;
	}
	
	/// <summary>
	/// Keeps isBusy set for 0.85 s in all, with the whoosh sound 0.35 s in.
	/// </summary>
	public IEnumerator FireBayonet() {
		isBusy = true;
		gunBody.animation.Rewind("FireBayonet");
		gunBody.animation.Play("FireBayonet");
		yield return new WaitForSeconds(0.35f);
		audio.PlayOneShot(whoosh);
		yield return new WaitForSeconds(0.5f);
		isBusy = false;
	}
	
	/// <summary>
	/// Picks the next of 8 pooled shell objects, replays its Eject animation with a randomly chosen
	/// spin, advances the pool index, then after a delay plays a shell sound from the next source
	/// in its pool.
	/// </summary>
	public IEnumerator EjectShell() {
		GameObject ejectedShell = null;
		
		switch(ejectShellReference) {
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
		
		// The integer Random.Range excludes its upper bound, so this yields 0 or 1 and each spin
		// speed has an even chance.
		var randomShellSpeed = Random.Range(0, 2);
		if(randomShellSpeed == 0) {
			StartCoroutine(ShellSpinSlow(ejectedShell));
		} else {
			StartCoroutine(ShellSpinFast(ejectedShell));
		}
		
		var waitTime = 0.6f + ejectShellReference/10; 
		// Wraps the index 1 to 8. Example: 3 gives 3 % 8 + 1 = 4, and 8 gives 0 + 1 = 1.
		ejectShellReference = ejectShellReference % 8;
		ejectShellReference = ejectShellReference + 1;
		
		yield return new WaitForSeconds(waitTime);
		shellSoundMaker[shellSoundEmitter].Stop();
		shellSoundMaker[shellSoundEmitter].Play();
		shellSoundEmitter = shellSoundEmitter+1;
		if(shellSoundEmitter ==shellSoundMaker.Length) {
			shellSoundEmitter =0;
		}
	}
	
	/// <summary>
	/// Steps the shell material across a sprite sheet: x moves in columns of 0.125, y in rows of
	/// 0.0625. Columns 1 to 7 each show four rows, then the next four rows, 56 frames in all, each
	/// held for animationFrameTime.
	/// </summary>
	public IEnumerator ShellSpinSlow(GameObject shell) {
		yield return new WaitForSeconds(0.02f);
		for (var i = 1; i < 8; i++) {
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i,0));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i,-0.0625f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i,-0.125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i,-0.1875f));
			yield return new WaitForSeconds(animationFrameTime);
		}
		for(var j = 1; j < 8; j++) {
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * j,-0.25f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * j,-0.3125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * j,-0.375f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * j,-0.4375f));
			yield return new WaitForSeconds(animationFrameTime);
		}
	}
	
	/// <summary>
	/// Same sheet as ShellSpinSlow but skips every other row and runs the pass twice, again 56
	/// frames.
	/// </summary>
	public IEnumerator ShellSpinFast(GameObject shell) {
		for(var k = 0; k < 2; k++) {
			for (var i = 1; i < 8; i++) {
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i,0));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i,-0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
			for(var j = 1; j < 8; j++) {
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * j,-0.25f));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * j,-0.375f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}
	
	/// <summary>
	/// Shows the counter texture for ammo 0 to 30; any other value leaves the texture unchanged.
	/// </summary>
	public void UpdateClip() {
		switch(ammo) {
			case 0:
				clipIndicator.guiTexture.texture = ammo0;
				break;

			case 1:
				clipIndicator.guiTexture.texture = ammo1;
				// With unlimited ammo, reaching 1 refills the count to 30 while the counter still
				// shows one round until the next update.
				if(unlimitedAmmo == true) {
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
	
	/// <summary>
	/// A silenced shot only plays its sound; otherwise the muzzle flash is shown and restarted from
	/// its first frame.
	/// </summary>
	public void Flash() {
		
		if(silenced == true) {
			audio.PlayOneShot(silencedGunShot);
		} else {
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			
			// Stop then Play restarts one source, and moving to the next source lets the previous
			// shot keep ringing.
			soundMaker[soundEmitter].Stop();
			soundMaker[soundEmitter].Play();
			
			
			soundEmitter = soundEmitter+1;
			if(soundEmitter == soundMaker.Length) {
				soundEmitter = 0;
			}
			
		}	
	}
	
	/// <summary>
	/// Throws out a live round using the same pool index as the shells, then plays the shell sound
	/// after a delay.
	/// </summary>
	public IEnumerator EjectBullet() {
		GameObject ejectedShell = null;
		
		switch(ejectShellReference) {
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
		
		var randomShellSpeed = Random.Range(0, 2);
		if(randomShellSpeed == 0) {
			StartCoroutine(ShellSpinSlow(ejectedShell));
		} else {
			StartCoroutine(ShellSpinFast(ejectedShell));
		}
		
		var waitTime = 0.6f + ejectShellReference/10; 
		ejectShellReference = ejectShellReference % 8;
		ejectShellReference = ejectShellReference + 1;
		
		yield return new WaitForSeconds(waitTime);
		audio.PlayOneShot(shellEmpty);
	}
	
	/// <summary>
	/// Holds isFiring for 0.2 s after a shot.
	/// </summary>
	public IEnumerator triggerHold() {
		isFiring = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
	}
	
	public void CheckSlide() {
	}
	
	public void ToggleFilteredTexture() {
	}
	
	/// <summary>
	/// Called each frame the pointer is held. On SlideControl the slide follows the finger; on
	/// MagazineControl the magazine is dragged out, moved, or fitted into the gun.
	/// </summary>
	public IEnumerator SlideTouch() {
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		
		if (Physics.Raycast (ray, out hit, 5.0f)) {
			if(hit.collider.name == "SlideControl")
			{
				cameraControlScript.SetNavigate(false);
				if(slideOffsetCalc == false) {
					slideOffset = hit.point.x;
					slideOffsetCalc = true;
				}
				
				// Finger travel since the drag began is added to the resting x. Example: a finger
				// moved 0.03 left asks for the resting x minus 0.03; the slide only moves while
				// that value stays between -0.0136 and the resting x.
				slideCalc = slideReturnPosition + hit.point.x - slideOffset;
				
				if(slideCalc > -0.0136f) {
					if(slideCalc < slideReturnPosition) {
						var slidePosition = slide.transform.position;
						slidePosition.x = slideCalc;
						slide.transform.position = slidePosition;
					}
				}
				
				userSliding = true;
				gunBody.animation.wrapMode = WrapMode.Once;
			} 
			
			// Magazine dragging is off while zoomed in.
			if(hit.collider.name == "MagazineControl" && zoomedIn == false) {
				if(ammoControlTouched == false) {
					ammoControlTouched = true;
					ammoControlOriginalPosition = hit.point.y;
					ammoControlOriginalPositionX = hit.point.x;
					otherColliders.SetActiveRecursively(false);
					if(newAmmoOnScreen == true) {
						newAmmoTouchedOnce = true;
					}
					// Other colliders are turned off and this one enlarged for the drag so fast
					// finger moves keep hitting it; the release handler reverses both.
					magazineBoxCollider.size = new Vector3(0.3f,0.3f,0.05f);
				}
				ammoControlCurrentPosition = hit.point.y;
				ammoControlCurrentPositionX = hit.point.x;
				
				// Finger moves are scaled by 10, with x reversed. Example: a finger moved 0.03
				// down gives an offset of -0.3, past -0.25, so the magazine detaches and the count
				// drops to 0.
				ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10;
				ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX) * -10;
				if(ammoAttached == true) {
				
					// An attached magazine only follows downward moves.
					if(ammoControlOffset <= 0) {
						var attachedPosition = ammoTransform.localPosition;
						attachedPosition.y = ammoCrateReturnPosition + ammoControlOffset;
						ammoTransform.localPosition = attachedPosition;
					}
					
					if(ammoControlOffset < -0.25f) {
						if(ammoAttached == true) {
							ammoAttached = false;
							ammo = 0;
							
							audio.PlayOneShot(reload1);
						}
					}
				} else {
					if(ammoOnscreen == true) {
						var onscreenPosition = ammoTransform.localPosition;
						onscreenPosition.y = ammoCrateReturnPosition + ammoControlOffset;
						ammoTransform.localPosition = onscreenPosition;
					}
					
					if(newAmmoOnScreen == true) {
						// A replacement magazine follows the finger from its start spot and is
						// fitted once its local position enters the box x -1.308 to -0.739, y
						// -1.44 to -0.949.
						ammoTransform.localPosition = newAmmoReturnPosition + new Vector3(ammoControlOffsetX, ammoControlOffset, 0);
						var ammoPosition = ammoTransform.localPosition;
						if (ammoPosition.x > -1.308f) {
							if (ammoPosition.x < -0.739f) {
								if (ammoPosition.y < -0.949f) {
									if (ammoPosition.y > -1.44f) {
										if (ammoAttached == false) {	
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
						}
					}
			
				}

				gunBody.animation.wrapMode = WrapMode.Once;
			}
		}
	}
	
	/// <summary>
	/// Stores the step, sets its text, and for steps 1 to 3 places the markers for the side in
	/// view. Fades only run while the tutorial is on, so turning it on later shows the stored step.
	/// </summary>
	public void TutorialStep(int newStep) {
		tutorialStep = newStep;
		switch(tutorialStep) {
			case 1:
				tutorialText.guiTexture.texture = tutorialStep1;
				if(viewNormal == true) {
					TutorialSlide.transform.position = new Vector3(0.535f,0.621f,1);
					TutorialArrow.transform.position = new Vector3(0.456f,0.601f,1);
					int rotArrow1 = 0;
					var arrowScale1 = TutorialArrow.transform.localScale;
					arrowScale1.x = rotArrow1;
					TutorialArrow.transform.localScale = arrowScale1;
					arrowDestination = 0.149f;
				} else {
					TutorialSlide.transform.position = new Vector3(0.366f,0.621f,1);
					TutorialArrow.transform.position = new Vector3(0.473f,0.601f,1);
					float rotArrow2 = -0.2f;
					var arrowScale2 = TutorialArrow.transform.localScale;
					arrowScale2.x = rotArrow2;
					TutorialArrow.transform.localScale = arrowScale2;
					arrowDestination = 0.774f;
				}
				
				if(isTutorialOn == true) {
					if(TutorialSlide.guiTexture.enabled == false) {
						StartCoroutine(FadeIn(TutorialSlide));
					}
					
					if(TutorialArrow.guiTexture.enabled == false) {
						StartCoroutine(FadeIn(TutorialArrow));
					}
	
					if(arrowAnimating == false) {
						StartCoroutine(AnimateArrow());
					}
				}
				
				break;
				
			case 2:
				tutorialText.guiTexture.texture = tutorialStep2;
				if(isTutorialOn == true) {
					if(TutorialArrow.guiTexture.enabled == true) {
						StartCoroutine(FadeOut(TutorialArrow));
					}
					
					if(TutorialSlide.guiTexture.enabled == true) {
						StartCoroutine(FadeOut(TutorialSlide));
					}
				}
				break;
				
			case 3:
				tutorialText.guiTexture.texture = tutorialStep3;
				
				if(viewNormal == true) {
					TutorialTrigger.transform.position = new Vector3(0.279f,0.396f,1);
				} else {
					TutorialTrigger.transform.position = new Vector3(0.561f,0.396f,1);
				}
				if(isTutorialOn == true) {
					if(TutorialTrigger.guiTexture.enabled == false) {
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
	/// Makes the texture visible from zero alpha, raises it by 0.025 per frame for 20 frames, then
	/// sets 0.5.
	/// </summary>
	public IEnumerator FadeIn(GUITexture fadeIn) {
		var start = fadeIn.color;
		start.a = 0;
		fadeIn.color = start;
		fadeIn.guiTexture.enabled = true;
        for (float f = 0.0f; f < 0.5f; f += 0.025f) {
            Color c = fadeIn.color;
            c.a = f;
            fadeIn.color = c;
            yield return null;
        }
        Color d = fadeIn.color;
        d.a = 0.5f;
        fadeIn.color = d;
	}
	
	/// <summary>
	/// Lowers alpha from 0.5 by 0.025 per frame, hides the texture, then puts alpha back to 0.5 for
	/// the next time it is shown.
	/// </summary>
	public IEnumerator FadeOut(GUITexture fadeOut) {
		for (float f = 0.5f; f > 0; f -= 0.025f) {
            Color c = fadeOut.color;
            c.a = f;
            fadeOut.color = c;
            yield return null;
		}
        fadeOut.guiTexture.enabled = false;
        Color d = fadeOut.color;
        d.a = 0.5f;
        fadeOut.color = d;
	}
	
	/// <summary>
	/// Gets the camera control script from the main camera and the muzzle animation script from the
	/// flash object, and hides the flash.
	/// </summary>
	public void Main () {
		cameraControlScript = mainCamera.GetComponent(typeof(ACRCameraControl)) as ACRCameraControl;
		
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
