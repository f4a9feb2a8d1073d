/*
 * Runs an interactive bolt-action rifle in Unity, with Update routing each touch (read as mouse
 * input) to hit-tested GUI buttons, to raycast colliders, or to a drag on the bolt that raises the
 * handle and pulls the bolt back and forward, while FixedUpdate fires on a sharp jolt of the
 * device. Firing, reloading, shell ejection, zoom, flipping to the other side of the gun, the
 * settings and accessories menus and the grenade launcher all run as coroutines that share public
 * flags such as isBusy, isFiring, chambered, chamberedIsSpent, handleUp, boltForward and ammo.
 * Those flags set the order of play: the tap paths fire only a chambered, unspent round with the
 * bolt in fire position, and working the bolt is what chambers the next one. A tutorial layer
 * follows the same transitions through TutorialStep and moves hint arrows to match. Slow motion
 * scales Time.timeScale and divides lerp rates and multiplies waits by slowMoFactor, so most
 * motion keeps roughly its real-time pace.
 */
using System.Collections;

[System.Serializable]
public class Kar98Constructor : UnityEngine.MonoBehaviour { //<-------------------------------Kar98Constructor

//Main Variables
	//Variables to kill the firing logic until the first touch keeps accidental firing from occurring
	public bool firstTouch = false;

	//Variable to calculate finger position
	private UnityEngine.Vector3 fingerPos;

	//Gun physics GameObjects
	public UnityEngine.GameObject gunBody;
	/// <summary>
	/// The bolt; its world x position is the bolt travel that SlideTouch writes and Update reads,
	/// snapped to -0.203 at the rear stop and -0.14444 when run forward.
	/// </summary>
	public UnityEngine.GameObject slide;
	public UnityEngine.GameObject slideOtherSide;
	public UnityEngine.GameObject handle;
	public UnityEngine.GameObject handleOtherSide;
	public UnityEngine.GameObject knife;
	public UnityEngine.GameObject knifeOtherSide;
	public UnityEngine.GameObject gunBack;
	public UnityEngine.GameObject grenadeLauncher;
	public UnityEngine.GameObject grenadeLauncherOtherSide;
	public UnityEngine.GameObject grenade;
	public UnityEngine.GameObject grenadeLoad;
	public UnityEngine.GameObject grenadeLoadOtherSide;
	public UnityEngine.GameObject innerBarrel;
	/// <summary>
	/// Deactivated by PushHandleUp and reactivated by PushHandleDown, so the trigger collider can't
	/// be hit while the bolt handle is raised.
	/// </summary>
	public UnityEngine.GameObject triggerCollider;
	/// <summary>
	/// Shown by Flash on each shot; its local x is moved to -0.04 while the grenade launcher is
	/// attached and restored from muzzleOriginalPosition when it is removed.
	/// </summary>
	public UnityEngine.GameObject newMuzzleFlash;
	/// <summary>
	/// Clip shown during Reload; its texture offset is set from the ammo count before the load
	/// animation plays.
	/// </summary>
	public UnityEngine.GameObject clipFull;
	public UnityEngine.GameObject explosion;
	public UnityEngine.GameObject flash;

	//Instance of main camera
	public UnityEngine.Camera mainCamera;
	
	//Variable to determine if user is returning to settings from accessories GUI
	public bool backToSettings;



	
	//GUI textures
	public UnityEngine.GUITexture otherSideGUI;
	public UnityEngine.GUITexture topMenuGUI;
	public UnityEngine.GUITexture GUISettingsButton;
	public UnityEngine.Texture2D settingsButtonActiveGUI;
	public UnityEngine.Texture2D settingsButtonInactiveGUI;
	public UnityEngine.GUITexture GUIFireButton;
	public UnityEngine.Texture2D fireButtonActiveGUI;
	public UnityEngine.Texture2D fireButtonInactiveGUI;
	public UnityEngine.GUITexture GUIZoomButton;
	public UnityEngine.Texture2D zoomButtonActiveGUI;
	public UnityEngine.Texture2D zoomButtonInactiveGUI;
	public UnityEngine.GUITexture GUITutorialButton;
	public UnityEngine.Texture2D tutorialButtonActiveGUI;
	public UnityEngine.Texture2D tutorialButtonInactiveGUI;
	public UnityEngine.GUITexture knifeGUI;
	public UnityEngine.Texture knifeAttachedGUI;
	public UnityEngine.Texture knifeDetachedGUI;
	public UnityEngine.GUITexture grenadeGUI;
	public UnityEngine.Texture grenadeAttachedGUI;
	public UnityEngine.Texture grenadeDetachedGUI;
	public UnityEngine.GUITexture GUIControlGrenade;
	public UnityEngine.GUITexture GUIControlCloseMenu;
	public UnityEngine.GUITexture GUIControlReload;
	public UnityEngine.GUITexture GUIControlSelectGun;
	public UnityEngine.GUITexture GUIControlSettingsTab;
	public UnityEngine.GUITexture GUIControlAccessoriesTab;
	public UnityEngine.GUITexture settingsMenuGUI;
	public UnityEngine.GUITexture accessoriesMenuGUI;
	public UnityEngine.GUITexture slowMoGUI;
	public UnityEngine.Texture2D slowMo2DTexture;
	public UnityEngine.Texture2D fastMo2DTexture;
	public UnityEngine.GUITexture unlimitedAmmoGUI;
	public UnityEngine.Texture2D unlimitedAmmoTexture;
	public UnityEngine.Texture2D limitedAmmoTexture;
	public UnityEngine.GUITexture thumbstickControlGUI;
	public UnityEngine.Texture2D regularControlTexture;
	public UnityEngine.Texture2D invertedControlTexture;
	public UnityEngine.GUITexture silencerAttachedGUI;
	public UnityEngine.Texture2D silencerAttachedTexture;
	public UnityEngine.Texture2D silencerDetachedTexture;	
	public UnityEngine.GUITexture fireModeGUI;
	public UnityEngine.Texture2D autoFireTexture;
	public UnityEngine.Texture2D round3Texture;
	//tutorial
	public UnityEngine.GUITexture tutorialText;
	public UnityEngine.Texture2D tutorialStep1;
	public UnityEngine.Texture2D tutorialStep2;
	public UnityEngine.Texture2D tutorialStep3;
	public UnityEngine.Texture2D tutorialStep4;
	public UnityEngine.Texture2D tutorialStep5;
	public UnityEngine.Texture2D tutorialStep6;
	public UnityEngine.Texture2D tutorialStep7;
	/// <summary>
	/// Horizontal hint arrow, used by tutorial steps 2 and 3 and animated by AnimateArrow.
	/// </summary>
	public UnityEngine.GUITexture TutorialArrow;
 	/// <summary>
 	/// Vertical hint arrow, used by tutorial steps 1 and 4 and animated by AnimateArrowVertical.
 	/// </summary>
 	public UnityEngine.GUITexture TutorialArrowVertical;
	public UnityEngine.GUITexture TutorialTrigger;
	public UnityEngine.GUITexture tutorialGrenade;
	public UnityEngine.GUITexture GUIGrenade;
	
	//Tutorial variables
	public int tutorialStep = 1;
	public bool isTutorialOn = false;
	public bool arrowAnimating;
	public bool arrowVerticalAnimating;
	/// <summary>
	/// Screen x target that AnimateArrow eases the horizontal arrow toward;
	/// arrowDestinationVertical is the y target for the vertical arrow.
	/// </summary>
	public float arrowDestination;
	public float arrowDestinationVertical;

	//Instance of the main camera transform
	public UnityEngine.Transform cameraTransform;

	//GameObject for the clip indicator
	public UnityEngine.GUITexture clipIndicator;

	//Ammo Textures
	public UnityEngine.Texture2D ammo5;
	/// <summary>
	/// UpdateClip shows one of ammo0 to ammo5 for counts 0 to 5; ammoBump and ammoBumpReverse are
	/// swapped in by ToggleOtherSide while needsBump is set, the reverse one for the mirrored
	/// indicator.
	/// </summary>
	public UnityEngine.Texture2D ammo4;
	public UnityEngine.Texture2D ammo3;
	public UnityEngine.Texture2D ammo2;
	public UnityEngine.Texture2D ammo1;
	public UnityEngine.Texture2D ammo0;
	public UnityEngine.Texture2D ammoBump;
	public UnityEngine.Texture2D ammoBumpReverse;

	//Variables that hold hold intial touch data
	private int downX;
	/// <summary>
	/// Screen pixel coordinates of the last press; CheckReloadButton on the other side accepts a
	/// reload tap only when downY is below 100.
	/// </summary>
	private int downY;
	private int upX;
	private int upY;
	private int mouseX;
	private int mouseY;

	//Variables for tracking touches
	private float touch1;
	private float touch2;
	private float touch3;

	//Gun audio clips
	public UnityEngine.AudioClip gunShot;
	public UnityEngine.AudioClip silencedGunShot;
	public UnityEngine.AudioClip pullBack;
	public UnityEngine.AudioClip letGo;
	public UnityEngine.AudioClip slideUp;
	public UnityEngine.AudioClip slideDown;
	public UnityEngine.AudioClip emptyClick;
	public UnityEngine.AudioClip shellEmpty;
	public UnityEngine.AudioClip shellEmpty2;
	public UnityEngine.AudioClip shellEmpty3;
	public UnityEngine.AudioClip shellFull;
	public UnityEngine.AudioClip reload1;
	public UnityEngine.AudioClip reload2;
	public UnityEngine.AudioClip reload3;


	//Sounds for menu selections
	public UnityEngine.AudioClip menuSound1;
	public UnityEngine.AudioClip menuSound2;

	//GRENADE SOUNDS
	public UnityEngine.AudioClip grenadeLoadSound;
	public UnityEngine.AudioClip grenadeFire;
	public UnityEngine.AudioClip grenadeExplodeSound;
	public UnityEngine.AudioClip whoosh;


	//Subrotuine related
	public int whileLoopReference;

	//Firing variables
	public bool triggerHeldDown;
	/// <summary>
	/// True for 0.11 s after the finger lifts; a press inside that window keeps the old
	/// currentTapReference, so a pending ConstantFireTimer from the previous hold no longer matches
	/// and stops.
	/// </summary>
	public bool autoFireHold;
	/// <summary>
	/// When set, CheckAutoFire stops rescheduling once bulletsFired reaches 3; otherwise it keeps
	/// firing while the trigger is held.
	/// </summary>
	public bool is3Round;

	//State check variables
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	public bool isSwiping;
	public bool isFiring;
	/// <summary>
	/// Blocks firing, sliding and reloading while set; ToggleSettings holds it for one frame, the
	/// Reload fill holds it while rounds go in, and FireBayonet holds it for one second.
	/// </summary>
	public bool isBusy;
	public bool userSliding;
	public bool triggerSliding;
	/// <summary>
	/// Set when the bolt runs forward with ammo left or when Reload closes; a chambered round can
	/// be fired only while chamberedIsSpent is false, and FireGun sets chamberedIsSpent after a
	/// shot.
	/// </summary>
	public bool chambered = false;
	public bool unlimitedAmmo = false;
	public bool regularThumbstick = false;
	public bool triggerPulledBack;
	public bool silenced = false;
	public bool knifeActive = false;
	public bool textureFiltered = false;
	public bool grenadeLauncherAttached = false;
	public bool grenadeLoaded = false;
	public bool grenadeOnScreen = false;
	public bool grenadeLoading = false;
	public bool followingGrenade = false;
	public bool firingGrenade = false;
	public bool manualExplosionReturn;

	//Gun state variables
	public bool handleUp;
	public bool handleMoving;
	/// <summary>
	/// Bolt position flags: boltForward at rest, boltMiddle once slideCalc passes -0.16, both false
	/// at the rear stop; Reload and Bump read them to choose their steps.
	/// </summary>
	public bool boltForward = true;
	public bool boltMiddle;
	public bool zooming;
	public bool zoomedIn = false;
	public bool zoomedOut = false;
	public bool isSlowMo = false;
	public bool slideOffsetCalc;
	public bool triggerOffsetCalc;
	public bool hammerSoundHasTriggered;
	/// <summary>
	/// While set, a jolt or a reload tap runs Bump instead of firing or reloading, and
	/// ToggleOtherSide shows the bump clip texture.
	/// </summary>
	public bool needsBump = false;
	/// <summary>
	/// Suppresses the Bump animation on the gun body; the ammo refill and tutorial update in Bump
	/// still happen.
	/// </summary>
	public bool topLock;

	//Brass shell ejection variables
	public bool chamberedIsSpent = false;

	//Foward bolt texture animation variable
	public bool slideInFirePosition = false;

	//View state variables
	public bool movingToOtherSide = false;
	/// <summary>
	/// Rounds left in the clip, 0 to 5, with 6 briefly in unlimited mode; running the bolt forward,
	/// CheckAutoFire and the end of Reload each take one round from it.
	/// </summary>
	public int ammo = 5;
	public int zoomDirection;
	public int zoomPivot;
	/// <summary>
	/// triggerTapReference counts finger releases; currentTapReference copies it on a press, and
	/// ConstantFireTimer fires again only while the two are still equal, so any release ends the
	/// chain.
	/// </summary>
	public int triggerTapReference;
	public int currentTapReference;
	/// <summary>
	/// Shots since the last finger release; Update resets it to 0 on release and the three-round
	/// mode compares it with 3.
	/// </summary>
	public int bulletsFired;
	/// <summary>
	/// Picks which of the eight shell or bullet objects is ejected next; EjectShell and EjectBullet
	/// both advance it, cycling 1 to 8.
	/// </summary>
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;

	
	/// <summary>
	/// World x of the finger on the bolt collider when the current drag began; slideCalc adds the
	/// finger's movement since then to slideReturnPosition.
	/// </summary>
	public float slideOffset;
	public float slideCalc;
	/// <summary>
	/// Forward rest position of the bolt, cached 0.2 s after Start; it is the upper bound of
	/// accepted drag positions and Reload restores slideReturnPosition to it.
	/// </summary>
	public float originalSlideReturnPosition;
	/// <summary>
	/// Bolt x at which the current drag started; on release Update sets it to the bolt's current x
	/// so the next drag continues from there.
	/// </summary>
	public float slideReturnPosition;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	/// <summary>
	/// 1 at normal speed, 0.25 in slow motion. Waits are multiplied by it and lerp rates divided by
	/// it. Example: WaitForSeconds(0.016 * 0.25) is 0.004 scaled seconds, which at timeScale 0.25
	/// is still 0.016 real seconds.
	/// </summary>
	public float slowMoFactor;
	
	
	
	//Gyroscope/accelerometer variables
	public float inputAcceleration;
	/// <summary>
	/// Low-pass filtered acceleration per axis; each FixedUpdate keeps 90% of the old value and
	/// adds 10% of the new reading, so sudden jolts stand out against the slow gravity component.
	/// </summary>
	public float myAccelerometer1 = 0.0f;
	public float myAccelerometer2 = 0.0f;
	public float myAccelerometer3 = 0.0f;
	/// <summary>
	/// Time of the last jolt that was handled; another jolt is ignored until half a second has
	/// passed.
	/// </summary>
	public float lastTime = 0;

	public float topLockOffset;
	/// <summary>
	/// Delay between shell spin frames, set by SlowMo to 0.016 s at normal speed and 0.01 s in slow
	/// motion.
	/// </summary>
	public float animationFrameTime;

	public float boltSlideOffset;
	public float tutorialCameraOffset;

	//Camera State Variables
	public bool viewNormal = true;
	/// <summary>
	/// Camera z offset from originalCameraPosition that Update eases toward: 0 on the normal side,
	/// 1.72 midway through a flip, 3.40 on the other side. viewHeightJumpOffset lifts the camera
	/// 0.175 only midway through a flip.
	/// </summary>
	public float viewDifferentOffset;
	public float viewHeightJumpOffset;
	/// <summary>
	/// Camera position captured in Start; every camera lerp aims at this position plus the view,
	/// zoom or grenade offsets.
	/// </summary>
	public UnityEngine.Vector3 originalCameraPosition;
	

	/// <summary>
	/// Finger hit y when the drag began; moving above it raises the handle and moving below it
	/// lowers it.
	/// </summary>
	public float originalHity;
	public float currentHity;

	/// <summary>
	/// Muzzle flash local x cached in Start, restored when the grenade launcher is detached.
	/// </summary>
	public float muzzleOriginalPosition;
	/// <summary>
	/// Camera x offset while following a grenade: 3.5 during flight, 0 on return.
	/// </summary>
	public float grenadeFollowOffset;


//Define script instances
	public Kar98CameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;

//Camera Movement
	public float speed = 5.0f;  
	public UnityEngine.Vector3 swipeVector = UnityEngine.Vector3.zero;
	public float deceleration = 0.8f;
	/// <summary>
	/// Lerp rate for the grenade-follow camera: 1.75 while following for a slow pan, 25 otherwise.
	/// </summary>
	public float smoothing = 25;
	
	
//Defined Brass Ejection Script Objects
	public UnityEngine.GameObject shell1;
	/// <summary>
	/// Pool of eight spent-shell objects, reused in turn by EjectShell so up to eight can be in
	/// flight at once.
	/// </summary>
	public UnityEngine.GameObject shell2;
	public UnityEngine.GameObject shell3;
	public UnityEngine.GameObject shell4;
	public UnityEngine.GameObject shell5;
	public UnityEngine.GameObject shell6;
	public UnityEngine.GameObject shell7;
	public UnityEngine.GameObject shell8;

	/// <summary>
	/// Pool of eight live-round objects ejected by EjectBullet when an unfired round is cleared
	/// from the chamber; selected with the same ejectShellReference counter as the shells.
	/// </summary>
	public UnityEngine.GameObject bullet1;
	public UnityEngine.GameObject bullet2;
	public UnityEngine.GameObject bullet3;
	public UnityEngine.GameObject bullet4;
	public UnityEngine.GameObject bullet5;
	public UnityEngine.GameObject bullet6;
	public UnityEngine.GameObject bullet7;
	public UnityEngine.GameObject bullet8;


//Called if app is minimized
	public void OnApplicationPause(bool paused){
		if(paused){
			FlurryAndroid.setContinueSessionMillis(120000L);
			FlurryAndroid.onEndSession();
		}
		else FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
	}

#region Initialization
	// Use this for initialization
	public void Start (){
		FlurryAndroid.onPageView();
		FlurryAndroid.logEvent("Launched Gun - Kar98k", false);
//Lock the screen orientation into landscape mode
		UnityEngine.Screen.orientation = UnityEngine.ScreenOrientation.LandscapeLeft;

//Cache the original position of the main camera for zooming and whatnot

		originalCameraPosition = mainCamera.transform.position;
		
		//Initial GUI config
		slowMoGUI.texture = fastMo2DTexture;

		
		ammo = 5;
		unlimitedAmmo = false;
		
//Set sliding validation to falses
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;

//Set up animations and get lengths
		gunBody.animation.wrapMode = UnityEngine.WrapMode.ClampForever;

		// The bolt position is read 0.2 s later in cacheReturnPosition, so slideReturnPosition and
		// originalSlideReturnPosition stay 0 until then.
		StartCoroutine_Auto(cacheReturnPosition());
		cameraTransform = mainCamera.transform;

//Difference validation
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;

		slowMoGUI.enabled = false;


		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		
		// GetFloat returns 0 for a key that was never saved, which falls to the else branch, so a
		// first launch uses regular (1) direction; only a stored -1 selects inverted controls.
		float  thumbstickDirection = UnityEngine.PlayerPrefs.GetFloat("thumbstickDirection");
		if(thumbstickDirection == -1){
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.texture = invertedControlTexture;
			regularThumbstick = false;
		}
			else{
				cameraControlScript.thumbstickDirection = 1;
				thumbstickControlGUI.texture = regularControlTexture;
				regularThumbstick = true;
			}


		
		// Cached so ToggleGrenadeLauncher can put the flash back after moving it to -0.04 for the
		// launcher.
		muzzleOriginalPosition = newMuzzleFlash.transform.localPosition.x;
		// timeScale is global and outlives scene loads, so it is reset here to match slowMoFactor
		// 1; the back button and gun-selection paths also reset it before loading a level.
		UnityEngine.Time.timeScale = 1;
		slowMoFactor = 1;
		slideInFirePosition = true;
	}
#endregion

#region Original Variable Configuration
//Cache the slide return position after a small timeout (to combat inconsistent loading speeds)
	public System.Collections.IEnumerator cacheReturnPosition(){
		yield return new UnityEngine.WaitForSeconds(0.2f);
		slideReturnPosition = slide.transform.position.x;
		originalSlideReturnPosition = slideReturnPosition;
		triggerReturnPosition = -0.1538711f;
	}
#endregion

#region Gyroscope
	public void FixedUpdate(){

		//Check for high peak accel >= 2.2 and time interval then fire
		myAccelerometer1 = UnityEngine.Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
		myAccelerometer2 = UnityEngine.Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
		myAccelerometer3 = UnityEngine.Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
		
		float deltaX, deltaY, deltaZ;
		float smoothDeltaAccelaration;
		deltaX = UnityEngine.Input.acceleration.x - myAccelerometer1;
		deltaY = UnityEngine.Input.acceleration.y - myAccelerometer2;
		deltaZ = UnityEngine.Input.acceleration.z - myAccelerometer3;
		// Magnitude of the jolt vector. Example: a resting y of 0 and a sudden reading of 2.5
		// gives a new filtered y of 0.25 and a delta of 2.25, which meets the 2.2 threshold.
		smoothDeltaAccelaration = UnityEngine.Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
		
		// Fires at most once every 0.5 s of game time; lastTime is updated even when the gun is
		// busy, so a rejected jolt still starts the cooldown.
		if(smoothDeltaAccelaration >= 2.2f && UnityEngine.Time.time > lastTime + 0.5f){
		
			// A jolt fires only when no bump is pending and the gun is idle; with a bump pending
			// the same jolt runs Bump instead.
			if(!needsBump && !isFiring && !isBusy){
				FireFromButton();
			}
			if(needsBump){
				needsBump = false;
				StartCoroutine_Auto(Bump());
			}
			lastTime = UnityEngine.Time.time;
		}
	}
#endregion

#region UPDATE
	//Main update loop to determine player input
	// Update is called once per frame
	public void Update (){

//Smooth transitions camera movements
		if(!zoomedIn){
			if(!grenadeLauncherAttached && !knifeActive)
			{
				// Lerp rate deltaTime × 25 / slowMoFactor. Example at 60 fps in slow motion:
				// deltaTime ≈ 0.0167 × 0.25 = 0.0042, and 0.0042 × 25 / 0.25 ≈ 0.42, the same
				// fraction per frame as at normal speed.
				if(mainCamera.transform.position != originalCameraPosition + new UnityEngine.Vector3(0,0, viewDifferentOffset))
				cameraTransform.position = UnityEngine.Vector3.Lerp(cameraTransform.position, originalCameraPosition + new UnityEngine.Vector3(0, viewHeightJumpOffset, viewDifferentOffset), UnityEngine.Time.deltaTime * 25/slowMoFactor);

			}
			else{
				if(!followingGrenade){
					if(!mainCamera.transform.position.z.Equals(originalCameraPosition + new UnityEngine.Vector3(0,0, viewDifferentOffset))){
						// Only z is eased here; x and y keep whatever value they already have.
						cameraTransform.position = new UnityEngine.Vector3(cameraTransform.position.x, cameraTransform.position.y, UnityEngine.Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, UnityEngine.Time.deltaTime * 25/slowMoFactor));
						// Sideways camera displacement from its original x; the tutorial trigger
						// hint is shifted by 1.22 times this so it stays over the trigger,
						// mirrored on the other side.
						tutorialCameraOffset = cameraTransform.position.x - originalCameraPosition.x;
						if(isTutorialOn){
							if(viewNormal){
								TutorialTrigger.transform.position = new UnityEngine.Vector3(0.316f - (tutorialCameraOffset * 1.22f),  TutorialTrigger.transform.position.y,  TutorialTrigger.transform.position.z);
							}
							else{
								TutorialTrigger.transform.position = new UnityEngine.Vector3(0.6916f + tutorialCameraOffset * 1.22f, TutorialTrigger.transform.position.y, TutorialTrigger.transform.position.z);
							}
						}
					}
								
				}
				else if(mainCamera.transform.position != originalCameraPosition + new UnityEngine.Vector3(grenadeFollowOffset,0 , viewDifferentOffset))
				cameraTransform.position = UnityEngine.Vector3.Lerp(cameraTransform.position, originalCameraPosition + new UnityEngine.Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset), UnityEngine.Time.deltaTime * smoothing);
			}
		}
		else{
			// Zoomed in: only z is eased, so the x offset that Zoom applied stays in place.
			if(mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
				cameraTransform.position = new UnityEngine.Vector3(cameraTransform.position.x, cameraTransform.position.y, UnityEngine.Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, UnityEngine.Time.deltaTime * 25/slowMoFactor));
		}

	
		//Back button logic
		if(UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Escape) && firstTouch){
			UnityEngine.Time.timeScale = 1;
			UnityEngine.PlayerPrefs.SetString("LoadLevel","GunSelection3");
			audio.PlayOneShot(menuSound1);
			UnityEngine.Application.LoadLevel("Loading");
		}

		#region Settings Button
		// The Android menu key toggles settings the same way the on-screen settings button does.
		if(UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Menu) && firstTouch){
			audio.PlayOneShot(menuSound1);
			StartCoroutine_Auto(ToggleSettings());
		}
	
		#endregion





	//Check if user is sliding to the rear with their finger and is not in hammer setoff position
		if(userSliding){
			// hammerSoundHasTriggered makes the rear stop happen once per stroke; it is cleared
			// only when the bolt returns forward.
			if(slideCalc < -0.202f && !hammerSoundHasTriggered){
				slide.transform.position = new UnityEngine.Vector3(-0.203f, slide.transform.position.y, slide.transform.position.z);
				audio.PlayOneShot(pullBack);
				hammerSoundHasTriggered = true;
				boltForward = false;
				boltMiddle = false;
				
				// A chambered round comes out at the rear stop, a shell if spent and a live round
				// otherwise; while isFiring is set nothing is ejected and the chamber flags are
				// left as they were.
				if(chambered){
					if(chamberedIsSpent)
					{
						if(!isFiring)
						StartCoroutine_Auto(EjectShell());
					}
					else if(!isFiring)
						StartCoroutine_Auto(EjectBullet());
				}
				if(ammo>0)
					TutorialStep(3);
				else
					TutorialStep(6);
					
			}
			
			// The middle position is recorded only on the way back from forward; from tutorial
			// step 4 the hint goes back to step 3.
			if(slideCalc < -0.16f && boltForward){
				boltForward = false;
				boltMiddle = true;
				if(tutorialStep == 4)
					TutorialStep(3);
			}
			
//Check if user is sliding back or has released themselves from hammer position			
			if(slideCalc >= -0.155f && hammerSoundHasTriggered){
				boltForward = true;
				boltMiddle = false;
				
				if(ammo == 0){
					chambered = false;
				}
				
				if(ammo > 0){
					chambered = true;
					chamberedIsSpent = false;
					ammo -= 1;
					UpdateClip();
				}
				
				slide.transform.position = new UnityEngine.Vector3(-0.14444f, slide.transform.position.y, slide.transform.position.z);
				userSliding = false;
				audio.PlayOneShot(letGo);
				hammerSoundHasTriggered = false;
				// Only when the bolt is chambered and not already in fire position; with the
				// handle still up the tutorial asks for it to be lowered (step 4), otherwise it
				// goes to step 5 and the bolt counts as ready.
				if(chambered && !slideInFirePosition)
				{
					if(handleUp)
						TutorialStep(4);
					else{
						TutorialStep(5);
						slideInFirePosition = true;//if the trigger is tapped before looking at the wind mechanism, this will make it return foward
					}
				}
			}

		}


//All possible input checks
		if(UnityEngine.Input.GetMouseButtonDown(0) && firstTouch){
			downX = (int)UnityEngine.Input.mousePosition.x;
			downY = (int)UnityEngine.Input.mousePosition.y;
			fingerPos = UnityEngine.Input.mousePosition;
				
//Check if not in settings menu
			if(!isSettingsMenu){
				CheckTutorial();
				CheckOtherSide();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				// Runs as a coroutine because the grenade-return collider waits before restoring
				// the launcher GUI.
				StartCoroutine_Auto(CheckColliders());
				if(GUIGrenade.enabled)
					CheckGrenadeLoader();

//Check if in settings menu
			}
			else{
				if(isAccessoriesMenu){
					CheckKnife();
					CheckGrenadeLauncher();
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
		}

//Make sure finger is up
		if(UnityEngine.Input.GetMouseButtonUp(0)){
			// Release handling: a new tap reference cancels any pending auto-fire timer, the
			// held-trigger flag and shot count reset, and AutoFireHold opens the 0.11 s short-tap
			// window.
			if(firstTouch){
				triggerTapReference++;
				triggerHeldDown = false;
				bulletsFired = 0;
				StartCoroutine_Auto(AutoFireHold());
				GUIFireButton.texture = fireButtonInactiveGUI;

				upX = (int)UnityEngine.Input.mousePosition.x;
				upY = (int)UnityEngine.Input.mousePosition.y;


//Check if not in settings menu and return the slide back to fire position
				if(!isSettingsMenu){
				// After a drag, the bolt's current x becomes the next drag start and
				// slideOffsetCalc is cleared, so SlideTouch captures a new finger anchor on the
				// next contact.
				if(userSliding){
						slideOffsetCalc = false;
						boltSlideOffset = slideCalc;
						slideReturnPosition = slide.transform.position.x;
					}
				gunBody.animation.wrapMode = UnityEngine.WrapMode.ClampForever;
				}
			}
			else
				firstTouch = true;
		}


//Check if finger is on the screen
		if(UnityEngine.Input.GetMouseButton(0) && firstTouch){
			mouseX = (int)UnityEngine.Input.mousePosition.x;
			mouseY = (int)UnityEngine.Input.mousePosition.y;

//Check if not in settings menu
			if(!isSettingsMenu && !isBusy)
				SlideTouch();
		}
	}
	#endregion

	#region Gun Selection
	/// <summary>
	/// Tapping the gun-select control resets time scale, stores the gun selection level name and
	/// loads the Loading scene.
	/// </summary>
	public void CheckBackToGunSelection(){
		if(GUIControlSelectGun.guiTexture.HitTest(fingerPos)){
			UnityEngine.Time.timeScale = 1;
			UnityEngine.PlayerPrefs.SetString("LoadLevel","GunSelection3");
			audio.PlayOneShot(menuSound1);
			UnityEngine.Application.LoadLevel("Loading");
		}
	}
	#endregion

	#region Zoom
//Check and toggle zoom state
	public void CheckZoom(){
		// The zooming flag blocks a second toggle while the field-of-view animation is running.
		if(GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming){
			StartCoroutine_Auto(Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}
	

	
	/// <summary>
	/// Toggles zoom by stepping the camera field of view over about seven frames: zooming out runs
	/// 9 to 15 and ends at 16.5, zooming in runs 16 to 11 and ends at 9.175 while easing the camera
	/// toward x offset -0.07588. The zooming flag stays set for the whole animation.
	/// </summary>
	public System.Collections.IEnumerator Zoom(){
		if(zoomedIn){
			zooming = true;
			zoomedIn = false;
			cameraControlScript.zoomedIn = false;
//Flash thempad controller with gui
			if(!silenced && !knifeActive)
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
			else{
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
			}
			GUIZoomButton.texture = zoomButtonInactiveGUI;
	
			for (int i2 = 9; i2 < 16; i2 += 1){
				mainCamera.fieldOfView = i2;
				yield return new UnityEngine.WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 16.5f;
			zooming = false;
		}
		else{
				// The tutorial is switched off before zooming in; ToggleTutorialObjects also calls
				// Zoom to zoom out when it turns the tutorial on, so the two stay mutually
				// exclusive.
				if(isTutorialOn)
					ToggleTutorialObjects();
				zooming = true;
				zoomedIn = true;
				cameraControlScript.zoomedIn = true;
//Flash thempad controller with gui
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
				GUIZoomButton.texture = zoomButtonActiveGUI;
				for (int i = 16; i > 10; i -= 1){
					mainCamera.fieldOfView = i;
					cameraTransform.position = UnityEngine.Vector3.Lerp(cameraTransform.position, originalCameraPosition + new UnityEngine.Vector3(-0.07588f, 0,viewDifferentOffset), UnityEngine.Time.deltaTime * 25/slowMoFactor);
					yield return new UnityEngine.WaitForSeconds(0.016f * slowMoFactor);
				}
				mainCamera.fieldOfView = 9.175f;
				zooming = false;
		}
	}
		
	#endregion

	#region Slow Mo
	public void CheckSlowMo(){
		if(slowMoGUI.guiTexture.HitTest(fingerPos)){
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Switches between normal speed and quarter speed. Time scale, slowMoFactor, audio pitch
	/// (0.75), touch pad slowMoFactor, camera control speed and shell frame time all change
	/// together so timing stays consistent across the scripts.
	/// </summary>
	public void SlowMo(){
		if(isSlowMo){
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.texture = fastMo2DTexture;
			audio.pitch = 1;
			UnityEngine.Time.timeScale = 1;
			slowMoFactor = 1;
			cameraControlScript.speed = 1;
			animationFrameTime = 0.016f;
		}
		else{
			audio.PlayOneShot(menuSound2);
			isSlowMo = true;
			newMuzzleAnimationScript.isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			slowMoGUI.texture = slowMo2DTexture;
			UnityEngine.Time.timeScale = 0.25f;
			slowMoFactor = 0.25f;
			audio.pitch = 0.75f;
			cameraControlScript.speed = 2;
			animationFrameTime = 0.01f;
		}
	}
	#endregion

	#region Limited Ammo
	public void CheckLimitedAmmo(){
		if(unlimitedAmmoGUI.guiTexture.HitTest(fingerPos)){
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Turning unlimited ammo on also refills the clip to 5. Turning it off leaves the current
	/// count as it is.
	/// </summary>
	public void LimitAmmo(){
		if(unlimitedAmmo){
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.texture = limitedAmmoTexture;
		}
		else{
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
			ammo = 5;
			UpdateClip();
		}
	}
	#endregion

	#region Invert Controls
	public void CheckThumbstick(){
		if(thumbstickControlGUI.guiTexture.HitTest(fingerPos)){
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Persists the choice under thumbstickDirection as 1 or -1, the same key Start reads, and
	/// pushes it to the camera control script.
	/// </summary>
	public void SetThumbstick(){
		if(regularThumbstick){
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			UnityEngine.PlayerPrefs.SetFloat("thumbstickDirection",-1);
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.texture = invertedControlTexture;
		}
		else{
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			UnityEngine.PlayerPrefs.SetFloat("thumbstickDirection",1);
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.texture = regularControlTexture;
			
		}
	}
	#endregion

#region Change Accessories
	public void CheckAccessories(){
		if(GUIControlAccessoriesTab.guiTexture.HitTest(fingerPos)){
			ChooseAccessories();
			cameraControlScript.SetNavigate(false);
		}

	}

	/// <summary>
	/// Swaps the main settings controls for the accessories page; ToggleSettings later uses
	/// isAccessoriesMenu to tell which page is open.
	/// </summary>
	public void ChooseAccessories(){
		isAccessoriesMenu = true;
		audio.PlayOneShot(menuSound2);
		
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		accessoriesMenuGUI.enabled = true;
		knifeGUI.enabled = true;
		grenadeGUI.enabled = true;
	}
	#endregion
#region KNIFE
	public void CheckKnife(){
		if(knifeGUI.guiTexture.HitTest(fingerPos))
			ToggleKnife();
	}
#endregion
#region GRENADE

	public void CheckGrenadeLauncher(){
		if(grenadeGUI.guiTexture.HitTest(fingerPos))
			ToggleGrenadeLauncher();

	}
	/// <summary>
	/// Attaches or detaches the launcher. Attaching detaches the knife first, moves the muzzle
	/// flash to local x -0.04, shows the launcher on the current side and offers the load button if
	/// no grenade is loaded. Detaching hides both launcher models, restores the muzzle x and
	/// returns the camera unless zoomed.
	/// </summary>
	public void ToggleGrenadeLauncher(){
		if(grenadeLauncherAttached){
			grenadeLauncherAttached = false;
			grenadeLauncher.renderer.enabled = false;
			grenadeLauncherOtherSide.renderer.enabled = false;
			cameraControlScript.knifeActive = false;
			GUIGrenade.enabled = false;
			audio.PlayOneShot(menuSound1);
			grenadeGUI.texture = grenadeDetachedGUI;
			newMuzzleFlash.transform.localPosition = new UnityEngine.Vector3(muzzleOriginalPosition, newMuzzleFlash.transform.localPosition.y, newMuzzleFlash.transform.localPosition.z);
			grenadeGUI.texture = grenadeDetachedGUI;
			if(!zoomedIn && !zoomedOut){
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
				StartCoroutine_Auto(ReturnCamera());
			}
		}
		else{
			if(knifeActive)
				ToggleKnife(); //Untoggle knife if it is enabled
			grenadeLauncherAttached = true;
			audio.PlayOneShot(menuSound2);
			// The camera control script's knifeActive flag is set for either attachment, not just
			// the knife.
			cameraControlScript.knifeActive = true;
			grenadeGUI.texture = grenadeAttachedGUI;
			newMuzzleFlash.transform.localPosition = new UnityEngine.Vector3(-0.04f, newMuzzleFlash.transform.localPosition.y, newMuzzleFlash.transform.localPosition.z);
			if(!grenadeLoaded)
				GUIGrenade.enabled = true;
			if(viewNormal)
				grenadeLauncher.renderer.enabled = true;
			else
				grenadeLauncherOtherSide.renderer.enabled = true;

	
			grenadeGUI.texture = grenadeAttachedGUI;
			if(!zoomedIn && !zoomedOut)
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
			cameraControlScript.knifeActive = true;
		}

	}
	/// <summary>
	/// Loading is allowed only when no grenade is loaded or loading; the load button itself is only
	/// tested while GUIGrenade is shown.
	/// </summary>
	public void CheckGrenadeLoader(){
		if(GUIControlGrenade.guiTexture.HitTest(fingerPos) && !grenadeLoaded && !grenadeLoading)
			StartCoroutine_Auto(LoadGrenade());
	}
	
	/// <summary>
	/// Plays the appear animation, waits 0.7 s, plays the load animation and waits 1.5 s before
	/// marking the grenade loaded. FireGun launches a grenade instead of a bullet only after
	/// grenadeLoaded is set here.
	/// </summary>
	public System.Collections.IEnumerator LoadGrenade(){
		grenadeLoad.renderer.enabled = true;
		grenadeLoading = false;
		GUIGrenade.enabled = false;
		if(isTutorialOn && tutorialGrenade.enabled)
			StartCoroutine_Auto(FadeOut(tutorialGrenade));
		grenadeLoad.animation.Play("Appear");
		yield return new UnityEngine.WaitForSeconds(0.7f);
		grenadeLoad.animation.Play("Load");
		yield return new UnityEngine.WaitForSeconds(1.5f);
		grenadeLoading = false;
		grenadeLoaded = true;
		
	}


	/// <summary>
	/// Attaches or detaches the bayonet on whichever side is showing; attaching detaches the
	/// launcher first, so at most one accessory is active. The final texture assignment in each
	/// branch is the one that stays.
	/// </summary>
	public void ToggleKnife(){
		if(knifeActive){
			knifeActive = false;
			cameraControlScript.knifeActive = false;
			audio.PlayOneShot(menuSound1);
			knifeGUI.texture = silencerDetachedTexture;
			if(viewNormal)
				knife.renderer.enabled = false;
			else
				knifeOtherSide.renderer.enabled = false;
			
			knifeGUI.texture = knifeDetachedGUI;
			if(!zoomedIn && !zoomedOut){
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
				StartCoroutine_Auto(ReturnCamera());
			}
		}
		else{
			if(grenadeLauncherAttached)
				ToggleGrenadeLauncher();//Untoggle grenade launcher if it is enabled
			knifeActive = true;
			audio.PlayOneShot(menuSound2);
			knifeGUI.texture = silencerAttachedTexture;
			if(viewNormal)
				knife.renderer.enabled = true;
			else
				knifeOtherSide.renderer.enabled = true;
			knifeGUI.texture = knifeAttachedGUI;
			if(!zoomedIn && !zoomedOut)
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());

			cameraControlScript.knifeActive = true;
		}
		
	}
	/// <summary>
	/// Eases the camera back to the view position over 31 steps of about 0.016 s each, at rate
	/// deltaTime × 25 without the slow-motion correction.
	/// </summary>
	public System.Collections.IEnumerator ReturnCamera(){
		for(int i = 1; i < 32; i++){
			cameraTransform.position = UnityEngine.Vector3.Lerp(cameraTransform.position, originalCameraPosition + new UnityEngine.Vector3(0,0,viewDifferentOffset), UnityEngine.Time.deltaTime * 25);
			yield return new UnityEngine.WaitForSeconds(0.016f * slowMoFactor);
		}
	}

	#endregion


#region Camera Control

	public void CheckOtherSide(){
		if(otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide)
			StartCoroutine_Auto(ToggleOtherSide());
	}
	
	/// <summary>
	/// Flips between the normal and other side in two phases: the camera first eases to the midway
	/// offsets (z 1.72, height 0.175), then after 0.25 s the models for the new side are swapped
	/// in, the clip indicator is mirrored and the camera is turned to face the gun.
	/// movingToOtherSide blocks another flip until 0.2 s after the swap.
	/// </summary>
	public System.Collections.IEnumerator ToggleOtherSide(){
		movingToOtherSide = true;
		if(viewNormal){
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new UnityEngine.WaitForSeconds(0.25f*slowMoFactor);
			gunBack.renderer.enabled = true;
			if(grenadeLauncherAttached)
				grenadeLauncherOtherSide.renderer.enabled = true;
			if(knifeActive){
				knife.renderer.enabled = false;
				knifeOtherSide.renderer.enabled = true;
			}
			grenadeLauncher.renderer.enabled = false;
			handleOtherSide.renderer.enabled = true;
			handle.renderer.enabled = false;
			slideOtherSide.renderer.enabled = true;
			slide.renderer.enabled = false;
			innerBarrel.renderer.enabled = false;
			gunBody.renderer.enabled = false;
			// A negative x scale mirrors the clip indicator so it reads correctly from behind; the
			// normal branch restores the positive scale.
			clipIndicator.transform.localScale = new UnityEngine.Vector3(-0.1388f,0.1458f,1);
			if(needsBump)
				clipIndicator.texture = ammoBumpReverse;
			// Re-running the current step repositions the hint arrows for the mirrored layout.
			if(isTutorialOn)
				TutorialStep(tutorialStep);
			UnityEngine.Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 180;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 3.40f;
			viewHeightJumpOffset = 0;
			yield return new UnityEngine.WaitForSeconds(0.2f);
			movingToOtherSide = false;

		}
		else{
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new UnityEngine.WaitForSeconds(0.25f*slowMoFactor);
			gunBack.renderer.enabled = false;
			if(grenadeLauncherAttached)
				grenadeLauncher.renderer.enabled = true;
			if(knifeActive){
				knife.renderer.enabled = true;
				knifeOtherSide.renderer.enabled = false;
			}
			grenadeLauncherOtherSide.renderer.enabled = false;
			handleOtherSide.renderer.enabled = false;
			handle.renderer.enabled = true;
			slideOtherSide.renderer.enabled = false;
			slide.renderer.enabled = true;
			innerBarrel.renderer.enabled = true;
			gunBody.renderer.enabled = true;
			clipIndicator.transform.localScale = new UnityEngine.Vector3(0.1388f,0.1458f,1);
			if(needsBump)
				clipIndicator.texture = ammoBump;
			
			if(isTutorialOn)
				TutorialStep(tutorialStep);

			UnityEngine.Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 0;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			yield return new UnityEngine.WaitForSeconds(0.2f);
			movingToOtherSide = false;

		}
	}
#endregion
#region Tutorial
	public void CheckTutorial(){
		if(GUITutorialButton.guiTexture.HitTest(fingerPos))
			ToggleTutorialObjects();
	}
	
	/// <summary>
	/// Turning the tutorial on leaves slow motion and zoom first so hints line up with normal
	/// timing and framing, then shows the current step. Turning it off hides the text and arrows;
	/// the running arrow coroutines stop because they loop only while isTutorialOn is true.
	/// </summary>
	public void ToggleTutorialObjects(){
		if(!isTutorialOn){
			if(isSlowMo)
				SlowMo();
			isTutorialOn = true;
			tutorialText.enabled = true;
			if(zoomedIn)
				StartCoroutine_Auto(Zoom());
			GUITutorialButton.texture = tutorialButtonActiveGUI;
			TutorialStep(tutorialStep);
		}
		else{
			isTutorialOn = false;
			tutorialText.enabled = false;
			TutorialArrow.enabled = false;
			TutorialArrowVertical.enabled = false;
			GUITutorialButton.texture = tutorialButtonInactiveGUI;
			if(TutorialTrigger.enabled)
				StartCoroutine_Auto(FadeOut(TutorialTrigger));
			
		}
	}
	
	/// <summary>
	/// Eases the horizontal arrow toward arrowDestination every 0.016 s while the step that started
	/// it (2 or 3) is current. TutorialStep starts a new coroutine on each call, and an older loop
	/// exits when its step ends.
	/// </summary>
	public System.Collections.IEnumerator AnimateArrow(){
		TutorialArrow.enabled = true;
		TutorialArrowVertical.enabled = false;
		UnityEngine.Transform arrowTransform = null;
		arrowTransform = TutorialArrow.transform;
		if(tutorialStep == 2){
			while(tutorialStep == 2 && isTutorialOn){
				float arrowX = UnityEngine.Mathf.Lerp(arrowTransform.position.x,arrowDestination, UnityEngine.Time.deltaTime * 4/slowMoFactor);
				arrowTransform.position = new UnityEngine.Vector3(arrowX,arrowTransform.position.y,arrowTransform.position.z);
				yield return new UnityEngine.WaitForSeconds(0.016f);
			}
		}
		if(tutorialStep == 3){
			while(tutorialStep == 3 && isTutorialOn){
				arrowTransform.position = new UnityEngine.Vector3(UnityEngine.Mathf.Lerp(arrowTransform.position.x,arrowDestination, UnityEngine.Time.deltaTime * 4/slowMoFactor),arrowTransform.position.y,arrowTransform.position.z);
				yield return new UnityEngine.WaitForSeconds(0.016f);
			}
		}
	}
	/// <summary>
	/// Vertical counterpart of AnimateArrow for steps 1 and 4, easing toward
	/// arrowDestinationVertical.
	/// </summary>
	public System.Collections.IEnumerator AnimateArrowVertical(){
		TutorialArrowVertical.enabled = true;
		TutorialArrow.enabled = false;
		UnityEngine.Transform arrowTransform = null;
		arrowTransform = TutorialArrowVertical.transform;
		if(tutorialStep == 1){
			while(tutorialStep == 1 && isTutorialOn){
				float arrowY = UnityEngine.Mathf.Lerp(arrowTransform.position.y,arrowDestinationVertical, UnityEngine.Time.deltaTime * 4/slowMoFactor);
				arrowTransform.position = new UnityEngine.Vector3(arrowTransform.position.x, arrowY, arrowTransform.position.z);
				yield return new UnityEngine.WaitForSeconds(0.016f);
			}
		}
		if(tutorialStep == 4){
			while(tutorialStep == 4 && isTutorialOn){
				arrowTransform.position = new UnityEngine.Vector3(arrowTransform.position.x, UnityEngine.Mathf.Lerp(arrowTransform.position.y,arrowDestinationVertical, UnityEngine.Time.deltaTime * 4/slowMoFactor),arrowTransform.position.z);
				yield return new UnityEngine.WaitForSeconds(0.016f);
			}
		}
	}
	#endregion

#region Open and close settings
	/// <summary>
	/// On the main screen, a settings button tap opens settings unless the menu is already open or
	/// the gun is busy; on the accessories page, the settings tab sets backToSettings so
	/// ToggleSettings returns to the settings page instead of closing.
	/// </summary>
	public void CheckSettings(){
		if(!isAccessoriesMenu){
			if(GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu  && !isBusy){

				StartCoroutine_Auto(ToggleSettings());
			}
		}
		else{
				if(GUIControlSettingsTab.guiTexture.HitTest(fingerPos)){
					backToSettings = true;
					StartCoroutine_Auto(ToggleSettings());
				}
		}
	}
	
	/// <summary>
	/// Three exits from an open menu: close from accessories, go back from accessories to settings,
	/// or close from settings; from closed it opens the settings page. isBusy stays set until the
	/// next frame, so other checks in the same tap, such as CheckSettings after CheckCloseSettings,
	/// can't reopen the menu straight away.
	/// </summary>
	public System.Collections.IEnumerator ToggleSettings(){
		isBusy = true;
		
		if(isSettingsMenu){
			if(isAccessoriesMenu && !backToSettings){
				audio.PlayOneShot(menuSound1);
				isSettingsMenu = false;
				isAccessoriesMenu = false;
				accessoriesMenuGUI.enabled = false;
				knifeGUI.enabled = false;
				grenadeGUI.enabled = false;
				isSettingsMenu = false;
				GUISettingsButton.texture = settingsButtonInactiveGUI;
				settingsMenuGUI.enabled = false;
				slowMoGUI.enabled = false;
				unlimitedAmmoGUI.enabled = false;
				thumbstickControlGUI.enabled = false;
				otherSideGUI.enabled = true;
				topMenuGUI.enabled = false;
			}
			else if(isAccessoriesMenu && backToSettings){
				audio.PlayOneShot(menuSound2);
				isSettingsMenu = true;
				isAccessoriesMenu = false;
				
				knifeGUI.enabled = false;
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
				if(isTutorialOn)
					ToggleTutorialObjects();

			}
			else{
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
		else{
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			isAccessoriesMenu = false;
			
			knifeGUI.enabled = false;
			grenadeGUI.enabled = false;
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
	yield return null;
	isBusy = false;
	}
	
	/// <summary>
	/// A tap anywhere outside the settings panel, except on the gun-select control, closes the
	/// menu.
	/// </summary>
	public void CheckCloseSettings(){
		if(!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos)){
			StartCoroutine_Auto(ToggleSettings());
		}
	}

#endregion

#region Push the fire trigger button

//Do a series of checks to determine what happens when the user taps the fire button
	public void CheckFireButton(){
		// Records the tap reference for auto-fire unless the press falls inside the 0.11 s
		// short-tap window, and marks the trigger as held.
		if(GUIFireButton.guiTexture.HitTest(fingerPos)){
			if(!autoFireHold)
				currentTapReference = triggerTapReference;
			triggerHeldDown = true;
			if(!isBusy && !isFiring)
				FireFromButton();
		}
	}
	
	/// <summary>
	/// Fires when a live round is chambered and the bolt is in fire position; otherwise an empty
	/// click plays, or a bayonet thrust with the knife attached. triggerHold then blocks another
	/// shot for 0.2 s. Nothing happens while busy or while a bump is pending.
	/// </summary>
	public void FireFromButton(){
		if(!isBusy && !needsBump){
				if(chambered && !chamberedIsSpent && slideInFirePosition){
				FireGun();
				if(unlimitedAmmo && needsBump){
					chambered = false;
				}
				StartCoroutine_Auto(triggerHold());
				}
				else
				{
					if(!knifeActive)
						audio.PlayOneShot(emptyClick);
					else
						StartCoroutine_Auto(FireBayonet());
				}
			GUIFireButton.texture = fireButtonActiveGUI;
		}
		
	}
	
	/// <summary>
	/// Sets autoFireHold for 0.11 s after each release so CheckFireButton can tell a quick re-tap
	/// from a new press.
	/// </summary>
	public System.Collections.IEnumerator AutoFireHold(){//see how long it has been since finger released, help determine if the fire button 
		//was a short tap or continous hold
		autoFireHold = true;
		yield return new UnityEngine.WaitForSeconds(0.11f);
		autoFireHold = false;
	}
	
	#endregion
	
#region Firearm	

//This timer is used to fire continually until user releases the trigger, see CheckAutoFire()
	public System.Collections.IEnumerator ConstantFireTimer(){
		yield return new UnityEngine.WaitForSeconds(0.1f);
		if(triggerTapReference == currentTapReference)
			CheckAutoFire();

	}


//After the trigger tap timer has expired, see if the user is still holding the trigger
//if so, continue firing
	public void CheckAutoFire(){
		
		if(triggerHeldDown){
			if(chambered){
				FireGun();
				if(is3Round){
					if(bulletsFired < 3)
						StartCoroutine_Auto(ConstantFireTimer());
				}
				else
					StartCoroutine_Auto(ConstantFireTimer());
				if(ammo == 0){
					chambered = false;
				}
				if(ammo > 0){
					ammo -= 1;
					UpdateClip();
				}
				if(unlimitedAmmo && needsBump){
					chambered = false;	
				}
			}
			else
				audio.PlayOneShot(emptyClick);
		}
	}


//Checks to see if the user taps the reload button
	public void CheckReloadButton(){

			
		// On the normal side, any hit on the reload control counts; on the other side only presses
		// with screen y under 100 pixels do. In both cases a pending bump runs Bump instead of
		// Reload.
		if(GUIControlReload.guiTexture.HitTest(fingerPos)){
			//Standard position
			if(viewNormal){
				//Reload normally

				if(!needsBump){
					cameraControlScript.SetNavigate(false);
					StartCoroutine_Auto(Reload());
				}
				else{
				//If needs bumped, bump instead
					needsBump = false;
					StartCoroutine_Auto(Bump());
				}
			}
			//Other Side (reversed taxis)
			else{
				if(downY < 100){
					//Reload normally
					if(!needsBump){
						cameraControlScript.SetNavigate(false);
						StartCoroutine_Auto(Reload());
					}
					else{
						//If needs bumped, bump instead
						needsBump = false;
						StartCoroutine_Auto(Bump());

					}
				}	
			}
		}
	}

//Animate the reload animation
	public System.Collections.IEnumerator Reload(){//<------------------------Reload Subroutine
		
		float ammoFloat = ammo;
		// The clip sheet advances 0.0625 per round; example: 3 rounds gives offset 0.1875.
		clipFull.renderer.material.SetTextureOffset ("_MainTex", new UnityEngine.Vector2(ammoFloat * 0.0625f,0));
		clipFull.renderer.enabled = true;
		if(boltForward || boltMiddle){
			if(!handleUp){
				StartCoroutine_Auto(PushHandleUp());
				yield return new UnityEngine.WaitForSeconds(0.1f);

			}
			gunBody.animation.Play("Open");
			yield return new UnityEngine.WaitForSeconds(0.10f);
			if(chambered){
				if(chamberedIsSpent){
					StartCoroutine_Auto(EjectShell());
					chamberedIsSpent = false;
				}
				else
					StartCoroutine_Auto(EjectBullet());
			}
			yield return new UnityEngine.WaitForSeconds(0.10f);
		}
		// The round-by-round fill runs only when the gun is idle; otherwise the closing steps
		// below still run and still take a round from the count.
		if(!isBusy && !isFiring){
			isBusy = true;
			clipFull.animation.Play("Load");
			yield return new UnityEngine.WaitForSeconds(0.65f);
			audio.PlayOneShot(reload1);
			// The steps run from the starting count upward; example: starting at 2 skips the first
			// two blocks and plays three clicks for 3, 4 and 5.
			if(ammoFloat == 0){
				audio.PlayOneShot(reload1);
				yield return new UnityEngine.WaitForSeconds(0.05f);
				ammo = 1;
				UpdateClip();
			}
			if(ammoFloat < 2){
				audio.PlayOneShot(reload1);
				yield return new UnityEngine.WaitForSeconds(0.05f);
				ammo = 2;
				UpdateClip();
			}
			if(ammoFloat < 3){
				audio.PlayOneShot(reload1);
				yield return new UnityEngine.WaitForSeconds(0.05f);
				ammo = 3;
				UpdateClip();
			}
			if(ammoFloat < 4){
				audio.PlayOneShot(reload1);
				yield return new UnityEngine.WaitForSeconds(0.05f);
				ammo = 4;
				UpdateClip();
			}
			if(ammoFloat < 5){
				audio.PlayOneShot(reload1);
				yield return new UnityEngine.WaitForSeconds(0.05f);
				ammo = 5;
				UpdateClip();
			}
			isBusy = false;
		}
		if(!handleUp){
			StartCoroutine_Auto(PushHandleUp());
			yield return new UnityEngine.WaitForSeconds(0.1f);
		}
		
		clipFull.renderer.enabled = false;
		yield return new UnityEngine.WaitForSeconds(0.50f);
		gunBody.animation.Play("Close");
		yield return new UnityEngine.WaitForSeconds(0.10f);
		StartCoroutine_Auto(PushHandleDown());
		// Closing restores the forward bolt position and marks a fresh, unspent round in the
		// chamber.
		slideReturnPosition = originalSlideReturnPosition;
		ammo -= 1;
		UpdateClip();
		boltForward = true;
		slideInFirePosition = true;
		chamberedIsSpent = false;
		chambered = true;
	}

//Animate Bump
	public System.Collections.IEnumerator Bump(){
		ammo = 5;
		UpdateClip();
		audio.PlayOneShot(reload3);
		if(!topLock){
			gunBody.animation.Rewind("Bump");
			gunBody.animation.Play("Bump");
		}

		yield return new UnityEngine.WaitForSeconds(0.5f);
		if(boltForward)
			if(!handleUp)
				TutorialStep(1);
			else
				TutorialStep(2);
		else
			TutorialStep(3);
	}



	/// <summary>
	/// Raycasts up to 5 units from the touch point. The ReturnCameraControl collider ends grenade
	/// following early and sets manualExplosionReturn so FollowGrenade skips its own restore. The
	/// TriggerControl collider repeats the fire-button logic without the bayonet case. Nothing is
	/// tested while firing.
	/// </summary>
	public System.Collections.IEnumerator CheckColliders(){//<-------------------------Check colliders subroutine
		if(!isFiring){
			UnityEngine.Ray ray = UnityEngine.Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);
			UnityEngine.RaycastHit hit = new UnityEngine.RaycastHit();


			if(UnityEngine.Physics.Raycast(ray, out hit, 5)){

				UnityEngine.Transform objecthit = hit.transform as UnityEngine.Transform;
				if(hit.collider.name == "ReturnCameraControl"){
					manualExplosionReturn = true;
					grenadeFollowOffset = 0;
					smoothing = 25;
					yield return new UnityEngine.WaitForSeconds(0.5f);
					GUIGrenade.enabled = true;
					grenadeOnScreen = true;
					firingGrenade = false;
					yield return new UnityEngine.WaitForSeconds(0.25f);
					cameraControlScript.followingGrenade = false;
					followingGrenade = false;
				}
				if(hit.collider.name == "TriggerControl"){
					if(!autoFireHold)
						currentTapReference = triggerTapReference;
					triggerHeldDown = true;
					cameraControlScript.SetNavigate(false);
					if(!isBusy && !needsBump){
						if(chambered && !chamberedIsSpent && slideInFirePosition){
							FireGun();
							if(unlimitedAmmo && needsBump){
								chambered = false;
							}
							StartCoroutine_Auto(triggerHold());
						}
						else
							audio.PlayOneShot(emptyClick);
					}
				}
			}
		}
	}

	/// <summary>
	/// Plays the bayonet thrust with isBusy held for one second, the whoosh sound halfway through.
	/// </summary>
	public System.Collections.IEnumerator FireBayonet(){//<---------------------Fire bayonet subroutine
		isBusy = true;
		gunBody.animation.Rewind("FireBayonet");
		gunBody.animation.Play("FireBayonet");
		yield return new UnityEngine.WaitForSeconds(0.5f);
		audio.PlayOneShot(whoosh);
		yield return new UnityEngine.WaitForSeconds(0.5f);
		isBusy = false;

	}



	/// <summary>
	/// With no grenade loaded, fires a bullet: fire animation, flash and shot sound, spent chamber,
	/// and a tutorial step chosen by remaining ammo. With a grenade loaded it launches the grenade,
	/// but only while the launcher is attached; otherwise nothing happens.
	/// </summary>
	public void FireGun(){//<--------------------------Fire gun subroutine
		if(!grenadeLoaded){
			if(isTutorialOn && TutorialTrigger.enabled)
				StartCoroutine_Auto(FadeOut(TutorialTrigger));
			gunBody.animation.Rewind("Fire");
			gunBody.animation.Play("Fire");
			Flash();
			chamberedIsSpent = true;
			if(ammo > 0)
				TutorialStep(1);
			else
				TutorialStep(6);
			
			bulletsFired++;
		}
		else{
			if(grenadeLauncherAttached){
				manualExplosionReturn = false;
				StartCoroutine_Auto(FollowGrenade());
				gunBody.animation.Rewind("FireGrenade");
				gunBody.animation.Play("FireGrenade");

				grenadeLoad.animation.Play("Fire");
				audio.PlayOneShot(grenadeFire);
				grenadeLoaded = false;
				chamberedIsSpent = true;
				if(TutorialTrigger.enabled)
					StartCoroutine_Auto(FadeOut(TutorialTrigger));
			}
		}
	}


	/// <summary>
	/// Pans the camera 3.5 along x at slow smoothing, hides the grenade and explodes it after 1.2
	/// s, then after another 1.5 s restores the camera and launcher GUI unless the return collider
	/// has already done so.
	/// </summary>
	public System.Collections.IEnumerator FollowGrenade(){
		cameraControlScript.followingGrenade = true;
		followingGrenade = true;
		grenadeFollowOffset = 3.5f;
		smoothing = 1.75f;
		yield return new UnityEngine.WaitForSeconds(1.2f);
		grenadeLoad.renderer.enabled = false;
		ExplodeGrenade();
		yield return new UnityEngine.WaitForSeconds(1.5f);
		if(!manualExplosionReturn){
			followingGrenade = false;
			cameraControlScript.followingGrenade = false;
			grenadeFollowOffset = 0;
			smoothing = 25;
			yield return new UnityEngine.WaitForSeconds(0.5f);
			GUIGrenade.enabled = true;
			grenadeOnScreen = true;
			firingGrenade = false;
		}
	}
	public void ExplodeGrenade(){
			audio.PlayOneShot(grenadeExplodeSound);
			// Emits nine particles from the explosion emitter.
			explosion.particleEmitter.Emit(9);
	}

//Shell ejection
	public System.Collections.IEnumerator EjectShell(){//<-------------------------Eject shell subroutine
		UnityEngine.GameObject ejectedShell = null;
		int shellSoundReference;
		switch(ejectShellReference){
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

		// Random.Range with int arguments excludes the upper bound, so this yields 0 or 1 and the
		// sound pick below yields 0 to 2.
		int randomShellSpeed = UnityEngine.Random.Range(0,2);
		if(randomShellSpeed == 0)
			StartCoroutine_Auto(ShellSpinSlow(ejectedShell));
		else
			StartCoroutine_Auto(ShellSpinFast(ejectedShell));


		float waitTime  = 0.6f + ejectShellReference/10;
		// Mod then increment cycles the index 1 to 8. Example: 8 % 8 = 0, then 1, so the ninth
		// ejection reuses shell1.
		ejectShellReference = ejectShellReference%8;
		ejectShellReference++;
		yield return new UnityEngine.WaitForSeconds(waitTime);
		shellSoundReference = UnityEngine.Random.Range(0,3);
		switch(shellSoundReference){
			case 0:
				audio.PlayOneShot(shellEmpty);
				break;
			case 1:
				audio.PlayOneShot(shellEmpty2);
				break;
			case 2:
				audio.PlayOneShot(shellEmpty3);
				break;
		}
	}

	/// <summary>
	/// Steps the shell's sprite sheet across 7 columns at x offsets of 0.125 each, using four rows
	/// per column in two passes (rows 0 to 3, then rows 4 to 7), 56 frames in all at
	/// animationFrameTime each.
	/// </summary>
	public System.Collections.IEnumerator ShellSpinSlow(UnityEngine.GameObject shell){

	yield return new UnityEngine.WaitForSeconds(0.02f);
			for (int i = 1; i < 8; i += 1){
				shell.renderer.material.SetTextureOffset ("_MainTex", new UnityEngine.Vector2(0.125f * i,0));
				yield return new UnityEngine.WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset ("_MainTex", new UnityEngine.Vector2(0.125f * i,-0.0625f));
				yield return new UnityEngine.WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset ("_MainTex", new UnityEngine.Vector2(0.125f * i,-0.125f));
				yield return new UnityEngine.WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset ("_MainTex", new UnityEngine.Vector2(0.125f * i,-0.1875f));
				yield return new UnityEngine.WaitForSeconds(animationFrameTime);

			}
			for (int i = 1; i < 8; i += 1){
				shell.renderer.material.SetTextureOffset ("_MainTex", new UnityEngine.Vector2(0.125f * i,-0.25f));
				yield return new UnityEngine.WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset ("_MainTex", new UnityEngine.Vector2(0.125f * i,-0.3125f));
				yield return new UnityEngine.WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset ("_MainTex", new UnityEngine.Vector2(0.125f * i,-0.375f));
				yield return new UnityEngine.WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset ("_MainTex", new UnityEngine.Vector2(0.125f * i,-0.4375f));
				yield return new UnityEngine.WaitForSeconds(animationFrameTime);
	
			
			}

	}

	/// <summary>
	/// Faster spin: two passes that use every other row, 56 frames in all but covering the sheet
	/// twice.
	/// </summary>
	public System.Collections.IEnumerator ShellSpinFast(UnityEngine.GameObject shell){
		
			for (int i2 = 0; i2 < 2; i2 += 1)

			{
				for (int i = 1; i < 8; i += 1){
					shell.renderer.material.SetTextureOffset ("_MainTex", new UnityEngine.Vector2(0.125f * i,0));
					yield return new UnityEngine.WaitForSeconds(animationFrameTime);
					shell.renderer.material.SetTextureOffset ("_MainTex", new UnityEngine.Vector2(0.125f * i,-0.125f));
					yield return new UnityEngine.WaitForSeconds(animationFrameTime);
				}
				for (int i = 1; i < 8; i += 1){
					shell.renderer.material.SetTextureOffset ("_MainTex", new UnityEngine.Vector2(0.125f * i,-0.25f));
					yield return new UnityEngine.WaitForSeconds(animationFrameTime);
					shell.renderer.material.SetTextureOffset ("_MainTex", new UnityEngine.Vector2(0.125f * i,-0.375f));
					yield return new UnityEngine.WaitForSeconds(animationFrameTime);
				}
			}
	}

	/// <summary>
	/// Shows the texture for counts 0 to 5; any other count leaves the indicator unchanged. In
	/// unlimited mode, reaching 1 bumps the count to 6, so the next round taken lands back on 5 and
	/// the clip never runs dry.
	/// </summary>
	public void UpdateClip(){
		switch(ammo){
		
			case 0:
				clipIndicator.texture = ammo0;
				break;
			case 1:
				clipIndicator.texture = ammo1;
				if(unlimitedAmmo)
					ammo = 6;
				break;
			case 2:
				clipIndicator.texture = ammo2;
				break;
			case 3:
				clipIndicator.texture = ammo3;
				break;
			case 4:
				clipIndicator.texture = ammo4;
				break;
			case 5:
				clipIndicator.texture = ammo5;
				break;
		}
	}

	/// <summary>
	/// Resetting animationIndex restarts the muzzle flash animation from its first frame on every
	/// shot.
	/// </summary>
	public void Flash(){
		newMuzzleFlash.active = true;
		newMuzzleAnimationScript.animationIndex = 0;
		audio.PlayOneShot(gunShot);
	}

	/// <summary>
	/// Same pooling and random spin as EjectShell, but uses the live-round objects and a single
	/// sound; it shares ejectShellReference, so shells and bullets advance one common index.
	/// </summary>
	public System.Collections.IEnumerator EjectBullet(){//<-------------------------Eject bullet subroutine
		UnityEngine.GameObject ejectedShell = null;
		switch(ejectShellReference){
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
		int randomShellSpeed = UnityEngine.Random.Range(0,2);
		if(randomShellSpeed == 0)
			StartCoroutine_Auto(ShellSpinSlow(ejectedShell));
		else
			StartCoroutine_Auto(ShellSpinFast(ejectedShell));
		float waitTime  = 0.6f + ejectShellReference/10;
		ejectShellReference = ejectShellReference%8;
		ejectShellReference++;
		yield return new UnityEngine.WaitForSeconds(waitTime);
		audio.PlayOneShot(shellEmpty);
	}

	/// <summary>
	/// Keeps isFiring set for 0.2 s after a shot, which blocks jolt firing, collider taps, the
	/// reload fill and shell ejection during a slide.
	/// </summary>
	public System.Collections.IEnumerator triggerHold(){//<-------------------------Prevent accidental rapid fire
		isFiring = true;
		yield return new UnityEngine.WaitForSeconds(0.2f);
		isFiring = false;
	}

#endregion
	
#region Swipe Checks
	public void CheckSlide(){
		
	}
#endregion

#region Hide other score element texture control
	public void ToggleFilteredTexture(){
		
	}
#endregion

#region Slide the Bolt
//Check to see if user is sliding use the gun by touching the slide GameObject or collider
	public void SlideTouch(){

		UnityEngine.Ray ray = UnityEngine.Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);
		UnityEngine.RaycastHit hit = new UnityEngine.RaycastHit();
		if(UnityEngine.Physics.Raycast(ray, out hit, 5)){
			if(hit.collider.name == "SlideControl" && !zooming){	
				#region Config logic
				cameraControlScript.SetNavigate(false);
				if(!slideOffsetCalc){
					slideOffset = hit.point.x;
					originalHity = hit.point.y;
					slideOffsetCalc = true;
					currentHity = originalHity;
				}
				currentHity = hit.point.y;
				
//Check if the user has pulled up rather than back
				if(currentHity > originalHity && !handleUp){
					handleUp = true;
					slideInFirePosition = false;
					StartCoroutine_Auto(PushHandleUp());
				}
				#endregion

				// Lowering the handle runs the bolt to -0.14 when it is ahead of -0.155 and counts
				// it as in fire position; a bolt between -0.156 and -0.159 is set to -0.159.
				if(currentHity < originalHity && handleUp){

					handleUp = false;
					StartCoroutine_Auto(PushHandleDown());
					float slideX = slide.transform.position.x;
					if(slideX > -0.155f){//will only set the bolt forward 
						//position if the user has not dragged to to return earlier, in this case
						//the user would see the slide returned to position on the continued push down of the handle
						slide.transform.position = new UnityEngine.Vector3(-0.14f, slide.transform.position.y, slide.transform.position.z);
						slideInFirePosition = true;
					}
					if(slideX < -0.156f && slideX > -0.159f){
						slide.transform.position = new UnityEngine.Vector3(-0.159f, slide.transform.position.y, slide.transform.position.z);
					}
				}

				if(handleUp){
					slideCalc = slideReturnPosition + (hit.point.x - slideOffset);
					// Positions outside the range are ignored, so the bolt stays at its last
					// accepted spot instead of following the finger past either stop.
					if(slideCalc > -0.21f && slideCalc < originalSlideReturnPosition){
						slide.transform.position = new UnityEngine.Vector3(slideCalc,slide.transform.position.y,slide.transform.position.z);
					}
					// Marks the drag as a bolt stroke so Update runs the rear and forward
					// threshold checks; Once wrap mode lets gun animations finish during the drag.
					userSliding = true;
					gunBody.animation.wrapMode = UnityEngine.WrapMode.Once;
				}
				else{
					if(slideCalc < -0.159f){//If slide is dragged past -0.159f,
						//reset it back to the forward position
						slideCalc = slideReturnPosition + (hit.point.x - slideOffset);
						if(slideCalc > -0.21f && slideCalc < originalSlideReturnPosition){
							slide.transform.position = new UnityEngine.Vector3(slideCalc,slide.transform.position.y,slide.transform.position.z);
						}
						userSliding = true;
						gunBody.animation.wrapMode = UnityEngine.WrapMode.Once;
					}
				}
			}
		}
	}

//Animate handle push up
	public System.Collections.IEnumerator PushHandleUp(){//<--------------------Push handle up subroutine
		triggerCollider.active = false;
		audio.PlayOneShot(slideUp);
		handleOtherSide.renderer.material.SetTextureOffset ("_MainTex", new UnityEngine.Vector2(0.0625f,0));
		for (float handleFrameIndex = 1; handleFrameIndex <= 5; handleFrameIndex += 1){
			handle.renderer.material.SetTextureOffset ("_MainTex", new UnityEngine.Vector2(0.0625f * handleFrameIndex,0));
			yield return new UnityEngine.WaitForSeconds(0.016f);
		}
		handleUp = true;
		handleMoving = false;
		if(!chambered){
			if(!hammerSoundHasTriggered)
				TutorialStep(2);
		}
		else if(chamberedIsSpent){
			if(!hammerSoundHasTriggered)
				TutorialStep(2);
		}
		else if(boltForward){
			TutorialStep(4);
		}
	}

//Animate handle push down
	public System.Collections.IEnumerator PushHandleDown(){
		triggerCollider.active = true;
		audio.PlayOneShot(slideDown);
		handleOtherSide.renderer.material.SetTextureOffset ("_MainTex", new UnityEngine.Vector2(0,0));
		for (float handleFrameIndex = 5; handleFrameIndex >= 0; handleFrameIndex -= 1){
			handle.renderer.material.SetTextureOffset ("_MainTex", new UnityEngine.Vector2(0.0625f * handleFrameIndex,0));
			yield return new UnityEngine.WaitForSeconds(0.016f);
		}
		handleUp = false;
		handleMoving = false;
		if(boltForward){
			if(!chambered)
				TutorialStep(1);
			else if(chamberedIsSpent)
				TutorialStep(1);
			else
				TutorialStep(5);
		}
	}
	
	/// <summary>
	/// Stores the step and lays out its hint: steps 1 and 4 use the vertical arrow moving from y
	/// 0.41 to 0.6 and back, steps 2 and 3 the horizontal arrow moving out and back, mirrored for
	/// the other side. Step 5 shows the trigger hint, and steps 6 and 7 only change the text.
	/// Arrows animate only while the tutorial is on, though the text texture is always updated.
	/// </summary>
	public void TutorialStep(int newStep){
		tutorialStep = newStep;
		switch(tutorialStep){
			case 1:
				tutorialText.texture = tutorialStep1;
				TutorialArrow.enabled = false;
				TutorialArrowVertical.transform.localScale = new UnityEngine.Vector3(TutorialArrowVertical.transform.localScale.x, 0, TutorialArrowVertical.transform.localScale.z);
				if(viewNormal){
					TutorialArrowVertical.transform.position = new UnityEngine.Vector3(0.21f, TutorialArrowVertical.transform.position.y, TutorialArrowVertical.transform.position.z);
				}
				else{
					TutorialArrowVertical.transform.position = new UnityEngine.Vector3(0.7f, TutorialArrowVertical.transform.position.y, TutorialArrowVertical.transform.position.z);
				}
				TutorialArrowVertical.transform.position = new UnityEngine.Vector3(TutorialArrowVertical.transform.position.x, 0.4099308f, TutorialArrowVertical.transform.position.z);
				arrowDestinationVertical = 0.6f;
				if(isTutorialOn)
				{
					StartCoroutine_Auto(AnimateArrowVertical());
					if(grenadeLauncherAttached && !tutorialGrenade.enabled)
						StartCoroutine_Auto(FadeIn(tutorialGrenade));
				}
				break;
			case 2:
				tutorialText.texture = tutorialStep2;
				TutorialArrowVertical.enabled = false;
				if(viewNormal){
					TutorialArrow.transform.localScale = new UnityEngine.Vector3(0.0652f, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z);
					TutorialArrow.transform.position = new UnityEngine.Vector3(0.235f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z);
					arrowDestination = 0.05f;
				}
				else{
					TutorialArrow.transform.localScale = new UnityEngine.Vector3(-0.0652f, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z);
					TutorialArrow.transform.position = new UnityEngine.Vector3(0.67f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z);
					arrowDestination = 0.9f;
				}
				if(isTutorialOn){
					StartCoroutine_Auto(AnimateArrow());
					if(grenadeLauncherAttached && tutorialGrenade.enabled && !grenadeLoaded)
						StartCoroutine_Auto(FadeOut(tutorialGrenade));
				}
				break;
			case 3:
				tutorialText.texture = tutorialStep3;
				TutorialArrowVertical.enabled = false;
				if(viewNormal){
					TutorialArrow.transform.localScale = new UnityEngine.Vector3(-0.0652f, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z);
					TutorialArrow.transform.position = new UnityEngine.Vector3(0.05f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z);
					arrowDestination = 0.235f;
				}
				else{
					TutorialArrow.transform.localScale = new UnityEngine.Vector3(0.0652f, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z);
					TutorialArrow.transform.position = new UnityEngine.Vector3(0.9f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z);
					arrowDestination = 0.67f;
				}
				if(isTutorialOn){
					StartCoroutine_Auto(AnimateArrow());
					if(grenadeLauncherAttached && tutorialGrenade.enabled)
						StartCoroutine_Auto(FadeOut(tutorialGrenade));
				}
				break;
			case 4:
				tutorialText.texture = tutorialStep4;
				TutorialArrow.enabled = false;
				TutorialArrowVertical.transform.localScale = new UnityEngine.Vector3(TutorialArrowVertical.transform.localScale.x, -0.0569f, TutorialArrowVertical.transform.localScale.z);
				if(viewNormal){
					TutorialArrowVertical.transform.position = new UnityEngine.Vector3(0.21f, TutorialArrowVertical.transform.position.y, TutorialArrowVertical.transform.position.z);
				}
				else{
					TutorialArrowVertical.transform.position = new UnityEngine.Vector3(0.7f, TutorialArrowVertical.transform.position.y, TutorialArrowVertical.transform.position.z);
				}
				TutorialArrowVertical.transform.position = new UnityEngine.Vector3(TutorialArrowVertical.transform.position.x, 0.6f, TutorialArrowVertical.transform.position.z);
				arrowDestinationVertical = 0.4099308f;
				if(isTutorialOn){
					StartCoroutine_Auto(AnimateArrowVertical());
					if(grenadeLauncherAttached && !tutorialGrenade.enabled && !grenadeLoaded)
						StartCoroutine_Auto(FadeIn(tutorialGrenade));
				}
				if(TutorialTrigger.enabled)
					StartCoroutine_Auto(FadeOut(TutorialTrigger));
				break;
			case 5:
				tutorialText.texture = tutorialStep5;
				TutorialArrow.enabled = false;
				TutorialArrowVertical.enabled = false;
				if(viewNormal)
					TutorialTrigger.transform.position = new UnityEngine.Vector3(0.2917f,0.515f,-1);
				else
					TutorialTrigger.transform.position = new UnityEngine.Vector3(0.7143f,0.515f,-1);
				if(!TutorialTrigger.enabled && isTutorialOn)
					StartCoroutine_Auto(FadeIn(TutorialTrigger));
				break;
			case 6:
				tutorialText.texture = tutorialStep6;
				TutorialArrow.enabled = false;
				TutorialArrowVertical.enabled = false;
				break;
			case 7:
				tutorialText.texture = tutorialStep7;
				TutorialArrow.enabled = false;
				TutorialArrowVertical.enabled = false;
				break;
		}
	}
	
	/// <summary>
	/// Fades a GUI texture from alpha 0 up to 0.5 in steps of 0.025, one per frame (about 20
	/// frames), then sets exactly 0.5.
	/// </summary>
	public System.Collections.IEnumerator FadeIn(UnityEngine.GUITexture  fadeIn){//<----------------------------Fade in subroutine
		UnityEngine.Color color = fadeIn.color;
		color.a = 0;
		fadeIn.color = color;
		fadeIn.enabled = true;
		for(float alpha = 0; alpha < 0.5f; alpha += 0.025f){
			UnityEngine.Color fadeColor = fadeIn.color;
			fadeColor.a = alpha;
			fadeIn.color = fadeColor;
			yield return null;
		}
		UnityEngine.Color finalColor = fadeIn.color;
		finalColor.a = 0.5f;
		fadeIn.color = finalColor;
	}
	
	/// <summary>
	/// Fades from 0.5 to 0 over about 20 frames, disables the texture, then restores alpha 0.5 so a
	/// later plain enable shows it at full tutorial opacity.
	/// </summary>
	public System.Collections.IEnumerator FadeOut(UnityEngine.GUITexture fadeOut){//<------------------------Fade out subroutine
		for (float alpha = 0.5f; alpha > 0; alpha -= 0.025f){
			UnityEngine.Color fadeColor = fadeOut.color;
			fadeColor.a = alpha;
			fadeOut.color = fadeColor;
			yield return null;
		}
		fadeOut.enabled = false;
		UnityEngine.Color color = fadeOut.color;
		color.a = 0.5f;
		fadeOut.color = color;
	}

#endregion

	/// <summary>
	/// Looks up the camera control and muzzle animation scripts from their objects and hides the
	/// muzzle flash until Flash activates it.
	/// </summary>
	public void Main(){
		cameraControlScript = mainCamera.GetComponent(typeof(Kar98CameraControl)) as Kar98CameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}

}
