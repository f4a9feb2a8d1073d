/*
 * Drives a touch-controlled rotary-cannon viewer: it animates the spinning barrel, handles firing,
 * zoom, flipping to the gun's other side, a settings/accessories menu and a tutorial overlay.
 * Awake finds the GUI objects and loads their textures, and Start sets the initial state and reads
 * the saved thumbstick direction. Each frame, Update advances barrel frames and eases the camera,
 * then dispatches every new touch to a chain of Check methods that hit-test GUI elements. Those
 * start coroutines that share flags such as isFiring, windingDown, isBusy and zooming, and the
 * flags keep overlapping actions from colliding. Wait times are multiplied by slowMoFactor so they
 * keep the same real-time length while Time.timeScale is lowered.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GAU12Constructor : MonoBehaviour
{
	public GameObject gunBody;
	/// <summary>
	/// Animation frames for the spinning barrel; Update shows one at a time and cycles through
	/// indices 0 to 4, so the array needs at least five entries.
	/// </summary>
	public GameObject[] barrelFrames;
	public GameObject barrelStill;
	public GameObject gunBodyBack;
	public GameObject gunBodyOtherSide;
	public GameObject gunBodyBackOtherSide;
	public GameObject barrelCover;
	public GameObject barrelCoverBack;
	public GameObject barrelCoverOtherSide;
	public GameObject barrelCoverBackOtherSide;
	public bool coverAttached = true;
	public GameObject muzzleFlash;
	/// <summary>
	/// Index of the barrel frame currently shown; Update hides it, advances it modulo 5 and shows
	/// the next one.
	/// </summary>
	public int barrelFrameReference = 1;

	public Camera mainCamera;

	/// <summary>
	/// Set when the settings tab is tapped inside the accessories panel, so ToggleSettings returns
	/// to the settings panel instead of closing the menu; ToggleSettings clears it afterwards.
	/// </summary>
	public bool backToSettings = false;
	private Vector3 fingerPos;
	/// <summary>
	/// Every touch handler in Update requires this; the first mouse release only sets it, so the
	/// touch that was in progress when the scene opened is ignored.
	/// </summary>
	public bool firstTouch = false;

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

	public GUITexture coverAttachedGUI;
	public Texture2D coverAttachedTexture;
	public Texture2D coverDetachedTexture;
	public GUITexture knifeAttachedGUI;

	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public GUITexture TutorialTrigger;
	/// <summary>
	/// Current tutorial page; TutorialStep only handles the value 1.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn = false;

	public Transform cameraTransform;
	public GUITexture clipIndicator;
	public bool viewNormal = true;

	/// <summary>
	/// Z offset added to originalCameraPosition; ToggleOtherSide sets it and Update eases the
	/// camera toward it.
	/// </summary>
	public float viewDifferentOffset = 0;
	/// <summary>
	/// Temporary Y lift added to the camera target while ToggleOtherSide is moving to or from the
	/// other side.
	/// </summary>
	public float viewHeightJumpOffset = 0;
	public bool movingToOtherSide = false;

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
	public AudioClip loopSound;
	public AudioClip loopEnd;
	public AudioClip emptyClick;
	public AudioClip reload1;
	public AudioClip reload2;
	public AudioClip reload3;
	public AudioClip menuSound1;
	public AudioClip menuSound2;
	public AudioClip reloadSound;
	public bool triggerHeldDown = false;
	public bool autoFireHold = false;
	public bool is3Round;
	public bool isSettingsMenu = false;
	public bool isAccessoriesMenu = false;
	public bool isSwiping = false;
	public bool isFiring = false;
	/// <summary>
	/// Raised for the frame in which ToggleSettings runs; it blocks opening settings, reloading and
	/// starting a shot during that time.
	/// </summary>
	public bool isBusy = false;

	public bool userSliding;
	public bool triggerSliding;
	public bool chambered = true;
	public bool unlimitedAmmo;
	public bool regularThumbstick;
	public bool triggerPulledBack = false;
	public bool silenced = false;
	public bool knifeActive = false;
	public bool flameOn = false;

	public bool ammoNeedsAnimation = false;
	public bool ammoReloading = false;
	public bool windingDown = false;
	public bool zooming = false;
	public bool zoomedIn = false;
	public bool zoomedOut = false;
	public bool isSlowMo = false;
	public bool wheelTopTouched;
	public bool wheelBottomTouched;
	public bool triggerOffsetCalc = false;
	public bool hammerSoundHasTriggered = false;
	public bool needsBump = false;
	public bool topLock = false;

	public int ammo;
	public int zoomDirection;
	public int zoomPivot;
	public int triggerTapReference;
	public int currentTapReference;
	public int bulletsFired = 0;
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;

	public float slideCalc;
	public float slideReturnPosition;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	/// <summary>
	/// 1 in normal motion and 0.25 in slow motion; delays are multiplied by it so that they cancel
	/// the lowered Time.timeScale.
	/// </summary>
	public float slowMoFactor = 1;
	public float inputAcceleration;
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	public float lastTime = 0;
	public float topLockOffset;

	public float animationFrameTime;
	public int ammoUpdateReference;
	public int pilotAnimationReference;

	public float valveRotationQuotient;
	public float ammoTextureOffset;
	public bool ammoRunningOut = false;

	public float muzzlePositionViewNormal;
	public float muzzlePositionOtherSide = 0.05f;

	public Vector3 originalCameraPosition;
	public float originalWheelTopTouchPosition;
	public float originalWheelBottomTouchPosition;

	public GAU12CameraControl cameraControlScript;
	public float speed = 5f;

	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.80f;

	public bool touchPadBeingUsed = false;

	public MinigunBarrelLoopScript minigunBarrelLoopScript;

	/// <summary>
	/// Pool of audio sources used in rotation by Flash, so that a new shot sound can start while
	/// the previous ones are still playing.
	/// </summary>
	public AudioSource[] soundMaker;
	public AudioSource[] shellSoundMaker;
	/// <summary>
	/// Round-robin index into soundMaker; Flash wraps it back to 0 at the end of the array.
	/// </summary>
	private int soundEmitter = 0;
	private int shellSoundEmitter = 0;

	public virtual void Main()
	{
		// Caches the camera-control component on the main camera; most menu, zoom and firing
		// handlers use it.
		cameraControlScript = mainCamera.GetComponent(typeof(GAU12CameraControl)) as GAU12CameraControl;
	}

	public virtual void OnApplicationPause(bool paused)
	{
		// On pause the analytics session gets a 120000 ms continue window and is ended; on resume
		// a new session is started.
		if (paused==true)
		{
			FlurryAndroid.setContinueSessionMillis(120000);
			FlurryAndroid.onEndSession();
		}
		else
		{
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");

		}
	}

	public virtual void Awake()
	{
		// Looks up GUI objects by hierarchy path; Start and the menu handlers use these
		// references, so the objects must exist at these paths in the scene.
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

		// Paired active/inactive textures are swapped onto the buttons as their state changes.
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

	public virtual void Start()
	{
		// Resets the gun to its idle state: the still barrel is shown, the muzzle flash is hidden,
		// ammo is 660, and the menu panels are hidden.
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		barrelStill.active = true;
		muzzleFlash.AddComponent("MinigunMuzzleLoopScript");
		muzzleFlash.active = false;
		chambered = true;
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		ammo = 660;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		gunBody.animation.wrapMode = WrapMode.ClampForever;

		// Records the muzzle flash's normal-side z position before any side switch, so that
		// ToggleOtherSide can put it back.
		cacheReturnPosition();
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;

		// GetFloat returns 0 when the key was never saved, so only an explicit -1 selects inverted
		// control; a missing key or any other value gives regular control.
		float thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");

		if (thumbstickDirection == -1)
		{
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
			regularThumbstick = false;
		}
		else
		{
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
			regularThumbstick = true;
		}

		// Forces normal speed so that slow motion from an earlier scene does not carry over.
		slowMoFactor = 1;
		Time.timeScale = 1;
	}

	public virtual void cacheReturnPosition()
	{
		muzzlePositionViewNormal = muzzleFlash.transform.localPosition.z;
	}

	public virtual void FixedUpdate()
	{
		// Low-pass filters each accelerometer axis with weights 0.1 new and 0.9 old; a steady
		// reading of 1 starting from 0 gives 0.1, then 0.19, then 0.271.
		myAccelerometer1 = Input.acceleration.x * 0.1f + (myAccelerometer1 * 0.9f);
		myAccelerometer2 = Input.acceleration.y * 0.1f + (myAccelerometer2 * 0.9f);
		myAccelerometer3 = Input.acceleration.z * 0.1f + (myAccelerometer3 * 0.9f);

		// The raw reading minus the filtered value leaves the fast-changing part, and its vector
		// length becomes acceleration.
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;

		float acceleration = Mathf.Sqrt((deltaX*deltaX)+(deltaY*deltaY)+(deltaZ*deltaZ));
	}

	public virtual void Update()
	{
		// The barrel keeps spinning visually while the gun is firing and through the wind-down;
		// for example, frame index 4 advances to (4+1)%5 = 0.
		if (isFiring || windingDown)
		{
			barrelFrames[barrelFrameReference].renderer.enabled = false;
			barrelFrameReference = (barrelFrameReference+1)%5;
			barrelFrames[barrelFrameReference].renderer.enabled = true;
		}

		// When not zoomed, the camera eases toward its side's target, including any height lift,
		// unless the touch pad is in use; when zoomed, only z is eased, at a faster rate.
		if (zoomedIn == false)
		{
			if (mainCamera.transform.position != originalCameraPosition + new Vector3(0, 0, viewDifferentOffset)&&touchPadBeingUsed==false)
			{
				// Dividing by slowMoFactor makes the easing rate four times larger in slow motion,
				// which makes up for the smaller Time.deltaTime.
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 10 / slowMoFactor);
			}
		}
		else
		{
			if (cameraTransform.position.z != originalCameraPosition.z + viewDifferentOffset)
			{
				float newPosition;
				newPosition = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
				cameraTransform.position = new Vector3(cameraTransform.position.x, cameraTransform.position.y, newPosition);
			}
		}

		// Stores the destination scene name in PlayerPrefs, then loads the intermediate "Loading"
		// scene; the time scale is reset first so slow motion does not persist.
		if (Input.GetKeyUp(KeyCode.Escape) && firstTouch == true)
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}

		// keyboard specific
		if (Input.GetKeyUp(KeyCode.Menu) && firstTouch == true)
		{
			audio.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
		}

		if (userSliding == true)
		{ }

		// Every Check method runs on the same touch and does its own hit test against fingerPos;
		// which set runs depends on whether the settings menu, and within it the accessories
		// panel, is open.
		if (Input.GetMouseButtonDown(0) && firstTouch == true)
		{
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			if (isSettingsMenu == false)
			{
				// With the menu closed, this sequence hit-tests the gun-screen controls: tutorial,
				// zoom, settings, fire, reload, side switch, the 3D trigger collider, fire mode
				// and the touch pad.
				CheckTutorial();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				CheckOtherSide();
				CheckColliders();
				CheckFireMode();
				CheckTouchPad();
			}
			else
			{
				if (isAccessoriesMenu == true)
				{
					// In the accessories panel, CheckSettings runs before CheckCloseSettings, so
					// tapping the settings tab switches panels first.
					CheckCover();
					CheckKnife();
					CheckSettings();
					CheckCloseSettings();
					CheckBackToGunSelection();
				}
				else
					if (isAccessoriesMenu == false)
				{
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
			if (firstTouch == true)
			{
				// Releasing the touch lets go of the trigger: ConstantFireTimer's next
				// CheckAutoFire sees triggerHeldDown false and winds down.
				triggerTapReference++;
				triggerHeldDown = false;
				bulletsFired = 0;

				// Releasing while firing opens a one-second window in which PrepFireGun will not
				// start a new burst.
				if (isFiring)
					StartCoroutine(AutoFireHold());

				//set second touch to false
				wheelTopTouched = false;
				wheelBottomTouched = false;

				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;

				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;

				touchPadBeingUsed = false;

				if (isSettingsMenu == false)
				{
					if (flameOn == true)
					{
					}
				}
			}
			else
				firstTouch = true;
		};

		// While the touch is held outside the menu, SlideTouch raycasts from the current pointer
		// position on each frame.
		if (Input.GetMouseButton(0) && firstTouch == true)
		{
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;

			if (isSettingsMenu == false)
			{
				if (valveRotationQuotient > -360)
				{
					SlideTouch();
				}
			}
		}
		int i = 0;
	} //end update

	public virtual void CheckTouchPad()
	{
		// A touch that starts in the 140 by 80 pixel box at the bottom-left counts as touch-pad
		// use, which stops Update's camera easing until release.
		if (downX < 140 && downY < 80)
			touchPadBeingUsed = true;
	}

	public virtual void CheckBackToGunSelection()
	{
		// Same scene switch as the Escape key, triggered from the menu's select-gun control.
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}

	public virtual void CheckFireMode()
	{
	}

	public virtual void ToggleFireMode()
	{
	}

	public virtual void CheckZoom()
	{
		// The zooming flag stops a second tap from starting another Zoom while one is still
		// animating.
		if (GUIZoomButton.guiTexture.HitTest(fingerPos) && zooming == false)
		{
			StartCoroutine(Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}

	public virtual IEnumerator Zoom()
	{
		// Zooming out steps the field of view 9, 10, ... 17 (nine steps), then snaps to 18.25;
		// zooming in steps 18.2, 17.2, ... 11.2 (eight steps), then snaps to 9.175.
		if (zoomedIn == true)
		{
			zooming = true;
			zoomedIn = false;
			cameraControlScript.zoomedIn = false;

			// On zoom out, the touch-pad GUI flashes only when silenced or knifeActive is set; on
			// zoom in it always flashes.
			if (silenced == false && knifeActive == false)
			{ }
			else
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());

			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			for (float i = 9; i < 18; i += 1)
			{
				mainCamera.fieldOfView = i;
				// WaitForSeconds runs in scaled time, so in slow motion 0.016 × 0.25 = 0.004
				// scaled seconds still lasts about 0.016 real seconds.
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		}
		else
		{
			// The tutorial is closed before zooming in.
			if (isTutorialOn == true)
				ToggleTutorialObjects();

			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
			for (float i = 18.2f; i > 10; i -= 1)
			{
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}
	}

	public virtual void CheckSlowMo()
	{
		if (slowMoGUI.guiTexture.HitTest(fingerPos))
		{
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}

	public virtual void SlowMo()
	{
		// Toggles slow motion: Time.timeScale, slowMoFactor and the touch pad's factor all switch
		// between 1 and 0.25, and audio pitch, camera speed and animationFrameTime change with
		// them.
		if (isSlowMo == true)
		{
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.guiTexture.texture = fastMo2DTexture;
			audio.pitch = 1;
			Time.timeScale = 1;
			slowMoFactor = 1;
			cameraControlScript.speed = 1;
			animationFrameTime = 0.016f;
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			slowMoGUI.guiTexture.texture = slowMo2DTexture;
			Time.timeScale = 0.25f;
			slowMoFactor = 0.25f;
			audio.pitch = 0.75f;
			cameraControlScript.speed = 2;
			animationFrameTime = 0.01f;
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

	public virtual void LimitAmmo()
	{
		// Switching to unlimited ammo also refills to 660 and refreshes the clip display;
		// switching back keeps the current count.
		if (unlimitedAmmo == true)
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
			ammo = 660;
			UpdateClip();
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

	public virtual void SetThumbstick()
	{
		// The choice is saved to PlayerPrefs as 1 or -1, the same key and values that Start reads.
		if (regularThumbstick == true)
		{
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1);
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1);
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
		}
	}

	public virtual void CheckAccessories()
	{
		if (GUIControlAccessoriesTab.guiTexture.HitTest(fingerPos))
		{
			ChooseAccessories();
			cameraControlScript.SetNavigate(false);
		}
	}

	public virtual void ChooseAccessories()
	{
		// Sets the flag first so that Update's next touch uses the accessories handler set; the
		// settings controls are hidden and the accessories panel shown.
		isAccessoriesMenu = true;

		audio.PlayOneShot(menuSound2);
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;

		accessoriesMenuGUI.guiTexture.enabled = true;
		knifeAttachedGUI.guiTexture.enabled = true;
	}

	public virtual void CheckCover()
	{
		if (coverAttachedGUI.guiTexture.HitTest(fingerPos))
			ToggleCover();
	}

	/// <summary>
	/// Only the cover meshes for the side currently in view change here; ToggleOtherSide later uses
	/// coverAttached to decide whether the other side's cover is shown.
	/// </summary>
	public virtual void ToggleCover()
	{
		if (coverAttached == true)
		{
			coverAttached = false;

			audio.PlayOneShot(menuSound1);
			coverAttachedGUI.guiTexture.texture = coverDetachedTexture;

			if (viewNormal == true)
			{
				barrelCover.renderer.enabled = false;
				barrelCoverBack.renderer.enabled = false;
			}
			else
			{
				barrelCoverOtherSide.renderer.enabled = false;
				barrelCoverBackOtherSide.renderer.enabled = false;
			}
		}
		else
		{
			coverAttached = true;

			audio.PlayOneShot(menuSound1);
			coverAttachedGUI.guiTexture.texture = coverAttachedTexture;

			if (viewNormal == true)
			{
				barrelCover.renderer.enabled = true;
				barrelCoverBack.renderer.enabled = true;
			}
			else
			{
				barrelCoverOtherSide.renderer.enabled = true;
				barrelCoverBackOtherSide.renderer.enabled = true;
			}
		}
	}

	public virtual void CheckKnife()
	{
	}

	public virtual void ToggleKnife()
	{
	}

	public virtual IEnumerator ReturnCamera()
	{
		// Runs 31 steps, each easing the camera toward originalCameraPosition and then waiting one
		// slow-motion-adjusted frame time.
		for (int i = 1; i < 32; i++)
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
	}

	public virtual void CheckSettings()
	{
		// From the main screen, the settings button opens the menu only when it is closed and no
		// toggle is running; from the accessories panel, the settings tab marks a return to
		// settings.
		if (isAccessoriesMenu == false)
		{
			if (GUISettingsButton.guiTexture.HitTest(fingerPos) && isSettingsMenu == false && isBusy == false)
				StartCoroutine(ToggleSettings());
		}
		else
			if (GUIControlSettingsTab.guiTexture.HitTest(fingerPos))
		{
			backToSettings = true;
			StartCoroutine(ToggleSettings());
		}
	}

	public virtual IEnumerator ToggleSettings()
	{
		// StartCoroutine runs this body at once up to the yield, so state changes are visible to
		// the Check methods called after it on the same touch, while isBusy stays raised until the
		// next frame.
		isBusy = true;
		// Four cases: open settings; close the menu from accessories; go from accessories back to
		// settings when backToSettings is set; otherwise close from the settings panel.
		if (isSettingsMenu == false)
		{
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			isAccessoriesMenu = false;
			knifeAttachedGUI.guiTexture.enabled = false;
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;

			settingsMenuGUI.guiTexture.enabled = true;
			accessoriesMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;
			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;

			// The tutorial overlay is turned off whenever the settings panel is shown.
			if (isTutorialOn == true)
				ToggleTutorialObjects();
		}
		else
			if (isAccessoriesMenu == true && backToSettings == false)
		{
			audio.PlayOneShot(menuSound1);
			isSettingsMenu = false;
			isAccessoriesMenu = false;
			accessoriesMenuGUI.guiTexture.enabled = false;
			knifeAttachedGUI.guiTexture.enabled = false;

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
			if (isAccessoriesMenu == true && backToSettings == true)
		{
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			isAccessoriesMenu = false;
			knifeAttachedGUI.guiTexture.enabled = false;
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;

			settingsMenuGUI.guiTexture.enabled = true;
			accessoriesMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;
			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;

			backToSettings = false;

			if (isTutorialOn == true)
				ToggleTutorialObjects();
		}
		else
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
		};

		yield return null;
		isBusy = false;
	}

	public virtual void CheckCloseSettings()
	{
		// Closes on a tap outside the settings panel that is also not on the select-gun control,
		// or on a tap of the close control; the select-gun exception lets CheckBackToGunSelection
		// handle that tap.
		if ((!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu == true && !GUIControlSelectGun.guiTexture.HitTest(fingerPos ) ) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
			StartCoroutine(ToggleSettings());
	}

	public virtual void CheckOtherSide()
	{
		if (otherSideGUI.guiTexture.HitTest(fingerPos) && movingToOtherSide == false)
			StartCoroutine(ToggleOtherSide());
	}

	public virtual IEnumerator ToggleOtherSide()
	{
		// Blocks CheckOtherSide until the transition finishes.
		movingToOtherSide = true;

		// Both directions first set the camera target to z offset 1.72 with a 0.4 lift, so that
		// the camera rises as it moves; after a delay they swap meshes, rotate the camera, move
		// the muzzle flash and set the final target.
		if (viewNormal == true)
		{
			viewNormal = false;
			// Going to the other side: the camera yaw becomes 180, the muzzle moves to
			// muzzlePositionOtherSide, and the final target z offset is 3.4 with no lift.
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.4f;

			yield return new WaitForSeconds(0.25f * slowMoFactor);

			gunBody.renderer.enabled = false;
			gunBodyOtherSide.renderer.enabled = true;
			gunBodyBack.renderer.enabled = false;
			gunBodyBackOtherSide.renderer.enabled = true;

			barrelCover.renderer.enabled = false;
			barrelCoverBack.renderer.enabled = false;

			// The other side's cover is shown only if the cover is attached, matching what
			// ToggleCover last set.
			if (coverAttached == true)
			{
				barrelCoverOtherSide.renderer.enabled = true;
				barrelCoverBackOtherSide.renderer.enabled = true;
			}

			int i = 180;
			mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, i, mainCamera.transform.localEulerAngles.z);
			float j = muzzlePositionOtherSide;
			muzzleFlash.transform.localPosition = new Vector3(muzzleFlash.transform.localPosition.x, muzzleFlash.transform.localPosition.y, j);

			// The tutorial is repositioned for the new side.
			if (isTutorialOn == true)
				TutorialStep(tutorialStep);

			viewDifferentOffset = 3.4f;
			viewHeightJumpOffset = 0;

			// This wait is not multiplied by slowMoFactor, so in slow motion it lasts 0.2 / 0.25 =
			// 0.8 real seconds.
			yield return new WaitForSeconds(0.2f);

			movingToOtherSide = false;
		}
		else
		{
			// Returning to the normal side restores yaw 0, the cached normal muzzle z, and a zero
			// offset target.
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.4f;

			yield return new WaitForSeconds(0.25f * slowMoFactor);

			gunBody.renderer.enabled = true;
			gunBodyOtherSide.renderer.enabled = false;
			gunBodyBack.renderer.enabled = true;
			gunBodyBackOtherSide.renderer.enabled = false;

			if (coverAttached == true)
			{
				barrelCover.renderer.enabled = true;
				barrelCoverBack.renderer.enabled = true;
			}

			barrelCoverOtherSide.renderer.enabled = false;
			barrelCoverBackOtherSide.renderer.enabled = false;

			int i = 0;
			mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, i, mainCamera.transform.localEulerAngles.z);
			float j = muzzlePositionViewNormal;
			muzzleFlash.transform.localPosition = new Vector3(muzzleFlash.transform.localPosition.x, muzzleFlash.transform.localPosition.y, j);

			if (isTutorialOn == true)
				TutorialStep(tutorialStep);

			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;

			yield return new WaitForSeconds(0.2f);

			movingToOtherSide = false;
		}
	}

	public virtual void CheckTutorial()
	{
		if (GUITutorialButton.guiTexture.HitTest(fingerPos))
			ToggleTutorialObjects();
	}

	public virtual void ToggleTutorialObjects()
	{
		// Turning the tutorial on first leaves slow motion and zooms out; turning it off fades the
		// trigger marker out if it is visible.
		if (isTutorialOn == false)
		{
			if (isSlowMo == true)
				SlowMo();

			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.guiTexture.enabled = true;

			if (zoomedIn == true)
				StartCoroutine(Zoom());

			TutorialStep(tutorialStep);
		}
		else
		{
			isTutorialOn = false;
			tutorialText.guiTexture.enabled = false;

			if (TutorialTrigger.guiTexture.enabled == true)
				StartCoroutine(FadeOut(TutorialTrigger));

			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
		}
	}

	public virtual void CheckFireButton()
	{
		if (GUIFireButton.guiTexture.HitTest(fingerPos))
		{
			triggerHeldDown = true;

			// Reaching here also requires no toggle in progress and the gun not already firing.
			if (isBusy == false && isFiring == false)
				FireFromButton();

			GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
		}
	}

	public virtual void FireFromButton()
	{
		if (isBusy == false && isFiring == false)
		{
			// With ammo, a shot is prepared only if flameOn is false; with no ammo it is prepared
			// anyway, and FireGun then plays the shot sound and winds down.
			if (ammo > 0)
			{
				if (flameOn == false)
					StartCoroutine(PrepFireGun());
			}
			else
				StartCoroutine(PrepFireGun());
		}
	}

	public virtual IEnumerator AutoFireHold()
	{
		// While set, PrepFireGun will not start FireGun, so a quick re-press within one second of
		// releasing during a burst does not refire.
		autoFireHold = true;
		yield return new WaitForSeconds(1);
		autoFireHold = false;
	}

	public virtual IEnumerator ConstantFireTimer()
	{
		// Schedules the next CheckAutoFire after 1.007 scaled seconds, or 0.25575 in slow motion
		// (about 1.023 real seconds at a 0.25 time scale).
		if (isSlowMo == false)
			yield return new WaitForSeconds(1.007f);
		else
			yield return new WaitForSeconds(0.25575f);

		CheckAutoFire();
	}

	public virtual void CheckAutoFire()
	{
		// Each call continues the firing loop only while the trigger is held and ammo remains: it
		// plays a shot sound and schedules ConstantFireTimer again; otherwise it winds down.
		if (triggerHeldDown)
		{
			if (ammo > 0)
			{
				Flash();

				//1-2-1 frequency
				ammoUpdateReference = (ammoUpdateReference % 2) + 1;

				if (ammoUpdateReference == 1)
				{ }

				StartCoroutine(ConstantFireTimer());
			}
			else
				StartCoroutine(WindDown(1));
		}
		else
			StartCoroutine(WindDown(1));
	}

	public virtual IEnumerator AmmoRunOut()
	{
		// ammoRunningOut is raised for 0.5 seconds, then the gun winds down and ammo is set to 0.
		ammoRunningOut = true;
		ammoNeedsAnimation = false;

		yield return new WaitForSeconds(0.5f);

		ammoRunningOut = false;
		StartCoroutine(WindDown(0));
		ammo = 0;
	}

	public virtual IEnumerator WindDown(int ammoLeft)
	{
		// The windingDown check makes overlapping calls do nothing; while it is set, Update keeps
		// cycling barrel frames and PrepFireGun refuses to fire.
		if (windingDown == false)
		{
			isFiring = false;
			windingDown = true;
			audio.PlayOneShot(loopEnd);
			muzzleFlash.active = false;

			// After about 1.016 real seconds the spinning frames are hidden and the still barrel
			// is shown again.
			yield return new WaitForSeconds(1.016f * slowMoFactor);

			HideBarrelFrames();
			barrelStill.renderer.enabled = true;

			windingDown = false;
		}
	}

	public virtual void HideBarrelFrames()
	{
		foreach (GameObject rendererObject in barrelFrames)
		{ rendererObject.renderer.enabled = false; };
	}

	public virtual void CheckReloadButton()
	{
		if (GUIControlReload.guiTexture.HitTest(fingerPos))
		{
			// When needsBump is set, a reload tap only clears it, and the next tap reloads.
			if (needsBump == false)
			{
				cameraControlScript.SetNavigate(false);
				if (isBusy == false)
					Reload();
			}
			else
				needsBump = false;
		}
	}

	public virtual void Reload()
	{
	}

	public virtual void CheckColliders()
	{
		// Casts a ray up to 5 units from the touch point; a hit on the collider named
		// "TriggerControl" presses the trigger with the same ammo and flameOn rules as
		// FireFromButton.
		if (isFiring == false)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();

			if (Physics.Raycast(ray, out hit, 5))
			{
				Transform objectHit = hit.transform;

				if (hit.collider.name == "TriggerControl")
				{
					triggerHeldDown = true;

					cameraControlScript.SetNavigate(false);

					if (isBusy == false && isFiring == false)
					{
						if (ammo > 0)
						{
							if (flameOn == false)
								StartCoroutine(PrepFireGun());
						}
						else
							StartCoroutine(PrepFireGun());
					}
				}
			}
		}
	}

	public virtual IEnumerator PrepFireGun()
	{
		// The short delay lets a tap that is released within 0.1 scaled-adjusted seconds cancel
		// the shot, because triggerHeldDown is cleared on release.
		yield return new WaitForSeconds(0.1f * slowMoFactor);

		if (triggerHeldDown && isFiring == false && autoFireHold == false && windingDown == false)
			StartCoroutine(FireGun());
	}

	public virtual IEnumerator FireGun()
	{
		// Starts the spin-up: the shot sound plays, the barrel switches from the still mesh to
		// frame 1, and isFiring makes Update cycle the frames.
		audio.PlayOneShot(gunShot);
		barrelFrames[1].renderer.enabled = true;
		barrelStill.renderer.enabled = false;
		isFiring = true;

		// After the spin-up delay the muzzle flash and firing loop start only if ammo remains and
		// the trigger is still held; otherwise the gun winds down.
		yield return new WaitForSeconds(0.633f * slowMoFactor);

		if (ammo > 0)
		{
			if (triggerHeldDown == true)
			{
				muzzleFlash.active = true;
				Flash();

				StartCoroutine(ConstantFireTimer());
			}
			else
				StartCoroutine(WindDown(1));
		}
		else
			StartCoroutine(WindDown(0));

		cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
	}

	public virtual void PlayLoopSound()
	{
		audio.PlayOneShot(loopSound);
	}

	public virtual void EjectShell()
	{
	}

	public virtual void ShellSpinSlow(GameObject shell)
	{
	}

	public virtual void ShellSpinFast(GameObject shell)
	{
	}

	public virtual void UpdateClip()
	{
	}

	public virtual void Flash()
	{
		// Stop then Play restarts the clip on this source, then the index moves to the next one;
		// soundMaker needs at least one entry.
		soundMaker[soundEmitter].Stop();
		soundMaker[soundEmitter].Play();
		soundEmitter++;

		if (soundEmitter == soundMaker.Length)
			soundEmitter = 0;
	}

	public virtual void EjectBullet()
	{
	}

	public virtual IEnumerator TriggerHold()
	{
		// Marks the gun as firing for one second, which also keeps Update cycling the barrel
		// frames for that second.
		isFiring = true;
		yield return new WaitForSeconds(1);
		isFiring = false;
	}

	public virtual void CheckSlide()
	{
	}

	public virtual void ToggleFilteredTexture()
	{
	}

	public virtual void SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = new RaycastHit();

		if (Physics.Raycast(ray, out hit, 5))
		{ }
	}

	public virtual void TutorialStep(int newStep)
	{
		tutorialStep = newStep;

		// Only step 1 is handled: it shows the first tutorial texture and places the trigger
		// marker in screen-relative coordinates, at left or right depending on which side is in
		// view.
		switch (tutorialStep)
		{
			case 1:
				tutorialText.guiTexture.texture = tutorialStep1;

				if (viewNormal == true)
					TutorialTrigger.transform.position = new Vector3(0.0715f, 0.308f, 0);
				else
					TutorialTrigger.transform.position = new Vector3(0.6933f, 0.308f, 0);

				TutorialTrigger.guiTexture.enabled = true;

				break;
		}
	}

	public virtual IEnumerator FadeIn(GUITexture fadeIn)
	{
		// Alpha rises from 0 in steps of 0.025 once per frame, about 20 frames, and is then set to
		// exactly 0.5.
		fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, 0);
		fadeIn.guiTexture.enabled = true;

		for (float i = 0; i < 0.5f; i += 0.025f)
		{
			// set color with i as alpha
			fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, i);

			yield return null;
		}
		fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, 0.5f);
	}

	public virtual IEnumerator FadeOut(GUITexture fadeOut)
	{
		// Alpha falls from 0.5 in steps of 0.025 per frame; the texture is then disabled and alpha
		// restored to 0.5, so the next enable shows it at that alpha without a fade-in.
		for (float i = 0.5f; i > 0; i -= 0.025f)
		{
			// set color with i as alpha
			fadeOut.color = new Color(fadeOut.color.r, fadeOut.color.g, fadeOut.color.b, i);

			yield return null;
		}
		fadeOut.guiTexture.enabled = false;
		fadeOut.color = new Color(fadeOut.color.r, fadeOut.color.g, fadeOut.color.b, 0.5f);
	}
}
