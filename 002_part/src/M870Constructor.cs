/*
 * Drives an interactive pump-action shotgun model in a Unity scene, turning taps, held drags and
 * device shakes into pumping, firing, reloading, stock and view changes, with a settings panel and
 * a stepwise tutorial overlay. Update sends each tap to hit-test checks: GUITexture rectangles, or
 * 5-unit raycasts against named colliders. It also restarts SlideTouch on every frame a finger is
 * held, while FixedUpdate feeds shakes into the same pump and fire routines. Gun state lives in
 * shared flags (cockPosition1/2, chambered, spentRound, ammo, isBusy, isFiring). Coroutine waits
 * use scaled time and are divided or multiplied by slowMoFactor.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class M870Constructor : MonoBehaviour
{
    public GameObject gunBody;
    public GameObject slide;
    public GameObject trigger;
    public GameObject chamber;
    public GameObject stock;
    public GameObject newMuzzleFlash;
    public ParticleEmitter chamberSmoke;
    public ParticleEmitter chamberPuff;
    public ParticleEmitter muzzleSmoke;
    public ParticleAnimator muzzleSmokeAnimator;
    public GameObject slideOtherSide;
    public GameObject gunBack;
    public GameObject shellHolder;
    public GameObject blueShellStored1;
    public GameObject blueShellStored2;
    public GameObject blueShellStored3;
    public GameObject blueShellStored4;
    public GameObject blueShellLoad1;
    public GameObject blueShellLoad2;
    public GameObject blueShellLoad3;
    public GameObject blueShellLoad4;
    public GameObject blueShellLoadControl;
    public GUITexture tutorialText;
    public Texture2D tutorialStep1;
    public Texture2D tutorialStep2;
    public Texture2D tutorialStep3;
    public Texture2D tutorialStep4;
    public Texture2D tutorialStep5;
    public GUITexture TutorialArrow;
    public GUITexture TutorialTrigger;
    /// <summary>
    /// Current tutorial stage as handled by TutorialStep: 1 and 2 show the sliding pump arrow, 3
    /// the trigger hint and 4 hides both.
    /// </summary>
    public int tutorialStep = 1;
    public bool isTutorialOn = false;
    public bool arrowAnimating = false;
    public bool arrow2Animating = false;
    public float arrowDestination;
    public bool firstBulletFired = false;
    public Camera mainCamera;
    private Vector3 fingerPos;
    /// <summary>
    /// Stays false until the first mouse or touch release in the scene, and every input branch in
    /// Update checks it, so the first press-and-release only arms input and triggers nothing.
    /// </summary>
    public bool firstTouch = false;

	/// <summary>
	/// Unity calls this with true when the app is paused and false when it resumes. Pausing ends
	/// the Flurry session with a 120000 ms (two minute) continuation window, and resuming starts a
	/// session again.
	/// </summary>
	public void OnApplicationPause (bool paused)
  	{
        bool _running = true;
   			if(paused == _running){
        	 		FlurryAndroid.setContinueSessionMillis(120000L);
     				FlurryAndroid.onEndSession();
   				}else{
     				   FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
   				}
   }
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
    public GameObject slowMoGUI;
    public Texture2D slowMo2DTexture;
    public Texture2D fastMo2DTexture;
    public GameObject unlimitedAmmoGUI;
    public Texture2D unlimitedAmmoTexture;
    public Texture2D limitedAmmoTexture;
    public GameObject thumbstickControlGUI;
    public Texture2D regularControlTexture;
    public Texture2D invertedControlTexture;
    public GUITexture statusGUI;
    public Texture2D statusEmptyTexture;
    public Texture2D statusHalfTexture;
    public Texture2D statusFullTexture;
    public Transform cameraTransform;
    public GUITexture clipIndicator;
    public Texture2D ammoBump;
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
    public AudioClip pullBack;
    public AudioClip letGo;
    public AudioClip emptyClick;
    public AudioClip shellEmpty;
    public AudioClip shellFull;
    public AudioClip reload1;
    public AudioClip reload2;
    public AudioClip reload3;
    public AudioClip menuSound1;
    public AudioClip menuSound2;
    public AudioClip switchSound;
    public AudioClip loadSound;
    public AudioClip sideLoadSound;
    /// <summary>
    /// True only during the 0.02 s after a stock animation starts, so the per-frame SlideTouch
    /// calls cannot start an extend and a retract back to back.
    /// </summary>
    public bool stockMoving = false;
    public bool stockTouched = false;
    public bool stockExtended = false;
    public bool isSettingsMenu = false;
    public bool isSwiping = false;
    public bool isFiring = false;
    /// <summary>
    /// Shared lock. Reload coroutines hold it for their whole animation and ToggleSettings holds it
    /// for one frame; button firing, trigger firing, shake firing and the settings button all
    /// refuse to start while it is true.
    /// </summary>
    public bool isBusy = false;
    public bool userSliding = false;
    public bool triggerSliding = false;
    /// <summary>
    /// Pump state. Start sets cockPosition2, the only state in which firing is allowed; CockPart1
    /// moves to cockPosition1 and CockPart2 moves back, and each sets one flag and clears the
    /// other.
    /// </summary>
    public bool cockPosition1 = false;
    public bool cockPosition2 = false;
    /// <summary>
    /// Set by SlideTouch just before it starts CockPart1 or CockPart2 and cleared by that
    /// coroutine, so a drag held over many frames starts each pump half once.
    /// </summary>
    public bool busyCockingPart1 = false;
    public bool busyCockingPart2 = false;
    /// <summary>
    /// True once CockPart2 has fed a round from a non-empty tube; firing needs it together with
    /// cockPosition2, and FireGun clears it.
    /// </summary>
    public bool chambered = false;
    public bool unlimitedAmmo = false;
    public bool regularThumbstick = false;
    public bool triggerPulledBack = false;
    public bool lightsOn = false;
    /// <summary>
    /// Set when a shake triggers an action and cleared 0.1 s later by ShakeHold; within one
    /// FixedUpdate it stops the later shake checks once an earlier one has run.
    /// </summary>
    public bool justShook = false;
    /// <summary>
    /// Set by FireGun so the next CockPart1 ejects a spent case and puffs chamber smoke; CockPart2
    /// clears it.
    /// </summary>
    public bool spentRound = false;
    public bool movingToOtherSide = false;
    public bool zooming = false;
    public bool zoomedIn = false;
    public bool isSlowMo = false;
    /// <summary>
    /// True for the regular view and false after ToggleOtherSide turns the camera; tutorial
    /// positions, stock offsets and blue-shell visibility are all chosen by it.
    /// </summary>
    public bool viewNormal = true;
    public bool slideOffsetCalc = false;
    public bool triggerOffsetCalc = false;
    /// <summary>
    /// Z offset from originalCameraPosition that Update eases the camera toward: 0 on the near
    /// side, -0.355 there with the stock extended, 3.5 or 3.72 on the far side, and 1.72 midway
    /// through a turn.
    /// </summary>
    public float viewDifferentOffset;
    /// <summary>
    /// Y offset eased the same way; it is 0.175 only during the first phase of ToggleOtherSide and
    /// 0 otherwise.
    /// </summary>
    public float viewHeightJumpOffset;
    public float stockCalc;
    public float stockTouchPosition;
    public bool hammerSoundHasTriggered = false;
    /// <summary>
    /// Rounds in the tube, drawn by UpdateClip for 0 to 7. CockPart2 moves one into the chamber and
    /// Reload adds one. With unlimited ammo UpdateClip briefly sets it to 8.
    /// </summary>
    public int ammo = 7;
    /// <summary>
    /// Cycles 1 to 4 to pick which of the four spent-case or live-round objects ejects next;
    /// EjectSpent and EjectBullet advance the same counter.
    /// </summary>
    public int ammoReference = 1;
    /// <summary>
    /// Cycles 1 to 5 to pick which shellLoad object animates the next reload, so back-to-back
    /// reloads animate different objects.
    /// </summary>
    public int reloadReference = 1;
    /// <summary>
    /// When true, the reload control calls Bump and clears this flag instead of starting Reload.
    /// </summary>
    public bool needsBump = false;
    public int zoomDirection = 0;
    public float cockVector;
    public float originalHitPoint;
    public int ejectShellReference = 1;
    public int ejectBulletReference = 1;
    public int waitTime;
    /// <summary>
    /// Selects the BumpToplock animation over Bump.
    /// </summary>
    public bool topLock = false;
    /// <summary>
    /// True during the first 0.4 s (0.3 s for a blue shell) of a load; a Reload call for a tube
    /// that is not full adds nothing while it is set.
    /// </summary>
    public bool loadingDelay = false;
    /// <summary>
    /// Blue shells queued by LoadBlueShell. Reload consumes one per call, but only when the tube
    /// already holds 7.
    /// </summary>
    public int blueShellsToLoad = 0;
    public bool blueShellSliding;
    public float slideOffset;
    public float slideCalc;
    public float slideReturnPosition;
    public float blueShellOffset;
    public float blueShellCalc;
    public bool blueShellCalculated;
    public float triggerOffset;
    public float triggerCalc;
    public float triggerReturnPosition;
    public bool blueShellLoading = false;
    /// <summary>
    /// 1 normally and 0.25 in slow motion, always equal to the Time.timeScale that SlowMo sets;
    /// waits are multiplied by it and easing rates divided by it.
    /// </summary>
    public float slowMoFactor;
    public float inputAcceleration;
    /// <summary>
    /// Low-pass filtered accelerometer axes that FixedUpdate uses as the resting baseline for shake
    /// detection.
    /// </summary>
    public float myAccelerometer1;
    public float myAccelerometer2;
    public float myAccelerometer3;
    /// <summary>
    /// Time of the last shake over the threshold, used to space shake triggers at least 0.5 s
    /// apart.
    /// </summary>
    public float lastTime = 0f;
    public float topLockOffset;
    public float ammoTextureOffset;
    /// <summary>
    /// Delay between frames of the shell spin animations, set by SlowMo to 0.016 or 0.01 scaled
    /// seconds.
    /// </summary>
    public float animationFrameTime;
    public float blueShellReturnPosition1;
    public float blueShellReturnPosition2;
    public float blueShellReturnPosition3;
    public float blueShellReturnPosition4;
    /// <summary>
    /// One boxed int per side-saddle slot: 1 means a stored blue shell is there and SlideTouch may
    /// drag it, 0 means the slot is empty and Reload's blue branch may fill it. Reads use
    /// object.Equals because the elements are objects.
    /// </summary>
    public UnityScript.Lang.Array blueShellStatusArray = new UnityScript.Lang.Array(new object[] { 1, 1, 1, 1 });
    /// <summary>
    /// Slot index 0 to 3 of the blue shell being dragged, chosen on the first frame of a drag by
    /// SlideTouch.
    /// </summary>
    public int currentBlueShell;
    public Vector3 originalCameraPosition;
    public M870CameraControl cameraControlScript;
    public AnimatedTextureUV newMuzzleAnimationScript;
    public float speed = 5.0f;
    public Vector3 swipeVector = Vector3.zero;
    public float deceleration = 0.8f;
    public GameObject bullet1;
    public GameObject bullet2;
    public GameObject bullet3;
    public GameObject bullet4;
    public GameObject spent1;
    public GameObject spent2;
    public GameObject spent3;
    public GameObject spent4;
    public GameObject shellLoad1;
    public GameObject shellLoad2;
    public GameObject shellLoad3;
    public GameObject shellLoad4;
    public GameObject shellLoad5;
	
	/// <summary>
	/// Looks up the GUI objects by hierarchy path and loads the button textures from Resources,
	/// overwriting whatever the inspector held for these fields. A path that no longer matches
	/// leaves the field null, and the later HitTest on it then fails.
	/// </summary>
	public void  Awake (){
		
		otherSideGUI = GameObject.Find("GUITextures/GUITexture-OtherSide");
		topMenuGUI = GameObject.Find("GUITextures/GUITexture-SettingsOptions");
		GUISettingsButton = GameObject.Find("GUITextures/GUITexture-SettingsButton");
		GUIFireButton = GameObject.Find("GUITextures/GUITexture-FireButton");
		GUIZoomButton = GameObject.Find("GUITextures/GUITexture-ZoomButton");
		GUITutorialButton = GameObject.Find("GUITextures/GUITexture-TutorialButton");
		settingsMenuGUI = GameObject.Find("GUITextures/GUITexture-SettingsPanel");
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
	/// Puts the scene in its starting state: landscape orientation, pump forward and empty chamber,
	/// a full tube of 7, settings widgets hidden, normal time, and the saved thumbstick direction
	/// restored.
	/// </summary>
	public void  Start (){  
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		cockPosition2 = true;
		cockPosition1 = false;
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		ammo = 7;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		gunBody.animation.wrapMode = WrapMode.ClampForever;
		// The slide's resting x is sampled after a short delay by cacheReturnPosition, not here.
		StartCoroutine(cacheReturnPosition());
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		
		// PlayerPrefs.GetFloat returns 0 for a key never saved, so a fresh install falls into the
		// regular branch; only a stored -1 (written by SetThumbstick) gives the inverted
		// direction.
		float thumbstickValue = PlayerPrefs.GetFloat("thumbstickDirection");
		if(thumbstickValue == -1){
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
			regularThumbstick = false;
		}else{
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
			regularThumbstick = true;
		}
			
		// Starting UV offsets for the shell sprite atlases; the spin coroutines later step these
		// offsets in 0.125 increments.
		spent1.renderer.material.SetTextureOffset("_MainTex", new Vector2 (0.0625f, 0));
		spent2.renderer.material.SetTextureOffset("_MainTex", new Vector2 (0.0625f, 0));
		spent3.renderer.material.SetTextureOffset("_MainTex", new Vector2 (0.0625f, 0));
		spent4.renderer.material.SetTextureOffset("_MainTex", new Vector2 (0.0625f, 0));
		bullet1.renderer.material.SetTextureOffset("_MainTex", new Vector2 (0.0625f, -0.125f));
		bullet2.renderer.material.SetTextureOffset("_MainTex", new Vector2 (0.0625f, -0.125f));
		bullet3.renderer.material.SetTextureOffset("_MainTex", new Vector2 (0.0625f, -0.125f));
		bullet4.renderer.material.SetTextureOffset("_MainTex", new Vector2 (0.0625f, -0.125f));
		// Time.timeScale is global and carries across scene loads, so it is reset along with
		// slowMoFactor to keep the two equal.
		Time.timeScale = 1.0f;
		slowMoFactor = 1.0f;
		// Parenting the effects to gunBody makes them follow the gun's animated transform.
		newMuzzleFlash.transform.parent = gunBody.transform;
		muzzleSmoke.transform.parent = gunBody.transform;
		chamberSmoke.transform.parent = gunBody.transform;
		chamberPuff.transform.parent = gunBody.transform;
	}
	
	/// <summary>
	/// Caches the camera-control and muzzle-flash animation components and hides the flash. SlowMo,
	/// Zoom, Flash and most input handlers dereference these two references.
	/// </summary>
	public void Main () {
		cameraControlScript = mainCamera.GetComponent(typeof(M870CameraControl)) as M870CameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}

	/// <summary>
	/// Waits 0.2 scaled seconds before sampling the slide's world x; the trigger's return position
	/// is a fixed constant and is not sampled.
	/// </summary>
	public IEnumerator cacheReturnPosition (){
		yield return new WaitForSeconds(0.2f);
		slideReturnPosition = slide.transform.position.x;
		triggerReturnPosition = -0.1351616f;
	}
	
	/// <summary>
	/// Detects a shake by keeping an exponential average of each axis (10% new sample, 90% old) and
	/// measuring how far the raw reading jumps from it. For example, with the x average at 0 and a
	/// reading of 3.0, the average becomes 0.3 and the jump is 2.7, above the 2.2 threshold. A
	/// shake then runs the first one that applies: pull the pump back, push it forward, or fire.
	/// </summary>
	public void  FixedUpdate (){
    	myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
    	myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
    	myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
    	
    	// Raw minus average keeps only the sudden part of the motion, so gravity and a steady tilt
    	// cancel out.
    	float deltaX = Input.acceleration.x - myAccelerometer1;
    	float deltaY = Input.acceleration.y - myAccelerometer2;
    	float deltaZ = Input.acceleration.z - myAccelerometer3;
    	
    	float accelerationMagnitude = Mathf.Sqrt (deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);

		// lastTime is stamped even when no action ran, so a shake that was rejected still starts
		// the 0.5 s gap.
		if (accelerationMagnitude >= 2.2f && Time.time > lastTime + 0.5f) {
			if(cockPosition2 && busyCockingPart1 == false && justShook == false && chambered == false){
				justShook=true;
				StartCoroutine(ShakeHold());
				StartCoroutine(CockPart1());
			}
			
			if(cockPosition1 && busyCockingPart2 == false && justShook == false){
				justShook = true;
				StartCoroutine(ShakeHold());
				StartCoroutine(CockPart2());
			}
			
			// Reached only if neither pump branch set justShook. FireFromButton plays the empty
			// click when the gun is not chambered with the pump forward.
			if(isFiring == false && isBusy == false && justShook == false){
					justShook=true;
					StartCoroutine(ShakeHold());
					FireFromButton();
			}
			
			lastTime=Time.time;
		}
	}

	/// <summary>
	/// Clears justShook after 0.1 scaled seconds; this is shorter than the 0.5 s lastTime gap, so
	/// lastTime is what spaces repeated shakes.
	/// </summary>
	public IEnumerator ShakeHold (){
		yield return new WaitForSeconds(0.1f);
		justShook = false;
	}

	/// <summary>
	/// Eases the camera toward its current target, then handles the back and menu keys and routes
	/// presses, releases and holds to the check methods.
	/// </summary>
	public void  Update (){
		if(zoomedIn == false){
			// Unzoomed, the whole position eases toward the base position plus both offsets.
			// Time.deltaTime is already scaled by Time.timeScale, so dividing by slowMoFactor
			// keeps the real-time speed: at 60 fps, normal 0.0167*25 ≈ 0.42, and slow
			// 0.0042*25/0.25 ≈ 0.42.
			if(mainCamera.transform.position != originalCameraPosition + new Vector3(0,0,viewDifferentOffset)){
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime * 25/slowMoFactor);
			}
		}else{
			// Zoomed in, only z is eased and x and y are left as they are.
			if(mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset){
				float smoothTestZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25/slowMoFactor);
				Vector3 v3 = cameraTransform.position;
				v3.z = smoothTestZ;
				cameraTransform.position = v3;
			}
		}	
		
		// KeyCode.Escape is the Android back key. The time scale is reset because slow motion
		// would otherwise persist into the next scene. The target name is stored under LoadLevel
		// before switching to the Loading scene.
		if(Input.GetKeyUp(KeyCode.Escape) && firstTouch){
   			Time.timeScale = 1.0f;
   			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
   			Application.LoadLevel("Loading");
		}
		
		// The Android menu key toggles settings directly, without the isBusy and state checks that
		// CheckSettings applies.
		if(Input.GetKeyUp(KeyCode.Menu) && firstTouch){
   			audio.PlayOneShot(menuSound1);
   			StartCoroutine ( ToggleSettings() );
		}
		
		// fingerPos taken at the press is what every HitTest check uses. While the settings panel
		// is open only the panel checks run, so taps cannot fire, pump or zoom behind it.
		if (Input.GetMouseButtonDown (0) && firstTouch){
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			if(!isSettingsMenu){
			CheckTutorial();
			CheckOtherSide();
			CheckZoom();
			CheckSettings();
			CheckFireButton();
			CheckReloadButton();
			CheckLightSwitch();
			CheckColliders();
			}else{
			CheckSlowMo();
			CheckLimitedAmmo();
			CheckThumbstick();
			CheckCloseSettings();
			// Right after CheckCloseSettings closes the panel this cannot reopen it on the same
			// tap, because ToggleSettings keeps isBusy true until the next frame.
			CheckSettings();
			CheckBackToGunSelection();
			}
		}
		
			// On release the per-drag anchors are cleared so the next touch on the slide, stock or
			// a blue shell records fresh reference points; the very first release only sets
			// firstTouch.
			if (Input.GetMouseButtonUp (0)){
				if(firstTouch){
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				stockTouched = false;
				cameraControlScript.SetNavigate(true);
				originalHitPoint = 0;
				slideOffsetCalc = false;
				blueShellCalculated = false;
				}else{
				firstTouch = true;
				}
			}
			
			// SlideTouch is started anew every frame the finger is down. It yields only on the
			// stock path, so most calls finish within the frame.
			if (Input.GetMouseButton (0) && firstTouch){
				mouseX = (int)Input.mousePosition.x;
				mouseY = (int)Input.mousePosition.y;
				if(!isSettingsMenu){
				StartCoroutine(SlideTouch());
				}
			}
	}
	
	/// <summary>
	/// Resets the time scale and leaves for the gun selection scene through the Loading scene, like
	/// the back key, when the tap lands on the select-gun control.
	/// </summary>
	public void CheckBackToGunSelection () {
		if (GUIControlSelectGun.guiTexture.HitTest (fingerPos)) {
			Time.timeScale = 1.0f;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
   			Application.LoadLevel("Loading");
   		}
	}
	
	/// <summary>
	/// Stores GunSelection under LoadLevel, plays the menu sound and loads the Loading scene.
	/// </summary>
	public void Exit () {
		PlayerPrefs.SetString("LoadLevel", "GunSelection");
		audio.PlayOneShot(menuSound1);
   		Application.LoadLevel("Loading");
	}
	
	/// <summary>
	/// Taps on the zoom button while a zoom is still animating are logged and dropped, so zoomedIn
	/// and the field of view cannot be driven by two coroutines at once.
	/// </summary>
	public void  CheckZoom (){
		if(GUIZoomButton.guiTexture.HitTest(fingerPos)){
			if(zooming == false){
				StartCoroutine(Zoom());
 				cameraControlScript.SetNavigate(false);
 			}else{
 				Debug.Log("ignored Zoom Command");
 			}
		}
	}
	
	/// <summary>
	/// Toggles zoom by stepping the field of view one degree per wait, then snapping to the final
	/// value. Zooming in runs 18.2, 17.2 … 11.2 (eight steps) and ends at 9.175; zooming out runs 9
	/// to 17 (nine steps) and ends at 18.25. Each wait is 0.016*slowMoFactor scaled seconds; at
	/// time scale 0.25 that is 0.004 scaled, or 0.016 real, seconds, so the zoom takes the same
	/// wall time in slow motion.
	/// </summary>
	public IEnumerator Zoom (){
		if(zoomedIn){
		zooming = true;
		zoomedIn = false;
		GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
		for (float i = 9; i < 18; i += 1){
			 mainCamera.fieldOfView = i;
             yield return new WaitForSeconds(0.016f * slowMoFactor);
        }
        
        mainCamera.fieldOfView = 18.25f;
        zooming = false;
 		// The camera control is told about the new zoom state only after the field of view has
 		// finished changing.
 		cameraControlScript.SetZoom(false);
 		
		}else{	
				
		zooming = true;
		zoomedIn = true;
		// Zooming in hides the tutorial, and turning the tutorial on zooms out, so the two are
		// never active together.
		if(isTutorialOn){
		ToggleTutorialObjects();
		}
		GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
		for (float i = 18.2f; i > 10; i -= 1){
			 mainCamera.fieldOfView = i;
             yield return new WaitForSeconds(0.016f * slowMoFactor);
        }
        mainCamera.fieldOfView = 9.175f;
        zooming = false;
 		cameraControlScript.SetZoom(true);
 		}
	}
	
	public void  CheckSlowMo (){
		if(slowMoGUI.guiTexture.HitTest(fingerPos)){
			SlowMo();
 			cameraControlScript.SetNavigate(false);
		} 
	}
	
	/// <summary>
	/// Flips between normal and quarter speed, changing everything tied to it together:
	/// Time.timeScale, slowMoFactor, audio pitch, the touchpad and camera speed factors, and the
	/// shell spin frame delay. In slow motion a 0.01 scaled-second frame lasts 0.04 real seconds,
	/// against 0.016 normally.
	/// </summary>
	public void  SlowMo (){
		if(isSlowMo){
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.guiTexture.texture = fastMo2DTexture;
			audio.pitch = 1.0f;
			Time.timeScale = 1.0f;
			slowMoFactor = 1.0f;
			cameraControlScript.speed = 1;
			animationFrameTime = 0.016f;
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
		}
	}
	
	public void  CheckLimitedAmmo (){
		if(unlimitedAmmoGUI.guiTexture.HitTest(fingerPos)){
			LimitAmmo();
 			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Turning unlimited ammo on refills the tube to 7 and redraws the indicator; turning it off
	/// leaves the current count as it is.
	/// </summary>
	public void  LimitAmmo (){
		if(unlimitedAmmo){
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture;
		}else{
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.guiTexture.texture = unlimitedAmmoTexture;
			ammo = 7;
			UpdateClip();
		}
	}
	
	public void  CheckThumbstick (){
		if(thumbstickControlGUI.guiTexture.HitTest(fingerPos)){
			SetThumbstick();
 			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// The choice is saved with PlayerPrefs so Start restores it in later sessions.
	/// </summary>
	public void  SetThumbstick (){
		if(regularThumbstick){
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1);
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		}else{
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1);
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
		}
	}
	
	/// <summary>
	/// Opens the panel only: it needs the panel closed and no busy action. Closing goes through
	/// CheckCloseSettings or the menu key.
	/// </summary>
	public void  CheckSettings (){
		if(GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy){
		StartCoroutine ( ToggleSettings() );
		}
	}
	
	/// <summary>
	/// Shows or hides all settings widgets together and swaps the top-row GUI; opening also turns
	/// the tutorial off. isBusy is held across one frame so the same tap cannot toggle again
	/// through CheckSettings, and firing waits until the toggle has finished.
	/// </summary>
	public IEnumerator ToggleSettings () {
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
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled = true;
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
	
	public void  CheckCloseSettings (){
		// Closes the panel on any tap outside it, except one on the select-gun control (left to
		// CheckBackToGunSelection), or on a tap on the explicit close control.
		if((!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos)) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos)){
			StartCoroutine ( ToggleSettings() );
		}
	}
	
	public void  CheckOtherSide (){
		if(otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide){
			StartCoroutine ( ToggleOtherSide() ); 
		}
	}
	
	/// <summary>
	/// Turns the view to the gun's other side in two phases. First the camera target moves to the
	/// midway offsets (z 1.72, y 0.175) and Update eases toward them for 0.25*slowMoFactor scaled
	/// seconds. Then the visible parts swap, the clip indicator is mirrored with a negative x
	/// scale, the camera yaw is set to 180 or 0, and the final z offset depends on the stock.
	/// movingToOtherSide blocks repeats for another 0.2 s.
	/// </summary>
	public IEnumerator ToggleOtherSide () {
		movingToOtherSide = true;
		if(viewNormal){
		
				viewNormal = false;
				viewDifferentOffset = 1.72f;
				viewHeightJumpOffset = 0.175f;
				yield return new WaitForSeconds(0.25f * slowMoFactor);
		
				gunBody.renderer.enabled = false;
				chamber.renderer.enabled = false;
				slideOtherSide.renderer.enabled = true;
				slide.renderer.enabled = false;
				gunBack.renderer.enabled = true;
				Vector3 clipScale = clipIndicator.transform.localScale;
				clipScale.x = -0.41875f;
				clipIndicator.transform.localScale = clipScale;
				// TutorialStep chooses overlay positions by viewNormal, so the current step is
				// reapplied once viewNormal has changed.
				if(isTutorialOn){
					TutorialStep(tutorialStep);
				}
				int xAxis = 180;
				Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
				cameraAngles.y = xAxis;
				mainCamera.transform.localEulerAngles = cameraAngles;
				// Far-side distance: 3.72 with the stock extended, 3.5 otherwise; SlideTouch uses
				// the same two values when the stock moves on this side.
				if(stockExtended){
				viewDifferentOffset = 3.72f;
				viewHeightJumpOffset = 0;
				}else{
				viewDifferentOffset = 3.5f;
				viewHeightJumpOffset = 0;
				}
			
				yield return new WaitForSeconds(0.2f);
				movingToOtherSide = false;
			}else{
		
				viewNormal = true;
				viewDifferentOffset = 1.72f;
				viewHeightJumpOffset = 0.175f;
				yield return new WaitForSeconds(0.25f * slowMoFactor);
		
				gunBody.renderer.enabled = true;
				chamber.renderer.enabled = true;
				slideOtherSide.renderer.enabled = false;
				slide.renderer.enabled = true;
				gunBack.renderer.enabled = false;
				Vector3 clipScale = clipIndicator.transform.localScale;
				clipScale.x = 0.41875f;
				clipIndicator.transform.localScale = clipScale;
				if(isTutorialOn){
					TutorialStep(tutorialStep);
				}
				int xAxis = 0;
				Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
				cameraAngles.y = xAxis;
				mainCamera.transform.localEulerAngles = cameraAngles;
				// Near-side distance: -0.355 with the stock extended, 0 otherwise, matching
				// SlideTouch.
				if(stockExtended){
				viewDifferentOffset = -0.355f;
				viewHeightJumpOffset = 0;
				}else{
				viewDifferentOffset = 0;
				viewHeightJumpOffset = 0;
				}
			
				yield return new WaitForSeconds(0.2f);
				movingToOtherSide = false;
		}
	}
	
	public void  CheckTutorial (){
		if(GUITutorialButton.guiTexture.HitTest(fingerPos)){
			ToggleTutorialObjects();
		}
	}
	
	/// <summary>
	/// Turning the tutorial on first leaves slow motion and zoom, then shows the current step.
	/// Turning it off hides the text and arrow at once and fades the trigger hint if it is showing.
	/// </summary>
	public void  ToggleTutorialObjects (){
		if(isTutorialOn == false){
			if(isSlowMo){
				SlowMo();
			}
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.guiTexture.enabled = true;
			
			if(zoomedIn){
				StartCoroutine(Zoom());
			}
			
			TutorialStep(tutorialStep);
			
		}else{
			isTutorialOn = false;
			tutorialText.guiTexture.enabled = false;
			TutorialArrow.guiTexture.enabled = false;
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
			if(TutorialTrigger.guiTexture.enabled){
				StartCoroutine(FadeOut(TutorialTrigger));
			}
		}
	}
	
	/// <summary>
	/// Eases the arrow's x toward arrowDestination at rate deltaTime*4/slowMoFactor, once per 0.016
	/// scaled seconds, for as long as the tutorial stays on at the step the loop started in. Steps
	/// 1 and 2 keep separate flags, so TutorialStep can start the new step's loop while the old one
	/// winds down. For any other step the arrow is only enabled.
	/// </summary>
	public IEnumerator AnimateArrow (){
	
	
		TutorialArrow.guiTexture.enabled = true;
		Transform arrowTransform = null;
		arrowTransform = TutorialArrow.transform;
		if(tutorialStep == 1){
			arrowAnimating = true;
			while (tutorialStep == 1 && isTutorialOn){
				// Lerp from the current x covers a fixed fraction of the remaining gap each pass,
				// so the arrow slows as it nears the destination; TutorialStep resets the start
				// point on each step change.
				float smoothTest = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4/slowMoFactor);
				Vector3 v3 = arrowTransform.position;
				v3.x = smoothTest;
				arrowTransform.position = v3;
				yield return new WaitForSeconds(0.016f);
		}
		arrowAnimating = false;
		}else if (tutorialStep == 2) {
			arrow2Animating = true;
			while (tutorialStep == 2 && isTutorialOn){
				float smoothTest = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4/slowMoFactor);
				Vector3 v3 = arrowTransform.position;
				v3.x = smoothTest;
				arrowTransform.position = v3;
				yield return new WaitForSeconds(0.016f);
		}
		arrow2Animating = false;
		}
	}
	
	/// <summary>
	/// The button shows its active texture on any press, even when the shot is refused; Update's
	/// release branch switches it back.
	/// </summary>
	public void  CheckFireButton (){
		if(GUIFireButton.guiTexture.HitTest(fingerPos)){
			if(!isBusy && !isFiring){
			FireFromButton();
 			cameraControlScript.SetNavigate(false);
			}
			GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
		}
	}
	
	/// <summary>
	/// A shot needs a chambered round with the pump forward; anything else plays the empty click.
	/// triggerHold keeps isFiring true for 0.2 s, which blocks the trigger-collider path and shake
	/// firing.
	/// </summary>
	public void  FireFromButton (){
		if(!isBusy){
			if(chambered == true && cockPosition2 == true){
				FireGun();
		
				if(ammo == 0){
				chambered = false;
				}
			
				if(unlimitedAmmo && needsBump){
				chambered = false;
				}
		
				StartCoroutine(triggerHold());
			
			}else{
				audio.PlayOneShot(emptyClick);
			}
		}
	}
	
	public void  CheckReloadButton (){
		if(GUIControlReload.guiTexture.HitTest(fingerPos)){
			if(needsBump == false){
 				cameraControlScript.SetNavigate(false);
				StartCoroutine(Reload());
			}else{
				needsBump = false;
				Bump();
			}
		}
	}
	
	/// <summary>
	/// Adds one shell per call. With fewer than 7 in the tube and no load in its first 0.4 s, ammo
	/// rises at once and one of five shellLoad objects plays Load; the clip indicator updates 1.1 s
	/// later. With a full tube and blue shells queued, the shell goes to the first empty side slot
	/// instead. isBusy is held during the animation in both branches.
	/// </summary>
	public IEnumerator Reload (){
		if(ammo < 7){
			if(loadingDelay == false){
			ammo ++;
	
			// reloadReference is reduced mod 5 and then incremented: 1→2, 2→3, 3→4, 4→5, 5→0→1.
			// Five quick reloads therefore use shellLoad1 to shellLoad5 and their animations do
			// not share an object.
			if(reloadReference == 1){
			reloadReference = reloadReference % 5;
			reloadReference ++;
			
			shellLoad1.active = true;
			isBusy = true;
			loadingDelay = true;
			shellLoad1.animation.Play("Load");
			yield return new WaitForSeconds(0.4f);
			loadingDelay = false;
			yield return new WaitForSeconds(0.6f);
			audio.PlayOneShot(loadSound);
			yield return new WaitForSeconds(0.1f);
			UpdateClip();
			shellLoad1.active = false;
			isBusy = false;
			
			}else if(reloadReference == 2){
			reloadReference = reloadReference % 5;
			reloadReference ++;
			
			shellLoad2.active = true;
			isBusy = true;
			loadingDelay = true;
			shellLoad2.animation.Play("Load");
			yield return new WaitForSeconds(0.4f);
			loadingDelay = false;
			yield return new WaitForSeconds(0.6f);
			audio.PlayOneShot(loadSound);
			yield return new WaitForSeconds(0.1f);
			UpdateClip();
			shellLoad2.active = false;
			isBusy = false;
			
			}else if(reloadReference == 3){
			reloadReference = reloadReference % 5;
			reloadReference ++;
			
			shellLoad3.active = true;
			isBusy = true;
			loadingDelay = true;
			shellLoad3.animation.Play("Load");
			yield return new WaitForSeconds(0.4f);
			loadingDelay = false;
			yield return new WaitForSeconds(0.6f);
			audio.PlayOneShot(loadSound);
			yield return new WaitForSeconds(0.1f);
			UpdateClip();
			shellLoad3.active = false;
			isBusy = false;
			
			}else if(reloadReference == 4){
			reloadReference = reloadReference % 5;
			reloadReference ++;
			
			shellLoad4.active = true;
			isBusy = true;
			loadingDelay = true;
			shellLoad4.animation.Play("Load");
			yield return new WaitForSeconds(0.4f);
			loadingDelay = false;
			yield return new WaitForSeconds(0.6f);
			audio.PlayOneShot(loadSound);
			yield return new WaitForSeconds(0.1f);
			UpdateClip();
			shellLoad4.active = false;
			isBusy = false;
			
			}else if(reloadReference == 5){
			reloadReference = reloadReference % 5;
			reloadReference ++;
			
			shellLoad5.active = true;
			isBusy = true;
			loadingDelay = true;
			shellLoad5.animation.Play("Load");
			yield return new WaitForSeconds(0.4f);
			loadingDelay = false;
			yield return new WaitForSeconds(0.6f);
			audio.PlayOneShot(loadSound);
			yield return new WaitForSeconds(0.1f);
			UpdateClip();
			shellLoad5.active = false;
			isBusy = false;		
			}
			
			}
			
		}else if (blueShellsToLoad > 0){
			blueShellsToLoad -= 1;

			if(reloadReference == 1){
			reloadReference = reloadReference % 5;
			reloadReference ++;
			
			shellLoad1.active = true;
			isBusy = true;
			loadingDelay = true;
			shellLoad1.animation.Play("LoadBlueGeneral");
			yield return new WaitForSeconds(0.3f);
			loadingDelay = false;
			yield return new WaitForSeconds(0.4f);
				
			// The first slot whose status is 0 is marked 1 and gets its Blue animation. The stored
			// shell is made visible only when viewNormal is false.
			if(object.Equals(blueShellStatusArray[0], 0)){
			blueShellStatusArray[0] = 1;
			shellLoad1.animation.Play("Blue1"); 
			yield return new WaitForSeconds(0.335f);
			isBusy = false;
			if(viewNormal == false){
				blueShellStored1.renderer.enabled = true;
			}
			shellLoad1.active = false;
			}else if (object.Equals(blueShellStatusArray[1], 0)){
			blueShellStatusArray[1] = 1;
			shellLoad1.animation.Play("Blue2"); 
			yield return new WaitForSeconds(0.335f);
			isBusy = false;
			if(viewNormal == false){
				blueShellStored2.renderer.enabled = true;
			}
			shellLoad1.active = false;
			}else if (object.Equals(blueShellStatusArray[2], 0)){
			blueShellStatusArray[2] = 1;
			shellLoad1.animation.Play("Blue3"); 
			yield return new WaitForSeconds(0.335f);
			isBusy = false;
			if(viewNormal == false){
				blueShellStored3.renderer.enabled = true;
			}
			shellLoad1.active = false;
			}else if (object.Equals(blueShellStatusArray[3], 0)){
			blueShellStatusArray[3] = 1;
			shellLoad1.animation.Play("Blue4"); 
			yield return new WaitForSeconds(0.335f);
			isBusy = false;
			if(viewNormal == false){
				blueShellStored4.renderer.enabled = true;
			}
			shellLoad1.active = false;
			}
			// The side-load sound plays after the slot chain whether or not a slot was empty.
			audio.PlayOneShot(sideLoadSound);
			
			
			
			}else if(reloadReference == 2){
			reloadReference = reloadReference % 5;
			reloadReference ++;
			
			shellLoad2.active = true;
			isBusy = true;
			loadingDelay = true;
			shellLoad2.animation.Play("LoadBlueGeneral");
			yield return new WaitForSeconds(0.3f);
			loadingDelay = false;
			yield return new WaitForSeconds(0.4f);

			if(object.Equals(blueShellStatusArray[0], 0)){
			blueShellStatusArray[0] = 1;
			shellLoad2.animation.Play("Blue1"); 
			yield return new WaitForSeconds(0.335f);
			isBusy = false;
			if(viewNormal == false){
				blueShellStored1.renderer.enabled = true;
			}
			shellLoad2.active = false;
			}else if (object.Equals(blueShellStatusArray[1], 0)){
			blueShellStatusArray[1] = 1;
			shellLoad2.animation.Play("Blue2"); 
			yield return new WaitForSeconds(0.335f);
			isBusy = false;
			if(viewNormal == false){
				blueShellStored2.renderer.enabled = true;
			}
			shellLoad2.active = false;
			}else if (object.Equals(blueShellStatusArray[2], 0)){
			blueShellStatusArray[2] = 1;
			shellLoad2.animation.Play("Blue3"); 
			yield return new WaitForSeconds(0.335f);
			isBusy = false;
			if(viewNormal == false){
				blueShellStored3.renderer.enabled = true;
			}
			shellLoad2.active = false;
			}else if (object.Equals(blueShellStatusArray[3], 0)){
			blueShellStatusArray[3] = 1;
			shellLoad2.animation.Play("Blue4"); 
			yield return new WaitForSeconds(0.335f);
			isBusy = false;
			if(viewNormal == false){
				blueShellStored4.renderer.enabled = true;
			}
			shellLoad2.active = false;
			}
			audio.PlayOneShot(sideLoadSound);
			
			}else if(reloadReference == 3){
			reloadReference = reloadReference % 5;
			reloadReference ++;
			
			shellLoad3.active = true;
			isBusy = true;
			loadingDelay = true;
			shellLoad3.animation.Play("LoadBlueGeneral");
			yield return new WaitForSeconds(0.3f);
			loadingDelay = false;
			yield return new WaitForSeconds(0.4f);
			
			if(object.Equals(blueShellStatusArray[0], 0)){
			blueShellStatusArray[0] = 1;
			shellLoad3.animation.Play("Blue1"); 
			yield return new WaitForSeconds(0.335f);
			isBusy = false;
			if(viewNormal == false){
				blueShellStored1.renderer.enabled = true;
			}
			shellLoad3.active = false;
			}else if (object.Equals(blueShellStatusArray[1], 0)){
			blueShellStatusArray[1] = 1;
			shellLoad3.animation.Play("Blue2"); 
			yield return new WaitForSeconds(0.335f);
			isBusy = false;
			if(viewNormal == false){
				blueShellStored2.renderer.enabled = true;
			}
			shellLoad3.active = false;
			}else if (object.Equals(blueShellStatusArray[2], 0)){
			blueShellStatusArray[2] = 1;
			shellLoad3.animation.Play("Blue3"); 
			yield return new WaitForSeconds(0.335f);
			isBusy = false;
			if(viewNormal == false){
				blueShellStored3.renderer.enabled = true;
			}
			shellLoad3.active = false;
			}else if (object.Equals(blueShellStatusArray[3], 0)){
			blueShellStatusArray[3] = 1;
			shellLoad3.animation.Play("Blue4"); 
			yield return new WaitForSeconds(0.335f);
			isBusy = false;
			if(viewNormal == false){
				blueShellStored4.renderer.enabled = true;
			}
			shellLoad3.active = false;
			}
			audio.PlayOneShot(sideLoadSound);

			
			}else if(reloadReference == 4){
			reloadReference = reloadReference % 5;
			reloadReference ++;
			
			shellLoad4.active = true;
			isBusy = true;
			loadingDelay = true;
			shellLoad4.animation.Play("LoadBlueGeneral");
			yield return new WaitForSeconds(0.3f);
			loadingDelay = false;
			yield return new WaitForSeconds(0.4f);
			
			if(object.Equals(blueShellStatusArray[0], 0)){
			blueShellStatusArray[0] = 1;
			shellLoad4.animation.Play("Blue1"); 
			yield return new WaitForSeconds(0.335f);
			isBusy = false;
			if(viewNormal == false){
				blueShellStored1.renderer.enabled = true;
			}
			shellLoad4.active = false;
			}else if (object.Equals(blueShellStatusArray[1], 0)){
			blueShellStatusArray[1] = 1;
			shellLoad4.animation.Play("Blue2"); 
			yield return new WaitForSeconds(0.335f);
			isBusy = false;
			if(viewNormal == false){
				blueShellStored2.renderer.enabled = true;
			}
			shellLoad4.active = false;
			}else if (object.Equals(blueShellStatusArray[2], 0)){
			blueShellStatusArray[2] = 1;
			shellLoad4.animation.Play("Blue3"); 
			yield return new WaitForSeconds(0.335f);
			isBusy = false;
			if(viewNormal == false){
				blueShellStored3.renderer.enabled = true;
			}
			shellLoad4.active = false;
			}else if (object.Equals(blueShellStatusArray[3], 0)){
			blueShellStatusArray[3] = 1;
			shellLoad4.animation.Play("Blue4"); 
			yield return new WaitForSeconds(0.335f);
			isBusy = false;
			if(viewNormal == false){
				blueShellStored4.renderer.enabled = true;
			}
			shellLoad4.active = false;
			}
			audio.PlayOneShot(sideLoadSound);
			
			
			}else if(reloadReference == 5){
			reloadReference = reloadReference % 5;
			reloadReference ++;
			
			shellLoad5.active = true;
			isBusy = true;
			loadingDelay = true;
			shellLoad5.animation.Play("LoadBlueGeneral");
			yield return new WaitForSeconds(0.3f);
			loadingDelay = false;
			yield return new WaitForSeconds(0.4f);
			
			if(object.Equals(blueShellStatusArray[0], 0)){
			blueShellStatusArray[0] = 1;
			shellLoad5.animation.Play("Blue1"); 
			yield return new WaitForSeconds(0.335f);
			isBusy = false;
			if(viewNormal == false){
				blueShellStored1.renderer.enabled = true;
			}
			shellLoad5.active = false;
			}else if (object.Equals(blueShellStatusArray[1], 0)){
			blueShellStatusArray[1] = 1;
			shellLoad5.animation.Play("Blue2"); 
			yield return new WaitForSeconds(0.335f);
			isBusy = false;
			if(viewNormal == false){
				blueShellStored2.renderer.enabled = true;
			}
			shellLoad5.active = false;
			}else if (object.Equals(blueShellStatusArray[2], 0)){
			blueShellStatusArray[2] = 1;
			shellLoad5.animation.Play("Blue3"); 
			yield return new WaitForSeconds(0.335f);
			isBusy = false;
			if(viewNormal == false){
				blueShellStored3.renderer.enabled = true;
			}
			shellLoad5.active = false;
			}else if (object.Equals(blueShellStatusArray[3], 0)){
			blueShellStatusArray[3] = 1;
			shellLoad5.animation.Play("Blue4"); 
			yield return new WaitForSeconds(0.335f);
			isBusy = false;
			if(viewNormal == false){
				blueShellStored4.renderer.enabled = true;
			}
			shellLoad5.active = false;
			}
			audio.PlayOneShot(sideLoadSound);
				
			}
		}
		// While the tube is not full, the tutorial goes back to pumping: step 2 if the pump is
		// already back, otherwise step 1.
		if(ammo < 7){
			if(cockPosition1){
				TutorialStep(2);
			}else{
				TutorialStep(1);
			}
		}
	}
	
	/// <summary>
	/// Queues one blue shell for Reload's side-slot branch. After 0.5 scaled seconds it adds one to
	/// ammo and redraws the clip, with blueShellLoading true in between.
	/// </summary>
	public IEnumerator LoadBlueShell () {
		blueShellLoading = true;
		blueShellsToLoad += 1;
		yield return new WaitForSeconds(0.4f);
		audio.PlayOneShot(loadSound);
		yield return new WaitForSeconds(0.1f);
		ammo += 1;
		UpdateClip();
		blueShellLoading = false;
		
		if(ammo < 7){
			if(cockPosition1){
				TutorialStep(2);
			}else{
				TutorialStep(1);
			}
		}
	
	}
	
	/// <summary>
	/// Casts from the current pointer position up to 5 units and matches the hit collider by its
	/// name.
	/// </summary>
	public void  CheckLightSwitch (){
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast (ray, out hit, 5)) {
			if(hit.collider.name == "LightControl"){
				ToggleLight();
			}
		}
	}
	
	/// <summary>
	/// The light state is shown by moving the gun body and chamber materials to another region of
	/// their textures, not by swapping materials.
	/// </summary>
	public void  ToggleLight (){
		if(lightsOn){
			lightsOn = false;
			gunBody.renderer.material.SetTextureOffset("_MainTex", new Vector2 (0, 0));
			chamber.renderer.material.SetTextureOffset("_MainTex", new Vector2 (0, 0));
			audio.PlayOneShot(switchSound);
		}else{
			lightsOn = true;
			gunBody.renderer.material.SetTextureOffset("_MainTex", new Vector2 (0, -0.25f));
			chamber.renderer.material.SetTextureOffset("_MainTex", new Vector2 (0.125f, 0));
			audio.PlayOneShot(switchSound);
		}
	}
	
	/// <summary>
	/// Refills the tube to 7 in one step with its sound, indicator texture and the animation
	/// variant chosen by topLock.
	/// </summary>
	public void  Bump(){
	ammo = 7;
		audio.PlayOneShot(reload3);
		clipIndicator.guiTexture.texture = ammo7;
		
		if(topLock == false){
		gunBody.animation.Rewind("Bump");
		gunBody.animation.Play("Bump");
		}else{
		gunBody.animation.Rewind("BumpToplock");
		gunBody.animation.Play("BumpToplock");
		}
	}
	
	
	/// <summary>
	/// Same firing rules as FireFromButton, reached through the trigger collider. It is also
	/// blocked while isFiring is true, and it stops camera navigation whenever the trigger is
	/// touched, even when the shot is refused.
	/// </summary>
	public void  CheckColliders (){
	
		if(isFiring == false){
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast (ray, out hit, 5)) {
			if(hit.collider.name == "TriggerControl"){
			cameraControlScript.SetNavigate(false);
			if(isBusy == false){
				if(chambered == true && cockPosition2 == true){
				FireGun();
		
				if(ammo == 0){
				chambered = false;
				}
			
				if(unlimitedAmmo && needsBump){
				chambered = false;
				}
		
				StartCoroutine(triggerHold());
			
				}else{
				audio.PlayOneShot(emptyClick);
				}
			}
			}
		}
		}
		
	}
	
	/// <summary>
	/// Plays a shot. It sets the tutorial step for the next action (pump when rounds remain, 4 when
	/// the tube is empty), restarts the Fire animation, shows the muzzle flash and smoke, and
	/// leaves a spent case in the chamber for the next CockPart1 to eject.
	/// </summary>
	public void  FireGun (){
		if(isTutorialOn){
			if(firstBulletFired == false){
			firstBulletFired = false;
			StartCoroutine(FadeOut(TutorialTrigger));
			}
		}
		
		if(ammo != 0){
		if(cockPosition2){
			TutorialStep(1);
		}
		else{
		TutorialStep(2);
		}
		}else{
		TutorialStep(4);
		}
		
		// Legacy Animation.Play does not restart a clip that is already playing, so Rewind first
		// makes rapid shots each start from frame 0.
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		
		Flash();
		StartCoroutine(MuzzleSmoke());
		chambered = false;
		spentRound = true;
		statusGUI.guiTexture.texture = statusEmptyTexture;
	}
	
	/// <summary>
	/// Applies a brief sideways force of 10 to the smoke for 0.05 s, then lets it drift while
	/// emitting for 1.5 s.
	/// </summary>
	public IEnumerator MuzzleSmoke () {
			muzzleSmokeAnimator.force = new Vector3(10, 0.5f, 0);
			yield return new WaitForSeconds(0.05f);
			muzzleSmokeAnimator.force = new Vector3(0,0,0);
			muzzleSmoke.emit = true;
			yield return new WaitForSeconds(1.5f);
			muzzleSmoke.emit = false;	
	}
	
	/// <summary>
	/// Picks the indicator texture for 0 to 7; other values leave it unchanged. With unlimited ammo
	/// a count of 1 is reset to 8. For example, 2 chambers to 1, which shows ammo1 and becomes 8,
	/// and the next chamber gives 7, so the tube never empties.
	/// </summary>
	public void  UpdateClip (){
		switch(ammo){
			case 0:
			clipIndicator.guiTexture.texture = ammo0;
			break;
			
			case 1:
			clipIndicator.guiTexture.texture = ammo1;
				if(unlimitedAmmo){
					ammo = 8;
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
			
		}
		
}
	
	/// <summary>
	/// Resetting animationIndex to 0 makes each shot start the muzzle flash from its first frame.
	/// </summary>
	public void  Flash (){
		newMuzzleFlash.active = true;
		newMuzzleAnimationScript.animationIndex = 0;
		audio.PlayOneShot(gunShot);
	}
	
	/// <summary>
	/// Activates the next of the four spent-case objects, plays Eject and starts its matching spin
	/// by name. ammoReference then advances 1→2→3→4→1 (4 % 4 = 0, plus 1), shared with EjectBullet.
	/// </summary>
	public IEnumerator EjectSpent () {
	
		switch(ammoReference){
			case 1:
			spent1.active = true;
			spent1.animation.Play("Eject");
			StartCoroutine("SpentSpin1");
			break;
			
			case 2:
			spent2.active = true;
			spent2.animation.Play("Eject");
			StartCoroutine("SpentSpin2");
			break;
			
			case 3:	
			spent3.active = true;
			spent3.animation.Play("Eject");
			StartCoroutine("SpentSpin3");
			break;
			
			case 4:
			spent4.active = true;
			spent4.animation.Play("Eject");
			StartCoroutine("SpentSpin4");
			break;
		}	
		waitTime = (int)(0.25f + (ammoReference / 10));
		ammoReference %= 4;
		ammoReference ++;
		yield return new WaitForSeconds(waitTime);
		audio.PlayOneShot(shellFull);
	}

	/// <summary>
	/// After 0.02 s, flips through the spent-case atlas: four rows (y 0, -0.125, -0.25, -0.375) of
	/// seven columns (x 0.125 to 0.875), waiting animationFrameTime per frame. The same 28 frames
	/// then run again, 56 in all.
	/// </summary>
	public IEnumerator SpentSpin1 () {
		yield return new WaitForSeconds(0.02f);
		
		for(var j = 0; j < 4; j++){
			
		for (var i = 1; i < 8; i++){
				spent1.renderer.material.SetTextureOffset("_MainTex", new Vector2 (0.125f*i, j * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
        	}
		}
		
		for(var k = 0; k < 4; k++){
		
		for (var l = 1; l < 8; l++){
				spent1.renderer.material.SetTextureOffset("_MainTex", new Vector2 (0.125f*l, k * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
        	}
		}
	}

	/// <summary>
	/// Same frame sequence as SpentSpin1, applied to spent2.
	/// </summary>
	public IEnumerator SpentSpin2 () {
		yield return new WaitForSeconds(0.02f);
		
		for(var j = 0; j < 4; j++){
			
		for (var i = 1; i < 8; i++){
				spent2.renderer.material.SetTextureOffset("_MainTex", new Vector2 (0.125f*i, j * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
        	}
		}
		
		for(var k = 0; k < 4; k++){
		
		for (var l = 1; l < 8; l++){
				spent2.renderer.material.SetTextureOffset("_MainTex", new Vector2 (0.125f*l, k * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
        	}
		}
	}
	
	/// <summary>
	/// Same frame sequence as SpentSpin1, applied to spent3.
	/// </summary>
	public IEnumerator SpentSpin3 () {
		yield return new WaitForSeconds(0.02f);
		
		for(var j = 0; j < 4; j++){
			
		for (var i = 1; i < 8; i++){
				spent3.renderer.material.SetTextureOffset("_MainTex", new Vector2 (0.125f*i, j * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
        	}
		}
		
		for(var k = 0; k < 4; k++){
		
		for (var l = 1; l < 8; l++){
				spent3.renderer.material.SetTextureOffset("_MainTex", new Vector2 (0.125f*l, k * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
        	}
		}
	}

	/// <summary>
	/// Same frame sequence as SpentSpin1, applied to spent4.
	/// </summary>
	public IEnumerator SpentSpin4 () {
		yield return new WaitForSeconds(0.02f);
		
		for(var j = 0; j < 4; j++){
			
		for (var i = 1; i < 8; i++){
				spent4.renderer.material.SetTextureOffset("_MainTex", new Vector2 (0.125f*i, j * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
        	}
		}
		
		for(var k = 0; k < 4; k++){
		
		for (var l = 1; l < 8; l++){
				spent4.renderer.material.SetTextureOffset("_MainTex", new Vector2 (0.125f*l, k * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
        	}
		}
	}

	/// <summary>
	/// Live-round counterpart of EjectSpent: it activates the next bullet object, plays Eject,
	/// starts its spin and advances the shared ammoReference cycle.
	/// </summary>
	public IEnumerator EjectBullet () {
	
		switch(ammoReference){
			case 1:
			bullet1.active = true;
			bullet1.animation.Play("Eject");
			StartCoroutine("EjectSpin1");
			break;
			
			case 2:
			bullet2.active = true;
			bullet2.animation.Play("Eject");
			StartCoroutine("EjectSpin2");
			break;
			
			case 3:	
			bullet3.active = true;
			bullet3.animation.Play("Eject");
			StartCoroutine("EjectSpin3");
			break;
			
			case 4:
			bullet4.active = true;
			bullet4.animation.Play("Eject");
			StartCoroutine("EjectSpin4");
			break;
		}	
		waitTime = (int)(0.25f + (ammoReference / 10));
		ammoReference %= 4;
		ammoReference ++;
		yield return new WaitForSeconds(waitTime);
		audio.PlayOneShot(shellFull);
		
		yield return new WaitForSeconds(0.8f);
	}
	
	/// <summary>
	/// After 0.02 s, flips through the live-round atlas: four rows (y 0.5, 0.375, 0.25, 0.125) of
	/// eight columns (x 0 to 0.875). The 32 frames run twice, 64 in all.
	/// </summary>
	public IEnumerator EjectSpin1 () {
		yield return new WaitForSeconds(0.02f);
		
		for(var j = 0; j < 4; j++){
			
		for (var i = 0; i < 8; i++){
				bullet1.renderer.material.SetTextureOffset("_MainTex", new Vector2 (0.125f*i, 0.5f + (j * -0.125f)));
				yield return new WaitForSeconds(animationFrameTime);
        	}
		}
		
		for(var k = 0; k < 4; k++){
		
		for (var l = 0; l < 8; l++){
				bullet1.renderer.material.SetTextureOffset("_MainTex", new Vector2 (0.125f*l, 0.5f + (k * -0.125f)));
				yield return new WaitForSeconds(animationFrameTime);
        	}
		}
	}

	/// <summary>
	/// Same frame sequence as EjectSpin1, applied to bullet2.
	/// </summary>
	public IEnumerator EjectSpin2 () {
		yield return new WaitForSeconds(0.02f);
		
		for(var j = 0; j < 4; j++){
			
		for (var i = 0; i < 8; i++){
				bullet2.renderer.material.SetTextureOffset("_MainTex", new Vector2 (0.125f*i, 0.5f + (j * -0.125f)));
				yield return new WaitForSeconds(animationFrameTime);
        	}
		}
		
		for(var k = 0; k < 4; k++){
		
		for (var l = 0; l < 8; l++){
				bullet2.renderer.material.SetTextureOffset("_MainTex", new Vector2 (0.125f*l, 0.5f + (k * -0.125f)));
				yield return new WaitForSeconds(animationFrameTime);
        	}
		}
	}
	
	/// <summary>
	/// Same frame sequence as EjectSpin1, applied to bullet3.
	/// </summary>
	public IEnumerator EjectSpin3 () {
		yield return new WaitForSeconds(0.02f);
		
		for(var j = 0; j < 4; j++){
			
		for (var i = 0; i < 8; i++){
				bullet3.renderer.material.SetTextureOffset("_MainTex", new Vector2 (0.125f*i, 0.5f + (j * -0.125f)));
				yield return new WaitForSeconds(animationFrameTime);
        	}
		}
		
		for(var k = 0; k < 4; k++){
		
		for (var l = 0; l < 8; l++){
				bullet3.renderer.material.SetTextureOffset("_MainTex", new Vector2 (0.125f*l, 0.5f + (k * -0.125f)));
				yield return new WaitForSeconds(animationFrameTime);
        	}
		}
	}

	/// <summary>
	/// Same frame sequence as EjectSpin1, applied to bullet4.
	/// </summary>
	public IEnumerator EjectSpin4 () {
		yield return new WaitForSeconds(0.02f);
		
		for(var j = 0; j < 4; j++){
			
		for (var i = 0; i < 8; i++){
				bullet4.renderer.material.SetTextureOffset("_MainTex", new Vector2 (0.125f*i, 0.5f + (j * -0.125f)));
				yield return new WaitForSeconds(animationFrameTime);
        	}
		}
		
		for(var k = 0; k < 4; k++){
		
		for (var l = 0; l < 8; l++){
				bullet4.renderer.material.SetTextureOffset("_MainTex", new Vector2 (0.125f*l, 0.5f + (k * -0.125f)));
				yield return new WaitForSeconds(animationFrameTime);
        	}
		}
	}


	/// <summary>
	/// Keeps isFiring true for 0.2 scaled seconds after a shot, the minimum spacing between
	/// trigger-collider or shake shots.
	/// </summary>
	public IEnumerator triggerHold(){
		isFiring = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
	}
	
	public void  CheckSlide (){
		
	}
	
	/// <summary>
	/// Pulls the pump back. Animation and sound start at once; a chambered live round is ejected,
	/// or a spent case with chamber smoke after a shot. After 0.1 s the pump state becomes
	/// cockPosition1, busyCockingPart1 clears, and the tutorial moves to step 2, or 4 if the tube
	/// is empty.
	/// </summary>
	public IEnumerator CockPart1 () {
		
		gunBody.animation.Play("cockPart1");
		audio.PlayOneShot(pullBack);
		if(chambered){
			StartCoroutine(EjectBullet());
		}
		if(spentRound == true){
			StartCoroutine(EjectSpent());
			StartCoroutine(EmitChamberSmoke());
		}
		yield return new WaitForSeconds(0.1f);
		statusGUI.guiTexture.texture = statusHalfTexture;
		cockPosition2 = false;
		cockPosition1 = true;
		busyCockingPart1 = false;
		if(ammo > 0){
		TutorialStep(2);
		}else{
		TutorialStep(4);
		}
	}
	
	/// <summary>
	/// Pushes the pump forward. After 0.1 s it returns to cockPosition2. If the tube has rounds,
	/// one is chambered (for example 7 → 6 on the indicator) and the tutorial moves to step 3;
	/// otherwise the chamber stays empty and the tutorial moves to step 4.
	/// </summary>
	public IEnumerator CockPart2 () {
			gunBody.animation.Play("cockPart2");
			audio.PlayOneShot(letGo);
			yield return new WaitForSeconds(0.1f);
			spentRound = false;
			cockPosition2 = true;
			cockPosition1 = false;
			busyCockingPart2 = false;
			// Also ends any chamber smoke that EmitChamberSmoke started, if its 1 s has not yet
			// run out.
			chamberSmoke.emit = false;
			if(ammo > 0){
			statusGUI.guiTexture.texture = statusFullTexture;
			chambered = true;
			ammo --;
			UpdateClip();
			TutorialStep(3);
			}else{
			chambered = false;
			statusGUI.guiTexture.texture = statusEmptyTexture;
			TutorialStep(4);
			}
	}
	
	/// <summary>
	/// A burst of 14 puff particles plus one second of continuous chamber smoke.
	/// </summary>
	public IEnumerator EmitChamberSmoke () {
			chamberPuff.Emit(14);
			chamberSmoke.emit = true;
			yield return new WaitForSeconds(1);
			chamberSmoke.emit = false;
	}
	
	/// <summary>
	/// A burst of 5 muzzle smoke particles followed by 1.5 s of continuous emission.
	/// </summary>
	public IEnumerator EmitMuzzleSmoke () {
			
			muzzleSmoke.Emit(5);
			muzzleSmoke.emit = true;
			yield return new WaitForSeconds(1.5f);
			muzzleSmoke.emit = false;
	}

	/// <summary>
	/// Handles a held touch by casting 5 units from the finger and acting on the collider's name.
	/// The slide collider pumps, the stock collider extends or retracts the stock, and the first
	/// blue-shell collider drags a stored side shell when viewNormal is false. Anchors are captured
	/// on the first frame a collider is hit and cleared by Update's release branch.
	/// </summary>
	public IEnumerator SlideTouch (){
	
	
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast (ray, out hit, 5)) {
		
			if(hit.collider.name == "SlideControl"){
			if(slideOffsetCalc == false){
				slideOffsetCalc = true;
				originalHitPoint = hit.point.x;
			}
			
			// Movement to the same x or higher than the first contact starts CockPart1 when the
			// pump is forward; the same x or lower starts CockPart2 when it is back. An unmoved
			// finger meets both tests, so once CockPart1 finishes a still touch starts CockPart2
			// on the next frame.
			if(hit.point.x < originalHitPoint){
			
			}else{
				if(cockPosition2 && busyCockingPart1 == false){
					busyCockingPart1 = true;
					StartCoroutine(CockPart1());
				}
			}
			if(hit.point.x > originalHitPoint){
			}else{
				if(cockPosition1 && busyCockingPart2 == false){
					busyCockingPart2 = true;
					StartCoroutine(CockPart2());
				}
			}
			
			}
			
		// stockCalc is the x distance from where the stock was first touched. Below 0.05
		// (including the first frame, where it is 0) a retracted stock extends; above 0.05 an
		// extended stock retracts, which needs a drag of more than 0.05 toward +x. Nothing happens
		// while zoomed in.
		if(hit.collider.name == "StockControl" && zoomedIn == false){
			if(stockTouched == false){
				stockTouchPosition = hit.point.x;
				stockTouched = true;
			}
			stockCalc = hit.point.x - stockTouchPosition;
			
			if(stockCalc < 0.05f && stockMoving == false && stockExtended == false){
				stockMoving = true;
				stockExtended = true;
				gunBody.animation.Play("stockExtend"); 
				if(viewNormal){
				viewDifferentOffset = -0.355f;
				}else{
				viewDifferentOffset = 3.72f;
				}
				cameraControlScript.stockExtended = true;
				// stockMoving blocks the opposite stock move for these 0.02 s.
				yield return new WaitForSeconds(0.02f);
				stockMoving = false;
			}
			
			if(stockCalc > 0.05f && stockMoving == false && stockExtended == true){
				stockMoving = true;
				stockExtended = false;
				gunBody.animation.Play("stockRetract"); 
				if(viewNormal){
				viewDifferentOffset = 0;
				}else{
				viewDifferentOffset = 3.5f;
				}
				cameraControlScript.stockExtended = false;
				yield return new WaitForSeconds(0.02f);
				stockMoving =false;
			}
		}
		
		if(hit.collider.name == "BlueShellLoadControl1" && viewNormal == false){
			if(blueShellCalculated == false){
			float tempHit = hit.point.x;
				// On a drag's first frame the hit x picks a slot whose status is 1: x ≥ -0.015 is
				// slot 0, -0.038 to -0.016 slot 1, -0.056 to -0.039 slot 2, ≤ -0.057 slot 3. An x
				// between bands, or over an empty slot, leaves currentBlueShell at its earlier
				// value.
				if(tempHit >= -0.015f && object.Equals(blueShellStatusArray[0], 1)){
					currentBlueShell = 0;
				} 
				if(tempHit <= -0.016f && tempHit >= -0.038f && object.Equals(blueShellStatusArray[1], 1)){
					currentBlueShell = 1;
				} 
				if(tempHit <= -0.039f && tempHit >= -0.056f && object.Equals(blueShellStatusArray[2], 1)){
					currentBlueShell = 2;
				} 
				if(tempHit <= -0.057f && object.Equals(blueShellStatusArray[3], 1)){
					currentBlueShell = 3;
				}
			blueShellOffset = hit.point.y;
			
			blueShellCalculated = true;
			}
			
			blueShellSliding = true;
			if(currentBlueShell == 0){
			// The shell's y follows the finger's y change from first contact and is applied only
			// within the return position and 0.3. With a return position of 0.1 and a first y of
			// 0.2, a finger at 0.35 gives 0.25 and moves the shell, while 0.45 gives 0.35 and the
			// shell stays put.
			blueShellCalc = blueShellReturnPosition1 + (hit.point.y - blueShellOffset);
			if(blueShellCalc > 0.3f || blueShellCalc < blueShellReturnPosition1){
			}else{
			Vector3 shellPosition = blueShellStored1.transform.position;
			shellPosition.y = blueShellCalc;
			blueShellStored1.transform.position = shellPosition;
			}
			}
			
			if(currentBlueShell ==  1){
			blueShellCalc = blueShellReturnPosition2 + (hit.point.y - blueShellOffset);
			if(blueShellCalc > 0.3f || blueShellCalc < blueShellReturnPosition2){
			}else{
			Vector3 shellPosition = blueShellStored2.transform.position;
			shellPosition.y = blueShellCalc;
			blueShellStored2.transform.position = shellPosition;
			}
			}
			
			if(currentBlueShell ==  2){
			blueShellCalc = blueShellReturnPosition3 + (hit.point.y - blueShellOffset);
			if(blueShellCalc > 0.3f || blueShellCalc < blueShellReturnPosition3){
			}else{
			Vector3 shellPosition = blueShellStored3.transform.position;
			shellPosition.y = blueShellCalc;
			blueShellStored3.transform.position = shellPosition;
			}
			}
			
			if(currentBlueShell ==  3){
			blueShellCalc = blueShellReturnPosition4 + (hit.point.y - blueShellOffset);
			if(blueShellCalc > 0.3f || blueShellCalc < blueShellReturnPosition4){
			}else{
			Vector3 shellPosition = blueShellStored4.transform.position;
			shellPosition.y = blueShellCalc;
			blueShellStored4.transform.position = shellPosition;
			}
			}
			
		}
		
		}
	}
	
	/// <summary>
	/// Stores the tutorial stage and updates the overlays in normalized GUITexture screen
	/// coordinates, mirrored between the near and far views. Steps 1 and 2 put the arrow at one end
	/// of its travel with arrowDestination at the other, swapped between the two steps, and flip it
	/// with a negative x scale. Step 3 shows the trigger hint and fades the arrow; step 4 fades
	/// both. Text changes even with the tutorial off, and other values just store the number.
	/// </summary>
	public void TutorialStep (int newStep){
		tutorialStep = newStep;
		switch (tutorialStep){
			case 1:
					tutorialText.guiTexture.texture = tutorialStep1;
					if(viewNormal){
					TutorialArrow.transform.position = new Vector3(0.8237253f,0.5321985f,0);
					}else{
					TutorialArrow.transform.position = new Vector3(0.1992216f,0.5321985f,0);
					}
					if(viewNormal){
					arrowDestination = 0.5983608f;
					}else{
					arrowDestination = 0.4059926f;
					}
					if(viewNormal){
					Vector3 flip = TutorialArrow.transform.localScale;
					flip.x = 0.05875f;
					TutorialArrow.transform.localScale = flip;
					}else{
					Vector3 flip2 = TutorialArrow.transform.localScale;
					flip2.x = -0.05875f;
					TutorialArrow.transform.localScale = flip2;
					}
					if(isTutorialOn){
						if(TutorialArrow.guiTexture.enabled == false){
						StartCoroutine(FadeIn(TutorialArrow));
						}
						
						// A new arrow loop starts only if no step-1 loop is still running.
						if(arrowAnimating == false){
						StartCoroutine(AnimateArrow());
						}
					}
			break;
			
			case 2:
					tutorialText.guiTexture.texture = tutorialStep2;
					if(viewNormal){
					TutorialArrow.transform.position = new Vector3(0.5983608f,0.5321985f,0);
					}else{
					TutorialArrow.transform.position = new Vector3(0.4059926f,0.5321985f,0);
					}
					if(viewNormal){
					arrowDestination = 0.8237253f;
					}else{
					arrowDestination = 0.1992216f;
					}
					if(viewNormal){
					Vector3 flip3 = TutorialArrow.transform.localScale;
					flip3.x = -0.05875f;
					TutorialArrow.transform.localScale = flip3;
					}else{
					Vector3 flip4 = TutorialArrow.transform.localScale;
					flip4.x = 0.05875f;
					TutorialArrow.transform.localScale = flip4;
					}
					if(isTutorialOn){
						if(TutorialArrow.guiTexture.enabled == false){
						StartCoroutine(FadeIn(TutorialArrow));
						}
						
						if(arrow2Animating == false){
						StartCoroutine(AnimateArrow());
						}
					}
			break;
			
			case 3:
					tutorialText.guiTexture.texture = tutorialStep3;
					if(viewNormal){
					TutorialTrigger.transform.position = new Vector3(0.4056153f,0.4861151f,0);
					}else{
					TutorialTrigger.transform.position = new Vector3(0.5919977f,0.4861151f,0);
					}
					if(isTutorialOn){
						if(TutorialTrigger.guiTexture.enabled == false){
						StartCoroutine(FadeIn(TutorialTrigger));
						}
						
						if(TutorialArrow.guiTexture.enabled == true){
						StartCoroutine(FadeOut(TutorialArrow));
						}
					}
			break;
			
			case 4:
					tutorialText.guiTexture.texture = tutorialStep4;
					if(isTutorialOn){
						if(TutorialTrigger.guiTexture.enabled == true){
						StartCoroutine(FadeOut(TutorialTrigger));
						}
						
						if(TutorialArrow.guiTexture.enabled == true){
						StartCoroutine(FadeOut(TutorialArrow));
						}
					}
			break;
		}
	}
	
	/// <summary>
	/// Starts fully transparent and raises alpha by 0.025 per frame up to 0.5, about 20 frames,
	/// then sets exactly 0.5 so float rounding in the loop cannot leave it short.
	/// </summary>
	public IEnumerator FadeIn (GUITexture fadeIn){
	
		Color startColor = fadeIn.color;
		startColor.a = 0;
		fadeIn.color = startColor;
		fadeIn.guiTexture.enabled = true;
		for (float i = 0.0f; i < 0.5f; i += 0.025f){
			var tempAlpha = i;
			var tempColor  = fadeIn.color;
			tempColor.a = tempAlpha;
			fadeIn.color = tempColor;
			yield return null;
        }
        var tempNewAlpha = 0.5f;
			var tempNewColor  = fadeIn.color;
			tempNewColor.a = tempNewAlpha;
			fadeIn.color = tempNewColor;
	}
	
	/// <summary>
	/// Lowers alpha from 0.5 by 0.025 per frame and then disables the texture. Alpha is put back to
	/// 0.5 so a later direct enable, such as AnimateArrow's, shows the texture at 0.5.
	/// </summary>
	public IEnumerator FadeOut (GUITexture fadeOut){
		for (var i = 0.5f; i > 0; i -= 0.025f){
			var tempAlpha = i;
			var tempColor  = fadeOut.color;
			tempColor.a = tempAlpha;
			fadeOut.color = tempColor;
			yield return null;
        }
        fadeOut.guiTexture.enabled = false;
			var tempNewAlpha = 0.5f;
			var tempNewColor  = fadeOut.color;
			tempNewColor.a = tempNewAlpha;
			fadeOut.color = tempNewColor;
	} 
	
}
