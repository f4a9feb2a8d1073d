/*
 * Runs a touch-driven simulator of a mounted grenade-launching gun in Unity. Each frame, Update
 * eases the camera toward a target built from originalCameraPosition plus the side, height and
 * follow offsets, and springs the gun's tilt back to level. It then sends a press to one group of
 * hit-test checks, chosen by whether the settings menu is open. Shots come from the on-screen
 * button, a raycast on the trigger collider, or a phone shake sensed in FixedUpdate, and each of
 * these paths calls FireGun, which starts the recoil animation, spawns a physics grenade and a
 * shell, updates the clip model and plays a pooled sound. The isFiring, isBusy and chambered flags
 * gate firing, while tap counters and short coroutines turn a held press into repeat fire every
 * half second. Slow motion sets Time.timeScale and slowMoFactor to 0.25, and most waits and lerp
 * rates are scaled by slowMoFactor so menus and camera moves keep their real-time pace.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class BoforsConstructor : MonoBehaviour
{
	public GameObject gunBody;

	public GameObject ammoLoading;

	public GameObject ammoLoaded;

	public GameObject gunBack;

	public GameObject gunFront;

	public GameObject guideBack;

	public GameObject guideBackOtherSide;

	public GameObject chuteFront;

	public GameObject chute;

	public GameObject chuteFrontOtherSide;

	public GameObject tripod;

	public GameObject tripodOtherSide;

	public GameObject tripodBack;

	public GameObject tripodBackOtherSide;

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

	public GameObject rigidBricks;

	public GameObject FireGrenadePrefab;

	public Transform fireGrenadeParent;

	/// <summary>
	/// True for one scaled second after each launch; ToggleFollowMode swings the camera toward a
	/// grenade only while this is set.
	/// </summary>
	public bool grenadeLaunched;

	public bool followingGrenade;

	/// <summary>
	/// Set once the camera has swung to follow a shot; switching follow mode off then strips the
	/// bricks' rigidbodies and replays their Rebuild animation.
	/// </summary>
	public bool cameraHasFollowed;

	public GUITexture followIndicator;

	public Texture2D followYES;

	public Texture2D followNO;

	/// <summary>
	/// Added to the x of the camera target in Update: 1.188 while following a grenade, 0 otherwise.
	/// </summary>
	public float grenadeFollowOffset;

	public float lidControlColliderReturnPosition;

	public float lidControlColliderLowPosition;

	public Camera mainCamera;

	/// <summary>
	/// Starts false, so the first release only sets it; until then presses, Escape and Menu are all
	/// ignored.
	/// </summary>
	public bool firstTouch;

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

	public GUITexture TutorialArrow;

	public GUITexture TutorialArrowVertical;

	public GUITexture TutorialSlide;

	public GUITexture TutorialTrigger;

	/// <summary>
	/// TutorialStep changes the display only for steps 1 and 2; the arrow coroutines also loop on
	/// steps 4, 5 and 8.
	/// </summary>
	public int tutorialStep = 1;

	public bool isTutorialOn;

	public bool arrowAnimating;

	public bool arrowAnimatingVertical;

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
	/// Set when the fire button or trigger collider is pressed and cleared on every release;
	/// CheckAutoFire repeats a shot only while it is set.
	/// </summary>
	public bool triggerHeldDown;

	/// <summary>
	/// True for 0.11 s after a release. A press in that window keeps the old currentTapReference,
	/// so its repeat timers never match triggerTapReference and it fires only once.
	/// </summary>
	public bool autoFireHold;

	public bool ammoIsLoading;

	public bool isSettingsMenu;

	public bool isAccessoriesMenu;

	public bool isSwiping;

	/// <summary>
	/// True for 0.5 scaled seconds after a shot, through triggerHold; every firing path checks it
	/// and refuses to fire meanwhile.
	/// </summary>
	public bool isFiring;

	/// <summary>
	/// Held by ToggleSettings for one frame; blocks firing and stops CheckSettings from reopening
	/// the menu on the same tap.
	/// </summary>
	public bool isBusy;

	public bool userSliding;

	public bool triggerSliding;

	public bool movingToOtherSide;

	/// <summary>
	/// Whether the next trigger pull fires. It is cleared when the last round goes, and set again
	/// by Reload, LimitAmmo or a slide release with ammo left.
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
	/// Z offset of the camera target: 0 on the normal side, 3.35 on the other side, and 1.72 midway
	/// through a switch.
	/// </summary>
	public float viewDifferentOffset;

	/// <summary>
	/// Extra camera height of 0.175, used only midway through a side switch.
	/// </summary>
	public float viewHeightJumpOffset;

	public bool zooming;

	public bool zoomedIn;

	public bool zoomedOut;

	public bool isSlowMo;

	public bool slideOffsetCalc;

	public bool triggerOffsetCalc;

	public bool hammerSoundHasTriggered;

	/// <summary>
	/// When set, a shake runs Bump instead of firing; with unlimited ammo, a trigger-collider shot
	/// also leaves the gun unchambered.
	/// </summary>
	public bool needsBump;

	public bool topLock;

	public bool tiltControlTouched;

	/// <summary>
	/// World y of the first ray hit on TiltControl in a drag; tilt offsets are measured from it
	/// until a release clears tiltControlTouched.
	/// </summary>
	public float tiltControlOriginalPosition;

	public float tiltControlCurrentPosition;

	public float tiltControlOffset;

	public float tiltControlAdjustedOffset;

	public bool tiltSliding;

	public bool lidControlTouched;

	public Vector2 lidControlOriginalPosition;

	public Vector2 lidControlCurrentPosition;

	public bool lidOpen;

	public bool ammoControlTouched;

	public float ammoControlOriginalPosition;

	public float ammoControlCurrentPosition;

	public bool ammoAttached = true;

	public float ammoControlOffset;

	public float ammoControlAdjustedOffset;

	public float ammoCrateReturnPosition;

	public bool ammoOnscreen = true;

	public Transform ammoTransform;

	public float ammoAcceleration;

	public float ammoControlOffsetX;

	public float ammoControlOriginalPositionX;

	public float ammoControlCurrentPositionX;

	public float ammoCrateReturnPositionX;

	public bool newAmmoOnscreen;

	public float newAmmoCrateReturnPosition;

	public float newAmmoCrateReturnPositionX;

	public bool ammoAttaching;

	public float ammoChainLoadingPosition = -0.1547f;

	public float ammoChainLoadedPosition = -0.5932f;

	public bool ammoNeedsGuiding;

	public Vector3 muzzlePositionViewNormal = new Vector3(-8.8156f, 0.4414f, 0.2143f);

	public Vector3 muzzlePositionOtherSide = new Vector3(-8.522f, 0.4283f, -0.04524f);

	public bool newAmmoTouchedOnce;

	public float rotationMultiplier = 5f;

	public float ejectionSpeed = 5f;

	public float bulletMoveDistance = 0.011f;

	public float moveSmoothing = 25f;

	/// <summary>
	/// Rounds left. UpdateClip plays the AmmoN clip named for the count after the shot, and Reload
	/// only acts below 4.
	/// </summary>
	public int ammo = 6;

	public int zoomDirection;

	public int zoomPivot;

	/// <summary>
	/// Counts releases. currentTapReference copies it at press time, so ConstantFireTimer can tell
	/// whether the finger has lifted since then.
	/// </summary>
	public int triggerTapReference;

	public int currentTapReference;

	public int ejectShellReference = 1;

	public int ejectBulletReference = 1;

	public float slideOffset;

	public float slideCalc;

	public float slideReturnPosition;

	public Vector3 slideReturnLocalPosition;

	public float triggerOffset;

	public float triggerCalc;

	public float triggerReturnPosition;

	/// <summary>
	/// Always 1 or 0.25, matching Time.timeScale. Dividing the scaled deltaTime by it, or
	/// multiplying waits by it, keeps effects running at real-time speed.
	/// </summary>
	public float slowMoFactor;

	public float inputAcceleration;

	/// <summary>
	/// Low-pass filtered x acceleration (y and z in the next two fields); FixedUpdate compares raw
	/// readings against these to detect a shake.
	/// </summary>
	public float myAccelerometer1;

	public float myAccelerometer2;

	public float myAccelerometer3;

	/// <summary>
	/// Time of the last qualifying shake, used for a 0.5 s cooldown.
	/// </summary>
	public float lastTime;

	public float topLockOffset;

	public float animationFrameTime;

	/// <summary>
	/// Camera position captured in Start; every camera target in Update is built from it.
	/// </summary>
	public Vector3 originalCameraPosition;

	public BoforsCameraControl cameraControlScript;

	public AnimatedTextureUV newMuzzleAnimationScript;

	/// <summary>
	/// Set to gunRotater's transform in Start, so the tilt drag and the spring-back rotate
	/// gunRotater, not gunBody.
	/// </summary>
	public Transform gunBodyTransform;

	public float speed = 5f;

	public Vector3 swipeVector = Vector3.zero;

	public float deceleration = 0.8f;

	/// <summary>
	/// Pool of sources that Flash uses in turn, so a new shot cuts off an earlier one only after
	/// the pool wraps around.
	/// </summary>
	public AudioSource[] soundMaker;

	public AudioSource[] shellSoundMaker;

	/// <summary>
	/// Index of the next pool entry; it wraps to 0 when it reaches the array length.
	/// </summary>
	private int soundEmitter;

	private int shellSoundEmitter;

	/// <summary>
	/// Ends the Flurry analytics session when the app is paused, asking Flurry to keep the session
	/// if the app resumes within 120000 ms, and starts a session again on resume.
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
	/// Binds the GUI objects by hierarchy path and loads the menu textures from Resources,
	/// replacing anything set in the inspector; a missing path leaves its field null.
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
		// Physics starts on a 0.02 s step; SlowMo and the scene exits later set it to 0.033 or
		// 0.016.
		Time.fixedDeltaTime = 0.02f;
		// Gravity is global, so every rigidbody in the scene, grenades and shells included, falls
		// at 1 unit/s² rather than Unity's default 9.81.
		Physics.gravity = new Vector3(0f, -1f, 0f);
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		// Read before any offset is applied, because Update treats this position as the zero point
		// for all camera moves.
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		ammo = 6;
		ammoLoaded.animation.Play("Ammo6");
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		StartCoroutine(cacheReturnPosition());
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		// PlayerPrefs.GetFloat returns 0 when the key is absent, so a first run takes the regular
		// branch; only a stored -1 selects inverted.
		float thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		if (thumbstickDirection == -1f)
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
		// Parenting the flash and the shell spawn point to gunBody makes them move with its recoil
		// animation.
		newMuzzleFlash.transform.parent = gunBody.transform;
		shellEjectParent.transform.parent = gunBody.transform;
		gunBodyTransform = gunRotater.transform;
		Time.timeScale = 1f;
		slowMoFactor = 1f;
		chambered = true;
	}

	/// <summary>
	/// Waits 0.2 scaled seconds after Start, then sets the lid and ammo-crate return positions to
	/// fixed values.
	/// </summary>
	public virtual IEnumerator cacheReturnPosition()
	{
		yield return new WaitForSeconds(0.2f);
		lidControlColliderReturnPosition = -11.77f;
		lidControlColliderLowPosition = -11.8f;
		newAmmoCrateReturnPositionX = -3.32f;
		newAmmoCrateReturnPosition = -1.62f;
	}

	public virtual void FixedUpdate()
	{
		// Low-pass filter with 10% new input and 90% history.
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
		// Raw reading minus its filtered value isolates quick jolts. For example, with the device
		// at rest the filtered x is 0; a sudden x of 3 moves the filter to 0.3, which leaves a
		// delta of 2.7.
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		float shakeMagnitude = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
		// Counts as a shake only above 2.2 and at least 0.5 s after the last one, so a single jolt
		// cannot trigger repeatedly.
		if (!(shakeMagnitude < 2.2f) && !(Time.time <= lastTime + 0.5f))
		{
			// A shake fires only when no bump is pending and no shot or menu toggle is in
			// progress; with a bump pending it clears the flag and runs Bump instead.
			if (!needsBump && !isFiring && !isBusy)
			{
				FireFromButton();
			}
			if (needsBump)
			{
				needsBump = false;
				StartCoroutine(Bump());
			}
			// Updated on every qualifying shake, even when nothing fired, so the cooldown always
			// applies.
			lastTime = Time.time;
		}
	}

	/// <summary>
	/// Eases the camera and the gun's tilt each frame, then handles Escape, Menu and touch press,
	/// release and hold, in that order.
	/// </summary>
	public virtual void Update()
	{
		// Compared with userSliding, so the slide-release block runs only while a slide drag is
		// active.
		bool expectedSliding = true;
		// There are three camera modes. Normal follows the full offset target; zoomedOut adds a
		// fixed 0.23 on x; when zoomed in only z is eased, so a side switch still works.
		if (!zoomedIn)
		{
			if (!zoomedOut)
			{
				// The move is skipped while silenced or knifeActive. At 60 fps, 25 × deltaTime
				// closes about 0.42 of the gap per frame; in slow motion deltaTime is a quarter as
				// large, and dividing by 0.25 restores that rate.
				if (mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset, 0f, viewDifferentOffset) && !silenced && !knifeActive)
				{
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25f / slowMoFactor);
				}
				if (!tiltControlTouched)
				{
					// localEulerAngles.z reads back in 0 to 360, so a negative tilt from the drag
					// appears as, for example, 350. Values above 250 ease toward 360 and the rest
					// toward 0, both the short way back to level.
					float tiltAngle = gunBodyTransform.localEulerAngles.z;
					if (gunBodyTransform.localEulerAngles.z != 0f)
					{
						// Within 0.05 of zero the angle snaps to exactly 0, ending the slow
						// asymptotic lerp.
						if (!(Mathf.Abs(tiltAngle) <= 0.05f))
						{
							if (!(tiltAngle <= 250f))
							{
								float z = Mathf.Lerp(tiltAngle, 360f, Time.deltaTime * 15f / slowMoFactor);
								Vector3 bodyAngles = gunBodyTransform.localEulerAngles;
								bodyAngles.z = z;
								gunBodyTransform.localEulerAngles = bodyAngles;
							}
							else
							{
								float z = Mathf.Lerp(tiltAngle, 0f, Time.deltaTime * 15f / slowMoFactor);
								Vector3 bodyAngles = gunBodyTransform.localEulerAngles;
								bodyAngles.z = z;
								gunBodyTransform.localEulerAngles = bodyAngles;
							}
						}
						else
						{
							Vector3 bodyAngles = gunBodyTransform.localEulerAngles;
							bodyAngles.z = 0f;
							gunBodyTransform.localEulerAngles = bodyAngles;
						}
					}
				}
			}
			else if (mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f, 0f, viewDifferentOffset))
			{
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25f / slowMoFactor);
			}
		}
		else if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
		{
			float cameraZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25f / slowMoFactor);
			Vector3 position = cameraTransform.position;
			position.z = cameraZ;
			cameraTransform.position = position;
		}
		// timeScale and fixedDeltaTime are global and outlive the scene, so they are reset before
		// storing the target scene name under LoadLevel and opening the Loading scene.
		if (Input.GetKeyUp(KeyCode.Escape) && firstTouch)
		{
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.033f;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		if (Input.GetKeyUp(KeyCode.Menu) && firstTouch)
		{
			audio.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
		}
		// fingerPos is captured at press time, and every Check method hit-tests against it. In the
		// menu branch CheckCloseSettings runs first; its ToggleSettings leaves isBusy set until
		// the next frame, so the CheckSettings after it cannot reopen the menu on the same tap.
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
				CheckFollowMode();
				CheckColliders();
				CheckOtherSide();
			}
			else if (isAccessoriesMenu)
			{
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
		if (Input.GetMouseButtonUp(0))
		{
			if (firstTouch)
			{
				// Bumping the release counter breaks any repeat-fire chain, and AutoFireHold opens
				// the 0.11 s window.
				triggerTapReference++;
				triggerHeldDown = false;
				StartCoroutine(AutoFireHold());
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				if (!isSettingsMenu)
				{
					if (userSliding == expectedSliding)
					{
						// slideCalc is negative when the slide is pulled back. Its negation is
						// clamped to 0 to 0.08 and scaled to 0 to 1, so a slideCalc of -0.04 gives
						// a release volume of 0.5.
						float releaseVolume = 0f - slideCalc;
						releaseVolume = Mathf.Clamp(releaseVolume, 0f, 0.08f);
						releaseVolume /= 0.08f;
						userSliding = false;
						audio.PlayOneShot(letGo, releaseVolume);
						topLock = false;
						topLockOffset = 0f;
						// If the pull went far enough to trigger the hammer sound, the release
						// chambers a round taken from ammo; with ammo at 0 it leaves the gun
						// empty.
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
					}
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					tiltControlTouched = false;
					// The tripod colliders are re-enabled on every release made outside the menu.
					tripodColliders.SetActiveRecursively(true);
				}
			}
			else
			{
				firstTouch = true;
			}
		}
		// While the press is held outside the menu, SlideTouch runs every frame to drag the tilt.
		if (Input.GetMouseButton(0) && firstTouch)
		{
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
			if (!isSettingsMenu)
			{
				SlideTouch();
			}
		}
	}

	public virtual void CheckZoom()
	{
		// The zooming flag makes taps do nothing until the current field-of-view animation ends.
		if (((GUIElement)GUIZoomButton.guiTexture).HitTest(fingerPos) && !zooming)
		{
			StartCoroutine(Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}

	public virtual void CheckBackToGunSelection()
	{
		if (((GUIElement)GUIControlSelectGun.guiTexture).HitTest(fingerPos))
		{
			Time.fixedDeltaTime = 0.033f;
			Time.timeScale = 1f;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}

	/// <summary>
	/// Steps the field of view one degree per wait. Zooming out goes 9 to 17 and lands on 18.25;
	/// zooming in goes 18.2 down to 10.2 and lands on 9.175. Each wait is 0.016 × slowMoFactor
	/// scaled seconds, about 0.016 real seconds, so the nine steps take roughly 0.15 s at either
	/// speed.
	/// </summary>
	public virtual IEnumerator Zoom()
	{
		if (zoomedIn)
		{
			zooming = true;
			zoomedIn = false;
			cameraControlScript.zoomedIn = false;
			// On zoom out the touch pad GUI is hidden, or flashed instead while silenced or
			// knifeActive.
			if (!silenced && !knifeActive)
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
			}
			else
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			}
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			float i = 9f;
			while (i < 18f)
			{
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				i += 1f;
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		}
		else
		{
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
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
	}

	public virtual void CheckSlowMo()
	{
		if (((GUIElement)slowMoGUI.guiTexture).HitTest(fingerPos))
		{
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Switches between normal and quarter speed. slowMoFactor, the touch pad and muzzle animation
	/// slow-mo state, camera speed, audio pitch, animation frame time and physics step change
	/// together, so the scripts stay in agreement.
	/// </summary>
	public virtual void SlowMo()
	{
		if (isSlowMo)
		{
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1f;
			slowMoGUI.guiTexture.texture = fastMo2DTexture;
			audio.pitch = 1f;
			Time.timeScale = 1f;
			slowMoFactor = 1f;
			cameraControlScript.speed = 1f;
			animationFrameTime = 0.016f;
			Time.fixedDeltaTime = 0.033f;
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
			audio.pitch = 0.75f;
			cameraControlScript.speed = 2f;
			animationFrameTime = 0.01f;
			Time.fixedDeltaTime = 0.016f;
		}
	}

	public virtual void CheckLimitedAmmo()
	{
		if (((GUIElement)unlimitedAmmoGUI.guiTexture).HitTest(fingerPos))
		{
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Turning unlimited on refills to 6 and chambers; turning it off keeps the current count.
	/// While it is on, UpdateClip lifts ammo from 2 to 7 before the shot's decrement, so the count
	/// cycles 6, 5, 4, 3, 2 and back to 6.
	/// </summary>
	public virtual void LimitAmmo()
	{
		if (unlimitedAmmo)
		{
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture;
			return;
		}
		audio.PlayOneShot(menuSound2);
		unlimitedAmmo = true;
		unlimitedAmmoGUI.guiTexture.texture = unlimitedAmmoTexture;
		ammo = 6;
		ammoLoaded.renderer.enabled = true;
		chambered = true;
	}

	public virtual void CheckThumbstick()
	{
		if (((GUIElement)thumbstickControlGUI.guiTexture).HitTest(fingerPos))
		{
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Flips the thumbstick direction and stores it under thumbstickDirection, which Start reads on
	/// the next load.
	/// </summary>
	public virtual void SetThumbstick()
	{
		if (regularThumbstick)
		{
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1f);
			cameraControlScript.thumbstickDirection = -1f;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		}
		else
		{
			audio.PlayOneShot(menuSound2);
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
	/// Setting isAccessoriesMenu makes Update send presses to the accessories checks; the settings
	/// textures are hidden and the accessories panel is shown.
	/// </summary>
	public virtual void ChooseAccessories()
	{
		isAccessoriesMenu = true;
		audio.PlayOneShot(menuSound2);
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		accessoriesMenuGUI.guiTexture.enabled = true;
	}

	public virtual void CheckFollowMode()
	{
		if (((GUIElement)followIndicator.guiTexture).HitTest(fingerPos))
		{
			StartCoroutine(ToggleFollowMode());
		}
	}

	/// <summary>
	/// Turning follow mode off resets the camera yaw to its side (0 or 180) and clears spawned
	/// bolts. Turning it on swings the camera only if a grenade is in flight.
	/// </summary>
	public virtual IEnumerator ToggleFollowMode()
	{
		if (followingGrenade)
		{
			followingGrenade = false;
			grenadeFollowOffset = 0f;
			// The bricks are rebuilt only if the camera actually followed a shot; otherwise they
			// are left as they are.
			if (cameraHasFollowed)
			{
				Component[] allRigidBodies = rigidBricks.GetComponentsInChildren(typeof(Rigidbody));
				int i = 0;
				Component[] array = allRigidBodies;
				int length = array.Length;
				for (int length2 = length; i < length2; i++)
				{
					UnityEngine.Object.Destroy((Rigidbody)array[i]);
				}
				rigidBricks.animation.Play("Rebuild");
			}
			cameraHasFollowed = false;
			followIndicator.guiTexture.texture = followNO;
			if (viewNormal)
			{
				Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
				cameraAngles.y = 0f;
				mainCamera.transform.localEulerAngles = cameraAngles;
			}
			else
			{
				Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
				cameraAngles.y = 180f;
				mainCamera.transform.localEulerAngles = cameraAngles;
			}
			audio.PlayOneShot(menuSound1);
			// Removes at most one BoltFree(Clone) child per frame. Destroy takes effect at the end
			// of the frame, so without the yield Find would keep returning the same object.
			for (int j = 0; j < fireGrenadeParent.transform.childCount; j++)
			{
				Transform transform = fireGrenadeParent.transform.Find("BoltFree(Clone)");
				if ((bool)transform)
				{
					UnityEngine.Object.Destroy(transform.gameObject);
				}
				yield return null;
			}
		}
		else
		{
			followingGrenade = true;
			followIndicator.guiTexture.texture = followYES;
			// followingGrenade was just set, so this depends only on the zoom and on a grenade
			// fired within the last second; the yaw is 58 on the normal side and 120 on the other.
			if (followingGrenade && !zoomedIn && grenadeLaunched)
			{
				cameraHasFollowed = true;
				if (viewNormal)
				{
					grenadeFollowOffset = 1.188f;
					Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
					cameraAngles.y = 58f;
					mainCamera.transform.localEulerAngles = cameraAngles;
				}
				else
				{
					grenadeFollowOffset = 1.188f;
					Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
					cameraAngles.y = 120f;
					mainCamera.transform.localEulerAngles = cameraAngles;
				}
			}
			audio.PlayOneShot(menuSound2);
		}
	}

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

	public virtual void CheckOtherSide()
	{
		if (((GUIElement)otherSideGUI.guiTexture).HitTest(fingerPos) && !movingToOtherSide)
		{
			StartCoroutine(ToggleOtherSide());
		}
	}

	/// <summary>
	/// Switches the view in two stages. The intermediate offsets make Update ease the camera up and
	/// halfway across; after 0.25 s of real time the meshes swap and the final offset is set.
	/// movingToOtherSide blocks new switches for the whole run.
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
			gunFront.renderer.enabled = false;
			gunBack.renderer.enabled = true;
			guideBack.renderer.enabled = false;
			guideBackOtherSide.renderer.enabled = true;
			chuteFront.renderer.enabled = false;
			chuteFrontOtherSide.renderer.enabled = true;
			tripod.renderer.enabled = false;
			tripodBack.renderer.enabled = false;
			tripodOtherSide.renderer.enabled = true;
			tripodBackOtherSide.renderer.enabled = true;
			if (isTutorialOn)
			{
				// Re-applies the tutorial step so the TutorialTrigger hint moves to the position
				// for the new side.
				TutorialStep(tutorialStep);
			}
			// While following a grenade, the yaw for this side is 120 and the follow offset is
			// kept, instead of facing straight back at 180.
			if (!cameraHasFollowed)
			{
				Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
				cameraAngles.y = 180f;
				mainCamera.transform.localEulerAngles = cameraAngles;
			}
			else
			{
				Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
				cameraAngles.y = 120f;
				mainCamera.transform.localEulerAngles = cameraAngles;
				grenadeFollowOffset = 1.188f;
			}
			viewDifferentOffset = 3.35f;
			viewHeightJumpOffset = 0f;
			// movingToOtherSide stays set for 0.2 more scaled seconds, so CheckOtherSide keeps
			// ignoring taps while the camera moves to the final offset.
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
			yield break;
		}
		viewNormal = true;
		viewDifferentOffset = 1.72f;
		viewHeightJumpOffset = 0.175f;
		yield return new WaitForSeconds(0.25f * slowMoFactor);
		gunFront.renderer.enabled = true;
		gunBack.renderer.enabled = false;
		tripod.renderer.enabled = true;
		tripodBack.renderer.enabled = true;
		tripodOtherSide.renderer.enabled = false;
		tripodBackOtherSide.renderer.enabled = false;
		guideBack.renderer.enabled = true;
		guideBackOtherSide.renderer.enabled = false;
		chuteFront.renderer.enabled = true;
		chuteFrontOtherSide.renderer.enabled = false;
		if (isTutorialOn)
		{
			TutorialStep(tutorialStep);
		}
		if (!cameraHasFollowed)
		{
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 0f;
			mainCamera.transform.localEulerAngles = cameraAngles;
		}
		else
		{
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 58f;
			mainCamera.transform.localEulerAngles = cameraAngles;
			grenadeFollowOffset = 1.188f;
		}
		viewDifferentOffset = 0f;
		viewHeightJumpOffset = 0f;
		yield return new WaitForSeconds(0.2f);
		movingToOtherSide = false;
	}

	public virtual void CheckSettings()
	{
		if (((GUIElement)GUISettingsButton.guiTexture).HitTest(fingerPos) && !isSettingsMenu && !isBusy)
		{
			StartCoroutine(ToggleSettings());
		}
	}

	/// <summary>
	/// Opens or closes the settings panel and its option textures, hiding the other-side control
	/// while the panel is open; isBusy is held for exactly one frame.
	/// </summary>
	public virtual IEnumerator ToggleSettings()
	{
		isBusy = true;
		if (isSettingsMenu)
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
		else
		{
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled = true;
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;
			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;
			// Opening settings with the tutorial on turns the tutorial off through
			// ToggleTutorialObjects.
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
		// Closes on a hit on the close control, or, while the menu is open, on a tap outside the
		// panel that is not on the gun-select control, which has its own handler.
		if ((!((GUIElement)settingsMenuGUI.guiTexture).HitTest(fingerPos) && isSettingsMenu && !((GUIElement)GUIControlSelectGun.guiTexture).HitTest(fingerPos)) || ((GUIElement)GUIControlCloseMenu.guiTexture).HitTest(fingerPos))
		{
			StartCoroutine(ToggleSettings());
		}
	}

	public virtual void CheckTutorial()
	{
		if (((GUIElement)GUITutorialButton.guiTexture).HitTest(fingerPos))
		{
			ToggleTutorialObjects();
		}
	}

	/// <summary>
	/// Turning the tutorial on first leaves slow motion and starts a zoom out if needed, then shows
	/// the current step. Turning it off hides the text and arrows at once but fades out the trigger
	/// and slide hints.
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
			tutorialText.guiTexture.enabled = true;
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			if (zoomedIn)
			{
				StartCoroutine(Zoom());
			}
			TutorialStep(tutorialStep);
		}
		else
		{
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
	/// For steps 1 and 8, eases the arrow's x toward arrowDestination about every 0.016 s until the
	/// step changes or the tutorial turns off, with arrowAnimating set while the loop runs; for
	/// other steps it only enables the arrow.
	/// </summary>
	public virtual IEnumerator AnimateArrow()
	{
		TutorialArrow.guiTexture.enabled = true;
		Transform arrowTransform = TutorialArrow.transform;
		if (tutorialStep == 1)
		{
			arrowAnimating = true;
			while (tutorialStep == 1 && isTutorialOn)
			{
				float arrowX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4f / slowMoFactor);
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.x = arrowX;
				arrowTransform.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
			}
			arrowAnimating = false;
		}
		if (tutorialStep == 8)
		{
			arrowAnimating = true;
			while (tutorialStep == 8 && isTutorialOn)
			{
				float arrowX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4f / slowMoFactor);
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.x = arrowX;
				arrowTransform.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
			}
			arrowAnimating = false;
		}
	}

	/// <summary>
	/// Same as AnimateArrow but on y toward arrowDestinationVertical, for steps 4 and 5.
	/// </summary>
	public virtual IEnumerator AnimateArrowVertical()
	{
		TutorialArrowVertical.guiTexture.enabled = true;
		Transform arrowTransformVertical = TutorialArrowVertical.transform;
		if (tutorialStep == 4)
		{
			arrowAnimatingVertical = true;
			while (tutorialStep == 4 && isTutorialOn)
			{
				float arrowY = Mathf.Lerp(arrowTransformVertical.position.y, arrowDestinationVertical, Time.deltaTime * 4f / slowMoFactor);
				Vector3 arrowPosition = arrowTransformVertical.position;
				arrowPosition.y = arrowY;
				arrowTransformVertical.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
			}
			arrowAnimatingVertical = false;
		}
		if (tutorialStep == 5)
		{
			arrowAnimatingVertical = true;
			while (tutorialStep == 5 && isTutorialOn)
			{
				float arrowY = Mathf.Lerp(arrowTransformVertical.position.y, arrowDestinationVertical, Time.deltaTime * 4f / slowMoFactor);
				Vector3 arrowPosition = arrowTransformVertical.position;
				arrowPosition.y = arrowY;
				arrowTransformVertical.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
			}
			arrowAnimatingVertical = false;
		}
	}

	/// <summary>
	/// Marks the trigger held and lights the button even while a shot is in progress. Outside the
	/// post-release window it records the tap reference that ConstantFireTimer later compares.
	/// </summary>
	public virtual void CheckFireButton()
	{
		if (((GUIElement)GUIFireButton.guiTexture).HitTest(fingerPos))
		{
			if (!autoFireHold)
			{
				currentTapReference = triggerTapReference;
			}
			triggerHeldDown = true;
			GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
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
	/// Fires once if chambered, otherwise clicks empty. For example, with ammo 1 it fires,
	/// unchambers and drops to 0, so the next press clicks until a reload.
	/// </summary>
	public virtual void FireFromButton()
	{
		if (!isBusy && !isFiring)
		{
			if (chambered)
			{
				FireGun();
				StartCoroutine(ConstantFireTimer());
				if (ammo == 1)
				{
					chambered = false;
				}
				if (ammo > 0)
				{
					ammo--;
				}
				StartCoroutine(triggerHold());
			}
			else
			{
				audio.PlayOneShot(emptyClick);
			}
		}
	}

	/// <summary>
	/// After 0.5 scaled seconds, if no release has happened since the press, CheckAutoFire fires
	/// and schedules another timer; this gives repeat fire every half second while held.
	/// </summary>
	public virtual IEnumerator ConstantFireTimer()
	{
		yield return new WaitForSeconds(0.5f);
		if (triggerTapReference == currentTapReference)
		{
			CheckAutoFire();
		}
	}

	/// <summary>
	/// A repeat shot for a held trigger. Unlike FireFromButton it ignores isBusy, and it moves the
	/// tutorial to step 2 when the last round goes.
	/// </summary>
	public virtual void CheckAutoFire()
	{
		if (triggerHeldDown && !isFiring)
		{
			if (chambered)
			{
				FireGun();
				StartCoroutine(ConstantFireTimer());
				if (ammo == 1)
				{
					chambered = false;
					TutorialStep(2);
				}
				if (ammo > 0)
				{
					ammo--;
				}
			}
			else
			{
				audio.PlayOneShot(emptyClick);
			}
		}
	}

	public virtual void CheckReloadButton()
	{
		if (((GUIElement)GUIControlReload.guiTexture).HitTest(fingerPos))
		{
			cameraControlScript.SetNavigate(false);
			if (!isBusy)
			{
				StartCoroutine(Reload());
			}
		}
	}

	/// <summary>
	/// Acts only below 4 rounds and adds four: 0→4, 1→5, 2→6, 3→7. Larger counts wait less (0.65 s
	/// for 0 down to 0.5 s for 3) before the loading model is swapped for the loaded clip.
	/// </summary>
	public virtual IEnumerator Reload()
	{
		if (ammo < 4)
		{
			ammoIsLoading = true;
			ammoLoading.renderer.enabled = true;
			ammoLoading.animation.Play("LoadEmpty");
			switch (ammo)
			{
			case 0:
				yield return new WaitForSeconds(0.65f);
				ammoLoading.renderer.enabled = false;
				ammoLoaded.renderer.enabled = true;
				ammoLoaded.animation.Play("Ammo4");
				yield return new WaitForSeconds(0.064f);
				ammo = 4;
				break;
			case 1:
				yield return new WaitForSeconds(0.6f);
				ammoLoading.renderer.enabled = false;
				ammoLoaded.renderer.enabled = true;
				ammoLoaded.animation.Play("Ammo5");
				yield return new WaitForSeconds(0.064f);
				ammo = 5;
				break;
			case 2:
				yield return new WaitForSeconds(0.55f);
				ammoLoading.renderer.enabled = false;
				ammoLoaded.renderer.enabled = true;
				ammoLoaded.animation.Play("Ammo6");
				yield return new WaitForSeconds(0.064f);
				ammo = 6;
				break;
			case 3:
				yield return new WaitForSeconds(0.5f);
				ammoLoading.renderer.enabled = false;
				ammoLoaded.renderer.enabled = true;
				ammoLoaded.animation.Play("Ammo7");
				yield return new WaitForSeconds(0.064f);
				ammo = 7;
				break;
			}
			audio.PlayOneShot(reload1);
			chambered = true;
			ammoIsLoading = false;
			// A finished reload returns the tutorial to step 1.
			TutorialStep(1);
		}
	}

	/// <summary>
	/// Refills to 6 rounds. Rewind before Play restarts the animation even if it is already
	/// running, and topLock chooses between the two bump clips.
	/// </summary>
	public virtual IEnumerator Bump()
	{
		ammo = 6;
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
	/// Raycasts up to 5 units from the touch point; only a collider named TriggerControl fires,
	/// through the same chamber and ammo steps as FireFromButton.
	/// </summary>
	public virtual void CheckColliders()
	{
		if (!isFiring)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hitInfo = default(RaycastHit);
			if (Physics.Raycast(ray, out hitInfo, 5f) && hitInfo.collider.name == "TriggerControl")
			{
				triggerHeldDown = true;
				cameraControlScript.SetNavigate(false);
				if (!autoFireHold)
				{
					currentTapReference = triggerTapReference;
				}
				if (!isBusy && !isFiring)
				{
					if (chambered)
					{
						FireGun();
						StartCoroutine(ConstantFireTimer());
						if (ammo == 1)
						{
							chambered = false;
							TutorialStep(2);
						}
						if (ammo > 0)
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
						audio.PlayOneShot(emptyClick);
					}
				}
			}
		}
	}

	/// <summary>
	/// Callers decrement ammo only after this returns, so UpdateClip sees the count as it was
	/// before the shot.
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
			TutorialStep(2);
		}
		// Rewind before Play restarts the recoil even when the previous one is still playing.
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		StartCoroutine(triggerHold());
		StartCoroutine(FireGrenade());
		UpdateClip();
		StartCoroutine(EjectShell());
		Flash();
	}

	public virtual IEnumerator FireGrenade()
	{
		grenadeLaunched = true;
		GameObject grenade = UnityEngine.Object.Instantiate(FireGrenadePrefab, fireGrenadeParent.position, fireGrenadeParent.rotation) as GameObject;
		// When not following, the grenade is spawned invisible, and its FindBricksTrigger gets
		// disablePhysics.
		if (!followingGrenade)
		{
			grenade.renderer.enabled = false;
		}
		grenade.transform.parent = fireGrenadeParent;
		// Example: multipliers 1.1, 2 and 0 give a force of (275, 20, 0) at normal speed and (550,
		// 40, 0) in slow motion.
		float randomVelocityMultiplier = UnityEngine.Random.Range(1f, 1.15f);
		float randomHeightMultiplier = UnityEngine.Random.Range(-1f, 2.6f);
		float randomSideMultiplier = UnityEngine.Random.Range(-1.8f, 1.8f);
		FindBricksTrigger bricksScript = grenade.GetComponent(typeof(FindBricksTrigger)) as FindBricksTrigger;
		if (!followingGrenade)
		{
			bricksScript.disablePhysics = true;
		}
		if (!isSlowMo)
		{
			grenade.rigidbody.AddForce(new Vector3(250f * randomVelocityMultiplier, randomHeightMultiplier * 10f, randomSideMultiplier * 10f));
		}
		else
		{
			grenade.rigidbody.AddForce(new Vector3(500f * randomVelocityMultiplier, randomHeightMultiplier * 20f, randomSideMultiplier * 20f));
		}
		if (followingGrenade && !zoomedIn)
		{
			cameraHasFollowed = true;
			if (viewNormal)
			{
				grenadeFollowOffset = 1.188f;
				mainCamera.transform.localEulerAngles = new Vector3(0f, 58f, 0f);
			}
			else
			{
				grenadeFollowOffset = 1.188f;
				mainCamera.transform.localEulerAngles = new Vector3(0f, 120f, 0f);
			}
		}
		yield return new WaitForSeconds(1f);
		grenadeLaunched = false;
	}

	public virtual IEnumerator EjectShell()
	{
		GameObject shell = null;
		// The integer overload of Random.Range excludes the upper bound, so one of the three shell
		// prefabs is picked with equal odds.
		int shellIndex = UnityEngine.Random.Range(0, 3);
		switch (shellIndex)
		{
		case 0:
			shell = UnityEngine.Object.Instantiate(physicsShellPrefab, shellEjectParent.transform.position, shellEjectParent.transform.rotation) as GameObject;
			break;
		case 1:
			shell = UnityEngine.Object.Instantiate(physicsShellPrefab2, shellEjectParent.transform.position, shellEjectParent.transform.rotation) as GameObject;
			break;
		case 2:
			shell = UnityEngine.Object.Instantiate(physicsShellPrefab3, shellEjectParent.transform.position, shellEjectParent.transform.rotation) as GameObject;
			break;
		}
		// Slow motion doubles both the forward push and the sideways jitter; the spin is a random
		// negative z torque of up to rotationMultiplier.
		if (!isSlowMo)
		{
			shell.rigidbody.AddForce(shell.transform.TransformDirection(Vector3.forward) * ejectionSpeed + new Vector3(UnityEngine.Random.Range(-0.32f, 0.32f), 0f, 0f));
			shell.rigidbody.AddTorque(0f, 0f, UnityEngine.Random.Range(0f - rotationMultiplier, 0f));
		}
		else
		{
			shell.rigidbody.AddForce(shell.transform.TransformDirection(Vector3.forward) * 2f * ejectionSpeed + new Vector3(UnityEngine.Random.Range(-0.64f, 0.64f), 0f, 0f));
			shell.rigidbody.AddTorque(0f, 0f, UnityEngine.Random.Range(0f - rotationMultiplier, 0f));
		}
		// After 0.8 to 1.4 scaled seconds, the shell sound plays on the next pooled source, which
		// wraps at the end of the array.
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.8f, 1.4f));
		shellSoundMaker[shellSoundEmitter].Stop();
		shellSoundMaker[shellSoundEmitter].Play();
		shellSoundEmitter++;
		if (shellSoundEmitter == shellSoundMaker.Length)
		{
			shellSoundEmitter = 0;
		}
	}

	/// <summary>
	/// Runs before the shot's decrement, so ammo 6 plays Ammo5, and the last round (1) hides the
	/// clip. At 2 with unlimited ammo it sets 7, and the caller's decrement leaves 6.
	/// </summary>
	public virtual void UpdateClip()
	{
		switch (ammo)
		{
		case 1:
			ammoLoaded.renderer.enabled = false;
			break;
		case 2:
			if (!unlimitedAmmo)
			{
				ammoLoaded.animation.Play("Ammo1");
			}
			else
			{
				ammo = 7;
			}
			break;
		case 3:
			ammoLoaded.animation.Play("Ammo2");
			break;
		case 4:
			ammoLoaded.animation.Play("Ammo3");
			break;
		case 5:
			ammoLoaded.animation.Play("Ammo4");
			break;
		case 6:
			ammoLoaded.animation.Play("Ammo5");
			break;
		case 7:
			ammoLoaded.animation.Play("Ammo6");
			break;
		}
	}

	public virtual void Flash()
	{
		// A silenced shot plays only its own clip, with no muzzle flash and no pooled sound.
		if (silenced)
		{
			audio.PlayOneShot(silencedGunShot);
			return;
		}
		newMuzzleFlash.active = true;
		// Restarts the muzzle texture animation from frame 0 for each shot.
		newMuzzleAnimationScript.animationIndex = 0;
		// Stop before Play makes a reused source restart its clip rather than ignore the request.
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
	/// Holds isFiring for 0.5 scaled seconds, which spaces single shots and lines up with the
	/// repeat-fire timer.
	/// </summary>
	public virtual IEnumerator triggerHold()
	{
		isFiring = true;
		yield return new WaitForSeconds(0.5f);
		isFiring = false;
	}

	/// <summary>
	/// Maps vertical drag on TiltControl to gun roll at 125 degrees per world unit. For example, a
	/// drag 0.04 up gives 5°. Results outside -20 to 10 (beyond -0.16 or +0.08 units) are ignored,
	/// so the gun stays at the last angle in range.
	/// </summary>
	public virtual void SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hitInfo = default(RaycastHit);
		if (Physics.Raycast(ray, out hitInfo, 5f) && hitInfo.collider.name == "TiltControl" && !zoomedIn)
		{
			if (!tiltControlTouched)
			{
				tiltControlOriginalPosition = hitInfo.point.y;
				tiltControlTouched = true;
			}
			tiltControlCurrentPosition = hitInfo.point.y;
			tiltControlOffset = tiltControlCurrentPosition - tiltControlOriginalPosition;
			tiltControlAdjustedOffset = tiltControlOffset * 125f;
			if (!(tiltControlAdjustedOffset <= -20f) && !(tiltControlAdjustedOffset >= 10f))
			{
				float tiltAngle = tiltControlAdjustedOffset;
				Vector3 bodyAngles = gunBodyTransform.localEulerAngles;
				bodyAngles.z = tiltAngle;
				gunBodyTransform.localEulerAngles = bodyAngles;
			}
		}
	}

	/// <summary>
	/// Stores any step number, but only steps 1 and 2 change the text texture and the trigger hint;
	/// the hint is placed in viewport units at a different spot for each side.
	/// </summary>
	public virtual void TutorialStep(int newStep)
	{
		tutorialStep = newStep;
		switch (tutorialStep)
		{
		case 1:
			tutorialText.guiTexture.texture = tutorialStep1;
			if (viewNormal)
			{
				TutorialTrigger.transform.position = new Vector3(-0.009f, 0.4217f, 1f);
			}
			else
			{
				TutorialTrigger.transform.position = new Vector3(0.8509f, 0.4057f, 1f);
			}
			if (isTutorialOn && !TutorialTrigger.guiTexture.enabled)
			{
				StartCoroutine(FadeIn(TutorialTrigger));
			}
			break;
		case 2:
			tutorialText.guiTexture.texture = tutorialStep2;
			if (isTutorialOn && TutorialTrigger.guiTexture.enabled)
			{
				StartCoroutine(FadeOut(TutorialTrigger));
			}
			break;
		}
	}

	/// <summary>
	/// Starts fully transparent and raises alpha by 0.025 per frame up to 0.5, so the fade takes 20
	/// frames, then pins it at exactly 0.5.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn)
	{
		Color startColor = fadeIn.color;
		startColor.a = 0f;
		fadeIn.color = startColor;
		fadeIn.guiTexture.enabled = true;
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
	/// Lowers alpha from 0.5 by 0.025 per frame, then disables the texture and restores alpha to
	/// 0.5 so its color is unchanged the next time it is shown.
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
		fadeOut.guiTexture.enabled = false;
		Color endColor = fadeOut.color;
		endColor.a = 0.5f;
		fadeOut.color = endColor;
	}

	/// <summary>
	/// Looks up the camera control and muzzle animation components, which Start and Flash use, and
	/// hides the muzzle flash until the first shot.
	/// </summary>
	public virtual void Main()
	{
		cameraControlScript = (BoforsCameraControl)mainCamera.GetComponent(typeof(BoforsCameraControl));
		newMuzzleAnimationScript = (AnimatedTextureUV)newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV));
		newMuzzleFlash.active = false;
	}
}
