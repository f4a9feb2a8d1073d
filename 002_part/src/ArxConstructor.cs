/*
 * Drives a touch-screen rifle with a grenade launcher: each frame Update reads the pointer,
 * hit-tests GUI textures at the press point or raycasts to colliders by name, and hands off to
 * toggles and timed coroutines. Firing, reloading, slide and magazine drags, the grenade cycle,
 * zoom, slow motion, the menus and a stepped tutorial share public state, chiefly ammo, chambered,
 * fireMode, isBusy, isFiring, viewNormal, tutorialGroup and tutorialStep. FixedUpdate smooths the
 * accelerometer so a sharp shake fires or refills. Input is ignored until a first release sets
 * firstTouch, and the drags rely on positions cached 0.2 s after Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class ArxConstructor : MonoBehaviour
{
	/// <summary>
	/// Screen position of the current press, taken once in Update's press branch; every GUITexture
	/// HitTest in the Check methods tests against it.
	/// </summary>
	private Vector3 fingerPos;
	/// <summary>
	/// Stays false until the first release; that release only sets it, and the press, hold,
	/// release, Escape and Menu branches all require it, so the very first tap does nothing else.
	/// </summary>
	public bool firstTouch;
	public GameObject gunBody;
	public GameObject slide;
	public GameObject knife;
	public GameObject grenade;
	public GameObject grenadeReverse;
	public GameObject explosion;
	public GameObject flash;
	public GameObject newMuzzleFlash;
	public GameObject clipFull;
	public GameObject grenadeSlide;
	public GameObject gunBack;
	public GameObject grenadeSlideOtherSide;
	public GameObject fireModeSwitch;
	public GameObject fireModeSwitchOtherSide;
	public GameObject slideOtherSide;
	public GameObject chamberFront;
	public GameObject chamberFrontOtherSide;
	public GameObject grenadeSlideControlCollider;
	/// <summary>
	/// True from the first frame SlideTouch hits MagazineControl until the next release; while set,
	/// SlideTouch keeps driving the magazine even when the ray misses it, and Update stops the free
	/// fall.
	/// </summary>
	public bool ammoControlTouched;
	/// <summary>
	/// World y of the hit point where the magazine drag began; SlideTouch turns the current y minus
	/// this into ammoControlOffset, scaled by 10.
	/// </summary>
	public float ammoControlOriginalPosition;
	public float ammoControlCurrentPosition;
	/// <summary>
	/// Whether the magazine sits in the gun. Cleared by a downward drag past the detach threshold
	/// in SlideTouch; set again by inserting the replacement, or by Reload when a replacement is on
	/// screen.
	/// </summary>
	public bool ammoAttached = true;
	public float ammoControlOffset;
	public float ammoControlAdjustedOffset;
	/// <summary>
	/// Magazine local y recorded by cacheReturnPosition; attached drags move it down from here, and
	/// a release snaps an attached magazine back to it.
	/// </summary>
	public float ammoCrateReturnPosition;
	/// <summary>
	/// True while the removed magazine is still visible; Update clears it once the magazine has
	/// fallen below local y -7.
	/// </summary>
	public bool ammoOnscreen = true;
	/// <summary>
	/// True while a replacement magazine can be dragged in; set by GetNewAmmo, cleared on insertion
	/// or when it falls below -7.
	/// </summary>
	public bool newAmmoOnScreen;
	public Transform ammoTransform;
	/// <summary>
	/// Extra drop per frame for a falling magazine, growing by 0.015 each frame: the drop is 0.05,
	/// then 0.065, then 0.08, so the fall speeds up. Reset to 0 once the magazine leaves the
	/// screen.
	/// </summary>
	public float ammoAcceleration;
	public bool ammoNeedsGuiding;
	/// <summary>
	/// Local position the replacement magazine is dragged relative to; set in cacheReturnPosition.
	/// </summary>
	public Vector3 newAmmoReturnPosition;
	public float ammoControlOriginalPositionX;
	public float ammoControlCurrentPositionX;
	public float ammoControlOffsetX;
	/// <summary>
	/// A replacement magazine falls only after it has been grabbed once and let go; this records
	/// that grab.
	/// </summary>
	public bool newAmmoTouchedOnce;
	public bool gettingAmmo;
	public GameObject magazineCollider;
	public BoxCollider magazineBoxCollider;
	public GameObject otherColliders;
	public Camera mainCamera;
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
	public GUITexture GUIControlFire;
	public GUITexture GUIControlFireMode;
	public GUITexture GUIControlGrenade;
	public GUITexture GUIControlOtherSide;
	public GUITexture GUIControlReload;
	public GUITexture GUIControlSelectGun;
	public GUITexture GUIControlSettings;
	public GUITexture GUIControlTutorial;
	public GUITexture GUIControlTutorialGun;
	public GUITexture GUIControlTutorialGrenade;
	public GUITexture GUIControlZoom;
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
	public GUITexture TutorialArrow;
	public GUITexture tutorialGrenade;
	public GUITexture TutorialTrigger;
	/// <summary>
	/// Current tutorial step, 1 to 4 within the track; each value selects one instruction texture
	/// and an arrow or trigger-hint placement.
	/// </summary>
	public int tutorialStep = 1;
	/// <summary>
	/// Tutorial track: 1 for the rifle steps, 2 for the grenade steps. The slide pull, release,
	/// Reload and FireGun change steps only when it is 1; ReloadGrenade, ExplodeGrenade and the
	/// grenade slide drag only when it is 2.
	/// </summary>
	public int tutorialGroup = 1;
	public bool isTutorialOn;
	public bool arrowAnimating;
	public bool arrow2Animating;
	/// <summary>
	/// Screen x that AnimateArrow eases the tutorial arrow toward; callers set it together with the
	/// arrow's start x and mirrored scale for the side in view.
	/// </summary>
	public float arrowDestination;
	/// <summary>
	/// Cleared when the rifle tutorial reaches the fire step; the next FireGun sets it and fades
	/// out the trigger hint once.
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
	/// Pixel coordinates of the press, release and current hold; CheckAccessories and CheckKnife
	/// test downX and downY against fixed pixel rectangles.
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
	/// <summary>
	/// True while the finger that pressed the fire button or trigger collider is down; a release
	/// clears it, which ends CheckAutoFire's repeat.
	/// </summary>
	public bool triggerHeldDown;
	/// <summary>
	/// True for 0.11 s after each release. A press inside that window does not refresh
	/// currentTapReference, so automatic fire will not chain from it.
	/// </summary>
	public bool autoFireHold;
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	public bool isSwiping;
	/// <summary>
	/// Set for 0.2 s by triggerHold or 0.08 s by SlowTriggerHold after a shot. While set, shakes do
	/// not fire, Reload and CheckColliders do nothing, and a slide pull does not eject the
	/// chambered round.
	/// </summary>
	public bool isFiring;
	/// <summary>
	/// Set during Reload's 0.8 s wait and for one frame during ToggleSettings. FireFromButton,
	/// CheckFireButton, CheckSettings, Reload, the shake and the trigger collider do not fire or
	/// toggle while it is set.
	/// </summary>
	public bool isBusy;
	public bool userSliding;
	public bool triggerSliding;
	/// <summary>
	/// A round is in the chamber. Set by releasing a full slide pull with rounds in the clip;
	/// cleared by firing with an empty clip, by a pull-release with an empty clip, or after each
	/// shot when unlimitedAmmo and needsBump are both set.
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
	/// <summary>
	/// Set when the user taps ReturnCameraControl during a grenade follow, so FollowGrenade skips
	/// its own timed camera return.
	/// </summary>
	public bool manualExplosionReturn;
	public bool isSlowMo;
	/// <summary>
	/// Set on the first frame of a slide drag, when SlideTouch stores the hit x in slideOffset;
	/// cleared on release so the next drag measures from its own start. The next two flags do the
	/// same for the grenade slide and the trigger.
	/// </summary>
	public bool slideOffsetCalc;
	public bool GrenadeSlideOffsetCalc;
	public bool triggerOffsetCalc;
	/// <summary>
	/// Guards the one-time snap, pull sound, tutorial step and round ejection when a slide drag
	/// passes -0.15; the release then uses it to decide whether to chamber.
	/// </summary>
	public bool hammerSoundHasTriggered;
	/// <summary>
	/// When set, a shake or a reload-button tap plays Bump, refilling to 30, instead of firing or
	/// reloading; with unlimitedAmmo it also unchambers after each shot.
	/// </summary>
	public bool needsBump;
	/// <summary>
	/// Chooses the BumpToplock animation over Bump; each slide release clears it.
	/// </summary>
	public bool topLock;
	/// <summary>
	/// Grenade slide flags kept by SlideTouch's thresholds: open past 0.174, fully open past 0.23
	/// (snapped to 0.239), closed-full under 0.174 (snapped to 0.165). Loading needs fully open;
	/// firing needs closed-full. grenadeLoadingAuto is set while ReloadGrenade runs.
	/// </summary>
	public bool grenadeSlideOpen;
	public bool grenadeLoadingAuto;
	public bool grenadeChambered;
	public bool grenadeSlideOpenFull;
	public bool grenadeSlideClosedFull = true;
	public bool movingToOtherSide;
	/// <summary>
	/// True when looking at the gun's usual side; ToggleOtherSide flips it together with the camera
	/// yaw and which meshes render. Most tutorial hint positions have one value per side.
	/// </summary>
	public bool viewNormal = true;
	/// <summary>
	/// Added to the camera's z and y targets in Update; ToggleOtherSide passes through 1.72 and
	/// 0.175, then settles on 3.5 and 0, or 0 and 0.
	/// </summary>
	public float viewDifferentOffset;
	public float viewHeightJumpOffset;
	/// <summary>
	/// Rounds left in the magazine, not counting a chambered one, since chambering takes a round
	/// from it; UpdateClip shows 0 to 30.
	/// </summary>
	public int ammo = 30;
	public int zoomDirection;
	public int zoomPivot;
	/// <summary>
	/// Tap counter raised on every release. currentTapReference copies it when a fire press starts
	/// a chain; ConstantFireTimer continues only while the two still match, meaning no release has
	/// happened since.
	/// </summary>
	public int triggerTapReference;
	public int currentTapReference;
	/// <summary>
	/// 0 fires automatically, 1 fires one shot per press, 2 refuses to fire (FlashHelp shows the
	/// safety texture). ToggleFireMode cycles 0, 1, 2, 0.
	/// </summary>
	public int fireMode;
	/// <summary>
	/// Index 1 to 8 into the shell and bullet pools, shared by EjectShell and EjectBullet; each
	/// ejection advances it and 8 wraps to 1.
	/// </summary>
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	/// <summary>
	/// slideOffset is the hit x where the slide drag began, slideCalc the slide x that drag asks
	/// for, slideReturnPosition the resting x cached by cacheReturnPosition.
	/// </summary>
	public float slideOffset;
	public float slideCalc;
	public float slideReturnPosition;
	/// <summary>
	/// The same three for the grenade slide, plus GrenadeSlideCurrentPosition, the slide's x
	/// recorded at each release, from which the next drag starts.
	/// </summary>
	public float GrenadeSlideOffset;
	public float GrenadeSlideCalc;
	public float GrenadeSlideReturnPosition;
	public float GrenadeSlideCurrentPosition;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	/// <summary>
	/// 1 normally, 0.25 in slow motion, matching Time.timeScale. Scaled waits multiply by it to
	/// keep their real-time length: WaitForSeconds(0.016 × 0.25) is 0.004 game seconds, which at
	/// timeScale 0.25 lasts 0.016 real seconds.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration;
	/// <summary>
	/// Low-pass filtered accelerometer axes, updated each FixedUpdate.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	/// <summary>
	/// Time.time of the last accepted shake; shakes within 0.5 s after it are ignored.
	/// </summary>
	public float lastTime;
	public float topLockOffset;
	/// <summary>
	/// Wait between sprite frames of a spinning shell: 0.016 once slow motion is switched off, 0.01
	/// while on. It starts at 0, so before SlowMo first runs each frame waits about one update.
	/// </summary>
	public float animationFrameTime;
	/// <summary>
	/// Camera x offset while following a grenade (4.5, else 0) and Update's lerp rate: 25 normally,
	/// 2.25 during the follow, so the camera eases out slowly and snaps back fast.
	/// </summary>
	public float grenadeFollowOffset;
	public float smoothing = 25;
	/// <summary>
	/// Camera position from Start; Update's camera target and ReturnCamera are built from it.
	/// </summary>
	public Vector3 originalCameraPosition;
	public ArxCameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	public float speed = 5f;
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;
	/// <summary>
	/// Pools of eight spent-shell and eight live-round objects reused in turn through
	/// ejectShellReference.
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
	/// Round-robin pools: each shot or shell sound uses the next AudioSource, so a new sound does
	/// not cut off one still playing until the pool wraps. With N sources, shot N+1 restarts the
	/// first.
	/// </summary>
	public AudioSource[] soundMaker;
	public AudioSource[] shellSoundMaker;
	private int soundEmitter;
	private int shellSoundEmitter;

	/// <summary>
	/// Pausing ends the FlurryAndroid analytics session after setting its continue window to 120 ×
	/// 1000 = 120000 ms; resuming starts a session again.
	/// </summary>
	public virtual void OnApplicationPause ( bool paused )
	{
		if ( paused == true )
		{
			FlurryAndroid.setContinueSessionMillis ( ( long ) ( 120.0f * 1000.0f ) );
			FlurryAndroid.onEndSession ();
		}
		else
		{
			FlurryAndroid.onStartSession ( "YOUR_FLURRY_API_KEY" );
		}
	}

	/// <summary>
	/// Logs the launch, forces landscape, resets ammo, slide and menu state, schedules
	/// cacheReturnPosition and restores the saved thumbstick direction. Time.timeScale is a global
	/// that survives scene loads, so it is reset to 1 here along with slowMoFactor.
	/// </summary>
	public virtual void Start ()
	{
		FlurryAndroid.onPageView ();
		FlurryAndroid.logEvent ( "Launched Gun - ARX160", false );
		Screen.orientation = ScreenOrientation.Landscape;
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.texture = fastMo2DTexture;
		ammo = 30;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		StartCoroutine ( cacheReturnPosition () );
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		// PlayerPrefs.GetFloat returns 0 for a missing key, so a first run, or any stored value
		// other than -1, selects the regular direction.
		float thumbstickDirection = PlayerPrefs.GetFloat ( "thumbstickDirection" );
		if ( thumbstickDirection == -1f )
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
		Time.timeScale = 1;
		slowMoFactor = 1;
	}

	/// <summary>
	/// After 0.2 s, records the slide and grenade slide resting x, takes the full magazine as the
	/// dragged object, parents the magazine collider to it so the collider moves with it, and
	/// stores the magazine's resting y. A drag starting before this runs measures from 0 and a null
	/// ammoTransform.
	/// </summary>
	public virtual IEnumerator cacheReturnPosition ()
	{
		yield return new WaitForSeconds ( 0.2f );
		slideReturnPosition = slide.transform.position.x;
		GrenadeSlideReturnPosition = grenadeSlide.transform.position.x;
		ammoTransform = clipFull.transform;
		magazineCollider.transform.parent = ammoTransform;
		ammoCrateReturnPosition = ammoTransform.localPosition.y;
		newAmmoReturnPosition = new Vector3 ( - 3.406f, - 1.288f, - 0.05f );
	}

	/// <summary>
	/// Keeps a low-pass filtered copy of the accelerometer (10% new, 90% old) and treats a large
	/// deviation from it as a shake. Example: one axis jumping from a steady 0 to 3 leaves the
	/// filter at 0.3, a deviation of 2.7, over the 2.2 threshold.
	/// </summary>
	public virtual void FixedUpdate ()
	{
		myAccelerometer1 = ( Input.acceleration.x * 0.1f ) + ( myAccelerometer1 * 0.9f );
		myAccelerometer2 = ( Input.acceleration.y * 0.1f ) + ( myAccelerometer2 * 0.9f );
		myAccelerometer3 = ( Input.acceleration.z * 0.1f ) + ( myAccelerometer3 * 0.9f );
		// Deltas are taken between the raw reading and each axis's filtered value.
		// totalAcceleration is their length.
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		float totalAcceleration = Mathf.Sqrt ( ( deltaX * deltaX ) + ( deltaY * deltaY ) + ( deltaZ * deltaZ ) );
		// Reads as: deviation at least 2.2 and more than 0.5 s since the last accepted shake.
		// lastTime is updated even when neither branch acts, so a blocked shake still starts the
		// cooldown.
		if ( ! ( totalAcceleration < 2.2f ) && ! ( Time.time <= lastTime + 0.5f ) )
		{
			// A shake counts as a trigger pull unless a bump is pending, a shot is cycling, a
			// reload or menu toggle is running, or the trigger is already held; with a bump
			// pending it plays Bump instead.
			if ( ! needsBump && ! isFiring && ! isBusy && ! triggerHeldDown )
			{
				FireFromButton ();
			}
			if ( needsBump )
			{
				needsBump = false;
				StartCoroutine ( Bump () );
			}
			lastTime = Time.time;
		}
	}

	/// <summary>
	/// Per frame: eases the camera, handles Escape and Menu, drops a released magazine, detects a
	/// full slide pull, then handles press, release and hold in that order. A press runs the Check
	/// methods and starts CheckColliders; a hold starts SlideTouch each frame.
	/// </summary>
	public virtual void Update ()
	{
		// Not zoomed: all axes ease toward the original position plus grenade-follow x, height
		// jump y and side offset z, closing Time.deltaTime × smoothing of the gap per frame; at 60
		// fps that is about 42% with smoothing 25 and about 4% with 2.25.
		if ( ! zoomedIn )
		{
			if ( mainCamera.transform.position != originalCameraPosition + new Vector3 ( grenadeFollowOffset, 0f, viewDifferentOffset ) )
			{
				cameraTransform.position = Vector3.Lerp ( cameraTransform.position, originalCameraPosition + new Vector3 ( grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset ), Time.deltaTime * smoothing );
			}
		}
		else
		{
			if ( mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset )
			{
				float z = Mathf.Lerp ( cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor );
				Vector3 cameraPosition = cameraTransform.position;
				cameraPosition.z = z;
				cameraTransform.position = cameraPosition;
			}
		}
		// Escape returns to gun selection: the time scale is reset first so slow motion does not
		// carry into the next scene, and the target scene name reaches the Loading scene through
		// PlayerPrefs.
		if ( Input.GetKeyUp ( KeyCode.Escape ) && firstTouch )
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString ( "LoadLevel", "GunSelection4" );
			audio.PlayOneShot ( menuSound1 );
			Application.LoadLevel ( "Loading" );
		}
		if ( Input.GetKeyUp ( KeyCode.Menu ) && firstTouch )
		{
			audio.PlayOneShot ( menuSound1 );
			StartCoroutine ( ToggleSettings () );
		}
		// A removed magazine that is not being held falls with growing speed; once below local y
		// -7 it is gone, and GetNewAmmo brings in a replacement.
		if ( ! ammoAttached && ammoOnscreen )
		{
			if ( ! ammoControlTouched )
			{
				float droppedY = ( ammoTransform.localPosition.y - ( 0.05f + ammoAcceleration ) );
				Vector3 ammoPosition = ammoTransform.localPosition;
				ammoPosition.y = droppedY;
				ammoTransform.localPosition = ammoPosition;
				ammoAcceleration += 0.015f;
			}
			if ( ! ( ammoTransform.localPosition.y >= -7 ) )
			{
				ammoOnscreen = false;
				StartCoroutine ( GetNewAmmo () );
				ammoAcceleration = 0;
			}
		}
		// The same fall for a replacement magazine, but only after it has been grabbed and let go;
		// letting it fall off again starts another GetNewAmmo.
		if ( newAmmoOnScreen && ! ammoAttached )
		{
			if ( ! ammoControlTouched && newAmmoTouchedOnce )
			{
				float droppedY = ( ammoTransform.localPosition.y - ( 0.05f + ammoAcceleration ) );
				Vector3 ammoPosition = ammoTransform.localPosition;
				ammoPosition.y = droppedY;
				ammoTransform.localPosition = ammoPosition;
				ammoAcceleration += 0.015f;
			}
			if ( ! ( ammoTransform.localPosition.y >= -7 ) )
			{
				newAmmoOnScreen = false;
				StartCoroutine ( GetNewAmmo () );
				ammoAcceleration = 0;
				newAmmoTouchedOnce = false;
			}
		}
		// A slide dragged below -0.15 counts as a full pull. Once per drag this snaps the slide to
		// -0.0897, plays the pull sound, moves the rifle tutorial to step 2, or step 4 when the
		// clip is empty, and throws out a chambered live round unless a shot is cycling.
		if ( userSliding == true && ! ( slideCalc >= -0.15f ) )
		{
			if ( ! hammerSoundHasTriggered )
			{
				Vector3 slidePosition = slide.transform.position;
				slidePosition.x = -0.0897f;
				slide.transform.position = slidePosition;
				audio.PlayOneShot ( pullBack );
				hammerSoundHasTriggered = true;
				if ( tutorialGroup == 1 )
				{
					if ( ammo > 0 )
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
				if ( chambered && ! isFiring )
				{
					StartCoroutine ( EjectBullet () );
				}
			}
		}
		// A press is routed by menu state. With no menu open, the GUI buttons are checked and
		// CheckColliders then raycasts for the gun's own parts; the tutorial track buttons respond
		// only while the tutorial is on.
		if ( Input.GetMouseButtonDown ( 0 ) && firstTouch )
		{
			downX = ( int ) Input.mousePosition.x;
			downY = ( int ) Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			if ( ! isSettingsMenu )
			{
				CheckTutorial ();
				CheckFireMode ();
				CheckOtherSide ();
				CheckZoom ();
				CheckSettings ();
				CheckFireButton ();
				CheckReloadButton ();
				StartCoroutine ( CheckColliders () );
				if ( isTutorialOn )
				{
					CheckTutorial556 ();
					CheckTutorialGrenade ();
				}
			}
			else
			{
				if ( isAccessoriesMenu )
				{
					CheckSilencer ();
					CheckKnife ();
					CheckSettings ();
					CheckCloseSettings ();
					CheckBackToGunSelection ();
				}
				else
				{
					// Here CheckCloseSettings runs before CheckSettings. ToggleSettings sets
					// isBusy before its first yield and clears it a frame later, so the press that
					// closes the menu cannot reopen it through CheckSettings.
					CheckSlowMo ();
					CheckLimitedAmmo ();
					CheckThumbstick ();
					CheckCloseSettings ();
					CheckSettings ();
					CheckBackToGunSelection ();
				}
			}
		}
		// A release raises the tap counter, ending any automatic chain, drops the hold flag and
		// opens the 0.11 s AutoFireHold window. The first release after load only sets firstTouch.
		if ( Input.GetMouseButtonUp ( 0 ) )
		{
			if ( firstTouch )
			{
				triggerTapReference++;
				triggerHeldDown = false;
				StartCoroutine ( AutoFireHold () );
				upX = ( int ) Input.mousePosition.x;
				upY = ( int ) Input.mousePosition.y;
				GUIFireButton.texture = fireButtonInactiveGUI;
				if ( ! isSettingsMenu )
				{
					// Releasing the slide: the let-go sound's volume scales with how far back it
					// was, clamped at 0.08. Example: slideCalc -0.04 gives 0.04 / 0.08 = 0.5;
					// anything at or below -0.08 plays at full volume.
					if ( userSliding == true )
					{
						float offset = -slideCalc;
						offset = Mathf.Clamp ( offset, 0f, 0.08f );
						offset /= 0.08f;
						userSliding = false;
						audio.PlayOneShot ( letGo, offset );
						topLock = false;
						topLockOffset = 0;
						// Only a pull that reached the full-pull point chambers: it takes one
						// round from the clip, or leaves the chamber empty when the clip has none.
						// A live round already chambered was ejected during the pull.
						if ( hammerSoundHasTriggered )
						{
							if ( ammo == 0 )
							{
								chambered = false;
							}
							if ( ammo > 0 )
							{
								chambered = true;
								ammo--;
								UpdateClip ();
								if ( tutorialGroup == 1 )
								{
									tutorialStep = 3;
									firstBulletFired = false;
									tutorialText.texture = tutorialStep3;
									TutorialArrow.enabled = false;
									Vector3 arrowPosition = TutorialArrow.transform.position;
									arrowPosition.x = 0.5f;
									TutorialArrow.transform.position = arrowPosition;
									if ( viewNormal )
									{
										TutorialTrigger.transform.position = new Vector3 ( 0.329f, 0.445f, -1.0f );
									}
									else
									{
										TutorialTrigger.transform.position = new Vector3 ( 0.5644f, 0.4454f, -1.0f );
									}
									if ( isTutorialOn && ! TutorialTrigger.enabled )
									{
										StartCoroutine ( FadeIn ( TutorialTrigger ) );
									}
								}
							}
						}
						// Reset for the next pull; the slide returns to its cached resting x.
						hammerSoundHasTriggered = false;
						Vector3 slidePosition = slide.transform.position;
						slidePosition.x = slideReturnPosition;
						slide.transform.position = slidePosition;
					}
					// Every release ends the current drags and re-enables the colliders SlideTouch
					// switched off during a magazine grab; the grenade slide's current x becomes
					// the base for its next drag.
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					GrenadeSlideOffsetCalc = false;
					GrenadeSlideCurrentPosition = grenadeSlide.transform.position.x;
					slideOffsetCalc = false;
					otherColliders.SetActiveRecursively ( true );
					magazineCollider.active = true;
					// After a magazine drag, an attached magazine snaps back to its rest height
					// and the box collider, enlarged to 0.3 during the grab, returns to its normal
					// size.
					if ( ammoControlTouched == true )
					{
						if ( ammoAttached )
						{
							Vector3 ammoPosition = ammoTransform.localPosition;
							ammoPosition.y = ammoCrateReturnPosition;
							ammoTransform.localPosition = ammoPosition;
						}
						magazineBoxCollider.size = new Vector3 ( 0.09f, 0.12f, 0.05f );
					}
					ammoControlTouched = false;
				}
			}
			else
			{
				firstTouch = true;
			}
		}
		// While held, a new SlideTouch coroutine starts every frame; each finishes within that
		// frame unless it reaches the wait after an insertion.
		if ( Input.GetMouseButton ( 0 ) && firstTouch )
		{
			mouseX = ( int ) Input.mousePosition.x;
			mouseY = ( int ) Input.mousePosition.y;
			if ( ! isSettingsMenu )
			{
				StartCoroutine ( SlideTouch () );
			}
		}
	}

	/// <summary>
	/// Starts a zoom toggle when the zoom button is hit and none is running, and turns camera
	/// navigation off through the camera script.
	/// </summary>
	public virtual void CheckZoom ()
	{
		if ( GUIControlZoom.guiTexture.HitTest ( fingerPos ) && ! zooming )
		{
			StartCoroutine ( Zoom () );
			cameraControlScript.SetNavigate ( false );
		}
	}

	public virtual void CheckBackToGunSelection ()
	{
		if ( GUIControlSelectGun.guiTexture.HitTest ( fingerPos ) )
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString ( "LoadLevel", "GunSelection3" );
			audio.PlayOneShot ( menuSound1 );
			Application.LoadLevel ( "Loading" );
		}
	}

	/// <summary>
	/// Toggles zoom by stepping the field of view once per 0.016 real-time seconds. Out: 9, 10 … 17
	/// (nine steps), then 18.25. In: 18.2, 17.2 … 10.2 (nine steps), then 9.175. zooming blocks a
	/// second toggle until the steps finish.
	/// </summary>
	public virtual IEnumerator Zoom ()
	{
		if ( zoomedIn )
		{
			zooming = true;
			zoomedIn = false;
			GUIZoomButton.texture = zoomButtonInactiveGUI;
			cameraControlScript.zoomedIn = false;
			// Leaving zoom hides the touch pad, unless the silencer or knife is on, in which case
			// it flashes it.
			if ( ! silenced && ! knifeActive )
			{
				cameraControlScript.moveTouchPad.StartCoroutine ( cameraControlScript.moveTouchPad.HideGUI () );
			}
			else
			{
				cameraControlScript.moveTouchPad.StartCoroutine ( cameraControlScript.moveTouchPad.FlashGUI () );
			}
			for ( float i = 9.0f; i < 18; i += 1.0f )
			{
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds ( 0.016f * slowMoFactor );
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		}
		else
		{
			// Zooming in with the tutorial on switches the tutorial off.
			if ( isTutorialOn )
			{
				ToggleTutorialObjects ();
			}
			zooming = true;
			zoomedIn = true;
			GUIZoomButton.texture = zoomButtonActiveGUI;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine ( cameraControlScript.moveTouchPad.FlashGUI () );
			for ( float i2 = 18.2f; i2 > 10f; -- i2 )
			{
				mainCamera.fieldOfView = i2;
				yield return new WaitForSeconds ( 0.016f * slowMoFactor );
			}
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}
	}

	public virtual void CheckSlowMo ()
	{
		if ( slowMoGUI.guiTexture.HitTest ( fingerPos ) )
		{
			SlowMo ();
			cameraControlScript.SetNavigate ( false );
		}
	}

	/// <summary>
	/// Switches every time-related value together: global Time.timeScale and slowMoFactor (0.25 or
	/// 1), audio pitch (0.75 or 1), the muzzle animation and touch pad flags, camera speed (2 or 1)
	/// and the shell frame time (0.01 or 0.016).
	/// </summary>
	public virtual void SlowMo ()
	{
		if ( isSlowMo )
		{
			audio.PlayOneShot ( menuSound1 );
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
			audio.PlayOneShot ( menuSound2 );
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

	public virtual void CheckLimitedAmmo ()
	{
		if ( unlimitedAmmoGUI.guiTexture.HitTest ( fingerPos ) )
		{
			LimitAmmo ();
			cameraControlScript.SetNavigate ( false );
		}
	}

	/// <summary>
	/// Switching unlimited on refills the clip to 30 at once; switching it off keeps the current
	/// count.
	/// </summary>
	public virtual void LimitAmmo ()
	{
		if ( unlimitedAmmo )
		{
			audio.PlayOneShot ( menuSound1 );
			unlimitedAmmo = false;
			unlimitedAmmoGUI.texture = limitedAmmoTexture;
		}
		else
		{
			audio.PlayOneShot ( menuSound2 );
			unlimitedAmmo = true;
			unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
			ammo = 30;
			UpdateClip ();
		}
	}

	public virtual void CheckThumbstick ()
	{
		if ( thumbstickControlGUI.guiTexture.HitTest ( fingerPos ) )
		{
			SetThumbstick ();
			cameraControlScript.SetNavigate ( false );
		}
	}

	/// <summary>
	/// Flips the thumbstick direction between 1 and -1, saves it under the key Start reads, and
	/// updates the camera script and the button texture.
	/// </summary>
	public virtual void SetThumbstick ()
	{
		if ( regularThumbstick )
		{
			audio.PlayOneShot ( menuSound1 );
			regularThumbstick = false;
			PlayerPrefs.SetFloat ( "thumbstickDirection", -1f );
			cameraControlScript.thumbstickDirection = -1f;
			thumbstickControlGUI.texture = invertedControlTexture;
		}
		else
		{
			audio.PlayOneShot ( menuSound2 );
			regularThumbstick = true;
			PlayerPrefs.SetFloat ( "thumbstickDirection", 1f );
			cameraControlScript.thumbstickDirection = 1f;
			thumbstickControlGUI.texture = regularControlTexture;
		}
	}

	/// <summary>
	/// Tests the press in raw pixels, 176 &lt; downX &lt; 314 and 115 &lt; downY &lt; 142, so the
	/// hotspot does not scale with the screen size.
	/// </summary>
	public virtual void CheckAccessories ()
	{
		if ( downX < 314 && downX > 176 && downY < 142 && downY > 115 )
		{
			ChooseAccessories ();
			cameraControlScript.SetNavigate ( false );
		}
	}

	/// <summary>
	/// Replaces the settings panel with the accessories panel; ToggleSettings closes it through its
	/// isAccessoriesMenu branch.
	/// </summary>
	public virtual void ChooseAccessories ()
	{
		isAccessoriesMenu = true;
		audio.PlayOneShot ( menuSound2 );
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		accessoriesMenuGUI.enabled = true;
		knifeAttachedGUI.enabled = true;
	}

	public virtual void CheckSilencer ()
	{
	}

	/// <summary>
	/// Flips silenced here and in the camera script; Flash reads it to choose the suppressed sound.
	/// Outside zoom, turning it off hides the touch pad and eases the camera home, and turning it
	/// on flashes the pad.
	/// </summary>
	public virtual void ToggleSilencer ()
	{
		if ( silenced )
		{
			silenced = false;
			cameraControlScript.silenced = false;
			audio.PlayOneShot ( menuSound1 );
			silencerAttachedGUI.texture = silencerDetachedTexture;
			knife.active = false;
			if ( ! zoomedIn && ! zoomedOut )
			{
				cameraControlScript.moveTouchPad.StartCoroutine ( cameraControlScript.moveTouchPad.HideGUI () );
				StartCoroutine ( ReturnCamera () );
			}
		}
		else
		{
			silenced = true;
			cameraControlScript.silenced = true;
			audio.PlayOneShot ( menuSound2 );
			silencerAttachedGUI.texture = silencerAttachedTexture;
			knife.active = true;
			if ( ! zoomedIn && ! zoomedOut )
			{
				cameraControlScript.moveTouchPad.StartCoroutine ( cameraControlScript.moveTouchPad.FlashGUI () );
			}
		}
	}

	/// <summary>
	/// Tests the press in raw pixels, 280 &lt; downX &lt; 342 and 213 &lt; downY &lt; 236.
	/// </summary>
	public virtual void CheckKnife ()
	{
		if ( downX < 342 && downX > 280 && downY < 236 && downY > 213 )
		{
			ToggleKnife ();
		}
	}

	/// <summary>
	/// Same pattern as ToggleSilencer for knifeActive, which Zoom also reads when leaving zoom.
	/// </summary>
	public virtual void ToggleKnife ()
	{
		if ( knifeActive )
		{
			knifeActive = false;
			cameraControlScript.knifeActive = false;
			audio.PlayOneShot ( menuSound1 );
			knifeAttachedGUI.texture = silencerDetachedTexture;
			knife.active = false;
			if ( ! zoomedIn && ! zoomedOut )
			{
				cameraControlScript.moveTouchPad.StartCoroutine ( cameraControlScript.moveTouchPad.HideGUI () );
				StartCoroutine ( ReturnCamera () );
			}
		}
		else
		{
			knifeActive = true;
			cameraControlScript.knifeActive = true;
			audio.PlayOneShot ( menuSound2 );
			knifeAttachedGUI.texture = silencerAttachedTexture;
			knife.active = true;
			if ( ! zoomedIn && ! zoomedOut )
			{
				cameraControlScript.moveTouchPad.StartCoroutine ( cameraControlScript.moveTouchPad.FlashGUI () );
			}
		}
	}

	/// <summary>
	/// Lerps the camera toward originalCameraPosition 31 times, one step per 0.016 real-time
	/// seconds; Update's own easing also pulls toward its target each frame.
	/// </summary>
	public virtual IEnumerator ReturnCamera ()
	{
		for ( int i = 1; i < 32; i++ )
		{
			cameraTransform.position = Vector3.Lerp ( cameraTransform.position, originalCameraPosition, Time.deltaTime * 25 );
			yield return new WaitForSeconds ( 0.016f * slowMoFactor );
		}
	}

	/// <summary>
	/// Refused while a side switch is under way, a grenade is loading or the camera is following a
	/// grenade.
	/// </summary>
	public virtual void CheckOtherSide ()
	{
		if ( otherSideGUI.guiTexture.HitTest ( fingerPos ) && ! movingToOtherSide && ! grenadeLoadingAuto && ! followingGrenade )
		{
			StartCoroutine ( ToggleOtherSide () );
		}
	}

	/// <summary>
	/// Moves the view in two stages: offsets 1.72 z and 0.175 y start Update's easing, then after
	/// 0.25 real-time seconds the other side's meshes are swapped in, the camera yaw flips and the
	/// final offset is set. movingToOtherSide stays set 0.2 game seconds more, which is 0.8 real
	/// seconds in slow motion.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide ()
	{
		movingToOtherSide = true;
		if ( viewNormal )
		{
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds ( 0.25f * slowMoFactor );
			// Renderers are switched rather than objects moved: the back-side models show and the
			// front ones hide, and the launcher plays its Appear animation.
			gunBack.renderer.enabled = true;
			slideOtherSide.renderer.enabled = true;
			grenadeSlideOtherSide.renderer.enabled = true;
			fireModeSwitchOtherSide.renderer.enabled = true;
			grenadeReverse.renderer.enabled = true;
			grenadeReverse.animation.Play ( "Appear" );
			grenade.renderer.enabled = false;
			gunBody.renderer.enabled = false;
			slide.renderer.enabled = false;
			grenadeSlide.renderer.enabled = false;
			chamberFront.renderer.enabled = false;
			fireModeSwitch.renderer.enabled = false;
			// A negative x scale mirrors the clip indicator for the back view; the other branch
			// restores 0.0944.
			clipIndicator.transform.localScale = new Vector3 ( -0.0944f, 0.2812f, 1f );
			// Tutorial hints move to their mirrored positions for the step in progress.
			if ( isTutorialOn )
			{
				if ( tutorialGroup == 1 )
				{
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = -0.13f;
					TutorialArrow.transform.localScale = arrowScale;
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.5f;
					TutorialArrow.transform.position = arrowPosition;
					arrowDestination = 0.65f;
					TutorialTrigger.transform.position = new Vector3 ( 0.5644f, 0.4454f, -1.0f );
				}
				else
				{
					if ( tutorialStep == 1 )
					{
						Vector3 arrowPosition = TutorialArrow.transform.position;
						arrowPosition.x = 0.35f;
						TutorialArrow.transform.position = arrowPosition;
						Vector3 arrowScale = TutorialArrow.transform.localScale;
						arrowScale.x = 0;
						TutorialArrow.transform.localScale = arrowScale;
						arrowDestination = 0.1f;
					}
					if ( tutorialStep == 3 )
					{
						Vector3 arrowPosition = TutorialArrow.transform.position;
						arrowPosition.x = 0.05f;
						TutorialArrow.transform.position = arrowPosition;
						Vector3 arrowScale = TutorialArrow.transform.localScale;
						arrowScale.x = -0.13f;
						TutorialArrow.transform.localScale = arrowScale;
						arrowDestination = 0.3f;
					}
					if ( tutorialStep == 4 )
					{
						TutorialTrigger.transform.position = new Vector3 ( 0.4273f, 0.3777f, -1.0f );
					}
				}
			}
			// Yaw 180 faces the back of the gun, and the z offset of 3.5 puts the camera on the
			// far side.
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 180;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 3.5f;
			viewHeightJumpOffset = 0f;
			yield return new WaitForSeconds ( 0.2f );
			movingToOtherSide = false;
		}
		else
		{
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds ( 0.25f * slowMoFactor );
			gunBack.renderer.enabled = false;
			slideOtherSide.renderer.enabled = false;
			grenadeSlideOtherSide.renderer.enabled = false;
			fireModeSwitchOtherSide.renderer.enabled = false;
			grenadeReverse.renderer.enabled = false;
			grenade.renderer.enabled = true;
			grenade.animation.Play ( "Appear" );
			gunBody.renderer.enabled = true;
			slide.renderer.enabled = true;
			grenadeSlide.renderer.enabled = true;
			chamberFront.renderer.enabled = true;
			fireModeSwitch.renderer.enabled = true;
			clipIndicator.transform.localScale = new Vector3 ( 0.0944f, 0.2812f, 1f );
			if ( isTutorialOn )
			{
				if ( tutorialGroup == 1 )
				{
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = 0;
					TutorialArrow.transform.localScale = arrowScale;
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.34f;
					TutorialArrow.transform.position = arrowPosition;
					arrowDestination = 0.25f;
					TutorialTrigger.transform.position = new Vector3 ( 0.2836f, 0.4046f, -1.0f );
				}
				else
				{
					if ( tutorialStep == 1 )
					{
						Vector3 arrowPosition = TutorialArrow.transform.position;
						arrowPosition.x = 0.56f;
						TutorialArrow.transform.position = arrowPosition;
						Vector3 arrowScale = TutorialArrow.transform.localScale;
						arrowScale.x = -0.13f;
						TutorialArrow.transform.localScale = arrowScale;
						arrowDestination = 0.8f;
					}
					if ( tutorialStep == 3 )
					{
						Vector3 arrowPosition = TutorialArrow.transform.position;
						arrowPosition.x = 0.9f;
						TutorialArrow.transform.position = arrowPosition;
						Vector3 arrowScale = TutorialArrow.transform.localScale;
						arrowScale.x = 0;
						TutorialArrow.transform.localScale = arrowScale;
						arrowDestination = 0.65f;
					}
					if ( tutorialStep == 4 )
					{
						TutorialTrigger.transform.position = new Vector3 ( 0.4756f, 0.3733f, -1.0f );
					}
				}
			}
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 0;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 0f;
			viewHeightJumpOffset = 0f;
			yield return new WaitForSeconds ( 0.2f );
			movingToOtherSide = false;
		}
	}

	public virtual void CheckTutorial ()
	{
		if ( GUIControlTutorial.guiTexture.HitTest ( fingerPos ) )
		{
			ToggleTutorialObjects ();
		}
	}

	/// <summary>
	/// Turning on: slow motion is switched off, zoom is undone (or the silencer toggled when zoomed
	/// out), the arrow animation starts for steps 1 and 3, and Tutorial556 or TutorialGrenade sets
	/// the step from the gun's state. Turning off hides the texts and arrow, parks the arrow at its
	/// side's start x and fades out both hints.
	/// </summary>
	public virtual void ToggleTutorialObjects ()
	{
		if ( ! isTutorialOn )
		{
			canChangeTutorial = true;
			if ( isSlowMo )
			{
				SlowMo ();
			}
			isTutorialOn = true;
			GUITutorialButton.texture = tutorialButtonActiveGUI;
			tutorialText.enabled = true;
			tutorialTextSelection.enabled = true;
			if ( ! silenced )
			{
				if ( zoomedIn )
				{
					StartCoroutine ( Zoom () );
				}
			}
			else
			{
				if ( zoomedOut )
				{
					ToggleSilencer ();
				}
				else
				{
					if ( zoomedIn )
					{
						StartCoroutine ( Zoom () );
					}
				}
			}
			// AnimateArrow sets arrowAnimating before its first yield, so the guarded starts
			// inside Tutorial556 and TutorialGrenade that follow see it and do not start a second
			// loop.
			if ( tutorialGroup == 1 )
			{
				if ( tutorialStep == 1 && ! arrowAnimating )
				{
					StartCoroutine ( AnimateArrow () );
				}
			}
			else
			{
				if ( tutorialStep == 1 )
				{
					if ( ! arrowAnimating )
					{
						StartCoroutine ( AnimateArrow () );
					}
				}
				else
				{
					if ( tutorialStep == 3 && ! arrow2Animating )
					{
						StartCoroutine ( AnimateArrow () );
					}
				}
			}
			if ( tutorialGroup == 1 )
			{
				Tutorial556 ();
			}
			else
			{
				TutorialGrenade ();
			}
		}
		else
		{
			isTutorialOn = false;
			GUITutorialButton.texture = tutorialButtonInactiveGUI;
			tutorialText.enabled = false;
			tutorialTextSelection.enabled = false;
			TutorialArrow.enabled = false;
			if ( viewNormal )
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
			if ( TutorialTrigger.enabled )
			{
				StartCoroutine ( FadeOut ( TutorialTrigger ) );
			}
			if ( tutorialGrenade.enabled )
			{
				StartCoroutine ( FadeOut ( tutorialGrenade ) );
			}
		}
	}

	/// <summary>
	/// Eases the arrow toward arrowDestination every 0.016 s while the step stays 1 or 3 and the
	/// tutorial is on, closing Time.deltaTime × 4 / slowMoFactor of the gap per pass (about 7% at
	/// 60 fps). A step 1 that becomes step 3 falls through into the second loop; each loop clears
	/// its own flag on exit.
	/// </summary>
	public virtual IEnumerator AnimateArrow ()
	{
		TutorialArrow.enabled = true;
		Transform arrowTransform = TutorialArrow.transform;
		if ( tutorialStep == 1 )
		{
			arrowAnimating = true;
			while ( tutorialStep == 1 && isTutorialOn )
			{
				float x = Mathf.Lerp ( arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor );
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.x = x;
				arrowTransform.position = arrowPosition;
				yield return new WaitForSeconds ( 0.016f );
			}
			arrowAnimating = false;
		}
		if ( tutorialStep == 3 )
		{
			arrow2Animating = true;
			while ( tutorialStep == 3 && isTutorialOn )
			{
				float x = Mathf.Lerp ( arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor );
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.x = x;
				arrowTransform.position = arrowPosition;
				yield return new WaitForSeconds ( 0.016f );
			}
			arrow2Animating = false;
		}
	}

	public virtual void CheckTutorial556 ()
	{
		if ( GUIControlTutorialGun.guiTexture.HitTest ( fingerPos ) && canChangeTutorial )
		{
			Tutorial556 ();
		}
	}

	/// <summary>
	/// Picks the rifle step from the gun's state: empty clip and nothing chambered gives 4
	/// (reload), a chambered round gives 3 (fire), rounds in the clip with nothing chambered gives
	/// 1 (pull the slide). Step 2 is reached only through the slide pull in Update.
	/// </summary>
	public virtual void Tutorial556 ()
	{
		tutorialGroup = 1;
		// Hints from the other track are hidden before this track's step is chosen.
		TutorialTrigger.enabled = false;
		tutorialGrenade.enabled = false;
		tutorialTextSelection.texture = tutorialSelection556;
		audio.PlayOneShot ( menuSound2 );
		if ( zoomedIn )
		{
			StartCoroutine ( Zoom () );
		}
		if ( ammo == 0 )
		{
			if ( ! chambered )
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
				if ( viewNormal )
				{
					TutorialTrigger.transform.position = new Vector3 ( 0.329f, 0.445f, -1.0f );
				}
				else
				{
					TutorialTrigger.transform.position = new Vector3 ( 0.5644f, 0.4454f, -1.0f );
				}
				if ( isTutorialOn && ! TutorialTrigger.enabled )
				{
					StartCoroutine ( FadeIn ( TutorialTrigger ) );
				}
			}
		}
		else
		{
			if ( ! chambered )
			{
				tutorialStep = 1;
				tutorialText.texture = tutorialStep1;
				Vector3 position = TutorialArrow.transform.position;
				position.y = 0.598f;
				TutorialArrow.transform.position = position;
				if ( viewNormal )
				{
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.34f;
					TutorialArrow.transform.position = arrowPosition;
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = 0;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.25f;
				}
				else
				{
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.5f;
					TutorialArrow.transform.position = arrowPosition;
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = -0.13f;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.65f;
				}
				if ( ! arrowAnimating )
				{
					StartCoroutine ( AnimateArrow () );
				}
			}
			else
			{
				tutorialStep = 3;
				tutorialText.texture = tutorialStep3;
				TutorialArrow.enabled = false;
				firstBulletFired = false;
				if ( viewNormal )
				{
					TutorialTrigger.transform.position = new Vector3 ( 0.329f, 0.445f, -1.0f );
				}
				else
				{
					TutorialTrigger.transform.position = new Vector3 ( 0.5644f, 0.4454f, -1.0f );
				}
				if ( isTutorialOn && ! TutorialTrigger.enabled )
				{
					StartCoroutine ( FadeIn ( TutorialTrigger ) );
				}
			}
		}
	}

	public virtual void CheckTutorialGrenade ()
	{
		if ( GUIControlTutorialGrenade.guiTexture.HitTest ( fingerPos ) && canChangeTutorial )
		{
			TutorialGrenade ();
		}
	}

	/// <summary>
	/// Picks the grenade step: nothing chambered and slide not fully open gives 1 (open it), fully
	/// open but empty gives 2 (load), chambered with the slide open gives 3 (close), chambered and
	/// closed gives 4 (fire). Each branch places the arrow or trigger hint for the side in view.
	/// </summary>
	public virtual void TutorialGrenade ()
	{
		tutorialGroup = 2;
		TutorialTrigger.enabled = false;
		tutorialTextSelection.texture = tutorialSelectionGrenade;
		audio.PlayOneShot ( menuSound1 );
		if ( zoomedIn )
		{
			StartCoroutine ( Zoom () );
		}
		Vector3 position = TutorialArrow.transform.position;
		position.y = 0.465f;
		TutorialArrow.transform.position = position;
		if ( viewNormal )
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
			arrowScale.x = -0.13f;
			TutorialArrow.transform.localScale = arrowScale;
		}
		if ( ! grenadeChambered )
		{
			if ( ! grenadeSlideOpenFull )
			{
				tutorialStep = 1;
				tutorialText.texture = grenadeStep1;
				if ( tutorialGrenade.enabled )
				{
					StartCoroutine ( FadeOut ( tutorialGrenade ) );
				}
				if ( viewNormal )
				{
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.56f;
					TutorialArrow.transform.position = arrowPosition;
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = -0.13f;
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
				if ( ! arrowAnimating )
				{
					StartCoroutine ( AnimateArrow () );
				}
			}
			else
			{
				tutorialStep = 2;
				tutorialText.texture = grenadeStep2;
				TutorialArrow.enabled = false;
				if ( zoomedIn )
				{
					StartCoroutine ( Zoom () );
				}
				if ( ! tutorialGrenade.enabled )
				{
					StartCoroutine ( FadeIn ( tutorialGrenade ) );
				}
			}
		}
		else
		{
			if ( grenadeSlideOpen )
			{
				tutorialStep = 3;
				tutorialText.texture = grenadeStep3;
				if ( viewNormal )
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
				if ( viewNormal )
				{
					TutorialTrigger.transform.position = new Vector3 ( 0.4756f, 0.3733f, -1.0f );
				}
				else
				{
					TutorialTrigger.transform.position = new Vector3 ( 0.4273f, 0.3777f, -1.0f );
				}
				if ( isTutorialOn && ! TutorialTrigger.enabled )
				{
					StartCoroutine ( FadeIn ( TutorialTrigger ) );
				}
			}
		}
	}

	public virtual void CheckFireMode ()
	{
		if ( GUIControlFireMode.guiTexture.HitTest ( fingerPos ) )
		{
			ToggleFireMode ();
		}
	}

	/// <summary>
	/// Cycles 0 → 1 → 2 → 0. The switch texture offset moves by 0.0625 per mode (0, 0.0625, 0.125)
	/// on both side models, and the indicator texture follows. A fireMode outside 0 to 2 matches no
	/// branch and is left unchanged, though the sound still plays.
	/// </summary>
	public virtual void ToggleFireMode ()
	{
		audio.PlayOneShot ( menuSound1 );
		int mode = fireMode;
		if ( mode == 0 )
		{
			fireMode = 1;
			fireModeSwitch.renderer.material.SetTextureOffset ( "_MainTex", new Vector2 ( 0.0625f, 0f ) );
			fireModeSwitchOtherSide.renderer.material.SetTextureOffset ( "_MainTex", new Vector2 ( 0.0625f, 0f ) );
			switchIndicator.texture = switchSemi;
		}
		else
		{
			if ( mode == 1 )
			{
				fireMode = 2;
				fireModeSwitch.renderer.material.SetTextureOffset ( "_MainTex", new Vector2 ( 0.125f, 0f ) );
				fireModeSwitchOtherSide.renderer.material.SetTextureOffset ( "_MainTex", new Vector2 ( 0.125f, 0f ) );
				switchIndicator.texture = switchSafe;
			}
			else
			{
				if ( mode == 2 )
				{
					fireMode = 0;
					fireModeSwitch.renderer.material.SetTextureOffset ( "_MainTex", new Vector2 ( 0f, 0f ) );
					fireModeSwitchOtherSide.renderer.material.SetTextureOffset ( "_MainTex", new Vector2 ( 0f, 0f ) );
					switchIndicator.texture = switchAuto;
				}
			}
		}
	}

	public virtual void CheckSettings ()
	{
		if ( GUISettingsButton.guiTexture.HitTest ( fingerPos ) && ! isSettingsMenu && ! isBusy )
		{
			StartCoroutine ( ToggleSettings () );
		}
	}

	/// <summary>
	/// Opening shows the settings panel and its buttons, hides the side and fire-mode indicators,
	/// and turns the tutorial off. Closing from the accessories panel hides only that panel;
	/// closing from settings restores the normal buttons. isBusy covers the frame of the toggle.
	/// </summary>
	public virtual IEnumerator ToggleSettings ()
	{
		isBusy = true;
		if ( isSettingsMenu )
		{
			if ( isAccessoriesMenu )
			{
				audio.PlayOneShot ( menuSound1 );
				isSettingsMenu = false;
				isAccessoriesMenu = false;
				accessoriesMenuGUI.enabled = false;
				knifeAttachedGUI.enabled = false;
			}
			else
			{
				audio.PlayOneShot ( menuSound1 );
				isSettingsMenu = false;
				GUISettingsButton.texture = settingsButtonInactiveGUI;
				settingsMenuGUI.enabled = false;
				topMenuGUI.enabled = false;
				slowMoGUI.enabled = false;
				otherSideGUI.enabled = true;
				switchIndicator.enabled = true;
				unlimitedAmmoGUI.enabled = false;
				thumbstickControlGUI.enabled = false;
			}
		}
		else
		{
			audio.PlayOneShot ( menuSound2 );
			isSettingsMenu = true;
			GUISettingsButton.texture = settingsButtonActiveGUI;
			settingsMenuGUI.enabled = true;
			topMenuGUI.enabled = true;
			slowMoGUI.enabled = true;
			otherSideGUI.enabled = false;
			switchIndicator.enabled = false;
			unlimitedAmmoGUI.enabled = true;
			thumbstickControlGUI.enabled = true;
			if ( isTutorialOn )
			{
				ToggleTutorialObjects ();
			}
		}
		yield return null;
		isBusy = false;
	}

	/// <summary>
	/// Any press outside the settings panel and outside the gun-select button closes the menu.
	/// </summary>
	public virtual void CheckCloseSettings ()
	{
		if ( ! settingsMenuGUI.guiTexture.HitTest ( fingerPos ) && isSettingsMenu && ! GUIControlSelectGun.guiTexture.HitTest ( fingerPos ) )
		{
			StartCoroutine ( ToggleSettings () );
		}
	}

	/// <summary>
	/// A press starts a new tap chain unless it lands within 0.11 s of the last release, marks the
	/// trigger held, and fires when nothing blocks it.
	/// </summary>
	public virtual void CheckFireButton ()
	{
		if ( GUIControlFire.guiTexture.HitTest ( fingerPos ) )
		{
			if ( ! autoFireHold )
			{
				currentTapReference = triggerTapReference;
			}
			triggerHeldDown = true;
			if ( ! isBusy && ! isFiring )
			{
				FireFromButton ();
			}
		}
	}

	public virtual IEnumerator AutoFireHold ()
	{
		autoFireHold = true;
		yield return new WaitForSeconds ( 0.11f );
		autoFireHold = false;
	}

	/// <summary>
	/// Shown when firing is tried in mode 2: the selection label shows the safety texture for 0.75
	/// real-time seconds, then the current track's label returns.
	/// </summary>
	public virtual IEnumerator FlashHelp ()
	{
		tutorialTextSelection.texture = safetyOn;
		yield return new WaitForSeconds ( 0.75f * slowMoFactor );
		if ( tutorialGroup == 1 )
		{
			tutorialTextSelection.texture = tutorialSelection556;
		}
		else
		{
			tutorialTextSelection.texture = tutorialSelectionGrenade;
		}
	}

	/// <summary>
	/// Fires the chambered round, then refills the chamber from the clip. Example with limited
	/// ammo: ammo 1 and chambered fires and leaves ammo 0, still chambered; the next shot finds
	/// ammo 0 and clears chambered, so the press after that clicks empty. In mode 0
	/// ConstantFireTimer continues the burst and triggerHold blocks overlapping shots for 0.2 s.
	/// </summary>
	public virtual void FireFromButton ()
	{
		if ( ! isBusy )
		{
			GUIFireButton.texture = fireButtonActiveGUI;
			if ( chambered )
			{
				if ( fireMode != 2 )
				{
					FireGun ();
				}
				else
				{
					StartCoroutine ( FlashHelp () );
					return;
				}
				if ( fireMode == 0 )
				{
					StartCoroutine ( ConstantFireTimer () );
				}
				if ( ammo == 0 )
				{
					chambered = false;
				}
				if ( ammo > 0 )
				{
					ammo--;
					UpdateClip ();
				}
				if ( unlimitedAmmo && needsBump )
				{
					chambered = false;
				}
				if ( fireMode == 0 )
				{
					StartCoroutine ( triggerHold () );
				}
			}
			else
			{
				audio.PlayOneShot ( emptyClick );
			}
		}
	}

	/// <summary>
	/// Every 0.085 game seconds, about 11.8 shots per second, the burst continues if no release has
	/// raised triggerTapReference since the chain started.
	/// </summary>
	public virtual IEnumerator ConstantFireTimer ()
	{
		yield return new WaitForSeconds ( 0.085f );
		if ( triggerTapReference == currentTapReference )
		{
			CheckAutoFire ();
		}
	}

	/// <summary>
	/// Fires and reschedules itself while the trigger is held and a round is chambered; with
	/// nothing chambered it plays one empty click and the chain ends. Ammo bookkeeping matches
	/// FireFromButton.
	/// </summary>
	public virtual void CheckAutoFire ()
	{
		if ( triggerHeldDown )
		{
			if ( chambered )
			{
				FireGun ();
				StartCoroutine ( ConstantFireTimer () );
				if ( ammo == 0 )
				{
					chambered = false;
				}
				if ( ammo > 0 )
				{
					ammo--;
					UpdateClip ();
				}
				if ( unlimitedAmmo && needsBump )
				{
					chambered = false;
				}
			}
			else
			{
				audio.PlayOneShot ( emptyClick );
			}
		}
	}

	/// <summary>
	/// The reload button reloads, or plays Bump when a bump is pending. The grenade button loads
	/// only when the launcher slide is fully open, no load is running, nothing is chambered and the
	/// launcher is on screen.
	/// </summary>
	public virtual void CheckReloadButton ()
	{
		if ( GUIControlReload.guiTexture.HitTest ( fingerPos ) )
		{
			if ( ! needsBump )
			{
				cameraControlScript.SetNavigate ( false );
				StartCoroutine ( Reload () );
			}
			else
			{
				needsBump = false;
				StartCoroutine ( Bump () );
			}
		}
		if ( GUIControlGrenade.guiTexture.HitTest ( fingerPos ) && grenadeSlideOpenFull && ! grenadeLoadingAuto && ! grenadeChambered && grenadeOnScreen )
		{
			StartCoroutine ( ReloadGrenade () );
		}
	}

	/// <summary>
	/// Runs after a magazine falls off screen: plays the reload sound and shows the clip indicator,
	/// after 1 s plays ClipAppear, and after 0.5 s more marks the replacement as available so
	/// Update and SlideTouch start handling it.
	/// </summary>
	public virtual IEnumerator GetNewAmmo ()
	{
		gettingAmmo = true;
		audio.PlayOneShot ( reload3 );
		clipIndicator.enabled = true;
		yield return new WaitForSeconds ( 1.0f );
		gunBody.animation.Rewind ( "ClipAppear" );
		gunBody.animation.Play ( "ClipAppear" );
		yield return new WaitForSeconds ( 0.5f );
		newAmmoOnScreen = true;
		ammoNeedsGuiding = true;
		gettingAmmo = false;
	}

	/// <summary>
	/// Ignored while busy or firing. Empties the clip at once and blocks firing for 0.8 s, then
	/// fills it to 30. With a replacement already on screen it plays InsertClip and sets the
	/// magazine flags as a dragged insertion does. A chambered round is kept, and the rifle
	/// tutorial moves to step 1 or 3 to match.
	/// </summary>
	public virtual IEnumerator Reload ()
	{
		if ( ! isBusy && ! isFiring )
		{
			ammo = 0;
			isBusy = true;
			if ( ! newAmmoOnScreen )
			{
				gunBody.animation.Rewind ( "Reload" );
				gunBody.animation.Play ( "Reload" );
			}
			else
			{
				gunBody.animation.Rewind ( "InsertClip" );
				gunBody.animation.Play ( "InsertClip" );
				ammoOnscreen = true;
				newAmmoOnScreen = false;
				ammoNeedsGuiding = false;
				newAmmoTouchedOnce = false;
				ammoAttached = true;
			}
			audio.PlayOneShot ( reload1 );
			yield return new WaitForSeconds ( 0.8f );
			audio.PlayOneShot ( reload2 );
			clipFull.active = true;
			isBusy = false;
			ammo = 30;
			UpdateClip ();
			if ( tutorialGroup == 1 )
			{
				if ( ! chambered )
				{
					tutorialStep = 1;
					tutorialText.texture = tutorialStep1;
					Vector3 position = TutorialArrow.transform.position;
					position.y = 0.598f;
					TutorialArrow.transform.position = position;
					if ( viewNormal )
					{
						Vector3 arrowPosition = TutorialArrow.transform.position;
						arrowPosition.x = 0.34f;
						TutorialArrow.transform.position = arrowPosition;
						Vector3 arrowScale = TutorialArrow.transform.localScale;
						arrowScale.x = 0;
						TutorialArrow.transform.localScale = arrowScale;
						arrowDestination = 0.25f;
					}
					else
					{
						Vector3 arrowPosition = TutorialArrow.transform.position;
						arrowPosition.x = 0.5f;
						TutorialArrow.transform.position = arrowPosition;
						Vector3 arrowScale = TutorialArrow.transform.localScale;
						arrowScale.x = -0.13f;
						TutorialArrow.transform.localScale = arrowScale;
						arrowDestination = 0.65f;
					}
					if ( isTutorialOn && ! arrowAnimating )
					{
						StartCoroutine ( AnimateArrow () );
					}
				}
				else
				{
					tutorialStep = 3;
					tutorialText.texture = tutorialStep3;
					firstBulletFired = false;
					if ( viewNormal )
					{
						TutorialTrigger.transform.position = new Vector3 ( 0.329f, 0.445f, -1.0f );
					}
					else
					{
						TutorialTrigger.transform.position = new Vector3 ( 0.5644f, 0.4454f, -1.0f );
					}
					if ( isTutorialOn && ! TutorialTrigger.enabled )
					{
						StartCoroutine ( FadeIn ( TutorialTrigger ) );
					}
				}
			}
		}
	}

	/// <summary>
	/// Plays the load animation for the side in view (sound at 0.5 s normally, 0.9 s from the back,
	/// ready 0.3 s later), then marks the grenade chambered. In the grenade track the tutorial
	/// moves to step 3 with the arrow placed for that side.
	/// </summary>
	public virtual IEnumerator ReloadGrenade ()
	{
		grenadeLoadingAuto = true;
		if ( isTutorialOn && tutorialGrenade.enabled )
		{
			StartCoroutine ( FadeOut ( tutorialGrenade ) );
		}
		if ( viewNormal )
		{
			grenade.animation.Play ( "LoadAuto" );
			yield return new WaitForSeconds ( 0.5f );
			audio.PlayOneShot ( grenadeLoadSound );
			yield return new WaitForSeconds ( 0.3f );
		}
		else
		{
			grenadeReverse.animation.Play ( "LoadAuto" );
			yield return new WaitForSeconds ( 0.9f );
			audio.PlayOneShot ( grenadeLoadSound );
			yield return new WaitForSeconds ( 0.3f );
		}
		if ( tutorialGroup == 2 )
		{
			tutorialStep = 3;
			tutorialText.texture = grenadeStep3;
			if ( isTutorialOn )
			{
				TutorialArrow.enabled = true;
			}
			if ( viewNormal )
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
				arrowScale.x = -0.13f;
				TutorialArrow.transform.localScale = arrowScale;
				arrowDestination = 0.3f;
			}
			if ( isTutorialOn && ! arrow2Animating )
			{
				StartCoroutine ( AnimateArrow () );
			}
		}
		grenadeLoadingAuto = false;
		grenadeChambered = true;
	}

	/// <summary>
	/// Refills to 30 and plays the bump animation, choosing the top-lock version when topLock is
	/// set.
	/// </summary>
	public virtual IEnumerator Bump ()
	{
		ammo = 30;
		UpdateClip ();
		audio.PlayOneShot ( reload3 );
		if ( ! topLock )
		{
			gunBody.animation.Rewind ( "Bump" );
			gunBody.animation.Play ( "Bump" );
		}
		else
		{
			gunBody.animation.Rewind ( "BumpToplock" );
			gunBody.animation.Play ( "BumpToplock" );
		}
		yield return new WaitForSeconds ( 0.3f );
	}

	/// <summary>
	/// Casts a 5-unit ray from the press and acts on the collider name; skipped entirely while a
	/// shot is cycling.
	/// </summary>
	public virtual IEnumerator CheckColliders ()
	{
		if ( ! isFiring )
		{
			Ray ray = Camera.main.ScreenPointToRay ( Input.mousePosition );
			RaycastHit hit = default(RaycastHit);
			if ( Physics.Raycast ( ray, out hit, 5f ) )
			{
				// ReturnCameraControl ends a grenade follow early; manualExplosionReturn stops
				// FollowGrenade from repeating the return, and the launcher reappears on the side
				// in view after 0.5 s and becomes usable 0.4 s later.
				if ( hit.collider.name == "ReturnCameraControl" )
				{
					manualExplosionReturn = true;
					followingGrenade = false;
					grenadeFollowOffset = 0f;
					smoothing = 25;
					yield return new WaitForSeconds ( 0.5f );
					if ( viewNormal )
					{
						grenade.renderer.enabled = true;
						grenade.animation.Play ( "Appear" );
					}
					else
					{
						grenadeReverse.renderer.enabled = true;
						grenadeReverse.animation.Play ( "Appear" );
					}
					yield return new WaitForSeconds ( 0.4f );
					grenadeOnScreen = true;
					firingGrenade = false;
					canChangeTutorial = true;
				}
				// The grenade fires only when one is chambered and the slide is fully closed.
				if ( hit.collider.name == "GrenadeTriggerControl" && grenadeChambered && grenadeSlideClosedFull )
				{
					firingGrenade = true;
					grenadeOnScreen = false;
					StartCoroutine ( DisableGrenadeSlide () );
					FireGrenade ();
				}
				if ( hit.collider.name == "SelectorSwitchControl" )
				{
					ToggleFireMode ();
				}
				// Same sequence as FireFromButton with two differences: safe mode ends silently
				// without the FlashHelp label, and a semi-automatic shot blocks further shots for
				// 0.08 s through SlowTriggerHold, where the button path sets no hold in mode 1.
				if ( hit.collider.name == "TriggerControl" )
				{
					triggerHeldDown = true;
					cameraControlScript.SetNavigate ( false );
					if ( ! autoFireHold )
					{
						currentTapReference = triggerTapReference;
					}
					if ( ! isBusy )
					{
						if ( chambered )
						{
							if ( fireMode != 2 )
							{
								FireGun ();
							}
							else
							{
								yield break;
							}
							if ( fireMode == 0 )
							{
								StartCoroutine ( ConstantFireTimer () );
							}
							if ( ammo == 0 )
							{
								chambered = false;
							}
							if ( ammo > 0 )
							{
								ammo--;
								UpdateClip ();
							}
							if ( unlimitedAmmo && needsBump )
							{
								chambered = false;
							}
							if ( fireMode == 0 )
							{
								StartCoroutine ( triggerHold () );
							}
							else
							{
								StartCoroutine ( SlowTriggerHold () );
							}
						}
						else
						{
							audio.PlayOneShot ( emptyClick );
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Takes the grenade slide collider out of raycasts for 0.2 s after a grenade is fired, so
	/// SlideTouch cannot hit GrenadeSlideControl in that window.
	/// </summary>
	public virtual IEnumerator DisableGrenadeSlide ()
	{
		grenadeSlideControlCollider.active = false;
		yield return new WaitForSeconds ( 0.2f );
		grenadeSlideControlCollider.active = true;
	}

	/// <summary>
	/// Only the effects of a shot: animation, shell ejection, muzzle flash and sound. Ammo and
	/// chamber changes belong to the callers, which call this before decrementing, so ammo 0 here
	/// means the last round is going and the rifle tutorial moves to step 4 (reload).
	/// </summary>
	public virtual void FireGun ()
	{
		if ( ammo == 0 )
		{
			if ( tutorialGroup == 1 )
			{
				tutorialStep = 4;
				tutorialText.texture = tutorialStep4;
			}
		}
		if ( ! firstBulletFired )
		{
			firstBulletFired = true;
			if ( TutorialTrigger.enabled && tutorialGroup == 1 )
			{
				StartCoroutine ( FadeOut ( TutorialTrigger ) );
			}
		}
		gunBody.animation.Rewind ( "Fire" );
		gunBody.animation.Play ( "Fire" );
		StartCoroutine ( EjectShell () );
		Flash ();
	}

	/// <summary>
	/// Fires from the side in view, unchambers the grenade and starts the camera follow; tutorial
	/// changes stay locked until the launcher is back.
	/// </summary>
	public virtual void FireGrenade ()
	{
		canChangeTutorial = false;
		manualExplosionReturn = false;
		TutorialTrigger.enabled = false;
		if ( viewNormal )
		{
			grenade.animation.Play ( "Fire" );
			audio.PlayOneShot ( grenadeFireSound );
			grenadeChambered = false;
			StartCoroutine ( FollowGrenade () );
		}
		else
		{
			grenadeReverse.animation.Play ( "Fire" );
			audio.PlayOneShot ( grenadeFireSound );
			grenadeChambered = false;
			StartCoroutine ( FollowGrenade () );
		}
	}

	/// <summary>
	/// Timeline: the camera target moves 4.5 along x with slow smoothing; at 0.6 s the grenade
	/// hides and explodes; at 2.1 s, unless the user already returned, the camera heads back, the
	/// launcher reappears 0.5 s later and is usable 0.4 s after that. These are game-time waits, so
	/// slow motion stretches them fourfold.
	/// </summary>
	public virtual IEnumerator FollowGrenade ()
	{
		followingGrenade = true;
		grenadeFollowOffset = 4.5f;
		smoothing = 2.25f;
		yield return new WaitForSeconds ( 0.6f );
		grenade.renderer.enabled = false;
		grenadeReverse.renderer.enabled = false;
		StartCoroutine ( ExplodeGrenade () );
		yield return new WaitForSeconds ( 1.5f );
		if ( ! manualExplosionReturn )
		{
			followingGrenade = false;
			grenadeFollowOffset = 0f;
			smoothing = 25;
			yield return new WaitForSeconds ( 0.5f );
			if ( viewNormal )
			{
				grenade.renderer.enabled = true;
				grenade.animation.Play ( "Appear" );
			}
			else
			{
				grenadeReverse.renderer.enabled = true;
				grenadeReverse.animation.Play ( "Appear" );
			}
			yield return new WaitForSeconds ( 0.4f );
			grenadeOnScreen = true;
			firingGrenade = false;
			canChangeTutorial = true;
		}
	}

	/// <summary>
	/// Shows the flash for two 0.033 s frames, at scale 1.4 and then 2, then hides it.
	/// </summary>
	public virtual IEnumerator GrenadeFlash ()
	{
		flash.renderer.enabled = true;
		flash.transform.localScale = new Vector3 ( 1.4f, 1.4f, 1.4f );
		yield return new WaitForSeconds ( 0.033f );
		flash.transform.localScale = new Vector3 ( 2f, 2f, 2f );
		yield return new WaitForSeconds ( 0.033f );
		flash.renderer.enabled = false;
	}

	/// <summary>
	/// Emits nine particles with the explosion sound. In the grenade track the instructions hide
	/// for 2.25 real-time seconds, then the tutorial returns to step 1 with the arrow placed for
	/// the side in view.
	/// </summary>
	public virtual IEnumerator ExplodeGrenade ()
	{
		audio.PlayOneShot ( grenadeExplodeSound );
		explosion.particleEmitter.Emit ( 9 );
		if ( tutorialGroup == 2 && isTutorialOn )
		{
			tutorialText.enabled = false;
			yield return new WaitForSeconds ( 2.25f * slowMoFactor );
			tutorialStep = 1;
			tutorialText.enabled = true;
			tutorialText.texture = grenadeStep1;
			if ( viewNormal )
			{
				Vector3 arrowPosition = TutorialArrow.transform.position;
				arrowPosition.x = 0.56f;
				TutorialArrow.transform.position = arrowPosition;
				Vector3 arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = -0.13f;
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
			if ( ! arrowAnimating )
			{
				StartCoroutine ( AnimateArrow () );
			}
		}
	}

	/// <summary>
	/// Takes the pooled shell at the current index, restarts its Eject animation, spins it fast or
	/// slow at random, advances the index, and after the wait plays the next shell sound in the
	/// round-robin pool.
	/// </summary>
	public virtual IEnumerator EjectShell ()
	{
		GameObject ejectedShell = null;
		int shellReference = ejectShellReference;
		if ( shellReference == 1 )
		{
			ejectedShell = shell1;
		}
		else
		{
			if ( shellReference == 2 )
			{
				ejectedShell = shell2;
			}
			else
			{
				if ( shellReference == 3 )
				{
					ejectedShell = shell3;
				}
				else
				{
					if ( shellReference == 4 )
					{
						ejectedShell = shell4;
					}
					else
					{
						if ( shellReference == 5 )
						{
							ejectedShell = shell5;
						}
						else
						{
							if ( shellReference == 6 )
							{
								ejectedShell = shell6;
							}
							else
							{
								if ( shellReference == 7 )
								{
									ejectedShell = shell7;
								}
								else
								{
									if ( shellReference == 8 )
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
		// Only indexes 1 to 8 have a shell; any other value leaves ejectedShell null here.
		ejectedShell.active = true;
		ejectedShell.animation.Rewind ( "Eject" );
		ejectedShell.animation.Play ( "Eject" );
		// With int bounds Range excludes the upper value, giving 0 or 1 with equal chance.
		int randomShellSpeed = UnityEngine.Random.Range ( 0, 2 );
		if ( randomShellSpeed == 0 )
		{
			StartCoroutine ( ShellSpinSlow ( ejectedShell ) );
		}
		else
		{
			StartCoroutine ( ShellSpinFast ( ejectedShell ) );
		}
		float waitTime = 0.6f + ejectShellReference / 10;
		// Wraps the index: 8 % 8 = 0, plus 1 gives 1; 3 becomes 4.
		ejectShellReference = ejectShellReference % 8;
		ejectShellReference++;
		yield return new WaitForSeconds ( waitTime );
		shellSoundMaker[shellSoundEmitter].Stop ();
		shellSoundMaker[shellSoundEmitter].Play ();
		shellSoundEmitter++;
		if ( shellSoundEmitter == shellSoundMaker.Length )
		{
			shellSoundEmitter = 0;
		}
	}

	/// <summary>
	/// Steps a sprite sheet whose cells are 1/8 wide and 1/16 tall: columns 1 to 7 across four rows
	/// (y 0 to -0.1875), then the same columns across the next four rows. That is 56 frames, each
	/// held animationFrameTime, after a 0.02 s delay.
	/// </summary>
	public virtual IEnumerator ShellSpinSlow ( GameObject shell )
	{
		yield return new WaitForSeconds ( 0.02f );
		for ( float i = 1; i < 8; i += 1 )
		{
			shell.renderer.material.SetTextureOffset ( "_MainTex", new Vector2 ( 0.125f * i, 0f ) );
			yield return new WaitForSeconds ( animationFrameTime );
			shell.renderer.material.SetTextureOffset ( "_MainTex", new Vector2 ( 0.125f * i, -0.0625f ) );
			yield return new WaitForSeconds ( animationFrameTime );
			shell.renderer.material.SetTextureOffset ( "_MainTex", new Vector2 ( 0.125f * i, -0.125f ) );
			yield return new WaitForSeconds ( animationFrameTime );
			shell.renderer.material.SetTextureOffset ( "_MainTex", new Vector2 ( 0.125f * i, -0.1875f ) );
			yield return new WaitForSeconds ( animationFrameTime );
		}
		for ( float i2 = 1; i2 < 8; i2 += 1 )
		{
			shell.renderer.material.SetTextureOffset ( "_MainTex", new Vector2 ( 0.125f * i2, -0.25f ) );
			yield return new WaitForSeconds ( animationFrameTime );
			shell.renderer.material.SetTextureOffset ( "_MainTex", new Vector2 ( 0.125f * i2, -0.3125f ) );
			yield return new WaitForSeconds ( animationFrameTime );
			shell.renderer.material.SetTextureOffset ( "_MainTex", new Vector2 ( 0.125f * i2, -0.375f ) );
			yield return new WaitForSeconds ( animationFrameTime );
			shell.renderer.material.SetTextureOffset ( "_MainTex", new Vector2 ( 0.125f * i2, -0.4375f ) );
			yield return new WaitForSeconds ( animationFrameTime );
		}
	}

	/// <summary>
	/// Uses every other row (0 and -0.125, then -0.25 and -0.375), 28 frames per pass, run twice:
	/// also 56 frames, but sweeping the sheet twice.
	/// </summary>
	public virtual IEnumerator ShellSpinFast ( GameObject shell )
	{
		for ( int p = 0; p < 2; p++ )
		{
			for ( float i = 1; i < 8; i += 1 )
			{
				shell.renderer.material.SetTextureOffset ( "_MainTex", new Vector2 ( 0.125f * i, 0f ) );
				yield return new WaitForSeconds ( animationFrameTime );
				shell.renderer.material.SetTextureOffset ( "_MainTex", new Vector2 ( 0.125f * i, -0.125f ) );
				yield return new WaitForSeconds ( animationFrameTime );
			}
			for ( float i2 = 1; i2 < 8; i2 += 1 )
			{
				shell.renderer.material.SetTextureOffset ( "_MainTex", new Vector2 ( 0.125f * i2, -0.25f ) );
				yield return new WaitForSeconds ( animationFrameTime );
				shell.renderer.material.SetTextureOffset ( "_MainTex", new Vector2 ( 0.125f * i2, -0.375f ) );
				yield return new WaitForSeconds ( animationFrameTime );
			}
		}
	}

	/// <summary>
	/// Shows the clip texture for ammo 0 to 30; any other count leaves the indicator unchanged.
	/// With unlimitedAmmo, reaching 1 resets ammo to 30 while the indicator still reads 1, so the
	/// next shot shows 29.
	/// </summary>
	public virtual void UpdateClip ()
	{
		int remaining = ammo;
		if ( remaining == 0 )
		{
			clipIndicator.texture = ammo0;
		}
		else
		{
			if ( remaining == 1 )
			{
				clipIndicator.texture = ammo1;
				if ( unlimitedAmmo )
				{
					ammo = 30;
				}
			}
			else
			{
				if ( remaining == 2 )
				{
					clipIndicator.texture = ammo2;
				}
				else
				{
					if ( remaining == 3 )
					{
						clipIndicator.texture = ammo3;
					}
					else
					{
						if ( remaining == 4 )
						{
							clipIndicator.texture = ammo4;
						}
						else
						{
							if ( remaining == 5 )
							{
								clipIndicator.texture = ammo5;
							}
							else
							{
								if ( remaining == 6 )
								{
									clipIndicator.texture = ammo6;
								}
								else
								{
									if ( remaining == 7 )
									{
										clipIndicator.texture = ammo7;
									}
									else
									{
										if ( remaining == 8 )
										{
											clipIndicator.texture = ammo8;
										}
										else
										{
											if ( remaining == 9 )
											{
												clipIndicator.texture = ammo9;
											}
											else
											{
												if ( remaining == 10 )
												{
													clipIndicator.texture = ammo10;
												}
												else
												{
													if ( remaining == 11 )
													{
														clipIndicator.texture = ammo11;
													}
													else
													{
														if ( remaining == 12 )
														{
															clipIndicator.texture = ammo12;
														}
														else
														{
															if ( remaining == 13 )
															{
																clipIndicator.texture = ammo13;
															}
															else
															{
																if ( remaining == 14 )
																{
																	clipIndicator.texture = ammo14;
																}
																else
																{
																	if ( remaining == 15 )
																	{
																		clipIndicator.texture = ammo15;
																	}
																	else
																	{
																		if ( remaining == 16 )
																		{
																			clipIndicator.texture = ammo16;
																		}
																		else
																		{
																			if ( remaining == 17 )
																			{
																				clipIndicator.texture = ammo17;
																			}
																			else
																			{
																				if ( remaining == 18 )
																				{
																					clipIndicator.texture = ammo18;
																				}
																				else
																				{
																					if ( remaining == 19 )
																					{
																						clipIndicator.texture = ammo19;
																					}
																					else
																					{
																						if ( remaining == 20 )
																						{
																							clipIndicator.texture = ammo20;
																						}
																						else
																						{
																							if ( remaining == 21 )
																							{
																								clipIndicator.texture = ammo21;
																							}
																							else
																							{
																								if ( remaining == 22 )
																								{
																									clipIndicator.texture = ammo22;
																								}
																								else
																								{
																									if ( remaining == 23 )
																									{
																										clipIndicator.texture = ammo23;
																									}
																									else
																									{
																										if ( remaining == 24 )
																										{
																											clipIndicator.texture = ammo24;
																										}
																										else
																										{
																											if ( remaining == 25 )
																											{
																												clipIndicator.texture = ammo25;
																											}
																											else
																											{
																												if ( remaining == 26 )
																												{
																													clipIndicator.texture = ammo26;
																												}
																												else
																												{
																													if ( remaining == 27 )
																													{
																														clipIndicator.texture = ammo27;
																													}
																													else
																													{
																														if ( remaining == 28 )
																														{
																															clipIndicator.texture = ammo28;
																														}
																														else
																														{
																															if ( remaining == 29 )
																															{
																																clipIndicator.texture = ammo29;
																															}
																															else
																															{
																																if ( remaining == 30 )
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
	/// Suppressed shots only play the silenced one-shot, with no muzzle flash. Otherwise the muzzle
	/// flash object is activated, its animation restarted at frame 0, and the gunshot plays on the
	/// next AudioSource in soundMaker, wrapping to 0 at the end.
	/// </summary>
	public virtual void Flash ()
	{
		if ( silenced )
		{
			audio.PlayOneShot ( silencedGunShot );
		}
		else
		{
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			soundMaker[soundEmitter].Stop ();
			soundMaker[soundEmitter].Play ();
			soundEmitter++;
			if ( soundEmitter == soundMaker.Length )
			{
				soundEmitter = 0;
			}
		}
	}

	/// <summary>
	/// Same as EjectShell but with the live-round pool and a single one-shot sound after the wait;
	/// it advances the same index, so shells and rounds share the eight-slot rotation.
	/// </summary>
	public virtual IEnumerator EjectBullet ()
	{
		GameObject ejectedShell = null;
		int shellReference = ejectShellReference;
		if ( shellReference == 1 )
		{
			ejectedShell = bullet1;
		}
		else
		{
			if ( shellReference == 2 )
			{
				ejectedShell = bullet2;
			}
			else
			{
				if ( shellReference == 3 )
				{
					ejectedShell = bullet3;
				}
				else
				{
					if ( shellReference == 4 )
					{
						ejectedShell = bullet4;
					}
					else
					{
						if ( shellReference == 5 )
						{
							ejectedShell = bullet5;
						}
						else
						{
							if ( shellReference == 6 )
							{
								ejectedShell = bullet6;
							}
							else
							{
								if ( shellReference == 7 )
								{
									ejectedShell = bullet7;
								}
								else
								{
									if ( shellReference == 8 )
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
		ejectedShell.animation.Rewind ( "Eject" );
		ejectedShell.animation.Play ( "Eject" );
		int randomShellSpeed = UnityEngine.Random.Range ( 0, 2 );
		if ( randomShellSpeed == 0 )
		{
			StartCoroutine ( ShellSpinSlow ( ejectedShell ) );
		}
		else
		{
			StartCoroutine ( ShellSpinFast ( ejectedShell ) );
		}
		float waitTime = 0.6f + ejectShellReference / 10;
		ejectShellReference = ejectShellReference % 8;
		ejectShellReference++;
		yield return new WaitForSeconds ( waitTime );
		audio.PlayOneShot ( shellFull );
	}

	/// <summary>
	/// Blocks shake fire, CheckColliders, Reload and slide-pull ejection for 0.2 game seconds after
	/// an automatic shot.
	/// </summary>
	public virtual IEnumerator triggerHold ()
	{
		isFiring = true;
		yield return new WaitForSeconds ( 0.2f );
		isFiring = false;
	}

	/// <summary>
	/// The same block for 0.08 game seconds, used after trigger-collider shots outside automatic
	/// mode.
	/// </summary>
	public virtual IEnumerator SlowTriggerHold ()
	{
		isFiring = true;
		yield return new WaitForSeconds ( 0.08f );
		isFiring = false;
	}

	public virtual void CheckSlide ()
	{
	}

	public virtual void ToggleFilteredTexture ()
	{
	}

	/// <summary>
	/// Runs every held frame: one ray from the pointer decides whether the slide, the magazine or
	/// the grenade slide is being dragged, and a magazine drag continues whatever the ray hits once
	/// started.
	/// </summary>
	public virtual IEnumerator SlideTouch ()
	{
		Ray ray = Camera.main.ScreenPointToRay ( Input.mousePosition );
		RaycastHit hit = default(RaycastHit);
		if ( Physics.Raycast ( ray, out hit, 5f ) )
		{
			if ( hit.collider.name == "SlideControl" )
			{
				cameraControlScript.SetNavigate ( false );
				// The first frame's hit x becomes the drag origin; later frames move the slide by
				// the distance from it.
				if ( ! slideOffsetCalc )
				{
					slideOffset = hit.point.x;
					slideOffsetCalc = true;
				}
				// Applied only strictly between -0.191 and -0.091; outside that the slide stays
				// put while slideCalc keeps tracking. Example: a rest x of -0.1 dragged 0.06 left
				// gives -0.16, inside the range and below -0.15, so Update registers the full
				// pull.
				slideCalc = slideReturnPosition + hit.point.x - slideOffset;
				if ( ! ( slideCalc <= -0.191f ) && ! ( slideCalc >= -0.091f ) )
				{
					Vector3 slidePosition = slide.transform.position;
					slidePosition.x = slideCalc;
					slide.transform.position = slidePosition;
				}
				userSliding = true;
			}
			if ( hit.collider.name == "MagazineControl" || ammoControlTouched )
			{
				// On the first frame of a grab the hit point is stored, every other collider is
				// switched off so later rays can only reach the magazine, and its box grows to 0.3
				// by 0.3.
				if ( ! ammoControlTouched )
				{
					ammoControlTouched = true;
					ammoControlOriginalPosition = hit.point.y;
					ammoControlOriginalPositionX = hit.point.x;
					otherColliders.SetActiveRecursively ( false );
					if ( newAmmoOnScreen )
					{
						newAmmoTouchedOnce = true;
					}
					magazineBoxCollider.size = new Vector3 ( 0.3f, 0.3f, 0.05f );
				}
				ammoControlCurrentPosition = hit.point.y;
				ammoControlCurrentPositionX = hit.point.x;
				// Hit movement is scaled by 10 into local units, with x negated. Example: moving
				// the hit point down 0.03 gives an offset of -0.3.
				ammoControlOffset = ( ammoControlCurrentPosition - ammoControlOriginalPosition ) * 10f;
				ammoControlOffsetX = ( ammoControlCurrentPositionX - ammoControlOriginalPositionX ) * -10f;
				// Attached: only downward moves shift the magazine, and once the offset passes
				// -0.25 (a drag of 0.025) it detaches and the clip is emptied.
				if ( ammoAttached )
				{
					if ( ammoControlOffset <= 0 )
					{
						float y = ammoCrateReturnPosition + ammoControlOffset;
						Vector3 ammoPosition = ammoTransform.localPosition;
						ammoPosition.y = y;
						ammoTransform.localPosition = ammoPosition;
					}
					if ( ammoControlOffset < -0.25f && ammoAttached )
					{
						ammoAttached = false;
						ammo = 0;
						audio.PlayOneShot ( reload1 );
					}
				}
				else
				{
					// Detached: the removed magazine follows the drag vertically; the replacement
					// follows both axes from newAmmoReturnPosition and tilts 10 degrees per unit
					// of height above -0.7, so y -1.0 gives -3 degrees.
					if ( ammoOnscreen )
					{
						float y = ammoCrateReturnPosition + ammoControlOffset;
						Vector3 ammoPosition = ammoTransform.localPosition;
						ammoPosition.y = y;
						ammoTransform.localPosition = ammoPosition;
					}
					if ( newAmmoOnScreen )
					{
						ammoTransform.localPosition = newAmmoReturnPosition + new Vector3 ( ammoControlOffsetX, ammoControlOffset, 0f );
						float z = ( ammoTransform.localPosition.y + 0.7f ) * 10;
						Vector3 ammoAngles = ammoTransform.localEulerAngles;
						ammoAngles.z = z;
						ammoTransform.localEulerAngles = ammoAngles;
						Vector3 ammoPosition = ammoTransform.localPosition;
						// Insertion window, all bounds exclusive: x between -1.98 and -1.112, y
						// between -1.07 and -0.71. Inside it the magazine locks in with 30 rounds
						// and its flags are reset as Reload does.
						if ( ! ( ammoPosition.x <= -1.98f ) && ! ( ammoPosition.x >= -1.112f ) && ! ( ammoPosition.y >= -0.71f ) && ! ( ammoPosition.y <= -1.07f ) && ! ammoAttached )
						{
							audio.PlayOneShot ( reload2 );
							gunBody.animation.Play ( "InsertClip" );
							ammo = 30;
							UpdateClip ();
							ammoOnscreen = true;
							newAmmoOnScreen = false;
							ammoNeedsGuiding = false;
							newAmmoTouchedOnce = false;
							ammoAttached = true;
							yield return new WaitForSeconds ( 0.5f );
						}
					}
				}
			}
			// Offsets from the first hit x are added to the slide's x at the last release and
			// applied only between 0.164 and 0.24 while no grenade is firing. The thresholds form
			// hysteresis: past 0.23 it snaps fully open, past 0.174 it counts as open, under 0.174
			// it snaps closed, under 0.23 it stops counting as fully open.
			if ( hit.collider.name == "GrenadeSlideControl" )
			{
				cameraControlScript.SetNavigate ( false );
				if ( ! GrenadeSlideOffsetCalc )
				{
					GrenadeSlideOffset = hit.point.x;
					GrenadeSlideOffsetCalc = true;
				}
				GrenadeSlideCalc = GrenadeSlideCurrentPosition + hit.point.x - GrenadeSlideOffset;
				if ( ! ( GrenadeSlideCalc <= 0.164f ) && ! ( GrenadeSlideCalc >= 0.24f ) && ! firingGrenade )
				{
					Vector3 grenadeSlidePosition = grenadeSlide.transform.position;
					grenadeSlidePosition.x = GrenadeSlideCalc;
					grenadeSlide.transform.position = grenadeSlidePosition;
				}
				if ( ! ( GrenadeSlideCalc <= 0.23f ) )
				{
					// && binds tighter than ||, so this opens when the slide was not open, or when
					// it was open but not full and no grenade is firing.
					if ( ! grenadeSlideOpen || ! grenadeSlideOpenFull && ! firingGrenade )
					{
						audio.PlayOneShot ( grenadeSlideOpenSound );
						grenadeSlideOpen = true;
						grenadeSlideOpenFull = true;
						Vector3 grenadeSlidePosition = grenadeSlide.transform.position;
						grenadeSlidePosition.x = 0.239f;
						grenadeSlide.transform.position = grenadeSlidePosition;
						if ( tutorialGroup == 2 && isTutorialOn && ! grenadeChambered )
						{
							tutorialStep = 2;
							tutorialText.texture = grenadeStep2;
							TutorialArrow.enabled = false;
							if ( ! tutorialGrenade.enabled )
							{
								StartCoroutine ( FadeIn ( tutorialGrenade ) );
							}
						}
					}
				}

				// Leaving the closed position with a grenade chambered moves the grenade tutorial
				// to step 3.
				if ( ! ( GrenadeSlideCalc <= 0.174f ) && grenadeSlideClosedFull )
				{
					grenadeSlideClosedFull = false;
					grenadeSlideOpen = true;
					if ( tutorialGroup == 2 && isTutorialOn && grenadeChambered )
					{
						tutorialStep = 3;
						tutorialText.texture = grenadeStep3;
						TutorialArrow.enabled = true;
						if ( TutorialTrigger.enabled )
						{
							StartCoroutine ( FadeOut ( TutorialTrigger ) );
						}
						if ( viewNormal )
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
							arrowScale.x = -0.13f;
							TutorialArrow.transform.localScale = arrowScale;
							arrowDestination = 0.3f;
						}
						if ( ! arrow2Animating )
						{
							StartCoroutine ( AnimateArrow () );
						}
					}
				}

				// Closing snaps the slide to 0.165 with a sound; with a grenade chambered the
				// tutorial moves to step 4 (fire).
				if ( ! ( GrenadeSlideCalc >= 0.174f ) && grenadeSlideOpen )
				{
					grenadeSlideOpen = false;
					grenadeSlideClosedFull = true;
					Vector3 grenadeSlidePosition = grenadeSlide.transform.position;
					grenadeSlidePosition.x = 0.165f;
					grenadeSlide.transform.position = grenadeSlidePosition;
					audio.PlayOneShot ( grenadeSlideCloseSound );
					if ( tutorialGroup == 2 && isTutorialOn && grenadeChambered )
					{
						tutorialStep = 4;
						tutorialText.texture = grenadeStep4;
						TutorialArrow.enabled = false;
						if ( viewNormal )
						{
							TutorialTrigger.transform.position = new Vector3 ( 0.4756f, 0.3733f, -1.0f );
						}
						else
						{
							TutorialTrigger.transform.position = new Vector3 ( 0.4273f, 0.3777f, -1.0f );
						}
						if ( isTutorialOn && ! TutorialTrigger.enabled )
						{
							StartCoroutine ( FadeIn ( TutorialTrigger ) );
						}
					}
				}
				// Pulling back from fully open with nothing chambered returns the grenade tutorial
				// to step 1.
				if ( ! ( GrenadeSlideCalc >= 0.23f ) && grenadeSlideOpenFull )
				{
					grenadeSlideOpenFull = false;
					if ( tutorialGroup == 2 && ! grenadeChambered && isTutorialOn )
					{
						tutorialStep = 1;
						tutorialText.texture = grenadeStep1;
						TutorialArrow.enabled = true;
						if ( tutorialGrenade.enabled )
						{
							StartCoroutine ( FadeOut ( tutorialGrenade ) );
						}
						if ( viewNormal )
						{
							Vector3 arrowPosition = TutorialArrow.transform.position;
							arrowPosition.x = 0.56f;
							TutorialArrow.transform.position = arrowPosition;
							Vector3 arrowScale = TutorialArrow.transform.localScale;
							arrowScale.x = -0.13f;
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
						if ( ! arrowAnimating )
						{
							StartCoroutine ( AnimateArrow () );
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Starts transparent, enables the texture and raises alpha by 0.025 per frame toward 0.5,
	/// about 20 frames, then sets exactly 0.5, since the loop stops with the last stepped value
	/// under it.
	/// </summary>
	public virtual IEnumerator FadeIn ( GUITexture fadeIn )
	{
		Color startColor = fadeIn.color;
		startColor.a = 0f;
		fadeIn.color = startColor;
		fadeIn.enabled = true;
		for ( float i = 0; i < 0.5f; i += 0.025f )
		{
			Color stepColor = fadeIn.color;
			stepColor.a = i;
			fadeIn.color = stepColor;
			yield return null;
		}
		Color endColor = fadeIn.color;
		endColor.a = 0.5f;
		fadeIn.color = endColor;
	}

	/// <summary>
	/// Lowers alpha from 0.5 by 0.025 per frame, disables the texture, then puts alpha back to 0.5
	/// so a later plain enable shows it at the usual strength.
	/// </summary>
	public virtual IEnumerator FadeOut ( GUITexture fadeOut )
	{
		for ( float i = 0.5f; i > 0; i -= 0.025f )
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
	/// Looks up the camera control and muzzle animation scripts from their objects and deactivates
	/// the muzzle flash, which Flash reactivates per shot. Zoom, SlowMo, Flash and most toggles
	/// dereference these two fields.
	/// </summary>
	public virtual void Main ()
	{
		cameraControlScript = ( ArxCameraControl ) mainCamera.GetComponent ( typeof ( ArxCameraControl ) );
		newMuzzleAnimationScript = ( AnimatedTextureUV ) newMuzzleFlash.GetComponent ( typeof ( AnimatedTextureUV ) );
		newMuzzleFlash.active = false;
	}
}
