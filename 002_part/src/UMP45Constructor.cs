/*
 * Runs an interactive UMP45 gun model on a touch screen. Update reads presses, holds and releases,
 * hit-tests GUITexture buttons and raycasts against named colliders, then routes each press to
 * handlers for firing, racking the slide, dragging magazines, zooming, switching sides, settings,
 * accessories and the tutorial. The handlers share state through public fields such as ammo,
 * chambered, isBusy, isFiring, fireMode and tutorialStep. Short coroutines set isBusy or isFiring
 * during an action, and later input checks read those flags before acting. FixedUpdate adds
 * shake-to-fire using filtered accelerometer data. cacheReturnPosition, started from Start, caches
 * the slide and magazine rest positions that the slide and magazine code measures against.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class UMP45Constructor : MonoBehaviour {
	/// <summary>
	/// Unity calls this with true when the app goes to the background and with false when it comes
	/// back. On pause it sets the continue-session time to 120000 ms (two minutes) and then ends
	/// the FlurryAndroid session. On resume it starts a new session with the key string.
	/// </summary>
	public void OnApplicationPause (bool paused)
	{
		// Flurry
		if(paused == true){
	 		FlurryAndroid.setContinueSessionMillis(120000L);
		   	FlurryAndroid.onEndSession();
		}else{
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
		}

	}
	
	// Building...
	private Vector3 fingerPos; 
	/// <summary>
	/// Gates the Escape key, the Menu key, press handling and hold handling. Only the release
	/// branch of Update sets it, so the first full tap only arms input and does nothing else.
	/// </summary>
	public bool firstTouch;
	
	// Main Body
	public GameObject gunBody = null;
	public GameObject slide = null;
	public GameObject knife;
	public GameObject innerBarrel = null;
	public GameObject grenade;
	public GameObject grenadeReverse;

	public GameObject ejectionPort = null;
	public GameObject safetyLight = null;
	public GameObject safetyLightOS = null;
	public GameObject sightOn = null;
	public GameObject sightOnOS = null;
	public GameObject sightOff = null;
	public GameObject sightOffOS = null;
	public GameObject explosion = null;
	public GameObject flash = null;
	public GameObject newMuzzleFlash = null;
	public GameObject ClipFull = null;
	public GameObject trigger;
	public GameObject grip;
	public GameObject gripOS;
	public GameObject gunBack;
	public GameObject holographic;
	public GameObject holographicOS;
	public GameObject scope;
	public GameObject scopeOtherSide;
	public GameObject magazineBullet;

	// Tutorial 
	public GameObject grenadeSlideControlCollider;
	public GameObject fireModeCollider;
	
	// Colliders
	public GameObject magazineCollider;
	/// <summary>
	/// The drag code enlarges this box to (0.3, 0.3, 0.05) while the magazine is held, so the ray
	/// keeps hitting it. A release restores it to (0.1, 0.2, 0.025).
	/// </summary>
	public BoxCollider magazineBoxCollider;
	/// <summary>
	/// Turned off when a magazine drag begins so rays reach only the magazine, and turned back on
	/// by every release while the menu is closed.
	/// </summary>
	public GameObject otherColliders;
	public GameObject slideColliderControl;
	
	public Camera mainCamera;
	public bool backToSettings;
	
	// GUI 
	public  GUITexture otherSideGUI;
	public  GUITexture topMenuGUI;
	
	public GUITexture 	GUISettingsButton;
	public Texture2D 	settingsButtonActiveGUI;
	public Texture2D	settingsButtonInactiveGUI;
	
	public GUITexture 	GUIFireButton;
	public Texture2D	fireButtonActiveGUI;
	public Texture2D	fireButtonInactiveGUI;
	
	public GUITexture 	GUIZoomButton;
	public Texture2D	zoomButtonActiveGUI;
	public Texture2D	zoomButtonInactiveGUI;
	
	public GUITexture 	GUITutorialButton;
	public Texture2D	tutorialButtonActiveGUI;
	public Texture2D	tutorialButtonInactiveGUI;
	
	public GUITexture	GUIControlCloseMenu;
	public GUITexture	GUIControlReload;
	public GUITexture	GUIControlSelectGun;
	public GUITexture	GUIControlSettingsTab;
	public GUITexture	GUIControlAccessoriesTab;
	
	public GUITexture	settingsMenuGUI;
	public GUITexture	accessoriesMenuGUI;
	public GUITexture	slowMoGUI;
	public Texture2D	slowMo2DTexture;
	public Texture2D	fastMo2DTexture;
	
	public GUITexture	unlimitedAmmoGUI;
	public Texture2D	unlimitedAmmoTexture;
	public Texture2D	limitedAmmoTexture;
	
	
	public GUITexture	thumbstickControlGUI;
	public Texture2D	regularControlTexture;
	public Texture2D	invertedControlTexture;
	
	public GUITexture 	scopeGUI;
	public Texture2D	scopeAttachedTexture;
	public Texture2D	scopeDetachedTextue;
	
	public GUITexture 	holographicGUI;
	public Texture2D	holographicAttachedTexture;
	public Texture2D	holographicDetachedTexture;
	
	public GUITexture 	gripGUI;
	public Texture2D	gripAttachedTexture;
	public Texture2D	gripDetachedTexture;
	
	public GUITexture 	silencerAttachedGUI;
	public Texture2D	silencerAttachedTexture;
	public Texture2D	silencerDetachedTexture;
	
	public GUITexture	switchIndicator;
	public Texture2D	switchAuto;
	public Texture2D	switchSemi;
	public Texture2D	switchSafe;
	
	public GUITexture	tutorialText;
	public GUITexture	tutorialTextSelection;
	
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
	
	public GUITexture 	TutorialArrow;
	public GUITexture	tutorialGrenade;
	public GUITexture	TutorialTrigger;
	/// <summary>
	/// Steps 1 to 4 select the tutorialStep1..4 textures. Step 1 and step 3 are the two states in
	/// which AnimateArrow moves the arrow.
	/// </summary>
	public int tutorialStep = 1;
	/// <summary>
	/// The shown code only ever sets group 1. Every other value takes the grenade branches.
	/// </summary>
	public int tutorialGroup = 1;
	public bool isTutorialOn = false;
	public bool arrowAnimating = false;
	public bool arrow2Animating = false;
	/// <summary>
	/// The screen-space x that AnimateArrow eases the tutorial arrow toward. The side switch,
	/// Tutorial556 and Reload each set it to match the current view.
	/// </summary>
	public float arrowDestination;
	public bool firstBulletFired = false;
	
	// GUI Indicators..
	public	Transform 	cameraTransform;
	
	public GUITexture	clipIndicator;
	
	public Texture2D 	ammoBump;
	/// <summary>
	/// UpdateClip maps ammo counts 0 through 25 to the matching ammoN texture on clipIndicator.
	/// </summary>
	public Texture2D 	ammo30;
	public Texture2D 	ammo29;
	public Texture2D 	ammo28;
	public Texture2D 	ammo27;
	public Texture2D 	ammo26;
	public Texture2D 	ammo25;
	public Texture2D 	ammo24;
	public Texture2D 	ammo23;
	public Texture2D 	ammo22;
	public Texture2D 	ammo21;
	public Texture2D 	ammo20;
	public Texture2D 	ammo19;
	public Texture2D 	ammo18;
	public Texture2D 	ammo17;
	public Texture2D 	ammo16;
	public Texture2D 	ammo15;
	public Texture2D 	ammo14;
	public Texture2D 	ammo13;
	public Texture2D 	ammo12;
	public Texture2D 	ammo11;
	public Texture2D 	ammo10;
	public Texture2D 	ammo9;
	public Texture2D 	ammo8;
	public Texture2D 	ammo7;
	public Texture2D 	ammo6;
	public Texture2D 	ammo5;
	public Texture2D 	ammo4;
	public Texture2D 	ammo3;
	public Texture2D 	ammo2;
	public Texture2D 	ammo1;
	public Texture2D 	ammo0;

		
    // Thumb-speed Aiming
    private int downX; 
    private int downY;
    
    private int upX; 
    private int upY;
    
    private int mouseX; 
    private int mouseY;
    
    //Slide Variables
    private float touch1; 
    /// <summary>
    /// On release this holds the slide pull, scaled to 0..1, and that value sets the volume of the
    /// extra letGo sound.
    /// </summary>
    private float touch2;
    private float touch3;
     
    // Audio Clips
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
    public AudioClip sights;
    public AudioClip laserBeamOnSound;
    public AudioClip laserBeamOffSound;
    public AudioClip stockSlideSound;
    
    //Bools
    public bool triggerHeldDown = false;
    /// <summary>
    /// True for a short window after each release, set by AutoFireHold. While it is true, a new
    /// press keeps the old currentTapReference. That value already differs from the incremented
    /// triggerTapReference, so ConstantFireTimer does not keep auto fire going.
    /// </summary>
    public bool autoFireHold = false;
    public bool isSettingsMenu = false;
    public bool isAccessoriesMenu = false;
    public bool isSwiping = false;
    public bool isFiring = false;
    /// <summary>
    /// Set by Reload and ToggleSettings while they run. While it is true, firing, shake fire and
    /// the settings button are ignored.
    /// </summary>
    public bool isBusy = false;
    public bool userSliding = false;
    public bool triggerSliding = false;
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
    public bool canChangeTutorial = true;
    public bool zooming = false;
    public bool zoomedIn = false;
    public bool zoomedOut = false;
    public bool manualExplosionReturn = false;
    public bool isSlowMo = false;
    public bool slideOffsetCalc = false;
    public bool triggerOffsetCalc = false;
    public bool hammerSoundHasTriggered = false;
    /// <summary>
    /// When true, a shake or a tap on reload runs Bump instead of firing or the full Reload.
    /// </summary>
    public bool needsBump = false;
    public bool topLock = false;
    public bool movingToOtherSide = false;
    public bool stockTouched = false;
    public float stockTouchOriginal = 0.0f;
    public bool stockExtended = true;
    public bool stockMoving = false;
    public bool scopeAttached = false;
    public bool laserAttached = true;
    public bool infaredAttached = true;
    public bool torchAttached = true;
    public bool silencerAttached = true;
    public bool gripAttached = true;
    public bool nothingAttached = false;
    public bool laserBeamOn = false;
    public bool torchOn = false;
    public bool rearSightUp = true;
    public bool frontSightUp = true;
    public bool viewNormal = true;
    
    // Ints
    public float viewDifferentOffset = 0.0f;
    public float viewHeightJumpOffset = 0.0f;
    /// <summary>
    /// Start overwrites this with 25, and every refill also uses 25, so 30 is never read as a
    /// count.
    /// </summary>
    public int ammo = 30;
    public int zoomDirection = 0;
    public int zoomPivot;
    public int triggerTapReference = 0;
    public int currentTapReference = 0;
    /// <summary>
    /// 0 chains shots through ConstantFireTimer, 1 fires once per press, and 2 blocks firing and
    /// lights the safety meshes. ToggleFireMode cycles 0 to 1 to 2 and back to 0.
    /// </summary>
    public int fireMode = 0;
    /// <summary>
    /// Indexes the pooled shell1..shell14 and bullet1..bullet7 objects. Each eject advances its
    /// index and wraps back to 1.
    /// </summary>
    public int ejectShellReference = 1;
    public int ejectBulletReference = 1;
    
    //Floats
    public float slideOffset = 0.0f;
    /// <summary>
    /// The slide x that the current drag asks for, computed in SlideTouch. Update treats a value
    /// below 0.121 as a full pull.
    /// </summary>
    public float slideCalc= 0.0f;
    public float slideReturnPosition = 0.0f;
    public float triggerOffset = 0.0f;
    public float triggerCalc= 0.0f;
    public float triggerReturnPosition = 0.0f;
    /// <summary>
    /// 1 normally and 0.25 in slow motion. Waits are multiplied by it because WaitForSeconds counts
    /// scaled time: 0.016 × 0.25 = 0.004 scaled seconds, which is 0.016 real seconds at timeScale
    /// 0.25, so UI timings stay the same in real time.
    /// </summary>
    public float slowMoFactor = 0.0f;
    public float inputAcceleration = 0.0f;
    /// <summary>
    /// Low-pass filtered accelerometer axes. Each FixedUpdate blends in 10% of the new reading.
    /// </summary>
    public float myAccelerometer1 = 0.0f;
    public float myAccelerometer2 = 0.0f;
    public float myAccelerometer3 = 0.0f;
    /// <summary>
    /// Time of the last accepted shake. FixedUpdate ignores shakes for 0.5 s after it.
    /// </summary>
    public float lastTime = 0.0f;
    public float topLockOffset = 0.0f;
    public float animationFrameTime = 0.0f;
    
    // Grenade
    public float grenadeFollowOffset = 0.0f;
    /// <summary>
    /// Lerp rate for the camera in Update. Each frame closes Time.deltaTime × 25 of the remaining
    /// gap.
    /// </summary>
    public float smoothing = 25;
    
    // Extras
    public Vector3 originalCameraPosition;
    
    // Ammo Stuff
    public bool ammoControlTouched = false;
    /// <summary>
    /// Hit-point y and x recorded when a magazine drag starts. Later hits are measured from them.
    /// </summary>
    public float ammoControlOriginalPosition = 0.0f;
    public float ammoControlCurrentPosition = 0.0f;
    public bool ammoAttached = true;
    public float ammoControlOffset = 0.0f;
    public float ammoControlAdjustedOffset = 0.0f;
    /// <summary>
    /// The clip's rest localPosition y and x, cached by cacheReturnPosition. A released attached
    /// clip snaps back to this y.
    /// </summary>
    public float ammoCrateReturnPosition = 0.0f;
    public float ammoCrateReturnPositionX = 0.0f;
    public bool ammoOnscreen = true;
    public bool newAmmoOnScreen = false;
    public Transform ammoTransform;
    public float ammoAcceleration = 0.0f;
    public bool ammoNeedsGuiding = false;
    /// <summary>
    /// Fixed start pose of a new magazine, set in cacheReturnPosition. SlideTouch places the new
    /// clip at this pose plus the drag offsets.
    /// </summary>
    public Vector3 newAmmoReturnPosition;
    public float ammoControlOriginalPositionX = 0.0f;
    public float ammoControlCurrentPositionX = 0.0f;
    public float ammoControlOffsetX = 0.0f;
    public bool newAmmoTouchedOnce = false;
    public bool gettingAmmo = false;
    
    // Associated scripts
    public UMP45CameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
    
    //Grenade
    public float speed = 5.0f;
    public Vector3 swipeVector = Vector3.zero;
    public float deceleration = 0.8f;
    
    //Shells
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
    
    // Bullets
    public GameObject bullet1;
    public GameObject bullet2;
    public GameObject bullet3;
    public GameObject bullet4;
    public GameObject bullet5;
    public GameObject bullet6;
    public GameObject bullet7;
    public GameObject bullet8;
    
    public bool touchPadInUse;
    public bool touchPadHidden = true;
    /// <summary>
    /// The ejection port's rest x, cached by cacheReturnPosition. FireGun moves the port away and
    /// puts it back at this x 0.05 s later.
    /// </summary>
    private float ejectionPortResetPosition;
    public bool holographicAttached = false;
	
	private int TopRail;
	private object railVar;
		
	/// <summary>
	/// Pools of AudioSources used round robin, so a new shot or shell sound starts on the next
	/// source instead of cutting off the one still playing.
	/// </summary>
	public AudioSource[] soundMaker;
	public AudioSource[] shellSoundMaker;
	private int soundEmitter;
	private int shellSoundEmitter;
	
	// Dirt
	public int dirtLeft = 25;
	public object particlesToEmit;
	public ParticleEmitter dirtParticles;
	
	
	
	//---------------
	// Start
	//---------------
	public void Start(){
	
		FlurryAndroid.onPageView();
	   	FlurryAndroid.logEvent ("Launched Gun - UMP45", false);
	   	
		// Forces landscape, because the fixed pixel boxes in CheckTutorial556 and CheckFireMode
		// assume this layout.
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		
		// The camera's base position. Update moves the camera toward this point plus the side,
		// height and follow offsets.
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.texture = fastMo2DTexture;

		// Starts with a full 25-round magazine and no round chambered, so the slide must be racked
		// before the first shot.
		ammo = 25;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// Runs as a coroutine with a 0.2 s delay. Until it finishes, slideReturnPosition is still
		// 0 and ammoTransform is unset.
		StartCoroutine(cacheReturnPosition());
		cameraTransform = mainCamera.transform; 
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		
		// GetFloat returns 0 when the key is missing, so only a stored -1 turns on inverted
		// control. A first launch falls into the regular branch.
		var thumbstickDirectionInitiate = PlayerPrefs.GetFloat("thumbstickDirection");
		if(thumbstickDirectionInitiate ==  -1){
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.texture = invertedControlTexture;
			regularThumbstick = false;
		}else{
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.texture = regularControlTexture;
			regularThumbstick = true;
		}
		
		// Resets time scale in case an earlier scene left slow motion on. slowMoFactor must match
		// it for the scaled waits to work out.
		Time.timeScale = 1;
		slowMoFactor = 1;
		
		// The scope starts hidden and the grip visible. The scopeAttached and gripAttached
		// defaults should agree with this, because the accessory toggles decide what to do from
		// those flags, not from the renderers.
		scope.renderer.enabled = false;
		grip.renderer.enabled = true;

	}
	
	public IEnumerator cacheReturnPosition()
	{
		// Waits 0.2 s before reading positions, then caches them as the rest points for the slide,
		// the ejection port and the clip.
		yield return new WaitForSeconds(0.2f);
		slideReturnPosition = slide.transform.position.x;
		ejectionPortResetPosition =  ejectionPort.transform.position.x;
		ammoTransform = ClipFull.transform;
		// Parents the magazine collider to the clip, so the collider moves with the clip while it
		// is dragged or falls.
		magazineCollider.transform.parent = ammoTransform;
		ammoCrateReturnPosition = ammoTransform.localPosition.y;
		ammoCrateReturnPositionX = ammoTransform.localPosition.x;
		newAmmoReturnPosition = new Vector3(-2f, -2.09f, -0.003f);		
	}

	public void FixedUpdate () {
		// Exponential smoothing with weight 0.1 on the new sample, so each myAccelerometer value
		// tracks the slow part of its axis, such as gravity.
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
		var deltaX = Input.acceleration.x - myAccelerometer1;
		var deltaY = Input.acceleration.y - myAccelerometer2;
		var deltaZ = Input.acceleration.z - myAccelerometer3;
		// The size of the sudden change after the smoothed part is removed. For example, with the
		// smoothed value at (0, -1, 0) and a reading of (2, -1, 1), the delta is (2, 0, 1) and the
		// shake is about 2.24, which passes the 2.2 threshold.
		var shake = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
		
		if(shake >= 2.2f && Time.time > lastTime + 0.5f){
			// When needsBump is true this test fails, so one shake either fires or bumps, never
			// both.
			if(!needsBump && !isFiring && !isBusy && !triggerHeldDown){
				FireFromButton();
			}
			
			if(needsBump == true){
				needsBump = false;
				StartCoroutine(Bump());
			}
			
			lastTime = Time.time;
		}
		
	}// EOF FixedUpdate

	//---------------
	// Update
	//---------------
	public void Update(){
		
		// Copies the touch pad state each frame. The hold handler skips slide and magazine
		// raycasts while the pad is in use.
		touchPadInUse = cameraControlScript.moveTouchPad.touchPadInUse;
		touchPadHidden = cameraControlScript.moveTouchPad.touchPadHidden;
		
		// Outside zoom, the camera eases toward base + (grenadeFollowOffset, viewHeightJumpOffset,
		// viewDifferentOffset). The inequality test leaves out viewHeightJumpOffset, so while that
		// offset is not zero the lerp runs every frame.
		if(zoomedIn == false){
			if(silenced == false){
				if(mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset, 0, viewDifferentOffset)){
					// Grenade
					cameraTransform.position = Vector3.Lerp( cameraTransform.position,
					originalCameraPosition + new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * smoothing);
				}
			}else{
				if(followingGrenade == false){
					if(mainCamera.transform.position.z != (originalCameraPosition + new Vector3(0,0, viewDifferentOffset)).z){
						// Moves only z. The rate is divided by slowMoFactor so it matches real
						// time: a 16 ms frame at timeScale 0.25 gives deltaTime 0.004, and 0.004 ×
						// 25 / 0.25 = 0.4, the same as 0.016 × 25 at normal speed.
						var moveZ = Mathf.Lerp( cameraTransform.position.z,
						(originalCameraPosition.z + viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
						Vector3 newPosition = cameraTransform.position;
						newPosition.z = moveZ;
						cameraTransform.position = newPosition;
					}
				}else{
					if(mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset, 0, viewDifferentOffset)){
						// Grenade
						cameraTransform.position = Vector3.Lerp( cameraTransform.position,
						originalCameraPosition + new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * smoothing);
					}
				}
			}
		
		}else{
			// While zoomed, only z follows the side offset, with the same slow-motion-corrected
			// rate, so x and y stay put.
			if(mainCamera.transform.position.z != (originalCameraPosition.z + viewDifferentOffset)){
				var moveZ2 = Mathf.Lerp( cameraTransform.position.z,
				(originalCameraPosition.z + viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				Vector3 newPosition2 = cameraTransform.position;
				newPosition2.z = moveZ2;
				cameraTransform.position = newPosition2;
			}
		
		}
	

		// Exit
		if(Input.GetKeyUp(KeyCode.Escape) && firstTouch == true){
	   		Time.timeScale = 1;
	   		PlayerPrefs.SetString("LoadLevel", "GunSelection3");
	   		audio.PlayOneShot(menuSound1);
	   		Application.LoadLevel("Loading");
		}
		
		//Toggle Menu
		if(Input.GetKeyUp(KeyCode.Menu) && firstTouch == true){
			audio.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
		}
			
		
		// A detached magazine falls by 0.05 plus a growing amount each frame: 0.05, then 0.065,
		// then 0.08, and so on. The step is per frame, not per second. It stops falling while the
		// user holds it.
		if(ammoAttached == false && ammoOnscreen == true){

			if(ammoControlTouched == false){
				Vector3 ammoFallPosition = ammoTransform.localPosition;
				ammoFallPosition.y -= 0.05f + ammoAcceleration;
				ammoTransform.localPosition = ammoFallPosition;
				ammoAcceleration += 0.015f;
			}
			
			// Once the clip passes y = -7 it counts as off screen. GetNewAmmo then brings in a
			// replacement, and the acceleration resets for the next fall.
			if(ammoTransform.localPosition.y < -7){
				ammoOnscreen = false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration = 0;
			}
		}
		
		if(newAmmoOnScreen == true && ammoAttached == false){
			
			// A new magazine stays in place until the user has grabbed it at least once. Only
			// after that does letting go make it fall.
			if(ammoControlTouched == false && newAmmoTouchedOnce == true){
				Vector3 newAmmoFallPosition = ammoTransform.localPosition;
				newAmmoFallPosition.y -= 0.05f + ammoAcceleration;
				ammoTransform.localPosition = newAmmoFallPosition;
				ammoAcceleration += 0.015f;
			}
			
			if(ammoTransform.localPosition.y < -7){
				newAmmoOnScreen = false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration = 0;
				newAmmoTouchedOnce = false;
			}
		}

		
		// A full pull happens the first frame slideCalc drops below 0.121 during a drag. The slide
		// snaps to 0.123 and pullBack plays once, and hammerSoundHasTriggered blocks repeats until
		// release.
		if(userSliding == true && slideCalc < 0.121f && hammerSoundHasTriggered == false){
			Vector3 slidePulledPosition = slide.transform.position;
			slidePulledPosition.x = 0.123f;
			slide.transform.position = slidePulledPosition;
			audio.PlayOneShot(pullBack);
			hammerSoundHasTriggered = true;
			
			// Tutorial group 1 moves on to step 2 when there is ammo to chamber, or to step 4 when
			// the magazine is empty, and hides the arrow.
			if(tutorialGroup == 1){
				if(ammo > 0){
					tutorialStep = 2;
					tutorialText.texture = tutorialStep2;
					TutorialArrow.enabled = false;
					Vector3 arrowPulledPosition = TutorialArrow.transform.position;
					arrowPulledPosition.x = 0.5f;
					TutorialArrow.transform.position = arrowPulledPosition;
				}else{
					tutorialStep = 4;
					tutorialText.texture = tutorialStep4;
					TutorialArrow.enabled = false;
					Vector3 arrowEmptyPosition = TutorialArrow.transform.position;
					arrowEmptyPosition.x = 0.5f;
					TutorialArrow.transform.position = arrowEmptyPosition;
				}
				
				
			}

			
			// Racking with a round already chambered throws out that live round as a pooled
			// bullet, unless a shot is in progress.
			if(chambered == true && isFiring == false){
				StartCoroutine(EjectBullet());
			}
		}
		
		//-----------------------------
		// Touch Input
		//-----------------------------
		if (Input.GetMouseButtonDown(0) && firstTouch == true) { 
  		    downX = (int)Input.mousePosition.x;
	        downY = (int)Input.mousePosition.y;	
	        fingerPos = Input.mousePosition;
	        
	        // Runs every button check in turn. Each one hit-tests its own control against
	        // fingerPos, so one press can trigger any control under it.
	        if(isSettingsMenu == false){
	        	CheckTutorial();
	        	CheckOtherSide();
	        	CheckZoom(); 
	        	CheckSettings();
	        	CheckFireButton();
	        	CheckReloadButton();
	        	CheckColliders();
	        	if(isTutorialOn){
	        		CheckTutorial556();
	        	}
		    }else{
		    	// isSettingsMenu stays true while the accessories page is open. isAccessoriesMenu
		    	// picks the accessory checks instead of the settings toggles.
		    	if(isAccessoriesMenu == true){
		    		ToggleBottomRail();
		    		ToggleTopRail();
		    		CheckSettings();
		    		CheckCloseSettings();
		    		CheckBackToGunSelection();
		    	
		    	}else{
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
	    if (Input.GetMouseButtonUp(0)) { 
	    	if(firstTouch == true){
		    	// Every release moves triggerTapReference forward. A pending ConstantFireTimer
		    	// then sees a mismatch with currentTapReference and stops the auto-fire chain.
		    	triggerTapReference += 1;
		    	triggerHeldDown = false;
		    	StartCoroutine(AutoFireHold());	
		    	upX = (int)Input.mousePosition.x;
		        upY = (int)Input.mousePosition.y;	
		        GUIFireButton.texture = fireButtonInactiveGUI;

		   if(isSettingsMenu == false){
		   		if(userSliding == true){
			   		// The release volume is the slide's pull, clamped to 0..0.08 and scaled to
			   		// 0..1. For example, a pull of 0.04 gives a volume of 0.5. Only
			   		// pulls above 0.25 play this louder extra click.
			   		touch2 = slideReturnPosition - slideCalc;
			    	touch2 = Mathf.Clamp(touch2, 0, 0.08f);
			    	touch2 /= 0.08f;
			    	userSliding = false;
			    	
			    	if(touch2 > 0.25f){
			    		audio.PlayOneShot(letGo, touch2);
			    	}
			    	
			    	
			    	topLock = false;
			    	topLockOffset = 0;
			    	
			    	// A round moves only if the slide reached full pull during this drag. With
			    	// ammo 25 the release chambers a round and leaves 24. With ammo 0 it leaves
			    	// the chamber empty.
			    	if(hammerSoundHasTriggered == true){
				    	if(ammo == 0){
				    		chambered = false;
				    	}
				    	if(ammo > 0){
				    		chambered = true;
				    		ammo -= 1;
				    		UpdateClip();
				    		
				    		if(tutorialGroup == 1){
				    			tutorialStep = 3;
				    			firstBulletFired = false;
				    			tutorialText.texture = tutorialStep3;
				    			TutorialArrow.enabled = false;
				    			Vector3 arrowResetPosition = TutorialArrow.transform.position;
				    			arrowResetPosition.x = 0.5f;
				    			TutorialArrow.transform.position = arrowResetPosition;
				    		
								// The trigger hint sits at x 0.492 on the normal side and 0.51 on
								// the mirrored side, matching the positions used by
								// ToggleOtherSide.
								if(viewNormal == true){
					    		TutorialTrigger.transform.position = new Vector3(0.492f, 0.489f, -1);

								}else{
					    		TutorialTrigger.transform.position = new Vector3(0.51f, 0.489f, -1);
								}
							
				    			if(isTutorialOn == true && TutorialTrigger.enabled == false){
				    				StartCoroutine(FadeIn(TutorialTrigger));
				    			}
				    		
				    		}
				    	}
				    }
			    	hammerSoundHasTriggered = false;
			    	// letGo plays at full volume on every release after a slide drag, on top of
			    	// the pull-scaled play above.
			    	audio.PlayOneShot(letGo);
			    	Vector3 slideResetPosition = slide.transform.position;
			    	slideResetPosition.x = slideReturnPosition;
			    	slide.transform.position = slideResetPosition;
			    	
			    }
			    
			    	// Clears the first-contact flags, so the next slide drag records a new grab
			    	// offset.
			    	triggerOffsetCalc = false;
			    	triggerPulledBack = false;
			    	slideOffsetCalc = false;
			    	
			    	// Stock Collapse...
			    	stockTouched = false;
			    	
			    	otherColliders.SetActiveRecursively(true);
			    	
			    	// Magazine collider on...
			    	magazineCollider.active = true;
			    
			    // A magazine that was dragged but stayed attached snaps back to its rest height,
			    // and its collider shrinks back to normal size.
			    if(ammoControlTouched == true){
			    	if(ammoAttached){
			    		Vector3 ammoResetPosition = ammoTransform.localPosition;
			    		ammoResetPosition.y = ammoCrateReturnPosition;
				    	ammoTransform.localPosition = ammoResetPosition;
				    }
			    	magazineBoxCollider.size = new Vector3(0.1f, 0.2f, 0.025f);
			    }
			    
			    ammoControlTouched = false;
			    
			    }
			   }else{
			   // The first release only arms input. Its press was ignored because firstTouch was
			   // still false.
			   firstTouch = true;
			   }
			}
		if(Input.GetMouseButton(0) && firstTouch == true){
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
			if(isSettingsMenu == false && touchPadInUse == false){
				// Started once per frame while the button is held. SlideTouch does its raycast
				// before its first yield, so slide and magazine tracking follow the finger every
				// frame.
				StartCoroutine(SlideTouch());
			}
		}
		
	} // EOF Update
	

	
	//---------------
	// Zoom In / Out
	//---------------
	public void CheckZoom()
	{
		// Ignored while a zoom animation is running, so two Zoom coroutines never step the field
		// of view at once.
		if(GUIZoomButton.guiTexture.HitTest(fingerPos) && zooming == false){
			StartCoroutine(Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}
	
	public void CheckBackToGunSelection()
	{
		if(GUIControlSelectGun.guiTexture.HitTest(fingerPos)){
	   		Time.timeScale = 1;
	   		PlayerPrefs.SetString("LoadLevel", "GunSelection3");
	   		audio.PlayOneShot(menuSound1);
	   		Application.LoadLevel("Loading");
		}
	}
	
	public IEnumerator Zoom ()
	{
		// Zooming out steps the field of view through 9 to 17 in 9 steps, each waiting 0.016 ×
		// slowMoFactor, then settles at 18.25. The fire-mode collider is turned off because it is
		// only reachable while zoomed in.
		if(zoomedIn == true){
			zooming = true;
			zoomedIn = false;
			fireModeCollider.active = false;
			cameraControlScript.zoomedIn = false; 
			GUIZoomButton.texture = zoomButtonInactiveGUI;
			if(silenced == false && knifeActive == false){
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
			}else{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());

			}
			for (float i = 9; i < 18; i += 1) {
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds (0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		}else{
			fireModeCollider.active = true;
			GUIZoomButton.texture = zoomButtonActiveGUI;
			
			// Zooming in turns the tutorial off, because its overlays are placed for the unzoomed
			// view.
			if(isTutorialOn == true){
				ToggleTutorialObjects();
			}
			
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			
			// Zooming in steps 18.2, 17.2 and so on down to 10.2, which is 9 frames, then settles
			// at 9.175.
			for (float i = 18.2f; i > 10; i -= 1) {
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds (0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}
	}
	
	public void CheckSlowMo()
	{
		if(slowMoGUI.guiTexture.HitTest(fingerPos)){
			SlowMo();
			cameraControlScript.SetNavigate(false);
			
		}
	}

	
	public void SlowMo()
	{
		// Turning slow motion off puts timeScale, slowMoFactor, audio pitch, camera speed and the
		// touch pad factor back to 1, and the shell-spin frame time back to 0.016.
		if(isSlowMo == true){
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.texture = fastMo2DTexture;
			audio.pitch = 1;
			Time.timeScale = 1;
			slowMoFactor = 1;
			cameraControlScript.speed =1;
			animationFrameTime = 0.016f;
		}else{
			audio.PlayOneShot(menuSound2);
			isSlowMo = true;
			newMuzzleAnimationScript.isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			slowMoGUI.texture = slowMo2DTexture;
			// Slow motion uses timeScale 0.25. The frame time of 0.01 is counted in scaled time,
			// so it lasts 0.04 real seconds, which makes shells and bullets spin visibly slower.
			Time.timeScale = 0.25f;
			slowMoFactor = 0.25f;
			audio.pitch = 0.75f;
			cameraControlScript.speed =2;
			animationFrameTime = 0.01f;
		}
	}
	
	public void CheckLimitedAmmo()
	{
		if(unlimitedAmmoGUI.guiTexture.HitTest(fingerPos)){
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
			
		}
	}

	public void LimitAmmo()
	{
		// Turning unlimited ammo on also refills to 25. Turning it off keeps the current count.
		if(unlimitedAmmo == true){
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.texture = limitedAmmoTexture;
		}else{
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
			ammo = 25;
			UpdateClip();
		}
	}
	
	public void CheckThumbstick()
	{
		if(thumbstickControlGUI.guiTexture.HitTest(fingerPos)){
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
			
		}
	}
	public void SetThumbstick()
	{
		// The choice is saved to PlayerPrefs, and Start reads it back on the next load. -1 means
		// inverted.
		if(regularThumbstick == true){
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1);
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.texture = invertedControlTexture;
		}else{
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1);
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.texture = regularControlTexture;
		}
	}
	
	public void CheckAccessories()
	{
		if(GUIControlAccessoriesTab.guiTexture.HitTest(fingerPos)){
			ChooseAccessories();
			cameraControlScript.SetNavigate(false);
			
		}
	}
		
	public void ChooseAccessories()
	{
		// Swaps the settings controls for the accessory controls. isSettingsMenu stays true, so
		// Update's press handler routes later taps to ToggleBottomRail, ToggleTopRail and the
		// tabs.
		isAccessoriesMenu = true;
		audio.PlayOneShot(menuSound2);
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		accessoriesMenuGUI.enabled = true;
		scopeGUI.enabled = true;
		holographicGUI.enabled = true;
		gripGUI.enabled = true;
						
	}
	
	
	/// <summary>
	/// The top rail holds at most one optic at a time, the scope or the holographic sight. Each
	/// button's handler swaps, attaches or detaches.
	/// </summary>
	public void ToggleTopRail(){
		if(holographicGUI.guiTexture.HitTest(fingerPos)){
				CheckHolographicSight();
		}
		if(scopeGUI.guiTexture.HitTest(fingerPos)){
				CheckScope();
		}
	}
	
	public void CheckHolographicSight()
	{
		// process lets only the first matching branch run. Each branch changes the flags the next
		// one tests: after swapping the scope for the holographic sight, the third test (no scope,
		// holographic on) would otherwise be true and detach it again.
		var process = 1;
		
		if(scopeAttached == true && holographicAttached == false && process == 1){
			scopeAttached = false;
			holographicAttached = true;
			scopeGUI.texture = scopeDetachedTextue;
			holographicGUI.texture = holographicAttachedTexture;
			scope.renderer.enabled = false;
			scopeOtherSide.renderer.enabled = false;
			if(viewNormal == true){
				holographic.renderer.enabled = true;
			}else{
				holographicOS.renderer.enabled = true;
			}
			audio.PlayOneShot(menuSound2);
			process = 0;
		}
		
		// With the rail empty, the holographic sight is attached on the visible side, and the
		// sight meshes switch from sightOn to sightOff.
		if(scopeAttached == false && holographicAttached == false && process == 1){
			holographicAttached = true;
			holographicGUI.texture = holographicAttachedTexture;
			if(viewNormal == true){
				holographic.renderer.enabled = true;
				sightOn.renderer.enabled = false;
				sightOff.renderer.enabled = true;	
			}else{
				holographicOS.renderer.enabled = true;
				sightOnOS.renderer.enabled = false;
				sightOffOS.renderer.enabled = true;	
			}
			audio.PlayOneShot(menuSound2);
			process = 0;
		}
		
		// Hides both holographic meshes regardless of side, so a detach never leaves a mesh
		// showing on the hidden side.
		if(scopeAttached == false && holographicAttached == true && process == 1){
			holographicAttached = false;
			holographicGUI.texture = holographicDetachedTexture;
			holographic.renderer.enabled = false;
			holographicOS.renderer.enabled = false;
			audio.PlayOneShot(menuSound2);
			process = 0;
		}
	}
	
	public void CheckScope()
	{
		// Same single-branch rule as CheckHolographicSight. The three states are scope only
		// (detach), empty rail (attach the scope) and holographic fitted (swap it for the scope).
		var process = 1;
		
		if(scopeAttached == true && holographicAttached == false && process == 1){
				scopeAttached = false;
				scopeGUI.texture = scopeDetachedTextue;
				scope.renderer.enabled = false;
				scopeOtherSide.renderer.enabled = false;
				audio.PlayOneShot(menuSound2);
				process = 0;
		}
		
		if(scopeAttached == false && holographicAttached == false && process == 1){
				scopeAttached = true;
				scopeGUI.texture = scopeAttachedTexture;
				if(viewNormal == true){
					scope.renderer.enabled = true;
					sightOn.renderer.enabled = false;
					sightOff.renderer.enabled = true;	
				}else{
					scopeOtherSide.renderer.enabled = true;
					sightOnOS.renderer.enabled = false;
					sightOffOS.renderer.enabled = true;				
				}
				audio.PlayOneShot(menuSound2);
				process = 0;
		}
		
		if(scopeAttached == false && holographicAttached == true && process == 1){
				holographicAttached = false;
				scopeAttached = true;
				holographicGUI.texture = holographicDetachedTexture;
				scopeGUI.texture = scopeAttachedTexture;
				holographic.renderer.enabled = false;
				holographicOS.renderer.enabled = false;
				if(viewNormal == true){
					scope.renderer.enabled = true;
				}else{
					scopeOtherSide.renderer.enabled = true;
				}
				
				audio.PlayOneShot(menuSound2);
				process = 0;
		}
	}
	
	public void ToggleBottomRail()
	{
		// The grip shows only on the side matching viewNormal. Detaching hides both the
		// normal-side and mirrored meshes.
		if(gripGUI.guiTexture.HitTest(fingerPos)){
			if(gripAttached == false){
				gripAttached = true;
				if(viewNormal == true){
					grip.renderer.enabled = true;
				}else{
					gripOS.renderer.enabled = true;
				}
				audio.PlayOneShot(menuSound2);
				gripGUI.texture = gripAttachedTexture;
			}else{
				gripAttached = false;
				grip.renderer.enabled = false;
				gripOS.renderer.enabled = false;
				audio.PlayOneShot(menuSound2);
				gripGUI.texture = gripDetachedTexture;
			}
		
		}
		
	}
	
	// SWITCH SIDES!
	public IEnumerator ReturnCamera()
	{
		// Runs 31 lerp steps toward the base position plus the side offset, each waiting 0.016 ×
		// slowMoFactor. The rate is not divided by slowMoFactor.
		for (int i = 1; i < 32; i += 1) {
			cameraTransform.position = Vector3.Lerp( cameraTransform.position,
			originalCameraPosition + new Vector3(0, 0, viewDifferentOffset), Time.deltaTime * 25);
			yield return new WaitForSeconds (0.016f * slowMoFactor);
		}
	}
	
	public void CheckOtherSide()
	{
		// movingToOtherSide blocks a second switch until this one has finished.
		if(otherSideGUI.guiTexture.HitTest(fingerPos) && movingToOtherSide == false){
			StartCoroutine(ToggleOtherSide());
		}
	}
	
	public IEnumerator ToggleOtherSide()
	{
		// The switch sets a mid-way offset (z 1.72, height 0.175), so Update's lerp carries the
		// camera there during the 0.25 s wait. Then it swaps which meshes render, turns the camera
		// 180 degrees and sets the final z offset of 3.4.
		movingToOtherSide = true;
		if(viewNormal == true){
			// Switch to other side...
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			
			
			yield return new WaitForSeconds(0.25f * slowMoFactor);

			
			// Moves the dirt emitter to z -0.23 so its particles come from the surface that is now
			// facing the camera.
			Vector3 dirtNewPosition = dirtParticles.transform.position;
			dirtNewPosition.z = -0.23f;
			dirtParticles.transform.position = dirtNewPosition;

			
			gunBack.renderer.enabled = true;
			gunBody.renderer.enabled = false;
			
			if(gripAttached == true){
			grip.renderer.enabled = false;
			gripOS.renderer.enabled = true;
			}else{
			grip.renderer.enabled = false;
			gripOS.renderer.enabled = false;
			}
			
			if(holographicAttached == true){
				holographic.renderer.enabled = false;
				holographicOS.renderer.enabled = true;
				sightOff.renderer.enabled = false;
				sightOffOS.renderer.enabled = true;
				sightOn.renderer.enabled = false;
				sightOnOS.renderer.enabled = false;
			}
			if(scopeAttached == true){
				scope.renderer.enabled = false;
				scopeOtherSide.renderer.enabled = true;
				sightOff.renderer.enabled = false;
				sightOffOS.renderer.enabled = true;
				sightOn.renderer.enabled = false;
				sightOnOS.renderer.enabled = false;
			}
			// With no optic fitted, only the mirrored sightOnOS mesh stays visible.
			if(scopeAttached == false && holographicAttached == false){
				scope.renderer.enabled = false;
				scopeOtherSide.renderer.enabled = false;
				holographic.renderer.enabled = false;
				holographicOS.renderer.enabled = false;
				sightOff.renderer.enabled = false;
				sightOffOS.renderer.enabled = false;
				sightOn.renderer.enabled = false;
				sightOnOS.renderer.enabled = true;
			}
			
			
			// A negative x scale mirrors the ammo indicator texture for the reversed view.
			clipIndicator.transform.localScale = new Vector3(-0.0875f, 0.2604f, 1);
			// The tutorial arrow's start x, direction (sign of the x scale) and destination are
			// mirrored to match the reversed view.
			if(isTutorialOn == true){
				if(tutorialGroup == 1){
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = -0.0652f;
					TutorialArrow.transform.localScale = arrowScale;
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.419f;
					TutorialArrow.transform.position = arrowPosition;
					arrowDestination=0.629f;
					TutorialTrigger.transform.position = new Vector3(0.51f, 0.489f, -1);
				}else{
					if(tutorialStep == 1){
						Vector3 arrowPosition = TutorialArrow.transform.position;
						arrowPosition.x = 0.331f;
						TutorialArrow.transform.position = arrowPosition;
						Vector3 arrowScale = TutorialArrow.transform.localScale;
						arrowScale.x = 0.0652f;
						TutorialArrow.transform.localScale = arrowScale;
						arrowDestination=0.01f;
					}
					if(tutorialStep == 3){
						Vector3 arrowPosition = TutorialArrow.transform.position;
						arrowPosition.x = 0.01f;
						TutorialArrow.transform.position = arrowPosition;
						Vector3 arrowScale = TutorialArrow.transform.localScale;
						arrowScale.x = -0.0652f;
						TutorialArrow.transform.localScale = arrowScale;
						arrowDestination=0.331f;
					}
				}
			}
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 180;
			mainCamera.transform.localEulerAngles = cameraAngles;	
			viewDifferentOffset = 3.4f;
			viewHeightJumpOffset = 0;
			
			// This wait is not multiplied by slowMoFactor, so in slow motion the lock lasts 0.8
			// real seconds instead of 0.2.
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;

		}else{
			// Switch to gunbody 1...
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			
			
			// Going back to the normal side mirrors the steps above: dirt emitter at z -0.349,
			// gunBody and slide visible, camera yaw 0, offsets 0.
			Vector3 dirtNewPosition = dirtParticles.transform.position;
			dirtNewPosition.z = -0.349f;
			dirtParticles.transform.position = dirtNewPosition;
			
			gunBack.renderer.enabled = false;
			gunBody.renderer.enabled = true;
			slide.renderer.enabled = true;
			
			if(gripAttached == true){
				grip.renderer.enabled = true;
				gripOS.renderer.enabled = false;
			}else{
				grip.renderer.enabled = false;
				gripOS.renderer.enabled = false;
			}
			
			if(holographicAttached == true){
				holographic.renderer.enabled = true;
				holographicOS.renderer.enabled = false;
				sightOff.renderer.enabled = false;
				sightOffOS.renderer.enabled = true;
				sightOn.renderer.enabled = false;
				sightOnOS.renderer.enabled = false;
			}
			if(scopeAttached == true){
				scope.renderer.enabled = true;
				scopeOtherSide.renderer.enabled = false;
				sightOff.renderer.enabled = true;
				sightOffOS.renderer.enabled = false;
				sightOn.renderer.enabled = false;
				sightOnOS.renderer.enabled = false;
			}
			if(scopeAttached == false && holographicAttached == false){
				scope.renderer.enabled = false;
				scopeOtherSide.renderer.enabled = false;
				holographic.renderer.enabled = false;
				holographicOS.renderer.enabled = false;
				sightOff.renderer.enabled = false;
				sightOffOS.renderer.enabled = false;
				sightOn.renderer.enabled = true;
				sightOnOS.renderer.enabled = false;
			}
			
			clipIndicator.transform.localScale = new Vector3(0.0875f, 0.2604f, 1);
			if(isTutorialOn == true){
				if(tutorialGroup == 1){
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = 0.0652f;
					TutorialArrow.transform.localScale = arrowScale;
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.495f;
					TutorialArrow.transform.position = arrowPosition;
					arrowDestination=0.331f;
					TutorialTrigger.transform.position = new Vector3(0.492f, 0.489f, -1);
				}else{
					if(tutorialStep == 1){
						Vector3 arrowPosition = TutorialArrow.transform.position;
						arrowPosition.x = 0.783f;
						TutorialArrow.transform.position = arrowPosition;
						Vector3 arrowScale = TutorialArrow.transform.localScale;
						arrowScale.x = -0.0652f;
						TutorialArrow.transform.localScale = arrowScale;
						arrowDestination=0.88f;
					}
					if(tutorialStep == 3){
						Vector3 arrowPosition = TutorialArrow.transform.position;
						arrowPosition.x = 0.9f;
						TutorialArrow.transform.position = arrowPosition;
						Vector3 arrowScale = TutorialArrow.transform.localScale;
						arrowScale.x = 0.0652f;
						TutorialArrow.transform.localScale = arrowScale;
						arrowDestination=0.55f;
					}
				}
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
	
	// In game Tutorial
	public void CheckTutorial()
	{
		if(GUITutorialButton.guiTexture.HitTest(fingerPos)){
			ToggleTutorialObjects();
		}
	}
	
	public void ToggleTutorialObjects()
	{
		// Turning the tutorial on first leaves slow motion and zooms out. It then forces group 1
		// and calls Tutorial556, which picks the step from the ammo and chamber state.
		if(isTutorialOn == false){
			canChangeTutorial = true;
			if(isSlowMo == true){
				SlowMo();
			}
			
			isTutorialOn = true;
			tutorialText.enabled = true;
			tutorialGroup = 1;
			
			GUITutorialButton.texture = tutorialButtonActiveGUI;
			if(zoomedIn == true) {
				StartCoroutine(Zoom());
			}
			
			if(tutorialGroup == 1){
				if(tutorialStep == 1){
					if(arrowAnimating == false){
						StartCoroutine(AnimateArrow());
					}
				}
			}else{
				if(tutorialStep == 1){
					if(arrowAnimating == false){
						StartCoroutine(AnimateArrow());
					}
				}
				if(tutorialStep == 3){
					if(arrow2Animating == false){
						StartCoroutine(AnimateArrow());
					}
				}
			
			}
			
			if(tutorialGroup == 1){
		
			Tutorial556();

			}
			

		}else{
			// Turning it off hides the text, selection and arrow at once, parks the arrow at x
			// 0.34 or 0.5 depending on side, and fades any visible hint out.
			isTutorialOn = false;
			tutorialText.enabled = false;

			tutorialTextSelection.enabled = false;
			TutorialArrow.enabled = false;
			
			GUITutorialButton.texture = tutorialButtonInactiveGUI;
			Vector3 arrowPosition = TutorialArrow.transform.position;
			if(viewNormal == true){
				arrowPosition.x = 0.34f;
			}else{
				arrowPosition.x = 0.5f;
			
			}
			TutorialArrow.transform.position = arrowPosition;
			if(TutorialTrigger.enabled == true){
				StartCoroutine(FadeOut(TutorialTrigger));
			}
			if(tutorialGrenade.enabled == true){
				StartCoroutine(FadeOut(tutorialGrenade));
			}
		}
	}
	
	public IEnumerator AnimateArrow()
	{
	
		// One loop per step. The loop runs while tutorialStep is unchanged and the tutorial is on.
		// arrowAnimating and arrow2Animating stop callers from starting a second loop.
		TutorialArrow.enabled = true;
		Transform arrowTransform = null;
		arrowTransform = TutorialArrow.transform;
		if(tutorialStep == 1){
			arrowAnimating = true;
			
			while(tutorialStep == 1 && isTutorialOn == true){
				
				// Eases toward arrowDestination. At deltaTime 0.016 and normal speed the factor is
				// 0.064, so the arrow covers 6.4% of the remaining gap each tick.
				var moveX = Mathf.Lerp( arrowTransform.position.x, arrowDestination, Time.deltaTime * 4/slowMoFactor);
				Vector3 newPosition = arrowTransform.position;
				newPosition.x = moveX;
						
				arrowTransform.position = newPosition;

       			yield return new WaitForSeconds(0.016f);
			}
			arrowAnimating = false;
		
		}
		
		if(tutorialStep == 3){
			arrow2Animating = true;
			while(tutorialStep == 3 && isTutorialOn == true){
				
				var moveX2 = Mathf.Lerp( arrowTransform.position.x, arrowDestination, Time.deltaTime * 4/slowMoFactor);
				Vector3 newPosition2 = arrowTransform.position;
				newPosition2.x = moveX2;
				arrowTransform.position = newPosition2;
				
       			yield return new WaitForSeconds(0.016f);
			}
			arrow2Animating = false;
		
		}
		
		
	}
	
	public void CheckTutorial556()
	{
		// A fixed pixel box (x 155 to 213, y 283 to 301, from the bottom-left). It does not scale
		// with screen resolution.
		if(downX > 155 && downY > 283 && downX < 213 && downY < 301 && canChangeTutorial == true){
			Tutorial556();
		}
	}
	public void Tutorial556()
	{
		
		tutorialGroup = 1;
		TutorialTrigger.enabled = false;
		tutorialGrenade.enabled = false;
		tutorialTextSelection.texture = tutorialSelection556;
		audio.PlayOneShot(menuSound2);
		if(zoomedIn == true){
			StartCoroutine(Zoom());
		}
		
		// The step comes from the gun state: empty and unchambered gives 4, a chambered round
		// gives 3, and ammo with nothing chambered gives 1 with the animated arrow.
		if(ammo == 0){
			if(chambered == false){
				tutorialStep = 4;
				tutorialText.texture = tutorialStep4;
				TutorialArrow.enabled = false;
				
			}else{
				tutorialStep = 3;
				tutorialText.texture = tutorialStep3;
				TutorialArrow.enabled = false;
				firstBulletFired = false;
				
				if(viewNormal == true){
	    		TutorialTrigger.transform.position = new Vector3(0.492f, 0.489f, -1);
				}else{
	    		TutorialTrigger.transform.position = new Vector3(0.51f, 0.489f, -1);
				}
			
				if(isTutorialOn == true && TutorialTrigger.enabled == false){
					StartCoroutine(FadeIn(TutorialTrigger));
				}
			}
		}else{
		
			if(chambered == false){
				tutorialStep = 1;
				tutorialText.texture = tutorialStep1;
				Vector3 arrowPosition = TutorialArrow.transform.position;
				arrowPosition.y = 0.632f;
				TutorialArrow.transform.position = arrowPosition;
				if(viewNormal == true){
					arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.783f;
					TutorialArrow.transform.position = arrowPosition;
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = 0.0652f;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination=0.516f;
				}else{
					arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.049f;
					TutorialArrow.transform.position = arrowPosition;
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = -0.0652f;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination=0.366f;
				}
				if(arrowAnimating == false){
					StartCoroutine(AnimateArrow());
				}
			}else{
			
				tutorialStep = 3;
				tutorialText.texture = tutorialStep3;
				TutorialArrow.enabled = false;
				firstBulletFired = false;
				
				if(viewNormal == true){
	    		TutorialTrigger.transform.position = new Vector3(0.492f, 0.489f, -1);
				}else{
	    		TutorialTrigger.transform.position = new Vector3(0.51f, 0.489f, -1);
				}
			
				if(isTutorialOn == true && TutorialTrigger.enabled == false){
					StartCoroutine(FadeIn(TutorialTrigger));
				}
				
			}
		}
	
	}
	
	// Fire modes
	public void CheckFireMode()
	{
		// Pixel test: the press must be right of x 400 and above y 270.
		if(downX > 400 && downY > 270){
			ToggleFireMode();
		}
	}
	
	public void ToggleFireMode()
	{
		audio.PlayOneShot(menuSound1);
		switch(fireMode){
		
			case 0: fireMode = 1;
			// Rewinding the clip to time 0 before Play makes the lever animation start from the
			// beginning even if it last ran to its end.
			gunBody.animation["Semi"].time = 0.0f;
    		gunBody.animation.Play("Semi");
			break;
			
			case 1: fireMode = 2;
			safetyLight.renderer.enabled = true;
			safetyLightOS.renderer.enabled = true;
			gunBody.animation["Safety"].time = 0.0f;
    		gunBody.animation.Play("Safety");
			break;
			
			case 2: fireMode = 0;
			safetyLight.renderer.enabled = false;
			safetyLightOS.renderer.enabled = false;
			gunBody.animation["Auto"].time = 0.0f;
    		gunBody.animation.Play("Auto");
			break;
		}
	}
		
	// Menu settings
	public void CheckSettings()
	{
		// On the main screen the settings button works only while settings are closed and nothing
		// is busy. On the accessories page the settings tab sets backToSettings so ToggleSettings
		// goes back to the settings page.
		if(isAccessoriesMenu == false){
			if(GUISettingsButton.guiTexture.HitTest(fingerPos) && isSettingsMenu == false && isBusy == false){
				StartCoroutine(ToggleSettings());
			}
		}else{
			if(GUIControlSettingsTab.guiTexture.HitTest(fingerPos)){
				backToSettings = true;
				StartCoroutine(ToggleSettings());
			}
		}
	}

	public IEnumerator ToggleSettings()
	{	
		// isBusy stays true for one frame through the yield. Any later check in the same press,
		// such as CheckFireButton, sees it and does not fire.
		isBusy = true;
		if(isSettingsMenu == true){
			
			// Three close paths. From accessories without the tab, everything closes. From
			// accessories through the tab, the settings page shows again. From plain settings,
			// everything closes.
			if(isAccessoriesMenu == true && backToSettings == false){
				audio.PlayOneShot(menuSound1);
				isSettingsMenu = false;
				isAccessoriesMenu = false;
				accessoriesMenuGUI.enabled = false;
				scopeGUI.enabled = false;
				gripGUI.enabled = false;
				holographicGUI.enabled = false;
				isSettingsMenu = false;
				GUISettingsButton.texture = settingsButtonInactiveGUI;
				settingsMenuGUI.enabled = false;
				slowMoGUI.enabled = false;
				unlimitedAmmoGUI.enabled = false;
				thumbstickControlGUI.enabled = false;
				otherSideGUI.enabled = true;
				topMenuGUI.enabled = false;
			}else if(isAccessoriesMenu == true && backToSettings == true){
				audio.PlayOneShot(menuSound2);
				isSettingsMenu = true;
				isAccessoriesMenu = false;
				scopeGUI.enabled = false;
				gripGUI.enabled = false;
				holographicGUI.enabled = false;
				GUISettingsButton.texture = settingsButtonActiveGUI;
				settingsMenuGUI.enabled = true;
				accessoriesMenuGUI.enabled = false;
				slowMoGUI.enabled = true;
				unlimitedAmmoGUI.enabled = true;
				thumbstickControlGUI.enabled = true;
				otherSideGUI.enabled = false;
				topMenuGUI.enabled = true;
				backToSettings = false;
				if(isTutorialOn == true){
					ToggleTutorialObjects();
				}
			}else{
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
			// Opening settings hides the side-switch button and turns the tutorial off, so its
			// overlays do not sit over the menu.
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			isAccessoriesMenu = false;
			scopeGUI.enabled = false;
			gripGUI.enabled = false;
			holographicGUI.enabled = false;
			GUISettingsButton.texture = settingsButtonActiveGUI;
			settingsMenuGUI.enabled = true;
			accessoriesMenuGUI.enabled = false;
			slowMoGUI.enabled = true;
			unlimitedAmmoGUI.enabled = true;
			thumbstickControlGUI.enabled = true;
			otherSideGUI.enabled = false;
			topMenuGUI.enabled = true;
			if(isTutorialOn == true){
				ToggleTutorialObjects();
			}
		}
		yield return null;
		isBusy = false;
	}
	
	public void CheckCloseSettings()
	{
		// A tap anywhere outside the settings panel closes the menu, except on the select-gun
		// button. Failing that, the close button also closes it.
		if(!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu == true && !GUIControlSelectGun.guiTexture.HitTest(fingerPos)){
			StartCoroutine(ToggleSettings());
		}
		else if(GUIControlCloseMenu.guiTexture.HitTest(fingerPos)){
			StartCoroutine(ToggleSettings());
		}
	}
		
	public void CheckFireButton()
	{
		if(GUIFireButton.guiTexture.HitTest(fingerPos)){
			// Records which press started firing. ConstantFireTimer keeps firing only while this
			// still matches triggerTapReference.
			if(autoFireHold == false){
				currentTapReference = triggerTapReference;
			}
			triggerHeldDown = true;
			if(isBusy == false && isFiring == false ){
		    	FireFromButton();
		   	}
		}
	}
	
	public IEnumerator AutoFireHold()
	{
		autoFireHold = true;
		// In slow motion, timeScale is raised to 0.4 for 0.041 scaled seconds before going back to
		// 0.25. At normal speed the window is 0.11 s.
		if(isSlowMo == true){
			Time.timeScale = 0.4f;
			yield return new WaitForSeconds(0.041f);
			Time.timeScale = 0.25f;
		}else{
			yield return new WaitForSeconds(0.11f);
		}
		autoFireHold = false;
	}
	
	public IEnumerator FlashHelp()
	{
		// Shows the safety texture for 0.75 × slowMoFactor seconds, then restores the selection
		// texture for the current group.
		tutorialTextSelection.texture = safetyOn;	
		yield return new WaitForSeconds (0.75f * slowMoFactor);
		if(tutorialGroup == 1){
			tutorialTextSelection.texture = tutorialSelection556;
		}else{
			tutorialTextSelection.texture = tutorialSelectionGrenade;
		}
	}
	
	public void FireFromButton()
	{
	    if(isBusy == false){
			if(chambered == true){
			
				if(fireMode != 2){
					// FireGun runs up to its first yield right here, so it still sees ammo from
					// before the decrement below.
					StartCoroutine(FireGun());
				}else{
					StartCoroutine(FlashHelp());
					return;
				}
				
				if(fireMode == 0){
					StartCoroutine(ConstantFireTimer());
				}
		    	
		    	
		    	// The chambered round fires before the magazine count drops. With ammo 1 the shot
		    	// leaves 0 and the gun still chambered. The next shot finds 0 and clears
		    	// chambered, so a full magazine plus a chambered round gives 26 shots.
		    	if(ammo == 0){
		    		chambered = false;
		    	}
		    	
		    	if(ammo > 0){
		    		ammo -= 1;
		    		UpdateClip();
		    	}
		    	
		    	// With unlimited ammo and a pending bump, the chamber empties after this shot.
		    	if(unlimitedAmmo == true && needsBump == true){
		    		chambered = false;
		    	}
		    	
		    	if(fireMode == 0){
		    		// Only the automatic mode holds isFiring, for 0.2 s. Semi fire from this
		    		// button sets no hold.
		    		StartCoroutine(triggerHold());
		    	}
		 	}else{
		 		audio.PlayOneShot(emptyClick);
			}
		}
		GUIFireButton.texture = fireButtonActiveGUI;
	}
	
	public IEnumerator ConstantFireTimer()
	{
		// 0.096 s between automatic shots in scaled time, about 10 shots a second at normal speed.
		// The chain continues only while no release has happened since the press.
		yield return new WaitForSeconds(0.096f);
		if(triggerTapReference == currentTapReference){
			CheckAutoFire();
		}
	}
	
	public void CheckAutoFire()
	{
        // Each automatic shot schedules the next ConstantFireTimer, so firing repeats until the
        // trigger is released or the chamber empties.
        if(triggerHeldDown == true){
			if(chambered == true){
				StartCoroutine(FireGun());
				StartCoroutine(ConstantFireTimer());
		    	
		    	if(ammo == 0){
		    		chambered = false;
		    	}
		    	
		    	if(ammo > 0){
		    		ammo -= 1;
		    		UpdateClip();
		    	}
		    	
		    	if(unlimitedAmmo == true && needsBump == true){
		    		chambered = false;
		    	}
		    }else{
		    	audio.PlayOneShot(emptyClick);
		    }
		}
	
	}
	
	public void CheckReloadButton()
	{
		if(GUIControlReload.guiTexture.HitTest(fingerPos)){
			// While a bump is pending, the reload button runs the quick Bump refill instead of the
			// full Reload.
			if(needsBump == false){
				cameraControlScript.SetNavigate(false);
				StartCoroutine(Reload());
			}else{
				needsBump = false;
				StartCoroutine(Bump());
			}
		}
	}
	

	
	public IEnumerator Reload()
	{
		gettingAmmo = true;
		dirtLeft = 25;			
		
		
		// The animation path is skipped if the gun is busy or firing. gettingAmmo is set
		// before this check either way.
		if(isBusy == false && isFiring == false){
			isBusy = true;
			ammo = 0;
			// With the old magazine still fitted, this plays ClipOut, waits 0.8 s, plays ClipIn,
			// waits 0.6 s, then adds dirt and sound. If a new magazine is already on screen, it
			// goes straight to InsertClip.
			if(newAmmoOnScreen == false){
				gunBody.animation["ClipOut"].time = 0.0f;
				gunBody.animation.Play("ClipOut");
				audio.PlayOneShot(reload1);
				yield return new WaitForSeconds(0.8f);
				gunBody.animation["ClipIn"].time = 0.0f;
				gunBody.animation.Play("ClipIn");
				yield return new WaitForSeconds(0.6f);
				
				
				ParticleEmit();
				
				audio.PlayOneShot(reload2);
			}else{
			
				gunBody.animation["InsertClip"].time = 0.0f;
				gunBody.animation.Play("InsertClip");
				audio.PlayOneShot(reload2);
				ParticleEmit();
			}
			
			// Resets every magazine flag to "attached, nothing to guide", so the Update fall code
			// and the SlideTouch magazine branch stop acting on the clip.
			newAmmoOnScreen = false;
			ammoOnscreen = true;
			ammoNeedsGuiding = false;
			newAmmoTouchedOnce = false;
			ammoAttached = true;
			ClipFull.active = true;
			isBusy = false;
			
			ammo = 25;
			UpdateClip();
			
			// Tutorial
			if(tutorialGroup == 1){
				// Tutorial group 1 then points at the slide when nothing is chambered, or shows
				// the trigger hint when a round is ready.
				if(chambered == false){
					tutorialStep = 1;
					tutorialText.texture = tutorialStep1;
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.y = 0.632f;
					TutorialArrow.transform.position = arrowPosition;
					if(viewNormal == true){
						arrowPosition = TutorialArrow.transform.position;
						arrowPosition.x = 0.783f;
						TutorialArrow.transform.position = arrowPosition;
						Vector3 arrowScale = TutorialArrow.transform.localScale;
						arrowScale.x = 0.0652f;
						TutorialArrow.transform.localScale = arrowScale;
						arrowDestination=0.516f;
					}else{
						arrowPosition = TutorialArrow.transform.position;
						arrowPosition.x = 0.049f;
						TutorialArrow.transform.position = arrowPosition;
						Vector3 arrowScale = TutorialArrow.transform.localScale;
						arrowScale.x = -0.0652f;
						TutorialArrow.transform.localScale = arrowScale;
						arrowDestination=0.366f;
					}
					if(isTutorialOn == true && arrowAnimating == false){
						StartCoroutine(AnimateArrow());
					}
				}else{
					tutorialStep = 3;
					tutorialText.texture = tutorialStep3;
					firstBulletFired = false;
				
					if(viewNormal == true){
					TutorialTrigger.transform.position = new Vector3(0.492f, 0.3685f, -1);
					}else{
						TutorialTrigger.transform.position = new Vector3(0.51f, 0.489f, -1);
					}
			
					if(isTutorialOn == true && TutorialTrigger.enabled == false){
						StartCoroutine(FadeIn(TutorialTrigger));
					}
				}
			}

		}
		gettingAmmo = false;
	}
	
	public IEnumerator GetNewAmmo()
	{
		// Plays the reload sound and waits 1 s. Then it plays ClipAppear, and after another 0.5 s
		// marks the new clip as present, so dragging it works.
		gettingAmmo = true;
		audio.PlayOneShot(reload3);
		clipIndicator.enabled = true;
		
		yield return new WaitForSeconds(1);
		gunBody.animation["ClipAppear"].time = 0.0f;
		gunBody.animation.Play("ClipAppear");
		yield return new WaitForSeconds(0.5f);
		
		newAmmoOnScreen = true;
		ammoNeedsGuiding = true;
		gettingAmmo = false;
	}
	
	public IEnumerator Bump()
	{
		// An instant refill to 25. The animation is picked by topLock, and the final wait only
		// delays the coroutine's end.
		ammo = 25;
		UpdateClip();
		audio.PlayOneShot(reload3);
		if(topLock == false){
			gunBody.animation["Bump"].time = 0.0f;
   			gunBody.animation.Play("Bump");
   		}else{
			gunBody.animation["BumpToplock"].time = 0.0f;
	   		gunBody.animation.Play("BumpToplock");

   		}
		yield return new WaitForSeconds(0.3f);
		
	}
	

	
	public void CheckColliders() {
		// Skipped while isFiring is set, so trigger taps during a shot's hold time do nothing.
		if(isFiring == false){
			// Trigger control
		    Ray ray = Camera.main.ScreenPointToRay( Input.mousePosition );
		    RaycastHit hit;
			// Raycasts at most 5 units from the press and acts on the hit collider's name.
			if ( Physics.Raycast(ray, out hit, 5)){

		     if(hit.collider.name == "SelectorSwitchControl"){
		     	ToggleFireMode();
		     }
		     if(hit.collider.name == "TriggerControl"){
		     
		     	triggerHeldDown = true;
		     	cameraControlScript.SetNavigate(false);
		    	if(autoFireHold == false){
					currentTapReference = triggerTapReference;
				}
		    	if(isBusy == false){
					if(chambered == true){
						
						if(fireMode != 2){
							StartCoroutine(FireGun());
						}else{
							// Safety mode returns with no sound and no FlashHelp, unlike the fire
							// button.
							return;
						}
						
						if(fireMode == 0){
							StartCoroutine(ConstantFireTimer());
						}
						
						
						if(ammo == 0){
							chambered = false;
						}
						
						if(ammo > 0){
							ammo -= 1;
							UpdateClip();
						}
						
						if(unlimitedAmmo == true && needsBump == true){
							chambered = false;
						}
						
						if(fireMode == 0){
							StartCoroutine(triggerHold());
						}else{
							// Semi shots from the trigger collider hold isFiring for only 0.08 s,
							// so taps can fire faster than the 0.2 s automatic hold allows.
							StartCoroutine(SlowTriggerHold());
						}
					}else{
						audio.PlayOneShot(emptyClick);
					}
		    	}
		    }
		}
		}
	}
		
	
	// Firing here...
	public void ParticleEmit()
	{
		// Clamps before the decrement, so after running out the count swings between 0 and -1, and
		// each call emits 0 particles.
		if(dirtLeft <= 0){
		dirtLeft = 0;
		}
		particlesToEmit = dirtLeft/6;
		dirtLeft--;
		dirtParticles.Emit((int)particlesToEmit);
	}
	
	public IEnumerator FireGun()
	{
		ParticleEmit();
	
		// When FireGun is reached with ammo 0, this is the chambered round's last shot, and group
		// 1 moves to step 4 (empty).
		if(ammo == 0 && tutorialGroup == 1){
			tutorialStep = 4;
			tutorialText.texture = tutorialStep4;
		}
	
		if(firstBulletFired == false){
			firstBulletFired = true;
			if(TutorialTrigger.enabled && tutorialGroup == 1){
				StartCoroutine(FadeOut(TutorialTrigger));
			}
		}
		// Moves the ejection port to x -2.5 for 0.05 s, then puts it back at the cached rest x.
		Vector3 portPosition = ejectionPort.transform.position;
		portPosition.x = -2.5f;
		ejectionPort.transform.position = portPosition;
		// The recoil clip is GripFire when the grip is fitted and Fire otherwise.
		if(gripAttached == false){
			gunBody.animation["Fire"].time = 0.0f;
   			gunBody.animation.Play("Fire");
   		}else{
   			gunBody.animation["GripFire"].time = 0.0f;
   			gunBody.animation.Play("GripFire");
   		}
		StartCoroutine(EjectShell());
		Flash();
		yield return new WaitForSeconds(.05f);
		portPosition = ejectionPort.transform.position;
		portPosition.x = ejectionPortResetPosition;
		ejectionPort.transform.position = portPosition;
	}
	
	public IEnumerator EjectShell()
	{
		// Waits 0.065 s before showing the shell. It then resets the shell's texture to its first
		// frame and plays Eject.
		yield return new WaitForSeconds(0.065f);
		GameObject ejectedShell = null;
		
		switch(ejectShellReference){
			case 1: ejectedShell = shell1; break;
			case 2: ejectedShell = shell2; break;
			case 3: ejectedShell = shell3; break;
			case 4: ejectedShell = shell4; break;
			case 5: ejectedShell = shell5; break;
			case 6: ejectedShell = shell6; break;
			case 7: ejectedShell = shell7; break;
			case 8: ejectedShell = shell8; break;
			case 9: ejectedShell = shell9; break;
			case 10: ejectedShell = shell10; break;
			case 11: ejectedShell = shell11; break;
			case 12: ejectedShell = shell12; break;
			case 13: ejectedShell = shell13; break;
			case 14: ejectedShell = shell14; break;
		}
		
		ejectedShell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f, 0));
		ejectedShell.active = true;
		ejectedShell.animation["Eject"].time = 0.0f;
		ejectedShell.animation.Play("Eject");
		// Cycles 1 to 14: 14 % 14 = 0 and +1 gives 1, while 5 % 14 = 5 and +1 gives 6. Fourteen
		// shells can be in flight before one is reused.
		ejectShellReference %= 14;
		ejectShellReference += 1;
	
		int spinSpeed = 0;
		if(isSlowMo == true){
			// Random.Range with ints leaves out the maximum, so spinSpeed is 0 or 1, and it is
			// never 1 outside slow motion.
			spinSpeed = Random.Range(0, 2);
		}
		StartCoroutine(ShellSpin(ejectedShell, spinSpeed));
		// A whole number from 0 to 5 divided by 10. The shell sound lands between 0.5 and 1.0 s
		// after ejection.
		float waitTime = Random.Range(0, 6);
		waitTime /= 10;
		yield return new WaitForSeconds(0.50f + waitTime);
		
		
		shellSoundMaker[shellSoundEmitter].Stop();
		shellSoundMaker[shellSoundEmitter].Play();
		shellSoundEmitter += 1;
		if(shellSoundEmitter == shellSoundMaker.Length){shellSoundEmitter = 0;}
		
		

	}
	
	public IEnumerator ShellSpin(GameObject shell, int fast)
	{
		
		yield return new WaitForSeconds (0.02f);
		// Steps through an 8-column texture atlas (u steps of 0.125, v steps of -0.0625). The
		// first pass plays 8 rows, with 8 frames per row or 4 when fast is 1. The second pass
		// plays 6 rows of 4 frames. That is 88 frames in total, or 56 when fast.
		for(float j=0; j< 8; j+=1){
		for(float i=0; i< 8; i+=(1 + fast)){
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, j*-0.0625f));
			yield return new WaitForSeconds (animationFrameTime);
			}
		}
		for(float j=0; j< 6; j+=1){
		for(float i=0; i< 8; i+=2){
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, j*-0.0625f));
			yield return new WaitForSeconds (animationFrameTime);
			}
		}
	}
	
	public void UpdateClip()
	{
		// Counts outside 0 to 25 match no case and leave the indicator unchanged.
		switch(ammo){
			case 0: clipIndicator.texture = ammo0; break;
			case 1: 
			clipIndicator.texture = ammo1;
			// With unlimited ammo, reaching 1 refills to 25 after the ammo1 texture is set. The
			// next shot shows 24, so the count never reaches 0.
			if(unlimitedAmmo == true){
				ammo = 25;
			}
			break;
			case 2: clipIndicator.texture = ammo2; break;
			case 3: clipIndicator.texture = ammo3; break;
			case 4: clipIndicator.texture = ammo4; break;
			case 5: clipIndicator.texture = ammo5; break;
			case 6: clipIndicator.texture = ammo6; break;
			case 7: clipIndicator.texture = ammo7; break;
			case 8: clipIndicator.texture = ammo8; break;
			case 9: clipIndicator.texture = ammo9; break;
			case 10: clipIndicator.texture = ammo10; break;
			case 11: clipIndicator.texture = ammo11; break;
			case 12: clipIndicator.texture = ammo12; break;
			case 13: clipIndicator.texture = ammo13; break;
			case 14: clipIndicator.texture = ammo14; break;
			case 15: clipIndicator.texture = ammo15; break;
			case 16: clipIndicator.texture = ammo16; break;
			case 17: clipIndicator.texture = ammo17; break;
			case 18: clipIndicator.texture = ammo18; break;
			case 19: clipIndicator.texture = ammo19; break;
			case 20: clipIndicator.texture = ammo20; break;
			case 21: clipIndicator.texture = ammo21; break;
			case 22: clipIndicator.texture = ammo22; break;
			case 23: clipIndicator.texture = ammo23; break;
			case 24: clipIndicator.texture = ammo24; break;
			case 25: clipIndicator.texture = ammo25; break;
		}
	
	}
	
	public void Flash()
	{
		// A silenced shot plays only the quiet clip, on this object's AudioSource. An unsilenced
		// shot restarts the muzzle flash at frame 0 and plays on the next pooled source.
		if(silenced == true){
			audio.PlayOneShot(silencedGunShot);
		}else{
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
		
			soundMaker[soundEmitter].Stop();
	    	soundMaker[soundEmitter].Play();
	    	soundEmitter +=1;
	    	if(soundEmitter == soundMaker.Length){soundEmitter = 0;}
	    	
		}
	}
	
	public IEnumerator EjectBullet()
	{
		GameObject ejectedBullet = null;
		
		// Uses the same pooling as EjectShell, with a 7-slot cycle (7 % 7 = 0 and +1 gives 1) and
		// the atlas's lower half (v offset 0.5).
		switch(ejectBulletReference){
			case 1: ejectedBullet = bullet1; break;
			case 2: ejectedBullet = bullet2; break;
			case 3: ejectedBullet = bullet3; break;
			case 4: ejectedBullet = bullet4; break;
			case 5: ejectedBullet = bullet5; break;
			case 6: ejectedBullet = bullet6; break;
			case 7: ejectedBullet = bullet7; break;
		}
		
		ejectedBullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0f, 0.5f));
		ejectedBullet.active = true;
		ejectedBullet.animation["Eject"].time = 0.0f;
		ejectedBullet.animation.Play("Eject");
		ejectBulletReference %= 7;
		ejectBulletReference += 1;
		
		int spinSpeed = 0;
		if(isSlowMo == true){
			spinSpeed = Random.Range(0, 2);
		}
		StartCoroutine(BulletSpin(ejectedBullet, spinSpeed));
		float waitTime = Random.Range(0, 6);
		waitTime /= 10;
		// Plays the live-round sound 0.5 to 1.0 s after ejection.
		yield return new WaitForSeconds(0.50f + waitTime);
		audio.PlayOneShot(shellFull);

	}
	
	public IEnumerator BulletSpin(GameObject bullet, int fast)
	{
		
		yield return new WaitForSeconds (0.02f);
		for(float j=0; j< 8; j+=1){
		for(float i=0; i< 8; i+=(1 + fast)){
			// Same frame walk as ShellSpin, shifted 0.5 in v to use the bullet rows of the atlas.
			bullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, 0.5f + (j*-0.0625f)));
			yield return new WaitForSeconds (animationFrameTime);
			}
		}
		for(float j=0; j< 6; j+=1){
		for(float i=0; i< 8; i+=2){
			bullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, 0.5f + (j*-0.0625f)));
			yield return new WaitForSeconds (animationFrameTime);
			}
		}
	}
	
	public IEnumerator triggerHold()
	{
		isFiring = true;
		// Holds isFiring for 0.2 s. Shake fire and trigger-collider taps are ignored during that
		// time.
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
	}
	
	public IEnumerator SlowTriggerHold()
	{
		isFiring = true;
		// The shorter 0.08 s hold used for semi shots from the trigger collider.
		yield return new WaitForSeconds(0.08f);
		isFiring = false;
	}
	

	public void CheckSlide()
	{
	}
	


	public void ToggleFilteredTexture()
	{
	}
	
	

    
    public IEnumerator SlideTouch()	
    {
    
	Ray ray = Camera.main.ScreenPointToRay( Input.mousePosition );
    RaycastHit hit;

	if ( Physics.Raycast(ray, out hit, 5)){
        // Slide drags are ignored during a side switch.
        if(hit.collider.name == "SlideControl" && movingToOtherSide == false){
         	cameraControlScript.SetNavigate(false);
         	
         	// The first frame of a drag records the hit x as the grab point. Later frames move the
         	// slide by how far the finger has moved from it.
         	if(slideOffsetCalc == false){
         		slideOffset =  hit.point.x;
         		slideOffsetCalc = true;
         	}
         	
        	// For example, with the rest position at 0.2, a grab at 1.0 and a current hit at 0.95,
        	// slideCalc is 0.15 and the slide moves to 0.15. At 0.9 the value is 0.1, below 0.121,
        	// so Update snaps the slide to 0.123 and counts a full pull.
        	slideCalc = slideReturnPosition + hit.point.x - slideOffset;

        	// The slide moves only strictly between 0.123 and its rest x, so it never goes forward
        	// of rest or past full travel.
        	if(slideCalc > 0.123f && slideCalc < slideReturnPosition){
        		Vector3 slidePosition = slide.transform.position;
        		slidePosition.x = slideCalc;
	        	slide.transform.position = slidePosition;
    	    }
    	    userSliding = true;

        }

		// Magazine
		if(hit.collider.name == "MagazineControl" || ammoControlTouched == true){
			if(ammoControlTouched == false){
				ammoControlTouched = true;
				ammoControlOriginalPosition = hit.point.y;
				ammoControlOriginalPositionX = hit.point.x;
				otherColliders.SetActiveRecursively(false);
				if(newAmmoOnScreen == true){
					newAmmoTouchedOnce = true;
				}
				magazineBoxCollider.size = new Vector3(0.3f, 0.3f, 0.05f);
			}
			ammoControlCurrentPosition = hit.point.y;
			ammoControlCurrentPositionX = hit.point.x;
			// Finger movement is scaled by 10, with x flipped. For example, moving down 0.03 gives
			// an offset of -0.3, which is past -0.25, so the clip detaches and ammo drops to 0.
			ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10;
			ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX) * -10;
			
			if(ammoAttached == true){
				// An attached clip follows only downward drags. Its x is clamped to -1.375..-1.26
				// so it stays in the magazine well.
				if(ammoControlOffset <= 0){
					Vector3 ammoDragPosition = ammoTransform.localPosition;
					ammoDragPosition.y = ammoCrateReturnPosition + ammoControlOffset;
					ammoTransform.localPosition = ammoDragPosition;
					ammoDragPosition = ammoTransform.localPosition;
					ammoDragPosition.x = Mathf.Clamp((ammoCrateReturnPositionX + ammoControlOffsetX), -1.375f, -1.26f);
					ammoTransform.localPosition = ammoDragPosition;
				}
				if(ammoControlOffset < -0.25f && ammoAttached == true){
					ammoAttached = false;
					ammo = 0;
					audio.PlayOneShot(reload1);
				}
			}else{
				
				// A detached old clip follows the finger vertically only.
				if(ammoOnscreen == true){
					Vector3 oldAmmoPosition = ammoTransform.localPosition;
					oldAmmoPosition.y = ammoCrateReturnPosition + ammoControlOffset;
					ammoTransform.localPosition = oldAmmoPosition;
				}
								
				if(newAmmoOnScreen == true){
					// A new clip starts at (-2, -2.09) plus the drag offsets and tilts by (y +
					// 0.7) × 10 degrees. At the start, y = -2.09 gives a tilt of -13.9.
					ammoTransform.localPosition = newAmmoReturnPosition + new Vector3(ammoControlOffsetX, ammoControlOffset, 0);
					Vector3 ammoAngles = ammoTransform.localEulerAngles;
					ammoAngles.z = (ammoTransform.localPosition.y + 0.7f) * 10;
					ammoTransform.localEulerAngles = ammoAngles;
									
					var ammoPosition = ammoTransform.localPosition;
					// The insertion window is x between -1.6 and -0.9 and y between -1.9 and -1.4.
					// From the start pose that means moving the finger left by 0.04 to 0.11 and up
					// by 0.019 to 0.069.
					if(ammoPosition.x > -1.6f && ammoPosition.x < -0.9f && ammoPosition.y < -1.4f && ammoPosition.y > -1.9f && ammoAttached == false){
						audio.PlayOneShot(reload2);
						gunBody.animation.Play("InsertClip");
						dirtLeft = 25;
						ParticleEmit();
						// Insertion refills to 25 and resets dirt. It sets the same flags Reload
						// sets at the end of its run.
						ammo = 25;
						UpdateClip();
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
	// UI effects
	public IEnumerator FadeIn(GUITexture fadeIn)
	{
		// Shows the texture at alpha 0, then raises alpha by 0.025 per frame. It takes 20 frames
		// to reach 0.5 and ends there.
		Color newColor = fadeIn.color;
		newColor.a = 0;
		fadeIn.color = newColor;
		fadeIn.enabled = true;
		var i = 0.0f;
	    while( i < 0.5f ) {
	       var color = fadeIn.color;
	       color.a = i;
	       fadeIn.color = color;
	       yield return null;
	       i += 0.025f;
	   	}
	   	var color2 = fadeIn.color;
		   color2.a = 0.5f;
	   	fadeIn.color = color2;
	
	}
	
	public IEnumerator FadeOut(GUITexture fadeOut)
	{
	    // Lowers alpha from 0.5 by 0.025 per frame, then disables the texture and resets alpha to
	    // 0.5, so the next plain enable shows it at normal strength.
	    var i = 0.5f;
	    while( i > 0 ) {
	       var color = fadeOut.color;
	       color.a = i;
	       fadeOut.color = color;
	       yield return null;
	       i -= 0.025f;
	   	}	
	   	fadeOut.enabled = false;
	   	var color2 = fadeOut.color;
		   color2.a = 0.5f;
	   	fadeOut.color = color2;
	}
		
		
	public IEnumerator CollapseStock()
	{
		// stockMoving is true during the 0.25 s clip. The slow-motion variant is chosen when
		// isSlowMo is set, and stockExtended changes only after the wait.
		stockMoving = true;
		audio.PlayOneShot(stockSlideSound);
		if(isSlowMo == true){
			gunBody.animation.Play("StockCollapseSM");
		}else{
			gunBody.animation.Play("StockCollapse");
		}
		yield return new WaitForSeconds (0.25f);
		stockMoving = false;
		stockExtended = false;
		
	}
		
	public IEnumerator ExtendStock()
	{
		// The mirror of CollapseStock, leaving stockExtended true after 0.25 s.
		stockMoving = true;
		audio.PlayOneShot(stockSlideSound);
		if(isSlowMo == true){
			gunBody.animation.Play("StockExtendSM");
		}else{

			gunBody.animation.Play("StockExtend");
		}
		yield return new WaitForSeconds (0.25f);
		stockMoving = false;
		stockExtended = true;
		
	}
		
	
	public void Main(){
		// Reads cameraControlScript and newMuzzleAnimationScript from the components on mainCamera
		// and newMuzzleFlash, replacing any values set in the inspector, then hides the muzzle
		// flash until Flash turns it on.
		cameraControlScript = mainCamera.GetComponent<UMP45CameraControl>();
		
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent<AnimatedTextureUV>();
		newMuzzleFlash.active = false;
	}

}// EOF 
