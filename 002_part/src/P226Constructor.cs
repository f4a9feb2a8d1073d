/*
 * Runs an interactive pistol simulator in Unity. Each frame, touch input goes either to the gun's
 * on-screen buttons and 3D colliders or, while the settings panel is open, to menu toggles. Shared
 * boolean flags (isBusy, isFiring, slideHold, chambered, isCocked, topLock, needsBump, zoomedIn,
 * zoomedOut, viewNormal, movingToOtherSide) carry state between Update, FixedUpdate and many
 * coroutines, and they decide which actions may start. A shot can come from the fire button, the
 * trigger collider, a trigger drag or a device shake; each path calls FireGun, takes a round from
 * ammo when one is left and redraws the clip texture through UpdateClip. Reload empties the
 * magazine and sets needsBump, and a later bump (button or shake) refills it to 15. Slow motion
 * lowers Time.timeScale and scales coroutine waits and lerp speeds through slowMoFactor.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class P226Constructor : MonoBehaviour
{
	public GameObject gunBody;
	public GameObject gunFront;
	public GameObject gunBack;
	public GameObject slideOtherSide;
	public GameObject slide;
	public GameObject trigger;
	public GameObject flashlight;
	public GameObject flashlightOS;
	public GameObject flashlightBeam;
	public GameObject innerBarrel;
	public GameObject innerBarrelOtherSide;
	public GameObject ejectionBullet;
	public GameObject slideRelease;
	public GameObject slideReleaseActive;
	public GameObject decocker;
	public GameObject decockerOtherSide;
	public GameObject decockerControlCollider;
	public GameObject hammerControlCollider;
	public GameObject magazineRelease;
	/// <summary>
	/// True while the active slide-release renderer is shown, meaning the slide is held back after
	/// the last round.
	/// </summary>
	public bool slideOn;
	public GameObject TouchPad;
	public GameObject newMuzzleFlash;
	public GameObject clipFull;
	public GameObject magazineOtherSide;
	/// <summary>
	/// Not read or written anywhere else in this class.
	/// </summary>
	public int safeState = 1;
	/// <summary>
	/// Only gates firing from a trigger drag in SlideTouch; other fire paths check isCocked
	/// instead.
	/// </summary>
	public bool safetyOff = true;
	public bool flashlightActive;
	public bool flashlightOn;
	public Camera mainCamera;
	/// <summary>
	/// Screen position of the latest finger-down, used by every Check* HitTest on the GUI textures.
	/// </summary>
	Vector3 fingerPos;
	/// <summary>
	/// Stays false until the first finger-up, so the touch that was down when the scene loaded
	/// never reaches the handlers.
	/// </summary>
	public bool firstTouch;
	/// <summary>
	/// Set by the settings tab in the accessories panel so ToggleSettings goes back to the settings
	/// panel instead of closing the menu.
	/// </summary>
	public bool backToSettings;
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
	public GameObject GUIPanelBottom;
	public GameObject GUIOtherSide;
	public GameObject slowMoGUI;
	public Texture2D slowMo2DTexture;
	public Texture2D fastMo2DTexture;
	public GameObject unlimitedAmmoGUI;
	public Texture2D unlimitedAmmoTexture;
	public Texture2D limitedAmmoTexture;
	public GameObject thumbstickControlGUI;
	public Texture2D regularControlTexture;
	public Texture2D invertedControlTexture;
	public Texture2D unfilteredTexture;
	public Texture2D filtered512;
	public GameObject flashlightAttachedGUI;
	public Texture2D flashlightAttachedTexture;
	public Texture2D flashlightDetachedTexture;
	public GameObject silencerAttachedGUI;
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
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public bool arrowAnimating;
	/// <summary>
	/// Screen-space x that AnimateArrow eases the tutorial arrow toward; set in TutorialStep(1) for
	/// each view side.
	/// </summary>
	public float arrowDestination;
	public bool firstBulletFired;
	public bool isCocked;
	public Transform cameraTransform;
	public GUITexture clipIndicator;
	/// <summary>
	/// Clip textures shown while needsBump is true; the Reverse one is used when the camera is on
	/// the other side, where the indicator is mirrored.
	/// </summary>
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
	int downX;
	int downY;
	int upX;
	int upY;
	int mouseX;
	int mouseY;
	float touch1;
	float touch2;
	float touch3;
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
	/// A round sits in the chamber; firing needs it, and racking the slide with ammo left sets it.
	/// </summary>
	public bool chambered;
	public bool unlimitedAmmo;
	public bool regularThumbstick;
	public bool triggerPulledBack;
	public bool silenced;
	public bool textureFiltered;
	public bool slideHold;
	public bool movingToOtherSide;
	public bool viewNormal = true;
	public float viewDifferentOffset;
	public float viewHeightJumpOffset;
	public bool zooming;
	public bool zoomedIn;
	public bool zoomedOut;
	public bool isSlowMo;

	public bool slideOffsetCalc;
	public bool triggerOffsetCalc;
	public bool hammerSoundHasTriggered;
	/// <summary>
	/// Set at the end of Reload; while true, the reload control and a shake perform Bump instead of
	/// another reload.
	/// </summary>
	public bool needsBump;
	/// <summary>
	/// Slide locked back after the last round; SlideTouch subtracts topLockOffset so a new drag
	/// starts from the locked position.
	/// </summary>
	public bool topLock;
	public int ammo = 15;
	public int zoomDirection;
	public int zoomPivot;
	/// <summary>
	/// Index 1..6 into the six pooled shell objects (and ejectBulletReference into the bullets),
	/// cycled round-robin.
	/// </summary>
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	/// <summary>
	/// World x of the finger on the first slide hit of a drag; later hits are measured relative to
	/// it.
	/// </summary>
	public float slideOffset;
	/// <summary>
	/// Slide x the finger asks for; Update also reads it to detect a full pull and sets the release
	/// sound volume from it.
	/// </summary>
	public float slideCalc;
	public float slideReturnPosition;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	public float localTriggerReturnPosition;
	/// <summary>
	/// 1 at normal speed, 0.25 in slow motion. Waits are multiplied by it and lerp speeds divided
	/// by it, so their real-time length stays the same while Time.timeScale is 0.25.
	/// </summary>
	public float slowMoFactor = 1;
	public float inputAcceleration;
	/// <summary>
	/// Low-pass filtered x acceleration that FixedUpdate subtracts from the raw x to detect a
	/// sudden jolt.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	/// <summary>
	/// Time of the last shake that was acted on; FixedUpdate ignores shakes within 0.5 s of it.
	/// </summary>
	public float lastTime;
	public float topLockOffset;
	/// <summary>
	/// Delay between sprite frames in ShellSpin and BulletSpin: 0.016 at start, 0.008 in slow
	/// motion, 0.02 after slow motion is turned off.
	/// </summary>
	public float animationFrameTime = 0.016f;
	/// <summary>
	/// Camera position at scene start; all view offsets, zoom positions and the side switch are
	/// measured from it.
	/// </summary>
	public Vector3 originalCameraPosition;
	public P226CameraControl cameraControlScript;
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
	public float speed = 5.0f;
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
	/// Ends the analytics session on pause, with a 120000 ms (two minute) continue window so a
	/// short pause can resume the same session, and starts a session again on resume.
	/// </summary>
	public virtual void OnApplicationPause(bool paused)
	{
		if(paused == true){
			FlurryAndroid.setContinueSessionMillis(120000);
			FlurryAndroid.onEndSession();
		} else FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
	}
	
	/// <summary>
	/// Looks up the GUI objects by hierarchy path and loads the menu textures from Resources.
	/// GameObject.Find returns null for a missing path, so each of these objects must exist under
	/// these names or later HitTest calls will throw.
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
		GUIControlAccessoriesTab = GameObject.Find("GUIControl/GUIControl-AccessoriesTab");
		GUIControlSettingsTab = GameObject.Find("GUIControl/GUIControl-SettingsTab");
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
	/// mainCamera, cameraControlScript and newMuzzleFlash must be assigned before this runs, since
	/// they are used without checks.
	/// </summary>
	public virtual void Start()
	{
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		ammo = 15;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		cacheReturnPosition();
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		// GetFloat returns 0 when the key was never saved, so a first run falls into the regular
		// (non-inverted) branch.
		float thumbstickDirectionPreference = PlayerPrefs.GetFloat("thumbstickDirection");
		if(thumbstickDirectionPreference == -1.0 ){
			cameraControlScript.thumbstickDirection = -1.0f;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
			regularThumbstick = false;
		} else {
			cameraControlScript.thumbstickDirection = 1.0f;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
			regularThumbstick = true;
		}
		animationFrameTime = 0.016f;
		// Parents the muzzle flash and flashlight beam to gun parts so they move with those parts'
		// animations.
		newMuzzleFlash.transform.parent = gunFront.transform;
		flashlightBeam.transform.parent = gunBody.transform;
		// Resets time scale in case slow motion was still active when the previous scene was left.
		Time.timeScale = 1;
		slowMoFactor = 1;
	}
	
	//CACHE THE TOUCH ZONES RETURN POSITIONS
	public virtual void cacheReturnPosition()
	{
		slideReturnPosition = slide.transform.position.x;
		localTriggerReturnPosition = trigger.transform.localPosition.x;
		triggerReturnPosition = trigger.transform.position.x;
	}
	
	//UPDATE PHYSICS CALLS
	public virtual void FixedUpdate()
	{
		// Exponential smoothing with weight 0.1: starting from 0, a steady x of 1.0 gives 0.1,
		// then 0.19, then 0.271, so a sudden jolt shows up as a large raw-minus-filtered
		// difference.
		myAccelerometer1 = (Input.acceleration.x * 0.1f) + (myAccelerometer1 * (1.0f - 0.1f));
		myAccelerometer2 = Input.acceleration.y;
		myAccelerometer3 = Input.acceleration.z;
		// Only x is high-pass filtered; y and z are used raw, so gravity on those axes counts
		// toward the magnitude.
		float deltaAcceleration = Input.acceleration.x - myAccelerometer1;
		float deltaAcceleration2 = Input.acceleration.y;
		float deltaAcceleration3 = Input.acceleration.z;
		float acceleration = Mathf.Sqrt((deltaAcceleration * deltaAcceleration) + (deltaAcceleration2 * deltaAcceleration2) + (deltaAcceleration3 * deltaAcceleration3));
		// Example: x jumps to 2 with a filtered value near 0, y = 1.5, z = 0; magnitude is
		// sqrt(3.24 + 2.25) = 2.34, which passes the 2.2 threshold. With y = 1.2 it is 2.16 and
		// nothing happens.
		if (acceleration >= 2.2f) {
			if(Time.time > (lastTime + 0.50)){
				// A shake fires when no bump is pending and the gun is idle; when a bump is
				// pending it performs the bump instead, so one shake never does both.
				if(!needsBump && !isFiring && !isBusy){
					FireFromButton();
				}
				if(needsBump == true){
					needsBump = false;
					Bump();
				}
				lastTime = Time.time;
			}
		}
	}
	
	/// <summary>
	/// Moves the camera toward the view target, then handles hardware keys, the full slide pull,
	/// and finger down, up and drag in that order each frame.
	/// </summary>
	public virtual void Update()
	{
		//CAMERA MOVEMENT
		if(zoomedIn == false){
			if(zoomedOut == false){
				if(silenced == false){
					if(mainCamera.transform.position != originalCameraPosition + new Vector3(0,0, viewDifferentOffset)){
						cameraTransform.position = Vector3.Lerp(cameraTransform.position,originalCameraPosition + new Vector3(0,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
					}
				}
			} else {
				if(mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f,0,viewDifferentOffset)){
					cameraTransform.position = Vector3.Lerp(cameraTransform.position,originalCameraPosition + new Vector3(0.23f,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				}
			}
		} else {
			// When zoomed in only z is eased, leaving the x and y set by the Zoom coroutine.
			if(mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset){
				float zLerp = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset,Time.deltaTime * 25 / slowMoFactor);
				Vector3 cameraPosition = cameraTransform.position;
				cameraTransform.position = cameraPosition = new Vector3(cameraPosition.x,cameraPosition.y,zLerp);
			}
		}
		
		//BACK BUTTON
		if(Input.GetKeyUp(KeyCode.Escape) && firstTouch){
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel","GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		
		//SETTINGS BUTTON
		if(Input.GetKeyUp(KeyCode.Menu) && firstTouch){
			audio.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
		}
		
		//HAMMER SOUND TRIGGER
		if(userSliding == true && slideCalc < -0.105f && hammerSoundHasTriggered == false){
			isCocked = true;
			gunBody.animation.Play("CockHammer");
			// Snaps the slide to -0.109, the far limit SlideTouch allows, so the slide sits fully
			// back.
			slide.transform.position = new Vector3(-0.109f,slide.transform.position.y,slide.transform.position.z);
			audio.PlayOneShot(pullBack);
			hammerSoundHasTriggered = true;
			if(ammo > 0){
				TutorialStep(2);
			} else TutorialStep(4);
			// Racking with a round already chambered throws out that live round; this is skipped
			// while a shot's isFiring window is open.
			if(chambered && isFiring == false) StartCoroutine(EjectBullet());
		}
		
		//FINGER DOWN SWITCH
		if(Input.GetMouseButtonDown(0) && firstTouch){
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			// Picks one of three handler sets: gun controls when no menu is open, accessory
			// controls, or settings toggles. Each Check* tests fingerPos against its own GUI
			// element.
			if(isSettingsMenu == false){
				CheckTutorial();
				CheckOtherSide();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				CheckColliders();
			} else if(isAccessoriesMenu == true){
				CheckFlashlight();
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
		
		//FINGER UP SWITCH
		if(Input.GetMouseButtonUp(0)){
			if(firstTouch){		
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				cameraControlScript.SetNavigate(true);
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				if(isSettingsMenu == false){
					if(userSliding == true){
						// Release volume grows with how far back the slide was: slideCalc -0.04
						// gives 0.04 / 0.08 = 0.5, and anything at or past -0.08 gives full volume
						// 1.
						float soundVolume = -slideCalc;
						soundVolume = Mathf.Clamp(soundVolume,0, 0.08f);
						soundVolume /= 0.08f;
						userSliding = false;
						audio.PlayOneShot(letGo, soundVolume);
						topLock = false;
						topLockOffset = 0;
						// A full pull chambers a round from the magazine if one is left and then
						// animates the slide home. A partial pull only snaps the slide back and
						// turns the hammer and decocker colliders back on, which SlideTouch turned
						// off.
						if(hammerSoundHasTriggered == true){
							if(ammo == 0) chambered = false;
							if(ammo > 0){
								chambered = true;
								ammo--;
								UpdateClip();
								// With a round now chambered, the tutorial moves to step 3 when
								// decockerUp is true and to step 6 otherwise.
								if(decockerUp == true){
									TutorialStep(3);
								} else TutorialStep(6);
							}
							StartCoroutine(ReturnSlide());
							hammerSoundHasTriggered = false;
						} else {
							hammerSoundHasTriggered = false;
							slideOffsetCalc = false;
							Vector3 slidePosition = slide.transform.position;
							float slideLerp = slideReturnPosition;
							slide.transform.position = slidePosition = new Vector3(slideLerp,slidePosition.y,slidePosition.z);
							decockerControlCollider.active = true;
							hammerControlCollider.active = true;
						}
					}
					// Every finger-up resets the trigger, so the next trigger drag can fire again
					// and both offsets are measured afresh.
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					decockerTouched = false;
					hammerTouched = false;
					Vector3 triggerPosition = trigger.transform.localPosition;
					float triggerLerp = localTriggerReturnPosition;
					trigger.transform.localPosition = triggerPosition = new Vector3(triggerLerp,triggerPosition.y, triggerPosition.z);
				}
			} else firstTouch = true;
		}
		
		//FINGER DRAG SWITCH
		if(Input.GetMouseButton(0)){
			if(firstTouch){
				mouseX = (int)Input.mousePosition.x;
				mouseY = (int)Input.mousePosition.y;
				if(isSettingsMenu == false){
					// slideHold is true for 0.7 s after each shot (see triggerHold), so the slide
					// cannot be dragged during the recoil animation.
					if(slideHold == false){
						SlideTouch();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// WaitForSeconds counts scaled time, so 0.1 * slowMoFactor is 0.1 real seconds at both speeds
	/// (0.025 scaled seconds at timeScale 0.25). The slide is then placed exactly at its cached
	/// position, and the hammer and decocker colliders come back on.
	/// </summary>
	public virtual IEnumerator ReturnSlide()
	{
		slideOffsetCalc = false;
		gunBody.animation.Play("SlideReturn");
		yield return new WaitForSeconds(0.1f * slowMoFactor);
		slide.transform.position = new Vector3(slideReturnPosition,slide.transform.position.y,slide.transform.position.z);
		decockerControlCollider.active = true;
		hammerControlCollider.active = true;
	}

	/// <summary>
	/// Same scene change as the back key: reset time scale, save the destination, load the loading
	/// scene.
	/// </summary>
	public virtual void CheckBackToGunSelection()
	{
		if(GUIControlSelectGun.guiTexture.HitTest(fingerPos)){
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel","GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}
	
	/// <summary>
	/// Ignored while a zoom animation is running, so overlapping Zoom coroutines cannot fight over
	/// the field of view.
	/// </summary>
	public virtual void CheckZoom()
	{
		if(GUIZoomButton.guiTexture.HitTest(fingerPos)){
			if(zooming == false){
				StartCoroutine(Zoom());
				cameraControlScript.SetNavigate(false);
			}
		}
	}
	
	public virtual void CheckFlashlight()
	{
		if(flashlightAttachedGUI.guiTexture.HitTest(fingerPos)){
			ToggleFlashlight();
		}
	}
	
	/// <summary>
	/// Attaching shows the flashlight model for the current side (flashlight or flashlightOS) and
	/// turns the beam on. Detaching hides all three and also clears flashlightOn.
	/// </summary>
	public virtual void ToggleFlashlight()
	{
		if(flashlightActive){
			flashlightAttachedGUI.guiTexture.texture = flashlightDetachedTexture;
			flashlight.renderer.enabled = false;
			flashlightOS.renderer.enabled = false;
			flashlightBeam.renderer.enabled = false;
			audio.PlayOneShot(menuSound1);
			flashlightActive = false;
			flashlightOn = false;
		} else {
			flashlightAttachedGUI.guiTexture.texture = flashlightAttachedTexture;
			if(viewNormal == true) flashlight.renderer.enabled = true;
			else flashlightOS.renderer.enabled = true;
			flashlightBeam.renderer.enabled = true;
			audio.PlayOneShot(menuSound2);
			flashlightActive = true;
			flashlightOn = true;
		}
	}
	
	/// <summary>
	/// Three view states: default (neither flag), zoomedIn and zoomedOut. From zoomedOut it returns
	/// to default. From zoomedIn it goes to zoomedOut when silenced and to default when not. From
	/// default it zooms in.
	/// </summary>
	public virtual IEnumerator Zoom()
	{
		if(zoomedOut == true){
			zooming = true;
			zoomedOut = false;
		
			cameraControlScript.zoomedOut = false;
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			if(silenced == true) cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			SetFilteredTexture(unfilteredTexture);
			// FOV steps 27.75, 26.75 … 19.75 (nine frames), and then settles on 18.25, the default
			// FOV.
			float myFov = 27.75f;
			while(myFov > 19){
				mainCamera.fieldOfView = myFov;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position,originalCameraPosition + new Vector3(0,0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				myFov--;
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		}else if(zoomedIn == true){
			if(silenced == true){
				zooming = true;
				zoomedIn = false;
				zoomedOut = true;
			
				cameraControlScript.zoomedIn = false;
				cameraControlScript.zoomedOut = true;
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
				// The zoomed-out view switches the gun parts to the filtered texture; returning to
				// default through the first branch switches them back to the unfiltered one.
				SetFilteredTexture(filtered512);
				// FOV steps 9 through 26 (eighteen frames) and then settles on 27.75 while the
				// camera eases 0.23 to the side.
				float myFov = 9;
				while(myFov < 27){
					mainCamera.fieldOfView = myFov;
					cameraTransform.position = Vector3.Lerp(cameraTransform.position,originalCameraPosition + new Vector3(0.23f,0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
					yield return new WaitForSeconds(0.016f * slowMoFactor);
					myFov++;
				}
				mainCamera.fieldOfView = 27.75f;
				zooming = false;
			} else {
				zooming = true;
				zoomedIn = false;
			
				cameraControlScript.zoomedIn = false;
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
				// FOV steps 9 through 17 and then settles on 18.25; the camera position is left
				// for Update to ease back.
				float myFov = 9;
				while(myFov < 18){
					mainCamera.fieldOfView = myFov;
					yield return new WaitForSeconds(0.016f * slowMoFactor);
					myFov++;
				}
				mainCamera.fieldOfView = 18.25f;
				zooming = false;
			}
		} else {
			// Zooming in turns the tutorial off. ToggleTutorialObjects in turn zooms out when the
			// tutorial is enabled while zoomed in.
			if(isTutorialOn == true){
				ToggleTutorialObjects();
			}
			zooming = true;
			zoomedIn = true;
		
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
			// FOV steps 18.2, 17.2 … 10.2 (nine frames) and then settles on 9.175, while the
			// camera eases toward a slight offset.
			float myFov = 18.20f;
			while(myFov > 10){
				mainCamera.fieldOfView = myFov;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position,originalCameraPosition + new Vector3(0.0001f,0.0449276f, viewDifferentOffset), Time.deltaTime * 25);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				myFov--;
			}
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}
	}
	
	/// <summary>
	/// Goes straight to the zoomed-out state: FOV 18.25 up to 26.25 in nine frames, then 27.75,
	/// with the filtered texture and the camera eased 0.23 to the side.
	/// </summary>
	public virtual IEnumerator SilencerZoom()
	{
		zooming = true;
		zoomedIn = false;
		zoomedOut = true;
			
		cameraControlScript.zoomedIn = false;
		cameraControlScript.zoomedOut = true;
		cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
		SetFilteredTexture(filtered512);
		float myFov = 18.25f;
		while(myFov < 27){
			mainCamera.fieldOfView = myFov;
			cameraTransform.position = Vector3.Lerp(cameraTransform.position,originalCameraPosition + new Vector3(0.23f,0, viewDifferentOffset), Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
			myFov++;
		}
		mainCamera.fieldOfView = 27.75f;
		zooming = false;
	}
	
	public virtual void CheckSlowMo()
	{
		if(slowMoGUI.guiTexture.HitTest(fingerPos)){
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Slow motion sets timeScale 0.25 and audio pitch 0.75, tells the muzzle animation and touch
	/// pad about it, and halves the spin frame time. Leaving it restores 1 everywhere but sets
	/// animationFrameTime to 0.02, not Start's 0.016.
	/// </summary>
	public virtual void SlowMo()
	{
		if(isSlowMo == true){
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.guiTexture.texture = fastMo2DTexture;
			audio.pitch = 1;
			Time.timeScale = 1;
			slowMoFactor = 1;
			cameraControlScript.speed = 1;
			animationFrameTime = 0.02f;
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
			animationFrameTime = 0.008f;
		}
	}
	
	public virtual void CheckLimitedAmmo()
	{
		if(unlimitedAmmoGUI.guiTexture.HitTest(fingerPos)){
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Turning unlimited ammo on refills the magazine to 15 at once. Turning it off leaves the
	/// current count alone.
	/// </summary>
	public virtual void LimitAmmo()
	{
		if(unlimitedAmmo == true){
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture;
		} else {
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.guiTexture.texture = unlimitedAmmoTexture;
			ammo = 15;
			UpdateClip();
		}
	}
	
	public virtual void CheckThumbstick()
	{
		if(thumbstickControlGUI.guiTexture.HitTest(fingerPos)){
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// The choice is written to PlayerPrefs so Start restores it in later sessions. -1 inverts the
	/// camera thumbstick and 1 keeps it regular.
	/// </summary>
	public virtual void SetThumbstick()
	{
		if(regularThumbstick == true){
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection",-1.0f);
			cameraControlScript.thumbstickDirection = -1.0f;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		} else {
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection",1.0f);
			cameraControlScript.thumbstickDirection = 1.0f;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
		}
	}
	
	public virtual void CheckAccessories()
	{
		if(GUIControlAccessoriesTab.guiTexture.HitTest(fingerPos)){
			ChooseAccessories();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Switches the open menu from the settings panel to the accessories panel; isSettingsMenu
	/// stays true, so Update routes taps to the accessory handlers.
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
		flashlightAttachedGUI.guiTexture.enabled = true;
	}
	
	/// <summary>
	/// Eases the camera toward its start position over 31 steps of 0.016 real seconds each, at a
	/// fixed Lerp speed of deltaTime * 25.
	/// </summary>
	public virtual IEnumerator ReturnCamera()
	{
		for(int cameraReturn = 1; cameraReturn < 32; cameraReturn ++){
			cameraTransform.position = Vector3.Lerp(cameraTransform.position,originalCameraPosition, Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
	}
	
	public virtual void CheckOtherSide()
	{
		if(otherSideGUI.guiTexture.HitTest(fingerPos)){
			// movingToOtherSide blocks a second switch until the first one finishes.
			if(movingToOtherSide == false) StartCoroutine(ToggleOtherSide());
		}
	}
	
	/// <summary>
	/// Two phases. First it sets offsets that Update eases the camera toward and waits 0.25 real
	/// seconds. Then it swaps which gun parts render, mirrors the clip indicator by negating its x
	/// scale, turns the camera to the new side (y Euler 180 or 0), sets the final offset and waits
	/// 0.2 scaled seconds before allowing another switch.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide()
	{
		movingToOtherSide = true;
		if(viewNormal == true){
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBack.renderer.enabled = true;
			slideOtherSide.renderer.enabled = true;
			if(needsBump == true) clipIndicator.guiTexture.texture = ammoBumpReverse;
			gunFront.renderer.enabled = false;
			slide.renderer.enabled = false;
			magazineRelease.renderer.enabled = true;
			// On the far side, the slide-release model shown depends on whether the slide is
			// locked back (slideOn).
			if(slideOn == false){
				slideRelease.renderer.enabled = true;
				slideReleaseActive.renderer.enabled = false;
			} else {
				slideRelease.renderer.enabled = false;
				slideReleaseActive.renderer.enabled = true;
			}
			if(flashlightActive){
				flashlight.renderer.enabled = false;
				flashlightOS.renderer.enabled = true;
			}
			Vector3 newScale = clipIndicator.transform.localScale;
			float scale = -0.1175f;
			clipIndicator.transform.localScale = newScale = new Vector3(scale,newScale.y,newScale.z);
			// Redrawing the current tutorial step moves the arrow and hint positions to match the
			// new side.
			if(isTutorialOn == true){
				TutorialStep(tutorialStep);
			}
			Vector3 newAngle = mainCamera.transform.localEulerAngles;
			float zAngle = 180;
			mainCamera.transform.localEulerAngles = newAngle = new Vector3(newAngle.x,zAngle,newAngle.z);
			viewDifferentOffset = 3.5f;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		} else {
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBack.renderer.enabled = false;
			slideOtherSide.renderer.enabled = false;
			if(needsBump == true) clipIndicator.guiTexture.texture = ammoBump;
			magazineRelease.renderer.enabled = false;
			gunFront.renderer.enabled = true;
			slide.renderer.enabled = true;
			slideRelease.renderer.enabled = false;
			slideReleaseActive.renderer.enabled = false;
			if(flashlightActive){
				flashlight.renderer.enabled = true;
				flashlightOS.renderer.enabled = false;
			}
			if(isTutorialOn == true){
				TutorialStep(tutorialStep);
			}
			Vector3 newScale = clipIndicator.transform.localScale;
			float scale = 0.1175f;
			clipIndicator.transform.localScale = newScale = new Vector3(scale,newScale.y,newScale.z);
			Vector3 newAngle = mainCamera.transform.localEulerAngles;
			float zAngle = 0;
			mainCamera.transform.localEulerAngles = newAngle = new Vector3(newAngle.x,zAngle,newAngle.z);
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
	}
	
	/// <summary>
	/// Outside the accessories panel, the settings button only opens the menu when it is closed and
	/// nothing is busy. Inside it, the settings tab asks ToggleSettings to go back to the settings
	/// panel.
	/// </summary>
	public virtual void CheckSettings()
	{
		if(isAccessoriesMenu == false){
			if(GUISettingsButton.guiTexture.HitTest(fingerPos)){
				if(isSettingsMenu == false && isBusy == false) StartCoroutine(ToggleSettings());
			}
		} else {
			if(GUIControlSettingsTab.guiTexture.HitTest(fingerPos)){
				backToSettings = true;
				StartCoroutine(ToggleSettings());
			}
		}
	}
	
	/// <summary>
	/// StartCoroutine runs this body up to the first yield before returning, so the new menu state
	/// is in place immediately for the other checks of the same tap. isBusy then stays true for one
	/// frame, which blocks firing and reopening during that frame.
	/// </summary>
	public virtual IEnumerator ToggleSettings()
	{
		isBusy = true;
		if(isSettingsMenu == true){
			// Accessories open and backToSettings clear: close everything. Accessories open and
			// backToSettings set: go back to the settings panel. Settings panel only: close it.
			if(isAccessoriesMenu == true && backToSettings == false){
				audio.PlayOneShot(menuSound1);
				isSettingsMenu = false;
				isAccessoriesMenu = false;
				accessoriesMenuGUI.guiTexture.enabled = false;
				flashlightAttachedGUI.guiTexture.enabled = false;
				isSettingsMenu = false;
				GUISettingsButton.guiTexture.texture = settingsButtonInactiveGUI;
				settingsMenuGUI.guiTexture.enabled = false;
				slowMoGUI.guiTexture.enabled = false;
				unlimitedAmmoGUI.guiTexture.enabled = false;
				thumbstickControlGUI.guiTexture.enabled = false;
				otherSideGUI.guiTexture.enabled = true;
				topMenuGUI.guiTexture.enabled = false;
			} else if (isAccessoriesMenu == true && backToSettings == true){
				audio.PlayOneShot(menuSound2);
				isSettingsMenu = true;
				isAccessoriesMenu = false;
				flashlightAttachedGUI.guiTexture.enabled = false;
				GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
				settingsMenuGUI.guiTexture.enabled = true;
				accessoriesMenuGUI.guiTexture.enabled = false;
				slowMoGUI.guiTexture.enabled = true;
				unlimitedAmmoGUI.guiTexture.enabled = true;
				thumbstickControlGUI.guiTexture.enabled = true;
				otherSideGUI.guiTexture.enabled = false;
				topMenuGUI.guiTexture.enabled = true;
				backToSettings = false;
				if(isTutorialOn == true){
					ToggleTutorialObjects();
				}
			} else {
				audio.PlayOneShot(menuSound1);
				flashlightAttachedGUI.guiTexture.enabled = false;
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
			flashlightAttachedGUI.guiTexture.enabled = false;
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled = true;
			accessoriesMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;
			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;
			// Opening settings turns the tutorial overlay off.
			if(isTutorialOn == true){
				ToggleTutorialObjects();
			}
		}
		yield return null;
		isBusy = false;
	}
	
	/// <summary>
	/// A tap outside the settings panel closes the menu, except a tap on the gun-selection control,
	/// which CheckBackToGunSelection handles. The close control closes it as well.
	/// </summary>
	public virtual void CheckCloseSettings(){
		if(settingsMenuGUI.guiTexture.HitTest(fingerPos) == false && isSettingsMenu == true && GUIControlSelectGun.guiTexture.HitTest(fingerPos) == false){
			StartCoroutine(ToggleSettings());
		} else if(GUIControlCloseMenu.guiTexture.HitTest(fingerPos)){
			StartCoroutine(ToggleSettings());
		}
	}
	
	public virtual void CheckTutorial()
	{
		if(GUITutorialButton.guiTexture.HitTest(fingerPos)){
			ToggleTutorialObjects();
		}
	}
	
	/// <summary>
	/// Turning the tutorial on leaves slow motion and zooms out of the zoomed-in view, then redraws
	/// the remembered step. Turning it off hides all tutorial GUI and recenters the arrow.
	/// </summary>
	public virtual void ToggleTutorialObjects()
	{
		if(isTutorialOn == false){
			if(isSlowMo == true){
				SlowMo();
			}
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.guiTexture.enabled = true;
			if(silenced == false){
				if(zoomedIn == true){
					StartCoroutine(Zoom());
				}
			} else {
				if(zoomedIn == true){
					StartCoroutine(Zoom());
				}
			}
			TutorialStep(tutorialStep);
		} else {
			isTutorialOn = false;
			tutorialText.guiTexture.enabled = false;
			TutorialArrow.guiTexture.enabled = false;
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
			TutorialArrow.transform.position = new Vector3(0.5f,TutorialArrow.transform.position.y, TutorialArrow.transform.position.z);
			TutorialTrigger.guiTexture.enabled = false;
			TutorialSafety.guiTexture.enabled = false;
		}
	}
	
	/// <summary>
	/// Runs only while the tutorial is on and at step 1. Each 0.016 s it moves the arrow a fraction
	/// of the remaining distance toward arrowDestination, the same at both speeds because of the
	/// slowMoFactor divisor.
	/// </summary>
	public virtual IEnumerator AnimateArrow()
	{
		TutorialArrow.guiTexture.enabled = true;
		Transform arrowTransform = null;
		arrowTransform = TutorialArrow.transform;
		while(tutorialStep == 1 && isTutorialOn == true){
			float arrowLerp = Mathf.Lerp(arrowTransform.position.x,arrowDestination, Time.deltaTime * 4 / slowMoFactor);
			Vector3 newPosition = arrowTransform.position;
			arrowTransform.position = newPosition = new Vector3(arrowLerp,newPosition.y, newPosition.z);
			yield return new WaitForSeconds(0.016f);
		}
	}
	
	/// <summary>
	/// The button texture shows active on any hit, even when the shot is refused; finger-up resets
	/// it.
	/// </summary>
	public virtual void CheckFireButton()
	{
		if(GUIFireButton.guiTexture.HitTest(fingerPos)){
			if(isBusy == false && isFiring == false){
				FireFromButton();
				cameraControlScript.SetNavigate(false);
			}
			GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
		}
	}
	
	/// <summary>
	/// Order matters: FireGun reads ammo before it is decremented. Example with ammo 1 and a
	/// chambered round: FireGun plays a normal shot, ammo drops to 0, chambered stays true. The
	/// next shot sees ammo 0, plays FireLock with the slide held back, and clears chambered.
	/// </summary>
	public virtual void FireFromButton()
	{
		if(isBusy != true){
			if(chambered == true && isCocked == true){
				PrepFireGun();
				if(ammo == 0) chambered = false;
				if(ammo > 0){
					ammo--;
					UpdateClip();
				}
				// With unlimited ammo a pending bump still leaves the chamber empty after the
				// shot.
				if(unlimitedAmmo == true && needsBump == true) chambered = false;
				StartCoroutine(triggerHold());
			}
			else{
				// No chambered round or an uncocked hammer gives a click. The click plays even
				// when isFiring is true, since only isBusy is checked here.
				audio.PlayOneShot(emptyClick);
				StartCoroutine(FireEmpty());
			}
		}
	}
	
	public virtual void CheckReloadButton()
	{
		if(GUIControlReload.guiTexture.HitTest(fingerPos)){
			if(needsBump == false){
				cameraControlScript.SetNavigate(false);
				// No reload starts while a bump is pending; the same tap performs the bump
				// instead.
				StartCoroutine(Reload());
			} else {
				needsBump = false;
				Bump();
			}
		}
	}
	
	/// <summary>
	/// The magazine is emptied only when not busy or firing. Otherwise no animation runs, and
	/// needsBump stays false.
	/// </summary>
	public virtual IEnumerator Reload()
	{
		// The short delay lets a firing window that just started be seen by the busy/firing check
		// below.
		yield return new WaitForSeconds(0.05f);
		if(isBusy == false && isFiring == false){
			ammo = 0;
			isBusy = true;
			// A slide locked back needs its own reload animation.
			if(topLock == false){
			gunBody.animation.Rewind("Reload");
			gunBody.animation.Play("Reload");
			} else {
				gunBody.animation.Rewind("ReloadTopLock");
				gunBody.animation.Play("ReloadTopLock");
			}
			magazineRelease.audio.PlayOneShot(reload1);
			// Total wait is 0.65 scaled seconds at normal speed or 1.05 in slow motion, before the
			// magazine-seated sound and the needs-bump clip texture.
			if(isSlowMo == false){
				yield return new WaitForSeconds(0.25f);
			} else {
				yield return new WaitForSeconds(0.33f);
			}
			if(isSlowMo == false){
			yield return new WaitForSeconds(0.4f);
			} else {
				yield return new WaitForSeconds(0.72f);
			}
			magazineRelease.audio.PlayOneShot(reload2);
			if(viewNormal == true) clipIndicator.guiTexture.texture = ammoBump;
			else clipIndicator.guiTexture.texture = ammoBumpReverse;
			isBusy = false;
			needsBump = true;
			TutorialStep(5);
		}
	}
	
	/// <summary>
	/// Refills the magazine to 15. The tutorial then points to racking the slide (step 1) if
	/// nothing is chambered, or to firing (step 3) if a round is.
	/// </summary>
	public virtual void Bump()
	{
		ammo = 15;
		gunBody.animation.Rewind("Bump");
		gunBody.animation.Play("Bump");
		magazineRelease.audio.PlayOneShot(reload3);
		UpdateClip();
		if(chambered == false) TutorialStep(1);
		else TutorialStep(3);
	}
	
	public virtual void CheckColliders()
	{
		if(isFiring == false){
			// Casts up to 5 units from the touch and acts on the collider's name; each name check
			// is independent, but a single ray hits only one collider. Nothing here runs during a
			// shot's isFiring window.
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
    		RaycastHit hit = new RaycastHit();
			if (Physics.Raycast(ray, out hit, 5)){
				Transform objectHit = hit.transform as Transform;
				if(hit.collider.name == "FlashlightControl" && flashlightActive == true){
					if(flashlightOn == true){
						flashlightOn = false;
						flashlightBeam.renderer.enabled = false;
						audio.PlayOneShot(menuSound1);
					} else {
						flashlightOn = true;
						flashlightBeam.renderer.enabled = true;
						audio.PlayOneShot(menuSound2);
					}
				}
				// Tapping the hammer cocks or decocks it, except during a side switch.
				if(hit.collider.name == "HammerControl" && movingToOtherSide == false){
					if(isCocked == false){
						audio.PlayOneShot(menuSound2);
						isCocked = true;
						gunBody.animation.Play("CockHammer");
					} else {
						audio.PlayOneShot(menuSound1);
						isCocked = false;
						gunBody.animation.Play("DecockHammer");
					}
				}
				// When zoomed in the trigger is handled by dragging in SlideTouch instead of by a
				// tap.
				if(hit.collider.name == "TriggerControl" && zoomedIn == false){
					cameraControlScript.SetNavigate(false);
					if(isBusy != true){
						if(chambered == true && isCocked == true){
							PrepFireGun();
							if(ammo == 0) chambered = false;
							if(ammo > 0){
								ammo--;
								UpdateClip();
							}
							if(unlimitedAmmo == true && needsBump == true) chambered = false;
							StartCoroutine(triggerHold());
						}
						else{
							audio.PlayOneShot(emptyClick);
							StartCoroutine(FireEmpty());
						}
					}
				}
				// Only works while the slide is locked back. It lets the slide go home, decocks
				// the hammer and re-enables the hammer and decocker colliders, and leaves
				// chambered as it is.
				if(hit.collider.name == "SlideReleaseControl" && topLock == true){
					slideReleaseActive.renderer.enabled = false;
					slideRelease.renderer.enabled = true;
					slideOn = false;
					topLock = false;
					topLockOffset = 0;
					audio.PlayOneShot(letGo);
					gunBody.animation.Play("DecockHammer");
					isCocked = false;
					float slideLerp = slideReturnPosition;
					Vector3 slidePosition = slide.transform.position;
					slide.transform.position = slidePosition = new Vector3(slideLerp,slidePosition.y, slidePosition.z);
					decockerControlCollider.active = true;
					hammerControlCollider.active = true;
				}
				// The magazine-release collider starts the same Reload as the reload button, but
				// without checking needsBump.
				if(hit.collider.name == "MagReleaseControl"){
					StartCoroutine(Reload());
				}
			}
		}
	}
	
	public virtual void PrepFireGun()
	{
		FireGun();
	}
	
	/// <summary>
	/// ammo == 0 here means the round being fired is the last one, so FireLock leaves the slide
	/// locked back and tutorial step 4 shows. Otherwise the normal Fire animation plays. A shell is
	/// ejected and the flash or sound plays in both cases.
	/// </summary>
	public virtual void FireGun()
	{
		// The first shot with the tutorial on fades out the trigger hint; TutorialStep(3) clears
		// firstBulletFired so the hint fades again next time.
		if(isTutorialOn == true && firstBulletFired == false){
			firstBulletFired = true;
			StartCoroutine(TriggerFade());
		}
		if(ammo == 0){
			gunBody.animation.Rewind("FireLock");
			gunBody.animation.Play("FireLock");
			topLock = true;
			topLockOffset = 0.31f;
			TutorialStep(4);
			slideReleaseActive.renderer.enabled = true;
			slideRelease.renderer.enabled = false;
			slideOn = true;
			decockerControlCollider.active = true;
			hammerControlCollider.active = true;
		} else {
			StartCoroutine(ShowEjectionBulletIn(0.1f));
			gunBody.animation.Rewind("Fire");
			gunBody.animation.Play("Fire");
		}
		StartCoroutine(EjectShell());
		Flash();
	}
	
	public virtual IEnumerator ShowEjectionBulletIn(float ShowIn)
	{
		yield return new WaitForSeconds(ShowIn);
	}
	
	/// <summary>
	/// Only acts while decockerUp is true: an uncocked hammer is marked cocked after two frames,
	/// then the decock animation plays and the hammer is marked uncocked two frames later.
	/// </summary>
	public virtual IEnumerator FireEmpty()
	{
		if(decockerUp == true){
			if(isCocked == false){
				yield return null;
				yield return null;
				isCocked = true;
			}
			if(isCocked == true) gunBody.animation.Play("DecockHammer");
			yield return null;
			yield return null;
			isCocked = false;
		}
	}
	
	public virtual IEnumerator EjectShell()
	{
		GameObject ejectedShell = null;
		// Integer Random.Range excludes its maximum, so this picks 0, 1 or 2, one for each shell
		// sound.
		int shellSoundReference = Random.Range(0, 3);
		switch(ejectShellReference)
		{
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
			Debug.Log("not enough shells");
			break;
		}
		// Offset (0.125, 0) is the sheet's second frame, shown before ShellSpin takes over.
		ejectedShell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f, 0));
		ejectedShell.active = true;
		ejectedShell.animation.Play("Eject");
		// Cycles the pool index 1..6: 6 % 6 = 0, then 1; 3 % 6 = 3, then 4.
		ejectShellReference %= 6;
		ejectShellReference ++;
		int spinSpeed = 0;
		// In slow motion half the shells get fast = 1, which skips every other column in
		// ShellSpin.
		if(isSlowMo == true) spinSpeed = Random.Range(0, 2);
		StartCoroutine(ShellSpin(ejectedShell, spinSpeed));
		// Integer range 0..5 divided by 10 gives 0.0–0.5, so the landing sound comes 0.5–1.0
		// scaled seconds after ejection.
		float waitTime = Random.Range(0, 6);
		waitTime /= 10;
		yield return new WaitForSeconds(0.5f + waitTime);
		switch (shellSoundReference) {
		case 0:
			audio.PlayOneShot(shellEmpty);
			break;
		case 1:
			audio.PlayOneShot(shellEmpty2);
			break;
		case 2:
			audio.PlayOneShot(shellEmpty3);
			break;
		default:
			Debug.Log ("not enough shell sounds");
			break;
		}
	}
	
	/// <summary>
	/// Steps the texture offset across 8 columns (0.125 apart) and 8 rows (0.0625 apart), one frame
	/// per animationFrameTime. The first pass is 64 frames, or 32 when fast is 1; the second pass
	/// uses every other column (32 frames); a third 32-frame pass runs only in the zoomed-out view
	/// with fast 1.
	/// </summary>
	public virtual IEnumerator ShellSpin(GameObject shell, int fast)
	{
		yield return new WaitForSeconds(0.02f);
		for (float v = 0; v < 8; v++) {
			for (float u = 0; u < 8; u+=1 + fast) {			
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * u, v * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		for (float v = 0; v < 8; v++) {
			for (float u = 0; u < 8; u+=2) {			
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * u, v * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		if(zoomedOut == true && fast == 1){
			for (float v = 0; v < 8; v++) {
			for (float u = 0; u < 8; u+=2) {			
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * u, v * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				}
			}
		}
	}
	
	/// <summary>
	/// Shows the texture for the current count. Values outside 0..15 match no case and leave the
	/// texture as it was.
	/// </summary>
	public virtual void UpdateClip()
	{
		switch(ammo)
		{
		case 0:
			clipIndicator.guiTexture.texture = ammo0;
			break;
		case 1:
			clipIndicator.guiTexture.texture = ammo1;
			// With unlimited ammo, reaching 1 refills the magazine after the 1-round texture is
			// drawn. The next shot takes it to 14, so the indicator jumps from 1 to 14 and the
			// magazine never runs dry.
			if(unlimitedAmmo == true) ammo = 15;
			break;
		case 2:
			clipIndicator.guiTexture.texture = ammo2;
			break;
		case 3:
			clipIndicator.guiTexture.texture = ammo3;
			break;
		case 4:
			clipIndicator.guiTexture.texture = ammo4;
			break;
		case 5:
			clipIndicator.guiTexture.texture = ammo5;
			break;
		case 6:
			clipIndicator.guiTexture.texture = ammo6;
			break;
		case 7:
			clipIndicator.guiTexture.texture = ammo7;
			break;
		case 8:
			clipIndicator.guiTexture.texture = ammo8;
			break;
		case 9:
			clipIndicator.guiTexture.texture = ammo9;
			break;
		case 10:
			clipIndicator.guiTexture.texture = ammo10;
			break;
		case 11:
			clipIndicator.guiTexture.texture = ammo11;
			break;
		case 12:
			clipIndicator.guiTexture.texture = ammo12;
			break;
		case 13:
			clipIndicator.guiTexture.texture = ammo13;
			break;
		case 14:
			clipIndicator.guiTexture.texture = ammo14;
			break;
		case 15:
			clipIndicator.guiTexture.texture = ammo15;
			break;
		}
	}
	
	/// <summary>
	/// Silenced shots play only their sound; unsilenced shots enable the muzzle flash and restart
	/// its animation from frame 0.
	/// </summary>
	public virtual void Flash()
	{
		if(silenced == false){
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			audio.PlayOneShot(gunShot);
		} else {
			audio.PlayOneShot(silencedGunShot);
		}
	}
	
	/// <summary>
	/// Throws out a live round from the same kind of six-object pool as EjectShell, using the lower
	/// half of the sheet (y offset 0.5) and the full-round sound.
	/// </summary>
	public virtual IEnumerator EjectBullet()
	{
		GameObject ejectedBullet = null;
		switch(ejectBulletReference)
		{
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
			Debug.Log("not enough shells");
			break;
		}
		ejectedBullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, 0.5f));
		ejectedBullet.active = true;
		ejectedBullet.animation.Play("Eject");
		ejectBulletReference %= 6;
		ejectBulletReference ++;
		int spinSpeed = 0;
		if(isSlowMo == true) spinSpeed = Random.Range(0, 2);
		StartCoroutine(BulletSpin(ejectedBullet, spinSpeed));
		float waitTime = Random.Range(0, 6);
		waitTime /= 10;
		yield return new WaitForSeconds(0.5f + waitTime);
		audio.PlayOneShot(shellFull);
	}
	
	/// <summary>
	/// Same frame walk as ShellSpin, shifted by 0.5 in y to stay on the round's half of the sprite
	/// sheet.
	/// </summary>
	public virtual IEnumerator BulletSpin(GameObject bullet, int fast)
	{
		
		yield return new WaitForSeconds(0.02f);
		for (float v = 0; v < 8; v++) {
			for (float u = 0; u < 8; u+=1 + fast) {			
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * u, 0.5f + v * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		for (float v = 0; v < 8; v++) {
			for (float u = 0; u < 8; u+=2) {			
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * u, 0.5f + v * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		if(zoomedOut == true && fast == 1){
			for (float v = 0; v < 8; v++) {
				for (float u = 0; u < 8; u+=2) {			
					bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * u, v * -0.0625f));
					yield return new WaitForSeconds(animationFrameTime);
				}
			}
		}
	}
	
	/// <summary>
	/// isFiring blocks new shots and menu-driven reloads for 0.2 scaled seconds; slideHold keeps
	/// the slide from being dragged for 0.7 in total.
	/// </summary>
	public virtual IEnumerator triggerHold() {
		isFiring = true;
		slideHold = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
		yield return new WaitForSeconds (0.5f);
		slideHold = false;
	}
	
	public virtual void CheckSlide()
	{
	}
	
	/// <summary>
	/// Puts the same main texture on the seven gun parts that share it, so zooming can swap texture
	/// versions on all of them at once.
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
	/// Called every frame while the finger is down and the slide is not held. It handles dragging
	/// the slide (any zoom) and dragging the trigger (zoomed in only).
	/// </summary>
	public virtual void SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
    	RaycastHit hit = new RaycastHit();
		if (Physics.Raycast(ray, out hit, 5)){
			if(hit.collider.name == "SlideControl" && movingToOtherSide == false){
				cameraControlScript.SetNavigate(false);
				// On the first hit of a drag the hammer and decocker colliders are turned off so
				// the ray keeps hitting the slide. Touching a locked-back slide also shows the
				// release lever as inactive.
				if(slideOffsetCalc == false){
					decockerControlCollider.active = false;
					hammerControlCollider.active = false;
					slideOffset = hit.point.x;
					slideOffsetCalc = true;
					if(topLock == true){
						slideReleaseActive.renderer.enabled = false;
						slideRelease.renderer.enabled = true;
						slideOn = false;
					}
				}
				// Example with slideReturnPosition 0.01 and a first hit at x 0.05: dragging to
				// -0.03 gives 0.01 - 0.08 = -0.07, so the slide moves there. At -0.075 it gives
				// -0.115, outside the range, so the slide is not moved, but Update sees slideCalc
				// < -0.105 and cocks. With topLockOffset 0.31, the first touch already passes
				// -0.105 whenever slideReturnPosition is below 0.205.
				slideCalc = slideReturnPosition + (hit.point.x - slideOffset) - topLockOffset;
				if(slideCalc > -0.109f && slideCalc < slideReturnPosition){
					float slideLerp = slideCalc;
					Vector3 slidePosition = slide.transform.position;
					slide.transform.position = slidePosition = new Vector3(slideLerp,slidePosition.y,slidePosition.z);
				}
				userSliding = true;
			}
			if(hit.collider.name == "TriggerControl" && zoomedIn == true){
				cameraControlScript.SetNavigate(false);
				if(triggerOffsetCalc == false){
					triggerOffset = hit.point.x;
					triggerOffsetCalc = true;
				}
				// The trigger moves half as far as the finger: from a return x of 0.0, a 0.12 drag
				// back gives -0.06, which is past the -0.055 firing point.
				triggerCalc = triggerReturnPosition + (hit.point.x - triggerOffset) / 2;
				if(triggerCalc > -0.0555f && triggerCalc < triggerReturnPosition){
					float triggerLerp = triggerCalc;
					Vector3 triggerPosition = trigger.transform.position;
					trigger.transform.position = triggerPosition = new Vector3(triggerLerp,triggerPosition.y, triggerPosition.z);
				}
				// triggerPulledBack allows one shot per pull until finger-up resets it. This path
				// needs chambered and safetyOff rather than isCocked.
				if(triggerCalc < -0.055f && triggerPulledBack == false){
					triggerPulledBack = true;
					if(isBusy != true){
						if(chambered == true && safetyOff == true){
							PrepFireGun();
							if(ammo == 0) chambered = false;
							if(ammo > 0){
								ammo--;
								UpdateClip();
								if(unlimitedAmmo == true && needsBump == true) chambered = false;
							}
							StartCoroutine(triggerHold());
						}
						else{
							audio.PlayOneShot(emptyClick);
							StartCoroutine(FireEmpty());
						}
					}
				}
				triggerSliding = true;
			}
		}
	}
	
	/// <summary>
	/// Updates tutorialStep even when the tutorial is hidden, so turning it on later shows the step
	/// the gun has reached. Each case sets the instruction text and places or hides the arrow,
	/// trigger and safety hints for the current side.
	/// </summary>
	public virtual void TutorialStep(int newStep)
	{
		tutorialStep = newStep;
		switch(tutorialStep)
		{
		case 1:
			tutorialStep = 1;
			tutorialText.guiTexture.texture = tutorialStep1;
			if(viewNormal == true){
				TutorialArrow.transform.position = new Vector3(0.4717087f,0.8684459f,0);
				arrowDestination = 0.2460886f;
				float scale = 0.05875f;
				Vector3 newScale = TutorialArrow.transform.localScale;
				TutorialArrow.transform.localScale = newScale = new Vector3(scale, newScale.y, newScale.z);
			} else {
				TutorialArrow.transform.position = new Vector3(0.5304133f,0.8684459f,0);
				arrowDestination = 0.746565f;
				float scale = -0.05875f;
				Vector3 newScale = TutorialArrow.transform.localScale;
				TutorialArrow.transform.localScale = newScale = new Vector3(scale, newScale.y, newScale.z);
			}
			// Step 1 animates the arrow only when the tutorial is visible and fades the safety
			// hint if it is showing.
			TutorialTrigger.guiTexture.enabled = false;
			if(isTutorialOn == true){
				StartCoroutine(AnimateArrow());
				if(TutorialSafety.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialSafety));
			}
			break;
		case 2:
			tutorialStep = 2;
			tutorialText.guiTexture.texture = tutorialStep2;
			TutorialArrow.guiTexture.enabled = false;
			float arrowX = 0.5f;
			Vector3 arrowPos = TutorialArrow.transform.position;
			TutorialArrow.transform.position = arrowPos = new Vector3(arrowX,arrowPos.y,arrowPos.z);
			TutorialTrigger.guiTexture.enabled = false;
			break;
		case 3:
			tutorialStep = 3;
			firstBulletFired = false;
			tutorialText.guiTexture.texture = tutorialStep3;
			TutorialArrow.guiTexture.enabled = false;
			float arrowX2 = 0.5f;
			Vector3 arrowPos2 = TutorialArrow.transform.position;
			TutorialArrow.transform.position = arrowPos2 = new Vector3(arrowX2,arrowPos2.y,arrowPos2.z);
			// The trigger hint's screen x depends on the side being viewed; it is enabled only
			// while the tutorial is visible.
			if(viewNormal == true) TutorialTrigger.transform.position = new Vector3(0.4908717f,0.5320231f,0);
			else TutorialTrigger.transform.position = new Vector3(0.5037625f,0.5320231f,0);
			if(isTutorialOn == true){
				TutorialTrigger.guiTexture.enabled = true;
				if(TutorialSafety.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialSafety));
			}
			break;
		case 4:
			tutorialStep = 4;
			tutorialText.guiTexture.texture = tutorialStep4;
			TutorialArrow.guiTexture.enabled = false;
			float arrowX3 = 0.5f;
			Vector3 arrowPos3 = TutorialArrow.transform.position;
			TutorialArrow.transform.position = arrowPos3 = new Vector3(arrowX3,arrowPos3.y,arrowPos3.z);
			TutorialTrigger.guiTexture.enabled = false;
			break;
		case 5:
			tutorialStep = 5;
			tutorialText.guiTexture.texture = tutorialStep5;
			TutorialArrow.guiTexture.enabled = false;
			float arrowX4 = 0.5f;
			Vector3 arrowPos4 = TutorialArrow.transform.position;
			TutorialArrow.transform.position = arrowPos4 = new Vector3(arrowX4,arrowPos4.y,arrowPos4.z);
			TutorialTrigger.guiTexture.enabled = false;
			break;
		case 6:
			tutorialStep = 6;
			// The safety hint is placed and textured for the current side, then faded in while the
			// trigger and arrow hints fade out.
			if(viewNormal == true){
				TutorialSafety.transform.position = new Vector3(0.0955f,0.8164f,0);
				TutorialSafety.guiTexture.texture = safetyNormalTexture;
			} else {
				TutorialSafety.transform.position = new Vector3(0.5833f,0.7047f,0);
				TutorialSafety.guiTexture.texture = safetyOtherSideTexture;
			}
			if(isTutorialOn == true){
				if(TutorialSafety.guiTexture.enabled == false) StartCoroutine(FadeIn(TutorialSafety));
				if(TutorialTrigger.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialTrigger));
				if(TutorialArrow.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialArrow));
			}
			break;
		}
	}
	
	/// <summary>
	/// Fades the trigger hint alpha from 0.5 to 0 in 0.025 steps, one per frame (20 frames). It
	/// then hides the hint and restores alpha 0.5 so the next fade-in starts from a known value.
	/// </summary>
	public virtual IEnumerator TriggerFade()
	{
		float fadeValue = 0.5f;
		while(fadeValue > 0){
			TutorialTrigger.color = new Color(TutorialTrigger.color.r, TutorialTrigger.color.g, TutorialTrigger.color.b, fadeValue);
			yield return null;
			fadeValue -=0.025f;
		}
		TutorialTrigger.guiTexture.enabled = false;
		TutorialTrigger.color = new Color(TutorialTrigger.color.r, TutorialTrigger.color.g, TutorialTrigger.color.b, 0.5f);
	}
	
	/// <summary>
	/// Starts at alpha 0, enables the texture, and raises alpha by 0.025 per frame up to 0.475 (20
	/// frames), then sets it to exactly 0.5.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn)
	{
		fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, 0);
		fadeIn.guiTexture.enabled = true;
		for(float e = 0; e < 0.5f; e += 0.025f){
			fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, e);
			yield return null;
		}
		fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, 0.5f);
	}
	
	/// <summary>
	/// Same 20-frame fade from 0.5 as TriggerFade, for any GUITexture. It then hides it and
	/// restores alpha 0.5 so a later FadeIn or direct enable shows it at the usual strength.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut)
	{
		float fadeValue = 0.5f;
		while(fadeValue > 0){
			fadeOut.color = new Color(fadeOut.color.r, fadeOut.color.g, fadeOut.color.b, fadeValue);
			yield return null;
			fadeValue -=0.025f;
		}
		fadeOut.guiTexture.enabled = false;
		fadeOut.color = new Color(fadeOut.color.r, fadeOut.color.g, fadeOut.color.b, 0.5f);
	}
	/// <summary>
	/// Fetches the camera-control and muzzle-animation components and hides the muzzle flash; Flash
	/// later turns the flash back on.
	/// </summary>
	public virtual void Main() {
		cameraControlScript = mainCamera.GetComponent(typeof(P226CameraControl)) as P226CameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
