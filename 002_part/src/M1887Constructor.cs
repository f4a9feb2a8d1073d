/*
 * Drives an interactive lever-action shotgun model: touches, a shake gesture and menu keys become
 * lever, trigger, reload, zoom, side-switch and settings actions, each with its animations,
 * sounds, particles and GUI textures. Update is the hub. A press records fingerPos and runs the
 * Check* hit tests, choosing the main set or the settings set by isSettingsMenu; a held touch
 * feeds SlideTouch; a release resets drag state and hands navigation back to the camera control
 * script. Most actions are coroutines that raise flags such as isBusy, isFiring, zooming or
 * movingToOtherSide while they run, and the other entry points test those flags so actions don't
 * overlap. Ammo state (ammo, projectedAmmo, chambered, justFired) is shared by the firing, lever,
 * reload and eject code, and most changes to it are followed by UpdateClip and TutorialStep so the
 * magazine indicator and the tutorial hints keep up.
 */
using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// A single component holds the whole simulator state in public fields. Coroutines and input
/// handlers read and write these fields directly, so a flag set in one method gates several others.
/// </summary>
[System.Serializable]
public class M1887Constructor : MonoBehaviour
{
	public GameObject gunBody, slide, trigger;
	public ParticleEmitter barrelParticles, chamberParticles, chamberParticlesOS;
	public GameObject chamber;
	public GameObject boltHandle, stock, stockOtherSide;
	public GameObject stockPole, stockPoleOtherSide, shellGuard;
	public GameObject newMuzzleFlash;
	public ParticleEmitter chamberSmoke, chamberPuff, muzzleSmoke;
	public ParticleAnimator muzzleSmokeAnimator, chamberPuffAnimator;
	public GameObject shellParent1, shellParent2, shellParent3, shellParent4;
	public GameObject spentParent1, spentParent2, spentParent3, spentParent4;
	public GameObject slideOtherSide, gunBack, shellHolder;
	public GameObject blueShellStored1, blueShellStored2, blueShellStored3, blueShellStored4;
	public GameObject blueShellLoad1, blueShellLoad2, blueShellLoad3, blueShellLoad4, blueShellLoadControl;
	public GUITexture tutorialText;
	public Texture2D tutorialStep1, tutorialStep2, tutorialStep3, tutorialStep4, tutorialStep5;
	public GUITexture TutorialArrow, TutorialTrigger;
	public float waitTime;
	public int tutorialStep = 1;
	public bool isTutorialOn, arrowAnimating, arrow2Animating;
	public float arrowDestination;
	public bool firstBulletFired;
	public bool shellGuardUp, shellGuardMovingDown, shellGuardMovingUp, shellGuardWaiting;
	public Camera mainCamera;
	/// <summary>
	/// Screen position of the latest press, set in Update on mouse-down; every GUI HitTest in the
	/// Check* methods tests against it.
	/// </summary>
	private Vector3 fingerPos;
	/// <summary>
	/// firstTouch stays false until the first mouse release. Until then Update skips all key and
	/// touch handling, and that first release only sets the flag.
	/// </summary>
	public bool leverClosed = true, firstTouch;
	public GameObject otherSideGUI, topMenuGUI;
	public GameObject GUISettingsButton;
	public Texture2D settingsButtonActiveGUI, settingsButtonInactiveGUI;
	public GameObject GUIFireButton;
	public Texture2D fireButtonActiveGUI, fireButtonInactiveGUI;
	public GameObject GUIZoomButton;
	public Texture2D zoomButtonActiveGUI, zoomButtonInactiveGUI;
	public GameObject GUITutorialButton;
	public Texture2D tutorialButtonActiveGUI, tutorialButtonInactiveGUI;
	public GameObject GUIControlCloseMenu, GUIControlReload, GUIControlSelectGun;
	public GameObject accessoriesMenuGUI, settingsMenuGUI;
	public GameObject slowMoGUI;
	public Texture2D slowMo2DTexture, fastMo2DTexture;
	public GameObject unlimitedAmmoGUI;
	public Texture2D unlimitedAmmoTexture, limitedAmmoTexture;
	public GameObject thumbstickControlGUI;
	public Texture2D regularControlTexture, invertedControlTexture;
	public GameObject statusGUI;
	public Texture2D statusEmptyTexture, statusHalfTexture, statusFullTexture;
	public Transform cameraTransform;
	public GameObject clipIndicator;
	public Texture2D ammoBump, ammo5, ammo4, ammo3, ammo2, ammo1, ammo0;
	private int downX, downY, upX, upY, mouseX, mouseY;
	private float touch1, touch2, touch3;
	public AudioClip gunShot;
	public AudioClip pullBack;
	public AudioClip letGo;
	public AudioClip emptyClick;
	public AudioClip shellEmpty;
	public AudioClip shellFull;
	public AudioClip reload1, reload2, reload3;
	public AudioClip menuSound1, menuSound2, switchSound;
	public AudioClip loadSound, sideLoadSound;
	public AudioClip stockExtendSound;
	public AudioClip leverOpenSound, leverCloseSound;
	
	public bool justFired;
	public bool reloading;
	public bool leverAnimating;
	public bool leverTouched;
	public bool leverAnimatingClose;
	public float leverCalc;
	public bool leverOpen;
	/// <summary>
	/// leverTouchPosition is the world x where the current lever drag began; SlideTouch measures
	/// leverCalc from it.
	/// </summary>
	public float leverReturnPosition, leverTouchPosition;
	
	public bool isSettingsMenu;
	public bool isSwiping, isFiring, isBusy;
	public bool userSliding, triggerSliding;
	public bool cockPosition1, cockPosition2;
	public bool busyCockingPart1, busyCockingPart2;
	public bool chambered;
	public bool unlimitedAmmo, regularThumbstick;
	public bool triggerPulledBack;
	public bool lightsOn, justShook, spentRound;
	public bool movingToOtherSide, zooming, zoomedIn, isSlowMo;
	public bool slideOffsetCalc, triggerOffsetCalc, hammerSoundHasTriggered;
	public bool needsBump;
	public bool topLock, loadingDelay;
	public bool blueShellSliding, blueShellLoading;
	public bool viewNormal = true;
	public float viewDifferentOffset, viewHeightJumpOffset;
	public bool stockTouched;
	public float stockTouchOriginal;
	public bool stockExtended = true, stockMoving;
	/// <summary>
	/// The field defaults are overwritten in Start, which sets ammo to 5. projectedAmmo counts
	/// shells whose reload is still in progress, so queued reloads can't push the count past 5.
	/// </summary>
	public int ammo = 8, ammoReference = 1, reloadReference = 1, projectedAmmo = 8, zoomDirection ;
	public float cockVector, originalHitPoint;
	/// <summary>
	/// ammoReference cycles 1..4 and picks which of the four pooled bullet/spent objects the next
	/// ejection uses.
	/// </summary>
	public int ejectShellReference = 1, ejectBulletReference = 1;
	public int blueShellsToLoad;
	public float slideOffset, slideCalc, slideReturnPosition;
	public float blueShellOffset, blueShellCalc;
	public bool blueShellCalculated;
	public float triggerOffset, triggerCalc, triggerReturnPosition;
	
	/// <summary>
	/// Scale factor for waits and lerps: 1 normally and 0.25 in slow motion, matching
	/// Time.timeScale.
	/// </summary>
	public float slowMoFactor;
	
	public float inputAcceleration;
	public float myAccelerometer1, myAccelerometer2, myAccelerometer3;
	public float lastTime;
	
	public float topLockOffset;
	
	public float ammoTextureOffset;
	
	/// <summary>
	/// Delay between sprite-sheet frames in the spin coroutines. SlowMo sets it to 0.008 at normal
	/// speed and 0.016 in slow motion.
	/// </summary>
	public float animationFrameTime;
	
	public float blueShellReturnPosition1, blueShellReturnPosition2, blueShellReturnPosition3, blueShellReturnPosition4;
	public UnityScript.Lang.Array blueShellStatusArray = new UnityScript.Lang.Array(new object[] { 1, 1, 1, 1 });
	public int currentBlueShell;
	
	public Vector3 originalCameraPosition;
	public M1887CameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	
	public float speed = 5.0f;
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;
	
	public GameObject bullet1, bullet2, bullet3, bullet4;
	public GameObject spent1, spent2, spent3, spent4;
	public GameObject shellLoad1, shellLoad2, shellLoad3, shellLoad4, shellLoad5;
	
	/// <summary>
	/// Awake resolves the GUI objects by hierarchy path and loads the menu textures from Resources.
	/// Start and the toggle methods use them, and Unity runs Awake before Start.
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
		
		settingsButtonActiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-SettingsActive");
		settingsButtonInactiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-SettingsInactive");
		fireButtonActiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-FireActive");
		fireButtonInactiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-FireInactive");
		zoomButtonActiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-ZoomActive");
		zoomButtonInactiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-ZoomInactive");
		tutorialButtonActiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-TutorialActive");
		tutorialButtonInactiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-TutorialInactive");
		
		slowMo2DTexture = (Texture2D) Resources.Load("SimulatorGUI/Menu-MotionSlow");
		fastMo2DTexture = (Texture2D) Resources.Load("SimulatorGUI/Menu-MotionNormal");
		unlimitedAmmoTexture = (Texture2D) Resources.Load("SimulatorGUI/Menu-AmmoUnlimited");
		limitedAmmoTexture = (Texture2D) Resources.Load("SimulatorGUI/Menu-AmmoLimited");
		regularControlTexture = (Texture2D) Resources.Load("SimulatorGUI/Menu-ThumbstickRegular");
		invertedControlTexture = (Texture2D) Resources.Load("SimulatorGUI/Menu-ThumbstickInverted");
		
	}
	
	/// <summary>
	/// On pause the analytics session is ended with a continue window of 120000 ms (two minutes).
	/// On resume a new session is started.
	/// </summary>
	public virtual void OnApplicationPause(bool paused)
	{
		if (paused == true) {
			FlurryAndroid.setContinueSessionMillis(120000);
			FlurryAndroid.onEndSession();
		} else {
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
		}
	}
	
	/// <summary>
	/// Start fixes the landscape orientation and puts the gun in cocked position 2, which the fire
	/// checks require. It sets the magazine to 5 shells and restores the saved thumbstick
	/// direction. It also resets time scale and slow-motion factor to normal speed.
	/// </summary>
	public virtual void Start()
	{
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		cockPosition2 = true;
		cockPosition1 = false;
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		
		ammo = 5;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		
		// The slide rest position is read only after a short delay, in cacheReturnPosition.
		StartCoroutine(cacheReturnPosition());
		
		cameraTransform = mainCamera.transform;
		
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		
		// Any stored value other than -1, including the 0 returned when the key is missing,
		// selects regular thumbstick control.
		float f = PlayerPrefs.GetFloat("thumbstickDirection");
		if(f == -1.0f)
		{
			cameraControlScript.thumbstickDirection = -1.0f;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
			regularThumbstick = false;
		}
		else
		{
			cameraControlScript.thumbstickDirection = 1.0f;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
			regularThumbstick = true;
		}
		
		Time.timeScale = 1;
		slowMoFactor = 1;
		
		// Parenting the effects to gunBody makes them follow the body's animations, such as the
		// recoil in "Fire".
		newMuzzleFlash.transform.parent = gunBody.transform;
		muzzleSmoke.transform.parent = gunBody.transform;
		chamberSmoke.transform.parent = gunBody.transform;
		chamberPuff.transform.parent = gunBody.transform;
	}
	
	/// <summary>
	/// Waits 0.2 s before sampling the slide's x, then stores it as leverReturnPosition. The
	/// trigger rest position is a fixed constant.
	/// </summary>
	public virtual IEnumerator cacheReturnPosition()
	{
		
		yield return new WaitForSeconds(0.2f);
		leverReturnPosition = slide.transform.position.x;    
		triggerReturnPosition = -0.1351616f;
		
	}
	
	/// <summary>
	/// Runs at the physics step and detects a shake gesture from the accelerometer.
	/// </summary>
	public virtual void FixedUpdate()
	{
		// Exponential low-pass filter per axis with weight 0.1. Example: the filter is at 0 and x
		// jumps to 1; the filter becomes 0.1, leaving a delta of 0.9 that fades as the filter
		// catches up.
		myAccelerometer1 = ((Input.acceleration.x * 0.1f) + (myAccelerometer1 * (1.0f - 0.1f)));
		myAccelerometer2 = ((Input.acceleration.y * 0.1f) + (myAccelerometer2 * (1.0f - 0.1f)));
		myAccelerometer3 = ((Input.acceleration.z * 0.1f) + (myAccelerometer3 * (1.0f - 0.1f)));
		
        // Each delta subtracts its own axis's filter. forceY is the length of this
        // difference vector.
        float deltaX = Input.acceleration.x - myAccelerometer1;
        float deltaY = Input.acceleration.y - myAccelerometer2;
        float deltaZ = Input.acceleration.z - myAccelerometer3;
		
        float forceY = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
        // A shake counts when the high-pass magnitude reaches 2.2 g, at most once every 0.5 s.
        // lastTime is updated whenever the threshold passes, even if no action follows.
        if ((forceY >= 2.2f) && (Time.time > (lastTime + 0.5f)))
        {
			// Not firing, not busy and no recent shake: a chambered gun fires, otherwise the lever
			// cycles. While a shot's isFiring window is open, a shake cycles the lever instead.
			if(!isFiring)
        	{
				if(isBusy == false)
				{
					if(justShook == false)
					{
						if(chambered == true)
						{
							// justShook is held true for 0.1 s by ShakeHold so that one shake
							// can't fire twice.
							justShook = true;
							StartCoroutine(ShakeHold());
							FireFromButton();
						}
						else
						{
							StartCoroutine(ShakeLever());
						}
					}
				}
        	}
			else
        	{
				StartCoroutine(ShakeLever());
        	}
			
			lastTime = Time.time;
        }
		
		
	}
	
	/// <summary>
	/// Lever cycle triggered by shaking. It opens, ejects a case 0.1 s later if a round was
	/// chambered or just fired, and closes after 0.4 s more, leaving the gun chambered. The ammo
	/// count isn't changed here.
	/// </summary>
	public virtual IEnumerator ShakeLever()
	{
		audio.PlayOneShot(leverOpenSound);
		
		gunBody.animation.Play("GunLeverForward");
		
		yield return new WaitForSeconds(0.1f);				    			
		
		if(chambered || justFired)
		{
			StartCoroutine(EjectSpent());
		}
		
		yield return new WaitForSeconds(0.4f);
		
		audio.PlayOneShot(leverCloseSound);
		gunBody.animation.Play("GunLeverBack");
		chambered = true;
		
	}
	
	/// <summary>
	/// Clears justShook after 0.1 s. This keeps FixedUpdate's fire path closed for that window.
	/// </summary>
	public virtual IEnumerator ShakeHold()
	{
		yield return new WaitForSeconds(0.1f);
		
		justShook = false;
	}
	
	
	public virtual void Update()
	{
		
		
		// Perform View Animation //
		if (zoomedIn == false) 
		{
			// The camera eases toward the base position plus the current side-switch offsets. The
			// rate 25 * deltaTime / slowMoFactor keeps the speed the same in real time. Example:
			// at 60 fps, t is about 0.42 per frame; in slow motion deltaTime is a quarter as long,
			// and dividing by 0.25 restores 0.42.
			if (mainCamera.transform.position != originalCameraPosition + new Vector3(0, 0, viewDifferentOffset)) {
				cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition + new Vector3 (0,viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25/slowMoFactor);
			}
		}
		else
		{
			// While zoomed, only z is eased toward the offset, so the zoom keeps the camera's x
			// and y as they are.
			if(mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset) {
				float smoothZoom = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25/slowMoFactor);
            	Vector3 leanZoom = cameraTransform.position;
            	leanZoom.z = smoothZoom;
            	cameraTransform.position = leanZoom;
			}
		}
		
		// Play trigger click //
		
		if(userSliding)
		{
			// Past -0.109 the slide snaps to -0.111 and the pull-back fires once per drag.
			// hammerSoundHasTriggered guards this and is cleared on release.
			if(slideCalc < -0.109f)
			{
				if(hammerSoundHasTriggered == false)
				{
					hammerSoundHasTriggered = true;
					
					Vector3 slide2 = slide.transform.position;
					slide2.x = -0.111f;
					slide.transform.position = slide2;
					
					audio.PlayOneShot(pullBack);
					
					if(ammo > 0)
					{
						TutorialStep(2);
					}
					else
					{
						TutorialStep(4);
					}
					
					// A chambered, unfired round is thrown out when the slide reaches the back.
					if(chambered && !isFiring)
					{
						// Eject Spent //
						StartCoroutine(EjectBullet());
					}
				}
			}
		}
		
		// Check for escape menu input
		if(Input.GetKeyUp(KeyCode.Escape) && firstTouch == true)
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		
		if(Input.GetKeyUp(KeyCode.Menu) && firstTouch == true)
		{
			audio.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
		}
		
		// Check for finger down actions //
		if(Input.GetMouseButtonDown(0) && firstTouch == true)
		{
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			
			if(!isSettingsMenu)
			{
				CheckTutorial();
				CheckOtherSide();
				CheckZoom();
				
				CheckSettings();
				CheckFireButton();			
				CheckReloadButton();
				CheckColliders();
			}
			else
			{
				// CheckCloseSettings runs before CheckSettings. Its ToggleSettings call sets
				// isBusy and clears isSettingsMenu before its first yield, so CheckSettings in the
				// same press sees isBusy and doesn't reopen the menu.
				CheckSlowMo();
				CheckLimitedAmmo();
				CheckThumbstick();
				CheckCloseSettings();
				CheckSettings();
				CheckBackToGunSelection();
			}
		}
		
		// Check for finger up actions //
		if(Input.GetMouseButtonUp(0))
		{
		if(firstTouch == true)
		{
			upX = (int)Input.mousePosition.x;
			upY = (int)Input.mousePosition.y;
			
			GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
			
			// Releasing always hands camera navigation back; the GUI handlers turn it off on press
			// so that a tap on a button doesn't also move the camera.
			cameraControlScript.SetNavigate(true);
			
			originalHitPoint = 0;
			leverTouched = false;
			
			if(!isSettingsMenu)
			{
				// Reset slide if it was being moved by user //
				if(userSliding == true)
				{
					// Converts slide travel into a release volume from 0 to 1. Example: slideCalc
					// -0.09 gives 0.06 after the offset, clamped to 0..0.08, and 0.75 after
					// dividing by 0.08. The sound plays only when slideCalc is below -0.04.
					float slideTest = (-slideCalc-0.03f);
					slideTest = Mathf.Clamp(slideTest, 0, 0.08f);
					slideTest /= 0.080f;
					userSliding = false;
					if(slideTest > 0.125f)
					{
						audio.PlayOneShot(letGo, slideTest);
					}
					topLock = false;
					topLockOffset = 0;
					slideOffsetCalc = false;
					
					Vector3 set = slide.transform.position;
					set.x = slideReturnPosition;
					slide.transform.position = set;
					
					// Only a slide that reached the hammer point changes the chamber: with ammo it
					// chambers a round and takes it from the count, and with none it leaves the
					// chamber empty.
					if(hammerSoundHasTriggered)
					{
						if(ammo == 0)
						{
							chambered = false;
							
							TutorialStep(4);
						}
						
						if(ammo > 0)
						{
							chambered = true;
							
							TutorialStep(3);
							
							ammo--;
							projectedAmmo = ammo;
							
							UpdateClip();
						}
					}
					
					hammerSoundHasTriggered = false;
				}
				// Reset trigger if it was being moved by user //
				triggerOffsetCalc = false;
				triggerPulledBack = false;
				
				stockTouched = false;
				
				// ClampForever holds gunBody's animations on their last frame once they finish.
				gunBody.animation.wrapMode = WrapMode.ClampForever;
			}
		}
		else
		{
			firstTouch = true;
		}
		}
			
		// Determine if finger is down on screen //
		if((Input.GetMouseButton(0) && firstTouch == true))
		{
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
			
			if(!isSettingsMenu)
			{
				SlideTouch();
			}
		}
		
	}
	
	/// <summary>
	/// Same exit path as Escape, reached through the select-gun control in the settings panel. It
	/// stores the destination under LoadLevel and then loads the Loading scene.
	/// </summary>
	public virtual void CheckBackToGunSelection () {
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos)) {
			Time.timeScale = 1;
			 
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}
	
	/// <summary>
	/// Like CheckBackToGunSelection, but it writes "GunSelection" as the level name and doesn't
	/// touch Time.timeScale.
	/// </summary>
	public virtual void Exit () {
			PlayerPrefs.SetString("LoadLevel", "GunSelection");
			
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
	}
	
	/// <summary>
	/// The zooming flag blocks a second Zoom while the FOV steps are still running.
	/// </summary>
	public virtual void CheckZoom()
	{
		if(GUIZoomButton.guiTexture.HitTest(fingerPos))
		{
			
			if(!zooming)
			{
				StartCoroutine(Zoom());
				cameraControlScript.SetNavigate(false);
			}
		}
	}

	/// <summary>
	/// Toggles zoom by stepping the field of view one degree per wait. Zooming out goes 9 to 17 in
	/// nine steps and then sets 18.25; zooming in goes 18.2 down to 11.2 in eight steps and then
	/// sets 9.175. Each wait is multiplied by slowMoFactor so the real-time speed is the same in
	/// slow motion. zoomedIn flips before the loop, so Update's camera branch switches at once.
	/// </summary>
	public virtual IEnumerator Zoom()
	{
		
		if(zoomedIn == true)
		{
			zooming = true;
			zoomedIn = false;
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			for(float i = 9; i < 18; i+=1)
			{
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
			
			cameraControlScript.SetZoom(false);
		}
		else
		{
			zooming = true;
			zoomedIn = true;
			// Zoom and tutorial exclude each other: zooming in turns the tutorial off, and turning
			// the tutorial on zooms back out.
			if(isTutorialOn == true)
			{
				ToggleTutorialObjects();
			}
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
			for(float i = 18.2f; i > 10; i-=1)
			{
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds(0.016f * slowMoFactor);	
			}
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
			
			cameraControlScript.SetZoom(true);
		}
	}
	
	public virtual void CheckSlowMo()
	{
		if(slowMoGUI.guiTexture.HitTest(fingerPos))
		{
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}	
	}
	
	/// <summary>
	/// Toggles slow motion across time scale, audio pitch, the muzzle flash script, the touch pad
	/// and the camera speed. The spin frame delay doubles to 0.016 in slow motion, and
	/// WaitForSeconds uses scaled time, so each frame then lasts 0.064 s of real time.
	/// </summary>
	public virtual void SlowMo()
	{
		if(isSlowMo == true)
		{
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.guiTexture.texture = fastMo2DTexture;
			audio.pitch = 1;
			Time.timeScale = 1;
			slowMoFactor = 1;
			cameraControlScript.speed = 1;
			animationFrameTime = 0.008f;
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
			animationFrameTime = 0.016f;
		}
	}
	
	public virtual void CheckLimitedAmmo()
	{
		if(unlimitedAmmoGUI.guiTexture.HitTest(fingerPos))
		{
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Turning unlimited ammo on refills the magazine to 5 and updates the indicator. Turning it
	/// off leaves the count as it is.
	/// </summary>
	public virtual void LimitAmmo()
	{
		if(unlimitedAmmo == true)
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
			ammo = 5;
			UpdateClip();
		}
	}
	
	public virtual void CheckThumbstick()
	{
		if(thumbstickControlGUI.guiTexture.HitTest(fingerPos))
		{
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Flips the thumbstick direction and saves it to PlayerPrefs as -1 or 1, the values Start
	/// reads back.
	/// </summary>
	public virtual void SetThumbstick()
	{
		if(regularThumbstick == true)
		{
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			
			PlayerPrefs.SetFloat("thumbstickDirection", -1.0f);
			
			cameraControlScript.thumbstickDirection = -1.0f;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			
			PlayerPrefs.SetFloat("thumbstickDirection", 1.0f);
			
			cameraControlScript.thumbstickDirection = 1.0f;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
		}
	}
	
	/// <summary>
	/// Opens the menu only when it is closed and no busy action is running.
	/// </summary>
	public virtual void CheckSettings()
	{
		if(GUISettingsButton.guiTexture.HitTest(fingerPos) && isSettingsMenu == false && isBusy == false)
		{
			StartCoroutine(ToggleSettings());
			
		}
	}
	
	/// <summary>
	/// Shows or hides the settings panel and its toggles, and swaps which of the side button and
	/// top menu is visible. isBusy stays true for one frame, which blocks firing, lever and shake
	/// actions during the switch. Opening the menu also turns the tutorial off.
	/// </summary>
	public virtual IEnumerator ToggleSettings()
	{
		isBusy = true;
		if(isSettingsMenu == true)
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
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled = true;
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;
			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;
			
			if(isTutorialOn == true)
			{
				ToggleTutorialObjects();
			}
			
		}
		
		yield return null;
		
		isBusy = false;
	}
	
	public virtual void CheckCloseSettings()
	{
		// && binds tighter than ||: the menu closes on a tap outside the panel that isn't on the
		// select-gun control, or on any tap on the close control.
		if(settingsMenuGUI.guiTexture.HitTest(fingerPos) == false && isSettingsMenu == true && GUIControlSelectGun.guiTexture.HitTest(fingerPos) == false || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine(ToggleSettings());
		}
	}
	
	public virtual void CheckOtherSide()
	{
		if(otherSideGUI.guiTexture.HitTest(fingerPos))
		{
			
			if(!movingToOtherSide)
			{
				StartCoroutine(ToggleOtherSide());
			}
		}
	}
	
	/// <summary>
	/// Moves to the other side in two phases. First the offsets 1.72 and 0.175 make Update ease the
	/// camera back and up. After 0.25 s scaled by slowMoFactor, the body renderers swap, the camera
	/// yaw is set to 180 or 0, and the final offset is applied (3.5 on the far side, 0 on the near
	/// side). movingToOtherSide stays true 0.2 s longer; SlideTouch ignores the lever until then.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide()
	{
		movingToOtherSide = true;
		
		// viewNormal flips first so that the TutorialStep call below places the arrow and trigger
		// hint for the new side.
		if(viewNormal == true)
		{
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBody.renderer.enabled = false;
			gunBack.renderer.enabled = true;
			
			if(isTutorialOn == true)
			{
				TutorialStep(tutorialStep);
			}
			
			int rotateAmount = 180;
			Vector3 rotatePlease = mainCamera.transform.localEulerAngles;
			rotatePlease.y = rotateAmount;
			mainCamera.transform.localEulerAngles = rotatePlease;
			
			viewDifferentOffset = 3.5f;
			viewHeightJumpOffset = 0;
			
			
			
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
		else
		{
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBody.renderer.enabled = true;
			gunBack.renderer.enabled = false;
			if(isTutorialOn == true)
			{
				TutorialStep(tutorialStep);
			}
			
			int rotateAmount2 = 0;
			Vector3 rotatePlease2 = mainCamera.transform.localEulerAngles;
			rotatePlease2.y = rotateAmount2;
			mainCamera.transform.localEulerAngles = rotatePlease2;
			
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
	}
	
	public virtual void CheckTutorial()
	{
		if(GUITutorialButton.guiTexture.HitTest(fingerPos))
		{
			ToggleTutorialObjects();
		}
	}
	
	/// <summary>
	/// Turning the tutorial on forces normal speed and zoom-out, then shows the current step's
	/// hints. Turning it off hides text and arrow at once but fades the trigger hint.
	/// </summary>
	public virtual void ToggleTutorialObjects()
	{
		if(isTutorialOn == false)
		{
			if(isSlowMo == true)
			{
				SlowMo();
			}
		
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.guiTexture.enabled = true;
			if(zoomedIn == true)
			{
				StartCoroutine(Zoom());
			}
			TutorialStep(tutorialStep);
		}
		else
		{
			isTutorialOn = false;
			tutorialText.guiTexture.enabled = false;
			TutorialArrow.guiTexture.enabled = false;
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
			
			if(TutorialTrigger.enabled == true)
			{
				StartCoroutine(FadeOut(TutorialTrigger));
			}
		}
				
	}
	
	/// <summary>
	/// Slides the arrow's x toward arrowDestination while the step stays at 1 or 2 and the tutorial
	/// is on. Each 0.016 s wait it moves 4 * deltaTime / slowMoFactor of the remaining gap.
	/// arrowAnimating and arrow2Animating tell TutorialStep a loop is already running. For any
	/// other step the arrow is only enabled.
	/// </summary>
	public virtual IEnumerator AnimateArrow()
	{
		TutorialArrow.guiTexture.enabled = true;
		
		Transform arrowTransform;
		arrowTransform = TutorialArrow.transform;
		
		if(tutorialStep == 1)
		{
			arrowAnimating = true;
			while(tutorialStep == 1 && isTutorialOn == true)
			{
				float move = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4/slowMoFactor);
				Vector3 postionNow = arrowTransform.position;
				postionNow.x = move;
				arrowTransform.position = postionNow;
				
				yield return new WaitForSeconds(0.016f);
			}
			arrowAnimating = false;
		}
		else if(tutorialStep == 2)
		{
			arrow2Animating = true;
			while(tutorialStep == 2 && isTutorialOn == true)
			{
				float moveArrow = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4/slowMoFactor);
				Vector3 postionNow2 = arrowTransform.position;
				postionNow2.x = moveArrow;
				arrowTransform.position = postionNow2;
				
				yield return new WaitForSeconds(0.016f);
				
			}
			arrow2Animating = false;
		}
	}
	
	/// <summary>
	/// The fire button shows its active texture on any press; the mouse-up handler resets it.
	/// Firing also requires that no action is busy and no shot's isFiring window is open.
	/// </summary>
	public virtual void CheckFireButton()
	{
		if(GUIFireButton.guiTexture.HitTest(fingerPos))
		{
			
			if(!isBusy)
			{
				if(!isFiring)
				{
					FireFromButton();
					cameraControlScript.SetNavigate(false);
				}
			}
			
			GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
		}
	}
	
	/// <summary>
	/// Without braces, the else belongs to the inner if. When busy nothing happens, not even the
	/// empty click. Firing needs a chambered round, cocked position 2 and ammo above 0.
	/// </summary>
	public virtual void FireFromButton()
	{
		if(!isBusy)
		if(chambered && cockPosition2 && ammo > 0)
		{
			FireGun();
			if(unlimitedAmmo && needsBump)
			{
				chambered = false;
			}
			StartCoroutine(triggerHold());
		}
		else
		{
			audio.PlayOneShot(emptyClick);
		}
	}
	
	/// <summary>
	/// When a bump is pending, the reload control performs it. Otherwise it reloads only with the
	/// lever open and clicks empty when the lever is closed.
	/// </summary>
	public virtual void CheckReloadButton()
	{
		if(GUIControlReload.guiTexture.HitTest(fingerPos))
		{
			if(needsBump == false)
			{
				cameraControlScript.SetNavigate(false);
				if(leverOpen == true) { StartCoroutine(Reload()); } else { audio.PlayOneShot(emptyClick); }
			}
			else
			{
				needsBump = false;
				Bump ();
			}		
		}
	}
	
	/// <summary>
	/// Loads one shell through the open lever. projectedAmmo rises at once, so taps made while
	/// shells are still loading count toward the limit of 5. loadingDelay blocks a new tap only for
	/// the first 0.45 s; later taps can overlap and start the next shell animation. One load lasts
	/// 1.8 s before ammo rises.
	/// </summary>
	public virtual IEnumerator Reload()
	{
		if(ammo < 5 && projectedAmmo < 5)
		{
			reloading = true;
			
			if(loadingDelay == false)
			{
				projectedAmmo++;
				
				// reloadReference cycles 1..5 and picks one of five load objects. Example: 5 % 5
				// gives 0, and ++ gives 1.
				switch(reloadReference)
				{
				
					case 1:
					reloadReference %= 5;
					reloadReference++;
					shellLoad1.active = true;
					
					isBusy = true;
					loadingDelay = true;
					shellLoad1.animation.Play("Load");
					yield return new WaitForSeconds(0.45f);
					loadingDelay = false;
					yield return new WaitForSeconds(0.9f);
					yield return new WaitForSeconds(0.35f);
					
					audio.PlayOneShot(loadSound);
					yield return new WaitForSeconds(0.1f);
					ammo++;
					UpdateClip();
					shellLoad1.active = false;
					isBusy = false;
				
					break;
				
					case 2:
					reloadReference %= 5;
					reloadReference++;
					shellLoad2.active = true;
					
					isBusy = true;
					loadingDelay = true;
					shellLoad2.animation.Play("Load");
					yield return new WaitForSeconds(0.45f);
					loadingDelay = false;
					yield return new WaitForSeconds(0.9f);
					yield return new WaitForSeconds(0.35f);
				
					audio.PlayOneShot(loadSound);
					yield return new WaitForSeconds(0.1f);
					ammo++;
					UpdateClip();
					shellLoad2.active = false;
					isBusy = false;
				
					break;
				
					case 3:
					reloadReference %= 5;
					reloadReference++;
					shellLoad3.active = true;
					
					isBusy = true;
					loadingDelay = true;
					shellLoad3.animation.Play("Load");
					yield return new WaitForSeconds(0.45f);
					loadingDelay = false;
					yield return new WaitForSeconds(0.9f);
					yield return new WaitForSeconds(0.35f);
				
					audio.PlayOneShot(loadSound);
					yield return new WaitForSeconds(0.1f);
					ammo++;
					UpdateClip();
					shellLoad3.active = false;
					isBusy = false;
				
					break;	
			
					case 4:
					reloadReference %= 5;
					reloadReference++;
					shellLoad4.active = true;
					
					isBusy = true;
					loadingDelay = true;
					shellLoad4.animation.Play("Load");
					yield return new WaitForSeconds(0.45f);
					loadingDelay = false;
					yield return new WaitForSeconds(0.9f);
					yield return new WaitForSeconds(0.35f);
					
					audio.PlayOneShot(loadSound);
					yield return new WaitForSeconds(0.1f);
					ammo++;
					UpdateClip();
					shellLoad4.active = false;
					isBusy = false;
				
					break;
					
					case 5:
					reloadReference %= 5;
					reloadReference++;
					shellLoad5.active = true;
					
					isBusy = true;
					loadingDelay = true;
					shellLoad5.animation.Play("Load");
					yield return new WaitForSeconds(0.45f);
					loadingDelay = false;
					yield return new WaitForSeconds(0.9f);
					yield return new WaitForSeconds(0.35f);
					
					audio.PlayOneShot(loadSound);
					yield return new WaitForSeconds(0.1f);
					ammo++;
					UpdateClip();
					shellLoad5.active = false;
					isBusy = false;
				
					break;
				}	
				
				TutorialStep(2);
				
				reloading = false;
			}
		}
		
		// This check also runs when the guard above skipped loading, so a full magazine always
		// gets its tutorial step.
		if(ammo == 5)
		{
			if(chambered == true)
			{
				TutorialStep(3);
			}
			else
			{
				TutorialStep(1);
			}
		}
		
	}
	
	/// <summary>
	/// Adds one shell after 0.5 s with the load sound and updates the indicator. blueShellsToLoad
	/// counts how many times this ran.
	/// </summary>
	public virtual IEnumerator LoadBlueShell()
	{
		blueShellLoading = true;
		blueShellsToLoad++;
		yield return new WaitForSeconds(0.4f);
		audio.PlayOneShot(loadSound);
		yield return new WaitForSeconds(0.1f);
		ammo++;
		UpdateClip();	
		blueShellLoading = false;
		
		if(ammo < 8)
		{
			if(chambered == true)
			{
				TutorialStep(2);
			}
			else
			{
				TutorialStep(1);
			}
		}
	}
	
	/// <summary>
	/// A ray from the touch point, up to 5 units long, toggles the lights when it hits the collider
	/// named LightControl.
	/// </summary>
	public virtual void CheckLightSwitch()
	{
		///// Raycast Check equal to touch ////////
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 5)) 
		{
			if(hit.collider.name == "LightControl")
			{
				ToggleLight();
			}
		}
	}
	
	/// <summary>
	/// Lights on shifts the body texture down 0.25 and the chamber texture right 0.125, which shows
	/// other regions of their textures; lights off resets both to 0.
	/// </summary>
	public virtual void ToggleLight()
	{
		if(lightsOn == true)
		{
			lightsOn = false;
			gunBody.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, 0));
			chamber.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, 0));
			audio.PlayOneShot(switchSound);
		}
		else
		{
			lightsOn = true;
			gunBody.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.25f));
			chamber.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f, 0));
			audio.PlayOneShot(switchSound);	
		}
	}
	
	/// <summary>
	/// Refills the count to 5 and sets the indicator texture directly instead of through
	/// UpdateClip. Rewind before Play restarts the bump animation even if it is already playing;
	/// topLock picks the variant.
	/// </summary>
	public virtual void Bump()
	{
		ammo = 5;
		audio.PlayOneShot(reload3);
		clipIndicator.guiTexture.texture = ammo5;
		if(topLock == false)
		{
			gunBody.animation.Rewind ("Bump");
			gunBody.animation.Play ("Bump");
		}
		else
		{
			gunBody.animation.Rewind ("BumpToplock");
			gunBody.animation.Play ("BumpToplock");
		}
	}
	
	/// <summary>
	/// Firing by touching the 3D trigger: a raycast up to 5 units long that hits TriggerControl
	/// runs the same checks as FireFromButton. Navigation is turned off even when the gun is busy.
	/// </summary>
	public virtual void CheckColliders()
	{
		if(isFiring == false)
		{
			///// Raycast Check equal to touch ////////
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, 5)) 
			{
				if(hit.collider.name == "TriggerControl")
				{
					cameraControlScript.SetNavigate(false);
					if(isBusy == false)
					{
						if(chambered && cockPosition2 && ammo > 0)
						{
							FireGun();
							if(unlimitedAmmo && needsBump)
							{
								chambered = false;
							}
							StartCoroutine(triggerHold());
						}
						else
						{
							audio.PlayOneShot(emptyClick);
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Opens the lever and holds isBusy and leverAnimating for 0.1 s. A chambered unfired round is
	/// ejected and removed from the count; after a shot the spent case is ejected instead. Either
	/// way the chamber ends empty and justFired is cleared.
	/// </summary>
	public virtual IEnumerator OpenLever()
	{
		leverAnimating = true;
		isBusy = true;
		audio.PlayOneShot(leverOpenSound);
		
		gunBody.animation.Play("LeverForward");
		
		// While a reload is running, only the ammo == 0 branch below can eject anything.
		if(ammo > 0 && !reloading)
		{
			if(chambered && !justFired)
			{
				StartCoroutine(EjectBullet());
				ammo -= 1;
				projectedAmmo = ammo;
				UpdateClip();
			}
			
			if(justFired)
			{
				StartCoroutine(EjectSpent());
			}
		}
		
		if(ammo == 0)
		{
			if(justFired)
			{
				StartCoroutine(EjectSpent());
			}
		}
		
		if(ammo > 0)
		{
			TutorialStep(2);
		}
		else
		{
			TutorialStep(4);
		}
		
		chambered = false;
		justFired = false;
		
		leverOpen = true;
		leverClosed = false;
		
		yield return new WaitForSeconds(0.1f);
		leverAnimating = false;
		leverTouched = false;
		isBusy = false;
	}
	
	/// <summary>
	/// Closes the lever after timeToWait and marks the gun chambered even at zero ammo. The fire
	/// checks still require ammo above 0.
	/// </summary>
	public virtual IEnumerator CloseLeverIn(float timeToWait)
	{
		leverAnimatingClose = true;
		isBusy = true;
		yield return new WaitForSeconds(timeToWait);
		audio.PlayOneShot(leverCloseSound);
		leverOpen = false;
		gunBody.animation.Play("LeverBack");
		chambered = true;
		
		if(ammo > 0)
		{
			TutorialStep(3);
		}
		else
		{
			TutorialStep(1);
		}
		
		leverClosed = true;
		
		yield return new WaitForSeconds(0.1f);
		leverAnimatingClose = false;
		leverTouched = false;
		isBusy = false;
	}
	
	/// <summary>
	/// Fires one shot: chamber particles for the visible side, barrel particles, a restarted Fire
	/// animation, muzzle flash and sound, then muzzle smoke. The count drops by one, the chamber
	/// empties, and justFired tells the next lever opening to eject a spent case.
	/// </summary>
	public virtual void FireGun()
	{
		if(isTutorialOn == true && firstBulletFired == false)
		{
			firstBulletFired = false;
			StartCoroutine(FadeOut(TutorialTrigger));
		}
		
		if(ammo == 0)
		{
			TutorialStep(4);
		}
		
		if(viewNormal == true)
		{
			chamberParticles.Emit(8);
		}
		else
		{
			chamberParticlesOS.Emit(8);
		}	
		
		barrelParticles.Emit(3);
		// Rewinding before Play restarts the recoil even if the previous shot's animation is still
		// running.
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		
		Flash();
		
		StartCoroutine(MuzzleSmoke());		
		
		if(ammo > 0)
		{
			ammo -= 1;
			projectedAmmo = ammo;
			UpdateClip();
			TutorialStep(1);
		}
		else
		{
			TutorialStep(4);
		}
		
		justFired = true;
		
		chambered = false;
		
		statusGUI.guiTexture.texture = statusEmptyTexture;
	}
	
	/// <summary>
	/// A brief sideways force for 0.05 s pushes the first smoke out of the barrel. Smoke then
	/// drifts without force for 1.5 s.
	/// </summary>
	public virtual IEnumerator MuzzleSmoke()
	{
		muzzleSmokeAnimator.force = new Vector3(10, 0.5f, 0);
		yield return new WaitForSeconds(0.05f);
		muzzleSmokeAnimator.force = Vector3.zero;
		muzzleSmoke.emit = true;
		yield return new WaitForSeconds(1.5f);
		muzzleSmoke.emit = false;
	}
	
	/// <summary>
	/// The puff force is four times stronger in slow motion (-10 against -2.5 on x). It is held for
	/// one frame before the emitter runs for 0.125 s.
	/// </summary>
	public virtual IEnumerator EmitChamberSmokeAuto()
	{
		if(isSlowMo == false)
		{
			chamberPuffAnimator.force = new Vector3(-2.5f, 0.1f, -0.5f);
		}
		else
		{
			chamberPuffAnimator.force = new Vector3(-10, 0.4f, -2);
		}
		yield return null;
		chamberPuffAnimator.force = Vector3.zero;
		yield return new WaitForSeconds(0.033f);
		chamberPuff.emit = true;
		yield return new WaitForSeconds(0.125f);
		chamberPuff.emit = false;
	}
	
	/// <summary>
	/// Maps ammo 0..5 to the indicator textures; any other count leaves the texture as it is. With
	/// unlimited ammo, reaching 1 resets the count to 5, while the indicator shows ammo1 until the
	/// next call.
	/// </summary>
	public virtual void UpdateClip()
	{
		switch(ammo)
		{
			case 0: clipIndicator.guiTexture.texture = ammo0; break;
			case 1: 
			clipIndicator.guiTexture.texture = ammo1; 
			if(unlimitedAmmo == true)
			{
				ammo = 5;
			}
			break;			
			case 2: clipIndicator.guiTexture.texture = ammo2; break;
			case 3: clipIndicator.guiTexture.texture = ammo3; break;
			case 4: clipIndicator.guiTexture.texture = ammo4; break;
			case 5: clipIndicator.guiTexture.texture = ammo5; break;
		}
	}
	
	/// <summary>
	/// Activates the muzzle flash object and resets its animation index to 0 so its sequence
	/// restarts.
	/// </summary>
	public virtual void Flash()
	{
		newMuzzleFlash.active = true;
		newMuzzleAnimationScript.animationIndex = 0;
		audio.PlayOneShot(gunShot);
	}
	
	/// <summary>
	/// Ejects a spent case using the pooled object chosen by ammoReference, starts its spin, and
	/// advances the index 1→2→3→4→1 so four ejections in a row use separate objects. The shell
	/// sound plays after waitTime.
	/// </summary>
	public virtual IEnumerator EjectSpent()
	{
		switch(ammoReference)
		{
			case 1:
			spent1.active = true;
			spentParent1.animation.Play("Eject");
			StartCoroutine(SpentSpin1());
			break;
			
			case 2:
			spent2.active = true;
			spentParent2.animation.Play("Eject");
			StartCoroutine(SpentSpin2());
			break;
			
			case 3:
			spent3.active = true;
			spentParent3.animation.Play("Eject");
			StartCoroutine(SpentSpin3());
			break;
			
			case 4:
			spent4.active = true;
			spentParent4.animation.Play("Eject");
			StartCoroutine(SpentSpin4());
			break;
		}
		
		waitTime = 0.25f + ammoReference/10;
		
		ammoReference %= 4;
		ammoReference++;
		
		yield return new WaitForSeconds(waitTime);
		audio.PlayOneShot(shellFull);
	}
	
	/// <summary>
	/// Spins the case by stepping the texture offset through a sprite sheet in eighths: seven
	/// columns (1..7) on four rows going down, 28 frames, played twice. WaitForSeconds ends no
	/// earlier than the next frame, so at 60 fps each frame lasts at least one render frame.
	/// </summary>
	public virtual IEnumerator SpentSpin1()
	{
		yield return new WaitForSeconds(0.02f);		
		for(var j = 0; j < 4; j++)
		{
			for(var i = 1; i < 8; i++)
			{
				spent1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		
		for(var j = 0; j < 4; j++)
		{
			for(var i = 1; i < 8; i++)
			{
				spent1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}
	
	public virtual IEnumerator SpentSpin2()
	{
		yield return new WaitForSeconds(0.02f);		
		for(var j = 0; j < 4; j++)
		{
			for(var i = 1; i < 8; i++)
			{
				spent2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		
		for(var j = 0; j < 4; j++)
		{
			for(var i = 1; i < 8; i++)
			{
				spent2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}
	
	public virtual IEnumerator SpentSpin3()
	{
		yield return new WaitForSeconds(0.02f);		
		for(var j = 0; j < 4; j++)
		{
			for(var i = 1; i < 8; i++)
			{
				spent3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		
		for(var j = 0; j < 4; j++)
		{
			for(var i = 1; i < 8; i++)
			{
				spent3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}
	
	public virtual IEnumerator SpentSpin4()
	{
		yield return new WaitForSeconds(0.02f);		
		for(var j = 0; j < 4; j++)
		{
			for(var i = 1; i < 8; i++)
			{
				spent4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		
		for(var j = 0; j < 4; j++)
		{
			for(var i = 1; i < 8; i++)
			{
				spent4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}
	
	/// <summary>
	/// Same as EjectSpent, with live rounds instead of spent cases. It shares ammoReference with
	/// EjectSpent, so live and spent ejections rotate through one index.
	/// </summary>
	public virtual IEnumerator EjectBullet()
	{
		switch(ammoReference)
		{
			case 1:
			bullet1.active = true;
			shellParent1.animation.Play("Eject");
			StartCoroutine(EjectSpin1());
			break;
			
			case 2:
			bullet2.active = true;
			shellParent2.animation.Play("Eject");
			StartCoroutine(EjectSpin2());
			break;
			
			case 3:
			bullet3.active = true;
			shellParent3.animation.Play("Eject");
			StartCoroutine(EjectSpin3());
			break;
			
			case 4:
			bullet4.active = true;
			shellParent4.animation.Play("Eject");
			StartCoroutine(EjectSpin4());
			break;
		}
		
		waitTime = 0.25f + ammoReference/10;
		
		ammoReference %= 4;
		ammoReference++;
		
		yield return new WaitForSeconds(waitTime);
		audio.PlayOneShot(shellFull);
		yield return new WaitForSeconds(0.8f);
	}
	
	/// <summary>
	/// A live round uses eight columns (0..7) and rows starting at v 0.5, so 32 frames from a
	/// different part of the sheet than the spent case, played twice.
	/// </summary>
	public virtual IEnumerator EjectSpin1()
	{
		yield return new WaitForSeconds(0.02f);		
		for(var j = 0; j < 4; j++)
		{
			for(var i = 0; i < 8; i++)
			{
				bullet1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5f + j * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		
		for(var j = 0; j < 4; j++)
		{
			for(var i = 0; i < 8; i++)
			{
				bullet1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5f + j * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}
	
	public virtual IEnumerator EjectSpin2()
	{
		yield return new WaitForSeconds(0.02f);		
		for(var j = 0; j < 4; j++)
		{
			for(var i = 0; i < 8; i++)
			{
				bullet2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5f + j * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		
		for(var j = 0; j < 4; j++)
		{
			for(var i = 0; i < 8; i++)
			{
				bullet2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5f + j * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}
	
	public virtual IEnumerator EjectSpin3()
	{
		yield return new WaitForSeconds(0.02f);		
		for(var j = 0; j < 4; j++)
		{
			for(var i = 0; i < 8; i++)
			{
				bullet3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5f + j * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		
		for(var j = 0; j < 4; j++)
		{
			for(var i = 0; i < 8; i++)
			{
				bullet3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5f + j * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}
	
	public virtual IEnumerator EjectSpin4()
	{
		yield return new WaitForSeconds(0.02f);		
		for(var j = 0; j < 4; j++)
		{
			for(var i = 0; i < 8; i++)
			{
				bullet4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5f + j * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		
		for(var j = 0; j < 4; j++)
		{
			for(var i = 0; i < 8; i++)
			{
				bullet4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5f + j * -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}
	
	/// <summary>
	/// Opens a 0.2 s isFiring window after a shot. It blocks the fire button, the trigger raycast
	/// and the shake fire path.
	/// </summary>
	public virtual IEnumerator triggerHold()
	{
		isFiring = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
	}
	
	
	public virtual void CheckSlide()
	{
	
	}
	
	/// <summary>
	/// First half of a cocking cycle: a chambered round is ejected, and a spent round is ejected
	/// with chamber smoke. After 0.1 s the gun is at position 1, which the fire checks reject.
	/// </summary>
	public virtual IEnumerator CockPart1()
	{
		gunBody.animation.Play("cockPart1");
		audio.PlayOneShot(pullBack);
		
		if(chambered == true)
		{
			StartCoroutine(EjectBullet());
		}
		
		if(spentRound == true)
		{
			StartCoroutine(EjectSpent());
			StartCoroutine(EmitChamberSmoke());
		}
		
		yield return new WaitForSeconds(0.1f);
		statusGUI.guiTexture.texture = statusHalfTexture;
		cockPosition2 = false;
		cockPosition1 = true;
		busyCockingPart1 = false;
		
		if(ammo > 0)
		{
		  TutorialStep(2);
		}
		else
		{
		  TutorialStep(4);
		}
		
	}
	
	/// <summary>
	/// Second half of a cocking cycle: back to position 2 and chamber smoke off. A round is
	/// chambered and taken from the count if any remain; otherwise the chamber stays empty.
	/// </summary>
	public virtual IEnumerator CockPart2()
	{
		gunBody.animation.Play("cockPart2");
		audio.PlayOneShot(letGo);
		yield return new WaitForSeconds(0.1f);
		spentRound = false;
		cockPosition2 = true;
		cockPosition1 = false;
		busyCockingPart2 = false;
		chamberSmoke.emit = false;
		
		if(ammo > 0)
		{
			statusGUI.guiTexture.texture = statusFullTexture;
			chambered = true;
			ammo -= 1;
			projectedAmmo = ammo;
			UpdateClip();
			TutorialStep(3);
		}
		else
		{
			chambered = false;
			statusGUI.guiTexture.texture = statusEmptyTexture;
			TutorialStep(4);
		}
	}
	
	/// <summary>
	/// A burst of 14 puff particles, then continuous chamber smoke for 1 s.
	/// </summary>
	public virtual IEnumerator EmitChamberSmoke()
	{
		chamberPuff.Emit(14);
		chamberSmoke.emit = true;
		yield return new WaitForSeconds(1);
		chamberSmoke.emit = false;
	}
	
	public virtual IEnumerator EmitMuzzleSmoke()
	{
		muzzleSmoke.Emit(5);
		muzzleSmoke.emit = true;
		yield return new WaitForSeconds(1.5f);
		muzzleSmoke.emit = false;
	}
	
	/// <summary>
	/// Lever drag on the LeverControl collider, ray length 5. The first hit sets the anchor x, and
	/// moving more than 0.05 units opens (positive) or closes (negative). Example: anchor 0.30,
	/// finger at 0.36, leverCalc 0.06, OpenLever starts. OpenLever and CloseLeverIn clear
	/// leverTouched when done, so the next frame sets a new anchor.
	/// </summary>
	public virtual void SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 5)) 
		{
			if(hit.collider.name == "LeverControl" && movingToOtherSide == false)
			{
				if(leverTouched == false)
				{
					leverTouchPosition = hit.point.x;
					leverTouched = true;
				}
				
				leverCalc = hit.point.x - leverTouchPosition;
						
				if(leverCalc > 0.05f)
				{
					// The animating flags stop a new open or close from starting while one is
					// running.
					if(leverOpen == false && leverAnimating == false && leverAnimatingClose == false)
					{
						StartCoroutine(OpenLever());
					}
				}
				if(leverCalc < -0.05f)
				{
					if(leverOpen == true && leverAnimating == false && leverAnimatingClose == false)
					{
						StartCoroutine(CloseLeverIn(0));
					}
				}
			}
		
		}

		
	}
	
	
	
	/// <summary>
	/// Sets the step and its text texture and places the arrow or trigger hint for the current
	/// side; the sign of scale.x sets which way the arrow points. This part runs even when the
	/// tutorial is off, so turning it on later shows the right step. The fades and arrow animation
	/// run only while it is on.
	/// </summary>
	public virtual void TutorialStep(int newStep)
	{
	tutorialStep = newStep;
	switch(tutorialStep)
	{
		case 1: 
			tutorialText.guiTexture.texture = tutorialStep1;
			if(viewNormal == true)
			{
				TutorialArrow.transform.position = new Vector3(0.185f, 0.3498f, 0);
				Vector3 scale = TutorialArrow.transform.localScale;
				scale.x = -0.0979f;
				TutorialArrow.transform.localScale = scale;
				arrowDestination = 0.393f;
			}
			else
			{
				TutorialArrow.transform.position = new Vector3(0.68f, 0.359f, 0);
				Vector3 scale = TutorialArrow.transform.localScale;
				scale.x = 0.0979f;
				TutorialArrow.transform.localScale = scale;
				arrowDestination = 0.454f;
			}
			
			if(isTutorialOn == true)
			{
				if(TutorialArrow.enabled == false)
				{
					StartCoroutine(FadeIn(TutorialArrow));
				}
				
				if(TutorialTrigger.enabled == true)
				{
					StartCoroutine(FadeOut(TutorialTrigger));
				}
				
				if(!arrowAnimating)
				{
					StartCoroutine(AnimateArrow());
				}
			}
			break;
		case 2: 
			tutorialText.guiTexture.texture = tutorialStep2;
			if(viewNormal == true)
			{
				TutorialArrow.transform.position = new Vector3(0.345f, 0.3115f, 0);
				Vector3 scale = TutorialArrow.transform.localScale;
				scale.x = 0;
				TutorialArrow.transform.localScale = scale;
				arrowDestination = 0.1463f;
			}
			else
			{
				TutorialArrow.transform.position = new Vector3(0.547f, 0.3165f, 0);
				Vector3 scale = TutorialArrow.transform.localScale;
				scale.x = -0.2f;
				TutorialArrow.transform.localScale = scale;
				arrowDestination = 0.7365f;
			}
			
			if(isTutorialOn == true)
			{
				if(TutorialArrow.enabled == false)
				{
					StartCoroutine(FadeIn(TutorialArrow));
				}
				
				if(TutorialTrigger.enabled == true)
				{
					StartCoroutine(FadeOut(TutorialTrigger));
				}
				
				if(!arrow2Animating)
				{
					StartCoroutine(AnimateArrow());
				}
			}
			break;
		case 3:
			tutorialText.guiTexture.texture = tutorialStep3;
			
			if(viewNormal == true)
			{
				TutorialTrigger.transform.position = new Vector3(0.221f, 0.369f, 0);
			}
			else
			{
				TutorialTrigger.transform.position = new Vector3(0.6f, 0.369f, 0);
			}
			
			if(isTutorialOn == true)
			{
				if(TutorialTrigger.enabled == false)
				{
					StartCoroutine(FadeIn(TutorialTrigger));
				}
				
				if(TutorialArrow.enabled == true)
				{
					StartCoroutine(FadeOut(TutorialArrow));
				}
			}
			
			break;
		
		case 4:
			tutorialText.guiTexture.texture = tutorialStep4;
			
			if(isTutorialOn == true)
			{
				if(TutorialTrigger.enabled == true)
				{
					StartCoroutine(FadeOut(TutorialTrigger));
				}
				
				if(TutorialArrow.enabled == true)
				{
					StartCoroutine(FadeOut(TutorialArrow));
				}
			}
			break;
		
		}
	}
	
	/// <summary>
	/// Raises alpha from 0 toward 0.5 in steps of 0.025, about 20 rendered frames, so the duration
	/// depends on frame rate rather than time scale. It ends at exactly 0.5.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn)
	{
		float a = 0;
		
		Color objectColor = fadeIn.color;
		objectColor.a = a;
		fadeIn.color = objectColor;
		
		fadeIn.guiTexture.enabled = true;
		
		for(float i = 0; i < 0.5f; i += 0.025f)
		{
			a = i;
			
			objectColor = fadeIn.color;
			objectColor.a = a;
			fadeIn.color = objectColor;
			
			yield return null;
		}
		
		a = 0.5f;
		
		objectColor = fadeIn.color;
		objectColor.a = a;
		fadeIn.color = objectColor;
	}
	
	/// <summary>
	/// Lowers alpha from 0.5 in steps of 0.025 per rendered frame and then disables the texture.
	/// Alpha is set back to 0.5 so a later direct enable, as in AnimateArrow, shows the hint at
	/// full tutorial strength.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut)
	{
		float a;
		Color objectColor;
		
		for(float i = 0.5f; i > 0; i -= 0.025f)
		{
			a = i;
			
			objectColor = fadeOut.color;
			objectColor.a = a;
			fadeOut.color = objectColor;
						
			yield return null;
		}
		
		fadeOut.guiTexture.enabled = false;
		
		a = 0.5f;
		
		objectColor = fadeOut.color;
		objectColor.a = a;
		fadeOut.color = objectColor;
	}
	
	/// <summary>
	/// Plays the slow-motion variant of the stock animation when slow motion is on. stockMoving
	/// stays true for 0.25 s.
	/// </summary>
	public virtual IEnumerator CollapseStock()
	{
		stockMoving = true;
		audio.PlayOneShot(stockExtendSound);
		
		if(isSlowMo == true)
		{
			gunBody.animation.Play("StockCollapseSM");
		}
		else
		{
			gunBody.animation.Play("StockCollapse");
		}
		
		yield return new WaitForSeconds(0.25f);
		stockMoving = false;
		stockExtended = false;
	}
	
	public virtual IEnumerator ExtendStock()
	{
		stockMoving = true;
		audio.PlayOneShot(stockExtendSound);
		
		if(isSlowMo == true)
		{
		gunBody.animation.Play("StockExtendSM");
		}
		else
		{
		gunBody.animation.Play("StockExtend");
		}
		
		yield return new WaitForSeconds(0.25f);
		stockMoving = false;
		stockExtended = true;
	}
	
	public virtual void Main()
	{
		// These references are used by Start, SlowMo, Zoom, Flash and the input handlers, so they
		// must be set before any of those run.
		cameraControlScript = mainCamera.GetComponent(typeof(M1887CameraControl)) as M1887CameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		// The muzzle flash starts hidden; Flash turns it on for each shot.
		newMuzzleFlash.active = false;
	}
}
