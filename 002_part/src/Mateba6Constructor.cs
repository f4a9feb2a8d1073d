/*
 * Simulates a six-shot revolver on one MonoBehaviour: Awake finds GUI objects and loads textures,
 * Start sets the resting state, and Update polls keys and touch each frame, routing a press
 * through the Check methods and a held touch through SlideTouch. A shot passes through
 * PrepFireGun, which turns chamberPosition and copies that slot's position flag into chambered,
 * then FireGun, which empties the slot, lowers ammo and plays the animations. Reload opens the
 * cylinder and shows load objects that SlideTouch drags in, each one starting AnimateShell to fill
 * a slot and set ammo. Shared bool fields such as isBusy, isFiring, zooming and movingToOtherSide
 * keep overlapping coroutines apart, and slowMoFactor scales many waits.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;

/// <summary>
/// Scene objects such as gunBody, hammer, load1 to load6, the tutorial textures and all audio clips
/// are read here but never assigned in this class, so they have to be set from outside, for example
/// in the inspector, before Start runs.
/// </summary>
[Serializable]
public class Mateba6Constructor : MonoBehaviour
{
	/// <summary>
	/// Field defaults set before Unity calls Awake and Start. chamberPosition starts at 6 so that
	/// the first PrepFireGun turns it to 6 % 6 + 1 = 1. The position flags are left false here and
	/// set true in Start to match the initial ammo of 6.
	/// </summary>
	public Mateba6Constructor() {
		hammerStep = 1;
		canNowShoot = true;
		canSlideTrigger = true;
		tutorialStep = 1;
		chambered = true;
		viewNormal = true;
		ammo = 6;
		shellsInChamber = 6;
		ejectShellReference = 1;
		ejectBulletReference = 1;
		animationFrameTime = 0.016f;
		chamberPosition = 6;
		speed = 5f;
		swipeVector = Vector3.zero;
		deceleration = 0.8f;
	}
	/// <summary>
	/// Unity calls this with true when the app goes to the background and with false when it
	/// returns. On pause the analytics session is ended with a continue window of 120000 ms, two
	/// minutes; on resume a session is started again.
	/// </summary>
	public virtual void OnApplicationPause( bool paused ) {
		bool alwaysTrue = true;
		if ( paused == alwaysTrue ) {
			FlurryAndroid.setContinueSessionMillis(120000L);
			FlurryAndroid.onEndSession();
			return;
		}
		FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
	}
	/// <summary>
	/// Every GameObject.Find path must exist in the scene: Find returns null for a missing object,
	/// and Start and Update then dereference guiTexture on these fields without checks.
	/// Resources.Load likewise yields null for a missing texture, which would leave that button
	/// blank.
	/// </summary>
	public virtual void Awake() {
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
	/// Runs once after Awake and before the first Update. It logs the launch, forces landscape,
	/// caches the camera's starting position and the rest positions of slide, hammer, trigger and
	/// the reload slots, and hides the settings widgets so the gun view starts with the menu
	/// closed.
	/// </summary>
	public virtual void Start() {
		FlurryAndroid.onPageView();
        FlurryAndroid.logEvent("Launched Gun - Mateba6", false);
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		ammo = 6;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// Must run before any drag: SlideTouch measures slide and trigger movement from the values
		// cached here, and Update snaps them back to these values on release.
		cacheReturnPosition();
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		// PlayerPrefs.GetFloat returns 0 when the key has never been written, so on a first run
		// the else branch applies and the thumbstick direction becomes 1. Only an exact stored -1
		// selects the inverted setting, which SetThumbstick writes.
		float thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		if ( thumbstickDirection == -1f ) {
			cameraControlScript.thumbstickDirection = -1f;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
			regularThumbstick = false;
		}
		else {
			cameraControlScript.thumbstickDirection = 1f;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
			regularThumbstick = true;
		}
		animationFrameTime = 0.016f;
		slowMoFactor = 1f;
		chambered = true;
		// Parenting the muzzle flash to the gun body keeps it moving with the gun's animations.
		newMuzzleFlash.transform.parent = gunBody.transform;
		// load1's resting point anchors the row of loads; each later load sits
		// distanceBetweenBullets further along negative x. For example, load1 at x 0.05 and load2
		// at x 0.02 give a gap of 0.03, so load6 rests at 0.05 - 5 * 0.03 = -0.10.
		reloadReturnPosition = load1.transform.position;
		distanceBetweenBullets = load1.transform.position.x - load2.transform.position.x;
		// All six slots start holding a live round, matching ammo = 6.
		position1 = true;
		position2 = true;
		position3 = true;
		position4 = true;
		position5 = true;
		position6 = true;
		// Resets the time scale in case slow motion was still active when this scene was loaded.
		Time.timeScale = 1f;
		slowMoFactor = 1f;
		// Cached so Zoom can raise the reload collider by 0.09 when zooming in and put it back
		// when zooming out.
		reloadColliderPosition = reloadControlCollider.transform.position;
	}
	public virtual void AnimationTest() {
	}
	/// <summary>
	/// Plays a 32-frame strip across the shell texture: each step moves the offset by 1/32 =
	/// 0.03125, so frames 0 to 31 span the full width. The waits are multiplied by slowMoFactor,
	/// keeping the real-time length the same in slow motion. Afterwards the shell is hidden and the
	/// counters updated according to which load it was.
	/// </summary>
	public virtual IEnumerator AnimateShell( GameObject shell, int shellRef ) {
		yield return new WaitForSeconds(0f);
		float i = 0f;
		while ( (double)i < 32.0 ) {
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(i * 0.03125f, 0f));
			yield return new WaitForSeconds(0.016f * slowMoFactor);
			i += 1f;
		}
		// ammo and shellsInChamber are set to shellRef rather than incremented, which gives the
		// right count because Reload only exposes loads from ammo + 1 upward. Each case walks
		// positions 1 to shellRef - 1 and sets the first false one; if all are true it sets
		// position shellRef. For example, shellRef 4 with position1 and position2 true and
		// position3 false sets position3.
		switch ( shellRef ) {
		case 1:
			clipIndicator.texture = ammo1;
			load1.active = false;
			ammo = 1;
			shellsInChamber = 1;
			position1 = true;
			break;
		case 2:
			clipIndicator.texture = ammo2;
			load2.active = false;
			ammo = 2;
			shellsInChamber = 2;
			if ( position1 ) {
				position2 = true;
			}
			else {
				position1 = true;
			}
			break;
		case 3:
			clipIndicator.texture = ammo3;
			load3.active = false;
			ammo = 3;
			shellsInChamber = 3;
			if ( position1 ) {
				if ( position2 ) {
					position3 = true;
				}
				else {
					position2 = true;
				}
			}
			else {
				position1 = true;
			}
			break;
		case 4:
			clipIndicator.texture = ammo4;
			load4.active = false;
			ammo = 4;
			shellsInChamber = 4;
			if ( position1 ) {
				if ( position2 ) {
					if ( position3 ) {
						position4 = true;
					}
					else {
						position3 = true;
					}
				}
				else {
					position2 = true;
				}
			}
			else {
				position1 = true;
			}
			break;
		case 5:
			clipIndicator.texture = ammo5;
			load5.active = false;
			ammo = 5;
			shellsInChamber = 5;
			if ( position1 ) {
				if ( position2 ) {
					if ( position3 ) {
						if ( position4 ) {
							position5 = true;
						}
						else {
							position4 = true;
						}
					}
					else {
						position3 = true;
					}
				}
				else {
					position2 = true;
				}
			}
			else {
				position1 = true;
			}
			break;
		case 6:
			clipIndicator.texture = ammo6;
			load6.active = false;
			ammo = 6;
			shellsInChamber = 6;
			if ( position1 ) {
				if ( position2 ) {
					if ( position3 ) {
						if ( position4 ) {
							if ( position5 ) {
								position6 = true;
							}
							else {
								position5 = true;
							}
						}
						else {
							position4 = true;
						}
					}
					else {
						position3 = true;
					}
				}
				else {
					position2 = true;
				}
			}
			else {
				position1 = true;
			}
			break;
		}
	}
	/// <summary>
	/// Records the rest state of the moving parts: slide x in world and local space, hammer z
	/// angle, and trigger x in local and world space. The hammer angle is stored in an object
	/// field, so it is boxed here and unboxed with RuntimeServices.UnboxSingle in Update.
	/// </summary>
	public virtual void cacheReturnPosition() {
		slideReturnLocalPosition = slide.transform.localPosition.x;
		slideReturnPosition = slide.transform.position.x;
		hammerReturnPosition = hammer.transform.eulerAngles.z;
		localTriggerReturnPosition = trigger.transform.localPosition.x;
		triggerReturnPosition = trigger.transform.position.x;
	}
	/// <summary>
	/// Shake detection. Each axis keeps a low-pass average weighted 0.1 new to 0.9 old, and the
	/// distance of the raw reading from that average measures a sudden jolt. For example, with all
	/// averages at 0 and x jumping to 2.5, the x average becomes 0.25 and its delta is 2.25, which
	/// passes the 2.2 threshold if y and z stay steady.
	/// </summary>
	public virtual void FixedUpdate() {
		myAccelerometer1 = (Input.acceleration.x * 0.1f) + (myAccelerometer1 * 0.9f);
		myAccelerometer2 = (Input.acceleration.y * 0.1f) + (myAccelerometer2 * 0.9f);
		myAccelerometer3 = (Input.acceleration.z * 0.1f) + (myAccelerometer3 * 0.9f);
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		float shakeMagnitude = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
		// lastTime limits shake actions to one per half second, and it is updated whether or not
		// the action ran.
		if ( shakeMagnitude >= 2.2f && Time.time > lastTime + 0.5f ) {
			// A shake closes an open cylinder through Reload; with the cylinder closed it fires,
			// using the same guards as the fire button.
			if ( chamberOut ) {
				Reload();
			}
			else {
				if ( !isFiring && !isBusy ) {
					FireFromButton();
				}
			}
			lastTime = Time.time;
		}
	}
	/// <summary>
	/// Each frame, in order: check for unloading by device orientation, ease the camera, handle the
	/// back and menu keys, dispatch a new press, clean up on release, then feed a held touch to
	/// SlideTouch.
	/// </summary>
	public virtual void Update() {
		bool alwaysTrue = true;
		// Turning the device upside down empties an open cylinder: portrait upside down in the
		// normal view or portrait on the other side. unloadingShells stays true for a second
		// inside UnloadShells so the coroutine starts once, and slidingBullets blocks it while a
		// reload drag is in progress or in its hold time afterwards.
		if ( chamberOut && !unloadingShells && shellsInChamber > 0 ) {
			if ( Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown && viewNormal && !slidingBullets ) {
				StartCoroutine_Auto(UnloadShells());
			}
			if ( Input.deviceOrientation == DeviceOrientation.Portrait && !viewNormal && !slidingBullets ) {
				StartCoroutine_Auto(UnloadShells());
			}
		}
		if ( !zoomedIn ) {
			if ( mainCamera.transform.position != originalCameraPosition + new Vector3(0f, 0f, viewDifferentOffset) ) {
				// The rate is divided by slowMoFactor because Time.deltaTime shrinks with the time
				// scale. At 60 frames per second deltaTime is about 0.0167, giving 0.417; at time
				// scale 0.25 it is about 0.0042, and 0.104 / 0.25 gives the same 0.417, so the
				// camera eases at the same real speed.
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0f, viewHeightJumpOffset, viewDifferentOffset), ( Time.deltaTime * 25f ) / slowMoFactor);
			}
		}
		else {
			// While zoomed in only the depth is eased here; Zoom itself moves x and y during its
			// own animation.
			if ( mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset ) {
				float z = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, ( Time.deltaTime * 25f ) / slowMoFactor);
				Vector3 cameraPosition = cameraTransform.position;
				cameraPosition.z = z;
				cameraTransform.position = cameraPosition;
			}
		}
		// The back key only acts once firstTouch is set. The target scene name is stored under
		// LoadLevel before the Loading scene is loaded, the same as CheckBackToGunSelection does;
		// timeScale is reset first so slow motion does not carry over.
		if ( Input.GetKeyUp(KeyCode.Escape) && firstTouch ) {
			Time.timeScale = 1f;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		// Unlike CheckSettings this path does not check isBusy, so it can open or close the menu
		// while a shot is in progress.
		if ( Input.GetKeyUp(KeyCode.Menu) && firstTouch ) {
			audio.PlayOneShot(menuSound1);
			StartCoroutine_Auto(ToggleSettings());
		}
		// firstTouch is false until the first release (set further down), so the first press and
		// release after the scene starts are ignored.
		if ( Input.GetMouseButtonDown(0) && firstTouch ) {
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			// fingerPos is taken only at the moment of the press, so every HitTest in the Check
			// methods sees where the touch began, not where it is now.
			fingerPos = Input.mousePosition;
			// In the gun view every Check method tests its own target independently, so one press
			// can trigger more than one action if controls overlap. Raycasts against the 3D
			// controls are skipped while zoomed in. The settings branch has two layouts, chosen by
			// isAccessoriesMenu.
			if ( !isSettingsMenu ) {
				CheckTutorial();
				CheckOtherSide();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				if ( !zoomedIn ) {
					CheckColliders();
				}
			}
			else {
				if ( isAccessoriesMenu ) {
					CheckSilencer();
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
		}
		if ( Input.GetMouseButtonUp(0) ) {
			if ( firstTouch ) {
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				slideWentBack = false;
				// Navigation is switched back on at every release; the Check methods and
				// SlideTouch turn it off while a control is in use so the same touch does not also
				// move the camera.
				cameraControlScript.SetNavigate(true);
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				if ( !isSettingsMenu ) {
					// Ends a slide drag. With the cylinder closed it starts spinSpinSpin, which
					// only animates if the slide was pulled fully back during this touch
					// (canSpin).
					if ( userSliding == alwaysTrue ) {
						if ( !chamberOut ) {
							StartCoroutine_Auto(spinSpinSpin());
						}
						// The release volume comes from how far slideCalc went below zero:
						// -slideCalc clamped to 0..0.08 and divided by 0.08 gives 0..1. For
						// example, slideCalc -0.04 gives 0.04 / 0.08 = 0.5. slideCalc is a world x
						// position, not a distance from rest.
						float letGoVolume = -slideCalc;
						letGoVolume = Mathf.Clamp(letGoVolume, 0f, 0.08f);
						letGoVolume /= 0.08f;
						userSliding = false;
						audio.PlayOneShot(letGo, letGoVolume);
						hammerSoundHasTriggered = false;
						// Re-enables the colliders that SlideTouch switched off when the slide
						// drag began.
						allColliders.active = true;
						slideOffsetCalc = false;
						originalSlideTouch = Vector2.zero;
						clickSound = false;
						// The slide snaps straight back to its cached rest x rather than easing.
						float slideX = slideReturnPosition;
						Vector3 slidePosition = slide.transform.position;
						slidePosition.x = slideX;
						slide.transform.position = slidePosition;
					}
					// Clearing triggerOffsetCalc makes the next trigger drag take a new starting
					// point.
					if ( slidingTrigger ) {
						triggerOffsetCalc = false;
						triggerPulledBack = false;
						slidingTrigger = false;
					}
					// The next reload drag records a new starting x and bullet count; ReloadHold
					// clears slidingBullets after its delay, so shell unloading stays blocked
					// briefly after release.
					reloadOffsetCalc = false;
					StartCoroutine_Auto(ReloadHold());
					spinPositionTouched = false;
					// Loads that were not inserted (still ready) snap back to their resting slots,
					// spaced by distanceBetweenBullets; inserted ones are left to their Load
					// animation.
					if ( load1Ready ) {
						load1.transform.position = reloadReturnPosition;
					}
					if ( load2Ready ) {
						load2.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets, 0f, 0f);
					}
					if ( load3Ready ) {
						load3.transform.position = reloadReturnPosition - new Vector3(2f * distanceBetweenBullets, 0f, 0f);
					}
					if ( load4Ready ) {
						load4.transform.position = reloadReturnPosition - new Vector3(3f * distanceBetweenBullets, 0f, 0f);
					}
					if ( load5Ready ) {
						load5.transform.position = reloadReturnPosition - new Vector3(4f * distanceBetweenBullets, 0f, 0f);
					}
					if ( load6Ready ) {
						load6.transform.position = reloadReturnPosition - new Vector3(5f * distanceBetweenBullets, 0f, 0f);
					}
				}
				// After a shot, if the hammer has not been cocked again, the trigger and hammer
				// are snapped back to their cached rest values.
				if ( justFiredLol && !isCocked ) {
					float triggerX = localTriggerReturnPosition;
					Vector3 triggerPosition = trigger.transform.localPosition;
					triggerPosition.x = triggerX;
					trigger.transform.localPosition = triggerPosition;
					object hammerAngle = hammerReturnPosition;
					Vector3 hammerAngles = hammer.transform.localEulerAngles;
					hammerAngles.z = RuntimeServices.UnboxSingle(hammerAngle);
					hammer.transform.localEulerAngles = hammerAngles;
				}
				// Allows the trigger to be dragged again; SlideTouch clears this after a full pull
				// so one held touch fires only once.
				canSlideTrigger = true;
			}
			else {
				firstTouch = true;
			}
		}
		// While the finger is down, SlideTouch raycasts every frame so drags follow the finger.
		if ( Input.GetMouseButton(0) && firstTouch ) {
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
			if ( !isSettingsMenu ) {
				SlideTouch();
			}
		}
	}
	/// <summary>
	/// A new random slot 1 to 6 is chosen on every call (the integer Random.Range excludes 7), even
	/// when the animation below is skipped.
	/// </summary>
	public virtual IEnumerator spinSpinSpin() {
		chamberPosition = UnityEngine.Random.Range(1, 7);
		// Runs only when a full slide pull has set canSpin and no spin is playing; canSpin is
		// cleared at once so another pull is needed for the next spin.
		if ( !chamberSlideSpinning && canSpin ) {
			canSpin = false;
			chamberSlideSpinning = true;
			int frameStep = 0;
			if ( viewNormal ) {
				int j = 0;
				GameObject[] frames = chamberFrames;
				int frameLength = frames.Length;
				// Each step hides frame j and shows frame (frameStep + 1) % 5, so the array needs
				// at least five elements. With five frames: hide 0 show 1, hide 1 show 2, hide 2
				// show 3, hide 3 show 4, hide 4 show 0, ending with frame 0 visible. The same
				// pattern appears in PrepFireGun and FireGun.
				while ( j < frameLength ) {
					frames[j].renderer.enabled = false;
					chamberFrames[( frameStep + 1 ) % 5].renderer.enabled = true;
					frameStep++;
					yield return new WaitForSeconds(0.016f);
					j++;
				}
			}
			else {
				int k = 0;
				GameObject[] framesOS = chamberFramesOS;
				int framesOSLength = framesOS.Length;
				while ( k < framesOSLength ) {
					framesOS[k].renderer.enabled = false;
					chamberFramesOS[( frameStep + 1 ) % 5].renderer.enabled = true;
					frameStep++;
					yield return new WaitForSeconds(0.016f);
					k++;
				}
			}
			audio.PlayOneShot(emptyClick);
			slideComingBack = false;
			chamberSlideSpinning = false;
		}
	}
	/// <summary>
	/// Same scene change as the back key: restore time scale, store GunSelection3 under LoadLevel,
	/// then load the Loading scene.
	/// </summary>
	public virtual void CheckBackToGunSelection() {
		if ( GUIControlSelectGun.guiTexture.HitTest(fingerPos) ) {
			Time.timeScale = 1f;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}
	/// <summary>
	/// A press is ignored while a zoom animation is still running.
	/// </summary>
	public virtual void CheckZoom() {
		if ( GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming ) {
			StartCoroutine_Auto(Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}
	/// <summary>
	/// Cycles the camera between three states by field of view: normal at 18.25, zoomed in at 9.175
	/// and zoomed out at 27.75. Zoomed out returns to normal, zoomed in returns to zoomed out when
	/// silenced and to normal otherwise, and normal goes to zoomed in. zooming is true for the
	/// duration so CheckZoom and SlideTouch hold off.
	/// </summary>
	public virtual IEnumerator Zoom() {
		if ( zoomedOut ) {
			zooming = true;
			zoomedOut = false;
			cameraControlScript.zoomedOut = false;
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			if ( silenced ) {
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
			}
			// Steps the field of view down by 1 from 27.75 while above 19: 27.75, 26.75 down to
			// 19.75, nine frames, then snaps to 18.25. Each wait is 0.016 * slowMoFactor.
			for ( float num = 27.75f; (double)num > 19.0; num -= 1f ) {
				mainCamera.fieldOfView = num;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(1f, 0f, 0f), ( Time.deltaTime * 25f ) / slowMoFactor);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			// zoomedIn is not set in this branch, so the camera ends in the normal state.
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		}
		else {
			if ( zoomedIn ) {
				if ( silenced ) {
					zooming = true;
					zoomedIn = false;
					zoomedOut = true;
					cameraControlScript.zoomedIn = false;
					cameraControlScript.zoomedOut = true;
					cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
					GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
					for ( float num2 = 9f; (double)num2 < 27.0; num2 += 1f ) {
						mainCamera.fieldOfView = num2;
						cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, 0f, 0f), ( Time.deltaTime * 25f ) / slowMoFactor);
						yield return new WaitForSeconds(0.016f * slowMoFactor);
					}
					mainCamera.fieldOfView = 27.75f;
					reloadControlCollider.transform.position = reloadColliderPosition;
					zooming = false;
				}
				else {
					zooming = true;
					zoomedIn = false;
					cameraControlScript.zoomedIn = false;
					cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
					GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
					for ( float num3 = 9f; (double)num3 < 18.0; num3 += 1f ) {
						mainCamera.fieldOfView = num3;
						yield return new WaitForSeconds(0.016f * slowMoFactor);
					}
					mainCamera.fieldOfView = 18.25f;
					reloadControlCollider.transform.position = reloadColliderPosition;
					zooming = false;
				}
			}
			else {
				if ( isTutorialOn ) {
					ToggleTutorialObjects();
				}
				zooming = true;
				zoomedIn = true;
				cameraControlScript.zoomedIn = true;
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
				GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
				for ( float num4 = 18.2f; (double)num4 > 10.0; num4 -= 1f ) {
					mainCamera.fieldOfView = num4;
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.1f, 0.0263364f, viewDifferentOffset), ( Time.deltaTime * 25f ) / slowMoFactor);
					yield return new WaitForSeconds(0.016f * slowMoFactor);
				}
				mainCamera.fieldOfView = 9.175f;
				// Raises the reload collider while zoomed in; the two zoom-out branches put it
				// back at reloadColliderPosition.
				reloadControlCollider.transform.position = reloadColliderPosition + new Vector3(0f, 0.09f, 0f);
				zooming = false;
			}
		}
	}
	/// <summary>
	/// Goes straight from the normal view to zoomed out, used when a silencer is attached in the
	/// normal view. The field of view rises from 18.25 in steps of 1 while below 27, nine frames,
	/// then snaps to 27.75. Unlike Zoom, the lerp rate here is not divided by slowMoFactor.
	/// </summary>
	public virtual IEnumerator SilencerZoom() {
		zooming = true;
		zoomedIn = false;
		zoomedOut = true;
		cameraControlScript.zoomedIn = false;
		cameraControlScript.zoomedOut = true;
		cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
		for ( float num = 18.25f; (double)num < 27.0; num += 1f ) {
			mainCamera.fieldOfView = num;
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, 0f, 0f), Time.deltaTime * 25f);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
		mainCamera.fieldOfView = 27.75f;
		zooming = false;
	}
	public virtual void CheckSlowMo() {
		if ( slowMoGUI.guiTexture.HitTest(fingerPos) ) {
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}
	/// <summary>
	/// Toggles slow motion. Time.timeScale and slowMoFactor are both set to 0.25, and waits written
	/// as 0.016 * slowMoFactor stay the same in real time: 0.004 scaled seconds at time scale 0.25
	/// last 0.016 real seconds. Audio pitch, the touch pad's factor, the camera speed and the
	/// sprite frame time change with it.
	/// </summary>
	public virtual void SlowMo() {
		if ( isSlowMo ) {
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1f;
			slowMoGUI.guiTexture.texture = fastMo2DTexture;
			audio.pitch = 1f;
			Time.timeScale = 1f;
			slowMoFactor = 1f;
			cameraControlScript.speed = 1f;
			// Leaving slow motion sets the frame time to 0.02, not the 0.016 used at start, and
			// 0.008 is used inside slow motion.
			animationFrameTime = 0.02f;
		}
		else {
			audio.PlayOneShot(menuSound2);
			isSlowMo = true;
			newMuzzleAnimationScript.isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			slowMoGUI.guiTexture.texture = slowMo2DTexture;
			Time.timeScale = 0.25f;
			slowMoFactor = 0.25f;
			audio.pitch = 0.75f;
			cameraControlScript.speed = 2f;
			animationFrameTime = 0.008f;
		}
	}
	public virtual void CheckLimitedAmmo() {
		if ( unlimitedAmmoGUI.guiTexture.HitTest(fingerPos) ) {
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}
	/// <summary>
	/// Turning unlimited ammo on refills to 6 with all slots live and refreshes the indicator.
	/// Turning it off leaves the current ammo and slots as they are.
	/// </summary>
	public virtual void LimitAmmo() {
		if ( unlimitedAmmo ) {
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture;
		}
		else {
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.guiTexture.texture = unlimitedAmmoTexture;
			ammo = 6;
			position1 = true;
			position2 = true;
			position3 = true;
			position4 = true;
			position5 = true;
			position6 = true;
			UpdateClip();
		}
	}
	public virtual void CheckThumbstick() {
		if ( thumbstickControlGUI.guiTexture.HitTest(fingerPos) ) {
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}
	/// <summary>
	/// The choice is saved under thumbstickDirection, which Start reads on the next load; -1 means
	/// inverted.
	/// </summary>
	public virtual void SetThumbstick() {
		if ( regularThumbstick ) {
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1f);
			cameraControlScript.thumbstickDirection = -1f;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		}
		else {
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1f);
			cameraControlScript.thumbstickDirection = 1f;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
		}
	}
	public virtual void CheckAccessories() {
	}
	/// <summary>
	/// Switches the open settings panel to its accessories layout; while isAccessoriesMenu is true,
	/// Update routes presses to the accessories checks instead of slow motion, ammo and thumbstick.
	/// </summary>
	public virtual void ChooseAccessories() {
		isAccessoriesMenu = true;
		audio.PlayOneShot(menuSound2);
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		accessoriesMenuGUI.guiTexture.enabled = true;
		silencerAttachedGUI.guiTexture.enabled = true;
	}
	public virtual void CheckSilencer() {
	}
	/// <summary>
	/// The camera state follows the silencer. Attaching in the normal view widens through
	/// SilencerZoom; attaching while zoomed in runs Zoom, which now sees silenced and goes to
	/// zoomed out. Detaching while zoomed out runs Zoom's zoomed-out branch back to normal.
	/// silenced is set before Zoom starts because a started coroutine runs up to its first yield
	/// immediately.
	/// </summary>
	public virtual void ToggleSilencer() {
		if ( silenced ) {
			silenced = false;
			cameraControlScript.silenced = false;
			audio.PlayOneShot(menuSound1);
			silencerAttachedGUI.guiTexture.texture = silencerDetachedTexture;
			silencer.active = false;
			if ( !zoomedIn && !zoomedOut ) {
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
				StartCoroutine_Auto(ReturnCamera());
			}
			if ( zoomedOut ) {
				StartCoroutine_Auto(Zoom());
			}
		}
		else {
			silenced = true;
			cameraControlScript.silenced = true;
			audio.PlayOneShot(menuSound2);
			silencerAttachedGUI.guiTexture.texture = silencerAttachedTexture;
			silencer.active = true;
			if ( !zoomedIn && !zoomedOut ) {
				StartCoroutine_Auto(SilencerZoom());
			}
			if ( zoomedIn ) {
				StartCoroutine_Auto(Zoom());
			}
		}
	}
	/// <summary>
	/// Eases the camera 31 times toward its original position, one step every 0.016 * slowMoFactor
	/// seconds.
	/// </summary>
	public virtual IEnumerator ReturnCamera() {
		for ( int i = 1; i < 32; i++ ) {
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25f);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
	}
	/// <summary>
	/// A press is ignored while a turn to the other side is already running.
	/// </summary>
	public virtual void CheckOtherSide() {
		if ( otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide ) {
			StartCoroutine_Auto(ToggleOtherSide());
		}
	}
	/// <summary>
	/// Turns the view around the gun in two phases. The offsets are first set to 1.62 and 0.175 so
	/// Update's easing pulls the camera out and up; after 0.25 * slowMoFactor seconds the renderers
	/// for the other side are swapped in, the camera is rotated to y 180 or back to 0, and the
	/// final offset is set. movingToOtherSide stays true 0.2 seconds longer, blocking the slide and
	/// hammer controls and another turn.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide() {
		movingToOtherSide = true;
		if ( viewNormal ) {
			viewNormal = false;
			viewDifferentOffset = 1.62f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBack.renderer.enabled = true;
			triggerGuardOS.renderer.enabled = true;
			slideOS.renderer.enabled = true;
			int i = 0;
			GameObject[] frames = chamberFrames;
			int frameLength = frames.Length;
			while ( i < frameLength ) {
				frames[i].renderer.enabled = false;
				i++;
			}
			int j = 0;
			GameObject[] framesOS = chamberFramesOS;
			int framesOSLength = framesOS.Length;
			while ( j < framesOSLength ) {
				framesOS[j].renderer.enabled = true;
				j++;
			}
			slide.renderer.enabled = false;
			gunBody.renderer.enabled = false;
			triggerGuard.renderer.enabled = false;
			if ( isTutorialOn ) {
				TutorialStep(tutorialStep);
			}
			// The unload animation's parent moves to z 0.7 on the other side and back to 0 in the
			// normal view.
			unloadParent.transform.localPosition = new Vector3(0f, 0f, 0.7f);
			int angleY = 180;
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = (float)angleY;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 3.281828f;
			viewHeightJumpOffset = 0f;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
		else {
			viewNormal = true;
			viewDifferentOffset = 1.62f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			// The closed-cylinder frames are restored only when the cylinder is shut; with it
			// open, the frames stay as they were.
			if ( !chamberOut ) {
				int l = 0;
				GameObject[] framesNormal = chamberFrames;
				int framesNormalLength = framesNormal.Length;
				while ( l < framesNormalLength ) {
					framesNormal[l].renderer.enabled = true;
					l++;
				}
				int k = 0;
				GameObject[] framesOS = chamberFramesOS;
				int framesOSLength = framesOS.Length;
				while ( k < framesOSLength ) {
					framesOS[k].renderer.enabled = false;
					k++;
				}
			}
			gunBack.renderer.enabled = false;
			gunBody.renderer.enabled = true;
			triggerGuard.renderer.enabled = true;
			slide.renderer.enabled = true;
			triggerGuardOS.renderer.enabled = false;
			slideOS.renderer.enabled = false;
			if ( isTutorialOn ) {
				TutorialStep(tutorialStep);
			}
			unloadParent.transform.localPosition = new Vector3(0f, 0f, 0f);
			int angleY = 0;
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = (float)angleY;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 0f;
			viewHeightJumpOffset = 0f;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
	}
	/// <summary>
	/// Only opens the menu; closing goes through CheckCloseSettings. isBusy prevents a second
	/// toggle before ToggleSettings has finished its frame.
	/// </summary>
	public virtual void CheckSettings() {
		if ( GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy ) {
			StartCoroutine_Auto(ToggleSettings());
		}
	}
	/// <summary>
	/// isBusy stays true for one frame, which also blocks firing and settings presses in that
	/// frame. Opening the menu resets it to the main layout and switches the tutorial off; closing
	/// shows the other-side button again.
	/// </summary>
	public virtual IEnumerator ToggleSettings() {
		isBusy = true;
		if ( isSettingsMenu ) {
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
		else {
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			isAccessoriesMenu = false;
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled = true;
			accessoriesMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;
			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;
			if ( isTutorialOn ) {
				ToggleTutorialObjects();
			}
		}
		yield return null;
		isBusy = false;
	}
	public virtual void CheckCloseSettings() {
		// Closes when the press lands outside the settings panel while the menu is open, unless it
		// is on the select-gun control, or when it is on the close control itself.
		if ( ( !settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos) ) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos) ) {
			StartCoroutine_Auto(ToggleSettings());
		}
	}
	public virtual void CheckTutorial() {
		if ( GUITutorialButton.guiTexture.HitTest(fingerPos) ) {
			ToggleTutorialObjects();
		}
	}
	/// <summary>
	/// Turning the tutorial on first leaves slow motion and returns the camera to the normal view:
	/// a silenced, zoomed-out camera is reset by removing the silencer, and a zoomed-in one by
	/// Zoom. It then shows the hints for the remembered tutorialStep. Turning it off fades out each
	/// hint that is showing.
	/// </summary>
	public virtual void ToggleTutorialObjects() {
		if ( !isTutorialOn ) {
			if ( isSlowMo ) {
				SlowMo();
			}
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.enabled = true;
			if ( silenced ) {
				if ( zoomedOut ) {
					ToggleSilencer();
				}
				else {
					if ( zoomedIn ) {
						StartCoroutine_Auto(Zoom());
					}
				}
			}
			else {
				if ( zoomedIn ) {
					StartCoroutine_Auto(Zoom());
				}
			}
			TutorialStep(tutorialStep);
		}
		else {
			isTutorialOn = false;
			tutorialText.enabled = false;
			TutorialArrow.enabled = false;
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
			if ( TutorialTrigger.enabled ) {
				StartCoroutine_Auto(FadeOut(TutorialTrigger));
			}
			if ( TutorialChamber.enabled ) {
				StartCoroutine_Auto(FadeOut(TutorialChamber));
			}
			if ( TutorialHammer.enabled ) {
				StartCoroutine_Auto(FadeOut(TutorialHammer));
			}
			if ( TutorialArrow.enabled ) {
				StartCoroutine_Auto(FadeOut(TutorialArrow));
			}
		}
	}
	/// <summary>
	/// Eases the arrow's x toward arrowDestination at deltaTime * 4 / slowMoFactor each 0.016
	/// seconds, for as long as the tutorial is on and at step 4. arrowAnimating lets TutorialStep
	/// avoid starting a second loop.
	/// </summary>
	public virtual IEnumerator AnimateArrow() {
		TutorialArrow.enabled = true;
		Transform arrowTransform = TutorialArrow.transform;
		arrowAnimating = true;
		while ( tutorialStep == 4 && isTutorialOn ) {
			float arrowX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, ( Time.deltaTime * 4f ) / slowMoFactor);
			Vector3 arrowPosition = arrowTransform.position;
			arrowPosition.x = arrowX;
			arrowTransform.position = arrowPosition;
			yield return new WaitForSeconds(0.016f);
		}
		arrowAnimating = false;
	}
	/// <summary>
	/// The active texture is shown whenever the button is pressed, even if the shot is refused;
	/// Update restores the inactive texture on release.
	/// </summary>
	public virtual void CheckFireButton() {
		if ( GUIFireButton.guiTexture.HitTest(fingerPos) ) {
			if ( !isBusy && !isFiring ) {
				FireFromButton();
				cameraControlScript.SetNavigate(false);
			}
			GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
		}
	}
	/// <summary>
	/// canNowShoot is cleared when PrepFireGun starts and set again 0.12 seconds after FireGun
	/// finishes, so repeated presses cannot overlap shots.
	/// </summary>
	public virtual void FireFromButton() {
		if ( !isBusy && !isFiring && canNowShoot ) {
			StartCoroutine_Auto(PrepFireGun());
		}
	}
	/// <summary>
	/// When needsBump is set, one press clears it and runs Bump instead of opening or closing the
	/// cylinder.
	/// </summary>
	public virtual void CheckReloadButton() {
		if ( GUIControlReload.guiTexture.HitTest(fingerPos) ) {
			if ( !needsBump ) {
				cameraControlScript.SetNavigate(false);
				Reload();
			}
			else {
				needsBump = false;
				Bump();
			}
		}
	}
	/// <summary>
	/// In the normal view, steps the closed-cylinder frames down from index 4: hide 4 show 3, hide
	/// 3 show 2, hide 2 show 1, hide 1 show 0, then one frame later hides 0, leaving none visible.
	/// The second loop hides and shows chamberFramesOS[0] four times, so it ends visible.
	/// reloadColl is turned on in either view.
	/// </summary>
	public virtual IEnumerator HideChamber() {
		if ( viewNormal ) {
			int framesVar = 4;
			for ( int u = 0; u < 4; u++ ) {
				yield return new WaitForSeconds(0.033f);
				chamberFrames[framesVar].renderer.enabled = false;
				framesVar--;
				chamberFrames[framesVar].renderer.enabled = true;
				if ( framesVar == 0 ) {
					yield return null;
					chamberFrames[framesVar].renderer.enabled = false;
				}
			}
			yield return null;
			int framesVarOS = 0;
			for ( int i = 0; i < 4; i++ ) {
				yield return new WaitForSeconds(0.033f);
				chamberFramesOS[framesVarOS].renderer.enabled = false;
				framesVar++;
				chamberFramesOS[framesVarOS].renderer.enabled = true;
			}
		}
		reloadColl.active = true;
	}
	/// <summary>
	/// Reverse of HideChamber after a 0.2 * slowMoFactor delay: the open frames step 0 to 4 and
	/// frame 4 is then hidden, and the closed frames step 0 to 4, ending with chamberFrames[4]
	/// visible. reloadColl is turned off in either view.
	/// </summary>
	public virtual IEnumerator ShowChamber() {
		if ( viewNormal ) {
			yield return new WaitForSeconds(0.2f * slowMoFactor);
			int framesVarOS = 0;
			for ( int u = 0; u < 4; u++ ) {
				yield return new WaitForSeconds(0.033f);
				chamberFramesOS[framesVarOS].renderer.enabled = false;
				framesVarOS++;
				chamberFramesOS[framesVarOS].renderer.enabled = true;
				if ( framesVarOS == 4 ) {
					yield return null;
					chamberFramesOS[framesVarOS].renderer.enabled = false;
				}
			}
			yield return null;
			int framesVar = 0;
			for ( int i = 0; i < 4; i++ ) {
				yield return new WaitForSeconds(0.033f);
				chamberFrames[framesVar].renderer.enabled = false;
				framesVar++;
				chamberFrames[framesVar].renderer.enabled = true;
			}
		}
		reloadColl.active = false;
	}
	/// <summary>
	/// Toggles the cylinder open or closed, refused while isFiring is set by TriggerHold. Closing
	/// hides every load and resets its texture offset, and sets chambered only when ammo is above
	/// zero. Opening lines the loads up at their resting slots and shows only those for empty
	/// slots.
	/// </summary>
	public virtual void Reload() {
		if ( !isFiring ) {
			if ( chamberOut ) {
				if ( ammo == 0 ) {
					TutorialStep(3);
				}
				else {
					TutorialStep(1);
				}
				audio.PlayOneShot(closeChamberSound);
				chamberOut = false;
				isCocked = false;
				if ( ammo > 0 ) {
					chambered = true;
				}
				if ( !isSlowMo ) {
					gunBody.animation.Play("CloseChamber");
				}
				else {
					gunBody.animation.Play("CloseFast");
				}
				load1.active = false;
				load2.active = false;
				load3.active = false;
				load4.active = false;
				load5.active = false;
				load6.active = false;
				load1.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
				load2.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
				load3.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
				load4.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
				load5.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
				load6.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
				StartCoroutine_Auto(ShowChamber());
			}
			else {
				if ( ammo < 6 ) {
					TutorialStep(4);
				}
				else {
					TutorialStep(5);
				}
				load1.transform.position = reloadReturnPosition;
				load2.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets, 0f, 0f);
				load3.transform.position = reloadReturnPosition - new Vector3(2f * distanceBetweenBullets, 0f, 0f);
				load4.transform.position = reloadReturnPosition - new Vector3(3f * distanceBetweenBullets, 0f, 0f);
				load5.transform.position = reloadReturnPosition - new Vector3(4f * distanceBetweenBullets, 0f, 0f);
				load6.transform.position = reloadReturnPosition - new Vector3(5f * distanceBetweenBullets, 0f, 0f);
				audio.PlayOneShot(openChamberSound);
				chamberOut = true;
				isCocked = false;
				if ( !isSlowMo ) {
					gunBody.animation.Play("OpenChamber");
				}
				else {
					gunBody.animation.Play("OpenFast");
				}
				StartCoroutine_Auto(HideChamber());
				// ammo N shows load(N + 1) to load6 and marks them ready; for example ammo 2 shows
				// load3 to load6. ammo 6 or 7 matches no case and no load is shown.
				switch ( ammo ) {
				case 0:
					load1.active = true;
					load2.active = true;
					load3.active = true;
					load4.active = true;
					load5.active = true;
					load6.active = true;
					load1Ready = true;
					load2Ready = true;
					load3Ready = true;
					load4Ready = true;
					load5Ready = true;
					load6Ready = true;
					break;
				case 1:
					load2.active = true;
					load3.active = true;
					load4.active = true;
					load5.active = true;
					load6.active = true;
					load2Ready = true;
					load3Ready = true;
					load4Ready = true;
					load5Ready = true;
					load6Ready = true;
					break;
				case 2:
					load3.active = true;
					load4.active = true;
					load5.active = true;
					load6.active = true;
					load3Ready = true;
					load4Ready = true;
					load5Ready = true;
					load6Ready = true;
					break;
				case 3:
					load4.active = true;
					load5.active = true;
					load6.active = true;
					load4Ready = true;
					load5Ready = true;
					load6Ready = true;
					break;
				case 4:
					load5.active = true;
					load6.active = true;
					load5Ready = true;
					load6Ready = true;
					break;
				case 5:
					load6.active = true;
					load6Ready = true;
					break;
				}
			}
		}
	}
	/// <summary>
	/// Sets ammo to 7 and shows the full indicator. Rewind before Play restarts the clip from its
	/// first frame even if it is already playing.
	/// </summary>
	public virtual void Bump() {
		ammo = 7;
		audio.PlayOneShot(reload3);
		clipIndicator.texture = ammo6;
		if ( !topLock ) {
			gunBody.animation.Rewind("Bump");
			gunBody.animation.Play("Bump");
		}
		else {
			gunBody.animation.Rewind("BumpToplock");
			gunBody.animation.Play("BumpToplock");
		}
	}
	/// <summary>
	/// Raycasts up to 5 units from the touch; only one collider is hit per ray. ChamberControl
	/// opens or closes the cylinder only from the other side. HammerControl toggles the hammer, and
	/// on cocking the tutorial moves to step 2 when a round is chambered and to step 3 otherwise.
	/// Nothing happens while isFiring is set.
	/// </summary>
	public virtual void CheckColliders() {
		if ( !isFiring ) {
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit raycastHit = default(RaycastHit);
			if ( Physics.Raycast(ray, out raycastHit, 5f) ) {
				if ( raycastHit.collider.name == "ChamberControl" && !viewNormal ) {
					Reload();
				}
				if ( raycastHit.collider.name == "HammerControl" && !movingToOtherSide ) {
					if ( !isCocked ) {
						hammerSoundHasTriggered = true;
						isCocked = true;
						hammerBackZoom = true;
						audio.PlayOneShot(pullBack);
						gunBody.animation.Play("HammerBack");
						if ( chambered ) {
							TutorialStep(2);
						}
						else {
							TutorialStep(3);
						}
					}
					else {
						hammerSoundHasTriggered = false;
						isCocked = false;
						hammerBackZoom = false;
						audio.PlayOneShot(pullBack);
						gunBody.animation.Play("HammerForward");
					}
				}
			}
		}
	}
	/// <summary>
	/// Turns the cylinder one slot: chamberPosition % 6 + 1 maps 1..5 to 2..6 and 6 back to 1. The
	/// position advances even when the hammer is already cocked, but only an uncocked hammer
	/// re-reads the slot's flag into chambered and plays the turn animation.
	/// </summary>
	public virtual IEnumerator PrepFireGun() {
		canNowShoot = false;
		if ( !chamberOut ) {
			chamberPosition = chamberPosition % 6 + 1;
			if ( !isCocked ) {
				// During a trigger drag SlideTouch is already setting the hammer angle, so the
				// HammerBack clip is not played.
				if ( !slidingTrigger ) {
					gunBody.animation.Play("HammerBack");
				}
				isCocked = true;
				switch ( chamberPosition ) {
				case 1:
					if ( position1 ) {
						chambered = true;
					}
					else {
						chambered = false;
					}
					break;
				case 2:
					if ( position2 ) {
						chambered = true;
					}
					else {
						chambered = false;
					}
					break;
				case 3:
					if ( position3 ) {
						chambered = true;
					}
					else {
						chambered = false;
					}
					break;
				case 4:
					if ( position4 ) {
						chambered = true;
					}
					else {
						chambered = false;
					}
					break;
				case 5:
					if ( position5 ) {
						chambered = true;
					}
					else {
						chambered = false;
					}
					break;
				case 6:
					if ( position6 ) {
						chambered = true;
					}
					else {
						chambered = false;
					}
					break;
				}
				int frameStep = 0;
				if ( viewNormal ) {
					int i = 0;
					GameObject[] frames = chamberFrames;
					int frameLength = frames.Length;
					while ( i < frameLength ) {
						frames[i].renderer.enabled = false;
						chamberFrames[( frameStep + 1 ) % 5].renderer.enabled = true;
						frameStep++;
						yield return new WaitForSeconds(0.016f);
						i++;
					}
				}
				else {
					int j = 0;
					GameObject[] framesOS = chamberFramesOS;
					int framesOSLength = framesOS.Length;
					while ( j < framesOSLength ) {
						framesOS[j].renderer.enabled = false;
						chamberFramesOS[( frameStep + 1 ) % 5].renderer.enabled = true;
						frameStep++;
						yield return new WaitForSeconds(0.016f);
						j++;
					}
				}
			}
		}
		else {
			// With the cylinder open the hammer is just marked cocked; FireGun then takes its
			// empty branch and only clicks.
			isCocked = true;
		}
		// No shot if the slide was pulled fully back during this touch; Update clears
		// slideWentBack on release.
		if ( !slideWentBack ) {
			StartCoroutine_Auto(FireGun());
		}
	}
	/// <summary>
	/// justFiredLol is false during the shot and true afterwards; Update uses it with isCocked to
	/// snap trigger and hammer back on release.
	/// </summary>
	public virtual IEnumerator FireGun() {
		justFiredLol = false;
		if ( ammo == 1 ) {
			TutorialStep(3);
		}
		// On a shot with the tutorial on, the trigger hint fades out, and from step 1 the tutorial
		// jumps to step 2 with skipOne set so TutorialStep does not fade the trigger hint back in.
		if ( isTutorialOn && !firstBulletFired ) {
			firstBulletFired = false;
			StartCoroutine_Auto(FadeOut(TutorialTrigger));
			if ( tutorialStep == 1 ) {
				skipOne = true;
				TutorialStep(2);
			}
		}
		if ( !isCocked ) {
			audio.PlayOneShot(closeChamberSound);
		}
		else {
			// A live round needs the hammer cocked, the slot loaded and the cylinder closed.
			// Clearing its position flag makes a later turn read the slot as empty, and
			// spentShellsInChamber tells UnloadShells how many casings to draw as fired.
			if ( chambered && !chamberOut && ammo > 0 ) {
				switch ( chamberPosition ) {
				case 1:
					position1 = false;
					break;
				case 2:
					position2 = false;
					break;
				case 3:
					position3 = false;
					break;
				case 4:
					position4 = false;
					break;
				case 5:
					position5 = false;
					break;
				case 6:
					position6 = false;
					break;
				}
				if ( ammo > 0 ) {
					ammo--;
					spentShellsInChamber++;
					UpdateClip();
				}
				isCocked = false;
				// TriggerHold keeps isFiring true for 0.5 scaled seconds, which blocks Reload, the
				// hammer and chamber controls, the fire button and shake firing.
				StartCoroutine_Auto(TriggerHold());
				gunBody.animation.Play("HammerForward");
				gunBody.animation.Rewind("Fire");
				gunBody.animation.Play("Fire");
				// The flash and shot sound come 0.005 seconds after the Fire animation restarts,
				// and the cylinder frames cycle 0.045 seconds later.
				yield return new WaitForSeconds(0.005f);
				Flash();
				yield return new WaitForSeconds(0.045f);
				int frameStep = 0;
				if ( viewNormal ) {
					int i = 0;
					GameObject[] frames = chamberFrames;
					int frameLength = frames.Length;
					while ( i < frameLength ) {
						frames[i].renderer.enabled = false;
						chamberFrames[( frameStep + 1 ) % 5].renderer.enabled = true;
						frameStep++;
						yield return new WaitForSeconds(0.016f);
						i++;
					}
				}
				else {
					int j = 0;
					GameObject[] framesOS = chamberFramesOS;
					int framesOSLength = framesOS.Length;
					while ( j < framesOSLength ) {
						framesOS[j].renderer.enabled = false;
						chamberFramesOS[( frameStep + 1 ) % 5].renderer.enabled = true;
						frameStep++;
						yield return new WaitForSeconds(0.016f);
						j++;
					}
				}
			}
			else {
				isCocked = false;
				gunBody.animation.Play("HammerForward");
				audio.PlayOneShot(emptyClick);
			}
		}
		justFiredLol = true;
		shoopDaWoop = false;
		userSliding = false;
		// A 0.12-second cooldown before the next shot may start.
		yield return new WaitForSeconds(0.12f);
		canNowShoot = true;
	}
	public virtual void EjectShell() {
	}
	/// <summary>
	/// Walks an 8 by 8 grid of sprite frames: each column is 0.125 across and each row 0.0625
	/// further down, so eight rows span half the texture height. The first pass steps columns by 1
	/// + fast, so fast = 0 shows 64 frames and fast = 1 shows 32; the second pass always shows
	/// every other column, 32 frames. Each frame lasts animationFrameTime.
	/// </summary>
	public virtual IEnumerator ShellSpin( GameObject shell, int fast ) {
		yield return new WaitForSeconds(0.02f);
		float j = 0f;
		float i;
		while ( (double)j < 8.0 ) {
			i = 0f;
			while ( (double)i < 8.0 ) {
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i = i + 1f + (float)fast;
			}
			j += 1f;
		}
		j = 0f;
		while ( (double)j < 8.0 ) {
			i = 0f;
			while ( (double)i < 8.0 ) {
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i += 2f;
			}
			j += 1f;
		}
	}
	/// <summary>
	/// Maps ammo 0 to 6 to the indicator texture; other values such as 7 leave it unchanged. With
	/// unlimited ammo, reaching 1 sets ammo to 7 and refills every slot, so the next shot drops it
	/// to 6. For example, firing at 2 gives 1, shows ammo1, and sets 7; the next shot gives 6 and
	/// shows ammo6.
	/// </summary>
	public virtual void UpdateClip() {
		switch ( ammo ) {
		case 0:
			clipIndicator.texture = ammo0;
			break;
		case 1:
			clipIndicator.texture = ammo1;
			if ( unlimitedAmmo ) {
				ammo = 7;
				position1 = true;
				position2 = true;
				position3 = true;
				position4 = true;
				position5 = true;
				position6 = true;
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
		}
	}
	/// <summary>
	/// Resetting animationIndex to 0 restarts the muzzle flash animation from its first frame on
	/// every unsilenced shot.
	/// </summary>
	public virtual void Flash() {
		if ( !silenced ) {
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			audio.PlayOneShot(gunShot);
		}
		else {
			audio.PlayOneShot(silencedGunShot);
		}
	}
	public virtual void EjectBullet() {
	}
	/// <summary>
	/// Same frame walk as ShellSpin, with every vertical offset raised by 0.5.
	/// </summary>
	public virtual IEnumerator BulletSpin( GameObject bullet, int fast ) {
		yield return new WaitForSeconds(0.02f);
		float j = 0f;
		float i;
		while ( (double)j < 8.0 ) {
			i = 0f;
			while ( (double)i < 8.0 ) {
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5f + j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i = i + 1f + (float)fast;
			}
			j += 1f;
		}
		j = 0f;
		while ( (double)j < 8.0 ) {
			i = 0f;
			while ( (double)i < 8.0 ) {
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5f + j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i += 2f;
			}
			j += 1f;
		}
	}
	/// <summary>
	/// isFiring lasts 0.5 and slideHold a further 0.2 seconds of scaled time, so in slow motion at
	/// scale 0.25 they last 2 and 2.8 real seconds.
	/// </summary>
	public virtual IEnumerator TriggerHold() {
		isFiring = true;
		slideHold = true;
		yield return new WaitForSeconds(0.5f);
		isFiring = false;
		yield return new WaitForSeconds(0.2f);
		slideHold = false;
	}
	public virtual void CheckSlide() {
	}
	public virtual void SetFilteredTexture( Texture2D newTexture ) {
	}
	/// <summary>
	/// Called every frame while the finger is down. One ray picks at most one collider, so at most
	/// one of the four control branches acts per frame.
	/// </summary>
	public virtual void SlideTouch() {
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit raycastHit = default(RaycastHit);
		if ( Physics.Raycast(ray, out raycastHit, 5f) ) {
			// The first contact with the spin control records its height; moving below that height
			// with the cylinder open starts one SpinChamber, guarded by chamberSpinning.
			if ( raycastHit.collider.name == "SpinControl" ) {
				if ( !spinPositionTouched ) {
					spinPositionTouched = true;
					spinTouch = raycastHit.point.y;
				}
				if ( raycastHit.point.y < spinTouch && !chamberSpinning && chamberOut ) {
					chamberSpinning = true;
					StartCoroutine_Auto(SpinChamber());
				}
			}
			// The trigger drag is measured from the x of first contact and added to the trigger's
			// cached rest x. The trigger only moves between -0.128 and rest, and the hammer
			// follows at 1730 degrees per unit clamped to -45..0. For example, a drag of -0.01
			// turns the hammer -17.3 degrees, and -0.026 or more reaches -45.
			if ( raycastHit.collider.name == "TriggerControl" && canSlideTrigger ) {
				if ( !isCocked ) {
					slidingTrigger = true;
					cameraControlScript.SetNavigate(false);
					if ( !triggerOffsetCalc ) {
						triggerOffset = raycastHit.point.x;
						triggerOffsetCalc = true;
					}
					triggerCalc = triggerReturnPosition + ( raycastHit.point.x - triggerOffset );
					if ( triggerCalc > -0.128f && triggerCalc < triggerReturnPosition ) {
						float triggerX = triggerCalc;
						Vector3 triggerPosition = trigger.transform.position;
						triggerPosition.x = triggerX;
						trigger.transform.position = triggerPosition;
					}
					float hammerAngle = Mathf.Clamp(( triggerCalc - triggerReturnPosition ) * 1730f, -45f, 0f);
					Vector3 hammerAngles = hammer.transform.localEulerAngles;
					hammerAngles.z = hammerAngle;
					hammer.transform.localEulerAngles = hammerAngles;
					// Passing -0.1279 fires once: canSlideTrigger stays false until release, so
					// holding the trigger back does not fire again.
					if ( triggerCalc < -0.1279f && !triggerPulledBack ) {
						canSlideTrigger = false;
						triggerPulledBack = true;
						if ( !isBusy && !zooming && canNowShoot ) {
							StartCoroutine_Auto(PrepFireGun());
						}
					}
					triggerSliding = true;
				}
				else {
					slidingTrigger = true;
					cameraControlScript.SetNavigate(false);
					canSlideTrigger = false;
					triggerPulledBack = true;
					if ( !isBusy && !zooming && canNowShoot ) {
						StartCoroutine_Auto(PrepFireGun());
					}
					triggerSliding = true;
				}
			}
			// Dragging the slide switches allColliders off until release and moves the slide
			// between -0.045 and its rest x. Going below -0.044 cocks the hammer if needed and
			// sets slideWentBack, which stops PrepFireGun from starting a shot during this touch.
			// The first time per touch it also plays the pull sound and sets canSpin for
			// spinSpinSpin.
			if ( raycastHit.collider.name == "SlideControl" && !movingToOtherSide ) {
				allColliders.active = false;
				userSliding = true;
				cameraControlScript.SetNavigate(false);
				if ( !slideOffsetCalc ) {
					slideOffset = raycastHit.point.x;
					slideOffsetCalc = true;
				}
				slideCalc = slideReturnPosition + ( raycastHit.point.x - slideOffset );
				if ( slideCalc > -0.045f && slideCalc < slideReturnPosition ) {
					float slideX = slideCalc;
					Vector3 slidePosition = slide.transform.position;
					slidePosition.x = slideX;
					slide.transform.position = slidePosition;
				}
				if ( slideCalc < -0.044f ) {
					if ( !isCocked ) {
						hammerSoundHasTriggered = true;
						audio.PlayOneShot(pullBack);
						gunBody.animation.Play("HammerBack");
						isCocked = true;
						if ( chambered ) {
							TutorialStep(2);
						}
						else {
							TutorialStep(3);
						}
					}
					slideWentBack = true;
					if ( !clickSound ) {
						audio.PlayOneShot(pullBack);
						clickSound = true;
						canSpin = true;
					}
				}
			}
			if ( raycastHit.collider.name == "ReloadControl" ) {
				cameraControlScript.SetNavigate(false);
				// At first contact the number of loads to drag is chosen from the bullet icon
				// under the finger. The checks run from 6 down to 1, so if icons overlap the
				// lowest number wins; if none is hit, bulletsToMove keeps its last value.
				if ( !reloadOffsetCalc ) {
					reloadOffset = raycastHit.point.x;
					if ( bullet6.guiTexture.HitTest(fingerPos) ) {
						bulletsToMove = 6;
					}
					if ( bullet5.guiTexture.HitTest(fingerPos) ) {
						bulletsToMove = 5;
					}
					if ( bullet4.guiTexture.HitTest(fingerPos) ) {
						bulletsToMove = 4;
					}
					if ( bullet3.guiTexture.HitTest(fingerPos) ) {
						bulletsToMove = 3;
					}
					if ( bullet2.guiTexture.HitTest(fingerPos) ) {
						bulletsToMove = 2;
					}
					if ( bullet1.guiTexture.HitTest(fingerPos) ) {
						bulletsToMove = 1;
					}
					reloadOffsetCalc = true;
					slidingBullets = true;
				}
				// The other side's camera faces the gun rotated 180 degrees, so the drag direction
				// is flipped there to keep forward motion on screen pushing the loads in.
				if ( viewNormal ) {
					reloadCalc = reloadReturnPosition.x + ( raycastHit.point.x - reloadOffset );
				}
				else {
					reloadCalc = reloadReturnPosition.x - ( raycastHit.point.x - reloadOffset );
				}
				// Loads only follow the finger when the drag moves forward from rest; load N sits
				// at reloadCalc - (N - 1) * distanceBetweenBullets.
				if ( reloadCalc >= reloadReturnPosition.x ) {
					if ( bulletsToMove > 0 && load1Ready ) {
						float loadX = reloadCalc;
						Vector3 loadPosition = load1.transform.position;
						loadPosition.x = loadX;
						load1.transform.position = loadPosition;
					}
					if ( bulletsToMove > 1 && load2Ready ) {
						float loadX = reloadCalc - distanceBetweenBullets;
						Vector3 loadPosition = load2.transform.position;
						loadPosition.x = loadX;
						load2.transform.position = loadPosition;
					}
					if ( bulletsToMove > 2 && load3Ready ) {
						float loadX = reloadCalc - 2f * distanceBetweenBullets;
						Vector3 loadPosition = load3.transform.position;
						loadPosition.x = loadX;
						load3.transform.position = loadPosition;
					}
					if ( bulletsToMove > 3 && load4Ready ) {
						float loadX = reloadCalc - 3f * distanceBetweenBullets;
						Vector3 loadPosition = load4.transform.position;
						loadPosition.x = loadX;
						load4.transform.position = loadPosition;
					}
					if ( bulletsToMove > 4 && load5Ready ) {
						float loadX = reloadCalc - 4f * distanceBetweenBullets;
						Vector3 loadPosition = load5.transform.position;
						loadPosition.x = loadX;
						load5.transform.position = loadPosition;
					}
					if ( bulletsToMove > 5 && load6Ready ) {
						float loadX = reloadCalc - 5f * distanceBetweenBullets;
						Vector3 loadPosition = load6.transform.position;
						loadPosition.x = loadX;
						load6.transform.position = loadPosition;
					}
					// Once a load passes x 0.108 it is marked not ready, so it is neither dragged
					// nor snapped back, and its Load or LoadFast clip plays. AnimateShell then
					// hides it and sets ammo to its number. The sixth load also moves the tutorial
					// to step 5.
					if ( load1.transform.position.x > 0.108f && load1Ready ) {
						load1Ready = false;
						if ( isSlowMo ) {
							load1.animation.Rewind("LoadFast");
							load1.animation.Play("LoadFast");
						}
						else {
							load1.animation.Rewind("Load");
							load1.animation.Play("Load");
						}
						StartCoroutine_Auto(AnimateShell(load1, 1));
					}
					if ( load2.transform.position.x > 0.108f && load2Ready ) {
						load2Ready = false;
						if ( isSlowMo ) {
							load2.animation.Rewind("LoadFast");
							load2.animation.Play("LoadFast");
						}
						else {
							load2.animation.Rewind("Load");
							load2.animation.Play("Load");
						}
						StartCoroutine_Auto(AnimateShell(load2, 2));
					}
					if ( load3.transform.position.x > 0.108f && load3Ready ) {
						load3Ready = false;
						if ( isSlowMo ) {
							load3.animation.Rewind("LoadFast");
							load3.animation.Play("LoadFast");
						}
						else {
							load3.animation.Rewind("Load");
							load3.animation.Play("Load");
						}
						StartCoroutine_Auto(AnimateShell(load3, 3));
					}
					if ( load4.transform.position.x > 0.108f && load4Ready ) {
						load4Ready = false;
						if ( isSlowMo ) {
							load4.animation.Rewind("LoadFast");
							load4.animation.Play("LoadFast");
						}
						else {
							load4.animation.Rewind("Load");
							load4.animation.Play("Load");
						}
						StartCoroutine_Auto(AnimateShell(load4, 4));
					}
					if ( load5.transform.position.x > 0.108f && load5Ready ) {
						load5Ready = false;
						if ( isSlowMo ) {
							load5.animation.Rewind("LoadFast");
							load5.animation.Play("LoadFast");
						}
						else {
							load5.animation.Rewind("Load");
							load5.animation.Play("Load");
						}
						StartCoroutine_Auto(AnimateShell(load5, 5));
					}
					if ( load6.transform.position.x > 0.108f && load6Ready ) {
						load6Ready = false;
						if ( isSlowMo ) {
							load6.animation.Rewind("LoadFast");
							load6.animation.Play("LoadFast");
						}
						else {
							load6.animation.Rewind("Load");
							load6.animation.Play("Load");
						}
						TutorialStep(5);
						StartCoroutine_Auto(AnimateShell(load6, 6));
					}
				}
			}
		}
	}
	/// <summary>
	/// Shows one unload object per shell in the cylinder, 1 to 6; the first spentShellsInChamber of
	/// them are drawn one sprite row lower, at offset -0.0625, so spent casings come first. The
	/// counts are passed to UnloadShellSounds before being zeroed. Afterwards the cylinder is
	/// empty, every load is back at its slot and ready, and unloadingShells stays true for one
	/// second.
	/// </summary>
	public virtual IEnumerator UnloadShells() {
		unloadingShells = true;
		switch ( shellsInChamber ) {
		case 1:
			unload1.active = true;
			unload2.active = false;
			unload3.active = false;
			unload4.active = false;
			unload5.active = false;
			unload6.active = false;
			break;
		case 2:
			unload1.active = true;
			unload2.active = true;
			unload3.active = false;
			unload4.active = false;
			unload5.active = false;
			unload6.active = false;
			break;
		case 3:
			unload1.active = true;
			unload2.active = true;
			unload3.active = true;
			unload4.active = false;
			unload5.active = false;
			unload6.active = false;
			break;
		case 4:
			unload1.active = true;
			unload2.active = true;
			unload3.active = true;
			unload4.active = true;
			unload5.active = false;
			unload6.active = false;
			break;
		case 5:
			unload1.active = true;
			unload2.active = true;
			unload3.active = true;
			unload4.active = true;
			unload5.active = true;
			unload6.active = false;
			break;
		case 6:
			unload1.active = true;
			unload2.active = true;
			unload3.active = true;
			unload4.active = true;
			unload5.active = true;
			unload6.active = true;
			break;
		}
		unload1.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
		unload2.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
		unload3.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
		unload4.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
		unload5.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
		unload6.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
		switch ( spentShellsInChamber ) {
		case 1:
			unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -0.0625f));
			break;
		case 2:
			unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -0.0625f));
			unload2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -0.0625f));
			break;
		case 3:
			unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -0.0625f));
			unload2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -0.0625f));
			unload3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -0.0625f));
			break;
		case 4:
			unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -0.0625f));
			unload2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -0.0625f));
			unload3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -0.0625f));
			unload4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -0.0625f));
			break;
		case 5:
			unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -0.0625f));
			unload2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -0.0625f));
			unload3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -0.0625f));
			unload4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -0.0625f));
			unload5.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -0.0625f));
			break;
		case 6:
			unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -0.0625f));
			unload2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -0.0625f));
			unload3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -0.0625f));
			unload4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -0.0625f));
			unload5.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -0.0625f));
			unload6.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -0.0625f));
			break;
		}
		StartCoroutine_Auto(UnloadShellSounds(shellsInChamber, spentShellsInChamber));
		shellsInChamber = 0;
		spentShellsInChamber = 0;
		ammo = 0;
		position1 = false;
		position2 = false;
		position3 = false;
		position4 = false;
		position5 = false;
		position6 = false;
		load1.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
		load2.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
		load3.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
		load4.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
		load5.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
		load6.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
		load1.transform.position = reloadReturnPosition;
		load2.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets, 0f, 0f);
		load3.transform.position = reloadReturnPosition - new Vector3(2f * distanceBetweenBullets, 0f, 0f);
		load4.transform.position = reloadReturnPosition - new Vector3(3f * distanceBetweenBullets, 0f, 0f);
		load5.transform.position = reloadReturnPosition - new Vector3(4f * distanceBetweenBullets, 0f, 0f);
		load6.transform.position = reloadReturnPosition - new Vector3(5f * distanceBetweenBullets, 0f, 0f);
		load1.active = true;
		load2.active = true;
		load3.active = true;
		load4.active = true;
		load5.active = true;
		load6.active = true;
		load1Ready = true;
		load2Ready = true;
		load3Ready = true;
		load4Ready = true;
		load5Ready = true;
		load6Ready = true;
		unloadParent.animation.Play("Unload");
		clipIndicator.texture = ammo0;
		yield return new WaitForSeconds(1f);
		unloadingShells = false;
	}
	/// <summary>
	/// After one second, plays one sound per shell: the first `spent` shells use one of three
	/// empty-casing clips picked at random (Range(0, 3) gives 0 to 2), the rest use the full-round
	/// clip. Gaps are random, 0 to 0.2 seconds first and 0 to 0.3 after.
	/// </summary>
	public virtual IEnumerator UnloadShellSounds( int shells, int spent ) {
		yield return new WaitForSeconds(1f);
		float randomWaitTime = UnityEngine.Random.Range(0f, 0.2f);
		int shellReference = 0;
		int i = 0;
		while ( i < shells ) {
			if ( spent > 0 ) {
				shellReference = UnityEngine.Random.Range(0, 3);
				switch ( shellReference ) {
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
				spent--;
			}
			else {
				audio.PlayOneShot(shellFull);
			}
			yield return new WaitForSeconds(randomWaitTime);
			randomWaitTime = UnityEngine.Random.Range(0f, 0.3f);
			i++;
		}
	}
	/// <summary>
	/// Spin played in the open-chamber (OS) frames: six passes over the frames, then a random
	/// chamber 1..6. It is skipped during the view turn, and chamberSpinning is cleared either way.
	/// </summary>
	public virtual IEnumerator SpinChamber() {
		if ( !movingToOtherSide ) {
			chamberPosition = UnityEngine.Random.Range(1, 7);
			audio.PlayOneShot(spinChamberSound);
			int incrementRef = 0;
			// Six passes with incrementRef carried between them: with five frames the visible
			// frame cycles 1, 2, 3, 4, 0 six times, 30 waits of 0.016 seconds.
			for ( float i = 0f; (double)i <= 5.0; i += 1f ) {
				int j = 0;
				GameObject[] framesOS = chamberFramesOS;
				int framesOSLength = framesOS.Length;
				while ( j < framesOSLength ) {
					framesOS[j].renderer.enabled = false;
					chamberFramesOS[( incrementRef + 1 ) % 5].renderer.enabled = true;
					incrementRef++;
					yield return new WaitForSeconds(0.016f);
					j++;
				}
			}
			chamberSpinning = false;
		}
		chamberSpinning = false;
	}
	/// <summary>
	/// In slow motion the wait is 1 * 0.25 * 2 = 0.5 scaled seconds, which at time scale 0.25 is 2
	/// real seconds; otherwise 1 second.
	/// </summary>
	public virtual IEnumerator ReloadHold() {
		if ( isSlowMo ) {
			yield return new WaitForSeconds(1f * slowMoFactor * 2f);
		}
		else {
			yield return new WaitForSeconds(1f);
		}
		slidingBullets = false;
	}
	/// <summary>
	/// Stores the step even when the tutorial is off, so turning it on later resumes there. Text
	/// and hint positions are set in every case, and fades only run while the tutorial is on. Step
	/// 1 shows the hammer hint, mirrored on the other side; 2 the trigger hint; 3 and 5 the chamber
	/// hint; 4 the sliding arrow. Other values only update the stored step.
	/// </summary>
	public virtual void TutorialStep( int newStep ) {
		tutorialStep = newStep;
		switch ( tutorialStep ) {
		case 1:
			tutorialText.transform.position = new Vector3(0.3398f, 0.1729f, 0f);
			tutorialText.texture = tutorialStep1;
			if ( viewNormal ) {
				TutorialHammer.transform.position = new Vector3(0.12f, 0.757f, 0f);
				TutorialHammer.texture = slideHammer;
			}
			else {
				TutorialHammer.transform.position = new Vector3(0.887f, 0.775f, 0f);
				TutorialHammer.texture = slideHammerReverse;
			}
			if ( isTutorialOn ) {
				if ( !TutorialHammer.enabled ) {
					StartCoroutine_Auto(FadeIn(TutorialHammer));
				}
				if ( TutorialChamber.enabled ) {
					StartCoroutine_Auto(FadeOut(TutorialChamber));
				}
				if ( TutorialArrow.enabled ) {
					StartCoroutine_Auto(FadeOut(TutorialArrow));
				}
				if ( TutorialTrigger.enabled ) {
					StartCoroutine_Auto(FadeOut(TutorialTrigger));
				}
			}
			break;
		case 2:
			tutorialText.transform.position = new Vector3(0.3398f, 0.1729f, 0f);
			tutorialText.texture = tutorialStep2;
			if ( viewNormal ) {
				TutorialTrigger.transform.position = new Vector3(0.4095f, 0.4869f, 0f);
			}
			else {
				TutorialTrigger.transform.position = new Vector3(0.5878f, 0.4869f, 0f);
			}
			if ( isTutorialOn ) {
				if ( TutorialHammer.enabled ) {
					StartCoroutine_Auto(FadeOut(TutorialHammer));
				}
				if ( TutorialArrow.enabled ) {
					StartCoroutine_Auto(FadeOut(TutorialArrow));
				}
				if ( TutorialChamber.enabled ) {
					StartCoroutine_Auto(FadeOut(TutorialChamber));
				}
				if ( !skipOne ) {
					if ( !TutorialTrigger.enabled ) {
						StartCoroutine_Auto(FadeIn(TutorialTrigger));
					}
				}
				else {
					skipOne = false;
				}
			}
			break;
		case 3:
			tutorialText.transform.position = new Vector3(0.3398f, 0.1729f, 0f);
			tutorialText.texture = tutorialStep3;
			if ( isTutorialOn ) {
				if ( TutorialHammer.enabled ) {
					StartCoroutine_Auto(FadeOut(TutorialHammer));
				}
				if ( TutorialTrigger.enabled ) {
					StartCoroutine_Auto(FadeOut(TutorialTrigger));
				}
				if ( !TutorialChamber.enabled ) {
					StartCoroutine_Auto(FadeIn(TutorialChamber));
				}
			}
			break;
		case 4:
			tutorialText.transform.position = new Vector3(0.3704f, 0.3897f, 0f);
			tutorialText.texture = tutorialStep4;
			TutorialArrow.transform.position = new Vector3(0.2987f, 0.2426f, 0f);
			arrowDestination = 0.6879f;
			if ( isTutorialOn ) {
				if ( !TutorialArrow.enabled ) {
					StartCoroutine_Auto(FadeIn(TutorialArrow));
					if ( !arrowAnimating ) {
						StartCoroutine_Auto(AnimateArrow());
					}
				}
				if ( TutorialHammer.enabled ) {
					StartCoroutine_Auto(FadeOut(TutorialHammer));
				}
				if ( TutorialTrigger.enabled ) {
					StartCoroutine_Auto(FadeOut(TutorialTrigger));
				}
				if ( TutorialChamber.enabled ) {
					StartCoroutine_Auto(FadeOut(TutorialChamber));
				}
			}
			break;
		case 5:
			tutorialText.transform.position = new Vector3(0.3398f, 0.1729f, 0f);
			tutorialText.texture = tutorialStep5;
			if ( isTutorialOn ) {
				if ( TutorialArrow.enabled ) {
					StartCoroutine_Auto(FadeOut(TutorialArrow));
				}
				if ( !TutorialChamber.enabled ) {
					StartCoroutine_Auto(FadeIn(TutorialChamber));
				}
				if ( TutorialHammer.enabled ) {
					StartCoroutine_Auto(FadeOut(TutorialHammer));
				}
				if ( TutorialTrigger.enabled ) {
					StartCoroutine_Auto(FadeOut(TutorialTrigger));
				}
			}
			break;
		}
	}
	/// <summary>
	/// Fades from alpha 0 in steps of 0.025 per rendered frame, about 20 frames, then sets 0.5
	/// exactly. Waiting with yield null ties the fade to frames, so slow motion does not lengthen
	/// it.
	/// </summary>
	public virtual IEnumerator FadeIn( GUITexture fadeIn ) {
		Color color = fadeIn.color;
		color.a = 0f;
		fadeIn.color = color;
		fadeIn.enabled = true;
		for ( float i = 0f; i < 0.5f; i += 0.025f ) {
			color = fadeIn.color;
			color.a = i;
			fadeIn.color = color;
			yield return null;
		}
		color = fadeIn.color;
		color.a = 0.5f;
		fadeIn.color = color;
	}
	/// <summary>
	/// Fades from 0.5 down by 0.025 per frame, then disables the texture and restores alpha 0.5 so
	/// a later direct enable shows it at the usual strength.
	/// </summary>
	public virtual IEnumerator FadeOut( GUITexture fadeOut ) {
		Color color;
		for ( float i = 0.5f; i > 0f; i -= 0.025f ) {
			color = fadeOut.color;
			color.a = i;
			fadeOut.color = color;
			yield return null;
		}
		fadeOut.enabled = false;
		color = fadeOut.color;
		color.a = 0.5f;
		fadeOut.color = color;
	}
	/// <summary>
	/// Fetches the camera control and muzzle animation components that most methods use, and hides
	/// the muzzle flash until Flash enables it. GetComponent returns null when the component is
	/// absent. These references must be set before Start, which writes
	/// cameraControlScript.thumbstickDirection.
	/// </summary>
	public virtual void Main() {
		cameraControlScript = (Mateba6CameraControl)mainCamera.GetComponent(typeof(Mateba6CameraControl)) as Mateba6CameraControl;
		newMuzzleAnimationScript = (AnimatedTextureUV)newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
		newMuzzleFlash.transform.parent = gunBody.transform;
	}
	/// <summary>
	/// Wait between sprite frames in ShellSpin and BulletSpin: 0.016 at start, 0.008 in slow motion
	/// and 0.02 after leaving it.
	/// </summary>
	public float animationFrameTime;
	/// <summary>
	/// Slot 1 to 6 under the hammer; PrepFireGun advances it cyclically and both spin routines set
	/// it at random.
	/// </summary>
	public int chamberPosition;
	public Vector2 originalSlideTouch;
	public Vector3 lastSlideTouch;
	public float spinTouch;
	public Vector3 originalCameraPosition;
	public Mateba6CameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	public float speed;
	public Vector3 swipeVector;
	public float deceleration;
	public int hammerStep;
	public bool canNowShoot;
	public bool canSlideTrigger;
	public bool shoopDaWoop;
	public bool justFiredLol;
	public bool hammerBackZoom;
	public bool slideWentBack;
	public bool chamberSlideSpinning;
	public bool slideComingBack;
	public GameObject reloadColl;
	public GameObject newMuzzleFlash;
	public GameObject reloadControlCollider;
	public GameObject clipFull;
	public GameObject clipEmpty;
	/// <summary>
	/// Needs at least five elements, since the frame cycles index (n + 1) % 5 and HideChamber and
	/// ShowChamber use indices 0 to 4; chamberFramesOS has the same requirement.
	/// </summary>
	public GameObject[] chamberFrames;
	public GameObject[] chamberFramesOS;
	public GameObject load1;
	public GameObject load2;
	public GameObject load3;
	public GameObject load4;
	public GameObject load5;
	public GameObject load6;
	public GameObject unload1;
	public GameObject unload2;
	public GameObject unload3;
	public GameObject unload4;
	public GameObject unload5;
	public GameObject unload6;
	public float reloadOffset;
	public bool reloadOffsetCalc;
	public float reloadCalc;
	public Vector3 reloadReturnPosition;
	public float reloadReturnPositionY;
	/// <summary>
	/// The x gap between load1 and load2, measured once in Start.
	/// </summary>
	public float distanceBetweenBullets;
	/// <summary>
	/// How many loads, 1 to 6, follow the current reload drag.
	/// </summary>
	public int bulletsToMove;
	public bool chamberOut;
	/// <summary>
	/// True while the load can be dragged; cleared when it is inserted and set again by Reload and
	/// UnloadShells.
	/// </summary>
	public bool load1Ready;
	public bool load2Ready;
	public bool load3Ready;
	public bool load4Ready;
	public bool load5Ready;
	public bool load6Ready;
	public Camera mainCamera;
	public GameObject bullet6;
	public GameObject bullet5;
	public GameObject bullet4;
	public GameObject bullet3;
	public GameObject bullet2;
	public GameObject bullet1;
	public Vector3 reloadColliderPosition;
	/// <summary>
	/// Screen point of the latest press, read by every HitTest.
	/// </summary>
	private Vector3 fingerPos;
	/// <summary>
	/// Input is ignored until this is set by the first release after the scene starts.
	/// </summary>
	public bool firstTouch;
	public bool hasBaseWeaponPack;
	public GameObject gunBody;
	public GameObject hammer;
	public GameObject trigger;
	public GameObject silencer;
	public GameObject unloadParent;
	public GameObject gunBack;
	public GameObject slide;
	public GameObject slideOS;
	public GameObject triggerGuard;
	public GameObject triggerGuardOS;
	public bool canSpin;
	public GameObject allColliders;
	public bool clickSound;
	private GameObject otherSideGUI;
	private GameObject topMenuGUI;
	private GameObject GUISettingsButton;
	private Texture2D settingsButtonActiveGUI;
	private Texture2D settingsButtonInactiveGUI;
	private GameObject GUIFireButton;
	private Texture2D fireButtonActiveGUI;
	private Texture2D fireButtonInactiveGUI;
	private GameObject GUIZoomButton;
	private Texture2D zoomButtonActiveGUI;
	private Texture2D zoomButtonInactiveGUI;
	private GameObject GUITutorialButton;
	private Texture2D tutorialButtonActiveGUI;
	private Texture2D tutorialButtonInactiveGUI;
	private GameObject GUIControlCloseMenu;
	private GameObject GUIControlReload;
	private GameObject GUIControlSelectGun;
	private GameObject settingsMenuGUI;
	private GameObject accessoriesMenuGUI;
	private GameObject slowMoGUI;
	private Texture2D slowMo2DTexture;
	private Texture2D fastMo2DTexture;
	private GameObject unlimitedAmmoGUI;
	private Texture2D unlimitedAmmoTexture;
	private Texture2D limitedAmmoTexture;
	private GameObject thumbstickControlGUI;
	private Texture2D regularControlTexture;
	private Texture2D invertedControlTexture;
	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	public Texture2D tutorialStep5;
	public GUITexture TutorialArrow;
	public GUITexture TutorialHammer;
	public GUITexture TutorialTrigger;
	public GUITexture TutorialChamber;
	public Texture2D slideHammer;
	public Texture2D slideHammerReverse;
	/// <summary>
	/// Current tutorial step, 1 to 5 in use, kept while the tutorial is off.
	/// </summary>
	public int tutorialStep;
	public bool isTutorialOn;
	public bool arrowAnimating;
	public float arrowDestination;
	public bool firstBulletFired;
	public bool skipOne;
	public GUITexture silencerAttachedGUI;
	public Texture2D silencerAttachedTexture;
	public Texture2D silencerDetachedTexture;
	public Transform cameraTransform;
	public GUITexture clipIndicator;
	public Texture2D ammoBump;
	public Texture2D ammo6;
	public Texture2D ammo5;
	public Texture2D ammo4;
	public Texture2D ammo3;
	public Texture2D ammo2;
	public Texture2D ammo1;
	public Texture2D ammo0;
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
	public AudioClip spinChamberSound;
	public AudioClip openChamberSound;
	public AudioClip closeChamberSound;
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	public bool isSwiping;
	/// <summary>
	/// True for 0.5 scaled seconds after a live shot, via TriggerHold.
	/// </summary>
	public bool isFiring;
	/// <summary>
	/// True for the frame ToggleSettings takes; blocks settings presses and firing.
	/// </summary>
	public bool isBusy;
	public bool userSliding;
	public bool triggerSliding;
	/// <summary>
	/// Whether the slot last read by PrepFireGun held a live round.
	/// </summary>
	public bool chambered;
	public bool unlimitedAmmo;
	public bool regularThumbstick;
	public bool triggerPulledBack;
	public bool silenced;
	public bool slideHold;
	public bool isCocked;
	public bool unloadingShells;
	/// <summary>
	/// True from the start of a reload drag until ReloadHold's delay after release; blocks
	/// unloading.
	/// </summary>
	public bool slidingBullets;
	public bool slidingTrigger;
	private int downX;
	private int downY;
	private int upX;
	private int upY;
	private int mouseX;
	private int mouseY;
	private float touch1;
	private float touch2;
	private float touch3;
	public bool movingToOtherSide;
	public bool zooming;
	public bool zoomedIn;
	public bool zoomedOut;
	public bool isSlowMo;
	public bool viewNormal;
	/// <summary>
	/// Depth offset Update eases the camera toward: 0 in the normal view, 3.281828 on the other
	/// side and 1.62 during a turn.
	/// </summary>
	public float viewDifferentOffset;
	public float viewHeightJumpOffset;
	/// <summary>
	/// Rounds left: 0 to 6 normally, 7 after Bump or an unlimited refill.
	/// </summary>
	public int ammo;
	public int shellsInChamber;
	/// <summary>
	/// Fired casings still in the cylinder, drawn on the spent sprite row by UnloadShells.
	/// </summary>
	public int spentShellsInChamber;
	public int zoomDirection;
	public int zoomPivot;
	public int ejectShellReference;
	public int ejectBulletReference;
	public float slideOffset;
	public float slideCalc;
	public float slideReturnPosition;
	public float slideReturnLocalPosition;
	public float triggerOffset;
	public float triggerCalc;
	public float localTriggerReturnPosition;
	public float triggerReturnPosition;
	public bool slideOffsetCalc;
	public bool triggerOffsetCalc;
	public bool hammerSoundHasTriggered;
	/// <summary>
	/// 1 normally and 0.25 in slow motion; multiplies waits and divides lerp rates.
	/// </summary>
	public float slowMoFactor;
	public bool needsBump;
	public float inputAcceleration;
	/// <summary>
	/// Low-pass averages of the accelerometer axes used by FixedUpdate's shake test.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	public float lastTime;
	public bool topLock;
	public bool spinPositionTouched;
	public bool chamberSpinning;
	/// <summary>
	/// True when that slot holds a live round; FireGun clears it and AnimateShell, refills and
	/// LimitAmmo set it.
	/// </summary>
	public bool position1;
	public bool position2;
	public bool position3;
	public bool position4;
	public bool position5;
	public bool position6;
	public float topLockOffset;
	/// <summary>
	/// Hammer rest angle stored boxed as object; Update unboxes it with
	/// RuntimeServices.UnboxSingle.
	/// </summary>
	public object hammerReturnPosition;
}
