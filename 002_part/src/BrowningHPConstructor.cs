/*
 * Drives an interactive pistol model in a Unity scene. Taps, drags and device shakes become slide,
 * trigger, hammer, decocker, sights and magazine actions, with matching animations on gunBody and
 * sounds through the attached audio source. A GUITexture overlay of menus, an ammo indicator and a
 * six-step tutorial is kept in step with the gun. Update is the hub: it routes each press to the
 * Check* hit tests, each held drag to SlideTouch, and on release settles the slide and trigger,
 * while FixedUpdate adds shake-to-fire. Almost all state lives in public flags shared by these
 * methods and the coroutines they start, with isBusy, isFiring, slideHold, zooming and
 * movingToOtherSide guarding against overlapping actions.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BrowningHPConstructor : MonoBehaviour { 
	
	public GameObject gunBody;
	public GameObject gunFront;
	public GameObject gunBack;
	public GameObject slideOtherSide;
	public GameObject slideBack;
	public GameObject slideBackOtherSide;
	public GameObject slide;
	public GameObject trigger;
	public GameObject innerBarrel;
	public GameObject innerBarrelOtherSide;
	public GameObject magazineBullet;
	public GameObject ejectionBullet;
	public GameObject clipRelease;
	public GameObject decocker;
	public GameObject decockerOtherSide;
	public GameObject decockerControlCollider;
	public GameObject hammerControlCollider;
	public Transform hammerTransform;
	public Transform sightsTransform;
	public GameObject TouchPad;
	public GameObject newMuzzleFlash;
	public GameObject clipFull;
	public GameObject magazineOtherSide;
	/// <summary>
	/// Sights drag state: sightsPosition is the notch, kept within 0 to 3 by the drag code, and
	/// sightsRotation the matching z angle, which MoveSightsToPosition sets to 90 plus 5 per notch;
	/// sightsTouchPosition is the hit point where the current drag began.
	/// </summary>
	public bool sightsTouched = false;
	public bool sightsMoving = false;
	public float sightsPosition = 0.0f;
	public float sightsRotation = 90.0f;
	public Vector3 sightsTouchPosition;
	public Camera mainCamera;
	/// <summary>
	/// Stays false until the first mouse release in the scene; the key and mouse handlers in Update
	/// check it, so a press already down when the scene starts does nothing. The shake test in
	/// FixedUpdate does not check it.
	/// </summary>
	public bool firstTouch = false;
	
	private Vector3 fingerPos;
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
	/// <summary>
	/// Current tutorial step, 1 to 6; TutorialStep records it even while the tutorial is hidden, so
	/// the matching step shows as soon as the tutorial is turned on.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn = false;
	public bool arrowAnimating = false;
	/// <summary>
	/// Screen x the tutorial arrow glides toward in AnimateArrow: 0.22 in the normal view, 0.755
	/// from the other side.
	/// </summary>
	public float arrowDestination;
	/// <summary>
	/// Set by the first shot fired with the tutorial on so TriggerFade runs only once;
	/// TutorialStep(3) clears it again.
	/// </summary>
	public bool firstBulletFired = false;
	
	/// <summary>
	/// True while the hammer is back; set by a slide pull past -0.04, a hammer drag or FireEmpty,
	/// and cleared when the hammer falls in FireEmpty or ReleaseHammer or by the slide-lock
	/// release.
	/// </summary>
	public bool isCocked = false;
	
	public Transform cameraTransform;
	
	/// <summary>
	/// Ammo indicator; UpdateClip picks one of the ammo0 to ammo15 textures, and ammoBump or its
	/// mirrored ammoBumpReverse replaces it while a new magazine waits to be seated.
	/// </summary>
	public GUITexture clipIndicator;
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
	
	public AudioClip safety;
	public AudioClip hammerBack;
	
	public bool isSettingsMenu = false;
	public bool isAccessoriesMenu = false; 
	public bool isSwiping = false;
	/// <summary>
	/// isFiring is held for 0.2 s by triggerHold after a shot and blocks button and shake shots,
	/// collider taps, reloads and chamber ejection; isBusy is set during a reload or a settings
	/// toggle and blocks every shot path.
	/// </summary>
	public bool isFiring = false;
	public bool isBusy = false;
	/// <summary>
	/// True while the slide is being dragged; on release Update reads it to choose between
	/// chambering a round and snapping the slide back.
	/// </summary>
	public bool userSliding = false;
	public bool triggerSliding = false;
	/// <summary>
	/// A round sits in the chamber; a trigger pull fires only when this and decockerUp are both
	/// true, otherwise it clicks.
	/// </summary>
	public bool chambered = false;
	public bool unlimitedAmmo = false;
	public bool regularThumbstick = false;
	public bool triggerPulledBack = false;
	public bool silenced = false;
	public bool textureFiltered = false;
	/// <summary>
	/// Set for 0.7 s after each shot by triggerHold; while set, Update does not call SlideTouch, so
	/// no part can be dragged during recoil.
	/// </summary>
	public bool slideHold = false;
	public bool movingToOtherSide = false;
	/// <summary>
	/// viewNormal tells which side of the gun the camera faces; viewDifferentOffset (z) and
	/// viewHeightJumpOffset (y) are added to originalCameraPosition to give the point Update eases
	/// the camera toward.
	/// </summary>
	public bool viewNormal = true;
	public float viewDifferentOffset = 0.0f;
	public float viewHeightJumpOffset = 0.0f;
	/// <summary>
	/// Zoom states: neither flag set is the plain view, zoomedIn the close aim view and zoomedOut
	/// the wider silenced view; zooming is set while Zoom animates and blocks another zoom.
	/// </summary>
	public bool zooming = false;
	public bool zoomedIn = false;
	public bool zoomedOut = false;
	public bool isSlowMo = false;
	/// <summary>
	/// Mark that the first hit point of the current slide or trigger drag has been captured as the
	/// reference for later frames; cleared on release.
	/// </summary>
	public bool slideOffsetCalc = false;
	public bool triggerOffsetCalc = false;
	/// <summary>
	/// Set once per slide pull when the slide reaches full travel, so the pull-back sound and the
	/// ejection of a chambered round happen once, and the release chambers a new round.
	/// </summary>
	public bool hammerSoundHasTriggered = false;
	/// <summary>
	/// A magazine has been inserted by Reload but not yet seated; the next Bump, from a shake, the
	/// reload button or a magazine tap, seats it and refills ammo.
	/// </summary>
	public bool needsBump = false;
	/// <summary>
	/// The slide is locked back after the magazine ran dry; topLockOffset is then 0.31 and is
	/// subtracted from the slide drag position.
	/// </summary>
	public bool topLock = false;
	/// <summary>
	/// Rounds left in the magazine, not counting a chambered round.
	/// </summary>
	public int ammo = 10;
	public int zoomDirection;
	public int zoomPivot;
	/// <summary>
	/// Next slot, 1 to 6, in the pools of ejectShell and ejectBullet objects; each ejection
	/// advances its slot and 6 wraps back to 1.
	/// </summary>
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	public float slideOffset;
	public float slideCalc;
	public float slideReturnPosition;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	public float localTriggerReturnPosition;
	/// <summary>
	/// 1 at normal speed, 0.25 in slow motion, always equal to Time.timeScale; because
	/// WaitForSeconds and Time.deltaTime are scaled, WaitForSeconds(x * slowMoFactor) lasts x real
	/// seconds and Time.deltaTime / slowMoFactor is the real frame time.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration;
	/// <summary>
	/// Low-pass filtered accelerometer axes, carried between FixedUpdate calls.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	/// <summary>
	/// Game time of the last shake that counted, for the 0.5 s lockout.
	/// </summary>
	public float lastTime = 0.0f;
	public float topLockOffset;
	/// <summary>
	/// Delay between sprite frames in ShellSpin and BulletSpin, in scaled seconds; in slow motion
	/// 0.008 at time scale 0.25 is 0.032 real seconds, so the spin slows less than the rest of the
	/// scene.
	/// </summary>
	public float animationFrameTime = 0.016f;
	public Vector3 originalCameraPosition;
	public BrowningHPCameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	
	/// <summary>
	/// Decocker drag state: decockerUp true is the position that allows firing, and EnableSafety
	/// clears it; decockerTouchPosition is the hit y where the drag began, and decockerMoving
	/// blocks a second toggle for 0.25 s.
	/// </summary>
	public bool decockerTouched = false;
	public float decockerTouchPosition;
	public bool decockerUp = false;
	public float decockerOffset;
	public float decockerRotation;
	public float lastDecockerRotation;
	public bool decockerMoving = false;
	/// <summary>
	/// hammerTouchPosition is the hit y where a hammer drag began; releaseHammerOnUp asks the
	/// release handler to drop a hammer cocked while the decocker is down.
	/// </summary>
	public bool hammerTouched = false;
	public float hammerTouchPosition;
	public bool releaseHammerOnUp = false;
	
	public float speed = 5f;
	public Vector3 swipeVector;
	public float deceleration = 0.8f;
	/// <summary>
	/// Six pooled empty shells and six pooled live rounds, reused in turn by EjectShell and
	/// EjectBullet.
	/// </summary>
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
	/// Ends the Flurry analytics session on pause, after setting the session continuation window to
	/// 120000 ms, and starts a session again on resume.
	/// </summary>
	public void OnApplicationPause(bool paused) 
	{
		if (paused == true)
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
	/// Looks up GUI objects by hierarchy path and loads button and option textures from Resources;
	/// a path or resource that is not found leaves its field null, and the first member access on
	/// it throws.
	/// </summary>
	public void Awake() 
	{
		otherSideGUI = GameObject.Find("GUITextures/GUITexture-OtherSide");
		topMenuGUI = GameObject.Find("GUITextures/GUITexture-SettingsOptions");
		GUISettingsButton = GameObject.Find("GUITextures/GUITexture-SettingsButton");
		GUIFireButton = (GameObject) GameObject.Find("GUITextures/GUITexture-FireButton");
		GUIZoomButton = (GameObject) GameObject.Find("GUITextures/GUITexture-ZoomButton");
		GUITutorialButton = (GameObject) GameObject.Find("GUITextures/GUITexture-TutorialButton");
		settingsMenuGUI = (GameObject) GameObject.Find("GUITextures/GUITexture-SettingsPanel");
		accessoriesMenuGUI = GameObject.Find("GUITextures/GUITexture-Accessories");
		slowMoGUI = GameObject.Find("GUITextures/GUITexture-Motion");
		unlimitedAmmoGUI = GameObject.Find("GUITextures/GUITexture-Ammo");
		thumbstickControlGUI = GameObject.Find("GUITextures/GUITexture-Thumbstick");
		GUIControlCloseMenu = GameObject.Find("GUIControl/GUIControl-CloseMenu");
		GUIControlReload = GameObject.Find("GUIControl/GUIControl-Reload");
		GUIControlSelectGun = GameObject.Find("GUIControl/GUIControl-SelectGun");
		GameObject GUIControlAcessoriesTab = GameObject.Find("GUIControl/GUIControl-AccessoriesTab");
		GameObject GUIControlSettingsTab = GameObject.Find("GUIControl/GUIControl-SettingsTab");
		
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
		
	// Use this for initialization
	public virtual void Start() 
	{
		// The camera's starting position is the anchor every later camera move and zoom is offset
		// from.
		originalCameraPosition = mainCamera.transform.position;
		
		slowMoGUI.guiTexture.texture = fastMo2DTexture;

		ammo = 10;
		
		unlimitedAmmo = false;
		
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		
		// ClampForever holds the last frame of a finished gunBody animation; a slide or trigger
		// drag switches this to Once and the slide-lock release restores it.
		gunBody.animation.wrapMode = WrapMode.ClampForever;
		
		// Taken here, before any drag has moved the parts, as the rest positions the drag and
		// release code measure from and return to.
		cacheReturnPosition();
		
		cameraTransform = mainCamera.transform;
		
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		
		// PlayerPrefs.GetFloat returns 0 for a key never saved, so only a stored -1 selects the
		// inverted thumbstick and anything else means regular.
		float yAxisCheck = PlayerPrefs.GetFloat("thumbstickDirection");
		
		if ( yAxisCheck == -1 )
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
		
		animationFrameTime = 0.016f;
		
		// Parenting the muzzle flash to gunFront makes it move with the front part.
		newMuzzleFlash.transform.parent = gunFront.transform;
		
		// Time.timeScale persists across scene loads, so normal speed is restored here along with
		// slowMoFactor.
		Time.timeScale = 1;
		slowMoFactor = 1;
	}

	
	public virtual void cacheReturnPosition() 
	{
		slideReturnPosition = slide.transform.position.x;
		localTriggerReturnPosition = trigger.transform.localPosition.x;
		triggerReturnPosition = trigger.transform.position.x;
		lastDecockerRotation = decockerOtherSide.transform.localEulerAngles.z;
	}

	
	public virtual void FixedUpdate() 
	{
		// Low-pass filter with factor 0.1 over the accelerometer.
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * (1.0f - 0.1f);
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * (1.0f - 0.1f);
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * (1.0f - 0.1f);
		
		// Subtracting the filtered values leaves only the fast-changing part of the acceleration;
		// a steady tilt, gravity included, fades to near zero, so only quick movement reaches the
		// 2.2 threshold.
		float dX = Input.acceleration.x - myAccelerometer1;
		float dY = Input.acceleration.y - myAccelerometer2;
		float dZ = Input.acceleration.z - myAccelerometer3;
		
		float inputAcceleration = Mathf.Sqrt (dX*dX + dY*dY + dZ*dZ);
		
		// A shake counts at most once per 0.5 s of scaled time, which is 2 real seconds in slow
		// motion. It fires when no magazine is waiting, otherwise it seats the magazine;
		// FireFromButton never sets needsBump, so one shake never does both.
		if ( inputAcceleration >= 2.2f && Time.time > lastTime + 0.5f ) 
		{
			if ( !needsBump && !isFiring && !isBusy )
			{ 
				FireFromButton();
			}
			
			if ( needsBump )
			{
				needsBump = false;
				Bump();
			}
			lastTime = Time.time;
		} 
	}	
	
	public virtual void Update() 
	{
		// Eases the camera toward its target each frame; Time.deltaTime * 25 / slowMoFactor keeps
		// the easing at real-time speed in slow motion. In the plain view the camera is not moved
		// while silenced, and the zoomedOut target sits 0.23 to the side.
		if ( !zoomedIn && !zoomedOut ) 
		{ // non zoomed, return camera back to normal position
			if ( !silenced && mainCamera.transform.position != originalCameraPosition + new Vector3(0, 0, viewDifferentOffset) ) cameraTransform.position = Vector3.Lerp ( cameraTransform.position, originalCameraPosition + new Vector3(0, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor );
		} 
		else if ( !zoomedIn && zoomedOut ) 
		{ // zoomed and scope isn't attached, return camera back to normal position
			if ( mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset) ) cameraTransform.position = Vector3.Lerp ( cameraTransform.position, originalCameraPosition + new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor );
		}
		else if ( mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset )
		{ // zoomed with scope attached, return camera back to normal position
			// In the zoomed-in view only z is eased, so the x and y offsets Zoom moved to are
			// kept.
			float checkZPosition = Mathf.Lerp( cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor );
			Vector3 newZPosition = cameraTransform.position;
			newZPosition.z = checkZPosition;
			cameraTransform.position = newZPosition;
		}
		
		// Going back stores the gun selection scene name under LoadLevel and loads the Loading
		// scene, resetting the time scale first because it persists across loads.
		if ( Input.GetKeyUp(KeyCode.Escape) && firstTouch ) //back to menu
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString( "LoadLevel", "GunSelection3" );
			audio.PlayOneShot ( menuSound1 );
			Application.LoadLevel("Loading");
		}	
		if ( Input.GetKeyUp(KeyCode.Menu) && firstTouch ) //toggle settings
		{
			audio.PlayOneShot ( menuSound1 );
			StartCoroutine(ToggleSettings());
		}	
		
		// Full slide travel: once slideCalc passes -0.165 during a drag, the slide is pinned at
		// -0.168, the pull-back sound plays, the tutorial moves to step 2 (or 4 when the magazine
		// is empty), and a chambered live round is ejected unless a shot is in progress.
		if ( userSliding == true && slideCalc < -0.165f && hammerSoundHasTriggered == false ) 
		{
			float newSlide = -0.168f;
			Vector3 slidePos = slide.transform.position;
			slidePos.x = newSlide;
			slide.transform.position = slidePos;
			audio.PlayOneShot ( pullBack );
			hammerSoundHasTriggered = true;
			
			if ( ammo > 0 ) TutorialStep(2); else TutorialStep(4);
			
			if ( chambered && !isFiring ) StartCoroutine(EjectBullet());
		}
		
		// A press runs the hit tests in a fixed order; CheckColliders is skipped while zoomedIn,
		// because the trigger is then dragged through SlideTouch instead of tapped.
		if( Input.GetMouseButtonDown(0) && firstTouch ) 
		{
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			if ( !isSettingsMenu ) 
			{
				CheckTutorial();
				CheckOtherSide();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				if ( !zoomedIn ) CheckColliders();
			} 
			else 
			{
				if ( isAccessoriesMenu ) 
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
					// CheckCloseSettings runs before CheckSettings: ToggleSettings runs up to its
					// yield at once, so isSettingsMenu is already false and isBusy already set,
					// and CheckSettings cannot reopen the panel on the same press.
					CheckCloseSettings();
					CheckSettings();
					CheckBackToGunSelection();
				}
			}
		}	
		// The very first release only sets firstTouch and is otherwise ignored.
		if ( Input.GetMouseButtonUp(0) )
		{
			if ( firstTouch ) 
			{
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				// Camera navigation, turned off by any control hit during the press, is turned
				// back on.
				cameraControlScript.SetNavigate(true);
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				
				if ( !isSettingsMenu ) 
				{ // if not settings menu, user let go of slide
					if ( userSliding == true ) 
					{
						// Release volume grows with how far the slide was drawn: the negated slide
						// x is clamped to 0 to 0.08 and divided by 0.08, so slideCalc -0.04 gives
						// volume 0.5 and -0.08 or beyond gives full volume.
						float slideSoundCalc = -slideCalc;
						slideSoundCalc = Mathf.Clamp(slideSoundCalc,0.0f, 0.08f);
						slideSoundCalc /= 0.08f;
						userSliding = false;
						audio.PlayOneShot ( letGo, slideSoundCalc );
						topLock = false;
						topLockOffset = 0.0f;
						
						// A full pull chambers the top round, so ammo 3 becomes a chambered round
						// with ammo 2, while an empty magazine leaves the chamber empty. A partial
						// pull instead snaps the slide home, turns the decocker and hammer
						// colliders back on and lowers the hammer unless it was cocked on the way.
						if ( hammerSoundHasTriggered == true ) 
						{
							if ( ammo == 0 ) chambered = false;
							if ( ammo > 0 ) 
							{
								chambered = true;
								ammo--;
								UpdateClip();
								
								// With the decocker up the tutorial goes on to the trigger step;
								// otherwise step 6 first highlights the safety.
								if ( decockerUp == true ) TutorialStep(3);
								else TutorialStep(6);
							}
							StartCoroutine(ReturnSlide());
							hammerSoundHasTriggered = false;
						} 
						else 
						{
							hammerSoundHasTriggered = false;
							slideOffsetCalc = false;
							slide.transform.position = new Vector3 ( slideReturnPosition, slide.transform.position.y, slide.transform.position.z  ); 
							decockerControlCollider.active = true;
							hammerControlCollider.active = true;
							if ( isCocked == false ) hammerTransform.localEulerAngles = new Vector3( hammerTransform.localEulerAngles.x, hammerTransform.localEulerAngles.y, 0 );
						}
					}
					// Drag state is cleared on every release so the next touch captures fresh
					// reference points.
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					decockerTouched = false;
					hammerTouched = false;
					sightsTouched = false;
					lastDecockerRotation = decockerOtherSide.transform.localEulerAngles.z;
					
					// A hammer cocked by hand while the decocker was down falls when the finger
					// lifts.
					if ( releaseHammerOnUp ) StartCoroutine(ReleaseHammer());
					
					// The trigger returns to its cached rest x on every release.
					trigger.transform.localPosition = new Vector3(localTriggerReturnPosition, trigger.transform.localPosition.y, trigger.transform.localPosition.z);
				}
			}
			else
			{
				firstTouch = true;
			}
		}
		// While the press is held, drags go to SlideTouch unless the settings panel is open or a
		// shot's slideHold is active.
		if ( Input.GetMouseButton(0) && firstTouch) 
		{
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
			
			if ( !isSettingsMenu && slideHold == false ) SlideTouch();
		}
	}
	
	
	/// <summary>
	/// Plays the slide-return animation and, after 0.1 real seconds, puts the slide at its cached
	/// rest x. A chambered round is then shown in the port instead of the magazine, and the
	/// decocker and hammer colliders switched off when the slide drag began are switched back on.
	/// </summary>
	public virtual IEnumerator ReturnSlide() 
	{
		if ( ammo > 0 ) magazineBullet.renderer.enabled = true;
		slideOffsetCalc = false;
		gunBody.animation.Play("SlideReturn");
		yield return new WaitForSeconds(0.1f * slowMoFactor);
		slideCalc = slideReturnPosition; 
		slide.transform.position = new Vector3 ( slideCalc, slide.transform.position.y, slide.transform.position.z  ); 
		if ( chambered ) 
		{
			magazineBullet.renderer.enabled = false; 
			ejectionBullet.renderer.enabled = true;
		}
		decockerControlCollider.active = true;
		hammerControlCollider.active = true;
	}
	
	
	/// <summary>
	/// Leaves for gun selection the same way as the Escape key in Update.
	/// </summary>
	public virtual void CheckBackToGunSelection() 
	{
		if ( GUIControlSelectGun.guiTexture.HitTest(fingerPos) ) 
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString( "LoadLevel", "GunSelection3" );
			audio.PlayOneShot (menuSound1 );
			Application.LoadLevel("Loading");
		}
	}
	
	
	/// <summary>
	/// zooming keeps a second Zoom from starting while one is still animating.
	/// </summary>
	public virtual void CheckZoom() 
	{
		if ( GUIZoomButton.guiTexture.HitTest( fingerPos ) && zooming == false ) 
		{
			StartCoroutine(Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}
	
	
	/// <summary>
	/// Steps between the three zoom states by changing fieldOfView one degree per 0.016 real
	/// seconds and then setting an exact final value. Zooming in goes 18.2, 17.2 … 10.2, then
	/// 9.175. Leaving zoomedIn goes 9 … 26, then 27.75 into zoomedOut when silenced, or 9 … 17,
	/// then 18.25 into the plain view otherwise. Leaving zoomedOut goes 27.75 … 19.75, then 18.25.
	/// </summary>
	public virtual IEnumerator Zoom() 
	{
		// The state flags change before the first yield, so the rest of the code sees the new zoom
		// state while the field of view is still animating.
		if ( zoomedOut ) 
		{ // zoom out to full field of view
			zooming = true;
			zoomedOut = false;
			cameraControlScript.zoomedOut = false;
			
			if ( silenced ) cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			 GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			SetFilteredTexture( unfilteredTexture );
			
			for ( float i=27.75f; i>19; i-- ) 
			{
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp( cameraTransform.position, originalCameraPosition + new Vector3(0, 0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		} 
		else if ( zoomedIn ) 
		{ // zoom out
			
			if ( silenced ) 
			{ // if silenced, zoom out to un zoomed with ADS
				zooming = true;
				zoomedIn = false;
				zoomedOut = true;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.zoomedOut = true;
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				
				GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
				SetFilteredTexture( filtered512 );
				for ( float i=9; i<27; i++ ) 
				{
					mainCamera.fieldOfView = i;
					cameraTransform.position = Vector3.Lerp( cameraTransform.position, originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
					yield return new WaitForSeconds(0.016f * slowMoFactor);
				}
				mainCamera.fieldOfView = 27.75f;
				zooming = false;
			} 
			else 
			{ // if not silenced, zoom out to un attached ADS
				zooming = true;
				zoomedIn = false;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				
				GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
				for ( float i=9; i<18; i++ ) 
				{
					mainCamera.fieldOfView = i;
					yield return new WaitForSeconds(0.016f * slowMoFactor);
				}
				mainCamera.fieldOfView = 18.25f;
				zooming = false;
			}

		} 
		else 
		{ // zoom in - always attached and tilted backwards
			// The tutorial is hidden before zooming in.
			if ( isTutorialOn == true ) ToggleTutorialObjects();
			
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
			for ( float i=18.2f; i>10; i-- ) 
			{
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp ( cameraTransform.position, originalCameraPosition + new Vector3(-0.0537082f, 0.0449276f, viewDifferentOffset), Time.deltaTime*25);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}
	}
	
	
	/// <summary>
	/// Moves from the plain view into zoomedOut as Zoom's silenced branch does, but from 18.25:
	/// 18.25 … 26.25, then 27.75, with the filtered texture and the camera eased 0.23 to the side.
	/// </summary>
	public virtual IEnumerator SilencerZoom() 
	{
		zooming = true;
		zoomedIn = false;
		zoomedOut = true;
		cameraControlScript.zoomedIn = false;
		cameraControlScript.zoomedOut = true;
		cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
		
		SetFilteredTexture( filtered512 );
		for ( float i=18.25f; i<27; i++ ) 
		{
			mainCamera.fieldOfView = i;
			cameraTransform.position = Vector3.Lerp( cameraTransform.position, originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset), Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
		mainCamera.fieldOfView = 27.75f;
		zooming = false;
	}
	
	
	/// <summary>
	/// A hit on the motion button toggles slow motion and stops this press from moving the camera.
	/// </summary>
	public virtual void CheckSlowMo() 
	{
		if ( slowMoGUI.guiTexture.HitTest(fingerPos) ) 
		{
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	
	/// <summary>
	/// Toggles slow motion. Turning it on sets Time.timeScale and slowMoFactor to 0.25, lowers the
	/// audio pitch to 0.75 and informs the muzzle-flash animation, the touch pad and the camera
	/// control. Turning it off restores 1 and sets animationFrameTime to 0.02, not the 0.016 Start
	/// uses.
	/// </summary>
	public virtual void SlowMo() 
	{
		if ( isSlowMo == true ) 
		{ // slow mo on
			audio.PlayOneShot ( menuSound1 );
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.guiTexture.texture = fastMo2DTexture;
			audio.pitch = 1.0f;
			Time.timeScale = 1;
			slowMoFactor = 1;
			cameraControlScript.speed = 1;
			animationFrameTime = 0.02f;
		} 
		else 
		{ // slow mo off
			audio.PlayOneShot ( menuSound2 );
			isSlowMo = true;
			newMuzzleAnimationScript.isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			slowMoGUI.guiTexture.texture = slowMo2DTexture;
			
			Time.timeScale = 0.25f;
			slowMoFactor = 0.25f;
			
			audio.pitch = 0.75f;
			
			// adjust animation speeds
			cameraControlScript.speed = 2f;
			// The shorter sprite frame delay keeps shell and bullet spins from slowing by the full
			// factor of four.
			animationFrameTime = 0.008f;

		}
	}
	
	
	public virtual void CheckLimitedAmmo() 
	{
		if ( unlimitedAmmoGUI.guiTexture.HitTest(fingerPos) ) 
		{
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	
	/// <summary>
	/// Switching to unlimited ammo also refills the magazine to 10; switching back keeps the
	/// current count.
	/// </summary>
	public virtual void LimitAmmo() 
	{
		if ( unlimitedAmmo == true ) 
		{
			audio.PlayOneShot ( menuSound1 );
			unlimitedAmmo = false;
			unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture;
		} 
		else 
		{
			audio.PlayOneShot ( menuSound2 );
			unlimitedAmmo = true;
			unlimitedAmmoGUI.guiTexture.texture = unlimitedAmmoTexture;
			
			ammo = 10;
			UpdateClip();
		}
	}
	
	
	public virtual void CheckThumbstick() 
	{
		if ( thumbstickControlGUI.guiTexture.HitTest(fingerPos) ) 
		{
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	
	/// <summary>
	/// Saves the thumbstick direction to PlayerPrefs, where Start reads it back in the next
	/// session.
	/// </summary>
	public virtual void SetThumbstick() 
	{
		if ( regularThumbstick == true ) 
		{
			audio.PlayOneShot ( menuSound1 );
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection",-1f);
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		} 
		else 
		{
			audio.PlayOneShot ( menuSound2 );
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection",1f);
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
		}
	}
	
	
	public virtual void CheckAccessories() 
	{
	}
	
	
	/// <summary>
	/// Swaps the settings panel for the accessories panel; while isAccessoriesMenu is set, Update
	/// routes presses through the accessories branch.
	/// </summary>
	public virtual void ChooseAccessories() 
	{
		isAccessoriesMenu = true;
		audio.PlayOneShot ( menuSound2 );
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		accessoriesMenuGUI.guiTexture.enabled = true;
	}
		
		
	public virtual void CheckSilencer() 
	{
	}
	
	
	public virtual void ToggleSilencer() 
	{
	}
	
	
	/// <summary>
	/// Eases the camera toward originalCameraPosition over 31 waits of 0.016 real seconds, without
	/// the side or height offsets.
	/// </summary>
	public virtual IEnumerator ReturnCamera() 
	{
		for ( int i = 1; i < 32; i++ ) 
		{
			cameraTransform.position = Vector3.Lerp ( cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
	}
	
	
	/// <summary>
	/// movingToOtherSide keeps a second side switch from starting during one.
	/// </summary>
	public virtual void CheckOtherSide() 
	{
		if ( otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide) StartCoroutine(ToggleOtherSide());
	}
	
	
	/// <summary>
	/// Switches the camera between the two sides of the gun. The target first moves to a midway
	/// offset, z 1.72 and 0.175 higher, for 0.25 real seconds; then the visible renderers swap, the
	/// ammo indicator is mirrored through its x scale, the camera turns to 180 or 0 degrees, and
	/// the final z offset becomes 3.5 or 0. Update does the easing, and movingToOtherSide stays set
	/// for 0.2 s more of scaled time, blocking part drags too.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide() 
	{
		movingToOtherSide = true;
		
		if ( viewNormal == true ) 
		{
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBack.renderer.enabled = true;
			slideOtherSide.renderer.enabled = true;
			
			// A pending magazine bump keeps its indicator, swapped for the mirrored texture on
			// this side.
			if ( needsBump ) clipIndicator.guiTexture.texture = ammoBumpReverse;
			
			gunFront.renderer.enabled = false;
			slide.renderer.enabled = false;
			slideBack.renderer.enabled = false;
			slideBackOtherSide.renderer.enabled = true;
			clipRelease.renderer.enabled = true;
			decockerOtherSide.renderer.enabled = true;
			clipFull.renderer.enabled = false;
			magazineOtherSide.renderer.enabled = true;
			
			
			innerBarrel.renderer.enabled = false;
			innerBarrelOtherSide.renderer.enabled = true;
			
			clipIndicator.transform.localScale = new Vector3( -0.11f, clipIndicator.transform.localScale.y, clipIndicator.transform.localScale.z  );

			// Re-running the current tutorial step places its arrow and highlights for the new
			// side, since viewNormal has already changed.
			if ( isTutorialOn ) TutorialStep(tutorialStep);
			mainCamera.transform.localEulerAngles = new Vector3 ( mainCamera.transform.localEulerAngles.x, 180.0f, mainCamera.transform.localEulerAngles.z );
			viewDifferentOffset = 3.5f;
			viewHeightJumpOffset = 0.0f;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		} 
		else 
		{
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBack.renderer.enabled = false;
			slideOtherSide.renderer.enabled = false;
			
			if ( needsBump ) clipIndicator.guiTexture.texture = ammoBump;
			
			gunFront.renderer.enabled = true;
			slide.renderer.enabled = true;
			slideBack.renderer.enabled = true;
			slideBackOtherSide.renderer.enabled = false;
			clipRelease.renderer.enabled = false;
			decockerOtherSide.renderer.enabled = false;
			clipFull.renderer.enabled = true;
			magazineOtherSide.renderer.enabled = false;
			
			innerBarrel.renderer.enabled = true;
			innerBarrelOtherSide.renderer.enabled = false;
			
			if ( isTutorialOn ) TutorialStep(tutorialStep);
			clipIndicator.transform.localScale = new Vector3( 0.11f, clipIndicator.transform.localScale.y, clipIndicator.transform.localScale.z  );
			mainCamera.transform.localEulerAngles = new Vector3 ( mainCamera.transform.localEulerAngles.x, 0.0f, mainCamera.transform.localEulerAngles.z );
			viewDifferentOffset = 0.0f;
			viewHeightJumpOffset = 0.0f;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
	}
	
	
	/// <summary>
	/// Only opens the panel; closing is handled by CheckCloseSettings.
	/// </summary>
	public virtual void CheckSettings() 
	{
		if ( GUISettingsButton.guiTexture.HitTest(fingerPos) && isSettingsMenu == false && !isBusy ) StartCoroutine(ToggleSettings());
	}
	
	
	/// <summary>
	/// Opens or closes the settings panel with its three option buttons, hiding the side-switch
	/// button while open. isBusy is held for one frame, so the same press cannot start another
	/// toggle, a shot or a reload.
	/// </summary>
	public virtual IEnumerator ToggleSettings() 
	{
		isBusy = true;
		if ( isSettingsMenu ) 
		{
			audio.PlayOneShot ( menuSound1 );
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
			audio.PlayOneShot ( menuSound2 );
			isSettingsMenu = true;
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled = true;
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;
			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;
			// Opening the settings also hides the tutorial.
			if ( isTutorialOn == true ) ToggleTutorialObjects(); //turn off tutorial
		}
		yield return null;
		isBusy = false;
	}
	
	
	/// <summary>
	/// Closes on a press outside the panel that is not on the gun-selection button, or on the close
	/// button.
	/// </summary>
	public virtual void CheckCloseSettings() 
	{
		if (( !settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu == true && !GUIControlSelectGun.guiTexture.HitTest(fingerPos) ) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos) ) 
		{
			StartCoroutine(ToggleSettings());
		}
	}
	
	
	public virtual void CheckTutorial() 
	{
		if ( GUITutorialButton.guiTexture.HitTest(fingerPos) ) ToggleTutorialObjects();
	}
	
	
	/// <summary>
	/// Turning the tutorial on first leaves slow motion and backs out of the zoomed views, then
	/// shows the current step. Turning it off hides every tutorial graphic and puts the arrow back
	/// at x 0.5.
	/// </summary>
	public virtual void ToggleTutorialObjects() 
	{
		if ( isTutorialOn == false ) 
		{ // turn on tutorial
			if ( isSlowMo ) SlowMo();
			
			isTutorialOn = true;
			tutorialText.guiTexture.enabled = true;
			
			if ( silenced == false ) 
			{
				if ( zoomedIn ) StartCoroutine(Zoom());
			} 
			else 
			{
				if ( zoomedOut ) ToggleSilencer();
				else if ( zoomedIn ) StartCoroutine(Zoom());
			}
			
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			TutorialStep(tutorialStep);
		} 
		else 
		{ // turn off tutorial
			isTutorialOn = false;
			tutorialText.guiTexture.enabled = false;
			TutorialArrow.guiTexture.enabled = false;
			TutorialArrow.transform.position = new Vector3( 0.5f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z );
			TutorialTrigger.guiTexture.enabled = false;
			TutorialSafety.guiTexture.enabled = false;
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
		}
		
	}
	
	
	/// <summary>
	/// Each frame moves the arrow's x by Time.deltaTime * 4 / slowMoFactor of the remaining gap to
	/// arrowDestination, until the tutorial leaves step 1 or is turned off. Each call starts its
	/// own loop, and TutorialStep(1) starts one each time it runs with the tutorial on.
	/// </summary>
	public virtual IEnumerator AnimateArrow() 
	{
		TutorialArrow.guiTexture.enabled = true;
		Transform arrowTransform = null;
		arrowTransform = TutorialArrow.transform;
		while ( tutorialStep == 1 && isTutorialOn ) 
		{
			float checkArrow = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
			arrowTransform.position = new Vector3( checkArrow, arrowTransform.position.y, arrowTransform.position.z );
			yield return new WaitForSeconds(0.016f);
		}
	}
	
	
	/// <summary>
	/// The button shows as pressed even when the shot is refused; the release handler restores its
	/// texture.
	/// </summary>
	public virtual void CheckFireButton() 
	{
		if ( GUIFireButton.guiTexture.HitTest(fingerPos) ) 
		{
			if ( !isBusy && !isFiring ) 
			{
				FireFromButton();
				cameraControlScript.SetNavigate(false);
			}
			
			GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
		}
	}
	
	
	/// <summary>
	/// Fires only with a round chambered and decockerUp set; otherwise it plays a click and a dry
	/// hammer fall. PrepFireGun starts before the decrement and still sees the earlier count. When
	/// the magazine is already at 0 the chambered round is the last one, so the chamber empties and
	/// the next pull only clicks.
	/// </summary>
	public virtual void FireFromButton() 
	{
		if ( !isBusy ) 
	  {
			if ( chambered == true && decockerUp == true ) 
			{
				
				StartCoroutine(PrepFireGun());
				if ( ammo == 0 ) chambered = false;
				if ( ammo > 0 ) 
				{
					ammo--;
					UpdateClip();
				} 
				
				// With unlimited ammo, a magazine still waiting to be seated also leaves the
				// chamber empty after this shot.
				if ( unlimitedAmmo && needsBump == true ) chambered = false;
				
				StartCoroutine(triggerHold());
				
			} 
			else 
			{
				audio.PlayOneShot ( emptyClick );
				StartCoroutine(FireEmpty());
			}
		}
	}
	
	
	/// <summary>
	/// The reload button first drops the magazine and, once a new one is waiting, seats it.
	/// </summary>
	public virtual void CheckReloadButton() 
	{
		if ( GUIControlReload.guiTexture.HitTest(fingerPos) ) 
		{
			if ( needsBump == false ) 
			{
				cameraControlScript.SetNavigate(false);
				StartCoroutine(Reload());
			} 
			else 
			{
				needsBump = false;
				Bump();
			}
		}
	}
	
	
	/// <summary>
	/// Drops the magazine count to 0 and plays the reload animation, using the toplock variant when
	/// the slide is locked back. After 1 s of scaled time it shows the bump indicator and sets
	/// needsBump so the next Bump seats the magazine. The chamber is left as it is, and the
	/// magazine-bullet visibility on the first line changes even when busy or firing stops the
	/// rest.
	/// </summary>
	public virtual IEnumerator Reload() 
	{
		if ( ammo > 0 ) magazineBullet.renderer.enabled = true; else magazineBullet.renderer.enabled = false;
		if ( !isBusy && !isFiring ) 
		{
			ammo = 0;
			isBusy = true;
			if ( !topLock ) 
			{
				gunBody.animation.Rewind("Reload");
				gunBody.animation.Play("Reload");
			} 
			else 
			{
				gunBody.animation.Rewind("ReloadToplock");
				gunBody.animation.Play("ReloadToplock");		
			}
			audio.PlayOneShot ( reload1 );
			yield return new WaitForSeconds(0.5f);
			magazineBullet.renderer.enabled = true;
			yield return new WaitForSeconds(0.5f);
			audio.PlayOneShot ( reload2 );
			// The bump indicator uses the mirrored texture on the other side.
			if ( viewNormal ) clipIndicator.guiTexture.texture = ammoBump;
			else clipIndicator.guiTexture.texture = ammoBumpReverse;
			isBusy = false;
			needsBump = true;
			TutorialStep(5);
		}
	}
	
	
	/// <summary>
	/// Seats the waiting magazine: ammo becomes 10 whatever it was, the indicator updates, and the
	/// tutorial goes to step 1 (work the slide) when nothing is chambered, or step 3 (fire) when a
	/// round is.
	/// </summary>
	public virtual void Bump() 
	{
		needsBump = false;
		ammo = 10;
		audio.PlayOneShot ( reload3 );
		UpdateClip();
		if ( !topLock ) 
		{
			gunBody.animation.Rewind("Bump");
			gunBody.animation.Play("Bump");
		} 
		else 
		{
			gunBody.animation.Rewind("BumpToplock");
			gunBody.animation.Play("BumpToplock");		
		}
		
		if ( !chambered ) TutorialStep(1); 
		else TutorialStep(3);
	}
	
	
	/// <summary>
	/// Casts a ray up to 5 units from the press point and acts on the name of the collider hit. The
	/// trigger fires as FireFromButton does, the clip release drops a locked slide, the magazine
	/// release starts Reload, and the magazine seats a waiting magazine.
	/// </summary>
	public virtual void CheckColliders() 
	{
		if ( !isFiring ) 
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();
			
			if ( Physics.Raycast(ray, out hit, 5) ) 
			{
				Transform rayTransform = hit.transform as Transform;
				
				if ( hit.collider.name == "TriggerControl" ) 
				{					
					cameraControlScript.SetNavigate(false);

					if ( !isBusy ) 
					{
						if ( chambered == true && decockerUp == true ) 
						{
							
							StartCoroutine(PrepFireGun());
							if ( ammo == 0 ) chambered = false;
							if ( ammo > 0 ) 
							{
								ammo--;
								UpdateClip();
							} 
							
							if ( unlimitedAmmo && needsBump == true ) chambered = false;
							
							StartCoroutine(triggerHold());
							
						} 
						else 
						{
							audio.PlayOneShot ( emptyClick );
							StartCoroutine(FireEmpty());
						}
					}
				}

				// Dropping the locked slide resets the hammer, the slide position and the
				// colliders; chambered and ammo stay as they are.
				if ( hit.collider.name == "ClipReleaseControl" && topLock == true ) 
				{
					clipRelease.transform.localEulerAngles = new Vector3 ( clipRelease.transform.localEulerAngles.x, clipRelease.transform.localEulerAngles.y, 180 );
					topLock = false;
					topLockOffset = 0.0f;
					audio.PlayOneShot ( letGo );
					gunBody.animation.Play("idle");
					isCocked = false;
					slide.transform.position = new Vector3 ( slideReturnPosition, slide.transform.position.y, slide.transform.position.z  ); 
					decockerControlCollider.active = true;
					hammerControlCollider.active = true;
					gunBody.animation.wrapMode = WrapMode.ClampForever;
				}
				
				if ( hit.collider.name == "MagReleaseControl" ) StartCoroutine(Reload());
				if ( hit.collider.name == "MagazineControl" && needsBump == true ) Bump();
			}
		}
	}
	
	
	/// <summary>
	/// Makes FireGun see the magazine count from before the caller's decrement. With the hammer
	/// down it plays HammerBack and yields a frame, during which the caller decrements ammo; on
	/// resuming, the count at the pull is put back for FireGun and then replaced. With the hammer
	/// cocked nothing yields, so FireGun runs before the decrement. Example: ammo 1, hammer down: 1
	/// is recorded, the caller sets 0, FireGun sees 1 and plays Fire, and ammo is back to 0.
	/// </summary>
	public virtual IEnumerator PrepFireGun() 
	{
		int ammoAtPull = ammo;
		if ( isCocked == false ) 
		{
			gunBody.animation.Play("HammerBack");
			yield return null;
		}
		
		gunBody.animation.Play("HammerForward");
		int ammoNow = ammo;
		ammo = ammoAtPull;
		FireGun();
		ammo = ammoNow;
	}
	
	
	/// <summary>
	/// Plays the shot: the locked-back animation when the magazine was empty, otherwise the normal
	/// Fire cycle, which shows the next round in the port after 0.1 s. Both then eject a shell and
	/// flash, and the first shot with the tutorial on fades out the trigger highlight.
	/// </summary>
	public virtual void FireGun() 
	{
		if ( isTutorialOn && !firstBulletFired ) 
		{
			firstBulletFired = true;
			StartCoroutine(TriggerFade());
		}
		// ammo is the count from before the caller's decrement, so 0 here means the magazine was
		// empty: the slide locks back (topLock) and the slide start is offset by 0.31.
		if ( ammo == 0 ) 
		{
			gunBody.animation.Rewind("FireLock");
			gunBody.animation.Play("FireLock");
			topLock = true;
			topLockOffset = 0.31f;
			TutorialStep(4);
			clipRelease.transform.localEulerAngles = new Vector3 ( clipRelease.transform.localEulerAngles.x, clipRelease.transform.localEulerAngles.y, 170.0f );
			decockerControlCollider.active = true;
			hammerControlCollider.active = true;
			magazineBullet.renderer.enabled = false;
		} 
		else 
		{
			StartCoroutine(ShowEjectionBulletIn(0.1f));
			gunBody.animation.Rewind("Fire");
			gunBody.animation.Play("Fire");

		}
		StartCoroutine(EjectShell());
		Flash();
	}
	
	
	/// <summary>
	/// Shows the round in the magazine, then after ShowIn seconds of scaled time moves it to the
	/// port.
	/// </summary>
	public virtual IEnumerator ShowEjectionBulletIn(float ShowIn) 
	{
		magazineBullet.renderer.enabled = true;
		ejectionBullet.renderer.enabled = false;
		yield return new WaitForSeconds(ShowIn);
		ejectionBullet.renderer.enabled = true;
		magazineBullet.renderer.enabled = false;
	}
	
	
	/// <summary>
	/// Dry fire: with the decocker up the hammer is cocked if needed and then dropped, each move
	/// two frames apart; with it down, only the caller's click is heard.
	/// </summary>
	public virtual IEnumerator FireEmpty() 
	{
		if ( decockerUp == true ) 
		{
			if ( isCocked == false ) 
			{
				gunBody.animation.Play("HammerBack");
				yield return null;
				yield return null;
				isCocked = true;
			}

			gunBody.animation.Play("HammerForward");
			yield return null;
			yield return null;
			isCocked = false;
		}
	}
	
	
	/// <summary>
	/// Takes the next pooled shell, resets its sprite to the first frame, plays its Eject animation
	/// and starts the spin. Random.Range with int arguments leaves out the maximum, so the sound is
	/// one of three and Range(0,6) gives 0 … 5, making the clink wait 0.5 to 1.0 s of scaled time.
	/// </summary>
	public virtual IEnumerator EjectShell() 
	{ // eject empty brass
		ejectionBullet.renderer.enabled = false;
		GameObject ejectedShell = null;
		int shellSoundReference = UnityEngine.Random.Range(0,3);
		
		if ( ejectShellReference == 1 ) ejectedShell = ejectShell1;
		else if ( ejectShellReference == 2 ) ejectedShell = ejectShell2;
		else if ( ejectShellReference == 3 ) ejectedShell = ejectShell3;
		else if ( ejectShellReference == 4 ) ejectedShell = ejectShell4;
		else if ( ejectShellReference == 5 ) ejectedShell = ejectShell5;
		else if ( ejectShellReference == 6 ) ejectedShell = ejectShell6;
		
		ejectedShell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f,0.0f));
		ejectedShell.active = true;
		ejectedShell.animation.Play("Eject");
		// 6 % 6 is 0 and the increment makes 1, so the slot runs 1 … 6 repeatedly; a value outside
		// that range would leave ejectedShell null.
		ejectShellReference = ejectShellReference % 6;
		ejectShellReference++;
		int spinSpeed = 0;
		// In slow motion, Random.Range(0,2) makes roughly half the shells spin at double step.
		if ( isSlowMo ) spinSpeed = Random.Range(0,2);
		StartCoroutine(ShellSpin(ejectedShell,spinSpeed));
		float waitTime = Random.Range(0,6);
		waitTime /= 10;
		yield return new WaitForSeconds( 0.5f + waitTime);
		
		if ( shellSoundReference == 0 ) audio.PlayOneShot ( shellEmpty );
		else if ( shellSoundReference == 1 ) audio.PlayOneShot ( shellEmpty2 );
		else if ( shellSoundReference == 2 ) audio.PlayOneShot ( shellEmpty3 );
	}

	
	/// <summary>
	/// Walks an 8-column sprite sheet by texture offset: column i at u = 0.125 i and row j at v =
	/// -0.0625 j. The first pass covers 8 rows stepping 1 + fast columns, giving 64 frames or 32
	/// when fast is 1; the second always steps 2, giving 32 frames; a third such pass runs only
	/// when zoomedOut and fast is 1. Each frame waits animationFrameTime of scaled time.
	/// </summary>
	public virtual IEnumerator ShellSpin(GameObject shell, int fast) 
	{
		yield return new WaitForSeconds(0.02f);
		for ( float j=0; j<8; j++ ) 
		{
			for ( int i = 0; i<8; i = i+1+fast ) 
			{
				shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,j*-0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		for ( float j=0; j<8; j++ ) 
		{
			for ( int i = 0; i<8; i = i+2 ) 
			{
				shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,j*-0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		
		if ( zoomedOut && fast == 1 ) 
		{
			for ( float j=0; j<8; j++ ) 
			{
				for ( int i = 0; i<8; i = i+2 ) 
				{
					shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,j*-0.0625f));
					yield return new WaitForSeconds(animationFrameTime);
				}
			}
		}
	}
	
	
	/// <summary>
	/// Shows the indicator texture for ammo 0 to 15, and any other count leaves the texture
	/// unchanged. With unlimited ammo, reaching 1 sets ammo to 8 after the texture is chosen, so
	/// the count keeps cycling while the indicator briefly reads 1.
	/// </summary>
	public virtual void UpdateClip() 
	{
		if ( ammo == 0 ) clipIndicator.guiTexture.texture = ammo0;
	  else if ( ammo == 1 ) 
		{
			clipIndicator.guiTexture.texture = ammo1;
			if( unlimitedAmmo ) ammo = 8;
		}
	  else if ( ammo == 2 ) clipIndicator.guiTexture.texture = ammo2;
	  else if ( ammo == 3 ) clipIndicator.guiTexture.texture = ammo3;
	  else if ( ammo == 4 ) clipIndicator.guiTexture.texture = ammo4;
	  else if ( ammo == 5 ) clipIndicator.guiTexture.texture = ammo5;
	  else if ( ammo == 6 ) clipIndicator.guiTexture.texture = ammo6;
	  else if ( ammo == 7 ) clipIndicator.guiTexture.texture = ammo7;
	  else if ( ammo == 8 ) clipIndicator.guiTexture.texture = ammo8;
	  else if ( ammo == 9 ) clipIndicator.guiTexture.texture = ammo9;
	  else if ( ammo == 10 )	clipIndicator.guiTexture.texture = ammo10;
	  else if ( ammo == 11 ) clipIndicator.guiTexture.texture = ammo11;
	  else if ( ammo == 12 )	clipIndicator.guiTexture.texture = ammo12;
	  else if ( ammo == 13 )	clipIndicator.guiTexture.texture = ammo13;
	  else if ( ammo == 14 )	clipIndicator.guiTexture.texture = ammo14;
	  else if ( ammo == 15 )	clipIndicator.guiTexture.texture = ammo15;
	}
	
	
	/// <summary>
	/// Restarts the muzzle flash animation from frame 0 and plays the full shot, or only the
	/// silenced shot sound when silenced.
	/// </summary>
	public virtual void Flash() 
	{
		if ( !silenced ) 
		{
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			audio.PlayOneShot ( gunShot );
		}
		else audio.PlayOneShot ( silencedGunShot );
	}
	
	
	/// <summary>
	/// Ejects the chambered live round from the pool in the same way EjectShell ejects a shell, and
	/// hides the round in the port; the slide release later sets chambered from the magazine.
	/// </summary>
	public virtual IEnumerator EjectBullet() 
	{ 
		GameObject ejectedBullet = null;
		
		if ( ejectBulletReference == 1 ) ejectedBullet = ejectBullet1;
		else if ( ejectBulletReference == 2 ) ejectedBullet = ejectBullet2;
		else if ( ejectBulletReference == 3 ) ejectedBullet = ejectBullet3;
		else if ( ejectBulletReference == 4 ) ejectedBullet = ejectBullet4;
		else if ( ejectBulletReference == 5 ) ejectedBullet = ejectBullet5;
		else if ( ejectBulletReference == 6 ) ejectedBullet = ejectBullet6;
		
		ejectionBullet.renderer.enabled = false;
		ejectedBullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.0f,0.5f));
		ejectedBullet.active = true;
		ejectedBullet.animation.Play("Eject");
		ejectBulletReference = ejectBulletReference % 6;
		ejectBulletReference++;
		int spinSpeed = 0;
		if ( isSlowMo ) spinSpeed = Random.Range(0,2);
		StartCoroutine(BulletSpin(ejectedBullet,spinSpeed));
		float waitTime = Random.Range(0,6);
		waitTime /= 10;
		yield return new WaitForSeconds( 0.5f + waitTime);
		
		audio.PlayOneShot ( shellFull );
	}

	
	/// <summary>
	/// Same frame walk as ShellSpin, with the first two passes shifted 0.5 in v to the live-round
	/// rows of the sheet.
	/// </summary>
	public virtual IEnumerator BulletSpin(GameObject bullet, int fast) 
	{
		yield return new WaitForSeconds(0.02f);
		for ( float j=0; j<8; j++ ) 
		{
			for ( int i = 0; i<8; i = i+1+fast ) 
			{
				bullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,0.5f + j*-0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		for ( float j=0; j<8; j++ ) 
		{
			for ( int i = 0; i<8; i = i+2 ) 
			{
				bullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,0.5f + j*-0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		
		if ( zoomedOut && fast == 1 ) 
		{
			for ( float j=0; j<8; j++ ) 
			{
				for ( int i = 0; i<8; i = i+2 ) 
				{
					bullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,j*-0.0625f));
					yield return new WaitForSeconds(animationFrameTime);
				}
			}
		}
	}
	
	
	/// <summary>
	/// After each shot, isFiring blocks further taps for 0.2 s and slideHold blocks drags for 0.7 s
	/// in total; both waits use scaled time, so they last four times longer in slow motion.
	/// </summary>
	public virtual IEnumerator triggerHold() 
	{
		isFiring = true;
		slideHold = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
		yield return new WaitForSeconds(0.5f);
		slideHold = false;
	}
	
	
	public virtual void CheckSlide() 
	{
	}
	
	
	/// <summary>
	/// Puts one texture on the seven gun renderers; Zoom uses filtered512 for the zoomedOut view
	/// and unfilteredTexture when leaving it.
	/// </summary>
	public virtual void SetFilteredTexture( Texture2D newTexture ) 
	{
		gunFront.renderer.material.SetTexture ("_MainTex", newTexture);
		gunBack.renderer.material.SetTexture ("_MainTex", newTexture);
		slideOtherSide.renderer.material.SetTexture ("_MainTex", newTexture);
		slide.renderer.material.SetTexture ("_MainTex", newTexture);
		trigger.renderer.material.SetTexture ("_MainTex", newTexture);
		innerBarrel.renderer.material.SetTexture ("_MainTex", newTexture);
		clipFull.renderer.material.SetTexture ("_MainTex", newTexture);
	}
	
	
	/// <summary>
	/// Runs every frame the press is held, casting a ray up to 5 units and acting on the control
	/// under the finger. Each control captures its reference point on the first frame of the drag
	/// and measures later frames from it; the release handler clears those flags.
	/// </summary>
	public virtual void SlideTouch() 
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = new RaycastHit();
		
		if ( Physics.Raycast(ray, out hit, 5) ) 
		{
			Transform rayTransform = hit.transform as Transform;
			
			if ( hit.collider.name == "SlideControl" && movingToOtherSide == false ) 
			{
				cameraControlScript.SetNavigate(false);
				if ( slideOffsetCalc == false ) 
				{
					decockerControlCollider.active = false;
					hammerControlCollider.active = false;
					// The decocker and hammer colliders are switched off for the slide drag so the
					// ray cannot hit them while the slide moves.
					slideOffset = hit.point.x;
					slideOffsetCalc = true;
					
					if ( topLock ) 
					{
						clipRelease.transform.localEulerAngles = new Vector3 ( clipRelease.transform.localEulerAngles.x, clipRelease.transform.localEulerAngles.y, 180 );
					}
				}

				// Slide x is the rest x plus the finger's x travel since the first hit, minus 0.31
				// while topLock holds; with a rest x of 0, a 0.03 drag toward negative x gives
				// -0.03.
				slideCalc = slideReturnPosition + (hit.point.x - slideOffset) - topLockOffset;
				
				// The slide moves only between -0.168 and its rest x; outside that range it stays
				// put while slideCalc still updates for the full-pull test in Update.
				if ( slideCalc > -0.168f && slideCalc < slideReturnPosition ) 
				{
					slide.transform.position = new Vector3 ( slideCalc, slide.transform.position.y, slide.transform.position.z  ); 
					// Between -0.005 and -0.04 the hammer follows the slide: slideCalc -0.02 gives
					// (-0.02 + 0.005) × 1000 = -15 degrees. Past -0.04 it cocks with a sound and
					// plays the cocked pose.
					if ( !isCocked && slideCalc < -0.005f && slideCalc > -0.04f ) hammerTransform.localEulerAngles = new Vector3( hammerTransform.localEulerAngles.x, hammerTransform.localEulerAngles.y, (slideCalc+0.005f)*1000 );
					if ( slideCalc < -0.04f && !isCocked ) 
					{
						isCocked = true;
						gunBody.animation.Play("HammerBackPosition");
						audio.PlayOneShot ( hammerBack );
					}
				}
				userSliding = true;
				// With Once, a finished gunBody animation stops instead of holding its last frame
				// as ClampForever does.
				gunBody.animation.wrapMode = WrapMode.Once;
			}
			
			// In the zoomed-in view the trigger is dragged at half the finger's x travel, between
			// -0.129 and its rest x. Past -0.1 it fires once per press, since triggerPulledBack is
			// cleared only on release; here the unlimited-ammo check sits inside the ammo > 0
			// branch.
			if ( hit.collider.name == "TriggerControl" && zoomedIn) 
			{
				cameraControlScript.SetNavigate(false);
				if ( triggerOffsetCalc == false ) 
				{
					triggerOffset = hit.point.x;
					triggerOffsetCalc = true;
				}
				
				triggerCalc = triggerReturnPosition + ((hit.point.x - triggerOffset)/2);
				
				if ( triggerCalc > -0.129f && triggerCalc < triggerReturnPosition ) 
				{
					trigger.transform.position = new Vector3 ( triggerCalc, trigger.transform.position.y, trigger.transform.position.z  ); 
				}
				
				if ( triggerCalc < -0.1f && triggerPulledBack == false  ) 
				{
					triggerPulledBack = true;
					
					if ( !isBusy ) 
					{
						if ( chambered == true && decockerUp == true ) 
						{
							
							StartCoroutine(PrepFireGun());
							if ( ammo == 0 ) chambered = false;
							if ( ammo > 0 ) 
							{
								ammo--;
								UpdateClip();
								
								if ( unlimitedAmmo && needsBump == true ) chambered = false;
							} 
							
							StartCoroutine(triggerHold());
							
						} 
						else 
						{
							audio.PlayOneShot ( emptyClick );
							StartCoroutine(FireEmpty());
						}
					}
				}
				triggerSliding = true;
				gunBody.animation.wrapMode = WrapMode.Once;
			}
			
			// Dragging the decocker more than 0.025 down from where the touch began sets the
			// safety, and more than 0.025 up clears it; decockerMoving spaces toggles 0.25 s
			// apart.
			if ( hit.collider.name == "DecockerControl" && movingToOtherSide == false) 
			{
				
				if ( decockerTouched == false ) 
				{
					decockerTouchPosition = hit.point.y;
					decockerTouched = true;
				}

				if ( hit.point.y < decockerTouchPosition - 0.025f && decockerMoving == false && decockerUp == true ) StartCoroutine(EnableSafety());
				if ( hit.point.y > decockerTouchPosition + 0.025f && decockerMoving == false && decockerUp == false ) StartCoroutine(DisableSafety());
			}
			
			// Dragging the hammer down 0.025 cocks it; cocked while the decocker is down, it is
			// released when the finger lifts.
			if ( hit.collider.name == "HammerControl" && movingToOtherSide == false) 
			{
				
				if ( hammerTouched == false ) 
				{
					hammerTouched = true; 
					hammerTouchPosition = hit.point.y;
				}
				
				if ( hit.point.y < hammerTouchPosition - 0.025f && isCocked == false ) 
				{
					isCocked = true;
					gunBody.animation.Play("HammerBack");
					audio.PlayOneShot ( hammerBack );
					if ( decockerUp == false ) releaseHammerOnUp = true;
				} 
			}
			
			// Each drag of 0.0125 up or down moves the sights one notch within 0 to 3. The start
			// point is not reset after a move, so a finger held past the threshold keeps stepping
			// each time sightsMoving clears.
			if ( hit.collider.name == "SightsControl" && movingToOtherSide == false ) 
			{
				if ( sightsTouched == false ) 
				{
					sightsTouched = true; 
					sightsTouchPosition = hit.point;
				}
				
				if ( hit.point.y > sightsTouchPosition.y + 0.0125f && sightsMoving == false ) 
				{
					if ( sightsPosition < 3 ) StartCoroutine(MoveSightsToPosition((int)(sightsPosition + 1)));
				} 
				else if ( hit.point.y < sightsTouchPosition.y - 0.0125f && sightsMoving == false )
				{
					if ( sightsPosition > 0 ) StartCoroutine(MoveSightsToPosition((int)(sightsPosition - 1)));
				}	
			}
		}
	}
	
	
	/// <summary>
	/// Turns the decocker to 150 degrees and clears decockerUp, which stops every trigger path from
	/// firing.
	/// </summary>
	public virtual IEnumerator EnableSafety() 
	{
		decockerMoving = true;
		decocker.transform.localEulerAngles = new Vector3( decocker.transform.localEulerAngles.x, decocker.transform.localEulerAngles.y, 150 );
		audio.PlayOneShot( menuSound1 );
		decockerUp = false;
		yield return new WaitForSeconds(0.25f);
		decockerMoving = false;
	}
	
	
	/// <summary>
	/// Turns the decocker back to 180 degrees and sets decockerUp, which allows firing again.
	/// </summary>
	public virtual IEnumerator DisableSafety() 
	{
		decockerMoving = true;
		decocker.transform.localEulerAngles = new Vector3( decocker.transform.localEulerAngles.x, decocker.transform.localEulerAngles.y, 180 );
		audio.PlayOneShot( menuSound2 );
		decockerUp = true;
		yield return new WaitForSeconds(0.25f);
		decockerMoving = false;
	}
	
	
	/// <summary>
	/// Turns the sights half a degree per frame for ten steps from sightsRotation, then fixes the
	/// notch and sets the rotation to exactly 90 + 5 per notch. Notch 1 to 2 shows 95.5 … 100;
	/// notch 2 to 1 shows 100 … 95 over eleven frames, counting step 0. A 0.125 s pause follows
	/// before another move.
	/// </summary>
	public virtual IEnumerator MoveSightsToPosition(int newPosition) 
	{
		sightsMoving = true;
		float steps = 0;
		if ( newPosition > sightsPosition ) 
		{
			steps = 1;
			
			for ( steps = 1; steps <= 10; steps++ ) 
			{
				float usedRotation = sightsRotation + steps*0.5f;
				sightsTransform.localEulerAngles = new Vector3( sightsTransform.localEulerAngles.x, sightsTransform.localEulerAngles.y, usedRotation);
				yield return null;
			}
		} 
		else 
		{ // rotating down
			steps = 0;
			for ( steps = 0; steps >= -10; steps-- ) 
			{
				float usedRotation = sightsRotation + steps*0.5f;
				sightsTransform.localEulerAngles = new Vector3( sightsTransform.localEulerAngles.x, sightsTransform.localEulerAngles.y, usedRotation);
				yield return null;
			}
		}
		sightsPosition = newPosition; // finish setting up sights
		sightsRotation = 90+(5*sightsPosition);
		
		yield return new WaitForSeconds(0.125f);
		sightsMoving = false;
	}
	
	
	/// <summary>
	/// Drops the hammer one frame after starting the forward animation, with a click.
	/// </summary>
	public virtual IEnumerator ReleaseHammer() 
	{
		releaseHammerOnUp = false;
		gunBody.animation.Play("HammerForward");
		yield return null;
		audio.PlayOneShot ( emptyClick );
		isCocked = false;
	}
	
	
	/// <summary>
	/// Records the step and lays out its markers, placed in screen fractions with mirrored
	/// positions and scales for the other side. Steps 1 to 5 swap the text: the animated arrow for
	/// step 1, the trigger highlight for step 3, and the safety highlight fading in for step 6.
	/// Layout happens even with the tutorial off, but markers only appear or animate when it is on.
	/// </summary>
	public virtual void TutorialStep(int newStep) 
	{
		tutorialStep = newStep;
		
		if ( tutorialStep == 1 ) 
		{ // load arrow
			tutorialStep = 1;
			tutorialText.guiTexture.texture = tutorialStep1;
			if ( viewNormal ) 
			{
				TutorialArrow.transform.position = new Vector3( 0.69f, 0.8f, 0.0f );
				arrowDestination = 0.22f;
				float newArrowScale = 0.05875f;
				TutorialArrow.transform.localScale = new Vector3( newArrowScale, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z );
			} 
			else 
			{
				TutorialArrow.transform.position = new Vector3( 0.33f, 0.8f, 0.0f );
				arrowDestination = 0.755f;
				float newArrowScale = -0.05875f;
				TutorialArrow.transform.localScale = new Vector3( newArrowScale, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z );
			}
			TutorialTrigger.guiTexture.enabled = false;
			if ( isTutorialOn ) 
			{
				StartCoroutine(AnimateArrow());
				if ( TutorialSafety.guiTexture.enabled ) StartCoroutine(FadeOut(TutorialSafety));
			}
		} 
		else if ( tutorialStep == 2 ) 
		{ // slide back
			tutorialStep = 2;
			tutorialText.guiTexture.texture = tutorialStep2;
			TutorialArrow.guiTexture.enabled = false;
			float newArrow1Position = 0.5f;
			TutorialArrow.transform.position = new Vector3( newArrow1Position, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z );
			TutorialTrigger.guiTexture.enabled = false;
		} 
		else if ( tutorialStep == 3 ) 
		{ // trigger		
			tutorialStep = 3;
			firstBulletFired = false;
			tutorialText.guiTexture.texture = tutorialStep3;
			TutorialArrow.guiTexture.enabled = false;
			float newArrow1Position = 0.5f;
			TutorialArrow.transform.position = new Vector3( newArrow1Position, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z );
			if ( viewNormal ) TutorialTrigger.transform.position = new Vector3(0.4664673f, 0.5354723f, 0.0f);
			else TutorialTrigger.transform.position = new Vector3(0.5303566f, 0.5354723f, 0.0f);
			
			if ( isTutorialOn ) 
			{
				TutorialTrigger.guiTexture.enabled = true;
				if ( TutorialSafety.guiTexture.enabled ) StartCoroutine(FadeOut(TutorialSafety));
			}
		} 
		else if ( tutorialStep == 4 ) 
		{ // reload on new mag
			tutorialStep = 4;
			tutorialText.guiTexture.texture = tutorialStep4;
			TutorialArrow.guiTexture.enabled = false;
			float newArrow1Position = 0.5f;
			TutorialArrow.transform.position = new Vector3( newArrow1Position, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z );
			TutorialTrigger.guiTexture.enabled = false;
		} 
		else if ( tutorialStep == 5 ) 
		{ // reload on old mag
			tutorialStep = 5;
			tutorialText.guiTexture.texture = tutorialStep5;
			TutorialArrow.guiTexture.enabled = false;
			float newArrow1Position = 0.5f;
			TutorialArrow.transform.position = new Vector3( newArrow1Position, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z );
			TutorialTrigger.guiTexture.enabled = false;
		} 
		else if ( tutorialStep == 6 ) 
		{ // safety for next step
			tutorialStep = 6;
			if ( viewNormal ) 
			{
				TutorialSafety.transform.position = new Vector3( 0.0955f, 0.8164f, 0.0f );
				TutorialSafety.guiTexture.texture = safetyNormalTexture;
			} 
			else 
			{
				TutorialSafety.transform.position = new Vector3( 0.5833f, 0.7047f, 0.0f );
				TutorialSafety.guiTexture.texture = safetyOtherSideTexture;
			}
			
			if ( isTutorialOn ) 
			{ // highlight safety for next bullet
				if ( !TutorialSafety.guiTexture.enabled ) StartCoroutine(FadeIn(TutorialSafety));
				if ( TutorialTrigger.guiTexture.enabled ) StartCoroutine(FadeOut(TutorialTrigger));
				if ( TutorialArrow.guiTexture.enabled ) StartCoroutine(FadeOut(TutorialArrow));
			}
		}
	}
	
	
	/// <summary>
	/// Fades the trigger highlight from alpha 0.5 toward 0 in steps of 0.025, one per frame (20
	/// frames), hides it and restores alpha 0.5 for its next showing.
	/// </summary>
	public virtual IEnumerator TriggerFade() 
	{
		for ( float triggerAlpha = 0.5f; triggerAlpha > 0; triggerAlpha -= 0.025f ) 
		{
			TutorialTrigger.color = new Color ( TutorialTrigger.color.r, TutorialTrigger.color.g, TutorialTrigger.color.b, triggerAlpha );
			yield return null;
		}
		TutorialTrigger.guiTexture.enabled = false;
		TutorialTrigger.color = new Color ( TutorialTrigger.color.r, TutorialTrigger.color.g, TutorialTrigger.color.b, 0.5f );
	}
	
	
	/// <summary>
	/// Shows the texture at alpha 0 and raises it 0.025 per frame up to 0.475 (20 frames), then
	/// sets exactly 0.5.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn) 
	{
		fadeIn.color = new Color ( fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, 0.0f);
		fadeIn.guiTexture.enabled = true;
		for ( float i = 0; i < 0.5f; i += 0.025f ) 
		{
			fadeIn.color = new Color ( fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, i);
			yield return null;
		}
		fadeIn.color = new Color ( fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, 0.5f);
	}
	
	
	/// <summary>
	/// Lowers alpha from 0.5 by 0.025 per frame, hides the texture and restores alpha 0.5 so a
	/// later FadeIn or direct enable starts from the usual level.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut) 
	{
		for ( float i = 0.5f; i > 0; i -= 0.025f ) 
		{
			fadeOut.color = new Color ( fadeOut.color.r, fadeOut.color.g, fadeOut.color.b, i);
			yield return null;
		}
		fadeOut.guiTexture.enabled = false;
		fadeOut.color = new Color ( fadeOut.color.r, fadeOut.color.g, fadeOut.color.b, 0.5f);
	}
	
	
	/// <summary>
	/// Fetches the camera-control and muzzle-animation components and hides the muzzle flash. Start
	/// and most handlers use cameraControlScript, so it has to be set before they run.
	/// </summary>
	public void Main() {
		cameraControlScript = mainCamera.GetComponent(typeof(BrowningHPCameraControl)) as BrowningHPCameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
