using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

	
	[System.Serializable]
	public class M16A4Constructor : MonoBehaviour
	{
		/// <summary>
		/// Scene parts and effects assigned in the Inspector. A name ending in OtherSide is the
		/// mirrored copy shown while viewNormal is false, and code that shows or hides a part
		/// usually picks one copy or the other by viewNormal.
		/// </summary>
		public GameObject gunBody;
		public GameObject slide;
		public GameObject knife;
		public GameObject innerBarrel;
		public GameObject grenade;
		public GameObject grenadeReverse;
		public GameObject grenadeProjectile;
		public GameObject grenadeProjectileReverse;
		public GameObject explosion;
		public GameObject flash;
		public GameObject laserBeam;
		public GameObject laserBeamOtherSide;
		public GameObject newMuzzleFlash;
		public GameObject clipFull;
		public GameObject magazineOtherSide;
		public GameObject trigger;
		public GameObject triggerOtherSide;
		public GameObject stockPole;
		public GameObject stockPoleOtherSide;
		public GameObject stockBase;
		public GameObject stockBaseOtherSide;
		public GameObject suppressor;
		public GameObject suppressorOtherSide;
		public GameObject ironSights;
		public GameObject grenadeSlide;
		public GameObject grenadeSlideBack;
		public GameObject gunBack;
		public GameObject grenadeSlideOtherSide;
		public GameObject fireModeSwitch;
		public GameObject fireModeSwitchOtherSide;
		public GameObject slideOtherSide;
		public GameObject chamberFront;
		public GameObject chamberFrontOtherSide;
		
		/// <summary>
		/// Dust-cover sprites. OpenCover steps coverFrames from index 4 down to 0 and ends on
		/// coverDown, CloseCover steps 0 up to 4 and ends on coverUp, and CoverBounce uses indices
		/// 3 to 0, so coverFrames needs at least five entries.
		/// </summary>
		public GameObject coverDown;
		public GameObject[] coverFrames;
		public GameObject coverUp;
		
		/// <summary>
		/// coverIsDown is set true by OpenCover and CoverBounce and false by CloseCover;
		/// coverMoving is held for the length of an open or close so SlideTouch does not start a
		/// second one over it.
		/// </summary>
		public bool coverIsDown = true;
		public bool coverMoving;
		public bool coverWillBounce = true;
		
		public GameObject nightSights;
		public GameObject nightSightsOtherSide;
		public GameObject sightsConnector;
		public GameObject sightsConnectorOtherSide;
		public GameObject carryHandle;
		public GameObject carryHandleOtherSide;
		public GameObject lowerRail;
		public GameObject lowerRailOtherSide;
		public GameObject fixedStock;
		public GameObject rearSights;
		public GameObject rearSightsOtherSide;
		public GameObject grip;
		public GameObject gripOtherSide;
		
		/// <summary>
		/// Attachment state read by the view swap and the rail toggles. The lower rail is in one of
		/// three states (grenadeAttached, gripAttached or neither), as is the upper rail
		/// (scopeAttached, carryHandleAttached or neither).
		/// </summary>
		public bool fixedStockAttached = true;
		public bool nightSightsAttached;
		public bool carryHandleAttached;
		public bool gripAttached;
		
		public GameObject grenadeLauncher;
		public GameObject grenadeLauncherOtherSide;
		public GameObject grenadeLauncherClip;
		public GameObject grenadeLauncherClipOtherSide;
		public GameObject grenadeSights;
		public GameObject grenadeSightsOtherSide;
		public GameObject grenadeSightsFlipUp;
		
		public GameObject scope;
		public GameObject scopeOtherSide;
		public GameObject infared;
		public GameObject infaredOtherSide;
		public GameObject torch;
		public GameObject torchOtherSide;
		public GameObject laser;
		public GameObject laserOtherSide;
		public GameObject barrel;
		public GameObject barrelLight;
		public GameObject barrelLightGrenade;
		public GameObject silencerLight;
		public GameObject torchGlow;
		public GameObject torchGlowOtherSide;
		
		public GameObject magazineBullet;
		
		public GameObject magazineCollider;
		public BoxCollider magazineBoxCollider;
		public GameObject otherColliders;
		public GameObject slideColliderControl;
		public GameObject grenadeSlideControlCollider;
		public Transform GrenadeSlideTransform;
		
		/// <summary>
		/// Screen position of the latest press. Every Check* hit test compares against it, and it
		/// is refreshed only when a new press begins, not while a finger is held.
		/// </summary>
		Vector3 fingerPos;
		public Camera mainCamera;
		
		/// <summary>
		/// Stays false until the first release is seen, so the touch that was down when the scene
		/// opened presses nothing; the Escape and Menu keys are also ignored until then.
		/// </summary>
		public bool firstTouch;
		public bool backToSettings;
		public bool isRailMenu;
		public bool topRailActive = false;
		public bool midRailActive = false;
		public bool botRailActive = false;
	

		public GameObject otherSideGUI;
		public GameObject topMenuGUI;
		public GameObject railOptions;
		public GameObject accessoriesBackButton;
		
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
		public GameObject GUIControlReloadGrenade;
		public GameObject GUIControlTutSelGun;
		public GameObject GUIControlTutSelGrenade;
		public GameObject GUIControlSelectGun;
		public GameObject GUIControlSettingsTab;
		public GameObject GUIControlAccessoriesTab;
		public GameObject GUIControlAccTopRail;
		public GameObject GUIControlAccMidRail;
		public GameObject GUIControlAccBotRail;
		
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
		
		public GameObject scopeAttachedGUI;
		
		public Texture2D scopeAttachedTexture;
		public Texture2D scopeDetachedTexture;
		
		public GameObject handleAttachedGUI;
		
		public Texture2D handleAttachedTexture;
		public Texture2D handleDetachedTexture;
		
		public GameObject stockAttachedGUI;
		
		public Texture2D stockFixedTexture;
		public Texture2D stockCollapsableTexture;
		
		public GameObject gripAttachedGUI;
		
		public Texture2D gripAttachedTexture;
		public Texture2D gripDetachedTexture;
		
		public GameObject nightVisionAttachedGUI;
		
		public Texture2D nightVisionAttachedTexture;
		public Texture2D nightVisionDetachedTexture;
		
		public GameObject grenadeAttachedGUI;
		
		public Texture2D grenadeAttachedTexture;
		public Texture2D grenadeDetachedTexture;
		
		public GameObject midAccessoriesGUI;
		public Texture2D fixedStockTexture;
		public Texture2D collapsableStockTexture;
		
		public GameObject lowerAccessoriesGUI;
		public Texture2D grenadeTexture;
		public Texture2D gripTexture;
		
		public GameObject upperAccessoriesGUI;
		public Texture2D scopeTexture;
		public Texture2D carryHandleTexture;
		public Texture2D nothingTexture;
		
		public GameObject nightVisionGUI;
		
		public GameObject knifeAttachedGUI;
		
		public GameObject switchIndicator;
		
		public Texture2D switchAuto;
		public Texture2D switchSemi;
		public Texture2D switchSafe;
		
		public GameObject grenadeButtonGUI;
		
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
		
		/// <summary>
		/// tutorialGroup 1 is the rifle walkthrough and 2 the grenade walkthrough; tutorialStep is
		/// the step, 1 to 4, inside the current group and is changed only through TutorialStep.
		/// </summary>
		public int tutorialStep = 1;
		public int tutorialGroup = 1;
		
		
		public bool isTutorialOn;
		/// <summary>
		/// Set while an AnimateArrow coroutine is running for step 1 (arrowAnimating) or step 3
		/// (arrow2Animating), so callers can avoid starting a second one alongside it.
		/// </summary>
		public bool arrowAnimating;
		public bool arrow2Animating;
		public float arrowDestination;
		public bool firstBulletFired;
		public bool grenadeOnScreen = true;
		public bool canChangeTutorial = true;
		
		public Transform cameraTransform;
		public GUITexture clipIndicator;
		
		public Texture2D ammoBump;
		
		/// <summary>
		/// Clip indicator textures, one per magazine count; UpdateClip shows ammoN when ammo equals
		/// N.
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

	
		
		
		/// <summary>
		/// Pixel coordinates of the last press, release and held position; downX and downY feed the
		/// screen-region test in CheckFireMode.
		/// </summary>
		int downX;
		int downY;
		int upX;
		int upY;
		int mouseX;
		int mouseY;
		float touch1, touch2, touch3;
		
		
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
		public AudioClip laserBeamOnSound;
		public AudioClip laserBeamOffSound;
		public AudioClip stockSlideSound;
		public AudioClip coverOpenSound;
		public AudioClip coverCloseSound;
		
		
		
		
	
		/// <summary>
		/// isBusy blocks firing, reloading and the settings button while a reload or a menu change
		/// is in progress; isFiring is held for 0.2 s after an automatic shot or 0.08 s after an
		/// on-model single shot, and blocks further shots, raycast controls and reloads meanwhile.
		/// </summary>
		public bool triggerHeldDown;
		public bool autoFireHold;
		public bool isSettingsMenu;
		public bool isAccessoriesMenu;
		public bool isSwiping;
		public bool isFiring;
		public bool isBusy;
		public bool userSliding;
		public bool triggerSliding;
		/// <summary>
		/// chambered tracks the round in the chamber separately from ammo, which counts only the
		/// rounds left in the magazine.
		/// </summary>
		public bool chambered;
		public bool unlimitedAmmo;
		public bool regularThumbstick;
		
		public bool triggerPulledBack;
		public bool silenced;
		public bool knifeActive;
		public bool textureFiltered;
		public bool followingGrenade;
		public bool firingGrenade;
		public bool zooming;
		public bool zoomedIn;
		public bool zoomedOut;
		public bool manualExplosionReturn;
		public bool isSlowMo;
		public bool slideOffsetCalc;
		public bool GrenadeSlideOffsetCalc;
		public bool triggerOffsetCalc;
		public bool hammerSoundHasTriggered;
		public bool needsBump;
		public bool topLock;
		
		public bool grenadeSlideOpen;
		public bool grenadeLoadingAuto;
		public bool grenadeChambered;
		public bool grenadeSlideOpenFull;
		public bool grenadeSlideClosedFull = true;

		public bool movingToOtherSide;
		public bool stockTouched;
		public float stockTouchOriginal;
		public bool stockExtended = true;
		public bool stockMoving;
		
		public bool grenadeSightsTouched;
		public Vector2 grenadeSightsTouchPosition;
		public float grenadeSightsOffset;
		public float grenadeSightsCurrentRotation;
		public Transform grenadeSightsTransform;
		
		/// <summary>
		/// Top-rail, torch, laser and launcher flags; all start true here, so the scene's starting
		/// setup is decided by these defaults together with the renderers enabled in the scene.
		/// </summary>
		public bool scopeAttached = true;
		public bool laserAttached = true;
		public bool infaredAttached = true;
		public bool torchAttached = true;
		public bool silencerAttached = true;
		public bool grenadeAttached = true;

		public bool laserBeamOn;
		public bool torchOn;
		public bool viewNormal = true;
		
		public float viewDifferentOffset;
		public float viewHeightJumpOffset;
		
		/// <summary>
		/// fireMode cycles 0, 1, 2, 3 through ToggleFireMode: 0 fires automatically while held, 2
		/// is safe and refuses shots, 1 and 3 fire once per press.
		/// </summary>
		public int ammo = 30;
		public int zoomDirection;
		public int zoomPivot;
		/// <summary>
		/// triggerTapReference is bumped on every release; currentTapReference copies it at a
		/// trigger press, and an automatic burst continues only while the two stay equal.
		/// </summary>
		public int triggerTapReference;
		public int currentTapReference;
		public int fireMode;
		/// <summary>
		/// Index 1 to 8 into the pooled shell and bullet objects; EjectShell and EjectBullet share
		/// it, so a rack followed by a shot uses consecutive pool slots.
		/// </summary>
		public int ejectShellReference = 1;
		public int ejectBulletReference = 1;
		
		/// <summary>
		/// Slide drag state: slideOffset is the hit x when the drag started, slideCalc the slide x
		/// requested by the finger, and slideReturnPosition the rest x cached by
		/// cacheReturnPosition. The Grenade* fields mirror this for the launcher slide.
		/// </summary>
		public float slideOffset;
		public Vector2 slideTouchPosition;
		public float slideCalc;
		public float slideReturnPosition;
		public float GrenadeSlideOffset;
		public float GrenadeSlideCalc;
		public float GrenadeSlideReturnPosition;
		public float GrenadeSlideCurrentPosition;
		public float triggerOffset;
		public float triggerCalc;
		public float triggerReturnPosition;
		/// <summary>
		/// 1 at normal speed, 0.25 in slow motion. WaitForSeconds runs on scaled time, so
		/// multiplying a wait by this factor while Time.timeScale is also 0.25 keeps that wait at
		/// the same real duration.
		/// </summary>
		public float slowMoFactor;
		public float inputAcceleration;
		/// <summary>
		/// Running low-pass values of the three accelerometer axes, updated in FixedUpdate.
		/// </summary>
		public float myAccelerometer1;
		public float myAccelerometer2;
		public float myAccelerometer3;
		public float lastTime;
		
		public float topLockOffset;
		
		/// <summary>
		/// animationFrameTime is the scaled-time length of one shell sprite frame;
		/// grenadeFollowOffset and smoothing shape the camera ease in Update and are changed while
		/// a grenade is followed.
		/// </summary>
		public float animationFrameTime;
		public float grenadeFollowOffset;
		public float silencerOffset;
		public float stockOffset;
		public float smoothing = 25;
		
		/// <summary>
		/// Camera position captured in Start; every camera ease in this class targets this point
		/// plus the view and grenade offsets.
		/// </summary>
		public Vector3 originalCameraPosition;

		/// <summary>
		/// Magazine drag state: original positions are the hit point where a drag started, offsets
		/// the scaled finger movement since then, and ammoCrateReturnPosition the seated local y
		/// cached by cacheReturnPosition.
		/// </summary>
		public bool ammoControlTouched;
		public float ammoControlOriginalPosition;
		public float ammoControlCurrentPosition;
		public bool ammoAttached = true;
		public float ammoControlOffset;
		public float ammoControlAdjustedOffset;
		public float ammoCrateReturnPosition;
		public bool ammoOnscreen = true;
		public bool newAmmoOnScreen;
		public Transform ammoTransform;
		public float ammoAcceleration;
		public bool ammoNeedsGuiding;
		public Vector3 newAmmoReturnPosition;
		public float ammoControlOriginalPositionX;
		public float ammoControlCurrentPositionX;
		public float ammoControlOffsetX;
		public bool newAmmoTouchedOnce;
		public bool gettingAmmo;
		
		public M16A4CameraControl cameraControlScript;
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
		
		public bool touchPadInUse;
		public bool touchPadHidden = true;
		
		/// <summary>
		/// Pools of AudioSources used in turn by Flash and EjectShell; soundEmitter and
		/// shellSoundEmitter are the next index into each and wrap to 0 at the end.
		/// </summary>
		public AudioSource[] soundMaker;
		public AudioSource[] shellSoundMaker;
		int soundEmitter;
		int shellSoundEmitter;
		
		/// <summary>
		/// Follows the app's pause state with analytics session calls: on pause it sets a
		/// continuation window of 120000 ms (two minutes) and ends the session, and on resume it
		/// starts one again.
		/// </summary>
		public void OnApplicationPause ( bool paused  )
		{
			if ( paused == true ) 
			{
				FlurryAndroid.setContinueSessionMillis ( 120000 );
				FlurryAndroid.onEndSession ();
			}
			else
				FlurryAndroid.onStartSession ( "YOUR_FLURRY_API_KEY" );
		}

		/// <summary>
		/// Finds GUI objects by hierarchy path and loads menu textures from Resources. Unity runs
		/// Awake before Start, and Start already writes to several of these objects, so the lookups
		/// have to happen here; a path that matches nothing leaves the field null and the first use
		/// of it throws.
		/// </summary>
		public void Awake ()
		{
			otherSideGUI = GameObject.Find ("GUITextures/GUITexture-OtherSide");
			topMenuGUI = GameObject.Find ("GUITextures/GUITexture-SettingsOptions");
			
			GUISettingsButton = GameObject.Find ("GUITextures/GUITexture-SettingsButton");
			GUIFireButton = GameObject.Find ("GUITextures/GUITexture-FireButton");
			GUIZoomButton = GameObject.Find ("GUITextures/GUITexture-ZoomButton");
			GUITutorialButton = GameObject.Find ("GUITextures/GUITexture-TutorialButton");
			
			settingsMenuGUI =  GameObject.Find("GUITextures/GUITexture-SettingsPanel");
			accessoriesMenuGUI = GameObject.Find ("GUITextures/GUITexture-Accessories");
			
			
			slowMoGUI =  GameObject.Find ("GUITextures/GUITexture-Motion");
			unlimitedAmmoGUI =  GameObject.Find ("GUITextures/GUITexture-Ammo");
			thumbstickControlGUI =  GameObject.Find ("GUITextures/GUITexture-Thumbstick");
			
			GUIControlCloseMenu =  GameObject.Find ("GUIControl/GUIControl-CloseMenu");
			GUIControlReload = GameObject.Find ("GUIControl/GUIControl-Reload");
			GUIControlSelectGun = GameObject.Find ("GUIControl/GUIControl-SelectGun");
			settingsButtonActiveGUI = Resources.Load ( "SimulatorGUI/Menu-SettingsActive" ) as Texture2D;
			settingsButtonInactiveGUI = Resources.Load ( "SimulatorGUI/Menu-SettingsInactive" ) as Texture2D;
			
			fireButtonActiveGUI = Resources.Load ( "SimulatorGUI/Menu-FireActive" ) as Texture2D;
			fireButtonInactiveGUI = Resources.Load ( "SimulatorGUI/Menu-FireInactive" ) as Texture2D;
			
			zoomButtonActiveGUI = Resources.Load ( "SimulatorGUI/Menu-ZoomActive" ) as Texture2D;
			zoomButtonInactiveGUI = Resources.Load ( "SimulatorGUI/Menu-ZoomInactive" ) as Texture2D;
			
			tutorialButtonActiveGUI = Resources.Load ( "SimulatorGUI/Menu-TutorialActive" ) as Texture2D;
			tutorialButtonInactiveGUI = Resources.Load ( "SimulatorGUI/Menu-TutorialInactive" ) as Texture2D;
			
			slowMo2DTexture = Resources.Load ( "SimulatorGUI/Menu-MotionSlow" ) as Texture2D;
			fastMo2DTexture = Resources.Load ( "SimulatorGUI/Menu-MotionNormal" ) as Texture2D;
			
			unlimitedAmmoTexture = Resources.Load ( "SimulatorGUI/Menu-AmmoUnlimited" ) as Texture2D;
			limitedAmmoTexture = Resources.Load ( "SimulatorGUI/Menu-AmmoLimited" ) as Texture2D;
			
			regularControlTexture = Resources.Load ( "SimulatorGUI/Menu-ThumbstickRegular" ) as Texture2D;
			invertedControlTexture = Resources.Load ( "SimulatorGUI/Menu-ThumbstickInverted" ) as Texture2D;
		
		}

		/// <summary>
		/// Sets landscape orientation, records the camera rest position, resets ammo and
		/// slide/trigger flags, hides the settings panel and its option buttons, and restores the
		/// thumbstick direction.
		/// </summary>
		public void Start ()
		{	
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			originalCameraPosition = mainCamera.transform.position;
			slowMoGUI.guiTexture.texture = fastMo2DTexture;
			ammo = 30;
			unlimitedAmmo = false;
			userSliding = false;
			triggerSliding = false;
			triggerPulledBack = false;
			// Rest positions are read 0.2 s later rather than here; until then slideReturnPosition
			// and the magazine fields keep their default values.
			StartCoroutine(cacheReturnPosition());
		
			cameraTransform = mainCamera.transform;
			isSettingsMenu = false;
			
			settingsMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = false;
			unlimitedAmmoGUI.guiTexture.enabled = false;
			thumbstickControlGUI.guiTexture.enabled = false;
			
			
			
			// GetFloat returns 0 when the key was never saved, so only an explicitly saved -1
			// selects inverted control and every other value falls through to regular.
			float playerPrefSetting = PlayerPrefs.GetFloat ( "thumbstickDirection" ); 
			if (playerPrefSetting == -1 ) {
				cameraControlScript.thumbstickDirection = -1;
				thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
				regularThumbstick = false;
			}
			else {
				cameraControlScript.thumbstickDirection = 1;
				thumbstickControlGUI.guiTexture.texture = regularControlTexture;
				regularThumbstick = true;
			}
			
			// Parenting the laser beam to the gun body makes the beam follow the body's
			// animations.
			laserBeam.transform.parent = this.gunBody.transform;
			
			// Time is reset together with slowMoFactor so the two agree on normal speed at scene
			// start.
			Time.timeScale = 1;
			slowMoFactor = 1;

		}

		/// <summary>
		/// Waits 0.2 s before reading positions, then caches the slide and grenade slide rest x. It
		/// also re-parents the magazine collider under the magazine transform so the collider moves
		/// with the magazine during drags and falls.
		/// </summary>
		public IEnumerator cacheReturnPosition ()
		{
			yield return new WaitForSeconds(0.2f);
			slideReturnPosition = slide.transform.position.x;
			GrenadeSlideReturnPosition = grenadeSlide.transform.position.x;
			ammoTransform = clipFull.transform;
			magazineCollider.transform.parent = ammoTransform;
			ammoCrateReturnPosition = ammoTransform.localPosition.y;
			// Starting point for a replacement magazine; SlideTouch overwrites it with the
			// magazine's current position whenever a magazine drag begins.
			newAmmoReturnPosition = new Vector3(-2.52f,-0.841f,-0.11f);
		}

		/// <summary>
		/// Detects a sharp shake of the device and treats it as a fire or bump gesture. Each axis
		/// is smoothed with an exponential filter that takes 10% of the new sample, and the gap
		/// between the raw sample and the filter is the sudden jolt.
		/// </summary>
		public void FixedUpdate ()
		{
			// do accelerometer control here
			
			myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
			myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
			myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
			
			// Example: with the filter at 0 and x jumping to 3, the filter becomes 0.3 and change1
			// is 2.7.
			var change1 =  Input.acceleration.x - myAccelerometer1;
			var change2 =  Input.acceleration.y - myAccelerometer2;
			var change3 =  Input.acceleration.z - myAccelerometer3;
			
			var sqrMag = Mathf.Sqrt(change1 * change1 + change2 * change2 + change3*change3);
			
			
			// Jolts whose combined magnitude is under 2.2 are ignored; the 2.7 of the example
			// passes.
			if (sqrMag < 2.2f )
				return;
			
			
			// Half-second debounce. lastTime is refreshed only when a jolt passes the threshold
			// and the window has elapsed, so shakes count at most once per 0.5 s.
			if (Time.time > lastTime + 0.5f) {
				// A shake fires like the fire button unless a shot, a busy action or a held
				// trigger is already in progress; when needsBump is set it runs Bump instead.
				if (!needsBump && !isFiring && !isBusy && !triggerHeldDown)
					FireFromButton();
				if (needsBump) {
	  				needsBump = false;
	 				StartCoroutine(Bump());
	 			}
	
			lastTime = Time.time;
			}
			
			
			
			
		}

		/// <summary>
		/// Runs every frame: copies touch pad state from the camera script, eases the camera toward
		/// its target, handles the Escape and Menu keys, animates a dropped magazine, and handles
		/// press, release and hold input in that order.
		/// </summary>
		public void Update ()
		{	
			touchPadInUse = cameraControlScript.moveTouchPad.touchPadInUse;
			touchPadHidden = cameraControlScript.moveTouchPad.touchPadHidden;
			// The camera target is originalCameraPosition plus grenadeFollowOffset on x,
			// viewHeightJumpOffset on y and viewDifferentOffset on z. Lerp by deltaTime times
			// smoothing closes that fraction of the remaining gap per frame, for example about 40%
			// per frame at 60 fps with smoothing 25.
			if (!zoomedIn) {
				
				if (!silenced)	{
					if (mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset,0,viewDifferentOffset))
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime * smoothing);
				}
				else if (!followingGrenade) {
						// With the silencer on and no grenade in flight only z is eased. Dividing
						// by slowMoFactor cancels the time scale in deltaTime, so the ease keeps
						// its real-time rate in slow motion.
						if (mainCamera.transform.position.z != (originalCameraPosition + new Vector3(0, 0,viewDifferentOffset)).z)
						{
							var cameraZ = Mathf.Lerp (cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, (Time.deltaTime * 25) / slowMoFactor);
							var position = cameraTransform.position;
							position.z = cameraZ;
							cameraTransform.position = position;
						}
					}
					else
					{	
						// Silencer on while a grenade is in flight: the full follow target is used
						// so the camera tracks the grenade.
						if (mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset,0,viewDifferentOffset))
						cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime * smoothing);
					}
			}
			else	{
				// Zoomed in: only z is eased, at the same slow-motion-corrected rate, and x and y
				// are left as they are.
				if (mainCamera.transform.position.z != (originalCameraPosition).z + viewDifferentOffset)
					{
						var cameraZ = Mathf.Lerp (cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, (Time.deltaTime * 25) / slowMoFactor);
						var position = cameraTransform.position;
						position.z = cameraZ;
						cameraTransform.position = position;
					}
			}
			
			
			// Escape, once input is armed: restores normal time, stores GunSelection3 under
			// LoadLevel in PlayerPrefs and loads the Loading scene.
			if (Input.GetKeyUp(KeyCode.Escape) && firstTouch) {
				Time.timeScale = 1;
				PlayerPrefs.SetString ( "LoadLevel", "GunSelection3" );
				audio.PlayOneShot (menuSound1);
				
				Application.LoadLevel("Loading");
			}
			
			
			// The Menu key opens or closes the settings menu the same way as the settings button,
			// but without its isBusy check.
			if ( Input.GetKeyUp ( KeyCode.Menu ) && firstTouch ) {
				audio.PlayOneShot (menuSound1);
				StartCoroutine(ToggleSettings());
			}
			
			
			// A detached magazine falls with growing speed until grabbed. Each frame it drops 0.05
			// plus ammoAcceleration, which grows by 0.015, so the drops are 0.05, 0.065, 0.08 and
			// so on. Below local y -7 it counts as gone, a replacement is fetched and the
			// acceleration starts again from 0.
			if (!ammoAttached && ammoOnscreen) {
					
					if (!ammoControlTouched)
					{	
						var ammoPosition = ammoTransform.localPosition;
						ammoPosition.y = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
						ammoTransform.localPosition = ammoPosition;
						ammoAcceleration += 0.015f;
					}
					if (ammoTransform.localPosition.y < -7) {
						ammoOnscreen = false;
						StartCoroutine (GetNewAmmo());
						// reset acceleration
						ammoAcceleration = 0;
					}
				}
				
				// A replacement magazine starts falling only after it has been touched once and
				// let go; below local y -10 it is given up and another one is fetched.
				if (newAmmoOnScreen && !ammoAttached) {
					
					if (!ammoControlTouched && newAmmoTouchedOnce)
					{	
						var ammoPosition = ammoTransform.localPosition;
						ammoPosition.y = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
						ammoTransform.localPosition = ammoPosition;
						ammoAcceleration += 0.015f;
					}
					if (ammoTransform.localPosition.y < -10) {
						newAmmoOnScreen = false;
						StartCoroutine (GetNewAmmo());
						// reset acceleration
						ammoAcceleration = 0;
						newAmmoTouchedOnce = false;
					}
				}		
			
			
			// code for special hold of slide
			if (userSliding == true) {
					
					// The first frame the slide is pulled past -0.175 counts as a full rack: the
					// slide snaps to its -0.177 stop, the pull sound plays once (guarded by
					// hammerSoundHasTriggered), the rifle tutorial moves to step 2 or, with an
					// empty magazine, step 4, and a chambered round is thrown out.
					if (slideCalc < -0.175f && !hammerSoundHasTriggered) {
						var slidePosition = slide.transform.position;
						slidePosition.x = -0.177f;
						slide.transform.position = slidePosition;
						audio.PlayOneShot (pullBack);
						hammerSoundHasTriggered = true;
						if (tutorialGroup == 1)
							if (ammo > 0)
								TutorialStep(1,2);
							else
								TutorialStep(1,4);
							
						if (chambered == true && !isFiring)
							StartCoroutine(EjectBullet());
						
					}
					
					// Racking while the collapsible stock is retracted pushes it out once the
					// slide passes -0.16.
					if (slideCalc < -0.16f && !stockExtended && !stockMoving)
						StartCoroutine(ExtendStock());
						
					
				}
			
			// New press: record where it landed, then route it by which menu is open. fingerPos
			// must be set first because every Check* method hit-tests against it.
			if (Input.GetMouseButtonDown(0) && firstTouch)
			{
				
				downX = (int) Input.mousePosition.x;
				downY = (int) Input.mousePosition.y;
				fingerPos = Input.mousePosition;
				
				
				
				// Outside the menus every check runs for the same press, so controls whose
				// rectangles overlap can all react to one tap.
				if (!isSettingsMenu) {
					
					CheckTutorial();
					CheckOtherSide();
					CheckZoom();
					CheckSettings();
					CheckFireButton();
					CheckReloadButton();
					StartCoroutine(CheckColliders());
					
					// The rifle and grenade selection tabs are only live while the tutorial
					// overlay is showing.
					if (isTutorialOn) {
						CheckTutorial556();
						CheckTutorialGrenade();
					}
					
				}
				
				else

					if (isAccessoriesMenu) {

						// isRailMenu means the rail chooser is showing; otherwise one rail's
						// accessory buttons are showing, and the *RailActive flag routes the press
						// to that rail's toggle.
						if (isRailMenu) {
							CheckTopRail();
							CheckMidRail();
							CheckBottomRail();
							CheckSettings();
							CheckCloseSettings();
							CheckBackToGunSelection();
						}
						//back button from individual rail back to rail selection
						else {		
							if (botRailActive) ToggleBottomRail();
							if (midRailActive) ToggleMidRail();
							if (topRailActive) ToggleTopRail();
							
							CheckAccessoriesBack();
							CheckSettings();
							CheckCloseSettings();
							CheckBackToGunSelection();
						}
						
					}
					else {
						
						
						
						// Settings panel: each option button and the tabs are tested against the
						// same press.
						CheckSlowMo();
						
						
						CheckLimitedAmmo();
						
						
						CheckThumbstick();
						
						CheckCloseSettings();
						CheckSettings();	
						CheckAccessories();		
						CheckBackToGunSelection();
					}
					
				
				
				
				
			}
			
			// Release handling. Inside the armed branch every release bumps triggerTapReference,
			// which ends any automatic burst, and opens the 0.11 s AutoFireHold window.
			if ( Input.GetMouseButtonUp(0) )
			{
			
			// Only the very first release takes the else branch below, which arms input.
			if ( firstTouch ) {	
				
				triggerTapReference++;
				triggerHeldDown = false;
				StartCoroutine(AutoFireHold());
				
				upX = (int) Input.mousePosition.x;
				upY = (int) Input.mousePosition.y;
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				
				
				if (!isSettingsMenu) {
					// Releasing the slide: the release sound scales with how far it was pulled, a
					// full rack feeds a round, and the slide snaps back to its rest x.
					if (userSliding == true) {
						
						// Maps how far the slide was pulled to the release volume. Release volume
						// runs from 0 at slideCalc -0.13 to 1 at -0.21. At the racking stop
						// (-0.177), letGoVolume = 0.047 / 0.08 ≈ 0.59.
						var letGoVolume = -slideCalc - 0.13f;
						letGoVolume = Mathf.Clamp(letGoVolume, 0, 0.08f);
						letGoVolume = letGoVolume / 0.08f;
						
						
						userSliding = false;
						
						// Short pulls give no release sound: the volume reaches 0.25 only when
						// slideCalc went past -0.15.
						if (letGoVolume > 0.25f)
						audio.PlayOneShot(letGo, letGoVolume);
						
						
						topLock = false;
						topLockOffset = 0;
						
						// Feeding only happens after a full rack. Example: ammo 30 → chambered,
						// ammo 29. Racking on an empty magazine leaves the chamber empty, since
						// any round in it was thrown out during the pull.
						if (hammerSoundHasTriggered)
						{	
							
							if (ammo == 0)
								chambered = false;
							if (ammo > 0)
							{	
								chambered = true;
								ammo--;
								UpdateClip ();
								
								if (tutorialGroup == 1) 
									TutorialStep (1, 3);
									
							}
							
						}
						hammerSoundHasTriggered = false;	
						var slidePosition = slide.transform.position;
						slidePosition.x = slideReturnPosition;
						slide.transform.position = slidePosition;
						
					}
					
					

					// Per-drag anchors are cleared so the next touch on the trigger, slide,
					// grenade slide or stock measures from its own start;
					// GrenadeSlideCurrentPosition keeps the grenade slide where it was let go.
					triggerOffsetCalc = false;
					triggerPulledBack = false;

					GrenadeSlideOffsetCalc = false;
					GrenadeSlideCurrentPosition = grenadeSlide.transform.position.x;

					slideOffsetCalc = false;
					stockTouched = false;
					
					// Colliders switched off at the start of a magazine drag are switched back on.
					otherColliders.SetActiveRecursively(true);
					
					magazineCollider.active = true;
					
					// reset place of clip
					if (ammoControlTouched) {
						// A magazine still attached snaps back up to its seat, and its collider
						// shrinks from the enlarged drag size to its normal size.
						if (ammoAttached)
						{
							var ammoPosition = ammoTransform.localPosition;
							ammoPosition.y = ammoCrateReturnPosition;
							ammoTransform.localPosition = ammoPosition;
						}
						magazineBoxCollider.size = new Vector3(0.09f, 0.12f, 0.05f);
					}
					ammoControlTouched = false;
					
					
					// reset place of grenadeSights
					if (grenadeSightsTouched == true)
					{
						// The angle reached is kept as the base that the next sight drag adds to.
						grenadeSightsTouched = false;
						if (grenadeAttached == true)
							grenadeSightsCurrentRotation = grenadeSightsTransform.localEulerAngles.z;
					}
				}
			
			}
			
			else
			
			firstTouch = true;
			
			}
			
			
			// While a finger is held, every frame drives slide, magazine, sight, grenade slide and
			// stock drags, except inside menus or while the movement touch pad is in use.
			if ( Input.GetMouseButton(0) )
			{
				mouseX = (int) Input.mousePosition.x;
				mouseY = (int) Input.mousePosition.y;
				
				if (!isSettingsMenu && !touchPadInUse)
					SlideTouch();
				
				
				
			}
			
			
			
		
		}

		/// <summary>
		/// Starts a zoom toggle unless one is already running, and calls SetNavigate(false) on the
		/// camera script.
		/// </summary>
		public void CheckZoom ()
		{
			if ( GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming ) {	
				StartCoroutine(Zoom());
				cameraControlScript.SetNavigate( false );
			}
		}

		/// <summary>
		/// Same exit path as the Escape key: normal time, LoadLevel set to GunSelection3, then the
		/// Loading scene.
		/// </summary>
		public void CheckBackToGunSelection()
		{
			if (GUIControlSelectGun.guiTexture.HitTest(fingerPos)) {
				Time.timeScale = 1;
				PlayerPrefs.SetString ( "LoadLevel", "GunSelection3" );
				audio.PlayOneShot(menuSound1);
				Application.LoadLevel("Loading");
			}
		}

		
		/// <summary>
		/// Toggles zoom by stepping the camera field of view one degree at a time, waiting 0.016 s
		/// of real time per step (the slowMoFactor multiplier cancels the time scale). zooming
		/// stays true throughout, which blocks CheckZoom and magazine and sight drags.
		/// </summary>
		public IEnumerator Zoom()
		{	
			// Zooming out shows the loaded grenade again only when no silencer is fitted and the
			// launcher is mounted, on the visible side.
			if (zoomedIn == true) {
				
				
				zooming = true;
				zoomedIn = false;
				
				// reposition grenades
				
				if (!silenced && grenadeAttached) {
					if (viewNormal) 
						grenade.renderer.enabled = true;
					else
						grenadeReverse.renderer.enabled = true;
				}
						
			
				cameraControlScript.zoomedIn = false;
				

				
				// With no silencer and no knife the touch pad GUI is hidden; otherwise it is
				// flashed.
				if (!silenced && !knifeActive)
					cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				else
					cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
									
				GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;

				// Field of view goes 9, 10, … 17 and then settles at 18.25.
				for (float i = 9; i < 18; i += 1)
				{	
					mainCamera.fieldOfView = i;
					yield return new WaitForSeconds(0.016f * slowMoFactor);
				}
				
				mainCamera.fieldOfView = 18.25f;
				zooming = false;
				
				
				}
				
			else
				{	
					// hide grenades
					grenade.renderer.enabled = false;
					grenadeReverse.renderer.enabled = false;
					// Zooming in also closes the tutorial overlay, then steps the field of view
					// 18.2, 17.2 … 11.2 (eight steps) and settles at 9.175.
					if (isTutorialOn)
						ToggleTutorialObjects ();
					
					zooming = true;
					zoomedIn = true;
					
					cameraControlScript.zoomedIn = true;
					
					cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
					
					GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;

					for (float i = 18.2f; i > 10; i -= 1)
					{	
						mainCamera.fieldOfView = i;
						yield return new WaitForSeconds(0.016f * slowMoFactor);
					}
					
					mainCamera.fieldOfView = 9.175f;
					
					zooming = false;
					
					
					
					
				}
		}
		
		/// <summary>
		/// Toggles slow motion when its button is hit and calls SetNavigate(false) on the camera
		/// script.
		/// </summary>
		public void CheckSlowMo ()
		{
			if ( slowMoGUI.guiTexture.HitTest(fingerPos) ) {
				SlowMo();
				cameraControlScript.SetNavigate( false );
			}
		}

		/// <summary>
		/// Toggles slow motion: Time.timeScale and slowMoFactor go to 0.25 together, audio pitch to
		/// 0.75, the camera script's speed to 2 and the shell sprite frame to 0.01 scaled seconds.
		/// Turning it off restores 1, 1, 1 and 0.016; the muzzle animation and touch pad get the
		/// same flag and factor.
		/// </summary>
		public void SlowMo ()
		{
			if ( isSlowMo == true )
				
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

		/// <summary>
		/// Toggles unlimited ammo when its button is hit and calls SetNavigate(false) on the camera
		/// script.
		/// </summary>
		public void CheckLimitedAmmo ()
		{
			if ( unlimitedAmmoGUI.guiTexture.HitTest(fingerPos) ) {
				LimitAmmo();
				cameraControlScript.SetNavigate( false );
			}
		}

		/// <summary>
		/// Turning unlimited ammo on also refills the magazine to 30 and redraws the indicator;
		/// turning it off leaves the current count unchanged.
		/// </summary>
		public void LimitAmmo ()
		{
			if ( unlimitedAmmo == true )
				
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
					UpdateClip ();
				
				}
		}

		/// <summary>
		/// Flips the thumbstick direction when its button is hit and calls SetNavigate(false) on
		/// the camera script.
		/// </summary>
		public void CheckThumbstick()
		{
			if ( thumbstickControlGUI.guiTexture.HitTest(fingerPos) ) {
				SetThumbstick();
				cameraControlScript.SetNavigate( false );
			}
		}

		/// <summary>
		/// Switches thumbstick direction between 1 and -1, saves it under thumbstickDirection for
		/// Start to restore, and hands it to the camera script.
		/// </summary>
		public void SetThumbstick ()
		{
			if ( regularThumbstick == true )
				
				{
					audio.PlayOneShot(menuSound1);
					regularThumbstick = false;
					PlayerPrefs.SetFloat ( "thumbstickDirection", -1);
					
					cameraControlScript.thumbstickDirection = -1;
					thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
					
				
				}
				
			else
				
				{
					audio.PlayOneShot(menuSound2);
					
					regularThumbstick = true;
					PlayerPrefs.SetFloat ( "thumbstickDirection", 1);
					
					cameraControlScript.thumbstickDirection = 1;
					thumbstickControlGUI.guiTexture.texture = regularControlTexture;
				
				}
		}
		
		public void CheckAccessories ()
		{
			if ( GUIControlAccessoriesTab.guiTexture.HitTest(fingerPos) ) {
				ChooseAccessories();
				cameraControlScript.SetNavigate( false );
			}
		}

		/// <summary>
		/// Replaces the settings panel with the accessories panel at its rail chooser.
		/// isSettingsMenu stays true, so Update keeps sending presses through the menu branch.
		/// </summary>
		public void ChooseAccessories ()
		{
			isAccessoriesMenu = true;
			audio.PlayOneShot(menuSound2);
			
			settingsMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = false;
			unlimitedAmmoGUI.guiTexture.enabled = false;
			thumbstickControlGUI.guiTexture.enabled = false;
		
			accessoriesMenuGUI.guiTexture.enabled = true;
			
			railOptions.guiTexture.enabled = true;
			isRailMenu = true;
		}

		/// <summary>
		/// Back from a single rail to the rail chooser: hides every accessory button and clears all
		/// three rail flags.
		/// </summary>
		public void CheckAccessoriesBack()
		{	
			if (accessoriesBackButton.guiTexture.HitTest( fingerPos )) {
				
				isRailMenu = true;
				railOptions.guiTexture.enabled = true;
				scopeAttachedGUI.guiTexture.enabled = false;
				silencerAttachedGUI.guiTexture.enabled = false;
				handleAttachedGUI.guiTexture.enabled = false;
				stockAttachedGUI.guiTexture.enabled = false;
				gripAttachedGUI.guiTexture.enabled = false;
				grenadeAttachedGUI.guiTexture.enabled = false;
				nightVisionAttachedGUI.guiTexture.enabled = false;
				topRailActive = false;
				midRailActive = false;
				botRailActive = false;
				accessoriesBackButton.guiTexture.enabled = false;
				} 
			
		}
		
		public void CheckTopRail()
		{
			if (GUIControlAccTopRail.guiTexture.HitTest( fingerPos ))
				AccessoriesTopRail();
		}
		/// <summary>
		/// Shows the top rail's scope, handle and night-vision buttons in place of the rail
		/// chooser; topRailActive sends later presses to ToggleTopRail.
		/// </summary>
		public void AccessoriesTopRail()
		{
			isRailMenu = false;
			railOptions.guiTexture.enabled = false;
			accessoriesBackButton.guiTexture.enabled = true;
			scopeAttachedGUI.guiTexture.enabled = true;
			handleAttachedGUI.guiTexture.enabled = true;
			nightVisionAttachedGUI.guiTexture.enabled = true;
			topRailActive = true;
			
		}
		
		
		public void CheckMidRail()
		{
			if (GUIControlAccMidRail.guiTexture.HitTest( fingerPos ))
				AccessoriesMidRail();
		}
		/// <summary>
		/// Shows the mid rail's silencer and stock buttons; midRailActive sends later presses to
		/// ToggleMidRail.
		/// </summary>
		public void AccessoriesMidRail()
		{
			isRailMenu = false;
			railOptions.guiTexture.enabled = false;
			accessoriesBackButton.guiTexture.enabled = true;
			silencerAttachedGUI.guiTexture.enabled = true;
			stockAttachedGUI.guiTexture.enabled = true;
			midRailActive = true;
		}
		
		public void CheckBottomRail()
		{
			if (GUIControlAccBotRail.guiTexture.HitTest( fingerPos ))
				AccessoriesBottomRail();
		}
		/// <summary>
		/// Shows the bottom rail's grip and grenade buttons; botRailActive sends later presses to
		/// ToggleBottomRail.
		/// </summary>
		public void AccessoriesBottomRail()
		{
			isRailMenu = false;
			accessoriesBackButton.guiTexture.enabled = true;
			railOptions.guiTexture.enabled = false;
			gripAttachedGUI.guiTexture.enabled = true;
			grenadeAttachedGUI.guiTexture.enabled = true;
			botRailActive = true;
		}
		
		/// <summary>
		/// Both buttons call the same cycler, so tapping either one advances the
		/// grenade/grip/nothing cycle instead of choosing that item directly.
		/// </summary>
		public void ToggleBottomRail ()
		{
			if (gripAttachedGUI.guiTexture.HitTest ( fingerPos ) || grenadeAttachedGUI.guiTexture.HitTest ( fingerPos ) )
				ToggleLowerRail ();
		}
		
		/// <summary>
		/// The scope and handle buttons likewise share one cycler; night vision has its own toggle.
		/// </summary>
		public void ToggleTopRail ()
		{
			if (scopeAttachedGUI.guiTexture.HitTest ( fingerPos ) || handleAttachedGUI.guiTexture.HitTest ( fingerPos ) )
				ToggleUpperRail ();
			if (nightVisionAttachedGUI.guiTexture.HitTest ( fingerPos ))
				ToggleNightVision();
			
			
		}
		
		public void ToggleMidRail ()
		{
			if (stockAttachedGUI.guiTexture.HitTest ( fingerPos ) )
				ActivateMidRail();
			if (silencerAttachedGUI.guiTexture.HitTest ( fingerPos ) )
				ToggleSilencer();
		}

		/// <summary>
		/// Detaching hides the night sights, infrared unit and connector on both sides. Attaching
		/// shows them on the visible side only, and the connector only when a scope is mounted.
		/// </summary>
		public void ToggleNightVision ()
		{
			if (nightSightsAttached) {
			
				nightSightsAttached = false;
				audio.PlayOneShot(menuSound1);
				nightSights.renderer.enabled = false;
				nightSightsOtherSide.renderer.enabled = false;
				sightsConnector.renderer.enabled = false;
				sightsConnectorOtherSide.renderer.enabled = false;
				infared.renderer.enabled = false;
				infaredOtherSide.renderer.enabled = false;
				nightVisionGUI.guiTexture.texture = nightVisionDetachedTexture;
				
			
			
			}
			else {
				nightSightsAttached = true;
				audio.PlayOneShot(menuSound2);
				if (viewNormal) {
					nightSights.renderer.enabled = true;
					infared.renderer.enabled = true;
					if (scopeAttached)
						sightsConnector.renderer.enabled = true;
				}
				else {
					nightSightsOtherSide.renderer.enabled = true;
					infaredOtherSide.renderer.enabled = true;
					if (scopeAttached)
						sightsConnectorOtherSide.renderer.enabled = true;
				}
				
				nightVisionGUI.guiTexture.texture = nightVisionAttachedTexture;
				
			}
			
		}

		/// <summary>
		/// Toggles the silencer. Removing it brings the loaded grenade back (unless zoomed) and
		/// returns the camera; fitting it hides both grenade copies and flashes the touch pad GUI.
		/// </summary>
		public void ToggleSilencer ()
		{
			if (silenced) {
			
				silenced = false;

				// reset grenade view
				

			
				if (!zoomedIn && grenadeAttached) {
					if (viewNormal) 
						grenade.renderer.enabled = true;
					else
						grenadeReverse.renderer.enabled = true;
				}
				
				
				cameraControlScript.silenced = false;
				
				audio.PlayOneShot(menuSound1);
				silencerAttachedGUI.guiTexture.texture = silencerDetachedTexture;
				if (viewNormal)
					suppressor.renderer.enabled = false;
				else
					suppressorOtherSide.renderer.enabled = false;
				
				// With the torch on the silencer is drawn by silencerLight rather than suppressor,
				// so that is the renderer hidden here.
				if (torchOn)
				silencerLight.renderer.enabled = false;
				
				// Outside both zoom states the touch pad GUI is hidden and ReturnCamera eases the
				// camera back to its rest point.
				if (!zoomedIn && !zoomedOut) {
					cameraControlScript.moveTouchPad.StartCoroutine (cameraControlScript.moveTouchPad.HideGUI ());
					StartCoroutine (ReturnCamera ());
				}
			
			
			
			}
			else {
				silenced = true;
				
				// hide grenade even if not zoomed, because barrel positions aren't matching
				if (grenadeAttached) 
					grenade.renderer.enabled = false;
				if (grenadeAttached) 
					grenadeReverse.renderer.enabled = false;
				
				cameraControlScript.silenced = true;
				
				audio.PlayOneShot(menuSound2);
				silencerAttachedGUI.guiTexture.texture = silencerAttachedTexture;
				// In front view the torch decides which silencer model is drawn; the back view
				// always uses suppressorOtherSide.
				if (viewNormal) {
					if (!torchOn)
						suppressor.renderer.enabled = true;
					else 
						silencerLight.renderer.enabled = true;
				}
				
				else
					suppressorOtherSide.renderer.enabled = true;
			
				
				if (!zoomedIn && !zoomedOut)
					cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			}
		}
		
		/// <summary>
		/// Cycles the top rail scope → carry handle → bare rear sights → scope. Each step updates
		/// the model on the visible side, the two menu button textures, and the sights connector,
		/// which is shown only when both night sights and a scope are mounted.
		/// </summary>
		public void ToggleUpperRail ()
		{
			if (scopeAttached)
			{
				carryHandleAttached = true;
				
				scopeAttached = false;
			
				audio.PlayOneShot(menuSound2);
				
				if (viewNormal) {
					scope.renderer.enabled = false;
					
					carryHandle.renderer.enabled = true;
					
					rearSights.renderer.enabled = false;
					
					if (nightSightsAttached)
						sightsConnector.renderer.enabled = false;
					
				} else {
					scopeOtherSide.renderer.enabled = false;
					
					carryHandleOtherSide.renderer.enabled = true;
					
					rearSightsOtherSide.renderer.enabled = false;
					
					if (nightSightsAttached)
						sightsConnectorOtherSide.renderer.enabled = false;
					
				}
				
				handleAttachedGUI.guiTexture.texture = handleAttachedTexture;
				scopeAttachedGUI.guiTexture.texture = scopeDetachedTexture;
			
			
			
			}
			
			else if (carryHandleAttached) 
					{
						// Going to bare sights hides handle and scope on both sides and brings
						// back the rear sights on the visible side.
						scopeAttached = false;
						carryHandleAttached = false;
						
						audio.PlayOneShot(menuSound1);
						carryHandle.renderer.enabled = false;
						carryHandleOtherSide.renderer.enabled = false;
						
						scope.renderer.enabled = false;
						scopeOtherSide.renderer.enabled = false;
					
						if (viewNormal)
						{
							
							rearSights.renderer.enabled = true;
							
							if (nightSightsAttached)
							sightsConnector.renderer.enabled = false;
						}
						else
						{
							
							rearSightsOtherSide.renderer.enabled = true;
							
							if (nightSightsAttached)
							sightsConnectorOtherSide.renderer.enabled = false;
						}
						
						handleAttachedGUI.guiTexture.texture = handleDetachedTexture;
						
						scopeAttachedGUI.guiTexture.texture = scopeDetachedTexture;
					
					
					}

					else
					
						{
							scopeAttached = true;
							carryHandleAttached = false;
							
							audio.PlayOneShot(menuSound2);
							if (viewNormal) {
								carryHandle.renderer.enabled = false;

								scope.renderer.enabled = true;
								
								rearSights.renderer.enabled = true;
								
								if (nightSightsAttached)
								sightsConnector.renderer.enabled = true;
								
								
							} else {
								carryHandleOtherSide.renderer.enabled = false;

								scopeOtherSide.renderer.enabled = true;
							
								rearSightsOtherSide.renderer.enabled = true;
								
								if (nightSightsAttached)
								sightsConnectorOtherSide.renderer.enabled = true;
							}
							
							audio.PlayOneShot(menuSound2);
							handleAttachedGUI.guiTexture.texture = handleDetachedTexture;
							scopeAttachedGUI.guiTexture.texture = scopeAttachedTexture;
							
						
						}
		}

		/// <summary>
		/// Switches between the fixed stock and the collapsible one, which is the pole plus the
		/// base for the visible side.
		/// </summary>
		public void ActivateMidRail ()
		{
			if (fixedStockAttached) {
			
				fixedStockAttached = false;
			
				audio.PlayOneShot (menuSound2);
			
				stockAttachedGUI.guiTexture.texture = stockCollapsableTexture;
			
				fixedStock.renderer.enabled = false;
				stockPole.renderer.enabled = true;
			
				if (viewNormal)
					stockBase.renderer.enabled = true;
				else
					stockBaseOtherSide.renderer.enabled = true;
			}
			else {
				fixedStockAttached = true;
			
				audio.PlayOneShot (menuSound2);
			
				stockAttachedGUI.guiTexture.texture = stockFixedTexture;
			
				fixedStock.renderer.enabled = true;
				stockPole.renderer.enabled = false;
			
				if (viewNormal)
					stockBase.renderer.enabled = false;
				else
					stockBaseOtherSide.renderer.enabled = false;
			
			}
		}
		
		/// <summary>
		/// Cycles grenade launcher → grip → nothing → grenade launcher. Leaving the launcher hides
		/// both loaded-grenade copies. grenadeSlideBack and grenadeSightsFlipUp have no mirrored
		/// copy and are switched in either view.
		/// </summary>
		public void ToggleLowerRail ()
		{
			if (grenadeAttached)
			{
				grenadeAttached = false;
				gripAttached = true;
			
				grenade.renderer.enabled = false;
				grenadeReverse.renderer.enabled = false;
			
				audio.PlayOneShot(menuSound2);
			
				gripAttachedGUI.guiTexture.texture = gripAttachedTexture;
				grenadeAttachedGUI.guiTexture.texture = grenadeDetachedTexture;
				
				if (viewNormal) {
					grenadeLauncher.renderer.enabled = false;
					grenadeSlide.renderer.enabled = false;
					grenadeSights.renderer.enabled = false;
					grenadeSlideBack.renderer.enabled = false;
					grenadeSightsFlipUp.renderer.enabled = false;
					
					grip.renderer.enabled = true;
				} else {
					grenadeLauncherOtherSide.renderer.enabled = false;
					grenadeSlideOtherSide.renderer.enabled = false;
					grenadeSightsOtherSide.renderer.enabled = false;
					grenadeSlideBack.renderer.enabled = false;
					grenadeSightsFlipUp.renderer.enabled = false;
					
					gripOtherSide.renderer.enabled = true;
				}
			
			
			}
			
			else if (gripAttached)
				
					{
						grenadeAttached = false;
						gripAttached = false;
						
						grenade.renderer.enabled = false;
						grenadeReverse.renderer.enabled = false;
						
						audio.PlayOneShot(menuSound1);
						gripAttachedGUI.guiTexture.texture = gripDetachedTexture;
						grenadeAttachedGUI.guiTexture.texture = grenadeDetachedTexture;
						
						if (viewNormal) {
							grenadeLauncher.renderer.enabled = false;
							grenadeSlide.renderer.enabled = false;
							grenadeSights.renderer.enabled = false;
							grenadeSlideBack.renderer.enabled = false;
							grenadeSightsFlipUp.renderer.enabled = false;
							
							grip.renderer.enabled = false;
						} else {
							grenadeLauncherOtherSide.renderer.enabled = false;
							grenadeSlideOtherSide.renderer.enabled = false;
							grenadeSightsOtherSide.renderer.enabled = false;
							grenadeSlideBack.renderer.enabled = false;
							grenadeSightsFlipUp.renderer.enabled = false;
							
							gripOtherSide.renderer.enabled = false;
						}
					
					
					}

					else
							{
								// Remounting the launcher does not show a loaded grenade; the
								// grenade model appears again through ReloadGrenade.
								grenadeAttached = true;
								gripAttached = false;
							
								audio.PlayOneShot(menuSound2);
								gripAttachedGUI.guiTexture.texture = gripDetachedTexture;
								
								grenadeAttachedGUI.guiTexture.texture = grenadeAttachedTexture;
								grenadeSlideBack.renderer.enabled = true;
								grenadeSightsFlipUp.renderer.enabled = true;
								
								if (viewNormal) {
									grenadeLauncher.renderer.enabled = true;
									grenadeSlide.renderer.enabled = true;
									grenadeSights.renderer.enabled = true;
								} else {
									grenadeLauncherOtherSide.renderer.enabled = true;
									grenadeSlideOtherSide.renderer.enabled = true;
									grenadeSightsOtherSide.renderer.enabled = true;
								}
								
								
							
							
							
							}
		}

		public void CheckKnife ()
		{
			
		}

		/// <summary>
		/// Toggles the knife object and the camera script's knife flag; its menu button reuses the
		/// silencer attached and detached textures.
		/// </summary>
		public void ToggleKnife ()
		{
			if (knifeActive) {
			
				knifeActive = false;
				cameraControlScript.knifeActive = false;
			
				audio.PlayOneShot(menuSound1);
				knifeAttachedGUI.guiTexture.texture = silencerDetachedTexture;
				knife.active = false;
				
				if (!zoomedIn && !zoomedOut) {
					cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
					StartCoroutine(ReturnCamera());
				}
			
			
			}
			else {
				knifeActive = true;
				cameraControlScript.knifeActive = true;
				
				audio.PlayOneShot(menuSound2);
				knifeAttachedGUI.guiTexture.texture = silencerAttachedTexture;
				knife.active = true;
				
				if (!zoomedIn && !zoomedOut)
					cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			}
		}

		/// <summary>
		/// Eases the camera toward its rest point (plus viewDifferentOffset on z) over 31 steps of
		/// 0.016 s real time, each step closing deltaTime times 25 of the remaining gap.
		/// </summary>
		public IEnumerator ReturnCamera ()
		{
			for (int i = 1; i < 32; i  ++)
			{
				
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0,0,viewDifferentOffset), Time.deltaTime * 25);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
		}
		
		/// <summary>
		/// Ignored while a view swap, an automatic grenade load or a grenade flight is running.
		/// </summary>
		public void CheckOtherSide ()
		{
			if ( otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide && !grenadeLoadingAuto && !followingGrenade )
				StartCoroutine(ToggleOtherSide());
		}

		/// <summary>
		/// Swaps between the front view and the mirrored back view in two phases. The offsets are
		/// set first (1.72 on z, 0.175 up) so Update starts easing the camera; after 0.25 s real
		/// time the renderers switch to the other side's copies, the camera yaw is set to 180 or 0
		/// and the final z offset of 3.4 or 0 is applied. movingToOtherSide stays true until a
		/// further 0.2 s have passed, blocking repeat swaps and magazine, sight and stock drags.
		/// </summary>
		public IEnumerator ToggleOtherSide ()
			{	
			movingToOtherSide = true;
				//camera moves to look down iron sights, occasionally jumping up a rail to look through scope
				if (viewNormal)
					{
					viewNormal = false;
					viewDifferentOffset = 1.72f;
					viewHeightJumpOffset = 0.175f;

					yield return new WaitForSeconds(0.25f * slowMoFactor);

					gunBack.renderer.enabled = true;
					fireModeSwitchOtherSide.renderer.enabled = true;
					gunBody.renderer.enabled = false;
					
					if (silenced)
					{
						suppressor.renderer.enabled = false;
						suppressorOtherSide.renderer.enabled = true;
					}
					
					if (nightSightsAttached)
					{
						infared.renderer.enabled = false;
						infaredOtherSide.renderer.enabled = true;
						nightSightsOtherSide.renderer.enabled = true;
						nightSights.renderer.enabled = false;
					}
					
					
					
					// Without a carry handle the rear sights are visible and must change sides;
					// with it they stay hidden on both.
					if (!carryHandleAttached)
					{
						rearSights.renderer.enabled = false;
						rearSightsOtherSide.renderer.enabled = true;
					}
					
					// if grenade is attached
					if (grenadeAttached)
					{
						grenadeLauncher.renderer.enabled = false;
						grenadeLauncherOtherSide.renderer.enabled = true;
						grenadeSlideOtherSide.renderer.enabled = true;
						grenadeSlide.renderer.enabled = false;

						grenadeSightsOtherSide.renderer.enabled = true;
						grenadeSights.renderer.enabled = false;
						
					} else if (gripAttached)
					{
						grip.renderer.enabled = false;
						gripOtherSide.renderer.enabled = true;
					}
					
					if (!fixedStockAttached)
					{
						stockBase.renderer.enabled = false;
						stockBaseOtherSide.renderer.enabled = true;
					}
					
					if (scopeAttached)
					{
						scope.renderer.enabled = false;
						scopeOtherSide.renderer.enabled = true;
					}
					
					// The magazine model is hidden from behind, and the clip indicator is mirrored
					// by making its x scale negative.
					clipFull.renderer.enabled = false;
					
					var xPos = -0.07875f;
					var position = clipIndicator.transform.localScale;
					position.x = xPos;
					clipIndicator.transform.localScale = position;
					
					
					// Re-applying the current step moves the tutorial arrow and markers to their
					// positions for the new side.
					if (isTutorialOn)
						TutorialStep(tutorialGroup, tutorialStep);

					
					var yPos = 180;

					var rotation = mainCamera.transform.localEulerAngles;
					rotation.y = yPos;
					mainCamera.transform.localEulerAngles = rotation;
									
					
					viewDifferentOffset = 3.4f;
					viewHeightJumpOffset = 0;
					yield return new WaitForSeconds(0.2f);
					
					movingToOtherSide = false;
					
					}
					
					// move camera back to look down sights, from the front
					else
					{
					viewNormal = true;
					viewDifferentOffset = 1.72f;
					viewHeightJumpOffset = 0.175f;

					yield return new WaitForSeconds(0.25f * slowMoFactor);

					// The front view turns the slide renderer on explicitly along with the gun
					// body.
					gunBack.renderer.enabled = false;
					gunBody.renderer.enabled = true;

					slide.renderer.enabled = true;
					
					fireModeSwitchOtherSide.renderer.enabled = false;

					if (silenced)
					{
						suppressor.renderer.enabled = true;
						suppressorOtherSide.renderer.enabled = false;
					}
					
					if (nightSightsAttached)
					{
						infared.renderer.enabled = true;
						infaredOtherSide.renderer.enabled = false;
						nightSightsOtherSide.renderer.enabled = false;
						nightSights.renderer.enabled = true;
					}
					
					if (!carryHandleAttached)
					{
						rearSights.renderer.enabled = true;
						rearSightsOtherSide.renderer.enabled = false;
					}
						
					// if grenade is attached
					if (grenadeAttached) 
					{
						grenadeLauncher.renderer.enabled = true;
						grenadeLauncherOtherSide.renderer.enabled = false;
						grenadeSlideOtherSide.renderer.enabled = false;
						grenadeSlide.renderer.enabled = true;

						grenadeSightsOtherSide.renderer.enabled = false;
						grenadeSights.renderer.enabled = true;

					} else if (gripAttached)
					{
						grip.renderer.enabled = true;
						gripOtherSide.renderer.enabled = false;
					}
					
					
					if (!fixedStockAttached)
					{
						stockBase.renderer.enabled = true;
						stockBaseOtherSide.renderer.enabled = false;
					}
					
					if (scopeAttached)
					{
						scope.renderer.enabled = true;
						scopeOtherSide.renderer.enabled = false;
					}
					
					clipFull.renderer.enabled = true;
					
					var xPos = 0.07875f;
					var position = clipIndicator.transform.localScale;
					position.x = xPos;
					clipIndicator.transform.localScale = position;
					
					if (isTutorialOn)
						TutorialStep(tutorialGroup, tutorialStep);

					var yPos = 0;

					var rotation = mainCamera.transform.localEulerAngles;
					rotation.y = yPos;
					mainCamera.transform.localEulerAngles = rotation;
					viewDifferentOffset = 0;
					viewHeightJumpOffset = 0;
					yield return new WaitForSeconds(0.2f);
					
					movingToOtherSide = false;
					
					}
					
					
			}
		
		/// <summary>
		/// Opens or closes the tutorial overlay when the tutorial button is hit.
		/// </summary>
		public void CheckTutorial ()
		{
			if ( GUITutorialButton.guiTexture.HitTest(fingerPos) )
				ToggleTutorialObjects();
		}

		/// <summary>
		/// Opening the tutorial switches off slow motion, the silencer and zoom, and shows the
		/// group selector only when the grenade launcher is mounted; without it the rifle group is
		/// forced and switching groups is locked.
		/// </summary>
		public void ToggleTutorialObjects ()
		{
			if (!isTutorialOn)
			{
				canChangeTutorial = true;
				
				if (isSlowMo)
					SlowMo();
				
				GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
					
				isTutorialOn = true;
				tutorialText.guiTexture.enabled = true;
				
				// if a vanishing grenade is attached, enable selection panel
				if (grenadeAttached) {
					tutorialTextSelection.guiTexture.enabled = true;
					canChangeTutorial = true;
				}
				else {
					tutorialTextSelection.guiTexture.enabled = false;
					tutorialGroup = 1;
					canChangeTutorial = false;
				}
					
				
				// turn off silencer if on
				if (silenced)
					ToggleSilencer();
				
				if (zoomedIn)
					StartCoroutine(Zoom());
					
				// The arrow animates only on step 1 of either group or on grenade step 3, and the
				// flags keep a second AnimateArrow from starting beside a running one.
				if (tutorialGroup == 1) {
					if (tutorialStep == 1 && !arrowAnimating) StartCoroutine (AnimateArrow ());
				} else if (tutorialStep == 1){
					if (!arrowAnimating) StartCoroutine (AnimateArrow ());
				} else {
					if (tutorialStep == 3 && !arrow2Animating) StartCoroutine (AnimateArrow ());
				}
				
				
				if (tutorialGroup == 1)
					Tutorial556();
					
				else
					TutorialGrenade();
				
				
			}
			else
			{
				// Closing hides the overlays, parks the arrow at x 0.34 in front view or 0.5 in
				// back view, and fades out the trigger or grenade marker if either is showing.
				isTutorialOn = false;
				tutorialText.guiTexture.enabled = false;
				tutorialTextSelection.guiTexture.enabled = false;
				TutorialArrow.guiTexture.enabled = false;
				
				if (viewNormal) {
					var yPos = 0.34f;
					var pos = TutorialArrow.transform.position;
					pos.x = yPos;
					TutorialArrow.transform.position = pos;
				} else {
					var yPos = 0.5f;
					var pos = TutorialArrow.transform.position;
					pos.x = yPos;
					TutorialArrow.transform.position = pos;
				}
				
				
				
				GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
				
				if (TutorialTrigger.guiTexture.enabled) StartCoroutine (FadeOut (TutorialTrigger));
				if (tutorialGrenade.guiTexture.enabled) StartCoroutine (FadeOut (tutorialGrenade));
			}
		}
		
	
		
		
		/// <summary>
		/// Eases the arrow's x toward arrowDestination every 0.016 s for as long as the step it
		/// started in (1 or 3) stays current and the tutorial is on. The factor deltaTime times 4,
		/// divided by slowMoFactor, keeps the approach rate the same in slow motion; at 60 fps it
		/// covers about 6.7% of the remaining distance per tick.
		/// </summary>
		public IEnumerator AnimateArrow ()
		{
			TutorialArrow.guiTexture.enabled = true;
			Transform arrowTransform = TutorialArrow.transform;
			
			if (tutorialStep == 1) {
				arrowAnimating = true;
				while (tutorialStep == 1 && isTutorialOn)
				{	
					var arrowX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, (Time.deltaTime * 4) / slowMoFactor);
					var xPos = arrowTransform.position;
					xPos.x = arrowX;
					arrowTransform.position = xPos;

					yield return new WaitForSeconds(0.016f);
				}
				arrowAnimating = false;
			}
			
			if (tutorialStep == 3) {
				arrow2Animating = true;
				while (tutorialStep == 3 && isTutorialOn)
				{	
					var arrowX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, (Time.deltaTime * 4) / slowMoFactor);
					var xPos = arrowTransform.position;
					xPos.x = arrowX;
					arrowTransform.position = xPos;

					yield return new WaitForSeconds(0.016f);
				}
				arrow2Animating = false;
			}
			
			
		}


		
		/// <summary>
		/// Switches to the rifle walkthrough when its tab is hit, unless group switching is locked.
		/// </summary>
		public void CheckTutorial556 ()
		{
			if ( GUIControlTutSelGun.guiTexture.HitTest(fingerPos) && canChangeTutorial)
				Tutorial556();
				
		}

		/// <summary>
		/// Jumps the rifle walkthrough to the step that matches the gun: anything chambered goes to
		/// step 3; with nothing chambered it goes to step 1 if the magazine has rounds and step 4
		/// if it is empty.
		/// </summary>
		public void Tutorial556 ()
		{
			tutorialGroup = 1;
			TutorialTrigger.guiTexture.enabled = false;
			tutorialGrenade.guiTexture.enabled = false;
			
			tutorialTextSelection.guiTexture.texture = tutorialSelection556;
			audio.PlayOneShot (menuSound2);
			
			// special case to shut off zoom mode (just to eliminate accidental hugeness)
			if (zoomedIn == true)
				StartCoroutine(Zoom());
			
			if (ammo == 0) 
					if (!chambered) {
						// go to step 4
						TutorialStep (1, 4);
					} else {
						// go to step 3
						TutorialStep (1, 3);
					}
			else
					if (!chambered) {
						// go to step 1
						TutorialStep (1, 1);
					} else {
						// go to step 3
						TutorialStep (1, 3);
					}
		}

		/// <summary>
		/// Switches to the grenade walkthrough when its tab is hit, unless group switching is
		/// locked.
		/// </summary>
		public void CheckTutorialGrenade ()
		{
			if ( GUIControlTutSelGrenade.guiTexture.HitTest(fingerPos) && canChangeTutorial)
				TutorialGrenade();
				
		}

		/// <summary>
		/// Jumps the grenade walkthrough to the step that matches the launcher: not chambered goes
		/// to step 1, or step 2 if the slide is fully open; chambered goes to step 3 while the
		/// slide is open and step 4 once it is closed. The arrow's height, position and facing are
		/// set for the view side first.
		/// </summary>
		public void TutorialGrenade ()
		{
			tutorialGroup = 2;
			TutorialTrigger.guiTexture.enabled = false;
			
			tutorialTextSelection.guiTexture.texture = tutorialSelectionGrenade;
			audio.PlayOneShot (menuSound1);
			
			// special case to shut off zoom mode (just to eliminate accidental hugeness)
			if (zoomedIn == true)
				StartCoroutine(Zoom());
			
			var yPos = 0.396f;
			var pos = TutorialArrow.transform.position;
			pos.y = yPos;
			TutorialArrow.transform.position = pos;
			
			if (viewNormal) {
			var xPos = 0.56f;
			var arrowPosition = TutorialArrow.transform.position;
			arrowPosition.x = xPos;
			TutorialArrow.transform.position = arrowPosition;
			
			var xScale = 0.05875f;
			var scale = TutorialArrow.transform.localScale;
			scale.x = xScale;
			TutorialArrow.transform.localScale = scale;
			
			} else {
			var xPos = 0.45f;
			var arrowPosition = TutorialArrow.transform.position;
			arrowPosition.x = xPos;
			TutorialArrow.transform.position = arrowPosition;
			
			var xScale = -0.05875f;
			var scale = TutorialArrow.transform.localScale;
			scale.x = xScale;
			TutorialArrow.transform.localScale = scale;
			
			}
				
			
			if (!grenadeChambered) 
					if (!grenadeSlideOpenFull) {
						// go to step 1
						TutorialStep (2, 1);
					} else {
						// go to step 2
						TutorialStep (2, 2);
					}
			else
					if (grenadeSlideOpen) {
						// go to step 3
						TutorialStep (2, 3);
					} else {
						// go to step 4
						TutorialStep (2, 4);
					}
		}
		
		/// <summary>
		/// Screen-region test in pixels: a press to the right of x 400 and above y 270 toggles the
		/// fire mode.
		/// </summary>
		public void CheckFireMode ()
		{
			if ( downX > 400 && downY > 270 )
				ToggleFireMode();
		}

		/// <summary>
		/// Advances fireMode 0 → 1 → 2 → 3 → 0 and turns the back-view selector to 90, 0, 90 and
		/// 180 degrees for modes 1, 2, 3 and 0; only the mirrored switch model is rotated here.
		/// </summary>
		public void ToggleFireMode ()
		{
			audio.PlayOneShot(menuSound1);
			int mode1Angle, mode2Angle, mode3Angle, mode0Angle;
			switch ( fireMode )
			{
				
				case 0:
					fireMode = 1;
					
					mode1Angle = 90;
					var position1 = fireModeSwitchOtherSide.transform.localEulerAngles;
					position1.z = mode1Angle;
					fireModeSwitchOtherSide.transform.localEulerAngles = position1;
					break;
				case 1:
					fireMode = 2;
					
					mode2Angle = 0;
					var position2 = fireModeSwitchOtherSide.transform.localEulerAngles;
					position2.z = mode2Angle;
					fireModeSwitchOtherSide.transform.localEulerAngles = position2;
					break;
				case 2:
					fireMode = 3;
					
					mode3Angle = 90;
					var position3 = fireModeSwitchOtherSide.transform.localEulerAngles;
					position3.z = mode3Angle;
					fireModeSwitchOtherSide.transform.localEulerAngles = position3;
					break;
				case 3:
					fireMode = 0;
					
					mode0Angle = 180;
					var position = fireModeSwitchOtherSide.transform.localEulerAngles;
					position.z = mode0Angle;
					fireModeSwitchOtherSide.transform.localEulerAngles = position;
					break;
				
			}
		}

		/// <summary>
		/// Outside the accessories panel the settings button opens settings when nothing is busy;
		/// inside it the settings tab sets backToSettings so ToggleSettings returns to the settings
		/// panel instead of closing.
		/// </summary>
		public void CheckSettings()
		{
			if (!isAccessoriesMenu) {
				if (GUISettingsButton.guiTexture.HitTest( fingerPos ) && !isSettingsMenu && !isBusy) 
					StartCoroutine(ToggleSettings());
			}
			else {
				if (GUIControlSettingsTab.guiTexture.HitTest(fingerPos)) 
				{
					backToSettings = true;
					StartCoroutine(ToggleSettings());
				}
			}
		}

		/// <summary>
		/// Opens, closes or switches the menus. With a menu open: accessories without
		/// backToSettings closes everything and shows the side-swap button; accessories with
		/// backToSettings returns to the settings panel; the settings panel alone closes. With no
		/// menu open it opens the settings panel. isBusy stays set until the next frame.
		/// </summary>
		public IEnumerator ToggleSettings ()
		{	
				isBusy = true;
				// if settings was turned on, turn it off
				if ( isSettingsMenu ) 
				{
					if (isAccessoriesMenu && !backToSettings) { // i.e. accessories was turned on, but settings not, then turn accessories off
						
						audio.PlayOneShot ( menuSound1 );
						isSettingsMenu = false;
						isAccessoriesMenu = false;
						
						accessoriesMenuGUI.guiTexture.enabled = false;
					
						scopeAttachedGUI.guiTexture.enabled = false;
						silencerAttachedGUI.guiTexture.enabled = false;
						handleAttachedGUI.guiTexture.enabled = false;
						stockAttachedGUI.guiTexture.enabled = false;
						gripAttachedGUI.guiTexture.enabled = false;
						grenadeAttachedGUI.guiTexture.enabled = false;
						nightVisionAttachedGUI.guiTexture.enabled = false;
						
						accessoriesBackButton.guiTexture.enabled = false;				
						railOptions.guiTexture.enabled = false;
						topRailActive = false;
							
						midRailActive = false;
						botRailActive = false;
						// turn off settings
						isSettingsMenu = false;
						GUISettingsButton.guiTexture.texture = settingsButtonInactiveGUI;
						settingsMenuGUI.guiTexture.enabled = false;
						slowMoGUI.guiTexture.enabled = false;
						unlimitedAmmoGUI.guiTexture.enabled = false;
						thumbstickControlGUI.guiTexture.enabled = false;
						
						otherSideGUI.guiTexture.enabled = true;
						topMenuGUI.guiTexture.enabled = false;
						
					}
					
					else
						if (isAccessoriesMenu && backToSettings) { // accessories turned on, back to settings turned on, switch back
						
						audio.PlayOneShot ( menuSound2 );
						isSettingsMenu = true;
						isAccessoriesMenu = false;
	
						scopeAttachedGUI.guiTexture.enabled = false;
						silencerAttachedGUI.guiTexture.enabled = false;
						handleAttachedGUI.guiTexture.enabled = false;
						stockAttachedGUI.guiTexture.enabled = false;
						gripAttachedGUI.guiTexture.enabled = false;
						nightVisionAttachedGUI.guiTexture.enabled = false;
						accessoriesBackButton.guiTexture.enabled = false;
						grenadeAttachedGUI.guiTexture.enabled = false;
						railOptions.guiTexture.enabled = false;
						topRailActive = false;
							
						midRailActive = false;
						botRailActive = false;

						GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
						settingsMenuGUI.guiTexture.enabled = true;
						accessoriesMenuGUI.guiTexture.enabled = false;
						slowMoGUI.guiTexture.enabled = true;
						unlimitedAmmoGUI.guiTexture.enabled = true;
						thumbstickControlGUI.guiTexture.enabled = true;
						otherSideGUI.guiTexture.enabled = false;
						topMenuGUI.guiTexture.enabled = true;
						backToSettings = false;
						
						// Opening the settings panel closes the tutorial overlay.
						if (isTutorialOn)
						ToggleTutorialObjects();
					}
					else {
						audio.PlayOneShot ( menuSound1 );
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
					audio.PlayOneShot ( menuSound2 );
					isSettingsMenu = true;
					isAccessoriesMenu = false;

					scopeAttachedGUI.guiTexture.enabled = false;
					silencerAttachedGUI.guiTexture.enabled = false;
					handleAttachedGUI.guiTexture.enabled = false;
					stockAttachedGUI.guiTexture.enabled = false;
					gripAttachedGUI.guiTexture.enabled = false;
					nightVisionAttachedGUI.guiTexture.enabled = false;
					grenadeAttachedGUI.guiTexture.enabled = false;
					accessoriesBackButton.guiTexture.enabled = false;
					railOptions.guiTexture.enabled = false;
					topRailActive = false;
							
					midRailActive = false;
					botRailActive = false;
					
					GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
					settingsMenuGUI.guiTexture.enabled = true;
					accessoriesMenuGUI.guiTexture.enabled = false;
					slowMoGUI.guiTexture.enabled = true;
					unlimitedAmmoGUI.guiTexture.enabled = true;
					thumbstickControlGUI.guiTexture.enabled = true;
					otherSideGUI.guiTexture.enabled = false;
					topMenuGUI.guiTexture.enabled = true;
					
					if (isTutorialOn)
						ToggleTutorialObjects();
				}
				
				yield return null;
				isBusy = false;
		}

		/// <summary>
		/// &amp;&amp; binds tighter than ||, so this reads as (a tap outside the settings panel
		/// while settings are open and not on the select-gun button) or (a tap on the close
		/// control).
		/// </summary>
		public void CheckCloseSettings ()
		{
			if ( !settingsMenuGUI.guiTexture.HitTest( fingerPos ) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos)
				|| GUIControlCloseMenu.guiTexture.HitTest( fingerPos ) )
				
				StartCoroutine(ToggleSettings());
		}

		/// <summary>
		/// A press inside the AutoFireHold window, 0.11 s after a release, keeps the old
		/// currentTapReference; it no longer matches the bumped counter, so the tap fires once but
		/// no automatic burst follows.
		/// </summary>
		public void CheckFireButton ()
		{
			if ( GUIFireButton.guiTexture.HitTest(fingerPos) )
			{
				if (!autoFireHold)
					currentTapReference = triggerTapReference;
					
				triggerHeldDown = true;
				
				if (!isBusy && !isFiring)
					FireFromButton();
					
				GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
				
				
	
			}
		}
		
		/// <summary>
		/// Marks the 0.11 s (scaled time) after a release during which a new trigger press does not
		/// restart automatic fire.
		/// </summary>
		public IEnumerator AutoFireHold ()
		{
			autoFireHold = true;
			yield return new WaitForSeconds(0.11f);
			autoFireHold = false;
			
		}
		
		/// <summary>
		/// Shows the safety texture on the selection panel for 0.75 s real time, then puts back the
		/// current group's selection texture.
		/// </summary>
		public IEnumerator FlashHelp ()
		{	
			tutorialTextSelection.guiTexture.texture = safetyOn;
			yield return new WaitForSeconds(0.75f * slowMoFactor);
			if (tutorialGroup == 1)
				tutorialTextSelection.guiTexture.texture = tutorialSelection556;
			else
				tutorialTextSelection.guiTexture.texture = tutorialSelectionGrenade;
		}
		

		/// <summary>
		/// Fires only with a round chambered and nothing busy; safe mode (2) flashes the safety
		/// hint instead. The magazine feeds the next round after each shot. Example: racked from a
		/// full magazine (chambered, ammo 29), the next 29 shots empty the magazine while the
		/// chamber stays loaded, and the 30th shot, taken at ammo 0, leaves the chamber empty.
		/// Automatic mode also schedules the next shot and holds isFiring for 0.2 s.
		/// </summary>
		public void FireFromButton ()
		{
			if ( !isBusy  )
				
				if ( chambered )
					
					{
						if ( fireMode != 2 )
							// fire gun
							FireGun();
						
						else
							{
								// show safety on
								StartCoroutine(FlashHelp());
								return;
							}

						if ( fireMode == 0 )
							StartCoroutine(ConstantFireTimer());
						
						if ( ammo == 0 )
							chambered = false;
						if ( ammo > 0 )
						{	
							ammo--;
							UpdateClip ();
							
						}
						
						if (unlimitedAmmo && needsBump) {
							chambered = false;
						}
						
						if ( fireMode == 0 )
							StartCoroutine(triggerHold());
						

					}

					else

						
						audio.PlayOneShot ( emptyClick );
		}

		/// <summary>
		/// Waits 0.085 s of scaled time, so slow motion slows the cyclic rate, then continues the
		/// burst only if no release has happened since it began.
		/// </summary>
		public IEnumerator ConstantFireTimer ()
		{
			yield return new WaitForSeconds(0.085f);
			if ( triggerTapReference == currentTapReference )
				CheckAutoFire();
		}

		/// <summary>
		/// Fires the next automatic round while the trigger is still down and reschedules itself,
		/// with the same feed rules as FireFromButton; an empty chamber ends the chain with a
		/// click.
		/// </summary>
		public void CheckAutoFire ()
		{
			if ( triggerHeldDown )
				
				
					if ( chambered )
					{
						FireGun();
						StartCoroutine(ConstantFireTimer());
						if ( ammo == 0 )
							chambered = false;
						if ( ammo > 0 )
						{	
							ammo--;
							UpdateClip ();
						}
						if (unlimitedAmmo && needsBump) {
							chambered = false;
						}
					}
					else
						audio.PlayOneShot ( emptyClick );
		}
		
		/// <summary>
		/// The reload control runs a full Reload, or Bump when needsBump is set. The grenade reload
		/// control needs the launcher mounted and on screen, its slide fully open, nothing
		/// chambered and no load already running.
		/// </summary>
		public void CheckReloadButton ()
		{
			
			
			if ( GUIControlReload.guiTexture.HitTest(fingerPos) )
				if (!needsBump) {
					cameraControlScript.SetNavigate ( false );
					StartCoroutine(Reload ());
				}
				else {
					needsBump = false;
					StartCoroutine(Bump ());
				}
				
			if ( GUIControlReloadGrenade.guiTexture.HitTest(fingerPos) && grenadeSlideOpenFull && !grenadeLoadingAuto && !grenadeChambered && grenadeAttached && grenadeOnScreen)
				StartCoroutine(ReloadGrenade());
				
			
			
			
		}

		/// <summary>
		/// Magazine swap, skipped entirely while isBusy or isFiring. The ClipOut step is left out
		/// when a replacement magazine is already on screen. ammo is 0 during the animation and 30
		/// afterward, and the chamber is untouched, so the rifle tutorial goes to step 1 or 3 by
		/// chamber state.
		/// </summary>
		public IEnumerator Reload ()
		{
			// to prevent needing a bump, while grabbing ammo
			gettingAmmo = true;
			
			if ( !isBusy && !isFiring )
			{
				
				isBusy = true;
				ammo = 0;
				if ( newAmmoOnScreen ) {
					
				} else {
				gunBody.animation.Rewind("ClipOut");
				gunBody.animation.Play("ClipOut");
				audio.PlayOneShot ( reload1 );
				yield return new WaitForSeconds(0.85f);
				}
				
				magazineBullet.renderer.enabled = true;
				
				gunBody.animation.Rewind("ClipIn");
				gunBody.animation.Play("ClipIn");
				yield return new WaitForSeconds(0.3f);

				audio.PlayOneShot ( reload2 );
				
				newAmmoOnScreen = false;
				ammoOnscreen = true;
				ammoNeedsGuiding = false;
				newAmmoTouchedOnce = false;
				ammoAttached = true;
				clipFull.active = true;
				isBusy = false;
				
				
				
				ammo = 30;
				magazineBullet.renderer.enabled = true;
				UpdateClip ();
 							 	
 				if (tutorialGroup == 1)
					if (!chambered) 
						TutorialStep (1, 1);
					else 
						TutorialStep (1, 3);
				
			}
			gettingAmmo = false;
		}

	
		

		/// <summary>
		/// Plays the load animation on the visible grenade copy, the load sound at 0.95 s and marks
		/// the grenade chambered 0.3 s later; grenadeLoadingAuto blocks view swaps and repeat loads
		/// until then.
		/// </summary>
		public IEnumerator ReloadGrenade ()
		{ 
			grenadeLoadingAuto = true;
			if (isTutorialOn && tutorialGrenade.guiTexture.enabled) StartCoroutine(FadeOut(tutorialGrenade));
			
			if (viewNormal) {
				grenade.renderer.enabled = true;
				grenade.animation.Play ( "LoadAuto" );
				yield return new WaitForSeconds(0.95f);
				audio.PlayOneShot ( grenadeLoadSound );
				yield return new WaitForSeconds(0.3f);
			}
			else {
				grenadeReverse.renderer.enabled = true;
				grenadeReverse.animation.Play ( "LoadAuto" );
				yield return new WaitForSeconds(0.95f);
				audio.PlayOneShot ( grenadeLoadSound );
				yield return new WaitForSeconds(0.3f);
			}

			
			if (tutorialGroup == 2)
				TutorialStep (2, 3);
			grenadeLoadingAuto = false;
			grenadeChambered = true;
		}

		/// <summary>
		/// Brings a replacement magazine on screen after the old one is lost: sound, clip indicator
		/// shown, 0.8 s, the ClipAppear animation, then 0.5 s before newAmmoOnScreen lets it be
		/// dragged and seated.
		/// </summary>
		public IEnumerator GetNewAmmo ()
		{
			gettingAmmo = true;
			audio.PlayOneShot(reload3);
			clipIndicator.guiTexture.enabled = true;
			yield return new WaitForSeconds(0.8f);
			magazineBullet.renderer.enabled = true;
			gunBody.animation.Play ( "ClipAppear" );
			yield return new WaitForSeconds(0.5f);
			newAmmoOnScreen = true;
			ammoNeedsGuiding = true;
			gettingAmmo = false;
		}
		
		/// <summary>
		/// Refills the magazine to 30 and plays the bump animation, using the top-lock variant
		/// while topLock is set.
		/// </summary>
		public IEnumerator Bump ()
		{
			ammo = 30;
			UpdateClip ();
			audio.PlayOneShot(reload3);
			if (!topLock) {
				gunBody.animation.Rewind("Bump");
				gunBody.animation.Play ( "Bump" );
			}
			else {
				gunBody.animation.Rewind("BumpToplock");
				gunBody.animation.Play ( "BumpToplock" );
			}
			yield return new WaitForSeconds(0.3f);
		}
		
		/// <summary>
		/// Casts a ray up to 5 units from the press and acts on the name of the collider hit; the
		/// whole check is skipped while isFiring. A single ray hits one collider, so at most one
		/// branch applies per press.
		/// </summary>
		public IEnumerator CheckColliders ()
		{
			
			if ( !isFiring ) {
				// Finger actionl logic
			
				var ray = Camera.main.ScreenPointToRay ( Input.mousePosition );	
				RaycastHit hit = new RaycastHit(); 
				
				if ( Physics.Raycast( ray , out hit, 5 ) ) {
					
					var objecthit = hit.transform;
					
					// Manual return from the grenade camera: the same reset as the end of
					// FollowGrenade, with manualExplosionReturn telling FollowGrenade not to run
					// its own.
					if (hit.collider.name == "ReturnCameraControl") {
						manualExplosionReturn = true;
						followingGrenade = false;
						cameraControlScript.followingGrenade = false;
						grenadeFollowOffset = 0;
						smoothing = 25;
						yield return new WaitForSeconds(0.5f);
						yield return new WaitForSeconds(0.4f);
						grenadeOnScreen = true;
 						firingGrenade = false;
 						canChangeTutorial = true;
					}
					
					// The grenade fires only from a mounted, chambered launcher whose slide is
					// fully closed; the slide's collider is switched off for 0.2 s around the
					// shot.
					if (hit.collider.name == "GrenadeTriggerControl" && grenadeAttached && grenadeChambered && grenadeSlideClosedFull) {
						firingGrenade = true;
						grenadeOnScreen = false;
 						StartCoroutine(DisableGrenadeSlide());
 						FireGrenade();
 					}
 					
					if (hit.collider.name == "SelectorSwitchControl") {
						
						ToggleFireMode ();
					}
					
					// The torch switch only works in front view; turning the torch off puts the
					// plain suppressor back if the silencer is fitted.
					if (hit.collider.name == "TorchTriggerControl" && viewNormal && torchAttached) {
						
						// toggle off torch and return to regular suppressor
						if (torchOn) {
						torchOn = false;
						
						audio.PlayOneShot (menuSound1);
						torchGlow.renderer.enabled = false;
						torchGlowOtherSide.renderer.enabled = false;
						
						if (silenced) 
						{
							silencerLight.renderer.enabled = false;
							suppressor.renderer.enabled = true;
						}
						
						
						}
						// toggle on torch
						else {
						torchOn = true;
						
						audio.PlayOneShot (menuSound2);
						torchGlow.renderer.enabled = true;
						
						
						}
					}
					// Toggles the laser beam on the visible side with its own on and off sounds.
					if (hit.collider.name == "LaserTriggerControl" && laserAttached) {
						if (laserBeamOn) {
							laserBeamOn = false;
							
							audio.PlayOneShot (laserBeamOffSound);
							if ( viewNormal )
								laserBeam.renderer.enabled = false;
							else
								laserBeamOtherSide.renderer.enabled = false;
								
						} else {
							laserBeamOn = true;
							
							audio.PlayOneShot (laserBeamOnSound);
							if ( viewNormal )
								laserBeam.renderer.enabled = true;
							else
								laserBeamOtherSide.renderer.enabled = true;
								
									
						}
						
					}
					// The on-model trigger repeats FireFromButton's logic with two differences:
					// safe mode exits without the safety hint, and non-automatic modes hold
					// isFiring for 0.08 s through SlowTriggerHold.
					if (hit.collider.name == "TriggerControl" ) {
						
						
						triggerHeldDown = true;
						cameraControlScript.SetNavigate ( false );
						if ( !autoFireHold )
							currentTapReference = triggerTapReference;
							
							if ( !isBusy )
								
								if ( chambered )
									
									{
										
										if ( fireMode != 2 )
											// fire gun
											FireGun();
										else
											yield break;
										
										
										
										if ( fireMode == 0 )
											StartCoroutine(ConstantFireTimer());
										
										if ( ammo == 0 )
											chambered = false;
										if ( ammo > 0 )
										{	
											ammo--;
											UpdateClip ();
											
										}
										if (unlimitedAmmo && needsBump) {
											chambered = false;
										}
										
										if ( fireMode == 0 )
											StartCoroutine(triggerHold());
										else
											StartCoroutine(SlowTriggerHold());
										
									}
									
									else
									
									
									audio.PlayOneShot ( emptyClick );
						
					}
				}
			}
		}
		
		
		/// <summary>
		/// Switches the grenade slide's collider off for 0.2 s scaled time, then back on.
		/// </summary>
		public IEnumerator DisableGrenadeSlide ()
		{
			grenadeSlideControlCollider.active = false;
			yield return new WaitForSeconds(0.2f);
			grenadeSlideControlCollider.active = true;
		}
		
		/// <summary>
		/// Plays the dust-cover flutter after a shot. From the closed state (coverUp) it marks the
		/// cover down and flashes frame 3; from down it flashes frame 2; both then run frames 3, 2,
		/// 1, 0 at 0.033 s real time each and end showing coverDown.
		/// </summary>
		public IEnumerator CoverBounce ()
		{
			if (!coverIsDown) {
				coverIsDown = true;
				
				coverUp.renderer.enabled = false;
				
				coverFrames[3].renderer.enabled = true;
				yield return new WaitForSeconds(0.033f * slowMoFactor);
				coverFrames[3].renderer.enabled = false;
				
			} else {
				
				coverDown.renderer.enabled = false;
				
				coverFrames[2].renderer.enabled = true;
				yield return new WaitForSeconds(0.033f * slowMoFactor);
				coverFrames[2].renderer.enabled = false;
			}
			
			coverFrames[3].renderer.enabled = true;
			yield return new WaitForSeconds(0.033f * slowMoFactor);
			coverFrames[3].renderer.enabled = false;
			
			coverFrames[2].renderer.enabled = true;
			yield return new WaitForSeconds(0.033f * slowMoFactor);
			coverFrames[2].renderer.enabled = false;
			
			coverFrames[1].renderer.enabled = true;
			yield return new WaitForSeconds(0.033f * slowMoFactor);
			coverFrames[1].renderer.enabled = false;

			coverFrames[0].renderer.enabled = true;
			yield return new WaitForSeconds(0.033f * slowMoFactor);
			coverFrames[0].renderer.enabled = false;

			coverDown.renderer.enabled = true;
			
		}
		
		
		
		/// <summary>
		/// Visual and audio side of one shot; ammo and chamber bookkeeping stay with the callers. A
		/// shot taken at ammo 0 is the chambered last round, so the rifle tutorial moves to step 4,
		/// and the first shot after step 3 fades out the trigger marker.
		/// </summary>
		public void FireGun ()
		{	
				
				if (ammo == 0 && tutorialGroup == 1)
					TutorialStep (1,4);
					
				if (!firstBulletFired)
				{
					firstBulletFired = true;
					if (TutorialTrigger.guiTexture.enabled && tutorialGroup == 1) StartCoroutine (FadeOut (TutorialTrigger));
					
				}
				
				
				
				gunBody.animation.Rewind("Fire");
				gunBody.animation.Play("Fire");
				
				StartCoroutine(EjectShell());
				if (viewNormal)
					StartCoroutine(CoverBounce());
				
				Flash ();
		}
		
		/// <summary>
		/// Launches the grenade on the visible side: the loaded grenade is swapped for the
		/// projectile, Fire plays, grenadeChambered is cleared and FollowGrenade takes over the
		/// camera.
		/// </summary>
		public void FireGrenade ()
		{
			canChangeTutorial = false;
			manualExplosionReturn = false;
			TutorialTrigger.guiTexture.enabled = false;
			if (viewNormal) {
				grenade.renderer.enabled = false;
				grenadeProjectile.renderer.enabled = true;
				grenade.animation.Play ( "Fire" );
				audio.PlayOneShot ( grenadeFireSound );
				grenadeChambered = false;
				
				StartCoroutine(FollowGrenade());
			}
			else
			{
				grenadeReverse.renderer.enabled = false;
				grenadeProjectileReverse.renderer.enabled = true;
				grenadeReverse.animation.Play ( "Fire" );
				audio.PlayOneShot ( grenadeFireSound );
				grenadeChambered = false;
				
				StartCoroutine(FollowGrenade());
			}
		}

		/// <summary>
		/// Shifts the camera target 4.5 along x with a slow smoothing of 3, explodes the grenade
		/// after 0.6 s, and after another 1.5 s returns the camera unless a manual return already
		/// did. All waits here are in scaled time.
		/// </summary>
		public IEnumerator FollowGrenade ()
		{
			followingGrenade = true;
			cameraControlScript.followingGrenade = true;
			
			grenadeFollowOffset = 4.5f;
			smoothing = 3;
			yield return new WaitForSeconds(0.6f);
			grenade.renderer.enabled = false;
			grenadeReverse.renderer.enabled = false;
			
			StartCoroutine(ExplodeGrenade());
			yield return new WaitForSeconds(1.5f);
			
			// second boolean to prevent two exits happening at once on manual explosion return (caused wild camera movements)
			if (!manualExplosionReturn) {
				followingGrenade = false;
				cameraControlScript.followingGrenade = false;
				grenadeFollowOffset = 0;
				smoothing = 25;
				yield return new WaitForSeconds(0.5f);
				yield return new WaitForSeconds(0.4f);
				grenadeOnScreen = true;
				firingGrenade = false;
				canChangeTutorial = true;
			}
		}
		
		/// <summary>
		/// Two-step flash: scale 1.4 for 0.033 s, then 2 for 0.033 s, then hidden.
		/// </summary>
		public IEnumerator GrenadeFlash ()
		{
			flash.renderer.enabled = true;
			flash.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
			yield return new WaitForSeconds(0.033f);
			flash.transform.localScale = new Vector3(2, 2, 2);
			yield return new WaitForSeconds(0.033f);
			flash.renderer.enabled = false;
		}

		/// <summary>
		/// Plays the blast, emits 9 particles and hides both projectile copies; during the grenade
		/// walkthrough the step text is hidden for 2.25 s real time before the walkthrough restarts
		/// at step 1.
		/// </summary>
		public IEnumerator ExplodeGrenade ()
		{
			
			audio.PlayOneShot (grenadeExplodeSound);
			explosion.particleEmitter.Emit (9);
			
			grenadeProjectile.renderer.enabled = false;
			grenadeProjectileReverse.renderer.enabled = false;
			
			if (tutorialGroup == 2 && isTutorialOn) {
				tutorialText.guiTexture.enabled = false;
				yield return new WaitForSeconds(2.25f * slowMoFactor);
				TutorialStep (2, 1);
			} 
			
		}

		/// <summary>
		/// Takes the next of eight pooled shells, restarts its Eject animation, spins its sprite at
		/// a randomly chosen speed, advances the pool index, and after the wait plays the landing
		/// sound on the next AudioSource in shellSoundMaker so overlapping sounds do not cut each
		/// other off.
		/// </summary>
		public IEnumerator EjectShell ()
		{
			
			GameObject ejectedShell = null;
			
			switch (ejectShellReference) {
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
			ejectedShell.animation.Play ( "Eject" );
			
			// Random.Range with int arguments excludes the upper bound, so this is 0 or 1 with
			// equal chance.
			var randomShellSpeed = Random.Range(0,2);
			
			if (randomShellSpeed == 0)
				StartCoroutine(ShellSpinSlow(ejectedShell));
			else
				StartCoroutine(ShellSpinFast(ejectedShell));
				
			
			float waitTime = 0.6f + ejectShellReference/10;
			
			// ensure that ejection variable is either 1,2,3,4,5,6,7,8
			ejectShellReference = ejectShellReference % 8;
			// Example: index 3 becomes 3 % 8 + 1 = 4, and index 8 becomes 0 + 1 = 1. The index is
			// advanced before the wait, so a shot fired during the wait takes the next shell.
			ejectShellReference += 1 ;
			
			
			yield return new WaitForSeconds(waitTime);
			shellSoundMaker[shellSoundEmitter].Stop();
 			shellSoundMaker[shellSoundEmitter].Play();
	
 		shellSoundEmitter += 1;
 		if (shellSoundEmitter == shellSoundMaker.Length) shellSoundEmitter = 0;
			
		}
		
		/// <summary>
		/// Steps the shell's texture offset over a sprite sheet: x moves 0.125 per column for
		/// columns 1 to 7, y steps 0.0625 through eight rows split over two loops, giving 56 frames
		/// of animationFrameTime each.
		/// </summary>
		public IEnumerator ShellSpinSlow (GameObject shell)
		{
			
			yield return new WaitForSeconds(0.02f);
			for (float i = 1; i < 8; i += 1) {
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i,0));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i,-0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i,-0.125f));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i,-0.1875f));
				yield return new WaitForSeconds(animationFrameTime);
			}
			for (float i = 1; i < 8; i += 1) {
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i,-0.25f));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i,-0.3125f));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i,-0.375f));
				yield return new WaitForSeconds(animationFrameTime);	
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i,-0.4375f));
				yield return new WaitForSeconds(animationFrameTime);
			}

		}
		
		/// <summary>
		/// Uses the same sheet but every other row (steps of 0.125): 28 frames per pass, run twice,
		/// so the same 56 frames as the slow spin while covering the rows twice.
		/// </summary>
		public IEnumerator ShellSpinFast (GameObject shell)
		{
			int spinPass = 0;
			
			while (spinPass < 2) {
				for (float i = 1; i < 8; i += 1) {
					shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i,0));
					yield return new WaitForSeconds(animationFrameTime);
					shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i,-0.125f));
					yield return new WaitForSeconds(animationFrameTime);
				}
				for (float i = 1; i < 8; i += 1) {
					shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i,-0.25f));
					yield return new WaitForSeconds(animationFrameTime);
					shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i,-0.375f));
					yield return new WaitForSeconds(animationFrameTime);
				}
							spinPass += 1;
			}


		}
		
		
		
		
		
		/// <summary>
		/// Shows the magazine count on the clip indicator; a count outside 0 to 30 leaves the
		/// texture unchanged. At 0 the visible top round in the magazine is hidden, and with
		/// unlimited ammo a count of 1 is refilled to 30.
		/// </summary>
		public void UpdateClip ()
		{
			
			var ammoCount = ammo;
			switch ( ammoCount )
			{
				case 0:
					clipIndicator.guiTexture.texture = ammo0;
					magazineBullet.renderer.enabled = false;
					
					break;
				case 1:
					clipIndicator.guiTexture.texture = ammo1;
					if (unlimitedAmmo)
						ammo = 30;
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
		/// A silenced shot plays a one-shot sound. Otherwise the muzzle flash restarts at frame 0
		/// and the report plays on the next AudioSource of soundMaker in turn, so rapid fire does
		/// not cut off the previous shot.
		/// </summary>
		public void Flash () {
			if ( silenced ) 
					audio.PlayOneShot( silencedGunShot );
				
				else
				{	
					
					newMuzzleFlash.active = true;
					newMuzzleAnimationScript.animationIndex = 0;
					
					soundMaker[soundEmitter].Stop();
 					soundMaker[soundEmitter].Play();
	
 					soundEmitter += 1;
 					if (soundEmitter == soundMaker.Length) soundEmitter = 0;
				} 		
		}

		/// <summary>
		/// Racking with a round chambered throws that live round out: the cover opens first if it
		/// is closed, then a pooled bullet takes the same shared index and random spin as
		/// EjectShell, and the full-round sound plays after the wait.
		/// </summary>
		public IEnumerator EjectBullet()
		{	
			
			if (!coverIsDown) StartCoroutine(OpenCover());
			
			
			GameObject ejectedShell = null;
			
			switch (ejectShellReference) {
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
			ejectedShell.animation.Play ( "Eject" );
			
			var randomShellSpeed = Random.Range(0,2);
			
			if (randomShellSpeed == 0)
				StartCoroutine(ShellSpinSlow(ejectedShell));
			else
				StartCoroutine(ShellSpinFast(ejectedShell));
				
			
			float waitTime = 0.6f + ejectShellReference/10;
			// ensure that ejection variable is either 1,2,3,4,5,6,7,8
			ejectShellReference = ejectShellReference % 8;
			ejectShellReference += 1 ;
			
			
			yield return new WaitForSeconds(waitTime);
			audio.PlayOneShot ( shellFull );	
		}
		
		

			
		/// <summary>
		/// Holds isFiring for 0.2 s scaled time after an automatic shot.
		/// </summary>
		public IEnumerator triggerHold ()
		{
			isFiring = true;
			yield return new WaitForSeconds(0.2f);
			isFiring = false;
		}
		
		/// <summary>
		/// Holds isFiring for 0.08 s scaled time after an on-model single shot.
		/// </summary>
		public IEnumerator SlowTriggerHold ()
		{
			isFiring = true;
			yield return new WaitForSeconds(0.08f);
			isFiring = false;
		}
		
		
		
		public void CheckSlide()
		{
		
		}
		
		public void ToggleFilteredTexture ()
		{
		
		}
		
		/// <summary>
		/// Runs frames 4 to 0 at 0.033 s real time each, plays the open sound, adds a small bounce
		/// through frames 1 and 0 when coverWillBounce is set, and ends showing coverDown with
		/// coverIsDown true.
		/// </summary>
		public IEnumerator OpenCover()
	
	{
		
		coverMoving = true;
		
		coverUp.renderer.enabled = false;
		
		coverFrames[4].renderer.enabled = true;
		yield return new WaitForSeconds(0.033f * slowMoFactor);
		coverFrames[4].renderer.enabled = false;
		
		coverFrames[3].renderer.enabled = true;
		yield return new WaitForSeconds(0.033f * slowMoFactor);
		coverFrames[3].renderer.enabled = false;
		
		coverFrames[2].renderer.enabled = true;
		yield return new WaitForSeconds(0.033f * slowMoFactor);
		coverFrames[2].renderer.enabled = false;
		
		coverFrames[1].renderer.enabled = true;
		yield return new WaitForSeconds(0.033f * slowMoFactor);
		coverFrames[1].renderer.enabled = false;
		
		coverFrames[0].renderer.enabled = true;
	 	yield return new WaitForSeconds(0.033f * slowMoFactor);
		coverFrames[0].renderer.enabled = false;
		
		audio.PlayOneShot(coverOpenSound);
		
		if (coverWillBounce) {
			coverFrames[1].renderer.enabled = true;
			yield return new WaitForSeconds(0.033f * slowMoFactor);
			coverFrames[1].renderer.enabled = false;
			
			coverFrames[0].renderer.enabled = true;
			yield return new WaitForSeconds(0.033f * slowMoFactor);
			coverFrames[0].renderer.enabled = false;
			}
		
		coverDown.renderer.enabled = true;
		
		coverIsDown = true;
		coverMoving = false;
	}
	
	/// <summary>
	/// Runs frames 0 to 4 at 0.033 s real time each, shows coverUp, plays the close sound and sets
	/// coverIsDown false.
	/// </summary>
	public IEnumerator CloseCover()
	
	{
		
		coverMoving = true;
		
		coverDown.renderer.enabled = false;
		
		coverFrames[0].renderer.enabled = true;
		yield return new WaitForSeconds(0.033f * slowMoFactor);
		coverFrames[0].renderer.enabled = false;
		
		coverFrames[1].renderer.enabled = true;
		yield return new WaitForSeconds(0.033f * slowMoFactor);
		coverFrames[1].renderer.enabled = false;
		
		coverFrames[2].renderer.enabled = true;
		yield return new WaitForSeconds(0.033f * slowMoFactor);
		coverFrames[2].renderer.enabled = false;
		
		coverFrames[3].renderer.enabled = true;
		yield return new WaitForSeconds(0.033f * slowMoFactor);
		coverFrames[3].renderer.enabled = false;
		
		coverFrames[4].renderer.enabled = true;
	 	yield return new WaitForSeconds(0.033f * slowMoFactor);
		coverFrames[4].renderer.enabled = false;
		
		coverUp.renderer.enabled = true;
		audio.PlayOneShot(coverCloseSound);
		
		coverIsDown = false;
		coverMoving = false;
	}
	
	/// <summary>
	/// Called every frame while a finger is held: casts from the touch into the scene and drives
	/// whichever drag control the ray hits.
	/// </summary>
	public void SlideTouch () {
    	
    	
    	
    	
    	Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
    	RaycastHit hit = new RaycastHit();
    		
    	if (Physics.Raycast(ray, out hit, 5)) {
    	
    		
    			if (hit.collider.name == "SlideControl") {
    				
    				cameraControlScript.SetNavigate ( false );
    				
    				// The first frame of a drag records where it began, and each later frame
    				// measures from there. Example: with rest x r and the finger 0.03 to the left
    				// of its start, slideCalc is r - 0.03.
    				if (!slideOffsetCalc) {
    					slideOffset = hit.point.x;
    					slideTouchPosition = hit.point;
    					slideOffsetCalc = true;
    				}
    				
    				
    				slideCalc = slideReturnPosition + hit.point.x - slideOffset ;
    				
    				// The slide only moves between its -0.177 stop and its rest x; reaching the
    				// rack point is handled in Update.
    				if (slideCalc > -0.177f && slideCalc < slideReturnPosition)
    				{
    					var slidePosition = slide.transform.position;
    					slidePosition.x = slideCalc;
    					slide.transform.position = slidePosition;
    				}
    				
    				userSliding = true;
    				
    				
    				
    				// A vertical stroke of more than 0.025 on the slide moves the dust cover:
    				// upward closes it, downward opens it, and only when no cover animation is
    				// running.
    				if (hit.point.y > (slideTouchPosition.y + 0.025f) && coverIsDown && !coverMoving)
    					StartCoroutine(CloseCover());
    				
    				if (hit.point.y < (slideTouchPosition.y - 0.025f) && !coverIsDown && !coverMoving)
    					StartCoroutine(OpenCover());
    					
    					
    					
    					
    			}
    			
    			// touch control for magazine
    			if (hit.collider.name == "MagazineControl" || ammoControlTouched) {
    					// Once a magazine drag starts, ammoControlTouched keeps it going even if
    					// the ray hits another collider; the other controls are switched off and
    					// the magazine's box grows to 0.3 so the finger stays on it.
    					if (!movingToOtherSide && !zooming) 
    						{
    						
    						if (!ammoControlTouched) {
    					
    							ammoControlTouched = true;
    							ammoControlOriginalPosition = hit.point.y;
    							ammoControlOriginalPositionX = hit.point.x;
    							otherColliders.SetActiveRecursively(false);
    							newAmmoReturnPosition = ammoTransform.localPosition;
    							if (newAmmoOnScreen)
    								newAmmoTouchedOnce = true;
    							magazineBoxCollider.size = new Vector3(0.3f, 0.3f, 0.05f);
    						}
    						
    						ammoControlCurrentPosition = hit.point.y;
    						ammoControlCurrentPositionX = hit.point.x;
    						
    						
    						// Finger movement is scaled by 10, with x inverted; a finger 0.03
    						// below its start gives an offset of -0.3.
    						ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10;
    						ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX) * -10;
    						
    						// move model
    						if (ammoAttached) {
    							if (ammoControlOffset <= 0)
    							{
    								var ammoPosition = ammoTransform.localPosition;
    								ammoPosition.y = ammoCrateReturnPosition + ammoControlOffset;
    								ammoTransform.localPosition = ammoPosition;
    							}
    							// In that example -0.3 is past -0.25, so the magazine comes off
    							// and ammo becomes 0 while any chambered round stays.
    							if (ammoControlOffset < -0.25f && ammoAttached) {
    								ammoAttached = false;
    								ammo = 0;
    								audio.PlayOneShot ( reload1 );
    								
    							}
    						}
    							
    						else { // ammo is detached from gun
    							// A detached magazine still on screen follows the finger
    							// vertically from its seated height.
    							if (ammoOnscreen)
    							{
    								var ammoPosition = ammoTransform.localPosition;
    								ammoPosition.y = ammoCrateReturnPosition + ammoControlOffset;
    								ammoTransform.localPosition = ammoPosition;
    							}
    							// this refers to an ammo that has just been ejected and is coming back in
    							if (newAmmoOnScreen) {
    								// A replacement magazine follows the finger on both axes from
    								// where it was grabbed and tilts by (x - 0.3) × 10 degrees.
    								ammoTransform.localPosition = newAmmoReturnPosition + new Vector3(ammoControlOffsetX, ammoControlOffset, 0);
    								
    								var tilt = (ammoTransform.localPosition.x - 0.3f) * 10;
    								var rotation = ammoTransform.localEulerAngles;
									rotation.z = tilt;
									ammoTransform.localEulerAngles = rotation;
    								
    								var pos = ammoTransform.localPosition;
    								
    								
    								// guide ammo in
    								if ( pos.x > -2.14f && pos.x < -1.6f && pos.y < -0.2f && pos.y > -1.2f && !ammoAttached) {
    									// Bringing it into the local window x -2.14 to -1.6, y
    									// -1.2 to -0.2 seats it: full ammo, flags reset, and the
    									// tutorial goes to step 3 or 1 by chamber state.
    									audio.PlayOneShot ( reload2 );
    									gunBody.animation.Play ( "InsertClip" );
    									ammo = 30;
    									UpdateClip ();
    									ammoAttached = true;
    									ammoOnscreen = true;
										newAmmoOnScreen = false;
 										ammoNeedsGuiding = false;
 										newAmmoTouchedOnce = false;
										ammoAttached = true;
										
										if (chambered)
											TutorialStep(1,3);
										else
											TutorialStep(1,1);
    								
    								}
    							}
    						}
    						}
    			}
    			
    			
    			
    			
    			
    			// touch control for iron sights
    			if (hit.collider.name == "GrenadeSightsControl") {
    					// The sight angle follows a diagonal stroke: offset is (start x - x) -
    					// (start y - y), so moving left or up raises it, and the angle is offset ×
    					// -900 plus the angle kept from the last release, clamped to 0–90.
    					// Example: 0.02 to the left from 60 degrees gives 60 - 18 = 42.
    					if (!movingToOtherSide && !zooming)  {
    						
    						if (!grenadeSightsTouched) {
    							grenadeSightsTouched = true;
    							grenadeSightsTouchPosition = hit.point;
    						}
    						
    						
    						grenadeSightsOffset = grenadeSightsTouchPosition.x - hit.point.x - (grenadeSightsTouchPosition.y - hit.point.y);
    						var rotation = grenadeSightsTransform.localEulerAngles;
							rotation.z = Mathf.Clamp(grenadeSightsOffset * -900 + grenadeSightsCurrentRotation, 0 , 90);
							grenadeSightsTransform.localEulerAngles = rotation;
    					}
    			}
    			
    			
    			
    			
    				// touch control for grenade launcher slide
    			if (hit.collider.name == "GrenadeSlideControl" && grenadeAttached) {
    					
    					cameraControlScript.SetNavigate ( false );
    					
    					// The grenade slide measures from its position at the last release,
    					// GrenadeSlideCurrentPosition, rather than a fixed rest point.
    					if (!GrenadeSlideOffsetCalc) {
    						GrenadeSlideOffset = hit.point.x;
    						GrenadeSlideOffsetCalc = true;
    						
    					}
    					
    					GrenadeSlideCalc = GrenadeSlideCurrentPosition + hit.point.x - GrenadeSlideOffset ;
    					
    					// Travel is limited to 0.153–0.226 and frozen while a grenade is being
    					// fired.
    					if (GrenadeSlideCalc > 0.153f && GrenadeSlideCalc < 0.226f && !firingGrenade)
    					{
    						var slidePosition = grenadeSlide.transform.position;
    						slidePosition.x = GrenadeSlideCalc;
    						grenadeSlide.transform.position = slidePosition;
    					}
    						
    					// Separate thresholds keep the states from flickering at one point: past
    					// 0.215 the slide snaps fully open to 0.227, past 0.168 it has left the
    					// closed stop, under 0.158 it snaps closed to 0.153, and under 0.214 it is
    					// no longer fully open. Example: dragging from 0.153 to 0.22 clears closed
    					// at 0.168 and sets fully open at 0.215.
    					if (GrenadeSlideCalc > 0.215f)
    						if (!grenadeSlideOpen || (!grenadeSlideOpenFull && !firingGrenade)) {
    							audio.PlayOneShot (grenadeSlideOpenSound);
    							grenadeSlideOpen = true;
    							grenadeSlideOpenFull = true;
    							var slidePosition = grenadeSlide.transform.position;
    							slidePosition.x = 0.227f;
    							grenadeSlide.transform.position = slidePosition;
    							
    							if (tutorialGroup == 2 && isTutorialOn && !grenadeChambered)
									TutorialStep (2, 2);
    							
    						}
    					
    					if (GrenadeSlideCalc > 0.168f && grenadeSlideClosedFull) {
    						grenadeSlideClosedFull = false;
    						grenadeSlideOpen = true;
    						
    						if (tutorialGroup == 2 && isTutorialOn && grenadeChambered)
									TutorialStep (2, 3);
    					}
    					
    					if (GrenadeSlideCalc < 0.158f && grenadeSlideOpen) {
							grenadeSlideOpen = false;
							grenadeSlideClosedFull = true;
							
							audio.PlayOneShot (grenadeSlideCloseSound);
							var slidePosition = grenadeSlide.transform.position;
							slidePosition.x = 0.153f;
							grenadeSlide.transform.position = slidePosition;
							
							if (tutorialGroup == 2 && isTutorialOn && grenadeChambered)
									TutorialStep (2, 4);
						}
						
						if (GrenadeSlideCalc < 0.214f && grenadeSlideOpenFull) {
							grenadeSlideOpenFull = false;
							if (tutorialGroup == 2 && !grenadeChambered && isTutorialOn)
									TutorialStep (2, 1);
						
						}
    			}
    			
    			
    			// On a collapsible stock a horizontal stroke of more than 0.025 collapses it
    			// (rightward) or extends it (leftward), not during a view swap and not while the
    			// stock is already moving.
    			if (hit.collider.name == "StockControl" && !movingToOtherSide && !fixedStockAttached) {
    					
						if (!stockTouched) {
							
							
							stockTouchOriginal = hit.point.x;
							stockTouched = true;
						}
						
						
							if (hit.point.x > (stockTouchOriginal + 0.025f) && stockExtended && !stockMoving)
    									StartCoroutine(CollapseStock());
    		
    						if (hit.point.x < (stockTouchOriginal - 0.025f) && !stockExtended && !stockMoving)
    									StartCoroutine(ExtendStock());
						
						
    								
    								
    		
    						
    					
    			}
    		}
    	
    	
    
    
    }
		
		
			
		/// <summary>
		/// Starts the texture fully transparent and raises alpha by 0.025 per frame, reaching 0.5
		/// after 20 frames, then pins it at 0.5.
		/// </summary>
		public IEnumerator FadeIn (GUITexture fadeIn)
		{
			
			
	float alpha = 0.0f;
     var color = fadeIn.color;
     color.a = alpha;
     fadeIn.color = color;
     fadeIn.guiTexture.enabled = true;
     
 float fadeInterval = 0.0f;
    while(fadeInterval<0.5f){
        alpha = fadeInterval;
        color = fadeIn.color;
        color.a = alpha;
        fadeIn.color = color;
        yield return null;
        fadeInterval += 0.025f;
    }
    alpha = 0.5f;
    color = fadeIn.color;
    color.a = alpha;
    fadeIn.color = color;

	
		}
		
		/// <summary>
		/// Lowers alpha from 0.5 by 0.025 per frame until it reaches 0, about 20 frames, then
		/// disables the texture and sets alpha back to 0.5 so it shows at that strength if later
		/// enabled directly.
		/// </summary>
		public IEnumerator FadeOut (GUITexture fadeOut)
		{
			
			
			
	float alpha = 0.5f;
	Color color;
     
 float fadeInterval = 0.5f;
    while(fadeInterval>0){
        alpha = fadeInterval;
        color = fadeOut.color;
        color.a = alpha;
        fadeOut.color = color;
        yield return null;
        fadeInterval -= 0.025f;
    }
    fadeOut.guiTexture.enabled = false;
    alpha = 0.5f;
        color = fadeOut.color;
        color.a = alpha;
        fadeOut.color = color;

	
		}
		
		
		/// <summary>
		/// Plays the collapse animation and sound; stockMoving blocks further stock strokes for
		/// 0.25 s, after which stockExtended becomes false.
		/// </summary>
		public IEnumerator CollapseStock ()
		{
		
			stockMoving = true;
			audio.PlayOneShot(stockSlideSound);
			
			gunBody.animation.Play ( "StockCollapse" );		
				
			yield return new WaitForSeconds(0.25f);
			stockMoving = false;
			stockExtended = false;
		}
		
		/// <summary>
		/// Plays the extend animation and sound; stockMoving blocks further stock strokes for 0.25
		/// s, after which stockExtended becomes true.
		/// </summary>
		public IEnumerator ExtendStock ()
		{
		
			stockMoving = true;
			audio.PlayOneShot(stockSlideSound);
			
			gunBody.animation.Play ( "StockExtend" );		
				
			yield return new WaitForSeconds(0.25f);
			stockMoving = false;
			stockExtended = true;
		
		}
		
		/// <summary>
		/// Sets the step for a group and lays out its overlay: step text, arrow position and facing
		/// (a negative x scale flips the arrow) and destination for the view side, and the trigger
		/// marker where a shot is the next action. Positions are GUI screen fractions. Animations
		/// and fades start only while the tutorial is showing, so gameplay calls keep the step
		/// current in the background.
		/// </summary>
		public void TutorialStep (int groupReference, int step) {
			
			
			if (groupReference == 1) {
				// control for 5.56 tutorial 
				switch (step) {
					case 1:
					{
						tutorialStep = 1;
						
						tutorialText.guiTexture.texture = tutorialStep1;
						
						var yPos = 0.5978518f;
						var pos = TutorialArrow.transform.position;
						pos.y = yPos;
						TutorialArrow.transform.position = pos;
						
						if (viewNormal) {
							var xPos = 0.3571136f;
							var arrowPosition = TutorialArrow.transform.position;
							arrowPosition.x = xPos;
							TutorialArrow.transform.position = arrowPosition;
							
							var xScale = 0.05875f;
							var scale = TutorialArrow.transform.localScale;
							scale.x = xScale;
							TutorialArrow.transform.localScale = scale;
							arrowDestination = 0.1846882f;
						} else {
							var xPos = 0.6413559f;
							var arrowPosition = TutorialArrow.transform.position;
							arrowPosition.x = xPos;
							TutorialArrow.transform.position = arrowPosition;
							
							var xScale = -0.05875f;
							var scale = TutorialArrow.transform.localScale;
							scale.x = xScale;
							TutorialArrow.transform.localScale = scale;
							arrowDestination = 0.7993264f;
						}
					
						
						// AnimateArrow also enables the arrow, which is how it appears on rifle
						// step 1.
						if (!arrowAnimating && isTutorialOn) StartCoroutine(AnimateArrow());
						break;
					}
						
					case 2:
						tutorialStep = 2;
						
						tutorialText.guiTexture.texture = tutorialStep2;
						
						TutorialArrow.guiTexture.enabled = false;
						break;
						
					case 3:
						tutorialStep = 3;
						
						tutorialText.guiTexture.texture = tutorialStep3;
						
						TutorialArrow.guiTexture.enabled = false;
						// Clearing firstBulletFired lets the next shot fade out the trigger
						// marker.
						firstBulletFired = false;
						
						if (viewNormal)
							TutorialTrigger.transform.position = new Vector3(0.3934605f, 0.4554449f, -1);
						else
							TutorialTrigger.transform.position = new Vector3(0.6083885f, 0.4554449f, -1);
							
						
						if (isTutorialOn && !TutorialTrigger.guiTexture.enabled) StartCoroutine (FadeIn (TutorialTrigger));
						
						break;
						
					case 4:
						tutorialStep = 4;
						
						tutorialText.guiTexture.texture = tutorialStep4;
						
						TutorialArrow.guiTexture.enabled = false;
						break;
				}
			} else {
				// control for grenade tutorial
				switch (step) {
					case 1:
					{
						var yPos = 0.474476f;
						
						var pos = TutorialArrow.transform.position;
						pos.y = yPos;
						TutorialArrow.transform.position = pos;
						tutorialStep = 1;
						
						tutorialText.guiTexture.texture = grenadeStep1;
						
						if ( tutorialGrenade.guiTexture.enabled) StartCoroutine(FadeOut(tutorialGrenade));
						
						if (viewNormal) {
							var xPos = 0.5736599f;
							var arrowPosition = TutorialArrow.transform.position;
							arrowPosition.x = xPos;
							TutorialArrow.transform.position = arrowPosition;
							
							var xScale = -0.05875f;
							var scale = TutorialArrow.transform.localScale;
							scale.x = xScale;
							TutorialArrow.transform.localScale = scale;
							arrowDestination = 0.7384183f;
						} else {
							var xPos = 0.4270255f;
							var arrowPosition = TutorialArrow.transform.position;
							arrowPosition.x = xPos;
							TutorialArrow.transform.position = arrowPosition;
							
							var xScale = 0.05875f;
							var scale = TutorialArrow.transform.localScale;
							scale.x = xScale;
							TutorialArrow.transform.localScale = scale;
							arrowDestination = 0.2671129f;
						}
						
						if (isTutorialOn) 
						{
							TutorialArrow.guiTexture.enabled = true;
							
							if (TutorialTrigger.guiTexture.enabled) StartCoroutine(FadeOut(TutorialTrigger));
							
							if (!arrowAnimating) StartCoroutine (AnimateArrow ());
						}
						break;
					}
						
					case 2:
						// Grenade step 2 leaves zoom and fades in the grenade marker.
						tutorialStep = 2;
						tutorialText.guiTexture.texture = grenadeStep2;
						
						TutorialArrow.guiTexture.enabled = false;
						if (zoomedIn)
							StartCoroutine(Zoom());
						
						if (isTutorialOn) {
							if (TutorialTrigger.guiTexture.enabled) StartCoroutine(FadeOut(TutorialTrigger));
							if (!tutorialGrenade.guiTexture.enabled) StartCoroutine(FadeIn(tutorialGrenade));
						}
						break;
						
					case 3:
					{
						tutorialStep = 3;
						
						var yPos = 0.474476f;
						
						var pos = TutorialArrow.transform.position;
						pos.y = yPos;
						TutorialArrow.transform.position = pos;
						tutorialText.guiTexture.texture = grenadeStep3;
						if (viewNormal) {
							var xScale = 0.05875f;
							
							var scale = TutorialArrow.transform.localScale;
							scale.x = xScale;
							TutorialArrow.transform.localScale = scale;
							
							var xPos = 0.75f;
							var arrowPosition = TutorialArrow.transform.position;
							arrowPosition.x = xPos;
							TutorialArrow.transform.position = arrowPosition;
							arrowDestination = 0.5736599f;
						}
							else {
							var xScale = -0.05875f;
							
							var scale = TutorialArrow.transform.localScale;
							scale.x = xScale;
							TutorialArrow.transform.localScale = scale;
							
							var xPos = 0.2671129f;
							var arrowPosition = TutorialArrow.transform.position;
							arrowPosition.x = xPos;
							TutorialArrow.transform.position = arrowPosition;
							arrowDestination = 0.4270255f;
							}
						
						if (isTutorialOn) {
							TutorialArrow.guiTexture.enabled = true;
							
							if (TutorialTrigger.guiTexture.enabled) StartCoroutine(FadeOut(TutorialTrigger));
							if (!arrowAnimating) StartCoroutine (AnimateArrow ());
						}
						break;
					}
						
					case 4:
						// Grenade step 4 places the trigger marker on the launcher trigger for the
						// visible side.
						TutorialArrow.guiTexture.enabled = false;
						tutorialStep = 4;
						
						tutorialText.guiTexture.texture = grenadeStep4;
						
						if (viewNormal)
							TutorialTrigger.transform.position = new Vector3(0.5002646f, 0.4222429f, -1);
						else
							TutorialTrigger.transform.position = new Vector3(0.5035906f, 0.4222429f, -1);
						
						if (isTutorialOn && !TutorialTrigger.guiTexture.enabled) StartCoroutine (FadeIn (TutorialTrigger));
						break;
						
						
				}
			}
		}
		
		/// <summary>
		/// Looks up the camera control and muzzle animation components and hides the muzzle flash.
		/// Update, Zoom, SlowMo and Flash read these references, so they must be in place before
		/// input arrives.
		/// </summary>
		public void Main () {
			
			cameraControlScript = mainCamera.GetComponent<M16A4CameraControl>();
			newMuzzleAnimationScript = newMuzzleFlash.GetComponent<AnimatedTextureUV>();
			newMuzzleFlash.active = false;
			
		}
	
	}
