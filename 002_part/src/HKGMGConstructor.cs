/*
 * Runs a touch-driven machine-gun simulator scene. Each frame, Update reads mouse or touch input,
 * hit-tests screen GUI textures and raycasts scene colliders, then hands off to menu toggles,
 * firing, reloading and the drag handling in SlideTouch. State lives in many public flags (isBusy,
 * isFiring, chambered, isOpen, lidOpen, ammoAttached, newAmmoOnscreen and others) that coroutines
 * set, wait on and clear, so one running action gates the next. A shot goes through FireGun, which
 * plays the Fire clip, launches a physics projectile in FireGrenade, ejects a shell and plays a
 * pooled sound, while ConstantFireTimer keeps re-firing as long as no release has bumped the tap
 * counter. FixedUpdate turns accelerometer shakes into shots outside sights view and steers a
 * camera target by tilt inside it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HKGMGConstructor : MonoBehaviour
{
	/// <summary>
	/// Root object whose Animation component plays every named clip in this class: Fire, FireEmpty,
	/// Open, Close, LoadShort, LoadAuto, UnloadAuto, LoadAmmoChainAuto, Appear, Bump and
	/// BumpToplock.
	/// </summary>
	public GameObject gunBody;
	public GameObject gunBack;
	public GameObject gunFront;
	public GameObject tripod;
	/// <summary>
	/// The objects named with OtherSide are shown by ToggleOtherSide when the view moves to the
	/// other side, and hidden again, with their normal-side counterparts shown, when it moves back.
	/// </summary>
	public GameObject tripodOtherSide;
	public GameObject ammoBox;
	public GameObject ammoBoxFront;
	public GameObject ammoBoxOtherSide;
	public GameObject ammoChain;
	/// <summary>
	/// Loose belt shown while a new belt is being fed in; the drop logic in Update hides it and
	/// shows ammoChain once the load completes.
	/// </summary>
	public GameObject ammoChainLoad;
	public GameObject blackOut;
	public GameObject blackOutOtherSide;
	public GameObject blockOff;
	public GameObject bolt;
	/// <summary>
	/// Moved along world x by SlideTouch while the cocking handle is dragged, clamped between
	/// boltBackPosition and boltReturnPosition, and snapped back on release unless the handle
	/// reached the back.
	/// </summary>
	public Transform boltTransform;
	public GameObject carryingHandle;
	public GameObject carryHandleOtherSide;
	public GameObject cockingHandle;
	public GameObject cockingHandleOtherSide;
	/// <summary>
	/// Its world x is dragged between slideBackPosition and slideReturnPosition; coming within 0.01
	/// of the back limit opens the bolt.
	/// </summary>
	public Transform cockingHandleTransform;
	public GameObject fireSelector;
	public GameObject blockOffOtherSide;
	public GameObject lidFront;
	public GameObject lidBack;
	public GameObject lidFrontOtherSide;
	public GameObject lidBackOtherSide;
	public GameObject innerBarrel;
	public GameObject rearHandle;
	public GameObject rearIronSights;
	public GameObject rearIronSightsOtherSide;
	public GameObject sights;
	public GameObject sightsOtherSide;
	/// <summary>
	/// Bike-handle trigger frames, indexed 0 to 5 by triggerFrameReference, so the array needs at
	/// least six entries; index 0 is the rest frame that the side and sights toggles show or hide.
	/// </summary>
	public GameObject[] triggerFrames;
	public GameObject upperTrigger;

	// Sights View Objects
	public GUITexture ADSViewGUI;
	/// <summary>
	/// Textures swapped onto ADSViewGUI as sights view is entered or left, and set inactive again
	/// when a shot is fired in follow mode.
	/// </summary>
	public Texture2D ADSActiveTexture;
	public Texture2D ADSInactiveTexture;
	public GameObject ADSView;
	public GameObject ADIronSightsView;
	/// <summary>
	/// Idle and pressed graphics of the on-screen trigger used in iron-sight view; its collider is
	/// active only while the iron sights are shown.
	/// </summary>
	public GameObject ADSTrigger;
	public GameObject ADSTriggerPressed;
	public GameObject ADSTriggerCollider;
	
	// Collider Objects
	public GameObject tiltControlCollider;
	public GameObject triggerControlCollider;
	
	// Shell Ejection Objects
	public GameObject shellEjectParent;
	public GameObject physicsShellPrefab;
	public GameObject physicsShellPrefab2;
	public GameObject physicsShellPrefab3;
	public GameObject newMuzzleFlash;
	/// <summary>
	/// Start copies its transform into gunBodyTransform, so the tilt drag and the tilt return in
	/// Update rotate this object and not gunBody.
	/// </summary>
	public GameObject gunRotater;
	/// <summary>
	/// Parented to the ammo crate in Start so it moves with the crate; OpenLid, GetNewAmmo and
	/// AttachAmmoChain enable it and CloseLid disables it.
	/// </summary>
	public GameObject ammoControlCollider;
	/// <summary>
	/// Disabled when an ammo drag starts and while a belt is being guided, and re-enabled on every
	/// release and when the belt is attached.
	/// </summary>
	public GameObject lidControlCollider;
	/// <summary>
	/// Turned off recursively when an ammo drag starts, so the tripod cannot take the touch during
	/// the drag.
	/// </summary>
	public GameObject tripodColliders;
	public GameObject gunBodyColliders;
	
	// Bullet-specific flags
	public bool useRecoil;
	/// <summary>
	/// Set when the on-screen sights trigger is pressed; the release clears it and swaps the
	/// pressed graphic back to the idle one.
	/// </summary>
	public bool firingFromADS = false;
	
	// Grenade-specific objects
	public GameObject rigidBricks;
	/// <summary>
	/// Spawned once per shot; FireGrenade pushes it through its Rigidbody and reads its
	/// FindBricksTrigger component, so the prefab needs both.
	/// </summary>
	public GameObject FireGrenadePrefab;
	/// <summary>
	/// Spawn point and parent for projectiles outside sights view; ToggleFollowMode removes the
	/// clones from under it.
	/// </summary>
	public Transform fireGrenadeParent;
	/// <summary>
	/// Parent that ejected shells are moved under after their initial push.
	/// </summary>
	public Transform ejectShellParent;
	/// <summary>
	/// True from each FireGrenade call until one second later; ToggleFollowMode only swings the
	/// camera to follow when a projectile was launched inside that window.
	/// </summary>
	public bool grenadeLaunched = false;
	public bool followingGrenade = false;
	/// <summary>
	/// Set once the camera has swung to follow a projectile; while set, side toggles use the follow
	/// yaws of 58 and 120, and sights view cannot be entered or calibrated.
	/// </summary>
	public bool cameraHasFollowed = false;
	/// <summary>
	/// Button texture showing whether follow mode is on; CheckFollowMode hit-tests it.
	/// </summary>
	public GUITexture followIndicator;
	public Texture2D followYES;
	public Texture2D followNO;
	/// <summary>
	/// Added to the camera's resting x in Update; it is 0 normally and 1.188 while following a
	/// projectile.
	/// </summary>
	public float grenadeFollowOffset = 0;
	
	// Control values
	public float lidControlColliderReturnPosition = 0;
	public float lidControlColliderLowPosition = 0;

	
	// Camera-specific objects
	public Camera mainCamera;

	
	// GUI Objects
	public bool backToSettings = false;
	/// <summary>
	/// Screen position captured on the frame the button goes down; every Check method hit-tests
	/// against it, so a menu tap counts where the finger landed and not where it lifts.
	/// </summary>
	Vector3 fingerPos;
	/// <summary>
	/// Stays false until the first mouse release, which only sets it, so a touch that was already
	/// down when the scene started cannot trigger anything.
	/// </summary>
	public bool firstTouch;
	
	// Level GUI
	public GameObject otherSideGUI;
	public GameObject topMenuGUI;
	
	// Settings Menu GUI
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
	// Accessory dialog
	public GameObject GUIControlCloseMenu;
	public GameObject GUIControlReload;
	public GameObject GUIControlSelectGun;
	public GameObject GUIControlSettingsTab;
	public GameObject GUIControlAccessoriesTab;
	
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
	
	public Texture2D unfilteredTexture;
	public Texture2D filteredTexture;
	
	// Accessory objects
	public GUITexture silencerAttachedGUI;
	public Texture2D silencerAttachedTexture;
	public Texture2D silencerDetachedTexture;
	/// <summary>
	/// Toggle button in the accessories panel tested by CheckOptics; its texture shows whether the
	/// sights are mounted.
	/// </summary>
	public GUITexture knifeAttachedGUI;

	// Tutorial GUI
	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;

	public GUITexture TutorialArrow;
	public GUITexture TutorialArrowVertical;
	public GUITexture TutorialSlide;
	public GUITexture TutorialTrigger;
	public GUITexture TutorialTrigger2;
	
	/// <summary>
	/// Current tutorial step; TutorialStep writes it, and the arrow coroutines loop only while it
	/// keeps the step they started on.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn = false;
	public bool arrowAnimating = false;
	public bool arrowAnimatingVertical = false;
	/// <summary>
	/// Screen x the tutorial arrow eases toward; TutorialStep sets a value for each side.
	/// </summary>
	public float arrowDestination = 0;
	public float arrowDestinationVertical = 0;
	
	public bool firstBulletFired = false;
	
	public Transform cameraTransform;

	// Clip indicators
	public GUITexture clipIndicator;
	
	// Control Values
	int downX = 0;
	int downY = 0;
	int upX = 0;
	int upY = 0;

	int mouseX = 0;
	int mouseY = 0;
	
	private float touch1 = 0;
	private float touch2 = 0;
	private float touch3 = 0;
	
	/// <summary>
	/// Lerp rate multiplier, scaled by Time.deltaTime, for the camera moves into and out of sights
	/// view.
	/// </summary>
	public float smoothing = 25;
	
	// Sights View Related variables
	public GUITexture calibrateGUI;
	public GameObject sightsView;
	public bool sightsViewActive = false;
	/// <summary>
	/// World position the camera eases toward when entering sights view.
	/// </summary>
	public Vector3 sightsViewCameraPosition = Vector3.zero;
	/// <summary>
	/// Added to the raw accelerometer reading in FixedUpdate; entering sights view stores the
	/// negated x and y tilt, so the pose held at that moment reads as zero and does not move the
	/// target.
	/// </summary>
	public Vector3 sightsCalibrationVector;
	public GameObject cameraTarget;
	public Transform cameraTargetTransform;
	/// <summary>
	/// Target speed per unit of tilt: with fixedDeltaTime 0.02 and the default of 10, a tilt vector
	/// of length 1 moves the target 0.2 units per physics step.
	/// </summary>
	public float objspeed = 10;
	public bool movingToSightsView = false;
	/// <summary>
	/// Local position of the camera target cached in Start and restored on entering sights view and
	/// on Calibrate.
	/// </summary>
	public Vector3 cameraTargetReturnPosition;
	
	/// <summary>
	/// Offset from the sights view object to where a projectile spawns in sights view; it also
	/// enters the launch direction.
	/// </summary>
	public Vector3 sightsViewBoltOffset;
	public Vector3 sightsViewForceOffset;
	
	// Sound variables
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
	
	public AudioClip ammoBoxDrop;
	public AudioClip ammoBoxAttach;
	public AudioClip ammoChainAttach;
	
	// Control variables
	public bool triggerHeldDown = false;
	/// <summary>
	/// True for 0.11 s after each release; while set, a new press keeps the old currentTapReference
	/// instead of taking the current counter.
	/// </summary>
	public bool autoFireHold = false;
	public bool ammoIsLoading = false;
	
	/// <summary>
	/// Bolt-open state. It is set when the cocking handle reaches the back and cleared by a dry
	/// fire or by a release before the handle reached back; every firing path needs it true
	/// together with chambered.
	/// </summary>
	public bool isOpen = false;
	public bool isSettingsMenu = false;
	public bool isAccessoriesMenu = false;
	public bool isSwiping = false;
	public bool isFiring = false;
	/// <summary>
	/// Set by ToggleSettings and cleared one frame later; firing, shake firing, reload and the
	/// settings button all refuse while it is set.
	/// </summary>
	public bool isBusy = false;
	/// <summary>
	/// Set while the cocking handle is being dragged; on release it selects the release sound and
	/// the snap-back of handle and bolt.
	/// </summary>
	public bool userSliding = false;
	public bool triggerSliding = false;
	public bool movingToOtherSide = false;
	/// <summary>
	/// Whether a round is ready. The firing paths clear it on the last round (ammo == 1); reloads,
	/// ammo refills and a cocking release with ammo left set it again.
	/// </summary>
	public bool chambered = false;
	
	public bool unlimitedAmmo = false;
	public bool regularThumbstick = false;
	
	public bool triggerPulledBack = false;
	public bool silenced = false;
	public bool knifeActive = false;
	public bool textureFiltered = false;
	
	public bool viewNormal = true;
	/// <summary>
	/// Camera z offset from originalCameraPosition that Update eases toward: 0 on the normal side,
	/// 3.35 on the other side, and 1.72 midway through a side change.
	/// </summary>
	public float viewDifferentOffset =  0f;
	/// <summary>
	/// Extra camera height used only midway through a side change (0.175), which gives the move a
	/// raised midpoint.
	/// </summary>
	public float viewHeightJumpOffset = 0;
	
	/// <summary>
	/// Set for the whole field-of-view animation, so CheckZoom cannot start a second run on top of
	/// it.
	/// </summary>
	public bool zooming = false;
	public bool zoomedIn = false;
	public bool zoomedOut = false;
	
	public bool isSlowMo = false;
	
	public bool slideOffsetCalc = false;
	public bool triggerOffsetCalc = false;
	public bool hammerSoundHasTriggered = false;
	
	/// <summary>
	/// When set, a detected shake plays Bump instead of firing, and the trigger paths with
	/// unlimited ammo leave the gun unchambered after each shot.
	/// </summary>
	public bool needsBump = false;
	/// <summary>
	/// Chooses the BumpToplock clip over Bump; releasing the cocking handle clears it.
	/// </summary>
	public bool topLock = false;
	
	/// <summary>
	/// Whether the scope is mounted; it decides between the scope view and the iron-sight view in
	/// sights mode and whether the sights model renders outside it.
	/// </summary>
	public bool sightsAttached = true;
	public bool tiltControlTouched = false;
	/// <summary>
	/// Drag start points on the tilt collider, fixed from the first touch until the release clears
	/// tiltControlTouched.
	/// </summary>
	public float tiltControlOriginalPosition = 0;
	public float tiltControlOriginalPositionX = 0;
	public float tiltControlCurrentPosition = 0;
	public float tiltControlCurrentPositionX = 0;
	public float tiltControlOffset = 0;
	public float tiltControlAdjustedOffset = 0;
	
	public bool tiltSliding = false;
	public float slideControlOffset = 0;
	public float slideReturnPosition = 0;
	/// <summary>
	/// World x limit that the cocking handle is clamped to when pulled back.
	/// </summary>
	public float slideBackPosition = -500;
	public float boltReturnPosition = 0;
	/// <summary>
	/// World x limit for the bolt when pulled back.
	/// </summary>
	public float boltBackPosition = -0.1f;
	
	public bool lidControlTouched = false;
	public Vector2 lidControlOriginalPosition;
	public Vector2 lidControlCurrentPosition;
	
	/// <summary>
	/// Set by OpenLid and cleared by CloseLid; every firing path refuses while the lid is open.
	/// </summary>
	public bool lidOpen = false;
	public bool lidAnimating = false;
	
	public bool ammoControlTouched = false;
	public float ammoControlOriginalPosition = 0;
	public float ammoControlCurrentPosition = 0;
	
	/// <summary>
	/// Whether a crate sits on the gun. Dragging the crate up past the limit clears it and empties
	/// the gun; AttachAmmo, AttachAmmoChain and Reload set it again.
	/// </summary>
	public bool ammoAttached = true;
	public float ammoControlOffset = 0f;
	public float ammoControlAdjustedOffset = 0f;
	public float ammoCrateReturnPosition = 0;
	/// <summary>
	/// Whether the original crate is still in play. Once it falls below y -7 this clears, and
	/// newAmmoOnscreen marks the replacement crate instead.
	/// </summary>
	public bool ammoOnscreen = true;
	public Transform ammoTransform;
	/// <summary>
	/// Extra fall per frame added to a released crate, growing by 0.015 each frame and reset when
	/// the crate leaves the screen.
	/// </summary>
	public float ammoAcceleration = 0;
	
	/// <summary>
	/// With ammoChainAttached false and ammoChainLoaded false, this enables the per-frame belt drop
	/// in Update once the belt is released.
	/// </summary>
	public bool ammoChainNeedsFeeding = false;
	public float ammoChainFeedPosition = 0;
	public float ammoChainBoxPosition = 0;
	
	/// <summary>
	/// Belt state during a manual load: in the box, lifted above the gun, and finally loaded once
	/// it drops back past 0.39 after being lifted.
	/// </summary>
	public bool ammoChainAttached = true;
	public bool ammoChainInBox = false;
	public Transform ammoChainTransform;
	
	public bool ammoChainLiftedAboveGun = false;
	public bool ammoChainLoaded = true;
	
	public float ammoControlOffsetX = 0f;
	public float ammoControlOriginalPositionX = 0;
	public float ammoControlCurrentPositionX = 0;
	public float ammoCrateReturnPositionX = 0;
	
	/// <summary>
	/// A replacement crate is on screen and can be dragged onto the gun; GetNewAmmo sets it and the
	/// attach paths clear it.
	/// </summary>
	public bool newAmmoOnscreen = false;
	public float newAmmoCrateReturnPosition = 0;
	public float newAmmoCrateReturnPositionX = 0;
	public bool ammoAttaching = false;
	
	/// <summary>
	/// Overwritten by cacheReturnPosition with the belt's starting local y; the belt drag adds the
	/// crate offset to this.
	/// </summary>
	public float ammoChainLoadingPosition = -0.1547f;
	/// <summary>
	/// While the belt is guided and not yet lifted, releasing it below this local y parks it back
	/// in the box.
	/// </summary>
	public float ammoChainLoadedPosition = -0.5932f;
	/// <summary>
	/// Set after a crate attaches and before its belt is fed; it switches the ammo drag from moving
	/// the crate to moving the belt.
	/// </summary>
	public bool ammoNeedsGuiding = false;
	
	public Vector3 muzzlePositionViewNormal = new Vector3(2.88f, 1.511f, -0.1599f);
	public Vector3 muzzlePositionOtherSide = new Vector3(-8.522f, 0.4283f, -0.04524f);
	public Vector3 muzzleRotationViewNormal = Vector3.zero;
	public Vector3 muzzleRotationOtherSide = new Vector3(7.46f, 13.5f, 331);
	
	public bool newAmmoTouchedOnce = false;
	
	/// <summary>
	/// Torque around z is random between 0 and -(rotationMultiplier × ejectionBooster), plus
	/// randomEjectRotationOffset; with the defaults that gives -4.5 to 0.5.
	/// </summary>
	public float rotationMultiplier = 5f;
	public float randomXRotationBounds = 0;
	public float randomYRotationBounds = 0;
	public float ejectionSpeed = 5f;
	public float randomEjectOffset = 3f;
	public float ejectionBooster = 1f; //Speed
	public float randomEjectRotationOffset = 0.5f;
	public float bulletMoveDistance = 0.011f;
	public float moveSmoothing = 25;
	/// <summary>
	/// Delay after a shot before the shell spawns.
	/// </summary>
	public float ejectionWaitTime = 0.048f;
	
	public Vector3 ejectionParentNormalRotation = new Vector3 (0, 270, 0);
	public Vector3 ejectionParentAngleRotation = new Vector3 (342, 320, 0);

	/// <summary>
	/// Rounds left. Start, reloads and refills set it to 32, and each shot decrements it unless
	/// unlimitedAmmo is set.
	/// </summary>
	public int ammo = 6;
	public int zoomDirection = 0;
	public int zoomPivot = 0;
	
	/// <summary>
	/// Incremented on every release. A press stores the counter in currentTapReference, and
	/// ConstantFireTimer fires again only if the two still match 0.2 s later, so any release in
	/// between ends automatic fire.
	/// </summary>
	public int triggerTapReference = 0;
	public int currentTapReference = 0;
	public bool triggerActivated = false;
	
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;

	public float slideOffset = 0f;
	/// <summary>
	/// Cocking handle target x: the rest x plus the horizontal drag; the release sound volume is
	/// also taken from it.
	/// </summary>
	public float slideCalc = 0f;
	public Vector3 slideReturnLocalPosition;
	public float boltCalc = 0f;
	public bool triggerTouched = false;
	/// <summary>
	/// Anchor point of a trigger drag. The zoomed trigger measures from it; the bike trigger moves
	/// it after each frame step.
	/// </summary>
	public Vector2 triggerTouchPosition;
	
	public float triggerOffset = 0;
	public float triggerOffsetY = 0;
	public float triggerCalc = 0f;
	public float triggerReturnPosition = 0;
	public bool triggerAnimating = false;
	/// <summary>
	/// Index of the bike trigger frame being shown, 0 to 5; Update steps it back toward 0, one
	/// frame per Update, once the trigger is let go.
	/// </summary>
	public int triggerFrameReference = 0;
	
	/// <summary>
	/// 1 at normal speed and 0.25 in slow motion. Lerp rates divide by it and waits multiply by it,
	/// which cancels the Time.timeScale scaling of deltaTime and WaitForSeconds, so those motions
	/// keep a real-time pace.
	/// </summary>
	public float slowMoFactor;
	
	// Sights View Swiping Variables
	public float inputAcceleration;
	/// <summary>
	/// Low-pass averages of the three accelerometer axes, updated in FixedUpdate only outside
	/// sights view.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	/// <summary>
	/// Time of the last accepted shake, used for the 0.5 s debounce.
	/// </summary>
	public float lastTime;
	
	public float topLockOffset = 0;
	
	public float animationFrameTime;
	
	// Camera Object Variables
	public Vector3 originalCameraPosition;
	
	// Camera Control Script
	public HKGMGCameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	
	// Reusable Objects
	public Transform gunBodyTransform;
	
	public float speed = 5.0f;
 	public Vector3 swipeVector = Vector3.zero;
 	public float deceleration = 0.8f;
 	
 	public bool touchPadInUse = false;
 	public bool touchPadHidden = true;
 	
 	/// <summary>
 	/// Pool of sources played in turn by Flash, so a new shot does not cut off the one before,
 	/// wrapping at the array length; shellSoundMaker works the same way for shell sounds.
 	/// </summary>
 	public AudioSource[] soundMaker;
 	public AudioSource[] shellSoundMaker;
	private int soundEmitter = 0;
	private int shellSoundEmitter = 0;
	
 	/// <summary>
 	/// Ends the analytics session when the app pauses, after setting a 120000 ms continue-session
 	/// interval, and starts a session again on resume.
 	/// </summary>
 	void OnApplicationPause(bool paused)
	{
		if (paused == true)
		{
			FlurryAndroid.setContinueSessionMillis(120000L);
			FlurryAndroid.onEndSession();
		}
		else
		{
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
		}
	}

 	/// <summary>
 	/// Resolves GUI objects by hierarchy path and loads their textures from Resources before any
 	/// Start runs. GameObject.Find and Resources.Load return null for a path that does not match,
 	/// and Start and Update dereference these objects, so a renamed object or asset must be renamed
 	/// here too.
 	/// </summary>
 	void Awake()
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
		GUIControlAccessoriesTab = GameObject.Find("GUIControl/GUIControl-AccessoriesTab");
		GUIControlSettingsTab = GameObject.Find("GUIControl/GUIControl-SettingsTab");

		// GUI Control
		settingsButtonActiveGUI = Resources.Load ("SimulatorGUI/Menu-SettingsActive") as Texture2D;
		settingsButtonInactiveGUI = Resources.Load ("SimulatorGUI/Menu-SettingsInactive") as Texture2D;
		fireButtonActiveGUI = Resources.Load ("SimulatorGUI/Menu-FireActive") as Texture2D;
		fireButtonInactiveGUI = Resources.Load ("SimulatorGUI/Menu-FireInactive") as Texture2D;
		zoomButtonActiveGUI = Resources.Load ("SimulatorGUI/Menu-ZoomActive") as Texture2D;
		zoomButtonInactiveGUI = Resources.Load ("SimulatorGUI/Menu-ZoomInactive") as Texture2D;
		tutorialButtonActiveGUI = Resources.Load ("SimulatorGUI/Menu-TutorialActive") as Texture2D;
		tutorialButtonInactiveGUI = Resources.Load ("SimulatorGUI/Menu-TutorialInactive") as Texture2D;
		
		// Settings Control
		slowMo2DTexture = Resources.Load ("SimulatorGUI/Menu-MotionSlow") as Texture2D;
		fastMo2DTexture = Resources.Load ("SimulatorGUI/Menu-MotionNormal") as Texture2D;
		unlimitedAmmoTexture = Resources.Load ("SimulatorGUI/Menu-AmmoUnlimited") as Texture2D;
		limitedAmmoTexture = Resources.Load ("SimulatorGUI/Menu-AmmoLimited") as Texture2D;
		
		regularControlTexture = Resources.Load ("SimulatorGUI/Menu-ThumbstickRegular") as Texture2D;
		invertedControlTexture = Resources.Load ("SimulatorGUI/Menu-ThumbstickInverted") as Texture2D;
	}
	
	
	// Use this for initialization
	void Start ()
	{
		// Physics steps every 0.02 s and gravity is only 1 unit/s² downward, so shells and
		// projectiles fall far slower than under the 9.81 default.
		Time.fixedDeltaTime = 0.02f;
		Physics.gravity = new Vector3(0,-1,0);
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		
		// Resting camera position; Update eases the camera back toward it plus the side, height
		// and follow offsets.
		originalCameraPosition = mainCamera.transform.position;
		cameraTargetReturnPosition = cameraTargetTransform.localPosition;
		
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		
		// Overrides the field initializer of 6, so every scene start begins with a full 32-round
		// belt.
		ammo = 32;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		
		// Runs alongside Start; the return positions it caches keep their field values for the
		// first 0.2 s.
		StartCoroutine(cacheReturnPosition());
		
		cameraTransform = mainCamera.transform;
		
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		
		// GetFloat returns 0 for a key that was never saved, which takes the else branch, so the
		// regular direction is the default and only a stored -1 selects inverted.
		float thumbstickDirection = PlayerPrefs.GetFloat ("thumbstickDirection");
		
		
		if (thumbstickDirection == -1)
		{
			cameraControlScript.thumbstickDirection = -1.0f;
			
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
			regularThumbstick = false;
		}
		else
		{
			cameraControlScript.thumbstickDirection = 1.0f;
			
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
			regularThumbstick = true;
		}
		
		// Parent newMuzzleFlash
		newMuzzleFlash.transform.parent = gunBody.transform;
		
		// Parent Shell Ejector
		shellEjectParent.transform.parent = gunBody.transform;
		// Put ammo control collider onto ammo crate
		ammoControlCollider.transform.parent = ammoTransform;
		// The flash and shell ejector were just parented to gunBody so they follow its animations;
		// tilt code works on gunRotater through this cached transform.
		gunBodyTransform = gunRotater.transform;
		
		// Time.timeScale persists across scene loads, so any slow motion left from another scene
		// is cleared here.
		Time.timeScale = 1;
		slowMoFactor = 1;
	}
	
	
	/// <summary>
	/// After a 0.2 s wait, snapshots the rest positions of the cocking handle, bolt, crate, belt
	/// and ejection parent. The box and loading heights both receive the belt's current y.
	/// SlideTouch clamps against these values, so a drag in the first 0.2 s uses the field
	/// defaults.
	/// </summary>
	public IEnumerator cacheReturnPosition()
	{
		yield return new WaitForSeconds (0.2f);
			slideReturnPosition = cockingHandleTransform.position.x;
			boltReturnPosition = boltTransform.position.x;
			ammoCrateReturnPosition = ammoBox.transform.localPosition.y;
			ammoCrateReturnPositionX = ammoBox.transform.localPosition.x;
			ammoChainBoxPosition = ammoChainLoad.transform.localPosition.y;
			ammoChainLoadingPosition = ammoChainLoad.transform.localPosition.y;
			ejectionParentNormalRotation = shellEjectParent.transform.localEulerAngles;
	}
	
	// Update is called at a fixed time
	void FixedUpdate ()
	{			
		// Sights View Calculations
		if (!sightsViewActive)
		{
			// Each step moves the average 10% toward the new reading, and a1 to a3 keep only the
			// fast change. Example: resting at (0,-1,0) the residual is 0; a jolt to x = 3 makes
			// the x average 0.3 and the residual 2.7, which passes the 2.2 threshold.
			myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1*0.9f;
			myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2*0.9f;
			myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3*0.9f;
			
			float a1 = Input.acceleration.x - myAccelerometer1;
			float a2 = Input.acceleration.y - myAccelerometer2;
			float a3 = Input.acceleration.z - myAccelerometer3;
			
			float shakeCalc = Mathf.Sqrt(a1*a1+a2*a2+a3*a3);
			
			if (shakeCalc >= 2.2f)
			{
				// Accepts at most one shake per 0.5 s of game time.
				if(Time.time > lastTime + 0.5)
				{
					// A shake fires only when no bump is pending, the 0.18 s firing window has
					// passed and no menu toggle is running.
					if (!needsBump)
					{
						if (!isFiring)
						{
							if (isBusy == false)
							{
								FireFromButton();
							}
						}
					}
					
					if (needsBump)
					{
						needsBump = false;
						StartCoroutine(Bump());
					}
					
					// Set for every accepted shake, including ones where the gates blocked firing.
					lastTime = Time.time;
				}
			}
		}
		else
		{
			if (!movingToSightsView)
			{
				Vector3 dir = Vector3.zero;
				Vector3 accelerometerCurrentPosition = Input.acceleration;
				
				// Adding the stored negated tilt cancels the pose held when sights view opened.
				accelerometerCurrentPosition = sightsCalibrationVector + accelerometerCurrentPosition;
				
	            // Remap the joystick input to adapt to viewing and input direction.
				dir.x = 0;
				// Device x tilt moves the target vertically (negated) and device y tilt moves it
				// along z; target x stays 0.
				dir.y = -accelerometerCurrentPosition.x;
				dir.z = accelerometerCurrentPosition.y;
				
				// Only vectors longer than 1 are normalized, so small tilts still give
				// proportionally slow movement.
				if (dir.sqrMagnitude > 1)
				{
					dir.Normalize();
				}
				
	            // Move the cameraTarget object.
				dir *= UnityEngine.Time.fixedDeltaTime;
				cameraTargetTransform.Translate(dir * objspeed); 
				
				// Clamps keep the target within local z -1.47 to 0.6 and y -0.3 to 0.8, which
				// bounds how far the view can swing.
				float clampZ = Mathf.Clamp (cameraTargetTransform.localPosition.z, -1.47f, 0.6f);
				var heightPos = cameraTargetTransform.localPosition;
	    		heightPos.z = clampZ;
	    		cameraTargetTransform.localPosition = heightPos;
	    		
	    		float clampY = Mathf.Clamp (cameraTargetTransform.localPosition.y, -0.3f, 0.8f);
				var rotPos = cameraTargetTransform.localPosition;
	    		rotPos.y = clampY;
	    		cameraTargetTransform.localPosition = rotPos;
	    		
	    		// In sights view the camera only turns to face the target; its position is left to
	    		// the move coroutines.
	    		cameraTransform.LookAt(cameraTargetTransform);
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{	
		// Mirrors the move pad's state so SlideTouch can ignore lid and tilt drags while the pad
		// is in use.
		touchPadInUse = cameraControlScript.moveTouchPad.touchPadInUse;
		touchPadHidden = cameraControlScript.moveTouchPad.touchPadHidden;
		
		if (!sightsViewActive)
		{
			if (zoomedIn == false)
			{
				if (zoomedOut == false)
				{
					// Outside sights view and zoom, eases the camera toward its resting point plus
					// offsets at 25 × deltaTime / slowMoFactor per frame; the silenced and knife
					// flags suspend this easing.
					if (mainCamera.transform.position != (originalCameraPosition + new Vector3 (grenadeFollowOffset, 0, viewDifferentOffset)) && !silenced && !knifeActive)
					{
						cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition + 
						
						new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
					}
					
					// Levels the gun once the tilt drag is let go. Euler z is reported in 0 to
					// 360, so a tilt of -10 shows as 350: values above 250 ease toward 360 and the
					// rest toward 0, making the gun rotate back the short way, and a value of 0.05
					// or less snaps to 0.
					if (!tiltControlTouched)
					{
						if (gunBodyTransform.localEulerAngles.z != 0)
						{
							float calc = gunBodyTransform.localEulerAngles.z;
							
							if (Mathf.Abs (calc) > 0.05f)
							{
								if (calc > 250)
								{
									float assignZero = Mathf.Lerp (calc, 360, Time.deltaTime * 15 / slowMoFactor);
									var nextPos = gunBodyTransform.localEulerAngles;
						    		nextPos.z = assignZero;
						    		gunBodyTransform.localEulerAngles = nextPos;
								}
								else
								{
									float assignZero = Mathf.Lerp (calc, 0, Time.deltaTime * 15 / slowMoFactor);
									var nextPos = gunBodyTransform.localEulerAngles;
						    		nextPos.z = assignZero;
						    		gunBodyTransform.localEulerAngles = nextPos;
								}
							}
							else
							{
								int assignZero = 0;
								var nextPos = gunBodyTransform.localEulerAngles;
					    		nextPos.z = assignZero;
					    		gunBodyTransform.localEulerAngles = nextPos;
							}
						}
					}
				}
				else
				{
					// The zoomed-out camera rests 0.23 further along x.
					if (mainCamera.transform.position != originalCameraPosition 
					+ new Vector3(0.23f, 0, viewDifferentOffset))
					{
						cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition + 
						
						new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
						
					}
				}
			}
			else
			{
				// While zoomed in, only z follows the side offset, leaving x and y where they are.
				if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
				{
					float calc = Mathf.Lerp (cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
					var heightPos = cameraTransform.position;
		    		heightPos.z = calc;
		    		cameraTransform.position = heightPos;
				}
			}
		}
		
		// Escape Button Control - Back to Gun Selection
		if (Input.GetKeyUp(KeyCode.Escape) && firstTouch == true)
		{
			// Escape leaves for gun selection. Time settings are reset because they persist across
			// scene loads, the target scene name goes into PlayerPrefs, and the Loading scene
			// opens.
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		
		// Menu Button Control - Bring Up Settings Menu
		if (Input.GetKeyUp(KeyCode.Menu) && firstTouch == true)
		{
			audio.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
		}
		
		// Unload Ammo Crate
		if (ammoAttached == false && ammoOnscreen == true)
		{
			// A released crate falls faster each frame, by 0.05, then 0.065, then 0.08 units and
			// so on, counted per frame rather than per second; below y -7 it is off screen and
			// GetNewAmmo brings a replacement.
			if (ammoControlTouched == false)
			{
				ammoTransform.localPosition = new Vector3 (ammoTransform.localPosition.x, ammoTransform.localPosition.y - (0.05f + ammoAcceleration), ammoTransform.localPosition.z);
				ammoAcceleration = ammoAcceleration + 0.015f;
			}
			
			if (ammoTransform.localPosition.y < -7)
			{
				ammoOnscreen = false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration = 0;
			}
		}
		
		// Unload new Ammo Crate
		if (ammoAttached == false && newAmmoOnscreen == true)
		{
			// A new crate only falls after it has been grabbed once, so it waits on screen until
			// first touched.
			if (ammoControlTouched == false && newAmmoTouchedOnce == true)
			{
				ammoTransform.localPosition = new Vector3 (ammoTransform.localPosition.x, ammoTransform.localPosition.y - (0.05f + ammoAcceleration), ammoTransform.localPosition.z);
				ammoAcceleration = ammoAcceleration + 0.015f;
			}
			
			if (ammoTransform.localPosition.y < -7)
			{
				newAmmoOnscreen = false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration = 0;
			}
		}
		
		// Ammo Chain Manipulation before belt clicks in
		if (ammoChainAttached == false && ammoChainNeedsFeeding == true && ammoChainInBox == false && ammoChainLoaded == false && ammoControlTouched == false)
		{
			// A released guided belt drops 0.1 per frame. Falling below the box height without
			// having been lifted parks it in the box; falling below 0.39 after being lifted above
			// the gun completes the load, refilling to 32 and chambering.
			ammoChainTransform.localPosition = new Vector3 (ammoChainTransform.localPosition.x, ammoChainTransform.localPosition.y - 0.1f, ammoChainTransform.localPosition.z);
			
			if (ammoChainTransform.localPosition.y < ammoChainBoxPosition && ammoChainLiftedAboveGun == false)
			{
				ammoChainInBox = true;
				ammoChainTransform.localPosition = new Vector3 (ammoChainTransform.localPosition.x, ammoChainBoxPosition, ammoChainTransform.localPosition.z);
			}
			
			if (ammoChainTransform.localPosition.y < 0.39f && ammoChainLiftedAboveGun == true)
			{
				ammoChainLiftedAboveGun = false;
				ammoChainLoaded = true;
				ammoChainLoad.renderer.enabled = false;
				ammoChain.renderer.enabled = true;
				ammo = 32;
				ammoChainNeedsFeeding = false;
				ammoNeedsGuiding = false;
				chambered = true;
			}
		}
		
		// Trigger Frame Animation - Bike Handle Mode
		if (triggerTouched == false && triggerFrameReference > 0)
		{
			// Once the bike trigger is let go, the shown frame steps back by one per Update until
			// frame 0.
			triggerFrames[triggerFrameReference].renderer.enabled = false;
			triggerFrameReference = triggerFrameReference - 1;
			triggerFrames[triggerFrameReference].renderer.enabled = true;
		}
		
		// Detect unique taps to screen
		if (Input.GetMouseButtonDown(0) && firstTouch == true)
		{
			// Press frame: the position is captured once for all the hit tests below.
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			
			fingerPos = Input.mousePosition;
			
			// Setting GUI
			if (isSettingsMenu == false)
			{
				// The accessories panel is a sub-state of the settings menu, because
				// isSettingsMenu stays true while it is open; that is why the middle branch tests
				// isAccessoriesMenu only after isSettingsMenu.
				CheckTutorial();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				
				CheckFollowMode();
				CheckColliders();
				CheckSightsView();
				
				if (!sightsViewActive)
				{
					// Side switching is not offered in sights view.
					CheckOtherSide();
				}
			}
			
			// Accessories menu GUI
			else if (isAccessoriesMenu == true)
			{
				// In the accessories panel, a tap can toggle the sights, switch tabs, close the
				// menu or leave the scene.
				CheckOptics();
				
				CheckSettings();
				CheckCloseSettings();
				CheckBackToGunSelection();

			}
			// Settings Menu GUI
			else
			{
				CheckSlowMo();
				CheckLimitedAmmo();
				CheckThumbstick();
				
				// CheckCloseSettings runs before CheckSettings. A close starts ToggleSettings,
				// which sets isBusy and clears isSettingsMenu before its first yield, so
				// CheckSettings then sees isBusy and does not reopen the menu on the same tap.
				CheckCloseSettings();
				CheckSettings();
				CheckAccessories();
				CheckBackToGunSelection();
			}
		}
		
		// Detect release of touch over screen
		if (Input.GetMouseButtonUp(0))
		{
			// Release frame: bumping triggerTapReference ends any automatic fire chain, and
			// AutoFireHold opens its 0.11 s window.
			if (firstTouch == true)
			{
			
				triggerTapReference++;
				triggerHeldDown = false;
				StartCoroutine(AutoFireHold());
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				
				if (isSettingsMenu == false)
				{
					if (userSliding == true)
					{
						// Release volume grows with how far the handle was pulled: slideCalc is
						// negated, clamped to 0 to 0.08 and divided by 0.08. Example: slideCalc
						// -0.04 gives 0.5, -0.1 or less gives 1, and 0 or above gives 0.
						float soundCalc = -slideCalc;
						soundCalc = Mathf.Clamp (soundCalc, 0, 0.08f);
						soundCalc = soundCalc/0.08f;
						
						userSliding = false;
						audio.PlayOneShot(letGo, soundCalc);
						
						topLock = false;
						topLockOffset = 0;
						
						
						// If the handle reached the back, the bolt stays held open and the chamber
						// state follows the remaining ammo; otherwise bolt and handle both spring
						// back and the bolt counts as closed.
						if (hammerSoundHasTriggered == true)
						{
							if (ammo == 0)
							{
								chambered = false;
							}
							
							if (ammo > 0)
							{
								chambered = true;
							}
							
							cockingHandleTransform.position = new Vector3 (slideReturnPosition, cockingHandleTransform.position.y, cockingHandleTransform.position.z);
							
							audio.PlayOneShot(letGo);
						}
						else
						{
							boltTransform.position = new Vector3 (boltReturnPosition, boltTransform.position.y, boltTransform.position.z);
							cockingHandleTransform.position = new Vector3 (slideReturnPosition, cockingHandleTransform.position.y, cockingHandleTransform.position.z);
							audio.PlayOneShot(letGo);
							isOpen = false;
						}
						hammerSoundHasTriggered = false;
					}
					
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					tiltControlTouched = false;
					lidControlTouched = false;
					triggerActivated = false;
					if (triggerTouched == true)
					{
						triggerTouched = false;
						upperTrigger.transform.localEulerAngles = new Vector3 (upperTrigger.transform.localEulerAngles.x, upperTrigger.transform.localEulerAngles.y, 0);
					}
					
					
					
					// Letting go of an attached crate snaps it back to its rest height.
					if (ammoControlTouched == true && movingToOtherSide == false)
					{
						if (ammoAttached == true)
						{
								ammoTransform.localPosition = new Vector3 (ammoTransform.localPosition.x, ammoCrateReturnPosition, ammoTransform.localPosition.z);
							audio.PlayOneShot(reload3);
						}
					}
					
					// A guided belt released below the loaded height before being lifted goes back
					// into the box at the loading height.
					if (ammoNeedsGuiding == true && ammoChainInBox == false && ammoChainLoaded == false)
					{
						if (ammoChainTransform.localPosition.y < ammoChainLoadedPosition && ammoChainLiftedAboveGun == false)
						{
							ammoChainInBox = true;
							ammoChainTransform.localPosition = new Vector3 (ammoChainTransform.localPosition.x, ammoChainLoadingPosition, ammoChainTransform.localPosition.z);
						}
					}
					
					ammoControlTouched = false;
					// Undoes the lid collider being disabled at the start of an ammo drag.
					lidControlCollider.active = true;
					
					if (firingFromADS && sightsViewActive && !sightsAttached)
					{
						firingFromADS = false;
						ADSTrigger.renderer.enabled = true;
						ADSTriggerPressed.renderer.enabled = false;
					}
				}
			}
			else
			{
				// The first release only arms input; see firstTouch.
				firstTouch = true;
			}
		}
		
		// While held, SlideTouch raycasts every frame so drags follow the finger; each call is its
		// own coroutine and may step a bike trigger frame and then wait one frame.
		if (Input.GetMouseButton(0))
		{
			if (firstTouch == true)
			{
				mouseX = (int)Input.mousePosition.x;
				mouseY = (int)Input.mousePosition.y;
				
				if (isSettingsMenu == false)
				{
					StartCoroutine(SlideTouch());
				}
			}
		}
	}
	
	//
	// GUI CONTROL AND ACCESSORIES
	//
	public void CheckZoom ()
	{
		// Zooming also tells the camera control not to navigate on this tap.
		if (GUIZoomButton.guiTexture.HitTest (fingerPos))
		{
			if (zooming == false)
			{
				StartCoroutine(Zoom());
				
				cameraControlScript.SetNavigate(false);
			}
		}
	}
	
	public void CheckBackToGunSelection()
	{
		if (GUIControlSelectGun.guiTexture.HitTest (fingerPos))
		{
			// Time scale persists across loads, so it is reset before the target scene is stored
			// and the Loading scene opens.
			Time.fixedDeltaTime = 0.033f;
			Time.timeScale = 1;
			
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}
	
	/// <summary>
	/// Steps the field of view by one degree per wait, then snaps to the final value. Zooming in
	/// visits 18.2, 17.2 … 10.2 (nine steps) and ends at 9.175; zooming out visits 9 to 17 and ends
	/// at 18.25.
	/// </summary>
	public IEnumerator Zoom ()
	{
		// Zoom In
		if (zoomedIn == false)
		{
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			
			cameraControlScript.moveTouchPad.StartCoroutine (cameraControlScript.moveTouchPad.FlashGUI());
			
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
		
			for (float i = 18.2f; i > 10; i-=1)
			{
				mainCamera.fieldOfView = i;
				// Scaled time shrinks with Time.timeScale, so multiplying by slowMoFactor keeps
				// each step near 0.016 real seconds in either mode.
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			
			// Just to be safe
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
	
		}
		
		// Zoom Out
		else
		{
			zooming = true;
			zoomedIn = false;
			cameraControlScript.zoomedIn = false;
			
			if (silenced || knifeActive)
			{
				cameraControlScript.moveTouchPad.StartCoroutine (cameraControlScript.moveTouchPad.FlashGUI());
			}
			else
			{
				cameraControlScript.moveTouchPad.StartCoroutine (cameraControlScript.moveTouchPad.HideGUI());
			}
			
			
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			
			for (float i2 = 9; i2 < 18; i2+=1)
			{
				mainCamera.fieldOfView = i2;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			
			// Just to be safe
			mainCamera.fieldOfView = 18.25f;
			zooming = false;

		}
	}
	
	
	//
	// SETTINGS MENU CONTROL AND ACCESSORIES
	public void CheckSlowMo ()
	{
		if (slowMoGUI.guiTexture.HitTest (fingerPos))
		{
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Toggles between normal and quarter speed and updates everything tied to it: timeScale and
	/// slowMoFactor (1 or 0.25), fixedDeltaTime (0.02 or 0.016), audio pitch, camera speed, and the
	/// muzzle and touch-pad scripts. Anything new that scales with slowMoFactor must be switched
	/// here as well.
	/// </summary>
	public void SlowMo ()
	{
		if (isSlowMo == true)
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
			animationFrameTime = .016f;
			Time.fixedDeltaTime = 0.02f;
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
			audio.pitch = .75f;
			cameraControlScript.speed = 2;
			animationFrameTime = .01f;
			Time.fixedDeltaTime = 0.016f;
		}
	}
	
	public void CheckLimitedAmmo ()
	{
		if (unlimitedAmmoGUI.guiTexture.HitTest (fingerPos))
		{
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Switching to unlimited refills to 32 and chambers; switching back keeps the current count.
	/// </summary>
	public void LimitAmmo ()
	{
		if (unlimitedAmmo == true)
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
			ammo = 32;
			chambered = true;
		}
	}
	
	public void CheckThumbstick ()
	{
		if (thumbstickControlGUI.guiTexture.HitTest (fingerPos))
		{
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Saves the direction to PlayerPrefs so Start restores it next time, and applies it to the
	/// camera control at once.
	/// </summary>
	public void SetThumbstick ()
	{
		if (regularThumbstick == true)
		{
			audio.PlayOneShot(menuSound1);
			
			regularThumbstick = false;
			PlayerPrefs.SetFloat ("thumbstickDirection", -1.0f);
			cameraControlScript.thumbstickDirection = -1.0f;
			
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
			PlayerPrefs.SetFloat ("thumbstickDirection", 1.0f);
			cameraControlScript.thumbstickDirection = 1.0f;
		}
	}
	
	public void CheckAccessories ()
	{
		if (GUIControlAccessoriesTab.guiTexture.HitTest (fingerPos))
		{
			ChooseAccessories();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Leaves isSettingsMenu true, so Update routes taps to the accessories branch and
	/// ToggleSettings treats the menu as still open.
	/// </summary>
	public void ChooseAccessories()
	{
		isAccessoriesMenu = true;
		audio.PlayOneShot(menuSound2);
		
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		accessoriesMenuGUI.guiTexture.enabled = true;
		knifeAttachedGUI.guiTexture.enabled = true;
	}
	
	public void CheckFollowMode ()
	{
		if (followIndicator.guiTexture.HitTest (fingerPos))
		{
			StartCoroutine(ToggleFollowMode());
		}
	}
	
	/// <summary>
	/// Turning follow off resets the camera yaw for the current side. If the camera had followed a
	/// projectile, it also strips every Rigidbody from the bricks and plays their Rebuild clip.
	/// Turning follow on swings the camera only if a projectile was launched within the last second
	/// and the view is not zoomed; otherwise FireGrenade swings it on the next shot.
	/// </summary>
	public IEnumerator ToggleFollowMode ()
	{
		if (followingGrenade == true)
		{
			followingGrenade = false;

			grenadeFollowOffset = 0;
			
			if (cameraHasFollowed == true)
			{
				// Once their Rigidbody components are gone, physics no longer moves the bricks,
				// leaving them to the Rebuild animation.
				Component[] allRigidBodies = rigidBricks.GetComponentsInChildren (typeof (Rigidbody));
				
				foreach (Rigidbody currentRigidbody in allRigidBodies)
				{
					Destroy (currentRigidbody);
				}
				
				rigidBricks.animation.Play("Rebuild");
			}
			
			cameraHasFollowed = false;
			followIndicator.guiTexture.texture = followNO;
			
			if (viewNormal == true)
			{
				var cameraAngles = mainCamera.transform.localEulerAngles;
				cameraAngles.y = 0;
				mainCamera.transform.localEulerAngles = cameraAngles;
			}
			else
			{
				var cameraAngles = mainCamera.transform.localEulerAngles;
				cameraAngles.y = 180;
				mainCamera.transform.localEulerAngles = cameraAngles;
			}
			
			audio.PlayOneShot(menuSound1);
			
				// Removes projectiles named BoltFree(Clone) under fireGrenadeParent, at most one
				// per frame. Destroy takes effect at the end of the frame, so each pass yields
				// before searching again, for up to the current child count.
				for (int i = 0; i < fireGrenadeParent.transform.childCount; i++)
				{
					Transform shellChecker = fireGrenadeParent.transform.Find ("BoltFree(Clone)");
					
					if (shellChecker)
					{
						Destroy (shellChecker.gameObject);
					}
					
					yield return null;
				}
		}
		
		else
		{
			followingGrenade = true;
			followIndicator.guiTexture.texture = followYES;
			
			// The camera follows at once only if a shot is still within its one-second launched
			// window and the view is not zoomed.
			if (followingGrenade == true && zoomedIn == false && grenadeLaunched == true)
			{
				cameraHasFollowed = true;
				
				if (viewNormal == true)
				{
					grenadeFollowOffset = 1.188f;
					var followAngles = mainCamera.transform.localEulerAngles;
					followAngles.y = 58;
					mainCamera.transform.localEulerAngles = followAngles;
				}
				else
				{
					grenadeFollowOffset = 1.188f;
					var followAngles = mainCamera.transform.localEulerAngles;
					followAngles.y = 120;
					mainCamera.transform.localEulerAngles = followAngles;
				}
			}
			
			audio.PlayOneShot(menuSound2);
		}
	}
	
	public void CheckOptics ()
	{
		if (knifeAttachedGUI.guiTexture.HitTest (fingerPos))
		{
			ToggleOptics();
		}
	}
	
	/// <summary>
	/// Flips sightsAttached. In sights view it swaps between the scope view and the iron-sight view
	/// with its on-screen trigger collider; outside it, it only shows or hides the mounted sights
	/// on the side being viewed.
	/// </summary>
	public void ToggleOptics ()
	{
		if (sightsViewActive == true)
		{
			if (sightsAttached == true)
			{
				audio.PlayOneShot(menuSound1);
				
				// Toggle the button
				knifeAttachedGUI.guiTexture.texture = silencerDetachedTexture;
				
				sightsAttached = false;
				
				ADIronSightsView.renderer.enabled = true;
				ADSTrigger.renderer.enabled = true;
				ADSTriggerCollider.active = false;
				ADSView.renderer.enabled = false;
			}
			else
			{
				sightsAttached = true;
				
				ADSTriggerCollider.active = true;
				audio.PlayOneShot(menuSound2);
				
				// Toggle the button
				knifeAttachedGUI.guiTexture.texture = silencerAttachedTexture;
				
				ADSView.renderer.enabled = true;
				ADIronSightsView.renderer.enabled = false;
				ADSTrigger.renderer.enabled = false;
				ADSTriggerPressed.renderer.enabled = false;
			}
		}
		else
		{
			if (sightsAttached == true)
			{
				
				sightsAttached = false;
				audio.PlayOneShot(menuSound1);
			
				// Toggle the button
				knifeAttachedGUI.guiTexture.texture = silencerDetachedTexture;
				
				if (viewNormal == true)
				{
					sights.renderer.enabled = false;
				}
				else
				{
					sightsOtherSide.renderer.enabled = false;
				}
			
			
			}
			else
			{
				sightsAttached = true;
				audio.PlayOneShot(menuSound2);
				
				// Toggle the button
				knifeAttachedGUI.guiTexture.texture = silencerAttachedTexture;
				if (viewNormal == true)
				{
					sights.renderer.enabled = true;
				}
				else
				{
					sightsOtherSide.renderer.enabled = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Eases the camera toward originalCameraPosition over 31 waits, without the side or follow
	/// offsets.
	/// </summary>
	public IEnumerator ReturnCamera ()
	{
		for (int i = 1; i < 32; i+=1)
		{
			cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
	}
	
	//
	// TOGGLE OTHER SIDE
	//
	public void CheckOtherSide ()
	{
		if (otherSideGUI.guiTexture.HitTest (fingerPos))
		{
			// A side change is refused while a side or sights transition is running.
			if (movingToOtherSide == false && movingToSightsView == false)
			{
				StartCoroutine(ToggleOtherSide());
			}
		}
	}
	
	/// <summary>
	/// Moves the camera in two phases. It first sets the mid offsets (z 1.72, height 0.175) that
	/// Update eases toward and waits 0.25 s. It then swaps which half of the model renders, turns
	/// the camera yaw (0 or 180, or 58 or 120 while following) and sets the final offset, clearing
	/// movingToOtherSide 0.2 s later.
	/// </summary>
	public IEnumerator ToggleOtherSide ()
	{
		// Currently looking at normal side
		movingToOtherSide = true;

		if (viewNormal == true)
		{
			viewNormal = false;
			
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			
			gunFront.renderer.enabled = false;
			gunBack.renderer.enabled = true;
				tripod.renderer.enabled = false;
				ammoBox.renderer.enabled = false;
				ammoBoxFront.renderer.enabled = false;
					ammoChain.renderer.enabled = false;
				blackOut.renderer.enabled = false;
				blockOff.renderer.enabled = false;
				bolt.renderer.enabled = false;
				carryingHandle.renderer.enabled = false;
				cockingHandle.renderer.enabled = false;
				fireSelector.renderer.enabled = false;
				lidFront.renderer.enabled = false;
				lidBack.renderer.enabled = false;
				innerBarrel.renderer.enabled = false;
				rearHandle.renderer.enabled = false;
				rearIronSights.renderer.enabled = false;
				sights.renderer.enabled = false;
				triggerFrames[0].renderer.enabled = false;
				upperTrigger.renderer.enabled = false;
				
				tripodOtherSide.renderer.enabled = true;
				ammoBoxOtherSide.renderer.enabled = true;
				carryHandleOtherSide.renderer.enabled = true;
				cockingHandleOtherSide.renderer.enabled = true;
				blockOffOtherSide.renderer.enabled = true;
				lidFrontOtherSide.renderer.enabled = true;
				lidBackOtherSide.renderer.enabled = true;
				rearIronSightsOtherSide.renderer.enabled = true;
				
				if (sightsAttached == true)
				{
					sightsOtherSide.renderer.enabled = true;
				}
				
				// Re-running the current step moves the arrow and trigger overlay for the new
				// side.
				if (isTutorialOn == true)
				{
					TutorialStep(tutorialStep);
				}
				
			if (cameraHasFollowed == false)
			{
				var cameraAngles = mainCamera.transform.localEulerAngles;
				cameraAngles.y = 180;
				mainCamera.transform.localEulerAngles = cameraAngles;
				
			}
			else
			{
				var cameraAngles = mainCamera.transform.localEulerAngles;
				cameraAngles.y = 120;
				mainCamera.transform.localEulerAngles = cameraAngles;
				grenadeFollowOffset = 1.188f;
			}
			
			// The final offset is set only after the renderers swap, so the swap happens while the
			// camera is midway.
			viewDifferentOffset = 3.35f;
			viewHeightJumpOffset = 0;
			
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
			
		// Currently looking at other side	
		else
		{
			viewNormal = true;
			
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			
			gunFront.renderer.enabled = true;
			gunBack.renderer.enabled = false;
				tripod.renderer.enabled = true;
				ammoBox.renderer.enabled = true;
				ammoBoxFront.renderer.enabled = true;
				
				// The belt is shown again only when rounds remain.
				if (ammo > 0)
				{
				ammoChain.renderer.enabled = true;
				}
				blackOut.renderer.enabled = true;
				blockOff.renderer.enabled = true;
				bolt.renderer.enabled = true;
				carryingHandle.renderer.enabled = true;
				cockingHandle.renderer.enabled = true;
				fireSelector.renderer.enabled = true;
				lidFront.renderer.enabled = true;
				lidBack.renderer.enabled = true;
				innerBarrel.renderer.enabled = true;
				rearHandle.renderer.enabled = true;
				rearIronSights.renderer.enabled = true;
				sightsOtherSide.renderer.enabled = false;
				triggerFrames[0].renderer.enabled = true;
				upperTrigger.renderer.enabled = true;
			
				tripodOtherSide.renderer.enabled = false;
				ammoBoxOtherSide.renderer.enabled = false;
				carryHandleOtherSide.renderer.enabled = false;
				cockingHandleOtherSide.renderer.enabled = false;
				blockOffOtherSide.renderer.enabled = false;
				lidFrontOtherSide.renderer.enabled = false;
				lidBackOtherSide.renderer.enabled = false;
				rearIronSightsOtherSide.renderer.enabled = false;
				
				if (sightsAttached == true)
				{
					sights.renderer.enabled = true;
				}
				
				if (isTutorialOn == true)
				{
					TutorialStep(tutorialStep);
				}
				
			if (cameraHasFollowed == false)
			{
				var cameraAngles = mainCamera.transform.localEulerAngles;
				cameraAngles.y = 0;
				mainCamera.transform.localEulerAngles = cameraAngles;
			}
			else
			{
				var cameraAngles = mainCamera.transform.localEulerAngles;
				cameraAngles.y = 58;
				mainCamera.transform.localEulerAngles = cameraAngles;
				grenadeFollowOffset = 1.188f;
			}
			
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
	}
	
	//
	// TOP MENU OPTIONS CONTROL
	//
	public void CheckSettings ()
	{
		
		// From the main view, the settings button opens the menu only when nothing is busy. From
		// the accessories panel, the settings tab sets backToSettings so that ToggleSettings
		// switches panels instead of closing.
		if (isAccessoriesMenu == false)
		{
			if (GUISettingsButton.guiTexture.HitTest (fingerPos) && isSettingsMenu == false && isBusy == false)
			{
				StartCoroutine(ToggleSettings());
			}
		}
		else
		{
			if (GUIControlSettingsTab.guiTexture.HitTest (fingerPos))
			{
				backToSettings = true;
				StartCoroutine(ToggleSettings());
			}
		}
	}
	
	/// <summary>
	/// isBusy covers the rest of this frame and clears after one yield, so other checks on the same
	/// tap see the toggle as busy.
	/// </summary>
	public IEnumerator ToggleSettings ()
	{
		isBusy = true;
		if (isSettingsMenu == true) // Close it
		{
			// Three closing cases depend on isAccessoriesMenu and backToSettings: close from
			// accessories, switch accessories back to settings, or close settings.
			if (isAccessoriesMenu == true && backToSettings == false)
			{
				audio.PlayOneShot(menuSound1);
				isSettingsMenu = false;
				isAccessoriesMenu = false;
				
				accessoriesMenuGUI.guiTexture.enabled = false;
				knifeAttachedGUI.guiTexture.enabled = false;
				
				isSettingsMenu = false;
				GUISettingsButton.guiTexture.texture = settingsButtonInactiveGUI;
				settingsMenuGUI.guiTexture.enabled = false;
				slowMoGUI.guiTexture.enabled = false;
				unlimitedAmmoGUI.guiTexture.enabled = false;
				thumbstickControlGUI.guiTexture.enabled = false;
				otherSideGUI.guiTexture.enabled = true;
				topMenuGUI.guiTexture.enabled = false;
			}
			else if (isAccessoriesMenu == true && backToSettings == true)
			{
				audio.PlayOneShot(menuSound2);
				
				isSettingsMenu = true;
				isAccessoriesMenu = false;
				
				knifeAttachedGUI.guiTexture.enabled = false;
				
				GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
				settingsMenuGUI.guiTexture.enabled = true;
				accessoriesMenuGUI.guiTexture.enabled = false;
				slowMoGUI.guiTexture.enabled = true;
				unlimitedAmmoGUI.guiTexture.enabled = true;
				thumbstickControlGUI.guiTexture.enabled = true;
				otherSideGUI.guiTexture.enabled = false;
				topMenuGUI.guiTexture.enabled = true;
				
				backToSettings = false;
				
				if (isTutorialOn == true)
				{
					ToggleTutorialObjects();
				}
			}
			else
			{
				audio.PlayOneShot(menuSound1);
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
		else // Open it
		{
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			isAccessoriesMenu = false;
			
			knifeAttachedGUI.guiTexture.enabled = false;
			
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled = true;
			accessoriesMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;
			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;
			
			// Opening a menu with the tutorial on turns the tutorial off.
			if (isTutorialOn == true)
			{
				ToggleTutorialObjects();
			}
		}
		
		yield return null;
		isBusy = false;
	}
	
	/// <summary>
	/// Closes when the tap lands outside the settings panel but not on the gun-selection control,
	/// or on the close control. It also runs from the accessories panel, because isSettingsMenu
	/// stays true there.
	/// </summary>
	public void CheckCloseSettings ()
	{
		if ((!settingsMenuGUI.guiTexture.HitTest (fingerPos) && isSettingsMenu == true && !GUIControlSelectGun.guiTexture.HitTest (fingerPos)) || GUIControlCloseMenu.guiTexture.HitTest (fingerPos))
		{
			StartCoroutine(ToggleSettings());
		}
	}
	
	//
	// TOGGLE TUTORIAL MODE
	//
	public void CheckTutorial ()
	{
		if (GUITutorialButton.guiTexture.HitTest (fingerPos) && !sightsViewActive)
		{
			ToggleTutorialObjects();
		}
	}
	
	/// <summary>
	/// Turning the tutorial on leaves slow motion and zoom first, then shows the current step.
	/// Turning it off hides the text and arrows and fades out any visible trigger overlays; the
	/// arrow loops end by themselves because they test isTutorialOn.
	/// </summary>
	public void ToggleTutorialObjects ()
	{
		// Turn tutorial system on
		if (isTutorialOn == false)
		{
			if (isSlowMo == true)
			{
				SlowMo();
			}
			
			isTutorialOn = true;
			
			// Turn on GUI text
			tutorialText.guiTexture.enabled = true;
			
			// Change Button
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			
			// Seek last step
			if (zoomedIn)
			{
				StartCoroutine(Zoom ());
			}
			
			TutorialStep(tutorialStep);
		}
		// Turn tutorial system off
		else
		{
			isTutorialOn = false;
			
			// Turn off GUI Text
			tutorialText.guiTexture.enabled = false;
			
			// Turn off Arrow
			TutorialArrow.guiTexture.enabled = false;
			TutorialArrowVertical.guiTexture.enabled = false;
			
			// Change Button
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
			
			// Fade out tutorial overlays if on
			if (TutorialTrigger.guiTexture.enabled == true)
			{
				StartCoroutine(FadeOut (TutorialTrigger));
			}
			
			if (TutorialSlide.guiTexture.enabled == true)
			{
				StartCoroutine(FadeOut (TutorialSlide));
			}
		}
	}
	
	//
	// TOGGLE SIGHTS VIEW
	//
	public void Calibrate ()
	{
		// Recentres the camera target and re-zeroes only the x tilt; y keeps the value stored when
		// sights view was entered.
		audio.PlayOneShot(menuSound1);
		
		Vector3 calibrationVector = Input.acceleration;
		cameraTargetTransform.localPosition = cameraTargetReturnPosition;
		sightsCalibrationVector.x = -calibrationVector.x;
	}
	
	public void CheckSightsView ()
	{
		
		if (calibrateGUI.guiTexture.HitTest (fingerPos) && cameraHasFollowed == false && sightsViewActive)
		{
			Calibrate();
		}
		
		if (ADSViewGUI.guiTexture.HitTest (fingerPos) && cameraHasFollowed == false && movingToSightsView == false)
		{
			ToggleSightsView();
		}
	}
	
	public void ToggleSightsView ()
	{
		// Currently Sights View
		if (sightsViewActive)
		{
			// Leaving sights view always returns to the normal side: viewNormal and the z offset
			// are reset before the renderers are restored, and the camera eases back in
			// MoveCameraFromSightsView.
			sightsViewActive = false;
			otherSideGUI.guiTexture.enabled = true;
			calibrateGUI.guiTexture.enabled = false;
			cameraControlScript.sightsViewActive = false;
			
			// Return camera to origin
			viewNormal = true;
			viewDifferentOffset = 0;
			
			ADSViewGUI.guiTexture.texture = ADSInactiveTexture;
			
			if (viewNormal)
			{
				gunFront.renderer.enabled = true;
					tripod.renderer.enabled = true;
					ammoBox.renderer.enabled = true;
					ammoBoxFront.renderer.enabled = true;
					
					ammoChain.renderer.enabled = true;
					
					blackOut.renderer.enabled = true;
					blockOff.renderer.enabled = true;
					bolt.renderer.enabled = true;
					carryingHandle.renderer.enabled = true;
					cockingHandle.renderer.enabled = true;
					fireSelector.renderer.enabled = true;
					lidFront.renderer.enabled = true;
					lidBack.renderer.enabled = true;
					innerBarrel.renderer.enabled = true;
					rearHandle.renderer.enabled = true;
					rearIronSights.renderer.enabled = true;
					if (sightsAttached == true)
					{
					sights.renderer.enabled = true;
					}
					triggerFrames[0].renderer.enabled = true;
					upperTrigger.renderer.enabled = true;
			}
			else
			{
					gunBack.renderer.enabled = true;
					tripodOtherSide.renderer.enabled = true;
					ammoBoxOtherSide.renderer.enabled = true;
					carryHandleOtherSide.renderer.enabled = true;
					cockingHandleOtherSide.renderer.enabled = true;
					blockOffOtherSide.renderer.enabled = true;
					lidFrontOtherSide.renderer.enabled = true;
					lidBackOtherSide.renderer.enabled = true;
					rearIronSightsOtherSide.renderer.enabled = true;
					
					if (sightsAttached == true)
					{
						sightsOtherSide.renderer.enabled = true;
					}
			}
			
			ADSView.renderer.enabled = false;
			
			// Disable AD iron sights
			ADIronSightsView.renderer.enabled = false;
			
			// Turn off Trigger
			ADSTrigger.renderer.enabled = false;
			ADSTriggerPressed.renderer.enabled = false;
			
			ADSTriggerCollider.active = false;
			
			StartCoroutine(MoveCameraFromSightsView());
			gunFront.renderer.enabled = true;
		}
		// Currently Normal Mode
		else
		{
			// Entering hides the whole gun on both sides and shows either the scope view or,
			// without the scope, the iron-sight view with its on-screen trigger.
			sightsViewActive = true;
			otherSideGUI.guiTexture.enabled = false;
			calibrateGUI.guiTexture.enabled = true;
			cameraTargetTransform.localPosition = cameraTargetReturnPosition;
			cameraControlScript.sightsViewActive = true;
			sightsCalibrationVector = Input.acceleration;
			// x and y are stored negated, so the current tilt cancels out when it is added in
			// FixedUpdate.
			sightsCalibrationVector.x = -Input.acceleration.x;
			sightsCalibrationVector.y = -Input.acceleration.y;
			
			StartCoroutine(MoveCameraToSightsView ());
			ADSViewGUI.guiTexture.texture = ADSActiveTexture;

			// Turn off non-sights objects
			gunFront.renderer.enabled = false;
			gunBack.renderer.enabled = false;
			tripod.renderer.enabled = false;
			ammoBox.renderer.enabled = false;
			ammoBoxFront.renderer.enabled = false;
			ammoChain.renderer.enabled = false;
			ammoChainLoad.renderer.enabled = false;
			blackOut.renderer.enabled = false;
			blockOff.renderer.enabled = false;
			bolt.renderer.enabled = false;
			carryingHandle.renderer.enabled = false;
			cockingHandle.renderer.enabled = false;
			fireSelector.renderer.enabled = false;
			lidFront.renderer.enabled = false;
			lidBack.renderer.enabled = false;
			innerBarrel.renderer.enabled = false;
			rearHandle.renderer.enabled = false;
			rearIronSights.renderer.enabled = false;
			sights.renderer.enabled = false;
			sightsOtherSide.renderer.enabled = false;
			triggerFrames[0].renderer.enabled = false;
			upperTrigger.renderer.enabled = false;
			
			tripodOtherSide.renderer.enabled = false;
			ammoBoxOtherSide.renderer.enabled = false;
			carryHandleOtherSide.renderer.enabled = false;
			cockingHandleOtherSide.renderer.enabled = false;
			blockOffOtherSide.renderer.enabled = false;
			lidFrontOtherSide.renderer.enabled = false;
			lidBackOtherSide.renderer.enabled = false;
			rearIronSightsOtherSide.renderer.enabled = false;
			
			if (sightsAttached == true)
			{
				ADSView.renderer.enabled = true;
			}
			else
			{
				ADSTriggerCollider.active = true;
				
				// Turn on AD iron sights
				ADIronSightsView.renderer.enabled = true;
				
				// Turn on Trigger
				ADSTrigger.renderer.enabled = true;
			}
		}
	}
	
	public IEnumerator MoveCameraToSightsView()
	{
		// movingToSightsView pauses tilt steering in FixedUpdate and blocks side and sights
		// toggles for the 48 waits while the yaw eases toward 90.
		movingToSightsView = true;
		
		for (int i = 0; i < 48; i+=1)
		{
			cameraTransform.localPosition = Vector3.Lerp (cameraTransform.position, sightsViewCameraPosition, Time.deltaTime * smoothing);
			float newrotation = Mathf.Lerp (cameraTransform.localEulerAngles.y, 90, Time.deltaTime * smoothing);
			var rotPos = cameraTransform.localEulerAngles;
	    	rotPos.y = newrotation;
	    	cameraTransform.localEulerAngles = rotPos;
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
		
		movingToSightsView = false;
	}
	
	public IEnumerator MoveCameraFromSightsView()
	{
		// Clears the rotation first, eases the position back over 32 waits, then forces zero
		// rotation at the end.
		movingToSightsView = true;
		
		cameraTransform.localEulerAngles = new Vector3 (0, 0, 0);
		
		for (int i = 0; i < 32; i+=1)
		{
			cameraTransform.localPosition = Vector3.Lerp (cameraTransform.position, originalCameraPosition, Time.deltaTime * smoothing);
			cameraTransform.localEulerAngles = Vector3.Lerp (cameraTransform.localEulerAngles, Vector3.zero, Time.deltaTime * smoothing);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
		
		cameraTransform.localEulerAngles = Vector3.zero;
		movingToSightsView = false;
	}
	
	//
	// TUTORIAL CONTROL
	//
	public IEnumerator AnimateArrow ()
	{
		// Show arrow
		TutorialArrow.guiTexture.enabled = true;
		Transform arrowTransform = null;
		
			arrowTransform = TutorialArrow.transform;
		
		if (tutorialStep == 1)
		{
			// arrowAnimating stops TutorialStep from starting a second loop. The loop eases x
			// toward arrowDestination at 4 × deltaTime / slowMoFactor and exits when the step
			// changes or the tutorial is turned off.
			arrowAnimating = true;
			
			while (tutorialStep == 1 && isTutorialOn == true)
			{
				float positionCalc = arrowTransform.position.x;
				positionCalc = Mathf.Lerp (arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
				var positionFix = arrowTransform.position;
		    	positionFix.x = positionCalc;
		    	arrowTransform.position = positionFix;
				yield return new WaitForSeconds(0.016f);
			}
			
			arrowAnimating = false;
		}
	}
	
	public IEnumerator AnimateArrowVertical ()
	{
		// Show arrow
		TutorialArrowVertical.guiTexture.enabled = true;
		Transform arrowTransformVertical = null;
		
			arrowTransformVertical = TutorialArrowVertical.transform;
		
		// Same easing on y, for steps 4 and 5.
		if (tutorialStep == 4)
		{
			arrowAnimatingVertical = true;
			
			while (tutorialStep == 4 && isTutorialOn == true)
			{
				float positionCalc = arrowTransformVertical.position.y;
				positionCalc = Mathf.Lerp (arrowTransformVertical.position.y, arrowDestinationVertical, Time.deltaTime * 4 / slowMoFactor);
				var positionFix = arrowTransformVertical.position;
		    	positionFix.y = positionCalc;
		    	arrowTransformVertical.position = positionFix;
				yield return new WaitForSeconds(0.016f);
			}
			
			arrowAnimatingVertical = false;
		}
		
		if (tutorialStep == 5)
		{
			arrowAnimatingVertical = true;
			
			while (tutorialStep == 5 && isTutorialOn == true)
			{
				float positionCalc = arrowTransformVertical.position.y;
				positionCalc = Mathf.Lerp (arrowTransformVertical.position.y, arrowDestinationVertical, Time.deltaTime * 4 / slowMoFactor);
				var positionFix = arrowTransformVertical.position;
		    	positionFix.y = positionCalc;
		    	arrowTransformVertical.position = positionFix;
				yield return new WaitForSeconds(0.016f);
			}
			
			arrowAnimatingVertical = false;
		}
	}
	
	//
	// CONTROL FUNCTIONS AND SEQUENCES
	//

	//
	// FIRE BUTTON CONTROL
	//
	public void CheckFireButton ()
	{
		if (GUIFireButton.guiTexture.HitTest (fingerPos))
		{
			// Assign reference after an automatic fire trigger is called.
			if (!autoFireHold)
			{
				// Outside the 0.11 s after a release, a press takes the current tap counter, so
				// ConstantFireTimer keeps firing until the next release.
				currentTapReference = triggerTapReference;
			}
			
			triggerHeldDown = true;
			GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
			
			// The first shot fires only when nothing is busy and the firing window has passed;
			// holding keeps triggerHeldDown for auto fire.
			if (!isBusy && !isFiring)
			{
				FireFromButton ();
			}
		}
	}
	
	public IEnumerator AutoFireHold ()
	{
		// Gives the 0.11 s window after a release; see autoFireHold.
		autoFireHold = true;
		
		yield return new WaitForSeconds (0.11f);
		
		autoFireHold = false;
	}
	
	public void FireFromButton ()
	{
		// Needs no menu toggle running, no shot within 0.18 s and a closed lid.
		if (isBusy == false && isFiring == false && lidOpen == false)
		{
			if (chambered == true && isOpen == true)
			{
				FireGun ();
				
				// Continuous Fire Timer
				StartCoroutine(ConstantFireTimer());
				
				// ammo == 1 is tested before the decrement, so the last round leaves the gun empty
				// and unchambered. Example: from 2 a shot leaves 1, still chambered; from 1 it
				// leaves 0, unchambered.
				if (ammo == 1)
				{
					chambered = false;
				}
				
				if (ammo > 0 && unlimitedAmmo == false)
				{
					ammo--;
				}
				
				// Holds isFiring for 0.18 s; FireGun starts the same hold.
				StartCoroutine (triggerHold ());
			}
			else if (isOpen == true && isFiring == false)
			{
				// An open bolt with nothing chambered drops forward on a trigger pull and closes;
				// a closed bolt only clicks.
				gunBody.animation.Play ("FireEmpty");
				audio.PlayOneShot (letGo);
				isOpen = false;
			}
			else
			{
				audio.PlayOneShot (emptyClick);
			}
		}
	}
	
	public IEnumerator ConstantFireTimer ()
	{
		// Shots repeat every 0.2 s. triggerHold clears isFiring after 0.18 s, just before this
		// check, so CheckAutoFire is not blocked by its own previous shot.
		yield return new WaitForSeconds (0.2f);
		
		if (triggerTapReference == currentTapReference)
		{
			CheckAutoFire();
		}
	}
	
	public void CheckAutoFire ()
	{
		
		// Gated by triggerHeldDown, which a release clears, rather than by isBusy.
		if (triggerHeldDown == true && isFiring == false && lidOpen == false)
		{
			if (chambered == true && isOpen == true)
			{
				FireGun ();
				
				// Continuous Fire Timer
				StartCoroutine(ConstantFireTimer());
				
				if (ammo == 1)
				{
					chambered = false;
					TutorialStep(3);
				}
				
				if (ammo > 0 && unlimitedAmmo == false)
				{
					ammo--;
				}
			}
			else if (isOpen == true && isFiring == false)
			{
				gunBody.animation.Play ("FireEmpty");
				audio.PlayOneShot (letGo);
				isOpen = false;
			}
			else
			{
				audio.PlayOneShot (emptyClick);
			}
		}
	}

	//
	// RELOAD BUTTON CONTROL
	//
	public void CheckReloadButton ()
	{
		if (GUIControlReload.guiTexture.HitTest (fingerPos))
		{
			cameraControlScript.SetNavigate(false);
			
			// Reload is refused in sights view and while a menu toggle runs.
			if (isBusy == false && sightsViewActive == false)
			{
				StartCoroutine (Reload ());
			}
		}
	}
	
	public IEnumerator GetNewAmmo ()
	{
		// Runs once the dropped crate is below y -7. 0.75 s later the new crate is marked on
		// screen, the ammo collider is enabled and the belt is marked unloaded, so Update's feed
		// logic can run after attachment.
		audio.PlayOneShot (ammoBoxDrop);
		
		yield return new WaitForSeconds (0.25f);
	
		// Appear brings the replacement crate into view.
		gunBody.animation.Play("Appear");
		ammoChain.renderer.enabled = false;
		clipIndicator.guiTexture.enabled = true;
		
		yield return new WaitForSeconds(0.5f);
		
		ammoOnscreen = false;
		newAmmoOnscreen = true;
		
		ammoControlCollider.active = true;
		ammoChainLoaded = false;
		
		newAmmoTouchedOnce = false;
	}
	
	public IEnumerator AttachAmmo ()
	{
		// ammoAttaching blocks new ammo drags during the 0.5 s attach. Afterwards the belt sits at
		// box height for guiding, the tilt and lid colliders stay off until the belt is fed in,
		// and the feed flags enable the drop logic in Update.
		ammoAttaching = true;
		
		ammoAttached = true;
		newAmmoOnscreen = false;
		ammoOnscreen = true;
		
		gunBody.animation.Play ("LoadShort");
		
		yield return new WaitForSeconds (0.1f);
		
		audio.PlayOneShot(ammoBoxAttach);
		
		yield return new WaitForSeconds( 0.4f);
		
		ammoNeedsGuiding = true;
		ammoControlTouched = false;
		
		tiltControlCollider.active = false;
		lidControlCollider.active = false;
		
		// The belt starts at box height, and the drag then raises it from the loading height.
		ammoChainTransform.localPosition = new Vector3 (ammoChainTransform.localPosition.x, ammoChainBoxPosition, ammoChainTransform.localPosition.z);
		ammoChainLoad.renderer.enabled = true;
		ammoAttaching = false;
		
		// Prepare ammo chain
		ammoChainAttached = false;
		ammoChainNeedsFeeding = true;
	}
	
	public void AttachAmmoChain ()
	{
		// Completes a manual load in one call, reaching the same end state as the belt drop in
		// Update.
		ammoNeedsGuiding = false;
		ammoChainAttached = true;
		audio.PlayOneShot(ammoChainAttach);
		
		ammo = 32;
		
		tiltControlCollider.active = true;
		lidControlCollider.active = true;
		ammoControlCollider.active = true;
		
		ammoAttached = true;
		newAmmoOnscreen = false;
		ammoOnscreen = true;
		chambered = true;
	}
	
	public IEnumerator Reload ()
	{
		// Automated reload. With no new crate waiting and no belt to guide, it opens the lid if
		// needed, plays the unload and reappear clips (1.2 s and 0.5 s), loads (1 s unless a belt
		// is already being guided), feeds the belt (0.6 s) and closes the lid. Starting from a
		// closed lid that takes about 3.7 s of scaled time.
		if (isTutorialOn == true)
		{
			if (TutorialTrigger.guiTexture.enabled == true)
			{
				StartCoroutine (FadeOut (TutorialTrigger));
			}
			
			if (TutorialTrigger2.guiTexture.enabled == true)
			{
				StartCoroutine (FadeOut (TutorialTrigger2));
			}
		}
			if (!newAmmoOnscreen && !ammoNeedsGuiding)
			{
				if(ammo == 0)
				{
					ammoChain.renderer.enabled = false;
					ammoChainLoad.renderer.enabled = false;
				}
			
				if (lidOpen == false)
				{
					StartCoroutine (OpenLid());
					yield return new WaitForSeconds (0.4f);
				}
				
					gunBody.animation.Play("UnloadAuto");
					yield return new WaitForSeconds (1.2f);
					
					ammoChain.renderer.enabled = false;
				gunBody.animation.Play("Appear");
				yield return new WaitForSeconds (0.5f);
			}
			
		// Open lid first
		if (lidOpen == false)
		{
			// This is reached with the lid still closed only when the unload block was skipped.
			StartCoroutine (OpenLid());
			yield return new WaitForSeconds (0.4f);
		}
		
		// If we're not already loading ammo
		if (!ammoNeedsGuiding)
		{
			gunBody.animation.Play("LoadAuto");
			yield return new WaitForSeconds (1f);
		}

		ammoChainLoad.renderer.enabled = true;
		ammoChain.renderer.enabled = true;
		gunBody.animation.Play ("LoadAmmoChainAuto");
		audio.PlayOneShot (ammoChainAttach);
		yield return new WaitForSeconds (0.6f);
		StartCoroutine (CloseLid ());
		// The refill and chambering happen as soon as CloseLid starts, not when it finishes.
		ammo = 32;
		newAmmoOnscreen = false;
		ammoOnscreen = true;
		ammoAttached = true;
		ammoAttached = true;
		ammoNeedsGuiding = false;
		
		tiltControlCollider.active = true;
		lidControlCollider.active = true;
		
		chambered = true;
		
		// The tutorial goes to step 2 when the bolt is open and step 1 when it is closed.
		if (isOpen == true)
		{
			TutorialStep(2);
		}
		else
		{
			TutorialStep(1);
		}
	}
	
	public IEnumerator OpenLid ()
	{
		// lidAnimating blocks lid drags for the 0.4 s clip; the ammo collider is enabled only once
		// the lid is open.
		TutorialStep(3);
		if (ammo == 0)
		{
			ammoChain.renderer.enabled = false;
		}
		
		lidAnimating = true;
		lidOpen = true;
		gunBody.animation.Play ("Open");
		audio.PlayOneShot (reload1);
		yield return new WaitForSeconds (0.4f);
		
		lidAnimating = false;
		ammoControlCollider.active = true;
	}
	
	public IEnumerator CloseLid ()
	{
		// Tutorial step 2 or 1 by bolt state when rounds remain, 3 when empty.
		if (ammo > 0)
		{
			if (isOpen == true)
			{
				TutorialStep(2);
			}
			else
			{
				TutorialStep(1);
			}
		}
		else
		{
			TutorialStep(3);
		}
		
		lidAnimating = true;
		lidOpen = false;
		// The ammo collider is disabled at once, so the crate cannot be grabbed while the lid
		// closes.
		ammoControlCollider.active = false;
		gunBody.animation.Play ("Close");
		yield return new WaitForSeconds (0.25f);
		
		audio.PlayOneShot (reload2);
		lidAnimating = false;
	}
	
	public IEnumerator Bump ()
	{
		// Refills to 32 and rewinds before playing, so a repeated bump restarts the clip from its
		// first frame.
		ammo = 32;
		audio.PlayOneShot (reload3);
		
		if (topLock == false)
		{
			gunBody.animation.Rewind("Bump");
			gunBody.animation.Play("Bump");
		}
		else
		{
			gunBody.animation.Rewind("BumpToplock");
			gunBody.animation.Play("BumpToplock");
		}
		yield return new WaitForSeconds(0.3f);
	}

	
	public void CheckColliders ()
	{
		if (isFiring == false)
		{
			// Ray of 5 units from the main camera through the touch point; CheckColliders does
			// nothing during the firing window.
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit = new RaycastHit();
			
			if (Physics.Raycast (ray, out hit, 5.0f)) 
			{
				if (hit.collider.name == "TriggerControl" && zoomedIn == false)
				{
					triggerHeldDown = true;
					// TriggerControl works as a tap trigger only when not zoomed; zoomed,
					// SlideTouch turns it into a drag trigger. The trigger graphic is set to its
					// pulled angle of 19 degrees and a release puts it back to 0.
					upperTrigger.transform.localEulerAngles = new Vector3 (upperTrigger.transform.localEulerAngles.x, upperTrigger.transform.localEulerAngles.y, 19);
					triggerTouched = true;
					
					cameraControlScript.SetNavigate(false);
					
					if (!autoFireHold)
					{
						currentTapReference = triggerTapReference;
					}
					
						if (isBusy == false && isFiring == false && lidOpen == false)
						{
							if (chambered == true && isOpen == true)
							{
								FireGun ();
								
								// Continuous Fire Timer
								StartCoroutine(ConstantFireTimer());
								
								if (ammo == 1)
								{
									chambered = false;
									TutorialStep(3);
								}
								
								if (ammo > 0 && unlimitedAmmo == false)
								{
									ammo--;
								}
								
								// With unlimited ammo the count never drops, so when bumps are
								// required this unchambers after each shot.
								if (unlimitedAmmo == true && needsBump == true)
								{
									chambered = false;
								}
								
								StartCoroutine (triggerHold ());
							}
							else if (isOpen == true && isFiring == false)
							{
								gunBody.animation.Play ("FireEmpty");
								audio.PlayOneShot (letGo);
								isOpen = false;
							}
							else
							{
								audio.PlayOneShot (emptyClick);
							}
						}
				}
				
				// The on-screen trigger in iron-sight view follows the same firing rules as
				// TriggerControl.
				if (hit.collider.name == "ADSTriggerControl")
				{
					triggerHeldDown = true;
					
					firingFromADS = true;
					
					ADSTrigger.renderer.enabled = false;
					ADSTriggerPressed.renderer.enabled = true;
						
					cameraControlScript.SetNavigate(false);
						
					if (!autoFireHold)
					{
						currentTapReference = triggerTapReference;
					}
					
					if (isBusy == false && isFiring == false && lidOpen == false)
					{
						if (chambered == true && isOpen == true)
						{
							FireGun ();
							
							// Continuous Fire Timer
							StartCoroutine(ConstantFireTimer());
							
							if (ammo == 1)
							{
								chambered = false;
								TutorialStep(3);
							}
							
							if (ammo > 0 && unlimitedAmmo == false)
							{
								ammo--;
							}
						
							if (unlimitedAmmo == true && needsBump == true)
							{
								chambered = false;
							}
						
							StartCoroutine (triggerHold ());
						}
						else if (isOpen == true && isFiring == false)
						{
							gunBody.animation.Play ("FireEmpty");
							audio.PlayOneShot (letGo);
							isOpen = false;
						}
						else
						{
							audio.PlayOneShot (emptyClick);
						}
					}
				}
	        }
	    }
	}
	
	public void FireGun()
	{
		if (isTutorialOn == true && firstBulletFired == false)
		{
			firstBulletFired = false;
			
			StartCoroutine (FadeOut (TutorialTrigger));
		}
		
		if (ammo == 1)
		{
			// The belt graphic hides on the last round.
			ammoChain.renderer.enabled = false;
			TutorialStep(3);
		}
		
		// Rewind restarts Fire from its first frame even if the previous shot's clip is still
		// playing.
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		
		StartCoroutine(triggerHold());
		StartCoroutine(FireGrenade());
		
		UpdateClip();
		
		if (!sightsViewActive)
		{
			// No shell is ejected in sights view.
			StartCoroutine(EjectShell());
		}
		
		Flash();
	}
	
	public IEnumerator FireGrenade ()
	{
		// Spawns the projectile at the sights view or at fireGrenadeParent and pushes it. In
		// sights view the push is 250, or 500 in slow motion, along forceDirection, and the camera
		// target rises 0.05.
		grenadeLaunched = true;
		GameObject grenade = null;
		
		if (followingGrenade)
		{
			ADSViewGUI.guiTexture.texture = ADSInactiveTexture;
		}
		
		if (sightsViewActive == true)
		{
			grenade = Instantiate (FireGrenadePrefab, sightsView.transform.position + sightsViewBoltOffset, fireGrenadeParent.rotation) as GameObject;
			cameraTargetTransform.localPosition = new Vector3 (cameraTargetTransform.localPosition.x, cameraTargetTransform.localPosition.y + 0.05f, cameraTargetTransform.localPosition.z);
		}
		else
		{
			grenade = Instantiate (FireGrenadePrefab, fireGrenadeParent.position, fireGrenadeParent.rotation) as GameObject;
		}
		
		grenade.transform.parent = fireGrenadeParent;
		
		// Outside sights view the push is random. Example: with a velocity multiplier of 1.1 the
		// forward force is 275, the height force falls in -10 to 26 and the side force in -18 to
		// 18, all doubled in slow motion.
		float randomVelocityMultiplier = Random.Range (1.0f, 1.15f);
		float randomHeightMultiplier = Random.Range (-1f, 2.6f);
		float randomSideMultiplier = Random.Range (-1.8f, 1.8f);
		
		if (sightsViewActive == true)
		{
			randomHeightMultiplier = 1.0f;
		}
		
		Vector3 forceDirection = new Vector3 ();
		// Points from the spawn point toward the camera target, shifted by sightsViewForceOffset,
		// and is normalized so only the 250 or 500 sets its size.
		forceDirection = -((sightsView.transform.position + sightsViewBoltOffset) - cameraTargetTransform.position + sightsViewForceOffset);
		forceDirection.Normalize();
		
		if (sightsViewActive == true)
		{
			// Rolls the projectile to match the camera yaw.
			grenade.transform.localEulerAngles = new Vector3 (0, 0, 90.5f - cameraTransform.localEulerAngles.y);
			
			if (isSlowMo == false)
			{
				grenade.rigidbody.AddForce (250 * forceDirection);
			}
			else
			{
				grenade.rigidbody.AddForce (500 * forceDirection);
			}
		}
		else
		{
				if (isSlowMo == false)
				{
					grenade.rigidbody.AddForce(new Vector3 (250 * randomVelocityMultiplier, randomHeightMultiplier * 10, randomSideMultiplier * 10));
				}
				else
				{
					grenade.rigidbody.AddForce(new Vector3 (500 * randomVelocityMultiplier, randomHeightMultiplier * 20, randomSideMultiplier * 20));
				}
		}
		FindBricksTrigger FindBricksScript = grenade.GetComponent(typeof(FindBricksTrigger)) as FindBricksTrigger;
		
		// Outside follow mode and sights view, disablePhysics is set on the projectile's
		// FindBricksTrigger.
		if (followingGrenade == false && sightsViewActive == false)
		{
			FindBricksScript.disablePhysics = true;
		}
		
		// Following a shot from sights view leaves sights view directly, restoring renderers and
		// GUI without going through ToggleSightsView.
		if (followingGrenade == true && zoomedIn == false)
		{
			if (sightsViewActive)
			{	
				sightsViewActive = false;	
				sightsView.renderer.enabled = false;
				ADIronSightsView.renderer.enabled = false;
				
				if (viewNormal)
				{
					gunFront.renderer.enabled = true;
						tripod.renderer.enabled = true;
						ammoBox.renderer.enabled = true;
						ammoBoxFront.renderer.enabled = true;
						ammoChain.renderer.enabled = true;
						ammoChainLoad.renderer.enabled = true;
						
						blackOut.renderer.enabled = true;
						blockOff.renderer.enabled = true;
						bolt.renderer.enabled = true;
						carryingHandle.renderer.enabled = true;
						cockingHandle.renderer.enabled = true;
						fireSelector.renderer.enabled = true;
						lidFront.renderer.enabled = true;
						lidBack.renderer.enabled = true;
						innerBarrel.renderer.enabled = true;
						rearHandle.renderer.enabled = true;
						rearIronSights.renderer.enabled = true;
						if (sightsAttached == true)
						{
						sights.renderer.enabled = true;
						}
						
						triggerFrames[0].renderer.enabled = true;
						upperTrigger.renderer.enabled = true;
				}
				else
				{
						gunBack.renderer.enabled = true;
						tripodOtherSide.renderer.enabled = true;
						ammoBoxOtherSide.renderer.enabled = true;
						carryHandleOtherSide.renderer.enabled = true;
						cockingHandleOtherSide.renderer.enabled = true;
						blockOffOtherSide.renderer.enabled = true;
						lidFrontOtherSide.renderer.enabled = true;
						lidBackOtherSide.renderer.enabled = true;
						rearIronSightsOtherSide.renderer.enabled = true;
						
						if (sightsAttached == true)
						{
							sightsOtherSide.renderer.enabled = true;
						}
				}
				
				calibrateGUI.guiTexture.enabled = false;
				otherSideGUI.guiTexture.enabled = true;
			}
			
			cameraHasFollowed = true;
				
			if (viewNormal == true)
			{
				grenadeFollowOffset = 1.188f;
				mainCamera.transform.localEulerAngles = new Vector3 (0, 58, 0);
			}
			else
			{
				grenadeFollowOffset = 1.188f;
				mainCamera.transform.localEulerAngles = new Vector3 (0, 120, 0);
			}
		}
		
		// After Sights View, lower cameraTarget
		if (sightsViewActive == true)
		{
			// The target rose 0.05 at spawn and drops 0.025 one wait later, so each shot in sights
			// view leaves the aim 0.025 higher.
			yield return new WaitForSeconds (.016f);
			cameraTargetTransform.localPosition = new Vector3 (cameraTargetTransform.localPosition.x, cameraTargetTransform.localPosition.y - 0.025f, cameraTargetTransform.localPosition.z);
		}
		
		// Keeps grenadeLaunched true for one second, the window ToggleFollowMode checks.
		yield return new WaitForSeconds (1);
		grenadeLaunched = false;
	}
	
	
	public IEnumerator EjectShell ()
	{
		// The shell appears ejectionWaitTime after the shot.
		yield return new WaitForSeconds(ejectionWaitTime);
		
		GameObject ejectedShell = null;
		
		// The integer form of Range excludes its upper bound, so 0, 1 or 2 picks one of the three
		// shell prefabs.
		int randomShell = Random.Range(0, 3);
		float randomXRotation = Random.Range(0, randomXRotationBounds);
		float randomYRotation = Random.Range(0, randomYRotationBounds);
	    
		switch (randomShell)
		{
			case 0:
				// Spawned at the ejection point's position and rotation, then moved under
				// ejectShellParent.
				ejectedShell = Instantiate(physicsShellPrefab, new Vector3(shellEjectParent.transform.position.x, shellEjectParent.transform.position.y, shellEjectParent.transform.position.z), shellEjectParent.transform.rotation) as GameObject;
	    	break;
		
			case 1:
				ejectedShell = Instantiate(physicsShellPrefab2, new Vector3(shellEjectParent.transform.position.x, shellEjectParent.transform.position.y, shellEjectParent.transform.position.z), shellEjectParent.transform.rotation) as GameObject;
			break;
		
			case 2:
				ejectedShell = Instantiate(physicsShellPrefab3, new Vector3(shellEjectParent.transform.position.x, shellEjectParent.transform.position.y, shellEjectParent.transform.position.z), shellEjectParent.transform.rotation) as GameObject;
			break;
		}
		
		if (isSlowMo == false)
		{
			// The forward push is ejectionSpeed × ejectionBooster (5 with the defaults) along the
			// spawn's forward, plus a random world x push between -randomEjectOffset and 0; slow
			// motion doubles only the forward part.
			ejectedShell.rigidbody.AddForce(ejectedShell.transform.TransformDirection(Vector3.forward) * ejectionSpeed * ejectionBooster + new Vector3(Random.Range(- randomEjectOffset, 0), 0 , 0));
		
			ejectedShell.rigidbody.AddTorque(randomXRotation, randomYRotation, Random.Range(0, -rotationMultiplier * ejectionBooster) + randomEjectRotationOffset); // Roll left or right
		}
		else
		{
			ejectedShell.rigidbody.AddForce(ejectedShell.transform.TransformDirection(Vector3.forward) * 2 * ejectionSpeed * ejectionBooster + new Vector3(Random.Range(- randomEjectOffset, 0), 0 , 0));
		
			ejectedShell.rigidbody.AddTorque(randomXRotation, randomYRotation, Random.Range(0, -rotationMultiplier * ejectionBooster) + randomEjectRotationOffset); // Roll left or right
		}
		
		// Reparenting after the push leaves the shell where physics put it, under
		// ejectShellParent.
		ejectedShell.transform.parent = ejectShellParent;
		
		// The shell sound plays 0.8 to 1.4 s later from the next source in the pool; the
		// post-increment moves to the next source, and the index wraps to 0 at the array length.
		yield return new WaitForSeconds(Random.Range (0.8f, 1.4f));

		shellSoundMaker[shellSoundEmitter].Stop();
		shellSoundMaker[shellSoundEmitter++].Play();
		
		if (shellSoundEmitter == shellSoundMaker.Length) shellSoundEmitter = 0;
	}
	

	public void UpdateClip ()
	{
	}

	public void Flash()
	{
	    // When silenced, only the silenced clip plays, with no flash and no pool.
	    if(silenced)
		{
			audio.PlayOneShot(silencedGunShot);
	    }
	    else
		{
			if (!sightsViewActive)
			{
					newMuzzleFlash.active = true;
				
				// Resets the flash animation to its first frame for this shot; the flash is shown
				// only outside sights view.
				newMuzzleAnimationScript.animationIndex = 0;
			
			}
			// Play without overlapping
			
			soundMaker[soundEmitter].Stop();
			soundMaker[soundEmitter].Play();
		
		// Advances the pool index, wrapping at the array length.
		soundEmitter++;
		
		if (soundEmitter == soundMaker.Length) soundEmitter = 0;
	    }
	}
	
	public void EjectBullet()
	{
	}
	
	public IEnumerator triggerHold ()
	{
	    // 0.18 s window during which the firing paths and CheckColliders refuse.
	    isFiring = true;
	    yield return new WaitForSeconds(0.18f);
	    isFiring = false;
    }
    
	public IEnumerator SlideTouch()
	{
		// Per-frame raycast for the drag controls: zoomed trigger, bike trigger, lid, tilt and
		// cocking handle, and ammo.
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit = new RaycastHit();
		
		if (Physics.Raycast (ray, out hit, 5.0f)) 
		{
			// Trigger Control
			if (hit.collider.name == "TriggerControl" && movingToOtherSide == false && movingToSightsView == false && zoomedIn == true && !sightsViewActive)
			{
				// The first contact anchors the drag; later frames measure from it until a release
				// clears triggerTouched.
				if (triggerTouched == false)
				{
					triggerTouched = true;
					
					triggerTouchPosition = hit.point;
					
				}
				
				// The trigger angle grows with rightward and downward drag from the anchor: (dx -
				// dy) × 850, clamped to 0 to 20. Example: dx 0.01 and dy -0.005 give 12.75
				// degrees; firing needs more than 19, so dx - dy must exceed about 0.0224.
				triggerOffset = hit.point.x - triggerTouchPosition.x;
				triggerOffsetY = hit.point.y - triggerTouchPosition.y;
				
				float triggerAngle = Mathf.Clamp((triggerOffset - triggerOffsetY) * 850, 0, 20);
				
				var newRotation = upperTrigger.transform.localEulerAngles;
		    	newRotation.z = triggerAngle;
		    	upperTrigger.transform.localEulerAngles = newRotation;
				
				if (upperTrigger.transform.localEulerAngles.z > 19)
				
				{
					// triggerActivated allows one shot per touch until the release clears it.
					// Copying currentTapReference into triggerTapReference makes the
					// ConstantFireTimer check match, so automatic fire follows.
					if (triggerActivated == false)
					{
						triggerHeldDown = true;
						triggerActivated = true;
						
						triggerTapReference = currentTapReference;
								
						FireFromButton ();
					}
				}
			}
			
			// Trigger Control - Bike Handle Mode
			if (hit.collider.name == "BikeTriggerControl" && movingToOtherSide == false && movingToSightsView == false && !sightsViewActive)
			{
				if (triggerTouched == false)
				{
					triggerTouched = true;
					
					triggerTouchPosition = hit.point;
				}
				
				// Go forward
				if (hit.point.x < triggerTouchPosition.x - 0.005f && triggerAnimating == false)
				{
					// Each 0.005 of leftward drag advances one frame and re-anchors the touch; at
					// frame 5, further drag fires once. triggerAnimating, together with the
					// one-frame yield, allows at most one step per frame.
					triggerAnimating = true;
					triggerTouchPosition = hit.point;
					
					if (triggerFrameReference == 0)
					{
						triggerFrameReference = 1;
						
						triggerFrames[0].renderer.enabled = false;
						triggerFrames[1].renderer.enabled = true;
					}
					else if (triggerFrameReference == 1)
					{
						triggerFrameReference = 2;
						
						triggerFrames[1].renderer.enabled = false;
						triggerFrames[2].renderer.enabled = true;
					}
					else if (triggerFrameReference == 2)
					{
						triggerFrameReference = 3;
						
						triggerFrames[2].renderer.enabled = false;
						triggerFrames[3].renderer.enabled = true;
					}
					else if (triggerFrameReference == 3)
					{
						triggerFrameReference = 4;
						
						triggerFrames[3].renderer.enabled = false;
						triggerFrames[4].renderer.enabled = true;
					}
					else if (triggerFrameReference == 4)
					{
						triggerFrameReference = 5;
						
						triggerFrames[4].renderer.enabled = false;
						triggerFrames[5].renderer.enabled = true;
					}
					else if (triggerFrameReference == 5)
					{
						if (triggerActivated == false)
						{
							triggerHeldDown = true;
							triggerActivated = true;
							triggerTapReference = currentTapReference;
								
							FireFromButton ();
						}
					}
					
					yield return null;
					
					triggerAnimating = false;
				}
				// Go backward
				else if (hit.point.x > triggerTouchPosition.x + 0.005f && triggerAnimating == false)
				{
					// Rightward drag steps back a frame by the same rule.
					triggerAnimating = true;
					triggerTouchPosition = hit.point;
					
					if (triggerFrameReference == 5)
					{
						triggerFrameReference = 4;
						
						triggerFrames[5].renderer.enabled = false;
						triggerFrames[4].renderer.enabled = true;
					}
					else if (triggerFrameReference == 4)
					{
						triggerFrameReference = 3;
						
						triggerFrames[4].renderer.enabled = false;
						triggerFrames[3].renderer.enabled = true;
					}
					else if (triggerFrameReference == 3)
					{
						triggerFrameReference = 2;
						
						triggerFrames[3].renderer.enabled = false;
						triggerFrames[2].renderer.enabled = true;
					}
					else if (triggerFrameReference == 2)
					{
						triggerFrameReference = 1;
						
						triggerFrames[2].renderer.enabled = false;
						triggerFrames[1].renderer.enabled = true;
					}
					else if (triggerFrameReference == 1)
					{
						triggerFrameReference = 0;
						
						triggerFrames[1].renderer.enabled = false;
						triggerFrames[0].renderer.enabled = true;
					}
					
					yield return null;
					
					triggerAnimating = false;
				}
	        }

		//  Open and close lid
		if (hit.collider.name == "LidControl" && movingToOtherSide == false && movingToSightsView == false && touchPadInUse == false && !sightsViewActive)
		{
			// Drags are measured from the first touch until release: left or down closes an open
			// lid, and up opens a closed one. lidAnimating ignores the drag while a clip plays.
			if (lidControlTouched == false)
			{
				lidControlTouched = true;
				
				lidControlOriginalPosition = hit.point;
			}
			
			lidControlCurrentPosition = hit.point;
			
			if (lidControlCurrentPosition.x < lidControlOriginalPosition.x && lidOpen == true && lidAnimating == false)
			{
				StartCoroutine (CloseLid());
			}
			
			if (lidControlCurrentPosition.y < lidControlOriginalPosition.y && lidOpen == true && lidAnimating == false)
			{
				StartCoroutine (CloseLid());
			}
			
			if (lidControlCurrentPosition.y > lidControlOriginalPosition.y && lidOpen == false && lidAnimating == false)
			{
				StartCoroutine (OpenLid());
			}
		}
		
		// Tilt and cocking handle control
		if (hit.collider.name == "TiltControl" && movingToOtherSide == false && movingToSightsView == false && touchPadInUse == false && !sightsViewActive)
		{
			if (tiltControlTouched == false)
			{
				tiltControlOriginalPosition = hit.point.y;
				tiltControlOriginalPositionX = hit.point.x;
				tiltControlTouched = true;
			}
			
			// With the bolt open and not zoomed, vertical drag tilts the gun by 125 degrees per
			// unit; offsets outside -20 to 10 are not applied, so the gun holds its last angle.
			// Example: 0.05 up gives 6.25 degrees, while 0.1 up gives 12.5 and is ignored.
			if (isOpen == true && zoomedIn == false)
			{
				tiltControlCurrentPosition = hit.point.y;
				tiltControlOffset = tiltControlCurrentPosition - tiltControlOriginalPosition;
				tiltControlAdjustedOffset = tiltControlOffset * 125;
				if (tiltControlAdjustedOffset > -20 && tiltControlAdjustedOffset < 10)
				{
					float newRotation = tiltControlAdjustedOffset;
					var newPosition = gunBodyTransform.localEulerAngles;
			    	newPosition.z = newRotation;
			    	gunBodyTransform.localEulerAngles = newPosition;
				}
			}
			
			else
			{
				// Otherwise, horizontal drag works the cocking handle: handle and bolt targets are
				// their rest x plus the drag.
				userSliding = true;
				
				tiltControlCurrentPositionX = hit.point.x;
				slideCalc = slideReturnPosition + tiltControlCurrentPositionX - tiltControlOriginalPositionX;
				
				boltCalc = boltReturnPosition + tiltControlCurrentPositionX - tiltControlOriginalPositionX;
				
				
				
				// The handle stays between the back limit and its rest x; the bolt follows only
				// until the handle catches and only while the bolt is closed.
				float newSlideLocation = Mathf.Clamp (slideCalc, slideBackPosition, slideReturnPosition);
				cockingHandleTransform.position = new Vector3 (newSlideLocation, cockingHandleTransform.position.y, cockingHandleTransform.position.z);
				
				
				if (hammerSoundHasTriggered == false && isOpen == false)
				{
					float newBoltLocation = Mathf.Clamp (boltCalc, boltBackPosition, boltReturnPosition);
					boltTransform.position = new Vector3 (newBoltLocation, boltTransform.position.y, boltTransform.position.z);
				}
				
				// Coming within 0.01 of the back limit opens the bolt once per pull;
				// hammerSoundHasTriggered stays set until release.
				if (cockingHandleTransform.position.x < slideBackPosition + 0.01f && hammerSoundHasTriggered == false)
				{
					hammerSoundHasTriggered = true;
					audio.PlayOneShot(pullBack);
					isOpen = true;
					
					if (ammo > 0)
					{
						TutorialStep(2);
					}
					else
					{
						TutorialStep(3);
					}
				}
			}
		}
		
		// Ammo Collider
		if (hit.collider.name == "AmmoControl" && lidControlTouched == false && ammoAttaching == false && !sightsViewActive)
		{
				// The first touch records the start points and the crate's current position, and
				// turns off the tripod and lid colliders so they cannot take the drag.
				if (ammoControlTouched == false)
				{
					ammoControlTouched = true;
					ammoControlOriginalPosition = hit.point.y;
					ammoControlOriginalPositionX = hit.point.x;
					newAmmoCrateReturnPositionX = ammoTransform.localPosition.x;
					newAmmoCrateReturnPosition = ammoTransform.localPosition.y;
					
					tripodColliders.SetActiveRecursively(false);
					
					lidControlCollider.active = false;
					
					if (ammoAttached == false && newAmmoOnscreen == true)
					{
						newAmmoTouchedOnce = true;
					}
				}
			
				ammoControlCurrentPosition = hit.point.y;
				ammoControlCurrentPositionX = hit.point.x;
				// Vertical drag is scaled by 10 and horizontal by 11.5 into crate units.
				ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10;
				ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX) * 11.5f;
				
				
				
				if(ammoAttached == true)
				{
				    // Unload
				    if (ammoNeedsGuiding == false)
				    {
				    	// Pulling an attached crate up lifts it from its rest height; past an
				    	// offset of 0.4 (0.04 of drag) it detaches.
				    	if (ammoControlOffset > 0)
						{
							ammoTransform.localPosition = new Vector3 (ammoTransform.localPosition.x, ammoCrateReturnPosition + ammoControlOffset, ammoTransform.localPosition.z);
						}
						
						if (ammoControlOffset > 0.4f && ammoAttached == true && newAmmoOnscreen == false && ammoAttaching == false)
						{
							ammoAttached = false;
							chambered = false;
							
							// Detaching empties the gun at once.
							ammo = 0;
							
							audio.PlayOneShot (ammoBoxAttach);
						}
					}
					else
					{
						// While guiding, the belt follows the drag from the loading height,
						// clamped between the box height and 0.82. Above 0.18 it leaves the box,
						// and above 0.3 it counts as lifted, so the drop in Update finishes the
						// load.
						float newAmmoChainLocation = Mathf.Clamp (ammoChainLoadingPosition + ammoControlOffset, ammoChainBoxPosition, 0.82f);
						ammoChainTransform.localPosition = new Vector3 (ammoChainTransform.localPosition.x, newAmmoChainLocation, ammoChainTransform.localPosition.z);
						if (ammoChainTransform.localPosition.y > 0.3f && ammoNeedsGuiding == true)
						{
							ammoChainLiftedAboveGun = true;
						}
						
						if (ammoChainTransform.localPosition.y > 0.18f && ammoNeedsGuiding == true)
						{
							ammoChainInBox = false;
						}
					}
				}
				else if (ammoOnscreen == true)
				{
					// A detached crate still on screen follows vertical drag from its rest height
					// until released, when Update lets it fall.
					ammoTransform.localPosition = new Vector3 (ammoTransform.localPosition.x, ammoCrateReturnPosition + ammoControlOffset, ammoTransform.localPosition.z);
				}
				// User pulls out new crate
				else if (newAmmoOnscreen == true)
				{
					// A new crate follows the finger on both axes, with x inverted. Reaching local
					// x between -0.8 and -0.2 and y between 0.2 and 1.0 starts AttachAmmo.
					ammoTransform.localPosition = new Vector3 (ammoTransform.localPosition.x, newAmmoCrateReturnPosition + ammoControlOffset, ammoTransform.localPosition.z);
					ammoTransform.localPosition = new Vector3 (newAmmoCrateReturnPositionX - ammoControlOffsetX, ammoTransform.localPosition.y, ammoTransform.localPosition.z);
					Vector2 ammoCache = new Vector2 (ammoTransform.localPosition.x, ammoTransform.localPosition.y);
					
					if (ammoCache.x < -0.2f && ammoCache.x > -0.8f && ammoCache.y > 0.2f && ammoCache.y < 1.0f && ammoAttached == false && ammoAttaching == false)
					{
						StartCoroutine(AttachAmmo());
					}
				}
			}
        }
    }
	
	// Tutorial Control
	public void TutorialStep (int newStep)
	{
		// Steps 1 to 3 swap the tutorial text and move the overlays; any other value only stores
		// tutorialStep. The text changes even with the tutorial off, but the overlays change only
		// while it is on.
		tutorialStep = newStep;
		
		switch (tutorialStep)
		{
		case 1:
			// Swap font
			tutorialText.guiTexture.texture = tutorialStep1;
			
			// Move arrow
			if (viewNormal == true)
			{
				// Start point, width and destination of the arrow on the normal side.
				TutorialArrow.transform.position = new Vector3 (0.1999107f, 0.5216852f, 1);
				
				float calcScale1 = 0.05875f;
				var newScale = TutorialArrow.transform.localScale;
				newScale.x = calcScale1;
				TutorialArrow.transform.localScale = newScale;
				
				arrowDestination = 0.07654734f;
			}
			else
			{
				// On the other side the arrow starts at the mirrored x and is flipped by a
				// negative x scale.
				TutorialArrow.transform.position = new Vector3 (0.8162246f, 0.5216852f, 1);
				
				float calcScale2 = -0.05875f;
				var newScale2 = TutorialArrow.transform.localScale;
				newScale2.x = calcScale2;
				TutorialArrow.transform.localScale = newScale2;
				arrowDestination = 0.9231821f;
			}
			
			// Animate the arrow move to the trigger
			if (isTutorialOn == true)
			{
				// Fades the arrow in if hidden and starts its easing loop only if none is running.
				if (TutorialArrow.guiTexture.enabled == false)
				{
					StartCoroutine (FadeIn (TutorialArrow));
				}
				
				if (arrowAnimating == false)
				{
					StartCoroutine(AnimateArrow());
				}
				
				// Turn trigger off
				if (TutorialTrigger.guiTexture.enabled == true)
				{
					StartCoroutine (FadeOut (TutorialTrigger));
				}
				
				if (TutorialTrigger2.guiTexture.enabled == true)
				{
					StartCoroutine (FadeOut (TutorialTrigger2));
				}
			}
		break;
		case 2:
			tutorialText.guiTexture.texture = tutorialStep2;
			
			// Fade out the arrow and fade in the trigger
			if (isTutorialOn == true)
			{
				if (TutorialArrow.guiTexture.enabled == true)
				{
					StartCoroutine (FadeOut (TutorialArrow));
				}
				
				if (TutorialTrigger.guiTexture.enabled == false)
				{
					if (viewNormal == true)
					{
						// Only the overlay matching the side being viewed fades in.
						StartCoroutine (FadeIn (TutorialTrigger));
					}
				}
				
				if (TutorialTrigger2.guiTexture.enabled == false)
				{
					if (viewNormal == false)
					{
						StartCoroutine (FadeIn (TutorialTrigger2));
					}
				}
			}
		break;
		
		case 3:
			tutorialText.guiTexture.texture = tutorialStep3;
			
			// Fade out the triggers and the arrow
			if (isTutorialOn == true)
			{
				if (TutorialArrow.guiTexture.enabled == true)
				{
					StartCoroutine (FadeOut (TutorialArrow));
				}
				
				if (TutorialTrigger.guiTexture.enabled == true)
				{
					StartCoroutine (FadeOut (TutorialTrigger));
				}
				
				if (TutorialTrigger2.guiTexture.enabled == true)
				{
					StartCoroutine (FadeOut (TutorialTrigger2));
				}
			}
		break;
		}
	}
	
	public IEnumerator FadeIn (GUITexture fadeIn)
	{
		// Starts fully transparent and raises alpha by 0.025 per frame to 0.5 over 20 frames, then
		// sets 0.5 exactly because the float steps may fall short.
		Color startColor = fadeIn.color;
		startColor.a = 0;
		fadeIn.color = startColor;
		fadeIn.guiTexture.enabled = true;

        for (float i = 0.0f; i < 0.5f; i += 0.025f)
        {
        	float newAlpha = i;
        	Color GUIColor = fadeIn.color;
    		GUIColor.a = newAlpha;
    		fadeIn.color = GUIColor;
	
            yield return null;
        }
        
        // Assure alpha
        float finalAlpha = 0.5f;
        Color GUIColor2 = fadeIn.color;
    	GUIColor2.a = finalAlpha;
    	fadeIn.color = GUIColor2;
	}
	
	public IEnumerator FadeOut (GUITexture fadeOut)
	{
        // Lowers alpha by 0.025 per frame from 0.5, then disables the texture.
        for (float i = 0.5f; i > 0.0f; i -= 0.025f)
        {
        	float newAlpha = i;
        	Color GUIColor3 = fadeOut.color;
    		GUIColor3.a = newAlpha;
    		fadeOut.color = GUIColor3;

            yield return null;
        }

	// Alpha is put back to 0.5 after disabling, so a later direct enable shows the overlay at its
	// usual strength.
	fadeOut.guiTexture.enabled = false;
	
	// Reset alpha
	float finalAlpha3 = 0.5f;
    Color GUIColor5 = fadeOut.color;
	GUIColor5.a = finalAlpha3;
	fadeOut.color = GUIColor5;
	}
	
	void Main ()
	{
		// Looks up the camera control and muzzle animation scripts from their objects and hides
		// the muzzle flash.
		cameraControlScript = mainCamera.GetComponent(typeof(HKGMGCameraControl)) as HKGMGCameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
