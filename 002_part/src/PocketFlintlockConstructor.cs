/*
 * Runs an interactive flintlock pistol scene. Awake finds the GUI objects and textures, and Start
 * reads saved preferences and caches the rest positions. Each frame Update eases the camera, drops
 * a released powder flask, and sends a new press to hit-test checks that depend on which menu is
 * open. While the finger is held, Update starts SlideTouch, which raycasts against the trigger,
 * hammer and flask controls. The coroutines FireGun, StartReload, FinishReload and Zoom share the
 * flags isBusy, isHammered, isChambered, isReloading and zooming, and these flags decide what a
 * later tap may start. Most waits are multiplied by slowMoFactor, so pacing holds steady in slow
 * motion.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class PocketFlintlockConstructor : MonoBehaviour
{
	/// <summary>
	/// Screen position of the latest press, set on mouse-down and used by every GUI hit test in the
	/// Check methods.
	/// </summary>
	Vector3 fingerPos;
	/// <summary>
	/// Stays false until the first mouse release; until then presses, drags and the Escape and Menu
	/// keys are all ignored.
	/// </summary>
	public bool firstTouch;
	public bool recursive;
	/// <summary>
	/// Set in Start from two PlayerPrefs flags; a missing key reads as 0, so the default is false.
	/// </summary>
	public bool hasBaseWeaponPack;
	/// <summary>
	/// Seeds defaults for the public fields. Unity applies serialized inspector values after
	/// construction, so scene-saved values for these fields take precedence over the numbers set
	/// here.
	/// </summary>
	public PocketFlintlockConstructor()
	{
		isChambered = true;
		hammerCanSlide = true;
		frizzenTime = 0.25f;
		tutorialStep = 1;
		// Starting fall step for a released flask. GetNewFlask resets it to 0, so only a flask
		// dropped before any new flask was fetched starts this fast.
		flaskAcceleration = 0.1815f;
		// Added to flaskAcceleration once per rendered frame while the flask falls, so the fall
		// speeds up by frame count rather than by elapsed time.
		fallingIncrement = 0.0011f;
		powderLoaded = true;
		powderLoaded1 = true;
		powderLoaded2 = true;
		powderLoaded3 = true;
		powderLoaded4 = true;
		powderLoaded5 = true;
		powderLoaded6 = true;
		leverLoad1 = true;
		leverLoad2 = true;
		leverLoad3 = true;
		leverLoad4 = true;
		leverLoad5 = true;
		leverLoad6 = true;
		chambered = true;
		viewNormal = true;
		ammo = 6;
		shellsInChamber = 6;
		ejectShellReference = 1;
		ejectBulletReference = 1;
		// Seconds per sprite frame in ShellSpin and BulletSpin; SlowMo switches it between 0.02
		// and 0.008.
		animationFrameTime = 0.016f;
		chamberPosition = 6;
		speed = 5.0f;
		swipeVector = Vector3.zero;
		deceleration = 0.8f;
	}
	/// <summary>
	/// Ends the analytics session when the app is paused and starts it again on resume.
	/// </summary>
	public virtual void OnApplicationPause (bool paused)
	{
		if (paused)
		{
			// The continue window is 120000 milliseconds, so a resume within two minutes can count
			// as the same session.
			FlurryAndroid.setContinueSessionMillis(120000L);
			FlurryAndroid.onEndSession();
		}
		else
		{
			FlurryAndroid.onStartSession("FLURRY_API_KEY");
		}
	}

	/// <summary>
	/// Looks up the GUI objects by hierarchy path. GameObject.Find returns null for a missing path,
	/// and the later guiTexture accesses would then throw.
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
		GameObject accessoriesTab = GameObject.Find("GUIControl/GUIControl-AccessoriesTab");
		GameObject settingsTab = GameObject.Find("GUIControl/GUIControl-SettingsTab");
		// The direct cast throws if the loaded asset is not a Texture2D; an asset that is not
		// found gives null, which later shows as a blank button.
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
	/// Resets the scene state. It reads cameraControlScript, mainCamera, load1, load2 and
	/// reloadControlCollider, so these must already be assigned, either in the inspector or by
	/// Main.
	/// </summary>
	public virtual void Start()
	{
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		// A paid flag or a test flag stored as 1 unlocks the pack; any other value, including a
		// missing key, leaves it locked.
		if (PlayerPrefs.GetInt("testbaseweaponpack") == 1 || PlayerPrefs.GetInt("paidVersion") == 1)
		{
			hasBaseWeaponPack = true;
		}
		else
		{
			hasBaseWeaponPack = false;
		}
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		ammo = 6;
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
		// GetFloat returns 0 for a missing key, and 0 falls into the regular branch, so only a
		// stored -1 selects inverted control.
		float savedDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		if (savedDirection == -1f)
		{
			cameraControlScript.thumbstickDirection = -1f;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
			regularThumbstick = false;
		}
		else
		{
			cameraControlScript.thumbstickDirection = 1f;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
			regularThumbstick = true;
		}
		animationFrameTime = 0.016f;
		slowMoFactor = 1;
		chambered = true;
		reloadReturnPosition = load1.transform.position;
		// Spacing between loads, taken from the first two loads' x positions. Update lays load n
		// out at reloadReturnPosition minus (n-1) spacings; with load1 at x 0.5 and load2 at x 0.3
		// the spacing is 0.2, so load3 returns to x 0.1.
		distanceBetweenBullets = load1.transform.position.x - load2.transform.position.x;
		position1 = true;
		position2 = true;
		position3 = true;
		position4 = true;
		position5 = true;
		position6 = true;
		Time.timeScale = 1;
		slowMoFactor = 1;
		reloadColliderPosition = reloadControlCollider.transform.position;
		// Parenting the smoke emitter to the gun body makes the smoke follow the gun's animations.
		muzzleSmoke.transform.parent = gunBody.transform;
	}

	public virtual void AnimationTest()
	{
	}

	/// <summary>
	/// Plays a 32-frame strip on the load's material, then records that load as seated. Each wait
	/// is 0.016 times slowMoFactor in scaled time, so at timeScale 0.25 it waits 0.004 scaled
	/// seconds, which is still 0.016 real seconds per frame.
	/// </summary>
	public virtual IEnumerator AnimateShell(GameObject shell, int shellRef)
	{
		yield return new WaitForSeconds(0f);
		float i = 0f;
		while (i < 32.0f)
		{
			// Each frame shifts U by 1/32, so i runs from 0 to 31 and the offset from 0 to
			// 0.96875.
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(i * 0.03125f, 0f));
			yield return new WaitForSeconds(0.016f * slowMoFactor);
			i += 1;
		}
		// For shellRef n, ammo and shellsInChamber become n and load n is hidden. Then the first
		// false flag among position1 to position(n-1) is set true, or position n if all of those
		// are already true. For example, with n 3, position1 true and position2 false, only
		// position2 changes.
		int shellIndex = shellRef;
		if (shellIndex == 1)
		{
			clipIndicator.guiTexture.texture = ammo1;
			load1.active = false;
			ammo = 1;
			shellsInChamber = 1;
			position1 = true;
		}
		else if (shellIndex == 2)
		{
			clipIndicator.guiTexture.texture = ammo2;
			load2.active = false;
			ammo = 2;
			shellsInChamber = 2;
			if (position1)
			{
				position2 = true;
			}
			else
			{
				position1 = true;
			}
		}
		else if (shellIndex == 3)
		{
			clipIndicator.guiTexture.texture = ammo3;
			load3.active = false;
			ammo = 3;
			shellsInChamber = 3;
			if (position1)
			{
				if (position2)
				{
					position3 = true;
				}
				else
				{
					position2 = true;
				}
			}
			else
			{
				position1 = true;
			}
		}
		else if (shellIndex == 4)
		{
			clipIndicator.guiTexture.texture = ammo4;
			load4.active = false;
			ammo = 4;
			shellsInChamber = 4;
			if (position1)
			{
				if (position2)
				{
					if (position3)
					{
						position4 = true;
					}
					else
					{
						position3 = true;
					}
				}
				else
				{
					position2 = true;
				}
			}
			else
			{
				position1 = true;
			}
		}
		else if (shellIndex == 5)
		{
			clipIndicator.guiTexture.texture = ammo5;
			load5.active = false;
			ammo = 5;
			shellsInChamber = 5;
			if (position1)
			{
				if (position2)
				{
					if (position3)
					{
						if (position4)
						{
							position5 = true;
						}
						else
						{
							position4 = true;
						}
					}
					else
					{
						position3 = true;
					}
				}
				else
				{
					position2 = true;
				}
			}
			else
			{
				position1 = true;
			}
		}
		else if (shellIndex == 6)
		{
			clipIndicator.guiTexture.texture = ammo6;
			load6.active = false;
			ammo = 6;
			shellsInChamber = 6;
			if (position1)
			{
				if (position2)
				{
					if (position3)
					{
						if (position4)
						{
							if (position5)
							{
								position6 = true;
							}
							else
							{
								position5 = true;
							}
						}
						else
						{
							position4 = true;
						}
					}
					else
					{
						position3 = true;
					}
				}
				else
				{
					position2 = true;
				}
			}
			else
			{
				position1 = true;
			}
		}
	}

	/// <summary>
	/// Caches the trigger's rest x and fixed rest poses. flaskReturnPosition is the base that
	/// SlideTouch adds the drag offset to when it places the flask.
	/// </summary>
	public virtual void cacheReturnPosition()
	{
		triggerReturnPosition = trigger.transform.localPosition.x;
		slideReturnPosition = new Vector3(-8.021f, -1.144f, -0.165f);
		flaskReturnPosition = new Vector3(-5.092f, 0.1218f, -0.8f);
		flaskReturnRotation = new Vector3(90.0f, -90f, 0f);
	}

	/// <summary>
	/// Fires the gun on a shake. It runs at the fixed physics rate, so the 0.1/0.9 filter weights
	/// apply per physics step, not per rendered frame.
	/// </summary>
	public virtual void FixedUpdate()
	{
		// Exponential low-pass of the tilt: 10% of the new sample and 90% of the previous
		// filtered value.
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
		// Each axis is measured against its filtered value; shake is the length of that
		// difference vector.
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		float shake = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
		// A shake counts when its length is at least 2.2 and more than 0.5 seconds have passed
		// since the last one. A delta of (1.5, 1.5, 0.5) gives a length of about 2.18 and does not
		// count. lastTime is updated even when isFiring or isBusy blocks the shot, so a blocked
		// shake still starts the cooldown.
		if (!(shake < 2.2f) && !(Time.time <= lastTime + 0.5f))
		{
			if (!isFiring && !isBusy)
			{
				FireFromButton();
			}
			lastTime = Time.time;
		}
	}

	/// <summary>
	/// Eases the camera, handles the back and menu keys and the falling flask, and turns mouse
	/// down, up and hold into the matching checks.
	/// </summary>
	public virtual void Update()
	{
		if (!zoomedIn)
		{
			// The comparison leaves out viewHeightJumpOffset, so while that offset is nonzero the
			// position never matches and the easing keeps running.
			if (mainCamera.transform.position != originalCameraPosition + new Vector3(0f, 0f, viewDifferentOffset))
			{
				// Time.deltaTime is scaled by timeScale, and dividing by slowMoFactor cancels
				// that. At 60 fps in slow motion, 0.00417 times 25 divided by 0.25 gives 0.417,
				// the same step as at normal speed.
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
			}
		}
		else if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
		{
			// When zoomed in, only z is eased here, so the x and y set by Zoom stay as they are.
			float cameraZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
			Vector3 cameraPosition = cameraTransform.position;
			cameraPosition.z = cameraZ;
			cameraTransform.position = cameraPosition;
		}
		// On Android the back key arrives as Escape. timeScale is reset first because it persists
		// across scene loads, then the next level name is stored under LoadLevel before the
		// Loading scene opens.
		if (Input.GetKeyUp(KeyCode.Escape) && firstTouch)
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		if (Input.GetKeyUp(KeyCode.Menu) && firstTouch)
		{
			audio.PlayOneShot(menuSound1);
			StartCoroutine_Auto(ToggleSettings());
		}
		if (flaskOnScreen)
		{
			// The flask falls only after it has been grabbed once and then let go; an untouched
			// flask stays put.
			if (!flaskTouched && flaskTouchedOnce)
			{
				flaskAcceleration += fallingIncrement;
				float y = flaskTransform.position.y - flaskAcceleration;
				Vector3 position = flaskTransform.position;
				position.y = y;
				flaskTransform.position = position;
			}
			// Below y -2.2 the flask counts as dropped. During a reload, GetNewFlask brings a
			// fresh one in, and clearing gotNewFlask first lets that flask play its appear
			// animation.
			if (!(flaskTransform.position.y >= -2.2f))
			{
				gotNewFlask = false;
				audio.PlayOneShot(letGo);
				flaskOnScreen = false;
				if (isReloading)
				{
					 StartCoroutine_Auto(GetNewFlask());
				}
				flaskTouchedOnce = false;
			}
		}
		if (Input.GetMouseButtonDown(0) && firstTouch)
		{
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			// In the main view every control is tested, in the accessories menu only the settings,
			// close and back buttons, and in the settings menu its three toggles plus close,
			// settings and back. ToggleSettings sets isBusy before its first yield, so later
			// checks in the same frame see that flag.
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
			}
		}
		// A release clears every per-touch flag, so each drag must start again from a fresh press.
		// It also resets the enlarged flask collider back to its normal size.
		if (Input.GetMouseButtonUp(0))
		{
			if (firstTouch)
			{
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				cameraControlScript.SetNavigate(true);
				userSpinning = false;
				leverTouched = false;
				flaskTouched = false;
				slideTouched = false;
				rodTouched = false;
				flaskLoading = false;
				levering = false;
				hammerCanSlide = true;
				hammerTouched = false;
				flaskControl.size = new Vector3(0.25f, 0.13f, 0.05f);
				if (!isSettingsMenu)
				{
					if (userSliding)
					{
						// slideCalc is negative for a pull, so its negation gives the volume,
						// clamped to 0 to 0.08 and scaled to 0 to 1. A slideCalc of -0.04 plays at
						// 0.5.
						float volume = 0f - slideCalc;
						volume = Mathf.Clamp(volume, 0f, 0.08f);
						volume /= 0.08f;
						userSliding = false;
						audio.PlayOneShot(letGo, volume);
						topLock = false;
						topLockOffset = 0f;
						if (hammerSoundHasTriggered)
						{
							// When the hammer sound has triggered, a release with ammo left
							// chambers a round and takes one from ammo; with ammo at 0 it leaves
							// the gun unchambered.
							if (ammo == 0)
							{
								chambered = false;
							}
							if (ammo > 0)
							{
								chambered = true;
								ammo--;
								UpdateClip();
							}
						}
						hammerSoundHasTriggered = false;
						slideOffsetCalc = false;
						originalSlideTouch = Vector2.zero;
					}
					if (slidingTrigger)
					{
						triggerOffsetCalc = false;
						triggerPulledBack = false;
						triggerTouched = false;
						Vector3 triggerAngles = trigger.transform.localEulerAngles;
						triggerAngles.z = 0;
						trigger.transform.localEulerAngles = triggerAngles;
						slidingTrigger = false;
					}
					reloadOffsetCalc = false;
					// Started on every release, ReloadHold clears slidingBullets after one second
					// of normal time, or after 0.5 scaled seconds in slow motion.
					StartCoroutine_Auto(ReloadHold());
					spinPositionTouched = false;
					// Each ready load snaps back to its slot, spaced distanceBetweenBullets along
					// x from load1's rest position.
					if (load1Ready)
					{
						load1.transform.position = reloadReturnPosition;
					}
					if (load2Ready)
					{
						load2.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets, 0f, 0f);
					}
					if (load3Ready)
					{
						load3.transform.position = reloadReturnPosition - new Vector3(2f * distanceBetweenBullets, 0f, 0f);
					}
					if (load4Ready)
					{
						load4.transform.position = reloadReturnPosition - new Vector3(3f * distanceBetweenBullets, 0f, 0f);
					}
					if (load5Ready)
					{
						load5.transform.position = reloadReturnPosition - new Vector3(4f * distanceBetweenBullets, 0f, 0f);
					}
					if (load6Ready)
					{
						load6.transform.position = reloadReturnPosition - new Vector3(5f * distanceBetweenBullets, 0f, 0f);
					}
				}
			}
			else
			{
				// The first release only arms input; no press or drag is handled until this has
				// happened.
				firstTouch = true;
			}
		}
		if (Input.GetMouseButton(0) && firstTouch)
		{
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
			if (!isSettingsMenu)
			{
				// A new SlideTouch coroutine starts every frame the finger is held. Each one does
				// a single raycast, and any that yield keep running alongside the newer ones.
				StartCoroutine_Auto(SlideTouch());
			}
		}
	}

	/// <summary>
	/// Does the same as the back key: resets the time scale, stores the next level name and loads
	/// the Loading scene.
	/// </summary>
	public virtual void CheckBackToGunSelection()
	{
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}

	/// <summary>
	/// The zooming flag stops a second tap from starting another Zoom while one is still animating.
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
	/// Moves between three views. Wide (zoomedOut, reached with the silencer) goes to normal,
	/// zoomedIn goes back out to wide or normal depending on silenced, and normal zooms in. Each
	/// loop steps the field of view by 1 per 0.016 times slowMoFactor seconds, then snaps to the
	/// exact final value.
	/// </summary>
	public virtual IEnumerator Zoom()
	{
		if (zoomedOut)
		{
			zooming = true;
			zoomedOut = false;
			cameraControlScript.zoomedOut = false;
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			if (silenced)
			{
				 cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
			}
			// The loop sets 27.75, 26.75 and so on down to 19.75, nine frames in all, and then
			// snaps to 18.25.
			float fov = 27.75f;
			while (fov > 19f)
			{
				mainCamera.fieldOfView = fov;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25 / slowMoFactor);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				fov -= 1;
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		}
		else if (zoomedIn)
		{
			if (silenced)
			{
				zooming = true;
				zoomedIn = false;
				zoomedOut = true;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.zoomedOut = true;
				 cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
				GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
				// The loop sets 9 through 26, eighteen frames, then settles on the wide 27.75 with
				// the camera shifted 0.23 in x, and marks the view as zoomedOut.
				float fov = 9f;
				while (fov < 27f)
				{
					mainCamera.fieldOfView = fov;
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, 0f, 0f), Time.deltaTime * 25 / slowMoFactor);
					yield return new WaitForSeconds(0.016f * slowMoFactor);
					fov += 1;
				}
				mainCamera.fieldOfView = 27.75f;
				zooming = false;
			}
			else
			{
				zooming = true;
				zoomedIn = false;
				cameraControlScript.zoomedIn = false;
				 cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
				GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
				float fov = 9f;
				while (fov < 18f)
				{
					mainCamera.fieldOfView = fov;
					yield return new WaitForSeconds(0.016f * slowMoFactor);
					fov += 1;
				}
				mainCamera.fieldOfView = 18.25f;
				// Back at normal view, the reload collider returns to the rest position cached in
				// Start.
				reloadControlCollider.transform.position = reloadColliderPosition;
				zooming = false;
			}
		}
		else
		{
			// Zooming in closes the tutorial first, so its screen overlays are not left over the
			// magnified view.
			if (isTutorialOn)
			{
				ToggleTutorialObjects();
			}
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			 cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
			// The loop sets 18.2 down to 10.2, nine frames, and then snaps to 9.175. The reload
			// collider is raised 0.09 so it still lines up with the zoomed view.
			float fov = 18.2f;
			while (fov > 10f)
			{
				mainCamera.fieldOfView = fov;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.16f, -0.042f, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				fov -= 1;
			}
			mainCamera.fieldOfView = 9.175f;
			reloadControlCollider.transform.position = reloadColliderPosition + new Vector3(0f, 0.09f, 0f);
			zooming = false;
		}
	}

	/// <summary>
	/// Goes from normal straight to the wide view. Unlike Zoom, its position easing does not divide
	/// by slowMoFactor, so in slow motion the camera moves at the scaled rate.
	/// </summary>
	public virtual IEnumerator SilencerZoom()
	{
		zooming = true;
		zoomedIn = false;
		zoomedOut = true;
		cameraControlScript.zoomedIn = false;
		cameraControlScript.zoomedOut = true;
		 cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
		float fov = 18.25f;
		while (fov < 27f)
		{
			mainCamera.fieldOfView = fov;
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, 0f, 0f), Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
			fov += 1;
		}
		mainCamera.fieldOfView = 27.75f;
		zooming = false;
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
	/// Toggles slow motion. timeScale and slowMoFactor are set to the same value, so waits
	/// multiplied by slowMoFactor keep the same real-time length. The camera control, touch pad and
	/// muzzle animation are switched along with this script.
	/// </summary>
	public virtual void SlowMo()
	{
		if (isSlowMo)
		{
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			 cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.guiTexture.texture = fastMo2DTexture;
			audio.pitch = 1f;
			Time.timeScale = 1;
			slowMoFactor = 1;
			 cameraControlScript.speed = 1;
			// Leaving slow motion sets 0.02 here, while the constructor and Start use 0.016.
			animationFrameTime = 0.02f;
		}
		else
		{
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
		if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos))
		{
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Toggles unlimited ammo. With it on, FireFromButton and SlideTouch fire whenever not busy,
	/// without needing the hammer cocked or a round chambered, and UpdateClip refills when ammo
	/// reaches 1.
	/// </summary>
	public virtual void LimitAmmo()
	{
		if (unlimitedAmmo)
		{
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture;
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.guiTexture.texture = unlimitedAmmoTexture;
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
	/// Toggles and saves the thumbstick direction. Start reads it back on the next load, with -1
	/// meaning inverted.
	/// </summary>
	public virtual void SetThumbstick()
	{
		if (regularThumbstick)
		{
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1f);
			 cameraControlScript.thumbstickDirection = -1f;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1f);
			 cameraControlScript.thumbstickDirection = 1f;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
		}
	}

	public virtual void CheckAccessories()
	{
	}

	/// <summary>
	/// Setting isAccessoriesMenu moves Update's press handling to the accessories branch. The
	/// settings toggles are hidden, and isSettingsMenu keeps whatever value it had.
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
		silencerAttachedGUI.guiTexture.enabled = true;
	}

	/// <summary>
	/// Eases the camera back to its original position over 31 waits; the interpolation factor is
	/// not divided by slowMoFactor.
	/// </summary>
	public virtual IEnumerator ReturnCamera()
	{
		int j = 1;
		while (j < 32)
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
			j++;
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
	/// Flips to the gun's other side in two stages. First it sets an intermediate offset and height
	/// so Update's easing moves the camera away, then after 0.25 scaled seconds it swaps the
	/// renderers, rotates the camera 180 degrees about y and sets the final offset.
	/// movingToOtherSide blocks repeat taps and SlideTouch input until the last 0.2-second wait
	/// ends.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide()
	{
		movingToOtherSide = true;
		if (viewNormal)
		{
			viewNormal = false;
			viewDifferentOffset = 1.62f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBack.renderer.enabled = true;
			hammer.renderer.enabled = false;
			hammerOtherSide.renderer.enabled = true;
			frizzen.renderer.enabled = false;
			frizzenOtherSide.renderer.enabled = true;
			frizzenBackOtherSide.renderer.enabled = true;
			gunBody.renderer.enabled = false;
			chamberSmoke.gameObject.active = false;
			chamberSmokeOS.gameObject.active = true;
			if (isTutorialOn)
			{
				TutorialStep(tutorialStep);
			}
			// The unload parent is pushed back 0.7 in z on the far side.
			unloadParent.transform.localPosition = new Vector3(0f, 0f, 0.7f);
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 180f;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 3.4f;
			viewHeightJumpOffset = 0f;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
		else
		{
			viewNormal = true;
			viewDifferentOffset = 1.62f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBack.renderer.enabled = false;
			chamberSmoke.gameObject.active = true;
			chamberSmokeOS.gameObject.active = false;
			gunBody.renderer.enabled = true;
			hammer.renderer.enabled = true;
			hammerOtherSide.renderer.enabled = false;
			frizzen.renderer.enabled = true;
			frizzenOtherSide.renderer.enabled = false;
			frizzenBackOtherSide.renderer.enabled = false;
			if (isTutorialOn)
			{
				TutorialStep(tutorialStep);
			}
			unloadParent.transform.localPosition = new Vector3(0f, 0f, 0f);
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 0f;
			mainCamera.transform.localEulerAngles = cameraAngles;
			// Back on the normal side both offsets are 0, so Update eases the camera to its
			// original position.
			viewDifferentOffset = 0f;
			viewHeightJumpOffset = 0f;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
	}

	public virtual void CheckSettings()
	{
		if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
		{
			StartCoroutine_Auto(ToggleSettings());
		}
	}

	/// <summary>
	/// Opens or closes the settings panel. isBusy is set before the first yield and held for one
	/// frame, so the checks that follow in the same frame do not reopen the panel or fire the gun
	/// on this tap.
	/// </summary>
	public virtual IEnumerator ToggleSettings()
	{
		isBusy = true;
		if (isSettingsMenu)
		{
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
		else
		{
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
			// Opening settings switches the tutorial off if it is showing.
			if (isTutorialOn)
			{
				ToggleTutorialObjects();
			}
		}
		yield return null;
		isBusy = false;
	}

	public virtual void CheckCloseSettings()
	{
		// && binds tighter than ||, so this closes the panel on any tap outside it that is not on
		// the gun-select button while settings is open, and on any tap on the close button.
		if (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine_Auto(ToggleSettings());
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
	/// Turning the tutorial on leaves slow motion and zooms out if zoomed in, then shows the
	/// overlays for the current step. Turning it off hides the text and fades out whichever
	/// overlays are visible.
	/// </summary>
	public virtual void ToggleTutorialObjects()
	{
		if (!isTutorialOn)
		{
			if (isSlowMo)
			{
				SlowMo();
			}
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			 tutorialText.guiTexture.enabled = true;
			if (!silenced)
			{
				if (zoomedIn)
				{
					StartCoroutine_Auto(Zoom());
				}
			}
			else if (zoomedIn)
			{
				StartCoroutine_Auto(Zoom());
			}
			TutorialStep(tutorialStep);
		}
		else
		{
			isTutorialOn = false;
			 tutorialText.guiTexture.enabled = false;
			 TutorialArrow.guiTexture.enabled = false;
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
			if (TutorialTrigger.guiTexture.enabled)
			{
				StartCoroutine_Auto(FadeOut(TutorialTrigger));
			}
			if (TutorialChamber.guiTexture.enabled)
			{
				StartCoroutine_Auto(FadeOut(TutorialChamber));
			}
			if (TutorialHammer.guiTexture.enabled)
			{
				StartCoroutine_Auto(FadeOut(TutorialHammer));
			}
			if (TutorialArrow.guiTexture.enabled)
			{
				StartCoroutine_Auto(FadeOut(TutorialArrow));
			}
		}
	}

	/// <summary>
	/// Slides the tutorial arrow in x toward arrowDestination until the step is no longer 4 or the
	/// tutorial is switched off. The waits are not scaled by slowMoFactor, but the easing divides
	/// by it.
	/// </summary>
	public virtual IEnumerator AnimateArrow()
	{
		TutorialArrow.guiTexture.enabled = true;
		Transform arrowTransform = TutorialArrow.transform;
		arrowAnimating = true;
		while (tutorialStep == 4 && isTutorialOn)
		{
			float arrowX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
			Vector3 arrowPosition = arrowTransform.position;
			arrowPosition.x = arrowX;
			arrowTransform.position = arrowPosition;
			yield return new WaitForSeconds(0.016f);
		}
		arrowAnimating = false;
	}

	public virtual void CheckFireButton()
	{
		if (GUIFireButton.guiTexture.HitTest(fingerPos))
		{
			if (!isBusy && !isFiring)
			{
				FireFromButton();
				cameraControlScript.SetNavigate(false);
			}
			// The button shows pressed on any hit, even when the shot is refused; the next mouse
			// release restores it.
			GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
		}
	}

	public virtual void FireFromButton()
	{
		// Parsed as (not busy, not firing, chambered and cocked) or (not busy and unlimited ammo).
		// When the shot is refused with the hammer cocked, the hammer drops with an empty click
		// instead.
		if (!isBusy && !isFiring && isChambered && isHammered || !isBusy && unlimitedAmmo)
		{
			StartCoroutine_Auto(FireGun());
		}
		else
		{
			if (isHammered)
			{
				gunBody.animation.Play("HammerForward");
				isHammered = false;
				audio.PlayOneShot(emptyClick);
			}
		}
	}

	/// <summary>
	/// As an iterator, its body runs only when started as a coroutine. It refills each empty
	/// position one pour at a time while the gun is tilted, with isBusy and reloading blocking
	/// other actions until the end.
	/// </summary>
	public virtual IEnumerator CheckReloadAll()
	{
		// A full gun (ammo 6 or more) ignores the tap.
		if (reloadAll.guiTexture.HitTest(fingerPos) && ammo <= 5 && !reloading && !isBusy)
		{
			reloading = true;
			isBusy = true;
			ReloadAllGUI.guiTexture.guiTexture.enabled = false;
			if (ammo == 0)
			{
				TutorialStep(3);
			}
			else
			{
				TutorialStep(1);
			}
			if (ammo > 0)
			{
				chambered = true;
			}
			gunBody.animation.Play("Tilt");
			yield return new WaitForSeconds(0.4f);
			flask.animation.Play("ShortFlaskEnter");
			yield return new WaitForSeconds(0.7f);
			// Counts the false position flags. With position2 and position5 false, reloadCounter
			// is 2, so two pour cycles run.
			reloadCounter = 0;
			if (!position1)
			{
				reloadCounter++;
			}
			if (!position2)
			{
				reloadCounter++;
			}
			if (!position3)
			{
				reloadCounter++;
			}
			if (!position4)
			{
				reloadCounter++;
			}
			if (!position5)
			{
				reloadCounter++;
			}
			if (!position6)
			{
				reloadCounter++;
			}
			float loaded = 0f;
			while (loaded < reloadCounter)
			{
				// timeScale is set to 0.8 during the pour only when not in slow motion, so the
				// 0.25 slow-motion scale is never overridden.
				if (!isSlowMo)
				{
					Time.timeScale = 0.8f;
				}
				flask.animation.Rewind("ShortFlaskIn");
				flask.animation.Play("ShortFlaskIn");
				yield return new WaitForSeconds(0.35f);
				flask.animation.Rewind("ShortFlaskOut");
				flask.animation.Play("ShortFlaskOut");
				yield return new WaitForSeconds(0.5f);
				if (!isSlowMo)
				{
					Time.timeScale = 1;
				}
				gunBody.animation.Rewind("LoadBullet");
				gunBody.animation.Play("LoadBullet");
				yield return new WaitForSeconds(0.25f);
				// ammo is raised before the switch, so the load that animates is the one matching
				// the new count; at 7 or more no branch matches.
				ammo++;
				int ammoCount = ammo;
				if (ammoCount == 1)
				{
					StartCoroutine_Auto(AnimateShell(load1, 1));
					powderLoaded1 = true;
				}
				else if (ammoCount == 2)
				{
					StartCoroutine_Auto(AnimateShell(load2, 2));
					powderLoaded2 = true;
				}
				else if (ammoCount == 3)
				{
					StartCoroutine_Auto(AnimateShell(load3, 3));
					powderLoaded3 = true;
				}
				else if (ammoCount == 4)
				{
					StartCoroutine_Auto(AnimateShell(load4, 4));
					powderLoaded4 = true;
				}
				else if (ammoCount == 5)
				{
					StartCoroutine_Auto(AnimateShell(load5, 5));
					powderLoaded5 = true;
				}
				else if (ammoCount == 6)
				{
					StartCoroutine_Auto(AnimateShell(load6, 6));
					powderLoaded6 = true;
				}
				// Each pour cycle takes 0.35 + 0.5 + 0.25 + 0.55 + 0.2 = 1.85 scaled seconds.
				yield return new WaitForSeconds(0.55f);
				yield return new WaitForSeconds(0.2f);
				loaded += 1;
			}
			if (!isSlowMo)
			{
				Time.timeScale = 0.65f;
			}
			yield return new WaitForSeconds(0.35f);
			flask.animation.Play("ShortFlaskExit");
			if (!isSlowMo)
			{
				Time.timeScale = 1;
			}
			gunBody.animation.Play("RevertTilt");
			isBusy = false;
			reloading = false;
		}
	}

	/// <summary>
	/// A tap on the clip indicator starts a reload when the gun is level and unchambered, and
	/// finishes one when it is tilted and chambered. While isReloading is set, the tap does
	/// nothing, so a reload under way ends through the flask path in SlideTouch.
	/// </summary>
	public virtual void CheckReloadButton()
	{
		if (clipIndicator.guiTexture.HitTest(fingerPos) && !isReloading)
		{
			if (!isTilted && !isTilting && !isChambered)
			{
				StartCoroutine_Auto(StartReload());
			}
			if (isTilted && !isTilting && isChambered)
			{
				StartCoroutine_Auto(FinishReload());
			}
		}
	}

	/// <summary>
	/// Tilts the gun back and re-enables the other colliders. It sets isChambered no matter how it
	/// was reached, and the final TutorialStep(1) overrides the step chosen at the start once the
	/// 0.6-second sequence ends.
	/// </summary>
	public virtual IEnumerator FinishReload()
	{
		isTilting = true;
		audio.PlayOneShot(reload3);
		isTilted = false;
		isReloading = false;
		if (isChambered)
		{
			TutorialStep(1);
		}
		else
		{
			TutorialStep(3);
		}
		if (flaskOnScreen)
		{
			flask.animation.Play("FlaskDisappear");
		}
		yield return new WaitForSeconds(0.05f);
		gunBody.animation.Play("ReloadDeTilt");
		flaskOnScreen = false;
		isChambered = true;
		otherColliders.SetActiveRecursively(true);
		yield return new WaitForSeconds(0.55f);
		isTilting = false;
		isHammered = false;
		TutorialStep(1);
	}

	/// <summary>
	/// Lowers a cocked hammer first, then tilts the gun and brings the flask in. The flask collider
	/// is parented to the flask so it follows the flask's animation, and the other colliders are
	/// deactivated so SlideTouch raycasts can only hit the flask while reloading.
	/// </summary>
	public virtual IEnumerator StartReload()
	{
		if (isHammered)
		{
			gunBody.animation.Play("HammerForward");
			isHammered = false;
			audio.PlayOneShot(emptyClick);
			yield return new WaitForSeconds(0.125f);
		}
		isTilting = true;
		audio.PlayOneShot(menuSound2);
		isReloading = true;
		isTilted = true;
		TutorialStep(4);
		gunBody.animation.Play("Tilt");
		yield return new WaitForSeconds(0.15f);
		flask.animation.Play("FlaskAppear");
		flaskOnScreen = true;
		flaskControl.transform.parent = flask.transform;
		otherColliders.SetActiveRecursively(false);
		yield return new WaitForSeconds(0.55f);
		isTilting = false;
	}

	/// <summary>
	/// Waits only when viewing the far side; it changes no state.
	/// </summary>
	public virtual IEnumerator HideChamber()
	{
		if (!viewNormal)
		{
			yield return new WaitForSeconds(0.05f);
		}
	}

	public virtual IEnumerator ShowChamber()
	{
		if (!viewNormal)
		{
			yield return new WaitForSeconds(0.2f * slowMoFactor);
		}
	}

	/// <summary>
	/// Sets ammo to 7 but shows the full six-round indicator. topLock chooses which bump animation
	/// plays, and Rewind restarts it if it is already playing.
	/// </summary>
	public virtual void Bump()
	{
		ammo = 7;
		audio.PlayOneShot(reload3);
		 clipIndicator.guiTexture.texture = ammo6;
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

	public virtual void CheckColliders()
	{
	}

	/// <summary>
	/// Fires over about 0.425 scaled seconds: the hammer falls, after 0.1 s the frizzen sparks on
	/// both sides, after 0.075 s the pan smokes and the gun is marked unchambered and uncocked,
	/// then after frizzenTime the shot animation and Flash play. isBusy is held the whole time, so
	/// no second shot or reload can start.
	/// </summary>
	public virtual IEnumerator FireGun()
	{
		isBusy = true;
		TutorialStep(3);
		gunBody.animation.Rewind("FireHammer");
		gunBody.animation.Play("FireHammer");
		yield return new WaitForSeconds(0.1f);
		audio.PlayOneShot(frizzenSound);
		smallChamberSpark.Emit(20);
		smallChamberSparkOS.Emit(20);
		yield return new WaitForSeconds(0.075f);
		chamberSmoke.Emit(5);
		chamberSmokeOS.Emit(5);
		isReloadable = true;
		// Clearing these before the shot animation means a finger still pulling the trigger finds
		// the gun empty and cannot fire it again.
		isChambered = false;
		isHammered = false;
		yield return new WaitForSeconds(frizzenTime);
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		StartCoroutine_Auto(Flash());
		isBusy = false;
	}

	public virtual void EjectShell()
	{
	}

	/// <summary>
	/// Steps through an 8-by-8 grid of UV offsets with x at 0.125 times i and y at -0.0625 times j.
	/// The first pass advances i by 1 + fast, so fast 1 shows columns 0, 2, 4 and 6; the second
	/// pass always steps by 2. With fast 0 that is 64 + 32 = 96 frames, and with fast 1 it is 64.
	/// </summary>
	public virtual IEnumerator ShellSpin(GameObject shell, int fast)
	{
		yield return new WaitForSeconds(0.02f);
		float j = 0f;
		float i;
		while (j < 8f)
		{
			i = 0f;
			while (i < 8f)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i = i + 1 + fast;
			}
			j += 1;
		}
		j = 0f;
		while (j < 8f)
		{
			i = 0f;
			while (i < 8f)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i += 2;
			}
			j += 1;
		}
	}

	/// <summary>
	/// Sets the clip indicator to match ammo; values outside 0 to 6 leave it unchanged.
	/// </summary>
	public virtual void UpdateClip()
	{
		int ammoCount = ammo;
		if (ammoCount == 0)
		{
			 clipIndicator.guiTexture.texture = ammo0;
		}
		else if (ammoCount == 1)
		{
			 clipIndicator.guiTexture.texture = ammo1;
			// With unlimited ammo, reaching 1 refills to 7 and marks every position loaded, but
			// the indicator still shows one round until the next call.
			if (unlimitedAmmo)
			{
				ammo = 7;
				position1 = true;
				position2 = true;
				position3 = true;
				position4 = true;
				position5 = true;
				position6 = true;
			}
		}
		else if (ammoCount == 2)
		{
			 clipIndicator.guiTexture.texture = ammo2;
		}
		else if (ammoCount == 3)
		{
			 clipIndicator.guiTexture.texture = ammo3;
		}
		else if (ammoCount == 4)
		{
			 clipIndicator.guiTexture.texture = ammo4;
		}
		else if (ammoCount == 5)
		{
			 clipIndicator.guiTexture.texture = ammo5;
		}
		else if (ammoCount == 6)
		{
			 clipIndicator.guiTexture.texture = ammo6;
		}
	}

	/// <summary>
	/// An unsilenced shot shows the muzzle flash from its first animation frame; a silenced shot
	/// only plays its sound. The muzzle smoke starts 0.2 scaled seconds later either way.
	/// </summary>
	public virtual IEnumerator Flash()
	{
		if (!silenced)
		{
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			audio.PlayOneShot(gunShot);
		}
		else
		{
			audio.PlayOneShot(silencedGunShot);
		}
		yield return new WaitForSeconds(0.2f);
		 StartCoroutine_Auto(MuzzleSmoke());
	}

	/// <summary>
	/// Tapers the smoke over 2.5 scaled seconds through emission ranges 15-10, 10-7, 7-4, 4-1 and
	/// 2-1, then stops emitting and sets the range back to 15-10, which the next shot starts from.
	/// </summary>
	public virtual IEnumerator MuzzleSmoke()
	{
		muzzleSmoke.emit = true;
		yield return new WaitForSeconds(0.5f);
		muzzleSmoke.maxEmission = 10f;
		muzzleSmoke.minEmission = 7f;
		yield return new WaitForSeconds(0.5f);
		muzzleSmoke.maxEmission = 7f;
		muzzleSmoke.minEmission = 4f;
		yield return new WaitForSeconds(0.5f);
		muzzleSmoke.maxEmission = 4f;
		muzzleSmoke.minEmission = 1f;
		yield return new WaitForSeconds(0.5f);
		muzzleSmoke.maxEmission = 2f;
		muzzleSmoke.minEmission = 1f;
		yield return new WaitForSeconds(0.5f);
		muzzleSmoke.emit = false;
		muzzleSmoke.maxEmission = 15f;
		muzzleSmoke.minEmission = 10f;
	}

	public virtual void EjectBullet()
	{
	}

	/// <summary>
	/// Plays the same grid steps as ShellSpin, but each y offset is shifted by 0.5, running from
	/// 0.5 down to 0.0625 instead of from 0 down to -0.4375.
	/// </summary>
	public virtual IEnumerator BulletSpin(GameObject bullet, int fast)
	{
		yield return new WaitForSeconds(0.02f);
		float j = 0f;
		float i;
		while (j < 8f)
		{
			i = 0f;
			while (i < 8f)
			{
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5f + j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i = i + 1 + fast;
			}
			j += 1;
		}
		j = 0f;
		while (j < 8f)
		{
			i = 0f;
			while (i < 8f)
			{
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5f + j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i += 2;
			}
			j += 1;
		}
	}

	/// <summary>
	/// isFiring is cleared after 0.5 s and slideHold 0.2 s later, so holding the slide outlasts the
	/// firing block.
	/// </summary>
	public virtual IEnumerator TriggerHold()
	{
		isFiring = true;
		slideHold = true;
		yield return new WaitForSeconds(0.5f);
		isFiring = false;
		yield return new WaitForSeconds(0.2f);
		slideHold = false;
	}

	public virtual void CheckSlide()
	{
	}

	public virtual void SetFilteredTexture(Texture2D newTexture)
	{
	}

	/// <summary>
	/// Handles one drag sample. A 5-unit raycast from the finger picks the trigger, flask or hammer
	/// control by collider name. The first contact with a control records an anchor point, and
	/// later samples measure the drag from that anchor.
	/// </summary>
	public virtual IEnumerator SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		hit = default(RaycastHit);
		if (Physics.Raycast(ray, out hit, 5f))
		{
			if (hit.collider.name == "TriggerControl" && !movingToOtherSide && !isBusy)
			{
				if (!triggerTouched)
				{
					slidingTrigger = true;
					triggerTouched = true;
					triggerTouchPosition = hit.point.x;
				}
				triggerOffset = hit.point.x - triggerTouchPosition;
				// Moving left pulls the trigger at 400 degrees per unit, clamped to 0 to 15. A
				// move of -0.03 gives 12 degrees, and -0.04 gives 16, clamped to 15, which is past
				// the 14-degree firing point.
				float triggerAngle = Mathf.Clamp(triggerOffset * -400f, 0f, 15f);
				Vector3 triggerAngles = trigger.transform.localEulerAngles;
				triggerAngles.z = triggerAngle;
				trigger.transform.localEulerAngles = triggerAngles;
				if (!(trigger.transform.localEulerAngles.z <= 14f) && !isFiring)
				{
					// Same firing rule as FireFromButton. isBusy, set by FireGun, stops later
					// frames at full pull from firing again.
					if (!isBusy && !isFiring && isChambered && isHammered || !isBusy && unlimitedAmmo)
					{
						StartCoroutine_Auto(FireGun());
					}
					else
					{
						if (isHammered)
						{
							gunBody.animation.Play("HammerForward");
							isHammered = false;
							audio.PlayOneShot(emptyClick);
						}
					}
				}
			}
			if (hit.collider.name == "FlaskControl" && !movingToOtherSide && isReloading)
			{
				if (!flaskTouched)
				{
					flaskTouched = true;
					flaskTouchedOnce = true;
					flaskControlOriginalPosition = hit.point.y;
					flaskControlOriginalPositionX = hit.point.x;
				}
				float flaskControlCurrentPosition = hit.point.y;
				flaskControlCurrentPositionX = hit.point.x;
				// The drag is scaled by 10, with x inverted. A finger that moves 0.05 up and 0.03
				// left places the flask 0.5 higher and 0.3 further in x than flaskReturnPosition.
				float flaskControlOffset = (flaskControlCurrentPosition - flaskControlOriginalPosition) * 10f;
				float flaskControlOffsetX = (flaskControlCurrentPositionX - flaskControlOriginalPositionX) * -10f;
				// Enlarging the collider keeps the dragged flask under the finger; the mouse
				// release resets it to its normal size.
				flaskControl.size = new Vector3(0.3f, 0.3f, 0.05f);
				if (flaskOnScreen)
				{
					flaskTransform.localPosition = flaskReturnPosition + new Vector3(flaskControlOffsetX, flaskControlOffset, 0f);
					Vector3 flaskPosition = flaskTransform.localPosition;
					// Loading starts only inside the window x -4.8 to -4.13 and y -1.49 to 1.49.
					// From the rest x of -5.092, the drag offset in x must be between 0.292 and
					// 0.962. flaskLoading matters because a new SlideTouch starts every frame, and
					// without it each frame would begin its own load sequence.
					if (!(flaskPosition.x <= -4.8f) && !(flaskPosition.x >= -4.13f) && !(flaskPosition.y >= 1.49f) && !(flaskPosition.y <= -1.49f) && !flaskLoading)
					{
						flaskLoading = true;
						flask.animation.Play("FlaskLoad");
						yield return null;
						TutorialStep(5);
						yield return new WaitForSeconds(0.5f);
						gunBody.animation.Play("LoadBullet");
						flaskOnScreen = false;
						flaskNeedsGuiding = false;
						flaskTouchedOnce = false;
						audio.PlayOneShot(reload2);
						yield return new WaitForSeconds(0.75f);
						// After the pour and the load animation, FinishReload tilts the gun back.
						// flaskLoading stays set for another 0.5 s so the finger still on the
						// flask cannot start a second load.
						StartCoroutine_Auto(FinishReload());
						yield return new WaitForSeconds(0.5f);
						flaskLoading = false;
					}
				}
			}
			if (hit.collider.name == "HammerControl" && !movingToOtherSide && !isBusy)
			{
				if (!hammerTouched)
				{
					hammerTouched = true;
					hammerOffset = hit.point.x;
				}
				// At first contact hammerCalc is 0, which is below 0.1, so merely touching an
				// uncocked hammer cocks it. A cocked hammer is lowered only by dragging more than
				// 0.1 to the right.
				hammerCalc = hit.point.x - hammerOffset;
				if (!(hammerCalc >= 0.1f) && !slidingHammer && !isHammered && hammerCanSlide)
				{
					slidingHammer = true;
					// hammerCanSlide stays false until the mouse release, so one touch can cock or
					// lower the hammer only once.
					hammerCanSlide = false;
					isHammered = true;
					gunBody.animation.Rewind("HammerBack");
					gunBody.animation.Play("HammerBack");
					audio.PlayOneShot(pullBack);
					if (isChambered)
					{
						TutorialStep(2);
					}
					else
					{
						TutorialStep(3);
					}
					yield return new WaitForSeconds(0.01f);
					slidingHammer = false;
				}
				if (!(hammerCalc <= 0.1f) && !slidingHammer && isHammered && hammerCanSlide)
				{
					slidingHammer = true;
					hammerCanSlide = false;
					isHammered = false;
					gunBody.animation.Rewind("HammerForward");
					gunBody.animation.Play("HammerForward");
					audio.PlayOneShot(letGo);
					if (isChambered)
					{
						TutorialStep(1);
					}
					else
					{
						TutorialStep(3);
					}
					yield return new WaitForSeconds(0.01f);
					slidingHammer = false;
				}
			}
		}
	}

	/// <summary>
	/// Brings in a fresh flask after a dropped one. The appear animation plays only when
	/// gotNewFlask is clear, and flaskAcceleration is reset to 0 after 0.3 s, so the next fall
	/// starts from rest.
	/// </summary>
	public virtual IEnumerator GetNewFlask()
	{
		yield return new WaitForSeconds(0.15f);
		if (!gotNewFlask)
		{
			 flask.animation.Play("FlaskAppear");
		}
		flaskOnScreen = true;
		flaskNeedsGuiding = true;
		yield return new WaitForSeconds(0.3f);
		flaskAcceleration = 0f;
		gotNewFlask = true;
	}

	public virtual IEnumerator ReloadHold()
	{
		if (isSlowMo)
		{
			// In slow motion this waits 1 times 0.25 times 2 = 0.5 scaled seconds, which is 2 real
			// seconds at timeScale 0.25.
			yield return new WaitForSeconds(1 * slowMoFactor * 2);
		}
		else
		{
			yield return new WaitForSeconds(1);
		}
		slidingBullets = false;
	}

	/// <summary>
	/// Stores the step and sets the tutorial text even when the tutorial is off; overlays fade only
	/// while it is on. The hammer and trigger hints are placed by viewNormal so they match the
	/// visible side. Steps outside 1 to 6 are stored but change nothing else.
	/// </summary>
	public virtual void TutorialStep(int newStep)
	{
		tutorialStep = newStep;
		int step = tutorialStep;
		if (step == 1)
		{
			 tutorialText.guiTexture.texture = tutorialStep1;
			if (viewNormal)
			{
				TutorialHammer.transform.position = new Vector3(0.4157425f, 0.7742565f, 0f);
				 TutorialHammer.guiTexture.texture = slideHammer;
			}
			else
			{
				TutorialHammer.transform.position = new Vector3(0.5596466f, 0.8067635f, 0f);
				TutorialHammer.guiTexture.texture = slideHammerReverse;
			}
			if (isTutorialOn)
			{
				if (!TutorialHammer.guiTexture.enabled)
				{
					StartCoroutine_Auto(FadeIn(TutorialHammer));
				}
				if (TutorialChamber.guiTexture.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialChamber));
				}
				if (TutorialTrigger.guiTexture.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialTrigger));
				}
			}
		}
		else if (step == 2)
		{
			 tutorialText.guiTexture.texture = tutorialStep2;
			if (viewNormal)
			{
				 TutorialTrigger.transform.position = new Vector3(0.4035208f, 0.3810988f, 0f);
			}
			else
			{
				 TutorialTrigger.transform.position = new Vector3(0.5946554f, 0.3810988f, 0f);
			}
			if (isTutorialOn)
			{
				if (TutorialHammer.guiTexture.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialHammer));
				}
				if (TutorialArrow.guiTexture.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialArrow));
				}
				if (TutorialChamber.guiTexture.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialChamber));
				}
				if (!TutorialTrigger.guiTexture.enabled)
				{
					StartCoroutine_Auto(FadeIn(TutorialTrigger));
				}
			}
		}
		else if (step == 3)
		{
			 tutorialText.guiTexture.texture = tutorialStep3;
			if (isTutorialOn)
			{
				if (TutorialHammer.guiTexture.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialHammer));
				}
				if (TutorialTrigger.guiTexture.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialTrigger));
				}
				if (!TutorialChamber.guiTexture.enabled)
				{
					StartCoroutine_Auto(FadeIn(TutorialChamber));
				}
			}
		}
		else if (step == 4)
		{
			 tutorialText.guiTexture.texture = tutorialStep4;
			if (isTutorialOn)
			{
				if (TutorialChamber.guiTexture.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialChamber));
				}
			}
		}
		else if (step == 5)
		{
			 tutorialText.guiTexture.texture = tutorialStep5;
			if (isTutorialOn)
			{
				if (TutorialChamber.guiTexture.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialChamber));
				}
				if (TutorialHammer.guiTexture.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialHammer));
				}
				if (TutorialTrigger.guiTexture.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialTrigger));
				}
			}
		}
		else if (step == 6)
		{
			 tutorialText.guiTexture.texture = tutorialStep6;
			if (isTutorialOn)
			{
				if (TutorialArrow.guiTexture.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialArrow));
				}
				if (!TutorialChamber.guiTexture.enabled)
				{
					StartCoroutine_Auto(FadeIn(TutorialChamber));
				}
				if (TutorialHammer.guiTexture.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialHammer));
				}
				if (TutorialTrigger.guiTexture.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialTrigger));
				}
			}
		}
	}

	/// <summary>
	/// Raises alpha from 0 by 0.025 each frame to 0.5, about 20 frames regardless of frame time,
	/// then snaps to exactly 0.5.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn)
	{
		Color fadeColor = fadeIn.color;
		fadeColor.a = 0f;
		fadeIn.color = fadeColor;
		 fadeIn.guiTexture.enabled = true;
		float i = 0f;
		while (i < 0.5f)
		{
			fadeColor = fadeIn.color;
			fadeColor.a = i;
			fadeIn.color = fadeColor;
			yield return null;
			i += 0.025f;
		}
		fadeColor = fadeIn.color;
		fadeColor.a = 0.5f;
		fadeIn.color = fadeColor;
	}

	/// <summary>
	/// Lowers alpha from 0.5 to 0 over about 20 frames, then disables the texture and restores
	/// alpha to 0.5 so a later direct enable shows it at half opacity.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut)
	{
		Color fadeColor;
		float i = 0.5f;
		while (i > 0f)
		{
			fadeColor = fadeOut.color;
			fadeColor.a = i;
			fadeOut.color = fadeColor;
			yield return null;
			i -= 0.025f;
		}
		 fadeOut.guiTexture.enabled = false;
		fadeColor = fadeOut.color;
		fadeColor.a = 0.5f;
		fadeOut.color = fadeColor;
	}

	/// <summary>
	/// Fetches the camera control and muzzle animation components that the other methods call, and
	/// attaches the hidden muzzle flash to the gun body so it follows the shot animation.
	/// </summary>
	public virtual void Main()
	{
		cameraControlScript = (PocketFlintlockCameraControl)mainCamera.GetComponent(typeof(PocketFlintlockCameraControl));
		newMuzzleAnimationScript = (AnimatedTextureUV)newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV));
		newMuzzleFlash.active = false;
		newMuzzleFlash.transform.parent = gunBody.transform;
	}

	public bool isChambered;
	public bool isReloading;
	public bool isReloadable;
	public bool isSlideable;
	public bool isTilted;
	public bool isTilting;
	public bool rodTouched;
	public float rodCalc;
	public float rodOffset;
	public float slideCalc;
	public float slideOffset;
	public bool slideTouched;
	public bool slideOnScreen;
	public BoxCollider slideControl;
	public Transform slideTransform;
	public Vector3 slideReturnPosition;
	public float slideControlOriginalPosition;
	public float slideControlOriginalPositionX;
	public float slideControlCurrentPosition;
	public float slideControlCurrentPositonX;
	public float slideRotVar;
	public BoxCollider flaskControl;
	public Transform flaskTransform;
	public float flaskCalc;
	public float flaskOffset;
	public float flaskControlOriginalPosition;
	public float flaskControlOriginalPositionX;
	public float flaskControlCurrentPositon;
	public float flaskControlCurrentPositionX;
	public Vector3 flaskReturnPosition;
	public bool flaskOnScreen;
	public bool flaskTouched;
	public bool flaskTouchedOnce;
	public Vector3 flaskReturnRotation;
	public bool flaskLoading;
	public GameObject gunBody;
	public GameObject hammer;
	public GameObject hammerOtherSide;
	public GameObject frizzen;
	public GameObject frizzenOtherSide;
	public GameObject frizzenBackOtherSide;
	public GameObject trigger;
	public GameObject silencer;
	public bool hammerTouched;
	public bool slidingHammer;
	/// <summary>
	/// Cocked state, set by the hammer drag and cleared by firing, a dry release or FinishReload;
	/// FireGun needs it unless unlimitedAmmo is on.
	/// </summary>
	public bool isHammered;
	public bool isFrizzened;
	public float hammerCalc;
	public float hammerOffset;
	public bool hammerCanSlide;
	public float frizzenTime;
	public GameObject unloadParent;
	public GameObject rod;
	public GameObject flask;
	public GameObject flask2;
	public GameObject gunBack;
	public GameObject reloadAll;
	public GameObject newMuzzleFlash;
	public GameObject reloadControlCollider;
	public GameObject ReloadAllGUI;
	public GameObject clipFull;
	public GameObject clipEmpty;
	public ParticleEmitter smallChamberSmoke;
	public ParticleEmitter smallChamberSmokeOS;
	public ParticleEmitter smallChamberSpark;
	public ParticleEmitter smallChamberSparkOS;
	public ParticleEmitter chamberSmoke;
	public ParticleEmitter chamberSmokeOS;
	public ParticleEmitter flaskPowder;
	public ParticleEmitter muzzleSmoke;
	public Camera mainCamera;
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
	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	public Texture2D tutorialStep5;
	public Texture2D tutorialStep6;
	public GUITexture TutorialArrow;
	public GUITexture TutorialHammer;
	public GUITexture TutorialTrigger;
	public GUITexture TutorialChamber;
	public Texture2D slideHammer;
	public Texture2D slideHammerReverse;
	public int tutorialStep;
	public bool isTutorialOn;
	public bool arrowAnimating;
	public float arrowDestination;
	public bool firstBulletFired;
	public bool skipOne;
	public GameObject silencerAttachedGUI;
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
	public AudioClip spinChamberSound;
	public AudioClip openChamberSound;
	public AudioClip closeChamberSound;
	public AudioClip frizzenSound;
	public bool reloading;
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	public bool isSwiping;
	public bool isFiring;
	/// <summary>
	/// Blocks new shots, reloads and the settings toggle while a multi-step coroutine is running.
	/// </summary>
	public bool isBusy;
	public bool userSliding;
	public bool triggerSliding;
	public bool triggerTouched;
	public float triggerTouchPosition;
	public float triggerOffset;
	public bool flaskNeedsGuiding;
	public bool flaskJustLoaded;
	public bool flaskControlTouched;
	public float flaskAcceleration;
	public float fallingIncrement;
	public bool levering;
	public float reloadCounter;
	public bool gotNewFlask;
	public bool powderLoaded;
	public bool powderLoaded1;
	public bool powderLoaded2;
	public bool powderLoaded3;
	public bool powderLoaded4;
	public bool powderLoaded5;
	public bool powderLoaded6;
	public GameObject otherColliders;
	public bool leverLoad1;
	public bool leverLoad2;
	public bool leverLoad3;
	public bool leverLoad4;
	public bool leverLoad5;
	public bool leverLoad6;
	public bool leverTouched;
	public float leverCalc;
	public float leverOffset;
	public float leverReturnPosition;
	public bool chambered;
	public bool unlimitedAmmo;
	public bool regularThumbstick;
	public bool triggerPulledBack;
	public bool silenced;
	public bool slideHold;
	public bool userSpinning;
	public bool isCocked;
	public bool unloadingShells;
	public bool slidingBullets;
	public bool slidingTrigger;
	public bool movingToOtherSide;
	public bool canSpin;
	public bool chamberSlideSpinning;
	/// <summary>
	/// True only while a Zoom or SilencerZoom animation runs; CheckZoom ignores taps until it
	/// clears.
	/// </summary>
	public bool zooming;
	public bool zoomedIn;
	public bool zoomedOut;
	public bool isSlowMo;
	public bool slideOffsetCalc;
	public bool triggerOffsetCalc;
	public bool hammerSoundHasTriggered;
	public bool needsBump;
	public bool topLock;
	public bool spinPositionTouched;
	public bool chamberSpinning;
	/// <summary>
	/// Per-slot loaded flags; CheckReloadAll counts the false ones to decide how many pours to run,
	/// and AnimateShell sets the first false one true.
	/// </summary>
	public bool position1;
	public bool position2;
	public bool position3;
	public bool position4;
	public bool position5;
	public bool position6;
	public bool viewNormal;
	/// <summary>
	/// Camera z offset that Update eases toward; ToggleOtherSide sets 1.62 while moving, then 3.4
	/// on the far side and 0 on the normal side.
	/// </summary>
	public float viewDifferentOffset;
	public float viewHeightJumpOffset;
	public int ammo;
	public int shellsInChamber;
	public int spentShellsInChamber;
	public int zoomDirection;
	public int zoomPivot;
	public int ejectShellReference;
	public int ejectBulletReference;
	public float triggerCalc;
	public float triggerReturnPosition;
	/// <summary>
	/// Equal to Time.timeScale, either 1 or 0.25, and multiplied into waits so their real-time
	/// length stays the same.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration;
	/// <summary>
	/// Low-pass filtered acceleration per axis, kept across FixedUpdate calls; shake is measured
	/// against these values.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	public float lastTime;
	public float topLockOffset;
	public float animationFrameTime;
	public int chamberPosition;
	public Vector2 originalSlideTouch;
	public Vector3 lastSlideTouch;
	public float spinTouch;
	/// <summary>
	/// Camera position at Start, the base for every offset and zoom target.
	/// </summary>
	public Vector3 originalCameraPosition;
	public PocketFlintlockCameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	public float speed;
	public Vector3 swipeVector;
	public float deceleration;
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
	public float distanceBetweenBullets;
	public int bulletsToMove;
	public bool chamberOut;
	public bool load1Ready;
	public bool load2Ready;
	public bool load3Ready;
	public bool load4Ready;
	public bool load5Ready;
	public bool load6Ready;
	public bool halfSpun;
	/// <summary>
	/// Reload collider rest position; Zoom raises it 0.09 when zoomed in and restores it on zoom
	/// out.
	/// </summary>
	public Vector3 reloadColliderPosition;
}
