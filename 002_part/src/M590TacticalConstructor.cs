/*
 * Drives an interactive pump-action shotgun model from touch, shake and on-screen buttons,
 * together with its settings, accessories and tutorial overlays. Update sends each new touch to
 * one of three groups of hit-test handlers, chosen by isSettingsMenu and isAccessoriesMenu, and
 * calls SlideTouch on every frame a touch is held. The firing cycle runs on shared flags: FireGun
 * empties the chamber and marks a spent round, CockPart1 pulls the pump back and ejects a live or
 * spent shell, and CockPart2 pushes it forward and chambers a round from ammo. Many coroutines set
 * guard flags (isBusy, isFiring, zooming, movingToOtherSide, stockMoving, justShook) while they
 * run, and the Check methods test these flags before starting another one. cameraControlScript and
 * newMuzzleAnimationScript are looked up in Main, and most handlers use them.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class M590TacticalConstructor : MonoBehaviour
{
	public GameObject gunBody;

	public GameObject slide;

	public GameObject trigger;

	public GameObject newMuzzleFlash;

	public ParticleEmitter chamberSmoke;

	public ParticleEmitter chamberPuff;

	public ParticleEmitter muzzleSmoke;

	public ParticleAnimator muzzleSmokeAnimator;

	public GameObject pumpHandle1;

	public GameObject pumpHandle2;

	public GameObject pumpHandleOS1;

	public GameObject pumpHandleOS2;

	public GameObject torch;

	public GameObject stock;

	public GameObject slideCover;

	public GameObject torchBeam;

	public GameObject redDotSights;

	public GameObject redDotSightsOtherSide;

	public GameObject ACOGSights;

	public GameObject ACOGSightsOtherSide;

	/// <summary>
	/// Set together with ACOGSightsAttached by ToggleUpperRail, which never leaves both true at
	/// once.
	/// </summary>
	public bool redDotSightsAttached;

	public bool ACOGSightsAttached;

	/// <summary>
	/// Collapse and extend are chosen from this flag, so it has to match the pose left by the last
	/// stock animation.
	/// </summary>
	public bool stockExtended = true;

	public bool stockTouched;

	public bool stockMoving;

	/// <summary>
	/// World x of the first stock hit in the current drag. SlideTouch measures the ±0.025 dead zone
	/// from it.
	/// </summary>
	public float stockTouchOriginal;

	public bool torchBeamActive;

	public bool torchActive = true;

	public GameObject torchControl;

	public GameObject shellParent1;

	public GameObject shellParent2;

	public GameObject shellParent3;

	public GameObject shellParent4;

	public GameObject spentParent1;

	public GameObject spentParent2;

	public GameObject spentParent3;

	public GameObject spentParent4;

	public GameObject gunBack;

	public GUITexture tutorialText;

	public Texture2D tutorialStep1;

	public Texture2D tutorialStep2;

	public Texture2D tutorialStep3;

	public Texture2D tutorialStep4;

	public Texture2D tutorialStep5;

	public GUITexture TutorialArrow;

	public GUITexture TutorialTrigger;

	public int tutorialStep = 1;

	public bool isTutorialOn;

	public bool arrowAnimating;

	public bool arrow2Animating;

	public float arrowDestination;

	public bool firstBulletFired;

	public Camera mainCamera;

	public bool backToSettings;

	/// <summary>
	/// Screen point of the current press. Every GUI hit test runs against it, not against the live
	/// mouse position.
	/// </summary>
	private Vector3 fingerPos;

	/// <summary>
	/// False until the first release, so the very first press-and-release does nothing.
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

	public GUITexture scopeAttachedGUI;

	public Texture2D acogAttachedTexture;

	public Texture2D redDotAttachedTexture;

	public Texture2D nothingAttachedTexture;

	public GUITexture torchAttachedGUI;

	public Texture2D torchAttachedTexture;

	public Texture2D torchDetachedTexture;

	public GUITexture accessoriesAdditionalGUI;

	public GUITexture sightsGUI;

	public Texture2D redDotSightsTexture;

	public Texture2D ACOGSightsTexture;

	public Texture2D nothingTexture;

	public GUITexture statusGUI;

	public Texture2D statusEmptyTexture;

	public Texture2D statusHalfTexture;

	public Texture2D statusFullTexture;

	public Transform cameraTransform;

	public GUITexture clipIndicator;

	public Texture2D ammoBump;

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

	public AudioClip torchOn;

	public AudioClip torchOff;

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

	public bool isSettingsMenu;

	public bool isAccessoriesMenu;

	public bool isSwiping;

	public bool isFiring;

	/// <summary>
	/// Set by reloads and menu toggles. FireFromButton, CheckColliders and CheckSettings do nothing
	/// while it is true.
	/// </summary>
	public bool isBusy;

	public bool userSliding;

	public bool triggerSliding;

	public bool cockPosition1;

	/// <summary>
	/// True when the pump is forward and firing is allowed. cockPosition1 is its counterpart for
	/// the pulled-back pump, and the cocking coroutines swap the two.
	/// </summary>
	public bool cockPosition2 = true;

	public bool busyCockingPart1;

	public bool busyCockingPart2;

	/// <summary>
	/// A live round sits in the chamber. Only CockPart2 sets it, when ammo is above zero.
	/// </summary>
	public bool chambered;

	public bool unlimitedAmmo;

	public bool regularThumbstick;

	public bool triggerPulledBack;

	public bool lightsOn;

	public bool justShook;

	/// <summary>
	/// Set by FireGun, so the next CockPart1 ejects a spent hull and puffs chamber smoke. CockPart2
	/// clears it.
	/// </summary>
	public bool spentRound;

	public bool movingToOtherSide;

	public bool zooming;

	public bool zoomedIn;

	public bool isSlowMo;

	public bool slideOffsetCalc;

	public bool triggerOffsetCalc;

	public bool hammerSoundHasTriggered;

	/// <summary>
	/// When true, the reload control calls Bump instead of loading single shells.
	/// </summary>
	public bool needsBump;

	public bool topLock;

	public bool loadingDelay;

	public bool blueShellSliding;

	public bool blueShellLoading;

	public bool viewNormal = true;

	/// <summary>
	/// Z offset added to originalCameraPosition to get the position Update eases the camera toward.
	/// ToggleOtherSide sets it to 0, 1.72 or 3.5.
	/// </summary>
	public float viewDifferentOffset;

	public float viewHeightJumpOffset;

	/// <summary>
	/// Shells left in the magazine, shown through UpdateClip. Under unlimited ammo UpdateClip can
	/// raise it to 8.
	/// </summary>
	public int ammo = 7;

	/// <summary>
	/// Rotates 1→2→3→4→1 and picks which of the four pooled eject objects to reuse. EjectSpent and
	/// EjectBullet share it.
	/// </summary>
	public int ammoReference = 1;

	/// <summary>
	/// Rotates 1 through 5 and picks which shellLoad object animates the next single-shell reload.
	/// </summary>
	public int reloadReference = 1;

	public float regularReloadWait = 1.2f;

	public float blueShellReloadWait = 0.75f;

	public float endLoadingWait = 0.4f;

	public int zoomDirection;

	public float cockVector;

	/// <summary>
	/// World x where the current slide drag first hit SlideControl. It is reset on release and
	/// captured again on the next hit.
	/// </summary>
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
	/// 1 at normal speed and 0.25 in slow motion, matching Time.timeScale. Dividing by it or
	/// multiplying by it keeps lerps and waits at the same real-time speed.
	/// </summary>
	public float slowMoFactor;

	public float inputAcceleration;

	/// <summary>
	/// Low-pass filtered accelerometer axes (this one and the two after it). FixedUpdate subtracts
	/// them from the raw reading to isolate sudden shakes.
	/// </summary>
	public float myAccelerometer1;

	public float myAccelerometer2;

	public float myAccelerometer3;

	/// <summary>
	/// Time of the last shake that passed the threshold. It enforces a 0.5 s gap between shakes.
	/// </summary>
	public float lastTime;

	public float topLockOffset;

	public float ammoTextureOffset;

	/// <summary>
	/// Delay between flipbook frames in the shell spin coroutines. SlowMo sets it to 0.016 or 0.01.
	/// </summary>
	public float animationFrameTime;

	public float blueShellReturnPosition1;

	public float blueShellReturnPosition2;

	public float blueShellReturnPosition3;

	public float blueShellReturnPosition4;

	public UnityScript.Lang.Array blueShellStatusArray = new UnityScript.Lang.Array(new object[4] { 1, 1, 1, 1 });

	public int currentBlueShell;

	/// <summary>
	/// Camera position captured in Start. Every view offset in Update is measured from it.
	/// </summary>
	public Vector3 originalCameraPosition;

	public M590A1TacticalCameraControl cameraControlScript;

	public AnimatedTextureUV newMuzzleAnimationScript;

	public float speed = 5f;

	public Vector3 swipeVector = Vector3.zero;

	public float deceleration = 0.8f;

	public GameObject bullet1;

	public GameObject bullet2;

	public GameObject bullet3;

	public GameObject bullet4;

	public GameObject spent1;

	public GameObject spent2;

	public GameObject spent3;

	public GameObject spent4;

	public GameObject shellLoad1;

	public GameObject shellLoad2;

	public GameObject shellLoad3;

	public GameObject shellLoad4;

	public GameObject shellLoad5;

	public virtual void Start()
	{
		// Reads the saved thumbstick direction, resets time scale and UI, and reparents effects so
		// they follow the animated gun and torch.
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		cockPosition2 = true;
		cockPosition1 = false;
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.texture = fastMo2DTexture;
		ammo = 7;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// Runs after a 0.2 s delay so that slide's position is read only once the scene has
		// settled.
		StartCoroutine_Auto(cacheReturnPosition());
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		// GetFloat returns 0 for a missing key, so any value other than -1 falls through to the
		// regular direction.
		float savedDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		if (savedDirection == -1f)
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
		// Parenting these effect objects to the torch and gun body makes them follow the Fire,
		// cocking and stock animations played on those transforms.
		torchControl.transform.parent = torch.transform;
		newMuzzleFlash.transform.parent = gunBody.transform;
		torchBeam.transform.parent = torch.transform;
		muzzleSmoke.transform.parent = gunBody.transform;
		chamberSmoke.transform.parent = gunBody.transform;
		chamberPuff.transform.parent = gunBody.transform;
	}

	public virtual IEnumerator cacheReturnPosition()
	{
		yield return new WaitForSeconds(0.2f);
		slideReturnPosition = slide.transform.position.x;
		triggerReturnPosition = -0.1351616f;
	}

	/// <summary>
	/// Detects a phone shake with a high-pass filter. Each axis is smoothed as new = 0.1·raw +
	/// 0.9·old, and the raw reading minus that average measures the sudden change.
	/// </summary>
	public new virtual void FixedUpdate()
	{
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		// Example: a raw reading of (3, 0, 0) with filtered values of (0.5, 0, 0) gives differences
		// of (2.5, 0, 0) and a length of 2.5, which passes the 2.2 threshold.
		float shakeMagnitude = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
		// Skips the frame unless the jolt is at least 2.2 and more than 0.5 s have passed since
		// the last accepted shake.
		if (shakeMagnitude < 2.2f || !(Time.time > lastTime + 0.5f))
		{
			return;
		}
		// The three branches run in order, and each sets justShook, so one shake does at most one
		// thing: pull the pump back, push it forward, or fire. A chambered gun in the forward
		// position skips the first branch and fires instead.
		if (cockPosition2 && !busyCockingPart1 && !justShook && !chambered)
		{
			justShook = true;
			StartCoroutine_Auto(ShakeHold());
			StartCoroutine_Auto(CockPart1());
		}
		if (cockPosition1 && !busyCockingPart2 && !justShook)
		{
			justShook = true;
			StartCoroutine_Auto(ShakeHold());
			StartCoroutine_Auto(CockPart2());
		}
		if (!isFiring && !isBusy && !justShook)
		{
			justShook = true;
			StartCoroutine_Auto(ShakeHold());
			FireFromButton();
		}
		// Set whenever the threshold passes, even if no branch ran, so the 0.5 s gap always
		// applies.
		lastTime = Time.time;
	}

	/// <summary>
	/// Keeps justShook set for 0.1 s so the following FixedUpdate steps cannot start another action
	/// from the same jolt.
	/// </summary>
	public virtual IEnumerator ShakeHold()
	{
		yield return new WaitForSeconds(0.1f);
		justShook = false;
	}

	/// <summary>
	/// Eases the camera toward the view offset, then dispatches touch input.
	/// </summary>
	public new virtual void Update()
	{
		if (!zoomedIn)
		{
			// The test leaves out viewHeightJumpOffset but the target includes it. While that
			// offset is nonzero the lerp keeps running and lifts the camera during a side change.
			if (mainCamera.transform.position != originalCameraPosition + new Vector3(0f, 0f, viewDifferentOffset))
			{
				// Time.deltaTime shrinks with timeScale, and dividing by slowMoFactor restores it.
				// At 60 fps the step is about 0.0167·25 ≈ 0.42 of the gap at normal speed, and
				// about 0.0042·25/0.25 ≈ 0.42 in slow motion.
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25f / slowMoFactor);
			}
		}
		else if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
		{
			float z = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25f / slowMoFactor);
			Vector3 position = cameraTransform.position;
			position.z = z;
			cameraTransform.position = position;
		}
		if (Input.GetMouseButtonDown(0) && firstTouch)
		{
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			// Outside the menus these handlers test gun controls, inside accessories the accessory
			// widgets, and otherwise the settings widgets. A coroutine started here runs up to its
			// first yield at once, so later checks in the same frame see the flags it has already
			// changed.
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
			else if (isAccessoriesMenu)
			{
				CheckTorch();
				CheckUpperRail();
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
				CheckAccessories();
			}
		}
		// On release, clear the drag anchors so the next slide or stock drag measures from a fresh
		// first hit.
		if (Input.GetMouseButtonUp(0))
		{
			if (firstTouch)
			{
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				GUIFireButton.texture = fireButtonInactiveGUI;
				cameraControlScript.SetNavigate(true);
				originalHitPoint = 0f;
				slideOffsetCalc = false;
				stockTouched = false;
			}
			else
			{
				firstTouch = true;
			}
		}
		// SlideTouch runs on every held frame, so drags are tracked continuously, but only outside
		// the menus.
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
	/// Saves the target scene under LoadLevel, then loads the Loading scene. timeScale is reset
	/// first because it is global and would otherwise carry slow motion into the next scene.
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
	/// Same hand-off as CheckBackToGunSelection, with a different target scene name.
	/// </summary>
	public virtual void Exit()
	{
		PlayerPrefs.SetString("LoadLevel", "GunSelection");
		audio.PlayOneShot(menuSound1);
		Application.LoadLevel("Loading");
	}

	/// <summary>
	/// The zooming flag blocks a second zoom until the current field-of-view sweep ends.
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
	/// Sweeps the field of view one degree per step and then snaps to the exact end value. Zooming
	/// out goes 9 to 17 and ends at 18.25, and zooming in goes 18.2 down to 10.2 and ends at 9.175.
	/// Each wait is multiplied by slowMoFactor because WaitForSeconds uses scaled time, so
	/// 0.016·0.25 game seconds is still 0.016 real seconds.
	/// </summary>
	public virtual IEnumerator Zoom()
	{
		if (zoomedIn)
		{
			zooming = true;
			zoomedIn = false;
			GUIZoomButton.texture = zoomButtonInactiveGUI;
			for (float i = 9f; i < 18f; i += 1f)
			{
				mainCamera.fieldOfView = i;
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
			// Zooming in turns the tutorial off, and ToggleTutorialObjects zooms back out when the
			// tutorial is switched on, so the two are never active together.
			if (isTutorialOn)
			{
				ToggleTutorialObjects();
			}
			GUIZoomButton.texture = zoomButtonActiveGUI;
			for (float i2 = 18.2f; i2 > 10f; i2 -= 1f)
			{
				mainCamera.fieldOfView = i2;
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
	/// Switches between normal speed and quarter speed and pushes the factor to the camera
	/// controller, the muzzle-flash animator, the audio pitch and the frame delay of the shell
	/// spin.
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
	/// Turning unlimited ammo on refills the magazine to 7 and redraws the indicator. Turning it
	/// off leaves the current count unchanged.
	/// </summary>
	public virtual void LimitAmmo()
	{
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
			ammo = 7;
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
	/// Flips the camera thumbstick sign and saves it under the same key Start reads, so the choice
	/// survives a restart.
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

	/// <summary>
	/// Outside accessories, the settings button opens the menu only if it is closed and nothing is
	/// busy. Inside accessories, the settings tab sets backToSettings so ToggleSettings goes back
	/// to the settings page rather than closing.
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
	/// Three cases: close everything from accessories, go from accessories back to settings (when
	/// backToSettings is set), or open or close the plain settings page. isBusy stays set until the
	/// next frame, which blocks firing and a second toggle in between.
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
				scopeAttachedGUI.enabled = false;
				torchAttachedGUI.enabled = false;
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
				scopeAttachedGUI.enabled = false;
				torchAttachedGUI.enabled = false;
				GUISettingsButton.texture = settingsButtonActiveGUI;
				settingsMenuGUI.enabled = true;
				accessoriesMenuGUI.enabled = false;
				slowMoGUI.enabled = true;
				unlimitedAmmoGUI.enabled = true;
				thumbstickControlGUI.enabled = true;
				otherSideGUI.enabled = false;
				topMenuGUI.enabled = true;
				backToSettings = false;
				// Opening the settings page turns off a running tutorial so its overlays do not
				// sit over the menu.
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
			scopeAttachedGUI.enabled = false;
			torchAttachedGUI.enabled = false;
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
	/// Closes the menu when a press lands outside the settings panel and not on the gun-selection
	/// control, or on the close control from any page.
	/// </summary>
	public virtual void CheckCloseSettings()
	{
		if ((!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos)) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine_Auto(ToggleSettings());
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
	/// Swaps the settings widgets for the accessory widgets. isSettingsMenu stays true, so Update
	/// routes the next touches to the accessory handlers.
	/// </summary>
	public virtual void ChooseAccessories()
	{
		isAccessoriesMenu = true;
		audio.PlayOneShot(menuSound2);
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		accessoriesMenuGUI.enabled = true;
		scopeAttachedGUI.enabled = true;
		torchAttachedGUI.enabled = true;
	}

	public virtual void CheckUpperRail()
	{
		if (scopeAttachedGUI.guiTexture.HitTest(fingerPos))
		{
			ToggleUpperRail();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Cycles the rail mount red dot → ACOG → none → red dot. Only the sight models for the side in
	/// view (viewNormal) are switched, and ToggleOtherSide swaps them when the view changes.
	/// </summary>
	public virtual void ToggleUpperRail()
	{
		if (redDotSightsAttached)
		{
			audio.PlayOneShot(menuSound2);
			scopeAttachedGUI.texture = acogAttachedTexture;
			ACOGSightsAttached = true;
			redDotSightsAttached = false;
			if (viewNormal)
			{
				redDotSights.renderer.enabled = false;
				ACOGSights.renderer.enabled = true;
			}
			else
			{
				redDotSightsOtherSide.renderer.enabled = false;
				ACOGSightsOtherSide.renderer.enabled = true;
			}
			return;
		}
		if (ACOGSightsAttached)
		{
			audio.PlayOneShot(menuSound1);
			scopeAttachedGUI.texture = nothingAttachedTexture;
			ACOGSightsAttached = false;
			redDotSightsAttached = false;
			if (viewNormal)
			{
				redDotSights.renderer.enabled = false;
				ACOGSights.renderer.enabled = false;
			}
			else
			{
				redDotSightsOtherSide.renderer.enabled = false;
				ACOGSightsOtherSide.renderer.enabled = false;
			}
			return;
		}
		audio.PlayOneShot(menuSound2);
		scopeAttachedGUI.texture = redDotAttachedTexture;
		ACOGSightsAttached = false;
		redDotSightsAttached = true;
		if (viewNormal)
		{
			redDotSights.renderer.enabled = true;
			ACOGSights.renderer.enabled = false;
		}
		else
		{
			redDotSightsOtherSide.renderer.enabled = true;
			ACOGSightsOtherSide.renderer.enabled = false;
		}
	}

	public virtual void CheckTorch()
	{
		if (torchAttachedGUI.guiTexture.HitTest(fingerPos))
		{
			ToggleTorch();
		}
	}

	/// <summary>
	/// Detaching hides the torch and its beam. Reattaching shows only the torch, and the beam stays
	/// off until TorchControl is pressed while torchBeamActive is false.
	/// </summary>
	public virtual void ToggleTorch()
	{
		if (torchActive)
		{
			torchActive = false;
			torch.renderer.enabled = false;
			torchBeam.renderer.enabled = false;
			torchAttachedGUI.texture = torchDetachedTexture;
			audio.PlayOneShot(menuSound1);
		}
		else
		{
			torchActive = true;
			torch.renderer.enabled = true;
			torchAttachedGUI.texture = torchAttachedTexture;
			audio.PlayOneShot(menuSound2);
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
	/// Two-phase view flip. The camera first eases toward a raised midpoint (offset 1.72, height
	/// 0.175). After 0.25 scaled seconds the visible meshes swap and the camera yaw flips by 180°.
	/// Then the target moves to 3.5 for the far side or 0 for the near side. movingToOtherSide
	/// stays set for a further 0.2 s to block another flip.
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
			if (redDotSightsAttached)
			{
				redDotSights.renderer.enabled = false;
				redDotSightsOtherSide.renderer.enabled = true;
			}
			if (ACOGSightsAttached)
			{
				ACOGSights.renderer.enabled = false;
				ACOGSightsOtherSide.renderer.enabled = true;
			}
			pumpHandle1.renderer.enabled = false;
			pumpHandle2.renderer.enabled = false;
			pumpHandleOS1.renderer.enabled = true;
			pumpHandleOS2.renderer.enabled = true;
			clipIndicator.transform.localScale = new Vector3(-1.395f, 0f, 1f);
			// Re-applies the current tutorial step so the arrow and trigger hints move to their
			// mirrored screen positions.
			if (isTutorialOn)
			{
				TutorialStep(tutorialStep);
			}
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 180f;
			mainCamera.transform.localEulerAngles = cameraAngles;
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
			gunBody.renderer.enabled = true;
			gunBack.renderer.enabled = false;
			if (redDotSightsAttached)
			{
				redDotSights.renderer.enabled = true;
				redDotSightsOtherSide.renderer.enabled = false;
			}
			if (ACOGSightsAttached)
			{
				ACOGSights.renderer.enabled = true;
				ACOGSightsOtherSide.renderer.enabled = false;
			}
			pumpHandle1.renderer.enabled = true;
			pumpHandle2.renderer.enabled = true;
			pumpHandleOS1.renderer.enabled = false;
			pumpHandleOS2.renderer.enabled = false;
			clipIndicator.transform.localScale = new Vector3(0f, 0f, 1f);
			if (isTutorialOn)
			{
				TutorialStep(tutorialStep);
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
	/// Switching on leaves slow motion and zoom first, then shows the hints for the stored
	/// tutorialStep. Switching off hides the text and arrow at once but fades the trigger hint.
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
			if (zoomedIn)
			{
				StartCoroutine_Auto(Zoom());
			}
			GUITutorialButton.texture = tutorialButtonActiveGUI;
			TutorialStep(tutorialStep);
		}
		else
		{
			isTutorialOn = false;
			tutorialText.enabled = false;
			TutorialArrow.enabled = false;
			GUITutorialButton.texture = tutorialButtonInactiveGUI;
			if (TutorialTrigger.enabled)
			{
				StartCoroutine_Auto(FadeOut(TutorialTrigger));
			}
		}
	}

	/// <summary>
	/// Slides the arrow's x toward arrowDestination about every 16 ms. The loop ends when the step
	/// changes or the tutorial stops. arrowAnimating and arrow2Animating keep TutorialStep from
	/// starting a second loop for the same step.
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
				Vector3 position = arrowTransform.position;
				position.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4f / slowMoFactor);
				arrowTransform.position = position;
				yield return new WaitForSeconds(0.016f);
			}
			arrowAnimating = false;
		}
		else if (tutorialStep == 2)
		{
			arrow2Animating = true;
			while (tutorialStep == 2 && isTutorialOn)
			{
				Vector3 position = arrowTransform.position;
				position.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4f / slowMoFactor);
				arrowTransform.position = position;
				yield return new WaitForSeconds(0.016f);
			}
			arrow2Animating = false;
		}
	}

	/// <summary>
	/// The button texture lights up on any press, even if firing is blocked. Update restores it on
	/// release.
	/// </summary>
	public virtual void CheckFireButton()
	{
		if (GUIFireButton.guiTexture.HitTest(fingerPos))
		{
			if (!isBusy && !isFiring)
			{
				FireFromButton();
				cameraControlScript.SetNavigate(false);
			}
			GUIFireButton.texture = fireButtonActiveGUI;
		}
	}

	/// <summary>
	/// Fires only with a round chambered and the pump forward. Any other state, including an empty
	/// magazine, just plays the dry click.
	/// </summary>
	public virtual void FireFromButton()
	{
		if (isBusy)
		{
			return;
		}
		if (chambered && cockPosition2)
		{
			FireGun();
			if (ammo == 0)
			{
				chambered = false;
			}
			if (unlimitedAmmo && needsBump)
			{
				chambered = false;
			}
			// isFiring stays set for 0.2 s, which blocks the button, the trigger collider and
			// shake firing in that time.
			StartCoroutine_Auto(triggerHold());
		}
		else
		{
			audio.PlayOneShot(emptyClick);
		}
	}

	/// <summary>
	/// The reload control does two things: it loads one shell, or it does an instant full Bump when
	/// needsBump is set.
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
				Bump();
			}
		}
	}

	/// <summary>
	/// Loads one shell. ammo goes up at once, but the indicator is only redrawn after about 1.35 s
	/// of animation. loadingDelay blocks another press for the first 0.3 s, so later presses
	/// overlap using the next shellLoad object.
	/// </summary>
	public virtual IEnumerator Reload()
	{
		if (ammo < 7 && !loadingDelay)
		{
			ammo++;
			switch (reloadReference)
			{
			case 1:
				// Modulo then increment rotates the index 1→2→3→4→5→1. For example, 5 % 5 = 0,
				// then becomes 1.
				reloadReference %= 5;
				reloadReference++;
				shellLoad1.active = true;
				isBusy = true;
				loadingDelay = true;
				shellLoad1.animation.Play("Load");
				yield return new WaitForSeconds(0.3f);
				loadingDelay = false;
				yield return new WaitForSeconds(0.95f);
				audio.PlayOneShot(loadSound);
				yield return new WaitForSeconds(0.1f);
				UpdateClip();
				shellLoad1.active = false;
				isBusy = false;
				break;
			case 2:
				reloadReference %= 5;
				reloadReference++;
				shellLoad2.active = true;
				isBusy = true;
				loadingDelay = true;
				shellLoad2.animation.Play("Load");
				yield return new WaitForSeconds(0.3f);
				loadingDelay = false;
				yield return new WaitForSeconds(0.95f);
				audio.PlayOneShot(loadSound);
				yield return new WaitForSeconds(0.1f);
				UpdateClip();
				shellLoad2.active = false;
				isBusy = false;
				break;
			case 3:
				reloadReference %= 5;
				reloadReference++;
				shellLoad3.active = true;
				isBusy = true;
				loadingDelay = true;
				shellLoad3.animation.Play("Load");
				yield return new WaitForSeconds(0.3f);
				loadingDelay = false;
				yield return new WaitForSeconds(0.95f);
				audio.PlayOneShot(loadSound);
				yield return new WaitForSeconds(0.1f);
				UpdateClip();
				shellLoad3.active = false;
				isBusy = false;
				break;
			case 4:
				reloadReference %= 5;
				reloadReference++;
				shellLoad4.active = true;
				isBusy = true;
				loadingDelay = true;
				shellLoad4.animation.Play("Load");
				yield return new WaitForSeconds(0.3f);
				loadingDelay = false;
				yield return new WaitForSeconds(0.95f);
				audio.PlayOneShot(loadSound);
				yield return new WaitForSeconds(0.1f);
				UpdateClip();
				shellLoad4.active = false;
				isBusy = false;
				break;
			case 5:
				reloadReference %= 5;
				reloadReference++;
				shellLoad5.active = true;
				isBusy = true;
				loadingDelay = true;
				shellLoad5.animation.Play("Load");
				yield return new WaitForSeconds(0.3f);
				loadingDelay = false;
				yield return new WaitForSeconds(0.95f);
				audio.PlayOneShot(loadSound);
				yield return new WaitForSeconds(0.1f);
				UpdateClip();
				shellLoad5.active = false;
				isBusy = false;
				break;
			}
		}
		// While the magazine is still short, point the tutorial back to the pump step that matches
		// the current pump position.
		if (ammo < 7)
		{
			if (cockPosition1)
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
	/// Fills the magazine to 7 in one go and plays the bump animation for the current topLock
	/// state. Rewind restarts the clip if it is already playing.
	/// </summary>
	public virtual void Bump()
	{
		ammo = 7;
		audio.PlayOneShot(reload3);
		clipIndicator.texture = ammo7;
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
	/// Casts a 5-unit ray from the touch point and reacts to colliders by name. TriggerControl
	/// fires exactly as the on-screen fire button does, and TorchControl toggles the beam, but only
	/// while the torch is attached.
	/// </summary>
	public virtual void CheckColliders()
	{
		if (!isFiring)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hitInfo = default(RaycastHit);
			if (Physics.Raycast(ray, out hitInfo, 5f))
			{
				if (hitInfo.collider.name == "TriggerControl")
				{
					cameraControlScript.SetNavigate(false);
					if (isBusy)
					{
						return;
					}
					if (chambered && cockPosition2)
					{
						FireGun();
						if (ammo == 0)
						{
							chambered = false;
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
					}
				}
				if (!(hitInfo.collider.name == "TorchControl") || !torchActive)
				{
					return;
				}
				if (torchBeamActive)
				{
					torchBeamActive = false;
					torchBeam.renderer.enabled = false;
					audio.PlayOneShot(torchOff);
				}
				else
				{
					torchBeamActive = true;
					torchBeam.renderer.enabled = true;
					audio.PlayOneShot(torchOn);
				}
			}
		}
	}

	/// <summary>
	/// Moves the tutorial on (reload if the magazine is empty, else the next pump step), plays the
	/// shot effects, and leaves the chamber empty with a spent round so the next pull-back ejects a
	/// hull.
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
		else if (cockPosition2)
		{
			TutorialStep(1);
		}
		else
		{
			TutorialStep(2);
		}
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		Flash();
		StartCoroutine_Auto(MuzzleSmoke());
		chambered = false;
		spentRound = true;
		statusGUI.texture = statusEmptyTexture;
	}

	/// <summary>
	/// Applies a brief sideways force and then streams smoke for 1.5 s. Both waits use scaled time,
	/// so the puff lasts longer in slow motion.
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
	/// Maps ammo 0–7 to its indicator texture. Any other value leaves the texture unchanged.
	/// </summary>
	public virtual void UpdateClip()
	{
		int ammoLeft = ammo;
		if (ammoLeft == 0)
		{
			clipIndicator.texture = ammo0;
		}
		else if (ammoLeft == 1)
		{
			clipIndicator.texture = ammo1;
			// With unlimited ammo the count jumps from 1 to 8, so the next CockPart2 takes it to
			// 7. For example, 2 → chamber → 1 (indicator shows 1, ammo set to 8) → chamber → 7
			// (indicator shows 7).
			if (unlimitedAmmo)
			{
				ammo = 8;
			}
		}
		else if (ammoLeft == 2)
		{
			clipIndicator.texture = ammo2;
		}
		else if (ammoLeft == 3)
		{
			clipIndicator.texture = ammo3;
		}
		else if (ammoLeft == 4)
		{
			clipIndicator.texture = ammo4;
		}
		else if (ammoLeft == 5)
		{
			clipIndicator.texture = ammo5;
		}
		else if (ammoLeft == 6)
		{
			clipIndicator.texture = ammo6;
		}
		else if (ammoLeft == 7)
		{
			clipIndicator.texture = ammo7;
		}
	}

	/// <summary>
	/// Resetting animationIndex to 0 restarts the flash flipbook from its first frame on every
	/// shot.
	/// </summary>
	public virtual void Flash()
	{
		newMuzzleFlash.active = true;
		newMuzzleAnimationScript.animationIndex = 0;
		audio.PlayOneShot(gunShot);
	}

	/// <summary>
	/// Reuses one of four spent-hull objects in turn, starts its eject animation and spin, and
	/// plays the shell sound after a delay.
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
		// ammoReference / 10 is integer division, which gives 0 for 1–4, so the wait is 0.25 s.
		float waitTime = 0.25f + ammoReference / 10;
		ammoReference %= 4;
		ammoReference++;
		yield return new WaitForSeconds(waitTime);
		audio.PlayOneShot(shellFull);
	}

	/// <summary>
	/// Flipbook spin for a spent hull. It steps the texture offset through columns 1–7 and rows 0–3
	/// in 1/8 steps, 28 frames a pass, twice, waiting animationFrameTime per frame. The other three
	/// SpentSpin coroutines are identical apart from their target object.
	/// </summary>
	public virtual IEnumerator SpentSpin1()
	{
		yield return new WaitForSeconds(0.02f);
		for (float row = 0f; row < 4f; row += 1f)
		{
			for (float column = 1f; column < 8f; column += 1f)
			{
				spent1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, row * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		for (float row = 0f; row < 4f; row += 1f)
		{
			for (float column = 1f; column < 8f; column += 1f)
			{
				spent1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, row * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	public virtual IEnumerator SpentSpin2()
	{
		yield return new WaitForSeconds(0.02f);
		for (float row = 0f; row < 4f; row += 1f)
		{
			for (float column = 1f; column < 8f; column += 1f)
			{
				spent2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, row * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		for (float row = 0f; row < 4f; row += 1f)
		{
			for (float column = 1f; column < 8f; column += 1f)
			{
				spent2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, row * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	public virtual IEnumerator SpentSpin3()
	{
		yield return new WaitForSeconds(0.02f);
		for (float row = 0f; row < 4f; row += 1f)
		{
			for (float column = 1f; column < 8f; column += 1f)
			{
				spent3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, row * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		for (float row = 0f; row < 4f; row += 1f)
		{
			for (float column = 1f; column < 8f; column += 1f)
			{
				spent3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, row * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	public virtual IEnumerator SpentSpin4()
	{
		yield return new WaitForSeconds(0.02f);
		for (float row = 0f; row < 4f; row += 1f)
		{
			for (float column = 1f; column < 8f; column += 1f)
			{
				spent4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, row * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		for (float row = 0f; row < 4f; row += 1f)
		{
			for (float column = 1f; column < 8f; column += 1f)
			{
				spent4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, row * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	/// <summary>
	/// Same rotation as EjectSpent, but for a live round thrown out of the chamber. Both share
	/// ammoReference, so ejecting either kind advances the same index.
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
		float waitTime = 0.25f + ammoReference / 10;
		ammoReference %= 4;
		ammoReference++;
		yield return new WaitForSeconds(waitTime);
		audio.PlayOneShot(shellFull);
		yield return new WaitForSeconds(0.8f);
	}

	/// <summary>
	/// Flipbook spin for a live round. It runs over columns 0–7 and rows 0–3, starting half a
	/// texture up, 32 frames a pass, twice. The other three EjectSpin coroutines differ only in
	/// their target object.
	/// </summary>
	public virtual IEnumerator EjectSpin1()
	{
		yield return new WaitForSeconds(0.02f);
		for (float row = 0f; row < 4f; row += 1f)
		{
			for (float column = 0f; column < 8f; column += 1f)
			{
				bullet1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, 0.5f + row * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		for (float row = 0f; row < 4f; row += 1f)
		{
			for (float column = 0f; column < 8f; column += 1f)
			{
				bullet1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, 0.5f + row * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	public virtual IEnumerator EjectSpin2()
	{
		yield return new WaitForSeconds(0.02f);
		for (float row = 0f; row < 4f; row += 1f)
		{
			for (float column = 0f; column < 8f; column += 1f)
			{
				bullet2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, 0.5f + row * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		for (float row = 0f; row < 4f; row += 1f)
		{
			for (float column = 0f; column < 8f; column += 1f)
			{
				bullet2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, 0.5f + row * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	public virtual IEnumerator EjectSpin3()
	{
		yield return new WaitForSeconds(0.02f);
		for (float row = 0f; row < 4f; row += 1f)
		{
			for (float column = 0f; column < 8f; column += 1f)
			{
				bullet3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, 0.5f + row * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		for (float row = 0f; row < 4f; row += 1f)
		{
			for (float column = 0f; column < 8f; column += 1f)
			{
				bullet3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, 0.5f + row * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	public virtual IEnumerator EjectSpin4()
	{
		yield return new WaitForSeconds(0.02f);
		for (float row = 0f; row < 4f; row += 1f)
		{
			for (float column = 0f; column < 8f; column += 1f)
			{
				bullet4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, 0.5f + row * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		for (float row = 0f; row < 4f; row += 1f)
		{
			for (float column = 0f; column < 8f; column += 1f)
			{
				bullet4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, 0.5f + row * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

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
	/// Pump pull-back. After 0.1 s it ejects whatever is in the chamber: a live round, a spent hull
	/// with smoke, or both flags' effects if both are set. After another 0.1 s it records the
	/// pulled-back state and releases busyCockingPart1. chambered is left as is here and CockPart2
	/// overwrites it.
	/// </summary>
	public virtual IEnumerator CockPart1()
	{
		gunBody.animation.Play("cockPart1");
		audio.PlayOneShot(pullBack);
		yield return new WaitForSeconds(0.1f);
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
		statusGUI.texture = statusHalfTexture;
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
	/// Pump push-forward. After 0.1 s it clears spentRound and stops chamber smoke. With ammo left,
	/// it chambers a round and takes one from the magazine. With none left, the chamber stays empty
	/// and the tutorial moves to the reload step.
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
			statusGUI.texture = statusFullTexture;
			chambered = true;
			ammo--;
			UpdateClip();
			TutorialStep(3);
		}
		else
		{
			chambered = false;
			statusGUI.texture = statusEmptyTexture;
			TutorialStep(4);
		}
	}

	/// <summary>
	/// A burst of 14 puff particles, then continuous chamber smoke for 1 s unless CockPart2 turns
	/// it off first.
	/// </summary>
	public virtual IEnumerator EmitChamberSmoke()
	{
		chamberPuff.Emit(14);
		chamberSmoke.emit = true;
		yield return new WaitForSeconds(1f);
		chamberSmoke.emit = false;
	}

	/// <summary>
	/// A burst of 5 particles, then continuous muzzle smoke for 1.5 scaled seconds.
	/// </summary>
	public virtual IEnumerator EmitMuzzleSmoke()
	{
		muzzleSmoke.Emit(5);
		muzzleSmoke.emit = true;
		yield return new WaitForSeconds(1.5f);
		muzzleSmoke.emit = false;
	}

	/// <summary>
	/// Runs on every held frame and tracks drags in world x from the first hit. The anchor is not
	/// reset between the two cocking halves, so one continuous back-and-forth drag past the anchor
	/// performs a full pump. When the far-side camera is yawed 180°, the same world direction
	/// appears reversed on screen.
	/// </summary>
	public virtual void SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hitInfo = default(RaycastHit);
		if (!Physics.Raycast(ray, out hitInfo, 5f))
		{
			return;
		}
		if (hitInfo.collider.name == "SlideControl")
		{
			if (!slideOffsetCalc)
			{
				slideOffsetCalc = true;
				originalHitPoint = hitInfo.point.x;
			}
			// Any move left of the anchor with the pump forward starts the pull-back.
			// busyCockingPart1 keeps later frames of the same drag from starting it again.
			if (!(hitInfo.point.x >= originalHitPoint) && cockPosition2 && !busyCockingPart1)
			{
				busyCockingPart1 = true;
				StartCoroutine_Auto(CockPart1());
			}
			if (!(hitInfo.point.x <= originalHitPoint) && cockPosition1 && !busyCockingPart2)
			{
				busyCockingPart2 = true;
				StartCoroutine_Auto(CockPart2());
			}
		}
		if (!(hitInfo.collider.name == "StockControl"))
		{
			return;
		}
		if (!stockTouched)
		{
			stockTouchOriginal = hitInfo.point.x;
			stockTouched = true;
		}
		// A 0.025 dead zone on each side of the anchor. For example, with the anchor at 1.00 a hit
		// at 1.03 collapses the stock and a hit at 0.97 extends it. stockMoving blocks a reversal
		// during the 0.25 s animation.
		if (!(hitInfo.point.x <= stockTouchOriginal + 0.025f) && stockExtended && !stockMoving)
		{
			StartCoroutine_Auto(CollapseStock());
		}
		if (!(hitInfo.point.x >= stockTouchOriginal - 0.025f) && !stockExtended && !stockMoving)
		{
			StartCoroutine_Auto(ExtendStock());
		}
	}

	/// <summary>
	/// Flags the stock as moving for 0.25 s while the animation plays, then records its new pose.
	/// ExtendStock mirrors this.
	/// </summary>
	public virtual IEnumerator CollapseStock()
	{
		stockMoving = true;
		gunBody.animation.Play("StockCollapse");
		yield return new WaitForSeconds(0.25f);
		stockMoving = false;
		stockExtended = false;
	}

	public virtual IEnumerator ExtendStock()
	{
		stockMoving = true;
		gunBody.animation.Play("StockExtend");
		yield return new WaitForSeconds(0.25f);
		stockMoving = false;
		stockExtended = true;
	}

	/// <summary>
	/// Stores the step and sets its hint text even when the tutorial is off, so switching it on
	/// later shows the right step. Steps 1 and 2 place the arrow and its destination for the
	/// current side, step 3 shows the trigger hint and fades the arrow, and step 4 fades both.
	/// Other values only change tutorialStep.
	/// </summary>
	public virtual void TutorialStep(int newStep)
	{
		tutorialStep = newStep;
		switch (tutorialStep)
		{
		case 1:
		{
			tutorialText.texture = tutorialStep1;
			if (viewNormal)
			{
				TutorialArrow.transform.position = new Vector3(0.7291f, 0.4979f, 0f);
				Vector3 localScale = TutorialArrow.transform.localScale;
				localScale.x = 0f;
				TutorialArrow.transform.localScale = localScale;
				arrowDestination = 0.4729f;
			}
			else
			{
				TutorialArrow.transform.position = new Vector3(0.1934f, 0.4979f, 0f);
				Vector3 localScale = TutorialArrow.transform.localScale;
				localScale.x = -0.2f;
				TutorialArrow.transform.localScale = localScale;
				arrowDestination = 0.4355f;
			}
			if (isTutorialOn)
			{
				if (!TutorialArrow.enabled)
				{
					StartCoroutine_Auto(FadeIn(TutorialArrow));
				}
				if (!arrowAnimating)
				{
					StartCoroutine_Auto(AnimateArrow());
				}
			}
			break;
		}
		case 2:
		{
			tutorialText.texture = tutorialStep2;
			if (viewNormal)
			{
				TutorialArrow.transform.position = new Vector3(0.4729f, 0.4979f, 0f);
				Vector3 localScale = TutorialArrow.transform.localScale;
				localScale.x = -0.2f;
				TutorialArrow.transform.localScale = localScale;
				arrowDestination = 0.7291f;
			}
			else
			{
				TutorialArrow.transform.position = new Vector3(0.4355f, 0.4979f, 0f);
				Vector3 localScale = TutorialArrow.transform.localScale;
				localScale.x = 0f;
				TutorialArrow.transform.localScale = localScale;
				arrowDestination = 0.1934f;
			}
			if (isTutorialOn)
			{
				if (!TutorialArrow.enabled)
				{
					StartCoroutine_Auto(FadeIn(TutorialArrow));
				}
				if (!arrow2Animating)
				{
					StartCoroutine_Auto(AnimateArrow());
				}
			}
			break;
		}
		case 3:
			tutorialText.texture = tutorialStep3;
			if (viewNormal)
			{
				TutorialTrigger.transform.position = new Vector3(0.3026f, 0.3329f, 0f);
			}
			else
			{
				TutorialTrigger.transform.position = new Vector3(0.5237f, 0.3329f, 0f);
			}
			if (isTutorialOn)
			{
				if (!TutorialTrigger.enabled)
				{
					StartCoroutine_Auto(FadeIn(TutorialTrigger));
				}
				if (TutorialArrow.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialArrow));
				}
			}
			break;
		case 4:
			tutorialText.texture = tutorialStep4;
			if (isTutorialOn)
			{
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

	/// <summary>
	/// Raises alpha from 0 by 0.025 each frame for about 20 frames, then sets it to exactly 0.5 to
	/// remove float drift.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn)
	{
		Color startColor = fadeIn.color;
		startColor.a = 0f;
		fadeIn.color = startColor;
		fadeIn.enabled = true;
		for (float i = 0f; i < 0.5f; i += 0.025f)
		{
			Color color = fadeIn.color;
			color.a = i;
			fadeIn.color = color;
			yield return null;
		}
		Color endColor = fadeIn.color;
		endColor.a = 0.5f;
		fadeIn.color = endColor;
	}

	/// <summary>
	/// Lowers alpha from 0.5 over about 20 frames, disables the texture, and then sets alpha back
	/// to 0.5 so a later direct enable starts at the usual opacity.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut)
	{
		for (float i = 0.5f; i > 0f; i -= 0.025f)
		{
			Color color = fadeOut.color;
			color.a = i;
			fadeOut.color = color;
			yield return null;
		}
		fadeOut.enabled = false;
		Color endColor = fadeOut.color;
		endColor.a = 0.5f;
		fadeOut.color = endColor;
	}

	/// <summary>
	/// Fetches the camera controller and muzzle-flash animator that Zoom, SlowMo, Flash and the
	/// touch handlers depend on, and hides the flash until Flash shows it again.
	/// </summary>
	public new virtual void Main()
	{
		cameraControlScript = (M590A1TacticalCameraControl)mainCamera.GetComponent(typeof(M590A1TacticalCameraControl));
		newMuzzleAnimationScript = (AnimatedTextureUV)newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV));
		newMuzzleFlash.active = false;
	}
}
