/*
 * Runs an interactive pistol simulator in Unity. Each frame, touch or mouse input and the
 * accelerometer are turned into GUI hit tests and raycasts against named control colliders, which
 * drag the slide, trigger and hammer, work the decocker, fire, reload, open menus, zoom and flip
 * the view to the gun's other side. Gun state lives in shared fields such as ammo, chambered,
 * isCocked, topLock, needsBump and safeState. Update, the Check methods and many coroutines all
 * read and write these fields, and isBusy, isFiring, slideHold, zooming and movingToOtherSide act
 * as guards against overlapping actions. Firing goes through PrepFireGun and FireGun, which play
 * animations, eject sprite-animated shells and flash the muzzle, while UpdateClip and TutorialStep
 * keep the ammo indicator and tutorial overlay in step. Awake must resolve GUI objects and
 * textures before Start uses them, and cameraControlScript and newMuzzleAnimationScript must be
 * assigned (by Main or the inspector) before any input is handled.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class HKP8Constructor : MonoBehaviour
{
	public GameObject gunBody;

	public GameObject gunFront;

	public GameObject gunBack;

	public GameObject slideOtherSide;

	public GameObject slide;

	public GameObject trigger;

	public GameObject innerBarrel;

	public GameObject innerBarrelOtherSide;

	public GameObject magazineBullet;

	public GameObject magazineBulletOS;

	public GameObject ejectionBullet;

	public GameObject slideRelease;

	public GameObject decocker;

	public GameObject decockerOtherSide;

	public GameObject decockerControlCollider;

	public GameObject hammerControlCollider;

	public GameObject TouchPad;

	public GameObject newMuzzleFlash;

	public GameObject clipFull;

	public GameObject magazineOtherSide;

	/// <summary>
	/// Position in the three-step decocker cycle run by CheckColliders: 1 goes to safe and sets
	/// state 2, 2 decocks and sets state 3, and 3 returns to fire-ready with safetyOff true and
	/// sets state 1.
	/// </summary>
	public int safeState;

	public bool safetyOff;

	public Camera mainCamera;

	private Vector3 fingerPos;

	/// <summary>
	/// Stays false until the first mouse-up, which only sets it. Until then, escape, menu and press
	/// handling are skipped, so the touch that opened the scene cannot fire or drag anything.
	/// </summary>
	public bool firstTouch;

	private GameObject otherSideGUI;

	private GameObject topMenuGUI;

	private GameObject GUISettingsButton;

	private Texture2D settingsButtonActiveGUI;

	private Texture2D settingsButtonInactiveGUI;

	private GameObject GUIFireButton;

	private Texture2D fireButtonActiveGUI;

	private Texture2D fireButtonInactiveGUI;

	private GameObject GUIZoomButton;

	private Texture2D zoomButtonActiveGUI;

	private Texture2D zoomButtonInactiveGUI;

	private GameObject GUITutorialButton;

	private Texture2D tutorialButtonActiveGUI;

	private Texture2D tutorialButtonInactiveGUI;

	private GameObject GUIControlCloseMenu;

	private GameObject GUIControlReload;

	private GameObject GUIControlSelectGun;

	private GameObject settingsMenuGUI;

	private GameObject accessoriesMenuGUI;

	private GameObject slowMoGUI;

	private Texture2D slowMo2DTexture;

	private Texture2D fastMo2DTexture;

	private GameObject unlimitedAmmoGUI;

	private Texture2D unlimitedAmmoTexture;

	private Texture2D limitedAmmoTexture;

	private GameObject thumbstickControlGUI;

	private Texture2D regularControlTexture;

	private Texture2D invertedControlTexture;

	public Texture2D unfilteredTexture;

	public Texture2D filtered512;

	public GUITexture silencerAttachedGUI;

	public Texture2D silencerAttachedTexture;

	public Texture2D silencerDetachedTexture;

	public GUITexture tutorialText;

	public Texture2D tutorialStep1;

	public Texture2D tutorialStep2;

	public Texture2D tutorialStep3;

	public Texture2D tutorialStep4;

	public Texture2D tutorialStep5;

	public GUITexture TutorialArrow;

	public GUITexture TutorialTrigger;

	public GUITexture TutorialSafety;

	public Texture2D safetyNormalTexture;

	public Texture2D safetyOtherSideTexture;

	public int tutorialStep;

	public bool isTutorialOn;

	public bool arrowAnimating;

	public float arrowDestination;

	public bool firstBulletFired;

	public bool isCocked;

	public Transform cameraTransform;

	public GUITexture clipIndicator;

	public Texture2D ammoBumpReverse;

	public Texture2D ammoBump;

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

	public AudioClip safety;

	public AudioClip hammerBack;

	public bool isSettingsMenu;

	public bool isAccessoriesMenu;

	public bool isSwiping;

	public bool isFiring;

	public bool isBusy;

	public bool userSliding;

	public bool triggerSliding;

	/// <summary>
	/// True when a round is in the chamber. Only a chambered gun with safetyOff true can fire;
	/// otherwise an empty click plays.
	/// </summary>
	public bool chambered;

	public bool unlimitedAmmo;

	public bool regularThumbstick;

	public bool triggerPulledBack;

	public bool silenced;

	public bool textureFiltered;

	/// <summary>
	/// Set by triggerHold for 0.7 s after each shot, and Update skips SlideTouch while it is set,
	/// so the slide cannot be dragged during firing.
	/// </summary>
	public bool slideHold;

	public bool movingToOtherSide;

	public bool viewNormal;

	/// <summary>
	/// Z offset added to the camera's rest position by Update and the zoom coroutines: 0 in the
	/// normal view, 3.5 once the other-side view has settled, and 1.72 during the first phase of
	/// the switch.
	/// </summary>
	public float viewDifferentOffset;

	public float viewHeightJumpOffset;

	public bool zooming;

	public bool zoomedIn;

	public bool zoomedOut;

	public bool isSlowMo;

	public bool slideOffsetCalc;

	public bool triggerOffsetCalc;

	/// <summary>
	/// Makes sure the pull-back sound, cocking and chambered-round ejection happen once per slide
	/// drag. It is cleared on release.
	/// </summary>
	public bool hammerSoundHasTriggered;

	/// <summary>
	/// Set after Reload empties the gun. While set, a shake or the reload button runs Bump instead
	/// of firing or reloading, and Bump refills to 15.
	/// </summary>
	public bool needsBump;

	/// <summary>
	/// True when the slide is locked back after the last round. While locked, topLockOffset (0.31)
	/// is subtracted from slide drags, and the reload and bump animations use their Toplock
	/// variants.
	/// </summary>
	public bool topLock;

	public int ammo;

	public int zoomDirection;

	public int zoomPivot;

	/// <summary>
	/// Index 1 to 6 of the next shell object to eject, advanced round-robin so up to six shells can
	/// be in flight at once.
	/// </summary>
	public int ejectShellReference;

	public int ejectBulletReference;

	public float slideOffset;

	public float slideCalc;

	public float slideReturnPosition;

	public float triggerOffset;

	public float triggerCalc;

	public float triggerReturnPosition;

	public float localTriggerReturnPosition;

	/// <summary>
	/// 1 at normal speed and 0.25 in slow motion. Waits are multiplied by it and per-frame lerp
	/// rates are divided by it, so speeds seen on screen stay comparable while Time.timeScale is
	/// reduced.
	/// </summary>
	public float slowMoFactor;

	public float inputAcceleration;

	public float myAccelerometer1;

	public float myAccelerometer2;

	public float myAccelerometer3;

	public float lastTime;

	public float topLockOffset;

	/// <summary>
	/// Delay between shell sprite frames: 0.016 s at start, 0.008 s when slow motion is turned on
	/// and 0.02 s when it is turned off.
	/// </summary>
	public float animationFrameTime;

	public Vector3 originalCameraPosition;

	public HKP8CameraControl cameraControlScript;

	public AnimatedTextureUV newMuzzleAnimationScript;

	public bool decockerTouched;

	public float decockerTouchPosition;

	public bool decockerUp;

	public float decockerOffset;

	public float decockerRotation;

	public float lastDecockerRotation;

	public bool hammerTouched;

	public float hammerTouchPosition;

	public bool releaseHammerOnUp;

	public float speed;

	public Vector3 swipeVector;

	public float deceleration;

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

	/// <summary>
	/// Pool of sources for the muzzle sound. Flash plays them in turn so overlapping shots don't
	/// cut each other off.
	/// </summary>
	public AudioSource[] soundMaker;

	public AudioSource[] shellSoundMaker;

	private int soundEmitter;

	private int shellSoundEmitter;

	public HKP8Constructor()
	{
		// Field defaults before any inspector values are applied: safety off in state 1, a full
		// 15-round clip, tutorial at step 1, normal view, and shell and bullet cycles starting at
		// object 1.
		safeState = 1;
		safetyOff = true;
		tutorialStep = 1;
		viewNormal = true;
		ammo = 15;
		ejectShellReference = 1;
		ejectBulletReference = 1;
		animationFrameTime = 0.016f;
		speed = 5f;
		swipeVector = Vector3.zero;
		deceleration = 0.8f;
	}

	/// <summary>
	/// Ends the FlurryAndroid analytics session when the app pauses, allowing a 120000 ms (two
	/// minute) window to continue it, and starts a session again when the app resumes.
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
	/// Looks up GUI objects by hierarchy path and loads button textures from Resources. Start and
	/// every Check method use these, so a renamed object or asset leaves the field null and its
	/// first use throws.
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
	/// Resets runtime state each time the scene loads: full clip, slow motion off with timeScale 1,
	/// settings panels hidden, and the thumbstick direction restored from PlayerPrefs.
	/// </summary>
	public virtual void Start()
	{
		FlurryAndroid.onPageView();
		FlurryAndroid.logEvent("Launched Gun - P99", false);
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		ammo = 15;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// Records the slide, trigger and decocker rest positions. These must be read before
		// anything moves the parts, because every drag and snap-back is measured against them.
		cacheReturnPosition();
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		// GetFloat returns 0 when the key was never saved, so a first run falls into the else
		// branch and gets the regular, non-inverted direction. Only a stored -1 selects inverted.
		float thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		if ((double)thumbstickDirection == -1.0)
		{
			cameraControlScript.thumbstickDirection = (float)(-1);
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
		// Parents the muzzle flash to the front body model so it moves with the gun.
		newMuzzleFlash.transform.parent = gunFront.transform;
		Time.timeScale = 1f;
		slowMoFactor = 1;
	}

	/// <summary>
	/// Stores the slide's world x, the trigger's local and world x, and the decocker's z angle. The
	/// slide and trigger values are limits and snap-back targets for SlideTouch and Update.
	/// </summary>
	public virtual void cacheReturnPosition()
	{
		slideReturnPosition = slide.transform.position.x;
		localTriggerReturnPosition = trigger.transform.localPosition.x;
		triggerReturnPosition = trigger.transform.position.x;
		lastDecockerRotation = decocker.transform.localEulerAngles.z;
	}

	/// <summary>
	/// Shake-to-fire. Each axis keeps a running average (10% new sample, 90% old), and the distance
	/// between the raw sample and that average measures a sudden jolt. For example, a steady
	/// reading averaging 0 that jumps to 2.5 on x gives a magnitude of 2.5, which passes the 2.2
	/// threshold.
	/// </summary>
	public virtual void FixedUpdate()
	{
		// Low-pass filter of acceleration, 10% new sample and 90% old.
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		float shakeMagnitude = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
		// Also requires more than 0.5 s since the last accepted shake, so one jolt over several
		// physics steps fires once.
		if (!(shakeMagnitude < 2.2f) && !(Time.time <= lastTime + 0.5f))
		{
			// While needsBump is set a shake does not fire; the next check seats the magazine
			// instead.
			if (!needsBump && !isFiring && !isBusy)
			{
				FireFromButton();
			}
			if (needsBump)
			{
				needsBump = false;
				Bump();
			}
			lastTime = Time.time;
		}
	}

	/// <summary>
	/// Each frame: eases the camera toward the target for the current zoom and side, handles the
	/// escape and menu keys, cocks when the slide is dragged far enough, sends presses to the Check
	/// methods, finishes drags on release and continues drags while held.
	/// </summary>
	public virtual void Update()
	{
		bool expectedSliding = true;
		if (!zoomedIn)
		{
			if (!zoomedOut)
			{
				// In the normal and zoomed-out states the whole camera position is lerped toward
				// the target. Dividing the rate by slowMoFactor makes up for the smaller deltaTime
				// in slow motion: 0.25 gives four times the per-frame factor.
				if (!silenced && mainCamera.transform.position != originalCameraPosition + new Vector3(0f, 0f, viewDifferentOffset))
				{
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				}
			}
			else if (mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f, 0f, viewDifferentOffset))
			{
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
			}
		}
		else if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
		{
			float z = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
			Vector3 cameraPosition = cameraTransform.position;
			cameraPosition.z = z;
			cameraTransform.position = cameraPosition;
		}
		// Escape goes back to gun selection through the loading scene, which reads the LoadLevel
		// preference. Time scale is reset first so slow motion does not carry over.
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
		// Fires once per drag when the slide goes past -0.105. It cocks, snaps the slide to its
		// -0.109 back limit, plays the pull-back sound and moves the tutorial on: step 2 with ammo
		// left, step 4 when empty.
		if (userSliding == expectedSliding && !(slideCalc >= -0.105f) && !hammerSoundHasTriggered)
		{
			isCocked = true;
			if (decockerUp)
			{
				gunBody.animation.Play("HammerBack");
			}
			Vector3 slidePosition = slide.transform.position;
			slidePosition.x = -0.109f;
			slide.transform.position = slidePosition;
			audio.PlayOneShot(pullBack);
			hammerSoundHasTriggered = true;
			if (ammo > 0)
			{
				TutorialStep(2);
			}
			else
			{
				TutorialStep(4);
			}
			// Pulling the slide back on a chambered gun throws out the unfired round as an ejected
			// bullet.
			if (chambered && !isFiring)
			{
				StartCoroutine_Auto(EjectBullet());
			}
		}
		if (Input.GetMouseButtonDown(0) && firstTouch)
		{
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			// The settings menu decides which controls respond. In the normal view every gun and
			// top-bar control is checked, and raycasts run through CheckColliders. In the
			// accessories and settings panels only menu controls respond.
			if (!isSettingsMenu)
			{
				CheckTutorial();
				CheckOtherSide();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				StartCoroutine_Auto(CheckColliders());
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
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				cameraControlScript.SetNavigate(true);
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				if (!isSettingsMenu)
				{
					if (userSliding == expectedSliding)
					{
						// Release sound volume follows how far the slide was pulled. For example,
						// slideCalc of -0.04 gives 0.04, which is kept by the clamp to 0 to 0.08
						// and scaled to 0.5. Pulls of 0.08 or more play at full volume.
						float volume = -slideCalc;
						volume = Mathf.Clamp(volume, 0f, 0.08f);
						volume /= 0.08f;
						userSliding = false;
						audio.PlayOneShot(letGo, volume);
						topLock = false;
						topLockOffset = 0;
						// A full pull that reached the cocking point chambers a round if any are
						// left, takes one from the clip, and lets ReturnSlide animate the slide
						// home. A round is chambered even with unlimited ammo.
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
								if (decockerUp)
								{
									TutorialStep(3);
								}
								else
								{
									TutorialStep(6);
								}
							}
							StartCoroutine_Auto(ReturnSlide());
							hammerSoundHasTriggered = false;
						}
						else
						{
							// A partial pull that never cocked just snaps the slide home and turns
							// the decocker and hammer colliders back on, which SlideTouch turned
							// off when the drag began.
							hammerSoundHasTriggered = false;
							slideOffsetCalc = false;
							Vector3 slidePosition = slide.transform.position;
							slidePosition.x = slideReturnPosition;
							slide.transform.position = slidePosition;
							decockerControlCollider.active = true;
							hammerControlCollider.active = true;
						}
					}
					// Ends all press-scoped drags so the next press measures new offsets for
					// trigger, decocker and hammer.
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					decockerTouched = false;
					hammerTouched = false;
					lastDecockerRotation = decocker.transform.localEulerAngles.z;
					// A hammer cocked by hand while decockerUp is false is dropped again when the
					// finger lifts.
					if (releaseHammerOnUp)
					{
						StartCoroutine_Auto(ReleaseHammer());
					}
					Vector3 triggerPosition = trigger.transform.localPosition;
					triggerPosition.x = localTriggerReturnPosition;
					trigger.transform.localPosition = triggerPosition;
				}
			}
			else
			{
				firstTouch = true;
			}
		}
		if (Input.GetMouseButton(0) && firstTouch)
		{
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
			// Held presses keep dragging only outside the menus and after the post-shot hold has
			// ended.
			if (!isSettingsMenu && !slideHold)
			{
				SlideTouch();
			}
		}
	}

	/// <summary>
	/// Shows the top magazine round while the slide returns if any remain. After 0.1 s (scaled by
	/// slow motion) it snaps the slide to its rest x and, if a round went into the chamber, hides
	/// that round again. It also turns on the colliders that SlideTouch turned off.
	/// </summary>
	public virtual IEnumerator ReturnSlide()
	{
		if (viewNormal)
		{
			if (ammo > 0)
			{
				((Renderer)magazineBullet.renderer).enabled = true;
			}
		}
		else if (ammo > 0)
		{
			((Renderer)magazineBulletOS.renderer).enabled = true;
		}
		slideOffsetCalc = false;
		gunBody.animation.Play("SlideReturn");
		yield return new WaitForSeconds(0.1f * slowMoFactor);
		Vector3 slidePosition = slide.transform.position;
		slidePosition.x = slideReturnPosition;
		slide.transform.position = slidePosition;
		if (chambered)
		{
			if (viewNormal)
			{
				((Renderer)magazineBullet.renderer).enabled = false;
			}
			else
			{
				((Renderer)magazineBulletOS.renderer).enabled = false;
			}
		}
		decockerControlCollider.active = true;
		hammerControlCollider.active = true;
	}

	/// <summary>
	/// Tap on the select-gun control: return to gun selection the same way as the escape key.
	/// </summary>
	public virtual void CheckBackToGunSelection()
	{
		if (((GUIElement)GUIControlSelectGun.guiTexture).HitTest(fingerPos))
		{
			Time.timeScale = 1f;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}

	/// <summary>
	/// The zooming guard keeps a second tap from starting another zoom while one is animating.
	/// Navigation is turned off so the tap does not also move the camera.
	/// </summary>
	public virtual void CheckZoom()
	{
		if (((GUIElement)GUIZoomButton.guiTexture).HitTest(fingerPos) && !zooming)
		{
			StartCoroutine_Auto(Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Cycles the zoom state from its current value. From zoomedOut it returns to normal (FOV
	/// 18.25). From zoomedIn it goes to zoomedOut when silenced (FOV 27.75, filtered texture) and
	/// to normal otherwise. From normal it zooms in to FOV 9.175. Each loop steps the FOV by 1 per
	/// roughly 16 ms, then snaps to the exact end value.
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
			// 27.75 counts down through 19.75 in nine steps. The loop ends at 18.75, and the field
			// of view is then set to 18.25.
			float i = 27.75f;
			while (i > 19)
			{
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0f, 0f, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				i--;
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
				cameraControlScript.zoomedIn = false;
				cameraControlScript.zoomedOut = true;
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
				SetFilteredTexture(filtered512);
				float i = 9;
				while (i < 27)
				{
					mainCamera.fieldOfView = i;
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, 0f, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
					yield return new WaitForSeconds(0.016f * slowMoFactor);
					i++;
				}
				GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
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
				float i = 9;
				while (i < 18)
				{
					mainCamera.fieldOfView = i;
					yield return new WaitForSeconds(0.016f * slowMoFactor);
					i++;
				}
				mainCamera.fieldOfView = 18.25f;
				zooming = false;
			}
		}
		else
		{
			// Zooming in turns the tutorial off, since its overlays are placed for the unzoomed
			// view.
			if (isTutorialOn)
			{
				ToggleTutorialObjects();
			}
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
			float i = 18.2f;
			while (i > 10)
			{
				mainCamera.fieldOfView = i;
				// This lerp is not divided by slowMoFactor, unlike the other camera lerps.
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.0537082f, 0.0449276f, viewDifferentOffset), Time.deltaTime * 25);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				i--;
			}
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}
	}

	/// <summary>
	/// Goes straight from normal to the zoomed-out view: the FOV runs 18.25 to 26.25 in nine steps,
	/// then sets 27.75 and swaps in the filtered texture.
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
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, 0f, viewDifferentOffset), Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
			i++;
		}
		mainCamera.fieldOfView = 27.75f;
		zooming = false;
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
	/// Toggles slow motion: timeScale 0.25 with slowMoFactor 0.25, a lower audio pitch and faster
	/// shell frames. The toggle also passes to the muzzle animation, camera control and touch pad,
	/// so every timed effect changes together.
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
			audio.pitch = 1f;
			Time.timeScale = 1f;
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
		if (((GUIElement)unlimitedAmmoGUI.guiTexture).HitTest(fingerPos))
		{
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Turning unlimited ammo on refills the clip to 15 at once. UpdateClip then keeps it from
	/// going below 1.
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
			ammo = 15;
			UpdateClip();
		}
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
	/// Flips the thumbstick direction between 1 and -1, applies it to camera control and stores it
	/// under the same PlayerPrefs key Start reads.
	/// </summary>
	public virtual void SetThumbstick()
	{
		if (regularThumbstick)
		{
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", (float)(-1));
			cameraControlScript.thumbstickDirection = (float)(-1);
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
	/// Hides the settings panel and its three toggles and shows the accessories panel.
	/// isSettingsMenu stays true, so Update routes presses to the accessories branch.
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

	public virtual void CheckSilencer()
	{
	}

	public virtual void ToggleSilencer()
	{
	}

	/// <summary>
	/// Eases the camera toward its original position over 31 steps of about 16 ms each, scaled by
	/// slow motion.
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

	/// <summary>
	/// The movingToOtherSide guard stops a repeat tap from starting a second flip while one is
	/// running.
	/// </summary>
	public virtual void CheckOtherSide()
	{
		if (((GUIElement)otherSideGUI.guiTexture).HitTest(fingerPos) && !movingToOtherSide)
		{
			StartCoroutine_Auto(ToggleOtherSide());
		}
	}

	/// <summary>
	/// Flips to the other side in two phases. First it sets an intermediate offset (1.72, lifted
	/// 0.175) so Update pulls the camera outward for 0.25 s. Then it swaps which side's models are
	/// drawn, mirrors the clip indicator by negating its x scale, turns the camera 180 degrees and
	/// sets the final offset. It clears movingToOtherSide 0.2 s later.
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
			((Renderer)gunBack.renderer).enabled = true;
			((Renderer)slideOtherSide.renderer).enabled = true;
			// A pending bump uses the mirrored bump texture so the indicator reads correctly from
			// behind.
			if (needsBump)
			{
				clipIndicator.texture = ammoBumpReverse;
			}
			((Renderer)gunFront.renderer).enabled = false;
			((Renderer)slide.renderer).enabled = false;
			((Renderer)slideRelease.renderer).enabled = true;
			((Renderer)decocker.renderer).enabled = true;
			((Renderer)clipFull.renderer).enabled = false;
			((Renderer)magazineOtherSide.renderer).enabled = true;
			((Renderer)magazineBullet.renderer).enabled = false;
			((Renderer)magazineBulletOS.renderer).enabled = true;
			((Renderer)innerBarrel.renderer).enabled = false;
			clipIndicator.transform.localScale = new Vector3(-0.1305f, 0.3333f, 1f);
			// Runs the current step again so the arrow, trigger and safety hints move to their
			// positions for this side.
			if (isTutorialOn)
			{
				TutorialStep(tutorialStep);
			}
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 180;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 3.5f;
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
			((Renderer)gunBack.renderer).enabled = false;
			((Renderer)slideOtherSide.renderer).enabled = false;
			if (needsBump)
			{
				clipIndicator.texture = ammoBump;
			}
			((Renderer)gunFront.renderer).enabled = true;
			((Renderer)slide.renderer).enabled = true;
			((Renderer)slideRelease.renderer).enabled = false;
			((Renderer)decocker.renderer).enabled = false;
			((Renderer)clipFull.renderer).enabled = true;
			((Renderer)magazineOtherSide.renderer).enabled = false;
			((Renderer)magazineBullet.renderer).enabled = true;
			((Renderer)magazineBulletOS.renderer).enabled = false;
			((Renderer)innerBarrel.renderer).enabled = true;
			if (isTutorialOn)
			{
				TutorialStep(tutorialStep);
			}
			clipIndicator.transform.localScale = new Vector3(0.1305f, 0.3333f, 1f);
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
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
		if (((GUIElement)GUISettingsButton.guiTexture).HitTest(fingerPos) && !isSettingsMenu && !isBusy)
		{
			StartCoroutine_Auto(ToggleSettings());
		}
	}

	/// <summary>
	/// Opens or closes the settings panel. isBusy stays true until the next frame, which blocks
	/// firing, reloading and reopening while the change settles. Opening with the tutorial on turns
	/// the tutorial off.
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
		// Closes on a tap anywhere outside the settings panel that is not on the select-gun
		// control, or on any tap on the close control. The && terms group before the ||.
		if (!((GUIElement)settingsMenuGUI.guiTexture).HitTest(fingerPos) && isSettingsMenu && !((GUIElement)GUIControlSelectGun.guiTexture).HitTest(fingerPos) || ((GUIElement)GUIControlCloseMenu.guiTexture).HitTest(fingerPos))
		{
			StartCoroutine_Auto(ToggleSettings());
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
	/// Turning the tutorial on first leaves slow motion and zooms back out, because the overlays
	/// are placed for the normal view at normal speed. It then shows the current step. Turning it
	/// off hides every overlay and puts the arrow back at x 0.5.
	/// </summary>
	public virtual void ToggleTutorialObjects()
	{
		if (!isTutorialOn)
		{
			if (isSlowMo)
			{
				SlowMo();
			}
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.enabled = true;
			if (!silenced)
			{
				if (zoomedIn)
				{
					StartCoroutine_Auto(Zoom());
				}
			}
			else if (zoomedOut)
			{
				ToggleSilencer();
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
			tutorialText.enabled = false;
			TutorialArrow.enabled = false;
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
			Vector3 arrowPosition = TutorialArrow.transform.position;
			arrowPosition.x = 0.5f;
			TutorialArrow.transform.position = arrowPosition;
			TutorialTrigger.enabled = false;
			TutorialSafety.enabled = false;
		}
	}

	/// <summary>
	/// Slides the arrow toward arrowDestination (about 4 × deltaTime of the gap per frame, eased)
	/// while the tutorial stays on step 1 and is on. It stops by itself once TutorialStep moves on.
	/// </summary>
	public virtual IEnumerator AnimateArrow()
	{
		TutorialArrow.enabled = true;
		Transform arrowTransform = TutorialArrow.transform;
		while (tutorialStep == 1 && isTutorialOn)
		{
			float arrowX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
			Vector3 arrowPosition = arrowTransform.position;
			arrowPosition.x = arrowX;
			arrowTransform.position = arrowPosition;
			yield return new WaitForSeconds(0.016f);
		}
	}

	/// <summary>
	/// The fire button shows its active texture on any press over it, even when isBusy or isFiring
	/// blocks the shot; Update sets it back to inactive on release.
	/// </summary>
	public virtual void CheckFireButton()
	{
		if (((GUIElement)GUIFireButton.guiTexture).HitTest(fingerPos))
		{
			if (!isBusy && !isFiring)
			{
				FireFromButton();
				cameraControlScript.SetNavigate(false);
			}
			GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
		}
	}

	/// <summary>
	/// Shared firing path for the fire button and shakes. With a chambered round and the safety
	/// off, it starts PrepFireGun, and then the caller takes one round from the clip. An empty clip
	/// unchambers the gun instead, so the round just fired was the last. Anything else gives an
	/// empty click and a hammer drop.
	/// </summary>
	public virtual void FireFromButton()
	{
		if (!isBusy)
		{
			if (chambered && safetyOff)
			{
				StartCoroutine_Auto(PrepFireGun());
				if (ammo == 0)
				{
					chambered = false;
				}
				if (ammo > 0)
				{
					ammo--;
					UpdateClip();
				}
				// When unlimited ammo is on and the magazine has not been seated, the chamber
				// empties after this shot.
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
	}

	/// <summary>
	/// The reload control does two jobs: it starts a reload, or seats the magazine if one was
	/// already inserted and is waiting.
	/// </summary>
	public virtual void CheckReloadButton()
	{
		if (((GUIElement)GUIControlReload.guiTexture).HitTest(fingerPos))
		{
			if (!needsBump)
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
	/// Drops the clip to 0 and plays the reload animation (the top-lock variant if the slide is
	/// locked). After 1 s it sets needsBump and shows the bump indicator, and Bump then fills the
	/// clip. The visibility of the magazine top round is set before the busy check, so it changes
	/// even when the reload is refused.
	/// </summary>
	public virtual IEnumerator Reload()
	{
		if (viewNormal)
		{
			if (ammo > 0)
			{
				((Renderer)magazineBullet.renderer).enabled = true;
			}
			else
			{
				((Renderer)magazineBullet.renderer).enabled = false;
			}
		}
		else if (ammo > 0)
		{
			((Renderer)magazineBulletOS.renderer).enabled = true;
		}
		else
		{
			((Renderer)magazineBulletOS.renderer).enabled = false;
		}
		if (!isBusy && !isFiring)
		{
			ammo = 0;
			isBusy = true;
			if (!topLock)
			{
				gunBody.animation.Rewind("Reload");
				gunBody.animation.Play("Reload");
			}
			else
			{
				gunBody.animation.Rewind("ReloadToplock");
				gunBody.animation.Play("ReloadToplock");
			}
			audio.PlayOneShot(reload1);
			yield return new WaitForSeconds(0.5f);
			if (viewNormal)
			{
				((Renderer)magazineBullet.renderer).enabled = true;
			}
			else
			{
				((Renderer)magazineBulletOS.renderer).enabled = true;
			}
			yield return new WaitForSeconds(0.5f);
			audio.PlayOneShot(reload2);
			if (viewNormal)
			{
				clipIndicator.texture = ammoBump;
			}
			else
			{
				clipIndicator.texture = ammoBumpReverse;
			}
			isBusy = false;
			needsBump = true;
			TutorialStep(5);
		}
	}

	/// <summary>
	/// Seats the magazine: 15 rounds, indicator updated, bump animation matching the slide-lock
	/// state. The tutorial goes to step 1 (rack the slide) when nothing is chambered, otherwise to
	/// step 3.
	/// </summary>
	public virtual void Bump()
	{
		ammo = 15;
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
	/// Raycasts from the press point up to 5 units and dispatches on the collider's name. These
	/// names must match the scene's colliders exactly. The ray only runs when no shot is in
	/// progress.
	/// </summary>
	public virtual IEnumerator CheckColliders()
	{
		if (!isFiring)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = default(RaycastHit);
			if (Physics.Raycast(ray, out hit, 5f))
			{
				// The decocker can only be worked from the other-side view, and not while the view
				// is flipping.
				if (hit.collider.name == "DecockerControl" && !movingToOtherSide && !viewNormal)
				{
					int state = safeState;
					switch (state)
					{
					case 1:
					{
						safetyOff = false;
						gunBody.animation.Play("Safe");
						audio.PlayOneShot(safety);
						safeState = 2;
						break;
					}
					case 2:
					{
						// Decocking drops a cocked hammer and plays the safe animation, with 0.1 s
						// waits between the sounds. Because this yields, the rest of the method
						// runs a frame or more later.
						gunBody.animation.Play("Decock");
						if (isCocked)
						{
							isCocked = false;
							audio.PlayOneShot(safety);
							yield return new WaitForSeconds(0.1f);
							gunBody.animation.Play("HammerForward");
						}
						yield return new WaitForSeconds(0.1f);
						audio.PlayOneShot(safety);
						gunBody.animation.Play("Safe");
						if (chambered)
						{
							TutorialStep(6);
						}
						else
						{
							TutorialStep(1);
						}
						safeState = 3;
						break;
					}
					case 3:
					{
						safetyOff = true;
						gunBody.animation.Play("Full");
						audio.PlayOneShot(safety);
						safeState = 1;
						break;
					}
					}
				}
				// Tapping the trigger collider fires immediately, using the same logic as
				// FireFromButton; dragging the trigger is handled in SlideTouch and only when
				// zoomed in.
				if (hit.collider.name == "TriggerControl")
				{
					cameraControlScript.SetNavigate(false);
					if (!isBusy)
					{
						if (chambered && safetyOff)
						{
							StartCoroutine_Auto(PrepFireGun());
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
							StartCoroutine_Auto(triggerHold());
						}
						else
						{
							audio.PlayOneShot(emptyClick);
							StartCoroutine_Auto(FireEmpty());
						}
					}
				}
				// Tapping the slide release while locked sends the slide home without chambering:
				// the lock is cleared, the idle animation plays and the colliders come back.
				if (hit.collider.name == "SlideReleaseControl" && topLock)
				{
					Vector3 releaseAngles = slideRelease.transform.localEulerAngles;
					releaseAngles.z = 180;
					slideRelease.transform.localEulerAngles = releaseAngles;
					topLock = false;
					topLockOffset = 0;
					audio.PlayOneShot(letGo);
					gunBody.animation.Play("idle");
					Vector3 slidePosition = slide.transform.position;
					slidePosition.x = slideReturnPosition;
					slide.transform.position = slidePosition;
					decockerControlCollider.active = true;
					hammerControlCollider.active = true;
				}
				if (hit.collider.name == "MagReleaseControl")
				{
					StartCoroutine_Auto(Reload());
				}
			}
		}
	}

	/// <summary>
	/// Runs the hammer and fire animations and calls FireGun with the round count from before the
	/// shot. When the hammer is already cocked, nothing yields, so FireGun runs before the caller
	/// decrements. When it must cock first, the one-frame yield lets the caller decrement, so
	/// shotAmmo is restored around FireGun and the new count put back after.
	/// </summary>
	public virtual IEnumerator PrepFireGun()
	{
		int shotAmmo = ammo;
		if (!isCocked)
		{
			gunBody.animation.Play("HammerBack");
			yield return null;
		}
		gunBody.animation.Play("HammerForward");
		int currentAmmo = ammo;
		ammo = shotAmmo;
		FireGun();
		ammo = currentAmmo;
	}

	/// <summary>
	/// With a pre-shot count of 0 (the chambered round was the last), it plays the lock-back
	/// animation, sets topLock with a 0.31 drag offset, tilts the slide release and goes to
	/// tutorial step 4. Otherwise it plays the normal cycle, showing the next round for 0.1 s. A
	/// shell is ejected and the flash fires either way.
	/// </summary>
	public virtual void FireGun()
	{
		if (isTutorialOn && !firstBulletFired)
		{
			firstBulletFired = true;
			// The first shot while the tutorial is on fades out the trigger hint. Step 3 clears
			// the flag again.
			StartCoroutine_Auto(TriggerFade());
		}
		if (ammo == 0)
		{
			gunBody.animation.Rewind("FireLock");
			gunBody.animation.Play("FireLock");
			topLock = true;
			topLockOffset = 0.31f;
			TutorialStep(4);
			Vector3 localEulerAngles = slideRelease.transform.localEulerAngles;
			localEulerAngles.z = 170;
			slideRelease.transform.localEulerAngles = localEulerAngles;
			decockerControlCollider.active = true;
			hammerControlCollider.active = true;
			((Renderer)magazineBullet.renderer).enabled = false;
			((Renderer)magazineBulletOS.renderer).enabled = false;
		}
		else
		{
			StartCoroutine_Auto(ShowEjectionBulletIn(0.1f));
			gunBody.animation.Rewind("Fire");
			gunBody.animation.Play("Fire");
		}
		StartCoroutine_Auto(EjectShell());
		Flash();
	}

	public virtual IEnumerator ShowEjectionBulletIn(float ShowIn)
	{
		if (viewNormal)
		{
			((Renderer)magazineBullet.renderer).enabled = true;
		}
		else
		{
			((Renderer)magazineBulletOS.renderer).enabled = true;
		}
		yield return new WaitForSeconds(ShowIn);
		((Renderer)magazineBullet.renderer).enabled = false;
		((Renderer)magazineBulletOS.renderer).enabled = false;
	}

	/// <summary>
	/// Only drops the hammer with decockerUp set; the animation is allowed two frames to start
	/// before isCocked changes.
	/// </summary>
	public virtual IEnumerator FireEmpty()
	{
		if (decockerUp)
		{
			if (!isCocked)
			{
				gunBody.animation.Play("HammerBack");
				yield return null;
				yield return null;
				isCocked = true;
			}
			gunBody.animation.Play("HammerForward");
			yield return null;
			yield return null;
			isCocked = false;
		}
	}

	/// <summary>
	/// Takes the next of six shell objects, resets its sprite to the first frame and plays its
	/// eject animation. It starts a spin, and after 0.5 to 1.0 s (0.5 plus 0 to 5 tenths) plays one
	/// of three landing sounds. Range(0, 3) picks 0, 1 or 2, matching the three cases.
	/// </summary>
	public virtual IEnumerator EjectShell()
	{
		GameObject ejectedShell = null;
		int shellSoundReference = UnityEngine.Random.Range(0, 3);
		int shellReference = ejectShellReference;
		switch (shellReference)
		{
		case 1:
		{
			ejectedShell = ejectShell1;
			break;
		}
		case 2:
		{
			ejectedShell = ejectShell2;
			break;
		}
		case 3:
		{
			ejectedShell = ejectShell3;
			break;
		}
		case 4:
		{
			ejectedShell = ejectShell4;
			break;
		}
		case 5:
		{
			ejectedShell = ejectShell5;
			break;
		}
		case 6:
		{
			ejectedShell = ejectShell6;
			break;
		}
		}
		((Renderer)ejectedShell.renderer).material.SetTextureOffset("_MainTex", new Vector2(0.125f, 0f));
		ejectedShell.active = true;
		ejectedShell.animation.Play("Eject");
		// Wraps 1 to 6: 6 % 6 is 0, plus 1 gives 1, and 3 % 6 is 3, plus 1 gives 4.
		ejectShellReference %= 6;
		ejectShellReference++;
		int spinSpeed = 0;
		if (isSlowMo)
		{
			// In slow motion about half the shells get spin speed 1, which skips every other frame
			// in the first pass.
			spinSpeed = UnityEngine.Random.Range(0, 2);
		}
		StartCoroutine_Auto(ShellSpin(ejectedShell, spinSpeed));
		float waitTime = (float)UnityEngine.Random.Range(0, 6);
		waitTime /= 10;
		yield return new WaitForSeconds(0.5f + waitTime);
		int soundChoice = shellSoundReference;
		switch (soundChoice)
		{
		case 0:
		{
			audio.PlayOneShot(shellEmpty);
			break;
		}
		case 1:
		{
			audio.PlayOneShot(shellEmpty2);
			break;
		}
		case 2:
		{
			audio.PlayOneShot(shellEmpty3);
			break;
		}
		}
	}

	/// <summary>
	/// Steps the texture offset through an 8 × 8 grid of sprite frames: 1/8 of the texture per
	/// column, and downward by 1/16 per row. The first pass advances 1 + fast columns per frame,
	/// and the second always advances 2. A fast shell in the zoomed-out view gets a third pass.
	/// Each frame waits animationFrameTime.
	/// </summary>
	public virtual IEnumerator ShellSpin(GameObject shell, int fast)
	{
		yield return new WaitForSeconds(0.02f);
		float row = 0;
		float column;
		while (row < 8)
		{
			column = 0;
			while (column < 8)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, row * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				column = (float)(column + 1 + fast);
			}
			row++;
		}
		row = 0;
		while (row < 8)
		{
			column = 0;
			while (column < 8)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, row * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				column += 2;
			}
			row++;
		}
		if (zoomedOut && fast == 1)
		{
			row = 0;
			while (row < 8)
			{
				column = 0;
				while (column < 8)
				{
					shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, row * -0.0625f));
					yield return new WaitForSeconds(animationFrameTime);
					column += 2;
				}
				row++;
			}
		}
	}

	/// <summary>
	/// Shows the indicator texture matching ammo from 0 to 15. Values outside that range leave the
	/// indicator unchanged.
	/// </summary>
	public virtual void UpdateClip()
	{
		int remaining = ammo;
		switch (remaining)
		{
		case 0:
		{
			clipIndicator.texture = ammo0;
			break;
		}
		case 1:
		{
			clipIndicator.texture = ammo1;
			// With unlimited ammo, reaching 1 refills the clip to 15, so the count never drops to
			// 0 and the slide never locks back.
			if (unlimitedAmmo)
			{
				ammo = 15;
			}
			break;
		}
		case 2:
		{
			clipIndicator.texture = ammo2;
			break;
		}
		case 3:
		{
			clipIndicator.texture = ammo3;
			break;
		}
		case 4:
		{
			clipIndicator.texture = ammo4;
			break;
		}
		case 5:
		{
			clipIndicator.texture = ammo5;
			break;
		}
		case 6:
		{
			clipIndicator.texture = ammo6;
			break;
		}
		case 7:
		{
			clipIndicator.texture = ammo7;
			break;
		}
		case 8:
		{
			clipIndicator.texture = ammo8;
			break;
		}
		case 9:
		{
			clipIndicator.texture = ammo9;
			break;
		}
		case 10:
		{
			clipIndicator.texture = ammo10;
			break;
		}
		case 11:
		{
			clipIndicator.texture = ammo11;
			break;
		}
		case 12:
		{
			clipIndicator.texture = ammo12;
			break;
		}
		case 13:
		{
			clipIndicator.texture = ammo13;
			break;
		}
		case 14:
		{
			clipIndicator.texture = ammo14;
			break;
		}
		case 15:
		{
			clipIndicator.texture = ammo15;
			break;
		}
		}
	}

	/// <summary>
	/// Plays the next pooled shot sound and steps the index, wrapping to 0 at the pool length. For
	/// example, with 3 sources the index goes 0, 1, 2, 0. The visible flash is skipped when
	/// silenced.
	/// </summary>
	public virtual void Flash()
	{
		soundMaker[soundEmitter].Stop();
		soundMaker[soundEmitter].Play();
		soundEmitter++;
		if (soundEmitter == soundMaker.Length)
		{
			soundEmitter = 0;
		}
		if (!silenced)
		{
			newMuzzleFlash.active = true;
			// Resetting animationIndex restarts the muzzle animation from its first frame on every
			// shot.
			newMuzzleAnimationScript.animationIndex = 0;
		}
	}

	/// <summary>
	/// Works like EjectShell, but for an unfired round thrown out by racking a chambered gun. It
	/// uses the second half of the sprite sheet (offset y 0.5) and one landing sound.
	/// </summary>
	public virtual IEnumerator EjectBullet()
	{
		GameObject ejectedBullet = null;
		int bulletReference = ejectBulletReference;
		switch (bulletReference)
		{
		case 1:
		{
			ejectedBullet = ejectBullet1;
			break;
		}
		case 2:
		{
			ejectedBullet = ejectBullet2;
			break;
		}
		case 3:
		{
			ejectedBullet = ejectBullet3;
			break;
		}
		case 4:
		{
			ejectedBullet = ejectBullet4;
			break;
		}
		case 5:
		{
			ejectedBullet = ejectBullet5;
			break;
		}
		case 6:
		{
			ejectedBullet = ejectBullet6;
			break;
		}
		}
		((Renderer)ejectedBullet.renderer).material.SetTextureOffset("_MainTex", new Vector2(0f, 0.5f));
		ejectedBullet.active = true;
		ejectedBullet.animation.Play("Eject");
		ejectBulletReference %= 6;
		ejectBulletReference++;
		int spinSpeed = 0;
		if (isSlowMo)
		{
			spinSpeed = UnityEngine.Random.Range(0, 2);
		}
		StartCoroutine_Auto(BulletSpin(ejectedBullet, spinSpeed));
		float waitTime = (float)UnityEngine.Random.Range(0, 6);
		waitTime /= 10;
		yield return new WaitForSeconds(0.5f + waitTime);
		audio.PlayOneShot(shellFull);
	}

	/// <summary>
	/// Same frame stepping as ShellSpin, with 0.5 added to y so the bullet's own frames are used.
	/// </summary>
	public virtual IEnumerator BulletSpin(GameObject bullet, int fast)
	{
		yield return new WaitForSeconds(0.02f);
		float row = 0;
		float column;
		while (row < 8)
		{
			column = 0;
			while (column < 8)
			{
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, 0.5f + row * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				column = (float)(column + 1 + fast);
			}
			row++;
		}
		row = 0;
		while (row < 8)
		{
			column = 0;
			while (column < 8)
			{
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, 0.5f + row * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				column += 2;
			}
			row++;
		}
		if (zoomedOut && fast == 1)
		{
			row = 0;
			while (row < 8)
			{
				column = 0;
				while (column < 8)
				{
					bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, row * -0.0625f));
					yield return new WaitForSeconds(animationFrameTime);
					column += 2;
				}
				row++;
			}
		}
	}

	/// <summary>
	/// The two-stage hold after a shot. isFiring blocks new shots and raycasts for 0.2 s, and
	/// slideHold blocks slide drags for 0.5 s after that.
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
	/// Swaps the main texture on the body, slide, trigger, barrel and clip materials. The
	/// zoomed-out view uses the filtered texture.
	/// </summary>
	public virtual void SetFilteredTexture(Texture2D newTexture)
	{
		gunFront.renderer.material.SetTexture("_MainTex", newTexture);
		gunBack.renderer.material.SetTexture("_MainTex", newTexture);
		slideOtherSide.renderer.material.SetTexture("_MainTex", newTexture);
		slide.renderer.material.SetTexture("_MainTex", newTexture);
		trigger.renderer.material.SetTexture("_MainTex", newTexture);
		innerBarrel.renderer.material.SetTexture("_MainTex", newTexture);
		clipFull.renderer.material.SetTexture("_MainTex", newTexture);
	}

	/// <summary>
	/// Per-frame drag handler while the press is held. It raycasts up to 5 units and moves the
	/// slide, trigger or hammer by the change in hit point since the press began.
	/// </summary>
	public virtual void SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = default(RaycastHit);
		if (Physics.Raycast(ray, out hit, 5f))
		{
			if (hit.collider.name == "SlideControl" && !movingToOtherSide)
			{
				cameraControlScript.SetNavigate(false);
				// On the first frame of a slide drag, the grab point is stored and the decocker
				// and hammer colliders are turned off so later rays reach the slide. A locked
				// slide's release lever is also turned back to 180.
				if (!slideOffsetCalc)
				{
					decockerControlCollider.active = false;
					hammerControlCollider.active = false;
					slideOffset = hit.point.x;
					slideOffsetCalc = true;
					if (topLock)
					{
						Vector3 localEulerAngles = slideRelease.transform.localEulerAngles;
						localEulerAngles.z = 180;
						slideRelease.transform.localEulerAngles = localEulerAngles;
					}
				}
				// Slide x is the rest x plus the finger's travel, minus the lock offset. For
				// example, with rest 0.0, grab 0.50 and finger at 0.45, slideCalc is -0.05, which
				// is moved to. It only moves strictly between the -0.109 back limit and the rest
				// x, and Update cocks below -0.105.
				slideCalc = slideReturnPosition + (hit.point.x - slideOffset) - topLockOffset;
				if (!(slideCalc <= -0.109f) && !(slideCalc >= slideReturnPosition))
				{
					Vector3 position = slide.transform.position;
					position.x = slideCalc;
					slide.transform.position = position;
				}
				userSliding = true;
			}
			if (hit.collider.name == "TriggerControl" && zoomedIn)
			{
				cameraControlScript.SetNavigate(false);
				if (!triggerOffsetCalc)
				{
					triggerOffset = hit.point.x;
					triggerOffsetCalc = true;
				}
				// The trigger moves half as far as the finger: with rest -0.02 and 0.02 of finger
				// travel back, triggerCalc is -0.03. It moves only between -0.032 and its rest x.
				triggerCalc = triggerReturnPosition + (hit.point.x - triggerOffset) / 2;
				if (!(triggerCalc <= -0.032f) && !(triggerCalc >= triggerReturnPosition))
				{
					Vector3 triggerPosition = trigger.transform.position;
					triggerPosition.x = triggerCalc;
					trigger.transform.position = triggerPosition;
				}
				// Crossing below -0.03 fires once. triggerPulledBack stays set until mouse-up, so
				// holding past the point does not fire again.
				if (!(triggerCalc >= -0.03f) && !triggerPulledBack)
				{
					triggerPulledBack = true;
					if (!isBusy)
					{
						if (chambered && safetyOff)
						{
							StartCoroutine_Auto(PrepFireGun());
							if (ammo == 0)
							{
								chambered = false;
							}
							if (ammo > 0)
							{
								ammo--;
								UpdateClip();
								// Unlike the other firing paths, this check runs only when a round
								// was taken from the clip.
								if (unlimitedAmmo && needsBump)
								{
									chambered = false;
								}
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
				triggerSliding = true;
			}
			if (hit.collider.name == "HammerControl" && !movingToOtherSide)
			{
				if (!hammerTouched)
				{
					hammerTouched = true;
					hammerTouchPosition = hit.point.y;
				}
				// Pulling the hammer down more than 0.025 below the first touch cocks it. If
				// decockerUp is false, the hammer is marked to drop again on release.
				if (!(hit.point.y >= hammerTouchPosition - 0.025f) && !isCocked)
				{
					isCocked = true;
					gunBody.animation.Play("HammerBack");
					audio.PlayOneShot(hammerBack);
					if (!decockerUp)
					{
						releaseHammerOnUp = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Drops a hand-cocked hammer: the hammer-forward animation is given one frame before the click
	/// and before isCocked is cleared.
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
	/// Records newStep as tutorialStep before the switch, so a step outside 1 to 6 is still stored
	/// but changes nothing on screen. Steps 1 to 6 each set the instruction texture and place or
	/// hide the arrow, trigger and safety hints for the current side. Overlays only turn on or fade
	/// while isTutorialOn is true.
	/// </summary>
	public virtual void TutorialStep(int newStep)
	{
		int step = (tutorialStep = newStep);
		switch (step)
		{
		case 1:
		{
			tutorialStep = 1;
			tutorialText.texture = tutorialStep1;
			if (viewNormal)
			{
				// The arrow starts at a side-specific point and is mirrored by the sign of its x
				// scale so it points toward arrowDestination.
				TutorialArrow.transform.position = new Vector3(0.5147f, 0.7622f, 0f);
				arrowDestination = 0.12f;
				Vector3 arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = 0.0652f;
				TutorialArrow.transform.localScale = arrowScale;
			}
			else
			{
				TutorialArrow.transform.position = new Vector3(0.3763f, 0.7622f, 0f);
				arrowDestination = 0.76f;
				Vector3 arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = -0.0652f;
				TutorialArrow.transform.localScale = arrowScale;
			}
			TutorialTrigger.enabled = false;
			if (isTutorialOn)
			{
				StartCoroutine_Auto(AnimateArrow());
				if (TutorialSafety.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialSafety));
				}
			}
			break;
		}
		case 2:
		{
			tutorialStep = 2;
			tutorialText.texture = tutorialStep2;
			TutorialArrow.enabled = false;
			Vector3 arrowPosition = TutorialArrow.transform.position;
			arrowPosition.x = 0.5f;
			TutorialArrow.transform.position = arrowPosition;
			TutorialTrigger.enabled = false;
			break;
		}
		case 3:
		{
			tutorialStep = 3;
			// Clears firstBulletFired so the next shot fades out the trigger hint shown here.
			firstBulletFired = false;
			tutorialText.texture = tutorialStep3;
			TutorialArrow.enabled = false;
			Vector3 arrowPosition = TutorialArrow.transform.position;
			arrowPosition.x = 0.5f;
			TutorialArrow.transform.position = arrowPosition;
			if (viewNormal)
			{
				TutorialTrigger.transform.position = new Vector3(0.5415f, 0.5247f, 0f);
			}
			else
			{
				TutorialTrigger.transform.position = new Vector3(0.4659f, 0.5247f, 0f);
			}
			if (isTutorialOn)
			{
				TutorialTrigger.enabled = true;
				if (TutorialSafety.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialSafety));
				}
			}
			break;
		}
		case 4:
		{
			tutorialStep = 4;
			tutorialText.texture = tutorialStep4;
			TutorialArrow.enabled = false;
			Vector3 arrowPosition = TutorialArrow.transform.position;
			arrowPosition.x = 0.5f;
			TutorialArrow.transform.position = arrowPosition;
			TutorialTrigger.enabled = false;
			break;
		}
		case 5:
		{
			tutorialStep = 5;
			tutorialText.texture = tutorialStep5;
			TutorialArrow.enabled = false;
			Vector3 arrowPosition = TutorialArrow.transform.position;
			arrowPosition.x = 0.5f;
			TutorialArrow.transform.position = arrowPosition;
			TutorialTrigger.enabled = false;
			break;
		}
		case 6:
		{
			tutorialStep = 6;
			// Step 6 places the safety hint for the current side and fades it in, and fades out
			// the trigger and arrow hints if they are showing.
			if (viewNormal)
			{
				TutorialSafety.transform.position = new Vector3(0.0955f, 0.8164f, 0f);
				TutorialSafety.texture = safetyNormalTexture;
			}
			else
			{
				TutorialSafety.transform.position = new Vector3(0.5833f, 0.7047f, 0f);
				TutorialSafety.texture = safetyOtherSideTexture;
			}
			if (isTutorialOn)
			{
				if (!TutorialSafety.enabled)
				{
					StartCoroutine_Auto(FadeIn(TutorialSafety));
				}
				if (TutorialTrigger.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialTrigger));
				}
				if (TutorialArrow.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialArrow));
				}
			}
			break;
		}
		}
	}

	/// <summary>
	/// Fades the trigger hint from 0.5 alpha to 0 over 20 frames, then hides it and restores alpha
	/// 0.5 so it shows at full strength next time it is enabled.
	/// </summary>
	public virtual IEnumerator TriggerFade()
	{
		float alpha = 0.5f;
		while (alpha > 0)
		{
			Color color = TutorialTrigger.color;
			color.a = alpha;
			TutorialTrigger.color = color;
			yield return null;
			alpha -= 0.025f;
		}
		TutorialTrigger.enabled = false;
		Color finalColor = TutorialTrigger.color;
		finalColor.a = 0.5f;
		TutorialTrigger.color = finalColor;
	}

	/// <summary>
	/// Starts at alpha 0, turns the overlay on, and raises alpha by 0.025 per frame to 0.5 (20
	/// frames), then sets exactly 0.5.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn)
	{
		Color startColor = fadeIn.color;
		startColor.a = 0;
		fadeIn.color = startColor;
		fadeIn.enabled = true;
		float alpha = 0;
		while (alpha < 0.5f)
		{
			Color color = fadeIn.color;
			color.a = alpha;
			fadeIn.color = color;
			yield return null;
			alpha += 0.025f;
		}
		Color finalColor = fadeIn.color;
		finalColor.a = 0.5f;
		fadeIn.color = finalColor;
	}

	/// <summary>
	/// Same 20-frame fade as TriggerFade for any overlay. After disabling it restores alpha to 0.5,
	/// so a later FadeIn or direct enable is not stuck at 0.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut)
	{
		float alpha = 0.5f;
		while (alpha > 0)
		{
			Color color = fadeOut.color;
			color.a = alpha;
			fadeOut.color = color;
			yield return null;
			alpha -= 0.025f;
		}
		fadeOut.enabled = false;
		Color finalColor = fadeOut.color;
		finalColor.a = 0.5f;
		fadeOut.color = finalColor;
	}

	/// <summary>
	/// Gets the camera control and muzzle animation components and hides the flash until the first
	/// shot. Both references must be set before input arrives, because almost every Check method
	/// and SlowMo use them.
	/// </summary>
	public virtual void Main()
	{
		cameraControlScript = mainCamera.GetComponent(typeof(HKP8CameraControl)) as HKP8CameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
