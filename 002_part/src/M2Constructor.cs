/*
 * Runs an interactive machine-gun scene on one MonoBehaviour. Touch or mouse input and
 * accelerometer shakes drive the slide, trigger, lid, ammo crate, tilt and settings menus. Update
 * polls input every frame: a press hit-tests GUI textures at the press point, a held button
 * raycasts the named control colliders in SlideTouch, and a release resets those drags. Every shot
 * goes through FireGun, which starts the bullet-belt, shell and muzzle-flash effects, while
 * coroutines animate the lid, sights, zoom, reload and tutorial. Shared flags (isBusy, isFiring,
 * lidOpen, lidAnimating, chambered, ammo) decide which actions may run, and slowMoFactor scales
 * most waits and lerp rates.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class M2Constructor : MonoBehaviour
{
	public GameObject gunBody;
	public GameObject slide;
	public GameObject knife;
	public GameObject lid;
	public GameObject lidOtherSide;
	/// <summary>
	/// Rotated about z by OpenLid and CloseLid, between 0 degrees (closed) and 90 degrees (open).
	/// </summary>
	public Transform lidTransform;
	public GameObject rearHandle;
	public GameObject rearHandleOtherSide;
	public GameObject rearKnobs;
	public GameObject rearKnobsOtherSide;
	public GameObject triggerFront;
	public GameObject triggerBack;
	public GameObject triggerFrontOtherSide;
	/// <summary>
	/// Rotated about z by the drag on the trigger in SlideTouch while zoomed in, clamped to the
	/// range -25 to 0 degrees.
	/// </summary>
	public Transform triggerTransform;
	public GameObject barrel;
	public GameObject barrelOtherSide;
	public GameObject sights;
	/// <summary>
	/// True when the sights rest at 0 degrees z and false when they are folded to 90 degrees;
	/// CheckColliders reads it to pick the opposite animation.
	/// </summary>
	public bool sightsUp = true;
	/// <summary>
	/// Set for the whole sights rotation so that a second tap on SightsControl can't start a
	/// competing rotation.
	/// </summary>
	public bool sightsAnimating;
	public GameObject sightsBack;
	public GameObject sightsBackOtherSide;
	public Transform sightsTransform;
	public GameObject sightsControlCollider;
	public GameObject gunBack;
	public GameObject gunFront;
	public GameObject ammoChainLoad;
	/// <summary>
	/// Its local y moves between ammoChainLoadedPosition, ammoChainLoadingPosition and up to 0.82
	/// while the player guides a new belt into the gun.
	/// </summary>
	public Transform ammoChainTransform;
	public GameObject ammoChainHider;
	public GameObject tripod;
	public GameObject tripodOtherSide;
	/// <summary>
	/// Emits one particle for each ejected shell in EjectShell.
	/// </summary>
	public ParticleEmitter linkParticleEmitter;
	/// <summary>
	/// AnimateBullets reads indexes 0 to 3 of this array and of ammoLoopFramesOtherSide and
	/// ammoLowFrames, so each needs at least four entries.
	/// </summary>
	public GameObject[] ammoLoopFrames;
	public GameObject[] ammoLowFrames;
	public GameObject[] ammoLoopFramesOtherSide;
	public GameObject ammoCrate;
	public GameObject ammoCrateOtherSide;
	public GameObject ammoChain;
	public GameObject tiltControlCollider;
	public GameObject triggerControlCollider;
	public GameObject shellEjectParent;
	public GameObject physicsShellPrefab;
	public GameObject physicsShellPrefab2;
	public GameObject physicsShellPrefab3;
	public GameObject newMuzzleFlash;
	public GameObject gunRotater;
	public GameObject ammoControlCollider;
	public GameObject lidControlCollider;
	public GameObject tripodColliders;
	public GameObject gunBodyColliders;
	public bool useRecoil;
	public float lidControlColliderReturnPosition;
	public float lidControlColliderLowPosition;
	public Camera mainCamera;
	/// <summary>
	/// Screen position captured on the mouse-down frame; every Check* GUI hit test in this class
	/// reads it rather than the live pointer.
	/// </summary>
	private Vector3 fingerPos;
	/// <summary>
	/// Stays false until the first mouse release. Press and hold handling both require it, so the
	/// first tap of the scene only arms input and does nothing else.
	/// </summary>
	public bool firstTouch;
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
	public GUITexture silencerAttachedGUI;
	public Texture2D silencerAttachedTexture;
	public Texture2D silencerDetachedTexture;
	public GUITexture knifeAttachedGUI;
	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public GUITexture TutorialArrow;
	public GUITexture TutorialArrowVertical;
	public GUITexture TutorialSlide;
	public GUITexture TutorialTrigger;
	/// <summary>
	/// TutorialStep handles the values 1, 2 and 3; AnimateArrow loops only while the value stays on
	/// the step it started with.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public bool arrowAnimating;
	public bool arrowAnimatingVertical;
	/// <summary>
	/// Screen x that the horizontal tutorial arrow lerps toward in AnimateArrow; TutorialStep sets
	/// it for each side of the gun.
	/// </summary>
	public float arrowDestination;
	public float arrowDestinationVertical;
	public bool firstBulletFired;
	public bool waterCooled = true;
	public Transform cameraTransform;
	public GUITexture clipIndicator;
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
	public AudioClip ammoBoxDrop;
	public AudioClip ammoBoxAttach;
	public AudioClip ammoChainAttach;
	/// <summary>
	/// True while a press on the fire button or trigger lasts; CheckAutoFire only keeps firing
	/// while it is set, and the release clears it.
	/// </summary>
	public bool triggerHeldDown;
	/// <summary>
	/// True for 0.11 s after each release. A press in that window does not refresh
	/// currentTapReference, so the old reference no longer matches triggerTapReference and quick
	/// re-taps fire single shots without starting auto fire.
	/// </summary>
	public bool autoFireHold;
	/// <summary>
	/// Set when a lid drag starts Reload and cleared at the end of Reload, so that continued
	/// dragging doesn't start a second reload.
	/// </summary>
	public bool reloadCalled;
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	public bool isSwiping;
	/// <summary>
	/// True for 0.2 s after each shot (triggerHold). It blocks shake firing, trigger raycasts in
	/// CheckColliders and the chamber-eject path.
	/// </summary>
	public bool isFiring;
	/// <summary>
	/// Set during reload and for one frame of each settings toggle; firing, shake fire, reload and
	/// settings toggling check it.
	/// </summary>
	public bool isBusy;
	public bool userSliding;
	public bool triggerSliding;
	public bool movingToOtherSide;
	/// <summary>
	/// A round is ready. Firing needs it, a full slide pull sets it, and firing the last round or
	/// detaching the crate clears it.
	/// </summary>
	public bool chambered;
	public bool unlimitedAmmo;
	public bool regularThumbstick;
	public bool triggerPulledBack;
	public bool silenced;
	public bool knifeActive;
	public bool textureFiltered;
	public bool viewNormal = true;
	/// <summary>
	/// Extra z offset added to originalCameraPosition that Update lerps the camera toward: 0 on the
	/// normal side, 1.72 during a side flip and 3.35 on the other side.
	/// </summary>
	public float viewDifferentOffset;
	/// <summary>
	/// Height added to the camera target only during a side flip (0.175), so the camera rises while
	/// it turns and then settles back to 0.
	/// </summary>
	public float viewHeightJumpOffset;
	public bool zooming;
	public bool zoomedIn;
	public bool zoomedOut;
	public bool isSlowMo;
	/// <summary>
	/// False until the first frame of a slide drag, which stores slideOffset; the release clears it
	/// so that each drag measures from its own start.
	/// </summary>
	public bool slideOffsetCalc;
	public bool triggerOffsetCalc;
	public float triggerTouchPosition;
	public float triggerOffset;
	/// <summary>
	/// Turns a vertical drag in world units into trigger degrees. A drag of -0.022 gives -22, the
	/// point at which SlideTouch fires.
	/// </summary>
	public float triggerMultiplier = 1000f;
	public bool hammerSoundHasTriggered;
	public bool needsBump;
	/// <summary>
	/// Cleared on each slide release and selects the "BumpToplock" animation over "Bump" in Bump.
	/// </summary>
	public bool topLock;
	/// <summary>
	/// Set while guiding a belt once the chain is raised above y 0.6; a release while it is set
	/// completes the load.
	/// </summary>
	public bool ammoChainLiftedAboveGun;
	/// <summary>
	/// Set when a guided chain is released low and reset to the loading position; cleared once it
	/// is lifted above y 0.18.
	/// </summary>
	public bool ammoChainInBox;
	/// <summary>
	/// False from GetNewAmmo until a guided chain is released above the gun; the release handler
	/// guides only while it is false.
	/// </summary>
	public bool ammoChainLoaded = true;
	public bool tiltControlTouched;
	/// <summary>
	/// Hit-point y at the start of a tilt drag; the tilt angle comes from the drag distance from
	/// this value.
	/// </summary>
	public float tiltControlOriginalPosition;
	public float tiltControlCurrentPosition;
	public float tiltControlOffset;
	public float tiltControlAdjustedOffset;
	public bool tiltSliding;
	public bool lidControlTouched;
	/// <summary>
	/// Hit point where a lid drag began; a move of more than 0.05 world units from it opens or
	/// closes the lid.
	/// </summary>
	public Vector2 lidControlOriginalPosition;
	public Vector2 lidControlCurrentPosition;
	/// <summary>
	/// Set at the start of OpenLid and cleared at the start of CloseLid, so it shows the target
	/// state while lidAnimating is true.
	/// </summary>
	public bool lidOpen;
	public bool lidAnimating;
	public bool ammoControlTouched;
	public float ammoControlOriginalPosition;
	public float ammoControlCurrentPosition;
	/// <summary>
	/// True while the crate is on the gun. SlideTouch clears it when the crate is lifted past 0.4
	/// offset, and AttachAmmo or AttachAmmoChain set it again.
	/// </summary>
	public bool ammoAttached = true;
	public float ammoControlOffset;
	public float ammoControlAdjustedOffset;
	/// <summary>
	/// Resting local y of the crate, read 0.2 s after Start; drags lift the crate from this height
	/// and a release snaps it back here.
	/// </summary>
	public float ammoCrateReturnPosition;
	/// <summary>
	/// True while the crate on the gun, or one lifted off it, is shown; when a detached crate falls
	/// below y -7, Update clears it and asks for a new one.
	/// </summary>
	public bool ammoOnscreen = true;
	public Transform ammoTransform;
	/// <summary>
	/// Extra fall per frame for a dropped crate. Each frame the crate drops 0.05 plus this value,
	/// and the value then grows by 0.015, so drops run 0.05, 0.065, 0.08 and so on.
	/// </summary>
	public float ammoAcceleration;
	public float ammoControlOffsetX;
	public float ammoControlOriginalPositionX;
	public float ammoControlCurrentPositionX;
	public float ammoCrateReturnPositionX;
	/// <summary>
	/// True while a replacement crate from GetNewAmmo is waiting to be dragged onto the gun or
	/// loaded by a lid reload.
	/// </summary>
	public bool newAmmoOnscreen;
	public float newAmmoCrateReturnPosition;
	public float newAmmoCrateReturnPositionX;
	/// <summary>
	/// Set for the whole AttachAmmo sequence and cleared on release; SlideTouch ignores AmmoControl
	/// drags while it is set.
	/// </summary>
	public bool ammoAttaching;
	/// <summary>
	/// Chain local y when a new belt sits in the crate ready to be guided.
	/// </summary>
	public float ammoChainLoadingPosition = -0.1547f;
	/// <summary>
	/// Chain local y when the belt is fed into the gun.
	/// </summary>
	public float ammoChainLoadedPosition = -0.5932f;
	/// <summary>
	/// Set by AttachAmmo once a new crate is on the gun. While it is set, crate drags move the
	/// chain and not the crate, until the chain is released above the gun.
	/// </summary>
	public bool ammoNeedsGuiding;
	public Vector3 muzzlePositionViewNormal = new Vector3(-7.024284E+00f, 1.641664E+00f, 0.000000E+00f);
	public Vector3 muzzlePositionOtherSide = new Vector3(-7.024284E+00f, 1.641664E+00f, 0.000000E+00f);
	/// <summary>
	/// A new crate only starts to fall after it has been grabbed once, so it stays on screen until
	/// the player first touches it.
	/// </summary>
	public bool newAmmoTouchedOnce;
	/// <summary>
	/// Shells get a random z torque between minus and plus this value.
	/// </summary>
	public float rotationMultiplier = 5f;
	public float bulletMoveDistance = 0.011f;
	/// <summary>
	/// Rate factor of the lerp in LoadBulletsIntoGun, multiplied by Time.deltaTime.
	/// </summary>
	public float moveSmoothing = 25f;
	/// <summary>
	/// Rounds left outside the chamber. Reloads and refills set it to 100, and each shot lowers it
	/// unless unlimitedAmmo is set.
	/// </summary>
	public int ammo = 100;
	public int zoomDirection;
	public int zoomPivot;
	/// <summary>
	/// Raised on every release. A shot stores it in currentTapReference, and ConstantFireTimer goes
	/// on firing only while the two still match, so a release ends the auto-fire chain.
	/// </summary>
	public int triggerTapReference;
	public int currentTapReference;
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	/// <summary>
	/// World x of the finger when the slide drag began; slideCalc is the return position plus the
	/// finger's movement since then.
	/// </summary>
	public float slideOffset;
	public float slideCalc;
	public float slideReturnPosition;
	public Vector3 slideReturnLocalPosition;
	public float triggerCalc;
	public float triggerReturnPosition;
	/// <summary>
	/// 1 at normal speed and 0.25 in slow motion. WaitForSeconds counts scaled time, so waits
	/// multiplied by it keep their real duration; lerp rates divided by it make up for the smaller
	/// deltaTime.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration;
	/// <summary>
	/// Low-pass filtered accelerometer axes, updated in FixedUpdate.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	/// <summary>
	/// Time of the last accepted shake; another shake is ignored until 0.5 s later.
	/// </summary>
	public float lastTime;
	public float topLockOffset;
	public float animationFrameTime;
	public Vector3 originalCameraPosition;
	public M2CameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	public Transform gunBodyTransform;
	public float speed = 5f;
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;
	/// <summary>
	/// Gunshot sources used in turn by Flash, so a new shot doesn't cut off the previous one until
	/// every source has been used.
	/// </summary>
	public AudioSource[] soundMaker;
	public AudioSource[] shellSoundMaker;
	/// <summary>
	/// Index of the next source in soundMaker; it wraps to 0 at the array length. shellSoundEmitter
	/// does the same for shellSoundMaker.
	/// </summary>
	private int soundEmitter;
	private int shellSoundEmitter;
	/// <summary>
	/// On pause it sets a 120000 ms continue window and ends the session; on resume it starts a
	/// session again.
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
	/// Finds the GUI objects by their hierarchy paths and loads the button textures from Resources.
	/// Start and the menu code use these without null checks, so each path has to exist in the
	/// scene.
	/// </summary>
	public virtual void Awake()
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
	
	public virtual void Start()
	{
		// Sets global gravity to -1 on y, about a tenth of the default, which slows the fall of
		// every rigidbody, including the ejected shells.
		Physics.gravity = new Vector3(0f, -1f, 0f);
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		// Base position for all camera moves; Update, the zoom lerps and ReturnCamera all aim at
		// offsets from this point.
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		ammo = 100;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// Runs as a coroutine because the resting positions are read after a delay.
		StartCoroutine(cacheReturnPosition());
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		// PlayerPrefs returns 0 for a missing key, so the control is inverted only when
		// SetThumbstick has stored -1; otherwise the regular direction is used.
		float dir = PlayerPrefs.GetFloat("thumbstickDirection");
		if (dir == -1f)
		{
			cameraControlScript.thumbstickDirection = -1f;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
			regularThumbstick = false;
		}
		else
		{
			cameraControlScript.thumbstickDirection = 1f;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
			regularThumbstick = true;
		}
		// Parents the flash, the shell spawn point and the link emitter to the gun body, so they
		// follow its tilt and animations.
		newMuzzleFlash.transform.parent = gunBody.transform;
		shellEjectParent.transform.parent = gunBody.transform;
		linkParticleEmitter.transform.parent = gunBody.transform;
		gunBodyTransform = gunRotater.transform;
		ammoTransform = ammoCrate.transform;
		// Parents the crate's drag collider to the crate so that it moves with the crate while it
		// is dragged or falls.
		ammoControlCollider.transform.parent = ammoTransform;
		// Resets time scale and slowMoFactor together, so a scene entered from slow motion starts
		// at normal speed with matching waits.
		Time.timeScale = 1;
		slowMoFactor = 1f;
	}
	
	public virtual IEnumerator cacheReturnPosition()
	{
		// Reads the resting positions 0.2 s after Start; until then slideReturnPosition and
		// ammoCrateReturnPosition are still 0.
		yield return new WaitForSeconds(0.2f);
		slideReturnPosition = slide.transform.position.x;
		slideReturnLocalPosition = slide.transform.localPosition;
		ammoCrateReturnPosition = ammoCrate.transform.localPosition.y;
		ammoCrateReturnPositionX = ammoCrate.transform.localPosition.x;
		lidControlColliderReturnPosition = -11.77f;
		lidControlColliderLowPosition = -11.8f;
		newAmmoCrateReturnPositionX = -3.32f;
		newAmmoCrateReturnPosition = -1.62f;
	}
	
	public virtual void FixedUpdate()
	{
		// Low-pass filter on the accelerometer: each step keeps 90% of the previous filtered
		// value and adds 10% of the new reading. A steady reading of 1.0 starting from 0 gives
		// 0.1, then 0.19, then 0.271.
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
		// The shake magnitude is taken from each raw axis minus its filtered value. A slow tilt
		// moves the filter along with it and stays small; a sudden jerk leaves a large gap.
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		float acceleration = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
		// Fires only when the shake magnitude reaches 2.2 and more than 0.5 s has passed since the
		// last accepted shake. A jolt at 10.0 s blocks further jolts until after 10.5 s.
		if (!(acceleration < 2.2f) && !(Time.time <= lastTime + 0.5f))
		{
			// A shake acts like the fire button, but only when no shot or busy sequence is
			// running.
			if (!needsBump && !isFiring && !isBusy)
			{
				FireFromButton();
			}
			if (needsBump)
			{
				needsBump = false;
				StartCoroutine(Bump());
			}
			lastTime = Time.time;
		}
	}
	
	public virtual void Update()
	{
		float rotation;
		int Rot;
		Vector3 temp;
		float newRotationZ;
		Vector3 tempVector;
		float rotationZ;
		Vector3 tempAngles;
		float difference;
		Vector3 tempVectorCamera;
		float newZoom;
		Vector3 ammoChainPositionTemp;
		Vector3 ammoChainPositionTemp2;
		Vector3 tempNewBoxPosition;
		// Each frame this block eases the camera toward the target for the current zoom or side
		// state, at deltaTime*25/slowMoFactor, so the speed is the same in slow motion.
		if (!zoomedIn)
		{
			if (!zoomedOut)
			{
				// When not zoomed, the camera eases toward the base position plus the side offsets
				// unless the silencer or knife is active.
				if (mainCamera.transform.position != originalCameraPosition + new Vector3(0f, 0f, viewDifferentOffset) && !silenced && !knifeActive)
				{
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				}
				// When the tilt control is not held, the gun body eases back to level.
				if (!tiltControlTouched)
				{
					// localEulerAngles returns z in 0 to 360, so a downward tilt of -20 reads as
					// 340. Values above 250 lerp up to 360 and others lerp down to 0, so the gun
					// returns the short way.
					rotation = gunBodyTransform.localEulerAngles.z;
					if (gunBodyTransform.localEulerAngles.z != 0)
					{
						if (!(Mathf.Abs(rotation) <= 0.05f))
						{
							if (!(rotation <= 250f))
							{
								newRotationZ = Mathf.Lerp(rotation, 360f, Time.deltaTime * 15 / slowMoFactor);
								tempVector = gunBodyTransform.localEulerAngles;
								tempVector.z = newRotationZ;
								gunBodyTransform.localEulerAngles = tempVector;
							}
							else
							{
								rotationZ = Mathf.Lerp(rotation, 0f, Time.deltaTime * 15 / slowMoFactor);
								tempAngles = gunBodyTransform.localEulerAngles;
								tempAngles.z = rotationZ;
								gunBodyTransform.localEulerAngles = tempAngles;
							}
						}
						else
						{
							// Snaps to exactly 0 once the angle is within 0.05 degrees, so the
							// lerp doesn't creep forever.
							Rot = 0;
							temp = gunBodyTransform.localEulerAngles;
							temp.z = Rot;
							gunBodyTransform.localEulerAngles = temp;
						}
					}
				}
			}
			else if (mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset))
			{
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
			}
		}
		else if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
		{
			newZoom = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
			tempVectorCamera = cameraTransform.position;
			tempVectorCamera.z = newZoom;
			cameraTransform.position = tempVectorCamera;
		}
		if (Input.GetKeyUp(KeyCode.Escape) && firstTouch)
		{
			// Restores normal time before the scene change so the next scene doesn't start in slow
			// motion; the "LoadLevel" pref names the scene that "Loading" goes to.
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.033f;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			GetComponent<AudioSource>().PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		if (Input.GetKeyUp(KeyCode.Menu) && firstTouch)
		{
			GetComponent<AudioSource>().PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
		}
		// A detached crate falls faster each frame while it is not held. When it drops below local
		// y -7 it is treated as gone and GetNewAmmo starts.
		if (!ammoAttached && ammoOnscreen)
		{
			if (!ammoControlTouched)
			{
				ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoTransform.localPosition.y - (0.05f + ammoAcceleration), ammoTransform.localPosition.z);
				ammoAcceleration += 0.015f;
			}
			if (!(ammoTransform.localPosition.y >= -7f))
			{
				ammoOnscreen = false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration = 0f;
			}
		}
		if (!ammoAttached && newAmmoOnscreen)
		{
			// A replacement crate falls only after it has been grabbed once and let go.
			if (!ammoControlTouched && newAmmoTouchedOnce)
			{
				ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoTransform.localPosition.y - (0.05f + ammoAcceleration), ammoTransform.localPosition.z);
				ammoAcceleration += 0.015f;
			}
			if (!(ammoTransform.localPosition.y >= -7f))
			{
				newAmmoOnscreen = false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration = 0f;
			}
		}
		// Once a slide drag reaches below -0.33, the slide snaps to -0.332 and the pull sound
		// plays. hammerSoundHasTriggered keeps this to once per pull and marks the pull as full
		// for the release handler.
		if (userSliding == true && !(slideCalc >= -0.33f) && !hammerSoundHasTriggered)
		{
			slide.transform.position = new Vector3(-0.332f, slide.transform.position.y, slide.transform.position.z);
			GetComponent<AudioSource>().PlayOneShot(pullBack);
			hammerSoundHasTriggered = true;
			if (ammo > 0)
			{
				TutorialStep(2);
			}
			else
			{
				TutorialStep(3);
			}
			// A full pull with a round already chambered clears it through EjectBullet, but only
			// when no shot is in progress.
			if (chambered && !isFiring)
			{
				EjectBullet();
			}
		}
		// A press hit-tests every GUI control in turn at the press point, so overlapping controls
		// can all react to one press. In the settings menu only the menu controls are tested.
		if (Input.GetMouseButtonDown(0) && firstTouch)
		{
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			if (!isSettingsMenu)
			{
				CheckTutorial();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				CheckColliders();
				CheckOtherSide();
			}
			else
			{
				if (isAccessoriesMenu)
				{
					CheckSilencer();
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
					CheckBackToGunSelection();
				}
			}
		}
		if (Input.GetMouseButtonUp(0))
		{
			if (firstTouch)
			{
				// Raising the tap reference on release breaks any running ConstantFireTimer chain,
				// which ends auto fire.
				triggerTapReference++;
				triggerHeldDown = false;
				StartCoroutine(AutoFireHold());
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				if (!isSettingsMenu)
				{
					if (userSliding == true)
					{
						// Release sound volume scales with pull depth: -slideCalc is clamped to 0
						// to 0.08 and divided by 0.08, so slideCalc -0.04 gives 0.5 and any pull
						// past -0.08 gives full volume.
						difference = -slideCalc;
						difference = Mathf.Clamp(difference, 0f, 0.08f);
						difference /= 0.08f;
						userSliding = false;
						GetComponent<AudioSource>().PlayOneShot(letGo, difference);
						topLock = false;
						topLockOffset = 0f;
						// Only a full pull chambers a round. With ammo 100 the release chambers
						// one and leaves 99; with ammo 0 the chamber is cleared.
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
							}
						}
						hammerSoundHasTriggered = false;
						slideOffsetCalc = false;
						// The slide returns to the local position cached by cacheReturnPosition,
						// whatever the world-space drag set.
						slide.transform.localPosition = slideReturnLocalPosition;
					}
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					Rot = 0;
					temp = triggerFront.transform.localEulerAngles;
					temp.z = Rot;
					triggerFront.transform.localEulerAngles = temp;
					tiltControlTouched = false;
					lidControlTouched = false;
					// A crate released while still attached snaps back to its resting height, with
					// the reload sound.
					if (ammoControlTouched)
					{
						if (ammoAttached)
						{
							tempNewBoxPosition = ammoTransform.localPosition;
							tempNewBoxPosition.y = ammoCrateReturnPosition;
							ammoTransform.localPosition = tempNewBoxPosition;
							GetComponent<AudioSource>().PlayOneShot(reload3);
						}
						ammoControlTouched = false;
					}
					// On release while guiding a new belt, a chain below the loaded height that
					// was never lifted goes back to the loading position. A chain lifted above the
					// gun counts as loaded and refills ammo to 100.
					if (ammoNeedsGuiding && !ammoChainInBox && !ammoChainLoaded)
					{
						if (!(ammoChainTransform.localPosition.y >= ammoChainLoadedPosition) && !ammoChainLiftedAboveGun)
						{
							ammoChainInBox = true;
							ammoChainPositionTemp = ammoChainTransform.localPosition;
							ammoChainPositionTemp.y = ammoChainLoadingPosition;
							ammoChainTransform.localPosition = ammoChainPositionTemp;
							TutorialStep(3);
						}
						if (ammoChainLiftedAboveGun)
						{
							ammoChainLiftedAboveGun = false;
							ammoChainPositionTemp2 = ammoChainTransform.localPosition;
							ammoChainPositionTemp2.y = ammoChainLoadedPosition;
							ammoChainTransform.localPosition = ammoChainPositionTemp2;
							ammoChainLoaded = true;
							ammo = 100;
							ammoNeedsGuiding = false;
							TutorialStep(3);
						}
					}
					ammoAttaching = false;
					// Re-enables the colliders that firing and drags turned off, so the next press
					// can raycast them again.
					gunBodyColliders.SetActiveRecursively(true);
					triggerControlCollider.active = true;
					lidControlCollider.active = true;
					tripodColliders.SetActiveRecursively(true);
				}
			}
			else
			{
				// The first release of the scene only sets firstTouch.
				firstTouch = true;
			}
		}
		if (Input.GetMouseButton(0))
		{
			if (firstTouch)
			{
				mouseX = (int)Input.mousePosition.x;
				mouseY = (int)Input.mousePosition.y;
				if (!isSettingsMenu)
				{
					// Drag handling runs every frame the button is held, not only on the press
					// frame.
					SlideTouch();
				}
			}
		}
	}
	
	public virtual void CheckZoom()
	{
		// zooming keeps a second press from starting a competing field-of-view animation.
		if (GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming)
		{
			StartCoroutine(Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Goes back to gun selection through the loading scene and resets time scale and the fixed
	/// step first, as the Escape handler does.
	/// </summary>
	public virtual void CheckBackToGunSelection()
	{
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			Time.fixedDeltaTime = 0.033f;
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			GetComponent<AudioSource>().PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}
	
	public virtual IEnumerator Zoom()
	{
		// Zooming out steps the field of view from 9 to 17 in whole degrees, one step per 0.016 s
		// of real time, then sets 18.25 and re-enables the tilt control.
		if (zoomedIn)
		{
			zooming = true;
			zoomedIn = false;
			cameraControlScript.zoomedIn = false;
			if (!silenced && !knifeActive)
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
			}
			else
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			}
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			float i = 9.0f;
			while (i < 18)
			{
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				i += 1;
			}
			tiltControlCollider.active = true;
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		}
		else
		{
			// Zooming in steps the field of view from 18.2 down to 10.2, then sets 9.175. The tilt
			// collider stays off while zoomed, because the trigger is then fired by dragging in
			// SlideTouch.
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
			float i = 18.20f;
			while (i > 10)
			{
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				i -= 1;
			}
			mainCamera.fieldOfView = 9.175f;
			tiltControlCollider.active = false;
			zooming = false;
		}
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
	/// Toggles slow motion. The time scale (0.25), slowMoFactor, the touch pad factor, the muzzle
	/// animation flag, audio pitch and the fixed physics step all change together, and the other
	/// coroutines depend on them staying in step.
	/// </summary>
	public virtual void SlowMo()
	{
		if (isSlowMo)
		{
			GetComponent<AudioSource>().PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.guiTexture.texture = fastMo2DTexture;
			GetComponent<AudioSource>().pitch = 1;
			Time.timeScale = 1;
			slowMoFactor = 1;
			cameraControlScript.speed = 1;
			animationFrameTime = 0.016f;
			Time.fixedDeltaTime = 0.033f;
		}
		else
		{
			GetComponent<AudioSource>().PlayOneShot(menuSound2);
			isSlowMo = true;
			newMuzzleAnimationScript.isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			slowMoGUI.guiTexture.texture = slowMo2DTexture;
			// With a time scale of 0.25 and slowMoFactor 0.25, a wait of 0.016*slowMoFactor still
			// lasts 0.016 s of real time.
			Time.timeScale = 0.25f;
			slowMoFactor = 0.25f;
			GetComponent<AudioSource>().pitch = 0.75f;
			cameraControlScript.speed = 2;
			animationFrameTime = 0.01f;
			Time.fixedDeltaTime = 0.016f;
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
	/// Switching to unlimited ammo also refills to 100. The firing code stops lowering ammo while
	/// unlimitedAmmo is set.
	/// </summary>
	public virtual void LimitAmmo()
	{
		if (unlimitedAmmo)
		{
			GetComponent<AudioSource>().PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture;
		}
		else
		{
			GetComponent<AudioSource>().PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.guiTexture.texture = unlimitedAmmoTexture;
			ammo = 100;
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
	/// Stores the choice under "thumbstickDirection" so that Start restores it in the next session.
	/// </summary>
	public virtual void SetThumbstick()
	{
		if (regularThumbstick)
		{
			GetComponent<AudioSource>().PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1f);
			cameraControlScript.thumbstickDirection = -1f;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		}
		else
		{
			GetComponent<AudioSource>().PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1f);
			cameraControlScript.thumbstickDirection = 1f;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
		}
	}
	
	public virtual void CheckAccessories()
	{
	}
	
	/// <summary>
	/// Swaps the settings panel for the accessories panel; isAccessoriesMenu sends later presses to
	/// the accessory checks in Update.
	/// </summary>
	public virtual void ChooseAccessories()
	{
		isAccessoriesMenu = true;
		GetComponent<AudioSource>().PlayOneShot(menuSound2);
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		accessoriesMenuGUI.guiTexture.enabled = true;
		knifeAttachedGUI.guiTexture.enabled = true;
	}
	
	public virtual void CheckSilencer()
	{
	}
	
	/// <summary>
	/// Toggles the silencer flag here and in the camera script, and shows or hides the knife object
	/// with it. When not zoomed, turning it off hides the touch pad and eases the camera back to
	/// its base position.
	/// </summary>
	public virtual void ToggleSilencer()
	{
		if (silenced)
		{
			silenced = false;
			cameraControlScript.silenced = false;
			GetComponent<AudioSource>().PlayOneShot(menuSound1);
			silencerAttachedGUI.guiTexture.texture = silencerDetachedTexture;
			knife.active = false;
			if (!zoomedIn && !zoomedOut)
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				StartCoroutine(ReturnCamera());
			}
		}
		else
		{
			silenced = true;
			cameraControlScript.silenced = true;
			GetComponent<AudioSource>().PlayOneShot(menuSound2);
			silencerAttachedGUI.guiTexture.texture = silencerAttachedTexture;
			knife.active = true;
			if (!zoomedIn && !zoomedOut)
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			}
		}
	}
	
	public virtual void CheckKnife()
	{
	}
	
	/// <summary>
	/// Same pattern as ToggleSilencer, driven by knifeActive and its GUI texture.
	/// </summary>
	public virtual void ToggleKnife()
	{
		if (knifeActive)
		{
			knifeActive = false;
			cameraControlScript.knifeActive = false;
			GetComponent<AudioSource>().PlayOneShot(menuSound1);
			knifeAttachedGUI.guiTexture.texture = silencerDetachedTexture;
			knife.active = false;
			if (!zoomedIn && !zoomedOut)
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				StartCoroutine(ReturnCamera());
			}
		}
		else
		{
			knifeActive = true;
			cameraControlScript.knifeActive = true;
			GetComponent<AudioSource>().PlayOneShot(menuSound2);
			knifeAttachedGUI.guiTexture.texture = silencerAttachedTexture;
			knife.active = true;
			if (!zoomedIn && !zoomedOut)
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			}
		}
	}
	
	/// <summary>
	/// Eases the camera toward the base position over 31 steps of 0.016 s real time. It ignores the
	/// side offsets, which Update applies again once the silencer and knife are off.
	/// </summary>
	public virtual IEnumerator ReturnCamera()
	{
		int i = 1;
		while (i < 32)
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
			i++;
		}
	}
	
	public virtual void CheckOtherSide()
	{
		if (otherSideGUI.guiTexture.HitTest(fingerPos))
		{
			// movingToOtherSide blocks a new flip until the current one has fully finished.
			if (!movingToOtherSide)
			{
				StartCoroutine(ToggleOtherSide());
			}
		}
	}
	
	/// <summary>
	/// Flips the view to the other side of the gun in two phases. First the camera target rises and
	/// moves back for 0.25 s of real time. Then the renderers are swapped, the camera turns 180
	/// degrees and the offsets are set for the new side. A final 0.2 s wait lets the camera settle
	/// before another flip is allowed.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide()
	{
		Vector3 cameraAngles;
		movingToOtherSide = true;
		if (viewNormal)
		{
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunFront.renderer.enabled = false;
			gunBack.renderer.enabled = true;
			barrel.renderer.enabled = false;
			barrelOtherSide.renderer.enabled = true;
			lid.renderer.enabled = false;
			lidOtherSide.renderer.enabled = true;
			rearHandle.renderer.enabled = false;
			rearHandleOtherSide.renderer.enabled = true;
			rearKnobs.renderer.enabled = false;
			rearKnobsOtherSide.renderer.enabled = true;
			triggerFront.renderer.enabled = false;
			triggerFrontOtherSide.renderer.enabled = true;
			tripod.renderer.enabled = false;
			tripodOtherSide.renderer.enabled = true;
			ammoCrate.renderer.enabled = false;
			ammoCrateOtherSide.renderer.enabled = true;
			ammoChainHider.renderer.enabled = false;
			sightsBack.renderer.enabled = false;
			sightsBackOtherSide.renderer.enabled = true;
			ammoChain.renderer.enabled = false;
			// On the far side the near-side belt frames are hidden, and only frame 0 of the
			// far-side set is shown, and only when rounds remain.
			foreach (GameObject ammoframe in ammoLoopFrames)
			{
				ammoframe.renderer.enabled = false;
			}
			if (ammo > 0)
			{
				ammoLoopFramesOtherSide[0].renderer.enabled = true;
			}
			// The muzzle flash moves to x -7.12 on the far side and back to -7.02 on the near
			// side.
			newMuzzleFlash.transform.localPosition = new Vector3(-7.12f, newMuzzleFlash.transform.localPosition.y, newMuzzleFlash.transform.localPosition.z);
			// Re-applies the current tutorial step so that the arrow and trigger hints move to the
			// positions for this side.
			if (isTutorialOn)
			{
				TutorialStep(tutorialStep);
			}
			cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 180;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 3.35f;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
		else
		{
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunFront.renderer.enabled = true;
			gunBack.renderer.enabled = false;
			barrel.renderer.enabled = true;
			barrelOtherSide.renderer.enabled = false;
			lid.renderer.enabled = true;
			lidOtherSide.renderer.enabled = false;
			rearHandle.renderer.enabled = true;
			rearHandleOtherSide.renderer.enabled = false;
			rearKnobs.renderer.enabled = true;
			rearKnobsOtherSide.renderer.enabled = false;
			triggerFront.renderer.enabled = true;
			triggerFrontOtherSide.renderer.enabled = false;
			tripod.renderer.enabled = true;
			tripodOtherSide.renderer.enabled = false;
			ammoCrate.renderer.enabled = true;
			ammoCrateOtherSide.renderer.enabled = false;
			ammoChainHider.renderer.enabled = true;
			sightsBack.renderer.enabled = true;
			sightsBackOtherSide.renderer.enabled = false;
			foreach (GameObject ammoframe in ammoLoopFramesOtherSide)
			{
				ammoframe.renderer.enabled = false;
			}
			if (ammo > 0)
			{
				// On the near side an open lid shows the loose chain; otherwise it shows belt loop
				// frame 0.
				if (lidOpen)
				{
					ammoChain.renderer.enabled = true;
				}
				else
				{
					ammoLoopFrames[0].renderer.enabled = true;
				}
			}
			newMuzzleFlash.transform.localPosition = new Vector3(-7.02f, newMuzzleFlash.transform.localPosition.y, newMuzzleFlash.transform.localPosition.z);
			if (isTutorialOn)
			{
				TutorialStep(tutorialStep);
			}
			cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 0;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
	}
	
	public virtual void CheckSettings()
	{
		// isBusy stays true until the frame after a toggle. This keeps the CheckSettings call that
		// follows CheckCloseSettings on the same press from reopening a menu it just closed.
		if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
		{
			StartCoroutine(ToggleSettings());
		}
	}
	
	/// <summary>
	/// Opening the menu swaps the side-flip button for the menu items and turns the tutorial off if
	/// it is on. Closing reverses the swap.
	/// </summary>
	public virtual IEnumerator ToggleSettings()
	{
		isBusy = true;
		if (isSettingsMenu)
		{
			GetComponent<AudioSource>().PlayOneShot(menuSound1);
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
		{
			GetComponent<AudioSource>().PlayOneShot(menuSound2);
			isSettingsMenu = true;
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled = true;
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;
			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;
			if (isTutorialOn)
			{
				ToggleTutorialObjects();
			}
		}
		yield return null;
		isBusy = false;
	}
	
	public virtual void CheckCloseSettings()
	{
		// Closes the menu on a press outside the panel that isn't on the gun-selection control, or
		// on a press on the close control.
		if ((!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos)) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine(ToggleSettings());
		}
	}
	
	public virtual void CheckTutorial()
	{
		if (GUITutorialButton.guiTexture.HitTest(fingerPos))
		{
			ToggleTutorialObjects();
		}
	}
	
	public virtual void ToggleTutorialObjects()
	{
		// Turning the tutorial on leaves slow motion and zooms out first, because the hint
		// positions assume the normal view. If the silencer is on, the zoomedOut case turns it off
		// instead.
		if (!isTutorialOn)
		{
			if (isSlowMo)
			{
				SlowMo();
			}
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.guiTexture.enabled = true;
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
				else if (zoomedIn)
				{
					StartCoroutine(Zoom());
				}
			}
			TutorialStep(tutorialStep);
		}
		else
		{
			// Turning the tutorial off hides the text and arrows at once, but fades out any hint
			// that is still showing.
			isTutorialOn = false;
			tutorialText.guiTexture.enabled = false;
			TutorialArrow.guiTexture.enabled = false;
			TutorialArrowVertical.guiTexture.enabled = false;
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
			if (TutorialTrigger.guiTexture.enabled)
			{
				StartCoroutine(FadeOut(TutorialTrigger));
			}
			if (TutorialSlide.guiTexture.enabled)
			{
				StartCoroutine(FadeOut(TutorialSlide));
			}
		}
	}
	
	/// <summary>
	/// Slides the arrow toward arrowDestination every 0.016 s until tutorialStep changes or the
	/// tutorial is turned off. arrowAnimating keeps TutorialStep from starting a second loop.
	/// </summary>
	public virtual IEnumerator AnimateArrow()
	{
		TutorialArrow.guiTexture.enabled = true;
		Transform arrowTransform = TutorialArrow.transform;
		float newPositionX;
		Vector3 tempVector;
		if (tutorialStep == 1)
		{
			arrowAnimating = true;
			while (tutorialStep == 1 && isTutorialOn)
			{
				tempVector = arrowTransform.position;
				tempVector.x = newPositionX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
				arrowTransform.position = tempVector;
				yield return new WaitForSeconds(0.016f);
			}
			arrowAnimating = false;
		}
		if (tutorialStep == 8)
		{
			arrowAnimating = true;
			while (tutorialStep == 8 && isTutorialOn)
			{
				tempVector = arrowTransform.position;
				tempVector.x = newPositionX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
				arrowTransform.position = tempVector;
				yield return new WaitForSeconds(0.016f);
			}
			arrowAnimating = false;
		}
	}
	
	/// <summary>
	/// Vertical version of AnimateArrow: it moves y toward arrowDestinationVertical while the step
	/// it started on stays current.
	/// </summary>
	public virtual IEnumerator AnimateArrowVertical()
	{
		TutorialArrowVertical.guiTexture.enabled = true;
		Transform arrowTransformVertical = TutorialArrowVertical.transform;
		float newPositionX;
		Vector3 tempVector;
		if (tutorialStep == 4)
		{
			arrowAnimatingVertical = true;
			while (tutorialStep == 4 && isTutorialOn)
			{
				tempVector = arrowTransformVertical.position;
				tempVector.y = newPositionX = Mathf.Lerp(arrowTransformVertical.position.y, arrowDestinationVertical, Time.deltaTime * 4 / slowMoFactor);
				arrowTransformVertical.position = tempVector;
				yield return new WaitForSeconds(0.016f);
			}
			arrowAnimatingVertical = false;
		}
		if (tutorialStep == 5)
		{
			arrowAnimatingVertical = true;
			while (tutorialStep == 5 && isTutorialOn)
			{
				tempVector = arrowTransformVertical.position;
				tempVector.y = newPositionX = Mathf.Lerp(arrowTransformVertical.position.y, arrowDestinationVertical, Time.deltaTime * 4 / slowMoFactor);
				arrowTransformVertical.position = tempVector;
				yield return new WaitForSeconds(0.016f);
			}
			arrowAnimatingVertical = false;
		}
	}
	
	public virtual void CheckFireButton()
	{
		if (GUIFireButton.guiTexture.HitTest(fingerPos))
		{
			// A press within the 0.11 s autoFireHold window keeps the stale tap reference, so it
			// fires once but doesn't start auto fire.
			if (!autoFireHold)
			{
				currentTapReference = triggerTapReference;
			}
			triggerHeldDown = true;
			if (!isBusy && !isFiring)
			{
				FireFromButton();
			}
			GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
		}
	}
	
	public virtual IEnumerator AutoFireHold()
	{
		autoFireHold = true;
		yield return new WaitForSeconds(0.11f);
		autoFireHold = false;
	}
	
	/// <summary>
	/// Fires one round from the button or a shake. It only runs when not busy and the lid is closed
	/// and still, and pulls the trigger model to -25 degrees.
	/// </summary>
	public virtual void FireFromButton()
	{
		int Rot;
		Vector3 temp;
		if (!isBusy && !lidOpen && !lidAnimating)
		{
			if (chambered)
			{
				gunBodyColliders.SetActiveRecursively(false);
				triggerControlCollider.active = false;
				Rot = -25;
				temp = triggerFront.transform.localEulerAngles;
				temp.z = Rot;
				triggerFront.transform.localEulerAngles = temp;
				FireGun();
				StartCoroutine(ConstantFireTimer());
				// Ammo is checked after the shot, so the chamber always holds one round beyond the
				// counter. With ammo 1 the shot leaves 0 and stays chambered; the next shot clears
				// the chamber, so N counted rounds give N+1 shots.
				if (ammo == 0)
				{
					chambered = false;
				}
				if (ammo > 0 && !unlimitedAmmo)
				{
					ammo--;
				}
				if (unlimitedAmmo && needsBump)
				{
					chambered = false;
				}
				StartCoroutine(triggerHold());
			}
			else
			{
				GetComponent<AudioSource>().PlayOneShot(emptyClick);
			}
		}
	}
	
	/// <summary>
	/// After 0.075 s (scaled), fires again if the press that started the chain has not been
	/// released. CheckAutoFire restarts this timer, so holding fires about 13 shots per second at
	/// normal speed.
	/// </summary>
	public virtual IEnumerator ConstantFireTimer()
	{
		yield return new WaitForSeconds(0.075f);
		if (triggerTapReference == currentTapReference)
		{
			CheckAutoFire();
		}
	}
	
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
				if (ammo > 0 && !unlimitedAmmo)
				{
					ammo--;
				}
				if (unlimitedAmmo && needsBump)
				{
					chambered = false;
				}
			}
			else
			{
				GetComponent<AudioSource>().PlayOneShot(emptyClick);
			}
		}
	}
	
	public virtual void CheckReloadButton()
	{
		if (GUIControlReload.guiTexture.HitTest(fingerPos))
		{
			cameraControlScript.SetNavigate(false);
			if (!isBusy)
			{
				StartCoroutine(Reload());
			}
		}
	}
	
	/// <summary>
	/// Reload sets ammo to 0 and opens a closed lid, waiting 0.5 s for it. A waiting replacement
	/// crate is loaded through "LoadFromAppear". An attached crate is unloaded and reloaded, and
	/// its chain is pushed up and settled before the lid closes. Each path refills ammo to 100.
	/// </summary>
	public virtual IEnumerator Reload()
	{
		float ammoChainPosition;
		Vector3 ammoChainPositionTemp;
		float ChainLoadingX;
		Vector3 ChainLoadingXTemp;
		float ChainLoadedX;
		Vector3 ChainLoadedXTemp;
		GetComponent<AudioSource>().PlayOneShot(reload3);
		ammo = 0;
		if (!lidOpen)
		{
			StartCoroutine(OpenLid());
			yield return new WaitForSeconds(0.5f);
		}
		if (!ammoAttached)
		{
			// An unattached crate is loaded only when a replacement is on screen; with no
			// replacement, only the lid opens.
			if (newAmmoOnscreen)
			{
				gunBody.animation.Play("LoadFromAppear");
				yield return new WaitForSeconds(1.1f);
				GetComponent<AudioSource>().PlayOneShot(ammoBoxAttach);
				StartCoroutine(LoadBulletsIntoGun());
				yield return new WaitForSeconds(0.5f);
				isBusy = false;
				ammo = 100;
				newAmmoOnscreen = false;
				AttachAmmoChain();
				reloadCalled = false;
			}
		}
		else
		{
			if (!isBusy && !isFiring)
			{
				isBusy = true;
				gunBody.animation.Rewind("UnloadAuto");
				gunBody.animation.Play("UnloadAuto");
				if (ammo > 0)
				{
					if (viewNormal)
					{
						ammoChainLoad.renderer.enabled = true;
					}
					else
					{
						ammoLoopFramesOtherSide[0].renderer.enabled = true;
					}
				}
				ammoControlCollider.active = false;
				ammoAttached = true;
				yield return new WaitForSeconds(1.1f);
				GetComponent<AudioSource>().PlayOneShot(ammoBoxDrop);
				ammoChainPosition = ammoChainLoadingPosition;
				ammoChainPositionTemp = ammoChainTransform.localPosition;
				ammoChainPositionTemp.y = ammoChainPosition;
				ammoChainTransform.localPosition = ammoChainPositionTemp;
				ammoChainLoad.renderer.enabled = true;
				gunBody.animation.Rewind("LoadAuto");
				gunBody.animation.Play("LoadAuto");
				yield return new WaitForSeconds(1.8f);
				// Pushes the chain from y 0.149 to 0.649 in steps of 0.05, one per frame, then
				// drops it from 0.7 to about 0.6 over three frames before snapping to the loaded
				// position.
				ChainLoadingX = 0.149f;
				while (ChainLoadingX < 0.7f)
				{
					ChainLoadingXTemp = ammoChainTransform.localPosition;
					ChainLoadingXTemp.y = ChainLoadingX;
					ammoChainTransform.localPosition = ChainLoadingXTemp;
					yield return null;
					ChainLoadingX += 0.05f;
				}
				ChainLoadingX = 0.7f;
				while (ChainLoadingX > 0.59f)
				{
					ChainLoadingXTemp = ammoChainTransform.localPosition;
					ChainLoadingXTemp.y = ChainLoadingX;
					ammoChainTransform.localPosition = ChainLoadingXTemp;
					yield return null;
					ChainLoadingX -= 0.05f;
				}
				ChainLoadedX = ammoChainLoadedPosition;
				ChainLoadedXTemp = ammoChainTransform.localPosition;
				ChainLoadedXTemp.y = ChainLoadedX;
				ammoChainTransform.localPosition = ChainLoadedXTemp;
				isBusy = false;
				ammo = 100;
				newAmmoOnscreen = false;
				yield return new WaitForSeconds(0.25f);
				StartCoroutine(CloseLid());
				reloadCalled = false;
			}
		}
		// Points the tutorial at the slide when no round is chambered and at the trigger when one
		// is.
		if (!chambered)
		{
			TutorialStep(1);
		}
		else
		{
			TutorialStep(2);
		}
	}
	
	/// <summary>
	/// Eases the loose chain toward the loaded height over 32 steps of 0.016 s real time, then
	/// swaps in belt frame 0 and cycles the belt once.
	/// </summary>
	public virtual IEnumerator LoadBulletsIntoGun()
	{
		Vector3 crateTemp;
		float newPositionY;
		int i = 0;
		while (i < 32)
		{
			crateTemp = ammoChainLoad.transform.localPosition;
			crateTemp.y = newPositionY = Mathf.Lerp(ammoChainLoad.transform.localPosition.y, ammoChainLoadedPosition, Time.deltaTime * moveSmoothing);
			ammoChainLoad.transform.localPosition = crateTemp;
			yield return new WaitForSeconds(0.016f * slowMoFactor);
			i += 1;
		}
		ammoChainLoad.renderer.enabled = false;
		ammoLoopFrames[0].renderer.enabled = true;
		StartCoroutine(AnimateBullets());
		GetComponent<AudioSource>().PlayOneShot(ammoChainAttach);
	}
	
	/// <summary>
	/// A shake refill: it sets ammo to 100 and plays the bump animation variant that topLock
	/// selects.
	/// </summary>
	public virtual IEnumerator Bump()
	{
		ammo = 100;
		GetComponent<AudioSource>().PlayOneShot(reload3);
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
	
	public virtual void CheckColliders()
	{
		int Rot;
		Vector3 temp;
		if (!isFiring)
		{
			// Casts from the press point for at most 5 units. When not zoomed the trigger fires on
			// a tap here; when zoomed it has to be dragged in SlideTouch.
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = default(RaycastHit);
			if (Physics.Raycast(ray, out hit, 5f))
			{
				if (hit.collider.name == "TriggerControl" && !zoomedIn)
				{
					triggerHeldDown = true;
					gunBodyColliders.SetActiveRecursively(false);
					triggerControlCollider.active = false;
					cameraControlScript.SetNavigate(false);
					// The tap reference is stored here so that ConstantFireTimer can tell whether
					// this same press is still held.
					if (!autoFireHold)
					{
						currentTapReference = triggerTapReference;
					}
					if (!isBusy && !lidOpen && !lidAnimating)
					{
						if (chambered)
						{
							Rot = -25;
							temp = triggerFront.transform.localEulerAngles;
							temp.z = Rot;
							triggerFront.transform.localEulerAngles = temp;
							FireGun();
							StartCoroutine(ConstantFireTimer());
							if (ammo == 0)
							{
								chambered = false;
							}
							if (ammo > 0 && !unlimitedAmmo)
							{
								ammo--;
							}
							if (unlimitedAmmo && needsBump)
							{
								chambered = false;
							}
							StartCoroutine(triggerHold());
						}
						else
						{
							GetComponent<AudioSource>().PlayOneShot(emptyClick);
						}
					}
				}
				if (hit.collider.name == "SightsControl" && !sightsAnimating)
				{
					if (!sightsUp)
					{
						StartCoroutine(ActivateSights());
					}
					else
					{
						StartCoroutine(DeactivateSights());
					}
				}
			}
		}
	}

	/// <summary>
	/// Folds the sights from 0 to 87 degrees in 3-degree steps, one per frame (30 frames), then
	/// snaps to exactly 90.
	/// </summary>
	public virtual IEnumerator DeactivateSights()
	{
		Vector3 temp;
		float newRotationZ;
		int Rot;
		sightsAnimating = true;
		sightsUp = false;
		GetComponent<AudioSource>().PlayOneShot(menuSound2);
		float i = 0;
		while (i < 90)
		{
			temp = sightsTransform.localEulerAngles;
			temp.z = newRotationZ = i;
			sightsTransform.localEulerAngles = temp;
			yield return null;
			i += 3;
		}
		Rot = 90;
		temp = sightsTransform.localEulerAngles;
		temp.z = Rot;
		sightsTransform.localEulerAngles = temp;
		sightsAnimating = false;
	}
	
	/// <summary>
	/// Raises the sights from 90 to 3 degrees in 3-degree steps, one per frame, then snaps to 0.
	/// </summary>
	public virtual IEnumerator ActivateSights()
	{
		Vector3 temp;
		float newRotationZ;
		int Rot;
		sightsAnimating = true;
		sightsUp = true;
		GetComponent<AudioSource>().PlayOneShot(menuSound1);
		float i = 90f;
		while (i > 0)
		{
			temp = sightsTransform.localEulerAngles;
			temp.z = newRotationZ = i;
			sightsTransform.localEulerAngles = temp;
			yield return null;
			i -= 3;
		}
		Rot = 0;
		temp = sightsTransform.localEulerAngles;
		temp.z = Rot;
		sightsTransform.localEulerAngles = temp;
		sightsAnimating = false;
	}
	
	/// <summary>
	/// Starts the fire animation, the belt cycle, the shell ejection and the flash for one shot.
	/// AnimateBullets reads ammo before its first wait, so it sees the count from before the caller
	/// lowers it.
	/// </summary>
	public virtual void FireGun()
	{
		if (isTutorialOn && !firstBulletFired)
		{
			firstBulletFired = false;
			StartCoroutine(FadeOut(TutorialTrigger));
		}
		if (ammo == 0)
		{
			TutorialStep(3);
		}
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		StartCoroutine(AnimateBullets());
		StartCoroutine(EjectShell());
		Flash();
	}
	
	public virtual IEnumerator EjectShell()
	{
		linkParticleEmitter.Emit(1);
		GameObject shellPrefab = null;
		// Random.Range with int arguments excludes the upper bound, so one of the three shell
		// prefabs is picked at random.
		int RandomShell = UnityEngine.Random.Range(0, 3);
		if (RandomShell == 0)
		{
			shellPrefab = Instantiate(physicsShellPrefab, shellEjectParent.transform.position, shellEjectParent.transform.rotation) as GameObject;
		}
		else if (RandomShell == 1)
		{
			shellPrefab = Instantiate(physicsShellPrefab2, shellEjectParent.transform.position, shellEjectParent.transform.rotation) as GameObject;
		}
		else if (RandomShell == 2)
		{
			shellPrefab = Instantiate(physicsShellPrefab3, shellEjectParent.transform.position, shellEjectParent.transform.rotation) as GameObject;
		}
		// In slow motion the shell gets twice the push and twice the sideways spread.
		if (!isSlowMo)
		{
			shellPrefab.rigidbody.AddForce((shellPrefab.transform.TransformDirection(Vector3.up) * -0.085f) + new Vector3(UnityEngine.Random.Range(-0.04f, 0.04f), 0, 0));
			shellPrefab.rigidbody.AddTorque(0, 0, UnityEngine.Random.Range(-rotationMultiplier, rotationMultiplier));
		}
		else
		{
			shellPrefab.rigidbody.AddForce((shellPrefab.transform.TransformDirection(Vector3.up) * -0.17f) + new Vector3(UnityEngine.Random.Range(-0.08f, 0.08f), 0, 0));
			shellPrefab.rigidbody.AddTorque(0, 0, UnityEngine.Random.Range(-rotationMultiplier, rotationMultiplier));
		}
		// The shell sound plays 0.3 s (scaled) after ejection, rotating through shellSoundMaker as
		// Flash does with soundMaker.
		yield return new WaitForSeconds(0.3f);
		shellSoundMaker[shellSoundEmitter].Stop();
		shellSoundMaker[shellSoundEmitter].Play();
		shellSoundEmitter++;
		if (shellSoundEmitter == shellSoundMaker.Length)
		{
			shellSoundEmitter = 0;
		}
	}
	
	public virtual void UpdateClip()
	{
	}
	
	/// <summary>
	/// A silenced shot only plays the silenced clip and returns, with no muzzle flash. Otherwise it
	/// restarts the flash animation at frame 0 and plays the next source in the round-robin.
	/// </summary>
	public virtual void Flash()
	{
		if (silenced)
		{
			GetComponent<AudioSource>().PlayOneShot(silencedGunShot);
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
	
	public virtual void EjectBullet()
	{
	}
	
	/// <summary>
	/// Keeps isFiring set for 0.2 s (scaled) after a shot, which blocks shake firing and trigger
	/// raycasts during that time.
	/// </summary>
	public virtual IEnumerator triggerHold()
	{
		isFiring = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
	}
	
	public virtual void SlideTouch()
	{
		Vector3 tempVector2;
		float newRotationZ;
		Vector3 tempAngles;
		float Rot;
		Vector3 temp;
		float ammoControlOffsetY;
		Vector3 tempAmmoBoxPosition;
		float ChainLoadingX;
		Vector3 ChainLoadingXTemp;
		float ammoBoxOffsetX;
		float newAmmoOffsetX;
		Vector3 newAmmoTempVector;
		Vector3 newAmmoTempVectorX;
		Vector2 ammoBoxPosition;
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = default(RaycastHit);
		// Each frame the button is held, casts from the pointer for at most 5 units and applies
		// the drag for whichever named control it hits.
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
				// Slide x follows the finger from the return position: a drag of -0.1 sets
				// slideCalc to slideReturnPosition-0.1. It is applied only between -0.332 and the
				// return position, both ends excluded.
				slideCalc = slideReturnPosition + hit.point.x - slideOffset;
				if (!(slideCalc <= -0.332f) && !(slideCalc >= slideReturnPosition))
				{
					tempVector2 = slide.transform.position;
					tempVector2.x = slideCalc;
					slide.transform.position = tempVector2;
				}
				userSliding = true;
				gunBody.animation.wrapMode = WrapMode.Once;
			}
			if (hit.collider.name == "TiltControl" && !zoomedIn)
			{
				if (!tiltControlTouched)
				{
					gunBodyColliders.SetActiveRecursively(false);
					tiltControlOriginalPosition = hit.point.y;
					tiltControlTouched = true;
				}
				tiltControlCurrentPosition = hit.point.y;
				tiltControlOffset = tiltControlCurrentPosition - tiltControlOriginalPosition;
				// Tilt is 250 degrees per world unit of vertical drag and applies only between -75
				// and 30. A drag of -0.1 gives -25 degrees, and drags outside the range leave the
				// last angle in place.
				tiltControlAdjustedOffset = tiltControlOffset * 250;
				if (!(tiltControlAdjustedOffset <= -75) && !(tiltControlAdjustedOffset >= 30))
				{
					newRotationZ = tiltControlAdjustedOffset;
					tempAngles = gunBodyTransform.localEulerAngles;
					tempAngles.z = newRotationZ;
					gunBodyTransform.localEulerAngles = tempAngles;
				}
			}
			if (hit.collider.name == "TriggerControl" && zoomedIn)
			{
				if (!triggerOffsetCalc)
				{
					gunBodyColliders.SetActiveRecursively(false);
					triggerOffsetCalc = true;
					triggerTouchPosition = hit.point.y;
				}
				triggerOffset = (hit.point.y - triggerTouchPosition) * triggerMultiplier;
				Rot = Mathf.Clamp(triggerOffset, -25, 0);
				temp = triggerTransform.localEulerAngles;
				temp.z = Rot;
				triggerTransform.localEulerAngles = temp;
				// Fires once when the trigger drag goes below -22 degrees and re-arms only after
				// it comes back above -20. The 2-degree gap keeps small jitter from firing twice.
				if (!(triggerOffset >= -22) && !triggerPulledBack)
				{
					triggerPulledBack = true;
					triggerHeldDown = true;
					currentTapReference = triggerTapReference;
					if (!isBusy && !lidOpen && !lidAnimating)
					{
						if (chambered)
						{
							FireGun();
							StartCoroutine(ConstantFireTimer());
							if (ammo == 0)
							{
								chambered = false;
							}
							if (ammo > 0 && !unlimitedAmmo)
							{
								ammo--;
							}
							if (unlimitedAmmo && needsBump)
							{
								chambered = false;
							}
							StartCoroutine(triggerHold());
						}
						else
						{
							GetComponent<AudioSource>().PlayOneShot(emptyClick);
						}
					}
				}
				if (!(triggerOffset <= -20) && triggerPulledBack)
				{
					triggerPulledBack = false;
					triggerHeldDown = false;
				}
			}
			if (hit.collider.name == "LidControl")
			{
				if (!lidControlTouched)
				{
					lidControlOriginalPosition.x = hit.point.x;
					lidControlOriginalPosition.y = hit.point.y;
					lidControlTouched = true;
				}
				lidControlCurrentPosition.x = hit.point.x;
				lidControlCurrentPosition.y = hit.point.y;
				// Dragging more than 0.05 up opens the lid. Dragging more than 0.05 down or left
				// closes it, or starts Reload when a detached replacement crate is waiting.
				if (!(lidControlCurrentPosition.y <= lidControlOriginalPosition.y + 0.05f) && !lidOpen && !lidAnimating)
				{
					StartCoroutine(OpenLid());
				}
				if (!(lidControlCurrentPosition.y >= lidControlOriginalPosition.y - 0.05f) && lidOpen && !lidAnimating && !reloadCalled)
				{
					if (newAmmoOnscreen && !ammoAttached)
					{
						reloadCalled = true;
						StartCoroutine(Reload());
					}
					else
					{
						StartCoroutine(CloseLid());
					}
				}
				if (!(lidControlCurrentPosition.x >= lidControlOriginalPosition.x - 0.05f) && lidOpen && !lidAnimating && !reloadCalled)
				{
					if (newAmmoOnscreen && !ammoAttached)
					{
						reloadCalled = true;
						StartCoroutine(Reload());
					}
					else
					{
						StartCoroutine(CloseLid());
					}
				}
			}
			if (hit.collider.name == "AmmoControl" && !lidControlTouched && !ammoAttaching)
			{
				// On the first frame of a crate drag, the start point and the crate position are
				// stored, and the tripod and lid colliders are turned off so the raycast keeps
				// hitting the crate.
				if (!ammoControlTouched)
				{
					ammoControlTouched = true;
					ammoControlOriginalPosition = hit.point.y;
					ammoControlOriginalPositionX = hit.point.x;
					newAmmoCrateReturnPositionX = ammoTransform.localPosition.x;
					newAmmoCrateReturnPosition = ammoTransform.localPosition.y;
					tripodColliders.SetActiveRecursively(false);
					lidControlCollider.active = false;
					if (!ammoAttached && newAmmoOnscreen)
					{
						newAmmoTouchedOnce = true;
					}
				}
				ammoControlCurrentPosition = hit.point.y;
				ammoControlCurrentPositionX = hit.point.x;
				// Drag offsets are 10 times the vertical and 11.5 times the horizontal movement in
				// world units.
				ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10f;
				ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX) * 11.5f;
				if (ammoAttached)
				{
					if (!ammoNeedsGuiding)
					{
						if (!(ammoControlOffset <= 0))
						{
							ammoControlOffsetY = ammoCrateReturnPosition + ammoControlOffset;
							tempAmmoBoxPosition = ammoTransform.localPosition;
							tempAmmoBoxPosition.y = ammoControlOffsetY;
							ammoTransform.localPosition = tempAmmoBoxPosition;
						}
						// Lifting the attached crate more than 0.4 (about 0.04 world units of
						// drag) detaches it. Ammo goes to 0 and the chamber is cleared, and Update
						// then lets the crate fall.
						if (!(ammoControlOffset <= 0.4f) && ammoAttached && !newAmmoOnscreen && !ammoAttaching)
						{
							ammoAttached = false;
							chambered = false;
							ammo = 0;
							GetComponent<AudioSource>().PlayOneShot(ammoBoxAttach);
						}
					}
					else
					{
						// While guiding, the drag moves the chain between the loading position and
						// 0.82. Above 0.6 it counts as lifted over the gun, and above 0.18 it has
						// left the box.
						ChainLoadingX = Mathf.Clamp(ammoChainLoadingPosition + ammoControlOffset, ammoChainLoadingPosition, 0.82f);
						ChainLoadingXTemp = ammoChainTransform.localPosition;
						ChainLoadingXTemp.y = ChainLoadingX;
						ammoChainTransform.localPosition = ChainLoadingXTemp;
						if (!(ammoChainTransform.localPosition.y <= 0.6f) && ammoNeedsGuiding)
						{
							ammoChainLiftedAboveGun = true;
						}
						if (!(ammoChainTransform.localPosition.y <= 0.18f) && ammoNeedsGuiding)
						{
							ammoChainInBox = false;
						}
					}
				}
				else
				{
					if (ammoOnscreen)
					{
						ammoBoxOffsetX = ammoCrateReturnPosition + ammoControlOffset;
						tempAmmoBoxPosition = ammoTransform.localPosition;
						tempAmmoBoxPosition.y = ammoBoxOffsetX;
						ammoTransform.localPosition = tempAmmoBoxPosition;
					}
					else if (newAmmoOnscreen)
					{
						newAmmoOffsetX = newAmmoCrateReturnPosition + ammoControlOffset;
						newAmmoTempVector = ammoTransform.localPosition;
						newAmmoTempVector.y = newAmmoOffsetX;
						ammoTransform.localPosition = newAmmoTempVector;
						newAmmoTempVectorX = ammoTransform.localPosition;
						// Horizontal drag is subtracted, so the crate moves opposite to the
						// finger's world x. It attaches when its local position enters the window
						// of x -0.12 to 0.71 and y 0.37 to 1.4.
						newAmmoTempVectorX.x = newAmmoCrateReturnPositionX - ammoControlOffsetX;
						ammoTransform.localPosition = newAmmoTempVectorX;
						ammoBoxPosition = new Vector2(ammoTransform.localPosition.x, ammoTransform.localPosition.y);
						if (!(ammoBoxPosition.x >= 0.71f) && !(ammoBoxPosition.x <= -0.12f) && !(ammoBoxPosition.y <= 0.37f) && !(ammoBoxPosition.y >= 1.4f) && !ammoAttached && !ammoAttaching)
						{
							StartCoroutine(AttachAmmo());
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Sets the attached flags at once so that Update stops the crate from falling and SlideTouch
	/// doesn't start a second attach. After 0.2 s it enters guiding mode with the tilt and lid
	/// controls off until AttachAmmoChain or a release restores them.
	/// </summary>
	public virtual IEnumerator AttachAmmo()
	{
		ammoAttaching = true;
		ammoAttached = true;
		newAmmoOnscreen = false;
		ammoOnscreen = true;
		gunBody.animation.Play("AttachShort");
		yield return new WaitForSeconds(0.1f);
		GetComponent<AudioSource>().PlayOneShot(ammoBoxAttach);
		yield return new WaitForSeconds(0.1f);
		ammoNeedsGuiding = true;
		tiltControlCollider.active = false;
		lidControlCollider.active = false;
	}
	
	/// <summary>
	/// Puts the weapon back in the loaded, ready state and turns the tilt, lid and crate colliders
	/// back on.
	/// </summary>
	public virtual void AttachAmmoChain()
	{
		ammoNeedsGuiding = false;
		GetComponent<AudioSource>().PlayOneShot(ammoChainAttach);
		ammo = 100;
		tiltControlCollider.active = true;
		lidControlCollider.active = true;
		ammoControlCollider.active = true;
		ammoAttached = true;
		newAmmoOnscreen = false;
		ammoOnscreen = true;
		chambered = true;
	}
	
	/// <summary>
	/// Opens the lid from 0 to 93 degrees in 3-degree frames. It then settles from 96 back to 90.75
	/// in 0.75-degree frames before snapping to 90. The crate collider is turned on only at the
	/// end, so the crate can't be grabbed before the lid is open.
	/// </summary>
	public virtual IEnumerator OpenLid()
	{
		Vector3 temp;
		float newRotationZ;
		int Rot;
		Vector3 tempVectorCamera;
		lidOpen = true;
		lidAnimating = true;
		// On the near side with rounds left, the loose chain replaces belt frame 0 so that the
		// open lid shows the belt.
		if (viewNormal && ammo > 0)
		{
			ammoChainLoad.renderer.enabled = true;
			ammoLoopFrames[0].renderer.enabled = false;
		}
		GetComponent<AudioSource>().PlayOneShot(reload1);
		float i = 0;
		while (i < 32.0f)
		{
			temp = lidTransform.localEulerAngles;
			temp.z = newRotationZ = 3 * i;
			lidTransform.localEulerAngles = temp;
			yield return null;
			i += 1;
		}
		i = 32;
		while (i > 30)
		{
			temp = lidTransform.localEulerAngles;
			temp.z = newRotationZ = i * 3;
			lidTransform.localEulerAngles = temp;
			yield return null;
			i -= 0.25f;
		}
		Rot = 90;
		tempVectorCamera = lidTransform.localEulerAngles;
		tempVectorCamera.z = Rot;
		lidTransform.localEulerAngles = tempVectorCamera;
		yield return null;
		ammoControlCollider.active = true;
		lidAnimating = false;
	}
	
	/// <summary>
	/// Closes the lid from 90 down to -3 degrees in 3-degree frames. Then it sets -1, 2 and 0 on
	/// three frames for a small bounce. The crate collider is turned off first, so the crate can't
	/// be dragged while the lid closes.
	/// </summary>
	public virtual IEnumerator CloseLid()
	{
		Vector3 temp;
		float newRotationZ;
		int Rot;
		Vector3 tempVectorCamera;
		lidOpen = false;
		lidAnimating = true;
		ammoControlCollider.active = false;
		GetComponent<AudioSource>().PlayOneShot(reload1);
		float i = 30.0f;
		while (i > -2)
		{
			temp = lidTransform.localEulerAngles;
			temp.z = newRotationZ = 3 * i;
			lidTransform.localEulerAngles = temp;
			yield return null;
			i -= 1;
		}
		if (viewNormal && ammo > 0)
		{
			ammoChainLoad.renderer.enabled = false;
			ammoLoopFrames[0].renderer.enabled = true;
		}
		Rot = -1;
		tempVectorCamera = lidTransform.localEulerAngles;
		tempVectorCamera.z = Rot;
		lidTransform.localEulerAngles = tempVectorCamera;
		yield return null;
		Rot = 2;
		tempVectorCamera = lidTransform.localEulerAngles;
		tempVectorCamera.z = Rot;
		lidTransform.localEulerAngles = tempVectorCamera;
		yield return null;
		Rot = 0;
		tempVectorCamera = lidTransform.localEulerAngles;
		tempVectorCamera.z = Rot;
		lidTransform.localEulerAngles = tempVectorCamera;
		lidAnimating = false;
	}
	
	/// <summary>
	/// Prepares a replacement crate: it resets the loose chain to the loading position, turns off
	/// the lid and tilt controls and plays "Appear". After 1.25 s it marks the new crate as on
	/// screen and the belt as not loaded.
	/// </summary>
	public virtual IEnumerator GetNewAmmo()
	{
		float ammoChainPosition;
		Vector3 ammoChainYTemp;
		GetComponent<AudioSource>().PlayOneShot(ammoBoxDrop);
		ammoChainPosition = ammoChainLoadingPosition;
		ammoChainYTemp = ammoChainLoad.transform.localPosition;
		ammoChainYTemp.y = ammoChainPosition;
		ammoChainLoad.transform.localPosition = ammoChainYTemp;
		lidControlCollider.active = false;
		if (viewNormal)
		{
			ammoChainLoad.renderer.enabled = true;
			ammoLoopFrames[0].renderer.enabled = false;
		}
		else
		{
			ammoChainLoad.renderer.enabled = false;
			ammoLoopFramesOtherSide[0].renderer.enabled = true;
		}
		tiltControlCollider.active = false;
		yield return new WaitForSeconds(0.75f);
		gunBody.animation.Play("Appear");
		yield return new WaitForSeconds(0.5f);
		newAmmoOnscreen = true;
		ammoChainLoaded = false;
		newAmmoTouchedOnce = false;
	}
	
	/// <summary>
	/// With more than four rounds, it steps the belt through loop frames 0 to 3 and back to 0 over
	/// about 0.14 s of real time. With four or fewer, it swaps one low-ammo frame per shot so that
	/// the belt shows the remaining rounds; with 4 left, the loop frame gives way to low frame 3.
	/// </summary>
	public virtual IEnumerator AnimateBullets()
	{
		if (ammo > 4)
		{
			if (viewNormal)
			{
				yield return new WaitForSeconds(0.04f * slowMoFactor);
				ammoLoopFrames[0].renderer.enabled = false;
				ammoLoopFrames[1].renderer.enabled = true;
				yield return new WaitForSeconds(0.033f * slowMoFactor);
				ammoLoopFrames[1].renderer.enabled = false;
				ammoLoopFrames[2].renderer.enabled = true;
				yield return new WaitForSeconds(0.033f * slowMoFactor);
				ammoLoopFrames[2].renderer.enabled = false;
				ammoLoopFrames[3].renderer.enabled = true;
				yield return new WaitForSeconds(0.033f * slowMoFactor);
				ammoLoopFrames[3].renderer.enabled = false;
				ammoLoopFrames[0].renderer.enabled = true;
			}
			else
			{
				yield return new WaitForSeconds(0.04f * slowMoFactor);
				ammoLoopFramesOtherSide[0].renderer.enabled = false;
				ammoLoopFramesOtherSide[1].renderer.enabled = true;
				yield return new WaitForSeconds(0.033f * slowMoFactor);
				ammoLoopFramesOtherSide[1].renderer.enabled = false;
				ammoLoopFramesOtherSide[2].renderer.enabled = true;
				yield return new WaitForSeconds(0.033f * slowMoFactor);
				ammoLoopFramesOtherSide[2].renderer.enabled = false;
				ammoLoopFramesOtherSide[3].renderer.enabled = true;
				yield return new WaitForSeconds(0.033f * slowMoFactor);
				ammoLoopFramesOtherSide[3].renderer.enabled = false;
				ammoLoopFramesOtherSide[0].renderer.enabled = true;
			}
		}
		else
		{
			switch (ammo)
			{
			// At 0 every belt frame shown by this method is hidden.
			case 0:
				ammoLowFrames[0].renderer.enabled = false;
				ammoLoopFramesOtherSide[0].renderer.enabled = false;
				ammoLoopFrames[0].renderer.enabled = false;
				break;
			case 1:
				ammoLowFrames[1].renderer.enabled = false;
				ammoLowFrames[0].renderer.enabled = true;
				ammoLoopFramesOtherSide[0].renderer.enabled = false;
				break;
			case 2:
				ammoLowFrames[2].renderer.enabled = false;
				ammoLowFrames[1].renderer.enabled = true;
				ammoLoopFramesOtherSide[0].renderer.enabled = false;
				break;
			case 3:
				ammoLowFrames[3].renderer.enabled = false;
				ammoLowFrames[2].renderer.enabled = true;
				ammoLoopFramesOtherSide[0].renderer.enabled = false;
				break;
			case 4:
				ammoLoopFrames[0].renderer.enabled = false;
				ammoLoopFramesOtherSide[0].renderer.enabled = false;
				ammoLowFrames[3].renderer.enabled = true;
				break;
			}
		}
	}
	
	/// <summary>
	/// Stores the new step and sets its text. Step 1 places the slide arrow, step 2 fades in the
	/// trigger hint and step 3 fades out hints; the arrows and hints change only while the tutorial
	/// is on.
	/// </summary>
	public virtual void TutorialStep(int newStep)
	{
		float newScale;
		Vector3 tempVec;
		tutorialStep = newStep;
		switch (tutorialStep)
		{
		case 1:
			tutorialText.guiTexture.texture = tutorialStep1;
			if (viewNormal)
			{
				TutorialArrow.transform.position = new Vector3(0.2641079f, 0.5465909f, -1);
				arrowDestination = 0.1261141f;
				newScale = 0.05875f;
				tempVec = TutorialArrow.transform.localScale;
				tempVec.x = newScale;
				TutorialArrow.transform.localScale = tempVec;
			}
			else
			{
				TutorialArrow.transform.position = new Vector3(0.7604803f, 0.5465909f, -1);
				// On the far side the x scale is made negative, which mirrors the arrow to point
				// the other way.
				newScale = -0.05875f;
				tempVec = TutorialArrow.transform.localScale;
				tempVec.x = newScale;
				TutorialArrow.transform.localScale = tempVec;
				arrowDestination = 0.8757278f;
			}
			if (isTutorialOn)
			{
				if (!arrowAnimating)
				{
					StartCoroutine(AnimateArrow());
				}
				if (TutorialTrigger.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialTrigger));
				}
			}
			break;
		case 2:
			tutorialText.guiTexture.texture = tutorialStep2;
			if (viewNormal)
			{
				TutorialTrigger.transform.position = new Vector3(0.1019074f, 0.5695766f, 1);
			}
			else
			{
				TutorialTrigger.transform.position = new Vector3(0.9031432f, 0.5695766f, 1);
			}
			if (isTutorialOn)
			{
				if (TutorialArrow.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialArrow));
				}
				if (!TutorialTrigger.guiTexture.enabled)
				{
					StartCoroutine(FadeIn(TutorialTrigger));
				}
			}
			break;
		case 3:
			tutorialText.guiTexture.texture = tutorialStep3;
			if (isTutorialOn && TutorialTrigger.guiTexture.enabled)
			{
				StartCoroutine(FadeOut(TutorialTrigger));
			}
			break;
		}
	}
	
	/// <summary>
	/// Enables the texture at alpha 0 and raises it by 0.025 each frame to 0.5, which takes about
	/// 20 frames.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn)
	{
		Color tempColor;
		float newAlpha;
		tempColor = fadeIn.color;
		tempColor.a = newAlpha = 0;
		fadeIn.color = tempColor;
		fadeIn.guiTexture.enabled = true;
		float i = 0;
		while (i < 0.5f)
		{
			tempColor = fadeIn.color;
			tempColor.a = newAlpha = i;
			fadeIn.color = tempColor;
			yield return null;
			i += 0.025f;
		}
		tempColor = fadeIn.color;
		tempColor.a = newAlpha = 0.5f;
		fadeIn.color = tempColor;
	}
	
	/// <summary>
	/// Lowers alpha from 0.5 by 0.025 each frame, disables the texture, then resets alpha to 0.5 so
	/// that a later plain enable shows it at full hint strength.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut)
	{
		Color tempColor;
		float newAlpha;
		float i = 0.5f;
		while (i > 0)
		{
			tempColor = fadeOut.color;
			tempColor.a = newAlpha = i;
			fadeOut.color = tempColor;
			yield return null;
			i -= 0.025f;
		}
		fadeOut.guiTexture.enabled = false;
		tempColor = fadeOut.color;
		tempColor.a = newAlpha = 0.5f;
		fadeOut.color = tempColor;
	}
	
	/// <summary>
	/// Caches the camera-control and muzzle-animation scripts and hides the flash; Start, Zoom,
	/// SlowMo and the toggles use these references without null checks.
	/// </summary>
	public virtual void Main()
	{
		cameraControlScript = mainCamera.GetComponent("M2CameraControl") as M2CameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent("AnimatedTextureUV") as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
