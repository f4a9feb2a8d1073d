/*
 * Runs a touch-screen bolt-action rifle scene, turning taps, drags, hardware keys and device
 * shakes into bolt, fire, reload, zoom, view-flip, menu and tutorial actions. Update is the hub:
 * it eases the camera toward offsets that coroutines set, runs the bolt-drag state machine fed by
 * SlideTouch, and sends each press to the Check methods that suit the open menu. Nearly all state
 * sits in public flags and numbers shared by overlapping coroutines, with isBusy, isFiring,
 * isReloading, zooming and movingToOtherSide guarding against re-entry. Ammo is held in ammo plus
 * the chambered and chamberedIsSpent flags, and most changes are followed by UpdateClip to refresh
 * the clip display. Waits and lerps are scaled by slowMoFactor so animations keep their real-time
 * pace when Time.timeScale drops to 0.25, and gun actions call TutorialStep to move the on-screen
 * hints.
 */
using UnityEngine;
using System.Collections;

public class MosinNagantConstructor : MonoBehaviour {
	/// <summary>
	/// Screen position of the latest press. CheckScope hit-tests against this one, while the other
	/// Check methods use fingerPos, which Update sets to the same value on each press.
	/// </summary>
	private Vector3 mousePos = new Vector3(0,0,0);
	// Gun Parts
	public GameObject gunBody;
	public GameObject slide;
	public GameObject slideOtherSide;
	public GameObject handle;
	public GameObject handleOtherSide;
	public GameObject knife;
	public GameObject knifeOtherSide;
	public GameObject innerBarrel;
	public GameObject boltBG;
	public GameObject bolt;
	public GameObject boltCover;
	public GameObject scope;
	public GameObject scopeOS;
	public GameObject gunBack;
	public GameObject grenadeLauncher;
	public GameObject grenadeLauncherOtherSide;
	public GameObject grenade;
	public GameObject grenadeLoad;
	public GameObject grenadeLoadOtherSide;
	public GameObject triggerCollider;
	public GameObject newMuzzleFlash;
	public GameObject clipFull;
	public GameObject explosion;
	public GameObject flash;
	public Camera mainCamera;
	/// <summary>
	/// Set by CheckSettings when the Settings tab is tapped inside the accessories panel, so
	/// ToggleSettings switches back to the settings panel instead of closing the menu; that branch
	/// of ToggleSettings clears it again.
	/// </summary>
	public bool backToSettings = false;

	/*GUI*/

	private Vector3 fingerPos;
	/// <summary>
	/// Stays false until the scene's first release, which only sets it. Press, hold, Escape and
	/// Menu handling in Update all wait for it, so the first touch of the scene does nothing else.
	/// </summary>
	public bool firstTouch;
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
	public GameObject GUIControlSettingsTab;
	public GameObject GUIControlAccessoriesTab;
	public GameObject settingsMenuGUI;
	public GameObject accessoriesMenuGUI;
	public GameObject slowMoGUI;
	public Texture2D slowMo2DTexture;
	public Texture2D fastMo2DTexture;
	public GameObject unlimitedAmmoGUI;
	public Texture2D unlimitedAmmoTexture;
	public Texture2D limitedAmmoTexture;
	public GameObject thumbstickControlGUI;
	public Texture2D regularControlTexture;
	public Texture2D invertedControlTexture;
	public GameObject scopeAttachedGUI;
	public Texture2D scopeAttachedTexture;
	public Texture2D scopeDetachedTexture;
	public GameObject silencerAttachedGUI;
	public Texture2D silencerAttachedTexture;
	public Texture2D silencerDetachedTexture;
	public GameObject fireModeGUI;
	public Texture2D autoFireTexture;
	public Texture2D round3Texture;
	public GameObject knifeAttachedGUI;
	public GameObject grenadeAttachedGUI;
	// Tutorial GUI

	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	public Texture2D tutorialStep5;
	public Texture2D tutorialStep6;
	public Texture2D tutorialStep7;
	public GUITexture TutorialArrow;
	public GUITexture TutorialArrowVertical;
	public GUITexture TutorialTrigger;
	public GUITexture tutorialGrenade;
	public GUITexture GUIGrenade;

	///// Bools
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public bool arrowAnimating;
	public bool arrowVerticalAnimating;
	/// <summary>
	/// Screen-fraction x that AnimateArrow eases the horizontal tutorial arrow toward. TutorialStep
	/// 2 and 3 set it, with mirrored values for the other side.
	/// </summary>
	public float arrowDestination;
	public float arrowDestinationVertical;
	public bool scopeAttached = true;
	/// Current Clip
	public Transform cameraTransform;

	public GUITexture clipIndicator;
	public Texture2D ammo5;
	public Texture2D ammo4;
	public Texture2D ammo3;
	public Texture2D ammo2;
	public Texture2D ammo1;
	public Texture2D ammo0;
	public Texture2D ammoBump;
	public Texture2D ammoBumpReverse;


	///////////////////////////////////////////////////////////////////////////////////////

	public void OnApplicationPause(bool paused)
	{
		if(paused==true){

			// On pause the session is given a 120000 ms (two minute) continue window before it is
			// ended; on resume a session is started again.
			FlurryAndroid.setContinueSessionMillis (120000L);
			FlurryAndroid.onEndSession();

		} else {
			// Start new session with Flurry
			FlurryAndroid.onStartSession("FLURRY_API_KEY");
		}
	}



	private int downX;
	private int downY;
	private int upX;
	private int upY;
	private int mouseX;
	private int mouseY;
	private float touch1 = 0;
	private float touch2 = 0;
	private float touch3 = 0;


	/// Sounds
	public AudioClip gunShot;
	public AudioClip silencedGunShot;
	public AudioClip pullBack;
	public AudioClip letGo;
	public AudioClip slideUp;
	public AudioClip slideDown;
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
	public AudioClip grenadeLoadSound;
	public AudioClip grenadeFire;
	public AudioClip grenadeExplodeSound;
	public AudioClip whoosh;


	/// New Control Scheme
	public int whileLoopReference;
	/// <summary>
	/// True from a fire press until the next release. CheckAutoFire fires only while it is set, and
	/// Update clears it on every release.
	/// </summary>
	public bool triggerHeldDown;
	/// <summary>
	/// True for 0.11 s after each release (see AutoFireHold). A press inside that window keeps the
	/// old currentTapReference instead of taking the new count.
	/// </summary>
	public bool autoFireHold;
	public bool is3Round;
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	public bool isSwiping;
	public bool isFiring;
	/// <summary>
	/// Blocks firing, sliding, opening settings and reloading while a menu toggle, reload load
	/// sequence or bayonet stroke is running.
	/// </summary>
	public bool isBusy;
	public bool isReloading;
	public bool userSliding;
	public bool triggerSliding;
	/// <summary>
	/// True when a round sits in the chamber; chamberedIsSpent then tells whether it is a fired
	/// case (ejected as a shell) or a live round (ejected as a bullet).
	/// </summary>
	public bool chambered;
	public bool unlimitedAmmo;
	public bool regularThumbstick;
	public bool triggerPulledBack;
	public bool silenced;
	public bool knifeActive;
	public bool textureFiltered;
	public bool grenadeLauncherAttached;
	public bool grenadeLoaded;
	public bool grenadeOnScreen;
	public bool grenadeLoading;
	public bool followingGrenade;
	public bool firingGrenade;
	public bool manualExplosionReturn;
	/// <summary>
	/// True while the bolt handle is raised. The slide can only be dragged freely while it is up,
	/// and SlideTouch, the handle coroutines and the bolt coroutines all write it.
	/// </summary>
	public bool handleUp;
	public bool handleMoving;
	/// <summary>
	/// Bolt position along the drag: forward, middle (past -0.137) or fully back (both false, after
	/// the -0.172 threshold in Update).
	/// </summary>
	public bool boltForward = true;
	public bool boltMiddle;

	/// <summary>
	/// Rounds left in the magazine, 0 to 5, not counting the chamber. Closing the bolt or finishing
	/// a reload moves one round from here into the chamber.
	/// </summary>
	public int ammo = 5;
	public bool zooming;
	public int zoomDirection;
	public bool zoomedIn = false;
	public bool zoomedOut = false;
	public bool isSlowMo;
	public bool slideOffsetCalc;
	public bool triggerOffsetCalc;
	public bool hammerSoundHasTriggered;
	public bool needsBump;
	public bool topLock;


	public int zoomPivot = 0;
	/// <summary>
	/// Counts releases. A press copies it into currentTapReference, and ConstantFireTimer fires
	/// again only while the two still match, so any release stops repeat fire.
	/// </summary>
	public int triggerTapReference = 0;
	public int currentTapReference = 0;
	public int bulletsFired = 0;
	/// <summary>
	/// Index 1 to 8 of the next pooled object to eject. EjectShell and EjectBullet share it and
	/// advance it with r % 8 + 1, so 8 wraps back to 1.
	/// </summary>
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	/// <summary>
	/// World x where the current drag first hit SlideControl. SlideTouch adds the distance dragged
	/// from here to slideReturnPosition to get slideCalc.
	/// </summary>
	public float slideOffset;
	public float slideCalc;
	/// <summary>
	/// Slide x cached 0.2 s after Start. It is the upper bound for dragging and is restored into
	/// slideReturnPosition after a reload.
	/// </summary>
	public float originalSlideReturnPosition;
	public float slideReturnPosition;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	/// <summary>
	/// 1 at normal speed, 0.25 in slow motion, matching Time.timeScale. Scaled waits are multiplied
	/// by it and lerp rates divided by it, so both keep their real-time length: 0.016 s × 0.25 =
	/// 0.004 scaled s, which is 0.016 real s.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration;
	/// <summary>
	/// Low-pass filtered acceleration per axis. FixedUpdate uses these as the slow baseline to
	/// subtract from raw readings, leaving only sudden motion.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	public float lastTime;
	public float topLockOffset;
	public float animationFrameTime;
	public float boltSlideOffset;
	public float tutorialCameraOffset = 0;

	public bool chamberedIsSpent;
	public bool slideInFirePosition;
	public bool movingToOtherSide;

	/// <summary>
	/// True when the camera looks at the normal side of the gun, false after ToggleOtherSide has
	/// turned it 180 degrees.
	/// </summary>
	public bool viewNormal = true;
	/// <summary>
	/// Camera z offset added to originalCameraPosition: 0 on the normal side, 3.4 on the other side
	/// and 1.72 while turning between them.
	/// </summary>
	public float viewDifferentOffset = 0;
	public float viewHeightJumpOffset;

	public Vector3 originalCameraPosition;
	public float originalHity;
	public float currentHity;
	public float muzzleOriginalPosition;
	/// <summary>
	/// Camera x offset while following a grenade: 3.5 during flight and 0 otherwise. Update lerps
	/// toward it at the smoothing rate.
	/// </summary>
	public float grenadeFollowOffset = 0;

	public MosinNagantCameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	public float speed = 5.0f;
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;
	/// <summary>
	/// Lerp rate used only while following a grenade. It is 25 normally and drops to 1.75 during
	/// flight, which slows the camera pan.
	/// </summary>
	public float smoothing = 25;
	//_____________________________________________________________shells
	public GameObject shell1;
	public GameObject shell2;
	public GameObject shell3;
	public GameObject shell4;
	public GameObject shell5;
	public GameObject shell6;
	public GameObject shell7;
	public GameObject shell8;
	//_____________________________________________________________bullets
	public GameObject bullet1;
	public GameObject bullet2;
	public GameObject bullet3;
	public GameObject bullet4;
	public GameObject bullet5;
	public GameObject bullet6;
	public GameObject bullet7;
	public GameObject bullet8;

	/// <summary>
	/// Looks up the GUI objects by hierarchy path and loads the menu textures from a Resources
	/// folder. Start and every Check method dereference these, so each path has to exist in the
	/// scene.
	/// </summary>
	public void Awake(){
		// Find every element that is used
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
		GUIControlAccessoriesTab = GameObject.Find("GUIControl/GUIControl-AccessoriesTab");

		GUIControlSettingsTab = GameObject.Find("GUIControl/GUIControl-SettingsTab");

		// Load things
		settingsButtonActiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-SettingsActive");
		// Resources.Load paths are relative to a Resources folder, and each cast assumes the asset
		// there is a texture.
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
	/// Locks the screen to landscape, records the camera's resting position, resets the weapon and
	/// menu state, restores the saved thumbstick direction and resets time scaling.
	/// </summary>
	public void Start () {
		Screen.orientation = (ScreenOrientation.LandscapeLeft);

		// Every later camera move is an offset from this position, so it must be captured before
		// anything shifts the camera.
		originalCameraPosition = mainCamera.transform.position;

		slowMoGUI.guiTexture.texture = fastMo2DTexture;

		/// Setup weapon

		ammo = 5;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// ClampForever holds the last frame of a clip once it has played. SlideTouch switches to
		// Once while dragging, and a release restores this.
		gunBody.animation.wrapMode = WrapMode.ClampForever;

		// The slide return positions are read 0.2 s later by this coroutine rather than here.
		StartCoroutine(cacheReturnPosition());

		cameraTransform = mainCamera.transform;

		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;

		// GetFloat returns 0 for a missing key, so a fresh install falls into the regular branch;
		// only a stored -1 selects inverted.
		float thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");

		if(thumbstickDirection == -1){
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
			regularThumbstick = false;
		} else {
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
			regularThumbstick = true;
		}



		// Stores the muzzle flash's local x so removing the grenade launcher can put it back after
		// the launcher moved it to -0.04.
		muzzleOriginalPosition = newMuzzleFlash.transform.localPosition.x;


		// Time.timeScale is global and can still be 0.25 from slow motion in an earlier scene, so
		// it is forced back to 1 along with slowMoFactor.
		Time.timeScale = 1;
		slowMoFactor = 1;

		slideInFirePosition = true;


	}

	/// <summary>
	/// Waits 0.2 s of game time, then takes the slide's world x as both the current and the
	/// original forward position. Any drag before then works with 0 for both.
	/// </summary>
	public IEnumerator cacheReturnPosition(){
		yield return new WaitForSeconds(0.2f);
		slideReturnPosition = slide.transform.position.x;
		originalSlideReturnPosition = slideReturnPosition;
		triggerReturnPosition = -0.1538711f;
	}

	/// <summary>
	/// Detects a shake by high-pass filtering the accelerometer: each baseline moves 10% toward the
	/// raw value every step, and the raw minus baseline is the sudden part. Example: baseline
	/// (0,-1,0) and a reading of (2,-1,1) give (2,0,1), magnitude √5 ≈ 2.24, which passes the 2.2
	/// threshold.
	/// </summary>
	public void FixedUpdate(){
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * (1.0f - 0.1f);
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * (1.0f - 0.1f);
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * (1.0f - 0.1f);
		float aX = Input.acceleration.x - myAccelerometer1;
		float aY = Input.acceleration.y - myAccelerometer2;
		float aZ = Input.acceleration.z - myAccelerometer3;

		float acceleration = Mathf.Sqrt((aX * aX) + (aY * aY) + (aZ * aZ));

		// The 0.5 s spacing since lastTime lets a single shake act only once.
		if (acceleration >= 2.2f && Time.time > lastTime + 0.5f){


			// With no bump pending, a shake pulls the trigger while the gun is idle; with a bump
			// pending, the shake performs the bump instead.
			if(!needsBump){

				if(!isFiring && !isBusy)FireFromButton();

			}


			if(needsBump){
				needsBump = false;
				StartCoroutine(Bump());
			}
			lastTime = Time.time;

		}
	}


	/// <summary>
	/// Runs once per frame: eases the camera, handles Escape and Menu keys, advances the bolt state
	/// from slideCalc, then handles press, release and hold of the primary pointer in that order.
	/// </summary>
	public void Update () {

		// The camera branch depends on the mode. Without accessories the whole position is eased;
		// with knife or launcher only z is eased; while following a grenade x follows
		// grenadeFollowOffset; when zoomed only z is eased so Zoom's x shift stays.
		if(!zoomedIn){

			// Only apply new position if not in other setting
			// Otherwise, there is a delay in camera movement
			if(!grenadeLauncherAttached && !knifeActive){
				// The lerp factor is divided by slowMoFactor because deltaTime shrinks with
				// timeScale, which keeps the camera easing at the same real-time speed.
				if(mainCamera.transform.position != originalCameraPosition + new Vector3(0,0,viewDifferentOffset))
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0,viewHeightJumpOffset,viewDifferentOffset),Time.deltaTime * 25 / slowMoFactor);
			}
			else if(!followingGrenade){
				if(!mainCamera.transform.position.z.Equals(originalCameraPosition + new Vector3(0,0,viewDifferentOffset))){
					Vector3 cameraPosition = cameraTransform.position;
					cameraPosition.z = Mathf.Lerp(cameraTransform.position.z,originalCameraPosition.z + viewDifferentOffset,Time.deltaTime * 25 / slowMoFactor);
					cameraTransform.position = cameraPosition;
					// Sideways camera offset from rest, used to keep the tutorial trigger
					// highlight aligned with the gun as the camera moves.
					tutorialCameraOffset = cameraTransform.position.x - originalCameraPosition.x;

					if(isTutorialOn){

						Vector3 triggerPosition = TutorialTrigger.transform.position;
						if(viewNormal){
							// Example: a camera offset of 0.1 puts the highlight at 0.2212 - 0.122
							// = 0.0992 on the normal side; the other side adds instead, giving
							// 0.7534.
							triggerPosition.x = 0.2212f - ( tutorialCameraOffset * 1.22f);
						} else {

							triggerPosition.x = 0.6314f + ( tutorialCameraOffset * 1.22f);
						}
						TutorialTrigger.transform.position = triggerPosition;
					}
				}

			} else {
				// This lerp uses smoothing without slowMoFactor, so the 1.75 rate during grenade
				// flight gives a slow pan toward x + 3.5.
				if(mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset,0,viewDifferentOffset)){
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset,viewHeightJumpOffset,viewDifferentOffset),Time.deltaTime * smoothing);
				}
			}

		} else {
			// Only z is eased here; x and y stay where Zoom left them.
			if(mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset){
				Vector3 cameraPosition = cameraTransform.position;
				cameraPosition.z = Mathf.Lerp(cameraTransform.position.z,originalCameraPosition.z + viewDifferentOffset,Time.deltaTime * 25 / slowMoFactor);
				cameraTransform.position = cameraPosition;
			}
		}

		// Escape, the Android back key, restores normal time and returns through the Loading scene
		// with GunSelection3 stored in PlayerPrefs under LoadLevel.
		if (Input.GetKeyUp (KeyCode.Escape) && firstTouch == true) {
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel","GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");

		}

		// Menu opens or closes the settings panel the same way the settings button does.
		if (Input.GetKeyUp (KeyCode.Menu) && firstTouch == true) {
			audio.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
		}

		// Bolt state machine fed by the slideCalc that SlideTouch writes while dragging. Passing
		// -0.172 going back ejects the chambered round once, past -0.137 marks the bolt as in the
		// middle, and coming back to -0.110 or beyond feeds the next round.
		if (userSliding == true) {
			// hammerSoundHasTriggered keeps this pull-back step to once per stroke until the bolt
			// returns forward.
			if(slideCalc < -0.172f && !hammerSoundHasTriggered){

				Vector3 slidePosition = slide.transform.position;
				slidePosition.x = -0.173f;
				slide.transform.position = slidePosition;
				audio.PlayOneShot(pullBack);
				hammerSoundHasTriggered = true;
				boltForward = false;
				boltMiddle = false;

				// A fired case is thrown as a shell and a live round as a bullet. Both are skipped
				// while the 0.2 s firing window is open.
				if(chambered){
					if(chamberedIsSpent == true){
						if(!isFiring)StartCoroutine(EjectShell());
					} else {
						if(!isFiring)StartCoroutine(EjectBullet());
					}
				}

				// Advances the tutorial to step 3, or to step 6 when the magazine is empty.
				if(ammo > 0 ) TutorialStep(3); else TutorialStep(6);

			}


			// Only fires once per stroke because it clears boltForward; when the tutorial was on
			// step 4 it is sent back to step 3.
			if(slideCalc < -0.137f && boltForward == true){

				boltForward = false;
				boltMiddle = true;

				if(tutorialStep == 4)TutorialStep(3);

			}

			// Closing the bolt: with rounds left one goes into the chamber and ammo drops.
			// Example: ammo 3 gives a live chamber and ammo 2. With ammo 0 the chamber is left
			// empty.
			if(slideCalc >= -0.110f && hammerSoundHasTriggered){


				boltForward = true;
				boltMiddle = false;
				if(ammo == 0 ){
					chambered = false;
				}

				if(ammo > 0 ){
					chambered = true;
					chamberedIsSpent = false;
					ammo--;
					UpdateClip();
				}

				// Snaps the slide to -0.111 and ends the drag, so the forward stop is the same
				// wherever the finger let go.
				Vector3 slidePosition = slide.transform.position;
				slidePosition.x = -0.111f;
				slide.transform.position = slidePosition;
				userSliding = false;
				audio.PlayOneShot(letGo);
				hammerSoundHasTriggered = false;

				// With a live round chambered and the slide out of firing position, the tutorial
				// moves to step 4 while the handle is still up, or to step 5 once it is down; only
				// the handle-down case marks the slide ready to fire.
				if(chambered){
					if(!slideInFirePosition){
						if(handleUp) TutorialStep(4); else {
							TutorialStep(5);
							slideInFirePosition = true;
						}
					}
				}
			}
		}

		// Press handling. Without a menu every gameplay control is checked; in the accessories
		// panel only accessory and navigation controls are checked; in the settings panel only the
		// settings toggles and navigation controls.
		if (Input.GetMouseButtonDown(0) && firstTouch == true) {

			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;

			mousePos = Input.mousePosition;
			fingerPos = Input.mousePosition;
			// Each Check method hit-tests its own control, so one press can match several if their
			// areas overlap.
			if(!isSettingsMenu){

				CheckTutorial();
				CheckOtherSide();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				// Started as a coroutine because a hit on ReturnCameraControl waits before
				// restoring the grenade GUI.
				StartCoroutine(CheckColliders());
				// The grenade loader is only checked while its button texture is shown.
				if (GUIGrenade.guiTexture.enabled) CheckGrenadeLoader();
			} else {

				if (isAccessoriesMenu){

					CheckScope();
					CheckSettings();
					CheckCloseSettings();

					CheckBackToGunSelection();

				} else {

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

		// User let go on screen
		if (Input.GetMouseButtonUp(0)){
			// A release bumps triggerTapReference, which stops repeat fire, clears the held
			// trigger and opens the 0.11 s window in AutoFireHold.
			if (firstTouch == true) {
				triggerTapReference++;
				triggerHeldDown = false;
				bulletsFired = 0;
				StartCoroutine(AutoFireHold());
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;

				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;

				/* If in settings menu, don't do anything from this button */

				if(!isSettingsMenu){
					// Ending a drag clears slideOffsetCalc so the next grab records a new starting
					// point, and stores the slide's current x so the next drag continues from
					// where this one stopped.
					if(userSliding == true){
						slideOffsetCalc = false;
						boltSlideOffset = slideCalc;
						slideReturnPosition = slide.transform.position.x;

					}
					gunBody.animation.wrapMode = WrapMode.ClampForever;
				}
			} else {
				// The scene's first release only arms input; see firstTouch.
				firstTouch = true;
			}
		}

		// Holding the pointer keeps feeding SlideTouch each frame, except while a menu is open or
		// the gun is busy.
		if (Input.GetMouseButton (0) && firstTouch == true) {
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
			if(!isSettingsMenu && !isBusy)SlideTouch();
		}


	}

	//___________________________________________________________________________Back to Gun Selection


	public void CheckBackToGunSelection () {

		// Time.timeScale is reset before leaving because it is global; the target scene is passed
		// to the Loading scene through PlayerPrefs.
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos)){
			Time.timeScale = 1;

			PlayerPrefs.SetString("LoadLevel","GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");

		}
	}

	//___________________________________________________________________________Fire Mode Toggle

	public void CheckFireMode () {
		// Raw pixel rectangle (x 6 to 87, y 254 to 313) of the press position; it does not scale
		// with screen size.
		if (downX > 5 && downX < 88 && downY < 314 && downY > 253) {
			ToggleFireMode();
		}
	}

	public void ToggleFireMode () {
		if (is3Round) {
			is3Round = false;
			fireModeGUI.guiTexture.texture = autoFireTexture;
		} else {
			is3Round = true;
			fireModeGUI.guiTexture.texture = round3Texture;
		}
	}
	// __________________________________________________________________Zoom

	public void CheckZoom () {
		// The zooming flag stops a second tap from starting another zoom before the current one
		// ends.
		if (GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming) {

			StartCoroutine(Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Steps the field of view one degree per frame-sized wait, then sets an exact final value.
	/// Zooming out shows 9 through 17 (9 steps) and ends at 18.25; zooming in shows 18.2 down to
	/// 11.2 (8 steps) and ends at 9.175.
	/// </summary>
	public IEnumerator Zoom(){


		if(zoomedIn){

			zooming = true;
			zoomedIn = false;
			cameraControlScript.zoomedIn = false;
			// Leaving zoom hides the touch pad GUI unless the silencer or knife is active, in
			// which case it is flashed instead.
			if(!silenced && !knifeActive)cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI()); else cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;

			for (float i = 9; i < 18; i += 1){
				mainCamera.fieldOfView = i;
				// Multiplying by slowMoFactor keeps each step about 16 ms of real time in slow
				// motion.
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}

			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		} else {
			if(isTutorialOn)ToggleTutorialObjects();
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());

			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;

			for (float i = 18.2f; i > 10; i -= 1){
				mainCamera.fieldOfView = i;

				// During zoom-in the camera also eases toward x - 0.07588; Update afterwards eases
				// only z while zoomed, so this shift stays.
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.07588f,0,viewDifferentOffset),Time.deltaTime * 25 / slowMoFactor);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}

			mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}
	}

	////// _____________________ SLOW MO

	public void CheckSlowMo () {
		if (slowMoGUI.guiTexture.HitTest(fingerPos)) {
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Toggles slow motion. The global timeScale, this script's slowMoFactor, the touch pad and
	/// muzzle animation factors, audio pitch, camera speed and shell frame time all switch together
	/// between the normal values (1, 1, 1, 0.016) and the slow ones (0.25, 0.75, 2, 0.01).
	/// </summary>
	public void SlowMo(){
		if (isSlowMo){
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.guiTexture.texture = fastMo2DTexture;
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
			slowMoGUI.guiTexture.texture = slowMo2DTexture;
			Time.timeScale = 0.25f;
			slowMoFactor = 0.25f;
			audio.pitch = 0.75f;
			cameraControlScript.speed = 2;
			animationFrameTime = 0.01f;
		}
	}

	// _____________- LIMITED AMMO
	public void CheckLimitedAmmo () {
		if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos)) {
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Toggles unlimited ammo. Turning it on also refills to 5; UpdateClip then tops back up to 5
	/// each time the count reaches 1.
	/// </summary>
	public void LimitAmmo () {
		if (unlimitedAmmo) {
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture;
		} else {
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.guiTexture.texture = unlimitedAmmoTexture;
			ammo = 5;
			UpdateClip();
		}
	}

	//__________________________________
	// Regular / Inverted Thumbstick
	public void CheckThumbstick () {
		if (thumbstickControlGUI.guiTexture.HitTest(fingerPos)) {
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Flips the camera thumbstick direction and saves it in PlayerPrefs as 1 or -1, which Start
	/// reads on the next load.
	/// </summary>
	public void SetThumbstick () {
		if (regularThumbstick) {
			audio.PlayOneShot(menuSound1);

			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1);
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		} else {
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1);
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
		}
	}

	//____________________________________________
	//
	// Accessories

	public void CheckAccessories () {

		if (GUIControlAccessoriesTab.guiTexture.HitTest(fingerPos)){

			ChooseAccessories();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Switches the open menu from the settings panel to the accessories panel by swapping which
	/// textures are shown; isSettingsMenu stays true.
	/// </summary>
	public void ChooseAccessories () {

		isAccessoriesMenu = true;
		audio.PlayOneShot(menuSound2);
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		accessoriesMenuGUI.guiTexture.enabled = true;

		scopeAttachedGUI.guiTexture.enabled = true;

	}

	//// Scope

	public void CheckScope () {
		// Uses mousePos rather than fingerPos; Update sets both to the same press position.
		if (scopeAttachedGUI.guiTexture.HitTest(mousePos)) ToggleScope();
	}


	/// <summary>
	/// Detaching hides both scope models. Re-attaching shows only the one for the current side, and
	/// ToggleOtherSide swaps them later.
	/// </summary>
	public void ToggleScope () {
		if (scopeAttached) {
			scopeAttached = false;
			scope.renderer.enabled = false;
			scopeOS.renderer.enabled = false;
			audio.PlayOneShot(menuSound2);
			scopeAttachedGUI.guiTexture.texture = scopeDetachedTexture;
		} else {
			scopeAttached = true;
			if(viewNormal) scope.renderer.enabled = true; else scopeOS.renderer.enabled = true;
			audio.PlayOneShot(menuSound1);
			scopeAttachedGUI.guiTexture.texture = scopeAttachedTexture;
		}
	}

	// Silencer
	public void CheckSilencer () {
	}


	/// <summary>
	/// Toggles the silencer state in this script and in the camera control, and activates or
	/// deactivates the knife object along with it.
	/// </summary>
	public void ToggleSilencer () {
		if (silenced) {

			silenced = false;
			cameraControlScript.silenced = false;
			audio.PlayOneShot(menuSound1);
			silencerAttachedGUI.guiTexture.texture = silencerDetachedTexture;
			knife.active = false;

			// Outside zoom, removing an accessory hides the touch pad GUI and eases the camera
			// back to rest with ReturnCamera.
			if(!zoomedIn && !zoomedOut){
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				StartCoroutine(ReturnCamera());
			}
		} else {

			silenced = true;
			cameraControlScript.silenced = true;
			audio.PlayOneShot(menuSound2);
			silencerAttachedGUI.guiTexture.texture = silencerAttachedTexture;
			knife.active = true;

			if(!zoomedIn && !zoomedOut)cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());

		}
	}


	// Knife
	public void CheckKnife () {

	}

	// Launcher

	public void CheckGrenadeLauncher () {
	}

	/// <summary>
	/// Toggles the grenade launcher. Attaching it first removes the knife, since the two are
	/// mutually exclusive, moves the muzzle flash to x -0.04 and shows the load button if no
	/// grenade is loaded; detaching restores the flash's original x.
	/// </summary>
	public void ToggleGrenadeLauncher () {
		if (grenadeLauncherAttached) {

			grenadeLauncherAttached = false;
			grenadeLauncher.renderer.enabled = false;
			grenadeLauncherOtherSide.renderer.enabled = false;
			cameraControlScript.knifeActive = false;
			GUIGrenade.guiTexture.enabled = false;
			audio.PlayOneShot(menuSound1);
			// The launcher indicator reuses the silencer attached and detached textures.
			grenadeAttachedGUI.guiTexture.texture = silencerDetachedTexture;
			Vector3 muzzlePosition = newMuzzleFlash.transform.localPosition;
			muzzlePosition.x = muzzleOriginalPosition;
			newMuzzleFlash.transform.localPosition = muzzlePosition;
			if(!zoomedIn && !zoomedOut){
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				StartCoroutine(ReturnCamera());
			}
		} else {

			if(knifeActive) ToggleKnife();
			grenadeLauncherAttached = true;
			audio.PlayOneShot(menuSound2);
			cameraControlScript.knifeActive = true;
			grenadeAttachedGUI.guiTexture.texture = silencerAttachedTexture;
			Vector3 muzzlePosition = newMuzzleFlash.transform.localPosition;
			muzzlePosition.x = -0.04f;
			newMuzzleFlash.transform.localPosition = muzzlePosition;
			if(!grenadeLoaded) GUIGrenade.guiTexture.enabled = true;

			// Only the model for the current side is shown; ToggleOtherSide swaps them later.
			if(viewNormal) grenadeLauncher.renderer.enabled = true; else grenadeLauncherOtherSide.renderer.enabled = true;
			if(!zoomedIn && !zoomedOut)cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			cameraControlScript.knifeActive = true;

		}
	}


	public void CheckGrenadeLoader () {
	}

	/// <summary>
	/// Plays the load animation: the grenade appears, 0.7 s later the Load clip starts, and 1.5 s
	/// after that grenadeLoaded is set, which makes the next FireGun launch it instead of a bullet.
	/// </summary>
	public IEnumerator LoadGrenade () {


		grenadeLoad.renderer.enabled = true;
		grenadeLoading = false;
		GUIGrenade.guiTexture.enabled = false;

		if(isTutorialOn && tutorialGrenade.guiTexture.enabled)StartCoroutine(FadeOut(tutorialGrenade));

		grenadeLoad.animation.Play("Appear");
		yield return new WaitForSeconds(0.7f);
		grenadeLoad.animation.Play("Load");
		yield return new WaitForSeconds(1.5f);
		grenadeLoading = false;
		grenadeLoaded = true;

	}

	/// <summary>
	/// Toggles the bayonet. Attaching it first removes the grenade launcher; only the model for the
	/// current side is shown or hidden.
	/// </summary>
	public void ToggleKnife () {
		if (knifeActive) {
			knifeActive = false;
			cameraControlScript.knifeActive = false;
			audio.PlayOneShot(menuSound1);
			knifeAttachedGUI.guiTexture.texture = silencerDetachedTexture;
			if(viewNormal) knife.renderer.enabled = false; else knifeOtherSide.renderer.enabled = false;
			if(!zoomedIn && !zoomedOut){
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				StartCoroutine(ReturnCamera());

			}
		} else {
			if(grenadeLauncherAttached)ToggleGrenadeLauncher();
			knifeActive = true;
			audio.PlayOneShot(menuSound2);
			knifeAttachedGUI.guiTexture.texture = silencerAttachedTexture;
			if(viewNormal) knife.renderer.enabled = true; else knifeOtherSide.renderer.enabled = true;
			if(!zoomedIn && !zoomedOut)cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			cameraControlScript.knifeActive = true;
		}
	}
	// Return Camera

	public IEnumerator ReturnCamera(){

		// Eases the camera back to rest over 31 waits of about 16 ms real time each; the lerp rate
		// is not scaled by slowMoFactor.
		for (int i = 1; i < 32; i++){

			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0,0,viewDifferentOffset),Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
	}

	// Check other side
	public void CheckOtherSide () {
		// movingToOtherSide blocks a second flip until the current one has finished.
		if (otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide) StartCoroutine(ToggleOtherSide());
	}

	/// <summary>
	/// Turns the view around in two phases. First it sets a halfway camera offset (z 1.72, raised
	/// 0.175) that Update eases toward, then after 0.25 s real time it swaps every side-specific
	/// model, rotates the camera 180 degrees in yaw and sets the final offset. The guard is
	/// released 0.2 s later.
	/// </summary>
	public IEnumerator ToggleOtherSide(){

		movingToOtherSide = true;
		if (viewNormal) {

			viewNormal = false;

			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;

			yield return new WaitForSeconds(0.25f * slowMoFactor);

			gunBack.renderer.enabled = true;
			boltBG.renderer.enabled = false;
			if (grenadeLauncherAttached) grenadeLauncherOtherSide.renderer.enabled = true;
			if (knifeActive) {
				knife.renderer.enabled = false;
				knifeOtherSide.renderer.enabled = true;
			}
			handleOtherSide.renderer.enabled = true;
			handle.renderer.enabled = false;
			innerBarrel.renderer.enabled = false;
			boltCover.renderer.enabled = true;
			if(scopeAttached){
				scope.renderer.enabled = false;
				scopeOS.renderer.enabled = true;
			}
			gunBody.renderer.enabled = false;
			// The clip indicator's scale changes per side; on this side it also shows the reversed
			// bump texture while a bump is pending.
			clipIndicator.transform.localScale = new Vector3(-0.41f, 0, 1);

			if(needsBump) clipIndicator.guiTexture.texture = ammoBumpReverse;

			// Calling TutorialStep again with the current step repositions the hint arrows for the
			// new side.
			if(isTutorialOn) TutorialStep(tutorialStep);

			// Rotates whole camera 180

			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 180;
			mainCamera.transform.localEulerAngles = cameraAngles;
			// With the camera turned 180 degrees, z offset 3.4 places it on the far side of the
			// gun.
			viewDifferentOffset = 3.4f;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);

			movingToOtherSide = false;
		} else {

			viewNormal = true;

			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);

			gunBack.renderer.enabled = false;
			boltBG.renderer.enabled = true;
			boltCover.renderer.enabled = true;
			if (grenadeLauncherAttached) grenadeLauncher.renderer.enabled = true;
			if (knifeActive) {
				knife.renderer.enabled = true;
				knifeOtherSide.renderer.enabled = false;
			}
			handleOtherSide.renderer.enabled = false;
			handle.renderer.enabled = true;
			innerBarrel.renderer.enabled = true;
			if(scopeAttached){
				scope.renderer.enabled = true;
				scopeOS.renderer.enabled = false;
			}
			gunBody.renderer.enabled = true;
			clipIndicator.transform.localScale = new Vector3(0, 0, 1);

			if(needsBump) clipIndicator.guiTexture.texture = ammoBump;

			if(isTutorialOn) TutorialStep(tutorialStep);

			// Rotates whole camera back
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 0;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);

			movingToOtherSide = false;
		}
	}

	public void CheckTutorial () {
		if (GUITutorialButton.guiTexture.HitTest(fingerPos)) ToggleTutorialObjects();
	}

	/// <summary>
	/// Turning the tutorial on first turns off slow motion and zoom, then shows the current step;
	/// turning it off hides the text and arrows and fades out the trigger highlight.
	/// </summary>
	public void ToggleTutorialObjects () {

		if (!isTutorialOn) {
			if(isSlowMo) SlowMo();
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.guiTexture.enabled = true;

			// When silenced and zoomedOut, the silencer is removed instead of toggling Zoom.
			if(!silenced){
				if(zoomedIn) StartCoroutine(Zoom());
			} else {
				if(zoomedOut)ToggleSilencer(); else if(zoomedIn) StartCoroutine(Zoom());
			}

			// Start Tutorial
			TutorialStep(tutorialStep);


		} else {
			isTutorialOn = false;
			tutorialText.guiTexture.enabled = false;
			TutorialArrow.guiTexture.enabled = false;
			TutorialArrowVertical.guiTexture.enabled = false;
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
			if(TutorialTrigger.guiTexture.enabled) StartCoroutine(FadeOut(TutorialTrigger));
		}
	}

	/// <summary>
	/// Eases the horizontal arrow toward arrowDestination every 16 ms for as long as the step it
	/// started on (2 or 3) stays current and the tutorial stays on. Each TutorialStep call starts a
	/// fresh copy, and an older copy ends when the step changes.
	/// </summary>
	public IEnumerator AnimateArrow(){
		TutorialArrow.guiTexture.enabled = true;
		TutorialArrowVertical.guiTexture.enabled = false;
		Transform arrowTransform;
		arrowTransform = TutorialArrow.transform;

		if(tutorialStep == 2)
		while (tutorialStep == 2 && isTutorialOn == true)

		{
			Vector3 arrowPosition = arrowTransform.position;
			arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination ,Time.deltaTime * 4 / slowMoFactor);
			arrowTransform.position = arrowPosition;
			yield return new WaitForSeconds(0.016f);
		}

		if(tutorialStep == 3)
		while (tutorialStep == 3 && isTutorialOn == true)

		{
			Vector3 arrowPosition = arrowTransform.position;
			arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination ,Time.deltaTime * 4 / slowMoFactor);
			arrowTransform.position = arrowPosition;
			yield return new WaitForSeconds(0.016f);
		}

	}
	/// <summary>
	/// Vertical counterpart of AnimateArrow, easing y toward arrowDestinationVertical while step 1
	/// or step 4 stays current.
	/// </summary>
	public IEnumerator AnimateArrowVertical(){
		TutorialArrowVertical.guiTexture.enabled = true;
		TutorialArrow.guiTexture.enabled = false;
		Transform arrowTransform;
		arrowTransform = TutorialArrowVertical.transform;

		if(tutorialStep == 1)
		while (tutorialStep == 1 && isTutorialOn == true)

		{
			Vector3 arrowPosition = arrowTransform.position;
			arrowPosition.y = Mathf.Lerp(arrowTransform.position.y, arrowDestinationVertical ,Time.deltaTime * 4 / slowMoFactor);
			arrowTransform.position = arrowPosition;
			yield return new WaitForSeconds(0.016f);
		}

		if(tutorialStep == 4)
		while (tutorialStep == 4 && isTutorialOn == true)
		{

			Vector3 arrowPosition = arrowTransform.position;
			arrowPosition.y = Mathf.Lerp(arrowTransform.position.y, arrowDestinationVertical ,Time.deltaTime * 4 / slowMoFactor);
			arrowTransform.position = arrowPosition;
			yield return new WaitForSeconds(0.016f);
		}
	}
	//__________________________________________________________________________________ Settings Panel-----------------------
	public void CheckSettings () {

		// From the game view the settings button opens the menu, unless a menu is already open or
		// the gun is busy; from the accessories panel the Settings tab switches back through
		// backToSettings.
		if (!isAccessoriesMenu){
			if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)StartCoroutine(ToggleSettings());
		} else {
			if (GUIControlSettingsTab.guiTexture.HitTest(fingerPos)) {
				backToSettings = true;
				StartCoroutine(ToggleSettings());
			}
		}
	}

	/// <summary>
	/// Opens, closes or switches menu panels. Open settings or accessories without the back flag
	/// closes everything and restores the other-side button; accessories with the flag returns to
	/// settings; closed opens settings. Opening also turns the tutorial off. isBusy stays set for
	/// one frame so the same press cannot fire or slide.
	/// </summary>
	public IEnumerator ToggleSettings () {
		/// Pauses Camera / viewing
		isBusy = true;

		if ( isSettingsMenu ) {

			if(isAccessoriesMenu && !backToSettings){


				audio.PlayOneShot(menuSound1);
				isSettingsMenu = false;
				isAccessoriesMenu = false;
				accessoriesMenuGUI.guiTexture.enabled = false;
				scopeAttachedGUI.guiTexture.enabled = false;

				isSettingsMenu = false;
				GUISettingsButton.guiTexture.texture = settingsButtonInactiveGUI;
				settingsMenuGUI.guiTexture.enabled = false;
				slowMoGUI.guiTexture.enabled = false;
				unlimitedAmmoGUI.guiTexture.enabled = false;
				thumbstickControlGUI.guiTexture.enabled = false;

				otherSideGUI.guiTexture.enabled = true;
				topMenuGUI.guiTexture.enabled = false;

			} else if (isAccessoriesMenu && backToSettings){

				audio.PlayOneShot(menuSound2);
				isSettingsMenu = true;
				isAccessoriesMenu = false;
				scopeAttachedGUI.guiTexture.enabled = false;

				GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
				settingsMenuGUI.guiTexture.enabled = true;
				accessoriesMenuGUI.guiTexture.enabled = false;
				slowMoGUI.guiTexture.enabled = true;
				unlimitedAmmoGUI.guiTexture.enabled = true;
				thumbstickControlGUI.guiTexture.enabled = true;

				otherSideGUI.guiTexture.enabled = false;
				topMenuGUI.guiTexture.enabled = true;
				backToSettings = false;
				if(isTutorialOn)ToggleTutorialObjects();
			} else {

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
		} else {


			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			isAccessoriesMenu = false;
			scopeAttachedGUI.guiTexture.enabled = false;



			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled = true;
			accessoriesMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;

			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;

			if(isTutorialOn)ToggleTutorialObjects();
		}




		yield return null;
		isBusy = false;

	}
	public void CheckCloseSettings () {
		// Closes the menu on a tap outside the settings panel that is not on the gun-select
		// control, or on any tap on the close control.
		if ( (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos)) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos)) StartCoroutine(ToggleSettings());
	}

	public void CheckFireButton () {
		// Outside the 0.11 s window after a release, the press takes the current release count, so
		// repeat fire through ConstantFireTimer stays tied to this press.
		if (GUIFireButton.guiTexture.HitTest(fingerPos)) {

			if(!autoFireHold) currentTapReference = triggerTapReference;
			triggerHeldDown = true;

			if(!isBusy && !isFiring)FireFromButton();
			GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
		}

	}

	public void FireFromButton (){
		// A shot needs a live chambered round and the slide in firing position. Otherwise it
		// clicks empty, or thrusts the bayonet when the knife is fitted.
		if (!isBusy && !needsBump){
			if(chambered == true && chamberedIsSpent == false && slideInFirePosition){
				FireGun();
				// With unlimited ammo and a bump pending, the chamber is emptied after the shot.
				if(unlimitedAmmo && needsBump)chambered = false;
				// Opens the 0.2 s isFiring window, which blocks another shot and the eject
				// coroutines until it closes.
				StartCoroutine(triggerHold());
			} else {
				if(!knifeActive) audio.PlayOneShot(emptyClick); else StartCoroutine(FireBayonet());
			}


		}
	}
	// Autofire and check if held down
	public IEnumerator AutoFireHold () {

		// Marks the 0.11 s just after a release, during which a new press keeps the previous tap
		// reference.
		autoFireHold = true;
		yield return new WaitForSeconds(0.11f);
		autoFireHold = false;
	}

	public IEnumerator ConstantFireTimer(){
		// Re-checks after 0.1 s and fires again only if no release has happened since the press,
		// because each release increments triggerTapReference.
		yield return new WaitForSeconds(0.1f);

		if(triggerTapReference == currentTapReference)CheckAutoFire();

	}


	public void CheckAutoFire () {

		// Repeat-fire step: fires while the trigger is held and a round is chambered, arms the
		// next timer (three-round mode stops once bulletsFired reaches 3, and a release resets
		// that count), then takes a round from the magazine into the chamber or clears the chamber
		// when the magazine is empty.
		if(triggerHeldDown == true){

			if(chambered == true){
				FireGun();

				if(is3Round){
					if(bulletsFired < 3) StartCoroutine(ConstantFireTimer());
				} else {
					StartCoroutine(ConstantFireTimer());
				}

				if(ammo == 0 ) {
					chambered = false;
				}
				if(ammo > 0 ) {
					ammo--;
					UpdateClip();
				}
				if(unlimitedAmmo && needsBump)chambered = false;

			} else {
				audio.PlayOneShot(emptyClick);
			}
		}
	}

	// ___________________________________ Reload
	public void CheckReloadButton () {
		// In the normal view any hit on the reload control counts; from the other side the press
		// must also be in the bottom 100 pixels. Either way a pending bump is performed instead of
		// a reload.
		if (GUIControlReload.guiTexture.HitTest(fingerPos) && !isReloading)if(viewNormal)if(!needsBump) {
			cameraControlScript.SetNavigate(false);
			StartCoroutine(Reload());
		} else {
			needsBump = false;
			StartCoroutine(Bump());
		} else

		if(downY < 100)

		if(!needsBump){
			cameraControlScript.SetNavigate(false);
			StartCoroutine(Reload());
		} else {
			needsBump = false;
			StartCoroutine(Bump());

		}

	}

	/// <summary>
	/// Reload sequence: opens the bolt and ejects a chambered round if the bolt is not back, shows
	/// the stripper clip, loads rounds one by one up to 5, then closes the bolt and chambers one.
	/// isReloading blocks a second reload meanwhile.
	/// </summary>
	public IEnumerator Reload(){

		if(ammo == 5 && !chambered){

		} else {
			isReloading = true;
			float ammoFloat = ammo;
			// The clip texture is offset by 0.06836 per round already loaded. Example: ammo 2
			// gives 0.13672, so the clip shows only the rounds still to go in.
			clipFull.renderer.material.SetTextureOffset ("_MainTex", new Vector2((ammoFloat * 0.06836f),0));
			clipFull.renderer.enabled = true;

			// A bolt that is already back skips the opening and ejecting steps.
			if(boltForward || boltMiddle){
				if(!handleUp){
					StartCoroutine(PushHandleUp());
					StartCoroutine(boltAnimationUp());
					yield return new WaitForSeconds(0.1f);
				}


				gunBody.animation.Play("Open");
				yield return new WaitForSeconds(0.2f);
				if(chambered){
					if(chamberedIsSpent){
						StartCoroutine(EjectShell());
						chamberedIsSpent = false;
					} else StartCoroutine(EjectBullet());
				}
				yield return new WaitForSeconds(0.1f);
			}



			if(!isBusy && !isFiring){

				isBusy = true;
				clipFull.animation.Play("Load");
				yield return new WaitForSeconds(0.65f);
				audio.PlayOneShot(reload1);
				// Each step adds one round if the starting count was below it. Example: starting
				// at 2, the 3, 4 and 5 steps run, with one click each plus the first click at 0.65
				// s.
				if(ammoFloat == 0){
					audio.PlayOneShot(reload1);
					yield return new WaitForSeconds(0.05f);
					ammo = 1;
					UpdateClip();
				}

				if(ammoFloat < 2){
					audio.PlayOneShot(reload1);
					yield return new WaitForSeconds(0.05f);
					ammo = 2;
					UpdateClip();
				}

				if(ammoFloat < 3){
					audio.PlayOneShot(reload1);
					yield return new WaitForSeconds(0.05f);
					ammo = 3;
					UpdateClip();
				}

				if(ammoFloat < 4){
					audio.PlayOneShot(reload1);
					yield return new WaitForSeconds(0.05f);
					ammo = 4;
					UpdateClip();
				}

				if(ammoFloat < 5){
					audio.PlayOneShot(reload1);
					yield return new WaitForSeconds(0.05f);
					ammo = 5;
					UpdateClip();
				}

				isBusy = false;

			}

			// Lifts the handle if it was still down before the bolt is closed again.
			if(!handleUp){
				StartCoroutine(PushHandleUp());
				StartCoroutine(boltAnimationUp());
				yield return new WaitForSeconds(0.1f);
			}

			clipFull.renderer.enabled = false;
			yield return new WaitForSeconds(0.5f);
			gunBody.animation.Play("Close");
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(PushHandleDown());
			StartCoroutine(boltAnimationDown());
			slideReturnPosition = originalSlideReturnPosition;
			// Moves the top round into the chamber: after loading to 5 the magazine shows 4 with a
			// live chamber.
			ammo--;
			UpdateClip();
			slideInFirePosition = true;
			boltForward = true;
			chambered = true;
			chamberedIsSpent = false;
			isReloading = false;

		}
	}

	/// <summary>
	/// Performs a magazine bump: refills to 5, replays the Bump clip unless topLock is set, then
	/// after 0.5 s picks tutorial step 1, 2 or 3 from the bolt and handle position.
	/// </summary>
	public IEnumerator Bump(){

		ammo = 5;
		UpdateClip();
		audio.PlayOneShot(reload3);
		if(!topLock){
			gunBody.animation.Rewind("Bump");
			gunBody.animation.Play("Bump");
		}
		yield return new WaitForSeconds(0.5f);

		if(boltForward){
			if(!handleUp) TutorialStep(1); else TutorialStep(2);
		} else {
			TutorialStep(3);
		}


	}

	/// <summary>
	/// Raycasts up to 5 units from the press. ReturnCameraControl ends grenade following early, and
	/// TriggerControl fires like the fire button but never thrusts the bayonet.
	/// </summary>
	public IEnumerator CheckColliders () {
		if (!isFiring) {
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast(ray, out hit, 5)) {

				if(hit.collider.name == "ReturnCameraControl"){

					// manualExplosionReturn stops FollowGrenade from running its own return
					// afterwards.
					manualExplosionReturn = true;
					grenadeFollowOffset = 0;
					smoothing = 25;

					yield return new WaitForSeconds(0.5f);
					GUIGrenade.guiTexture.enabled = true;
					grenadeOnScreen = true;
					firingGrenade = false;
					yield return new WaitForSeconds(0.25f);

					cameraControlScript.followingGrenade = false;
					followingGrenade = false;

				}
				// -------Trigger
				if (hit.collider.name == "TriggerControl") {

					// Same tap-reference and held-trigger setup as CheckFireButton, so repeat fire
					// also works from the on-gun trigger.
					if(!autoFireHold) currentTapReference = triggerTapReference;
					triggerHeldDown = true;
					cameraControlScript.SetNavigate(false);

					if (!isBusy && !needsBump){
						if(chambered == true && chamberedIsSpent == false && slideInFirePosition){
							FireGun();
							if(unlimitedAmmo && needsBump)chambered = false;
							StartCoroutine(triggerHold());
						} else {
							audio.PlayOneShot(emptyClick);
						}
					}
				}

			}
		}
	}

	/// <summary>
	/// Holds isBusy for 1 s while the bayonet clip plays, with the whoosh sound at its midpoint.
	/// </summary>
	public IEnumerator FireBayonet(){
		isBusy = true;

		gunBody.animation.Rewind("FireBayonet");
		gunBody.animation.Play("FireBayonet");
		yield return new WaitForSeconds(0.5f);
		audio.PlayOneShot(whoosh);
		yield return new WaitForSeconds(0.5f);
		isBusy = false;

	}

	/// <summary>
	/// With no grenade loaded a normal round is fired: the clip, flash and sound play, the chamber
	/// is marked spent and the tutorial moves to step 1, or 6 when empty. With a grenade loaded the
	/// grenade is launched only if the launcher is attached; otherwise nothing happens.
	/// </summary>
	public void FireGun () {

		if(!grenadeLoaded){
			// Turn off special tutorial trigger if on screen
			if(isTutorialOn && TutorialTrigger.guiTexture.enabled)StartCoroutine(FadeOut(TutorialTrigger));
			gunBody.animation.Rewind("Fire");
			gunBody.animation.Play("Fire");
			Flash();
			chamberedIsSpent = true;
			// bulletsFired is what three-round mode in CheckAutoFire counts.
			if(ammo > 0) TutorialStep(1); else TutorialStep(6);
			bulletsFired++;
		} else {
			if(grenadeLauncherAttached){

				manualExplosionReturn = false;

				StartCoroutine(FollowGrenade());

				gunBody.animation.Rewind("FireGrenade");
				gunBody.animation.Play("FireGrenade");

				grenadeLoad.animation.Play("Fire");

				audio.PlayOneShot(grenadeFire);


				grenadeLoaded = false;
				chamberedIsSpent = true;

				if(TutorialTrigger.guiTexture.enabled)StartCoroutine(FadeOut(TutorialTrigger));

			}
		}
	}

	/// <summary>
	/// Pans the camera after the grenade (x + 3.5 at the slow 1.75 rate), explodes it after 1.2 s,
	/// then 1.5 s later returns the camera and re-shows the load button, unless a tap on
	/// ReturnCameraControl already did so.
	/// </summary>
	public IEnumerator FollowGrenade(){

		cameraControlScript.followingGrenade = true;
		followingGrenade = true;
		grenadeFollowOffset = 3.5f;
		smoothing = 1.75f;

		yield return new WaitForSeconds(1.2f);
		grenadeLoad.renderer.enabled = false;
		ExplodeGrenade();
		yield return new WaitForSeconds(1.5f);

		if(!manualExplosionReturn){
			cameraControlScript.followingGrenade = false;
			followingGrenade = false;
			grenadeFollowOffset = 0;
			smoothing = 25;
			yield return new WaitForSeconds(0.5f);
			GUIGrenade.guiTexture.enabled = true;
			grenadeOnScreen = true;
			firingGrenade = false;
		}

	}

	/// <summary>
	/// Emits 9 particles from the explosion emitter along with the sound.
	/// </summary>
	public void ExplodeGrenade(){
		audio.PlayOneShot(grenadeExplodeSound);
		explosion.particleEmitter.Emit(9);
	}

	/// <summary>
	/// Ejects a spent case from the pool: the Eject clip plays, a slow or fast spin is picked at
	/// random, the pool index advances, and after a wait one of three case sounds plays at random.
	/// </summary>
	public IEnumerator EjectShell(){
		// Defers the rest of the work by one frame.
		yield return null;
		GameObject ejectedShell = null;
		int shellSoundReference;

		int reference = ejectShellReference;
		if(reference == 1)
			ejectedShell = shell1;
		else if(reference == 2)
			ejectedShell = shell2;
		else if(reference == 3)
			ejectedShell = shell3;
		else if(reference == 4)
			ejectedShell = shell4;
		else if(reference == 5)
			ejectedShell = shell5;
		else if(reference == 6)
			ejectedShell = shell6;
		else if(reference == 7)
			ejectedShell = shell7;
		else if(reference == 8)
			ejectedShell = shell8;

		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");

		// Random.Range with ints excludes the upper bound, so this is 0 or 1 and each spin speed
		// has an even chance.
		int randomShellSpeed = Random.Range(0,2);

		if(randomShellSpeed == 0) StartCoroutine(ShellSpinSlow(ejectedShell)); else StartCoroutine(ShellSpinFast(ejectedShell));



		// ejectShellReference / 10 is integer division, 0 for indexes 1 to 8, so the wait is 0.6
		// s.
		float waitTime = 0.6f + (ejectShellReference / 10);
		ejectShellReference = ejectShellReference % 8;
		ejectShellReference++;
		yield return new WaitForSeconds(waitTime);
		// Picks 0, 1 or 2, one of the three case sounds.
		shellSoundReference = Random.Range(0, 3);

		if(shellSoundReference == 0)
			audio.PlayOneShot(shellEmpty);
		else if(shellSoundReference == 1)
			audio.PlayOneShot(shellEmpty2);
		else if(shellSoundReference == 2)
			audio.PlayOneShot(shellEmpty3);


	}

	/// <summary>
	/// Steps the case's texture through a sheet with 8 columns (0.125 wide) and rows 0.0625 high:
	/// columns 1 to 7 across rows 0 to 3, then the same across rows 4 to 7, which is 56 frames of
	/// animationFrameTime after a 0.02 s delay.
	/// </summary>
	public IEnumerator ShellSpinSlow(GameObject shell){
		yield return new WaitForSeconds(0.02f);

		for (float i = 1; i < 8; i++) {

			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i,0));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.0625f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2((0.125f * i ), -0.1875f));
			yield return new WaitForSeconds(animationFrameTime);

		}

		for (float i = 1; i < 8; i++) {
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i,-0.25f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.3125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.375f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2((0.125f * i), -0.4375f));
			yield return new WaitForSeconds(animationFrameTime);
		}


	}

	/// <summary>
	/// Same sheet as ShellSpinSlow but skips every other row (0.125 steps); two passes of 28 frames
	/// also give 56 frames, with no initial delay.
	/// </summary>
	public IEnumerator ShellSpinFast(GameObject shell){
		for (int p = 0; p < 2; p++) {
			for (float i = 1; i < 8; i++) {

				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i,0));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.125f));
				yield return new WaitForSeconds(animationFrameTime);

			}

			for (float i = 1; i < 8; i++) {
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i , -0.25f));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.375f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}

	}

	/// <summary>
	/// Shows the clip texture for counts 0 to 5; any other count leaves the texture as it is.
	/// </summary>
	public void UpdateClip (){
		int reference = ammo;
		if(reference == 0)
			clipIndicator.guiTexture.texture = ammo0;
		else if(reference == 1){
			clipIndicator.guiTexture.texture = ammo1;

			// Unlimited ammo refills when the count reaches 1, after that texture is set. Example:
			// 2 → 1 shows one round, and the next decrement gives 4.
			if(unlimitedAmmo)ammo = 5;
		} else if(reference == 2)
			clipIndicator.guiTexture.texture = ammo2;
		else if(reference == 3)
			clipIndicator.guiTexture.texture = ammo3;
		else if(reference == 4)
			clipIndicator.guiTexture.texture = ammo4;
		else if(reference == 5)
			clipIndicator.guiTexture.texture = ammo5;
	}

	/// <summary>
	/// Shows the muzzle flash, restarts its animation from frame 0 and plays the shot sound.
	/// </summary>
	public void Flash (){


		newMuzzleFlash.active = true;
		newMuzzleAnimationScript.animationIndex = 0;
		audio.PlayOneShot(gunShot);


	}

	//_____________________bullet ejects


	public IEnumerator EjectBullet() {


		// Shares the pool index with EjectShell, so cases and live rounds use alternating slots in
		// the same 1 to 8 sequence.
		yield return null;
		GameObject ejectedShell = null;

		int reference = ejectShellReference;

		if(reference == 1)
			ejectedShell = bullet1;
		else if(reference == 2)
			ejectedShell = bullet2;
		else if(reference == 3)
			ejectedShell = bullet3;
		else if(reference == 4)
			ejectedShell = bullet4;
		else if(reference == 5)
			ejectedShell = bullet5;
		else if(reference == 6)
			ejectedShell = bullet6;
		else if(reference == 7)
			ejectedShell = bullet7;
		else if(reference == 8)
			ejectedShell = bullet8;

		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");

		int randomShellSpeed = Random.Range(0,2);

		if(randomShellSpeed == 0) StartCoroutine(ShellSpinSlow(ejectedShell)); else StartCoroutine(ShellSpinFast(ejectedShell));



		float waitTime = 0.6f + (ejectShellReference / 10);
		ejectShellReference = ejectShellReference % 8;
		ejectShellReference++;
		yield return new WaitForSeconds(waitTime);

		audio.PlayOneShot(shellEmpty);

	}

	/// <summary>
	/// Keeps isFiring set for 0.2 s after a shot.
	/// </summary>
	public IEnumerator triggerHold () {
		isFiring = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
	}

	public void CheckSlide () {
	}

	public void ToggleFilteredTexture () {
	}

	// Bolt / handle touch

	public void SlideTouch () {

		// Drag handler for the bolt. The first hit of a drag records the start point; moving above
		// it raises the handle and moving below lowers it, snapping the slide forward or back;
		// while the handle is up the slide follows the finger.
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = new RaycastHit();

		if (Physics.Raycast(ray, out hit, 5)) {

			if (hit.collider.name == "SlideControl") {

				cameraControlScript.SetNavigate(false);

				if(!slideOffsetCalc){

					slideOffset = hit.point.x;
					originalHity = hit.point.y;
					slideOffsetCalc = true;
					currentHity = originalHity;

				}

				currentHity = hit.point.y;

				// Handle direction comes only from vertical finger movement relative to where the
				// drag started.
				if(currentHity > originalHity && !handleUp){
					handleUp = true;
					slideInFirePosition = false;
					StartCoroutine(PushHandleUp());
					StartCoroutine(boltAnimationUp());
				}

				if(currentHity < originalHity && handleUp){
					handleUp = false;
					StartCoroutine(PushHandleDown());
					StartCoroutine(boltAnimationDown());

					/// Reset calculation
					Transform o = slide.transform;
					// Lowering the handle snaps the slide: from the forward zone (x above -0.14)
					// to -0.11, ready to fire; from the middle zone (-0.185 to -0.141) all the way
					// back to -0.185.
					if(o.position.x > -0.14f){
						Vector3 slidePosition = o.position;
						slidePosition.x = -0.11f;
						o.position = slidePosition;
						slideInFirePosition = true;

					}

					if(o.position.x < -0.141f && o.position.x > -0.185f ){
						Vector3 slidePosition = o.position;
						slidePosition.x = -0.185f;
						o.position = slidePosition;
					}

				}



				if(handleUp == true){



					// Example: slideReturnPosition -0.111, grabbed at x 0.50 and now at 0.44,
					// gives slideCalc -0.171.
					slideCalc = slideReturnPosition + (hit.point.x - slideOffset);




					// The slide only moves while slideCalc stays between -0.176 and the cached
					// forward position; outside that range it holds its last x, but userSliding
					// still lets Update read slideCalc.
					if(slideCalc > -0.176f && slideCalc < originalSlideReturnPosition){
						Vector3 slidePosition = slide.transform.position;
						slidePosition.x = slideCalc;
						slide.transform.position = slidePosition;

					}
					userSliding = true;
					gunBody.animation.wrapMode = WrapMode.Once;
				} else {
					// With the handle down the drag continues only when the last slideCalc was
					// already past -0.172, that is with the bolt fully back.
					if(slideCalc < -0.172f){
						slideCalc = slideReturnPosition + (hit.point.x - slideOffset);




						if(slideCalc > -0.176f && slideCalc < originalSlideReturnPosition){
							Vector3 slidePosition = slide.transform.position;
							slidePosition.x = slideCalc;
							slide.transform.position = slidePosition;
						}
						userSliding = true;
						gunBody.animation.wrapMode = WrapMode.Once;


					}
				}

			}
		}
	}
	//____________ Load clip

	public IEnumerator PushHandleUp () {
		// Animates the handle in 4 texture steps of -0.03125 (ending at -0.125) on both sides and
		// disables the trigger collider while the handle is up. It then picks tutorial step 2 when
		// the chamber is empty or spent, or 4 when a live round is chambered and the bolt is
		// forward.
		triggerCollider.active = false;
		audio.PlayOneShot(slideUp);
		for (int handleFrameIndex = 1; handleFrameIndex <= 4; handleFrameIndex++) {
			handle.renderer.material.SetTextureOffset("_MainTex", new Vector2(-0.03125f * handleFrameIndex,0));
			handleOtherSide.renderer.material.SetTextureOffset("_MainTex", new Vector2(-0.03125f * handleFrameIndex,0));
			yield return new WaitForSeconds(0.016f);

		}
		handleUp = true;
		handleMoving = false;

		if(chambered == false){
			if(!hammerSoundHasTriggered) TutorialStep(2);

		} else {
			if(chamberedIsSpent == true){
				if(!hammerSoundHasTriggered) TutorialStep(2);
			}else{
				if(boltForward == true) TutorialStep(4);
			}
		}


	}

	/// <summary>
	/// Reverse of PushHandleUp: re-enables the trigger collider, steps the offset from -0.125 back
	/// to 0, and, with the bolt forward, picks tutorial step 5 for a live chamber or 1 otherwise.
	/// </summary>
	public IEnumerator PushHandleDown () {
		triggerCollider.active = true;
		audio.PlayOneShot(slideDown);
		for (int handleFrameIndex = 4; handleFrameIndex >= 0; handleFrameIndex--) {
			handle.renderer.material.SetTextureOffset("_MainTex", new Vector2(-0.03125f * handleFrameIndex,0));
			handleOtherSide.renderer.material.SetTextureOffset("_MainTex", new Vector2(-0.03125f * handleFrameIndex,0));
			yield return new WaitForSeconds(0.016f);

		}
		handleUp = false;
		handleMoving = false;

		if(boltForward == true){
			if(chambered == false){
				TutorialStep(1);
			} else {
				if(chamberedIsSpent == true){
					TutorialStep(1);
				}else{
					TutorialStep(5);
				}
			}
		}

	}

	/// <summary>
	/// Shifts the bolt texture two steps of -0.03125 on the normal side only; it also sets
	/// handleUp, alongside PushHandleUp.
	/// </summary>
	public IEnumerator boltAnimationUp () {
		triggerCollider.active = false;
		if(viewNormal){
			for (int boltFrameIndex = 1; boltFrameIndex <= 2; boltFrameIndex++) {
				bolt.renderer.material.SetTextureOffset("_MainTex", new Vector2(0,-0.03125f * boltFrameIndex));
				yield return new WaitForSeconds(0.016f);

			}
		}
		handleUp = true;
		handleMoving = false;


	}

	/// <summary>
	/// Returns the bolt texture from -0.0625 to 0 on the normal side only and clears handleUp.
	/// </summary>
	public IEnumerator boltAnimationDown () {
		triggerCollider.active = true;
		if(viewNormal){
			for (int boltFrameIndex = 2; boltFrameIndex >= 0; boltFrameIndex--) {
				bolt.renderer.material.SetTextureOffset("_MainTex", new Vector2(0,-0.03125f * boltFrameIndex));
				yield return new WaitForSeconds(0.016f);

			}
		}
		handleUp = false;
		handleMoving = false;


	}

	/// <summary>
	/// Stores the new step, sets its text texture and places the matching hint. Steps 1 and 4 use
	/// the vertical arrow going up and down, steps 2 and 3 the horizontal arrow going opposite ways
	/// (mirrored on the other side), step 5 the trigger highlight, and steps 6 and 7 text only.
	/// Animations and fades only start while the tutorial is on.
	/// </summary>
	public void TutorialStep (int newStep) {
		tutorialStep = newStep;
		int reference = tutorialStep;
		if(reference == 1){

			tutorialText.guiTexture.texture = tutorialStep1;

			TutorialArrow.guiTexture.enabled = false;
			Vector3 arrowScale = TutorialArrowVertical.transform.localScale;
			arrowScale.y = 0.09791667f;
			TutorialArrowVertical.transform.localScale = arrowScale;
			Vector3 arrowPosition = TutorialArrowVertical.transform.position;
			if(viewNormal) arrowPosition.x = 0.4141551f; else arrowPosition.x = 0.5764861f;
			TutorialArrowVertical.transform.position = arrowPosition;
			arrowPosition = TutorialArrowVertical.transform.position;
			arrowPosition.y = 0.5239632f;
			TutorialArrowVertical.transform.position = arrowPosition;

			// The arrow eases from y 0.524 up to 0.660; step 4 uses the same two points in reverse
			// with the arrow flipped through a negative y scale.
			arrowDestinationVertical = 0.6599337f;

			if(isTutorialOn) {
				StartCoroutine(AnimateArrowVertical());

				if(grenadeLauncherAttached)
					if(!tutorialGrenade.guiTexture.enabled) StartCoroutine(FadeIn(tutorialGrenade));
			}
		}
		else if(reference == 2){

			tutorialText.guiTexture.texture = tutorialStep2;

			TutorialArrowVertical.guiTexture.enabled = false;
			Vector3 arrowScale = TutorialArrow.transform.localScale;
			Vector3 arrowPosition = TutorialArrow.transform.position;
			// Arrow direction is set by the sign of the x scale, and the start and target x are
			// mirrored for the other side.
			if(viewNormal){
				arrowScale.x = 0.05875f;
				TutorialArrow.transform.localScale = arrowScale;
				arrowPosition.x = 0.4493107f;
				TutorialArrow.transform.position = arrowPosition;
				arrowDestination = 0.2817414f;
			} else {

				arrowScale.x = -0.05875f;
				TutorialArrow.transform.localScale = arrowScale;
				arrowPosition.x = 0.5600867f;
				TutorialArrow.transform.position = arrowPosition;
				arrowDestination = 0.7276561f;
			}

			if(isTutorialOn) {
				StartCoroutine(AnimateArrow());
				if(grenadeLauncherAttached)
					if(tutorialGrenade.guiTexture.enabled)
						if(!grenadeLoaded) StartCoroutine(FadeOut(tutorialGrenade));
			}
		}
		else if(reference == 3){

			tutorialText.guiTexture.texture = tutorialStep3;

			TutorialArrowVertical.guiTexture.enabled = false;
			Vector3 arrowScale = TutorialArrow.transform.localScale;
			Vector3 arrowPosition = TutorialArrow.transform.position;
			if(viewNormal){
				arrowScale.x = -0.05875f;
				TutorialArrow.transform.localScale = arrowScale;
				arrowPosition.x = 0.2817414f;
				TutorialArrow.transform.position = arrowPosition;
				arrowDestination = 0.4493107f;
			} else {
				arrowScale.x = 0.05875f;
				TutorialArrow.transform.localScale = arrowScale;
				arrowPosition.x = 0.7276561f;
				TutorialArrow.transform.position = arrowPosition;
				arrowDestination = 0.5600867f;
			}
			if(isTutorialOn) {
				StartCoroutine(AnimateArrow());

				if(grenadeLauncherAttached)
					if(tutorialGrenade.guiTexture.enabled) StartCoroutine(FadeOut(tutorialGrenade));
			}
		}
		else if(reference == 4){

			tutorialText.guiTexture.texture = tutorialStep4;

			TutorialArrow.guiTexture.enabled = false;
			Vector3 arrowScale = TutorialArrowVertical.transform.localScale;
			arrowScale.y = -0.09791667f;
			TutorialArrowVertical.transform.localScale = arrowScale;
			Vector3 arrowPosition = TutorialArrowVertical.transform.position;
			if(viewNormal) arrowPosition.x = 0.4141551f; else arrowPosition.x = 0.5764861f;
			TutorialArrowVertical.transform.position = arrowPosition;
			arrowPosition = TutorialArrowVertical.transform.position;
			arrowPosition.y = 0.6599337f;
			TutorialArrowVertical.transform.position = arrowPosition;
			arrowDestinationVertical = 0.5239632f;

			if(isTutorialOn) {
				StartCoroutine(AnimateArrowVertical());
				if(grenadeLauncherAttached)
					if(!tutorialGrenade.guiTexture.enabled)
						if(!grenadeLoaded) StartCoroutine(FadeIn(tutorialGrenade));
			}
			// Step 4 removes the trigger highlight, even when the tutorial is off.
			if(TutorialTrigger.guiTexture.enabled)StartCoroutine(FadeOut(TutorialTrigger));
		}
		else if(reference == 5){

			tutorialText.guiTexture.texture = tutorialStep5;

			TutorialArrow.guiTexture.enabled = false;
			TutorialArrowVertical.guiTexture.enabled = false;
			// The highlight position is fixed per side; Update later shifts its x with the camera
			// offset.
			if(viewNormal) TutorialTrigger.transform.position = new Vector3(0.3149801f,0.4689364f,-1);
			else TutorialTrigger.transform.position = new Vector3(0.6945826f,0.4689364f,-1);

			if(!TutorialTrigger.guiTexture.enabled && isTutorialOn) StartCoroutine(FadeIn(TutorialTrigger));
		}
		else if(reference == 6){

			tutorialText.guiTexture.texture = tutorialStep6;

			TutorialArrow.guiTexture.enabled = false;
			TutorialArrowVertical.guiTexture.enabled = false;
		}
		else if(reference == 7){

			tutorialText.guiTexture.texture = tutorialStep7;

			TutorialArrow.guiTexture.enabled = false;
			TutorialArrowVertical.guiTexture.enabled = false;
		}
	}

	/// <summary>
	/// Enables the texture at alpha 0 and raises alpha by 0.025 per frame for about 20 frames, then
	/// sets exactly 0.5, which is the full visible alpha for these hints.
	/// </summary>
	public IEnumerator FadeIn(GUITexture fadeIn) {
		Color fadeColor = fadeIn.color;
		fadeColor.a = 0;
		fadeIn.color = fadeColor;
		fadeIn.guiTexture.enabled = true;
		for (float i = 0f; i < 0.5f; i += 0.025f){
			fadeColor = fadeIn.color;
			fadeColor.a = i;
			fadeIn.color = fadeColor;
			yield return null;
		}
		fadeColor = fadeIn.color;
		fadeColor.a = 0.5f;
		fadeIn.color = fadeColor;
	}

	/// <summary>
	/// Lowers alpha from 0.5 by 0.025 per frame for about 20 frames, disables the texture, then
	/// puts alpha back to 0.5 so the texture keeps that alpha for the next time it is shown.
	/// </summary>
	public IEnumerator FadeOut(GUITexture fadeOut) {

		Color fadeColor;
		for (float i = 0.5f; i > 0; i -= 0.025f){
			fadeColor = fadeOut.color;
			fadeColor.a = i;
			fadeOut.color = fadeColor;
			yield return null;
		}
		fadeOut.guiTexture.enabled = false;
		fadeColor = fadeOut.color;
		fadeColor.a = 0.5f;
		fadeOut.color = fadeColor;
	}

	/// <summary>
	/// Fetches the camera control and muzzle animation components from their objects and hides the
	/// muzzle flash; Flash turns it back on.
	/// </summary>
	public void Main() {
		cameraControlScript = mainCamera.GetComponent(typeof(MosinNagantCameraControl)) as MosinNagantCameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}

}
