/*
 * Runs one interactive rifle model on a touch screen, driving its animations, sounds, camera and
 * on-screen menus from per-frame input. Update reads presses, releases and holds, then sends each
 * press to the hit-test handlers for whichever menu state is open: the gun view, the settings
 * menu, the rail picker or one rail's accessory buttons. Holds go to SlideTouch, which drags the
 * slide, cheek rest, magazine and stock by raycasting against named colliders. Firing paths such
 * as the fire button, the trigger collider and a shake of the device share the chambered, ammo,
 * isBusy and isFiring flags. Timed work runs as coroutines that set and clear those flags. Awake
 * fetches the camera-control and muzzle-animation components before Start reads them, and
 * cacheReturnPosition records rest positions 0.2 s after Start for later resets.
 */
using UnityEngine;
using System.Collections;

public class HK417Constructor : MonoBehaviour
{
	public GameObject gunBody;
	public GameObject gunBack;
	public GameObject muzzleFlash;
	public GameObject slide;
	public GameObject ejectionPort;
	public GameObject barrel;
	public GameObject barrelOS;
	public GameObject assaultBarrel;
	public GameObject assaultBarrelOS;
	public GameObject sniperBarrel;
	public GameObject sniperBarrelOS;
	public GameObject explosion;
	public GameObject flash;
	public GameObject newMuzzleFlash;	
	public GameObject ClipFull;
	public GameObject trigger;
	public GameObject grip;
	public GameObject gripOS;
	public GameObject holographic;
	public GameObject holographicOS;
	public GameObject scope;
	public GameObject scopeOS;
	public GameObject reflex;
	public GameObject reflexOS; 	
	public GameObject sightFront;
	public GameObject sightFrontOS;
	public GameObject sightBack;
	public GameObject sightBackOS;
	public GameObject stock01; 		
	public GameObject stock01OS;			
	public GameObject stock02; 		
	public GameObject stock02OS; 
	
	public BoxCollider stockControl;
	
	public BoxCollider	cheekControlOne;		
	public BoxCollider	cheekControlTwo;
	/// <summary>
	/// Set on the first frame a drag touches the cheek-rest collider, so the touch origin is
	/// captured once per drag. Cleared on release.
	/// </summary>
	public bool cheekRestTouched;
	/// <summary>
	/// Touch point where the current cheek drag began. It is stored as a Vector2, so the z part of
	/// the 3D hit point is dropped.
	/// </summary>
	public Vector2 cheekOriginalTouchPosition;
	public Vector2 cheekOffset;
	public Vector2 cheekCurrentPosition;
	public GameObject cheekRestFront; 		
	public GameObject cheekRestBack; 		
	public GameObject cheekRestFrontOS;			
	public GameObject cheekRestBackOS; 		
	/// <summary>
	/// Cheek rest's resting local y. It is resampled on every release, so the next drag adds its
	/// offset to where the last drag ended.
	/// </summary>
	public float cheekRestVertPos;
	public float cheekRestHorPos;
	
	public GameObject magazineBullet;
	
	public GameObject grenadeSlideControlCollider;
	public GameObject fireModeCollider;
	public GameObject magazineCollider;
	/// <summary>
	/// Magazine hit box. SlideTouch grows it to 0.3 x 0.3 while the magazine is held, and release
	/// shrinks it back to 0.09 x 0.12, so a fast finger stays on it during the drag.
	/// </summary>
	public BoxCollider magazineBoxCollider;
	/// <summary>
	/// Parent of the other touch colliders. It is switched off while the magazine is dragged or the
	/// view flips, so raycasts in those moments can only hit the active part.
	/// </summary>
	public GameObject otherColliders;
	public GameObject slideColliderControl;
	public Camera mainCamera;
	
	/// <summary>
	/// World x of the first touch on the stock collider. A later touch 0.05 units to either side of
	/// it collapses or extends the stock.
	/// </summary>
	public float	stockTouchOriginal;
	public bool stockTouched = true;
	public bool stockMoving;
	public bool stockExtended;
	
	/// <summary>
	/// Screen position of the latest press. Every GUI hit test reads it, so all handlers in one
	/// frame test the same point.
	/// </summary>
	private Vector3 fingerPos;
	/// <summary>
	/// Becomes true on the first frame with no release. Until then the Escape and Menu keys and all
	/// press, hold and release handling are ignored.
	/// </summary>
	public bool firstTouch;
	public bool backToSettings;
	
	public bool isRailMenu;
	public bool topRailActive;
	public bool midRailActive;
	public bool botRailActive;
	
	public GUITexture otherSideGUI;
	public GUITexture topMenuGUI;
	
	public GUITexture railOptions;
	public GUITexture accessoriesBackButton;
	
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
		
	public GUITexture GUIControlAccTopRail;	
	public GUITexture GUIControlAccMidRail;
	public GUITexture GUIControlAccBotRail;

	public GUITexture settingsMenuGUI;
	public GUITexture accessoriesMenuGUI;

	public GUITexture scopeAttachedGUI;
	public Texture2D scopeAttachedTexture;
	public Texture2D scopeDetachedTexture;

	public GUITexture holographicAttachedGUI;
	public Texture2D holographicAttachedTexture;
	public Texture2D holographicDetachedTexture;

	public GUITexture gripAttachedGUI;
	public Texture2D gripAttachedTexture;
	public Texture2D gripDetachedTexture;
	
	public GUITexture barrelAttachedGUI;
	public Texture2D sniperAttachedTexture;
	public Texture2D reconAttachedTexture;
	public Texture2D assaultAttachedTexture;
	
	public GUITexture slowMoGUI;
	public Texture2D slowMo2DTexture;
	public Texture2D fastMo2DTexture;

	public GUITexture	unlimitedAmmoGUI;
	public Texture2D	unlimitedAmmoTexture;
	public Texture2D	limitedAmmoTexture;

	public GUITexture thumbstickControlGUI;
	public Texture2D regularControlTexture;
	public Texture2D invertedControlTexture;

	public GUITexture silencerAttachedGUI;
	public Texture2D silencerAttachedTexture;
	public Texture2D silencerDetachedTexture;

	public GUITexture stockAttachedGUI;
	public Texture2D stockFixedTexture;
	public Texture2D stockAdjustableTexture;

	public GUITexture midAccessoriesGUI;
	public Texture2D infaredTexture;
	public Texture2D torchTexture;
	public Texture2D infaredAndTorchTexture;
	public GUITexture lowerAccessoriesGUI;
	public Texture2D grenadeTexture;
	public Texture2D gripTexture;
	public GUITexture upperAccessoriesGUI;
	public Texture2D scopeTexture;
	public Texture2D holographicTexture;
	public Texture2D nothingTexture;
	public Texture2D reflexTexture;
	public GUITexture knifeAttachedGUI;

	public GUITexture switchIndicator;
	public Texture2D switchAuto;
	public Texture2D switchSemi;
	public Texture2D switchSafe;
	
	public GUITexture barrelAccessoriesGUI;
	public Texture2D sniperTexture;
	public Texture2D reconTexture;
	public Texture2D assaultTexture;
	
	public GUITexture	tutorialText,
						tutorialTextSelection;
	public Texture2D	tutorialSelection556;
	public Texture2D	tutorialSelectionGrenade;
	public Texture2D	tutorialStep1,
						tutorialStep2,
						tutorialStep3,
						tutorialStep4,
						grenadeStep1,
						grenadeStep2,
						grenadeStep3,
						grenadeStep4,
						safetyOn;
	public GUITexture	TutorialArrow;
						
	public GUITexture	tutorialGrenade;
	public GUITexture	TutorialTrigger;
	
	public int	tutorialStep = 1;
	public int	tutorialGroup = 1;
	public bool isTutorialOn;
	
	public bool arrowAnimating,
				arrow2Animating;
	
	public float	arrowDestination;
	public bool firstBulletFired;
	public Transform cameraTransform;
				
	/// <summary>
	/// Ammo counter image. UpdateClip picks one of the textures below to match the current round
	/// count.
	/// </summary>
	public GUITexture clipIndicator;
	/// <summary>
	/// One image per round count from 20 down to 0, picked by the switch in UpdateClip.
	/// </summary>
	public Texture2D ammoBump;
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
	/// Screen-pixel coordinates of the last press, the last release and the current hold.
	/// CheckTutorial556 tests the press point against a fixed pixel box.
	/// </summary>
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
	public AudioClip sights;
	public AudioClip laserBeamOnSound;
	public AudioClip laserBeamOffSound;
	public AudioClip stockSlideSound;
	
	/// <summary>
	/// True while a finger rests on the fire button or the trigger collider. CheckAutoFire stops
	/// repeating once a release clears it.
	/// </summary>
	public bool triggerHeldDown;
	/// <summary>
	/// True for a short window after each release. While it is set, a new press does not refresh
	/// currentTapReference, so a fast re-tap cannot continue an auto-fire chain.
	/// </summary>
	public bool autoFireHold;
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	public bool isSwiping;
	/// <summary>
	/// Set by triggerHold or SlowTriggerHold for 0.2 s or 0.08 s after a shot. While set, it blocks
	/// the collider handlers, shake firing and the fire button.
	/// </summary>
	public bool isFiring;
	/// <summary>
	/// Set while Reload runs and for one frame in ToggleSettings. Firing and opening settings check
	/// it first.
	/// </summary>
	public bool isBusy;
	public bool userSliding;
	public bool triggerSliding;
	/// <summary>
	/// True when a round sits in the chamber. Only a chambered gun fires; otherwise the trigger
	/// plays the empty click.
	/// </summary>
	public bool chambered;
	public bool unlimitedAmmo = false;
	public bool regularThumbstick;
	public bool triggerPulledBack = false;
	public bool silenced;
	public bool knifeActive;
	public bool textureFiltered;
	public bool followingGrenade;
	public bool firingGrenade;
	public bool grenadeOnScreen = true;
	public bool canChangeTutorial = true;
	public bool zooming;
	public bool zoomedIn;
	public bool zoomedOut;
	public bool manualExplosionReturn;
	public bool holographicAttached;
	public bool reflexAttached;
	/// <summary>
	/// Barrel modes: exactly one of assault, recon or sniper is set by ToggleBarrel, starting from
	/// recon. They pick the barrel mesh, its position, the scope type and how the camera follows.
	/// </summary>
	public bool assaultMode;
	public bool reconMode = true;
	public bool sniperMode;
	
	public bool isSlowMo;
	public bool slideOffsetCalc;	
	public bool triggerOffsetCalc;
	/// <summary>
	/// Latches once the slide has been pulled past its limit during a drag. The pull-back sound
	/// then plays only once, and on release a round is chambered.
	/// </summary>
	public bool hammerSoundHasTriggered;

	public bool needsBump;
	public bool topLock;
	public bool movingToOtherSide;
	
	public	bool scopeAttached;
	public	bool laserAttached;
	public	bool infaredAttached;
	public	bool torchAttached;
	public	bool silencerAttached;
	public	bool gripAttached;
	public	bool nothingAttached;
	
	public	bool laserBeamOn;
	public	bool torchOn;
	
	public bool rearSightUp = true;
	public bool frontSightUp = true;
	
	/// <summary>
	/// True for the normal side of the gun, false for the mirrored side. Every attachment toggle
	/// enables the plain or the OS mesh to match.
	/// </summary>
	public bool viewNormal = true;
	/// <summary>
	/// Extra camera z added on top of originalCameraPosition. The Update lerps pull the camera
	/// toward it, so setting it moves the view smoothly.
	/// </summary>
	public float viewDifferentOffset;
	public float viewHeightJumpOffset;
	
	/// <summary>
	/// Rounds left in the magazine, apart from any round in the chamber. Every refill sets it to
	/// 20, the highest count UpdateClip has an image for.
	/// </summary>
	public int ammo = 30;
	public int zoomDirection;
	public int zoomPivot;
	
	/// <summary>
	/// Counts releases. A press copies it into currentTapReference, and auto-fire repeats only
	/// while the two still match, that is, while no release has happened since the press.
	/// </summary>
	public int triggerTapReference;
	public int currentTapReference;
	
	/// <summary>
	/// Selector position: 0 is full auto, 1 is semi and 2 is safety, which blocks firing.
	/// ToggleFireMode cycles 0, 1, 2, 0.
	/// </summary>
	public int fireMode;
	
	/// <summary>
	/// Which pooled shell or bullet object is ejected next. After each ejection it cycles 1 to 8: 8
	/// % 8 = 0, plus one gives 1.
	/// </summary>
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;

	
	/// <summary>
	/// World x of the first hit on the slide during a drag. It turns later hits into a relative
	/// pull.
	/// </summary>
	public float slideOffset;
	/// <summary>
	/// Slide target x, equal to the rest x plus how far the finger has moved since the drag began.
	/// </summary>
	public float slideCalc;
	/// <summary>
	/// Slide's world x at rest, sampled by cacheReturnPosition. Releasing the slide snaps it back
	/// to this value.
	/// </summary>
	public float slideReturnPosition;		
	public float ejectionReturnPosition;
	public float frontSightReset;
	public float frontSightResetOS;
	
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	
	/// <summary>
	/// 1 at normal speed, 0.25 in slow motion. Waits multiply by it and lerp rates divide by it, so
	/// timed steps keep the same real-time speed while Time.timeScale is 0.25.
	/// </summary>
	public float slowMoFactor;
	
	public float inputAcceleration;
	/// <summary>
	/// Low-pass filtered accelerometer axes. FixedUpdate blends 10% of each new reading into 90% of
	/// the old value, so they track gravity and ignore quick jolts.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	
	/// <summary>
	/// Time of the last shake that was handled. A new shake counts only 0.5 s later.
	/// </summary>
	public float lastTime;
	
	public float topLockOffset;
	/// <summary>
	/// Seconds per frame of the shell and bullet sprite spin. SlowMo sets it to 0.016 or 0.01.
	/// </summary>
	public float animationFrameTime;
	public float grenadeFollowOffset;
	
	/// <summary>
	/// Rate for the camera lerps in Update: each frame covers Time.deltaTime * 25 of the remaining
	/// distance.
	/// </summary>
	public float smoothing = 25;
	public Vector3 originalCameraPosition;
					
	/// <summary>
	/// True from the first frame the magazine is touched until release. Once set, SlideTouch keeps
	/// moving the magazine even when the ray stops hitting its collider.
	/// </summary>
	public bool	ammoControlTouched;
	public float ammoControlOriginalPosition;
	public float ammoControlCurrentPosition;
	public bool	ammoAttached = true;
	/// <summary>
	/// Vertical finger movement since the magazine was grabbed, scaled by 10. A value below -0.25
	/// pulls an attached magazine off.
	/// </summary>
	public float ammoControlOffset;
	public float ammoControlAdjustedOffset;
	/// <summary>
	/// Magazine's local y when attached. Drags and releases move it back to this height.
	/// </summary>
	public float ammoCrateReturnPosition;
	
	public bool ammoOnscreen = true;
	public bool newAmmoOnScreen;
	public Transform ammoTransform;
	/// <summary>
	/// Extra fall per frame for a released magazine. It grows by 0.015 each frame, so the drops are
	/// 0.05, 0.065, 0.08 and so on.
	/// </summary>
	public float ammoAcceleration;
	public bool ammoNeedsGuiding;
	/// <summary>
	/// Local position where a fresh magazine appears. Drag offsets are added to it while the
	/// magazine is guided into the well.
	/// </summary>
	public Vector3 newAmmoReturnPosition;
	public float ammoControlOriginalPositionX;
	public float ammoControlCurrentPositionX;
	public float ammoControlOffsetX;
	/// <summary>
	/// Set once a fresh magazine has been touched. Only after that does letting go make it fall
	/// away and trigger another fresh magazine.
	/// </summary>
	public bool newAmmoTouchedOnce;

	public bool gettingAmmo;
	
	public HK417CameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	
	public float speed = 5.0f;
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;
	
	/// <summary>
	/// Pool of ejectable shell objects. EjectShell picks one by ejectShellReference, which only
	/// reaches 1 to 8.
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
	/// Pool of live-round objects thrown out by EjectBullet, picked by the same ejectShellReference
	/// counter as the shells.
	/// </summary>
	public GameObject	bullet1;
	public GameObject	bullet2;
	public GameObject	bullet3;
	public GameObject	bullet4;
	public GameObject	bullet5;
	public GameObject	bullet6;
	public GameObject	bullet7;
	public GameObject	bullet8;
	
	public bool touchPadInUse;
	public bool touchPadHidden = true;
	
	public float ejectionPortResetPosition;
	/// <summary>
	/// Requested top-rail state: 0 removes the optics, 1 fits the scope or reflex sight and 2 fits
	/// the holographic sight. CheckUpperRail sets it before each ToggleUpperRail call.
	/// </summary>
	int upperRail;
	object railVar;
	/// <summary>
	/// Barrel cycle position for ToggleBarrel. 0 moves to sniper, 1 moves to assault and 2 moves
	/// back to recon, so three taps return to the start.
	/// </summary>
	int barrelVar;
	
	public float cheekFrontPos;
	public float cheekFrontPosOS;

	object cheekHorizontalSliding;
	object cheekVerticalSliding;
	object cheekSliding;
	public bool cheekUp;
	public bool cheekDown;
	public bool cheekLeft;
	public bool cheekRight;
	/// <summary>
	/// Fixed and adjustable stock are kept as opposites. ToggleStock and the assault barrel write
	/// both together.
	/// </summary>
	public bool fixedStock = false;		
	public bool adjustableStock = true;
	
	/// <summary>
	/// Camera world x sampled at start. Zooming out and leaving assault mode return the camera to
	/// it.
	/// </summary>
	public float mainCameraResetPosition;
	
	/// <summary>
	/// Round-robin pools of audio sources for shots and shell sounds. Each shot stops and replays
	/// the next source in turn, so rapid shots overlap instead of cutting each other off.
	/// </summary>
	public AudioSource[] soundMaker;
	public AudioSource[] shellSoundMaker;
	private int soundEmitter;
	private int shellSoundEmitter;
	/// <summary>
	/// Dust budget for ParticleEmit. Each call emits a quarter of it, rounded down, then lowers it
	/// by one. Reloads reset it to 20.
	/// </summary>
	public int dirtLeft = 20;
	/// <summary>
	/// Holds dirtLeft / 4 as a boxed int. ParticleEmit unboxes it with an int cast, which only
	/// works because integer division made it an int.
	/// </summary>
	public object particlesToEmit;
	public ParticleEmitter dirtParticles;
	
	/// <summary>
	/// Unity calls this when the app is paused or resumed. A pause ends the analytics session and
	/// passes a 120000 ms continue-session window; a resume starts a new session.
	/// </summary>
	public void OnApplicationPause(bool paused) 
{
    if (paused) {
        FlurryAndroid.setContinueSessionMillis(120000);
        FlurryAndroid.onEndSession();
    } else { 
        FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
    }
}
	
	public void Start ()
{	
		// Logs a page view and a launch event to analytics when the scene starts.
		FlurryAndroid.onPageView();
		FlurryAndroid.logEvent("Launched Gun - HK417", false);
	
	Screen.orientation = ScreenOrientation.Landscape;
	// The resting camera position. Every camera lerp and zoom-out measures its target from here,
	// so it must be read before anything moves the camera.
	originalCameraPosition = mainCamera.transform.position;
	slowMoGUI.texture = fastMo2DTexture;
	
	// A new magazine of 20 rounds, with nothing chambered yet. The slide must be worked before the
	// first shot.
	ammo = 20;
	unlimitedAmmo = false;
	
	userSliding = false;
	triggerSliding = false;
	triggerPulledBack = false;
	
	// Rest positions are sampled 0.2 s later rather than now. Until then, slide release and barrel
	// resets would read zero.
	StartCoroutine(cacheReturnPosition());
	
	
	cameraTransform = mainCamera.transform;
	
	isSettingsMenu = false;
	settingsMenuGUI.enabled = false;
		
	slowMoGUI.enabled = false;
	unlimitedAmmoGUI.enabled = false;
	thumbstickControlGUI.enabled = false;
	
	// GetFloat gives 0 when the key has never been saved. Only a stored -1 selects inverted
	// control, so a first run uses regular control.
	float direction = PlayerPrefs.GetFloat("thumbstickDirection");
	
	if(direction == -1f)
	{
		cameraControlScript.thumbstickDirection = -1f;
		thumbstickControlGUI.texture = invertedControlTexture;
		regularThumbstick = false;
	}
	else
	{
		cameraControlScript.thumbstickDirection = 1f;
		thumbstickControlGUI.texture = regularControlTexture;
		regularThumbstick = true;
	}
	
	// Parents each mirrored stock under its normal-side stock, so the mirrored mesh follows the
	// normal one's transform.
	stock01OS.transform.parent = stock01.transform;
	stock02OS.transform.parent = stock02.transform;
	
	// Resets time scale in case slow motion was left on in an earlier scene.
	Time.timeScale = 1;
	slowMoFactor = 1;
}

/// <summary>
/// Waits 0.2 s, then records the rest positions of the slide, ejection port, front sights, cheek
/// rest, camera x and magazine. It also caches the magazine transform and parents the magazine
/// collider to it, so the collider moves with the magazine.
/// </summary>
public IEnumerator cacheReturnPosition()
{
		yield return new WaitForSeconds(0.2f);
		slideReturnPosition = slide.transform.position.x;
		ejectionPortResetPosition 	= ejectionPort.transform.localPosition.x;
		
		frontSightReset = sightFront.transform.localPosition.x;
		frontSightResetOS = sightFrontOS.transform.localPosition.x;
		
		cheekRestHorPos = cheekRestFront.transform.localPosition.x;
		cheekRestVertPos = cheekRestFront.transform.localPosition.y;
		
		mainCameraResetPosition = mainCamera.transform.position.x;
		
		ammoTransform = ClipFull.transform;			
		magazineCollider.transform.parent = ammoTransform;
		ammoCrateReturnPosition = ammoTransform.localPosition.y;
		// Spawn point of a fresh magazine. Dragging offsets it from here, and CheckColliders and
		// SlideTouch test its position against the insertion window.
		newAmmoReturnPosition = new Vector3(-1.774f, -1.409f, -0.216f);
}

/// <summary>
/// Runs at the fixed physics rate so the shake filter is stepped evenly.
/// </summary>
public void FixedUpdate ()
{
	myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
    myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
    myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
    // Shake detection.

    float deltaX = Input.acceleration.x - myAccelerometer1;
    float deltaY = Input.acceleration.y - myAccelerometer2;
    float deltaZ = Input.acceleration.z - myAccelerometer3;

    // Result is being stored in a float value
    float shake = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);

    // Worked example: if the filtered x is 0 and a jolt reads x = 2.5 with y and z matching their
    // filters, shake is 2.5, which is at least 2.2. The gun then fires, provided 0.5 s have passed
    // since the last shake.
    if (shake >= 2.2 && Time.time > lastTime + 0.5f)
	{
		// A shake fires only when nothing else is in progress, so a shake cannot start a second
		// shot while the trigger or fire button is already handling one.
		if(needsBump == false && isFiring == false && isBusy == false && triggerHeldDown == false) FireFromButton();

		if (needsBump == true)
		{
			needsBump = false;
			StartCoroutine(Bump());
		}
		lastTime = Time.time;
	}
	
}

public void Update ()
	{
		// Copies the touch-pad state from the camera-control script each frame, since SlideTouch
		// must not run while the pad is in use.
		touchPadInUse = cameraControlScript.moveTouchPad.touchPadInUse;
		touchPadHidden = cameraControlScript.moveTouchPad.touchPadHidden;
	
		// Zoomed out, in recon mode or while following a grenade, the camera lerps in all three
		// axes. In sniper or assault mode it lerps only z, leaving x where ToggleBarrel placed it.
		if (zoomedIn == false)
		{
			if (sniperMode == false && assaultMode == false)
			{
				if(mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset, 0, viewDifferentOffset)) cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * smoothing);

			}
			else
			{
				if (followingGrenade == false)
				{
					if(mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
					{
						float z;
						cameraTransform.position = cameraTransform.position = new Vector3
						(
						 cameraTransform.position.x,
						 cameraTransform.position.y,
						 z = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor)
						 );
					}
				}
				else
				{
					if(mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset, 0, viewDifferentOffset)) cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * smoothing);
				}
			}
		}
		else
		{
			if(mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
			{
				float z;
				
				cameraTransform.position = cameraTransform.position = new Vector3
					(
					 cameraTransform.position.x,
					 cameraTransform.position.y,
					 z = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor)
					 );
			}
		}
		
		// Back or Escape resets time scale, stores the gun-selection scene name for the loading
		// scene to read, and loads the loading scene.
		if(Input.GetKeyUp(KeyCode.Escape) && firstTouch == true)
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		
		if(Input.GetKeyUp(KeyCode.Menu) && firstTouch == true)
		{
			audio.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
		}
		
		// A magazine pulled off and not held falls a little further each frame. Once its local y
		// passes -7 it is off screen, and GetNewAmmo brings in a fresh one.
		if(!ammoAttached && ammoOnscreen == true)
		{
			if(ammoControlTouched == false)
			{
				ammoTransform.localPosition = new Vector3
				(
					 ammoTransform.localPosition.x,
					 ammoTransform.localPosition.y - (0.05f + ammoAcceleration),
					 ammoTransform.localPosition.z
				);
				ammoAcceleration = ammoAcceleration + 0.015f;
			}

			if(ammoTransform.localPosition.y < -7)
			{
				ammoOnscreen = false;				
				StartCoroutine(GetNewAmmo());	
				ammoAcceleration = 0;
			}
		}
		
		// A fresh magazine falls away only after it was touched once and then let go. Below y = -7
		// it is replaced by another fresh one.
		if(newAmmoOnScreen == true && ammoAttached == false)
		{
			if(ammoControlTouched == false && newAmmoTouchedOnce == true)
			{
				ammoTransform.localPosition = new Vector3
				(
					 ammoTransform.localPosition.x,
					 ammoTransform.localPosition.y - (0.05f + ammoAcceleration),
					 ammoTransform.localPosition.z
				);
				ammoAcceleration = ammoAcceleration + 0.015f;
			}

			if(ammoTransform.localPosition.y < -7)
			{
				newAmmoOnScreen = false;				
				StartCoroutine(GetNewAmmo());	
				ammoAcceleration = 0;
				newAmmoTouchedOnce = false;
			}
		}

// Pulling the slide past -0.21 pins it at -0.21 and plays the pull-back sound once per drag. The
// tutorial moves to step 2 (release) or, with an empty magazine, to step 4 (reload).
if(userSliding == true)
{
		if(slideCalc < -0.21f)
		{
			if(hammerSoundHasTriggered == false)
			{
				slide.transform.position = new Vector3(-0.21f,slide.transform.position.y,slide.transform.position.z);
			 	audio.PlayOneShot(pullBack);
				hammerSoundHasTriggered = true;
				
				if (tutorialGroup == 1)
				{
					if (ammo > 0)
					{
						tutorialStep = 2;
						tutorialText.texture = tutorialStep2;
						TutorialArrow.enabled = false;
						TutorialArrow.transform.position = new Vector3(0.5f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z);
					}
					else
					{
						tutorialStep = 4;
						tutorialText.texture = tutorialStep4;
						TutorialArrow.enabled = false;
						TutorialArrow.transform.position = new Vector3(0.5f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z);
					}
				}
				
				// Pulling the slide back while a round is already chambered throws that live round
				// out.
				if (chambered == true && isFiring == false)	StartCoroutine (EjectBullet());
			}
		}
}

		// A press hit-tests every handler for the current menu state in a set order. Several
		// handlers can react to the same press, so changing the order can change which menu a tap
		// ends up in.
		if(Input.GetMouseButtonDown(0) && firstTouch == true)
		{			
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			
			if(isSettingsMenu == false)
			{
				CheckTutorial();
				
				CheckOtherSide();
				
				CheckZoom();	
					
				CheckSettings();
				
				CheckFireButton();
				
				CheckReloadButton();

				CheckColliders();
				
				if (isTutorialOn)
				{
					CheckTutorial556();
				}
				
				
			}
			else if(isAccessoriesMenu == true)
			{
				if (isRailMenu == true)
				{
					CheckTopRail();
					
					CheckMidRail();
					
					CheckBotRail();
					
					CheckSettings();
					
					CheckCloseSettings();

					CheckBackToGunSelection();
				}
				else
				{
					if (botRailActive == true)			CheckLowerRail();
					
					if (midRailActive == true)
					{
						CheckBarrel();
						
						CheckStock();
					}
					
					if (topRailActive == true)			CheckUpperRail();
					
					CheckAccessoriesBack();
					
					CheckSettings();
					
					CheckCloseSettings();
					
					CheckBackToGunSelection();
				}
				
				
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
				if(firstTouch == true)
				{

					// Each release bumps the tap counter, so any auto-fire chain started by an
					// earlier press stops at its next check. AutoFireHold then briefly stops a
					// quick re-tap from picking up the new count.
					triggerTapReference ++;
					triggerHeldDown = false;
					StartCoroutine(AutoFireHold());
					upX = (int)Input.mousePosition.x;
					upY = (int)Input.mousePosition.y;
					
					GUIFireButton.texture = fireButtonInactiveGUI;
	
					if (isSettingsMenu == false)
					{		
						if (userSliding == true)
						{
							// Release volume grows with how far back the slide was let go. For
							// example, slideCalc -0.19 gives 0.06, then 0.06 / 0.08 = 0.75. A
							// release at -0.14 gives 0.125, below the 0.25 cut-off, so the louder
							// release sound is skipped.
							float volumeAdjust = -slideCalc - 0.13f;
							volumeAdjust = Mathf.Clamp(volumeAdjust, 0f, 0.08f);
							
							volumeAdjust = volumeAdjust / 0.08f;

							userSliding = false;	
							
							if(volumeAdjust > 0.25f)
								{
									audio.PlayOneShot(letGo, volumeAdjust);
								}

							topLock = false;
							topLockOffset = 0;
							// A full pull loads the next round from the magazine if one is left. A
							// round that was already chambered was ejected during the pull, so it
							// is not counted again.
							if (hammerSoundHasTriggered == true)
							{
								if (ammo == 0)	chambered = false;
								else
								{
									chambered = true;
									ammo = ammo - 1;
									
									UpdateClip();
									
									if (tutorialGroup == 1)
									{
										tutorialStep = 3;
										firstBulletFired = false;
										tutorialText.texture = tutorialStep3;
										TutorialArrow.enabled = false;
										TutorialArrow.transform.position = new Vector3
																					(
																					 0.5f,
																					 TutorialArrow.transform.position.y,
																					 TutorialArrow.transform.position.z
																					);
										
										if(viewNormal) TutorialTrigger.transform.position = new Vector3(0.415f, 0.49f, -1.0f);
										else TutorialTrigger.transform.position = new Vector3(0.58f, 0.49f, -1.0f);
										
										if (isTutorialOn == true && TutorialTrigger.enabled == false) StartCoroutine (FadeIn(TutorialTrigger));
									}
								}
								
							}
						
							hammerSoundHasTriggered = false;						

							// This release sound plays on every slide release at full volume, in
							// addition to the scaled one above.
							audio.PlayOneShot(letGo);		

							slide.transform.position = new Vector3
														(
														 slideReturnPosition,
														 slide.transform.position.y,
														 slide.transform.position.z
														);
						}
											
						
						
						// Clears all per-drag state, so the next press on the slide, magazine,
						// stock or cheek rest starts a fresh drag.
						triggerOffsetCalc = false;
						triggerPulledBack = false;
						
						slideOffsetCalc = false;
						
						stockTouched = false;
												
						otherColliders.SetActiveRecursively(true);
						magazineCollider.active = true;

						// A released magazine that is still attached springs back to its rest
						// height, and its enlarged drag collider shrinks back to its normal size.
						if (ammoControlTouched == true)
						{
							if (ammoAttached == true)
							{
								ammoTransform.localPosition = new Vector3(
																				ammoTransform.localPosition.x,
																				ammoCrateReturnPosition,
																				ammoTransform.localPosition.z);
							}
							
							magazineBoxCollider.size = new Vector3(0.09f, 0.12f, 0.05f);
						}
						
						ammoControlTouched = false;
						cheekRestTouched = false;
						
						// Stores where the cheek rest ended up as the base for the next drag.
						cheekRestHorPos = cheekRestFront.transform.localPosition.x;
						cheekRestVertPos = cheekRestFront.transform.localPosition.y;
					}
				}
			}
			else
			{
				// Runs on every frame with no release; the first such frame enables input
				// handling.
				firstTouch = true;
		}
		
		if(Input.GetMouseButton(0) && firstTouch == true)
		{
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
		
			// Holding a finger drags gun parts only outside the settings menu and while the
			// movement touch pad is free.
			if (isSettingsMenu == false && touchPadInUse == false)
			{
				StartCoroutine(SlideTouch());
			}
		}
		
		
				
	}
	
	/// <summary>
	/// Starts a zoom toggle unless one is already running, and stops the camera from treating the
	/// tap as navigation.
	/// </summary>
	public void CheckZoom()
	{
		var ray = GUIZoomButton.guiTexture.HitTest(fingerPos);
		
		if(ray == true && zooming == false) 
		{
			StartCoroutine(Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Leaves this gun through the loading scene, exactly as the Escape key does.
	/// </summary>
	public void CheckBackToGunSelection()
	{
		var ray = GUIControlSelectGun.guiTexture.HitTest(fingerPos);
		
		if(ray == true) 
		{				
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}

	/// <summary>
	/// Coroutine that toggles zoom. Zooming in steps the field of view 18.2, 17.2 and so on down to
	/// 10.2, then snaps to 9.175. Zooming out steps 9 to 17, moves the camera back toward its rest
	/// position, and snaps to 18.25. Each step waits 0.016 * slowMoFactor seconds of scaled time,
	/// which is about 16 ms of real time at either speed.
	/// </summary>
	public IEnumerator Zoom()
	{
		if (zoomedIn == true)
	{
			zooming = true;
			zoomedIn = false;
			fireModeCollider.active = false;
			
			cameraControlScript.zoomedIn = false;
			
			// Leaving the zoom hides the touch-pad GUI in the plain recon setup, and flashes it
			// when a silencer, knife or sniper barrel is active.
			if (silenced == false && knifeActive == false && sniperMode == false)	cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
			else cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			
			GUIZoomButton.texture = zoomButtonInactiveGUI;
			
				for (int i2 = 9; i2 < 18; i2 += 1) 
				{
					mainCamera.fieldOfView = i2;
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
					yield return new WaitForSeconds (0.016f * slowMoFactor);
				}
			
			mainCamera.fieldOfView = 18.25f;
			cameraTransform.position = new Vector3(mainCameraResetPosition, cameraTransform.position.y, cameraTransform.position.z);

		
			zooming = false;
		}
	else
	{
			fireModeCollider.active = true;
			  // Zooming in turns the tutorial off, since its overlays sit over the zoomed view.
			  if (isTutorialOn) ToggleTutorialObjects();
			zooming = true;
			zoomedIn = true;
			
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			
			GUIZoomButton.texture = zoomButtonActiveGUI;
			
			for (float i = 18.2f; i > 10; i -= 1) 
				{
					mainCamera.fieldOfView = i;
					yield return new WaitForSeconds (0.016f * slowMoFactor);
				}
			
				mainCamera.fieldOfView = 9.175f;
				zooming = false;

			}
	}
	
	public void CheckSlowMo()
	{		
		var ray = slowMoGUI.guiTexture.HitTest(fingerPos);
		
		if(ray == true) 
		{
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Switches slow motion. Time scale drops to 0.25 with the pitch at 0.75, and the spin frame
	/// time, camera speed and touch-pad factor change with it. Turning it off restores all of them
	/// to normal.
	/// </summary>
	public void SlowMo()
	{
		if (isSlowMo == true)
		{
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
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			isSlowMo = true;
			newMuzzleAnimationScript.isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			slowMoGUI.texture = slowMo2DTexture;
			Time.timeScale = 0.25f;
			slowMoFactor = 0.25f;
			audio.pitch = 0.75f;
			cameraControlScript.speed = 2;
			animationFrameTime = 0.01f;
		}
	}

	public void CheckLimitedAmmo()
	{
		var ray = unlimitedAmmoGUI.guiTexture.HitTest(fingerPos);
		
		if(ray == true) 
		{
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Switches ammo mode. Turning unlimited ammo on also refills the magazine to 20 and updates
	/// the counter.
	/// </summary>
	public void LimitAmmo()
	{
		if (unlimitedAmmo == true)
		{
			audio.PlayOneShot(menuSound1);			
			unlimitedAmmo = false;
			unlimitedAmmoGUI.texture = limitedAmmoTexture;
		}
		else
		{
			audio.PlayOneShot(menuSound2);			
			unlimitedAmmo = true;
			unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
			ammo = 20;
			UpdateClip();
		}
	}

	public void CheckThumbstick()
	{		
		var ray = thumbstickControlGUI.guiTexture.HitTest(fingerPos);
		
		if(ray == true) 
		{
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Flips the thumbstick direction and saves it to PlayerPrefs, so Start restores it next
	/// launch.
	/// </summary>
	public void SetThumbstick()
	{
		if(regularThumbstick == true)
		{
			audio.PlayOneShot(menuSound1);			
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1f);
			cameraControlScript.thumbstickDirection = -1f;
			thumbstickControlGUI.texture = invertedControlTexture;
		}
		else
		{
			audio.PlayOneShot(menuSound2);			
			regularThumbstick = true;
			
			PlayerPrefs.SetFloat("thumbstickDirection", 1f);
			cameraControlScript.thumbstickDirection = 1f;
			thumbstickControlGUI.texture = regularControlTexture;
		}
	}

	public void CheckAccessories()
	{
		var ray = GUIControlAccessoriesTab.guiTexture.HitTest(fingerPos);
		
		if(ray == true) 
		{
			ChooseAccessories();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Replaces the settings panel with the accessories panel, opening at the rail picker.
	/// </summary>
	public void ChooseAccessories()
	{
			isAccessoriesMenu = true;
			audio.PlayOneShot(menuSound2);
			
			settingsMenuGUI.enabled = false;
			
			slowMoGUI.enabled = false;
			unlimitedAmmoGUI.enabled = false;
			thumbstickControlGUI.enabled = false;
			
			accessoriesMenuGUI.enabled = true;
			railOptions.enabled = true;
			isRailMenu = true;
		
	}		
	
	/// <summary>
	/// Returns from one rail's buttons to the rail picker and clears all three rail flags, so no
	/// rail handler sees the next press.
	/// </summary>
	public void CheckAccessoriesBack()
	{
		var ray = accessoriesBackButton.guiTexture.HitTest(fingerPos);
		
		if(ray == true) 
		{
			isRailMenu = true;
			railOptions.enabled = true;
			scopeAttachedGUI.enabled = false;
			gripAttachedGUI.enabled = false;
			holographicAttachedGUI.enabled = false;
			barrelAttachedGUI.enabled = false;
			stockAttachedGUI.enabled = false;
			topRailActive = false;
			midRailActive = false;
			botRailActive = false;
			accessoriesBackButton.enabled = false;
		}
	}
	
	public void CheckTopRail()
	{
		var ray = GUIControlAccTopRail.guiTexture.HitTest(fingerPos);
		
		if(ray == true) 
		{
				AccessoriesTopRail();	
		}
	}
	
	public void AccessoriesTopRail()
	{
		isRailMenu = false;
		railOptions.enabled = false;
		accessoriesBackButton.enabled = true;
		scopeAttachedGUI.enabled = true;
		holographicAttachedGUI.enabled = true;
		topRailActive = true;
	}

	public void CheckMidRail()
	{		
		var ray = GUIControlAccMidRail.guiTexture.HitTest(fingerPos);
		
		if(ray == true) 
		{
				AccessoriesMidRail();	
		}
	}
	
	public void AccessoriesMidRail()
	{
		isRailMenu = false;
		accessoriesBackButton.enabled = true;
		railOptions.enabled = false;
		barrelAttachedGUI.enabled = true;
		stockAttachedGUI.enabled = true;
		midRailActive = true;
	}

	public void CheckBotRail()
	{		
		var ray = GUIControlAccBotRail.guiTexture.HitTest(fingerPos);
		
		if(ray == true) 
		{
				AccessoriesBotRail();	
		}
	}
	
	public void AccessoriesBotRail()
	{
		isRailMenu = false;
		accessoriesBackButton.enabled = true;
		railOptions.enabled = false;
		gripAttachedGUI.enabled = true;
		botRailActive = true;
	}
	
	/// <summary>
	/// A tap on the scope button removes any scope or reflex sight, or fits one if none is fitted.
	/// A tap on the holographic button removes it if fitted, or fits it. ToggleUpperRail carries
	/// out the chosen state.
	/// </summary>
	public void CheckUpperRail()
	{
		var ray = scopeAttachedGUI.guiTexture.HitTest(fingerPos);
		
		if(ray == true) 
		{
			if(scopeAttached == true || reflexAttached == true)	upperRail = 0;
			else if(scopeAttached == false && reflexAttached == false) upperRail = 1;		
			
			ToggleUpperRail();
		}
		
		var ray2 = holographicAttachedGUI.guiTexture.HitTest(fingerPos);
		
		if(ray2 == true) 
		{
			if(holographicAttached == true	)  	upperRail = 0;		
			else 	upperRail = 2;
			
			ToggleUpperRail();
		}
	}
	
	public void ToggleUpperRail()
	{
		switch (upperRail)	
		{

			// State 0 removes every optic on both sides and brings back the iron sights on the
			// side being viewed.
			case 0:
				if (viewNormal == true)
				{
					sightFront.renderer.enabled = true;
					sightBack.renderer.enabled = true;
				}
				else
				{
					sightFrontOS.renderer.enabled = true;
					sightBackOS.renderer.enabled = true;
				}

				holographicAttached = false;
				
				holographic.renderer.enabled = false;
				holographicOS.renderer.enabled = false;
				
				scopeAttached = false;
				scope.renderer.enabled = false;
				scopeOS.renderer.enabled = false;

				reflexAttached = false;
				reflex.renderer.enabled = false;
				reflexOS.renderer.enabled = false;
						
				audio.PlayOneShot(menuSound2);
		
				holographicAttachedGUI.texture = holographicDetachedTexture;	
				scopeAttachedGUI.texture = scopeDetachedTexture;
			break;
	
			// State 1 fits a scope, but with the assault barrel it fits a reflex sight instead.
			// Either one replaces the holographic sight and hides the iron sights.
			case 1:
				if(assaultMode == false)
				{
					scopeAttached = true;
					
					if (viewNormal == true)
					{
						scope.renderer.enabled = true;
						
						sightFront.renderer.enabled = false;
						sightBack.renderer.enabled = false;
					}
					else
					{
						scopeOS.renderer.enabled = true;
						
						sightFrontOS.renderer.enabled = false;
						sightBackOS.renderer.enabled = false;
					}
					
					holographicAttached = false;
					
					holographic.renderer.enabled = false;
					holographicOS.renderer.enabled = false;
				}
				else
				{
					reflexAttached = true;
					if (viewNormal == true)
					{
						reflex.renderer.enabled = true;
					
					sightFront.renderer.enabled = false;
					sightBack.renderer.enabled = false;
					}
					else
					{
						reflexOS.renderer.enabled = true;
						
						sightFrontOS.renderer.enabled = false;
						sightBackOS.renderer.enabled = false;
					}
					
					holographicAttached = false;
					
					holographic.renderer.enabled = false;
					holographicOS.renderer.enabled = false;
				}
						
						
						
				audio.PlayOneShot(menuSound2);
		
				holographicAttachedGUI.texture = holographicDetachedTexture;	
				scopeAttachedGUI.texture = scopeAttachedTexture;
			break;

			// State 2 fits the holographic sight, removing the scope and reflex sight and hiding
			// the iron sights.
			case 2:
				holographicAttached = true;
				
				scopeAttached = false;
				reflexAttached = false;

				scope.renderer.enabled = false;
				scopeOS.renderer.enabled = false;

				reflex.renderer.enabled = false;
				reflexOS.renderer.enabled = false;

				if (viewNormal == true)
				{
					holographic.renderer.enabled = true;
				
				sightFront.renderer.enabled = false;
				sightBack.renderer.enabled = false;
				}
				else
				{
					holographicOS.renderer.enabled = true;
					
					sightFrontOS.renderer.enabled = false;
					sightBackOS.renderer.enabled = false;
				}
						
						
				audio.PlayOneShot(menuSound2);
		
				holographicAttachedGUI.texture = holographicAttachedTexture;	
				scopeAttachedGUI.texture = scopeDetachedTexture;
			break;
			
			default:
			
			break;
		}
	}
	
	public void CheckLowerRail()
	{
		var ray = gripAttachedGUI.guiTexture.HitTest(fingerPos);
		
		if(ray == true) 
		{
			ToggleLowerRail();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Fits or removes the foregrip. Fitting shows only the mesh for the side being viewed;
	/// removing hides both. FireGun reads gripAttached to choose the grip firing animation.
	/// </summary>
	public void ToggleLowerRail()
	{
		if (gripAttached == false)
		{	
			gripAttached = true;
			if (viewNormal == true) grip.renderer.enabled = true;
			else gripOS.renderer.enabled = true;
			
			audio.PlayOneShot(menuSound2);
			gripAttachedGUI.texture = gripAttachedTexture;	
		}
		else
		{
			gripAttached = false;
			grip.renderer.enabled = false;
			gripOS.renderer.enabled = false;
			
			audio.PlayOneShot(menuSound2);		
			gripAttachedGUI.texture = gripDetachedTexture;			
		}
	}
	
	public void CheckStock()
	{
		var ray = stockAttachedGUI.guiTexture.HitTest(fingerPos);
		
		if(ray == true) 
		{
			ToggleStock();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// With a fixed stock outside assault mode, a tap fits the adjustable stock with its cheek rest
	/// and cheek controls. Any other case, including every tap in assault mode, fits the fixed
	/// stock with its slide-to-extend control.
	/// </summary>
	public void ToggleStock()
	{
				if (assaultMode == false && fixedStock == true)
				{
					adjustableStock = true;
					fixedStock = false;
					
					if (viewNormal == true) stock01.renderer.enabled = true;
					else stock01OS.renderer.enabled = true;
					
					stock02.renderer.enabled = false;
					stock02OS.renderer.enabled = false;
					
					cheekRestFront.renderer.enabled = true;
					cheekRestBack.renderer.enabled = true;
					cheekRestFrontOS.renderer.enabled = true;
					cheekRestBackOS.renderer.enabled = true;
					
					stockControl.enabled = false;
					
					cheekControlOne.enabled = true;
					cheekControlTwo.enabled = true;
					
					stockAttachedGUI.texture = stockAdjustableTexture;	
				}
				else
				{
					fixedStock = true;
					adjustableStock = false;
					
					if (viewNormal == true) stock02.renderer.enabled = true;
					// This line is not part of the if above, so the mirrored fixed stock is shown
					// on either side.
					stock02OS.renderer.enabled = true;
					
					stock01.renderer.enabled = false;
					stock01OS.renderer.enabled = false;
					
					cheekRestFront.renderer.enabled = false;
					cheekRestBack.renderer.enabled = false;
					cheekRestFrontOS.renderer.enabled = false;
					cheekRestBackOS.renderer.enabled = false;
					
					stockControl.enabled = true;

					cheekControlOne.enabled = false;
					cheekControlTwo.enabled = false;
					
					stockAttachedGUI.texture = stockFixedTexture;	
				}
	
	}
	
	public void CheckBarrel()
	{
		var ray = barrelAttachedGUI.guiTexture.HitTest(fingerPos);
		
		if(ray == true) 
		{
			ToggleBarrel();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Cycles the barrel recon, sniper, assault, recon, driven by barrelVar. Each step moves the
	/// barrel, muzzle flash and front sight to that barrel's offsets. It also tells the camera
	/// control which mode is active.
	/// </summary>
	public void ToggleBarrel()
	{	
switch (barrelVar)
{	
case 0:
	barrelVar = 1;
	sniperMode = true;
	reconMode = false;

	sightFront.transform.localPosition = new Vector3
											(
											 frontSightReset,
											  sightFront.transform.localPosition.y,
											  sightFront.transform.localPosition.z
											);	

	sightFrontOS.transform.localPosition = new Vector3
											(
											 frontSightResetOS,
											  sightFrontOS.transform.localPosition.y,
											  sightFrontOS.transform.localPosition.z
											);	
	
	if (viewNormal == true)
	{
		barrel.transform.localPosition = new Vector3
												(
												 -4.808055f,
												  barrel.transform.localPosition.y,
												  barrel.transform.localPosition.z
												);

		muzzleFlash.transform.localPosition = new Vector3
												(
												 -0.05745423f,
												 muzzleFlash.transform.localPosition.y,
												 muzzleFlash.transform.localPosition.z
												);				
	}
	else
	{
		barrelOS.transform.localPosition = new Vector3
												(									 
												 4.95f,
												  barrelOS.transform.localPosition.y,
												  barrelOS.transform.localPosition.z
												);

		muzzleFlash.transform.localPosition = new Vector3
												(
												 -0.05745423f,
												 muzzleFlash.transform.localPosition.y,
												 muzzleFlash.transform.localPosition.z
												);				
	}
	barrelAttachedGUI.texture = sniperAttachedTexture;	
	
	// The sniper barrel flashes the touch-pad GUI and marks sniper mode on the camera control.
	cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
	cameraControlScript.sniperActive = true;
break;

case 1:
	barrelVar = 2;
	sniperMode = false;
	assaultMode = true;
	
	// The assault barrel forces the fixed stock, hides the cheek rest, and moves the camera and
	// dust to the assault x positions.
	fixedStock = true;
	adjustableStock = false;
	
	mainCamera.transform.position = new Vector3
												(
													0.008f,
													mainCamera.transform.position.y,
													mainCamera.transform.position.z
												);
	
	dirtParticles.transform.position = new Vector3
												(
													0.131f,
													dirtParticles.transform.position.y,
													dirtParticles.transform.position.z
												);
		
	sightFront.transform.localPosition = new Vector3
											(
											 -2.92403f,
											  sightFront.transform.localPosition.y,
											  sightFront.transform.localPosition.z
											);
	
	sightFrontOS.transform.localPosition = new Vector3
											(
											 3.170662f,
											  sightFrontOS.transform.localPosition.y,
											  sightFrontOS.transform.localPosition.z
											);
											
	if (viewNormal == true)	stock02.renderer.enabled = true;
	else stock02OS.renderer.enabled = true;
		
	stock01.renderer.enabled = false;
	stock01OS.renderer.enabled = false;

	cheekRestFront.renderer.enabled = false;
	cheekRestBack.renderer.enabled = false;
	cheekRestFrontOS.renderer.enabled = false;
	cheekRestBackOS.renderer.enabled = false;

	
	// A scope cannot stay on the assault barrel, so a fitted scope becomes a reflex sight.
	if (scopeAttached == true)	
		{
			scope.renderer.enabled = false;
			scopeOS.renderer.enabled = false;

			scopeAttached = false;
			reflexAttached = true;
			
			if (viewNormal == true)	reflex.renderer.enabled = true;
			else reflexOS.renderer.enabled = true;
		}
		
		if (viewNormal == true)
		{
			assaultBarrel.renderer.enabled = true;
			sniperBarrel.renderer.enabled = false;
		
			barrel.transform.localPosition = new Vector3
												(
												 -3.321895f,
												  barrel.transform.localPosition.y,
												  barrel.transform.localPosition.z
												);
		
			muzzleFlash.transform.localPosition = new Vector3
												(
												 -0.18f,
												  muzzleFlash.transform.localPosition.y,
												  muzzleFlash.transform.localPosition.z
												);			
		}
		else
		{
			assaultBarrelOS.renderer.enabled = true;
			sniperBarrelOS.renderer.enabled = false;
		
			barrelOS.transform.localPosition = new Vector3
												(
												  3.526252f,
												  barrelOS.transform.localPosition.y,
												  barrelOS.transform.localPosition.z
												);
		
			muzzleFlash.transform.localPosition = new Vector3
												(
												 -0.18f,
												  muzzleFlash.transform.localPosition.y,
												  muzzleFlash.transform.localPosition.z
												);			
		}


	barrelAttachedGUI.texture = assaultAttachedTexture;	
	stockAttachedGUI.texture = stockFixedTexture;	
	
		if(!zoomedIn) cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());	
		
		cameraControlScript.sniperActive = false;



		cameraControlScript.assaultActive = true;
break;

case 2:
	barrelVar = 0;
	assaultMode = false;
	reconMode = true;
	
	// Back to recon: the camera's x is reset only when zoomed out, leaving the zoom's own
	// positioning alone. A reflex sight from the assault barrel turns back into a scope.
	if (zoomedIn == false)
	{
		mainCamera.transform.position = new Vector3
													(
														mainCameraResetPosition,
														mainCamera.transform.position.y,
														mainCamera.transform.position.z
													);
	}
	
 	dirtParticles.transform.position = new Vector3
												(
													0.187f,
													dirtParticles.transform.position.y,
													dirtParticles.transform.position.z
												);
	
	sightFront.transform.localPosition = new Vector3
											(
											 frontSightReset,
											  sightFront.transform.localPosition.y,
											  sightFront.transform.localPosition.z
											);
											
	sightFrontOS.transform.localPosition = new Vector3
											(
											 frontSightResetOS,
											  sightFrontOS.transform.localPosition.y,
											  sightFrontOS.transform.localPosition.z
											);			
											
	if (reflexAttached == true)
		{
			reflex.renderer.enabled = false;
			reflexOS.renderer.enabled = false;

			reflexAttached = false;
			scopeAttached = true;
			
			if (viewNormal == true) scope.renderer.enabled = true;
			else scopeOS.renderer.enabled = true;
		}
		
	if (viewNormal == true)
	{
		assaultBarrel.renderer.enabled = false;
		sniperBarrel.renderer.enabled = true;
	
		barrel.transform.localPosition = new Vector3
											(
											 -4.128582f,
											  barrel.transform.localPosition.y,
											  barrel.transform.localPosition.z
											);
	
		muzzleFlash.transform.localPosition = new Vector3
											(
											 -0.11f,
											  muzzleFlash.transform.localPosition.y,
											  muzzleFlash.transform.localPosition.z
											);			
	}
	else
	{
		assaultBarrelOS.renderer.enabled = false;
		sniperBarrelOS.renderer.enabled = true;
	
		barrelOS.transform.localPosition = new Vector3
											(
											  4.382345f,
											  barrelOS.transform.localPosition.y,
											  barrelOS.transform.localPosition.z
											);
	
		muzzleFlash.transform.localPosition = new Vector3
											(
											 -0.11f,
											  muzzleFlash.transform.localPosition.y,
											  muzzleFlash.transform.localPosition.z
											);			
	}

	cameraControlScript.assaultActive = false;

	barrelAttachedGUI.texture = reconAttachedTexture;	
break;

default:
	
break;
}
					
	}
	
	/// <summary>
	/// Coroutine that eases the camera toward its rest position plus the side offset over 31 steps
	/// of 0.016 * slowMoFactor seconds each.
	/// </summary>
	public IEnumerator ReturnCamera()
	{
		for (int i = 1; i < 32; i++) 
				{
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, 0, viewDifferentOffset), Time.deltaTime * 25);
					yield return new WaitForSeconds (0.016f * slowMoFactor);
				}
	}
	
	public void CheckOtherSide()
	{
		var ray = otherSideGUI.guiTexture.HitTest(fingerPos);
		
		if(ray == true && movingToOtherSide == false) StartCoroutine(ToggleOtherSide());
	}
	
	/// <summary>
	/// Flips the view to the other side of the gun. Touch colliders are disabled and
	/// movingToOtherSide is set so slide drags and repeat flips are ignored. The camera is pushed
	/// out by 1.72 with a 0.175 rise, and after 0.25 s every part switches to its mesh for the new
	/// side. The camera then turns 180 degrees and settles at the final offset. Colliders come back
	/// 0.2 s after that.
	/// </summary>
	public IEnumerator ToggleOtherSide()
	{
		movingToOtherSide = true;
		
			if (viewNormal == true)
			{
				otherColliders.active = false;
				
				viewNormal = false;
				viewDifferentOffset = 1.720f;
				viewHeightJumpOffset = 0.175f;
				yield return new WaitForSeconds (0.25f * slowMoFactor);
				
				dirtParticles.transform.position = new Vector3(dirtParticles.transform.position.x, dirtParticles.transform.position.y, -0.23f);
				
				gunBack.renderer.enabled = true;										
				gunBody.renderer.enabled = false;
				
				barrel.renderer.enabled = false;
				barrelOS.renderer.enabled = true;
				assaultBarrel.renderer.enabled = false;
				sniperBarrel.renderer.enabled = false;
				
				if (adjustableStock == true)
				{
					stock01.renderer.enabled = false;
					stock01OS.renderer.enabled = true;
				}
				else
				{
					stock02.renderer.enabled = false;
					stock02OS.renderer.enabled = true;
				}
				
				// Recon and sniper both use the long barrel mesh. Only assault shows the short
				// one, placed at its own mirrored offset.
				if (sniperMode == true || reconMode == true)
				{
					assaultBarrelOS.renderer.enabled = false;
					sniperBarrelOS.renderer.enabled = true;
				}
				else
				{
					assaultBarrelOS.renderer.enabled = true;
					barrelOS.transform.localPosition = new Vector3
														(
														  3.526252f,
														  barrelOS.transform.localPosition.y,
														  barrelOS.transform.localPosition.z
														);
					sniperBarrelOS.renderer.enabled = false;
				}
				
				if (fixedStock == true)
				{
					cheekRestFront.renderer.enabled = false;
					cheekRestBack.renderer.enabled = false;
					cheekRestFrontOS.renderer.enabled = false;
					cheekRestBackOS.renderer.enabled = false;
				}
				else
				{
					cheekRestFront.renderer.enabled = false;
					cheekRestBack.renderer.enabled = false;
					cheekRestFrontOS.renderer.enabled = true;
					cheekRestBackOS.renderer.enabled = true;
				}
				
				if (sniperMode == true)
				{
					
					barrelOS.transform.localPosition = new Vector3
												(
												 4.95f,
												  barrelOS.transform.localPosition.y,
												  barrelOS.transform.localPosition.z
												);
				}
				
				if (reconMode == true)
				{
					barrelOS.transform.localPosition = new Vector3
														(
														  4.382345f,
														  barrelOS.transform.localPosition.y,
														  barrelOS.transform.localPosition.z
														);
				}
				
				if (gripAttached == true)
				{
					grip.renderer.enabled = false;
					gripOS.renderer.enabled = true;
				}
				else
				{
					grip.renderer.enabled = false;
					gripOS.renderer.enabled = false;
				}
					
				if (holographicAttached == true)
				{
					holographic.renderer.enabled = false;
					holographicOS.renderer.enabled = true;
					
					sightBack.renderer.enabled = false;
					sightBackOS.renderer.enabled = false;
					sightFront.renderer.enabled = false;
					sightFrontOS.renderer.enabled = false;
				}
				
				if (scopeAttached == true)
				{
					scope.renderer.enabled = false;
					scopeOS.renderer.enabled = true;
					
					sightBack.renderer.enabled = false;
					sightBackOS.renderer.enabled = false;
					sightFront.renderer.enabled = false;
					sightFrontOS.renderer.enabled = false;
				}
				
				if (reflexAttached == true)
				{
					reflex.renderer.enabled = false;
					reflexOS.renderer.enabled = true;
					
					sightBack.renderer.enabled = false;
					sightBackOS.renderer.enabled = false;
					sightFront.renderer.enabled = false;
					sightFrontOS.renderer.enabled = false;
				}
				
				if (scopeAttached == false && holographicAttached == false && reflexAttached == false)
				{				
					reflex.renderer.enabled = false;
					reflexOS.renderer.enabled = false;

					scope.renderer.enabled = false;
					scopeOS.renderer.enabled = false;

					holographic.renderer.enabled = false;
					holographicOS.renderer.enabled = false;

					sightBack.renderer.enabled = false;
					sightBackOS.renderer.enabled = true;
					sightFront.renderer.enabled = false;
					sightFrontOS.renderer.enabled = true;
				}
				
				// Replays the selector animation for the mirrored side, so the switch shows the
				// current fire mode.
				if (fireMode == 1)
				{
						gunBody.animation.Rewind("SemiOS");
						gunBody.animation.Play("SemiOS");
				}
				
				if (fireMode == 2)
				{
						gunBody.animation.Rewind("SafetyOS");
						gunBody.animation.Play("SemiOS");
				}
				
				if (fireMode == 0)
				{
						gunBody.animation.Rewind("AutoOS");
						gunBody.animation.Play("AutoOS");
				}
				
				// A negative x scale mirrors the ammo counter for the reversed view.
				clipIndicator.transform.localScale = new Vector3(-0.1166f, 0.35f, 1.0f);
				
				
				// Moves the tutorial arrow and trigger hint to their mirrored screen spots. A
				// negative x scale flips the arrow to point the other way.
				if (isTutorialOn)
				{
					    if (tutorialGroup == 1)
					    {					    		
				   				TutorialArrow.transform.localScale = new Vector3
																(
																 -0.0652f,
																 TutorialArrow.transform.localScale.y,
					  											 TutorialArrow.transform.localScale.z
					 											);
				
				   				TutorialArrow.transform.position = new Vector3
																(
																 0.555f,
																 TutorialArrow.transform.position.y,
					  											 TutorialArrow.transform.position.z
					 											);
					
								arrowDestination = 0.765f;
								TutorialTrigger.transform.position = new Vector3(0.58f, 0.49f, -1.0f);																
					    }
					    else
					    {						
							if (tutorialStep == 1)
							{
								TutorialArrow.transform.position = new Vector3
																			(
																			 0.555f,
																			 TutorialArrow.transform.position.y,
																			 TutorialArrow.transform.position.z
																			);
								TutorialArrow.transform.localScale = new Vector3
																			(
																			 0.0652f,
																			 TutorialArrow.transform.localScale.y,
																			  TutorialArrow.transform.localScale.z
																			 );
								arrowDestination = 0.765f;
							}
					
							if (tutorialStep == 3)
							{
								TutorialArrow.transform.position = new Vector3
																			(
																			 0.01f,
																			 TutorialArrow.transform.position.y,
																			 TutorialArrow.transform.position.z
																			);
								
								TutorialArrow.transform.localScale = new Vector3
																			(
																			 -0.0652f,
																			  TutorialArrow.transform.localScale.y,
																			  TutorialArrow.transform.localScale.z
																			 );
								
								arrowDestination = 0.331f;
							}
							
							if (tutorialStep == 4)	TutorialTrigger.transform.position = new Vector3(0.52f, 0.27f, -1.0f);
					    }
				}		

				// Turns the camera to face the other side. The 3.4 offset then pulls it to its
				// viewing distance through the Update lerp.
				mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 180, mainCamera.transform.localEulerAngles.z);
				viewDifferentOffset = 3.4f;
				viewHeightJumpOffset = 0;
		}
		else
		{
			viewNormal = true;
			otherColliders.active = false;
			
			viewDifferentOffset = 1.720f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds (0.25f * slowMoFactor);
				
				dirtParticles.transform.position = new Vector3(dirtParticles.transform.position.x, dirtParticles.transform.position.y, -0.349f);
				
				gunBack.renderer.enabled = false;										
				gunBody.renderer.enabled = true;
				
				barrel.renderer.enabled = true;
				barrelOS.renderer.enabled = false;
				
				assaultBarrelOS.renderer.enabled = false;
				sniperBarrelOS.renderer.enabled = false;
				
				if (adjustableStock == true)
				{
					stock01.renderer.enabled = true;						
					stock01OS.renderer.enabled = false;
				}
				else
				{
					stock02.renderer.enabled = true;
					stock02OS.renderer.enabled = false;
				}
				
				if (sniperMode == true || reconMode == true)
				{
					assaultBarrel.renderer.enabled = false;
					sniperBarrel.renderer.enabled = true;
				}
				else
				{
					assaultBarrel.renderer.enabled = true;
					barrel.transform.localPosition = new Vector3
														(
														 -3.321895f,
														  barrel.transform.localPosition.y,
														  barrel.transform.localPosition.z
														);
					sniperBarrel.renderer.enabled = false;
				}
				
				if (fixedStock == true)
				{
					cheekRestFront.renderer.enabled = false;
					cheekRestBack.renderer.enabled = false;
					cheekRestFrontOS.renderer.enabled = false;
					cheekRestBackOS.renderer.enabled = false;
				}
				else
				{
					cheekRestFront.renderer.enabled = true;
					cheekRestBack.renderer.enabled = true;
					cheekRestFrontOS.renderer.enabled = false;
					cheekRestBackOS.renderer.enabled = false;
				}
				
				if (sniperMode == true)
				{
					barrel.transform.localPosition = new Vector3
												(
												 -4.808055f,
												  barrel.transform.localPosition.y,
												  barrel.transform.localPosition.z
												);
				}
				
				if (reconMode == true)
				{
					barrel.transform.localPosition = new Vector3
														(
														 -4.128582f,
														  barrel.transform.localPosition.y,
														  barrel.transform.localPosition.z
														);
				}
				
				if (gripAttached == true)
				{
					grip.renderer.enabled = true;
					gripOS.renderer.enabled = false;
				}
				else
				{
					grip.renderer.enabled = false;
					gripOS.renderer.enabled = false;
				}
				
				if (holographicAttached == true)
				{
					holographic.renderer.enabled = true;
					holographicOS.renderer.enabled = false;
					
					sightBack.renderer.enabled = false;
					sightBackOS.renderer.enabled = false;
					sightFront.renderer.enabled = false;
					sightFrontOS.renderer.enabled = false;
				}
				
				if (scopeAttached == true)
				{
					scope.renderer.enabled = true;
					scopeOS.renderer.enabled = false;
					
					sightBack.renderer.enabled = false;
					sightBackOS.renderer.enabled = false;
					sightFront.renderer.enabled = false;
					sightFrontOS.renderer.enabled = false;
				}
				
				if (reflexAttached == true)
				{
					reflex.renderer.enabled = true;
					reflexOS.renderer.enabled = false;
					
					sightBack.renderer.enabled = false;
					sightBackOS.renderer.enabled = false;
					sightFront.renderer.enabled = false;
					sightFrontOS.renderer.enabled = false;
				}
				
				if (scopeAttached == false && holographicAttached == false && reflexAttached == false)
				{				
					scope.renderer.enabled = false;
					scopeOS.renderer.enabled = false;

					holographic.renderer.enabled = false;
					holographicOS.renderer.enabled = false;

					sightFront.renderer.enabled = true;
					sightFrontOS.renderer.enabled = false;
					sightBack.renderer.enabled = true;
					sightBackOS.renderer.enabled = false;
				}
				
				if (fireMode == 1)
				{
						gunBody.animation.Rewind("Semi");
						gunBody.animation.Play("Semi");
				}
				
				if (fireMode == 2)
				{
						gunBody.animation.Rewind("Safety");
						gunBody.animation.Play("Semi");
				}
				
				if (fireMode == 0)
				{
						gunBody.animation.Rewind("Auto");
						gunBody.animation.Play("Auto");
				}
				
				clipIndicator.transform.localScale = new Vector3(0.1166f, 0.35f, 1.0f);
				
				if (isTutorialOn)
				{
				   	if (tutorialGroup == 1)
				   	{
				   		TutorialArrow.transform.localScale = new Vector3
																(
																 0.0652f,
																 TutorialArrow.transform.localScale.y,
																 TutorialArrow.transform.localScale.z
																);
				
				   		TutorialArrow.transform.position = new Vector3
																(
																 0.332f,
																 TutorialArrow.transform.position.y,
																 TutorialArrow.transform.position.z
																);
					
						arrowDestination = 0.135f;
						TutorialTrigger.transform.position = new Vector3(0.415f, 0.49f, -1.0f);
				   	}
				    else
				    {
						if (tutorialStep == 1)
						{
							TutorialArrow.transform.position = new Vector3
																		(
																		 0.783f,
																		 TutorialArrow.transform.position.y,
																		 TutorialArrow.transform.position.z
																		);
							TutorialArrow.transform.localScale = new Vector3
																		(
																		 -0.0652f,
																		 TutorialArrow.transform.localScale.y,
																		  TutorialArrow.transform.localScale.z
																		 );
							arrowDestination = 0.88f;
						}
						
						if (tutorialStep == 3)
						{
							TutorialArrow.transform.position = new Vector3
																		(
																		 0.9f,
																		 TutorialArrow.transform.position.y,
																		 TutorialArrow.transform.position.z
																		);
							TutorialArrow.transform.localScale = new Vector3
																		(
																		 0.0652f,
																		 TutorialArrow.transform.localScale.y,
																		 TutorialArrow.transform.localScale.z
																		 );
							arrowDestination = 0.55f;
						}
						
						if (tutorialStep == 4) TutorialTrigger.transform.position = new Vector3(0.415f, 0.49f, -1.0f);
					}
			}			

				mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 0, mainCamera.transform.localEulerAngles.z);
				viewDifferentOffset = 0;
				viewHeightJumpOffset = 0;
		}
		
		// This wait is not scaled by slowMoFactor, so in slow motion it lasts four times longer in
		// real time.
		yield return new WaitForSeconds (0.2f);
		otherColliders.active = true;
		movingToOtherSide = false;
		
	}
	
	public void CheckTutorial()
	{
		var ray = GUITutorialButton.guiTexture.HitTest(fingerPos);
		
		if(ray == true) ToggleTutorialObjects();
	}
	
	/// <summary>
	/// Switches the tutorial. Turning it on leaves slow motion and zoom, starts the arrow animation
	/// if step 1 is showing, and picks the rifle lesson through Tutorial556. Turning it off hides
	/// the texts and arrow, parks the arrow for the current side, and fades out the hints.
	/// </summary>
	public void ToggleTutorialObjects()
	{
		if (!isTutorialOn)
		{

			canChangeTutorial = true;
		
			if (isSlowMo == true)	 SlowMo();
		
			isTutorialOn = true;
			tutorialText.enabled = true;

			tutorialGroup = 1;
			
			GUITutorialButton.texture = tutorialButtonActiveGUI;
			
				if (zoomedIn == true)	StartCoroutine (Zoom());
				
				if (tutorialGroup == 1)
				{
					if(tutorialStep == 1 && !arrowAnimating)	StartCoroutine	(AnimateArrow());
				}
				else
				{
					if(tutorialStep == 1)
						{
							if (!arrowAnimating)	StartCoroutine	(AnimateArrow());
						}
					else if (tutorialStep == 3) if (!arrow2Animating)	StartCoroutine	(AnimateArrow());
				}
			
			if (tutorialGroup == 1)	Tutorial556();
		}
		else
		{

			isTutorialOn = false;
			tutorialText.enabled = false;
			tutorialTextSelection.enabled = false;
			TutorialArrow.enabled = false;
			
			if (viewNormal == true)
			{
				TutorialArrow.transform.position = new Vector3
																(
																 0.34f,
																 TutorialArrow.transform.position.y,
																 TutorialArrow.transform.position.z
																);
			}
			else
			{
				TutorialArrow.transform.position = new Vector3
															(
															 0.5f,
															 TutorialArrow.transform.position.y,
															 TutorialArrow.transform.position.z
															);
				
			}
			
			GUITutorialButton.texture = tutorialButtonInactiveGUI;
			
			if (TutorialTrigger.enabled == true) StartCoroutine (FadeOut(TutorialTrigger));
			if (tutorialGrenade.enabled == true) StartCoroutine (FadeOut(tutorialGrenade));

		}
	}
	

	/// <summary>
	/// Coroutine that slides the arrow toward arrowDestination while the tutorial stays on the same
	/// step. Each 0.016 s it covers deltaTime * 4 / slowMoFactor of the remaining gap. The
	/// arrowAnimating flags stop a second copy from starting.
	/// </summary>
	public IEnumerator	AnimateArrow()
	{
		TutorialArrow.enabled = true;
		
		Transform arrowTransform;
		
		
					arrowTransform = TutorialArrow.transform;
		
		
		if(tutorialStep == 1)
		{
		
			arrowAnimating = true;
            while(tutorialStep == 1 && isTutorialOn)
            {
            	float xPos = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
            	arrowTransform.position = new Vector3
            										(
                                                        xPos,
                                                         arrowTransform.position.y,
                                                         arrowTransform.position.z
                                                    );
                                                    
                 yield return new WaitForSeconds(0.016f);
            }
            arrowAnimating = false;
		}
		
		if(tutorialStep == 3)
		{
		
			arrow2Animating = true;
            while(tutorialStep == 3 && isTutorialOn)
            {
            	float xPos2 = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
            	arrowTransform.position = new Vector3
            										(
                                                        xPos2,
                                                         arrowTransform.position.y,
                                                         arrowTransform.position.z
                                                    );
                                                    
                 yield return new WaitForSeconds(0.016f);
            }
            arrow2Animating = false;
		}
	}

	
	public void CheckTutorial556()
	{
		// Press inside the pixel box with x from 155 to 213 and y from 283 to 301 (edges excluded)
		// re-selects the rifle lesson.
		if (downX > 155 && downY > 283 && downX < 213 && downY < 301 && canChangeTutorial)	Tutorial556();
	}
	
	/// <summary>
	/// Chooses the tutorial step from the gun's state. An empty magazine with nothing chambered
	/// gives step 4 (reload). Anything chambered gives step 3 (fire), with the trigger hint placed
	/// for the current side. Rounds left but nothing chambered gives step 1 (pull the slide), with
	/// the arrow animating for the current side.
	/// </summary>
	public void Tutorial556()
	{
		tutorialGroup = 1;
		TutorialTrigger.enabled = false;
		tutorialGrenade.enabled = false;
		tutorialTextSelection.texture = tutorialSelection556;
		audio.PlayOneShot(menuSound2);
			
			if (zoomedIn == true)	StartCoroutine (Zoom());
			
			if (ammo == 0)
			{
				if (chambered == false)
				{
					tutorialStep = 4;
					tutorialText.texture = tutorialStep4;
					TutorialArrow.enabled = false;
				}
				else
				{
					tutorialStep = 3;
					tutorialText.texture = tutorialStep3;
					TutorialArrow.enabled = false;
					
					firstBulletFired = false;
				
					if(viewNormal) TutorialTrigger.transform.position = new Vector3(0.415f, 0.49f, -1.0f);
					else TutorialTrigger.transform.position = new Vector3(0.58f, 0.49f, -1.0f);
					
					if (isTutorialOn == true && TutorialTrigger.enabled == false) StartCoroutine (FadeIn(TutorialTrigger));
				}
				
			}
			else
			{
				if (chambered == false)
				{
					tutorialStep = 1;
					tutorialText.texture = tutorialStep1;
					float z = 0.577f;
					
					TutorialArrow.transform.position = new Vector3
						(
							TutorialArrow.transform.position.x,
							z,
							TutorialArrow.transform.position.z
						);
												
					if (viewNormal == true)
					{
						float x = 0.332f;
						TutorialArrow.transform.position = new Vector3
						(
							x,
							TutorialArrow.transform.position.y,
							TutorialArrow.transform.position.z
						);					
		
						float y = 0.0652f;
						TutorialArrow.transform.localScale = new Vector3
						(
							y,
							TutorialArrow.transform.localScale.y,
							TutorialArrow.transform.localScale.z
						);
		
						arrowDestination = 0.135f;
					}
					else
					{
						float xPos = 0.555f;
						TutorialArrow.transform.position = new Vector3
						(
							xPos,
							TutorialArrow.transform.position.y,
							TutorialArrow.transform.position.z
						);
						
						float yScale = -0.0652f;
						TutorialArrow.transform.localScale = new Vector3
						(
							yScale,
							TutorialArrow.transform.localScale.y,
							TutorialArrow.transform.localScale.z
						);
						arrowDestination = 0.765f;
					}
					
					if (isTutorialOn && !arrowAnimating)
					{
						StartCoroutine	(AnimateArrow());
					}
				}
				else
				{
					tutorialStep = 3;
					tutorialText.texture = tutorialStep3;
					TutorialArrow.enabled = false;
					
					firstBulletFired = false;
					
					if(viewNormal) TutorialTrigger.transform.position = new Vector3(0.415f, 0.49f, -1.0f);
					else TutorialTrigger.transform.position = new Vector3(0.58f, 0.49f, -1.0f);
					
					if (isTutorialOn == true && TutorialTrigger.enabled == false) StartCoroutine (FadeIn(TutorialTrigger));
				}
			}
	}
	
	public void CheckFireMode()
	{
	}

	/// <summary>
	/// Cycles auto, semi, safety and plays the selector animation for the current side.
	/// </summary>
	public void ToggleFireMode()
	{
					audio.PlayOneShot(menuSound1);
			switch (fireMode)
			{
				case 0:
					fireMode = 1;

					if (viewNormal == true)
					{
					gunBody.animation.Rewind("Semi");
					gunBody.animation.Play("Semi");
					}
					else
					{
					gunBody.animation.Rewind("SemiOS");
					gunBody.animation.Play("SemiOS");
					}
				break;

				case 1:
					fireMode = 2;

					if (viewNormal == true)
					{
					gunBody.animation.Rewind("Safety");
					gunBody.animation.Play("Safety");
					}
					else
					{
					gunBody.animation.Rewind("SafetyOS");
					gunBody.animation.Play("SafetyOS");
					}
				break;

				case 2:
					fireMode = 0;

					if (viewNormal == true)
					{
					gunBody.animation.Rewind("Auto");
					gunBody.animation.Play("Auto");
					}
					else
					{
					gunBody.animation.Rewind("AutoOS");
					gunBody.animation.Play("AutoOS");
					}
				break;

				default:
				
				break;
			}	
	}

	/// <summary>
	/// Outside the accessories menu, the settings button opens settings unless a toggle is still
	/// running. Inside it, the settings tab sets backToSettings so ToggleSettings returns to the
	/// settings panel instead of closing.
	/// </summary>
	public void CheckSettings()
	{	
	if(isAccessoriesMenu == false)
	{
		var ray = GUISettingsButton.guiTexture.HitTest(fingerPos);
		
		if(ray == true && isSettingsMenu == false && isBusy == false) 
		{
			StartCoroutine(ToggleSettings());
		}	
	}
	else
	{
		var ray2 = GUIControlSettingsTab.guiTexture.HitTest(fingerPos);
		
		if(ray2 == true) 
		{
			backToSettings = true;
			StartCoroutine(ToggleSettings());
		}
	}
	
	}
	
	/// <summary>
	/// Coroutine with three ways out. When settings is closed, it opens the settings panel. From
	/// the accessories menu, the settings tab returns to settings and any other trigger closes
	/// everything. From settings itself, it closes. isBusy stays set until the next frame, so the
	/// same tap cannot start another toggle or a shot.
	/// </summary>
	public IEnumerator ToggleSettings()
	{
		
		isBusy = true;
		
		if(isSettingsMenu)
		{
			if (isAccessoriesMenu == true && backToSettings == false)
			{
				audio.PlayOneShot(menuSound1);
				isSettingsMenu = false;
				isAccessoriesMenu = false;
				accessoriesMenuGUI.enabled = false;
				scopeAttachedGUI.enabled = false;
				gripAttachedGUI.enabled = false;
				holographicAttachedGUI.enabled = false;
				barrelAttachedGUI.enabled = false;
				accessoriesBackButton.enabled = false;
				railOptions.enabled = false;
				stockAttachedGUI.enabled = false;
				
				isSettingsMenu = false;
				GUISettingsButton.texture = settingsButtonInactiveGUI;
				
				settingsMenuGUI.enabled = false;
				
				slowMoGUI.enabled = false;
				unlimitedAmmoGUI.enabled = false;
				thumbstickControlGUI.enabled = false;
				
				otherSideGUI.enabled = true;
				topMenuGUI.enabled = false;				
			}
			else if(isAccessoriesMenu == true && backToSettings == true)
			{			
				audio.PlayOneShot(menuSound2);
				isSettingsMenu = true;
				isAccessoriesMenu = false;
				scopeAttachedGUI.enabled = false;
				gripAttachedGUI.enabled = false;
				holographicAttachedGUI.enabled = false;
				barrelAttachedGUI.enabled = false;
				accessoriesBackButton.enabled = false;
				railOptions.enabled = false;
				stockAttachedGUI.enabled = false;
				topRailActive = false;
				midRailActive = false;
				botRailActive = false;
				
				GUISettingsButton.texture = settingsButtonActiveGUI;
				
				settingsMenuGUI.enabled = true;
				accessoriesMenuGUI.enabled = false;
				
				slowMoGUI.enabled = true;
				unlimitedAmmoGUI.enabled = true;
				thumbstickControlGUI.enabled = true;
				
				otherSideGUI.enabled = false;
				topMenuGUI.enabled = true;	
				
				backToSettings = false;

				// Entering settings always turns the tutorial off.
				if (isTutorialOn == true) ToggleTutorialObjects();
			}
			else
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
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			isAccessoriesMenu = false;
			scopeAttachedGUI.enabled = false;
			gripAttachedGUI.enabled = false;
			holographicAttachedGUI.enabled = false;
			barrelAttachedGUI.enabled = false;
			accessoriesBackButton.enabled = false;
			railOptions.enabled = false;
			stockAttachedGUI.enabled = false;
			topRailActive = false;
			midRailActive = false;
			botRailActive = false;
			GUISettingsButton.texture = settingsButtonActiveGUI;
			
			settingsMenuGUI.enabled = true;
			accessoriesMenuGUI.enabled = false;
			
			slowMoGUI.enabled = true;
			unlimitedAmmoGUI.enabled = true;
			thumbstickControlGUI.enabled = true;
			
			otherSideGUI.enabled = false;
			topMenuGUI.enabled = true;
			
			if (isTutorialOn == true) ToggleTutorialObjects();
		}
	yield return null;
		
		isBusy = false;
	}
	
	public void CheckCloseSettings()
	{
		var ray = settingsMenuGUI.guiTexture.HitTest(fingerPos);
	
		var ray2 = GUIControlSelectGun.guiTexture.HitTest(fingerPos);
			
		var ray3 = GUIControlCloseMenu.guiTexture.HitTest(fingerPos);
		
		// Closes the menu on any press outside the settings panel that is not on the select-gun
		// button, or on any press of the close button.
		if((ray == false && isSettingsMenu == true && ray2 == false) || ray3 == true) 
		{
			StartCoroutine(ToggleSettings());
		}
	}
	
	/// <summary>
	/// Records which press started this fire, then fires at once if the gun is idle. With full
	/// auto, ConstantFireTimer keeps firing while this press lasts.
	/// </summary>
	public void CheckFireButton()
	{
		var ray = GUIFireButton.guiTexture.HitTest(fingerPos);
	
		if(ray == true) 
		{	
			if (autoFireHold == false) currentTapReference = triggerTapReference;
			triggerHeldDown = true;
			
			if(isBusy == false && isFiring == false) FireFromButton();
				
			GUIFireButton.texture = fireButtonActiveGUI;
		}
	}
	
	/// <summary>
	/// Opens the re-tap window after a release: 0.11 s of scaled time normally. In slow motion the
	/// time scale is briefly raised to 0.5 for a 0.045 s wait and then restored to 0.25.
	/// </summary>
	public IEnumerator AutoFireHold()
	{
		autoFireHold = true;
		if(isSlowMo == true)
		{
			Time.timeScale = 0.5f;
			yield	return new WaitForSeconds(0.045f);	
			Time.timeScale = 0.25f;
		}		
		else	yield	return new WaitForSeconds(0.11f);
		autoFireHold = false;
	}
	
	/// <summary>
	/// Briefly shows the safety-on notice in place of the lesson picker text, then restores the
	/// picker for the current lesson.
	/// </summary>
	public IEnumerator FlashHelp()
	{
		tutorialTextSelection.texture = safetyOn;
		yield return new WaitForSeconds(0.75f * slowMoFactor);
		if (tutorialGroup == 1)	tutorialTextSelection.texture = tutorialSelection556;
		else tutorialTextSelection.texture = tutorialSelectionGrenade;
	
	}
	
	/// <summary>
	/// Fires one round if one is chambered and the selector is off safety; with safety on it only
	/// flashes the notice. The chamber is refilled from the magazine while rounds remain. For
	/// example, with 1 left, the shot leaves 0 still chambered, and the next shot clears the
	/// chamber.
	/// </summary>
	public void FireFromButton()
	{
		if (isBusy == false)
		{
			if(chambered == true)
			{
				if (fireMode != 2)	StartCoroutine(FireGun());
				else	
				{
					StartCoroutine(FlashHelp());
					return;
				}
	
				// Full auto checks again after 0.1 s whether the same press is still down.
				if (fireMode == 0)	StartCoroutine	(ConstantFireTimer());
				
				if(ammo == 0)	chambered = false;
				if(ammo > 0)
					{
						ammo = ammo - 1;
						UpdateClip();
					}
				
				// If the infinite ammo cheat is on, the shooting mechanics become that of a single shot, and therefore requires cocking of the slide after each shot.
				if (unlimitedAmmo == true && needsBump == true) chambered = false;		
						
				// Blocks the other fire paths for 0.2 s after a full-auto shot.
				if (fireMode == 0) StartCoroutine(triggerHold());
			}	
			else	
			{
				audio.PlayOneShot(emptyClick);
			}
		}
	}
	
	/// <summary>
	/// Coroutine that waits 0.1 s, then continues auto fire only if no release has happened since
	/// the press that started it.
	/// </summary>
	public IEnumerator ConstantFireTimer()
	{
		yield	return new WaitForSeconds(0.1f);	
		
		if (triggerTapReference == currentTapReference) CheckAutoFire();
	}
		
	/// <summary>
	/// Fires the next automatic round while the finger is still down and schedules the next check,
	/// giving about ten shots a second at normal speed. Running dry plays the empty click and ends
	/// the chain, since no new timer is started.
	/// </summary>
	public void CheckAutoFire()
	{
		if(triggerHeldDown == true)
		{

			if(chambered == true)
			{	
				StartCoroutine(FireGun());
				StartCoroutine	(ConstantFireTimer());
				
				if(ammo == 0)	chambered = false;
				if(ammo > 0)
					{
						ammo = ammo - 1;
						UpdateClip();
					}
				// If the infinite ammo cheat is on, the shooting mechanics become that of a single shot, and therefore requires cocking of the slide after each shot.
				if (unlimitedAmmo == true && needsBump == true) chambered = false;
			}	
			else audio.PlayOneShot(emptyClick);
		}   
    }
    
	/// <summary>
	/// The reload button reloads normally, or runs a quick Bump refill when needsBump is set.
	/// </summary>
	public void CheckReloadButton()
	{
		
		
		var ray = GUIControlReload.guiTexture.HitTest(fingerPos);

	
		if(ray == true)
		{			
			if(needsBump == false)
			{
				cameraControlScript.SetNavigate(false);
				StartCoroutine (Reload());
			}
			else
			{
				needsBump = false;
				StartCoroutine(Bump());
			}
		}
	}
	
	/// <summary>
	/// Coroutine that reloads unless a shot or another reload is in progress. With no fresh
	/// magazine on screen it plays the clip-out and clip-in animations over 1.22 s; otherwise it
	/// inserts the magazine at once. Either way the magazine ends attached with 20 rounds. The
	/// chamber is not touched, so the tutorial shows step 1 if the slide must still be worked, and
	/// step 3 otherwise.
	/// </summary>
	public IEnumerator Reload()
	{
		gettingAmmo = true;
		dirtLeft = 20;
		
		// The reload animation is skipped while firing or busy.
		if(isBusy == false && isFiring == false)
		{
			isBusy = true;
			ammo = 0;
			
			if(newAmmoOnScreen == false)
			{	
				gunBody.animation.Rewind("ClipOut");
				gunBody.animation.Play("ClipOut");				
				audio.PlayOneShot(reload1);
				yield	return new WaitForSeconds(0.82f);
				gunBody.animation.Rewind("ClipIn");
				gunBody.animation.Play("ClipIn");				
				yield	return new WaitForSeconds(0.4f);
				ParticleEmit();
				audio.PlayOneShot(reload2);
			}
			else
			{							
				gunBody.animation.Rewind("InsertClip");
				gunBody.animation.Play("InsertClip");				

				ParticleEmit();
				audio.PlayOneShot(reload2);
			}
		
			// Returns the ejection port to its sampled rest x.
			ejectionPort.transform.localPosition = new Vector3(ejectionPortResetPosition,ejectionPort.transform.localPosition.y,ejectionPort.transform.localPosition.z);			

			newAmmoOnScreen = false;				
			ammoOnscreen = true;
			ammoNeedsGuiding = false;
			newAmmoTouchedOnce = false;
			ammoAttached = true;					

			ClipFull.active = true;
			
			isBusy = false;	
			ammo = 20;
			UpdateClip();
			
			
			if (tutorialGroup == 1)
			{
				if (chambered == false)
				{
					tutorialStep = 1;
					tutorialText.texture = tutorialStep1;
					float z = 0.577f;
					
					TutorialArrow.transform.position = new Vector3
						(
							TutorialArrow.transform.position.x,
							z,
							TutorialArrow.transform.position.z
						);
												
					if (viewNormal == true)
					{
						float x = 0.332f;
						TutorialArrow.transform.position = new Vector3
						(
							x,
							TutorialArrow.transform.position.y,
							TutorialArrow.transform.position.z
						);					
		
						float y = 0.0652f;
						TutorialArrow.transform.localScale = new Vector3
						(
							y,
							TutorialArrow.transform.localScale.y,
							TutorialArrow.transform.localScale.z
						);
		
						arrowDestination = 0.135f;
					}
					else
					{
						float xPos = 0.555f;
						TutorialArrow.transform.position = new Vector3
						(
							xPos,
							TutorialArrow.transform.position.y,
							TutorialArrow.transform.position.z
						);
						
						float yScale = -0.0652f;
						TutorialArrow.transform.localScale = new Vector3
						(
							yScale,
							TutorialArrow.transform.localScale.y,
							TutorialArrow.transform.localScale.z
						);
						arrowDestination = 0.765f;
					}
					
					if (isTutorialOn && !arrowAnimating)
					{
						StartCoroutine	(AnimateArrow());
					}
				}
				else
				{
					tutorialStep = 3;
					tutorialText.texture = tutorialStep3;
					firstBulletFired = false;
					
					if(viewNormal) TutorialTrigger.transform.position = new Vector3(0.415f, 0.49f, -1.0f);
					else TutorialTrigger.transform.position = new Vector3(0.58f, 0.49f, -1.0f);
					
					
					if (isTutorialOn == true && TutorialTrigger.enabled == false) StartCoroutine (FadeIn(TutorialTrigger));
				}
			}
		}
		gettingAmmo = false;
	}
	
	/// <summary>
	/// Coroutine run when a dropped magazine leaves the screen. After 1 s it plays the
	/// magazine-appear animation, and 0.5 s later marks the fresh magazine as on screen and ready
	/// to be dragged into the well.
	/// </summary>
	public IEnumerator GetNewAmmo()
	{
	gettingAmmo = true;
	
	audio.PlayOneShot(reload3);

			clipIndicator.enabled = true;
			
			yield	return new WaitForSeconds(1);	

			
			gunBody.animation.Rewind("ClipAppear");
			gunBody.animation.Play("ClipAppear");
			yield	return new WaitForSeconds(0.5f);		
			newAmmoOnScreen = true;
			ammoNeedsGuiding = true;	
			
			gettingAmmo = false;
			
	}
	
	/// <summary>
	/// Refills to 20 without the full reload sequence. The animation used depends on whether the
	/// slide is locked back.
	/// </summary>
	public IEnumerator Bump()
	{
		ammo = 20;
		UpdateClip();
		audio.PlayOneShot(reload3);
		
		if(topLock == false)
		{		
			gunBody.animation.Rewind("Bump");
			gunBody.animation.Play("Bump");
		}
		else
		{		
			gunBody.animation.Rewind("BumpToplock");
			gunBody.animation.Play("BumpToplock");
		}
		
		yield	return new WaitForSeconds(0.3f);
	}
	
	/// <summary>
	/// Raycasts up to 5 units from the main camera through the press point and acts on the named
	/// collider it hits. The cheek controls jump between two preset heights or offsets, the
	/// selector switch changes fire mode, and the trigger fires. Nothing here runs while a shot is
	/// in progress.
	/// </summary>
	public void CheckColliders()
	{
		if (isFiring == false)
		{			
			var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
	    	RaycastHit hit;

	    	if (Physics.Raycast(ray, out hit, 5.0f )) 
	    	{  
		   		if(hit.collider.name == "CheekUpControl")
		   		{		   						   			
		   			// Each tap toggles the cheek rest between local y 0.5 and 0.329.
		   			if (cheekUp == false)
		   			{
		   				cheekRestVertPos = 0.5f;
		   				cheekUp = true;
		   			}
		   			else
		   			{
						cheekRestVertPos =  0.329f;
			   			cheekUp = false;
		   			}
			   										
		   			cheekRestFront.transform.localPosition = new Vector3
	   															(
	   																cheekRestFront.transform.localPosition.x,
	   																cheekRestVertPos,
	   																cheekRestFront.transform.localPosition.z
	   														
	   															);
		   		}												   		
		   		if(hit.collider.name == "CheekLeftControl")
		   		{		   						   			
		   			// Each tap toggles the cheek rest between local x 1.3 and 1.44.
		   			if (cheekRight == false)
		   			{
		   				cheekRestHorPos = 1.3f;
		   				cheekRight = true;
		   			}
		   			else
		   			{
						cheekRestHorPos = 1.44f;
			   			cheekRight = false;
		   			}
			   										
		   			cheekRestFront.transform.localPosition = new Vector3
	   															(
	   																cheekRestHorPos,
	   																cheekRestFront.transform.localPosition.y,
	   																cheekRestFront.transform.localPosition.z
	   														
	   															);
		   		}						
													
				if(hit.collider.name == "SelectorSwitchControl")
		   		{ 
		   			ToggleFireMode();
		   		}
				
				// The trigger follows the same fire rules as the fire button, but also starts the
				// shorter 0.08 s firing block for semi-auto shots.
				if(hit.collider.name == "TriggerControl")
				{ 
					triggerHeldDown = true;
					
					cameraControlScript.SetNavigate(false);
					
					if (autoFireHold == false) currentTapReference = triggerTapReference;
						
						if(isBusy == false)
						{
							
							if(chambered == true && fireMode != 2)
							{
								StartCoroutine(FireGun());
								if (fireMode == 0)	StartCoroutine	(ConstantFireTimer());
								if(ammo == 0)	chambered = false;
								if(ammo > 0)
									{
										ammo = ammo - 1;
										UpdateClip();
									}
								
								// If the infinite ammo cheat is on, the shooting mechanics become that of a single shot, and therefore requires cocking of the slide after each shot.
								if (unlimitedAmmo == true && needsBump == true) chambered = false;
								
								if (fireMode == 0) StartCoroutine(triggerHold());
								else StartCoroutine(SlowTriggerHold());
								 
							}	
							else	
							{
								audio.PlayOneShot(emptyClick);
							}
						}
				}
			}		
		}
	}
	
	/// <summary>
	/// Emits dust that dwindles with each call. From dirtLeft 20 the calls give 5, 4, 4, 4, 4, 3
	/// and so on, reaching 0 at dirtLeft 3 or below. The clamp keeps the budget from going
	/// negative.
	/// </summary>
	public void ParticleEmit()
	{
		if (dirtLeft <= 0) dirtLeft = 0;
		
													particlesToEmit= dirtLeft/4;
													dirtLeft--;
		
		dirtParticles.Emit((int)particlesToEmit);	
	}
	
	/// <summary>
	/// Coroutine that plays one shot: dust, the firing animation (with grip if fitted), a shell
	/// ejection, and the muzzle flash with sound. It also moves the tutorial to step 4 once the
	/// magazine is empty, and fades the trigger hint after the first shot.
	/// </summary>
	public IEnumerator FireGun()
	{			
					ParticleEmit();
	
	if(ammo == 0 && tutorialGroup == 1)
	{
		tutorialStep = 4;
		tutorialText.texture = tutorialStep4;
	}

	if(firstBulletFired == false)
	{
		firstBulletFired = true;
		
		if (TutorialTrigger.enabled == true && tutorialGroup == 1) StartCoroutine (FadeOut(TutorialTrigger));
	}	

		if (gripAttached == true)
		{							
			gunBody.animation.Rewind("GripFire");
			gunBody.animation.Play("GripFire");
		}
		else
		{							
			gunBody.animation.Rewind("Fire");
			gunBody.animation.Play("Fire");
		}

					
		StartCoroutine (EjectShell());
		
		Flash();
		
		yield	return new WaitForSeconds(0.05f);
	}
	
	/// <summary>
	/// Coroutine that throws out the next pooled shell. It resets the shell's sprite frame, replays
	/// its eject animation, and spins it at random speed. It advances the shared pool counter and
	/// plays the next shell-sound source in turn, then plays the landing sound after about 0.6 s.
	/// </summary>
	public IEnumerator EjectShell()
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

			case 9:
				ejectedShell = shell9;
			break;

			case 10:
				ejectedShell = shell10;
			break;

			case 11:
				ejectedShell = shell11;
			break;

			case 12:
				ejectedShell = shell12;
			break;

			case 13:
				ejectedShell = shell13;
			break;

			case 14:
				ejectedShell = shell14;
			break;
			
			default:
				
			break;
		}		

		ejectedShell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f, 0));
		
		
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		
		// Random.Range with int arguments excludes the upper bound, so this yields 0 or 1 and each
		// spin speed is equally likely.
		var		randomShellSpeed = Random.Range(0,2);
		
		if(randomShellSpeed == 0)
		{
			StartCoroutine	(ShellSpinSlow(ejectedShell));
		}
		else
		{			
			StartCoroutine	(ShellSpinFast(ejectedShell));
		}
		
		float waitTime = 0.6f + ejectShellReference/10;
		
		ejectShellReference = ejectShellReference%8;
		ejectShellReference ++;
		
		shellSoundMaker[shellSoundEmitter].Stop();
		shellSoundMaker[shellSoundEmitter].Play();
		
		shellSoundEmitter = shellSoundEmitter + 1;
		
		if (shellSoundEmitter == shellSoundMaker.Length) shellSoundEmitter = 0;
            
		yield	return new WaitForSeconds(waitTime);	
		
		audio.PlayOneShot(shellFull);
	}

	/// <summary>
	/// Coroutine that steps the shell sprite sheet, which is 8 columns wide at 0.125 each and one
	/// row every 0.0625 down. It runs columns 1 to 7 across rows 0 to 3, then across rows 4 to 7,
	/// giving 56 frames each animationFrameTime long.
	/// </summary>
	public IEnumerator ShellSpinSlow(GameObject shell)
	{

    yield	return	new WaitForSeconds(0.02f);
    
	for (int i = 1; i < 8; i += 1) {
		shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0));	
        yield	return	new WaitForSeconds(animationFrameTime);
               shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.0625f));	
        yield	return	new WaitForSeconds(animationFrameTime);
               shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.125f));	
        yield	return	new WaitForSeconds(animationFrameTime);
               shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.1875f));	
        yield	return	new WaitForSeconds(animationFrameTime);
        
        	}
        	
        	
	for (int i2 = 1; i2 < 8; i2 += 1) {
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.25f));	
        yield	return	new WaitForSeconds(animationFrameTime);
               shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.3125f));	
        yield	return	new WaitForSeconds(animationFrameTime);
               shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.375f));	
        yield	return	new WaitForSeconds(animationFrameTime);
               shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.4375f));	
        yield	return	new WaitForSeconds(animationFrameTime);
        	}
	}
	
		/// <summary>
		/// Faster spin on the same sheet: each pass shows alternate rows (0, 2, then 4, 6) across
		/// columns 1 to 7. Two passes give 56 frames.
		/// </summary>
		public IEnumerator ShellSpinFast(GameObject shell)
	{
	for (int p = 0; p < 2; p += 1) {
	for (int i = 1; i < 8; i += 1) {	
               shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0));	
        yield	return	new WaitForSeconds(animationFrameTime);
               shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.125f));	
        yield	return	new WaitForSeconds(animationFrameTime);

        	}
        	
        	
	for (int i2 = 1; i2 < 8; i2 += 1) {
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.25f));	
        yield	return	new WaitForSeconds(animationFrameTime);
               shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.375f));	
        yield	return	new WaitForSeconds(animationFrameTime);
        	}
		}
	}

	/// <summary>
	/// Shows the counter image for the current round count. Counts outside 0 to 20 leave the image
	/// unchanged.
	/// </summary>
	public void UpdateClip()
	{

		switch (ammo)	{

			case 0:
				clipIndicator.texture = ammo0;
			break;		

			case 1:
				clipIndicator.texture = ammo1;
				// With unlimited ammo, reaching one round sets the count back to 20, so the
				// magazine never runs dry.
				if (unlimitedAmmo == true) ammo = 20;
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

			case 6:
				clipIndicator.texture = ammo6;
			break;

			case 7:
				clipIndicator.texture = ammo7;
			break;

			case 8:
				clipIndicator.texture = ammo8;
			break;

			case 9:
				clipIndicator.texture = ammo9;
			break;

			case 10:
				clipIndicator.texture = ammo10;
			break;

			case 11:
				clipIndicator.texture = ammo11;
			break;

			case 12:
				clipIndicator.texture = ammo12;
			break;

			case 13:
				clipIndicator.texture = ammo13;
			break;

			case 14:
				clipIndicator.texture = ammo14;
			break;

			case 15:
				clipIndicator.texture = ammo15;
			break;

			case 16:
				clipIndicator.texture = ammo16;
			break;	
			
			case 17:
				clipIndicator.texture = ammo17;
			break;

			case 18:
				clipIndicator.texture = ammo18;
			break;

			case 19:
				clipIndicator.texture = ammo19;
			break;

			case 20:
				clipIndicator.texture = ammo20;
			break;


			default:
				
			break;
		}
	}
	
	/// <summary>
	/// A silenced shot only plays the quiet sound. An unsilenced shot restarts the muzzle-flash
	/// animation and plays the next shot source in the pool. With three sources, shots play on 0,
	/// 1, 2, 0 and so on, so each shot can finish its sound.
	/// </summary>
	public void Flash()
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
			
			if (soundEmitter == soundMaker.Length) soundEmitter = 0;
		}
		
	}
	
	/// <summary>
	/// Coroutine that throws out a live round when the slide is pulled with one chambered. It uses
	/// the bullet pool and the same counter as shells, starting from the bullet rows of the sprite
	/// sheet at y offset 0.5.
	/// </summary>
	public IEnumerator EjectBullet()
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
			
			default:
				
			break;
		}

	ejectedShell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, 0.5f));

		
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		
		var		randomShellSpeed = Random.Range(0,2);
		
		if(randomShellSpeed == 0)
		{
			StartCoroutine	(ShellSpinSlow(ejectedShell));
		}
		else
		{			
			StartCoroutine	(ShellSpinFast(ejectedShell));
		}
		
		float waitTime = 0.6f + ejectShellReference/10;
		
		ejectShellReference = ejectShellReference%8;
		ejectShellReference ++;
			
		yield	return new WaitForSeconds(waitTime);	
		audio.PlayOneShot(shellFull);
	}
	
	/// <summary>
	/// Coroutine that steps a bullet sprite over 8 rows of columns, stepping by 1 + fast (fast = 1
	/// shows columns 0, 2, 4, 6). It then runs 6 more rows on every second column. Rows start at y
	/// offset 0.5 and drop 0.0625 each.
	/// </summary>
	public IEnumerator BulletSpin(GameObject bullet, int fast)
	{
	yield	return	new WaitForSeconds(0.02f);	
	float	j;
	float	i;
		for (j = 0; j < 8; j += 1) {
			for (i = 0; i < 8; ) {	
               bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5f + (j * -0.0625f) ));	
		        yield	return	new WaitForSeconds(animationFrameTime);
                i = i + 1 + fast;
        	}
		}
		for (j = 0; j < 6; j += 1) {
			for (i = 0; i < 8; ) {	
               bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5f + (j * -0.0625f) ));	
		        yield	return	new WaitForSeconds(animationFrameTime);
                i += 2;
        	}
		}
	}
	
	/// <summary>
	/// Blocks the other fire paths for 0.2 s after a full-auto shot, and for 0.08 s after a
	/// semi-auto shot in SlowTriggerHold below.
	/// </summary>
	public IEnumerator triggerHold()
	{
		isFiring = true;
		
		yield	return new WaitForSeconds(0.2f);
		
		isFiring = false;
	}
	
	public IEnumerator SlowTriggerHold()
	{
		isFiring = true;
		
		yield	return new WaitForSeconds(0.08f);
		
		isFiring = false;
	}
	
	public void CheckSlide()
	{

	}
	
	public void ToggleFilteredTexture()
	{

	}
	
	/// <summary>
	/// Coroutine started every frame a finger is held. It raycasts from the main camera up to 5
	/// units, drags whichever part the ray hits, and keeps drag state in fields, because each call
	/// ends after one frame unless it waits below.
	/// </summary>
	public IEnumerator SlideTouch()
	{
		var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
	
		if (Physics.Raycast(ray, out hit, 5.0f ))
		{
			if(hit.collider.name == "SlideControl" && movingToOtherSide == false)
		    {	
			    cameraControlScript.SetNavigate(false);
			    
		    	if (slideOffsetCalc == false)
				{
					slideOffset = hit.point.x;
					slideOffsetCalc = true;
				}
						
				// Worked example: with the slide resting at x = 0 and a drag starting at hit x =
				// 0.30, a hit at x = 0.15 gives slideCalc -0.15, and the slide follows. Past -0.21
				// the slide stops following and Update pins it at the limit.
				slideCalc = (slideReturnPosition + hit.point.x) - slideOffset;
										
				if(slideCalc > -0.21f && slideCalc < slideReturnPosition)
				{
									slide.transform.position = new Vector3
															  (
																slideCalc,
																slide.transform.position.y,
																slide.transform.position.z
															  );							 
				}
				
				userSliding = true;
			}
		    
		    if(hit.collider.name == "CheekLeftControl")
		    {
		    	if (cheekRestTouched == false)
		    	{
		    		cheekRestTouched = true;
		    		cheekOriginalTouchPosition = hit.point;
		    	}
		    	
		    	// The cheek rest moves 50 times the finger's movement, clamped to x between 2.64
		    	// and 2.9 and y between 0.32 and 0.41. For example, moving 0.002 left shifts it
		    	// 0.1 in x.
		    	cheekRestFront.transform.localPosition = new Vector3
			   															(	
			    															Mathf.Clamp(cheekRestHorPos + ((cheekOriginalTouchPosition.x - hit.point.x) * 50),2.64f,2.9f),
																			cheekRestFront.transform.localPosition.y,
																			cheekRestFront.transform.localPosition.z
		    															);
		    	cheekRestFront.transform.localPosition = new Vector3
			   															(	
			    	cheekRestFront.transform.localPosition.x,
			    	Mathf.Clamp(cheekRestVertPos - ((cheekOriginalTouchPosition.y - hit.point.y) * 50),0.32f,0.41f),
					cheekRestFront.transform.localPosition.z
		    															);
		    }
		    	
		    // Once grabbed, the magazine keeps following the finger even off its collider. Other
		    // colliders are turned off and the magazine collider enlarged until release.
		    if((hit.collider.name == "MagazineControl") || ammoControlTouched == true)
		    {
		    	if (ammoControlTouched == false)
		    	{
		    		ammoControlTouched = true;
		    		ammoControlOriginalPosition = hit.point.y;
		    		ammoControlOriginalPositionX = hit.point.x;
		    		otherColliders.SetActiveRecursively(false);

		    		if (newAmmoOnScreen == true) newAmmoTouchedOnce = true;
		    		
		    		magazineBoxCollider.size = new Vector3(0.3f, 0.3f, 0.05f);
		    	}
		    	
		    	ammoControlCurrentPosition = hit.point.y;
		    	ammoControlCurrentPositionX = hit.point.x;
		    	ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10;
		    	ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX) * -10;
		    	
		    	if (ammoAttached == true)
		    	{
		    		// An attached magazine only follows downward. Moving 0.025 world units down
		    		// gives an offset of -0.25, which pulls it off, empties the count and plays
		    		// the release sound.
		    		if(ammoControlOffset <= 0) 
		    		{
		    			ammoTransform.localPosition = new Vector3
			    										(
			    											ammoTransform.localPosition.x,
			    											ammoCrateReturnPosition + ammoControlOffset, 
			    											ammoTransform.localPosition.z
			    										);
					}
					
					if(ammoControlOffset < -0.25f && ammoAttached == true)
					{
						ammoAttached = false;
						ammo = 0;
						audio.PlayOneShot(reload1);
						
					}
		    	}
		    	else
		    	{
		    		if (ammoOnscreen == true)
		    		{
		    			ammoTransform.localPosition = new Vector3
			    										(
			    											ammoTransform.localPosition.x,
			    											ammoCrateReturnPosition + ammoControlOffset, 
			    											ammoTransform.localPosition.z
			    										);
		    		}
		    		
		    		if(newAmmoOnScreen == true)
		    		{
		    			ammoTransform.localPosition = newAmmoReturnPosition +
		    					new Vector3(
		    					 				ammoControlOffsetX,
		    					 				ammoControlOffset,
		    					  				0
		    			);
		    			
		    			// Tilts a fresh magazine by its height: (local y + 0.7) * 10 degrees. At y
		    			// = -1.2 that gives -5 degrees.
		    			ammoTransform.localEulerAngles = new Vector3(
		    																ammoTransform.localEulerAngles.x,
		    																ammoTransform.localEulerAngles.y,
		    																(ammoTransform.localPosition.y + 0.7f) * 10
		    															);
		    			
		    			var ammoPosition = ammoTransform.localPosition;
		    			
		    			// Dropping the fresh magazine inside this window (x between -1.738 and
		    			// 0.39, y between -1.387 and -1.010) seats it. The count goes to 20 with
		    			// dust, and the 0.5 s wait stops this coroutine from seating it twice.
		    			if(ammoPosition.x > (-1.738) && ammoPosition.x < 0.39 && ammoPosition.y < (-1.010) && ammoPosition.y > (-1.387) && ammoAttached == false)
		    			{
		    				audio.PlayOneShot(reload2);
		    				gunBody.animation.Play("InsertClip");
		    				dirtLeft = 20;
		    				ParticleEmit();
		    				ammo = 20;
		    				dirtLeft = 20;
		    				UpdateClip();

		    				ammoOnscreen = true;
		    				newAmmoOnScreen = false;
		    				ammoNeedsGuiding = false;
		    				newAmmoTouchedOnce = false;
		    				ammoAttached = true;
    					
    				yield	return new WaitForSeconds(0.5f);
    				
		    			}
		    		}
		    	}
		    }    		
		    
		    // With a fixed stock, sliding more than 0.05 right of the first touch collapses it,
		    // and sliding more than 0.05 left extends it. stockMoving blocks a second move for 0.5
		    // s.
		    if((hit.collider.name == "StockControl") && (fixedStock == true))
		    {
			    if (stockTouched == false)
			    {
			    	stockTouchOriginal = hit.point.x;
			    	stockTouched = true;
			    }	 

			    if((hit.point.x > (stockTouchOriginal + 0.05f)) && stockExtended == true && stockMoving == false)
			    {
					stockMoving = true;
					
				    Debug.Log("Collapse Stock");
		    		
		    		gunBody.animation.Rewind("StockCollapse");
		    		gunBody.animation.Play("StockCollapse");
		    		
		    		stockExtended = false;
		    		
		    		yield	return new WaitForSeconds(0.5f);
		    		stockMoving = false;
		    	}
			    
		    	if((hit.point.x < (stockTouchOriginal - 0.05f)) && stockExtended == false && stockMoving == false)
		    	{
					stockMoving = true;
					
				    Debug.Log("Extend Stock");
		    		
		    		gunBody.animation.Rewind("StockExtend");
		    		gunBody.animation.Play("StockExtend");
		    		
		    		stockExtended = true;
		    		
		    		yield	return new WaitForSeconds(0.5f);
		    		stockMoving = false;
		    	}
			    
		    }
		}
	}
	
	/// <summary>
	/// Coroutine that fades a GUI texture in from alpha 0 to 0.5 in steps of 0.025, one step per
	/// frame. This takes about 20 frames, and the loop ends by setting exactly 0.5.
	/// </summary>
	public IEnumerator FadeIn(GUITexture fadeIn)
	{
		fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, 0.0f);
		fadeIn.enabled = true;
		
    	for (var i = 0.0f; i < 0.5f; i += 0.025f) 
    	{
        	fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, i);

            yield return null;
    	}
 	
		fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, 0.5f);
	}
	
	/// <summary>
	/// Coroutine that fades from alpha 0.5 down to 0 one frame at a time, then hides the texture
	/// and restores alpha 0.5, ready for the next FadeIn.
	/// </summary>
	public IEnumerator FadeOut(GUITexture fadeOut)
	{
		for (var i = 0.5f; i > 0.0f; i -= 0.025f) {
			
			fadeOut.color = new Color(fadeOut.color.r, fadeOut.color.g, fadeOut.color.b, i);

 		yield return null;
   		}
		
		fadeOut.enabled = false;
		fadeOut.color = new Color(fadeOut.color.r, fadeOut.color.g, fadeOut.color.b, 0.5f);
	}

	
	/// <summary>
	/// Collapses or extends the stock with its sound, using the slow-motion animation when slow
	/// motion is on. stockMoving is held for 0.25 s and stockExtended is set to match when that
	/// time ends.
	/// </summary>
	public IEnumerator CollapseStock()
	{
	stockMoving = true;
	
	audio.PlayOneShot(stockSlideSound);
	
	if(isSlowMo == true) gunBody.animation.Play("StockCollapseSM");
		else gunBody.animation.Play("StockCollapse");
		
	yield	return new WaitForSeconds(0.25f);
	stockMoving = false;
	stockExtended = false;
	}
	
	public IEnumerator ExtendStock()
	{
	stockMoving = true;
	
	audio.PlayOneShot(stockSlideSound);
	
	if(isSlowMo == true) gunBody.animation.Play("StockExtendSM");
		else gunBody.animation.Play("StockExtend");
	
	yield	return new WaitForSeconds(0.25f);
	stockMoving = false;
	stockExtended = true;
	}
	
	/// <summary>
	/// Unity runs Awake before any Start, so Main fills in the component references that Start and
	/// Update read.
	/// </summary>
	void Awake()
	{
		Main();
	}
	
	public void Main () {
		// Looks up the camera-control component on the main camera and the animation component on
		// the muzzle flash. The flash then starts hidden, and Flash shows it per shot.
		cameraControlScript = mainCamera.GetComponent(typeof(HK417CameraControl)) as HK417CameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
