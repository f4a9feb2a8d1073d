/*
 * Drives an interactive rifle model on a touch screen. It turns taps, drags and device shakes into
 * slide racking, magazine removal and insertion, and trigger pulls in automatic, semi-automatic
 * and safe modes. It also handles an underslung grenade launcher, accessory toggles, flipping the
 * view to the other side, zoom, slow motion and a step-by-step tutorial overlay. Update is the
 * hub: each press stores fingerPos and runs Check methods that hit-test GUI textures or raycast
 * named colliders, held touches go to SlideTouch for dragging, and each release commits the drag.
 * Nearly all state lives in public fields shared by these methods and by timed coroutines, which
 * raise flags such as isBusy, isFiring, zooming or movingToOtherSide to hold off overlapping
 * actions. Ammo changes reach the screen through UpdateClip, and the tutorial step is recomputed
 * from the gun's state after most actions.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using System.Collections;
using UnityEngine;

/// <summary>
/// Methods dereference the GameObject, GUITexture, Texture2D and AudioClip fields without null
/// checks, so every reference a code path touches must be assigned on the component.
/// </summary>
[Serializable]
public class M4Constructor : MonoBehaviour
{
	/// <summary>
	/// Screen position of the latest press; the Check methods hit-test GUI textures against this
	/// value, so it must be written before they run on mouse-down.
	/// </summary>
	private Vector3 fingerPos;
	/// <summary>
	/// Stays false until the first mouse-up, and that release only sets it, so the touch that
	/// opened the scene triggers nothing; presses, holds and the Escape and Menu keys are all
	/// ignored until then.
	/// </summary>
	public bool firstTouch;
	public GameObject gunBody;
	public GameObject slide;
	public GameObject knife;
	public GameObject innerBarrel;
	public GameObject grenade;
	public GameObject grenadeReverse;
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
	public GameObject gunBack;
	public GameObject grenadeSlideOtherSide;
	public GameObject fireModeSwitch;
	public GameObject fireModeSwitchOtherSide;
	public GameObject slideOtherSide;
	public GameObject chamberFront;
	public GameObject chamberFrontOtherSide;
	public GameObject grenadeLauncher;
	public GameObject grenadeLauncherOtherSide;
	public GameObject grenadeSights;
	public GameObject grenadeSightsOtherSide;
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
	public Camera mainCamera;
	public bool backToSettings;
	public bool isRailMenu;
	public bool topRailActive;
	public bool midRailActive;
	public bool botRailActive;
	public GUITexture otherSideGUI;
	public GUITexture topMenuGUI;
	public GUITexture railOptions;
	public GUITexture accessoriesBackButton;
	public GUITexture GUIFollowButton;
	public Texture2D followButtonActiveGUI;
	public Texture2D followButtonInactiveGUI;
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
	public GUITexture GUIControlNormal;
	public GUITexture GUIControlGrenade;
	public GUITexture GUIControlReloadGrenade;
	public GUITexture GUIControlTopRail;
	public GUITexture GUIControlMidRail;
	public GUITexture GUIControlBotRail;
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
	public GUITexture silencerGUI;
	public Texture2D silencerAttachedTexture;
	public Texture2D silencerDetachedTexture;
	public GUITexture infraredGUI;
	public Texture2D infraredAttachedTexture;
	public Texture2D infraredDetachedTexture;
	public GUITexture torchGUI;
	public Texture2D torchAttachedTexture;
	public Texture2D torchDetachedTexture;
	public GUITexture grenadeGUI;
	public Texture2D grenadeAttachedTexture;
	public Texture2D grenadeDetachedTexture;
	public GUITexture scopeGUI;
	public Texture2D scopeAttachedTexture;
	public Texture2D scopeDetachedTexture;
	public GUITexture laserGUI;
	public Texture2D laserAttachedTexture;
	public Texture2D laserDetachedTexture;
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
	/// Tutorial stage within the current group, 1 to 4: group 1 walks through racking the slide,
	/// releasing it to chamber and firing, and group 2 through opening the launcher slide, loading,
	/// closing and firing.
	/// </summary>
	public int tutorialStep = 1;
	public int tutorialGroup = 1;
	public bool isTutorialOn;
	/// <summary>
	/// arrowAnimating guards the step-1 loop and arrow2Animating the step-3 loop in AnimateArrow,
	/// so callers can avoid starting a second loop for the same step.
	/// </summary>
	public bool arrowAnimating;
	public bool arrow2Animating;
	/// <summary>
	/// Screen-space x the tutorial arrow glides toward; it is reset whenever the step or the view
	/// side changes.
	/// </summary>
	public float arrowDestination;
	/// <summary>
	/// Cleared whenever the trigger hint is shown, so the next FireGun call fades that hint out
	/// just once.
	/// </summary>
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
	/// <summary>
	/// Pixel coordinates of the last press, release and held position; CheckFireMode compares downX
	/// and downY against fixed pixel thresholds.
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
	public AudioClip grenadeSlideOpenSound;
	public AudioClip grenadeSlideCloseSound;
	public AudioClip grenadeLoadSound;
	public AudioClip grenadeFireSound;
	public AudioClip grenadeExplodeSound;
	public AudioClip laserBeamOnSound;
	public AudioClip laserBeamOffSound;
	public AudioClip stockSlideSound;
	/// <summary>
	/// True from a press on the fire button or trigger collider until the next mouse-up;
	/// CheckAutoFire keeps firing only while it stays true.
	/// </summary>
	public bool triggerHeldDown;
	/// <summary>
	/// True for 0.11 s after each release; a press inside that window keeps the old
	/// currentTapReference, so it fires once but cannot start a new automatic chain.
	/// </summary>
	public bool autoFireHold;
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	public bool isSwiping;
	/// <summary>
	/// isFiring holds off new shots and shake fire while triggerHold or SlowTriggerHold runs;
	/// isBusy holds off firing and settings changes during Reload and ToggleSettings.
	/// </summary>
	public bool isFiring;
	public bool isBusy;
	public bool userSliding;
	public bool triggerSliding;
	/// <summary>
	/// A round sits in the chamber: set when the slide is released after a full pull with ammo
	/// left, cleared by the shot fired with ammo already at 0.
	/// </summary>
	public bool chambered;
	/// <summary>
	/// When set, UpdateClip puts ammo back to 30 whenever the count reaches 1, so the magazine
	/// never runs dry.
	/// </summary>
	public bool unlimitedAmmo;
	public bool regularThumbstick;
	public bool triggerPulledBack;
	public bool silenced;
	public bool knifeActive;
	public bool textureFiltered;
	public bool followingGrenade;
	public bool firingGrenade;
	/// <summary>
	/// False from a grenade launch until the camera has come back, and grenade reloading is refused
	/// in between.
	/// </summary>
	public bool grenadeOnScreen = true;
	public bool canChangeTutorial = true;
	public bool zooming;
	public bool zoomedIn;
	public bool zoomedOut;
	public bool manualExplosionReturn;
	public bool isSlowMo;
	public bool slideOffsetCalc;
	public bool GrenadeSlideOffsetCalc;
	public bool triggerOffsetCalc;
	/// <summary>
	/// Set once the slide reaches its rear stop during a drag, so the pull sound and round ejection
	/// happen once per pull; the release code reads it to decide whether to chamber a round.
	/// </summary>
	public bool hammerSoundHasTriggered;
	public bool needsBump;
	public bool topLock;
	/// <summary>
	/// Grenade slide states set by SlideTouch: grenadeSlideOpen past x 0.198, grenadeSlideOpenFull
	/// past 0.27, grenadeSlideClosedFull after snapping back to 0.188. Loading needs open-full,
	/// firing needs closed-full.
	/// </summary>
	public bool grenadeSlideOpen;
	public bool grenadeLoadingAuto;
	public bool grenadeChambered;
	public bool grenadeSlideOpenFull;
	public bool grenadeSlideClosedFull = true;
	/// <summary>
	/// Refuses another side flip until ToggleOtherSide has finished both of its waits.
	/// </summary>
	public bool movingToOtherSide;
	public bool stockTouched;
	/// <summary>
	/// X of the first hit on the stock collider in the current drag; moving more than 0.05 away
	/// from it either way collapses or extends the stock.
	/// </summary>
	public float stockTouchOriginal;
	public bool stockExtended = true;
	public bool stockMoving;
	public bool scopeAttached = true;
	public bool laserAttached = true;
	public bool infaredAttached = true;
	public bool torchAttached = true;
	public bool silencerAttached = true;
	public bool grenadeAttached = true;
	public bool laserBeamOn;
	public bool torchOn;
	/// <summary>
	/// viewNormal picks which set of renderers is shown; viewDifferentOffset and
	/// viewHeightJumpOffset are added to originalCameraPosition in Update to place the camera for
	/// the current side.
	/// </summary>
	public bool viewNormal = true;
	public float viewDifferentOffset;
	public float viewHeightJumpOffset;
	/// <summary>
	/// Rounds left in the magazine, 0 to 30, not counting the chambered one; a change that should
	/// show on screen must be followed by UpdateClip.
	/// </summary>
	public int ammo = 30;
	public int zoomDirection;
	public int zoomPivot;
	/// <summary>
	/// triggerTapReference counts releases and currentTapReference stores its value at a press;
	/// ConstantFireTimer continues only while the two match, meaning the finger has not lifted
	/// since that press.
	/// </summary>
	public int triggerTapReference;
	public int currentTapReference;
	/// <summary>
	/// 0 is automatic, 1 semi-automatic and 2 safe, matching the switch textures set in
	/// ToggleFireMode.
	/// </summary>
	public int fireMode;
	/// <summary>
	/// Next pool slot, 1 to 8, read and advanced by both EjectShell and EjectBullet, so spent
	/// shells and live rounds share one rotation.
	/// </summary>
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	/// <summary>
	/// Slide drag values: slideOffset is the world x where the drag began, slideCalc the x the
	/// finger asks for, and slideReturnPosition the rest x read in cacheReturnPosition.
	/// </summary>
	public float slideOffset;
	public float slideCalc;
	public float slideReturnPosition;
	/// <summary>
	/// Same roles for the grenade slide; GrenadeSlideCurrentPosition is captured at each release so
	/// the next drag continues from where the slide was left.
	/// </summary>
	public float GrenadeSlideOffset;
	public float GrenadeSlideCalc;
	public float GrenadeSlideReturnPosition;
	public float GrenadeSlideCurrentPosition;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	/// <summary>
	/// 1 at normal speed and 0.25 in slow motion. Waits are multiplied by it because WaitForSeconds
	/// runs on scaled time, which keeps their real length the same at both speeds.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration;
	/// <summary>
	/// Low-pass filtered accelerometer axes that FixedUpdate uses to measure shakes.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	/// <summary>
	/// Time of the last accepted shake, used for a 0.5 s debounce.
	/// </summary>
	public float lastTime;
	public float topLockOffset;
	/// <summary>
	/// Seconds per shell-spin frame; SlowMo sets 0.016 or 0.01, and unless it is set on the
	/// component it starts at 0, so each spin frame lasts one rendered frame until the first
	/// toggle.
	/// </summary>
	public float animationFrameTime;
	/// <summary>
	/// grenadeFollowOffset pushes the camera along x during a grenade flight; smoothing is the
	/// camera lerp rate, lowered to 3 while following so the camera trails the grenade.
	/// </summary>
	public float grenadeFollowOffset;
	public float smoothing = 25f;
	public Vector3 originalCameraPosition;
	public bool ammoControlTouched;
	/// <summary>
	/// Magazine drag state: the first and current hit y and x on the magazine collider, and the
	/// scaled offsets SlideTouch turns into magazine positions.
	/// </summary>
	public float ammoControlOriginalPosition;
	public float ammoControlCurrentPosition;
	public bool ammoAttached = true;
	public float ammoControlOffset;
	public float ammoControlAdjustedOffset;
	/// <summary>
	/// Rest local y of the magazine, read in cacheReturnPosition; an attached magazine snaps back
	/// to it on release.
	/// </summary>
	public float ammoCrateReturnPosition;
	/// <summary>
	/// ammoOnscreen covers the detached magazine while it falls; newAmmoOnScreen covers the fresh
	/// magazine from GetNewAmmo until it is inserted or dropped.
	/// </summary>
	public bool ammoOnscreen = true;
	public bool newAmmoOnScreen;
	public Transform ammoTransform;
	/// <summary>
	/// Extra fall per frame; it grows by 0.015 every frame, so a released magazine speeds up as it
	/// drops.
	/// </summary>
	public float ammoAcceleration;
	public bool ammoNeedsGuiding;
	/// <summary>
	/// Local position the fresh magazine is placed relative to while dragged; set in
	/// cacheReturnPosition.
	/// </summary>
	public Vector3 newAmmoReturnPosition;
	public float ammoControlOriginalPositionX;
	public float ammoControlCurrentPositionX;
	public float ammoControlOffsetX;
	public bool newAmmoTouchedOnce;
	public bool gettingAmmo;
	public M4CameraControl cameraControlScript;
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
	/// Audio sources used in rotation, so a new shot or shell sound can start while earlier ones
	/// are still playing.
	/// </summary>
	public AudioSource[] soundMaker;
	public AudioSource[] shellSoundMaker;
	private int soundEmitter;
	private int shellSoundEmitter;
	/// <summary>
	/// Ends the analytics session on pause, allowing 120000 ms (two minutes) for the same session
	/// to continue, and starts one again on resume.
	/// </summary>
	public virtual void OnApplicationPause(bool paused)
	{
		if (paused)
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
	/// Resets gameplay state when the scene opens: analytics events, landscape orientation, a full
	/// magazine, hidden menus and the saved thumbstick direction applied to the camera script.
	/// </summary>
	public virtual void Start()
	{
		FlurryAndroid.onPageView();
		FlurryAndroid.logEvent("Launched Gun - M4Sopmod", false);
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.texture = fastMo2DTexture;
		ammo = 30;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// ClampForever keeps gun-body animations on their last frame; SlideTouch switches to Once
		// during drags and each release restores this mode.
		gunBody.animation.wrapMode = WrapMode.ClampForever;
		// Rest positions are read in this coroutine after a short wait, not directly here.
		StartCoroutine(cacheReturnPosition());
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		// GetFloat returns 0 when the key was never saved, which falls into the regular branch;
		// only a stored -1 inverts the thumbstick.
		float savedDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		if (savedDirection == -1f)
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
		// Parenting the beam to the gun body makes it follow the body's animations.
		laserBeam.transform.parent = gunBody.transform;
		// Time scale carries over between scene loads, so it is reset here together with
		// slowMoFactor in case slow motion was on before.
		Time.timeScale = 1f;
		slowMoFactor = 1;
	}
	
	/// <summary>
	/// Waits 0.2 s, then records the slide and grenade-slide rest x, the magazine transform and its
	/// rest y, and parents the magazine collider to the magazine so the collider moves with it.
	/// Code that reads these fields before the wait ends sees their earlier values.
	/// </summary>
	public virtual IEnumerator cacheReturnPosition()
	{
		yield return new WaitForSeconds(0.2f);
		slideReturnPosition = slide.transform.position.x;
		GrenadeSlideReturnPosition = grenadeSlide.transform.position.x;
		ammoTransform = clipFull.transform;
		magazineCollider.transform.parent = ammoTransform;
		ammoCrateReturnPosition = ammoTransform.localPosition.y;
		newAmmoReturnPosition = new Vector3(-2.52f, -0.841f, -0.11f);
	}
	
	/// <summary>
	/// Treats a shake as a trigger pull, or as a magazine bump when needsBump is set.
	/// </summary>
	public virtual void FixedUpdate()
	{
		// Each axis keeps 10% of the new reading and 90% of the old filtered value, so the filter
		// follows slow tilting while a sudden jerk shows as a large difference from the raw
		// reading.
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		// Shake strength is the length of the deviation vector. Example: filtered values all at 0
		// and a raw reading of (2, 1, 0) give sqrt(5), about 2.24, which passes the 2.2 threshold.
		float shakeStrength = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
		if (!(shakeStrength < 2.2f))
		{
			// Shakes within 0.5 s of the last accepted one are ignored, so one jolt cannot fire
			// several times.
			if (!(Time.time <= lastTime + 0.5f))
			{
				if (!needsBump)
				{
					if (!isFiring)
					{
						if (!isBusy)
						{
							if (!triggerHeldDown)
							{
								FireFromButton();
							}
						}
					}
				}
				// The fire branch above already skips when needsBump is set, so such a shake only
				// bumps; lastTime advances in both cases.
				if (needsBump)
				{
					needsBump = false;
					StartCoroutine(Bump());
				}
				lastTime = Time.time;
			}
		}
	}
	
	/// <summary>
	/// Per-frame work in a fixed order: camera easing, hardware keys, falling magazines, slide
	/// thresholds, then routing of press, release and hold.
	/// </summary>
	public virtual void Update()
	{
		// Copies touch pad state so held touches are not sent to SlideTouch while the pad owns the
		// finger.
		touchPadInUse = cameraControlScript.moveTouchPad.touchPadInUse;
		touchPadHidden = cameraControlScript.moveTouchPad.touchPadHidden;
		if (!zoomedIn)
		{
			if (!silenced)
			{
				// The camera eases toward its original position plus the follow, height and side
				// offsets. Each frame closes deltaTime times smoothing of the gap, so at 60 frames
				// per second and smoothing 25 it covers about 42% of the remaining distance.
				if (mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset, 0f, viewDifferentOffset))
				{
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * smoothing);
				}
			}
			else
			{
				// With the silencer on, only z is eased unless a grenade is being followed.
				// Dividing by slowMoFactor keeps the easing speed constant in real time, because
				// deltaTime shrinks with the time scale.
				if (!followingGrenade)
				{
					if (!RuntimeServices.EqualityOperator(mainCamera.transform.position.z, originalCameraPosition + new Vector3(0f, 0f, viewDifferentOffset)))
					{
						float cameraZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
						Vector3 cameraPosition = cameraTransform.position;
						cameraPosition.z = cameraZ;
						cameraTransform.position = cameraPosition;
					}
				}
				else
				{
					if (mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset, 0f, viewDifferentOffset))
					{
						cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * smoothing);
					}
				}
			}
		}
		else
		{
			// Zoomed in, only z eases toward the side offset; x and y are left as they are.
			if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
			{
				float cameraZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
				Vector3 cameraPosition = cameraTransform.position;
				cameraPosition.z = cameraZ;
				cameraTransform.position = cameraPosition;
			}
		}
		// Escape, which is the Android back key, returns to gun selection: time scale reset, the
		// target scene stored under LoadLevel, then the Loading scene.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (firstTouch)
			{
				Time.timeScale = 1f;
				PlayerPrefs.SetString("LoadLevel", "GunSelection3");
				audio.PlayOneShot(menuSound1);
				Application.LoadLevel("Loading");
			}
		}
		// The hardware menu key opens or closes settings directly, without the isBusy check that
		// CheckSettings makes.
		if (Input.GetKeyUp(KeyCode.Menu))
		{
			if (firstTouch)
			{
				audio.PlayOneShot(menuSound1);
				StartCoroutine(ToggleSettings());
			}
		}
		// A detached magazine falls by 0.05 plus a growing acceleration each frame unless the
		// finger holds it. Example: over three frames it drops 0.05, 0.065 and 0.08, 0.195 in
		// total. Below local y -7 it counts as gone and GetNewAmmo brings a fresh one.
		if (!ammoAttached)
		{
			if (ammoOnscreen)
			{
				if (!ammoControlTouched)
				{
					Vector3 ammoPosition = ammoTransform.localPosition;
					ammoPosition.y = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
					ammoTransform.localPosition = ammoPosition;
					ammoAcceleration += 0.015f;
				}
				if (!(ammoTransform.localPosition.y >= -7))
				{
					ammoOnscreen = false;
					StartCoroutine(GetNewAmmo());
					ammoAcceleration = 0;
				}
			}
		}
		// The fresh magazine starts falling only after it has been touched once and let go; below
		// local y -10 it is dropped and another is fetched.
		if (newAmmoOnScreen)
		{
			if (!ammoAttached)
			{
				if (!ammoControlTouched)
				{
					if (newAmmoTouchedOnce)
					{
						Vector3 ammoPosition = ammoTransform.localPosition;
						ammoPosition.y = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
						ammoTransform.localPosition = ammoPosition;
						ammoAcceleration += 0.015f;
					}
				}
				if (!(ammoTransform.localPosition.y >= -10))
				{
					newAmmoOnScreen = false;
					StartCoroutine(GetNewAmmo());
					ammoAcceleration = 0;
					newAmmoTouchedOnce = false;
				}
			}
		}
		// Pull thresholds are checked on every frame of a slide drag, not only when the finger
		// moves.
		if (userSliding)
		{
			// Past -0.204 the slide snaps to -0.205, the pull sound plays once, and a chambered
			// round is ejected unless a shot is in progress.
			if (!(slideCalc >= -0.204f))
			{
				if (!hammerSoundHasTriggered)
				{
					Vector3 slidePosition = slide.transform.position;
					slidePosition.x = -0.205f;
					slide.transform.position = slidePosition;
					audio.PlayOneShot(pullBack);
					hammerSoundHasTriggered = true;
					// The rifle tutorial moves to step 2 (release the slide) when ammo is left,
					// otherwise to step 4.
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
					if (chambered)
					{
						if (!isFiring)
						{
							StartCoroutine(EjectBullet());
						}
					}
				}
			}
			// Pulling the slide past -0.16 also extends a collapsed stock.
			if (!(slideCalc >= -0.16f))
			{
				if (!stockExtended)
				{
					if (!stockMoving)
					{
						StartCoroutine(ExtendStock());
					}
				}
			}
		}
		// Presses are routed by menu state: outside settings to the gun controls, on the
		// accessories rail choice to the rail buttons, on a rail page to its accessory buttons,
		// and otherwise to the settings page buttons. Several checks can act on the same press.
		if (Input.GetMouseButtonDown(0))
		{
			if (firstTouch)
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
					// Started as a coroutine because some collider actions wait before finishing.
					StartCoroutine(CheckColliders());
					if (isTutorialOn)
					{
						CheckTutorial556();
						CheckTutorialGrenade();
					}
				}
				else
				{
					if (isAccessoriesMenu)
					{
						if (isRailMenu)
						{
							CheckTopRail();
							CheckMiddleRail();
							CheckBottomRail();
							CheckSettings();
							CheckCloseSettings();
							CheckBackToGunSelection();
						}
						else
						{
							if (midRailActive)
							{
								CheckSilencer();
								CheckMidRail();
							}
							if (botRailActive)
							{
								CheckLowerRail();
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
			}
		}
		// A release ends trigger hold and automatic fire, commits any slide drag and clears all
		// drag offsets, so the next drag starts fresh.
		if (Input.GetMouseButtonUp(0))
		{
			if (firstTouch)
			{
				// The increment breaks any pending ConstantFireTimer chain, whose saved reference
				// no longer matches.
				triggerTapReference = triggerTapReference + 1;
				triggerHeldDown = false;
				StartCoroutine(AutoFireHold());
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				GUIFireButton.texture = fireButtonInactiveGUI;
				if (!isSettingsMenu)
				{
					if (userSliding)
					{
						// Release sound loudness comes from pull depth: (-slideCalc - 0.13)
						// clamped to 0..0.08, then scaled to 0..1. Example: slideCalc -0.19 gives
						// 0.06, volume 0.75, and the sound plays; -0.14 gives 0.125, which is not
						// above 0.25, so it stays silent.
						float releaseVolume = -slideCalc - 0.13f;
						releaseVolume = Mathf.Clamp(releaseVolume, 0f, 0.08f);
						releaseVolume /= 0.08f;
						userSliding = false;
						if (!(releaseVolume <= 0.25f))
						{
							audio.PlayOneShot(letGo, releaseVolume);
						}
						topLock = false;
						topLockOffset = 0;
						// Only a slide that reached the rear stop feeds a round: with ammo left,
						// one moves from the magazine to the chamber, and with none the chamber is
						// left empty.
						if (hammerSoundHasTriggered)
						{
							if (ammo == 0)
							{
								chambered = false;
							}
							if (ammo > 0)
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
									Vector3 arrowPosition = TutorialArrow.transform.position;
									arrowPosition.x = 0.5f;
									TutorialArrow.transform.position = arrowPosition;
									if (viewNormal)
									{
										TutorialTrigger.transform.position = new Vector3(0.402f, 0.4512f, -1f);
									}
									else
									{
										TutorialTrigger.transform.position = new Vector3(0.598f, 0.453f, -1f);
									}
									if (isTutorialOn)
									{
										if (!TutorialTrigger.enabled)
										{
											StartCoroutine(FadeIn(TutorialTrigger));
										}
									}
								}
							}
						}
						// Cleared so the next pull plays the sound and ejects again.
						hammerSoundHasTriggered = false;
						Vector3 slidePosition = slide.transform.position;
						slidePosition.x = slideReturnPosition;
						slide.transform.position = slidePosition;
					}
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					GrenadeSlideOffsetCalc = false;
					// Grenade slide x is stored so the next drag continues from here.
					GrenadeSlideCurrentPosition = grenadeSlide.transform.position.x;
					slideOffsetCalc = false;
					stockTouched = false;
					// Turns back on the colliders that were switched off while the magazine was
					// held.
					otherColliders.SetActiveRecursively(true);
					magazineCollider.active = true;
					if (ammoControlTouched)
					{
						if (ammoAttached)
						{
							Vector3 ammoPosition = ammoTransform.localPosition;
							ammoPosition.y = ammoCrateReturnPosition;
							ammoTransform.localPosition = ammoPosition;
						}
						// Shrinks the magazine collider back from its enlarged drag size.
						magazineBoxCollider.size = new Vector3(0.09f, 0.12f, 0.05f);
					}
					ammoControlTouched = false;
					gunBody.animation.wrapMode = WrapMode.ClampForever;
				}
			}
			else
			{
				// The first release after the scene opens only arms input.
				firstTouch = true;
			}
		}
		// While a touch is held outside settings and away from the touch pad, SlideTouch tracks
		// drags on the gun's named colliders.
		if (Input.GetMouseButton(0))
		{
			if (firstTouch)
			{
				mouseX = (int)Input.mousePosition.x;
				mouseY = (int)Input.mousePosition.y;
				if (!isSettingsMenu)
				{
					if (!touchPadInUse)
					{
						SlideTouch();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Zoom toggles only when no zoom animation is running; the press is also passed on as
	/// SetNavigate(false) to the camera script, as other UI checks do.
	/// </summary>
	public virtual void CheckZoom()
	{
		if (GUIZoomButton.guiTexture.HitTest(fingerPos))
		{
			if (!zooming)
			{
				StartCoroutine(Zoom());
				cameraControlScript.SetNavigate(false);
			}
		}
	}
	
	/// <summary>
	/// Leaves for gun selection the same way the Escape key does.
	/// </summary>
	public virtual void CheckBackToGunSelection()
	{
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			Time.timeScale = 1f;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}
	
	/// <summary>
	/// Toggles zoom by stepping fieldOfView one degree per 0.016 real seconds. Zooming out steps 9
	/// through 17 and settles at 18.25; zooming in steps 18.2, 17.2 down to 10.2 (nine steps) and
	/// settles at 9.175. zooming stays set for the whole run, so CheckZoom cannot start a second
	/// one.
	/// </summary>
	public virtual IEnumerator Zoom()
	{
		if (zoomedIn)
		{
			zooming = true;
			zoomedIn = false;
			// Zooming out brings the grenade model back unless the silencer is on, in which case
			// the grenade button stays.
			if (!silenced)
			{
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
			}
			GUIZoomButton.texture = zoomButtonInactiveGUI;
			cameraControlScript.zoomedIn = false;
			if (!silenced)
			{
				if (!knifeActive)
				{
					cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				}
				else
				{
					cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
				}
			}
			else
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			}
			int i2 = 9;
			while (i2 < 18)
			{
				mainCamera.fieldOfView = (float)i2;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				i2 += 1;
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
			yield break;
		}
		// Zooming in hides both grenade models, shows the grenade button instead, and closes the
		// tutorial if it is open.
		grenade.renderer.enabled = false;
		grenadeReverse.renderer.enabled = false;
		if (grenadeAttached)
		{
			grenadeButtonGUI.enabled = true;
		}
		GUIZoomButton.texture = zoomButtonActiveGUI;
		if (isTutorialOn)
		{
			ToggleTutorialObjects();
		}
		zooming = true;
		zoomedIn = true;
		cameraControlScript.zoomedIn = true;
		cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
		float i = 18.2f;
		while (i > 10f)
		{
			mainCamera.fieldOfView = (float)i;
			yield return new WaitForSeconds(0.016f * slowMoFactor);
			i -= 1;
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
	/// Toggles slow motion: time scale 0.25 or 1 and audio pitch 0.75 or 1. The matching factor is
	/// pushed to the muzzle flash, camera and touch pad scripts so their timings stay in step.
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
			audio.pitch = 1f;
			Time.timeScale = 1f;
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
	
	public virtual void CheckLimitedAmmo()
	{
		if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos))
		{
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Switching to unlimited refills the magazine to 30; switching back keeps the current count.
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
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Flips the thumbstick direction and saves it under thumbstickDirection, so Start applies it
	/// the next time the scene opens.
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
	/// Swaps the settings page for the accessories page with the rail choices showing.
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
	/// Goes from a rail page back to the rail choice, hiding every accessory button and clearing
	/// all three rail flags.
	/// </summary>
	public virtual void CheckAccessoriesBack()
	{
		if (accessoriesBackButton.guiTexture.HitTest(fingerPos))
		{
			isRailMenu = true;
			railOptions.enabled = true;
			scopeGUI.enabled = false;
			laserGUI.enabled = false;
			infraredGUI.enabled = false;
			silencerGUI.enabled = false;
			grenadeGUI.enabled = false;
			silencerGUI.enabled = false;
			torchGUI.enabled = false;
			topRailActive = false;
			midRailActive = false;
			botRailActive = false;
			accessoriesBackButton.enabled = false;
		}
	}
	
	public virtual void CheckTopRail()
	{
		if (GUIControlTopRail.guiTexture.HitTest(fingerPos))
		{
			AccessoriesTopRail();
		}
	}
	
	/// <summary>
	/// Each Accessories...Rail method opens one rail page: it hides the rail choice, shows the back
	/// button and that rail's toggles, and sets the flag Update uses to route presses.
	/// </summary>
	public virtual void AccessoriesTopRail()
	{
		isRailMenu = false;
		railOptions.enabled = false;
		accessoriesBackButton.enabled = true;
		scopeGUI.enabled = true;
		laserGUI.enabled = true;
		topRailActive = true;
	}
	
	public virtual void CheckMiddleRail()
	{
		if (GUIControlMidRail.guiTexture.HitTest(fingerPos))
		{
			AccessoriesMiddleRail();
		}
	}
	
	public virtual void AccessoriesMiddleRail()
	{
		isRailMenu = false;
		accessoriesBackButton.enabled = true;
		railOptions.enabled = false;
		torchGUI.enabled = true;
		infraredGUI.enabled = true;
		silencerGUI.enabled = true;
		midRailActive = true;
	}
	
	public virtual void CheckBottomRail()
	{
		if (GUIControlBotRail.guiTexture.HitTest(fingerPos))
		{
			AccessoriesBottomRail();
		}
	}
	
	public virtual void AccessoriesBottomRail()
	{
		isRailMenu = false;
		accessoriesBackButton.enabled = true;
		railOptions.enabled = false;
		grenadeGUI.enabled = true;
		botRailActive = true;
	}
	
	public virtual void CheckSilencer()
	{
		if (silencerGUI.guiTexture.HitTest(fingerPos))
		{
			ToggleSilencer();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Fitting the silencer hides the grenade model and shows the grenade button when not zoomed
	/// in, and shows the suppressor, or its lit version when the torch is on. Removing it reverses
	/// this, and when neither zoom flag is set it hides the touch pad and starts ReturnCamera.
	/// </summary>
	public virtual void ToggleSilencer()
	{
		if (silenced)
		{
			silenced = false;
			if (!zoomedIn)
			{
				if (grenadeAttached)
				{
					grenadeButtonGUI.enabled = false;
				}
				if (grenadeAttached)
				{
					if (viewNormal)
					{
						grenade.renderer.enabled = true;
					}
					else
					{
						grenadeReverse.renderer.enabled = true;
					}
				}
			}
			cameraControlScript.silenced = false;
			audio.PlayOneShot(menuSound1);
			silencerGUI.texture = silencerDetachedTexture;
			if (viewNormal)
			{
				suppressor.renderer.enabled = false;
			}
			else
			{
				suppressorOtherSide.renderer.enabled = false;
			}
			if (torchOn)
			{
				silencerLight.renderer.enabled = false;
			}
			if (!zoomedIn)
			{
				if (!zoomedOut)
				{
					cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
					StartCoroutine(ReturnCamera());
				}
			}
		}
		else
		{
			silenced = true;
			if (!zoomedIn)
			{
				if (grenadeAttached)
				{
					grenadeButtonGUI.enabled = true;
				}
				if (grenadeAttached)
				{
					grenade.renderer.enabled = false;
				}
				if (grenadeAttached)
				{
					grenadeReverse.renderer.enabled = false;
				}
			}
			cameraControlScript.silenced = true;
			audio.PlayOneShot(menuSound2);
			silencerGUI.texture = silencerAttachedTexture;
			if (viewNormal)
			{
				if (!torchOn)
				{
					suppressor.renderer.enabled = true;
				}
				else
				{
					silencerLight.renderer.enabled = true;
				}
			}
			else
			{
				suppressorOtherSide.renderer.enabled = true;
			}
			if (!zoomedIn)
			{
				if (!zoomedOut)
				{
					cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
				}
			}
		}
	}
	
	/// <summary>
	/// A press on either the scope or the laser button toggles the whole upper rail.
	/// </summary>
	public virtual void CheckUpperRail()
	{
		if (!(scopeGUI.guiTexture.HitTest(fingerPos)))
		{
			if (!(laserGUI.guiTexture.HitTest(fingerPos)))
			{
				return;
			}
		}
		ToggleUpperRail();
		cameraControlScript.SetNavigate(false);
	}
	
	/// <summary>
	/// Cycles the upper rail through three states: both fitted, then none, then scope only, then
	/// both again. Removing the laser also switches its beam off.
	/// </summary>
	public virtual void ToggleUpperRail()
	{
		if (scopeAttached)
		{
			if (laserAttached)
			{
				scopeAttached = false;
				laserAttached = false;
				laserBeam.renderer.enabled = false;
				laserBeamOtherSide.renderer.enabled = false;
				laserBeamOn = false;
				if (viewNormal)
				{
					laser.renderer.enabled = false;
					scope.renderer.enabled = false;
				}
				else
				{
					laserOtherSide.renderer.enabled = false;
					scopeOtherSide.renderer.enabled = false;
				}
				audio.PlayOneShot(menuSound1);
				laserGUI.texture = laserDetachedTexture;
				scopeGUI.texture = scopeDetachedTexture;
			}
			else
			{
				scopeAttached = true;
				laserAttached = true;
				if (viewNormal)
				{
					laser.renderer.enabled = true;
					scope.renderer.enabled = true;
				}
				else
				{
					laserOtherSide.renderer.enabled = true;
					scopeOtherSide.renderer.enabled = true;
				}
				audio.PlayOneShot(menuSound2);
				laserGUI.texture = laserAttachedTexture;
				scopeGUI.texture = scopeAttachedTexture;
			}
		}
		else
		{
			scopeAttached = true;
			laserAttached = false;
			laserBeam.renderer.enabled = false;
			laserBeamOtherSide.renderer.enabled = false;
			laserBeamOn = false;
			if (viewNormal)
			{
				laser.renderer.enabled = false;
				scope.renderer.enabled = true;
			}
			else
			{
				laserOtherSide.renderer.enabled = false;
				scopeOtherSide.renderer.enabled = true;
			}
			audio.PlayOneShot(menuSound2);
			laserGUI.texture = laserDetachedTexture;
			scopeGUI.texture = scopeAttachedTexture;
		}
	}
	
	/// <summary>
	/// Torch and infrared are tested separately, each toggling its own attachment.
	/// </summary>
	public virtual void CheckMidRail()
	{
		if (torchGUI.guiTexture.HitTest(fingerPos))
		{
			ToggleTorch();
			cameraControlScript.SetNavigate(false);
		}
		if (infraredGUI.guiTexture.HitTest(fingerPos))
		{
			ToggleInfrared();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Shows or hides only the model for the current side; ToggleOtherSide swaps models when the
	/// view flips.
	/// </summary>
	public virtual void ToggleInfrared()
	{
		if (!infaredAttached)
		{
			infaredAttached = true;
			if (viewNormal)
			{
				infared.renderer.enabled = true;
			}
			else
			{
				infaredOtherSide.renderer.enabled = true;
			}
			infraredGUI.texture = infraredAttachedTexture;
			audio.PlayOneShot(menuSound2);
		}
		else
		{
			infaredAttached = false;
			if (viewNormal)
			{
				infared.renderer.enabled = false;
			}
			else
			{
				infaredOtherSide.renderer.enabled = false;
			}
			infraredGUI.texture = infraredDetachedTexture;
			audio.PlayOneShot(menuSound2);
		}
	}
	
	/// <summary>
	/// Toggles only the torch model; torchOn, the light state, is changed only through the torch
	/// collider in CheckColliders.
	/// </summary>
	public virtual void ToggleTorch()
	{
		if (!torchAttached)
		{
			torchAttached = true;
			torch.renderer.enabled = true;
			torchGUI.texture = torchAttachedTexture;
			audio.PlayOneShot(menuSound2);
		}
		else
		{
			torchAttached = false;
			torch.renderer.enabled = false;
			torchGUI.texture = torchDetachedTexture;
			audio.PlayOneShot(menuSound2);
		}
	}
	
	public virtual void CheckLowerRail()
	{
		if (grenadeGUI.guiTexture.HitTest(fingerPos))
		{
			ToggleLowerRail();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Removing the launcher hides both grenade models and every launcher part for the current
	/// side. Refitting plays Appear on the grenade for the current side and shows the lit barrel
	/// part only in the normal view with the torch on.
	/// </summary>
	public virtual void ToggleLowerRail()
	{
		if (grenadeAttached)
		{
			grenadeAttached = false;
			grenade.renderer.enabled = false;
			grenadeReverse.renderer.enabled = false;
			audio.PlayOneShot(menuSound1);
			grenadeGUI.texture = grenadeDetachedTexture;
			if (viewNormal)
			{
				grenadeLauncher.renderer.enabled = false;
				grenadeSlide.renderer.enabled = false;
				grenadeSights.renderer.enabled = false;
				barrelLightGrenade.renderer.enabled = false;
				silencerLight.renderer.enabled = false;
			}
			else
			{
				grenadeLauncherOtherSide.renderer.enabled = false;
				grenadeSlideOtherSide.renderer.enabled = false;
				grenadeSightsOtherSide.renderer.enabled = false;
				barrelLightGrenade.renderer.enabled = false;
				silencerLight.renderer.enabled = false;
			}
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
				grenadeReverse.renderer.enabled = true;
				grenadeReverse.animation.Play("Appear");
			}
			audio.PlayOneShot(menuSound2);
			grenadeGUI.texture = grenadeAttachedTexture;
			if (viewNormal)
			{
				grenadeLauncher.renderer.enabled = true;
				grenadeSlide.renderer.enabled = true;
				grenadeSights.renderer.enabled = true;
				if (torchOn)
				{
					barrelLightGrenade.renderer.enabled = true;
				}
			}
			else
			{
				grenadeLauncherOtherSide.renderer.enabled = true;
				grenadeSlideOtherSide.renderer.enabled = true;
				grenadeSightsOtherSide.renderer.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Eases the camera back over 31 steps of 0.016 real seconds, each closing deltaTime times 25
	/// of the gap.
	/// </summary>
	public virtual IEnumerator ReturnCamera()
	{
		int i = 1;
		while (i < 32)
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0f, 0f, viewDifferentOffset), Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
			i += 1;
		}
	}
	
	/// <summary>
	/// The side flip is refused while one is already running, while a grenade is loading and while
	/// the camera follows a grenade.
	/// </summary>
	public virtual void CheckOtherSide()
	{
		if (otherSideGUI.guiTexture.HitTest(fingerPos))
		{
			if (!movingToOtherSide)
			{
				if (!grenadeLoadingAuto)
				{
					if (!followingGrenade)
					{
						StartCoroutine(ToggleOtherSide());
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Flips between the normal and reverse view in two stages. First the side offsets go to a
	/// midpoint (1.72, with 0.175 of height) so Update starts moving the camera. After 0.25 real
	/// seconds every visible part swaps to its other-side model, tutorial markers are mirrored, the
	/// camera yaw turns to 180 or back to 0, and the final offset (3.4 or 0) is set.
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
			chamberFront.renderer.enabled = false;
			chamberFrontOtherSide.renderer.enabled = true;
			if (silenced)
			{
				suppressor.renderer.enabled = false;
				suppressorOtherSide.renderer.enabled = true;
			}
			if (infaredAttached)
			{
				infared.renderer.enabled = false;
				infaredOtherSide.renderer.enabled = true;
			}
			if (torchAttached)
			{
				torch.renderer.enabled = true;
			}
			if (grenadeAttached)
			{
				grenadeLauncher.renderer.enabled = false;
				grenadeLauncherOtherSide.renderer.enabled = true;
				grenadeSlideOtherSide.renderer.enabled = true;
				grenadeSlide.renderer.enabled = false;
				if (!zoomedIn)
				{
					if (!silenced)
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
				else
				{
					grenadeButtonGUI.enabled = true;
				}
				grenadeSightsOtherSide.renderer.enabled = true;
				grenadeSights.renderer.enabled = false;
			}
			if (laserBeamOn)
			{
				laserBeam.renderer.enabled = false;
				laserBeamOtherSide.renderer.enabled = true;
			}
			if (torchOn)
			{
				barrelLight.renderer.enabled = false;
				barrelLightGrenade.renderer.enabled = false;
				torchGlow.renderer.enabled = false;
				torchGlowOtherSide.renderer.enabled = true;
			}
			else
			{
				barrel.renderer.enabled = false;
			}
			stockPole.renderer.enabled = false;
			stockPoleOtherSide.renderer.enabled = true;
			stockBase.renderer.enabled = false;
			stockBaseOtherSide.renderer.enabled = true;
			if (scopeAttached)
			{
				scope.renderer.enabled = false;
				scopeOtherSide.renderer.enabled = true;
			}
			if (laserAttached)
			{
				laser.renderer.enabled = false;
				laserOtherSide.renderer.enabled = true;
			}
			trigger.renderer.enabled = false;
			triggerOtherSide.renderer.enabled = true;
			clipFull.renderer.enabled = false;
			magazineOtherSide.renderer.enabled = true;
			// A negative x scale mirrors the ammo indicator for the reverse view.
			clipIndicator.transform.localScale = new Vector3(-0.0875f, 0.2604f, 1f);
			if (isTutorialOn)
			{
				if (tutorialGroup == 1)
				{
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = -0.2f;
					TutorialArrow.transform.localScale = arrowScale;
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.5f;
					TutorialArrow.transform.position = arrowPosition;
					arrowDestination = 0.65f;
					TutorialTrigger.transform.position = new Vector3(0.598f, 0.453f, -1f);
				}
				else
				{
					if (tutorialStep == 1)
					{
						Vector3 arrowPosition = TutorialArrow.transform.position;
						arrowPosition.x = 0.35f;
						TutorialArrow.transform.position = arrowPosition;
						Vector3 arrowScale = TutorialArrow.transform.localScale;
						arrowScale.x = 0;
						TutorialArrow.transform.localScale = arrowScale;
						arrowDestination = 0.1f;
					}
					if (tutorialStep == 3)
					{
						Vector3 arrowPosition = TutorialArrow.transform.position;
						arrowPosition.x = 0.05f;
						TutorialArrow.transform.position = arrowPosition;
						Vector3 arrowScale = TutorialArrow.transform.localScale;
						arrowScale.x = -0.2f;
						TutorialArrow.transform.localScale = arrowScale;
						arrowDestination = 0.3f;
					}
					if (tutorialStep == 4)
					{
						TutorialTrigger.transform.position = new Vector3(0.598f, 0.453f, -1f);
					}
				}
			}
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 180;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 3.4f;
			viewHeightJumpOffset = 0;
			// This wait is not scaled by slowMoFactor, so in slow motion the flip lock lasts 0.8
			// real seconds instead of 0.2.
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
		else
		{
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBack.renderer.enabled = false;
			gunBody.renderer.enabled = true;
			slide.renderer.enabled = true;
			chamberFront.renderer.enabled = true;
			if (silenced)
			{
				suppressor.renderer.enabled = true;
				suppressorOtherSide.renderer.enabled = false;
			}
			if (infaredAttached)
			{
				infared.renderer.enabled = true;
				infaredOtherSide.renderer.enabled = false;
			}
			if (torchAttached)
			{
				torch.renderer.enabled = true;
			}
			if (grenadeAttached)
			{
				grenadeLauncher.renderer.enabled = true;
				grenadeLauncherOtherSide.renderer.enabled = false;
				grenadeSlideOtherSide.renderer.enabled = false;
				grenadeSlide.renderer.enabled = true;
				if (!zoomedIn)
				{
					if (!silenced)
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
				else
				{
					grenadeButtonGUI.enabled = true;
				}
				grenadeSightsOtherSide.renderer.enabled = false;
				grenadeSights.renderer.enabled = true;
			}
			if (laserBeamOn)
			{
				laserBeam.renderer.enabled = true;
				laserBeamOtherSide.renderer.enabled = false;
			}
			stockPole.renderer.enabled = true;
			stockPoleOtherSide.renderer.enabled = false;
			stockBase.renderer.enabled = true;
			stockBaseOtherSide.renderer.enabled = false;
			if (scopeAttached)
			{
				scope.renderer.enabled = true;
				scopeOtherSide.renderer.enabled = false;
			}
			if (laserAttached)
			{
				laser.renderer.enabled = true;
				laserOtherSide.renderer.enabled = false;
			}
			if (torchOn)
			{
				barrelLight.renderer.enabled = true;
				if (grenadeAttached)
				{
					barrelLightGrenade.renderer.enabled = true;
				}
				torchGlow.renderer.enabled = true;
				torchGlowOtherSide.renderer.enabled = false;
			}
			else
			{
				barrel.renderer.enabled = true;
			}
			trigger.renderer.enabled = true;
			triggerOtherSide.renderer.enabled = false;
			clipFull.renderer.enabled = true;
			magazineOtherSide.renderer.enabled = false;
			clipIndicator.transform.localScale = new Vector3(0.0875f, 0.2604f, 1f);
			if (isTutorialOn)
			{
				if (tutorialGroup == 1)
				{
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = 0;
					TutorialArrow.transform.localScale = arrowScale;
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.34f;
					TutorialArrow.transform.position = arrowPosition;
					arrowDestination = 0.25f;
					TutorialTrigger.transform.position = new Vector3(0.402f, 0.4512f, -1f);
				}
				else
				{
					if (tutorialStep == 1)
					{
						Vector3 arrowPosition = TutorialArrow.transform.position;
						arrowPosition.x = 0.56f;
						TutorialArrow.transform.position = arrowPosition;
						Vector3 arrowScale = TutorialArrow.transform.localScale;
						arrowScale.x = -0.2f;
						TutorialArrow.transform.localScale = arrowScale;
						arrowDestination = 0.8f;
					}
					if (tutorialStep == 3)
					{
						Vector3 arrowPosition = TutorialArrow.transform.position;
						arrowPosition.x = 0.9f;
						TutorialArrow.transform.position = arrowPosition;
						Vector3 arrowScale = TutorialArrow.transform.localScale;
						arrowScale.x = 0;
						TutorialArrow.transform.localScale = arrowScale;
						arrowDestination = 0.65f;
					}
					if (tutorialStep == 4)
					{
						TutorialTrigger.transform.position = new Vector3(0.402f, 0.4512f, -1f);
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
	
	public virtual void CheckTutorial()
	{
		if (GUITutorialButton.guiTexture.HitTest(fingerPos))
		{
			ToggleTutorialObjects();
		}
	}
	
	/// <summary>
	/// Turning the tutorial on first cancels slow motion and zoom, starts the arrow if the current
	/// step uses it, then recomputes the step for the active group. Turning it off hides the text
	/// and arrow, parks the arrow for the current side and fades out any hint markers still shown.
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
			tutorialTextSelection.enabled = true;
			if (!silenced)
			{
				if (zoomedIn)
				{
					StartCoroutine(Zoom());
				}
			}
			else
			{
				if (zoomedOut)
				{
					ToggleSilencer();
				}
				else
				{
					if (zoomedIn)
					{
						StartCoroutine(Zoom());
					}
				}
			}
			if (tutorialGroup == 1)
			{
				if (tutorialStep == 1)
				{
					if (!arrowAnimating)
					{
						StartCoroutine(AnimateArrow());
					}
				}
			}
			else
			{
				if (tutorialStep == 1)
				{
					if (!arrowAnimating)
					{
						StartCoroutine(AnimateArrow());
					}
				}
				else
				{
					if (tutorialStep == 3)
					{
						if (!arrow2Animating)
						{
							StartCoroutine(AnimateArrow());
						}
					}
				}
			}
			if (tutorialGroup == 1)
			{
				Tutorial556();
			}
			else
			{
				TutorialGrenade();
			}
		}
		else
		{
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
				StartCoroutine(FadeOut(TutorialTrigger));
			}
			if (tutorialGrenade.enabled)
			{
				StartCoroutine(FadeOut(tutorialGrenade));
			}
		}
	}
	
	/// <summary>
	/// Glides the arrow toward arrowDestination while the step stays at 1 or 3 and the tutorial is
	/// on. Each pass closes deltaTime times 4 divided by slowMoFactor of the gap, so the arrow
	/// moves at the same real speed in slow motion.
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
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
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
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
				arrowTransform.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
			}
			arrow2Animating = false;
		}
	}
	
	public virtual void CheckTutorial556()
	{
		if (GUIControlNormal.guiTexture.HitTest(fingerPos))
		{
			if (canChangeTutorial)
			{
				Tutorial556();
			}
		}
	}
	
	/// <summary>
	/// Picks the rifle step from gun state: empty and unchambered gives step 4, chambered gives
	/// step 3 with the trigger hint, and otherwise step 1 with the arrow on the slide.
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
			StartCoroutine(Zoom());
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
					TutorialTrigger.transform.position = new Vector3(0.402f, 0.4512f, -1f);
				}
				else
				{
					TutorialTrigger.transform.position = new Vector3(0.596f, 0.4512f, -1f);
				}
				if (isTutorialOn)
				{
					if (!TutorialTrigger.enabled)
					{
						StartCoroutine(FadeIn(TutorialTrigger));
					}
				}
			}
		}
		else
		{
			if (!chambered)
			{
				tutorialStep = 1;
				tutorialText.texture = tutorialStep1;
				Vector3 arrowHeight = TutorialArrow.transform.position;
				arrowHeight.y = 0.5542f;
				TutorialArrow.transform.position = arrowHeight;
				if (viewNormal)
				{
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.254f;
					TutorialArrow.transform.position = arrowPosition;
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = 0;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.125f;
				}
				else
				{
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.435f;
					TutorialArrow.transform.position = arrowPosition;
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = -0.2f;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.8f;
				}
				if (!arrowAnimating)
				{
					StartCoroutine(AnimateArrow());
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
					TutorialTrigger.transform.position = new Vector3(0.402f, 0.4512f, -1f);
				}
				else
				{
					TutorialTrigger.transform.position = new Vector3(0.596f, 0.4512f, -1f);
				}
				if (isTutorialOn)
				{
					if (!TutorialTrigger.enabled)
					{
						StartCoroutine(FadeIn(TutorialTrigger));
					}
				}
			}
		}
	}
	
	public virtual void CheckTutorialGrenade()
	{
		if (!GUIControlGrenade.guiTexture.HitTest(fingerPos))
		{
			return;
		}
		if (!canChangeTutorial)
		{
			return;
		}
		TutorialGrenade();
	}
	
	/// <summary>
	/// Picks the grenade step: nothing chambered and the slide not fully open gives step 1 (open
	/// it), nothing chambered but open gives step 2 with the load hint, chambered and open gives
	/// step 3 (close it), and chambered and closed gives step 4 with the trigger hint.
	/// </summary>
	public virtual void TutorialGrenade()
	{
		tutorialGroup = 2;
		TutorialTrigger.enabled = false;
		tutorialTextSelection.texture = tutorialSelectionGrenade;
		audio.PlayOneShot(menuSound1);
		if (zoomedIn)
		{
			StartCoroutine(Zoom());
		}
		Vector3 arrowHeight = TutorialArrow.transform.position;
		arrowHeight.y = 0.396f;
		TutorialArrow.transform.position = arrowHeight;
		if (viewNormal)
		{
			Vector3 arrowPosition = TutorialArrow.transform.position;
			arrowPosition.x = 0.56f;
			TutorialArrow.transform.position = arrowPosition;
			Vector3 arrowScale = TutorialArrow.transform.localScale;
			arrowScale.x = 0;
			TutorialArrow.transform.localScale = arrowScale;
		}
		else
		{
			Vector3 arrowPosition = TutorialArrow.transform.position;
			arrowPosition.x = 0.45f;
			TutorialArrow.transform.position = arrowPosition;
			Vector3 arrowScale = TutorialArrow.transform.localScale;
			arrowScale.x = -0.2f;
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
					StartCoroutine(FadeOut(tutorialGrenade));
				}
				if (viewNormal)
				{
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.56f;
					TutorialArrow.transform.position = arrowPosition;
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = -0.2f;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.8f;
				}
				else
				{
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.35f;
					TutorialArrow.transform.position = arrowPosition;
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = 0;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.1f;
				}
				TutorialArrow.enabled = true;
				if (!arrowAnimating)
				{
					StartCoroutine(AnimateArrow());
				}
			}
			else
			{
				tutorialStep = 2;
				tutorialText.texture = grenadeStep2;
				TutorialArrow.enabled = false;
				if (zoomedIn)
				{
					StartCoroutine(Zoom());
				}
				if (!tutorialGrenade.enabled)
				{
					StartCoroutine(FadeIn(tutorialGrenade));
				}
			}
		}
		else
		{
			if (grenadeSlideOpen)
			{
				tutorialStep = 3;
				tutorialText.texture = grenadeStep3;
				if (viewNormal)
				{
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.9f;
					TutorialArrow.transform.position = arrowPosition;
					arrowDestination = 0.65f;
				}
				else
				{
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.05f;
					TutorialArrow.transform.position = arrowPosition;
					arrowDestination = 0.3f;
				}
			}
			else
			{
				TutorialArrow.enabled = false;
				tutorialStep = 4;
				tutorialText.texture = grenadeStep4;
				if (viewNormal)
				{
					TutorialTrigger.transform.position = new Vector3(0.539f, 0.4091f, -1f);
				}
				else
				{
					TutorialTrigger.transform.position = new Vector3(0.46f, 0.4091f, -1f);
				}
				if (isTutorialOn)
				{
					if (!TutorialTrigger.enabled)
					{
						StartCoroutine(FadeIn(TutorialTrigger));
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Uses raw pixel coordinates of the press, so the active area is x above 400 and y above 270
	/// whatever the screen size.
	/// </summary>
	public virtual void CheckFireMode()
	{
		if (downX > 400)
		{
			if (downY > 270)
			{
				ToggleFireMode();
			}
		}
	}
	
	/// <summary>
	/// Cycles automatic, semi and safe in turn, shifting the switch texture on both side models by
	/// 0.0625 of the atlas per mode and updating the indicator to match.
	/// </summary>
	public virtual void ToggleFireMode()
	{
		audio.PlayOneShot(menuSound1);
		int currentMode = fireMode;
		if (currentMode == 0)
		{
			fireMode = 1;
			fireModeSwitch.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f, 0f));
			fireModeSwitchOtherSide.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f, 0f));
			switchIndicator.texture = switchSemi;
		}
		else
		{
			if (currentMode == 1)
			{
				fireMode = 2;
				fireModeSwitch.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f, 0f));
				fireModeSwitchOtherSide.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f, 0f));
				switchIndicator.texture = switchSafe;
			}
			else
			{
				if (currentMode == 2)
				{
					fireMode = 0;
					fireModeSwitch.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0f));
					fireModeSwitchOtherSide.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0f));
					switchIndicator.texture = switchAuto;
				}
			}
		}
	}
	
	/// <summary>
	/// Outside the accessories page, the settings button opens settings only when they are closed
	/// and nothing is busy. On the accessories page the settings tab sets backToSettings, so
	/// ToggleSettings returns to the settings page instead of closing.
	/// </summary>
	public virtual void CheckSettings()
	{
		if (!isAccessoriesMenu)
		{
			if (GUISettingsButton.guiTexture.HitTest(fingerPos))
			{
				if (!isSettingsMenu)
				{
					if (!isBusy)
					{
						StartCoroutine(ToggleSettings());
					}
				}
			}
		}
		else
		{
			if (GUIControlSettingsTab.guiTexture.HitTest(fingerPos))
			{
				backToSettings = true;
				StartCoroutine(ToggleSettings());
			}
		}
	}
	
	/// <summary>
	/// Menu state machine. Closed: opens the settings page and closes the tutorial. Open on
	/// accessories with backToSettings: returns to the settings page. Open in any other case:
	/// closes every menu and shows the side-flip button again.
	/// </summary>
	public virtual IEnumerator ToggleSettings()
	{
		isBusy = true;
		if (isSettingsMenu)
		{
			if (isAccessoriesMenu)
			{
				if (!backToSettings)
				{
					audio.PlayOneShot(menuSound1);
					isSettingsMenu = false;
					isAccessoriesMenu = false;
					accessoriesMenuGUI.enabled = false;
					scopeGUI.enabled = false;
					silencerGUI.enabled = false;
					grenadeGUI.enabled = false;
					laserGUI.enabled = false;
					torchGUI.enabled = false;
					infraredGUI.enabled = false;
					accessoriesBackButton.enabled = false;
					railOptions.enabled = false;
					isRailMenu = false;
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
				else
				{
					if (backToSettings)
					{
						audio.PlayOneShot(menuSound2);
						isSettingsMenu = true;
						isAccessoriesMenu = false;
						scopeGUI.enabled = false;
						silencerGUI.enabled = false;
						grenadeGUI.enabled = false;
						laserGUI.enabled = false;
						torchGUI.enabled = false;
						infraredGUI.enabled = false;
						accessoriesBackButton.enabled = false;
						railOptions.enabled = false;
						isRailMenu = false;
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
			scopeGUI.enabled = false;
			silencerGUI.enabled = false;
			grenadeGUI.enabled = false;
			laserGUI.enabled = false;
			torchGUI.enabled = false;
			infraredGUI.enabled = false;
			accessoriesBackButton.enabled = false;
			railOptions.enabled = false;
			isRailMenu = false;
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
		// isBusy stays set until the next frame, so the same press cannot toggle the menu a second
		// time through another check.
		yield return null;
		isBusy = false;
	}
	
	/// <summary>
	/// A press outside the settings panel while it is open closes it, except on the gun-selection
	/// button, which leaves the scene instead.
	/// </summary>
	public virtual void CheckCloseSettings()
	{
		if (!settingsMenuGUI.guiTexture.HitTest(fingerPos))
		{
			if (isSettingsMenu)
			{
				if (!GUIControlSelectGun.guiTexture.HitTest(fingerPos))
				{
					StartCoroutine(ToggleSettings());
				}
			}
		}
	}
	
	/// <summary>
	/// Stores the tap reference only for a fresh press, marks the trigger as held, and fires once
	/// if nothing is blocking.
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
			if (!isBusy)
			{
				if (!isFiring)
				{
					FireFromButton();
				}
			}
		}
	}
	
	/// <summary>
	/// Marks the 0.11 s window after a release.
	/// </summary>
	public virtual IEnumerator AutoFireHold()
	{
		autoFireHold = true;
		yield return new WaitForSeconds(0.11f);
		autoFireHold = false;
	}
	
	/// <summary>
	/// Shows the safety image for 0.75 real seconds, then restores the label of the current
	/// tutorial group.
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
	/// Fires one round if chambered and not on safe, then updates ammo. Per magazine: chambering
	/// takes 30 to 29, shots at 29 down to 1 bring it to 0, and one more shot at 0 fires the
	/// chambered round and clears chambered, 30 shots in all. In automatic mode the fire chain and
	/// a 0.2 s isFiring lock also start.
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
					StartCoroutine(FlashHelp());
					return;
				}
				if (fireMode == 0)
				{
					StartCoroutine(ConstantFireTimer());
				}
				if (ammo == 0)
				{
					chambered = false;
				}
				if (ammo > 0)
				{
					ammo = ammo - 1;
					UpdateClip();
				}
				// With unlimited ammo and needsBump pending, the chamber is emptied after the
				// shot.
				if (unlimitedAmmo)
				{
					if (needsBump)
					{
						chambered = false;
					}
				}
				if (fireMode == 0)
				{
					StartCoroutine(triggerHold());
				}
			}
			else
			{
				audio.PlayOneShot(emptyClick);
			}
			GUIFireButton.texture = fireButtonActiveGUI;
		}
	}
	
	/// <summary>
	/// After 0.085 s, automatic fire continues only if no release happened since the press, about
	/// 11.8 shots a second at normal speed.
	/// </summary>
	public virtual IEnumerator ConstantFireTimer()
	{
		yield return new WaitForSeconds(0.085f);
		if (triggerTapReference == currentTapReference)
		{
			CheckAutoFire();
		}
	}
	
	/// <summary>
	/// One automatic shot with the same ammo rules as FireFromButton. It schedules the next timer
	/// itself, so the chain runs until release or until chambered goes false, which ends it with an
	/// empty click.
	/// </summary>
	public virtual void CheckAutoFire()
	{
		if (triggerHeldDown)
		{
			if (chambered)
			{
				FireGun();
				StartCoroutine(ConstantFireTimer());
				if (ammo == 0)
				{
					chambered = false;
				}
				if (ammo > 0)
				{
					ammo = ammo - 1;
					UpdateClip();
				}
				if (unlimitedAmmo)
				{
					if (needsBump)
					{
						chambered = false;
					}
				}
			}
			else
			{
				audio.PlayOneShot(emptyClick);
			}
		}
	}
	
	/// <summary>
	/// The reload button bumps instead when needsBump is set. The grenade reload button loads only
	/// when the slide is fully open, no load is running, nothing is chambered, the launcher is
	/// fitted and the last grenade's flight is over.
	/// </summary>
	public virtual void CheckReloadButton()
	{
		if (GUIControlReload.guiTexture.HitTest(fingerPos))
		{
			if (!needsBump)
			{
				cameraControlScript.SetNavigate(false);
				StartCoroutine(Reload());
			}
			else
			{
				needsBump = false;
				StartCoroutine(Bump());
			}
		}
		if (GUIControlReloadGrenade.guiTexture.HitTest(fingerPos))
		{
			if (grenadeSlideOpenFull)
			{
				if (!grenadeLoadingAuto)
				{
					if (!grenadeChambered)
					{
						if (grenadeAttached)
						{
							if (grenadeOnScreen)
							{
								StartCoroutine(ReloadGrenade());
							}
						}
					}
				}
			}
		}
	}
	
	public virtual IEnumerator Reload()
	{
		gettingAmmo = true;
		// A reload is only carried out when neither busy nor firing, and only then is the count
		// zeroed.
		if (!isBusy)
		{
			if (!isFiring)
			{
				isBusy = true;
				ammo = 0;
				// Removal is skipped when a fresh magazine is already on screen, so the reload
				// then takes 0.3 s instead of about 1.15 s.
				if (!newAmmoOnScreen)
				{
					gunBody.animation.Rewind("ClipOut");
					gunBody.animation.Play("ClipOut");
					audio.PlayOneShot(reload1);
					yield return new WaitForSeconds(0.85f);
				}
				gunBody.animation.Rewind("ClipIn");
				gunBody.animation.Play("ClipIn");
				yield return new WaitForSeconds(0.3f);
				audio.PlayOneShot(reload2);
				newAmmoOnScreen = false;
				ammoOnscreen = true;
				ammoNeedsGuiding = false;
				newAmmoTouchedOnce = false;
				ammoAttached = true;
				clipFull.active = true;
				isBusy = false;
				ammo = 30;
				magazineBullet.renderer.enabled = true;
				UpdateClip();
				// The rifle tutorial then points to racking the slide or, when a round is already
				// chambered, to the trigger.
				if (tutorialGroup == 1)
				{
					if (!chambered)
					{
						tutorialStep = 1;
						tutorialText.texture = tutorialStep1;
						Vector3 arrowHeight = TutorialArrow.transform.position;
						arrowHeight.y = 0.5542f;
						TutorialArrow.transform.position = arrowHeight;
						if (viewNormal)
						{
							Vector3 arrowPosition = TutorialArrow.transform.position;
							arrowPosition.x = 0.254f;
							TutorialArrow.transform.position = arrowPosition;
							Vector3 arrowScale = TutorialArrow.transform.localScale;
							arrowScale.x = 0;
							TutorialArrow.transform.localScale = arrowScale;
							arrowDestination = 0.125f;
						}
						else
						{
							Vector3 arrowPosition = TutorialArrow.transform.position;
							arrowPosition.x = 0.435f;
							TutorialArrow.transform.position = arrowPosition;
							Vector3 arrowScale = TutorialArrow.transform.localScale;
							arrowScale.x = -0.2f;
							TutorialArrow.transform.localScale = arrowScale;
							arrowDestination = 0.8f;
						}
						if (isTutorialOn)
						{
							if (!arrowAnimating)
							{
								StartCoroutine(AnimateArrow());
							}
						}
					}
					else
					{
						tutorialStep = 3;
						tutorialText.texture = tutorialStep3;
						firstBulletFired = false;
						if (viewNormal)
						{
							TutorialTrigger.transform.position = new Vector3(0.306f, 0.3435f, -1f);
						}
						else
						{
							TutorialTrigger.transform.position = new Vector3(0.596f, 0.4512f, -1f);
						}
						if (isTutorialOn)
						{
							if (!TutorialTrigger.enabled)
							{
								StartCoroutine(FadeIn(TutorialTrigger));
							}
						}
					}
				}
			}
		}
		gettingAmmo = false;
	}
	
	/// <summary>
	/// Plays the load animation for the current side, where the reverse side waits 0.4 s longer
	/// before the sound, then marks the grenade chambered. grenadeLoadingAuto holds off side flips
	/// and repeat loads in the meantime.
	/// </summary>
	public virtual IEnumerator ReloadGrenade()
	{
		grenadeButtonGUI.enabled = false;
		grenadeLoadingAuto = true;
		if (isTutorialOn)
		{
			if (tutorialGrenade.enabled)
			{
				StartCoroutine(FadeOut(tutorialGrenade));
			}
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
				arrowPosition.x = 0.9f;
				TutorialArrow.transform.position = arrowPosition;
				Vector3 arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = 0;
				TutorialArrow.transform.localScale = arrowScale;
				arrowDestination = 0.65f;
			}
			else
			{
				Vector3 arrowPosition = TutorialArrow.transform.position;
				arrowPosition.x = 0.05f;
				TutorialArrow.transform.position = arrowPosition;
				Vector3 arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = -0.2f;
				TutorialArrow.transform.localScale = arrowScale;
				arrowDestination = 0.3f;
			}
			if (isTutorialOn)
			{
				if (!arrow2Animating)
				{
					StartCoroutine(AnimateArrow());
				}
			}
		}
		grenadeLoadingAuto = false;
		grenadeChambered = true;
	}
	
	/// <summary>
	/// Sound, a 0.8 s wait, the ClipAppear animation and 0.5 s more, after which the fresh magazine
	/// can be dragged into place.
	/// </summary>
	public virtual IEnumerator GetNewAmmo()
	{
		gettingAmmo = true;
		audio.PlayOneShot(reload3);
		clipIndicator.enabled = true;
		yield return new WaitForSeconds(0.8f);
		gunBody.animation.Play("ClipAppear");
		yield return new WaitForSeconds(0.5f);
		newAmmoOnScreen = true;
		ammoNeedsGuiding = true;
		gettingAmmo = false;
	}
	
	/// <summary>
	/// Refills to 30 with the bump animation that matches topLock; the chamber is left as it is.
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
	/// Raycasts up to 5 units from the press and acts on the hit collider by its name, so each
	/// scene object must keep these exact names. Nothing happens while a shot is in progress.
	/// </summary>
	public virtual IEnumerator CheckColliders()
	{
		if (!isFiring)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = default(RaycastHit);
			if (Physics.Raycast(ray, out hit, 5f))
			{
				Transform objecthit = hit.transform as Transform;
				// Manual camera return after a grenade; manualExplosionReturn tells FollowGrenade
				// to skip its own return.
				if (hit.collider.name == "ReturnCameraControl")
				{
					manualExplosionReturn = true;
					followingGrenade = false;
					cameraControlScript.followingGrenade = false;
					grenadeFollowOffset = 0;
					smoothing = 25;
					yield return new WaitForSeconds(0.5f);
					// The grenade comes back as a model only when not zoomed in, not silenced and
					// fitted; otherwise the grenade button is shown.
					if (!zoomedIn && !silenced && grenadeAttached)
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
				// A grenade fires only when the launcher is fitted, chambered and its slide fully
				// closed; the slide collider is switched off for 0.2 s so the same touch cannot
				// drag it.
				if (hit.collider.name == "GrenadeTriggerControl")
				{
					if (grenadeAttached)
					{
						if (grenadeChambered)
						{
							if (grenadeSlideClosedFull)
							{
								firingGrenade = true;
								grenadeOnScreen = false;
								StartCoroutine(DisableGrenadeSlide());
								FireGrenade();
							}
						}
					}
				}
				if (hit.collider.name == "SelectorSwitchControl")
				{
					ToggleFireMode();
				}
				// The torch light toggles only from the normal view. Turning it on swaps the
				// barrel for its lit parts, and with the silencer on swaps the suppressor for its
				// lit version.
				if (hit.collider.name == "TorchTriggerControl")
				{
					if (viewNormal)
					{
						if (torchAttached)
						{
							if (torchOn)
							{
								torchOn = false;
								audio.PlayOneShot(menuSound1);
								barrelLightGrenade.renderer.enabled = false;
								barrelLight.renderer.enabled = false;
								barrel.renderer.enabled = true;
								torchGlow.renderer.enabled = false;
								torchGlowOtherSide.renderer.enabled = false;
								if (silenced)
								{
									silencerLight.renderer.enabled = false;
									suppressor.renderer.enabled = true;
								}
							}
							else
							{
								torchOn = true;
								audio.PlayOneShot(menuSound2);
								torchGlow.renderer.enabled = true;
								if (grenadeAttached)
								{
									barrelLightGrenade.renderer.enabled = true;
								}
								barrelLight.renderer.enabled = true;
								barrel.renderer.enabled = false;
								if (silenced)
								{
									silencerLight.renderer.enabled = true;
									suppressor.renderer.enabled = false;
								}
							}
						}
					}
				}
				// Only the beam for the current side is switched; ToggleOtherSide swaps beams when
				// the view flips.
				if (hit.collider.name == "LaserTriggerControl")
				{
					if (laserAttached)
					{
						if (laserBeamOn)
						{
							laserBeamOn = false;
							audio.PlayOneShot(laserBeamOffSound);
							if (viewNormal)
							{
								laserBeam.renderer.enabled = false;
							}
							else
							{
								laserBeamOtherSide.renderer.enabled = false;
							}
						}
						else
						{
							laserBeamOn = true;
							audio.PlayOneShot(laserBeamOnSound);
							if (viewNormal)
							{
								laserBeam.renderer.enabled = true;
							}
							else
							{
								laserBeamOtherSide.renderer.enabled = true;
							}
						}
					}
				}
				// Same firing rules as FireFromButton, except that safe mode stops without the
				// help flash and semi mode gets a 0.08 s isFiring lock.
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
								StartCoroutine(ConstantFireTimer());
							}
							if (ammo == 0)
							{
								chambered = false;
							}
							if (ammo > 0)
							{
								ammo = ammo - 1;
								UpdateClip();
							}
							if (unlimitedAmmo)
							{
								if (needsBump)
								{
									chambered = false;
								}
							}
							if (fireMode == 0)
							{
								StartCoroutine(triggerHold());
							}
							else
							{
								StartCoroutine(SlowTriggerHold());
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
	
	/// <summary>
	/// Switches the grenade slide collider off for 0.2 s.
	/// </summary>
	public virtual IEnumerator DisableGrenadeSlide()
	{
		grenadeSlideControlCollider.active = false;
		yield return new WaitForSeconds(0.2f);
		grenadeSlideControlCollider.active = true;
	}
	
	/// <summary>
	/// Visual and audio side of a shot; the callers keep the ammo count. With ammo at 0 the rifle
	/// tutorial moves to step 4, and the first shot after the trigger hint fades that hint out.
	/// </summary>
	public virtual void FireGun()
	{
		if (ammo == 0)
		{
			if (tutorialGroup == 1)
			{
				tutorialStep = 4;
				tutorialText.texture = tutorialStep4;
			}
		}
		if (!firstBulletFired)
		{
			firstBulletFired = true;
			if (TutorialTrigger.enabled)
			{
				if (tutorialGroup == 1)
				{
					StartCoroutine(FadeOut(TutorialTrigger));
				}
			}
		}
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		StartCoroutine(EjectShell());
		Flash();
	}
	
	/// <summary>
	/// Plays the launch animation for the current side, empties the launcher and starts the camera
	/// follow; tutorial switching stays locked until the camera comes back.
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
			StartCoroutine(FollowGrenade());
		}
		else
		{
			grenadeReverse.animation.Play("Fire");
			audio.PlayOneShot(grenadeFireSound);
			grenadeChambered = false;
			StartCoroutine(FollowGrenade());
		}
	}
	
	/// <summary>
	/// Camera follow timeline: offset 4.5 at smoothing 3, the grenade hidden and exploded after 0.6
	/// s, then 1.5 s later the camera returns unless the player already brought it back, and 0.9 s
	/// after that the launcher is ready again.
	/// </summary>
	public virtual IEnumerator FollowGrenade()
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
		if (!manualExplosionReturn)
		{
			followingGrenade = false;
			cameraControlScript.followingGrenade = false;
			grenadeFollowOffset = 0;
			smoothing = 25;
			yield return new WaitForSeconds(0.5f);
			if (!zoomedIn && !silenced && grenadeAttached)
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
	/// Two-step flash that grows from scale 1.4 to 2, each step lasting 0.033 s.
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
	/// Explosion sound and nine particles; in the grenade tutorial the text hides for 2.25 real
	/// seconds, then the tutorial restarts at step 1.
	/// </summary>
	public virtual IEnumerator ExplodeGrenade()
	{
		audio.PlayOneShot(grenadeExplodeSound);
		explosion.particleEmitter.Emit(9);
		if (tutorialGroup == 2)
		{
			if (isTutorialOn)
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
					arrowScale.x = -0.2f;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.8f;
				}
				else
				{
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.35f;
					TutorialArrow.transform.position = arrowPosition;
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = 0;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.1f;
				}
				TutorialArrow.enabled = true;
				if (!arrowAnimating)
				{
					StartCoroutine(AnimateArrow());
				}
			}
		}
	}
	
	/// <summary>
	/// Picks the pooled shell for the current slot, replays its Eject animation with a random spin,
	/// then plays the landing sound on the next pooled source. The slot goes 1, 2 and so on up to
	/// 8, then back to 1, through ejectShellReference % 8 + 1.
	/// </summary>
	public virtual IEnumerator EjectShell()
	{
		GameObject ejectedShell = null;
		int shellReference = ejectShellReference;
		if (shellReference == 1)
		{
			ejectedShell = shell1;
		}
		else
		{
			if (shellReference == 2)
			{
				ejectedShell = shell2;
			}
			else
			{
				if (shellReference == 3)
				{
					ejectedShell = shell3;
				}
				else
				{
					if (shellReference == 4)
					{
						ejectedShell = shell4;
					}
					else
					{
						if (shellReference == 5)
						{
							ejectedShell = shell5;
						}
						else
						{
							if (shellReference == 6)
							{
								ejectedShell = shell6;
							}
							else
							{
								if (shellReference == 7)
								{
									ejectedShell = shell7;
								}
								else
								{
									if (shellReference == 8)
									{
										ejectedShell = shell8;
									}
								}
							}
						}
					}
				}
			}
		}
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		int randomShellSpeed = UnityEngine.Random.Range(0, 2);
		if (randomShellSpeed == 0)
		{
			StartCoroutine(ShellSpinSlow(ejectedShell));
		}
		else
		{
			StartCoroutine(ShellSpinFast(ejectedShell));
		}
		// ejectShellReference / 10 is integer division, so for slots 1 to 8 it adds 0 and the wait
		// is 0.6 s.
		float waitTime = 0.6f + ejectShellReference / 10;
		ejectShellReference = ejectShellReference % 8;
		ejectShellReference = ejectShellReference + 1;
		yield return new WaitForSeconds(waitTime);
		// Stop before Play restarts a source that may still be sounding; the index wraps around at
		// the pool length.
		shellSoundMaker[shellSoundEmitter].Stop();
		shellSoundMaker[shellSoundEmitter].Play();
		shellSoundEmitter = shellSoundEmitter + 1;
		if (shellSoundEmitter == shellSoundMaker.Length)
		{
			shellSoundEmitter = 0;
		}
	}
	
	/// <summary>
	/// Steps the texture offset through a sheet of 8 columns: columns 1 to 7 across rows 0 to 3
	/// (-0.0625 per row), then the same columns across rows 4 to 7, 56 frames of animationFrameTime
	/// each.
	/// </summary>
	public virtual IEnumerator ShellSpinSlow(GameObject shell)
	{
		yield return new WaitForSeconds(0.02f);
		float i = 1;
		while (i < 8)
		{
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.0625f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.1875f));
			yield return new WaitForSeconds(animationFrameTime);
			i += 1;
		}
		float i2 = 1;
		while (i2 < 8)
		{
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.25f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.3125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.375f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.4375f));
			yield return new WaitForSeconds(animationFrameTime);
			i2 += 1;
		}
	}
	
	/// <summary>
	/// Faster spin over the same sheet: two passes, each showing columns 1 to 7 on rows 0, 2, 4 and
	/// 6 only, so each frame jumps two rows.
	/// </summary>
	public virtual IEnumerator ShellSpinFast(GameObject shell)
	{
		int i = 0;
		while (i < 2)
		{
			float i2 = 1;
			while (i2 < 8)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, 0f));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
				i2 += 1;
			}
			float i3 = 1;
			while (i3 < 8)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i3, -0.25f));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i3, -0.375f));
				yield return new WaitForSeconds(animationFrameTime);
				i3 += 1;
			}
			i++;
		}
	}
	
	/// <summary>
	/// Maps ammo 0 to 30 to its indicator texture; other values leave the texture unchanged. At 0
	/// the top round in the magazine is hidden, and at 1 with unlimited ammo the count goes back to
	/// 30 while the one-round image stays until the next update.
	/// </summary>
	public virtual void UpdateClip()
	{
		int count = ammo;
		if (count == 0)
		{
			clipIndicator.texture = ammo0;
			magazineBullet.renderer.enabled = false;
		}
		else
		{
			if (count == 1)
			{
				clipIndicator.texture = ammo1;
				if (unlimitedAmmo)
				{
					ammo = 30;
				}
			}
			else
			{
				if (count == 2)
				{
					clipIndicator.texture = ammo2;
				}
				else
				{
					if (count == 3)
					{
						clipIndicator.texture = ammo3;
					}
					else
					{
						if (count == 4)
						{
							clipIndicator.texture = ammo4;
						}
						else
						{
							if (count == 5)
							{
								clipIndicator.texture = ammo5;
							}
							else
							{
								if (count == 6)
								{
									clipIndicator.texture = ammo6;
								}
								else
								{
									if (count == 7)
									{
										clipIndicator.texture = ammo7;
									}
									else
									{
										if (count == 8)
										{
											clipIndicator.texture = ammo8;
										}
										else
										{
											if (count == 9)
											{
												clipIndicator.texture = ammo9;
											}
											else
											{
												if (count == 10)
												{
													clipIndicator.texture = ammo10;
												}
												else
												{
													if (count == 11)
													{
														clipIndicator.texture = ammo11;
													}
													else
													{
														if (count == 12)
														{
															clipIndicator.texture = ammo12;
														}
														else
														{
															if (count == 13)
															{
																clipIndicator.texture = ammo13;
															}
															else
															{
																if (count == 14)
																{
																	clipIndicator.texture = ammo14;
																}
																else
																{
																	if (count == 15)
																	{
																		clipIndicator.texture = ammo15;
																	}
																	else
																	{
																		if (count == 16)
																		{
																			clipIndicator.texture = ammo16;
																		}
																		else
																		{
																			if (count == 17)
																			{
																				clipIndicator.texture = ammo17;
																			}
																			else
																			{
																				if (count == 18)
																				{
																					clipIndicator.texture = ammo18;
																				}
																				else
																				{
																					if (count == 19)
																					{
																						clipIndicator.texture = ammo19;
																					}
																					else
																					{
																						if (count == 20)
																						{
																							clipIndicator.texture = ammo20;
																						}
																						else
																						{
																							if (count == 21)
																							{
																								clipIndicator.texture = ammo21;
																							}
																							else
																							{
																								if (count == 22)
																								{
																									clipIndicator.texture = ammo22;
																								}
																								else
																								{
																									if (count == 23)
																									{
																										clipIndicator.texture = ammo23;
																									}
																									else
																									{
																										if (count == 24)
																										{
																											clipIndicator.texture = ammo24;
																										}
																										else
																										{
																											if (count == 25)
																											{
																												clipIndicator.texture = ammo25;
																											}
																											else
																											{
																												if (count == 26)
																												{
																													clipIndicator.texture = ammo26;
																												}
																												else
																												{
																													if (count == 27)
																													{
																														clipIndicator.texture = ammo27;
																													}
																													else
																													{
																														if (count == 28)
																														{
																															clipIndicator.texture = ammo28;
																														}
																														else
																														{
																															if (count == 29)
																															{
																																clipIndicator.texture = ammo29;
																															}
																															else
																															{
																																if (count == 30)
																																{
																																	clipIndicator.texture = ammo30;
																																}
																															}
																														}
																													}
																												}
																											}
																										}
																									}
																								}
																							}
																						}
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Silenced shots play a one-shot clip on the main source; unsilenced shots show and restart
	/// the muzzle flash and play the next pooled shot source.
	/// </summary>
	public virtual void Flash()
	{
		if (silenced)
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
			if (soundEmitter == soundMaker.Length)
			{
				soundEmitter = 0;
			}
		}
	}
	
	/// <summary>
	/// Same pooled ejection as EjectShell but with the live-round objects and a full-round sound
	/// after 0.6 s; it reads and advances the same slot counter.
	/// </summary>
	public virtual IEnumerator EjectBullet()
	{
		GameObject ejectedShell = null;
		int shellReference = ejectShellReference;
		if (shellReference == 1)
		{
			ejectedShell = bullet1;
		}
		else
		{
			if (shellReference == 2)
			{
				ejectedShell = bullet2;
			}
			else
			{
				if (shellReference == 3)
				{
					ejectedShell = bullet3;
				}
				else
				{
					if (shellReference == 4)
					{
						ejectedShell = bullet4;
					}
					else
					{
						if (shellReference == 5)
						{
							ejectedShell = bullet5;
						}
						else
						{
							if (shellReference == 6)
							{
								ejectedShell = bullet6;
							}
							else
							{
								if (shellReference == 7)
								{
									ejectedShell = bullet7;
								}
								else
								{
									if (shellReference == 8)
									{
										ejectedShell = bullet8;
									}
								}
							}
						}
					}
				}
			}
		}
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		int randomShellSpeed = UnityEngine.Random.Range(0, 2);
		if (randomShellSpeed == 0)
		{
			StartCoroutine(ShellSpinSlow(ejectedShell));
		}
		else
		{
			StartCoroutine(ShellSpinFast(ejectedShell));
		}
		float waitTime = 0.6f + ejectShellReference / 10;
		ejectShellReference = ejectShellReference % 8;
		ejectShellReference = ejectShellReference + 1;
		yield return new WaitForSeconds(waitTime);
		audio.PlayOneShot(shellFull);
	}
	
	/// <summary>
	/// Sets isFiring for 0.2 s after an automatic shot, holding off new presses and shake fire.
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
	/// Handles a held touch by raycasting 5 units and dragging whichever named part lies under the
	/// finger.
	/// </summary>
	public virtual void SlideTouch()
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
				// The slide follows the finger's x change from the drag start. Example: with rest
				// x -0.1 and the finger 0.05 to the left, slideCalc is -0.15 and the slide moves
				// there. Values at or below -0.204, or at or above rest, are not applied, and
				// Update handles the rear stop.
				slideCalc = slideReturnPosition + hit.point.x - slideOffset;
				if (!(slideCalc <= -0.204f))
				{
					if (!(slideCalc >= slideReturnPosition))
					{
						Vector3 slidePosition = slide.transform.position;
						slidePosition.x = slideCalc;
						slide.transform.position = slidePosition;
					}
				}
				userSliding = true;
				gunBody.animation.wrapMode = WrapMode.Once;
			}
			// Once the magazine is grabbed, this branch keeps running even when the ray misses its
			// collider, because ammoControlTouched stays set until release; the collider is also
			// enlarged and other colliders are switched off so the drag is not lost.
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
				// Finger movement in world units is multiplied by 10, and x is also negated.
				ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10;
				ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX) * -10;
				if (ammoAttached)
				{
					// An attached magazine moves only downward; pulling it past -0.25 scaled,
					// which is 0.025 world units, detaches it and empties the count.
					if (!(ammoControlOffset > 0))
					{
						Vector3 ammoPosition = ammoTransform.localPosition;
						ammoPosition.y = ammoCrateReturnPosition + ammoControlOffset;
						ammoTransform.localPosition = ammoPosition;
					}
					if (!(ammoControlOffset >= -0.25f))
					{
						if (ammoAttached)
						{
							ammoAttached = false;
							ammo = 0;
							audio.PlayOneShot(reload1);
						}
					}
				}
				else
				{
					if (ammoOnscreen)
					{
						Vector3 ammoPosition = ammoTransform.localPosition;
						ammoPosition.y = ammoCrateReturnPosition + ammoControlOffset;
						ammoTransform.localPosition = ammoPosition;
					}
					if (newAmmoOnScreen)
					{
						// The fresh magazine follows the finger from newAmmoReturnPosition and
						// tilts by (x - 0.3) times 10 degrees. It locks in when local x is inside
						// -1.75..-1.25 and y inside -0.4..0; from (-2.52, -0.841) that means
						// moving the finger 0.077 to 0.127 left and 0.0441 to 0.0841 up in world
						// units.
						ammoTransform.localPosition = newAmmoReturnPosition + new Vector3(ammoControlOffsetX, ammoControlOffset, 0f);
						Vector3 ammoAngles = ammoTransform.localEulerAngles;
						ammoAngles.z = (ammoTransform.localPosition.x - 0.3f) * 10;
						ammoTransform.localEulerAngles = ammoAngles;
						Vector3 localPosition = ammoTransform.localPosition;
						if (!(localPosition.x <= -1.75f))
						{
							if (!(localPosition.x >= -1.25f))
							{
								if (!(localPosition.y >= 0f))
								{
									if (!(localPosition.y <= -0.4f))
									{
										if (!ammoAttached)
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
											// After insertion the tutorial points to the trigger
											// if a round is chambered, otherwise to the slide;
											// this runs whatever the tutorial group is.
											if (chambered)
											{
												tutorialStep = 3;
												tutorialText.texture = tutorialStep3;
												TutorialArrow.enabled = false;
												firstBulletFired = false;
												if (viewNormal)
												{
													TutorialTrigger.transform.position = new Vector3(0.402f, 0.4512f, -1f);
												}
												else
												{
													TutorialTrigger.transform.position = new Vector3(0.596f, 0.4512f, -1f);
												}
												if (isTutorialOn)
												{
													if (!TutorialTrigger.enabled)
													{
														StartCoroutine(FadeIn(TutorialTrigger));
													}
												}
											}
											else
											{
												tutorialStep = 1;
												tutorialText.texture = tutorialStep1;
												Vector3 arrowHeight = TutorialArrow.transform.position;
												arrowHeight.y = 0.5542f;
												TutorialArrow.transform.position = arrowHeight;
												if (viewNormal)
												{
													Vector3 arrowPosition = TutorialArrow.transform.position;
													arrowPosition.x = 0.254f;
													TutorialArrow.transform.position = arrowPosition;
													Vector3 arrowScale = TutorialArrow.transform.localScale;
													arrowScale.x = 0;
													TutorialArrow.transform.localScale = arrowScale;
													arrowDestination = 0.125f;
												}
												else
												{
													Vector3 arrowPosition = TutorialArrow.transform.position;
													arrowPosition.x = 0.435f;
													TutorialArrow.transform.position = arrowPosition;
													Vector3 arrowScale = TutorialArrow.transform.localScale;
													arrowScale.x = -0.2f;
													TutorialArrow.transform.localScale = arrowScale;
													arrowDestination = 0.8f;
												}
												if (!arrowAnimating)
												{
													if (isTutorialOn)
													{
														StartCoroutine(AnimateArrow());
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
				gunBody.animation.wrapMode = WrapMode.Once;
			}
			if (hit.collider.name == "GrenadeSlideControl")
			{
				if (grenadeAttached)
				{
					cameraControlScript.SetNavigate(false);
					if (!GrenadeSlideOffsetCalc)
					{
						GrenadeSlideOffset = hit.point.x;
						GrenadeSlideOffsetCalc = true;
					}
					// The grenade slide follows the finger but is moved only inside 0.188..0.28
					// and not during a launch. Beyond 0.27 it snaps open at 0.269, beyond 0.198 it
					// counts as no longer closed, below 0.198 it snaps shut at 0.188, and below
					// 0.27 it is no longer fully open. Each crossing also moves the grenade
					// tutorial on.
					GrenadeSlideCalc = GrenadeSlideCurrentPosition + hit.point.x - GrenadeSlideOffset;
					if (!(GrenadeSlideCalc <= 0.188f))
					{
						if (!(GrenadeSlideCalc >= 0.28f))
						{
							if (!firingGrenade)
							{
								Vector3 grenadeSlidePosition = grenadeSlide.transform.position;
								grenadeSlidePosition.x = GrenadeSlideCalc;
								grenadeSlide.transform.position = grenadeSlidePosition;
							}
						}
					}
					if (!(GrenadeSlideCalc <= 0.27f))
					{
						if (!grenadeSlideOpen || (!grenadeSlideOpenFull && !firingGrenade))
						{
							audio.PlayOneShot(grenadeSlideOpenSound);
							grenadeSlideOpen = true;
							grenadeSlideOpenFull = true;
							Vector3 grenadeSlidePosition = grenadeSlide.transform.position;
							grenadeSlidePosition.x = 0.269f;
							grenadeSlide.transform.position = grenadeSlidePosition;
							if (tutorialGroup == 2)
							{
								if (isTutorialOn)
								{
									if (!grenadeChambered)
									{
										tutorialStep = 2;
										tutorialText.texture = grenadeStep2;
										TutorialArrow.enabled = false;
										if (!tutorialGrenade.enabled)
										{
											StartCoroutine(FadeIn(tutorialGrenade));
										}
									}
								}
							}
						}
					}
					if (!(GrenadeSlideCalc <= 0.198f))
					{
						if (grenadeSlideClosedFull)
						{
							grenadeSlideClosedFull = false;
							grenadeSlideOpen = true;
							if (tutorialGroup == 2)
							{
								if (isTutorialOn)
								{
									if (grenadeChambered)
									{
										tutorialStep = 3;
										tutorialText.texture = grenadeStep3;
										TutorialArrow.enabled = true;
										if (TutorialTrigger.enabled)
										{
											StartCoroutine(FadeOut(TutorialTrigger));
										}
										if (viewNormal)
										{
											Vector3 arrowPosition = TutorialArrow.transform.position;
											arrowPosition.x = 0.9f;
											TutorialArrow.transform.position = arrowPosition;
											Vector3 arrowScale = TutorialArrow.transform.localScale;
											arrowScale.x = 0;
											TutorialArrow.transform.localScale = arrowScale;
											arrowDestination = 0.65f;
										}
										else
										{
											Vector3 arrowPosition = TutorialArrow.transform.position;
											arrowPosition.x = 0.05f;
											TutorialArrow.transform.position = arrowPosition;
											Vector3 arrowScale = TutorialArrow.transform.localScale;
											arrowScale.x = -0.2f;
											TutorialArrow.transform.localScale = arrowScale;
											arrowDestination = 0.3f;
										}
										if (!arrow2Animating)
										{
											StartCoroutine(AnimateArrow());
										}
									}
								}
							}
						}
					}
					if (!(GrenadeSlideCalc >= 0.198f))
					{
						if (grenadeSlideOpen)
						{
							grenadeSlideOpen = false;
							grenadeSlideClosedFull = true;
							audio.PlayOneShot(grenadeSlideCloseSound);
							Vector3 grenadeSlidePosition = grenadeSlide.transform.position;
							grenadeSlidePosition.x = 0.188f;
							grenadeSlide.transform.position = grenadeSlidePosition;
							if (tutorialGroup == 2)
							{
								if (isTutorialOn)
								{
									if (grenadeChambered)
									{
										tutorialStep = 4;
										tutorialText.texture = grenadeStep4;
										TutorialArrow.enabled = false;
										if (viewNormal)
										{
											TutorialTrigger.transform.position = new Vector3(0.539f, 0.4091f, -1f);
										}
										else
										{
											TutorialTrigger.transform.position = new Vector3(0.46f, 0.4091f, -1f);
										}
										if (isTutorialOn)
										{
											if (!TutorialTrigger.enabled)
											{
												StartCoroutine(FadeIn(TutorialTrigger));
											}
										}
									}
								}
							}
						}
					}
					if (!(GrenadeSlideCalc >= 0.27f))
					{
						if (grenadeSlideOpenFull)
						{
							grenadeSlideOpenFull = false;
							if (tutorialGroup == 2)
							{
								if (!grenadeChambered)
								{
									if (isTutorialOn)
									{
										tutorialStep = 1;
										tutorialText.texture = grenadeStep1;
										TutorialArrow.enabled = true;
										if (tutorialGrenade.enabled)
										{
											StartCoroutine(FadeOut(tutorialGrenade));
										}
										if (viewNormal)
										{
											Vector3 arrowPosition = TutorialArrow.transform.position;
											arrowPosition.x = 0.56f;
											TutorialArrow.transform.position = arrowPosition;
											Vector3 arrowScale = TutorialArrow.transform.localScale;
											arrowScale.x = -0.2f;
											TutorialArrow.transform.localScale = arrowScale;
											arrowDestination = 0.8f;
										}
										else
										{
											Vector3 arrowPosition = TutorialArrow.transform.position;
											arrowPosition.x = 0.35f;
											TutorialArrow.transform.position = arrowPosition;
											Vector3 arrowScale = TutorialArrow.transform.localScale;
											arrowScale.x = 0;
											TutorialArrow.transform.localScale = arrowScale;
											arrowDestination = 0.1f;
										}
										if (!arrowAnimating)
										{
											StartCoroutine(AnimateArrow());
										}
									}
								}
							}
						}
					}
					gunBody.animation.wrapMode = WrapMode.Once;
				}
			}
			// Stock drag: more than 0.05 right of the first touch collapses the stock and more
			// than 0.05 left extends it; stockMoving lets only one stock animation run at a time.
			if (hit.collider.name == "StockControl")
			{
				if (!stockTouched)
				{
					stockTouchOriginal = hit.point.x;
					stockTouched = true;
				}
				if (!(hit.point.x <= stockTouchOriginal + 0.05f))
				{
					if (stockExtended)
					{
						if (!stockMoving)
						{
							StartCoroutine(CollapseStock());
						}
					}
				}
				if (!(hit.point.x >= stockTouchOriginal - 0.05f))
				{
					if (!stockExtended)
					{
						if (!stockMoving)
						{
							StartCoroutine(ExtendStock());
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Fades a GUI texture from alpha 0 to 0.5 in steps of 0.025, one step per frame, so 20 frames
	/// that slow motion does not stretch.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn)
	{
		Color startColor = fadeIn.color;
		startColor.a = 0;
		fadeIn.color = startColor;
		fadeIn.enabled = true;
		float i = 0f;
		while (i < 0.5f)
		{
			Color fadeColor = fadeIn.color;
			fadeColor.a = i;
			fadeIn.color = fadeColor;
			yield return null;
			i += 0.025f;
		}
		Color endColor = fadeIn.color;
		endColor.a = 0.5f;
		fadeIn.color = endColor;
	}
	
	/// <summary>
	/// Fades from 0.5 to 0 over 20 frames, disables the texture, then puts alpha back to 0.5.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut)
	{
		float i = 0.5f;
		while (i > 0f)
		{
			Color fadeColor = fadeOut.color;
			fadeColor.a = i;
			fadeOut.color = fadeColor;
			yield return null;
			i -= 0.025f;
		}
		fadeOut.enabled = false;
		Color endColor = fadeOut.color;
		endColor.a = 0.5f;
		fadeOut.color = endColor;
	}
	
	/// <summary>
	/// Plays the collapse animation, using the slow-motion version when active, and after 0.25
	/// scaled seconds marks the stock collapsed; stockMoving holds off other stock moves until
	/// then.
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
	
	/// <summary>
	/// Counterpart of CollapseStock for extending the stock.
	/// </summary>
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
	/// Fetches the camera control and muzzle animation scripts, which zoom, slow motion, firing and
	/// input routing all use, and hides the muzzle flash until the first unsilenced shot.
	/// </summary>
	public virtual void Main()
	{
		cameraControlScript = mainCamera.GetComponent(typeof(M4CameraControl)) as M4CameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
	
}
