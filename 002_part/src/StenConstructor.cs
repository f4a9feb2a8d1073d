/*
 * Simulates a handheld submachine gun that the player works by touch. Dragging the slide collider
 * cocks it and chambers a round, tapping the trigger collider or fire button shoots, and a reload
 * followed by a bump refills the magazine. Update routes each touch to either the gun controls or
 * the settings and accessories menus, while FixedUpdate turns a phone shake into a shot or a bump.
 * The flags hammerSoundHasTriggered, chambered, ammo, needsBump, isBusy and isFiring are shared by
 * these paths and decide what each input does. Coroutines drive timed effects such as zoom,
 * ejected shells, fades and view flips, and scale their waits by slowMoFactor so they keep
 * real-time pace when Time.timeScale is lowered.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class StenConstructor : MonoBehaviour {
	
	/// <summary>
	/// Stays false until the first touch is released, so the opening tap only arms input and no
	/// button, key or drag acts on it.
	/// </summary>
	public bool			firstTouch				= false;
	private Vector3		fingerPos;
	
	public GameObject 	gunBody;
	public GameObject 	slide;
	public GameObject 	trigger;
	public GameObject 	knife;
	public GameObject 	newMuzzleFlash;
	public GameObject 	clipFull;
	public GameObject	magazineOtherSide;
	public GameObject 	gunFront;
	public GameObject 	gunBack;
	public GameObject slideHandle;
	
	public Camera 		mainCamera;
	public GUITexture	otherSideGUI;
	public GUITexture	topMenuGUI;
	public GUITexture	GUISettingsButton;
	public Texture2D	settingsButtonActiveGUI;
	public Texture2D	settingsButtonInactiveGUI;
	public GUITexture	GUIFireButton;
	public Texture2D	fireButtonActiveGUI;
	public Texture2D	fireButtonInactiveGUI;
	public GUITexture	GUIZoomButton;
	public Texture2D	zoomButtonActiveGUI;
	public Texture2D	zoomButtonInactiveGUI;
	public GUITexture	GUITutorialButton;
	public Texture2D	tutorialButtonActiveGUI;
	public Texture2D	tutorialButtonInactiveGUI;
	public GUITexture	GUIControlCloseMenu;
	public GUITexture	GUIControlReload;
	public GUITexture	GUIControlSelectGun;
	public GUITexture	settingsMenuGUI;
	public GUITexture	accessoriesMenuGUI;
	public GUITexture 	slowMoGUI;
	public Texture2D	slowMo2DTexture;
	public Texture2D	fastMo2DTexture;
	public GUITexture 	unlimitedAmmoGUI;
	public Texture2D	unlimitedAmmoTexture;
	public Texture2D	limitedAmmoTexture;
	public GUITexture	thumbstickControlGUI;
	public Texture2D	regularControlTexture;
	public Texture2D	invertedControlTexture;
	
	public GUITexture	silencerAttachedGUI;
	public Texture2D	silencerAttachedTexture;
	public Texture2D	silencerDetachedTexture;
	
	public GUITexture	knifeAttachedGUI;
	
	public GUITexture 	tutorialText;
	public Texture2D	tutorialStep1;
	public Texture2D	tutorialStep2;
	public Texture2D	tutorialStep3;
	public Texture2D	tutorialStep4;
	public GUITexture	TutorialArrow;
	public GUITexture	TutorialSlide;
	public GUITexture 	TutorialTrigger;
	/// <summary>
	/// Current tutorial page, 1 to 4. Step 1 highlights the slide with a moving arrow, step 2
	/// highlights the trigger, step 3 follows an empty magazine and step 4 follows a reload.
	/// </summary>
	public int			tutorialStep 			= 1;
	public bool			isTutorialOn 			= false;
	public bool			arrowAnimating 			= false;
	public float		arrowDestination;
	public bool			firstBulletFired		= false;
	
	public Transform 	cameraTransform;
	
	public GUITexture clipIndicator;
	public Texture2D ammoBump;
	public Texture2D ammoBumpReverse;
	public Texture2D ammo32;
	public Texture2D ammo31;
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
	/// Rounds left in the magazine, not counting a chambered one. Start resets it to 32, and
	/// UpdateClip has a texture only for 0 to 32.
	/// </summary>
	public int ammo = 19;
	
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
	
	/// <summary>
	/// triggerHeldDown is true while the finger that pressed the trigger or fire button stays down.
	/// autoFireHold is true for 0.11 s after each release; during that window a new press keeps the
	/// old currentTapReference.
	/// </summary>
	public bool triggerHeldDown = false;
	public bool autoFireHold = false;
	
	public bool isSettingsMenu = false;
	public bool isAccessoriesMenu = false;
	public bool isSwiping = false;
	public bool isFiring = false;
	/// <summary>
	/// isBusy blocks firing, reloading and menu toggles while a reload or a settings toggle runs.
	/// isFiring is set by triggerHold for 0.2 s after each trigger press.
	/// </summary>
	public bool isBusy = false;
	public bool userSliding = false;
	public bool triggerSliding = false;
	/// <summary>
	/// Whether a round sits in the chamber. It is set when the slide returns with ammo left and
	/// cleared on dry fire or when a shot finds the magazine at 0.
	/// </summary>
	public bool chambered = false;
	public bool unlimitedAmmo = false;
	public bool regularThumbstick = false;
	public bool triggerPulledBack = false;
	public bool silenced = false;
	public bool knifeActive = false;
	public bool textureFiltered = false;
	public bool slideReturned = false;
	public bool movingToOtherSide = false;
	
	public int zoomDirection = 0;
	public int zoomPivot = 0;
	
	public bool zooming = false;
	public bool zoomedIn = false;
	public bool zoomedOut = false;
	public bool isSlowMo = false;
	
	/// <summary>
	/// Each release increments triggerTapReference, and a press copies it into currentTapReference.
	/// ConstantFireTimer keeps auto fire going only while the two still match, so a release stops
	/// the burst. Example: a press with both at 4 fires, 0.11 s later they still match and the gun
	/// fires again; a release makes it 5 and the pending timer stops.
	/// </summary>
	public int triggerTapReference = 0;
	public int currentTapReference = 0;
	
	/// <summary>
	/// Round-robin indices into the shell1..shell14 and bullet1..bullet7 pools, kept in 1..14 and
	/// 1..7 by a modulo followed by an increment.
	/// </summary>
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	
	/// <summary>
	/// Slide drag state. slideOffset is the world x where the finger first hit the slide, slideCalc
	/// is the x the slide would take for the current finger, slideReturnPosition is the resting x
	/// read by cacheReturnPosition, and slideOffsetCalc marks that the offset was captured for this
	/// drag.
	/// </summary>
	public float slideOffset = 0;
	public float slideCalc = 0;
	public float slideReturnPosition = 0;
	public bool slideOffsetCalc = false;
	
	public float triggerOffset = 0;
	public float triggerCalc = 0;
	public float triggerReturnPosition = 0;
	public bool triggerOffsetCalc = false;
	
	/// <summary>
	/// hammerSoundHasTriggered means the slide has been pulled fully back and the gun is cocked;
	/// firing requires it. needsBump means a reload finished and the magazine still needs a bump
	/// before ammo is refilled.
	/// </summary>
	public bool hammerSoundHasTriggered = false;
	public bool needsBump = false;
	
	/// <summary>
	/// 1 at normal speed and 0.25 in slow motion, matching Time.timeScale. Waits are multiplied by
	/// it and lerp rates divided by it, so effects keep real-time speed.
	/// </summary>
	public float 		slowMoFactor 			= 1;
	
	/// <summary>
	/// myAccelerometer1..3 are low-pass filtered acceleration per axis; lastTime is when the last
	/// shake was acted on.
	/// </summary>
	public float inputAcceleration = 0;
	public float myAccelerometer1 = 0;
	public float myAccelerometer2 = 0;
	public float myAccelerometer3 = 0;
	public float lastTime = 0;
	
	public bool topLock = false;
	public float topLockOffset = 0;
	
	/// <summary>
	/// Seconds between shell and bullet spin frames. SlowMo switches it to 0.01, which at time
	/// scale 0.25 is 0.04 real seconds, so spins look slower.
	/// </summary>
	public float animationFrameTime = 0.016f;
	
	/// <summary>
	/// viewNormal is true when the camera faces the default side of the gun. viewDifferentOffset is
	/// added to the camera's resting z: it is 0 on the default side and 3.5 on the far side,
	/// passing through 1.72 during the flip.
	/// </summary>
	public bool viewNormal = true;
	public float viewDifferentOffset = 0;
	
	public float viewHeightJumpOffset = 0;
	
	/// <summary>
	/// Ends the analytics session when the app pauses, letting it continue if the app resumes
	/// within 120000 ms, and starts a session on resume.
	/// </summary>
	public virtual void OnApplicationPause(bool paused) {
		if (paused) {
			FlurryAndroid.setContinueSessionMillis(120000);
			FlurryAndroid.onEndSession();
		}
		else {
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
		}
		
	}
	
	
	// Use this for initialization
	public virtual void Start () {
		// Logs the launch and forces landscape. It records the camera's resting position that
		// Update steers back to, and resets ammo and slide state to a full, uncocked magazine.
		FlurryAndroid.onPageView();
		FlurryAndroid.logEvent("Launched Gun - Sten", false);
		Screen.orientation = ScreenOrientation.Landscape;
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.texture = fastMo2DTexture;
		
		ammo = 32;
		unlimitedAmmo = false;
		
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		
		gunBody.animation.wrapMode = WrapMode.ClampForever;
		
		// The slide and trigger return positions are read 0.2 s later; until then both are 0.
		StartCoroutine(cacheReturnPosition());
		
		cameraTransform = mainCamera.transform;
		
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		// PlayerPrefs returns 0 when the key is absent, so a first run takes the regular branch;
		// only a stored -1 selects the inverted thumbstick.
		float thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		if (thumbstickDirection == -1) {
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.texture = invertedControlTexture;
			regularThumbstick = false;
		}
		else {
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.texture = regularControlTexture;
			regularThumbstick = true;
		}
		
		// Clears any slow motion left over from a previous scene.
		Time.timeScale = 1;
		slowMoFactor = 1;
	}
	
	/// <summary>
	/// Waits 0.2 s, then stores the slide and trigger world x. These are the positions they snap
	/// back to on release and the end point SlideTouch clamps against.
	/// </summary>
	public virtual IEnumerator cacheReturnPosition() {
		yield return new WaitForSeconds(.2f);
		
		slideReturnPosition = slide.transform.position.x;
		triggerReturnPosition = trigger.transform.position.x;
	}
	
	public virtual void FixedUpdate() {
		
		// Exponential low-pass filter: each step keeps 90% of the old average and adds 10% of the
		// new reading. Subtracting the average below leaves only sudden changes, so a steady tilt
		// reads near 0 and a jolt shows as a spike.
		myAccelerometer1 = Input.acceleration.x * .1f + myAccelerometer1 * (.9f);
		myAccelerometer2 = Input.acceleration.y * .1f + myAccelerometer2 * (.9f);
		myAccelerometer3 = Input.acceleration.z * .1f + myAccelerometer3 * (.9f);
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		float shakeMagnitude = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
		// A spike of 2.2 or more is acted on at most once per 0.5 s of game time. It fires when
		// the gun is idle and no bump is pending; otherwise it performs the pending bump.
		if (shakeMagnitude >= 2.2f && Time.time > lastTime + .5f) {
			if (!needsBump && !isFiring && !isBusy) {
				FireFromButton();
			}
			if (needsBump) {
				needsBump = false;
				Bump();
			}
			lastTime = Time.time;
		}
	}
	
	// Update is called once per frame
	public virtual void Update() {
		// Eases the camera toward its resting spot each frame. Multiplying by 25 and dividing by
		// slowMoFactor gives the same real-time easing in slow motion: at time scale 0.25
		// deltaTime is a quarter as large, and dividing by 0.25 restores it. zoomedOut adds 0.23
		// on x; while zoomed in only z is eased, and x and y are left alone.
		if (zoomedIn == false) {
			if (zoomedOut == false) {
				if (mainCamera.transform.position != originalCameraPosition + new Vector3(0f, 0f, viewDifferentOffset)) {
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0f, viewHeightJumpOffset, viewDifferentOffset), (Time.deltaTime * 25) / slowMoFactor);
				}
			}
			else {
				if (mainCamera.transform.position != originalCameraPosition + new Vector3(.23f, 0f, viewDifferentOffset)) {
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(.23f, viewHeightJumpOffset, viewDifferentOffset), (Time.deltaTime * 25) / slowMoFactor);
				}
			}	
		}
		else if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset) {
			float camPosZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, (Time.deltaTime * 25) / slowMoFactor);
			Vector3 camPos = cameraTransform.position;
			camPos.z = camPosZ;
			cameraTransform.position = camPos;
		}
		
		// The Escape key stores the gun selection scene under LoadLevel and opens the Loading
		// scene. timeScale is reset first so slow motion does not carry over.
		if (Input.GetKeyUp(KeyCode.Escape) && firstTouch) {
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection4");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		if (Input.GetKeyUp(KeyCode.Menu) && firstTouch) {
			audio.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
		}
		
		// While the slide is being dragged past -0.134, it snaps to -0.135, plays the pull sound
		// and cocks the gun once, ejecting a chambered round if there is one. Returning within
		// 0.01 of the rest x after cocking chambers the next round and takes one from ammo, or
		// leaves the chamber empty when none is left.
		if (userSliding) {
			if (slideCalc < -.134f && !hammerSoundHasTriggered) {
				Vector3 position = slide.transform.position;
				position.x = -.135f;
				slide.transform.position = position;
				audio.PlayOneShot(pullBack);	
				hammerSoundHasTriggered = true;
				if (ammo > 0) {
					TutorialStep(2);
				}
				else {
					TutorialStep(3);
				}
				if (chambered && !isFiring) {
					StartCoroutine(EjectBullet());
				}
			}
			if (slideCalc > (slideReturnPosition - .01f) && hammerSoundHasTriggered) {
				hammerSoundHasTriggered = false;
				Vector3 position = slide.transform.position;
				position.x = slideReturnPosition;
				slide.transform.position = position;
				if (ammo > 0) {
					chambered = true;
					ammo--;
					UpdateClip();
				}
				else {
					chambered = false;
				}
				audio.PlayOneShot(letGo);
				if (ammo > 0) {
					TutorialStep(1);
				}
				else {
					TutorialStep(3);
				}
			}
		}
		
		// Presses are routed by menu state. With no menu open every gun control is tested; in the
		// accessories menu only settings, close and back are tested; in the settings menu the
		// three toggles plus close, settings and back are tested.
		if (Input.GetMouseButtonDown(0) && firstTouch) {
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			if (!isSettingsMenu) {	
				CheckTutorial();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				CheckColliders();
				CheckOtherSide();
			}
			else if (isAccessoriesMenu) {
				CheckSettings();
				CheckCloseSettings();
				CheckBackToGunSelection();
			}
			else {
				CheckSlowMo();
				CheckLimitedAmmo();
				CheckThumbstick();
				CheckCloseSettings();
				CheckSettings();
				CheckBackToGunSelection();
			}
		}

		// Each release ends any trigger hold and auto-fire chain and starts the 0.11 s
		// autoFireHold window.
		if (Input.GetMouseButtonUp(0)) {
			if (firstTouch) {
				triggerTapReference++;
				triggerHeldDown = false;
				StartCoroutine(AutoFireHold());
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				GUIFireButton.texture = fireButtonInactiveGUI;
				if (!isSettingsMenu) {
					// Releasing a slide that was not pulled fully back lets it spring home, with
					// volume set by how far it went: -slideCalc clamped to 0..0.08 then divided by
					// 0.08, so slideCalc -0.04 gives volume 0.5. A fully pulled slide keeps
					// userSliding set and sets topLock instead.
					if (userSliding) {
						if (hammerSoundHasTriggered) {
							topLock = true;	
						}
						else {
							float soundVolume = -slideCalc;
							soundVolume = Mathf.Clamp(soundVolume, 0, .08f);
							soundVolume /= .08f;
							userSliding = false;
							audio.PlayOneShot(letGo, soundVolume);
							topLock = false;
							topLockOffset = 0;
							hammerSoundHasTriggered = false;
							slideOffsetCalc = false;
							Vector3 position = slide.transform.position;
							position.x = slideReturnPosition;
							slide.transform.position = position;
						}
					}
					// The trigger snaps back to its cached x on every release outside menus, and
					// the gun animation goes back to clamping on its last frame.
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					gunBody.animation.wrapMode = WrapMode.ClampForever;
					Vector3 triggerPosition = trigger.transform.position;
					triggerPosition.x = triggerReturnPosition;
					trigger.transform.position = triggerPosition;
				}
			}
			else {
				firstTouch = true;
			}
		}
		  
		// While the finger is held, drags on the gun are passed to SlideTouch, outside menus only.
		if (Input.GetMouseButton(0)) {
			if (firstTouch) {
				mouseX = (int)Input.mousePosition.x;
				mouseY = (int)Input.mousePosition.y;
				if (!isSettingsMenu) {
					SlideTouch();
				}
			}
		}
	}

	/// <summary>
	/// Ignored while a zoom animation runs. Like the other gun control taps, it also calls
	/// SetNavigate(false) on the camera control.
	/// </summary>
	public virtual void CheckZoom() {
		if (GUIZoomButton.guiTexture.HitTest(fingerPos) && zooming == false) {
			StartCoroutine(Zoom());
            cameraControlScript.SetNavigate(false);
		}
	}

	public virtual void CheckBackToGunSelection() {
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos)) {
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection4");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}
	
	/// <summary>
	/// Toggles the zoom by stepping fieldOfView one degree per 0.016 real seconds. Zooming out runs
	/// 9 to 17 then settles at 18.25; zooming in runs 18.2 down to 11.2 then settles at 9.175.
	/// zooming stays true for the whole run, so CheckZoom ignores taps in between, and zooming in
	/// turns the tutorial off first.
	/// </summary>
	public virtual IEnumerator Zoom() {
		if (zoomedIn == true) {
			zooming = true;
			zoomedIn = false;
			cameraControlScript.zoomedIn = false;
			if (!silenced && !knifeActive) {
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
			}
			else {
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			}
			GUIZoomButton.texture = zoomButtonInactiveGUI;
			for(int i = 9; i < 18; i++) {
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds(.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;	
		}
		else {
			if (isTutorialOn) {
				ToggleTutorialObjects();
			}
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.texture = zoomButtonActiveGUI;
			for(float i = 18.2f; i > 10; i-=1) {
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds(.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}
	}
	
	public virtual void CheckSlowMo() {
		if (slowMoGUI.guiTexture.HitTest(fingerPos)) {
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Switches between normal speed and quarter speed. It keeps Time.timeScale, slowMoFactor and
	/// the touch pad's slowMoFactor equal, and lowers audio pitch to 0.75 in slow motion.
	/// </summary>
	public virtual void SlowMo() {
		if (isSlowMo) {
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.texture = fastMo2DTexture;
			audio.pitch = 1;
			Time.timeScale = 1;
			slowMoFactor = 1;	
			cameraControlScript.speed = 1;
			animationFrameTime = .016f;
		}
		else {
			audio.PlayOneShot(menuSound2);
			isSlowMo = true;
			newMuzzleAnimationScript.isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = .25f;
			slowMoGUI.texture = slowMo2DTexture;
			Time.timeScale = .25f;
			slowMoFactor = .25f;
			audio.pitch = .75f;
			cameraControlScript.speed = 2;
			animationFrameTime = .01f;
		}
	}
	
	public virtual void CheckLimitedAmmo() {
		if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos)) {
			LimitAmmo();	
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Turning unlimited ammo on refills the magazine to 32 and redraws the indicator; turning it
	/// off leaves the current count.
	/// </summary>
	public virtual void LimitAmmo() {
		if (unlimitedAmmo) {
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.texture = limitedAmmoTexture;
		}
		else {
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
			ammo = 32;
			UpdateClip();
		}
	}
	
	public virtual void CheckThumbstick() {
		if (thumbstickControlGUI.guiTexture.HitTest(fingerPos)) {
			SetThumbstick();	
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Toggles the thumbstick direction and stores it in PlayerPrefs as 1 or -1 so Start restores
	/// it next time.
	/// </summary>
	public virtual void SetThumbstick() {
		if (regularThumbstick) {
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1);
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.texture = invertedControlTexture;
		}
		else {
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1);
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.texture = regularControlTexture;
		}
	}
	
	/// <summary>
	/// Eases the camera toward its original position over 31 steps of 0.016 real seconds.
	/// </summary>
	public virtual IEnumerator ReturnCamera() {
		for (int i = 1; i < 32; i++) {
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
			yield return new WaitForSeconds(.016f * slowMoFactor);
		}
	}

	public virtual void CheckOtherSide() {
		if (otherSideGUI.guiTexture.HitTest(fingerPos) && movingToOtherSide == false) {
			StartCoroutine(ToggleOtherSide());
		}
	}
	
	/// <summary>
	/// Flips the view to the other side of the gun. The offset first moves to 1.72 so Update starts
	/// easing the camera. After 0.25 real seconds the visible models swap, the clip indicator is
	/// mirrored by negating its x scale, the camera turns to 180 or 0 degrees, and the final offset
	/// is set. movingToOtherSide blocks a second flip and any slide drag until it ends.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide() {
		movingToOtherSide = true;
		if (viewNormal) {
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(.25f * slowMoFactor);
			gunBody.renderer.enabled = false;
			clipFull.renderer.enabled = false;
			slide.renderer.enabled = false;
			slideHandle.renderer.enabled = false;
			gunBack.renderer.enabled = true;
			magazineOtherSide.renderer.enabled = true;
			clipIndicator.transform.localScale = new Vector3(-0.0596f, -.3979f, 1);
			if (needsBump) {
				clipIndicator.texture = ammoBumpReverse;
			}
			if (isTutorialOn) {
				TutorialStep(tutorialStep);
			}
			Vector3 angles = mainCamera.transform.localEulerAngles;
			angles.y = 180;
			mainCamera.transform.localEulerAngles = angles;
			viewDifferentOffset = 3.5f;
			viewHeightJumpOffset = 0;
		}
		else {
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(.25f * slowMoFactor);
			gunBody.renderer.enabled = true;
			clipFull.renderer.enabled = true;
			slide.renderer.enabled = true;
			slideHandle.renderer.enabled = true;
			gunBack.renderer.enabled = false;
			magazineOtherSide.renderer.enabled = false;
			clipIndicator.transform.localScale = new Vector3(0.0596f, -.3979f, 1);
			if (needsBump) {
				clipIndicator.texture = ammoBump;	
			}
			if (isTutorialOn) {
				TutorialStep(tutorialStep);
			}
			Vector3 angles = mainCamera.transform.localEulerAngles;
			angles.y = 0f;
			mainCamera.transform.localEulerAngles = angles;
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
		}	
		movingToOtherSide = false;
	}
	
	public virtual void CheckSettings() {
		if (GUISettingsButton.guiTexture.HitTest(fingerPos) && isSettingsMenu == false && isBusy == false) {
			StartCoroutine(ToggleSettings());
		}
	}
	
	/// <summary>
	/// Opens or closes the settings menu, or closes the accessories menu if that is open. isBusy is
	/// set before the first yield, so when CheckCloseSettings starts this on a tap, the
	/// CheckSettings call that follows in the same tap sees isBusy and does not reopen the menu.
	/// The one-frame yield keeps isBusy set until then.
	/// </summary>
	public virtual IEnumerator ToggleSettings() {
		isBusy = true;
		if (isSettingsMenu == true) {
			if (isAccessoriesMenu) {
				audio.PlayOneShot(menuSound1);
				isSettingsMenu = false;
				isAccessoriesMenu = false;
				accessoriesMenuGUI.enabled = false;
			}
			else {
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
		else {
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			GUISettingsButton.texture = settingsButtonActiveGUI;
			settingsMenuGUI.enabled = true;
			topMenuGUI.enabled = true;
			slowMoGUI.enabled = true;
			otherSideGUI.enabled = false;
			unlimitedAmmoGUI.enabled = true;
			thumbstickControlGUI.enabled = true;
			if (isTutorialOn) {
				ToggleTutorialObjects();
			}
		}
		yield return null;
		isBusy = false;
	}
	
	/// <summary>
	/// Any tap outside the settings panel and outside the select-gun button closes the open menu.
	/// </summary>
	public virtual void CheckCloseSettings() {
		if (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos)) {
			StartCoroutine(ToggleSettings());
		}
	}
	
	public virtual void CheckTutorial() {
		if (GUITutorialButton.guiTexture.HitTest(fingerPos)) {
			ToggleTutorialObjects();
		}
	}
	
	/// <summary>
	/// Turning the tutorial on also leaves slow motion and zooms out, then shows the current step.
	/// Turning it off hides the text and arrow at once and fades out the slide and trigger markers.
	/// </summary>
	public virtual void ToggleTutorialObjects() {
		if (!isTutorialOn) {
			if (isSlowMo) {
				SlowMo();
			}
			isTutorialOn = true;
			GUITutorialButton.texture = tutorialButtonActiveGUI;
			tutorialText.enabled = true;
			if (zoomedIn) {
				StartCoroutine(Zoom());
			}
			TutorialStep(tutorialStep);
		}
		else {
			isTutorialOn = false;
			tutorialText.enabled = false;
			TutorialArrow.enabled = false;
			GUITutorialButton.texture = tutorialButtonInactiveGUI;
			if (TutorialTrigger.enabled) {
				StartCoroutine(FadeOut(TutorialTrigger));
			}
			if (TutorialSlide.enabled) {
				StartCoroutine(FadeOut(TutorialSlide));
			}
		}
	}
	
	/// <summary>
	/// Moves the arrow's x toward arrowDestination by a frame-scaled fraction every 0.016 s, for as
	/// long as the tutorial is on and on step 1. arrowAnimating keeps TutorialStep from starting a
	/// second copy.
	/// </summary>
	public virtual IEnumerator AnimateArrow() {
		TutorialArrow.enabled = true;
		Transform arrowTransform = TutorialArrow.transform;
		arrowAnimating = true;
		while(tutorialStep == 1 && isTutorialOn) {
			float x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, (Time.deltaTime * 4 / slowMoFactor));
			Vector3 pos = arrowTransform.position;
			pos.x = x;
			arrowTransform.position = pos;
			yield return new WaitForSeconds(.016f);
		}
		arrowAnimating = false;
	}
	
	/// <summary>
	/// A press on the fire button records the current tap reference unless it comes within the 0.11
	/// s autoFireHold window, so a quick re-tap does not restart auto fire.
	/// </summary>
	public virtual void CheckFireButton() {
		if (GUIFireButton.guiTexture.HitTest(fingerPos)) {
			if (autoFireHold == false) {
				currentTapReference = triggerTapReference;
			}
			triggerHeldDown = true;
			if (isBusy == false && isFiring == false) {
				FireFromButton();
			}
		}
	}
	
	public virtual IEnumerator AutoFireHold() {
		autoFireHold = true;
		yield return new WaitForSeconds(.11f);
		autoFireHold = false;
	}
	
	/// <summary>
	/// Fires if the gun is cocked, otherwise only clicks. triggerHold then blocks another press for
	/// 0.2 s.
	/// </summary>
	public virtual void FireFromButton() {
		if (isBusy == false) {
			if (hammerSoundHasTriggered) {
				PrepFireGun();
			}
			else {
				audio.PlayOneShot(emptyClick);
			}
			if (unlimitedAmmo && needsBump) {
				chambered = false;
			}
			StartCoroutine(triggerHold());
			GUIFireButton.texture = fireButtonActiveGUI;
		}
	}
		
	/// <summary>
	/// After 0.11 s, continues auto fire if the same press is still down.
	/// </summary>
	public virtual IEnumerator ConstantFireTimer() {
		yield return new WaitForSeconds(.11f);
		if (triggerTapReference == currentTapReference) {
			CheckAutoFire();
		}
	}
	
	/// <summary>
	/// One round of auto fire. A chambered gun fires and queues the next check, so holding gives
	/// one shot per 0.11 s. An empty chamber plays the dry-fire animation and uncocks the gun,
	/// which ends the chain. Example: with ammo 2 and a round chambered, the shots leave 1, then 0;
	/// the third shot sees 0 and clears chambered, and the fourth check dry fires.
	/// </summary>
	public virtual void CheckAutoFire() {
		if (triggerHeldDown) {
			if (chambered) {
				FireGun();
				StartCoroutine(ConstantFireTimer());
				if (ammo == 0) {
					chambered = false;
				}
				if (ammo > 0) {
					ammo = ammo - 1;
					UpdateClip();
				}
				if (unlimitedAmmo && needsBump) {
					chambered = false;
				}
			}
			else {
				gunBody.animation.Play("FireEmpty");
				audio.PlayOneShot(letGo);
				slideCalc = 0;
				hammerSoundHasTriggered = false;
			}
		}
	}
	
	/// <summary>
	/// A reload tap performs the pending bump if one is waiting; otherwise it starts a reload.
	/// </summary>
	public virtual void CheckReloadButton() {
		if (GUIControlReload.guiTexture.HitTest(fingerPos)) {
			if (needsBump) {
				needsBump = false;
				Bump();
			}
			else {
				cameraControlScript.SetNavigate(false);
				StartCoroutine(Reload());
			}
		}
	}
	
	/// <summary>
	/// Empties the magazine, shifts the magazine textures and plays the reload animation. After
	/// 0.95 s it sets needsBump, so the next reload tap or shake refills the magazine. It is
	/// skipped while busy or firing, and it leaves the chambered round untouched.
	/// </summary>
	public virtual IEnumerator Reload() {
		if (!isBusy && !isFiring) {
			isBusy = true;
			ammo = 0;
			magazineOtherSide.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f, 0));
			clipFull.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -.125f));
			gunBody.animation.Rewind("Reload");
			gunBody.animation.Play("Reload");
			audio.PlayOneShot(reload1);
			yield return new WaitForSeconds(.95f);
			audio.PlayOneShot(reload2);
			if (viewNormal) {
				clipIndicator.texture = ammoBump;	
			}
			else {
				clipIndicator.texture = ammoBumpReverse;
			}
			clipFull.active = true;
			isBusy = false;
			needsBump = true;
			TutorialStep(4);
		}
	}

	/// <summary>
	/// Refills the magazine to 32, restores the magazine texture offsets, and picks the tutorial
	/// step by whether the gun is cocked.
	/// </summary>
	public virtual void Bump() {
		ammo = 32;
		UpdateClip();
		audio.PlayOneShot(reload3);
		magazineOtherSide.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0f, 0f));
		clipFull.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0f));
		if (hammerSoundHasTriggered) {
			TutorialStep(2);
		}
		else {
			TutorialStep(1);
		}
	}
	
	/// <summary>
	/// Casts a ray up to 5 units from the touch. A hit on the collider named TriggerControl behaves
	/// like the fire button.
	/// </summary>
	public virtual void CheckColliders() {
		if (isFiring == false) {
			Ray touchPoint = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit contactPoint = new RaycastHit();
			if (Physics.Raycast(touchPoint, out contactPoint, 5)) {
				if (contactPoint.collider.name == "TriggerControl") {
					triggerHeldDown = true;
					cameraControlScript.SetNavigate(false);
					if (autoFireHold == false) {
						currentTapReference = triggerTapReference;
					}
					if (!isBusy) {
						if (hammerSoundHasTriggered) {
							PrepFireGun();
						}
						else {
							audio.PlayOneShot(emptyClick);
						}
						if (unlimitedAmmo && needsBump) {
							chambered = false;
						}
						StartCoroutine(triggerHold());
					}
				}
			}	
		}
	}

	/// <summary>
	/// With an empty magazine the trigger dry-fires and uncocks the gun. With ammo and the gun
	/// cocked, it fires, starts the auto-fire timer and takes one round.
	/// </summary>
	public virtual void PrepFireGun() {
		if (ammo == 0) {
			chambered = false;
			gunBody.animation.Play("FireEmpty");
			audio.PlayOneShot(letGo);
			slideCalc = 0;
			hammerSoundHasTriggered = false;
		}
		if (ammo > 0) {
			if (hammerSoundHasTriggered) {
				chambered = true;
				FireGun();
				StartCoroutine(ConstantFireTimer());
				if (ammo == 0) {
					chambered = false;
				}
				if (ammo > 0) {
					ammo = ammo - 1;
					UpdateClip();
				}
			}
		}
	}
	
	/// <summary>
	/// Plays the fire animation from its start, schedules a shell ejection, and triggers the muzzle
	/// flash or the silenced sound.
	/// </summary>
	public virtual void FireGun() {
		if (isTutorialOn && firstBulletFired == false) {
			firstBulletFired = false;
			StartCoroutine(FadeOut(TutorialTrigger));
		}
		if (ammo == 0) {
			TutorialStep(3);
		}
		
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		StartCoroutine(EjectShell());
		Flash();
	}
	
	/// <summary>
	/// After 0.065 s, takes the next shell from the pool of 14, resets its texture offset and
	/// replays its eject animation, then cycles the index. In slow motion the spin may randomly run
	/// at double speed. After a further 0.5 to 1.0 s, the landing sound plays from the next shell
	/// audio source in turn.
	/// </summary>
	public virtual IEnumerator EjectShell() {
		yield return new WaitForSeconds(.065f);
		GameObject ejectedShell = null;
		switch(ejectShellReference) {
			case 1: {
				ejectedShell = shell1;
				break;
			}
			case 2: {
				ejectedShell = shell2;
				break;
			}
			case 3: {
				ejectedShell = shell3;
				break;
			}
			case 4: {
				ejectedShell = shell4;
				break;
			}
			case 5: {
				ejectedShell = shell5;
				break;
			}	
			case 6: {
				ejectedShell = shell6;
				break;
			}	
			case 7: {
				ejectedShell = shell7;
				break;
			}
			case 8: {
				ejectedShell = shell8;
				break;
			}	
			case 9: {
				ejectedShell = shell9;
				break;
			}	
			case 10: {
				ejectedShell = shell10;
				break;
			}	
			case 11: {
				ejectedShell = shell11;
				break;
			}	
			case 12: {
				ejectedShell = shell12;
				break;
			}	
			case 13: {
				ejectedShell = shell13;
				break;
			}	
			case 14: {
				ejectedShell = shell14;
				break;
			}
		}
		ejectedShell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f, 0));
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		// Cycles 1..14: 14 % 14 is 0 and the increment gives 1, while 6 gives 7.
		ejectShellReference %= 14;
		ejectShellReference++;
		int spinSpeed = 0;
		if (isSlowMo) {
			// Integer Random.Range excludes the upper bound, so this is 0 or 1.
			spinSpeed = UnityEngine.Random.Range(0,2);
		}
		StartCoroutine(ShellSpin(ejectedShell, spinSpeed));
		// Gives 0 to 5, that is, 0 to 0.5 s of extra delay.
		float waitTime = UnityEngine.Random.Range(0,6);
		waitTime /= 10;
		yield return new WaitForSeconds(.5f + waitTime);
		//EJECT SHELL NOISE
		shellSoundMaker[shellSoundEmitter].Stop();
		// Stop comes before Play so a reused source restarts its clip; the index wraps to 0 at the
		// array length.
		shellSoundMaker[shellSoundEmitter].Play();
		shellSoundEmitter++;
		if (shellSoundEmitter == shellSoundMaker.Length) {
			shellSoundEmitter = 0;
		}
	}
	
	/// <summary>
	/// Steps the texture through an 8-column grid whose rows are one sixteenth apart. It first
	/// shows 8 rows at every column, or every other column when fast is 1, then 6 rows at every
	/// other column. With fast 0 that is 64 + 24 = 88 frames; with fast 1 it is 32 + 24 = 56.
	/// </summary>
	public virtual IEnumerator ShellSpin(GameObject shell, int fast) {
		yield return new WaitForSeconds(.02f);
		for(float j = 0; j < 8; j++) {
			for(float i = 0; i < 8; i+=1+fast) {
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f * i, j * -.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		for(float j = 0; j < 6; j++) {
			for(float i = 0; i < 8; i+=2) {
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f * i, j * -.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	/// <summary>
	/// Alternates between two rows, advancing one sixteenth in x per pair of frames over 31 steps.
	/// </summary>
	public virtual IEnumerator ShellSpinFast(GameObject shell) {
		yield return new WaitForSeconds(.02f);
		for(float i = 1; i < 32; i+=1) {
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.0625f * i, 0));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.0625f * i, -.0625f));
			yield return new WaitForSeconds(animationFrameTime);
		}
	}
	
	/// <summary>
	/// Shows the texture that matches ammo; values above 32 keep the current texture. With
	/// unlimited ammo, reaching 1 resets ammo to 33, so the count wraps: ammo 2 fires to 1, shows
	/// ammo1 and becomes 33, and the next shot leaves 32.
	/// </summary>
	public virtual void UpdateClip() {
		switch(ammo) {
			case 0: { clipIndicator.texture = ammo0; break; }
			case 1: { clipIndicator.texture = ammo1; if (unlimitedAmmo) { ammo = 33; } break; }
			case 2: { clipIndicator.texture = ammo2; break; }
			case 3: { clipIndicator.texture = ammo3; break; }
			case 4: { clipIndicator.texture = ammo4; break; }
			case 5: { clipIndicator.texture = ammo5; break; }
			case 6: { clipIndicator.texture = ammo6; break; }
			case 7: { clipIndicator.texture = ammo7; break; }
			case 8: { clipIndicator.texture = ammo8; break; }
			case 9: { clipIndicator.texture = ammo9; break; }
			case 10: { clipIndicator.texture = ammo10; break; }
			case 11: { clipIndicator.texture = ammo11; break; }
			case 12: { clipIndicator.texture = ammo12; break; }
			case 13: { clipIndicator.texture = ammo13; break; }
			case 14: { clipIndicator.texture = ammo14; break; }
			case 15: { clipIndicator.texture = ammo15; break; }
			case 16: { clipIndicator.texture = ammo16; break; }
			case 17: { clipIndicator.texture = ammo17; break; }
			case 18: { clipIndicator.texture = ammo18; break; }
			case 19: { clipIndicator.texture = ammo19; break; }
			case 20: { clipIndicator.texture = ammo20; break; }
			case 21: { clipIndicator.texture = ammo21; break; }
			case 22: { clipIndicator.texture = ammo22; break; }
			case 23: { clipIndicator.texture = ammo23; break; }
			case 24: { clipIndicator.texture = ammo24; break; }
			case 25: { clipIndicator.texture = ammo25; break; }
			case 26: { clipIndicator.texture = ammo26; break; }
			case 27: { clipIndicator.texture = ammo27; break; }
			case 28: { clipIndicator.texture = ammo28; break; }
			case 29: { clipIndicator.texture = ammo29; break; }
			case 30: { clipIndicator.texture = ammo30; break; }
			case 31: { clipIndicator.texture = ammo31; break; }
			case 32: { clipIndicator.texture = ammo32; break; }
		}
	}
	
	/// <summary>
	/// Unsilenced shots reuse the gunshot audio sources in turn, the same way the shells do.
	/// </summary>
	public virtual void Flash() {
		if (silenced) {
			audio.PlayOneShot(silencedGunShot);
		}
		else {
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			soundMaker[soundEmitter].Stop();
			soundMaker[soundEmitter].Play();
			soundEmitter++;
			if (soundEmitter == soundMaker.Length) {
				soundEmitter = 0;
			}
		}
	}
	
	/// <summary>
	/// Ejects the chambered round from the 7-bullet pool. It works like EjectShell, but without the
	/// initial delay and with sprite rows offset by 0.5, and it plays the full-round sound after
	/// 0.5 to 1.0 s.
	/// </summary>
	public virtual IEnumerator EjectBullet() {
		GameObject ejectedBullet = null;
		switch(ejectBulletReference) {
			case 1: {
				ejectedBullet = bullet1;
				break;
			}
			case 2: {
				ejectedBullet = bullet2;
				break;
			}
			case 3: {
				ejectedBullet = bullet3;
				break;
			}
			case 4: {
				ejectedBullet = bullet4;
				break;
			}
			case 5: {
				ejectedBullet = bullet5;
				break;
			}	
			case 6: {
				ejectedBullet = bullet6;
				break;
			}	
			case 7: {
				ejectedBullet = bullet7;
				break;
			}
		}
		ejectedBullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, .5f));
		ejectedBullet.active = true;
		ejectedBullet.animation.Rewind("Eject");
		ejectedBullet.animation.Play("Eject");
		ejectBulletReference %= 7;
		ejectBulletReference++;
		int spinSpeed = 0;
		if (isSlowMo) {
			spinSpeed = UnityEngine.Random.Range(0,2);
		}
		StartCoroutine(BulletSpin(ejectedBullet, spinSpeed));
		float waitTime = UnityEngine.Random.Range(0,6);
		waitTime /= 10;
		yield return new WaitForSeconds(.5f + waitTime);
		audio.PlayOneShot(shellFull);
	}

	public virtual IEnumerator BulletSpin(GameObject bullet, int fast) {
		yield return new WaitForSeconds(.02f);
		for(float j = 0; j < 8; j++) {
			for(float i = 0; i < 8; i+=1+fast) {
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f * i, (.5f + (j * -.0625f))));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		for(float j = 0; j < 6; j++) {
			for(float i = 0; i < 8; i+=2) {
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f * i, (.5f + (j * -.0625f))));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}
	
	/// <summary>
	/// Holds isFiring for 0.2 s after each trigger press, so CheckFireButton, CheckColliders and
	/// shake input cannot fire again in that time.
	/// </summary>
	public virtual IEnumerator triggerHold() {
		isFiring = true;
		yield return new WaitForSeconds(.2f);
		isFiring = false;
	}
	
	public virtual void CheckSlide() {
	}

	public virtual void ToggleFilteredTexture() {
	}
	
	public Vector3 swipeVector = Vector3.zero;
	public float speed = 5f;
	public float deceleration = .8f;
	/// <summary>
	/// Tracks a drag on the collider named SlideControl; slideCalc is the rest x plus how far the
	/// finger has moved since first contact. Example: rest 0, first contact 0.10 and finger now at
	/// 0.02 give slideCalc -0.08, which lies inside (-0.135, 0) and moves the slide there. Outside
	/// that range the slide stays put, but slideCalc still updates for Update's checks. Drags are
	/// ignored during a view flip.
	/// </summary>
	public virtual void SlideTouch() {
		Ray touchPoint = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit contactPoint = new RaycastHit();
		if (Physics.Raycast(touchPoint, out contactPoint, 5)) {
			if (contactPoint.collider.name == "SlideControl" && movingToOtherSide == false) {
				cameraControlScript.SetNavigate(false);
				if (!slideOffsetCalc) {
					slideOffset = contactPoint.point.x;
					slideOffsetCalc = true;
				}
				
				slideCalc = slideReturnPosition + contactPoint.point.x - slideOffset;
				if (slideCalc > -.135f && slideCalc < slideReturnPosition) {
					Vector3 position = slide.transform.position;
					position.x = slideCalc;
					slide.transform.position = position;
				}
				
				userSliding = true;
				// Set to Once while sliding; the release restores ClampForever.
				gunBody.animation.wrapMode = WrapMode.Once;
			}
		}
	}
	
	/// <summary>
	/// Sets the tutorial text for the step and, if the tutorial is on, fades in that step's marker
	/// and fades out the others. Positions are normalized screen coordinates, mirrored for the far
	/// side, where the arrow's x scale is negated so it points the other way.
	/// </summary>
	public virtual void TutorialStep(int newStep) {
		tutorialStep = newStep;	
		switch(tutorialStep) {
			case 1: {
				tutorialText.texture = tutorialStep1;
				if (viewNormal) {
					TutorialSlide.transform.position = new Vector3(0.5623f,0.6971f, 0);
					TutorialArrow.transform.position = new Vector3(0.4485f,0.6143f, -1);
					Vector3 scale = TutorialArrow.transform.localScale;
					scale.x = .0652f;
					TutorialArrow.transform.localScale = scale;
					arrowDestination = 0.291f;
				}
				else {
					TutorialSlide.transform.position = new Vector3(0.4255f,0.6971f, 0);
					TutorialArrow.transform.position = new Vector3(0.4485f,0.6143f, -1);
					Vector3 scale = TutorialArrow.transform.localScale;
					scale.x = -.0652f;
					TutorialArrow.transform.localScale = scale;
					arrowDestination = .6278f;
				}
				if (isTutorialOn) {
					if (TutorialSlide.enabled == false) {
						StartCoroutine(FadeIn(TutorialSlide));
					}
					if (TutorialArrow.enabled == false) {
						StartCoroutine(FadeIn(TutorialArrow));
					}
					if (arrowAnimating == false) {
						StartCoroutine(AnimateArrow());
					}
					if (TutorialTrigger.enabled) {
						StartCoroutine(FadeOut(TutorialTrigger));
					}
				}
				break;
			}
			case 2: {
				tutorialText.texture = tutorialStep2;
				if (viewNormal) {
					TutorialTrigger.transform.position = new Vector3(0.4080f,0.5150f, 0);
				}
				else {
					TutorialTrigger.transform.position = new Vector3(0.5835f,0.5150f, 0);
				}
				if (isTutorialOn) {
					if (TutorialTrigger.enabled == false) {
						StartCoroutine(FadeIn(TutorialTrigger));
					}
					if (TutorialArrow.enabled) {
						StartCoroutine(FadeOut(TutorialArrow));
					}
					if (TutorialSlide.enabled) {
						StartCoroutine(FadeOut(TutorialSlide));
					}
				}
				break;
			}
			case 3: {
				tutorialText.texture = tutorialStep3;
				if (isTutorialOn) {
					if (TutorialArrow.enabled) {
						StartCoroutine(FadeOut(TutorialArrow));
					}
					if (TutorialSlide.enabled) {
						StartCoroutine(FadeOut(TutorialSlide));
					}
					if (TutorialTrigger.enabled) {
						StartCoroutine(FadeOut(TutorialTrigger));
					}
				}
				break;
			}
			case 4: {
				tutorialText.texture = tutorialStep4;
				if (isTutorialOn) {
					if (TutorialArrow.enabled) {
						StartCoroutine(FadeOut(TutorialArrow));
					}
					if (TutorialSlide.enabled) {
						StartCoroutine(FadeOut(TutorialSlide));
					}
					if (TutorialTrigger.enabled) {
						StartCoroutine(FadeOut(TutorialTrigger));
					}
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Shows the texture and raises alpha from 0 by 0.025 per frame to about 0.475, roughly 20
	/// frames, then fixes it at 0.5.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn) {
		Color color = fadeIn.color;
		color.a = 0;
		fadeIn.color = color;
		fadeIn.enabled = true;
		for (float f = 0f; f < 0.5f; f+=.025f) {
			color = fadeIn.color;
			color.a = f;
			fadeIn.color = color;
			yield return null;
		}
		color = fadeIn.color;
		color.a = .5f;
		fadeIn.color = color;
	}
	
	/// <summary>
	/// Lowers alpha by 0.025 per frame and disables the texture. It then restores alpha to 0.5, so
	/// a later direct enable, as AnimateArrow does, shows it at the usual tutorial opacity.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut) {
		Color color;
		for (float f = .5f; f > 0; f-=.025f) {
			color = fadeOut.color;
			color.a = f;
			fadeOut.color = color;
			yield return null;
		}
		fadeOut.enabled = false;
		color = fadeOut.color;
		color.a = .5f;
		fadeOut.color = color;
	}
	public StenCameraControl cameraControlScript;
	
	public AnimatedTextureUV newMuzzleAnimationScript;
	
	/// <summary>
	/// Fills the camera-control and muzzle-flash script references that Start, Zoom, SlowMo and
	/// Flash dereference, and hides the muzzle flash.
	/// </summary>
	public virtual void Main () {
		cameraControlScript = mainCamera.GetComponent(typeof(StenCameraControl)) as StenCameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
	
    public GameObject shell1;

    public GameObject shell2;

    public GameObject shell3;

    public GameObject shell4;

    public GameObject shell5;

    public GameObject shell6;

    public GameObject shell7;

    public GameObject shell8;

    public GameObject shell9;

    public GameObject shell10;

    public GameObject shell11;

    public GameObject shell12;

    public GameObject shell13;

    public GameObject shell14;

    public GameObject bullet1;

    public GameObject bullet2;

    public GameObject bullet3;

    public GameObject bullet4;

    public GameObject bullet5;

    public GameObject bullet6;

    public GameObject bullet7;

    public GameObject bullet8;
	
	public Vector3 originalCameraPosition;
	
	/// <summary>
	/// Pools of audio sources used in turn for gunshots and shell landings, so a new sound only
	/// cuts off the one from that many plays earlier.
	/// </summary>
	public AudioSource[] soundMaker;
	
	public AudioSource[] shellSoundMaker;
	
	/// <summary>
	/// Next index into soundMaker and shellSoundMaker; each wraps to 0 when it reaches its array's
	/// length.
	/// </summary>
	private int soundEmitter = 0;
	
	private int shellSoundEmitter = 0;
}
