/*
 * Drives an interactive rifle model on a touch screen. Each frame it reads presses, holds and
 * releases, hit-tests GUI textures for menu buttons and raycasts named colliders on the gun, and
 * turns them into firing, charging, magazine, grenade-launcher and accessory actions. State lives
 * in public flags such as chambered, ammo, isBusy, isFiring, the menu flags and the tutorial step
 * and group. Short Check methods read these flags and start coroutines that set and clear them
 * around timed waits. Slow motion scales Time.timeScale, and slowMoFactor rescales waits and lerp
 * speeds. A shake detector in FixedUpdate can also fire or top up the magazine.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>
/// A single MonoBehaviour holds the scene references, the input handling, the menus, the tutorial
/// overlay and the firing logic; most other members are coroutines started from Update or from the
/// Check methods it calls on a press.
/// </summary>
[Serializable]
public class HK416Constructor : MonoBehaviour
{
	/// <summary>
	/// Laser and torch beams are parented under this object in Start; its renderer is shown on the
	/// normal side and gunBack on the other, and its Animation component plays the fire, reload,
	/// fire-mode and stock clips.
	/// </summary>
	public GameObject gunBody;

	public GameObject gunBack;

	public GameObject slide;

	/// <summary>
	/// Moved along local x when a shot is fired: first to -1.5, then to -0.87, and back to
	/// ejectionPortResetPosition 0.05 s later; slide release also resets it.
	/// </summary>
	public GameObject ejectionPort;

	public GameObject barrel;

	/// <summary>
	/// Each part with an OS twin is shown only on one side: the plain object when viewNormal is
	/// true and the OS one when it is false; ToggleOtherSide and the accessory toggles pick which
	/// of the pair to enable.
	/// </summary>
	public GameObject barrelOS;

	public GameObject barrelLong;

	public GameObject barrelLongOS;

	public GameObject laser;

	public GameObject laserBeam;

	public GameObject torch;

	public GameObject torchBeam;

	public GameObject explosion;

	public GameObject flash;

	public GameObject newMuzzleFlash;

	public GameObject magazine;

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

	public GameObject stock02;

	public GameObject stock01OS;

	public GameObject stock02OS;

	public GameObject grenade;

	public GameObject grenadeReverse;

	public GameObject grenadeSlide;

	public GameObject grenadeSlideOS;

	public GameObject grenadeOuterBarrel;

	public GameObject grenadeOuterBarrelOS;

	public GameObject grenadeOuterBarrel2;

	public GameObject grenadeOuterBarrel2OS;

	public GameObject grenadeLauncher;

	public GameObject grenadeLauncherOtherSide;

	public GameObject magazineBullet;

	public GameObject laserColl;

	public GameObject torchColl;

	/// <summary>
	/// Active only while zoomed in; Zoom enables it on the way in and disables it on the way out.
	/// </summary>
	public GameObject fireModeCollider;

	public GameObject grenadeSlideControlCollider;

	public Transform GrenadeSlideTransform;

	public GameObject magazineCollider;

	/// <summary>
	/// Widened to 0.3 by 0.3 by 0.05 when a magazine drag starts and set back to 0.09 by 0.12 by
	/// 0.05 on release.
	/// </summary>
	public BoxCollider magazineBoxCollider;

	/// <summary>
	/// Deactivated while the magazine is being dragged and during a side switch, and reactivated on
	/// release or when the switch finishes.
	/// </summary>
	public GameObject otherColliders;

	public GameObject slideColliderControl;

	public Camera mainCamera;

	/// <summary>
	/// Screen position of the latest press; every GUI HitTest in the Check methods tests against
	/// it, so those methods are only meaningful right after a press.
	/// </summary>
	private Vector3 fingerPos;

	/// <summary>
	/// False until the first mouse-button release; until then presses, holds and the back and menu
	/// keys are ignored, and that first release only sets this flag.
	/// </summary>
	public bool firstTouch;

	public bool backToSettings;

	/// <summary>
	/// True while the accessories panel shows the three rail choices, false once a rail is picked
	/// and its item buttons are shown; Update uses it to pick which Check methods run.
	/// </summary>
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

	public GUITexture GUIControlGrenadeReload;

	public GUITexture GUIControlTutorial556;

	public GUITexture GUIControlTutorialGrenade;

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

	public GUITexture modelGUI;

	public Texture2D assaultTexture;

	public Texture2D reconTexture;

	public GUITexture scopeAttachedGUI;

	public Texture2D scopeAttachedTexture;

	public Texture2D scopeDetachedTexture;

	public GUITexture holographicAttachedGUI;

	public Texture2D holographicAttachedTexture;

	public Texture2D holographicDetachedTexture;

	public GUITexture reflexAttachedGUI;

	public Texture2D reflexAttachedTexture;

	public Texture2D reflexDetachedTexture;

	public GUITexture gripAttachedGUI;

	public Texture2D gripAttachedTexture;

	public Texture2D gripDetachedTexture;

	public GUITexture grenadeAttachedGUI;

	public Texture2D grenadeAttachedTexture;

	public Texture2D grenadeDetachedTexture;

	public GUITexture torchAttachedGUI;

	public Texture2D torchAttachedTexture;

	public Texture2D torchDetachedTexture;

	public GUITexture infraredAttachedGUI;

	public Texture2D infraredAttachedTexture;

	public Texture2D infraredDetachedTexture;

	public GUITexture midAccessoriesGUI;

	public Texture2D infraredTexture;

	public Texture2D torchTexture;

	public Texture2D infraredAndTorchTexture;

	public GUITexture lowerAccessoriesGUI;

	public Texture2D grenadeTexture;

	public Texture2D gripTexture;

	public GUITexture upperAccessoriesGUI;

	public Texture2D scopeTexture;

	public Texture2D holographicTexture;

	public Texture2D nothingTexture;

	public Texture2D reflexTexture;

	public GUITexture stockAttachedGUI;

	public Texture2D stockExtendTexture;

	public Texture2D stockFixedTexture;

	public GUITexture knifeAttachedGUI;

	public GUITexture switchIndicator;

	public Texture2D switchAuto;

	public Texture2D switchSemi;

	public Texture2D switchSafe;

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

	public GUITexture grenadeButtonGUI;

	public GUITexture TutorialArrow;

	public GUITexture tutorialGrenade;

	public GUITexture TutorialTrigger;

	/// <summary>
	/// Position within the current tutorialGroup, 1 to 4; in group 1 step 1 follows an unchambered
	/// loaded gun, 2 a pulled slide, 3 a chambered round and 4 an empty magazine, and in group 2
	/// the steps follow the grenade slide and load.
	/// </summary>
	public int tutorialStep = 1;

	/// <summary>
	/// 1 selects the rifle tutorial texts and 2 the grenade texts; FlashHelp and the grenade
	/// handlers branch on it.
	/// </summary>
	public int tutorialGroup = 1;

	public bool isTutorialOn;

	public bool arrowAnimating;

	public bool arrow2Animating;

	/// <summary>
	/// Viewport x that AnimateArrow eases the tutorial arrow toward; callers set it together with
	/// the arrow's start x and its mirrored x scale.
	/// </summary>
	public float arrowDestination;

	public bool firstBulletFired;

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

	public AudioClip grenadeSlideOpenSound;

	public AudioClip grenadeSlideCloseSound;

	public AudioClip grenadeLoadSound;

	public AudioClip grenadeFireSound;

	public AudioClip grenadeExplodeSound;

	public AudioClip laserBeamOnSound;

	public AudioClip laserBeamOffSound;

	public AudioClip stockSlideSound;

	public AudioClip torchOnSound;

	public AudioClip torchOffSound;

	/// <summary>
	/// Set by a press on the fire button or trigger collider and cleared on every release;
	/// CheckAutoFire stops when it is false, and shake firing is blocked while it is true.
	/// </summary>
	public bool triggerHeldDown;

	/// <summary>
	/// True for 0.11 s after each release (0.045 s of game time in slow motion); a press inside
	/// that window keeps the previous currentTapReference.
	/// </summary>
	public bool autoFireHold;

	public bool isSettingsMenu;

	public bool isAccessoriesMenu;

	public bool isSwiping;

	/// <summary>
	/// Short lock set by triggerHold for 0.2 s or SlowTriggerHold for 0.08 s; while set,
	/// fire-button and shake shots, Reload and all of CheckColliders are skipped.
	/// </summary>
	public bool isFiring;

	/// <summary>
	/// Set for the length of Reload and for one frame by ToggleSettings; FireFromButton returns
	/// early and CheckSettings will not open the menu while it is set.
	/// </summary>
	public bool isBusy;

	public bool userSliding;

	public bool triggerSliding;

	/// <summary>
	/// Set when the slide is released with ammo above 0 and cleared when a shot is taken with ammo
	/// already 0; without it firing only plays the empty click.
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

	public bool grenadeOnScreen = true;

	public bool canChangeTutorial = true;

	public bool zooming;

	public bool zoomedIn;

	public bool zoomedOut;

	public bool manualExplosionReturn;

	public bool holographicAttached;

	public bool reflexAttached;

	public bool assaultMode = true;

	public bool reconMode;

	public bool sniperMode;

	public bool isSlowMo;

	public bool slideOffsetCalc;

	public bool triggerOffsetCalc;

	/// <summary>
	/// Latched when the slide is dragged past -0.22, so the pull-back sound, the tutorial change
	/// and the ejection of a chambered round happen once per pull; the release reads it to decide
	/// whether to chamber, then clears it.
	/// </summary>
	public bool hammerSoundHasTriggered;

	/// <summary>
	/// When set, the reload button and a shake run Bump instead of a full reload, and a shot with
	/// unlimited ammo unchambers the gun.
	/// </summary>
	public bool needsBump;

	/// <summary>
	/// Picks the BumpToplock clip over Bump; cleared with topLockOffset on slide release.
	/// </summary>
	public bool topLock;

	public bool GrenadeSlideOffsetCalc;

	public bool grenadeAttached;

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

	public bool scopeAttached;

	public bool laserAttached;

	public bool infraredAttached;

	public bool torchAttached;

	public bool silencerAttached;

	public bool gripAttached;

	public bool nothingAttached = true;

	public bool laserBeamOn;

	public bool torchOn;

	public bool rearSightUp = true;

	public bool frontSightUp = true;

	public bool viewNormal = true;

	/// <summary>
	/// Camera z offset from originalCameraPosition: 0 on the normal side, 3.4 on the other side and
	/// 1.72 during the switch between them.
	/// </summary>
	public float viewDifferentOffset;

	/// <summary>
	/// Camera y offset added to the lerp target in Update: 0.175 during a side switch and 0
	/// otherwise.
	/// </summary>
	public float viewHeightJumpOffset;

	/// <summary>
	/// Rounds left in the magazine, 0 to 30; UpdateClip maps it to an indicator texture.
	/// </summary>
	public int ammo = 30;

	public int zoomDirection;

	public int zoomPivot;

	public int triggerTapReference;

	public int currentTapReference;

	/// <summary>
	/// 0, 1 or 2, advanced in that cycle by ToggleFireMode with the Auto, Semi and Safety clips; 2
	/// blocks firing and 0 keeps firing while the trigger is held.
	/// </summary>
	public int fireMode;

	/// <summary>
	/// One-based index into shell1 and following; after each ejection it becomes (n % 8) + 1, so it
	/// cycles 1 through 8, and EjectBullet advances the same counter.
	/// </summary>
	public int ejectShellReference = 1;

	public int ejectBulletReference = 1;

	/// <summary>
	/// World x where the finger first touched the slide collider in the current drag;
	/// slideOffsetCalc guards it so it is taken only once per drag.
	/// </summary>
	public float slideOffset;

	public float slideCalc;

	/// <summary>
	/// Rest x of the slide recorded by cacheReturnPosition; it is 0 until that coroutine runs and
	/// is the upper bound for slide dragging.
	/// </summary>
	public float slideReturnPosition;

	public float ejectionReturnPosition;

	public float frontSightReset;

	public float frontSightResetOS;

	public float GrenadeSlideOffset;

	public float GrenadeSlideCalc;

	public float GrenadeSlideReturnPosition;

	/// <summary>
	/// Grenade slide x when the last drag ended; the next drag starts from it, so the slide can
	/// stay partly open between touches.
	/// </summary>
	public float GrenadeSlideCurrentPosition;

	public float triggerOffset;

	public float triggerCalc;

	public float triggerReturnPosition;

	/// <summary>
	/// 1 normally and 0.25 in slow motion, matching Time.timeScale; multiplying a WaitForSeconds by
	/// it keeps the wait the same in real time, and dividing a lerp rate by it does the same for
	/// speed.
	/// </summary>
	public float slowMoFactor;

	public float inputAcceleration;

	/// <summary>
	/// Low-pass filtered accelerometer x; FixedUpdate compares the raw reading against it to
	/// measure a shake.
	/// </summary>
	public float myAccelerometer1;

	public float myAccelerometer2;

	public float myAccelerometer3;

	/// <summary>
	/// Time.time of the last detected shake; another shake is accepted only after 0.5 s more.
	/// </summary>
	public float lastTime;

	public float topLockOffset;

	/// <summary>
	/// Delay between shell sprite frames: 0.016 at normal speed and 0.01 in slow motion, and 0
	/// until SlowMo first runs, which makes each wait last about one frame.
	/// </summary>
	public float animationFrameTime;

	/// <summary>
	/// Camera x offset used by Update: 4.5 while following a grenade, 0.035 with the long barrel
	/// and 0 otherwise.
	/// </summary>
	public float grenadeFollowOffset;

	/// <summary>
	/// Camera lerp rate in Update: 25 normally and 2.5 while following a grenade, so that pan is
	/// slower.
	/// </summary>
	public float smoothing = 25;

	/// <summary>
	/// Captured in Start; every camera target in Update, ReturnCamera and Zoom is an offset from
	/// it.
	/// </summary>
	public Vector3 originalCameraPosition;

	/// <summary>
	/// True from the first magazine hit until release; while true SlideTouch keeps moving the
	/// magazine whenever the ray hits any collider, not only MagazineControl.
	/// </summary>
	public bool ammoControlTouched;

	public float ammoControlOriginalPosition;

	public float ammoControlCurrentPosition;

	public bool ammoAttached = true;

	/// <summary>
	/// Vertical drag distance times 10; negative values pull the magazine down, and below -0.25 it
	/// comes off.
	/// </summary>
	public float ammoControlOffset;

	public float ammoControlAdjustedOffset;

	/// <summary>
	/// Rest local y of the attached magazine, from cacheReturnPosition; drags and releases are
	/// measured from it.
	/// </summary>
	public float ammoCrateReturnPosition;

	/// <summary>
	/// True while the removed magazine is still falling; Update clears it when the magazine drops
	/// below -7.
	/// </summary>
	public bool ammoOnscreen = true;

	/// <summary>
	/// True while a replacement magazine is waiting to be dragged into the gun.
	/// </summary>
	public bool newAmmoOnScreen;

	public Transform ammoTransform;

	/// <summary>
	/// Extra drop per frame for a falling magazine; it grows by 0.015 each frame and resets when
	/// the fall ends.
	/// </summary>
	public float ammoAcceleration;

	public bool ammoNeedsGuiding;

	/// <summary>
	/// Local position the replacement magazine is dragged from, set in cacheReturnPosition.
	/// </summary>
	public Vector3 newAmmoReturnPosition;

	public float ammoControlOriginalPositionX;

	public float ammoControlCurrentPositionX;

	public float ammoControlOffsetX;

	/// <summary>
	/// The replacement magazine starts falling only after it has been touched once and released.
	/// </summary>
	public bool newAmmoTouchedOnce;

	public bool gettingAmmo;

	public HK416CameraControl cameraControlScript;

	public AnimatedTextureUV newMuzzleAnimationScript;

	public float speed = 5f;

	public Vector3 swipeVector = Vector3.zero;

	public float deceleration = 0.8f;

	/// <summary>
	/// Pooled shell objects reused in turn by EjectShell, selected by ejectShellReference.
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
	/// Pooled live rounds used by EjectBullet, selected by the same counter as the shells.
	/// </summary>
	public GameObject bullet1;

	public GameObject bullet2;

	public GameObject bullet3;

	public GameObject bullet4;

	public GameObject bullet5;

	public GameObject bullet6;

	public GameObject bullet7;

	public GameObject bullet8;

	/// <summary>
	/// Copied from the camera control's touch pad each Update; while true a held press does not run
	/// SlideTouch.
	/// </summary>
	public bool touchPadInUse;

	public bool touchPadHidden = true;

	public float ejectionPortResetPosition;

	/// <summary>
	/// 0 removes all top-rail optics, 1 selects the reflex, 2 the holographic and 3 the scope;
	/// CheckUpperRail sets it and ToggleUpperRail reads it.
	/// </summary>
	private int upperRail;

	private object railVar;

	/// <summary>
	/// 0 while barrel is shown with assaultMode, 1 while barrelLong is shown with reconMode.
	/// </summary>
	private int barrelVar;

	private int midRailVar;

	/// <summary>
	/// 0 shows stock01 and 1 shows stock02; ToggleOtherSide also uses it to pick the visible stock.
	/// </summary>
	private int stockMode;

	public float cheekFrontPos;

	public float cheekFrontPosOS;

	private object cheekHorizontalSliding;

	private object cheekVerticalSliding;

	private object cheekSliding;

	public bool cheekUp;

	public bool cheekDown;

	public bool cheekLeft;

	public bool cheekRight;
	
	public object mainCameraResetPosition;

	public bool torchBeamActive;

	public bool laserBeamActive;

	public bool stockOut;

	/// <summary>
	/// Gunshot sources used round robin, so a new shot restarts only the source used longest ago
	/// while the others keep playing.
	/// </summary>
	public AudioSource[] soundMaker;

	public AudioSource[] shellSoundMaker;

	private int soundEmitter;

	private int shellSoundEmitter;

	/// <summary>
	/// Boxed integer: 0 selects the grip, 1 the grenade launcher and 2 neither; ToggleLowerRail
	/// compares it with RuntimeServices.EqualityOperator.
	/// </summary>
	private object lowerRailVar;

	/// <summary>
	/// Budget for dirt particles: Reload resets it to 30 and each ParticleEmit emits a sixth of it
	/// and takes one away.
	/// </summary>
	public int dirtLeft = 30;

	public object particlesToEmit;

	public ParticleEmitter dirtParticles;

	/// <summary>
	/// On pause it tells the analytics session that a resume within 120000 ms (two minutes)
	/// continues it, then ends the session; on resume it starts a session again.
	/// </summary>
	public virtual void OnApplicationPause(bool paused)
	{
		bool pausedState = true;
		if (paused == pausedState)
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
	/// Sets the starting state once: landscape orientation, camera origin, beam parenting, full
	/// magazine, settings panel hidden and the thumbstick direction from stored preferences.
	/// </summary>
	public virtual void Start()
	{
		FlurryAndroid.onPageView();
		FlurryAndroid.logEvent("Launched Gun - HK416", false);
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		originalCameraPosition = mainCamera.transform.position;
		laserBeam.transform.parent = gunBody.transform;
		torchBeam.transform.parent = gunBody.transform;
		slowMoGUI.texture = fastMo2DTexture;
		ammo = 30;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// Rest positions are read 0.2 s later; until then slideReturnPosition and the other cached
		// values are still 0.
		StartCoroutine_Auto(cacheReturnPosition());
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		// PlayerPrefs.GetFloat returns 0 for a missing key, so only a stored -1 selects inverted
		// control.
		float thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		if (thumbstickDirection == -1f)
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
		// Time.timeScale carries over between scene loads, so it is reset here along with
		// slowMoFactor.
		Time.timeScale = 1;
		slowMoFactor = 1;
	}

	/// <summary>
	/// After 0.2 s of game time records the slide, ejection port, grenade slide, camera and
	/// magazine rest positions, and parents the magazine collider under the magazine so the
	/// collider follows it while dragged.
	/// </summary>
	public virtual IEnumerator cacheReturnPosition()
	{
		yield return new WaitForSeconds(0.2f);
		slideReturnPosition = slide.transform.position.x;
		ejectionPortResetPosition = ejectionPort.transform.localPosition.x;
		GrenadeSlideReturnPosition = grenadeSlide.transform.position.x;
		// Stored boxed in an object field.
		mainCameraResetPosition = mainCamera.transform.position.x;
		ammoTransform = magazine.transform;
		magazineCollider.transform.parent = ammoTransform;
		ammoCrateReturnPosition = ammoTransform.localPosition.y;
		newAmmoReturnPosition = new Vector3(-0.545f, -1.156f, -0.08f);
	}

	/// <summary>
	/// Detects a shake by low-pass filtering the accelerometer with weights 0.1 and 0.9 and
	/// measuring how far the raw reading is from that average. Example: average x 0 and raw x
	/// jumping to 2.5 gives an average of 0.25 and a delta of 2.25; with no y or z change that
	/// exceeds 2.2 and counts as a shake.
	/// </summary>
	public virtual void FixedUpdate()
	{
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		float shakeMagnitude = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
		// Needs a magnitude of at least 2.2 and more than 0.5 s since the previous shake; lastTime
		// is updated even when no shot is fired.
		if (!(shakeMagnitude < 2.2f) && !(Time.time <= lastTime + 0.5f))
		{
			// A shake fires only when no other firing or reload is in progress; FireFromButton
			// plays the empty click when nothing is chambered.
			if (!needsBump && !isFiring && !isBusy && !triggerHeldDown)
			{
				FireFromButton();
			}
			if (needsBump)
			{
				needsBump = false;
				StartCoroutine_Auto(Bump());
			}
			lastTime = Time.time;
		}
	}

	/// <summary>
	/// Runs the per-frame work in order: eases the camera, handles the back and menu keys, drops a
	/// removed magazine, latches a pulled slide, dispatches a press to the Check methods for the
	/// current menu, handles a release, and runs SlideTouch while a press is held.
	/// </summary>
	public virtual void Update()
	{
		// Constant true that userSliding is compared against.
		bool expectedSliding = true;
		touchPadInUse = cameraControlScript.moveTouchPad.touchPadInUse;
		touchPadHidden = cameraControlScript.moveTouchPad.touchPadHidden;
		// When not zoomed the camera eases toward the origin plus (grenadeFollowOffset,
		// viewHeightJumpOffset, viewDifferentOffset); while silenced or in reconMode and not
		// following a grenade the rate is 25 divided by slowMoFactor instead of smoothing.
		if (!zoomedIn)
		{
			if (!silenced && !reconMode)
			{
				if (mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset, 0f, viewDifferentOffset))
				{
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * smoothing);
				}
			}
			else if (!followingGrenade)
			{
				if (mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset, 0f, viewDifferentOffset))
				{
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				}
			}
			else if (mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset, 0f, viewDifferentOffset))
			{
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * smoothing);
			}
		}
		else if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
		{
			float z = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
			Vector3 position = cameraTransform.position;
			position.z = z;
			cameraTransform.position = position;
		}
		// The back key stores the next scene name in PlayerPrefs and loads the Loading scene,
		// after resetting the time scale.
		if (Input.GetKeyUp(KeyCode.Escape) && firstTouch)
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		if (Input.GetKeyUp(KeyCode.Menu) && firstTouch)
		{
			audio.PlayOneShot(menuSound1);
			StartCoroutine_Auto(ToggleSettings());
		}
		// A removed magazine falls each untouched frame by 0.05 plus ammoAcceleration: 0.05, then
		// 0.065, then 0.08 and so on; below local y -7 it is gone and GetNewAmmo brings a
		// replacement.
		if (!ammoAttached && ammoOnscreen)
		{
			if (!ammoControlTouched)
			{
				float y = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
				Vector3 magazinePosition = ammoTransform.localPosition;
				magazinePosition.y = y;
				ammoTransform.localPosition = magazinePosition;
				ammoAcceleration += 0.015f;
			}
			if (!(ammoTransform.localPosition.y >= -7))
			{
				ammoOnscreen = false;
				StartCoroutine_Auto(GetNewAmmo());
				ammoAcceleration = 0;
			}
		}
		// A replacement that was touched and let go falls the same way and, once below -7, is
		// replaced again.
		if (newAmmoOnScreen && !ammoAttached)
		{
			if (!ammoControlTouched && newAmmoTouchedOnce)
			{
				float y = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
				Vector3 magazinePosition = ammoTransform.localPosition;
				magazinePosition.y = y;
				ammoTransform.localPosition = magazinePosition;
				ammoAcceleration += 0.015f;
			}
			if (!(ammoTransform.localPosition.y >= -7))
			{
				newAmmoOnScreen = false;
				StartCoroutine_Auto(GetNewAmmo());
				ammoAcceleration = 0;
				newAmmoTouchedOnce = false;
			}
		}
		// When the dragged slide goes past -0.22 it is pinned there and the one-time pull-back
		// actions run.
		if (userSliding == expectedSliding && !(slideCalc >= -0.22f) && !hammerSoundHasTriggered)
		{
			Vector3 slidePosition = slide.transform.position;
			slidePosition.x = -0.22f;
			slide.transform.position = slidePosition;
			audio.PlayOneShot(pullBack);
			hammerSoundHasTriggered = true;
			if (tutorialGroup == 1)
			{
				// With rounds left the tutorial moves to step 2; with an empty magazine it moves
				// to step 4.
				if (ammo > 0)
				{
					tutorialStep = 2;
					tutorialText.texture = tutorialStep2;
					TutorialArrow.enabled = false;
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.5f;
					TutorialArrow.transform.position = arrowPosition;
				}
				else
				{
					tutorialStep = 4;
					tutorialText.texture = tutorialStep4;
					TutorialArrow.enabled = false;
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.5f;
					TutorialArrow.transform.position = arrowPosition;
				}
			}
			// Pulling the slide with a round chambered throws that round out as a live bullet;
			// chambered stays true and the release decides again from ammo.
			if (chambered && !isFiring)
			{
				StartCoroutine_Auto(EjectBullet());
			}
		}
		// A press records its position, then runs a different set of Check methods depending on
		// whether the main view, the settings panel, the rail chooser or a rail's item list is
		// showing.
		if (Input.GetMouseButtonDown(0) && firstTouch)
		{
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			if (!isSettingsMenu)
			{
				CheckTutorial();
				CheckModel();
				CheckOtherSide();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				// Started as a coroutine because some collider actions wait before finishing.
				StartCoroutine_Auto(CheckColliders());
				if (isTutorialOn)
				{
					CheckTutorial556();
				}
			}
			else if (isAccessoriesMenu)
			{
				if (isRailMenu)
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
					if (botRailActive)
					{
						CheckLowerRail();
					}
					if (midRailActive)
					{
						CheckTorch();
						CheckInfrared();
						CheckStockMode();
					}
					if (topRailActive)
					{
						CheckUpperRail();
					}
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
		// Each release ends any auto-fire chain by bumping triggerTapReference, opens the short
		// autoFireHold window and resets the fire button texture.
		if (Input.GetMouseButtonUp(0))
		{
			if (firstTouch)
			{
				triggerTapReference++;
				triggerHeldDown = false;
				StartCoroutine_Auto(AutoFireHold());
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				GUIFireButton.texture = fireButtonInactiveGUI;
				if (!isSettingsMenu)
				{
					if (userSliding == expectedSliding)
					{
						// Release volume comes from how far back the slide is. Example: slideCalc
						// -0.19 gives 0.06 after the clamp to 0..0.08, so the volume is 0.75 and
						// the let-go sound plays; 0.25 or less plays nothing here.
						float volume = -slideCalc - 0.13f;
						volume = Mathf.Clamp(volume, 0f, 0.08f);
						volume /= 0.08f;
						userSliding = false;
						if (!(volume <= 0.25f))
						{
							audio.PlayOneShot(letGo, volume);
						}
						topLock = false;
						topLockOffset = 0;
						// Only a pull that passed -0.22 chambers a round, taking it from the
						// magazine; with an empty magazine the gun stays unchambered.
						if (hammerSoundHasTriggered)
						{
							if (ammo == 0)
							{
								chambered = false;
							}
							if (ammo > 0)
							{
								chambered = true;
								ammo--;
								UpdateClip();
								if (tutorialGroup == 1)
								{
									tutorialStep = 3;
									firstBulletFired = false;
									tutorialText.texture = tutorialStep3;
									TutorialArrow.enabled = false;
									Vector3 arrowPosition = TutorialArrow.transform.position;
									arrowPosition.x = 0.5f;
									TutorialArrow.transform.position = arrowPosition;
									if (viewNormal)
									{
										TutorialTrigger.transform.position = new Vector3(0.407f, 0.499f, -1f);
									}
									else
									{
										TutorialTrigger.transform.position = new Vector3(0.593f, 0.499f, -1f);
									}
									if (isTutorialOn && !TutorialTrigger.enabled)
									{
										StartCoroutine_Auto(FadeIn(TutorialTrigger));
									}
								}
							}
						}
						hammerSoundHasTriggered = false;
						audio.PlayOneShot(letGo);
						Vector3 slidePosition = slide.transform.position;
						slidePosition.x = slideReturnPosition;
						slide.transform.position = slidePosition;
						Vector3 portPosition = ejectionPort.transform.localPosition;
						portPosition.x = ejectionPortResetPosition;
						ejectionPort.transform.localPosition = portPosition;
					}
					// Ends every drag: slide, trigger and grenade-slide offsets are recomputed on
					// the next touch, and the grenade slide keeps its current x.
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					GrenadeSlideOffsetCalc = false;
					GrenadeSlideCurrentPosition = grenadeSlide.transform.position.x;
					slideOffsetCalc = false;
					stockTouched = false;
					otherColliders.SetActiveRecursively(true);
					magazineCollider.active = true;
					// A magazine that was dragged but not pulled off snaps back to its rest
					// height.
					if (ammoControlTouched)
					{
						if (ammoAttached)
						{
							Vector3 magazinePosition = ammoTransform.localPosition;
							magazinePosition.y = ammoCrateReturnPosition;
							ammoTransform.localPosition = magazinePosition;
						}
						magazineBoxCollider.size = new Vector3(0.09f, 0.12f, 0.05f);
					}
					ammoControlTouched = false;
				}
			}
			else
			{
				// The first release only arms input; see firstTouch.
				firstTouch = true;
			}
		}
		// While held, SlideTouch runs every frame unless the settings panel or the movement touch
		// pad is in use.
		if (Input.GetMouseButton(0) && firstTouch)
		{
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
			if (!isSettingsMenu && !touchPadInUse)
			{
				StartCoroutine_Auto(SlideTouch());
			}
		}
	}

	/// <summary>
	/// Starts a zoom unless one is already running, and calls SetNavigate(false) on the camera
	/// control as the other button handlers do.
	/// </summary>
	public virtual void CheckZoom()
	{
		if (GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming)
		{
			StartCoroutine_Auto(Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}

	public virtual void CheckBackToGunSelection()
	{
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}

	/// <summary>
	/// Steps the field of view over about 0.016 s of real time per step, scaled by slowMoFactor.
	/// Zooming out sets 9 through 17, then 18.25; zooming in sets 18.2 down to 10.2, then 9.175.
	/// zooming blocks a second run until it ends.
	/// </summary>
	public virtual IEnumerator Zoom()
	{
		if (zoomedIn)
		{
			zooming = true;
			zoomedIn = false;
			fireModeCollider.active = false;
			cameraControlScript.zoomedIn = false;
			if (!silenced && !knifeActive && !sniperMode)
			{
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
			}
			else
			{
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
			}
			GUIZoomButton.texture = zoomButtonInactiveGUI;
			float i2 = 9f;
			while (i2 < 18f)
			{
				mainCamera.fieldOfView = i2;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				i2 += 1f;
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
			yield break;
		}
		// Entering zoom turns the tutorial off if it is on.
		fireModeCollider.active = true;
		if (isTutorialOn)
		{
			ToggleTutorialObjects();
		}
		zooming = true;
		zoomedIn = true;
		cameraControlScript.zoomedIn = true;
		cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
		GUIZoomButton.texture = zoomButtonActiveGUI;
		float i = 18.2f;
		while (i > 10f)
		{
			mainCamera.fieldOfView = i;
			yield return new WaitForSeconds(0.016f * slowMoFactor);
			i -= 1f;
		}
		mainCamera.fieldOfView = 9.175f;
		zooming = false;
	}

	public virtual void CheckSlowMo()
	{
		if (slowMoGUI.guiTexture.HitTest(fingerPos))
		{
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Toggles slow motion. Turning it on sets Time.timeScale and slowMoFactor to 0.25, lowers the
	/// audio pitch to 0.75 and shortens the shell frame time; turning it off restores 1, 1 and
	/// 0.016. The muzzle flash and touch pad each get their own flag or factor.
	/// </summary>
	public virtual void SlowMo()
	{
		if (isSlowMo)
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
			return;
		}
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

	public virtual void CheckLimitedAmmo()
	{
		if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos))
		{
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Toggles unlimited ammo; turning it on also refills to 30 and refreshes the indicator, while
	/// turning it off leaves the count as it is.
	/// </summary>
	public virtual void LimitAmmo()
	{
		if (unlimitedAmmo)
		{
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.texture = limitedAmmoTexture;
			return;
		}
		audio.PlayOneShot(menuSound2);
		unlimitedAmmo = true;
		unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
		ammo = 30;
		UpdateClip();
	}

	public virtual void CheckThumbstick()
	{
		if (thumbstickControlGUI.guiTexture.HitTest(fingerPos))
		{
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Flips the thumbstick direction, stores it in PlayerPrefs so Start picks it up next time, and
	/// updates the camera control and the button texture.
	/// </summary>
	public virtual void SetThumbstick()
	{
		if (regularThumbstick)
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

	public virtual void CheckAccessories()
	{
		if (GUIControlAccessoriesTab.guiTexture.HitTest(fingerPos))
		{
			ChooseAccessories();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Switches the settings panel to the accessories panel and shows the rail chooser.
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
		railOptions.enabled = true;
		isRailMenu = true;
	}

	/// <summary>
	/// The back button is ignored when the same press also hits the torch button, so one tap does
	/// not do both.
	/// </summary>
	public virtual void CheckAccessoriesBack()
	{
		if (accessoriesBackButton.guiTexture.HitTest(fingerPos) && !torchAttachedGUI.guiTexture.HitTest(fingerPos))
		{
			isRailMenu = true;
			railOptions.enabled = true;
			scopeAttachedGUI.enabled = false;
			grenadeAttachedGUI.enabled = false;
			gripAttachedGUI.enabled = false;
			holographicAttachedGUI.enabled = false;
			reflexAttachedGUI.enabled = false;
			stockAttachedGUI.enabled = false;
			torchAttachedGUI.enabled = false;
			infraredAttachedGUI.enabled = false;
			topRailActive = false;
			midRailActive = false;
			botRailActive = false;
			accessoriesBackButton.enabled = false;
		}
	}

	public virtual void CheckTopRail()
	{
		if (GUIControlAccTopRail.guiTexture.HitTest(fingerPos))
		{
			AccessoriesTopRail();
		}
	}

	/// <summary>
	/// Each of these three methods hides the rail chooser and shows the item buttons for one rail,
	/// flagging that rail so Update runs its Check methods.
	/// </summary>
	public virtual void AccessoriesTopRail()
	{
		isRailMenu = false;
		railOptions.enabled = false;
		accessoriesBackButton.enabled = true;
		scopeAttachedGUI.enabled = true;
		reflexAttachedGUI.enabled = true;
		holographicAttachedGUI.enabled = true;
		topRailActive = true;
	}

	public virtual void CheckMidRail()
	{
		if (GUIControlAccMidRail.guiTexture.HitTest(fingerPos))
		{
			AccessoriesMidRail();
		}
	}

	public virtual void AccessoriesMidRail()
	{
		isRailMenu = false;
		accessoriesBackButton.enabled = true;
		railOptions.enabled = false;
		torchAttachedGUI.enabled = true;
		infraredAttachedGUI.enabled = true;
		stockAttachedGUI.enabled = true;
		midRailActive = true;
	}

	public virtual void CheckBotRail()
	{
		if (GUIControlAccBotRail.guiTexture.HitTest(fingerPos))
		{
			AccessoriesBotRail();
		}
	}

	public virtual void AccessoriesBotRail()
	{
		isRailMenu = false;
		accessoriesBackButton.enabled = true;
		railOptions.enabled = false;
		grenadeAttachedGUI.enabled = true;
		gripAttachedGUI.enabled = true;
		botRailActive = true;
	}

	/// <summary>
	/// Tapping an item that is not attached selects it; tapping the one already attached sets 0 and
	/// removes all top-rail optics.
	/// </summary>
	public virtual void CheckUpperRail()
	{
		if (scopeAttachedGUI.guiTexture.HitTest(fingerPos))
		{
			if (!scopeAttached)
			{
				upperRail = 3;
			}
			else
			{
				upperRail = 0;
			}
			ToggleUpperRail();
		}
		if (holographicAttachedGUI.guiTexture.HitTest(fingerPos))
		{
			if (!holographicAttached)
			{
				upperRail = 2;
			}
			else
			{
				upperRail = 0;
			}
			ToggleUpperRail();
		}
		if (reflexAttachedGUI.guiTexture.HitTest(fingerPos))
		{
			if (!reflexAttached)
			{
				upperRail = 1;
			}
			else
			{
				upperRail = 0;
			}
			ToggleUpperRail();
		}
	}

	/// <summary>
	/// Applies upperRail: at most one optic is marked attached, and iron sights are shown only when
	/// none is. Only the plain or OS model matching viewNormal is enabled, and the three button
	/// textures are updated to match.
	/// </summary>
	public virtual void ToggleUpperRail()
	{
		int rail = upperRail;
		if (rail == 0)
		{
			nothingAttached = true;
			scopeAttached = false;
			scope.renderer.enabled = false;
			scopeOS.renderer.enabled = false;
			reflexAttached = false;
			reflex.renderer.enabled = false;
			reflexOS.renderer.enabled = false;
			holographicAttached = false;
			holographic.renderer.enabled = false;
			holographicOS.renderer.enabled = false;
			if (viewNormal)
			{
				sightFront.renderer.enabled = true;
				sightBack.renderer.enabled = true;
			}
			else
			{
				sightFrontOS.renderer.enabled = true;
				sightBackOS.renderer.enabled = true;
			}
			audio.PlayOneShot(menuSound2);
			scopeAttachedGUI.texture = scopeDetachedTexture;
			reflexAttachedGUI.texture = reflexDetachedTexture;
			holographicAttachedGUI.texture = holographicDetachedTexture;
			return;
		}
		if (rail == 1)
		{
			reflexAttached = true;
			nothingAttached = false;
			sightFront.renderer.enabled = false;
			sightFrontOS.renderer.enabled = false;
			sightBack.renderer.enabled = false;
			sightBackOS.renderer.enabled = false;
			scopeAttached = false;
			scope.renderer.enabled = false;
			scopeOS.renderer.enabled = false;
			nothingAttached = false;
			sightFront.renderer.enabled = false;
			sightFrontOS.renderer.enabled = false;
			sightBack.renderer.enabled = false;
			sightBackOS.renderer.enabled = false;
			holographicAttached = false;
			holographic.renderer.enabled = false;
			holographicOS.renderer.enabled = false;
			if (viewNormal)
			{
				reflex.renderer.enabled = true;
			}
			else
			{
				reflexOS.renderer.enabled = true;
			}
			audio.PlayOneShot(menuSound2);
			scopeAttachedGUI.texture = scopeDetachedTexture;
			reflexAttachedGUI.texture = reflexAttachedTexture;
			holographicAttachedGUI.texture = holographicDetachedTexture;
			return;
		}
		if (rail == 2)
		{
			holographicAttached = true;
			reflexAttached = false;
			reflex.renderer.enabled = false;
			reflexOS.renderer.enabled = false;
			scopeAttached = false;
			scope.renderer.enabled = false;
			scopeOS.renderer.enabled = false;
			nothingAttached = false;
			sightFront.renderer.enabled = false;
			sightFrontOS.renderer.enabled = false;
			sightBack.renderer.enabled = false;
			sightBackOS.renderer.enabled = false;
			if (viewNormal)
			{
				holographic.renderer.enabled = true;
			}
			else
			{
				holographicOS.renderer.enabled = true;
			}
			audio.PlayOneShot(menuSound2);
			scopeAttachedGUI.texture = scopeDetachedTexture;
			reflexAttachedGUI.texture = reflexDetachedTexture;
			holographicAttachedGUI.texture = holographicAttachedTexture;
			return;
		}
		if (rail != 3)
		{
			return;
		}
		scopeAttached = true;
		holographicAttached = false;
		holographic.renderer.enabled = false;
		holographicOS.renderer.enabled = false;
		reflexAttached = false;
		reflex.renderer.enabled = false;
		reflexOS.renderer.enabled = false;
		nothingAttached = false;
		sightFront.renderer.enabled = false;
		sightFrontOS.renderer.enabled = false;
		sightBack.renderer.enabled = false;
		sightBackOS.renderer.enabled = false;
		if (viewNormal)
		{
			scope.renderer.enabled = true;
		}
		else
		{
			scopeOS.renderer.enabled = true;
		}
		audio.PlayOneShot(menuSound2);
		scopeAttachedGUI.texture = scopeAttachedTexture;
		reflexAttachedGUI.texture = reflexDetachedTexture;
		holographicAttachedGUI.texture = holographicDetachedTexture;
	}

	/// <summary>
	/// The torch button is ignored when the same press also hits the back button.
	/// </summary>
	public virtual void CheckTorch()
	{
		if (torchAttachedGUI.guiTexture.HitTest(fingerPos) && !accessoriesBackButton.guiTexture.HitTest(fingerPos))
		{
			ToggleTorch();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Attaching the torch also switches its beam on; detaching hides both.
	/// </summary>
	public virtual void ToggleTorch()
	{
		if (torchAttached)
		{
			torchAttached = false;
			torch.renderer.enabled = false;
			torchBeam.renderer.enabled = false;
			torchBeamActive = false;
			torchAttachedGUI.texture = torchDetachedTexture;
			return;
		}
		torchAttached = true;
		torch.renderer.enabled = true;
		torchBeam.renderer.enabled = true;
		torchBeamActive = true;
		torchAttachedGUI.texture = torchAttachedTexture;
	}

	public virtual void CheckInfrared()
	{
		if (infraredAttachedGUI.guiTexture.HitTest(fingerPos))
		{
			ToggleInfrared();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Attaching the laser also switches its beam on; detaching hides both.
	/// </summary>
	public virtual void ToggleInfrared()
	{
		if (laserAttached)
		{
			laserAttached = false;
			laser.renderer.enabled = false;
			laserBeam.renderer.enabled = false;
			laserBeamActive = false;
			infraredAttachedGUI.texture = infraredDetachedTexture;
			return;
		}
		laserAttached = true;
		laser.renderer.enabled = true;
		laserBeam.renderer.enabled = true;
		laserBeamActive = true;
		infraredAttachedGUI.texture = infraredAttachedTexture;
	}

	/// <summary>
	/// Grip: attached gives 2, otherwise 0. Grenade launcher: attached gives 2, otherwise 1. So
	/// tapping an attached item clears the lower rail and tapping the other one swaps to it.
	/// </summary>
	public virtual void CheckLowerRail()
	{
		if (gripAttachedGUI.guiTexture.HitTest(fingerPos))
		{
			if (gripAttached)
			{
				lowerRailVar = 2;
			}
			else
			{
				lowerRailVar = 0;
			}
			ToggleLowerRail();
		}
		if (grenadeAttachedGUI.guiTexture.HitTest(fingerPos))
		{
			if (grenadeAttached)
			{
				lowerRailVar = 2;
			}
			else
			{
				lowerRailVar = 1;
			}
			ToggleLowerRail();
		}
	}

	/// <summary>
	/// Applies lowerRailVar: 0 shows the grip and hides every grenade-launcher part, 1 shows the
	/// launcher parts for the current side and hides both grips, and 2 hides everything on the
	/// lower rail.
	/// </summary>
	public virtual void ToggleLowerRail()
	{
		object rail = lowerRailVar;
		if (RuntimeServices.EqualityOperator(rail, 0))
		{
			gripAttached = true;
			grenadeAttached = false;
			if (viewNormal)
			{
				grip.renderer.enabled = true;
			}
			else
			{
				gripOS.renderer.enabled = true;
			}
			audio.PlayOneShot(menuSound2);
			gripAttachedGUI.texture = gripAttachedTexture;
			grenadeAttachedGUI.texture = grenadeDetachedTexture;
			grenadeLauncher.renderer.enabled = false;
			grenadeLauncherOtherSide.renderer.enabled = false;
			grenadeSlide.renderer.enabled = false;
			grenadeOuterBarrel.renderer.enabled = false;
			grenadeOuterBarrel2.renderer.enabled = false;
			grenadeSlideOS.renderer.enabled = false;
			grenadeOuterBarrelOS.renderer.enabled = false;
			grenadeOuterBarrel2OS.renderer.enabled = false;
			grenade.renderer.enabled = false;
			grenadeReverse.renderer.enabled = false;
			return;
		}
		if (RuntimeServices.EqualityOperator(rail, 1))
		{
			gripAttached = false;
			grenadeAttached = true;
			if (viewNormal)
			{
				grenadeLauncher.renderer.enabled = true;
				grenadeSlide.renderer.enabled = true;
				grenadeOuterBarrel.renderer.enabled = true;
				grenadeOuterBarrel2.renderer.enabled = true;
				grenade.renderer.enabled = true;
			}
			else
			{
				grenadeLauncherOtherSide.renderer.enabled = true;
				grenadeSlideOS.renderer.enabled = true;
				grenadeOuterBarrelOS.renderer.enabled = true;
				grenadeOuterBarrel2OS.renderer.enabled = true;
				grenadeReverse.renderer.enabled = true;
			}
			grip.renderer.enabled = false;
			gripOS.renderer.enabled = false;
			audio.PlayOneShot(menuSound2);
			gripAttachedGUI.texture = gripDetachedTexture;
			grenadeAttachedGUI.texture = grenadeAttachedTexture;
			return;
		}
		if (RuntimeServices.EqualityOperator(rail, 2))
		{
			gripAttached = false;
			grenadeAttached = false;
			grip.renderer.enabled = false;
			gripOS.renderer.enabled = false;
			grenadeLauncher.renderer.enabled = false;
			grenadeLauncherOtherSide.renderer.enabled = false;
			grenadeSlide.renderer.enabled = false;
			grenadeOuterBarrel.renderer.enabled = false;
			grenadeOuterBarrel2.renderer.enabled = false;
			grenadeSlideOS.renderer.enabled = false;
			grenadeOuterBarrelOS.renderer.enabled = false;
			grenadeOuterBarrel2OS.renderer.enabled = false;
			grenade.renderer.enabled = false;
			grenadeReverse.renderer.enabled = false;
			audio.PlayOneShot(menuSound2);
			gripAttachedGUI.texture = gripDetachedTexture;
			grenadeAttachedGUI.texture = grenadeDetachedTexture;
		}
	}

	public virtual void CheckStockMode()
	{
		if (stockAttachedGUI.guiTexture.HitTest(fingerPos))
		{
			ToggleStockMode();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Swaps between the two stock models for the current side; any value other than 0 or 1 changes
	/// nothing.
	/// </summary>
	public virtual void ToggleStockMode()
	{
		int mode = stockMode;
		if (mode == 0)
		{
			stockMode = 1;
			if (viewNormal)
			{
				stock02.renderer.enabled = true;
			}
			else
			{
				stock02OS.renderer.enabled = true;
			}
			stock01.renderer.enabled = false;
			stock01OS.renderer.enabled = false;
			audio.PlayOneShot(menuSound2);
			stockAttachedGUI.texture = stockFixedTexture;
			return;
		}
		if (mode != 1)
		{
			return;
		}
		stockMode = 0;
		if (viewNormal)
		{
			stock01.renderer.enabled = true;
		}
		else
		{
			stock01OS.renderer.enabled = true;
		}
		stock02.renderer.enabled = false;
		stock02OS.renderer.enabled = false;
		audio.PlayOneShot(menuSound2);
		stockAttachedGUI.texture = stockExtendTexture;
	}

	public virtual void CheckModel()
	{
		if (modelGUI.guiTexture.HitTest(fingerPos))
		{
			ToggleBarrel();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Swaps between barrel and barrelLong for the current side, moves the muzzle flash to the new
	/// muzzle x (-0.08 long, -0.16 short) and sets grenadeFollowOffset to 0.035 for the long
	/// barrel.
	/// </summary>
	public virtual void ToggleBarrel()
	{
		int barrelType = barrelVar;
		if (barrelType == 0)
		{
			barrelVar = 1;
			reconMode = true;
			assaultMode = false;
			modelGUI.texture = reconTexture;
			if (viewNormal)
			{
				barrel.renderer.enabled = false;
				barrelLong.renderer.enabled = true;
			}
			else
			{
				barrelOS.renderer.enabled = false;
				barrelLongOS.renderer.enabled = true;
			}
			grenadeFollowOffset = 0.035f;
			audio.PlayOneShot(menuSound2);
			Vector3 localPosition = newMuzzleFlash.transform.localPosition;
			localPosition.x = -0.08f;
			newMuzzleFlash.transform.localPosition = localPosition;
		}
		else if (barrelType == 1)
		{
			barrelVar = 0;
			assaultMode = true;
			reconMode = false;
			modelGUI.texture = assaultTexture;
			if (viewNormal)
			{
				barrel.renderer.enabled = true;
				barrelLong.renderer.enabled = false;
			}
			else
			{
				barrelOS.renderer.enabled = true;
				barrelLongOS.renderer.enabled = false;
			}
			audio.PlayOneShot(menuSound2);
			Vector3 localPosition = newMuzzleFlash.transform.localPosition;
			localPosition.x = -0.16f;
			newMuzzleFlash.transform.localPosition = localPosition;
			// The short barrel uses no sideways camera offset.
			grenadeFollowOffset = 0;
		}
	}

	/// <summary>
	/// Eases the camera back toward the side's rest position for 31 steps of about 0.016 s real
	/// time each, using rate 25 independent of smoothing.
	/// </summary>
	public virtual IEnumerator ReturnCamera()
	{
		int i = 1;
		while (i < 32)
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0f, 0f, viewDifferentOffset), Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
			i++;
		}
	}

	public virtual void CheckOtherSide()
	{
		if (otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide)
		{
			StartCoroutine_Auto(ToggleOtherSide());
		}
	}

	/// <summary>
	/// Moves the view to the other side of the gun. The camera first lifts toward z offset 1.72 and
	/// y offset 0.175. After 0.25 s of real time every paired model is swapped, the fire-mode clip
	/// is replayed, and the clip indicator and tutorial arrow are mirrored. The camera is then
	/// turned 180 degrees (or back to 0) and its final offset set. movingToOtherSide and the
	/// disabled colliders keep further taps out until 0.2 s later.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide()
	{
		movingToOtherSide = true;
		if (viewNormal)
		{
			otherColliders.active = false;
			laserColl.active = false;
			torchColl.active = true;
			viewNormal = false;
			// Mid-switch target; Update eases the camera toward it while the wait runs.
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			Vector3 dirtPosition = dirtParticles.transform.position;
			dirtPosition.z = -0.23f;
			dirtParticles.transform.position = dirtPosition;
			gunBack.renderer.enabled = true;
			gunBody.renderer.enabled = false;
			if (assaultMode)
			{
				barrel.renderer.enabled = false;
				barrelOS.renderer.enabled = true;
			}
			if (reconMode)
			{
				barrelLong.renderer.enabled = false;
				barrelLongOS.renderer.enabled = true;
			}
			if (sniperMode)
			{
				barrelLong.renderer.enabled = false;
				barrelLongOS.renderer.enabled = true;
			}
			if (gripAttached)
			{
				grip.renderer.enabled = false;
				gripOS.renderer.enabled = true;
			}
			else
			{
				grip.renderer.enabled = false;
				gripOS.renderer.enabled = false;
			}
			if (holographicAttached)
			{
				holographic.renderer.enabled = false;
				holographicOS.renderer.enabled = true;
				sightBack.renderer.enabled = false;
				sightBackOS.renderer.enabled = false;
				sightFront.renderer.enabled = false;
				sightFrontOS.renderer.enabled = false;
			}
			if (scopeAttached)
			{
				scope.renderer.enabled = false;
				scopeOS.renderer.enabled = true;
				sightBack.renderer.enabled = false;
				sightBackOS.renderer.enabled = false;
				sightFront.renderer.enabled = false;
				sightFrontOS.renderer.enabled = false;
			}
			if (reflexAttached)
			{
				reflex.renderer.enabled = false;
				reflexOS.renderer.enabled = true;
				sightBack.renderer.enabled = false;
				sightBackOS.renderer.enabled = false;
				sightFront.renderer.enabled = false;
				sightFrontOS.renderer.enabled = false;
			}
			if (nothingAttached)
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
			if (grenadeAttached)
			{
				grenadeLauncher.renderer.enabled = false;
				grenadeSlide.renderer.enabled = false;
				grenadeOuterBarrel.renderer.enabled = false;
				grenadeOuterBarrel2.renderer.enabled = false;
				grenadeLauncherOtherSide.renderer.enabled = true;
				grenadeSlideOS.renderer.enabled = true;
				grenadeOuterBarrelOS.renderer.enabled = true;
				grenadeOuterBarrel2OS.renderer.enabled = true;
				// A chambered grenade is hidden on both sides; an unchambered one is shown
				// reversed.
				if (grenadeChambered)
				{
					grenade.renderer.enabled = false;
					grenadeReverse.renderer.enabled = false;
				}
				else
				{
					grenade.renderer.enabled = false;
					grenadeReverse.renderer.enabled = true;
				}
			}
			if (stockMode == 0)
			{
				stock01OS.renderer.enabled = true;
				stock01.renderer.enabled = false;
			}
			if (stockMode == 1)
			{
				stock02OS.renderer.enabled = true;
				stock02.renderer.enabled = false;
			}
			// Replaying the current fire-mode clip sets the selector pose on the newly shown body.
			if (fireMode == 1)
			{
				gunBody.animation.Rewind("Semi");
				gunBody.animation.Play("Semi");
			}
			if (fireMode == 2)
			{
				gunBody.animation.Rewind("Safety");
				gunBody.animation.Play("Safety");
			}
			if (fireMode == 0)
			{
				gunBody.animation.Rewind("Auto");
				gunBody.animation.Play("Auto");
			}
			// Negative x scale mirrors the clip indicator for this side.
			clipIndicator.transform.localScale = new Vector3(-0.0875f, 0.2604f, 1f);
			if (isTutorialOn)
			{
				if (tutorialGroup == 1)
				{
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = -0.0652f;
					TutorialArrow.transform.localScale = arrowScale;
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.555f;
					TutorialArrow.transform.position = arrowPosition;
					arrowDestination = 0.765f;
					TutorialTrigger.transform.position = new Vector3(0.593f, 0.499f, -1f);
				}
				else
				{
					if (tutorialStep == 1)
					{
						Vector3 arrowPosition = TutorialArrow.transform.position;
						arrowPosition.x = 0.555f;
						TutorialArrow.transform.position = arrowPosition;
						Vector3 arrowScale = TutorialArrow.transform.localScale;
						arrowScale.x = 0.0652f;
						TutorialArrow.transform.localScale = arrowScale;
						arrowDestination = 0.765f;
					}
					if (tutorialStep == 3)
					{
						Vector3 arrowPosition = TutorialArrow.transform.position;
						arrowPosition.x = 0.01f;
						TutorialArrow.transform.position = arrowPosition;
						Vector3 arrowScale = TutorialArrow.transform.localScale;
						arrowScale.x = -0.0652f;
						TutorialArrow.transform.localScale = arrowScale;
						arrowDestination = 0.331f;
					}
					if (tutorialStep == 4)
					{
						TutorialTrigger.transform.position = new Vector3(0.593f, 0.499f, -1f);
					}
				}
			}
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 180f;
			mainCamera.transform.localEulerAngles = cameraAngles;
			// 3.4 puts the camera on the far side, matching the 180 degree turn.
			viewDifferentOffset = 3.4f;
			viewHeightJumpOffset = 0f;
			yield return new WaitForSeconds(0.2f);
			otherColliders.active = true;
			movingToOtherSide = false;
		}
		else
		{
			viewNormal = true;
			otherColliders.active = false;
			laserColl.active = true;
			torchColl.active = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			Vector3 dirtPosition = dirtParticles.transform.position;
			dirtPosition.z = -0.349f;
			dirtParticles.transform.position = dirtPosition;
			gunBack.renderer.enabled = false;
			gunBody.renderer.enabled = true;
			if (assaultMode)
			{
				barrel.renderer.enabled = true;
				barrelOS.renderer.enabled = false;
			}
			if (reconMode)
			{
				barrelLong.renderer.enabled = true;
				barrelLongOS.renderer.enabled = false;
			}
			if (sniperMode)
			{
				barrelLong.renderer.enabled = true;
				barrelLongOS.renderer.enabled = false;
			}
			if (gripAttached)
			{
				grip.renderer.enabled = true;
				gripOS.renderer.enabled = false;
			}
			else
			{
				grip.renderer.enabled = false;
				gripOS.renderer.enabled = false;
			}
			if (holographicAttached)
			{
				holographic.renderer.enabled = true;
				holographicOS.renderer.enabled = false;
				sightBack.renderer.enabled = false;
				sightBackOS.renderer.enabled = false;
				sightFront.renderer.enabled = false;
				sightFrontOS.renderer.enabled = false;
			}
			if (scopeAttached)
			{
				scope.renderer.enabled = true;
				scopeOS.renderer.enabled = false;
				sightBack.renderer.enabled = false;
				sightBackOS.renderer.enabled = false;
				sightFront.renderer.enabled = false;
				sightFrontOS.renderer.enabled = false;
			}
			if (reflexAttached)
			{
				reflex.renderer.enabled = true;
				reflexOS.renderer.enabled = false;
				sightBack.renderer.enabled = false;
				sightBackOS.renderer.enabled = false;
				sightFront.renderer.enabled = false;
				sightFrontOS.renderer.enabled = false;
			}
			if (nothingAttached)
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
			if (grenadeAttached)
			{
				grenadeLauncher.renderer.enabled = true;
				grenadeSlide.renderer.enabled = true;
				grenadeOuterBarrel.renderer.enabled = true;
				grenadeOuterBarrel2.renderer.enabled = true;
				grenadeLauncherOtherSide.renderer.enabled = false;
				grenadeSlideOS.renderer.enabled = false;
				grenadeOuterBarrelOS.renderer.enabled = false;
				grenadeOuterBarrel2OS.renderer.enabled = false;
			}
			if (grenadeChambered)
			{
				grenade.renderer.enabled = false;
				grenadeReverse.renderer.enabled = false;
			}
			else if (grenadeAttached)
			{
				grenade.renderer.enabled = true;
				grenadeReverse.renderer.enabled = false;
			}
			if (stockMode == 0)
			{
				stock01OS.renderer.enabled = false;
				stock01.renderer.enabled = true;
			}
			if (stockMode == 1)
			{
				stock02OS.renderer.enabled = false;
				stock02.renderer.enabled = true;
			}
			if (fireMode == 1)
			{
				gunBody.animation.Rewind("Semi");
				gunBody.animation.Play("Semi");
			}
			if (fireMode == 2)
			{
				gunBody.animation.Rewind("Safety");
				gunBody.animation.Play("Safety");
			}
			if (fireMode == 0)
			{
				gunBody.animation.Rewind("Auto");
				gunBody.animation.Play("Auto");
			}
			clipIndicator.transform.localScale = new Vector3(0.0875f, 0.2604f, 1f);
			if (isTutorialOn)
			{
				if (tutorialGroup == 1)
				{
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = 0.0652f;
					TutorialArrow.transform.localScale = arrowScale;
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.332f;
					TutorialArrow.transform.position = arrowPosition;
					arrowDestination = 0.135f;
					TutorialTrigger.transform.position = new Vector3(0.407f, 0.499f, -1f);
				}
				else
				{
					if (tutorialStep == 1)
					{
						Vector3 arrowPosition = TutorialArrow.transform.position;
						arrowPosition.x = 0.783f;
						TutorialArrow.transform.position = arrowPosition;
						Vector3 arrowScale = TutorialArrow.transform.localScale;
						arrowScale.x = -0.0652f;
						TutorialArrow.transform.localScale = arrowScale;
						arrowDestination = 0.88f;
					}
					if (tutorialStep == 3)
					{
						Vector3 arrowPosition = TutorialArrow.transform.position;
						arrowPosition.x = 0.9f;
						TutorialArrow.transform.position = arrowPosition;
						Vector3 arrowScale = TutorialArrow.transform.localScale;
						arrowScale.x = 0.0652f;
						TutorialArrow.transform.localScale = arrowScale;
						arrowDestination = 0.55f;
					}
					if (tutorialStep == 4)
					{
						TutorialTrigger.transform.position = new Vector3(0.407f, 0.499f, -1f);
					}
				}
			}
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 0f;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 0f;
			viewHeightJumpOffset = 0f;
			yield return new WaitForSeconds(0.2f);
			otherColliders.active = true;
			movingToOtherSide = false;
		}
	}

	public virtual void CheckTutorial()
	{
		if (GUITutorialButton.guiTexture.HitTest(fingerPos))
		{
			ToggleTutorialObjects();
		}
	}

	/// <summary>
	/// Turns the tutorial on or off. Turning it on leaves slow motion, zooms out, selects group 1,
	/// starts the arrow if step 1 needs it and lets Tutorial556 pick the step. Turning it off hides
	/// the texts and arrow, parks the arrow for the current side and fades out any trigger or
	/// grenade hint.
	/// </summary>
	public virtual void ToggleTutorialObjects()
	{
		if (!isTutorialOn)
		{
			canChangeTutorial = true;
			if (isSlowMo)
			{
				SlowMo();
			}
			isTutorialOn = true;
			tutorialText.enabled = true;
			tutorialGroup = 1;
			GUITutorialButton.texture = tutorialButtonActiveGUI;
			if (zoomedIn)
			{
				StartCoroutine_Auto(Zoom());
			}
			if (tutorialGroup == 1)
			{
				if (tutorialStep == 1 && !arrowAnimating)
				{
					StartCoroutine_Auto(AnimateArrow());
				}
			}
			else if (tutorialStep == 1)
			{
				if (!arrowAnimating)
				{
					StartCoroutine_Auto(AnimateArrow());
				}
			}
			else if (tutorialStep == 3 && !arrow2Animating)
			{
				StartCoroutine_Auto(AnimateArrow());
			}
			if (tutorialGroup == 1)
			{
				Tutorial556();
			}
			return;
		}
		isTutorialOn = false;
		tutorialText.enabled = false;
		tutorialTextSelection.enabled = false;
		TutorialArrow.enabled = false;
		if (viewNormal)
		{
			Vector3 arrowPosition = TutorialArrow.transform.position;
			arrowPosition.x = 0.34f;
			TutorialArrow.transform.position = arrowPosition;
		}
		else
		{
			Vector3 arrowPosition = TutorialArrow.transform.position;
			arrowPosition.x = 0.5f;
			TutorialArrow.transform.position = arrowPosition;
		}
		GUITutorialButton.texture = tutorialButtonInactiveGUI;
		if (TutorialTrigger.enabled)
		{
			StartCoroutine_Auto(FadeOut(TutorialTrigger));
		}
		if (tutorialGrenade.enabled)
		{
			StartCoroutine_Auto(FadeOut(tutorialGrenade));
		}
	}

	/// <summary>
	/// Eases the arrow's x toward arrowDestination while the step it started on stays current and
	/// the tutorial is on. Each 0.016 s it covers 4 × deltaTime / slowMoFactor of the remaining
	/// distance, about 6 percent per step at 60 frames per second. arrowAnimating or
	/// arrow2Animating marks the loop as running so callers do not start a second one.
	/// </summary>
	public virtual IEnumerator AnimateArrow()
	{
		TutorialArrow.enabled = true;
		Transform arrowTransform = TutorialArrow.transform;
		if (tutorialStep == 1)
		{
			arrowAnimating = true;
			while (tutorialStep == 1 && isTutorialOn)
			{
				float x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
				Vector3 position = arrowTransform.position;
				position.x = x;
				arrowTransform.position = position;
				yield return new WaitForSeconds(0.016f);
			}
			arrowAnimating = false;
		}
		if (tutorialStep == 3)
		{
			arrow2Animating = true;
			while (tutorialStep == 3 && isTutorialOn)
			{
				float x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
				Vector3 position = arrowTransform.position;
				position.x = x;
				arrowTransform.position = position;
				yield return new WaitForSeconds(0.016f);
			}
			arrow2Animating = false;
		}
	}

	public virtual void CheckTutorial556()
	{
	}

	/// <summary>
	/// Starts the rifle tutorial at the step matching the gun: empty and unchambered is step 4,
	/// chambered is step 3 with the trigger hint faded in, and loaded but unchambered is step 1
	/// with the arrow animating toward the slide.
	/// </summary>
	public virtual void Tutorial556()
	{
		tutorialGroup = 1;
		TutorialTrigger.enabled = false;
		tutorialGrenade.enabled = false;
		tutorialTextSelection.texture = tutorialSelection556;
		audio.PlayOneShot(menuSound2);
		if (zoomedIn)
		{
			StartCoroutine_Auto(Zoom());
		}
		if (ammo == 0)
		{
			if (!chambered)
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
				if (viewNormal)
				{
					TutorialTrigger.transform.position = new Vector3(0.407f, 0.499f, -1f);
				}
				else
				{
					TutorialTrigger.transform.position = new Vector3(0.593f, 0.499f, -1f);
				}
				if (isTutorialOn && !TutorialTrigger.enabled)
				{
					StartCoroutine_Auto(FadeIn(TutorialTrigger));
				}
			}
			return;
		}
		if (!chambered)
		{
			tutorialStep = 1;
			tutorialText.texture = tutorialStep1;
			Vector3 arrowHeight = TutorialArrow.transform.position;
			arrowHeight.y = 0.577f;
			TutorialArrow.transform.position = arrowHeight;
			if (viewNormal)
			{
				Vector3 arrowPosition = TutorialArrow.transform.position;
				arrowPosition.x = 0.332f;
				TutorialArrow.transform.position = arrowPosition;
				Vector3 arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = 0.0652f;
				TutorialArrow.transform.localScale = arrowScale;
				arrowDestination = 0.135f;
			}
			else
			{
				Vector3 arrowPosition = TutorialArrow.transform.position;
				arrowPosition.x = 0.555f;
				TutorialArrow.transform.position = arrowPosition;
				Vector3 arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = -0.0652f;
				TutorialArrow.transform.localScale = arrowScale;
				arrowDestination = 0.765f;
			}
			if (!arrowAnimating)
			{
				StartCoroutine_Auto(AnimateArrow());
			}
		}
		else
		{
			tutorialStep = 3;
			tutorialText.texture = tutorialStep3;
			TutorialArrow.enabled = false;
			firstBulletFired = false;
			if (viewNormal)
			{
				TutorialTrigger.transform.position = new Vector3(0.407f, 0.499f, -1f);
			}
			else
			{
				TutorialTrigger.transform.position = new Vector3(0.593f, 0.499f, -1f);
			}
			if (isTutorialOn && !TutorialTrigger.enabled)
			{
				StartCoroutine_Auto(FadeIn(TutorialTrigger));
			}
		}
	}

	public virtual void CheckFireMode()
	{
	}

	/// <summary>
	/// Cycles 0 to 1 to 2 and back to 0, playing the matching selector clip; other values only play
	/// the sound.
	/// </summary>
	public virtual void ToggleFireMode()
	{
		audio.PlayOneShot(menuSound1);
		int mode = fireMode;
		switch (mode)
		{
		case 0:
			fireMode = 1;
			gunBody.animation.Rewind("Semi");
			gunBody.animation.Play("Semi");
			break;
		case 1:
			fireMode = 2;
			gunBody.animation.Rewind("Safety");
			gunBody.animation.Play("Safety");
			break;
		case 2:
			fireMode = 0;
			gunBody.animation.Rewind("Auto");
			gunBody.animation.Play("Auto");
			break;
		}
	}

	/// <summary>
	/// Outside the accessories panel the settings button opens settings when not busy; inside it,
	/// the settings tab sets backToSettings so ToggleSettings returns to the settings panel instead
	/// of closing.
	/// </summary>
	public virtual void CheckSettings()
	{
		if (!isAccessoriesMenu)
		{
			if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
			{
				StartCoroutine_Auto(ToggleSettings());
			}
		}
		else if (GUIControlSettingsTab.guiTexture.HitTest(fingerPos))
		{
			backToSettings = true;
			StartCoroutine_Auto(ToggleSettings());
		}
	}

	/// <summary>
	/// Closes settings, closes accessories, or returns from accessories to settings, depending on
	/// the flags. Opening either panel hides all accessory buttons and turns the tutorial off.
	/// isBusy is held for one frame so a second press in that frame cannot toggle again.
	/// </summary>
	public virtual IEnumerator ToggleSettings()
	{
		isBusy = true;
		if (isSettingsMenu)
		{
			if (isAccessoriesMenu && !backToSettings)
			{
				audio.PlayOneShot(menuSound1);
				isSettingsMenu = false;
				isAccessoriesMenu = false;
				accessoriesMenuGUI.enabled = false;
				scopeAttachedGUI.enabled = false;
				grenadeAttachedGUI.enabled = false;
				gripAttachedGUI.enabled = false;
				holographicAttachedGUI.enabled = false;
				reflexAttachedGUI.enabled = false;
				stockAttachedGUI.enabled = false;
				torchAttachedGUI.enabled = false;
				infraredAttachedGUI.enabled = false;
				accessoriesBackButton.enabled = false;
				railOptions.enabled = false;
				topRailActive = false;
				midRailActive = false;
				botRailActive = false;
				isSettingsMenu = false;
				GUISettingsButton.texture = settingsButtonInactiveGUI;
				settingsMenuGUI.enabled = false;
				slowMoGUI.enabled = false;
				unlimitedAmmoGUI.enabled = false;
				thumbstickControlGUI.enabled = false;
				otherSideGUI.enabled = true;
				topMenuGUI.enabled = false;
			}
			else if (isAccessoriesMenu && backToSettings)
			{
				audio.PlayOneShot(menuSound2);
				isSettingsMenu = true;
				isAccessoriesMenu = false;
				scopeAttachedGUI.enabled = false;
				grenadeAttachedGUI.enabled = false;
				gripAttachedGUI.enabled = false;
				holographicAttachedGUI.enabled = false;
				reflexAttachedGUI.enabled = false;
				stockAttachedGUI.enabled = false;
				torchAttachedGUI.enabled = false;
				infraredAttachedGUI.enabled = false;
				accessoriesBackButton.enabled = false;
				railOptions.enabled = false;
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
				if (isTutorialOn)
				{
					ToggleTutorialObjects();
				}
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
			grenadeAttachedGUI.enabled = false;
			gripAttachedGUI.enabled = false;
			holographicAttachedGUI.enabled = false;
			reflexAttachedGUI.enabled = false;
			stockAttachedGUI.enabled = false;
			torchAttachedGUI.enabled = false;
			infraredAttachedGUI.enabled = false;
			accessoriesBackButton.enabled = false;
			railOptions.enabled = false;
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
			if (isTutorialOn)
			{
				ToggleTutorialObjects();
			}
		}
		yield return null;
		isBusy = false;
	}

	/// <summary>
	/// Runs when the press is outside the settings panel while it is open and not on the gun-select
	/// button, or on the close button in any menu state.
	/// </summary>
	public virtual void CheckCloseSettings()
	{
		if (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine_Auto(ToggleSettings());
		}
	}

	/// <summary>
	/// A press on the fire button captures the tap reference, unless it falls in the autoFireHold
	/// window, then fires if nothing else is running.
	/// </summary>
	public virtual void CheckFireButton()
	{
		if (GUIFireButton.guiTexture.HitTest(fingerPos))
		{
			if (!autoFireHold)
			{
				currentTapReference = triggerTapReference;
			}
			triggerHeldDown = true;
			if (!isBusy && !isFiring)
			{
				FireFromButton();
			}
			GUIFireButton.texture = fireButtonActiveGUI;
		}
	}

	/// <summary>
	/// Opens the 0.11 s window after a release. In slow motion the time scale is raised to 0.5 for
	/// 0.045 s of game time, then set back to 0.25.
	/// </summary>
	public virtual IEnumerator AutoFireHold()
	{
		autoFireHold = true;
		if (isSlowMo)
		{
			Time.timeScale = 0.5f;
			yield return new WaitForSeconds(0.045f);
			Time.timeScale = 0.25f;
		}
		else
		{
			yield return new WaitForSeconds(0.11f);
		}
		autoFireHold = false;
	}

	/// <summary>
	/// Shows the safety texture in the tutorial selection for 0.75 s of real time, then restores
	/// the current group's texture.
	/// </summary>
	public virtual IEnumerator FlashHelp()
	{
		tutorialTextSelection.texture = safetyOn;
		yield return new WaitForSeconds(0.75f * slowMoFactor);
		if (tutorialGroup == 1)
		{
			tutorialTextSelection.texture = tutorialSelection556;
		}
		else
		{
			tutorialTextSelection.texture = tutorialSelectionGrenade;
		}
	}

	/// <summary>
	/// Fires one shot unless busy. With the selector on 2 it only flashes the safety hint, and with
	/// nothing chambered it clicks. The zero check runs before the decrement, so ammo 1 fires and
	/// leaves 0 still chambered, the next shot fires and unchambers, and the one after clicks. Auto
	/// mode also starts the repeat timer and the 0.2 s firing lock.
	/// </summary>
	public virtual void FireFromButton()
	{
		if (isBusy)
		{
			return;
		}
		if (chambered)
		{
			if (fireMode != 2)
			{
				StartCoroutine_Auto(FireGun());
			}
			else
			{
				StartCoroutine_Auto(FlashHelp());
				return;
			}
			if (fireMode == 0)
			{
				StartCoroutine_Auto(ConstantFireTimer());
			}
			if (ammo == 0)
			{
				chambered = false;
			}
			if (ammo > 0)
			{
				ammo--;
				UpdateClip();
			}
			if (unlimitedAmmo && needsBump)
			{
				chambered = false;
			}
			if (fireMode == 0)
			{
				StartCoroutine_Auto(triggerHold());
			}
		}
		else
		{
			audio.PlayOneShot(emptyClick);
		}
	}

	/// <summary>
	/// After 0.075 s of game time, continues auto fire only if no release has happened since the
	/// press that captured currentTapReference.
	/// </summary>
	public virtual IEnumerator ConstantFireTimer()
	{
		yield return new WaitForSeconds(0.075f);
		if (triggerTapReference == currentTapReference)
		{
			CheckAutoFire();
		}
	}

	/// <summary>
	/// One auto-fire step: fires and schedules the next step while the trigger is held and a round
	/// is chambered, about every 0.075 s, with the same ammo bookkeeping as FireFromButton.
	/// </summary>
	public virtual void CheckAutoFire()
	{
		if (!triggerHeldDown)
		{
			return;
		}
		if (chambered)
		{
			StartCoroutine_Auto(FireGun());
			StartCoroutine_Auto(ConstantFireTimer());
			if (ammo == 0)
			{
				chambered = false;
			}
			if (ammo > 0)
			{
				ammo--;
				UpdateClip();
			}
			if (unlimitedAmmo && needsBump)
			{
				chambered = false;
			}
		}
		else
		{
			audio.PlayOneShot(emptyClick);
		}
	}

	/// <summary>
	/// The reload button does a full Reload or, when needsBump is set, a Bump; the grenade reload
	/// button needs the slide fully open, no load running, no grenade chambered and the launcher
	/// back on screen.
	/// </summary>
	public virtual void CheckReloadButton()
	{
		if (GUIControlReload.guiTexture.HitTest(fingerPos))
		{
			if (!needsBump)
			{
				cameraControlScript.SetNavigate(false);
				StartCoroutine_Auto(Reload());
			}
			else
			{
				needsBump = false;
				StartCoroutine_Auto(Bump());
			}
		}
		if (GUIControlGrenadeReload.guiTexture.HitTest(fingerPos) && grenadeSlideOpenFull && !grenadeLoadingAuto && !grenadeChambered && grenadeOnScreen)
		{
			StartCoroutine_Auto(ReloadGrenade());
		}
	}

	/// <summary>
	/// Full reload: with the gun idle it empties the count, plays ClipOut and ClipIn over 1.22 s of
	/// game time, or ClipFloat when a replacement was already on screen. It then refills to 30,
	/// resets the magazine flags and moves the rifle tutorial to step 1 or 3. dirtLeft and
	/// gettingAmmo change even when the reload is skipped.
	/// </summary>
	public virtual IEnumerator Reload()
	{
		gettingAmmo = true;
		dirtLeft = 30;
		if (!isBusy && !isFiring)
		{
			isBusy = true;
			ammo = 0;
			if (!newAmmoOnScreen)
			{
				gunBody.animation.Rewind("ClipOut");
				gunBody.animation.Play("ClipOut");
				audio.PlayOneShot(reload1);
				yield return new WaitForSeconds(0.82f);
				gunBody.animation.Rewind("ClipIn");
				gunBody.animation.Play("ClipIn");
				yield return new WaitForSeconds(0.4f);
				audio.PlayOneShot(reload2);
				ParticleEmit();
			}
			else
			{
				gunBody.animation.Rewind("ClipFloat");
				gunBody.animation.Play("ClipFloat");
				audio.PlayOneShot(reload2);
				ParticleEmit();
			}
			newAmmoOnScreen = false;
			ammoOnscreen = true;
			ammoNeedsGuiding = false;
			newAmmoTouchedOnce = false;
			ammoAttached = true;
			magazine.active = true;
			isBusy = false;
			ammo = 30;
			UpdateClip();
			if (tutorialGroup == 1)
			{
				if (!chambered)
				{
					tutorialStep = 1;
					tutorialText.texture = tutorialStep1;
					Vector3 arrowHeight = TutorialArrow.transform.position;
					arrowHeight.y = 0.577f;
					TutorialArrow.transform.position = arrowHeight;
					if (viewNormal)
					{
						Vector3 arrowPosition = TutorialArrow.transform.position;
						arrowPosition.x = 0.332f;
						TutorialArrow.transform.position = arrowPosition;
						Vector3 arrowScale = TutorialArrow.transform.localScale;
						arrowScale.x = 0.0652f;
						TutorialArrow.transform.localScale = arrowScale;
						arrowDestination = 0.135f;
					}
					else
					{
						Vector3 arrowPosition = TutorialArrow.transform.position;
						arrowPosition.x = 0.555f;
						TutorialArrow.transform.position = arrowPosition;
						Vector3 arrowScale = TutorialArrow.transform.localScale;
						arrowScale.x = -0.0652f;
						TutorialArrow.transform.localScale = arrowScale;
						arrowDestination = 0.765f;
					}
					if (isTutorialOn && !arrowAnimating)
					{
						StartCoroutine_Auto(AnimateArrow());
					}
				}
				else
				{
					tutorialStep = 3;
					tutorialText.texture = tutorialStep3;
					firstBulletFired = false;
					if (viewNormal)
					{
						TutorialTrigger.transform.position = new Vector3(0.407f, 0.499f, -1f);
					}
					else
					{
						TutorialTrigger.transform.position = new Vector3(0.593f, 0.499f, -1f);
					}
					if (isTutorialOn && !TutorialTrigger.enabled)
					{
						StartCoroutine_Auto(FadeIn(TutorialTrigger));
					}
				}
			}
		}
		gettingAmmo = false;
	}

	/// <summary>
	/// Plays the load animation on the side in view and marks the grenade chambered after 0.8 s, or
	/// 1.2 s on the other side. The grenade button and its hint are hidden first, and grenade
	/// tutorial step 3 starts if the group is 2.
	/// </summary>
	public virtual IEnumerator ReloadGrenade()
	{
		grenadeButtonGUI.enabled = false;
		grenadeLoadingAuto = true;
		if (isTutorialOn && tutorialGrenade.enabled)
		{
			StartCoroutine_Auto(FadeOut(tutorialGrenade));
		}
		if (viewNormal)
		{
			grenade.renderer.enabled = true;
			grenade.animation.Play("LoadAuto");
			yield return new WaitForSeconds(0.5f);
			audio.PlayOneShot(grenadeLoadSound);
			yield return new WaitForSeconds(0.3f);
		}
		else
		{
			grenadeReverse.renderer.enabled = true;
			grenadeReverse.animation.Play("LoadAuto");
			yield return new WaitForSeconds(0.9f);
			audio.PlayOneShot(grenadeLoadSound);
			yield return new WaitForSeconds(0.3f);
		}
		if (tutorialGroup == 2)
		{
			tutorialStep = 3;
			tutorialText.texture = grenadeStep3;
			if (isTutorialOn)
			{
				TutorialArrow.enabled = true;
			}
			if (viewNormal)
			{
				Vector3 arrowPosition = TutorialArrow.transform.position;
				arrowPosition.x = 0.88f;
				TutorialArrow.transform.position = arrowPosition;
				Vector3 arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = 0.0652f;
				TutorialArrow.transform.localScale = arrowScale;
				arrowDestination = 0.57f;
			}
			else
			{
				Vector3 arrowPosition = TutorialArrow.transform.position;
				arrowPosition.x = 0.01f;
				TutorialArrow.transform.position = arrowPosition;
				Vector3 arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = -0.0652f;
				TutorialArrow.transform.localScale = arrowScale;
				arrowDestination = 0.331f;
			}
			if (isTutorialOn && !arrow2Animating)
			{
				StartCoroutine_Auto(AnimateArrow());
			}
		}
		grenadeLoadingAuto = false;
		grenadeChambered = true;
	}

	/// <summary>
	/// Brings a replacement magazine into view: sound, clip indicator, 1 s wait, ClipAppear, then
	/// 0.5 s before it can be dragged.
	/// </summary>
	public virtual IEnumerator GetNewAmmo()
	{
		gettingAmmo = true;
		audio.PlayOneShot(reload3);
		clipIndicator.enabled = true;
		yield return new WaitForSeconds(1f);
		gunBody.animation.Rewind("ClipAppear");
		gunBody.animation.Play("ClipAppear");
		yield return new WaitForSeconds(0.5f);
		newAmmoOnScreen = true;
		ammoNeedsGuiding = true;
		gettingAmmo = false;
	}

	/// <summary>
	/// Refills to 30 at once and plays the bump clip that matches topLock.
	/// </summary>
	public virtual IEnumerator Bump()
	{
		ammo = 30;
		UpdateClip();
		audio.PlayOneShot(reload3);
		if (!topLock)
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

	/// <summary>
	/// Handles a held press by raycasting up to 5 units from the camera and acting on the collider
	/// name: the charging slide, the magazine (old or replacement) and the grenade slide. Each drag
	/// is measured from where the finger first hit in this press; the first-hit values are cleared
	/// on release in Update.
	/// </summary>
	public virtual IEnumerator SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = default(RaycastHit);
		if (Physics.Raycast(ray, out hit, 5f))
		{
			if (hit.collider.name == "SlideControl")
			{
				cameraControlScript.SetNavigate(false);
				if (!slideOffsetCalc)
				{
					slideOffset = hit.point.x;
					slideOffsetCalc = true;
				}
				// Example: return -0.10, first hit 0.30 and finger now at 0.22 give slideCalc
				// -0.18, inside (-0.22, -0.10), so the slide follows. At 0.17 it would be -0.23,
				// the slide is not moved here, and Update pins it at -0.22.
				slideCalc = slideReturnPosition + hit.point.x - slideOffset;
				if (!(slideCalc <= -0.22f) && !(slideCalc >= slideReturnPosition))
				{
					Vector3 slidePosition = slide.transform.position;
					slidePosition.x = slideCalc;
					slide.transform.position = slidePosition;
				}
				userSliding = true;
			}
			if (hit.collider.name == "MagazineControl" || ammoControlTouched)
			{
				if (!ammoControlTouched)
				{
					ammoControlTouched = true;
					ammoControlOriginalPosition = hit.point.y;
					ammoControlOriginalPositionX = hit.point.x;
					otherColliders.SetActiveRecursively(false);
					if (newAmmoOnScreen)
					{
						newAmmoTouchedOnce = true;
					}
					magazineBoxCollider.size = new Vector3(0.3f, 0.3f, 0.05f);
				}
				ammoControlCurrentPosition = hit.point.y;
				ammoControlCurrentPositionX = hit.point.x;
				// Both offsets are scaled by 10, and x is negated. Example: a finger moving from y
				// 0.50 to 0.47 gives -0.3, below -0.25, so an attached magazine comes off and the
				// count drops to 0.
				ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10;
				ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX) * -10;
				if (ammoAttached)
				{
					// An attached magazine only follows downward drags.
					if (!(ammoControlOffset > 0))
					{
						Vector3 magazinePosition = ammoTransform.localPosition;
						magazinePosition.y = ammoCrateReturnPosition + ammoControlOffset;
						ammoTransform.localPosition = magazinePosition;
					}
					if (!(ammoControlOffset >= -0.25f) && ammoAttached)
					{
						ammoAttached = false;
						ammo = 0;
						audio.PlayOneShot(reload1);
					}
				}
				else
				{
					if (ammoOnscreen)
					{
						Vector3 magazinePosition = ammoTransform.localPosition;
						magazinePosition.y = ammoCrateReturnPosition + ammoControlOffset;
						ammoTransform.localPosition = magazinePosition;
					}
					if (newAmmoOnScreen)
					{
						// The replacement follows the finger from newAmmoReturnPosition, tilting
						// by 10 degrees per unit of height above -0.7; at local y -1.0 the tilt is
						// -3 degrees.
						ammoTransform.localPosition = newAmmoReturnPosition + new Vector3(ammoControlOffsetX, ammoControlOffset, 0f);
						float angle = (ammoTransform.localPosition.y + 0.7f) * 10f;
						Vector3 magazineAngles = ammoTransform.localEulerAngles;
						magazineAngles.z = angle;
						ammoTransform.localEulerAngles = magazineAngles;
						Vector3 position = ammoTransform.localPosition;
						// Inserted when its local position lands inside x 0.41..0.838 and y
						// -1.36..-0.74; that refills to 30 and marks it attached.
						if (!(position.x <= 0.41f) && !(position.x >= 0.838f) && !(position.y >= -0.74f) && !(position.y <= -1.36f) && !ammoAttached)
						{
							audio.PlayOneShot(reload2);
							gunBody.animation.Play("InsertClip");
							ParticleEmit();
							ammo = 30;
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
			// Grenade slide drag: the slide moves between its rest x and 0.315 unless a grenade is
			// being fired. Crossing 0.309 opens it fully, leaving rest marks it open, and falling
			// below 0.19 snaps it shut. Dropping below 0.309 clears the fully open state. Each
			// crossing also advances the grenade tutorial.
			if (hit.collider.name == "GrenadeSlideControl" && grenadeAttached)
			{
				cameraControlScript.SetNavigate(false);
				if (!GrenadeSlideOffsetCalc)
				{
					GrenadeSlideOffset = hit.point.x;
					GrenadeSlideOffsetCalc = true;
				}
				GrenadeSlideCalc = GrenadeSlideCurrentPosition + hit.point.x - GrenadeSlideOffset;
				if (!(GrenadeSlideCalc < GrenadeSlideReturnPosition) && !(GrenadeSlideCalc >= 0.315f) && !firingGrenade)
				{
					Vector3 grenadeSlidePosition = grenadeSlide.transform.position;
					grenadeSlidePosition.x = GrenadeSlideCalc;
					grenadeSlide.transform.position = grenadeSlidePosition;
				}
				if (!(GrenadeSlideCalc <= 0.309f) && (!grenadeSlideOpen || (!grenadeSlideOpenFull && !firingGrenade)))
				{
					audio.PlayOneShot(grenadeSlideOpenSound);
					grenadeSlideOpen = true;
					grenadeSlideOpenFull = true;
					Vector3 grenadeSlidePosition = grenadeSlide.transform.position;
					grenadeSlidePosition.x = 0.315f;
					grenadeSlide.transform.position = grenadeSlidePosition;
					if (tutorialGroup == 2 && isTutorialOn && !grenadeChambered)
					{
						tutorialStep = 2;
						tutorialText.texture = grenadeStep2;
						TutorialArrow.enabled = false;
						if (!tutorialGrenade.enabled)
						{
							StartCoroutine_Auto(FadeIn(tutorialGrenade));
						}
					}
				}
				if (!(GrenadeSlideCalc <= GrenadeSlideReturnPosition) && grenadeSlideClosedFull)
				{
					grenadeSlideClosedFull = false;
					grenadeSlideOpen = true;
					if (tutorialGroup == 2 && isTutorialOn && grenadeChambered)
					{
						tutorialStep = 3;
						tutorialText.texture = grenadeStep3;
						TutorialArrow.enabled = true;
						if (TutorialTrigger.enabled)
						{
							StartCoroutine_Auto(FadeOut(TutorialTrigger));
						}
						if (viewNormal)
						{
							Vector3 arrowPosition = TutorialArrow.transform.position;
							arrowPosition.x = 0.88f;
							TutorialArrow.transform.position = arrowPosition;
							Vector3 arrowScale = TutorialArrow.transform.localScale;
							arrowScale.x = 0.0652f;
							TutorialArrow.transform.localScale = arrowScale;
							arrowDestination = 0.57f;
						}
						else
						{
							Vector3 arrowPosition = TutorialArrow.transform.position;
							arrowPosition.x = 0.01f;
							TutorialArrow.transform.position = arrowPosition;
							Vector3 arrowScale = TutorialArrow.transform.localScale;
							arrowScale.x = -0.0652f;
							TutorialArrow.transform.localScale = arrowScale;
							arrowDestination = 0.331f;
						}
						if (!arrow2Animating)
						{
							StartCoroutine_Auto(AnimateArrow());
						}
					}
				}
				// Closing snaps the slide back to rest and marks it fully closed, which the
				// grenade trigger requires.
				if (!(GrenadeSlideCalc >= 0.19f) && grenadeSlideOpen)
				{
					grenadeSlideOpen = false;
					grenadeSlideClosedFull = true;
					audio.PlayOneShot(grenadeSlideCloseSound);
					Vector3 grenadeSlidePosition = grenadeSlide.transform.position;
					grenadeSlidePosition.x = GrenadeSlideReturnPosition;
					grenadeSlide.transform.position = grenadeSlidePosition;
					if (tutorialGroup == 2 && isTutorialOn && grenadeChambered)
					{
						tutorialStep = 4;
						tutorialText.texture = grenadeStep4;
						TutorialArrow.enabled = false;
						if (viewNormal)
						{
							TutorialTrigger.transform.position = new Vector3(0.407f, 0.499f, -1f);
						}
						else
						{
							TutorialTrigger.transform.position = new Vector3(0.52f, 0.27f, -1f);
						}
						if (isTutorialOn && !TutorialTrigger.enabled)
						{
							StartCoroutine_Auto(FadeIn(TutorialTrigger));
						}
					}
				}
				if (!(GrenadeSlideCalc >= 0.309f) && grenadeSlideOpenFull)
				{
					grenadeSlideOpenFull = false;
					if (tutorialGroup == 2 && !grenadeChambered && isTutorialOn)
					{
						tutorialStep = 1;
						tutorialText.texture = grenadeStep1;
						TutorialArrow.enabled = true;
						if (tutorialGrenade.enabled)
						{
							StartCoroutine_Auto(FadeOut(tutorialGrenade));
						}
						if (viewNormal)
						{
							Vector3 arrowPosition = TutorialArrow.transform.position;
							arrowPosition.x = 0.56f;
							TutorialArrow.transform.position = arrowPosition;
							Vector3 arrowScale = TutorialArrow.transform.localScale;
							arrowScale.x = -0.0652f;
							TutorialArrow.transform.localScale = arrowScale;
							arrowDestination = 0.88f;
						}
						else
						{
							Vector3 arrowPosition = TutorialArrow.transform.position;
							arrowPosition.x = 0.331f;
							TutorialArrow.transform.position = arrowPosition;
							Vector3 arrowScale = TutorialArrow.transform.localScale;
							arrowScale.x = 0.0652f;
							TutorialArrow.transform.localScale = arrowScale;
							arrowDestination = 0.01f;
						}
						if (!arrowAnimating)
						{
							StartCoroutine_Auto(AnimateArrow());
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Acts on a single press over a named collider on the gun: manual camera return after a
	/// grenade, the grenade trigger, the stock, the laser and torch switches, the fire selector and
	/// the rifle trigger. Nothing happens while isFiring is set.
	/// </summary>
	public virtual IEnumerator CheckColliders()
	{
		if (!isFiring)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = default(RaycastHit);
			if (Physics.Raycast(ray, out hit, 5f))
			{
				// Brings the camera back early; manualExplosionReturn stops FollowGrenade from
				// doing the same return again, then the launcher reappears after 0.5 s and is
				// usable 0.4 s later.
				if (hit.collider.name == "ReturnCameraControl")
				{
					manualExplosionReturn = true;
					followingGrenade = false;
					cameraControlScript.followingGrenade = false;
					grenadeFollowOffset = 0;
					smoothing = 25;
					yield return new WaitForSeconds(0.5f);
					if (!zoomedIn && !silenced)
					{
						if (viewNormal)
						{
							grenade.renderer.enabled = true;
							grenade.animation.Play("Appear");
						}
						else
						{
							grenadeReverse.renderer.enabled = true;
							grenadeReverse.animation.Play("Appear");
						}
					}
					else
					{
						grenadeButtonGUI.enabled = true;
					}
					yield return new WaitForSeconds(0.4f);
					grenadeOnScreen = true;
					firingGrenade = false;
					canChangeTutorial = true;
				}
				// A grenade fires only when chambered with the slide fully closed; the slide
				// collider is disabled briefly while it leaves.
				if (hit.collider.name == "GrenadeTriggerControl" && grenadeChambered && grenadeSlideClosedFull)
				{
					firingGrenade = true;
					grenadeOnScreen = false;
					StartCoroutine_Auto(DisableGrenadeSlide());
					FireGrenade();
				}
				if (hit.collider.name == "StockControl")
				{
					if (!stockOut)
					{
						gunBody.animation.Rewind("StockExtend");
						gunBody.animation.Play("StockExtend");
						stockOut = true;
					}
					else
					{
						gunBody.animation.Rewind("StockRetract");
						gunBody.animation.Play("StockRetract");
						stockOut = false;
					}
				}
				// The laser switch works only on the normal side and the torch switch only on the
				// other side, each when that item is attached.
				if (hit.collider.name == "LaserControl" && viewNormal && laserAttached)
				{
					if (laserBeamActive)
					{
						laserBeam.renderer.enabled = false;
						laserBeamActive = false;
						audio.PlayOneShot(laserBeamOffSound);
					}
					else
					{
						laserBeam.renderer.enabled = true;
						laserBeamActive = true;
						audio.PlayOneShot(laserBeamOnSound);
					}
				}
				if (hit.collider.name == "TorchControl" && !viewNormal && torchAttached)
				{
					if (torchBeamActive)
					{
						torchBeam.renderer.enabled = false;
						torchBeamActive = false;
						audio.PlayOneShot(torchOffSound);
					}
					else
					{
						torchBeam.renderer.enabled = true;
						torchBeamActive = true;
						audio.PlayOneShot(torchOnSound);
					}
				}
				if (hit.collider.name == "SelectorSwitchControl")
				{
					ToggleFireMode();
				}
				// Same firing rules as FireFromButton, except safety or an empty chamber give the
				// empty click, and semi fire holds the isFiring lock for 0.08 s instead of 0.2 s.
				if (hit.collider.name == "TriggerControl")
				{
					triggerHeldDown = true;
					cameraControlScript.SetNavigate(false);
					if (!autoFireHold)
					{
						currentTapReference = triggerTapReference;
					}
					if (!isBusy)
					{
						if (chambered && fireMode != 2)
						{
							StartCoroutine_Auto(FireGun());
							if (fireMode == 0)
							{
								StartCoroutine_Auto(ConstantFireTimer());
							}
							if (ammo == 0)
							{
								chambered = false;
							}
							if (ammo > 0)
							{
								ammo--;
								UpdateClip();
							}
							if (unlimitedAmmo && needsBump)
							{
								chambered = false;
							}
							if (fireMode == 0)
							{
								StartCoroutine_Auto(triggerHold());
							}
							else
							{
								StartCoroutine_Auto(SlowTriggerHold());
							}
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

	public virtual IEnumerator DisableGrenadeSlide()
	{
		grenadeSlideControlCollider.active = false;
		yield return new WaitForSeconds(0.2f);
		grenadeSlideControlCollider.active = true;
	}

	/// <summary>
	/// Emits a sixth of dirtLeft, rounded down by integer division, then lowers it by one. Example:
	/// 30 gives 5, 29 gives 4, 5 or fewer gives 0; once below zero it is reset to 0 on the next
	/// call before dividing.
	/// </summary>
	public virtual void ParticleEmit()
	{
		if (dirtLeft <= 0)
		{
			dirtLeft = 0;
		}
		particlesToEmit = dirtLeft / 6;
		dirtLeft--;
		dirtParticles.Emit(RuntimeServices.UnboxInt32(particlesToEmit));
	}

	/// <summary>
	/// One shot's visuals and sounds: dirt, tutorial updates, the fire clip (GripFire with a grip),
	/// ejection port movement, a spent shell, then the muzzle flash and sound. The port returns to
	/// rest 0.05 s later.
	/// </summary>
	public virtual IEnumerator FireGun()
	{
		ParticleEmit();
		if (ammo == 0 && tutorialGroup == 1)
		{
			tutorialStep = 4;
			tutorialText.texture = tutorialStep4;
		}
		if (!firstBulletFired)
		{
			firstBulletFired = true;
			if (TutorialTrigger.enabled && tutorialGroup == 1)
			{
				StartCoroutine_Auto(FadeOut(TutorialTrigger));
			}
		}
		Vector3 portPosition = ejectionPort.transform.localPosition;
		portPosition.x = -1.5f;
		ejectionPort.transform.localPosition = portPosition;
		if (gripAttached)
		{
			gunBody.animation.Rewind("GripFire");
			gunBody.animation.Play("GripFire");
		}
		else
		{
			gunBody.animation.Rewind("Fire");
			gunBody.animation.Play("Fire");
		}
		Vector3 openPosition = ejectionPort.transform.localPosition;
		openPosition.x = -0.87f;
		ejectionPort.transform.localPosition = openPosition;
		StartCoroutine_Auto(EjectShell());
		Flash();
		yield return new WaitForSeconds(0.05f);
		Vector3 resetPosition = ejectionPort.transform.localPosition;
		resetPosition.x = ejectionPortResetPosition;
		ejectionPort.transform.localPosition = resetPosition;
	}

	/// <summary>
	/// Fires the grenade from the side in view, clears the chamber, blocks tutorial changes and
	/// starts following it with the camera.
	/// </summary>
	public virtual void FireGrenade()
	{
		canChangeTutorial = false;
		manualExplosionReturn = false;
		TutorialTrigger.enabled = false;
		if (viewNormal)
		{
			grenade.animation.Play("Fire");
			audio.PlayOneShot(grenadeFireSound);
			grenadeChambered = false;
			StartCoroutine_Auto(FollowGrenade());
		}
		else
		{
			grenadeReverse.animation.Play("Fire");
			audio.PlayOneShot(grenadeFireSound);
			grenadeChambered = false;
			StartCoroutine_Auto(FollowGrenade());
		}
	}

	/// <summary>
	/// Follow timeline: the camera pans slowly toward x offset 4.5. After 0.6 s the grenade hides
	/// and explodes, and after 1 s more the camera returns unless ReturnCameraControl did it first.
	/// The launcher reappears after 0.5 s more and is usable 0.4 s after that.
	/// </summary>
	public virtual IEnumerator FollowGrenade()
	{
		followingGrenade = true;
		cameraControlScript.followingGrenade = true;
		grenadeFollowOffset = 4.5f;
		smoothing = 2.5f;
		yield return new WaitForSeconds(0.6f);
		grenade.renderer.enabled = false;
		grenadeReverse.renderer.enabled = false;
		StartCoroutine_Auto(ExplodeGrenade());
		yield return new WaitForSeconds(1f);
		if (!manualExplosionReturn)
		{
			followingGrenade = false;
			cameraControlScript.followingGrenade = false;
			grenadeFollowOffset = 0;
			smoothing = 25;
			yield return new WaitForSeconds(0.5f);
			if (!zoomedIn && !silenced)
			{
				if (viewNormal)
				{
					grenade.renderer.enabled = true;
					grenade.animation.Play("Appear");
				}
				else
				{
					grenadeReverse.renderer.enabled = true;
					grenadeReverse.animation.Play("Appear");
				}
			}
			else
			{
				grenadeButtonGUI.enabled = true;
			}
			yield return new WaitForSeconds(0.4f);
			grenadeOnScreen = true;
			firingGrenade = false;
			canChangeTutorial = true;
		}
	}

	/// <summary>
	/// Shows the flash at scale 1.4, then 2, for about 0.033 s each, then hides it.
	/// </summary>
	public virtual IEnumerator GrenadeFlash()
	{
		flash.renderer.enabled = true;
		flash.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
		yield return new WaitForSeconds(0.033f);
		flash.transform.localScale = new Vector3(2f, 2f, 2f);
		yield return new WaitForSeconds(0.033f);
		flash.renderer.enabled = false;
	}

	/// <summary>
	/// Plays the explosion and emits 9 particles. In the grenade tutorial it hides the text for
	/// 2.25 s of real time, then restarts at step 1 with the arrow.
	/// </summary>
	public virtual IEnumerator ExplodeGrenade()
	{
		audio.PlayOneShot(grenadeExplodeSound);
		explosion.particleEmitter.Emit(9);
		if (tutorialGroup == 2 && isTutorialOn)
		{
			tutorialText.enabled = false;
			yield return new WaitForSeconds(2.25f * slowMoFactor);
			tutorialStep = 1;
			tutorialText.enabled = true;
			tutorialText.texture = grenadeStep1;
			if (viewNormal)
			{
				Vector3 arrowPosition = TutorialArrow.transform.position;
				arrowPosition.x = 0.56f;
				TutorialArrow.transform.position = arrowPosition;
				Vector3 arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = -0.0652f;
				TutorialArrow.transform.localScale = arrowScale;
				arrowDestination = 0.88f;
			}
			else
			{
				Vector3 arrowPosition = TutorialArrow.transform.position;
				arrowPosition.x = 0.331f;
				TutorialArrow.transform.position = arrowPosition;
				Vector3 arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = 0.0652f;
				TutorialArrow.transform.localScale = arrowScale;
				arrowDestination = 0.01f;
			}
			TutorialArrow.enabled = true;
			if (!arrowAnimating)
			{
				StartCoroutine_Auto(AnimateArrow());
			}
		}
	}

	/// <summary>
	/// Shows the next pooled shell on its first sprite frame, plays its Eject clip and spins it at
	/// a random speed. After a delay it plays the next shell sound in round robin.
	/// </summary>
	public virtual IEnumerator EjectShell()
	{
		GameObject ejectedShell = null;
		int shellReference = ejectShellReference;
		switch (shellReference)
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
		}
		ejectedShell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f, 0f));
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		int randomShellSpeed = UnityEngine.Random.Range(0, 2);
		if (randomShellSpeed == 0)
		{
			StartCoroutine_Auto(ShellSpinSlow(ejectedShell));
		}
		else
		{
			StartCoroutine_Auto(ShellSpinFast(ejectedShell));
		}
		// ejectShellReference / 10 is integer division, so for references 1 to 8 it adds 0 and the
		// wait is 0.6 s of game time.
		float waitTime = 0.6f + ejectShellReference / 10;
		ejectShellReference %= 8;
		ejectShellReference++;
		yield return new WaitForSeconds(waitTime);
		shellSoundMaker[shellSoundEmitter].Stop();
		shellSoundMaker[shellSoundEmitter].Play();
		shellSoundEmitter++;
		if (shellSoundEmitter == shellSoundMaker.Length)
		{
			shellSoundEmitter = 0;
		}
	}

	/// <summary>
	/// Walks a 7-column sprite sheet with columns 0.125 wide and rows 0.0625 tall: 7 columns by
	/// rows 0 to 3, then by rows 4 to 7, so 56 frames at animationFrameTime each, about 0.9 s at
	/// 0.016.
	/// </summary>
	public virtual IEnumerator ShellSpinSlow(GameObject shell)
	{
		yield return new WaitForSeconds(0.02f);
		float i = 1f;
		while (i < 8f)
		{
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.0625f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.1875f));
			yield return new WaitForSeconds(animationFrameTime);
			i += 1f;
		}
		float i2 = 1f;
		while (i2 < 8f)
		{
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.25f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.3125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.375f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.4375f));
			yield return new WaitForSeconds(animationFrameTime);
			i2 += 1f;
		}
	}

	/// <summary>
	/// Same sheet in half the rows (every other row), repeated twice, so also 56 frames but with
	/// larger jumps between them.
	/// </summary>
	public virtual IEnumerator ShellSpinFast(GameObject shell)
	{
		int p = 0;
		while (p < 2)
		{
			float i = 1f;
			while (i < 8f)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0f));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
				i += 1f;
			}
			float i2 = 1f;
			while (i2 < 8f)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.25f));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.375f));
				yield return new WaitForSeconds(animationFrameTime);
				i2 += 1f;
			}
			p++;
		}
	}

	/// <summary>
	/// Shows the texture for 0 to 30 rounds; other counts leave the indicator unchanged. With
	/// unlimited ammo, reaching 1 refills to 30 while the indicator keeps the 1 texture until the
	/// next update.
	/// </summary>
	public virtual void UpdateClip()
	{
		int remaining = ammo;
		switch (remaining)
		{
		case 0:
			clipIndicator.texture = ammo0;
			break;
		case 1:
			clipIndicator.texture = ammo1;
			if (unlimitedAmmo)
			{
				ammo = 30;
			}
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
		case 21:
			clipIndicator.texture = ammo21;
			break;
		case 22:
			clipIndicator.texture = ammo22;
			break;
		case 23:
			clipIndicator.texture = ammo23;
			break;
		case 24:
			clipIndicator.texture = ammo24;
			break;
		case 25:
			clipIndicator.texture = ammo25;
			break;
		case 26:
			clipIndicator.texture = ammo26;
			break;
		case 27:
			clipIndicator.texture = ammo27;
			break;
		case 28:
			clipIndicator.texture = ammo28;
			break;
		case 29:
			clipIndicator.texture = ammo29;
			break;
		case 30:
			clipIndicator.texture = ammo30;
			break;
		}
	}

	/// <summary>
	/// Silenced guns only play the silenced sound; otherwise the muzzle flash restarts from frame 0
	/// and the next pooled gunshot source plays.
	/// </summary>
	public virtual void Flash()
	{
		if (silenced)
		{
			audio.PlayOneShot(silencedGunShot);
			return;
		}
		newMuzzleFlash.active = true;
		newMuzzleAnimationScript.animationIndex = 0;
		soundMaker[soundEmitter].Stop();
		soundMaker[soundEmitter].Play();
		soundEmitter++;
		if (soundEmitter == soundMaker.Length)
		{
			soundEmitter = 0;
		}
	}

	/// <summary>
	/// Like EjectShell but for a live round from the bullet pool: the sprite starts at offset (0,
	/// 0.5), and after 0.6 s the full-round sound plays.
	/// </summary>
	public virtual IEnumerator EjectBullet()
	{
		GameObject ejectedShell = null;
		int shellReference = ejectShellReference;
		switch (shellReference)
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
		}
		ejectedShell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0.5f));
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		int spinPattern = UnityEngine.Random.Range(0, 2);
		if (spinPattern == 0)
		{
			StartCoroutine_Auto(ShellSpinSlow(ejectedShell));
		}
		else
		{
			StartCoroutine_Auto(ShellSpinFast(ejectedShell));
		}
		int spinSpeed = 0;
		if (isSlowMo)
		{
			spinSpeed = UnityEngine.Random.Range(0, 2);
		}
		float waitTime = 0.6f + ejectShellReference / 10;
		ejectShellReference %= 8;
		ejectShellReference++;
		yield return new WaitForSeconds(waitTime);
		audio.PlayOneShot(shellFull);
	}

	/// <summary>
	/// Walks the bullet rows from 0.5 downward: 8 rows stepping columns by 1 + fast, then 6 rows
	/// stepping by 2; fast 0 visits columns 0 to 7, fast 1 every other column.
	/// </summary>
	public virtual IEnumerator BulletSpin(GameObject bullet, int fast)
	{
		yield return new WaitForSeconds(0.02f);
		float j = 0f;
		while (j < 8f)
		{
			float i = 0f;
			while (i < 8f)
			{
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5f + j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i = i + 1f + (float)fast;
			}
			j += 1f;
		}
		j = 0f;
		while (j < 6f)
		{
			float i = 0f;
			while (i < 8f)
			{
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5f + j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i += 2f;
			}
			j += 1f;
		}
	}

	/// <summary>
	/// Holds the isFiring lock for 0.2 s of game time after an auto or button shot.
	/// </summary>
	public virtual IEnumerator triggerHold()
	{
		isFiring = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
	}

	public virtual IEnumerator SlowTriggerHold()
	{
		isFiring = true;
		yield return new WaitForSeconds(0.08f);
		isFiring = false;
	}

	public virtual void CheckSlide()
	{
	}

	public virtual void ToggleFilteredTexture()
	{
	}

	/// <summary>
	/// Fades a GUI texture in from alpha 0 to 0.5 in steps of 0.025, one per frame (20 frames).
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn)
	{
		Color color = fadeIn.color;
		color.a = 0f;
		fadeIn.color = color;
		fadeIn.enabled = true;
		for (float i = 0f; i < 0.5f; i += 0.025f)
		{
			Color fadeColor = fadeIn.color;
			fadeColor.a = i;
			fadeIn.color = fadeColor;
			yield return null;
		}
		Color finalColor = fadeIn.color;
		finalColor.a = 0.5f;
		fadeIn.color = finalColor;
	}

	/// <summary>
	/// Fades from 0.5 to 0 over 20 frames, disables the texture and resets its alpha to 0.5 so the
	/// next enable starts visible.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut)
	{
		for (float i = 0.5f; i > 0f; i -= 0.025f)
		{
			Color fadeColor = fadeOut.color;
			fadeColor.a = i;
			fadeOut.color = fadeColor;
			yield return null;
		}
		fadeOut.enabled = false;
		Color finalColor = fadeOut.color;
		finalColor.a = 0.5f;
		fadeOut.color = finalColor;
	}

	/// <summary>
	/// Plays the collapse clip, the slow-motion variant when slow motion is on, and marks the stock
	/// collapsed after 0.25 s; stockMoving is true in between.
	/// </summary>
	public virtual IEnumerator CollapseStock()
	{
		stockMoving = true;
		audio.PlayOneShot(stockSlideSound);
		if (isSlowMo)
		{
			gunBody.animation.Play("StockCollapseSM");
		}
		else
		{
			gunBody.animation.Play("StockCollapse");
		}
		yield return new WaitForSeconds(0.25f);
		stockMoving = false;
		stockExtended = false;
	}

	public virtual IEnumerator ExtendStock()
	{
		stockMoving = true;
		audio.PlayOneShot(stockSlideSound);
		if (isSlowMo)
		{
			gunBody.animation.Play("StockExtendSM");
		}
		else
		{
			gunBody.animation.Play("StockExtend");
		}
		yield return new WaitForSeconds(0.25f);
		stockMoving = false;
		stockExtended = true;
	}

	/// <summary>
	/// Looks up the camera control and muzzle animation components on their objects and hides the
	/// muzzle flash until the first shot.
	/// </summary>
	public virtual void Main()
	{
		cameraControlScript = mainCamera.GetComponent(typeof(HK416CameraControl)) as HK416CameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
