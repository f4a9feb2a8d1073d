/*
 * Simulates a handheld gun that the player works by touch and by shaking the device: dragging a
 * slide collider cocks it and chambers a round, a fire button, a trigger collider or a shake
 * fires, and a reload button refills a 20-round count. Update is the hub. Each frame it eases the
 * camera toward a target set by the zoom, side and knife state, then routes a press to the Check
 * methods. Those methods start coroutines for timed work such as zooming, reloading, firing
 * bursts, ejecting shells and fading tutorial markers. Shared flags such as isBusy, isFiring,
 * hammerSoundHasTriggered and chambered decide which actions may start. A settings overlay changes
 * the press routing and holds slow motion, unlimited ammo, thumbstick direction and a knife
 * accessory.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class FG42Constructor : MonoBehaviour {

	/// <summary>
	/// Input stays off until the first release of the primary button sets this, so the press that
	/// opened the scene does nothing; Escape and Menu are gated by it too.
	/// </summary>
	public bool firstTouch;
	
	// Gun Objects ***********************
	
	public GameObject gunBody;
	public GameObject gunFront;
	public GameObject gunBack;
	public GameObject slide;
	public GameObject knife;
	public GameObject innerBarrel;
	public GameObject chamber;
	public GameObject handle;
	public GameObject barrelOtherSide;
	public GameObject stockOtherSide;
	public GameObject triggerOtherSide;
	public GameObject trigger; 
	public GameObject selectorSwitch;
	public GameObject selectorSwitchOtherSide;
	public GameObject bayonet;
	public GameObject newMuzzleFlash;
	public GameObject clipFull;
	public GameObject magazineOtherSide;

	// GUI Images ************************
	
	public Camera mainCamera;
	public bool backToSettings = false;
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
    	
	public GUITexture knifeGUI;
	public Texture knifeAttachedGUI;
	public Texture knifeDetachedGUI;
	
	// Main Menu Sub-Screens ***
	
	public GUITexture GUIControlCloseMenu;
	public GUITexture GUIControlReload;
	public GUITexture GUIControlSelectGun;
	public GUITexture GUIControlSettingsTab;
	public GUITexture GUIControlAccessoriesTab;
	
	// Settings Sub-Menu GUI ***
	public GUITexture settingsMenuGUI;
	public GUITexture accessoriesMenuGUI;
	
	// Settings / Slow Motion Controls ***
	
	public GUITexture slowMoGUI;
	public Texture2D slowMo2DTexture;
	public Texture2D fastMo2DTexture;
	
	// Settings / Limit Ammo Controls ***
	
	public GUITexture unlimitedAmmoGUI;
	public Texture2D unlimitedAmmoTexture;
	public Texture2D limitedAmmoTexture;
	
	// Settings / Change Control Direction for 2nd Control Thumbstick ***
	
	public GUITexture thumbstickControlGUI;
	public Texture2D regularControlTexture;
	public Texture2D invertedControlTexture;
	
	// Tutorial Sub-Menu GUI ***
		
	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public GUITexture TutorialArrow;
	public GUITexture TutorialSlide;
	public GUITexture TutorialTrigger;
	/// <summary>
	/// Current tutorial stage, 1 to 3, set by TutorialStep; it is kept while the tutorial is
	/// hidden, so turning the tutorial back on resumes the same stage.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public bool arrowAnimating;
	public float arrowDestination;
	public bool firstBulletFired;
	
	// Accessories Sub-Menu GUI ****
	
	public bool viewNormal = true;
	public float viewDifferentOffset;
	public float viewHeightJumpOffset;
	public Transform cameraTransform;
	public bool zooming;
	public bool zoomedIn;
	public bool zoomedOut;
		
	public GUITexture clipIndicator;
	/// <summary>
	/// Indicator images for each round count; UpdateClip picks one by the value of ammo, from ammo0
	/// to ammo20.
	/// </summary>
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
	
	// Controls **************************
	
	private int downX;
	private int downY;
	private int upX;
	private int upY;
	private int mouseX;
	private int mouseY;
	private float touch1;
	private float touch2;
	private float touch3;
	
	// Audio *****************************
	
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
	public AudioClip whoosh;
	public bool triggerHeldDown;
	public bool autoFireHold;
	
	// Gun Conditions ********************
	
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	public bool isSwiping;
	public bool isFiring;
	public bool isBusy;
	public bool userSliding;
	public bool triggerSliding;
	public bool chambered;
	public bool unlimitedAmmo;
	public bool regularThumbstick;	
	public bool isSlowMo;
	/// <summary>
	/// Rounds left in the magazine, 0 to 20; chambering on slide return and each burst feed take
	/// one, while Reload and Bump set it back to 20.
	/// </summary>
	public int ammo = 20;
	public int zoomDirection;
	public int zoomPivot;
	/// <summary>
	/// Counts button releases. A press copies it into currentTapReference, and ConstantFireTimer
	/// keeps firing only while the two are equal, so the next release ends a burst.
	/// </summary>
	public int triggerTapReference;
	public int currentTapReference;
	/// <summary>
	/// Index 1 to 8 of the next shell or bullet object to throw out; EjectShell and EjectBullet
	/// both read and advance it, so they share one rotation.
	/// </summary>
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	public bool triggerPulledBack;
	/// <summary>
	/// World x where the current drag first hit the slide; SlideTouch measures the drag from it.
	/// </summary>
	public float slideOffset;
	/// <summary>
	/// Slide x the drag asks for, rest position plus drag distance; Update compares it to the
	/// back-stop and rest thresholds.
	/// </summary>
	public float slideCalc;
	/// <summary>
	/// Rest x of the slide, sampled by cacheReturnPosition.
	/// </summary>
	public float slideReturnPosition;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	
	/// <summary>
	/// 1 in normal time, 0.25 in slow motion. Because Time.deltaTime and WaitForSeconds both scale
	/// with Time.timeScale, lerp rates divide by it and waits multiply by it. For example,
	/// WaitForSeconds(0.016 * 0.25) is 0.004 scaled seconds, which is still 0.016 real seconds, so
	/// camera and zoom motion keep real-time speed.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration;
	
	/// <summary>
	/// Low-pass filtered acceleration per axis, updated each FixedUpdate for shake detection.
	/// </summary>
	public float myAccelerometer1;	
	public float myAccelerometer2;	
	public float myAccelerometer3;
	
	/// <summary>
	/// Time of the last accepted shake, used for a 0.5 s cooldown.
	/// </summary>
	public float lastTime = 0;
	
	public bool silenced;
	public bool knifeActive;
	
	public bool slideOffsetCalc;
	public bool triggerOffsetCalc;
	/// <summary>
	/// Set once the slide reaches the back stop; cleared when it returns, dry-fires or springs
	/// back. The firing paths treat it as the gun being cocked.
	/// </summary>
	public bool hammerSoundHasTriggered;
	
	/// <summary>
	/// While set, a shake or the reload button runs Bump instead of firing or reloading.
	/// </summary>
	public bool needsBump;
	/// <summary>
	/// Set when the finger lifts while the slide is back and cocked; Bump picks its animation from
	/// it.
	/// </summary>
	public bool topLock;
	public float topLockOffset;
	public bool movingToOtherSide;
	
	/// <summary>
	/// Wait between sprite frames in the shell spin coroutines; SlowMo sets it to 0.016 or 0.01.
	/// </summary>
	public float animationFrameTime;
	
	private Vector3 fingerPos;
	public Vector3 originalCameraPosition;
	/// <summary>
	/// Camera x drift from its start position, used to move the tutorial markers along with the
	/// view.
	/// </summary>
	public float tutorialCameraOffset;
	public FG42CameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	
	public float speed = 5.0f;
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;
				   
	// **********
	
	// Ejectable shells
	
	public GameObject shell1;
	public GameObject shell2;
	public GameObject shell3;
	public GameObject shell4;
	public GameObject shell5;
	public GameObject shell6;
	public GameObject shell7;
	public GameObject shell8;
	
	// Ejectable bullets
	
	public GameObject bullet1;
	public GameObject bullet2;
	public GameObject bullet3;
	public GameObject bullet4;
	public GameObject bullet5;
	public GameObject bullet6;
	public GameObject bullet7;
	public GameObject bullet8;
	
	/// <summary>
	/// Pools of sources used in turn: each shot stops and restarts the next source, so a new sound
	/// does not cut off the one still playing from the previous source.
	/// </summary>
	public AudioSource[] soundMaker;
	public AudioSource[] shellSoundMaker;
	private int soundEmitter;
	private int shellSoundEmitter;
	
	/// <summary>
	/// Ends the analytics session on pause after setting a 120000 ms (two-minute) continue window,
	/// and starts a session again on resume.
	/// </summary>
	public void OnApplicationPause(bool paused) {
	
		if (paused) {
			FlurryAndroid.setContinueSessionMillis(120000);
			FlurryAndroid.onEndSession();
		}
		else {
			FlurryAndroid.onStartSession("FLURRY_API_KEY");
		}
	}
	
	public void Start() {
	
		FlurryAndroid.onPageView();
		FlurryAndroid.logEvent("Launched Gun - FG42", false);
		
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.texture = fastMo2DTexture as Texture;
		ammo = 20;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// ClampForever holds the last frame of a finished gun animation; SlideTouch switches to
		// Clamp during a drag, and a release sets this back.
		gunBody.animation.wrapMode = WrapMode.ClampForever;
		// The slide rest x is read 0.2 s later rather than here, so slideReturnPosition stays 0
		// until then.
		StartCoroutine ("cacheReturnPosition");
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;	
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		
		// GetFloat returns 0 for a key that was never saved, which falls to the regular branch;
		// only a stored -1 inverts the thumbstick.
		float controlDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		
		if (controlDirection == -1) {
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.texture = invertedControlTexture;
			regularThumbstick = false;
		}
		else {
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.texture = regularControlTexture;
			regularThumbstick = true;
		}
		
		// Time.timeScale is global, so it is set to 1 here to match slowMoFactor and the fast-mode
		// image chosen above.
		Time.timeScale = 1;
		slowMoFactor = 1; 
		
	}
	
	public IEnumerator cacheReturnPosition() {
	
		yield return new WaitForSeconds(0.2f);
		slideReturnPosition = slide.transform.position.x;
	
	}
	
	// **********
	
	public void FixedUpdate() {
	
		// Exponential low-pass with weight 0.1: each step moves the filtered value a tenth of the
		// way to the raw reading, e.g. filtered 0 and raw 1 give 0.1, then 0.19.
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * (1-0.1f);
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * (1-0.1f);
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * (1-0.1f);
		
		// Raw minus filtered keeps only sudden changes; a device at rest gives deltas near 0.
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		
		float shakeDetection = Mathf.Sqrt(deltaX*deltaX + deltaY*deltaY + deltaZ*deltaZ);
		
		// A jolt whose change vector is at least 2.2 g long counts as a shake, at most once per
		// 0.5 s. It fires when the gun is free, or runs a pending Bump.
		if (shakeDetection >= 2.2f && Time.time > lastTime + 0.5f) {
			if (!needsBump && !isFiring && !isBusy)
				FireFromButton();
			if (needsBump) {
				needsBump = false;
				StartCoroutine ("Bump");
			}
			lastTime = Time.time;
		}
	
	}
	
	// **********
	
	public void Update() {
		
		// State Checks ***********************************
				
		if (!zoomedIn) {
			if (!zoomedOut) {
				if (!knifeActive) {
					if (mainCamera.transform.position != originalCameraPosition+new Vector3(0,0,viewDifferentOffset) && !silenced && !knifeActive)
						cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition+new Vector3(0, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime*25/slowMoFactor);
				} else {
					float step = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z+viewDifferentOffset, Time.deltaTime*25/slowMoFactor);
					Vector3 step2 = cameraTransform.position;
					step2.z = step;
					cameraTransform.position = step2;
					
					// Markers move by 1.22 times the camera drift, subtracted on the normal side
					// and added on the far side where the camera faces the other way; e.g. a drift
					// of 0.1 puts the trigger marker at 0.3045 - 0.122 = 0.1825.
					tutorialCameraOffset = cameraTransform.position.x-originalCameraPosition.x;
					
					if (isTutorialOn) {
						if (viewNormal) {
							float newX = 0.3045f-tutorialCameraOffset*1.22f;
							Vector3 newVector = TutorialTrigger.transform.position;
							newVector.x = newX;
							TutorialTrigger.transform.position = newVector;
							
							float newX2 = 0.3931f-tutorialCameraOffset*1.22f;
							Vector3 newVector2 = TutorialSlide.transform.position;
							newVector2.x = newX2;
							TutorialSlide.transform.position = newVector2;
							
							arrowDestination = 0.16f-tutorialCameraOffset*1.22f;
							
						} else {
							float newX = 0.4952f+tutorialCameraOffset*1.22f;
							Vector3 newVector = TutorialTrigger.transform.position;
							newVector.x = newX;
							TutorialTrigger.transform.position = newVector;
							
							float newX2 = 0.4987f+tutorialCameraOffset*1.22f;
							Vector3 newVector2 = TutorialSlide.transform.position;
							newVector2.x = newX2;
							TutorialSlide.transform.position = newVector2;
							
							arrowDestination = 0.746f+tutorialCameraOffset*1.22f;
							
						}						
					}
				}				
			}  else {
				if (mainCamera.transform.position != originalCameraPosition+new Vector3(0.23f,0,viewDifferentOffset))
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition+new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime*25/slowMoFactor);
			}
		} else {
			if (mainCamera.transform.position.z != originalCameraPosition.z+viewDifferentOffset) {
				float step = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z+viewDifferentOffset, Time.deltaTime*25/slowMoFactor);
				Vector3 step2 = cameraTransform.position;
				step2.z = step;
				cameraTransform.position = step2;
			}
		}
		
		// Escape stores the target scene name under LoadLevel and loads the Loading scene; time
		// scale is reset first because it is global and persists across the scene change.
		if (Input.GetKeyUp(KeyCode.Escape) && firstTouch) {
			
			// Return to gun selection
			Time.timeScale = 1;
			PlayerPrefs.SetString ("LoadLevel","GunSelection3");
			gameObject.audio.PlayOneShot(menuSound1);
        	Application.LoadLevel("Loading");

		}
		
		if (Input.GetKeyUp(KeyCode.Menu) && firstTouch) {
			
			// Show settings menu
			gameObject.audio.PlayOneShot(menuSound1);
			StartCoroutine("ToggleSettings");

		}
		
		// During a drag, passing -0.223 cocks the gun once. The slide snaps to the -0.224 back
		// stop, the pull sound plays, and the tutorial moves to step 2, or to step 3 when the
		// magazine is empty.
		if (userSliding == true) {
			
			// Bolt play hammer cock
			
			if (slideCalc < -0.223f && hammerSoundHasTriggered == false) {
				
					Vector3 newVector = slide.transform.position;
					newVector.x = -0.224f;
					slide.transform.position = newVector;
					gameObject.audio.PlayOneShot (pullBack);
					hammerSoundHasTriggered = true;	
					if (ammo > 0)
						TutorialStep(2);
					else
						TutorialStep(3);
					// Pulling the slide on a chambered gun throws out the unfired round, unless a
					// shot is in progress.
					if (chambered == true && !isFiring) {
						StartCoroutine("EjectBullet");
					}
			}
			
			// Bolt play let go
			
				if (slideCalc > slideReturnPosition - 0.01f && hammerSoundHasTriggered == true) {
				// Coming back within 0.01 of rest uncocks the gun and snaps the slide home.
				hammerSoundHasTriggered = false;

					float newX = slideReturnPosition;
					Vector3 newVector = slide.transform.position;
					newVector.x = newX;
					slide.transform.position = newVector;
				
				
				// Chambering draws one round from the magazine, e.g. ammo 5 becomes a chambered
				// round with 4 left; with 0 left the chamber stays empty.
				if (ammo > 0) {
					chambered = true;
					ammo--;
					UpdateClip();
				}
				else
					chambered = false;
				
				gameObject.audio.PlayOneShot (letGo);
				
				if (ammo > 0) {
					TutorialStep(1);
				} else {
					TutorialStep(3);
				}

			}
			
		}
		
		// Placeholder for iPhone touch event

		if (Input.GetMouseButtonDown(0) && firstTouch) {
			
			// Press position in screen pixels; fingerPos feeds each HitTest below.
			downX = (int)Input.mousePosition.x;
            downY = (int)Input.mousePosition.y;

			fingerPos = Input.mousePosition;
	
			// Each Check tests the same press in order. A coroutine started here runs up to its
			// first yield at once, so ToggleSettings changes isSettingsMenu and isBusy before the
			// later checks run; e.g. opening settings sets isBusy, so CheckFireButton on the same
			// press cannot fire.
			if (!isSettingsMenu) {
				
				CheckTutorial();
				CheckZoom ();
				CheckSettings ();
				CheckFireButton ();
				CheckReloadButton();
				CheckColliders ();
				CheckOtherSide();
				
			} else {
				
				if (isAccessoriesMenu) {
					CheckKnife();
					CheckSettings();
					CheckCloseSettings();
					CheckBackToGunSelection();
				} else {
					// In the settings panel, CheckCloseSettings closes it on a tap outside;
					// CheckSettings after it then sees isBusy still set by that close and does not
					// reopen the panel.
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

		// A release bumps triggerTapReference, which ends any burst, and opens the 0.11 s
		// AutoFireHold window.
		if (Input.GetMouseButtonUp(0)) {
			// The very first release only arms input by setting firstTouch.
			if (firstTouch) {
				
				triggerTapReference++;
				triggerHeldDown = false;
				StartCoroutine("AutoFireHold");
			
				upX = (int)Input.mousePosition.x;
            	upY = (int)Input.mousePosition.y;
				
				GUIFireButton.texture = fireButtonInactiveGUI;
				
				if (!isSettingsMenu) {
						if (userSliding == true) {

							// Releasing while cocked leaves the slide locked back. Releasing
							// earlier springs it to rest with a sound scaled by how far it
							// travelled: slideCalc -0.04 gives 0.04 / 0.08 = 0.5, and anything
							// past -0.08 plays at full volume.
							if (hammerSoundHasTriggered)
								topLock = true;
							else {
								float volume = -slideCalc;
								volume = Mathf.Clamp(volume,0,0.08f);
								volume /= 0.08f;
								userSliding = false;
								gameObject.audio.PlayOneShot(letGo, volume);
								topLock = false;
								topLockOffset = 0;
								hammerSoundHasTriggered = false;
										
								// Cleared so the next drag captures a new start point in
								// SlideTouch.
								slideOffsetCalc = false;
								float newX = slideReturnPosition;
								Vector3 newVector = slide.transform.position;
								newVector.x = newX;
								slide.transform.position = newVector;
							}
						}
							
						triggerOffsetCalc = false;
						triggerPulledBack = false;	
						gunBody.animation.wrapMode = WrapMode.ClampForever;		
					} 	
				} else
					firstTouch = true;
				}
			
		// While held, the slide follows the finger unless a menu or a timed action is running.
		if (Input.GetMouseButton(0) && firstTouch) {
			
				mouseX = (int)Input.mousePosition.x;
            	mouseY = (int)Input.mousePosition.y;
			
				if (!isSettingsMenu && !isBusy)
					SlideTouch();
			
		}
		
	}
	
	// ***********
	
	public void CheckZoom() {
	
		if (GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming) {
			
			StartCoroutine("Zoom");
			cameraControlScript.SetNavigate (false);
			
		}
	
	}
	
	/// <summary>
	/// Same exit path as the Escape key.
	/// </summary>
	public void CheckBackToGunSelection() {
		
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos)) {
			Time.timeScale = 1;
			PlayerPrefs.SetString ("LoadLevel","GunSelection3");
			gameObject.audio.PlayOneShot(menuSound1);
        	Application.LoadLevel("Loading");
			
		}
		
	}
	
	/// <summary>
	/// Toggles the field of view between about 18 and about 9 in one-degree steps. Zooming out sets
	/// 9, 10 ... 17, then 18.25; zooming in sets 18.2, 17.2 ... 10.2, then 9.175. Steps are 0.016 s
	/// apart in real time, and zooming blocks a second start meanwhile.
	/// </summary>
	public IEnumerator Zoom() {
				
		if (zoomedIn) {
			zooming = true;
			zoomedIn = false;
			cameraControlScript.zoomedIn = false;
			
			if (!silenced && !knifeActive)
				cameraControlScript.moveTouchPad.StartCoroutine ("HideGUI");
			else
				cameraControlScript.moveTouchPad.StartCoroutine ("FlashGUI");
				
			GUIZoomButton.texture = zoomButtonInactiveGUI;
			for (var i = 9; i < 18; i++) {
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds(0.016f*slowMoFactor);
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		} else {
			// Zooming in turns the tutorial off, and ToggleTutorialObjects zooms out when the
			// tutorial is turned on, so the two exclude each other.
			if (isTutorialOn) {
				ToggleTutorialObjects();
			}
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine ("FlashGUI");
			GUIZoomButton.texture = zoomButtonActiveGUI;
			for (var i = 18.2f; i > 10; i--) {
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds(0.016f*slowMoFactor);
			}
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}
	
	}
	
	public void CheckSlowMo() {
		if (slowMoGUI.guiTexture.HitTest(fingerPos)) {
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Switches between normal and quarter speed. Slow mode sets Time.timeScale and slowMoFactor to
	/// 0.25, audio pitch to 0.75, camera speed to 2 and the shell frame wait to 0.01; normal mode
	/// restores 1, 1, 1 and 0.016.
	/// </summary>
	public void SlowMo() {
		if (isSlowMo) {
			gameObject.audio.PlayOneShot(menuSound1);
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
			gameObject.audio.PlayOneShot(menuSound2);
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
	
	public void CheckLimitedAmmo() {
		if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos)) {
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Turning unlimited ammo on refills to 20 at once; turning it off keeps the current count.
	/// </summary>
	public void LimitAmmo() {
		if (unlimitedAmmo) {
			gameObject.audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.texture = limitedAmmoTexture;
		} else {
			gameObject.audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
			ammo = 20;
			UpdateClip();
		}
	}
	
	public void CheckThumbstick() {
		if (thumbstickControlGUI.guiTexture.HitTest(fingerPos)) {
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Stores the choice under thumbstickDirection, so Start restores it next time.
	/// </summary>
	public void SetThumbstick() {
		if (regularThumbstick) {
			gameObject.audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1);
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.texture = invertedControlTexture;
		} else {
			gameObject.audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1);
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.texture = regularControlTexture;
		}
	}
	
	public void CheckAccessories() {
		
		if (GUIControlAccessoriesTab.guiTexture.HitTest(fingerPos)) {
			ChooseAccessories();
			cameraControlScript.SetNavigate(false);
		}
		
	}
	
	/// <summary>
	/// Swaps the settings panel for the accessories panel; isAccessoriesMenu changes which checks
	/// Update runs on a press.
	/// </summary>
	public void ChooseAccessories() {
		
		isAccessoriesMenu = true;
		
		gameObject.audio.PlayOneShot (menuSound2);
			settingsMenuGUI.enabled = false;
			slowMoGUI.enabled = false;
			unlimitedAmmoGUI.enabled = false;
			thumbstickControlGUI.enabled = false;
			accessoriesMenuGUI.enabled = true;
			knifeGUI.enabled = true;
		}
		
	public void CheckKnife() {
		
		if (knifeGUI.guiTexture.HitTest(fingerPos)) {
			ToggleKnife();
		}
		
	}
	
	/// <summary>
	/// The knife is shown by shifting its texture offset by -0.03125 in v and hidden by resetting
	/// the offset. Detaching it in the normal view also starts ReturnCamera to bring the camera
	/// back.
	/// </summary>
	public void ToggleKnife() {
		if (knifeActive) {
			knifeActive = false;
			cameraControlScript.knifeActive = false;
			gameObject.audio.PlayOneShot(menuSound1);
			knifeGUI.texture = knifeDetachedGUI;
			knife.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,0));
			if (!zoomedIn && !zoomedOut) {
				cameraControlScript.moveTouchPad.StartCoroutine("HideGUI");
				StartCoroutine("ReturnCamera");
			}
		} else {
			knifeActive = true;
			cameraControlScript.knifeActive = true;
			gameObject.audio.PlayOneShot(menuSound2);
			knifeGUI.texture = knifeAttachedGUI;
			knife.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-0.03125f));
			if (!zoomedIn && !zoomedOut)
				cameraControlScript.moveTouchPad.StartCoroutine("FlashGUI");
		}
	}
	
	/// <summary>
	/// Runs 31 easing steps about 0.016 s apart toward the normal camera position; unlike Update,
	/// the rate here is not divided by slowMoFactor.
	/// </summary>
	public IEnumerator ReturnCamera() {
		for(var i = 1.0; i < 32; i++) {
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition+new Vector3(0, 0, viewDifferentOffset), Time.deltaTime*25);
			yield return new WaitForSeconds(0.016f*slowMoFactor);
		}
	}
	
	public void CheckOtherSide() {
		if (otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide) {
			StartCoroutine("ToggleOtherSide");
		}
	}
	
	/// <summary>
	/// The offset 1.72 and height 0.175 first let Update ease the camera toward a midpoint for 0.25
	/// s real time. Then the parts are swapped for their far-side versions, the camera yaw is set
	/// to 180 or 0, and the final offset of 3.4 or 0 is applied. movingToOtherSide blocks a second
	/// toggle and slide drags meanwhile.
	/// </summary>
	public IEnumerator ToggleOtherSide() {
		movingToOtherSide = true;
		if (viewNormal) {
			//Left
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			
			yield return new WaitForSeconds(0.25f*slowMoFactor);
			
			gunFront.renderer.enabled = false;
			gunBack.renderer.enabled = true;
			clipFull.renderer.enabled = false;
			magazineOtherSide.renderer.enabled = true;
			slide.renderer.enabled = false;
			selectorSwitchOtherSide.renderer.enabled = true;
			triggerOtherSide.renderer.enabled = true;
			barrelOtherSide.renderer.enabled = true;
			stockOtherSide.renderer.enabled = true;
			// Reruns the current step so its markers take the positions for this side.
			if (isTutorialOn) {
				TutorialStep(tutorialStep);
			}
			var z = 180;
			Vector3 newOrientation = mainCamera.transform.localEulerAngles;
			newOrientation.y = z;
			mainCamera.transform.localEulerAngles = newOrientation;
			viewDifferentOffset = 3.4f;
			viewHeightJumpOffset = 0;
		} else {
			//Right
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			
			yield return new WaitForSeconds(0.25f*slowMoFactor);
			
			gunFront.renderer.enabled = true;
			gunBack.renderer.enabled = false;
			slide.renderer.enabled = true;
			selectorSwitchOtherSide.renderer.enabled = false;
			triggerOtherSide.renderer.enabled = false;
			barrelOtherSide.renderer.enabled = false;
			stockOtherSide.renderer.enabled = false;
			clipFull.renderer.enabled = true;
			magazineOtherSide.renderer.enabled = false;
			if (isTutorialOn) {
				TutorialStep(tutorialStep);
			}
			var z = 0;
			Vector3 newOrientation = mainCamera.transform.localEulerAngles;
			newOrientation.y = z;
			mainCamera.transform.localEulerAngles = newOrientation;
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
		}
		movingToOtherSide = false;
		
	}
	
	/// <summary>
	/// Outside the accessories panel, the settings button opens settings. Inside it, the settings
	/// tab sets backToSettings, so ToggleSettings returns to the settings panel instead of closing.
	/// </summary>
	public void CheckSettings() {
		
		if (!isAccessoriesMenu) {
			if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy) {
				StartCoroutine("ToggleSettings");
			}
		} else {
			if (GUIControlSettingsTab.guiTexture.HitTest(fingerPos)) {
				backToSettings = true;
				StartCoroutine("ToggleSettings");
			}
		}
		
	}
	
	/// <summary>
	/// isBusy stays set until the next frame, so later input on the same press cannot start another
	/// toggle or a shot. When open in accessories, it closes everything unless backToSettings,
	/// which returns to settings and clears the flag. When open otherwise, it closes. When closed,
	/// it opens settings and turns an active tutorial off.
	/// </summary>
	public IEnumerator ToggleSettings() {
		
		isBusy = true;
		
		if (isSettingsMenu) {
			
			if (isAccessoriesMenu && backToSettings == false) {
				gameObject.audio.PlayOneShot (menuSound1);
				isSettingsMenu = false;
				isAccessoriesMenu = false;
				accessoriesMenuGUI.enabled = false;
				knifeGUI.enabled = false;
				isSettingsMenu = false;
				GUISettingsButton.texture = settingsButtonInactiveGUI;
				settingsMenuGUI.enabled = false;
				slowMoGUI.enabled = false;
				unlimitedAmmoGUI.enabled = false;
				thumbstickControlGUI.enabled = false;
				otherSideGUI.enabled = true;
				topMenuGUI.enabled = false;
			} else if (isAccessoriesMenu && backToSettings == true) {
				gameObject.audio.PlayOneShot (menuSound2);
				isSettingsMenu = true;
				isAccessoriesMenu = false;
				knifeGUI.enabled = false;
				GUISettingsButton.texture = settingsButtonActiveGUI;
				settingsMenuGUI.enabled = true;
				accessoriesMenuGUI.enabled = false;
				slowMoGUI.enabled = true;
				unlimitedAmmoGUI.enabled = true;
				thumbstickControlGUI.enabled = true;
				otherSideGUI.enabled = false;
				topMenuGUI.enabled = true;
				backToSettings = false;
				if (isTutorialOn) {
					ToggleTutorialObjects();
				}
			} else {
				gameObject.audio.PlayOneShot (menuSound1);
				isSettingsMenu = false;
				GUISettingsButton.texture = settingsButtonInactiveGUI;
				settingsMenuGUI.enabled = false;
				slowMoGUI.enabled = false;
				unlimitedAmmoGUI.enabled = false;
				thumbstickControlGUI.enabled = false;
				otherSideGUI.enabled = true;
				topMenuGUI.enabled = false;
			} 
		} else {
			gameObject.audio.PlayOneShot (menuSound2);
			isSettingsMenu = true;
			isAccessoriesMenu = false;
			knifeGUI.enabled = false;
			GUISettingsButton.texture = settingsButtonActiveGUI;
			settingsMenuGUI.enabled = true;
			accessoriesMenuGUI.enabled = false;
			slowMoGUI.enabled = true;
			unlimitedAmmoGUI.enabled = true;
			thumbstickControlGUI.enabled = true;
			otherSideGUI.enabled = false;
			topMenuGUI.enabled = true;
			if (isTutorialOn) {
				ToggleTutorialObjects();
			}
		}
		
		yield return null;
		isBusy = false;
	}
	
	/// <summary>
	/// A tap anywhere outside the settings panel closes the menu, except on the gun-selection
	/// button, which leaves the scene itself.
	/// </summary>
	public void CheckCloseSettings() {
		
		if (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos))  {
			StartCoroutine("ToggleSettings");
		}
		
	}
	
	public void CheckTutorial() {
		if (GUITutorialButton.guiTexture.HitTest(fingerPos)) {
			ToggleTutorialObjects();
		}
	}
	
	/// <summary>
	/// Turning the tutorial on first leaves slow motion and zooms out, then shows the saved step.
	/// Turning it off hides the text and arrow at once but fades whichever markers are showing.
	/// </summary>
	public void ToggleTutorialObjects() {
		if (isTutorialOn == false) {
			if (isSlowMo)
				SlowMo();
			isTutorialOn = true;
			tutorialText.enabled = true;
			GUITutorialButton.texture = tutorialButtonActiveGUI;
			if (zoomedIn)
				StartCoroutine("Zoom");
			TutorialStep(tutorialStep);
		} else {
			isTutorialOn = false;
			tutorialText.enabled = false;
			TutorialArrow.enabled = false;
			GUITutorialButton.texture = tutorialButtonInactiveGUI;
			if (TutorialTrigger.enabled) {
				StartCoroutine("FadeOut", TutorialTrigger);	
			}
			if (TutorialSlide.enabled) {
				StartCoroutine("FadeOut", TutorialSlide);
			}
		}
	}
	
	/// <summary>
	/// Every 0.016 s the arrow moves a fraction deltaTime*4/slowMoFactor of the way to
	/// arrowDestination, about 0.067 at 60 fps. The loop stops when the step changes or the
	/// tutorial closes; arrowAnimating keeps TutorialStep from starting a second copy.
	/// </summary>
	public IEnumerator AnimateArrow() {
		TutorialArrow.enabled = true;
		Transform arrowTransform = TutorialArrow.transform;
		arrowAnimating = true;
		while (tutorialStep == 1 && isTutorialOn) {
			float newX = UnityEngine.Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime*4/slowMoFactor);
			Vector3 arrowVector = arrowTransform.position;
			arrowVector.x = newX;
			arrowTransform.position = arrowVector;
			yield return new WaitForSeconds(0.016f);
		}
		arrowAnimating = false;
	}
	
	
	// **********
	
	public void CheckFireButton() {
	
		// A press within 0.11 s of the last release (autoFireHold) keeps the old
		// currentTapReference, which no longer matches, so a quick tap fires once without starting
		// a burst.
		if (GUIFireButton.guiTexture.HitTest(fingerPos)) {
			if (!autoFireHold)
				currentTapReference = triggerTapReference;
			triggerHeldDown = true;
			if (!isBusy && !isFiring)
				FireFromButton();
		}
	
	}
	
	public IEnumerator AutoFireHold() {
		
		autoFireHold = true;
		yield return new WaitForSeconds(0.11f);
		autoFireHold = false;
	
	}
	
	/// <summary>
	/// When uncocked, a press gives a click, or a bayonet thrust with the knife on. When cocked,
	/// PrepFireGun chooses between a shot and a dry fire. triggerHold then marks the gun as firing.
	/// </summary>
	public void FireFromButton() {
		
		if (isBusy == false) {
		 	if (!hammerSoundHasTriggered) {
				if (!knifeActive)
					gameObject.audio.PlayOneShot (emptyClick);
				else
					StartCoroutine("FireBayonet");
			}
			else
				PrepFireGun();
			if (unlimitedAmmo && needsBump)
				chambered = false;
			StartCoroutine("triggerHold");
			GUIFireButton.texture = fireButtonActiveGUI;
		}
	
	}			

	
	/// <summary>
	/// Every 0.07 s, about 14 shots a second, the burst continues only if no release has happened
	/// since the press.
	/// </summary>
	public IEnumerator ConstantFireTimer() {
		
		yield return new WaitForSeconds(0.07f);
		if (triggerTapReference == currentTapReference) 
			CheckAutoFire();	
	}
	
	/// <summary>
	/// Each tick fires the chambered round and feeds the next one from ammo. A tick that finds ammo
	/// at 0 fires the last round and empties the chamber. The tick after that dry-fires and
	/// uncocks, and starts no timer, so the burst ends.
	/// </summary>
	public void CheckAutoFire() {
		
		if (triggerHeldDown) {
			if (chambered) {
				FireGun();
				StartCoroutine("ConstantFireTimer");
				if (ammo == 0)
					chambered = false;
				if (ammo > 0) {
					ammo--;
					UpdateClip();
				}
				if (unlimitedAmmo && needsBump)
					chambered = false;
			} else {
				gunBody.animation.Play("FireEmpty");
				gameObject.audio.PlayOneShot (letGo);
				slideCalc = 0;
				hammerSoundHasTriggered = false;
			}
		}
	}
	
	/// <summary>
	/// A pending bump takes the tap instead of a reload.
	/// </summary>
	public void CheckReloadButton() {
		if (GUIControlReload.guiTexture.HitTest(fingerPos)) {
			if (!needsBump) {
				cameraControlScript.SetNavigate (false);
				StartCoroutine("Reload");
			} else {
				needsBump = false;
				StartCoroutine("Bump");
			}
		}
	}
	
	/// <summary>
	/// Runs only when idle. ammo is 0 and isBusy is set for the 1.1 s animation, so slide and fire
	/// input wait. Texture offsets show the parts mid-reload, then reset before the magazine is
	/// refilled to 20. The tutorial step then follows whether the gun is still cocked.
	/// </summary>
	public IEnumerator Reload() {
		if(isBusy == false && isFiring == false) {
			ammo = 0;
			isBusy = true;
			gunBody.animation.Rewind("Reload");
			gunBody.animation.Play("Reload");
			gameObject.audio.PlayOneShot (reload1);
			gunBack.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f, 0f));
			selectorSwitchOtherSide.renderer.material.SetTextureOffset("_MainTex", new Vector2(-0.03125f, 0f));
			triggerOtherSide.renderer.material.SetTextureOffset("_MainTex", new Vector2(-0.03125f, 0f));
			yield return new WaitForSeconds(0.45f);
			clipFull.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0f));
			yield return new WaitForSeconds(0.65f);
			gameObject.audio.PlayOneShot (reload2);
			gunBack.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0f));
			selectorSwitchOtherSide.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0f));
			triggerOtherSide.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0f));
			clipFull.active = true;
			isBusy = false;
			ammo = 20;
			UpdateClip();
			if (!hammerSoundHasTriggered) {
				TutorialStep(1);
			} else {
				TutorialStep(2);
			}
		}
	}
	
	/// <summary>
	/// Refills to 20 at once and plays the bump animation for a locked-back or a normal slide,
	/// chosen by topLock.
	/// </summary>
	public IEnumerator Bump() {
		ammo = 20;
		UpdateClip();
		gameObject.audio.PlayOneShot (reload3);
		if (!topLock) {
			gunBody.animation.Rewind("Bump");
			gunBody.animation.Play("Bump");
		} else {
			gunBody.animation.Rewind("BumpToplock");
			gunBody.animation.Play("BumpToplock");
		}
		yield return new WaitForSeconds(0.3f);
	}
	
	// ** Added for Setting Touch Areas for iPhone *****
	
	public void CheckColliders() {
		
		// A press on the collider named TriggerControl, within 5 units of the camera, acts like
		// the fire button without the bayonet path, and only while no shot is in progress.
		if (!isFiring) {
			
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast(ray,  out hit, 5)) {
				
				if (hit.collider.name == "TriggerControl") {
				// Pull the trigger
				triggerHeldDown = true;
				cameraControlScript.SetNavigate(false);
				if (!autoFireHold)
					currentTapReference = triggerTapReference;
				if (isBusy == false) {
					if (!hammerSoundHasTriggered) 
						gameObject.audio.PlayOneShot (emptyClick);
					else
						PrepFireGun();
					if (unlimitedAmmo && needsBump)
						chambered = false;
					StartCoroutine("triggerHold");
				}
			}
			}
		}
	}
	
	/// <summary>
	/// Called when the trigger is pulled on a cocked gun. With ammo at 0 it dry-fires and uncocks.
	/// Otherwise it marks the chamber loaded, fires, starts the burst timer and takes one round
	/// from ammo.
	/// </summary>
	public void PrepFireGun() {
			if (ammo == 0) {
				chambered = false;
				gunBody.animation.Play("FireEmpty");
				gameObject.audio.PlayOneShot (letGo);
				slideCalc = 0;
				hammerSoundHasTriggered = false;
			}
			if (ammo > 0 && hammerSoundHasTriggered) {
				chambered = true;
				FireGun();
				StartCoroutine("ConstantFireTimer");
				if (ammo == 0)
					chambered = false;
				if (ammo > 0) {
					ammo--;
					UpdateClip();
				}
			}
	}
	
	/// <summary>
	/// Plays the fire animation from its start, throws out a shell and shows the flash; with ammo
	/// at 0 the tutorial moves to the empty step.
	/// </summary>
	public void FireGun() {
		if (isTutorialOn && !firstBulletFired) {
			firstBulletFired = false;
			StartCoroutine("FadeOut", TutorialTrigger);
		}
		if (ammo == 0)
			TutorialStep(3);
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		StartCoroutine("EjectShell");
		Flash();
	}
	
	/// <summary>
	/// Holds isBusy for 1 s while the thrust plays, with the whoosh at the midpoint.
	/// </summary>
	public IEnumerator FireBayonet() {
		isBusy = true;
		gunBody.animation.Rewind("FireBayonet");
		gunBody.animation.Play("FireBayonet");
		yield return new WaitForSeconds(0.5f);
		gameObject.audio.PlayOneShot(whoosh);
		yield return new WaitForSeconds(0.5f);
		isBusy = false;
	}
	
	/// <summary>
	/// After 0.07 s, activates the next shell in the eight-object rotation and plays its throw and
	/// spin. The index wraps as (n % 8) + 1, e.g. 8 becomes 1 and 3 becomes 4.
	/// </summary>
	public IEnumerator EjectShell() {

		yield return new WaitForSeconds(0.07f);
		GameObject ejectedShell = null;
		switch (ejectShellReference) {
			case 1:
				ejectedShell = shell1;
				break;
			case 2:
				ejectedShell = shell2;
				break;
			case 3:
				ejectedShell = shell3;
				break;
			case 4:
				ejectedShell = shell4;
				break;
			case 5:
				ejectedShell = shell5;
				break;
			case 6:
				ejectedShell = shell6;
				break;
			case 7:
				ejectedShell = shell7;
				break;
			case 8:
				ejectedShell = shell8;
				break;
			default:
				break;
		}	
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		StartCoroutine("ShellSpin", ejectedShell);
		
		// ejectShellReference/10 is integer division, which is 0 for 1 to 8, so this wait is 0.6
		// s.
		float waitTime = 0.6f+ejectShellReference/10;
		
		ejectShellReference = ejectShellReference%8;
		ejectShellReference++;
		
		yield return new WaitForSeconds(waitTime);
		
		// The landing sound plays from the next source in shellSoundMaker, wrapping to 0.
		shellSoundMaker[shellSoundEmitter].Stop();
		shellSoundMaker[shellSoundEmitter].Play();
		shellSoundEmitter++;
		if (shellSoundEmitter == shellSoundMaker.Length)
			shellSoundEmitter = 0;
	}
	
	/// <summary>
	/// Steps the shell's sprite sheet through 7 columns (u = 0.125 to 0.875) in each of 5 rows (v
	/// from 0.0625 down by 1/64 per row): 35 frames, animationFrameTime apart.
	/// </summary>
	public IEnumerator ShellSpin(GameObject shell) {
		
		yield return new WaitForSeconds(0.02f);
		int j;
			for (j = 0; j < 5; j++) {
				int i = 1;
				while (i < 8) {
					shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125F*i, -j*0.015625f + 0.0625f));
					yield return new WaitForSeconds(animationFrameTime);
					i++;
		}
			}
	}
	
	/// <summary>
	/// Same 35-frame walk as ShellSpin, but its rows start at v = 0 instead of 0.0625.
	/// </summary>
	public IEnumerator BulletSpin(GameObject shell) {
		
		yield return new WaitForSeconds(0.02f);
		int j;
			for (j = 0; j < 5; j++) {
				int i = 1;
				while (i < 8) {
					shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125F*i, -j*0.015625f));
					yield return new WaitForSeconds(animationFrameTime);
					i++;
		}
			}
	}
	
	/// <summary>
	/// 15 columns of width 1/16, each shown in 4 rows spaced 1/32 apart: 60 frames.
	/// </summary>
	public IEnumerator ShellSpinSlow(GameObject shell) {
		
		yield return new WaitForSeconds(0.02f);
			int i = 1;
				while (i < 16) {
					shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625F*i, 0f));
					yield return new WaitForSeconds(animationFrameTime);
					
					shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625F*i, -0.03125f));
					yield return new WaitForSeconds(animationFrameTime);
					
					shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625F*i, -0.0625f));
					yield return new WaitForSeconds(animationFrameTime);
					
					shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625F*i, -0.09375f));
					yield return new WaitForSeconds(animationFrameTime);
					
					i++;
		}
			
	}
	
	/// <summary>
	/// 31 column steps of 1/16, each shown in two rows 1/16 apart: 62 frames.
	/// </summary>
	public IEnumerator ShellSpinFast(GameObject shell) {
		
		yield return new WaitForSeconds(0.02f);
			int i = 1;
				while (i < 32) {
					shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625F*i, 0f));
					yield return new WaitForSeconds(animationFrameTime);
					
					shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625F*i, -0.0625f));
					yield return new WaitForSeconds(animationFrameTime);
					
					i++;
		}
			
	}
	
	// **********
	
	public void UpdateClip() {
			// Shows the indicator image for counts 0 to 20 and changes nothing for other values.
			// At 0 and 1 it also shifts the magazine model's texture. With unlimited ammo, a count
			// of 1 is reset to 20, while the indicator keeps the 1 image until the next update.
			switch (ammo) {
				case 0:
					clipIndicator.texture = ammo0;
					clipFull.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -0.125f));
					break;
				case 1:
					clipIndicator.texture = ammo1;
					if (unlimitedAmmo)
						ammo = 20;
					clipFull.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -0.0625f));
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
				case 8:
					clipIndicator.texture = ammo8;
					break;
				case 9:
					clipIndicator.texture = ammo9;
					break;
				case 10:
					clipIndicator.texture = ammo10;
					break;
				case 11:
					clipIndicator.texture = ammo11;
					break;
				case 12:
					clipIndicator.texture = ammo12;
					break;
				case 13:
					clipIndicator.texture = ammo13;
					break;
				case 14:
					clipIndicator.texture = ammo14;
					break;
				case 15:
					clipIndicator.texture = ammo15;
					break;
				case 16:
					clipIndicator.texture = ammo16;
					break;
				case 17:
					clipIndicator.texture = ammo17;
					break;
				case 18:
					clipIndicator.texture = ammo18;
					break;
				case 19:
					clipIndicator.texture = ammo19;
					break;
				case 20:
					clipIndicator.texture = ammo20;
					break;
				default:
					break;
			}
	}
	
	/// <summary>
	/// An unsilenced shot turns on the muzzle flash, restarts its animation at frame 0 and plays
	/// the next source in soundMaker, wrapping to 0. A silenced shot plays silencedGunShot instead.
	/// </summary>
	public void Flash() {
		if (!silenced) {
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			soundMaker[soundEmitter].Stop();
			soundMaker[soundEmitter].Play();
			soundEmitter++;
			if (soundEmitter == soundMaker.Length)
				soundEmitter = 0;
		} else {
			gameObject.audio.PlayOneShot(silencedGunShot);
		}
	}
	
	/// <summary>
	/// Throws out an unfired round as EjectShell throws a casing, with no delay before the throw.
	/// It advances the same index, so the rotation stays shared, and plays shellFull after the 0.6
	/// s wait.
	/// </summary>
	public IEnumerator EjectBullet() {

		GameObject ejectedShell = null;
		switch (ejectShellReference) {
			case 1:
				ejectedShell = bullet1;
				break;
			case 2:
				ejectedShell = bullet2;
				break;
			case 3:
				ejectedShell = bullet3;
				break;
			case 4:
				ejectedShell = bullet4;
				break;
			case 5:
				ejectedShell = bullet5;
				break;
			case 6:
				ejectedShell = bullet6;
				break;
			case 7:
				ejectedShell = bullet7;
				break;
			case 8:
				ejectedShell = bullet8;
				break;
			default:
				break;
		}	
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		StartCoroutine("BulletSpin", ejectedShell);
		
		float waitTime = 0.6f+ejectShellReference/10;
		
		ejectShellReference = ejectShellReference%8;
		ejectShellReference++;
		
		yield return new WaitForSeconds(waitTime);
		gameObject.audio.PlayOneShot(shellFull);

	}
		
	/// <summary>
	/// isFiring is true for 0.2 s after each trigger pull. That blocks shake fire, the fire button,
	/// reloads, chambered-round ejection and trigger-collider presses.
	/// </summary>
	public IEnumerator triggerHold() {
		
		isFiring = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
	}
	
	// **********
	
	public void CheckSlide() {
	}
	
	public void ToggleFilteredTexture() {
	}
	// **********
	
	public void SlideTouch() {

		// Casts a 5-unit ray from the touch against the collider named SlideControl. The first hit
		// of a drag stores its x; later hits move the slide by the distance from it. For example,
		// rest 0.1, start 0.3 and current 0.15 give 0.1 + 0.15 - 0.3 = -0.05. The slide follows
		// only inside the open range from -0.224 to rest; Update handles the stops.
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = new RaycastHit();
		if (Physics.Raycast(ray, out hit, 5)) {
			
			if (hit.collider.name == "SlideControl" && !movingToOtherSide) {
					cameraControlScript.SetNavigate(false);
		
					if (!slideOffsetCalc) {
						slideOffset = hit.point.x;
						slideOffsetCalc = true;
					}
					slideCalc = (slideReturnPosition + hit.point.x - slideOffset);
					if (slideCalc > -0.224f && slideCalc < slideReturnPosition) {
						float step = slideCalc;
						Vector3 step2 = slide.transform.position;
						step2.x = step;
						slide.transform.position = step2;
					}
					userSliding = true;
					gunBody.animation.wrapMode = WrapMode.Clamp;
			}
		}
	}
	
	/// <summary>
	/// Step 1 asks for the slide pull: the marker and arrow are placed for the current side, the
	/// arrow's x scale is set to 0 or -0.2, and the arrow is animated. Step 2 shows the trigger
	/// marker, and step 3 fades all markers. The text image changes even while the tutorial is
	/// hidden; fades run only while it is on.
	/// </summary>
	public void TutorialStep(int newStep) {
		tutorialStep = newStep;
		switch (tutorialStep) {
			case 1:
				tutorialText.texture = tutorialStep1;
				if (viewNormal) {
					TutorialSlide.transform.position = new Vector3(0.4638f,0.5591f,0);
					TutorialArrow.transform.position = new Vector3(0.3275f,0.4834f,-1);
					int i = 0;
					Vector3 newScale = TutorialArrow.transform.localScale;
					float newX = i;
					newScale.x = newX;
					TutorialArrow.transform.localScale = newScale;
					arrowDestination = 0.16f;
				}
				else {
					TutorialSlide.transform.position = new Vector3(0.534f,0.5591f,0);
					TutorialArrow.transform.position = new Vector3(0.5877f,0.4747f,-1);
					float x = -0.2f;
					Vector3 newScale = TutorialArrow.transform.localScale;
					float newX = x;
					newScale.x = newX;
					TutorialArrow.transform.localScale = newScale;
					arrowDestination = 0.746f;
				}
				if (isTutorialOn) {
					if (!TutorialSlide.enabled)
						StartCoroutine("FadeIn", TutorialSlide);
					if (!TutorialArrow.enabled)
						StartCoroutine("FadeIn", TutorialArrow);
					if (!arrowAnimating)
						StartCoroutine("AnimateArrow");
					if (TutorialTrigger.enabled)
						StartCoroutine("FadeOut", TutorialTrigger);
				}
				break;
			case 2:
				tutorialText.texture = tutorialStep2;
				if (viewNormal) {
					TutorialTrigger.transform.position = new Vector3(0.4246f, 0.4737f, 0);
				}
				else {
					TutorialTrigger.transform.position = new Vector3(0.5716f, 0.4737f, 0);
				}
				if (isTutorialOn) {
					if (!TutorialTrigger.enabled)
						StartCoroutine("FadeIn", TutorialTrigger);
					if (TutorialArrow.enabled)
						StartCoroutine("FadeOut", TutorialArrow);
						if (TutorialSlide.enabled)
						StartCoroutine("FadeOut", TutorialSlide);
				}
				break;
			case 3:
				tutorialText.texture = tutorialStep3;
				if (isTutorialOn) {
					if (TutorialArrow.enabled)
						StartCoroutine("FadeOut", TutorialArrow);
					if (TutorialSlide.enabled)
						StartCoroutine("FadeOut", TutorialSlide);
					if (TutorialTrigger.enabled)
						StartCoroutine("FadeOut", TutorialTrigger);
				}
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// Enables the texture at alpha 0 and raises alpha by 0.025 each frame up to 0.5, about 20
	/// frames, ending exactly at 0.5.
	/// </summary>
	public IEnumerator FadeIn(GUITexture fadeIn) {
		float i = 0;
		Color newColor = fadeIn.color;
		float newA = 0;
		newColor.a = newA;
		fadeIn.color = newColor;
		fadeIn.enabled = true;
		while(i < 0.5f) {
			float newA2 = i;
			Color newColor2 = fadeIn.color;
			newColor2.a = newA2;
			fadeIn.color = newColor2;
			yield return null;
			i += 0.025f;
		}
		float newA3 = 0.5f;
		Color newColor3 = fadeIn.color;
		newColor3.a = newA3;
		fadeIn.color = newColor3;
	}
	
	/// <summary>
	/// Lowers alpha from 0.5 by 0.025 each frame, then disables the texture and sets alpha back to
	/// 0.5, so it shows at that alpha the next time it is enabled.
	/// </summary>
	public IEnumerator FadeOut(GUITexture fadeOut) {
		for(float i = 0.5f; i > 0; i -= 0.025f) {
			float newA = i;
			Color newColor = fadeOut.color;
			newColor.a = newA;
			fadeOut.color = newColor;
			yield return null;
		}
		fadeOut.enabled = false;
		float newA2 = 0.5f;
		Color newColor2 = fadeOut.color;
		newColor2.a = newA2;
		fadeOut.color = newColor2;
	}
	
	// **********
	
	public void Main() {
		
		// Looks up the camera-control and muzzle-animation components and hides the flash; Start,
		// SlowMo, Zoom and the firing path all use these references.
		cameraControlScript = mainCamera.GetComponent(typeof(FG42CameraControl)) as FG42CameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
