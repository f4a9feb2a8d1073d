/*
 * Runs an interactive flintlock pistol on a touch screen. Awake looks up GUI objects and textures,
 * Start restores saved settings, and Update sends each tap, hold and release to hit-test methods
 * that start timed coroutines. A normal shot needs isChambered, isHammered and isFrizzened
 * together: hammer drags set the last two, the flask-then-rod reload gesture sets the first, and
 * FireGun clears all three. The coroutines share flags such as isBusy, isFiring, zooming and
 * movingToOtherSide to stop overlapping sequences. Waits are multiplied by slowMoFactor, so with
 * Time.timeScale lowered in slow motion the animations keep about the same real-time pace.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class NavyFlintlockConstructor : UnityEngine.MonoBehaviour {
	public bool recursive;
	/// <summary>
	/// Set in Start from two saved integer preferences; it is true when either one equals 1.
	/// </summary>
	public bool hasBaseWeaponPack;
	public UnityEngine.GameObject gunBody;
	public UnityEngine.GameObject hammer;
	public UnityEngine.GameObject frizzen;
	public UnityEngine.GameObject trigger;
	public UnityEngine.GameObject silencer;
	public UnityEngine.GameObject unloadParent;
	public UnityEngine.GameObject rod;
	public UnityEngine.GameObject flask;
	public UnityEngine.GameObject flask2;
	public UnityEngine.GameObject gunBack;
	public UnityEngine.GameObject reloadAll;
	public UnityEngine.GameObject newMuzzleFlash;
	public UnityEngine.GameObject reloadControlCollider;
	public UnityEngine.GameObject ReloadAllGUI;
	public UnityEngine.GameObject clipFull;
	public UnityEngine.GameObject clipEmpty;
	/// <summary>
	/// Each spark and smoke effect has a twin whose name ends in OS. Both are emitted together, so
	/// the effect shows from whichever side of the gun is in view.
	/// </summary>
	public UnityEngine.ParticleEmitter smallChamberSmoke;
	public UnityEngine.ParticleEmitter smallChamberSmokeOS;
	public UnityEngine.ParticleEmitter smallChamberSpark;
	public UnityEngine.ParticleEmitter smallChamberSparkOS;
	public UnityEngine.ParticleEmitter chamberSmoke;
	public UnityEngine.ParticleEmitter chamberSmokeOS;
	public UnityEngine.ParticleEmitter flaskPowder;
	/// <summary>
	/// True when powder and ball are loaded for a shot. It starts true, the rod drag in SlideTouch
	/// sets it, and FireGun clears it. CheckReloadButton reads it to decide between starting and
	/// finishing a reload.
	/// </summary>
	public bool isChambered = true;
	public bool isReloading;
	public bool isReloadable;
	public bool isSlideable;
	/// <summary>
	/// isTilted holds the reload pose. isTilting is true while a tilt or de-tilt coroutine runs,
	/// and it stops the clip indicator from starting another.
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
	public UnityEngine.BoxCollider slideControl;
	public UnityEngine.Transform slideTransform;
	/// <summary>
	/// Local rest position of the rod. Rod drags add a scaled finger offset to it.
	/// </summary>
	public UnityEngine.Vector3 slideReturnPosition;
	public float slideControlOriginalPosition;
	public float slideControlOriginalPositionX;
	public float slideControlCurrentPosition;
	public float slideControlCurrentPositonX;
	/// <summary>
	/// Subtracted from the rod's local x to give its z rotation while it is dragged.
	/// </summary>
	public float slideRotVar;
	public UnityEngine.BoxCollider flaskControl;
	public UnityEngine.Transform flaskTransform;
	public float flaskCalc;
	public float flaskOffset;
	public float flaskControlOriginalPosition;
	public float flaskControlOriginalPositionX;
	public float flaskControlCurrentPositon;
	public float flaskControlCurrentPositionX;
	public UnityEngine.Vector3 flaskReturnPosition;
	public bool flaskOnScreen;
	/// <summary>
	/// flaskTouched is true only while a finger holds the flask and is cleared on release.
	/// flaskTouchedOnce stays true after release, which lets Update make the flask fall.
	/// </summary>
	public bool flaskTouched;
	public bool flaskTouchedOnce;
	public UnityEngine.Vector3 flaskReturnRotation;
	public bool hammerTouched;
	public bool slidingHammer;
	/// <summary>
	/// The two cocking stages set by hammer drags. Both must be true, together with isChambered,
	/// for a normal shot.
	/// </summary>
	public bool isHammered;
	public bool isFrizzened;
	public float hammerCalc;
	public float hammerOffset;
	/// <summary>
	/// Allows one hammer or frizzen step per touch. It is cleared after a step and set again only
	/// when the finger lifts.
	/// </summary>
	public bool hammerCanSlide = true;
	public UnityEngine.Camera mainCamera;
	private UnityEngine.Vector3 fingerPos;
	/// <summary>
	/// False until the first mouse release, and Update skips input handling before then. A press
	/// that started before this release therefore does nothing.
	/// </summary>
	public bool firstTouch;
	public UnityEngine.GameObject otherSideGUI;
	public UnityEngine.GameObject topMenuGUI;
	public UnityEngine.GameObject GUISettingsButton;
	public UnityEngine.Texture2D settingsButtonActiveGUI;
	public UnityEngine.Texture2D settingsButtonInactiveGUI;
	public UnityEngine.GameObject GUIFireButton;
	public UnityEngine.Texture2D fireButtonActiveGUI;
	public UnityEngine.Texture2D fireButtonInactiveGUI;
	public UnityEngine.GameObject GUIZoomButton;
	public UnityEngine.Texture2D zoomButtonActiveGUI;
	public UnityEngine.Texture2D zoomButtonInactiveGUI;
	public UnityEngine.GameObject GUITutorialButton;
	public UnityEngine.Texture2D tutorialButtonActiveGUI;
	public UnityEngine.Texture2D tutorialButtonInactiveGUI;
	public UnityEngine.GameObject GUIControlCloseMenu;
	public UnityEngine.GameObject GUIControlReload;
	public UnityEngine.GameObject GUIControlSelectGun;
	public UnityEngine.GameObject settingsMenuGUI;
	public UnityEngine.GameObject accessoriesMenuGUI;
	public UnityEngine.GameObject slowMoGUI;
	public UnityEngine.Texture2D slowMo2DTexture;
	public UnityEngine.Texture2D fastMo2DTexture;
	public UnityEngine.GameObject unlimitedAmmoGUI;
	public UnityEngine.Texture2D unlimitedAmmoTexture;
	public UnityEngine.Texture2D limitedAmmoTexture;
	public UnityEngine.GameObject thumbstickControlGUI;
	public UnityEngine.Texture2D regularControlTexture;
	public UnityEngine.Texture2D invertedControlTexture;
	public UnityEngine.GUITexture tutorialText;
	public UnityEngine.Texture2D tutorialStep1;
	public UnityEngine.Texture2D tutorialStep2;
	public UnityEngine.Texture2D tutorialStep3;
	public UnityEngine.Texture2D tutorialStep4;
	public UnityEngine.Texture2D tutorialStep5;
	public UnityEngine.Texture2D tutorialStep6;
	public UnityEngine.GUITexture TutorialArrow;
	public UnityEngine.GUITexture TutorialHammer;
	public UnityEngine.GUITexture TutorialTrigger;
	public UnityEngine.GUITexture TutorialChamber;
	public UnityEngine.Texture2D slideHammer;
	public UnityEngine.Texture2D slideHammerReverse;
	/// <summary>
	/// Current tutorial page, 1 to 6. It is kept while the tutorial is hidden, so the tutorial
	/// comes back at the same step.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public bool arrowAnimating;
	/// <summary>
	/// Screen x that AnimateArrow eases the tutorial arrow toward.
	/// </summary>
	public float arrowDestination;
	public bool firstBulletFired;
	public bool skipOne;
	public UnityEngine.GameObject silencerAttachedGUI;
	public UnityEngine.Texture2D silencerAttachedTexture;
	public UnityEngine.Texture2D silencerDetachedTexture;
	public UnityEngine.Transform cameraTransform;
	/// <summary>
	/// Shows the ammo-count texture and is also the tap target for a single-shot reload.
	/// </summary>
	public UnityEngine.GUITexture clipIndicator;
	public UnityEngine.Texture2D ammoBump;
	public UnityEngine.Texture2D ammo6;
	public UnityEngine.Texture2D ammo5;
	public UnityEngine.Texture2D ammo4;
	public UnityEngine.Texture2D ammo3;
	public UnityEngine.Texture2D ammo2;
	public UnityEngine.Texture2D ammo1;
	public UnityEngine.Texture2D ammo0;
	/// <summary>
	/// Screen coordinates of the last press, release and hold, truncated to whole pixels.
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
	public UnityEngine.AudioClip gunShot;
	public UnityEngine.AudioClip silencedGunShot;
	public UnityEngine.AudioClip flintlockSpark;
	public UnityEngine.AudioClip hammerCock;
	public UnityEngine.AudioClip frizzenCock;
	public UnityEngine.AudioClip loadBullet;
	public UnityEngine.AudioClip rodSliding;
	public UnityEngine.AudioClip loadingRod;
	public UnityEngine.AudioClip pullBack;
	public UnityEngine.AudioClip letGo;
	public UnityEngine.AudioClip emptyClick;
	public UnityEngine.AudioClip shellEmpty;
	public UnityEngine.AudioClip shellEmpty2;
	public UnityEngine.AudioClip shellEmpty3;
	public UnityEngine.AudioClip shellFull;
	public UnityEngine.AudioClip reload1;
	public UnityEngine.AudioClip reload2;
	public UnityEngine.AudioClip reload3;
	public UnityEngine.AudioClip menuSound1;
	public UnityEngine.AudioClip menuSound2;
	public UnityEngine.AudioClip spinChamberSound;
	public UnityEngine.AudioClip openChamberSound;
	public UnityEngine.AudioClip closeChamberSound;
	/// <summary>
	/// Guards CheckReloadAll so that only one multi-shot reload runs at a time.
	/// </summary>
	public bool reloading;
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	public bool isSwiping;
	/// <summary>
	/// Blocks the fire button, the shake trigger and trigger-collider checks while true.
	/// </summary>
	public bool isFiring;
	/// <summary>
	/// True while a shot, a multi-shot reload or a settings toggle runs. Firing, opening settings
	/// and hammer drags all wait for it to clear.
	/// </summary>
	public bool isBusy;
	public bool userSliding;
	public bool triggerSliding;
	public bool flaskNeedsGuiding;
	public bool flaskJustLoaded;
	public bool flaskControlTouched;
	/// <summary>
	/// Distance a released flask falls per frame. It grows by fallingIncrement before each move:
	/// starting at 0.1815, the first frame drops 0.1826 and the second 0.1837.
	/// </summary>
	public float flaskAcceleration = 0.1815f;
	public float fallingIncrement = 0.0011f;
	public bool levering;
	/// <summary>
	/// Number of rounds CheckReloadAll loads. It gains one for each position flag that is false.
	/// </summary>
	public float reloadCounter = 0;
	public bool gotNewFlask;
	public bool powderLoaded = true;
	public bool powderLoaded1 = true;
	public bool powderLoaded2 = true;
	public bool powderLoaded3 = true;
	public bool powderLoaded4 = true;
	public bool powderLoaded5 = true;
	public bool powderLoaded6 = true;
	public UnityEngine.GameObject otherColliders;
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
	/// <summary>
	/// Set on rod-slide release and by CheckReloadAll. It is separate from isChambered, which is
	/// the flag the firing checks read.
	/// </summary>
	public bool chambered = true;
	/// <summary>
	/// Lets FireFromButton and CheckColliders fire without the loaded and cocked checks. It also
	/// makes UpdateClip refill when ammo reaches one.
	/// </summary>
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
	public bool canSpin = false;
	public bool chamberSlideSpinning = false;
	public bool zooming = false;
	public bool zoomedIn = false;
	public bool zoomedOut = false;
	public bool isSlowMo;
	public bool slideOffsetCalc;
	public bool triggerOffsetCalc;
	public bool hammerSoundHasTriggered;
	public bool needsBump;
	/// <summary>
	/// Chooses which Bump animation plays. It is cleared when a slide drag is released.
	/// </summary>
	public bool topLock;
	public bool spinPositionTouched;
	public bool chamberSpinning;
	/// <summary>
	/// One flag per chamber slot. CheckReloadAll loads one round for each false flag, and
	/// AnimateShell marks a slot full as each round arrives.
	/// </summary>
	public bool position1;
	public bool position2;
	public bool position3;
	public bool position4;
	public bool position5;
	public bool position6;
	/// <summary>
	/// True when the camera faces the gun's usual side. ToggleOtherSide flips it, and TutorialStep
	/// uses it to mirror hint positions.
	/// </summary>
	public bool viewNormal = true;
	/// <summary>
	/// Camera z and y offsets that Update eases toward. ToggleOtherSide changes them to swing the
	/// camera around the gun.
	/// </summary>
	public float viewDifferentOffset;
	public float viewHeightJumpOffset;
	/// <summary>
	/// Rounds left. UpdateClip shows textures for 0 to 6; Bump and the unlimited refill set it to
	/// 7, which UpdateClip has no case for.
	/// </summary>
	public int ammo = 6;
	public int shellsInChamber = 6;
	public int spentShellsInChamber = 0;
	public int zoomDirection;
	public int zoomPivot = 0;
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	/// <summary>
	/// 1 at normal speed and 0.25 in slow motion. Waits are multiplied by it and lerp rates are
	/// divided by it.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration;
	/// <summary>
	/// Low-pass filtered accelerometer axes. Each is updated as 10% of the new reading plus 90% of
	/// the old value, and FixedUpdate uses them to detect a shake.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	/// <summary>
	/// Time of the last shake over the threshold. Shakes within the next 0.5 s are ignored.
	/// </summary>
	public float lastTime;
	public float topLockOffset;
	/// <summary>
	/// Seconds per frame in ShellSpin and BulletSpin. SlowMo sets it to 0.008 or 0.02.
	/// </summary>
	public float animationFrameTime = 0.016f;
	public int chamberPosition = 6;
	public UnityEngine.Vector2 originalSlideTouch;
	public UnityEngine.Vector3 lastSlideTouch;
	public float spinTouch;
	public UnityEngine.Vector3 originalCameraPosition;
	/// <summary>
	/// Camera control component that shares zoom, thumbstick, speed and navigation state with this
	/// script.
	/// </summary>
	public NavyFlintlockCameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	public float speed = 5f;
	public UnityEngine.Vector3 swipeVector = UnityEngine.Vector3.zero;
	public float deceleration = .8f;
	public UnityEngine.GameObject load1;
	public UnityEngine.GameObject load2;
	public UnityEngine.GameObject load3;
	public UnityEngine.GameObject load4;
	public UnityEngine.GameObject load5;
	public UnityEngine.GameObject load6;
	public UnityEngine.GameObject unload1;
	public UnityEngine.GameObject unload2;
	public UnityEngine.GameObject unload3;
	public UnityEngine.GameObject unload4;
	public UnityEngine.GameObject unload5;
	public UnityEngine.GameObject unload6;
	public float reloadOffset;
	public bool reloadOffsetCalc;
	public float reloadCalc;
	public UnityEngine.Vector3 reloadReturnPosition;
	public float reloadReturnPositionY;
	/// <summary>
	/// Spacing along x between loaded rounds, taken in Start as load1.x minus load2.x. Round n
	/// rests at reloadReturnPosition minus (n-1) times this value.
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
	/// <summary>
	/// Rest position of the reload collider, saved in Start. Zoom raises it by 0.09 on y when
	/// zooming in and puts it back when zooming out.
	/// </summary>
	public UnityEngine.Vector3 reloadColliderPosition;

	/// <summary>
	/// On pause, sets the analytics continue window to 120000 ms (two minutes) and ends the
	/// session. On resume, it starts a session again.
	/// </summary>
	public virtual void OnApplicationPause(bool paused) {
		// randPaused is always true, so the test is simply whether paused is true.
		bool randPaused = true;
		if ( paused == randPaused ) {
			FlurryAndroid.setContinueSessionMillis ( 120000 );
			FlurryAndroid.onEndSession ();
		} else {
			FlurryAndroid.onStartSession ( "YOUR_FLURRY_API_KEY" );
		}
	}

	/// <summary>
	/// Finds the GUI objects by hierarchy path and loads button textures from Resources. Start
	/// enables, disables and re-textures several of these objects, so this must run before it.
	/// </summary>
	public virtual void Awake() {
		otherSideGUI = UnityEngine.GameObject.Find ( "GUITextures/GUITexture-OtherSide" );
		topMenuGUI = UnityEngine.GameObject.Find ( "GUITextures/GUITexture-SettingsOptions" );
		GUISettingsButton = UnityEngine.GameObject.Find ( "GUITextures/GUITexture-SettingsButton" );
		GUIFireButton = UnityEngine.GameObject.Find ( "GUITextures/GUITexture-FireButton" );
		GUIZoomButton = UnityEngine.GameObject.Find ( "GUITextures/GUITexture-ZoomButton" );
		GUITutorialButton = UnityEngine.GameObject.Find ( "GUITextures/GUITexture-TutorialButton" );
		settingsMenuGUI = UnityEngine.GameObject.Find ( "GUITextures/GUITexture-SettingsPanel" );
		accessoriesMenuGUI = UnityEngine.GameObject.Find ( "GUITextures/GUITexture-Accessories" );
		slowMoGUI = UnityEngine.GameObject.Find ( "GUITextures/GUITexture-Motion" );
		unlimitedAmmoGUI = UnityEngine.GameObject.Find ( "GUITextures/GUITexture-Ammo" );
		thumbstickControlGUI = UnityEngine.GameObject.Find ( "GUITextures/GUITexture-Thumbstick" );
		GUIControlCloseMenu = UnityEngine.GameObject.Find ( "GUIControl/GUIControl-CloseMenu" );
		GUIControlReload = UnityEngine.GameObject.Find ( "GUIControl/GUIControl-Reload" );
		GUIControlSelectGun = UnityEngine.GameObject.Find ( "GUIControl/GUIControl-SelectGun" );
		
		settingsButtonActiveGUI = (UnityEngine.Texture2D)UnityEngine.Resources.Load ( "SimulatorGUI/Menu-SettingsActive" );
		settingsButtonInactiveGUI = (UnityEngine.Texture2D)UnityEngine.Resources.Load ( "SimulatorGUI/Menu-SettingsInactive" );
		fireButtonActiveGUI = (UnityEngine.Texture2D)UnityEngine.Resources.Load ( "SimulatorGUI/Menu-FireActive" );
		fireButtonInactiveGUI = (UnityEngine.Texture2D)UnityEngine.Resources.Load ( "SimulatorGUI/Menu-FireInactive" );
		zoomButtonActiveGUI = (UnityEngine.Texture2D)UnityEngine.Resources.Load ( "SimulatorGUI/Menu-ZoomActive" );
		zoomButtonInactiveGUI = (UnityEngine.Texture2D)UnityEngine.Resources.Load ( "SimulatorGUI/Menu-ZoomInactive" );
		tutorialButtonActiveGUI = (UnityEngine.Texture2D)UnityEngine.Resources.Load ( "SimulatorGUI/Menu-TutorialActive" );
		tutorialButtonInactiveGUI = (UnityEngine.Texture2D)UnityEngine.Resources.Load ( "SimulatorGUI/Menu-TutorialInactive" );

		slowMo2DTexture = (UnityEngine.Texture2D)UnityEngine.Resources.Load ( "SimulatorGUI/Menu-MotionSlow" );
		fastMo2DTexture = (UnityEngine.Texture2D)UnityEngine.Resources.Load ( "SimulatorGUI/Menu-MotionNormal" );
		unlimitedAmmoTexture = (UnityEngine.Texture2D)UnityEngine.Resources.Load ( "SimulatorGUI/Menu-AmmoUnlimited" );
		limitedAmmoTexture = (UnityEngine.Texture2D)UnityEngine.Resources.Load ( "SimulatorGUI/Menu-AmmoLimited" );
		regularControlTexture = (UnityEngine.Texture2D)UnityEngine.Resources.Load ( "SimulatorGUI/Menu-ThumbstickRegular" );
		invertedControlTexture = (UnityEngine.Texture2D)UnityEngine.Resources.Load ( "SimulatorGUI/Menu-ThumbstickInverted" );

	}

	/// <summary>
	/// Locks landscape orientation, restores saved preferences, hides the settings overlay and
	/// records the rest poses that camera easing and round snapping are measured from.
	/// </summary>
	public virtual void Start() {
		UnityEngine.Screen.orientation = UnityEngine.ScreenOrientation.LandscapeLeft;
		// GetInt returns 0 for a missing key, so a fresh install has no base pack unless one of
		// the keys was saved as 1.
		if ( UnityEngine.PlayerPrefs.GetInt ( "testbaseweaponpack" ) == 1 || UnityEngine.PlayerPrefs.GetInt ( "paidVersion" ) == 1 ) {
			hasBaseWeaponPack = true;
		} else {
			hasBaseWeaponPack = false;
		}
		// The anchor position that camera easing in Update, Zoom and ReturnCamera moves toward.
		originalCameraPosition = mainCamera.transform.position;

		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		
		ammo = 6;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		
		cacheReturnPosition ();
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		// A missing key reads as 0 and takes the regular branch; only a saved -1 inverts the
		// thumbstick.
		float thumbstickDirection = UnityEngine.PlayerPrefs.GetFloat ( "thumbstickDirection" );
		if ( thumbstickDirection == -1f ) {
			cameraControlScript.thumbstickDirection = -1f;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
			regularThumbstick = false;
		} else {
			cameraControlScript.thumbstickDirection = 1f;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
			regularThumbstick = true;
		}
		animationFrameTime = 0.016f;
		
		slowMoFactor = 1;
		chambered = true;

		// The first round's rest spot. With distanceBetweenBullets it puts rounds back in place
		// when the finger lifts.
		reloadReturnPosition = load1.transform.position;
		distanceBetweenBullets = load1.transform.position.x - load2.transform.position.x;
		
		position1 = true;
		position2 = true;
		position3 = true;
		position4 = true;
		position5 = true;
		position6 = true;
		// Time.timeScale is global and persists across scene loads, so it is reset here in case
		// slow motion was left on.
		UnityEngine.Time.timeScale = 1;
		slowMoFactor = 1;

		reloadColliderPosition = reloadControlCollider.transform.position;
	}

	public virtual void  AnimationTest () {}

	/// <summary>
	/// Plays a 32-frame horizontal texture strip on a loaded round, then records the load. It sets
	/// the clip texture, hides the round, sets ammo and shellsInChamber to shellRef, and marks a
	/// position slot full.
	/// </summary>
	public virtual System.Collections.IEnumerator  AnimateShell ( UnityEngine.GameObject shell, int shellRef ) {
		// A zero-second wait still yields, so the first texture offset is applied on the next
		// frame.
		yield return new UnityEngine.WaitForSeconds ( 0 );
		// Offsets run 0, 0.03125, and so on up to 0.96875, moving one thirty-second of the texture
		// width per frame.
		for ( float i = 0; i < 32; i++ ) {
			shell.renderer.material.SetTextureOffset ( "_MainTex", new UnityEngine.Vector2 ( i * 0.03125f, 0 ) );
			// In slow motion this is 0.016 × 0.25 = 0.004 game seconds, which at timeScale 0.25 is
			// still about 0.016 real seconds.
			yield return new UnityEngine.WaitForSeconds ( 0.016f * slowMoFactor );
		}
		// Each case sets the lowest false flag among position1 to positionN, or positionN if the
		// earlier ones are all true. For example, shellRef 3 with position1 true and position2
		// false sets position2.
		switch ( shellRef ) {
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
			if ( position1 ) {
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
			if ( position1 ) {
				if ( position2 ) {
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
			if ( position1 ) {
				if ( position2 ) {
					if ( position3 ) {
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
			if ( position1 ) {
				if ( position2 ) {
					if ( position3 ) {
						if ( position4 ) {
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
			if ( position1 ) {
				if ( position2 ) {
					if ( position3 ) {
						if ( position4 ) {
							if ( position5 ) {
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
	/// Stores the rest poses that drags are measured from: the trigger's current local x, and fixed
	/// local positions and a rotation for the rod and flask.
	/// </summary>
	public virtual void  cacheReturnPosition () {
		triggerReturnPosition = trigger.transform.localPosition.x;
		slideReturnPosition = new UnityEngine.Vector3 ( -8.021f, -1.144f, -0.165f );
		flaskReturnPosition = new UnityEngine.Vector3 ( -5.092f, 0.1218f, -0.8f );
		flaskReturnRotation = new UnityEngine.Vector3 ( 90, -90, 0 );
	}

	/// <summary>
	/// Detects a shake of the device and fires as if the fire button had been pressed.
	/// </summary>
	public virtual void  FixedUpdate () {
		myAccelerometer1 = UnityEngine.Input.acceleration.x*0.1f+myAccelerometer1*0.9f;
		myAccelerometer2 = UnityEngine.Input.acceleration.y*0.1f+myAccelerometer2*0.9f;
		myAccelerometer3 = UnityEngine.Input.acceleration.z*0.1f+myAccelerometer3*0.9f;
		// Subtracting the filtered value removes steady gravity and slow tilts, leaving only
		// sudden motion.
		float deltaX = UnityEngine.Input.acceleration.x - myAccelerometer1;
		float deltaY = UnityEngine.Input.acceleration.y - myAccelerometer2;
		float deltaZ = UnityEngine.Input.acceleration.z - myAccelerometer3;
		float shake = UnityEngine.Mathf.Sqrt(deltaX*deltaX + deltaY*deltaY + deltaZ*deltaZ);
		// The threshold is 2.2 in Input.acceleration units. For example, deltas of 1.5, 1.5 and
		// 0.5 give about 2.18, which does not fire.
		if (shake >= 2.2f) {
			// lastTime is updated even when firing is blocked, so a blocked shake still starts a
			// new 0.5 s quiet period.
			if ( Time.time > lastTime + 0.5f ) {
				if ( !isFiring && !isBusy ) {
					FireFromButton ();
				}
				lastTime = Time.time;
			}
		}
	}

	/// <summary>
	/// Each frame this eases the camera, handles the back and menu keys, drops a released flask,
	/// then sends mouse press, release and hold to the handlers.
	/// </summary>
	public virtual void  Update () {
		if ( !zoomedIn ) {
			// Eases at a rate of deltaTime × 25 / slowMoFactor. At slowMoFactor 0.25 that is 100 ×
			// deltaTime, which makes up for the smaller scaled deltaTime.
			if ( mainCamera.transform.position != originalCameraPosition + new UnityEngine.Vector3 ( 0, 0, viewDifferentOffset ) ) {
				cameraTransform.position = UnityEngine.Vector3.Lerp ( cameraTransform.position, originalCameraPosition + new UnityEngine.Vector3( 0, viewHeightJumpOffset, viewDifferentOffset), UnityEngine.Time.deltaTime * 25 / slowMoFactor );
			}
		}

		// The back key returns to gun selection through the Loading scene, which reads the
		// LoadLevel preference. timeScale is reset first because it is global.
		if ( UnityEngine.Input.GetKeyUp ( KeyCode.Escape ) && firstTouch ) {
			UnityEngine.Time.timeScale = 1;
			UnityEngine.PlayerPrefs.SetString ( "LoadLevel", "GunSelection3" );
			audio.PlayOneShot ( menuSound1 );
			UnityEngine.Application.LoadLevel ( "Loading" );
		}
		if ( UnityEngine.Input.GetKeyUp ( KeyCode.Menu ) && firstTouch ) {
			audio.PlayOneShot ( menuSound1 );
			StartCoroutine ( ToggleSettings () );
		}
		// A flask released after being touched falls faster each frame. Once below y -2.2 it is
		// removed and, during a reload, GetNewFlask replaces it.
		if ( flaskOnScreen ) {
			if ( !flaskTouched && flaskTouchedOnce ) {
				flaskAcceleration += fallingIncrement;
				float newY = flaskTransform.position.y - flaskAcceleration;
				UnityEngine.Vector3 tempPos = flaskTransform.position;
				tempPos.y = newY;
				flaskTransform.position = tempPos;
			}
			if ( flaskTransform.position.y < -2.2f) {
				// Clearing gotNewFlask makes GetNewFlask play the appear animation again.
				gotNewFlask = false;
				audio.PlayOneShot ( letGo );
				flaskOnScreen = false;
				if ( isReloading ) {
					StartCoroutine ( GetNewFlask () );
				}
				flaskTouchedOnce = false;
			}
		}
		// fingerPos holds the press point for every GUI hit test in this frame.
		if ( Input.GetMouseButtonDown ( 0 ) && firstTouch ) {
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			// There are three input modes. The normal view checks every control; the accessories
			// menu checks only settings, close and back; the settings menu checks its toggles,
			// close and back.
			if ( !isSettingsMenu ) {
				CheckTutorial ();
				CheckOtherSide ();
				CheckZoom ();
				CheckSettings ();
				CheckFireButton ();
				CheckReloadButton ();
				// CheckReloadAll is a coroutine, so it must be started rather than called.
				StartCoroutine ( CheckReloadAll () );
				CheckColliders ();
			} else if ( isAccessoriesMenu ) {
				CheckSettings ();
				CheckCloseSettings ();
				CheckBackToGunSelection ();
			} else if ( !isAccessoriesMenu ) {
				CheckSlowMo ();
				CheckLimitedAmmo ();
				CheckThumbstick ();
				CheckCloseSettings ();
				CheckSettings ();
				CheckBackToGunSelection ();
			}
		}
		if ( Input.GetMouseButtonUp ( 0 ) ) {
			// The first release only sets firstTouch. Later releases reset every drag flag and
			// snap dragged parts back into place.
			if ( firstTouch ) {
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				cameraControlScript.SetNavigate ( true );
				userSpinning = false;
				leverTouched = false;
				flaskTouched = false;
				slideTouched = false;
				rodTouched = false;
				levering = false;
				hammerCanSlide = true;
				hammerTouched = false;
				// Restores the collider sizes that SlideTouch enlarges to 0.3 × 0.3 while a drag
				// is held.
				slideControl.size = new UnityEngine.Vector3 ( 0.352f, 0.069f, 0.05f );
				flaskControl.size = new UnityEngine.Vector3 ( 0.25f, 0.13f, 0.05f );
				if ( !isSettingsMenu ) {
					if ( userSliding == true ) {
						// Release volume comes from how far the slide was pulled: -slideCalc is
						// clamped to 0..0.08 and divided by 0.08. For example, slideCalc -0.04
						// gives 0.5, and anything past -0.08 gives full volume.
						float takeMeOut = -slideCalc;
						takeMeOut = UnityEngine.Mathf.Clamp ( takeMeOut, 0, 0.08f );
						takeMeOut /= 0.08f;
						userSliding = false;
						audio.PlayOneShot ( letGo, takeMeOut );
						topLock = false;
						topLockOffset = 0;
						// A pull that reached the hammer-sound point chambers a round and spends
						// one from ammo. With ammo at 0 it leaves chambered false.
						if ( hammerSoundHasTriggered ) {
							if ( ammo == 0 ) {
								chambered = false;
							}
							if ( ammo > 0 ) {
								chambered = true;
								ammo -= 1;
								UpdateClip ();
							}
						}
						hammerSoundHasTriggered = false;
						slideOffsetCalc = false;
						originalSlideTouch = UnityEngine.Vector2.zero;
					}
					// Puts the trigger back at the local x cached by cacheReturnPosition.
					if ( slidingTrigger == true ) {
						triggerOffsetCalc = false;
						triggerPulledBack = false;
						float triggerX = triggerReturnPosition;
						UnityEngine.Vector3 triggerPosition = trigger.transform.localPosition;
						triggerPosition.x = triggerX;
						trigger.transform.localPosition = triggerPosition;
						slidingTrigger = false;
					}
					reloadOffsetCalc = false;
					// ReloadHold clears slidingBullets after about one real second.
					StartCoroutine ( ReloadHold () );
					spinPositionTouched = false;
					// Each round still marked ready goes back to its slot. For example, load3 sits
					// two spacings from reloadReturnPosition along x.
					if ( load1Ready == true ) {
						load1.transform.position = reloadReturnPosition;
					}
					if ( load2Ready == true ) {
						load2.transform.position = reloadReturnPosition - new UnityEngine.Vector3 ( distanceBetweenBullets, 0, 0 );
					}
					if ( load3Ready == true ) {
						load3.transform.position = reloadReturnPosition - new UnityEngine.Vector3 ( 2 * distanceBetweenBullets, 0, 0 );
					}
					if ( load4Ready == true ) {
						load4.transform.position = reloadReturnPosition - new UnityEngine.Vector3 ( 3 * distanceBetweenBullets, 0, 0 );
					}
					if ( load5Ready == true ) {
						load5.transform.position = reloadReturnPosition - new UnityEngine.Vector3 ( 4 * distanceBetweenBullets, 0, 0 );
					}
					if ( load6Ready == true ) {
						load6.transform.position = reloadReturnPosition - new UnityEngine.Vector3 ( 5 * distanceBetweenBullets, 0, 0 );
					}
				}
			} else {
				firstTouch = true;
			}
		}
		// While the button is held, a new SlideTouch coroutine starts every frame. The flags it
		// sets before its first yield stop overlapping copies from repeating a step.
		if ( Input.GetMouseButton ( 0 ) && firstTouch ) {
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
			if ( !isSettingsMenu ) {
				StartCoroutine ( SlideTouch () );
			}
		}
	}

	public virtual void  CheckBackToGunSelection () {
		// A tap on the gun-selection control resets timeScale and loads the Loading scene with the
		// gun-selection level stored in preferences.
		if ( GUIControlSelectGun.guiTexture.HitTest ( fingerPos ) ) {
			UnityEngine.Time.timeScale = 1;
			UnityEngine.PlayerPrefs.SetString ( "LoadLevel", "GunSelection3" );
			audio.PlayOneShot ( menuSound1 );
			UnityEngine.Application.LoadLevel ( "Loading" );
		}
	}

	public virtual void  CheckZoom () {
		// zooming blocks a second Zoom while one is animating. SetNavigate(false) is undone by the
		// release handling in Update.
		if ( GUIZoomButton.guiTexture.HitTest ( fingerPos ) && !zooming ) {
			StartCoroutine ( Zoom () );
			cameraControlScript.SetNavigate ( false );
		}
	}

	/// <summary>
	/// Three-way toggle on zoomedOut and zoomedIn. From zoomedOut it narrows back to the normal
	/// view; from zoomedIn it widens to normal, or to the wide view when silenced; from neither it
	/// zooms in. Each branch steps the field of view once per frame-wait and then snaps to an exact
	/// final value.
	/// </summary>
	public virtual System.Collections.IEnumerator  Zoom () {
		if ( zoomedOut ) {
			zooming = true;
			zoomedOut = false;
			cameraControlScript.zoomedOut = false;
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			if ( silenced ) {
				cameraControlScript.moveTouchPad.StartCoroutine ( cameraControlScript.moveTouchPad.FlashGUI () );
			}
			// Steps through 27.75, 26.75 and on down to 19.75, nine steps, then snaps to 18.25.
			// zoomedIn is not set here, so the result is the normal state.
			for ( float i = 27.75f; i > 19f; i -= 1 ) {
				mainCamera.fieldOfView = i;
				cameraTransform.position = UnityEngine.Vector3.Lerp(cameraTransform.position, originalCameraPosition, UnityEngine.Time.deltaTime * 25 / slowMoFactor);
				yield return new UnityEngine.WaitForSeconds ( 0.016f * slowMoFactor );
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		} else if ( zoomedIn ) {
			if ( silenced ) {
				zooming = true;
				zoomedIn = false;
				zoomedOut = true;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.zoomedOut = true;
				cameraControlScript.moveTouchPad.StartCoroutine ( cameraControlScript.moveTouchPad.HideGUI () );
				GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
				// Goes from 9 to 26 in 18 steps, then 27.75, leaving the camera wide and zoomedOut
				// set.
				for ( float i = 9f; i < 27f; i += 1 ) {
					mainCamera.fieldOfView = i;
					cameraTransform.position = UnityEngine.Vector3.Lerp(cameraTransform.position, originalCameraPosition + new UnityEngine.Vector3 ( 0.23f, 0, 0 ), UnityEngine.Time.deltaTime * 25 / slowMoFactor);
					yield return new UnityEngine.WaitForSeconds ( 0.016f * slowMoFactor );
				}
				mainCamera.fieldOfView = 27.75f;
				zooming = false;
			} else {
				zooming = true;
				zoomedIn = false;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.moveTouchPad.StartCoroutine ( cameraControlScript.moveTouchPad.HideGUI () );
				GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
				// Goes from 9 to 17 in nine steps, then 18.25, and puts the reload collider back
				// at its saved spot.
				for ( float i = 9f; i < 18f; i += 1 ) {
					mainCamera.fieldOfView = i;
					yield return new UnityEngine.WaitForSeconds ( 0.016f * slowMoFactor );
				}
				mainCamera.fieldOfView = 18.25f;
				reloadControlCollider.transform.position = reloadColliderPosition;
				zooming = false;
			}
		} else {
			// Zooming in hides the tutorial first.
			if ( isTutorialOn ) {
				ToggleTutorialObjects ();
			}
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine ( cameraControlScript.moveTouchPad.FlashGUI () );
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
			// Steps through 18.2, 17.2 and on down to 10.2, nine steps, then snaps to 9.175. The
			// reload collider is raised 0.09 on y until the next zoom out.
			for ( float i = 18.2f; i > 10f; i -= 1 ) {
				mainCamera.fieldOfView = i;
				cameraTransform.position = UnityEngine.Vector3.Lerp(cameraTransform.position, originalCameraPosition + new UnityEngine.Vector3 ( -0.25f, 0.0263364f, viewDifferentOffset ), UnityEngine.Time.deltaTime * 25 / slowMoFactor);
				yield return new UnityEngine.WaitForSeconds ( 0.016f * slowMoFactor );
			}
			mainCamera.fieldOfView = 9.175f;
			reloadControlCollider.transform.position = reloadColliderPosition + new UnityEngine.Vector3 ( 0, 0.09f, 0 );
			zooming = false;
		}
	}

	/// <summary>
	/// Widens from the normal view to the zoomedOut view: 18.25 to 26.25 in nine steps, then 27.75,
	/// while easing the camera 0.23 along x. Its lerp rate is not divided by slowMoFactor.
	/// </summary>
	public virtual System.Collections.IEnumerator  SilencerZoom () {
		zooming = true;
		zoomedIn = false;
		zoomedOut = true;
		cameraControlScript.zoomedIn = false;
		cameraControlScript.zoomedOut = true;
		cameraControlScript.moveTouchPad.StartCoroutine ( cameraControlScript.moveTouchPad.HideGUI () );
		for ( float i = 18.25f; i < 27f; i += 1 ) {
			mainCamera.fieldOfView = i;
			cameraTransform.position = UnityEngine.Vector3.Lerp(cameraTransform.position, originalCameraPosition + new UnityEngine.Vector3 ( 0.23f, 0, 0 ), UnityEngine.Time.deltaTime * 25);
			yield return new UnityEngine.WaitForSeconds ( 0.016f * slowMoFactor );
		}
		mainCamera.fieldOfView = 27.75f;
		zooming = false;
	}

	public virtual void  CheckSlowMo () {
		if ( slowMoGUI.guiTexture.HitTest ( fingerPos ) ) {
			SlowMo ();
			cameraControlScript.SetNavigate ( false );
		}
	}

	/// <summary>
	/// Toggles slow motion. timeScale and slowMoFactor change together so scaled waits keep their
	/// real-time length. Audio pitch drops to 0.75, and the camera control and muzzle flash get the
	/// new state. Turning it off restores 1 and sets animationFrameTime to 0.02.
	/// </summary>
	public virtual void  SlowMo () {
		if ( isSlowMo ) {
			audio.PlayOneShot ( menuSound1 );
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.guiTexture.texture = fastMo2DTexture;
			audio.pitch = 1;
			UnityEngine.Time.timeScale = 1;
			slowMoFactor = 1;
			cameraControlScript.speed = 1;
			animationFrameTime = 0.02f;
		} else {
			audio.PlayOneShot ( menuSound2 );
			isSlowMo = true;
			newMuzzleAnimationScript.isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			slowMoGUI.guiTexture.texture = slowMo2DTexture;
			UnityEngine.Time.timeScale = 0.25f;
			slowMoFactor = 0.25f;
			audio.pitch = 0.75f;
			cameraControlScript.speed = 2;
			animationFrameTime = 0.008f;
		}
	}
	
	public virtual void  CheckLimitedAmmo () {
		if ( unlimitedAmmoGUI.guiTexture.HitTest ( fingerPos ) ) {
			LimitAmmo ();
			cameraControlScript.SetNavigate ( false );
		}
	}

	/// <summary>
	/// Toggles unlimitedAmmo and its button texture. The setting is not saved to preferences.
	/// </summary>
	public virtual void  LimitAmmo () {
		if ( unlimitedAmmo ) {
			audio.PlayOneShot ( menuSound1 );
			unlimitedAmmo = false;
			unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture;
		} else {
			audio.PlayOneShot ( menuSound2 );
			unlimitedAmmo = true;
			unlimitedAmmoGUI.guiTexture.texture = unlimitedAmmoTexture;
		}
	}

	public virtual void  CheckThumbstick () {
		if ( thumbstickControlGUI.guiTexture.HitTest ( fingerPos ) ) {
			SetThumbstick ();
			cameraControlScript.SetNavigate ( false );
		}
	}

	/// <summary>
	/// Flips the thumbstick direction and saves it as 1 or -1 in preferences, so Start restores it
	/// next time.
	/// </summary>
	public virtual void  SetThumbstick () {
		if ( regularThumbstick ) {
			audio.PlayOneShot ( menuSound1 );
			regularThumbstick = false;
			UnityEngine.PlayerPrefs.SetFloat ( "thumbstickDirection", -1f );
			cameraControlScript.thumbstickDirection = -1f;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		} else {
			audio.PlayOneShot ( menuSound2 );
			regularThumbstick = true;
			UnityEngine.PlayerPrefs.SetFloat ( "thumbstickDirection", 1f );
			cameraControlScript.thumbstickDirection = 1f;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
		}
	}

	public virtual void  CheckAccessories () {
	}

	/// <summary>
	/// Swaps the settings overlay for the accessories panel. From then on Update handles taps
	/// through its accessories branch.
	/// </summary>
	public virtual void  ChooseAccessories () {
		isAccessoriesMenu = true;
		audio.PlayOneShot ( menuSound2 );
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		accessoriesMenuGUI.guiTexture.enabled = true;
		silencerAttachedGUI.guiTexture.enabled = true;
	}

	/// <summary>
	/// Eases the camera toward originalCameraPosition over 31 frame-waits.
	/// </summary>
	public virtual System.Collections.IEnumerator  ReturnCamera () {
		for ( int i = 1; i < 32; i++ ) {
			cameraTransform.position = UnityEngine.Vector3.Lerp(cameraTransform.position, originalCameraPosition, UnityEngine.Time.deltaTime * 25);
			yield return new UnityEngine.WaitForSeconds ( 0.016f * slowMoFactor );
		}
	}

	public virtual void  CheckOtherSide () {
		if ( otherSideGUI.guiTexture.HitTest ( fingerPos ) && !movingToOtherSide ) {
			StartCoroutine ( ToggleOtherSide () );
		}
	}

	/// <summary>
	/// Swings the view to the other side of the gun and back. The camera first pulls out with
	/// offsets 1.62 and 0.175. After 0.25 scaled seconds the model, smoke emitter, unload parent
	/// and camera yaw are swapped while the view is away, and then the final offset is set.
	/// movingToOtherSide stays true for the whole move, blocking a second toggle and all drags.
	/// </summary>
	public virtual System.Collections.IEnumerator  ToggleOtherSide () {
		movingToOtherSide = true;
		if ( viewNormal ) {
			viewNormal = false;
			viewDifferentOffset = 1.62f;
			viewHeightJumpOffset = 0.175f;
			yield return new UnityEngine.WaitForSeconds ( 0.25f * slowMoFactor );
			gunBack.renderer.enabled = true;
			gunBody.renderer.enabled = false;
			chamberSmoke.gameObject.active = false;
			chamberSmokeOS.gameObject.active = true;
			if ( isTutorialOn ) {
				TutorialStep ( tutorialStep );
			}
			// Shifts the unload parent 0.7 along local z for the reverse view; the other branch
			// sets it back to zero.
			unloadParent.transform.localPosition = new UnityEngine.Vector3 ( 0, 0, 0.7f );
			int camY = 180;
			Vector3 camRot = mainCamera.transform.localEulerAngles;
			camRot.y = camY;
			mainCamera.transform.localEulerAngles = camRot;
			viewDifferentOffset = 3.4f;
			viewHeightJumpOffset = 0;
			// This last 0.2 s wait is not scaled by slowMoFactor.
			yield return new UnityEngine.WaitForSeconds ( 0.2f );
			movingToOtherSide = false;
		} else {
			viewNormal = true;
			viewDifferentOffset = 1.62f;
			viewHeightJumpOffset = 0.175f;
			yield return new UnityEngine.WaitForSeconds ( 0.25f * slowMoFactor );
			gunBack.renderer.enabled = false;
			chamberSmoke.gameObject.active = true;
			chamberSmokeOS.gameObject.active = false;
			gunBody.renderer.enabled = true;
			if ( isTutorialOn ) {
				TutorialStep ( tutorialStep );
			}
			unloadParent.transform.localPosition = new UnityEngine.Vector3 ( 0, 0, 0 );
			int camY = 0;
			Vector3 camRot = mainCamera.transform.localEulerAngles;
			camRot.y = camY;
			mainCamera.transform.localEulerAngles = camRot;
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			yield return new UnityEngine.WaitForSeconds ( 0.2f );
			movingToOtherSide = false;
		}
	}

	public virtual void  CheckSettings () {
		// Only opens the menu; CheckCloseSettings and the menu key close it.
		if ( GUISettingsButton.guiTexture.HitTest ( fingerPos ) && !isSettingsMenu && !isBusy ) {
			StartCoroutine ( ToggleSettings () );
		}
	}

	/// <summary>
	/// StartCoroutine runs this up to its yield at once, so later checks in the same Update see
	/// isBusy and skip firing. isBusy clears on the next frame.
	/// </summary>
	public virtual System.Collections.IEnumerator  ToggleSettings () {
		isBusy = true;
		if ( isSettingsMenu ) {
			audio.PlayOneShot ( menuSound1 );
			isSettingsMenu = false;
			GUISettingsButton.guiTexture.texture = settingsButtonInactiveGUI;
			settingsMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = false;
			unlimitedAmmoGUI.guiTexture.enabled = false;
			thumbstickControlGUI.guiTexture.enabled = false;
			otherSideGUI.guiTexture.enabled = true;
			topMenuGUI.guiTexture.enabled = false;
		} else {
			audio.PlayOneShot ( menuSound2 );
			isSettingsMenu = true;
			isAccessoriesMenu = false;
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled = true;
			accessoriesMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;
			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;
			// Opening the menu also hides the tutorial.
			if ( isTutorialOn ) {
				ToggleTutorialObjects ();
			}
		}
		yield return null;
		isBusy = false;
	}

	public virtual void  CheckCloseSettings () {
		// Closes on a tap outside the settings panel that is not on the gun-selection control, or
		// on a tap on the close control.
		if ( ( !settingsMenuGUI.guiTexture.HitTest ( fingerPos ) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest ( fingerPos ) ) || GUIControlCloseMenu.guiTexture.HitTest ( fingerPos ) ) {
			StartCoroutine ( ToggleSettings () );
		}
	}

	public virtual void  CheckTutorial () {
		if ( GUITutorialButton.guiTexture.HitTest ( fingerPos ) ) {
			ToggleTutorialObjects ();
		}
	}

	/// <summary>
	/// Turning the tutorial on leaves slow motion and zoom, then shows the current step. Turning it
	/// off hides the text and arrow and fades out the hint graphics still showing.
	/// </summary>
	public virtual void  ToggleTutorialObjects () {
		if ( !isTutorialOn ) {
			if ( isSlowMo ) {
				SlowMo ();
			}
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.guiTexture.enabled = true;
			if ( !silenced ) {
				if ( zoomedIn ) {
					StartCoroutine ( Zoom () );
				}
			} else {
				if ( zoomedIn ) {
					StartCoroutine ( Zoom () );
				}
			}
			TutorialStep ( tutorialStep );
		} else {
			isTutorialOn = false;
			tutorialText.guiTexture.enabled = false;
			TutorialArrow.guiTexture.enabled = false;
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
			if ( TutorialTrigger.guiTexture.enabled ) {
				StartCoroutine ( FadeOut ( TutorialTrigger ) );
			}
			if ( TutorialChamber.guiTexture.enabled ) {
				StartCoroutine ( FadeOut ( TutorialChamber ) );
			}
			if ( TutorialHammer.guiTexture.enabled ) {
				StartCoroutine ( FadeOut ( TutorialHammer ) );
			}
			if ( TutorialArrow.guiTexture.enabled ) {
				StartCoroutine ( FadeOut ( TutorialArrow ) );
			}
		}
	}

	/// <summary>
	/// Eases the arrow's x toward arrowDestination at deltaTime × 4 / slowMoFactor per step. It
	/// stops when the step is no longer 4 or the tutorial is turned off.
	/// </summary>
	public virtual System.Collections.IEnumerator  AnimateArrow () {
		TutorialArrow.guiTexture.enabled = true;
		UnityEngine.Transform arrowTransform = null;

		arrowTransform = TutorialArrow.transform;
		arrowAnimating = true;
		while ( tutorialStep == 4 && isTutorialOn ) {
			float newX = UnityEngine.Mathf.Lerp ( arrowTransform.position.x, arrowDestination, UnityEngine.Time.deltaTime * 4 / slowMoFactor );
			UnityEngine.Vector3 tempPos = arrowTransform.position;
			tempPos.x = newX;
			arrowTransform.position = tempPos;
			yield return new UnityEngine.WaitForSeconds ( 0.016f );
		}
		arrowAnimating = false;
	}

	public virtual void  CheckFireButton () {
		if ( GUIFireButton.guiTexture.HitTest ( fingerPos ) ) {
			if ( !isBusy && !isFiring) {
				FireFromButton ();
				cameraControlScript.SetNavigate ( false );
			}
			// The button shows its active texture on any press, even when firing is blocked;
			// Update restores the inactive texture on release.
			GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
		}
	}

	public virtual void  FireFromButton () {
		// && binds tighter than ||. The gun fires when not busy and either loaded, cocked, primed
		// and not already firing, or unlimited ammo is on.
		if ( !isBusy && !isFiring && isChambered && isHammered && isFrizzened || !isBusy && unlimitedAmmo ) {
			StartCoroutine ( FireGun () );
		} else {
			// Otherwise a cocked hammer drops with an empty click. If the frizzen was also open,
			// the pan flashes with sparks and smoke but no shot follows.
			if ( isHammered && !isFrizzened ) {
				gunBody.animation.Play ( "HammerForward" );
				isHammered = false;
				audio.PlayOneShot ( emptyClick );
			}
			if ( isHammered && isFrizzened ) {
				gunBody.animation.Play ( "HammerForward" );
				isHammered = false;
				isFrizzened = false;
				audio.PlayOneShot ( emptyClick );
				smallChamberSpark.Emit ( 10 );
				smallChamberSparkOS.Emit ( 10 );
				smallChamberSmoke.Emit ( 1 );
				smallChamberSmokeOS.Emit ( 1 );
			}
		}
	}

	/// <summary>
	/// Multi-shot reload from the reload-all control, allowed when ammo is 5 or less. It tilts the
	/// gun and brings in the flask. For each empty slot it moves the flask in and out, loads a
	/// round, adds one to ammo and starts AnimateShell for that round. reloading and isBusy are
	/// held throughout and cleared after the gun tilts back.
	/// </summary>
	public virtual System.Collections.IEnumerator  CheckReloadAll () {
		if ( reloadAll.guiTexture.HitTest ( fingerPos ) && ammo <= 5 && !reloading && !isBusy ) {
			reloading = true;
			isBusy = true;
			ReloadAllGUI.guiTexture.guiTexture.enabled = false;
			if ( ammo == 0 ) {
				TutorialStep ( 3 );
			} else {
				TutorialStep ( 1 );
			}
			if ( ammo > 0 ) {
				chambered = true;
			}
			gunBody.animation.Play ( "Tilt" );
			yield return new UnityEngine.WaitForSeconds ( 0.4f );
			flask.animation.Play ( "ShortFlaskEnter" );
			yield return new UnityEngine.WaitForSeconds ( 0.7f );
			// Counts empty slots. For example, with position4 to position6 false this adds 3, and
			// three rounds are loaded.
			if ( !position1 ) {
				reloadCounter += 1;
			}
			if ( !position2 ) {
				reloadCounter += 1;
			}
			if ( !position3 ) {
				reloadCounter += 1;
			}
			if ( !position4 ) {
				reloadCounter += 1;
			}
			if ( !position5 ) {
				reloadCounter += 1;
			}
			if ( !position6 ) {
				reloadCounter += 1;
			}
			for ( float i = 0; i < reloadCounter; i++ ) {
				// Outside slow motion the flask moves run at timeScale 0.8, and timeScale goes
				// back to 1 for the load.
				if ( !isSlowMo ) {
					UnityEngine.Time.timeScale = 0.8f;
				}
				flask.animation.Rewind ( "ShortFlaskIn" );
				flask.animation.Play ( "ShortFlaskIn" );
				yield return new UnityEngine.WaitForSeconds ( 0.35f );
				flask.animation.Rewind ( "ShortFlaskOut" );
				flask.animation.Play ( "ShortFlaskOut" );
				yield return new UnityEngine.WaitForSeconds ( 0.5f );
				if ( !isSlowMo ) {
					UnityEngine.Time.timeScale = 1;
				}
				gunBody.animation.Rewind ( "LoadBullet" );
				gunBody.animation.Play ( "LoadBullet" );
				yield return new UnityEngine.WaitForSeconds ( 0.25f );
				ammo += 1;
				// The new ammo value picks the round. For example, going from 2 to 3 animates
				// load3 and sets powderLoaded3.
				switch ( ammo ) {
				case 1:
					StartCoroutine ( AnimateShell ( load1, 1 ) );
					powderLoaded1 = true;
					break;
				case 2:
					StartCoroutine ( AnimateShell ( load2, 2 ) );
					powderLoaded2 = true;
					break;
				case 3:
					StartCoroutine ( AnimateShell ( load3, 3 ) );
					powderLoaded3 = true;
					break;
				case 4:
					StartCoroutine ( AnimateShell ( load4, 4 ) );
					powderLoaded4 = true;
					break;
				case 5:
					StartCoroutine ( AnimateShell ( load5, 5 ) );
					powderLoaded5 = true;
					break;
				case 6:
					StartCoroutine ( AnimateShell ( load6, 6 ) );
					powderLoaded6 = true;
					break;
				}
				yield return new UnityEngine.WaitForSeconds ( 0.55f );
				yield return new UnityEngine.WaitForSeconds ( 0.2f );
			}
			// Briefly slows time to 0.65 for the flask's exit, outside slow motion.
			if ( !isSlowMo ) {
				UnityEngine.Time.timeScale = 0.65f;
			}
			yield return new UnityEngine.WaitForSeconds ( 0.35f );
			flask.animation.Play ( "ShortFlaskExit" );
			
			if ( !isSlowMo ) {
				UnityEngine.Time.timeScale = 1;
			}
			gunBody.animation.Play ( "RevertTilt" );
			isBusy = false;
			reloading = false;
		}
	}

	public virtual void  CheckReloadButton () {
		// A tap on the clip indicator starts a single-shot reload when the gun is upright and
		// unloaded, or ends one when it is tilted and loaded. isReloading blocks both during the
		// flask and rod steps.
		if ( clipIndicator.guiTexture.HitTest ( fingerPos ) && !isReloading ) {
			if ( !isTilted && !isTilting && !isChambered ) {
				StartCoroutine ( StartReload () );
			}
			if ( isTilted && !isTilting && isChambered ) {
				StartCoroutine ( FinishReload () );
			}
		}
	}

	/// <summary>
	/// Leaves the reload pose. It puts the rod back if it is still out, removes any flask, tilts
	/// the gun back and re-enables the other colliders. isTilting is held for the whole sequence,
	/// at least 0.6 s.
	/// </summary>
	public virtual System.Collections.IEnumerator  FinishReload () {
		isTilting = true;
		audio.PlayOneShot ( menuSound1 );
		if ( !isSlowMo ) {
			UnityEngine.Time.timeScale = 1;
		}
		isTilted = false;
		isReloading = false;
		if ( isChambered ) {
			TutorialStep ( 1 );
		} else {
			TutorialStep ( 3 );
		}
		if ( isSlideable ) {
			gunBody.animation.Play ( "RodSlideIn" );
			isSlideable = false;
			yield return new UnityEngine.WaitForSeconds ( 0.5f );
		}
		if ( flaskOnScreen ) {
			flask.animation.Play ( "FlaskDisappear" );
		}
		yield return new UnityEngine.WaitForSeconds ( 0.05f );
		gunBody.animation.Play ( "ReloadDeTilt" );
		flaskOnScreen = false;
		otherColliders.SetActiveRecursively ( true );
		yield return new UnityEngine.WaitForSeconds ( 0.55f );
		isTilting = false;
	}

	/// <summary>
	/// Tilts the gun into the reload pose and shows the flask.
	/// </summary>
	public virtual System.Collections.IEnumerator  StartReload () {
		isTilting = true;
		audio.PlayOneShot ( menuSound2 );
		isReloading = true;
		isTilted = true;
		TutorialStep ( 4 );
		gunBody.animation.Play ( "ReloadTilt" );
		yield return new UnityEngine.WaitForSeconds ( 0.15f );
		flask.animation.Play ( "FlaskAppear" );
		flaskOnScreen = true;
		// Parenting the drag colliders to their meshes makes them follow the flask and rod as
		// those move.
		flaskControl.transform.parent = flask.transform;
		slideControl.transform.parent = rod.transform;
		// The rod control stays off until the flask is loaded. The other colliders are disabled so
		// raycasts reach only the reload controls.
		slideControl.gameObject.active = false;
		otherColliders.SetActiveRecursively ( false );
		yield return new UnityEngine.WaitForSeconds ( 0.55f );
		isTilting = false;
	}

	/// <summary>
	/// Waits briefly in the reverse view only; it changes no state.
	/// </summary>
	public virtual System.Collections.IEnumerator  HideChamber () {
		if ( !viewNormal ) {
			yield return new UnityEngine.WaitForSeconds ( 0.05f );
		}
	}

	public virtual System.Collections.IEnumerator  ShowChamber () {
		if ( !viewNormal ) {
			yield return new UnityEngine.WaitForSeconds ( 0.2f * slowMoFactor );
		}
	}

	/// <summary>
	/// Sets ammo to 7 and shows the full indicator. The animation variant depends on topLock.
	/// </summary>
	public virtual void  Bump () {
		ammo = 7;
		audio.PlayOneShot ( reload3 );
		clipIndicator.guiTexture.texture = ammo6;
		if ( !topLock ) {
			gunBody.animation.Rewind ( "Bump" );
			gunBody.animation.Play ( "Bump" );
		} else {
			gunBody.animation.Rewind ( "BumpToplock" );
			gunBody.animation.Play ( "BumpToplock" );
		}
	}

	/// <summary>
	/// Raycasts up to 5 units from the press point. A hit on the trigger control fires or drops the
	/// hammer by the same rules as FireFromButton, written as a single else-if chain.
	/// </summary>
	public virtual void  CheckColliders () {
		if ( !isFiring ) {
			UnityEngine.Ray ray = UnityEngine.Camera.main.ScreenPointToRay ( Input.mousePosition );
			UnityEngine.RaycastHit hit = new UnityEngine.RaycastHit ();
			if ( UnityEngine.Physics.Raycast ( ray, out hit, 5 ) ) {
				if ( hit.collider.name == "TriggerControl" && !isBusy ) {
					if ( !isBusy && !isFiring && isChambered && isHammered && isFrizzened || !isBusy && unlimitedAmmo ) {
						StartCoroutine ( FireGun () );
					} else if ( isHammered && !isFrizzened ) {
						gunBody.animation.Play ( "HammerForward" );
						isHammered = false;
						audio.PlayOneShot ( emptyClick );
					} else if ( isHammered && isFrizzened ) {
						gunBody.animation.Play ( "HammerForward" );
						isHammered = false;
						isFrizzened = false;
						audio.PlayOneShot ( emptyClick );
						smallChamberSpark.Emit ( 10 );
						smallChamberSparkOS.Emit ( 10 );
						smallChamberSmoke.Emit ( 1 );
						smallChamberSmokeOS.Emit ( 1 );
					}
				}
			}
		}
	}

	/// <summary>
	/// Shot sequence: sparks at once, pan smoke after 0.1 s, muzzle flash and report at 0.35 s, and
	/// the gun stays busy until 0.95 s. Clearing isChambered, isHammered and isFrizzened means the
	/// next normal shot needs a reload and both cocking steps again.
	/// </summary>
	public virtual System.Collections.IEnumerator  FireGun () {
		isBusy = true;
		TutorialStep ( 3 );
		gunBody.animation.Rewind ( "Fire" );
		gunBody.animation.Play ( "Fire" );
		audio.PlayOneShot ( flintlockSpark );
		yield return new UnityEngine.WaitForSeconds ( 0.1f );
		chamberSmoke.Emit ( 5 );
		chamberSmokeOS.Emit ( 5 );
		smallChamberSpark.Emit ( 15 );
		smallChamberSparkOS.Emit ( 15 );
		yield return new UnityEngine.WaitForSeconds ( 0.25f );
		Flash ();
		isReloadable = true;
		isChambered = false;
		isHammered = false;
		isFrizzened = false;
		yield return new UnityEngine.WaitForSeconds ( 0.6f );
		isBusy = false;
	}

	public virtual void  EjectShell () {
	}

	/// <summary>
	/// Plays an 8 × 8 sprite sheet, with column offset 0.125 × i and row offset -0.0625 × j. The
	/// first pass steps 1 + fast columns: fast 1 shows columns 0, 2, 4 and 6 for 32 frames, while
	/// fast 0 shows all 64. The second pass always shows every other column.
	/// </summary>
	public virtual System.Collections.IEnumerator  ShellSpin ( UnityEngine.GameObject shell, int fast ) {
		yield return new UnityEngine.WaitForSeconds ( 0.02f );
		for ( float j = 0; j < 8; j++ ) {
			for ( float i = 0; i < 8; ) {
				shell.renderer.material.SetTextureOffset ( "_MainTex", new UnityEngine.Vector2 ( 0.125f * i, j * -0.0625f ) );
				yield return new UnityEngine.WaitForSeconds ( animationFrameTime );
				i = i + 1 + fast;
			}
		}
		for ( float j = 0; j < 8; j++ ) {
			for ( float i = 0; i < 8; ) {
				shell.renderer.material.SetTextureOffset ( "_MainTex", new UnityEngine.Vector2 ( 0.125f * i, j * -0.0625f ) );
				yield return new UnityEngine.WaitForSeconds ( animationFrameTime );
				i += 2;
			}
		}
	}

	public virtual void  UpdateClip () {
		switch ( ammo ) {
		case 0:
			clipIndicator.guiTexture.texture = ammo0;
			break;
		case 1:
			clipIndicator.guiTexture.texture = ammo1;
			// Unlimited ammo refills at one round: ammo becomes 7 and every slot is marked full,
			// while the indicator still shows one.
			if ( unlimitedAmmo ) {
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
	/// An unsilenced shot enables the muzzle flash and restarts its animation at frame 0. A
	/// silenced shot only plays the quieter sound.
	/// </summary>
	public virtual void  Flash () {
		if ( !silenced ) {
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			audio.PlayOneShot ( gunShot );
		} else {
			audio.PlayOneShot ( silencedGunShot );
		}
	}

	public virtual void  EjectBullet () {
	}

	/// <summary>
	/// Walks the frames the same way as ShellSpin, but 0.5 is added to the row offset, so it reads
	/// the other half of the sheet.
	/// </summary>
	public virtual System.Collections.IEnumerator  BulletSpin ( UnityEngine.GameObject bullet, int fast ) {
		yield return new UnityEngine.WaitForSeconds ( 0.02f );
		for ( float j = 0; j < 8; j++ ) {
			for ( float i = 0; i < 8; ) {
				bullet.renderer.material.SetTextureOffset ( "_MainTex", new UnityEngine.Vector2 ( 0.125f * i, 0.5f + j * -0.0625f ) );
				yield return new UnityEngine.WaitForSeconds ( animationFrameTime );
				i = i + 1 + fast;
			}
		}
		for ( float j = 0; j < 8; j++ ) {
			for ( float i = 0; i < 8; ) {
				bullet.renderer.material.SetTextureOffset ( "_MainTex", new UnityEngine.Vector2 ( 0.125f * i, 0.5f + j * -0.0625f ) );
				yield return new UnityEngine.WaitForSeconds ( animationFrameTime );
				i += 2;
			}
		}
	}

	/// <summary>
	/// isFiring lasts 0.5 s and slideHold lasts 0.7 s, both scaled by timeScale.
	/// </summary>
	public virtual System.Collections.IEnumerator  TriggerHold () {
		isFiring = true;
		slideHold = true;
		yield return new UnityEngine.WaitForSeconds ( 0.5f );
		isFiring = false;
		yield return new UnityEngine.WaitForSeconds ( 0.2f );
		slideHold = false;
	}

	public virtual void  CheckSlide () {}

	public virtual void  SetFilteredTexture ( UnityEngine.Texture2D newTexture ) {}

	/// <summary>
	/// Handles drags on the 3D controls by raycasting the finger up to 5 units on each held frame.
	/// The flask drag moves the flask until it enters the drop zone, which starts the load. The rod
	/// drag then moves the rod until it enters its box, which sets isChambered and finishes the
	/// reload. Hammer drags cock, prime and lower the lock.
	/// </summary>
	public virtual System.Collections.IEnumerator  SlideTouch () {
		UnityEngine.Ray ray = UnityEngine.Camera.main.ScreenPointToRay ( Input.mousePosition );
		UnityEngine.RaycastHit hit = new UnityEngine.RaycastHit ();
		if ( UnityEngine.Physics.Raycast ( ray, out hit, 5 ) ) {
			if ( hit.collider.name == "FlaskControl" && !movingToOtherSide && isReloading ) {
				if ( !flaskTouched ) {
					flaskTouched = true;
					flaskTouchedOnce = true;
					// The first hit point of a touch is the origin that all later offsets are
					// measured from.
					flaskControlOriginalPosition = hit.point.y;
					flaskControlOriginalPositionX = hit.point.x;
				}
				float flaskControlCurrentPosition = hit.point.y;
				flaskControlCurrentPositionX = hit.point.x;
				// Finger movement is magnified tenfold and x is mirrored. For example, moving 0.02
				// up and 0.01 right puts the flask 0.2 above and 0.1 left of its rest position.
				float flaskControlOffset = ( flaskControlCurrentPosition - flaskControlOriginalPosition ) * 10;
				float flaskControlOffsetX = ( flaskControlCurrentPositionX - flaskControlOriginalPositionX ) * -10;
				flaskControl.size = new UnityEngine.Vector3 ( 0.3f, 0.3f, 0.05f );
				if ( flaskOnScreen ) {
					flaskTransform.localPosition = flaskReturnPosition + new UnityEngine.Vector3 ( flaskControlOffsetX, flaskControlOffset, 0 );
					UnityEngine.Vector3 flaskPosition = flaskTransform.localPosition;
					// The drop zone is x between -3.412 and -2.65 and y between -0.719 and 0.0878,
					// in local space. isSlideable is set before the first yield, so later
					// coroutine copies skip this block.
					if ( flaskPosition.x > -3.412f && flaskPosition.x < -2.65f && flaskPosition.y < 0.0878f && flaskPosition.y > -0.719f && !isSlideable ) {
						isSlideable = true;
						flask.animation.Play ( "FlaskLoad" );
						yield return new UnityEngine.WaitForSeconds ( 0.2f );
						if ( !isSlowMo ) {
							UnityEngine.Time.timeScale = 0.7f;
						}
						gunBody.animation.Play ( "LoadBullet" );
						TutorialStep ( 5 );
						yield return new UnityEngine.WaitForSeconds ( 0.5f );
						// The rod control turns on only now, so the rod can be dragged once powder
						// is in.
						slideControl.gameObject.active = true;
						flaskOnScreen = false;
						flaskNeedsGuiding = false;
						flaskTouchedOnce = false;
						slideOnScreen = true;
						isSlideable = true;
						
						yield return new UnityEngine.WaitForSeconds ( 0.5f );
						
						audio.PlayOneShot ( loadBullet );
						yield return new UnityEngine.WaitForSeconds ( 0.16f );
						audio.PlayOneShot ( rodSliding );
					}
				}
			}
			if ( hit.collider.name == "SlideControl" && !movingToOtherSide && isReloading ) {
				if ( !slideTouched ) {
					slideTouched = true;
					slideControlOriginalPosition = hit.point.y;
					slideControlOriginalPositionX = hit.point.x;
				}
				slideControlCurrentPosition = hit.point.y;
				float slideControlCurrentPositionX = hit.point.x;
				// Rod drags are magnified 15 times, with x mirrored as for the flask.
				float slideControlOffset = ( slideControlCurrentPosition - slideControlOriginalPosition ) * 15;
				float slideControlOffsetX = ( slideControlCurrentPositionX - slideControlOriginalPositionX ) * -15;
				slideControl.size = new UnityEngine.Vector3 ( 0.3f, 0.3f, 0.05f );
				if ( slideOnScreen ) {
					slideTransform.localPosition = slideReturnPosition + new UnityEngine.Vector3 ( slideControlOffsetX, slideControlOffset, 0 );
					// Tilts the rod by its local x, so it rotates as it is pulled sideways.
					float tito = slideTransform.localPosition.x - slideRotVar;
					Vector3 tempVector = slideTransform.localEulerAngles;
					tempVector.z = tito;
					slideTransform.localEulerAngles = tempVector;
					UnityEngine.Vector3 slidePosition = slideTransform.localPosition;
					// The rod box is x between -8.421 and -7.709 and y between -1.041 and -0.55.
					// It only counts after the flask has set isSlideable.
					if ( slidePosition.x < -7.709f && slidePosition.x > -8.421f && slidePosition.y < -0.55f && slidePosition.y > -1.041f && isSlideable ) {
						gunBody.animation.Play ( "RodSlideIn" );
						isSlideable = false;
						yield return new UnityEngine.WaitForSeconds ( 0.2f );
						audio.PlayOneShot ( loadingRod );
						isChambered = true;
						isSlideable = false;
						yield return new UnityEngine.WaitForSeconds ( 1.3f );
						audio.PlayOneShot ( rodSliding );
						yield return new UnityEngine.WaitForSeconds ( 0.85f );
						// isReloading is cleared before FinishReload starts, so the clip indicator
						// works again afterward.
						isReloading = false;
						TutorialStep ( 1 );
						StartCoroutine ( FinishReload () );
					}
				}
			}
			if ( hit.collider.name == "HammerControl" && !movingToOtherSide && !isBusy ) {
				if ( !hammerTouched ) {
					hammerTouched = true;
					// hammerCalc is the x travel since the touch began. It is 0 at first contact,
					// so a touch alone counts as a pull back.
					hammerOffset = hit.point.x;
				}
				hammerCalc = hit.point.x - hammerOffset;
				// One step per touch: an uncocked hammer is cocked, or a cocked one has its
				// frizzen opened. hammerCanSlide then stays false until release, so opening the
				// frizzen takes a second touch.
				if ( hammerCalc < 0.1f && !isFrizzened && !slidingHammer ) {
					if ( !isHammered && hammerCanSlide ) {
						slidingHammer = true;
						hammerCanSlide = false;
						isHammered = true;
						gunBody.animation.Rewind ( "HammerBack" );
						gunBody.animation.Play ( "HammerBack" );
						audio.PlayOneShot ( pullBack );
						yield return new UnityEngine.WaitForSeconds ( 0.01f );
						slidingHammer = false;
					}
					if ( !isFrizzened && isHammered && hammerCanSlide ) {
						slidingHammer = true;
						hammerCanSlide = false;
						isFrizzened = true;
						gunBody.animation.Rewind ( "FrizzenBack" );
						gunBody.animation.Play ( "FrizzenBack" );
						audio.PlayOneShot ( pullBack );
						TutorialStep ( 2 );
						yield return new UnityEngine.WaitForSeconds ( 0.01f );
						slidingHammer = false;
					}
				}
				// Dragging more than 0.1 to the right lowers a cocked hammer, closing the frizzen
				// first if it is open. For example, a fully cocked lock with a 0.15 drag plays
				// FrizzenForward and then HammerForward.
				if ( hammerCalc > 0.1f && !slidingHammer && isHammered && hammerCanSlide ) {
					if ( isFrizzened ) {
						slidingHammer = true;
						hammerCanSlide = false;
						isFrizzened = false;
						gunBody.animation.Rewind ( "FrizzenForward" );
						gunBody.animation.Play ( "FrizzenForward" );
						yield return new UnityEngine.WaitForSeconds ( 0.1f );
					}
					slidingHammer = true;
					hammerCanSlide = false;
					isHammered = false;
					gunBody.animation.Rewind ( "HammerForward" );
					gunBody.animation.Play ( "HammerForward" );
					audio.PlayOneShot ( letGo );
					if ( isChambered ) {
						TutorialStep ( 1 );
					} else {
						TutorialStep ( 3 );
					}
					yield return new UnityEngine.WaitForSeconds ( 0.01f );
					slidingHammer = false;
				}
			}
		}
	}

	/// <summary>
	/// Brings a replacement flask after one falls off screen. The appear animation plays only when
	/// gotNewFlask is false, which the fall handling in Update ensures. flaskAcceleration is reset
	/// to 0 so the next fall starts slowly.
	/// </summary>
	public virtual System.Collections.IEnumerator  GetNewFlask () {
		yield return new UnityEngine.WaitForSeconds ( 0.15f );
		if ( !gotNewFlask ) {
			flask.animation.Play ( "FlaskAppear" );
		}
		flaskOnScreen = true;
		flaskNeedsGuiding = true;
		yield return new UnityEngine.WaitForSeconds ( 0.3f );
		flaskAcceleration = 0;
		gotNewFlask = true;
	}

	/// <summary>
	/// In slow motion this waits 1 × 0.25 × 2 = 0.5 game seconds, which at timeScale 0.25 is two
	/// real seconds; otherwise it waits one second.
	/// </summary>
	public virtual System.Collections.IEnumerator  ReloadHold () {
		if ( isSlowMo ) {
			yield return new UnityEngine.WaitForSeconds ( 1 * slowMoFactor * 2 );
		} else {
			yield return new UnityEngine.WaitForSeconds ( 1 );
		}
		slidingBullets = false;
	}

	/// <summary>
	/// Records the step and swaps the hint text. Hint graphics fade only while the tutorial is on,
	/// so with it off only the stored step and text change. Positions are screen fractions, with x
	/// mirrored for the reverse view.
	/// </summary>
	public virtual void  TutorialStep ( int newStep ) {
		tutorialStep = newStep;
		switch ( tutorialStep ) {
		case 1:
			tutorialText.guiTexture.texture = tutorialStep1;
			if ( viewNormal ) {
				TutorialHammer.transform.position = new UnityEngine.Vector3 ( 0.3573018f, 0.7344593f, 0 );
				TutorialHammer.guiTexture.texture = slideHammer;
			} else {
				TutorialHammer.transform.position = new UnityEngine.Vector3 ( 0.6300812f, 0.7344593f, 0 );
				TutorialHammer.guiTexture.texture = slideHammerReverse;
			}
			if ( isTutorialOn ) {
				if ( !TutorialHammer.guiTexture.enabled ) {
					StartCoroutine ( FadeIn ( TutorialHammer ) );
				}
				if ( TutorialChamber.guiTexture.enabled ) {
					StartCoroutine ( FadeOut ( TutorialChamber ) );
				}
				if ( TutorialTrigger.guiTexture.enabled ) {
					StartCoroutine ( FadeOut ( TutorialTrigger ) );
				}
			}
			break;
		case 2:
			tutorialText.guiTexture.texture = tutorialStep2;
			if ( viewNormal ) {
				TutorialTrigger.transform.position = new UnityEngine.Vector3 ( 0.3125505f, 0.5345237f, 0 );
			} else {
				TutorialTrigger.transform.position = new UnityEngine.Vector3 ( 0.6838316f, 0.5345237f, 0 );
			}
			if ( isTutorialOn ) {
				if ( TutorialHammer.guiTexture.enabled ) {
					StartCoroutine ( FadeOut ( TutorialHammer ) );
				}
				if ( TutorialArrow.guiTexture.enabled ) {
					StartCoroutine ( FadeOut ( TutorialArrow ) );
				}
				if ( TutorialChamber.guiTexture.enabled ) {
					StartCoroutine ( FadeOut ( TutorialChamber ) );
				}
				if ( !TutorialTrigger.guiTexture.enabled ) {
					StartCoroutine ( FadeIn ( TutorialTrigger ) );
				}
			}
			break;
		case 3:
			tutorialText.guiTexture.texture = tutorialStep3;
			if ( isTutorialOn ) {
				if ( TutorialHammer.guiTexture.enabled ) {
					StartCoroutine ( FadeOut ( TutorialHammer ) );
				}
				if ( TutorialTrigger.guiTexture.enabled ) {
					StartCoroutine ( FadeOut ( TutorialTrigger ) );
				}
				if ( !TutorialChamber.guiTexture.enabled ) {
					StartCoroutine ( FadeIn ( TutorialChamber ) );
				}
			}
			break;
		// Step 4 fades out the chamber hint but shows nothing new; AnimateArrow loops only while
		// the step is 4.
		case 4:
			tutorialText.guiTexture.texture = tutorialStep4;
			if ( isTutorialOn ) {
				if ( TutorialChamber.guiTexture.enabled ) {
					StartCoroutine ( FadeOut ( TutorialChamber ) );
				}
			}
			break;
		case 5:
			tutorialText.guiTexture.texture = tutorialStep5;
			if ( isTutorialOn ) {
				if ( TutorialChamber.guiTexture.enabled ) {
					StartCoroutine ( FadeOut ( TutorialChamber ) );
				}
				if ( TutorialHammer.guiTexture.enabled ) {
					StartCoroutine ( FadeOut ( TutorialHammer ) );
				}
				if ( TutorialTrigger.guiTexture.enabled ) {
					StartCoroutine ( FadeOut ( TutorialTrigger ) );
				}
			}
			break;
		case 6:
			tutorialText.guiTexture.texture = tutorialStep6;
			if ( isTutorialOn ) {
				if ( TutorialArrow.guiTexture.enabled ) {
					StartCoroutine ( FadeOut ( TutorialArrow ) );
				}
				if ( !TutorialChamber.guiTexture.enabled ) {
					StartCoroutine ( FadeIn ( TutorialChamber ) );
				}
				if ( TutorialHammer.guiTexture.enabled ) {
					StartCoroutine ( FadeOut ( TutorialHammer ) );
				}
				if ( TutorialTrigger.guiTexture.enabled ) {
					StartCoroutine ( FadeOut ( TutorialTrigger ) );
				}
			}
			break;
		}
	}

	/// <summary>
	/// Enables the hint at alpha 0 and raises alpha by 0.025 per frame up to 0.5, which takes about
	/// 20 frames.
	/// </summary>
	public virtual System.Collections.IEnumerator  FadeIn ( UnityEngine.GUITexture fadeIn ) {
		UnityEngine.Color startColor = fadeIn.color;
		startColor.a = 0;
		fadeIn.color = startColor;
		fadeIn.guiTexture.enabled = true;
		float i = 0;
		while ( i < 0.5f ) {
			UnityEngine.Color stepColor = fadeIn.color;
			stepColor.a = i;
			fadeIn.color = stepColor;
			yield return null;
			i += 0.025f;
		}
		UnityEngine.Color endColor = fadeIn.color;
		endColor.a = 0.5f;
		fadeIn.color = endColor;
	}

	/// <summary>
	/// Lowers alpha from 0.5 by 0.025 per frame, then disables the hint. Alpha is set back to 0.5
	/// afterward, so a plain enable later shows it at the usual strength.
	/// </summary>
	public virtual System.Collections.IEnumerator  FadeOut ( UnityEngine.GUITexture fadeOut ) {
		float i = 0.5f;
		while ( i > 0 ) {
			UnityEngine.Color stepColor = fadeOut.color;
			stepColor.a = i;
			fadeOut.color = stepColor;
			yield return null;
			i -= 0.025f;
		}
		fadeOut.guiTexture.enabled = false;
		UnityEngine.Color endColor = fadeOut.color;
		endColor.a = 0.5f;
		fadeOut.color = endColor;
	}

	/// <summary>
	/// Looks up the camera control and muzzle animation components, hides the flash and parents it
	/// to the gun body so it moves with the gun. Start reads cameraControlScript, so the field must
	/// be set before Start runs.
	/// </summary>
	public virtual void  Main () {
		cameraControlScript = mainCamera.GetComponent ( typeof ( NavyFlintlockCameraControl ) ) as NavyFlintlockCameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent ( typeof ( AnimatedTextureUV ) ) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
		newMuzzleFlash.transform.parent = gunBody.transform;
	}
}
