/*
 * Runs a touch-controlled double-barrel shotgun scene in Unity. Update reads press, release and
 * hold each frame: a press hit-tests the GUI buttons against fingerPos, and each held frame starts
 * SlideTouch, which raycasts into named colliders to open or close the barrel and to drag shells
 * into the chambers. Shots come from the fire button, the trigger collider or a shake detected in
 * FixedUpdate, all gated on the same busy, barrel-open and hammer flags before FireGun alternates
 * barrels and refreshes the ammo indicator. Many coroutines share public flags (isBusy, isFiring,
 * zooming, barrelOpening, the cutout and needs-guiding flags) that act as locks, so an action
 * can't restart mid-way. Reload and ReloadZoom switch between a side view and a close angle view,
 * each with its own models and colliders, and hand pending shell-guiding state across.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class DoubleBarrelConstructor : MonoBehaviour
{
	
	/// <summary>
	/// Side-view body model. It is hidden while the camera is on the far side or in angle view, and
	/// Start parents the muzzle flash and smoke to it so they follow its animations.
	/// </summary>
	public GameObject gunBody;
	/// <summary>
	/// Far-side body model, rendered instead of gunBody while viewNormal is false.
	/// </summary>
	public GameObject gunBack;
	public GameObject trigger;
	public GameObject trigger2;
	public GameObject barrel;
	public GameObject barrelOtherSide;
	/// <summary>
	/// Close-up body used only in angle view; OpenBarrel and CloseBarrel play the same clips on it
	/// as on gunBody, so both views stay in step.
	/// </summary>
	public GameObject angleGunBody;
	/// <summary>
	/// Side-view models of the front (1) and back (2) shells; their Eject, Appear and Insert clips
	/// mirror those of angleShellFront and angleShellBack.
	/// </summary>
	public GameObject shellEject1;
	public GameObject shellEject2;
	/// <summary>
	/// Active only in angle view; ReloadZoom switches it with the other angle-view colliders.
	/// </summary>
	public GameObject slideControlCollider;
	/// <summary>
	/// Chooses the barrel the next FireGun tries: true means front, false means back. Every call
	/// flips it, whether or not a shell was spent.
	/// </summary>
	public bool firstShot = true;
	public GameObject angleBarrelStraight;
	public GameObject angleBarrelOpen;
	public GameObject angleCocker;
	/// <summary>
	/// Angle-view shell models; Start reparents the front and back shell colliders to them, and
	/// their positions seed the drag return positions.
	/// </summary>
	public GameObject angleShellFront;
	public GameObject angleShellBack;
	public GameObject angleHackBack;
	public GameObject angleHackFront;
	public GameObject angleBarrelCollider;
	public GameObject barrelCollider;
	public GameObject shellEjectCollider;
	public GameObject triggerCollider;
	public GameObject frontShellCollider;
	public GameObject backShellCollider;
	/// <summary>
	/// Set on the first frame a drag starts on the front shell and cleared on release in Update;
	/// while set, SlideTouch keeps steering this shell even if the ray leaves its collider.
	/// </summary>
	public bool frontShellTouched;
	/// <summary>
	/// Drag target for the front shell: its return position plus how far the touch has moved since
	/// the drag began.
	/// </summary>
	public Vector3 frontShellOffset;
	/// <summary>
	/// Origin the front-shell drag is measured from; set at drag start, refreshed on release so the
	/// next drag continues from where the shell was left, and reset by FetchShell when a fresh
	/// shell appears.
	/// </summary>
	public Vector2 frontShellReturnPosition;
	public Transform frontShellTransform;
	public bool frontShellIsSpent;
	/// <summary>
	/// Lock flag: while true the front shell ignores touches. It is set on insert or extract and
	/// cleared by UnlockShellCutoutIn after 0.5 s or by FetchShell.
	/// </summary>
	public bool frontShellCutout;
	/// <summary>
	/// Marks that the front barrel is waiting for a shell to be guided in angle view;
	/// shell1NeedsGuiding is the side-view counterpart, and the view switches move the mark between
	/// the two.
	/// </summary>
	public bool frontShellNeedsGuiding;
	public bool backShellTouched;
	public Vector3 backShellOffset;
	public Vector2 backShellReturnPosition;
	public Transform backShellTransform;
	public bool backShellIsSpent;
	public bool backShellCutout;
	public bool backShellNeedsGuiding;
	/// <summary>
	/// True from a side-view eject tap until FetchShell(1) finishes; blocks dragging that shell
	/// meanwhile.
	/// </summary>
	public bool shell1Ejecting;
	public bool shell1Touched;
	public Vector2 shell1ReturnPosition;
	public Transform shell1Transform;
	public Vector3 shell1Offset;
	public GameObject shell1Collider;
	public bool shell1Cutout;
	public Vector2 shell1TouchOriginal;
	public bool shell1NeedsGuiding;
	public bool shell2Ejecting;
	public bool shell2Touched;
	public Vector2 shell2ReturnPosition;
	public Transform shell2Transform;
	public Vector3 shell2Offset;
	public GameObject shell2Collider;
	public bool shell2Cutout;
	public Vector2 shell2TouchOriginal;
	public bool shell2NeedsGuiding;
	public Vector2 frontShellTouchOriginal;
	public Vector2 backShellTouchOriginal;
	/// <summary>
	/// True while the close angle view entered through Reload is active; it decides which models,
	/// colliders and field of view are used.
	/// </summary>
	public bool angleView;
	/// <summary>
	/// barrelOpen changes only at the end of OpenBarrel and CloseBarrel; barrelOpening is true for
	/// their whole run and blocks new open, close or view-switch requests.
	/// </summary>
	public bool barrelOpen;
	public bool barrelOpening;
	public bool angleZoomedIn;
	/// <summary>
	/// Both barrels start loaded; with the IsSpent flags these decide whether a trigger pull can
	/// spend a shell.
	/// </summary>
	public bool backShellChambered = true;
	public bool frontShellChambered = true;
	public bool barrelTouched;
	public Vector2 barrelTouchOriginal;
	public bool shellTouched;
	public Vector2 shellTouchOriginal;
	public GameObject newMuzzleFlash;
	public ParticleEmitter chamberSmoke;
	public ParticleEmitter chamberPuffBack;
	public ParticleEmitter chamberPuffFront;
	public ParticleEmitter muzzleSmoke;
	public ParticleAnimator muzzleSmokeAnimator;
	public ParticleAnimator chamberPuffAnimator;
	public float smokeEmitTime = 0.5f;
	public GameObject shellParent1;
	public GameObject shellParent2;
	public GameObject shellParent3;
	public GameObject shellParent4;
	public GameObject spentParent1;
	public GameObject spentParent2;
	public GameObject spentParent3;
	public GameObject spentParent4;
	public GameObject blueShellLoadControl;
	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	public Texture2D tutorialStep5;
	public GUITexture TutorialArrow;
	public GUITexture TutorialTrigger;
	/// <summary>
	/// Current tutorial step, 1 to 5. TutorialStep sets it and swaps the hint texture even while
	/// the tutorial is hidden, so turning the tutorial on shows the step already reached.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public bool arrowAnimating;
	public bool arrow2Animating;
	public float arrowDestination;
	public bool firstBulletFired;
	public bool shellGuardUp;
	public bool shellGuardMovingDown;
	public bool shellGuardMovingUp;
	public bool shellGuardWaiting;
	public Camera mainCamera;
	/// <summary>
	/// Screen position of the latest press; every GUI HitTest uses it rather than the live pointer
	/// position.
	/// </summary>
	private Vector3 fingerPos = new Vector3();
	/// <summary>
	/// Stays false until the first button release; until then presses and drags are ignored, and
	/// that release only sets this flag.
	/// </summary>
	public bool firstTouch;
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
	public GUITexture GUIControlCloseMenu;
	public GUITexture GUIControlReload;
	public GUITexture GUIControlSelectGun;
	public GUITexture settingsMenuGUI;
	public GUITexture slowMoGUI;
	public Texture2D slowMo2DTexture;
	public Texture2D fastMo2DTexture;
	public GUITexture unlimitedAmmoGUI;
	public Texture2D unlimitedAmmoTexture;
	public Texture2D limitedAmmoTexture;
	public GUITexture thumbstickControlGUI;
	public Texture2D regularControlTexture;
	public Texture2D invertedControlTexture;
	public GUITexture statusGUI;
	public Texture2D statusEmptyTexture;
	public Texture2D statusHalfTexture;
	public Texture2D statusFullTexture;
	public Transform cameraTransform;
	public GUITexture clipIndicator;
	public Texture2D ammoEmptyTexture;
	public Texture2D ammoBackTexture;
	public Texture2D ammoFrontTexture;
	public Texture2D ammoFullTexture;
	int downX;
	int downY;
	int upX;
	int upY;
	int mouseX;
	int mouseY;
	
	//touch counters
	float touch1;
	float touch2;
	float touch3;

	public AudioClip gunShot;
	public AudioClip pullBack;
	public AudioClip letGo;
	public AudioClip emptyClick;
	public AudioClip shellEmpty;
	public AudioClip shellFull;
	public AudioClip reload1;
	public AudioClip reload2;
	public AudioClip reload3;
	public AudioClip menuSound1;
	public AudioClip menuSound2;
	public AudioClip switchSound;
	public AudioClip loadSound;
	public AudioClip sideLoadSound;
	public AudioClip stockExtendSound;
	public AudioClip ejectShell;
	public AudioClip openBarrel;
	public AudioClip closeBarrel;
	public AudioClip insertShell;
	/// <summary>
	/// Splits Update's input handling: while true only the settings buttons are tested and
	/// SlideTouch is not started.
	/// </summary>
	public bool isSettingsMenu;
	public bool isSwiping;
	/// <summary>
	/// Set for 0.2 s by triggerHold after each shot; while set, shots, collider taps and shell
	/// drags are refused.
	/// </summary>
	public bool isFiring;
	/// <summary>
	/// Held for one frame by ToggleSettings; every firing path and the settings button check it.
	/// </summary>
	public bool isBusy;
	public bool userSliding;
	public bool triggerSliding;
	public bool cockPosition1;
	public bool cockPosition2;
	public bool busyCockingPart1;
	public bool busyCockingPart2;
	public bool chambered;
	public bool unlimitedAmmo;
	public bool regularThumbstick;
	public bool triggerPulledBack;
	public bool lightsOn;
	/// <summary>
	/// Set for 0.1 s by ShakeHold after a shake fires the gun.
	/// </summary>
	public bool justShook;
	public bool spentRound;
	public bool movingToOtherSide;
	public bool zooming;
	public bool zoomedIn;
	public bool isSlowMo;
	public bool slideOffsetCalc;
	public bool triggerOffsetCalc;
	public bool hammerSoundHasTriggered;
	public bool needsBump;
	public bool topLock;
	public bool loadingDelay;
	public bool blueShellSliding;
	public bool blueShellLoading;
	/// <summary>
	/// True while the camera looks from the starting side; ToggleOtherSide and ReloadZoom flip it.
	/// </summary>
	public bool viewNormal = true;
	/// <summary>
	/// Z offset added to originalCameraPosition; Update eases the camera toward it, while
	/// viewHeightJumpOffset lifts it during a side switch.
	/// </summary>
	public float viewDifferentOffset;
	public float viewHeightJumpOffset;
	public bool stockTouched;
	public float stockTouchOriginal;
	public bool stockExtended = true;
	public bool stockMoving;
	/// <summary>
	/// Rounds held in the two barrels. Start sets it to 2, and UpdateClip only draws 0, 1 or 2.
	/// </summary>
	public int ammo = 8;
	/// <summary>
	/// Picks which of the four spent-shell or live-round objects plays the next ejection;
	/// EjectSpent and EjectBullet cycle it 1, 2, 3, 4, 1.
	/// </summary>
	public int ammoReference = 1;
	public int reloadReference = 1;
	public int projectedAmmo = 8;
	public int zoomDirection = 0;
	public float cockVector;
	public float originalHitPoint;
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	public int blueShellsToLoad;
	public float slideOffset;
	public float slideCalc;
	public float slideReturnPosition;
	public float blueShellOffset;
	public float blueShellCalc;
	public bool blueShellCalculated;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	/// <summary>
	/// 1 normally and 0.25 in slow motion, matching Time.timeScale; waits are multiplied and easing
	/// rates divided by it, keeping those motions at real-time speed.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration;
	/// <summary>
	/// Low-pass filtered accelerometer axes, kept between FixedUpdate calls.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	/// <summary>
	/// Time of the last shake that passed the cooldown; shakes within 0.5 s after it are ignored.
	/// </summary>
	public float lastTime;
	public float topLockOffset;
	public float ammoTextureOffset;
	/// <summary>
	/// Wait between spin frames; SlowMo sets 0.016 or 0.010. It runs on scaled time, so at
	/// timeScale 0.25 a 0.010 wait lasts 0.04 real seconds.
	/// </summary>
	public float animationFrameTime;
	public float blueShellReturnPosition1;
	public float blueShellReturnPosition2;
	public float blueShellReturnPosition3;
	public float blueShellReturnPosition4;
	/// <summary>
	/// UnityScript array of four status entries, all starting at 1.
	/// </summary>
	public UnityScript.Lang.Array blueShellStatusArray = new UnityScript.Lang.Array(new object[]{1, 1, 1, 1});
	public int currentBlueShell;
	/// <summary>
	/// Camera position captured in Start; every camera move is written as an offset from it.
	/// </summary>
	public Vector3 originalCameraPosition;
	public DoubleBarrelCameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	
	//speed for analog like swipes
	public float speed = 5f;
	//the inertia of the swipe
	public Vector3 swipeVector = Vector3.zero;
	//deceleration speed of the swipe (inertia)
	public float deceleration = 0.8f;
	/// <summary>
	/// Four live-round models and four spent-shell models used in turn by ammoReference, which lets
	/// up to four ejections play at once.
	/// </summary>
	public GameObject bullet1;
	public GameObject bullet2;
	public GameObject bullet3;
	public GameObject bullet4;
	public GameObject spent1;
	public GameObject spent2;
	public GameObject spent3;
	public GameObject spent4;
	public GameObject shellLoad1;
	public GameObject shellLoad2;
	public GameObject shellLoad3;
	public GameObject shellLoad4;
	public GameObject shellLoad5;

//-----------------------------------------------
			
	public virtual void OnApplicationPause(bool paused)
    {
        // Pausing ends the analytics session after setting how long a resumed session may continue
        // it; resuming starts a new session.
        if (paused == true)
		{
			FlurryAndroid.setContinueSessionMillis(120000);	   //2 minutes
			FlurryAndroid.onEndSession();
        }
		else //resume
		{	
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
		}
    }
	
  public virtual void Start ()
  {
		// Reports the scene launch to analytics.
		FlurryAndroid.onPageView();
		FlurryAndroid.logEvent("Launched Gun - Double Barrel Shotgun", false);
					
		// Fixes the orientation, resets the gun to two loaded barrels at normal speed, hides every
		// settings control and restores the saved thumbstick direction.
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		cockPosition2 = true;
		cockPosition1 = false;
		// Captured before any camera motion, as Update, Zoom and ToggleOtherSide all compute
		// targets from it.
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.texture = fastMo2DTexture;
		ammo = 2;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// The angle-view shell return positions are read 0.2 s later by cacheReturnPosition.
		StartCoroutine(cacheReturnPosition());
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
//-------------------------------------------------------------
		if(PlayerPrefs.GetFloat("thumbstickDirection") == -1) //this is inverted
		{
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.texture = invertedControlTexture;
			regularThumbstick = false;
		}
		else //this is regular
		{
			// PlayerPrefs.GetFloat returns 0 for a missing key, so a first run lands in this
			// regular branch.
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.texture = regularControlTexture;
			regularThumbstick = true;
		}
//-------------------------------------------------------------
		spent1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f, 0f));
		spent2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f, 0f));
		spent3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f, 0f));
		spent4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f, 0f));
		bullet1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f, -0.125f));
		bullet2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f, -0.125f));
		bullet3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f, -0.125f));
		bullet4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f, -0.125f));

		// Time.timeScale is global and survives scene loads, so it is reset here along with
		// slowMoFactor.
		Time.timeScale = 1f;
		slowMoFactor = 1f;
		// Reparents effects to the animated body and the shell colliders to their shell models, so
		// they move with those animations.
		newMuzzleFlash.transform.parent = gunBody.transform;
		
		muzzleSmoke.transform.parent = gunBody.transform;
		chamberSmoke.transform.parent = gunBody.transform;
		frontShellCollider.transform.parent = angleShellFront.transform;
		backShellCollider.transform.parent = angleShellBack.transform;
		shell1Collider.transform.parent = shellEject1.transform;
		shell2Collider.transform.parent = shellEject2.transform;
		// Seeds the side-view shell drag origins from where the shells start.
		shell1ReturnPosition = new Vector2(shell1Transform.position.x, shell1Transform.position.y);
		shell2ReturnPosition = new Vector2(shell2Transform.position.x, shell2Transform.position.y);
  }
  
    /// <summary>
    /// Waits 0.2 s, then records the angle-view shells' positions as drag origins and sets the
    /// trigger's return position.
    /// </summary>
    public virtual IEnumerator cacheReturnPosition ()
    {
		yield return new WaitForSeconds(0.2f);
		triggerReturnPosition = -0.1351616f;
		frontShellReturnPosition = new Vector2(angleShellFront.transform.position.x, angleShellFront.transform.position.y);
		backShellReturnPosition = new Vector2(angleShellBack.transform.position.x, angleShellBack.transform.position.y);
    }
  
//-----------------------------------------------

	public virtual void FixedUpdate ()
	{
	// Exponential low-pass filter: each step keeps 90 % of the running average and adds 10 % of
	// the new reading.
	myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
	myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
	myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
	// Subtracting the average leaves only sudden change. Example: with the average near 0 on every
	// axis, a jolt reading x = 3 makes the average 0.3 and the delta 2.7, a magnitude above the
	// 2.2 threshold.
	float deltaX = Input.acceleration.x - myAccelerometer1;
	float deltaY = Input.acceleration.y - myAccelerometer2;
	float deltaZ = Input.acceleration.z - myAccelerometer3;
	float acceleration = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
	
	// lastTime is updated whenever a strong shake passes the cooldown, even if firing is then
	// refused.
	if (acceleration >= 2.2f && Time.time > lastTime + 0.5f)
	{
		if (!isFiring && !isBusy && !justShook)
		{
			justShook = true;
			StartCoroutine(ShakeHold());
			// Goes through the same gate as the on-screen fire button.
			FireFromButton();
		}
		lastTime = Time.time;
	}
	}
	
	/// <summary>
	/// Clears justShook after 0.1 s, allowing shake-fire again.
	/// </summary>
	public virtual IEnumerator ShakeHold ()
	{
		yield return new WaitForSeconds(0.1f);
		justShook = false;
	}
  
//----------------------------------------------

  public virtual void Update()
  {
  // Eases the camera each frame. Time.deltaTime shrinks with Time.timeScale, so dividing by
  // slowMoFactor keeps the easing at real-time speed: at 0.25 the two factors cancel.
  if (!zoomedIn)
  {
		if (mainCamera.transform.position != originalCameraPosition + new Vector3(0, 0, viewDifferentOffset))
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25/slowMoFactor);
  }
  else
  {
	  	// While zoomed only z is eased, leaving x and y where Zoom placed them.
	  	if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
		{
			float newZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25/slowMoFactor);
			Vector3 newPosition = cameraTransform.position;
			newPosition.z = newZ;
			cameraTransform.position = newPosition;
		}
	}
	
	// The Back key stores a target level name in PlayerPrefs and loads the Loading scene,
	// resetting timeScale first as it is global.
	if (Input.GetKeyUp(KeyCode.Escape) && firstTouch) // Exit
	{
			Time.timeScale = 1f;
			PlayerPrefs.SetString("LoadLevel","GunSelection3");
			audio.PlayOneShot(menuSound1);	
			Application.LoadLevel("Loading");
	}
	
	if (Input.GetKeyUp(KeyCode.Menu) && firstTouch) // Settings
	{
			audio.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
	}

	// A press runs every button check against fingerPos; outside the menu it also starts
	// CheckColliders for the gun colliders.
	if (Input.GetMouseButtonDown(0) && firstTouch) //Check Button on first touch
	{
		downX = (int)Input.mousePosition.x;
		downY = (int)Input.mousePosition.y;
		fingerPos = Input.mousePosition;
		if (!isSettingsMenu) {
			CheckTutorial();
			CheckOtherSide();
			CheckZoom();
			CheckSettings();
			CheckFireButton();
			CheckReloadButton();
			StartCoroutine(CheckColliders());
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

	// A release turns camera navigation back on (button presses turn it off), resets the fire
	// button texture and ends every drag.
	if (Input.GetMouseButtonUp(0)) //On Touch release
		{
			if (firstTouch)
			{
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				cameraControlScript.SetNavigate(true);
				originalHitPoint = 0;
				GUIFireButton.texture = fireButtonInactiveGUI;
				if (!isSettingsMenu) {
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					stockTouched = false;
					barrelTouched = false;
					frontShellTouched = false;
					backShellTouched = false;
					// Current shell positions become the new drag origins, so a shell dropped
					// part-way stays there and the next drag continues from it.
					backShellReturnPosition = new Vector2(backShellTransform.position.x, backShellTransform.position.y);
					frontShellReturnPosition = new Vector2(frontShellTransform.position.x, frontShellTransform.position.y);
					shell1Touched = false;
					shell2Touched = false;
					shell1ReturnPosition = new Vector2(shell1Transform.position.x, shell1Transform.position.y);
					shell2ReturnPosition = new Vector2(shell2Transform.position.x, shell2Transform.position.y);
				}
			}
			else
			{
				// The first release only arms input.
				firstTouch = true;
			}
		}
		
		

	
	// While held, a new SlideTouch coroutine starts every frame and does its raycast at once; the
	// cutout flags, set before any wait, make later frames skip a shell being inserted.
	if (Input.GetMouseButton(0) && firstTouch) //On Touch and Motion
	{
		mouseX = (int)Input.mousePosition.x;
		mouseY = (int)Input.mousePosition.y;

		if (!isSettingsMenu) 
			StartCoroutine(SlideTouch());
	}
  }

//--------------------------------------

	public virtual void CheckBackToGunSelection ()
    {
	// Same exit as the Back key, reached from the settings menu.
	if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			Time.timeScale = 1f;
			PlayerPrefs.SetString("LoadLevel","GunSelection3");
			audio.PlayOneShot(menuSound1);	
			Application.LoadLevel("Loading");
		}
	}
 
  /// <summary>
  /// Stores a target level name in PlayerPrefs and switches to the Loading scene.
  /// </summary>
  public virtual void Exit ()
  {
  	PlayerPrefs.SetString("LoadLevel","GunSelection");
		audio.PlayOneShot(menuSound1);	
		Application.LoadLevel("Loading");
  }
  
//------------------------------------------------
  	public virtual void CheckZoom ()
    {
		// zooming blocks a second zoom while one runs; camera navigation stays off until the
		// release.
		if (GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming)
		{
			StartCoroutine (Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}
	
  /// <summary>
  /// Toggles the narrow field of view in side view; in angle view the same button leaves angle view
  /// through Reload.
  /// </summary>
  public virtual IEnumerator Zoom ()
  {
  	if (!angleView)
	{
		if (zoomedIn)
		{
			zooming = true;
			zoomedIn = false;
			GUIZoomButton.texture = zoomButtonInactiveGUI;
			
			// Steps the field of view 9, 10 … 17 (nine steps) then snaps to 18.25. WaitForSeconds
			// runs on scaled time, so at 0.25 the wait of 0.016 × 0.25 = 0.004 scaled seconds
			// still lasts 0.016 real seconds.
			for (float i = 9; i < 18; i+=1) //zooming out x times
			{
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds(0.016f*slowMoFactor);
			}
			
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
			cameraControlScript.SetZoom(false);
		}
		else
		{
			zooming = true;
			zoomedIn = true;
			// The tutorial is hidden on zoom-in, and turning it on zooms back out, so the two
			// never show together.
			if (isTutorialOn)
				ToggleTutorialObjects();
			GUIZoomButton.texture = zoomButtonActiveGUI;
			
			// Steps 18.2, 17.2 … 10.2 (nine steps) then snaps to 9.175, while pulling the camera
			// up 0.0289 toward its zoomed position.
			for (float i = 18.2f; i > 10; i-=1) //zooming in x times 
			{
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, 0.0289f, viewDifferentOffset), Time.deltaTime * 25/slowMoFactor);
				yield return new WaitForSeconds(0.016f*slowMoFactor);
			}
			
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
			cameraControlScript.SetZoom(true);
		}
	}
	else
	{
		StartCoroutine(Reload());
	}
}

//---------------------------------

 	public virtual void CheckSlowMo ()
    {
		//When you hit Slow Mo while on the settings screen
	if (slowMoGUI.guiTexture.HitTest(fingerPos))
	{
		// The tap also turns off camera navigation until release.
		SlowMo();
		cameraControlScript.SetNavigate(false);
	}
	}
	
	/// <summary>
	/// Toggles slow motion: timeScale and slowMoFactor move together between 1 and 0.25, with audio
	/// pitch, camera speed, touch pad factor and spin frame time following.
	/// </summary>
	public virtual void SlowMo ()
	{
		if (isSlowMo)
		{
			audio.PlayOneShot(menuSound1);	
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.texture = fastMo2DTexture;
			audio.pitch = 1f; //change pitch of sound here
			Time.timeScale = 1f; //slow the world down
			slowMoFactor = 1f; //change the ratio
			cameraControlScript.speed = 1;
			animationFrameTime = 0.016f;
		}
		else
		{
			audio.PlayOneShot(menuSound2);	
			isSlowMo = true;
			newMuzzleAnimationScript.isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			slowMoGUI.texture = slowMo2DTexture;
			Time.timeScale = 0.25f; //slow the world down
			slowMoFactor = 0.25f; // change the ratio
			audio.pitch = 0.75f;  //change pitch of sound here
			cameraControlScript.speed = 2;
			// 0.010 scaled seconds is 0.04 real seconds at 0.25, so spins run 2.5 times slower
			// than the 0.016 normal frames.
			animationFrameTime = 0.010f;
		}
	}
	
	public virtual void CheckLimitedAmmo ()
    {
	if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos))
	{
		LimitAmmo();
		cameraControlScript.SetNavigate(false);
	}
	}
	
	/// <summary>
	/// Turning unlimited ammo on also refills and un-spends both barrels; turning it off keeps the
	/// current load.
	/// </summary>
	public virtual void LimitAmmo ()
	{
		if (unlimitedAmmo)
		{
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.texture = limitedAmmoTexture;
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
			ammo = 2;
			frontShellChambered = true;
			backShellChambered = true;
			backShellIsSpent = false;
			frontShellIsSpent = false;
			UpdateClip();
	}
	
	}
	
	public virtual void CheckThumbstick ()
    {
	if (thumbstickControlGUI.guiTexture.HitTest(fingerPos))
	{
		SetThumbstick();
		cameraControlScript.SetNavigate(false);
	}
	}
	
	/// <summary>
	/// Saves the choice in PlayerPrefs, which Start reads back on the next launch.
	/// </summary>
	public virtual void SetThumbstick ()
	{
		if (regularThumbstick)
		{
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1);
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.texture = invertedControlTexture;
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1);
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.texture = regularControlTexture;
		}
	}
	
	public virtual void CheckSettings ()
    {
		// Only opens the menu; closing goes through CheckCloseSettings. isBusy blocks a repeat
		// while a toggle runs.
		if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
		{
			StartCoroutine(ToggleSettings ());
		}
	}
	
	/// <summary>
	/// Shows or hides the settings overlay and its three toggles, swapping the other-side button
	/// for the top menu. isBusy is held for one frame, which also blocks firing for that frame.
	/// </summary>
	public virtual IEnumerator ToggleSettings ()
    {
	isBusy = true;
	if (isSettingsMenu)
	{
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
	else
	{
		audio.PlayOneShot(menuSound2);
		isSettingsMenu = true;
		GUISettingsButton.texture = settingsButtonActiveGUI;
        	settingsMenuGUI.enabled = true;
		slowMoGUI.enabled = true;
		unlimitedAmmoGUI.enabled = true;
		thumbstickControlGUI.enabled = true;
		otherSideGUI.enabled = false;
		topMenuGUI.enabled = true;
		// Opening settings hides the tutorial.
		if (isTutorialOn)
			ToggleTutorialObjects();
	}
	
	yield return null;
	isBusy = false;
	}
	
	public virtual void CheckCloseSettings ()
    {
		// A tap anywhere outside the settings panel closes the menu, except on the gun-selection
		// button, which CheckBackToGunSelection handles.
		if (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine(ToggleSettings ());
		}
	// The close button is tested on its own, separately from the outside-tap check.
	if (GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
		StartCoroutine(ToggleSettings ());
	}
	
	public virtual void CheckOtherSide ()
    {
	// Refused during a side switch and in angle view; leaving angle view through ReloadZoom brings
	// the camera back to the normal side.
	if (otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide && !angleView)
		StartCoroutine(ToggleOtherSide());
	}
	
  public virtual IEnumerator ToggleOtherSide ()
  {
	// Moves to the other side in two stages: offsets first go to an intermediate 1.72 ahead and
	// 0.175 up, which Update eases toward; after 0.25 s the models swap, the camera turns to 180
	// or 0 degrees, and the final offset (3.35 or 0) is set.
	movingToOtherSide = true;
	if (viewNormal)
	{
		viewNormal = false;
		viewDifferentOffset = 1.72f;
		viewHeightJumpOffset = 0.175f;
		yield return new WaitForSeconds(0.25f*slowMoFactor);
		gunBody.renderer.enabled = false;
		gunBack.renderer.enabled = true;
		barrel.renderer.enabled = false;
		barrelOtherSide.renderer.enabled = true;
		if (isTutorialOn)
			TutorialStep(tutorialStep);
		Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
		cameraAngles.y = 180;
		mainCamera.transform.localEulerAngles = cameraAngles;
		viewDifferentOffset = 3.35f;
		viewHeightJumpOffset = 0;
		// movingToOtherSide stays set another 0.2 s, keeping the button locked while the camera
		// settles.
		yield return new WaitForSeconds(0.2f);
		movingToOtherSide = false;
	}
	else
	{
		viewNormal = true;
		viewDifferentOffset = 1.72f;
		viewHeightJumpOffset = 0.175f;
		yield return new WaitForSeconds(0.25f*slowMoFactor);
		gunBody.renderer.enabled = true;
		gunBack.renderer.enabled = false;
		barrel.renderer.enabled = true;
		barrelOtherSide.renderer.enabled = false;
		if (isTutorialOn)
			TutorialStep(tutorialStep);
		Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
		cameraAngles.y = 0;
		mainCamera.transform.localEulerAngles = cameraAngles;
		viewDifferentOffset = 0;
		viewHeightJumpOffset = 0;
		yield return new WaitForSeconds(0.2f);
		movingToOtherSide = false;
	}
	
	}
	
	public virtual void CheckTutorial ()
    {
	// Each tap flips the tutorial on or off.
	if (GUITutorialButton.guiTexture.HitTest(fingerPos))
	{
		ToggleTutorialObjects();
	}
	}
	
	/// <summary>
	/// Turning the tutorial on first leaves slow motion and zoom, then shows the hint for the
	/// current step. Turning it off hides the text and arrow and fades the trigger hint if shown.
	/// </summary>
	public virtual void ToggleTutorialObjects ()
	{
		if (!isTutorialOn)
		{
			if (isSlowMo)
				SlowMo();
			isTutorialOn = true;
			tutorialText.enabled = true;
			if (zoomedIn)
				StartCoroutine(Zoom());
			GUITutorialButton.texture = tutorialButtonActiveGUI;
			TutorialStep(tutorialStep);
		}
		else
		{
			isTutorialOn = false;
			tutorialText.enabled = false;
			TutorialArrow.enabled = false;
			GUITutorialButton.texture = tutorialButtonInactiveGUI;
			if (TutorialTrigger.enabled)
				StartCoroutine(FadeOut(TutorialTrigger));
		}
	}

	
	/// <summary>
	/// Eases the arrow's x toward arrowDestination every 0.016 s for as long as the tutorial stays
	/// on and on the step it started in; for any other step it only shows the arrow.
	/// </summary>
	public virtual IEnumerator AnimateArrow ()
	{
		TutorialArrow.enabled = true;
		Transform arrowTransform = null;
		arrowTransform = (TutorialArrow.transform as Transform);
		
		if (tutorialStep == 1)
		{
			arrowAnimating = true;
			while (tutorialStep == 1 && isTutorialOn)
			{
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4/slowMoFactor);
				arrowTransform.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
			}
			arrowAnimating = false;
		}
		else if (tutorialStep == 2)
		{
			arrow2Animating = true;
			while (tutorialStep == 2 && isTutorialOn)
			{
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4/slowMoFactor);
				arrowTransform.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
			}
			arrow2Animating = false;
		}
	}

	/// <summary>
	/// The button shows its active texture on any press over it, even when firing is refused;
	/// Update's release handler resets it.
	/// </summary>
	public virtual void CheckFireButton ()
    {
		if (GUIFireButton.guiTexture.HitTest(fingerPos))
		{
			if (!isBusy && !isFiring)
			{
				FireFromButton();
				cameraControlScript.SetNavigate(false);
			}
			GUIFireButton.texture = fireButtonActiveGUI;
		}
	}
	
	public virtual void FireFromButton() //Button for shooting rather than the whole screen.
	{
		if (!isBusy && !barrelOpen && hammerSoundHasTriggered) //so the gun isn't fired or cocked when settings is open.
		{
			// Fires if either barrel is chambered and at least one shell is unspent; with both
			// barrels empty it only clicks, and with both chambered but spent it does nothing.
			if (frontShellChambered || backShellChambered)
			{
				if (!backShellIsSpent || !frontShellIsSpent)
				{
					FireGun();
					// With unlimited ammo, needsBump clears chambered after each shot.
					if (unlimitedAmmo && needsBump)
						chambered = false;
					// triggerHold sets isFiring for 0.2 s, the shortest gap between shots.
					StartCoroutine(triggerHold());
				}
			}
			else
			{
				audio.PlayOneShot(emptyClick);
			}
		}
	}
//-------------------------------------

  public virtual void CheckReloadButton ()
    {
	// barrelOpening blocks the view switch while the barrel moves.
	if (GUIControlReload.guiTexture.HitTest(fingerPos) && !barrelOpening)
		{cameraControlScript.SetNavigate(false);
		StartCoroutine(Reload ());}
	}

  /// <summary>
  /// Switches between side view and angle view. ReloadZoom starts first and runs alongside; after
  /// 0.1 s (scaled) this coroutine swaps which models render, partway through the field-of-view
  /// sweep.
  /// </summary>
  public virtual IEnumerator Reload()
  {
	if (angleView)
	////Switch Overs for Angle View switching to Scope
	{
		angleView = false;
		StartCoroutine(ReloadZoom());
		triggerCollider.active = true;
		yield return new WaitForSeconds(0.1f*slowMoFactor);
		if (viewNormal)
			gunBody.renderer.enabled = true;
		else
			gunBack.renderer.enabled = true;
		barrel.renderer.enabled = true;
		trigger.renderer.enabled = true;
		trigger2.renderer.enabled = true;
		angleGunBody.renderer.enabled = false;
		angleBarrelStraight.renderer.enabled = false;
		angleBarrelOpen.renderer.enabled = false;
		angleCocker.renderer.enabled = false;
		angleShellFront.renderer.enabled = false;
		angleShellBack.renderer.enabled = false;
		angleHackBack.renderer.enabled = false;
		angleHackFront.renderer.enabled = false;
		// A shell awaiting guidance in angle view is handed to the matching side-view shell, so
		// the pending reload carries over.
		if (frontShellNeedsGuiding)
		{
			shell1NeedsGuiding = true;
			frontShellNeedsGuiding = false;
		}
		if (backShellNeedsGuiding)
		{
			shell2NeedsGuiding = true;
			backShellNeedsGuiding = false;
		}
		// With the barrel open the side-view shells reappear after a further 0.1 s.
		if (barrelOpen)
		{
			yield return new WaitForSeconds(0.1f);
			shellEject1.renderer.enabled = true;
			shellEject2.renderer.enabled = true;
		}
	}
	else
	////Switch to Angle View
	{
		angleView = true;
		if (zoomedIn)
			zoomedIn = false;
		StartCoroutine(ReloadZoom());
		// The trigger collider is off in angle view, so the trigger can't be pulled there.
		triggerCollider.active = false;
		yield return new WaitForSeconds(0.1f*slowMoFactor);
		gunBody.renderer.enabled = false;
		gunBack.renderer.enabled = false;
		barrel.renderer.enabled = false;
		trigger.renderer.enabled = false;
		trigger2.renderer.enabled = false;
		shellEject1.renderer.enabled = false;
		shellEject2.renderer.enabled = false;
		angleGunBody.renderer.enabled = true;
		angleCocker.renderer.enabled = true;
		if (shell1NeedsGuiding)
		{
			shell1NeedsGuiding = false;
			frontShellNeedsGuiding = true;
		}
		if (shell2NeedsGuiding)
		{
			shell2NeedsGuiding = false;
			backShellNeedsGuiding = true;
		}
		// Shows the open or straight barrel model to match the barrel's current state.
		if (barrelOpen)
		{
			angleShellFront.renderer.enabled = true;
			angleShellBack.renderer.enabled = true;
			angleHackBack.renderer.enabled = true;
			angleHackFront.renderer.enabled = true;
			angleBarrelOpen.renderer.enabled = true;
		}
		else
		{
			angleBarrelStraight.renderer.enabled = true;
		}
	}
  }

//-------------------------------------
public virtual IEnumerator ReloadZoom()
  {
	// Sets colliders, tutorial step and field of view for the view Reload just chose; angleView is
	// already flipped when this runs.
	if (!angleView)
	{

		if (!barrelOpen)
		{
			shellEject1.renderer.enabled = false;
			shellEject2.renderer.enabled = false;
		}
		angleBarrelCollider.active = false;
		barrelCollider.active = true;
		slideControlCollider.active = false;
		shell1Collider.active = true;
		shell2Collider.active = true;
		backShellCollider.active = false;
		frontShellCollider.active = false;
		zooming = true;
		angleZoomedIn = false;
		// Leaving angle view with at least one unspent shell moves the tutorial from step 2 back
		// to 1; other steps are redrawn unchanged.
		if (!frontShellIsSpent || !backShellIsSpent)
			if (tutorialStep == 2)
				TutorialStep(1);
			else
				TutorialStep(tutorialStep);
		
		// Same nine-step zoom-out as Zoom, ending at 18.25.
		for (float i = 9; i < 18; i+=1) //zooming out x times
		{
			mainCamera.fieldOfView = i;
			yield return new WaitForSeconds(0.016f*slowMoFactor);
		}
		mainCamera.fieldOfView = 18.25f;
		zooming = false;
		if (frontShellNeedsGuiding)
		{
			frontShellNeedsGuiding = false;
			shell1NeedsGuiding = true;
		}
		if (backShellNeedsGuiding)
		{
			backShellNeedsGuiding = false;
			shell2NeedsGuiding = true;
		}
	}
	else
	{
		// Entering angle view from the far side first returns the camera to the normal side, using
		// the same two-stage offsets as ToggleOtherSide.
		if (!viewNormal)
		{
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f*slowMoFactor);
			gunBack.renderer.enabled = false;
			barrelOtherSide.renderer.enabled = false;
			if (isTutorialOn)
				TutorialStep(tutorialStep);
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 0;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			movingToOtherSide = false;
		}
		angleBarrelCollider.active = true;
		barrelCollider.active = false;
		shell1Collider.active = false;
		shell2Collider.active = false;
		backShellCollider.active = true;
		frontShellCollider.active = true;
		slideControlCollider.active = true;
		zooming = true;
		angleZoomedIn = true;
		if (TutorialTrigger.enabled)
			StartCoroutine(FadeOut(TutorialTrigger));
		// Entering angle view advances the tutorial from step 1 to 2 and hides the trigger hint.
		if (tutorialStep == 1)
			TutorialStep(2);
		else
			TutorialStep(tutorialStep);
			
		// Same nine-step zoom-in as Zoom, ending at 9.175, but without moving the camera.
		for (float i = 18.2f; i > 10; i-=1) //zooming in x times
		{
			mainCamera.fieldOfView = i;
			yield return new WaitForSeconds(0.016f*slowMoFactor);
		}
		mainCamera.fieldOfView = 9.175f;
		zooming = false;
		if (shell1NeedsGuiding)
		{
			frontShellNeedsGuiding = true;
			shell1NeedsGuiding = false;
		}
		if (shell2NeedsGuiding)
		{
			backShellNeedsGuiding = true;
			shell2NeedsGuiding = false;
		}
	}
  }
//--------------------------------------
  public virtual IEnumerator LoadBlueShell ()
    {
	// Adds one round after 0.5 s with a load sound, holding blueShellLoading meanwhile. Below 8
	// rounds the tutorial goes to step 2 if a round is chambered, else step 1.
	blueShellLoading = true;
	blueShellsToLoad++;
	yield return new WaitForSeconds(0.4f);
	audio.PlayOneShot(loadSound);
	yield return new WaitForSeconds(0.1f);
	ammo++;
	UpdateClip();
	blueShellLoading = false;
	if (ammo < 8)
		if (chambered)
			TutorialStep(2);
		else
			TutorialStep(1);
	}
//--------------------------------------
public virtual IEnumerator CheckColliders ()
    {
	// Runs once per press. Casts a ray up to 5 units from the touch point and acts on the named
	// collider hit: tapping a side-view shell with the barrel open ejects it, tapping the trigger
	// fires.
	if (!isFiring)
	{
	Ray ray = UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition);	
	RaycastHit hit = new RaycastHit();
                        if (Physics.Raycast(ray, out hit, 5f))
                { 
                	Transform objecthit = hit.transform as Transform; 
			if (hit.collider.name == "Shell1Control" && barrelOpen && !angleView && frontShellChambered)
			{
				shell1Ejecting = true;
				shellEject1.renderer.enabled = true;
				shellEject1.animation.Play("Eject");
				audio.PlayOneShot(ejectShell);
				// Only a live shell lowers ammo; a spent one was already counted when fired.
				if (frontShellChambered && !frontShellIsSpent)
				ammo--;
				UpdateClip();
				frontShellChambered = false;
				// FetchShell(1) brings a replacement into view 1.7 s later and marks it for
				// guiding.
				StartCoroutine(FetchShell(1));
				// The angle-view Extract clip starts one frame after the side-view Eject.
				yield return null;
				angleShellFront.animation.Play("Extract");
				TutorialStep(4);

			}
			if (hit.collider.name == "Shell2Control" && barrelOpen && !angleView && backShellChambered)
			{
				shell2Ejecting = true;
				shellEject2.renderer.enabled = true;
				shellEject2.animation.Play("Eject");
				audio.PlayOneShot(ejectShell);
				if (backShellChambered && !backShellIsSpent)
				ammo--;
				UpdateClip();
				backShellChambered = false;
				StartCoroutine(FetchShell(2));
				yield return null;
				angleShellBack.animation.Play("Extract");
				TutorialStep(4);
			}
			if (hit.collider.name == "TriggerControl")
			{cameraControlScript.SetNavigate(false);
				if (!isBusy && !barrelOpen && hammerSoundHasTriggered) //so the gun isn't fired or cocked when settings is open.
				{
					if (frontShellChambered || backShellChambered && ammo > 0)
					{
						if (!backShellIsSpent || !frontShellIsSpent)
						{
							FireGun();
							if (unlimitedAmmo && needsBump)
								chambered = false;
							StartCoroutine(triggerHold());
						}
					}
					else
					{
						// An empty pull clicks and points the tutorial to step 2.
						TutorialStep(2);
						audio.PlayOneShot(emptyClick);
					}
				}
			}
		}
	}
	}

//-------------------------------

	public virtual IEnumerator FetchShell (int shellRef)
	{
		
		// Side-view replacement: after 1.2 s the shells' Appear clips play, and 0.5 s later the
		// chamber puffs smoke and the shell is unlocked and marked for guiding. Both waits scale
		// with slowMoFactor to keep their real-time length; other shellRef values do nothing.
		if (shellRef == 1)
		{
		  yield return new WaitForSeconds(1.2f*slowMoFactor);
		  shellEject1.animation.Play("Appear");
		  angleShellFront.animation.Play("Appear");
		  yield return new WaitForSeconds(0.5f*slowMoFactor);
		//emit smoke
		  chamberPuffFront.Emit(15);
		  shell1Cutout = false;
		  frontShellCutout = false;
		  shell1Ejecting = false;
		  shell1NeedsGuiding = true;
		}
		else if (shellRef == 2)
		{
		  yield return new WaitForSeconds(1.2f*slowMoFactor);
		  shellEject2.animation.Play("Appear");
		  angleShellBack.animation.Play("Appear");
		  yield return new WaitForSeconds(0.5f*slowMoFactor);
		  chamberPuffBack.Emit(15);
		  shell2Cutout = false;
		  backShellCutout = false;
		  shell2Ejecting = false;
		  shell2NeedsGuiding = true;
		}
	}
	
  /// <summary>
  /// Plays the recoil, spends the shell firstShot points at, and updates ammo and indicators.
  /// Example: both live and firstShot true gives front spent, ammo 2 to 1, and the indicator shows
  /// the back texture. A pull on a spent barrel still flashes and sounds but costs nothing, and the
  /// next pull tries the other barrel.
  /// </summary>
  public virtual void FireGun ()
  {
	if (isTutorialOn && !firstBulletFired)
	{
		firstBulletFired = false;
		StartCoroutine(FadeOut(TutorialTrigger));
	}

	// Rewind restarts the Fire clip from its first frame when shots come quickly.
	gunBody.animation.Rewind("Fire");
	gunBody.animation.Play("Fire");
	
	
	bool shellSpent = false;
	if (firstShot)
	{
		if (frontShellChambered && !frontShellIsSpent)
		{
			frontShellIsSpent = true;
			shellSpent = true;
		}
		firstShot = false;
	}
	else
	{
		if (backShellChambered && !backShellIsSpent)
		{
			backShellIsSpent = true;
			shellSpent = true;
		}
		firstShot = true;
	}
		// With both shells spent the tutorial moves to step 2.
		if (frontShellIsSpent && backShellIsSpent)
			TutorialStep(2);
		Flash();
		StartCoroutine(MuzzleSmoke());
		// Limited ammo drops only when a shell was spent; unlimited resets both barrels to loaded
		// and live after every shot.
		if (!unlimitedAmmo)
		ammo -= shellSpent ? 1 : 0;
		else
		{
			ammo = 2;
			frontShellChambered = true;
			backShellChambered = true;
			backShellIsSpent = false;
			frontShellIsSpent = false;
		}
		UpdateClip();
		statusGUI.texture = statusEmptyTexture;
  }

//--------------------------------------
	
	public virtual IEnumerator MuzzleSmoke ()
	{
		// Pushes the muzzle smoke with force (10, 0.5, 0) for 0.05 s, then clears the force and
		// lets the emitter run for 1.5 s.
		muzzleSmokeAnimator.force = new Vector3(10, 0.5f, 0);
		yield return new WaitForSeconds(0.05f);
		muzzleSmokeAnimator.force = Vector3.zero;
		muzzleSmoke.emit = true;
		yield return new WaitForSeconds(1.5f);
		muzzleSmoke.emit = false;
	}

	public virtual void EmitChamberSmokeAuto ()
	{
	}
	
	/// <summary>
	/// Maps ammo to the indicator: 0 empty, 2 full, 1 front or back depending on
	/// frontShellChambered; any other value leaves the texture unchanged.
	/// </summary>
	public virtual void UpdateClip ()
	{
		switch (ammo)
		{
			case 0: clipIndicator.texture = ammoEmptyTexture; break;
			case 1:
				if (frontShellChambered)
					clipIndicator.texture = ammoFrontTexture;
				else
					clipIndicator.texture = ammoBackTexture;
				break;
			case 2:	clipIndicator.texture = ammoFullTexture; break;
		}
	}
	
	/// <summary>
	/// Shows the flash object, sets its animation index back to 0 and plays the shot sound.
	/// </summary>
	public virtual void Flash ()
	{
		newMuzzleFlash.active = true;
		newMuzzleAnimationScript.animationIndex = 0;
		audio.PlayOneShot(gunShot);
	}
	
	/// <summary>
	/// Plays one of four spent-shell ejections picked by ammoReference, then advances it with
	/// wraparound (4 % 4 = 0, plus 1 gives 1) and plays the shell sound after waitTime.
	/// </summary>
	public virtual IEnumerator EjectSpent () 
	{
		switch (ammoReference) 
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
		float waitTime = 0.25f + ammoReference/10;
		ammoReference %= 4;
		ammoReference++;
		yield return new WaitForSeconds(waitTime);
		audio.PlayOneShot(shellFull);
	}
	
	/// <summary>
	/// Random.Range(0, 3) on ints returns 0, 1 or 2, so two spins in three animate and the rest
	/// stay on the first frame. Each of 15 steps moves the x offset one sixteenth further and
	/// alternates y between 0 and -0.0625, waiting animationFrameTime twice per step.
	/// </summary>
	public virtual IEnumerator SpentSpin1 () 
	{
		var randomSpin = UnityEngine.Random.Range(0,3);
		if (randomSpin != 2)
		{
			yield return new WaitForSeconds(0.02f);
			for (float i = 1; i < 16; i+=1)
			{
				spent1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, 0f));
				yield return new WaitForSeconds(animationFrameTime);
				spent1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}
	/// <summary>
	/// Same spin as SpentSpin1, on spent2.
	/// </summary>
	public virtual IEnumerator SpentSpin2 () 
	{
		var randomSpin = UnityEngine.Random.Range(0,3);
		if (randomSpin != 2)
		{
			yield return new WaitForSeconds(0.02f);
			for (float i = 1; i < 16; i+=1)
			{
				spent2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, 0f));
				yield return new WaitForSeconds(animationFrameTime);
				spent2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}
	/// <summary>
	/// Same spin as SpentSpin1, on spent3.
	/// </summary>
	public virtual IEnumerator SpentSpin3 () 
	{
		var randomSpin = UnityEngine.Random.Range(0,3);
		if (randomSpin != 2)
		{
			yield return new WaitForSeconds(0.02f);
			for (float i = 1; i < 16; i+=1)
			{
				spent3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, 0f));
				yield return new WaitForSeconds(animationFrameTime);
				spent3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}
	/// <summary>
	/// Same spin as SpentSpin1, on spent4.
	/// </summary>
	public virtual IEnumerator SpentSpin4 () 
	{
		var randomSpin = UnityEngine.Random.Range(0,3);
		if (randomSpin != 2)
		{
			yield return new WaitForSeconds(0.02f);
			for (float i = 1; i < 16; i+=1)
			{
				spent4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, 0f));
				yield return new WaitForSeconds(animationFrameTime);
				spent4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}
	
		/// <summary>
		/// Same rotation as EjectSpent for the live-round models; both share ammoReference, so an
		/// ejection of either kind advances the same cycle.
		/// </summary>
		public virtual IEnumerator EjectBullet ()
		{	
		switch (ammoReference) 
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
		float waitTime = 0.25f + ammoReference/10;
		ammoReference %= 4;
		ammoReference++;
		yield return new WaitForSeconds(waitTime);
		audio.PlayOneShot(shellFull);
		yield return new WaitForSeconds(0.8f);
	}
	
	/// <summary>
	/// Same spin as SpentSpin1 on the y offsets -0.125 and -0.1875 used by live rounds.
	/// </summary>
	public virtual IEnumerator EjectSpin1 () 
	{
		var randomSpin = UnityEngine.Random.Range(0,3);
		if (randomSpin != 2)
		{
			yield return new WaitForSeconds(0.02f);
			for (float i = 1; i < 16; i+=1)
			{
				bullet1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
				bullet1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, -0.1875f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}
	/// <summary>
	/// Same spin as EjectSpin1, on bullet2.
	/// </summary>
	public virtual IEnumerator EjectSpin2 () 
	{
		var randomSpin = UnityEngine.Random.Range(0,3);
		if (randomSpin != 2)
		{
			yield return new WaitForSeconds(0.02f);
			for (float i = 1; i < 16; i+=1)
			{
				bullet2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
				bullet2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, -0.1875f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}
	/// <summary>
	/// Same spin as EjectSpin1, on bullet3.
	/// </summary>
	public virtual IEnumerator EjectSpin3 () 
	{
		var randomSpin = UnityEngine.Random.Range(0,3);
		if (randomSpin != 2)
		{
			yield return new WaitForSeconds(0.02f);
			for (float i = 1; i < 16; i+=1)
			{
				bullet3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
				bullet3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, -0.1875f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}
	/// <summary>
	/// Same spin as EjectSpin1, on bullet4.
	/// </summary>
	public virtual IEnumerator EjectSpin4 () 
	{
		var randomSpin = UnityEngine.Random.Range(0,3);
		if (randomSpin != 2)
		{
			yield return new WaitForSeconds(0.02f);
			for (float i = 1; i < 16; i+=1)
			{
				bullet4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
				bullet4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, -0.1875f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}
	
	
	/// <summary>
	/// Holds isFiring for 0.2 s after each shot.
	/// </summary>
	public virtual IEnumerator triggerHold ()
	{
		isFiring = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
	}
	
	public virtual void CheckSlide ()
	{
	}
	
	/// <summary>
	/// First half of a cocking cycle: plays the pull-back, ejects a chambered live round or a spent
	/// shell, then after 0.1 s marks the half-cocked position and points the tutorial to step 2 if
	/// ammo remains, else 4.
	/// </summary>
	public virtual IEnumerator CockPart1 ()
	{
		gunBody.animation.Play("cockPart1");
		audio.PlayOneShot(pullBack);
		if (chambered)
			StartCoroutine(EjectBullet());
		if (spentRound)
		{
			StartCoroutine(EjectSpent());
			EmitChamberSmoke();
		}
		yield return new WaitForSeconds(0.1f);
		statusGUI.texture = statusHalfTexture;
		cockPosition2 = false;
		cockPosition1 = true;
		busyCockingPart1 = false;
		if (ammo > 0)
			TutorialStep(2);
		else
			TutorialStep(4);
	}
	
	/// <summary>
	/// Second half: after 0.1 s returns to the forward position; with ammo left it chambers one
	/// round, lowering ammo and copying it to projectedAmmo, otherwise it leaves the chamber empty.
	/// </summary>
	public virtual IEnumerator CockPart2 ()
	{
		gunBody.animation.Play("cockPart2");
		audio.PlayOneShot(letGo);
		yield return new WaitForSeconds(0.1f);
		spentRound = false;
		cockPosition2 = true;
		cockPosition1 = false;
		busyCockingPart2 = false;
		chamberSmoke.emit = false;
		if (ammo > 0)
		{
		statusGUI.texture = statusFullTexture;
		chambered = true;
		ammo--;
		projectedAmmo = ammo;
		UpdateClip();
		TutorialStep(3);
		}
		else
		{
		chambered = false;
		statusGUI.texture = statusEmptyTexture;
		TutorialStep(4);
		}
  }

	public virtual void EmitChamberSmoke ()
	{
	}
	
	/// <summary>
	/// Emits a 5-particle burst and lets the emitter run 1.5 s.
	/// </summary>
	public virtual IEnumerator EmitMuzzleSmoke ()
	{
		muzzleSmoke.Emit(5);
		muzzleSmoke.emit = true;
		yield return new WaitForSeconds(1.5f);
		muzzleSmoke.emit = false;
	}
	
	/// <summary>
	/// Plays Open on both body models, so either view matches, and picks tutorial step 4 if any
	/// shell awaits guidance, else 3. After a scaled delay it shows the side-view shells and their
	/// colliders or swaps the angle models; barrelOpen changes only at the end.
	/// </summary>
	public virtual IEnumerator OpenBarrel ()
	{
		barrelOpening = true;
		gunBody.animation.Play("Open");
		angleGunBody.animation.Play("Open");
		audio.PlayOneShot(openBarrel);
		if (frontShellNeedsGuiding || backShellNeedsGuiding || shell2NeedsGuiding || shell1NeedsGuiding)
			TutorialStep(4);
		else
			TutorialStep(3);
		if (!angleView)
		{
			yield return new WaitForSeconds(0.45f*slowMoFactor);
			shell1Collider.active = true;
			shell2Collider.active = true;
			shellEject1.renderer.enabled = true;
			shellEject2.renderer.enabled = true;
		}
		else
		{
			yield return new WaitForSeconds(0.06f*slowMoFactor);
			angleBarrelStraight.renderer.enabled = false;
			angleHackFront.renderer.enabled = true;
			angleHackBack.renderer.enabled = true;
			angleBarrelOpen.renderer.enabled = true;
			angleShellFront.renderer.enabled = true;
			angleShellBack.renderer.enabled = true;
		}
		barrelOpen = true;
		barrelOpening = false;
  	}

  	/// <summary>
  	/// Hides the side-view shells and colliders at once, then plays Close; the tutorial goes to
  	/// step 1 if either barrel holds a shell, else 2. The hide is repeated at the end, as Reload
  	/// shows these shells while barrelOpen is still true.
  	/// </summary>
  	public virtual IEnumerator CloseBarrel ()
  	{
		barrelOpening = true;
		shell1Collider.active = false;
		shell2Collider.active = false;
		shellEject2.renderer.enabled = false;
		shellEject1.renderer.enabled = false;
		gunBody.animation.Play("Close");
		angleGunBody.animation.Play("Close");
		audio.PlayOneShot(closeBarrel);
		if (frontShellChambered || backShellChambered)
			TutorialStep(1);
		else
			TutorialStep(2);
		if (!angleView)
		yield return new WaitForSeconds(0.2f*slowMoFactor);
		else
		{
			yield return new WaitForSeconds(0.06f*slowMoFactor);
			angleBarrelStraight.renderer.enabled = true;
			angleHackFront.renderer.enabled = false;
			angleHackBack.renderer.enabled = false;
			angleBarrelOpen.renderer.enabled = false;
			angleShellBack.renderer.enabled = false;
			angleShellFront.renderer.enabled = false;
		}
		barrelOpen = false;
		barrelOpening = false;
		shellEject2.renderer.enabled = false;
		shellEject1.renderer.enabled = false;
	}
	 /// <summary>
	 /// Handles one frame of a held touch: raycasts up to 5 units and, by collider name or an
	 /// active drag flag, moves the barrel or a shell. The drag flags keep a drag going after the
	 /// finger slides off the collider; Update clears them on release.
	 /// </summary>
	 public virtual IEnumerator SlideTouch ()
    {
		if (!isFiring) //So you can't move the shells after you've fired but before the gun unlocks.
		{
		Ray ray = UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition);	
  	RaycastHit hit = new RaycastHit();
                        if (Physics.Raycast(ray, out hit, 5f))
                {
	if (hit.collider.name == "BarrelControl" || hit.collider.name == "AngleBarrelControl")
	{
		if (!zooming)
		{
		if (!barrelTouched)
		{
			barrelTouchOriginal = hit.point;
			barrelTouched = true;
		}
		// The first frame compares the touch with its own start point, which passes the
		// closed-barrel test, so touching a closed barrel opens it; an open barrel closes while
		// the touch stays no more than 0.05 above its start. barrelOpening stops either from
		// restarting mid-motion.
		if (!barrelOpen && hit.point.y >= barrelTouchOriginal.y - 0.05 || barrelOpen && hit.point.y <= barrelTouchOriginal.y + 0.05)
			if (!barrelOpening)
			if (!barrelOpen && hit.point.y >= barrelTouchOriginal.y - 0.05)
			StartCoroutine(OpenBarrel ());
			else if (barrelOpen && hit.point.y <= barrelTouchOriginal.y + 0.05)
			StartCoroutine(CloseBarrel ());
		}
	}
	else if (hit.collider.name == "FrontShellControl" || frontShellTouched)
	{
		// A locked shell ignores the drag, and the front shell can't be dragged while the back one
		// is.
		if (!frontShellCutout)
		{
			if (!backShellTouched)
			{
				if (!frontShellTouched)
				{
					if (shell1NeedsGuiding)
					{
						frontShellNeedsGuiding = true;
						shell1NeedsGuiding = false;
					}
					// The drag origin is the angle shell's current position; the offset below adds
					// the touch movement, e.g. origin x 0.01 plus a 0.02 move right gives 0.03.
					frontShellReturnPosition = new Vector2(angleShellFront.transform.position.x, angleShellFront.transform.position.y);
					frontShellTouchOriginal = hit.point;
					frontShellTouched = true;
				}
				frontShellOffset = frontShellReturnPosition + ((Vector2)hit.point - frontShellTouchOriginal);
				if (!frontShellChambered)
				{
					var lastFrontShellPosition = new Vector3(frontShellTransform.position.x, frontShellTransform.position.y);
					// Keeps the shell in a channel: left of x 0.018 it moves freely; from 0.018 to
					// 0.042 y stays within 0.4822 to 0.55; right of 0.042 the floor rises to
					// 0.50504.
					if (frontShellOffset.x < 0.018)
					{
						frontShellTransform.position = new Vector3(frontShellOffset.x, frontShellOffset.y, frontShellTransform.position.z);
					}
					else if (frontShellOffset.x > 0.042)
					{
						frontShellTransform.position = new Vector3(frontShellOffset.x, Mathf.Clamp(frontShellOffset.y, 0.50504f, 0.55f), frontShellTransform.position.z);
					}
					else
					{
						frontShellTransform.position = new Vector3(frontShellOffset.x, Mathf.Clamp(frontShellOffset.y, 0.4822f, 0.55f), frontShellTransform.position.z);
					}
					// A frame that changed both x and y is undone, so the shell moves along one
					// axis at a time.
					if (!frontShellChambered && lastFrontShellPosition.x != frontShellTransform.position.x && lastFrontShellPosition.y != frontShellTransform.position.y)
					{
						frontShellTransform.position = lastFrontShellPosition;
					}
					// Inside the chamber window x 0.0211 to 0.0417, y 0.496 to 0.503 the shell
					// seats: ammo rises, the barrel becomes loaded and live, guiding marks clear
					// and the shell is locked for 0.5 s.
					if (frontShellTransform.position.x >= 0.0211 && frontShellTransform.position.x <= 0.0417 && frontShellTransform.position.y >= 0.496 && frontShellTransform.position.y <= 0.503 && !frontShellChambered)
					{
						angleShellFront.animation.Play("Insert");
						shellEject1.animation.Play("Insert");
						ammo++;
						audio.PlayOneShot(insertShell);
						UpdateClip();
						frontShellChambered = true;
						frontShellIsSpent = false;
						frontShellCutout = true;
						frontShellNeedsGuiding = false;
						shell1NeedsGuiding = false;
						StartCoroutine(UnlockShellCutoutIn("front", 0.5f));
						TutorialStep(5);
					}
				}
				else if (hit.point.x < frontShellTouchOriginal.x - 0.005)
				{
					// A chambered shell dragged more than 0.005 left of the touch start is pulled
					// out; only a live shell lowers ammo, and FetchShell brings the next one into
					// view.
					angleShellFront.animation.Play("Extract");
					if (frontShellIsSpent && angleView)
						chamberPuffFront.Emit(15);
					if (frontShellChambered && !frontShellIsSpent)
						ammo--;
					frontShellChambered = false;
					UpdateClip();
					StartCoroutine(FetchShell("Front"));
					frontShellCutout = true;
					StartCoroutine(UnlockShellCutoutIn("front", 0.5f));
					audio.PlayOneShot(ejectShell);
				}
			}
		}
	}
				
				
		else if (hit.collider.name == "BackShellControl" || backShellTouched)
		{
			if (!backShellCutout)
			{
				if (!backShellTouched)
				{
					if (shell2NeedsGuiding)
					{
						shell2NeedsGuiding = false;
						backShellNeedsGuiding = true;
					}
					backShellReturnPosition = new Vector2(angleShellBack.transform.position.x, angleShellBack.transform.position.y);
					backShellTouchOriginal = hit.point;
					backShellTouched = true;
				}
				backShellOffset = backShellReturnPosition + ((Vector2)hit.point - backShellTouchOriginal);
				if (!backShellChambered)
				{
					var lastBackShellPosition = new Vector3(backShellTransform.position.x, backShellTransform.position.y);
					// Same channel as the front shell with its own limits: free left of -0.07,
					// floor 0.4822 up to 0.0132, floor 0.50504 beyond.
					if (backShellOffset.x < -0.07)
					{
						backShellTransform.position = new Vector3(backShellOffset.x, backShellOffset.y, backShellTransform.position.z);
					}
					else if (backShellOffset.x > 0.0132)
					{
						backShellTransform.position = new Vector3(backShellOffset.x, Mathf.Clamp(backShellOffset.y, 0.50504f, 0.55f), backShellTransform.position.z);
					}
					else
					{
						backShellTransform.position = new Vector3(backShellOffset.x, Mathf.Clamp(backShellOffset.y, 0.4822f, 0.55f), backShellTransform.position.z);
					}
					if (!backShellChambered && lastBackShellPosition.x != backShellTransform.position.x && lastBackShellPosition.y != backShellTransform.position.y)
					{
						backShellTransform.position = lastBackShellPosition;
					}
					// Seats inside x -0.003 to 0.013, y 0.496 to 0.503, with the same effects as
					// the front shell.
					if (backShellTransform.position.x >= -0.003 && backShellTransform.position.x <= 0.013 && backShellTransform.position.y >= 0.496 && backShellTransform.position.y <= 0.503 && !backShellChambered)
					{
						angleShellBack.animation.Play("Insert");
						shellEject2.animation.Play("Insert");
						ammo++;
						audio.PlayOneShot(insertShell);
						UpdateClip();
						backShellChambered = true;
						backShellIsSpent = false;
						backShellCutout = true;
						StartCoroutine(UnlockShellCutoutIn("back", 0.5f));
						backShellNeedsGuiding = false;
						shell2NeedsGuiding = false;
						TutorialStep(5);
					}
				}
				else if (hit.point.x < backShellTouchOriginal.x - 0.005)
				{
					angleShellBack.animation.Play("Extract");
					if (backShellIsSpent && angleView)
						StartCoroutine(ChamberPuff("Back"));
					if (backShellChambered && !backShellIsSpent)
						ammo--;
					backShellChambered = false;
					UpdateClip();
					StartCoroutine(FetchShell("Back"));
					backShellCutout = true;
					StartCoroutine(UnlockShellCutoutIn("back", 0.5f));
					audio.PlayOneShot(ejectShell);
				}
			}
		}
		else if ((hit.collider.name == "Shell1Control" || shell1Touched)  && !shell1Cutout && !shell2Touched && !shell1Ejecting)
		{
				// Side-view drag for the front shell; a guiding mark left in angle view is picked
				// up here.
				if (!shell1NeedsGuiding && frontShellNeedsGuiding)
				{
					shell1NeedsGuiding = true;
					backShellNeedsGuiding = false;
				}
				if (shell1NeedsGuiding)
				{
					if (!shell1Touched)
					{	
						shell1TouchOriginal = hit.point;
						shell1Touched = true;
						shell1ReturnPosition = new Vector2(shell1Transform.position.x, shell1Transform.position.y);
					}
				// Unlike the angle-view drag, this follows the touch with no channel or clamping.
				shell1Offset = shell1ReturnPosition + ((Vector2)hit.point - shell1TouchOriginal);
				shell1Transform.position = new Vector3(shell1Offset.x, shell1Offset.y, shell1Transform.position.z);
				var shell1TouchCheck = new Vector2(shell1Transform.position.x, shell1Transform.position.y);
				
				// Inside the box x -0.031 to 0.016, y 0.47 to 0.5253 the shell seats. shell1Cutout
				// is set before the waits, so coroutines started on later frames skip it; ammo
				// rises 0.1 s in and the barrel counts as loaded 0.1 s after that.
				if (shell1TouchCheck.x > -0.031 && shell1TouchCheck.y > 0.47 && shell1TouchCheck.x < 0.016 && shell1TouchCheck.y < 0.5253 && !shell1Cutout && !shell1Ejecting)
				{
					shell1Cutout = true;
					shell1NeedsGuiding = false;
					shellEject1.animation.Play("Insert");
					angleShellFront.animation.Play("Insert");
					audio.PlayOneShot(insertShell);
					yield return new WaitForSeconds(0.1f);
					ammo++;
					UpdateClip();
					yield return new WaitForSeconds(0.1f);
					frontShellChambered = true;
					frontShellIsSpent = false;
					TutorialStep(5);
				}
					
				}	
		}
		else if ((hit.collider.name == "Shell2Control" || shell2Touched && !shell2Cutout) && !shell1Touched && !shell2Ejecting)
		{
				if (!shell2NeedsGuiding && backShellNeedsGuiding)
				{
					shell2NeedsGuiding = true;
					backShellNeedsGuiding = false;
				}
				if (shell2NeedsGuiding)
				{
					if (!shell2Touched)
					{	
						shell2TouchOriginal = hit.point;
						shell2Touched = true;
						shell2ReturnPosition = new Vector2(shell2Transform.position.x, shell2Transform.position.y);
					}
				shell2Offset = shell2ReturnPosition + ((Vector2)hit.point - shell2TouchOriginal);
				shell2Transform.position = new Vector3(shell2Offset.x, shell2Offset.y, shell2Transform.position.z);
				var shell2TouchCheck = new Vector2(shell2Transform.position.x, shell2Transform.position.y);
				
				// Same seating box and timing as shell 1, for the back barrel.
				if (shell2TouchCheck.x > -0.031 && shell2TouchCheck.y > 0.47 && shell2TouchCheck.x < 0.016 && shell2TouchCheck.y < 0.5253 && !shell2Cutout && !shell2Ejecting)
				{
					shell2Cutout = true;
					shell2NeedsGuiding = false;
					shellEject2.animation.Play("Insert");
					angleShellBack.animation.Play("Insert");
					audio.PlayOneShot(insertShell);
					yield return new WaitForSeconds(0.1f);
					ammo++;
					UpdateClip();
					yield return new WaitForSeconds(0.1f);
					backShellChambered = true;
					backShellIsSpent = false;
					TutorialStep(5);
				}
			}
		}
	}
	}
    }

	/// <summary>
	/// Turns the chosen chamber emitter on for smokeEmitTime seconds; any string other than "Front"
	/// selects the back.
	/// </summary>
	public virtual IEnumerator ChamberPuff (string shell)
	{
		if (shell == "Front")
		{
			chamberPuffFront.emit = true;
			yield return new WaitForSeconds(smokeEmitTime);
			chamberPuffFront.emit = false;
		}
		else
		{
			chamberPuffBack.emit = true;
			yield return new WaitForSeconds(smokeEmitTime);
			chamberPuffBack.emit = false;
		}
	}
	
	/// <summary>
	/// Angle-view replacement: after 0.7 s (scaled) the shells reappear; 0.25 s later the shell is
	/// unlocked, its drag origin reset to a fixed start point and marked for guiding, and the
	/// tutorial shows step 4.
	/// </summary>
	public virtual IEnumerator FetchShell (string shell)
	{
		yield return new WaitForSeconds(0.7f*slowMoFactor);
		if (shell=="Front")
		{
			angleShellFront.animation.Play("Appear");
			shellEject1.animation.Play("Appear");
			yield return new WaitForSeconds(0.25f);
			frontShellCutout = false;
			shell1Cutout = false;
			frontShellReturnPosition = new Vector2(-0.07753611f, 0.4867945f);
			frontShellNeedsGuiding = true;
		}
		else
		{
			angleShellBack.animation.Play("Appear");
			shellEject2.animation.Play("Appear");
			yield return new WaitForSeconds(0.25f);
			chamberPuffBack.Emit(15);
			backShellCutout = false;
			shell2Cutout = false;
			backShellReturnPosition = new Vector2(-0.1180611f, 0.4870949f);
			backShellNeedsGuiding = true;
		}
		TutorialStep(4);
	}
	
	/// <summary>
	/// Clears the chosen cutout flag after delayTime; any string other than "front" clears the back
	/// one.
	/// </summary>
	public virtual IEnumerator UnlockShellCutoutIn (string shell, float delayTime)
	{
		if (shell == "front")
		{
			yield return new WaitForSeconds(delayTime);
			frontShellCutout = false;
		}
		else
		{
			yield return new WaitForSeconds(delayTime);
			backShellCutout = false;
		}
	}

	/// <summary>
	/// Records the step and swaps the hint text even while the tutorial is hidden. Step 1 places
	/// the trigger hint for the current side and fades it in if the tutorial is on outside angle
	/// view; steps 2 to 5 fade it out if visible; other numbers change only tutorialStep.
	/// </summary>
	public virtual void TutorialStep (int newStep)
	{
		tutorialStep = newStep;
		switch (tutorialStep)
		{
			case 1:
				tutorialText.texture = tutorialStep1;
				if (viewNormal)
					TutorialTrigger.transform.position = new Vector3(0.43f, 0.485f, 0);
				else
					TutorialTrigger.transform.position = new Vector3(0.569f, 0.485f, 0);
				if (isTutorialOn && !TutorialTrigger.enabled && !angleView)
				StartCoroutine(FadeIn(TutorialTrigger));
				break;
			case 2:
				tutorialText.texture = tutorialStep2;
				if (isTutorialOn && TutorialTrigger.enabled)
				StartCoroutine(FadeOut(TutorialTrigger));
				break;
			case 3:
				tutorialText.texture = tutorialStep3;
				if (isTutorialOn && TutorialTrigger.enabled)
				StartCoroutine(FadeOut(TutorialTrigger));
				break;
			case 4:
				tutorialText.texture = tutorialStep4;
				if (isTutorialOn && TutorialTrigger.enabled)
				StartCoroutine(FadeOut(TutorialTrigger));
				break;
			case 5:
				tutorialText.texture = tutorialStep5;
				if (isTutorialOn && TutorialTrigger.enabled)
				StartCoroutine(FadeOut(TutorialTrigger));
				break;
		}
	}
	
	/// <summary>
	/// Starts at alpha 0 and raises it 0.025 a frame for about 20 frames to 0.475, then sets 0.5.
	/// </summary>
	public virtual IEnumerator FadeIn (GUITexture fadeIn)
	{
		Color fadeColor = fadeIn.color;
		fadeColor.a = 0;
		fadeIn.color = fadeColor;
		fadeIn.enabled = true;
		for (float i = 0f; i < 0.5f; i+=0.025f)
		{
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
	/// Lowers alpha from 0.5 in 0.025 steps for about 20 frames, then disables the texture and
	/// restores alpha 0.5.
	/// </summary>
	public virtual IEnumerator FadeOut (GUITexture fadeOut)
	{
		Color fadeColor;
		for (float i = 0.5f; i > 0; i-=0.025f)
		{
			fadeColor = fadeOut.color;
			fadeColor.a = i;
			fadeOut.color = fadeColor;
			yield return null;
		}
		fadeOut.enabled = false;
		fadeColor = fadeOut.color;
		fadeColor.a = 0.5f;
		fadeOut.color = fadeColor;
	}
	
	/// <summary>
	/// Plays the collapse clip (the SM variant in slow motion) and holds stockMoving for 0.25 s
	/// before recording the stock as collapsed.
	/// </summary>
	public virtual IEnumerator CollapseStock ()
	{
		stockMoving = true;
		audio.PlayOneShot(stockExtendSound);
		if (isSlowMo)
			gunBody.animation.Play("StockCollapseSM");
		else
			gunBody.animation.Play("StockCollapse");
		yield return new WaitForSeconds(0.25f);
		stockMoving = false;
		stockExtended = false;
	}
	
	/// <summary>
	/// Mirror of CollapseStock, ending with the stock recorded as extended.
	/// </summary>
	public virtual IEnumerator ExtendStock ()
	{
		stockMoving = true;
		audio.PlayOneShot(stockExtendSound);
		if (isSlowMo)
			gunBody.animation.Play("StockExtendSM");
		else
			gunBody.animation.Play("StockExtend");
		yield return new WaitForSeconds(0.25f);
		stockMoving = false;
		stockExtended = true;
	}
	
	/// <summary>
	/// Looks up the camera control and muzzle animation components and hides the muzzle flash until
	/// Flash shows it.
	/// </summary>
	public virtual void Main ()
	{
		cameraControlScript = mainCamera.GetComponent(typeof(DoubleBarrelCameraControl)) as DoubleBarrelCameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
