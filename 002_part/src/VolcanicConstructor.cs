/*
 * Simulates a lever-action pistol on a touchscreen by turning presses, drags and device shakes
 * into animations, sounds and a shared gun state. Update reads the mouse or touch: taps are
 * hit-tested against GUI textures, and held drags are raycast into named gun colliders in
 * SlideTouch, which start coroutines for the lever, hammer, front barrel, trigger, firing,
 * ejection and reload. Those coroutines coordinate only through public flags such as isCocked,
 * chambered, ammo, leverOpen, frontBarrelOpen, isBusy and isFiring, checking them before starting.
 * FixedUpdate turns a sharp shake into a lever flick or a shot. Gun actions call TutorialStep to
 * move the tutorial text and arrows. Slow motion sets Time.timeScale and slowMoFactor, which the
 * coroutines use to scale their waits and lerp speeds.
 */
using System;

using System.Collections;

using Boo.Lang.Runtime;

using UnityEngine;

/// <summary>
/// Expects the Inspector to fill the gun parts, frame arrays, audio sources and textures that Awake
/// does not look up; most methods dereference them without null checks.
/// </summary>
[Serializable]
public class VolcanicConstructor : MonoBehaviour
{
	/// <summary>
	/// Screen position of the latest press; every GUI HitTest check during that press compares
	/// against this value.
	/// </summary>
	private Vector3 fingerPos;

	public GameObject gunBody;

	public GameObject gunFront;

	public GameObject gunBack;

	public GameObject slide;

	public GameObject trigger;

	public GameObject magazineBullet;

	public GameObject ejectionBullet;

	public GameObject hammerControlCollider;

	public GameObject TouchPad;

	public GameObject newMuzzleFlash;

	/// <summary>
	/// Animation frames of the front barrel seen from the normal side, shown one at a time: index 0
	/// is the closed pose and the last index the open pose.
	/// </summary>
	public GameObject[] frontBarrelFrames;

	public GameObject frontBarrel0;

	public GameObject frontBarrel1;

	public GameObject frontBarrel2;

	public GameObject frontBarrel3;

	public GameObject frontBarrel4;

	public GameObject frontBarrel5;

	/// <summary>
	/// Same frames for the other-side view; CloseFrontBarrel counts its steps from
	/// frontBarrelFrames.Length, so both arrays are expected to have the same length.
	/// </summary>
	public GameObject[] frontBarrelFramesOtherSide;

	public GameObject frontBarrelOtherSide0;

	public GameObject frontBarrelOtherSide1;

	public GameObject frontBarrelOtherSide2;

	public GameObject frontBarrelOtherSide3;

	public GameObject frontBarrelOtherSide4;

	public GameObject frontBarrelOtherSide5;

	public GameObject frontBarrelCollider;

	/// <summary>
	/// Set as soon as opening starts and cleared as soon as closing starts, so guards see the final
	/// state while the frames are still playing.
	/// </summary>
	public bool frontBarrelOpen;

	public bool frontBarrelAnimating;

	/// <summary>
	/// Stays false until the first mouse-up, so all input (including Escape and Menu) is ignored
	/// until the press that opened the scene has been released.
	/// </summary>
	public bool firstTouch;

	public Transform slideTransform;

	public GameObject lever;

	public float slideEmptyPosition;

	public float slideFullPosition;

	public Camera mainCamera;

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

	public GameObject GUIPanelBottom;

	public GameObject GUIOtherSide;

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

	public Texture2D filtered512;

	public GameObject silencerAttachedGUI;

	public Texture2D silencerAttachedTexture;

	public Texture2D silencerDetachedTexture;

	public GUITexture tutorialText;

	public Texture2D tutorialStep1;

	public Texture2D tutorialStep2;

	public Texture2D tutorialStep3;

	public Texture2D tutorialStep4;

	public Texture2D tutorialStep5;

	public Texture2D tutorialStep6;

	public Texture2D tutorialStep7;

	public Texture2D tutorialStep8;

	public GUITexture TutorialArrow;

	public GUITexture TutorialArrowVertical;

	public GUITexture TutorialTrigger;

	public GUITexture TutorialSafety;

	public Texture2D safetyNormalTexture;

	public Texture2D safetyOtherSideTexture;

	/// <summary>
	/// Current tutorial step, 1 to 7; kept up to date even while the tutorial is hidden, so turning
	/// it on shows the matching step.
	/// </summary>
	public int tutorialStep = 1;

	public bool isTutorialOn;

	public bool arrowAnimating;

	public float arrowDestination;
	
	public float arrowDestinationVertical;

	public bool arrowAnimatingVertical;

	public bool firstBulletFired;

	/// <summary>
	/// True while the hammer is back; firing, FireEmpty and ReleaseHammer clear it, while the
	/// hammer drag, OpenLever and FlickPistol set it.
	/// </summary>
	public bool isCocked;

	/// <summary>
	/// Set once the slide is dragged past x 0.269; it enables the front barrel collider and is the
	/// precondition for opening the barrel.
	/// </summary>
	public bool followerAtFront;

	public Transform cameraTransform;

	public GUITexture clipIndicator;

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
	/// Load animation objects cycled by Reload through indices 0 to 3, so this array needs at least
	/// four entries.
	/// </summary>
	public GameObject[] loadAmmo;

	/// <summary>
	/// Starts at 1 and is incremented before use, so the first reload plays loadAmmo[2], then 3, 0,
	/// 1 and so on.
	/// </summary>
	public int reloadReference = 1;

	public bool loadingDelay;

	public bool frontBarrelClosing;

	private int downX;

	private int downY;

	private int upX;

	private int upY;

	private int mouseX;

	private int mouseY;

	/// <summary>
	/// Variables in this group are written by Update but not read by any method shown here.
	/// </summary>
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

	public AudioClip safety;

	public AudioClip hammerBack;

	public AudioClip leverOpenSound;

	public AudioClip leverCloseSound;

	public AudioClip slidingSound;

	public AudioClip loadSound;

	public AudioClip openBarrelSound;

	public AudioClip closeBarrelSound;

	public bool isSettingsMenu;

	public bool isAccessoriesMenu;

	public bool isSwiping;

	public bool isFiring;

	/// <summary>
	/// Blocks firing and opening settings while a reload or settings toggle is in progress.
	/// </summary>
	public bool isBusy;

	public bool userSliding;

	public bool triggerSliding;

	public bool chambered;

	public bool unlimitedAmmo;

	public bool regularThumbstick;

	public bool triggerPulledBack;

	public bool silenced;

	public bool textureFiltered;

	public bool slideHold;

	public bool movingToOtherSide;

	public bool viewNormal = true;

	public float viewDifferentOffset;

	public float viewHeightJumpOffset;

	public bool zooming;

	public bool zoomedIn;

	public bool zoomedOut;

	public bool isSlowMo;

	public bool slideOffsetCalc;

	public bool slideOffsetCalcY;

	public bool triggerOffsetCalc;

	public float slideCalcY;

	public float slideOffsetY;

	public bool hammerSoundHasTriggered;

	public bool needsBump;

	public bool topLock;

	/// <summary>
	/// Rounds left in the tube, 0 to 8; OpenLever and FlickPistol take one when they chamber a
	/// round, while Reload, Bump and LimitAmmo add them.
	/// </summary>
	public int ammo = 8;

	public int zoomDirection;

	public int zoomPivot;

	/// <summary>
	/// Cycles 1 to 6 to pick which of ejectShell1..6 is reused next.
	/// </summary>
	public int ejectShellReference = 1;
	
	/// <summary>
	/// Cycles 1 to 3 to pick which of ejectBullet1..3 is reused next.
	/// </summary>
	public int ejectBulletReference = 1;

	public float slideOffset;

	public float slideCalc;

	public float slideReturnPosition;

	public float triggerOffset;

	public float triggerCalc;

	public float triggerReturnPosition;

	public float localTriggerReturnPosition;

	/// <summary>
	/// 1 at normal speed and 0.25 in slow motion; waits are multiplied by it and lerp rates divided
	/// by it so their real-time speed is unchanged.
	/// </summary>
	public float slowMoFactor;

	public float inputAcceleration;

	/// <summary>
	/// Low-pass filtered accelerometer axes used by FixedUpdate to tell a sudden shake from steady
	/// gravity.
	/// </summary>
	public float myAccelerometer1;

	public float myAccelerometer2;

	public float myAccelerometer3;

	/// <summary>
	/// Time.time of the last detected shake, used to ignore shakes closer together than 0.2
	/// seconds.
	/// </summary>
	public float lastTime;

	public float topLockOffset;

	/// <summary>
	/// Delay between sprite-sheet frames in ShellSpin and BulletSpin; SlowMo sets 0.008 or 0.02 and
	/// Start sets 0.016.
	/// </summary>
	public float animationFrameTime = 0.016f;

	public Vector3 originalCameraPosition;

	public PistolCameraControl cameraControlScript;

	public AnimatedTextureUV newMuzzleAnimationScript;

	public bool leverTouched;

	public float leverTouchPosition;

	public bool leverOpen;

	public bool leverAnimating;

	public bool leverAnimatingClose;

	/// <summary>
	/// Extra x offset of the slide's rest position for the rounds in the tube, 0.03 per round after
	/// the first, set by UpdateClip.
	/// </summary>
	public float ammoOffset;

	public bool hammerTouched;

	public float hammerTouchPosition;

	public bool releaseHammerOnUp;

	public float speed = 5f;

	public Vector3 swipeVector = Vector3.zero;

	public float deceleration = 0.8f;

	public GameObject ejectShell1;

	public GameObject ejectShell2;

	public GameObject ejectShell3;

	public GameObject ejectShell4;

	public GameObject ejectShell5;

	public GameObject ejectShell6;

	public GameObject ejectBullet1;

	public GameObject ejectBullet2;

	public GameObject ejectBullet3;

	public GameObject ejectBullet4;

	public GameObject ejectBullet5;

	public GameObject ejectBullet6;

	public bool animatingFlick;

	public bool touchPadInUse;

	/// <summary>
	/// Pool of sources for the unsilenced shot, played round-robin by Flash so overlapping shots do
	/// not cut each other off.
	/// </summary>
	public AudioSource[] soundMaker;

	public AudioSource[] shellSoundMaker;

	private int soundEmitter;

	private int shellSoundEmitter;

	/// <summary>
	/// Finds the GUI objects by their hierarchy path and loads the menu textures from Resources
	/// before Start runs; a missing object or texture leaves the field null, and Start then fails
	/// when it uses that field.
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

	/// <summary>
	/// Ends the FlurryAndroid analytics session on pause, with a continue window of 120000 ms (two
	/// minutes) so a short pause can resume the same session, and starts a session again on resume.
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
	/// Resets the gun and view state for a new scene: full tube, normal speed, menus hidden, and
	/// the thumbstick direction restored from PlayerPrefs.
	/// </summary>
	public virtual void Start()
	{
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		ammo = 8;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// ClampForever keeps the last pose of a finished gunBody animation; SlideTouch switches
		// this to Once while the trigger is dragged, and mouse-up switches it back.
		gunBody.animation.wrapMode = WrapMode.ClampForever;
		// Has to run before UpdateClip, which positions the slide relative to the
		// slideReturnPosition cached here.
		cacheReturnPosition();
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		// Only a stored -1 counts as inverted; a missing key reads as 0 and falls through to the
		// regular direction.
		if (PlayerPrefs.GetFloat("thumbstickDirection") == -1f)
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
		animationFrameTime = 0.016f;
		// Parenting the flash to the front body makes it follow that model.
		newMuzzleFlash.transform.parent = gunFront.transform;
		UpdateClip();
		slideTransform = slide.transform;
		Time.timeScale = 1;
		slowMoFactor = 1;
	}

	/// <summary>
	/// Records the rest positions of slide and trigger from the scene; slideFullPosition is a fixed
	/// x rather than a measured one.
	/// </summary>
	public virtual void cacheReturnPosition()
	{
		slideReturnPosition = slide.transform.position.x;
		slideEmptyPosition = slide.transform.position.x;
		slideFullPosition = 0.271f;
		localTriggerReturnPosition = trigger.transform.localPosition.x;
		triggerReturnPosition = trigger.transform.position.x;
	}

	/// <summary>
	/// Detects a shake: each axis is smoothed with weight 0.1 on the new reading, and the
	/// difference between the raw and smoothed vectors is the jolt. At rest (0,-1,0) the smoothed
	/// value converges to the reading and the jolt is near 0; a sudden x of 3 moves the filter to
	/// only 0.3, giving a jolt of 2.7, above the 2.2 threshold.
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
		if ((!(shakeMagnitude < 2.2f)) && (!(Time.time <= lastTime + 0.2f)))
		{
			// A cocked gun fires on a shake if nothing else is running; an uncocked one plays the
			// lever flick that cocks and chambers instead.
			if (isCocked)
			{
				if ((!isFiring) && (!isBusy) && (!animatingFlick))
				{
					FireFromButton();
				}
			}
			else if (!animatingFlick)
			{
				StartCoroutine_Auto(FlickPistol());
			}
			lastTime = Time.time;
		}
	}

	/// <summary>
	/// Runs camera easing, hardware keys, and the press, release and hold handling for the pointer
	/// each frame.
	/// </summary>
	public virtual void Update()
	{
		// The zoom touch pad's in-use flag is mirrored only while zoomed in, so a drag on it does
		// not also move the slide.
		if (zoomedIn)
		{
			touchPadInUse = cameraControlScript.moveTouchPad.touchPadInUse;
		}
		else if (touchPadInUse)
		{
			touchPadInUse = false;
		}
		if (!zoomedIn)
		{
			if (!zoomedOut)
			{
				// Eases the camera toward its target for the current view; dividing by
				// slowMoFactor cancels the smaller deltaTime in slow motion, so the ease runs at
				// the same real-time rate.
				if ((!silenced) && (mainCamera.transform.position != originalCameraPosition + new Vector3(0f, 0f, viewDifferentOffset)))
				{
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25f / slowMoFactor);
				}
			}
			else if (mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f, 0f, viewDifferentOffset))
			{
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25f / slowMoFactor);
			}
		}
		else if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
		{
			float z = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25f / slowMoFactor);
			Vector3 position = cameraTransform.position;
			position.z = z;
			cameraTransform.position = position;
		}
		// Escape stores the gun selection scene in PlayerPrefs and loads the Loading scene, which
		// reads LoadLevel; timeScale is reset so slow motion does not carry over.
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
		// A press is routed to the checks for the screen now showing: gun view, accessories panel
		// or settings panel.
		if (Input.GetMouseButtonDown(0) && firstTouch)
		{
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			if (!isSettingsMenu)
			{
				// Every check runs on each press; ToggleSettings, started by CheckSettings, sets
				// isBusy before its first yield, so a press that opens settings also stops
				// CheckFireButton from firing.
				CheckTutorial();
				CheckOtherSide();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				// Collider taps are ignored while zoomed in, because the trigger is then handled
				// by dragging in SlideTouch.
				if (!zoomedIn)
				{
					CheckColliders();
				}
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
		// On release the drag states are cleared, the slide snaps back to its rest position, an
		// open lever closes, and the trigger returns to its cached local x.
		if (Input.GetMouseButtonUp(0))
		{
			if (firstTouch)
			{
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				cameraControlScript.SetNavigate(true);
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				if (!isSettingsMenu)
				{
					// A released slide drag jumps straight to rest, and the tutorial points back
					// to the lever (step 1) or, with an empty tube, to the slide (step 4).
					if (userSliding && (!frontBarrelOpen) && (!frontBarrelAnimating))
					{
						float x = slideReturnPosition + ammoOffset;
						Vector3 position = slideTransform.position;
						position.x = x;
						slideTransform.position = position;
						followerAtFront = false;
						frontBarrelCollider.active = false;
						audio.PlayOneShot(slidingSound);
						if (ammo == 0)
						{
							TutorialStep(4);
						}
						else
						{
							TutorialStep(1);
						}
					}
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					if (leverOpen)
					{
						// When the lever is still mid-animation, closing waits 0.1 s, the length
						// of OpenLever's wait, so the two animations do not overlap.
						if ((leverAnimating || leverAnimatingClose))
						{
							StartCoroutine_Auto(CloseLeverIn(0.1f));
						}
						else
						{
							StartCoroutine_Auto(CloseLeverIn(0f));
						}
					}
					leverTouched = false;
					hammerTouched = false;
					userSliding = false;
					slideOffsetCalcY = false;
					slideOffsetCalc = false;
					if (releaseHammerOnUp)
					{
						StartCoroutine_Auto(ReleaseHammer());
					}
					gunBody.animation.wrapMode = WrapMode.ClampForever;
					Vector3 localPosition = trigger.transform.localPosition;
					localPosition.x = localTriggerReturnPosition;
					trigger.transform.localPosition = localPosition;
				}
			}
			else
			{
				// The first release only arms input; see firstTouch.
				firstTouch = true;
			}
		}
		// While the pointer is held, gun drags are handled every frame, except while a menu is
		// open, while the slide is held after a shot, or while the zoom touch pad is in use.
		if (Input.GetMouseButton(0) && firstTouch)
		{
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
			if ((!isSettingsMenu) && (!slideHold) && (!touchPadInUse))
			{
				SlideTouch();
			}
		}
	}

	/// <summary>
	/// Plays the SlideReturn animation, snaps the slide to its cached rest x after 0.1 s of scaled
	/// time, then re-enables the hammer collider that SlideTouch disabled.
	/// </summary>
	public virtual IEnumerator ReturnSlide()
	{
		if (ammo > 0)
		{
			magazineBullet.renderer.enabled = true;
		}
		slideOffsetCalc = false;
		gunBody.animation.Play("SlideReturn");
		yield return new WaitForSeconds(0.1f * slowMoFactor);
		Vector3 position = slideTransform.position;
		position.x = slideReturnPosition;
		slideTransform.position = position;
		// A chambered round is shown on the ejection model instead of the magazine model.
		if (chambered)
		{
			magazineBullet.renderer.enabled = false;
			ejectionBullet.renderer.enabled = true;
		}
		hammerControlCollider.active = true;
	}

	/// <summary>
	/// Leaves for the gun selection screen the same way Escape does.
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
	/// Ignores the tap while a zoom transition is running, so the zoom state is changed only by one
	/// coroutine at a time.
	/// </summary>
	public virtual void CheckZoom()
	{
		if (GUIZoomButton.guiTexture.HitTest(fingerPos))
		{
			if (!zooming)
			{
				StartCoroutine_Auto(Zoom());
				cameraControlScript.SetNavigate(false);
			}
		}
	}

	/// <summary>
	/// Moves through three zoom states: zoomed out returns to normal, zoomed in returns to zoomed
	/// out when silenced or to normal otherwise, and normal zooms in. The field of view changes one
	/// degree per step, then snaps to its final value: zooming in goes 18.2, 17.2 ... 10.2 over
	/// nine steps and ends at 9.175.
	/// </summary>
	public virtual IEnumerator Zoom()
	{
		if (zoomedOut)
		{
			zooming = true;
			zoomedOut = false;
			cameraControlScript.zoomedOut = false;
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			if (silenced)
			{
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
			}
			SetFilteredTexture(unfilteredTexture);
			float fov = 27.75f;
			while (fov > 19)
			{
				mainCamera.fieldOfView = fov;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0f, 0f, viewDifferentOffset), Time.deltaTime * 25f / slowMoFactor);
				// WaitForSeconds counts scaled time, so 0.016 × 0.25 at timeScale 0.25 still lasts
				// about 0.016 real seconds.
				yield return new WaitForSeconds((float)(0.016 * (double)slowMoFactor));
				fov--;
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		}
		else if (zoomedIn)
		{
			if (silenced)
			{
				zooming = true;
				zoomedIn = false;
				zoomedOut = true;
				GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.zoomedOut = true;
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
				SetFilteredTexture(filtered512);
				int fov = 9;
				while (fov < 27)
				{
					mainCamera.fieldOfView = fov;
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, 0f, viewDifferentOffset), Time.deltaTime * 25f / slowMoFactor);
					yield return new WaitForSeconds((float)(0.016 * (double)slowMoFactor));
					fov++;
				}
				mainCamera.fieldOfView = 27.75f;
				zooming = false;
			}
			else
			{
				zooming = true;
				zoomedIn = false;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
				GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
				int fov = 9;
				while (fov < 18)
				{
					mainCamera.fieldOfView = fov;
					yield return new WaitForSeconds((float)(0.016 * (double)slowMoFactor));
					fov++;
				}
				mainCamera.fieldOfView = 18.25f;
				zooming = false;
			}
		}
		else
		{
			if (isTutorialOn)
			{
				ToggleTutorialObjects();
			}
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
			float fov = 18.2f;
			while (fov > 10)
			{
				mainCamera.fieldOfView = fov;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.16f, -0.015f, viewDifferentOffset), Time.deltaTime * 25f);
				yield return new WaitForSeconds((float)(0.016 * (double)slowMoFactor));
				fov--;
			}
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}
	}

	/// <summary>
	/// Goes directly from normal to the zoomed-out view, widening the field of view from 18.25 to
	/// 26.25 in steps of one and then setting 27.75.
	/// </summary>
	public virtual IEnumerator SilencerZoom()
	{
		zooming = true;
		zoomedIn = false;
		zoomedOut = true;
		cameraControlScript.zoomedIn = false;
		cameraControlScript.zoomedOut = true;
		cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
		SetFilteredTexture(filtered512);
		float i = 18.25f;
		while (i < 27)
		{
			mainCamera.fieldOfView = i;
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, 0f, viewDifferentOffset), Time.deltaTime * 25f);
			yield return new WaitForSeconds((float)(0.016 * (double)slowMoFactor));
			i++;
		}
		mainCamera.fieldOfView = 27.75f;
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
	/// Toggles slow motion. Slow sets timeScale and slowMoFactor to 0.25, audio pitch to 0.75 and a
	/// faster sprite frame time; normal restores 1 and pitch 1. The camera script's speed and the
	/// touch pad's factor are changed to match.
	/// </summary>
	public virtual void SlowMo()
	{
		if (isSlowMo)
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
			animationFrameTime = 0.02f;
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
			cameraControlScript.speed = 2;
			animationFrameTime = 0.008f;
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
	/// Turning unlimited ammo on refills the tube to 8 straight away; turning it off keeps the
	/// current count.
	/// </summary>
	public virtual void LimitAmmo()
	{
		if (unlimitedAmmo)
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
			ammo = 8;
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
	/// Flips the thumbstick direction and saves it to PlayerPrefs so Start restores it next time.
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
	/// Replaces the settings panel with the accessories panel; Update then routes presses through
	/// the accessories branch.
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

	/// <summary>
	/// Eases the camera back toward its original position over 31 steps of about 0.016 real
	/// seconds.
	/// </summary>
	public virtual IEnumerator ReturnCamera()
	{
		int i = 1;
		while (i < 32)
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25f);
			yield return new WaitForSeconds((float)(0.016 * (double)slowMoFactor));
			i++;
		}
	}

	public virtual void CheckOtherSide()
	{
		if (otherSideGUI.guiTexture.HitTest(fingerPos) && (!movingToOtherSide)) StartCoroutine_Auto(ToggleOtherSide());
	}

	/// <summary>
	/// Moves the camera to view the gun from the other side, or back. It first sets a middle offset
	/// so Update's easing starts the move; after 0.25 s it swaps the visible models and barrel
	/// frames, turns the camera by 180 degrees and sets the final offset. movingToOtherSide blocks
	/// new toggles and the gun drags until 0.2 s after the swap.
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
			gunFront.renderer.enabled = false;
			int i = 0;
			GameObject[] frames = frontBarrelFrames;
			int frameCount = frames.Length;
			while (i < frameCount)
			{
				frames[i].renderer.enabled = false;
				i++;
			}
			// The other side's barrel shows the same state, using its last frame when open or its
			// first frame when closed.
			if (frontBarrelOpen)
			{
				frontBarrelFramesOtherSide[frontBarrelFramesOtherSide.Length - 1].renderer.enabled = true;
			}
			else
			{
				frontBarrelFramesOtherSide[0].renderer.enabled = true;
			}
			clipIndicator.transform.localScale = new Vector3(-1.075f, 0f, 1f);
			if (isTutorialOn)
			{
				// Calling this again places the tutorial arrows and trigger hint at the positions
				// for the new side.
				TutorialStep(tutorialStep);
			}
			Vector3 localEulerAngles = mainCamera.transform.localEulerAngles;
			localEulerAngles.y = 180;
			mainCamera.transform.localEulerAngles = localEulerAngles;
			viewDifferentOffset = 3.5f;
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
			gunFront.renderer.enabled = true;
			int i = 0;
			GameObject[] frames = frontBarrelFramesOtherSide;
			int frameCount = frames.Length;
			while (i < frameCount)
			{
				frames[i].renderer.enabled = false;
				i++;
			}
			if (frontBarrelOpen)
			{
				frontBarrelFrames[frontBarrelFrames.Length - 1].renderer.enabled = true;
			}
			else
			{
				frontBarrelFrames[0].renderer.enabled = true;
			}
			if (isTutorialOn)
			{
				TutorialStep(tutorialStep);
			}
			clipIndicator.transform.localScale = new Vector3(0f, 0f, 1f);
			Vector3 localEulerAngles = mainCamera.transform.localEulerAngles;
			localEulerAngles.y = 0;
			mainCamera.transform.localEulerAngles = localEulerAngles;
			viewDifferentOffset = 0f;
			viewHeightJumpOffset = 0f;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
	}

	public virtual void CheckSettings()
	{
		if (GUISettingsButton.guiTexture.HitTest(fingerPos) && (!isSettingsMenu) && (!isBusy))
		{
			StartCoroutine_Auto(ToggleSettings());
		}
	}

	/// <summary>
	/// Opens or closes the settings panel. isBusy is set before the first yield and held for one
	/// frame, so checks run later in the same press do not reopen the panel or fire.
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
			isAccessoriesMenu = false;
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled = true;
			accessoriesMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;
			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;
			// An open tutorial is hidden so its overlays do not cover the panel.
			if (isTutorialOn)
			{
				ToggleTutorialObjects();
			}
		}
		yield return null;
		isBusy = false;
	}

	/// <summary>
	/// Closes the panel when a press falls outside it (and not on the gun selection control) or on
	/// the close control.
	/// </summary>
	public virtual void CheckCloseSettings()
	{
		if ((((!settingsMenuGUI.guiTexture.HitTest(fingerPos)) 
			&& isSettingsMenu) && (!GUIControlSelectGun.guiTexture.HitTest(fingerPos))) 
			|| GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine_Auto(ToggleSettings());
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
	/// Turning the tutorial on first leaves slow motion and starts a zoom-out if zoomed in, then
	/// shows the current step. Turning it off hides every overlay and resets the arrow x to 0.5.
	/// </summary>
	public virtual void ToggleTutorialObjects()
	{
		if ((!isTutorialOn))
		{
			if (isSlowMo)
			{
				SlowMo();
			}
			isTutorialOn = true;
			tutorialText.guiTexture.enabled = true;
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			if (!silenced)
			{
				if (zoomedIn)
				{
					StartCoroutine_Auto(Zoom());
				}
			}
			else if (zoomedIn)
			{
				StartCoroutine_Auto(Zoom());
			}
			TutorialStep(tutorialStep);
		}
		else
		{
			isTutorialOn = false;
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
			tutorialText.guiTexture.enabled = false;
			TutorialArrow.guiTexture.enabled = false;
			Vector3 position = TutorialArrow.transform.position;
			position.x = 0.5f;
			TutorialArrow.transform.position = position;
			TutorialTrigger.guiTexture.enabled = false;
			TutorialSafety.guiTexture.enabled = false;
			TutorialArrowVertical.guiTexture.enabled = false;
		}
	}

	/// <summary>
	/// Eases the horizontal arrow toward arrowDestination in viewport coordinates while the step
	/// stays at 1 or 4; a step change or turning the tutorial off ends the loop.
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
				float newX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4f / slowMoFactor);
				Vector3 position = arrowTransform.position;
				position.x = newX;
				arrowTransform.position = position;
				yield return new WaitForSeconds(0.016f);
			}
			arrowAnimating = false;
		}
		if (tutorialStep == 4)
		{
			arrowAnimating = true;
			while (tutorialStep == 4 && isTutorialOn)
			{
				float newX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4f / slowMoFactor);
				Vector3 position = arrowTransform.position;
				position.x = newX;
				arrowTransform.position = position;
				yield return new WaitForSeconds(0.016f);
			}
			arrowAnimating = false;
		}
	}

	/// <summary>
	/// Same easing for the vertical arrow on steps 5 and 7, moving along y toward
	/// arrowDestinationVertical.
	/// </summary>
	public virtual IEnumerator AnimateArrowVertical()
	{
		TutorialArrowVertical.guiTexture.enabled = true;
		Transform arrowTransform = TutorialArrowVertical.transform;
		if (tutorialStep == 5)
		{
			arrowAnimatingVertical = true;
			while (tutorialStep == 5 && isTutorialOn)
			{
				float newY = Mathf.Lerp(arrowTransform.position.y, arrowDestinationVertical, Time.deltaTime * 4f / slowMoFactor);
				Vector3 position = arrowTransform.position;
				position.y = newY;
				arrowTransform.position = position;
				yield return new WaitForSeconds(0.016f);
			}
			arrowAnimatingVertical = false;
		}
		if (tutorialStep == 7)
		{
			arrowAnimatingVertical = true;
			while (tutorialStep == 7 && isTutorialOn)
			{
				float newY = Mathf.Lerp(arrowTransform.position.y, arrowDestinationVertical, Time.deltaTime * 4f / slowMoFactor);
				Vector3 position = arrowTransform.position;
				position.y = newY;
				arrowTransform.position = position;
				yield return new WaitForSeconds(0.016f);
			}
			arrowAnimatingVertical = false;
		}
	}

	/// <summary>
	/// Fires only when nothing is busy or firing, and stops the camera from navigating during this
	/// press.
	/// </summary>
	public virtual void CheckFireButton()
	{
		if (GUIFireButton.guiTexture.HitTest(fingerPos))
		{
			if ((!isBusy) && (!isFiring))
			{
				FireFromButton();
				cameraControlScript.SetNavigate(false);
			}
		}
	}

	/// <summary>
	/// Fires only when a round is chambered, the hammer is cocked and the front barrel is closed;
	/// otherwise it clicks empty, and FireEmpty drops a cocked hammer. The button texture turns
	/// active even when busy and goes back to inactive on mouse-up.
	/// </summary>
	public virtual void FireFromButton()
	{
		if (!isBusy)
		{
			if ((chambered && isCocked) && (!frontBarrelOpen))
			{
				PrepFireGun();
				// With unlimited ammo and needsBump, the chamber is cleared now instead of when
				// FireGun finishes.
				if (unlimitedAmmo && needsBump)
				{
					chambered = false;
				}
				StartCoroutine_Auto(triggerHold());
			}
			else
			{
				audio.PlayOneShot(emptyClick);
				StartCoroutine_Auto(FireEmpty());
			}
		}
		GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
	}

	/// <summary>
	/// A reload tap loads one round, except when needsBump is set: it then clears the flag and
	/// refills the whole tube through Bump.
	/// </summary>
	public virtual void CheckReloadButton()
	{
		if (GUIControlReload.guiTexture.HitTest(fingerPos))
		{
			if ((!needsBump))
			{
				cameraControlScript.SetNavigate(false);
				StartCoroutine_Auto(Reload());
			}
			else
			{
				needsBump = false;
				Bump();
			}
		}
	}

	/// <summary>
	/// Each call loads at most one round; loadingDelay blocks a second call during the 0.74 s load
	/// animation. From 7 rounds: ammo becomes 8, reloadReference moves from 1 to 2, loadAmmo[2]
	/// plays Load, the sound and indicator update after 0.74 s, step 7 shows after another 0.35 s,
	/// and isBusy clears 0.1 s later. A call with a full tube hides the load rounds and closes the
	/// barrel after 1 s.
	/// </summary>
	public virtual IEnumerator Reload()
	{
		if (!frontBarrelOpen)
		{
			// The barrel opening runs as its own coroutine; loading continues without waiting for
			// it.
			StartCoroutine_Auto(OpenFrontBarrel());
		}
		if (ammo < 8)
		{
			if ((!loadingDelay))
			{
				ammo++;
				reloadReference++;
				reloadReference %= 4;
				loadAmmo[reloadReference].active = true;
				isBusy = true;
				loadingDelay = true;
				loadAmmo[reloadReference].animation.Play("Load");
				yield return new WaitForSeconds(0.74f);
				loadingDelay = false;
				audio.PlayOneShot(loadSound);
				UpdateClip();
				yield return new WaitForSeconds(0.35f);
				if (ammo == 8)
				{
					TutorialStep(7);
				}
				yield return new WaitForSeconds(0.1f);
				isBusy = false;
			}
		}
		else
		{
			int i = 0;
			GameObject[] rounds = loadAmmo;
			int roundCount = rounds.Length;
			while (i < roundCount)
			{
				rounds[i].active = false;
				i++;
			}
			yield return new WaitForSeconds(1f);
			if ((frontBarrelOpen) && (!frontBarrelClosing))
			{
				StartCoroutine_Auto(CloseFrontBarrel());
			}
		}
	}

	/// <summary>
	/// Refills the tube to 8 and restarts the bump animation from its first frame; Rewind makes a
	/// repeated bump play again instead of staying at its end pose.
	/// </summary>
	public virtual void Bump()
	{
		ammo = 8;
		audio.PlayOneShot(reload3);
		UpdateClip();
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
		if (!chambered)
		{
			TutorialStep(1);
		}
		else
		{
			TutorialStep(3);
		}
	}

	/// <summary>
	/// Raycasts up to 5 units from the press point and acts on three named colliders: the trigger
	/// fires with the same rules as FireFromButton, the clip release ends topLock and returns the
	/// slide to rest, and the mag release starts a reload.
	/// </summary>
	public virtual void CheckColliders()
	{
		if ((!isFiring))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit raycastHit = default(RaycastHit);
			if (Physics.Raycast(ray, out raycastHit, 5f))
			{
				if ((raycastHit.collider.name == "TriggerControl"))
				{
					cameraControlScript.SetNavigate(false);
					if (!isBusy)
					{
						if ((chambered && isCocked) && (!frontBarrelOpen))
						{
							PrepFireGun();
							if ((unlimitedAmmo && needsBump))
							{
								chambered = false;
							}
							StartCoroutine_Auto(triggerHold());
						}
						else
						{
							audio.PlayOneShot(emptyClick);
							StartCoroutine_Auto(FireEmpty());
						}
					}
				}
				if (((raycastHit.collider.name == "ClipReleaseControl" && topLock)))
				{
					topLock = false;
					topLockOffset = 0;
					audio.PlayOneShot(letGo);
					gunBody.animation.Play("idle");
					Vector3 position = slideTransform.position;
					position.x = slideReturnPosition;
					slideTransform.position = position;
					hammerControlCollider.active = true;
					gunBody.animation.wrapMode = WrapMode.ClampForever;
				}
				if (raycastHit.collider.name == "MagReleaseControl")
				{
					StartCoroutine_Auto(Reload());
				}
			}
		}
	}

	public virtual void PrepFireGun()
	{
		StartCoroutine_Auto(FireGun());
	}

	/// <summary>
	/// Plays the shot, then after 0.15 s clears cocked and chambered. Ammo is not taken here;
	/// rounds are taken when the lever chambers them. The tutorial then points to the lever, or to
	/// the slide if the tube is empty.
	/// </summary>
	public virtual IEnumerator FireGun()
	{
		if ((isTutorialOn) && (!firstBulletFired))
		{
			firstBulletFired = true;
			StartCoroutine_Auto(TriggerFade());
		}
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		Flash();
		yield return new WaitForSeconds(0.15f);
		isCocked = false;
		chambered = false;
		if (ammo > 0)
		{
			TutorialStep(1);
		}
		else
		{
			TutorialStep(4);
		}
	}

	/// <summary>
	/// Shows the round on the magazine model for ShowIn seconds and then moves it to the ejection
	/// model.
	/// </summary>
	public virtual IEnumerator ShowEjectionBulletIn(float ShowIn)
	{
		magazineBullet.renderer.enabled = true;
		ejectionBullet.renderer.enabled = false;
		yield return new WaitForSeconds(ShowIn);
		ejectionBullet.renderer.enabled = true;
		magazineBullet.renderer.enabled = false;
	}

	/// <summary>
	/// Waits two frames before clearing isCocked, so the HammerForward animation has started before
	/// the flag changes.
	/// </summary>
	public virtual IEnumerator FireEmpty()
	{
		if (isCocked)
		{
			gunBody.animation.Play("HammerForward");
			audio.PlayOneShot(emptyClick);
			yield return null;
			yield return null;
			isCocked = false;
		}
		else
		{
			audio.PlayOneShot(emptyClick);
		}
	}

	/// <summary>
	/// Reuses one of six shell objects in turn: ejectShellReference %= 6 then ++ maps 6 to 1 and 3
	/// to 4. The integer Random.Range(0, 3) picks sound 0 to 2, and Random.Range(0, 6) gives 0 to 5
	/// tenths, so the landing sound plays 0.5 to 1.0 scaled seconds later.
	/// </summary>
	public virtual IEnumerator EjectShell()
	{
		ejectionBullet.renderer.enabled = false;
		GameObject ejectedShell = null;
		int shellSoundReference = UnityEngine.Random.Range(0, 3);
		int shellIndex = ejectShellReference;
		if (shellIndex == 1)
		{
			ejectedShell = ejectShell1;
		}
		else if (shellIndex == 2)
		{
			ejectedShell = ejectShell2;
		}
		else if (shellIndex == 3)
		{
			ejectedShell = ejectShell3;
		}
		else if (shellIndex == 4)
		{
			ejectedShell = ejectShell4;
		}
		else if (shellIndex == 5)
		{
			ejectedShell = ejectShell5;
		}
		else if (shellIndex == 6)
		{
			ejectedShell = ejectShell6;
		}
		ejectedShell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f, 0f));
		ejectedShell.active = true;
		ejectedShell.animation.Play("Eject");
		ejectShellReference %= 6;
		ejectShellReference++;
		int spinSpeed = 0;
		// In slow motion the spin has a random chance of stepping two columns at a time.
		if (isSlowMo)
		{
			spinSpeed = UnityEngine.Random.Range(0, 2);
		}
		StartCoroutine_Auto(ShellSpin(ejectedShell, spinSpeed));
		float waitTime = UnityEngine.Random.Range(0, 6);
		waitTime /= 10;
		yield return new WaitForSeconds(0.5f + waitTime);
		int i = shellSoundReference;
		if (i == 0)
		{
			audio.PlayOneShot(shellEmpty);
		}
		else if (i == 1)
		{
			audio.PlayOneShot(shellEmpty2);
		}
		else if (i == 2)
		{
			audio.PlayOneShot(shellEmpty3);
		}
	}

	/// <summary>
	/// Animates a sprite sheet of 8 columns (x offset 0.125 × i) and rows moved by -0.0625 × j. The
	/// first pass steps columns by 1 + fast (64 frames when fast is 0), and the second pass shows
	/// every other column (32 frames), each frame lasting animationFrameTime.
	/// </summary>
	public virtual IEnumerator ShellSpin(GameObject shell, int fast)
	{
		yield return new WaitForSeconds(0.02f);
		float j = 0;
		float i;
		while (j < 8)
		{
			i = 0;
			while (i < 8)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i = i + 1 + fast;
			}
			j++;
		}
		j = 0;
		while (j < 8)
		{
			i = 0;
			while (i < 8)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i += 2;
			}
			j++;
		}
		if ((zoomedOut && fast == 1))
		{
			j = 0;
			while (j < 8)
			{
				i = 0;
				while (i < 8)
				{
					shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
					yield return new WaitForSeconds(animationFrameTime);
					i += 2;
				}
				j++;
			}
		}
	}

	/// <summary>
	/// Shows the indicator texture for the current ammo and moves the slide to its rest x for that
	/// count: ammoOffset is 0.03 × (ammo - 1), so 8 rounds give 0.21 and 0 rounds give -0.03.
	/// </summary>
	public virtual void UpdateClip()
	{
		int ammoCount = ammo;
		if (ammoCount == 0)
		{
			clipIndicator.guiTexture.texture = ammo0;
		}
		else if (ammoCount == 1)
		{
			clipIndicator.guiTexture.texture = ammo1;
			// With unlimited ammo the count resets to 8 when it reaches 1; the indicator still
			// shows the 1-round texture, but the offset below uses the new 8.
			if (unlimitedAmmo)
			{
				ammo = 8;
			}
		}
		else if (ammoCount == 2)
		{
			clipIndicator.guiTexture.texture = ammo2;
		}
		else if (ammoCount == 3)
		{
			clipIndicator.guiTexture.texture = ammo3;
		}
		else if (ammoCount == 4)
		{
			clipIndicator.guiTexture.texture = ammo4;
		}
		else if (ammoCount == 5)
		{
			clipIndicator.guiTexture.texture = ammo5;
		}
		else if (ammoCount == 6)
		{
			clipIndicator.guiTexture.texture = ammo6;
		}
		else if (ammoCount == 7)
		{
			clipIndicator.guiTexture.texture = ammo7;
		}
		else if (ammoCount == 8)
		{
			clipIndicator.guiTexture.texture = ammo8;
		}
		float roundsAfterFirst = ammo - 1;
		if (ammo <= 8)
		{
			ammoOffset = 0.03f * roundsAfterFirst;
		}
		MoveSlideTo(slideReturnPosition + ammoOffset);
	}

	/// <summary>
	/// Takes the x as object and unboxes it as a float with the Boo runtime; callers pass a float.
	/// </summary>
	public virtual void MoveSlideTo(object newPosition)
	{
		Vector3 position = slideTransform.position;
		position.x = RuntimeServices.UnboxSingle(newPosition);
		slideTransform.position = position;
	}

	/// <summary>
	/// An unsilenced shot restarts the muzzle flash animation and plays on the next pooled
	/// AudioSource, wrapping to 0 at the end of soundMaker; Stop before Play restarts a source that
	/// is still sounding.
	/// </summary>
	public virtual void Flash()
	{
		if (!silenced)
		{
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
		else
		{
			audio.PlayOneShot(silencedGunShot);
		}
	}

	/// <summary>
	/// Like EjectShell but cycles three bullet objects; the float Random.Range(0f, 6f) / 10 adds 0
	/// to 0.6 s, so the sound plays 0.8 to 1.4 scaled seconds later.
	/// </summary>
	public virtual IEnumerator EjectBullet()
	{
		GameObject ejectedBullet = null;
		int bulletIndex = ejectBulletReference;
		if (bulletIndex == 1)
		{
			ejectedBullet = ejectBullet1;
		}
		else if (bulletIndex == 2)
		{
			ejectedBullet = ejectBullet2;
		}
		else if (bulletIndex == 3)
		{
			ejectedBullet = ejectBullet3;
		}
		ejectedBullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0.5f));
		ejectedBullet.active = true;
		ejectedBullet.animation.Play("Eject");
		ejectBulletReference %= 3;
		ejectBulletReference++;
		int spinSpeed = 0;
		StartCoroutine_Auto(BulletSpin(ejectedBullet, spinSpeed));
		float waitTime = UnityEngine.Random.Range(0f, 6f);
		waitTime /= 10;
		yield return new WaitForSeconds(0.8f + waitTime);
		audio.PlayOneShot(shellFull);
	}

	/// <summary>
	/// Animates the bullet sheet using 4 columns (0.25 × i) and rows moving down 0.125 from y 0.5.
	/// </summary>
	public virtual IEnumerator BulletSpin(GameObject bullet, int fast)
	{
		yield return new WaitForSeconds(0.02f);
		float j = 0;
		float i;
		while (j < 8)
		{
			i = 0;
			while (i < 4)
			{
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f * i, 0.5f + j * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
				i = i + 1 + fast;
			}
			j++;
		}
		j = 0;
		while (j < 8)
		{
			i = 0;
			while (i < 4)
			{
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f * i, 0.5f + j * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
				i++;
			}
			j++;
		}
		if ((zoomedOut && fast == 1))
		{
			j = 0;
			while (j < 8)
			{
				i = 0;
				while (i < 8)
				{
					bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
					yield return new WaitForSeconds(animationFrameTime);
					i += 2;
				}
				j++;
			}
		}
	}

	/// <summary>
	/// After a shot, isFiring blocks button and collider firing for 0.2 s, and slideHold stops
	/// Update from calling SlideTouch for 0.7 s in total.
	/// </summary>
	public virtual IEnumerator triggerHold()
	{
		isFiring = true;
		slideHold = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
		yield return new WaitForSeconds(0.5f);
		slideHold = false;
	}

	public virtual void CheckSlide()
	{
	}

	/// <summary>
	/// Gives the four gun materials one main texture; Zoom chooses the unfiltered or the 512
	/// filtered texture for the view.
	/// </summary>
	public virtual void SetFilteredTexture(Texture2D newTexture)
	{
		gunFront.renderer.material.SetTexture("_MainTex", newTexture);
		gunBack.renderer.material.SetTexture("_MainTex", newTexture);
		slide.renderer.material.SetTexture("_MainTex", newTexture);
		trigger.renderer.material.SetTexture("_MainTex", newTexture);
	}

	/// <summary>
	/// Called every frame while the pointer is held. It raycasts from the pointer and handles drags
	/// on the slide, trigger, lever, hammer and front barrel, each measured from the hit point
	/// stored on the first frame of the drag.
	/// </summary>
	public virtual void SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit raycastHit = default(RaycastHit);
		if (Physics.Raycast(ray, out raycastHit, 5f))
		{
			if (raycastHit.collider.name == "SlideControl" && (!movingToOtherSide))
			{
				cameraControlScript.SetNavigate(false);
				// The first frame of a slide drag records the grab point and disables the hammer
				// collider so the drag is not taken as a hammer pull.
				if ((!slideOffsetCalc))
				{
					hammerControlCollider.active = false;
					slideOffset = raycastHit.point.x;
					slideOffsetCalc = true;
				}
				// The slide follows the finger's x change from its rest position, clamped between
				// 0.01 behind rest and 0.281. Example: rest 0.05 and a drag of +0.25 give 0.30,
				// clamped to 0.281, which passes 0.269 and sets followerAtFront.
				slideCalc = slideReturnPosition + ammoOffset + (raycastHit.point.x - slideOffset) - topLockOffset;
				float clampedX = Mathf.Clamp(slideCalc, slideReturnPosition + ammoOffset - 0.01f, 0.281f);
				Vector3 position = slideTransform.position;
				position.x = clampedX;
				slideTransform.position = position;
				if (((slideTransform.position.x > 0.269f) && (!followerAtFront)))
				{
					followerAtFront = true;
					frontBarrelCollider.active = true;
					if ((ammo < 8 && tutorialStep == 4))
					{
						TutorialStep(5);
					}
				}
				userSliding = true;
			}
			// The trigger can be dragged only while zoomed in and moves half as far as the finger.
			// It is drawn only between -0.129 and its rest x, and passing -0.1 counts as one pull
			// per press. Example: rest -0.08 and a finger move of -0.06 give -0.11, which fires.
			if (((raycastHit.collider.name == "TriggerControl") && zoomedIn))
			{
				cameraControlScript.SetNavigate(false);
				if ((!triggerOffsetCalc))
				{
					triggerOffset = raycastHit.point.x;
					triggerOffsetCalc = true;
				}
				triggerCalc = triggerReturnPosition + (raycastHit.point.x - triggerOffset) / 2;
				if (((triggerCalc > -0.129f) && (triggerCalc < triggerReturnPosition))) trigger.transform.position = new Vector3(triggerCalc, trigger.transform.position.y, trigger.transform.position.z);
				if (((triggerCalc < -0.1f) && (!triggerPulledBack)))
				{
					triggerPulledBack = true;
					if (!isBusy)
					{
						if ((chambered && isCocked) && (!frontBarrelOpen))
						{
							PrepFireGun();
							if ((unlimitedAmmo && needsBump))
							{
								chambered = false;
							}
						}
						else
						{
							audio.PlayOneShot(emptyClick);
							StartCoroutine_Auto(FireEmpty());
						}
						// This path holds the slide after an empty click too, not only after a
						// shot.
						StartCoroutine_Auto(triggerHold());
					}
				}
				triggerSliding = true;
				gunBody.animation.wrapMode = WrapMode.Once;
			}
			if (((raycastHit.collider.name == "LeverControlControl") && (!movingToOtherSide)))
			{
				if ((!leverTouched))
				{
					leverTouchPosition = raycastHit.point.x;
					leverTouched = true;
				}
				// A horizontal move of more than 0.05 from the first touch opens the lever when
				// moved right and closes it when moved left; the animating flags keep the two from
				// overlapping.
				if (((raycastHit.point.x > leverTouchPosition + 0.05f)
				&& (!leverOpen) && (!leverAnimating) && (!leverAnimatingClose)))
				{
					StartCoroutine_Auto(OpenLever());
				}
				if (((raycastHit.point.x < leverTouchPosition - 0.05f)
				&& leverOpen && (!leverAnimating) && (!leverAnimatingClose)))
				{
					StartCoroutine_Auto(CloseLeverIn(0f));
				}
			}
			if ((((raycastHit.collider.name == "HammerControl") && (!movingToOtherSide))))
			{
				if ((!hammerTouched))
				{
					hammerTouched = true;
					hammerTouchPosition = raycastHit.point.y;
				}
				// Pulling down more than 0.025 from the first touch cocks an uncocked hammer.
				if (((raycastHit.point.y < hammerTouchPosition - 0.025f) && (!isCocked)))
				{
					isCocked = true;
					gunBody.animation.Play("HammerBack");
					audio.PlayOneShot(hammerBack);
				}
			}
			if ((((raycastHit.collider.name == "FrontBarrelControl") && (!movingToOtherSide))))
			{
				// The barrel opens on an upward drag of more than 0.025, and only after the slide
				// has reached the front; a downward drag of the same size closes an open barrel.
				if (followerAtFront)
				{
					if ((!slideOffsetCalcY))
					{
						slideOffsetCalcY = true;
						slideOffsetY = raycastHit.point.y;
					}
					if (((raycastHit.point.y > slideOffsetY + 0.025f) && (!frontBarrelOpen)
						&& (!frontBarrelAnimating)))
					{
						StartCoroutine_Auto(OpenFrontBarrel());
					}
				}
				if (((raycastHit.point.y < slideOffsetY - 0.025f) && frontBarrelOpen
					&& (!frontBarrelAnimating)))
				{
					StartCoroutine_Auto(CloseFrontBarrel());
				}
			}
		}
	}

	/// <summary>
	/// Clears the open state first, hides the load rounds and the slide, then plays the barrel
	/// frames backwards at 0.016 s each: each step hides frame i and shows frame i - 1, ending on
	/// frame 0. After the frames it picks the tutorial step and calls UpdateClip to put the slide
	/// back at its rest position for the current ammo.
	/// </summary>
	public virtual IEnumerator CloseFrontBarrel()
	{
		frontBarrelOpen = false;
		frontBarrelClosing = false;
		int j = 0;
		GameObject[] rounds = loadAmmo;
		int roundCount = rounds.Length;
		while (j < roundCount)
		{
			rounds[j].active = false;
			j++;
		}
		frontBarrelAnimating = true;
		int stepNumber = frontBarrelFrames.Length - 1;
		slide.renderer.enabled = false;
		GameObject frame = null;
		audio.PlayOneShot(closeBarrelSound);
		int i;
		if (viewNormal)
		{
			i = frontBarrelFrames.Length - 1;
			while (i >= 0)
			{
				frame = frontBarrelFrames[i];
				if (stepNumber > 0)
				{
					frame.renderer.enabled = false;
				}
				if (stepNumber > 0)
				{
					frontBarrelFrames[stepNumber - 1].renderer.enabled = true;
				}
				stepNumber--;
				yield return new WaitForSeconds(0.016f);
				i--;
			}
		}
		else
		{
			i = frontBarrelFramesOtherSide.Length - 1;
			while (i >= 0)
			{
				frame = frontBarrelFramesOtherSide[i];
				if (stepNumber > 0)
				{
					frame.renderer.enabled = false;
				}
				if (stepNumber > 0)
				{
					frontBarrelFramesOtherSide[stepNumber - 1].renderer.enabled = true;
				}
				stepNumber--;
				yield return new WaitForSeconds(0.016f);
				i--;
			}
		}
		if (ammo == 0)
		{
			if (followerAtFront)
			{
				TutorialStep(5);
			}
			else
			{
				TutorialStep(4);
			}
		}
		else if (chambered)
		{
			TutorialStep(3);
		}
		else
		{
			TutorialStep(1);
		}
		frontBarrelAnimating = false;
		slideOffsetCalcY = false;
		slide.renderer.enabled = true;
		UpdateClip();
	}

	/// <summary>
	/// Plays the barrel frames forwards at 0.016 s each, showing frame i and hiding the one before,
	/// ending on the last frame, with the slide hidden. slideOffsetCalcY is reset at the end so the
	/// next barrel drag records a new start point.
	/// </summary>
	public virtual IEnumerator OpenFrontBarrel()
	{
		frontBarrelOpen = true;
		frontBarrelAnimating = true;
		int stepNumber = 0;
		slide.renderer.enabled = false;
		audio.PlayOneShot(openBarrelSound);
		int i;
		if (viewNormal)
		{
			i = 0;
			GameObject[] frames = frontBarrelFrames;
			int frameCount = frames.Length;
			while (i < frameCount)
			{
				frames[i].renderer.enabled = true;
				if (stepNumber > 0)
				{
					frontBarrelFrames[stepNumber - 1].renderer.enabled = false;
				}
				stepNumber++;
				yield return new WaitForSeconds(0.016f);
				i++;
			}
		}
		else
		{
			i = 0;
			GameObject[] frames = frontBarrelFramesOtherSide;
			int frameCount = frames.Length;
			while (i < frameCount)
			{
				frames[i].renderer.enabled = true;
				if (stepNumber > 0)
				{
					frontBarrelFramesOtherSide[stepNumber - 1].renderer.enabled = false;
				}
				stepNumber++;
				yield return new WaitForSeconds(0.016f);
				i++;
			}
		}
		TutorialStep(6);
		frontBarrelAnimating = false;
		slideOffsetCalcY = false;
	}

	/// <summary>
	/// The lever stroke cocks an uncocked hammer. With the barrel closed, it ejects any chambered
	/// round and chambers the next one from the tube. Example: 3 rounds with one chambered ejects
	/// that round, keeps chambered true and leaves 2 rounds.
	/// </summary>
	public virtual IEnumerator OpenLever()
	{
		if ((!isCocked))
		{
			audio.PlayOneShot(leverOpenSound);
			gunBody.animation.Play("LeverForward");
			leverOpen = true;
			isCocked = true;
			leverAnimating = true;
			yield return new WaitForSeconds(0.1f);
			leverAnimating = false;
			leverTouched = false;
		}
		else
		{
			audio.PlayOneShot(leverOpenSound);
			gunBody.animation.Play("LeverCocked");
			leverOpen = true;
			leverAnimating = true;
			yield return new WaitForSeconds(0.1f);
			leverAnimating = false;
			leverTouched = false;
		}
		if ((!frontBarrelOpen))
		{
			if (chambered)
			{
				StartCoroutine_Auto(EjectBullet());
			}
			TutorialStep(2);
			if ((ammo > 0))
			{
				chambered = true;
				ammo--;
				UpdateClip();
			}
			else
			{
				chambered = false;
			}
		}
	}

	/// <summary>
	/// Waits timeToWait, then closes the lever and, after its 0.1 s animation, points the tutorial
	/// to the trigger, the slide or the lever.
	/// </summary>
	public virtual IEnumerator CloseLeverIn(float timeToWait)
	{
		yield return new WaitForSeconds(timeToWait);
		audio.PlayOneShot(leverCloseSound);
		leverOpen = false;
		gunBody.animation.Play("LeverBack");
		leverAnimatingClose = true;
		yield return new WaitForSeconds(0.1f);
		leverAnimatingClose = false;
		if (chambered)
		{
			TutorialStep(3);
		}
		else if (ammo == 0)
		{
			TutorialStep(4);
		}
		else
		{
			TutorialStep(1);
		}
	}

	/// <summary>
	/// Clears releaseHammerOnUp first so the release plays only once, then drops the hammer and
	/// clicks one frame later.
	/// </summary>
	public virtual IEnumerator ReleaseHammer()
	{
		releaseHammerOnUp = false;
		gunBody.animation.Play("HammerForward");
		yield return null;
		audio.PlayOneShot(emptyClick);
		isCocked = false;
	}

	/// <summary>
	/// The lever flick from a shake: opening and closing share one animation. A chambered round is
	/// ejected after 0.25 s, and 0.15 s later the hammer is cocked and the next round chambered if
	/// any remain. animatingFlick blocks further shakes until it finishes.
	/// </summary>
	public virtual IEnumerator FlickPistol()
	{
		animatingFlick = true;
		gunBody.animation.Play("FlickLever");
		audio.PlayOneShot(leverOpenSound);
		yield return new WaitForSeconds(0.25f);
		if (chambered)
		{
			StartCoroutine_Auto(EjectBullet());
		}
		audio.PlayOneShot(leverCloseSound);
		yield return new WaitForSeconds(0.15f);
		isCocked = true;
		if ((ammo > 0))
		{
			chambered = true;
			TutorialStep(3);
			ammo--;
			UpdateClip();
		}
		else
		{
			chambered = false;
			TutorialStep(4);
		}
		animatingFlick = false;
	}

	/// <summary>
	/// Stores the step and sets up its text and hints. Arrow positions are viewport coordinates
	/// chosen by viewNormal, and a negative x scale mirrors the arrow. Arrows animate only while
	/// the tutorial is on. Values outside 1 to 7 are stored without changing any overlay.
	/// </summary>
	public virtual void TutorialStep(int newStep)
	{
		tutorialStep = newStep;
		int step = tutorialStep;
		if (step == 1)
		{
			tutorialStep = 1;
			tutorialText.guiTexture.texture = tutorialStep1;
			if (viewNormal)
			{
				TutorialArrow.transform.position = new Vector3(0.1995f, 0.2867f, 0f);
				arrowDestination = 0.5f;
				float left = -0.06527f;
				Vector3 localScale = TutorialArrow.transform.localScale;
				localScale.x = left;
				TutorialArrow.transform.localScale = localScale;
			}
			else
			{
				TutorialArrow.transform.position = new Vector3(0.6788f, 0.2867f, 0f);
				arrowDestination = 0.41f;
				float left = 0.06527f;
				Vector3 localScale = TutorialArrow.transform.localScale;
				localScale.x = left;
				TutorialArrow.transform.localScale = localScale;
			}
			TutorialTrigger.guiTexture.enabled = false;
			if (isTutorialOn)
			{
				if (TutorialArrowVertical.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialArrowVertical));
				}
				// Each call starts a new arrow loop; the loop stops once the step is no longer 1
				// or 4.
				StartCoroutine_Auto(AnimateArrow());
			}
		}
		else if (step == 2)
		{
			tutorialStep = 2;
			tutorialText.guiTexture.texture = tutorialStep2;
			TutorialArrow.guiTexture.enabled = false;
			TutorialTrigger.guiTexture.enabled = false;
		}
		else if (step == 3)
		{
			tutorialStep = 3;
			// Resetting this lets TriggerFade run again on the next shot taken at this step.
			firstBulletFired = false;
			tutorialText.guiTexture.texture = tutorialStep3;
			TutorialArrow.guiTexture.enabled = false;
			Vector3 position = TutorialArrow.transform.position;
			position.x = 0.5f;
			TutorialArrow.transform.position = position;
			if (viewNormal)
			{
				TutorialTrigger.transform.position = new Vector3(0.3164597f, 0.436333f, 1f);
			}
			else
			{
				TutorialTrigger.transform.position = new Vector3(0.669709f, 0.436333f, 1f);
			}
			if (isTutorialOn)
			{
				if (TutorialArrow.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialArrow));
				}
				if (TutorialArrowVertical.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialArrowVertical));
				}
				TutorialTrigger.guiTexture.enabled = true;
			}
		}
		else if (step == 4)
		{
			tutorialStep = 4;
			tutorialText.guiTexture.texture = tutorialStep4;
			if (viewNormal)
			{
				TutorialArrow.transform.position = new Vector3(0.4408f, 0.4727f, 0f);
				arrowDestination = 0.8308f;
				float left = -0.06527f;
				Vector3 localScale = TutorialArrow.transform.localScale;
				localScale.x = left;
				TutorialArrow.transform.localScale = localScale;
			}
			else
			{
				TutorialArrow.transform.position = new Vector3(0.4603f, 0.4727f, 0f);
				arrowDestination = 0.0942f;
				float left = 0.06527f;
				Vector3 localScale = TutorialArrow.transform.localScale;
				localScale.x = left;
				TutorialArrow.transform.localScale = localScale;
			}
			TutorialTrigger.guiTexture.enabled = false;
			if (isTutorialOn)
			{
				if (TutorialArrowVertical.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialArrowVertical));
				}
				StartCoroutine_Auto(AnimateArrow());
			}
		}
		else if (step == 5)
		{
			tutorialStep = 5;
			tutorialText.guiTexture.texture = tutorialStep5;
			if (viewNormal)
			{
				TutorialArrowVertical.transform.position = new Vector3(0.8295f, 0.4651f, 1f);
				arrowDestinationVertical = 0.6586f;
				float bottom = 0f;
				Vector3 localScale = TutorialArrowVertical.transform.localScale;
				localScale.y = bottom;
				TutorialArrowVertical.transform.localScale = localScale;
			}
			else
			{
				TutorialArrowVertical.transform.position = new Vector3(0.1094f, 0.4793f, 1f);
				arrowDestinationVertical = 0.6491f;
				float bottom = 0f;
				Vector3 localScale = TutorialArrowVertical.transform.localScale;
				localScale.y = bottom;
				TutorialArrowVertical.transform.localScale = localScale;
			}
			TutorialTrigger.guiTexture.enabled = false;
			if (isTutorialOn)
			{
				if (TutorialArrow.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialArrow));
				}
				StartCoroutine_Auto(AnimateArrowVertical());
			}
		}
		else if (step == 6)
		{
			tutorialStep = 6;
			tutorialText.guiTexture.texture = tutorialStep6;
			if (isTutorialOn)
			{
				if (TutorialArrowVertical.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialArrowVertical));
				}
				if (TutorialArrow.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialArrow));
				}
			}
		}
		else if (step == 7)
		{
			tutorialStep = 7;
			if (viewNormal)
			{
				TutorialArrowVertical.transform.position = new Vector3(0.8361f, 0.6491f, 1f);
				arrowDestinationVertical = 0.4113f;
				float top = -0.3f;
				Vector3 localScale = TutorialArrowVertical.transform.localScale;
				localScale.y = top;
				TutorialArrowVertical.transform.localScale = localScale;
			}
			else
			{
				TutorialArrowVertical.transform.position = new Vector3(0.0994f, 0.6842f, 1f);
				arrowDestinationVertical = 0.4156f;
				float top = -0.3f;
				Vector3 localScale = TutorialArrowVertical.transform.localScale;
				localScale.y = top;
				TutorialArrowVertical.transform.localScale = localScale;
			}
			TutorialTrigger.guiTexture.enabled = false;
			if (isTutorialOn)
			{
				if (TutorialArrow.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialArrow));
				}
				StartCoroutine_Auto(AnimateArrowVertical());
			}
		}
	}

	/// <summary>
	/// Lowers the trigger hint's alpha from 0.5 by 0.025 each frame, about 20 frames, then hides it
	/// and sets alpha back to 0.5 so it appears at full strength when next enabled.
	/// </summary>
	public virtual IEnumerator TriggerFade()
	{
		float i = 0.5f;
		while (i > 0)
		{
			Color color = TutorialTrigger.color;
			color.a = i;
			TutorialTrigger.color = color;
			yield return null;
			i -= 0.025f;
		}
		TutorialTrigger.guiTexture.enabled = false;
		Color endColor = TutorialTrigger.color;
		endColor.a = 0.5f;
		TutorialTrigger.color = endColor;
	}

	/// <summary>
	/// Enables the texture at alpha 0 and raises it by 0.025 each frame up to 0.5.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn)
	{
		Color startColor = fadeIn.color;
		startColor.a = 0;
		fadeIn.color = startColor;
		fadeIn.guiTexture.enabled = true;
		float i = 0;
		while (i < 0.5f)
		{
			Color color = fadeIn.color;
			color.a = i;
			fadeIn.color = color;
			yield return null;
			i += 0.025f;
		}
		Color endColor = fadeIn.color;
		endColor.a = 0.5f;
		fadeIn.color = endColor;
	}

	/// <summary>
	/// Same fade as TriggerFade for any GUITexture; the alpha is reset to 0.5 after hiding so a
	/// later enable is visible.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut)
	{
		float i = 0.5f;
		while (i > 0)
		{
			Color color = fadeOut.color;
			color.a = i;
			fadeOut.color = color;
			yield return null;
			i -= 0.025f;
		}
		fadeOut.guiTexture.enabled = false;
		Color endColor = fadeOut.color;
		endColor.a = 0.5f;
		fadeOut.color = endColor;
	}

	/// <summary>
	/// Looks up the muzzle flash's animation script and hides the flash until Flash shows it.
	/// </summary>
	public virtual void Main()
	{
		newMuzzleAnimationScript = (AnimatedTextureUV)newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV));
		newMuzzleFlash.active = false;
	}
}
