/*
 * Runs an interactive pump-action shotgun scene. Taps, drags, device shakes and menu toggles all
 * feed one set of shared flags (cockPosition1/2, chambered, spentRound, ammo, isBusy, isFiring),
 * and those flags decide whether firing, pumping and loading may happen. Update sends touch-downs
 * to the Check* handlers that match the open menu and sends held touches to SlideTouch, while
 * FixedUpdate turns accelerometer spikes into pump or fire actions. Timed sequences run as
 * coroutines that play animations and sounds, wait, then commit the state change, refresh the clip
 * display through UpdateClip and move the tutorial hints through TutorialStep. A normal view and
 * an other-side view of the gun are kept in step by toggling paired renderers for every part, and
 * a slow-motion factor is folded back into waits and lerps so motion keeps its real-time pace.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class M870TacticalConstructor : MonoBehaviour
{
	public GameObject gunBody;
	public GameObject slide;
	public GameObject trigger;
	public GameObject chamber;
	public GameObject newMuzzleFlash;
	public ParticleEmitter chamberSmoke;
	public ParticleEmitter chamberPuff;
	public ParticleEmitter muzzleSmoke;
	public ParticleAnimator muzzleSmokeAnimator;
	public GameObject barrel;
	public GameObject barrelOtherSide;
	public GameObject shellGuard;
	public GameObject shellGuardOtherSide;
	public GameObject redDotSights;
	public GameObject redDotSightsOtherSide;
	public GameObject ACOGSights;
	public GameObject ACOGSightsOtherSide;
	public GameObject topRail;
	public GameObject topRailOtherSide;
	public GameObject pistolGripPump;
	public GameObject pistolGripPumpOtherSide;
	public GameObject pumpConnection;
	public GameObject pumpConnectionOtherSide;
	/// <summary>
	/// Accessory flags. ToggleUpperRail keeps at most one of the two sight flags true, and
	/// ToggleModel clears both sight flags when the rail is removed.
	/// </summary>
	public bool redDotSightsAttached;
	public bool ACOGSightsAttached;
	public bool pistolGripPumpAttached;
	public bool topRailAttached;
	public GameObject ironSights;
	public GameObject ironSightsOtherSide;
	public GameObject innerChamber;
	/// <summary>
	/// Animated parents for the live shells that EjectBullet throws out, chosen by ammoReference 1
	/// to 4.
	/// </summary>
	public GameObject shellParent1;
	public GameObject shellParent2;
	public GameObject shellParent3;
	public GameObject shellParent4;
	/// <summary>
	/// Animated parents for the spent casings that EjectSpent throws out, chosen by the same
	/// ammoReference cycle.
	/// </summary>
	public GameObject spentParent1;
	public GameObject spentParent2;
	public GameObject spentParent3;
	public GameObject spentParent4;
	public GameObject slideOtherSide;
	public GameObject gunBack;
	public GameObject shellHolder;
	/// <summary>
	/// Side-saddle shells seen in the other-side view; whether each is drawn follows its entry in
	/// blueShellStatusArray.
	/// </summary>
	public GameObject blueShellStored1;
	public GameObject blueShellStored2;
	public GameObject blueShellStored3;
	public GameObject blueShellStored4;
	/// <summary>
	/// Meshes driven by the ReloadBlueShell animation; Update shows only the one that matches the
	/// shell being dragged.
	/// </summary>
	public GameObject blueShellLoad1;
	public GameObject blueShellLoad2;
	public GameObject blueShellLoad3;
	public GameObject blueShellLoad4;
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
	/// Current tutorial step, 1 to 4, set only through TutorialStep; AnimateArrow keeps looping
	/// only while this stays at the value it started with.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn;
	/// <summary>
	/// Guards that let TutorialStep start at most one AnimateArrow loop for step 1 and one for step
	/// 2.
	/// </summary>
	public bool arrowAnimating;
	public bool arrow2Animating;
	public float arrowDestination;
	public bool firstBulletFired;
	public Camera mainCamera;

	public bool backToSettings;

	/// <summary>
	/// Screen position of the latest touch-down; every Check* hit test reads it, so it is set
	/// before any of them runs.
	/// </summary>
	Vector3 fingerPos;

	/// <summary>
	/// Stays false until the first release after the scene starts. That release only sets the flag,
	/// so the touch carried in from the previous screen reaches no handler, and neither do the Back
	/// and Menu keys before it.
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
    public GameObject  modelGUI;
    public Texture2D tacticalTexture;
    public Texture2D standardTexture;
    public GameObject scopeAttachedGUI;
	public Texture2D scopeAttachedTexture;
	public Texture2D scopeDetachedTexture;
	public GameObject holographicAttachedGUI;
	public Texture2D holographicAttachedTexture;
	public Texture2D holographicDetachedTexture;
	public GameObject accessoriesAdditionalGUI;
    public GameObject sightsGUI;
    public Texture2D redDotSightsTexture;
    public Texture2D ACOGSightsTexture;
	public Texture2D nothingTexture;
    public GameObject statusGUI;
    public Texture2D statusEmptyTexture;
    public Texture2D statusHalfTexture;
    public Texture2D statusFullTexture;
    public Transform cameraTransform;
	public GUITexture clipIndicator;
	public Texture2D ammoBump;
	public Texture2D ammo7;
	public Texture2D ammo6;
	public Texture2D ammo5;
	public Texture2D ammo4;
	public Texture2D ammo3;
	public Texture2D ammo2;
	public Texture2D ammo1;
	public Texture2D ammo0;
	int downX;
	int downY;
	int upX;
	int upY;

	int mouseX;
	int mouseY;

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

	/// <summary>
	/// Menu state that Update uses to pick its tap handlers. The accessories panel is opened only
	/// from the settings branch, so isAccessoriesMenu becomes true only while isSettingsMenu is
	/// true.
	/// </summary>
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	public bool isSwiping;
	public bool isFiring;
	/// <summary>
	/// Set while a reload or a menu toggle is running; firing, the settings button and the
	/// shake-to-fire path refuse to act while it is true.
	/// </summary>
	public bool isBusy;
	public bool userSliding = false;
	public bool triggerSliding = false;
	/// <summary>
	/// Pump state. cockPosition2 is the rest state in which firing is allowed and from which
	/// CockPart1 starts; cockPosition1 is the state CockPart1 leaves and from which CockPart2
	/// starts. Exactly one of the two is true after Start.
	/// </summary>
	public bool cockPosition1 = false;
	public bool cockPosition2 = false;
	public bool busyCockingPart1 = false;
	public bool busyCockingPart2 = false;
	/// <summary>
	/// True when a round is ready to fire; CockPart2 sets it only when ammo is above zero, and
	/// FireGun clears it.
	/// </summary>
	public bool chambered = false;
	public bool unlimitedAmmo = false;
	public bool regularThumbstick;
	public bool triggerPulledBack = false;
	public bool lightsOn = false;
	public bool justShook = false;
	/// <summary>
	/// True from a shot until the next CockPart2; CockPart1 throws out a casing and puffs chamber
	/// smoke only while it is set.
	/// </summary>
	public bool spentRound = false;
	public bool movingToOtherSide = false;
	public bool zooming = false;
	public bool zoomedIn = false;
	public bool isSlowMo = false;
	/// <summary>
	/// Whether the current slide drag has recorded its anchor in originalHitPoint; cleared on
	/// release so each drag measures from its own start.
	/// </summary>
	public bool slideOffsetCalc = false;
	public bool triggerOffsetCalc = false;
	public bool hammerSoundHasTriggered;
	public bool needsBump = false;
	public bool topLock = false;
	/// <summary>
	/// Blocks a new tube load during the first 0.3 s of one already running. It is cleared well
	/// before that load finishes, so a second load can overlap the first.
	/// </summary>
	public bool loadingDelay;
	/// <summary>
	/// True while a side-saddle shell is being dragged; Update checks it every frame to see whether
	/// the drag has gone far enough to load the shell.
	/// </summary>
	public bool blueShellSliding;
	public bool blueShellLoading;

	/// <summary>
	/// True for the normal view, false for the other side; every attachment toggle shows only the
	/// renderers of the side that matches this flag.
	/// </summary>
	public bool viewNormal = true;
	/// <summary>
	/// Camera offset targets that Update eases toward; ToggleOtherSide changes them in two stages
	/// to move the camera around the gun.
	/// </summary>
	public float viewDifferentOffset;
	public float viewHeightJumpOffset;

	/// <summary>
	/// Rounds left in the tube, normally 0 to 7. The chambered round is not counted, because
	/// CockPart2 subtracts one when it chambers.
	/// </summary>
	public int ammo = 7;
	/// <summary>
	/// Cycles 1 to 4 to pick the next ejection mesh. EjectBullet and EjectSpent share it, so a live
	/// shell and a casing thrown in the same stroke use different meshes.
	/// </summary>
	public int ammoReference = 1;
	/// <summary>
	/// Cycles 1 to 5 to pick the shellLoad object for the next load, so loads that overlap animate
	/// different objects.
	/// </summary>
	public int reloadReference = 1;
	public float regularReloadWait = 1.20f;
	public float blueShellReloadWait = 0.75f;
	public float endLoadingWait = 0.4f;
	public int zoomDirection;
	public float cockVector;
	public float originalHitPoint;
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	/// <summary>
	/// Count of side-saddle shells that have gone into the tube. Reload on a full tube spends one
	/// of them to refill an empty side slot.
	/// </summary>
	public int blueShellsToLoad;
	public float slideOffset;
	public float slideCalc;
	public float slideReturnPosition;
	/// <summary>
	/// Touch y at the start of a side-shell drag; the shell moves by the distance the touch has
	/// travelled from here.
	/// </summary>
	public float blueShellOffset;
	public float blueShellCalc;
	public bool blueShellCalculated = false;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	/// <summary>
	/// 1 at normal speed and 0.25 in slow motion, always set together with Time.timeScale. Scaled
	/// waits are multiplied by it and per-frame lerps are divided by it so they keep real-time
	/// speed.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration;
	/// <summary>
	/// Low-pass filtered accelerometer axes, carried from one FixedUpdate to the next.
	/// </summary>
	public float myAccelerometer1; 
	public float myAccelerometer2;
	public float myAccelerometer3;
	public float lastTime;
	public float topLockOffset;
	public float ammoTextureOffset;
	/// <summary>
	/// Delay between frames of the ejection spin; SlowMo sets it to 0.016 or 0.01.
	/// </summary>
	public float animationFrameTime;
	/// <summary>
	/// Resting world y of each side-saddle shell, read in Start. Drags are held below it, and a
	/// release snaps the shell back to it.
	/// </summary>
	public float blueShellReturnPosition1;
	public float blueShellReturnPosition2;
	public float blueShellReturnPosition3;
	public float blueShellReturnPosition4;
	/// <summary>
	/// One entry per side-saddle slot: 1 while a shell is stored there, 0 once it has gone into the
	/// tube. The array holds objects, so every read casts the entry with (int).
	/// </summary>
	public UnityScript.Lang.Array blueShellStatusArray = new UnityScript.Lang.Array(new object[]{1, 1, 1, 1});
	/// <summary>
	/// Index 0 to 3 of the side shell chosen when a drag starts.
	/// </summary>
	public int currentBlueShell;
	public float speed = 5.0f;
	public Vector3 originalCameraPosition;
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;
	public M870TacticalCameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;

	/// <summary>
	/// Live-shell meshes thrown out when the pump is pulled back with a round still chambered.
	/// </summary>
	public GameObject bullet1;
	public GameObject bullet2;
	public GameObject bullet3;
	public GameObject bullet4;
	/// <summary>
	/// Spent-casing meshes thrown out when the pump is pulled back after a shot.
	/// </summary>
	public GameObject spent1;
	public GameObject spent2;
	public GameObject spent3;
	public GameObject spent4;
	/// <summary>
	/// Shells animated into the tube during Reload; each is activated for one load and deactivated
	/// when that load ends.
	/// </summary>
	public GameObject shellLoad1;
	public GameObject shellLoad2;
	public GameObject shellLoad3;
	public GameObject shellLoad4;
	public GameObject shellLoad5;
	/// <summary>
	/// Ends the analytics session when the app is paused and starts a new one when it resumes.
	/// </summary>
	public virtual void OnApplicationPause( bool paused  )
	{
		if ( paused == true )
		{
			// When app is paused, set the continue session millis to 2 minutes.
			FlurryAndroid.setContinueSessionMillis( 120000 );
			FlurryAndroid.onEndSession();
		}
		else
		{
			FlurryAndroid.onStartSession( "FLURRY_API_KEY");
		}
	}
	/// <summary>
	/// Finds the GUI objects by their hierarchy path and loads the menu textures from Resources. A
	/// renamed object or a missing asset leaves its field null.
	/// </summary>
	public virtual void Awake()
	{						
		otherSideGUI = (GameObject.Find("GUITextures/GUITexture-OtherSide")); 
        topMenuGUI = (GameObject.Find("GUITextures/GUITexture-SettingsOptions"));
        GUISettingsButton = (GameObject.Find("GUITextures/GUITexture-SettingsButton"));
        GUIFireButton = (GameObject.Find("GUITextures/GUITexture-FireButton")); 
		GUIZoomButton = (GameObject.Find("GUITextures/GUITexture-ZoomButton"));
		GUITutorialButton = (GameObject.Find("GUITextures/GUITexture-TutorialButton")); 
        settingsMenuGUI = (GameObject.Find("GUITextures/GUITexture-SettingsPanel"));
        accessoriesMenuGUI = (GameObject.Find("GUITextures/GUITexture-Accessories"));
		slowMoGUI = (GameObject.Find("GUITextures/GUITexture-Motion"));
        unlimitedAmmoGUI = (GameObject.Find("GUITextures/GUITexture-Ammo"));
        thumbstickControlGUI = (GameObject.Find("GUITextures/GUITexture-Thumbstick"));
        GUIControlCloseMenu = (GameObject.Find("GUIControl/GUIControl-CloseMenu"));
        GUIControlReload = (GameObject.Find("GUIControl/GUIControl-Reload"));
        GUIControlSelectGun = (GameObject.Find("GUIControl/GUIControl-SelectGun"));
        GUIControlAccessoriesTab = (GameObject.Find("GUIControl/GUIControl-AccessoriesTab"));
        GUIControlSettingsTab = (GameObject.Find("GUIControl/GUIControl-SettingsTab"));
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
	/// Resets play state to a full tube with the pump at rest and nothing chambered, so the first
	/// action has to be a pump stroke that chambers a round. It also restores the saved thumbstick
	/// direction and parents the effects to the gun body so they follow it.
	/// </summary>
	public virtual void Start ()
	{
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		cockPosition2 = true;
		cockPosition1 = false;
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.guiTexture.texture = (Texture)fastMo2DTexture;
		ammo = 7;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		gunBody.animation.wrapMode = WrapMode.ClampForever;
		// Runs on its own and fills in the slide and trigger return positions 0.2 s later.
		StartCoroutine( cacheReturnPosition() );
		cameraTransform = mainCamera.transform;

        isSettingsMenu = false;
        settingsMenuGUI.guiTexture.enabled = false;
        slowMoGUI.guiTexture.enabled = false;
        unlimitedAmmoGUI.guiTexture.enabled = false;
        thumbstickControlGUI.guiTexture.enabled = false;

		// PlayerPrefs.GetFloat returns 0 for a missing key, so only a stored -1 selects inverted
		// control; every other value, including the first run, falls back to regular.
		float thumbstickValue = PlayerPrefs.GetFloat("thumbstickDirection");
        if (thumbstickValue == -1)
        {
            cameraControlScript.thumbstickDirection = -1;
            thumbstickControlGUI.guiTexture.texture = (Texture)invertedControlTexture;
            regularThumbstick = false;
        }
        else
        {
            cameraControlScript.thumbstickDirection = 1;
            thumbstickControlGUI.guiTexture.texture = (Texture)regularControlTexture;
            regularThumbstick = true;
        }

		// Shows the first frame of the sprite grid that SpentSpin and EjectSpin step through:
		// column 1 of 16 in steps of 0.0625, with live shells on the rows 0.125 lower.
		spent1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f,0));
		spent2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f,0));
		spent3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f,0));
		spent4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f,0));
		bullet1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f,-0.125f));
		bullet2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f,-0.125f));
		bullet3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f,-0.125f));
		bullet4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f,-0.125f));

		// Starts at normal speed, keeping slowMoFactor equal to Time.timeScale.
		Time.timeScale = 1;
		slowMoFactor = 1;

		newMuzzleFlash.transform.parent = gunBody.transform;

		// Records the resting heights of the side-saddle shells before any drag can move them.
		blueShellReturnPosition1 = blueShellStored1.transform.position.y;
		blueShellReturnPosition2 = blueShellStored2.transform.position.y;
		blueShellReturnPosition3 = blueShellStored3.transform.position.y;
		blueShellReturnPosition4 = blueShellStored4.transform.position.y;

		muzzleSmoke.transform.parent = gunBody.transform;
		chamberSmoke.transform.parent = gunBody.transform;
		chamberPuff.transform.parent = gunBody.transform;
	}

	/// <summary>
	/// Waits 0.2 s before reading the slide's resting x, so the value is taken after the first
	/// frames have run rather than at Start.
	/// </summary>
	public virtual IEnumerator cacheReturnPosition()
	{
		yield  return new WaitForSeconds(0.2f);
		slideReturnPosition = slide.transform.position.x;
		triggerReturnPosition = -0.1351616f;
	}
	
	/// <summary>
	/// Treats a sudden change against the filtered accelerometer as a shake and turns it into at
	/// most one gun action, tried in this order: pull back, push forward, fire.
	/// </summary>
	public virtual void FixedUpdate ()
	{
		// Exponential low-pass filter that gives the new sample a weight of 0.1; subtracting the
		// filtered value below leaves only the sudden part of the motion.
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		// Example: with the filtered x at 0 and a reading that jumps to 2.5, the filter moves to
		// 0.25 and deltaX is 2.25, which alone passes the 2.2 threshold.
		float accelerationMagnitude = Mathf.Sqrt(deltaX*deltaX + deltaY*deltaY + deltaZ*deltaZ);
		
		// The 0.5 s gap since lastTime stops one shake from setting off several actions on
		// consecutive physics steps.
		if( accelerationMagnitude >= 2.2f && Time.time > lastTime + 0.5f ){
			// Pulls back only when nothing is chambered, so shaking a loaded gun at rest reaches
			// the fire branch instead of throwing out a live round.
			if(cockPosition2 && !busyCockingPart1 && !justShook && !chambered)
			{		
				justShook = true;
				StartCoroutine( ShakeHold() );
				StartCoroutine( CockPart1() );
			}
			if(cockPosition1 && !busyCockingPart2 && !justShook){			
				justShook = true;
				StartCoroutine( ShakeHold() );
				StartCoroutine( CockPart2() );
			}	

			// justShook, set by an earlier branch in this same step, keeps a shake that pumped
			// from also firing.
			if (!isFiring && !isBusy && !justShook) {
				justShook = true;
				StartCoroutine( ShakeHold() );
				FireFromButton();
			}			
			lastTime = Time.time;
		}
	}	

	/// <summary>
	/// Clears justShook after 0.1 s so the next shake can be read.
	/// </summary>
	public virtual IEnumerator ShakeHold()
	{
		yield  return new WaitForSeconds(0.1f);
		justShook = false;
	}	
	
	/// <summary>
	/// Runs every frame. It eases the camera toward its target offset, handles the Back and Menu
	/// keys, loads a dragged side shell once it has gone far enough, and sends touch-down, release
	/// and hold to their handlers.
	/// </summary>
	public virtual void Update ()
	{	
		// Time.deltaTime shrinks with Time.timeScale, so dividing by slowMoFactor keeps the ease
		// at real-time speed: 0.016 × 25 gives 0.4 at normal speed, and 0.004 × 25 / 0.25 also
		// gives 0.4 in slow motion.
		if(!zoomedIn)
		{
			// The test leaves out viewHeightJumpOffset, so while that offset is not zero the
			// camera keeps easing every frame.
			if(mainCamera.transform.position != originalCameraPosition + new Vector3(0, 0, viewDifferentOffset))
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime*25/slowMoFactor);
		}
		else
		{
			// While zoomed in, only z is eased here; x and y are left as they are.
			if(mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
			{
				float newThing = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime*25/slowMoFactor);
				Vector3 myVector = cameraTransform.position;
				myVector.z = newThing;
				cameraTransform.position = myVector;
			}
		}

        // Did the player hit the Back button on Android?
        if (Input.GetKeyUp(KeyCode.Escape) && (firstTouch == true))
        {
            // Time.timeScale is global, so normal time is restored before the scene changes.
            Time.timeScale = 1;
            // Go back to the main menu.
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }

		// Opens or closes the settings directly, without the isBusy and hit-test checks that
		// CheckSettings applies.
		if(Input.GetKeyUp(KeyCode.Menu) && (firstTouch == true))
		{
			audio.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
		}

		// While a side shell is dragged, it is loaded once its height falls below 0.36, provided
		// the tube has room and no load or busy sequence is running. The four cases differ only in
		// which shell and load mesh they use.
		if(blueShellSliding)
		{
			switch(currentBlueShell)
			{
				case 0:
					// Example: a resting y of 0.5 dragged down by 0.15 gives blueShellCalc 0.35,
					// which is below 0.36, so the shell is used. Setting its slot to 0 stops the
					// same shell from loading again on the next frame.
					if(blueShellCalc < 0.36f && ((int)blueShellStatusArray[0] == 1) && ammo < 7 && !blueShellLoading && !isBusy)
					{
						blueShellStatusArray[0] = 0;
						blueShellStored1.renderer.enabled = false;
						blueShellLoad1.renderer.enabled = true;
						blueShellLoad2.renderer.enabled = false;
						blueShellLoad3.renderer.enabled = false;
						blueShellLoad4.renderer.enabled = false;
						// Rewinding before Play makes the clip start over even if it is still
						// playing from an earlier load.
						gunBody.animation.Rewind("ReloadBlueShell");
						gunBody.animation.Play("ReloadBlueShell");
						StartCoroutine(LoadBlueShell());
					}
					break;
				case 1:
					if(blueShellCalc < 0.36f && ((int)blueShellStatusArray[1] == 1) && ammo < 7 && !blueShellLoading && !isBusy)
					{
						blueShellStatusArray[1] = 0;
						blueShellStored2.renderer.enabled = false;
						blueShellLoad2.renderer.enabled = true;
						blueShellLoad3.renderer.enabled = false;
						blueShellLoad4.renderer.enabled = false;
						blueShellLoad1.renderer.enabled = false;
						gunBody.animation.Rewind("ReloadBlueShell");
						gunBody.animation.Play("ReloadBlueShell");
						StartCoroutine(LoadBlueShell());
					}
					break;
				case 2:
					if(blueShellCalc < 0.36f && ((int)blueShellStatusArray[2] == 1) && ammo < 7 && !blueShellLoading && !isBusy)
					{
						blueShellStatusArray[2] = 0;
						blueShellStored3.renderer.enabled = false;
						blueShellLoad3.renderer.enabled = true;
						blueShellLoad4.renderer.enabled = false;
						blueShellLoad1.renderer.enabled = false;
						blueShellLoad2.renderer.enabled = false;
						gunBody.animation.Rewind("ReloadBlueShell");
						gunBody.animation.Play("ReloadBlueShell");
						StartCoroutine(LoadBlueShell());
					}
					break;
				case 3:
					if(blueShellCalc < 0.36f && ((int)blueShellStatusArray[3] == 1) && ammo < 7 && !blueShellLoading && !isBusy)
					{
						blueShellStatusArray[3] = 0;
						blueShellStored4.renderer.enabled = false;
						blueShellLoad4.renderer.enabled = true;
						blueShellLoad1.renderer.enabled = false;
						blueShellLoad2.renderer.enabled = false;
						blueShellLoad3.renderer.enabled = false;
						gunBody.animation.Rewind("ReloadBlueShell");
						gunBody.animation.Play("ReloadBlueShell");
						StartCoroutine(LoadBlueShell());
					}
					break;
			}
		}

        // Touch Input 1: Settings, Guncheck
		if (Input.GetMouseButtonDown (0) && (firstTouch == true)) {
			
			// Every Check* handler in the chosen branch runs on the same touch-down, so controls
			// whose areas overlap can all act on one tap.
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
            fingerPos = Input.mousePosition;
            // The handler set depends on the menu state: gameplay controls when no menu is open,
            // accessory toggles on the accessories panel, and the settings toggles otherwise.
            if (!isSettingsMenu)
            {
				CheckTutorial();
                CheckOtherSide();
                CheckZoom();
                CheckSettings();
                CheckFireButton();
                CheckReloadButton();
                CheckLightSwitch();

                // If we are not firing, check for a physical fire, physical reload
                CheckColliders();
			}
            else if (isAccessoriesMenu)
            {
                CheckModel();
                CheckUpperRail();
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
                CheckAccessories();
            }
		}				
	
		if (Input.GetMouseButtonUp(0)){	
			
			// The first release after the scene loads only arms firstTouch.
			if(firstTouch == true)
			{
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;

				GUIFireButton.guiTexture.texture = (Texture)fireButtonInactiveGUI;

				// Turns camera navigation back on after a control tap turned it off, and clears
				// the drag anchors so the next drag measures from its own start.
				cameraControlScript.SetNavigate(true);
				originalHitPoint = 0;
				slideOffsetCalc = false;
				blueShellCalculated = false;
				// A released side shell snaps back to its resting height. A shell that has already
				// loaded had its stored renderer hidden by Update, so its snap back is not seen.
				if(blueShellSliding)
				{
					blueShellSliding = false;
					switch(currentBlueShell)
					{
						case 0:
							Vector3 shellPosition1 = blueShellStored1.transform.position;
							shellPosition1.y = blueShellReturnPosition1;
							blueShellStored1.transform.position = shellPosition1;
							break;
						case 1:
							Vector3 shellPosition2 = blueShellStored2.transform.position;
							shellPosition2.y = blueShellReturnPosition2;
							blueShellStored2.transform.position = shellPosition2;
							break;
						case 2:
							Vector3 shellPosition3 = blueShellStored3.transform.position;
							shellPosition3.y = blueShellReturnPosition3;
							blueShellStored3.transform.position = shellPosition3;
							break;
						case 3:
							Vector3 shellPosition4 = blueShellStored4.transform.position;
							shellPosition4.y = blueShellReturnPosition4;
							blueShellStored4.transform.position = shellPosition4;
							break;
					}
				}
			}
			else
				 firstTouch = true;
		}
		

		// While the touch is held outside the menus, each frame's raycast drives both the pump
		// drag and the side-shell drag.
		if (Input.GetMouseButton (0) && (firstTouch == true)) 
		{
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;

			if (!isSettingsMenu)
				SlideTouch();
		}
	}

	/// <summary>
	/// Leaves through the Loading scene, first storing the target scene name in PlayerPrefs under
	/// LoadLevel.
	/// </summary>
	public virtual void CheckBackToGunSelection()
	{
        if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
        {
            Time.timeScale = 1;
            // Go back to the main menu.
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }
    }

    /// <summary>
    /// Same route as CheckBackToGunSelection, but it stores GunSelection as the target and leaves
    /// Time.timeScale unchanged.
    /// </summary>
    public virtual void Exit()
	{
		// Go back to the main menu.
		PlayerPrefs.SetString("LoadLevel", "GunSelection");
		audio.PlayOneShot(menuSound1);
		Application.LoadLevel("Loading");
	}

	/// <summary>
	/// Ignores taps while a zoom animation is running, because zooming stays true for the whole
	/// animation.
	/// </summary>
	public virtual void CheckZoom()
    {
        if (GUIZoomButton.guiTexture.HitTest(fingerPos))
        {
            if (zooming != true)
            {
                StartCoroutine(Zoom());
                cameraControlScript.SetNavigate(false);
            }
        }
    }

	/// <summary>
	/// Steps the field of view one degree per wait between 18.25 (out) and 9.175 (in). It flips
	/// zoomedIn at the start, so Update switches its easing mode right away.
	/// </summary>
	public virtual IEnumerator Zoom()
    {
        if (zoomedIn == true)
        {
            zooming = true;
            zoomedIn = false;
            GUIZoomButton.guiTexture.texture = (Texture)zoomButtonInactiveGUI;
            // Zooming out passes through 9 to 17, then snaps to 18.25.
            for (float i = 9; i < 18; i += 1f)
            {
                mainCamera.fieldOfView = i;
                // WaitForSeconds runs on scaled time, so multiplying by slowMoFactor keeps each
                // step about 0.016 real seconds in slow motion as well.
                yield return new WaitForSeconds(0.0160f*slowMoFactor);
            }
            mainCamera.fieldOfView = 18.25f;
            zooming = false;
            cameraControlScript.SetZoom(false);
        }
        else
        {
            zooming = true;
            zoomedIn = true;
            // Zooming in turns off a running tutorial.
            if (isTutorialOn == true)
				ToggleTutorialObjects();
            GUIZoomButton.guiTexture.texture = (Texture)zoomButtonActiveGUI;
            // Zooming in passes through 18.2, 17.2 and so on down to 10.2, nine steps in all, then
            // snaps to 9.175.
            for (float i = 18.2f; i > 10; i -= 1f)
            {
                mainCamera.fieldOfView = i;
                yield return new WaitForSeconds(0.0160f*slowMoFactor);
            }
            mainCamera.fieldOfView = 9.175f;
            zooming = false;
            cameraControlScript.SetZoom(true);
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
	/// <summary>
	/// Switches between normal speed and quarter speed. Every setting that depends on the speed
	/// (touch pad factor, muzzle animation, camera speed, audio pitch, spin frame time and the
	/// global time scale) is set in the same call so they stay in step.
	/// </summary>
	public virtual void SlowMo()
    {
        if (isSlowMo == true)
        {
            audio.PlayOneShot(menuSound1);
            isSlowMo = false;
            newMuzzleAnimationScript.isSlowMo = false;
            cameraControlScript.moveTouchPad.slowMoFactor = 1;
            slowMoGUI.guiTexture.texture = (Texture)fastMo2DTexture;
			animationFrameTime = 0.016f;
            audio.pitch = 1;
            Time.timeScale = 1;
            slowMoFactor = 1;
            cameraControlScript.speed = 1;
        }
        else
        {
            audio.PlayOneShot(menuSound2);
            isSlowMo = true;
            newMuzzleAnimationScript.isSlowMo = true;
            cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
            slowMoGUI.guiTexture.texture = (Texture)slowMo2DTexture;
			animationFrameTime = 0.01f;
            Time.timeScale = 0.25f;
            slowMoFactor = 0.25f;
            audio.pitch = 0.75f;
            cameraControlScript.speed = 2;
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
	/// Turning unlimited ammo on refills the tube to 7 and updates the clip display; turning it off
	/// keeps the current count.
	/// </summary>
	public virtual void LimitAmmo()
    {
        if (unlimitedAmmo == true)
        {
            audio.PlayOneShot(menuSound1);
            unlimitedAmmo = false;
            unlimitedAmmoGUI.guiTexture.texture = (Texture)limitedAmmoTexture;
        }
        else
        {
            audio.PlayOneShot(menuSound2);
            unlimitedAmmo = true;
            unlimitedAmmoGUI.guiTexture.texture = (Texture)unlimitedAmmoTexture;
            ammo = 7;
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
	/// <summary>
	/// Stores the choice in PlayerPrefs so Start restores it when the scene is next loaded.
	/// </summary>
	public virtual void SetThumbstick()
    {
        if (regularThumbstick == true)
        {
            audio.PlayOneShot(menuSound1);
            regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1);
            cameraControlScript.thumbstickDirection = -1;
            thumbstickControlGUI.guiTexture.texture = (Texture)invertedControlTexture;
        }
        else
        {
            audio.PlayOneShot(menuSound2);
            regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1);
            cameraControlScript.thumbstickDirection = 1;
            thumbstickControlGUI.guiTexture.texture = (Texture)regularControlTexture;
        }
    }
	/// <summary>
	/// In gameplay, the settings button opens the panel unless isBusy is held. On the accessories
	/// panel, the settings tab goes back to settings by setting backToSettings before the toggle.
	/// </summary>
	public virtual void CheckSettings()
    {
        if(isAccessoriesMenu == false)
        {
			if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
			{
				StartCoroutine(ToggleSettings());
			}
        }
        else
        {
			if (GUIControlSettingsTab.guiTexture.HitTest(fingerPos))
            {
                backToSettings = true;
                StartCoroutine(ToggleSettings());
            }
        }
    }
	/// <summary>
	/// Moves between three states: closed, settings panel and accessories panel. From accessories
	/// it either closes everything or, with backToSettings, returns to settings. From settings it
	/// closes, and when closed it opens settings. isBusy is held for one frame so the same tap
	/// cannot reopen the panel through CheckSettings.
	/// </summary>
	public virtual IEnumerator ToggleSettings()
    {
        isBusy = true;
		if(isSettingsMenu)
        {
            // Closing from the accessories panel also hides the settings-only controls, so both
            // panels end up hidden.
            if((isAccessoriesMenu && backToSettings == false))
            {
                audio.PlayOneShot(menuSound1);
                isSettingsMenu = false;
                isAccessoriesMenu = false;
                accessoriesMenuGUI.guiTexture.enabled = false;
                modelGUI.guiTexture.enabled = false;
                scopeAttachedGUI.guiTexture.enabled = false;
                holographicAttachedGUI.guiTexture.enabled = false;
				
				isSettingsMenu = false;
				GUISettingsButton.guiTexture.texture = (Texture)settingsButtonInactiveGUI;
				settingsMenuGUI.guiTexture.enabled = false;
				slowMoGUI.guiTexture.enabled = false;
				unlimitedAmmoGUI.guiTexture.enabled = false;
				thumbstickControlGUI.guiTexture.enabled = false;
				otherSideGUI.guiTexture.enabled = true;
				topMenuGUI.guiTexture.enabled = false;
            }
            else if((isAccessoriesMenu && backToSettings == true))
            {
                audio.PlayOneShot(menuSound2);
                isSettingsMenu = true;
                isAccessoriesMenu = false;
                modelGUI.guiTexture.enabled = false;
                scopeAttachedGUI.guiTexture.enabled = false;
                holographicAttachedGUI.guiTexture.enabled = false;

				isSettingsMenu = true;
                GUISettingsButton.guiTexture.texture = (Texture)settingsButtonActiveGUI;
                settingsMenuGUI.guiTexture.enabled = true;
                accessoriesMenuGUI.guiTexture.enabled = false;
                slowMoGUI.guiTexture.enabled = true;
                unlimitedAmmoGUI.guiTexture.enabled = true;
                thumbstickControlGUI.guiTexture.enabled = true;
				otherSideGUI.guiTexture.enabled = false;
				topMenuGUI.guiTexture.enabled = true;
                backToSettings = false;
				// Opening the settings turns off a running tutorial so its hints do not overlap
				// the panel.
				if(isTutorialOn == true)
					ToggleTutorialObjects();
            }
			else
			{
				audio.PlayOneShot(menuSound1);
				isSettingsMenu = false;
				GUISettingsButton.guiTexture.texture = (Texture)settingsButtonInactiveGUI;
				settingsMenuGUI.guiTexture.enabled = false;
				slowMoGUI.guiTexture.enabled = false;
				unlimitedAmmoGUI.guiTexture.enabled = false;
				thumbstickControlGUI.guiTexture.enabled = false;
				otherSideGUI.guiTexture.enabled = true;
				topMenuGUI.guiTexture.enabled = false;
            }
		}
		else
        {
            audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			isAccessoriesMenu = false;
			modelGUI.guiTexture.enabled = false;
            scopeAttachedGUI.guiTexture.enabled = false;
            holographicAttachedGUI.guiTexture.enabled = false;

			isSettingsMenu = true;
			GUISettingsButton.guiTexture.texture = (Texture)settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled = true;
			accessoriesMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;
			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;
			if(isTutorialOn == true)
				ToggleTutorialObjects();
		}
        // isBusy is released on the next frame.
        yield return null;
        isBusy = false;
    }
	/// <summary>
	/// Closes on the close control, or on any tap outside the settings panel while settings is
	/// open, except a tap on the gun-selection control, which CheckBackToGunSelection handles.
	/// </summary>
	public virtual void CheckCloseSettings()
    {
        if(( !settingsMenuGUI.guiTexture.HitTest(fingerPos)  && isSettingsMenu == true && (!GUIControlSelectGun.guiTexture.HitTest(fingerPos))) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
        {
            StartCoroutine(ToggleSettings());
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
	/// <summary>
	/// Swaps the settings toggles for the accessory toggles. The sight toggles appear only when the
	/// top rail is attached, and ToggleUpperRail changes sights only in that case.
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
        if(topRailAttached)
        {
            scopeAttachedGUI.guiTexture.enabled = true;
            holographicAttachedGUI.guiTexture.enabled = true;
        }
        modelGUI.guiTexture.enabled = true;
    }
	/// <summary>
	/// Turns navigation off for a tap on either sight toggle, even when no rail is attached and
	/// nothing changes.
	/// </summary>
	public virtual void CheckUpperRail()
    {
        if((scopeAttachedGUI.guiTexture.HitTest(fingerPos)) || 
           (holographicAttachedGUI.guiTexture.HitTest(fingerPos)))
        {
            if(topRailAttached)
            {
                ToggleUpperRail();
            }
            cameraControlScript.SetNavigate(false);
        }
    }
	/// <summary>
	/// Cycles the sight from red dot to ACOG to none and back to red dot. It updates both GUI icons
	/// but only the renderers of the side now shown; ToggleOtherSide brings the other side into
	/// line when the view flips.
	/// </summary>
	public virtual void ToggleUpperRail()
    {
        if(redDotSightsAttached)
        {
            //This toggle goes to ACOG from Red Dots
            audio.PlayOneShot(menuSound2);
            scopeAttachedGUI.guiTexture.texture = (Texture)scopeAttachedTexture;
            holographicAttachedGUI.guiTexture.texture = (Texture)holographicDetachedTexture;
            ACOGSightsAttached = true;
            redDotSightsAttached = false;
            if(viewNormal)
            {
                redDotSights.renderer.enabled = false;
                ACOGSights.renderer.enabled = true;
            }
            else
            {
                redDotSightsOtherSide.renderer.enabled = false;
                ACOGSightsOtherSide.renderer.enabled = true;
            }
        }
        else if(ACOGSightsAttached)
        {
            //This toggle goes from ACOG to nothing
            audio.PlayOneShot(menuSound1);
            scopeAttachedGUI.guiTexture.texture = (Texture)scopeDetachedTexture;
            holographicAttachedGUI.guiTexture.texture = (Texture)holographicDetachedTexture;
            ACOGSightsAttached = false;
            redDotSightsAttached = false;
            if(viewNormal)
            {
                redDotSights.renderer.enabled = false;
                ACOGSights.renderer.enabled = false;
            }
            else
            {
                redDotSightsOtherSide.renderer.enabled = false;
                ACOGSightsOtherSide.renderer.enabled = false;
            }
        }
        else
        {
            //This toggle goes from nothing to Red Dots
            audio.PlayOneShot(menuSound2);
            scopeAttachedGUI.guiTexture.texture = (Texture)scopeDetachedTexture;
            holographicAttachedGUI.guiTexture.texture = (Texture)holographicAttachedTexture;
            ACOGSightsAttached = false;
            redDotSightsAttached = true;
            if(viewNormal)
            {
                redDotSights.renderer.enabled = true;
                ACOGSights.renderer.enabled = false;
            }
            else
            {
                redDotSightsOtherSide.renderer.enabled = true;
                ACOGSightsOtherSide.renderer.enabled = false;
            }
        }
    }

	public virtual void CheckModel()
    {
        if(modelGUI.guiTexture.HitTest(fingerPos))
        {
            ToggleModel();
            cameraControlScript.SetNavigate(false);
        }
    }
	/// <summary>
	/// Switches between the tactical build (top rail and pistol-grip pump shown, slide and iron
	/// sights hidden) and the standard build. Removing the rail also drops any sight and hides the
	/// sight toggles.
	/// </summary>
	public virtual void ToggleModel()
    {
        if(topRailAttached)
        {
            audio.PlayOneShot(menuSound1);
            topRailAttached = false;
            modelGUI.guiTexture.texture = (Texture)standardTexture;
            if(viewNormal)
            {
                topRail.renderer.enabled = false;
                pistolGripPump.renderer.enabled = false;
                redDotSights.renderer.enabled = false;
                ACOGSights.renderer.enabled = false;
                slide.renderer.enabled = true;
                ironSights.renderer.enabled = true;
            }
            else
            {
                topRailOtherSide.renderer.enabled = false;
                pistolGripPumpOtherSide.renderer.enabled = false;
                redDotSightsOtherSide.renderer.enabled = false;
                ACOGSightsOtherSide.renderer.enabled = false;
                slideOtherSide.renderer.enabled = true;
                ironSightsOtherSide.renderer.enabled = true;
            }
            redDotSightsAttached = false;
            ACOGSightsAttached = false;
            holographicAttachedGUI.guiTexture.texture = (Texture)holographicDetachedTexture;
            scopeAttachedGUI.guiTexture.texture = (Texture)scopeDetachedTexture;
            scopeAttachedGUI.guiTexture.enabled = false;
            holographicAttachedGUI.guiTexture.enabled = false;

        }
        else
        {
            audio.PlayOneShot(menuSound2);
            topRailAttached = true;
            modelGUI.guiTexture.texture = (Texture)tacticalTexture;
            if(viewNormal)
            {
                topRail.renderer.enabled = true;
                pistolGripPump.renderer.enabled = true;
                ironSights.renderer.enabled = false;
                slide.renderer.enabled = false;

            }
            else
            {
                topRailOtherSide.renderer.enabled = true;
                pistolGripPumpOtherSide.renderer.enabled = true;
                ironSightsOtherSide.renderer.enabled = false;
                slideOtherSide.renderer.enabled = false;
            }
            scopeAttachedGUI.guiTexture.enabled = true;
            holographicAttachedGUI.guiTexture.enabled = true;
        }
    }
	public virtual void CheckOtherSide()
    {
        if ((otherSideGUI.guiTexture.HitTest(fingerPos)) && movingToOtherSide == false)
        {
            StartCoroutine(ToggleOtherSide());
        }
    }
	/// <summary>
	/// Flips the view in two stages. First it moves the camera toward a midpoint offset and pauses.
	/// Then it swaps every paired renderer to the new side, mirrors the clip indicator, turns the
	/// camera 180 degrees and sets the final offset. movingToOtherSide blocks a second flip until
	/// 0.2 s after the swap.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide()
    {
		movingToOtherSide = true;
		if(viewNormal == true)
		{
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			// The scaled wait is multiplied by slowMoFactor, so the midpoint pause lasts 0.25 real
			// seconds at either speed while Update eases the camera toward the midpoint offsets.
			yield return new WaitForSeconds(0.25f*slowMoFactor);
            gunBody.renderer.enabled = false;
            chamber.renderer.enabled = false;
            shellHolder.renderer.enabled = true;

            // Only shells still stored in their slots are drawn on the side-saddle.
            if ((int)blueShellStatusArray[0] == 1)
                blueShellStored1.renderer.enabled = true;
            if ((int)blueShellStatusArray[1] == 1)
                blueShellStored2.renderer.enabled = true;
            if ((int)blueShellStatusArray[2] == 1)
                blueShellStored3.renderer.enabled = true;
            if ((int)blueShellStatusArray[3] == 1)
                blueShellStored4.renderer.enabled = true;
            gunBack.renderer.enabled = true;
            pumpConnection.renderer.enabled = false;
            pumpConnectionOtherSide.renderer.enabled = true;
            barrel.renderer.enabled = false;
            barrelOtherSide.renderer.enabled = true;
            shellGuard.renderer.enabled = false;
            shellGuardOtherSide.renderer.enabled = true;
            innerChamber.renderer.enabled = false;
            if(redDotSightsAttached)
            {
                redDotSights.renderer.enabled = false;
                redDotSightsOtherSide.renderer.enabled = true;       
            }
            if(ACOGSightsAttached)
            {
                ACOGSights.renderer.enabled = false;
                ACOGSightsOtherSide.renderer.enabled = true;
            }
            if(topRailAttached)
            {
                topRail.renderer.enabled = false;
                topRailOtherSide.renderer.enabled = true;
                pistolGripPump.renderer.enabled = false;
                pistolGripPumpOtherSide.renderer.enabled = true;
            }
            else
            {
                ironSights.renderer.enabled = false;
                ironSightsOtherSide.renderer.enabled = true;
                slideOtherSide.renderer.enabled = true;
                slide.renderer.enabled = false;
            }

			// A negative x scale mirrors the clip indicator for the reversed view.
			Vector3 clipScale = clipIndicator.transform.localScale;
			clipScale.x = -0.41875f;
			clipIndicator.transform.localScale = clipScale;
			// Re-runs the current step so the tutorial markers move to their positions for this
			// side.
			if(isTutorialOn == true)
				TutorialStep(tutorialStep);

			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 180;
			mainCamera.transform.localEulerAngles = cameraAngles;
			// Final offsets for the reversed view; Update eases the camera there over the next
			// frames.
			viewDifferentOffset = 3.50f;
			viewHeightJumpOffset = 0;



			// Not multiplied by slowMoFactor, so in slow motion this lock lasts 0.8 real seconds.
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
            chamber.renderer.enabled = true;
            slideOtherSide.renderer.enabled = false;
            // Shows the slide only for the standard build; the branch below sets the same renderer
            // again from topRailAttached.
            slide.renderer.enabled = !topRailAttached;
            shellHolder.renderer.enabled = false;
            blueShellStored1.renderer.enabled = false;
            blueShellStored2.renderer.enabled = false;
            blueShellStored3.renderer.enabled = false;
            blueShellStored4.renderer.enabled = false;
            gunBack.renderer.enabled = false;
            pumpConnection.renderer.enabled = true;
            pumpConnectionOtherSide.renderer.enabled = false;
            barrel.renderer.enabled = true;
            barrelOtherSide.renderer.enabled = false;
            shellGuard.renderer.enabled = true;
            shellGuardOtherSide.renderer.enabled = false;
            innerChamber.renderer.enabled = true;
            if(redDotSightsAttached)
            {
                redDotSights.renderer.enabled = true;
                redDotSightsOtherSide.renderer.enabled = false;       
            }
            if(ACOGSightsAttached)
            {
                ACOGSights.renderer.enabled = true;
                ACOGSightsOtherSide.renderer.enabled = false;
            }
            if(topRailAttached)
            {
                topRail.renderer.enabled = true;
                topRailOtherSide.renderer.enabled = false;
                pistolGripPump.renderer.enabled = true;
                pistolGripPumpOtherSide.renderer.enabled = false;
            }
            else
            {
                ironSights.renderer.enabled = true;
                ironSightsOtherSide.renderer.enabled = false;
                slideOtherSide.renderer.enabled = false;
                slide.renderer.enabled = true;
            }

			Vector3 clipScale = clipIndicator.transform.localScale;
			clipScale.x = 0.41875f;
			clipIndicator.transform.localScale = clipScale;
			if(isTutorialOn == true)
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





	public virtual void CheckTutorial()
    {
        if (GUITutorialButton.guiTexture.HitTest(fingerPos))
        {
            ToggleTutorialObjects();
        }
    }
	/// <summary>
	/// Turning the tutorial on first leaves slow motion and zoom, so the hints run at normal speed
	/// and field of view. Turning it off hides the text and arrow at once but fades out the trigger
	/// marker.
	/// </summary>
	public virtual void ToggleTutorialObjects()
	{
		if(isTutorialOn == false)
		{
		    // Slow motion is switched off through SlowMo so every dependent setting returns to
		    // normal speed together.
		    if(isSlowMo)
            {
                SlowMo();
            }
			isTutorialOn = true;
			tutorialText.guiTexture.enabled = true;
			// Zoom toggles on zoomedIn, so calling it here zooms out.
			if(zoomedIn == true)
				StartCoroutine(Zoom());
			GUITutorialButton.guiTexture.texture = (Texture)tutorialButtonActiveGUI;
			TutorialStep(tutorialStep);
		}
		else if(isTutorialOn == true)
		{			
			isTutorialOn = false;
			tutorialText.guiTexture.enabled = false;
			TutorialArrow.guiTexture.enabled = false;
			GUITutorialButton.guiTexture.texture = (Texture)tutorialButtonInactiveGUI;
			// Fades only when the marker is visible, since FadeOut always starts from 0.5 alpha.
			if(TutorialTrigger.guiTexture.enabled == true)
				StartCoroutine(FadeOut(TutorialTrigger));
		}
	}
	/// <summary>
	/// Eases the arrow's x toward arrowDestination every 0.016 s, for as long as the step it
	/// started in is current and the tutorial is on. Each tick covers deltaTime × 4 / slowMoFactor
	/// of the remaining gap, about 6.7% at 60 frames per second.
	/// </summary>
	public virtual IEnumerator AnimateArrow()
    {
        TutorialArrow.guiTexture.enabled = true;
        Transform arrowTransform = null;
        arrowTransform = TutorialArrow.transform;
		if(tutorialStep == 1)
		{
			arrowAnimating = true;
			while(tutorialStep == 1 && isTutorialOn == true)
			{
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime*4/slowMoFactor);
				arrowTransform.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
			}
			arrowAnimating = false;
		}
		else if(tutorialStep == 2)
		{
			arrow2Animating = true;
			while(tutorialStep == 2 && isTutorialOn == true)
			{
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime*4/slowMoFactor);
				arrowTransform.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
			}
			arrow2Animating = false;
		}
	}
	/// <summary>
	/// The button shows its pressed texture on any tap, even when firing is blocked; release
	/// restores the normal texture.
	/// </summary>
	public virtual void CheckFireButton()
    {
        if (GUIFireButton.guiTexture.HitTest(fingerPos))
        {
            if (isBusy != true && isFiring != true)
			{
				FireFromButton();         
                cameraControlScript.SetNavigate(false);
			}
            GUIFireButton.guiTexture.texture = (Texture)fireButtonActiveGUI;
        }
    }
	/// <summary>
	/// Fires only when a round is chambered and the pump is at rest in cockPosition2, and otherwise
	/// plays the empty click. triggerHold then keeps isFiring set for 0.2 s, which blocks another
	/// shot from the button and from the trigger collider.
	/// </summary>
	public virtual void FireFromButton()
	{
		if(isBusy != true)
		{		
			if(chambered == true && cockPosition2 == true)
			{
				FireGun();
				
				if (ammo == 0)
				{
					chambered = false;
				}
				
				if (unlimitedAmmo == true && needsBump == true)
				{
					chambered = false;
				}
				
				StartCoroutine( triggerHold() );
			}
			else
				audio.PlayOneShot(emptyClick);
		}		
	}
	/// <summary>
	/// When needsBump is set, the reload control clears it and refills through Bump instead of
	/// loading one shell.
	/// </summary>
	public virtual void CheckReloadButton()
    {
        if (GUIControlReload.guiTexture.HitTest(fingerPos))
        {
            if (needsBump == false)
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
	/// Hides the loading-port guard on both sides after timeToWait, then shows it again after
	/// endLoadingWait, only on the side being viewed at that moment.
	/// </summary>
	public virtual IEnumerator OpenShellGuard(float timeToWait)
	{
		yield return new WaitForSeconds(timeToWait);
		shellGuard.renderer.enabled = false;
		shellGuardOtherSide.renderer.enabled = false;	
		yield return new WaitForSeconds(endLoadingWait);
		if(viewNormal)
			shellGuard.renderer.enabled = true;
		else
			shellGuardOtherSide.renderer.enabled = true;
	}
	/// <summary>
	/// Loads one shell per call. With room in the tube, ammo is counted at once and the clip
	/// display changes about 1.35 s later, after the load animation and sound. With a full tube and
	/// side shells owed, the shell goes into the first empty side slot instead. Each branch picks
	/// the next shellLoad object through reloadReference.
	/// </summary>
	public virtual IEnumerator Reload()
	{
		if(ammo < 7)
		{
			// Only one load may start in each 0.3 s window; calls made inside the window are
			// dropped, not queued.
			if(!loadingDelay)
			{
				// Counted before the animation plays, so a pump stroke made during the load can
				// already chamber the new round.
				ammo++;
				StartCoroutine(OpenShellGuard(regularReloadWait));
				switch(reloadReference)
				{
					case 1:
						// Advances the cycle: 5 % 5 gives 0, and adding 1 gives 1, so the values
						// run 1 to 5 and then repeat.
						reloadReference = reloadReference % 5;
						reloadReference += 1;
                        shellLoad1.active = true;
						isBusy = true;
						loadingDelay = true;
						shellLoad1.animation.Play("Load");
						yield return new WaitForSeconds(0.3f);
						loadingDelay = false;
						yield return new WaitForSeconds(0.95f);
						audio.PlayOneShot(loadSound);
						yield return new WaitForSeconds(0.1f);
						UpdateClip();
						shellLoad1.active = false;
						isBusy = false;
						break;
					case 2:
						reloadReference = reloadReference % 5;
						reloadReference += 1;
                        shellLoad2.active = true;
						isBusy = true;
						loadingDelay = true;
						shellLoad2.animation.Play("Load");
						yield return new WaitForSeconds(0.3f);
						loadingDelay = false;
						yield return new WaitForSeconds(0.95f);
						audio.PlayOneShot(loadSound);
						yield return new WaitForSeconds(0.1f);
						UpdateClip();
						shellLoad2.active = false;
						isBusy = false;
						break;
					case 3:
						reloadReference = reloadReference % 5;
						reloadReference += 1;
                        shellLoad3.active = true;
						isBusy = true;
						loadingDelay = true;
						shellLoad3.animation.Play("Load");
						yield return new WaitForSeconds(0.3f);
						loadingDelay = false;
						yield return new WaitForSeconds(0.95f);
						audio.PlayOneShot(loadSound);
						yield return new WaitForSeconds(0.1f);
						UpdateClip();
						shellLoad3.active = false;
						isBusy = false;
						break;
					case 4:
						reloadReference = reloadReference % 5;
						reloadReference += 1;
						shellLoad4.active = true;
						isBusy = true;
						loadingDelay = true;
						shellLoad4.animation.Play("Load");
						yield return new WaitForSeconds(0.3f);
						loadingDelay = false;
						yield return new WaitForSeconds(0.95f);
						audio.PlayOneShot(loadSound);
						yield return new WaitForSeconds(0.1f);
						UpdateClip();
						shellLoad4.active = false;
						isBusy = false;
						break;
					case 5:
						reloadReference = reloadReference % 5;
						reloadReference += 1;
                        shellLoad5.active = true;
						isBusy = true;
						loadingDelay = true;
						shellLoad5.animation.Play("Load");
						yield return new WaitForSeconds(0.3f);
						loadingDelay = false;
						yield return new WaitForSeconds(0.95f);
						audio.PlayOneShot(loadSound);
						yield return new WaitForSeconds(0.1f);
						UpdateClip();
						shellLoad5.active = false;
						isBusy = false;
						break;
				}
			}
		}
		else if(blueShellsToLoad > 0)
		{
			blueShellsToLoad--;
			switch(reloadReference)
			{
					case 1:
						reloadReference = reloadReference % 5;
						reloadReference += 1;
                        shellLoad1.active = true;
						isBusy = true;
						loadingDelay = true;
						shellLoad1.animation.Play("LoadBlueGeneral");
						yield return new WaitForSeconds(0.3f);
						loadingDelay = false;
						yield return new WaitForSeconds(0.40f);
						// Refills the empty slot with the lowest index and plays the matching
						// animation. The stored mesh is shown only in the other-side view, where
						// the side-saddle is visible.
						if((int)blueShellStatusArray[0] == 0)
						{
							blueShellStatusArray[0] = 1;
							shellLoad1.animation.Play("Blue1");
							yield return new WaitForSeconds(0.335f);
							isBusy = false;
							if(viewNormal == false)
                            {
                                blueShellStored1.renderer.enabled = true;
                            }
							shellLoad1.active = false;
						}
						else if((int)blueShellStatusArray[1] == 0)
						{
							blueShellStatusArray[1] = 1;
							shellLoad1.animation.Play("Blue2");
							yield return new WaitForSeconds(0.335f);
							isBusy = false;
							if(viewNormal == false)
							    blueShellStored2.renderer.enabled = true;
							shellLoad1.active = false;
						}
						else if((int)blueShellStatusArray[2] == 0)
						{
							blueShellStatusArray[2] = 1;
							shellLoad1.animation.Play("Blue3");
							yield return new WaitForSeconds(0.335f);
							isBusy = false;
							if(viewNormal == false)
							    blueShellStored3.renderer.enabled = true;
							shellLoad1.active = false;
						}
						else if((int)blueShellStatusArray[3] == 0)
						{
							blueShellStatusArray[3] = 1;
							shellLoad1.animation.Play("Blue4");
							yield return new WaitForSeconds(0.335f);
							isBusy = false;
							if(viewNormal == false)
							    blueShellStored4.renderer.enabled = true;
							shellLoad1.active = false;
						}
						// The side-load sound plays even when every slot was already full and no
						// branch above ran.
						audio.PlayOneShot(sideLoadSound);				
						break;
					case 2:
						reloadReference = reloadReference % 5;
						reloadReference += 1;
                        shellLoad2.active = true;
						isBusy = true;
						loadingDelay = true;
						shellLoad2.animation.Play("LoadBlueGeneral");
						yield return new WaitForSeconds(0.3f);
						loadingDelay = false;
						yield return new WaitForSeconds(0.40f);
						if((int)blueShellStatusArray[0] == 0)
						{
							blueShellStatusArray[0] = 1;
							shellLoad2.animation.Play("Blue1");
							yield return new WaitForSeconds(0.335f);
							isBusy = false;
							if(viewNormal == false)
							    blueShellStored1.renderer.enabled = true;
							shellLoad2.active = false;
						}
						else if((int)blueShellStatusArray[1] == 0)
						{
							blueShellStatusArray[1] = 1;
							shellLoad2.animation.Play("Blue2");
							yield return new WaitForSeconds(0.335f);
							isBusy = false;
							if(viewNormal == false)
							    blueShellStored2.renderer.enabled = true;
							shellLoad2.active = false;
						}
						else if((int)blueShellStatusArray[2] == 0)
						{
							blueShellStatusArray[2] = 1;
							shellLoad2.animation.Play("Blue3");
							yield return new WaitForSeconds(0.335f);
							isBusy = false;
							if(viewNormal == false)
							    blueShellStored3.renderer.enabled = true;
							shellLoad2.active = false;
						}
						else if((int)blueShellStatusArray[3] == 0)
						{
							blueShellStatusArray[3] = 1;
							shellLoad2.animation.Play("Blue4");
							yield return new WaitForSeconds(0.335f);
							isBusy = false;
							if(viewNormal == false)
							    blueShellStored4.renderer.enabled = true;
							shellLoad2.active = false;
						}
						audio.PlayOneShot(sideLoadSound);			
						break;
					case 3:
						reloadReference = reloadReference % 5;
						reloadReference += 1;
                        shellLoad3.active = true;
						isBusy = true;
						loadingDelay = true;
						shellLoad3.animation.Play("LoadBlueGeneral");
						yield return new WaitForSeconds(0.3f);
						loadingDelay = false;
						yield return new WaitForSeconds(0.40f);
						if((int)blueShellStatusArray[0] == 0)
						{
							blueShellStatusArray[0] = 1;
							shellLoad3.animation.Play("Blue1");
							yield return new WaitForSeconds(0.335f);
							isBusy = false;
							if(viewNormal == false)
							    blueShellStored1.renderer.enabled = true;
							shellLoad3.active = false;
						}
						else if((int)blueShellStatusArray[1] == 0)
						{
							blueShellStatusArray[1] = 1;
							shellLoad3.animation.Play("Blue2");
							yield return new WaitForSeconds(0.335f);
							isBusy = false;
							if(viewNormal == false)
							    blueShellStored2.renderer.enabled = true;
							shellLoad3.active = false;
						}
						else if((int)blueShellStatusArray[2] == 0)
						{
							blueShellStatusArray[2] = 1;
							shellLoad3.animation.Play("Blue3");
							yield return new WaitForSeconds(0.335f);
							isBusy = false;
							if(viewNormal == false)
							    blueShellStored3.renderer.enabled = true;
							shellLoad3.active = false;
						}
						else if((int)blueShellStatusArray[3] == 0)
						{
							blueShellStatusArray[3] = 1;
							shellLoad3.animation.Play("Blue4");
							yield return new WaitForSeconds(0.335f);
							isBusy = false;
							if(viewNormal == false)
							    blueShellStored4.renderer.enabled = true;
							shellLoad3.active = false;
						}
						audio.PlayOneShot(sideLoadSound);						
						break;
					case 4:
						reloadReference = reloadReference % 5;
						reloadReference += 1;
                        shellLoad4.active = true;
						isBusy = true;
						loadingDelay = true;
						shellLoad4.animation.Play("LoadBlueGeneral");
						yield return new WaitForSeconds(0.3f);
						loadingDelay = false;
						yield return new WaitForSeconds(0.40f);
						if((int)blueShellStatusArray[0] == 0)
						{
							blueShellStatusArray[0] = 1;
							shellLoad4.animation.Play("Blue1");
							yield return new WaitForSeconds(0.335f);
							isBusy = false;
							if(viewNormal == false)
							    blueShellStored1.renderer.enabled = true;
							shellLoad4.active = false;
						}
						else if((int)blueShellStatusArray[1] == 0)
						{
							blueShellStatusArray[1] = 1;
							shellLoad4.animation.Play("Blue2");
							yield return new WaitForSeconds(0.335f);
							isBusy = false;
							if(viewNormal == false)
							    blueShellStored2.renderer.enabled = true;
							shellLoad4.active = false;
						}
						else if((int)blueShellStatusArray[2] == 0)
						{
							blueShellStatusArray[2] = 1;
							shellLoad4.animation.Play("Blue3");
							yield return new WaitForSeconds(0.335f);
							isBusy = false;
							if(viewNormal == false)
							    blueShellStored3.renderer.enabled = true;
							shellLoad4.active = false;
						}
						else if((int)blueShellStatusArray[3] == 0)
						{
							blueShellStatusArray[3] = 1;
							shellLoad4.animation.Play("Blue4");
							yield return new WaitForSeconds(0.335f);
							isBusy = false;
							if(viewNormal == false)
							    blueShellStored4.renderer.enabled = true;
							shellLoad4.active = false;
						}
						audio.PlayOneShot(sideLoadSound);		
						break;
					case 5:
						reloadReference = reloadReference % 5;
						reloadReference += 1;
                        shellLoad5.active = true;
						isBusy = true;
						loadingDelay = true;
						shellLoad5.animation.Play("LoadBlueGeneral");
						yield return new WaitForSeconds(0.3f);
						loadingDelay = false;
						yield return new WaitForSeconds(0.40f);
						if((int)blueShellStatusArray[0] == 0)
						{
							blueShellStatusArray[0] = 1;
							shellLoad5.animation.Play("Blue1");
							yield return new WaitForSeconds(0.335f);
							isBusy = false;
							if(viewNormal == false)
							    blueShellStored1.renderer.enabled = true;
							shellLoad5.active = false;
						}
						else if((int)blueShellStatusArray[1] == 0)
						{
							blueShellStatusArray[1] = 1;
							shellLoad5.animation.Play("Blue2");
							yield return new WaitForSeconds(0.335f);
							isBusy = false;
							if(viewNormal == false)
							    blueShellStored2.renderer.enabled = true;
							shellLoad5.active = false;
						}
						else if((int)blueShellStatusArray[2] == 0)
						{
							blueShellStatusArray[2] = 1;
							shellLoad5.animation.Play("Blue3");
							yield return new WaitForSeconds(0.335f);
							isBusy = false;
							if(viewNormal == false)
							    blueShellStored3.renderer.enabled = true;
							shellLoad5.active = false;
						}
						else if((int)blueShellStatusArray[3] == 0)
						{
							blueShellStatusArray[3] = 1;
							shellLoad5.animation.Play("Blue4");
							yield return new WaitForSeconds(0.335f);
							isBusy = false;
							if(viewNormal == false)
							    blueShellStored4.renderer.enabled = true;
							shellLoad5.active = false;
						}
						audio.PlayOneShot(sideLoadSound);						
						break;
			}
		}
		// Runs after the whole load sequence and sets the tutorial to the pump step the gun is in:
		// step 2 when pulled back, step 1 at rest. The else pairs with the inner if.
		if(ammo < 7)
			if(cockPosition1)
				TutorialStep(2);
			else
				TutorialStep(1);
	}
	/// <summary>
	/// Puts a dragged side shell into the tube. It opens the guard, records the shell in
	/// blueShellsToLoad so Reload can later refill its slot, and adds the round 0.5 s later.
	/// </summary>
	public virtual IEnumerator LoadBlueShell()
	{
		StartCoroutine(OpenShellGuard(blueShellReloadWait));
		// blueShellLoading stops Update from starting a second side load until this one has added
		// its round.
		blueShellLoading = true;
		blueShellsToLoad++;
		yield return new WaitForSeconds(0.4f);
		audio.PlayOneShot(loadSound);
		yield return new WaitForSeconds(0.1f);
		ammo++;
		UpdateClip();
		blueShellLoading = false;
		if(ammo < 7)
			if(cockPosition1)
				TutorialStep(2);
			else
				TutorialStep(1);
	}
	/// <summary>
	/// Casts a ray up to 5 units from the touch and toggles the light when the collider named
	/// LightControl is hit.
	/// </summary>
	public virtual void CheckLightSwitch()
    {
        Ray ray = (Camera.main as Camera).ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(ray, out hit, 5))
        {
            Transform hitTransform = hit.transform as Transform;
            if (hit.collider.name == "LightControl")
			{
				ToggleLight();
			}
        }
	}
	/// <summary>
	/// The light state is shown by moving the gun body and chamber materials to another region of
	/// their textures.
	/// </summary>
	public virtual void ToggleLight()
	{
		if(lightsOn == true)
        {
            lightsOn = false;
            gunBody.renderer.material.SetTextureOffset("_MainTex", new Vector2(0,0));
            chamber.renderer.material.SetTextureOffset("_MainTex", new Vector2(0,0));
            audio.PlayOneShot(switchSound);
        }
        else
        {
            lightsOn = true;
			gunBody.renderer.material.SetTextureOffset("_MainTex", new Vector2(0,-0.25f));
            chamber.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f,0));
            audio.PlayOneShot(switchSound);
        }
	}









	/// <summary>
	/// Refills straight to 7 and sets the full clip texture directly, using the top-lock version of
	/// the animation when topLock is set.
	/// </summary>
	public virtual void Bump()
    {
        ammo = 7;
        audio.PlayOneShot(reload3);
        clipIndicator.guiTexture.texture = ammo7;
        if(!topLock)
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
 	/// <summary>
 	/// A tap on the collider named TriggerControl fires under the same rules as FireFromButton.
 	/// Navigation is turned off for any trigger tap, even one that only clicks.
 	/// </summary>
 	public virtual void CheckColliders()
    {
        if (isFiring != true)
        {
            Ray ray = (Camera.main as Camera).ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(ray, out hit, 5))
            {
                Transform hitTransform = hit.transform as Transform;
                if (hit.collider.name == "TriggerControl")
                {
					cameraControlScript.SetNavigate(false);
                    if (isBusy != true)
                    {
                        if (chambered == true && cockPosition2 == true)
                        {
                            FireGun();

                            if (ammo == 0)
                            {
                                chambered = false;
                            }

                            if ((unlimitedAmmo == true) && (needsBump == true))
                            {
                                chambered = false;
                            }

                            StartCoroutine(triggerHold());
                        }
                        else
                            audio.PlayOneShot(emptyClick);
                    }
                }
            }
        }		
    }
	/// <summary>
	/// Plays the shot and moves the tutorial on: to step 4 when the tube is empty, otherwise to the
	/// pump step. It leaves chambered false and spentRound true, so the next CockPart1 throws out a
	/// casing.
	/// </summary>
	public virtual void FireGun()
    {
		if(isTutorialOn == true && firstBulletFired == false)
        {
            firstBulletFired = false;
            StartCoroutine(FadeOut(TutorialTrigger));
        }
        if(ammo == 0)
            TutorialStep(4);
        else if(cockPosition2)
            TutorialStep(1);
        else
            TutorialStep(2);
        gunBody.animation.Rewind("Fire");
        gunBody.animation.Play("Fire");
        Flash();
        StartCoroutine(MuzzleSmoke());         
        chambered = false;
        spentRound = true;
        statusGUI.guiTexture.texture = (Texture)statusEmptyTexture;
    }
	/// <summary>
	/// Pushes the existing smoke sideways for 0.05 s, then emits new smoke for 1.5 s.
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
	/// Maps ammo to the clip texture; a value outside 0 to 7 leaves the previous texture in place.
	/// </summary>
	public virtual void UpdateClip()
	{
		switch(ammo)
		{
			case 0:
				clipIndicator.guiTexture.texture = ammo0;
				break;
			case 1:
				clipIndicator.guiTexture.texture = ammo1;
				// In unlimited mode the count never falls below 1: reaching 1 resets it to 8, so
				// the next CockPart2 chambers a round and leaves 7, shown as a full clip.
				if(unlimitedAmmo)
					ammo = 8;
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
			case 7:
				clipIndicator.guiTexture.texture = ammo7;
				break;
		}
	}
	/// <summary>
	/// Shows the muzzle flash, restarts its animation at frame 0 and plays the shot sound.
	/// </summary>
	public virtual void Flash()
    {
        newMuzzleFlash.active = true;
        newMuzzleAnimationScript.animationIndex = 0;
		audio.PlayOneShot(gunShot);
	}
	/// <summary>
	/// Throws out the next casing mesh in the 1-to-4 cycle and starts its spin, then plays the
	/// shell sound after waitTime.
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
        float waitTime = 0.25f + ammoReference/10;
		// 4 % 4 gives 0, and adding 1 gives 1, so the cycle runs 1 to 4; EjectBullet advances the
		// same counter.
		ammoReference %= 4;
        ammoReference++;
        yield return new WaitForSeconds(waitTime);
        audio.PlayOneShot(shellFull);
    }
	/// <summary>
	/// About two ejections in three spin: Random.Range(0,3) returns 0, 1 or 2, and 2 skips the
	/// spin. The spin steps across 15 columns of a 16-column sprite sheet, switching between two
	/// rows each frame, for 30 frames of animationFrameTime each.
	/// </summary>
	public virtual IEnumerator SpentSpin1()
    {
        int randomSpin = Random.Range(0,3);
        if(randomSpin != 2)
        {
			yield return new WaitForSeconds(0.02f);
            for (float i = 1; i < 16; i += 1)
            {
				spent1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, 0));
				yield return new WaitForSeconds(animationFrameTime);
				spent1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
            }    
        }
    }
	/// <summary>
	/// Same spin as SpentSpin1, applied to the second casing.
	/// </summary>
	public virtual IEnumerator SpentSpin2()
    {
        int randomSpin = Random.Range(0,3);
        if(randomSpin != 2)
        {
			yield return new WaitForSeconds(0.02f);
            for (float i = 1; i < 16; i += 1)
            {
				spent2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, 0));
				yield return new WaitForSeconds(animationFrameTime);
				spent2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
            }    
        }
    }
	/// <summary>
	/// Same spin as SpentSpin1, applied to the third casing.
	/// </summary>
	public virtual IEnumerator SpentSpin3()
    {
        int randomSpin = Random.Range(0,3);
        if(randomSpin != 2)
        {
			yield return new WaitForSeconds(0.02f);
            for (float i = 1; i < 16; i += 1)
            {
				spent3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, 0));
				yield return new WaitForSeconds(animationFrameTime);
				spent3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
            }    
        }
    }
	/// <summary>
	/// Same spin as SpentSpin1, applied to the fourth casing.
	/// </summary>
	public virtual IEnumerator SpentSpin4()
    {
        int randomSpin = Random.Range(0,3);
        if(randomSpin != 2)
        {
			yield return new WaitForSeconds(0.02f);
            for (float i = 1; i < 16; i += 1)
            {
				spent4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, 0));
				yield return new WaitForSeconds(animationFrameTime);
				spent4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
            }    
        }
    }
	/// <summary>
	/// Same as EjectSpent, but for a live shell thrown out of the chamber.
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
        float waitTime = 0.25f + ammoReference/10;
		ammoReference %= 4;
        ammoReference++;
        yield return new WaitForSeconds(waitTime);
        audio.PlayOneShot(shellFull);
        yield return new WaitForSeconds(0.8f);  
    }
	/// <summary>
	/// Same spin as SpentSpin1, on the live-shell rows 0.125 and 0.1875 down the sheet.
	/// </summary>
	public virtual IEnumerator EjectSpin1()
    {
        int randomSpin = Random.Range(0,3);
        if(randomSpin != 2)
        {
			yield return new WaitForSeconds(0.02f);
            for (float i = 1; i < 16; i += 1)
            {
                bullet1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
                bullet1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, -0.1875f));
                yield return new WaitForSeconds(animationFrameTime);
            }    
        }
    }
	public virtual IEnumerator EjectSpin2()
    {
        int randomSpin = Random.Range(0,3);
        if(randomSpin != 2)
        {
			yield return new WaitForSeconds(0.02f);
            for (float i = 1; i < 16; i += 1)
            {
                bullet2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
                bullet2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, -0.1875f));
                yield return new WaitForSeconds(animationFrameTime);
            }    
        }
    }
	public virtual IEnumerator EjectSpin3()
    {
        int randomSpin = Random.Range(0,3);
        if(randomSpin != 2)
        {
			yield return new WaitForSeconds(0.02f);
            for (float i = 1; i < 16; i += 1)
            {
                bullet3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
                bullet3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, -0.1875f));
                yield return new WaitForSeconds(animationFrameTime);
            }    
        }
    }
	public virtual IEnumerator EjectSpin4()
    {
        int randomSpin = Random.Range(0,3);
        if(randomSpin != 2)
        {
			yield return new WaitForSeconds(0.02f);
            for (float i = 1; i < 16; i += 1)
            {
                bullet4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
                bullet4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, -0.1875f));
                yield return new WaitForSeconds(animationFrameTime);
            }    
        }
    }
	/// <summary>
	/// Keeps isFiring set for 0.2 s after a shot, which blocks firing and the shake-to-fire path.
	/// </summary>
	public virtual IEnumerator triggerHold()
    {		
		isFiring = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
    }
	public virtual void CheckSlide()
    {}
	/// <summary>
	/// Pull-back stroke. It throws out a live round if one is chambered, and a casing plus smoke if
	/// a shot was fired, then after 0.1 s moves the pump to cockPosition1. busyCockingPart1, set by
	/// SlideTouch, is cleared here so the next stroke can start.
	/// </summary>
	public virtual IEnumerator CockPart1()
	{
		gunBody.animation.Play("cockPart1");
		audio.PlayOneShot(pullBack);
		// Both coroutines read ammoReference before their first yield, so a live round and a
		// casing thrown in the same stroke take different meshes.
		if(chambered)
			StartCoroutine(EjectBullet());
		if(spentRound)
		{
			StartCoroutine(EjectSpent());
			StartCoroutine(EmitChamberSmoke());
		}
		yield  return new WaitForSeconds(0.1f);
        // The status icon shows half while the pump is pulled back.
        statusGUI.guiTexture.texture = (Texture)statusHalfTexture;
		cockPosition2 = false;
		cockPosition1 = true;
		busyCockingPart1 = false;
        if(ammo > 0)
            TutorialStep(2);
        else
            TutorialStep(4);
	}
	/// <summary>
	/// Return stroke. After 0.1 s the pump is back at rest in cockPosition2, and a round is
	/// chambered from the tube if any remain; with an empty tube nothing is chambered and the next
	/// shot attempt only clicks.
	/// </summary>
	public virtual IEnumerator CockPart2()
	{
		gunBody.animation.Play("cockPart2");
		audio.PlayOneShot(letGo);
		yield  return new WaitForSeconds(0.1f);
        spentRound = false;
        cockPosition2 = true;
		cockPosition1 = false;
		busyCockingPart2 = false;
		// Stops the chamber smoke started by CockPart1 as soon as the pump closes.
		chamberSmoke.emit = false;
		if(ammo > 0)
		{
            statusGUI.guiTexture.texture = (Texture)statusFullTexture;
			chambered = true;
			// The chambered round comes out of the tube count.
			ammo--;
			UpdateClip();
            TutorialStep(3);
		}
		else
		{
			chambered = false;
			statusGUI.guiTexture.texture = (Texture)statusEmptyTexture;
            TutorialStep(4);
		}
	}
	public virtual IEnumerator EmitChamberSmoke()
	{
		chamberPuff.Emit(14);
		chamberSmoke.emit = true;
		yield return new WaitForSeconds(1);
		chamberSmoke.emit = false;
	}
	/// <summary>
	/// Bursts 5 particles, then emits continuously for 1.5 s.
	/// </summary>
	public virtual IEnumerator EmitMuzzleSmoke()
	{
		muzzleSmoke.Emit(5);
		muzzleSmoke.emit = true;
		yield return new WaitForSeconds(1.5f);
		muzzleSmoke.emit = false;
	}












	/// <summary>
	/// Called every held frame; it casts a ray up to 5 units from the touch. On SlideControl, the
	/// first hit of a drag anchors originalHitPoint; moving to lower x from rest starts the
	/// pull-back, and moving to higher x from cockPosition1 starts the return, so one drag can work
	/// the whole pump. On BlueShellLoadControl1 in the other-side view, it picks a stored shell by
	/// hit x and moves it with the drag.
	/// </summary>
	public virtual void SlideTouch()
    {
        Ray ray = (Camera.main as Camera).ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(ray, out hit, 5))
        {
            if (hit.collider.name == "SlideControl")
            {
                if (!slideOffsetCalc)
                {
                    slideOffsetCalc = true;
                    originalHitPoint = hit.point.x;
                }
                // busyCockingPart1 stops the stroke from restarting on the frames before CockPart1
                // finishes.
                if ((hit.point.x < originalHitPoint) && (cockPosition2 == true) && (busyCockingPart1 == false))
                {
                    busyCockingPart1 = true;
                    StartCoroutine(CockPart1());
                }
                if ((hit.point.x > originalHitPoint) && (cockPosition1 == true) && (busyCockingPart2 == false))
                {
                    busyCockingPart2 = true;
                    StartCoroutine(CockPart2());
                }
            }
			if(hit.collider.name == "BlueShellLoadControl1" && !viewNormal)
			{
				if(!blueShellCalculated)
				{
					float hitX = hit.point.x;
					// Bands by x: above -0.009 is slot 0, down to -0.027 is slot 1, down to -0.044
					// is slot 2, and below that is slot 3. An empty slot, or an x exactly on a
					// boundary, leaves currentBlueShell at its last value.
					if(hitX > -0.009f && (int)blueShellStatusArray[0] == 1)
						currentBlueShell = 0;
					if(hitX < -0.009f && hitX > -0.027f && (int)blueShellStatusArray[1] == 1)
						currentBlueShell = 1;
					if(hitX < -0.027f && hitX > -0.044f && (int)blueShellStatusArray[2] == 1)
						currentBlueShell = 2;
					if(hitX < -0.044f && (int)blueShellStatusArray[3] == 1)
						currentBlueShell = 3;
					blueShellOffset = hit.point.y;
					blueShellCalculated = true;
				}

				blueShellSliding = true;
				switch(currentBlueShell)
				{
					case 0:
						// The shell's height follows the drag distance from its rest y. It moves
						// only while the value stays strictly between 0.3 and the rest height, so
						// it cannot be pushed above its rest height or below 0.3.
						blueShellCalc = blueShellReturnPosition1 + (hit.point.y-blueShellOffset);
						if(blueShellCalc > 0.3f && blueShellCalc < blueShellReturnPosition1)
						{
							Vector3 shellPosition = blueShellStored1.transform.position;
							shellPosition.y = blueShellCalc;
							blueShellStored1.transform.position = shellPosition;
						}
						break;
					case 1:
						blueShellCalc = blueShellReturnPosition2 + (hit.point.y-blueShellOffset);
						if(blueShellCalc > 0.3f && blueShellCalc < blueShellReturnPosition2)
						{
							Vector3 shellPosition = blueShellStored2.transform.position;
							shellPosition.y = blueShellCalc;
							blueShellStored2.transform.position = shellPosition;
						}
						break;
					case 2:
						blueShellCalc = blueShellReturnPosition3 + (hit.point.y-blueShellOffset);
						if(blueShellCalc > 0.3f && blueShellCalc < blueShellReturnPosition3)
						{
							Vector3 shellPosition = blueShellStored3.transform.position;
							shellPosition.y = blueShellCalc;
							blueShellStored3.transform.position = shellPosition;
						}
						break;
					case 3:
						blueShellCalc = blueShellReturnPosition4 + (hit.point.y-blueShellOffset);
						if(blueShellCalc > 0.3f && blueShellCalc < blueShellReturnPosition4)
						{
							Vector3 shellPosition = blueShellStored4.transform.position;
							shellPosition.y = blueShellCalc;
							blueShellStored4.transform.position = shellPosition;
						}
						break;
				}				
			}
				
		}
    }


	/// <summary>
	/// Sets the tutorial text for the step and places its marker. Steps 1 and 2 move the arrow
	/// between the same two points in opposite directions, mirrored for the other-side view; step 3
	/// shows the trigger marker; step 4 fades out both markers. The text changes in every call, but
	/// the markers change only while the tutorial is on.
	/// </summary>
	public virtual void TutorialStep(int newStep)
    {
        tutorialStep = newStep;
        switch (tutorialStep)
        {
            case (1):
                //Cock the gun
                tutorialText.guiTexture.texture = tutorialStep1;
				if(viewNormal == true)
				{
					TutorialArrow.transform.position = new Vector3(0.7516264f,0.5451469f,0);
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = 0.05875f;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.5456784f;
				}
				else
				{
					TutorialArrow.transform.position = new Vector3(0.2702048f,0.5451469f,0);
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = -0.05875f;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.4507123f;
				}
                // Markers start only while the tutorial is on; otherwise only the text texture
                // changes and the arrow keeps the place set above.
                if (isTutorialOn == true)
                {
                    if (!TutorialArrow.guiTexture.enabled)
                        StartCoroutine(FadeIn(TutorialArrow));
                    if (!arrowAnimating)
                        StartCoroutine(AnimateArrow());
                }
                break;
			
            case (2):
                tutorialText.guiTexture.texture = tutorialStep2;
				if(viewNormal == true)
				{
					TutorialArrow.transform.position = new Vector3(0.5456784f,0.5451469f,0);
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = -0.05875f;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.7516264f;
				}
				else
				{
					TutorialArrow.transform.position = new Vector3(0.4507123f,0.5451469f,0); 
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = 0.05875f;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.2702048f;			
				}
                if (isTutorialOn == true)
                {                  
                    if (!TutorialArrow.guiTexture.enabled)
                        StartCoroutine(FadeIn(TutorialArrow));
                    if (!arrow2Animating)
                        StartCoroutine(AnimateArrow());
                }
                break;

            case (3):
                //Pull back on Trigger
                tutorialText.guiTexture.texture = tutorialStep3;
				if(viewNormal == true)
                	TutorialTrigger.transform.position = new Vector3(0.4029855f,0.4870657f,0);
				else
                	TutorialTrigger.transform.position = new Vector3(0.5914042f,0.4870657f,0);
                if (isTutorialOn == true)
                {
                    if (!TutorialTrigger.guiTexture.enabled)
                        StartCoroutine(FadeIn(TutorialTrigger));
                    if (TutorialArrow.guiTexture.enabled)
                        StartCoroutine(FadeOut(TutorialArrow));
                }
                break;

            case (4):
                tutorialText.guiTexture.texture = tutorialStep4;
                if (isTutorialOn == true)
                {
                    if (TutorialTrigger.guiTexture.enabled)
                        StartCoroutine(FadeOut(TutorialTrigger));
                    if (TutorialArrow.guiTexture.enabled)
                        StartCoroutine(FadeOut(TutorialArrow));
                }
                break;
        }
    }
	/// <summary>
	/// Raises alpha from 0 by 0.025 per frame, over 20 frames, and ends at exactly 0.5.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn)
    {
        Color temp = fadeIn.color;
        temp.a = 0;
        fadeIn.color = temp;
        fadeIn.guiTexture.enabled = true;
        for (float i = 0; i < 0.5f; i += 0.025f)
        {
            Color temp2 = fadeIn.color;
            temp2.a = i;
            fadeIn.color = temp2;
            yield return null;
        }
        Color temp3 = fadeIn.color;
        temp3.a = 0.5f;
        fadeIn.color = temp3;
    }
	/// <summary>
	/// Lowers alpha from 0.5 by 0.025 per frame, then disables the texture and sets alpha back to
	/// 0.5, so a later plain enable shows it at full tutorial opacity.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut)
    {
        for (float i = 0.5f; i > 0; i -= 0.025f)
        {
            Color temp = fadeOut.color;
            temp.a = i;
            fadeOut.color = temp;
            yield return null;
        }
        fadeOut.guiTexture.enabled = false;
        Color temp2 = fadeOut.color;
        temp2.a = 0.5f;
        fadeOut.color = temp2;
    }
	/// <summary>
	/// Looks up the camera-control and muzzle-animation components and hides the muzzle flash until
	/// Flash turns it on.
	/// </summary>
	public virtual void Main()
	{
		cameraControlScript = mainCamera.GetComponent(typeof(M870TacticalCameraControl)) as M870TacticalCameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
	
}
