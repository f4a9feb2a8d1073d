/*
 * Drives a touch-controlled gun viewer. Each frame it reads taps, drags and device shakes and
 * routes them to GUI hit tests or physics raycasts, which turn them into firing, slide cocking,
 * reloading, zooming, menu changes and flipping the view to the gun's other side. Shared state
 * lives in public flags that the coroutines set and clear, such as isBusy, isFiring, chambered,
 * needsBump, zoomedIn, zoomedOut, viewNormal and isSettingsMenu, so most entry points check these
 * flags before they start work. The round count is held in ammo, and UpdateClip mirrors it onto
 * the clip indicator after each change. Zoom, speed, thumbstick and navigation settings are pushed
 * into the SuperVCameraControl on the camera, and slowMoFactor scales most coroutine waits and
 * lerp rates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class SuperVConstructor : MonoBehaviour {
	
	/// <summary>
	/// Its Animation component plays the Fire, ClipOut, ClipIn, Bump and BumpToplock clips. Each is
	/// rewound before it is played, so a clip held on its last frame starts again.
	/// </summary>
	public GameObject gunBody;
	/// <summary>
	/// The front and back models are never meant to show together. ToggleOtherSide enables one and
	/// disables the other according to the side being viewed.
	/// </summary>
	public GameObject gunFront;
	public GameObject gunBack;
	/// <summary>
	/// On the normal side, CockWeapon and CockRelease move this slide along its local x, measured
	/// from slideReturnPosition.
	/// </summary>
	public GameObject slide;
	public GameObject trigger;
	public GameObject silencer;
	public GameObject innerBarrel;
	/// <summary>
	/// Parts that exist on both sides come in pairs, and every toggle writes only to the member of
	/// the pair for the current viewNormal. ToggleOtherSide then moves the visible state across
	/// when the view flips.
	/// </summary>
	public GameObject laser;
	public GameObject laserOtherSide;
	public GameObject sights;
	public GameObject sightsOtherSide;
	public GameObject grip;
	public GameObject gripOtherSide;
	public GameObject fireSwitch;
	public GameObject fireSwitchSemi;
	public GameObject fireSwitchBurst;
	public GameObject fireSwitchOtherSide;
	public GameObject fireSwitchSemiOtherSide;	
	public GameObject fireSwitchBurstOtherSide;
	/// <summary>
	/// Six meshes show the slide at successive points of its travel on the other side. CockWeapon
	/// steps forward through them and CockRelease steps back, and only one is visible at a time.
	/// </summary>
	public GameObject slide0;
	public GameObject slide1;
	public GameObject slide2;
	public GameObject slide3;
	public GameObject slide4;
	public GameObject slide5;
	public GameObject safetySwitch;
	public GameObject safetySwitchOff;
	public GameObject safetySwitchOtherSide;
	public GameObject safetySwitchOffOtherSide;
	/// <summary>
	/// ToggleOtherSide enables this on the other side and disables it on the normal side.
	/// SlideTouch turns it off while the slide is dragged, and Update turns it back on at each
	/// release.
	/// </summary>
	public GameObject fireModeCollider;
	public GameObject laserBeam;
	public GameObject laserBeamOtherSide;
	public GameObject laserTriggerCollider;
	public GameObject torchGlow;
	public GameObject torchGlowOtherSide;
	public GameObject torchTriggerCollider;
	public GameObject TouchPad;
	public GameObject newMuzzleFlash;
	public GameObject clipFull;
	public bool hasBaseWeaponPack;
	public Camera mainCamera;
	public bool backToSettings;
	/// <summary>
	/// Screen position of the most recent press, captured in Update. Every Check method hit-tests
	/// against this stored value, not the live pointer.
	/// </summary>
	private Vector3 fingerPos;
	
	//
	//GUI Elements
	//
	public GUITexture otherSideGUI;
	public GUITexture topMenuGUI;
	public GUITexture GUISettingsButton;
	public Texture2D settingsButtonActiveGUI;
	public Texture2D settingsButtonInactiveGUI;
	public GUITexture GUIFireButton;
	public Texture2D fireButtonActiveGUI;
	public Texture2D fireButtonInactiveGUI;
	public GUITexture GUIZoomButton;
	public Texture2D zoomButtonActiveGUI;
	public Texture2D zoomButtonInactiveGUI;
	public GUITexture GUITutorialButton;
	public Texture2D tutorialButtonActiveGUI;
	public Texture2D tutorialButtonInactiveGUI;
	public GUITexture GUIControlCloseMenu;
	public GUITexture GUIControlReload;
	public GUITexture GUIControlSelectGun;
	public GUITexture GUIControlSettingsTab;
	public GUITexture GUIControlAccessoriesTab;
	
	//
	//Collider GUI
	//
	public GUITexture settingsMenuGUI;
	public GUITexture accessoriesMenuGUI;
	public GUITexture GUIPanelBottom;
	public GUITexture GUIOtherSide;
	
	public GUITexture slowMoGUI;
	public Texture2D slowMo2DTexture;
	public Texture2D fastMo2DTexture;
	
	public GUITexture unlimitedAmmoGUI;
	public Texture2D unlimitedAmmoTexture;
	public Texture2D limitedAmmoTexture;
	public GUITexture thumbstickControlGUI;
	public Texture2D regularControlTexture;
	public Texture2D invertedControlTexture;
	/// <summary>
	/// Stays false until the first mouse-button release, and that release only sets this flag.
	/// Until then Update ignores presses, drags and the Escape and Menu keys.
	/// </summary>
	public bool firstTouch;
	
	//
	//Tutorial GUI Textures
	//
	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	public Texture2D tutorialStep5;
	public GUITexture TutorialArrow;
	public GUITexture TutorialTrigger;
	/// <summary>
	/// Current tutorial page, from 1 to 5. TutorialStep rewrites it and shows the matching texture,
	/// and AnimateArrow keeps running only while it is 1.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public bool arrowAnimating;
	/// <summary>
	/// Screen x that the tutorial arrow eases toward. TutorialStep sets it to 0.53 on the normal
	/// side and 0.4 on the other side.
	/// </summary>
	public float arrowDestination;
	public bool firstBulletFired;
	
	//
	//Filtered Textures for Weapon Touch
	//
	public Texture2D unfilteredTexture;
	public Texture2D filtered512;
	
	//
	//Accessories Textures
	//
	public GUITexture silencerAttachedGUI;
	public Texture2D silencerAttachedTexture;
	public Texture2D silencerDetachedTexture;
	public GUITexture scopeAttachedGUI;
	public Texture2D scopeAttachedTexture;
	public Texture2D scopeDetachedTexture;
	public GUITexture gripAttachedGUI;
	public Texture2D gripAttachedTexture;
	public Texture2D gripDetachedTexture;
	public Texture2D accessoriesNone;
	
	//
	//Accesory bools
	//
	public bool scopeAttached = true;
	public bool gripAttached = true;
	
	//
	//Main Camera Transform
	//
	public Transform cameraTransform;
	
	
	
	//
	//Clip GUI
	//
	public GUITexture clipIndicator;
	/// <summary>
	/// Clip textures used while a bump is pending. ToggleOtherSide swaps between the plain and the
	/// reverse one as the view flips.
	/// </summary>
	public Texture2D ammoBumpReverse;
	public Texture2D ammoBump;
	/// <summary>
	/// UpdateClip selects from these through its switch, one texture for each remaining round count
	/// from 30 down to 0.
	/// </summary>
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
	
	//
	//Touch Functions
	//
	private int downX = 0;
	private int downY = 0;
	private int upX = 0;
	private int upY = 0;
	private int mouseX = 0;
	private int mouseY = 0;
	private float touch1 = 0;
	private float touch2 = 0;	
	private float touch3 = 0;
	
	//
	//Weapon Fire Audio
	//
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
	public AudioClip laserBeamOnSound;
	public AudioClip laserBeamOffSound;
	public AudioClip torchSound;

	
	//
	//Weapon Bools
	//
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	public bool isSwiping;
	/// <summary>
	/// Set for the first 0.2 s of triggerHold. While it is true, shakes, button firing, reloads and
	/// collider taps are ignored.
	/// </summary>
	public bool isFiring;
	/// <summary>
	/// Set by Reload for its whole run and by ToggleSettings until the following frame. Firing from
	/// a shake, the button or a trigger drag will not start while it is set.
	/// </summary>
	public bool isBusy;
	public bool userSliding;
	public bool triggerSliding;
	public bool triggerHeldDown;
	public bool autoFireHold;
	/// <summary>
	/// True when a round is ready to fire. CockWeapon sets it by taking a round from the magazine,
	/// and the firing code clears it when the magazine is empty or when unlimited ammo meets a
	/// pending bump.
	/// </summary>
	public bool chambered;
	public bool unlimitedAmmo;
	public bool regularThumbstick;
	public bool triggerPulledBack;
	public bool silenced;
	public bool textureFiltered;
	public bool slideHold;
	public bool movingToOtherSide;
	
	//
	//Other Side bools
	//
	public bool viewNormal = true;
	/// <summary>
	/// Z offset added to originalCameraPosition. ToggleOtherSide sets it to 1.72 while turning,
	/// then to 3.4 on the other side or 0 on the normal side, and Update, Zoom and ReturnCamera all
	/// include it in their targets.
	/// </summary>
	public float viewDifferentOffset;
	/// <summary>
	/// Extra height, 0.175, applied during the turn between sides and reset to 0 afterwards. It
	/// appears only in the lerp targets of Update's non-zoomed branches.
	/// </summary>
	public float viewHeightJumpOffset;
	
	//
	//Zoom bools
	//
	public bool zooming;
	public bool zoomedIn;
	public bool zoomedOut;
	
	//
	//SlowMo
	//
	public bool isSlowMo = false;
	
	//
	//Slide/Trigger offset bools
	//
	public bool slideOffsetCalc;
	public bool triggerOffsetCalc;
	public bool hammerSoundHasTriggered;
	/// <summary>
	/// Marks that the magazine must be seated with a bump instead of a full reload. The reload
	/// button or a shake clears it and calls Bump.
	/// </summary>
	public bool needsBump;
	public bool topLock;
	
	//
	//Fire Modes
	//
	public bool fullAuto = true;
	public bool burstFire;
	
	//
	//Attachment Bools
	//
	public bool laserAttached;
	public bool laserOn;
	public bool barrelUp;
	public bool torchOn;
	public bool safetyOn;
	
	//
	//Weapon Firing Ints
	//
	public int fireMode;
	public int bulletsFired;
	public int ammo = 30;
	public int zoomDirection;
	public int zoomPivot;
	/// <summary>
	/// Counts touch releases. A press copies it into currentTapReference, and the delayed auto and
	/// burst shots fire only if the two still match, which means no release has happened since that
	/// press.
	/// </summary>
	public int triggerTapReference = 0;
	
	public int currentTapReference;
	/// <summary>
	/// 1-based rotating indexes into the shell pool (18 objects) and the live-round pool (6
	/// objects).
	/// </summary>
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;			
	
	//
	//Weapon Firing Floats
	//
	public float slideOffset;
	public float slideCalc;
	public float slideReturnPosition;
	public bool slideCocking;
	public bool slideHeldBack;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	public float triggerLocalReturnPosition;
	/// <summary>
	/// 1 at normal speed and 0.25 in slow motion. It multiplies coroutine waits and divides lerp
	/// rates so motion keeps its real-time pace when Time.timeScale is 0.25. For example, a 0.016 s
	/// wait becomes 0.004 scaled seconds, which is still 0.016 real seconds.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration;
	/// <summary>
	/// Low-pass filtered accelerometer axes, kept between FixedUpdate calls.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	/// <summary>
	/// Time.time of the last handled shake, used to space shakes at least 0.5 s apart.
	/// </summary>
	public float lastTime = 0;
	public float topLockOffset;
	/// <summary>
	/// Wait between sprite frames in ShellSpin and BulletSpin. It is 0.016 at start, 0.008 in slow
	/// motion and 0.02 after slow motion is turned off.
	/// </summary>
	public float animationFrameTime = 0.016f;
	
	//
	//Camera
	//
	public Vector3 originalCameraPosition;
	public SuperVCameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	public float speed = 5.0f;
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;
	
	//
	//Empty Shells
	//
	public GameObject ejectShell1;
	public GameObject ejectShell2;
	public GameObject ejectShell3;
	public GameObject ejectShell4;
	public GameObject ejectShell5;
	public GameObject ejectShell6;
	public GameObject ejectShell7;
	public GameObject ejectShell8;
	public GameObject ejectShell9;
	public GameObject ejectShell10;
	public GameObject ejectShell11;
	public GameObject ejectShell12;
	public GameObject ejectShell13;
	public GameObject ejectShell14;
	public GameObject ejectShell15;
	public GameObject ejectShell16;
	public GameObject ejectShell17;
	public GameObject ejectShell18;
	
	public GameObject ejectBullet1;
	public GameObject ejectBullet2;
	public GameObject ejectBullet3;
	public GameObject ejectBullet4;
	public GameObject ejectBullet5;
	public GameObject ejectBullet6;
	
	//
	//Touch Pad Bools
	//
	public bool touchPadInUse;
	public bool touchPadHidden = true;
	
	//
	//Sound Arrays
	//
	public AudioSource[] soundMaker;
	public AudioSource[] shellSoundMaker;
	private int soundEmitter;
	private int shellSoundEmitter;
	
	//
	// Functions
	//
	public virtual void OnApplicationPause (bool paused) {
		// Pausing ends the analytics session and resuming starts a new one through FlurryAndroid.
		if (paused) {
			FlurryAndroid.setContinueSessionMillis (120000L); // 2 minute continue window before new session.
			FlurryAndroid.onEndSession ();
		}else {
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY"); // Replace with your Flurry API key
		}
	}
	
	// Use this for initialization
	public virtual void Start () {
		// A page view and a launch event are logged before any state is set up.
		FlurryAndroid.onPageView(); //view where app started
		FlurryAndroid.logEvent("Launched Gun - TDIVector", false);
		
		// The camera's starting position is the anchor for every later camera lerp. If the camera
		// were moved before Start, every zoom and view target would shift with it.
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.texture = fastMo2DTexture;
		
		ammo = 30;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;

		// ClampForever holds the gun body on the last frame of a finished clip. SlideTouch and
		// CockWeapon later switch the wrap mode to Once.
		gunBody.animation.wrapMode = WrapMode.ClampForever;
		
		// The rest positions are read from the slide and trigger as placed in the scene, so both
		// parts must be at rest when Start runs.
		cacheReturnPosition();
		
		cameraTransform = mainCamera.transform;
		
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;

		// GetFloat returns 0 when the key was never saved, and 0 falls into the else branch. Only
		// a stored -1 selects inverted control.
		float thumbstickDirection  = PlayerPrefs.GetFloat("thumbstickDirection");
		if (thumbstickDirection == -1) {
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.texture = invertedControlTexture;
			regularThumbstick = false;
		}else {
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.texture = regularControlTexture;
			regularThumbstick = true;
		}
		
		animationFrameTime = 0.016f;
		
		// Parenting the muzzle flash, laser beam and torch glow to the front piece makes them
		// follow it.
		newMuzzleFlash.transform.parent = gunFront.transform;
		laserBeam.transform.parent = gunFront.transform;
		torchGlow.transform.parent = gunFront.transform;
		
		// Resetting timeScale and slowMoFactor together keeps the two consistent. This clears any
		// slow motion carried over from an earlier scene.
		Time.timeScale = 1;
		slowMoFactor = 1;
	}	
	
	/// <summary>
	/// The slide rest is stored as a local x. The trigger rest is stored both as a world x, which
	/// SlideTouch compares against, and as a local x, which Update uses to snap the trigger back on
	/// release.
	/// </summary>
	public virtual void cacheReturnPosition () {
		slideReturnPosition = slide.transform.localPosition.x;
		triggerReturnPosition = trigger.transform.position.x;
		triggerLocalReturnPosition = trigger.transform.localPosition.x;
	}
	
	public	virtual void FixedUpdate(){
		//
		// Low Pass Filter removes gravity from accelerometer data
		//
		myAccelerometer1 = (Input.acceleration.x * 0.1f) + (myAccelerometer1 * (1.0f - 0.1f));
		myAccelerometer2 = (Input.acceleration.y * 0.1f) + (myAccelerometer2 * (1.0f - 0.1f));
		myAccelerometer3 = (Input.acceleration.z * 0.1f) + (myAccelerometer3 * (1.0f - 0.1f));
		
		float dX = Input.acceleration.x - myAccelerometer1;
	    float dY = Input.acceleration.y - myAccelerometer2;
	    float dZ = Input.acceleration.z - myAccelerometer3;
	    // Length of the deviation vector between the raw reading and the filtered one.
	    float acceleration = Mathf.Sqrt(dX * dX + dY * dY + dZ * dZ);
		
	    // A shake counts when the reading differs from the filtered values by a length of at least
	    // 2.2 (Input.acceleration is in g). At most one shake is handled every 0.5 s of scaled
	    // time.
	    if( acceleration >= 2.2f && ( Time.time > lastTime + 0.5f ) ){
				
				// A shake fires a round only when no bump is pending and nothing is firing or
				// busy. When a bump is pending, the same shake seats the magazine instead of
				// firing.
				if (!needsBump && !isFiring && !isBusy)
					FireFromButton();
			
				
				if (needsBump){
					needsBump = false;
					Bump();
				}
				lastTime = Time.time;
		}
	}
	
	//
	// Update is called once per frame
	//
	public virtual void Update(){
		
		// Touch pad state is copied from the camera control each frame. The drag handling below
		// skips SlideTouch while the pad is in use.
		touchPadInUse = cameraControlScript.moveTouchPad.touchPadInUse;
		touchPadHidden = cameraControlScript.moveTouchPad.touchPadHidden;
		
		// The camera eases toward the anchor plus the side offsets. Outside zoom it eases all
		// three axes, or only z when silenced. When zoomed out it adds a 0.23 x shift. When zoomed
		// in it eases only z, leaving x and y to Zoom.
		if (!zoomedIn) {
			if (!zoomedOut){
				if (!silenced){
					if (mainCamera.transform.position != (originalCameraPosition +  new Vector3(0, 0, viewDifferentOffset)))
						cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				}else {
					if (mainCamera.transform.position.z != (originalCameraPosition.z + viewDifferentOffset)){
						float newPosition = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);

						Vector3 tempCameraPosition = cameraTransform.position;
						tempCameraPosition.z = newPosition;
						cameraTransform.position = tempCameraPosition;
					}
				}
			}else {
				if (mainCamera.transform.position != (originalCameraPosition +  new Vector3(0.23f, 0, viewDifferentOffset)))
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
			}
		}else {
			if (mainCamera.transform.position.z != (originalCameraPosition.z + viewDifferentOffset)){
				float newPosition = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);

				Vector3 tempCameraPosition = cameraTransform.position;
				tempCameraPosition.z = newPosition;
				cameraTransform.position = tempCameraPosition;
			}
		}
		//
		if (Input.GetKeyUp (KeyCode.Escape) && firstTouch){
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");							
		}
		
		//
		if (Input.GetKeyUp (KeyCode.Menu) && firstTouch) {
			audio.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
		}
		
		//
		if (Input.GetMouseButtonDown (0) && firstTouch){
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			
			if (!isSettingsMenu){
				CheckTutorial();
				CheckOtherSide();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				CheckColliders();
			
			} else if (isAccessoriesMenu){
				CheckUpperRail();
				CheckLowerRail();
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
		
		if (Input.GetMouseButtonUp (0)) {
			if (firstTouch){	//avoids weapon firing on first touch
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				// Incrementing the tap counter cancels any pending auto or burst follow-up shot,
				// because those compare it with currentTapReference.
				triggerTapReference += 1;
				triggerHeldDown = false;
				
				// A new press within the next 0.11 s keeps the older currentTapReference. The
				// delayed auto and burst checks then fail to match, so only the first shot of that
				// press fires.
				StartCoroutine(AutoFireHold());
				
				cameraControlScript.SetNavigate(true);
				GUIFireButton.texture = fireButtonInactiveGUI;
				if(!isSettingsMenu){
					
					// If the slide was dragged back and held, releasing the touch lets it spring
					// forward.
					if (slideHeldBack)
						StartCoroutine(CockRelease());
					
					// Clearing the offset flags makes the next drag measure from its own starting
					// point instead of this one's.
					slideOffsetCalc = false;
					fireModeCollider.active = true;
					
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					// The trigger snaps back to its local rest x on every release outside
					// settings.
					Vector3 tempTriggerPosition = trigger.transform.localPosition;
					tempTriggerPosition.x = triggerLocalReturnPosition;
					trigger.transform.localPosition = tempTriggerPosition;
				}
			}else {
				firstTouch = true;
			}
		}
		
		//
		if (Input.GetMouseButton (0) && firstTouch){
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;

			// Drags act on the gun only outside settings, while triggerHold's slideHold is clear,
			// and while the touch pad is not in use.
			if(!isSettingsMenu && !slideHold && !touchPadInUse){
				SlideTouch();
			}
		}
	}
	
	public virtual void CheckBackToGunSelection () {
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos)) {
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");							
		}
	}
	
	
	//
	//Zoom Functions
	//	
	public virtual void CheckZoom () {
		// Ignored while a zoom animation runs, so two zoom coroutines never drive the field of
		// view at once.
		if (GUIZoomButton.guiTexture.HitTest(fingerPos)  && !zooming){
			StartCoroutine(Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Three-state cycle driven by zoomedIn and zoomedOut. From normal it zooms in. From zoomed in
	/// it goes to zoomed out when silenced, otherwise back to normal. From zoomed out it returns to
	/// normal. Each transition steps the field of view by 1 per wait, then sets an exact final
	/// value.
	/// </summary>
	public virtual IEnumerator Zoom () {
		if (zoomedOut) {
			zooming = true;
			zoomedOut = false;
			cameraControlScript.zoomedOut = false;
			
			GUIZoomButton.texture = zoomButtonInactiveGUI;
			
			if(silenced)
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			
			// The unfiltered gun texture is restored whenever the view leaves the zoomed-out
			// state.
			SetFilteredTexture(unfilteredTexture);
			
			// The field of view steps down 27.75, 26.75 … 19.75, which is nine frames, and then
			// 18.25 is set directly.
			float fps = 27.75f;
			
			while (fps > 19) {
				mainCamera.fieldOfView = fps;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, 0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				fps -= 1;
			}
			
			mainCamera.fieldOfView = 18.25f;
			
			zooming = false;
		}else if (zoomedIn){
			
			if (silenced){
				zooming = true;
				zoomedIn = false;
				zoomedOut = true;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.zoomedOut = true;
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				// The zoomed-out view switches the gun parts to the filtered512 texture.
				SetFilteredTexture(filtered512);
				// The field of view climbs 9, 10 … 26, which is eighteen frames, and then lands on
				// 27.75.
				float fps = 9;
				
				while (fps < 27) {
					mainCamera.fieldOfView = fps;
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
					yield return new WaitForSeconds(0.016f * slowMoFactor);
					fps += 1;
				}
				
				mainCamera.fieldOfView = 27.75f;
				zooming = false;
				GUIZoomButton.texture = zoomButtonInactiveGUI;

			}else {
				zooming = true;
				zoomedIn = false;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				GUIZoomButton.texture = zoomButtonInactiveGUI;
				// The field of view climbs 9 … 17, which is nine frames, and then 18.25 is set.
				// This branch leaves the camera position to Update.
				float fps2 = 9;
				
				while (fps2 < 18) {
					mainCamera.fieldOfView = fps2;
					yield return new WaitForSeconds(0.016f * slowMoFactor);
					fps2 += 1;
				}
				
				mainCamera.fieldOfView = 18.25f;
				
				zooming = false;
			}
		}else {
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			
			
			GUIZoomButton.texture = zoomButtonActiveGUI;
			
			// The field of view drops 18.2, 17.2 … 10.2, which is nine frames, to a final 9.175,
			// while the camera eases toward a small fixed x and y offset from the anchor.
			float fps3 = 18.2f;
			
			while (fps3 > 10) {
				mainCamera.fieldOfView = fps3;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.0537082f, 0.0449276f, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				fps3 -= 1;
			}
			
			mainCamera.fieldOfView = 9.175f;
			
			zooming = false;
		}
	}

	/// <summary>
	/// Performs the same move to zoomed out as Zoom's silenced branch, but starts from the normal
	/// 18.25 view. The field of view runs 18.25 … 26.25, nine frames, then lands on 27.75.
	/// </summary>
	public	virtual IEnumerator SilencerZoom () {
		
		zooming = true;
		zoomedIn = false;
		zoomedOut = true;
		cameraControlScript.zoomedIn = false;
		cameraControlScript.zoomedOut = true;
		cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
		SetFilteredTexture(filtered512);
		float fps = 18.25f;
		
		while (fps < 27) {
			mainCamera.fieldOfView = fps;
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
			fps += 1;
		}
		
		mainCamera.fieldOfView = 27.75f;
		zooming = false;
	}

	/// <summary>
	/// Like the other settings toggles, a hit stops camera navigation for this touch. Update turns
	/// navigation back on at the release.
	/// </summary>
	public	virtual void CheckSlowMo () {
		if (slowMoGUI.guiTexture.HitTest(fingerPos)){
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Slow motion sets Time.timeScale to 0.25 and copies the factor into the touch pad and the
	/// muzzle animation. It also drops this object's audio pitch to 0.75, raises the camera control
	/// speed to 2 and shortens the sprite frame wait. Turning it off restores factor 1, pitch 1 and
	/// speed 1.
	/// </summary>
	public	virtual void SlowMo () {
		if (isSlowMo){
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.texture = fastMo2DTexture;
			audio.pitch = 1;
			Time.timeScale = 1;
			slowMoFactor = 1;
			cameraControlScript.speed = 1;
			animationFrameTime = 0.02f;
			
		}else {
			audio.PlayOneShot(menuSound2);
			isSlowMo = true;
			newMuzzleAnimationScript.isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			slowMoGUI.texture = slowMo2DTexture;
			Time.timeScale = 0.25f;
			slowMoFactor = 0.25f;
			audio.pitch = 0.75f;
			cameraControlScript.speed = 2;
			animationFrameTime = 0.008f;
		}
	}
	
	public	virtual void CheckLimitedAmmo () {
		if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos)){
			
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Turning unlimited ammo on refills to 30 at once. UpdateClip then resets the count to 30
	/// whenever it reaches 1, so in this mode the magazine never empties.
	/// </summary>
	public	virtual void LimitAmmo () {
		if (unlimitedAmmo){
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.texture = limitedAmmoTexture;
			
		}else {
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
			ammo = 30;
			UpdateClip();
		}
	}


	public	virtual void CheckThumbstick () {
		if (thumbstickControlGUI.guiTexture.HitTest(fingerPos)){
			SetThumbstick();
			cameraControlScript.SetNavigate(false);

		}
	}

	/// <summary>
	/// The choice is saved under thumbstickDirection, which Start reads back on the next load.
	/// </summary>
	public	virtual void SetThumbstick () {
		if (regularThumbstick){
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1);
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.texture = invertedControlTexture;
			
		}else {
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1);
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.texture = regularControlTexture;
		}
	}

	public	virtual void CheckAccessories () {
		if (GUIControlAccessoriesTab.guiTexture.HitTest(fingerPos)) {
			ChooseAccessories();
		}
	}
	
	
	/// <summary>
	/// Hides the settings widgets and shows the accessories panel. isSettingsMenu stays true, which
	/// is why Update reaches its accessories branch only after the !isSettingsMenu test fails.
	/// </summary>
	public	virtual void ChooseAccessories () {
		isAccessoriesMenu = true;
		audio.PlayOneShot(menuSound2);
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		accessoriesMenuGUI.enabled = true;
		scopeAttachedGUI.enabled = true;
		gripAttachedGUI.enabled = true;
		
	}
	
	public	virtual void CheckUpperRail () {
		if (scopeAttachedGUI.guiTexture.HitTest(fingerPos)){
			ToggleUpperRail();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	
	/// <summary>
	/// Only the sights for the current side are toggled. ToggleOtherSide moves visibility to the
	/// other member of the pair when the view flips, based on scopeAttached.
	/// </summary>
	public virtual void ToggleUpperRail () {
		if (scopeAttached){
			scopeAttached = false;
			scopeAttachedGUI.texture = scopeDetachedTexture;
			if (viewNormal)
				sights.renderer.enabled = false;
			else
				sightsOtherSide.renderer.enabled = false;
		}else {
			scopeAttached = true;
			scopeAttachedGUI.texture = scopeAttachedTexture;
			if (viewNormal)
				sights.renderer.enabled = true;
			else
				sightsOtherSide.renderer.enabled = true;
		}
	}
	
	public	virtual void CheckLowerRail () {
		if (gripAttachedGUI.guiTexture.HitTest(fingerPos)){
			ToggleLowerRail();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	
	/// <summary>
	/// Same pattern as ToggleUpperRail for the grip, but with a menu sound on each change.
	/// </summary>
	public virtual void ToggleLowerRail () {
		if (gripAttached){
			audio.PlayOneShot(menuSound1);
			gripAttached = false;
			gripAttachedGUI.texture = gripDetachedTexture;
			if (viewNormal)
				grip.renderer.enabled = false;
			else
				gripOtherSide.renderer.enabled = false;
			
		}else {
			audio.PlayOneShot(menuSound2);
			gripAttached = true;
			gripAttachedGUI.texture = gripAttachedTexture;
			if (viewNormal)
				grip.renderer.enabled = true;
			else
				gripOtherSide.renderer.enabled = true;
		}
	}
	
	
	/// <summary>
	/// Runs 31 steps of a lerp toward the anchor plus the side offset, each followed by a 0.016 s
	/// wait scaled by slowMoFactor. Unlike Update, it does not divide the lerp rate by
	/// slowMoFactor.
	/// </summary>
	public	virtual IEnumerator ReturnCamera () {
		for (int i = 1; i < 32; i++){
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, 0, viewDifferentOffset), Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
	}
	

	public	virtual void CheckOtherSide () {
		if (otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide){
			StartCoroutine(ToggleOtherSide());
		}
	}

	/// <summary>
	/// movingToOtherSide blocks a second toggle and slide drags until the final wait ends. The
	/// first 0.25 s wait lets Update ease the camera toward the 1.72 offset and the height jump.
	/// After that the models swap, and the view snaps by rotating the camera to 180° or 0° about y
	/// and setting the final offset.
	/// </summary>
	public	virtual IEnumerator ToggleOtherSide () {

		movingToOtherSide = true;
		if (viewNormal) {
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBack.renderer.enabled = true;
			slide0.renderer.enabled = true;
			// A pending bump keeps its indicator texture, swapped to the mirrored variant for this
			// side.
			if (needsBump)
				clipIndicator.texture = ammoBumpReverse;
			gunFront.renderer.enabled = false;
			slide.renderer.enabled = false;
			if (gripAttached) {
				gripOtherSide.renderer.enabled = true;
				grip.renderer.enabled = false;
			}
																				
			if (scopeAttached) {
				sights.renderer.enabled = false;
				sightsOtherSide.renderer.enabled = true;
			}
			
			// Re-running the current step repositions the arrow and the trigger hint for the new
			// side.
			TutorialStep(tutorialStep);

			// The visible fire switch follows the mode: fullAuto alone is auto, fullAuto with
			// burstFire shows the burst switch, and fullAuto false shows semi.
			if (fullAuto){
				if (!burstFire){
					fireSwitchOtherSide.renderer.enabled = true;
					fireSwitchSemiOtherSide.renderer.enabled = false;
					fireSwitchBurstOtherSide.renderer.enabled = false;
				}else {
					fireSwitchOtherSide.renderer.enabled = false;
					fireSwitchSemiOtherSide.renderer.enabled = false;
					fireSwitchBurstOtherSide.renderer.enabled = true;
				}
			}else {
				fireSwitchOtherSide.renderer.enabled = false;
				fireSwitchSemiOtherSide.renderer.enabled = true;
				fireSwitchBurstOtherSide.renderer.enabled = false;
			}
			// Only one safety mesh for this side is enabled. The lines after it disable every
			// switch mesh on the side being left.
			if (safetyOn){
				safetySwitchOtherSide.renderer.enabled = true;
			}else {
				safetySwitchOffOtherSide.renderer.enabled = true;
			}
			fireSwitchSemi.renderer.enabled = false;
			fireSwitchBurst.renderer.enabled = false;
			fireSwitch.renderer.enabled = false;
			safetySwitchOff.renderer.enabled = false;
			safetySwitch.renderer.enabled = false;
			
			if (laserAttached) {
				laser.renderer.enabled = false;
				laserOtherSide.renderer.enabled = true;
				if (laserOn) {
					laserBeam.renderer.enabled = false;
					laserBeamOtherSide.renderer.enabled = true;
				}
			}
			
			// The negative x scale mirrors the clip indicator, because it is now seen from the
			// opposite side.
			clipIndicator.transform.localScale = new Vector3(-0.125f, 0.2916f, 1);
			fireModeCollider.active = true;
			
			Vector3 tempCameraAngles = mainCamera.transform.localEulerAngles;
			tempCameraAngles.y = 180;
			mainCamera.transform.localEulerAngles = tempCameraAngles;
			viewDifferentOffset = 3.4f;
			viewHeightJumpOffset = 0;
			

			// This wait is not multiplied by slowMoFactor, so in slow motion it lasts 0.8 s of
			// real time.
			yield return new WaitForSeconds(0.2f);																
			movingToOtherSide = false;
		} else {
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBack.renderer.enabled = false;
			gunFront.renderer.enabled = true;
			slide.renderer.enabled = true;
			slide0.renderer.enabled = false;
			
			TutorialStep(tutorialStep);
			
			if (laserAttached) {
				laser.renderer.enabled = true;
				laserOtherSide.renderer.enabled = false;
				if (laserOn) {
					laserBeam.renderer.enabled = true;
					laserBeamOtherSide.renderer.enabled = false;
				}
			}
			if (gripAttached) {
				gripOtherSide.renderer.enabled = false;
				grip.renderer.enabled = true;
			}
			if (scopeAttached) {
				sights.renderer.enabled = true;
				sightsOtherSide.renderer.enabled = false;
			}

			if (fullAuto){
				if (!burstFire){
					fireSwitch.renderer.enabled = true;
					fireSwitchSemi.renderer.enabled = false;
					fireSwitchBurst.renderer.enabled = false;
				}else {
					fireSwitch.renderer.enabled = false;
					fireSwitchSemi.renderer.enabled = false;
					fireSwitchBurst.renderer.enabled = true;
				}
			}else {
				fireSwitch.renderer.enabled = false;
				fireSwitchSemi.renderer.enabled = true;
				fireSwitchBurst.renderer.enabled = false;
			}
			if (safetyOn){
				safetySwitch.renderer.enabled = true;
			}else {
				safetySwitchOff.renderer.enabled = true;
			}
			fireSwitchSemiOtherSide.renderer.enabled = false;
			fireSwitchBurstOtherSide.renderer.enabled = false;
			fireSwitchOtherSide.renderer.enabled = false;
			safetySwitchOffOtherSide.renderer.enabled = false;
			safetySwitchOtherSide.renderer.enabled = false;
			
			
			if (needsBump)
				clipIndicator.texture = ammoBump;
			
			clipIndicator.transform.localScale = new Vector3(0.125f, 0.2916f, 1);
			// The fire-mode collider is active only while the other side is shown.
			fireModeCollider.active = false;
			
			Vector3 tempCameraAngles = mainCamera.transform.localEulerAngles;
			tempCameraAngles.y = 0;
			mainCamera.transform.localEulerAngles = tempCameraAngles;
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			
			
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
	}
	public	virtual void CheckTutorial () {
		if (GUITutorialButton.guiTexture.HitTest(fingerPos))
			ToggleTutorialObjects();
	}
	/// <summary>
	/// Turning the tutorial on forces slow motion off. If the view is zoomed in, it also starts
	/// Zoom, which leaves the zoomed-in state. Turning it off hides the text, arrow and trigger
	/// hint and moves the arrow back to x 0.5.
	/// </summary>
	public	virtual void ToggleTutorialObjects () {
		if (!isTutorialOn) {
			if (isSlowMo)
				SlowMo();
			isTutorialOn = true;
			tutorialText.enabled = true;
			if (zoomedIn)
				StartCoroutine(Zoom());
			TutorialStep(tutorialStep);
			GUITutorialButton.texture = tutorialButtonActiveGUI;
			
		} else {
			isTutorialOn = false;
			tutorialText.enabled = false;
			TutorialArrow.enabled = false;
			Vector3 tempArrowPosition = TutorialArrow.transform.position;
			tempArrowPosition.x = 0.5f;
			TutorialArrow.transform.position = tempArrowPosition;
			TutorialTrigger.enabled = false;
			GUITutorialButton.texture = tutorialButtonInactiveGUI;
		}
	}
	
	/// <summary>
	/// Each 0.016 s wait, the arrow closes Time.deltaTime * 4 / slowMoFactor of its gap to
	/// arrowDestination, about 7% at 60 fps. The loop ends once the step leaves 1 or the tutorial
	/// is closed.
	/// </summary>
	public	virtual IEnumerator AnimateArrow () {
		TutorialArrow.enabled = true;
		Transform arrowTransform = TutorialArrow.transform;
		
		while (tutorialStep == 1 && isTutorialOn) {
			float newArrowPosition = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);

			Vector3 tempArrowPosition = arrowTransform.position;
			tempArrowPosition.x = newArrowPosition;
			arrowTransform.position = tempArrowPosition;

			yield return new WaitForSeconds(0.016f);
		}
	}
	
	
	
	/// <summary>
	/// Outside the accessories panel, the settings button opens settings only when they are closed
	/// and no toggle is running. Inside the panel, the settings tab sets backToSettings so
	/// ToggleSettings returns to the settings page instead of closing.
	/// </summary>
	public	virtual void CheckSettings () {
		if (!isAccessoriesMenu){
			if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy){
				StartCoroutine(ToggleSettings());
			}
 		}else if(GUIControlSettingsTab.guiTexture.HitTest(fingerPos)){
			backToSettings = true;
			StartCoroutine(ToggleSettings());	
		}
	}

	/// <summary>
	/// When settings are open there are three outcomes: close from the accessories panel, go back
	/// from the panel to the settings page, or close the settings page. When they are closed, it
	/// opens the settings page. Opening the page also turns the tutorial off.
	/// </summary>
	public	virtual IEnumerator ToggleSettings () {
		isBusy = true;
		if (isSettingsMenu){
			if (isAccessoriesMenu && !backToSettings){
				audio.PlayOneShot(menuSound1);
				isSettingsMenu = false;
				isAccessoriesMenu = false;
				accessoriesMenuGUI.enabled = false;
				gripAttachedGUI.enabled = false;
				scopeAttachedGUI.enabled = false;
				isSettingsMenu = false;
				GUISettingsButton.texture = settingsButtonInactiveGUI;
				settingsMenuGUI.enabled = false;
				slowMoGUI.enabled = false;
				unlimitedAmmoGUI.enabled = false;
				thumbstickControlGUI.enabled = false;
				otherSideGUI.enabled = true;
				topMenuGUI.enabled = false;
			} else if (isAccessoriesMenu && backToSettings){
				audio.PlayOneShot(menuSound2);
				isSettingsMenu = true;
				isAccessoriesMenu = false;
				gripAttachedGUI.enabled = false;
				scopeAttachedGUI.enabled = false;
				GUISettingsButton.texture = settingsButtonActiveGUI;
				settingsMenuGUI.enabled = true;
				accessoriesMenuGUI.enabled = false;
				slowMoGUI.enabled = true;
				unlimitedAmmoGUI.enabled = true;
				thumbstickControlGUI.enabled = true;
				otherSideGUI.enabled = false;
				topMenuGUI.enabled = true;
				backToSettings = false;
				if(isTutorialOn)
					ToggleTutorialObjects();
			} else {
				audio.PlayOneShot(menuSound1);
				isSettingsMenu = false;
				GUISettingsButton.texture = settingsButtonInactiveGUI;
				settingsMenuGUI.enabled = false;
				slowMoGUI.enabled = false;
				unlimitedAmmoGUI.enabled = false;
				thumbstickControlGUI.enabled = false;
				otherSideGUI.enabled = true;
				topMenuGUI.enabled = false;
			}
		}else {
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			isAccessoriesMenu = false;
			gripAttachedGUI.enabled = false;
			scopeAttachedGUI.enabled = false;
			GUISettingsButton.texture = settingsButtonActiveGUI;
			settingsMenuGUI.enabled = true;
			accessoriesMenuGUI.enabled = false;
			slowMoGUI.enabled = true;
			unlimitedAmmoGUI.enabled = true;
			thumbstickControlGUI.enabled = true;
			otherSideGUI.enabled = false;
			topMenuGUI.enabled = true;
			if(isTutorialOn)
				ToggleTutorialObjects();
		}
		// isBusy stays set until the next frame. This blocks another toggle from CheckSettings and
		// stops firing and reloads in the meantime.
		yield return null;
		isBusy = false;
	}
	
	public	virtual void CheckCloseSettings () {
		// A press outside both the settings panel and the gun-select control closes the menu.
		if (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos))
			StartCoroutine(ToggleSettings());
	}
	
	/// <summary>
	/// The press records the tap reference, unless it falls inside the post-release window. It
	/// marks the trigger as held so auto and burst follow-up shots can continue, and fires if
	/// nothing else is in progress.
	/// </summary>
	public	virtual void CheckFireButton () {
		if (GUIFireButton.guiTexture.HitTest(fingerPos)){
			if (!autoFireHold)
				currentTapReference = triggerTapReference;
			
			triggerHeldDown = true;
			GUIFireButton.texture = fireButtonActiveGUI;
			if (!isBusy && !isFiring)
				FireFromButton();
		}
	}

	/// <summary>
	/// Firing needs a chambered round and the safety off. With unlimited ammo and a pending bump,
	/// the round is cleared after the shot, so the next shot waits for a bump.
	/// </summary>
	public	virtual void FireFromButton () {
		if (!isBusy && !safetyOn && chambered) {
			PrepFireGun();
			if (unlimitedAmmo && needsBump) {
				chambered = false;
			}
		}
	}
	
	/// <summary>
	/// Fires once, schedules the follow-up shot for the current mode, then spends a round.
	/// Semi-auto is the case where fullAuto and burstFire are both false. Example: with ammo at 1,
	/// the shot leaves ammo at 0 and chambered true. The next shot fires, sees ammo at 0 and clears
	/// chambered.
	/// </summary>
	public	virtual void PrepFireGun () {
		chambered = true;
		FireGun();
		
		if (fullAuto)
			StartCoroutine(ConstantFireTimer());
		else if (burstFire)
			StartCoroutine(BurstFire());
		
		if (ammo == 0)
			chambered = false;
		
		if (ammo > 0) {
			ammo --;
			UpdateClip();
		}
	}
	
	/// <summary>
	/// After 0.054 s of scaled time it fires again, but only if no release has happened since the
	/// press. CheckAutoFire reschedules it, giving about 18.5 shots per second.
	/// </summary>
	public	virtual IEnumerator ConstantFireTimer () {
		yield return new WaitForSeconds(0.054f);
		
		if (triggerTapReference == currentTapReference)
			CheckAutoFire();
	}
	
	/// <summary>
	/// Adds one delayed shot after the first and does not reschedule, so a burst is two rounds when
	/// the touch is still held after 0.054 s.
	/// </summary>
	public	virtual IEnumerator BurstFire () {
		yield return new WaitForSeconds(0.054f);
		
		if (triggerTapReference == currentTapReference && triggerHeldDown){
			if (chambered) {
				FireGun();
				if (ammo == 0)
					chambered = false;
				
				if (ammo > 0) {
					ammo --;
					UpdateClip();
				}
				
				if (unlimitedAmmo && needsBump) {
					chambered = false;
				}
				
			}else {
				slideCalc = 0;
				hammerSoundHasTriggered = false;
			}
		}
	}
	
	/// <summary>
	/// Each auto shot spends a round on the same rules as PrepFireGun and keeps the chain going
	/// only while fullAuto is set and the trigger is held.
	/// </summary>
	public	virtual void CheckAutoFire () {
		if (triggerHeldDown){
			if (chambered) {
				FireGun();
				if (fullAuto)
					StartCoroutine(ConstantFireTimer());
				
				if (ammo == 0)
					chambered = false;
				
				if (ammo > 0) {
					ammo --;
					UpdateClip();
				}
				
				if (unlimitedAmmo && needsBump) {
					chambered = false;
				}
			}else {
				slideCalc = 0;
				hammerSoundHasTriggered = false;
			}
		}
	}
	
	public	virtual IEnumerator AutoFireHold () {
		autoFireHold = true;
		// This window is in scaled time, so in slow motion it lasts 0.44 s of real time.
		yield return new WaitForSeconds(0.11f);
		autoFireHold = false;
	}
	
	public	virtual void CheckReloadButton () {
		if (GUIControlReload.guiTexture.HitTest(fingerPos)){
			// The reload button performs a full reload, but when a bump is pending it seats the
			// magazine instead.
			if (!needsBump){				//not needsBump
				cameraControlScript.SetNavigate(false);
				StartCoroutine(Reload ());
			}else {
				needsBump = false;
				Bump();
			}
		}
	}
	
	public	virtual IEnumerator Reload () {
		// The count is zeroed at once, unless the reload is refused because the gun is busy or
		// firing. chambered is left alone, so a chambered round survives the reload.
		if (!isBusy && !isFiring){
			isBusy = true;
			ammo = 0;
			gunBody.animation.Rewind("ClipOut");
			gunBody.animation.Play("ClipOut");
			audio.PlayOneShot(reload1);
			// 0.8 s for the clip to come out and 0.3 s more after ClipIn, both in scaled time.
			// isBusy holds firing and other reloads off for the whole 1.1 s.
			yield return new WaitForSeconds(0.8f);
			gunBody.animation.Rewind("ClipIn");
			gunBody.animation.Play("ClipIn");
			yield return new WaitForSeconds(0.3f);
			audio.PlayOneShot(reload2);
			isBusy = false;
			ammo = 30;
			UpdateClip();
		}
	}
	
	/// <summary>
	/// Refills to 30 but shows the 20-round texture until the next UpdateClip. The animation
	/// differs when topLock is set. The tutorial moves to step 1 if no round is chambered,
	/// otherwise to step 3.
	/// </summary>
	public	virtual  void Bump () {
		ammo = 30;
		audio.PlayOneShot(reload3);
		clipIndicator.texture = ammo20;
		if (!topLock) {
			gunBody.animation.Rewind("Bump");
			gunBody.animation.Play("Bump");
		}else {
			gunBody.animation.Rewind("BumpToplock");
			gunBody.animation.Play("BumpToplock");
		}
 
		if (!chambered)
			TutorialStep(1);
		else
			TutorialStep(3);
	}
	
	public virtual void CheckColliders () {
		
		
		if (!isFiring){
			// A ray is cast from the main camera through the pointer, up to 5 world units, and the
			// hit collider's name selects the control. Each name is tested separately against the
			// same hit.
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit, 5)){
				
				if (hit.collider.name == "LaserControl" && laserAttached) {
					if (laserOn){
						audio.PlayOneShot(laserBeamOffSound);
						laserOn = false;
						if (viewNormal)
							laserBeam.renderer.enabled = false;
						else
							laserBeamOtherSide.renderer.enabled = false;
					}else {
						audio.PlayOneShot(laserBeamOnSound);
						laserOn = true;
						if (viewNormal)
							laserBeam.renderer.enabled = true;
						else
							laserBeamOtherSide.renderer.enabled = true;
					}
				}
				
				// The torch control also requires laserAttached. Its single sound plays both when
				// the torch is switched on and off.
				if (hit.collider.name == "LightControl" && laserAttached) {
					if (torchOn){
						audio.PlayOneShot(torchSound);
						torchOn = false;
						if (viewNormal)
							torchGlow.renderer.enabled = false;
						else
							torchGlowOtherSide.renderer.enabled = false;
					}else {
						audio.PlayOneShot(torchSound);
						torchOn = true;
						
						if (viewNormal)
							torchGlow.renderer.enabled = true;
						else
							torchGlowOtherSide.renderer.enabled = true;
					}	
				}
				
				// The fire mode cycles full auto, then burst, then semi, then back to full auto,
				// updating only the switch meshes for the current side.
				if (hit.collider.name == "FireModeControl"){
					if (fullAuto){
						audio.PlayOneShot(menuSound1);
						fullAuto = false;
						burstFire = true;
						if (viewNormal){
							fireSwitch.renderer.enabled = false;
							fireSwitchSemi.renderer.enabled = false;
							fireSwitchBurst.renderer.enabled = true;
						}else {
							fireSwitchOtherSide.renderer.enabled = false;
							fireSwitchSemiOtherSide.renderer.enabled = false;
							fireSwitchBurstOtherSide.renderer.enabled = true;
						}
					}else if (burstFire) {
						fullAuto = false;
						burstFire = false;
						if (viewNormal){
							fireSwitch.renderer.enabled = false;
							fireSwitchSemi.renderer.enabled = true;
							fireSwitchBurst.renderer.enabled = false;
						}else {
							fireSwitchOtherSide.renderer.enabled = false;
							fireSwitchSemiOtherSide.renderer.enabled = true;
							fireSwitchBurstOtherSide.renderer.enabled = false;
						}
					} else {
						audio.PlayOneShot(menuSound2);
						fullAuto = true;
						burstFire = false;
						if (viewNormal){
							fireSwitch.renderer.enabled = true;
							fireSwitchSemi.renderer.enabled = false;
							fireSwitchBurst.renderer.enabled = false;
						}else {
							fireSwitchOtherSide.renderer.enabled = true;
							fireSwitchSemiOtherSide.renderer.enabled = false;
							fireSwitchBurstOtherSide.renderer.enabled = false;
						}
					}
				}
				
				if (hit.collider.name == "SafetyControl"){
					if (safetyOn){
						audio.PlayOneShot(menuSound1);
						safetyOn = false;
						if (viewNormal){
							safetySwitch.renderer.enabled = false;
							safetySwitchOff.renderer.enabled = true;
						}else {
							safetySwitchOtherSide.renderer.enabled = false;
							safetySwitchOffOtherSide.renderer.enabled = true;
						}
					}else {
						audio.PlayOneShot(menuSound2);
						safetyOn = true;
						if (viewNormal){
							safetySwitch.renderer.enabled = true;
							safetySwitchOff.renderer.enabled = false;
						}else {
							safetySwitchOtherSide.renderer.enabled = true;
							safetySwitchOffOtherSide.renderer.enabled = false;
						}
					}
				}
				
				// When not zoomed in, tapping the trigger fires directly. When zoomed in, the
				// trigger is pulled by dragging instead, in SlideTouch.
				if (hit.collider.name == "TriggerControl" && !zoomedIn){
					triggerHeldDown = true;
					cameraControlScript.SetNavigate(false);
					if (!autoFireHold)
						currentTapReference = triggerTapReference;
					if (!isBusy && !safetyOn && chambered) {
						PrepFireGun();
						if (unlimitedAmmo && needsBump) {
							chambered = false;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Plays the fire animation, ejects a shell and flashes, but does not change ammo, because
	/// callers decrement it afterwards. ammo at 0 here means the magazine was already empty and
	/// this is the chambered last round, so the tutorial moves to step 4 and CallTapJoyPPA runs.
	/// </summary>
	public	virtual void FireGun () {
		// The first shot while the tutorial is on fades out the trigger hint. TutorialStep 3
		// re-arms firstBulletFired.
		if (isTutorialOn && !firstBulletFired){
			firstBulletFired = true;
			StartCoroutine(TriggerFade());
		}
		
		
		
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		StartCoroutine(EjectShell());																
		Flash();
		
		if (ammo == 0) {
			TutorialStep(4);
			CallTapJoyPPA();
		}
		
	}
	
	/// <summary>
	/// The TapJoyPayPerAction preference makes this run once per install. It proceeds while the
	/// stored int is 0, the default when the key is unset, and then stores 1.
	/// </summary>
	public	virtual void CallTapJoyPPA () {
		if (PlayerPrefs.GetInt("TapJoyPayPerAction") == 0) {
			TapjoyAndroid.enablePaidAppWithActionID("YOUR_TAPJOY_ACTION_ID");
			Debug.Log("PAY THE BITCH HIS BONUS");
			PlayerPrefs.SetInt("TapJoyPayPerAction", 1);
		}
	}
	
	/// <summary>
	/// Takes the next of the eighteen pooled shell objects in turn, so earlier shells can finish
	/// their animation.
	/// </summary>
	public	virtual IEnumerator EjectShell () {
		
		GameObject ejectedShell = null;
		
		switch (ejectShellReference) {
		case 1: ejectedShell = ejectShell1; break;
		case 2: ejectedShell = ejectShell2; break;
		case 3: ejectedShell = ejectShell3; break;
		case 4: ejectedShell = ejectShell4; break;
		case 5: ejectedShell = ejectShell5; break;
		case 6: ejectedShell = ejectShell6; break;
		case 7: ejectedShell = ejectShell7; break;
		case 8: ejectedShell = ejectShell8; break;
		case 9: ejectedShell = ejectShell9; break;
		case 10: ejectedShell = ejectShell10; break;
		case 11: ejectedShell = ejectShell11; break;
		case 12: ejectedShell = ejectShell12; break;
		case 13: ejectedShell = ejectShell13; break;
		case 14: ejectedShell = ejectShell14; break;
		case 15: ejectedShell = ejectShell15; break;										
		case 16: ejectedShell = ejectShell16; break;
		case 17: ejectedShell = ejectShell17; break;
		case 18: ejectedShell = ejectShell18; break;
		}
		
		ejectedShell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f, 0));
		ejectedShell.active = true;
		
		ejectedShell.animation.Play("Eject");
		
		// The index wraps by modulo then increment: 18 % 18 = 0, then +1 gives 1, while 5 % 18 = 5
		// gives 6.
		ejectShellReference %= 18;
		ejectShellReference += 1;
		
		int spinSpeed = 0;
		// Random.Range with ints excludes the maximum, so in slow motion spinSpeed is 0 or 1 at
		// random.
		if (isSlowMo)
			spinSpeed = Random.Range(0, 2);
		StartCoroutine(ShellSpin(ejectedShell, spinSpeed));
		
		// Random.Range(0, 6) gives 0 to 5, and dividing by 10 gives 0 to 0.5, so the landing sound
		// comes 0.5 to 1.0 s after ejection.
		float waitTime = Random.Range(0, 6);
		waitTime /= (10);
		yield return new WaitForSeconds(0.5f + waitTime);
		
		// Stop before Play restarts a pooled source that may still be sounding, and the index
		// wraps to 0 at the array length.
		shellSoundMaker[shellSoundEmitter].Stop();
		shellSoundMaker[shellSoundEmitter].Play();
		shellSoundEmitter ++;
		if (shellSoundEmitter == shellSoundMaker.Length)
			shellSoundEmitter = 0;
	}
	
	/// <summary>
	/// Steps the texture offset across a grid of cells 0.125 wide and 0.0625 tall, eight columns by
	/// eight rows, one cell per animationFrameTime. The first pass visits every column, 64 frames,
	/// or every other column when fast is 1, 32 frames. The second pass always takes every other
	/// column, 32 frames. A third such pass runs only when zoomed out and fast is 1.
	/// </summary>
	public	virtual IEnumerator ShellSpin (GameObject shell, int fast) {

		yield return new WaitForSeconds(0.02f);
				
		Renderer shellTemp = shell.renderer;
		float j = 0;
		float i;
		
		while (j < 8) {
			i = 0;
			while (i < 8) {
				shellTemp.material.SetTextureOffset("_MainTex", new Vector2 (0.125f * i, j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i = i + 1 + fast;
			}
			j += 1;
		}
		
		j = 0;
					
		while (j < 8) {
			i = 0;
			while (i < 8) {
				shellTemp.material.SetTextureOffset("_MainTex", new Vector2 (0.125f * i, j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i += 2;
			}
			j += 1;
		}
			
		if (zoomedOut) {
			if (fast == 1) {
				j = 0;
							
				while (j < 8) {
					i = 0;
					while (i < 8) {
						shellTemp.material.SetTextureOffset("_MainTex", new Vector2 (0.125f * i, j * -0.0625f));
						yield return new WaitForSeconds(animationFrameTime);
						i += 2;
					}
					j += 1;
				}
			}
		}
	}
	
	/// <summary>
	/// Maps the count to one texture per value, and counts outside 0 to 30 leave the indicator
	/// unchanged. In unlimited mode a count of 1 shows the 1-round texture and resets ammo to 30,
	/// and the indicator shows the new count on the next UpdateClip.
	/// </summary>
	public	virtual void UpdateClip () {
		switch (ammo) {
		case 0: clipIndicator.texture = ammo0; 	break;
		case 1: 
		clipIndicator.texture = ammo1;
		if (unlimitedAmmo)
			ammo = 30;

		break;
		case 2: clipIndicator.texture = ammo2; 	break;
		case 3: clipIndicator.texture = ammo3; 	break;
		case 4: clipIndicator.texture = ammo4; 	break;
		case 5: clipIndicator.texture = ammo5; 	break;
		case 6: clipIndicator.texture = ammo6; 	break;
		case 7: clipIndicator.texture = ammo7; 	break;
		case 8: clipIndicator.texture = ammo8; 	break;
		case 9: clipIndicator.texture = ammo9; 	break;
		case 10: clipIndicator.texture =  ammo10; break;
		case 11: clipIndicator.texture =  ammo11; break;
		case 12: clipIndicator.texture =  ammo12; break;
		case 13: clipIndicator.texture =  ammo13; break;
		case 14: clipIndicator.texture =  ammo14; break;
		case 15: clipIndicator.texture =  ammo15; break;
		case 16: clipIndicator.texture =  ammo16; break;
		case 17: clipIndicator.texture =  ammo17; break;
		case 18: clipIndicator.texture =  ammo18; break;
		case 19: clipIndicator.texture =  ammo19; break;
		case 20: clipIndicator.texture =  ammo20; break;				
		case 21: clipIndicator.texture =  ammo21; break;
		case 22: clipIndicator.texture =  ammo22; break;
		case 23: clipIndicator.texture =  ammo23; break;
		case 24: clipIndicator.texture =  ammo24; break;
		case 25: clipIndicator.texture =  ammo25; break;
		case 26: clipIndicator.texture =  ammo26; break;
		case 27: clipIndicator.texture =  ammo27; break;				
		case 28: clipIndicator.texture =  ammo28; break;
		case 29: clipIndicator.texture =  ammo29; break;
		case 30: clipIndicator.texture =  ammo30; break;
		}
	}
	
	/// <summary>
	/// Unsilenced shots restart the muzzle flash at animation frame 0 and play the next pooled
	/// source in turn. Silenced shots use PlayOneShot on this object's own audio source instead.
	/// </summary>
	public	virtual void Flash () {
		if (!silenced){
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			soundMaker[soundEmitter].Stop();
			soundMaker[soundEmitter].Play();
			soundEmitter ++;
			if (soundEmitter == soundMaker.Length)
				soundEmitter = 0;
		}else {
			audio.PlayOneShot(silencedGunShot);
		}

	}
	
	/// <summary>
	/// Uses a pool of six live-round objects and is started by CockWeapon when the slide is racked
	/// with a round chambered. It wraps 6 to 1 like the shell index and plays the full-round sound
	/// after the same 0.5 to 1.0 s delay.
	/// </summary>
	public	virtual IEnumerator EjectBullet () {
		GameObject ejectedBullet = null;

		switch (ejectBulletReference) {
			case 1: ejectedBullet = ejectBullet1; break;
			case 2: ejectedBullet = ejectBullet2; break;
			case 3: ejectedBullet = ejectBullet3; break;
			case 4: ejectedBullet = ejectBullet4; break;
			case 5: ejectedBullet = ejectBullet5; break;
			case 6: ejectedBullet = ejectBullet6; break;
		}
		
		ejectedBullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, 0.5f));
		ejectedBullet.active = true;
		
		ejectedBullet.animation.Play("Eject");
		
		
		ejectBulletReference %= 6;
		ejectBulletReference += 1;
		
		int spinSpeed = 0;
		if (isSlowMo)
			spinSpeed = Random.Range(0, 2);
		
		StartCoroutine(BulletSpin(ejectedBullet, spinSpeed));
		
		float waitTime = Random.Range(0, 6);
		waitTime /= (10);
		
		yield return new WaitForSeconds(0.5f + waitTime);
		audio.PlayOneShot(shellFull);
	}
	
	/// <summary>
	/// Same pass structure and frame counts as ShellSpin, including the extra zoomed-out pass when
	/// fast is 1.
	/// </summary>
	public	virtual IEnumerator BulletSpin(GameObject bullet, int fast) {
		
		yield return new WaitForSeconds(0.02f);
		
		float j = 0;
		float i;
		
		while (j < 8) {
			i = 0;
			while (i < 8) {
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2 (0.125f * i, 0.5f + j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i = i + 1 + fast;
			}
			j += 1;
		}
		
		j = 0;
		
		while (j < 8) {
			i = 0;
			while (i < 8) {
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2 (0.125f * i, 0.5f + j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i += 2;
			}
			j += 1;
		}
		
		if (zoomedOut) {
			if (fast == 1) {
				j = 0;
				
				while (j < 8) {
					i = 0;
					while (i < 8) {
						bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2 (0.125f * i, j * -0.0625f));
						yield return new WaitForSeconds(animationFrameTime);
						i += 2;
					}
					j += 1;
				}
			}
		}
		
	}
	
	
	/// <summary>
	/// In scaled time, isFiring is set for the first 0.2 s and slideHold for 0.7 s in total. While
	/// slideHold is set, Update skips SlideTouch.
	/// </summary>
	public	virtual IEnumerator triggerHold () {
		isFiring = true;
		slideHold = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
		yield return new WaitForSeconds(0.5f);
		slideHold = false;
	}
	
	public	virtual void CheckSlide () {
	
	}
	
	/// <summary>
	/// Swaps the main texture on all six gun parts together. The zoomed-out view uses filtered512
	/// and other views use the unfiltered texture.
	/// </summary>
	public	virtual void SetFilteredTexture (Texture2D newTexture) {
		gunFront.renderer.material.SetTexture("_MainTex", newTexture);
		gunBack.renderer.material.SetTexture("_MainTex", newTexture);
		slide.renderer.material.SetTexture("_MainTex", newTexture);
		trigger.renderer.material.SetTexture("_MainTex", newTexture);
		innerBarrel.renderer.material.SetTexture("_MainTex", newTexture);
		clipFull.renderer.material.SetTexture("_MainTex", newTexture);
	}
	
	/// <summary>
	/// Called each frame a touch is held outside settings. It raycasts the current pointer out to 5
	/// units and handles two drags: the slide, and the trigger while zoomed in.
	/// </summary>
	public	virtual void SlideTouch () {
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast (ray, out hit, 5)){
			if (hit.collider.name == "SlideControl" && !movingToOtherSide){
				cameraControlScript.SetNavigate(false);
				// The first hit of a drag records its x as the reference and hides the fire-mode
				// collider so the drag cannot hit it. Update clears the flag and restores the
				// collider on release.
				if (!slideOffsetCalc){
					slideOffset = hit.point.x;
					slideOffsetCalc = true;
					fireModeCollider.active = false;
				}
				
				// Moving more than 0.05 units toward negative x cocks the weapon. For example, a
				// start of 0.30 and a hit at 0.24, below 0.25, starts CockWeapon. slideCocking and
				// slideHeldBack prevent repeats until release.
				if (hit.point.x >= (slideOffset - 0.05f)){
				}else{
					if (!slideCocking && !slideHeldBack)
						StartCoroutine(CockWeapon());
				}
				userSliding = true;
				gunBody.animation.wrapMode = WrapMode.Once;
				
			}
			if (hit.collider.name == "TriggerControl" && zoomedIn){
				cameraControlScript.SetNavigate(false);
				if (!triggerOffsetCalc){
					triggerOffset = hit.point.x;
					triggerOffsetCalc = true;
				}
				
				// The trigger follows half the finger movement from its world rest x. With a rest
				// of 0, a start at 1.00 and the finger at 0.96 give -0.02.
				triggerCalc = triggerReturnPosition + (hit.point.x - triggerOffset)/2;
				// The trigger is drawn only inside the band from -0.051 up to its rest. The shot
				// fires the first time triggerCalc drops below -0.05, and triggerPulledBack keeps
				// that to once per touch. With a rest of 0, the finger must move just over 0.1
				// units.
				if (triggerCalc > -0.051f && triggerCalc < triggerReturnPosition){
					Vector3 tempTriggerPosition = trigger.transform.position;
					tempTriggerPosition.x = triggerCalc;
					trigger.transform.position = tempTriggerPosition;
				}
				if(triggerCalc < -0.05f && !triggerPulledBack && !safetyOn){
					triggerPulledBack = true;	//set to false on touch release
					triggerHeldDown = true;
					
					if (!autoFireHold)
						currentTapReference = triggerTapReference;
					
					if (!isBusy) {
						if (chambered) {
							PrepFireGun ();
							if (unlimitedAmmo && needsBump) {
								chambered = false;
							}
						}else {		//empty
							audio.PlayOneShot(emptyClick);
						}
					}
					
				}
				triggerSliding = true;
				gunBody.animation.wrapMode = WrapMode.Once;
			}
		}
	}
	
	/// <summary>
	/// Racks the slide over five frames. On the normal side it moves 0.1 units per frame, reaching
	/// +0.5 from rest. On the other side it steps through the slide0 to slide5 meshes. A round
	/// already chambered is ejected as a live bullet, and then, if the magazine has rounds, one is
	/// taken and chambered: ammo 30 with nothing chambered becomes 29 with chambered true.
	/// </summary>
	public	virtual IEnumerator CockWeapon () {
		slideCocking = true;
		slideHeldBack = true;
		audio.PlayOneShot(pullBack);

		gunBody.animation.wrapMode = WrapMode.Once;
		
		
		
		if (viewNormal){
			Vector3 tempSlidePosition = slide.transform.localPosition;
			tempSlidePosition.x = slideReturnPosition + 0.1f;
			slide.transform.localPosition = tempSlidePosition;
			yield return null;
			tempSlidePosition = slide.transform.localPosition;
			tempSlidePosition.x = slideReturnPosition + 0.2f;
			slide.transform.localPosition = tempSlidePosition;
			yield return null;
			tempSlidePosition = slide.transform.localPosition;
			tempSlidePosition.x = slideReturnPosition + 0.3f;
			slide.transform.localPosition = tempSlidePosition;
			yield return null;
			tempSlidePosition = slide.transform.localPosition;
			tempSlidePosition.x = slideReturnPosition + 0.4f;
			slide.transform.localPosition = tempSlidePosition;
			yield return null;
			tempSlidePosition = slide.transform.localPosition;
			tempSlidePosition.x = slideReturnPosition + 0.5f;
			slide.transform.localPosition = tempSlidePosition;
		}else {
			yield return null;
			slide0.renderer.enabled = false;
			slide1.renderer.enabled = true;
			yield return null;
			slide1.renderer.enabled = false;
			slide2.renderer.enabled = true;
			yield return null;
			slide2.renderer.enabled = false;
			slide3.renderer.enabled = true;
			yield return null;
			slide3.renderer.enabled = false;
			slide4.renderer.enabled = true;	
			yield return null;
			slide4.renderer.enabled = false;
			slide5.renderer.enabled = true;	
		}

		
		// hammerSoundHasTriggered is set once the slide reaches the back, and the auto and burst
		// paths clear it when they find nothing chambered.
		slideCocking = false;
		hammerSoundHasTriggered = true;
		
		if (chambered)
			StartCoroutine(EjectBullet());
			
		if (ammo > 0){
			chambered = true;
			ammo -= 1;
			UpdateClip();
						
			TutorialStep(2);
			
		}
	}
	
	/// <summary>
	/// Returns the slide over five frames through +0.5, 0.4, 0.3, 0.15 and 0, or back through the
	/// meshes on the other side, chosen by viewNormal at release time. It then moves the tutorial
	/// to step 3.
	/// </summary>
	public	virtual IEnumerator CockRelease () {
		slideHeldBack = false;
		audio.PlayOneShot(letGo);
		
		if (viewNormal){
			Vector3 tempSlidePosition = slide.transform.localPosition;
			tempSlidePosition.x = slideReturnPosition + 0.5f;
			slide.transform.localPosition = tempSlidePosition;
			yield return null;
			tempSlidePosition = slide.transform.localPosition;
			tempSlidePosition.x = slideReturnPosition + 0.4f;
			slide.transform.localPosition = tempSlidePosition;
			yield return null;
			tempSlidePosition = slide.transform.localPosition;
			tempSlidePosition.x = slideReturnPosition + 0.3f;
			slide.transform.localPosition = tempSlidePosition;
			yield return null;
			tempSlidePosition = slide.transform.localPosition;
			tempSlidePosition.x = slideReturnPosition + 0.15f;
			slide.transform.localPosition = tempSlidePosition;
			yield return null;
			tempSlidePosition = slide.transform.localPosition;
			tempSlidePosition.x = slideReturnPosition;
			slide.transform.localPosition = tempSlidePosition;
		}else {
			yield return null;
			slide5.renderer.enabled = false;
			slide4.renderer.enabled = true;
			yield return null;
			slide4.renderer.enabled = false;
			slide3.renderer.enabled = true;
			yield return null;
			slide3.renderer.enabled = false;
			slide2.renderer.enabled = true;
			yield return null;
			slide2.renderer.enabled = false;
			slide1.renderer.enabled = true;
			yield return null;
			slide1.renderer.enabled = false;
			slide0.renderer.enabled = true;	
		}

		
		TutorialStep(3);
	}
	
	/// <summary>
	/// Stores the step and shows its page. Step 1 places the arrow at a start point for the current
	/// side, sets its x scale to 0 or -0.2, and starts AnimateArrow only while the tutorial is on.
	/// Step 3 re-arms firstBulletFired and places the trigger hint for the current side. The other
	/// steps hide both hints and move the arrow to x 0.5. Values outside 1 to 5 only update
	/// tutorialStep.
	/// </summary>
	public virtual void TutorialStep (int newStep) {
		tutorialStep = newStep;
		
		switch (tutorialStep) {
			
			case 1:			
				tutorialStep = 1;
				tutorialText.texture = tutorialStep1;
				if (viewNormal) {
					arrowDestination = 0.53f;
					TutorialArrow.transform.position = new Vector3(0.793f, 0.63f, 1);
					Vector3 tempArrowScale = TutorialArrow.transform.localScale;
					tempArrowScale.x = 0;
					TutorialArrow.transform.localScale = tempArrowScale;
				}else {
					arrowDestination = 0.4f;
					TutorialArrow.transform.position = new Vector3(0.136f, 0.639f, 1);
					Vector3 tempArrowScale = TutorialArrow.transform.localScale;
					tempArrowScale.x = -0.2f;
					TutorialArrow.transform.localScale = tempArrowScale;
				}
				
				TutorialTrigger.enabled = false;
				if(isTutorialOn)
					StartCoroutine(AnimateArrow());
			break;
			
			case 2:
			{
				tutorialStep = 2;
				tutorialText.texture = tutorialStep2;
				TutorialArrow.enabled = false;
				Vector3 tempArrowPosition = TutorialArrow.transform.position;
				tempArrowPosition.x = 0.5f;
				TutorialArrow.transform.position = tempArrowPosition;
				TutorialTrigger.enabled = false;
			}
			break;
			
			case 3:
			{
				tutorialStep = 3;
				firstBulletFired = false;
				tutorialText.texture = tutorialStep3;
				TutorialArrow.enabled = false;
				
				Vector3 tempArrowPosition = TutorialArrow.transform.position;
				tempArrowPosition.x = 0.5f;
				TutorialArrow.transform.position = tempArrowPosition;
				
				if (viewNormal)
					TutorialTrigger.transform.position = new Vector3(0.488f, 0.633f, 0);
				else
					TutorialTrigger.transform.position = new Vector3(0.519f, 0.633f, 0);
								
				if(isTutorialOn)
					TutorialTrigger.enabled = true;
			}
			break;
			
			case 4:
			{
				tutorialStep = 4;
				tutorialText.texture = tutorialStep4;
				TutorialArrow.enabled = false;
				Vector3 tempArrowPosition = TutorialArrow.transform.position;
				tempArrowPosition.x = 0.5f;
				TutorialArrow.transform.position = tempArrowPosition;
				TutorialTrigger.enabled = false;
			}
			break;
			
			case 5:
			{
				tutorialStep = 5;
				tutorialText.texture = tutorialStep5;
				TutorialArrow.enabled = false;
				Vector3 tempArrowPosition = TutorialArrow.transform.position;
				tempArrowPosition.x = 0.5f;
				TutorialArrow.transform.position = tempArrowPosition;
				TutorialTrigger.enabled = false;
			}
			break;
		}
	}
	
	/// <summary>
	/// Lowers the hint alpha from 0.5 by 0.025 per frame, about 20 frames. It then hides the hint
	/// and restores alpha 0.5 so the next showing starts at that level.
	/// </summary>
	public	virtual IEnumerator TriggerFade () {
		float tempVar = 0.5f;
		while (tempVar > 0) {
			Color tempColor = TutorialTrigger.color;
			tempColor.a = tempVar;
			TutorialTrigger.color = tempColor;
			yield return null;
			tempVar -= 0.025f;
		}
		
		TutorialTrigger.enabled = false;
		Color resetColor = TutorialTrigger.color;
		resetColor.a = 0.5f;
		TutorialTrigger.color = resetColor;
	}
	
	/// <summary>
	/// Looks up the camera control and muzzle animation scripts on their objects and hides the
	/// muzzle flash until Flash shows it.
	/// </summary>
	public virtual void Main () {
		cameraControlScript = mainCamera.GetComponent(typeof(SuperVCameraControl)) as SuperVCameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
	
}
