/*
 * Simulates an interactive single-shot lever-breech gun, turning taps, drags, hardware keys and
 * device shakes into animations, sounds, particles, an ammo indicator and tutorial hints. Update
 * sends each press to the Check methods, which hit-test GUI textures or raycast named colliders,
 * and passes a held press to SlideTouch for lever drags. Shared flags such as ammo, chambered,
 * isCocked, justFired, leverOpen, isBusy and isFiring hold the gun state. Timed coroutines set and
 * clear these flags, and the flags decide which later inputs take effect. Many waits are
 * multiplied by slowMoFactor so that slow motion keeps their real durations.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Sharps1874Constructor : MonoBehaviour
{
	/// <summary>
	/// Stays false until the first release of a press. Until then Update ignores presses, holds,
	/// Escape and Menu, so a press still down when the scene starts does nothing.
	/// </summary>
	public bool firstTouch;

	/// <summary>
	/// Screen position captured on press. Every GUI texture hit test in the Check methods uses this
	/// value, while the collider raycasts use the live mouse position.
	/// </summary>
	private Vector3 fingerPos = new Vector3();

	public GameObject gunBody;

	public GameObject slide;

	public GameObject trigger;

	public GameObject hammer;

	public ParticleEmitter barrelParticles;

	public ParticleEmitter chamberParticles;

	public ParticleEmitter chamberParticlesOS;

	public GameObject chamber;

	public GameObject boltHandle;

	public GameObject stock;

	public GameObject stockOtherSide;

	public GameObject stockPole;

	public GameObject stockPoleOtherSide;

	public GameObject shellGuard;

	public GameObject newMuzzleFlash;

	public ParticleEmitter chamberSmoke;

	public ParticleEmitter chamberPuff;

	public ParticleEmitter muzzleSmoke;

	public ParticleAnimator muzzleSmokeAnimator;

	public ParticleAnimator chamberPuffAnimator;

	public GameObject shellParent1;

	public GameObject shellParent2;

	public GameObject shellParent3;

	public GameObject shellParent4;

	public GameObject spentParent1;

	public GameObject spentParent2;

	public GameObject spentParent3;

	public GameObject spentParent4;

	public GameObject bullet1;

	public GameObject bullet2;

	public GameObject bullet3;

	public GameObject bullet4;

	public GameObject spent1;

	public GameObject spent2;

	public GameObject spent3;

	public GameObject spent4;

	public GameObject slideOtherSide;

	public GameObject gunBack;

	public GameObject shellHolder;

	public GameObject blueShellStored1;

	public GameObject blueShellStored2;

	public GameObject blueShellStored3;

	public GameObject blueShellStored4;

	public GameObject blueShellLoad1;

	public GameObject shellLoad1;

	public GameObject blueShellLoad2;

	public GameObject blueShellLoad3;

	public GameObject blueShellLoad4;

	public GameObject blueShellLoadControl;

	public GUITexture tutorialText;

	public Texture2D tutorialStep1;

	public Texture2D tutorialStep2;

	public Texture2D tutorialStep3;

	public Texture2D tutorialStep4;

	public Texture2D tutorialStep5;

	public GUITexture TutorialArrow;

	public GUITexture TutorialHammer;

	public GUITexture TutorialHammerOS;

	public GUITexture TutorialTrigger;

	/// <summary>
	/// Current tutorial step, from 1 to 5. TutorialStep overwrites it even while the tutorial is
	/// hidden, so turning the tutorial on later resumes at the step that matches the gun's state.
	/// </summary>
	public int tutorialStep = 1;

	public bool isTutorialOn;

	public bool arrowAnimating;

	public bool arrow2Animating;

	public float arrowDestination;

	public bool firstBulletFired;

	public bool shellGuardUp;

	public bool shellGuardMovingDown;

	public bool shellGuardMovingUp;

	public bool shellGuardWaiting;

	public bool frontSightUp;

	public bool rearSightUp;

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

	public GameObject slowMoGUI;

	public Texture2D slowMo2DTexture;

	public Texture2D fastMo2DTexture;

	public GameObject unlimitedAmmoGUI;

	public Texture2D unlimitedAmmoTexture;

	public Texture2D limitedAmmoTexture;

	public GameObject thumbstickControlGUI;

	public Texture2D regularControlTexture;

	public Texture2D invertedControlTexture;

	public GameObject statusGUI;

	public Texture2D statusEmptyTexture;

	public Texture2D statusHalfTexture;

	public Texture2D statusFullTexture;

	public Transform cameraTransform;

	public GUITexture clipIndicator;

	public Texture2D ammoBump;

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

	public AudioClip pullBack;

	public AudioClip letGo;

	public AudioClip emptyClick;

	public AudioClip shellEmpty;

	public AudioClip shellFull;

	public AudioClip reload1;

	public AudioClip reload2;

	public AudioClip reload3;

	public AudioClip menuSound1;

	public AudioClip menuSound2;

	public AudioClip switchSound;

	public AudioClip loadSound;

	public AudioClip sideLoadSound;

	public AudioClip stockExtendSound;

	public bool leverClosed = true;

	public AudioClip leverOpenSound;

	public AudioClip leverCloseSound;

	/// <summary>
	/// Set by FireGun and cleared by OpenLever. While it is true, opening the lever or shaking
	/// ejects a spent case.
	/// </summary>
	public bool justFired;

	public bool reloading;

	public bool leverAnimating;

	public bool leverTouched;

	public bool leverAnimatingClose;

	public float leverCalc;

	public bool leverOpen;

	public float leverReturnPosition;

	public float leverTouchPosition;

	public bool isSettingsMenu;

	public bool isSwiping;

	/// <summary>
	/// True for 0.2 scaled seconds after a shot, through triggerHold. It blocks the fire button,
	/// all collider taps and the live-round ejection on slide pull-back, and it sends a shake to
	/// the lever cycle instead of a shot.
	/// </summary>
	public bool isFiring;

	/// <summary>
	/// Held true while a lever, reload or settings coroutine runs. It blocks firing from the
	/// button, the trigger collider and shakes, and it blocks opening settings.
	/// </summary>
	public bool isBusy;

	public bool userSliding;

	public bool triggerSliding;

	public bool cockPosition1;

	public bool cockPosition2;

	public bool busyCockingPart1;

	public bool busyCockingPart2;

	/// <summary>
	/// Whether a round sits in the chamber. A shot needs this flag together with ammo == 1 and
	/// isCocked.
	/// </summary>
	public bool chambered = true;

	public bool unlimitedAmmo;

	public bool regularThumbstick;

	public bool triggerPulledBack;

	public bool lightsOn;

	public bool justShook;

	public bool spentRound;

	public bool movingToOtherSide;

	public bool zooming;

	public bool zoomedIn;

	public bool isSlowMo;

	public bool slideOffsetCalc;

	public bool triggerOffsetCalc;

	public bool isCocked;

	public bool hammerOffsetCalc;

	public Vector3 lastHammerTouch = default(Vector3);

	public bool hammerSoundHasTriggered;

	public bool needsBump;

	public bool topLock;

	public bool loadingDelay;

	public bool blueShellSliding;

	public bool blueShellLoading;

	public bool viewNormal = true;

	/// <summary>
	/// Z offset added to the original camera position, which Update eases toward. ToggleOtherSide
	/// sets 1.72 for the midpoint of the swing, 3.5 for the far side and 0 for home.
	/// </summary>
	public float viewDifferentOffset;

	/// <summary>
	/// Extra Y lift of 0.175, used during the swing between sides and applied only while not zoomed
	/// in.
	/// </summary>
	public float viewHeightJumpOffset;

	public bool stockTouched;

	public float stockTouchOriginal;

	public bool stockExtended = true;

	public bool stockMoving;

	/// <summary>
	/// Rounds available to fire. The firing and reload code treats it as 0 or 1, and UpdateClip
	/// shows textures only for those two values. Start overrides this initial 8 with 1.
	/// </summary>
	public int ammo = 8;

	/// <summary>
	/// Slot index from 1 to 4 into the four ejected-bullet and four spent-case objects. EjectBullet
	/// and EjectSpent share it, so each ejection of either kind takes the next slot.
	/// </summary>
	public int ammoReference = 1;

	public int reloadReference = 1;

	public int projectedAmmo = 8;

	public int zoomDirection;

	public float cockVector;

	public float originalHitPoint;

	public int ejectShellReference = 1;

	public int ejectBulletReference = 1;

	public int blueShellsToLoad;

	public float slideOffset;

	public float slideCalc;

	public float slideReturnPosition;

	public float blueShellOffset;

	public float blueShellCalc;

	public bool blueShellCalculated;

	public float triggerOffset;

	public float triggerCalc;

	public float triggerReturnPosition;

	/// <summary>
	/// 1 at normal speed and 0.25 in slow motion, matching Time.timeScale. Waits multiply by it and
	/// lerp rates divide by it, so real-time pacing stays the same.
	/// </summary>
	public float slowMoFactor;

	public float inputAcceleration;

	/// <summary>
	/// Low-pass filtered acceleration for each axis. FixedUpdate updates it as 10 percent of the
	/// new reading plus 90 percent of the previous value.
	/// </summary>
	public float myAccelerometer1;

	public float myAccelerometer2;

	public float myAccelerometer3;

	/// <summary>
	/// Time of the last accepted shake. Shakes within 0.5 s of it are ignored.
	/// </summary>
	public float lastTime;

	public float topLockOffset;

	public float ammoTextureOffset;

	/// <summary>
	/// Delay between frames of the spinning-shell texture animations. It is 0.008 at normal speed
	/// and 0.016 in slow motion once SlowMo has run, and 0 before that.
	/// </summary>
	public float animationFrameTime;

	public float blueShellReturnPosition1;

	public float blueShellReturnPosition2;

	public float blueShellReturnPosition3;

	public float blueShellReturnPosition4;

	public UnityScript.Lang.Array blueShellStatusArray = new UnityScript.Lang.Array(new object[4]
	{
		1,
		1,
		1,
		1
	});

	public int currentBlueShell;

	public Vector3 originalCameraPosition;

	public Sharps1874CameraControl cameraControlScript;

	public AnimatedTextureUV newMuzzleAnimationScript;

	public float speed = 5f;

	public Vector3 swipeVector = Vector3.zero;

	public float deceleration = 0.8f;

	public Sharps1874Constructor()
	{
	}

	/// <summary>
	/// Looks up the GUI objects by hierarchy path and loads the menu textures from Resources. Start
	/// dereferences several of these fields, so each path must resolve in the scene.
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
	/// Ends the FlurryAndroid session on pause after setting a 120000 ms continuation window, and
	/// starts a session again on resume.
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
	/// Sets the starting gun state, hides the settings overlays and restores the saved thumbstick
	/// direction. It reads mainCamera, cameraControlScript and the GUI objects from Awake, so those
	/// must already be assigned.
	/// </summary>
	public virtual void Start()
	{
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		cockPosition2 = true;
		cockPosition1 = false;
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		// The gun starts with one round and, because isCocked defaults to false, with the hammer
		// down. The first shot therefore needs the hammer pulled back.
		ammo = 1;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// ClampForever holds each gun-body clip on its last frame, so lever, hammer and sight
		// poses persist after their clips end.
		gunBody.animation.wrapMode = WrapMode.ClampForever;
		// The slide's rest X is read after a 0.2 s delay in cacheReturnPosition, not at this
		// point.
		StartCoroutine_Auto(cacheReturnPosition());
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		// GetFloat returns 0 for a key that was never saved, and 0 falls into the else branch. A
		// first run therefore uses the regular direction, and only a saved -1 selects inverted.
		float @float = PlayerPrefs.GetFloat("thumbstickDirection");
		if (@float == -1f)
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
		// Sets the first two spent-case and bullet materials to the first frame of their texture
		// grids. Cases use rows starting at V -0.25 and bullets rows starting at 0, matching the
		// spin coroutines.
		spent1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -0.25f));
		spent2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -0.25f));
		bullet1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0f));
		bullet2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0f));
		// Time.timeScale is global and outlives scene loads, so it is set back to normal here in
		// case slow motion was left on.
		Time.timeScale = 1f;
		slowMoFactor = 1;
		// Parents the flash and smoke emitters to the gun body so they move with its Fire and
		// lever animations.
		newMuzzleFlash.transform.parent = gunBody.transform;
		muzzleSmoke.transform.parent = gunBody.transform;
		chamberSmoke.transform.parent = gunBody.transform;
		chamberPuff.transform.parent = gunBody.transform;
	}

	/// <summary>
	/// Waits 0.2 s, then records the slide's X as the lever return position. The trigger return
	/// position is a fixed value rather than one read from the trigger.
	/// </summary>
	public virtual IEnumerator cacheReturnPosition()
	{
		yield return new WaitForSeconds(0.2f);
		leverReturnPosition = slide.transform.position.x;
		triggerReturnPosition = -0.1351616f;
	}

	/// <summary>
	/// Detects shakes from the accelerometer at the physics rate. A shake fires when nothing is in
	/// progress and a round is chambered; otherwise it cycles the lever. Either path records
	/// lastTime, which starts the 0.5 s cooldown.
	/// </summary>
	public virtual void FixedUpdate()
	{
		// This is an exponential moving average with weight 0.1. From a baseline of 0, a steady
		// reading of 1 gives 0.1, then 0.19, then 0.271, so the baseline trails sudden changes.
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
		// Each axis is measured against its smoothed value; the resulting magnitude is how far
		// the current reading departs from that baseline.
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		float shakeMagnitude = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
		// A departure of 2.2 or more counts as a shake. For example, a raw x of 3 against an x
		// baseline of 0.5 alone gives 2.5 and triggers.
		int overThreshold = ((!(shakeMagnitude < 2.2f)) ? 1 : 0);
		if (overThreshold != 0 && Time.time > lastTime + 0.5f)
		{
			// FireFromButton still requires ammo == 1 and isCocked, so a shake with the hammer
			// down only lets the hammer fall or clicks. It also lights the fire button until the
			// next release.
			if (!isFiring && !isBusy && !justShook && chambered)
			{
				justShook = true;
				StartCoroutine_Auto(ShakeHold());
				FireFromButton();
			}
			else
			{
				// Every shake past the cooldown that cannot fire runs the lever cycle instead.
				// This covers shakes during isFiring, with isBusy set, while justShook is set, or
				// with nothing chambered.
				StartCoroutine_Auto(ShakeLever());
			}
			lastTime = Time.time;
		}
	}

	/// <summary>
	/// Animates a full lever cycle without changing ammo. After 0.1 s it ejects a spent case if the
	/// gun was chambered or just fired. After another 0.4 s it returns the lever and marks the gun
	/// chambered and cocked, so the next shot works only if ammo is still 1.
	/// </summary>
	public virtual IEnumerator ShakeLever()
	{
		gunBody.animation.Play("GunLeverForward");
		yield return new WaitForSeconds(0.1f);
		if (chambered || justFired)
		{
			StartCoroutine_Auto(EjectSpent());
		}
		yield return new WaitForSeconds(0.4f);
		gunBody.animation.Play("GunLeverBack");
		chambered = true;
		isCocked = true;
	}

	/// <summary>
	/// Keeps justShook set for 0.1 s, and FixedUpdate refuses to fire while it is set.
	/// </summary>
	public virtual IEnumerator ShakeHold()
	{
		yield return new WaitForSeconds(0.1f);
		justShook = false;
	}

	/// <summary>
	/// Runs every frame. It eases the camera toward its view offset, handles the slide pull-back
	/// threshold and the hardware keys, then processes press, release and hold of the pointer, in
	/// that order.
	/// </summary>
	public virtual void Update()
	{
		// Out of zoom, the camera eases toward the offset position including the height lift.
		// While zoomed, only Z eases, and X and Y are left as they are.
		if (!zoomedIn)
		{
			if (mainCamera.transform.position != originalCameraPosition + new Vector3(0f, 0f, viewDifferentOffset))
			{
				Transform transform = cameraTransform;
				Vector3 target = originalCameraPosition + new Vector3(0f, viewHeightJumpOffset, viewDifferentOffset);
				Vector3 current = cameraTransform.position;
				// The factor is divided by slowMoFactor because deltaTime shrinks with time scale.
				// A 1/60 s frame gives 25/60 ≈ 0.417 at normal speed; at scale 0.25 deltaTime is
				// 1/240, and 1/240 * 25 / 0.25 gives the same 0.417.
				transform.position = Vector3.Lerp(current, target, Time.deltaTime * 25f / slowMoFactor);
			}
		}
		else if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
		{
			float cameraZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25f / slowMoFactor);
			Vector3 position = cameraTransform.position;
			position.z = cameraZ;
			cameraTransform.position = position;
		}
		// Pull-back threshold. Once slideCalc drops below -0.109 during a drag, the slide snaps to
		// X -0.111, and the pull sound, tutorial hint and live-round ejection run.
		// hammerSoundHasTriggered blocks repeats until release.
		if (userSliding && !(slideCalc >= -0.109f) && !hammerSoundHasTriggered)
		{
			hammerSoundHasTriggered = true;
			Vector3 position = slide.transform.position;
			position.x = -0.111f;
			slide.transform.position = position;
			audio.PlayOneShot(pullBack);
			if (ammo > 0)
			{
				TutorialStep(2);
			}
			else
			{
				TutorialStep(4);
			}
			if (chambered && !isFiring)
			{
				StartCoroutine_Auto(EjectBullet());
			}
		}
		// Escape stores GunSelection3 as the LoadLevel preference and loads the Loading scene. It
		// resets the time scale first so slow motion is not carried over.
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
		// GUI controls are hit-tested in a fixed order. ToggleSettings keeps isBusy set until the
		// next frame, so a press that opens or closes settings does not also trigger the later
		// CheckSettings or fire checks in the same press.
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
				CheckColliders();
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
				// Each release restores the fire button texture and calls SetNavigate(true),
				// undoing the SetNavigate(false) calls made by the Check methods on press.
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				cameraControlScript.SetNavigate(true);
				originalHitPoint = 0f;
				leverTouched = false;
				if (!isSettingsMenu)
				{
					if (userSliding)
					{
						// Release volume grows with pull distance. For example, slideCalc -0.09
						// gives (0.09 - 0.03) / 0.08 = 0.75. Any slideCalc of -0.04 or above gives
						// 0.125 or less and plays nothing.
						float value = (0f - slideCalc - 0.03f) / 0.08f;
						value = Mathf.Clamp(value, 0f, 1f);
						userSliding = false;
						if (value > 0.125f)
						{
							audio.PlayOneShot(letGo, value);
						}
						topLock = false;
						topLockOffset = 0f;
						slideOffsetCalc = false;
						slide.transform.position = new Vector3(slideReturnPosition, slide.transform.position.y, slide.transform.position.z);
						// Only a drag that passed the pull-back threshold changes the chambered
						// state, and it does so from the remaining ammo. Ammo values other than 0
						// and 1 leave chambered unchanged.
						if (hammerSoundHasTriggered)
						{
							if (ammo == 0)
							{
								chambered = false;
								TutorialStep(4);
							}
							if (ammo == 1)
							{
								chambered = true;
								TutorialStep(3);
							}
						}
						hammerSoundHasTriggered = false;
					}
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					stockTouched = false;
					gunBody.animation.wrapMode = WrapMode.ClampForever;
				}
			}
			else
			{
				// The first release after the scene starts only sets firstTouch.
				firstTouch = true;
			}
		}
		// While the pointer is held and the settings panel is closed, the lever drag is tracked
		// every frame.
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

	/// <summary>
	/// Performs the same scene change as the Escape key, from the select-gun control on the
	/// settings panel.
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
	/// Loads the Loading scene with GunSelection as the LoadLevel target, not the GunSelection3
	/// target used by Escape and the select-gun control.
	/// </summary>
	public virtual void Exit()
	{
		PlayerPrefs.SetString("LoadLevel", "GunSelection");
		audio.PlayOneShot(menuSound1);
		Application.LoadLevel("Loading");
	}

	public virtual void CheckZoom()
	{
		// The zooming flag prevents a second Zoom from starting while the field of view is still
		// animating.
		if (GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming)
		{
			StartCoroutine_Auto(Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Toggles between two fields of view in 1-degree steps. Zooming in sets 18.2, 17.2 and so on
	/// down to 10.2 (nine frames), then settles on 9.175. Zooming out sets 9 through 17, then
	/// settles on 18.25. Each step waits 0.016 * slowMoFactor scaled seconds, which is 0.016 real
	/// seconds at either speed, so a zoom lasts about 0.14 s. SetZoom is called only after the
	/// steps end.
	/// </summary>
	public virtual IEnumerator Zoom()
	{
		if (zoomedIn)
		{
			zooming = true;
			zoomedIn = false;
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			for (float fov = 9f; fov < 18f; fov += 1f)
			{
				mainCamera.fieldOfView = fov;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
			cameraControlScript.SetZoom(false);
		}
		else
		{
			zooming = true;
			zoomedIn = true;
			if (isTutorialOn)
			{
				// Zooming in hides the tutorial, and turning the tutorial on zooms out, so each
				// toggle turns the other off.
				ToggleTutorialObjects();
			}
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
			for (float fov = 18.2f; fov > 10f; fov -= 1f)
			{
				mainCamera.fieldOfView = fov;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
			cameraControlScript.SetZoom(true);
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
	/// Toggles quarter-speed time, which slows animations, physics and scaled waits. Audio pitch
	/// drops to 0.75, and the shell-spin frame delay becomes 0.016 scaled seconds. That is 0.064
	/// real seconds against 0.008 at normal speed, so shells spin eight times slower in real time.
	/// The camera control and touch pad receive their own speed settings.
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
			slowMoFactor = 1;
			cameraControlScript.speed = 1;
			animationFrameTime = 0.008f;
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
			animationFrameTime = 0.016f;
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
	/// Turning unlimited ammo on also loads and chambers a round at once. Turning it off leaves the
	/// current ammo as it is.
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
			ammo = 1;
			chambered = true;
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
	/// Flips the thumbstick direction and saves it as 1 or -1 under thumbstickDirection, the key
	/// that Start reads back.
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

	/// <summary>
	/// Only opens the panel. Closing goes through CheckCloseSettings, and the Menu key toggles it
	/// either way.
	/// </summary>
	public virtual void CheckSettings()
	{
		if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
		{
			StartCoroutine_Auto(ToggleSettings());
		}
	}

	/// <summary>
	/// Shows or hides the settings panel and its three option buttons, while switching the
	/// other-side button and the top menu the opposite way. Opening also hides the tutorial. isBusy
	/// stays set across one frame so the remaining checks in the same press are skipped.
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
		// Closes on a tap anywhere outside the settings panel other than the select-gun control,
		// or on the close control itself.
		if ((!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos)) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine_Auto(ToggleSettings());
		}
	}

	public virtual void CheckOtherSide()
	{
		if (otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide)
		{
			StartCoroutine_Auto(ToggleOtherSide());
		}
	}

	/// <summary>
	/// Swings the view to the gun's other side in two stages. First it sets the midpoint offset (Z
	/// 1.72, height 0.175) for Update to ease toward. After 0.25 * slowMoFactor scaled seconds,
	/// which is 0.25 real seconds at either speed, it swaps the visible model, turns the camera 180
	/// degrees in yaw and sets the final Z offset with no height. movingToOtherSide blocks another
	/// swing and lever drags until 0.2 scaled seconds later.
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
			gunBody.renderer.enabled = false;
			gunBack.renderer.enabled = true;
			clipIndicator.transform.localScale = new Vector3(-1.395f, 0f, 1f);
			if (isTutorialOn)
			{
				// Re-running the current step moves the tutorial markers to the new side, because
				// TutorialStep picks positions from viewNormal.
				TutorialStep(tutorialStep);
			}
			Vector3 angles = mainCamera.transform.localEulerAngles;
			angles.y = 180f;
			mainCamera.transform.localEulerAngles = angles;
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
			// The model swap happens at the midpoint, after the wait, while the camera is between
			// sides.
			gunBody.renderer.enabled = true;
			gunBack.renderer.enabled = false;
			clipIndicator.transform.localScale = new Vector3(0f, 0f, 1f);
			if (isTutorialOn)
			{
				TutorialStep(tutorialStep);
			}
			Vector3 angles = mainCamera.transform.localEulerAngles;
			angles.y = 0f;
			mainCamera.transform.localEulerAngles = angles;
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
	/// Turning the tutorial on first leaves slow motion and zoom, then shows the step text and
	/// replays the current step to place its markers. Turning it off hides the text, arrow and
	/// hammer markers at once, but fades the trigger marker out.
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
			if (zoomedIn)
			{
				StartCoroutine_Auto(Zoom());
			}
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			TutorialStep(tutorialStep);
			return;
		}
		isTutorialOn = false;
		tutorialText.guiTexture.enabled = false;
		TutorialArrow.guiTexture.enabled = false;
		TutorialHammer.guiTexture.enabled = false;
		TutorialHammerOS.guiTexture.enabled = false;
		GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
		if (TutorialTrigger.enabled)
		{
			StartCoroutine_Auto(FadeOut(TutorialTrigger));
		}
	}

	/// <summary>
	/// Only steps 3 and 5 animate the arrow; any other step just enables it. Each tick moves the
	/// arrow's X toward arrowDestination by a lerp of Time.deltaTime * 4 / slowMoFactor, about
	/// 0.067 of the remaining distance at 60 frames per second. The loop runs as long as the
	/// tutorial stays on and the step does not change. arrowAnimating or arrow2Animating is true
	/// while a loop runs.
	/// </summary>
	public virtual IEnumerator AnimateArrow()
	{
		TutorialArrow.guiTexture.enabled = true;
		Transform arrowTransform = TutorialArrow.transform;
		if (tutorialStep == 3)
		{
			arrowAnimating = true;
			while (tutorialStep == 3 && isTutorialOn)
			{
				float value = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4f / slowMoFactor);
				Vector3 position = arrowTransform.position;
				position.x = value;
				arrowTransform.position = position;
				yield return new WaitForSeconds(0.016f);
			}
			arrowAnimating = false;
		}
		else if (tutorialStep == 5)
		{
			arrow2Animating = true;
			while (tutorialStep == 5 && isTutorialOn)
			{
				float value = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4f / slowMoFactor);
				Vector3 position = arrowTransform.position;
				position.x = value;
				arrowTransform.position = position;
				yield return new WaitForSeconds(0.016f);
			}
			arrow2Animating = false;
		}
	}

	public virtual void CheckFireButton()
	{
		// isFiring blocks repeated presses for 0.2 scaled seconds after a shot.
		if (GUIFireButton.guiTexture.HitTest(fingerPos) && !isBusy && !isFiring)
		{
			FireFromButton();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Fires only with a chambered round and ammo == 1, and PreFireGun also needs the hammer
	/// cocked. Otherwise a cocked hammer falls with HammerForward and the empty click plays. The
	/// button texture turns active on every call, even when isBusy skips the rest, and Update
	/// restores it on release.
	/// </summary>
	public virtual void FireFromButton()
	{
		if (!isBusy)
		{
			if (chambered && ammo == 1)
			{
				PreFireGun();
				if (unlimitedAmmo && needsBump)
				{
					chambered = false;
				}
				StartCoroutine_Auto(triggerHold());
			}
			else
			{
				if (isCocked)
				{
					gunBody.animation.Play("HammerForward");
					isCocked = false;
				}
				audio.PlayOneShot(emptyClick);
			}
		}
		GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
	}

	/// <summary>
	/// With needsBump set, the button performs Bump and clears the flag. Otherwise it reloads only
	/// while the lever is open, and clicks when the lever is closed.
	/// </summary>
	public virtual void CheckReloadButton()
	{
		if (GUIControlReload.guiTexture.HitTest(fingerPos))
		{
			if (!needsBump)
			{
				cameraControlScript.SetNavigate(false);
				if (leverOpen)
				{
					StartCoroutine_Auto(Reload());
				}
				else
				{
					audio.PlayOneShot(emptyClick);
				}
			}
			else
			{
				needsBump = false;
				Bump();
			}
		}
	}

	/// <summary>
	/// Loads one round into an empty gun. The shell animation plays, and ammo becomes 1 after 0.45
	/// + 0.9 + 0.35 + 0.1 = 1.8 scaled seconds, with isBusy held the whole time. loadingDelay is
	/// set only for the first 0.45 s. projectedAmmo rises at the start; ammo and the tutorial
	/// change only at the end.
	/// </summary>
	public virtual IEnumerator Reload()
	{
		if (ammo == 0)
		{
			reloading = true;
			if (!loadingDelay)
			{
				projectedAmmo++;
				shellLoad1.active = true;
				isBusy = true;
				loadingDelay = true;
				shellLoad1.animation.Play("Load");
				yield return new WaitForSeconds(0.45f);
				loadingDelay = false;
				yield return new WaitForSeconds(0.9f);
				yield return new WaitForSeconds(0.35f);
				audio.PlayOneShot(loadSound);
				yield return new WaitForSeconds(0.1f);
				ammo = 1;
				UpdateClip();
				TutorialStep(5);
				shellLoad1.active = false;
				isBusy = false;
				reloading = false;
			}
		}
	}

	/// <summary>
	/// Counts one more shell to load. After 0.5 scaled seconds it plays the load sound, sets ammo
	/// to 1 and updates the clip indicator.
	/// </summary>
	public virtual IEnumerator LoadBlueShell()
	{
		blueShellLoading = true;
		blueShellsToLoad++;
		yield return new WaitForSeconds(0.4f);
		audio.PlayOneShot(loadSound);
		yield return new WaitForSeconds(0.1f);
		ammo = 1;
		UpdateClip();
		blueShellLoading = false;
		if (ammo == 0)
		{
			if (chambered)
			{
				TutorialStep(2);
			}
			else
			{
				TutorialStep(1);
			}
		}
	}

	/// <summary>
	/// Raycasts from the pointer up to 5 units. Only a collider named LightControl toggles the
	/// lights.
	/// </summary>
	public virtual void CheckLightSwitch()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = default(RaycastHit);
		if (Physics.Raycast(ray, out hit, 5f))
		{
			if (hit.collider.name == "LightControl")
			{
				ToggleLight();
			}
		}
	}

	/// <summary>
	/// Switches the lighting by moving the texture offsets of the gun body to V -0.25 and the
	/// chamber to U 0.125, each onto another region of its texture. Turning the lights off moves
	/// both back to 0,0.
	/// </summary>
	public virtual void ToggleLight()
	{
		if (lightsOn)
		{
			lightsOn = false;
			gunBody.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0f));
			chamber.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0f));
			audio.PlayOneShot(switchSound);
		}
		else
		{
			lightsOn = true;
			gunBody.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -0.25f));
			chamber.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f, 0f));
			audio.PlayOneShot(switchSound);
		}
	}

	/// <summary>
	/// Sets ammo to 1 and shows the one-round indicator directly, without going through UpdateClip.
	/// Rewind before Play restarts the clip from its first frame even while it is playing. The
	/// topLock flag picks which clip variant plays.
	/// </summary>
	public virtual void Bump()
	{
		ammo = 1;
		audio.PlayOneShot(reload3);
		clipIndicator.guiTexture.texture = ammo1;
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
	}

	/// <summary>
	/// Makes one raycast per press, up to 5 units from the pointer, to pick a named control. Sight
	/// colliders toggle their up and down clips, and the trigger collider fires under the same
	/// rules as FireFromButton. The hammer collider cocks an uncocked hammer. The whole check is
	/// skipped during the isFiring window.
	/// </summary>
	public virtual void CheckColliders()
	{
		if (!isFiring)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = default(RaycastHit);
			if (Physics.Raycast(ray, out hit, 5f))
			{
				if (hit.collider.name == "FrontSightControl")
				{
					if (frontSightUp)
					{
						gunBody.animation.Play("FrontSightDown");
						frontSightUp = false;
					}
					else
					{
						gunBody.animation.Play("FrontSightUp");
						frontSightUp = true;
					}
				}
				if (hit.collider.name == "RearSightControl")
				{
					if (rearSightUp)
					{
						gunBody.animation.Play("RearSightDown");
						rearSightUp = false;
					}
					else
					{
						gunBody.animation.Play("RearSightUp");
						rearSightUp = true;
					}
				}
				if (hit.collider.name == "TriggerControl")
				{
					cameraControlScript.SetNavigate(false);
					if (!isBusy)
					{
						if (chambered && ammo == 1)
						{
							PreFireGun();
							if (unlimitedAmmo && needsBump)
							{
								chambered = false;
							}
							StartCoroutine_Auto(triggerHold());
						}
						else
						{
							if (isCocked)
							{
								gunBody.animation.Play("HammerForward");
								isCocked = false;
							}
							audio.PlayOneShot(emptyClick);
						}
					}
				}
				// Cocking selects tutorial step 2 when a round is chambered and step 3 when none
				// is.
				if (hit.collider.name == "HammerControl" && !isCocked)
				{
					isCocked = true;
					audio.PlayOneShot(pullBack);
					gunBody.animation.Play("HammerBack");
					if (chambered)
					{
						TutorialStep(2);
					}
					else
					{
						TutorialStep(3);
					}
				}
			}
		}
	}

	/// <summary>
	/// Opens the breech and empties the chamber. Unfired chambered round with ammo 1: EjectBullet
	/// runs and ammo drops to 0. With limited ammo, FireGun has already set ammo to 0 after a shot,
	/// so only the later check ejects the spent case. Afterwards the gun is unchambered with
	/// justFired cleared, and isBusy is held for 0.1 s.
	/// </summary>
	public virtual IEnumerator OpenLever()
	{
		leverAnimating = true;
		isBusy = true;
		audio.PlayOneShot(leverOpenSound);
		gunBody.animation.Play("LeverForward");
		if (ammo > 0 && !reloading)
		{
			if (chambered && !justFired)
			{
				StartCoroutine_Auto(EjectBullet());
				ammo--;
				projectedAmmo = ammo;
				UpdateClip();
			}
			if (justFired)
			{
				StartCoroutine_Auto(EjectSpent());
				ammo--;
				projectedAmmo = ammo;
				UpdateClip();
			}
		}
		if (ammo == 0 && justFired)
		{
			StartCoroutine_Auto(EjectSpent());
		}
		if (ammo == 1)
		{
			TutorialStep(5);
		}
		else
		{
			TutorialStep(4);
		}
		// These resets take effect immediately, before the 0.1 s wait.
		chambered = false;
		justFired = false;
		leverOpen = true;
		leverClosed = false;
		yield return new WaitForSeconds(0.1f);
		leverAnimating = false;
		leverTouched = false;
		isBusy = false;
	}

	/// <summary>
	/// After timeToWait seconds, closes the breech and marks it chambered regardless of ammo.
	/// FireFromButton still needs ammo == 1, so firing a closed empty gun only clicks. The tutorial
	/// then follows ammo and hammer: loaded and cocked gives step 2, empty gives 3, and loaded and
	/// uncocked gives 1.
	/// </summary>
	public virtual IEnumerator CloseLeverIn(float timeToWait)
	{
		leverAnimatingClose = true;
		isBusy = true;
		yield return new WaitForSeconds(timeToWait);
		audio.PlayOneShot(leverCloseSound);
		leverOpen = false;
		gunBody.animation.Play("LeverBack");
		chambered = true;
		if (ammo == 1 && isCocked)
		{
			TutorialStep(2);
		}
		if (ammo == 0)
		{
			TutorialStep(3);
		}
		if (ammo == 1 && !isCocked)
		{
			TutorialStep(1);
		}
		leverClosed = true;
		yield return new WaitForSeconds(0.1f);
		leverAnimatingClose = false;
		leverTouched = false;
		isBusy = false;
	}

	/// <summary>
	/// A shot needs a cocked hammer; an uncocked hammer only clicks.
	/// </summary>
	public virtual void PreFireGun()
	{
		if (isCocked)
		{
			FireGun();
		}
		else
		{
			audio.PlayOneShot(emptyClick);
		}
	}

	/// <summary>
	/// Plays the shot effects: chamber particles on the side being viewed, barrel particles, the
	/// rewound Fire clip, the flash and the smoke. Then it empties the gun: ammo 0, not chambered,
	/// hammer down and justFired set. With unlimited ammo, UpdateClip immediately puts ammo back to
	/// 1 and chambered to true, so the next shot needs only the hammer cocked again.
	/// </summary>
	public virtual void FireGun()
	{
		if (isTutorialOn && !firstBulletFired)
		{
			firstBulletFired = false;
			StartCoroutine_Auto(FadeOut(TutorialTrigger));
		}
		if (ammo == 0)
		{
			TutorialStep(4);
		}
		if (unlimitedAmmo)
		{
			if (viewNormal)
			{
				chamberParticles.Emit(6);
			}
			else
			{
				chamberParticlesOS.Emit(6);
			}
		}
		else if (viewNormal)
		{
			chamberParticles.Emit(6);
		}
		else
		{
			chamberParticlesOS.Emit(6);
		}
		barrelParticles.Emit(3);
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		Flash();
		StartCoroutine_Auto(MuzzleSmoke());
		// Ammo must be set to 0 before UpdateClip runs, because UpdateClip refills unlimited ammo
		// only when it sees 0.
		chambered = false;
		ammo = 0;
		projectedAmmo = ammo;
		UpdateClip();
		TutorialStep(3);
		justFired = true;
		isCocked = false;
		statusGUI.guiTexture.texture = statusEmptyTexture;
	}

	/// <summary>
	/// Pushes the smoke animator for 0.05 s, then sets the force to zero and emits smoke for 1.5
	/// scaled seconds.
	/// </summary>
	public virtual IEnumerator MuzzleSmoke()
	{
		muzzleSmokeAnimator.force = new Vector3(10f, 0.5f, 0f);
		yield return new WaitForSeconds(0.05f);
		muzzleSmokeAnimator.force = Vector3.zero;
		muzzleSmoke.emit = true;
		yield return new WaitForSeconds(1.5f);
		muzzleSmoke.emit = false;
	}

	/// <summary>
	/// Pushes the chamber puff for one frame, four times harder in slow motion. After a 0.033 s gap
	/// it emits the puff for 0.125 s.
	/// </summary>
	public virtual IEnumerator EmitChamberSmokeAuto()
	{
		if (!isSlowMo)
		{
			chamberPuffAnimator.force = new Vector3(-2.5f, 0.1f, -0.5f);
		}
		else
		{
			chamberPuffAnimator.force = new Vector3(-10f, 0.4f, -2f);
		}
		yield return null;
		chamberPuffAnimator.force = Vector3.zero;
		yield return new WaitForSeconds(0.033f);
		chamberPuff.emit = true;
		yield return new WaitForSeconds(0.125f);
		chamberPuff.emit = false;
	}

	/// <summary>
	/// Only ammo values 0 and 1 change the indicator. With unlimited ammo, an empty gun is refilled
	/// and rechambered here.
	/// </summary>
	public virtual void UpdateClip()
	{
		int ammoCount = ammo;
		if (ammoCount == 0)
		{
			clipIndicator.guiTexture.texture = ammo0;
			if (unlimitedAmmo)
			{
				ammo = 1;
				chambered = true;
			}
		}
		else if (ammoCount == 1)
		{
			clipIndicator.guiTexture.texture = ammo1;
		}
	}

	/// <summary>
	/// Resetting animationIndex to 0 restarts the flash animation from its first frame on each
	/// shot.
	/// </summary>
	public virtual void Flash()
	{
		newMuzzleFlash.active = true;
		newMuzzleAnimationScript.animationIndex = 0;
		audio.PlayOneShot(gunShot);
	}

	/// <summary>
	/// Launches the spent case in the current slot and starts its spin. The shell sound follows
	/// 0.35 scaled seconds later.
	/// </summary>
	public virtual IEnumerator EjectSpent()
	{
		switch (ammoReference)
		{
		case 1:
			spent1.active = true;
			spentParent1.animation.Play("Eject");
			StartCoroutine_Auto(SpentSpin1());
			break;
		case 2:
			spent2.active = true;
			spentParent2.animation.Play("Eject");
			StartCoroutine_Auto(SpentSpin2());
			break;
		case 3:
			spent3.active = true;
			spentParent3.animation.Play("Eject");
			StartCoroutine_Auto(SpentSpin3());
			break;
		case 4:
			spent4.active = true;
			spentParent4.animation.Play("Eject");
			StartCoroutine_Auto(SpentSpin4());
			break;
		}
		// Advances the slot: taking the index modulo 4 and then adding 1 maps 1 to 2, 2 to 3, 3 to
		// 4 and 4 back to 1.
		ammoReference %= 4;
		ammoReference++;
		yield return new WaitForSeconds(0.35f);
		audio.PlayOneShot(shellFull);
	}

	/// <summary>
	/// Steps through an 8 by 4 grid of frames on the case texture after a 0.02 s delay. U moves by
	/// 0.125 per column, and V by -0.0625 per row starting at -0.25, so row 3, column 7 is at
	/// (0.875, -0.4375). The grid plays twice, 64 frames in all, with animationFrameTime between
	/// frames.
	/// </summary>
	public virtual IEnumerator SpentSpin1()
	{
		yield return new WaitForSeconds(0.02f);
		float j = 0f;
		float i;
		while (j < 4f)
		{
			for (i = 0f; i < 8f; i += 1f)
			{
				spent1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.25f + -0.0625f * j));
				yield return new WaitForSeconds(animationFrameTime);
			}
			j += 1f;
		}
		for (j = 0f; j < 4f; j += 1f)
		{
			for (i = 0f; i < 8f; i += 1f)
			{
				spent1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.25f + -0.0625f * j));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	/// <summary>
	/// Same spin as SpentSpin1, applied to the second case slot.
	/// </summary>
	public virtual IEnumerator SpentSpin2()
	{
		yield return new WaitForSeconds(0.02f);
		float j = 0f;
		float i;
		while (j < 4f)
		{
			for (i = 0f; i < 8f; i += 1f)
			{
				spent2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.25f + -0.0625f * j));
				yield return new WaitForSeconds(animationFrameTime);
			}
			j += 1f;
		}
		for (j = 0f; j < 4f; j += 1f)
		{
			for (i = 0f; i < 8f; i += 1f)
			{
				spent2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.25f + -0.0625f * j));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	/// <summary>
	/// Same spin as SpentSpin1, applied to the third case slot.
	/// </summary>
	public virtual IEnumerator SpentSpin3()
	{
		yield return new WaitForSeconds(0.02f);
		float j = 0f;
		float i;
		while (j < 4f)
		{
			for (i = 0f; i < 8f; i += 1f)
			{
				spent3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.25f + -0.0625f * j));
				yield return new WaitForSeconds(animationFrameTime);
			}
			j += 1f;
		}
		for (j = 0f; j < 4f; j += 1f)
		{
			for (i = 0f; i < 8f; i += 1f)
			{
				spent3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.25f + -0.0625f * j));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	/// <summary>
	/// Same spin as SpentSpin1, applied to the fourth case slot.
	/// </summary>
	public virtual IEnumerator SpentSpin4()
	{
		yield return new WaitForSeconds(0.02f);
		float j = 0f;
		float i;
		while (j < 4f)
		{
			for (i = 0f; i < 8f; i += 1f)
			{
				spent4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.25f + -0.0625f * j));
				yield return new WaitForSeconds(animationFrameTime);
			}
			j += 1f;
		}
		for (j = 0f; j < 4f; j += 1f)
		{
			for (i = 0f; i < 8f; i += 1f)
			{
				spent4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.25f + -0.0625f * j));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	/// <summary>
	/// Works like EjectSpent but launches a live round, using the same ammoReference counter so
	/// bullet and case slots advance together. Here the shell sound plays at launch.
	/// </summary>
	public virtual IEnumerator EjectBullet()
	{
		switch (ammoReference)
		{
		case 1:
			bullet1.active = true;
			shellParent1.animation.Play("Eject");
			StartCoroutine_Auto(EjectSpin1());
			break;
		case 2:
			bullet2.active = true;
			shellParent2.animation.Play("Eject");
			StartCoroutine_Auto(EjectSpin2());
			break;
		case 3:
			bullet3.active = true;
			shellParent3.animation.Play("Eject");
			StartCoroutine_Auto(EjectSpin3());
			break;
		case 4:
			bullet4.active = true;
			shellParent4.animation.Play("Eject");
			StartCoroutine_Auto(EjectSpin4());
			break;
		}
		ammoReference %= 4;
		ammoReference++;
		audio.PlayOneShot(shellFull);
		yield return new WaitForSeconds(0.8f);
	}

	/// <summary>
	/// Plays the same twice-repeated 8 by 4 frame sequence as SpentSpin1, but its rows start at V
	/// 0, so row 3 is at V -0.1875.
	/// </summary>
	public virtual IEnumerator EjectSpin1()
	{
		yield return new WaitForSeconds(0.02f);
		float j = 0f;
		float i;
		while (j < 4f)
		{
			for (i = 0f; i < 8f; i += 1f)
			{
				bullet1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
			j += 1f;
		}
		for (j = 0f; j < 4f; j += 1f)
		{
			for (i = 0f; i < 8f; i += 1f)
			{
				bullet1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	/// <summary>
	/// Same spin as EjectSpin1, applied to the second bullet slot.
	/// </summary>
	public virtual IEnumerator EjectSpin2()
	{
		yield return new WaitForSeconds(0.02f);
		float j = 0f;
		float i;
		while (j < 4f)
		{
			for (i = 0f; i < 8f; i += 1f)
			{
				bullet2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
			j += 1f;
		}
		for (j = 0f; j < 4f; j += 1f)
		{
			for (i = 0f; i < 8f; i += 1f)
			{
				bullet2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	/// <summary>
	/// Same spin as EjectSpin1, applied to the third bullet slot.
	/// </summary>
	public virtual IEnumerator EjectSpin3()
	{
		yield return new WaitForSeconds(0.02f);
		float j = 0f;
		float i;
		while (j < 4f)
		{
			for (i = 0f; i < 8f; i += 1f)
			{
				bullet3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
			j += 1f;
		}
		for (j = 0f; j < 4f; j += 1f)
		{
			for (i = 0f; i < 8f; i += 1f)
			{
				bullet3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	/// <summary>
	/// Same spin as EjectSpin1, applied to the fourth bullet slot.
	/// </summary>
	public virtual IEnumerator EjectSpin4()
	{
		yield return new WaitForSeconds(0.02f);
		float j = 0f;
		float i;
		while (j < 4f)
		{
			for (i = 0f; i < 8f; i += 1f)
			{
				bullet4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
			j += 1f;
		}
		for (j = 0f; j < 4f; j += 1f)
		{
			for (i = 0f; i < 8f; i += 1f)
			{
				bullet4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	/// <summary>
	/// Marks the gun as firing for 0.2 scaled seconds, which is 0.8 real seconds in slow motion.
	/// During that time collider taps, the fire button and shake-to-fire are blocked.
	/// </summary>
	public virtual IEnumerator triggerHold()
	{
		isFiring = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
	}

	public virtual void CheckSlide()
	{
	}

	/// <summary>
	/// First half of a two-stage cocking motion. It ejects a chambered round and, if spentRound is
	/// set, the spent case with chamber smoke. After 0.1 s it shows the half status and switches
	/// the cock positions.
	/// </summary>
	public virtual IEnumerator CockPart1()
	{
		gunBody.animation.Play("cockPart1");
		audio.PlayOneShot(pullBack);
		if (chambered)
		{
			StartCoroutine_Auto(EjectBullet());
		}
		if (spentRound)
		{
			StartCoroutine_Auto(EjectSpent());
			StartCoroutine_Auto(EmitChamberSmoke());
		}
		yield return new WaitForSeconds(0.1f);
		statusGUI.guiTexture.texture = statusHalfTexture;
		cockPosition2 = false;
		cockPosition1 = true;
		busyCockingPart1 = false;
		if (ammo > 0)
		{
			TutorialStep(2);
		}
		else
		{
			TutorialStep(4);
		}
	}

	/// <summary>
	/// Second half of cocking. After 0.1 s it chambers a new round by taking one from ammo when any
	/// remain, and otherwise leaves the chamber empty. spentRound is cleared in both cases.
	/// </summary>
	public virtual IEnumerator CockPart2()
	{
		gunBody.animation.Play("cockPart2");
		audio.PlayOneShot(letGo);
		yield return new WaitForSeconds(0.1f);
		spentRound = false;
		cockPosition2 = true;
		cockPosition1 = false;
		busyCockingPart2 = false;
		chamberSmoke.emit = false;
		if (ammo > 0)
		{
			statusGUI.guiTexture.texture = statusFullTexture;
			chambered = true;
			ammo--;
			projectedAmmo = ammo;
			UpdateClip();
			TutorialStep(3);
		}
		else
		{
			chambered = false;
			statusGUI.guiTexture.texture = statusEmptyTexture;
			TutorialStep(4);
		}
	}

	/// <summary>
	/// Emits a burst of 14 puff particles plus a 1 s smoke stream.
	/// </summary>
	public virtual IEnumerator EmitChamberSmoke()
	{
		chamberPuff.Emit(14);
		chamberSmoke.emit = true;
		yield return new WaitForSeconds(1f);
		chamberSmoke.emit = false;
	}

	/// <summary>
	/// Emits a burst of 5 smoke particles plus a 1.5 s stream.
	/// </summary>
	public virtual IEnumerator EmitMuzzleSmoke()
	{
		muzzleSmoke.Emit(5);
		muzzleSmoke.emit = true;
		yield return new WaitForSeconds(1.5f);
		muzzleSmoke.emit = false;
	}

	/// <summary>
	/// Measures lever drags in world X from the point where the finger first hit the LeverControl
	/// collider. leverTouched keeps that anchor until release or the end of a lever coroutine. A
	/// drag of more than 0.05 to the right opens the lever, and more than 0.05 to the left closes
	/// it. For example, a first hit at 0.20 followed by 0.26 gives 0.06 and opens. The animating
	/// flags stop a second open or close while one runs.
	/// </summary>
	public virtual void SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = default(RaycastHit);
		if (Physics.Raycast(ray, out hit, 5f))
		{
			if (hit.collider.name == "LeverControl" && !movingToOtherSide)
			{
				if (!leverTouched)
				{
					leverTouchPosition = hit.point.x;
					leverTouched = true;
				}
				leverCalc = hit.point.x - leverTouchPosition;
				if (leverCalc > 0.05f)
				{
					if (!leverOpen && !leverAnimating && !leverAnimatingClose)
					{
						StartCoroutine_Auto(OpenLever());
					}
				}
				if (leverCalc < -0.05f)
				{
					if (leverOpen && !leverAnimating && !leverAnimatingClose)
					{
						StartCoroutine_Auto(CloseLeverIn(0f));
					}
				}
			}
		}
	}

	/// <summary>
	/// Stores the step and sets the instruction texture even while the tutorial is hidden. Steps 1
	/// and 3 share tutorialStep1, step 2 shows tutorialStep3 and step 5 shows tutorialStep2.
	/// Trigger and arrow markers are placed for the side chosen by viewNormal regardless of
	/// isTutorialOn, but fades run only while it is on. Each fade checks enabled first, so only
	/// hidden markers fade in and only visible ones fade out.
	/// </summary>
	public virtual void TutorialStep(int newStep)
	{
		tutorialStep = newStep;
		switch (tutorialStep)
		{
		case 1:
			tutorialText.guiTexture.texture = tutorialStep1;
			if (isTutorialOn)
			{
				if (viewNormal)
				{
					if (!TutorialHammer.enabled)
					{
						StartCoroutine_Auto(FadeIn(TutorialHammer));
					}
					if (TutorialHammerOS.enabled)
					{
						StartCoroutine_Auto(FadeOut(TutorialHammerOS));
					}
				}
				else
				{
					if (TutorialHammer.enabled)
					{
						StartCoroutine_Auto(FadeOut(TutorialHammer));
					}
					if (!TutorialHammerOS.enabled)
					{
						StartCoroutine_Auto(FadeIn(TutorialHammerOS));
					}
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
		case 2:
			tutorialText.guiTexture.texture = tutorialStep3;
			if (viewNormal)
			{
				// GUITexture positions are fractions of the screen, so the trigger marker sits
				// about a third or two thirds of the way across depending on the side.
				TutorialTrigger.transform.position = new Vector3(0.3252112f, 0.4882981f, 0f);
			}
			else
			{
				TutorialTrigger.transform.position = new Vector3(0.6636041f, 0.4882981f, 0f);
			}
			if (isTutorialOn)
			{
				if (!TutorialTrigger.enabled)
				{
					StartCoroutine_Auto(FadeIn(TutorialTrigger));
				}
				if (TutorialHammer.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialHammer));
				}
				if (TutorialHammerOS.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialHammerOS));
				}
				if (TutorialArrow.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialArrow));
				}
			}
			break;
		case 3:
			tutorialText.guiTexture.texture = tutorialStep1;
			if (viewNormal)
			{
				TutorialArrow.transform.position = new Vector3(0.185f, 0.3498f, 0f);
				Vector3 localScale = TutorialArrow.transform.localScale;
				localScale.x = -0.0979f;
				TutorialArrow.transform.localScale = localScale;
				// The arrow starts here, and AnimateArrow eases its X toward arrowDestination. The
				// sign of the X scale is set separately for each side.
				arrowDestination = 0.393f;
			}
			else
			{
				TutorialArrow.transform.position = new Vector3(0.68f, 0.359f, 0f);
				Vector3 localScale = TutorialArrow.transform.localScale;
				localScale.x = 0.0979f;
				TutorialArrow.transform.localScale = localScale;
				arrowDestination = 0.454f;
			}
			if (isTutorialOn)
			{
				if (!TutorialArrow.enabled)
				{
					StartCoroutine_Auto(FadeIn(TutorialArrow));
				}
				if (TutorialHammer.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialHammer));
				}
				if (TutorialHammerOS.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialHammerOS));
				}
				if (TutorialTrigger.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialTrigger));
				}
				if (!arrowAnimating)
				{
					StartCoroutine_Auto(AnimateArrow());
				}
				if (!arrow2Animating)
				{
					StartCoroutine_Auto(AnimateArrow());
				}
			}
			break;
		case 4:
			tutorialText.guiTexture.texture = tutorialStep4;
			if (isTutorialOn)
			{
				if (TutorialTrigger.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialTrigger));
				}
				if (TutorialHammer.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialHammer));
				}
				if (TutorialArrow.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialArrow));
				}
			}
			break;
		case 5:
			tutorialText.guiTexture.texture = tutorialStep2;
			if (viewNormal)
			{
				TutorialArrow.transform.position = new Vector3(0.345f, 0.3115f, 0f);
				Vector3 localScale = TutorialArrow.transform.localScale;
				localScale.x = 0;
				TutorialArrow.transform.localScale = localScale;
				arrowDestination = 0.1463f;
			}
			else
			{
				TutorialArrow.transform.position = new Vector3(0.547f, 0.3165f, 0f);
				Vector3 localScale = TutorialArrow.transform.localScale;
				localScale.x = -0.2f;
				TutorialArrow.transform.localScale = localScale;
				arrowDestination = 0.7365f;
			}
			if (isTutorialOn)
			{
				if (!TutorialArrow.enabled)
				{
					StartCoroutine_Auto(FadeIn(TutorialArrow));
				}
				if (TutorialHammer.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialHammer));
				}
				if (TutorialHammerOS.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialHammerOS));
				}
				if (TutorialTrigger.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialTrigger));
				}
				if (!arrow2Animating)
				{
					StartCoroutine_Auto(AnimateArrow());
				}
				if (!arrowAnimating)
				{
					StartCoroutine_Auto(AnimateArrow());
				}
			}
			break;
		}
	}

	/// <summary>
	/// Starts from alpha 0, enables the texture, then raises alpha by 0.025 each frame toward 0.5,
	/// which takes about 20 frames. The last step pins the value at exactly 0.5 so float drift in
	/// the loop cannot leave it short.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn)
	{
		Color color = fadeIn.color;
		color.a = 0f;
		fadeIn.color = color;
		fadeIn.guiTexture.enabled = true;
		for (float i = 0f; i < 0.5f; i += 0.025f)
		{
			color = fadeIn.color;
			color.a = i;
			fadeIn.color = color;
			yield return null;
		}
		color = fadeIn.color;
		color.a = 0.5f;
		fadeIn.color = color;
	}

	/// <summary>
	/// Lowers alpha from 0.5 by 0.025 each frame, then disables the texture. Alpha is restored to
	/// 0.5 so the marker shows at normal strength whenever it is next enabled directly.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut)
	{
		Color color;
		for (float i = 0.5f; i > 0f; i -= 0.025f)
		{
			color = fadeOut.color;
			color.a = i;
			fadeOut.color = color;
			yield return null;
		}
		fadeOut.guiTexture.enabled = false;
		color = fadeOut.color;
		color.a = 0.5f;
		fadeOut.color = color;
	}

	/// <summary>
	/// Plays the slow-motion clip variant when slow motion is on. stockMoving stays set for 0.25
	/// scaled seconds.
	/// </summary>
	public virtual IEnumerator CollapseStock()
	{
		stockMoving = true;
		audio.PlayOneShot(stockExtendSound);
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
	/// Mirror of CollapseStock that extends the stock, with the same 0.25 s stockMoving window.
	/// </summary>
	public virtual IEnumerator ExtendStock()
	{
		stockMoving = true;
		audio.PlayOneShot(stockExtendSound);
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
	/// Caches the camera control and muzzle-flash animation components, then hides the flash.
	/// SlowMo, Flash, Zoom and the settings handlers use these references, so this must run before
	/// any of them.
	/// </summary>
	public virtual void Main()
	{
		cameraControlScript = (Sharps1874CameraControl)mainCamera.GetComponent(typeof(Sharps1874CameraControl));
		newMuzzleAnimationScript = (AnimatedTextureUV)newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV));
		newMuzzleFlash.active = false;
	}
}
