/*
 * Drives an interactive pistol model on a touch screen. Each press is hit-tested against GUI
 * textures and, through physics raycasts, against colliders named SlideControl and TriggerControl,
 * while a sharp shake of the device fires or seats a waiting magazine. Update sends each press to
 * a group of Check methods chosen by whether the settings or accessories menu is open, drags the
 * slide or trigger while the finger is held, and on release either chambers a round or returns the
 * parts to rest. All four firing paths share the same ammo and chambered bookkeeping and start
 * triggerHold, whose isFiring and slideHold flags briefly block further shots and slide drags.
 * Coroutines animate zoom, the 180-degree view flip, reload, shell and bullet ejection and the
 * tutorial hints, guarded by shared flags such as isBusy, zooming and movingToOtherSide, and
 * mirror zoom and slow-motion state into the camera control and muzzle flash scripts.
 */
using UnityEngine;

[System.Serializable]
public class OldColtConversionConstructor : MonoBehaviour {
	
	/// <summary>
	/// Stays false until the first mouse-up, which only sets it; until then presses, Escape and
	/// Menu are all ignored, so the release that started the scene does nothing.
	/// </summary>
	public bool firstTouch;
	/// <summary>
	/// Screen position of the latest press; every Check method hit-tests its GUI texture against
	/// this point rather than the live mouse position.
	/// </summary>
	private Vector3 fingerPos;
	
	//	GAME OBJECTS:
	public GameObject gunBody;
	public GameObject gunFront;
	public GameObject gunBack;
	public GameObject slideOtherSide;
	public GameObject slide;
	public GameObject trigger;
	public GameObject innerBarrel;
	public GameObject magazineBullet;
	public GameObject TouchPad;
	public GameObject newMuzzleFlash;
	public GameObject clipFull;

	public Camera mainCamera;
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
	public GUITexture GUIPanelBottom;
	public GUITexture GUIOtherSide;
	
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

	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	public Texture2D tutorialStep5;
	public GUITexture TutorialArrow;
	public GUITexture TutorialTrigger;
	/// <summary>
	/// Current tutorial stage from 1 to 5, written by TutorialStep; AnimateArrow keeps moving the
	/// arrow only while this stays 1.
	/// </summary>
	public int tutorialStep = 1;
	
	public bool isTutorialOn;
	public bool arrowAnimating = false;
	/// <summary>
	/// Screen x the tutorial arrow eases toward, set by step 1: 0.12 in the normal view and 0.76 in
	/// the reversed view.
	/// </summary>
	public float arrowDestination;
	public bool firstBulletFired;
	public Transform cameraTransform;
	
	public GUITexture clipIndicator;
	public Texture2D unfilteredTexture;
	public Texture2D filtered512;
	
	public Texture2D ammoBumpReverse;
	public Texture2D ammoBump;
	public Texture2D ammo7;
	public Texture2D ammo6;
	public Texture2D ammo5;
	public Texture2D ammo4;
	public Texture2D ammo3;
	public Texture2D ammo2;
	public Texture2D ammo1;
	public Texture2D ammo0;
	
	//for slider:
	private int downX, downY, upX, upY;
	private int mouseX, mouseY;
	private float touch1, touch2, touch3;
	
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
	
	public bool isSettingsMenu = false;
	public bool isAccessoriesMenu = false;
	public bool isSwiping = false;
	public bool isFiring = false;
	/// <summary>
	/// True while ToggleSettings runs (one frame) and while Reload plays; it blocks firing,
	/// reloading and opening the settings menu.
	/// </summary>
	public bool isBusy = false;
	public bool userSliding = false;
	public bool triggerSliding = false;
	/// <summary>
	/// True when a round sits in the chamber; every firing path needs it, otherwise only the empty
	/// click plays.
	/// </summary>
	public bool chambered = false;
	public bool unlimitedAmmo = false;
	public bool regularThumbstick;
	public bool triggerPulledBack = false;
	public bool silenced = false;
	public bool textureFiltered = false;
	/// <summary>
	/// Set by triggerHold for 0.7 seconds of game time after a shot; while true, Update skips
	/// SlideTouch, so the slide cannot be dragged during the recoil animation.
	/// </summary>
	public bool slideHold = false;

	public bool movingToOtherSide = false;
	public bool viewNormal = true;
	/// <summary>
	/// Extra camera z offset added to originalCameraPosition: 0 in the normal view, 3.5 in the
	/// reversed view, and 1.72 during the first phase of a flip.
	/// </summary>
	public float viewDifferentOffset = 0;
	public float viewHeightJumpOffset = 0;
	public bool zooming = false;
	public bool zoomedIn = false;
	public bool zoomedOut = false;
	public bool isSlowMo = false;
	
	public bool slideOffsetCalc = false;
	public bool triggerOffsetCalc = false;
	public bool hammerSoundHasTriggered = false;
	/// <summary>
	/// Set when Reload has shown the new magazine; the next shake or reload tap seats it through
	/// Bump and clears this flag first.
	/// </summary>
	public bool needsBump = false;
	/// <summary>
	/// Set when the last round is fired and the slide locks back; topLockOffset (0.108) is then
	/// subtracted in SlideTouch so a new drag starts from the locked-back position.
	/// </summary>
	public bool topLock = false;
	
	/// <summary>
	/// Rounds left in the magazine, 0 to 7, not counting the chambered one; UpdateClip turns the
	/// value into the clip texture.
	/// </summary>
	public int ammo = 7;
	public int zoomDirection = 0;
	public int zoomPivot = 0;
	/// <summary>
	/// Index from 1 to 6 of the pooled ejected-shell object used next; EjectShell advances it
	/// cyclically (ejectBulletReference works the same way for live rounds).
	/// </summary>
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	public float slideOffset = 0;
	public float slideCalc = 0;
	public float slideReturnPosition = 0;
	public float triggerOffset = 0;
	public float triggerCalc = 0;
	public float triggerReturnPosition = 0;
	public float localTriggerReturnPosition = 0;
	/// <summary>
	/// 1 normally and 0.25 in slow motion; lerp speeds are divided by it and many coroutine waits
	/// are multiplied by it.
	/// </summary>
	public float slowMoFactor = 0;
	public float inputAcceleration = 0;
	/// <summary>
	/// Low-pass filtered acceleration for each axis, updated in FixedUpdate and subtracted from the
	/// raw reading to isolate sudden movement.
	/// </summary>
	public float myAccelerometer1 = 0;
	public float myAccelerometer2 = 0;
	public float myAccelerometer3 = 0;
	/// <summary>
	/// Time of the last shake action; FixedUpdate ignores further shakes for 0.5 seconds after it.
	/// </summary>
	public float lastTime = 0;
	public float topLockOffset = 0;
	/// <summary>
	/// Delay between sprite frames in ShellSpin and BulletSpin: 0.016 at start, 0.008 in slow
	/// motion and 0.020 after leaving it.
	/// </summary>
	public float animationFrameTime = 0.016f;

	public Vector3 originalCameraPosition;
	public OldColtConversionCameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	
	public float speed = 5.0f;  // inertia
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;
	
	//ejecting shell instances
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
	/// Ends the FlurryAndroid analytics session when the app is paused, keeping a 120000 ms window
	/// in which the session may continue, and starts a session again on resume.
	/// </summary>
	public virtual void OnApplicationPause ( bool paused  ){
		if(true == paused){
			FlurryAndroid.setContinueSessionMillis(120000L);
			FlurryAndroid.onEndSession();
		}
		else{
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
		}
	}
	
	
	/// <summary>
	/// Puts the scene into its default state: a full magazine, no slow motion, menus hidden and the
	/// thumbstick direction restored. PlayerPrefs.GetFloat returns 0 for a missing key, so on first
	/// launch the else branch selects the regular direction.
	/// </summary>
	public virtual void Start () {
		FlurryAndroid.onPageView();
		FlurryAndroid.logEvent("Launched Gun - M1911",false);
		
		// Cached once here; Update, Zoom and ReturnCamera all ease the camera toward positions
		// relative to this point.
		originalCameraPosition = mainCamera.transform.position;
			
		slowMoGUI.texture = fastMo2DTexture;
		ammo = 7;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// Must run before any slide or trigger drag, because SlideTouch clamps against the cached
		// return positions and mouse-up restores them.
		cacheReturnPosition();
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		
		float thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		if(thumbstickDirection == -1f){
			cameraControlScript.thumbstickDirection = -1f;
			thumbstickControlGUI.texture = invertedControlTexture;
			regularThumbstick = false;
		}
		else{
			cameraControlScript.thumbstickDirection = 1f;
			thumbstickControlGUI.texture = regularControlTexture;
			regularThumbstick = true;
		}
		animationFrameTime = 0.016f;
		// Parenting the flash to the gun front makes it follow the gun model.
		newMuzzleFlash.transform.parent = gunFront.transform;
		// Time.timeScale is global and survives scene loads, so it is reset here together with
		// slowMoFactor.
		Time.timeScale = 1;
		slowMoFactor = 1;
	}
	
	/// <summary>
	/// Records the resting world x of the slide and trigger and the trigger's local x; SlideTouch
	/// measures drags from the world values and mouse-up snaps the parts back to them.
	/// </summary>
	public virtual void cacheReturnPosition () {
		slideReturnPosition = slide.transform.position.x;
		localTriggerReturnPosition = trigger.transform.localPosition.x;
		triggerReturnPosition = trigger.transform.position.x;
	}
	
	/// <summary>
	/// Detects a shake once per physics step. Each axis keeps a running average (new = 0.1 × raw +
	/// 0.9 × old), so slow changes such as gravity settle into the average and drop out of the
	/// difference taken below.
	/// </summary>
	public void FixedUpdate () {
		
		//	FIRE OR SEAT THE MAGAZINE
		//	WHEN THE USER SHAKES THE PHONE
	    myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * (1.0f - 0.1f);
	    myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * (1.0f - 0.1f);
	    myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * (1.0f - 0.1f);
	    // High-pass part of the reading. Example: with the average settled at 1.0 and raw x
	    // jumping to 3.0, the average becomes 1.2 and x is 1.8; a magnitude of 2.2 g or more
	    // counts as a shake.
	    float x = Input.acceleration.x - myAccelerometer1;
	    float y = Input.acceleration.y - myAccelerometer2;
	    float z = Input.acceleration.z - myAccelerometer3;
	    float accelerationMagnitude = Mathf.Sqrt(x * x + y * y + z * z);
		
		if(accelerationMagnitude >= 2.2f){
		    if(Time.time > lastTime + 0.5f){
				// A shake either fires, when no magazine is waiting, or seats the waiting
				// magazine; the second test sees the flag before it is cleared, so both never
				// happen on one shake.
				if(needsBump == false && isFiring == false && isBusy == false)
					FireFromButton();
				if(needsBump == true){
					needsBump = false;
					Bump();
				}
				lastTime = Time.time;
			}
		}
	}
	
	public void Update () {
		
		//	SET ORIGIN POINT OF CAMERA BASED ON VIEW CHANGE EITHER FROM ZOOM OR 180* CHANGES
		
		if(zoomedIn == true){
			// Eases the camera each frame toward the target for the current zoom state. The factor
			// deltaTime × 25 / slowMoFactor undoes the 0.25 time scale in slow motion: at 60 fps
			// deltaTime is 0.0167 normally and about 0.0042 in slow motion, giving a factor of
			// about 0.42 in both cases.
			if(mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset){
				mainCamera.transform.position = new Vector3(mainCamera.transform.position.x,mainCamera.transform.position.y,Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor));
			}
		}
		else if(zoomedOut == true){
			// Zoomed-out view: the camera also shifts 0.23 along x and is lifted by
			// viewHeightJumpOffset during a flip.
			if(mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f,0,viewDifferentOffset)){
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
			}
		}
		else if(zoomedIn == false && zoomedOut == false){
			// Normal view: the easing is skipped while the silencer is on.
			if(mainCamera.transform.position != originalCameraPosition + new Vector3(0,0,viewDifferentOffset)){
				if(silenced == false)
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
			}
		}
		
		//	KEYBOARD COMMANDS :KEY		ACTION
		//	Escape						back to menu
		
		if(Input.GetKeyUp(KeyCode.Escape) && firstTouch == true){
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel","GunSelection4");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		
		if(Input.GetKeyUp(KeyCode.Menu) && firstTouch == true){
			audio.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
		}
		
		//	AFTER A MAGAZINE BUMP (RELOAD),
		//	SEND SLIDE BACK ON FIRST TOUCH AND TRIGGER LOCK SOUND
		
		if(userSliding == true && slideCalc < -0.095f && hammerSoundHasTriggered == false){
			slide.transform.position = new Vector3(-0.105f, slide.transform.position.y, slide.transform.position.z);
			audio.PlayOneShot(pullBack);
			hammerSoundHasTriggered = true;
			
			if(ammo > 0)
				TutorialStep(2);
			else
				TutorialStep(4);
			
			if(chambered == true && isFiring == false)
				StartCoroutine(EjectBullet());
		}
		
		//	SET FIRST OBJECT TOUCHED
		
		if (Input.GetMouseButtonDown(0) && firstTouch == true){
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
				fingerPos = Input.mousePosition;
				if(isSettingsMenu == false){
					CheckTutorial();
					CheckOtherSide();
					CheckZoom();
					CheckSettings();
					CheckFireButton();
					CheckReloadButton();
					// Tapping the trigger collider fires only when not zoomed in; when zoomed in,
					// the trigger is dragged in SlideTouch instead.
					if(zoomedIn == false)
						CheckColliders();
				}
				else if(isAccessoriesMenu == true){
					CheckSettings();
					CheckCloseSettings();
					CheckBackToGunSelection();
				}
				else{
					CheckSlowMo();
					CheckLimitedAmmo();
					CheckThumbstick();
					CheckCloseSettings();
					CheckSettings();
					CheckBackToGunSelection();
				}
		}

		// Releasing the finger ends drags and resets the fire button texture. The first release in
		// the scene only arms input.
		if (Input.GetMouseButtonUp(0)){
			if(firstTouch == true){
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
							
				GUIFireButton.texture = fireButtonInactiveGUI;
				cameraControlScript.SetNavigate(true);
				
				if(isSettingsMenu == false){
					//	SLIDE BACK IN PLACE	AND RELEASE ALL SLIDE LOGIC
					if(userSliding == true){
						// Volume of the release sound scales with how far back the slide sits.
						// Example: slideCalc -0.04 gives 0.04 / 0.08 = 0.5; -0.1 is clamped to
						// 0.08 and plays at full volume.
						float soundCalc = -slideCalc;
							soundCalc = Mathf.Clamp(soundCalc, 0.0f, 0.08f);
							soundCalc = soundCalc/0.08f;
						
						userSliding = false;
						audio.PlayOneShot(letGo, soundCalc);
						topLock = false;
						topLockOffset = 0;

						// Only a full pull, one that played the pull sound, cycles the action:
						// with rounds left it feeds one into the chamber, and with an empty
						// magazine the chamber stays empty.
						if(hammerSoundHasTriggered == true){
							if(ammo == 0)
								chambered = false;
							if(ammo > 0){
								chambered = true;
								ammo --;
								UpdateClip();
								TutorialStep(3);
							}
						}
						hammerSoundHasTriggered = false;
						slideOffsetCalc = false;
						slide.transform.position = new Vector3(slideReturnPosition, slide.transform.position.y, slide.transform.position.z);
					}
					//	RETURN TRIGGER BACK TO ORIGIN AND RELEASE ALL TRIGGER LOGIC
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					trigger.transform.localPosition = new Vector3(localTriggerReturnPosition, trigger.transform.localPosition.y, trigger.transform.localPosition.z);
				}
			}
			else
				firstTouch = true;
		}

		//	TRIGGERS SLIDE CALCULATION
		
		if (Input.GetMouseButton(0) && firstTouch == true){
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
				if(isSettingsMenu == false && slideHold == false)
					SlideTouch();
		}
		
		
		
	}
	
	//	WHEN RETURN TO GUN SELECTION BUTTON IS PRESSED
	
	public virtual void CheckBackToGunSelection () {
		// Hit-tests the gun-selection button and, on a hit, leaves the scene the same way Escape
		// does.
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos)){
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel","GunSelection4");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}
	
	//	ZOOM CONTROLLER
	
	public virtual void CheckZoom () {
		// The zooming flag stops a new Zoom coroutine from starting while one is still animating.
		if (GUIZoomButton.guiTexture.HitTest(fingerPos)){
			if(zooming == false){
				StartCoroutine(Zoom());
				cameraControlScript.SetNavigate(false);
			}
		}
	}
	
	//	ZOOM FUNCTION
	
	public virtual System.Collections.IEnumerator Zoom () {
		// Moves one step through a zoom cycle. Without the silencer the cycle is normal, zoomed
		// in, normal; with the silencer it is normal, zoomed in, zoomed out (a wide 27.75 field of
		// view with the filtered texture), normal. Each branch steps the field of view once per
		// 0.016 × slowMoFactor seconds of game time, then sets an exact final value.
		if(zoomedOut == true){
			zooming = true;
			zoomedOut = false;
			cameraControlScript.zoomedOut = false;
			if(silenced == true)
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			
			GUIZoomButton.texture = zoomButtonInactiveGUI;
			SetFilteredTexture(unfilteredTexture);
			// From zoomed out back to normal: fov 27.75, 26.75 … 19.75 is nine steps, then 18.25;
			// the unfiltered texture is restored first.
			for(float fov = 27.75f; fov > 19; fov -= 1){
				mainCamera.fieldOfView = fov;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0,0,viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		}
		else if(zoomedIn == true){
			if(silenced == true){//silenced
				zooming = true;
				zoomedIn = false;
				zoomedOut = true;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.zoomedOut = true;
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				
				GUIZoomButton.texture = zoomButtonInactiveGUI;
				SetFilteredTexture(filtered512);
				// From zoomed in to zoomed out with the silencer: fov 9 to 26 is eighteen steps,
				// then 27.75, with the camera eased toward the 0.23 side offset.
				for(int fov = 9; fov < 27; fov += 1){
					mainCamera.fieldOfView = fov;
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f,0,viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
					yield return new WaitForSeconds(0.016f * slowMoFactor);
				}
				mainCamera.fieldOfView = 27.75f;
				zooming = false;
			}
			else{//normal
				zooming = true;
				zoomedIn = false;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				
				GUIZoomButton.texture = zoomButtonInactiveGUI;
				
				// From zoomed in back to normal without the silencer: fov 9 to 17 is nine steps,
				// then 18.25.
				for(int fov = 9; fov < 18; fov += 1){
					mainCamera.fieldOfView = fov;
					yield return new WaitForSeconds(0.016f * slowMoFactor);
				}
				mainCamera.fieldOfView = 18.25f;
				zooming = false;
			}
		}
		else{
			// Turns the tutorial off before zoomedIn is set; ToggleTutorialObjects therefore sees
			// zoomedIn as false and does not start a second Zoom.
			if(isTutorialOn == true)
				ToggleTutorialObjects();
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			
			GUIZoomButton.texture = zoomButtonActiveGUI;
			
			// From normal to zoomed in: fov 18.2, 17.2 … 10.2 is nine steps, then 9.175, with the
			// camera eased toward a fixed offset.
			for(float fov = 18.2f; fov > 10; fov -= 1){
				mainCamera.fieldOfView = fov;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.0537082f,0.0449276f,viewDifferentOffset), Time.deltaTime * 25);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}
	}
	
	//	CHECK SLOW MO
	
	public virtual void CheckSlowMo () {
		// Hit-tests the slow-motion toggle; on a hit it switches mode and stops camera navigation
		// for this press.
		if (slowMoGUI.guiTexture.HitTest(fingerPos)){
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	//	SLOW MO FUNCTION
	
	public virtual void SlowMo () {
		// Switches slow motion on or off. Time.timeScale 0.25 also stretches every WaitForSeconds,
		// so the 0.008 frame delay lasts about 0.032 real seconds. The 0.25 factor is pushed to
		// the touch pad and the muzzle animation so they stay in step.
		if(isSlowMo == true){
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.texture = fastMo2DTexture;
			
			audio.pitch = 1;
			Time.timeScale = 1;
			slowMoFactor = 1;
			cameraControlScript.speed = 1;
			animationFrameTime = 0.020f;
		}
		else if(isSlowMo == false){
			audio.PlayOneShot(menuSound2);
			isSlowMo = true;
			newMuzzleAnimationScript.isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			slowMoGUI.texture = slowMo2DTexture;
			
			Time.timeScale = 0.25f;
			slowMoFactor = 0.25f;
			audio.pitch = 0.75f;
			cameraControlScript.speed = 2;
			animationFrameTime = 0.008f;
		}
	}
	
	//	CHECK LIMITED AMMO
	
	public virtual void CheckLimitedAmmo () {
		// Hit-tests the ammo-mode toggle; on a hit it switches mode and stops camera navigation
		// for this press.
		if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos)){
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Switches unlimited ammo on or off. Turning it on refills the magazine to 7; from then on
	/// UpdateClip raises a count of 1 to 8. Example: 2 → shot → 1 (shown as one round, stored as 8)
	/// → shot → 7.
	/// </summary>
	public virtual void LimitAmmo () {
		if(unlimitedAmmo == true){
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.texture = limitedAmmoTexture;
		}
		else{
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
			ammo = 7;
			UpdateClip();
		}
	}
	
	//	CHECK THUMBSTICK
	
	public virtual void CheckThumbstick () {
		// Hit-tests the thumbstick toggle; on a hit it switches direction and stops camera
		// navigation for this press.
		if (thumbstickControlGUI.guiTexture.HitTest(fingerPos)){
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Flips the thumbstick direction and saves it under thumbstickDirection in PlayerPrefs, where
	/// Start reads it back on the next launch.
	/// </summary>
	public virtual void SetThumbstick () {
		if(regularThumbstick == true){
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1f);
			cameraControlScript.thumbstickDirection = -1f;
			thumbstickControlGUI.texture = invertedControlTexture;
		}
		else{
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1f);
			cameraControlScript.thumbstickDirection = 1f;
			thumbstickControlGUI.texture = regularControlTexture;
		}
	}
	
	//	RESET CAMERA TO ORIGIN
	
	public virtual System.Collections.IEnumerator ReturnCamera () {
		// Eases the camera toward its cached origin over 31 steps, each waiting 0.016 ×
		// slowMoFactor seconds of game time.
		for(int i = 1; i < 32; i ++){
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
	}

	//	CHECK FOR OTHER SIDE COLLIDERS
	
	public virtual void CheckOtherSide () {
		// A flip already in progress blocks a new one.
		if (otherSideGUI.guiTexture.HitTest(fingerPos) && movingToOtherSide == false)
			StartCoroutine(ToggleOtherSide());
	}
	
	//	TURN 180* SIDE OF GUN AND ADJUST ACCORDINGLY
	
	public virtual System.Collections.IEnumerator ToggleOtherSide () {
		// Turns the view around in two phases. First, the 1.72 and 0.175 offsets let Update start
		// easing the camera away and up. After 0.25 × slowMoFactor seconds it swaps which gun
		// halves render, mirrors the clip indicator through a negative x scale, yaws the camera by
		// 180 degrees and sets the final offset. A further 0.2 seconds pass before another flip,
		// or a slide drag, is allowed.
		movingToOtherSide = true;
		if(viewNormal == true){
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBack.renderer.enabled = true;
			slideOtherSide.renderer.enabled = true;
			// A magazine waiting to be seated shows its bump texture in the orientation that
			// matches the new side.
			if(needsBump == true)
				clipIndicator.texture = ammoBumpReverse;
			gunFront.renderer.enabled = false;
			slide.renderer.enabled = false;
			clipIndicator.transform.localScale = new Vector3(-0.15f,0.375f,1);
			if(isTutorialOn == true)
				TutorialStep(tutorialStep);
			mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 180, mainCamera.transform.localEulerAngles.z);
			viewDifferentOffset = 3.5f;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
		else{
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBack.renderer.enabled = false;
			slideOtherSide.renderer.enabled = false;
			if(needsBump == true)
				clipIndicator.texture = ammoBump;
			gunFront.renderer.enabled = true;
			slide.renderer.enabled = true;
			if(isTutorialOn == true)
				TutorialStep(tutorialStep);
			clipIndicator.transform.localScale = new Vector3(0.15f,0.375f,1);
			mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 0, mainCamera.transform.localEulerAngles.z);
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
	}
	
	//	CHECK SETTINGS MENU
	
	public virtual void CheckSettings () {
		// Opens the menu only when it is closed and nothing holds isBusy.
		if (GUISettingsButton.guiTexture.HitTest(fingerPos) && isSettingsMenu == false && isBusy == false)
			StartCoroutine(ToggleSettings());
	}
	
	//	TOGGLE SETTINGS MENU
	
	public virtual System.Collections.IEnumerator ToggleSettings () {
		// Opens or closes the settings menu. The first part runs at once inside StartCoroutine;
		// the yield keeps isBusy set until the next frame, which blocks firing and reopening the
		// menu on the same press. Opening hides the flip button and switches the tutorial off;
		// closing the accessories menu leaves the other settings textures as they were.
		isBusy = true;
		if(isSettingsMenu == true){
			if(isAccessoriesMenu == true){
				audio.PlayOneShot(menuSound1);
				isSettingsMenu = false;
				isAccessoriesMenu = false;
				accessoriesMenuGUI.enabled = false;
			}
			else{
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
		else{
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			GUISettingsButton.texture = settingsButtonActiveGUI;
			settingsMenuGUI.enabled = true;
			topMenuGUI.enabled = true;
			slowMoGUI.enabled = true;
			otherSideGUI.enabled = false;
			unlimitedAmmoGUI.enabled = true;
			thumbstickControlGUI.enabled = true;
			if(isTutorialOn == true)
				ToggleTutorialObjects();
		}
		yield return null;
		isBusy = false;
	}
	
	//	CLOSE SETTINGS MENU
	
	public virtual void CheckCloseSettings () {
		// Any tap outside the settings panel closes it, except a tap on the gun-selection button,
		// which CheckBackToGunSelection handles instead.
		if (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu == true && !GUIControlSelectGun.guiTexture.HitTest(fingerPos))
			StartCoroutine(ToggleSettings());
	}
	
		
	//	CHECK TUTORIAL
	
	public virtual void CheckTutorial () {
		// Hit-tests the tutorial button and switches the tutorial on or off.
		if (GUITutorialButton.guiTexture.HitTest(fingerPos))
			ToggleTutorialObjects();
	}
	
	//	DISABLE FIRST MODE GUI ELEMENTS
	
	public virtual void ToggleTutorialObjects () {
		// Turning the tutorial on first leaves slow motion and zoom, then shows the hints for the
		// stored step. Turning it off hides the text and both hint textures and puts the arrow
		// back at x = 0.5.
		if(isTutorialOn == false){
			if(isSlowMo == true)
				SlowMo();
			GUITutorialButton.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.enabled = true;
			if(zoomedIn == true)
				StartCoroutine(Zoom());
			TutorialStep(tutorialStep);
		}
		else{
			isTutorialOn = false;
			GUITutorialButton.texture = tutorialButtonInactiveGUI;
			tutorialText.enabled = false;
			TutorialArrow.enabled = false;
			TutorialArrow.transform.position = new Vector3(0.5f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z);
			TutorialTrigger.enabled = false;
		}
	}
	
	//	ANIMATE TUTORIAL ARROW TO GIVE USER DIRECTION
	
	public virtual System.Collections.IEnumerator AnimateArrow () {
		// Eases the arrow's screen x toward arrowDestination about every 0.016 seconds of game
		// time, until the tutorial leaves step 1 or is switched off. The lerp factor is divided by
		// slowMoFactor in the same way as the camera easing in Update.
		TutorialArrow.enabled = true;
		Transform arrowTransform = null;
		arrowTransform = TutorialArrow.transform;
		while(tutorialStep == 1 && isTutorialOn == true){
			float calculation = 0;
			calculation = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
			arrowTransform.position = new Vector3(calculation, arrowTransform.position.y, arrowTransform.position.z);
			yield return new WaitForSeconds(0.016f);
		}
	}
	
	//	CHECK FIRE BUTTON
	
	public virtual void CheckFireButton () {
		// The button fires only outside the settings transition and outside the 0.2 second hold
		// that follows a shot.
		if(GUIFireButton.guiTexture.HitTest(fingerPos) && isBusy == false && isFiring == false){
			FireFromButton();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	//	ACTIVATES SHOOT BUTTON AND PREVENTS BULLET JAM
	
	public virtual void FireFromButton () {
		// Fires if a round is chambered, otherwise plays the empty click. FireGun reads ammo
		// before the decrement, so a magazine of 7 plus a chambered round gives 8 shots: at ammo 1
		// the shot leaves 0 with the chamber still full, and the next shot plays FireLock and
		// empties the chamber. The active button texture is reset on mouse-up.
		if(isBusy == false){
			if(chambered == true){
				FireGun();
				if(ammo == 0)
					chambered = false;
				
				if(ammo > 0){
					ammo --;
					UpdateClip();
				}
				
				if(unlimitedAmmo == true && needsBump == true)
					chambered = false;
				
				StartCoroutine(triggerHold());
			}
			else
				audio.PlayOneShot(emptyClick);
			
			GUIFireButton.texture = fireButtonActiveGUI;
		}
	}
	
	/// <summary>
	/// The same button either starts a reload or, when a new magazine is already waiting, seats it.
	/// </summary>
	public virtual void CheckReloadButton () {
		if(GUIControlReload.guiTexture.HitTest(fingerPos)){
			if(needsBump == false){
				cameraControlScript.SetNavigate(false);
				StartCoroutine(Reload());
			}
			else{
				needsBump = false;
				Bump();
			}
		}
	}
	
	/// <summary>
	/// Plays the magazine-drop animation (the top-lock variant while the slide is locked back) and
	/// sets isBusy for 0.6 seconds of game time. It then shows the magazine round and the bump
	/// indicator for the current side, and waits for Bump. The chambered round is left as it is.
	/// </summary>
	public virtual System.Collections.IEnumerator Reload () {
		// Ammo is cleared only when the reload is not blocked by isBusy or isFiring.
		if(isBusy == false && isFiring == false){
			ammo = 0;
			isBusy = true;
			if(topLock == false){
				gunBody.animation.Rewind("Reload");
				gunBody.animation.Play("Reload");
			}
			else{
				gunBody.animation.Rewind("ReloadToplock");
				gunBody.animation.Play("ReloadToplock");
			}
			audio.PlayOneShot(reload1);
			yield return new WaitForSeconds(0.3f);
			magazineBullet.renderer.enabled = true;
			yield return new WaitForSeconds(0.3f);
			audio.PlayOneShot(reload2);
			if(viewNormal == true)
				clipIndicator.texture = ammoBump;
			else
				clipIndicator.texture = ammoBumpReverse;
			isBusy = false;
			needsBump = true;
			TutorialStep(5);
		}
	}
	
	/// <summary>
	/// Seats the magazine with 7 rounds. If the chamber is empty the tutorial returns to step 1
	/// (rack the slide); otherwise it goes to step 3 (ready to fire).
	/// </summary>
	public virtual void Bump () {
		ammo = 7;
		audio.PlayOneShot(reload3);
		clipIndicator.texture = ammo7;
		if(topLock == false){
			gunBody.animation.Rewind("Bump");
			gunBody.animation.Play("Bump");	
		}
		else{
			gunBody.animation.Rewind("BumpToplock");
			gunBody.animation.Play("BumpToplock");
		}
		
		if(chambered == false)
			TutorialStep(1);
		else
			TutorialStep(3);
	}
	
	/// <summary>
	/// Casts a ray up to 5 units from the main camera through the touch point. Only a hit on the
	/// TriggerControl collider does anything: it runs the same firing bookkeeping as
	/// FireFromButton.
	/// </summary>
	public virtual void CheckColliders () {
		if(isFiring == false){
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast (ray, out hit, 5)) {
				Transform objectHit = hit.transform;
				if(hit.collider.name == "TriggerControl"){
					cameraControlScript.SetNavigate(false);
					//fire gun:
					if(isBusy == false){
						if(chambered == true){
							FireGun();
							
							if(ammo == 0)
								chambered = false;
							
							if(ammo > 0){
								ammo --;
								UpdateClip();
							}
							
							if(unlimitedAmmo == true && needsBump == true)
								chambered = false;
							
							StartCoroutine(triggerHold());
						}
						else{
							audio.PlayOneShot(emptyClick);
						}
					}
				} 
			}
		}
	}
	
	//	SHOOTS THE GUN
	public virtual void FireGun () {
		
		// The first shot after tutorial step 3 fades out the trigger hint; step 3 clears
		// firstBulletFired again.
		if(isTutorialOn == true && firstBulletFired == false){
			firstBulletFired = true;
			StartCoroutine(TriggerFade());
		}
		
		// Firing the last round (ammo already 0 here) plays the locking animation and sets topLock
		// with its 0.108 drag offset.
		if(ammo == 0){
			gunBody.animation.Rewind("FireLock");
			gunBody.animation.Play("FireLock");
			topLock = true;
			topLockOffset = 0.108f;
			TutorialStep(4);
		}
		else{
			gunBody.animation.Rewind("Fire");
			gunBody.animation.Play("Fire");
		}
		
		StartCoroutine(EjectShell());
		Flash();
	}
	
	//	EJECTS SPENT SHELLS FROM GUN
	
	public virtual System.Collections.IEnumerator EjectShell () {
		// Takes the next of six pooled shell objects and starts its eject animation and sprite
		// spin. The index advances as 6 % 6 = 0, then +1 = 1, so it cycles 1 to 6. The integer
		// Random.Range excludes its upper bound, so the sound choice is 0 to 2, and the landing
		// sound plays after 0.5 to 1.0 seconds in 0.1 steps.
		GameObject ejectedShell = null;
		int shellSoundReference = Random.Range(0, 3);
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
			default: 
				break;
		}
		
		ejectedShell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(1/8.0f, 0));
		ejectedShell.active = true;
		ejectedShell.animation.Play("Eject");
		ejectShellReference %= 6;
		ejectShellReference ++;
		int spinSpeed = 0;
		if(this.isSlowMo == true){
			// In slow motion the spin randomly runs at normal speed or skips every other frame.
			spinSpeed = Random.Range(0, 2);
		}
		StartCoroutine(ShellSpin(ejectedShell, spinSpeed));
		
		//	PLAY RANDOM SHELL SOUND FOR BULLET SHELL LANDING
		
		float waitTime = Random.Range(0, 6);
		waitTime /= 10;
		yield return new WaitForSeconds (0.5f + waitTime);
		switch(shellSoundReference){
		case 0:
			audio.PlayOneShot(shellEmpty);
			break;
		case 1:
			audio.PlayOneShot(shellEmpty2);
			break;
		case 2:
			audio.PlayOneShot(shellEmpty3);
			break;
		}
		
	}
	
	/// <summary>
	/// Plays the shell's spin from an 8 × 8 sprite sheet, moving the texture by one eighth per
	/// column and one sixteenth per row. The first pass shows every column, or every other column
	/// when fast is 1; the second pass always shows every other column. Normal speed is 64 + 32 =
	/// 96 frames, about 1.5 seconds at 0.016. A third pass runs only when zoomed out with fast set.
	/// </summary>
	public virtual System.Collections.IEnumerator ShellSpin (GameObject shell, int fast) {
		yield return new WaitForSeconds (0.02f);
		int row = 0;
		int column;
		while(row < 8){
			column = 0;
			while(column < 8){
				shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(column / 8.0f, row / -16.0f));
				yield return new WaitForSeconds (animationFrameTime);
				column = column + 1 + fast;
			}
			row ++;
		}
		row = 0;
		while(row < 8){
			column = 0;
			while(column < 8){
				shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(column / 8.0f, row / -16.0f));
				yield return new WaitForSeconds (animationFrameTime);
				column = column + 2;
			}
			row ++;
		}
		//if current state is zoomed out, we want a longer spin
		if(zoomedOut == true && fast == 1){
			row = 0;
			while(row < 8){
				column = 0;
				while(column < 8){
					shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(column / 8.0f, row / -16.0f));
					yield return new WaitForSeconds (animationFrameTime);
					column = column + 2;
				}
				row ++;
			}
		}
	}
	
	//	UPDATES CURRENT AMMO DISPLAYED
	
	public virtual void UpdateClip () {
		// Shows the texture for the current count. At 0 it also hides the round drawn in the
		// magazine. Counts outside 0 to 7, such as the 8 set in unlimited mode, leave the texture
		// unchanged.
		switch (ammo) {
			case 0:
				clipIndicator.texture = ammo0;
				magazineBullet.renderer.enabled = false;
				break;
			case 1: 
				clipIndicator.texture = ammo1;
				if(unlimitedAmmo == true)
					ammo = 8;
				break;
			case 2: 
				clipIndicator.texture = ammo2;
				break;
			case 3: 
				clipIndicator.texture = ammo3;
				break;
			case 4: 
				clipIndicator.texture = ammo4;
				break;			
			case 5: 
				clipIndicator.texture = ammo5;
				break;		
			case 6: 
				clipIndicator.texture = ammo6;
				break;
			case 7: 
				clipIndicator.texture = ammo7;
				break;
			default: 
				break;
		}
	}
	
	//	ENABLES MUZZLE FLASH OBJECT
	
	public virtual void Flash () {
		// Without the silencer it shows the muzzle flash and resets its animationIndex to 0, then
		// plays the gunshot; with the silencer it plays only the silenced sound.
		if(silenced == false){
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			
			//	PLAY GUNSHOT
			audio.PlayOneShot(gunShot);
		}
		else{
			//	PLAY SILENCED GUNSHOT
			audio.PlayOneShot(silencedGunShot);
		}
	}
	
	/// <summary>
	/// Throws out the unfired chambered round using its own pool of six and its own cycling index,
	/// with the same random 0.5 to 1.0 second delay before the landing sound.
	/// </summary>
	public virtual System.Collections.IEnumerator EjectBullet () {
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
			default: 
				break;
		}
		
		ejectedBullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0, 1/2.0f));
		ejectedBullet.active = true;
		ejectedBullet.animation.Play("Eject");
		ejectBulletReference %= 6;
		ejectBulletReference ++;
		int spinSpeed = 0;
		if(this.isSlowMo == true){
			spinSpeed = Random.Range(0, 2);
		}
		StartCoroutine(BulletSpin(ejectedBullet, spinSpeed));
		
		//	PLAY RANDOM SHELL SOUND FOR BULLET LANDING
		
		float waitTime = Random.Range(0, 6);
		waitTime /= 10;
		yield return new WaitForSeconds (0.5f + waitTime);
		audio.PlayOneShot(shellFull);
	}
	
	/// <summary>
	/// Same frame stepping as ShellSpin, with the vertical offset starting from one half of the
	/// sprite sheet.
	/// </summary>
	public virtual System.Collections.IEnumerator BulletSpin (GameObject bullet, int fast) {
		yield return new WaitForSeconds (0.02f);
		int row = 0;
		int column;
		while(row < 8){
			column = 0;
			while(column < 8){
				bullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2(column / 8.0f, 1/2.0f + (row / -16.0f)));
				yield return new WaitForSeconds (animationFrameTime);
				column = column + 1 + fast;
			}
			row ++;
		}
		row = 0;
		while(row < 8){
			column = 0;
			while(column < 8){
				bullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2(column / 8.0f, 1/2.0f + (row / -16.0f)));
				yield return new WaitForSeconds (animationFrameTime);
				column = column + 2;
			}
			row ++;
		}
		//if current state is zoomed out, we want a longer spin
		if(zoomedOut == true && fast == 1){
			row = 0;
			while(row < 8){
				column = 0;
				while(column < 8){
					bullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2(column / 8.0f, 1/2.0f + (row / -16.0f)));
					yield return new WaitForSeconds (animationFrameTime);
					column = column + 2;
				}
				row ++;
			}
		}
	}
	
	//	TIMER PREVENTS ACCIDENTAL FIRING
	
	public virtual System.Collections.IEnumerator triggerHold () {
			
		// Holds isFiring for 0.2 seconds, which blocks the fire button, shakes and trigger taps,
		// and slideHold for 0.7 seconds in total. Both waits use game time, so in slow motion they
		// last four times longer in real time.
		isFiring = true;
		slideHold = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
		yield return new WaitForSeconds(0.5f);
		slideHold = false;
	}
	
	public virtual void CheckSlide () {
		
	}
	
	//	IMPORT TEXTURE FILTERED OPTIONS
	
	public virtual void SetFilteredTexture (Texture2D newTexture) {
		// Puts one texture on every gun part's main material; Zoom uses this to switch between the
		// filtered and unfiltered gun textures.
		gunFront.renderer.material.SetTexture("_MainTex", newTexture);
		gunBack.renderer.material.SetTexture("_MainTex", newTexture);
		slideOtherSide.renderer.material.SetTexture("_MainTex", newTexture);
		slide.renderer.material.SetTexture("_MainTex", newTexture);
		trigger.renderer.material.SetTexture("_MainTex", newTexture);
		innerBarrel.renderer.material.SetTexture("_MainTex", newTexture);
		clipFull.renderer.material.SetTexture("_MainTex", newTexture);
	}
	
	/// <summary>
	/// Runs each frame while the finger is held and raycasts up to 5 units. A hit on SlideControl
	/// drags the slide, except during a view flip. A hit on TriggerControl drags the trigger, but
	/// only when zoomed in.
	/// </summary>
	public virtual void SlideTouch () {
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast (ray, out hit, 5)) {
				Transform objectHit = hit.transform;
				
				//	WHEN SLIDE COLLIDER IS SELECTED AND LOGIC
				
				if(hit.collider.name == "SlideControl" && movingToOtherSide == false){
					cameraControlScript.SetNavigate(false);
					//	CALIBRATES TOUCH WITH OBJECT SO SLIDE DOESN'T SNAP IN PLACE
					if(slideOffsetCalc == false){
						// The first hit point becomes the anchor, so the slide follows the
						// finger's movement instead of jumping to it. Position =
						// slideReturnPosition + (hit.x - slideOffset) - topLockOffset. Example:
						// return -0.02, anchor 0.10, hit 0.05 gives -0.07, inside the (-0.105,
						// -0.02) range, so the slide moves. With topLock set the result is -0.178,
						// which is out of range, but because it is below -0.095 Update still snaps
						// the slide back and plays the pull sound.
						slideOffset = hit.point.x;
						slideOffsetCalc = true;
					}
					
					//	CALCULATE SLIDE POSITION WITH TOUCH
					slideCalc = slideReturnPosition + (hit.point.x - slideOffset) - topLockOffset;
					
					
					//	MAKE SURE SLIDE DOES NOT MOVE FORWARD OR BACKWARD TOO FAR
					if(slideCalc > -0.105f && slideCalc < slideReturnPosition)
						slide.transform.position = new Vector3(slideCalc, slide.transform.position.y, slide.transform.position.z);
					
					// Set even when the position is out of range, so Update's pull-back check and
					// the mouse-up handling still apply.
					userSliding = true;
				}
				
				//	WHEN TRIGGER COLLIDER IS SELECTED AND LOGIC
				
				if(hit.collider.name == "TriggerControl" && zoomedIn == true){
					// The trigger moves half as far as the finger and only while its position
					// stays between -0.129 and its resting x.
					cameraControlScript.SetNavigate(false);
					if(triggerOffsetCalc == false){
						triggerOffset = hit.point.x;
						triggerOffsetCalc = true;
					}
					
					// Example: resting x -0.10, anchor 0.20, hit 0.14 gives -0.10 - 0.03 = -0.13.
					// That is below -0.128, so it fires, but it lies outside the movement range,
					// so the trigger stays where it last was.
					triggerCalc = triggerReturnPosition + ((hit.point.x - triggerOffset)/2);
					//	MAKE SURE TRIGGER DOES NOT MOVE FORWARD OR BACKWARD TOO FAR
					if(triggerCalc > -0.129f && triggerCalc < triggerReturnPosition) {
						trigger.transform.position = new Vector3(triggerCalc, trigger.transform.position.y, trigger.transform.position.z);
					}
					
					//	TRIGGER THE GUN TO FIRE
					if(triggerCalc < -0.128f && triggerPulledBack == false){
						// Fires once per pull; triggerPulledBack is cleared only on mouse-up.
						triggerPulledBack = true;

						if(isBusy == false){
							if(chambered == true){
								FireGun();
								
								if(ammo == 0)
									chambered = false;
								
								if(ammo > 0){
									ammo --;
									UpdateClip();
									if(unlimitedAmmo == true && needsBump == true)
										chambered = false;
								}
								
								StartCoroutine(triggerHold());
							}
							else{
								audio.PlayOneShot(emptyClick);
							}
						}
					}
					triggerSliding = true;
				}
			}
	}
	
	//	MANAGES TUTORIAL OSD
	
	public virtual void TutorialStep (int newStep) {
		// Stores the step and shows its text. The arrow and trigger hints are placed in screen
		// coordinates, mirrored for the reversed view. Step 1 starts the arrow animation only
		// while the tutorial is on. Steps outside 1 to 5 are stored but change nothing on screen.
		tutorialStep = newStep;
		switch(tutorialStep){
			case 1:
				tutorialStep = 1;
				tutorialText.texture = tutorialStep1;
				if(viewNormal == true){
					TutorialArrow.transform.position = new Vector3(0.5147f, 0.7622f, 0);
					arrowDestination = 0.12f;
					TutorialArrow.transform.localScale = new Vector3 (0, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z);
				}
				else{
					TutorialArrow.transform.position = new Vector3(0.3763f, 0.7622f, 0);
					arrowDestination = 0.76f;
					TutorialArrow.transform.localScale = new Vector3 (-0.2f, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z);
				}
				TutorialTrigger.enabled = false;
				if(isTutorialOn == true)
					StartCoroutine(AnimateArrow());
				break;
			case 2:
				tutorialStep = 2;
				tutorialText.texture = tutorialStep2;
				TutorialArrow.enabled = false;
				TutorialArrow.transform.position = new Vector3(0.5f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z);
				TutorialTrigger.enabled = false;
				break;
			case 3:
				tutorialStep = 3;
				// Clears the first-shot flag so the next shot fades the trigger hint again.
				firstBulletFired = false;
				tutorialText.texture = tutorialStep3;
				TutorialArrow.enabled = false;
				TutorialArrow.transform.position = new Vector3(0.5f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z);
				if(viewNormal == true)
					TutorialTrigger.transform.position = new Vector3(0.4601f, 0.5671f, 0);
				else
					TutorialTrigger.transform.position = new Vector3(0.5402f, 0.5671f, 0);
				if(isTutorialOn == true)
					TutorialTrigger.enabled = true;
				break;
			case 4:
				tutorialStep = 4;
				tutorialText.texture = tutorialStep4;
				TutorialArrow.enabled = false;
				TutorialArrow.transform.position = new Vector3(0.5f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z);
				TutorialTrigger.enabled = false;
				break;
			case 5:
				tutorialStep = 5;
				tutorialText.texture = tutorialStep5;
				TutorialArrow.enabled = false;
				TutorialArrow.transform.position = new Vector3(0.5f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z);
				TutorialTrigger.enabled = false;
				break;
		}
	}
	
	/// <summary>
	/// Lowers the trigger hint's alpha from 0.5 by 0.025 per frame, 20 frames in all, then hides it
	/// and sets the alpha back to 0.5 so the hint is fully visible the next time it is shown.
	/// </summary>
	public virtual System.Collections.IEnumerator TriggerFade () {
		for(float value = 0.5f; value > 0;){
			Color tmpAlpha = TutorialTrigger.color;
			tmpAlpha.a = value;
			TutorialTrigger.color = tmpAlpha;
			yield return null;
		    value -= 0.025f;
		}
		TutorialTrigger.enabled = false;
		Color tmpAlpha1 = TutorialTrigger.color;
		tmpAlpha1.a = 0.5f;
		TutorialTrigger.color = tmpAlpha1;
	}
	
	/// <summary>
	/// Looks up the camera control and muzzle animation scripts on their objects and hides the
	/// muzzle flash until Flash shows it; Start and the firing code use both references.
	/// </summary>
	public virtual void Main(){
		cameraControlScript = mainCamera.GetComponent(typeof(OldColtConversionCameraControl)) as OldColtConversionCameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
