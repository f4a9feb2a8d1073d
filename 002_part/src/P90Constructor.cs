/*
 * Turns touch and mouse input into handling of an interactive P90 model. Each frame, Update sends
 * a press to the on-screen buttons, or to the settings and accessories toggles while the settings
 * panel is open. A held press goes to SlideTouch, which drags the slide or trigger. Every shot
 * runs FireGun, which plays the fire animation, starts EjectShell and calls Flash; the caller then
 * feeds the next round from ammo and calls UpdateClip to redraw the magazine. Coroutines share
 * flags such as isBusy, isFiring, zooming, movingToOtherSide and triggerHeldDown to keep reloads,
 * menus, zooms and side swaps from overlapping. slowMoFactor scales most waits and camera lerps,
 * and viewNormal picks which of the two renderer sets is shown.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class P90Constructor : MonoBehaviour
{
	/// <summary>
	/// Screen position of the latest press; every Check method hit-tests its GUITexture against
	/// this value, so it must be set before they run.
	/// </summary>
	private Vector3 fingerPos;
	/// <summary>
	/// False until the first release. Before that, presses, holds, Escape and Menu are ignored, and
	/// the first release does nothing but set this flag.
	/// </summary>
	public bool firstTouch;
	public GameObject gunBody;
	public GameObject slide;
	public GameObject slideOtherSide;
	public GameObject knife;
	public GameObject scope;
	public GameObject scopeOtherSide;
	public GameObject torch;
	public GameObject torchOtherSide;
	public GameObject laser;
	public GameObject laserOtherSide;
	public GameObject magazineParent;
	public GameObject topBulletHider;
	public GameObject bottomBulletHider;
	public GameObject bullets;
	public GameObject magazineBack;
	public GameObject bulletPlane;
	public GameObject bulletPlaneOtherSide;
	public GameObject singleBullet;
	public GameObject magazineFrontOtherSide;
	public GameObject magazineBackOtherSide;
	public GameObject topBulletHiderOtherSide;
	public GameObject bottomBulletHiderOtherSide;
	public GameObject bulletsOtherSide;
	/// <summary>
	/// Records which bullet hider BulletHider last chose, so ToggleOtherSide can show the matching
	/// hider on the side that becomes visible.
	/// </summary>
	public bool topBulletHidden = false;
	public GameObject frontBrace;
	public GameObject frontBraceOtherSide;
	public GameObject coverBit;
	public GameObject coverBitOtherSide;
	public GameObject trigger;
	public GameObject triggerOtherSide;
	public GameObject silencer;
	public GameObject silencerOtherSide;
	public GameObject laserBeam;
	public GameObject laserBeamOtherSide;
	/// <summary>
	/// Whether the beam is switched on. It is toggled by the laser trigger collider in
	/// CheckColliders and cleared when the laser is detached.
	/// </summary>
	public bool laserBeamOn;
	public GameObject laserTriggerCollider;
	public bool torchOn;
	public GameObject torchGlow;
	public GameObject torchGlowOtherSide;
	public GameObject torchTriggerCollider;
	public GameObject newMuzzleFlash;
	public GameObject clipFull;
	public GameObject gunBack;
	public GameObject fireModeSwitch;
	public GameObject fireModeSwitchOtherSide;
	public GameObject innerBarrel;
	public GameObject chamber;
	public Camera mainCamera;
	/// <summary>
	/// Set by CheckSettings when the settings tab is pressed inside the accessories menu.
	/// ToggleSettings then goes back to the settings panel instead of closing, and clears the flag.
	/// </summary>
	public bool backToSettings = false;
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
	public GUITexture settingsMenuGUI;
	public GUITexture accessoriesMenuGUI;
	public GUITexture slowMoGUI;
	public Texture2D slowMo2DTexture;
	public Texture2D fastMo2DTexture;
	public GUITexture unlimitedAmmoGUI;
	public Texture2D unlimitedAmmoTexture;
	public Texture2D limitedAmmoTexture;
	public GUITexture thumbstickControlGUI;
	public Texture2D regularControlTexture;
	public Texture2D invertedControlTexture;
	public GUITexture scopeGUI;
	public Texture2D scopeAttachedTexture;
	public Texture2D scopeDetachedTexture;
	public GUITexture torchGUI;
	public Texture2D torchAttachedTexture;
	public Texture2D torchDetachedTexture;
	public GUITexture laserGUI;
	public Texture2D laserAttachedTexture;
	public Texture2D laserDetachedTexture;
	public GUITexture silencerGUI;
	public Texture2D silencerAttachedTexture;
	public Texture2D silencerDetachedTexture;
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
	/// Current tutorial stage, 1 to 5. TutorialStep sets it, and AnimateArrow keeps running only
	/// while it is 1.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public bool arrowAnimating;
	/// <summary>
	/// Screen-space x that AnimateArrow eases the tutorial arrow toward; TutorialStep sets it.
	/// </summary>
	public float arrowDestination;
	public bool firstBulletFired;
	public GUITexture switchIndicator;
	public Texture2D switchAuto;
	public Texture2D switchSemi;
	public Texture2D switchSafe;
	public Transform cameraTransform;
	public GUITexture clipIndicator;
	public Texture2D ammoBump;
	/// <summary>
	/// One indicator texture per round count from 50 down to 0; UpdateClip picks the one matching
	/// ammo.
	/// </summary>
	public Texture2D ammo50;
	public Texture2D ammo49;
	public Texture2D ammo48;
	public Texture2D ammo47;
	public Texture2D ammo46;
	public Texture2D ammo45;
	public Texture2D ammo44;
	public Texture2D ammo43;
	public Texture2D ammo42;
	public Texture2D ammo41;
	public Texture2D ammo40;
	public Texture2D ammo39;
	public Texture2D ammo38;
	public Texture2D ammo37;
	public Texture2D ammo36;
	public Texture2D ammo35;
	public Texture2D ammo34;
	public Texture2D ammo33;
	public Texture2D ammo32;
	public Texture2D ammo31;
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
	/// Press coordinates in whole pixels, written on each press and read by CheckFireMode.
	/// </summary>
	private int downX = 0;
	private int downY = 0;
	private int upX = 0;
	private int upY = 0;
	private int mouseX = 0;
	private int mouseY = 0;
	private float touch1 = 0;
	private float touch2 = 0;
	private float touch3 = 0;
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
	public AudioClip torchOnSound;
	public AudioClip shellLoop;
	public AudioClip shellLoop2;
	public bool shellLoopPlaying = false;
	/// <summary>
	/// Rounds left in the magazine, 0 to 50. A chambered round is tracked apart from it by
	/// chambered.
	/// </summary>
	public int ammo = 50;
	public int zoomDirection;
	public int zoomPivot;
	public int bulletsFiredInBurst;
	/// <summary>
	/// True from a fire press until the next release. CheckAutoFire keeps firing only while it
	/// holds, and shake firing in FixedUpdate is skipped while it is set.
	/// </summary>
	public bool triggerHeldDown = false;
	/// <summary>
	/// True for 0.11 s after each release. A press inside that window does not refresh
	/// currentTapReference, so auto-fire timers started before the release still stop.
	/// </summary>
	public bool autoFireHold = false;
	public bool isSettingsMenu = false;
	public bool isAccessoriesMenu = false;
	public bool isSwiping = false;
	/// <summary>
	/// Set for a short window after a shot by triggerHold or SlowTriggerHold. Presses on the fire
	/// button, reloads and shake fire are refused until it clears.
	/// </summary>
	public bool isFiring = false;
	/// <summary>
	/// Set during Reload and for one frame of ToggleSettings; firing, opening settings and starting
	/// a reload are refused while it is true.
	/// </summary>
	public bool isBusy = false;
	public bool userSliding = false;
	public bool triggerSliding = false;
	/// <summary>
	/// Whether a round sits in the chamber. Racking the slide sets it if ammo remains, and firing
	/// clears it once the magazine is empty.
	/// </summary>
	public bool chambered = false;
	public bool unlimitedAmmo = false;
	public bool regularThumbstick = false;
	public bool triggerPulledBack = false;
	public bool silenced = false;
	public bool knifeActive = false;
	public bool textureFiltered = false;
	public bool laserActive = false;
	public bool stockActive = false;
	public bool torchActive = false;
	public bool scopeActive = false;
	public bool zooming = false;
	public bool zoomedIn = false;
	public bool zoomedOut = false;
	public bool isSlowMo = false;
	public bool slideOffsetCalc = false;
	public bool triggerOffsetCalc = false;
	public bool hammerSoundHasTriggered = false;
	public bool needsBump = false;
	public bool topLock = false;
	public bool movingToOtherSide = false;
	/// <summary>
	/// True when the gun is seen from its normal side. Every toggle that enables a renderer uses it
	/// to pick between the normal object and its OtherSide counterpart.
	/// </summary>
	public bool viewNormal = true;
	/// <summary>
	/// Extra z added to originalCameraPosition when Update and Zoom lerp the camera: 0 on the
	/// normal side, 3.4 on the other side, and 1.72 during a swap.
	/// </summary>
	public float viewDifferentOffset;
	public float viewHeightJumpOffset;
	/// <summary>
	/// One-based index into the shell1 to shell14 pool; EjectShell advances it and wraps it from 14
	/// back to 1.
	/// </summary>
	public int ejectShellReference = 1;
	/// <summary>
	/// One-based index into the bullet pool; EjectBullet cycles it through 1 to 7.
	/// </summary>
	public int ejectBulletReference = 1;
	/// <summary>
	/// World x where the finger first met the slide collider in the current drag; slideCalc is
	/// measured relative to it.
	/// </summary>
	public float slideOffset;
	public float slideCalc;
	/// <summary>
	/// Resting world x of the slide, read once by cacheReturnPosition. It is the upper clamp in
	/// SlideTouch and the position restored on release.
	/// </summary>
	public float slideReturnPosition;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	public float localTriggerReturnPosition;
	/// <summary>
	/// 1 at normal speed and 0.25 in slow motion. Waits are multiplied by it and lerp rates divided
	/// by it, so their real-time pace matches Time.timeScale.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration = 0;
	/// <summary>
	/// Low-pass filtered accelerometer axes used by FixedUpdate to separate a quick shake from
	/// steady tilt.
	/// </summary>
	public float myAccelerometer1 = 0;
	public float myAccelerometer2 = 0;
	public float myAccelerometer3 = 0;
	/// <summary>
	/// Time of the last shake that passed the threshold, so shakes less than 0.5 s apart are
	/// ignored.
	/// </summary>
	public float lastTime = 0;
	public float topLockOffset = 0;
	/// <summary>
	/// Delay between sprite-sheet frames in the shell and bullet spin coroutines. It is assigned
	/// only in SlowMo, which sets 0.016 s at normal speed and 0.010 s in slow motion.
	/// </summary>
	public float animationFrameTime;
	/// <summary>
	/// Counts releases. A press copies it into currentTapReference, and ConstantFireTimer keeps
	/// auto fire going only while the two still match. If a press stores 5 and the finger lifts,
	/// the count becomes 6 and the pending timer stops.
	/// </summary>
	public int triggerTapReference = 0;
	public int currentTapReference = 0;
	/// <summary>
	/// Selector state cycled by ToggleFireMode. 0 gives repeating fire through ConstantFireTimer, 1
	/// gives one shot per press, and 2 refuses to fire.
	/// </summary>
	public int fireMode = 0;
	/// <summary>
	/// Camera position at Start. All camera lerps aim at this point plus per-view offsets.
	/// </summary>
	public Vector3 originalCameraPosition;
	public float smoothing = 25;
	public P90CameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	
	public float speed = 5.0f;
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;
	
	/// <summary>
	/// Pool of pre-placed shell objects; EjectShell reuses them in turn rather than creating new
	/// ones.
	/// </summary>
	public GameObject shell1;
	public GameObject shell2;
	public GameObject shell3;
	public GameObject shell4;
	public GameObject shell5;
	public GameObject shell6;
	public GameObject shell7;
	public GameObject shell8;
	public GameObject shell9;
	public GameObject shell10;
	public GameObject shell11;
	public GameObject shell12;
	public GameObject shell13;
	public GameObject shell14;
	/// <summary>
	/// Pool of unfired-round objects thrown out when the slide is racked with a round chambered;
	/// EjectBullet draws from the first seven.
	/// </summary>
	public GameObject bullet1;
	public GameObject bullet2;
	public GameObject bullet3;
	public GameObject bullet4;
	public GameObject bullet5;
	public GameObject bullet6;
	public GameObject bullet7;
	public GameObject bullet8;
	
	public bool touchPadInUse = false;
	public bool touchPadHidden = true;
	
	
	//My Sound Arrays
	public AudioSource[] soundMaker;
	private int soundEmitter = 0;
	/// <summary>
	/// Shell-landing sources, played round-robin by EjectShell in the same way.
	/// </summary>
	public AudioSource[] shellSoundMaker;
	private int shellSoundEmitter = 0;
// Paused
	public virtual void OnApplicationPause(bool paused) {
        if(paused == true) {
            FlurryAndroid.setContinueSessionMillis(120000L);
 
            FlurryAndroid.onEndSession();
	    } else
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
    }
	
	// Use this for initialization
	public virtual void Start ()
	{
        // Records a page view and a launch event with the analytics service before any scene
        // setup.
        FlurryAndroid.onPageView();   
		FlurryAndroid.logEvent("Launched Gun - P90", false);
		
		// Locks the device to landscape, which the screen-space button layout and pixel thresholds
		// assume.
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		
		// Cached before any lerp moves the camera, because every later camera target is computed
		// from this position.
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.texture = fastMo2DTexture;
		
		// Starts with a full magazine and nothing chambered, so the slide must be racked before
		// the first shot.
		ammo = 50;
		UpdateClip();
		
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		
		//Set up the animation speeds
		gunBody.animation.wrapMode = WrapMode.ClampForever;
		// Rest positions are read a short while later in cacheReturnPosition rather than here.
		StartCoroutine(cacheReturnPosition());
		
		//CACHE THE CAMERA TRANSFORM
		cameraTransform = mainCamera.transform;
		
		Debug.Log("Camera return Position is " + originalCameraPosition);
		
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		
		// PlayerPrefs.GetFloat returns 0 for a missing key, so only a stored -1 selects the
		// inverted thumbstick; a first run falls through to regular.
		float startThumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		if(startThumbstickDirection == -1)
		{
		Debug.Log("Using Inverted Thumbstick");
		cameraControlScript.thumbstickDirection = -1;
		thumbstickControlGUI.texture = invertedControlTexture;
		regularThumbstick = false;
		}else{
		Debug.Log("Using Regular Thumbstick");
		cameraControlScript.thumbstickDirection = 1;
		thumbstickControlGUI.texture = regularControlTexture;
		regularThumbstick = true;
		}
		
		
		
		// Parents the magazine and laser beam to the gun body, so gun body animations such as Fire
		// and Bump move them too.
		magazineParent.transform.parent = gunBody.transform;
		laserBeam.transform.parent = gunBody.transform;
		
		// Clears any slow motion left by an earlier scene, keeping Time.timeScale and slowMoFactor
		// in step.
		Time.timeScale = 1;
		slowMoFactor = 1;
	}
	
	public virtual IEnumerator cacheReturnPosition ()
	{
		// Waits 0.2 s of scaled time before reading, so the positions are those of the placed
		// model rather than of the first frame.
		yield return new WaitForSeconds(0.2f);
		slideReturnPosition = slide.transform.position.x;
		Debug.Log("slide Returnb Position is " + slideReturnPosition);
		// The trigger's rest x is kept in world space for the drag maths in SlideTouch, and in
		// local space because release restores it through localPosition.
		triggerReturnPosition = trigger.transform.position.x;
		localTriggerReturnPosition = trigger.transform.localPosition.x;
	}
	
	public virtual void FixedUpdate ()
	{
 // Exponential low-pass filter with weight 0.1: each step keeps 90 % of the previous value and
 // takes 10 % of the new reading.
 myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * (1.0f - 0.1f);
        myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * (1.0f - 0.1f);  
 myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * (1.0f - 0.1f); 
		// Subtracting the filtered value leaves only the sudden part of the motion. From rest, a
		// single 2.5 reading on x moves the filter to 0.25, giving x = 2.25 and a magnitude above
		// the 2.2 threshold.
		float x = (Input.acceleration.x - myAccelerometer1); 
        float y = (Input.acceleration.y - myAccelerometer2); 
        float z = (Input.acceleration.z - myAccelerometer3); 
        float accelerationRate = Mathf.Sqrt(x * x + y * y + z * z); 
        // Reacts when the sudden change is at least 2.2 and more than 0.5 s has passed since the
        // last accepted shake.
        if (!(accelerationRate < 2.2f) && !(Time.time <= lastTime + 0.5f))
        {
        	 // A shake fires like the fire button, but only when nothing else is firing, reloading
        	 // or holding the trigger.
        	 if(!needsBump && !isFiring && !isBusy && !triggerHeldDown){FireFromButton();}
			 // When needsBump is set, the same shake refills the magazine through Bump instead of
			 // firing.
			 if(needsBump == true){
			 needsBump = false;
			 StartCoroutine(Bump());
			 }
             lastTime = Time.time; 
        } 
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{	
	// Copies the touch pad state each frame, so the hold handling below does not start slide
	// dragging while the finger is steering the camera.
	touchPadInUse = cameraControlScript.moveTouchPad.touchPadInUse;
	touchPadHidden = cameraControlScript.moveTouchPad.touchPadHidden;
	
		// Not zoomed and not silenced: the whole camera position eases toward the view target,
		// including the height jump used during a side swap. At 60 fps the factor 25/60 closes
		// about 42 % of the gap per frame. In slow motion deltaTime shrinks by 0.25 and is divided
		// by 0.25, so the real-time pace is unchanged.
		if(zoomedIn == false && silenced == false)
		{
		if(mainCamera.transform.position != originalCameraPosition+new Vector3(0, 0, viewDifferentOffset))
		   {
		   cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition+new Vector3(0, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime*25/slowMoFactor);
		   }
		}else if(zoomedIn == false && silenced == true)
		{
		if(mainCamera.transform.position.z != originalCameraPosition.z+viewDifferentOffset)
    	{
		float lerpingZView = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z+viewDifferentOffset, Time.deltaTime*25/slowMoFactor);
		Vector3 newViewPositionSilenced = cameraTransform.position;
		
		newViewPositionSilenced.z = lerpingZView;
		
		cameraTransform.position = newViewPositionSilenced;
    	}
		}else
		{
		if(mainCamera.transform.position.z != originalCameraPosition.z+viewDifferentOffset)
    	{
		float lerpingZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z+viewDifferentOffset, Time.deltaTime*25/slowMoFactor);
		Vector3 newViewPosition = cameraTransform.position;
		
		newViewPosition.z = lerpingZ;
		
		cameraTransform.position = newViewPosition;
    	}
		}
	
		// Escape (the Android back key) returns to gun selection. timeScale is reset first, and
		// the target scene name is stored under LoadLevel for the Loading scene.
		if(Input.GetKeyUp(KeyCode.Escape) && firstTouch == true)
		{
		Time.timeScale = 1;
		PlayerPrefs.SetString("LoadLevel","GunSelection3");
		audio.PlayOneShot(menuSound1);
		Application.LoadLevel("Loading");	
		}
		if(Input.GetKeyUp(KeyCode.Menu) && firstTouch == true)
		{
		audio.PlayOneShot(menuSound1);
		StartCoroutine(ToggleSettings());	
		}
		
		// Fires once per drag, the first frame the dragged slide goes below x 0.090. It snaps the
		// slide to 0.091, plays the pull-back sound, advances the tutorial, and throws out a
		// chambered round. hammerSoundHasTriggered keeps it from repeating until release.
		if(userSliding == true)
		{
		if(slideCalc >= 0.090f ||hammerSoundHasTriggered == true){}else{ 										//Triggers the hammer sound when you slide back for slow mo
		float tempOffsetPas = 0.091f;
		Vector3 pulledBackPosition = slide.transform.position;
		pulledBackPosition.x = tempOffsetPas;
		slide.transform.position = pulledBackPosition;
		Debug.Log("Pulled Back");
		audio.PlayOneShot(pullBack);
		hammerSoundHasTriggered = true;
		if(ammo > 0){TutorialStep(2);}else{TutorialStep(4);}
		
		// Skipped while a shot's isFiring window is open. chambered stays as it is here; release
		// decides it again.
		if(chambered == true && isFiring == false)
		{			//Ejects the bullets on pullback
        StartCoroutine(EjectBullet());
		}
		}}
		
 		// A new press records where it landed, then hit-tests every control for the open screen.
 		// Several checks can act on the same press.
 		if(Input.GetMouseButtonDown(0) && firstTouch == true)
  		{
		downX = (int)Input.mousePosition.x;
  		downY = (int)Input.mousePosition.y;
		fingerPos = Input.mousePosition;
		
		// Settings panel closed: the gun-screen buttons are checked, ending with the physics
		// raycast for the trigger, laser and torch colliders.
		if(isSettingsMenu == false)
		{
		//Optionals Tutorial Etc
		CheckTutorial();
		//Swap Sides
		CheckOtherSide();
		//Scope Mode
		CheckZoom();
		//Settings
		CheckSettings();
		//Fire
		CheckFireButton();
		//Reload
		CheckReloadButton();
		//Check the colliders
		CheckColliders();
		}
		else
		{
			// isSettingsMenu covers both panels; isAccessoriesMenu decides which set of toggles
			// the press is tested against.
			if(isAccessoriesMenu == false)
			{
			CheckSlowMo();
			CheckLimitedAmmo();
			CheckThumbstick();
			CheckCloseSettings();
			CheckSettings();
			CheckAccessories();
			CheckBackToGunSelection();
			}
			else
			{
			//CheckScopeAttachments
			CheckSilencer();
			CheckScope();
			CheckLaser();
			CheckTorch();
			CheckSettings();
			CheckCloseSettings();
			CheckBackToGunSelection();
			}
		}
		}
		//Auto Fire Check
		if(Input.GetMouseButtonUp(0))
		{
		if(firstTouch == true)
		{
		 triggerTapReference++;
		 	triggerHeldDown = false;
		 StartCoroutine(AutoFireHold());
		 GUIFireButton.texture = fireButtonInactiveGUI;
		 cameraControlScript.touchPadHold = false;
		 		upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
		if(isSettingsMenu == false)
		{
			
			// Letting go of the slide chambers a round only if the drag went far enough to rack.
			// With ammo above 0 it chambers and takes one from the magazine; with ammo 0 the
			// chamber is left empty. Either way the slide snaps back to its rest x.
			if(userSliding == true)
			{
			userSliding = false;
			audio.PlayOneShot(letGo);
			topLock = false;
			topLockOffset = 0;
			if(hammerSoundHasTriggered == true)
			{
			if(ammo == 0){chambered = false;}
			if(ammo > 0)
			{
			chambered = true;
			ammo--;
			UpdateClip();
			TutorialStep(3);
			}
			}
			hammerSoundHasTriggered = false;
			
			slideOffsetCalc = false;
			Debug.Log("returning Slide");
			Vector3 slidePosition = slide.transform.position;
			slidePosition.x = slideReturnPosition;
			slide.transform.position = slidePosition;
			}
			// The trigger goes back to its local rest x and may be pulled again on the next drag.
			triggerOffsetCalc = false;
			
			triggerPulledBack = false;
			gunBody.animation.wrapMode = WrapMode.ClampForever;
			
			Vector3 triggerPosition = trigger.transform.localPosition;
			triggerPosition.x = localTriggerReturnPosition;
			trigger.transform.localPosition = triggerPosition;
			
			bulletsFiredInBurst = 0;
		}
		}else{
		// The first release of the scene only arms input; see firstTouch.
		firstTouch = true;
		}
		}
		//takes care of any Sliding
		if(Input.GetMouseButton(0) && firstTouch == true)
  		{
		mouseX = (int)Input.mousePosition.x;
  		mouseY = (int)Input.mousePosition.y;
		
		if(isSettingsMenu == false && touchPadInUse != true)
		{
			SlideTouch();
		}
		}
	}
	//Zoom Mode
	public virtual void CheckZoom()
	{
	// Presses during a zoom transition are ignored, so Zoom never runs twice at once. Turning
	// navigation off keeps this tap from also moving the camera.
	if(GUIZoomButton.guiTexture.HitTest(fingerPos))
		{
		if(zooming == false){
		StartCoroutine(Zoom());
		cameraControlScript.SetNavigate(false);
		}else{Debug.Log("ignored Zoom Command");}
		} 
	}
	public virtual void CheckBackToGunSelection()
	{
	// Same scene change as the Escape key in Update.
	if(GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
		Time.timeScale = 1;
		PlayerPrefs.SetString("LoadLevel","GunSelection3");
		audio.PlayOneShot(menuSound1);
		Application.LoadLevel("Loading");	
		}
	}
	//Zoom Coroutine
	public virtual IEnumerator Zoom()
	{
		if(zoomedOut == true)
		{
		zooming = true;
		zoomedOut = false;
		cameraControlScript.zoomedOut = false;
		GUIZoomButton.texture = zoomButtonInactiveGUI;
		// Coming back from the stock view flashes the touch pad GUI again only when the stock is
		// fitted.
		if(stockActive == true){cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());}
		float up = 27.75f;
		while(up > 19) 
		{
		mainCamera.fieldOfView = up;
		cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition+new Vector3(0, 0, viewDifferentOffset), Time.deltaTime*25/slowMoFactor);
		yield return new WaitForSeconds(0.016f*slowMoFactor);
		up -= 1.0f;
		}
		mainCamera.fieldOfView = 18.25f;
		zooming = false;
		}else if(zoomedIn == true)
		{
		// Without a stock, zooming out of the scope returns to normal: 9 up to 17, then 18.25. The
		// touch pad GUI is hidden only when unsilenced, because a silenced gun keeps it shown.
		if(stockActive == false)
		{
		zooming = true;
		zoomedIn = false;
		cameraControlScript.zoomedIn = false;
		if(silenced == false){cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());}
		GUIZoomButton.texture = zoomButtonInactiveGUI;
		float down = 9;
		while(down < 18) 
		{
		mainCamera.fieldOfView = down;
		yield return new WaitForSeconds(0.016f*slowMoFactor);
		down += 1.0f;
		}
		mainCamera.fieldOfView = 18.25f;
		zooming = false;
		}else
		{
		GUIZoomButton.texture = zoomButtonInactiveGUI;
		zooming = true;
		zoomedIn = false;
		zoomedOut = true;
		cameraControlScript.zoomedIn = false;
		cameraControlScript.zoomedOut = true;
		cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
		float stock = 9;
		while(stock < 27) 
		{
		mainCamera.fieldOfView = stock;
		cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition+new Vector3(-0.2f, 0, viewDifferentOffset), Time.deltaTime*25/slowMoFactor);
		yield return new WaitForSeconds(0.016f*slowMoFactor);
		stock += 1.0f;
		}
		mainCamera.fieldOfView = 27.75f;
		zooming = false;
		}
		}else{
		//Check for tutoral
		if(isTutorialOn == true){ToggleTutorialObjects();}
		
		zooming = true;
		zoomedIn = true;
		GUIZoomButton.texture = zoomButtonActiveGUI;
		cameraControlScript.zoomedIn = true;
		cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
		float up2 = 18.2f;
		while(up2 > 10) 
		{
		
		mainCamera.fieldOfView = up2;
		// Each step eases the camera toward the scope framing; Update then leaves x and y alone
		// because zoomedIn is true.
		cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition+new Vector3(-0.157281f, -0.00102f, viewDifferentOffset), Time.deltaTime*25/slowMoFactor);
		
		yield return new WaitForSeconds(0.016f*slowMoFactor);
		up2 -= 1.0f;
		}
		mainCamera.fieldOfView = 9.175f;
		zooming = false;
		}
	}
	/// <summary>
	/// Goes straight to the stock view from the normal 18.25 field of view: 9 steps up to 26.25,
	/// then 27.75. Unlike Zoom, its lerp rate is not divided by slowMoFactor.
	/// </summary>
	public virtual IEnumerator StockZoom()
	{
		zooming = true;
		zoomedIn = false;
		zoomedOut = true;
		GUIZoomButton.texture = zoomButtonInactiveGUI;
		cameraControlScript.zoomedIn = false;
		cameraControlScript.zoomedOut = true;
		cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
		float stock = 18.25f;
		while(stock < 27) 
		{
		mainCamera.fieldOfView = stock;
		cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition+new Vector3(-0.2f, 0, viewDifferentOffset), Time.deltaTime*25);
		yield return new WaitForSeconds(0.016f*slowMoFactor);
		stock += 1.0f;
		}
		mainCamera.fieldOfView = 27.75f;
		zooming = false;
	}
	// Slowmo Mode
	public virtual void CheckSlowMo()
	{
	if(slowMoGUI.guiTexture.HitTest(fingerPos))
	{
	// Navigation is turned off so the tap on the toggle does not also move the camera.
	SlowMo();
	cameraControlScript.SetNavigate(false);
	}
	}
	
	/// <summary>
	/// Switches all speed-linked state together. Slow motion sets timeScale and slowMoFactor to
	/// 0.25, pitch to 0.75, the camera speed to 2 and the sprite frame time to 0.010 s; normal
	/// speed restores 1, 1, 1 and 0.016 s. The camera touch pad and muzzle flash script get the
	/// same factor.
	/// </summary>
	public virtual void SlowMo()
	{
		if(isSlowMo == true){
		audio.PlayOneShot(menuSound1);
		isSlowMo = false;
		newMuzzleAnimationScript.isSlowMo = false;
		cameraControlScript.moveTouchPad.slowMoFactor = 1;
		slowMoGUI.texture = fastMo2DTexture;
		audio.pitch = 1;
		Time.timeScale = 1;
		slowMoFactor = 1;
		cameraControlScript.speed = 1;
		animationFrameTime = 0.016f;
		}else{
		audio.PlayOneShot(menuSound2);
		isSlowMo = true;
		newMuzzleAnimationScript.isSlowMo = true;
		cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
		slowMoGUI.texture = slowMo2DTexture;
		Time.timeScale = 0.25f;
		slowMoFactor = 0.25f;
		audio.pitch = 0.75f;
		cameraControlScript.speed = 2;
		animationFrameTime = 0.010f;
		}
	}
	
	//Unlimited Ammo
	public virtual void CheckLimitedAmmo()
	{
	if(unlimitedAmmoGUI.guiTexture.HitTest(fingerPos))
	{
	LimitAmmo();
	cameraControlScript.SetNavigate(false);
	}
	}
	/// <summary>
	/// Turning unlimited ammo on also refills the magazine to 50. UpdateClip then keeps it topped
	/// up whenever it reaches one round.
	/// </summary>
	public virtual void LimitAmmo()
	{
		if(unlimitedAmmo == true){
		audio.PlayOneShot(menuSound1);
		unlimitedAmmo = false;
		unlimitedAmmoGUI.texture = limitedAmmoTexture;
		}else{
		audio.PlayOneShot(menuSound2);
		unlimitedAmmo = true;
		unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
		ammo = 50;
		UpdateClip();
		}
	}
	
	
	//Thumbstick
	public virtual void CheckThumbstick()
	{
	if(thumbstickControlGUI.guiTexture.HitTest(fingerPos))
	{
	SetThumbstick();
	cameraControlScript.SetNavigate(false);
	}
	}
	/// <summary>
	/// The choice is saved to PlayerPrefs under the key Start reads, so it survives restarts.
	/// </summary>
	public virtual void SetThumbstick()
	{
		if(regularThumbstick == true){
		audio.PlayOneShot(menuSound1);
		regularThumbstick = false;
		PlayerPrefs.SetFloat("thumbstickDirection", -1);
		cameraControlScript.thumbstickDirection = -1;
		thumbstickControlGUI.texture = invertedControlTexture;
		}else{
		audio.PlayOneShot(menuSound2);
		regularThumbstick = true;
		PlayerPrefs.SetFloat("thumbstickDirection",1);
		cameraControlScript.thumbstickDirection = 1;
		thumbstickControlGUI.texture = regularControlTexture;
		}
	}
	
	public virtual void CheckAccessories()
	{
	if(GUIControlAccessoriesTab.guiTexture.HitTest(fingerPos))
	{
		Debug.Log("About the run Accessories");
		ChooseAccessories();
		cameraControlScript.SetNavigate(false);
	}
	}
	
	/// <summary>
	/// Hides the settings widgets and shows the accessory toggles. isSettingsMenu stays true, so
	/// Update sends later presses to the accessory checks.
	/// </summary>
	public virtual void ChooseAccessories()
	{
				isAccessoriesMenu = true;
				audio.PlayOneShot(menuSound2);
				settingsMenuGUI.enabled = false;
				slowMoGUI.enabled = false;
				unlimitedAmmoGUI.enabled = false;
				thumbstickControlGUI.enabled = false;
				accessoriesMenuGUI.enabled = true;
				laserGUI.enabled = true;
				torchGUI.enabled = true;
				scopeGUI.enabled = true;
				silencerGUI.enabled = true;
	}
	
	//Scope
	public virtual void CheckScope()
	{
	if(scopeGUI.guiTexture.HitTest(fingerPos))
		{
		ToggleScope();
		}
	}
	/// <summary>
	/// Only the renderer on the visible side is changed; ToggleOtherSide moves an attached scope
	/// across when the view swaps.
	/// </summary>
	public virtual void ToggleScope()
	{
		if(scopeActive == true){
		scopeActive = false;
		audio.PlayOneShot(menuSound1);
		scopeGUI.texture = scopeDetachedTexture;
		if(viewNormal == true){scope.renderer.enabled = false;}else{scopeOtherSide.renderer.enabled = false;}
		}else{
		scopeActive = true;
		audio.PlayOneShot(menuSound2);
		scopeGUI.texture = scopeAttachedTexture;
		if(viewNormal == true){scope.renderer.enabled = true;}else{scopeOtherSide.renderer.enabled = true;}
		}
	}
	
	//Laser
	public virtual void CheckLaser()
	{
	if(laserGUI.guiTexture.HitTest(fingerPos))
		{
		ToggleLaser();
		}
	}
	/// <summary>
	/// Detaching also switches the beam off and disables its trigger collider, so the
	/// CheckColliders raycast can no longer hit it. Attaching shows the laser body but leaves the
	/// beam off until its collider is tapped.
	/// </summary>
	public virtual void ToggleLaser()
	{
		if(laserActive == true){
		laserActive = false;
		laserBeamOn = false;
		laserTriggerCollider.SetActiveRecursively(false);
		audio.PlayOneShot(menuSound1);
		laserGUI.texture = laserDetachedTexture;
		if(viewNormal == true){laser.renderer.enabled = false; laserBeam.renderer.enabled = false;}else{laserOtherSide.renderer.enabled = false; laserBeamOtherSide.renderer.enabled = false;}
		}else{
		laserActive = true;
		laserTriggerCollider.SetActiveRecursively(true);
		audio.PlayOneShot(menuSound2);
		laserGUI.texture = laserAttachedTexture;
		if(viewNormal == true){laser.renderer.enabled = true;}else{laserOtherSide.renderer.enabled = true;}
		}
	}

	//Torch
	public virtual void CheckTorch()
	{
	if(torchGUI.guiTexture.HitTest(fingerPos))
		{
		ToggleTorch();
		}
	}
	/// <summary>
	/// Same pattern as the laser: detaching turns the glow and its collider off, and attaching
	/// leaves the torch unlit.
	/// </summary>
	public virtual void ToggleTorch()
	{
		if(torchActive == true){
		torchActive = false;
		torchOn = false;
		torchTriggerCollider.SetActiveRecursively(false);
		audio.PlayOneShot(menuSound1);
		torchGUI.texture = torchDetachedTexture;
		if(viewNormal == true){torch.renderer.enabled = false; torchGlow.renderer.enabled = false;}else{torchOtherSide.renderer.enabled = false; torchGlowOtherSide.renderer.enabled = false;}
		}else{
		torchActive = true;
		torchTriggerCollider.SetActiveRecursively(true);
		audio.PlayOneShot(menuSound2);
		torchGUI.texture = torchAttachedTexture;
		if(viewNormal == true){torch.renderer.enabled = true;}else{torchOtherSide.renderer.enabled = true;}
		}
	}

	//Silencer
	public virtual void CheckSilencer()
	{
	if(silencerGUI.guiTexture.HitTest(fingerPos))
		{
		ToggleSilencer();
		}
	}
	/// <summary>
	/// The silenced flag is shared with the camera control script and changes how Update moves the
	/// camera. While zoomed in the touch pad GUI is left alone, since Zoom handles it.
	/// </summary>
	public virtual void ToggleSilencer()
	{
		if(silenced == true){
		cameraControlScript.silenced = false;
		if(zoomedIn == false){cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());}
		silenced = false;
		audio.PlayOneShot(menuSound1);
		silencerGUI.texture = silencerDetachedTexture;
		if(viewNormal == true){silencer.renderer.enabled = false;}else{silencerOtherSide.renderer.enabled = false;}
		}else{
		silenced = true;
		if(zoomedIn == false){cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());}
		cameraControlScript.silenced = true;
		audio.PlayOneShot(menuSound2);
		silencerGUI.texture = silencerAttachedTexture;
		if(viewNormal == true){silencer.renderer.enabled = true;}else{silencerOtherSide.renderer.enabled = true;}
		}
	}
	
	
	/// <summary>
	/// Eases the camera back toward the current side's rest position over 31 waits of 0.016 s
	/// scaled time.
	/// </summary>
	public virtual IEnumerator ReturnCamera()
	{
	int down = 1;
	while(down < 32) 
	{
		cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition+new Vector3(0, 0, viewDifferentOffset), Time.deltaTime*25);
		yield return new WaitForSeconds(0.016f*slowMoFactor);
		down++;
	}
	}
	
	//Swap Sides
	public virtual void CheckOtherSide()
	{
	// Ignored while a swap is still running, so the two renderer sets cannot get out of step.
	if(otherSideGUI.guiTexture.HitTest(fingerPos) && movingToOtherSide == false)
		{
		StartCoroutine(ToggleOtherSide());
		}
	}
	
	/// <summary>
	/// Swaps the view to the other side of the gun. First the offsets go to 1.72 and 0.175, so
	/// Update starts moving the camera. After 0.25 s every visible part is swapped for its
	/// counterpart, attached accessories included, and the camera turns to yaw 180 or back to 0.
	/// The final offset is then set and movingToOtherSide stays true for another 0.2 s.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide()
	{
	movingToOtherSide = true;
	if(viewNormal == true)
	{
	viewNormal = false;
	viewDifferentOffset = 1.72f;
	viewHeightJumpOffset = 0.175f;
	yield return new WaitForSeconds(0.25f*slowMoFactor);
	// gunBack replaces gunBody on the other side, so the body is hidden rather than mirrored.
	gunBack.renderer.enabled = true;
	gunBody.renderer.enabled = false;
	slide.renderer.enabled = false;
	slideOtherSide.renderer.enabled = true;
	frontBrace.renderer.enabled = false;
	frontBraceOtherSide.renderer.enabled = true;
	coverBit.renderer.enabled = false;
	coverBitOtherSide.renderer.enabled = true;
	magazineFrontOtherSide.renderer.enabled = true;
	magazineBackOtherSide.renderer.enabled = true;
	bulletPlaneOtherSide.renderer.enabled = true;
	bulletsOtherSide.renderer.enabled = true;
	bullets.renderer.enabled = false;
	magazineParent.renderer.enabled = false;
	magazineBack.renderer.enabled = false;
	bulletPlane.renderer.enabled = false;
	// Only the hider BulletHider last chose is moved across, so the top or bottom round stays
	// hidden the same way.
	if(topBulletHidden == true)
	{
	topBulletHiderOtherSide.renderer.enabled = true;
	topBulletHider.renderer.enabled = false;
	}else{
	bottomBulletHiderOtherSide.renderer.enabled = true;
	bottomBulletHider.renderer.enabled = false;
	}
	if(scopeActive == true)
	{
	scopeOtherSide.renderer.enabled = true;
	scope.renderer.enabled = false;
	}
	if(laserActive == true)
	{
	laserOtherSide.renderer.enabled = true;
	laser.renderer.enabled = false;
	if(laserBeamOn == true)
	{
	laserBeam.renderer.enabled = false;
	laserBeamOtherSide.renderer.enabled = true;
	}
	}
	if(torchActive == true)
	{
	torchOtherSide.renderer.enabled = true;
	torch.renderer.enabled = false;
	if(torchOn == true)
	{
	torchGlowOtherSide.renderer.enabled = true;
	torchGlow.renderer.enabled = false;
	}
	}
	if(silenced == true)
	{
	silencer.renderer.enabled = false;
	silencerOtherSide.renderer.enabled = true;
	}
	// A negative x scale mirrors the clip indicator so it reads the right way from behind the gun.
	clipIndicator.transform.localScale = new Vector3(-0.2833f, 0.0833f, 1);
	// Reapplying the current tutorial step moves its overlays to that side's positions.
	if(isTutorialOn == true){TutorialStep(tutorialStep);}
	Vector3 otherSideAngles = mainCamera.transform.localEulerAngles;
	otherSideAngles.y = 180;
	mainCamera.transform.localEulerAngles = otherSideAngles;
	viewDifferentOffset = 3.4f;
	viewHeightJumpOffset = 0;
	yield return new WaitForSeconds(0.2f);
	movingToOtherSide = false;
	}else{
	viewNormal = true;
	viewDifferentOffset = 1.72f;
	viewHeightJumpOffset = 0.175f;
	yield return new WaitForSeconds(0.25f*slowMoFactor);
	gunBack.renderer.enabled = false;
	gunBody.renderer.enabled = true;
	slide.renderer.enabled = false;
	if(scopeActive == true)
	{
	scope.renderer.enabled = true;
	scopeOtherSide.renderer.enabled = false;
	}
	if(laserActive == true)
	{
	laserOtherSide.renderer.enabled = false;
	laser.renderer.enabled = true;
	if(laserBeamOn == true)
	{
	laserBeam.renderer.enabled = true;
	laserBeamOtherSide.renderer.enabled = false;
	}
	}
	if(torchActive == true)
	{
	torchOtherSide.renderer.enabled = false;
	torch.renderer.enabled = true;
	if(torchOn == true)
	{
	torchGlowOtherSide.renderer.enabled = false;
	torchGlow.renderer.enabled = true;
	}
	}
	if(silenced == true)
	{
	silencer.renderer.enabled = true;
	silencerOtherSide.renderer.enabled = false;
	}
	slide.renderer.enabled = true;
	slideOtherSide.renderer.enabled = false;
	frontBrace.renderer.enabled = true;
	frontBraceOtherSide.renderer.enabled = false;
	coverBit.renderer.enabled = true;
	coverBitOtherSide.renderer.enabled = false;
	magazineFrontOtherSide.renderer.enabled = false;
	magazineBackOtherSide.renderer.enabled = false;
	bulletPlaneOtherSide.renderer.enabled = false;
	bulletsOtherSide.renderer.enabled = false;
	bullets.renderer.enabled = true;
	magazineParent.renderer.enabled = true;
	magazineBack.renderer.enabled = true;
	bulletPlane.renderer.enabled = true;
	if(topBulletHidden == true)
	{
	topBulletHiderOtherSide.renderer.enabled = false;
	topBulletHider.renderer.enabled = true;
	}else{
	bottomBulletHiderOtherSide.renderer.enabled = false;
	bottomBulletHider.renderer.enabled = true;
	}
	if(isTutorialOn == true){TutorialStep(tutorialStep);}
	clipIndicator.transform.localScale = new Vector3(0.2833f, 0.0833f, 1);
	Vector3 normalAngles = mainCamera.transform.localEulerAngles;
	normalAngles.y = 0;
	mainCamera.transform.localEulerAngles = normalAngles;
	viewDifferentOffset = 0;
	viewHeightJumpOffset = 0;
	yield return new WaitForSeconds(0.2f);
	movingToOtherSide = false;
	}
	}
	
	//Fire Mode
	public virtual void CheckFireMode()
	{
	// Raw pixel thresholds on the press point: a press right of x 370 and above y 283 toggles the
	// selector.
	if(downX > 370 && downY > 283)
		{
		ToggleFireMode();
		}
	}
	
	/// <summary>
	/// Cycles fireMode 0 → 1 → 2 → 0, playing the matching selector animation and updating the
	/// switch indicator texture.
	/// </summary>
	public virtual void ToggleFireMode()
	{
	Debug.Log("Selector Switch activated");
	audio.PlayOneShot(menuSound1);
	int currentFireMode = fireMode;
	if(currentFireMode == 0)
	{
	Debug.Log("Gun Set to Semi");
	fireMode = 1;
	gunBody.animation.Play("FireSemi");
	switchIndicator.texture = switchSemi;
	}else if(currentFireMode == 1)
	{
	Debug.Log("Gun Set To Safety");
	fireMode = 2;
	gunBody.animation.Play("FireSafety");
	switchIndicator.texture = switchSafe;
	}else if(currentFireMode == 2)
	{
	Debug.Log(" Gun Set To Auto");
	fireMode = 0;
	gunBody.animation.Play("FireAuto");
	switchIndicator.texture = switchAuto;
	}
	}
	
	//Settings
	public virtual void CheckSettings()
	{
	// Outside accessories, the settings button opens settings only when closed and not busy.
	// Inside accessories, the settings tab sets backToSettings so ToggleSettings returns to the
	// settings panel.
	if(isAccessoriesMenu == false)
	{
	if(GUISettingsButton.guiTexture.HitTest(fingerPos) && isSettingsMenu == false && isBusy == false)
		{
		StartCoroutine(ToggleSettings());
		}
	}else if(GUIControlSettingsTab.guiTexture.HitTest(fingerPos))
	{
	backToSettings = true;
	StartCoroutine(ToggleSettings());
	}
	}
	
	/// <summary>
	/// Four cases. Closing from accessories hides both panels. The settings tab in accessories goes
	/// back to settings. Closing from settings hides it. Opening from the gun screen shows settings
	/// and hides the side-swap button. isBusy covers the frame of the change, which stops
	/// CheckSettings from opening the panel again in the same press.
	/// </summary>
	public virtual IEnumerator ToggleSettings()
	{
	isBusy = true;
	if(isSettingsMenu == true)
	{
		if(isAccessoriesMenu == true && backToSettings == false)
		{
		audio.PlayOneShot(menuSound1);
		isSettingsMenu = false;
		isAccessoriesMenu = false;
		accessoriesMenuGUI.enabled = false;
		scopeGUI.enabled = false;
		laserGUI.enabled = false;
		silencerGUI.enabled = false;
		torchGUI.enabled = false;
		isSettingsMenu = false;
		GUISettingsButton.texture = settingsButtonInactiveGUI;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		otherSideGUI.enabled = true;
		topMenuGUI.enabled = false;
		}else if(isAccessoriesMenu == true && backToSettings == true)
		{
		audio.PlayOneShot(menuSound2);
		isSettingsMenu = true;
		isAccessoriesMenu = false;
		laserGUI.enabled = false;
		torchGUI.enabled = false;
		scopeGUI.enabled = false;
		silencerGUI.enabled = false;
		GUISettingsButton.texture = settingsButtonActiveGUI;
		settingsMenuGUI.enabled = true;
		accessoriesMenuGUI.enabled = false;
		slowMoGUI.enabled = true;
		unlimitedAmmoGUI.enabled = true;
		thumbstickControlGUI.enabled = true;
		otherSideGUI.enabled = false;
		topMenuGUI.enabled = true;
		backToSettings = false;
		// Opening settings closes the tutorial, whose overlays would sit on top of the panel.
		if(isTutorialOn == true){ToggleTutorialObjects();}
		}else
		{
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
	}else{
	audio.PlayOneShot(menuSound2);
	isSettingsMenu = true;
	isAccessoriesMenu = false;
	laserGUI.enabled = false;
	torchGUI.enabled = false;
	scopeGUI.enabled = false;
	silencerGUI.enabled = false;
	GUISettingsButton.texture = settingsButtonActiveGUI;
	settingsMenuGUI.enabled = true;
	accessoriesMenuGUI.enabled = false;
	slowMoGUI.enabled = true;
	unlimitedAmmoGUI.enabled = true;
	thumbstickControlGUI.enabled = true;
	otherSideGUI.enabled = false;
	topMenuGUI.enabled = true;
	if(isTutorialOn == true){ToggleTutorialObjects();}
	}
	yield return null;
	isBusy = false;
	}
	
	public virtual void CheckCloseSettings()
	{
	// A press anywhere outside the settings panel closes it. The select-gun button is excluded so
	// it can load the next scene.
	if(!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu == true && !GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
		StartCoroutine(ToggleSettings());
		}
	}
	
	//Check Tutorial Mode
	public virtual void CheckTutorial()
	{
	if(GUITutorialButton.guiTexture.HitTest(fingerPos))
		{		
		ToggleTutorialObjects();
		Debug.Log("Tutorial");
		}
	}
	
	/// <summary>
	/// Turning the tutorial on leaves slow motion and zooms out of the scope view (not the stock
	/// view) before showing the current step. Turning it off hides the text and arrow at once and
	/// fades out any slide or trigger overlay.
	/// </summary>
	public virtual void ToggleTutorialObjects()
	{
	 if(isTutorialOn == false)
	 {
	 if(isSlowMo == true){SlowMo();}
	 
	 GUITutorialButton.texture = tutorialButtonActiveGUI;
	 isTutorialOn = true;
	 tutorialText.enabled = true;
	 	if(stockActive == true)
	 	{
		}else if(zoomedIn == true){
		StartCoroutine(Zoom());
		}
	//This will check the correct tutorial step
	TutorialStep(tutorialStep);
	 }else{
	 isTutorialOn = false;
	 tutorialText.enabled = false;
	 TutorialArrow.enabled = false;
	 GUITutorialButton.texture = tutorialButtonInactiveGUI;
	 if(TutorialTrigger.enabled == true){StartCoroutine(FadeOut(TutorialTrigger));}
	 if(TutorialSlide.enabled == true){StartCoroutine(FadeOut(TutorialSlide));}
	 }
	}
	
	
	
	/// <summary>
	/// Eases the arrow toward arrowDestination at 4·deltaTime/slowMoFactor per step while step 1 is
	/// shown. Its 0.016 s wait is not scaled by slowMoFactor. arrowAnimating keeps TutorialStep
	/// from starting a second copy.
	/// </summary>
	public virtual IEnumerator AnimateArrow()
	{
	TutorialArrow.enabled = true;
	Transform arrowTransform;
	arrowTransform = TutorialArrow.transform;
	arrowAnimating = true;
	while(tutorialStep == 1 && isTutorialOn == true)
	{
	Vector3 arrowPosition = arrowTransform.position;
	arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime*4/slowMoFactor);
	arrowTransform.position = arrowPosition;
	yield return new WaitForSeconds(0.016f);
	}
	arrowAnimating = false;
	}
	
	//Fire Button
	public virtual void CheckFireButton()
	{
	if(GUIFireButton.guiTexture.HitTest(fingerPos))
		{
		// Inside the 0.11 s after a release, the stored tap count is left alone; see autoFireHold.
		if(autoFireHold == false)			//Auto Fire Hold Counter in use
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
	//AutoFireHold
	public virtual IEnumerator AutoFireHold () 
	{
	autoFireHold = true;
	yield return new WaitForSeconds(0.11f);
	autoFireHold = false;
	}
	
	/// <summary>
	/// Shared firing path for the fire button and shake. In safety mode it returns before anything
	/// changes. Otherwise it fires the chambered round and refills the chamber from the magazine.
	/// From a fresh rack (chambered, 49 left) the first 49 shots empty the magazine and the 50th
	/// clears chambered. Only auto mode (fireMode 0) starts the repeat timer and the 0.2 s isFiring
	/// window.
	/// </summary>
	public virtual void FireFromButton ()
	{
	Debug.Log("Player Touched the GuiFireButton");
	
	if(isBusy == false)
	{
	if(chambered == true)
		{
		if(fireMode != 2)
		{
		FireGun();
		}else{
		return;
		}
		if(fireMode == 0)
		{
		StartCoroutine(ConstantFireTimer());
		}
		// ammo is read after FireGun: with ammo 0 the round just fired was the last, so the
		// chamber empties.
		if(ammo == 0){chambered = false;}
		if(ammo > 0)
		{
		ammo--;
		UpdateClip();
		}
		if(unlimitedAmmo == true)
		{
		// With unlimited ammo, a pending bump still leaves the chamber empty.
		if(needsBump == true){chambered = false;}
		}
		if(fireMode == 0)
		{StartCoroutine(triggerHold());}
		}else{
		Debug.Log("Not Chambered");
		//play empty click sound
		audio.PlayOneShot(emptyClick);
		}
		
		GUIFireButton.texture = fireButtonActiveGUI;
	}
	}
	/// <summary>
	/// Repeats a shot every 0.068 s of scaled time, about 14.7 rounds per second, while the press
	/// that started it has not been released.
	/// </summary>
	public virtual IEnumerator ConstantFireTimer()
	{
	yield return new WaitForSeconds(0.068f);
	if(triggerTapReference == currentTapReference) //Button has only been tapped once
	{
	CheckAutoFire();
	}
	}
	
	/// <summary>
	/// Reached only through ConstantFireTimer, which only auto mode starts. Each shot starts the
	/// next timer, so fire stops on release, on trigger-up or when the chamber is empty. The empty
	/// branch clicks once and starts no new timer.
	/// </summary>
	public virtual void CheckAutoFire()
	{
	if(triggerHeldDown == true)
	{
	if(chambered == true)
	{
		
		FireGun();	
		StartCoroutine(ConstantFireTimer());
		
		if(ammo == 0){chambered = false;}
		if(ammo > 0)
		{
		ammo--;
		UpdateClip();
		}
		if(unlimitedAmmo == true)
		{
		if(needsBump == true){chambered = false;}
		}
	}else{
		Debug.Log("Not Chambered");
		//play empty click sound
		audio.PlayOneShot(emptyClick);
	}
	}
	}
	
	//Reload
	public virtual void CheckReloadButton()
	{
	if(GUIControlReload.guiTexture.HitTest(fingerPos))
	{
		// When a bump is pending, the reload button refills through Bump instead of a full reload.
		if(needsBump == false)
		{
		Debug.Log("Touched Reload");
		cameraControlScript.SetNavigate(false);
		StartCoroutine(Reload());
		}else{
		Debug.Log("touch Bump");
		needsBump = false;
		StartCoroutine(Bump());
		}
	}
	}
	/// <summary>
	/// Refused while busy or firing. ammo drops to 0 and the clip indicator is moved to layer 0 for
	/// the reload. The animation and sound steps take 1.2 + 0.4 + 0.45 + 0.3 + 0.25 = 2.6 s of
	/// scaled time, then ammo is 50 again and the layer is set back to 8. A chambered round is
	/// kept.
	/// </summary>
	public virtual IEnumerator Reload()
	{
		if(isBusy == false && isFiring == false)
		{
		//turns off clip indicator during reload
		clipIndicator.gameObject.layer = 0;
		ammo = 0;
		isBusy = true;
		magazineParent.animation.Rewind("Reload1");
		magazineParent.animation.Play("Reload1");
		audio.PlayOneShot(reload1);
		yield return new WaitForSeconds(1.2f);
		magazineParent.animation.Rewind("BulletReset");
		magazineParent.animation.Play("BulletReset");
		yield return new WaitForSeconds(0.4f);
		magazineParent.animation.Rewind("Reload2");
		magazineParent.animation.Play("Reload2");
		yield return new WaitForSeconds(0.45f);
		audio.PlayOneShot(reload2);
		yield return new WaitForSeconds(0.3f);
		audio.PlayOneShot(reload3);
		yield return new WaitForSeconds(0.25f);
		clipFull.active = true;
		isBusy = false;
		ammo = 50;
		UpdateClip();
		//reactivates clip indicator after reload
		clipIndicator.gameObject.layer = 8;
		
		//Tutorial
		if(chambered == false){TutorialStep(1);}else{TutorialStep(3);}
		}
	}
	/// <summary>
	/// Refills to 50 at once and plays the bump animation that matches whether topLock is set. The
	/// wait at the end only delays the coroutine's finish.
	/// </summary>
	public virtual IEnumerator Bump()
	{
		ammo = 50;
		UpdateClip();
		audio.PlayOneShot(reload3);
		Debug.Log("Bumped");                                           
		if(topLock == false)
		{
		gunBody.animation.Rewind("Bump");
		gunBody.animation.Play("Bump");
		}else{
		gunBody.animation.Rewind("BumpToplock");
		gunBody.animation.Play("BumpToplock");
		}
		yield return new WaitForSeconds(0.3f);
	}
	//Colliders
	public virtual void CheckColliders()
	{
	// Casts a ray up to 5 units from Camera.main through the press point. The hit collider's name
	// decides which control is meant, and nothing is done while a shot's isFiring window is open.
	if(isFiring == false)
	{
	Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if(Physics.Raycast(ray, out hit, 5))
   	{
                // Each side has its own laser collider, so both names toggle the same beam; the
                // tap does nothing unless the laser is attached.
                if(hit.collider.name == "LaserTriggerControl" || hit.collider.name == "LaserTriggerControl2")
				{
				if(laserActive == true)
				{
				if(laserBeamOn == true)
				{
				laserBeamOn = false;
				audio.PlayOneShot(laserBeamOffSound);
				if(viewNormal == true){laserBeam.renderer.enabled = false;}else{laserBeamOtherSide.renderer.enabled = false;}
				}else
				{
				laserBeamOn = true;
				audio.PlayOneShot(laserBeamOnSound);
				if(viewNormal == true){laserBeam.renderer.enabled = true;}else{laserBeamOtherSide.renderer.enabled = true;}
				}
				}
				}
				if(hit.collider.name == "TorchTriggerControl" || hit.collider.name == "TorchTriggerControl2")
				{
				if(torchActive == true)
				{
				if(torchOn == true)
				{
				torchOn = false;
				// The torch plays the same clip for on and off.
				audio.PlayOneShot(torchOnSound);
				if(viewNormal == true){torchGlow.renderer.enabled = false;}else{torchGlowOtherSide.renderer.enabled = false;}
				}else
				{
				torchOn = true;
				audio.PlayOneShot(torchOnSound);
				if(viewNormal == true){torchGlow.renderer.enabled = true;}else{torchGlowOtherSide.renderer.enabled = true;}
				}
				}
				}
				
				// The trigger collider fires on tap only when not zoomed in; when zoomed,
				// SlideTouch handles it as a drag. Semi mode here gets the shorter 0.08 s isFiring
				// window.
				if(hit.collider.name == "TriggerControl" && zoomedIn == false)
				{
		 		triggerHeldDown = true;
		Debug.Log("Player Touched the trigger");
		cameraControlScript.SetNavigate(false);
		
		if(autoFireHold == false)			//Auto Fire Hold Counter in use
		{
		currentTapReference = triggerTapReference;
		}
		
		if(isBusy == false)
		{
		if(chambered == true)
		{
		
		if(fireMode != 2)
		{
		FireGun();
		}else{
		return;
		}
		if(fireMode == 0)
		{
		StartCoroutine(ConstantFireTimer());
		}
		if(ammo == 0){chambered = false;}
		if(ammo > 0)
		{
		ammo--;
		UpdateClip();
		}
		if(unlimitedAmmo == true)
		{
		if(needsBump == true){chambered = false;}
		}
		if(fireMode == 0)
		{StartCoroutine(triggerHold());}else{
		StartCoroutine(SlowTriggerHold());
		}
		}else{
		Debug.Log("Not Chambered");
		//play empty click sound
		audio.PlayOneShot(emptyClick);
		}
		}
   		}
		}
		}
	}

	/// <summary>
	/// Plays the shot and its effects only; callers update ammo and chambered. With ammo already 0
	/// when a shot fires, the tutorial moves to step 4. Rewinding first makes quick shots restart
	/// the Fire animation.
	/// </summary>
	public virtual void FireGun()
	{
	if(isTutorialOn == true && firstBulletFired == false)
	{
	firstBulletFired = false;
	StartCoroutine(FadeOut(TutorialTrigger));
	}
	if(ammo == 0){TutorialStep(4);}
	gunBody.animation.Rewind("Fire");
	gunBody.animation.Play("Fire");
		StartCoroutine(EjectShell());
        Flash();
	}
	
	/// <summary>
	/// After 0.065 s it reuses the next pooled shell. The pool index wraps 14 → 0 → 1 through the
	/// modulo and increment. At normal speed the slow spin is always used; slow motion picks slow
	/// or fast at random. Random.Range with int bounds gives 0 to 5, so the landing sound comes 0.5
	/// to 1.0 s later.
	/// </summary>
	public virtual IEnumerator EjectShell()
	{
	yield return new WaitForSeconds(0.065f);
	GameObject shell = null;
	int ejectShellEmitter = ejectShellReference;
	if(ejectShellEmitter == 1){shell = shell1;}
	if(ejectShellEmitter == 2){shell = shell2;}
	if(ejectShellEmitter == 3){shell = shell3;}
	if(ejectShellEmitter == 4){shell = shell4;}
	if(ejectShellEmitter == 5){shell = shell5;}
	if(ejectShellEmitter == 6){shell = shell6;}
	if(ejectShellEmitter == 7){shell = shell7;}
	if(ejectShellEmitter == 8){shell = shell8;}
	if(ejectShellEmitter == 9){shell = shell9;}
	if(ejectShellEmitter == 10){shell = shell10;}
	if(ejectShellEmitter == 11){shell = shell11;}
	if(ejectShellEmitter == 12){shell = shell12;}
	if(ejectShellEmitter == 13){shell = shell13;}
	if(ejectShellEmitter == 14){shell = shell14;}
	
	// Resets the sprite to the first cell before the shell is shown again.
	shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f, 0.0f));
	shell.active = true;
	shell.animation.Rewind("Eject");
	shell.animation.Play("Eject");
	ejectShellReference %= 14;
	ejectShellReference++;
	int spinSpeed = 0;
	if(isSlowMo == true){spinSpeed = Random.Range (0, 2);}
	if(spinSpeed == 0)
	{StartCoroutine(ShellSpinSlow(shell));}else{StartCoroutine(ShellSpinFast(shell));}
	float waitTime = Random.Range (0, 6);
	waitTime = waitTime/10;
	yield return new WaitForSeconds(0.50f + waitTime);
	// Stop then Play restarts the chosen source, which then moves round-robin to the next.
	shellSoundMaker[shellSoundEmitter].Stop();
	shellSoundMaker[shellSoundEmitter].Play();
	shellSoundEmitter++;
	if(shellSoundEmitter == shellSoundMaker.Length)
	{
		shellSoundEmitter = 0;
	}
	}
	
	/// <summary>
	/// Random.Range(0, 2) gives 0 or 1 and picks one of two loop clips; shellLoopPlaying stays true
	/// for roughly that clip's length.
	/// </summary>
	public virtual IEnumerator PlayShellLoop ()
	{
	int randomRef = Random.Range (0, 2);
	if(randomRef == 0)
	{
	Debug.Log("Playing Loop 1");
	shellLoopPlaying = true;
	audio.PlayOneShot (shellLoop);
	yield return new WaitForSeconds(2.6f);
	shellLoopPlaying = false;
	}else{
	Debug.Log("Playing Loop 2");
	shellLoopPlaying = true;
	audio.PlayOneShot (shellLoop2);
	yield return new WaitForSeconds(2);
	shellLoopPlaying = false;
	}
	}
	
	/// <summary>
	/// Steps the shell's texture offset through a sheet of 8 columns 0.125 wide and rows 0.0625
	/// apart. Two passes of columns 1–7 over four rows each cover rows 0 to 7, 56 frames at
	/// animationFrameTime apiece.
	/// </summary>
	public virtual IEnumerator ShellSpinSlow (GameObject shell)
	{
	yield return new WaitForSeconds(0.02f);
	float up = 1;
	while(up < 8) 
	{
	shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*up, 0.0f));
	yield return new WaitForSeconds(animationFrameTime);
	shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*up, -0.0625f));
	yield return new WaitForSeconds(animationFrameTime);
	shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*up, -0.125f));
	yield return new WaitForSeconds(animationFrameTime);
	shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*up, -0.1875f));
	yield return new WaitForSeconds(animationFrameTime);
	up += 1.0f;
	}
	up = 1;
	while(up < 8) 
	{
	shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*up, -0.25f));
	yield return new WaitForSeconds(animationFrameTime);
	shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*up, -0.3125f));
	yield return new WaitForSeconds(animationFrameTime);
	shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*up, -0.375f));
	yield return new WaitForSeconds(animationFrameTime);
	shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*up, -0.4375f));
	yield return new WaitForSeconds(animationFrameTime);
	up += 1.0f;
	}
	}
	
	/// <summary>
	/// Runs the same sheet but skips every other row, 28 frames per cycle, and plays the cycle
	/// twice.
	/// </summary>
	public virtual IEnumerator ShellSpinFast (GameObject shell)
	{
	int repeat = 0;
	while(repeat < 2)
	{
	float up = 1;
	while(up < 8) 
	{
	shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*up, 0.0f));
	yield return new WaitForSeconds(animationFrameTime);
	shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*up, -0.125f));
	yield return new WaitForSeconds(animationFrameTime);
	up += 1.0f;
	}
	up = 1;
	while(up < 8) 
	{
	shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*up, -0.25f));
	yield return new WaitForSeconds(animationFrameTime);
	shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*up, -0.375f));
	yield return new WaitForSeconds(animationFrameTime);
	up += 1.0f;
	}
	repeat++;
	}
	}
	
	/// <summary>
	/// Redraws the indicator and magazine for the current ammo. Counts outside 0–50 match no case
	/// and change nothing. Even counts hide the top round and odd counts the bottom one, so the
	/// visible stagger alternates with each shot.
	/// </summary>
	public virtual void UpdateClip()
	{
	int tempAmmo = ammo;
	switch (tempAmmo)
	{				
	case 0:
	//magazine indicator
	clipIndicator.texture = ammo0;
	magazineParent.animation.Play("ammo0");
	BulletHider(true);
	break;
	case 1:
	//magazine indicator
	clipIndicator.texture = ammo1;
	magazineParent.animation.Play("ammo1");
	BulletHider(false);
	// With unlimited ammo, reaching one round sets ammo back to 50. The display follows on the
	// next UpdateClip call.
	if(unlimitedAmmo == true){ammo = 50;}
	break;
	case 2:
	//magazine indicator
	clipIndicator.texture = ammo2;
	magazineParent.animation.Play("ammo2");
	BulletHider(true);
	break;
	case 3:
	//magazine indicator
	clipIndicator.texture = ammo3;
	magazineParent.animation.Play("ammo3");
	BulletHider(false);
	break;
	case 4:
	//magazine indicator
	clipIndicator.texture = ammo4;
	magazineParent.animation.Play("ammo4");
	BulletHider(true);
	break;
	case 5:
	//magazine indicator
	clipIndicator.texture = ammo5;
	magazineParent.animation.Play("ammo5");
	BulletHider(false);
	break;
	case 6:
	//magazine indicator
	clipIndicator.texture = ammo6;
	magazineParent.animation.Play("ammo6");
	BulletHider(true);
	break;
	case 7:
	//magazine indicator
	clipIndicator.texture = ammo7;
	magazineParent.animation.Play("ammo7");
	BulletHider(false);
	break;
	case 8:
	//magazine indicator
	clipIndicator.texture = ammo8;
	magazineParent.animation.Play("ammo8");
	BulletHider(true);
	break;
	case 9:
	//magazine indicator
	clipIndicator.texture = ammo9;
	magazineParent.animation.Play("ammo9");
	BulletHider(false);
	break;
	case 10:
	//magazine indicator
	clipIndicator.texture = ammo10;
	magazineParent.animation.Play("ammo10");
	BulletHider(true);
	break;
	case 11:
	//magazine indicator
	clipIndicator.texture = ammo11;
	magazineParent.animation.Play("ammo11");
	BulletHider(false);
	break;
	case 12:
	//magazine indicator
	clipIndicator.texture = ammo12;
	magazineParent.animation.Play("ammo12");
	BulletHider(true);
	break;
	case 13:
	//magazine indicator
	clipIndicator.texture = ammo13;
	magazineParent.animation.Play("ammo13");
	BulletHider(false);
	break;
	case 14:
	//magazine indicator
	clipIndicator.texture = ammo14;
	magazineParent.animation.Play("ammo14");
	BulletHider(true);
	break;
	case 15:
	//magazine indicator
	clipIndicator.texture = ammo15;
	magazineParent.animation.Play("ammo15");
	BulletHider(false);
	break;
	case 16:
	//magazine indicator
	clipIndicator.texture = ammo16;
	magazineParent.animation.Play("ammo16");
	BulletHider(true);
	break;
	case 17:
	//magazine indicator
	clipIndicator.texture = ammo17;
	magazineParent.animation.Play("ammo17");
	BulletHider(false);
	break;
	case 18:
	//magazine indicator
	clipIndicator.texture = ammo18;
	magazineParent.animation.Play("ammo18");
	BulletHider(true);
	break;
	case 19:
	//magazine indicator
	clipIndicator.texture = ammo19;
	magazineParent.animation.Play("ammo19");
	BulletHider(false);
	break;
	case 20:
	//magazine indicator
	clipIndicator.texture = ammo20;
	magazineParent.animation.Play("ammo20");
	BulletHider(true);
	break;
	case 21:
	//magazine indicator
	clipIndicator.texture = ammo21;
	magazineParent.animation.Play("ammo21");
	BulletHider(false);
	break;
	case 22:
	//magazine indicator
	clipIndicator.texture = ammo22;
	magazineParent.animation.Play("ammo22");
	BulletHider(true);
	break;
	case 23:
	//magazine indicator
	clipIndicator.texture = ammo23;
	magazineParent.animation.Play("ammo23");
	BulletHider(false);
	break;
	case 24:
	//magazine indicator
	clipIndicator.texture = ammo24;
	magazineParent.animation.Play("ammo24");
	BulletHider(true);
	break;
	case 25:
	//magazine indicator
	clipIndicator.texture = ammo25;
	magazineParent.animation.Play("ammo25");
	BulletHider(false);
	break;
	case 26:
	//magazine indicator
	clipIndicator.texture = ammo26;
	magazineParent.animation.Play("ammo26");
	BulletHider(true);
	break;
	case 27:
	//magazine indicator
	clipIndicator.texture = ammo27;
	magazineParent.animation.Play("ammo27");
	BulletHider(false);
	break;
	case 28:
	//magazine indicator
	clipIndicator.texture = ammo28;
	magazineParent.animation.Play("ammo28");
	BulletHider(true);
	break;
	case 29:
	//magazine indicator
	clipIndicator.texture = ammo29;
	magazineParent.animation.Play("ammo29");
	BulletHider(false);
	break;
	case 30:
	//magazine indicator
	clipIndicator.texture = ammo30;
	magazineParent.animation.Play("ammo30");
	BulletHider(true);
	break;
	case 31:
	//magazine indicator
	clipIndicator.texture = ammo31;
	magazineParent.animation.Play("ammo31");
	BulletHider(false);
	break;
	case 32:
	//magazine indicator
	clipIndicator.texture = ammo32;
	magazineParent.animation.Play("ammo32");
	BulletHider(true);
	break;
	case 33:
	//magazine indicator
	clipIndicator.texture = ammo33;
	magazineParent.animation.Play("ammo33");
	BulletHider(false);
	break;
	case 34:
	//magazine indicator
	clipIndicator.texture = ammo34;
	magazineParent.animation.Play("ammo34");
	BulletHider(true);
	break;
	case 35:
	//magazine indicator
	clipIndicator.texture = ammo35;
	magazineParent.animation.Play("ammo35");
	BulletHider(false);
	break;
	case 36:
	//magazine indicator
	clipIndicator.texture = ammo36;
	magazineParent.animation.Play("ammo36");
	BulletHider(true);
	break;
	case 37:
	//magazine indicator
	clipIndicator.texture = ammo37;
	magazineParent.animation.Play("ammo37");
	BulletHider(false);
	break;
	case 38:
	//magazine indicator
	clipIndicator.texture = ammo38;
	magazineParent.animation.Play("ammo38");
	BulletHider(true);
	break;
	case 39:
	//magazine indicator
	clipIndicator.texture = ammo39;
	magazineParent.animation.Play("ammo39");
	BulletHider(false);
	break;
	case 40:
	//magazine indicator
	clipIndicator.texture = ammo40;
	magazineParent.animation.Play("ammo40");
	BulletHider(true);
	break;
	case 41:
	//magazine indicator
	clipIndicator.texture = ammo41;
	magazineParent.animation.Play("ammo41");
	BulletHider(false);
	break;
	case 42:
	//magazine indicator
	clipIndicator.texture = ammo42;
	magazineParent.animation.Play("ammo42");
	BulletHider(true);
	break;
	case 43:
	//magazine indicator
	clipIndicator.texture = ammo43;
	magazineParent.animation.Play("ammo43");
	BulletHider(false);
	break;
	case 44:
	//magazine indicator
	clipIndicator.texture = ammo44;
	magazineParent.animation.Play("ammo44");
	BulletHider(true);
	break;
	case 45:
	//magazine indicator
	clipIndicator.texture = ammo45;
	magazineParent.animation.Play("ammo45");
	BulletHider(false);
	break;
	case 46:
	//magazine indicator
	clipIndicator.texture = ammo46;
	magazineParent.animation.Play("ammo46");
	BulletHider(true);
	break;
	case 47:
	//magazine indicator
	clipIndicator.texture = ammo47;
	magazineParent.animation.Play("ammo47");
	BulletHider(false);
	break;
	case 48:
	//magazine indicator
	clipIndicator.texture = ammo48;
	magazineParent.animation.Play("ammo48");
	BulletHider(true);
	break;
	case 49:
	//magazine indicator
	clipIndicator.texture = ammo49;
	magazineParent.animation.Play("ammo49");
	BulletHider(false);
	break;
	case 50:
	//magazine indicator
	clipIndicator.texture = ammo50;
	magazineParent.animation.Play("ammo50");
	BulletHider(true);
	break;
	}
	}
	
	/// <summary>
	/// Shows exactly one of the two hiders on the visible side and records the choice in
	/// topBulletHidden for side swaps.
	/// </summary>
	public virtual void BulletHider (bool hideTop)
	{
	if(hideTop == true)
	{
	topBulletHidden = true;
	if(viewNormal == true)
	{
	bottomBulletHider.renderer.enabled = false;
	topBulletHider.renderer.enabled = true;
	}else{
	bottomBulletHiderOtherSide.renderer.enabled = false;
	topBulletHiderOtherSide.renderer.enabled = true;
	}
	}else{
	topBulletHidden = false;
	if(viewNormal == true)
	{
	bottomBulletHider.renderer.enabled = true;
	topBulletHider.renderer.enabled = false;
	}else{
	bottomBulletHiderOtherSide.renderer.enabled = true;
	topBulletHiderOtherSide.renderer.enabled = false;
	}
	}
	}
	/// <summary>
	/// A silenced shot plays its clip through the main audio source and shows no muzzle flash.
	/// Otherwise the flash is shown from animation index 0 and the shot plays on the next gunshot
	/// source.
	/// </summary>
	public virtual void Flash()
	{
	if(silenced == true)
	{
	audio.PlayOneShot(silencedGunShot);
	}else
	{
	newMuzzleFlash.active = true;
	newMuzzleAnimationScript.animationIndex = 0;
	soundMaker[soundEmitter].Stop();
	soundMaker[soundEmitter].Play();
	soundEmitter++;
	if(soundEmitter == soundMaker.Length)
	{
		soundEmitter = 0;
	}
	}
	}
	/// <summary>
	/// Throws out an unfired round from the bullet pool, cycling 1..7, with a random 0.5 to 1.0 s
	/// delay before its landing sound. The starting texture offset of 0.5 selects the bullet half
	/// of the sprite sheet.
	/// </summary>
	public virtual IEnumerator EjectBullet ()
	{
	GameObject ejectedBullet = null;
	int ejectBulletEmitter = ejectBulletReference;
	if(ejectBulletEmitter == 1){ejectedBullet = bullet1;}
	if(ejectBulletEmitter == 2){ejectedBullet = bullet2;}
	if(ejectBulletEmitter == 3){ejectedBullet = bullet3;}
	if(ejectBulletEmitter == 4){ejectedBullet = bullet4;}
	if(ejectBulletEmitter == 5){ejectedBullet = bullet5;}
	if(ejectBulletEmitter == 6){ejectedBullet = bullet6;}
	if(ejectBulletEmitter == 7){ejectedBullet = bullet7;}
	
	ejectedBullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0, 0.5f));
	ejectedBullet.active = true;
	ejectedBullet.animation.Rewind("Eject");
	ejectedBullet.animation.Play("Eject");
	ejectBulletReference %= 7;
	ejectBulletReference++;
	StartCoroutine(BulletSpin(ejectedBullet));
	float waitTime = Random.Range (0, 6);
	waitTime = waitTime/10;
	yield return new WaitForSeconds(0.50f + waitTime);
	audio.PlayOneShot(shellFull);
	}
	
	/// <summary>
	/// Same 56-frame pattern as ShellSpinSlow, using rows from -0.5 to -0.9375.
	/// </summary>
	public virtual IEnumerator BulletSpin (GameObject bullet)
	{
	yield return new WaitForSeconds(0.02f);
	float up = 1;
	while(up < 8) 
	{
	bullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*up, -0.5f));
	yield return new WaitForSeconds(animationFrameTime);
	bullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*up, -0.5625f));
	yield return new WaitForSeconds(animationFrameTime);
	bullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*up, -0.625f));
	yield return new WaitForSeconds(animationFrameTime);
	bullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*up, -0.6875f));
	yield return new WaitForSeconds(animationFrameTime);
	up += 1.0f;
	}
	up = 1;
	while(up < 8) 
	{
	bullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*up, -0.75f));
	yield return new WaitForSeconds(animationFrameTime);
	bullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*up, -0.8125f));
	yield return new WaitForSeconds(animationFrameTime);
	bullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*up, -0.875f));
	yield return new WaitForSeconds(animationFrameTime);
	bullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*up, -0.9375f));
	yield return new WaitForSeconds(animationFrameTime);
	up += 1.0f;
	}
	}
	
	/// <summary>
	/// Keeps isFiring set for 0.2 s of scaled time after an auto-mode shot.
	/// </summary>
	public virtual IEnumerator triggerHold () {
	isFiring = true;
	yield return new WaitForSeconds(0.2f);
	isFiring = false;
	}
	/// <summary>
	/// Shorter 0.08 s isFiring window, used after taps and trigger pulls outside auto mode.
	/// </summary>
	public virtual IEnumerator SlowTriggerHold () {
	isFiring = true;
	yield return new WaitForSeconds(0.08f);
	isFiring = false;
	}
	
	//Filtered Textures
	public virtual void SetFilteredTexture (Texture2D newTexture)
	{
	gunBody.renderer.material.SetTexture("_MainTex", newTexture);
	gunBack.renderer.material.SetTexture("_MainTex", newTexture);
	slide.renderer.material.SetTexture("_MainTex", newTexture);
	innerBarrel.renderer.material.SetTexture("_MainTex", newTexture);
	chamber.renderer.material.SetTexture("_MainTex", newTexture);
	scope.renderer.material.SetTexture("_MainTex", newTexture);
	scopeOtherSide.renderer.material.SetTexture("_MainTex", newTexture);
	trigger.renderer.material.SetTexture("_MainTex", newTexture);
	clipFull.renderer.material.SetTexture("_MainTex", newTexture);
	}
	public virtual void CheckSlide()
	{
	}
	
	public virtual void ToggleFilteredTexture ()
	{
	}
	
	
	
	//Sliding Checker Area
	public virtual void SlideTouch ()
	{
	Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if(Physics.Raycast(ray, out hit, 5))
   	{
	if(hit.collider.name == "SlideControl" && movingToOtherSide != true )
	{
	cameraControlScript.SetNavigate(false);
	if(slideOffsetCalc == false)
	{
	slideOffset = hit.point.x;
	slideOffsetCalc = true;
	Debug.Log("slideOffset is " + slideOffset);
	}
	slideCalc = slideReturnPosition+hit.point.x-slideOffset;
	if(slideCalc <= 0.045f || slideCalc >= slideReturnPosition){}else{
	float tempOffset = slideCalc;
	Vector3 slidePosition = slide.transform.position;
	slidePosition.x = tempOffset;
	slide.transform.position = slidePosition;
	}
	// Marks the drag for Update's rack and release logic. WrapMode.Once stops the gun animation
	// holding its last frame while dragging.
	userSliding = true;
	gunBody.animation.wrapMode = WrapMode.Once;
	}
	// When zoomed in, the trigger is dragged instead of tapped. It moves half the finger distance
	// and stays between 0.074 and its rest x.
	if(hit.collider.name == "TriggerControl" && zoomedIn == true)
	{
	cameraControlScript.SetNavigate(false);
	if(triggerOffsetCalc == false)
	{
	triggerOffset = hit.point.x;
	triggerOffsetCalc = true;
	}
	triggerCalc = triggerReturnPosition+(hit.point.x-triggerOffset)/2;
	
	Debug.Log("triggerCalc is " + triggerCalc);
	if(triggerCalc <= 0.074f || triggerCalc >= triggerReturnPosition){}else{
	float tempOffset2 = triggerCalc;
	Vector3 triggerPosition = trigger.transform.position;
	triggerPosition.x = tempOffset2;
	trigger.transform.position = triggerPosition;
	}
	// Crossing 0.075 fires once per pull. triggerPulledBack blocks refiring until release resets
	// it, and the firing steps match CheckColliders.
	if(triggerCalc < 0.075f && triggerPulledBack == false)
	{
	Debug.Log("Trigger pulled Back");
	triggerPulledBack = true;
	triggerHeldDown = true;
	
	if(autoFireHold == false)			//Auto Fire Hold Counter in use
	{
	currentTapReference = triggerTapReference;
	}
	if(isBusy == false)
	{
	if(chambered == true)
	{
		if(fireMode != 2)
		{
		FireGun();
		}else{
		// In safety mode this return leaves SlideTouch completely, so triggerSliding is not set on
		// that frame.
		return;
		}
		if(fireMode == 0)
		{
		StartCoroutine(ConstantFireTimer());
		}
		if(ammo == 0){chambered = false;}
		if(ammo > 0)
		{
		ammo--;
		UpdateClip();
		}
		if(unlimitedAmmo == true)
		{
		if(needsBump == true){chambered = false;}
		}
		if(fireMode == 0)
		{StartCoroutine(triggerHold());}else{
		StartCoroutine(SlowTriggerHold());
		}
		}else{
		Debug.Log("Not Chambered");
		//play empty click sound
		audio.PlayOneShot(emptyClick);
		}
	}
	}
		triggerSliding = true;
		gunBody.animation.wrapMode = WrapMode.Once;
		}
		}
	}
	//End Slide Checker Area
	
	//Tutorial Step
	public virtual void TutorialStep (int newStep)
	{
	tutorialStep = newStep;
	switch(tutorialStep)
	{
	case 1:
	tutorialText.texture = tutorialStep1;
	if(viewNormal == true)
	{
	TutorialSlide.transform.position = new Vector3(0.7192f, 0.3632f, 0);
	TutorialArrow.transform.position = new Vector3(0.634f, 0.435f, -1);
	// On the normal side the arrow's x scale is set to 0; the other side uses -0.2.
	float tempOffsetTutArrow = 0;
	Vector3 arrowScale = TutorialArrow.transform.localScale;
	arrowScale.x = tempOffsetTutArrow;
	TutorialArrow.transform.localScale = arrowScale;
	arrowDestination = 0.45f;
	}else{
	TutorialSlide.transform.position = new Vector3(0.121f, 0.3632f, 0);
	TutorialArrow.transform.position = new Vector3(0.2562f, 0.4351f, -1);
	float tempOffsetTutArrow2 = -0.2f;
	Vector3 arrowScale2 = TutorialArrow.transform.localScale;
	arrowScale2.x = tempOffsetTutArrow2;
	TutorialArrow.transform.localScale = arrowScale2;
	arrowDestination = 0.45f;
	}
	
	
	if(isTutorialOn == true){
	if(TutorialSlide.enabled == false){StartCoroutine(FadeIn(TutorialSlide));}
	if(TutorialArrow.enabled == false){StartCoroutine(FadeIn(TutorialArrow));}
	if(arrowAnimating == false){StartCoroutine(AnimateArrow());}
	}
	
	
	break;
	case 2:
	tutorialText.texture = tutorialStep2;
	if(isTutorialOn == true){
	if(TutorialArrow.enabled == true){StartCoroutine(FadeOut(TutorialArrow));}
	if(TutorialSlide.enabled == true){StartCoroutine(FadeOut(TutorialSlide));}
	}
	
	break;
	case 3:
	tutorialText.texture = tutorialStep3;
	if(viewNormal == true){TutorialTrigger.transform.position = new Vector3(0.5711f, 0.2642f, 0);}else{TutorialTrigger.transform.position = new Vector3(0.2388f, 0.2642f, 0);}
	if(isTutorialOn == true){if(TutorialTrigger.enabled == false){StartCoroutine(FadeIn(TutorialTrigger));}}
	break;
	
	case 4:
	tutorialText.texture = tutorialStep4;
	break;
	
	case 5:
	tutorialText.texture = tutorialStep5;
	break;
	}
	}
	/// <summary>
	/// Enables the overlay from alpha 0 and raises it by 0.025 each frame, 20 frames up to 0.475,
	/// then sets 0.5.
	/// </summary>
	public virtual IEnumerator FadeIn (GUITexture fadeIn)
	{
	Color colorStart = fadeIn.color;
	colorStart.a = 0;
	fadeIn.color = colorStart;
	fadeIn.enabled = true;
	float up = 0.0f;
	while(up < 0.50f)
	{
	float Yup = up;
	Color colorUp = fadeIn.color;
	colorUp.a = Yup;
	fadeIn.color = colorUp;
	yield return null;
	up += 0.025f;
	}
	float Yup2 = 0.50f;
	Color colorUp2 = fadeIn.color;
	colorUp2.a = Yup2;
	fadeIn.color = colorUp2;
	}
	/// <summary>
	/// Lowers alpha from 0.5 by 0.025 each frame for 20 frames, then disables the overlay. Alpha
	/// goes back to 0.5 while it is hidden.
	/// </summary>
	public virtual IEnumerator FadeOut (GUITexture fadeOut)
	{
	float down = 0.50f;
	while(down > 0)
	{
	float Ydown = down;
	Color colorDown = fadeOut.color;
	colorDown.a = Ydown;
	fadeOut.color = colorDown;
	yield return null;
	down -= 0.025f;
	}
	fadeOut.enabled = false;
	float Ydown2 = 0.50f;
	Color colorDown2 = fadeOut.color;
	colorDown2.a = Ydown2;
	fadeOut.color = colorDown2;
	
	}
	
	/// <summary>
	/// Looks up the camera control and muzzle animation components that most other methods use, and
	/// hides the muzzle flash until the first unsilenced shot.
	/// </summary>
	public virtual void Main()
	{
	cameraControlScript = mainCamera.GetComponent(typeof(P90CameraControl)) as P90CameraControl;
	newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
	newMuzzleFlash.active = false;
	}
}
