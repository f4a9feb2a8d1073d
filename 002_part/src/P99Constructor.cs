/*
 * Runs an interactive pistol model from one MonoBehaviour. Update reads mouse or touch input,
 * hit-tests it against GUITextures and raycasts it against named colliders, and those hits start
 * coroutines that move the slide, trigger, magazine and decocker and eject pooled shells. The
 * fields ammo, chambered, safetyOff, topLock, needsBump, isBusy and isFiring are shared by all
 * these paths and make up the gun's state. The fire button, a phone shake, a tap on the trigger
 * collider and a trigger drag all run the same steps: FireGun, then decrement ammo, then
 * UpdateClip, then triggerHold. Reload empties the magazine and sets needsBump, and only a later
 * Bump refills it to 15. Slow motion sets Time.timeScale and slowMoFactor, which the coroutines
 * fold into their waits and lerp rates.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class P99Constructor : MonoBehaviour
{
	/// <summary>
	/// Carries the Animation component whose clips (Fire, FireLock, SlideReturn, MagRelease,
	/// Reload, Bump, MagClose, Safe, Decock, Full, idle) are played by name throughout.
	/// </summary>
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
	public GameObject slideReleaseActive;
	public GameObject decocker;
	public GameObject decockerOtherSide;
	public GameObject decockerControlCollider;
	public GameObject hammerControlCollider;
	/// <summary>
	/// Set true by FireGun when the last round locks the slide back, and false by the slide release
	/// or a new slide drag; ToggleOtherSide uses it to pick between slideRelease and
	/// slideReleaseActive.
	/// </summary>
	public bool slideOn;
	public GameObject TouchPad;
	public GameObject newMuzzleFlash;
	public GameObject clipFull;
	public GameObject magazineOtherSide;
	/// <summary>
	/// Decocker state, advanced only in CheckColliders: 1 means safety off, 2 means safety engaged,
	/// 3 means decocked and still safe; a tap in state 3 returns to 1 and clears the safety.
	/// </summary>
	public int safeState = 1;
	public bool safetyOff = true;
	public Camera mainCamera;
	private Vector3 fingerPos;
	/// <summary>
	/// Stays false until the first mouse release, which only sets it, so no input (Escape and Menu
	/// included) is handled before that first release.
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
	/// <summary>
	/// Current tutorial page, 1 to 6, always written through TutorialStep so the overlays stay in
	/// step with it.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public bool arrowAnimating;
	/// <summary>
	/// Screen x that AnimateArrow eases the tutorial arrow toward during step 1.
	/// </summary>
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
	private int downX = 0;
	private int downY = 0;
	private int upX = 0;
	private int upY = 0;
	private int mouseX = 0;
	private int mouseY = 0;
	private float touch1 = 0f;
	private float touch2 = 0f;
	private float touch3 = 0f;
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
	public bool isSettingsMenu = false;
	public bool isAccessoriesMenu = false;
	public bool isSwiping = false;
	public bool isFiring = false;
	public bool isBusy = false;
	public bool userSliding = false;
	public bool triggerSliding = false;
	public bool chambered = false;
	public bool unlimitedAmmo = false;
	public bool regularThumbstick = false;
	public bool triggerPulledBack = false;
	public bool silenced = false;
	public bool textureFiltered = false;
	public bool slideHold = false;
	public bool movingToOtherSide = false;
	public bool viewNormal = true;
	public float viewDifferentOffset = 0f;
	public float viewHeightJumpOffset = 0f;
	public bool zooming = false;
	public bool zoomedIn = false;
	public bool zoomedOut = false;
	public bool isSlowMo = false;
	public bool slideOffsetCalc = false;
	public bool triggerOffsetCalc = false;
	public bool hammerSoundHasTriggered = false;
	/// <summary>
	/// True after Reload has swapped magazines but before they are seated; while it is set, a shake
	/// or a reload tap runs Bump instead of firing or reloading.
	/// </summary>
	public bool needsBump = false;
	/// <summary>
	/// True after the last round fires and the slide locks open; it selects the Toplock variants of
	/// the Reload and Bump clips.
	/// </summary>
	public bool topLock = false;
	public int ammo = 15;
	public int zoomDirection = 0;
	public int zoomPivot = 0;
	/// <summary>
	/// Index 1 to 6 into the pooled ejectShell objects, so up to six shells can be mid-flight at
	/// once before one is reused.
	/// </summary>
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	/// <summary>
	/// slideOffset is the hit x where a slide drag began; slideCalc is the slide x that drag asks
	/// for; slideReturnPosition is the resting world x cached at Start.
	/// </summary>
	public float slideOffset = 0f;
	public float slideCalc = 0f;
	public float slideReturnPosition = 0f;
	public float triggerOffset = 0f;
	public float triggerCalc = 0f;
	public float triggerReturnPosition = 0f;
	public float localTriggerReturnPosition = 0f;
	/// <summary>
	/// 1 at normal speed and 0.25 in slow motion; waits are multiplied by it and lerp rates are
	/// divided by it.
	/// </summary>
	public float slowMoFactor = 0f;
	public float inputAcceleration = 0f;
	/// <summary>
	/// Low-pass filtered accelerometer axes, used in FixedUpdate to separate gravity from sudden
	/// shakes.
	/// </summary>
	public float myAccelerometer1 = 0f;
	public float myAccelerometer2 = 0f;
	public float myAccelerometer3 = 0f;
	public float lastTime = 0f;
	/// <summary>
	/// Subtracted from slideCalc in SlideTouch, so a slide locked open by topLock starts its drag
	/// already 0.31 back.
	/// </summary>
	public float topLockOffset = 0f;
	/// <summary>
	/// Seconds between sprite-sheet frames of a spinning shell or bullet: 0.016 at Start, 0.008 in
	/// slow motion, 0.02 after leaving slow motion.
	/// </summary>
	public float animationFrameTime = 0.016f;
	public Vector3 originalCameraPosition;
	public P99CameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	public bool decockerTouched = false;
	public float decockerTouchPosition = 0f;
	public bool decockerUp = false;
	public float decockerOffset = 0f;
	public float decockerRotation = 0f;
	public float lastDecockerRotation = 0f;
	public bool hammerTouched = false;
	public float hammerTouchPosition = 0f;
	public bool releaseHammerOnUp = false;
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

	/// <summary>
	/// Ends the FlurryAndroid session when the app is paused and starts a new one when it resumes.
	/// </summary>
	public virtual void OnApplicationPause (System.Boolean paused)
	{
		if (paused == true) {
			FlurryAndroid.setContinueSessionMillis (120000);
			FlurryAndroid.onEndSession ();
		} else {
			FlurryAndroid.onStartSession ("YOUR_FLURRY_API_KEY");
		}
	}

	/// <summary>
	/// Finds the GUI objects by hierarchy path and loads the button and toggle textures from
	/// Resources; Start and the menu code rely on these being present.
	/// </summary>
	public virtual void Awake ()
	{
		otherSideGUI = GameObject.Find ("GUITextures/GUITexture-OtherSide");
		topMenuGUI = GameObject.Find ("GUITextures/GUITexture-SettingsOptions");
		GUISettingsButton = GameObject.Find ("GUITextures/GUITexture-SettingsButton");
		GUIFireButton = GameObject.Find ("GUITextures/GUITexture-FireButton");
		GUIZoomButton = GameObject.Find ("GUITextures/GUITexture-ZoomButton");
		GUITutorialButton = GameObject.Find ("GUITextures/GUITexture-TutorialButton");
		settingsMenuGUI = GameObject.Find ("GUITextures/GUITexture-SettingsPanel");
		accessoriesMenuGUI = GameObject.Find ("GUITextures/GUITexture-Accessories");
		slowMoGUI = GameObject.Find ("GUITextures/GUITexture-Motion");
		unlimitedAmmoGUI = GameObject.Find ("GUITextures/GUITexture-Ammo");
		thumbstickControlGUI = GameObject.Find ("GUITextures/GUITexture-Thumbstick");
		GUIControlCloseMenu = GameObject.Find ("GUIControl/GUIControl-CloseMenu");
		GUIControlReload = GameObject.Find ("GUIControl/GUIControl-Reload");
		GUIControlSelectGun = GameObject.Find ("GUIControl/GUIControl-SelectGun");
		settingsButtonActiveGUI = (Texture2D)Resources.Load ("SimulatorGUI/Menu-SettingsActive");
		settingsButtonInactiveGUI = (Texture2D)Resources.Load ("SimulatorGUI/Menu-SettingsInactive");
		fireButtonActiveGUI = (Texture2D)Resources.Load ("SimulatorGUI/Menu-FireActive");
		fireButtonInactiveGUI = (Texture2D)Resources.Load ("SimulatorGUI/Menu-FireInactive");
		zoomButtonActiveGUI = (Texture2D)Resources.Load ("SimulatorGUI/Menu-ZoomActive");
		zoomButtonInactiveGUI = (Texture2D)Resources.Load ("SimulatorGUI/Menu-ZoomInactive");
		tutorialButtonActiveGUI = (Texture2D)Resources.Load ("SimulatorGUI/Menu-TutorialActive");
		tutorialButtonInactiveGUI = (Texture2D)Resources.Load ("SimulatorGUI/Menu-TutorialInactive");
		slowMo2DTexture = (Texture2D)Resources.Load ("SimulatorGUI/Menu-MotionSlow");
		fastMo2DTexture = (Texture2D)Resources.Load ("SimulatorGUI/Menu-MotionNormal");
		unlimitedAmmoTexture = (Texture2D)Resources.Load ("SimulatorGUI/Menu-AmmoUnlimited");
		limitedAmmoTexture = (Texture2D)Resources.Load ("SimulatorGUI/Menu-AmmoLimited");
		regularControlTexture = (Texture2D)Resources.Load ("SimulatorGUI/Menu-ThumbstickRegular");
		invertedControlTexture = (Texture2D)Resources.Load ("SimulatorGUI/Menu-ThumbstickInverted");
	}

	/// <summary>
	/// Resets the gun to a full, unchambered magazine at normal speed, hides the settings toggles,
	/// and restores the saved thumbstick direction.
	/// </summary>
	public virtual void Start ()
	{
		FlurryAndroid.onPageView ();
		FlurryAndroid.logEvent ("Launched Gun - P99", false);
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.guiTexture.texture = fastMo2DTexture as Texture;
		ammo = 15;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// Must run while the slide and trigger are still at rest, because every later reset snaps
		// them back to these cached x values.
		cacheReturnPosition ();
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		// GetFloat returns 0 for a missing key, so only a stored -1 selects inverted control;
		// anything else falls through to regular.
		float existThumbstick = PlayerPrefs.GetFloat ("thumbstickDirection");
		if (existThumbstick == -1f) {
			cameraControlScript.thumbstickDirection = -1f;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture as Texture;
			regularThumbstick = false;
		} else {
			cameraControlScript.thumbstickDirection = 1f;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture as Texture;
			regularThumbstick = true;
		}
		animationFrameTime = 0.016f;
		// Parenting the muzzle flash to the gun's front mesh makes it follow the gun as the view
		// moves.
		newMuzzleFlash.transform.parent = gunFront.transform;
		Time.timeScale = 1;
		slowMoFactor = 1;
	}

	/// <summary>
	/// Stores the slide's world x and the trigger's world and local x; SlideTouch clamps drags
	/// against these values, and mouse-up and ReturnSlide snap the parts back to them.
	/// </summary>
	public virtual void cacheReturnPosition ()
	{
		slideReturnPosition = slide.transform.position.x;
		localTriggerReturnPosition = trigger.transform.localPosition.x;
		triggerReturnPosition = trigger.transform.position.x;
	}

	public virtual void FixedUpdate ()
	{
		// Each axis is an exponential moving average with weight 0.1 on the new sample, so it
		// tracks gravity slowly. The delta below is therefore the quick part of the motion.
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		// Example: the average on x is 0 and a jolt reads x = 2.5. The average becomes 0.25, the
		// delta is 2.25, and a shake of 2.25 passes the 2.2 threshold.
		float shake = Mathf.Sqrt (deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
		// lastTime gives a 0.5 s cooldown, so one shake cannot fire twice.
		if (shake >= 2.2f && Time.time > (lastTime + 0.5f)) {
			if (!needsBump && !isFiring && !isBusy) {
				FireFromButton ();
			}
			// When a fresh magazine waits to be seated, a shake seats it (Bump) instead of firing,
			// because the check above skipped FireFromButton.
			if (needsBump) {
				needsBump = false;
				StartCoroutine (Bump ());
			}
			lastTime = Time.time;
		}
	}

	public virtual void Update ()
	{
		// All three branches lerp the camera toward the current side's rest pose. Zoomed-out adds
		// 0.23 on x; zoomed-in moves z only, so the zoom framing on x and y is kept. The rate is
		// deltaTime * 25 / slowMoFactor. At timeScale 0.25, deltaTime shrinks fourfold and
		// dividing by 0.25 restores the real-time speed.
		bool isTrue = true;
		if (!zoomedIn) {
			if (!zoomedOut) {
				if (!silenced) {
					if (mainCamera.transform.position != (originalCameraPosition + new Vector3 (0, 0, viewDifferentOffset))) {
						cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition + new Vector3 (0, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
					}
				}
			} else if (mainCamera.transform.position != (originalCameraPosition + new Vector3 (0.23f, 0, viewDifferentOffset))) {
				cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition + new Vector3 (0.23f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
			}
		} else if (mainCamera.transform.position.z != (originalCameraPosition.z + viewDifferentOffset)) {
			float newZ = Mathf.Lerp (cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
			Vector3 cameraPosition = cameraTransform.position;
			cameraPosition.z = newZ;
			cameraTransform.position = cameraPosition;
		}
		// Escape stores the target scene in PlayerPrefs under LoadLevel and opens the Loading
		// scene, resetting timeScale so the next scene does not start in slow motion.
		if (Input.GetKeyUp (KeyCode.Escape)) {
			if (firstTouch) {
				Time.timeScale = 1;
				PlayerPrefs.SetString ("LoadLevel", "GunSelection3");
				audio.PlayOneShot (menuSound1);
				Application.LoadLevel ("Loading");
			}
		}
		if (Input.GetKeyUp (KeyCode.Menu)) {
			if (firstTouch) {
				audio.PlayOneShot (menuSound1);
				StartCoroutine (ToggleSettings ());
			}
		}
		// A slide dragged past -0.105 counts as fully racked. hammerSoundHasTriggered latches this
		// block so it runs once per pull and is cleared on release.
		if (userSliding == isTrue && !(slideCalc >= -0.105f)) {
			if (!hammerSoundHasTriggered) {
				isCocked = true;
				Vector3 pulledPosition = slide.transform.position;
				// Snaps the slide to its rear limit, the same -0.109 that SlideTouch will not move
				// it past.
				pulledPosition.x = -0.109f;
				slide.transform.position = pulledPosition;
				audio.PlayOneShot (pullBack);
				hammerSoundHasTriggered = true;
				if (ammo > 0) {
					TutorialStep (2);
				} else {
					TutorialStep (4);
				}
				// Racking with a round already chambered throws that round out, unless a shot is
				// in progress.
				if (chambered == isTrue) {
					if (!isFiring) {
						StartCoroutine (EjectBullet ());
					}
				}
			}
		}
		// Routing depends on the menu state: gun controls when no menu is open, then
		// accessories-menu controls, then settings toggles. Every Check method hit-tests the same
		// fingerPos.
		if (Input.GetMouseButtonDown (0)) {
			if (firstTouch) {
				downX = (int)Input.mousePosition.x;
				downY = (int)Input.mousePosition.y;
				fingerPos = Input.mousePosition;
				if (!isSettingsMenu) {
					CheckTutorial ();
					CheckOtherSide ();
					CheckZoom ();
					CheckSettings ();
					CheckFireButton ();
					CheckReloadButton ();
					// Started as a coroutine because the decocker branch inside waits between
					// sounds.
					StartCoroutine (CheckColliders ());
				} else if (isAccessoriesMenu) {
					CheckSettings ();
					CheckCloseSettings ();
					CheckBackToGunSelection ();
				} else {
					CheckSlowMo ();
					CheckLimitedAmmo ();
					CheckThumbstick ();
					CheckCloseSettings ();
					CheckSettings ();
					CheckBackToGunSelection ();
				}
			}
		}
		if (Input.GetMouseButtonUp (0)) {
			if (firstTouch) {
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				// Re-enables camera navigation that a hit control turned off on the press.
				cameraControlScript.SetNavigate (true);
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI as Texture;
				if (!isSettingsMenu) {
					if (userSliding == isTrue) {
						// Release volume grows with pull distance. Example: slideCalc -0.04 gives
						// 0.04, stays inside the 0 to 0.08 clamp, and divides to 0.5 volume.
						float letGoVolume;
						letGoVolume = -slideCalc;
						letGoVolume = Mathf.Clamp (letGoVolume, 0, 0.08f);
						letGoVolume /= 0.08f;
						userSliding = false;
						audio.PlayOneShot (letGo, letGoVolume);
						topLock = false;
						topLockOffset = 0;
						// A full rack loads the next round from the magazine. With ammo 0, the
						// chamber is left empty instead.
						if (hammerSoundHasTriggered) {
							if (ammo == 0) {
								chambered = false;
							}
							if (ammo > 0) {
								chambered = true;
								ammo--;
								UpdateClip ();
								if (decockerUp) {
									TutorialStep (3);
								} else {
									TutorialStep (6);
								}
								
							}
							StartCoroutine (ReturnSlide ());
							hammerSoundHasTriggered = false;
						} else {
							hammerSoundHasTriggered = false;
							slideOffsetCalc = false;
							Vector3 returnPosition = slide.transform.position;
							returnPosition.x = slideReturnPosition;
							slide.transform.position = returnPosition;
							decockerControlCollider.active = true;
							hammerControlCollider.active = true;
						}
					}
					// The trigger always springs back on release, and triggerPulledBack is cleared
					// so the next drag can fire again.
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					decockerTouched = false;
					hammerTouched = false;
					Vector3 triggerPosition = trigger.transform.localPosition;
					triggerPosition.x = localTriggerReturnPosition;
					trigger.transform.localPosition = triggerPosition;
				}
			} else {
				// The first release after load only arms input; it does nothing else.
				firstTouch = true;
			}
		}
		if (Input.GetMouseButton (0)) {
			if (firstTouch) {
				mouseX = (int)Input.mousePosition.x;
				mouseY = (int)Input.mousePosition.y;
				// slideHold, set by triggerHold for 0.7 s after a shot, blocks slide and trigger
				// dragging during recoil.
				if (!isSettingsMenu && !slideHold) {
					SlideTouch ();
				}
			}
		}
	}

	/// <summary>
	/// Shows the magazine's top round on the visible side while SlideReturn plays. After 0.1 s of
	/// scaled time, it snaps the slide to its cached x and hides that round if it went into the
	/// chamber. It then restores the two colliders that SlideTouch disabled.
	/// </summary>
	public virtual IEnumerator ReturnSlide ()
	{
		if (viewNormal) {
			if (ammo > 0) {
				magazineBullet.renderer.enabled = true;
			}
		} else {
			if (ammo > 0) {
				magazineBulletOS.renderer.enabled = true;
			}
		}
		slideOffsetCalc = false;
		gunBody.animation.Play ("SlideReturn");
		yield return new WaitForSeconds (0.1f * slowMoFactor);
		Vector3 returnPosition = slide.transform.position;
		returnPosition.x = slideReturnPosition;
		slide.transform.position = returnPosition;
		if (chambered == true) {
			if (viewNormal) {
				magazineBullet.renderer.enabled = false;
			} else {
				magazineBulletOS.renderer.enabled = false;
			}
		}
		decockerControlCollider.active = true;
		hammerControlCollider.active = true;
	}

	public virtual void CheckBackToGunSelection ()
	{
		// Same scene change as the Escape key.
		if (GUIControlSelectGun.guiTexture.HitTest (fingerPos)) {
			Time.timeScale = 1;
			PlayerPrefs.SetString ("LoadLevel", "GunSelection3");
			audio.PlayOneShot (menuSound1);
			Application.LoadLevel ("Loading");
		}
	}

	public virtual void CheckZoom ()
	{
		// zooming stays true until the running Zoom finishes, so a second tap cannot start an
		// overlapping zoom.
		if (GUIZoomButton.guiTexture.HitTest (fingerPos) && !zooming) {
			StartCoroutine (Zoom ());
			cameraControlScript.SetNavigate (false);
		}
	}

	/// <summary>
	/// Zoom states cycle: normal → zoomedIn → (with silencer) zoomedOut → normal, or normal ↔
	/// zoomedIn without one. Each branch steps fieldOfView once per 0.016 s scaled wait and ends on
	/// a fixed value.
	/// </summary>
	public virtual IEnumerator Zoom ()
	{
		if (zoomedOut) {
			zooming = true;
			zoomedOut = false;
			cameraControlScript.zoomedOut = false;
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI as Texture;
			if (silenced) {
				cameraControlScript.moveTouchPad.StartCoroutine (cameraControlScript.moveTouchPad.FlashGUI ());
			}
			// Zooming out of the wide view restores the unfiltered texture that SilencerZoom or
			// the zoomedIn branch swapped in.
			SetFilteredTexture (unfilteredTexture);
			// Steps 27.75, 26.75 … 19.75 (nine frames), then snaps to the normal 18.25.
			for (float x = 27.75f; x > 19; x -= 1) {
				mainCamera.fieldOfView = x;
				cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition + new Vector3 (0, 0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				yield return new WaitForSeconds (0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		} else if (zoomedIn) {
			if (silenced) {
				zooming = true;
				zoomedIn = false;
				zoomedOut = true;
				GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI as Texture;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.zoomedOut = true;
				cameraControlScript.moveTouchPad.StartCoroutine (cameraControlScript.moveTouchPad.HideGUI ());
				SetFilteredTexture (filtered512);
				// Integer steps 9 to 26 (18 frames) with a drift to the 0.23 side offset, then
				// snaps to the wide 27.75.
				for (int x = 9; x < 27; x++) {
					mainCamera.fieldOfView = x;
					cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition + new Vector3 (0.23f, 0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
					yield return new WaitForSeconds (0.016f * slowMoFactor);
				}
				mainCamera.fieldOfView = 27.75f;
				zooming = false;
			} else {
				zooming = true;
				zoomedIn = false;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.moveTouchPad.StartCoroutine (cameraControlScript.moveTouchPad.HideGUI ());
				GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI as Texture;
				// Integer steps 9 to 17, then snaps back to the normal 18.25 without moving the
				// camera; Update's zoomedIn branch has already been left.
				for (int x = 9; x < 18; x++) {
					mainCamera.fieldOfView = x;
					yield return new WaitForSeconds (0.016f * slowMoFactor);
				}
				mainCamera.fieldOfView = 18.25f;
				zooming = false;
			}
		} else {
			// The tutorial overlays are placed for the normal view, so zooming in turns the
			// tutorial off first.
			if (isTutorialOn) {
				ToggleTutorialObjects ();
			}
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine (cameraControlScript.moveTouchPad.FlashGUI ());
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI as Texture;
			// Steps 18.2, 17.2 … 10.2 (nine frames) while easing toward a fixed close-up offset,
			// then settles at 9.175.
			for (float x = 18.2f; x > 10; x -= 1) {
				mainCamera.fieldOfView = x;
				cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition + new Vector3 (0.0001f, 0.0449276f, viewDifferentOffset), Time.deltaTime * 25);
				yield return new WaitForSeconds (0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}
	}

	/// <summary>
	/// Moves straight to the zoomed-out state, whatever the current zoom: filtered texture,
	/// touch-pad GUI hidden, and FOV from 18.25 to 26.25 over nine frames, ending at 27.75.
	/// </summary>
	public virtual IEnumerator SilencerZoom ()
	{
		zooming = true;
		zoomedIn = false;
		zoomedOut = true;
		cameraControlScript.zoomedIn = false;
		cameraControlScript.zoomedOut = true;
		cameraControlScript.moveTouchPad.StartCoroutine (cameraControlScript.moveTouchPad.HideGUI ());
		SetFilteredTexture (filtered512);
		for (float x = 18.25f; x < 27; x++) {
			mainCamera.fieldOfView = x;
			cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition + new Vector3 (0.23f, 0, viewDifferentOffset), Time.deltaTime * 25);
			yield return new WaitForSeconds (0.016f * slowMoFactor);
		}
		mainCamera.fieldOfView = 27.75f;
		zooming = false;
	}

	public virtual void CheckSlowMo ()
	{
		if (slowMoGUI.guiTexture.HitTest (fingerPos)) {
			SlowMo ();
			cameraControlScript.SetNavigate (false);
		}
	}

	/// <summary>
	/// Toggles between normal time and quarter-speed time. It updates every consumer together:
	/// timeScale, slowMoFactor, the touch pad's factor, the muzzle animation flag, audio pitch,
	/// camera control speed and shell frame time.
	/// </summary>
	public virtual void SlowMo ()
	{
		if (isSlowMo) {
			audio.PlayOneShot (menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.guiTexture.texture = fastMo2DTexture as Texture;
			audio.pitch = 1;
			Time.timeScale = 1;
			slowMoFactor = 1;
			cameraControlScript.speed = 1;
			animationFrameTime = 0.02f;
		} else {
			audio.PlayOneShot (menuSound2);
			isSlowMo = true;
			newMuzzleAnimationScript.isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			slowMoGUI.guiTexture.texture = slowMo2DTexture as Texture;
			// At timeScale 0.25, every WaitForSeconds here counts scaled time, so a 0.1 s wait
			// lasts 0.4 real seconds unless it is multiplied by slowMoFactor.
			Time.timeScale = 0.25f;
			slowMoFactor = 0.25f;
			audio.pitch = 0.75f;
			cameraControlScript.speed = 2;
			animationFrameTime = 0.008f;
		}
	}

	public virtual void CheckLimitedAmmo ()
	{
		if (unlimitedAmmoGUI.guiTexture.HitTest (fingerPos)) {
			LimitAmmo ();
			cameraControlScript.SetNavigate (false);
		}
	}

	/// <summary>
	/// Turning unlimited ammo on also refills the magazine to 15; turning it off leaves the count
	/// as it is.
	/// </summary>
	public virtual void LimitAmmo ()
	{
		if (unlimitedAmmo) {
			audio.PlayOneShot (menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture as Texture;
		} else {
			audio.PlayOneShot (menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.guiTexture.texture = unlimitedAmmoTexture as Texture;
			ammo = 15;
			UpdateClip ();
		}
	}

	public virtual void CheckThumbstick ()
	{
		if (thumbstickControlGUI.guiTexture.HitTest (fingerPos)) {
			SetThumbstick ();
			cameraControlScript.SetNavigate (false);
		}
	}

	/// <summary>
	/// Flips the thumbstick direction and saves it under thumbstickDirection, the same key Start
	/// reads.
	/// </summary>
	public virtual void SetThumbstick ()
	{
		if (regularThumbstick) {
			audio.PlayOneShot (menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat ("thumbstickDirection", -1f);
			cameraControlScript.thumbstickDirection = -1f;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture as Texture;
		} else {
			audio.PlayOneShot (menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat ("thumbstickDirection", 1f);
			cameraControlScript.thumbstickDirection = 1f;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture as Texture;
		}
	}

	public virtual void CheckAccessories ()
	{
	}

	/// <summary>
	/// Swaps the settings toggles for the accessories panel; with isAccessoriesMenu true, Update
	/// sends presses only to the settings, close and back-to-selection checks.
	/// </summary>
	public virtual void ChooseAccessories ()
	{
		isAccessoriesMenu = true;
		audio.PlayOneShot (menuSound2);
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		accessoriesMenuGUI.guiTexture.enabled = true;
	}

	/// <summary>
	/// Eases the camera toward its original position over 31 steps of 0.016 s scaled wait.
	/// </summary>
	public virtual IEnumerator ReturnCamera ()
	{
		for (int i = 1; i < 32; i++) {
			cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
			yield return new WaitForSeconds (0.016f * slowMoFactor);
		}
	}

	public virtual void CheckOtherSide ()
	{
		if (otherSideGUI.guiTexture.HitTest (fingerPos) && !movingToOtherSide) {
			StartCoroutine (ToggleOtherSide ());
		}
	}

	/// <summary>
	/// Two phases. First the offsets make Update pull the camera back and up. After 0.25 s of real
	/// time (scaled by slowMoFactor), renderers swap to the other side's meshes and the camera
	/// turns to y = 180 (or 0). The final offset is then set. movingToOtherSide stays true
	/// throughout, blocking slide drags, the decocker and a second toggle.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide ()
	{
		movingToOtherSide = true;
		if (viewNormal) {
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds (0.25f * slowMoFactor);
			gunBack.renderer.enabled = true;
			slideOtherSide.renderer.enabled = true;
			// A magazine waiting for its bump keeps the bump picture, mirrored for this side.
			if (needsBump) {
				clipIndicator.texture = ammoBumpReverse as Texture;
			}
			gunFront.renderer.enabled = false;
			slide.renderer.enabled = false;
			if (!slideOn) {
				slideRelease.renderer.enabled = true;
				slideReleaseActive.renderer.enabled = false;
			} else {
				slideRelease.renderer.enabled = false;
				slideReleaseActive.renderer.enabled = true;
			}
			clipFull.renderer.enabled = false;
			magazineOtherSide.renderer.enabled = true;
			magazineBullet.renderer.enabled = false;
			magazineBulletOS.renderer.enabled = true;
			innerBarrel.renderer.enabled = false;
			// Negative x scale mirrors the ammo indicator for the reversed view.
			clipIndicator.transform.localScale = new Vector3 (-0.1305f, 0.3333f, 1);
			if (isTutorialOn) {
				TutorialStep (tutorialStep);
			}
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 180;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 3.5f;
			viewHeightJumpOffset = 0;
			// This wait is not multiplied by slowMoFactor, so in slow motion it lasts 0.8 real
			// seconds.
			yield return new WaitForSeconds (0.2f);
			movingToOtherSide = false;
		} else {
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds (0.25f * slowMoFactor);
			gunBack.renderer.enabled = false;
			slideOtherSide.renderer.enabled = false;
			if (needsBump) {
				clipIndicator.texture = ammoBump as Texture;
			}
			gunFront.renderer.enabled = true;
			slide.renderer.enabled = true;
			slideRelease.renderer.enabled = false;
			slideReleaseActive.renderer.enabled = false;
			clipFull.renderer.enabled = true;
			magazineOtherSide.renderer.enabled = false;
			magazineBullet.renderer.enabled = true;
			magazineBulletOS.renderer.enabled = false;
			innerBarrel.renderer.enabled = true;
			if (isTutorialOn) {
				TutorialStep (tutorialStep);
			}
			clipIndicator.transform.localScale = new Vector3 (0.1305f, 0.3333f, 1);
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 0;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds (0.2f);
			movingToOtherSide = false;
		}
	}

	public virtual void CheckSettings ()
	{
		// isBusy blocks reopening while ToggleSettings is mid-run.
		if (GUISettingsButton.guiTexture.HitTest (fingerPos) && !isSettingsMenu && !isBusy) {
			StartCoroutine (ToggleSettings ());
		}
	}

	/// <summary>
	/// Opens or closes the settings panel and its toggles, hiding the other-side button while open.
	/// isBusy stays true until the next frame. Example: a close tap runs CheckCloseSettings first,
	/// which clears isSettingsMenu at once; CheckSettings then sees isBusy and does not reopen the
	/// panel.
	/// </summary>
	public virtual IEnumerator ToggleSettings ()
	{
		isBusy = true;
		if (isSettingsMenu) {
			audio.PlayOneShot (menuSound1);
			isSettingsMenu = false;
			GUISettingsButton.guiTexture.texture = settingsButtonInactiveGUI as Texture;
			settingsMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = false;
			unlimitedAmmoGUI.guiTexture.enabled = false;
			thumbstickControlGUI.guiTexture.enabled = false;
			otherSideGUI.guiTexture.enabled = true;
			topMenuGUI.guiTexture.enabled = false;
		} else {
			audio.PlayOneShot (menuSound2);
			isSettingsMenu = true;
			isAccessoriesMenu = false;
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI as Texture;
			settingsMenuGUI.guiTexture.enabled = true;
			accessoriesMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;
			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;
			if (isTutorialOn) {
				ToggleTutorialObjects ();
			}
		}
		yield return null;
		isBusy = false;
	}

	public virtual void CheckCloseSettings ()
	{
		// Closes on the close control, or on any tap outside the panel while it is open, except on
		// the back-to-gun-selection control.
		if ((!settingsMenuGUI.guiTexture.HitTest (fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest (fingerPos)) || GUIControlCloseMenu.guiTexture.HitTest (fingerPos)) {
			StartCoroutine (ToggleSettings ());
		}
	}

	public virtual void CheckTutorial ()
	{
		if (GUITutorialButton.guiTexture.HitTest (fingerPos)) {
			ToggleTutorialObjects ();
		}
	}

	/// <summary>
	/// Turning the tutorial on leaves slow motion and backs out of a close-up zoom, then redraws
	/// the current step. Turning it off hides every overlay and recenters the arrow.
	/// </summary>
	public virtual void ToggleTutorialObjects ()
	{
		if (!isTutorialOn) {
			if (isSlowMo) {
				SlowMo ();
			}
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI as Texture;
			isTutorialOn = true;
			tutorialText.enabled = true;
			if (!silenced) {
				if (zoomedIn) {
					StartCoroutine (Zoom ());
				}
			} else {
				if (zoomedIn) {
					StartCoroutine (Zoom ());
				}
			}
			TutorialStep (tutorialStep);
		} else {
			isTutorialOn = false;
			tutorialText.enabled = false;
			TutorialArrow.enabled = false;
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI as Texture;
			Vector3 arrowPosition = TutorialArrow.transform.position;
			arrowPosition.x = 0.5f;
			TutorialArrow.transform.position = arrowPosition;
			TutorialTrigger.enabled = false;
			TutorialSafety.enabled = false;
		}
	}

	/// <summary>
	/// Eases the arrow's x toward arrowDestination for as long as step 1 is shown and the tutorial
	/// is on, then stops; each pass covers about a quarter of the remaining gap per real second
	/// scaled by deltaTime.
	/// </summary>
	public virtual IEnumerator AnimateArrow ()
	{
		TutorialArrow.enabled = true;
		Transform arrowTransform = null;
		arrowTransform = TutorialArrow.transform;
		while (tutorialStep == 1 && isTutorialOn) {
			float newX = Mathf.Lerp (arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
			Vector3 arrowPosition = arrowTransform.position;
			arrowPosition.x = newX;
			arrowTransform.position = arrowPosition;
			yield return new WaitForSeconds (0.016f);
		}
	}

	/// <summary>
	/// The fire button lights on any hit, even when the shot is blocked; the mouse-up branch in
	/// Update restores its inactive texture.
	/// </summary>
	public virtual void CheckFireButton ()
	{
		if (GUIFireButton.guiTexture.HitTest (fingerPos)) {
			if (!isBusy && !isFiring) {
				FireFromButton ();
				cameraControlScript.SetNavigate (false);
			}
			GUIFireButton.guiTexture.texture = fireButtonActiveGUI as Texture;
		}
	}

	/// <summary>
	/// FireGun reads ammo before the decrement. Example: with ammo 1 and a round chambered, Fire
	/// plays, ammo drops to 0 and chambered stays true. The next shot finds ammo 0, plays FireLock,
	/// locks the slide and clears chambered.
	/// </summary>
	public virtual void FireFromButton ()
	{
		if (!isBusy) {
			if (chambered == true && safetyOff == true) {
				PrepFireGun ();
				if (ammo == 0) {
					chambered = false;
				}
				if (ammo > 0) {
					ammo--;
					UpdateClip ();
				}
				// With unlimited ammo and an unseated magazine, the chamber empties after this
				// shot.
				if (unlimitedAmmo && needsBump) {
					chambered = false;
				}
				StartCoroutine (triggerHold ());
			} else {
				audio.PlayOneShot (emptyClick);
				StartCoroutine (FireEmpty ());
			}
		}
	}

	public virtual void CheckReloadButton ()
	{
		// While a new magazine waits to be seated, the same control seats it instead of starting
		// another reload.
		if (GUIControlReload.guiTexture.HitTest (fingerPos)) {
			if (!needsBump) {
				cameraControlScript.SetNavigate (false);
				StartCoroutine (Reload ());
			} else {
				needsBump = false;
				StartCoroutine (Bump ());
			}
		}

	}


	/// <summary>
	/// MagRelease always plays, and the top round's visibility follows whether any ammo remains.
	/// The swap itself empties the count and ends with needsBump set, so the gun stays at zero
	/// until Bump.
	/// </summary>
	public virtual IEnumerator Reload ()
	{
		gunBody.animation.Play ("MagRelease");
		yield return new WaitForSeconds (0.05f);
		if (viewNormal) {
			if (ammo > 0) {
				magazineBullet.renderer.enabled = true;
			} else {
				magazineBullet.renderer.enabled = false;
			}
		} else {
			if (ammo > 0) {
				magazineBulletOS.renderer.enabled = true;
			} else {
				magazineBulletOS.renderer.enabled = false;
			}
		}
		// Emptying the magazine, reloading and setting needsBump run only when not busy or
		// firing.
		if (!isBusy && !isFiring) {
			// Any rounds still in the old magazine are dropped here; the indicator keeps its old
			// picture until the bump image replaces it below.
			ammo = 0;
			isBusy = true;
			if (!topLock) {
				gunBody.animation.Rewind ("Reload");
				gunBody.animation.Play ("Reload");
			} else {
				gunBody.animation.Rewind ("ReloadToplock");
				gunBody.animation.Play ("ReloadToplock");
			}
			audio.PlayOneShot (reload1);
			// Slow motion gets longer waits of scaled time, for example 0.33 s, which is 1.32 real
			// seconds at timeScale 0.25.
			if (!isSlowMo) {
				yield return new WaitForSeconds (0.25f);
			} else {
				yield return new WaitForSeconds (0.33f);
			}
			if (viewNormal) {
				magazineBullet.renderer.enabled = true;
			} else {
				magazineBulletOS.renderer.enabled = true;
			}
			if (!isSlowMo) {
				yield return new WaitForSeconds (0.4f); 
			} else {
				yield return new WaitForSeconds (0.72f); 
			}
			audio.PlayOneShot (reload2);
			if (viewNormal) {
				clipIndicator.texture = ammoBump as Texture;
			} else {
				clipIndicator.texture = ammoBumpReverse as Texture;
			}
			isBusy = false;
			needsBump = true;
			TutorialStep (5);
		}
	}

	/// <summary>
	/// Seats the new magazine: refills to 15, updates the indicator and plays the matching Bump
	/// clip. The tutorial goes to racking (step 1) if nothing is chambered, or to firing (step 3).
	/// MagClose plays after 0.5 s.
	/// </summary>
	public virtual IEnumerator Bump ()
	{
		ammo = 15;
		audio.PlayOneShot (reload3);
		UpdateClip ();
		if (!topLock) {
			gunBody.animation.Rewind ("Bump");
			gunBody.animation.Play ("Bump");
		} else {
			gunBody.animation.Rewind ("BumpToplock");
			gunBody.animation.Play ("BumpToplock");
		}
		if (!chambered) {
			TutorialStep (1);
		} else {
			TutorialStep (3);
		}
		yield return new WaitForSeconds (0.5f);
		gunBody.animation.Play ("MagClose");
	}

	/// <summary>
	/// Raycasts up to 5 units from the press point and acts on the collider's name; nothing runs
	/// while isFiring is set. Each name test is separate, so one hit is matched against every
	/// branch.
	/// </summary>
	public virtual IEnumerator CheckColliders ()
	{
		if (!isFiring) {
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit = new RaycastHit ();
			if (Physics.Raycast (ray, out hit, 5)) {
				// The decocker is only usable from the reversed view and not mid-turn.
				if (hit.collider.name == "DecockerControl" && !movingToOtherSide && !viewNormal) {
					switch (safeState) {
					case 1:
						safetyOff = false;
						gunBody.animation.Play ("Safe");
						audio.PlayOneShot (safety);
						safeState = 2;
						break;
					case 2:
						gunBody.animation.Play ("Decock");
						// Decocking a cocked hammer adds a second click and 0.1 s before the safe
						// position is shown.
						if (isCocked) {
							isCocked = false;
							audio.PlayOneShot (safety);
							yield return new WaitForSeconds (0.1f);
						}
						yield return new WaitForSeconds (0.1f);
						audio.PlayOneShot (safety);
						gunBody.animation.Play ("Safe");
						if (chambered) {
							TutorialStep (6);
						} else {
							TutorialStep (1);
						}
						safeState = 3;
						break;
					case 3:
						safetyOff = true;
						gunBody.animation.Play ("Full");
						audio.PlayOneShot (safety);
						safeState = 1;
						break;
					}
				} //hit.collider.name == "DecockerControl"
				// A tap on the trigger fires through the same steps as FireFromButton, at any
				// zoom; dragging the trigger is handled in SlideTouch and needs zoomedIn.
				if (hit.collider.name == "TriggerControl") {
					cameraControlScript.SetNavigate (false);
					if (!isBusy) {
						if (chambered == true && safetyOff == true) {
							PrepFireGun ();
							if (ammo == 0) {
								chambered = false;
							}
							if (ammo > 0) {
								ammo--;
								UpdateClip ();
							}
							if (unlimitedAmmo && needsBump) {
								chambered = false;
							}
							StartCoroutine (triggerHold ());
						} else {
							audio.PlayOneShot (emptyClick);
							StartCoroutine (FireEmpty ());
						}
					}
				} //hit.collider.name == "TriggerControl"
				// The slide release only acts when the slide is locked open. It sends the slide
				// home without chambering, since FireLock already cleared chambered.
				if (hit.collider.name == "SlideReleaseControl" && topLock) {
					slideReleaseActive.renderer.enabled = false;
					slideRelease.renderer.enabled = true;
					slideOn = false;
					topLock = false;
					topLockOffset = 0;
					audio.PlayOneShot (letGo);
					gunBody.animation.Play ("idle");
					Vector3 releasedPosition = slide.transform.position;
					releasedPosition.x = slideReturnPosition;
					slide.transform.position = releasedPosition;
					decockerControlCollider.active = true;
					hammerControlCollider.active = true;
				} // slide release hit test
				if (hit.collider.name == "MagReleaseControl") {
					StartCoroutine (Reload ());
				}
			} // if collider hit
		}
	}

	public virtual void PrepFireGun ()
	{
		FireGun ();
	}

	/// <summary>
	/// Plays the shot. When ammo is already 0, this is the last round: FireLock locks the slide,
	/// the slide release shows as active, and both magazine rounds hide. Otherwise the next round
	/// flashes for 0.1 s during the Fire clip. Every shot also ejects a shell and flashes or plays
	/// the silenced sound.
	/// </summary>
	public virtual void FireGun ()
	{
		if (isTutorialOn) {
			// firstBulletFired limits the trigger hint fade to the first shot of step 3, which
			// clears the flag again.
			if (!firstBulletFired) {
				firstBulletFired = true;
				StartCoroutine (TriggerFade ());
			}
		}
		if (ammo == 0) {
			gunBody.animation.Rewind ("FireLock");
			gunBody.animation.Play ("FireLock");
			topLock = true;
			topLockOffset = 0.31f;
			TutorialStep (4);
			slideReleaseActive.renderer.enabled = true;
			slideRelease.renderer.enabled = false;
			slideOn = true;
			decockerControlCollider.active = true;
			hammerControlCollider.active = true;
			magazineBullet.renderer.enabled = false;
			magazineBulletOS.renderer.enabled = false;
		} else {
			StartCoroutine (ShowEjectionBulletIn (0.10f));
			gunBody.animation.Rewind ("Fire");
			gunBody.animation.Play ("Fire");
		}
		StartCoroutine (EjectShell ());
		Flash ();
	}

	/// <summary>
	/// Shows the top round on the visible side, then hides both sides' rounds after ShowIn seconds
	/// of scaled time.
	/// </summary>
	public virtual IEnumerator ShowEjectionBulletIn (float ShowIn)
	{
		if (viewNormal) {
			magazineBullet.renderer.enabled = true;
		} else {
			magazineBulletOS.renderer.enabled = true;
		}
		yield return new WaitForSeconds (ShowIn);
		magazineBullet.renderer.enabled = false;
		magazineBulletOS.renderer.enabled = false;
	}

	/// <summary>
	/// With decockerUp set, isCocked steps through cocked and released over single frames, the way
	/// a double-action hammer would move.
	/// </summary>
	public virtual IEnumerator FireEmpty ()
	{
		if (decockerUp) {
			if (!isCocked) {
				yield return null; //Wait to trigger hammer back
				yield return null; //wait for hammer to increase back
				isCocked = true;
			}
			yield return null; //Wait for hammer to hit trigger
			yield return null; //Pause
			isCocked = false;
		}
	}

	/// <summary>
	/// Picks the next pooled shell, shows it and plays its Eject clip. It starts the spin on a
	/// separate coroutine, then plays one of three landing sounds after 0.5 to 1.0 s.
	/// ejectShellReference must stay between 1 and 6; the modulo then increment below keeps it
	/// there.
	/// </summary>
	public virtual IEnumerator EjectShell ()
	{
		GameObject ejectedShell = null;
		// The integer overload of Random.Range excludes its upper bound, so this gives 0, 1 or 2
		// and matches the three sound cases.
		int shellSoundReference = UnityEngine.Random.Range (0, 3);
		switch (ejectShellReference) {
		case 1:
			ejectedShell = ejectShell1;
			break;
		case 2:
			ejectedShell = ejectShell2;
			break;
		case 3:
			ejectedShell = ejectShell3;
			break;
		case 4:
			ejectedShell = ejectShell4;
			break;
		case 5:
			ejectedShell = ejectShell5;
			break;
		case 6:
			ejectedShell = ejectShell6;
			break;
		}
		ejectedShell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f, 0));
		ejectedShell.active = true;
		ejectedShell.animation.Play ("Eject");
		// Example: 6 % 6 = 0, then ++ gives 1, so the pool wraps back to the first shell.
		ejectShellReference = ejectShellReference % 6;
		ejectShellReference ++;
		int spinSpeed = 0;
		// In slow motion there is a random half chance of fast = 1, which halves the first spin
		// pass.
		if (isSlowMo) {
			spinSpeed = UnityEngine.Random.Range (0, 2);
		}
		StartCoroutine (ShellSpin (ejectedShell, spinSpeed));
		// Range(0, 6) gives 0 to 5, so after dividing by 10 the landing delay is 0.5 to 1.0 s.
		float waitTime = UnityEngine.Random.Range (0, 6);
		waitTime /= 10f;
		yield return new WaitForSeconds (0.5f + waitTime); // Wait for shell to hit floor
		switch (shellSoundReference) {
		case 0: 
			audio.PlayOneShot (shellEmpty);
			break;
		case 1: 
			audio.PlayOneShot (shellEmpty2);
			break;
		case 2: 
			audio.PlayOneShot (shellEmpty3);
			break;
		}
	}

	/// <summary>
	/// Plays the shell's spin from an 8-wide sprite sheet: x steps by 0.125 per frame and y steps
	/// by -0.0625 per strip. Pass one shows every frame, or every other frame when fast is 1 (64 or
	/// 32 frames). Pass two always shows every other frame (32). A third pass runs only when zoomed
	/// out with fast set.
	/// </summary>
	public virtual IEnumerator ShellSpin (GameObject shell, int fast)
	{
		yield return new WaitForSeconds (0.02f); // Wait for shell to leave
		float j = 0;
		float i;
		while (j < 8) // Columns
		{
			for (i = 0; i < 8; i = i + 1 + fast) // Rows
			{
				shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f * i, j * -0.0625f));
				yield return new WaitForSeconds (animationFrameTime);
			}
			j++;
		}
		j = 0;
		while (j < 8) // Columns
		{
			for (i = 0; i < 8; i = i + 2) // Rows stays the same, but skips to make it faster
			{
				shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f * i, j * -0.0625f));
				yield return new WaitForSeconds (animationFrameTime);
			}
			j++;
		}
		if (zoomedOut && fast == 1) {
			j = 0;
			while (j < 8) // Columns
			{
				for (i = 0; i < 8; i = i + 2) // Rows stays the same, but skips to make it faster
				{
					shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f * i, j * -0.0625f));
					yield return new WaitForSeconds (animationFrameTime );
				}
				j++;
			}
		} // zoomedout
	}

	/// <summary>
	/// Sets the indicator picture for counts 0 to 15; any other value leaves the picture as it was.
	/// </summary>
	public virtual void UpdateClip ()
	{
		switch (ammo) {
		case 0: 
			clipIndicator.texture = ammo0 as Texture;
			break;
		case 1: 
			clipIndicator.texture = ammo1 as Texture;
			// With unlimited ammo the count resets to 15 on reaching 1, after the 1 picture is
			// set, so it never reaches the empty and slide-lock path.
			if (unlimitedAmmo) {
				ammo = 15;
			}
			break;
		case 2: 
			clipIndicator.texture = ammo2 as Texture;
			break;
		case 3: 
			clipIndicator.texture = ammo3 as Texture;
			break;
		case 4: 
			clipIndicator.texture = ammo4 as Texture;
			break;
		case 5: 
			clipIndicator.texture = ammo5 as Texture;
			break;
		case 6: 
			clipIndicator.texture = ammo6 as Texture;
			break;
		case 7: 
			clipIndicator.texture = ammo7 as Texture;
			break;
		case 8: 
			clipIndicator.texture = ammo8 as Texture;
			break;
		case 9: 
			clipIndicator.texture = ammo9 as Texture;
			break;
		case 10: 
			clipIndicator.texture = ammo10 as Texture;
			break;
		case 11: 
			clipIndicator.texture = ammo11 as Texture;
			break;
		case 12: 
			clipIndicator.texture = ammo12 as Texture;
			break;
		case 13:
			clipIndicator.texture = ammo13 as Texture;
			break;
		case 14: 
			clipIndicator.texture = ammo14 as Texture;
			break;
		case 15: 
			clipIndicator.texture = ammo15 as Texture;
			break;
		}
	}

	/// <summary>
	/// Without a silencer, the muzzle flash is enabled and its animation restarts from frame 0 with
	/// the normal shot sound; with one, there is only the silenced sound.
	/// </summary>
	public virtual void Flash ()
	{
		if (!silenced) {
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			audio.PlayOneShot (gunShot);
		} else {
			audio.PlayOneShot (silencedGunShot);
		}
	}

	/// <summary>
	/// Same six-object pool rotation as EjectShell, used for an unfired round thrown out by
	/// racking; it starts at sheet offset y 0.5 and plays the full-round drop sound.
	/// </summary>
	public virtual IEnumerator EjectBullet ()
	{
		GameObject ejectedBullet = null;
		switch (ejectBulletReference) {	
		case 1:
			ejectedBullet = ejectBullet1;
			break;
		case 2:
			ejectedBullet = ejectBullet2;
			break;
		case 3:
			ejectedBullet = ejectBullet3;
			break;
		case 4:
			ejectedBullet = ejectBullet4;
			break;
		case 5:
			ejectedBullet = ejectBullet5;
			break;
		case 6:
			ejectedBullet = ejectBullet6;
			break;	
		}
		ejectedBullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0, 0.5f));
		ejectedBullet.active = true;
		ejectedBullet.animation.Play ("Eject");
		ejectBulletReference = ejectBulletReference % 6;
		ejectBulletReference ++;
		int spinSpeed = 0;
		if (isSlowMo) {
			spinSpeed = UnityEngine.Random.Range (0, 2);
		}
		StartCoroutine (BulletSpin (ejectedBullet, spinSpeed));
		float waitTime = UnityEngine.Random.Range (0, 6);
		waitTime /= 10f;
		yield return new WaitForSeconds (0.5f + waitTime); // Wait for shell to hit floor
		audio.PlayOneShot (shellFull);
	}

	/// <summary>
	/// Same frame stepping as ShellSpin, offset by 0.5 in y so that the first two passes read from
	/// the other half of the sheet.
	/// </summary>
	public virtual IEnumerator BulletSpin (GameObject bullet, int fast)
	{
		yield return new WaitForSeconds (0.02f); // Wait for shell to leave
		float j = 0;
		float i;
		while (j < 8) // Columns
		{
			for (i = 0; i < 8; i = i + 1 + fast) // Rows
			{
				bullet.renderer.material.SetTextureOffset ("_MainTex",	new Vector2 (0.125f * i, 0.5f + j * -0.0625f));
				yield return new WaitForSeconds (animationFrameTime);
			}
			j++;
		}
		j = 0;
		while (j < 8) // Columns
		{
			for (i = 0; i < 8; i = i + 2) // Rows
			{
				bullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f * i, 0.5f + j * -0.0625f));
				yield return new WaitForSeconds (animationFrameTime);
			}
			j++;
		}
		if (zoomedOut && fast == 1) {
			j = 0;
			while (j < 8) // Columns
			{
				for (i = 0; i < 8; i = i + 2) // Rows
				{
					bullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f * i, j * -0.0625f));
					yield return new WaitForSeconds (animationFrameTime);
				}
				j++;
			}
		}
	}

	/// <summary>
	/// isFiring blocks new shots and CheckColliders for 0.2 s of scaled time; slideHold blocks
	/// dragging for 0.7 s in total.
	/// </summary>
	public virtual IEnumerator triggerHold ()
	{
		isFiring = true;
		slideHold = true;
		yield return new WaitForSeconds (0.2f);
		isFiring = false;
		yield return new WaitForSeconds (0.5f);
		slideHold = false;
	}

	public virtual void CheckSlide ()
	{
	}

	/// <summary>
	/// Puts one texture on the seven main gun meshes: Zoom and SilencerZoom set filtered512 in the
	/// wide view and unfilteredTexture when leaving it.
	/// </summary>
	public virtual void SetFilteredTexture (Texture2D newTexture)
	{
		gunFront.renderer.material.SetTexture ("_MainTex", newTexture as Texture);
		gunBack.renderer.material.SetTexture ("_MainTex", newTexture as Texture);
		slideOtherSide.renderer.material.SetTexture ("_MainTex", newTexture as Texture);
		slide.renderer.material.SetTexture ("_MainTex", newTexture as Texture);
		trigger.renderer.material.SetTexture ("_MainTex", newTexture as Texture);
		innerBarrel.renderer.material.SetTexture ("_MainTex", newTexture as Texture);
		clipFull.renderer.material.SetTexture ("_MainTex", newTexture as Texture);
	}

	/// <summary>
	/// Called each frame while the press is held. It raycasts the finger and drags either the slide
	/// or, when zoomed in, the trigger, using the x where the drag began as the zero point.
	/// </summary>
	public virtual void SlideTouch ()
	{
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit = new RaycastHit ();
		if (Physics.Raycast (ray, out hit, 5)) {
			if (hit.collider.name == "SlideControl" && !movingToOtherSide) {
				cameraControlScript.SetNavigate (false);
				// On the first frame of a drag, the hammer and decocker colliders are disabled so
				// the ray cannot hit them, and a locked slide shows its release as inactive.
				if (!slideOffsetCalc) {
					decockerControlCollider.active = false;
					hammerControlCollider.active = false;
					slideOffset = hit.point.x;
					slideOffsetCalc = true;
					if (topLock) {
						slideReleaseActive.renderer.enabled = false;
						slideRelease.renderer.enabled = true;
						slideOn = false;
					}
				}
				// Example with slideReturnPosition 0, no topLock: a drag from hit x 0.30 to 0.25
				// gives -0.05, and the slide moves there. With topLock, the same drag start gives
				// -0.31, which already passes the rack threshold in Update.
				slideCalc = slideReturnPosition + (hit.point.x - slideOffset) - topLockOffset;
				// The slide moves only strictly between -0.109 and its rest x; past the rear
				// limit, Update snaps it to -0.109 instead.
				if (!(slideCalc <= -0.109f) && !(slideCalc >= slideReturnPosition)) {
					Vector3 slidePosition = slide.transform.position;
					slidePosition.x = slideCalc;
					slide.transform.position = slidePosition;
				}
				userSliding = true;
			} // collider.name == Slide Control
			if ((hit.collider.name == "TriggerControl") && zoomedIn) {
				cameraControlScript.SetNavigate (false);
				if (!triggerOffsetCalc) {
					triggerOffset = hit.point.x;
					triggerOffsetCalc = true;
				}
				// The trigger follows half of the finger's movement and is held between -0.032 and
				// its rest x.
				triggerCalc = triggerReturnPosition + (hit.point.x - triggerOffset) / 2;
				if (!(triggerCalc <= -0.032f) && !(triggerCalc >= triggerReturnPosition)) {
					Vector3 triggerPosition = trigger.transform.position;
					triggerPosition.x = triggerCalc;
					trigger.transform.position = triggerPosition;
				}
				// The shot breaks once the trigger passes -0.030; triggerPulledBack keeps it to
				// one shot until the mouse-up branch clears it.
				if (!(triggerCalc >= -0.030f) && !triggerPulledBack) {
					triggerPulledBack = true;
					if (!isBusy) {
						if (chambered == true && safetyOff == true) {
							PrepFireGun ();
							if (ammo == 0) {
								chambered = false;
							}
							if (ammo > 0) {
								ammo--;
								UpdateClip ();
								if (unlimitedAmmo && needsBump) {
									chambered = false;
								}
							}
							StartCoroutine (triggerHold ());
						} else {
							audio.PlayOneShot (emptyClick);
							StartCoroutine (FireEmpty ());
						}
					}
				}
				triggerSliding = true;
			}
		}
	}

	/// <summary>
	/// Switches the tutorial page and places its overlays. Positions are GUITexture screen
	/// coordinates, with a separate layout for each view. The arrow is mirrored by a negative x
	/// scale on the reversed side.
	/// </summary>
	public virtual void TutorialStep (int newStep)
	{
		tutorialStep = newStep;
		switch (tutorialStep) {
		case 1:
			tutorialStep = 1;
			tutorialText.texture = tutorialStep1 as Texture;
			if (viewNormal) {
				TutorialArrow.transform.position = new Vector3 (0.5147f, 0.7622f, 0);
				arrowDestination = 0.12f;
				Vector3 arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = 0.0652f;
				TutorialArrow.transform.localScale = arrowScale;
			} else {
				TutorialArrow.transform.position = new Vector3 (0.3763f, 0.7622f, 0);
				arrowDestination = 0.76f;
				Vector3 arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = -0.0652f;
				TutorialArrow.transform.localScale = arrowScale;
			}
			TutorialTrigger.enabled = false;
			// AnimateArrow only starts with the tutorial on, and it exits by itself once the step
			// leaves 1.
			if (isTutorialOn) {
				StartCoroutine (AnimateArrow ());
				if (TutorialSafety.enabled) {
					StartCoroutine (FadeOut (TutorialSafety));
				}
			}
			break;
		case 2:
			tutorialStep = 2;
			tutorialText.texture = tutorialStep2 as Texture;
			TutorialArrow.enabled = false;
			Vector3 slideArrowPosition = TutorialArrow.transform.position;
			slideArrowPosition.x = 0.5f;
			TutorialArrow.transform.position = slideArrowPosition;
			TutorialTrigger.enabled = false;
			break;
		case 3:
			tutorialStep = 3;
			firstBulletFired = false;
			tutorialText.texture = tutorialStep3 as Texture;
			TutorialArrow.enabled = false;
			Vector3 fireArrowPosition = TutorialArrow.transform.position;
			fireArrowPosition.x = 0.5f;
			TutorialArrow.transform.position = fireArrowPosition;
			if (viewNormal) {
				TutorialTrigger.transform.position = new Vector3 (0.559818f, 0.5530204f, 0);
			} else {
				TutorialTrigger.transform.position = new Vector3 (0.3453f, 0.5530204f, 0);
			}
			if (isTutorialOn) {
				TutorialTrigger.enabled = true;
				if (TutorialSafety.enabled) {
					StartCoroutine (FadeOut (TutorialSafety));
				}
			}
			break;
		case 4:
			tutorialStep = 4;
			tutorialText.texture = tutorialStep4 as Texture;
			TutorialArrow.enabled = false;
			Vector3 emptyArrowPosition = TutorialArrow.transform.position;
			emptyArrowPosition.x = 0.5f;
			TutorialArrow.transform.position = emptyArrowPosition;
			TutorialTrigger.enabled = false;
			break;
		case 5:
			tutorialStep = 5;
			tutorialText.texture = tutorialStep5 as Texture;
			TutorialArrow.enabled = false;
			Vector3 reloadArrowPosition = TutorialArrow.transform.position;
			reloadArrowPosition.x = 0.5f;
			TutorialArrow.transform.position = reloadArrowPosition;
			TutorialTrigger.enabled = false;
			break;
		case 6:
			tutorialStep = 6;
			if (viewNormal) {
				TutorialSafety.transform.position = new Vector3 (0.0955f, 0.8164f, 0);
				TutorialSafety.texture = safetyNormalTexture as Texture;
			} else {
				TutorialSafety.transform.position = new Vector3 (0.5833f, 0.7047f, 0);
				TutorialSafety.texture = safetyOtherSideTexture as Texture;
			}
			// Step 6 fades in the safety hint and fades out the trigger and arrow hints only if
			// they are visible, so repeated calls do not restart the fades.
			if (isTutorialOn) {
				if (!TutorialSafety.enabled) {
					StartCoroutine (FadeIn (TutorialSafety));
				}
				if ((TutorialTrigger.enabled)) {
					StartCoroutine (FadeOut (TutorialTrigger));
				}
				if (TutorialArrow.enabled) {
					StartCoroutine (FadeOut (TutorialArrow));
				}
			}
			break;
		}
	}

	/// <summary>
	/// Lowers the trigger hint's alpha from 0.5 by 0.025 per frame, about 20 frames. It then
	/// disables the hint and restores alpha 0.5 so the next enable shows at full strength.
	/// </summary>
	public virtual IEnumerator TriggerFade ()
	{
		for (float a = 0.5f; ( a > 0); ) {
			Color fadeColor = TutorialTrigger.color;
			fadeColor.a = a;
			TutorialTrigger.color = fadeColor;
			yield return null;
			a -= 0.025f;
		}
		TutorialTrigger.enabled = false;
		Color resetColor = TutorialTrigger.color;
		resetColor.a = 0.5f;
		TutorialTrigger.color = resetColor;
	}

	/// <summary>
	/// Starts the texture at alpha 0 and enables it, raises the alpha by 0.025 per frame up to
	/// 0.475, then sets it to exactly 0.5.
	/// </summary>
	public virtual IEnumerator FadeIn (GUITexture fadeIn)
	{
		Color startColor = fadeIn.color;
		startColor.a = 0;
		fadeIn.color = startColor;
		fadeIn.enabled = true;
		for (float a = 0; a < 0.5f; ) {
			Color fadeColor = fadeIn.color;
			fadeColor.a = a;
			fadeIn.color = fadeColor;
			yield return null;
			a += 0.025f;
		}
		Color endColor = fadeIn.color;
		endColor.a = 0.5f;
		fadeIn.color = endColor;
	}

	/// <summary>
	/// Same fade as TriggerFade, but for any overlay passed in.
	/// </summary>
	public virtual IEnumerator FadeOut (GUITexture fadeOut)
	{
		for (float a = 0.5f; ( a > 0); ) {
			Color fadeColor = fadeOut.color;
			fadeColor.a = a;
			fadeOut.color = fadeColor;
			yield return null;
			a -= 0.025f;
		}
		fadeOut.enabled = false;
		Color resetColor = fadeOut.color;
		resetColor.a = 0.5f;
		fadeOut.color = resetColor;
	}

	/// <summary>
	/// Takes cameraControlScript and newMuzzleAnimationScript from components on mainCamera and
	/// newMuzzleFlash, and hides the flash until the first unsilenced shot.
	/// </summary>
	public virtual void Main ()
	{
		cameraControlScript = mainCamera.GetComponent (typeof(P99CameraControl)) as P99CameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent (typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
