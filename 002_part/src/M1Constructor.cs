/*
 * Simulates an eight-round rifle on a touch screen and routes every touch, key and shake into
 * firing, reloading, bolt handling, zoom, side switching, settings and a four-step tutorial.
 * Update is the hub: it eases the camera, reads mouse-down, mouse-up and held-button events, and
 * drives bolt dragging through SlideTouch. Coroutines do the timed work, such as firing,
 * reloading, ejecting casings, zooming and fading tutorial overlays. They coordinate only through
 * shared fields: isBusy, isFiring and isOpen gate new actions, chambered plus ammo track the
 * rounds, and slowMoFactor rescales every wait and lerp. UpdateClip must follow every change to
 * ammo so that the on-screen counter and the clip model stay in step.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class M1Constructor : MonoBehaviour {

/// <summary>
/// Stays false until the first mouse-up, which only sets it. Until then, presses, drags and the
/// Escape and Menu keys are ignored.
/// </summary>
public bool firstTouch;

/// <summary>
/// Screen position of the most recent press. Every Check method hit-tests its GUI texture against
/// this value.
/// </summary>
private Vector3 fingerPos = new Vector3 ();
public GameObject gunBody;
public GameObject gunFront;
public GameObject gunBack;
public GameObject slide;
public GameObject trigger;
public GameObject knife;
public GameObject innerBarrel;
public GameObject chamber;
public GameObject newMuzzleFlash;
public GameObject clipFull;

public Camera mainCamera;

//GUI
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
public GUITexture silencerAttachedGUI;
public Texture2D silencerAttachedTexture;
public Texture2D silencerDetachedTexture;


public GUITexture knifeAttachedGUI;

public GUITexture tutorialText;
public Texture2D tutorialStep1;
public Texture2D tutorialStep2;
public Texture2D tutorialStep3;
public Texture2D tutorialStep4;
public GUITexture TutorialArrow;
public GUITexture TutorialTrigger;

/// <summary>
/// Current tutorial stage, 1 to 4. AnimateArrow loops only while this stays at the value it started
/// with.
/// </summary>
public int tutorialStep = 1;
public bool isTutorialOn;
public bool arrowAnimating;
public float arrowDestination;

public bool firstBulletFired;

//Clip indicator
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

//Reticle drag
private int downX;
private int downY;
private int upX;
private int upY;
private int mouseX;
private int mouseY;
private float touch1;
private float touch2;
private float touch3;
public Transform cameraTransform;

//SFX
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
public AudioClip clipRelease;

/// <summary>
/// True from a press on the fire button or the trigger collider until the next mouse-up.
/// CheckAutoFire fires only while it is true.
/// </summary>
public bool triggerHeldDown = false;
/// <summary>
/// True for 0.11 s after each release. During that window a new press keeps the old
/// currentTapReference instead of capturing a fresh one.
/// </summary>
public bool autoFireHold = false;

public bool isSettingsMenu;
public bool isAccessoriesMenu;
public bool isSwiping;
public bool isFiring;
public bool isBusy;
public bool userSliding;
public bool triggerSliding;
public bool chambered;
/// <summary>
/// Rounds left in the clip, not counting the chambered one. Start sets 7 with chambered true, which
/// makes 8 shots in total.
/// </summary>
public int ammo = 8;
public bool unlimitedAmmo;
public bool regularThumbstick;
public bool triggerPulledBack = false;
public bool silenced;
public bool knifeActive;
public bool isOpen;
public bool isReloading;
public bool hasClip = true;
public bool letGoSoundHasTriggered = false;
public bool manualCloseBolt = false;
public bool movingToOtherSide = false;
public bool viewNormal = true;
/// <summary>
/// Z offset from originalCameraPosition that Update eases the camera toward: 0 on the normal side
/// and 3.4 on the other side, with 1.72 as a midpoint during the switch.
/// </summary>
public float viewDifferentOffset;
public float viewHeightJumpOffset;
public bool zooming;
public bool zoomedIn;
public bool zoomedOut;
public bool isSlowMo;
public bool slideOffsetCalc;
public bool triggerOffsetCalc;
public bool hammerSoundHasTriggered = false;
public bool needsBump = false;
public int zoomDirection;
public int zoomPivot = 0;
public bool topLock = false;
public float topLockOffset = 0;

/// <summary>
/// Incremented on every mouse-up. ConstantFireTimer compares it with currentTapReference to learn
/// whether the finger was lifted since the press.
/// </summary>
public int triggerTapReference = 0;
public int currentTapReference = 0;
/// <summary>
/// Which of the eight pooled casing or bullet objects is ejected next, cycling 1 to 8.
/// </summary>
public int ejectShellReference = 1;
public int ejectBulletReference = 1;

/// <summary>
/// Hit-point x recorded when a bolt drag starts, so that the slide moves by the finger's
/// displacement rather than jumping to the finger.
/// </summary>
public float slideOffset;
public float slideCalc;
public float slideReturnPosition;
public float triggerOffset;
public float triggerCalc;
public float triggerReturnPosition;
/// <summary>
/// Mirrors Time.timeScale (1 or 0.25). Waits are multiplied by it and lerp rates are divided by it,
/// so animations keep their wall-clock pace in slow motion.
/// </summary>
public float slowMoFactor;
public float inputAcceleration;
public float myAccelerometer1;
public float myAccelerometer2;
public float myAccelerometer3;
public float lastTime;

/// <summary>
/// Delay between casing spin frames. SlowMo sets it to 0.016 s or 0.010 s.
/// </summary>
public float animationFrameTime;

public Vector3 originalCameraPosition;
public M1CameraControl cameraControlScript;
public AnimatedTextureUV newMuzzleAnimationScript;
public float speed = 5.0f;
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
/// Ends the analytics session on pause, keeping a 120 000 ms window in which it can be continued,
/// and starts a session again on resume.
/// </summary>
public void OnApplicationPause(bool paused) {
	if (paused == true) {
		FlurryAndroid.setContinueSessionMillis(120*1000);
		FlurryAndroid.onEndSession();
	} else {
		FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
	}
}

/// <summary>
/// Logs the launch and locks landscape orientation. It then records the camera's resting position
/// that every camera lerp returns to, and resets ammo, slow motion and menu visibility to their
/// defaults.
/// </summary>
public void Start () {
	FlurryAndroid.onPageView();
	FlurryAndroid.logEvent("Launched Gun - M1Garand", false);
	Screen.orientation = ScreenOrientation.LandscapeLeft;
	originalCameraPosition = mainCamera.transform.position;
	
	slowMoGUI.texture = fastMo2DTexture;
	ammo = 7;
	unlimitedAmmo = false;
	userSliding = false;
	triggerSliding = false;
	triggerPulledBack = false;
	gunBody.animation.wrapMode = WrapMode.ClampForever;
	StartCoroutine(cacheReturnPosition());
	cameraTransform = mainCamera.transform;
	
	isSettingsMenu = false;
	settingsMenuGUI.enabled = false;
	slowMoGUI.enabled = false;
	unlimitedAmmoGUI.enabled = false;
	thumbstickControlGUI.enabled = false;
	
	// PlayerPrefs.GetFloat returns 0 for a missing key, so a first launch takes the regular
	// branch. Only a stored -1 selects inverted control.
	var direction = PlayerPrefs.GetFloat("thumbstickDirection");
	if (direction == -1) {
		cameraControlScript.thumbstickDirection = -1;
		thumbstickControlGUI.texture = invertedControlTexture;
		regularThumbstick = false;
	} else {
		cameraControlScript.thumbstickDirection = 1;
		thumbstickControlGUI.texture = regularControlTexture;
		regularThumbstick = true;
	}
	Time.timeScale = 1;
	slowMoFactor = 1;
	chambered = true;
}

/// <summary>
/// Reads the slide's resting x after a 0.2 s delay. Until then slideReturnPosition keeps its
/// serialized value, and SlideTouch and the bolt-release code use it as the closed position.
/// </summary>
public IEnumerator cacheReturnPosition() {
	yield return new WaitForSeconds(0.2f);
	slideReturnPosition = slide.transform.position.x;
}

/// <summary>
/// Detects a shake. Each component of acceleration is low-pass filtered with weight 0.1, and the
/// difference between the raw and filtered values is the sudden change. A change whose magnitude is
/// 2.2 g or more fires a shot, at most once every 0.5 s.
/// </summary>
public void FixedUpdate() {
	// Example: a filtered value of 0 and a raw reading of 3 give a new filter value of 0.3 and a
	// residual of 2.7.
	myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
	myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
	myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
		
	var pAx = Input.acceleration.x - myAccelerometer1;
	var pAy = Input.acceleration.y - myAccelerometer2;
	var pAz = Input.acceleration.z - myAccelerometer3;
	
	var pAmag = Mathf.Sqrt(pAx*pAx + pAy*pAy + pAz*pAz);
	if (pAmag < 2.2f) {
		return;
	}
	
    // lastTime advances even when neither branch acts, for example while busy, so a shake during a
    // reload is swallowed and not queued.
    if (Time.time > lastTime + 0.5f)
    {
        if(needsBump == false && isFiring == false && isBusy == false)
            StartCoroutine(FireFromButton());
    	if(needsBump == true)
    	{
    		needsBump = false;
    		StartCoroutine(Bump());	
    	}
        lastTime = Time.time;
    }
}

/// <summary>
/// Starts a zoom only if no zoom animation is running, and stops camera navigation so that the same
/// tap does not also steer.
/// </summary>
public void CheckZoom() {		
	if (GUIZoomButton.guiTexture.HitTest(fingerPos) && zooming == false) {
		StartCoroutine(Zoom());
		cameraControlScript.SetNavigate(false);
	}
}

/// <summary>
/// Restores normal time first, because Time.timeScale is global and would otherwise carry slow
/// motion into the next scene. It then stores the target scene name under LoadLevel and loads the
/// Loading scene.
/// </summary>
public void CheckBackToGunSelection() {
	if (GUIControlSelectGun.guiTexture.HitTest(fingerPos)) {
	Time.timeScale = 1;
	PlayerPrefs.SetString("LoadLevel", "GunSelection3");
	audio.PlayOneShot(menuSound1);
	Application.LoadLevel("Loading");
	}
}

/// <summary>
/// Toggles zoom by stepping fieldOfView one degree per wait. Zooming out goes 9.175, 10.175 …
/// 15.175 and then snaps to 16.5. Zooming in goes 16 down to 11 and then snaps to 9.175. The
/// zooming flag blocks CheckZoom while a step sequence is running.
/// </summary>
public IEnumerator Zoom() {
	if (zoomedIn == true) {
		zooming = true;
		zoomedIn = false;
		cameraControlScript.zoomedIn = false;
		if(!silenced && !knifeActive)
		cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
		else
		cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
		GUIZoomButton.texture = zoomButtonInactiveGUI;
		for (var i = 9.175f; i < 16; i += 1) {
			mainCamera.fieldOfView = i;
			// WaitForSeconds runs on scaled time, so 0.016 × 0.25 = 0.004 game seconds is still
			// about 0.016 real seconds in slow motion.
			yield return new WaitForSeconds (.016f * slowMoFactor);
		}
		mainCamera.fieldOfView = 16.5f;
		zooming = false;
	} else {
		// The tutorial is closed before zooming in. ToggleTutorialObjects in turn zooms out when
		// the tutorial opens, so the two never show together.
		if (isTutorialOn == true)
			ToggleTutorialObjects();
		
		zooming = true;
		zoomedIn = true;
		cameraControlScript.zoomedIn = true;
		cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
		GUIZoomButton.texture = zoomButtonActiveGUI;
		mainCamera.fieldOfView = 9.175f;
		for (var i = 16f; i > 10; i -= 1) {
			mainCamera.fieldOfView = i;
				// Slides the camera sideways by -0.047945 while zooming in. Update then holds only
				// z while zoomedIn is true, so this x offset persists until zoom out.
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.047945f, 0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
			yield return new WaitForSeconds (.016f * slowMoFactor);
		}
		mainCamera.fieldOfView = 9.175f;
		zooming = false;
	}
}

public void CheckSlowMo() {
	if(slowMoGUI.guiTexture.HitTest(fingerPos))
	{
		SlowMo();
		cameraControlScript.SetNavigate(false);
	}
}

/// <summary>
/// Switches between normal speed (timeScale 1, pitch 1, frame 0.016 s) and quarter speed (timeScale
/// 0.25, pitch 0.75, frame 0.010 s). It also pushes the factor into the touch pad, the muzzle
/// animation and the camera control so that they stay consistent.
/// </summary>
public void SlowMo() {
	if (isSlowMo == true) {
		audio.PlayOneShot(menuSound1);
		isSlowMo = false;
		newMuzzleAnimationScript.isSlowMo = false;
		cameraControlScript.moveTouchPad.slowMoFactor = 1;
		slowMoGUI.texture = fastMo2DTexture;
		audio.pitch = 1;
		Time.timeScale = 1;
		slowMoFactor = 1;
		cameraControlScript.speed = 1;
		animationFrameTime = 0.016f;
	} else {
		audio.PlayOneShot(menuSound2);
		isSlowMo = true;
		newMuzzleAnimationScript.isSlowMo = true;
		cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
		slowMoGUI.texture = slowMo2DTexture;
		Time.timeScale = 0.25f;
		slowMoFactor = 0.25f;
		audio.pitch = 0.75f;
		cameraControlScript.speed = 2;
		animationFrameTime = 0.010f;
	}
}

public void CheckLimitedAmmo() {
	if(unlimitedAmmoGUI.guiTexture.HitTest(fingerPos))
	{
		LimitAmmo();
		cameraControlScript.SetNavigate(false);
	}
}

/// <summary>
/// Turning unlimited ammo on refills to 8 at once. From then on UpdateClip rewrites 1 as 9, so the
/// count never falls below 1.
/// </summary>
public void LimitAmmo() {
	if (unlimitedAmmo == true) {
		audio.PlayOneShot(menuSound1);
		unlimitedAmmo = false;
		unlimitedAmmoGUI.texture = limitedAmmoTexture;
	} else {
		audio.PlayOneShot(menuSound2);
		unlimitedAmmo = true;
		unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
		ammo = 8;
		UpdateClip();
	}
}

public void CheckThumbstick() {
	if(thumbstickControlGUI.guiTexture.HitTest(fingerPos))
	{
		SetThumbstick();
		cameraControlScript.SetNavigate(false);
	}
}

/// <summary>
/// Flips the thumbstick direction and saves it under thumbstickDirection, where Start reads it on
/// the next launch.
/// </summary>
public void SetThumbstick() {
	if (regularThumbstick == true) {
		audio.PlayOneShot(menuSound1);
		regularThumbstick = false;
		PlayerPrefs.SetFloat("thumbstickDirection", -1);
		cameraControlScript.thumbstickDirection = -1;
		thumbstickControlGUI.texture = invertedControlTexture;
	} else {
		audio.PlayOneShot(menuSound2);
		regularThumbstick = true;
		PlayerPrefs.SetFloat("thumbstickDirection", 1);
		cameraControlScript.thumbstickDirection = 1;
		thumbstickControlGUI.texture = regularControlTexture;
	}
}

/// <summary>
/// Eases the camera back to its resting position over 31 steps, each moving a deltaTime×25 fraction
/// of the remaining distance.
/// </summary>
public IEnumerator ReturnCamera() {
	for (var i = 1; i < 32; i++) {
		cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
		yield return new WaitForSeconds (.016f * slowMoFactor);
	}
}

public void CheckOtherSide()
{
	// Check other side button
	if (otherSideGUI.guiTexture.HitTest(fingerPos) && movingToOtherSide == false) {
		StartCoroutine(ToggleOtherSide());
	}
}

/// <summary>
/// Switches viewing side in two stages. It first sets an intermediate offset (1.72, lifted 0.175)
/// for Update to ease toward. After 0.25 s of real time it swaps the front and back models, mirrors
/// the tutorial trigger and clip indicator, turns the camera 180° and sets the final offset.
/// </summary>
public IEnumerator ToggleOtherSide() {
	movingToOtherSide = true;
	if (viewNormal == true) {
		viewNormal = false;
		viewDifferentOffset = 1.72f;
		viewHeightJumpOffset = 0.175f;
		// The wait is scaled by slowMoFactor so that it lasts 0.25 real seconds in either speed
		// mode.
		yield return new WaitForSeconds(0.25f * slowMoFactor);
		gunFront.active = false;
		gunBack.active = true;
		TutorialTrigger.transform.position = new Vector3(0.657591f, 0.512f, -1.0f);
		clipIndicator.transform.localScale = new Vector3(-0.1527f, 0.20833f, 1);
		var rotation = mainCamera.transform.localEulerAngles;
		rotation.y = 180;
		mainCamera.transform.localEulerAngles = rotation;
		// Re-running the current step repositions the arrow and trigger for the new side without
		// advancing the tutorial.
		if(isTutorialOn == true)
			TutorialStep(tutorialStep);
		viewDifferentOffset = 3.4f;
		viewHeightJumpOffset = 0;
	} else {
		viewNormal = true;
		viewDifferentOffset = 1.72f;
		viewHeightJumpOffset = 0.175f;
		yield return new WaitForSeconds(0.25f * slowMoFactor);
		gunFront.active = true;
		gunBack.active = false;
		TutorialTrigger.transform.position = new Vector3(0.3469f, 0.512f, -1.0f);
		clipIndicator.transform.localScale = new Vector3(0.1527f, 0.20833f, 1);
		var rotation = mainCamera.transform.localEulerAngles;
		rotation.y = 0;
		mainCamera.transform.localEulerAngles = rotation;
		if(isTutorialOn == true)
			TutorialStep(tutorialStep);
		viewDifferentOffset = 0;
		viewHeightJumpOffset = 0;
	}
	// Cleared only at the end, so CheckOtherSide and SlideTouch ignore input for the whole
	// transition.
	movingToOtherSide = false;
}

public void CheckSettings() {
	// Check the settings, but only if we're not already in settings
	if (GUISettingsButton.guiTexture.HitTest(fingerPos) && isSettingsMenu == false && isBusy == false) {
		StartCoroutine(ToggleSettings());
	}
}

/// <summary>
/// Opens or closes the settings overlay. With the accessories menu open it closes only that state.
/// isBusy stays true for one frame, so the press that opened the menu cannot also fire, reload or
/// toggle again.
/// </summary>
public IEnumerator ToggleSettings() {
	isBusy = true;
	if (isSettingsMenu == true) {
		if (isAccessoriesMenu == true) {
			audio.PlayOneShot(menuSound1);
			isSettingsMenu = false;
			isAccessoriesMenu = false;
			accessoriesMenuGUI.enabled = false;
		} else {
			// go back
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
	} else {
		// go to settings
		audio.PlayOneShot(menuSound2);
		isSettingsMenu = true;
		GUISettingsButton.texture = settingsButtonActiveGUI;
		settingsMenuGUI.enabled = true;
		topMenuGUI.enabled = true;
		slowMoGUI.enabled = true;
		otherSideGUI.enabled = false;
		unlimitedAmmoGUI.enabled = true;
		thumbstickControlGUI.enabled = true;
		if (isTutorialOn == true)
			ToggleTutorialObjects();
	}
	yield return null;
	isBusy = false;
}

/// <summary>
/// A tap anywhere outside the settings panel closes it, except a tap on the select-gun button,
/// which CheckBackToGunSelection handles.
/// </summary>
public void CheckCloseSettings() {
	if(!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu == true && !GUIControlSelectGun.guiTexture.HitTest(fingerPos)) {
		StartCoroutine(ToggleSettings());
	}
}

public void CheckTutorial() {
	if (GUITutorialButton.guiTexture.HitTest(fingerPos)) {
		ToggleTutorialObjects();
	}
}

/// <summary>
/// Opening the tutorial forces normal speed and zooms out, then shows the current step. Closing it
/// hides the text and arrow and fades the trigger hint if it is visible.
/// </summary>
public void ToggleTutorialObjects() {
	if (isTutorialOn == false) {
		if (isSlowMo == true) {
			SlowMo();
		}
		isTutorialOn = true;
		tutorialText.enabled = true;
		if (zoomedIn == true)
			StartCoroutine(Zoom());
		GUITutorialButton.texture = tutorialButtonActiveGUI;
		TutorialStep(tutorialStep);
	} else {
		isTutorialOn = false;
		tutorialText.enabled = false;
		TutorialArrow.enabled = false;
		GUITutorialButton.texture = tutorialButtonInactiveGUI;
		if (TutorialTrigger.enabled == true)
			StartCoroutine(FadeOut(TutorialTrigger));
	}
}

/// <summary>
/// Moves the arrow each frame a deltaTime×4 fraction of the way toward arrowDestination. It stops
/// as soon as the step changes or the tutorial closes.
/// </summary>
public IEnumerator AnimateArrow() {
	TutorialArrow.enabled = true;
	Transform arrowTransform = null;
	arrowTransform = TutorialArrow.transform;
	if (tutorialStep == 2) {
		while(tutorialStep == 2 && isTutorialOn == true) {
			var arrowPosition = arrowTransform.position;
			arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
			arrowTransform.position = arrowPosition;
			yield return new WaitForSeconds(0.016f);
		}
	}
	if (tutorialStep == 3) {
		while(tutorialStep == 3 && isTutorialOn == true) {
			var arrowPosition = arrowTransform.position;
			arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
			arrowTransform.position = arrowPosition;
			yield return new WaitForSeconds(0.016f);
		}
	}
}

/// <summary>
/// Captures the tap reference for ConstantFireTimer unless this press comes within 0.11 s of the
/// last release. It then fires only if no reload or shot cycle is in progress.
/// </summary>
public void CheckFireButton() {
	if(GUIFireButton.guiTexture.HitTest(fingerPos))
	{
		if(autoFireHold == false)
			currentTapReference = triggerTapReference;
		triggerHeldDown = true;		
		if(isBusy == false && isFiring == false) {
			StartCoroutine(FireFromButton());
		}
	}
}

public IEnumerator AutoFireHold() {
	autoFireHold = true;
	yield return new WaitForSeconds(0.11f);
	autoFireHold = false;
}

/// <summary>
/// Fires one round. When ammo is already 0, this is the last round: FireGun locks the bolt open,
/// and after 0.175 s the empty clip release sound plays. Otherwise ammo drops by one. triggerHold
/// then blocks further shots for 0.2 s.
/// </summary>
public IEnumerator FireFromButton() {
	if(isBusy == false && isOpen == false) {
		//Bullet available, fire, eject shell, and shoot
		if(chambered == true) {
			FireGun();
			// Example: starting with ammo 7 and chambered true, shots 1 to 7 count ammo down to 0.
			// Shot 8 takes this branch and leaves the gun open and unchambered.
			if (ammo == 0) {
				chambered = false;
				
				yield return new WaitForSeconds(0.175f);
				audio.PlayOneShot(clipRelease);
			}
			if (ammo > 0) {
				ammo--;
				UpdateClip();
			}
			
			if (unlimitedAmmo == true) {
				if (needsBump == true) {
					chambered = false;
				}
			}
			
			StartCoroutine(triggerHold());
		//No bullet available to shoot, play a sound to indicate such
		} else {
			audio.PlayOneShot(emptyClick);
		}
		GUIFireButton.texture = fireButtonActiveGUI;
	}
}

/// <summary>
/// After 0.1 s, fires again only if no mouse-up has happened since the press, because each release
/// increments triggerTapReference.
/// </summary>
public IEnumerator ConstantFireTimer() {
	yield return new WaitForSeconds (0.1f);
	if (triggerTapReference == currentTapReference)
		CheckAutoFire();
}

/// <summary>
/// Automatic-fire step. On ammo 0 it fires the last round and unchambers, otherwise it decrements.
/// It restarts ConstantFireTimer after every shot, so firing repeats every 0.1 s while the tap
/// reference is unchanged.
/// </summary>
public void CheckAutoFire() {
	if (triggerHeldDown == true) {
		if(chambered == true) {
			FireGun();
			StartCoroutine(ConstantFireTimer());
			
			if(ammo == 0) {
				chambered = false;
			} else if (ammo > 0) {
				ammo--;
				UpdateClip();
			}
				
			if (unlimitedAmmo == true) {
				if (needsBump == true) {
					chambered = false;
				}
			}
		//No bullet available to shoot, play a sound to indicate such
		} else {
			audio.PlayOneShot(emptyClick);
		}
	}
}

/// <summary>
/// Reload is ignored while a reload is already running. When needsBump is set, the button performs
/// a bump instead.
/// </summary>
public void CheckReloadButton() {
	if(GUIControlReload.guiTexture.HitTest(fingerPos)) {
		if (needsBump == false) {
			cameraControlScript.SetNavigate(false);
			if(!isReloading) {
				StartCoroutine(Reload());
			}
		} else {
			 needsBump = false;
			StartCoroutine(Bump());
		}
	}
}

/// <summary>
/// Opens the bolt if it is closed and, if a round is chambered, ejects the clip, with 0.8 s each.
/// It then inserts a full clip, chambers and closes. The final ammo of 7 reflects one round moved
/// into the chamber. The insert stage is skipped if a shot cycle or another busy action is running,
/// but ammo is set to 8 either way.
/// </summary>
public IEnumerator Reload() {
	isReloading = true;
	if (isOpen == false) {
		gunBody.animation.Play("Open");
		audio.PlayOneShot(reload1);
		yield return new WaitForSeconds(0.8f);
	}
	
	if (chambered == true) {
		gunBody.animation.Play("Eject");
		audio.PlayOneShot(clipRelease);
		hasClip = false;
		yield return new WaitForSeconds(0.8f);
	}
	ammo = 8;
	UpdateClip();
	
	if (isBusy == false && isFiring == false) {
		isBusy = true;
		// Rewind restarts the clip from frame 0 even if it was played before.
		gunBody.animation.Rewind("Insert");
		gunBody.animation.Play("Insert");
		yield return new WaitForSeconds(0.95f);
		audio.PlayOneShot(reload2);
		clipFull.active = true;
		hasClip = true;
		isBusy = false;
		ammo = 8;
		UpdateClip();
		chambered = true;
		yield return new WaitForSeconds(0.7f);
		gunBody.animation.Play("Close");
		yield return new WaitForSeconds(0.05f);
		audio.PlayOneShot(reload3);
		ammo = 7;
		UpdateClip();
		isOpen = false;
	}
	isReloading = false;
	
	TutorialStep(1);
}

/// <summary>
/// Refills ammo to 8 and replays the bump animation, or its top-lock variant when topLock is set.
/// </summary>
public IEnumerator Bump() {
	ammo = 8;
	UpdateClip();
	audio.PlayOneShot(reload3);
	if (topLock == false) {
		gunBody.animation.Rewind("Bump");
		gunBody.animation.Play("Bump");
	} else {
		gunBody.animation.Rewind("BumpToplock");
		gunBody.animation.Play("BumpToplock");
	}
	yield return new WaitForSeconds(0.3f);
}

/// <summary>
/// Fires when the press ray hits the collider named TriggerControl within 5 units. Apart from the
/// hit test and the hasClip check on the last round, it follows the same firing rules as
/// FireFromButton.
/// </summary>
public IEnumerator CheckColliders() {
	if (isFiring == false) {
		var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		var hit = new RaycastHit();
		if (Physics.Raycast(ray, out hit, 5)) {
			Transform objecthit = hit.transform;
			if(hit.collider.name == "TriggerControl") {
				triggerHeldDown = true;
				cameraControlScript.SetNavigate(false);
				if(autoFireHold == false)
					currentTapReference = triggerTapReference;
				if(isBusy == false && isOpen == false) {
					//Bullet available, fire, eject shell, and shoot
					if(chambered == true) {
						FireGun();
						if (ammo == 0 && hasClip == true) {
							chambered = false;
								
								yield return new WaitForSeconds(0.175f);
								audio.PlayOneShot(clipRelease);
						}
						if (ammo > 0) {
							ammo--;
							UpdateClip();
						}
							
						if (unlimitedAmmo == true) {
							if (needsBump == true) {
								chambered = false;
							}
						}
							StartCoroutine(triggerHold());
					//No bullet available to shoot, play a sound to indicate such
					} else {
						audio.PlayOneShot(emptyClick);
					}
				}
			}
		}
	}
}

/// <summary>
/// Plays the firing animation, ejects a casing and shows the flash. On the last round (ammo 0) it
/// plays the top-lock animation, marks the bolt open and jumps the tutorial to step 4.
/// </summary>
public void FireGun() {
	// The first shot in a tutorial session fades the trigger hint. TutorialStep(1) resets
	// firstBulletFired.
	if (isTutorialOn == true && firstBulletFired == false) {
		firstBulletFired = true;
		if (TutorialTrigger.enabled == true)
			StartCoroutine(FadeOut(TutorialTrigger));
	}
		
	if (ammo == 0) {
		gunBody.animation.Play("FireTopLock");
		isOpen = true;
		TutorialStep(4);
	} else {
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
	}
	StartCoroutine(EjectShell());
	Flash();
}

/// <summary>
/// Activates the next pooled casing, plays its eject animation and spins it at a randomly chosen
/// speed. Random.Range with ints excludes the upper bound, so 0 and 1 are equally likely. After a
/// wait it plays one of three random landing sounds.
/// </summary>
public IEnumerator EjectShell() {
	GameObject ejectedShell = null;
	int shellSoundReference;
	switch (ejectShellReference) {
		case 1	:	ejectedShell = shell1; break;
		case 2	:	ejectedShell = shell2; break;
		case 3	:	ejectedShell = shell3; break;
		case 4	:	ejectedShell = shell4; break;
		case 5	:	ejectedShell = shell5; break;
		case 6	:	ejectedShell = shell6; break;
		case 7	:	ejectedShell = shell7; break;
		case 8	:	ejectedShell = shell8; break;
		default 	:	break;
	}
	
	ejectedShell.active = true;
	ejectedShell.animation.Rewind("Eject");
	ejectedShell.animation.Play("Eject");
	
	var randomShellSpeed = Random.Range(0,2);
	if (randomShellSpeed == 0) {
		StartCoroutine(ShellSpinSlow(ejectedShell));
	} else {
		StartCoroutine(ShellSpinFast(ejectedShell));
	}
	
	float waitTime = 0.6f + ejectShellReference / 10;
	// Cycles the pool index 1→2→…→8→1: 8 % 8 = 0, plus 1 gives 1.
	ejectShellReference = ejectShellReference % 8;
	ejectShellReference += 1;
	
	yield return new WaitForSeconds(waitTime);
	shellSoundReference = Random.Range(0,3);
	switch (shellSoundReference) {
		case 0	:	audio.PlayOneShot(shellEmpty); break;
		case 1	:	audio.PlayOneShot(shellEmpty2); break;
		case 2	:	audio.PlayOneShot(shellEmpty3); break;
		default :	break;
	}
}

/// <summary>
/// Flip-book spin. The texture offset steps 0.125 across seven columns and 0.0625 down eight rows,
/// giving 7 × 4 + 7 × 4 = 56 frames, each held for animationFrameTime.
/// </summary>
public IEnumerator ShellSpinSlow(GameObject shell) {
	yield return new WaitForSeconds(0.02f);
	
	for(float i = 1; i < 8; i += 1) {
		shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i, 0));
		yield return new WaitForSeconds(animationFrameTime);
		shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i, -0.0625f));
		yield return new WaitForSeconds(animationFrameTime);
		shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i, -0.125f));
		yield return new WaitForSeconds(animationFrameTime);
		shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i, -0.1875f));
		yield return new WaitForSeconds(animationFrameTime);
	}
	
	for(float i2 = 1; i2 < 8; i2 += 1) {
		shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i2, -0.25f));
		yield return new WaitForSeconds(animationFrameTime);
		shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i2, -0.3125f));
		yield return new WaitForSeconds(animationFrameTime);
		shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i2, -0.375f));
		yield return new WaitForSeconds(animationFrameTime);
		shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i2, -0.4375f));
		yield return new WaitForSeconds(animationFrameTime);
	}
}

/// <summary>
/// Faster spin over the same sheet. It uses every other row (step 0.125), so one pass is 28 frames,
/// and it runs two passes.
/// </summary>
public IEnumerator ShellSpinFast(GameObject shell) {
	for(var p = 0; p < 2; p += 1) {
	
		for(float i = 1; i < 8; i += 1) {
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i, 0));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i, -0.125f));
			yield return new WaitForSeconds(animationFrameTime);
		}
		
		for(float i2 = 1; i2 < 8; i2 += 1) {
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i2, -0.25f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i2, -0.375f));
			yield return new WaitForSeconds(animationFrameTime);
		}
	}
}

/// <summary>
/// Matches the counter texture and the clip model to ammo. The clip texture shifts 0.0625 per spent
/// round, for example 0.0625 × (8 − 5) = 0.1875 at five rounds. Values outside 0–8 leave both
/// unchanged.
/// </summary>
public void UpdateClip() {
	switch(ammo) {
		case 0: clipIndicator.texture = ammo0; clipFull.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.5f, 0)); break;
		// With unlimited ammo, showing 1 sets ammo to 9, so the next shot decrements it to 8 and a
		// reload is never needed.
		case 1: clipIndicator.texture = ammo1; if (unlimitedAmmo == true) ammo = 9; clipFull.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.4375f, 0)); break;
		case 2: clipIndicator.texture = ammo2; clipFull.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.375f, 0)); break;
		case 3: clipIndicator.texture = ammo3; clipFull.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.3125f, 0)); break;
		case 4: clipIndicator.texture = ammo4; clipFull.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.25f, 0)); break;
		case 5: clipIndicator.texture = ammo5; clipFull.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.1875f, 0)); break;
		case 6: clipIndicator.texture = ammo6; clipFull.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f, 0)); break;
		case 7: clipIndicator.texture = ammo7; clipFull.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.0625f, 0)); break;
		case 8: clipIndicator.texture = ammo8; clipFull.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0, 0)); break;
		default : break;
	}
}

/// <summary>
/// The silenced shot plays only its sound. The normal shot enables the muzzle flash and restarts
/// its animation at frame 0.
/// </summary>
public void Flash() {
	if(silenced)
		audio.PlayOneShot(silencedGunShot);
	else {
		newMuzzleFlash.active = true;
		newMuzzleAnimationScript.animationIndex = 0;
		audio.PlayOneShot(gunShot);
	}
}

/// <summary>
/// Same pooling and cycling as EjectShell, but with the live bullet objects, and it plays the
/// full-round sound after the wait. It shares ejectShellReference with EjectShell, so casings and
/// bullets advance the same index.
/// </summary>
public IEnumerator EjectBullet() {
	GameObject ejectedShell = null;
	switch (ejectShellReference) {
		case 1	:	ejectedShell = bullet1; break;
		case 2	:	ejectedShell = bullet2; break;
		case 3	:	ejectedShell = bullet3; break;
		case 4	:	ejectedShell = bullet4; break;
		case 5	:	ejectedShell = bullet5; break;
		case 6	:	ejectedShell = bullet6; break;
		case 7	:	ejectedShell = bullet7; break;
		case 8	:	ejectedShell = bullet8; break;
		default 	:	break;
	}
	
	ejectedShell.active = true;
	ejectedShell.animation.Rewind("Eject");
	ejectedShell.animation.Play("Eject");
	
	var randomShellSpeed = Random.Range(0,2);
	if (randomShellSpeed == 0) {
		StartCoroutine(ShellSpinSlow(ejectedShell));
	} else {
		StartCoroutine(ShellSpinFast(ejectedShell));
	}
	
	float waitTime = 0.6f + ejectShellReference / 10;
	ejectShellReference = ejectShellReference % 8;
	ejectShellReference += 1;
	
	yield return new WaitForSeconds(waitTime);
	audio.PlayOneShot(shellFull);
}

/// <summary>
/// Marks a 0.2 s shot cycle during which new shots, reloads and bolt ejections are refused.
/// </summary>
public IEnumerator triggerHold() {
	isFiring = true;
	yield return new WaitForSeconds (0.2f);
	isFiring = false;
}

/// <summary>
/// Per frame: eases the camera toward its target, handles the Escape and Menu keys, applies
/// bolt-drag thresholds, and dispatches presses, releases and drags.
/// </summary>
public void Update() {
	if (zoomedIn == false) {
		if (zoomedOut == false) {
			// Unzoomed, the camera moves toward the side offset, shifted 0.23 on x when zoomedOut
			// is true. Zoomed, only z is eased, so the sideways zoom offset stays. Example at 60
			// fps: 0.0167 × 25 ≈ 0.42 of the remaining distance per frame.
			if (mainCamera.transform.position != originalCameraPosition + new Vector3(0, 0, viewDifferentOffset) && silenced == false && knifeActive == false)
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
		} else if (mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset))
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
	} else if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset) {
		var Z1 = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
		var VectorTempZ1 = cameraTransform.position;
		VectorTempZ1.z = Z1;
		cameraTransform.position = VectorTempZ1;
	}
	
	// Exit Game
	if(Input.GetKeyUp(KeyCode.Escape) && firstTouch) {
		Time.timeScale = 1;
		PlayerPrefs.SetString("LoadLevel", "GunSelection3");
		audio.PlayOneShot(menuSound1);
		Application.LoadLevel("Loading");
		
	}
	
	// Check the settings
	if(Input.GetKeyUp(KeyCode.Menu) && firstTouch) {
		audio.PlayOneShot(menuSound1);
		StartCoroutine(ToggleSettings());
	}

	// If sliding is enabled on the bolt, control position based on finger while MouseDown, and play sounds, eject shells, load next before return to position
	if(userSliding == true){
		
		// Pulled past -0.093, the bolt snaps fully back to -0.095 once per pull, guarded by
		// hammerSoundHasTriggered. A chambered round is ejected, and on an empty clip the clip is
		// ejected too.
		if(slideCalc < -0.093f && hammerSoundHasTriggered == false) {
			slide.transform.position = new Vector3(-0.095f, slide.transform.position.y, slide.transform.position.z);
			audio.PlayOneShot(pullBack);
			hammerSoundHasTriggered = true;
			letGoSoundHasTriggered = false;
			manualCloseBolt = false;
			if (ammo > 0)
				TutorialStep(3);
			else 
				TutorialStep(4);
			if (chambered == true && isFiring == false) {
				StartCoroutine(EjectBullet());
				if (ammo == 0 && hasClip == true) {
					gunBody.animation.Play("Eject");
					audio.PlayOneShot(clipRelease);
					hasClip = false;
					chambered = false;
				}
			}
		}
		
		// Returning past -0.02 after a full pull closes the bolt and chambers from the clip if it
		// holds rounds. manualCloseBolt tells the release handler the close has already happened,
		// so the sound is not played twice.
		if(slideCalc > -0.02f && hammerSoundHasTriggered == true && letGoSoundHasTriggered == false) {
			if (ammo == 0 && chambered == false)
				TutorialStep(4);
			else
				TutorialStep(1);
			isOpen = false;
			hammerSoundHasTriggered = false;
			letGoSoundHasTriggered = true;
			slide.transform.position = new Vector3(slideReturnPosition, slide.transform.position.y, slide.transform.position.z);
			audio.PlayOneShot(letGo);
			manualCloseBolt = true;
			if (ammo > 0) {
			chambered = true;
			ammo--;
				UpdateClip();
			}
		}
		
		// Any drag beyond -0.021 while on step 1 advances the tutorial to the "pull back" step.
		if(slideCalc < -0.021f && tutorialStep == 1)
			TutorialStep(2);
	}
	
	// Set menu control references for the finger down / finger touch position, allow control of menu / settings, and ensure slide / trigger release function properly
	if(Input.GetMouseButtonDown (0) && firstTouch) {
		downX = (int)Input.mousePosition.x;
		downY = (int)Input.mousePosition.y;
		fingerPos = Input.mousePosition;
		
		// Determine if we are in the menu or settings menu
		if(isSettingsMenu == false) {
			// Check the tutorial
			CheckTutorial();
			
			//CHECK ZOOM
			CheckZoom();

			// Check the settings, but only if we're not already in settings (again)
			CheckSettings();

			// Check Fire Button
			CheckFireButton();
		
			// Check Reload button			
			CheckReloadButton();
			
			// If finger is close enough to reticle, fire shot
			StartCoroutine(CheckColliders());
			
			//Check Other Side Button
			CheckOtherSide();

		// If we are in Acc menu
		} else if (isAccessoriesMenu == true) {
			CheckSettings();
			
			//Check Close Settings Button
			CheckCloseSettings();
			
			//checks to see if you pressed the select gun button
			CheckBackToGunSelection();
		
		// Otherwise, we're in the settings menu
		} else {
			
			// Check Slow Mo Button
			CheckSlowMo();
			
			//Ammo
			CheckLimitedAmmo();
			
			// Check Thumbstick Direction Button
			CheckThumbstick();
			
			//Check Close Settings Button
			CheckCloseSettings();
			
			// Check the settings
			CheckSettings();
			
			//checks to see if you pressed the select gun button
			CheckBackToGunSelection();
			
		}
	}
	
	// MouseUp, stop slide, release trigger, check slide release position
	if(Input.GetMouseButtonUp (0)) {
		if(firstTouch){		
			// Bumping the tap reference ends any automatic-fire chain started by this press.
			triggerTapReference++;
			triggerHeldDown = false;
		
			StartCoroutine(AutoFireHold());
		
			upX = (int)Input.mousePosition.x;
			upY = (int)Input.mousePosition.y;
			GUIFireButton.texture = fireButtonInactiveGUI;
		
			if(isSettingsMenu == false) {
				if(userSliding == true) {
					// Release volume follows how far the bolt was pulled: -slideCalc clamped to
					// 0–0.08 and divided by 0.08. For example, slideCalc -0.04 gives volume 0.5.
					var slideTapeOut = -slideCalc;
					slideTapeOut = Mathf.Clamp(slideTapeOut,0.0f,0.08f);
					slideTapeOut = slideTapeOut/0.08f;
					userSliding = false;
					topLock = false;
					topLockOffset = 0;
				
					//if the hammer sound has triggered but the let go sound hasn't, and we're opening the bolt
					if(hammerSoundHasTriggered == true) {
						if (isOpen == true && letGoSoundHasTriggered == false && manualCloseBolt == false) {
							if (ammo == 0 && chambered == false)
								TutorialStep(4);
							else
								TutorialStep(1);
							letGoSoundHasTriggered = true;
							isOpen = false;
							hammerSoundHasTriggered = false;
							slideOffsetCalc = false;
							slide.transform.position = new Vector3(slideReturnPosition, slide.transform.position.y, slide.transform.position.z);
							audio.PlayOneShot(letGo, slideTapeOut);
							if (ammo > 0) {
								chambered = true;
								ammo--;
								UpdateClip();
							}
						}
						else {
							isOpen = true;
							slideOffsetCalc = false;
						}
					} else {
						hammerSoundHasTriggered = false;
						if (manualCloseBolt == false)
							audio.PlayOneShot(letGo, slideTapeOut);
						else
							manualCloseBolt = false;
						slideOffsetCalc = false;
						slide.transform.position = new Vector3(slideReturnPosition, slide.transform.position.y, slide.transform.position.z);
						isOpen = false;
						letGoSoundHasTriggered = true;
					}
				}
				// Clearing the offset flag makes the next drag record a fresh starting point.
				triggerOffsetCalc = false;
				
				// trigger return to center
				triggerPulledBack = false;
				gunBody.animation.wrapMode = WrapMode.ClampForever;
			}
		} else
			firstTouch = true;
	}
	
	// Set the mouse-watching variables, and check slide/trigger movement if MouseDown/Touch
	if(Input.GetMouseButton (0) && firstTouch) {
	
		mouseX = (int)Input.mousePosition.x;
		mouseY = (int)Input.mousePosition.y;
		
		if(isSettingsMenu == false) {
			// Bolt dragging is only checked while the settings menu is closed.
			SlideTouch();
		}
	}
	
}

public void CheckSlide() {

}

public void ToggleFilteredTexture() {

}

/// <summary>
/// Drags the bolt. While the ray hits SlideControl, the slide follows the finger's x displacement
/// from the first contact. When the bolt is open, 0.095 is added to the start offset so that the
/// drag begins 0.095 behind the return position. Positions are applied only strictly between -0.095
/// and slideReturnPosition.
/// </summary>
public void SlideTouch() {
	var ray = Camera.main.ScreenPointToRay (Input.mousePosition);
	var hit = new RaycastHit();
	if (Physics.Raycast(ray, out hit, 5)) {
		if(hit.collider.name == "SlideControl" && movingToOtherSide == false)
		{	
			cameraControlScript.SetNavigate(false);
			if(slideOffsetCalc == false)
			{
				slideOffset = hit.point.x;
				if(isOpen == true)
					slideOffset += 0.095f;
				slideOffsetCalc = true;
			}
			slideCalc = slideReturnPosition + hit.point.x - slideOffset;
			if(slideCalc > -0.095f && slideCalc < slideReturnPosition) {
				slide.transform.position = new Vector3(slideCalc, slide.transform.position.y, slide.transform.position.z);
			}
			userSliding = true;
			// wrapMode is switched to Once while dragging, and the release handler sets
			// ClampForever again.
			gunBody.animation.wrapMode = WrapMode.Once;
		}
	}
}

/// <summary>
/// Sets the tutorial stage and its text. Steps 2 and 3 place the arrow and mirror it for the
/// current side, with the destination chosen per side, and start AnimateArrow. Step 1 shows the
/// trigger hint. Step 4 fades both hints. The animations run only while the tutorial is open, so
/// the state is kept in sync even when hidden.
/// </summary>
public void TutorialStep(int newStep) {
	tutorialStep = newStep;
	switch (tutorialStep) {
		case 1: 
					tutorialText.texture = tutorialStep1;
					if (viewNormal == true)
						TutorialTrigger.transform.position = new Vector3(0.3469f, 0.512f, -1.0f);
					else
						TutorialTrigger.transform.position = new Vector3(0.657591f, 0.512f, -1.0f);
					if (TutorialTrigger.enabled == false && isTutorialOn == true)
						StartCoroutine(FadeIn(TutorialTrigger));
					TutorialArrow.enabled = false;
					firstBulletFired = false;
					break;
		case 2: 
					tutorialText.texture = tutorialStep2;
					if (viewNormal == true) {
						var arrowPosition = TutorialArrow.transform.position;
						arrowPosition.x = 0.3705f;
						TutorialArrow.transform.position = arrowPosition;
						var arrowScale = TutorialArrow.transform.localScale;
						arrowScale.x = 0.0652f;
						TutorialArrow.transform.localScale = arrowScale;
						arrowDestination = 0.208f;
					} else {
						var arrowPosition = TutorialArrow.transform.position;
						arrowPosition.x = 0.5664f;
						TutorialArrow.transform.position = arrowPosition;
						var arrowScale = TutorialArrow.transform.localScale;
						arrowScale.x = -0.0652f;
						TutorialArrow.transform.localScale = arrowScale;
						arrowDestination = 0.68f;
					}
					if (isTutorialOn == true) {
						StartCoroutine(AnimateArrow());
						if (TutorialTrigger.enabled == true)
							StartCoroutine(FadeOut(TutorialTrigger));
					}
					break;
		case 3: 
					tutorialText.texture = tutorialStep3;
					if (viewNormal == true) {
						var arrowPosition = TutorialArrow.transform.position;
						arrowPosition.x = 0.2f;
						TutorialArrow.transform.position = arrowPosition;
						var arrowScale = TutorialArrow.transform.localScale;
						arrowScale.x = -0.0652f;
						TutorialArrow.transform.localScale = arrowScale;
						arrowDestination = 0.4f;
					} else {
						var arrowPosition = TutorialArrow.transform.position;
						arrowPosition.x = 0.68f;
						TutorialArrow.transform.position = arrowPosition;
						var arrowScale = TutorialArrow.transform.localScale;
						arrowScale.x = 0.0652f;
						TutorialArrow.transform.localScale = arrowScale;
						arrowDestination = 0.5f;
					}
					if (isTutorialOn == true) {
						StartCoroutine(AnimateArrow());
						if (TutorialTrigger.enabled == true)
							StartCoroutine(FadeOut(TutorialTrigger));
					}
					break;
		case 4: 
					tutorialText.texture = tutorialStep4;
					if (TutorialArrow.enabled == true)
						StartCoroutine(FadeOut(TutorialArrow));
					if (isTutorialOn == true && TutorialTrigger.enabled == true)
						StartCoroutine(FadeOut(TutorialTrigger));
					break;
		default	:	break;
	}
}

/// <summary>
/// Raises alpha from 0 toward 0.5 in 0.025 steps, one per frame (20 frames), then sets exactly 0.5.
/// </summary>
public IEnumerator FadeIn (GUITexture fadeIn) {
	float alpha = 0;
	var fadeColor = fadeIn.color;
	fadeColor.a = alpha;
	fadeIn.color = fadeColor;
	fadeIn.enabled = true;
	for (float i = 0; i < 0.5f; i += 0.025f) {
		alpha = i;
		fadeColor = fadeIn.color;
		fadeColor.a = alpha;
		fadeIn.color = fadeColor;
		yield return null;
	}
	alpha = 0.5f;
	fadeColor = fadeIn.color;
	fadeColor.a = alpha;
	fadeIn.color = fadeColor;
}

/// <summary>
/// Lowers alpha from 0.5 in 0.025 steps over about 20 frames, then disables the texture and
/// restores alpha 0.5 so that a later plain enable shows it at half opacity.
/// </summary>
public IEnumerator FadeOut (GUITexture fadeOut) {
	float alpha;
	Color fadeColor;
	for (float i = 0.5f; i > 0; i -= 0.025f) {
		alpha = i;
		fadeColor = fadeOut.color;
		fadeColor.a = alpha;
		fadeOut.color = fadeColor;
		yield return null;
	}
	fadeOut.enabled = false;
	alpha = 0.5f;
	fadeColor = fadeOut.color;
	fadeColor.a = alpha;
	fadeOut.color = fadeColor;
}

  // Initialize variables
public void Main () {
	// Looks up the camera control on the main camera and the muzzle animation on the flash object,
	// then hides the flash until Flash enables it.
	cameraControlScript = mainCamera.GetComponent(typeof(M1CameraControl)) as M1CameraControl;
	newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
	newMuzzleFlash.active = false;
}
}
