/*
 * Runs an interactive gun simulator scene from one MonoBehaviour. Touches read in Update are
 * hit-tested against GUITextures or raycast against named 3D colliders, and they change shared
 * state such as isOpen, chambered, ammo, the zoom flags, stockActive and silenceActive. Coroutines
 * then play gun animations, move the camera, fade tutorial hints and recycle pooled shell and
 * bullet objects, while FixedUpdate fires on a phone shake. Awake finds the GUI objects and loads
 * textures, Start resets the scene, and cacheReturnPosition records the rest positions 0.2 s
 * later, which the drag code measures from. Camera placement is split: the zoom coroutines set the
 * field of view and an x offset, and Update keeps easing the camera toward originalCameraPosition
 * plus the offsets for whatever state the flags describe.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class UziSMGConstructor : MonoBehaviour {

	
	
	/// <summary>
	/// Root model whose Animation component plays every gun clip (Fire, ClipOut, StockExtend, Bump
	/// and others); Start parents the muzzle flash to it.
	/// </summary>
	public GameObject gunBody;
	public GameObject gunBack;
	/// <summary>
	/// Moved along world x by SlideTouch between -0.052 and slideReturnPosition, with the chamber
	/// moving alongside it.
	/// </summary>
	public GameObject slide;
	public GameObject knife;
	public GameObject stockPiece1;
	public GameObject stockPiece1Back;
	public GameObject stockPiece2;
	public GameObject stockPiece2Back;
	public GameObject stockPiece1OtherSide;
	public GameObject stockPiece2OtherSide;
	public GameObject trigger;
	/// <summary>
	/// cacheReturnPosition makes its transform ammoTransform, so this one object is both the seated
	/// magazine and the replacement that the player drags in.
	/// </summary>
	public GameObject Magazine;
	public GameObject magazineBullet;
	public GameObject magazineOtherSide;
	public GameObject silencer;
	public GameObject silencerOS;
	public GameObject innerBarrel;
	public GameObject chamber;
	/// <summary>
	/// Reparented to the magazine after 0.2 s, so the MagazineControl hit area travels with the
	/// magazine as it is pulled, dropped or guided.
	/// </summary>
	public GameObject magazineCollider;
	/// <summary>
	/// Enlarged to 0.3 by 0.3 while a magazine drag is in progress and set back to 0.09 by 0.12 on
	/// release, so the finger's ray keeps hitting it during fast drags.
	/// </summary>
	public BoxCollider magazineBoxCollider;
	/// <summary>
	/// Deactivated while the magazine is dragged, so the raycasts in SlideTouch can only hit the
	/// magazine; reactivated on every finger release.
	/// </summary>
	public GameObject otherColliders;
	public GameObject slideColliderControl;
	public GameObject newMuzzleFlash;
	
	public Camera mainCamera;
	
	/// <summary>
	/// Screen position of the latest press. Every GUITexture HitTest in the Check methods reads it,
	/// so it must be set before they run.
	/// </summary>
	private Vector3 fingerPos;
	
	/// <summary>
	/// Stays false until the first finger release of the scene. Until then presses, holds and the
	/// Escape and Menu keys are all ignored.
	/// </summary>
	public bool firstTouch = false;
	//GUI Technology
	public bool backToSettings=false;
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
	//Menu technology
	public GameObject settingsMenuGUI;
	public GameObject accessoriesMenuGUI;
	public GUITexture silencerAttachedGUI;
	public Texture2D silencerAttachedTexture;
	public Texture2D silencerDetachedTexture;
	public GameObject slowMoGUI;
	public Texture2D slowMo2DTexture;
	public Texture2D fastMo2DTexture;
	public GameObject unlimitedAmmoGUI;
	public Texture2D unlimitedAmmoTexture;
	public Texture2D limitedAmmoTexture;
	public GameObject thumbstickControlGUI;
	public Texture2D regularControlTexture;
	public Texture2D invertedControlTexture;
	public GUITexture magazineAttachedGUI;
	public Texture2D magazineTexture;
	public Texture2D drumTexture;
	public GUITexture scopeAttachedGUI;
	public Texture2D attachedTexture;
	public Texture2D detachedTexture;
	//Tutorial Technology
	public GUITexture tutorialText;
	/// <summary>
	/// Current hint shown by TutorialStep, 1 to 5. It is kept while the tutorial is off, so turning
	/// the tutorial on or switching sides shows the same step again.
	/// </summary>
	public int tutorialStep = 1;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	public Texture2D tutorialStep5;
	public GUITexture TutorialArrow;
	public GUITexture TutorialSlide;
	public GUITexture TutorialTrigger; 
	public bool isTutorialOn = false;
	public bool arrowAnimating = false;
	/// <summary>
	/// Screen x that AnimateArrow eases the arrow toward; TutorialStep(1) sets it to the far end
	/// for the current side.
	/// </summary>
	public float arrowDestination;
	public bool firstBulletFired = false;
	//Slide Technology
	
	public bool isOpen = false;
	private int downX;
	private int downY;
	private int upX;
	private int upY;
	private int mouseX;
	private int mouseY;
	private float touch1;
	private float touch2;
	private float touch3;
	//Animation Technology
	public bool viewNormal = true;
	/// <summary>
	/// Camera z offset added to originalCameraPosition: 0 on the front side, 3.4 on the far side
	/// and 1.72 during a flip. viewHeightJumpOffset lifts the camera only during the flip.
	/// </summary>
	public float viewDifferentOffset;
	public float viewHeightJumpOffset;
	/// <summary>
	/// Rounds left, 0 to 32, shown by the clip indicator. Start sets it to 32, and each refill path
	/// (Reload, Bump, LimitAmmo, seating a dragged magazine) sets 32 again.
	/// </summary>
	public int ammo = 30;
	public GUITexture switchIndicator;
	public Texture2D switchAuto;
	public Texture2D switchSemi;
	public Texture2D switchSafe;
	// Mag Technology
	public Transform cameraTransform;
	//Clip Technology
	public GUITexture clipIndicator;
	//Clip Textures
	public Texture2D ammoBump;
	/// <summary>
	/// One indicator texture per count; UpdateClip picks ammoN when ammo equals N.
	/// </summary>
	public Texture2D ammo32;
	public Texture2D ammo31;
	public Texture2D ammo30;
	public Texture2D ammo29;
	public Texture2D ammo28;
	public Texture2D ammo27;
	public Texture2D ammo26;
	public Texture2D ammo25;
	public Texture2D ammo24;
	public Texture2D ammo23;
	public Texture2D ammo22;
	public Texture2D ammo21;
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

	//SOUNDS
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
	public AudioClip sights;
	public AudioClip stockExtendSound;
	public AudioClip stockCollapseSound;
	
	
	//TOGGLES
	public bool triggerHeldDown = false;
	/// <summary>
	/// True for a short window after each finger release (see AutoFireHold). A fire tap inside that
	/// window does not refresh currentTapReference.
	/// </summary>
	public bool autoFireHold = false;
	public bool isSettingsMenu = false;
	public bool isAccessoriesMenu = false;
	public bool isSwiping = false;
	
	/// <summary>
	/// Set for 0.2 s by triggerHold after each trigger pull. Meanwhile it blocks shake firing,
	/// reloads, collider taps and the ejection of a live round by the slide.
	/// </summary>
	public bool isFiring = false;
	/// <summary>
	/// Set while Reload runs and for one frame inside ToggleSettings. The fire button, trigger
	/// collider and shake paths skip firing while it is true.
	/// </summary>
	public bool isBusy = false;
	public bool userSliding = false;
	public bool triggerSliding = false;
	/// <summary>
	/// Whether a round sits behind the slide. CheckAutoFire keeps firing only while it is true, and
	/// pulling the slide back while it is set, with the bolt closed, ejects a live round.
	/// </summary>
	public bool chambered = false;
	public bool unlimitedAmmo = false;
	public bool regularThumbstick = false;
	public bool triggerPulledBack = false;
	public bool silenced = false;
	public bool knifeActive = false;
	public bool textureFiltered = false;
	public bool stockActive = false;
	public bool silenceActive = false;
	public bool scopeActive = false;
	public bool zooming = false;
	public bool zoomedIn = false;
	public bool zoomedOut = false;
	
	public bool isSlowMo = false;
	/// <summary>
	/// Set on the first frame of a slide drag, once slideOffset holds the touch x. It is cleared on
	/// release, so the next drag measures from its own start.
	/// </summary>
	public bool slideOffsetCalc = false;
	public bool triggerOffsetCalc = false;
	
	public bool hammerSoundHasTriggered = false;
	public bool needsBump = false;
	
	/// <summary>
	/// Latched once a slide drag pushes past 0.052 forward; topLockOffset then shifts later
	/// readings back. Both reset on finger release, and Bump picks its animation from this flag.
	/// </summary>
	public bool topLock = false;
	
	
	/// <summary>
	/// True only from the moment the slide reaches full rearward travel until either the
	/// hand-return branch in Update runs or the finger lifts. It lets a slide ridden forward by
	/// hand chamber a round.
	/// </summary>
	public bool canSlideClosed = false;
	
	public bool hammerSoundReset = false;
	
	public int zoomDirection;
	public int zoomPivot;
	
	/// <summary>
	/// Counts finger releases. currentTapReference is a snapshot taken when the trigger is pulled,
	/// and ConstantFireTimer continues auto fire only while the two match, so any release stops the
	/// burst.
	/// </summary>
	public int triggerTapReference = 0;
	public int currentTapReference = 0;
	
	//Weapon Variables
	public int fireMode;
	
	
	/// <summary>
	/// Index of the next pooled shell, 1 to 14; EjectShell advances it round-robin.
	/// </summary>
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	
	/// <summary>
	/// World x of the touch at the start of a slide drag. slideCalc is the rest position plus the
	/// finger's travel from this point.
	/// </summary>
	public float slideOffset = 0;
	public float slideCalc = 0;
	public float slideCalc2 = 0;
	public float slideReturnPosition;
	public float chamberReturnPosition;
	public float triggerOffset = 0;
	public float triggerCalc = 0;
	public float triggerReturnPosition;
	public float localTriggerReturnPosition;
	public float globalTriggerReturnPosition;
	/// <summary>
	/// 1 at normal speed and 0.25 in slow motion, matching Time.timeScale. Waits are multiplied by
	/// it and lerp rates divided by it, so camera moves keep the same real-time pace at either
	/// speed.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration = 0;
	/// <summary>
	/// Low-pass filtered accelerometer axes used by the shake detection in FixedUpdate.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	/// <summary>
	/// Time.time of the last shake that passed the threshold.
	/// </summary>
	public float lastTime;
	
	public float topLockOffset;
	
	public float animationFrameTime;
	
	public float smoothing = 25;
	
	
	/// <summary>
	/// Camera position captured in Start. Every camera target is this value plus offsets, so the
	/// camera must start in the front-side rest pose.
	/// </summary>
	public Vector3 originalCameraPosition;
	
	
	/// <summary>
	/// True while ToggleOtherSide runs. It blocks another flip and slide drags, and it enables the
	/// zoomed-out branch of the camera easing in Update.
	/// </summary>
	public bool movingToOtherSide = false;
	/// <summary>
	/// True for about half a second while the stock animates. Shots are not fired and
	/// trigger-collider taps are ignored during that time.
	/// </summary>
	public bool stockMoving = false;
	
	public bool ammoControlTouched = false;
	/// <summary>
	/// World y of the touch when a magazine drag starts; the matching x value is stored in
	/// ammoControlOriginalPositionX below.
	/// </summary>
	public float ammoControlOriginalPosition = 0;
	public float ammoControlCurrentPosition = 0;
	public bool ammoAttached = true;
	public float ammoControlOffset = 0;
	public float ammoControlAdjustedOffset = 0;
	/// <summary>
	/// Local y of the seated magazine, cached in cacheReturnPosition. Drags measure from it, and
	/// release snaps the magazine back to it.
	/// </summary>
	public float ammoCrateReturnPosition;
	/// <summary>
	/// The detached old magazine is still visible; Update lets it fall until its local y drops
	/// below -7.
	/// </summary>
	public bool ammoOnscreen = true;
	/// <summary>
	/// A replacement magazine offered by GetNewAmmo that can be dragged to the gun. If it is
	/// dropped below -10, another one is offered.
	/// </summary>
	public bool newAmmoOnScreen = false;
	public Transform ammoTransform;
	public float ammoAcceleration = 0;
	public bool ammoNeedsGuiding = false;
	/// <summary>
	/// Fixed local point where a replacement magazine waits before it is dragged; set in
	/// cacheReturnPosition.
	/// </summary>
	public Vector3 newAmmoReturnPosition;
	/// <summary>
	/// Set when a dragged magazine lands in the insert window. It stops further drag moves until
	/// finger release clears it.
	/// </summary>
	public bool ammoAttaching = false;
	
	public float ammoControlOriginalPositionX=0;
	public float ammoControlCurrentPositionX=0;
	public float ammoControlOffsetX=0;
	
	/// <summary>
	/// A replacement magazine starts falling only after it has been grabbed once and let go.
	/// </summary>
	public bool newAmmoTouchedOnce = false;
	public bool gettingAmmo = false;
	
	//MENU LOGIC HOLDER
	public UziSMGCameraControl cameraControlScript;
	
	/// <summary>
	/// Sprite animation on the muzzle flash. Flash restarts it by zeroing animationIndex, and
	/// SlowMo passes the slow-motion flag to it.
	/// </summary>
	public AnimatedTextureUV newMuzzleAnimationScript;
	
	//SWIPE STUFF
	
	public float speed = 5.0f;
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;
	
	// GameObject to Eject

	public GameObject shell1;
	public GameObject shell2;
	public GameObject shell3;
	public GameObject shell4;
	public GameObject shell5;
	public GameObject shell6;
	public GameObject shell7;
	public GameObject shell8;
	public GameObject shell9;
	public GameObject shell10;
	public GameObject shell11;
	public GameObject shell12;
	public GameObject shell13;
	public GameObject shell14;
	/// <summary>
	/// EjectBullet cycles through bullet1 to bullet7 when a live round is thrown out, in the same
	/// way that EjectShell cycles through shell1 to shell14 above.
	/// </summary>
	public GameObject bullet1;
	public GameObject bullet2;
	public GameObject bullet3;
	public GameObject bullet4;
	public GameObject bullet5;
	public GameObject bullet6;
	public GameObject bullet7;
	public GameObject bullet8;
	
	private int varFireMode = 0;
	/// <summary>
	/// 0 when collapsed and 1 when extended; CheckColliders flips it on each StockControl tap.
	/// </summary>
	private int stockState = 0;
	private bool rearSightUp = true;
	private bool frontSightUp = true;
	/// <summary>
	/// Camera x shifts: the stock value is subtracted and the silencer value added in ReturnCamera
	/// and in the flip branch of Update. They are 0.122 with the stock, 0.15 with the silencer and
	/// 0 otherwise.
	/// </summary>
	private float stockOffsetCamera;
	private float silenceOffsetCamera;
	
	//SOUND EMITTERS
	public AudioSource silencedSound;
	public AudioSource fireSound;
	
	/// <summary>
	/// Pool of shot sources that Flash cycles through, so a new shot need not cut off the previous
	/// one. SoundChange fills the first four slots with the silenced or plain source.
	/// </summary>
	public AudioSource[] soundMaker;
	public AudioSource[] shellSoundMaker;
	/// <summary>
	/// Next index into soundMaker; shellSoundEmitter does the same job for shellSoundMaker.
	/// </summary>
	private int soundEmitter = 0;
	private int shellSoundEmitter = 0;
	
	
	/// <summary>
	/// Looks up GUI objects by hierarchy path and loads menu textures from a Resources folder.
	/// GameObject.Find returns null for a path that is not in the scene, and Start dereferences
	/// several of these objects, so every listed path must exist.
	/// </summary>
	public void Awake()
	{
		//GUI Textures
		otherSideGUI= GameObject.Find("GUITextures/GUITexture-OtherSide");
		topMenuGUI= GameObject.Find("GUITextures/GUITexture-SettingsOptions");
		GUISettingsButton = GameObject.Find("GUITextures/GUITexture-SettingsButton");
		GUIFireButton =GameObject.Find("GUITextures/GUITexture-FireButton");
		GUIZoomButton= GameObject.Find("GUITextures/GUITexture-ZoomButton");
		GUITutorialButton = GameObject.Find("GUITextures/GUITexture-TutorialButton");
		settingsMenuGUI = GameObject.Find("GUITextures/GUITexture-SettingsPanel");
		accessoriesMenuGUI = GameObject.Find("GUITextures/GUITexture-Accessories");
		slowMoGUI = GameObject.Find("GUITextures/GUITexture-Motion");
		unlimitedAmmoGUI = GameObject.Find("GUITextures/GUITexture-Ammo");
		thumbstickControlGUI = GameObject.Find("GUITextures/GUITexture-Thumbstick");
		GUIControlCloseMenu =  GameObject.Find("GUIControl/GUIControl-CloseMenu");
		GUIControlReload = GameObject.Find("GUIControl/GUIControl-Reload");
		GUIControlSelectGun = GameObject.Find("GUIControl/GUIControl-SelectGun");
		GUIControlAccessoriesTab = GameObject.Find("GUIControl/GUIControl-AccessoriesTab");
		GUIControlSettingsTab = GameObject.Find("GUIControl/GUIControl-SettingsTab");
		//Textures
		
		settingsButtonActiveGUI = Resources.Load("SimulatorGUI/Menu-SettingsActive") as Texture2D;
		settingsButtonInactiveGUI = Resources.Load("SimulatorGUI/Menu-SettingsInactive") as Texture2D;
		fireButtonActiveGUI = Resources.Load("SimulatorGUI/Menu-FireActive") as Texture2D;
		fireButtonInactiveGUI = Resources.Load("SimulatorGUI/Menu-FireInactive") as Texture2D;
		zoomButtonActiveGUI= Resources.Load("SimulatorGUI/Menu-ZoomActive") as Texture2D;
		zoomButtonInactiveGUI= Resources.Load("SimulatorGUI/Menu-ZoomInactive") as Texture2D;
		tutorialButtonActiveGUI= Resources.Load("SimulatorGUI/Menu-TutorialActive") as Texture2D;
		tutorialButtonInactiveGUI= Resources.Load("SimulatorGUI/Menu-TutorialInactive") as Texture2D;
		slowMo2DTexture= Resources.Load("SimulatorGUI/Menu-MotionSlow") as Texture2D;
     	fastMo2DTexture = Resources.Load("SimulatorGUI/Menu-MotionNormal") as Texture2D;
		unlimitedAmmoTexture= Resources.Load("SimulatorGUI/Menu-AmmoUnlimited") as Texture2D;
		limitedAmmoTexture = Resources.Load("SimulatorGUI/Menu-AmmoLimited") as Texture2D;
     	regularControlTexture = Resources.Load("SimulatorGUI/Menu-ThumbstickRegular") as Texture2D;
     	invertedControlTexture= Resources.Load("SimulatorGUI/Menu-ThumbstickInverted") as Texture2D;
		
	}
	
	
	/// <summary>
	/// On pause, passes 120000 ms as the continue-session window and ends the analytics session; on
	/// resume, starts a session again.
	/// </summary>
	public void OnApplicationPause(bool paused)
	{
        if(paused == true)
        {
            FlurryAndroid.setContinueSessionMillis(120000);
            FlurryAndroid.onEndSession();
        }
        else
        {
            FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
        }
	}
	
	/// <summary>
	/// Resets the scene to its starting state: landscape orientation, a full count of 32, normal
	/// time scale, closed settings panels, and the thumbstick direction restored from PlayerPrefs.
	/// </summary>
	public void Start()
	{
		Screen.orientation = ScreenOrientation.Landscape;
		// All later camera targets are offsets from this position, so it has to be read before
		// anything moves the camera.
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
	
		ammo = 32;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// ClampForever holds the last frame of a gun clip. The slide, magazine and trigger drags
		// switch to Once, and finger release restores this mode.
		gunBody.animation.wrapMode = WrapMode.ClampForever;
		// The rest positions are read 0.2 s later. Until then, slideReturnPosition and the related
		// fields keep their current values.
		StartCoroutine(cacheReturnPosition());
		cameraTransform = mainCamera.transform;
		
		Debug.Log("Camera return Position is "+originalCameraPosition);
		
		
		
		//MENU STATE WHEN STARTING
		isSettingsMenu=false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		
		//GET THUMBSTICK SETTINGS
		
		var checkDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		
		if (checkDirection == -1)
		{
			Debug.Log("Using Inverted Thumbstick");
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
			regularThumbstick = false;
		}
		else
		{
			Debug.Log("Using Regular Thumbstick");
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
			regularThumbstick = true;
		}
		
		// Parented to the gun so the flash follows the Fire and FireStock animations.
		newMuzzleFlash.transform.parent=gunBody.transform;
		
		// Time.timeScale persists across scene loads, so slow motion left over from an earlier
		// scene is cleared here along with slowMoFactor.
		Time.timeScale= 1;
		
		slowMoFactor = 1;

	}
	
	
	/// <summary>
	/// Waits 0.2 s, then records the rest x of the slide, chamber and trigger that the drag code
	/// measures from. It also makes the magazine the drag target and attaches the MagazineControl
	/// collider to it.
	/// </summary>
	public IEnumerator cacheReturnPosition()
	{
		yield return new WaitForSeconds(0.2f);
		slideReturnPosition = slide.transform.position.x;
		chamberReturnPosition = chamber.transform.position.x;
		Debug.Log("slide Returnb Position is "+slideReturnPosition);
		triggerReturnPosition = trigger.transform.position.x;
		localTriggerReturnPosition = trigger.transform.localPosition.x;
		globalTriggerReturnPosition = trigger.transform.position.x;
		ammoTransform = Magazine.transform;
		magazineCollider.transform.parent = ammoTransform;
		ammoCrateReturnPosition = ammoTransform.localPosition.y;
		newAmmoReturnPosition = new Vector3(-3.191f,-2.22f,-0.0059f);
	}
	
	/// <summary>
	/// Detects a shake. Each axis is smoothed as 0.1 × new + 0.9 × old, and the distance between
	/// the raw reading and that average measures the sudden change. Example: at rest both are
	/// equal, so the value is near 0; if x jumps from 0 to 3, the average becomes 0.3 and the
	/// change is 2.7, which passes 2.2 and fires.
	/// </summary>
	public void FixedUpdate(){
    
    		
    		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
			myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
			myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
   		
	float deltaX = Input.acceleration.x - myAccelerometer1;
	float deltaY = Input.acceleration.y - myAccelerometer2;
	float deltaZ = Input.acceleration.z - myAccelerometer3;
	float acceleration = Mathf.Sqrt(deltaX*deltaX+deltaY*deltaY + deltaZ * deltaZ) ;
	// Time.time is scaled time, so the 0.5 s lockout lasts 2 s of real time at a time scale of
	// 0.25. When needsBump is set, a shake refills through Bump instead of firing.
	if (acceleration >= 2.2f && Time.time > lastTime + 0.5f){
		if(!needsBump && !isFiring && !isBusy && !triggerHeldDown){
		
			FireFromButton();
		}
		
		if (needsBump){
		needsBump = false;
		StartCoroutine(Bump());
		}
		lastTime = Time.time;
	}

	}
	
	/// <summary>
	/// Runs every frame in a fixed order: ease the camera for the current view state, handle the
	/// Escape and Menu keys, move a falling magazine, resolve the slide thresholds, then dispatch
	/// the press, release and hold.
	/// </summary>
	public void Update()
	{
	
	
	// With no zoom and no accessory, the camera eases toward the plain side offset, including the
	// lift during a flip. The rate deltaTime × 25 / slowMoFactor is constant in real time: at 60
	// fps it covers about 0.42 of the remaining gap per frame, and in slow motion 0.0042 × 25 /
	// 0.25 gives the same 0.42.
	if (  !zooming && !zoomedIn && !zoomedOut && !stockActive && !silenceActive )
	{
		if (mainCamera.transform.position != originalCameraPosition + new Vector3(0,0,viewDifferentOffset))
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0,viewHeightJumpOffset,viewDifferentOffset ), Time.deltaTime*25/slowMoFactor);
		
		}	
	} 
	else if (  !zooming && !zoomedIn && !zoomedOut && (stockActive || silenceActive))
	{
		if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
		{
			var zReference = Mathf.Lerp (cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime*25/slowMoFactor);
			var calcVector3 = cameraTransform.position;
			cameraTransform.position = calcVector3 = new Vector3(calcVector3.x, calcVector3.y, zReference);
			
		} 
	
	}		
	else if (  !zooming && !zoomedIn && zoomedOut)
	{
		if (movingToOtherSide && mainCamera.transform.position != originalCameraPosition + new Vector3(silenceOffsetCamera - stockOffsetCamera ,0,viewDifferentOffset))
		{
			var offsetVector = originalCameraPosition + new Vector3( silenceOffsetCamera - stockOffsetCamera,viewHeightJumpOffset,viewDifferentOffset );
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, offsetVector, Time.deltaTime*25/slowMoFactor);
		
		
		}	
	
	}
	else if (  !zooming && zoomedIn)
	{
		
			if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
			{
				var zReferenceA = Mathf.Lerp (cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime*25/slowMoFactor);
				var calcVector3A = cameraTransform.position;
				cameraTransform.position = calcVector3A = new Vector3(calcVector3A.x, calcVector3A.y, zReferenceA);
			} 
	
	}
	
		
	// Escape, Unity's key for the Android back button, stores the gun selection scene name under
	// LoadLevel and loads the Loading scene. The time scale is reset first because it would
	// survive the load.
	if (Input.GetKeyUp(KeyCode.Escape) && firstTouch )
	{
	Time.timeScale= 1;
	PlayerPrefs.SetString("LoadLevel", "GunSelection3");
	        audio.PlayOneShot(menuSound1);
	Application.LoadLevel("Loading");
	}
	
	// The Menu key toggles the settings panel directly, without the hit tests.
	if (Input.GetKeyUp(KeyCode.Menu) && firstTouch )
	{
	audio.PlayOneShot(menuSound1);
	StartCoroutine(ToggleSettings());

	}
	
	/* AMMO CONTROL SLIDE */
	
	
	if (!ammoAttached && ammoOnscreen)
	{
	
		// A detached magazine that nobody holds falls each frame by 0.05 plus an extra that grows
		// by 0.015 per frame: drops of 0.05, 0.065, 0.08 and so on, so a 7-unit fall takes about
		// 28 frames. The rate is per frame, not per second.
		if (!ammoControlTouched)
		{
			Vector3 fallingAmmo = ammoTransform.localPosition;
			fallingAmmo.y = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
			ammoTransform.localPosition = fallingAmmo;
			ammoAcceleration = ammoAcceleration + 0.015f;
		}
		// Once the magazine is off screen, the fall stops, GetNewAmmo offers a replacement, and
		// the acceleration is reset for the next fall.
		if (ammoTransform.localPosition.y < -7)
		{
		
		ammoOnscreen = false;
		StartCoroutine(GetNewAmmo());
		ammoAcceleration = 0;
		
		}
	}
	
	
	// A replacement magazine falls the same way, but only after it has been grabbed and released
	// once. It is replaced when it passes -10.
	if (newAmmoOnScreen && !ammoAttached)
	{
		if (!ammoControlTouched && newAmmoTouchedOnce)
		{
			Vector3 fallingNewAmmo = ammoTransform.localPosition;
			fallingNewAmmo.y = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
			ammoTransform.localPosition = fallingNewAmmo;
			ammoAcceleration = ammoAcceleration + 0.015f;
		}
		if (ammoTransform.localPosition.y < -10)
		{
		newAmmoOnScreen = false;
		StartCoroutine(GetNewAmmo());
		ammoAcceleration = 0;
		newAmmoTouchedOnce = false;
		}
	}
	
	/* SLIDE TO ACTION */
	if (userSliding == true )
	{
		// When the slide is pulled past -0.051, the slide and chamber snap to full rearward travel
		// once per drag (hammerSoundHasTriggered prevents repeats), and isOpen marks the bolt as
		// ready. A live round is ejected if one was chambered with the bolt closed.
		if (slideCalc < -0.051f && !hammerSoundHasTriggered)
		{
		
		audio.PlayOneShot(pullBack);
		hammerSoundHasTriggered = true;
		Vector3 pulledSlidePosition = slide.transform.position;
		pulledSlidePosition.x = -0.052f;
		slide.transform.position = pulledSlidePosition;
		Vector3 pulledChamberPosition = chamber.transform.position;
		pulledChamberPosition.x = -0.165f;
		chamber.transform.position = pulledChamberPosition;
		canSlideClosed=true;
		chamber.renderer.enabled = true;
		if (ammo > 0){
		TutorialStep(2);	
		}
		else
		{
		TutorialStep(4);
		}
		
		if (chambered && !isFiring && !isOpen)
		{
		StartCoroutine(EjectBullet());
		}
		
		
		isOpen = true;
		} 
		
		// Riding the slide back to within 0.01 of rest after full travel closes it by hand. One
		// round is taken from the count and chambered, and isOpen is cleared, so the trigger only
		// clicks until the slide is pulled again.
		if (slideCalc > slideReturnPosition - 0.01f && hammerSoundHasTriggered && canSlideClosed)
		{
		isOpen = false;
		canSlideClosed = false;
		hammerSoundHasTriggered = false;
		Vector3 returnedSlidePosition = slide.transform.position;
		returnedSlidePosition.x = slideReturnPosition;
		slide.transform.position = returnedSlidePosition;
		Vector3 returnedChamberPosition = chamber.transform.position;
		returnedChamberPosition.x = chamberReturnPosition;
		chamber.transform.position = returnedChamberPosition;
		if (ammo > 0){
		chambered = true;
		ammo -=1; 
		UpdateClip();
		}
		else{
		chambered = false;
		}
		
		Debug.Log("Returned Slide by hand");
		audio.PlayOneShot(letGo);
		if (ammo > 0){
		TutorialStep(1);	
		}
		else
		{
		TutorialStep(4);
		}
		
		} 
	
	}
	
	
	
	// Presses are routed by menu state: the gameplay controls when no menu is open, the silencer
	// and tab controls in the accessories panel, and the option toggles in the settings panel.
	// Every check in the chosen group runs, so one press can hit more than one control.
	if (Input.GetMouseButtonDown(0) && firstTouch)
	{
	downX = (int)Input.mousePosition.x;
	downY = (int)Input.mousePosition.y;
	fingerPos = Input.mousePosition;
	
	if (!isSettingsMenu)
	{
	CheckTutorial();
	CheckOtherSide();
	CheckZoom();
	// A ToggleSettings started here sets isBusy before returning, so the CheckFireButton call
	// below does not fire on the same press.
	CheckSettings();
	CheckFireButton();
	CheckReloadButton();
	StartCoroutine(CheckColliders());
	}
	else if (isAccessoriesMenu)
	{
	    CheckSilencer();
	    CheckSettings();
		CheckCloseSettings();
		CheckBackToGunSelection();
	
	}
	else{
		CheckSlowMo();
		CheckLimitedAmmo();
		CheckThumbstick();
		// CheckCloseSettings runs before CheckSettings. If this press closes the menu, isBusy
		// stays set until the next frame, so CheckSettings cannot reopen the menu on the same
		// press.
		CheckCloseSettings();
		CheckSettings();
		CheckAccessories();
		CheckBackToGunSelection();
	}
	
	
	}
	
	// RELEASE TAP
	if (Input.GetMouseButtonUp(0))
	{
	// Each release bumps triggerTapReference, which stops any pending auto-fire chain, and opens
	// the short AutoFireHold window.
	if (firstTouch){
	triggerTapReference++;
	triggerHeldDown = false;
	StartCoroutine(AutoFireHold());
	
	upX=(int)Input.mousePosition.x;
	upY=(int)Input.mousePosition.y;
	GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
	if (!isSettingsMenu)
	{

		// When a slide drag is released, the volume of letGo grows with how far back the slide
		// was: distance = clamp(0.037 - slideCalc, 0, 0.08) / 0.08. A slideCalc of -0.043 gives
		// full volume 1, and 0.017 gives 0.25.
		if (userSliding == true )
		{
			var distance = 0.037f - slideCalc;
			distance = Mathf.Clamp(distance, 0,0.08f);
			distance /= 0.08f;
			userSliding = false;
			canSlideClosed = false;
			audio.PlayOneShot(letGo, distance);
			
			topLock = false;
			topLockOffset = 0;
			
			// If the slide never reached full travel, the chamber snaps home and the bolt state
			// stays the same. Otherwise isOpen stays true and the tutorial moves on to the trigger
			// step.
			if (hammerSoundHasTriggered==false)
			{
				Vector3 releasedChamberPosition = chamber.transform.position;
				releasedChamberPosition.x = chamberReturnPosition;
				chamber.transform.position = releasedChamberPosition;
			} else
			{
			if (ammo >0)
			{
			TutorialStep(3);
			}
			else{
			TutorialStep(4);
			}
			
			}
			
			slideOffsetCalc = false;
		
			Vector3 releasedSlidePosition = slide.transform.position;
			releasedSlidePosition.x = slideReturnPosition;
			slide.transform.position = releasedSlidePosition;
			
		}
		
			// The trigger returns to its rest local x on every release, whether or not it was
			// dragged.
			triggerOffsetCalc = false;
	
			triggerPulledBack = false;
		
		Vector3 releasedTriggerPosition = trigger.transform.localPosition;
		releasedTriggerPosition.x = localTriggerReturnPosition;
		trigger.transform.localPosition = releasedTriggerPosition;
		
		// Turns the colliders that were disabled during a magazine drag back on.
		otherColliders.SetActiveRecursively(true);
		magazineCollider.active = true;
		
		// A seated magazine that was only tugged snaps back into its seat. In every case the
		// collider shrinks back from its drag size.
		if (ammoControlTouched)
			{
			if (ammoAttached)
					{
					 Vector3 returnedAmmoPosition = ammoTransform.localPosition;
					 returnedAmmoPosition.y = ammoCrateReturnPosition;
					 ammoTransform.localPosition = returnedAmmoPosition;
					}
				
				magazineBoxCollider.size = new Vector3(0.09f,0.12f,0.05f);
			}
	ammoControlTouched = false;
	
	hammerSoundReset = false;
	hammerSoundHasTriggered = false;
	
	ammoAttaching = false;
	
	gunBody.animation.wrapMode = WrapMode.ClampForever;
	}


}else{


// The first release of the scene only arms input; nothing before it is handled.
firstTouch = true;


}

}


	
	// HOLDING WHILE TOUCHING
	if (Input.GetMouseButton(0) && firstTouch)
	{
	mouseX=(int)Input.mousePosition.x;
	mouseY=(int)Input.mousePosition.y;
	if (!isSettingsMenu)
	{
		// SlideTouch is started on every frame the finger is held. Each run raycasts once and does
		// its work immediately, up to its first yield.
		StartCoroutine(SlideTouch());
	}
	}

	}
	
	
	
	
	/// ZOOM FUNCTION
	
	////// ZOOM STUFF
	
	public void CheckZoom()
	{
		// Zoom requests are ignored while a zoom is already animating. A hit also turns off camera
		// navigation through SetNavigate(false).
		if (GUIZoomButton.guiTexture.HitTest(fingerPos) )
		{
		if (!zooming){
		StartCoroutine(Zoom());
		cameraControlScript.SetNavigate(false);
	}
		else{
		print ("ignored Zoom Command");
		}
	
	}
	
	}
	
	////// BACK TO GUN SELECTION
	
	public void CheckBackToGunSelection()
	{

		// The same exit as the Escape key, reached from the settings or accessories panel.
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			Time.timeScale= 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
	        audio.PlayOneShot(menuSound1);
	        Application.LoadLevel("Loading");
		}
	
	}
	
	
	
	
	/// <summary>
	/// Moves between three zoom states. Normal goes to zoomedIn; zoomedIn goes to zoomedOut when a
	/// stock or silencer is fitted, otherwise to normal; zoomedOut goes to normal. The field of
	/// view changes by 1 every 0.016 × slowMoFactor scaled seconds, which is 0.016 s of real time
	/// at either speed. The camera eases at the same time, the exact final value is then set, and
	/// zooming blocks new requests meanwhile.
	/// </summary>
	public IEnumerator Zoom()
	{
		if (zoomedOut){
		
		
		zooming = true;
		zoomedOut = false;
		
		
		cameraControlScript.zoomedOut = false;
		cameraControlScript.zoomedNorm = true;
		cameraControlScript.zoomedIn = false;
		
		GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
		
		if (stockActive || silenceActive)
		{
			cameraControlScript.moveTouchPad.StartCoroutine( cameraControlScript.moveTouchPad.FlashGUI() );
		}
		
		// Steps through 23, 22, 21 and 20, four steps, before settling at 18.25.
		for (float i = 23; i  > 19; i-=1)
		{
			mainCamera.fieldOfView = i;
			
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0,0,viewDifferentOffset), Time.deltaTime*25/slowMoFactor);
			yield return new WaitForSeconds(0.016f*slowMoFactor);
		}
		mainCamera.fieldOfView = 18.25f;
		zooming=false;
		
		
		} else if(zoomedIn)
		{
		if (stockActive || silenceActive)
		{
		zooming = true;
		zoomedIn = false;
		zoomedOut = true;
		
		cameraControlScript.zoomedNorm = false;
		cameraControlScript.zoomedIn = false;
		cameraControlScript.zoomedOut = true;
		GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
		// With the stock only, the view widens to 23 and shifts x by -stockOffsetCamera. With a
		// silencer, it widens to 24 and shifts the other way to make room for it.
		if (!silenceActive)
		{
			cameraControlScript.moveTouchPad.StartCoroutine( cameraControlScript.moveTouchPad.HideGUI() );
			
		for (float i3 = 9; i3  < 23; i3+=1)
		{
		mainCamera.fieldOfView = i3;
		
		cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0 - stockOffsetCamera, 0, viewDifferentOffset), Time.deltaTime*25/slowMoFactor);
		
		
			yield return new WaitForSeconds(0.016f*slowMoFactor);
			}
		mainCamera.fieldOfView = 23;
		}
		else
		{
		for (float i5 = 9; i5  < 24; i5+=1)
		{
		mainCamera.fieldOfView = i5;
		
		cameraTransform.position = Vector3.Lerp(cameraTransform.position,  originalCameraPosition + new Vector3(0.162f, 0, viewDifferentOffset) , Time.deltaTime*25/slowMoFactor);
		
			yield return new WaitForSeconds(0.016f*slowMoFactor);
			}
		mainCamera.fieldOfView = 24;
		}
		if (silenceActive){
		cameraControlScript.moveTouchPad.StartCoroutine( cameraControlScript.moveTouchPad.FlashGUI() );
		
		}
		zooming=false;
		
		
		}
		
		
		else
		
		{
		
		zooming = true;
		zoomedIn = false;
		
		GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
		
		cameraControlScript.zoomedIn = false;
		cameraControlScript.zoomedOut = false;
		
		
		
		cameraControlScript.moveTouchPad.StartCoroutine( cameraControlScript.moveTouchPad.HideGUI() );
		
		// Steps from 9 to 17 in whole degrees, then settles at 18.25.
		for (float i2 = 9; i2  < 18; i2+=1)
		{
		mainCamera.fieldOfView = i2;
		
		cameraTransform.position = Vector3.Lerp(cameraTransform.position,  originalCameraPosition + new Vector3(0, 0, viewDifferentOffset) , Time.deltaTime*25);
		
			yield return new WaitForSeconds(0.016f*slowMoFactor);
			}
		mainCamera.fieldOfView = 18.25f;
		
		zooming=false;
		
		}
		} else
		{
		//from Level 1 to Level 3
		if (isTutorialOn)
		{
		// Zooming in turns the tutorial off first.
		ToggleTutorialObjects();
		}
		
		zooming = true;
		zoomedIn = true;
		
		
		 cameraControlScript.zoomedIn  = true;
		 cameraControlScript.zoomedOut = false;
		 cameraControlScript.zoomedNorm = false;
		
		cameraControlScript.moveTouchPad.StartCoroutine( cameraControlScript.moveTouchPad.FlashGUI() );
		
		GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
		
		// Steps from 18.2 down to 10.2, nine steps, then settles at 9.175, easing toward a fixed
		// sight position offset from the rest pose.
		for (float i = 18.2f; i  > 10; i-=1)
		{
			mainCamera.fieldOfView = i;
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.18f,0.03f,viewDifferentOffset), Time.deltaTime*25/slowMoFactor);
			
			yield return new WaitForSeconds(0.016f*slowMoFactor);
		}		
		
		mainCamera.fieldOfView = 9.175f;
		zooming=false;
	}
	
	}
	
	/// <summary>
	/// From normal view, widens the field of view from 18.25 to 22.75 in steps of 0.5 (ten steps),
	/// then sets 23, and eases x toward -0.13 for eight more frames. The zoom state is left as
	/// zoomedOut, so afterwards Update only tracks z.
	/// </summary>
	public IEnumerator StockZoom()
	{
		zooming=true;
		zoomedIn = false;
		zoomedOut = true;
		
		 cameraControlScript.zoomedIn  = false;
		 cameraControlScript.zoomedNorm = false;
		 cameraControlScript.zoomedOut = true;
		 
		for (float i3 = 18.25f; i3  < 23; i3+=0.5f)
		{
			mainCamera.fieldOfView = i3;
			
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.13f,0,viewDifferentOffset), Time.deltaTime*25/slowMoFactor);
			
			yield return new WaitForSeconds(0.016f*slowMoFactor);
			
		}
		
		mainCamera.fieldOfView = 23;
		
		for (int i2 = 0; i2 < 8; i2++)
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.13f,0,viewDifferentOffset), Time.deltaTime*25/slowMoFactor);
			yield return new WaitForSeconds(0.016f*slowMoFactor);
		}
		
		zooming=false;
	
	}
	
	/// <summary>
	/// Same sequence as StockZoom, but it widens to 24 degrees and moves x to +0.172 to make room
	/// for the silencer.
	/// </summary>
	public IEnumerator SilenceZoom()
	{

		zooming=true;
		zoomedIn = false;
		zoomedOut = true;
		
		 cameraControlScript.zoomedIn  = false;
		 cameraControlScript.zoomedNorm = false;
		 cameraControlScript.zoomedOut = true;
		 
		for (float i3 = 18.25f; i3  < 24; i3+=0.5f)
		{
			mainCamera.fieldOfView = i3;
			
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.172f,0,viewDifferentOffset), Time.deltaTime*25/slowMoFactor);
			
			yield return new WaitForSeconds(0.016f*slowMoFactor);
			
		}
		
		mainCamera.fieldOfView = 24;
		
		for (int i2 = 0; i2 < 8; i2++)
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.172f,0,viewDifferentOffset), Time.deltaTime*25/slowMoFactor);
			yield return new WaitForSeconds(0.016f*slowMoFactor);
		}
		
		zooming=false;
	
	}
	
	
	
	
	
	////// SLOW MO STUFF
	public void CheckSlowMo()
	{
		if (slowMoGUI.guiTexture.HitTest(fingerPos) )
		{
		SlowMo();
		cameraControlScript.SetNavigate(false);
		}
	
	}
	
	
	
	/// <summary>
	/// Toggles slow motion. On: Time.timeScale 0.25 with slowMoFactor 0.25, audio pitch 0.75, a
	/// sprite frame time of 0.01 and camera speed 2. Off: 1, 1, 0.016 and 1.
	/// </summary>
	public void SlowMo()
	{
		if (isSlowMo){
		audio.PlayOneShot(menuSound1);
		isSlowMo = false;
		
		newMuzzleAnimationScript.isSlowMo = false;
		cameraControlScript.moveTouchPad.slowMoFactor = 1;
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		audio.pitch = 1;
		Time.timeScale = 1;
		slowMoFactor = 1;
		cameraControlScript.speed = 1;
	
		animationFrameTime = 0.016f;
		
		} else{
	
		audio.PlayOneShot(menuSound2);
		
		isSlowMo = true;
		
		newMuzzleAnimationScript.isSlowMo = true;
		cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
		slowMoGUI.guiTexture.texture = slowMo2DTexture;
		Time.timeScale = 0.25f;
		slowMoFactor = 0.25f;
		audio.pitch = 0.75f;
		cameraControlScript.speed = 2;
	
		animationFrameTime = 0.01f;
		
    	}
	
	}
	
	
	///// AMMO CONTROL CAP
		
	
	public void CheckLimitedAmmo()
	{
		
		
		if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos) )
		{
		LimitAmmo();
		cameraControlScript.SetNavigate(false);
		}
	
	}
	
	/// <summary>
	/// Toggles unlimited ammo, and switching it on refills to 32. While it is on, UpdateClip
	/// restores 32 whenever the count reaches 1, so firing never takes the count below 1.
	/// </summary>
	public void LimitAmmo()
	{
		if (unlimitedAmmo){
		audio.PlayOneShot(menuSound1);
		unlimitedAmmo = false;
		unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture;
		}else{
		audio.PlayOneShot(menuSound2);
		unlimitedAmmo = true;
		unlimitedAmmoGUI.guiTexture.texture = unlimitedAmmoTexture;
		ammo = 32;
		UpdateClip();
	
    	}
	
	
	}
	
	//// THUMBSTICK CONTROL
	
	public void CheckThumbstick()
	{
		
		
		if (thumbstickControlGUI.guiTexture.HitTest(fingerPos) )
		{
		SetThumbstick();
		cameraControlScript.SetNavigate(false);
		}
	
	}
	
	/// <summary>
	/// Flips the thumbstick direction, saves it under thumbstickDirection for the next Start, and
	/// passes it to the camera control script.
	/// </summary>
	public void SetThumbstick()
	{
			
		if (regularThumbstick)
		{
		audio.PlayOneShot(menuSound1);
		regularThumbstick=false;
		
		PlayerPrefs.SetFloat("thumbstickDirection", -1);
		
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		
		}
		else
		{
		audio.PlayOneShot(menuSound2);
		regularThumbstick=true;
		
		PlayerPrefs.SetFloat("thumbstickDirection", 1);
		
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
		
		}
	
	
	}
	
	////// CHOOSE ACCESSORIES
	
	
	public void CheckAccessories()
	{
		if (GUIControlAccessoriesTab.guiTexture.HitTest(fingerPos) )
		{
		print ("About the run Accessories");
		ChooseAccessories();
		cameraControlScript.SetNavigate(false);
		}
	
	}
	
	/// <summary>
	/// Replaces the settings options with the accessories panel. isSettingsMenu stays true, so
	/// Update routes presses to the accessories branch.
	/// </summary>
	public void ChooseAccessories()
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
	
	
	///// SILENCERS
	
	
	public void CheckSilencer()
	{
		if (silencerAttachedGUI.guiTexture.HitTest(fingerPos) )
		{
		ToggleSilencer();
		cameraControlScript.SetNavigate(false);
		}
	
	}
	
	
	/// <summary>
	/// Fits or removes the silencer. It swaps the shot sound sources, sets the camera x offsets it
	/// shares with the camera control script, shows the silencer mesh for the visible side, hides
	/// the muzzle flash while the silencer is fitted, and moves the camera for the new view state.
	/// </summary>
	public void ToggleSilencer()
	{
		if (silenced){
		silenced = false;
		
		silenceActive = false;
		SoundChange();
		
		silenceOffsetCamera = 0;
		cameraControlScript.silenceOffset = 0;
		cameraControlScript.silenceOffsetOut = 0;
		cameraControlScript.silenceActive = false;
		
		audio.PlayOneShot(menuSound1);
		silencer.renderer.enabled = false;
		silencerOS.renderer.enabled = false;
		silencerAttachedGUI.guiTexture.texture = silencerDetachedTexture;
		
		// Without a stock, removing the silencer restores the plain view. From normal view
		// ReturnCamera eases the camera back; from either zoom, the Zoom call ends at normal
		// because no accessory is left.
		if (!stockActive)
		{
		if (!zoomedIn && !zoomedOut)
		{
		StartCoroutine(ReturnCamera());
		}
		
		if (zoomedOut)
		{
		StartCoroutine(Zoom());
		}
		if (zoomedIn)
		{
		StartCoroutine(Zoom());
		}
		}
		// With the stock still fitted, the camera jumps straight to the stock's x position.
		if (stockActive)
		{
		Vector3 stockCameraPosition = mainCamera.transform.position;
		stockCameraPosition.x = -0.22f;
		mainCamera.transform.position = stockCameraPosition;
		}
		
		newMuzzleFlash.renderer.enabled = true;
		
		
		cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
		}else
		{
		silenced = true;
		
		silenceActive = true;
		SoundChange();
		
		silenceOffsetCamera = 0.15f;
		cameraControlScript.silenceOffset = 0.26f;
		cameraControlScript.silenceOffsetOut = 0.15f;
		cameraControlScript.silenceActive = true;
		
		audio.PlayOneShot(menuSound2);
		
		if (viewNormal)
		{
		silencer.renderer.enabled = true;
		}
		else
		{
		silencerOS.renderer.enabled = true;
		}
		
		silencerAttachedGUI.guiTexture.texture = silencerAttachedTexture;
		
		// From normal view, fitting the silencer pulls the camera out with SilenceZoom. From
		// zoomedIn, the Zoom call below moves to the silencer's zoomed-out view.
		if ( !zoomedIn && !zoomedOut)
		{
		
		if (stockActive)
		{
			cameraControlScript.moveTouchPad.StartCoroutine( cameraControlScript.moveTouchPad.FlashGUI() );
		}
		StartCoroutine(SilenceZoom());
		}
		
		if (zoomedOut && stockActive)
		{
			cameraControlScript.moveTouchPad.StartCoroutine( cameraControlScript.moveTouchPad.FlashGUI() );
		}
		
		newMuzzleFlash.renderer.enabled = false;
		
		if (zoomedIn)
		{
		StartCoroutine(Zoom());
		}
		}
	
	
	
	}
	
	
	
	
	/// <summary>
	/// Eases the camera for 31 steps toward the rest pose plus the current accessory x offset, with
	/// each step lasting 0.016 s of real time.
	/// </summary>
	public IEnumerator ReturnCamera()
	{
		for (int i = 1; i < 32; i++)
		{
		cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(silenceOffsetCamera - stockOffsetCamera,0,viewDifferentOffset), Time.deltaTime*25);
			yield return new WaitForSeconds(0.016f*slowMoFactor);
		}
	}
	
	
	
	
	
	/////CHECK OTHERSIDE
	
	public void CheckOtherSide()
	{
	
		if (otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide)
		{
			StartCoroutine(ToggleOtherSide());
		}
	
	}
	
	/// <summary>
	/// Flips the view to the far side of the gun or back. It first sets the intermediate offset and
	/// lift so Update starts moving the camera, then waits 0.25 × slowMoFactor scaled seconds.
	/// After that it swaps which meshes render, mirrors the clip indicator, turns the camera 180
	/// degrees about y and sets the final offset. movingToOtherSide stays set for another 0.2 s.
	/// </summary>
	public IEnumerator ToggleOtherSide()
	{
		movingToOtherSide = true;
	   if (viewNormal == true )
	   {
	   viewNormal = false;
	   
	   viewDifferentOffset = 1.72f;
	   viewHeightJumpOffset = 0.175f;
	   
	   yield return new WaitForSeconds(0.25f*slowMoFactor);
	   
	   gunBack.renderer.enabled=true;
	   gunBody.renderer.enabled=false;
	   slide.renderer.enabled=true;
	   // From this side the slide, the gun back and the other-side pieces stay visible, while the
	   // chamber and inner barrel are hidden.
	   chamber.renderer.enabled=false;
	   
	   innerBarrel.renderer.enabled=false;
	   magazineOtherSide.renderer.enabled=true;
	   Magazine.renderer.enabled=false;
		
		
		stockPiece1.renderer.enabled=false;
		stockPiece2.renderer.enabled=false;
		stockPiece1OtherSide.renderer.enabled=true;
		stockPiece2OtherSide.renderer.enabled=true;
		
		if (silenceActive){
			silencerOS.renderer.enabled=true;
			silencer.renderer.enabled=false;
		} 
		
		// A negative x scale mirrors the clip indicator for the reversed view; the return branch
		// sets it positive again.
		Vector3 clipScale = clipIndicator.transform.localScale;
		clipScale.x=-0.0583f;
		clipIndicator.transform.localScale = clipScale;
		
		if (isTutorialOn)
		{
		// Runs the current step again so the arrow and trigger hints are placed for the new side.
		TutorialStep(tutorialStep);
		}
		
		Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
		cameraAngles.y = 180;
		mainCamera.transform.localEulerAngles = cameraAngles;
		viewDifferentOffset = 3.4f;
		viewHeightJumpOffset = 0;
	
		yield return new WaitForSeconds(0.2f);
		movingToOtherSide = false;
	   } else {
	   viewNormal = true;
	   
	   viewDifferentOffset = 1.72f;
	   viewHeightJumpOffset = 0.175f;
	   
	   yield return new WaitForSeconds(0.25f*slowMoFactor);
	   
	   gunBack.renderer.enabled=false;
	   gunBody.renderer.enabled=true;
	   slide.renderer.enabled=true;
	   chamber.renderer.enabled=true;
	   innerBarrel.renderer.enabled=true;
	   magazineOtherSide.renderer.enabled=false;
	   Magazine.renderer.enabled=true;
		
		
		stockPiece1.renderer.enabled=true;
		stockPiece2.renderer.enabled=true;
		stockPiece1OtherSide.renderer.enabled=false;
		stockPiece2OtherSide.renderer.enabled=false;
		
		if (silenceActive){
			silencer.renderer.enabled=true;
			silencerOS.renderer.enabled=false;
		}
		
		if (isTutorialOn)
		{
		TutorialStep(tutorialStep);
		}
		
		
		Vector3 normalClipScale = clipIndicator.transform.localScale;
		normalClipScale.x=0.0583f;
		clipIndicator.transform.localScale = normalClipScale;
		
		
		Vector3 normalCameraAngles = mainCamera.transform.localEulerAngles;
		normalCameraAngles.y = 0;
		mainCamera.transform.localEulerAngles = normalCameraAngles;
		
		viewDifferentOffset = 0;
		viewHeightJumpOffset = 0;
		
		yield return new WaitForSeconds(0.2f);
		movingToOtherSide = false;
	   
	   }
	
	
	}
	
	//CHECK SETTINGS MENU
	public void CheckSettings()
	{
	
		// Outside the accessories panel, the settings button only opens the menu; closing is left
		// to CheckCloseSettings. Inside the panel, the settings tab goes back to the settings
		// options through backToSettings.
		if (!isAccessoriesMenu)
		{
		if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
		{
			StartCoroutine(ToggleSettings());
		}
		}
		
		if (isAccessoriesMenu)
		{
			if (GUIControlSettingsTab.guiTexture.HitTest(fingerPos) )
		{
			backToSettings = true;
			StartCoroutine(ToggleSettings());
		}
		
		}
		
	
	}
	
	
	/// <summary>
	/// Handles four transitions: closed to settings, settings to closed, accessories to closed, and
	/// accessories back to settings when backToSettings is set. isBusy is held for one frame, which
	/// blocks firing and keeps CheckSettings from toggling again on the same press.
	/// </summary>
	public IEnumerator ToggleSettings()
	{
		  isBusy = true;
		
			
			
		  if (isSettingsMenu)
		  {
			if (isAccessoriesMenu && !backToSettings)
			{
			audio.PlayOneShot(menuSound1);
			isSettingsMenu=false;
			isAccessoriesMenu = false;
			
			accessoriesMenuGUI.guiTexture.enabled=false;
			silencerAttachedGUI.guiTexture.enabled=false;
		
			isSettingsMenu=false;
			GUISettingsButton.guiTexture.texture = settingsButtonInactiveGUI;
			settingsMenuGUI.guiTexture.enabled=false;
			slowMoGUI.guiTexture.enabled=false;
			unlimitedAmmoGUI.guiTexture.enabled=false;
			thumbstickControlGUI.guiTexture.enabled = false;
			otherSideGUI.guiTexture.enabled=true;
			topMenuGUI.guiTexture.enabled=false;
			
			
			
			}
			else if (isAccessoriesMenu && backToSettings)
			{
			
			// Going back to settings clears backToSettings, so the next toggle from the
			// accessories panel closes the menu instead.
			audio.PlayOneShot(menuSound2);
			isSettingsMenu=true;
			isAccessoriesMenu = false;
			
			
			silencerAttachedGUI.guiTexture.enabled=false;
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled=true;
			accessoriesMenuGUI.guiTexture.enabled=false;
			slowMoGUI.guiTexture.enabled=true;
			unlimitedAmmoGUI.guiTexture.enabled=true;
			thumbstickControlGUI.guiTexture.enabled = true;
			otherSideGUI.guiTexture.enabled=false;
			topMenuGUI.guiTexture.enabled=true;
			backToSettings = false;
			// Opening the settings view turns the tutorial off; the closed-to-settings path below
			// does the same.
			if (isTutorialOn)
		{
		ToggleTutorialObjects();}
			
			}
			else
			{
			
			audio.PlayOneShot(menuSound1);
			isSettingsMenu=false;
			GUISettingsButton.guiTexture.texture = settingsButtonInactiveGUI;
			settingsMenuGUI.guiTexture.enabled=false;
			slowMoGUI.guiTexture.enabled=false;
			unlimitedAmmoGUI.guiTexture.enabled=false;
			thumbstickControlGUI.guiTexture.enabled = false;
			otherSideGUI.guiTexture.enabled=true;
			topMenuGUI.guiTexture.enabled=false;
			}
			
		  }
		  else
		  {
			audio.PlayOneShot(menuSound2);
			isSettingsMenu=true;
			
			isAccessoriesMenu = false;
			
			silencerAttachedGUI.guiTexture.enabled=false;
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled=true;
			accessoriesMenuGUI.guiTexture.enabled=false;
			slowMoGUI.guiTexture.enabled=true;
			unlimitedAmmoGUI.guiTexture.enabled=true;
			thumbstickControlGUI.guiTexture.enabled = true;
			otherSideGUI.guiTexture.enabled=false;
			topMenuGUI.guiTexture.enabled=true;
			
			if (isTutorialOn)
		{
		ToggleTutorialObjects();
		
		}
			
		  }
		
		  yield return null;
		  isBusy = false;
		
		
	}
	
	/// <summary>
	/// &amp;&amp; binds tighter than ||. The menu therefore closes on a press outside the settings
	/// panel while the menu is open, unless the press is on the gun-select control, or on a press
	/// on the close control at any time.
	/// </summary>
	public void CheckCloseSettings()
	{
	
		if (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
		{
			 StartCoroutine(ToggleSettings());
		}
	
	}
	
	
	#region TUTORIAL
	

	
	public void CheckTutorial()
	{
	
		if (GUITutorialButton.guiTexture.HitTest(fingerPos))
		{
		ToggleTutorialObjects();
		Debug.Log ("Tutorial");
		
	
		}
	
	}
	
	
	/// <summary>
	/// Turning the tutorial on first leaves slow motion, then shows the current step. Turning it
	/// off hides the text and arrow and fades out the trigger and slide hints.
	/// </summary>
	public void ToggleTutorialObjects()
	{
	if (!isTutorialOn)
	{
		if (isSlowMo)
		{
		SlowMo();
		}
	isTutorialOn = true;
	tutorialText.guiTexture.enabled = true;
	GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
	
	TutorialStep(tutorialStep);
	
	}else{
	isTutorialOn = false;
	tutorialText.guiTexture.enabled = false;
	TutorialArrow.guiTexture.enabled = false;
	GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
	
	if (TutorialTrigger.enabled)
	{
	StartCoroutine(FadeOut(TutorialTrigger));
	}
	
	if (TutorialSlide.enabled)
	{
	StartCoroutine(FadeOut(TutorialSlide));
	}
	}
	}
	
	/// <summary>
	/// Moves the arrow toward arrowDestination about every 0.016 s while step 1 is shown and the
	/// tutorial is on. TutorialStep(1) puts the arrow back at its start, so each return to step 1
	/// replays the sweep, and arrowAnimating prevents a second loop.
	/// </summary>
	public IEnumerator AnimateArrow()
	{
	TutorialArrow.guiTexture.enabled = true;
	Transform arrowTransform = null;
	arrowTransform = TutorialArrow.transform;
	arrowAnimating = true;
	while (tutorialStep == 1 && isTutorialOn){
		Vector3 arrowPosition = arrowTransform.position;
		arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime*4/slowMoFactor);
		arrowTransform.position = arrowPosition;
		yield return new WaitForSeconds(0.016f);
	}
	arrowAnimating = false;
	}

	
	#endregion TUTORIAL
	
	
	/// FIRE FUNCTION
	
	
	public void CheckFireButton()
	{
	// Outside the AutoFireHold window, a press snapshots the tap reference so that holding the
	// button keeps auto fire going. Inside the window the snapshot is not refreshed. Example: a
	// release makes the counter 6 while the snapshot is still 5, so the new shot's timer sees a
	// mismatch and fires only once.
	if (GUIFireButton.guiTexture.HitTest(fingerPos))
	{
		if (!autoFireHold)
		{
		currentTapReference = triggerTapReference;
		}
	triggerHeldDown = true;
	if (isBusy==false && isFiring == false)
	{
		FireFromButton();
		}
	
	}
	}
	
	/// <summary>
	/// Opens the window after a release: 0.11 scaled seconds normally. In slow motion,
	/// Time.timeScale is raised to 0.5 for 0.0455 scaled seconds (0.091 s real), then set back to
	/// 0.25.
	/// </summary>
	public IEnumerator AutoFireHold() 
	{
		
		autoFireHold = true;
		if (isSlowMo)
		{
		
		Time.timeScale = 0.5f;
		yield return new WaitForSeconds(0.0455f);
		Time.timeScale = 0.25f;
		}else
		{
		yield return new WaitForSeconds(0.11f);
		}
		autoFireHold = false;
	}
	
	
	/// <summary>
	/// Firing path shared by the fire button and shakes. With the bolt ready and the stock still,
	/// it fires through PrepFireGun; with the bolt closed, it clicks; if the bolt is ready but the
	/// stock is moving, nothing fires. triggerHold then sets isFiring for 0.2 s.
	/// </summary>
	public void FireFromButton()
	{
	print ("Player Touched the GuiFireButton");
	
	if (!isBusy)
		{
		if (isOpen==true && !stockMoving)
		{
			PrepFireGun();
		} else if (isOpen==false)
		{
		audio.PlayOneShot(emptyClick);}
		if (unlimitedAmmo && needsBump)
		{
		chambered = false;
		}
	StartCoroutine(triggerHold());
	
	
	}

	GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
	}
	
	/// <summary>
	/// One auto-fire step. 0.1 scaled seconds after a shot (0.4 s real in slow motion) it fires
	/// again if no release has happened since the pull, which gives 10 rounds per scaled second.
	/// </summary>
	public IEnumerator ConstantFireTimer()
	{
	yield return new WaitForSeconds(0.1f);
	if (triggerTapReference == currentTapReference)
	{
	CheckAutoFire();
	}
	
	}
	
	/// <summary>
	/// While the trigger is held, fires the chambered round and schedules the next step. With ammo
	/// at 1, PrepFireGun fires and takes the count to 0. The next step still sees chambered set, so
	/// it fires once more at 0 and clears the flag. The step after that closes the bolt on empty
	/// with FireEmpty and clears isOpen.
	/// </summary>
	public void CheckAutoFire()
	{
	if (triggerHeldDown == true  )
	{
	if ( chambered == true  )
	{
	FireGun();
	StartCoroutine(ConstantFireTimer());
	if (ammo==0){
	chambered=false;
	}
	if (ammo>0){
	ammo -=1; 
	UpdateClip();
	}
	if (unlimitedAmmo && needsBump )
	{
		chambered = false;
	}
	
	
	}
	else{
	chamber.renderer.enabled = true;
	gunBody.animation.Play("FireEmpty");
	audio.PlayOneShot(letGo);
	slideCalc = 0;
	hammerSoundHasTriggered = false;
	isOpen = false;
	}
	} 
	
	}
	
	
	/////RELOAD FUNCTION 
	
	
	public void CheckReloadButton()
	{
	
	// Reload is refused while needsBump is set.
	if (GUIControlReload.guiTexture.HitTest(fingerPos) && !needsBump)
	{
		cameraControlScript.SetNavigate(false);
		StartCoroutine(Reload());
	}
	}
	
	
	
	/// <summary>
	/// Runs only when neither busy nor firing, and isBusy blocks firing until it ends. With no
	/// replacement magazine on screen, it plays the full out-and-in sequence (0.8 s plus 0.46 s);
	/// with one on screen, it inserts that magazine in 0.4 s. Either way it resets every magazine
	/// flag, refills to 32 and sets the tutorial step from the bolt state.
	/// </summary>
	public IEnumerator Reload()
	{
	gettingAmmo = true;
	
	
	if (isBusy == false && isFiring == false)
	{
	isBusy=true;
	ammo = 0;
	
	if (newAmmoOnScreen == false)
	{
	gunBody.animation.Rewind("ClipOut");
	gunBody.animation.Play("ClipOut");
	audio.PlayOneShot(reload1);
	
	yield return new WaitForSeconds(0.8f);
		
	magazineBullet.renderer.enabled = true;
	
	gunBody.animation.Rewind("ClipIn");
	gunBody.animation.Play("ClipIn");
	
	yield return new WaitForSeconds(0.46f);
	
	audio.PlayOneShot(reload2);
	} else
	{
	
		gunBody.animation.Rewind("InsertClipAuto");
		gunBody.animation.Play("InsertClipAuto");
		
		yield return new WaitForSeconds(0.4f);
		
		audio.PlayOneShot(reload2);
	}
	newAmmoOnScreen = false;
	ammoOnscreen = true;
	ammoNeedsGuiding= false;
	newAmmoTouchedOnce = false;
	ammoAttached = true;
	Magazine.active = true;
	isBusy=false;
	ammo = 32;
	UpdateClip();
	if (!isOpen)
	{
	TutorialStep(1);
	}
	else{
	TutorialStep(3);
	}
	
	}
	gettingAmmo = false;
	}
	
	/////// GET NEW AMMO
	
	public IEnumerator GetNewAmmo()
	{
	// Offers a replacement magazine. After 1 s the ClipAppear animation plays, and 0.5 s later
	// newAmmoOnScreen lets SlideTouch drag it.
	gettingAmmo = true;
	audio.PlayOneShot(reload3);
	
	clipIndicator.guiTexture.enabled = true;
	
	yield return new WaitForSeconds(1);
	
	magazineBullet.renderer.enabled = true;
	
	gunBody.animation.Play("ClipAppear");
	
	
	
	yield return new WaitForSeconds(0.5f);
	
	newAmmoOnScreen = true;
	
	ammoNeedsGuiding = true;
	
	 gettingAmmo = false;
	
	
	}
	
	
	/////// SOUND CHANGE TO MATCH SILENCER
	
	public void SoundChange(){
	// Flash cycles through soundMaker, so pointing the first four slots at one source switches the
	// shot sound. With every slot on one source, each shot stops and restarts that source.
	if (silenced)
	{
	soundMaker[0] = silencedSound;
	soundMaker[1] = silencedSound;
	soundMaker[2] = silencedSound;
	soundMaker[3] = silencedSound;
	} else{
	soundMaker[0] = fireSound;
	soundMaker[1] = fireSound;
	soundMaker[2] = fireSound;
	soundMaker[3] = fireSound;
	
	}
	
	}
	
	
	///// BUMP
	
	public IEnumerator Bump()
	{
	    // Refills to 32 and plays the bump animation, using the slide-locked variant while topLock
	    // is set.
	    ammo = 32;
	    UpdateClip();
		audio.PlayOneShot(reload3);
		
		Debug.Log ("Bumped");
		if (!topLock)
		{
		gunBody.animation.Rewind("Bump");
		gunBody.animation.Play("Bump");
		} else
		{
		gunBody.animation.Rewind("BumpToplock");
		gunBody.animation.Play("BumpToplock");
		}
		
		yield return new WaitForSeconds(0.3f);
	}
	
	
	
	
	
	//COROUTINE THAT CHECKS COLLIDERS
	
	public IEnumerator CheckColliders()
	{
	// Handles one press on a 3D control found by a raycast reaching 5 units from the touch: the
	// stock toggle, the magazine release and, when not zoomed in, the trigger. Nothing happens
	// while a shot is in progress.
	if (!isFiring)
	{
	Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
	RaycastHit hit;
	if (Physics.Raycast (ray, out hit, 5)) {
	Transform objecthit = hit.transform;
		if (hit.collider.name == "StockControl")
		{
		// Whichever stock branch runs sets varStock to 1, so the collapse check below cannot undo
		// an extend started by the same press, even after the yield.
		var varStock = 0;
		
		if (varStock == 0 && stockState==0 && !isFiring)
		{
		stockMoving = true;
		gunBody.animation.Play("StockExtend");
		gunBody.animation.Rewind("StockExtend");
		audio.PlayOneShot(stockExtendSound);
		varStock = 1;
		stockState = 1;
		
		stockActive = true;
		stockOffsetCamera = 0.122f;
		cameraControlScript.stockOffset = -0.2f;
		cameraControlScript.stockOffsetOut = -0.153f;
		cameraControlScript.stockActive = true;
		
		// Extending from normal view pulls the camera out with StockZoom. From zoomedIn, Zoom
		// moves to the stock's zoomed-out view.
		if (!zoomedIn && !zoomedOut)
		{
		StartCoroutine(StockZoom());
		}
		
		if (zoomedIn)
		{
		StartCoroutine(Zoom());
		}
		
		if (silenceActive)
		{
		cameraControlScript.moveTouchPad.StartCoroutine( cameraControlScript.moveTouchPad.FlashGUI() );
		}
		// stockMoving blocks firing until the 0.545 s extend clip has played.
		yield return new WaitForSeconds(0.545f);
		stockMoving = false;
		
		}
		if (varStock == 0 && stockState==1 && !isFiring)
		{
		stockMoving = true;
		audio.PlayOneShot(stockCollapseSound);
		gunBody.animation.Play("StockCollapse");
		gunBody.animation.Rewind("StockCollapse");
		varStock = 1;
		stockState = 0;
		
		stockActive = false;
		stockOffsetCamera = 0;
		cameraControlScript.stockOffset = 0;
		cameraControlScript.stockOffsetOut = 0;
		cameraControlScript.stockActive = false;

		// Collapsing without a silencer restores the plain view. With a silencer and zoomedOut,
		// ReturnCamera moves to the silencer-only offset.
		if (!silenceActive)
		{
		if (!zoomedIn && !zoomedOut)
		{
		cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
		StartCoroutine(ReturnCamera());
		}
		
		if (zoomedOut)
		{
		StartCoroutine(Zoom());
		}
		if (zoomedIn)
		{
		StartCoroutine(Zoom());
		}
		}
		
		if (silenceActive && zoomedOut)
		{
		StartCoroutine(ReturnCamera());
		}
		
		yield return new WaitForSeconds(0.5f);
		stockMoving = false;
		
		}
		
		
		
		
		
		}
		if (hit.collider.name == "MagazineReleaseControl")
		{
		StartCoroutine(Reload());
		}
		// Tapping the trigger collider when not zoomed in fires like the fire button. When zoomed
		// in, the trigger is dragged in SlideTouch instead.
		if (hit.collider.name == "TriggerControl" && !zoomedIn && !stockMoving)
		{
		triggerHeldDown=true;
		
		cameraControlScript.SetNavigate(false);
		if (!autoFireHold)
		{
		currentTapReference=triggerTapReference;
		}
		if (isBusy==false)
		{
		if (isOpen==true && !stockMoving)
		{
			PrepFireGun();
		} else
		{
		audio.PlayOneShot(emptyClick);}
		if (unlimitedAmmo && needsBump)
		{
		chambered = false;
		}
		StartCoroutine(triggerHold());
		}
	}
	}
	}
	
	}
	
	
	
	/// <summary>
	/// Fires the first round of a pull. At 0 rounds the bolt closes on empty: FireEmpty plays, and
	/// chambered, isOpen and the slide state are reset. Otherwise, with the bolt ready, it
	/// chambers, fires, starts the auto-fire timer and takes one round from the count.
	/// </summary>
	public void PrepFireGun() 
	{
		if (ammo == 0)
		{
		chambered = false;
		chamber.renderer.enabled = true;
		gunBody.animation.Play("FireEmpty");
		
		audio.PlayOneShot(letGo);
		slideCalc = 0;
		hammerSoundHasTriggered = false;
		isOpen = false;
		}
		if (ammo > 0 && isOpen)
		{
		chambered = true;
		FireGun();
		StartCoroutine(ConstantFireTimer());
		if (ammo==0){
		chambered=false;
		}
		if (ammo>0){
		ammo -=1; 
		UpdateClip();
		}
		}
	}
	
	/// <summary>
	/// The visual and audio part of a shot: it picks Fire or FireStock, ejects a shell and triggers
	/// the muzzle flash and sound. It does not change the count.
	/// </summary>
	public void FireGun()
	{
	if (isTutorialOn && !firstBulletFired)
	{
	firstBulletFired = false;
	StartCoroutine(FadeOut(TutorialTrigger));
	}
	chamber.renderer.enabled = true;
	
	if (ammo==0)
	{
	TutorialStep(4);
	}
	
	if (stockActive)
	{
	gunBody.animation.Rewind("FireStock");
	gunBody.animation.Play("FireStock");}
	else
	{
	gunBody.animation.Rewind("Fire");
	gunBody.animation.Play("Fire");
	}
	StartCoroutine(EjectShell()); 
	Flash(); 
	}
	
	
	/// <summary>
	/// After 0.065 s, launches the next pooled shell. The index runs from 1 to 14 round-robin: 13 %
	/// 14 + 1 = 14 and 14 % 14 + 1 = 1. The landing sound follows 0.5 to 1.0 s later in 0.1 s
	/// steps, since Random.Range on ints excludes its upper bound of 6.
	/// </summary>
	public IEnumerator EjectShell()
	{
	yield return new WaitForSeconds(0.065f);
	GameObject ejectedShell = null;
	if (ejectShellReference == 1)
	{
	ejectedShell = shell1;
	} else if (ejectShellReference == 2)
	{
	ejectedShell = shell2;
	} else if (ejectShellReference == 3)
	{
	ejectedShell = shell3;
	}
	else if (ejectShellReference == 4)
	{
	ejectedShell = shell4;
	}
	else if (ejectShellReference == 5)
	{
	ejectedShell = shell5;
	}
	else if (ejectShellReference == 6)
	{
	ejectedShell = shell6;
	}
	else if (ejectShellReference == 7)
	{
	ejectedShell = shell7;
	}
	else if (ejectShellReference == 8)
	{
	ejectedShell = shell8;
	}
	else if (ejectShellReference == 9)
	{
	ejectedShell = shell9;
	}
	else if (ejectShellReference == 10)
	{
	ejectedShell = shell10;
	}
	else if (ejectShellReference == 11)
	{
	ejectedShell = shell11;
	}
	else if (ejectShellReference == 12)
	{
	ejectedShell = shell12;
	}
	else if (ejectShellReference == 13)
	{
	ejectedShell = shell13;
	}
	else if (ejectShellReference == 14)
	{
	ejectedShell = shell14;
	}
	ejectedShell.active = true;
	ejectedShell.animation.Rewind("Eject");
	ejectedShell.animation.Play("Eject");
	ejectShellReference %= 14;
	ejectShellReference += 1;
	
	int randSpin;
	if (isSlowMo)
	{
	randSpin = Random.Range(0, 0);
	}
	else
	{
	randSpin = 0;
	}
	StartCoroutine(ShellSpin(ejectedShell, randSpin));
	
	int randWaitTime = Random.Range(0, 6);
	float waitTime = randWaitTime;
	waitTime /= 10;
	
	 yield return new WaitForSeconds(0.5f + waitTime);

	// Stop then Play restarts a source that is still playing. Sources are used in turn, so up to
	// shellSoundMaker.Length landing sounds can overlap.
	shellSoundMaker[shellSoundEmitter].Stop();
	shellSoundMaker[shellSoundEmitter].Play();
	shellSoundEmitter += 1;
	if (shellSoundEmitter==shellSoundMaker.Length){
		shellSoundEmitter = 0;
	}
	}
	
	/// <summary>
	/// Plays the spin from a sprite sheet with 8 columns (u step 0.125) and rows 0.0625 apart. The
	/// first eight rows advance the column by 1 + fast, so a fast of 1 shows every other frame; six
	/// more rows then show every frame. Each frame lasts animationFrameTime. With fast at 0 that is
	/// 64 + 48 = 112 frames, about 1.8 s at 0.016.
	/// </summary>
	public IEnumerator ShellSpin(GameObject shell, int fast)
	{
	    yield return new WaitForSeconds(0.02f);
	    for(float j =0; j < 8; j +=1)
		{
			for (float i =0; i < 8; i = i + 1 + fast )
			{
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,j*-0.0625f));
			yield return new WaitForSeconds(animationFrameTime);
			}
		}
		for(float j2 =0; j2 < 6; j2 +=1)
		{
			for (float i2 =0; i2 < 8; i2 +=1 )
			{
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i2,j2*-0.0625f));
			yield return new WaitForSeconds(animationFrameTime);
			}
		}
	
	}
	
	/// <summary>
	/// Spins a shell by alternating sheet rows 0 and -0.125 for each column, then rows -0.25 and
	/// -0.375, repeating the pair of passes twice.
	/// </summary>
	public IEnumerator ShellSpinFast(GameObject shell)
	{
	    float i = 0;
	    
	    for(int x =0; x < 2; x +=1)
		{
		    for (i =1; i < 8; i +=1 )
			{
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,0));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,-0.125f));
			yield return new WaitForSeconds(animationFrameTime);
			}
			for (float i2 =1; i2 < 8; i2 +=1)
			{
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i2,-0.25f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i2,-0.375f));
			yield return new WaitForSeconds(animationFrameTime);
			}
		}
		yield return new WaitForSeconds(0.02f);
		for (float i3 =1; i3 < 32; i3 +=1 )
			{
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.0625f*i,0));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.0625f*i,-0.0625f));
			yield return new WaitForSeconds(animationFrameTime);
			}
	
	}
	
	/// <summary>
	/// Shows the texture for the current count; a count of 0 also hides the round visible on top of
	/// the magazine. A count outside 0 to 32 leaves the texture as it was. With unlimited ammo a
	/// count of 1 is reset to 32, while the indicator keeps showing 1 until the next update.
	/// </summary>
	public void UpdateClip() 
	{
	if (ammo == 0 )
		{
		clipIndicator.guiTexture.texture = ammo0;
		magazineBullet.renderer.enabled = false;}
		else if (ammo == 1 )
		{
		clipIndicator.guiTexture.texture = ammo1;
		if (unlimitedAmmo)
		{
		ammo = 32;
		}
		}
		else if (ammo == 2 )
		clipIndicator.guiTexture.texture = ammo2;
		else if (ammo == 3 )
		clipIndicator.guiTexture.texture = ammo3;
		else if (ammo == 4 )
		clipIndicator.guiTexture.texture = ammo4;
		else if (ammo == 5 )
		clipIndicator.guiTexture.texture = ammo5;
		else if (ammo == 6 )
		clipIndicator.guiTexture.texture = ammo6;
		else if (ammo == 7 )
		clipIndicator.guiTexture.texture = ammo7;
		else if (ammo == 8 )
		clipIndicator.guiTexture.texture = ammo8;
		else if (ammo == 9 )
		clipIndicator.guiTexture.texture = ammo9;
		else if (ammo == 10 )
		clipIndicator.guiTexture.texture = ammo10;
		else if (ammo == 11 )
		clipIndicator.guiTexture.texture = ammo11;
		else if (ammo == 12 )
		clipIndicator.guiTexture.texture = ammo12;
		else if (ammo == 13 )
		clipIndicator.guiTexture.texture = ammo13;
		else if (ammo == 14 )
		clipIndicator.guiTexture.texture = ammo14;
		else if (ammo == 15 )
		clipIndicator.guiTexture.texture = ammo15;
		else if (ammo == 16 )
		clipIndicator.guiTexture.texture = ammo16;
		else if (ammo == 17 )
		clipIndicator.guiTexture.texture = ammo17;
		else if (ammo == 18 )
		clipIndicator.guiTexture.texture = ammo18;
		else if (ammo == 19 )
		clipIndicator.guiTexture.texture = ammo19;
		else if (ammo == 20 )
		clipIndicator.guiTexture.texture = ammo20;
		else if (ammo == 21 )
		clipIndicator.guiTexture.texture = ammo21;
		else if (ammo == 22 )
		clipIndicator.guiTexture.texture = ammo22;
		else if (ammo == 23 )
		clipIndicator.guiTexture.texture = ammo23;
		else if (ammo == 24 )
		clipIndicator.guiTexture.texture = ammo24;
		else if (ammo == 25 )
		clipIndicator.guiTexture.texture = ammo25;
		else if (ammo == 26 )
		clipIndicator.guiTexture.texture = ammo26;
		else if (ammo == 27 )
		clipIndicator.guiTexture.texture = ammo27;
		else if (ammo == 28 )
		clipIndicator.guiTexture.texture = ammo28;
		else if (ammo == 29 )
		clipIndicator.guiTexture.texture = ammo29;
		else if (ammo == 30 )
		clipIndicator.guiTexture.texture = ammo30;
		else if (ammo == 31 )
		clipIndicator.guiTexture.texture = ammo31;
		else if (ammo == 32 )
		clipIndicator.guiTexture.texture = ammo32;
	}
	
	/// <summary>
	/// Shows the muzzle flash, restarts its animation at frame 0 and plays the shot on the next
	/// soundMaker source, wrapping to index 0 at the end of the array.
	/// </summary>
	public void Flash()
	{
	newMuzzleFlash.active = true;
	newMuzzleAnimationScript.animationIndex = 0;
	soundMaker[soundEmitter].Stop();
	soundMaker[soundEmitter].Play();
	soundEmitter+= 1;
    if(soundEmitter == soundMaker.Length)
	{
		soundEmitter = 0;
	}
	}
	

	
	/// <summary>
	/// Throws out an unfired round when the slide is pulled with one chambered. It picks the next
	/// of seven pooled bullets round-robin and shifts the bullet's texture to the part of the sheet
	/// starting at v 0.5. In slow motion, Random.Range(0, 2) may make the first spin phase skip
	/// every other frame.
	/// </summary>
	public IEnumerator EjectBullet()
	{
	GameObject ejectedBullet = null;
	if (ejectBulletReference == 1)
	{
	ejectedBullet = bullet1;
	} else if (ejectBulletReference == 2)
	{
	ejectedBullet = bullet2;
	} else if (ejectBulletReference == 3)
	{
	ejectedBullet = bullet3;
	}
	else if (ejectBulletReference == 4)
	{
	ejectedBullet = bullet4;
	}
	else if (ejectBulletReference == 5)
	{
	ejectedBullet = bullet5;
	}
	else if (ejectBulletReference == 6)
	{
	ejectedBullet = bullet6;
	}
	else if (ejectBulletReference == 7)
	{
	ejectedBullet = bullet7;
	}
	ejectedBullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,0.5f));
	ejectedBullet.active = true;
	ejectedBullet.animation.Rewind("Eject");
	ejectedBullet.animation.Play("Eject");
	ejectBulletReference %= 7;
	ejectBulletReference += 1;
	int randSpin = 0;
	if (isSlowMo)
	{
	randSpin = Random.Range(0, 2);
	}
	StartCoroutine(BulletSpin(ejectedBullet, randSpin));
	
	int randWaitTime = Random.Range(0, 6);
	float waitTime = randWaitTime;
	waitTime /= 10;
	yield return new WaitForSeconds(0.5f + waitTime);
	audio.PlayOneShot(shellFull);
	
	}
	
	/// <summary>
	/// Walks the sheet like ShellSpin, offset by 0.5 in v. The second phase steps two columns at a
	/// time, giving 6 rows of 4 frames.
	/// </summary>
	public IEnumerator BulletSpin(GameObject bullet, int fast)
	{
	    yield return new WaitForSeconds(0.02f);
	    for(float j =0; j < 8; j +=1)
		{
			for (float i =0; i < 8; i = i + 1 + fast )
			{
			bullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,0.5f + j*-0.0625f));
			yield return new WaitForSeconds(animationFrameTime);
			}
		}
		for(float j2 =0; j2 < 6; j2 +=1)
		{
			for (float i2 =0; i2 < 8; i2 += 2 )
			{
			bullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i2,0.5f + j2*-0.0625f));
			yield return new WaitForSeconds(animationFrameTime);
			}
		}
	
	
	
	}
	
	/// <summary>
	/// Marks a trigger pull as in progress for 0.2 scaled seconds; see isFiring for what it blocks
	/// meanwhile.
	/// </summary>
	public IEnumerator triggerHold()
	{
	isFiring=true;
	
	yield return new WaitForSeconds(0.2f* 1);
	isFiring=false;
	}
	
	/// <summary>
	/// A shorter variant of triggerHold that lasts 0.08 s.
	/// </summary>
	public IEnumerator SlowTriggerHold()
	{
	isFiring=true;
	yield return new WaitForSeconds(0.08f * 1);
	isFiring=false;
	}
	
	
	
	
	
	public void SetFilteredTexture(Texture2D newTexture)
	{
	
	
	}
	
	public void CheckSlide()
	{
		
	
	
	
	}
	
	public void ToggleFilteredTexture()
	{
	
	}
	
	
	/// <summary>
	/// Per-frame drag handler: one raycast from the touch, then slide, magazine or (when zoomed in)
	/// trigger dragging, depending on which collider was hit.
	/// </summary>
	public IEnumerator SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast (ray, out hit, 5)) {
		
			if (hit.collider.name == "SlideControl" && !movingToOtherSide)
		{
		cameraControlScript.SetNavigate(false);
			// The first frame of a drag records the touch x, and later frames move the slide by
			// the finger's travel from there. Example: with rest position R, a finger moved 0.09
			// back gives slideCalc R - 0.09.
			if (!slideOffsetCalc)
			{
			if (isOpen)
			chamber.renderer.enabled = false;
				slideOffset = hit.point.x;
				slideOffsetCalc = true;
				
			
			}
			slideCalc = slideReturnPosition + hit.point.x - slideOffset;
			slideCalc2 = chamberReturnPosition + hit.point.x - slideOffset;
			
			// Pushing the slide forward past 0.052 latches topLock once, and the excess over 0.05
			// is subtracted from later readings. Example: a reading of 0.06 stores an offset of
			// 0.01, so that same reading afterwards gives 0.05.
			if (slideCalc > 0.052f && topLockOffset ==0 )
			{
				topLock = true;
				print ("TopLocked!!!");
				topLockOffset = slideCalc -0.05f;
			}
			
			if (topLock)
			{
				slideCalc = slideCalc - topLockOffset;
			}
			
			// The slide only moves inside (-0.052, rest), but the threshold checks in Update still
			// read slideCalc outside that range.
			if (slideCalc > -0.052f && slideCalc < slideReturnPosition)
			{
			Vector3 slidePosition = slide.transform.position;
			slidePosition.x = slideCalc;
			slide.transform.position = slidePosition;
			Vector3 chamberPosition = chamber.transform.position;
			chamberPosition.x = slideCalc2;
			chamber.transform.position = chamberPosition;
			}
		userSliding = true;
		gunBody.animation.wrapMode = WrapMode.Once;
		
		
		}
		
	if (hit.collider.name == "MagazineControl" && !zoomedIn)
			{
			// First frame of a magazine drag: record the touch, turn off the other colliders and
			// enlarge this one so the ray keeps hitting it.
			if (!ammoControlTouched){
			ammoControlTouched = true;
			ammoControlOriginalPosition = hit.point.y;
			ammoControlOriginalPositionX = hit.point.x;
			otherColliders.SetActiveRecursively(false);
			if (newAmmoOnScreen)
					{
					newAmmoTouchedOnce = true;
					}
			magazineBoxCollider.size = new Vector3(0.3f,0.3f,0.05f);
			}
			
			ammoControlCurrentPosition = hit.point.y;
			ammoControlCurrentPositionX = hit.point.x;
			
			// Finger travel is multiplied by 10 in y and by -10 in x to give the magazine's local
			// offsets.
			ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10;
			ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX) * -10;
		
			if (ammoAttached == true && !ammoAttaching)
			{
			// A seated magazine only moves downward. An offset below -0.44, a pull of more than
			// 0.044 in world y, detaches it and empties the count; for example, a 0.05 pull gives
			// -0.5.
			if (ammoControlOffset <= 0)
			{
			Vector3 pulledAmmoPosition = ammoTransform.localPosition;
			pulledAmmoPosition.y = ammoCrateReturnPosition + ammoControlOffset;
			ammoTransform.localPosition = pulledAmmoPosition;
			}
			
			if (ammoControlOffset < -0.44f && ammoAttached)
			{
			ammoAttached = false;
			ammo = 0;
			audio.PlayOneShot(reload1);
			}
			} else
			{
			if (ammoOnscreen && !ammoAttaching && !ammoAttached)
			{
			Vector3 draggedAmmoPosition = ammoTransform.localPosition;
			draggedAmmoPosition.y = ammoCrateReturnPosition + ammoControlOffset;
			ammoTransform.localPosition = draggedAmmoPosition;
			
			}
			
			// A replacement magazine follows the finger from its start point and tilts with its x:
			// angle = clamp((x + 2.2) × -16, -48, 16). At x -3.191 that is about 15.9 degrees, and
			// at x -1.2 it is -16.
			if (newAmmoOnScreen)
			{
			ammoTransform.localPosition = newAmmoReturnPosition + new Vector3(ammoControlOffsetX,ammoControlOffset,0);
			Vector3 ammoAngles = ammoTransform.localEulerAngles;
			ammoAngles.z = Mathf.Clamp(((ammoTransform.localPosition.x + 2.2f) * -16), -48, 16);
			ammoTransform.localEulerAngles = ammoAngles;
			
			Vector3 ammoPosition = ammoTransform.localPosition;
			// Dropping it with x in (-1.5, -1) and y in (-3.6, -3.2) seats it: InsertClip plays,
			// the count refills to 32 and every magazine flag returns to the attached state.
			if (ammoPosition.x > -1.5f && ammoPosition.x < -1 && ammoPosition.y < -3.2f && ammoPosition.y > -3.6f && !ammoAttached)
			{
			ammoAttaching = true;
			audio.PlayOneShot(reload2);
			gunBody.animation.Play("InsertClip");
			 ammo = 32;
			 UpdateClip();
			 
			ammoAttached = true;
			ammoOnscreen = true;
			newAmmoOnScreen = false;
			ammoNeedsGuiding= false;
			newAmmoTouchedOnce = false;
			
			yield return new WaitForSeconds(0.5f);
			
			}
			
			}
			}
			gunBody.animation.wrapMode = WrapMode.Once;
		
		}
		
		
		
		// When zoomed in, the trigger follows the finger inside (-0.03, rest). The first time the
		// reading goes below -0.029, the pull fires or clicks like a tap, and triggerPulledBack
		// prevents a repeat until release.
		if (hit.collider.name == "TriggerControl" && zoomedIn)
		{
		cameraControlScript.SetNavigate(false);
			if (!triggerOffsetCalc)
			{
				triggerOffset = hit.point.x;
				triggerOffsetCalc = true;
			}
			
			triggerCalc = globalTriggerReturnPosition + (hit.point.x - triggerOffset);
			Debug.Log ("triggerCalc is "+triggerCalc);
			if (triggerCalc > -0.03f && triggerCalc < globalTriggerReturnPosition)
			{
			
			Vector3 triggerPosition = trigger.transform.position;
			triggerPosition.x = triggerCalc;
			trigger.transform.position = triggerPosition;
			
			print (trigger.transform.localPosition.x);
			}
			if (triggerCalc < -0.029f && !triggerPulledBack)
			{
			Debug.Log ("Trigger pulled Back");
			triggerPulledBack = true;
			triggerHeldDown=true;
			
			currentTapReference=triggerTapReference;
			
			if (isOpen==true && !stockMoving)
		{
		    PrepFireGun();
		} else
		{
		audio.PlayOneShot(emptyClick);}
		
			}
		
		triggerSliding = true;
		gunBody.animation.wrapMode = WrapMode.Once;
		
		}
		
		}
	}
	
/* TUTORIAL STEP! */

public void TutorialStep(int newStep)
{
// Stores the step and swaps the hint text. Steps 1 and 3 also place the arrow or trigger hint for
// the current side and, with the tutorial on, fade hints in or out. Steps 4 and 5 only change the
// text, and any other value only stores the step.
tutorialStep = newStep;
if (tutorialStep == 1)
	{
		tutorialText.guiTexture.texture = tutorialStep1;
		if (viewNormal)
		{
			TutorialArrow.transform.position = new Vector3(0.559f,0.774f,-1);
			Vector3 arrowScale = TutorialArrow.transform.localScale;
			arrowScale.x = 1;
			TutorialArrow.transform.localScale = arrowScale;
			arrowDestination = 0.22f;
		} else
		{
			// On the far side the arrow starts at the other end and a negative x scale flips it,
			// so it sweeps the opposite way.
			TutorialArrow.transform.position = new Vector3(0.22f,0.774f,-1);
			Vector3 arrowScale = TutorialArrow.transform.localScale;
			arrowScale.x = -0.2f;
			TutorialArrow.transform.localScale = arrowScale;
			arrowDestination = 0.559f;
		}
		if (isTutorialOn)
		{
		
		if (!TutorialArrow.enabled)
			{
			StartCoroutine(FadeIn(TutorialArrow));
			}
		if (!arrowAnimating)
			{
			StartCoroutine(AnimateArrow());
			}
		
		if (TutorialTrigger.enabled)
		{
		StartCoroutine(FadeOut(TutorialTrigger));
		}
	}
	}
	else if (tutorialStep == 2)
	{
	tutorialText.guiTexture.texture = tutorialStep2;
	
		if (isTutorialOn)
		{
			if (TutorialArrow.enabled)
			{
			StartCoroutine(FadeOut(TutorialArrow));
			}
			if (TutorialSlide.enabled)
			{
			StartCoroutine(FadeOut(TutorialSlide));
			}
		}
		}
	else if (tutorialStep == 3)
	{
	tutorialText.guiTexture.texture = tutorialStep3;
	if (viewNormal)
	{
	TutorialTrigger.transform.position = new Vector3(0.42f,0.427f,0);
	} else
	{
	TutorialTrigger.transform.position = new Vector3(0.391f,0.427f,0);
	}
	
	if (isTutorialOn)
		{
			if (!TutorialTrigger.enabled)
			{
			StartCoroutine(FadeIn(TutorialTrigger));
			}
			if (TutorialArrow.enabled)
			{
			StartCoroutine(FadeOut(TutorialArrow));
			}
		}
	}
	 else if (tutorialStep == 4){
	tutorialText.guiTexture.texture = tutorialStep4;
	 }
	 else if (tutorialStep == 5){
	tutorialText.guiTexture.texture = tutorialStep5;
	 }
}

/// <summary>
/// Enables the hint at alpha 0, then raises alpha by 0.025 each frame up to 0.5. That takes about
/// 20 frames and does not depend on the time scale.
/// </summary>
public IEnumerator FadeIn(GUITexture fadeIn)
{
Color fadeColor = fadeIn.color;
fadeColor.a = 0;
fadeIn.color = fadeColor;
fadeIn.guiTexture.enabled = true;

for (float i=0;i<0.5f;i+=0.025f) 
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
/// Lowers alpha from 0.5 by 0.025 each frame, then disables the hint and sets its alpha back to
/// 0.5.
/// </summary>
public IEnumerator FadeOut(GUITexture fadeOut)
{
Color fadeColor;
for (float i=0.5f;i>0;i-=0.025f) 
{	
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
	
//FUNCTION TO CACHE STUFF

public void Main()
{
	// Fetches the camera control and muzzle animation components, and hides the muzzle flash until
	// Flash shows it.
	cameraControlScript = mainCamera.GetComponent(typeof(UziSMGCameraControl)) as UziSMGCameraControl;
	newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
	newMuzzleFlash.active = false;
}
	
}
