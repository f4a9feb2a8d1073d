/*
 * Runs an interactive rifle simulator from one Unity component. Awake finds the GUI objects and
 * loads textures, Start sets the ammo, time scale and saved thumbstick direction, and then every
 * frame Update eases the camera and polls touch (mouse) down, up and hold events. Those events go
 * to Check* hit tests, which start coroutines for zooming, menus, firing, reloading and dragging
 * the bolt, stock, bipod and magazine. FixedUpdate fires or bumps on a device shake. Shared flags
 * such as isBusy, isFiring, isOpen, chambered, zoomedIn and isSettingsMenu, together with the ammo
 * counter, link these paths, and UpdateClip refreshes the indicator after ammo changes.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class M14EBRConstructor : MonoBehaviour
{
	/// <summary>
	/// On pause, sets a 120000 ms (two minute) session continuation window and then ends the
	/// FlurryAndroid session. On resume, a new session is started.
	/// </summary>
	public virtual void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			FlurryAndroid.setContinueSessionMillis(120000L);
			FlurryAndroid.onEndSession();
		}
		else
		{
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
		}
	}

	/// <summary>
	/// Runs before Start, which reads slowMoGUI, settingsMenuGUI, thumbstickControlGUI and several
	/// of these textures. GameObject.Find returns null when a path does not match the scene
	/// hierarchy, and each later guiTexture access depends on that object.
	/// </summary>
	public virtual void Awake()
	{
		this.otherSideGUI = GameObject.Find("GUITextures/GUITexture-OtherSide");
		this.topMenuGUI = GameObject.Find("GUITextures/GUITexture-SettingsOptions");
		this.GUISettingsButton = GameObject.Find("GUITextures/GUITexture-SettingsButton");
		this.GUIFireButton = GameObject.Find("GUITextures/GUITexture-FireButton");
		this.GUIZoomButton = GameObject.Find("GUITextures/GUITexture-ZoomButton");
		this.GUITutorialButton = GameObject.Find("GUITextures/GUITexture-TutorialButton");
		this.settingsMenuGUI = GameObject.Find("GUITextures/GUITexture-SettingsPanel");
		this.accessoriesMenuGUI = GameObject.Find("GUITextures/GUITexture-Accessories");
		this.slowMoGUI = GameObject.Find("GUITextures/GUITexture-Motion");
		this.unlimitedAmmoGUI = GameObject.Find("GUITextures/GUITexture-Ammo");
		this.thumbstickControlGUI = GameObject.Find("GUITextures/GUITexture-Thumbstick");
		this.GUIControlCloseMenu = GameObject.Find("GUIControl/GUIControl-CloseMenu");
		this.GUIControlReload = GameObject.Find("GUIControl/GUIControl-Reload");
		this.GUIControlSelectGun = GameObject.Find("GUIControl/GUIControl-SelectGun");
		this.GUIControlAccessoriesTab = GameObject.Find("GUIControl/GUIControl-AccessoriesTab");
		this.GUIControlSettingsTab = GameObject.Find("GUIControl/GUIControl-SettingsTab");
		this.settingsButtonActiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-SettingsActive");
		this.settingsButtonInactiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-SettingsInactive");
		this.fireButtonActiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-FireActive");
		this.fireButtonInactiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-FireInactive");
		this.zoomButtonActiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-ZoomActive");
		this.zoomButtonInactiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-ZoomInactive");
		this.tutorialButtonActiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-TutorialActive");
		this.tutorialButtonInactiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-TutorialInactive");
		this.slowMo2DTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-MotionSlow");
		this.fastMo2DTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-MotionNormal");
		this.unlimitedAmmoTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-AmmoUnlimited");
		this.limitedAmmoTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-AmmoLimited");
		this.regularControlTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-ThumbstickRegular");
		this.invertedControlTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-ThumbstickInverted");
	}

	public virtual void Start()
	{
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		// originalCameraPosition is the anchor that every camera lerp in Update, Zoom and
		// ReturnCamera offsets from, so it must be read before any of them move the camera.
		this.originalCameraPosition = this.mainCamera.transform.position;
		this.slowMoGUI.guiTexture.texture = this.fastMo2DTexture;
		this.ammo = 20;
		this.unlimitedAmmo = false;
		this.userSliding = false;
		this.triggerSliding = false;
		this.triggerPulledBack = false;
		// cacheReturnPosition waits 0.2 s before recording the slide and magazine rest positions.
		// Until then slideReturnPosition is 0 and ammoTransform is unassigned.
		base.StartCoroutine("cacheReturnPosition");
		this.cameraTransform = this.mainCamera.transform;
		this.isSettingsMenu = false;
		this.settingsMenuGUI.guiTexture.enabled = false;
		this.slowMoGUI.guiTexture.enabled = false;
		this.unlimitedAmmoGUI.guiTexture.enabled = false;
		this.thumbstickControlGUI.guiTexture.enabled = false;
		// PlayerPrefs.GetFloat returns 0 for a key that was never saved. A first run, or any
		// stored value other than exactly -1, therefore selects the regular direction.
		float thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		if (thumbstickDirection == -1f)
		{
			this.cameraControlScript.thumbstickDirection = -1f;
			this.thumbstickControlGUI.guiTexture.texture = this.invertedControlTexture;
			this.regularThumbstick = false;
		}
		else
		{
			this.cameraControlScript.thumbstickDirection = 1f;
			this.thumbstickControlGUI.guiTexture.texture = this.regularControlTexture;
			this.regularThumbstick = true;
		}
		// Time.timeScale persists across scene loads, so it is reset here. slowMoFactor is also
		// set before the first Update divides lerp rates by it.
		Time.timeScale = 1f;
		this.slowMoFactor = 1f;
		// Starting chambered lets the first trigger press fire without cycling the bolt.
		this.chambered = true;
	}

	/// <summary>
	/// After 0.2 s, records the slide's resting world x and the magazine's resting local y. It
	/// takes clipFull's transform as ammoTransform and parents magazineCollider to it, so the drag
	/// collider moves with the magazine. newAmmoReturnPosition is the local point that a newly
	/// appeared magazine is dragged from in SlideTouch.
	/// </summary>
	public virtual IEnumerator cacheReturnPosition()
	{
		yield return new WaitForSeconds(0.2f);
		this.slideReturnPosition = this.slide.transform.position.x;
		this.ammoTransform = this.clipFull.transform;
		this.magazineCollider.transform.parent = this.ammoTransform;
		this.ammoCrateReturnPosition = this.ammoTransform.localPosition.y;
		this.newAmmoReturnPosition = new Vector3(-2.672f, -0.941f, -0.233f);
		yield break;
	}

	/// <summary>
	/// Each axis keeps a low-pass average made of 10% of the new reading and 90% of the old
	/// average. The gap between the raw reading and that average measures sudden movement. Example:
	/// with the x average at 0, a reading of 2.5 moves the average to 0.25 and gives deltaX 2.25.
	/// With y and z steady the magnitude is 2.25, which passes the 2.2 threshold.
	/// </summary>
	public virtual void FixedUpdate()
	{
		this.myAccelerometer1 = Input.acceleration.x * 0.1f + this.myAccelerometer1 * 0.9f;
		this.myAccelerometer2 = Input.acceleration.y * 0.1f + this.myAccelerometer2 * 0.9f;
		this.myAccelerometer3 = Input.acceleration.z * 0.1f + this.myAccelerometer3 * 0.9f;
		float deltaX = Mathf.Abs(Input.acceleration.x - this.myAccelerometer1);
		float deltaY = Mathf.Abs(Input.acceleration.y - this.myAccelerometer2);
		float deltaZ = Mathf.Abs(Input.acceleration.z - this.myAccelerometer3);
		float shakeMagnitude = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
		// The 0.5 s gap after lastTime turns one shake into a single action instead of one per
		// physics step.
		if (shakeMagnitude >= 2.2f && Time.time > this.lastTime + 0.5f)
		{
			// The two branches exclude each other. With no bump pending, a shake fires if nothing
			// is busy or firing. With a bump pending, the shake performs the bump and clears the
			// flag.
			if (!this.needsBump && !this.isFiring && !this.isBusy)
			{
				base.StartCoroutine("FireFromButton");
			}
			if (this.needsBump)
			{
				this.needsBump = false;
				base.StartCoroutine("Bump");
			}
			this.lastTime = Time.time;
		}
	}

	/// <summary>
	/// Order per frame: ease the camera toward the target for the current zoom state, handle the
	/// back and menu keys, let a released magazine fall, apply the bolt-drag thresholds, then
	/// handle touch down, touch up and hold.
	/// </summary>
	public virtual void Update()
	{
		// The lerp rate is Time.deltaTime*25/slowMoFactor. At 60 fps that is about 0.42 of the
		// remaining distance per frame. In slow motion deltaTime shrinks by 0.25 and dividing by
		// 0.25 restores the same per-frame fraction.
		if (!this.zoomedIn)
		{
			if (!this.zoomedOut)
			{
				// The normal view target includes viewXOffset and viewHeightJumpOffset, which
				// ToggleOtherSide and the stock drag change. Easing is suspended while silenced or
				// knifeActive is set.
				if (this.mainCamera.transform.position != this.originalCameraPosition + new Vector3(0f, 0f, this.viewDifferentOffset) && !this.silenced && !this.knifeActive)
				{
					this.cameraTransform.position = Vector3.Lerp(this.cameraTransform.position, this.originalCameraPosition + new Vector3(this.viewXOffset, this.viewHeightJumpOffset, this.viewDifferentOffset), Time.deltaTime * 25f / this.slowMoFactor);
				}
			}
			else
			{
				// zoomedOut uses a fixed x offset of 0.23 in place of viewXOffset.
				if (this.mainCamera.transform.position != this.originalCameraPosition + new Vector3(0.23f, 0f, this.viewDifferentOffset))
				{
					this.cameraTransform.position = Vector3.Lerp(this.cameraTransform.position, this.originalCameraPosition + new Vector3(0.23f, this.viewHeightJumpOffset, this.viewDifferentOffset), Time.deltaTime * 25f / this.slowMoFactor);
				}
			}
		}
		else
		{
			// While zoomed in, only z is eased. Zoom's own loop moves x and y toward its zoom
			// offset.
			if (this.mainCamera.transform.position.z != this.originalCameraPosition.z + this.viewDifferentOffset)
			{
				float cameraZ = Mathf.Lerp(this.cameraTransform.position.z, this.originalCameraPosition.z + this.viewDifferentOffset, Time.deltaTime * 25f / this.slowMoFactor);
				Vector3 cameraPosition = this.cameraTransform.position;
				cameraPosition.z = cameraZ;
				this.cameraTransform.position = cameraPosition;
			}
		}
		// The back key is ignored until firstTouch is set. It stores GunSelection3 under LoadLevel
		// and loads the Loading scene, with the time scale reset so slow motion does not carry
		// over.
		if (Input.GetKeyUp(KeyCode.Escape) && this.firstTouch)
		{
			Time.timeScale = 1f;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			base.audio.PlayOneShot(this.menuSound1);
			Application.LoadLevel("Loading");
		}
		// Opens or closes the menu directly, without the isBusy check that CheckSettings applies.
		if (Input.GetKeyUp(KeyCode.Menu) && this.firstTouch)
		{
			base.audio.PlayOneShot(this.menuSound1);
			base.StartCoroutine(this.ToggleSettings());
		}
		// A detached magazine that is not being held falls faster each frame: it moves 0.05 plus
		// ammoAcceleration, which grows by 0.015. Frames move 0.05, 0.065, 0.08 and so on.
		if (!this.ammoAttached && this.ammoOnscreen)
		{
			if (!this.ammoControlTouched)
			{
				Vector3 magazinePosition = this.ammoTransform.localPosition;
				magazinePosition.y = this.ammoTransform.localPosition.y - (0.05f + this.ammoAcceleration);
				this.ammoTransform.localPosition = magazinePosition;
				this.ammoAcceleration += 0.015f;
			}
			// Below local y -7 the magazine counts as gone. Clearing ammoOnscreen makes this run
			// once, GetNewAmmo brings a replacement, and the acceleration resets for the next
			// fall.
			if (!(this.ammoTransform.localPosition.y >= -7f))
			{
				this.ammoOnscreen = false;
				base.StartCoroutine("GetNewAmmo");
				this.ammoAcceleration = 0f;
			}
		}
		// A new magazine falls the same way only after the user has touched it once and let go
		// without seating it.
		if (this.newAmmoOnScreen && !this.ammoAttached)
		{
			if (!this.ammoControlTouched && this.newAmmoTouchedOnce)
			{
				Vector3 magazinePosition = this.ammoTransform.localPosition;
				magazinePosition.y = this.ammoTransform.localPosition.y - (0.05f + this.ammoAcceleration);
				this.ammoTransform.localPosition = magazinePosition;
				this.ammoAcceleration += 0.015f;
			}
			// The threshold is lower here (-10). newAmmoTouchedOnce is cleared, so the next
			// replacement does not fall until it is touched.
			if (!(this.ammoTransform.localPosition.y >= -10f))
			{
				this.newAmmoOnScreen = false;
				base.StartCoroutine("GetNewAmmo");
				this.ammoAcceleration = 0f;
				this.newAmmoTouchedOnce = false;
			}
		}
		// slideCalc is the slide x that SlideTouch computes from the finger. These thresholds run
		// every frame while the drag lasts, and the *HasTriggered flags make each one fire once
		// per pull-and-return.
		if (this.userSliding)
		{
			// Pulled past -0.093, just short of the -0.095 limit, the slide snaps fully back and
			// plays the pull sound once. The tutorial moves to step 3 if ammo remains, or to step
			// 4 if not.
			if (!(this.slideCalc >= -0.093f) && !this.hammerSoundHasTriggered)
			{
				Vector3 slidePosition = this.slide.transform.position;
				slidePosition.x = -0.095f;
				this.slide.transform.position = slidePosition;
				base.audio.PlayOneShot(this.pullBack);
				this.hammerSoundHasTriggered = true;
				this.letGoSoundHasTriggered = false;
				this.manualCloseBolt = false;
				if (this.ammo > 0)
				{
					this.TutorialStep(3);
				}
				else
				{
					this.TutorialStep(4);
				}
				this.slideCover.renderer.enabled = false;
				// A chambered round is thrown out unless a shot is in progress.
				if (this.chambered && !this.isFiring)
				{
					base.StartCoroutine("EjectBullet");
					// With the count at zero and a clip still in, the clip drops out and the
					// chamber is marked empty.
					if (this.ammo == 0 && this.hasClip)
					{
						this.gunBody.animation.Play("ClipOut");
						this.hasClip = false;
						this.chambered = false;
					}
				}
			}
			// Returning forward past -0.02 after a full pull closes the bolt: the slide snaps to
			// rest and the release sound plays. If ammo remains, a round is chambered and the
			// count drops by one.
			if (!(this.slideCalc <= -0.02f) && this.hammerSoundHasTriggered && !this.letGoSoundHasTriggered)
			{
				if (this.ammo == 0 && !this.chambered)
				{
					this.TutorialStep(4);
				}
				else
				{
					this.TutorialStep(1);
				}
				this.isOpen = false;
				this.hammerSoundHasTriggered = false;
				this.letGoSoundHasTriggered = true;
				Vector3 slidePosition = this.slide.transform.position;
				slidePosition.x = this.slideReturnPosition;
				this.slide.transform.position = slidePosition;
				base.audio.PlayOneShot(this.letGo);
				// manualCloseBolt tells the touch-up code that the drag already closed the bolt,
				// so the release sound is not played a second time.
				this.manualCloseBolt = true;
				if (this.ammo > 0)
				{
					this.chambered = true;
					this.slideCover.renderer.enabled = true;
					this.ammo--;
					this.UpdateClip();
				}
			}
			// At tutorial step 1, any pull past -0.021 advances to step 2 and the slide hint.
			if (!(this.slideCalc >= -0.021f) && this.tutorialStep == 1)
			{
				this.TutorialStep(2);
			}
		}
		// Outside menus, every gun control is hit-tested on each press. CheckColliders runs as a
		// coroutine because it can wait after the last shot. Inside the menu, the accessories tab
		// and the settings tab each test only their own controls.
		if (Input.GetMouseButtonDown(0))
		{
			if (this.firstTouch)
			{
				this.downX = (int)Input.mousePosition.x;
				this.downY = (int)Input.mousePosition.y;
				this.fingerPos = Input.mousePosition;
				if (!this.isSettingsMenu)
				{
					this.CheckTutorial();
					this.CheckZoom();
					this.CheckSettings();
					this.CheckFireButton();
					this.CheckReloadButton();
					base.StartCoroutine("CheckColliders");
					this.CheckOtherSide();
				}
				else
				{
					if (this.isAccessoriesMenu)
					{
						this.CheckScope();
						this.CheckSettings();
						this.CheckCloseSettings();
						this.CheckBackToGunSelection();
					}
					else
					{
						this.CheckSlowMo();
						this.CheckLimitedAmmo();
						this.CheckThumbstick();
						this.CheckCloseSettings();
						this.CheckSettings();
						this.CheckAccessories();
						this.CheckBackToGunSelection();
					}
				}
			}
		}
		// Incrementing triggerTapReference makes a pending ConstantFireTimer see a mismatch, which
		// ends automatic fire. AutoFireHold opens a 0.11 s window. A press inside that window does
		// not refresh currentTapReference, so a quick re-tap cannot chain automatic fire.
		if (Input.GetMouseButtonUp(0))
		{
			if (this.firstTouch)
			{
				this.triggerTapReference++;
				this.triggerHeldDown = false;
				base.StartCoroutine("AutoFireHold");
				this.upX = (int)Input.mousePosition.x;
				this.upY = (int)Input.mousePosition.y;
				this.GUIFireButton.guiTexture.texture = this.fireButtonInactiveGUI;
				this.stockTouched = false;
				this.bipodTouched = false;
				if (!this.isSettingsMenu)
				{
					if (this.userSliding)
					{
						// The release volume comes from the pull distance: slideCalc is clamped to
						// 0..0.08 of travel and scaled to 0..1. For example, slideCalc -0.04 gives
						// 0.5, and anything past -0.08 gives full volume.
						float letGoVolume = -this.slideCalc;
						letGoVolume = Mathf.Clamp(letGoVolume, 0f, 0.08f);
						letGoVolume /= 0.08f;
						this.userSliding = false;
						this.topLock = false;
						this.topLockOffset = 0f;
						// After a full pull, a release either closes a bolt that was already open
						// or leaves the bolt locked open.
						if (this.hammerSoundHasTriggered)
						{
							// When the bolt was already open and not closed by the drag, this
							// release closes it and chambers a round if any remain.
							if (this.isOpen && !this.letGoSoundHasTriggered && !this.manualCloseBolt)
							{
								if (this.ammo == 0 && !this.chambered)
								{
									this.TutorialStep(4);
								}
								else
								{
									this.TutorialStep(1);
								}
								this.letGoSoundHasTriggered = true;
								this.isOpen = false;
								this.hammerSoundHasTriggered = false;
								this.slideOffsetCalc = false;
								Vector3 slidePosition = this.slide.transform.position;
								slidePosition.x = this.slideReturnPosition;
								this.slide.transform.position = slidePosition;
								base.audio.PlayOneShot(this.letGo, letGoVolume);
								if (this.ammo > 0)
								{
									this.chambered = true;
									this.ammo--;
									this.UpdateClip();
								}
							}
							else
							{
								// Otherwise the bolt stays open. The next drag then starts 0.095
								// back, because SlideTouch adds that to its offset while isOpen is
								// set.
								this.isOpen = true;
								this.slideOffsetCalc = false;
							}
						}
						else
						{
							this.hammerSoundHasTriggered = false;
							if (!this.manualCloseBolt)
							{
								base.audio.PlayOneShot(this.letGo, letGoVolume);
							}
							else
							{
								this.manualCloseBolt = false;
							}
							this.slideOffsetCalc = false;
							Vector3 slidePosition = this.slide.transform.position;
							slidePosition.x = this.slideReturnPosition;
							this.slide.transform.position = slidePosition;
							this.isOpen = false;
							this.letGoSoundHasTriggered = true;
						}
					}
					// Re-enables the colliders that SlideTouch disabled during a magazine drag.
					this.triggerOffsetCalc = false;
					this.triggerPulledBack = false;
					this.otherColliders.SetActiveRecursively(true);
					this.magazineCollider.active = true;
					// An attached magazine snaps back to its resting y. The magazine collider
					// shrinks back from the enlarged 0.3 size that kept the drag from losing the
					// hit.
					if (this.ammoControlTouched)
					{
						if (this.ammoAttached)
						{
							Vector3 magazinePosition = this.ammoTransform.localPosition;
							magazinePosition.y = this.ammoCrateReturnPosition;
							this.ammoTransform.localPosition = magazinePosition;
						}
						this.magazineBoxCollider.size = new Vector3(0.09f, 0.12f, 0.05f);
					}
					this.ammoControlTouched = false;
				}
			}
			else
			{
				// The first release after load only sets firstTouch, so input handling begins
				// after one complete press and release.
				this.firstTouch = true;
			}
		}
		// While the finger is held, SlideTouch raycasts every frame to move whichever part is
		// under it.
		if (Input.GetMouseButton(0))
		{
			if (this.firstTouch)
			{
				this.mouseX = (int)Input.mousePosition.x;
				this.mouseY = (int)Input.mousePosition.y;
				if (!this.isSettingsMenu)
				{
					base.StartCoroutine("SlideTouch");
				}
			}
		}
	}

	/// <summary>
	/// The zooming flag keeps a second Zoom from starting while one is animating. The handlers that
	/// consume a touch call SetNavigate(false) on the camera control script.
	/// </summary>
	public virtual void CheckZoom()
	{
		if (this.GUIZoomButton.guiTexture.HitTest(this.fingerPos) && !this.zooming)
		{
			base.StartCoroutine("Zoom");
			this.cameraControlScript.SetNavigate(false);
		}
	}

	public virtual void CheckBackToGunSelection()
	{
		if (this.GUIControlSelectGun.guiTexture.HitTest(this.fingerPos))
		{
			Time.timeScale = 1f;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			base.audio.PlayOneShot(this.menuSound1);
			Application.LoadLevel("Loading");
		}
	}

	/// <summary>
	/// Zoom toggles between a field of view of 18.25 and 9.175 in steps of 1 degree. Each step
	/// waits 0.016*slowMoFactor scaled seconds, which is 0.016 real seconds at either speed.
	/// </summary>
	public virtual IEnumerator Zoom()
	{
		if (this.zoomedIn)
		{
			this.zooming = true;
			this.zoomedIn = false;
			this.cameraControlScript.zoomedIn = false;
			if (!this.silenced && !this.knifeActive)
			{
				this.cameraControlScript.moveTouchPad.StartCoroutine(this.cameraControlScript.moveTouchPad.HideGUI());
			}
			else
			{
				this.cameraControlScript.moveTouchPad.StartCoroutine(this.cameraControlScript.moveTouchPad.FlashGUI());
			}
			this.GUIZoomButton.guiTexture.texture = this.zoomButtonInactiveGUI;
			// Zooming out visits 9.175, 10.175 and so on up to 17.175, which is nine steps, and
			// then snaps to 18.25.
			float zoomOutFov = 9.175f;
			while (zoomOutFov < 18f)
			{
				this.mainCamera.fieldOfView = zoomOutFov;
				yield return new WaitForSeconds(0.016f * this.slowMoFactor);
				zoomOutFov += 1f;
			}
			this.mainCamera.fieldOfView = 18.25f;
			this.zooming = false;
		}
		else
		{
			// Zooming in turns the tutorial off. ToggleTutorialObjects in turn zooms out when the
			// tutorial is turned on, so the two are never shown together.
			if (this.isTutorialOn)
			{
				this.ToggleTutorialObjects();
			}
			this.zooming = true;
			this.zoomedIn = true;
			this.cameraControlScript.zoomedIn = true;
			this.cameraControlScript.moveTouchPad.StartCoroutine(this.cameraControlScript.moveTouchPad.FlashGUI());
			this.GUIZoomButton.guiTexture.texture = this.zoomButtonActiveGUI;
			// Zooming in visits 18.2 down to 10.2, which is nine steps, and then settles at 9.175.
			this.mainCamera.fieldOfView = 9.175f;
			float zoomInFov = 18.2f;
			while (zoomInFov > 10f)
			{
				this.mainCamera.fieldOfView = zoomInFov;
				// Update eases only z while zoomed in, so this loop is what moves x toward the
				// -0.047945 zoom offset.
				this.cameraTransform.position = Vector3.Lerp(this.cameraTransform.position, this.originalCameraPosition + new Vector3(-0.047945f, 0f, this.viewDifferentOffset), Time.deltaTime * 25f / this.slowMoFactor);
				yield return new WaitForSeconds(0.016f * this.slowMoFactor);
				zoomInFov -= 1f;
			}
			this.mainCamera.fieldOfView = 9.175f;
			this.zooming = false;
		}
		yield break;
	}

	public virtual void CheckSlowMo()
	{
		if (this.slowMoGUI.guiTexture.HitTest(this.fingerPos))
		{
			this.SlowMo();
			this.cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// SlowMo switches between normal speed and quarter speed. Waits multiplied by slowMoFactor
	/// keep their real length, since 0.016*0.25 scaled seconds is still 0.016 real seconds.
	/// animationFrameTime 0.01 in slow motion is 0.04 real seconds per shell frame, 2.5 times
	/// slower than 0.016.
	/// </summary>
	public virtual void SlowMo()
	{
		if (this.isSlowMo)
		{
			base.audio.PlayOneShot(this.menuSound1);
			this.isSlowMo = false;
			this.newMuzzleAnimationScript.isSlowMo = false;
			this.cameraControlScript.moveTouchPad.slowMoFactor = 1f;
			this.slowMoGUI.guiTexture.texture = this.fastMo2DTexture;
			base.audio.pitch = 1f;
			Time.timeScale = 1f;
			this.slowMoFactor = 1f;
			this.cameraControlScript.speed = 1f;
			this.animationFrameTime = 0.016f;
		}
		else
		{
			base.audio.PlayOneShot(this.menuSound2);
			this.isSlowMo = true;
			this.newMuzzleAnimationScript.isSlowMo = true;
			// The move touch pad receives the same factor.
			this.cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			this.slowMoGUI.guiTexture.texture = this.slowMo2DTexture;
			Time.timeScale = 0.25f;
			this.slowMoFactor = 0.25f;
			base.audio.pitch = 0.75f;
			this.cameraControlScript.speed = 2f;
			this.animationFrameTime = 0.01f;
		}
	}

	public virtual void CheckLimitedAmmo()
	{
		if (this.unlimitedAmmoGUI.guiTexture.HitTest(this.fingerPos))
		{
			this.LimitAmmo();
			this.cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Turning unlimited ammo on refills to 20. UpdateClip then keeps the count from reaching zero.
	/// </summary>
	public virtual void LimitAmmo()
	{
		if (this.unlimitedAmmo)
		{
			base.audio.PlayOneShot(this.menuSound1);
			this.unlimitedAmmo = false;
			this.unlimitedAmmoGUI.guiTexture.texture = this.limitedAmmoTexture;
		}
		else
		{
			base.audio.PlayOneShot(this.menuSound2);
			this.unlimitedAmmo = true;
			this.unlimitedAmmoGUI.guiTexture.texture = this.unlimitedAmmoTexture;
			this.ammo = 20;
			this.UpdateClip();
		}
	}

	public virtual void CheckThumbstick()
	{
		if (this.thumbstickControlGUI.guiTexture.HitTest(this.fingerPos))
		{
			this.SetThumbstick();
			this.cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// SetThumbstick saves the direction to PlayerPrefs, so Start restores it the next time the
	/// scene loads.
	/// </summary>
	public virtual void SetThumbstick()
	{
		if (this.regularThumbstick)
		{
			base.audio.PlayOneShot(this.menuSound1);
			this.regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1f);
			this.cameraControlScript.thumbstickDirection = -1f;
			this.thumbstickControlGUI.guiTexture.texture = this.invertedControlTexture;
		}
		else
		{
			base.audio.PlayOneShot(this.menuSound2);
			this.regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1f);
			this.cameraControlScript.thumbstickDirection = 1f;
			this.thumbstickControlGUI.guiTexture.texture = this.regularControlTexture;
		}
	}

	public virtual void CheckAccessories()
	{
		if (this.GUIControlAccessoriesTab.guiTexture.HitTest(this.fingerPos))
		{
			this.ChooseAccessories();
			this.cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Setting isAccessoriesMenu makes the next touch-down run the accessory checks instead of the
	/// settings checks.
	/// </summary>
	public virtual void ChooseAccessories()
	{
		this.isAccessoriesMenu = true;
		base.audio.PlayOneShot(this.menuSound2);
		this.settingsMenuGUI.guiTexture.enabled = false;
		this.slowMoGUI.guiTexture.enabled = false;
		this.unlimitedAmmoGUI.guiTexture.enabled = false;
		this.thumbstickControlGUI.guiTexture.enabled = false;
		this.accessoriesMenuGUI.guiTexture.enabled = true;
		// knifeAttachedGUI is optional, and the Unity object truth test skips it when unassigned.
		if (this.knifeAttachedGUI)
		{
			this.knifeAttachedGUI.guiTexture.enabled = true;
		}
	}

	public virtual void CheckSilencer()
	{
	}

	/// <summary>
	/// ToggleSilencer switches the silenced flag here and on the camera control script. Flash
	/// checks it to choose the silenced shot, and Update stops easing the camera while it is set.
	/// It also shows or hides the knife object.
	/// </summary>
	public virtual void ToggleSilencer()
	{
		if (this.silenced)
		{
			this.silenced = false;
			this.cameraControlScript.silenced = false;
			base.audio.PlayOneShot(this.menuSound1);
			this.silencerAttachedGUI.guiTexture.texture = this.silencerDetachedTexture;
			this.knife.active = false;
			// When neither zoom state is active, turning off starts ReturnCamera to bring the
			// camera back to originalCameraPosition.
			if (!this.zoomedIn && !this.zoomedOut)
			{
				this.cameraControlScript.moveTouchPad.StartCoroutine(this.cameraControlScript.moveTouchPad.HideGUI());
				base.StartCoroutine("ReturnCamera");
			}
		}
		else
		{
			this.silenced = true;
			this.cameraControlScript.silenced = true;
			base.audio.PlayOneShot(this.menuSound2);
			this.silencerAttachedGUI.guiTexture.texture = this.silencerAttachedTexture;
			this.knife.active = true;
			if (!this.zoomedIn && !this.zoomedOut)
			{
				this.cameraControlScript.moveTouchPad.StartCoroutine(this.cameraControlScript.moveTouchPad.FlashGUI());
			}
		}
	}

	public virtual void CheckScope()
	{
		if (this.scopeAttachedGUI.guiTexture.HitTest(this.fingerPos))
		{
			this.ToggleScope();
		}
	}

	/// <summary>
	/// Only the renderer for the side currently shown is switched. ToggleOtherSide moves the
	/// visible scope between scope and scopeOS when the view flips.
	/// </summary>
	public virtual void ToggleScope()
	{
		if (!this.scopeActive)
		{
			this.scopeActive = true;
			if (this.viewNormal)
			{
				this.scope.renderer.enabled = true;
			}
			else
			{
				this.scopeOS.renderer.enabled = true;
			}
			this.scopeAttachedGUI.guiTexture.texture = this.scopeAttachedTexture;
			base.audio.PlayOneShot(this.menuSound2);
		}
		else
		{
			this.scopeActive = false;
			if (this.viewNormal)
			{
				this.scope.renderer.enabled = false;
			}
			else
			{
				this.scopeOS.renderer.enabled = false;
			}
			this.scopeAttachedGUI.guiTexture.texture = this.scopeDetachedTexture;
			base.audio.PlayOneShot(this.menuSound1);
		}
	}

	/// <summary>
	/// Cycles fire mode 1 to 2 to 3 and back to 1; semiAutoFire is set on entering 2 and cleared on
	/// entering 1. Mode 3 blocks firing in FireFromButton and CheckColliders.
	/// </summary>
	public virtual void ToggleFireMode()
	{
		// Each step clears switchVar, so the later ifs cannot advance again in the same call.
		// Without this, mode 1 would fall through 2 and 3 straight back to 1.
		if (this.fireMode == 1f && this.switchVar == 1f)
		{
			this.switchVar = 0f;
			this.fireMode = 2f;
			this.fireModeAuto.renderer.enabled = false;
			this.fireModeSemi.renderer.enabled = true;
			this.semiAutoFire = true;
			base.audio.PlayOneShot(this.menuSound1);
		}
		if (this.fireMode == 2f && this.switchVar == 1f)
		{
			this.switchVar = 0f;
			this.fireMode = 3f;
			this.fireModeSemi.renderer.enabled = false;
			this.fireModeSafe.renderer.enabled = true;
			base.audio.PlayOneShot(this.menuSound1);
		}
		if (this.fireMode == 3f && this.switchVar == 1f)
		{
			this.switchVar = 0f;
			this.fireMode = 1f;
			this.fireModeAuto.renderer.enabled = true;
			this.fireModeSafe.renderer.enabled = false;
			this.semiAutoFire = false;
			base.audio.PlayOneShot(this.menuSound1);
		}
	}

	public virtual void CheckKnife()
	{
	}

	/// <summary>
	/// Same flow as ToggleSilencer but driven by knifeActive, and it reuses the silencer textures
	/// on knifeAttachedGUI.
	/// </summary>
	public virtual void ToggleKnife()
	{
		if (this.knifeActive)
		{
			this.knifeActive = false;
			this.cameraControlScript.knifeActive = false;
			base.audio.PlayOneShot(this.menuSound1);
			if (this.knifeAttachedGUI)
			{
				this.knifeAttachedGUI.guiTexture.texture = this.silencerDetachedTexture;
			}
			this.knife.active = false;
			if (!this.zoomedIn && !this.zoomedOut)
			{
				this.cameraControlScript.moveTouchPad.StartCoroutine(this.cameraControlScript.moveTouchPad.HideGUI());
				base.StartCoroutine("ReturnCamera");
			}
		}
		else
		{
			this.knifeActive = true;
			this.cameraControlScript.knifeActive = true;
			base.audio.PlayOneShot(this.menuSound2);
			if (this.knifeAttachedGUI)
			{
				this.knifeAttachedGUI.guiTexture.texture = this.silencerAttachedTexture;
			}
			this.knife.active = true;
			if (!this.zoomedIn && !this.zoomedOut)
			{
				this.cameraControlScript.moveTouchPad.StartCoroutine(this.cameraControlScript.moveTouchPad.FlashGUI());
			}
		}
	}

	/// <summary>
	/// Runs 31 steps, with i from 1 to 31, each lerping a fraction of 25*deltaTime toward
	/// originalCameraPosition. Unlike Update, the rate is not divided by slowMoFactor.
	/// </summary>
	public virtual IEnumerator ReturnCamera()
	{
		int i = 1;
		while ((float)i < 32f)
		{
			this.cameraTransform.position = Vector3.Lerp(this.cameraTransform.position, this.originalCameraPosition, Time.deltaTime * 25f);
			yield return new WaitForSeconds(0.016f * this.slowMoFactor);
			i++;
		}
		yield break;
	}

	public virtual void CheckOtherSide()
	{
		if (this.otherSideGUI.guiTexture.HitTest(this.fingerPos) && !this.movingToOtherSide)
		{
			base.StartCoroutine("ToggleOtherSide");
		}
	}

	/// <summary>
	/// Flips the camera between the front and back of the gun. It first sets offsets 1.72 and 0.175
	/// so that Update eases the camera out and up during the 0.25 s wait. Then it swaps the
	/// side-specific renderers, turns the camera 180 degrees about y and sets the final offsets.
	/// movingToOtherSide blocks this coroutine and the slide, stock and bipod drags until the end.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide()
	{
		this.movingToOtherSide = true;
		if (this.viewNormal)
		{
			this.viewNormal = false;
			this.viewDifferentOffset = 1.72f;
			this.viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * this.slowMoFactor);
			this.gunFront.renderer.enabled = false;
			this.gunBack.renderer.enabled = true;
			this.slide.renderer.enabled = false;
			this.TutorialTrigger.transform.position = new Vector3(0.5809f, 0.4071f, -1f);
			Vector3 cameraAngles = this.mainCamera.transform.localEulerAngles;
			cameraAngles.y = 180f;
			this.mainCamera.transform.localEulerAngles = cameraAngles;
			if (this.ammo > 0)
			{
				// The round model for the new side is shown only while ammo remains.
				this.bulletOS.renderer.enabled = true;
			}
			this.cheekRest.renderer.enabled = false;
			this.cheekRestOS.renderer.enabled = true;
			this.pistolGrip.renderer.enabled = false;
			this.pistolGripOS.renderer.enabled = true;
			this.bullet.renderer.enabled = false;
			if (this.isTutorialOn)
			{
				this.TutorialStep(this.tutorialStep);
			}
			if (this.scopeActive)
			{
				this.scope.renderer.enabled = false;
				this.scopeOS.renderer.enabled = true;
			}
			// A negative x scale mirrors the clip indicator so that it reads correctly from the
			// back.
			this.clipIndicator.transform.localScale = new Vector3(-0.0825f, 0.2083333f, 1f);
			// These offsets match the ones SlideTouch sets when the stock moves, so the camera
			// distance agrees with the stock state. For example, the back view with the stock
			// extended ends at x -0.052 and z 3.650076.
			if (this.stockWithdrawn)
			{
				this.viewXOffset = 0f;
				this.viewDifferentOffset = 3.4f;
				this.viewHeightJumpOffset = 0f;
			}
			else
			{
				this.viewXOffset = -0.052f;
				this.viewDifferentOffset = 3.650076f;
				this.viewHeightJumpOffset = 0f;
			}
		}
		else
		{
			this.viewNormal = true;
			this.viewDifferentOffset = 1.72f;
			this.viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * this.slowMoFactor);
			this.gunFront.renderer.enabled = true;
			this.gunBack.renderer.enabled = false;
			this.slide.renderer.enabled = true;
			this.TutorialTrigger.transform.position = new Vector3(0.2383f, 0.4013f, -1f);
			Vector3 cameraAngles = this.mainCamera.transform.localEulerAngles;
			cameraAngles.y = 0f;
			this.mainCamera.transform.localEulerAngles = cameraAngles;
			if (this.ammo > 0)
			{
				this.bullet.renderer.enabled = true;
			}
			this.cheekRest.renderer.enabled = true;
			this.cheekRestOS.renderer.enabled = false;
			this.pistolGrip.renderer.enabled = true;
			this.pistolGripOS.renderer.enabled = false;
			if (this.scopeActive)
			{
				this.scope.renderer.enabled = true;
				this.scopeOS.renderer.enabled = false;
			}
			this.bulletOS.renderer.enabled = false;
			this.clipIndicator.transform.localScale = new Vector3(0.0825f, 0.2083333f, 1f);
			if (this.isTutorialOn)
			{
				this.TutorialStep(this.tutorialStep);
			}
			if (this.stockWithdrawn)
			{
				this.viewXOffset = 0f;
				this.viewDifferentOffset = 0f;
				this.viewHeightJumpOffset = 0f;
			}
			else
			{
				this.viewXOffset = -0.064f;
				this.viewDifferentOffset = -0.250212f;
				this.viewHeightJumpOffset = 0f;
			}
		}
		// Cleared only after the whole sequence, including the 0.25 s wait, has finished.
		this.movingToOtherSide = false;
		yield break;
	}

	/// <summary>
	/// Outside accessories, the settings button opens the menu only if it is closed and nothing is
	/// busy.
	/// </summary>
	public virtual void CheckSettings()
	{
		if (!this.isAccessoriesMenu)
		{
			if (this.GUISettingsButton.guiTexture.HitTest(this.fingerPos) && !this.isSettingsMenu && !this.isBusy)
			{
				base.StartCoroutine("ToggleSettings");
			}
		}
		else
		{
			if (this.GUIControlSettingsTab.guiTexture.HitTest(this.fingerPos))
			{
				// From accessories, the settings tab sets backToSettings so that ToggleSettings
				// returns to the settings panel instead of closing.
				this.backToSettings = true;
				base.StartCoroutine("ToggleSettings");
			}
		}
	}

	/// <summary>
	/// Handles four cases. A closed menu opens on settings. Accessories without backToSettings
	/// closes everything. Accessories with backToSettings returns to settings. Settings closes.
	/// </summary>
	public virtual IEnumerator ToggleSettings()
	{
		// isBusy stays set until the next frame. During that frame CheckSettings will not reopen
		// the menu, and shots through FireFromButton and CheckColliders only click.
		this.isBusy = true;
		if (this.isSettingsMenu)
		{
			if (this.isAccessoriesMenu && !this.backToSettings)
			{
				base.audio.PlayOneShot(this.menuSound1);
				this.isSettingsMenu = false;
				this.isAccessoriesMenu = false;
				this.accessoriesMenuGUI.guiTexture.enabled = false;
				if (this.knifeAttachedGUI)
				{
					this.knifeAttachedGUI.guiTexture.enabled = false;
				}
				this.isSettingsMenu = false;
				this.GUISettingsButton.guiTexture.texture = this.settingsButtonInactiveGUI;
				this.settingsMenuGUI.guiTexture.enabled = false;
				this.slowMoGUI.guiTexture.enabled = false;
				this.unlimitedAmmoGUI.guiTexture.enabled = false;
				this.thumbstickControlGUI.guiTexture.enabled = false;
				this.otherSideGUI.guiTexture.enabled = true;
				this.topMenuGUI.guiTexture.enabled = false;
			}
			else
			{
				// backToSettings is consumed here, so the next close from the settings panel shuts
				// the menu.
				if (this.isAccessoriesMenu && this.backToSettings)
				{
					base.audio.PlayOneShot(this.menuSound2);
					this.isSettingsMenu = true;
					this.isAccessoriesMenu = false;
					if (this.knifeAttachedGUI)
					{
						this.knifeAttachedGUI.guiTexture.enabled = false;
					}
					this.GUISettingsButton.guiTexture.texture = this.settingsButtonActiveGUI;
					this.settingsMenuGUI.guiTexture.enabled = true;
					this.accessoriesMenuGUI.guiTexture.enabled = false;
					this.slowMoGUI.guiTexture.enabled = true;
					this.unlimitedAmmoGUI.guiTexture.enabled = true;
					this.thumbstickControlGUI.guiTexture.enabled = true;
					this.otherSideGUI.guiTexture.enabled = false;
					this.topMenuGUI.guiTexture.enabled = true;
					this.backToSettings = false;
					if (this.isTutorialOn)
					{
						this.ToggleTutorialObjects();
					}
				}
				else
				{
					base.audio.PlayOneShot(this.menuSound1);
					this.isSettingsMenu = false;
					this.GUISettingsButton.guiTexture.texture = this.settingsButtonInactiveGUI;
					this.settingsMenuGUI.guiTexture.enabled = false;
					this.slowMoGUI.guiTexture.enabled = false;
					this.unlimitedAmmoGUI.guiTexture.enabled = false;
					this.thumbstickControlGUI.guiTexture.enabled = false;
					this.otherSideGUI.guiTexture.enabled = true;
					this.topMenuGUI.guiTexture.enabled = false;
				}
			}
		}
		else
		{
			base.audio.PlayOneShot(this.menuSound2);
			this.isSettingsMenu = true;
			this.isAccessoriesMenu = false;
			if (this.knifeAttachedGUI)
			{
				this.knifeAttachedGUI.guiTexture.enabled = false;
			}
			this.GUISettingsButton.guiTexture.texture = this.settingsButtonActiveGUI;
			this.settingsMenuGUI.guiTexture.enabled = true;
			this.accessoriesMenuGUI.guiTexture.enabled = false;
			this.slowMoGUI.guiTexture.enabled = true;
			this.unlimitedAmmoGUI.guiTexture.enabled = true;
			this.thumbstickControlGUI.guiTexture.enabled = true;
			this.otherSideGUI.guiTexture.enabled = false;
			this.topMenuGUI.guiTexture.enabled = true;
			// Opening the menu turns the tutorial off.
			if (this.isTutorialOn)
			{
				this.ToggleTutorialObjects();
			}
		}
		yield return null;
		this.isBusy = false;
		yield break;
	}

	/// <summary>
	/// Closes the menu on a touch outside the settings panel while the menu is open, except on the
	/// gun-selection control, which CheckBackToGunSelection handles. A touch on the close control
	/// closes it in any case.
	/// </summary>
	public virtual void CheckCloseSettings()
	{
		if ((!this.settingsMenuGUI.guiTexture.HitTest(this.fingerPos) && this.isSettingsMenu && !this.GUIControlSelectGun.guiTexture.HitTest(this.fingerPos)) || this.GUIControlCloseMenu.guiTexture.HitTest(this.fingerPos))
		{
			base.StartCoroutine("ToggleSettings");
		}
	}

	public virtual void CheckTutorial()
	{
		if (this.GUITutorialButton.guiTexture.HitTest(this.fingerPos))
		{
			this.ToggleTutorialObjects();
		}
	}

	/// <summary>
	/// Turning the tutorial on first leaves slow motion and zoom, then shows the current step.
	/// Turning it off hides the text and arrow and fades out the trigger hint.
	/// </summary>
	public virtual void ToggleTutorialObjects()
	{
		if (!this.isTutorialOn)
		{
			if (this.isSlowMo)
			{
				this.SlowMo();
			}
			this.GUITutorialButton.guiTexture.texture = this.tutorialButtonActiveGUI;
			this.isTutorialOn = true;
			this.tutorialText.guiTexture.enabled = true;
			// When silenced and zoomedOut, ToggleSilencer is called; otherwise a zoomed-in view is
			// zoomed out.
			if (!this.silenced)
			{
				if (this.zoomedIn)
				{
					base.StartCoroutine("Zoom");
				}
			}
			else
			{
				if (this.zoomedOut)
				{
					this.ToggleSilencer();
				}
				else
				{
					if (this.zoomedIn)
					{
						base.StartCoroutine("Zoom");
					}
				}
			}
			this.TutorialStep(this.tutorialStep);
		}
		else
		{
			this.isTutorialOn = false;
			this.tutorialText.guiTexture.enabled = false;
			this.TutorialArrow.guiTexture.enabled = false;
			this.GUITutorialButton.guiTexture.texture = this.tutorialButtonInactiveGUI;
			if (this.TutorialTrigger.guiTexture.enabled)
			{
				base.StartCoroutine(this.FadeOut(this.TutorialTrigger));
			}
		}
	}

	/// <summary>
	/// Each loop keeps running only while tutorialStep is unchanged and the tutorial is on. A step
	/// change ends it, and TutorialStep starts a fresh one for steps 2 and 3.
	/// </summary>
	public virtual IEnumerator AnimateArrow()
	{
		this.TutorialArrow.guiTexture.enabled = true;
		Transform arrowTransform = this.TutorialArrow.transform;
		if (this.tutorialStep == 2)
		{
			while (this.tutorialStep == 2 && this.isTutorialOn)
			{
				// Every 0.016 s the arrow x moves a fraction 4*deltaTime/slowMoFactor of the way
				// to arrowDestination. At 60 fps that is about 0.07 of the remaining gap.
				float arrowX = Mathf.Lerp(arrowTransform.position.x, this.arrowDestination, Time.deltaTime * 4f / this.slowMoFactor);
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.x = arrowX;
				arrowTransform.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
			}
		}
		if (this.tutorialStep == 3)
		{
			while (this.tutorialStep == 3 && this.isTutorialOn)
			{
				float arrowX = Mathf.Lerp(arrowTransform.position.x, this.arrowDestination, Time.deltaTime * 4f / this.slowMoFactor);
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.x = arrowX;
				arrowTransform.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
			}
		}
		yield break;
	}

	/// <summary>
	/// triggerHeldDown lets CheckAutoFire keep chaining shots until release. The texture swap is
	/// undone on touch-up.
	/// </summary>
	public virtual void CheckFireButton()
	{
		if (this.GUIFireButton.guiTexture.HitTest(this.fingerPos))
		{
			// currentTapReference is taken from this press unless the press came within 0.11 s of
			// the last release.
			if (!this.autoFireHold)
			{
				this.currentTapReference = this.triggerTapReference;
			}
			this.triggerHeldDown = true;
			if (!this.isBusy && !this.isFiring)
			{
				base.StartCoroutine("FireFromButton");
			}
			this.GUIFireButton.guiTexture.texture = this.fireButtonActiveGUI;
		}
	}

	/// <summary>
	/// Holds autoFireHold for 0.11 s after a release, which marks the quick re-tap window.
	/// </summary>
	public virtual IEnumerator AutoFireHold()
	{
		this.autoFireHold = true;
		yield return new WaitForSeconds(0.11f);
		this.autoFireHold = false;
		yield break;
	}

	/// <summary>
	/// Fires one shot when the bolt is closed, a round is chambered and the mode is not safe.
	/// Otherwise it plays a click.
	/// </summary>
	public virtual IEnumerator FireFromButton()
	{
		if (!this.isBusy && !this.isOpen)
		{
			if (this.chambered && this.fireMode != 3f)
			{
				this.FireGun();
				if (!this.semiAutoFire)
				{
					base.StartCoroutine("ConstantFireTimer");
				}
				// Ammo reaching 0 before the shot means this was the chambered last round. FireGun
				// has already locked the bolt open, so the chamber is cleared. With 1 left, a shot
				// leaves ammo 0 but chambered true, and the following shot is the last one.
				if (this.ammo == 0)
				{
					this.chambered = false;
					yield return new WaitForSeconds(0.175f);
				}
				if (this.ammo > 0)
				{
					this.ammo--;
					this.UpdateClip();
				}
				// In unlimited mode a pending bump empties the chamber, so the next shot requires
				// a bump.
				if (this.unlimitedAmmo && this.needsBump)
				{
					this.chambered = false;
				}
				// In automatic mode, triggerHold marks isFiring for 0.2 s.
				if (!this.semiAutoFire)
				{
					base.StartCoroutine("triggerHold");
				}
			}
			else
			{
				base.audio.PlayOneShot(this.emptyClick);
			}
		}
		else
		{
			base.audio.PlayOneShot(this.emptyClick);
		}
		yield break;
	}

	/// <summary>
	/// Runs 0.08 s after a shot and fires again only if no release happened since the press, giving
	/// about 12.5 shots per second.
	/// </summary>
	public virtual IEnumerator ConstantFireTimer()
	{
		yield return new WaitForSeconds(0.08f);
		if (this.triggerTapReference == this.currentTapReference)
		{
			this.CheckAutoFire();
		}
		yield break;
	}

	/// <summary>
	/// Repeats FireFromButton's ammo steps without the safe or busy checks, and schedules the next
	/// timer after each shot. An empty chamber plays one click and ends the chain.
	/// </summary>
	public virtual void CheckAutoFire()
	{
		if (this.triggerHeldDown)
		{
			if (this.chambered)
			{
				this.FireGun();
				base.StartCoroutine("ConstantFireTimer");
				if (this.ammo == 0)
				{
					this.chambered = false;
				}
				if (this.ammo > 0)
				{
					this.ammo--;
					this.UpdateClip();
				}
				if (this.unlimitedAmmo && this.needsBump)
				{
					this.chambered = false;
				}
			}
			else
			{
				base.audio.PlayOneShot(this.emptyClick);
			}
		}
	}

	/// <summary>
	/// A pending bump takes priority over reloading, and isReloading keeps a second Reload from
	/// starting.
	/// </summary>
	public virtual void CheckReloadButton()
	{
		if (this.GUIControlReload.guiTexture.HitTest(this.fingerPos))
		{
			if (!this.needsBump)
			{
				this.cameraControlScript.SetNavigate(false);
				if (!this.isReloading)
				{
					base.StartCoroutine("Reload");
				}
			}
			else
			{
				this.needsBump = false;
				base.StartCoroutine("Bump");
			}
		}
	}

	/// <summary>
	/// Reload from the button. It opens the bolt if closed (0.8 s), empties the count, drops the
	/// old magazine unless a new one is already on screen (0.8 s), inserts (0.55 s), then closes
	/// the bolt. isReloading blocks a second start. Everything after the bolt opening runs only
	/// when not busy or firing.
	/// </summary>
	public virtual IEnumerator Reload()
	{
		this.gettingAmmo = true;
		this.isReloading = true;
		if (!this.isOpen)
		{
			this.gunBody.animation.Play("Open");
			base.audio.PlayOneShot(this.pullBack);
			this.slideCover.renderer.enabled = false;
			yield return new WaitForSeconds(0.8f);
		}
		if (!this.isBusy && !this.isFiring)
		{
			this.isBusy = true;
			this.ammo = 0;
			this.UpdateClip();
			if (!this.newAmmoOnScreen)
			{
				this.gunBody.animation.Rewind("ClipOut");
				this.gunBody.animation.Play("ClipOut");
				base.audio.PlayOneShot(this.reload1);
				yield return new WaitForSeconds(0.8f);
			}
			if (this.viewNormal)
			{
				this.bullet.renderer.enabled = true;
			}
			else
			{
				this.bulletOS.renderer.enabled = true;
			}
			this.gunBody.animation.Rewind("ClipIn");
			this.gunBody.animation.Play("ClipIn");
			yield return new WaitForSeconds(0.55f);
			base.audio.PlayOneShot(this.reload2);
			this.newAmmoOnScreen = false;
			this.ammoOnscreen = true;
			this.ammoNeedsGuiding = false;
			this.newAmmoTouchedOnce = false;
			this.ammoAttached = true;
			this.clipFull.active = true;
			this.isBusy = false;
			this.ammo = 20;
			this.UpdateClip();
			this.chambered = true; 
			yield return new WaitForSeconds(0.7f);
			this.gunBody.animation.Play("Close");
			this.slideCover.renderer.enabled = true;
			yield return new WaitForSeconds(0.05f);
			base.audio.PlayOneShot(this.letGo);
			this.ammo = 20;
			this.UpdateClip();
			this.isOpen = false;
		}
		this.isReloading = false;
		this.gettingAmmo = false;
		this.TutorialStep(1);

		yield break;
	}

	/// <summary>
	/// After 1 s the ClipAppear animation plays. 0.5 s later newAmmoOnScreen and ammoNeedsGuiding
	/// mark the new magazine as draggable for SlideTouch and Update. gettingAmmo covers that 1.5 s.
	/// </summary>
	public virtual IEnumerator GetNewAmmo()
	{
		this.gettingAmmo = true;
		base.audio.PlayOneShot(this.reload3);
		this.clipIndicator.guiTexture.enabled = true;
		yield return new WaitForSeconds(1f);
		this.gunBody.animation.Play("ClipAppear");
		yield return new WaitForSeconds(0.5f);
		this.newAmmoOnScreen = true;
		this.ammoNeedsGuiding = true;
		this.gettingAmmo = false;
		yield break;
	}

	/// <summary>
	/// Refills to 20 at once and plays the Bump animation, or BumpToplock when topLock is set. The
	/// 0.3 s wait does not delay the refill.
	/// </summary>
	public virtual IEnumerator Bump()
	{
		this.ammo = 20;
		this.UpdateClip();
		base.audio.PlayOneShot(this.reload3);
		if (!this.topLock)
		{
			this.gunBody.animation.Rewind("Bump");
			this.gunBody.animation.Play("Bump");
		}
		else
		{
			this.gunBody.animation.Rewind("BumpToplock");
			this.gunBody.animation.Play("BumpToplock");
		}
		yield return new WaitForSeconds(0.3f);
		yield break;
	}

	/// <summary>
	/// Casts a ray up to 5 units from the touch point and acts on the hit collider's name. Nothing
	/// is tested while a shot is in progress.
	/// </summary>
	public virtual IEnumerator CheckColliders()
	{
		if (!this.isFiring)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = default(RaycastHit);
			if (Physics.Raycast(ray, out hit, 5f))
			{
				Transform transform = hit.transform as Transform;
				// Sets switchVar so that ToggleFireMode advances exactly one mode.
				if (hit.collider.name == "FireSelectorControl")
				{
					this.switchVar = 1f;
					this.ToggleFireMode();
				}
				// The trigger collider repeats the FireFromButton sequence and adds tap tracking
				// and SetNavigate(false).
				if (hit.collider.name == "TriggerControl")
				{
					this.triggerHeldDown = true;
					this.cameraControlScript.SetNavigate(false);
					if (!this.autoFireHold)
					{
						this.currentTapReference = this.triggerTapReference;
					}
					if (!this.isBusy && !this.isOpen)
					{
						if (this.chambered && this.fireMode != 3f)
						{
							this.FireGun();
							if (!this.semiAutoFire)
							{
								base.StartCoroutine("ConstantFireTimer");
							}
							if (this.ammo == 0)
							{
								this.chambered = false;
								yield return new WaitForSeconds(0.175f);
							}
							if (this.ammo > 0)
							{
								this.ammo--;
								this.UpdateClip();
							}
							if (this.unlimitedAmmo && this.needsBump)
							{
								this.chambered = false;
							}
							if (!this.semiAutoFire)
							{
								base.StartCoroutine("triggerHold");
							}
						}
						else
						{
							base.audio.PlayOneShot(this.emptyClick);
						}
					}
					else
					{
						base.audio.PlayOneShot(this.emptyClick);
					}
				}
			}
		}
		yield break;
	}

	/// <summary>
	/// FireGun plays the shot animation, ejects a casing and triggers the flash and sound. The
	/// first shot with the tutorial on fades the trigger hint, and TutorialStep(1) re-arms it by
	/// clearing firstBulletFired.
	/// </summary>
	public virtual void FireGun()
	{
		if (isTutorialOn && !firstBulletFired)
		{
			firstBulletFired = true;
			if (TutorialTrigger.guiTexture.enabled)
			{
				StartCoroutine(FadeOut(TutorialTrigger));
			}
		}
		
		// A shot fired at ammo 0 is the last chambered round. The round models are hidden, the
		// bolt locks open with FireTopLock, and the tutorial moves to step 4.
		if (this.ammo == 0)
		{
			this.bullet.renderer.enabled = false;
			this.bulletOS.renderer.enabled = false;
			this.gunBody.animation.Play("FireTopLock");
			this.isOpen = true;
			this.TutorialStep(4);
		}
		else
		{
			// Rewind restarts Fire from the first frame, so rapid shots each replay it.
			this.gunBody.animation.Rewind("Fire");
			this.gunBody.animation.Play("Fire");
		}
		base.StartCoroutine("EjectShell");
		this.Flash();
	}

	/// <summary>
	/// Picks one of eight pooled shell objects. ejectShellReference cycles 1..8: 8 % 8 = 0, then ++
	/// gives 1. EjectBullet advances the same counter, so shells and ejected rounds share one
	/// rotation. A value outside 1..8 leaves ejectedShell null.
	/// </summary>
	public virtual IEnumerator EjectShell()
	{
		GameObject ejectedShell = null;
		int shellIndex = this.ejectShellReference;
		if (shellIndex == 1)
		{
			ejectedShell = this.shell1;
		}
		else
		{
			if (shellIndex == 2)
			{
				ejectedShell = this.shell2;
			}
			else
			{
				if (shellIndex == 3)
				{
					ejectedShell = this.shell3;
				}
				else
				{
					if (shellIndex == 4)
					{
						ejectedShell = this.shell4;
					}
					else
					{
						if (shellIndex == 5)
						{
							ejectedShell = this.shell5;
						}
						else
						{
							if (shellIndex == 6)
							{
								ejectedShell = this.shell6;
							}
							else
							{
								if (shellIndex == 7)
								{
									ejectedShell = this.shell7;
								}
								else
								{
									if (shellIndex == 8)
									{
										ejectedShell = this.shell8;
									}
								}
							}
						}
					}
				}
			}
		}
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		// Random.Range with int arguments excludes the maximum, so it returns 0 or 1 and each spin
		// speed has even odds.
		int randomShellSpeed = UnityEngine.Random.Range(0, 2);
		if (randomShellSpeed == 0)
		{
			base.StartCoroutine(this.ShellSpinSlow(ejectedShell));
		}
		else
		{
			base.StartCoroutine(this.ShellSpinFast(ejectedShell));
		}
		// ejectShellReference / 10 is integer division and gives 0 for any value from 1 to 8, so
		// the casing sound comes 0.6 scaled seconds after ejection.
		float waitTime = 0.6f + (float)(this.ejectShellReference / 10);
		// The counter advances before the wait, so a shot fired during the wait picks the next
		// object in the pool.
		this.ejectShellReference %= 8;
		this.ejectShellReference++;
		yield return new WaitForSeconds(waitTime);
		// Stop then Play on the next AudioSource, wrapping at Length, lets overlapping casing
		// sounds play on separate sources. With three sources, shots use 0, 1, 2, 0.
		shellSoundMaker[shellSoundEmitter].Stop();
		shellSoundMaker[shellSoundEmitter].Play();
		shellSoundEmitter++;
		if (shellSoundEmitter == shellSoundMaker.Length)
		{
			shellSoundEmitter = 0;
		}
		yield break;
	}

	/// <summary>
	/// ShellSpinSlow steps the material offset across a grid after a 0.02 s delay: x moves in
	/// eighths and y in sixteenths. Each loop covers columns 1 to 7 across four rows, so the two
	/// loops show 56 frames of animationFrameTime each.
	/// </summary>
	public virtual IEnumerator ShellSpinSlow(GameObject shell)
	{
		yield return new WaitForSeconds(0.02f);
		float i = 1f;
		while (i < 8f)
		{
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0f));
			yield return new WaitForSeconds(this.animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.0625f));
			yield return new WaitForSeconds(this.animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.125f));
			yield return new WaitForSeconds(this.animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.1875f));
			yield return new WaitForSeconds(this.animationFrameTime);
			i += 1f;
		}
		float i2 = 1f;
		while (i2 < 8f)
		{
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.25f));
			yield return new WaitForSeconds(this.animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.3125f));
			yield return new WaitForSeconds(this.animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.375f));
			yield return new WaitForSeconds(this.animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.4375f));
			yield return new WaitForSeconds(this.animationFrameTime);
			i2 += 1f;
		}
		yield break;
	}

	/// <summary>
	/// ShellSpinFast uses the same columns but every second row, 28 frames per pass. Two passes
	/// give 56 frames, the same length as the slow spin, with no start delay.
	/// </summary>
	public virtual IEnumerator ShellSpinFast(GameObject shell)
	{
		int p = 0;
		while (p < 2)
		{
			float i = 1f;
			while (i < 8f)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0f));
				yield return new WaitForSeconds(this.animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.125f));
				yield return new WaitForSeconds(this.animationFrameTime);
				i += 1f;
			}
			float i2 = 1f;
			while (i2 < 8f)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.25f));
				yield return new WaitForSeconds(this.animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.375f));
				yield return new WaitForSeconds(this.animationFrameTime);
				i2 += 1f;
			}
			p++;
		}
		yield break;
	}

	/// <summary>
	/// Shows the texture for counts 0 to 20. Any other count leaves the indicator unchanged.
	/// </summary>
	public virtual void UpdateClip()
	{
		int ammoCount = this.ammo;
		if (ammoCount == 0)
		{
			this.clipIndicator.guiTexture.texture = this.ammo0;
		}
		else
		{
			if (ammoCount == 1)
			{
				this.clipIndicator.guiTexture.texture = this.ammo1;
				// In unlimited mode a count of 1 becomes 21, so the next decrement gives 20 and
				// the count cycles 20 down to 1 without reaching 0.
				if (this.unlimitedAmmo)
				{
					this.ammo = 21;
				}
			}
			else
			{
				if (ammoCount == 2)
				{
					this.clipIndicator.guiTexture.texture = this.ammo2;
				}
				else
				{
					if (ammoCount == 3)
					{
						this.clipIndicator.guiTexture.texture = this.ammo3;
					}
					else
					{
						if (ammoCount == 4)
						{
							this.clipIndicator.guiTexture.texture = this.ammo4;
						}
						else
						{
							if (ammoCount == 5)
							{
								this.clipIndicator.guiTexture.texture = this.ammo5;
							}
							else
							{
								if (ammoCount == 6)
								{
									this.clipIndicator.guiTexture.texture = this.ammo6;
								}
								else
								{
									if (ammoCount == 7)
									{
										this.clipIndicator.guiTexture.texture = this.ammo7;
									}
									else
									{
										if (ammoCount == 8)
										{
											this.clipIndicator.guiTexture.texture = this.ammo8;
										}
										else
										{
											if (ammoCount == 9)
											{
												this.clipIndicator.guiTexture.texture = this.ammo9;
											}
											else
											{
												if (ammoCount == 10)
												{
													this.clipIndicator.guiTexture.texture = this.ammo10;
												}
												else
												{
													if (ammoCount == 11)
													{
														this.clipIndicator.guiTexture.texture = this.ammo11;
													}
													else
													{
														if (ammoCount == 12)
														{
															this.clipIndicator.guiTexture.texture = this.ammo12;
														}
														else
														{
															if (ammoCount == 13)
															{
																this.clipIndicator.guiTexture.texture = this.ammo13;
															}
															else
															{
																if (ammoCount == 14)
																{
																	this.clipIndicator.guiTexture.texture = this.ammo14;
																}
																else
																{
																	if (ammoCount == 15)
																	{
																		this.clipIndicator.guiTexture.texture = this.ammo15;
																	}
																	else
																	{
																		if (ammoCount == 16)
																		{
																			this.clipIndicator.guiTexture.texture = this.ammo16;
																		}
																		else
																		{
																			if (ammoCount == 17)
																			{
																				this.clipIndicator.guiTexture.texture = this.ammo17;
																			}
																			else
																			{
																				if (ammoCount == 18)
																				{
																					this.clipIndicator.guiTexture.texture = this.ammo18;
																				}
																				else
																				{
																					if (ammoCount == 19)
																					{
																						this.clipIndicator.guiTexture.texture = this.ammo19;
																					}
																					else
																					{
																						if (ammoCount == 20)
																						{
																							this.clipIndicator.guiTexture.texture = this.ammo20;
																						}
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// A silenced shot plays only the silenced clip. An unsilenced shot shows the muzzle flash and
	/// plays through the next AudioSource in soundMaker.
	/// </summary>
	public virtual void Flash()
	{
		if (this.silenced)
		{
			this.audio.PlayOneShot(this.silencedGunShot);
		}
		else
		{
			this.newMuzzleFlash.active = true;
			// Resetting animationIndex to 0 restarts the flash animation on every shot.
			this.newMuzzleAnimationScript.animationIndex = 0;
			soundMaker[soundEmitter].Stop();
			soundMaker[soundEmitter].Play();
			soundEmitter++;
			if (soundEmitter == soundMaker.Length)
			{
				soundEmitter = 0;
			}
		}
	}

	/// <summary>
	/// Throws out a live round when the bolt is pulled on a chambered gun. It uses the bullet pool
	/// instead of the shell pool and plays shellFull after the wait.
	/// </summary>
	public virtual IEnumerator EjectBullet()
	{
		GameObject ejectedShell = null;
		int bulletIndex = this.ejectShellReference;
		if (bulletIndex == 1)
		{
			ejectedShell = this.bullet1;
		}
		else
		{
			if (bulletIndex == 2)
			{
				ejectedShell = this.bullet2;
			}
			else
			{
				if (bulletIndex == 3)
				{
					ejectedShell = this.bullet3;
				}
				else
				{
					if (bulletIndex == 4)
					{
						ejectedShell = this.bullet4;
					}
					else
					{
						if (bulletIndex == 5)
						{
							ejectedShell = this.bullet5;
						}
						else
						{
							if (bulletIndex == 6)
							{
								ejectedShell = this.bullet6;
							}
							else
							{
								if (bulletIndex == 7)
								{
									ejectedShell = this.bullet7;
								}
								else
								{
									if (bulletIndex == 8)
									{
										ejectedShell = this.bullet8;
									}
								}
							}
						}
					}
				}
			}
		}
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		int randomShellSpeed = UnityEngine.Random.Range(0, 2);
		if (randomShellSpeed == 0)
		{
			base.StartCoroutine(this.ShellSpinSlow(ejectedShell));
		}
		else
		{
			base.StartCoroutine(this.ShellSpinFast(ejectedShell));
		}
		float waitTime = 0.6f + (float)(this.ejectShellReference / 10);
		this.ejectShellReference %= 8;
		this.ejectShellReference++;
		yield return new WaitForSeconds(waitTime);
		base.audio.PlayOneShot(this.shellFull);
		yield break;
	}

	/// <summary>
	/// Holds isFiring for 0.2 s. During that time shakes do not fire, Reload skips its refill, the
	/// bolt pull does not eject a round, and touches skip CheckColliders.
	/// </summary>
	public virtual IEnumerator triggerHold()
	{
		this.isFiring = true;
		yield return new WaitForSeconds(0.2f);
		this.isFiring = false;
		yield break;
	}

	public virtual void CheckSlide()
	{
	}

	public virtual void ToggleFilteredTexture()
	{
	}

	/// <summary>
	/// Runs on every held frame. It casts a ray from the touch to the gun and moves whichever
	/// control it hits, comparing the finger with the point where the drag began.
	/// </summary>
	public virtual IEnumerator SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = default(RaycastHit);
		if (Physics.Raycast(ray, out hit, 5f))
		{
			if (hit.collider.name == "SlideControl" && !this.movingToOtherSide)
			{
				this.cameraControlScript.SetNavigate(false);
				// The grab point is stored on the first frame of a drag, so the slide moves
				// relative to the finger instead of jumping to it. If the bolt is open, adding
				// 0.095 starts slideCalc 0.095 behind rest, matching the locked-open position.
				if (!this.slideOffsetCalc)
				{
					this.slideOffset = hit.point.x;
					if (this.isOpen)
					{
						this.slideOffset += 0.095f;
					}
					this.slideOffsetCalc = true;
				}
				// Example: with rest at r, grabbing at x 0.30 and moving to 0.24 gives slideCalc r
				// - 0.06.
				this.slideCalc = this.slideReturnPosition + hit.point.x - this.slideOffset;
				// The slide is drawn only strictly between -0.095 and rest. Outside that range
				// slideCalc still updates, so Update's thresholds react, but the slide keeps its
				// last drawn spot.
				if (!(this.slideCalc <= -0.095f) && !(this.slideCalc >= this.slideReturnPosition))
				{
					Vector3 slidePosition = this.slide.transform.position;
					slidePosition.x = this.slideCalc;
					this.slide.transform.position = slidePosition;
				}
				// userSliding turns on Update's bolt thresholds and the release handling on
				// touch-up.
				this.userSliding = true;
			}
			// The stock uses the same grab offset. stockTouched is cleared on touch-up.
			if (hit.collider.name == "StockControl" && !this.movingToOtherSide)
			{
				if (!this.stockTouched)
				{
					this.stockTouched = true;
					this.stockOffset = hit.point.x;
				}
				this.stockCalc = hit.point.x - this.stockOffset;
				// stockCalc starts at 0, so a withdrawn stock opens as soon as it is touched. An
				// extended stock closes only after the finger moves more than 0.05 in +x.
				// slidingStock blocks another change for 0.1 s.
				if (!(this.stockCalc >= 0.05f) && this.stockWithdrawn && !this.slidingStock)
				{
					this.slidingStock = true;
					this.stockWithdrawn = false;
					this.stockExtended = true;
					this.gunBody.animation.Play("StockOpen");
					base.audio.PlayOneShot(this.stockClickOut);
					if (this.viewNormal)
					{
						this.viewXOffset = -0.064f;
						this.viewDifferentOffset = -0.250212f;
					}
					else
					{
						this.viewXOffset = -0.052f;
						this.viewDifferentOffset = 3.650076f;
					}
					if (this.isTutorialOn)
					{
						this.ToggleTutorialObjects();
					}
					yield return new WaitForSeconds(0.1f);
					this.slidingStock = false;
				}
				// Closing the stock sets the same view offsets that ToggleOtherSide uses for a
				// withdrawn stock on each side.
				if (!(this.stockCalc <= 0.05f) && this.stockExtended && !this.slidingStock)
				{
					this.slidingStock = true;
					this.stockWithdrawn = true;
					this.stockExtended = false;
					this.gunBody.animation.Play("StockClose");
					base.audio.PlayOneShot(this.stockClickIn);
					if (this.viewNormal)
					{
						this.viewXOffset = 0f;
						this.viewDifferentOffset = 0f;
					}
					else
					{
						this.viewXOffset = 0f;
						this.viewDifferentOffset = 3.4f;
					}
					yield return new WaitForSeconds(0.1f);
					this.slidingStock = false;
				}
			}
			if (hit.collider.name == "BipodControl" && !this.movingToOtherSide)
			{
				if (!this.bipodTouched)
				{
					this.bipodTouched = true;
					this.bipodOffset = hit.point.x;
				}
				this.bipodCalc = hit.point.x - this.bipodOffset;
				// Moving more than 0.05 in +x while bipodDown is false steps the renderers from
				// bipod90 down to bipod0, one every 0.02 s.
				if (!(this.bipodCalc <= 0.05f) && !this.bipodDown && !this.slidingBipod)
				{
					base.audio.PlayOneShot(this.menuSound1);
					this.slidingBipod = true;
					this.bipodUp = false;
					this.bipodDown = true;
					this.bipod90.renderer.enabled = false;
					this.bipod75.renderer.enabled = true;
					yield return new WaitForSeconds(0.02f);
					this.bipod75.renderer.enabled = false;
					this.bipod60.renderer.enabled = true;
					yield return new WaitForSeconds(0.02f);
					this.bipod60.renderer.enabled = false;
					this.bipod45.renderer.enabled = true;
					yield return new WaitForSeconds(0.02f);
					this.bipod45.renderer.enabled = false;
					this.bipod30.renderer.enabled = true;
					yield return new WaitForSeconds(0.02f);
					this.bipod30.renderer.enabled = false;
					this.bipod15.renderer.enabled = true;
					yield return new WaitForSeconds(0.02f);
					this.bipod15.renderer.enabled = false;
					this.bipod0.renderer.enabled = true;
					this.slidingBipod = false;
				}
				// bipodCalc starts at 0, so touching it while bipodUp is false steps from bipod0
				// to bipod90 at once. slidingBipod blocks overlapping sequences.
				if (!(this.bipodCalc >= 0.05f) && !this.bipodUp && !this.slidingBipod)
				{
					base.audio.PlayOneShot(this.menuSound2);
					this.slidingBipod = true;
					this.bipodUp = true;
					this.bipodDown = false;
					this.bipod0.renderer.enabled = false;
					this.bipod15.renderer.enabled = true;
					yield return new WaitForSeconds(0.02f);
					this.bipod15.renderer.enabled = false;
					this.bipod30.renderer.enabled = true;
					yield return new WaitForSeconds(0.02f);
					this.bipod30.renderer.enabled = false;
					this.bipod45.renderer.enabled = true;
					yield return new WaitForSeconds(0.02f);
					this.bipod45.renderer.enabled = false;
					this.bipod60.renderer.enabled = true;
					yield return new WaitForSeconds(0.02f);
					this.bipod60.renderer.enabled = false;
					this.bipod75.renderer.enabled = true;
					yield return new WaitForSeconds(0.02f);
					this.bipod75.renderer.enabled = false;
					this.bipod90.renderer.enabled = true;
					this.slidingBipod = false;
				}
			}
			// Once the magazine is grabbed, ammoControlTouched keeps this branch running even when
			// the ray misses the collider. That lets the finger move off the small collider
			// without dropping the drag.
			if (hit.collider.name == "MagazineControl" || this.ammoControlTouched)
			{
				// On grab, the other colliders are disabled and the magazine collider is enlarged
				// to 0.3 so that later raycasts keep hitting it. A new magazine is marked as
				// touched so that Update can drop it after release.
				if (!this.ammoControlTouched)
				{
					this.ammoControlTouched = true;
					this.ammoControlOriginalPosition = hit.point.y;
					this.ammoControlOriginalPositionX = hit.point.x;
					this.otherColliders.SetActiveRecursively(false);
					if (this.newAmmoOnScreen)
					{
						this.newAmmoTouchedOnce = true;
					}
					this.magazineBoxCollider.size = new Vector3(0.3f, 0.3f, 0.05f);
				}
				this.ammoControlCurrentPosition = hit.point.y;
				this.ammoControlCurrentPositionX = hit.point.x;
				// World movement is scaled by 10 into local offsets, so 0.01 units of finger
				// travel moves the magazine 0.1. The x offset is negated to match the local axis.
				this.ammoControlOffset = (this.ammoControlCurrentPosition - this.ammoControlOriginalPosition) * 10f;
				this.ammoControlOffsetX = (this.ammoControlCurrentPositionX - this.ammoControlOriginalPositionX) * -10f;
				// An attached magazine only moves down, since positive offsets are ignored. Past
				// -0.25, which is 0.025 units of finger travel, it detaches and the count goes to
				// 0. Update drops it once the touch ends.
				if (this.ammoAttached)
				{
					if (!((double)this.ammoControlOffset > 0.0))
					{
						Vector3 magazinePosition = this.ammoTransform.localPosition;
						magazinePosition.y = this.ammoCrateReturnPosition + this.ammoControlOffset;
						this.ammoTransform.localPosition = magazinePosition;
					}
					if (!(this.ammoControlOffset >= -0.25f) && this.ammoAttached)
					{
						this.ammoAttached = false;
						this.ammo = 0;
						base.audio.PlayOneShot(this.reload1);
					}
				}
				else
				{
					// A detached magazine that is still on screen follows the vertical drag only.
					if (this.ammoOnscreen)
					{
						Vector3 magazinePosition = this.ammoTransform.localPosition;
						magazinePosition.y = this.ammoCrateReturnPosition + this.ammoControlOffset;
						this.ammoTransform.localPosition = magazinePosition;
					}
					// A new magazine follows both axes from newAmmoReturnPosition and tilts by (x
					// + 1.8) * 10 degrees about z. At its start x of -2.672 the tilt is -8.72, and
					// at x -1.8 it is level.
					if (this.newAmmoOnScreen)
					{
						this.ammoTransform.localPosition = this.newAmmoReturnPosition + new Vector3(this.ammoControlOffsetX, this.ammoControlOffset, 0f);
						float magazineTilt = (this.ammoTransform.localPosition.x + 1.8f) * 10f;
						Vector3 magazineAngles = this.ammoTransform.localEulerAngles;
						magazineAngles.z = magazineTilt;
						this.ammoTransform.localEulerAngles = magazineAngles;
						Vector3 ammoPosition = this.ammoTransform.localPosition;
						// Being dragged inside this local box seats the magazine. The insertion
						// animation matches the bolt state and the count refills to 20.
						if (ammoPosition.x > -1.934f && ammoPosition.x < -0.346f && ammoPosition.y < -0.629f && ammoPosition.y > -1.022f && !this.ammoAttached)
						{
							base.audio.PlayOneShot(this.reload2);
							if (this.isOpen)
							{
								this.gunBody.animation.Play("InsertClip");
							}
							else
							{
								this.gunBody.animation.Play("InsertClipClosed");
							}
							this.ammo = 20;
							this.UpdateClip();
							this.ammoAttached = true;
							this.ammoOnscreen = true;
							this.newAmmoOnScreen = false;
							this.ammoNeedsGuiding = false;
							this.newAmmoTouchedOnce = false;
							this.ammoAttached = true;
							// After 0.5 s the tutorial moves to step 3 if the bolt is open, or to
							// step 1 if it is closed.
							yield return new WaitForSeconds(0.5f);
							if (this.isOpen)
							{
								this.TutorialStep(3);
							}
							else
							{
								this.TutorialStep(1);
							}
						}
					}
				}
			}
		}
		yield break;
	}

	/// <summary>
	/// Stores the step and positions the hints for the current side even while the tutorial is off,
	/// so turning it on later shows the right step. Only the fades and arrow animation check
	/// isTutorialOn.
	/// </summary>
	public virtual void TutorialStep(int newStep)
	{
		this.tutorialStep = newStep;
		int currentStep = this.tutorialStep;

		if (currentStep == 1)
		{
			this.tutorialText.guiTexture.texture = this.tutorialStep1;
			
			
			if (this.viewNormal)
			{
				this.TutorialTrigger.transform.position = new Vector3(0.2923152f, 0.5044748f, -1f);
			}
			else
			{
				this.TutorialTrigger.transform.position = new Vector3(0.6557f, 0.5044748f, -1f);
			}
			
			
			// The hint fades in only when it is not already showing, so repeated calls do not
			// restart the fade.
			if (!this.TutorialTrigger.guiTexture.enabled && this.isTutorialOn)
			{
				this.StartCoroutine(this.FadeIn(this.TutorialTrigger));
			}
			
			this.TutorialArrow.guiTexture.enabled = false;
			// Re-arms FireGun so that the next shot fades the trigger hint.
			firstBulletFired = false;
		}
		else if (currentStep == 2)
		{
			this.tutorialText.guiTexture.texture = this.tutorialStep2;
			if (this.viewNormal)
			{
				this.TutorialArrow.transform.position = new Vector3(0.3705f, this.TutorialArrow.transform.position.y, this.TutorialArrow.transform.position.z);
				this.TutorialArrow.transform.localScale = new Vector3(0f, this.TutorialArrow.transform.localScale.y, this.TutorialArrow.transform.localScale.z);
				this.arrowDestination = 0.208f;
			}
			else
			{
				this.TutorialArrow.transform.position = new Vector3(0.5664f, this.TutorialArrow.transform.position.y, this.TutorialArrow.transform.position.z);
				// In the back view the arrow's x scale is negated and it starts on the opposite
				// side, so it points and moves the other way.
				this.TutorialArrow.transform.localScale = new Vector3(-0.2f, this.TutorialArrow.transform.localScale.y, this.TutorialArrow.transform.localScale.z);
				this.arrowDestination = 0.68f;
			}
			if (this.isTutorialOn)
			{
				base.StartCoroutine("AnimateArrow");
				if (this.TutorialTrigger.guiTexture.enabled)
				{
					base.StartCoroutine(this.FadeOut(this.TutorialTrigger));
				}
			}
		}
		else if (currentStep == 3)
		{
			this.tutorialText.guiTexture.texture = this.tutorialStep3;
			if (this.viewNormal)
			{
				this.TutorialArrow.transform.position = new Vector3(0.2f, this.TutorialArrow.transform.position.y, this.TutorialArrow.transform.position.z);
				this.TutorialArrow.transform.localScale = new Vector3(-0.2f, this.TutorialArrow.transform.localScale.y, this.TutorialArrow.transform.localScale.z);
				this.arrowDestination = 0.4f;
			}
			else
			{
				this.TutorialArrow.transform.position = new Vector3(0.68f, this.TutorialArrow.transform.position.y, this.TutorialArrow.transform.position.z);
				this.TutorialArrow.transform.localScale = new Vector3(0f, this.TutorialArrow.transform.localScale.y, this.TutorialArrow.transform.localScale.z);
				this.arrowDestination = 0.5f;
			}
			if (this.isTutorialOn)
			{
				base.StartCoroutine("AnimateArrow");
				if (this.TutorialTrigger.guiTexture.enabled)
				{
					base.StartCoroutine(this.FadeOut(this.TutorialTrigger));
				}
			}
		}
		else
		{
			// Step 4 has no arrow. Any visible hint fades out.
			if (currentStep == 4)
			{
				this.tutorialText.guiTexture.texture = this.tutorialStep4;
				if (this.TutorialArrow.guiTexture.enabled)
				{
					base.StartCoroutine(this.FadeOut(this.TutorialArrow));
				}
				if (this.isTutorialOn && this.TutorialTrigger.guiTexture.enabled)
				{
					base.StartCoroutine(this.FadeOut(this.TutorialTrigger));
				}
			}
		}
	}

	/// <summary>
	/// Starts at alpha 0 and adds 0.025 each frame up to 0.5, which takes 20 frames. The last line
	/// sets exactly 0.5 to remove float drift.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn)
	{
		Color startColor = fadeIn.color;
		startColor.a = 0f;
		fadeIn.color = startColor;
		fadeIn.guiTexture.enabled = true;
		float counter = 0f;
		while (counter < 0.5f)
		{
			Color fadeColor = fadeIn.color;
			fadeColor.a = counter;
			fadeIn.color = fadeColor;
			yield return null;
			counter += 0.025f;
		}
		Color finalColor = fadeIn.color;
		finalColor.a = 0.5f;
		fadeIn.color = finalColor;
	}

	/// <summary>
	/// Fades 0.5 to 0 over 20 frames, then disables the texture. Alpha is restored to 0.5 so that a
	/// texture enabled directly later, as AnimateArrow does with TutorialArrow, is visible.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut)
	{
		float counter = 0.5f;
		while (counter > 0f)
		{
			Color fadeColor = fadeOut.color;
			fadeColor.a = counter;
			fadeOut.color = fadeColor;
			yield return null;
			counter -= 0.025f;
		}
		fadeOut.guiTexture.enabled = false;
		Color finalColor = fadeOut.color;
		finalColor.a = 0.5f;
		fadeOut.color = finalColor;
		yield break;
	}

	/// <summary>
	/// Fetches the camera control script and the muzzle animation script, which SlowMo, Zoom, Flash
	/// and the Check* handlers dereference. It also hides the muzzle flash until the first
	/// unsilenced shot.
	/// </summary>
	public virtual void Main()
	{
		this.cameraControlScript = (M14EBRCameraControl)this.mainCamera.GetComponent(typeof(M14EBRCameraControl));
		this.newMuzzleAnimationScript = (AnimatedTextureUV)this.newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV));
		this.newMuzzleFlash.active = false;
	}

	public GameObject gunBody;
	public GameObject gunFront;
	public GameObject gunBack;
	public GameObject slide;
	public GameObject slideCover;
	public GameObject trigger;
	public GameObject knife;
	public GameObject innerBarrel;
	public GameObject chamber;
	public GameObject chamberOtherSide;
	public GameObject bullet;
	public GameObject bulletOS;
	public GameObject pistolGrip;
	public GameObject pistolGripOS;
	public GameObject cheekRest;
	public GameObject cheekRestOS;
	public GameObject scope;
	public GameObject scopeOS;
	public GameObject fireModeAuto;
	public GameObject fireModeSemi;
	public GameObject fireModeSafe;
	public GameObject bipod0;
	public GameObject bipod15;
	public GameObject bipod30;
	public GameObject bipod45;
	public GameObject bipod60;
	public GameObject bipod75;
	public GameObject bipod90;
	public BoxCollider cheekRestCollider;
	public GameObject newMuzzleFlash;
	public GameObject clipFull;
	/// <summary>
	/// Starts true: the scope counts as attached until ToggleScope turns it off.
	/// </summary>
	public bool scopeActive = true;
	/// <summary>
	/// Set to 1 by CheckColliders and cleared by the first step of ToggleFireMode.
	/// </summary>
	public float switchVar;
	/// <summary>
	/// 1, 2 or 3, as cycled by ToggleFireMode. 3 blocks firing.
	/// </summary>
	public float fireMode = 1f;
	public bool bipodTouched;
	public float bipodCalc;
	public float bipodOffset;
	public bool bipodDown = true;
	public bool bipodUp;
	public bool slidingBipod;
	public bool stockTouched;
	public float stockCalc;
	public float stockOffset;
	/// <summary>
	/// stockWithdrawn and stockExtended are kept opposite by SlideTouch. ToggleOtherSide reads
	/// stockWithdrawn to choose the camera offsets.
	/// </summary>
	public bool stockWithdrawn;
	public bool stockExtended = true;
	public bool slidingStock;
	public float viewXOffset;
	public GameObject magazineCollider;
	public BoxCollider magazineBoxCollider;
	public GameObject otherColliders;
	public GameObject slideColliderControl;
	public Camera mainCamera;
	public bool backToSettings;
	private Vector3 fingerPos;
	/// <summary>
	/// False until the first touch release, and every input branch in Update waits for it.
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
	public GameObject knifeAttachedGUI;
	public GameObject modAttachedGUI;
	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	public GUITexture TutorialArrow;
	public GUITexture TutorialTrigger;
	/// <summary>
	/// Tutorial stages 1 to 4. Update, Reload, FireGun and SlideTouch advance it through
	/// TutorialStep.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public bool arrowAnimating;
	public float arrowDestination;
	public bool firstBulletFired;
	public Transform cameraTransform;
	public GUITexture clipIndicator;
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
	public AudioClip clipRelease;
	public AudioClip bipodClick;
	public AudioClip stockClickIn;
	public AudioClip stockClickOut;
	/// <summary>
	/// Set on a trigger press and cleared on release. CheckAutoFire fires only while it is true.
	/// </summary>
	public bool triggerHeldDown = false;
	public bool autoFireHold = false;
	public bool isSettingsMenu = false;
	public bool isAccessoriesMenu;
	public bool isSwiping = false;
	public bool isFiring = false;
	/// <summary>
	/// Set by Reload and for one frame by ToggleSettings. While set, firing clicks instead of
	/// shooting and a shake does nothing.
	/// </summary>
	public bool isBusy = false;
	public bool userSliding = false;
	public bool triggerSliding;
	/// <summary>
	/// True when a round sits in the chamber. FireFromButton, CheckColliders and CheckAutoFire
	/// shoot only when it is set.
	/// </summary>
	public bool chambered;
	public bool unlimitedAmmo;
	public bool regularThumbstick;
	public bool triggerPulledBack;
	public bool silenced;
	public bool knifeActive;
	/// <summary>
	/// True while the bolt is locked open. Firing is blocked, and SlideTouch starts drags 0.095
	/// back.
	/// </summary>
	public bool isOpen = false;
	public bool isReloading = false;
	public bool hasClip = true;
	public bool letGoSoundHasTriggered = false;
	/// <summary>
	/// Marks a bolt closed by dragging, so the next touch-up does not replay the release sound.
	/// </summary>
	public bool manualCloseBolt;
	public bool movingToOtherSide;
	public bool viewNormal = true;
	/// <summary>
	/// Added to the original camera z. Update eases the camera toward it, and ToggleOtherSide and
	/// the stock drag set it.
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
	/// <summary>
	/// When set, the next shake or reload press runs Bump instead of firing or reloading.
	/// </summary>
	public bool needsBump;
	public bool topLock;
	public bool semiAutoFire = true;
	/// <summary>
	/// 20 rounds per magazine. In unlimited mode UpdateClip briefly raises it to 21.
	/// </summary>
	public int ammo = 20;
	public int zoomDirection;
	public int zoomPivot;
	/// <summary>
	/// Increments on every touch-up. ConstantFireTimer compares it with currentTapReference to tell
	/// whether the trigger is still held from the same press.
	/// </summary>
	public int triggerTapReference;
	public int currentTapReference;
	/// <summary>
	/// Pool index from 1 to 8, shared by EjectShell and EjectBullet.
	/// </summary>
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	public float slideOffset;
	/// <summary>
	/// Slide x derived in SlideTouch. Update compares it with -0.093, -0.021 and -0.02.
	/// </summary>
	public float slideCalc;
	public float slideReturnPosition;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	/// <summary>
	/// 1 normally and 0.25 in slow motion. It divides lerp rates and multiplies coroutine waits.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration;
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	public float lastTime;
	public float topLockOffset;
	/// <summary>
	/// Scaled wait between shell spin frames: 0.016 normally and 0.01 in slow motion.
	/// </summary>
	public float animationFrameTime;
	public Vector3 originalCameraPosition;
	/// <summary>
	/// True from the first frame of a magazine drag until touch-up. While it is set, Update does
	/// not drop the magazine.
	/// </summary>
	public bool ammoControlTouched;
	public float ammoControlOriginalPosition;
	public float ammoControlCurrentPosition;
	/// <summary>
	/// False once the magazine is pulled out, until Reload or seating a new one sets it again.
	/// </summary>
	public bool ammoAttached = true;
	public float ammoControlOffset;
	public float ammoControlAdjustedOffset;
	public float ammoCrateReturnPosition;
	/// <summary>
	/// ammoOnscreen covers the old magazine and newAmmoOnScreen the one from GetNewAmmo, and each
	/// one starts its own fall in Update.
	/// </summary>
	public bool ammoOnscreen = true;
	public bool newAmmoOnScreen;
	public Transform ammoTransform;
	public float ammoAcceleration;
	public bool ammoNeedsGuiding;
	public Vector3 newAmmoReturnPosition;
	public float ammoControlOriginalPositionX;
	public float ammoControlCurrentPositionX;
	public float ammoControlOffsetX;
	public bool newAmmoTouchedOnce;
	public bool gettingAmmo;
	public M14EBRCameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	public float speed = 5f;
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
	/// Round-robin shot sources used by Flash. soundEmitter wraps at Length.
	/// </summary>
	public AudioSource[] soundMaker;
	public AudioSource[] shellSoundMaker;
	private int soundEmitter;
	private int shellSoundEmitter;
}
