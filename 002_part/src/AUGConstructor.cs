/*
 * Drives an interactive rifle model on a touch screen: each frame Update reads the pointer, sends
 * a new press to the hit-test checks of the current screen (gameplay, settings or accessories),
 * and a held press to SlideTouch, which drags the slide or the magazine. The fire button, the
 * trigger collider and a shake detected in FixedUpdate all end in FireGun, which plays the fire
 * animation, starts EjectShell and calls Flash; the caller then moves a round from ammo into the
 * chamber and calls UpdateClip to sync the clip indicator. Shared flags such as chambered, isBusy,
 * isFiring, isSettingsMenu and the tutorialGroup/tutorialStep pair decide which actions may run,
 * and short coroutines clear them again after fixed delays. The tutorial overlay is redrawn
 * through TutorialStep whenever the gun's state changes.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class AUGConstructor : MonoBehaviour
{
	public GameObject gunBody;

	public GameObject gunBack;

	public GameObject slide;

	public GameObject slideOtherSide;

	public PackedContentManager packedContentManager;

	public GameObject chamber;

	public GameObject innerBarrel;

	public GameObject trigger;

	public GameObject magazineParent;

	public GameObject magazine;

	public GameObject bullets;

	public GameObject magazineBack;

	public GameObject magazineFrontOtherSide;

	public GameObject magazineBackOtherSide;

	public GameObject knife;

	public GameObject newMuzzleFlash;

	public GameObject triggerOtherSide;

	public GameObject triggerSafetyCollider;

	public GameObject magazineCollider;

	public BoxCollider magazineBoxCollider;

	public GameObject otherColliders;

	public GameObject slideColliderControl;

	public Material bushMaterial;

	public Material desertMaterial;

	public Material standardMaterial;

	/// <summary>
	/// Exactly one of the three skin flags is true at a time; ToggleSkins moves the true flag one
	/// place along the cycle.
	/// </summary>
	public bool bushSkinSet;

	public bool desertSkinSet;

	public bool standardSkinSet = true;

	public Camera mainCamera;

	/// <summary>
	/// Set by CheckSettings when the settings tab is tapped inside the accessories panel, so
	/// ToggleSettings reopens the settings panel instead of closing everything; ToggleSettings
	/// clears it again.
	/// </summary>
	public bool backToSettings;

	private Vector3 fingerPos;

	/// <summary>
	/// Stays false until the first pointer release. Before that, Update ignores presses, Escape and
	/// Menu, so the touch that opened the scene cannot trigger anything.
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

	public GUITexture skinAccessoriesGUI;

	public Texture2D standardSkinButton;

	public Texture2D bushSkinButton;

	public Texture2D desertSkinButton;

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

	public Texture2D onePointFiveTexture;

	public Texture2D ThreePointZeroTexture;

	public Texture2D BothScopesTexture;

	public GUITexture lowerAccessoriesGUI;

	public Texture2D attachedTexture;

	public Texture2D detachedTexture;

	public GUITexture upperAccessoriesGUI;

	public Texture2D ModelG36E;

	public Texture2D ModelG36KE;

	public Texture2D nothingTexture;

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
	/// Together with tutorialGroup this selects the hint shown: group 1 runs rifle steps 1 to 4 and
	/// group 2 runs grenade steps 1 to 4. Only TutorialStep writes the step value.
	/// </summary>
	public int tutorialStep = 1;

	public int tutorialGroup = 1;

	public bool isTutorialOn;

	public bool arrowAnimating;

	public bool arrow2Animating;

	/// <summary>
	/// Screen x coordinate that AnimateArrow eases the arrow toward; TutorialStep sets it together
	/// with the arrow's start position.
	/// </summary>
	public float arrowDestination;

	/// <summary>
	/// TutorialStep clears this at rifle step 3, so the next FireGun call fades out the trigger
	/// hint exactly once.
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
	/// Pixel coordinates of the last press; CheckTutorial556 tests them against a fixed screen
	/// rectangle.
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
	/// True while a finger that started on the fire button or the trigger collider is still down;
	/// each release clears it, which stops CheckAutoFire.
	/// </summary>
	public bool triggerHeldDown;

	/// <summary>
	/// True for 0.11 s after every release. While it is set, a new press does not copy
	/// triggerTapReference into currentTapReference. With both at 4, a release makes the reference
	/// 5; a re-press within 0.11 s leaves current at 4, so the pending ConstantFireTimer sees 5 ≠ 4
	/// and does not continue full-auto.
	/// </summary>
	public bool autoFireHold;

	public bool isSettingsMenu;

	public bool isAccessoriesMenu;

	public bool isSwiping;

	/// <summary>
	/// Set for a short window after a shot (0.2 s in mode 0, 0.08 s in mode 1). It blocks new
	/// button or shake shots, ejecting a chambered round on slide pull, collider checks and Reload.
	/// </summary>
	public bool isFiring;

	/// <summary>
	/// Set while ToggleSettings runs and while the old magazine's removal animation plays in
	/// Reload. It blocks firing and reopening settings.
	/// </summary>
	public bool isBusy;

	/// <summary>
	/// Set by SlideTouch while the slide is dragged; the next release resolves the pull (chambering
	/// and a sound) and clears it.
	/// </summary>
	public bool userSliding;

	public bool triggerSliding;

	/// <summary>
	/// True when a round sits in the chamber. Every firing path checks this flag and plays an empty
	/// click when it is false.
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

	public bool isSlowMo;

	/// <summary>
	/// Makes SlideTouch record the first hit x of a drag only once, so slide movement is measured
	/// from where the finger landed; every release clears it.
	/// </summary>
	public bool slideOffsetCalc;

	public bool GrenadeSlideOffsetCalc;

	public bool triggerOffsetCalc;

	/// <summary>
	/// Set once the slide has been pulled fully back during the current drag. The pull sound plays
	/// only once, and release chambers a round only when this is set.
	/// </summary>
	public bool hammerSoundHasTriggered;

	/// <summary>
	/// When set, a shake or a tap on the reload button calls Bump instead of firing or reloading,
	/// and with unlimited ammo a shot empties the chamber.
	/// </summary>
	public bool needsBump;

	/// <summary>
	/// Picks the BumpToplock animation instead of Bump; a slide release clears it.
	/// </summary>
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

	public bool sightsAttached = true;

	public bool shortVersion;

	public bool collinatorAttached = true;

	public bool stockIsFolded;

	public bool spareMagAttached;

	public bool spareMagUsed;

	public bool grenadeAttached = true;

	public bool grenadeBarrelIsOpen;

	public bool slideHandleIsCocked = true;

	public bool viewNormal = true;

	/// <summary>
	/// Z offset added to the camera's start position: 0 on the normal side, 3.4 on the reverse
	/// side, and 1.72 during the first half of a flip.
	/// </summary>
	public float viewDifferentOffset;

	/// <summary>
	/// Height added to the camera target only during the first half of a side flip (0.175), so the
	/// camera arcs over the gun.
	/// </summary>
	public float viewHeightJumpOffset;

	/// <summary>
	/// Rounds left in the magazine, 0 to 30. The chambered round is tracked separately by
	/// chambered.
	/// </summary>
	public int ammo = 30;

	public int zoomDirection;

	public int zoomPivot;

	/// <summary>
	/// Incremented on every release. A pending auto-fire timer continues only if this still equals
	/// currentTapReference, which is captured at the press.
	/// </summary>
	public int triggerTapReference;

	public int currentTapReference;

	/// <summary>
	/// 0 repeats fire while held, 1 fires once per press, and 2 refuses to fire. ToggleFireMode
	/// cycles these values.
	/// </summary>
	public int fireMode;

	public int grenadeFireMode;

	/// <summary>
	/// Slot 1 to 8 shared by EjectShell and EjectBullet to choose which prebuilt shell or bullet
	/// object to throw, so up to eight can be in flight at once.
	/// </summary>
	public int ejectShellReference = 1;

	public int ejectBulletReference = 1;

	/// <summary>
	/// Hit x at the start of a slide drag; SlideTouch subtracts it to get how far the finger has
	/// moved.
	/// </summary>
	public float slideOffset;

	/// <summary>
	/// Slide x that the current drag asks for. A value below 0 means the slide was pulled past its
	/// full travel.
	/// </summary>
	public float slideCalc;

	/// <summary>
	/// World x of the slide at rest, read once in cacheReturnPosition; the slide snaps back here on
	/// release.
	/// </summary>
	public float slideReturnPosition;

	public float GrenadeSlideOffset;

	public float GrenadeSlideCalc;

	public float GrenadeSlideReturnPosition;

	public float GrenadeSlideCurrentPosition;

	public float triggerOffset;

	public float triggerCalc;

	public float triggerReturnPosition;

	/// <summary>
	/// 1 normally and 0.25 in slow motion. WaitForSeconds counts scaled time, so multiplying a
	/// delay by it keeps real time constant: 0.016 × 0.25 = 0.004 scaled s, which is 0.016 real s
	/// at a timeScale of 0.25.
	/// </summary>
	public float slowMoFactor;

	public float inputAcceleration;

	/// <summary>
	/// Low-pass filtered accelerometer axes. FixedUpdate subtracts them from the raw reading to
	/// isolate sudden jolts.
	/// </summary>
	public float myAccelerometer1;

	public float myAccelerometer2;

	public float myAccelerometer3;

	/// <summary>
	/// Time of the last detected shake, used to ignore further shakes for 0.5 s.
	/// </summary>
	public float lastTime;

	public float topLockOffset;

	/// <summary>
	/// Delay between frames of the shell spin sprite; SlowMo sets it to 0.016 normally and 0.01 in
	/// slow motion.
	/// </summary>
	public float animationFrameTime;

	/// <summary>
	/// X offset added to the camera's target position in Update.
	/// </summary>
	public float grenadeFollowOffset;

	/// <summary>
	/// Lerp rate for the camera ease in Update; each frame covers deltaTime × smoothing of the
	/// remaining distance.
	/// </summary>
	public float smoothing = 25f;

	public Vector3 originalCameraPosition;

	public float barrelReturnPositionX;

	public float barrelOtherSideReturnPositionX;

	public float newMuzzleFlashReturnPositionX;

	public float slideLeverReturnPositionZ;

	/// <summary>
	/// True from the moment a drag grabs the magazine until release. While set, SlideTouch keeps
	/// moving the magazine even when the ray hits another collider.
	/// </summary>
	public bool ammoControlTouched;

	public float ammoControlOriginalPosition;

	public float ammoControlCurrentPosition;

	/// <summary>
	/// False after the magazine has been pulled out. A new magazine must be guided into the
	/// insertion window, or Reload must finish, before it becomes true again.
	/// </summary>
	public bool ammoAttached = true;

	public float ammoControlOffset;

	public float ammoControlAdjustedOffset;

	/// <summary>
	/// Local y of the seated magazine, read once in cacheReturnPosition; drag offsets are measured
	/// from it.
	/// </summary>
	public float ammoCrateReturnPosition;

	/// <summary>
	/// True while the removed old magazine is still falling in view. Once it passes y = -7,
	/// GetNewAmmo brings in a replacement.
	/// </summary>
	public bool ammoOnscreen = true;

	/// <summary>
	/// True while a replacement magazine waits to be dragged into the gun.
	/// </summary>
	public bool newAmmoOnScreen;

	public Transform ammoTransform;

	/// <summary>
	/// Extra fall per frame for a released magazine; it grows by 0.015 each frame to look like
	/// gravity and resets to 0 when a new magazine is fetched.
	/// </summary>
	public float ammoAcceleration;

	public bool ammoNeedsGuiding;

	/// <summary>
	/// Local start position of a replacement magazine; drag offsets are added to it.
	/// </summary>
	public Vector3 newAmmoReturnPosition;

	public float ammoControlOriginalPositionX;

	public float ammoControlCurrentPositionX;

	public float ammoControlOffsetX;

	/// <summary>
	/// Set when a replacement magazine is first grabbed. Only then does a release let it fall, so
	/// an untouched one waits in place.
	/// </summary>
	public bool newAmmoTouchedOnce;

	public bool gettingAmmo;

	public AUGCameraControl cameraControlScript;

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

	/// <summary>
	/// Pool of sources for gunshots. Flash restarts one source and moves to the next, so rapid
	/// shots overlap instead of cutting each other off.
	/// </summary>
	public AudioSource[] soundMaker;

	public AudioSource[] shellSoundMaker;

	/// <summary>
	/// Index of the next source in soundMaker; it wraps to 0 at the array length.
	/// </summary>
	private int soundEmitter;

	private int shellSoundEmitter;

	/// <summary>
	/// Uses the Flurry Android plugin: on pause it sets a 120000 ms (two minute) continue window
	/// and ends the session; on resume it starts a session again.
	/// </summary>
	public virtual void OnApplicationPause(bool paused)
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
	/// Sets the scene's start state: a full 30-round magazine with nothing chambered, normal time,
	/// menus hidden, and the thumbstick direction restored from PlayerPrefs.
	/// </summary>
	public virtual void Start()
	{
		FlurryAndroid.onPageView();
		FlurryAndroid.logEvent("Launched Gun - AUGSteyr", false);
		Screen.orientation = ScreenOrientation.Landscape;
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.texture = fastMo2DTexture;
		ammo = 30;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// ClampForever holds the last frame of a finished gun animation; SlideTouch changes this
		// to Once as soon as a drag begins.
		gunBody.animation.wrapMode = WrapMode.ClampForever;
		// Rest positions are read after a short delay in a coroutine instead of here.
		StartCoroutine_Auto(cacheReturnPosition());
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		// GetFloat returns 0 for a missing key, so on a first launch the else branch applies and
		// the thumbstick is regular.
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
		Time.timeScale = 1f;
		slowMoFactor = 1f;
		// Parents the magazine rig to the gun body so it follows gun animations such as Fire and
		// Bump.
		magazineParent.transform.parent = gunBody.transform;
	}

	/// <summary>
	/// Waits 0.2 s before reading rest positions for the slide, muzzle flash and magazine. Code
	/// that snaps parts back relies on these values, and until this runs ammoTransform is unset.
	/// </summary>
	public virtual IEnumerator cacheReturnPosition()
	{
		yield return new WaitForSeconds(0.2f);
		slideReturnPosition = slide.transform.position.x;
		newMuzzleFlashReturnPositionX = newMuzzleFlash.transform.localPosition.x;
		slideLeverReturnPositionZ = slide.transform.localPosition.z;
		ammoTransform = magazine.transform;
		// Parents the magazine collider under the magazine so the grab target moves with it while
		// dragged.
		magazineCollider.transform.parent = ammoTransform;
		ammoCrateReturnPosition = ammoTransform.localPosition.y;
		newAmmoReturnPosition = new Vector3(-3.5f, -2.05f, -0.08f);
	}

	/// <summary>
	/// Shake-to-fire. Each axis is low-pass filtered with weight 0.1, and the raw-minus-filtered
	/// difference is treated as a jolt. From rest at 0, a sudden x reading of 3 gives a filter
	/// value of 0.3 and a delta of 2.7. That meets the 2.2 threshold and fires, provided no shake
	/// was accepted in the last 0.5 s.
	/// </summary>
	public virtual void FixedUpdate()
	{
		myAccelerometer1 = (Input.acceleration.x * 0.1f) + (myAccelerometer1 * 0.9f);
		myAccelerometer2 = (Input.acceleration.y * 0.1f) + (myAccelerometer2 * 0.9f);
		myAccelerometer3 = (Input.acceleration.z * 0.1f) + (myAccelerometer3 * 0.9f);
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		float shakeMagnitude = Mathf.Sqrt((deltaX * deltaX) + (deltaY * deltaY) + (deltaZ * deltaZ));
		if (!(shakeMagnitude < 2.2f) && !(Time.time <= lastTime + 0.5f))
		{
			// A shake fires only when no reload bump is pending, no shot window is open, nothing
			// is busy and the trigger is not already held.
			if (!needsBump && !isFiring && !isBusy && !triggerHeldDown)
			{
				FireFromButton();
			}
			// Reuses the shake as the reload gesture when a bump is pending.
			if (needsBump)
			{
				needsBump = false;
				StartCoroutine_Auto(Bump());
			}
			lastTime = Time.time;
		}
	}

	/// <summary>
	/// Per-frame driver. It eases the camera, handles the Back and Menu keys, animates falling
	/// magazines, resolves a full slide pull, dispatches a new press to the checks for the current
	/// screen, resolves a release, and runs SlideTouch while the pointer is held.
	/// </summary>
	public virtual void Update()
	{
		// Constant true, compared with userSliding below.
		bool expectedSliding = true;
		// When not zoomed the whole position eases toward the side offset; when zoomed only z
		// moves, so the view does not drift sideways.
		if (!zoomedIn)
		{
			if (mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset, 0f, viewDifferentOffset))
			{
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * smoothing);
			}
		}
		else if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
		{
			Vector3 cameraPosition = cameraTransform.position;
			// Time.deltaTime shrinks with timeScale, so dividing by slowMoFactor keeps the ease
			// speed: at 0.25 timescale, 0.004 × 25 / 0.25 = 0.4, the same as 0.016 × 25 at normal
			// speed.
			cameraPosition.z = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25f / slowMoFactor);
			cameraTransform.position = cameraPosition;
		}
		// Back key: restores normal time, stores the gun selection scene in PlayerPrefs as the
		// target and opens the Loading scene.
		if (Input.GetKeyUp(KeyCode.Escape) && firstTouch)
		{
			Time.timeScale = 1f;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		if (Input.GetKeyUp(KeyCode.Menu) && firstTouch)
		{
			audio.PlayOneShot(menuSound1);
			StartCoroutine_Auto(ToggleSettings());
		}
		// Released old magazine falls with growing speed: 0.05, 0.065, 0.08 … per frame. Once it
		// drops below y = -7 it is retired and a replacement is fetched.
		if (!ammoAttached && ammoOnscreen)
		{
			if (!ammoControlTouched)
			{
				Vector3 ammoPosition = ammoTransform.localPosition;
				ammoPosition.y = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
				ammoTransform.localPosition = ammoPosition;
				ammoAcceleration += 0.015f;
			}
			if (!(ammoTransform.localPosition.y >= -7f))
			{
				ammoOnscreen = false;
				StartCoroutine_Auto(GetNewAmmo());
				ammoAcceleration = 0f;
			}
		}
		// A replacement that was grabbed and then let go falls the same way. Below y = -10 it is
		// dropped and another one is fetched.
		if (newAmmoOnScreen && !ammoAttached)
		{
			if (!ammoControlTouched && newAmmoTouchedOnce)
			{
				Vector3 ammoPosition = ammoTransform.localPosition;
				ammoPosition.y = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
				ammoTransform.localPosition = ammoPosition;
				ammoAcceleration += 0.015f;
			}
			if (!(ammoTransform.localPosition.y >= -10f))
			{
				newAmmoOnScreen = false;
				StartCoroutine_Auto(GetNewAmmo());
				ammoAcceleration = 0f;
				newAmmoTouchedOnce = false;
			}
		}
		// A drag that moves the slide past its travel (slideCalc below 0) pins it at the stop x of
		// -0.002 and plays the pull sound once per drag. It also advances the rifle tutorial and
		// throws out any unspent round already in the chamber.
		if (userSliding == expectedSliding && !(slideCalc >= 0f) && !hammerSoundHasTriggered)
		{
			Vector3 position = slide.transform.position;
			position.x = -0.002f;
			slide.transform.position = position;
			audio.PlayOneShot(pullBack);
			hammerSoundHasTriggered = true;
			if (tutorialGroup == 1)
			{
				if (ammo > 0)
				{
					TutorialStep(1, 2);
				}
				else
				{
					TutorialStep(1, 4);
				}
			}
			if (chambered && !isFiring)
			{
				StartCoroutine_Auto(EjectBullet());
			}
		}
		// A new press is hit-tested against the buttons of whichever screen is showing; each check
		// tests its own area on its own.
		if (Input.GetMouseButtonDown(0) && firstTouch)
		{
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			if (!isSettingsMenu)
			{
				CheckTutorial();
				CheckFireMode();
				CheckOtherSide();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				CheckColliders();
				if (isTutorialOn)
				{
					CheckTutorial556();
					CheckTutorialGrenade();
				}
			}
			else if (isAccessoriesMenu)
			{
				CheckSkins();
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
		// Release: bumping triggerTapReference ends any pending auto-fire chain, and AutoFireHold
		// opens the 0.11 s window in which a re-press will not restart it.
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
						// Release sound volume scales with how far the slide was pulled: slideCalc
						// = -0.04 gives 0.04 / 0.08 = 0.5, and anything at or beyond -0.08 gives
						// full volume.
						float volume = slideCalc * -1f;
						volume = Mathf.Clamp(volume, 0f, 0.08f);
						volume /= 0.08f;
						userSliding = false;
						audio.PlayOneShot(letGo, volume);
						topLock = false;
						topLockOffset = 0f;
						// Only a full pull cycles a round. With ammo left, one round moves from
						// the magazine to the chamber; with none, the chamber is left empty.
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
									TutorialStep(1, 3);
								}
							}
						}
						hammerSoundHasTriggered = false;
						Vector3 position = slide.transform.position;
						position.x = slideReturnPosition;
						slide.transform.position = position;
					}
					// Clears per-drag state and restores the colliders that a magazine drag
					// switched off.
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					GrenadeSlideOffsetCalc = false;
					slideOffsetCalc = false;
					stockTouched = false;
					otherColliders.SetActiveRecursively(true);
					magazineCollider.active = true;
					// A magazine that is still attached snaps back to its seat; the grab collider
					// shrinks back from the size it was enlarged to at the start of the drag.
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
				// The first release only arms input; it performs no action.
				firstTouch = true;
			}
		}
		if (Input.GetMouseButton(0) && firstTouch)
		{
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
			if (!isSettingsMenu)
			{
				// A new SlideTouch coroutine starts every frame the pointer is down; each one does
				// a single raycast.
				StartCoroutine_Auto(SlideTouch());
			}
		}
	}

	/// <summary>
	/// The touch pad is told to stop navigating so the tap does not also move the camera.
	/// </summary>
	public virtual void CheckZoom()
	{
		if (GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming)
		{
			StartCoroutine_Auto(Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Leaves the scene through the Loading scene, storing the target scene name in PlayerPrefs;
	/// timeScale is reset so slow motion does not carry over.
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
	/// Toggles zoom by stepping the field of view one degree per tick. Zooming out shows 9, 10 … 17
	/// and then settles on 18.25; zooming in shows 18.2, 17.2 … 10.2 and then settles on 9.175.
	/// Each tick waits 0.016 real seconds thanks to slowMoFactor, and zooming blocks a second
	/// toggle until the steps finish.
	/// </summary>
	public virtual IEnumerator Zoom()
	{
		if (zoomedIn)
		{
			zooming = true;
			zoomedIn = false;
			// The trigger safety collider is active only while fully zoomed in.
			triggerSafetyCollider.active = false;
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
			float zoomOutView = 9f;
			while (zoomOutView < 18f)
			{
				mainCamera.fieldOfView = zoomOutView;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				zoomOutView += 1f;
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
			yield break;
		}
		// An open tutorial is closed before zooming in.
		if (isTutorialOn)
		{
			ToggleTutorialObjects();
		}
		zooming = true;
		zoomedIn = true;
		cameraControlScript.zoomedIn = true;
		cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
		GUIZoomButton.texture = zoomButtonActiveGUI;
		float zoomInView = 18.2f;
		while (zoomInView > 10f)
		{
			mainCamera.fieldOfView = zoomInView;
			yield return new WaitForSeconds(0.016f * slowMoFactor);
			zoomInView -= 1f;
		}
		mainCamera.fieldOfView = 9.175f;
		triggerSafetyCollider.active = true;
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
	/// Toggles slow motion between timeScale 1 and 0.25. It updates slowMoFactor, audio pitch, the
	/// muzzle animation, the touch pad, camera speed and the shell sprite frame time together so
	/// they stay in step.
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
			Time.timeScale = 1f;
			slowMoFactor = 1f;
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
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Toggles unlimited ammo; turning it on also refills the magazine to 30 and refreshes the
	/// indicator.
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
	/// Flips the thumbstick direction and stores it in PlayerPrefs so Start restores it next time.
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
	/// Swaps the settings panel for the accessories panel. isSettingsMenu stays true, so Update
	/// sends presses to the accessories branch.
	/// </summary>
	public virtual void ChooseAccessories()
	{
		isAccessoriesMenu = true;
		audio.PlayOneShot(menuSound2);
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		skinAccessoriesGUI.enabled = true;
		accessoriesMenuGUI.enabled = true;
	}

	public virtual void CheckSkins()
	{
		if (skinAccessoriesGUI.guiTexture.HitTest(fingerPos))
		{
			ToggleSkins();
			cameraControlScript.SetNavigate(false);
		}
	}

	public virtual void ToggleSkins()
	{
		// skinChanged makes sure only one branch runs per call. Skins cycle standard → bush →
		// desert → standard.
		int skinChanged = 0;
		if (standardSkinSet && skinChanged == 0)
		{
			audio.PlayOneShot(menuSound1);
			standardSkinSet = false;
			bushSkinSet = true;
			desertSkinSet = false;
			gunBody.renderer.material = bushMaterial;
			gunBack.renderer.material = bushMaterial;
			trigger.renderer.material = bushMaterial;
			triggerOtherSide.renderer.material = bushMaterial;
			slide.renderer.material = bushMaterial;
			slideOtherSide.renderer.material = bushMaterial;
			chamber.renderer.material = bushMaterial;
			innerBarrel.renderer.material = bushMaterial;
			bullets.renderer.material = bushMaterial;
			magazineBack.renderer.material = bushMaterial;
			magazineFrontOtherSide.renderer.material = bushMaterial;
			magazineBackOtherSide.renderer.material = bushMaterial;
			magazineParent.renderer.material = bushMaterial;
			magazineFrontOtherSide.renderer.material = bushMaterial;
			// The skin's texture sheet is loaded from the Skins bundle each time the skin is
			// selected.
			bushMaterial.mainTexture = OBBPackageInfo.LoadTexture(OBBPackageInfo.bundleGroups.Skins, "AUGSheet-Bush");
			skinAccessoriesGUI.texture = bushSkinButton;
			skinChanged = 1;
		}
		if (bushSkinSet && skinChanged == 0)
		{
			audio.PlayOneShot(menuSound1);
			standardSkinSet = false;
			bushSkinSet = false;
			desertSkinSet = true;
			gunBody.renderer.material = desertMaterial;
			gunBack.renderer.material = desertMaterial;
			trigger.renderer.material = desertMaterial;
			triggerOtherSide.renderer.material = desertMaterial;
			slide.renderer.material = desertMaterial;
			slideOtherSide.renderer.material = desertMaterial;
			chamber.renderer.material = desertMaterial;
			innerBarrel.renderer.material = desertMaterial;
			bullets.renderer.material = desertMaterial;
			magazineBack.renderer.material = desertMaterial;
			magazineFrontOtherSide.renderer.material = desertMaterial;
			magazineBackOtherSide.renderer.material = desertMaterial;
			magazineParent.renderer.material = desertMaterial;
			magazineFrontOtherSide.renderer.material = desertMaterial;
			desertMaterial.mainTexture = OBBPackageInfo.LoadTexture(OBBPackageInfo.bundleGroups.Skins, "AUGSheet-Desert");
			skinAccessoriesGUI.texture = desertSkinButton;
			skinChanged = 1;
		}
		if (desertSkinSet && skinChanged == 0)
		{
			audio.PlayOneShot(menuSound1);
			standardSkinSet = true;
			bushSkinSet = false;
			desertSkinSet = false;
			gunBody.renderer.material = standardMaterial;
			gunBack.renderer.material = standardMaterial;
			trigger.renderer.material = standardMaterial;
			triggerOtherSide.renderer.material = standardMaterial;
			slide.renderer.material = standardMaterial;
			slideOtherSide.renderer.material = standardMaterial;
			chamber.renderer.material = standardMaterial;
			innerBarrel.renderer.material = standardMaterial;
			bullets.renderer.material = standardMaterial;
			magazineBack.renderer.material = standardMaterial;
			magazineFrontOtherSide.renderer.material = standardMaterial;
			magazineBackOtherSide.renderer.material = standardMaterial;
			magazineParent.renderer.material = standardMaterial;
			magazineFrontOtherSide.renderer.material = standardMaterial;
			standardMaterial.mainTexture = OBBPackageInfo.LoadTexture(OBBPackageInfo.bundleGroups.Skins, "AUGSheet");
			skinAccessoriesGUI.texture = standardSkinButton;
			skinChanged = 1;
		}
	}

	public virtual void CheckKnife()
	{
	}

	/// <summary>
	/// Toggles the knife model and informs the camera control. When turning it off while neither
	/// zoom flag is set, it hides the touch pad and eases the camera back to its start position.
	/// </summary>
	public virtual void ToggleKnife()
	{
		if (knifeActive)
		{
			knifeActive = false;
			cameraControlScript.knifeActive = false;
			audio.PlayOneShot(menuSound1);
			knifeAttachedGUI.texture = silencerDetachedTexture;
			knife.active = false;
			if (!zoomedIn && !zoomedOut)
			{
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
				StartCoroutine_Auto(ReturnCamera());
			}
		}
		else
		{
			knifeActive = true;
			cameraControlScript.knifeActive = true;
			audio.PlayOneShot(menuSound2);
			knifeAttachedGUI.texture = silencerAttachedTexture;
			knife.active = true;
			if (!zoomedIn && !zoomedOut)
			{
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
			}
		}
	}

	/// <summary>
	/// Eases the camera toward its start position over 31 ticks of 0.016 real seconds each.
	/// </summary>
	public virtual IEnumerator ReturnCamera()
	{
		int i = 1;
		while (i < 32)
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25f);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
			i++;
		}
	}

	/// <summary>
	/// Ignored while a flip is running or a grenade is loading or being followed, so two flips
	/// cannot overlap.
	/// </summary>
	public virtual void CheckOtherSide()
	{
		if (otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide && !grenadeLoadingAuto && !followingGrenade)
		{
			StartCoroutine_Auto(ToggleOtherSide());
		}
	}

	/// <summary>
	/// Flips the view in two stages. First the camera target moves to the midway offset (z 1.72,
	/// raised 0.175) while Update eases it there. After 0.25 real seconds the renderers for the
	/// facing side swap, the camera turns to face the other way, the final offset is set, and the
	/// tutorial hint is redrawn for the new side. movingToOtherSide clears 0.2 s later.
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
			triggerOtherSide.renderer.enabled = true;
			trigger.renderer.enabled = false;
			gunBody.renderer.enabled = false;
			slide.renderer.enabled = false;
			slideOtherSide.renderer.enabled = true;
			chamber.renderer.enabled = false;
			innerBarrel.renderer.enabled = false;
			magazine.renderer.enabled = false;
			magazineBack.renderer.enabled = false;
			magazineFrontOtherSide.renderer.enabled = true;
			magazineBackOtherSide.renderer.enabled = true;
			// Negative x scale mirrors the clip indicator so it reads correctly from the reverse
			// side.
			clipIndicator.transform.localScale = new Vector3(-0.095f, 0.2729f, 1f);
			if (isTutorialOn)
			{
				TutorialStep(tutorialGroup, tutorialStep);
			}
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 180f;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 3.4f;
			viewHeightJumpOffset = 0f;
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
			triggerOtherSide.renderer.enabled = false;
			trigger.renderer.enabled = true;
			slide.renderer.enabled = true;
			slideOtherSide.renderer.enabled = false;
			chamber.renderer.enabled = true;
			magazine.renderer.enabled = true;
			magazineBack.renderer.enabled = true;
			magazineFrontOtherSide.renderer.enabled = false;
			magazineBackOtherSide.renderer.enabled = false;
			innerBarrel.renderer.enabled = true;
			clipIndicator.transform.localScale = new Vector3(0.095f, 0.2729f, 1f);
			if (isTutorialOn)
			{
				TutorialStep(tutorialGroup, tutorialStep);
			}
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 0f;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 0f;
			viewHeightJumpOffset = 0f;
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
	/// Turning the tutorial on leaves slow motion, zooms out unless silenced, starts the arrow for
	/// steps 1 and 3, and picks the rifle or grenade lesson. Turning it off hides the text and
	/// arrow, parks the arrow at the x for the current side, and fades out any visible hint.
	/// </summary>
	public virtual void ToggleTutorialObjects()
	{
		if (!isTutorialOn)
		{
			if (isSlowMo)
			{
				SlowMo();
			}
			isTutorialOn = true;
			tutorialText.enabled = true;
			if (grenadeAttached)
			{
				tutorialTextSelection.enabled = true;
			}
			GUITutorialButton.texture = tutorialButtonActiveGUI;
			if (!silenced && zoomedIn)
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
			else if (grenadeAttached)
			{
				TutorialGrenade();
			}
			else
			{
				Tutorial556();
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
				StartCoroutine_Auto(FadeOut(TutorialTrigger));
			}
			if (tutorialGrenade.enabled)
			{
				StartCoroutine_Auto(FadeOut(tutorialGrenade));
			}
		}
	}

	/// <summary>
	/// Eases the arrow toward arrowDestination every 0.016 s for as long as the step stays the same
	/// and the tutorial is on. Its two flags stop a second loop from starting for the same step.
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
				// Dividing by slowMoFactor keeps the arrow speed the same in slow motion.
				arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4f / slowMoFactor);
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
				arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4f / slowMoFactor);
				arrowTransform.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
			}
			arrow2Animating = false;
		}
	}

	/// <summary>
	/// Hit-tests the last press against a fixed pixel rectangle, x 155–213 and y 283–301, and
	/// switches to the rifle lesson only when a grenade is attached.
	/// </summary>
	public virtual void CheckTutorial556()
	{
		if (downX > 155 && downY > 283 && downX < 213 && downY < 301 && canChangeTutorial && grenadeAttached)
		{
			Tutorial556();
		}
	}

	/// <summary>
	/// Picks the rifle step from the gun state: a chambered round gives step 3, an empty magazine
	/// with nothing chambered gives step 4, and otherwise step 1 (pull the slide).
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
				TutorialStep(1, 4);
			}
			else
			{
				TutorialStep(1, 3);
			}
		}
		else if (!chambered)
		{
			TutorialStep(1, 1);
		}
		else
		{
			TutorialStep(1, 3);
		}
	}

	public virtual void CheckTutorialGrenade()
	{
	}

	/// <summary>
	/// Picks the grenade step: slide not fully open gives 1, open with nothing loaded gives 2,
	/// loaded with the slide open gives 3, and loaded and closed gives 4.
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
		position.y = 0.4299f;
		TutorialArrow.transform.position = position;
		if (viewNormal)
		{
			Vector3 arrowPosition = TutorialArrow.transform.position;
			arrowPosition.x = 0.56f;
			TutorialArrow.transform.position = arrowPosition;
			Vector3 arrowScale = TutorialArrow.transform.localScale;
			arrowScale.x = 0f;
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
				TutorialStep(2, 1);
			}
			else
			{
				TutorialStep(2, 2);
			}
		}
		else if (grenadeSlideOpen)
		{
			TutorialStep(2, 3);
		}
		else
		{
			TutorialStep(2, 4);
		}
	}

	public virtual void CheckFireMode()
	{
	}

	/// <summary>
	/// Cycles 0 → 1 → 2 → 0; any other value is left unchanged.
	/// </summary>
	public virtual void ToggleFireMode()
	{
		audio.PlayOneShot(menuSound1);
		int mode = fireMode;
		switch (mode)
		{
		case 0:
			fireMode = 1;
			break;
		case 1:
			fireMode = 2;
			break;
		case 2:
			fireMode = 0;
			break;
		}
	}

	/// <summary>
	/// Outside the accessories panel the settings button opens settings unless it is already open
	/// or busy. Inside accessories, the settings tab switches back to the settings panel.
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
	/// Handles three cases: close both panels from accessories, return from accessories to
	/// settings, or close or open settings. Opening settings also closes the tutorial. isBusy is
	/// held for one frame so the same press cannot toggle twice.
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
				skinAccessoriesGUI.enabled = false;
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
				skinAccessoriesGUI.enabled = false;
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
			skinAccessoriesGUI.enabled = false;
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
	/// A tap outside the settings panel closes it, except a tap on the select-gun button, which has
	/// its own handler.
	/// </summary>
	public virtual void CheckCloseSettings()
	{
		if (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine_Auto(ToggleSettings());
		}
	}

	/// <summary>
	/// Marks the trigger as held, captures the tap reference unless inside the re-press window, and
	/// fires one shot if no shot window or busy state is active.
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

	/// <summary>
	/// Opens the 0.11 s re-press window described at autoFireHold.
	/// </summary>
	public virtual IEnumerator AutoFireHold()
	{
		autoFireHold = true;
		yield return new WaitForSeconds(0.11f);
		autoFireHold = false;
	}

	/// <summary>
	/// Shows the safety hint for 0.75 real seconds, then restores the selection label for the
	/// current lesson.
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
	/// Fires the chambered round, then moves the next round from the magazine into the chamber.
	/// From a fresh load (29 in the magazine plus one chambered), thirty shots empty the gun: at
	/// ammo 0 the shot still fires, and only then is the chamber cleared. Mode 2 shows the safety
	/// hint and fires nothing.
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
				if (fireMode == 0)
				{
					// In mode 0 this starts the repeat chain that CheckAutoFire continues while
					// the trigger is held.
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
	/// Repeat interval for full-auto. The next shot fires only if no release has changed the tap
	/// reference since the press.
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
	/// Fires again and schedules the next check each time, so the chain runs until the trigger is
	/// released or the chamber is empty; an empty chamber ends it with a click.
	/// </summary>
	public virtual void CheckAutoFire()
	{
		if (triggerHeldDown)
		{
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
	}

	/// <summary>
	/// Normally starts a magazine reload; while a bump is pending the button performs the bump
	/// instead.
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
	}

	/// <summary>
	/// Empties the magazine at once. If the old magazine is still in place, its removal animation
	/// plays for 0.8 s. After a further 0.25 s the count becomes 30 and the insert animation plays.
	/// The magazine flags are reset at the end even when the busy check skipped the reload.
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
				magazineParent.animation.Rewind("ClipOut");
				magazineParent.animation.Play("ClipOut");
				audio.PlayOneShot(reload1);
				yield return new WaitForSeconds(0.8f);
			}
			isBusy = false;
			yield return new WaitForSeconds(0.25f);
			ammo = 30;
			clipIndicator.texture = ammo30;
			magazineParent.animation.Rewind("ClipIn");
			magazineParent.animation.Play("ClipIn");
			yield return new WaitForSeconds(0.4f);
			audio.PlayOneShot(reload2);
			if (tutorialGroup == 1)
			{
				if (!chambered)
				{
					TutorialStep(1, 1);
				}
				else
				{
					TutorialStep(1, 3);
				}
			}
		}
		gettingAmmo = false;
		newAmmoOnScreen = false;
		ammoNeedsGuiding = false;
		ammoAttached = true;
		ammoOnscreen = true;
	}

	/// <summary>
	/// Brings a replacement magazine into view over about one second, then marks it ready to be
	/// dragged into the gun.
	/// </summary>
	public virtual IEnumerator GetNewAmmo()
	{
		gettingAmmo = true;
		audio.PlayOneShot(reload3);
		yield return new WaitForSeconds(0.5f);
		magazineParent.animation.Play("ClipAppear");
		yield return new WaitForSeconds(0.5f);
		newAmmoOnScreen = true;
		ammoNeedsGuiding = true;
		gettingAmmo = false;
	}

	/// <summary>
	/// Refills to 30 and plays the bump animation that matches the top-lock state.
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
	/// Raycasts 5 units from the press. TriggerSafetyControl cycles the fire mode, and
	/// TriggerControl fires like the fire button, except that mode 2 returns silently and semi-auto
	/// uses the shorter shot window.
	/// </summary>
	public virtual void CheckColliders()
	{
		if (isFiring)
		{
			return;
		}
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit raycastHit = default(RaycastHit);
		if (!Physics.Raycast(ray, out raycastHit, 5f))
		{
			return;
		}
		Collider collider = raycastHit.collider;
		if (collider.name == "TriggerSafetyControl")
		{
			ToggleFireMode();
		}
		if (!(collider.name == "TriggerControl"))
		{
			return;
		}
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

	/// <summary>
	/// Shared by every firing path: updates the tutorial, plays the fire animation, starts the
	/// shell ejection and fires the flash and sound. Ammo bookkeeping is left to the caller.
	/// </summary>
	public virtual void FireGun()
	{
		if (ammo == 0 && tutorialGroup == 1)
		{
			TutorialStep(1, 4);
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
	/// The visible shell is thrown only on the normal side, but its landing sound always plays. The
	/// landing sound also rotates through a pool of sources.
	/// </summary>
	public virtual IEnumerator EjectShell()
	{
		GameObject ejectedShell = null;
		if (viewNormal)
		{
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
		}
		// Both operands are ints, so ejectShellReference / 10 is 0 for slots 1–8 and the wait is
		// 0.6 s.
		float waitTime = 0.6f + ejectShellReference / 10;
		// Advances the slot with wrap-around: 8 % 8 + 1 = 1, and 3 % 8 + 1 = 4.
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
	/// Flips through the spin sprite by moving the texture offset across a sheet of columns 0.125
	/// wide and rows 0.0625 tall. Columns 1–7 over rows 0 to -0.1875, then over rows -0.25 to
	/// -0.4375, give 56 frames, each shown for animationFrameTime.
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
	/// Faster spin over the same sheet: it skips every other row, so each pass is 28 frames, and it
	/// makes two passes.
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
	/// Sets the clip indicator texture and plays the magazine animation that match ammo. Counts
	/// outside 0–30 change nothing. With unlimited ammo, reaching 1 resets the count to 30 while
	/// the indicator still shows 1 until the next update.
	/// </summary>
	public virtual void UpdateClip()
	{
		int remaining = ammo;
		switch (remaining)
		{
		case 0:
			clipIndicator.texture = ammo0;
			magazineParent.animation.Play("ammo0");
			break;
		case 1:
			clipIndicator.texture = ammo1;
			magazineParent.animation.Play("ammo1");
			if (unlimitedAmmo)
			{
				ammo = 30;
			}
			break;
		case 2:
			clipIndicator.texture = ammo2;
			magazineParent.animation.Play("ammo2");
			break;
		case 3:
			clipIndicator.texture = ammo3;
			magazineParent.animation.Play("ammo3");
			break;
		case 4:
			clipIndicator.texture = ammo4;
			magazineParent.animation.Play("ammo4");
			break;
		case 5:
			clipIndicator.texture = ammo5;
			magazineParent.animation.Play("ammo5");
			break;
		case 6:
			clipIndicator.texture = ammo6;
			magazineParent.animation.Play("ammo6");
			break;
		case 7:
			clipIndicator.texture = ammo7;
			magazineParent.animation.Play("ammo7");
			break;
		case 8:
			clipIndicator.texture = ammo8;
			magazineParent.animation.Play("ammo8");
			break;
		case 9:
			clipIndicator.texture = ammo9;
			magazineParent.animation.Play("ammo9");
			break;
		case 10:
			clipIndicator.texture = ammo10;
			magazineParent.animation.Play("ammo10");
			break;
		case 11:
			clipIndicator.texture = ammo11;
			magazineParent.animation.Play("ammo11");
			break;
		case 12:
			clipIndicator.texture = ammo12;
			magazineParent.animation.Play("ammo12");
			break;
		case 13:
			clipIndicator.texture = ammo13;
			magazineParent.animation.Play("ammo13");
			break;
		case 14:
			clipIndicator.texture = ammo14;
			magazineParent.animation.Play("ammo14");
			break;
		case 15:
			clipIndicator.texture = ammo15;
			magazineParent.animation.Play("ammo15");
			break;
		case 16:
			clipIndicator.texture = ammo16;
			magazineParent.animation.Play("ammo16");
			break;
		case 17:
			clipIndicator.texture = ammo17;
			magazineParent.animation.Play("ammo17");
			break;
		case 18:
			clipIndicator.texture = ammo18;
			magazineParent.animation.Play("ammo18");
			break;
		case 19:
			clipIndicator.texture = ammo19;
			magazineParent.animation.Play("ammo19");
			break;
		case 20:
			clipIndicator.texture = ammo20;
			magazineParent.animation.Play("ammo20");
			break;
		case 21:
			clipIndicator.texture = ammo21;
			magazineParent.animation.Play("ammo21");
			break;
		case 22:
			clipIndicator.texture = ammo22;
			magazineParent.animation.Play("ammo22");
			break;
		case 23:
			clipIndicator.texture = ammo23;
			magazineParent.animation.Play("ammo23");
			break;
		case 24:
			clipIndicator.texture = ammo24;
			magazineParent.animation.Play("ammo24");
			break;
		case 25:
			clipIndicator.texture = ammo25;
			magazineParent.animation.Play("ammo25");
			break;
		case 26:
			clipIndicator.texture = ammo26;
			magazineParent.animation.Play("ammo26");
			break;
		case 27:
			clipIndicator.texture = ammo27;
			magazineParent.animation.Play("ammo27");
			break;
		case 28:
			clipIndicator.texture = ammo28;
			magazineParent.animation.Play("ammo28");
			break;
		case 29:
			clipIndicator.texture = ammo29;
			magazineParent.animation.Play("ammo29");
			break;
		case 30:
			clipIndicator.texture = ammo30;
			magazineParent.animation.Play("ammo30");
			break;
		}
	}

	/// <summary>
	/// Silenced shots play only the silenced sound. Otherwise it shows the muzzle flash from its
	/// first frame and plays the shot on the next pooled source.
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
	/// Throws out the unspent chambered round when the slide is pulled. It shares the eight-slot
	/// counter with EjectShell, so shells and bullets never reuse a slot that is still in flight.
	/// </summary>
	public virtual IEnumerator EjectBullet()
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
	/// Shot window for full-auto and button shots; it blocks new button or shake shots for 0.2 s.
	/// </summary>
	public virtual IEnumerator triggerHold()
	{
		isFiring = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
	}

	/// <summary>
	/// Shorter window used for semi-auto shots from the trigger collider.
	/// </summary>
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
	/// Runs once per frame while held and raycasts 5 units from the pointer. On SlideControl, the
	/// slide follows the finger from its rest position: with rest 0.05, a first hit at 1.00 and a
	/// current hit at 0.97, slideCalc is 0.02. The slide moves only while slideCalc stays between
	/// -0.002 and rest; Update handles pulls beyond that.
	/// </summary>
	public virtual IEnumerator SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = default(RaycastHit);
		if (!Physics.Raycast(ray, out hit, 5f))
		{
			yield break;
		}
		if (hit.collider.name == "SlideControl")
		{
			cameraControlScript.SetNavigate(false);
			if (!slideOffsetCalc)
			{
				slideOffset = hit.point.x;
				slideOffsetCalc = true;
			}
			slideCalc = slideReturnPosition + hit.point.x - slideOffset;
			if (!(slideCalc <= -0.002f) && !(slideCalc >= slideReturnPosition))
			{
				Vector3 position = slide.transform.position;
				position.x = slideCalc;
				slide.transform.position = position;
			}
			userSliding = true;
			gunBody.animation.wrapMode = WrapMode.Once;
		}
		// Magazine drag, unavailable while zoomed. Once grabbed, the other colliders are switched
		// off and the grab collider is enlarged so the ray keeps hitting it. Finger movement is
		// scaled by 10, with x inverted.
		if ((hit.collider.name == "MagazineControl" || ammoControlTouched) && !zoomedIn)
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
				// An attached magazine can only move down from its seat. Once it is more than 0.25
				// below the seat (a finger move of 0.025), it detaches, the magazine count drops
				// to 0 and the reload sound plays.
				if (!(ammoControlOffset > 0f))
				{
					Vector3 ammoPosition = ammoTransform.localPosition;
					ammoPosition.y = ammoCrateReturnPosition + ammoControlOffset;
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
				// A detached old magazine still in view follows the finger vertically.
				if (ammoOnscreen)
				{
					Vector3 ammoPosition = ammoTransform.localPosition;
					ammoPosition.y = ammoCrateReturnPosition + ammoControlOffset;
					ammoTransform.localPosition = ammoPosition;
				}
				if (newAmmoOnScreen)
				{
					// A replacement magazine follows both axes from its start position and tilts
					// with height: z angle = (y + 0.7) × 10, so y = -1.0 gives -3 degrees.
					ammoTransform.localPosition = newAmmoReturnPosition + new Vector3(ammoControlOffsetX, ammoControlOffset, 0f);
					Vector3 localEulerAngles = ammoTransform.localEulerAngles;
					localEulerAngles.z = (ammoTransform.localPosition.y + 0.7f) * 10f;
					ammoTransform.localEulerAngles = localEulerAngles;
					Vector3 ammoPosition = ammoTransform.localPosition;
					// The magazine seats when it enters the insertion window (x between -0.9 and
					// -0.5, y between -1.2 and -0.8). Then it is refilled to 30 and all magazine
					// flags are reset.
					if (!(ammoPosition.x <= -0.9f) && !(ammoPosition.x >= -0.5f) && !(ammoPosition.y >= -0.8f) && !(ammoPosition.y <= -1.2f) && !ammoAttached)
					{
						audio.PlayOneShot(reload2);
						magazineParent.animation.Play("InsertClip");
						ammo = 30;
						ammoAttached = true;
						ammoOnscreen = true;
						newAmmoOnScreen = false;
						ammoNeedsGuiding = false;
						newAmmoTouchedOnce = false;
						ammoAttached = true;
						// Waits for the insert animation before updating the indicator and
						// advancing the rifle tutorial.
						yield return new WaitForSeconds(0.5f);
						UpdateClip();
						if (chambered)
						{
							TutorialStep(1, 3);
						}
						else
						{
							TutorialStep(1, 1);
						}
					}
				}
			}
			gunBody.animation.wrapMode = WrapMode.Once;
		}
	}

	/// <summary>
	/// Enables the texture at alpha 0 and raises alpha by 0.025 per frame, reaching 0.5 after 20
	/// frames.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn)
	{
		Color color = fadeIn.color;
		color.a = 0f;
		fadeIn.color = color;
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
		Color finalColor = fadeIn.color;
		finalColor.a = 0.5f;
		fadeIn.color = finalColor;
	}

	/// <summary>
	/// Lowers alpha from 0.5 by 0.025 per frame, disables the texture, then restores alpha to 0.5
	/// so it shows normally the next time it is enabled.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut)
	{
		float i = 0.5f;
		while (i > 0f)
		{
			Color stepColor = fadeOut.color;
			stepColor.a = i;
			fadeOut.color = stepColor;
			yield return null;
			i -= 0.025f;
		}
		fadeOut.enabled = false;
		Color finalColor = fadeOut.color;
		finalColor.a = 0.5f;
		fadeOut.color = finalColor;
	}

	/// <summary>
	/// Moves the tutorial to a step: sets the step number and text, and places the arrow, trigger
	/// hint or grenade hint for the side being viewed. Group 1 is the rifle lesson and any other
	/// group is the grenade lesson. Animations start only while the tutorial is on.
	/// </summary>
	public virtual void TutorialStep(int groupReference, int step)
	{
		if (groupReference == 1)
		{
			switch (step)
			{
			case 1:
			{
				tutorialStep = 1;
				tutorialText.texture = tutorialStep1;
				Vector3 position = TutorialArrow.transform.position;
				position.y = 0.549f;
				TutorialArrow.transform.position = position;
				if (viewNormal)
				{
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.57f;
					TutorialArrow.transform.position = arrowPosition;
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					// On the normal side the arrow starts at x 0.57 and slides left to 0.31; on
					// the reverse side it starts at 0.31, slides to 0.57 and is mirrored with a
					// negative scale.
					arrowScale.x = 0.0652f;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.31f;
				}
				else
				{
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.y = 0.549f;
					TutorialArrow.transform.position = arrowPosition;
					arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.31f;
					TutorialArrow.transform.position = arrowPosition;
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = -0.0652f;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.57f;
				}
				if (!arrowAnimating && isTutorialOn)
				{
					StartCoroutine_Auto(AnimateArrow());
				}
				break;
			}
			case 2:
				tutorialStep = 2;
				tutorialText.texture = tutorialStep2;
				TutorialArrow.enabled = false;
				break;
			case 3:
				tutorialStep = 3;
				tutorialText.texture = tutorialStep3;
				TutorialArrow.enabled = false;
				// Re-arms firstBulletFired so the next shot fades the trigger hint out.
				firstBulletFired = false;
				if (viewNormal)
				{
					TutorialTrigger.transform.position = new Vector3(0.508f, 0.488f, -1f);
				}
				else
				{
					TutorialTrigger.transform.position = new Vector3(0.4904f, 0.4889f, -1f);
				}
				if (isTutorialOn && !TutorialTrigger.enabled)
				{
					StartCoroutine_Auto(FadeIn(TutorialTrigger));
				}
				break;
			case 4:
				tutorialStep = 4;
				tutorialText.texture = tutorialStep4;
				TutorialArrow.enabled = false;
				break;
			}
			return;
		}
		switch (step)
		{
		case 1:
		{
			Vector3 position = TutorialArrow.transform.position;
			position.y = 0.4299f;
			TutorialArrow.transform.position = position;
			tutorialStep = 1;
			tutorialText.texture = grenadeStep1;
			if (tutorialGrenade.enabled)
			{
				StartCoroutine_Auto(FadeOut(tutorialGrenade));
			}
			if (viewNormal)
			{
				Vector3 arrowPosition = TutorialArrow.transform.position;
				arrowPosition.x = 0.7534f;
				TutorialArrow.transform.position = arrowPosition;
				Vector3 arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = 0f;
				TutorialArrow.transform.localScale = arrowScale;
				arrowDestination = 0.49f;
			}
			else
			{
				Vector3 arrowPosition = TutorialArrow.transform.position;
				arrowPosition.x = 0.35f;
				TutorialArrow.transform.position = arrowPosition;
				Vector3 arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = 0f;
				TutorialArrow.transform.localScale = arrowScale;
				arrowDestination = 0.13f;
			}
			if (isTutorialOn)
			{
				TutorialArrow.enabled = true;
				if (TutorialTrigger.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialTrigger));
				}
				if (!arrowAnimating)
				{
					StartCoroutine_Auto(AnimateArrow());
				}
			}
			break;
		}
		case 2:
			tutorialStep = 2;
			tutorialText.texture = grenadeStep2;
			TutorialArrow.enabled = false;
			// Step 2 points at the grenade on the gun, so the view is zoomed out first.
			if (zoomedIn)
			{
				StartCoroutine_Auto(Zoom());
			}
			if (viewNormal)
			{
				tutorialGrenade.transform.position = new Vector3(0.6352f, 0.1531f, -1f);
			}
			else
			{
				tutorialGrenade.transform.position = new Vector3(0.0691f, 0.1531f, -1f);
			}
			if (isTutorialOn)
			{
				if (TutorialTrigger.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialTrigger));
				}
				if (!tutorialGrenade.enabled)
				{
					StartCoroutine_Auto(FadeIn(tutorialGrenade));
				}
			}
			break;
		case 3:
		{
			tutorialStep = 3;
			Vector3 arrowScale = TutorialArrow.transform.localScale;
			arrowScale.x = -0.2f;
			TutorialArrow.transform.localScale = arrowScale;
			tutorialText.texture = grenadeStep3;
			if (viewNormal)
			{
				Vector3 arrowPosition = TutorialArrow.transform.position;
				arrowPosition.x = 0.49f;
				TutorialArrow.transform.position = arrowPosition;
				arrowDestination = 0.75f;
			}
			else
			{
				Vector3 arrowPosition = TutorialArrow.transform.position;
				arrowPosition.x = 0.13f;
				TutorialArrow.transform.position = arrowPosition;
				arrowDestination = 0.35f;
			}
			if (isTutorialOn)
			{
				TutorialArrow.enabled = true;
				if (TutorialTrigger.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialTrigger));
				}
				if (!arrowAnimating)
				{
					StartCoroutine_Auto(AnimateArrow());
				}
			}
			break;
		}
		case 4:
			TutorialArrow.enabled = false;
			tutorialStep = 4;
			tutorialText.texture = grenadeStep4;
			if (viewNormal)
			{
				TutorialTrigger.transform.position = new Vector3(0.5483f, 0.2996f, -1f);
			}
			else
			{
				TutorialTrigger.transform.position = new Vector3(0.3002f, 0.3021f, -1f);
			}
			if (isTutorialOn && !TutorialTrigger.enabled)
			{
				StartCoroutine_Auto(FadeIn(TutorialTrigger));
			}
			break;
		}
	}

	/// <summary>
	/// Looks up the camera control and muzzle animation components that most methods use, and hides
	/// the muzzle flash until the first shot.
	/// </summary>
	public virtual void Main()
	{
		cameraControlScript = (AUGCameraControl)mainCamera.GetComponent(typeof(AUGCameraControl));
		newMuzzleAnimationScript = (AnimatedTextureUV)newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV));
		newMuzzleFlash.active = false;
	}
}
