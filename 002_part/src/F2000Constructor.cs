/*
 * Runs an interactive touch-screen rifle model: it turns taps, drags and device shakes into moving
 * gun parts, sounds, animations, an ammo count and an on-screen tutorial. Update is the hub: on
 * touch-down it passes the finger position to the Check* hit tests for whichever menu is showing.
 * While the finger is held it calls SlideTouch to drag the charging slide, magazine or grenade
 * slide, and on release it settles the slide, chambers a round and clears drag state. Shots go
 * through FireFromButton or CheckColliders into FireGun, which plays the fire clip, ejects a shell
 * and calls Flash; ConstantFireTimer repeats this in fire mode 0 while the tap reference is
 * unchanged. Shared flags such as isBusy, isFiring, chambered and ammo, plus timed coroutines,
 * keep actions from overlapping. cameraControlScript must be assigned before Start runs.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>
/// The public fields are scene objects, textures and clips assigned outside this code, plus flags
/// that the methods below read and write directly instead of passing values.
/// </summary>
[Serializable]
public class F2000Constructor : MonoBehaviour
{
	/// <summary>
	/// Plays the Fire, ClipOut, ClipIn, ClipAppear, Bump, InsertClip and stock clips; its renderer
	/// is hidden while the other side of the gun is viewed.
	/// </summary>
	public GameObject gunBody;

	/// <summary>
	/// SlideTouch moves it along world x between -0.105 and slideReturnPosition; Update snaps it to
	/// -0.105 at full pull and back to slideReturnPosition on release.
	/// </summary>
	public GameObject slide;

	public GameObject knife;

	public GameObject innerBarrel;

	/// <summary>
	/// Grenade model for the normal view; grenadeReverse is the one shown when viewNormal is false.
	/// </summary>
	public GameObject grenade;

	public GameObject grenadeReverse;

	/// <summary>
	/// ExplodeGrenade emits 9 particles from its legacy particle emitter.
	/// </summary>
	public GameObject explosion;

	public GameObject flash;

	/// <summary>
	/// Activated by Flash for each unsilenced shot, with its animation index reset to 0.
	/// </summary>
	public GameObject newMuzzleFlash;

	/// <summary>
	/// cacheReturnPosition makes its transform ammoTransform and parents magazineCollider to it, so
	/// the collider follows the dragged magazine.
	/// </summary>
	public GameObject clipFull;

	public GameObject trigger;

	public GameObject slideHandle;

	/// <summary>
	/// Moves along world x between 0.246 (closed) and 0.398 (fully open).
	/// </summary>
	public GameObject grenadeSlide;

	public GameObject grenadeSlideBack;

	public GameObject launcherShadow;

	public GameObject launcherShadowOtherSide;

	public GameObject gunBack;

	public GameObject grenadeSlideOtherSide;

	public GameObject grenadeSlideBackOtherSide;

	/// <summary>
	/// ToggleFireMode enables exactly one of the auto, semi and safe switch renderers, on the side
	/// currently viewed.
	/// </summary>
	public GameObject safetySwitchAuto;

	public GameObject safetySwitchAutoOtherSide;

	public GameObject safetySwitchSemi;

	public GameObject safetySwitchSemiOtherSide;

	public GameObject safetySwitchSafe;

	public GameObject safetySwitchSafeOtherSide;

	public GameObject grenadeLauncher;

	public GameObject grenadeLauncherOtherSide;

	public GameObject scope;

	public GameObject scopeOtherSide;

	public GameObject magazineBullet;

	/// <summary>
	/// DisableGrenadeSlide turns this off for 0.2 s right after a grenade is fired.
	/// </summary>
	public GameObject grenadeSlideControlCollider;

	public Transform GrenadeSlideTransform;

	public GameObject fireModeCollider;

	public GameObject magazineCollider;

	/// <summary>
	/// Grown to 0.3 x 0.3 while the magazine is being dragged and set back to 0.09 x 0.12 on
	/// release, so a fast drag keeps hitting it.
	/// </summary>
	public BoxCollider magazineBoxCollider;

	/// <summary>
	/// Switched off when a magazine drag starts and back on at release, so the drag raycasts do not
	/// hit other controls.
	/// </summary>
	public GameObject otherColliders;

	public GameObject slideColliderControl;

	public Camera mainCamera;

	/// <summary>
	/// Set when the settings tab is tapped inside the accessories menu; ToggleSettings then returns
	/// to settings instead of closing both menus, and clears it.
	/// </summary>
	public bool backToSettings;

	/// <summary>
	/// Screen position of the latest touch-down; every Check* hit test uses this, not the current
	/// pointer position.
	/// </summary>
	private Vector3 fingerPos;

	/// <summary>
	/// Stays false until the first touch release, which only sets it; touch-down, hold and the
	/// hardware keys are ignored before then, so the touch that entered the scene does not press a
	/// control.
	/// </summary>
	public bool firstTouch;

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

	public GUITexture GUIControlReloadGrenade;

	public GUITexture GUIControlGrenade;

	public GUITexture GUIControlNormal;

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

	public GUITexture silencerAttachedGUI;

	public Texture2D silencerAttachedTexture;

	public Texture2D silencerDetachedTexture;

	public GUITexture midAccessoriesGUI;

	public Texture2D infaredTexture;

	public Texture2D torchTexture;

	public Texture2D infaredAndTorchTexture;

	public GUITexture lowerAccessoriesGUI;

	public Texture2D grenadeTexture;

	public Texture2D grenadeDetachedTexture;

	public GUITexture upperAccessoriesGUI;

	public Texture2D scopeTexture;

	public Texture2D nothingTexture;

	public GUITexture knifeAttachedGUI;

	public GUITexture switchIndicator;

	public Texture2D switchAuto;

	public Texture2D switchSemi;

	public Texture2D switchSafe;

	public GUITexture grenadeButtonGUI;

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
	/// Step within the current tutorialGroup: group 1 shows tutorialStep1 to tutorialStep4, group 2
	/// shows grenadeStep1 to grenadeStep4.
	/// </summary>
	public int tutorialStep = 1;

	/// <summary>
	/// 1 for the rifle lesson, 2 for the grenade launcher lesson; set by Tutorial556 and
	/// TutorialGrenade.
	/// </summary>
	public int tutorialGroup = 1;

	public bool isTutorialOn;

	/// <summary>
	/// Guards so only one AnimateArrow loop runs for step 1; arrow2Animating does the same for step
	/// 3.
	/// </summary>
	public bool arrowAnimating;

	public bool arrow2Animating;

	/// <summary>
	/// Screen x, as a fraction of the screen, that AnimateArrow eases the arrow toward; each step
	/// sets its own start and destination for each view side.
	/// </summary>
	public float arrowDestination;

	/// <summary>
	/// Cleared when step 3 begins; the next FireGun sets it and fades out the trigger hint once.
	/// </summary>
	public bool firstBulletFired;

	public Transform cameraTransform;

	/// <summary>
	/// Texture chosen by UpdateClip; its x scale is negated while the other side is viewed,
	/// mirroring it.
	/// </summary>
	public GUITexture clipIndicator;

	public Texture2D ammoBump;

	/// <summary>
	/// UpdateClip picks one of ammo0 to ammo30 by the exact value of ammo; a value outside 0 to 30
	/// leaves the texture as it was.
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

	public AudioClip grenadeSlideOpenSound;

	public AudioClip grenadeSlideCloseSound;

	public AudioClip grenadeLoadSound;

	public AudioClip grenadeFireSound;

	public AudioClip grenadeExplodeSound;

	public AudioClip laserBeamOnSound;

	public AudioClip laserBeamOffSound;

	public AudioClip stockSlideSound;

	/// <summary>
	/// True while a touch that began on the fire button or the trigger control is down; every
	/// release clears it, which ends auto fire in CheckAutoFire.
	/// </summary>
	public bool triggerHeldDown;

	/// <summary>
	/// True for 0.11 s after each release. A press inside that window keeps the old
	/// currentTapReference, which no longer equals the incremented triggerTapReference, so
	/// ConstantFireTimer will not chain auto fire from it.
	/// </summary>
	public bool autoFireHold;

	public bool isSettingsMenu;

	public bool isAccessoriesMenu;

	public bool isSwiping;

	/// <summary>
	/// Held true by triggerHold for 0.2 s or SlowTriggerHold for 0.08 s; it blocks shake firing,
	/// button firing, Reload, CheckColliders and bullet ejection on full pull.
	/// </summary>
	public bool isFiring;

	/// <summary>
	/// Set for the whole of Reload and for one frame by ToggleSettings; it blocks firing and
	/// opening settings.
	/// </summary>
	public bool isBusy;

	/// <summary>
	/// Set once SlideTouch hits the slide control during the current touch; the release handler
	/// uses it to play the let-go sound and decide whether to chamber.
	/// </summary>
	public bool userSliding;

	public bool triggerSliding;

	/// <summary>
	/// A round is ready to fire. Only a slide release after a full pull with ammo above 0 sets it;
	/// firing with ammo at 0 clears it.
	/// </summary>
	public bool chambered;

	/// <summary>
	/// While set, UpdateClip refills ammo to 30 when the count reaches 1.
	/// </summary>
	public bool unlimitedAmmo;

	public bool regularThumbstick;

	public bool triggerPulledBack;

	/// <summary>
	/// Read by the camera easing in Update, Zoom, Flash and the grenade reappear code; when set,
	/// Flash plays the silenced clip and shows no muzzle flash.
	/// </summary>
	public bool silenced;

	public bool knifeActive;

	public bool textureFiltered;

	/// <summary>
	/// True while the camera tracks a fired grenade; it blocks switching sides.
	/// </summary>
	public bool followingGrenade;

	/// <summary>
	/// True from a grenade trigger pull until the grenade reappears; it freezes the grenade slide.
	/// </summary>
	public bool firingGrenade;

	/// <summary>
	/// False while a fired grenade is away; ReloadGrenade needs it true.
	/// </summary>
	public bool grenadeOnScreen = true;

	public bool canChangeTutorial = true;

	public bool zooming;

	public bool zoomedIn;

	public bool zoomedOut;

	/// <summary>
	/// Set when the return control is tapped during a grenade follow, so FollowGrenade skips its
	/// own timed return.
	/// </summary>
	public bool manualExplosionReturn;

	public bool isSlowMo;

	/// <summary>
	/// Set once slideOffset holds the hit x where this drag began; cleared on release, so each drag
	/// is measured from its own start. GrenadeSlideOffsetCalc works the same way for the grenade
	/// slide.
	/// </summary>
	public bool slideOffsetCalc;

	public bool GrenadeSlideOffsetCalc;

	public bool triggerOffsetCalc;

	/// <summary>
	/// Set when a drag pulls slideCalc below -0.103, so the pull-back sound, tutorial change and
	/// bullet ejection happen once per pull; release chambers only if it is set.
	/// </summary>
	public bool hammerSoundHasTriggered;

	/// <summary>
	/// When set, the next qualifying shake clears it and runs Bump instead of firing.
	/// </summary>
	public bool needsBump;

	/// <summary>
	/// Cleared on slide release; Bump plays BumpToplock instead of Bump while it is set.
	/// </summary>
	public bool topLock;

	/// <summary>
	/// Grenade slide state: open once past x 0.248, fully open at 0.398, closed full at or below
	/// 0.248. Firing needs grenadeSlideClosedFull and grenadeChambered; reloading needs
	/// grenadeSlideOpenFull.
	/// </summary>
	public bool grenadeSlideOpen;

	public bool grenadeLoadingAuto;

	public bool grenadeChambered;

	public bool grenadeSlideOpenFull;

	public bool grenadeSlideClosedFull = true;

	/// <summary>
	/// True for the whole of ToggleOtherSide; CheckOtherSide will not start another switch
	/// meanwhile.
	/// </summary>
	public bool movingToOtherSide;

	public bool stockTouched;

	public float stockTouchOriginal;

	public bool stockExtended = true;

	public bool stockMoving;

	public bool scopeAttached;

	public bool laserAttached = true;

	public bool infaredAttached = true;

	public bool torchAttached = true;

	public bool silencerAttached = true;

	public bool grenadeAttached;

	public bool nothingAttached;

	public bool laserBeamOn;

	public bool torchOn;

	public bool rearSightUp = true;

	public bool frontSightUp = true;

	/// <summary>
	/// True for the default side; every show or hide picks the normal object or its OtherSide twin
	/// from this flag.
	/// </summary>
	public bool viewNormal = true;

	/// <summary>
	/// Z offset added to originalCameraPosition: 0 on the normal side, 3.4 on the other side, 1.72
	/// midway during a switch.
	/// </summary>
	public float viewDifferentOffset;

	/// <summary>
	/// Y lift of 0.175 during a side switch; only the full-vector camera easing in Update uses it.
	/// </summary>
	public float viewHeightJumpOffset;

	/// <summary>
	/// Rounds left, 0 to 30; chambering takes one, so a full magazine of 30 plus the chamber step
	/// yields 30 shots.
	/// </summary>
	public int ammo = 30;

	public int zoomDirection;

	public int zoomPivot;

	public int triggerTapReference;

	public int currentTapReference;

	/// <summary>
	/// Cycles 0, 1, 2 in ToggleFireMode, matching the switchAuto, switchSemi and switchSafe
	/// textures. Mode 0 repeats shots through ConstantFireTimer, mode 2 blocks firing, mode 1 fires
	/// once per press.
	/// </summary>
	public int fireMode;

	/// <summary>
	/// Slot 1 to 8, shared by EjectShell and EjectBullet, so shells and bullets advance the same
	/// counter.
	/// </summary>
	public int ejectShellReference = 1;

	public int ejectBulletReference = 1;

	/// <summary>
	/// World x of the first slide hit in the current drag.
	/// </summary>
	public float slideOffset;

	/// <summary>
	/// Requested slide x: slideReturnPosition plus how far the finger has moved since the drag
	/// began; the release volume is also derived from it.
	/// </summary>
	public float slideCalc;

	public float slideReturnPosition;

	public float GrenadeSlideOffset;

	public float GrenadeSlideCalc;

	public float GrenadeSlideReturnPosition;

	/// <summary>
	/// Grenade slide x recorded at each release; the next drag adds the finger movement to it, so
	/// the slide starts where it was left.
	/// </summary>
	public float GrenadeSlideCurrentPosition;

	public float triggerOffset;

	public float triggerCalc;

	public float triggerReturnPosition;

	/// <summary>
	/// 1 normally, 0.25 in slow motion. Waits of WaitForSeconds(t * slowMoFactor) and lerps using
	/// Time.deltaTime / slowMoFactor run in scaled time, so they keep the same real duration: 0.016
	/// × 0.25 scaled seconds at time scale 0.25 is still 0.016 real seconds.
	/// </summary>
	public float slowMoFactor;

	public float inputAcceleration;

	/// <summary>
	/// Low-pass filtered accelerometer axes used by FixedUpdate; myAccelerometer2 and 3 hold y and
	/// z.
	/// </summary>
	public float myAccelerometer1;

	public float myAccelerometer2;

	public float myAccelerometer3;

	/// <summary>
	/// Time of the last shake that passed the threshold.
	/// </summary>
	public float lastTime;

	public float topLockOffset;

	public float animationFrameTime;

	/// <summary>
	/// X offset of 4.5 added to the camera target while following a grenade, 0 otherwise.
	/// </summary>
	public float grenadeFollowOffset;

	/// <summary>
	/// Camera lerp rate: 25 normally, 2.5 while following a grenade, so the camera trails it
	/// slowly.
	/// </summary>
	public float smoothing = 25f;

	public Vector3 originalCameraPosition;

	/// <summary>
	/// True for the whole of a magazine drag; once set, SlideTouch keeps treating each hit as
	/// magazine movement even if the ray hits another collider.
	/// </summary>
	public bool ammoControlTouched;

	/// <summary>
	/// Hit y and x at the start of the magazine drag; the Current fields hold the latest hit.
	/// </summary>
	public float ammoControlOriginalPosition;

	public float ammoControlCurrentPosition;

	public bool ammoAttached = true;

	/// <summary>
	/// (current y - start y) × 10, negative when dragging down; for example a 0.03 drop gives -0.3.
	/// </summary>
	public float ammoControlOffset;

	public float ammoControlAdjustedOffset;

	/// <summary>
	/// Local y of the seated magazine, read once by cacheReturnPosition.
	/// </summary>
	public float ammoCrateReturnPosition;

	/// <summary>
	/// The old magazine is still visible; after detaching it falls until its local y goes below -7.
	/// </summary>
	public bool ammoOnscreen = true;

	/// <summary>
	/// A replacement magazine is waiting to be dragged into place.
	/// </summary>
	public bool newAmmoOnScreen;

	public Transform ammoTransform;

	/// <summary>
	/// Extra fall per frame: each frame drops 0.05 plus this, then it grows by 0.015, giving drops
	/// of 0.05, 0.065, 0.08 and so on.
	/// </summary>
	public float ammoAcceleration;

	public bool ammoNeedsGuiding;

	/// <summary>
	/// Local position the replacement magazine is dragged relative to.
	/// </summary>
	public Vector3 newAmmoReturnPosition;

	public float ammoControlOriginalPositionX;

	public float ammoControlCurrentPositionX;

	/// <summary>
	/// (current x - start x) × -10, so moving the finger toward negative x moves the magazine
	/// toward positive x.
	/// </summary>
	public float ammoControlOffsetX;

	/// <summary>
	/// The replacement magazine only falls away after it has been touched once and then let go.
	/// </summary>
	public bool newAmmoTouchedOnce;

	/// <summary>
	/// True while Reload or GetNewAmmo runs; it blocks dragging the grenade slide.
	/// </summary>
	public bool gettingAmmo;

	public F2000CameraControl cameraControlScript;

	public AnimatedTextureUV newMuzzleAnimationScript;

	public float speed = 5f;

	public Vector3 swipeVector = Vector3.zero;

	public float deceleration = 0.8f;

	/// <summary>
	/// Eight shell objects reused in turn by EjectShell; bullet1 to bullet8 are the same for
	/// EjectBullet.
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
	/// Copied from the camera control's touch pad each Update; while true, a held touch does not
	/// reach SlideTouch.
	/// </summary>
	public bool touchPadInUse;

	public bool touchPadHidden = true;

	/// <summary>
	/// Gunshot sources used in turn by Flash: each shot restarts the next source, leaving earlier
	/// shots playing; shellSoundMaker works the same way for shell sounds.
	/// </summary>
	public AudioSource[] soundMaker;

	public AudioSource[] shellSoundMaker;

	private int soundEmitter;

	private int shellSoundEmitter;

	/// <summary>
	/// On pause it sets a 120000 ms session continuation window and ends the analytics session; on
	/// resume it starts a new one.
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
	/// Sets up the scene: landscape orientation, cached camera position, a full magazine, cleared
	/// slide and trigger flags, hidden settings panels and the saved thumbstick direction.
	/// </summary>
	public virtual void Start()
	{
		FlurryAndroid.onPageView();
		FlurryAndroid.logEvent("Launched Gun - F2000", false);
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.texture = fastMo2DTexture;
		ammo = 30;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// ClampForever holds each gun clip on its last frame; SlideTouch switches to Once when a
		// drag begins.
		gunBody.animation.wrapMode = WrapMode.ClampForever;
		// Positions are read after a short delay in cacheReturnPosition, so slideReturnPosition
		// and ammoTransform stay unset for the first 0.2 s.
		StartCoroutine_Auto(cacheReturnPosition());
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		// PlayerPrefs.GetFloat returns 0 when the key is missing, so any stored value other than
		// -1, including none, gives the regular direction.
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
		// Time scale is global and survives scene loads, so it is reset here along with
		// slowMoFactor.
		Time.timeScale = 1;
		slowMoFactor = 1;
	}

	/// <summary>
	/// Waits 0.2 s, then caches the slide and grenade slide rest x, binds ammoTransform to the
	/// magazine and records its seated y. The replacement magazine's starting point is fixed at
	/// (1.87, -2.29, -0.16).
	/// </summary>
	public virtual IEnumerator cacheReturnPosition()
	{
		yield return new WaitForSeconds(0.2f);
		slideReturnPosition = slide.transform.position.x;
		GrenadeSlideReturnPosition = grenadeSlide.transform.position.x;
		ammoTransform = clipFull.transform;
		magazineCollider.transform.parent = ammoTransform;
		ammoCrateReturnPosition = ammoTransform.localPosition.y;
		newAmmoReturnPosition = new Vector3(1.87f, -2.29f, -0.16f);
	}

	/// <summary>
	/// Shake to fire. Each axis is smoothed with weight 0.1 on the new sample, and shakeMagnitude
	/// compares the current reading against the smoothed values.
	/// </summary>
	public virtual void FixedUpdate()
	{
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		// For example a jump of 2.5 on x from rest gives a smoothed value of 0.25 and a delta of
		// 2.25, which passes 2.2; a steady tilt keeps the deltas near 0.
		float shakeMagnitude = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
		// Reacts when shakeMagnitude reaches 2.2 and at least 0.5 s have passed. lastTime is
		// updated even when nothing fires, so a blocked jolt still starts a new 0.5 s wait.
		if (!(shakeMagnitude < 2.2f) && !(Time.time <= lastTime + 0.5f))
		{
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
	/// Runs in this order each frame: camera easing, hardware keys, falling magazines, the
	/// full-pull slide check, then touch down, release and hold handling.
	/// </summary>
	public virtual void Update()
	{
		bool expectedSliding = true;
		touchPadInUse = cameraControlScript.moveTouchPad.touchPadInUse;
		touchPadHidden = cameraControlScript.moveTouchPad.touchPadHidden;
		// Zoomed in, only z is eased; dividing by slowMoFactor keeps the same real-time speed in
		// slow motion.
		if (zoomedIn)
		{
			if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
			{
				float z = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25f / slowMoFactor);
				Vector3 cameraPosition = cameraTransform.position;
				cameraPosition.z = z;
				cameraTransform.position = cameraPosition;
			}
		}
		else if (!silenced)
		{
			if (mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset, 0f, viewDifferentOffset))
			{
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * smoothing);
			}
		}
		else if (!followingGrenade)
		{
			if (!RuntimeServices.EqualityOperator(mainCamera.transform.position.z, originalCameraPosition + new Vector3(0f, 0f, viewDifferentOffset)))
			{
				float z = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25f / slowMoFactor);
				Vector3 cameraPosition = cameraTransform.position;
				cameraPosition.z = z;
				cameraTransform.position = cameraPosition;
			}
		}
		else if (mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset, 0f, viewDifferentOffset))
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * smoothing);
		}
		// The back key returns to gun selection through the Loading scene, storing the target
		// scene name under the LoadLevel preference.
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
		// A detached old magazine falls with growing speed unless the finger holds it; once below
		// local y -7, GetNewAmmo brings in a replacement and the fall speed resets.
		if (!ammoAttached && ammoOnscreen)
		{
			if (!ammoControlTouched)
			{
				float droppedY = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
				Vector3 ammoPosition = ammoTransform.localPosition;
				ammoPosition.y = droppedY;
				ammoTransform.localPosition = ammoPosition;
				ammoAcceleration += 0.015f;
			}
			if (!(ammoTransform.localPosition.y >= -7f))
			{
				ammoOnscreen = false;
				StartCoroutine_Auto(GetNewAmmo());
				ammoAcceleration = 0;
			}
		}
		// The replacement magazine falls the same way, but only after it has been touched once and
		// let go.
		if (newAmmoOnScreen && !ammoAttached)
		{
			if (!ammoControlTouched && newAmmoTouchedOnce)
			{
				float droppedY = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
				Vector3 ammoPosition = ammoTransform.localPosition;
				ammoPosition.y = droppedY;
				ammoTransform.localPosition = ammoPosition;
				ammoAcceleration += 0.015f;
			}
			if (!(ammoTransform.localPosition.y >= -7f))
			{
				newAmmoOnScreen = false;
				StartCoroutine_Auto(GetNewAmmo());
				ammoAcceleration = 0;
				newAmmoTouchedOnce = false;
			}
		}
		// A full pull is reached when the drag asks for x below -0.103; this block then runs once
		// per pull because it sets hammerSoundHasTriggered.
		if (userSliding == expectedSliding && !(slideCalc >= -0.103f) && !hammerSoundHasTriggered)
		{
			Vector3 slidePosition = slide.transform.position;
			slidePosition.x = -0.105f;
			slide.transform.position = slidePosition;
			audio.PlayOneShot(pullBack);
			hammerSoundHasTriggered = true;
			// In the rifle lesson, a full pull moves to step 2 (let go) if rounds remain, or to
			// step 4 (reload) if the magazine is empty.
			if (tutorialGroup == 1)
			{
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
			// A round already chambered is thrown out as a live bullet; this only animates, and
			// chambered stays set until release.
			if (chambered && !isFiring)
			{
				StartCoroutine_Auto(EjectBullet());
			}
		}
		// Touch-down goes to the gun controls, the accessories menu or the settings menu,
		// depending on which is open.
		if (Input.GetMouseButtonDown(0) && firstTouch)
		{
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			if (!isSettingsMenu)
			{
				CheckTutorial();
				CheckOtherSide();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				// Runs as a coroutine because the return-camera branch of CheckColliders waits
				// before showing the grenade again.
				StartCoroutine_Auto(CheckColliders());
				if (isTutorialOn)
				{
					CheckTutorial556();
					CheckTutorialGrenade();
				}
			}
			else if (isAccessoriesMenu)
			{
				CheckLowerRail();
				CheckUpperRail();
				CheckSettings();
				CheckCloseSettings();
				CheckBackToGunSelection();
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
		if (Input.GetMouseButtonUp(0))
		{
			if (firstTouch)
			{
				// Incrementing the tap reference makes any pending ConstantFireTimer stop its
				// chain, ending auto fire on release.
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
						// Volume grows with how far past -0.13 the drag went, up to 0.08:
						// slideCalc -0.21 gives 1, -0.19 gives 0.75, -0.16 gives 0.375; nothing
						// plays at 0.25 or below, that is for slideCalc above -0.15.
						float volume = 0f - slideCalc - 0.13f;
						volume = Mathf.Clamp(volume, 0, 0.08f);
						volume /= 0.08f;
						userSliding = false;
						if (!(volume <= 0.25f))
						{
							audio.PlayOneShot(letGo, volume);
						}
						topLock = false;
						topLockOffset = 0f;
						// Only a release after a full pull chambers: with ammo at 0 nothing is
						// chambered, otherwise a round moves from the count into the chamber.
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
										TutorialTrigger.transform.position = new Vector3(0.547f, 0.525f, -1f);
									}
									else
									{
										TutorialTrigger.transform.position = new Vector3(0.46f, 0.525f, -1f);
									}
									if (isTutorialOn && !TutorialTrigger.enabled)
									{
										StartCoroutine_Auto(FadeIn(TutorialTrigger));
									}
								}
							}
						}
						// The slide always returns to its rest x on release, whether or not the
						// pull was full.
						hammerSoundHasTriggered = false;
						Vector3 slidePosition = slide.transform.position;
						slidePosition.x = slideReturnPosition;
						slide.transform.position = slidePosition;
					}
					// Clearing these makes the next drag measure from its own starting hit, and
					// the grenade slide keeps its release x as the base for that drag.
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					GrenadeSlideOffsetCalc = false;
					GrenadeSlideCurrentPosition = grenadeSlide.transform.position.x;
					slideOffsetCalc = false;
					stockTouched = false;
					otherColliders.SetActiveRecursively(true);
					magazineCollider.active = true;
					// A magazine that was pulled but not detached snaps back to its seat, and the
					// enlarged drag collider shrinks back.
					if (ammoControlTouched)
					{
						if (ammoAttached)
						{
							Vector3 ammoPosition = ammoTransform.localPosition;
							ammoPosition.y = ammoCrateReturnPosition;
							ammoTransform.localPosition = ammoPosition;
						}
						magazineBoxCollider.size = new Vector3(0.09f, 0.12f, 0.05f);
					}
					ammoControlTouched = false;
				}
			}
			else
			{
				// The first release only arms input; it does not count as a tap.
				firstTouch = true;
			}
		}
		// While held, each frame drags whatever slide or magazine the finger is over, unless
		// settings are open or the camera touch pad is in use.
		if (Input.GetMouseButton(0) && firstTouch)
		{
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
			if (!isSettingsMenu && !touchPadInUse)
			{
				SlideTouch();
			}
		}
	}

	/// <summary>
	/// Starts Zoom unless one is already running; Zoom picks its direction from zoomedIn.
	/// </summary>
	public virtual void CheckZoom()
	{
		if (GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming)
		{
			StartCoroutine_Auto(Zoom());
			cameraControlScript.SetNavigate(flag: false);
		}
	}

	/// <summary>
	/// Same exit as the back key: time scale reset, target stored under LoadLevel, then the Loading
	/// scene.
	/// </summary>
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
	/// Toggles zoom by stepping the field of view once per 0.016 × slowMoFactor seconds. Zooming
	/// out goes 9 to 17 in 9 steps and ends at 18.25; zooming in goes 18.2 down to 10.2 in 9 steps
	/// and ends at 9.175. zooming is set for the whole run, so CheckZoom cannot start a second one.
	/// </summary>
	public virtual IEnumerator Zoom()
	{
		if (zoomedIn)
		{
			zooming = true;
			zoomedIn = false;
			if (grenadeAttached)
			{
				grenadeButtonGUI.enabled = false;
				if (viewNormal)
				{
					grenade.renderer.enabled = true;
				}
				else
				{
					grenadeReverse.renderer.enabled = true;
				}
			}
			cameraControlScript.zoomedIn = false;
			if (!silenced && !knifeActive)
			{
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
			}
			else
			{
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
			}
			GUIZoomButton.texture = zoomButtonInactiveGUI;
			for (float i = 9f; i < 18f; i += 1f)
			{
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
			yield break;
		}
		// While zoomed in, the grenade model is hidden and the grenade button overlay is shown
		// instead.
		if (grenadeAttached)
		{
			grenade.renderer.enabled = false;
			grenadeButtonGUI.enabled = true;
			if (viewNormal)
			{
				grenade.renderer.enabled = false;
			}
			else
			{
				grenadeReverse.renderer.enabled = false;
			}
		}
		GUIZoomButton.texture = zoomButtonActiveGUI;
		// Zooming in turns the tutorial off.
		if (isTutorialOn)
		{
			ToggleTutorialObjects();
		}
		zooming = true;
		zoomedIn = true;
		cameraControlScript.zoomedIn = true;
		cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
		for (float i = 18.2f; i > 10f; i -= 1f)
		{
			mainCamera.fieldOfView = i;
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
		mainCamera.fieldOfView = 9.175f;
		zooming = false;
	}

	public virtual void CheckSlowMo()
	{
		if (slowMoGUI.guiTexture.HitTest(fingerPos))
		{
			SlowMo();
			cameraControlScript.SetNavigate(flag: false);
		}
	}

	/// <summary>
	/// Toggles slow motion: time scale 0.25, audio pitch 0.75, camera speed 2 and a shell frame
	/// time of 0.01 scaled seconds, which is 0.04 s in real time; turning it off restores 1, 1, 1
	/// and 0.016.
	/// </summary>
	public virtual void SlowMo()
	{
		if (isSlowMo)
		{
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1f;
			slowMoGUI.texture = fastMo2DTexture;
			audio.pitch = 1f;
			Time.timeScale = 1;
			slowMoFactor = 1;
			cameraControlScript.speed = 1f;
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
			cameraControlScript.speed = 2f;
			animationFrameTime = 0.01f;
		}
	}

	public virtual void CheckLimitedAmmo()
	{
		if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos))
		{
			LimitAmmo();
			cameraControlScript.SetNavigate(flag: false);
		}
	}

	/// <summary>
	/// Turning unlimited ammo on also refills the count to 30.
	/// </summary>
	public virtual void LimitAmmo()
	{
		if (unlimitedAmmo)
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
			ammo = 30;
			UpdateClip();
		}
	}

	public virtual void CheckThumbstick()
	{
		if (thumbstickControlGUI.guiTexture.HitTest(fingerPos))
		{
			SetThumbstick();
			cameraControlScript.SetNavigate(flag: false);
		}
	}

	/// <summary>
	/// Saves the choice under thumbstickDirection, which Start reads back on the next load.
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
			cameraControlScript.SetNavigate(flag: false);
		}
	}

	/// <summary>
	/// Swaps the settings panel for the accessories panel; while isAccessoriesMenu is set, Update
	/// routes taps to the rail and menu checks.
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
		lowerAccessoriesGUI.enabled = true;
		upperAccessoriesGUI.enabled = true;
	}

	public virtual void CheckUpperRail()
	{
		if (upperAccessoriesGUI.guiTexture.HitTest(fingerPos))
		{
			ToggleUpperRail();
			cameraControlScript.SetNavigate(flag: false);
		}
	}

	/// <summary>
	/// Toggles the scope and the menu texture that shows it.
	/// </summary>
	public virtual void ToggleUpperRail()
	{
		if (scopeAttached)
		{
			scopeAttached = false;
			scope.renderer.enabled = false;
			audio.PlayOneShot(menuSound2);
			upperAccessoriesGUI.texture = nothingTexture;
			if (viewNormal)
			{
				scope.renderer.enabled = false;
			}
			else
			{
				scopeOtherSide.renderer.enabled = false;
			}
		}
		else
		{
			scopeAttached = true;
			scope.renderer.enabled = true;
			if (viewNormal)
			{
				scope.renderer.enabled = true;
			}
			else
			{
				scopeOtherSide.renderer.enabled = true;
			}
			audio.PlayOneShot(menuSound2);
			upperAccessoriesGUI.texture = scopeTexture;
		}
	}

	public virtual void CheckLowerRail()
	{
		if (lowerAccessoriesGUI.guiTexture.HitTest(fingerPos))
		{
			ToggleLowerRail();
			cameraControlScript.SetNavigate(flag: false);
		}
	}

	/// <summary>
	/// Toggles the grenade launcher parts for the side being viewed and the menu texture; detaching
	/// also hides both grenade models.
	/// </summary>
	public virtual void ToggleLowerRail()
	{
		if (grenadeAttached)
		{
			grenadeAttached = false;
			grenade.renderer.enabled = false;
			grenadeReverse.renderer.enabled = false;
			if (viewNormal)
			{
				grenadeLauncher.renderer.enabled = false;
				grenadeSlide.renderer.enabled = false;
				grenadeSlideBack.renderer.enabled = false;
				launcherShadow.renderer.enabled = false;
			}
			else
			{
				grenadeLauncherOtherSide.renderer.enabled = false;
				grenadeSlideOtherSide.renderer.enabled = false;
				grenadeSlideBackOtherSide.renderer.enabled = false;
				launcherShadowOtherSide.renderer.enabled = false;
			}
			audio.PlayOneShot(menuSound1);
			lowerAccessoriesGUI.texture = grenadeDetachedTexture;
		}
		else
		{
			grenadeAttached = true;
			if (viewNormal)
			{
				grenade.renderer.enabled = true;
				grenade.animation.Play("Appear");
			}
			else
			{
				grenadeReverse.renderer.enabled = false;
				grenadeReverse.animation.Play("Appear");
			}
			audio.PlayOneShot(menuSound2);
			lowerAccessoriesGUI.texture = grenadeTexture;
			if (viewNormal)
			{
				grenadeLauncher.renderer.enabled = true;
				grenadeSlide.renderer.enabled = true;
				grenadeSlideBack.renderer.enabled = true;
				launcherShadow.renderer.enabled = true;
			}
			else
			{
				grenadeLauncherOtherSide.renderer.enabled = true;
				grenadeSlideOtherSide.renderer.enabled = true;
				grenadeSlideBackOtherSide.renderer.enabled = true;
				launcherShadowOtherSide.renderer.enabled = true;
			}
		}
	}

	/// <summary>
	/// Eases the camera toward its side's base position over 31 steps of 0.016 × slowMoFactor
	/// seconds, about 0.5 s of real time.
	/// </summary>
	public virtual IEnumerator ReturnCamera()
	{
		for (int i = 1; i < 32; i++)
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0f, 0f, viewDifferentOffset), Time.deltaTime * 25f);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
	}

	/// <summary>
	/// Side switching waits for any switch in progress, grenade loading and grenade following to
	/// finish.
	/// </summary>
	public virtual void CheckOtherSide()
	{
		if (otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide && !grenadeLoadingAuto && !followingGrenade)
		{
			StartCoroutine_Auto(ToggleOtherSide());
		}
	}

	/// <summary>
	/// Switches sides in two phases. First it sets the midway offsets (z 1.72, y 0.175) so Update
	/// eases the camera out; after 0.25 s real time it swaps the renderers, turns the camera 180
	/// degrees and sets the final offset (3.4 or 0). The closing 0.2 s wait is not scaled by
	/// slowMoFactor, so it lasts 0.8 s real time in slow motion.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide()
	{
		movingToOtherSide = true;
		if (viewNormal)
		{
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBack.renderer.enabled = true;
			gunBody.renderer.enabled = false;
			slideHandle.renderer.enabled = true;
			slide.renderer.enabled = true;
			if (grenadeAttached)
			{
				grenadeLauncher.renderer.enabled = false;
				grenadeSlide.renderer.enabled = false;
				grenadeSlideBack.renderer.enabled = false;
				launcherShadow.renderer.enabled = false;
				grenadeLauncherOtherSide.renderer.enabled = true;
				grenadeSlideOtherSide.renderer.enabled = true;
				grenadeSlideBackOtherSide.renderer.enabled = true;
				launcherShadowOtherSide.renderer.enabled = true;
				// Zoomed in or silenced, the grenade model stays hidden and the grenade button is
				// shown instead.
				if (!zoomedIn && !silenced)
				{
					grenadeReverse.renderer.enabled = true;
					grenadeReverse.animation.Play("Appear");
					grenade.renderer.enabled = false;
				}
				else
				{
					grenadeButtonGUI.enabled = true;
				}
			}
			if (scopeAttached)
			{
				scope.renderer.enabled = false;
				scopeOtherSide.renderer.enabled = true;
			}
			// A negative x scale mirrors the ammo indicator for the reversed view.
			clipIndicator.transform.localScale = new Vector3(-0.08f, 0.2604f, 1f);
			// Tutorial arrows are moved to the mirrored spots and flipped by negating their x
			// scale, for the step currently shown.
			if (isTutorialOn)
			{
				if (tutorialGroup == 1)
				{
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = -0.0652f;
					TutorialArrow.transform.localScale = arrowScale;
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.235f;
					TutorialArrow.transform.position = arrowPosition;
					arrowDestination = 0.61f;
					TutorialTrigger.transform.position = new Vector3(0.369f, 0.421f, -1f);
				}
				else
				{
					if (tutorialStep == 1)
					{
						Vector3 arrowPosition = TutorialArrow.transform.position;
						arrowPosition.x = 0.19f;
						TutorialArrow.transform.position = arrowPosition;
						Vector3 arrowScale = TutorialArrow.transform.localScale;
						arrowScale.x = 0.0652f;
						TutorialArrow.transform.localScale = arrowScale;
						arrowDestination = 0.01f;
					}
					if (tutorialStep == 3)
					{
						Vector3 arrowPosition = TutorialArrow.transform.position;
						arrowPosition.x = 0.01f;
						TutorialArrow.transform.position = arrowPosition;
						Vector3 arrowScale = TutorialArrow.transform.localScale;
						arrowScale.x = -0.0652f;
						TutorialArrow.transform.localScale = arrowScale;
						arrowDestination = 0.19f;
					}
					if (tutorialStep == 4)
					{
						TutorialTrigger.transform.position = new Vector3(0.352f, 0.294f, -1f);
					}
				}
			}
			Vector3 localEulerAngles = mainCamera.transform.localEulerAngles;
			localEulerAngles.y = 180f;
			mainCamera.transform.localEulerAngles = localEulerAngles;
			viewDifferentOffset = 3.4f;
			viewHeightJumpOffset = 0f;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
			yield break;
		}
		viewNormal = true;
		viewDifferentOffset = 1.72f;
		viewHeightJumpOffset = 0.175f;
		yield return new WaitForSeconds(0.25f * slowMoFactor);
		gunBack.renderer.enabled = false;
		gunBody.renderer.enabled = true;
		slide.renderer.enabled = false;
		slideHandle.renderer.enabled = false;
		if (grenadeAttached)
		{
			grenadeLauncher.renderer.enabled = true;
			grenadeSlide.renderer.enabled = true;
			grenadeSlideBack.renderer.enabled = true;
			grenadeLauncherOtherSide.renderer.enabled = false;
			grenadeSlideOtherSide.renderer.enabled = false;
			grenadeSlideBackOtherSide.renderer.enabled = false;
			launcherShadowOtherSide.renderer.enabled = false;
			launcherShadow.renderer.enabled = true;
			if (!zoomedIn && !silenced)
			{
				grenadeReverse.renderer.enabled = false;
				grenade.renderer.enabled = true;
				grenade.animation.Play("Appear");
			}
			else
			{
				grenadeButtonGUI.enabled = true;
			}
		}
		if (scopeAttached)
		{
			scope.renderer.enabled = true;
			scopeOtherSide.renderer.enabled = false;
		}
		clipIndicator.transform.localScale = new Vector3(0.08f, 0.2604f, 1f);
		if (isTutorialOn)
		{
			if (tutorialGroup == 1)
			{
				Vector3 arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = 0.0652f;
				TutorialArrow.transform.localScale = arrowScale;
				Vector3 arrowPosition = TutorialArrow.transform.position;
				arrowPosition.x = 0.66f;
				TutorialArrow.transform.position = arrowPosition;
				arrowDestination = 0.4f;
				TutorialTrigger.transform.position = new Vector3(0.547f, 0.525f, -1f);
			}
			else
			{
				if (tutorialStep == 1)
				{
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.701f;
					TutorialArrow.transform.position = arrowPosition;
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = -0.0652f;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.89f;
				}
				if (tutorialStep == 3)
				{
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.89f;
					TutorialArrow.transform.position = arrowPosition;
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = 0.0652f;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.701f;
				}
				if (tutorialStep == 4)
				{
					TutorialTrigger.transform.position = new Vector3(0.48f, 0.294f, -1f);
				}
			}
		}
		Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
		cameraAngles.y = 0f;
		mainCamera.transform.localEulerAngles = cameraAngles;
		viewDifferentOffset = 0f;
		viewHeightJumpOffset = 0f;
		yield return new WaitForSeconds(0.2f);
		movingToOtherSide = false;
	}

	public virtual void CheckTutorial()
	{
		if (GUITutorialButton.guiTexture.HitTest(fingerPos))
		{
			ToggleTutorialObjects();
		}
	}

	/// <summary>
	/// Turning the tutorial on leaves slow motion, falls back to the rifle lesson if no grenade
	/// launcher is attached, zooms out and restarts the arrow if needed. Tutorial556 or
	/// TutorialGrenade then picks the step from the gun's current state. Turning it off hides the
	/// text and arrow and fades out any hints.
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
			GUITutorialButton.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.enabled = true;
			if (grenadeAttached)
			{
				tutorialTextSelection.enabled = true;
			}
			else
			{
				tutorialGroup = 1;
			}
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
			else
			{
				TutorialGrenade();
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
	/// Eases the arrow toward arrowDestination every 0.016 s while the step is unchanged and the
	/// tutorial is on. If the step moves from 1 to 3 during the first loop, the same coroutine
	/// falls through into the step 3 loop.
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
				float x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4f / slowMoFactor);
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.x = x;
				arrowTransform.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
			}
			arrowAnimating = false;
		}
		if (tutorialStep == 3)
		{
			arrow2Animating = true;
			while (tutorialStep == 3 && isTutorialOn)
			{
				float x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4f / slowMoFactor);
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.x = x;
				arrowTransform.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
			}
			arrow2Animating = false;
		}
	}

	/// <summary>
	/// The rifle lesson can only be chosen from the selection strip when a grenade launcher is
	/// attached and no grenade is in flight.
	/// </summary>
	public virtual void CheckTutorial556()
	{
		if (GUIControlNormal.guiTexture.HitTest(fingerPos) && canChangeTutorial && grenadeAttached)
		{
			Tutorial556();
		}
	}

	/// <summary>
	/// Picks the rifle step from gun state: ammo 0 and nothing chambered gives step 4 (reload); a
	/// chambered round gives step 3 (pull the trigger); otherwise step 1 (pull the slide).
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
					TutorialTrigger.transform.position = new Vector3(0.547f, 0.525f, -1f);
				}
				else
				{
					TutorialTrigger.transform.position = new Vector3(0.369f, 0.421f, -1f);
				}
				if (isTutorialOn && !TutorialTrigger.enabled)
				{
					StartCoroutine_Auto(FadeIn(TutorialTrigger));
				}
			}
		}
		else if (!chambered)
		{
			tutorialStep = 1;
			tutorialText.texture = tutorialStep1;
			Vector3 position = TutorialArrow.transform.position;
			position.y = 0.61f;
			TutorialArrow.transform.position = position;
			if (viewNormal)
			{
				Vector3 arrowPosition = TutorialArrow.transform.position;
				arrowPosition.x = 0.66f;
				TutorialArrow.transform.position = arrowPosition;
				Vector3 arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = 0.0652f;
				TutorialArrow.transform.localScale = arrowScale;
				arrowDestination = 0.34f;
			}
			else
			{
				Vector3 arrowPosition = TutorialArrow.transform.position;
				arrowPosition.x = 0.235f;
				TutorialArrow.transform.position = arrowPosition;
				Vector3 arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = -0.0652f;
				TutorialArrow.transform.localScale = arrowScale;
				arrowDestination = 0.61f;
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
				TutorialTrigger.transform.position = new Vector3(0.547f, 0.525f, -1f);
			}
			else
			{
				TutorialTrigger.transform.position = new Vector3(0.369f, 0.421f, -1f);
			}
			if (isTutorialOn && !TutorialTrigger.enabled)
			{
				StartCoroutine_Auto(FadeIn(TutorialTrigger));
			}
		}
	}

	public virtual void CheckTutorialGrenade()
	{
		if (GUIControlGrenade.guiTexture.HitTest(fingerPos) && canChangeTutorial && grenadeAttached)
		{
			TutorialGrenade();
		}
	}

	/// <summary>
	/// Picks the grenade step from launcher state: not loaded and slide not fully open gives 1, not
	/// loaded and fully open gives 2, loaded with the slide open gives 3, loaded and closed gives
	/// 4.
	/// </summary>
	public virtual void TutorialGrenade()
	{
		tutorialGroup = 2;
		TutorialTrigger.enabled = false;
		tutorialTextSelection.texture = tutorialSelectionGrenade;
		audio.PlayOneShot(menuSound1);
		if (zoomedIn)
		{
			StartCoroutine_Auto(Zoom());
		}
		Vector3 position = TutorialArrow.transform.position;
		position.y = 0.46f;
		TutorialArrow.transform.position = position;
		if (viewNormal)
		{
			Vector3 arrowPosition = TutorialArrow.transform.position;
			arrowPosition.x = 0.56f;
			TutorialArrow.transform.position = arrowPosition;
			Vector3 arrowScale = TutorialArrow.transform.localScale;
			arrowScale.x = 0.0652f;
			TutorialArrow.transform.localScale = arrowScale;
		}
		else
		{
			Vector3 arrowPosition = TutorialArrow.transform.position;
			arrowPosition.x = 0.45f;
			TutorialArrow.transform.position = arrowPosition;
			Vector3 arrowScale = TutorialArrow.transform.localScale;
			arrowScale.x = -0.0652f;
			TutorialArrow.transform.localScale = arrowScale;
		}
		if (!grenadeChambered)
		{
			if (!grenadeSlideOpenFull)
			{
				tutorialStep = 1;
				tutorialText.texture = grenadeStep1;
				if (tutorialGrenade.enabled)
				{
					StartCoroutine_Auto(FadeOut(tutorialGrenade));
				}
				if (viewNormal)
				{
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.701f;
					TutorialArrow.transform.position = arrowPosition;
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = -0.0652f;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.89f;
				}
				else
				{
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.19f;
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
			else
			{
				tutorialStep = 2;
				tutorialText.texture = grenadeStep2;
				TutorialArrow.enabled = false;
				if (zoomedIn)
				{
					StartCoroutine_Auto(Zoom());
				}
				if (!tutorialGrenade.enabled)
				{
					StartCoroutine_Auto(FadeIn(tutorialGrenade));
				}
			}
		}
		else if (grenadeSlideOpen)
		{
			tutorialStep = 3;
			tutorialText.texture = grenadeStep3;
			if (viewNormal)
			{
				Vector3 arrowPosition = TutorialArrow.transform.position;
				arrowPosition.x = 0.89f;
				TutorialArrow.transform.position = arrowPosition;
				arrowDestination = 0.701f;
			}
			else
			{
				Vector3 arrowPosition = TutorialArrow.transform.position;
				arrowPosition.x = 0.01f;
				TutorialArrow.transform.position = arrowPosition;
				arrowDestination = 0.19f;
			}
		}
		else
		{
			TutorialArrow.enabled = false;
			tutorialStep = 4;
			tutorialText.texture = grenadeStep4;
			if (viewNormal)
			{
				TutorialTrigger.transform.position = new Vector3(0.48f, 0.294f, -1f);
			}
			else
			{
				TutorialTrigger.transform.position = new Vector3(0.352f, 0.294f, -1f);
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
	/// Cycles fire mode 0 to 1 to 2 and back to 0, updating the switch model for the current side
	/// and the indicator texture.
	/// </summary>
	public virtual void ToggleFireMode()
	{
		audio.PlayOneShot(menuSound1);
		int mode = fireMode;
		if (mode == 0)
		{
			fireMode = 1;
			if (viewNormal)
			{
				safetySwitchAuto.renderer.enabled = false;
				safetySwitchSemi.renderer.enabled = true;
				safetySwitchSafe.renderer.enabled = false;
			}
			else
			{
				safetySwitchAutoOtherSide.renderer.enabled = false;
				safetySwitchSemiOtherSide.renderer.enabled = true;
				safetySwitchSafeOtherSide.renderer.enabled = false;
			}
			switchIndicator.texture = switchSemi;
		}
		else if (mode == 1)
		{
			fireMode = 2;
			if (viewNormal)
			{
				safetySwitchAuto.renderer.enabled = false;
				safetySwitchSemi.renderer.enabled = false;
				safetySwitchSafe.renderer.enabled = true;
			}
			else
			{
				safetySwitchAutoOtherSide.renderer.enabled = false;
				safetySwitchSemiOtherSide.renderer.enabled = false;
				safetySwitchSafeOtherSide.renderer.enabled = true;
			}
			switchIndicator.texture = switchSafe;
		}
		else if (mode == 2)
		{
			fireMode = 0;
			if (viewNormal)
			{
				safetySwitchAuto.renderer.enabled = true;
				safetySwitchSemi.renderer.enabled = false;
				safetySwitchSafe.renderer.enabled = false;
			}
			else
			{
				safetySwitchAutoOtherSide.renderer.enabled = true;
				safetySwitchSemiOtherSide.renderer.enabled = false;
				safetySwitchSafeOtherSide.renderer.enabled = false;
			}
			switchIndicator.texture = switchAuto;
		}
	}

	/// <summary>
	/// Outside the accessories menu the settings button opens settings, but not while busy or
	/// already open; inside it, the settings tab sets backToSettings before toggling.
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
	/// Handles three cases: closing both menus from accessories, going back from accessories to
	/// settings, or a plain open or close. Opening settings turns the tutorial off. isBusy stays
	/// set until the next frame, so CheckFireButton, which Update calls after CheckSettings, cannot
	/// fire on the touch that opened settings.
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
				upperAccessoriesGUI.enabled = false;
				lowerAccessoriesGUI.enabled = false;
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
				upperAccessoriesGUI.enabled = false;
				lowerAccessoriesGUI.enabled = false;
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
			upperAccessoriesGUI.enabled = false;
			lowerAccessoriesGUI.enabled = false;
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
	/// A tap outside the settings panel closes it, unless the tap is on the select-gun control,
	/// which leaves the scene instead.
	/// </summary>
	public virtual void CheckCloseSettings()
	{
		if (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine_Auto(ToggleSettings());
		}
	}

	/// <summary>
	/// Keeps the current tap reference unless this press came within 0.11 s of the last release;
	/// the press counts as held even while firing is blocked.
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
			GUIFireButton.texture = fireButtonActiveGUI;
			if (!isBusy && !isFiring)
			{
				FireFromButton();
			}
		}
	}

	public virtual IEnumerator AutoFireHold()
	{
		autoFireHold = true;
		yield return new WaitForSeconds(0.11f);
		autoFireHold = false;
	}

	/// <summary>
	/// Shows the safety-on hint for 0.75 s of real time, then restores the current lesson's
	/// selection texture.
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
	/// Fires one chambered round unless busy. Safe mode only flashes the hint. Example: with ammo 1
	/// and a round chambered, one shot leaves ammo 0 still chambered; the next shot clears
	/// chambered, and after that presses only click.
	/// </summary>
	public virtual void FireFromButton()
	{
		if (!isBusy)
		{
			if (chambered)
			{
				if (fireMode != 2)
				{
					FireGun();
				}
				else
				{
					StartCoroutine_Auto(FlashHelp());
					return;
				}
				// Fire mode 0 starts the auto-fire chain and holds isFiring for 0.2 s.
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
	}

	/// <summary>
	/// After 0.07 scaled seconds (0.28 s real in slow motion), fires again only if no release has
	/// happened since the press.
	/// </summary>
	public virtual IEnumerator ConstantFireTimer()
	{
		yield return new WaitForSeconds(0.07f);
		if (triggerTapReference == currentTapReference)
		{
			CheckAutoFire();
		}
	}

	/// <summary>
	/// Stops once the trigger is let go; otherwise fires, schedules the next timer and takes a
	/// round, with the same last-round rule as FireFromButton.
	/// </summary>
	public virtual void CheckAutoFire()
	{
		if (!triggerHeldDown)
		{
			return;
		}
		if (chambered)
		{
			FireGun();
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
	/// Grenade reload needs the grenade slide fully open, no load in progress, no grenade already
	/// chambered and the grenade back on screen.
	/// </summary>
	public virtual void CheckReloadButton()
	{
		if (GUIControlReload.guiTexture.HitTest(fingerPos))
		{
			cameraControlScript.SetNavigate(flag: false);
			StartCoroutine_Auto(Reload());
		}
		if (GUIControlReloadGrenade.guiTexture.HitTest(fingerPos) && grenadeSlideOpenFull && !grenadeLoadingAuto && !grenadeChambered && grenadeOnScreen)
		{
			StartCoroutine_Auto(ReloadGrenade());
		}
	}

	/// <summary>
	/// Skipped while busy or firing. The ClipOut clip and its 0.8 s wait run only if no replacement
	/// magazine is already waiting; ClipIn then takes 0.34 s before the magazine state is restored
	/// and the count set to 30.
	/// </summary>
	public virtual IEnumerator Reload()
	{
		gettingAmmo = true;
		if (!isBusy && !isFiring)
		{
			ammo = 0;
			isBusy = true;
			if (!newAmmoOnScreen)
			{
				gunBody.animation.Rewind("ClipOut");
				gunBody.animation.Play("ClipOut");
				audio.PlayOneShot(reload1);
				yield return new WaitForSeconds(0.8f);
			}
			gunBody.animation.Rewind("ClipIn");
			gunBody.animation.Play("ClipIn");
			yield return new WaitForSeconds(0.34f);
			audio.PlayOneShot(reload2);
			newAmmoOnScreen = false;
			ammoOnscreen = true;
			ammoNeedsGuiding = false;
			newAmmoTouchedOnce = false;
			ammoAttached = true;
			clipFull.active = true;
			isBusy = false;
			ammo = 30;
			UpdateClip();
			// In the rifle lesson, the step becomes 1 if nothing is chambered, else 3.
			if (tutorialGroup == 1)
			{
				if (!chambered)
				{
					tutorialStep = 1;
					tutorialText.texture = tutorialStep1;
					Vector3 position = TutorialArrow.transform.position;
					position.y = 0.61f;
					TutorialArrow.transform.position = position;
					if (viewNormal)
					{
						Vector3 arrowPosition = TutorialArrow.transform.position;
						arrowPosition.x = 0.66f;
						TutorialArrow.transform.position = arrowPosition;
						Vector3 arrowScale = TutorialArrow.transform.localScale;
						arrowScale.x = 0.0652f;
						TutorialArrow.transform.localScale = arrowScale;
						arrowDestination = 0.34f;
					}
					else
					{
						Vector3 arrowPosition = TutorialArrow.transform.position;
						arrowPosition.x = 0.235f;
						TutorialArrow.transform.position = arrowPosition;
						Vector3 arrowScale = TutorialArrow.transform.localScale;
						arrowScale.x = -0.0652f;
						TutorialArrow.transform.localScale = arrowScale;
						arrowDestination = 0.61f;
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
						TutorialTrigger.transform.position = new Vector3(0.547f, 0.525f, -1f);
					}
					else
					{
						TutorialTrigger.transform.position = new Vector3(0.369f, 0.421f, -1f);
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
	/// Plays the load clip on the grenade model for the current side and waits 0.8 s, or 1.2 s on
	/// the other side, before marking the grenade chambered; grenadeLoadingAuto blocks reloading
	/// and side switching meanwhile.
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
		// In the grenade lesson, loading moves to step 3 (close the slide).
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
				arrowPosition.x = 0.89f;
				TutorialArrow.transform.position = arrowPosition;
				Vector3 arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = 0.0652f;
				TutorialArrow.transform.localScale = arrowScale;
				arrowDestination = 0.701f;
			}
			else
			{
				Vector3 arrowPosition = TutorialArrow.transform.position;
				arrowPosition.x = 0.01f;
				TutorialArrow.transform.position = arrowPosition;
				Vector3 arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = -0.0652f;
				TutorialArrow.transform.localScale = arrowScale;
				arrowDestination = 0.19f;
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
	/// Brings in a replacement after the old magazine has fallen off: after 1 s the ClipAppear clip
	/// plays, and 0.5 s later the new magazine can be dragged.
	/// </summary>
	public virtual IEnumerator GetNewAmmo()
	{
		gettingAmmo = true;
		audio.PlayOneShot(reload3);
		clipIndicator.enabled = true;
		yield return new WaitForSeconds(1f);
		gunBody.animation.Play("ClipAppear");
		yield return new WaitForSeconds(0.5f);
		newAmmoOnScreen = true;
		ammoNeedsGuiding = true;
		gettingAmmo = false;
	}

	/// <summary>
	/// Refills to 30 and plays Bump or BumpToplock depending on topLock.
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
	/// Casts a ray up to 5 units from the touch and acts on the collider's name; nothing happens
	/// while firing or if nothing is hit.
	/// </summary>
	public virtual IEnumerator CheckColliders()
	{
		if (isFiring)
		{
			yield break;
		}
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = default(RaycastHit);
		if (!Physics.Raycast(ray, out hit, 5f))
		{
			yield break;
		}
		// Ends a grenade follow early: the camera returns now, the grenade reappears after 0.5 s,
		// and after 0.4 s more firing and lesson changes are allowed again.
		if (hit.collider.name == "ReturnCameraControl")
		{
			manualExplosionReturn = true;
			followingGrenade = false;
			cameraControlScript.followingGrenade = false;
			grenadeFollowOffset = 0f;
			smoothing = 25f;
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
		// A grenade fires only if one is chambered and the slide is fully closed.
		if (hit.collider.name == "GrenadeTriggerControl" && grenadeChambered && grenadeSlideClosedFull)
		{
			firingGrenade = true;
			grenadeOnScreen = false;
			StartCoroutine_Auto(DisableGrenadeSlide());
			FireGrenade();
		}
		if (hit.collider.name == "SelectorSwitchControl")
		{
			ToggleFireMode();
		}
		// Same firing rules as FireFromButton, except safe mode returns without the hint, and semi
		// mode holds isFiring for 0.08 s through SlowTriggerHold.
		if (hit.collider.name == "TriggerControl")
		{
			triggerHeldDown = true;
			cameraControlScript.SetNavigate(flag: false);
			if (!autoFireHold)
			{
				currentTapReference = triggerTapReference;
			}
			if (!isBusy)
			{
				if (chambered)
				{
					if (fireMode != 2)
					{
						FireGun();
					}
					else
					{
						yield break;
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

	public virtual IEnumerator DisableGrenadeSlide()
	{
		grenadeSlideControlCollider.active = false;
		yield return new WaitForSeconds(0.2f);
		grenadeSlideControlCollider.active = true;
	}

	/// <summary>
	/// Runs before the count is taken, so in the rifle lesson step 4 appears on the shot fired with
	/// ammo already at 0.
	/// </summary>
	public virtual void FireGun()
	{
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
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		StartCoroutine_Auto(EjectShell());
		Flash();
	}

	/// <summary>
	/// Fires the grenade on the current side's model, clears grenadeChambered and starts the camera
	/// follow.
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
	/// Follow timeline in scaled seconds: 0.6 to the explosion, 1.5 more before the camera returns,
	/// 0.5 before the grenade reappears and 0.4 before firing is allowed again. The return is
	/// skipped if the return control already did it.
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
		yield return new WaitForSeconds(1.5f);
		if (!manualExplosionReturn)
		{
			followingGrenade = false;
			cameraControlScript.followingGrenade = false;
			grenadeFollowOffset = 0f;
			smoothing = 25f;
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
	/// In the grenade lesson the text hides for 2.25 s of real time, then the lesson restarts at
	/// step 1 with the arrow pointing at the grenade slide.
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
				arrowPosition.x = 0.701f;
				TutorialArrow.transform.position = arrowPosition;
				Vector3 arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = -0.0652f;
				TutorialArrow.transform.localScale = arrowScale;
				arrowDestination = 0.89f;
			}
			else
			{
				Vector3 arrowPosition = TutorialArrow.transform.position;
				arrowPosition.x = 0.19f;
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
	/// Picks shell slot 1 to 8, plays its eject clip, spins it at a random speed, and plays the
	/// next shell sound source once it lands.
	/// </summary>
	public virtual IEnumerator EjectShell()
	{
		GameObject ejectedShell = null;
		if (ejectShellReference == 1)
		{
			ejectedShell = shell1;
		}
		else if (ejectShellReference == 2)
		{
			ejectedShell = shell2;
		}
		else if (ejectShellReference == 3)
		{
			ejectedShell = shell3;
		}
		else if (ejectShellReference == 4)
		{
			ejectedShell = shell4;
		}
		else if (ejectShellReference == 5)
		{
			ejectedShell = shell5;
		}
		else if (ejectShellReference == 6)
		{
			ejectedShell = shell6;
		}
		else if (ejectShellReference == 7)
		{
			ejectedShell = shell7;
		}
		else if (ejectShellReference == 8)
		{
			ejectedShell = shell8;
		}
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		// Random.Range with ints excludes the upper bound, so this gives 0 or 1.
		int randomShellSpeed = UnityEngine.Random.Range(0, 2);
		if (randomShellSpeed == 0)
		{
			StartCoroutine_Auto(ShellSpinSlow(ejectedShell));
		}
		else
		{
			StartCoroutine_Auto(ShellSpinFast(ejectedShell));
		}
		// ejectShellReference / 10 is integer division, so for slots 1 to 8 it adds 0 and the wait
		// is 0.6 s.
		float waitTime = 0.6f + ejectShellReference / 10;
		// Modulo then increment cycles 1 to 8 and wraps 8 back to 1.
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
	/// Steps an 8-column sprite sheet: columns 1 to 7 (offset 0.125 each) across rows 0 to -0.1875,
	/// then again across rows -0.25 to -0.4375, for 56 frames of animationFrameTime after a 0.02 s
	/// delay; at 0.016 that is about 0.9 s.
	/// </summary>
	public virtual IEnumerator ShellSpinSlow(GameObject shell)
	{
		yield return new WaitForSeconds(0.02f);
		for (int i = 1; i < 8; i++)
		{
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * (float)i, 0f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * (float)i, -0.0625f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * (float)i, -0.125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * (float)i, -0.1875f));
			yield return new WaitForSeconds(animationFrameTime);
		}
		for (int i = 1; i < 8; i++)
		{
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * (float)i, -0.25f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * (float)i, -0.3125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * (float)i, -0.375f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * (float)i, -0.4375f));
			yield return new WaitForSeconds(animationFrameTime);
		}
	}

	/// <summary>
	/// Also 56 frames, but shows only every other row and runs the sequence twice, so the shell
	/// turns twice as fast as in ShellSpinSlow.
	/// </summary>
	public virtual IEnumerator ShellSpinFast(GameObject shell)
	{
		for (int p = 0; p < 2; p++)
		{
			for (int i = 1; i < 8; i++)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * (float)i, 0f));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * (float)i, -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
			for (int i = 1; i < 8; i++)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * (float)i, -0.25f));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * (float)i, -0.375f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	public virtual void UpdateClip()
	{
		switch (ammo)
		{
		case 0:
			clipIndicator.texture = ammo0;
			break;
		// With unlimited ammo, reaching 1 sets the count back to 30, so firing never drains it to
		// 0.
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
	/// A silenced shot only plays its sound; otherwise the muzzle flash restarts and the next
	/// gunshot source plays.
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
	/// Ejects a live round from the same 8-slot cycle as EjectShell, using the bullet objects, and
	/// plays shellFull after 0.6 s.
	/// </summary>
	public virtual IEnumerator EjectBullet()
	{
		GameObject ejectedShell = null;
		if (ejectShellReference == 1)
		{
			ejectedShell = bullet1;
		}
		else if (ejectShellReference == 2)
		{
			ejectedShell = bullet2;
		}
		else if (ejectShellReference == 3)
		{
			ejectedShell = bullet3;
		}
		else if (ejectShellReference == 4)
		{
			ejectedShell = bullet4;
		}
		else if (ejectShellReference == 5)
		{
			ejectedShell = bullet5;
		}
		else if (ejectShellReference == 6)
		{
			ejectedShell = bullet6;
		}
		else if (ejectShellReference == 7)
		{
			ejectedShell = bullet7;
		}
		else if (ejectShellReference == 8)
		{
			ejectedShell = bullet8;
		}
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
		float waitTime = 0.6f + ejectShellReference / 10;
		ejectShellReference %= 8;
		ejectShellReference++;
		yield return new WaitForSeconds(waitTime);
		audio.PlayOneShot(shellFull);
	}

	/// <summary>
	/// Holds isFiring for 0.2 s after an auto-mode shot; SlowTriggerHold does the same for 0.08 s
	/// in semi mode from the trigger control.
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
	/// Called every frame while a touch is held. It raycasts up to 5 units and drags whichever of
	/// the slide, magazine or grenade slide is hit; the magazine drag continues once started even
	/// if the ray leaves it.
	/// </summary>
	public virtual void SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = default(RaycastHit);
		if (!Physics.Raycast(ray, out hit, 5f))
		{
			return;
		}
		if (hit.collider.name == "SlideControl")
		{
			cameraControlScript.SetNavigate(flag: false);
			if (!slideOffsetCalc)
			{
				slideOffset = hit.point.x;
				slideOffsetCalc = true;
			}
			// Example: rest x 0.05, drag started at hit x 0.40 and now at 0.30 gives slideCalc
			// -0.05, so the slide moves there. At hit x 0.24 it asks for -0.11, so the slide stays
			// put and Update's full-pull check snaps it to -0.105.
			slideCalc = slideReturnPosition + hit.point.x - slideOffset;
			if (!(slideCalc <= -0.105f) && !(slideCalc >= slideReturnPosition))
			{
				Vector3 slidePosition = slide.transform.position;
				slidePosition.x = slideCalc;
				slide.transform.position = slidePosition;
			}
			userSliding = true;
			gunBody.animation.wrapMode = WrapMode.Once;
		}
		// Magazine drag: the first hit records the start point, hides other colliders and enlarges
		// the magazine collider.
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
			ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10f;
			ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX) * -10f;
			if (ammoAttached)
			{
				// The seated magazine only follows downward movement; dragging it more than 0.025
				// world units down (offset below -0.25) detaches it and empties the count, leaving
				// any chambered round.
				if (!(ammoControlOffset > 0f))
				{
					float y = ammoCrateReturnPosition + ammoControlOffset;
					Vector3 ammoPosition = ammoTransform.localPosition;
					ammoPosition.y = y;
					ammoTransform.localPosition = ammoPosition;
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
				// A detached old magazine tracks the finger vertically while held.
				if (ammoOnscreen)
				{
					float y = ammoCrateReturnPosition + ammoControlOffset;
					Vector3 ammoPosition = ammoTransform.localPosition;
					ammoPosition.y = y;
					ammoTransform.localPosition = ammoPosition;
				}
				if (newAmmoOnScreen)
				{
					// The replacement follows both axes and tilts (y + 0.7) × 10 degrees, so at y
					// -1.2 it tilts -5 degrees. From its start at (1.87, -2.29) it seats once
					// raised 0.089 to 0.121 units of finger travel, which lands y between -1.4 and
					// -1.08 while x stays between 1.6 and 2.
					ammoTransform.localPosition = newAmmoReturnPosition + new Vector3(ammoControlOffsetX, ammoControlOffset, 0f);
					float z = (ammoTransform.localPosition.y + 0.7f) * 10f;
					Vector3 localEulerAngles = ammoTransform.localEulerAngles;
					localEulerAngles.z = z;
					ammoTransform.localEulerAngles = localEulerAngles;
					Vector3 ammoPosition = ammoTransform.localPosition;
					if (ammoPosition.x > 1.6f && ammoPosition.x < 2f && ammoPosition.y < -1.08f && ammoPosition.y > -1.4f && !ammoAttached)
					{
						audio.PlayOneShot(reload2);
						gunBody.animation.Play("InsertClip");
						ammo = 30;
						UpdateClip();
						ammoAttached = true;
						ammoOnscreen = true;
						newAmmoOnScreen = false;
						ammoNeedsGuiding = false;
						newAmmoTouchedOnce = false;
						ammoAttached = true;
						if (chambered)
						{
							TutorialStep(3);
						}
						else
						{
							TutorialStep(1);
						}
					}
				}
			}
			gunBody.animation.wrapMode = WrapMode.Once;
		}
		// Grenade slide drag, refused without a launcher, while getting ammo or while a
		// replacement magazine is waiting.
		if (hit.collider.name == "GrenadeSlideControl" && grenadeAttached && !gettingAmmo && !newAmmoOnScreen)
		{
			cameraControlScript.SetNavigate(flag: false);
			if (!GrenadeSlideOffsetCalc)
			{
				GrenadeSlideOffset = hit.point.x;
				GrenadeSlideOffsetCalc = true;
			}
			GrenadeSlideCalc = GrenadeSlideCurrentPosition + hit.point.x - GrenadeSlideOffset;
			// The slide moves only strictly between 0.248 and 0.401 and stays still while a
			// grenade is in flight.
			if (!(GrenadeSlideCalc <= 0.248f) && !(GrenadeSlideCalc >= 0.401f) && !firingGrenade)
			{
				Vector3 grenadeSlidePosition = grenadeSlide.transform.position;
				grenadeSlidePosition.x = GrenadeSlideCalc;
				grenadeSlide.transform.position = grenadeSlidePosition;
			}
			// Past 0.398 the slide snaps fully open once, with a sound; in the grenade lesson an
			// unloaded launcher moves to step 2 (load).
			if (!(GrenadeSlideCalc <= 0.398f))
			{
				if (!grenadeSlideOpen || (!grenadeSlideOpenFull && !firingGrenade))
				{
					audio.PlayOneShot(grenadeSlideOpenSound);
					grenadeSlideOpen = true;
					grenadeSlideOpenFull = true;
					Vector3 grenadeSlidePosition = grenadeSlide.transform.position;
					grenadeSlidePosition.x = 0.398f;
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
			}
			// Leaving the closed position marks the slide open; in the grenade lesson a loaded
			// launcher shows step 3 (close the slide).
			if (!(GrenadeSlideCalc <= 0.248f) && grenadeSlideClosedFull)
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
						arrowPosition.x = 0.89f;
						TutorialArrow.transform.position = arrowPosition;
						Vector3 arrowScale = TutorialArrow.transform.localScale;
						arrowScale.x = 0.0652f;
						TutorialArrow.transform.localScale = arrowScale;
						arrowDestination = 0.701f;
					}
					else
					{
						Vector3 arrowPosition = TutorialArrow.transform.position;
						arrowPosition.x = 0.01f;
						TutorialArrow.transform.position = arrowPosition;
						Vector3 arrowScale = TutorialArrow.transform.localScale;
						arrowScale.x = -0.0652f;
						TutorialArrow.transform.localScale = arrowScale;
						arrowDestination = 0.19f;
					}
					if (!arrow2Animating)
					{
						StartCoroutine_Auto(AnimateArrow());
					}
				}
			}
			// Dropping below 0.248 snaps the slide shut at 0.246 with a sound; a loaded launcher
			// then moves the lesson to step 4 (fire).
			if (!(GrenadeSlideCalc >= 0.248f) && grenadeSlideOpen)
			{
				grenadeSlideOpen = false;
				grenadeSlideClosedFull = true;
				audio.PlayOneShot(grenadeSlideCloseSound);
				Vector3 grenadeSlidePosition = grenadeSlide.transform.position;
				grenadeSlidePosition.x = 0.246f;
				grenadeSlide.transform.position = grenadeSlidePosition;
				if (tutorialGroup == 2 && isTutorialOn && grenadeChambered)
				{
					tutorialStep = 4;
					tutorialText.texture = grenadeStep4;
					TutorialArrow.enabled = false;
					if (viewNormal)
					{
						TutorialTrigger.transform.position = new Vector3(0.48f, 0.294f, -1f);
					}
					else
					{
						TutorialTrigger.transform.position = new Vector3(0.352f, 0.294f, -1f);
					}
					if (isTutorialOn && !TutorialTrigger.enabled)
					{
						StartCoroutine_Auto(FadeIn(TutorialTrigger));
					}
				}
			}
			// Leaving the fully open position before loading sends the grenade lesson back to step
			// 1.
			if (!(GrenadeSlideCalc >= 0.398f) && grenadeSlideOpenFull)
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
						arrowPosition.x = 0.701f;
						TutorialArrow.transform.position = arrowPosition;
						Vector3 arrowScale = TutorialArrow.transform.localScale;
						arrowScale.x = -0.0652f;
						TutorialArrow.transform.localScale = arrowScale;
						arrowDestination = 0.89f;
					}
					else
					{
						Vector3 arrowPosition = TutorialArrow.transform.position;
						arrowPosition.x = 0.19f;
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

	/// <summary>
	/// Shows the hint at alpha 0 and raises it by 0.025 per frame to 0.5, 20 frames in all.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn)
	{
		Color startColor = (fadeIn.color = fadeIn.color);
		startColor.a = 0;
		fadeIn.color = startColor;
		fadeIn.enabled = true;
		float i = 0f;
		while (i < 0.5f)
		{
			Color stepColor = fadeIn.color;
			stepColor.a = i;
			fadeIn.color = stepColor;
			yield return null;
			i += 0.025f;
		}
		Color endColor = fadeIn.color;
		endColor.a = 0.5f;
		fadeIn.color = endColor;
	}

	/// <summary>
	/// Lowers alpha from 0.5 by 0.025 per frame, then disables the hint and sets alpha back to 0.5,
	/// so a later plain enable shows it at half alpha.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut)
	{
		for (float i = 0.5f; i > 0f; i -= 0.025f)
		{
			Color stepColor = fadeOut.color;
			stepColor.a = i;
			fadeOut.color = stepColor;
			yield return null;
		}
		fadeOut.enabled = false;
		Color endColor = fadeOut.color;
		endColor.a = 0.5f;
		fadeOut.color = endColor;
	}

	/// <summary>
	/// Plays the slow-motion stock clip when isSlowMo is set; stockMoving covers the 0.25 s move,
	/// and ExtendStock mirrors this.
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
	/// Sets rifle lesson step 1 or 3 after a magazine is seated; any other value does nothing.
	/// </summary>
	public virtual void TutorialStep(int newStep)
	{
		int step = newStep;
		if (step == 1)
		{
			tutorialStep = 1;
			tutorialText.texture = tutorialStep1;
			Vector3 position = TutorialArrow.transform.position;
			position.y = 0.61f;
			TutorialArrow.transform.position = position;
			if (viewNormal)
			{
				Vector3 arrowPosition = TutorialArrow.transform.position;
				arrowPosition.x = 0.66f;
				TutorialArrow.transform.position = arrowPosition;
				Vector3 arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = 0.0652f;
				TutorialArrow.transform.localScale = arrowScale;
				arrowDestination = 0.34f;
			}
			else
			{
				Vector3 arrowPosition = TutorialArrow.transform.position;
				arrowPosition.x = 0.235f;
				TutorialArrow.transform.position = arrowPosition;
				Vector3 arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = -0.0652f;
				TutorialArrow.transform.localScale = arrowScale;
				arrowDestination = 0.61f;
			}
			if (!arrowAnimating && isTutorialOn)
			{
				StartCoroutine_Auto(AnimateArrow());
			}
		}
		else if (step == 3)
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
				TutorialTrigger.transform.position = new Vector3(0.547f, 0.525f, -1f);
			}
			else
			{
				TutorialTrigger.transform.position = new Vector3(0.46f, 0.525f, -1f);
			}
			if (isTutorialOn && !TutorialTrigger.enabled)
			{
				StartCoroutine_Auto(FadeIn(TutorialTrigger));
			}
		}
	}

	/// <summary>
	/// Looks up the camera control and muzzle animation scripts and hides the muzzle flash; Start,
	/// Update and Flash use these fields, so they must be set before those run.
	/// </summary>
	public virtual void Main()
	{
		cameraControlScript = mainCamera.GetComponent(typeof(F2000CameraControl)) as F2000CameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
