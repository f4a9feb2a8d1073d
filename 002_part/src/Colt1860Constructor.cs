/*
 * Drives an interactive six-shot revolver on a touchscreen. Presses are hit-tested against GUI
 * textures or raycast against named colliders to cock the hammer, pull the trigger, work the
 * loading lever and spin the cylinder, and an accelerometer shake fires or reloads. Shared flags
 * (isBusy, isFiring, isCocked, zooming, reloading) and counters (ammo, chamberPosition, the six
 * position flags) are written by many coroutines and read as guards by the input handlers. Update
 * routes each press to the Check methods, which start timed coroutines whose WaitForSeconds delays
 * are multiplied by slowMoFactor so that slow motion keeps real-time pacing. Cylinder motion is
 * shown by switching renderers across chamberFrames or chamberFramesOS, depending on which side of
 * the gun is in view.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Colt1860Constructor : MonoBehaviour {

	public bool hasBaseWeaponPack = false;
	
	//animations
	public GameObject gunBody, hammer, trigger, silencer, unloadParent, lever, piston, flask;
	/// <summary>
	/// Frames of the cylinder animation; chamberFramesOS is the set used while viewNormal is false.
	/// Each spin loop walks the whole array, hiding frame k and showing frame (k+1) mod 5 or 10 at
	/// step k.
	/// </summary>
	public GameObject[] chamberFrames;
	public GameObject[] chamberFramesOS;
	public GameObject gunBack, reloadAll, newMuzzleFlash, reloadControlCollider, ReloadAllGUI;
	public GameObject clipFull, clipEmpty;
	/// <summary>
	/// FireGun calls Emit on both emitters; ToggleOtherSide keeps active only the GameObject of the
	/// one matching the current view.
	/// </summary>
	public ParticleEmitter chamberSmoke, chamberSmokeOS;
	public Camera mainCamera;
	
	//GUI
	public bool firstTouch = false;
	/// <summary>
	/// Screen position of the latest press, set in Update on mouse-down and used by the GUI hit
	/// tests in the Check methods.
	/// </summary>
	Vector3 fingerPos;
	public GameObject otherSideGUI, topMenuGUI, GUISettingsButton;
	public Texture2D settingsButtonActiveGUI, settingsButtonInactiveGUI;
	public GameObject GUIFireButton;
	public Texture2D fireButtonActiveGUI, fireButtonInactiveGUI;
	public GameObject GUIZoomButton;
	public Texture2D zoomButtonActiveGUI, zoomButtonInactiveGUI;
	public GameObject GUITutorialButton;
	public Texture2D tutorialButtonActiveGUI, tutorialButtonInactiveGUI;
	public GameObject GUIControlCloseMenu, GUIControlReload, GUIControlSelectGun;
	public GameObject settingsMenuGUI, accessoriesMenuGUI;
	public GameObject slowMoGUI, unlimitedAmmoGUI, thumbstickControlGUI;
	public Texture2D slowMo2DTexture, fastMo2DTexture;
	public Texture2D unlimitedAmmoTexture, limitedAmmoTexture;
	public Texture2D regularControlTexture, invertedControlTexture;
	public GUITexture tutorialText;
	public Texture2D tutorialStep1, tutorialStep2, tutorialStep3, tutorialStep4, tutorialStep5;
	public GUITexture TutorialArrow, TutorialHammer, TutorialTrigger, TutorialChamber;
	public Texture2D slideHammer, slideHammerReverse;
	/// <summary>
	/// Current tutorial page, 1 to 5, written only through TutorialStep; AnimateArrow keeps looping
	/// while it equals 4.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn = false;
	public bool arrowAnimating = false;
	/// <summary>
	/// Target x for the arrow's transform, eased toward in AnimateArrow.
	/// </summary>
	public float arrowDestination;
	public bool firstBulletFired = false;
	public bool skipOne = false;
	public GUITexture silencerAttachedGUI;
	public Texture2D silencerAttachedTexture, silencerDetachedTexture;
	public Transform cameraTransform;

	//clip graphic
	public GUITexture clipIndicator;
	/// <summary>
	/// Indicator images by round count; UpdateClip and AnimateShell choose ammoN for N rounds, and
	/// Bump shows ammo6.
	/// </summary>
	public Texture2D ammoBump, ammo6, ammo5, ammo4, ammo3, ammo2, ammo1, ammo0;
	int downX, downY, upX, upY, mouseX, mouseY;
	float touch1, touch2, touch3;

	//sounds
	public AudioClip gunShot, silencedGunShot, pullBack, letGo, emptyClick;
	public AudioClip shellEmpty, shellEmpty2, shellEmpty3, shellFull;
	public AudioClip reload1, reload2, reload3;
	public AudioClip menuSound1, menuSound2;
	public AudioClip spinChamberSound, openChamberSound, closeChamberSound;
	public AudioClip loadPaperCartridge;

	/// <summary>
	/// Latched once a drag has run one lever cycle, so the SlideTouch coroutines started on later
	/// frames of the same drag do not repeat it; cleared on mouse-up.
	/// </summary>
	public bool levering = false; //just so we can see
	/// <summary>
	/// Set on the first frame a drag hits LeverControl so that leverOffset is captured only once
	/// per drag.
	/// </summary>
	public bool leverTouched = false;

	/// <summary>
	/// leverCalc is the current hit x plus leverOffset, and it is compared with leverReturnPosition
	/// + 0.265 to start a lever cycle.
	/// </summary>
	public float leverCalc, leverOffset;
	/// <summary>
	/// World-space x of the lever at rest, cached in Start by cacheReturnPosition.
	/// </summary>
	public float leverReturnPosition = 0;

	//variables for animations
	public bool reloading = false;
	public bool isSettingsMenu = false;
	public bool isAccessoriesMenu = false;
	public bool isSwiping = false;
	public bool isFiring = false;
	/// <summary>
	/// Blocks firing, reloading, the settings button and most collider actions; ToggleSettings,
	/// Reload and CheckReloadAll set it and clear it.
	/// </summary>
	public bool isBusy = false;
	/// <summary>
	/// chambered says whether the slot under the hammer holds a live round, and PrepFireGun
	/// recomputes it from the position flags after turning the cylinder. triggerPulledBack lets a
	/// zoomed trigger drag fire only once until mouse-up.
	/// </summary>
	public bool userSliding = false, triggerSliding = false, chambered = true, unlimitedAmmo = false, regularThumbstick = false, triggerPulledBack = false;
	public bool silenced = false, slideHold = false, userSpinning = false;
	/// <summary>
	/// isCocked is toggled by taps on SlideControl and cleared by each shot or dry fire.
	/// unloadingShells stops Update from restarting UnloadShells during its one-second run.
	/// </summary>
	public bool isCocked = false, unloadingShells = false, slidingBullets = false, slidingTrigger = false;
	/// <summary>
	/// zoomedIn and zoomedOut describe the three camera states that Zoom cycles through: neither
	/// set is the normal view, zoomedIn is the close view and zoomedOut is the wide silencer view.
	/// zooming blocks a new zoom while a field-of-view ramp runs.
	/// </summary>
	public bool movingToOtherSide = false, canSpin = false, chamberSlideSpinning = false, zooming = false, zoomedIn = false, zoomedOut = false;
	/// <summary>
	/// hammerSoundHasTriggered is set when a tap cocks the hammer, and a later slide release counts
	/// it as an attempted fire. topLock chooses the BumpToplock animation in Bump.
	/// </summary>
	public bool isSlowMo = false, slideOffsetCalc = false, triggerOffsetCalc = false, hammerSoundHasTriggered = false, needsBump = false, topLock = false, spinPositionTouched = false;
	public bool chamberSpinning;
	/// <summary>
	/// One flag per cylinder slot, true while that slot holds a live round. AnimateShell sets the
	/// lowest cleared flag up to its slot number, FireGun clears the slot at chamberPosition,
	/// UnloadShells clears all six, and Start, LimitAmmo and the unlimited refill set all six.
	/// </summary>
	public bool position1 = false, position2 = false, position3 = false, position4 = false, position5 = false, position6 = false;
	/// <summary>
	/// True for the starting side; false after ToggleOtherSide has turned the camera 180 degrees.
	/// The flag switches the frame arrays, the hint positions and the device orientation that
	/// triggers an unload.
	/// </summary>
	public bool viewNormal = true;
	
	/// <summary>
	/// Camera z and y offsets from originalCameraPosition that Update eases toward. ToggleOtherSide
	/// first sets an intermediate pair (1.62, 0.175) and then a final one (3.4, 0 going over, or 0,
	/// 0 coming back).
	/// </summary>
	public float viewDifferentOffset, viewHeightJumpOffset;
	/// <summary>
	/// ammo counts live rounds, normally 0 to 6, but Bump and the unlimited refill in UpdateClip
	/// set it to 7. shellsInChamber and spentShellsInChamber tell UnloadShells how many casings to
	/// drop and how many of them are fired.
	/// </summary>
	public int ammo = 6, shellsInChamber = 6, spentShellsInChamber = 0, zoomDirection, zoomPivot;
	public int ejectShellReference = 1, ejectBulletReference = 1;
	public float slideOffset, slideCalc, slideReturnPosition;
	public float triggerOffset, triggerCalc, triggerReturnPosition;
	/// <summary>
	/// 1 at normal speed and 0.25 in slow motion. WaitForSeconds counts scaled time, so multiplying
	/// a delay by this keeps its real length: 0.016 × 0.25 = 0.004 game seconds, which is 0.016
	/// real seconds at Time.timeScale 0.25.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration;
	/// <summary>
	/// Low-pass filtered accelerometer axes, updated in FixedUpdate.
	/// </summary>
	public float myAccelerometer1, myAccelerometer2, myAccelerometer3;
	/// <summary>
	/// Time of the last accepted shake; further shakes are ignored for 0.5 seconds after it.
	/// </summary>
	public float lastTime = 0;
	public float topLockOffset = 0;
	/// <summary>
	/// Delay between sprite cells in ShellSpin and BulletSpin; SlowMo sets it to 0.008 or 0.02.
	/// </summary>
	public float animationFrameTime = 0.016f;
	
	/// <summary>
	/// Slot under the hammer, 1 to 6. PrepFireGun, Reload and the lever cycle advance it and wrap
	/// from 6 to 1, and SpinChamber chooses it at random.
	/// </summary>
	public int chamberPosition = 6;
	public Vector2 originalSlideTouch;
	public Vector3 lastSlideTouch;
	public float spinTouch = 0.0f;
	/// <summary>
	/// Camera rest position captured in Start. Every camera ease in Update, Zoom, SilencerZoom and
	/// ReturnCamera aims at this position plus an offset.
	/// </summary>
	public Vector3 originalCameraPosition;
	public Colt1860CameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	
	//more variables
	public float speed = 5.0f;
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;
	//maps
	public GameObject load1, load2, load3, load4, load5, load6;
	/// <summary>
	/// Casings that drop out in UnloadShells; only the first shellsInChamber of them are activated.
	/// </summary>
	public GameObject unload1, unload2, unload3, unload4, unload5, unload6;
	
	//reload animations
	public float reloadOffset, reloadCalc;
	public bool reloadOffsetCalc = false;
	/// <summary>
	/// World position of load1 at start; loadN returns to this position minus (N-1) ×
	/// distanceBetweenBullets on x.
	/// </summary>
	public Vector3 reloadReturnPosition;
	public float reloadReturnPositionY;
	/// <summary>
	/// Spacing of the loading row, load1.x − load2.x from Start. For example, load1 at 1.0 and
	/// load2 at 0.9 give 0.1, so load3 returns to 0.8.
	/// </summary>
	public float distanceBetweenBullets;
	public int bulletsToMove;
	public bool chamberOut = false;
	/// <summary>
	/// UnloadShells sets all six; on mouse-up each ready round is put back in its row slot.
	/// </summary>
	public bool load1Ready = false, load2Ready = false, load3Ready = false, load4Ready = false, load5Ready = false, load6Ready = false;
	/// <summary>
	/// Flips on each cylinder frame pass and chooses modulus 10 or 5 for the frame index, so
	/// consecutive passes differ.
	/// </summary>
	public bool halfSpun = false;
	/// <summary>
	/// Rest position of the reload collider. Zooming in lifts the collider 0.09 on y, and leaving
	/// the close view restores this position.
	/// </summary>
	public Vector3 reloadColliderPosition;
	
/////////////////////////
public virtual void Awake (){
///////////////////////// 
	//GUI assignments
	otherSideGUI = GameObject.Find("GUITextures/GUITexture-OtherSide");
	// Each GUI object is looked up by its path under GUITextures or GUIControl, and each texture
	// is loaded from Resources/SimulatorGUI, so scene object names and asset paths must match
	// these strings. GameObject.Find returns null for a missing object, and Start then uses
	// several of these references directly.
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
	/// Ends the analytics session when the app is paused, with a 120000 ms (two-minute) window in
	/// which it can be continued, and starts a session again on resume.
	/// </summary>
	public virtual void OnApplicationPause(bool paused)
	{
		if (paused == true)
		{

			FlurryAndroid.setContinueSessionMillis(120000);
			FlurryAndroid.onEndSession();
		}else
		{
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
		}
	}

/////////////////////////
	public virtual void Start () {
/////////////////////////
	Screen.orientation = ScreenOrientation.LandscapeLeft;
	// Both PlayerPrefs keys read 0 when unset, so the weapon pack is enabled only when either key
	// has been stored as 1.
	if (PlayerPrefs.GetInt("testbaseweaponpack") == 1 || PlayerPrefs.GetInt("paidVersion") == 1)
	{
		hasBaseWeaponPack = true;
	}else
	{
		hasBaseWeaponPack = false;
	}
	// Cached before anything moves the camera, because all camera eases aim at this position.
	originalCameraPosition = mainCamera.transform.position;
	slowMoGUI.guiTexture.texture = fastMo2DTexture;
	ammo = 6;
	unlimitedAmmo = false;
	userSliding = false;
	triggerSliding = false;
	triggerPulledBack = false;
	// ClampForever holds each gun animation on its last frame until another one plays; a trigger
	// drag in SlideTouch switches this to Once.
	gunBody.animation.wrapMode = WrapMode.ClampForever;
	//cache original rest positions
	cacheReturnPosition();
	cameraTransform = mainCamera.transform;
	isSettingsMenu = false;
	settingsMenuGUI.guiTexture.enabled = false;
	slowMoGUI.guiTexture.enabled = false;
	unlimitedAmmoGUI.guiTexture.enabled = false;
	thumbstickControlGUI.guiTexture.enabled = false;
	// GetFloat returns 0 for an unset key, so only a stored -1 selects the inverted thumbstick; 0
	// or 1 both give the regular direction.
	float _direction = PlayerPrefs.GetFloat("thumbstickDirection");
	if (_direction == -1)
	{	
		cameraControlScript.thumbstickDirection = -1;
		thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		regularThumbstick = false;
	}else
	{
		cameraControlScript.thumbstickDirection = 1;
		thumbstickControlGUI.guiTexture.texture = regularControlTexture;
		regularThumbstick = true;
	}
	animationFrameTime = 0.016f;
	slowMoFactor = 1;
	
	chambered = true;
	// Row positions for the loading rounds come from load1 and load2 as placed in the scene, which
	// lets UnloadShells and mouse-up put each round back.
	reloadReturnPosition = load1.transform.position;
	distanceBetweenBullets = load1.transform.position.x - load2.transform.position.x;
	// All six slots start loaded, matching ammo = 6.
	position1 = true;
	position2 = true;
	position3 = true;
	position4 = true;
	position5 = true;
	position6 = true;
	Time.timeScale = 1;
	slowMoFactor = 1;
	reloadColliderPosition = reloadControlCollider.transform.position;
}
	
/////////////////////////
	public virtual void AnimationTest (){
/////////////////////////
	}

/////////////////////////
	public virtual IEnumerator AnimateShell(GameObject shell, int shellRef) {
/////////////////////////
		yield return new WaitForSeconds(0);
		// Steps through 32 cells of a horizontal strip at offset j/32 (0, 0.03125 … 0.96875), one
		// cell per 0.016 real seconds, before recording the loaded round.
		for (float j = 0; j < 32; j++) {
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(j * 0.03125F, 0));
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
		// Round N sets ammo and shellsInChamber to N. It marks the lowest empty slot among 1 to
		// N-1 as loaded, or slot N if those are all full. For example, shellRef 3 with position1
		// set and position2 cleared marks position2.
		switch (shellRef)
		{
			case 1:
				clipIndicator.guiTexture.texture = ammo1;
				load1.active = false;
				ammo = 1;
				shellsInChamber = 1;
				position1 = true;
				break;
			case 2:
				clipIndicator.guiTexture.texture = ammo2;
				load2.active = false;
				ammo = 2;
				shellsInChamber = 2;
				if (position1)
				{position2 = true;}else{position1 = true;}
				break;
			case 3:
				clipIndicator.guiTexture.texture = ammo3;
				load3.active = false;
				ammo = 3;
				shellsInChamber = 3;
				if (position1)
				{if (position2){position3 = true;}else{position2 = true;}}else{position1 = true;}
				break;
			case 4:
				clipIndicator.guiTexture.texture = ammo4;
				load4.active = false;
				ammo = 4;
				shellsInChamber = 4;
				if (position1)
				{if (position2)
					{if (position3){position4 = true;}else{position3 = true;}}else{position2 = true;}}else{position1 = true;}
				break;
			case 5:
				clipIndicator.guiTexture.texture = ammo5;
				load5.active = false;
				ammo = 5;
				shellsInChamber = 5;
				if (position1)
				{if (position2)
					{if (position3){if (position4){position5 = true;}else{position4 = true;}}else{position3 = true;}}else{position2 = true;}}else{position1 = true;}
				break;
			case 6:
				clipIndicator.guiTexture.texture = ammo6;
				load6.active = false;
				ammo = 6;
				shellsInChamber = 6;
				if (position1)
				{if (position2)
					{if (position3){if (position4){if (position5){position6 = true;}else{position5 = true;}}else{position4 = true;}}else{position3 = true;}}else{position2 = true;}}else{position1 = true;}
				break;
		}
	}
	
/////////////////////////
	public virtual void cacheReturnPosition (){
/////////////////////////
	leverReturnPosition = lever.transform.position.x;
	// The lever rest is cached as world x and the trigger rest as local x, which is how SlideTouch
	// compares each of them.
	triggerReturnPosition = trigger.transform.localPosition.x;
	}
	
	/////////////////////////
	public virtual void FixedUpdate (){
	/////////////////////////
	// we are using the last accelerometer input as a low-pass filter to separate movement from gravity
    myAccelerometer1 = Input.acceleration.x * 0.1F + myAccelerometer1 * (1.0F - 0.1F);
    // Each axis keeps 90% of its old filtered value and takes 10% of the new reading. A filtered x
    // of 0 and a reading of 3 give a filtered 0.3, so the movement on x below is 3 − 0.3 = 2.7.
    myAccelerometer2 = Input.acceleration.y * 0.1F + myAccelerometer2 * (1.0F - 0.1F);
    myAccelerometer3 = Input.acceleration.z * 0.1F + myAccelerometer3 * (1.0F - 0.1F);
    
    // we get the movement by substracting from the accelerometer value its last filter output
    float myMovementX = Input.acceleration.x - myAccelerometer1;
    // The length of the three residuals is compared with 2.2. A value at or above it, more than
    // 0.5 seconds after the last shake, reloads while chamberOut is set and otherwise fires
    // through the same guards as the fire button.
    float myMovementY = Input.acceleration.y - myAccelerometer2;
    float myMovementZ = Input.acceleration.z - myAccelerometer3;
    
    // calculate total movement
    float myMovement = Mathf.Sqrt(myMovementX * myMovementX + myMovementY * myMovementY + myMovementZ * myMovementZ);
    
        //shake detection
    	if (myMovement >= 2.2F && !(Time.time <= lastTime + 0.5f))
        {
         //Check to see if needs reloading
			if (chamberOut)
			{
				//needs load
				StartCoroutine(Reload());
			}else
			{
				//assume needs firing
				if (!isFiring && !isBusy){FireFromButton();}
			}
            // Only an accepted shake restarts the 0.5-second cooldown.
            lastTime = Time.time;
        }
  }

/////////////////////////
	public virtual void Update (){
	/////////////////////////
		bool touchDebug = true;
		// With the cylinder out and shells still in it, turning the device over relative to the
		// viewed side dumps them: PortraitUpsideDown on the normal side, Portrait on the reversed
		// side. UnloadShells sets unloadingShells before its first yield, so later frames do not
		// start it again.
		if (chamberOut && !unloadingShells)
		{
			if (shellsInChamber > 0)
			{
				if (Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown && viewNormal && !slidingBullets)
				{
					StartCoroutine(UnloadShells());
				}
				if (Input.deviceOrientation == DeviceOrientation.Portrait && !viewNormal && !slidingBullets)
				{
					StartCoroutine(UnloadShells());
				}
			}
		}
		// Input is ignored until the first mouse-up sets firstTouch. Escape resets the time scale
		// so slow motion does not carry over, stores GunSelection3 under the LoadLevel key and
		// loads the Loading scene.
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
			StartCoroutine (ToggleSettings());
		}
		//reversing camera movement--stay down to the silencer
		if (!zoomedIn){
			// Outside the close view the camera eases each frame toward its rest position plus the
			// side and height offsets. Dividing by slowMoFactor restores the real-time rate when
			// Time.deltaTime is scaled to a quarter. The test leaves out the height offset, so the
			// ease keeps running while viewHeightJumpOffset is not zero.
			if (mainCamera.transform.position != (originalCameraPosition + new Vector3(0,0,viewDifferentOffset)))
			{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
			}
		}else{
			// While zoomed in, only z is eased; x and y stay where Zoom placed them.
			if (mainCamera.transform.position.z != (originalCameraPosition.z + viewDifferentOffset))
			{
				float newPositionZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
				Vector3 newV3 = cameraTransform.position;
				newV3.z = newPositionZ;
				cameraTransform.position = newV3;
			}
		}
		
		//check for mouse clicks on mobile (from editor testing)
		if (Input.GetMouseButtonDown(0) && firstTouch)
		{
			//testing
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			// Outside the settings menu all the gameplay checks run on the same press, so one tap
			// can hit a GUI button and a collider. Inside the menu only the menu controls are
			// checked.
			if (!isSettingsMenu)
			{
				//not in a menu
				CheckTutorial();
				CheckOtherSide();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				StartCoroutine(CheckReloadAll());
				CheckColliders();
			}else{
				//in a menu
				if (isAccessoriesMenu)
				{
					CheckSilencer();
					CheckSettings();
					CheckCloseSettings();
					CheckBackToGunSelection();
				}else{
					CheckSlowMo();
					CheckLimitedAmmo();
					CheckThumbstick();
					CheckCloseSettings();
					CheckSettings();
					CheckBackToGunSelection();
				}
			}
		}
		//check for mouse up
		if (Input.GetMouseButtonUp(0))
		{
			//first touch so no swiping
			if (firstTouch)
			{
				// The first release only sets firstTouch; later releases end any drag in progress.
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				//allow camera movement
				cameraControlScript.SetNavigate(true);
				//reset user spin flag
				userSpinning = false;
				// Clearing these lets the next drag capture a fresh leverOffset and run another
				// lever cycle.
				leverTouched = false;
				levering = false;
				//make sure fire button back to normal
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				//check if orientation is normal and slide was triggered
				if (!isSettingsMenu)
				{
				// touchDebug is true, so this branch runs whenever userSliding is set.
				if (userSliding == touchDebug)
				{
				
					//swipe calculation for sound effect placement
					float slideEnded = -slideCalc;
					// Release volume comes from slide depth: −slideCalc is clamped to 0 to 0.08
					// and divided by 0.08. So slideCalc −0.04 gives volume 0.5, and anything below
					// −0.08 gives 1.
					slideEnded = Mathf.Clamp(slideEnded, 0, 0.08f);
					slideEnded = slideEnded / 0.08f;
					//set user sliding flag
					userSliding = false;
					audio.PlayOneShot(letGo, slideEnded);
					topLock = false;
					topLockOffset = 0;
					// Releasing a cocked hammer counts as a shot attempt: with rounds left it
					// marks the chamber loaded and spends one, and at zero it marks the chamber
					// dry.
					if (hammerSoundHasTriggered)
					{
						if (ammo == 0)
						{
							//no more ammo therefore counts as a dry fire
							chambered = false;
						}
						if (ammo > 0)
						{
							//counts as an attempted fire
							chambered = true;
							ammo--;
							UpdateClip();
						}
					}
					hammerSoundHasTriggered = false;
					//recalculate off set for next swipe
					slideOffsetCalc = false;
					//reset original touch pos
					originalSlideTouch = Vector2.zero;
				}
				
				//if trigger sliding has ended
				if (slidingTrigger == touchDebug)
				{
					//recalculate offset for next use
					triggerOffsetCalc = false;
					//reset firing flag
					triggerPulledBack = false;
						//send trigger back to resting position
						float newPosition = triggerReturnPosition;
						// On release the trigger snaps back to its cached local rest x.
						Vector3 newPositionV3 = trigger.transform.localPosition;
						newPositionV3.x = newPosition;
						trigger.transform.localPosition = newPositionV3;
					slidingTrigger = false;
				}
				
				
				reloadOffsetCalc = false;
				
				// ReloadHold clears slidingBullets after one second, or after two real seconds in
				// slow motion.
				StartCoroutine(ReloadHold());
				spinPositionTouched = false;
				// Rounds still waiting to load snap back to their row slots: load1 to
				// reloadReturnPosition, and loadN shifted by (N-1) × distanceBetweenBullets.
				if (load1Ready)
				{load1.transform.position = reloadReturnPosition;}
				if (load2Ready)
				{load2.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets, 0, 0);}
				if (load3Ready)
				{load3.transform.position = reloadReturnPosition - new Vector3(2 * distanceBetweenBullets, 0, 0);}
				if (load4Ready)
				{load4.transform.position = reloadReturnPosition - new Vector3(3 * distanceBetweenBullets, 0, 0);}
				if (load5Ready)
				{load5.transform.position = reloadReturnPosition - new Vector3(4 * distanceBetweenBullets, 0, 0);}
				if (load6Ready)
				{load6.transform.position = reloadReturnPosition - new Vector3(5 * distanceBetweenBullets, 0, 0);}
				}
			}else{
			firstTouch = true;
			}
		}
	
	/////LISTEN FOR SWIPE
		//check for mouse clicks on mobile (from editor testing)
		if (Input.GetMouseButton(0) && firstTouch)
		{
			//testing
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
			
			// While the press is held outside the menu, a new SlideTouch coroutine starts every
			// frame. Its flags (triggerOffsetCalc, leverTouched, levering) keep the per-drag
			// values and stop the lever cycle from repeating.
			if (!isSettingsMenu)
			{
			//check if in a menu or not
			StartCoroutine(SlideTouch());
			}
		}
	}
////////////////////////////////
		//Back to Gun Selection button
		public virtual void CheckBackToGunSelection (){
		// Same exit as Escape: resets the time scale, stores the target scene name under LoadLevel
		// and loads the Loading scene.
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
}
////////////////////////////////
		//tighten chamber
		public virtual IEnumerator spinSpinSpin (){
			// Raises the slot counter by one before the guard and without wrapping; PrepFireGun
			// folds any value back with (p % 6) + 1, so 7 becomes 2. The frame pass runs only when
			// not busy or while a reload holds isBusy, and the click is skipped during reloads.
			chamberPosition++;
			if (!isBusy || reloading)
			{
				canSpin = false;
				chamberSpinning = true;
				int chamberVar;
				int incrementRef4 = 0;
				// halfSpun alternates: one pass uses modulus 10, the next modulus 5.
				if (halfSpun)
				{halfSpun = false; chamberVar = 5;}else{halfSpun = true; chamberVar = 10;}
					if (viewNormal)
					{
						foreach (GameObject chamberFrame in chamberFrames)
						{
							chamberFrame.renderer.enabled = false;
							// At step k, frame k is hidden and frame (k+1) mod chamberVar is
							// shown. With chamberVar 5, step 4 shows frame 0 and step 7 shows
							// frame 3, so this pass never shows frames above 4.
							chamberFrames[(incrementRef4 + 1) % chamberVar].renderer.enabled = true;
							incrementRef4++;
							yield return new WaitForSeconds(0.016f);
						}
					}else{
						foreach (GameObject chamberFrame in chamberFramesOS)
						{
							chamberFrame.renderer.enabled = false;
							chamberFramesOS[(incrementRef4 + 1) % chamberVar].renderer.enabled = true;
							incrementRef4++;
							yield return new WaitForSeconds(0.016f);
						}
					}
				if (!reloading){audio.PlayOneShot(emptyClick);}
				chamberSpinning = false;
			}
		}
////////////////////////////////
		//check for zoom button
		public virtual void CheckZoom (){
		// A zoom press also suspends camera navigation until the next mouse-up turns it back on.
		if (GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming)
		{
			StartCoroutine(Zoom());
			//disable camera control
			cameraControlScript.SetNavigate(false);
		}
}
////////////////////////////////
		//zoom
		public virtual IEnumerator Zoom (){
		// Chooses the transition from the current state. Wide goes to normal. Close goes to wide
		// when the silencer is fitted and to normal otherwise. Normal goes to close. Each ramp
		// step waits 0.016 real seconds.
		if (zoomedOut)
		{
			zooming = true;
			zoomedOut = false;
			cameraControlScript.zoomedOut = false;
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			if (silenced) {cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());}
			// Nine steps from 27.75 down to 19.75 while easing the camera back to rest, then a
			// snap to 18.25.
			for (float i = 27.75f; i > 19; i -= 1) {
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25 / slowMoFactor);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		}else{
		if (zoomedIn)
		{
			// Leaving the close view with the silencer fitted goes straight to the wide view: 18
			// steps from 9 to 26, then 27.75, easing the camera 0.23 along x.
			if (silenced)
			{
				zooming = true;
				zoomedIn = false;
				zoomedOut = true;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.zoomedOut = true;
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
				for (float i = 9; i < 27; i += 1) {
					mainCamera.fieldOfView = i;
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f,0,0), Time.deltaTime * 25 / slowMoFactor);
					yield return new WaitForSeconds(0.016f * slowMoFactor);
				}
				mainCamera.fieldOfView = 27.75f;
				// Leaving the close view puts the reload collider back at its cached rest
				// position.
				reloadControlCollider.transform.position = reloadColliderPosition;
				zooming = false;
			}else{
				zooming = true;
				zoomedIn = false;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
				// Without a silencer the field of view steps from 9 to 17 and snaps to 18.25, with
				// no camera move.
				for (float i = 9; i < 18; i += 1) {
					mainCamera.fieldOfView = i;
					yield return new WaitForSeconds(0.016f * slowMoFactor);
				}
				mainCamera.fieldOfView = 18.25f;
				reloadControlCollider.transform.position = reloadColliderPosition;
				zooming = false;
			}
		}else{
			// Zooming in first switches the tutorial off. It then steps from 18.2 down to 10.2,
			// snaps to 9.175, eases the camera toward the close offset and lifts the reload
			// collider 0.09.
			if (isTutorialOn){ToggleTutorialObjects();}
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
			for (float i = 18.2f; i > 10; i -= 1) {
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.25f,0.0263364f,viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 9.175f;
			reloadControlCollider.transform.position = reloadColliderPosition + new Vector3(0, 0.09f, 0);
			zooming = false;
		}}
	
}
		//silencer zoom
		public virtual IEnumerator SilencerZoom (){
				// Goes from the normal view to the wide view when the silencer is fitted: nine
				// steps from 18.25 to 26.25, then 27.75. Its camera ease uses Time.deltaTime × 25
				// with no slowMoFactor division, so each step moves a quarter as far in slow
				// motion.
				zooming = true;
				zoomedIn = false;
				zoomedOut = true;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.zoomedOut = true;
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				for (float i = 18.25f; i < 27; i += 1) {
					mainCamera.fieldOfView = i;
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f,0,0), Time.deltaTime * 25);
					yield return new WaitForSeconds(0.016f * slowMoFactor);
				}
				mainCamera.fieldOfView = 27.75f;
				zooming = false;
	}
		//check for slow mo
		public virtual void CheckSlowMo (){
		if (slowMoGUI.guiTexture.HitTest(fingerPos))
		{
			SlowMo();
			//disable camera control
			cameraControlScript.SetNavigate(false);
		}
}
		//slow mo
		public virtual void SlowMo (){
		// Switches between normal and quarter speed and updates every dependent value together:
		// time scale, slowMoFactor, the touch pad factor, the muzzle animation flag, audio pitch
		// (0.75), camera speed (2) and animationFrameTime (0.008). Switching back sets
		// animationFrameTime to 0.02, whereas Start uses 0.016.
		if (isSlowMo)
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
			animationFrameTime = 0.02f;
		}else{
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
		//check for unlimited ammo in settings
		public virtual void CheckLimitedAmmo (){
		if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos))
		{
			LimitAmmo();
			//disable camera control
			cameraControlScript.SetNavigate(false);
		}
}
		//unlimited ammo
		public virtual void LimitAmmo (){
		// Turning unlimited ammo on refills all six slots and the indicator; turning it off leaves
		// the current count. UpdateClip does the ongoing refill when a shot leaves one round.
		if (unlimitedAmmo)
		{
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture;
		}else{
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
		//check for thumbstick in settings
		public virtual void CheckThumbstick (){
		if (thumbstickControlGUI.guiTexture.HitTest(fingerPos))
		{
			SetThumbstick();
			//disable camera control
			cameraControlScript.SetNavigate(false);
		}
}			
		//thumbstick setter
		public virtual void SetThumbstick (){
		// Stores the direction under thumbstickDirection as −1 or 1, the values Start reads back.
		if (regularThumbstick)
		{
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1);
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		}else{
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1);
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
		}
}	
		//check for accessories in settings
		public virtual void CheckAccessories (){
}
		//silencer menu
		public virtual void ChooseAccessories (){
			// Swaps the settings panel for the accessories panel; Update then routes presses to
			// the accessories checks while isSettingsMenu stays set.
			isAccessoriesMenu = true;
			audio.PlayOneShot(menuSound2);
			settingsMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = false;
			unlimitedAmmoGUI.guiTexture.enabled = false;
			thumbstickControlGUI.guiTexture.enabled = false;
			accessoriesMenuGUI.guiTexture.enabled = true;
			silencerAttachedGUI.guiTexture.enabled = true;
		}
		//check for silencer in settings
		public virtual void CheckSilencer (){
		}
		//silencer toggle
		public virtual void ToggleSilencer (){
			// Removing the silencer in the normal view hides the touch pad GUI and eases the
			// camera home; in the wide view it calls Zoom, which returns to normal. Fitting it in
			// the normal view runs SilencerZoom to the wide view. In the close view it calls Zoom,
			// which reads the silenced flag set just above and goes wide, so the flag must be set
			// first.
			if (silenced)
			{
				silenced = false;
				cameraControlScript.silenced = false;
				audio.PlayOneShot(menuSound1);
				silencerAttachedGUI.guiTexture.texture = silencerDetachedTexture;
				silencer.active = false;
				if (!zoomedIn && !zoomedOut){
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				StartCoroutine(ReturnCamera());}
				if (zoomedOut){StartCoroutine(Zoom());}
			}else{
				silenced = true;
				cameraControlScript.silenced = true;
				audio.PlayOneShot(menuSound2);
				silencerAttachedGUI.guiTexture.texture = silencerAttachedTexture;
				silencer.active = true;
				if (!zoomedIn && !zoomedOut){
				StartCoroutine(SilencerZoom());}
				if (zoomedIn){StartCoroutine(Zoom());}
			}
		}

	/// <summary>
	/// Eases the camera 31 times toward its rest position, one step per 0.016 real seconds.
	/// </summary>
	public virtual IEnumerator ReturnCamera()
	{
		for (int i = 1; i < 32; i++) {
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
	}	
	
	//check for other side button
	public virtual void CheckOtherSide (){
	if (otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide)
	{
		StartCoroutine(ToggleOtherSide());}
}

	/// <summary>
	/// Flips the view in two stages. First it sets offsets (1.62 z, 0.175 y) that Update eases the
	/// camera toward. After 0.25 real seconds it swaps the models and smoke emitters, sets the
	/// camera yaw to 180 or 0 and sets the final offset (3.4 or 0). The last 0.2-second wait is not
	/// multiplied by slowMoFactor, so in slow motion the button stays locked for 0.8 real seconds.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide()
	{
		movingToOtherSide = true;
		if (viewNormal){
			viewNormal = false;
			viewDifferentOffset = 1.6200F;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBack.renderer.enabled = true;
			gunBody.renderer.enabled = false;
			chamberSmoke.gameObject.active = false;
			chamberSmokeOS.gameObject.active = true;
			// Reapplying the current page moves the hints to match the new side.
			if (isTutorialOn){TutorialStep(tutorialStep);}
			// Moves the unload casings 0.7 on z to the reversed side.
			unloadParent.transform.localPosition = new Vector3(0, 0, 0.7f);
			int yFlip = 180;
			Vector3 tempYFlip = mainCamera.transform.localEulerAngles;
			tempYFlip.y = yFlip;
			mainCamera.transform.localEulerAngles = tempYFlip;
			viewDifferentOffset = 3.4F;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}else{
			viewNormal = true;
			viewDifferentOffset = 1.6200F;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBack.renderer.enabled = false;
			chamberSmoke.gameObject.active = true;
			chamberSmokeOS.gameObject.active = false;
			gunBody.renderer.enabled = true;
			if (isTutorialOn){TutorialStep(tutorialStep);}
			unloadParent.transform.localPosition = new Vector3(0, 0, 0);
			int yFlip = 0;
			Vector3 tempYFlip = mainCamera.transform.localEulerAngles;
			tempYFlip.y = yFlip;
			mainCamera.transform.localEulerAngles = tempYFlip;
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
	}
		//check for settings button
		public virtual void CheckSettings (){
		if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
		{
		StartCoroutine(ToggleSettings());}
}
		//toggle settings menu
		public virtual IEnumerator ToggleSettings (){
		// isBusy holds until the next frame, so checks later in the same press that test it cannot
		// start another toggle or action.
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
		}else{
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled = true;
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;
			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;
			// Opening the menu also switches the tutorial off.
			if (isTutorialOn){ToggleTutorialObjects();}
		}
		yield return null;
		isBusy = false;
}
	
/////////////////////////
		public virtual void CheckCloseSettings (){
	/////////////////////////
	//See if menu is going to be turned off
		if ((!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos)) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos) )
		{
			//it isn't NOT a hit and is closed already, so turn off menu
			StartCoroutine(ToggleSettings());
		}
}
	
/////////////////////////
	//Tutorial
		public virtual void CheckTutorial (){
		if (GUITutorialButton.guiTexture.HitTest(fingerPos))
			{ToggleTutorialObjects();}
}
	
	/// <summary>
	/// Turning the tutorial on leaves slow motion. Without the silencer it undoes the close zoom
	/// through Zoom. With the silencer fitted, the wide view is left by removing the silencer and
	/// the close view goes through Zoom to the wide view. The current page is then shown. Turning
	/// the tutorial off fades out each hint that is showing.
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
				//normal gun
				if (zoomedIn)
				{
					StartCoroutine(Zoom());
				}
			}else{
			//silencer is on
				if (zoomedOut)
				{
					ToggleSilencer();
				}else if (zoomedIn)
				{
					StartCoroutine(Zoom());
				}
			}
			TutorialStep(tutorialStep);
		}else{
			isTutorialOn = false;
			tutorialText.guiTexture.enabled = false;
			TutorialArrow.guiTexture.enabled = false;
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
			if (TutorialTrigger.enabled){StartCoroutine(FadeOut(TutorialTrigger));}
			if (TutorialChamber.enabled){StartCoroutine(FadeOut(TutorialChamber));}
			if (TutorialHammer.enabled){StartCoroutine(FadeOut(TutorialHammer));}
			if (TutorialArrow.enabled){StartCoroutine(FadeOut(TutorialArrow));}
		}
	}
			//arrow animation
		public virtual IEnumerator AnimateArrow (){
			// Eases the arrow's x toward arrowDestination while page 4 is showing, one step every
			// 0.016 seconds at rate 4 × Time.deltaTime / slowMoFactor. The loop ends when the page
			// changes or the tutorial closes.
			TutorialArrow.guiTexture.enabled = true;
			Transform arrowTransform = null;
			arrowTransform = TutorialArrow.transform;
			arrowAnimating = true;
			while (tutorialStep == 4 && isTutorialOn){
			arrowTransform.position = new Vector3(Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor), arrowTransform.position.y, arrowTransform.position.z);
			yield return new WaitForSeconds(0.016f);
			}
			arrowAnimating = false;
}

/////////////////////////
	//check for fire button
	public virtual void CheckFireButton (){
	/////////////////////////
		if (GUIFireButton.guiTexture.HitTest(fingerPos))
	    {
			// The fire button shows as active on any hit, even when firing is blocked; mouse-up
			// resets it.
			if (!isBusy && !isFiring)
			{
				FireFromButton();
				//disable camera control
				cameraControlScript.SetNavigate(false);
			}
			GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
		}
}

/////////////////////////
	//Fire from button
	public virtual void FireFromButton (){
	/////////////////////////
		if (!isBusy && !isFiring && isCocked)
		{
			// Firing needs a cocked hammer and no shot or busy action in progress; the shake
			// detector goes through the same path.
			StartCoroutine(PrepFireGun());
		}
}


/////////////////////////
	//Reload from Reload All
    public virtual IEnumerator CheckReloadAll () {
	/////////////////////////
		
		if (reloadAll.guiTexture.HitTest(fingerPos))
		{
			// Runs only on an empty gun and loads all six rounds. Each round takes 0.45 s of
			// LoadBullet, an AnimateShell update, 0.55 s, a cylinder pass and 0.2 s, which is 1.2
			// s each and 7.2 s for six. Six 0.9-second lever cycles follow. reloading stays set
			// throughout, so spinSpinSpin animates despite isBusy and stays silent.
			if (ammo == 0)
			{
				ReloadAllGUI.guiTexture.guiTexture.enabled = false;
				int reloadVar;
				if (ammo == 0){TutorialStep(3);}else{TutorialStep(1);}
				if (ammo > 0)
				{
					//counts as an attempted fire
					chambered = true;
				}
				reloading = true;
				isBusy = true;
				gunBody.animation.Play("Tilt");
				yield return new WaitForSeconds(0.4f);
				// With ammo at 0 on entry, ammo goes from 1 to 6 as j runs from 0 to 5, and the
				// switch chooses the matching row round to animate.
				for (float j = 0; j <= 5; j++) { // loop thru x6
					gunBody.animation.Rewind("LoadBullet");
					gunBody.animation.Play("LoadBullet");
					yield return new WaitForSeconds(0.45f);
					ammo++;
					switch (ammo)
					{
						case 1:
							StartCoroutine(AnimateShell(load1, 1));
							break;
						case 2:
							StartCoroutine(AnimateShell(load2, 2));
							break;
						case 3:
							StartCoroutine(AnimateShell(load3, 3));
							break;
						case 4:
							StartCoroutine(AnimateShell(load4, 4));
							break;
						case 5:
							StartCoroutine(AnimateShell(load5, 5));
							break;
						case 6:
							StartCoroutine(AnimateShell(load6, 6));
							break;
					}
					yield return new WaitForSeconds(0.55f);
					StartCoroutine(spinSpinSpin());
					yield return new WaitForSeconds(0.2f);
				}
				yield return new WaitForSeconds(0.65f);
				// Six lever cycles, each 0.5 s of animation followed by a cylinder pass and 0.4 s.
				for (float j = 0; j <= 5; j++) { // loop thru x6
					reloadVar = Random.Range(0, 10);
					gunBody.animation.Rewind("Lever");
					gunBody.animation.Play("Lever");
					yield return new WaitForSeconds(0.5f);
					StartCoroutine(spinSpinSpin());
					yield return new WaitForSeconds(0.4f);
				}
				yield return new WaitForSeconds(0.6f);
				gunBody.animation.Play("RevertTilt");
				isBusy = false;
				reloading = false;
			}
		}
}





	/////////////////////////
	//Reload from reload button
	public virtual void CheckReloadButton (){
	/////////////////////////
		
		if (GUIControlReload.guiTexture.HitTest(fingerPos)){
			// A normal press stops camera navigation, hides the reload-all prompt and loads one
			// round. When needsBump is set, the press clears it and plays the bump instead.
			if (!needsBump)
			{
				cameraControlScript.SetNavigate(false);
				ReloadAllGUI.guiTexture.guiTexture.enabled = false;
				StartCoroutine(Reload());
			}else{
				needsBump = false;
				Bump();
			}
		}
}

	//chamber out, so hiding chamber graphic
	public virtual IEnumerator HideChamber (){
		if (!viewNormal)
		{
			yield return new WaitForSeconds(0.05f);
		}
}
	//chamber back in now reloaded, so show chamber graphic
	public virtual IEnumerator ShowChamber (){
		if (!viewNormal)
		{
			yield return new WaitForSeconds(0.2f  * slowMoFactor);
		}
}
	/////////////////////////
	//Reload function
	public virtual IEnumerator Reload (){
	/////////////////////////
	if (!isFiring && !isBusy && ammo < 6)
	{
		// Loads one round when the gun is not full and nothing is busy: tilt, LoadBullet, ammo
		// raised by one with AnimateShell for the new count, the cartridge sound, then one slot of
		// rotation (6 wraps to 1) with a frame pass and click before the tilt reverts. isBusy and
		// reloading cover the whole run, about 1.5 seconds plus the frame pass.
		reloading = true;
		int reloadVar;
		reloadVar = Random.Range(0, 10);
		
		if (ammo > 0)
		{
			//counts as an attempted fire
			chambered = true;
		}
		isBusy = true;
		gunBody.animation.Play("Tilt");
		yield return new WaitForSeconds(0.4f);
		gunBody.animation.Play("LoadBullet");
		yield return new WaitForSeconds(0.25f);
		ammo++;
		switch (ammo)
		{
			case 1:
				StartCoroutine(AnimateShell(load1, 1));
				break;
			case 2:
				StartCoroutine(AnimateShell(load2, 2));
				break;
			case 3:
				StartCoroutine(AnimateShell(load3, 3));
				break;
			case 4:
				StartCoroutine(AnimateShell(load4, 4));
				break;
			case 5:
				StartCoroutine(AnimateShell(load5, 5));
				break;
			case 6:
				StartCoroutine(AnimateShell(load6, 6));
				break;
		}
		yield return new WaitForSeconds(0.35f);
		audio.PlayOneShot(loadPaperCartridge);
		yield return new WaitForSeconds(0.30f);
		if (chamberPosition < 6)
		{chamberPosition++;}else{chamberPosition = 1;}
		canSpin = false;
		chamberSpinning = true;
		int chamberVar;
		int incrementRef6 = 0;
		if (halfSpun)
		{halfSpun = false; chamberVar = 5;}else{halfSpun = true; chamberVar = 10;}
			if (viewNormal)
			{
				foreach (GameObject chamberFrame in chamberFrames)
				{
					chamberFrame.renderer.enabled = false;
					chamberFrames[(incrementRef6 + 1) % chamberVar].renderer.enabled = true;
					incrementRef6++;
					yield return new WaitForSeconds(0.016f);
				}
			}else{
				foreach (GameObject chamberFrame in chamberFramesOS)
				{
					chamberFrame.renderer.enabled = false;
					chamberFramesOS[(incrementRef6 + 1) % chamberVar].renderer.enabled = true;
					incrementRef6++;
					yield return new WaitForSeconds(0.016f);
				}
			}
			audio.PlayOneShot(emptyClick);
		chamberSpinning = false;
		yield return new WaitForSeconds(0.2f);
		gunBody.animation.Play("RevertTilt");
		// After a load, page 3 moves to page 4, and a full cylinder returns the tutorial to page
		// 1.
		if (tutorialStep == 3){TutorialStep(4);}
		if (ammo == 6){TutorialStep(1);}
		isBusy = false;
		reloading = false;
	}
}
	/////////////////////////
	public virtual void Bump (){
	/////////////////////////
		ammo = 7;
		// ammo is now 7 while the indicator shows six rounds; topLock chooses which bump animation
		// plays.
		audio.PlayOneShot(reload3);
		clipIndicator.guiTexture.texture = ammo6;
		if (!topLock)
		{
			gunBody.animation.Rewind("Bump");
			gunBody.animation.Play("Bump");
		}else{
			gunBody.animation.Rewind("BumpToplock");
			gunBody.animation.Play("BumpToplock");
		}
	
	}

	/////////////////////////
	public virtual void CheckColliders (){
	/////////////////////////
		//using raycast to check for colliders from mouse hit
		
		
		//check is hitting anything-otherwise don't want to modify values
		if (!isFiring)
		{
		// Raycasts 5 units from the main camera at the mouse position, so the controls need
		// colliders named exactly SpinControl, SlideControl and TriggerControl. Nothing here runs
		// while a shot is in progress.
		RaycastHit hit = new RaycastHit();
		Ray rayTest = Camera.main.ScreenPointToRay(Input.mousePosition);
		if (Physics.Raycast(rayTest, out hit, 5f))
		{
			// userSpinning stays true until mouse-up, which lets chamberSetSpin tell a hold from a
			// tap.
			if (hit.collider.name == "SpinControl" && !isBusy)
			{
				userSpinning = true;
				StartCoroutine(chamberSetSpin());
			}
			if (hit.collider.name == "SlideControl" && !movingToOtherSide && !isBusy){
				// Each tap on the hammer control toggles cocking. Cocking sets the flag that a
				// later release counts as an attempted fire and moves the tutorial to page 2 if
				// the chamber is loaded or page 3 if not. Uncocking returns it to page 1.
				if (!isCocked)
				{
				gunBody.animation.Rewind("HammerBack");
				gunBody.animation.Play("HammerBack");
				hammerSoundHasTriggered = true;
				audio.PlayOneShot(pullBack);
				isCocked = true;
				if (chambered){TutorialStep(2);}else{TutorialStep(3);}
				}else{
				gunBody.animation.Rewind("HammerForward");
				gunBody.animation.Play("HammerForward");
				hammerSoundHasTriggered = false;
				audio.PlayOneShot(pullBack);
				isCocked = false;
					TutorialStep(1);
				}
			}
			// In the normal view a tap on the trigger fires at once; in the close view the trigger
			// has to be dragged instead, which SlideTouch handles.
			if (hit.collider.name == "TriggerControl" && !isBusy && !zoomedIn)
			{
				cameraControlScript.SetNavigate(false);
				if (!isBusy && !isFiring && isCocked)
				{
					StartCoroutine(PrepFireGun());
				}else{
					audio.PlayOneShot(emptyClick);
				}
			}
			
			}
		}
	}
	
	
/////////////////////////
	//spin chamber wheel (since it looks so cool)
	public virtual IEnumerator chamberSetSpin (){
	/////////////////////////
		yield return new WaitForSeconds(0.14f);
		// After 0.14 s, a press still held becomes a free spin to a random slot, while a tap that
		// has already been released advances one slot.
		if (userSpinning){
			StartCoroutine(SpinChamber());
		}else{
			StartCoroutine(spinSpinSpin());
		}
	
}

	/////////////////////////
	public virtual IEnumerator PrepFireGun (){
	/////////////////////////
		if (!chamberOut){
			// Turns the cylinder one slot before the hammer falls, wrapping with (p % 6) + 1 so 6
			// becomes 1 and 3 becomes 4. That slot's flag is then read into chambered.
			chamberPosition = (chamberPosition % 6) + 1;
			switch (chamberPosition){
				case 1:
					if (position1){
					chambered = true;
					}else{
					chambered = false;
					}
					break;
				case 2:
					if (position2){
					chambered = true;
					}else{
					chambered = false;
					}
					break;
				case 3:
					if (position3){
					chambered = true;
					}else{
					chambered = false;
					}
					break;
				case 4:
					if (position4){
					chambered = true;
					}else{
					chambered = false;
					}
					break;
				case 5:
					if (position5){
					chambered = true;
					}else{
					chambered = false;
					}
					break;
				case 6:
					if (position6){
					chambered = true;
					}else{
					chambered = false;
					}
					break;
			}
			int chamberVar;
			int incrementRef1 = 0;
			if (halfSpun)
			{halfSpun = false; chamberVar = 5;}else{halfSpun = true; chamberVar = 10;}
			if (viewNormal)
			{
				foreach (GameObject chamberFrame in chamberFrames)
				{
					chamberFrame.renderer.enabled = false;
					chamberFrames[(incrementRef1 + 1) % chamberVar].renderer.enabled = true;
					incrementRef1++;
					yield return new WaitForSeconds(0.016f);
				}
			}else{
				foreach (GameObject chamberFrame in chamberFramesOS)
				{
					chamberFrame.renderer.enabled = false;
					chamberFramesOS[(incrementRef1 + 1) % chamberVar].renderer.enabled = true;
					incrementRef1++;
					yield return new WaitForSeconds(0.016f);
				}
			}
			gunBody.animation.Play("HammerForward");
		}else{
			// With the cylinder out there is no rotation, and the hammer is simply released.
			if (!isCocked){gunBody.animation.Play("HammerForward");}
			isCocked = false;
		}
		
		
		// If another cylinder pass is still running, the shot is left to chance: Random.Range(0,
		// 10) gives 0 to 9, and only 6 to 9 fire (four in ten); otherwise the hammer clicks on
		// empty.
		if (!chamberSpinning)
		{
			StartCoroutine(FireGun());
		
		}else{
			int chamberRotVar;
			chamberRotVar = Random.Range(0, 10);
			if (chamberRotVar > 5)
			{
				StartCoroutine(FireGun());
				
			}else{
				isCocked = false;
				gunBody.animation.Play("HammerForward");
				audio.PlayOneShot(emptyClick);
			}
		
		}
	}

/////////////////////////
	public virtual IEnumerator FireGun () {
	/////////////////////////
		if (ammo == 1){TutorialStep(3);}
		if (isTutorialOn && !firstBulletFired)
		{
			firstBulletFired = false;
			StartCoroutine(FadeOut(TutorialTrigger));
			if (tutorialStep == 1)
			{
				skipOne = true;
				TutorialStep(2);
			}
		}
		// A real shot needs the hammer cocked, a loaded slot, the cylinder closed and ammo left.
		// It clears the slot flag at chamberPosition, so when the cylinder comes round to that
		// slot again the hammer falls on an empty slot.
		if (isCocked){
			if (chambered && !chamberOut && ammo > 0) {
				switch (chamberPosition){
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
				// Spending the round updates the indicator; at zero the reload-all prompt appears
				// and the tutorial moves to the load page.
				if (ammo > 0 ){
					ammo--;
					spentShellsInChamber++;
					UpdateClip();
					TutorialStep(1);
					if (ammo == 0)
					{
						ReloadAllGUI.guiTexture.guiTexture.enabled = true;
						TutorialStep(3);
					}
				}
				// TriggerHold keeps isFiring set for 0.5 s, which blocks the next shot and the
				// collider checks.
				StartCoroutine(TriggerHold());
				// Both emitters are told to emit; ToggleOtherSide keeps active only the one
				// matching the view.
				chamberSmoke.Emit(5);
				chamberSmokeOS.Emit(5);
				isCocked = false;
				gunBody.animation.Rewind("Fire");
				gunBody.animation.Play("Fire");
				Flash();
				yield return new WaitForSeconds(0.6f);
				
			}else{
				//no round under the hammer, dry fire
				isCocked = false;
				// Cocked but empty or closed off: the hammer falls with a click.
				gunBody.animation.Play("HammerForward");
				audio.PlayOneShot(emptyClick);
			}
		} else {
			//firing hammer is not engaged
			audio.PlayOneShot(closeChamberSound);
		}
	
}

/////////////////////////
	public virtual void EjectShell (){
	/////////////////////////
	}
	
/////////////////////////
	public virtual IEnumerator ShellSpin (GameObject shell, int fast) {
	/////////////////////////
	yield return new WaitForSeconds(0.02f);
		// Walks an 8 × 8 sprite grid over half the texture height, with columns 0.125 apart on x
		// and rows −0.0625 apart on y. The first sweep steps columns by 1 + fast, so fast 0 shows
		// all 64 cells and fast 1 every other column (32). The second sweep shows every other
		// column. Each cell waits animationFrameTime.
		for (float j = 0; j < 8; j++) {
		for (float i = 0; i < 8; i=i + 1 + fast) { //x axis
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
			yield return new WaitForSeconds(animationFrameTime);
		}
	}
	for (float j = 0; j < 8; j++) {
		for (float i = 0; i < 8; i=i + 2) { //x axis
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
			yield return new WaitForSeconds(animationFrameTime);
		}
	}
}

/////////////////////////
	public virtual void UpdateClip (){
	/////////////////////////
	
		switch (ammo){
		// Chooses the indicator image for 0 to 6 rounds; any other count, such as 7, leaves the
		// image unchanged. With unlimited ammo, a count of 1 is refilled to 7 with all slots
		// loaded while the image shows one round. The next shot leaves 6, so counts cycle 7, 6 … 1
		// and back.
		case 0:
			clipIndicator.guiTexture.texture = ammo0;
			break;
		case 1:
			clipIndicator.guiTexture.texture = ammo1;
			if (unlimitedAmmo)
			{ammo = 7;position1 = true;position2 = true;position3 = true;position4 = true;position5 = true;position6 = true;}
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
	}
}

/////////////////////////
	public virtual void Flash (){
	/////////////////////////
		//normal gun sight
		if (!silenced)
		{
			//silencer is not on
			newMuzzleFlash.active = true;
			// Without the silencer the muzzle flash object is shown and its animation restarts
			// from frame 0 with the shot sound; with the silencer only the silenced sound plays.
			newMuzzleAnimationScript.animationIndex = 0;
			audio.PlayOneShot(gunShot);
			}else{
			//silencer is on
			audio.PlayOneShot(silencedGunShot);
			}
	}
/////////////////////////
	public virtual void EjectBullet (){
	/////////////////////////
	}
	
/////////////////////////
	public virtual IEnumerator BulletSpin (GameObject bullet, int fast) {
	/////////////////////////
	yield return new WaitForSeconds(0.02f);
		// Same grid walk as ShellSpin, but rows start at 0.5 on y, so it uses the other half of
		// the texture.
		for (float j = 0; j < 8; j++) {
		for (float i = 0; i < 8; i=i + 1 + fast) { //x axis
			bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5F + j * -0.0625f));
			yield return new WaitForSeconds(animationFrameTime);
		}
	}
	for (float j = 0; j < 8; j++) {
		for (float i = 0; i < 8; i=i + 2) { //x axis
			bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5F + j * -0.0625f));
			yield return new WaitForSeconds(animationFrameTime);
		}
	}
}
	
/////////////////////////
	public virtual IEnumerator TriggerHold () {
	/////////////////////////
		isFiring = true;
		// slideHold stays set 0.2 seconds longer than isFiring.
		slideHold = true;
		yield return new WaitForSeconds(0.5f);
		isFiring = false;
		yield return new WaitForSeconds(0.2f);
		slideHold = false;
	}
	
/////////////////////////
	public virtual void CheckSlide (){
	/////////////////////////
	}
	
/////////////////////////
	public virtual void SetFilteredTexture( Texture2D newTexture){
	
	}
	
/////////////////////////
	public virtual IEnumerator SlideTouch () {
	/////////////////////////
		//using raycast to check for colliders from mouse hit
		
		RaycastHit hit = new RaycastHit();
		// Started every frame while the press is held; raycasts 5 units from the main camera and
		// handles drags on the trigger and the lever.
		Ray rayTest = Camera.main.ScreenPointToRay(Input.mousePosition);
		if (Physics.Raycast(rayTest, out hit, 5f))
		{
			// Trigger dragging applies only in the close view and outside reloads.
			if (hit.collider.name == "TriggerControl" && zoomedIn && !reloading)
			{
				slidingTrigger = true;
				cameraControlScript.SetNavigate(false);
				// The hit x on the first frame of a drag stays the reference until mouse-up clears
				// triggerOffsetCalc.
				if (!triggerOffsetCalc)
				{
					triggerOffset = hit.point.x;
					triggerOffsetCalc = true;
				}
				// The drag maps to trigger travel ten to one: moving the hit point 0.001 toward
				// negative x raises triggerCalc 0.01 above the rest position. The trigger moves
				// only while the value lies between its rest position and −0.088.
				triggerCalc = triggerReturnPosition - ((hit.point.x - triggerOffset) * 10);
			    if (triggerCalc < (-0.0880f) && triggerCalc > triggerReturnPosition) {
						float newPosition = triggerCalc;
						Vector3 newPositionV3 = trigger.transform.localPosition;
						newPositionV3.x = newPosition;
						trigger.transform.localPosition = newPositionV3;
				}
				//fire when slider is back on start position
				if (triggerCalc > (-0.086f) && !triggerPulledBack)
				{
					// Past −0.086 the pull fires once per drag, since triggerPulledBack is cleared
					// only on mouse-up; a pull while busy or uncocked only clicks.
					triggerPulledBack = true;
					if (!isBusy && isCocked)
					{
						StartCoroutine(PrepFireGun());
					}else{
						audio.PlayOneShot(emptyClick);
					}
				}
				triggerSliding = true;
				// Once a trigger drag starts, gun animations stop holding on their last frame.
				gunBody.animation.wrapMode = WrapMode.Once;
			/////////////////////////////
			} 
			if (hit.collider.name == "LeverControl" && !isFiring && !reloading)
			{
				// leverOffset is captured once per drag. leverCalc is the current hit x plus that
				// offset, and a value below the lever rest x plus 0.265 starts a cycle.
				if (!leverTouched)
				{
					leverTouched = true;
					leverOffset = hit.point.x;
				}
				leverCalc = hit.point.x + leverOffset;
			    if (leverCalc < leverReturnPosition + 0.265f) {
					// levering is set before the first yield, so coroutines started on later
					// frames of the same drag skip the cycle. The cycle is the lever animation,
					// open and close sounds 0.3 s apart, then one slot of rotation (6 wraps to 1)
					// with a frame pass and a click unless reloading.
					if (!levering)
					{
						levering = true;
						canSpin = false;
						gunBody.animation.Rewind("LeverQuick");
						gunBody.animation.Play("LeverQuick");
						audio.PlayOneShot(openChamberSound);
						yield return new WaitForSeconds(0.3f);
						audio.PlayOneShot(closeChamberSound);
						yield return new WaitForSeconds(0.1f);
						if (chamberPosition < 6)
						{chamberPosition++;}else{chamberPosition = 1;}
						chamberSpinning = true;
						int chamberVar;
						int incrementRef8 = 0;
						if (halfSpun)
						{halfSpun = false; chamberVar = 5;}else{halfSpun = true; chamberVar = 10;}
						if (viewNormal)
						{
							foreach (GameObject chamberFrame in chamberFrames)
							{
								chamberFrame.renderer.enabled = false;
								chamberFrames[(incrementRef8 + 1) % chamberVar].renderer.enabled = true;
								incrementRef8++;
								yield return new WaitForSeconds(0.016f);
							}
						}else{
							foreach (GameObject chamberFrame in chamberFramesOS)
							{
								chamberFrame.renderer.enabled = false;
								chamberFramesOS[(incrementRef8 + 1) % chamberVar].renderer.enabled = true;
								incrementRef8++;
								yield return new WaitForSeconds(0.016f);
							}
						}
						if (!reloading){audio.PlayOneShot(emptyClick);}
						chamberSpinning = false;
					}
					// Runs in every SlideTouch call that finds the lever past its threshold: a
					// full cylinder on page 4 goes to page 1, and anything else goes to page 3.
					if (tutorialStep == 4 && ammo == 6){TutorialStep(1);}else{TutorialStep(3);}
				}
			
			}
		}
	
}
	
/////////////////////////
	public virtual IEnumerator UnloadShells () {
	/////////////////////////
	
		unloadingShells = true;
		
		// Drops as many casings as shellsInChamber (unloadN for N up to that count), then marks
		// the first spentShellsInChamber of them as fired by shifting their texture one row
		// (−0.0625). For example, 4 shells with 1 spent drops unload1 to unload4, with only
		// unload1 shown as fired.
		switch (shellsInChamber){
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
	// All casings are reset to the unfired row first, so marks from an earlier unload do not carry
	// over.
	unload1.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
	unload2.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
	unload3.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
	unload4.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
	unload5.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
	unload6.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
	switch (spentShellsInChamber){
		case 1:
			unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625F));
			break;
		case 2:
			unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625F));
			unload2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625F));
			break;
		case 3:
			unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625F));
			unload2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625F));
			unload3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625F));
			break;
		case 4:
			unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625F));
			unload2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625F));
			unload3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625F));
			unload4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625F));
			break;
		case 5:
			unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625F));
			unload2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625F));
			unload3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625F));
			unload4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625F));
			unload5.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625F));
			break;
		case 6:
			unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625F));
			unload2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625F));
			unload3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625F));
			unload4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625F));
			unload5.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625F));
			unload6.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625F));
			break;
		}
		// The sound coroutine receives the counts before they are zeroed below.
		StartCoroutine(UnloadShellSounds(shellsInChamber, spentShellsInChamber));
		shellsInChamber = 0;
		spentShellsInChamber = 0;
		// The gun is now empty: every slot flag is cleared, and all six loading rounds are put
		// back in the row, shown and marked ready.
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
		load2.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets, 0, 0);
		load3.transform.position = reloadReturnPosition - new Vector3(2 * distanceBetweenBullets, 0, 0);
		load4.transform.position = reloadReturnPosition - new Vector3(3 * distanceBetweenBullets, 0, 0);
		load5.transform.position = reloadReturnPosition - new Vector3(4 * distanceBetweenBullets, 0, 0);
		load6.transform.position = reloadReturnPosition - new Vector3(5 * distanceBetweenBullets, 0, 0);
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
		
		
		// unloadingShells stays set for one second after the Unload animation starts.
		unloadParent.animation.Play("Unload");
		clipIndicator.guiTexture.texture = ammo0;
		yield return new WaitForSeconds(1);
		unloadingShells = false;
	}
	
/////////////////////////
	public virtual IEnumerator UnloadShellSounds (int shells, int spent) {
	/////////////////////////
		yield return new WaitForSeconds(1);
		// After one second, one sound plays per shell: spent cases first, each with one of three
		// random clips, then full ones. The first gap is a random 0 to 0.2 s and each later gap 0
		// to 0.3 s.
		float randomWaitTime = Random.Range(.0f, .2f);
		
		int shellReference;
		for (int i = 0; i < shells; i++){
			if (spent > 0)
			{
				shellReference = Random.Range(0, 3);
				switch (shellReference){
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
			}else{
				audio.PlayOneShot(shellFull);
			}
			yield return new WaitForSeconds(randomWaitTime);
			randomWaitTime = Random.Range(.0f, .3f);
		}
	}
	
/////////////////////////
	public virtual IEnumerator SpinChamber (){
	/////////////////////////
		chamberPosition = Random.Range(1, 7);
		// Chooses a random slot from 1 to 6 (the upper bound 7 is exclusive) even when busy. When
		// not busy, it plays the spin sound and six full passes with modulus 10; the halfSpun flip
		// here changes only the modulus of the next pass elsewhere.
		if (!isBusy)
		{
			canSpin = false;
			chamberSpinning = true;
			int chamberVar;
			int incrementRef4 = 0;
			if (halfSpun)
			{halfSpun = false; chamberVar = 5;}else{halfSpun = true; chamberVar = 10;}
			audio.PlayOneShot(spinChamberSound);
			for (float i = 0; i <= 5; i += 1) {
				if (viewNormal)
				{
					foreach (GameObject chamberFrame in chamberFrames)
					{
						chamberFrame.renderer.enabled = false;
						chamberFrames[(incrementRef4 + 1) % 10].renderer.enabled = true;
						incrementRef4++;
						yield return new WaitForSeconds(0.016f);
					}
				}else{
					foreach (GameObject chamberFrame in chamberFramesOS)
					{
						chamberFrame.renderer.enabled = false;
						chamberFramesOS[(incrementRef4 + 1) % 10].renderer.enabled = true;
						incrementRef4++;
						yield return new WaitForSeconds(0.016f);
					}
				}
			}
			chamberSpinning = false;
		}
}
	
/////////////////////////
	public virtual IEnumerator ReloadHold (){
	/////////////////////////
		if (isSlowMo)
		{
			// In slow motion this waits 1 × 0.25 × 2 = 0.5 game seconds, which is two real seconds
			// at time scale 0.25; otherwise it waits one second.
			yield return new WaitForSeconds(1 * slowMoFactor * 2);
		}else{
			yield return new WaitForSeconds(1);
		}
		slidingBullets = false;
	}
	
/////////////////////////
	public virtual void TutorialStep(int newStep){
	/////////////////////////
		tutorialStep = newStep;
		// Stores the page and swaps the text and hints. Hint positions are GUITexture screen
		// fractions, mirrored for the reversed view. skipOne suppresses the trigger hint once,
		// when FireGun jumps from page 1 to page 2.
		switch (tutorialStep)
		{
			case 1:
				tutorialText.guiTexture.texture = tutorialStep1;
				// The hammer hint is placed and textured on every page-1 call, even with the
				// tutorial off, so it is in place when the tutorial is next shown.
				if (viewNormal)
				{
					TutorialHammer.transform.position = new Vector3(0.1738f,0.7016f,0);
					TutorialHammer.guiTexture.texture = slideHammer;
				}else{
					TutorialHammer.transform.position = new Vector3(0.8208f,0.7016f,0);
					TutorialHammer.guiTexture.texture = slideHammerReverse;
				}
				if (isTutorialOn)
				{
					if (!TutorialHammer.enabled){
					StartCoroutine(FadeIn(TutorialHammer));
					}
					if (TutorialChamber.enabled)
					{StartCoroutine(FadeOut(TutorialChamber));}
					if (TutorialArrow.enabled)
					{StartCoroutine(FadeOut(TutorialArrow));}
					if (TutorialTrigger.enabled)
					{StartCoroutine(FadeOut(TutorialTrigger));}
				}
				break;
			case 2:
				tutorialText.guiTexture.texture = tutorialStep2;
				if (viewNormal){TutorialTrigger.transform.position = new Vector3(0.2658f,0.3532f,0);}else{TutorialTrigger.transform.position = new Vector3(0.6217f,0.3532f,0);}
				if (isTutorialOn)
				{
					if (TutorialHammer.enabled)
					{StartCoroutine(FadeOut(TutorialHammer));}
					if (TutorialArrow.enabled)
					{StartCoroutine(FadeOut(TutorialArrow));}
					if (TutorialChamber.enabled)
					{StartCoroutine(FadeOut(TutorialChamber));}
					// Page 2 fades in the trigger hint unless skipOne is set, which it clears.
					if (!skipOne)
					{
						if (!TutorialTrigger.enabled){
						StartCoroutine(FadeIn(TutorialTrigger));
						}
					}else{
						skipOne = false;
					}
					
				}
				break;
			case 3:
				tutorialText.guiTexture.texture = tutorialStep3;
				if (isTutorialOn)
				{
					if (TutorialHammer.enabled){StartCoroutine(FadeOut(TutorialHammer));}
					if (TutorialTrigger.enabled){StartCoroutine(FadeOut(TutorialTrigger));}
					if (!TutorialChamber.enabled){StartCoroutine(FadeIn(TutorialChamber));}
				}
				break;
			case 4:
				tutorialText.guiTexture.texture = tutorialStep3;
				if (isTutorialOn && !TutorialChamber.enabled)
				{StartCoroutine(FadeOut(TutorialChamber));}
				break;
			case 5:
				// Page 5 fades in the chamber hint and fades out the others.
				tutorialText.guiTexture.texture = tutorialStep5;
				if (isTutorialOn)
				{
					if (TutorialArrow.enabled)
					{StartCoroutine(FadeOut(TutorialArrow));}
					if (!TutorialChamber.enabled)
					{StartCoroutine(FadeIn(TutorialChamber));}
					if (TutorialHammer.enabled){StartCoroutine(FadeOut(TutorialHammer));}
					if (TutorialTrigger.enabled){StartCoroutine(FadeOut(TutorialTrigger));}
				}
				break;
		}
	}
	
	///FADE FUNCTIONS///
		public virtual IEnumerator FadeIn(GUITexture fadeIn){
		// Starts fully transparent and raises alpha by 0.025 per frame toward 0.5, about 20
		// frames, then sets exactly 0.5.
		Color fadeColor = fadeIn.color;
		fadeColor.a = 0;
		fadeIn.color = fadeColor;
		fadeIn.guiTexture.enabled = true;
		for (float i = 0.0f; i < 0.5f; i += 0.025f){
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
		/// Lowers alpha by 0.025 per frame from 0.5 over about 20 frames, then disables the texture
		/// and restores alpha to 0.5, so it shows at normal strength if enabled directly.
		/// </summary>
		public virtual IEnumerator FadeOut(GUITexture fadeOut){
		Color fadeColor;
		for (float i = 0.5f; i > 0.0f; i -= 0.025f){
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
	
/////////////////////////
	public virtual void Main (){
	/////////////////////////
	cameraControlScript = (Colt1860CameraControl)mainCamera.GetComponent(typeof(Colt1860CameraControl));
	newMuzzleAnimationScript = (AnimatedTextureUV)newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV));
	newMuzzleFlash.active = false;
	newMuzzleFlash.transform.parent = gunBody.transform;
	}
}
