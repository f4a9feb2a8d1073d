/*
 * Runs an interactive rifle model on a touch screen. Each frame, Update eases the camera, handles
 * the Escape and Menu keys, animates a loose magazine, and sends press, hold and release events to
 * the Check* methods. Those methods hit-test GUI textures or raycast against colliders that they
 * identify by name. Every firing path ends in FireGun, and the callers then lower ammo and refresh
 * the display through UpdateClip. Public boolean flags hold the state and are shared by Update and
 * many coroutines. Most waits are multiplied by slowMoFactor, so timing follows slow motion.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Most parts exist as two models, one per side of the gun. The plain field is the one shown while
/// viewNormal is true, and the OtherSide field is shown while the view is flipped. Each accessory,
/// barrel and stock toggle branches on viewNormal to update the visible set.
/// </summary>
[System.Serializable]
public class ag36constructor: MonoBehaviour {

	/// <summary>
	/// Screen position of the latest press, stored in Update on mouse-down. Every Check* hit test
	/// reads it, so those checks only mean something when they run from that press handler.
	/// </summary>
	private Vector3  fingerPos;

	// Touch
	public bool firstTouch = false;
	
	// Animation Objects
	public GameObject gunBody;
	public GameObject gunBack;
	public GameObject slide;
	public GameObject slideHandleCocking;
	public GameObject slideHandleFiring;
	public GameObject chamber;
	
	// Grenade L
	public GameObject grenadeAttachment;
	public GameObject grenadeSafety;
	public GameObject grenadeBarrel;
	public GameObject grenadeBack;
	public GameObject grenadeBarrelOpen;
	
	// M L
	public GameObject handguard;
	public GameObject handguardShort;
	public GameObject innerBarrel;
	public GameObject barrel;
	
	// Back R
	public GameObject barrelOtherSide;
	
	// Grenade R
	public GameObject grenadeAttachmentOtherSide;
	public GameObject grenadeSafetyOtherSide;
	public GameObject grenadeBackOtherSide;
	public GameObject grenadeBarrelOtherSide;
	public GameObject grenadeBarrelOpenFrontOtherSide;
	public GameObject grenadeBarrelOpenBackOtherSide;
	
	// M R
	public GameObject handguardOtherSide;
	public GameObject handguardShortOtherSide;
	public GameObject sightsHandleOtherSide;
	public GameObject collinatorOtherSide;
	public GameObject stockOtherSide;
	public GameObject stockFoldedOtherSide;
	public GameObject safetyOtherSide;
	public GameObject safety;
	public GameObject sightsHandle;
	public GameObject collinator;
	public GameObject stock;
	public GameObject stockFolded;
	
	// Trigger
	public GameObject trigger;

	// Magazine
	public GameObject magazineParent;
	public GameObject magazine;
	public GameObject bullets;
	public GameObject magazineStaticFull;
	public GameObject magazineOtherSide;
	public GameObject bulletsOtherSide;
	public GameObject magazineStaticEmpty;

	// Other
	public GameObject knife;

	// Explosives
	public GameObject grenade;
	public GameObject grenadeFireObject;
	public GameObject explosion;

	// Flash
	public GameObject flash;
	public GameObject newMuzzleFlash;
	
	// Colliders
	public GameObject triggerOtherSide;
	public GameObject grenadeSafetyCollider;
	public GameObject triggerSafetyCollider;
	public GameObject magazineCollider;
	public BoxCollider magazineBoxCollider;
	public GameObject otherColliders;
	public GameObject slideColliderControl;

	// Camera
	public Camera mainCamera;
	/// <summary>
	/// CheckSettings sets this when the Settings tab is hit on the accessories page. ToggleSettings
	/// then returns to the settings page instead of closing, and clears the flag.
	/// </summary>
	public bool backToSettings = false;
	
	// GUI L
	public GUITexture otherSideGUI;
	
	
	// GUI Menu
	public GUITexture topMenuGUI;

	// GUI Settings
	public GUITexture GUISettingsButton;
	public Texture2D settingsButtonActiveGUI;
	public Texture2D settingsButtonInactiveGUI;
	
	// GUI Fire
	public GUITexture GUIFireButton;
	public Texture2D fireButtonActiveGUI;
	public Texture2D fireButtonInactiveGUI;
	
	// GUI Zoom
	public GUITexture GUIZoomButton;
	public Texture2D zoomButtonActiveGUI;
	public Texture2D zoomButtonInactiveGUI;
	
	// GUI Tutorial
	public GUITexture GUITutorialButton;
	public Texture2D tutorialButtonActiveGUI;
	public Texture2D tutorialButtonInactiveGUI;

	// Control Triggers
	public GUITexture GUIControlCloseMenu;
	public GUITexture GUIControlReload;
	public GUITexture GUIControlSelectGun;
	public GUITexture GUIControlSettingsTab;
	public GUITexture GUIControlAccessoriesTab;
	public GUITexture GUIControlReloadGrenade;
	public GUITexture GUIControlGrenade;
	public GUITexture GUIControlNormal;
	
	// Settings			
	public GUITexture settingsMenuGUI;
	
	// Accessories
	public GUITexture accessoriesMenuGUI;
	
	// Slow Motion	
	public bool isSlowMo = false;
	public GUITexture slowMoGUI;
	public Texture2D slowMo2DTexture;
	public Texture2D fastMo2DTexture;

	// Unlimited Ammo
	public GUITexture unlimitedAmmoGUI;
	public Texture2D unlimitedAmmoTexture;
	public Texture2D limitedAmmoTexture;
	
	// Thumbstick
	public GUITexture thumbstickControlGUI;
	public Texture2D regularControlTexture;
	public Texture2D invertedControlTexture;

	// G36 Models
	public GUITexture modelGUI;
	public Texture2D G36ETexture;
	public Texture2D G36KETexture;
	public GUITexture handleGUI;
	public Texture2D handleAttachedTexture;
	public Texture2D handleDetachedTexture;
	public GUITexture sightGUI;
	public Texture2D sightAttachedTexture;
	public Texture2D sightDetachedTexture;
	public GUITexture grenadeGUI;
	public Texture2D grenadeAttachedTexture;
	public Texture2D grenadeDetachedTexture;
	
	// Switch Indicator
	public GUITexture switchIndicator;
	public Texture2D switchAuto;
	public Texture2D switchSemi;
	public Texture2D switchSafe;

	// Tutorial
	public GUITexture tutorialText;
	public GUITexture tutorialTextSelection;
	public Texture2D tutorialSelection556;
	public Texture2D tutorialSelectionGrenade;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	public Texture2D grenadeStep1;
	public Texture2D grenadeStep2;
	public Texture2D grenadeStep3;
	public Texture2D grenadeStep4;
	public Texture2D safetyOn;
	public GUITexture TutorialArrow;
	public GUITexture tutorialGrenade;
	public GUITexture TutorialTrigger;

	// Weapon Controlls
	public bool triggerHeldDown = false;
	public bool autoFireHold = false;
	public bool isSettingsMenu = false;
	public bool isAccessoriesMenu = false;
	public bool isSwiping = false;
	public bool isFiring = false;
	/// <summary>
	/// ToggleSettings holds this for one frame, and Reload holds it until the new magazine is in.
	/// While it is set, FireFromButton, the trigger collider, the Settings button and Reload all
	/// ignore input.
	/// </summary>
	public bool isBusy = false;
	public bool userSliding = false;
	public bool triggerSliding = false;
	/// <summary>
	/// True while a round is in the chamber. This flag, not ammo, decides whether a trigger pull
	/// fires or clicks.
	/// </summary>
	public bool chambered = false;
	public bool unlimitedAmmo = false;
	public bool regularThumbstick = false;
	public bool triggerPulledBack = false;
	public bool silenced = false;
	public bool knifeActive = false;
	public bool textureFiltered = false;
	public bool followingGrenade = false;
	public bool firingGrenade = false;
	public bool grenadeOnScreen = true;
	/// <summary>
	/// False from a grenade launch until the grenade model is back on screen. While it is false,
	/// the two tutorial group buttons are ignored.
	/// </summary>
	public bool canChangeTutorial = true;
	public bool zooming = false;
	public bool zoomedIn = false;
	public bool zoomedOut = false;
	public bool manualExplosionReturn = false;
	public bool slideOffsetCalc = false;
	public bool GrenadeSlideOffsetCalc = false;
	public bool triggerOffsetCalc = false;
	/// <summary>
	/// Marks a full slide stroke during the current drag. Update sets it once the slide passes
	/// -0.131, and the release handler reads it to decide whether to chamber a round.
	/// </summary>
	public bool hammerSoundHasTriggered = false;
	
	/// <summary>
	/// tutorialGroup 1 is the rifle sequence, and TutorialStep treats any other group as the
	/// grenade sequence. tutorialStep runs from 1 to 4 within a group.
	/// </summary>
	public int tutorialStep = 1;
	public int tutorialGroup = 1;
	public bool isTutorialOn = false;
	public bool arrowAnimating = false;
	public bool arrow2Animating = false;
	/// <summary>
	/// Screen x that AnimateArrow eases the tutorial arrow toward. TutorialStep sets it together
	/// with the arrow's starting x.
	/// </summary>
	public float arrowDestination;
	/// <summary>
	/// Cleared when the rifle tutorial reaches step 3. FireGun sets it again on the next shot and
	/// fades out the trigger hint once.
	/// </summary>
	public bool firstBulletFired = false;
	
	public Transform cameraTransform;
	
	public GUITexture clipIndicator;
	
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
	/// Rounds left in the magazine, not counting a chambered one. UpdateClip only has cases for 0
	/// to 30, so any other value leaves the indicator and magazine animation unchanged.
	/// </summary>
	public int ammo = 30;
	int downX;
	int downY;
    int upX;
    int upY;
    int mouseX;
    int mouseY;

    float touch1;
    float touch2;
    float touch3;
    
    public int zoomDirection;
	public int zoomPivot;
	
	
	
	// Trigger Control
	public int triggerTapReference = 0;
	public int currentTapReference;
	
	// Fire Mode (0 = auto, 1 = semi, 2 = safety)
	public int fireMode = 0;
	/// <summary>
	/// 0 lets CheckColliders fire the launcher and 1 blocks it. ToggleGrenadeFireMode switches
	/// between the two and turns both launcher safety models.
	/// </summary>
	public int grenadeFireMode = 0;
	public bool grenadeChambered = false;

	// Textures
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;

	// Sounds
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
	public AudioClip grenadeSlideOpenSound;
	public AudioClip grenadeSlideCloseSound;
	public AudioClip grenadeLoadSound;
	public AudioClip grenadeFireSound;
	public AudioClip grenadeExplodeSound;

	
	/// <summary>
	/// Calls setContinueSessionMillis(120000) and ends the analytics session when the app pauses,
	/// and starts a new session when it resumes.
	/// </summary>
	void OnApplicationPause(bool paused){
		if (paused){
			FlurryAndroid.setContinueSessionMillis(120000);
			FlurryAndroid.onEndSession();
		}
		else{
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
		}
	}
	
	// USER OPTIONS (default)
	
	// Sliding Gun
	public Vector3 originalCameraPosition;
	/// <summary>
	/// slideOffset is the hit x where the current slide drag began, and slideCalc is the slide x
	/// derived from the finger. slideReturnPosition is the slide's world x at rest, cached by
	/// cacheReturnPosition.
	/// </summary>
	public float slideOffset;
	public float slideCalc;
	public float smoothing = 25;
	public float slideReturnPosition;
	
	// Grenade Sliding Gun
	public float GrenadeSlideOffset;
	public float GrenadeSlideCalc;
	public float GrenadeSlideReturnPosition;
	public float GrenadeSlideCurrentPosition;
	
	// Trigger Snap Back
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;

	// Slowmo
	public float slowMoFactor;
	
	// Device Acceleration
	public float inputAcceleration;
    /// <summary>
    /// Low-pass averages of the three acceleration axes, updated every FixedUpdate. The shake test
    /// measures how far the raw reading strays from them.
    /// </summary>
    public float myAccelerometer1;
    public float myAccelerometer2;
    public float myAccelerometer3;
    
    // Device Acceleration Timing
    public float lastTime = 0f;
    
    // Dont lock when on top
    public float topLockOffset = 0f;
	
	// Animation timing for shell spinning
	public float animationFrameTime;

	// Grenade follow camera
	public float grenadeFollowOffset;
	
	// G36 Specifications
	public float barrelReturnPositionX;
	public float barrelOtherSideReturnPositionX;
	public float newMuzzleFlashReturnPositionX;
	public float slideLeverReturnPositionZ;
	
	// Go to other side stuff
	public bool movingToOtherSide = false;
	public float viewDifferentOffset = 0f;
	public float viewHeightJumpOffset = 0f;
	public bool viewNormal = true;

	// Stock
	public bool stockTouched = false;
	public float stockTouchOriginal;
	public bool stockExtended = true;
	public bool stockMoving = false;
	
	// Storage Booleans
	public bool sightsAttached = true;
	public bool shortVersion = false;
	public bool collinatorAttached = true;
	public bool stockIsFolded = false;
	public bool spareMagAttached = false;
	public bool spareMagUsed = false;
	public bool grenadeAttached = true;
	public bool grenadeBarrelIsOpen = false;
	public bool slideHandleIsCocked = true;
	
	// Restrictor
	public bool needsBump = false;
	/// <summary>
	/// Selects the BumpToplock animation in Bump. Every release in Update clears it along with
	/// topLockOffset.
	/// </summary>
	public bool topLock = false;

	// Grenade Launching
	public bool grenadeSlideOpen = false;
	public bool grenadeLoadingAuto = false;
	public bool grenadeSlideOpenFull = false;
	public bool grenadeSlideClosedFull = true;
	
	// Ammo
	public bool ammoControlTouched = false;
	public float ammoControlOriginalPosition;
	public float ammoControlCurrentPosition;
	public bool ammoAttached = true;
	public float ammoControlOffset;
	public float ammoControlAdjustedOffset;
	public float ammoCrateReturnPosition;
	public bool ammoOnscreen = true;
	public bool newAmmoOnScreen = false;
	public Transform ammoTransform;
	public float ammoAcceleration = 0;
	
	// New Ammo
	public bool ammoNeedsGuiding = false;
	public Vector3 newAmmoReturnPosition = new Vector3 (0f, 0f, 0f);
	public float ammoControlOriginalPositionX;
	public float ammoControlCurrentPositionX;
	public float ammoControlOffsetX;
	public bool newAmmoTouchedOnce = false;
	public bool gettingAmmo = false;

	// Camera Script
	public AG36CameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	
	
	// USER OPTIONS (other)
	public float speed = 5f;
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = .8f;
	
	
	/// <summary>
	/// Eight pooled shells and eight unfired rounds, picked in turn by ejectShellReference. Because
	/// the pool is reused, a ninth ejection restarts the first object's animation.
	/// </summary>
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
	/// Rotating audio sources, so overlapping shot and shell sounds each get their own source.
	/// soundEmitter and shellSoundEmitter hold the next index and wrap to 0 at the array length. An
	/// empty or unassigned array makes Flash or EjectShell fail when indexed.
	/// </summary>
	public AudioSource[] soundMaker;
	public AudioSource[] shellSoundMaker;
	int soundEmitter = 0;
	int shellSoundEmitter = 0;

	/// <summary>
	/// Resets per-scene state, forces landscape, captures the camera rest position and restores the
	/// thumbstick direction from PlayerPrefs. Only a saved -1 selects inverted control. Any other
	/// value, including the 0 that GetFloat returns for a missing key, selects regular control.
	/// </summary>
	public void Start (){
		FlurryAndroid.onPageView();
		FlurryAndroid.logEvent("Launched Gun - AG36", false);
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.texture = fastMo2DTexture;
		ammo = 30;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		gunBody.animation.wrapMode = WrapMode.ClampForever;
		// Rest positions are read after a 0.2 s delay in cacheReturnPosition, not here.
		StartCoroutine(cacheReturnPosition());
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		
		float savedThumbstickControl = PlayerPrefs.GetFloat("thumbstickDirection");
		if (savedThumbstickControl == -1f){
			cameraControlScript.thumbstickDirection = -1f;
			thumbstickControlGUI.texture = invertedControlTexture;
			regularThumbstick = false;
		}
		else{
			cameraControlScript.thumbstickDirection = 1f;
			thumbstickControlGUI.texture = regularControlTexture;
			regularThumbstick = true;
		}
		
		Time.timeScale = 1f;
		slowMoFactor = 1f;
		// Resets the magazine animation, then parents the magazine under the gun body, so it moves
		// with the body's animations.
		magazineParent.animation.Play("Reset");
		magazineParent.transform.parent = gunBody.transform;
	}
	
	/// <summary>
	/// Waits 0.2 s, then stores the rest positions that the slide drag, rail toggles and side flip
	/// later restore. slideReturnPosition is a world x, while the barrel, flash and slide-z values
	/// are local. It also parents the magazine collider under the magazine so the collider moves
	/// with it.
	/// </summary>
	public IEnumerator cacheReturnPosition (){
		yield return new WaitForSeconds(.2f);
		slideReturnPosition = slide.transform.position.x;
		barrelReturnPositionX = barrel.transform.localPosition.x;
		barrelOtherSideReturnPositionX = barrelOtherSide.transform.localPosition.x;
		newMuzzleFlashReturnPositionX = newMuzzleFlash.transform.localPosition.x;
		slideLeverReturnPositionZ = slide.transform.localPosition.z;
		
		ammoTransform = magazine.transform;
		magazineCollider.transform.parent = ammoTransform;
		ammoCrateReturnPosition = ammoTransform.localPosition.y;
		// Fixed local rest position for the replacement magazine. The insertion window tested in
		// SlideTouch is expressed in the same local space.
		newAmmoReturnPosition = new Vector3 (-4.02f, -.69f, -.12f);
		
		
	}
	/// <summary>
	/// Shake-to-fire. Each axis keeps an exponential average that gives the new sample a weight of
	/// 0.1, and the length of the deviation from that average is the shake strength. For example, a
	/// steady 1.0 on x followed by a reading of 3.5 gives an average of 0.35 + 0.9 = 1.25 and a
	/// deviation of 2.25, which passes the 2.2 threshold.
	/// </summary>
	public void FixedUpdate(){ 
	    myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * (1.0f - 0.1f);
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * (1.0f - 0.1f);
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * (1.0f - 0.1f);
	    
		float inputX = Input.acceleration.x - myAccelerometer1;
		float inputY = Input.acceleration.y - myAccelerometer2;
		float inputZ = Input.acceleration.z - myAccelerometer3;
			
		//Calculate the magnitude of the deviation from the blended average.
		float inputAcceleration = Mathf.Sqrt(inputX * inputX + inputY * inputY + inputZ * inputZ);
		
		// A shake fires only when nothing else holds the gun, and a pending needsBump is served
		// instead of firing. lastTime is updated whenever the threshold is crossed, even if
		// neither action happens.
		if (inputAcceleration >= 2.2f && Time.time >lastTime + .5f){
			if (!needsBump && !isFiring && !isBusy && !triggerHeldDown){
				FireFromButton();
			}
			
			if (needsBump){
				needsBump = false;
				StartCoroutine(Bump());
			}
			lastTime = Time.time;
		}
		
	}
	
	
	public void Update () {
		// Lerp with Time.deltaTime × smoothing covers a fixed share of the remaining distance each
		// frame. At 60 fps and smoothing 25 that is about 0.42, and FollowGrenade lowers smoothing
		// to 2.25 for a slower pan.
		if (!zoomedIn){ 
			if (mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset, 0f, viewDifferentOffset)){
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * smoothing);
			}
		}
		else{
			// While zoomed, only z is eased, so the zoomed framing keeps its x and y. Dividing by
			// slowMoFactor keeps the speed unchanged in slow motion.
			if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset){
				float newZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, ((Time.deltaTime * 25) / slowMoFactor));
				Vector3 currentPos = cameraTransform.position;
				currentPos.z = newZ;
				cameraTransform.position = currentPos;
			}
		}
		
		// ESCAPE
		if (Input.GetKeyUp(KeyCode.Escape) && firstTouch == true){
			Time.timeScale = 1f;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		
		
		// MENU
		if (Input.GetKeyUp(KeyCode.Menu) && firstTouch == true){
			audio.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
		}
		
		// MAGAZINE CONTROLS
		if (!ammoAttached && ammoOnscreen){
			if (!ammoControlTouched){
				float y = ammoTransform.localPosition.y - (.05f + ammoAcceleration);
				Vector3 tempPos = ammoTransform.localPosition;
				tempPos.y = y;
				ammoTransform.localPosition = tempPos;
				ammoAcceleration += .015f;
			}
			if (ammoTransform.localPosition.y < -7){
				// Move new ammo into place and tween it nice.
				ammoOnscreen = false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration = 0;
				
			}
		}
		// The replacement magazine only falls after it has been grabbed and let go. It must pass
		// -10 before another is fetched, and newAmmoTouchedOnce is cleared so the next one waits
		// for a grab again.
		if (newAmmoOnScreen && !ammoAttached){
			if (!ammoControlTouched && newAmmoTouchedOnce){
				float y = ammoTransform.localPosition.y - (.05f + ammoAcceleration);
				Vector3 tempPos = ammoTransform.localPosition;
				tempPos.y = y;
				ammoTransform.localPosition = tempPos;
				ammoAcceleration += .015f;
			}
			if (ammoTransform.localPosition.y < -10){
				newAmmoOnScreen = false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration = 0;
				newAmmoTouchedOnce = false;
			}
		}
		
		// AUTO SLIDE RETURN / HAMMER BACK
		if (userSliding == true){
			if (slideCalc < -.131f && !hammerSoundHasTriggered){
				slide.transform.position = new Vector3(-.132f, slide.transform.position.y, slide.transform.position.z);
				audio.PlayOneShot(pullBack);
				hammerSoundHasTriggered = true;
				if (tutorialGroup == 1)	if (ammo > 0) TutorialStep(1, 2); else TutorialStep(1, 4);
				if (chambered && !isFiring) StartCoroutine(EjectBullet());
			}
			// Only the slide model is clamped in SlideTouch, not slideCalc, so a longer drag
			// reaches -0.16 and extends the stock when stockExtended is false and no stock
			// animation is running.
			if (slideCalc < -.16f && !stockExtended && !stockMoving) StartCoroutine(ExtendStock());
		}
		
		// TOUCHES
		if(Input.GetMouseButtonDown(0) && firstTouch == true){
			downX = (int)Input.mousePosition.x;  // cast to an int to get rid of float's decimial position
            downY = (int)Input.mousePosition.y;
            fingerPos = Input.mousePosition;	// sets the current touch position
            
            if (!isSettingsMenu){
            
            	// START CHECKING FOR TOUCHES //
            	CheckTutorial();
				CheckOtherSide();
            	
            	CheckZoom();
            	
            	CheckSettings();
            	
            	CheckFireButton();
            	
            	CheckReloadButton();
            	
            	// Runs as a coroutine because its grenade-return branch waits before restoring the
            	// grenade model.
            	StartCoroutine(CheckColliders());
            	if (isTutorialOn){
            		CheckTutorial556();
            		CheckTutorialGrenade();
            	}
            }
            else if (isAccessoriesMenu){
            	CheckLowerRail();
            	
            	CheckMidRail();
            	
            	CheckUpperRail();
            	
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
            	
            	CheckAccessories();
            	
            	CheckBackToGunSelection();
            }
            
        }
        // Raising triggerTapReference ends any auto burst. AutoFireHold keeps autoFireHold true
        // for 0.11 s, and during that time a new press does not refresh currentTapReference. A
        // press within 0.11 s of a release therefore fires once but does not continue
        // automatically. The very first release only sets firstTouch, so the press that started
        // the scene has no effect.
        if (Input.GetMouseButtonUp(0)){
        	if (firstTouch){
        		triggerTapReference++;
        		triggerHeldDown = false;
        		StartCoroutine(AutoFireHold());
        		upX = (int)Input.mousePosition.x;  // cast to an int to get rid of float's decimial position
            	upY = (int)Input.mousePosition.y;
            	GUIFireButton.texture = fireButtonInactiveGUI;
            	if (!isSettingsMenu){
            	// The let-go sound's volume follows how far the slide was pulled: slideCalc -0.04
            	// gives 0.04 / 0.08 = 0.5, and anything past -0.08 plays at full volume. Only a
            	// full stroke chambers a round, taking it from the magazine. With an empty
            	// magazine the chamber is left empty.
            	if (userSliding == true){
            		float tempForSound = -slideCalc;
            		tempForSound = Mathf.Clamp(tempForSound, 0f, .08f);
            		tempForSound = tempForSound / .08f;
            		userSliding = false;
            		audio.PlayOneShot(letGo, tempForSound);
            		topLock = false;
            		topLockOffset = 0;
            		if (hammerSoundHasTriggered){
	            		slideHandleIsCocked = false;
	            		slideHandleCocking.renderer.enabled = false;
	            		slideHandleFiring.renderer.enabled = true;
	            		if (ammo == 0) chambered = false;
	            		if (ammo > 0){
	            			chambered = true;
							ammo--;
							UpdateClip();
							if (tutorialGroup == 1) TutorialStep(1, 3);
						}
					}
					hammerSoundHasTriggered = false;
					// The slide snaps back to its rest x whether or not the stroke was complete.
					slide.transform.position = new Vector3(slideReturnPosition, slide.transform.position.y, slide.transform.position.z);
				}
            	
            	triggerOffsetCalc = false;
				triggerPulledBack = false;
				GrenadeSlideOffsetCalc = false;
				
				slideOffsetCalc = false;
				stockTouched = false;
				// Re-enables the colliders that a magazine grab switched off, so the next raycast
				// can hit the slide, trigger and other controls again.
				otherColliders.SetActiveRecursively(true);
				magazineCollider.active = true;
				// An attached magazine snaps back to its rest height when released, and the grab
				// box shrinks back. A detached magazine is left for Update to drop.
				if (ammoControlTouched){
					if (ammoAttached){
						Vector3 tempPos = ammoTransform.localPosition;
						tempPos.y = ammoCrateReturnPosition;
						ammoTransform.localPosition = tempPos;
						
					}
					magazineBoxCollider.size = new Vector3(.09f, .12f, .05f);
				}
				ammoControlTouched = false;
				
				}
			}
			else if(!firstTouch){firstTouch = true;}
		}
		
		
		// While the press is held, SlideTouch follows the finger every frame for slide, magazine
		// and grenade-slide drags.
		if(Input.GetMouseButton(0) && firstTouch == true){
			mouseX = (int)Input.mousePosition.x;  // cast to an int to get rid of float's decimial position
            mouseY = (int)Input.mousePosition.y;
            if (!isSettingsMenu){
            	SlideTouch();  // watches for swipe on touch screen
            }
        }
    }
   
   /// <summary>
   /// Ignored while a zoom animation runs, so two Zoom coroutines cannot interleave their
   /// field-of-view steps.
   /// </summary>
   public void CheckZoom(){
   	if (GUIZoomButton.guiTexture.HitTest(fingerPos)&& !zooming){
   		StartCoroutine(Zoom());
   		cameraControlScript.SetNavigate(false);
   	}
   }
  
   public void CheckBackToGunSelection(){
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos)){
			Time.timeScale = 1f;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}
   
   /// <summary>
   /// Steps the field of view about one degree every ~16 ms (scaled for slow motion), then sets the
   /// exact end value. Zooming out disables the safety colliders at once, steps from 9 to 17 and
   /// settles on 18.25. Zooming in steps from 18.2 down to about 10.2, settles on 9.175 and only
   /// then enables the safety colliders. zooming stays true throughout.
   /// </summary>
   public IEnumerator Zoom(){
   	if (zoomedIn){
   		zooming = true;
   		zoomedIn = false;
   		grenadeSafetyCollider.active = false;
   		triggerSafetyCollider.active = false;
   		cameraControlScript.zoomedIn = false;
   		GUIZoomButton.texture = zoomButtonInactiveGUI;
   		
   		if (!silenced && !knifeActive) cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
   		else cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
   		
		for (int g = 9; g < 18; g += 1){
			mainCamera.fieldOfView = g;
			yield return new WaitForSeconds (.016f * slowMoFactor);
		}
		mainCamera.fieldOfView = 18.25f;
		zooming = false;

	}
	else{
		// Entering zoom closes the tutorial first.
		if (isTutorialOn) ToggleTutorialObjects();
		zooming = true;
		zoomedIn = true;
		cameraControlScript.zoomedIn = true;
   		cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
   		GUIZoomButton.texture = zoomButtonActiveGUI;
		for (float i = 18.2f; i > 10; i -= 1){
			mainCamera.fieldOfView = i;
			yield return new WaitForSeconds (.016f * slowMoFactor); // Time between steps
		}
		mainCamera.fieldOfView = 9.175f;
		grenadeSafetyCollider.active = true;
		triggerSafetyCollider.active = true;
		zooming = false;
	}
   }
  
   public void CheckSlowMo(){
		if (slowMoGUI.guiTexture.HitTest(fingerPos)){
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}
  
   /// <summary>
   /// Switches between normal and quarter speed. Turning it on sets Time.timeScale, slowMoFactor
   /// and the move pad's factor to 0.25, audio pitch to 0.75, camera control speed to 2 and shell
   /// frames to 0.01 s. Turning it off restores 1, 1, 1, 1 and 0.016 s.
   /// </summary>
   public void SlowMo(){
		if (isSlowMo){
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.texture = fastMo2DTexture;
			audio.pitch = 1f;
			Time.timeScale = 1f;
			slowMoFactor = 1f;
			cameraControlScript.speed = 1;
			animationFrameTime = .016f;
			
		}
		else{
			audio.PlayOneShot(menuSound2);
			isSlowMo = true;
			newMuzzleAnimationScript.isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = .25f;
			slowMoGUI.texture = slowMo2DTexture;
			Time.timeScale = .25f;
			slowMoFactor = .25f;
			audio.pitch = .75f;
			cameraControlScript.speed = 2;
			animationFrameTime = .01f;
		}
	}
	
	public void CheckLimitedAmmo(){
		if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos)){
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}
  
   /// <summary>
   /// Turning unlimited ammo on refills to 30 at once. From then on, UpdateClip refills whenever
   /// the count reaches 1.
   /// </summary>
   public void LimitAmmo(){
		if (unlimitedAmmo){
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.texture = limitedAmmoTexture;
		}
		else{
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
			ammo = 30;
			UpdateClip();
		}
	}
	
	public void CheckThumbstick(){
		if (thumbstickControlGUI.guiTexture.HitTest(fingerPos)){
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}
  
   /// <summary>
   /// Saves the direction as 1 or -1 in PlayerPrefs, which Start reads back on the next launch.
   /// </summary>
   public void SetThumbstick(){
		if (regularThumbstick){
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1);
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.texture = invertedControlTexture;
		}
		else{
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1);
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.texture = regularControlTexture;
		}
	}
	
	public void CheckAccessories(){
		if (GUIControlAccessoriesTab.guiTexture.HitTest(fingerPos)){
			ChooseAccessories();
			cameraControlScript.SetNavigate(false);
		}
	}
  
   /// <summary>
   /// Switches from the settings page to the accessories page. isSettingsMenu stays true, which is
   /// how Update routes presses to the accessories checks.
   /// </summary>
   public void ChooseAccessories(){
		isAccessoriesMenu = true;
		audio.PlayOneShot(menuSound2);
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		accessoriesMenuGUI.enabled = true;
		modelGUI.enabled = true;
		handleGUI.enabled = true;
		sightGUI.enabled = true;
		grenadeGUI.enabled = true;
	}
	
	public void CheckUpperRail(){
		if (modelGUI.guiTexture.HitTest(fingerPos)){
			ToggleUpperRail();
			cameraControlScript.SetNavigate(false);
		}
	}

   /// <summary>
   /// Switches between the long and short barrel. The short version moves both barrels and the
   /// muzzle flash to fixed local x values, and the long version restores the x values cached at
   /// startup. Only the visible side's handguard is swapped, and ToggleOtherSide picks the right
   /// one from shortVersion after a flip.
   /// </summary>
   public void ToggleUpperRail(){
   	if(shortVersion){
   		shortVersion = false;
   		audio.PlayOneShot(menuSound2); 
   		modelGUI.texture = G36ETexture;
   		barrel.transform.localPosition = new Vector3(barrelReturnPositionX, barrel.transform.localPosition.y, barrel.transform.localPosition.z);
   		barrelOtherSide.transform.localPosition = new Vector3(barrelOtherSideReturnPositionX, barrelOtherSide.transform.localPosition.y, barrelOtherSide.transform.localPosition.z);
   		newMuzzleFlash.transform.localPosition = new Vector3(newMuzzleFlashReturnPositionX, newMuzzleFlash.transform.localPosition.y, newMuzzleFlash.transform.localPosition.z);
   		if (viewNormal){
   			
	   		handguardShort.renderer.enabled = false;
	   		handguard.renderer.enabled = true;
	   	}
	   	else{
	   		handguardShortOtherSide.renderer.enabled = false;
	   		handguardOtherSide.renderer.enabled = true;
	   	
	   	}
	   	}
   	else{
   		shortVersion = true;
   		audio.PlayOneShot(menuSound1);
		modelGUI.texture = G36KETexture;
		barrel.transform.localPosition = new Vector3(-3.5f, barrel.transform.localPosition.y, barrel.transform.localPosition.z);
		barrelOtherSide.transform.localPosition = new Vector3(2.6f, barrelOtherSide.transform.localPosition.y, barrelOtherSide.transform.localPosition.z);
		newMuzzleFlash.transform.localPosition = new Vector3(-0.209f, newMuzzleFlash.transform.localPosition.y, newMuzzleFlash.transform.localPosition.z);
   		if (viewNormal){
	   		handguardShort.renderer.enabled = true;
	   		handguard.renderer.enabled = false;
	   	}
	   	else{
	   		handguardShortOtherSide.renderer.enabled = true;
	   		handguardOtherSide.renderer.enabled = false;
	   	}
   	}
   }

	public void CheckMidRail(){
		if (handleGUI.guiTexture.HitTest(fingerPos)||sightGUI.guiTexture.HitTest(fingerPos)){
			ToggleMidRail();
			cameraControlScript.SetNavigate(false);
		}
	}
   
   /// <summary>
   /// Either GUI button advances sightsAttached/collinatorAttached through a cycle: true/true →
   /// false/false → true/false → true/true. Each step shows or hides the matching models on the
   /// visible side.
   /// </summary>
   public void ToggleMidRail(){
   	if (sightsAttached){
   		if (collinatorAttached){
   			audio.PlayOneShot(menuSound1); 
   			handleGUI.texture = handleDetachedTexture;
   			sightGUI.texture = sightDetachedTexture;
   			sightsAttached = false;
   			collinatorAttached = false;
   			if (viewNormal){
   				sightsHandle.renderer.enabled = false;
   				collinator.renderer.enabled = false;
	   		
	   		}
	   		else{
	   			sightsHandleOtherSide.renderer.enabled = false;
	   			collinatorOtherSide.renderer.enabled = false;
	   		
	   		}
   		}
   		else{
   			audio.PlayOneShot(menuSound2); 
   			handleGUI.texture = handleAttachedTexture;
   			sightGUI.texture = sightAttachedTexture;
   			sightsAttached = true;
   			collinatorAttached = true;
   			if (viewNormal){
	   			sightsHandle.renderer.enabled = true;
	   			collinator.renderer.enabled = true;
	   		
	   		}
	   		else{
	   			sightsHandleOtherSide.renderer.enabled = true;
	   			collinatorOtherSide.renderer.enabled = true;
	   		
	   		}
	   		
   		}
   	}
   	else {
   		audio.PlayOneShot(menuSound1); 
   		handleGUI.texture = handleDetachedTexture;
		sightGUI.texture = sightAttachedTexture;
		sightsAttached = true;
		collinatorAttached = false;
   		if (viewNormal){
   			sightsHandle.renderer.enabled = true;
   			collinator.renderer.enabled = false;
	   		}
	   	else{
	   		sightsHandleOtherSide.renderer.enabled = true;
	   		collinatorOtherSide.renderer.enabled = false;
	   		
	   		}
	   }
   }
   
	public void CheckLowerRail(){
		if (grenadeGUI.guiTexture.HitTest(fingerPos)){
			ToggleLowerRail();
			cameraControlScript.SetNavigate(false);
		}
	}

   /// <summary>
   /// Removing the launcher hides the grenade, its fire object and the launcher parts on the
   /// visible side. Refitting shows them again with the closed barrel model and hides the
   /// open-barrel models.
   /// </summary>
   public void ToggleLowerRail(){
   	if (grenadeAttached){
   		audio.PlayOneShot(menuSound1);
   		grenadeAttached = false;
   		grenadeGUI.texture = grenadeDetachedTexture;
   		grenade.renderer.enabled = false;
   		grenadeFireObject.renderer.enabled = false;
   		if (viewNormal){
   			grenadeAttachment.renderer.enabled = false;
   			grenadeSafety.renderer.enabled = false;
   			grenadeBarrel.renderer.enabled = false;
   			grenadeBarrelOpen.renderer.enabled = false;
   			grenadeBack.renderer.enabled = false;
   		
   		}
   		else{
   			grenadeAttachmentOtherSide.renderer.enabled = false;
   			grenadeSafetyOtherSide.renderer.enabled = false;
   			grenadeBackOtherSide.renderer.enabled = false;
   			grenadeBarrelOtherSide.renderer.enabled = false;
   			grenadeBarrelOpenFrontOtherSide.renderer.enabled = false;
   			grenadeBarrelOpenBackOtherSide.renderer.enabled = false;
   		
   		}
   	}
   	else {
   		audio.PlayOneShot(menuSound2); 
   		grenadeAttached = true;
   		grenadeGUI.texture = grenadeAttachedTexture;
   		grenade.renderer.enabled = true;
   		grenadeFireObject.renderer.enabled = true;
		if (viewNormal){
			grenadeAttachment.renderer.enabled = true;
   			grenadeSafety.renderer.enabled = true;
   			grenadeBarrel.renderer.enabled = true;
   			grenadeBarrelOpen.renderer.enabled = false;
   			grenadeBack.renderer.enabled = true;
   		
   		}
   		else{
   			grenadeAttachmentOtherSide.renderer.enabled = true;
   			grenadeSafetyOtherSide.renderer.enabled = true;
   			grenadeBackOtherSide.renderer.enabled = true;
   			grenadeBarrelOtherSide.renderer.enabled = true;
   			grenadeBarrelOpenFrontOtherSide.renderer.enabled = false;
   			grenadeBarrelOpenBackOtherSide.renderer.enabled = false;
   		
   		}
   	}
   }

   /// <summary>
   /// Eases the camera toward its rest position in 31 steps about 16 ms apart (scaled for slow
   /// motion).
   /// </summary>
   public IEnumerator ReturnCamera(){
   	for (int g = 1; g < 32; g += 1){
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
			yield return new WaitForSeconds (.016f * slowMoFactor);
		}
   }
   
   /// <summary>
   /// A flip is refused while a previous flip, a grenade load or a grenade follow is in progress.
   /// </summary>
   public void CheckOtherSide(){
		if (otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide && !grenadeLoadingAuto && !followingGrenade ){
			StartCoroutine(ToggleOtherSide());
		}
	}
   
   /// <summary>
   /// First raises the camera target to a midway offset of 1.72 and 0.175, and waits a quarter
   /// second of real time. It then swaps every part for its counterpart, turns the camera 180°
   /// about y and sets the final offset of 3.4. The reverse flip mirrors this and ends at offset 0
   /// and 0°. movingToOtherSide stays set for a further 0.2 s.
   /// </summary>
   public IEnumerator ToggleOtherSide(){
		movingToOtherSide = true;
		if (viewNormal){
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(.25f * slowMoFactor);
			
			gunBack.renderer.enabled = true;
			gunBody.renderer.enabled = false;
			chamber.renderer.enabled = false;
			barrel.renderer.enabled = false;
			barrelOtherSide.renderer.enabled = true;
			// Moves the slide's local z to -0.26 for the far side. The reverse flip restores the
			// cached z.
			float x = -.26f;
			Vector3 pos = slide.transform.localPosition;
			pos.z = x;
			slide.transform.localPosition = pos;
			if (!slideHandleIsCocked){
				slideHandleCocking.renderer.enabled = false;
				slideHandleFiring.renderer.enabled = true;
			}
			else{
				slideHandleCocking.renderer.enabled = true;
				slideHandleFiring.renderer.enabled = false;
			}
			chamber.renderer.enabled = false;
			
			// L -> R
			if (grenadeAttached){
				grenadeAttachment.renderer.enabled = false;
				grenadeBack.renderer.enabled = false;
				grenadeBarrel.renderer.enabled = false;
				grenadeBarrelOpen.renderer.enabled = false;
				grenadeSafety.renderer.enabled = false;
				grenadeAttachmentOtherSide.renderer.enabled = true;
				grenadeSafetyOtherSide.renderer.enabled = true;
				if (grenadeBarrelIsOpen){
					grenadeBarrelOpenFrontOtherSide.renderer.enabled = true;
					grenadeBarrelOpenBackOtherSide.renderer.enabled = true;
				}
				else grenadeBarrelOtherSide.renderer.enabled = true;
			}
			
			// L -> R
			handguard.renderer.enabled = false;
			handguardShort.renderer.enabled = false;
			if (shortVersion) handguardShortOtherSide.renderer.enabled = true;
			else handguardOtherSide.renderer.enabled = true;
			
			// L -> R
			sightsHandle.renderer.enabled = false;
			if (sightsAttached) sightsHandleOtherSide.renderer.enabled = true;
			collinator.renderer.enabled = false;
			if (collinatorAttached)	collinatorOtherSide.renderer.enabled = true;
			
			// L -> R
			stock.renderer.enabled = false;
			stockFolded.renderer.enabled = false;
			if (stockIsFolded) stockFoldedOtherSide.renderer.enabled = true;
			else stockOtherSide.renderer.enabled = true;
			
			// L -> R
			safety.renderer.enabled = false;
			safetyOtherSide.renderer.enabled = true;
			
			// L -> R
			magazine.renderer.enabled = false;
			bullets.renderer.enabled = false;
			// Moves the grenade-reload touch area to the launcher's position on this side. The
			// reverse flip moves it back.
			GUIControlReloadGrenade.transform.localPosition = new Vector3(0.2076f, 0.1441f, 1.369f);
			magazineOtherSide.renderer.enabled = true;
			bulletsOtherSide.renderer.enabled = true;
			innerBarrel.renderer.enabled = false;
			if (spareMagAttached && spareMagUsed){
				magazineStaticFull.renderer.enabled = false;
				magazineStaticEmpty.renderer.enabled = true;
			}
			// A negative x scale mirrors the clip indicator for the flipped view.
			clipIndicator.transform.localScale = new Vector3(-.095f, .25f, 1);
			
			// viewNormal is already updated at this point, so re-applying the current step
			// repositions the tutorial arrow and hints for the new side.
			if (isTutorialOn) TutorialStep(tutorialGroup, tutorialStep);
			
			int rot = 180;
			Vector3 viewRotation = mainCamera.transform.localEulerAngles;
			viewRotation.y = rot;
			mainCamera.transform.localEulerAngles = viewRotation;
			viewDifferentOffset = 3.4f;
			viewHeightJumpOffset = 0;
			
			yield return new WaitForSeconds(.2f);
			movingToOtherSide = false;
			
		
		}
		
		else{
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(.25f * slowMoFactor);
			// R -> L
			gunBack.renderer.enabled = false;
			GUIControlReloadGrenade.transform.localPosition = new Vector3(0.766f, 0.1441f,1.369f);
			gunBody.renderer.enabled = true;
			chamber.renderer.enabled = true;
			barrel.renderer.enabled = true;
			barrelOtherSide.renderer.enabled = false;
			float x = slideLeverReturnPositionZ;
			Vector3 pos = slide.transform.localPosition;
			pos.z = x;
			slide.transform.localPosition = pos;
			if (!slideHandleIsCocked){
				slideHandleCocking.renderer.enabled = false;
				slideHandleFiring.renderer.enabled = true;
			}
			else{
				slideHandleCocking.renderer.enabled = true;
				slideHandleFiring.renderer.enabled = false;
			}
			chamber.renderer.enabled = true;
			
			// R -> L
			if (grenadeAttached){
				grenadeAttachment.renderer.enabled = true;
				grenadeBack.renderer.enabled = true;
				grenadeBarrelOpenFrontOtherSide.renderer.enabled = false;
				grenadeBarrelOpenBackOtherSide.renderer.enabled = false;
				grenadeBarrelOtherSide.renderer.enabled = false;
				grenadeSafety.renderer.enabled = true;
				grenadeAttachmentOtherSide.renderer.enabled = false;
				grenadeSafetyOtherSide.renderer.enabled = false;
				if (grenadeBarrelIsOpen) grenadeBarrelOpen.renderer.enabled = true;
				else grenadeBarrel.renderer.enabled = true;
			}
			
			// R -> L
			handguardOtherSide.renderer.enabled = false;
			handguardShortOtherSide.renderer.enabled = false;
			if (shortVersion) handguardShort.renderer.enabled = true;
			else handguard.renderer.enabled = true;
			
			// R -> L
			sightsHandleOtherSide.renderer.enabled = false;
			if (sightsAttached) sightsHandle.renderer.enabled = true;
			collinatorOtherSide.renderer.enabled = false;
			if (collinatorAttached)	collinator.renderer.enabled = true;
			
			// R -> L
			stockOtherSide.renderer.enabled = false;
			stockFoldedOtherSide.renderer.enabled = false;
			if (stockIsFolded) stockFolded.renderer.enabled = true;
			else stock.renderer.enabled = true;
			
			// R -> L
			safety.renderer.enabled = true;
			safetyOtherSide.renderer.enabled = false;
			
			// R -> L
			magazine.renderer.enabled = true;
			bullets.renderer.enabled = true;
			magazineOtherSide.renderer.enabled = false;
			bulletsOtherSide.renderer.enabled = false;
			innerBarrel.renderer.enabled = true;
			if (spareMagAttached){
				if (spareMagUsed){
					magazineStaticFull.renderer.enabled = false;
					magazineStaticEmpty.renderer.enabled = true;
				}
				else{
					magazineStaticFull.renderer.enabled = true;
					magazineStaticEmpty.renderer.enabled = false;
				}
			}
			clipIndicator.transform.localScale = new Vector3(.095f, .25f, 1);
			
			if (isTutorialOn) TutorialStep(tutorialGroup, tutorialStep);
			
			int rot = 0;
			Vector3 viewRotation = mainCamera.transform.localEulerAngles;
			viewRotation.y = rot;
			mainCamera.transform.localEulerAngles = viewRotation;
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			
			yield return new WaitForSeconds(.2f);
			movingToOtherSide = false;
		}
   }
    
   public void CheckTutorial(){
		if (GUITutorialButton.guiTexture.HitTest(fingerPos)){
			ToggleTutorialObjects();
		}
	}
   
   /// <summary>
   /// Turning the tutorial on cancels slow motion and, unless silenced, zoom. It restarts the arrow
   /// animation for the current step and shows the rifle or grenade sequence, depending on
   /// tutorialGroup and whether the launcher is fitted. Turning it off hides the text and arrow,
   /// parks the arrow x for the current side and fades out any visible hint.
   /// </summary>
   public void ToggleTutorialObjects(){
		if (!isTutorialOn){
			canChangeTutorial = true;
			if (isSlowMo) SlowMo();
			GUITutorialButton.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.enabled = true;
			if (grenadeAttached) tutorialTextSelection.enabled = true;
			if (!silenced){
				if (zoomedIn) StartCoroutine(Zoom());
			}
			
			if (tutorialGroup == 1){
				if (tutorialStep == 1){if (!arrowAnimating) StartCoroutine(AnimateArrow());}
			}
			else if (tutorialStep == 1){if (!arrowAnimating) StartCoroutine(AnimateArrow());}
			else if (tutorialStep == 3){if (!arrow2Animating) StartCoroutine(AnimateArrow());}
			
			if (tutorialGroup == 1) Tutorial556();
			else if (grenadeAttached) TutorialGrenade();
			else Tutorial556();
		}
		else {
			isTutorialOn = false;
			tutorialText.enabled = false;
			tutorialTextSelection.enabled = false;
			TutorialArrow.enabled = false;
			if (viewNormal){
				float x = .34f;
   				Vector3 tempPos = TutorialArrow.transform.position;
   				tempPos.x = x;
   				TutorialArrow.transform.position = tempPos;
			}
			else{
				float x = .5f;
   				Vector3 tempPos = TutorialArrow.transform.position;
   				tempPos.x = x;
   				TutorialArrow.transform.position = tempPos;
			}
			
			GUITutorialButton.texture = tutorialButtonInactiveGUI;
			if (TutorialTrigger.enabled) StartCoroutine(FadeOut(TutorialTrigger));
			if (tutorialGrenade.enabled) StartCoroutine(FadeOut(tutorialGrenade));
		}
	}
	
	/// <summary>
	/// Eases the arrow's x toward arrowDestination about every 16 ms while the tutorial stays on
	/// and on the step it started on. At 60 fps and normal speed, each pass covers about 4/60 of
	/// the remaining distance. The two flags stop a second loop for the same step from starting
	/// while one runs.
	/// </summary>
	public IEnumerator AnimateArrow(){
		TutorialArrow.enabled = true;
		Transform arrowTransform = null;
		arrowTransform = TutorialArrow.transform;
		
		if (tutorialStep == 1){
			arrowAnimating = true;
			while (tutorialStep == 1 && isTutorialOn){
				float x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
				Vector3 tempPos = arrowTransform.position;
				tempPos.x = x;
				arrowTransform.position = tempPos;
		   		yield return new WaitForSeconds(.016f);
		    }
		    arrowAnimating = false;
		}
		
		if (tutorialStep == 3){
			arrow2Animating = true;
			while (tutorialStep == 3 && isTutorialOn){
				float x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
				Vector3 tempPos = arrowTransform.position;
				tempPos.x = x;
				arrowTransform.position = tempPos;
		   		yield return new WaitForSeconds(.016f);
		    }
		    arrow2Animating = false;
		}
	}
	
	
	public void CheckTutorial556(){
		if (GUIControlNormal.guiTexture.HitTest(fingerPos) && canChangeTutorial && grenadeAttached){
			Tutorial556();
		}
	}
	
	/// <summary>
	/// Chooses the rifle step from the gun state. A chambered round gives step 3, an empty chamber
	/// with ammo left gives step 1, and an empty chamber with an empty magazine gives step 4.
	/// </summary>
	public void Tutorial556(){
			tutorialGroup = 1;
			TutorialTrigger.enabled = false;
			tutorialGrenade.enabled = false;
			tutorialTextSelection.texture = tutorialSelection556;
			audio.PlayOneShot(menuSound2);
			if (zoomedIn) StartCoroutine(Zoom());
			if (ammo == 0){
				if (!chambered) TutorialStep(1, 4);
				else TutorialStep(1, 3);
			}
			else{
				if (!chambered) TutorialStep(1, 1);
				else TutorialStep(1, 3);
			}
	}
	
	public void CheckTutorialGrenade(){
		if (GUIControlGrenade.guiTexture.HitTest(fingerPos) && canChangeTutorial && grenadeAttached){
			TutorialGrenade();
		}
	}
	
	/// <summary>
	/// Chooses the grenade step. Unloaded gives 1 or 2, depending on grenadeSlideOpenFull. Loaded
	/// gives 3 if grenadeSlideOpen is set, otherwise 4. The arrow's height and side-specific x are
	/// set before the step is applied.
	/// </summary>
	public void TutorialGrenade(){
			tutorialGroup = 2;
			TutorialTrigger.enabled = false;
			tutorialTextSelection.texture = tutorialSelectionGrenade;
			audio.PlayOneShot(menuSound1);
			if (zoomedIn) StartCoroutine(Zoom());
			
			float y = .4299f;
   			Vector3 tempPos = TutorialArrow.transform.position;
   			tempPos.y = y;
   			TutorialArrow.transform.position = tempPos;
   			
   			if (viewNormal){
   				float x = .56f;
   				Vector3 tempPos1 = TutorialArrow.transform.position;
   				tempPos1.x = x;
   				TutorialArrow.transform.position = tempPos1;
   				
   				int rot = 0;
	   			Vector3 viewRotation = TutorialArrow.transform.localScale;
	   			viewRotation.x = rot;
	   			TutorialArrow.transform.localScale = viewRotation;
   			}
   			else{
   				float x = .45f;
   				Vector3 tempPos1 = TutorialArrow.transform.position;
   				tempPos1.x = x;
   				TutorialArrow.transform.position = tempPos1;
   				
   				float rot = -.2f;
	   			Vector3 viewRotation = TutorialArrow.transform.localScale;
	   			viewRotation.x = rot;
	   			TutorialArrow.transform.localScale = viewRotation;
   			}
   			
			
			if (!grenadeChambered){
				if (!grenadeSlideOpenFull) TutorialStep(2, 1);
				else TutorialStep(2, 2);
			}
			else{
				if (grenadeSlideOpen) TutorialStep(2, 3);
				else TutorialStep(2, 4);
			}
	}
   
   	// TOGGLE FIRE MODE
   public void ToggleFireMode(){
   	// Cycles auto → semi → safe → auto, turning both selector models to -45°, 0° or -90° about z
   	// so they match the mode on either side.
   	audio.PlayOneShot(menuSound1);    
   	if (fireMode == 0){
   		
   		fireMode = 1;
   		Vector3 safetyRotation = safety.transform.localEulerAngles;
   		safetyRotation.z = -45;
   		safety.transform.localEulerAngles = safetyRotation;
   		Vector3 otherSafetyRotation = safetyOtherSide.transform.localEulerAngles;
   		otherSafetyRotation.z = -45;
   		safetyOtherSide.transform.localEulerAngles = otherSafetyRotation;
   	}
   	
   	else if (fireMode == 1){
   		fireMode = 2;
   		Vector3 safetyRotation = safety.transform.localEulerAngles;
   		safetyRotation.z = 0;
   		safety.transform.localEulerAngles = safetyRotation;
   		Vector3 otherSafetyRotation = safetyOtherSide.transform.localEulerAngles;
   		otherSafetyRotation.z = 0;
   		safetyOtherSide.transform.localEulerAngles = otherSafetyRotation;
   	}
   	
   	else if (fireMode == 2){
   		fireMode = 0;
   		Vector3 safetyRotation = safety.transform.localEulerAngles;
   		safetyRotation.z = -90;
   		safety.transform.localEulerAngles = safetyRotation;
   		Vector3 otherSafetyRotation = safetyOtherSide.transform.localEulerAngles;
   		otherSafetyRotation.z = -90;
   		safetyOtherSide.transform.localEulerAngles = otherSafetyRotation;
   	}
   }
   
   /// <summary>
   /// Entering mode 1 turns both launcher safety models to 0°, and returning to mode 0 turns them
   /// to -25°.
   /// </summary>
   public void ToggleGrenadeFireMode(){
   	audio.PlayOneShot(menuSound1);    
   	if (grenadeFireMode == 0){
   		grenadeFireMode = 1;
   		Vector3 safetyRotation = grenadeSafety.transform.localEulerAngles;
   		safetyRotation.z = 0;
   		grenadeSafety.transform.localEulerAngles = safetyRotation;
   		Vector3 otherSafetyRotation = grenadeSafetyOtherSide.transform.localEulerAngles;
   		otherSafetyRotation.z = 0;
   		grenadeSafetyOtherSide.transform.localEulerAngles = otherSafetyRotation;
   	}
   	else if (grenadeFireMode == 1){
   		grenadeFireMode = 0;
   		Vector3 safetyRotation = grenadeSafety.transform.localEulerAngles;
   		safetyRotation.z = -25;
   		grenadeSafety.transform.localEulerAngles = safetyRotation;
   		Vector3 otherSafetyRotation = grenadeSafetyOtherSide.transform.localEulerAngles;
   		otherSafetyRotation.z = -25;
   		grenadeSafetyOtherSide.transform.localEulerAngles = otherSafetyRotation;
   	}
   }
   
   
   // CHECK SETTINGS CHANGE (SETTINGS MENU)
   
	public void CheckSettings(){
		// On the main screen, the settings button opens settings unless they are already open or
		// isBusy is set. On the accessories page, the Settings tab goes back to settings through
		// backToSettings.
		if (!isAccessoriesMenu){
			if (GUISettingsButton.guiTexture.HitTest(fingerPos)){
				if (!isSettingsMenu && !isBusy) StartCoroutine(ToggleSettings());
			}
		}
		else if (GUIControlSettingsTab.guiTexture.HitTest(fingerPos)){
			backToSettings = true;
			StartCoroutine(ToggleSettings());
		}
	}

   /// <summary>
   /// Four cases. From accessories without backToSettings, it closes everything. From accessories
   /// with it, it returns to the settings page and clears the flag. From settings, it closes them.
   /// From the game, it opens settings. Both opening branches also close the tutorial. isBusy is
   /// held for one frame.
   /// </summary>
   public IEnumerator ToggleSettings(){
		isBusy = true;
   		if (isSettingsMenu) {
   			if (isAccessoriesMenu && !backToSettings){
   				{
   				audio.PlayOneShot(menuSound1);
				isSettingsMenu = false;
				isAccessoriesMenu = false;
				accessoriesMenuGUI.enabled = false;
				modelGUI.enabled = false;
				handleGUI.enabled = false;
				sightGUI.enabled = false;
				grenadeGUI.enabled = false;
   					
   			}
   			isSettingsMenu = false; 
   				GUISettingsButton.texture = settingsButtonInactiveGUI;
   				settingsMenuGUI.enabled = false;
   				slowMoGUI.enabled = false;
   				unlimitedAmmoGUI.enabled = false;
   				thumbstickControlGUI.enabled = false;
   				otherSideGUI.enabled = true;
   				topMenuGUI.enabled = false;
   			}
   			else if (isAccessoriesMenu && backToSettings){
   				audio.PlayOneShot(menuSound2);
   				isSettingsMenu = true;
   				isAccessoriesMenu = false;
   				modelGUI.enabled = false;
				handleGUI.enabled = false;
				sightGUI.enabled = false;
				grenadeGUI.enabled = false;
				GUISettingsButton.texture = settingsButtonActiveGUI;
   				settingsMenuGUI.enabled = true;
   				accessoriesMenuGUI.enabled = false;
   				slowMoGUI.enabled = true;
   				unlimitedAmmoGUI.enabled = true;
   				thumbstickControlGUI.enabled = true;
   				otherSideGUI.enabled = false;
   				topMenuGUI.enabled = true;
   				backToSettings = false;
   				if (isTutorialOn) ToggleTutorialObjects();
   			}
   			else {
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
   		}
   		else {
   			audio.PlayOneShot(menuSound2);
   			isSettingsMenu = true;
   			isAccessoriesMenu = false;
   			modelGUI.enabled = false;
			handleGUI.enabled = false;
			sightGUI.enabled = false;
			grenadeGUI.enabled = false;
   			GUISettingsButton.texture = settingsButtonActiveGUI;
   			settingsMenuGUI.enabled = true;
   			accessoriesMenuGUI.enabled = false;
   			slowMoGUI.enabled = true;
   			unlimitedAmmoGUI.enabled = true;
   			thumbstickControlGUI.enabled = true;
   			otherSideGUI.enabled = false;
   			topMenuGUI.enabled = true;
   			if (isTutorialOn) ToggleTutorialObjects();
   		}
   		yield return null;
		isBusy = false;
   }

	/// <summary>
	/// A tap outside the settings panel closes the menu, except a tap on the gun-selection button.
	/// </summary>
	public void CheckCloseSettings (){
		if (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu){
			if (!GUIControlSelectGun.guiTexture.HitTest(fingerPos)){
				StartCoroutine(ToggleSettings());
			}
		}
		}
		
		/// <summary>
		/// Records the tap reference for auto fire unless autoFireHold is set, marks the trigger as
		/// held, and fires unless a shot or toggle is still running.
		/// </summary>
		public void CheckFireButton(){
			if (GUIFireButton.guiTexture.HitTest(fingerPos)){
				
				if (!autoFireHold) currentTapReference = triggerTapReference;
				triggerHeldDown = true;
				if (!isBusy && !isFiring) FireFromButton();
			}
			
		}
		
		/// <summary>
		/// Opens the 0.11 s window after a release during which a new press keeps its old tap
		/// reference.
		/// </summary>
		public IEnumerator AutoFireHold(){
			autoFireHold = true;
			yield return new WaitForSeconds(.11f);
			autoFireHold = false;
		}
		
		/// <summary>
		/// Shows the safety-on hint for 0.75 s of real time, then restores the selection image for
		/// the current tutorial group.
		/// </summary>
		public IEnumerator FlashHelp(){
			tutorialTextSelection.texture = safetyOn;
			yield return new WaitForSeconds(.75f * slowMoFactor);
			if (tutorialGroup == 1) tutorialTextSelection.texture = tutorialSelection556;
			else tutorialTextSelection.texture = tutorialSelectionGrenade;
		}
		
  /// <summary>
  /// On safe, it only flashes the hint and returns before the fire button image changes. In auto
  /// mode it schedules the next shot check and holds isFiring for 0.2 s, and in semi mode neither
  /// is started here.
  /// </summary>
  public void FireFromButton(){
  		if (!isBusy){
	  		if (chambered){
	  			if (fireMode != 2) FireGun();
				else {StartCoroutine(FlashHelp()); return;
				}
			
				if (fireMode == 0) StartCoroutine(ConstantFireTimer());
				// The chamber holds the round being fired, so a full magazine gives 30 shots.
				// Chambering leaves 29, each shot feeds the next round until ammo is 0, and the
				// shot fired at 0 empties the chamber.
				if (ammo == 0) chambered = false;
				if (ammo > 0){
					ammo -= 1;
					UpdateClip();
				}
				
				if (unlimitedAmmo && needsBump) chambered = false;
			
				if (fireMode == 0) StartCoroutine(triggerHold());
				
			}
			else{
				audio.PlayOneShot(emptyClick);
			}
			
			GUIFireButton.texture = fireButtonActiveGUI;
		}
		}
		
		/// <summary>
		/// Auto fire repeats every 0.085 s of scaled time, about 706 shots a minute, but only while
		/// no release has happened since the burst began.
		/// </summary>
		public IEnumerator ConstantFireTimer (){
		yield return new WaitForSeconds(.085f);
		if (triggerTapReference == currentTapReference) CheckAutoFire();
	}
	
	/// <summary>
	/// Fires the next burst round and reschedules itself while the trigger is held and a round is
	/// chambered. Once the chamber is empty it clicks once and stops rescheduling.
	/// </summary>
	public void CheckAutoFire(){
	if (triggerHeldDown){
	if (chambered){
			FireGun();
			StartCoroutine(ConstantFireTimer());
			if (ammo == 0) chambered = false;
			if (ammo > 0){
				ammo -= 1;
				UpdateClip();
			}
			if (unlimitedAmmo && needsBump) chambered = false;
			
		}
		else{
			audio.PlayOneShot(emptyClick);
		}
	}
	}
		
	/// <summary>
	/// The reload button bumps instead of reloading when needsBump is set. The grenade reload area
	/// only works with the barrel open, no grenade chambered and the grenade model back on screen.
	/// </summary>
	public void CheckReloadButton(){
		if (GUIControlReload.guiTexture.HitTest(fingerPos)){
			if (!needsBump){
				cameraControlScript.SetNavigate(false);
				
				// Eject auto get new
				StartCoroutine(Reload());
			}
			else{
				needsBump = false;
				StartCoroutine(Bump());
			}
		}
		
		if (GUIControlReloadGrenade.guiTexture.HitTest(fingerPos)){
			if (grenadeBarrelIsOpen && !grenadeChambered && grenadeOnScreen){
				StartCoroutine(ReloadGrenade());
			}
		}
	}
	
	/// <summary>
	/// If the gun is busy or firing, the press is ignored. Otherwise ammo reads 0 during the
	/// animation. The old magazine is ejected unless a replacement is already on screen, and after
	/// ClipIn every drag flag returns to the attached state. The full count of 30 appears 0.25 s
	/// later. The chamber is left as it was.
	/// </summary>
	public IEnumerator Reload(){
		gettingAmmo = true;
		if (!isBusy && !isFiring){
			isBusy = true;
			ammo = 0;
			if (!newAmmoOnScreen){
				magazineParent.animation.Rewind("ClipOut");
				magazineParent.animation.Play("ClipOut");
				audio.PlayOneShot(reload1);
				yield return new WaitForSeconds(.8f);
			}
			magazineParent.animation.Rewind("ClipIn");
			magazineParent.animation.Play("ClipIn");
			yield return new WaitForSeconds(.55f);
			audio.PlayOneShot(reload2);
			
			// Prepare to skip new ammo
			newAmmoOnScreen = false;
			ammoOnscreen = true;
			ammoNeedsGuiding = false;
			newAmmoTouchedOnce = false;
		
			// Prepare ammo again	
			ammoAttached = true;
			magazineParent.active = true;
			isBusy = false;
			
			yield return new WaitForSeconds(.25f);
			ammo = 30;
			clipIndicator.texture = ammo30;
		
			if (tutorialGroup == 1){
				if (!chambered)TutorialStep(1, 1);
				else TutorialStep(1, 3);
			} 
			
		}
	
	}
	
	/// <summary>
	/// Plays the load animation, and after about a second the grenade counts as chambered.
	/// grenadeLoadingAuto blocks a side flip in the meantime.
	/// </summary>
	public IEnumerator ReloadGrenade(){
		grenadeLoadingAuto = true;
		if (isTutorialOn){
			if (tutorialGrenade.enabled) StartCoroutine(FadeOut(tutorialGrenade));
		}
		grenade.animation.Play("Load");
		yield return new WaitForSeconds(.75f);
		audio.PlayOneShot (grenadeLoadSound);
		yield return new WaitForSeconds(.3f);
		if (tutorialGroup == 2) TutorialStep(2, 3);
		grenadeLoadingAuto = false;
		grenadeChambered = true;
	}
	
	/// <summary>
	/// After a one-second pause, plays ClipAppear and marks the replacement magazine as on screen
	/// and waiting for SlideTouch to guide it in.
	/// </summary>
	public IEnumerator GetNewAmmo(){
		gettingAmmo = true;
		audio.PlayOneShot(reload3);
		yield return new WaitForSeconds(1f);
		
		magazineParent.animation.Play("ClipAppear");
		yield return new WaitForSeconds(.5f);
		newAmmoOnScreen = true;
		ammoNeedsGuiding = true;
		gettingAmmo = false;
	}
	
		// BUMP //
		
	public IEnumerator Bump(){
		// Refills to 30 and plays the body's bump animation, or its top-lock variant when topLock
		// is set. Rewind restarts the clip if it is already playing.
		ammo = 30;
		UpdateClip();
		audio.PlayOneShot(reload3);
		if (!topLock){
			gunBody.animation.Rewind("Bump");
			gunBody.animation.Play("Bump");
		}
		else{
			gunBody.animation.Rewind("BumpToplock");
			gunBody.animation.Play("BumpToplock");
		}
		
		yield return new WaitForSeconds(.3f);
		
		
	}
	
	// FIRE!!!
	public IEnumerator CheckColliders(){
		
		// Raycasts up to 5 units from the touch and acts on the hit collider's name: return from a
		// grenade shot, fire the launcher, toggle either safety, or pull the trigger. Nothing
		// happens while isFiring is set, so a tap during the 0.2 s auto hold or the 0.08 s semi
		// hold is dropped.
		if (!isFiring){
			
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit = new RaycastHit();
		
			if (Physics.Raycast (ray, out hit, 5)){
				Transform objecthit = hit.transform as Transform;
				// Returning the camera early sets manualExplosionReturn, so FollowGrenade skips
				// its own timed return.
				if (hit.collider.name == "ReturnCameraControl"){
					manualExplosionReturn = true;
					followingGrenade = false;
					grenadeFollowOffset = 0;
					smoothing = 25;
					yield return new WaitForSeconds(.5f);
					grenade.renderer.enabled = true;
					grenade.animation.Play("Appear");
					yield return new WaitForSeconds(.4f);
					grenadeOnScreen = true;
					firingGrenade = false;
					canChangeTutorial = true;
				}
				// The launcher fires only when it is fitted, loaded, closed and has
				// grenadeFireMode 0.
				if (hit.collider.name == "GrenadeTriggerControl" && grenadeAttached && grenadeChambered && !grenadeBarrelIsOpen && grenadeFireMode == 0){
					firingGrenade = true;
					grenadeOnScreen = false;
					FireGrenade();
				}
				if (hit.collider.name == "GrenadeSafetyControl") ToggleGrenadeFireMode();
				if (hit.collider.name == "TriggerSafetyControl"){ ToggleFireMode();}
				if (hit.collider.name == "TriggerControl"){
					triggerHeldDown = true;
					cameraControlScript.SetNavigate(false);
					if (!autoFireHold) currentTapReference = triggerTapReference;
					if (!isBusy){
						if (chambered){
							// On safe, the coroutine ends before any ammo change. Otherwise semi
							// fire holds isFiring for 0.08 s and auto fire for 0.2 s.
							if (fireMode != 2) FireGun();
							else yield break;
							if (fireMode == 0) StartCoroutine(ConstantFireTimer());
							if (ammo == 0) chambered = false;
							if (ammo > 0){
								ammo -= 1;
								UpdateClip();
							}
							if (unlimitedAmmo && needsBump) chambered = false;
							if (fireMode == 0) StartCoroutine(triggerHold());
							else StartCoroutine(SlowTriggerHold());
						}
						else{
							audio.PlayOneShot(emptyClick);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Called before the caller lowers ammo, so ammo 0 here means the last chambered round is
	/// going, and the rifle tutorial moves to step 4. Rewind before Play restarts the fire
	/// animation on every shot.
	/// </summary>
	public void FireGun(){
		if (ammo == 0 && tutorialGroup == 1) TutorialStep(1, 4);
		if (!firstBulletFired){
				firstBulletFired = true;
				if (TutorialTrigger.enabled && tutorialGroup == 1) StartCoroutine(FadeOut(TutorialTrigger));
		}
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		StartCoroutine(EjectShell());
		Flash();	
	}
	
	/// <summary>
	/// Hands over to FollowGrenade after emptying the launcher. canChangeTutorial stays false until
	/// the grenade is back on screen.
	/// </summary>
	public void FireGrenade(){
		grenadeFireObject.renderer.enabled = true;
		canChangeTutorial = false;
		manualExplosionReturn = false;
		TutorialTrigger.enabled = false;
		grenadeFireObject.animation.Play("Fire");
		audio.PlayOneShot(grenadeFireSound);
		grenadeChambered = false;
		StartCoroutine(FollowGrenade());
	}
	
	/// <summary>
	/// Pans the camera 4.5 units sideways with smoothing 2.25. At 0.7 s the projectile hides and
	/// the explosion starts. At 2.2 s the camera returns, unless the player already did. At 2.7 s
	/// the grenade model reappears, and at 3.1 s grenadeOnScreen allows reloading again.
	/// </summary>
	public IEnumerator FollowGrenade(){
		followingGrenade = true;
		grenadeFollowOffset = 4.5f;
		smoothing = 2.25f;
		yield return new WaitForSeconds(.7f);
		grenadeFireObject.renderer.enabled = false;
		StartCoroutine (ExplodeGrenade());
		yield return new WaitForSeconds(1.5f);
		if (!manualExplosionReturn){
			followingGrenade = false;
			grenadeFollowOffset = 0;
			smoothing = 25;
		
			yield return new WaitForSeconds(.5f);
			grenade.renderer.enabled = true;
			grenade.animation.Play("Appear");
			yield return new WaitForSeconds(.4f);
			grenadeOnScreen = true;
			firingGrenade = false;
			canChangeTutorial = true;
		}
	}
	
	/// <summary>
	/// Shows the flash at scale 1.4 and then 2, for about 33 ms each, then hides it.
	/// </summary>
	public IEnumerator GrenadeFlash(){
		flash.renderer.enabled = true;
		flash.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
		yield return new WaitForSeconds(.033f);
		flash.transform.localScale = new Vector3(2f, 2f, 2f);
		yield return new WaitForSeconds(.033f);
		flash.renderer.enabled = false;
	}
	
	/// <summary>
	/// Plays the explosion sound and emits 9 particles. With the grenade tutorial on, it hides the
	/// text and returns to grenade step 1 after 2.25 s of real time.
	/// </summary>
	public IEnumerator ExplodeGrenade(){
		audio.PlayOneShot(grenadeExplodeSound);
		explosion.particleEmitter.Emit(9);
		if (tutorialGroup == 2 && isTutorialOn){
			tutorialText.enabled = false;
			yield return new WaitForSeconds(2.25f * slowMoFactor);
			TutorialStep(2, 1);
		}
	}

	/// <summary>
	/// Takes the pooled shell at the current index, replays its Eject animation from the start and
	/// spins its texture at a random speed. After a short wait it plays the next rotating shell
	/// sound.
	/// </summary>
	public IEnumerator EjectShell (){
		GameObject ejectedShell = null;
		int reference = ejectShellReference;
		if (reference == 1) ejectedShell = shell1;
		else if (reference == 2) ejectedShell = shell2;
		else if (reference == 3) ejectedShell = shell3;
		else if (reference == 4) ejectedShell = shell4;
		else if (reference == 5) ejectedShell = shell5;
		else if (reference == 6) ejectedShell = shell6;
		else if (reference == 7) ejectedShell = shell7;
		else if (reference == 8) ejectedShell = shell8;
		
		
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		// Random.Range with int arguments excludes the upper bound, so this is 0 or 1 with even
		// odds.
		int randomShellSpeed = UnityEngine.Random.Range(0, 2);
		if (randomShellSpeed == 0) StartCoroutine(ShellSpinSlow(ejectedShell));
		else StartCoroutine(ShellSpinFast(ejectedShell));
		float waitTime = .6f + ejectShellReference / 10;
		// Advances the pool index cyclically: 8 % 8 + 1 = 1 wraps to the first shell, and 3 % 8 +
		// 1 = 4 moves on.
		ejectShellReference = ejectShellReference % 8;
		ejectShellReference += 1;
		
		yield return new WaitForSeconds(waitTime);		
		shellSoundMaker[shellSoundEmitter].Stop();
        shellSoundMaker[shellSoundEmitter].Play();
        shellSoundEmitter += 1;
        if (shellSoundEmitter == shellSoundMaker.Length){
        	shellSoundEmitter = 0;
        }
	}

	 /// <summary>
	 /// Steps the texture offset across a sheet in 1/8 columns and 1/16 rows. For each of columns 1
	 /// to 7 it shows four rows, then repeats with the next four rows. That makes 56 frames, one
	 /// per animationFrameTime.
	 /// </summary>
	 public IEnumerator ShellSpinSlow (GameObject shell){
	 	yield return new WaitForSeconds(.02f);
	 	for (float i = 1; i <8; i+= 1){
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.0625f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.1875f));
			yield return new WaitForSeconds(animationFrameTime);
		}
		for (float i = 1; i <8; i+= 1){
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.25f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.3125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.375f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.4375f));
			yield return new WaitForSeconds(animationFrameTime);
		}
	 }

	 /// <summary>
	 /// Uses every other row (steps of 0.125), so each column takes half as many frames, and runs
	 /// the pass twice: 2 × 7 × 4 = 56 frames. That is the same total as the slow spin, but it goes
	 /// around the sheet twice.
	 /// </summary>
	 public IEnumerator ShellSpinFast (GameObject shell){
		
	 	
	 	for (int p = 0; p<2; p+=1){
		 	for (float i = 1; i <8; i+= 1){
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
	
			for (float i = 1; i <8; i+= 1){
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.25f));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.375f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	 }
	
	 /// <summary>
	 /// Works like EjectShell but uses the unfired-round objects and the full-round sound. It
	 /// shares ejectShellReference, so shells and rounds advance one common index.
	 /// </summary>
	 public IEnumerator EjectBullet (){
		GameObject ejectedShell = null;
		int reference = ejectShellReference;
		if (reference == 1) ejectedShell = bullet1;
		else if (reference == 2) ejectedShell = bullet2;
		else if (reference == 3) ejectedShell = bullet3;
		else if (reference == 4) ejectedShell = bullet4;
		else if (reference == 5) ejectedShell = bullet5;
		else if (reference == 6) ejectedShell = bullet6;
		else if (reference == 7) ejectedShell = bullet7;
		else if (reference == 8) ejectedShell = bullet8;
		
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		int randomShellSpeed = UnityEngine.Random.Range(0, 2);
		if (randomShellSpeed == 0) StartCoroutine(ShellSpinSlow(ejectedShell));
		else StartCoroutine(ShellSpinFast(ejectedShell));
		float waitTime = .6f + ejectShellReference / 10;
		ejectShellReference = ejectShellReference % 8;
		ejectShellReference += 1;
		yield return new WaitForSeconds(waitTime);	
		audio.PlayOneShot(shellFull);
	}
	
	/// <summary>
	/// Shows the indicator image and plays the magazine animation for the current count.
	/// </summary>
	public void UpdateClip(){
		switch (ammo){
			case 0:
				clipIndicator.texture = ammo0;
				magazineParent.animation.Play("ammo0");
			break;
				
			case 1:
				clipIndicator.texture = ammo1;
				magazineParent.animation.Play("ammo1");
				// With unlimited ammo the count jumps from 1 back to 30, so the magazine never
				// runs dry. The indicator keeps showing 1 until the next call.
				if (unlimitedAmmo) ammo = 30;
			break;
				
			case 2: 
				clipIndicator.texture = ammo2;
				magazineParent.animation.Play("ammo2");
			break;
				
			case 3:
				clipIndicator.texture = ammo3;
				magazineParent.animation.Play("ammo3");
			break; 
				
			case 4: 
				clipIndicator.texture = ammo4;
				magazineParent.animation.Play("ammo4");
			break;
				
			case 5:
				clipIndicator.texture = ammo5;
				magazineParent.animation.Play("ammo5");
			break; 
				
			case 6:
				clipIndicator.texture = ammo6;
				magazineParent.animation.Play("ammo6");
			break;
				
			case 7:
				clipIndicator.texture = ammo7;
				magazineParent.animation.Play("ammo7");
			break; 
				
			case 8:
				clipIndicator.texture = ammo8;
				magazineParent.animation.Play("ammo8");
			break; 
				
			case 9:
				clipIndicator.texture = ammo9;
				magazineParent.animation.Play("ammo9");
			break; 
				
			case 10:
				clipIndicator.texture = ammo10;
				magazineParent.animation.Play("ammo10");
			break; 
				
			case 11:
				clipIndicator.texture = ammo11;
				magazineParent.animation.Play("ammo11");
			break; 
				
			case 12:
				clipIndicator.texture = ammo12;
				magazineParent.animation.Play("ammo12");
			break; 
				
			case 13:
				clipIndicator.texture = ammo13;
				magazineParent.animation.Play("ammo13");
			break; 
				
			case 14:
				clipIndicator.texture = ammo14;
				magazineParent.animation.Play("ammo14");
			break; 
				
			case 15:
				clipIndicator.texture = ammo15;
				magazineParent.animation.Play("ammo15");
			break; 
				
			case 16:
				clipIndicator.texture = ammo16;
				magazineParent.animation.Play("ammo16");
			break; 
				
			case 17:
				clipIndicator.texture = ammo17;
				magazineParent.animation.Play("ammo17");
			break; 
				
			case 18:
				clipIndicator.texture = ammo18;
				magazineParent.animation.Play("ammo18");
			break; 
				
			case 19:
				clipIndicator.texture = ammo19;
				magazineParent.animation.Play("ammo19");
			break; 
				
			case 20:
				clipIndicator.texture = ammo20;
				magazineParent.animation.Play("ammo20");
			break; 
				
			case 21:
				clipIndicator.texture = ammo21;
				magazineParent.animation.Play("ammo21");
			break; 
				
			case 22:
				clipIndicator.texture = ammo22;
				magazineParent.animation.Play("ammo22");
			break; 
				
			case 23:
				clipIndicator.texture = ammo23;
				magazineParent.animation.Play("ammo23");
			break; 
				
			case 24:
				clipIndicator.texture = ammo24;
				magazineParent.animation.Play("ammo24");
			break; 
				
			case 25:
				clipIndicator.texture = ammo25;
				magazineParent.animation.Play("ammo25");
			break; 
				
			case 26:
				clipIndicator.texture = ammo26;
				magazineParent.animation.Play("ammo26");
			break; 
				
			case 27:
				clipIndicator.texture = ammo27;
				magazineParent.animation.Play("ammo27");
			break; 
				
			case 28:
				clipIndicator.texture = ammo28;
				magazineParent.animation.Play("ammo28");
			break; 
				
			case 29:
				clipIndicator.texture = ammo29;
				magazineParent.animation.Play("ammo29");
			break; 
				
			case 30:
				clipIndicator.texture = ammo30;
				magazineParent.animation.Play("ammo30");
			break; 
		}
	}

	/// <summary>
	/// A silenced shot plays only the silenced clip. Otherwise the muzzle flash is enabled with its
	/// animation reset to frame 0, and the shot plays on the next soundMaker source. Stop before
	/// Play restarts that source if it is still sounding.
	/// </summary>
	public void Flash(){
		if (silenced) audio.PlayOneShot(silencedGunShot);
		else{
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			soundMaker[soundEmitter].Stop();
        	soundMaker[soundEmitter].Play();
        	soundEmitter = soundEmitter + 1;
        	if (soundEmitter == soundMaker.Length){
        		soundEmitter = 0;
        	}}
	}
	
	/// <summary>
	/// isFiring window after an auto shot. While it is set, CheckColliders, FireFromButton and the
	/// shake test do not fire.
	/// </summary>
	public IEnumerator triggerHold(){
		isFiring = true;
		yield return new WaitForSeconds(.2f);
		isFiring = false;
	}
	
	/// <summary>
	/// Shorter isFiring window used after a semi-auto trigger pull.
	/// </summary>
	public IEnumerator SlowTriggerHold(){
		isFiring = true;
		yield return new WaitForSeconds(.08f);
		isFiring = false;
	}
	
	public void CheckSlide(){
		
	}
	
	public void ToggleFilteredTexture(){
		
	}
	
	/// <summary>
	/// Raycasts from the held touch each frame and drives the drag the ray hits: the cocking slide,
	/// the magazine or the grenade barrel slide. The magazine branch also continues while
	/// ammoControlTouched is set, even when the ray misses it.
	/// </summary>
	public void SlideTouch(){ //watches for slide and touchpad touches
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit = new RaycastHit();
		
		if (Physics.Raycast (ray, out hit, 5)){
			
			// TOUCH SLIDE IF IN RANGE
			if (hit.collider.name == "SlideControl"){
				cameraControlScript.SetNavigate(false);
				if (!slideOffsetCalc){
					slideOffset = hit.point.x;
					slideOffsetCalc = true;
					// Grabbing the slide shows the cocking handle again after a chambering stroke
					// switched to the firing handle.
					if (!slideHandleIsCocked){
						slideHandleIsCocked = true;
						slideHandleCocking.renderer.enabled = true;
						slideHandleFiring.renderer.enabled = false;
					}
				}
				// The slide follows the finger's x from where the drag began. With rest x r and a
				// drag from 0.50 to 0.42, slideCalc is r - 0.08. The model only moves while
				// slideCalc is between -0.132 and r.
				slideCalc = slideReturnPosition + hit.point.x - slideOffset;
				if (slideCalc > -.132f && slideCalc < slideReturnPosition){
						slide.transform.position = new Vector3(slideCalc, slide.transform.position.y, slide.transform.position.z);
				}
				userSliding = true;
				// Replaces the ClampForever wrap mode set in Start, so body animations play once.
				gunBody.animation.wrapMode = WrapMode.Once;
			}
			
			// TOUCH MAGAZINE IF IN RANGE
			if (hit.collider.name == "MagazineControl" || ammoControlTouched){
				// On the first frame of a grab, records where it began, disables the other
				// colliders so the ray keeps hitting the magazine, and enlarges its box to 0.3 so
				// the finger can stray.
				if (!ammoControlTouched){
					ammoControlTouched = true;
					ammoControlOriginalPosition = hit.point.y;
					ammoControlOriginalPositionX = hit.point.x;
					otherColliders.SetActiveRecursively(false);
					if (newAmmoOnScreen) newAmmoTouchedOnce = true;
					magazineBoxCollider.size = new Vector3(.3f, .3f, .05f);
				}
				
				ammoControlCurrentPosition = hit.point.y;
				ammoControlCurrentPositionX = hit.point.x;
				
				ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10;
				ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX) * -10;
				// An attached magazine only follows downward drags. Once the offset passes -0.25,
				// it detaches and the count drops to 0.
				if (ammoAttached){
					if (ammoControlOffset <= 0){
						float y = ammoCrateReturnPosition + ammoControlOffset;
						Vector3 tempPos = ammoTransform.localPosition;
						tempPos.y = y;
						ammoTransform.localPosition = tempPos;
					}
					if (ammoControlOffset < -.25f){
						if (ammoAttached){
							ammoAttached = false;
							ammo = 0;
							audio.PlayOneShot(reload1);
						}
					}
				}
				else{
						if (ammoOnscreen){
							float y = ammoCrateReturnPosition + ammoControlOffset;
							Vector3 tempPos = ammoTransform.localPosition;
							tempPos.y = y;
							ammoTransform.localPosition = tempPos;
						}
						if (newAmmoOnScreen){
							// The replacement magazine follows the finger on both axes from its
							// rest position, and tilts with height. At local y -0.3 the z angle is
							// (-0.3 + 0.7) × 10 = 4°.
							ammoTransform.localPosition = newAmmoReturnPosition + new Vector3 (ammoControlOffsetX, ammoControlOffset, 0);
					var tempY = ((ammoTransform.localPosition.y + .7f) * 10);
					var temp = ammoTransform.localEulerAngles;
					temp.z = tempY;
					ammoTransform.localEulerAngles = temp;
					
					
					var myVec = ammoTransform.localPosition;
					// Releasing the drag inside x -1.28 to -0.79 and y -0.39 to -0.2 counts as
					// insertion. It plays InsertClip, refills to 30 and restores the attached
					// flags.
					if (myVec.x > -1.28f && myVec.x < -.79f && myVec.y < -.2f && myVec.y > -.39f && !ammoAttached){
						audio.PlayOneShot(reload2);
						magazineParent.animation.Play("InsertClip");
						ammo = 30;
						ammoAttached = true;
						newAmmoOnScreen = false;
						ammoOnscreen = true;
						ammoNeedsGuiding = false;
						newAmmoTouchedOnce = false;
						clipIndicator.texture = ammo30;
						
					}
						}
				}
				gunBody.animation.wrapMode = WrapMode.Once;
			}
			
			// TOUCH GRENADE LOADER IF ON
			if (hit.collider.name == "GrenadeSlideControl" && grenadeAttached){
				cameraControlScript.SetNavigate(false);
				if (!GrenadeSlideOffsetCalc){
					GrenadeSlideOffset = hit.point.x;
					GrenadeSlideOffsetCalc = true;
				}
				// The drag direction that opens the barrel is mirrored between sides. On the
				// normal side, decreasing x opens it and increasing x closes it, and the far side
				// is the reverse. The 0.05 dead zone ignores small jitter, and a move only acts
				// when the state would change.
				if (hit.point.x < GrenadeSlideOffset - .05f){
					if (viewNormal){
						if (!grenadeBarrelIsOpen) OpenGrenadeBarrel();
					}
					else if (grenadeBarrelIsOpen) CloseGrenadeBarrel();
				}
				if (hit.point.x > GrenadeSlideOffset + .05f){
					if (viewNormal){
						
						if (grenadeBarrelIsOpen) CloseGrenadeBarrel();
					}
					else if (!grenadeBarrelIsOpen) OpenGrenadeBarrel();
				}
			}
		}

	}

	
	/// <summary>
	/// Shows a loaded grenade and moves the grenade tutorial to step 3 (loaded) or step 2 (empty),
	/// then swaps to the open barrel models on the visible side. TutorialStep runs even when the
	/// tutorial is hidden.
	/// </summary>
	public void OpenGrenadeBarrel(){
		grenadeBarrelIsOpen = true;
		if (grenadeChambered){
			grenade.renderer.enabled = true;
			TutorialStep(2, 3);
		}
		else TutorialStep(2, 2);
		if (viewNormal){
			audio.PlayOneShot(menuSound1);
			grenadeBarrelOpen.renderer.enabled = true;
			grenadeBarrel.renderer.enabled = false;
		}
		else{
			audio.PlayOneShot(menuSound1);
			grenadeBarrelOtherSide.renderer.enabled = false;
			grenadeBarrelOpenFrontOtherSide.renderer.enabled = true;
			grenadeBarrelOpenBackOtherSide.renderer.enabled = true;
		}
	}
	
	/// <summary>
	/// Hides a loaded grenade and moves the grenade tutorial to step 4 (loaded) or step 1 (empty),
	/// then shows the closed barrel models on the visible side.
	/// </summary>
	public void CloseGrenadeBarrel(){
		grenadeBarrelIsOpen = false;
		if (grenadeChambered){
			grenade.renderer.enabled = false;
			TutorialStep(2, 4);
		}
		else TutorialStep(2, 1);
		if (viewNormal){
			audio.PlayOneShot(menuSound2);
			grenadeBarrelOpen.renderer.enabled = false;
			grenadeBarrel.renderer.enabled = true;
		}
		else{
			audio.PlayOneShot(menuSound2);
			grenadeBarrelOtherSide.renderer.enabled = true;
			grenadeBarrelOpenFrontOtherSide.renderer.enabled = false;
			grenadeBarrelOpenBackOtherSide.renderer.enabled = false;
		}
	}
	
	/// <summary>
	/// Raises alpha from 0 in steps of 0.025, one per frame, for 20 frames, then sets exactly 0.5.
	/// </summary>
	public IEnumerator FadeIn (GUITexture fadeIn){
		Color startColor = fadeIn.color;
		startColor.a = 0;
		fadeIn.color = startColor;
		fadeIn.enabled = true;
		for (float i = 0; i < .5f; i += .025f){
			Color stepColor = fadeIn.color;
			stepColor.a = i;
			fadeIn.color = stepColor;
			yield return null;
		}
		Color endColor = fadeIn.color;
		endColor.a = .5f;
		fadeIn.color = endColor;
	}
	
	/// <summary>
	/// Lowers alpha from 0.5 over 20 per-frame steps, then disables the texture and puts alpha back
	/// to 0.5, the value FadeIn ends on.
	/// </summary>
	public IEnumerator FadeOut (GUITexture fadeOut){
		for (float i = .5f; i > 0; i -= .025f){
			Color stepColor = fadeOut.color;
			stepColor.a = i;
			fadeOut.color = stepColor;
			yield return null;
		}
		fadeOut.enabled = false;
		Color endColor = fadeOut.color;
		endColor.a = .5f;
		fadeOut.color = endColor;
	}
	
	/// <summary>
	/// Plays the first collapse clip, waits two frames, swaps the visible side's extended stock for
	/// the folded one, then plays the second clip. stockMoving stays set until 0.25 s after that,
	/// so Update cannot start ExtendStock mid-fold.
	/// </summary>
	public IEnumerator CollapseStock (){
		stockMoving = true;
	
		gunBody.animation.Play("StockCollapse1");
		yield return null;     // Wait one frame for Animations to reset
		yield return null;     // Sometimes Animations take a second frame to reset
		if (viewNormal){
			stock.renderer.enabled = false;
			stockFolded.renderer.enabled = true;
		}
		else{
			stockOtherSide.renderer.enabled = false;
			stockFoldedOtherSide.renderer.enabled = true;
		}
		gunBody.animation.Play("StockCollapse2");
		yield return null;
		yield return null;
		yield return new WaitForSeconds (.25f);
		stockMoving = false;
		stockIsFolded = true;
	}
	
	/// <summary>
	/// Follows the same two-clip pattern in reverse, swapping the folded model for the extended one
	/// between the clips, then clears stockMoving and stockIsFolded.
	/// </summary>
	public IEnumerator ExtendStock (){
		gunBody.animation.Play("StockExtend1");
		yield return null;  // Wait one frame for Animations to reset
		yield return null;  // Sometimes Animations take a second frame to reset
		if (viewNormal){
			stockFolded.renderer.enabled = false;
			stock.renderer.enabled = true;
		}
		else{
			stockFoldedOtherSide.renderer.enabled = false;
			stockOtherSide.renderer.enabled = true;
		}
		gunBody.animation.Play("StockExtend2");
		yield return null;
		yield return null;
		yield return new WaitForSeconds (.25f);
		stockMoving = false;
		stockIsFolded = false;
	}
	
	/// <summary>
	/// Group 1 steps follow the rifle state: 1 when a round can be chambered, 2 once the slide is
	/// fully back with ammo, 3 when chambered, 4 when empty. Other groups follow the launcher: 1
	/// closed and empty, 2 open and empty, 3 open and loaded, 4 closed and loaded. Each case
	/// records the step, and hints only appear when isTutorialOn.
	/// </summary>
	public void TutorialStep(int groupReference, int step){
	switch (groupReference){
	case 1:
		switch (step){
		case 1:
			tutorialStep = 1;
			tutorialText.texture = tutorialStep1;
			float y = .5222f;
   			Vector3 tempPos1 = TutorialArrow.transform.position;
   			tempPos1.y = y;
   			TutorialArrow.transform.position = tempPos1;
			
			if (viewNormal){
				float x = .34f;
   				Vector3 tempPos = TutorialArrow.transform.position;
   				tempPos.x = x;
   				TutorialArrow.transform.position = tempPos;
				
				int rot = 0;
	   			Vector3 viewRotation = TutorialArrow.transform.localScale;
	   			viewRotation.x = rot;
	   			TutorialArrow.transform.localScale = viewRotation;
	   			// On the normal side the arrow starts at x 0.34 and AnimateArrow eases it toward
	   			// 0.196.
	   			arrowDestination =  0.196f;
			} 
			else{
				float y1 = .5222f;
   				Vector3 tempPos2 = TutorialArrow.transform.position;
   				tempPos2.y = y1;
   				TutorialArrow.transform.position = tempPos2;
   				
   				float x1 = .532f;
   				Vector3 tempPos = TutorialArrow.transform.position;
   				tempPos.x = x1;
   				TutorialArrow.transform.position = tempPos;
				
				float rot = -.2f;
	   			Vector3 viewRotation = TutorialArrow.transform.localScale;
	   			viewRotation.x = rot;
	   			TutorialArrow.transform.localScale = viewRotation;
	   			arrowDestination =  0.65f;
			}
			if (!arrowAnimating && isTutorialOn) StartCoroutine(AnimateArrow());
		break;
			
		case 2:
			tutorialStep = 2;
			tutorialText.texture = tutorialStep2;
			TutorialArrow.enabled = false;
		break;
			
		case 3:
			tutorialStep = 3;
			tutorialText.texture = tutorialStep3;
			TutorialArrow.enabled = false;
			// Clearing firstBulletFired lets the next shot fade out the trigger hint shown here.
			firstBulletFired = false;
			
			if (viewNormal){
				TutorialTrigger.transform.position = new Vector3 (.3745f, .4752f, -1f);
				
			}
			else{
				TutorialTrigger.transform.position = new Vector3 (.6162f, .4752f, -1f);
			}
			if (isTutorialOn && !TutorialTrigger.enabled) StartCoroutine(FadeIn(TutorialTrigger));
		break;
			
		case 4:
			tutorialStep = 4;
			tutorialText.texture = tutorialStep4;
			TutorialArrow.enabled = false;
		break;
		}
	break;
	
	default:
		switch (step){
		case 1:
			float y = .4299f;
   			Vector3 tempPos1 = TutorialArrow.transform.position;
   			tempPos1.y = y;
   			TutorialArrow.transform.position = tempPos1;
   			
			tutorialStep = 1;
			
			tutorialText.texture = grenadeStep1;
			if (tutorialGrenade.enabled) StartCoroutine(FadeOut(tutorialGrenade));
			if (viewNormal){
				float x = .7534f;
   				Vector3 tempPos = TutorialArrow.transform.position;
   				tempPos.x = x;
   				TutorialArrow.transform.position = tempPos;
   				
				int rot = 0;
	   			Vector3 viewRotation = TutorialArrow.transform.localScale;
	   			viewRotation.x = rot;
	   			TutorialArrow.transform.localScale = viewRotation;
	   			arrowDestination = .49f;
			} 
			else{
				float x = .35f;
   				Vector3 tempPos = TutorialArrow.transform.position;
   				tempPos.x = x;
   				TutorialArrow.transform.position = tempPos;
   				
				int rot = 0;
	   			Vector3 viewRotation = TutorialArrow.transform.localScale;
	   			viewRotation.x = rot;
	   			TutorialArrow.transform.localScale = viewRotation;
	   			arrowDestination = .13f;
			}
			
			if (isTutorialOn){
				TutorialArrow.enabled = true;
				if (TutorialTrigger.enabled)StartCoroutine(FadeOut(TutorialTrigger));
				if (!arrowAnimating) StartCoroutine(AnimateArrow());
			}
		break;
			
		case 2:
			tutorialStep = 2;
			tutorialText.texture = grenadeStep2;
			TutorialArrow.enabled = false;
			if (zoomedIn) StartCoroutine(Zoom());
			if (viewNormal){
				tutorialGrenade.transform.position = new Vector3 (.6352f, .1531f, -1f);
				
			}
			else{
				tutorialGrenade.transform.position = new Vector3 (.0691f, .1531f, -1f);
			}
			if (isTutorialOn){
				if (TutorialTrigger.enabled)StartCoroutine(FadeOut(TutorialTrigger));
				if (!tutorialGrenade.enabled)StartCoroutine(FadeIn(tutorialGrenade));
			}
		break;
			
		case 3:
			tutorialStep = 3;
			float scaleX = -.2f;
   			Vector3 arrowScale = TutorialArrow.transform.localScale;
   			arrowScale.x = scaleX;
   			TutorialArrow.transform.localScale = arrowScale;
			tutorialText.texture = grenadeStep3;
			if (viewNormal){
				float x1 = .49f;
   				Vector3 tempPos = TutorialArrow.transform.position;
   				tempPos.x = x1;
   				TutorialArrow.transform.position = tempPos;
   				arrowDestination = 0.75f;
			} 
			else{
				float x1 = .13f;
   				Vector3 tempPos = TutorialArrow.transform.position;
   				tempPos.x = x1;
   				TutorialArrow.transform.position = tempPos;
   				arrowDestination = .35f;
			}
			if (isTutorialOn){
				TutorialArrow.enabled = true;
				if (TutorialTrigger.enabled)StartCoroutine(FadeOut(TutorialTrigger));
				if (!arrowAnimating) StartCoroutine(AnimateArrow());
			}
		break;
			
		case 4:
			TutorialArrow.enabled = false;
			tutorialStep = 4;
			tutorialText.texture = grenadeStep4;
			if (viewNormal){
				TutorialTrigger.transform.position = new Vector3 (.5483f, .2996f, -1f);
				
			}
			else{
				TutorialTrigger.transform.position = new Vector3 (.3002f, .3021f, -1f);
			}
			if (isTutorialOn && !TutorialTrigger.enabled) StartCoroutine(FadeIn(TutorialTrigger));
		break;
		}
		break;
	}
	}


	/// <summary>
	/// Looks up the camera control and muzzle-flash scripts on their objects and hides the muzzle
	/// flash. Input handling, SlowMo and Flash all use these two references.
	/// </summary>
	public void Main () {
		cameraControlScript = mainCamera.GetComponent(typeof(AG36CameraControl)) as AG36CameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
