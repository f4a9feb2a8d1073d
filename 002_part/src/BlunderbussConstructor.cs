/*
 * Runs an interactive muzzle-loading gun simulator as one MonoBehaviour. It reads taps and drags,
 * hit-tests GUI textures and raycasts against 3D control colliders, then plays hammer, trigger,
 * reload and menu actions as animations, sounds and particles. Update sends a new press to the
 * Check handlers of the gun view, the settings panel or the accessories panel, chosen by
 * isSettingsMenu and isAccessoriesMenu, and a held press starts SlideTouch every frame for the
 * drag controls. Reloading runs in stages (tilt, powder flask, plunger, ammo, de-tilt) tracked by
 * shared flags, and the clip indicator can auto-advance each stage. Timed steps are coroutines
 * whose waits scale with slowMoFactor so slow motion keeps their real-time length.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BlunderbussConstructor  : MonoBehaviour 
{
	public bool recursive;
	public bool hasBaseWeaponPack;
	public GameObject gunBody;
	public GameObject hammer;
	public GameObject hammerOtherSide;
	public GameObject plunger;
	public GameObject nail1;
	public GameObject nail2;
	public GameObject smallBall;
	public GameObject ball;
	public GameObject wad;
	public GameObject capHolder;
	public GameObject NailPrefab;
	public GameObject NailPrefab2;
	public GameObject SmallBallPrefab;
	public GameObject LargeBallPrefab;
	public GameObject ammoObjectRotationReference;
	/// <summary>
	/// Counts of each ammo kind dropped into the muzzle during the current reload. LoadAmmo raises
	/// them and FireGun zeroes them. When every count is zero, CheckReloadButton auto-loads ammo;
	/// otherwise it finishes the reload.
	/// </summary>
	public int nailsLoaded;
	public int bigBallsLoaded;
	public int ballsLoaded;
	public GameObject muzzleCollider1;
	public GameObject trigger;
	public GameObject silencer;
	public GameObject unloadParent;
	public GameObject rod;
	public GameObject flask;
	public GameObject flask2;
	public GameObject gunBack;
	public GameObject reloadAll;
	public GameObject newMuzzleFlash;
	public GameObject reloadControlCollider;
	public GameObject ammoControlCollider;
	public GameObject ammoChangeCollider;
	/// <summary>
	/// Local x of the ammo change collider in the normal view. ToggleOtherSide swaps in the
	/// other-side value below when the camera turns 180 degrees.
	/// </summary>
	public float ammoChangeColliderPosition = 0.286f;
	public float ammoChangeColliderPositionOtherSide = -0.366f;
	public GameObject ReloadAllGUI;
	public GameObject clipFull;
	public GameObject clipEmpty;
	/// <summary>
	/// Current ammo kind as a string. The switches that read it know "nails", "smallBalls" and
	/// "largeBall"; any other value matches none of their cases.
	/// </summary>
	public string selectedAmmo;
	public ParticleEmitter smallChamberSmoke;
	public ParticleEmitter smallChamberSmokeOS;
	public ParticleEmitter smallChamberSpark;
	public ParticleEmitter smallChamberSparkOS;
	public ParticleEmitter chamberSmoke;
	public ParticleEmitter chamberSmokeOS;
	public ParticleEmitter flaskPowder;
	public ParticleEmitter muzzleSmoke;
	/// <summary>
	/// True while the gun holds a charge FireGun can fire. FireGun clears it and FinishReload sets
	/// it again.
	/// </summary>
	public bool isChambered = true;
	public bool isReloading;
	public bool isReloadable;
	public bool isSlideable;
	/// <summary>
	/// isTilted marks the reload pose. isTilting is held through the tilt and de-tilt animations,
	/// so clip indicator taps cannot start a second transition midway.
	/// </summary>
	public bool isTilted;
	public bool isTilting;
	public bool rodTouched;
	public float rodCalc;
	public float rodOffset;
	public float slideCalc;
	public float slideOffset;
	public bool slideTouched;
	public bool slideOnScreen;
	public BoxCollider slideControl;
	public Transform slideTransform;
	public Vector3 slideReturnPosition;
	public float slideControlOriginalPosition;
	public float slideControlOriginalPositionX;
	public float slideControlCurrentPosition;
	public float slideControlCurrentPositonX;
	public float slideRotVar;
	public BoxCollider flaskControl;
	public Transform flaskTransform;
	public float flaskCalc;
	public float flaskOffset;
	public float flaskControlOriginalPosition;
	public float flaskControlOriginalPositionX;
	public float flaskControlCurrentPositon;
	public float flaskControlCurrentPositionX;
	public Vector3 flaskReturnPosition;
	public bool flaskOnScreen;
	public bool flaskTouched;
	public bool flaskTouchedOnce;
	public Vector3 flaskReturnRotation;
	public bool flaskLoading;
	public bool gettingNewFlask;
	public bool flaskIsLoading;
	public GameObject plungerControlCollider;
	public Transform plungerTransform;
	public Vector3 plungerReturnPosition;
	public Vector2 plungerTouchPosition;
	public Vector2 plungerOffset;
	public bool plungerOnscreen;
	public bool plungerTouched;
	public bool plungerTouchedOnce;
	public bool plungerPlunging;
	public bool isPlunged;
	/// <summary>
	/// Set once powder has been poured, either by the dragged flask or by LoadFlaskAuto. FireGun
	/// clears it, and a dropped flask is only replaced while it is false.
	/// </summary>
	public bool hasGunPowder = true;
	public bool hasAmmo;
	public bool loadAmmoOnTouch;
	public bool gotNewPlunger;
	public bool plungerNeedsGuiding;
	public bool plungerJustPlunged;

	public bool ammoTouched;
	/// <summary>
	/// Gap between automatic spawns, and the lockout before a touch can spawn the next piece. It is
	/// scaled time, so it stretches in slow motion.
	/// </summary>
	public float timeBetweenSpawn = 0.25f;
	public bool waitingForSpawn;
	public Vector3 spawnCreationPoint;
	/// <summary>
	/// Fixed spawn point used by LoadAmmoAuto, where touch spawns use the ray hit point instead.
	/// </summary>
	public Vector3 autoSpawnCreationPoint = new Vector3(0.0163f, 0.6477f, -0.31f);
	/// <summary>
	/// Half-width of the random sideways force given to each spawned ammo piece.
	/// </summary>
	public float divergence = 1;
	public bool loadingAmmoAutomatically;
	public bool hammerTouched;
	public bool slidingHammer;
	/// <summary>
	/// True while the hammer is cocked. Both firing and the empty click need it and reset it.
	/// </summary>
	public bool isHammered;
	public float hammerCalc;
	public float hammerOffset;
	public bool hammerCanSlide = true;
	/// <summary>
	/// Delay between the hammer falling and the shot in FireGun. Zero or less skips the wait.
	/// </summary>
	public float frizzenTime = 0.25f;
	public Camera mainCamera;
	/// <summary>
	/// Stays false until the first release, so the first press cycle is swallowed rather than
	/// handled.
	/// </summary>
	public bool firstTouch = false;
	private Vector3 fingerPos;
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
	public GUITexture ammoIndicatorGUI;
	public GUITexture ammoSelectionIndicatorGUI;
	public Texture2D ammoSmallBallTexture;
	public Texture2D ammoLargeBallTexture;
	public Texture2D ammoNailTexture;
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
	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	public Texture2D tutorialStep5;
	public Texture2D tutorialStep6;
	public Texture2D tutorialStep7;
	public GUITexture TutorialArrow;
	public GUITexture TutorialHammer;
	public GUITexture TutorialTrigger;
	public GUITexture TutorialChamber;
	public Texture2D slideHammer;
	public Texture2D slideHammerReverse;
	/// <summary>
	/// Current tutorial page, 1 to 7, set through TutorialStep. AnimateArrow runs only while it is
	/// 4.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public bool arrowAnimating;
	public float arrowDestination;
	public bool firstBulletFired;
	public bool skipOne;
	public GameObject silencerAttachedGUI;
	public Texture2D silencerAttachedTexture;
	public Texture2D silencerDetachedTexture;
	public Transform cameraTransform;
	public GUITexture clipIndicator;
	public Texture2D ammoBump;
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
	public AudioClip spinChamberSound;
	public AudioClip openChamberSound;
	public AudioClip closeChamberSound;
	public AudioClip frizzenSound;
	public AudioClip smallAmmoLoadSound;
	public AudioClip largeAmmoLoadSound;
	public AudioClip nailAmmoLoadSound;
	public AudioClip slideRodSound; 
	public bool reloading;
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	public bool isSwiping;
	public bool isFiring;
	public bool isBusy;
	public bool userSliding;
	public bool triggerSliding;
	public bool triggerTouched;
	public float triggerTouchPosition;
	public float triggerOffset;
	public bool flaskNeedsGuiding;
	public bool flaskJustLoaded;
	public bool flaskControlTouched;
	/// <summary>
	/// Per-frame drop distance of a released flask or plunger, shared by both. Each frame adds
	/// fallingIncrement, so the fall speeds up, and GetNewFlask or GetNewPlunger resets it to zero.
	/// </summary>
	public float flaskAcceleration = 0.1815f;
	public float fallingIncrement = 0.0011f;
	public bool levering;
	public float reloadCounter;
	public bool gotNewFlask;
	public bool powderLoaded = true;
	public bool powderLoaded1 = true;
	public bool powderLoaded2 = true;
	public bool powderLoaded3 = true;
	public bool powderLoaded4 = true;
	public bool powderLoaded5 = true;
	public bool powderLoaded6 = true;
	public GameObject otherColliders;
	public bool leverLoad1 = true;
	public bool leverLoad2 = true;
	public bool leverLoad3 = true;
	public bool leverLoad4 = true;
	public bool leverLoad5 = true;
	public bool leverLoad6 = true;
	public bool leverTouched;
	public float leverCalc;
	public float leverOffset;
	public float leverReturnPosition;
	public bool chambered = true;
	public bool unlimitedAmmo;
	public bool regularThumbstick;
	public bool triggerPulledBack;
	public bool silenced;
	public bool slideHold;
	public bool userSpinning;
	public bool isCocked;
	public bool unloadingShells;
	public bool slidingBullets;
	public bool slidingTrigger;
	public bool movingToOtherSide;
	public bool canSpin;
	public bool chamberSlideSpinning;
	public bool zooming;
	public bool zoomedIn;
	public bool zoomedOut;
	public bool isSlowMo;
	public bool slideOffsetCalc;
	public bool triggerOffsetCalc;
	public bool hammerSoundHasTriggered;
	public bool needsBump;
	public bool topLock;
	public bool spinPositionTouched;
	public bool chamberSpinning;
	/// <summary>
	/// Chamber slot flags. AnimateShell marks the lowest free slot among the first N as filled, and
	/// UpdateClip sets all six on an unlimited-ammo refill.
	/// </summary>
	public bool position1 = true;
	public bool position2 = true;
	public bool position3 = true;
	public bool position4 = true;
	public bool position5 = true;
	public bool position6 = true;
	public bool viewNormal = true;
	/// <summary>
	/// Extra camera z offset that Update lerps toward: 0 in the normal view, 1.62 during a side
	/// turn and 3.45 on the other side.
	/// </summary>
	public float viewDifferentOffset;
	public float viewHeightJumpOffset;
	public int ammo = 6;
	public int shellsInChamber = 6;
	public int spentShellsInChamber;
	public int zoomDirection;
	public int zoomPivot;
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	public float triggerCalc;
	public float triggerReturnPosition;
	/// <summary>
	/// 1 at normal speed and 0.25 in slow motion, matching Time.timeScale. Waits are multiplied by
	/// it and lerp rates divided by it, so timings hold in real time.
	/// </summary>
	public float slowMoFactor;
	public  float  inputAcceleration;
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	public float lastTime;
	public float topLockOffset;
	/// <summary>
	/// Per-frame wait for the shell and bullet sprite spins. SlowMo switches it between 0.02 and
	/// 0.008.
	/// </summary>
	public float animationFrameTime = 0.016f;
	public int chamberPosition = 6;
	public Vector2 originalSlideTouch;
	public Vector3 lastSlideTouch;
	public float spinTouch;
	public Vector3 originalCameraPosition;
	public BlunderbussCameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	public float speed = 5f;
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;
	public GameObject load1;
	public GameObject load2;
	public GameObject load3;
	public GameObject load4;
	public GameObject load5;
	public GameObject load6;
	public GameObject unload1;
	public GameObject unload2;
	public GameObject unload3;
	public GameObject unload4;
	public GameObject unload5;
	public GameObject unload6;
	public float reloadOffset;
	public bool reloadOffsetCalc;
	public float reloadCalc;
	public Vector3 reloadReturnPosition;
	public float reloadReturnPositionY;
	/// <summary>
	/// X spacing between the reload bullet objects, measured from load1 to load2 in Start.
	/// </summary>
	public float distanceBetweenBullets;
	public int bulletsToMove;
	public bool chamberOut;
	public bool load1Ready;
	public bool load2Ready;
	public bool load3Ready;
	public bool load4Ready;
	public bool load5Ready;
	public bool load6Ready;
	public bool halfSpun;
	public Vector3 reloadColliderPosition;
	
	/// <summary>
	/// Ends the analytics session on pause after setting a 120000 ms session continuation time, and
	/// starts a session again on resume.
	/// </summary>
	public void  OnApplicationPause ( bool  paused  ) 
    {
		var PAUSED = true;
		if(paused == PAUSED) {

			FlurryAndroid.setContinueSessionMillis(120000);
			FlurryAndroid.onEndSession();
			} else {
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
		}
	}
	
	/// <summary>
	/// Looks up the scene's GUI objects by hierarchy path and loads the active and inactive button
	/// textures from Resources. It runs before Start, which relies on these references.
	/// </summary>
	public void Awake () 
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
		GameObject accessoriesTab = GameObject.Find("GUIControl/GUIControl-AccessoriesTab");
		GameObject settingsTab = GameObject.Find("GUIControl/GUIControl-SettingsTab");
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
	/// Forces landscape, reads saved preferences, records the camera's rest position, resets speed
	/// and ammo state, and reparents a few objects so they move with their owners.
	/// </summary>
	public void Start () 
	{
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		
		// The base weapon pack counts as owned when either saved key equals 1.
		if (PlayerPrefs.GetInt("testbaseweaponpack") == 1 || PlayerPrefs.GetInt("paidVersion") == 1) {
			hasBaseWeaponPack = true;
		} else {
			hasBaseWeaponPack = false;
		}
	
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		ammo = 6;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		cacheReturnPosition();
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		// A saved value of -1 means inverted. Any other value, including the 0 that GetFloat
		// returns for a missing key, gives the regular direction.
		float thumbstickValue;
		thumbstickValue = PlayerPrefs.GetFloat("thumbstickDirection");
		if (thumbstickValue == -1) {
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
			regularThumbstick = false;
		} else {
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
			regularThumbstick = true;
		}
		animationFrameTime =  0.016f;
		slowMoFactor = 1;
		chambered = true;
		// The first reload bullet's spot is the origin that the mouse-up handler snaps all ready
		// bullets back to, each one distanceBetweenBullets further along x.
		reloadReturnPosition = load1.transform.position;
		distanceBetweenBullets = load1.transform.position.x-load2.transform.position.x;
		position1 = true;
		position2 = true;
		position3 = true;
		position4 = true;
		position5 = true;
		position6 = true;
		Time.timeScale = 1;
		slowMoFactor = 1;
		// Parenting these to the gun body or plunger makes the smoke and colliders follow those
		// objects' animations.
		muzzleSmoke.transform.parent = gunBody.transform;
		plungerControlCollider.transform.parent = plungerTransform;
		muzzleCollider1.transform.parent = gunBody.transform;
	}

	public void AnimationTest () {
	}

	/// <summary>
	/// Plays a 32-frame texture strip on a shell, then records the chamber count shellRef in ammo,
	/// shellsInChamber and the clip texture, hides that load object and marks one slot filled.
	/// </summary>
	public IEnumerator AnimateShell (GameObject shell, int shellRef ) {
		float i;
		yield return new WaitForSeconds(0);
		// Each step moves the texture offset by 1/32 (0.03125), so frames 0 to 31 cover the strip.
		// Each wait is 0.016 real seconds at either speed.
		for (i=0; i<32; i++) {
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(i*0.03125f,0));
			yield return new WaitForSeconds(0.016f*slowMoFactor);
		}
		// Case N sets the lowest-numbered false flag among position1 to positionN-1, or positionN
		// if those are all true. For example, with N = 3, position1 true and position2 false,
		// position2 becomes true.
		var newState = shellRef;
		switch (newState) {
			case 1:
			clipIndicator.guiTexture.texture = ammo1;
			load1.active = false;
			ammo = 1;
			shellsInChamber = 1;
			position1 = true;
			break;
			
			case 2:
			clipIndicator.guiTexture.texture = ammo2;
			load2.active = false;
			ammo = 2;
			shellsInChamber = 2;
			if (position1) {
				position2 = true; 
			} else {
				position1 = true;
			}
			break;
			case 3:
			clipIndicator.guiTexture.texture = ammo3;
			load3.active = false;
			ammo = 3;
			shellsInChamber = 3;
			if (position1) {
				if (position2) {
					position3 = true;
				} else {
					position2 = true;
				}
			} else {
				position1 = true;
			}
			break;
			case 4:
			clipIndicator.guiTexture.texture = ammo4;
			load4.active = false;
			ammo = 4;
			shellsInChamber = 4;
			if (position1) {
				if (position2) {
					if (position3) {
						position4 = true;
					} else {
						position3 = true;
					}
				} else {
					position2 = true;
				}
			} else {
				position1 = true;
			}
			break;
			case 5:
			clipIndicator.guiTexture.texture = ammo5;
			load5.active = false;
			ammo = 5;
			shellsInChamber = 5;
			if (position1) {
				if (position2) {
					if (position3) {
						if (position4) {
							position5 = true;
						} else {
							position4 = true;
						}
					} else {
						position3 = true;
					}
				} else {
					position2 = true;
				}
			} else {
				position1 = true;
			}
			break;
			
			case 6:
			clipIndicator.guiTexture.texture = ammo6;
			load6.active = false;
			ammo = 6;
			shellsInChamber = 6;
			if (position1) {
				if (position2) {
					if (position3) {
						if (position4) {
							if (position5) {
								position6 = true;
							} else {
								position5 = true;
							}
						} else {
							position4 = true;
						}
					} else {
						position3 = true;
					}
				} else {
					position2 = true;
				}
			} else {
				position1 = true;
			}
			break;	
			
		}			
		
		
	}	
	
	
	/// <summary>
	/// Records the trigger's rest x and fixed rest positions and rotation for the slide and flask.
	/// </summary>
	public void  cacheReturnPosition () 
	{
		triggerReturnPosition = trigger.transform.localPosition.x;
		slideReturnPosition = new Vector3(-8.021f,-1.144f,-0.165f);
		flaskReturnPosition = new Vector3(-5.092f,0.1218f,-0.8f);
		flaskReturnRotation = new Vector3(90,-90,0);
	}
	
	// UPDATE /////////////

	public void FixedUpdate()
	{
    	// Low-pass filters each accelerometer axis at 10% new and 90% old, then takes the raw
    	// reading minus the filtered value, which isolates sudden jolts. For example, with a
    	// filter at 0 and a raw x of 3, the filter becomes 0.3 and the delta is 2.7.
    	myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f ;
    	myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f ;
    	myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f ;
    	float deltaX = Input.acceleration.x - myAccelerometer1;
    	float deltaY = Input.acceleration.y - myAccelerometer2;
    	float deltaZ = Input.acceleration.z - myAccelerometer3;
    	float deltaTotal = Mathf.Sqrt(deltaX*deltaX + deltaY*deltaY + deltaZ*deltaZ);
    	// A jolt of magnitude 2.2 or more fires, at most once per 0.5 s and only when not already
    	// firing or busy.
    	if (deltaTotal >= 2.2f) {
	    	if (Time.time > lastTime + 0.5f) {
				if (!isFiring && !isBusy)
	    			FireFromButton();
	    		lastTime = Time.time;
			}
		}
		// While the gun is tilted for reloading, world gravity follows the device orientation, so
		// spawned ammo pieces roll with the tilt. For example, a reading of (0,-1,0) gives gravity
		// (1,0,0).
		if (isTilted) {
			Vector3 accelerometer;
			accelerometer = Input.acceleration;
			Physics.gravity = new Vector3(-accelerometer.y, accelerometer.x-Mathf.Abs(accelerometer.z), 0);
		}
	}

	/// <summary>
	/// Each frame this glides the camera to its view offsets, drops released flasks and plungers,
	/// and routes mouse or touch press, release and hold events.
	/// </summary>
	public void Update () 
	{
		// Lerp rate 25·deltaTime/slowMoFactor gives the same real-time glide at both speeds: about
		// 0.42 of the gap per frame at 60 fps, whether deltaTime is 0.0167 at scale 1 or 0.0042 at
		// scale 0.25.
		if (!zoomedIn) {
			if (mainCamera.transform.position != originalCameraPosition+new Vector3(0,0,viewDifferentOffset)) cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition+new Vector3(0,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime * 25/slowMoFactor);
		} else {
			// When zoomed in, only z is eased, so the zoom framing in x and y is kept.
			if (mainCamera.transform.position.z != originalCameraPosition.z+viewDifferentOffset) {
				float z;
				z = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z+viewDifferentOffset, Time.deltaTime * 25/slowMoFactor);
				Vector3 newCamPos;
				newCamPos = cameraTransform.position;
				newCamPos.z = z;
				cameraTransform.position = newCamPos;
			}
		}
		// A flask that was grabbed and let go falls with growing speed until it leaves the screen.
		if (flaskOnScreen) {
			if (!flaskTouched && flaskTouchedOnce) {
				flaskAcceleration = flaskAcceleration + fallingIncrement;
				float flaskPositionY;
				flaskPositionY = (flaskTransform.position.y - flaskAcceleration);
				Vector3 flaskPosition;
				flaskPosition = flaskTransform.position;
				flaskPosition.y = flaskPositionY;
				flaskTransform.position = flaskPosition;
			}
		    // Below y = -2.2 the flask counts as gone. A replacement is fetched only mid-reload
		    // with no powder yet and no auto-pour running.
		    if (flaskTransform.position.y < -2.2f) {
				gotNewFlask = false;
				flaskOnScreen = false;
				if (isReloading && !hasGunPowder && !flaskIsLoading) StartCoroutine(GetNewFlask());
				flaskTouchedOnce = false;
			}
		}
		// The plunger uses the same fall and respawn scheme and shares flaskAcceleration with the
		// flask.
		if (plungerOnscreen) {
			if (!plungerTouched && plungerTouchedOnce) {
				flaskAcceleration = flaskAcceleration + fallingIncrement;
				float plungerPositionY;
				plungerPositionY = (plungerTransform.position.y - flaskAcceleration);
				Vector3 plungerPosition;
				plungerPosition = plungerTransform.position;
				plungerPosition.y = plungerPositionY;
				plungerTransform.position = plungerPosition;
			}
		    if (plungerTransform.position.y < -2.2f) {
				gotNewPlunger = false;
				plungerOnscreen = false;
				if (isReloading) StartCoroutine(GetNewPlunger());
				plungerTouchedOnce = false;
			}
		}
		// A new press is hit-tested once, against the controls of whichever screen is active.
		// fingerPos stores the press point for the GUI HitTest calls.
		if (Input.GetMouseButtonDown(0) && firstTouch == true) {
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			// The accessories branch is reached only while the settings flag is also set, since
			// the first test takes every press made with the menu closed.
			if (!isSettingsMenu) {
				CheckTutorial();
				CheckOtherSide();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				CheckColliders();
			} else if (isAccessoriesMenu) {
				CheckSilencer();
				CheckSettings();
				CheckCloseSettings();
				CheckBackToGunSelection();
			} else {
				CheckSlowMo();
				CheckLimitedAmmo();
				CheckThumbstick();
				CheckCloseSettings();
				CheckSettings();
				CheckBackToGunSelection();
			}
		}
		
	    // Release ends every drag. It clears touch flags, re-enables camera navigation, restores
	    // the flask collider's size and, outside the menu, resolves slide, trigger and
	    // reload-bullet drags.
	    if(Input.GetMouseButtonUp(0)) {
		    if (firstTouch == true) {
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				cameraControlScript.SetNavigate(true);
				userSpinning = false;
				leverTouched = false;
				flaskTouched = false;
				slideTouched = false;
				rodTouched = false;
				flaskLoading = false;
				levering = false;
				hammerCanSlide = true;
				hammerTouched = false;
				flaskControl.size = new Vector3(0.25f,0.13f,0.05f);
				if (!isSettingsMenu) { 
					if (userSliding == true) {
						float soundEffect;
						// Volume is the drag distance -slideCalc clamped to 0..0.08 and scaled to
						// 0..1. For example, slideCalc = -0.04 plays the release at 0.5.
						soundEffect = -slideCalc;
						soundEffect = Mathf.Clamp(soundEffect,0,0.08f);
						soundEffect = soundEffect/0.08f;
						userSliding = false;
							audio.PlayOneShot(letGo,soundEffect);
							topLock = false;
							topLockOffset = 0;
							// If the drag passed the cocking point, release chambers a round: it
							// decrements ammo and refreshes the clip, or marks the gun unchambered
							// when ammo is already 0.
							if (hammerSoundHasTriggered == true) {
								if (ammo == 0) {
									chambered = false;
								} else if (ammo > 0) {
									chambered = true;
									ammo = ammo-1;
									UpdateClip();
								}
							}
							hammerSoundHasTriggered = false;
							slideOffsetCalc = false;
							originalSlideTouch = Vector2.zero;
					}
					if (slidingTrigger == true) {
						triggerOffsetCalc = false;
						triggerPulledBack = false;
						triggerTouched = false;
						Vector3 triggerAngles = trigger.transform.localEulerAngles;
						triggerAngles.z = 0;
						trigger.transform.localEulerAngles = triggerAngles;
						slidingTrigger = false;
					}
					reloadOffsetCalc = false;
					StartCoroutine(ReloadHold());
					spinPositionTouched = false;
					// Each ready bullet N snaps back to reloadReturnPosition minus
					// (N-1)·distanceBetweenBullets in x.
					if (load1Ready) load1.transform.position = reloadReturnPosition;
					if (load2Ready) load2.transform.position = reloadReturnPosition-new Vector3(distanceBetweenBullets,0,0);
					if (load3Ready) load3.transform.position = reloadReturnPosition-new Vector3(distanceBetweenBullets*2,0,0);
					if (load4Ready) load4.transform.position = reloadReturnPosition-new Vector3(distanceBetweenBullets*3,0,0);
					if (load5Ready) load5.transform.position = reloadReturnPosition-new Vector3(distanceBetweenBullets*4,0,0);
					if (load6Ready) load6.transform.position = reloadReturnPosition-new Vector3(distanceBetweenBullets*5,0,0);
					
				}
		    } else {
		    	firstTouch = true;
		    }
	    }
	    
	    // While held outside the menu, SlideTouch is started anew every frame, so drag handlers
	    // run once per frame with the latest finger position.
	    if (Input.GetMouseButton(0) && firstTouch == true) {
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
			if (!isSettingsMenu) StartCoroutine(SlideTouch());
		}

        int i = 0;
        while (i < Input.touchCount) {
			touch1 = 0;
			touch2 = 0;
			touch3 = 0;
            i++;
        }
	}
	
	/// <summary>
	/// Restores normal time and gravity, stores the gun-selection scene name for the loading scene
	/// to read, and loads the loading scene.
	/// </summary>
	public void CheckBackToGunSelection() 
	{
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos)) {
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1); 
			Application.LoadLevel("Loading");
			Physics.gravity = new Vector3(0, -1, 0);
		}
	}

	/// <summary>
	/// Zoom is ignored while a zoom animation runs. Navigation is turned off so the same tap does
	/// not also steer the camera.
	/// </summary>
	public void CheckZoom() 
	{
		if (GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming) {
			StartCoroutine(Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Moves between three field-of-view states: 27.75 wide (zoomedOut, silencer only), 18.25
	/// normal and 9.175 zoomed in. Each step lasts 0.016 real seconds, and the end value is snapped
	/// after the loop.
	/// </summary>
	public IEnumerator Zoom () 
	{
		if (zoomedOut == true) {
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			zooming = true;
			zoomedOut = false;
			cameraControlScript.zoomedOut = false;
			if (silenced) cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			// The values 27.75, 26.75 … 19.75 give nine steps from wide back to normal.
			for (float i = 27.75f; i > 19; i--) {
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25/slowMoFactor);
				yield return new WaitForSeconds(0.016f*slowMoFactor);
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
			
		} else if (zoomedIn == true) {
			// Zooming in with the silencer attached goes out to the wide view in 18 steps (9 to
			// 26) and shifts the camera 0.23 in x. Without it, nine steps return to normal.
			if (silenced) {
				zooming = true;
				zoomedIn = false;
				zoomedOut = true;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.zoomedOut = true;
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				for (float i = 9; i < 27; i++) {
					mainCamera.fieldOfView = i;
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition+new Vector3(0.23f,0,0), Time.deltaTime * 25/slowMoFactor);
					yield return new WaitForSeconds(0.016f*slowMoFactor);
				}
				mainCamera.fieldOfView = 27.75f;
				zooming = false;
				GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			} else {
				zooming = true;
				zoomedIn = false;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
				for (float i = 9; i < 18; i++) {
					mainCamera.fieldOfView = i;
					yield return new WaitForSeconds(0.016f*slowMoFactor);
				}
				mainCamera.fieldOfView = 18.25f;
				zooming = false;
			}
			
		} else {
			if (isTutorialOn) ToggleTutorialObjects();
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
			// From normal, nine steps (18.2 down to 10.2) narrow the view while the camera eases
			// toward a zoom offset. An open tutorial is closed first.
			for (float i = 18.2f; i > 10; i--) {
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition+new Vector3(-0.16f,-0.042f,viewDifferentOffset), Time.deltaTime * 25/slowMoFactor);
				yield return new WaitForSeconds(0.016f*slowMoFactor);
			}	
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}
	}
	
	/// <summary>
	/// Widens from normal to the silencer's wide view in nine steps (18.25 to 26.25), then snaps to
	/// 27.75 and sets zoomedOut.
	/// </summary>
	public IEnumerator SilencerZoom () 
	{
		zooming = true;
		zoomedIn = false;
		zoomedOut = true;
		cameraControlScript.zoomedIn = false;
		cameraControlScript.zoomedOut = true;
		cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
		for (float i = 18.25f; i < 27; i++) {
			mainCamera.fieldOfView = i;
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition+new Vector3(0.23f,0,0), Time.deltaTime * 25f);
			yield return new WaitForSeconds(0.016f*slowMoFactor);
		}
		mainCamera.fieldOfView = 27.75f;
		zooming = false;
	}
	
	public void CheckSlowMo () 
	{
		if (slowMoGUI.guiTexture.HitTest(fingerPos)) {
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Toggles slow motion. Time scale, this script's slowMoFactor, the muzzle animation, touch
	/// pad, camera speed, audio pitch and sprite frame time all switch together so they stay in
	/// step.
	/// </summary>
	public void SlowMo () 
	{
		if (isSlowMo == true) {
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.guiTexture.texture = fastMo2DTexture;
			Time.timeScale = 1;
			slowMoFactor = 1;
			audio.pitch = 1;
			cameraControlScript.speed = 1;
			animationFrameTime =  0.02f;
		} else {
			audio.PlayOneShot(menuSound2);
			isSlowMo = true;
			newMuzzleAnimationScript.isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			slowMoGUI.guiTexture.texture = slowMo2DTexture;
			// At 0.25, WaitForSeconds calls multiplied by slowMoFactor last the same real time as
			// at normal speed.
			Time.timeScale = 0.25f;
			slowMoFactor = 0.25f;
			audio.pitch = 0.75f;
			cameraControlScript.speed = 2;
			animationFrameTime =   0.008f;
		}
	}
	
	public void CheckLimitedAmmo () 
	{
		if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos)) {
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Flips unlimited ammo and the menu texture. The flag is read by the fire conditions and
	/// UpdateClip.
	/// </summary>
	public void LimitAmmo () 
	{
		if (unlimitedAmmo == true) {
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture;
		} else {
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.guiTexture.texture = unlimitedAmmoTexture;
		}
	}
	
	public void CheckThumbstick () 
	{
		if (thumbstickControlGUI.guiTexture.HitTest(fingerPos)) {
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Flips the thumbstick direction, saves it as 1 or -1 for the next Start, and updates the
	/// camera script and the menu texture.
	/// </summary>
	public void SetThumbstick () 
	{
		if (regularThumbstick == true) {
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection",-1);
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		} else {
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection",1);
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
		}
	}
	public void CheckAccessories () 
	{
	}
	/// <summary>
	/// Switches the open menu to the accessories panel by hiding the settings items and showing the
	/// silencer option. Update then takes the accessories branch.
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
		silencerAttachedGUI.guiTexture.enabled = true;
	}
	
	public void CheckSilencer () 
	{
	}
	
	/// <summary>
	/// Attaching or detaching the silencer also changes the zoom: attaching goes to the wide view
	/// and detaching returns to normal.
	/// </summary>
	public void ToggleSilencer () 
	{
		if (silenced == true) { 
			silenced = false;
			cameraControlScript.silenced = false;
			audio.PlayOneShot(menuSound1);
			silencerAttachedGUI.guiTexture.texture = silencerDetachedTexture;
			silencer.active = false;
			if (!zoomedIn && !zoomedOut) {
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				StartCoroutine(ReturnCamera());				
			}
			if (zoomedOut) StartCoroutine(Zoom());
			
		} else {
			silenced = true;
			cameraControlScript.silenced = true;
			audio.PlayOneShot(menuSound2);
			silencerAttachedGUI.guiTexture.texture = silencerAttachedTexture;
			silencer.active = true;
			// silenced is set before Zoom starts, so Zoom's first branch check, which runs at
			// once, picks the silencer path from zoomedIn to zoomedOut.
			if (!zoomedIn && !zoomedOut) StartCoroutine(SilencerZoom());
			if (zoomedIn) StartCoroutine(Zoom());			
		}
	}
	
	/// <summary>
	/// Eases the camera back to its rest position over 31 frames of 0.016 real seconds.
	/// </summary>
	public IEnumerator ReturnCamera () 
	{
		for (int i = 1; i < 32; i++) {
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f*slowMoFactor);
		}
	}

	public void CheckOtherSide () 
	{	
		// movingToOtherSide blocks a second turn until this one ends, and SlideTouch also ignores
		// drags during it.
		if (otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide) StartCoroutine(ToggleOtherSide());
	}
	
	/// <summary>
	/// Turns the view to the other side of the gun in two phases. The first offsets lift the camera
	/// while Update glides it; after 0.25 s the visible models swap, the camera yaws 180 degrees
	/// and the final offsets are set.
	/// </summary>
	public IEnumerator ToggleOtherSide () 
	{
		movingToOtherSide = true;
		if (viewNormal) {
			viewNormal = false;
			viewDifferentOffset = 1.62f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f*slowMoFactor);
			gunBack.renderer.enabled = true;
			hammer.renderer.enabled = false;
			hammerOtherSide.renderer.enabled = true;
			capHolder.renderer.enabled = true;
			gunBody.renderer.enabled = false;
			chamberSmoke.gameObject.active = false;
			chamberSmokeOS.gameObject.active = true;
			if (isTutorialOn) TutorialStep(tutorialStep);
			unloadParent.transform.localPosition = new Vector3(0,0,0.7f);
			Vector3 ammoChangePosition = ammoChangeCollider.transform.localPosition;
			ammoChangePosition.x = ammoChangeColliderPositionOtherSide;
			ammoChangeCollider.transform.localPosition = ammoChangePosition;
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 180;
			mainCamera.transform.localEulerAngles = cameraAngles;
			// On the other side the camera settles at z offset 3.45 with no height lift. The
			// return path ends at 0.
			viewDifferentOffset = 3.45f;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		} else {
			viewNormal = true;
			viewDifferentOffset = 1.62f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f*slowMoFactor);
			gunBack.renderer.enabled = false;
			chamberSmoke.gameObject.active = true;
			chamberSmokeOS.gameObject.active = false;
			gunBody.renderer.enabled = true;
			hammer.renderer.enabled = true;
			hammerOtherSide.renderer.enabled = false;
			capHolder.renderer.enabled = false;
			if (isTutorialOn) TutorialStep(tutorialStep);
			unloadParent.transform.localPosition = new Vector3(0,0,0);
			Vector3 ammoChangePosition = ammoChangeCollider.transform.localPosition;
			ammoChangePosition.x = ammoChangeColliderPosition;
			ammoChangeCollider.transform.localPosition = ammoChangePosition;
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
	/// This only opens the menu; closing goes through CheckCloseSettings. isBusy blocks a reopen
	/// during the one-frame toggle.
	/// </summary>
	public void CheckSettings () 
	{
		if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy) StartCoroutine(ToggleSettings());
	}
	
	/// <summary>
	/// Shows or hides the settings panel and its options together and swaps which top button is
	/// visible. isBusy is held for one frame so other handlers skip the same press.
	/// </summary>
	public IEnumerator ToggleSettings () 
	{
		isBusy = true;
		if (isSettingsMenu == true) {
			audio.PlayOneShot(menuSound1);
			isSettingsMenu = false;
			GUISettingsButton.guiTexture.texture = settingsButtonInactiveGUI;
			settingsMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = false;
			unlimitedAmmoGUI.guiTexture.enabled = false;
			thumbstickControlGUI.guiTexture.enabled = false;
			otherSideGUI.guiTexture.enabled = true;
			topMenuGUI.guiTexture.enabled = false;
			
		} else {
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled = true;
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;
			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;
			if (isTutorialOn) ToggleTutorialObjects();
		}
		yield return null;
		isBusy = false;
	}
	
	public void CheckCloseSettings () 
	{
		// && binds tighter than ||, so this closes on a tap outside the panel that is not on the
		// select-gun button, or on any tap of the close button.
		if (settingsMenuGUI.guiTexture.HitTest(fingerPos) == false && isSettingsMenu && GUIControlSelectGun.guiTexture.HitTest(fingerPos) == false || GUIControlCloseMenu.guiTexture.HitTest(fingerPos)) {
			StartCoroutine(ToggleSettings());
		}
	}
	
	public void CheckTutorial () 
	{
		if (GUITutorialButton.guiTexture.HitTest(fingerPos)) ToggleTutorialObjects ();
	}
	
	/// <summary>
	/// Opening the tutorial leaves slow motion and returns the camera to normal zoom, which with
	/// the silencer in the wide view means detaching the silencer. Closing fades out every hint
	/// that is showing.
	/// </summary>
	public void ToggleTutorialObjects () 
	{
		if (isTutorialOn == false) {
			if (isSlowMo == true) SlowMo();
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.guiTexture.enabled = true;
			if (!silenced) {
				if (zoomedIn == true) StartCoroutine(Zoom());
			} else {
				if (zoomedOut == true) ToggleSilencer(); else if (zoomedIn == true) StartCoroutine(Zoom());		
			}
			TutorialStep(tutorialStep);
		} else {
			isTutorialOn = false;
			tutorialText.guiTexture.enabled = false;
			TutorialArrow.guiTexture.enabled = false;
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
			if (TutorialTrigger.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialTrigger));
			if (TutorialChamber.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialChamber));
			if (TutorialHammer.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialHammer));
			if (TutorialArrow.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialArrow));
		}
	}
	
	/// <summary>
	/// Slides the tutorial arrow toward arrowDestination, covering about 4·deltaTime/slowMoFactor
	/// of the gap each step, until the tutorial leaves step 4 or is closed.
	/// </summary>
	public IEnumerator AnimateArrow () 
	{
		TutorialArrow.guiTexture.enabled = true;
		Transform arrowTransform = null;
		arrowTransform = TutorialArrow.transform;
		arrowAnimating = true;
		while (tutorialStep == 4 && isTutorialOn) {
			float a;
			Vector3 newArrowPosition;
			a = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime*4/slowMoFactor);
			newArrowPosition = arrowTransform.position;
			newArrowPosition.x = a;
			arrowTransform.position = newArrowPosition;
			yield return new WaitForSeconds(0.016f);
		}
		arrowAnimating = false;
	}
	
	/// <summary>
	/// The fire button texture goes active on any press over it, even when firing is blocked.
	/// Update's release handler sets it back to inactive.
	/// </summary>
	public void CheckFireButton () 
	{
		if (GUIFireButton.guiTexture.HitTest(fingerPos)) {
			if (!isBusy && !isFiring) {
				FireFromButton();
				cameraControlScript.SetNavigate(false);
			}
			GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
		}
	}
	
	/// <summary>
	/// Fires when the hammer is cocked and either a charge is chambered and nothing is busy or
	/// firing, or unlimited ammo is on and nothing is busy. Otherwise a cocked hammer just falls
	/// with an empty click.
	/// </summary>
	public void FireFromButton () 
	{
		if ((!isBusy && !isFiring && isChambered && isHammered) || (!isBusy && unlimitedAmmo && isHammered)) StartCoroutine(FireGun()); else if (isHammered) {
			gunBody.animation.Play("HammerForward");
			isHammered = false;
			audio.PlayOneShot(emptyClick);
		}
	}
	
	/// <summary>
	/// The clip indicator acts as a one-tap reload button that advances to the next stage: start
	/// the tilt, finish when already chambered, pour powder, use the plunger, auto-load ammo, then
	/// finish.
	/// </summary>
	public void CheckReloadButton () 
	{
		if (clipIndicator.guiTexture.HitTest(fingerPos)) {
			// StartReload sets isTilting before its first yield, so the second test below fails
			// for the same tap and it cannot fall through into a later stage.
			if (!isTilted && !isTilting && !isChambered && !flaskOnScreen) StartCoroutine(StartReload());
			if (isTilted && !isTilting) {
				if (isChambered) StartCoroutine(FinishReload()); else {
					if (flaskNeedsGuiding && !flaskIsLoading) {
						if (!gettingNewFlask) StartCoroutine(LoadFlaskAuto());
					} else {
						if (plungerOnscreen) {
							if (plungerNeedsGuiding && !plungerPlunging && !isPlunged) {
								StartCoroutine(UsePlunger());
							}
						} else {
							if (isPlunged) {
								if (nailsLoaded == 0 && bigBallsLoaded == 0 && ballsLoaded == 0) {
									if (!loadingAmmoAutomatically) StartCoroutine(LoadAmmoAuto());
								} else {
									StartCoroutine(FinishReload());
								}
							}
						}
					}
				}
			}
		}
	}

	
	/// <summary>
	/// Spawns five pieces for nails or small balls, or one for a large ball, at the fixed auto
	/// point and timeBetweenSpawn apart. The flag is held one more second so repeat taps add no
	/// more.
	/// </summary>
	public IEnumerator LoadAmmoAuto () 
	{
		loadingAmmoAutomatically = true;
		spawnCreationPoint = autoSpawnCreationPoint;
		switch (selectedAmmo) {
			case "nails":
			StartCoroutine(SpawnAmmo());
			yield return new WaitForSeconds(timeBetweenSpawn);
			StartCoroutine(SpawnAmmo());
			yield return new WaitForSeconds(timeBetweenSpawn);
			StartCoroutine(SpawnAmmo());
			yield return new WaitForSeconds(timeBetweenSpawn);
			StartCoroutine(SpawnAmmo());
			yield return new WaitForSeconds(timeBetweenSpawn);
			StartCoroutine(SpawnAmmo());
			break;
			case "smallBalls":
			StartCoroutine(SpawnAmmo());
			yield return new WaitForSeconds(timeBetweenSpawn);
			StartCoroutine(SpawnAmmo());
			yield return new WaitForSeconds(timeBetweenSpawn);
			StartCoroutine(SpawnAmmo());
			yield return new WaitForSeconds(timeBetweenSpawn);
			StartCoroutine(SpawnAmmo());
			yield return new WaitForSeconds(timeBetweenSpawn);
			StartCoroutine(SpawnAmmo());
			break;
			case "largeBall":
			StartCoroutine(SpawnAmmo());
			yield return new WaitForSeconds(timeBetweenSpawn);
			break;
		}
		yield return new WaitForSeconds(1);
		loadingAmmoAutomatically = false;
	}
	
	/// <summary>
	/// Plays the automatic pour, then brings in the plunger, and leaves the state that the plunger
	/// stage expects: powder loaded and plunger waiting.
	/// </summary>
	public IEnumerator LoadFlaskAuto () 
	{
		flaskIsLoading = true;
		flask.animation.Play("FlaskLoadAuto");
		yield return new WaitForSeconds(1);
		plunger.animation.Play("Appear");
		yield return new WaitForSeconds(0.75f);
		flaskIsLoading = false;
		flaskNeedsGuiding = false;
		hasGunPowder = true;
		plungerOnscreen = true;
		plungerNeedsGuiding = true;
	}
	
	/// <summary>
	/// Plays the plunger's move to the muzzle, the packing stroke and its exit (0.52 + 0.8 + 0.52
	/// s), then opens ammo selection.
	/// </summary>
	public IEnumerator UsePlunger () 
	{
		plungerPlunging = true;
		plunger.animation.Play("MuzzlePosition");
		yield return new WaitForSeconds(0.52f);
		plunger.animation.Play("Pack");
		audio.PlayOneShot(slideRodSound);
		yield return new WaitForSeconds(0.8f);
		plunger.animation.Play("DisappearFromMuzzle");
		yield return new WaitForSeconds(0.52f);
		plungerPlunging = false;
		isPlunged = true;
		plungerOnscreen = false;
		plungerNeedsGuiding = false;
		ShowAmmoSelect();
		TutorialStep(6);
	}
	
	/// <summary>
	/// Enables the ammo indicators and the colliders that take ammo touches, shows the texture for
	/// the current kind and lets SlideTouch spawn ammo.
	/// </summary>
	public void ShowAmmoSelect () 
	{
		ammoIndicatorGUI.guiTexture.enabled = true;
		ammoSelectionIndicatorGUI.guiTexture.enabled = true;
		ammoControlCollider.active = true;
		ammoChangeCollider.active = true;
		muzzleCollider1.SetActiveRecursively(true);
		switch (selectedAmmo) {
			case "nails":
			ammoSelectionIndicatorGUI.guiTexture.texture = ammoNailTexture;
			break;
			case "smallBalls":
			ammoSelectionIndicatorGUI.guiTexture.texture = ammoSmallBallTexture;
			break;
			case "largeBall":
			ammoSelectionIndicatorGUI.guiTexture.texture = ammoLargeBallTexture;
			break;
		}
		loadAmmoOnTouch = true;
	}
	
	/// <summary>
	/// Reverses ShowAmmoSelect and stops touch spawning.
	/// </summary>
	public void HideAmmoSelect () 
	{
		ammoIndicatorGUI.guiTexture.enabled = false;
		ammoSelectionIndicatorGUI.guiTexture.enabled = false;
		ammoControlCollider.active = false;
		ammoChangeCollider.active = false;
		muzzleCollider1.SetActiveRecursively(false);
		loadAmmoOnTouch = false;
	}
	
	/// <summary>
	/// Ends a reload: it de-tilts the gun, marks it chambered, hides ammo selection and restores
	/// the other controls. isTilting covers the 0.6 s animation.
	/// </summary>
	public IEnumerator FinishReload () 
	{
		isTilting = true;
		audio.PlayOneShot(menuSound1);
		isTilted = false;
		isReloading = false;
		// isChambered is tested before it is set below, so an aborted reload shows step 3 and a
		// completed one shows step 1.
		if (isChambered) TutorialStep(1); else TutorialStep(3);
		yield return new WaitForSeconds(0.05f);
		gunBody.animation.Play("ReloadDeTilt");
		flaskOnScreen = false;
		isChambered = true;
		HideAmmoSelect();
		otherColliders.SetActiveRecursively(true);
		ammoControlCollider.active = false;
		yield return new WaitForSeconds(0.55f);
		isTilting = false;
		GarbageCollect();
		if (isHammered) TutorialStep(2); else TutorialStep(1);
	}
	
	/// <summary>
	/// Forces a managed garbage collection and unloads unreferenced assets after a reload.
	/// </summary>
	public void GarbageCollect () 
	{
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Tilts the gun into the reload pose and brings in the powder flask after 0.15 s. isTilting is
	/// held for 0.7 s in total.
	/// </summary>
	public IEnumerator StartReload () 
	{
		isTilting = true;
		audio.PlayOneShot(menuSound2);
		isReloading = true;
		isTilted = true;
		TutorialStep(4);
		gunBody.animation.Play("Tilt");
		yield return new WaitForSeconds(0.15f);
		flask.animation.Play("FlaskAppear");
		flaskOnScreen = true;
		flaskNeedsGuiding = true;
		// Parenting the flask collider to the flask makes the drag target move with the flask
		// animation.
		flaskControl.transform.parent = flask.transform;
		// Turns off the normal controls for the whole reload. FinishReload turns them back on.
		otherColliders.SetActiveRecursively(false);
		yield return new WaitForSeconds(0.55f);
		isTilting = false;
	}
	
	/// <summary>
	/// Both coroutines only pause, and only when viewing the other side.
	/// </summary>
	public IEnumerator HideChamber () 
	{	
		if (!viewNormal) yield return new WaitForSeconds(0.05f);
	}	
	
	public IEnumerator ShowChamber () 
	{	
		if (!viewNormal) yield return new WaitForSeconds(0.2f*slowMoFactor);
	}
	
	/// <summary>
	/// Sets ammo to 7, shows the full clip and plays the bump animation that matches the top-lock
	/// state.
	/// </summary>
	public void Bump () 
	{
		ammo = 7;
		audio.PlayOneShot(reload3);
		clipIndicator.guiTexture.texture = ammo6;
		if (!topLock) {
			gunBody.animation.Rewind("Bump");
			gunBody.animation.Play("Bump");
		} else {
			gunBody.animation.Rewind("BumpToplock");
			gunBody.animation.Play("BumpToplock");
		}
	}
	
	/// <summary>
	/// Casts up to 5 units from the press point and acts on the named collider it hits: the
	/// trigger, when not zoomed in, uses the same firing rule as FireFromButton, and the ammo
	/// control cycles the ammo kind.
	/// </summary>
	public void CheckColliders () 
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = new RaycastHit();
		if (Physics.Raycast(ray, out hit, 5)) {
			Transform fingerTransform = hit.transform;
			if (hit.collider.name == "TriggerControl" && !isBusy && !zoomedIn) { 
				if ((!isBusy && !isFiring && isChambered && isHammered) || (!isBusy && unlimitedAmmo && isHammered)) StartCoroutine(FireGun()); else if (isHammered) {
					gunBody.animation.Play("HammerForward");
					isHammered = false;
					audio.PlayOneShot(emptyClick);
				}
			}
			// Cycles smallBalls → largeBall → nails → smallBalls. Any other value is left
			// unchanged.
			if (hit.collider.name == "AmmoChangeControl" && !isBusy) {
				audio.PlayOneShot(menuSound1);
				switch (selectedAmmo) {
					case "smallBalls":
					selectedAmmo = "largeBall";
					ammoSelectionIndicatorGUI.guiTexture.texture = ammoLargeBallTexture;
					break;
					case "largeBall":
					selectedAmmo = "nails";
					ammoSelectionIndicatorGUI.guiTexture.texture = ammoNailTexture;
					break;
					case "nails":
					selectedAmmo = "smallBalls";
					ammoSelectionIndicatorGUI.guiTexture.texture = ammoSmallBallTexture;
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Drops the hammer, clears all charge and reload state after 0.1 s, waits frizzenTime, then
	/// plays the shot. isBusy blocks other actions for the whole sequence.
	/// </summary>
	public IEnumerator FireGun () 
	{
		isBusy = true;
		TutorialStep(3);
		gunBody.animation.Rewind("FireHammer");
		gunBody.animation.Play("FireHammer");
		yield return new WaitForSeconds(0.1f*slowMoFactor);
		isReloadable = true;
		isChambered = false;
		isPlunged = false;
		hasGunPowder = false;
		isHammered = false;
		bigBallsLoaded = 0;
		nailsLoaded = 0;
		ballsLoaded = 0;
		if (frizzenTime > 0) yield return new WaitForSeconds(frizzenTime*slowMoFactor);
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		StartCoroutine(Flash());
		isBusy = false;
	}
	
	public void EjectShell () 
	{ 
	}
	
	/// <summary>
	/// Spins a shell on an 8×8 sprite sheet. The first pass steps columns by 1+fast (fast = 1 gives
	/// columns 0,2,4,6) down rows 0.0625 apart, and the second pass steps by 2.
	/// </summary>
	public IEnumerator ShellSpin (GameObject shell, int fast)
	{		
		yield return new WaitForSeconds(0.02f);
		var j = 0;
		var i = 0;
		while (j < 8) {
			i = 0;
			while (i < 8) {
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f*i,j*-0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i = i + 1 + fast;
			}
			j += 1;
		}
        // Both passes cover only rows 0 to 7 at -0.0625 each, half of the texture height.
        j = 0;
        while (j < 8) {
			i = 0;
			while (i < 8) {
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f*i,j*-0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i += 2;
			}
			j += 1;
		}
	}
	
	/// <summary>
	/// Maps ammo 0–6 to the clip texture. Other values leave the texture as it is.
	/// </summary>
	public void UpdateClip () 
	{
		switch (ammo) {
			case 0:
			clipIndicator.guiTexture.texture = ammo0;
			break;
			case 1:
			clipIndicator.guiTexture.texture = ammo1;
			// With unlimited ammo, reaching one round refills: ammo becomes 7 and all six slots
			// are marked filled.
			if (unlimitedAmmo) {
				ammo = 7;
				position1 = true;
				position2 = true;
				position3 = true;
				position4 = true;
				position5 = true;
				position6 = true;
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
		}
	}
	
	/// <summary>
	/// An unsilenced shot shows the muzzle flash from its first frame with the normal report, and a
	/// silenced shot only plays the quieter sound. Smoke follows 0.2 s later.
	/// </summary>
	public IEnumerator Flash () 
	{
		if (!silenced) {
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			audio.PlayOneShot(gunShot);
		} else audio.PlayOneShot(silencedGunShot);
		yield return new WaitForSeconds(0.200f);
        StartCoroutine(MuzzleSmoke());
	}
	
	/// <summary>
	/// Smoke thins over 2.5 s in 0.5 s steps (min/max 10/7, 7/4, 4/1, 2/1). The emitter is then
	/// stopped and reset to 15/10, the rates the next shot starts with.
	/// </summary>
	public IEnumerator MuzzleSmoke () 
	{
		muzzleSmoke.emit = true;
		yield return new WaitForSeconds(0.5f);
		muzzleSmoke.maxEmission = 10;
		muzzleSmoke.minEmission = 7;
		yield return new WaitForSeconds(0.5f);
		muzzleSmoke.maxEmission = 7;
		muzzleSmoke.minEmission = 4;
		yield return new WaitForSeconds(0.5f);
		muzzleSmoke.maxEmission = 4;
		muzzleSmoke.minEmission = 1;
		yield return new WaitForSeconds(0.5f);
		muzzleSmoke.maxEmission = 2;
		muzzleSmoke.minEmission = 1;
		yield return new WaitForSeconds(0.5f);
		muzzleSmoke.emit = false;
		muzzleSmoke.maxEmission = 15;
		muzzleSmoke.minEmission = 10;
	}

	public void EjectBullet () 
	{
	}
	
	/// <summary>
	/// Same spin as ShellSpin but offset 0.5 in v, so it reads the other half of the sheet.
	/// </summary>
	public IEnumerator BulletSpin (GameObject bullet, int fast) 
	{		
		yield return new WaitForSeconds(0.02f);
		var j = 0;
		var i = 0;
		while (j < 8) {
			i = 0;
			while (i < 8) {
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f*i,0.5f+j*-0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i = i + 1 + fast;
			}
			j += 1;
		}
        j = 0;
        while (j < 8) {
			i = 0;
			while (i < 8) {
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f*i,0.5f+j*-0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i += 2;
			}
			j += 1;
		}
	}
	
	/// <summary>
	/// Holds isFiring for 0.5 s and slideHold for 0.7 s.
	/// </summary>
	public IEnumerator TriggerHold () 
	{
		isFiring = true;
		slideHold = true;
		yield return new WaitForSeconds(0.5f);
		isFiring = false;
		yield return new WaitForSeconds(0.2f);
		slideHold = false;
	}
	
	public void CheckSlide () 
	{
	}

	public void SetFilteredTexture (Texture2D newTexture) 
	{
	}
	
	/// <summary>
	/// Spawns one ammo piece of the selected kind at spawnCreationPoint with a random rotation,
	/// gives it a small push and spin, and clears waitingForSpawn after timeBetweenSpawn.
	/// </summary>
	public IEnumerator SpawnAmmo () 
	{ 
		GameObject ammoObject = null;
		ammoObjectRotationReference.transform.position = spawnCreationPoint;
		// The rotation reference is rotated to a random orientation (integer Random.Range, so 0 to
		// 358 degrees per axis) and its rotation is handed to Instantiate.
		ammoObjectRotationReference.transform.localEulerAngles = new Vector3(Random.Range(0,359),Random.Range(0,359),Random.Range(0,359));
		// Integer range 1 to 10. Values 1 to 5 choose the first nail prefab and 6 to 10 the
		// second, an even split.
		var randomNailReference = Random.Range(1,11);
		switch (selectedAmmo) {
			case "nails":
			if (randomNailReference < 6) {
				ammoObject = Instantiate(NailPrefab, spawnCreationPoint, ammoObjectRotationReference.transform.rotation) as GameObject;
			} else {
				ammoObject = Instantiate(NailPrefab2, spawnCreationPoint, ammoObjectRotationReference.transform.rotation) as GameObject;
			}
			break;
			case "smallBalls":
			ammoObject = Instantiate(SmallBallPrefab, spawnCreationPoint, ammoObjectRotationReference.transform.rotation) as GameObject;
			break;
			case "largeBall": 
			ammoObject = Instantiate(LargeBallPrefab, spawnCreationPoint, ammoObjectRotationReference.transform.rotation) as GameObject;
			break;
		}
		// Sideways force drawn from [-divergence, divergence] on x, plus a fixed torque, so pieces
		// scatter and tumble.
		ammoObject.rigidbody.AddForce(new Vector3(Random.Range(-divergence,divergence),0,0));
		ammoObject.rigidbody.AddTorque(1,1,1);
		yield return new WaitForSeconds(timeBetweenSpawn);
		waitingForSpawn = false;
	}
	
	/// <summary>
	/// Counts one loaded piece of the given kind, plays its sound and moves the tutorial to step 7.
	/// An unknown kind still advances the tutorial.
	/// </summary>
	public void LoadAmmo (string ammoType) 
	{ 
		switch (ammoType) {
			case "nails": 
			nailsLoaded += 1;
			audio.PlayOneShot(nailAmmoLoadSound); 
			break;
			case "bigBalls": 
			bigBallsLoaded += 1;
			audio.PlayOneShot(largeAmmoLoadSound); 
			break;
			case "balls": 
			ballsLoaded += 1;
			audio.PlayOneShot(smallAmmoLoadSound); 
			break;
		}
		TutorialStep(7);
	}
	
	/// <summary>
	/// Handles the drag controls for the current frame. It raycasts the finger up to 5 units and
	/// acts on the named collider it hits. Each drag records its start point on first contact, and
	/// Update's release handler clears it.
	/// </summary>
	public IEnumerator SlideTouch () 
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = new RaycastHit();
		if (Physics.Raycast(ray, out hit, 5)) {
			// Touch spawning runs only while ammo selection is shown, and waitingForSpawn limits
			// it to one piece per timeBetweenSpawn while the finger is held.
			if (hit.collider.name == "AmmoControl" && !movingToOtherSide && !isBusy) {
				if (!ammoTouched) ammoTouched = true;
				if (loadAmmoOnTouch && !waitingForSpawn) {
					waitingForSpawn = true; 
					spawnCreationPoint = hit.point;
					StartCoroutine(SpawnAmmo());
				}
			}
			
			// The on-model trigger responds only when zoomed in. A leftward drag rotates it, and
			// near full travel fires by the same rule as FireFromButton.
			if (hit.collider.name == "TriggerControl" && !movingToOtherSide && !isBusy && zoomedIn) {
				if (!triggerTouched) {
					slidingTrigger = true;
					triggerTouched = true;
					triggerTouchPosition = hit.point.x;
				}
				triggerOffset = hit.point.x-triggerTouchPosition;
				var tempTrigger = trigger.transform.localEulerAngles;
				// Angle is offset × -400 clamped to 0..15 degrees. A 0.03 leftward drag gives 12
				// degrees, and 0.04 gives 16, clamped to 15, which passes 14 and fires.
				tempTrigger.z = Mathf.Clamp(triggerOffset*-400,0,15);
				trigger.transform.localEulerAngles = tempTrigger;
				if (trigger.transform.localEulerAngles.z > 14 && !isFiring) {
					if ((!isBusy && !isFiring && isChambered && isHammered) || (!isBusy && unlimitedAmmo && isHammered)) StartCoroutine(FireGun()); else if (isHammered) {
						gunBody.animation.Play("HammerForward");
						isHammered = false;
						audio.PlayOneShot(emptyClick);
					}
				}
			}
			
			// The flask follows the finger during a reload, and reaching the pour zone starts
			// powder loading.
			if (hit.collider.name == "FlaskControl" && !movingToOtherSide && isReloading) {
				if (!flaskTouched) {
					flaskTouched = true;
					flaskTouchedOnce = true;
					flaskControlOriginalPosition = hit.point.y;
					flaskControlOriginalPositionX = hit.point.x;
					flaskReturnPosition = flask.transform.localPosition;
				}
				var flaskControlCurrentPosition = hit.point.y;
				flaskControlCurrentPositionX = hit.point.x;
				// The finger's offset is multiplied by 10, with x reversed, so 0.1 of finger
				// movement up moves the flask 1 unit up.
				var flaskControlOffset = (flaskControlCurrentPosition-flaskControlOriginalPosition)*10;
				var flaskControlOffsetX = (flaskControlCurrentPositionX-flaskControlOriginalPositionX)*-10;
				// The collider grows while dragging so the finger stays on it. Release restores
				// 0.25 × 0.13.
				flaskControl.size = new Vector3(0.3f,0.3f,0.05f);
				if (flaskOnScreen) {
					flaskTransform.localPosition = flaskReturnPosition+new Vector3(flaskControlOffsetX,flaskControlOffset,0);
					var flaskPosition = flaskTransform.localPosition;
					// The pour zone is local x between -0.8 and 1.6 and y between 2 and 5.
					// flaskLoading stops later frames' SlideTouch runs from starting the sequence
					// again.
					if (!(flaskPosition.x <= -0.8f) && !(flaskPosition.x >= 1.6f) && !(flaskPosition.y >= 5) && !(flaskPosition.y <= 2) && !flaskLoading) {
						flaskLoading = true;
						flask.animation.Play("FlaskLoad");
						yield return null;
						TutorialStep(5);
						yield return new WaitForSeconds(0.5f);
						flaskOnScreen = false;
						flaskNeedsGuiding = false;
						flaskTouchedOnce = false;
						plunger.animation.Play("Appear");
						yield return new WaitForSeconds(0.75f);
						plunger.renderer.enabled = true;
						plungerOnscreen = true;
						yield return new WaitForSeconds(0.5f);
						flaskLoading = false;
						flaskNeedsGuiding = false;
						hasGunPowder = true;
						plungerNeedsGuiding = true;
					}
				}
			}
			
			// The plunger drag uses the same offset scheme as the flask and packs once it reaches
			// the muzzle zone.
			if (hit.collider.name == "PlungerControl" && !movingToOtherSide && isReloading) {
					if (!plungerTouched) {
						plungerTouched = true;
						plungerTouchedOnce = true;
						plungerTouchPosition = hit.point;
						plungerReturnPosition = plunger.transform.localPosition;
					}
					plungerOffset.y = (hit.point.y-plungerTouchPosition.y)*10;
					plungerOffset.x = (hit.point.x-plungerTouchPosition.x)*-10;
					if (plungerOnscreen) {
						plungerTransform.localPosition = plungerReturnPosition+new Vector3(plungerOffset.x,plungerOffset.y,0);
						var plungerPosition = plungerTransform.localPosition;
						// Muzzle zone is local x between -1.27 and -0.7 and y between 5 and 5.5.
						// plungerPlunging blocks repeat triggers from later frames.
						if (!(plungerPosition.x <= -1.27f) && !(plungerPosition.x >= -0.7f) && !(plungerPosition.y >= 5.5f) && !(plungerPosition.y <= 5) && !plungerPlunging) {
							plungerPlunging = true;
							plunger.animation.Play("Pack");
							audio.PlayOneShot(slideRodSound); 
							yield return null;
							yield return new WaitForSeconds(0.75f);
							plunger.animation.Play("DisappearFromMuzzle");
							TutorialStep(6);
							yield return new WaitForSeconds(0.5f);
							plungerPlunging = false;
							isPlunged = true;
							plungerOnscreen = false;
							plungerNeedsGuiding = false;
							ShowAmmoSelect();
						}
					}
				}
			
			// Dragging past 0.025 from the first contact cocks or uncocks the hammer. For example,
			// a 0.03 leftward drag gives -0.03, which cocks it.
			if (hit.collider.name == "HammerControl" && !movingToOtherSide && !isBusy) {
				if (!hammerTouched) {
					hammerTouched = true;
					hammerOffset = hit.point.x;
				}
				hammerCalc = hit.point.x-hammerOffset;
				
				if (!(hammerCalc >= -0.025f) && !slidingHammer && !isHammered && hammerCanSlide) {
					slidingHammer = true;
					// hammerCanSlide stays false until release, so one touch can change the hammer
					// only once.
					hammerCanSlide = false;
					isHammered = true;
					gunBody.animation.Rewind("HammerBack");
					gunBody.animation.Play("HammerBack");
					audio.PlayOneShot(pullBack);
					if (isChambered) TutorialStep(2); else TutorialStep(3);
					yield return new WaitForSeconds(0.01f);
					slidingHammer = false;
				} 
				if (!(hammerCalc <= 0.025f) && !slidingHammer && isHammered && hammerCanSlide) {
					slidingHammer = true;
					hammerCanSlide = false;
					isHammered = false;
					gunBody.animation.Rewind("HammerForward");
					gunBody.animation.Play("HammerForward");
					audio.PlayOneShot(letGo);
					if (isChambered) TutorialStep(1); else TutorialStep(3);
					yield return new WaitForSeconds(0.01f);
					slidingHammer = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Brings a replacement flask after a dropped one. gettingNewFlask keeps LoadFlaskAuto from
	/// starting meanwhile, and resetting flaskAcceleration makes the next fall start slow.
	/// </summary>
	public IEnumerator GetNewFlask () 
	{
		gettingNewFlask = true;
		yield return new WaitForSeconds(0.15f);
		if (!gotNewFlask) {
			flask.animation.Play("FlaskAppear");
		}
		flaskOnScreen = true;
		flaskNeedsGuiding = true;
		yield return new WaitForSeconds(0.3f);
		flaskAcceleration = 0;
		gotNewFlask = true;
		gettingNewFlask = false;
	}
	
	/// <summary>
	/// Plunger counterpart of GetNewFlask. It also resets the shared fall speed.
	/// </summary>
	public IEnumerator GetNewPlunger () 
	{
		yield return new WaitForSeconds(0.15f);
		if (!gotNewPlunger) {
			plunger.animation.Play("Appear");
		}
		plungerOnscreen = true;
		plungerNeedsGuiding = true;
		yield return new WaitForSeconds(0.3f);
		flaskAcceleration = 0;
		gotNewPlunger = true;
	}
	
	/// <summary>
	/// Started on every release. It clears slidingBullets after a delay.
	/// </summary>
	public IEnumerator ReloadHold () 
	{
		// In slow motion this waits 1·0.25·2 = 0.5 scaled seconds, which is 2 real seconds at
		// scale 0.25. At normal speed it waits 1 second.
		if (isSlowMo) yield return new WaitForSeconds(1*slowMoFactor*2); else yield return new WaitForSeconds(1);
		slidingBullets = false;
	}
	
	/// <summary>
	/// Stores the step and shows its text page even while the tutorial is off. The hint graphics
	/// fade in or out only while it is on.
	/// </summary>
	public void TutorialStep (int newStep) 
	{
		tutorialStep = newStep;
		switch (tutorialStep) {
			case 1:
			tutorialText.guiTexture.texture = tutorialStep1;
			// Hint positions are GUITexture screen fractions. The hammer hint mirrors horizontally
			// and swaps to a reversed texture on the other side.
			if (viewNormal) {
				TutorialHammer.transform.position = new Vector3(0.3856831f,0.6770574f,1);
				TutorialHammer.guiTexture.texture = slideHammer;   
			} else {
				TutorialHammer.transform.position = new Vector3(0.5827168f,0.6770574f,1);
				TutorialHammer.guiTexture.texture = slideHammerReverse; 
			}
			
			if (isTutorialOn) {
				if (TutorialHammer.guiTexture.enabled == false) StartCoroutine(FadeIn(TutorialHammer));
				if (TutorialChamber.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialChamber));
				if (TutorialTrigger.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialTrigger));
			}
			break;
			case 2:
			tutorialText.guiTexture.texture = tutorialStep2;  
			if (viewNormal) TutorialTrigger.transform.position = new Vector3(0.4227445f,0.4573049f,0); else TutorialTrigger.transform.position = new Vector3(0.5766554f,0.4573049f,0);
			if (isTutorialOn) {
				if (TutorialHammer.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialHammer));
				if (TutorialArrow.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialArrow));
				if (TutorialChamber.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialChamber));
				if (TutorialTrigger.guiTexture.enabled == false) StartCoroutine(FadeIn(TutorialTrigger));
			}
			break;
			case 3:
			tutorialText.guiTexture.texture = tutorialStep3; 
			if (isTutorialOn) {
				if (TutorialHammer.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialHammer));
				if (TutorialTrigger.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialTrigger));
				if (TutorialChamber.guiTexture.enabled == false) StartCoroutine(FadeIn(TutorialChamber));
			}	
			break;
			case 4:
			tutorialText.guiTexture.texture = tutorialStep4;
			if (isTutorialOn) {
				if (TutorialChamber.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialChamber));
			}
			break;
			case 5:
			tutorialText.guiTexture.texture = tutorialStep5;
			if (isTutorialOn) {
				if (TutorialChamber.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialChamber));
				if (TutorialHammer.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialHammer));
				if (TutorialTrigger.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialTrigger));
			}
			break;
			case 6:
			tutorialText.guiTexture.texture = tutorialStep6; 
			if (isTutorialOn) {	
				if (TutorialArrow.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialArrow));
				if (TutorialChamber.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialChamber));
				if (TutorialHammer.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialHammer));
				if (TutorialTrigger.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialTrigger));
			}
			break;
			case 7:
			tutorialText.guiTexture.texture = tutorialStep7;
			if (isTutorialOn) {		
				if (TutorialArrow.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialArrow));
				if (TutorialChamber.guiTexture.enabled == false) StartCoroutine(FadeIn(TutorialChamber));
				if (TutorialHammer.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialHammer));
				if (TutorialTrigger.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialTrigger));
			}
			break;
		}
	}
	
	
	/// <summary>
	/// Shows a hint by raising alpha from 0 by 0.025 per frame, about 20 frames, then fixes it at
	/// 0.5.
	/// </summary>
	public IEnumerator FadeIn (GUITexture fadeIn)
	{
		var cStart = fadeIn.color;
		cStart.a = 0;
		fadeIn.color = cStart;
		fadeIn.guiTexture.enabled = true;
		for(float f = 0; f < 0.5f; f += 0.025f) {
			var cTemp = fadeIn.color;
			cTemp.a = f;	
			fadeIn.color = cTemp;
			yield return null;
		}
		var cTemp2 = fadeIn.color;
		cTemp2.a = 0.5f;	
		fadeIn.color = cTemp2;
	}

	/// <summary>
	/// Lowers alpha from 0.5 by 0.025 per frame, disables the hint and then sets alpha back to 0.5,
	/// so a later direct enable, as in AnimateArrow, shows it at half opacity.
	/// </summary>
	public IEnumerator FadeOut (GUITexture fadeOut)
	{	
		for(float f = 0.5f; f > 0; f -= 0.025f) {
			var cTemp = fadeOut.color;
			cTemp.a = f;	
			fadeOut.color = cTemp;
			yield return null;
		}
		
		fadeOut.guiTexture.enabled = false;
		var cTemp2 = fadeOut.color;
		cTemp2.a = 0.5f;	
		fadeOut.color = cTemp2;
	}

	/// <summary>
	/// Fetches the camera control and muzzle animation scripts from their objects, hides the muzzle
	/// flash and parents it to the gun body so it moves with the gun.
	/// </summary>
	public void Main () 
	{
		cameraControlScript = mainCamera.GetComponent(typeof(BlunderbussCameraControl)) as BlunderbussCameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
		newMuzzleFlash.transform.parent = gunBody.transform;
	}
	
}
