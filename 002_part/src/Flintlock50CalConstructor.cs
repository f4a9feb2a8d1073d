/*
 * Runs an interactive flintlock pistol scene. Each frame it reads pointer input and sends taps to
 * GUI buttons or to colliders hit by a raycast. Cocking, firing, dry-firing and reloading run as
 * coroutines that play animations, particles and sounds. Shared flags decide which action may
 * start: isBusy, isFiring, isHammered, isFrizzened, isChambered, isReloading and isTilting. A
 * coroutine usually raises its flag first and clears it after its waits. Reloading goes tilt, then
 * drag the flask into a zone, then drag the rod into a zone, then de-tilt. Settings, zoom, side
 * switching and tutorial overlays share the same tap dispatch and change the camera field of view,
 * camera offsets, time scale and GUI textures.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Flintlock50CalConstructor : MonoBehaviour
{
    public bool recursive = false;
    /// <summary>
    /// Set in Start from two PlayerPrefs integers; true when either one equals 1.
    /// </summary>
    public bool hasBaseWeaponPack = false;
    public GameObject gunBody;
    public GameObject hammer;
    public GameObject frizzen;
    public GameObject trigger;
    public GameObject silencer;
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
    public ParticleEmitter barrelSmoke;
    public ParticleEmitter smallChamberSmoke;
    public ParticleEmitter smallChamberSmokeOS;
    public ParticleEmitter smallChamberSpark;
    public ParticleEmitter smallChamberSparkOS;
    public ParticleEmitter chamberSmoke;
    public ParticleEmitter chamberSmokeOS;
    public ParticleEmitter flaskPowder;
    /// <summary>
    /// True once the rod drag in SlideTouch completes. FireGun clears it, so each real shot needs a
    /// new reload unless unlimitedAmmo is on.
    /// </summary>
    public bool isChambered = true;
    /// <summary>
    /// True from StartReload until the rod drag completes or FinishReload runs. The flask and rod
    /// drag branches of SlideTouch only respond while it is set.
    /// </summary>
    public bool isReloading = false;
    public bool isReloadable = false;
    public bool isSlideable = false;
    /// <summary>
    /// isTilted means the gun is in the reload pose. isTilting is held during the tilt and de-tilt
    /// animations, so CheckReloadButton cannot start a second one mid-animation.
    /// </summary>
    public bool isTilted = false;
    public bool isTilting = false;

    public bool rodTouched = false;
    public float rodCalc = 0f;
    public float rodOffset = 0f;
    public float slideCalc = 0f;
    public float slideOffset = 0f;
    public bool slideTouched = false;
    public bool slideOnScreen = false;

    public BoxCollider slideControl;
    public Transform slideTransform;
    /// <summary>
    /// Local position the rod is placed relative to while it is dragged. It is set in
    /// cacheReturnPosition.
    /// </summary>
    public Vector3 slideReturnPosition;
    /// <summary>
    /// World-space hit point taken on the first frame of a rod drag. Later frames measure the drag
    /// as current hit minus this anchor.
    /// </summary>
    public float slideControlOriginalPosition = 0f;
    public float slideControlOriginalPositionX = 0f;
    public float slideControlCurrentPosition = 0f;
    public float slideControlCurrentPositonX = 0f;
    public float slideRotVar = 0f;

    public BoxCollider flaskControl;
    public Transform flaskTransform;
    public float flaskCalc = 0f;
    public float flaskOffset = 0f;
    /// <summary>
    /// Anchor of a flask drag, recorded on the first touched frame, the same way as the rod anchor.
    /// </summary>
    public float flaskControlOriginalPosition = 0f;
    public float flaskControlOriginalPositionX = 0f;
    public float flaskControlCurrentPositon = 0f;
    public float flaskControlCurrentPositionX = 0f;
    /// <summary>
    /// Local resting position of the flask. Drag offsets are added to it, so the flask follows the
    /// finger from this point and not from wherever it was last left.
    /// </summary>
    public Vector3 flaskReturnPosition;
    public bool flaskOnScreen = false;
    /// <summary>
    /// flaskTouched is true while the finger is on the flask. flaskTouchedOnce is set when a drag
    /// begins and cleared when the flask loads or falls away. Update lets the flask fall only when
    /// it was touched once and is no longer held.
    /// </summary>
    public bool flaskTouched = false;
    public bool flaskTouchedOnce = false;
    public Vector3 flaskReturnRotation;

    public bool hammerTouched = false;
    /// <summary>
    /// Set while a hammer or frizzen step is being started. Coroutines started on later frames
    /// during the same hold then skip the step.
    /// </summary>
    public bool slidingHammer = false;
    /// <summary>
    /// isHammered is the hammer drawn back and isFrizzened is the frizzen drawn back. Both must be
    /// true, with a charge chambered, for a real shot.
    /// </summary>
    public bool isHammered = false;
    public bool isFrizzened = false;
    public float hammerCalc = 0f;
    public float hammerOffset = 0f;
    /// <summary>
    /// Allows one hammer or frizzen step per touch. Each step clears it and mouse-up sets it back
    /// to true, so the next step needs a new touch.
    /// </summary>
    public bool hammerCanSlide = true;

    public Camera mainCamera;
    private Vector3 fingerPos;
    /// <summary>
    /// Stays false until the first pointer release, so the press that was already down when the
    /// scene started is not taken as a tap.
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
    /// <summary>
    /// Current tutorial stage, from 1 to 6, as used by TutorialStep.
    /// </summary>
    public int tutorialStep = 1;
    public bool isTutorialOn = false;
    public bool arrowAnimating = false;
    /// <summary>
    /// Target screen x for the arrow that AnimateArrow eases toward.
    /// </summary>
    public float arrowDestination;
    public bool firstBulletFired = false;
    public bool skipOne = false;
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
    public AudioClip flintlockSpark;
    public AudioClip hammerCock;
    public AudioClip frizzenCock;
    public AudioClip loadBullet;
    public AudioClip rodSliding;
    public AudioClip loadingRod;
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

    public bool reloading = false;
    
    public bool isSettingsMenu = false;
    public bool isAccessoriesMenu = false;
    public bool isSwiping = false;
    public bool isFiring = false;
    public bool isBusy = false;
    public bool userSliding = false;
    public bool triggerSliding = false;
    public bool flaskNeedsGuiding = false;
    public bool flaskJustLoaded = false;
    public bool flaskControlTouched = false;
    /// <summary>
    /// Distance the released flask drops per frame. It grows by fallingIncrement every frame, so
    /// the fall speeds up. For example, the first falling frame moves 0.1815 + 0.0011 = 0.1826
    /// units. GetNewFlask resets it to 0.
    /// </summary>
    public float flaskAcceleration = 0.1815f;
    public float fallingIncrement = 0.0011f;
    public bool levering = false;
    /// <summary>
    /// Number of load passes CheckReloadAll makes. It is incremented once for each position flag
    /// that is false.
    /// </summary>
    public float reloadCounter = 0;
    public bool gotNewFlask;

    /// <summary>
    /// Per-slot powder flags, set true as CheckReloadAll loads each slot.
    /// </summary>
    public bool powderLoaded = true;
    public bool powderLoaded1 = true;
    public bool powderLoaded2 = true;
    public bool powderLoaded3 = true;
    public bool powderLoaded4 = true;
    public bool powderLoaded5 = true;
    public bool powderLoaded6 = true;

    public GameObject otherColliders;
    public bool leverLoad1 = true;
    public bool leverLoad2 = true;
    public bool leverLoad3 = true;
    public bool leverLoad4 = true;
    public bool leverLoad5 = true;
    public bool leverLoad6 = true;

    public bool leverTouched = false;
    public float leverCalc = 0f;
    public float leverOffset = 0f;
    public float leverReturnPosition;
    public bool chambered = true;
    public bool unlimitedAmmo = false;
    public bool regularThumbstick = false;
    public bool triggerPulledBack = false;
    public bool silenced = false;
    public bool slideHold = false;
    public bool userSpinning = false;
    public bool isCocked = false;
    public bool unloadingShells = false;
    public bool slidingBullets = false;
    public bool slidingTrigger = false;
    public bool movingToOtherSide = false;
    public bool canSpin = false;
    public bool chamberSlideSpinning = false;
    public bool zooming = false;
    public bool zoomedIn = false;
    public bool zoomedOut = false;
    public bool isSlowMo = false;
    
    public bool slideOffsetCalc = false;
    public bool triggerOffsetCalc = false;
    public bool hammerSoundHasTriggered = false;
    public bool needsBump = false;
    public bool topLock = false;
    public bool viewNormal = true;

    // OPTIONS

    public int ammo = 6;
    public int shellsInChamber = 6;
    public int spentShellsInChamber = 0;
    public int zoomDirection = 0;
    public int zoomPivot = 0;
    public int ejectShellReference = 1;
    public int ejectBulletReference = 1;
    public float viewDifferentOffset = 0f;
    public float viewHeightJumpOffset = 0f;
    public float triggerOffset = 0f;
    public float triggerCalc = 0f;
    public float triggerReturnPosition;

    public float slowMoFactor = 0f;
    public float reloadOffset = 0f;
    public bool reloadOffsetCalc = false;
    public float reloadCalc = 0f;
    public Vector3 reloadReturnPosition;
    public float reloadReturnPositionY;
    /// <summary>
    /// Horizontal spacing of the loose rounds, measured in Start as load1.x minus load2.x. Mouse-up
    /// puts round n back at reloadReturnPosition minus (n-1) times this spacing.
    /// </summary>
    public float distanceBetweenBullets;
    public int bulletsToMove;
    public bool chamberOut = false;
    public bool load1Ready = false;
    public bool load2Ready = false;
    public bool load3Ready = false;
    public bool load4Ready = false;
    public bool load5Ready = false;
    public bool load6Ready = false;
    public float inputAcceleration;
    /// <summary>
    /// Low-pass filtered accelerometer axes, used by FixedUpdate to tell a shake from a steady
    /// tilt.
    /// </summary>
    public float myAccelerometer1;
    public float myAccelerometer2;
    public float myAccelerometer3;
    /// <summary>
    /// Time of the last shake that crossed the threshold; it enforces a 0.5 s cooldown.
    /// </summary>
    public float lastTime;
    public bool halfSpun = false;
    public float topLockOffset = 0f;
    public Vector3 reloadColliderPosition;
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
    /// <summary>
    /// Delay between sprite frames in ShellSpin and BulletSpin. SlowMo sets it to 0.02 at normal
    /// speed and 0.008 when slowed.
    /// </summary>
    public float animationFrameTime = 0.016f;
	public int chamberPosition = 6;
	public Vector2 originalSlideTouch;
	public Vector3 lastSlideTouch;
    public float spinTouch;
    public bool spinPositionTouched;
    public bool chamberSpinning;
    /// <summary>
    /// One flag per chamber slot, all true after Start. CheckReloadAll counts the false ones, and
    /// AnimateShell sets the lowest false one among the first n slots back to true.
    /// </summary>
    public bool position1;
    public bool position2;
    public bool position3;
    public bool position4;
    public bool position5;
    public bool position6;
    /// <summary>
    /// Camera position captured in Start. Update eases the camera toward it plus
    /// viewDifferentOffset and viewHeightJumpOffset.
    /// </summary>
    public Vector3 originalCameraPosition;
    public Flintlock50CalCameraControl cameraControlScript;
    public AnimatedTextureUV newMuzzleAnimationScript;

    public float speed = 5.0f;
    public Vector3 swipeVector = Vector3.zero;
    public float deceleration = 0.8f;

    /// <summary>
    /// Ends the analytics session on pause, after allowing 2 × 60 × 1000 = 120000 ms (two minutes)
    /// for it to continue, and starts a session again on resume.
    /// </summary>
    public virtual void OnApplicationPause(bool paused) { 
    	if(paused == true){
    		FlurryAndroid.setContinueSessionMillis(2 * 60 * 1000);
        	FlurryAndroid.onEndSession();
    	}else{
    		FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
    	}
	}
	
	/// <summary>
	/// Looks up GUI objects by hierarchy path and loads button textures from Resources. Awake runs
	/// before Start, so Start can use slowMoGUI, settingsMenuGUI and the thumbstick textures.
	/// GameObject.Find returns null for a path that does not exist, and the first later use of that
	/// field then throws.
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
    	// SELECT GUN MENU OPTIONS
    	GUIControlCloseMenu = GameObject.Find("GUIControl/GUIControl-CloseMenu");
    	GUIControlReload = GameObject.Find("GUIControl/GUIControl-Reload");    	
    	GUIControlSelectGun = GameObject.Find("GUIControl/GUIControl-SelectGun");
    	
    	// SPECIAL SETTINGS GUI TEXTURES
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
    	// Forces landscape before any camera or GUI values are read.
    	Screen.orientation = ScreenOrientation.LandscapeLeft;
    	if( PlayerPrefs.GetInt("testbaseweaponpack") == 1 || PlayerPrefs.GetInt("paidVersion") == 1)
    		hasBaseWeaponPack = true;
    	else
    		hasBaseWeaponPack = false;
    		
    	// Captured before Update first moves the camera, so later easing always targets the
    	// scene's starting position.
    	originalCameraPosition = mainCamera.transform.position;
    	slowMoGUI.guiTexture.texture = fastMo2DTexture;
    	ammo = 6;
    	unlimitedAmmo = false;  
    	userSliding = false;
    	triggerSliding = false;
    	triggerPulledBack = false;
		// Reads the trigger's local x before any drag can move it; mouse-up snaps the trigger back
		// to this value.
		cacheReturnPosition();
		cameraTransform = mainCamera.transform; // cached camera transform for faster script processing
		
		isSettingsMenu = false;
    	settingsMenuGUI.guiTexture.enabled = false;
    	slowMoGUI.guiTexture.enabled = false;
    	unlimitedAmmoGUI.guiTexture.enabled = false;
    	thumbstickControlGUI.guiTexture.enabled = false;
    	// PlayerPrefs.GetFloat returns 0 for a key that was never saved. Only a stored -1 selects
    	// inverted control; anything else, including first run, gives regular control.
    	float thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
    	if(thumbstickDirection == -1)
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
		slowMoFactor = 1;
		chambered = true;
		// load1's world position anchors the row of loose rounds. The spacing comes from load1 and
		// load2. For example, with load1.x = 1.0 and load2.x = 0.8 the spacing is 0.2, and load3
		// returns to x = 0.6.
		reloadReturnPosition = load1.transform.position;
		distanceBetweenBullets = load1.transform.position.x - load2.transform.position.x;
		position1 = true;
		position2 = true;
		position3 = true;
		position4 = true;
		position5 = true;
		position6 = true;
		// Time.timeScale persists across scene loads, so it is reset here along with slowMoFactor;
		// a slowed scene left earlier cannot carry over.
		Time.timeScale = 1;
		slowMoFactor = 1;
		reloadColliderPosition = reloadControlCollider.transform.position;
    }
    
    public virtual void AnimationTest()
	{
	}
	
	/// <summary>
	/// Plays a 32-frame strip on the shell's material by moving the x texture offset by 1/32
	/// (0.03125) per frame, from 0 to 0.96875. Each frame waits 0.016 × slowMoFactor. It then shows
	/// the indicator for shellRef, hides that loose round, sets ammo and shellsInChamber to
	/// shellRef, and marks the lowest false slot among the first shellRef slots as filled.
	/// </summary>
	public virtual IEnumerator AnimateShell(GameObject shell, int shellRef)
	{
		// A zero-second wait defers the first frame until after the current frame.
		yield return new WaitForSeconds(0);
		float i = 0;
		while(i<32)
		{
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(i*0.03125f,0));
			yield return new WaitForSeconds(0.016f * slowMoFactor);
			i += 1;
		}
		switch(shellRef)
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
				// The nested tests find the first false flag. For example, with shellRef 3,
				// position1 true and position2 false, position2 becomes true and position3 is left
				// alone.
				if(position1 == true)
					position2 = true;
				else
					position1 = true;
				break;
				
			case 3:
				clipIndicator.guiTexture.texture = ammo3;
				load3.active = false;
				ammo = 3;
				shellsInChamber = 3;
				if(position1 == true)
				{
					if(position2 == true)
						position3 = true;
					else
						position2 = true;
				}
				else
				{
					position1 = true;
				}
				break;
				
			case 4:
				clipIndicator.guiTexture.texture = ammo4;
				load4.active = false;
				ammo = 4;
				shellsInChamber = 4;
				if(position1 == true)
				{
					if(position2 == true)
					{
						if(position3 == true)
							position4 = true;
						else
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
				break;
				
			case 5:
				clipIndicator.guiTexture.texture = ammo5;
				load5.active = false;
				ammo = 5;
				shellsInChamber = 5;
				if(position1 == true)
				{
					if(position2 == true)
					{
						if(position3 == true)
						{
							if(position4 == true)
								position5 = true;
							else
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
				break;
				
			case 6:
				clipIndicator.guiTexture.texture = ammo6;
				load6.active = false;
				ammo = 6;
				shellsInChamber = 6;
				if(position1 == true)
				{
					if(position2 == true)
					{
						if(position3 == true)
						{
							if(position4 == true)
							{
								if(position5 == true)
								position6 = true;
								else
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
				break;
		}
	}
	
	/// <summary>
	/// Stores rest positions. The trigger's comes from the scene; the rod, the flask and the flask
	/// rotation are fixed local coordinates that the drag zones in SlideTouch are measured against.
	/// </summary>
	public virtual void cacheReturnPosition()
	{
		triggerReturnPosition = trigger.transform.localPosition.x;
		slideReturnPosition = new Vector3(-6.4301f,-0.1856f,-0.2241f);
		flaskReturnPosition = new Vector3(-3.309f, 0.636f, -0.8f);
		flaskReturnRotation = new Vector3(90f, -90f, 0);
	}
	
	public virtual void FixedUpdate()
	{
        // Each step keeps 90% of the previous filtered value and adds 10% of the new reading, so
        // the filtered value trails slow tilts and barely moves on a sudden jolt.
        myAccelerometer1 = ( Input.acceleration.x * 0.1f) + (myAccelerometer1 * 0.9f);
        myAccelerometer2 = ( Input.acceleration.y * 0.1f) + (myAccelerometer2 * 0.9f);
        myAccelerometer3 = ( Input.acceleration.z * 0.1f) + (myAccelerometer3 * 0.9f);
        
		// Each axis is compared against its own smoothed value, so a steady tilt gives a delta near zero
		// and only a sudden change counts as a shake.
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		float acceleration = Mathf.Sqrt((deltaX * deltaX) + (deltaY * deltaY) + (deltaZ * deltaZ));
		// Input.acceleration is in units of g. For example, a resting filtered reading of (0,-1,0)
		// and a new reading of (2.5,-1,0) give a delta of 2.5, which passes; a new reading of
		// (2,-1,0) gives 2.0, which does not.
		if(acceleration >= 2.2f && Time.time > lastTime + 0.5f)
		{
		    if(!isFiring && !isBusy)
               StartCoroutine(FireFromButton());      
		    // lastTime is updated even when firing was blocked, so the 0.5 s cooldown applies to
		    // every detected shake.
		    lastTime = Time.time;			
		}
	}
	
    public virtual void Update()
    { 
	    // When not zoomed in, the whole camera position eases toward the side and height offsets.
	    // When zoomed in, only z eases, so the zoom framing is left alone. The factor
	    // Time.deltaTime × 25 / slowMoFactor closes about 42% of the gap per frame at 60 fps. In
	    // slow motion, deltaTime shrinks to a quarter and slowMoFactor is 0.25, so the real-time
	    // rate stays the same.
	    if(zoomedIn == false)
	    {
	    	if(mainCamera.transform.position != originalCameraPosition + new Vector3(0,0,viewDifferentOffset))
	    		cameraTransform.position = Vector3.Lerp(cameraTransform.position,originalCameraPosition + new Vector3(0,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime * 25/slowMoFactor);
	    }
	    else
	    {
	    	if(mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
	    		cameraTransform.position = new Vector3(cameraTransform.position.x, cameraTransform.position.y, Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25/slowMoFactor));
	   	}
	   	
		// On Android the back button arrives as Escape. It restores normal time, stores the target
		// scene name under LoadLevel, and loads the Loading scene.
		if (Input.GetKeyUp(KeyCode.Escape) && firstTouch == true)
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
		// While the flask is shown and has been let go, it falls faster each frame. Below y = -2.2
		// it counts as dropped; if a reload is still running, GetNewFlask brings in another flask.
		if(flaskOnScreen == true)
		{
			if(flaskTouched == false && flaskTouchedOnce == true)
			{
				flaskAcceleration += fallingIncrement;
				flaskTransform.position = new Vector3(flaskTransform.position.x, flaskTransform.position.y - flaskAcceleration, flaskTransform.position.z);
			}
			if(flaskTransform.position.y < -2.2f)
			{
				gotNewFlask = false; 
			    audio.PlayOneShot(letGo);
				flaskOnScreen = false;
				if(isReloading)
					StartCoroutine(GetNewFlask());
				flaskTouchedOnce = false;
			}
		}
		// On press, fingerPos is recorded for GUI hit tests. Every checker runs on the same tap,
		// and each one acts only if its own button or collider was hit. While the settings menu is
		// open, only the menu checkers run, so the gun cannot be used behind the menu.
		if (Input.GetMouseButtonDown(0) && firstTouch == true)
		{
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			if(isSettingsMenu == false)
			{
				CheckTutorial();
				CheckOtherSide();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				StartCoroutine(CheckReloadAll());
				StartCoroutine(CheckColliders());
			}
			else
			{
				if (isAccessoriesMenu == true)
				{
        			CheckSilencer();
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
		}
		// On release, all drag states clear, the trigger returns, and the drag colliders shrink
		// back to their rest size; SlideTouch enlarges them to 0.3 × 0.3 during a drag so the
		// finger does not slip off.
		if (Input.GetMouseButtonUp(0) && firstTouch == true)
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
			levering = false;
			hammerCanSlide = true;
			hammerTouched = false;
			slideControl.size = new Vector3(0.352f, 0.069f, 0.05f);
			flaskControl.size = new Vector3(0.25f, 0.13f, 0.05f);	
			if(isSettingsMenu == false)
			{
				if (userSliding == true)
				{	
					// Maps the pull distance to volume. -slideCalc is clamped to 0–0.08 and
					// divided by 0.08, so a slideCalc of -0.04 plays at half volume.
					float shootVolume = -slideCalc;
					shootVolume = Mathf.Clamp(shootVolume, 0f, 0.08f);
					shootVolume /= 0.08f;
					userSliding = false;
					audio.PlayOneShot(letGo, shootVolume);
					topLock = false;
					topLockOffset = 0;
					// When the hammer sound fired during the pull, one round moves into the
					// chamber if any remain; with none left, the gun is marked unchambered.
					if(hammerSoundHasTriggered == true)
					{
						if(ammo == 0)
							chambered = false;
						if(ammo > 0)
						{
							chambered = true;
							ammo-=1;
							UpdateClip();
						}
					}
					hammerSoundHasTriggered = false;
					slideOffsetCalc = false;
					originalSlideTouch = Vector2.zero;
				}
				if(slidingTrigger == true)
				{
        			triggerOffsetCalc = false;
        			triggerPulledBack = false;
		    		trigger.transform.localPosition = new Vector3(triggerReturnPosition, trigger.transform.localPosition.y, trigger.transform.localPosition.z);
        			slidingTrigger = false;
				}
                reloadOffsetCalc = false;
                StartCoroutine(ReloadHold());
            	spinPositionTouched = false;
                // Each loose round still marked ready is put back in its place in the row, using
                // the spacing measured in Start.
                if(load1Ready)
                	load1.transform.position = reloadReturnPosition;
                if(load2Ready)
                	load2.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets,0,0);
                if(load3Ready)
                	load3.transform.position = reloadReturnPosition - new Vector3(2 * distanceBetweenBullets, 0, 0);
                if(load4Ready)
                	load4.transform.position = reloadReturnPosition - new Vector3(3 * distanceBetweenBullets, 0, 0);
                if(load5Ready)
                	load5.transform.position = reloadReturnPosition - new Vector3(4 * distanceBetweenBullets, 0, 0);
                if(load6Ready)
                	load6.transform.position = reloadReturnPosition - new Vector3(5 * distanceBetweenBullets, 0, 0);
			}
		}
		else if (Input.GetMouseButtonUp(0))
		{
			firstTouch = true;
		}
		// While held, a new SlideTouch coroutine starts every frame and raycasts once. The guard
		// flags inside it stop overlapping coroutines from repeating an action.
		if (Input.GetMouseButton(0) && firstTouch == true)
		{   
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
			if(isSettingsMenu == false)
				StartCoroutine(SlideTouch());
		}
    }
    
    /// <summary>
    /// Restores normal time before leaving; slow motion sets Time.timeScale, which would otherwise
    /// persist into the Loading scene.
    /// </summary>
    public virtual void CheckBackToGunSelection()
    {
    	if(GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
    		audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");		
		}		
    }

    /// <summary>
    /// The zooming flag stops a second zoom from starting while one is animating.
    /// SetNavigate(false) is called here, as in the other button handlers, and mouse-up calls
    /// SetNavigate(true).
    /// </summary>
    public virtual void CheckZoom()
    {
    	if(GUIZoomButton.guiTexture.HitTest(fingerPos) && zooming == false)
    	{
    		StartCoroutine(Zoom());
    		cameraControlScript.SetNavigate(false);
    	}
    }
    
    /// <summary>
    /// Moves one step through the camera views. Normal (FOV 18.25) goes to zoomed-in (about 9.175).
    /// Zoomed-in goes back to normal, or to the wide silencer view (27.75) when the silencer is on.
    /// The wide view goes back to normal. Each loop changes FOV by 1 per frame before snapping to
    /// the exact final value.
    /// </summary>
    public virtual IEnumerator Zoom()
    {
    	if(zoomedOut == true)
    	{
    		GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
    		zooming = true;
    		zoomedOut = false;
    		cameraControlScript.zoomedOut = false;
    		if(silenced == true)
    			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
	   		// 27.75, 26.75 … 19.75 gives nine frames, then FOV snaps to 27.75 − 9.5 = 18.25.
	   		for (float i = 27.75f; i > 19; i -= 1)
			{
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25 / slowMoFactor);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
		   	mainCamera.fieldOfView = 27.75f - 9.5f;
    	   	zooming = false;
    	}
    	else if(zoomedIn == true)
    	{
    		if(silenced == true)
    		{
    			zooming = true;
    			zoomedIn = false;
    			zoomedOut = true;
    			cameraControlScript.zoomedIn = false;
    			cameraControlScript.zoomedOut = true;
    			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
    			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
				// IMPORTANT FOR CODE TO NOT PRODUCE GLITCHES
				for (float i = 9; i < 27; i += 1)
				{
					mainCamera.fieldOfView = i;
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f,0,0), Time.deltaTime * 25 / slowMoFactor);
					yield return new WaitForSeconds(0.016f * slowMoFactor);
				}
				mainCamera.fieldOfView = 27.75f;
				zooming = false;
			}
			else
			{	
				zooming = true;
    			zoomedIn = false;
    			cameraControlScript.zoomedIn = false;
    			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
    			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
				// IMPORTANT FOR CODE TO NOT PRODUCE GLITCHES
				for (float i = 9; i < 18; i += 1)
				{
					mainCamera.fieldOfView = i;
					yield return new WaitForSeconds(0.016f * slowMoFactor);
				}
				mainCamera.fieldOfView = 18.25f;
				reloadControlCollider.transform.position = reloadColliderPosition;
				zooming = false;
			}
    	}
    	else
    	{
    		if(isTutorialOn == true)
    			ToggleTutorialObjects();
    		zooming = true;
    		zoomedIn = true;
    		cameraControlScript.zoomedIn = true;
    		cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
    		GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
			// 18.2, 17.2 … 10.2 gives nine frames, then FOV snaps to 27.75 − 18.575 = 9.175. The
			// reload collider moves up 0.09 so it stays under the tapped indicator in this
			// framing.
			for (float i = 18.2f; i > 10; i -= 1)
			{
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 27.75f - 18.575f;
			reloadControlCollider.transform.position = reloadColliderPosition + new Vector3(0,0.09f,0);
			zooming = false;
		}
    }
    
    /// <summary>
    /// Goes straight from the normal view to the wide silencer view. The camera eases 0.23 along x
    /// while FOV rises 18.25 → 26.25, then snaps to 27.75.
    /// </summary>
    public virtual IEnumerator SilencerZoom()
    {
    	zooming = true;
    	zoomedIn = false;
    	zoomedOut = true;
    	cameraControlScript.zoomedIn = false;
    	cameraControlScript.zoomedOut = true;
    	cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
			// IMPORTANT FOR CODE TO NOT PRODUCE GLITCHES
		for (float i = 18.25f; i < 27; i += 1)
		{
			mainCamera.fieldOfView = i;
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f,0,0), Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
		mainCamera.fieldOfView = 27.75f;
		zooming = false;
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
    /// Toggles slow motion. Time.timeScale and slowMoFactor become 0.25 together, so the game's
    /// WaitForSeconds(x × slowMoFactor) calls still last x real seconds: 0.016 × 0.25 scaled
    /// seconds at a quarter speed is 0.016 s. Audio pitch, camera speed and the touch pad factor
    /// change to match.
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
			animationFrameTime = 0.02f;
    	}
    	else
    	{
    		audio.PlayOneShot(menuSound2);
			isSlowMo = true;
			newMuzzleAnimationScript.isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = 1/4f;
			slowMoGUI.guiTexture.texture = slowMo2DTexture;
			Time.timeScale = 1/4f;
			slowMoFactor = 1/4f;
			audio.pitch = 0.75f;
			cameraControlScript.speed = 2;
			animationFrameTime = 0.002f*4;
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
    /// Toggles unlimited ammo and its menu icon. UpdateClip and the fire checks read the flag.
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
    /// Toggles the thumbstick direction, saves it as ±1 in PlayerPrefs for Start to read next time,
    /// and passes it to the camera control script.
    /// </summary>
    public virtual void SetThumbstick()
    {
    	if(regularThumbstick == true)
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
    	
    }
    
    /// <summary>
    /// Swaps the settings panel items for the accessories panel. isAccessoriesMenu makes Update
    /// send taps to the accessory checkers.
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

    public virtual void CheckSilencer()
    {
    	
    }
    
    /// <summary>
    /// Toggles the silencer and keeps the camera view consistent. silenced is changed before Zoom
    /// is called, because Zoom picks its branch from it. Detaching from the wide view returns to
    /// normal, and detaching in the normal view eases the camera back. Attaching in the normal view
    /// widens through SilencerZoom, and attaching while zoomed in goes to the wide view.
    /// </summary>
    public virtual void ToggleSilencer()
    {
		if(silenced == true) //silencer is on, so we remove it
		{
		 	silenced = false;
		 	cameraControlScript.silenced = false;
			audio.PlayOneShot(menuSound1);
			silencerAttachedGUI.guiTexture.texture = silencerDetachedTexture;
			silencer.active = false;
			if(zoomedIn == false && zoomedOut == false)
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				StartCoroutine(ReturnCamera());
			}
			if(zoomedOut == true)
				StartCoroutine(Zoom());
		}
		else // silencer is off, so we attach it
		{
			silenced = true;
			cameraControlScript.silenced = true;
			audio.PlayOneShot(menuSound2);
			silencerAttachedGUI.guiTexture.texture = silencerAttachedTexture;
			silencer.active = true;
			if(zoomedIn == false && zoomedOut == false)
				StartCoroutine(SilencerZoom());
			if(zoomedIn == true)
				StartCoroutine(Zoom());
		}
    }
    
    /// <summary>
    /// Eases the camera toward its start position over 31 frames, each waiting 0.016 ×
    /// slowMoFactor.
    /// </summary>
    public virtual IEnumerator ReturnCamera()
    {
    	for(int i = 1; i < 32; i++)
    	{
    		cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
    		yield return new WaitForSeconds(0.016f * slowMoFactor);
    	}
    }

    public virtual void CheckOtherSide()
    {
    	if(otherSideGUI.guiTexture.HitTest(fingerPos) && movingToOtherSide == false)
    		StartCoroutine(ToggleOtherSide());
    }
    
    /// <summary>
    /// Switches sides in two phases. First an intermediate offset (z 1.62, height 0.175) lets
    /// Update ease the camera there for 0.25 s. Then the visible gun model and chamber smoke
    /// emitter swap, the camera turns 180° about y, and the final offset is set: 3.40 for the far
    /// side, 0 for the normal side. movingToOtherSide blocks re-entry and all drags until the end.
    /// </summary>
    public virtual IEnumerator ToggleOtherSide()
    {
    	movingToOtherSide = true;
    	if(viewNormal == true)
		{
			viewNormal = false;
			viewDifferentOffset = 1.62f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBack.renderer.enabled = true;
			gunBody.renderer.enabled = false;
			chamberSmoke.gameObject.active = false;
			chamberSmokeOS.gameObject.active = true;
			// Re-runs the current tutorial step so the hint positions match the new side.
			if(isTutorialOn == true)
    			TutorialStep(tutorialStep);	
			unloadParent.transform.localPosition = new Vector3(0,0,0.7f);
			int camYRot = 180;
			mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, camYRot, mainCamera.transform.localEulerAngles.z);
			viewDifferentOffset = 3.40f;
			viewHeightJumpOffset = 0;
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
			if(isTutorialOn == true)
    			TutorialStep(tutorialStep);	
			unloadParent.transform.localPosition = new Vector3(0,0,0);
			int camYRot = 0;
			mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, camYRot, mainCamera.transform.localEulerAngles.z);
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
    }
    
    public virtual void CheckSettings()
    {
    	if(GUISettingsButton.guiTexture.HitTest(fingerPos) && isSettingsMenu == false && isBusy == false)
    		StartCoroutine(ToggleSettings());
    }
    
    /// <summary>
    /// isBusy is held for one frame, which stops CheckSettings and the fire checks from acting on
    /// the same tap. Opening the menu also switches the tutorial off so its overlays do not cover
    /// the panel.
    /// </summary>
    public virtual IEnumerator ToggleSettings()
    {
    	isBusy = true;
    	if (isSettingsMenu == true)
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
				ToggleTutorialObjects();
    	}
    	yield return null;
    	isBusy = false;
    }

    /// <summary>
    /// Closes the menu on a tap outside the settings panel, unless that tap is on the gun-selection
    /// button, or on a tap on the close button.
    /// </summary>
    public virtual void CheckCloseSettings()
    {
        if((settingsMenuGUI.guiTexture.HitTest(fingerPos) == false && isSettingsMenu == true && (GUIControlSelectGun.guiTexture.HitTest(fingerPos) == false)) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
        	StartCoroutine(ToggleSettings());
    }
    
    public virtual void CheckTutorial()
    {
    	if(GUITutorialButton.guiTexture.HitTest(fingerPos) == true)
				ToggleTutorialObjects();
    }
    
    /// <summary>
    /// Turning the tutorial on first leaves slow motion and any zoomed view. With the silencer in
    /// its wide view, the silencer is detached, which also zooms back out. The overlay for the
    /// current step is then shown. Turning it off fades out whichever hint overlays are showing.
    /// </summary>
    public virtual void ToggleTutorialObjects()
    {
    	if(isTutorialOn == false)
    	{
    		if(isSlowMo == true)
    			SlowMo();
    		GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
    		isTutorialOn = true;
    		tutorialText.guiTexture.enabled = true;
    		if(silenced == false)
    		{
		    	if(zoomedIn == true)
	    			StartCoroutine(Zoom());
	    	}
    		else
    		{
    			if(zoomedOut == true)
    				ToggleSilencer();
    			else if(zoomedIn == true)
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
    		if(TutorialTrigger.guiTexture.enabled == true)
    			StartCoroutine(FadeOut(TutorialTrigger));
    		if(TutorialChamber.guiTexture.enabled == true)
    			StartCoroutine(FadeOut(TutorialChamber));
    		if(TutorialHammer.guiTexture.enabled == true)
    			StartCoroutine(FadeOut(TutorialHammer));
    		if(TutorialArrow.guiTexture.enabled == true)
    			StartCoroutine(FadeOut(TutorialArrow));
    	}
    }
    
    /// <summary>
    /// Eases the arrow's x toward arrowDestination at 4 × deltaTime / slowMoFactor per frame while
    /// the tutorial stays on step 4; leaving that step or switching the tutorial off ends the loop.
    /// </summary>
    public virtual IEnumerator AnimateArrow()
    {
    	TutorialArrow.guiTexture.enabled = true;
    	Transform arrowTransform = null;
    	arrowTransform = TutorialArrow.transform;
    	arrowAnimating = true;
    	while(tutorialStep == 4 && isTutorialOn == true)
    	{
    		arrowTransform.position = new Vector3(Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4/slowMoFactor), arrowTransform.position.y, arrowTransform.position.z);
    		yield return new WaitForSeconds(0.016f);
    	}
    	arrowAnimating = false;
    }

    public virtual void CheckFireButton()
    {
    	if(GUIFireButton.guiTexture.HitTest(fingerPos))
    	{
    		if(isBusy == false && isFiring == false)
    		{
    			StartCoroutine(FireFromButton());
    			cameraControlScript.SetNavigate(false);
    		}
    		// The button shows its pressed texture even when the shot is blocked; mouse-up
    		// restores the idle texture.
    		GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
    	}
    }
    
    public virtual IEnumerator FireFromButton()
    {
    	// A real shot needs the gun idle with a charge, hammer and frizzen. With unlimited ammo,
    	// only isBusy is checked, which skips cocking and loading.
    	if((isBusy == false && isFiring == false && isChambered == true && isHammered == true && isFrizzened == true) || (isBusy == false && unlimitedAmmo == true))
    		StartCoroutine(FireGun());
    	else
    	{
    		// With only the hammer back, the hammer falls with an empty click.
    		if(isHammered == true && isFrizzened == false)
    		{
    			gunBody.animation.Play("HammerForward");
    			isHammered = false;
    			audio.PlayOneShot(emptyClick);
    		}
    		// With hammer and frizzen back but no shot allowed, the hammer falls, and 0.08 s later
    		// the frizzen snaps forward with pan sparks and smoke but no shot.
    		if(isHammered == true && isFrizzened == true)
    		{
    			isHammered = false;
    			gunBody.animation.Play("HammerForward");
    			yield return new WaitForSeconds(0.08f);
    			isFrizzened = false;
    			gunBody.animation.Play("FrizzenForward");
    			audio.PlayOneShot(emptyClick);
    			smallChamberSpark.Emit(10);
    			smallChamberSparkOS.Emit(10);
    			smallChamberSmoke.Emit(1);
    			smallChamberSmokeOS.Emit(1);
	    		TutorialStep(3);
    		}
    	}
    }
    
    /// <summary>
    /// Reloads every empty slot in one sequence while isBusy and reloading stay set. It only starts
    /// with fewer than six rounds.
    /// </summary>
    public virtual IEnumerator CheckReloadAll()
    {
    	if(reloadAll.guiTexture.HitTest(fingerPos) && ammo <= 5 && reloading == false && isBusy == false)
    	{
    		reloading = true;
    		isBusy = true;
        	ReloadAllGUI.guiTexture.guiTexture.enabled = false;
        	if(ammo == 0)
        		TutorialStep(3);
        	else
        		TutorialStep(1);
        	if(ammo > 0)
        		chambered = true;
        	gunBody.animation.Play("Tilt");
        	yield return new WaitForSeconds(0.4f);
        	flask.animation.Play("ShortFlaskEnter");
        	yield return new WaitForSeconds(0.7f);
			// Counts the empty slots. For example, with ammo 4 and slots 5 and 6 empty,
			// reloadCounter is 2; the loop raises ammo to 5 and then 6 and animates load5 and
			// load6.
			if(position1 == false)
				reloadCounter+=1;
			if(position2 == false)
				reloadCounter+=1;
			if(position3 == false)
				reloadCounter+=1;
			if(position4 == false)
				reloadCounter+=1;
			if(position5 == false)
				reloadCounter+=1;
			if(position6 == false)
				reloadCounter+=1;
        	for(float i=0 ; i<reloadCounter ; i++)
        	{
        		// Unless slow motion is on, time runs at 0.8 during the pour and is restored
        		// before the round seats. Each pass waits 0.35 + 0.5 + 0.25 + 0.55 + 0.2 = 1.85 s
        		// of game time.
        		if(isSlowMo != true)
		    		Time.timeScale = 0.8f;
        		flask.animation.Rewind("ShortFlaskIn");
        		flask.animation.Play("ShortFlaskIn");
        		yield return new WaitForSeconds(0.35f);
        		flask.animation.Rewind("ShortFlaskOut");
        		flask.animation.Play("ShortFlaskOut");
        		yield return new WaitForSeconds(0.5f);
		    	if(isSlowMo != true)
		    		Time.timeScale = 1f;
		    	gunBody.animation.Rewind("LoadBullet");
		    	gunBody.animation.Play("LoadBullet");
		    	yield return new WaitForSeconds(0.25f);
        		ammo+=1;
        		switch(ammo)
        		{
        			case 1:
        				StartCoroutine(AnimateShell(load1, 1));
        				powderLoaded1 = true;
        				break;
        				
        			case 2:
        				StartCoroutine(AnimateShell(load2, 2));
        				powderLoaded2 = true;
        				break;
        				
        			case 3:
        				StartCoroutine(AnimateShell(load3, 3));
        				powderLoaded3 = true;
        				break;
        				
        			case 4:
        				StartCoroutine(AnimateShell(load4, 4));
        				powderLoaded4 = true;
        				break;
        				
        			case 5:
        				StartCoroutine(AnimateShell(load5, 5));
        				powderLoaded5 = true;
        				break;
        				
        			case 6:
        				StartCoroutine(AnimateShell(load6, 6));
        				powderLoaded6 = true;
        				break;
        		}
		    	yield return new WaitForSeconds(0.55f);
		    	yield return new WaitForSeconds(0.2f);
        	}
  		    if(isSlowMo != true)
		    	Time.timeScale = 0.65f;		    
		    yield return new WaitForSeconds(0.35f);
        	flask.animation.Play("ShortFlaskExit");
		    if(isSlowMo != true)
		    	Time.timeScale = 1f;
        	gunBody.animation.Play("RevertTilt");
        	isBusy = false;
        	reloading = false;
        }
    }
    
	/// <summary>
	/// The clip indicator doubles as the reload button. It starts a reload when the gun is upright
	/// and empty, and finishes one when the gun is tilted and charged.
	/// </summary>
	public virtual void CheckReloadButton()
	{
		if(clipIndicator.guiTexture.HitTest(fingerPos) && isReloading == false)
        {
        	if(isTilted == false && isTilting == false && isChambered == false)
        		StartCoroutine(StartReload());
        	if(isTilted == true && isTilting == false && isChambered == true)
        		StartCoroutine(FinishReload());
        }
            
	}
	
	/// <summary>
	/// Ends the reload pose. If the rod is still out, it slides in first, adding 0.5 s. The flask
	/// is hidden, the gun de-tilts, and the hammer and trigger colliders are re-enabled. isTilting
	/// stays set until the de-tilt animation has had 0.55 s.
	/// </summary>
	public virtual IEnumerator FinishReload()
	{
		isTilting = true;
    	audio.PlayOneShot(menuSound1);
        isTilted = false;
       	isReloading = false;
       	if(isChambered == true)
        	TutorialStep(1);
        else
        	TutorialStep(3);
        if(isSlideable == true)
        {
        	gunBody.animation.Play("RodSlideIn");
        	isSlideable = false;
        	yield return new WaitForSeconds(0.5f);
        }
        if(flaskOnScreen == true)
        	flask.animation.Play("FlaskDisappear");
        yield return new WaitForSeconds(0.05f);
        gunBody.animation.Play("ReloadDeTilt");
        flaskOnScreen = false;
        otherColliders.SetActiveRecursively(true);
        yield return new WaitForSeconds(0.55f);
        isTilting = false;
	}
	
	/// <summary>
	/// Enters the reload pose. The rod control is parented to the rod and the flask control to the
	/// flask, so each hit area moves with its model. The rod control stays hidden until the flask
	/// load in SlideTouch enables it. The other colliders are disabled so the hammer and trigger
	/// ignore touches during the reload.
	/// </summary>
	public virtual IEnumerator StartReload()
	{
		isTilting = true;
		slideControl.transform.parent = rod.transform;
    	audio.PlayOneShot(menuSound2);
        isReloading = true;
        isTilted = true;
        TutorialStep(4);
        gunBody.animation.Play("ReloadTilt");
        yield return new WaitForSeconds(0.15f);
		flask.animation.Play("FlaskAppear");
		flaskOnScreen = true;
		flaskControl.transform.parent = flask.transform;
		slideControl.gameObject.active = false;
		otherColliders.SetActiveRecursively(false);
		yield return new WaitForSeconds(0.55f);
		isTilting = false;
	}
	
	public virtual IEnumerator HideChamber()
	{
		if(viewNormal == false)
    		yield return new WaitForSeconds(0.05f);
	}
	
	public virtual IEnumerator ShowChamber()
	{
		if(viewNormal == false)
    		yield return new WaitForSeconds(0.2f * slowMoFactor);
	}
	
	/// <summary>
	/// Sets ammo to 7 and shows the full indicator. topLock chooses which bump animation plays.
	/// </summary>
	public virtual void Bump()
	{
		ammo = 7;
		audio.PlayOneShot(reload3);
		clipIndicator.guiTexture.texture = ammo6;
		if(topLock == false)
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
	/// Raycasts up to 5 units from the main camera through the pointer on press. A hit on the
	/// trigger collider runs the same real-fire or dry-fire logic as the fire button.
	/// </summary>
	public virtual IEnumerator CheckColliders()
	{
		if(isFiring == false)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();
			if(Physics.Raycast(ray, out hit, 5))
			{
				if(hit.collider.name == "TriggerControl" && isBusy == false)
 				{
 					if((isBusy == false && isFiring == false && isChambered == true && isHammered == true && isFrizzened == true) || (isBusy == false && unlimitedAmmo == true))
    					StartCoroutine(FireGun());
   				 	else
    				{
		    			if(isHammered == true && isFrizzened == false)
		    			{
		    				gunBody.animation.Play("HammerForward");
		    				isHammered = false;
		    				audio.PlayOneShot(emptyClick);
		    			}
		    			if(isHammered == true && isFrizzened == true)
		    			{
		    				isHammered = false;
		    				gunBody.animation.Play("HammerForward");
		    				yield return new WaitForSeconds(0.08f);
		    				isFrizzened = false;
		    				gunBody.animation.Play("FrizzenForward");
		    				audio.PlayOneShot(emptyClick);
		    				smallChamberSpark.Emit(10);
		    				smallChamberSparkOS.Emit(10);
		    				smallChamberSmoke.Emit(1);
		    				smallChamberSmokeOS.Emit(1);
		    				TutorialStep(3);
		    			}
		    		}
		    	}
   			}
		}
	}
	
	/// <summary>
	/// Timeline of a shot, with isBusy held throughout. At 0 s the fire animation and spark sound
	/// start. At 0.1 s the pan smokes and sparks. At 0.35 s the muzzle flash and shot play, barrel
	/// smoke appears, and the charge, hammer and frizzen states clear, so the next shot needs
	/// recocking and reloading. At 0.95 s the gun is free again.
	/// </summary>
	public virtual IEnumerator FireGun()
	{
        isBusy = true;
    	TutorialStep(3);
        gunBody.animation.Rewind("Fire");
        gunBody.animation.Play("Fire");
 	    audio.PlayOneShot(flintlockSpark);
        yield return new WaitForSeconds(0.1f);
        chamberSmoke.Emit(5);
        chamberSmokeOS.Emit(5);
        smallChamberSpark.Emit(15);
        smallChamberSparkOS.Emit(15);
        yield return new WaitForSeconds(0.25f);
        Flash();
        barrelSmoke.Emit(5);
        isReloadable = true;
        isChambered = false;
        isHammered = false;
	    isFrizzened = false;
	    yield return new WaitForSeconds(0.6f);
        isBusy = false;
	}
	
	public virtual void EjectShell()
	{
	}
	
	/// <summary>
	/// Plays a spin from a sprite sheet. x moves in steps of 0.125 (8 columns) and y in steps of
	/// -0.0625 across 8 rows. The first pass advances columns by 1 + fast; for example, fast = 1
	/// shows columns 0, 2, 4, 6, which is 32 frames over 8 rows, while fast = 0 shows 64. The
	/// second pass always steps by 2 for another 32 frames.
	/// </summary>
	public virtual IEnumerator ShellSpin(GameObject shell, int fast)
	{
		yield return new WaitForSeconds(0.02f);
		var j = 0.0f;
		var i = 0.0f;
		while(j < 8)
		{
			i = 0;
			while(i < 8)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f*i, j*(-0.0625f)));
				yield return new WaitForSeconds(animationFrameTime);
				i = i + 1 + fast;
			}
            j+=1;
        }
		j = 0;
		while(j < 8)
		{
			i = 0;
			while(i < 8)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f*i, j*(-0.0625f)));
				yield return new WaitForSeconds(animationFrameTime);
				i = i + 2;
			}
            j+=1;
        }
    }

	/// <summary>
	/// Shows the indicator for the current ammo count. With unlimited ammo, reaching 1 refills ammo
	/// to 7 and marks every slot full, and 7 has no case, so the indicator stays on the one-round
	/// image until the next update.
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
				if(unlimitedAmmo == true)
				{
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
    
    /// <summary>
    /// Unsilenced shots enable the muzzle flash and restart its animation at frame 0. Silenced
    /// shots only play the quieter sound, with no flash.
    /// </summary>
    public virtual void Flash()
    {
	  if(silenced == false)
	  {
		newMuzzleFlash.active = true;
		newMuzzleAnimationScript.animationIndex = 0;
		audio.PlayOneShot(gunShot);
      }
      else
	  {
        audio.PlayOneShot(silencedGunShot);	
      }
    }
    
    public virtual void EjectBullet()
	{
	}
	
	/// <summary>
	/// Uses the same frame stepping as ShellSpin, but offsets y by 0.5 to read the other half of
	/// the sprite sheet.
	/// </summary>
	public virtual IEnumerator BulletSpin(GameObject bullet, int fast)
	{
		yield return new WaitForSeconds(0.02f);
		var j = 0.0f;
		var i = 0.0f;
		while(j < 8)
		{
			i = 0;
			while(i < 8)
			{
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f*i, 0.5f + j*(-0.0625f)));
				yield return new WaitForSeconds(animationFrameTime);
				i = i + 1 + fast;
			}
            j+=1;
        }
		j = 0;
		while(j < 8)
		{
			i = 0;
			while(i < 8)
			{
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f*i, 0.5f + j*(-0.0625f)));
				yield return new WaitForSeconds(animationFrameTime);
				i = i + 2;
			}
            j+=1;
        }
    }
    
    /// <summary>
    /// Holds isFiring for 0.5 s and slideHold for 0.7 s in total.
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
 	/// Runs once per held frame. Each branch records an anchor hit point on its first touched frame
 	/// and moves its object by the scaled difference: ×10 for the flask, ×15 for the rod, with x
 	/// inverted so the object follows the finger. Each enlarges its collider while dragging. When
 	/// the object enters its target box, the load step starts. isSlideable stops coroutines from
 	/// later frames from triggering the same step again.
 	/// </summary>
 	public virtual IEnumerator SlideTouch()
    {
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = new RaycastHit();
		if(Physics.Raycast(ray, out hit, 5))
		{
			if(hit.collider.name == "FlaskControl" && movingToOtherSide == false && isReloading == true)
			{
				if(flaskTouched == false)
				{
					flaskTouched = true;
					flaskTouchedOnce = true;
					flaskControlOriginalPosition = hit.point.y;
					flaskControlOriginalPositionX = hit.point.x;
				}
				float flaskControlCurrentPosition = hit.point.y;
				flaskControlCurrentPositionX = hit.point.x;
				var flaskControlOffset = (flaskControlCurrentPosition - flaskControlOriginalPosition) * 10;
				var flaskControlOffsetX = (flaskControlCurrentPositionX - flaskControlOriginalPositionX) * -10;
				flaskControl.size = new Vector3(0.3f, 0.3f, 0.05f);
				if(flaskOnScreen == true)
				{
					flaskTransform.localPosition = flaskReturnPosition + new Vector3(flaskControlOffsetX, flaskControlOffset,0);
					var flaskPosition = flaskTransform.localPosition;
					// For example, dragging 0.2 left and 0.05 down from the anchor gives offsets
					// (+2.0, −0.5). The flask lands at (−1.309, 0.136), which is inside the box,
					// so it loads.
					if(flaskPosition.x > -1.9501f && flaskPosition.x < -0.3099f && flaskPosition.y < 0.6609f && flaskPosition.y > -0.9963f && isSlideable == false)
					{
						isSlideable = true;
						flask.animation.Play("FlaskLoad");
						// Clearing flaskTouchedOnce stops Update from dropping the flask while it
						// pours.
						flaskTouchedOnce = false;
						yield return new WaitForSeconds(1f);
        				gunBody.animation.Play("LoadBullet");
						TutorialStep(5);
						yield return new WaitForSeconds(0.5f);
						slideControl.gameObject.active = true;
						flaskOnScreen = false;
						flaskNeedsGuiding = false;
						slideOnScreen = true;
						isSlideable = true;
						yield return new WaitForSeconds(0.82f);
						audio.PlayOneShot(loadBullet);
						yield return new WaitForSeconds(0.065f);
						audio.PlayOneShot(rodSliding);
					}
				}
			}
			if(hit.collider.name == "SlideControl" && movingToOtherSide == false && isReloading == true)
			{
				if(slideTouched == false)
				{
					slideTouched = true;
					slideControlOriginalPosition = hit.point.y;
					slideControlOriginalPositionX = hit.point.x;
				}
				slideControlCurrentPosition = hit.point.y;
				var slideControlCurrentPositionX = hit.point.x;
				var slideControlOffset = (slideControlCurrentPosition - slideControlOriginalPosition) * 15;
				var slideControlOffsetX = (slideControlCurrentPositionX - slideControlOriginalPositionX) * -15;
				slideControl.size = new Vector3(0.3f, 0.3f, 0.05f);
				if(slideOnScreen == true)
				{
					slideTransform.localPosition = slideReturnPosition + new Vector3(slideControlOffsetX , slideControlOffset, 0);
					var slidePosition = slideTransform.localPosition;
					// For example, dragging 0.05 up with no sideways movement gives a y offset of
					// 0.75 and puts the rod at (−6.4301, 0.5644), which is inside the box. The
					// charge is then marked chambered and the reload finishes on its own.
					if(slidePosition.x < -5.7421f && slidePosition.x > -7.3637f && slidePosition.y < 1.3623f && slidePosition.y > 0.0846f && isSlideable == true)
					{
						isSlideable = false;
        				gunBody.animation.Play("RodSlideIn");
						yield return new WaitForSeconds(0.05f);
						audio.PlayOneShot(loadingRod);
						isChambered = true;
						isSlideable = false;
						yield return new WaitForSeconds(1.75f);
						audio.PlayOneShot(rodSliding);
						yield return new WaitForSeconds(0.5f);
						isReloading = false;
						TutorialStep(1);
						StartCoroutine(FinishReload());
					}
				}
			}
			if(hit.collider.name == "HammerControl" && movingToOtherSide == false && isBusy == false)
			{
				if(hammerTouched == false)
				{
					hammerTouched = true;
					hammerOffset = hit.point.x;
				}
					// The first frame of a touch gives hammerCalc = 0, which is under 0.1. A touch
					// on an uncocked hammer cocks it at once, and the next touch cocks the
					// frizzen, one step per touch because hammerCanSlide stays false until
					// release.
					hammerCalc = hit.point.x - hammerOffset;
					if(hammerCalc < 0.1f && isFrizzened == false && slidingHammer == false)
					{
						if(isHammered == false && hammerCanSlide == true)
						{
							slidingHammer = true;
							hammerCanSlide = false;
							isHammered = true;
							gunBody.animation.Rewind("HammerBack");
							gunBody.animation.Play("HammerBack");
							audio.PlayOneShot(pullBack);
							yield return new WaitForSeconds(0.01f);
							slidingHammer = false;
						}
						if(isFrizzened == false && isHammered == true  && hammerCanSlide == true)
						{
							slidingHammer = true;
							hammerCanSlide = false;
							isFrizzened = true;
							gunBody.animation.Rewind("FrizzenBack");
							gunBody.animation.Play("FrizzenBack");
							audio.PlayOneShot(pullBack);
							TutorialStep(2);
							yield return new WaitForSeconds(0.01f);
							slidingHammer = false;
						}
					}
				// Dragging more than 0.1 in world x with the hammer back lowers the hammer, and
				// after 0.08 s the frizzen too, uncocking without firing.
				if(hammerCalc > 0.1f && slidingHammer == false && isHammered == true && hammerCanSlide == true)
				{
					slidingHammer = true;
					hammerCanSlide = false;
					isHammered = false;
					gunBody.animation.Rewind("HammerForward");
					gunBody.animation.Play("HammerForward");
					yield return new WaitForSeconds(0.08f);
					if(isFrizzened == true)
					{
						slidingHammer = true;
						hammerCanSlide = false;
						isFrizzened = false;
						gunBody.animation.Rewind("FrizzenForward");
						gunBody.animation.Play("FrizzenForward");
					}
					audio.PlayOneShot(letGo);
					if(isChambered == true)
						TutorialStep(1);
					else
						TutorialStep(3);
					yield return new WaitForSeconds(0.01f);
					slidingHammer = false;
				}
			}
		}
	}

	/// <summary>
	/// Brings a replacement flask in 0.15 s after one is dropped. flaskAcceleration resets to 0
	/// after 0.3 s so the next fall starts slowly. Update clears gotNewFlask before starting this,
	/// so the appear animation plays once for each drop.
	/// </summary>
	public virtual IEnumerator GetNewFlask()
	{
		yield return new WaitForSeconds(0.15f);
		if(gotNewFlask == false)
			flask.animation.Play("FlaskAppear");
		flaskOnScreen = true;
		flaskNeedsGuiding = true;
		yield return new WaitForSeconds(0.3f);
		flaskAcceleration = 0;
		gotNewFlask = true;
	}

    /// <summary>
    /// Clears slidingBullets after 1 s. In slow motion it waits 1 × 0.25 × 2 = 0.5 scaled seconds,
    /// which is 2 real seconds at a time scale of 0.25.
    /// </summary>
    public virtual IEnumerator ReloadHold()
    {
		if(isSlowMo == true)
			yield return new WaitForSeconds(1 * slowMoFactor * 2);
		else
			yield return new WaitForSeconds(1);
		slidingBullets = false;
	}
    
    /// <summary>
    /// The step is stored even when the tutorial is off, so turning it on later shows the right
    /// hint. Overlays are fixed screen-fraction positions, mirrored for the far side, and they fade
    /// only while the tutorial is on.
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
    				TutorialHammer.transform.position = new Vector3(0.3610019f,0.7021059f,0);
    				TutorialHammer.guiTexture.texture = slideHammer;
    			}
    			else
    			{
    				TutorialHammer.transform.position = new Vector3(0.63361f,0.7021059f,0);
    				TutorialHammer.guiTexture.texture = slideHammerReverse;
    			}
    			if(isTutorialOn == true)
    			{
    				
    				if(TutorialHammer.guiTexture.enabled == false)
    					StartCoroutine(FadeIn(TutorialHammer));
    				if(TutorialChamber.guiTexture.enabled == true)
    					StartCoroutine(FadeOut(TutorialChamber));
    				if(TutorialTrigger.guiTexture.enabled == true)
    					StartCoroutine(FadeOut(TutorialTrigger));
    			}	
    			break;
    			
    		case 2:
				tutorialText.guiTexture.texture = tutorialStep2;
    			if(viewNormal == true)
    				TutorialTrigger.transform.position = new Vector3(0.3541564f,0.4350059f,0);
    			else
    				TutorialTrigger.transform.position = new Vector3(0.6491673f,0.4350059f,0);
    			if(isTutorialOn == true)
    			{
    				if(TutorialHammer.guiTexture.enabled == true)
    					StartCoroutine(FadeOut(TutorialHammer));
    				if(TutorialArrow.guiTexture.enabled == true)
    					StartCoroutine(FadeOut(TutorialArrow));
    				if(TutorialChamber.guiTexture.enabled == true)
    					StartCoroutine(FadeOut(TutorialChamber));
    				if(TutorialTrigger.guiTexture.enabled == false)
    					StartCoroutine(FadeIn(TutorialTrigger));
    			}
    			break;
    			
    		case 3:
				tutorialText.guiTexture.texture = tutorialStep3;
    			if(isTutorialOn == true)
    			{
    				if(TutorialHammer.guiTexture.enabled == true)
    					StartCoroutine(FadeOut(TutorialHammer));
    				if(TutorialTrigger.guiTexture.enabled == true)
    					StartCoroutine(FadeOut(TutorialTrigger));
    				if(TutorialChamber.guiTexture.enabled == false)
    					StartCoroutine(FadeIn(TutorialChamber));
    			}
    			break;
    			
    		case 4:
				tutorialText.guiTexture.texture = tutorialStep4;
    			if(isTutorialOn == true)
    			{
    				if(TutorialChamber.guiTexture.enabled == true)
    					StartCoroutine(FadeOut(TutorialChamber));
    			}
    			break;

    		case 5:
				tutorialText.guiTexture.texture = tutorialStep5;
    			if(isTutorialOn == true)
    			{
    				if(TutorialChamber.guiTexture.enabled == true)
    					StartCoroutine(FadeOut(TutorialChamber));
    				if(TutorialHammer.guiTexture.enabled == true)
    					StartCoroutine(FadeOut(TutorialHammer));
    				if(TutorialTrigger.guiTexture.enabled == true)
    					StartCoroutine(FadeOut(TutorialTrigger));
    			}
    			break;

    		case 6:
				tutorialText.guiTexture.texture = tutorialStep6;
    			if(isTutorialOn == true)
    			{
    				if(TutorialArrow.guiTexture.enabled == true)
    					StartCoroutine(FadeOut(TutorialArrow));
    				if(TutorialChamber.guiTexture.enabled == false)
						StartCoroutine(FadeIn(TutorialChamber));
    				if(TutorialHammer.guiTexture.enabled == true)
    					StartCoroutine(FadeOut(TutorialHammer));
    				if(TutorialTrigger.guiTexture.enabled == true)
    					StartCoroutine(FadeOut(TutorialTrigger));
    			}
    			break;
    	}
    }
    
    /// <summary>
    /// Starts fully transparent, then raises alpha by 0.025 per frame to 0.5, which takes about 20
    /// frames, and finishes at exactly 0.5.
    /// </summary>
    public virtual IEnumerator FadeIn(GUITexture fadeIn)
    {
    	fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, 0);
    	fadeIn.guiTexture.enabled = true;
    	for(var i = 0.0f ; i < 0.5f ; i += 0.025f)
    	{
    		fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, i);
    		yield return null;
   	}
   	fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, 0.5f);
    }
    
   /// <summary>
   /// Lowers alpha from 0.5 by 0.025 per frame, then disables the texture and restores alpha 0.5,
   /// so re-enabling it directly shows it at the usual strength.
   /// </summary>
   public virtual IEnumerator FadeOut(GUITexture fadeOut)
   {
   		for(var i = 0.5f ; i > 0 ; i -= 0.025f)
        {
        	fadeOut.color = new Color(fadeOut.color.r, fadeOut.color.g, fadeOut.color.b, i);
        	yield return null;
        }
        fadeOut.guiTexture.enabled = false;
        fadeOut.color = new Color(fadeOut.color.r, fadeOut.color.g, fadeOut.color.b, 0.5f);
    }

    /// <summary>
    /// Assigns cameraControlScript and newMuzzleAnimationScript, which zoom, slow motion, silencer
    /// and firing all use. The muzzle flash starts hidden and is parented to the gun body so it
    /// follows the gun's animation.
    /// </summary>
    public virtual void Main()
    {
    	cameraControlScript = mainCamera.GetComponent(typeof(Flintlock50CalCameraControl)) as Flintlock50CalCameraControl;
    	newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
    	newMuzzleFlash.active = false;
    	newMuzzleFlash.transform.parent = gunBody.transform;
    }
}
