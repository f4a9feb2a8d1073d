/*
 * Runs a touch-controlled minigun scene in Unity. Each Update reads the mouse or touch state and
 * sends a press to GUI hit tests and a raycast, which toggle menus, zoom, slow motion, ammo mode
 * and the tutorial. Firing is a chain of coroutines: PrepFireGun starts FireGun, which spins the
 * barrel up and hands off to ConstantFireTimer and CheckAutoFire. These repeat until the trigger
 * is released or ammo runs out, and then WindDown restores the idle gun. Shared flags such as
 * isFiring, isBusy, windingDown, zooming and triggerHeldDown stop overlapping starts, while
 * slowMoFactor rescales waits and camera lerps so real-time durations match in both speed modes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class MinigunConstructor : MonoBehaviour
{
	/// <summary>
	/// Stays false until the first release, and Update ignores presses, holds and the back and menu
	/// keys until then, so the touch that opened the scene triggers nothing.
	/// </summary>
	public bool firstTouch = false;

	/// <summary>
	/// Screen position of the latest press; every GUITexture HitTest check reads it.
	/// </summary>
	private Vector3 fingerPos;

	public GameObject gunBody = null;

	public GameObject barrelSpin = null;

	public GameObject barrelStill = null;

	public GameObject ammoStill = null;

	public GameObject ammoMoving = null;

	public GameObject muzzleFlash = null;

	public GameObject BG = null;

	public GameObject shells = null;

	public GameObject cover = null;

	public GameObject ammoLine = null;

	public GameObject clipFull = null;

	public Camera mainCamera = null;

	public GUITexture otherSideGUI = null;

	public GUITexture topMenuGUI = null;

	public GUITexture GUISettingsButton = null;

	public Texture2D settingsButtonActiveGUI = null;

	public Texture2D settingsButtonInactiveGUI = null;

	public GUITexture GUIFireButton = null;

	public Texture2D fireButtonActiveGUI = null;

	public Texture2D fireButtonInactiveGUI = null;

	public GUITexture GUIZoomButton = null;

	public Texture2D zoomButtonActiveGUI = null;

	public Texture2D zoomButtonInactiveGUI = null;

	public GUITexture GUITutorialButton = null;

	public Texture2D tutorialButtonActiveGUI = null;

	public Texture2D tutorialButtonInactiveGUI = null;

	public GUITexture GUIControlCloseMenu = null;

	public GUITexture GUIControlReload = null;

	public GUITexture GUIControlSelectGun = null;

	public GUITexture settingsMenuGUI = null;

	public GUITexture accessoriesMenuGUI = null;

	public GUITexture slowMoGUI = null;

	public Texture2D slowMo2DTexture = null;

	public Texture2D fastMo2DTexture = null;

	public GUITexture unlimitedAmmoGUI = null;

	public Texture2D unlimitedAmmoTexture = null;

	public Texture2D limitedAmmoTexture = null;

	public GUITexture thumbstickControlGUI = null;

	public Texture2D regularControlTexture = null;

	public Texture2D invertedControlTexture = null;

	public GUITexture silencerAttachedGUI = null;

	public Texture2D silencerAttachedTexture = null;

	public Texture2D silencerDetachedTexture = null;

	public GUITexture knifeAttachedGUI = null;

	public GUITexture tutorialText = null;

	public Texture2D tutorialStep1 = null;

	public Texture2D tutorialStep2 = null;

	public int tutorialStep = 1;

	public bool isTutorialOn = false;

	public Transform cameraTransform = null;

	public GUITexture clipIndicator = null;

	/// <summary>
	/// Press coordinates; CheckTouchPad tests them against a 140 by 80 pixel area at the screen's
	/// lower left.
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

	/// <summary>
	/// Set by a press on the fire button or the trigger collider and cleared on release;
	/// PrepFireGun, FireGun and CheckAutoFire read it to decide whether to start or keep firing.
	/// </summary>
	public bool triggerHeldDown = false;

	/// <summary>
	/// True for one scaled second after a release during firing, during which PrepFireGun refuses
	/// to restart the gun.
	/// </summary>
	public bool autoFireHold = false;

	public bool is3Round = false;

	public bool isSettingsMenu = false;

	public bool isAccessoriesMenu = false;

	public bool isSwiping = false;

	public bool isFiring = false;

	/// <summary>
	/// Held by ToggleSettings for one frame and by a timed Reload for its wait; settings, fire and
	/// reload starts check it.
	/// </summary>
	public bool isBusy = false;

	public bool userSliding = false;

	public bool triggerSliding = false;

	public bool chambered = false;

	public bool unlimitedAmmo = false;

	public bool regularThumbstick = false;

	public bool triggerPulledBack = false;

	public bool silenced = false;

	public bool knifeActive = false;

	public bool flameOn = false;

	public bool ammoNeedsAnimation;

	public bool ammoReloading;

	public bool windingDown;

	public bool zooming;

	public bool zoomedIn;

	public bool zoomedOut = false;

	public bool isSlowMo;

	public bool wheelTopTouched = false;

	public bool wheelBottomTouched = false;

	public bool triggerOffsetCalc = false;

	public bool hammerSoundHasTriggered = false;

	public bool needsBump = false;

	public bool topLock = false;

	/// <summary>
	/// Starts at 660 and, unless unlimitedAmmo is set, drops by 90 on every second CheckAutoFire
	/// tick.
	/// </summary>
	public int ammo = 0;

	public int zoomDirection;

	public int zoomPivot = 0;

	public int triggerTapReference = 0;

	public int currentTapReference = 0;

	public int bulletsFired = 0;

	public int ejectShellReference = 1;

	public int ejectBulletReference = 1;

	public float slideCalc = 0f;

	public float slideReturnPosition = 0f;

	public float triggerOffset;

	public float triggerCalc;

	public float triggerReturnPosition;

	/// <summary>
	/// Is 1 normally and 0.25 in slow motion, matching Time.timeScale. Waits are multiplied by it
	/// because WaitForSeconds uses scaled time, so 0.016 * 0.25 = 0.004 scaled seconds is still
	/// about 0.016 real seconds.
	/// </summary>
	public float slowMoFactor = 1f;

	public float inputAcceleration = 0f;

	/// <summary>
	/// These three hold a low-pass filter of the accelerometer, 10% new reading and 90% old, so a
	/// steady input of 1 from 0 gives 0.1, 0.19, 0.271 and so on.
	/// </summary>
	public float myAccelerometer1 = 0f;

	public float myAccelerometer2 = 0f;

	public float myAccelerometer3 = 0f;

	public float lastTime = 0f;

	public float topLockOffset;

	public float animationFrameTime;

	public int ammoUpdateReference;

	public int pilotAnimationReference;

	public float valveRotationQuotient;

	/// <summary>
	/// Step counter that FixedUpdate multiplies into the ammo belt's texture offset.
	/// </summary>
	public float ammoTextureOffset;

	public bool ammoRunningOut = false;

	public Vector3 originalCameraPosition;

	public float originalWheelTopTouchPosition;

	public float originalWheelBottomTouchPosition;

	public MinigunCameraControl cameraControlScript;

	public float speed = 5f;

	public Vector3 swipeVector = Vector3.zero;

	public float deceleration = 0.8f;

	public bool touchPadBeingUsed;

	public MinigunBarrelLoopScript minigunBarrelLoopScript;

	public AudioClip gunShot;

	public AudioClip loopSound;

	public AudioClip loopEnd;

	public AudioClip emptyClick;

	public AudioClip reload1;

	public AudioClip reload2;

	public AudioClip reload3;

	public AudioClip menuSound1;

	public AudioClip menuSound2;

	public AudioClip reloadSound;

	public AudioSource[] soundMaker;

	/// <summary>
	/// Round-robin index into soundMaker, advanced by Flash.
	/// </summary>
	private int soundEmitter;

	public AudioSource[] shellSoundMaker;

	private int shellSoundEmitter;

	/// <summary>
	/// When paused, it ends the analytics session with a 120000 ms continuation window; when
	/// resumed, it starts a new one.
	/// </summary>
	public virtual void OnApplicationPause(bool paused)
	{
		bool alwaysTrue = true;
		if (paused == alwaysTrue)
		{
			FlurryAndroid.setContinueSessionMillis(120000L);
			FlurryAndroid.onEndSession();
		}
		else
		{
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
		}
	}

	public virtual void Start()
	{
		FlurryAndroid.onPageView();
		FlurryAndroid.logEvent("Launched Gun - Minigun", false);
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		// The loop scripts are added by name, and then the spinning barrel, flash and shells are
		// hidden, so the idle gun shows only barrelStill.
		barrelSpin.AddComponent("MinigunBarrelLoopScript");
		barrelSpin.active = false;
		barrelStill.active = true;
		muzzleFlash.AddComponent("MinigunMuzzleLoopScript");
		muzzleFlash.active = false;
		shells.AddComponent("MinigunShellsLoopScript");
		shells.active = false;
		chambered = true;
		// This is the rest position that Update eases the unzoomed camera back to.
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.texture = fastMo2DTexture;
		ammo = 660;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		gunBody.animation.wrapMode = WrapMode.ClampForever;
		cacheReturnPosition();
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		// GetFloat returns 0 for a missing key, so a first run takes the regular branch; only a
		// stored -1 selects inverted control.
		float @float = PlayerPrefs.GetFloat("thumbstickDirection");
		if (@float == -1f)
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
		slowMoFactor = 1f;
		// Time.timeScale is global and survives level loads, so it is reset together with
		// slowMoFactor.
		Time.timeScale = 1f;
	}

	public virtual void cacheReturnPosition()
	{
	}

	public virtual void FixedUpdate()
	{
		// These three belt animations are independent, and each rewrites the same offset, so if
		// more than one flag is set the last one applied wins.
		if (ammoNeedsAnimation)
		{
			ammoLine.renderer.material.SetTextureOffset("_MainTex", new Vector2(ammoTextureOffset * -0.007f, 0.0625f));
			// The value used is taken before the wrap, so from 0 the steps run 0, 1, 2, 3, 1, 2,
			// 3, giving U offsets of 0 to -0.021.
			ammoTextureOffset %= 3;
			ammoTextureOffset++;
		}
		if (ammoRunningOut)
		{
			// Scrolls four times faster per step and does not wrap, for the 0.5 s that AmmoRunOut
			// keeps this flag set.
			ammoLine.renderer.material.SetTextureOffset("_MainTex", new Vector2(ammoTextureOffset * -0.032f, 0.0625f));
			ammoTextureOffset++;
		}
		if (ammoReloading)
		{
			// Uses V 0 and adds 0.5 to U, the same base that WindDown(0) sets for an empty belt.
			ammoLine.renderer.material.SetTextureOffset("_MainTex", new Vector2(ammoTextureOffset * -0.008f + 0.5f, 0f));
			ammoTextureOffset++;
		}
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
	}

	public virtual void Update()
	{
		if (!zoomedIn)
		{
			// Only a camera right of its rest x drifts back, and not while the touch pad is held.
			// The factor 10 * deltaTime / slowMoFactor stays equal across modes: 0.016 * 10 = 0.16
			// normally, 0.004 * 10 / 0.25 = 0.16 in slow motion.
			if (!(mainCamera.transform.position.x <= originalCameraPosition.x) && !touchPadBeingUsed)
			{
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 10f / slowMoFactor);
			}
		}
		else if (!(cameraTransform.position.x <= 0.25f) && !flameOn)
		{
			// While zoomed, only x is pulled toward 0.25, with y and z kept, unless flameOn is
			// set.
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(0.25f, cameraTransform.position.y, cameraTransform.position.z), Time.deltaTime * 10f / slowMoFactor);
		}
		// KeyCode.Escape is the Android back key. The target scene is stored under LoadLevel
		// before the Loading scene opens, and timeScale is reset first so slow motion does not
		// carry over.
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
			StartCoroutine(ToggleSettings());
		}
		// A press is handled in one of three modes: the normal game, the accessories submenu, or
		// the main settings panel.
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
				CheckTouchPad();
			}
			else if (isAccessoriesMenu)
			{
				// StartCoroutine runs ToggleSettings up to its first yield at once, so a
				// CheckCloseSettings that fires leaves isBusy true, and the CheckSettings after it
				// does not reopen the menu.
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
				triggerTapReference++;
				triggerHeldDown = false;
				bulletsFired = 0;
				// A release while the gun is firing starts the one-second hold, so a quick
				// re-press cannot restart the gun during wind-down.
				if (isFiring)
				{
					StartCoroutine(AutoFireHold());
				}
				wheelTopTouched = false;
				wheelBottomTouched = false;
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				GUIFireButton.texture = fireButtonInactiveGUI;
				touchPadBeingUsed = false;
			}
			else
			{
				// The first release only arms input and is not treated as a control release.
				firstTouch = true;
			}
		}
		if (Input.GetMouseButton(0) && firstTouch)
		{
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
			if (!isSettingsMenu && !(valveRotationQuotient <= -360f))
			{
				SlideTouch();
			}
		}
	}

	public virtual void CheckTouchPad()
	{
		// Marking the touch pad in use stops Update from easing the camera back until the finger
		// lifts.
		if (downX < 140 && downY < 80)
		{
			touchPadBeingUsed = true;
		}
	}

	public virtual void CheckBackToGunSelection()
	{
		// The press position is hit-tested against the select-gun button, and a hit leaves through
		// the same Loading scene path as the back key.
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			Time.timeScale = 1f;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}

	public virtual void CheckZoom()
	{
		// The zooming check refuses a second press while the field-of-view animation is still
		// running.
		if (GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming)
		{
			StartCoroutine(Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}

	public virtual IEnumerator Zoom()
	{
		// Both branches set zooming and the zoom flags before the first yield, so CheckZoom sees
		// the new state immediately.
		if (zoomedIn)
		{
			zooming = true;
			zoomedIn = false;
			cameraControlScript.zoomedIn = false;
			if (!silenced && !knifeActive)
			{
			}
			else
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			}
			GUIZoomButton.texture = zoomButtonInactiveGUI;
			// Zooming out steps the field of view through 9 to 17 at about one step per 16 real
			// ms, then settles at 18.25.
			for (float f = 9f; f < 18f; f += 1f)
			{
				mainCamera.fieldOfView = f;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		}
		else
		{
			// Tutorial and zoom are exclusive: zooming in hides the tutorial, and showing the
			// tutorial zooms out.
			if (isTutorialOn)
			{
				ToggleTutorialObjects();
			}
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.texture = zoomButtonActiveGUI;
			// Zooming in steps through 18.2, 17.2 down to 10.2, which is nine steps, then settles
			// at 9.175.
			for (float f2 = 18.2f; f2 > 10f; f2 -= 1f)
			{
				mainCamera.fieldOfView = f2;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 9.175f;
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
	/// The flags change together so time scale, coroutine factors, touch pad factor, camera speed,
	/// pitch and frame time always describe the same mode.
	/// </summary>
	public virtual void SlowMo()
	{
		if (isSlowMo)
		{
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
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

	public virtual void LimitAmmo()
	{
		// Switching to unlimited refills to 660; switching back keeps the current count.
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
			ammo = 660;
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
	/// The choice is saved under the same key that Start reads, so it persists across launches.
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

	public virtual IEnumerator ReturnCamera()
	{
		// Runs 31 lerp steps with factor 25 * deltaTime, moving the camera most of the way back to
		// its rest position.
		for (int i = 1; i < 32; i++)
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25f);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
	}

	public virtual void CheckSettings()
	{
		// Opens only from a closed, idle state; closing goes through CheckCloseSettings or the
		// menu key.
		if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
		{
			StartCoroutine(ToggleSettings());
		}
	}

	public virtual IEnumerator ToggleSettings()
	{
		// isBusy covers one frame through the final yield, so a second toggle in the same frame is
		// refused.
		isBusy = true;
		if (isSettingsMenu)
		{
			// Closing from the accessories submenu clears both flags and hides only
			// accessoriesMenuGUI.
			if (isAccessoriesMenu)
			{
				audio.PlayOneShot(menuSound1);
				isSettingsMenu = false;
				isAccessoriesMenu = false;
				accessoriesMenuGUI.enabled = false;
			}
			else
			{
				audio.PlayOneShot(menuSound1);
				isSettingsMenu = false;
				GUISettingsButton.texture = settingsButtonInactiveGUI;
				settingsMenuGUI.enabled = false;
				topMenuGUI.enabled = false;
				slowMoGUI.enabled = false;
				otherSideGUI.enabled = true;
				unlimitedAmmoGUI.enabled = false;
				thumbstickControlGUI.enabled = false;
			}
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			GUISettingsButton.texture = settingsButtonActiveGUI;
			settingsMenuGUI.enabled = true;
			topMenuGUI.enabled = true;
			slowMoGUI.enabled = true;
			otherSideGUI.enabled = false;
			unlimitedAmmoGUI.enabled = true;
			thumbstickControlGUI.enabled = true;
			// Opening settings also hides the tutorial so the two do not overlap.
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
		// A press outside the panel closes it, except on the select-gun button, so that press can
		// load the gun selection without toggling the menu.
		if (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos))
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
		// Turning the tutorial on first leaves slow motion and zooms out, then shows the text for
		// the current step.
		if (!isTutorialOn)
		{
			if (isSlowMo)
			{
				SlowMo();
			}
			isTutorialOn = true;
			tutorialText.enabled = true;
			if (zoomedIn)
			{
				StartCoroutine(Zoom());
			}
			GUITutorialButton.texture = tutorialButtonActiveGUI;
			TutorialStep(tutorialStep);
		}
		else
		{
			isTutorialOn = false;
			tutorialText.enabled = false;
			GUITutorialButton.texture = tutorialButtonInactiveGUI;
		}
	}

	public virtual void CheckFireButton()
	{
		if (GUIFireButton.guiTexture.HitTest(fingerPos))
		{
			// The held flag is set even when already firing, so a running CheckAutoFire loop
			// continues while the button is pressed.
			triggerHeldDown = true;
			if (!isBusy && !isFiring)
			{
				FireFromButton();
			}
		}
	}

	public virtual void FireFromButton()
	{
		if (!isBusy && !isFiring)
		{
			// With ammo, flameOn blocks firing. With none, PrepFireGun still runs, so FireGun
			// spins up, finds ammo at 0 and calls WindDown(0).
			if (ammo > 0)
			{
				if (!flameOn)
				{
					StartCoroutine(PrepFireGun());
				}
			}
			else
			{
				StartCoroutine(PrepFireGun());
			}
			GUIFireButton.texture = fireButtonActiveGUI;
		}
	}

	public virtual IEnumerator AutoFireHold()
	{
		autoFireHold = true;
		// WaitForSeconds is scaled, so this lasts about 4 real seconds in slow motion.
		yield return new WaitForSeconds(1);
		autoFireHold = false;
	}

	public virtual IEnumerator ConstantFireTimer()
	{
		// 0.225 scaled seconds at timeScale 0.25 equals the same 0.9 real seconds as normal speed.
		if (!isSlowMo)
		{
			yield return new WaitForSeconds(0.9f);
		}
		else
		{
			yield return new WaitForSeconds(0.225f);
		}
		CheckAutoFire();
	}

	public virtual void CheckAutoFire()
	{
		if (triggerHeldDown)
		{
			if (ammo > 0)
			{
				Flash();
				// Alternates 1, 2, 1, 2, so ammo drops on every second tick. From 660 it goes 570,
				// 480, … 120, 30, and the seventh drop to 30 is the first value at or below 90,
				// which starts AmmoRunOut.
				ammoUpdateReference = ammoUpdateReference % 2 + 1;
				if (ammoUpdateReference == 1)
				{
					if (!unlimitedAmmo)
					{
						ammo -= 90;
					}
					if (ammo <= 90)
					{
						StartCoroutine(AmmoRunOut());
					}
					UpdateClip();
				}
				// Each tick schedules the next, so the loop ends only through a WindDown branch.
				StartCoroutine(ConstantFireTimer());
			}
			else
			{
				StartCoroutine(WindDown(1));
			}
		}
		else
		{
			StartCoroutine(WindDown(1));
		}
	}

	public virtual IEnumerator AmmoRunOut()
	{
		// Stops the normal belt scroll and plays the fast run-out scroll. After 0.5 s it winds
		// down, and a CheckAutoFire tick arriving during that wind-down finds windingDown set and
		// is ignored.
		ammoRunningOut = true;
		ammoNeedsAnimation = false;
		yield return new WaitForSeconds(0.5f);
		ammoRunningOut = false;
		StartCoroutine(WindDown(0));
		ammo = 0;
		TutorialStep(2);
	}

	public virtual IEnumerator WindDown(int ammoLeft)
	{
		// The windingDown guard makes repeated calls during the 1.34 s wind-down do nothing.
		if (!windingDown)
		{
			isFiring = false;
			windingDown = true;
			// With ammo left, the belt texture returns to offset zero; when empty, it uses the 0.5
			// U offset.
			if (ammoLeft > 0)
			{
				ammoLine.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
			}
			else
			{
				ammoLine.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.5f, 0f));
			}
			audio.PlayOneShot(loopEnd);
			muzzleFlash.active = false;
			cover.animation.Play("End");
			ammoNeedsAnimation = false;
			// Scaled by slowMoFactor, this is about 1.34 real seconds in both modes before the
			// still barrel returns.
			yield return new WaitForSeconds(1.341667f * slowMoFactor);
			barrelSpin.active = false;
			barrelStill.active = true;
			shells.active = false;
			windingDown = false;
		}
	}

	public virtual void CheckReloadButton()
	{
		if (!GUIControlReload.guiTexture.HitTest(fingerPos))
		{
			return;
		}
		// When needsBump is set, it swallows one reload press and clears itself.
		if (!needsBump)
		{
			cameraControlScript.SetNavigate(false);
			if (!isBusy)
			{
				StartCoroutine(Reload());
			}
		}
		else
		{
			needsBump = false;
		}
	}

	public virtual IEnumerator Reload()
	{
		// Ammo is emptied and the reload belt animation starts at once.
		ammo = 0;
		ammoTextureOffset = 0;
		UpdateClip();
		ammoReloading = true;
		// The 2.1 s wait and the reload sound happen only when not busy and not firing; otherwise
		// it refills immediately.
		if (!isBusy && !isFiring)
		{
			isBusy = true;
			yield return new WaitForSeconds(2.1f);
			isBusy = false;
			audio.PlayOneShot(reloadSound);
		}
		ammoReloading = false;
		// The refill here is 300, and the tutorial moves back to step 1.
		ammo = 300;
		TutorialStep(1);
	}

	public virtual void CheckColliders()
	{
		// While firing, the trigger collider is ignored, so the held flag comes only from the fire
		// button then.
		if (isFiring)
		{
			return;
		}
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hitInfo = default(RaycastHit);
		// The ray reaches 5 units; a collider named TriggerControl acts like the fire button.
		if (Physics.Raycast(ray, out hitInfo, 5f))
		{
			if (hitInfo.collider.name == "TriggerControl")
			{
				triggerHeldDown = true;
				cameraControlScript.SetNavigate(false);
				if (!isBusy && !isFiring)
				{
					if (ammo > 0)
					{
						if (!flameOn)
						{
							StartCoroutine(PrepFireGun());
						}
					}
					else
					{
						StartCoroutine(PrepFireGun());
					}
				}
			}
		}
	}

	public virtual IEnumerator PrepFireGun()
	{
		// The short delay lets a tap released before it end without firing, because the held flag
		// is checked again afterwards.
		yield return new WaitForSeconds(0.1f * slowMoFactor);
		if (triggerHeldDown && !isFiring && !autoFireHold && !windingDown)
		{
			StartCoroutine(FireGun());
		}
	}

	public virtual IEnumerator FireGun()
	{
		// The shot sound and barrel spin-up start at once, and the 0.605 s wait covers the spin-up
		// before deciding to fire or wind down.
		audio.PlayOneShot(gunShot);
		barrelSpin.active = true;
		barrelStill.active = false;
		isFiring = true;
		yield return new WaitForSeconds(0.605f * slowMoFactor);
		if (ammo > 0)
		{
			if (triggerHeldDown)
			{
				ammoNeedsAnimation = true;
				muzzleFlash.active = true;
				shells.active = true;
				cover.animation.Play("Start");
				Flash();
				StartCoroutine(ConstantFireTimer());
			}
			else
			{
				StartCoroutine(WindDown(1));
			}
		}
		else
		{
			StartCoroutine(WindDown(0));
		}
		// The touch pad GUI flashes on each of the three outcomes.
		cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
	}

	public virtual void PlayLoopSound()
	{
		audio.PlayOneShot(loopSound);
	}

	public virtual void EjectShell()
	{
	}

	public virtual void ShellSpinSlow(GameObject shell)
	{
	}

	public virtual void ShellSpinFast(GameObject shell)
	{
	}

	public virtual void UpdateClip()
	{
	}

	public virtual void Flash()
	{
		// Stop then Play restarts the chosen source. Cycling through the array lets consecutive
		// shots overlap, and with 3 sources the indices run 0, 1, 2, 0.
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

	public virtual IEnumerator TriggerHold()
	{
		// Holds isFiring for one scaled second, which blocks the fire, trigger-collider and reload
		// start checks during that time.
		isFiring = true;
		yield return new WaitForSeconds(1);
		isFiring = false;
	}

	public virtual void CheckSlide()
	{
	}

	public virtual void ToggleFilteredTexture()
	{
	}

	public virtual void SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hitInfo = default(RaycastHit);
		if (Physics.Raycast(ray, out hitInfo, 5f))
		{
		}
	}

	public virtual void TutorialStep(int newStep)
	{
		// The step is stored even for other values, but only 1 and 2 change the texture.
		// AmmoRunOut and Reload call this while the tutorial is hidden, so the right text shows
		// when it next opens.
		tutorialStep = newStep;
		switch (tutorialStep)
		{
		case 1:
			tutorialText.texture = tutorialStep1;
			break;
		case 2:
			tutorialText.texture = tutorialStep2;
			break;
		}
	}

	public virtual IEnumerator FadeIn(GUITexture fadeIn)
	{
		Color color = fadeIn.color;
		color.a = 0f;
		fadeIn.color = color;
		fadeIn.enabled = true;
		// Alpha rises by 0.025 per frame to just under 0.5, about 20 frames, then is set to
		// exactly 0.5 to absorb float drift.
		for (float alpha = 0f; alpha < 0.5f; alpha += 0.025f)
		{
			color = fadeIn.color;
			color.a = alpha;
			fadeIn.color = color;
			yield return null;
		}
		color = fadeIn.color;
		color.a = 0.5f;
		fadeIn.color = color;
	}

	public virtual IEnumerator FadeOut(GUITexture fadeOut)
	{
		Color color;
		for (float alpha = 0.5f; alpha > 0f; alpha -= 0.025f)
		{
			color = fadeOut.color;
			color.a = alpha;
			fadeOut.color = color;
			yield return null;
		}
		// After hiding, alpha is restored to 0.5, so the texture carries its normal alpha for
		// whatever enables it next.
		fadeOut.enabled = false;
		color = fadeOut.color;
		color.a = 0.5f;
		fadeOut.color = color;
	}

	public virtual void Main()
	{
		// cameraControlScript is used by Start and most handlers, so it must be set before they
		// run; `as` gives null if the component is absent.
		cameraControlScript = mainCamera.GetComponent(typeof(MinigunCameraControl)) as MinigunCameraControl;
	}
}
