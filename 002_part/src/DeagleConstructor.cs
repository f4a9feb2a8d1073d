/*
 * Drives an interactive handgun model in Unity. Touch or mouse input, device shakes and on-screen
 * buttons all update one shared set of fields: chamber, magazine count, hammer, safety, slide lock
 * and reload. Those same fields choose the animations, sounds, ammo indicator texture and the step
 * shown by a tutorial overlay. Update polls input each frame and sends a press either to hit tests
 * on GUI textures or to raycasts against named colliders; while the press is held it runs
 * SlideTouch to drag the slide and trigger, and FixedUpdate turns a shake into a shot or a
 * magazine bump. Zoom, side switching, shell ejection and menu toggling run as coroutines guarded
 * by flags such as zooming, movingToOtherSide, isBusy and isFiring, so a second tap is ignored
 * while one runs. Slow motion scales Time.timeScale and the coroutine waits together, and zoom and
 * thumbstick settings are shared with a separate camera control script.
 */
using UnityEngine;
using System.Collections;
using System.Timers;
using System;
 
[System.Serializable]

public class DeagleConstructor : MonoBehaviour {

	//Body
	public GameObject gunBody;
	public GameObject slide;
	public GameObject trigger;
	public GameObject silencer;
	public GameObject innerBarrel;
	public GameObject bulletLoad;
	public GameObject slideOtherSide;
	public GameObject gunBack;
	public GameObject safetySwitchOtherSide;
	public GameObject clipLock;
	public GameObject magazineBullet;

	//Muzzle flash
	public GameObject newMuzzleFlash;
	/// <summary>
	/// Filled in Main from the muzzle flash object; SlowMo sets its isSlowMo flag and Flash resets
	/// its animationIndex to 0 to restart the flash.
	/// </summary>
	public AnimatedTextureUV newMuzzleAnimationScript;
	
	//Ejected shells
	public GameObject clipFull;
	public GameObject clipEmpty;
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

	public GameObject bulletDummy;

	//Controls
	public GameObject safetySwitch;
	public GameObject extraControls;
	public GameObject topLockControlCollider;

	//Camera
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

	/// <summary>
	/// Current tutorial stage, 1 to 6, written only through TutorialStep; AnimateArrow keeps
	/// running only while this stays 1.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn;

	public GUITexture GUIControlCloseMenu;

	public GUITexture GUIControlReload;

	public GUITexture GUIControlSelectGun;

	//Settings menu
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

	//Tutorial GUI
	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	public Texture2D tutorialStep5;
	public Texture2D tutorialStep6;
	public GUITexture TutorialTemp;
	public Texture2D safetyDefault;
	public Texture2D safetyUp;

	public GUITexture TutorialArrow;
	public GUITexture TutorialTrigger;
	
	public bool arrowAnimating;
	/// <summary>
	/// Screen-space x that AnimateArrow eases the arrow toward: 0.2 on the normal side, 0.7 when
	/// viewing the other side.
	/// </summary>
	public float arrowDestination;

	public bool firstBulletFired;
	public bool tempObjectsShowing;
	
	//Silencer GUI
	public GUITexture silencerAttachedGUI;
	public Texture2D silencerAttachedTexture;
	public Texture2D silencerDetachedTexture;
	
	//Camera
	public Transform cameraTransform;
	
	//Clip indicator GUI
	public GUITexture clipIndicator;
	public Texture2D ammoBumpReverse;
	public Texture2D ammoBump;
	public Texture2D ammo8;
	public Texture2D ammo7;
	public Texture2D ammo6;
	public Texture2D ammo5;
	public Texture2D ammo4;
	public Texture2D ammo3;
	public Texture2D ammo2;
	public Texture2D ammo1;
	public Texture2D ammo0;

	//Swipes and touches
	private int downX;
	private int downY;
	private int upX;
	private int upY;
	private int mouseX;
	private int mouseY;
	
	private float touch1;
	private float touch2;
	private float touch3;

	//Audio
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

	//State switches
	public bool firstTouch;
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	public bool isSwiping;
	/// <summary>
	/// True for 0.2 seconds after a shot (set by triggerHold); blocks further shots, reloads and
	/// collider taps during that time.
	/// </summary>
	public bool isFiring;
	/// <summary>
	/// Set while ToggleSettings or the first part of Reload runs; firing, shake shots and reopening
	/// settings check it before acting.
	/// </summary>
	public bool isBusy;
	public bool userSliding;
	public bool triggerSliding;
	/// <summary>
	/// A round is in the chamber, so the next trigger pull fires; set by releasing the slide or the
	/// slide lock with ammo left, cleared when a shot finds the magazine empty.
	/// </summary>
	public bool chambered;
	public bool unlimitedAmmo;
	public bool regularThumbstick;
	public bool triggerPulledBack;

	//Setup State switches
	public bool silenced;
	/// <summary>
	/// Set by triggerHold for 0.7 seconds after each shot; while set, Update does not start
	/// SlideTouch, so the slide and trigger cannot be dragged.
	/// </summary>
	public bool slideHold;
	public bool isCocked;
	public bool safetyOn;
	public bool extraControlUsed;
	public bool hammerTouched;
	public bool safetyTouched;
	/// <summary>
	/// True for the whole side switch; blocks a second switch and stops SlideControl drags while
	/// the camera is turning.
	/// </summary>
	public bool movingToOtherSide;
	/// <summary>
	/// True while Zoom or SilencerZoom is stepping the field of view; CheckZoom ignores taps until
	/// it clears.
	/// </summary>
	public bool zooming;
	/// <summary>
	/// zoomedIn and zoomedOut together give three camera states: neither is normal, zoomedIn is the
	/// close view where the trigger is dragged, and zoomedOut is the wide view.
	/// </summary>
	public bool zoomedIn;
	public bool zoomedOut;
	public bool isSlowMo;

	public bool slideOffsetCalc;
	public bool triggerOffsetCalc;

	public bool hammerSoundHasTriggered;

	/// <summary>
	/// A magazine has been inserted by Reload but not yet seated; the reload button or a shake then
	/// calls Bump, which refills ammo to 8.
	/// </summary>
	public bool needsBump;

	/// <summary>
	/// The slide is locked back after the last round; the slide drag subtracts topLockOffset, and
	/// the TopLockControl collider is active so UseClipRelease can free it.
	/// </summary>
	public bool topLock;

	/// <summary>
	/// False while viewing the gun from the other side; picks mirrored GUI positions, textures and
	/// the bump indicator variant.
	/// </summary>
	public bool viewNormal = true;

	//Visual offsets
	public float viewDifferentOffset;
	/// <summary>
	/// Extra camera z and y offsets added to originalCameraPosition by Update; ToggleOtherSide sets
	/// them to a midway value first and then to the final one.
	/// </summary>
	public float viewHeightJumpOffset;
	/// <summary>
	/// Rounds left in the magazine, not counting the chambered one. Racking the slide or firing
	/// moves one round from here to the chamber, so a full load of 8 gives 8 shots before the slide
	/// locks.
	/// </summary>
	public int ammo = 8;
	
	public int zoomDirection;
	public int zoomPivot;

	/// <summary>
	/// Which of the six pooled shell objects is used next; cycles 1 to 6 and wraps back to 1.
	/// </summary>
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;

	/// <summary>
	/// World x of the finger when the current slide drag began, so the slide moves by the drag
	/// distance rather than jumping to the finger.
	/// </summary>
	public float slideOffset;
	public float slideCalc;
	/// <summary>
	/// World x of the slide at rest, cached at Start; the slide is only moved while its computed x
	/// stays below this.
	/// </summary>
	public float slideReturnPosition;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;

	/// <summary>
	/// 1 at normal speed, 0.25 in slow motion. Coroutine waits multiply by it and Lerp rates divide
	/// by it, so steps keep the same real-time pace while Time.timeScale is reduced.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration;
	
	/// <summary>
	/// Running low-pass averages of the three accelerometer axes, updated in FixedUpdate.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	
	/// <summary>
	/// Time of the last shake that was acted on; enforces at least 0.5 seconds between shake
	/// actions.
	/// </summary>
	public float lastTime;
	/// <summary>
	/// 0.108 while the slide is locked back, else 0; subtracted in the slide drag so a locked slide
	/// starts from its rear position.
	/// </summary>
	public float topLockOffset;
	
	/// <summary>
	/// Seconds between frames of the shell and bullet spin animations; SlowMo and Start change it.
	/// </summary>
	public float animationFrameTime = 0.016f;

	/// <summary>
	/// Camera position at Start; every zoom and side offset is applied relative to it.
	/// </summary>
	public Vector3 originalCameraPosition;

	/// <summary>
	/// World y where the hammer touch began; pulling below it cocks the hammer.
	/// </summary>
	public float hammerTouchPosition;
	public float safetyTouchPosition;

	public DeagleCameraControl cameraControlScript;
	
	public float speed = 5.0f;
	public Vector3 swipeVector = Vector3.zero;

	public float deceleration = 0.80f;

    //Screen size
    public float screenWidth;
    public float screenHeight;
    
    public float centrePosition;

	Vector3 fingerPos;

    /// <summary>
    /// Caches the screen size at construction time.
    /// </summary>
    public DeagleConstructor() {
        screenWidth = Screen.width;
        screenHeight = Screen.height;
    }

	/// <summary>
	/// Ends the analytics session when the app is paused, keeping it resumable for 120000 ms (two
	/// minutes), and starts a session again on resume.
	/// </summary>
	public virtual void OnApplicationPause(bool paused) {
		if (paused) {
			FlurryAndroid.setContinueSessionMillis(120000);
			FlurryAndroid.onEndSession();
		} else {
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
		}
	}

	/// <summary>
	/// Resets all gameplay and menu state to a fresh, unloaded gun: 8 rounds in the magazine,
	/// nothing chambered, menus hidden, normal speed and the saved thumbstick direction. It also
	/// caches the camera and slide rest positions, which later code measures against.
	/// </summary>
	public virtual void Start () {
		FlurryAndroid.onPageView();
		FlurryAndroid.logEvent("Launched Gun - DesertEagle", false);
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.texture = fastMo2DTexture;
		ammo = 8;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		cacheReturnPosition();
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		// GetFloat returns 0 when the key was never saved, so only an explicit -1 selects the
		// inverted control; 0 or 1 both mean regular.
		float thumbDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		if (thumbDirection == -1) {
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.texture = invertedControlTexture;
			regularThumbstick = false;
		} else {
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.texture = regularControlTexture;
			regularThumbstick = true;
		}
		animationFrameTime = 0.016f;
		// Parenting the flash to the gun body makes it follow the gun.
		newMuzzleFlash.transform.parent = gunBody.transform;
		Time.timeScale = 1;
		slowMoFactor = 1;
	}

	/// <summary>
	/// Must run while the slide is at rest, because the cached x becomes the slide's return point.
	/// The trigger's return position is a fixed local x rather than a measured one.
	/// </summary>
	public virtual void cacheReturnPosition() {
		slideReturnPosition = slide.transform.position.x;
		triggerReturnPosition = -1.790357f;
	}
	
	/// <summary>
	/// Shake detection at the physics rate. Each axis is smoothed as average = 0.1 * new + 0.9 *
	/// average, and the part of the new reading that the average does not explain is treated as a
	/// sudden jolt.
	/// </summary>
	public virtual void FixedUpdate() {
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
		
		// High-pass part of the signal. For example, if x jumps from a steady 0 to 3, the average
		// moves to 0.3 and deltaX is 2.7; that alone passes the 2.2 threshold.
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		float accelerationSqr = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
		// The value is the magnitude of the jolt vector; 2.2 or more counts as a shake.
		if (accelerationSqr >= 2.2f) {
			if (Time.time > lastTime + 0.5f) {
				// A shake fires only when no magazine is waiting to be bumped and the gun is
				// neither firing nor busy; if a bump is pending, the shake seats the magazine
				// instead.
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
	}

	/// <summary>
	/// Per-frame work in this order: ease the camera toward the target for the current zoom state,
	/// handle the back and menu keys, detect a slide pulled far enough to cock, then process press,
	/// release and hold of the primary button.
	/// </summary>
	public virtual void Update () {
		// Each branch eases the camera a fraction of the way to its target every frame. Dividing
		// the rate by slowMoFactor cancels the smaller Time.deltaTime in slow motion, so the
		// approach speed stays the same.
		if (zoomedOut == false && zoomedIn == false) {
			if (mainCamera.transform.position != originalCameraPosition + new Vector3(0,0, viewDifferentOffset)) {
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
			}
		} else if (zoomedOut == true && zoomedIn == false) {
			 if (mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f,0, viewDifferentOffset)) {
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
			}
		} else if (zoomedIn == true) {
			// While zoomed in, only z is eased; x and y are left to the Zoom coroutine's close-up
			// target.
			if (mainCamera.transform.position.z != (originalCameraPosition.z + viewDifferentOffset)) {
				float tempZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
				Vector3 tempPos = cameraTransform.position; 
				tempPos.z = tempZ;
				cameraTransform.position = tempPos;
			}
		}
		
		// Both keys are ignored until firstTouch is set by the first release, so the very first
		// tap only arms input.
		if (Input.GetKeyUp(KeyCode.Escape) && firstTouch ) {
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection4");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		
		if (Input.GetKeyUp(KeyCode.Menu) && firstTouch ) {
			audio.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
		}

		// Pulling the slide past world x -0.2 cocks the hammer once per pull;
		// hammerSoundHasTriggered keeps the sound and animation from repeating every frame until
		// release.
		if (userSliding == true) {
			if ( slideCalc < -0.2f) {
				if (!hammerSoundHasTriggered) {
					audio.PlayOneShot(pullBack);
					hammerSoundHasTriggered = true;
					gunBody.animation.Play("HammerCock");
					isCocked = true;
					// The tutorial step depends on the magazine: with rounds, move on to releasing
					// the slide (2); when empty, go to the reload step (4).
					if (ammo > 0 ) {
						TutorialStep(2);
					} else {
						TutorialStep(4);
					}
					// Racking with a round already chambered throws that live round out through
					// EjectBullet, unless a shot is in progress.
					if (chambered == true) {
						if (!isFiring) {
							StartCoroutine(EjectBullet());
						}
					}
				}
			}
		}

		// Input.mousePosition is saved in fingerPos, which every Check method hit-tests. Which
		// checks run depends on whether the settings menu, the accessories menu or the main view
		// is showing.
		if (Input.GetMouseButtonDown(0)) {
			if (firstTouch == true) {
				downX = (int) Input.mousePosition.x;
				downY = (int) Input.mousePosition.y;
				fingerPos = Input.mousePosition;

				if (!isSettingsMenu) {
					CheckTutorial();
					CheckZoom();
					CheckSettings();
					CheckFireButton();
					CheckReloadButton();
					CheckOtherSide();
					CheckColliders();
				} else if (isAccessoriesMenu) {
					CheckSettings();
					CheckCloseSettings();
					CheckBackToGunSelection();
				} else {
					CheckSlowMo();
					CheckLimitedAmmo();
					CheckThumbstick();
					CheckCloseSettings();
					CheckSettings();
					CheckBackToGunSelection();
				}
			}
		}
		
		// Release ends every drag. Camera navigation is re-enabled, the fire button is drawn
		// inactive, and the slide, trigger and extra controls are put back or settled depending on
		// how far the slide went.
		if (Input.GetMouseButtonUp(0)) {
			if (firstTouch == true) {
				upX = (int) Input.mousePosition.x;
				upY = (int) Input.mousePosition.y;
				
				cameraControlScript.SetNavigate(true);
				
				GUIFireButton.texture = fireButtonInactiveGUI;
				if (!isSettingsMenu) {
					if (userSliding == true) {
						// Release volume grows with drag distance: slideCalc -0.04 gives 0.04 /
						// 0.08 = 0.5, and anything beyond -0.08 plays at full volume 1.
						float tempSlide = -slideCalc;
						tempSlide = Mathf.Clamp(tempSlide, 0.0f, 0.08f);
						tempSlide /= 0.08f;
						userSliding = false;
						audio.PlayOneShot(letGo, tempSlide);
						// The slide snaps forward if it was pulled far enough to cock, or if it
						// was locked back; otherwise the branch below just puts it back at rest.
						if (hammerSoundHasTriggered == true || topLock == true) {
							// Empty magazine: nothing can be chambered, so chamber, dummy round
							// and lock are cleared and the slide is placed at rest directly.
							if (ammo == 0) {
								chambered = false;
								bulletLoad.active = false;
								bulletDummy.active = false;
								topLock = false;
								topLockOffset = 0;
								slideOffsetCalc = false;
								float tempY = -11.732f;
								Vector3 tempPosY = extraControls.transform.localPosition;
								tempPosY.y = tempY;
								extraControls.transform.localPosition = tempPosY;
								hammerSoundHasTriggered = false;
								topLock = false;
								topLockControlCollider.active = false;
								float tempX = slideReturnPosition;
								Vector3 tempPos = slide.transform.position;
								tempPos.x = tempX;
								slide.transform.position = tempPos;
							}
							// Magazine has rounds: one moves into the chamber, the indicator
							// updates, the return animation plays and the visible dummy round
							// appears after 0.13 seconds.
							if (ammo > 0) {
								chambered = true;
								ammo--;
								UpdateClip();
								gunBody.animation.Play("SlideReturn");
								hammerSoundHasTriggered = false;
								slideOffsetCalc = false;
								topLock = false;
								topLockControlCollider.active = false;
								float tempY = -11.732f;
								Vector3 tempPosY = extraControls.transform.localPosition;
								tempPosY.y = tempY;
								extraControls.transform.localPosition = tempPosY;
								StartCoroutine(DummyShowIn(0.13f));
								if (safetyOn == false) {
									TutorialStep(3);
								} else {
									TutorialStep(6);
								}
							}
						} else {
							// A short pull that never cocked simply snaps the slide back to its
							// rest x.
							float tempX = slideReturnPosition;
							Vector3 tempPos = slide.transform.position;
							tempPos.x = tempX;
							slide.transform.position = tempPos;
							slideOffsetCalc = false;
							float tempY = -11.732f;
							Vector3 tempPosY = extraControls.transform.localPosition;
							tempPosY.y = tempY;
							extraControls.transform.localPosition = tempPosY;
						}
					}
					// The trigger is reset on every release, so the next press measures a fresh
					// drag and can fire again.
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					gunBody.animation.wrapMode = WrapMode.ClampForever;
					float tempZ = triggerReturnPosition;
					Vector3 tempPosZ = trigger.transform.localPosition;
					tempPosZ.x = tempZ;
					trigger.transform.localPosition = tempPosZ;
					extraControlUsed = false;
					hammerTouched = false;
					hammerTouchPosition = 0;
					safetyTouched = false;
				}
			} else {
				// The first release only sets firstTouch; no press is handled before it, so the
				// first tap never acts on the gun.
				firstTouch = true;
			}
		}

		// Runs every frame while pressed, so SlideTouch follows the finger continuously unless
		// slideHold is set after a shot.
		if (Input.GetMouseButton(0)) {
			if (firstTouch == true) {
				mouseX = (int) Input.mousePosition.x;
				mouseY = (int) Input.mousePosition.y;
				if (!isSettingsMenu) {
					if (!slideHold) {
						StartCoroutine(SlideTouch());
					}
				}
			}
		}
	}

	/// <summary>
	/// Shows the chambered dummy round after a delay, letting the fire or slide animation finish
	/// first; FireGun hides it at once.
	/// </summary>
	public virtual IEnumerator DummyShowIn(float time) {
		yield return new WaitForSeconds(time);
		bulletDummy.active = true;
	}
	
	/// <summary>
	/// Loads the shared loading level with the gun selection level name stored in PlayerPrefs,
	/// resetting timeScale first so slow motion does not carry over.
	/// </summary>
	public virtual void CheckBackToGunSelection () {
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos)) {
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection4");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}

	#region GUI Zoom
	/// <summary>
	/// Starts a zoom transition unless one is already running, and stops the camera's touch
	/// navigation for this press.
	/// </summary>
	public virtual void CheckZoom () {
		if (GUIZoomButton.guiTexture.HitTest(fingerPos)) {
			if (!zooming) {
				StartCoroutine(Zoom());
				cameraControlScript.SetNavigate(false);
			}
		}
	}

	/// <summary>
	/// Moves one step through the zoom cycle. From normal the camera zooms in; from zoomed in it
	/// returns to normal, or to the wide zoomedOut view when the silencer is on; from zoomedOut it
	/// returns to normal. Each loop step sets the field of view, eases the position and waits 0.016
	/// * slowMoFactor seconds, which is 0.016 real seconds at either speed because timeScale equals
	/// slowMoFactor.
	/// </summary>
	public virtual IEnumerator Zoom () {
		if (zoomedOut) {
			zooming = true;
			zoomedOut = false;
			cameraControlScript.zoomedOut = false;
			if (silenced == true) {
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			}
			// 27.75 down to 19.75 in nine steps, then snaps to 18.25, the normal field of view.
			for (float i = 27.75f; i > 19; i--) {
				mainCamera.fieldOfView = i;
                cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25 / slowMoFactor);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		} else if (zoomedIn) {
			// With the silencer attached, zooming out goes past normal to the wide view: 9 up to
			// 26 in eighteen steps, then 27.75.
			if (silenced == true) {
				zooming = true;
				zoomedIn = false;
				zoomedOut = true;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.zoomedOut = true;
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				for (float i = 9; i < 27; i++) {
					mainCamera.fieldOfView = i;
	                cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f,0,0), Time.deltaTime * 25 / slowMoFactor);
					yield return new WaitForSeconds(0.016f * slowMoFactor);
				}
				mainCamera.fieldOfView = 27.75f;
				zooming = false;
			} else {
				zooming = true;
				zoomedIn = false;
				GUIZoomButton.texture = zoomButtonInactiveGUI;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				for (float i = 9; i < 18; i++) {
					mainCamera.fieldOfView = i;
					yield return new WaitForSeconds(0.016f * slowMoFactor);
				}
				mainCamera.fieldOfView = 18.25f;
				zooming = false;
			}
		} else {
			// Entering zoom hides the tutorial, then steps 18.2 down to 10.2 while easing toward a
			// close-up offset, ending at 9.175.
			if (isTutorialOn) {
				ToggleTutorialObjects();
			}
			zooming = true;
			zoomedIn = true;
			GUIZoomButton.texture = zoomButtonActiveGUI;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			for (float i = 18.2f; i > 10; i--) {
				mainCamera.fieldOfView = i;
                cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.0427473f,0.0449276f,viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}
	}

	/// <summary>
	/// Moves the camera straight to the wide zoomedOut view at 27.75 and sets the shared flags on
	/// the camera control script to match. Its Lerp rate is not divided by slowMoFactor.
	/// </summary>
	public virtual IEnumerator SilencerZoom () {
		zooming = true;
		zoomedIn = false;
		zoomedOut = true;
		cameraControlScript.zoomedIn = false;
		cameraControlScript.zoomedOut = true;
		cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
		for (float i = 18.25f; i < 27; i++) {
			mainCamera.fieldOfView = i;
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, 0, 0), Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
		mainCamera.fieldOfView = 27.75f;
		zooming = false;
	}

	#endregion

	#region Settings
	/// <summary>
	/// Each settings check acts only on a tap inside its own texture and then stops camera
	/// navigation for that press.
	/// </summary>
	public virtual void CheckSlowMo () {
		if (slowMoGUI.guiTexture.HitTest(fingerPos)) {
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Toggles slow motion. Time.timeScale, slowMoFactor, the muzzle animation flag, the touch pad
	/// factor, camera speed, audio pitch and the spin frame time are switched together, because
	/// coroutine waits and Lerp rates rely on timeScale and slowMoFactor being equal.
	/// </summary>
	public virtual void SlowMo () {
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
			animationFrameTime = 0.020f;
		} else {
			audio.PlayOneShot(menuSound2);
			isSlowMo = true;
			newMuzzleAnimationScript.isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			slowMoGUI.texture = slowMo2DTexture;
			// The spin frame time drops to 0.008 because waits are measured in scaled time: 0.008
			// scaled seconds at timeScale 0.25 is 0.032 real seconds per frame.
			Time.timeScale = 0.25f;
			slowMoFactor = 0.25f;
			audio.pitch = 0.75f;
			cameraControlScript.speed = 2;
			animationFrameTime = 0.008f;
		}
	}

	public virtual void CheckLimitedAmmo () {
		if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos)) {
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Toggles unlimited ammo; turning it on also refills the magazine to 8 and redraws the
	/// indicator.
	/// </summary>
	public virtual void LimitAmmo () {
		if (unlimitedAmmo) {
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

	public virtual void CheckThumbstick () {
		if (thumbstickControlGUI.guiTexture.HitTest(fingerPos)) {
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Toggles the thumbstick direction between 1 and -1, saves it in PlayerPrefs so Start restores
	/// it, and passes it to the camera control script.
	/// </summary>
	public virtual void SetThumbstick () {
		if (regularThumbstick) {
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

	public virtual void CheckAccessories () {}

	/// <summary>
	/// Switches from the settings panel to the accessories panel, hiding the settings controls and
	/// showing the silencer toggle.
	/// </summary>
	public virtual void ChooseAccessories () {
		isAccessoriesMenu = true;
		audio.PlayOneShot(menuSound2);
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		accessoriesMenuGUI.enabled = true;
		silencerAttachedGUI.enabled = true;
	}


	#endregion

	#region Camera View Change

	/// <summary>
	/// Eases the camera back to originalCameraPosition over 31 steps, each waiting 0.016 *
	/// slowMoFactor seconds.
	/// </summary>
	public virtual IEnumerator ReturnCamera () {
		for (int i = 1; i < 32; i++) {
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
	}

	#endregion

	#region Other Side
	
	/// <summary>
	/// Starts the side switch unless one is already in progress.
	/// </summary>
	public virtual void CheckOtherSide () {
		if (otherSideGUI.guiTexture.HitTest(fingerPos)) {
			if (!movingToOtherSide) {
				StartCoroutine(ToggleOtherSide());
			}
		}
	}
	
	/// <summary>
	/// Turns the view to the other side of the gun, or back. First it sets a raised midway camera
	/// offset (z 1.72, y 0.175) for Update to ease toward. After 0.25 * slowMoFactor seconds it
	/// swaps which gun parts render, mirrors the clip indicator and tutorial overlays, rotates the
	/// camera 180 degrees and sets the final offset. After another 0.2 seconds it allows the next
	/// switch.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide () {
		movingToOtherSide = true;
		if (viewNormal) {
			viewNormal = false;

            viewDifferentOffset = 1.72f;
            viewHeightJumpOffset = 0.175f;

			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBody.renderer.enabled = false;
			slideOtherSide.renderer.enabled = true;
			slide.renderer.enabled = false;
			safetySwitch.renderer.enabled = false;
			safetySwitchOtherSide.renderer.enabled = true;
			gunBack.renderer.enabled = true;
			clipLock.renderer.enabled = true;
			// A negative x scale mirrors the indicator for the reversed view; the bump texture is
			// swapped to its reversed variant for the same reason.
			clipIndicator.transform.localScale = new Vector3(-0.1319f, 0.4f, 1);
			if (needsBump == true) {
				clipIndicator.texture = ammoBumpReverse;
			}
			if (isTutorialOn) {
				SetLocalScaleX(TutorialArrow.transform, -0.2f);
				arrowDestination = 0.7f;
				SetPositionX(TutorialTrigger.transform, 0.45f);
				TutorialTemp.texture = safetyUp;
				SetPositionX(TutorialTemp.transform, 0.66f);
			}
			Vector3 tempAngles = mainCamera.transform.localEulerAngles;
			tempAngles.y = 180;
			mainCamera.transform.localEulerAngles = tempAngles;
            // The final offset for the reversed view is z 3.5 with no height jump; the normal view
            // goes back to 0 and 0.
            viewDifferentOffset = 3.5f;
            viewHeightJumpOffset = 0;

			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		} else {
			viewNormal = true;

			viewDifferentOffset = 1.72f;
            viewHeightJumpOffset = 0.175f;

			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBody.renderer.enabled = true;
			slide.renderer.enabled = true;
			slideOtherSide.renderer.enabled = false;
			safetySwitch.renderer.enabled = true;
			safetySwitchOtherSide.renderer.enabled = false;
			gunBack.renderer.enabled = false;
			clipLock.renderer.enabled = true;
			clipIndicator.transform.localScale = new Vector3(0.1319f, 0.4f, 1);
			if (needsBump == true) {
				clipIndicator.texture = ammoBump;
			}
			if (isTutorialOn) {
				SetLocalScaleX(TutorialArrow.transform, 0);
				arrowDestination = 0.2f;
				SetPositionX(TutorialTrigger.transform, 0.348f);
				TutorialTemp.texture = safetyDefault;
				SetPositionX(TutorialTemp.transform, 0.172f);
			}
			Vector3 tempAngles = mainCamera.transform.localEulerAngles;
			tempAngles.y = 0;
			mainCamera.transform.localEulerAngles = tempAngles;
			viewDifferentOffset = 0;
            viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
	}
	#endregion

	#region Settings
	/// <summary>
	/// Opens settings only from the main view and only when no other busy operation is running.
	/// </summary>
	public virtual void CheckSettings () {
		if (GUISettingsButton.guiTexture.HitTest(fingerPos)) {
			if (!isSettingsMenu) {
				if (!isBusy) {
					StartCoroutine(ToggleSettings());
				}
			}
		}
	}

	/// <summary>
	/// Opens the settings panel, or closes whichever panel is open. isBusy stays set until the
	/// frame after the toggle, which keeps the same press from firing, shaking or toggling again.
	/// </summary>
	public virtual IEnumerator ToggleSettings () {
		isBusy = true;
		if (isSettingsMenu) {
			if (isAccessoriesMenu) {
				audio.PlayOneShot(menuSound1);
				isSettingsMenu = false;
				isAccessoriesMenu = false;
				accessoriesMenuGUI.enabled = false;
			} else {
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
	/// Any tap outside the settings panel that is not on the back-to-gun-selection button closes
	/// the menu.
	/// </summary>
	public virtual void CheckCloseSettings () {
		if (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu == true && !GUIControlSelectGun.guiTexture.HitTest(fingerPos)) {
			StartCoroutine(ToggleSettings());
		}
	}
	#endregion

	#region Tutorial
	public virtual void CheckTutorial () {
		if (GUITutorialButton.guiTexture.HitTest(fingerPos)) {
			ToggleTutorialObjects();
		}
	}

	/// <summary>
	/// Turns the tutorial overlay on or off. Turning it on forces normal speed and leaves the
	/// zoomed-in view if it is active, shows the current step again and briefly flashes the safety
	/// hint. Turning it off hides every tutorial element and recentres the arrow.
	/// </summary>
	public virtual void ToggleTutorialObjects () {
		if (isTutorialOn == false) {
			if (isSlowMo) {
				SlowMo();
			}
			isTutorialOn = true;
			GUITutorialButton.texture = tutorialButtonActiveGUI;
			tutorialText.enabled = true;
			if (!silenced) {
				if (zoomedIn) {
					StartCoroutine(Zoom());
				}
			} else {
				if (zoomedIn) {
					StartCoroutine(Zoom());
				}
			}
			// Re-applying the saved step restores the right text and hints rather than starting
			// over at step 1.
			TutorialStep(tutorialStep);
			StartCoroutine(ShowTempObjects());
		} else {
			isTutorialOn = false;
			tutorialText.enabled = false;
			GUITutorialButton.texture = tutorialButtonInactiveGUI;
			TutorialArrow.enabled = false;
			SetPositionX(TutorialArrow.transform, 0.5f);
			TutorialTrigger.enabled = false;
			TutorialTemp.enabled = false;
		}
	}

	/// <summary>
	/// Eases the tutorial arrow toward arrowDestination about every 0.016 seconds, and stops once
	/// the tutorial leaves step 1 or is switched off.
	/// </summary>
	public virtual IEnumerator AnimateArrow () {
		TutorialArrow.enabled = true;
		Transform arrowTransform = null;
		arrowTransform = TutorialArrow.transform;
		while (tutorialStep == 1 && isTutorialOn == true) {
			SetPositionX(arrowTransform, Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor));
			yield return new WaitForSeconds(0.016f);
		}
	}
	#endregion

	#region Button Interactions
	/// <summary>
	/// Fires from the on-screen button unless busy or mid-shot, and stops camera navigation for
	/// this press.
	/// </summary>
	public virtual void CheckFireButton () {
		if (GUIFireButton.guiTexture.HitTest(fingerPos)) {
			if (!isBusy && !isFiring) {
				FireFromButton();
				cameraControlScript.SetNavigate(false);
			}
		}
	}

	/// <summary>
	/// Shared trigger-pull logic. With a chambered round and safety off it fires; if the magazine
	/// was already empty the chamber is left empty, otherwise one round is chambered from the
	/// magazine. Safety on, or an empty chamber, gives a click instead, and an empty chamber also
	/// drops the hammer. Example: ammo 1, chambered, fires and leaves ammo 0, still chambered; the
	/// next pull fires with the slide locking back and empties the chamber.
	/// </summary>
	public virtual void FireFromButton () {
		if (!isBusy) {
			if (chambered == true) {
				if (safetyOn == false) {
					FireGun();
					if (ammo == 0) {
						chambered = false;
						bulletLoad.active = false;
					}
					if (ammo > 0) {
						ammo--;
						UpdateClip();
					}
					// With unlimited ammo, a shot taken while a new magazine still awaits its bump
					// leaves the chamber empty.
					if (unlimitedAmmo && needsBump) {
						chambered = false;
					}
					// Starts the hold that blocks the next shot and the slide for a short time.
					StartCoroutine(triggerHold());
				} else {
					audio.PlayOneShot(emptyClick);
					gunBody.animation.Play("SafetyOnClick");
				}
			} else {
				isCocked = false;
				audio.PlayOneShot(emptyClick);
				if (safetyOn) {
					gunBody.animation.Play("SafetyOnClick");
				} else {
					gunBody.animation.Play("HammerClick");
				}
			}
			GUIFireButton.texture = fireButtonActiveGUI;
		}
	}
	/// <summary>
	/// A tap on the reload button either starts a magazine change or, if a magazine is waiting to
	/// be seated, seats it with Bump. Both views behave the same.
	/// </summary>
	public virtual void CheckReloadButton () {
		if (viewNormal) {
			if (GUIControlReload.guiTexture.HitTest(fingerPos)) {
				if (!needsBump) {
					cameraControlScript.SetNavigate(false);
					StartCoroutine(Reload());
				} else {
					needsBump = false;
					Bump();
				}
			}
		} else {
			if (GUIControlReload.guiTexture.HitTest(fingerPos)) {
				if (!needsBump) {
					cameraControlScript.SetNavigate(false);
					StartCoroutine(Reload());
				} else {
					needsBump = false;
					Bump();
				}
			}
		}
	}

	/// <summary>
	/// First half of a magazine change. The old magazine is dropped (ammo becomes 0) and the reload
	/// animation plays, in the variant for the current lock and hammer state. After 0.5 and then
	/// 0.3 seconds a new magazine is shown and the indicator switches to the bump prompt. The
	/// magazine is not counted until Bump sets ammo to 8.
	/// </summary>
	public virtual IEnumerator Reload () {
		// Magazine visuals are set before the busy check, so they change even when the reload
		// itself is refused.
		if(ammo == 0) {
			magazineBullet.renderer.enabled = false;
			clipFull.renderer.enabled = true;
		} else {
			magazineBullet.renderer.enabled = true;
			clipFull.renderer.enabled = true;
		}
		if (!isBusy && !isFiring) {
			// Dropping the magazine discards any remaining rounds.
			ammo = 0;
			isBusy = true;
			if (!topLock) {
				if (isCocked) {
					gunBody.animation.Rewind("Reload");
					gunBody.animation.Play("Reload");
				} else {
					gunBody.animation.Rewind("ReloadNotCocked");
					gunBody.animation.Play("ReloadNotCocked");
				}
			} else {
				gunBody.animation.Rewind("ReloadTopLock");
				gunBody.animation.Play("ReloadTopLock");
			}
			audio.PlayOneShot(reload1);
			yield return new WaitForSeconds(0.5f);
			magazineBullet.renderer.enabled = true;
			yield return new WaitForSeconds(0.3f);
			audio.PlayOneShot(reload2);
			if (viewNormal) {
				clipIndicator.texture = ammoBump;
			} else {
				clipIndicator.texture = ammoBumpReverse;
			}
			isBusy = false;
			// needsBump hands control to the next reload tap or shake, which calls Bump.
			needsBump = true;
			bulletLoad.active = true;
			TutorialStep(5);
		}
		bulletLoad.active = true;
	}

	/// <summary>
	/// Seats the inserted magazine. It sets ammo to 8 and plays a bump animation for the
	/// slide-locked, cocked or uncocked state. The tutorial then points to racking the slide if
	/// nothing is chambered, or to firing if a round already is.
	/// </summary>
	public virtual void Bump () {
		ammo = 8;
		audio.PlayOneShot(reload3);
		clipIndicator.texture = ammo8;
		if (!topLock) {
			if (isCocked) {
				gunBody.animation.Rewind("Bump");
				gunBody.animation.Play("Bump");
			} else {
				gunBody.animation.Rewind("BumpNotCocked");
				gunBody.animation.Play("BumpNotCocked");
			}
		} else {
			gunBody.animation.Rewind("BumpTopLock");
			gunBody.animation.Play("BumpTopLock");
		}
		clipFull.renderer.enabled = false;
		magazineBullet.renderer.enabled = false;
		if (!chambered) {
			TutorialStep(1);
		} else {
			TutorialStep(3);
		}
	}

	#endregion

	#region Collider Checks
	/// <summary>
	/// Casts a ray from the press point up to 5 units and reacts by collider name: the trigger
	/// fires (except while zoomed in, where it is dragged in SlideTouch instead), the slide lock
	/// releases, and the magazine release starts Reload. Nothing responds while a shot is in
	/// progress.
	/// </summary>
	public virtual void CheckColliders () {
		if (!isFiring) {
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();

			if (Physics.Raycast(ray, out hit, 5)) {
				Transform objectHit = hit.transform as Transform;

				// Same fire, chamber and click sequence as FireFromButton, repeated here for a tap
				// on the trigger itself.
				if (hit.collider.name == "TriggerControl" && !zoomedIn) {
					cameraControlScript.SetNavigate(false);
					if (!isBusy) {
						if (chambered) {
							if (safetyOn == false) {
								FireGun();
								if (ammo == 0) {
									chambered = false;
									bulletLoad.active = false;
								}
								if (ammo > 0) {
									ammo--;
									UpdateClip();
								}
								if (unlimitedAmmo && needsBump) {
									chambered = false;
								}
								StartCoroutine(triggerHold());
							} else {
								audio.PlayOneShot(emptyClick);
								gunBody.animation.Play("SafetyOnClick");
							}
						} else {
							isCocked = false;
							audio.PlayOneShot(emptyClick);
							if (safetyOn) {
								gunBody.animation.Play("SafetyOnClick");
							} else {
								gunBody.animation.Play("HammerClick");
							}
						}
					}
				}
				if (hit.collider.name == "TopLockControl") {
					UseClipRelease();
				}
				if (hit.collider.name == "MagazineReleaseControl") {
					if (!isBusy && !isFiring) {
						StartCoroutine(Reload());
					}
				}
			}
		}
	}

	#endregion

	#region Gun Actions
	/// <summary>
	/// Plays the shot effects. The dummy round is hidden, the fire animation plays, a shell is
	/// ejected and a flash and sound follow. The caller has already checked the chamber and safety
	/// and updates ammo afterwards.
	/// </summary>
	public virtual void FireGun () {
		bulletDummy.active = false;
		if (isTutorialOn) {
			if (firstBulletFired == false) {
				firstBulletFired = true;
				StartCoroutine(TriggerFade());
			}
		}
		// With the magazine already empty this is the last round, so the slide locks back: topLock
		// is set, the drag offset becomes 0.108 and the lock control is enabled after a short
		// delay.
		if(ammo == 0) {
			gunBody.animation.Rewind("FireTopLock");
			gunBody.animation.Play("FireTopLock");
			topLock = true;
			topLockOffset = 0.108f;
			StartCoroutine(SetClipLock());
			TutorialStep(4);
		} else {
			gunBody.animation.Rewind("Fire");
			gunBody.animation.Play("Fire");
			StartCoroutine(DummyShowIn(0.13f));
		}
		StartCoroutine(EjectShell());
		Flash();
	}

	/// <summary>
	/// After 0.09 seconds, moves the slide lock texture one row (-0.0625) to its engaged look and
	/// enables the collider that CheckColliders routes to UseClipRelease.
	/// </summary>
	public virtual IEnumerator SetClipLock () {
		yield return new WaitForSeconds(0.09f);
		clipLock.renderer.material.SetTextureOffset("_MainTex", new Vector2(0,-0.0625f));
		topLockControlCollider.active = true;
	}

	/// <summary>
	/// Releases a locked-back slide. It restores the lock texture, then either chambers a round
	/// from the magazine, if there is one, or leaves the gun empty with the slide forward.
	/// </summary>
	public virtual void UseClipRelease () {
		topLockControlCollider.active = false;
		clipLock.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
		if (ammo == 0) {
			chambered = false;
			bulletLoad.active = false;
			bulletDummy.active = false;
			topLock = false;
			topLockOffset = 0;
			slideOffsetCalc = false;
			float tempY = -11.732f;
			Vector3 tempPosY = extraControls.transform.localPosition;
			tempPosY.y = tempY;
			extraControls.transform.localPosition = tempPosY;
			hammerSoundHasTriggered = false;
			topLock = false;
			topLockControlCollider.active = false;
			gunBody.animation.Play("SlideReturn");
		}
		if (ammo > 0) {
			chambered = true;
			ammo--;
			UpdateClip();
			gunBody.animation.Play("SlideReturn");
			hammerSoundHasTriggered = false;
			slideOffsetCalc = false;
			topLock = false;
			topLockControlCollider.active = false;
			float tempY = -11.732f;
			Vector3 tempPosY = extraControls.transform.localPosition;
			tempPosY.y = tempY;
			extraControls.transform.localPosition = tempPosY;
			StartCoroutine(DummyShowIn(0.13f));
		}
	}

	/// <summary>
	/// Throws the next of the six pooled shells with its eject animation and a spin. After 0.5 to
	/// 1.0 seconds it plays one of three landing sounds.
	/// </summary>
	public virtual IEnumerator EjectShell () {
		GameObject ejectedShell = null;
		// The integer overload of Random.Range excludes its upper bound, so this gives 0, 1 or 2,
		// one per sound case.
		int shellSoundReference = UnityEngine.Random.Range(0, 3);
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
		}

		ejectedShell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f, 0));
		ejectedShell.active = true;
		ejectedShell.animation.Play("Eject");

		// Advances the pool index 1 to 6 and back: 6 % 6 = 0, plus 1 gives 1.
		ejectShellReference = ejectShellReference % 6;
		ejectShellReference = ejectShellReference + 1;

		int spinSpeed = 0;
		
		if (isSlowMo) {
			spinSpeed = UnityEngine.Random.Range(0, 2);
		}

		StartCoroutine(ShellSpin(ejectedShell, spinSpeed));

		// Integer Range(0,6) gives 0 to 5; divided by 10 this adds 0.0 to 0.5 seconds to the
		// landing delay.
		float waitTime = UnityEngine.Random.Range(0,6);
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
		}
	}
	
	/// <summary>
	/// Animates a spinning shell by moving its texture offset across a sprite sheet of 8 columns
	/// (0.125 wide) and rows 0.0625 high. Each frame waits animationFrameTime.
	/// </summary>
	public virtual IEnumerator ShellSpin(GameObject shell, int fast) {
		yield return new WaitForSeconds(0.02f);
		// First pass: all 8 rows. fast 0 shows all 8 columns (64 frames); fast 1 steps by 2 (32
		// frames), so the spin looks quicker.
		for (float j = 0;j < 8;j++) {
			for (float i = 0;i < 8;i += 1 + fast) {
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2((0.125f * i),j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		// Second pass always steps by 2 columns, giving 32 frames.
		for (float j = 0;j < 8;j++) {
			for (float i = 0;i < 8;i += 2) {
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2((0.125f * i),j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		// In the wide view, a fast spin gets a third pass, so it lasts longer while more of the
		// shell's flight is visible.
		if (zoomedOut == true && fast == 1) {
			for (float j = 0;j < 8;j++) {
				for (float i = 0;i < 8;i += 2) {
					shell.renderer.material.SetTextureOffset("_MainTex", new Vector2((0.125f * i),j * -0.0625f));
					yield return new WaitForSeconds(animationFrameTime);
				}
			}
		}
	}
	
	/// <summary>
	/// Shows the indicator texture for the current magazine count; an empty magazine also hides the
	/// magazine round.
	/// </summary>
	public virtual void UpdateClip () {
		switch (ammo) {
			case 0:
				clipIndicator.texture = ammo0;
				magazineBullet.renderer.enabled = false;
				break;
			case 1:
				clipIndicator.texture = ammo1;
				// Unlimited ammo wraps here: when the count reaches 1 it becomes 9, so the next
				// shot lands on 8. The display cycles 8 down to 1 and never reaches 0.
				if (unlimitedAmmo) {
					ammo = 9;
				}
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
		}
	}

	/// <summary>
	/// Unsilenced shots restart the muzzle flash animation at frame 0 and play the loud shot;
	/// silenced shots only play the quiet sound.
	/// </summary>
	public virtual void Flash () {
		if (!silenced) {
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			audio.PlayOneShot(gunShot);
		} else {
			audio.PlayOneShot(silencedGunShot);	
		}
	}

	
	/// <summary>
	/// Throws an unfired round out of the pool of six when the slide is racked with a round
	/// chambered, like EjectShell but using the bullet half of the sprite sheet and a single
	/// landing sound.
	/// </summary>
	public virtual IEnumerator EjectBullet () {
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
		}

		ejectedBullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0,0.5f));
		ejectedBullet.active = true;
		ejectedBullet.animation.Play("Eject");

		ejectBulletReference = ejectBulletReference % 6;
		ejectBulletReference = ejectBulletReference + 1;

		int spinSpeed = 0;
		
		if (isSlowMo) {
			spinSpeed = UnityEngine.Random.Range(0, 2);
		}

		// The chambered dummy is hidden because that round is now the one flying out.
		bulletDummy.active = false;

		StartCoroutine(BulletSpin(ejectedBullet, spinSpeed));

		float waitTime = UnityEngine.Random.Range(0,6);
		waitTime /= 10;	

		yield return new WaitForSeconds(0.5f + waitTime);
		audio.PlayOneShot(shellFull);
	}

	
	/// <summary>
	/// Same frame passes as ShellSpin, shifted 0.5 down the sheet to the bullet frames.
	/// </summary>
	public virtual IEnumerator BulletSpin(GameObject bullet, int fast) {
		yield return new WaitForSeconds(0.02f);
		for (float j = 0;j < 8;j++) {
			for (float i = 0;i < 8;i += 1 + fast) {
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2((0.125f * i),0.5f + j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		for (float j = 0;j < 8;j++) {
			for (float i = 0;i < 8;i += 2) {
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2((0.125f * i),0.5f + j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		if (zoomedOut == true && fast == 1) {
			for (float j = 0;j < 8;j++) {
				for (float i = 0;i < 8;i += 2) {
					bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2((0.125f * i),j * -0.0625f));
					yield return new WaitForSeconds(animationFrameTime);
				}
			}
		}
	}
	#endregion

	#region Sliding Things
	/// <summary>
	/// Blocks a new shot for 0.2 seconds and slide or trigger dragging for 0.7 seconds in total.
	/// </summary>
	public virtual IEnumerator triggerHold () {
		isFiring = true;
		slideHold = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
		yield return new WaitForSeconds(0.5f);
		slideHold = false;
	}
	
	public virtual void CheckSlide () {}
		
	public virtual void SetFilteredTexture( Texture2D newTexture ) {}
	
	/// <summary>
	/// Runs each frame while the press is held. It raycasts from the press point and drags
	/// whichever control is under the finger: hammer, safety, slide or, in the zoomed-in view,
	/// trigger. Touching the hammer or safety sets extraControlUsed, so the slide ignores the rest
	/// of that press.
	/// </summary>
	public virtual IEnumerator SlideTouch () {
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = new RaycastHit();
			
		if (Physics.Raycast(ray, out hit, 5)) {
			if (hit.collider.name == "HammerControl") {
				extraControlUsed = true;
				if (hammerTouched == false) {
					extraControlUsed = true;
					hammerTouched = true;
					hammerTouchPosition = hit.point.y;
				}
				// The hammer cocks once the finger moves below where the touch began.
				if (hit.point.y < hammerTouchPosition) {
					if (!isCocked) {
						isCocked = true;
						gunBody.animation.Play("HammerCock");
					}
				}
			}
			if (hit.collider.name == "SafetyControl") {
				if (safetyTouched == false) {
					extraControlUsed = true;
					safetyTouched = true;
					safetyTouchPosition = hit.point.y;
				}
				// Dragging down from the touch point turns the safety on and dragging up turns it
				// off. Both gun sides switch to frame column 0.125 or back to 0.
				if (hit.point.y < safetyTouchPosition) {
					if (safetyOn == false) {
						safetyOn = true;
						safetySwitch.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f,0));
						safetySwitchOtherSide.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f,0));
						audio.PlayOneShot(menuSound1);
						if (tutorialStep == 3) {
							TutorialStep(6);
						}
					}
				}
				if (hit.point.y > safetyTouchPosition) {
					if (safetyOn) {
						safetyOn = false;
						safetySwitch.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
						safetySwitchOtherSide.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
						audio.PlayOneShot(menuSound2);
						if (tutorialStep == 6) {
							TutorialStep(3);
							// While the safety hint fades, the alpha drops 0.025 per frame from
							// 0.5, taking 20 frames; it is then hidden and reset to 0.5 for the
							// next showing.
							for (float i = 0.50f;i > 0;i -= 0.025f) {
								SetAlpha(TutorialTemp, i);
								yield return null;
							}
							TutorialTemp.enabled = false;
							SetAlpha(TutorialTemp, 0.5f);
						} else {
							TutorialStep(tutorialStep);
						}
					}
				}
			}
			
			if (hit.collider.name == "SlideControl" && extraControlUsed == false && movingToOtherSide == false) {
				cameraControlScript.SetNavigate(false);
				// The first frame of a drag records the starting finger x and lifts the extra
				// controls slightly (y -11.532, against a resting -11.732). A locked slide also
				// has its lock texture reset.
				if (!slideOffsetCalc) {
					slideOffset = hit.point.x;
					slideOffsetCalc = true;
					float tempY = -11.532f;
					Vector3 tempPosY = extraControls.transform.localPosition;
					tempPosY.y = tempY;
					extraControls.transform.localPosition = tempPosY;
					if (topLock) {
						clipLock.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
					}
				}
				// Slide x = rest x + finger movement - lock offset. Example: rest 0, finger moved
				// -0.15, no lock: -0.15. With the lock on, the same movement gives -0.258, past
				// the -0.22 limit, so the slide does not move.
				slideCalc = slideReturnPosition + (hit.point.x - slideOffset) - topLockOffset;
				if (slideCalc > -0.22f && slideCalc < slideReturnPosition) {
					float tempX = slideCalc;
					Vector3 tempPos = slide.transform.position;
					tempPos.x = tempX;
					slide.transform.position = tempPos;
				}
				userSliding = true;
				gunBody.animation.wrapMode = WrapMode.Once;
			}
			// The trigger is dragged only in the zoomed-in view. Its local x is the rest value
			// minus ten times the finger movement, kept between rest and -1.55.
			if (hit.collider.name == "TriggerControl") {
				if (zoomedIn == true) {
					cameraControlScript.SetNavigate(false);
					if (!triggerOffsetCalc) {
						triggerOffset = hit.point.x;
						triggerOffsetCalc = true;
					}
					triggerCalc = triggerReturnPosition - (hit.point.x - triggerOffset) * 10;
					if (triggerCalc < -1.55f && triggerCalc > triggerReturnPosition) {
						float tempX = triggerCalc;
						Vector3 tempPos = trigger.transform.localPosition;
						tempPos.x = tempX;
						trigger.transform.localPosition = tempPos;
					}
					// Firing happens once per press, when the trigger passes -1.6. From rest
					// -1.790357 that is a finger move of about -0.019 in world x: -1.790357 + 0.2
					// = -1.590357 passes.
					if (triggerCalc > -1.6f && triggerPulledBack == false) {
						triggerPulledBack = true;
						if (!isBusy) {
							if (chambered) {
								if (safetyOn == false) {
									FireGun();
									if (ammo == 0) {
										chambered = false;
									}
									if (ammo > 0) {
										ammo--;
										UpdateClip();
										if (unlimitedAmmo && needsBump) {
											chambered = false;
										}
									}
									StartCoroutine(triggerHold());
								} else {
									audio.PlayOneShot(emptyClick);
									gunBody.animation.Play("SafetyOnClick");
								}
							} else {
								isCocked = false;
								audio.PlayOneShot(emptyClick);
								if (safetyOn) {
									gunBody.animation.Play("SafetyOnClick");
								} else {
									gunBody.animation.Play("HammerClick");
								}
							}
						}
					}
					triggerSliding = true;
					gunBody.animation.wrapMode = WrapMode.Once;
				}
			}
		}
	}
	#endregion

	#region Tutorial
	/// <summary>
	/// Records the new step and shows its text. Step 1 shows the animated arrow at the
	/// side-appropriate position and scale, step 3 the trigger hint, step 6 the safety hint. Every
	/// other step hides the arrow, recentring it at x 0.5. Overlays appear only while the tutorial
	/// is on.
	/// </summary>
	public virtual void TutorialStep (int newStep) {
		tutorialStep = newStep;
		switch (tutorialStep) {
			case 1:
				tutorialStep = 1;
				tutorialText.texture = tutorialStep1;

				if (viewNormal) {
					arrowDestination = 0.2f;
					SetLocalScaleX(TutorialArrow.transform, 0);
				} else {
					arrowDestination = 0.7f;
					SetLocalScaleX(TutorialArrow.transform, -0.2f);
				}
				TutorialTrigger.enabled = false;
				if (isTutorialOn == true) {StartCoroutine(AnimateArrow());}
				break;
			case 2:
				tutorialStep = 2;
				tutorialText.texture = tutorialStep2;
				TutorialArrow.enabled = false;
				SetPositionX(TutorialArrow.transform, 0.5f);
				TutorialTrigger.enabled = false;
				break;
			case 3:
				tutorialStep = 3;
				firstBulletFired = false;
				tutorialText.texture = tutorialStep3;
				TutorialArrow.enabled = false;
				SetPositionX(TutorialArrow.transform, 0.5f);
				if (viewNormal) {
					SetPositionX(TutorialTrigger.transform, 0.456f);
				} else {
					SetPositionX(TutorialTrigger.transform, 0.548f);
				}
				if (isTutorialOn) {
					TutorialTrigger.enabled = true;
				}
				break;
			case 4:
				tutorialStep = 4;
				tutorialText.texture = tutorialStep4;
				TutorialArrow.enabled = false;
				SetPositionX(TutorialArrow.transform, 0.5f);
				TutorialTrigger.enabled = false;
				break;
			case 5:
				tutorialStep = 5;
				tutorialText.texture = tutorialStep5;
				TutorialArrow.enabled = false;
				SetPositionX(TutorialArrow.transform, 0.5f);
				TutorialTrigger.enabled = false;
				break;
			case 6:
				tutorialStep = 6;
				tutorialText.texture = tutorialStep6;
				TutorialArrow.enabled = false;
				SetPositionX(TutorialArrow.transform, 0.5f);
				TutorialTrigger.enabled = false;
				if (isTutorialOn) {
					TutorialTemp.enabled = true;
				}
				break;
		}
	}

	/// <summary>
	/// Fades the trigger hint from alpha 0.5 to 0 over 20 frames, hides it and restores 0.5 so it
	/// shows correctly next time.
	/// </summary>
	public virtual IEnumerator TriggerFade () {
		for (float i = 0.50f;i > 0;i -= 0.025f) {
			SetAlpha(TutorialTrigger, i);
			yield return null;
		}
		TutorialTrigger.enabled = false;
		SetAlpha(TutorialTrigger, 0.5f);
	}

	/// <summary>
	/// Shows the safety hint, positioned and textured for the current side, for one second, then
	/// fades it out over 20 frames and restores its alpha.
	/// </summary>
	public virtual IEnumerator ShowTempObjects () {
		if (viewNormal) {
			TutorialTemp.texture = safetyDefault;
			SetPositionX(TutorialTemp.transform, 0.172f);
		} else {
			TutorialTemp.texture = safetyUp;
			SetPositionX(TutorialTemp.transform, 0.66f);
		}
		tempObjectsShowing = true;
		TutorialTemp.enabled = true;
		yield return new WaitForSeconds(1);
		for (float i = 0.50f;i > 0;i -= 0.025f) {
			SetAlpha(TutorialTemp, i);
			yield return null;
		}
		TutorialTemp.enabled = false;
		SetAlpha(TutorialTemp, 0.5f);
		tempObjectsShowing = false;
	}

	/// <summary>
	/// Replaces only the x component of a world position; Transform.position returns a copy, so the
	/// whole vector has to be assigned back.
	/// </summary>
	private static void SetPositionX(Transform target, float x) {
		Vector3 tempPos = target.position;
		tempPos.x = x;
		target.position = tempPos;
	}

	private static void SetLocalScaleX(Transform target, float x) {
		Vector3 tempScale = target.localScale;
		tempScale.x = x;
		target.localScale = tempScale;
	}

	/// <summary>
	/// Replaces only the alpha of a GUITexture color, keeping its RGB.
	/// </summary>
	private static void SetAlpha(GUITexture target, float alpha) {
		Color tempColor = target.color;
		tempColor.a = alpha;
		target.color = tempColor;
	}

	/// <summary>
	/// Looks up the camera control script on mainCamera and the flash animation script on the
	/// muzzle flash, then hides the flash. The as casts leave a field null if its component is
	/// absent.
	/// </summary>
	public virtual void Main() {
        cameraControlScript = mainCamera.GetComponent(typeof(DeagleCameraControl)) as DeagleCameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
	#endregion
}
