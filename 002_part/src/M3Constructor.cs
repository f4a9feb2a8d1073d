/*
 * Drives an interactive submachine-gun scene. Touches, accelerometer shakes and menu buttons move
 * the slide, cocking handle, lid and trigger, fire rounds, eject shells, and run a reload and a
 * tutorial. Update reads each press through a chain of Check methods, picked by whether the
 * settings or accessories menu is open, while drags go to SlideTouch, which raycasts against named
 * colliders. Shared flags gate every action, among them hammerSoundHasTriggered (cocked),
 * chambered, lidOpen, isBusy and isFiring, and UpdateClip mirrors ammo onto a clip indicator.
 * Timed effects run as coroutines scaled by slowMoFactor so they keep their real-time length in
 * slow motion.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class M3Constructor : MonoBehaviour {

	// gunParts
	public bool firstTouch;
	public Vector3 fingerPos;
	public GameObject gunBody;
	public GameObject slide;
	public GameObject trigger;
	public GameObject knife;
	public GameObject newMuzzleFlash;
	public GameObject clipFull;
	public GameObject gunFront;
	public GameObject gunBack;
	public GameObject handle;
	public GameObject bolt;
	public GameObject lidFront;
	public GameObject lidFrontRear;
	public GameObject backPlate;
	// GUI Elements
	public GameObject slideControlCollider;
	public GameObject handleControlCollider;
	public Camera mainCamera;
	public bool backToSettings;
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
	
	public GUITexture modelGUI;
	public Texture modelM3A1GUI;
	public Texture modelM3GUI;
	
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

		public GUITexture silencerAttachedGUI;
		public Texture2D silencerAttachedTexture;
		public Texture2D silencerDetachedTexture;
		
		public GUITexture knifeAttachedGUI;

	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep2b;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	public Texture2D tutorialStep5;
	
	public GUITexture TutorialArrow;
	public GUITexture TutorialArrowVertical;
	public GUITexture TutorialTrigger;
	/// <summary>
	/// Current tutorial step, 1 to 5, set only through TutorialStep. AnimateArrow and
	/// AnimateArrowVertical keep running only while it holds their step.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public bool arrowAnimating;
	public bool arrowVerticalAnimating;
	public float arrowDestination;
	public float arrowDestinationVertical;
	public bool firstBulletFired;
	public Transform cameraTransform;

	public GUITexture clipIndicator;
	public Texture2D ammoBump;
	public Texture2D ammoBumpReverse;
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
	public AudioClip lidSound;

	/// <summary>
	/// True from a press on the fire button or trigger collider until the next release.
	/// CheckAutoFire fires another round only while it is set.
	/// </summary>
	public bool triggerHeldDown;
	/// <summary>
	/// True for 0.11 s after each release. A press inside that window keeps the older
	/// currentTapReference.
	/// </summary>
	public bool autoFireHold;
	
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	public bool isSwiping;
	/// <summary>
	/// Set for 0.2 s by triggerHold after each trigger pull. During that time it blocks another
	/// pull, a reload, the collider check and a shake-fire.
	/// </summary>
	public bool isFiring;
	/// <summary>
	/// Set for the length of a reload and for one frame of ToggleSettings. Blocks firing, reloading
	/// and reopening the settings menu.
	/// </summary>
	public bool isBusy;
	public bool userSliding;
	public bool triggerSliding;
	/// <summary>
	/// Whether a round sits in the chamber. CheckAutoFire fires only while it is true, and a full
	/// slide pull with it set throws out a whole bullet.
	/// </summary>
	public bool chambered;

	public bool unlimitedAmmo;
	public bool regularThumbstick;
	
	public bool triggerPulledBack;

	public bool silenced;
	public bool knifeActive;

	public bool slideReturned;

	public bool lidOpen;
	public bool lidTouched;
	public float originalLidTouchLocation;
	public float currentLidTouchLocation;

	public bool handleTouched;
	public float originalHandleTouchLocation;
	public float currentHandleTouchLocation;
	public bool handleHeldBack;

	/// <summary>
	/// Rounds left in the clip. Start sets it to 30, and in normal use it stays between 0 and 30;
	/// with unlimited ammo UpdateClip can lift it to 33.
	/// </summary>
	public int ammo = 19;

	public bool zooming;
	public bool zoomedIn;
	public bool zoomedOut;
	public bool isSlowMo;

	public int zoomDirection;
	public int zoomPivot;
	
	/// <summary>
	/// Counts releases. A press copies it into currentTapReference, and ConstantFireTimer continues
	/// automatic fire only while the two still match, meaning no release has happened since that
	/// press.
	/// </summary>
	public int triggerTapReference;
	public int currentTapReference;
	
	/// <summary>
	/// Number of the next shell object (1 to 14) and bullet object (1 to 7) to reuse for an
	/// ejection. Each advances cyclically after use.
	/// </summary>
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	
	public float slideOffset; //where on the slide the finger originally tapped
	public float slideCalc; //where the slide is currently
	/// <summary>
	/// World x of the slide at rest, read by cacheReturnPosition. Slide drags are measured from it
	/// and snaps return to it.
	/// </summary>
	public float slideReturnPosition;
	
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	
	/// <summary>
	/// 1 at normal speed and 0.25 in slow motion, always equal to the time scale set by SlowMo.
	/// Waits are multiplied by it and lerp rates divided by it, so their real-time length stays the
	/// same.
	/// </summary>
	public float slowMoFactor;
	
	public float inputAcceleration;
	/// <summary>
	/// Low-pass filtered accelerometer axes; each moves 10% of the way toward the raw reading every
	/// FixedUpdate.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	
	public float lastTime;
	
	public bool slideOffsetCalc;
	public bool triggerOffsetCalc;
	
	/// <summary>
	/// Acts as the cocked flag. It is set when the slide reaches full travel or the handle is
	/// cocked. It is cleared by a dry fire, by the slide returning, or by releasing a partial pull.
	/// Firing requires it.
	/// </summary>
	public bool hammerSoundHasTriggered;
	
	/// <summary>
	/// Set at the end of Reload. Until a reload-button tap or a shake calls Bump, the clip shows
	/// the bump texture and shake-fire is skipped.
	/// </summary>
	public bool needsBump;
	/// <summary>
	/// Set when the finger lets go with the slide at full travel, cleared when a partial pull is
	/// released.
	/// </summary>
	public bool topLock;
	public bool viewNormal = true;
	/// <summary>
	/// Camera z offset from the start position: 0 on the normal side, 3.45 on the other side, 1.72
	/// while flipping.
	/// </summary>
	public float viewDifferentOffset;
	public float viewHeightJumpOffset;
	
	public bool modelM3A1 = true;
	public bool handleOperated;

	public bool movingToOtherSide;
	
	public Vector3 originalCameraPosition;

	public float topLockOffset;

	/// <summary>
	/// Seconds between sprite frames in ShellSpin and BulletSpin. SlowMo sets it to 0.016 at normal
	/// speed and 0.01 in slow motion.
	/// </summary>
	public float animationFrameTime;

	public M3CameraControl cameraControlScript;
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
	
	/// <summary>
	/// When the app pauses, ends the analytics session and allows it to be continued within 120000
	/// ms. When the app resumes, starts a session again.
	/// </summary>
	public virtual void OnApplicationPause (bool paused) {
		if (paused == true){
			
			FlurryAndroid.setContinueSessionMillis(120000 * 1);
			FlurryAndroid.onEndSession();
			
		}
		else{
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
		}
	}
	
	/// <summary>
	/// Resets the clip, slide and trigger state and restores the thumbstick direction that
	/// SetThumbstick saved.
	/// </summary>
	public virtual void Start()
	{
		FlurryAndroid.onPageView();
		FlurryAndroid.logEvent("Launched Gun - M3GreaseGun", false);
		Screen.orientation = ScreenOrientation.LandscapeLeft;
	        // Every later camera lerp targets this start position plus an offset.
	        originalCameraPosition = mainCamera.transform.position;

		slowMoGUI.texture = fastMo2DTexture;
		ammo = 30;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;

		// ClampForever keeps the gun body on the last frame of a clip. SlideTouch switches to Once
		// while the slide is dragged, and a release restores this mode.
		gunBody.animation.wrapMode = WrapMode.ClampForever;
		// The rest positions are read after a delay rather than here. Until then both return
		// positions stay 0.
		StartCoroutine( cacheReturnPosition() );
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		
		// GetFloat returns 0 for a missing key, so anything except a saved -1 gives the regular
		// direction.
		float thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		if (thumbstickDirection == -1)
		{
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.texture = invertedControlTexture;
			regularThumbstick = false;
		}
		else
		{
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.texture = regularControlTexture;
			regularThumbstick = true;
		}
		
		// Time.timeScale carries over between scene loads, so both it and slowMoFactor are reset
		// here to normal speed.
		Time.timeScale = 1;
		slowMoFactor = 1;
	}

	/// <summary>
	/// Waits 0.2 s of game time, then stores the x of the slide and of the trigger as their rest
	/// positions.
	/// </summary>
	public virtual IEnumerator cacheReturnPosition() {
		
		yield return new WaitForSeconds(0.2f);
		slideReturnPosition = slide.transform.position.x;
		triggerReturnPosition = trigger.transform.position.x;
		
	}
	
	public virtual void FixedUpdate (){
		// Each axis keeps 90% of its filtered value and takes 10% of the new reading, so the
		// filter follows slow tilts but lags sudden jolts.
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
		
		

		// Subtracting the filtered value leaves only the sudden change. For example, with the
		// filter at (0, -1, 0), a reading of (2.5, -1, 0) gives a magnitude of 2.5, which reaches
		// the 2.2 threshold.
		var deltaX = Input.acceleration.x - myAccelerometer1;
		var deltaY = Input.acceleration.y - myAccelerometer2;
		var deltaZ = Input.acceleration.z - myAccelerometer3;

		float acceleration = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);

		// At most one shake action every 0.5 s. A shake fires the gun when no bump is pending and
		// the gun is idle; otherwise it performs the pending bump. needsBump is read before Bump
		// clears it, so one shake never does both.
		if (acceleration >= 2.2f && Time.time > lastTime + 0.5f) {
			if (!needsBump && !isFiring && !isBusy) FireFromButton();
			if (needsBump) {
				needsBump = false;
				Bump();
			}
			lastTime = Time.time;
			
		}
    	
    	
    }
	
	/// <summary>
	/// Each frame eases the camera toward the target for the current view, handles the back and
	/// menu keys, completes or returns the slide, and routes presses, releases and drags.
	/// </summary>
	public virtual void Update (){
		
		
		if (!zoomedIn) {
			if (!zoomedOut) {
				// The lerp factor is deltaTime × 25 / slowMoFactor. In slow motion deltaTime is a
				// quarter as large and the division makes up for it: 0.004 × 25 / 0.25 = 0.4, the
				// same as 0.016 × 25 at normal speed.
				if (mainCamera.transform.position != originalCameraPosition + new Vector3(0,0,viewDifferentOffset))
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
			}
			else {
				// The zoomed-out target adds 0.23 to x.
				if (mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset))
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
			}
		}
		else
			if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset) {
			// While zoomed in, only z is eased here; Zoom moves x and y.
			var newZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
			var cameraPosition = cameraTransform.position;
			cameraPosition.z = newZ;
			cameraTransform.position = cameraPosition;
		}

		
		// Escape, which Unity reports for the Android back key, leaves the scene. The time scale
		// is reset first because it survives the load, and the target name is stored under
		// LoadLevel before the Loading scene is loaded.
		if (Input.GetKeyUp(KeyCode.Escape) && firstTouch) // emergency back to Gun Selection
			{
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel","GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading"); 
			}
			
		if (Input.GetKeyUp(KeyCode.Menu) && firstTouch) // check for setting
		{
			audio.PlayOneShot(menuSound1);
			StartCoroutine( ToggleSettings() );
		}


		
		//slide handling
		
		if (userSliding == true) {
			// Full pull: once slideCalc passes -0.134, the slide snaps to -0.135 and the gun
			// counts as cocked. A round that was already chambered is ejected as a whole bullet
			// unless a shot is in progress.
			if (slideCalc < -0.134f && !hammerSoundHasTriggered) {
				var pulledBackX = -0.135f;
				var slidePosition = slide.transform.position;
				slidePosition.x = pulledBackX;
				slide.transform.position = slidePosition;
				audio.PlayOneShot(pullBack);
				hammerSoundHasTriggered = true;
				
				if (ammo > 0) TutorialStep(3);
				else TutorialStep(4);

				if (chambered == true && isFiring == false)  StartCoroutine( EjectBullet() );

			}
			// Return: when slideCalc is back within 0.01 of rest while the gun is cocked, the
			// slide snaps home. It feeds a round from the clip if any remain; otherwise it leaves
			// the chamber empty.
			if (slideCalc > slideReturnPosition - 0.01f && hammerSoundHasTriggered) {
				hammerSoundHasTriggered = false;
				var returnX = slideReturnPosition;
				var returnedPosition = slide.transform.position;
				returnedPosition.x = returnX;
				slide.transform.position = returnedPosition;
				if (ammo > 0) {
					chambered = true;
					ammo--;
					UpdateClip();
				}
				else chambered = false;
				audio.PlayOneShot(letGo);
			}
		}
		
		//trigger handling
				
		if (Input.GetMouseButtonDown(0) && firstTouch) // STARTS TOUCH, RECORDS WHERE EACH FINGER IS ON SCREEN
		{
			
			// fingerPos feeds every HitTest below. With the menu closed, all main buttons and the
			// collider raycast are tested; with it open, only the menu controls are.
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
			else {
				if (isAccessoriesMenu) {
					CheckModel();
					CheckSettings();
					CheckCloseSettings();
					CheckBackToGunSelection();
					
				}
				else {
					// CheckCloseSettings runs before CheckSettings. The isBusy flag it sets
					// therefore stops the same tap from reopening the menu it just closed.
					CheckSlowMo();
					CheckLimitedAmmo();
					CheckThumbstick();
					CheckCloseSettings();
					CheckSettings();
					CheckAccessories();
					CheckBackToGunSelection();
				}
			}
			
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			if (firstTouch) // ENDS TOUCH, RECORDS WHERE EACH FINGER IS ON SCREEN
			{
				
				// Counting this release ends any automatic-fire chain whose press recorded the
				// earlier count. AutoFireHold opens the 0.11 s window for the next press.
				triggerTapReference ++;
				triggerHeldDown = false;
				StartCoroutine( AutoFireHold() );
				
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				GUIFireButton.texture = fireButtonInactiveGUI;
				if (!isSettingsMenu) {
					
					if (userSliding == true) {
						
						// A release at full travel keeps the slide back. A partial pull springs
						// home with a letGo sound scaled by its depth: slideCalc -0.0675 gives
						// 0.0675 / 0.135 = 0.5 volume, and below 0.2 (less than 0.027 back) there
						// is no sound.
						if (hammerSoundHasTriggered) {topLock = true;}
						else {
							float soundLevel = -slideCalc;
							soundLevel = Mathf.Clamp(soundLevel, 0, 0.135f);
							soundLevel /= 0.135f; // divide by max value
							userSliding = false;
							if (soundLevel > 0.2f) audio.PlayOneShot(letGo, soundLevel);
							topLock = false;
							topLockOffset = 0;
							hammerSoundHasTriggered = false;
							slideOffsetCalc = false;
							var returnX = slideReturnPosition;
							var slidePosition = slide.transform.position;
							slidePosition.x = returnX;
							slide.transform.position = slidePosition;
						}
					}
					// Every release clears the drag origins for trigger, lid, handle and slide, so
					// the next drag records fresh ones.
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					lidTouched = false;
					handleTouched = false;
					slideOffsetCalc = false;
					// Letting go of a handle that is held back closes the gun body and allows
					// CockHandle to run again.
					if (handleHeldBack) {
						handleHeldBack = false;
						gunBody.animation.Play("Close");
						audio.PlayOneShot(letGo);
						handleOperated = false;
					}
					gunBody.animation.wrapMode = WrapMode.ClampForever;
					var triggerX = triggerReturnPosition;
					var triggerPosition = trigger.transform.position;
					triggerPosition.x = triggerX;
					trigger.transform.position = triggerPosition;
					
				}
			}
			else firstTouch = true;
		}
		
		if (Input.GetMouseButton(0) && firstTouch)
		{
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
			// Drags are handled only outside the settings menu.
			if (!isSettingsMenu) SlideTouch();
		}
	}

	public virtual void CheckZoom() {
		// Taps are ignored while a zoom is already running.
		if (GUIZoomButton.HitTest(fingerPos) && !zooming) {
			StartCoroutine( Zoom() );
			cameraControlScript.SetNavigate(false);
		}
	}
	
	public virtual void CheckBackToGunSelection() {
		if (GUIControlSelectGun.HitTest(fingerPos)) { //back to gun selection
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel","GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading"); 
		}
	}

	/// <summary>
	/// Zooming out steps the field of view from 9 to 17 and settles at 18.25. Zooming in steps from
	/// 18.2 down to 11.2 in eight frames while easing the camera toward a fixed offset, then
	/// settles at 9.175. Each step waits 0.016 × slowMoFactor game seconds, about 0.016 real
	/// seconds at either speed.
	/// </summary>
	public virtual IEnumerator Zoom() {
		if (zoomedIn == true) {
				
				zooming = true;
				zoomedIn = false;
				cameraControlScript.zoomedIn = false;
				// Zooming out hides the touch pad GUI, unless the silencer or knife is active, in
				// which case it flashes it.
				if (!silenced && !knifeActive) cameraControlScript.moveTouchPad.StartCoroutine( cameraControlScript.moveTouchPad.HideGUI() ); else cameraControlScript.moveTouchPad.StartCoroutine( cameraControlScript.moveTouchPad.FlashGUI() );
				GUIZoomButton.texture = zoomButtonInactiveGUI;
				for (var i2 = 9; i2 < 18; i2 += 1) {
					mainCamera.fieldOfView = i2;
					yield return new WaitForSeconds(0.016f * slowMoFactor);
				}
			
				mainCamera.fieldOfView = 18.25f;
				
				zooming = false;
		}
		else {
			// The tutorial is switched off before zooming in.
			if (isTutorialOn) ToggleTutorialObjects();
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
				
			cameraControlScript.moveTouchPad.StartCoroutine( cameraControlScript.moveTouchPad.FlashGUI() );
			GUIZoomButton.texture = zoomButtonActiveGUI;
			for (var i = 18.2f; i > 10; i -= 1) {
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.09596f,0.05006f,viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				}
			
				mainCamera.fieldOfView = 9.175f;
				
				zooming = false;
		}
	}

	public virtual void CheckSlowMo() {
		if (slowMoGUI.HitTest(fingerPos)) {
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Switches between normal and quarter speed. The time scale, slowMoFactor, the touch pad
	/// factor and animationFrameTime change together, and audio pitch drops to 0.75 in slow motion.
	/// </summary>
	public virtual void SlowMo() {
		if (isSlowMo) {
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.texture = fastMo2DTexture;
			audio.pitch = 1.0f;
			Time.timeScale = 1;
			slowMoFactor = 1;
			cameraControlScript.speed = 1;
			animationFrameTime = 0.016f;
		}
		else {
			audio.PlayOneShot(menuSound2);
			isSlowMo = true;
			newMuzzleAnimationScript.isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			slowMoGUI.texture = slowMo2DTexture;
			Time.timeScale = 0.25f;
			slowMoFactor = 0.25f;
			audio.pitch = 0.75f;
			cameraControlScript.speed = 2;
			animationFrameTime = 0.01f;
		}
	}
	
	public virtual void CheckLimitedAmmo() {
		if (unlimitedAmmoGUI.HitTest(fingerPos)) {
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Turning unlimited ammo on refills the clip to 30 and redraws the indicator. Turning it off
	/// leaves the count unchanged.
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
			ammo = 30;
			UpdateClip();
		}
	}
	
	public virtual void CheckThumbstick() {
		if (thumbstickControlGUI.HitTest(fingerPos)) {
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Flips the camera thumbstick direction and saves it so Start restores it on the next load.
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

	public virtual void CheckAccessories() {
		if (GUIControlAccessoriesTab.HitTest(fingerPos)) {
			ChooseAccessories();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Swaps the settings panel for the accessories panel while isSettingsMenu stays true, so
	/// Update keeps routing taps to the menu checks.
	/// </summary>
	public virtual void ChooseAccessories() {
		isAccessoriesMenu = true;
		audio.PlayOneShot(menuSound2);
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		accessoriesMenuGUI.enabled = true;
		knifeAttachedGUI.enabled = true;
	}
	
	public virtual void CheckModel() {
		if (modelGUI.HitTest(fingerPos))    ToggleModel();
	}
	
	/// <summary>
	/// M3A1 hides the handle and disables its collider, so SlideTouch can no longer hit
	/// HandleControl; M3 shows both. For M3 the bolt texture shifts down a quarter. Slide drags in
	/// SlideTouch work only on M3A1.
	/// </summary>
	public virtual void ToggleModel() {
		if (modelM3A1) {
			modelM3A1 = false;
			handle.renderer.enabled = true;
			handleControlCollider.active = true;
			bolt.renderer.material.SetTextureOffset("_MainTex", new Vector2(0,-0.25f));
			audio.PlayOneShot(menuSound1);
			modelGUI.texture = modelM3GUI;
		} 
		else {
			modelM3A1 = true;
			handle.renderer.enabled = false;
			handleControlCollider.active = false;
			bolt.renderer.material.SetTextureOffset("_MainTex", new Vector2(0,0));
			audio.PlayOneShot(menuSound2);
			modelGUI.texture = modelM3A1GUI;
		}
	}
	
	/// <summary>
	/// Eases the camera back to its start position over 31 steps of 0.016 × slowMoFactor seconds.
	/// </summary>
	public virtual IEnumerator ReturnCamera() {
		for (var i = 1; i < 32; i ++) {
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
	}
	
	public virtual void CheckOtherSide() {
		if (otherSideGUI.HitTest(fingerPos) && movingToOtherSide == false) StartCoroutine( ToggleOtherSide() );
	}
	
	/// <summary>
	/// Flips the view in two stages. First, offsets 1.72 and 0.175 pull the camera out and up
	/// through Update's lerp. After 0.25 s, the renderers for the visible side are swapped, the
	/// camera yaw is set to 180 or 0, and the final offset is applied. movingToOtherSide blocks a
	/// second flip and slide drags meanwhile.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide() {
		movingToOtherSide = true;
		if (viewNormal) {
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBody.renderer.enabled = false;
			handle.renderer.enabled = false;
			lidFront.renderer.enabled = false;
			lidFrontRear.renderer.enabled = false;
			gunBack.renderer.enabled = true;
			backPlate.renderer.enabled = true;
			if (isTutorialOn) TutorialStep(tutorialStep);
			// A negative x scale mirrors the clip indicator for the rear view. A pending bump uses
			// the reversed bump texture.
			clipIndicator.transform.localScale = new Vector3(-0.0361f,0.4166f,1);
			if (needsBump) clipIndicator.texture = ammoBumpReverse;
			var angle = 180;
				var angles = mainCamera.transform.localEulerAngles;
				angles.y = angle; 
				mainCamera.transform.localEulerAngles = angles;
			viewDifferentOffset = 3.45f;
			viewHeightJumpOffset = 0;
		}
		else {
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBody.renderer.enabled = true;
			if (!modelM3A1) handle.renderer.enabled = true;
			// Shows whichever front lid mesh matches the current lid state.
			if (lidOpen) lidFrontRear.renderer.enabled = true;
			else lidFront.renderer.enabled = true;
			gunBack.renderer.enabled = false;
			backPlate.renderer.enabled = false;
			if (isTutorialOn) TutorialStep(tutorialStep);
			clipIndicator.transform.localScale = new Vector3(0.0361f,0.4166f,1);
			if (needsBump) clipIndicator.texture = ammoBump;
			var angle = 0;
				var angles = mainCamera.transform.localEulerAngles;
				angles.y = angle; 
				mainCamera.transform.localEulerAngles = angles;
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
		}
		movingToOtherSide = false;
	}

	/// <summary>
	/// From the main view, opens settings when not busy. From accessories, the settings tab sets
	/// backToSettings so ToggleSettings returns to the settings panel instead of closing.
	/// </summary>
	public virtual void CheckSettings() {
		if (!isAccessoriesMenu) {
			if (GUISettingsButton.HitTest(fingerPos) && !isSettingsMenu && !isBusy) StartCoroutine( ToggleSettings() );
		}
		else {
			if (GUIControlSettingsTab.HitTest(fingerPos)) {
				backToSettings = true;
				StartCoroutine( ToggleSettings() );
			}
		}
	}
	
	/// <summary>
	/// From accessories without backToSettings, closes everything. From accessories with
	/// backToSettings, returns to the settings panel. From settings, closes the menu; otherwise
	/// opens settings. isBusy is held for one frame so a later check in the same tap cannot undo
	/// the toggle.
	/// </summary>
	public virtual IEnumerator ToggleSettings() { // button for settings menu
		isBusy = true;
		if (isSettingsMenu) {
			if (isAccessoriesMenu && !backToSettings) {
				audio.PlayOneShot(menuSound1);
				isSettingsMenu = false;
				isAccessoriesMenu = false;
				accessoriesMenuGUI.enabled = false;
				modelGUI.enabled = false;
				isSettingsMenu = false;
				GUISettingsButton.texture = settingsButtonInactiveGUI;
				settingsMenuGUI.enabled = false;
				slowMoGUI.enabled = false;
				unlimitedAmmoGUI.enabled = false;
				thumbstickControlGUI.enabled = false;
				otherSideGUI.enabled = true;
				topMenuGUI.enabled = false;
			}
			else if (isAccessoriesMenu && backToSettings) {
				audio.PlayOneShot(menuSound2);
				isSettingsMenu = true;
				isAccessoriesMenu = false;
				modelGUI.enabled = false;
				GUISettingsButton.texture = settingsButtonActiveGUI;
				settingsMenuGUI.enabled = true;
				accessoriesMenuGUI.enabled = false;
				slowMoGUI.enabled = true;
				unlimitedAmmoGUI.enabled = true;
				thumbstickControlGUI.enabled = true;
				otherSideGUI.enabled = false;
				topMenuGUI.enabled = true;
				backToSettings = false;
				if (isTutorialOn) ToggleTutorialObjects();
			}	
			else {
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
		else {
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			isAccessoriesMenu = false;
			modelGUI.enabled = false;
			GUISettingsButton.texture = settingsButtonActiveGUI;
			settingsMenuGUI.enabled = true;
			accessoriesMenuGUI.enabled = false;
			slowMoGUI.enabled = true;
			unlimitedAmmoGUI.enabled = true;
			thumbstickControlGUI.enabled = true;
			otherSideGUI.enabled = false;
			topMenuGUI.enabled = true;
			// Opening settings turns the tutorial off.
			if (isTutorialOn) ToggleTutorialObjects();
		}

		yield return null;
		isBusy = false;

	}

	public virtual void CheckCloseSettings() {
		// A tap anywhere outside the settings panel closes the menu, except a tap on the
		// select-gun button.
		if (!settingsMenuGUI.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.HitTest(fingerPos)) StartCoroutine( ToggleSettings() );
	}

	public virtual void CheckTutorial() {
		if (GUITutorialButton.HitTest(fingerPos)) ToggleTutorialObjects();
	}

	/// <summary>
	/// Turning the tutorial on leaves slow motion and zooms out first, then shows the current step.
	/// Turning it off hides the text and arrows and fades out the trigger hint.
	/// </summary>
	public virtual void ToggleTutorialObjects() {
		if (isTutorialOn == false) {
			if (isSlowMo) SlowMo();
			isTutorialOn = true;
			tutorialText.enabled = true;
			if (zoomedIn) StartCoroutine( Zoom() );
			TutorialStep(tutorialStep);
			GUITutorialButton.texture = tutorialButtonActiveGUI;
		}
		else {
			
			isTutorialOn = false;
			tutorialText.enabled = false;
			TutorialArrow.enabled = false;
			TutorialArrowVertical.enabled = false;
			if (TutorialTrigger.enabled) StartCoroutine( FadeOut(TutorialTrigger) );
			GUITutorialButton.texture = tutorialButtonInactiveGUI;
		}
		
		
		
	}

	/// <summary>
	/// Eases the horizontal arrow toward arrowDestination by deltaTime × 4 / slowMoFactor each
	/// step. It exits once the step leaves 2 or the tutorial turns off, and arrowAnimating stops
	/// TutorialStep from starting a second copy.
	/// </summary>
	public IEnumerator AnimateArrow() {
		
		TutorialArrow.enabled = true;
		TutorialArrowVertical.enabled = false;
		Transform arrowTransform = null;
		arrowTransform = TutorialArrow.transform;
		
		arrowAnimating = true;
		
		while (tutorialStep == 2 && isTutorialOn) {
			var currentX = arrowTransform.position.x;
			var newX = Mathf.Lerp(currentX, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
			var arrowPosition = arrowTransform.position;
			currentX = newX;
			arrowPosition.x = currentX;
			arrowTransform.position = arrowPosition;
			yield return new WaitForSeconds(0.016f);
		}
		arrowAnimating = false;
	}
	
	/// <summary>
	/// Same as AnimateArrow, but for the vertical arrow along y, and only while on step 1.
	/// </summary>
	public IEnumerator AnimateArrowVertical() {
		
		TutorialArrowVertical.enabled = true;
		TutorialArrow.enabled = false;
		Transform arrowTransform = null;
		arrowTransform = TutorialArrowVertical.transform;
		
		arrowVerticalAnimating = true;
		
		while (tutorialStep == 1 && isTutorialOn) {
			var currentY = arrowTransform.position.y;
			var newY = Mathf.Lerp(currentY, arrowDestinationVertical, Time.deltaTime * 4 / slowMoFactor);
			var arrowPosition = arrowTransform.position;
			currentY = newY;
			arrowPosition.y = currentY;
			arrowTransform.position = arrowPosition;
			yield return new WaitForSeconds(0.016f);
		}
		arrowVerticalAnimating = false;
	}

	public virtual void CheckFireButton() {
		if (GUIFireButton.HitTest(fingerPos)) {
			// A press within 0.11 s of the last release keeps the old reference, so it no longer
			// matches the count and the 0.13 s timer will not continue automatic fire from it.
			if (autoFireHold == false) currentTapReference = triggerTapReference;
			triggerHeldDown = true;
			if (isBusy == false && isFiring == false) FireFromButton();
		}
	}
	
	public IEnumerator AutoFireHold() {
		autoFireHold = true;
		yield return new WaitForSeconds(0.11f);
		autoFireHold = false;
	}
	
	/// <summary>
	/// Requires the lid open. A cocked gun goes through PrepFireGun; an uncocked one clicks empty.
	/// triggerHold then blocks another pull for 0.2 s.
	/// </summary>
	public virtual void FireFromButton() {
		if (isBusy == false && lidOpen) {
			
			if (hammerSoundHasTriggered == true) PrepFireGun();
			else audio.PlayOneShot(emptyClick);
			// With unlimited ammo and a bump pending, the chamber is emptied, so the next
			// automatic-fire check dry-fires instead.
			if (unlimitedAmmo == true && needsBump == true) chambered = false;

			StartCoroutine( triggerHold() );
			GUIFireButton.texture = fireButtonActiveGUI;
		}
	}
	
	/// <summary>
	/// Automatic fire waits 0.13 s of game time between shots, about 7.7 shots per second at normal
	/// speed. It fires again only if no release has happened since the press.
	/// </summary>
	public IEnumerator ConstantFireTimer() {
		yield return new WaitForSeconds(0.13f);
		if (triggerTapReference == currentTapReference) CheckAutoFire();
	}
	
	
    
    
        
        /// <summary>
        /// Each check while chambered fires and schedules the next one, taking a round while ammo
        /// is above 0. A check that finds ammo at 0 clears chambered, so the following check plays
        /// the empty-fire animation, resets slideCalc and uncocks, ending the chain.
        /// </summary>
        public virtual void CheckAutoFire() {
            if (triggerHeldDown == true) {
            if (chambered == true) {
                FireGun();
                StartCoroutine( ConstantFireTimer() );
                if (ammo == 0) chambered = false;
                if (ammo > 0) {
                    ammo--;
                    UpdateClip();
                } 
                if (unlimitedAmmo == true && needsBump == true) chambered = false;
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
	/// The first tap starts Reload. Once Reload has set needsBump, the next tap performs the bump
	/// instead.
	/// </summary>
	public virtual void CheckReloadButton() {
		if (GUIControlReload.HitTest(fingerPos)) {
			if (!needsBump) {
				cameraControlScript.SetNavigate(false);
				StartCoroutine( Reload() );
			}
		else {
			needsBump = false;
			Bump();
			}
		}
	}
	
	/// <summary>
	/// ammo is zeroed once the busy check passes. The 0.95 s wait lines the second sound and indicator
	/// change up with the reload animation.
	/// </summary>
	public virtual IEnumerator Reload() {
		// Reload is ignored while busy or firing. isBusy covers the animation so no shot or second
		// reload can start during it.
		if (!isBusy && !isFiring) {
			ammo = 0;
			isBusy = true;
			gunBody.animation.Rewind("Reload");
			gunBody.animation.Play("Reload");
			audio.PlayOneShot(reload1);
			yield return new WaitForSeconds(0.95f);
			audio.PlayOneShot(reload2);
			if (viewNormal) clipIndicator.texture = ammoBump;
			else clipIndicator.texture = ammoBumpReverse;
			clipFull.active = true;
			isBusy = false;
			needsBump = true;
			TutorialStep(5);
		}
		
	}
	
	/// <summary>
	/// Refills to 30 and updates the indicator. The tutorial step follows lid and cocked state:
	/// closed lid gives 1, cocked gives 3, otherwise 2.
	/// </summary>
	public virtual void Bump() {
		ammo = 30;
		UpdateClip();
		audio.PlayOneShot(reload3);
		gunBody.animation.Play("Bump");
		if (!lidOpen) TutorialStep(1);
		else if (hammerSoundHasTriggered) TutorialStep(3);
		else TutorialStep(2);
	}
	
	/// <summary>
	/// Raycasts up to 5 units from the tap. A hit on the collider named TriggerControl pulls the
	/// trigger by the same rules as FireFromButton, but leaves the fire button texture alone.
	/// </summary>
	public virtual void CheckColliders() {
		if (isFiring == false) {
			var ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
					
			if (Physics.Raycast (ray, out hit, 5)) {
				
				if (hit.collider.name == "TriggerControl") {
					triggerHeldDown = true;
					cameraControlScript.SetNavigate(false);
					if (autoFireHold == false) currentTapReference = triggerTapReference;
		
					if (isBusy == false && lidOpen) {

						if (hammerSoundHasTriggered == true) PrepFireGun();
						else audio.PlayOneShot(emptyClick);
						if (unlimitedAmmo == true && needsBump == true) chambered = false;
		
						StartCoroutine( triggerHold() );
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Both callers run this only when the gun is cocked. With 0 rounds it plays the empty fire and
	/// uncocks. Otherwise it fires, starts the automatic-fire timer and takes one round, leaving
	/// the gun cocked so a held trigger can continue.
	/// </summary>
	public virtual void PrepFireGun() {
		if (ammo == 0) {
			chambered = false;
			gunBody.animation.Play("FireEmpty");
			audio.PlayOneShot(letGo);
			slideCalc = 0;
			hammerSoundHasTriggered = false;
		}
		if (ammo > 0 && hammerSoundHasTriggered) {
			chambered = true;
			FireGun();
			StartCoroutine( ConstantFireTimer() );
			if (ammo == 0) chambered = false;
			if (ammo > 0) {
				ammo--;
				UpdateClip();
			} 
		}
	}
	
	/// <summary>
	/// Plays the fire animation from its start, ejects a shell, and shows the flash or plays the
	/// silenced sound. Callers take the round after this call, so ammo 1 here means the last round
	/// is being fired and step 4 is shown.
	/// </summary>
	public virtual void FireGun() {
		
		if (isTutorialOn && !firstBulletFired) {
			firstBulletFired = true;
			StartCoroutine( FadeOut(TutorialTrigger) );
		}
		
		
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		StartCoroutine( EjectShell() );
		Flash();
		if (ammo == 1) TutorialStep(4);
	}
	
	/// <summary>
	/// After 0.065 s, reuses the next of 14 shell objects; reference 14 wraps to 14 % 14 + 1 = 1.
	/// The landing sound comes 0.5 to 1.0 s later, because Random.Range(0, 6) gives an integer from
	/// 0 to 5, which is then divided by 10.
	/// </summary>
	public virtual IEnumerator EjectShell() {
		yield return new WaitForSeconds(0.065f);
		GameObject ejectedShell = null;
		var shellNumber = ejectShellReference;
		
		if (shellNumber == 1) ejectedShell = shell1;
		else if (shellNumber == 2) ejectedShell = shell2;
		else if (shellNumber == 3) ejectedShell = shell3;
		else if (shellNumber == 4) ejectedShell = shell4;
		else if (shellNumber == 5) ejectedShell = shell5;
		else if (shellNumber == 6) ejectedShell = shell6;
		else if (shellNumber == 7) ejectedShell = shell7;
		else if (shellNumber == 8) ejectedShell = shell8;
		else if (shellNumber == 9) ejectedShell = shell9;
		else if (shellNumber == 10) ejectedShell = shell10;
		else if (shellNumber == 11) ejectedShell = shell11;
		else if (shellNumber == 12) ejectedShell = shell12;
		else if (shellNumber == 13) ejectedShell = shell13;
		else if (shellNumber == 14) ejectedShell = shell14;
		
		ejectedShell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f,0));
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		
		ejectShellReference %= 14;
		ejectShellReference ++;
		
		var spinSpeed = 0;
		
		// In slow motion, Random.Range(0, 2) gives 0 or 1, so half the shells spin by skipping
		// every other frame.
		if (isSlowMo == true) {
			spinSpeed = Random.Range(0, 2);
			
		}
		
		StartCoroutine( ShellSpin(ejectedShell, spinSpeed) );
		
		float waitTime = Random.Range(0, 6);
		waitTime /= 10;
		yield return new WaitForSeconds(0.5f + waitTime);
		
		// Random.Range with integers excludes the maximum, so each of the three clips is chosen
		// evenly.
		var randomSoundReference = Random.Range(0, 3);
		var soundChoice = randomSoundReference;
		if (soundChoice == 0) audio.PlayOneShot(shellEmpty);
		else if (soundChoice == 1) audio.PlayOneShot(shellEmpty2);
		else if (soundChoice == 2) audio.PlayOneShot(shellEmpty3);
	}

	/// <summary>
	/// Walks the texture offset over an 8 × 8 grid of 0.125-wide columns and 0.0625-high rows, then
	/// over six more rows at every other column. With fast set to 1, the first pass shows columns
	/// 0, 2, 4 and 6. Each frame waits animationFrameTime.
	/// </summary>
	public virtual IEnumerator ShellSpin(GameObject shell, int fast) {
		yield return new WaitForSeconds(0.02f);
		var i = 0;
		while (i < 8) {
			var j = 0;
			while (j < 8) {
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * j, i * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				j = j + 1 + fast;
			}
				i += 1;
		}
		i = 0;
		while (i < 6) {
			var j2 = 0;
			while (j2 < 8) {
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * j2, i * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				j2 += 2;
			}
			i += 1;
		}
	}
	
	/// <summary>
	/// Alternates between two rows of the texture for 31 steps, advancing 0.0625 along x each step.
	/// </summary>
	public virtual IEnumerator ShellSpinFast(GameObject shell) {
		yield return new WaitForSeconds(0.02f);
		var i = 1;
		while (i < 32) {
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, 0));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, -0.0625f));
			yield return new WaitForSeconds(animationFrameTime);
			i += 1;
		}
	}
	
	/// <summary>
	/// Maps ammo values 0 to 30 to their indicator textures; any other value leaves the indicator
	/// unchanged. With unlimited ammo, reaching 1 sets ammo to 33. The indicator then holds ammo1
	/// while shots bring it down: 32 and 31 match nothing, and 30 draws ammo30.
	/// </summary>
	public virtual void UpdateClip() {
		var rounds = ammo;
		
		if (rounds == 0) clipIndicator.texture = ammo0;
		else if (rounds == 1) {
			clipIndicator.texture = ammo1;
			if (unlimitedAmmo)  ammo = 33;
		}
		else if (rounds == 2) clipIndicator.texture = ammo2;
		else if (rounds == 3) clipIndicator.texture = ammo3;
		else if (rounds == 4) clipIndicator.texture = ammo4;
		else if (rounds == 5) clipIndicator.texture = ammo5;
		else if (rounds == 6) clipIndicator.texture = ammo6;
		else if (rounds == 7) clipIndicator.texture = ammo7;
		else if (rounds == 8) clipIndicator.texture = ammo8;
		else if (rounds == 9) clipIndicator.texture = ammo9;
		else if (rounds == 10) clipIndicator.texture = ammo10;
		else if (rounds == 11) clipIndicator.texture = ammo11;
		else if (rounds == 12) clipIndicator.texture = ammo12;
		else if (rounds == 13) clipIndicator.texture = ammo13;
		else if (rounds == 14) clipIndicator.texture = ammo14;
		else if (rounds == 15) clipIndicator.texture = ammo15;
		else if (rounds == 16) clipIndicator.texture = ammo16;
		else if (rounds == 17) clipIndicator.texture = ammo17;
		else if (rounds == 18) clipIndicator.texture = ammo18;
		else if (rounds == 19) clipIndicator.texture = ammo19;
		else if (rounds == 20) clipIndicator.texture = ammo20;
		else if (rounds == 21) clipIndicator.texture = ammo21;
		else if (rounds == 22) clipIndicator.texture = ammo22;
		else if (rounds == 23) clipIndicator.texture = ammo23;
		else if (rounds == 24) clipIndicator.texture = ammo24;
		else if (rounds == 25) clipIndicator.texture = ammo25;
		else if (rounds == 26) clipIndicator.texture = ammo26;
		else if (rounds == 27) clipIndicator.texture = ammo27;
		else if (rounds == 28) clipIndicator.texture = ammo28;
		else if (rounds == 29) clipIndicator.texture = ammo29;
		else if (rounds == 30) clipIndicator.texture = ammo30;
	}
	
	/// <summary>
	/// Silenced shots play only the silenced sound. Otherwise the muzzle flash object is shown, its
	/// animation restarts at frame 0, and the gunshot plays.
	/// </summary>
	public virtual void Flash() {
		if (silenced) audio.PlayOneShot(silencedGunShot);
		else {
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			audio.PlayOneShot(gunShot);
		}
	}
		
	/// <summary>
	/// Works like EjectShell for a live round, with differences: it starts at once with no 0.065 s
	/// delay, cycles through seven objects (1 to 7), uses sprite rows from 0.5, and ends with the
	/// full-round sound.
	/// </summary>
	public virtual IEnumerator EjectBullet() {
		GameObject ejectedBullet = null;
		var bulletNumber = ejectBulletReference;
				
		if (bulletNumber == 1) ejectedBullet = bullet1;
		else if (bulletNumber == 2) ejectedBullet = bullet2;
		else if (bulletNumber == 3) ejectedBullet = bullet3;
		else if (bulletNumber == 4) ejectedBullet = bullet4;
		else if (bulletNumber == 5) ejectedBullet = bullet5;
		else if (bulletNumber == 6) ejectedBullet = bullet6;
		else if (bulletNumber == 7) ejectedBullet = bullet7;
				
		ejectedBullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0,0.5f));
		ejectedBullet.active = true;
		ejectedBullet.animation.Rewind("Eject");
		ejectedBullet.animation.Play("Eject");
				
		ejectBulletReference %= 7;
		ejectBulletReference ++;
				
		var spinSpeed = 0;
		
		if (isSlowMo == true) {
			spinSpeed = Random.Range(0, 2);
		}
				
		StartCoroutine( BulletSpin(ejectedBullet, spinSpeed) );
				
		float waitTime = Random.Range(0, 6);
		waitTime /= 10;
		yield return new WaitForSeconds(0.5f + waitTime);
		
		audio.PlayOneShot(shellFull);
	}
	
	/// <summary>
	/// Same frame walk as ShellSpin, shifted 0.5 down the texture to the bullet rows.
	/// </summary>
	public virtual IEnumerator BulletSpin(GameObject bullet, int fast) {
		yield return new WaitForSeconds(0.02f);
		var i = 0;
		while (i < 8) {
			var j = 0;
			while (j < 8) {
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * j, 0.5f + (i * -0.0625f)));
				yield return new WaitForSeconds(animationFrameTime);
				j = j + 1 + fast;
			}
			i += 1;
		}
		i = 0;
		while (i < 6) {
			var j2 = 0;
			while (j2 < 8) {
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * j2, 0.5f + (i * -0.0625f)));
				yield return new WaitForSeconds(animationFrameTime);
				j2 += 2;
			}
			i += 1;
		}
	}
	
	public virtual IEnumerator triggerHold() {
		isFiring = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
	}
	
	
	public virtual void CheckSlide() {
	}
	
	public virtual void ToggleFilteredTexture() {
	}

	/// <summary>
	/// Runs on every frame the button is held. Raycasts up to 5 units and acts on the handle or
	/// slide collider by name.
	/// </summary>
	public virtual void SlideTouch() {
		var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
			
		if (Physics.Raycast (ray, out hit, 5)) {
				
			if (hit.collider.name == "HandleControl" && !zooming) {
				cameraControlScript.SetNavigate(false);
				if (handleTouched == false) {
					handleTouched = true;
					// The first hit of a drag fixes its origin. A move more than 0.015 to the left
					// of it cocks once, and handleOperated blocks further cocking until the
					// release clears it.
					originalHandleTouchLocation = hit.point.x;
				}
				
				currentHandleTouchLocation = hit.point.x;
				
				if (currentHandleTouchLocation < originalHandleTouchLocation - 0.015f && !handleOperated) CockHandle();
				
				
			}
			
			if (hit.collider.name == "SlideControl" && !movingToOtherSide && !zooming) {
				
				if(slideOffsetCalc == false) {
					// The first slide hit fixes both the x origin for the slide and the y origin
					// for lid swipes.
					slideOffset = hit.point.x;
					slideOffsetCalc = true;
					originalLidTouchLocation = hit.point.y;
				}
				
				// Slide drags need the gun uncocked, the lid open and model M3A1. Example: with
				// rest at x 0, touching at 0.30 and dragging to 0.20 gives slideCalc -0.10, inside
				// the range, so the slide follows. Past -0.135 the slide stays put and Update's
				// full-pull check takes over.
				if (hammerSoundHasTriggered == false && lidOpen && modelM3A1) {
				
					slideCalc = slideReturnPosition + hit.point.x - slideOffset;
					if (slideCalc > -0.135f && slideCalc < slideReturnPosition) {
						var slideX = slideCalc;
						var slidePosition = slide.transform.position;
						slidePosition.x = slideX;
						slide.transform.position = slidePosition;
						}
				
					userSliding = true;
					gunBody.animation.wrapMode = WrapMode.Once;
				}
				
				currentLidTouchLocation = hit.point.y;
				
				// In the normal view, a swipe 0.015 upward opens the lid and a swipe downward
				// closes it; the rear view swaps the directions.
				if (viewNormal) {
					if (currentLidTouchLocation > originalLidTouchLocation + 0.015f && lidOpen == false) StartCoroutine( OpenLid() );
					if (currentLidTouchLocation < originalLidTouchLocation - 0.015f && lidOpen == true) StartCoroutine( CloseLid() );
				}
				else {
					if (currentLidTouchLocation > originalLidTouchLocation + 0.015f && lidOpen == true) StartCoroutine( CloseLid() );
					if (currentLidTouchLocation < originalLidTouchLocation - 0.015f && lidOpen == false) StartCoroutine( OpenLid() );
				}
				
			
			}
			
			
			
		}
		
	}
	
	
	/// <summary>
	/// Picks the tutorial step first, then sets lidOpen before the frames so later checks see the
	/// change at once. The front view plays two lid frames, swaps to the open mesh, and sets the
	/// back plate to its open frame so the rear matches. From behind, only the back plate animates,
	/// through four frames.
	/// </summary>
	public virtual IEnumerator OpenLid() {
		
		
		
		if (!hammerSoundHasTriggered) {
			if (ammo > 0) TutorialStep(2);
			else TutorialStep(4);
		}
		else {
			if (ammo > 0) TutorialStep(3);
			else TutorialStep(4);
		}
		lidOpen = true;
		if (viewNormal) {
		audio.PlayOneShot(lidSound);
		lidFront.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f,0));
		yield return new WaitForSeconds(0.03f * slowMoFactor);
		lidFront.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.5f,0));
		yield return new WaitForSeconds(0.03f * slowMoFactor);
		lidFrontRear.renderer.enabled = true;
		lidFront.renderer.enabled = false;
		
		backPlate.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.75f,0));
		}
		else {
		audio.PlayOneShot(lidSound);
		backPlate.renderer.material.SetTextureOffset("_MainTex", new Vector2(0,0));
		yield return new WaitForSeconds(0.03f * slowMoFactor);
		backPlate.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f,0));
		yield return new WaitForSeconds(0.03f * slowMoFactor);
		backPlate.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.5f,0));
		yield return new WaitForSeconds(0.03f * slowMoFactor);
		backPlate.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.75f,0));
		}
	}
	
	/// <summary>
	/// Mirrors OpenLid in reverse. Each view ends by setting the other view's texture to its closed
	/// frame so both sides agree.
	/// </summary>
	public virtual IEnumerator CloseLid() {
		if (ammo > 0) TutorialStep(1);
		else TutorialStep(4);
		lidOpen = false;
		if (viewNormal) {
		audio.PlayOneShot(lidSound);
		lidFrontRear.renderer.enabled = false;
		lidFront.renderer.enabled = true;
		lidFront.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.5f,0));
		yield return new WaitForSeconds(0.03f * slowMoFactor);
		lidFront.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f,0));
		yield return new WaitForSeconds(0.03f * slowMoFactor);
		lidFront.renderer.material.SetTextureOffset("_MainTex", new Vector2(0,0));
		backPlate.renderer.material.SetTextureOffset("_MainTex", new Vector2(0,0));
		}
		else {
		audio.PlayOneShot(lidSound);
		backPlate.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.75f,0));
		yield return new WaitForSeconds(0.03f * slowMoFactor);
		backPlate.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.5f,0));
		yield return new WaitForSeconds(0.03f * slowMoFactor);
		backPlate.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f,0));
		yield return new WaitForSeconds(0.03f * slowMoFactor);
		backPlate.renderer.material.SetTextureOffset("_MainTex", new Vector2(0,0));
		lidFront.renderer.material.SetTextureOffset("_MainTex", new Vector2(0,0));
		}
	}
	
	/// <summary>
	/// Opens the lid if it is closed, then cocks. An uncocked gun plays Open and advances the
	/// tutorial; an already cocked one plays OpenCocked. handleHeldBack makes the next release play
	/// Close.
	/// </summary>
	public virtual void CockHandle() {
		if (!lidOpen) StartCoroutine( OpenLid() );
		handleOperated = true;
		audio.PlayOneShot(pullBack);
		if (!hammerSoundHasTriggered) {
		gunBody.animation.Play("Open");
		TutorialStep(3);
		}
		else gunBody.animation.Play("OpenCocked");
		hammerSoundHasTriggered = true;
		handleHeldBack = true;
	}
	
	/// <summary>
	/// Sets text and pointer placement even while the tutorial is off, so turning it on shows the
	/// right step; animations and fades start only when it is on. Step 1 uses the vertical arrow,
	/// step 2 the horizontal arrow placed by model, step 3 the trigger hint and re-arms the
	/// first-shot fade, and steps 4 and 5 hide all pointers. The rear view uses other positions and
	/// a negative arrow scale.
	/// </summary>
	public virtual void TutorialStep(int newStep) {
		tutorialStep = newStep;
		var step = tutorialStep;
		
		if (step == 1) {
				tutorialText.texture = tutorialStep1;
				TutorialArrow.enabled = false;
			
				if (viewNormal) {
				TutorialArrowVertical.transform.position = new Vector3 (0.476f,0.666f,-1);
					var scaleY = 0;
					var arrowScale = TutorialArrowVertical.transform.localScale;
					arrowScale.y = scaleY; 
					TutorialArrowVertical.transform.localScale = arrowScale;
				arrowDestinationVertical = 0.844f;
				}
				else {
					TutorialArrowVertical.transform.position = new Vector3 (0.44f,0.84f,-1);
					var scaleY = -0.3f;
					var arrowScale = TutorialArrowVertical.transform.localScale;
					arrowScale.y = scaleY; 
					TutorialArrowVertical.transform.localScale = arrowScale;
					arrowDestinationVertical = 0.57f;
					
				}
				if (isTutorialOn) {
					if (!arrowVerticalAnimating) StartCoroutine( AnimateArrowVertical() );
					if (TutorialTrigger.enabled) StartCoroutine( FadeOut(TutorialTrigger) );
				}
		}
		else if (step == 2) {
				if (modelM3A1) tutorialText.texture = tutorialStep2;
				else tutorialText.texture = tutorialStep2b;
				TutorialArrowVertical.enabled = false;
				
				if (viewNormal) {
				if (modelM3A1) {
					TutorialArrow.transform.position = new Vector3 (0.5f,0.69f,-1);
					var scaleX = 0;
					var arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = scaleX; 
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.25f;
				}
				else {
					TutorialArrow.transform.position = new Vector3 (0.54f,0.6212f,-1);
					var scaleX = 0;
					var arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = scaleX; 
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.35f;
				}
				}
				else {
				if (modelM3A1) {
					TutorialArrow.transform.position = new Vector3 (0.425f,0.69f,-1);
					var scaleX = -0.2f;
					var arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = scaleX; 
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.65f;
				}
				else {
					TutorialArrow.transform.position = new Vector3 (0.402f,0.6212f,-1);
					var scaleX = -0.2f;
					var arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = scaleX; 
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.57f;
				}
				}
				
				if (isTutorialOn) {
					if (!arrowAnimating) StartCoroutine( AnimateArrow() );
					if (TutorialTrigger.enabled) StartCoroutine( FadeOut(TutorialTrigger) );
				}
				
		}
		
		else if (step == 3) {
				tutorialText.texture = tutorialStep3;
				TutorialArrow.enabled = false;
				TutorialArrowVertical.enabled = false;
				if (viewNormal) TutorialTrigger.transform.position = new Vector3 (0.3103144f,0.535f,-1);
				else TutorialTrigger.transform.position = new Vector3 (0.6876769f,0.531f,-1);
				if (isTutorialOn) {
					if (!TutorialTrigger.enabled) StartCoroutine( FadeIn(TutorialTrigger) );
					firstBulletFired = false;
				}
				
		}
		
		else if (step == 4) {
				tutorialText.texture = tutorialStep4;
				TutorialArrow.enabled = false;
				TutorialArrowVertical.enabled = false;
				if (isTutorialOn && TutorialTrigger.enabled) StartCoroutine( FadeOut(TutorialTrigger) );
				
		}
		else if (step == 5) {
				tutorialText.texture = tutorialStep5;
				TutorialArrow.enabled = false;
				TutorialArrowVertical.enabled = false;
				if (isTutorialOn && TutorialTrigger.enabled) StartCoroutine( FadeOut(TutorialTrigger) );
				
		}
	}
	
	/// <summary>
	/// Raises alpha from 0 by 0.025 per frame for 20 frames, then sets it to exactly 0.5.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn) {
		var startAlpha = 0;
		var color = fadeIn.color;
		color.a = startAlpha; 
		fadeIn.color = color;
		fadeIn.enabled = true;
		var i = 0.0f;
		while (i < 0.5f) {
			var alpha = i;
			var stepColor = fadeIn.color;
			stepColor.a = alpha;
			fadeIn.color = stepColor;
			yield return null;
			i += 0.025f;
		}
		var endAlpha = 0.5f; 
		var endColor = fadeIn.color;
		endColor.a = endAlpha;
		fadeIn.color = endColor;
	}
	
	/// <summary>
	/// Lowers alpha from 0.5 by 0.025 per frame, then disables the texture and restores alpha to
	/// 0.5 so the next FadeIn starts from a known colour.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut) {
		var i = 0.5f;
		while (i > 0) {			
			var alpha = i; 
			var stepColor = fadeOut.color;
			stepColor.a = alpha;
			fadeOut.color = stepColor;
			yield return null;
			i -= 0.025f;
		}
		fadeOut.enabled = false;
		var end = 0.5f; 
		var endColor = fadeOut.color;
		endColor.a = end;
		fadeOut.color = endColor;
	}
	
	/// <summary>
	/// Looks up the camera control script on the camera and the animation script on the muzzle
	/// flash, then hides the flash. Start, Zoom, SlowMo and Flash use both references.
	/// </summary>
	public virtual void Main () { 
	    cameraControlScript = mainCamera.GetComponent(typeof(M3CameraControl)) as M3CameraControl; 
	    newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
