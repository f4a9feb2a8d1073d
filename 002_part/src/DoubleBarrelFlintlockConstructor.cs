/*
 * Runs a touch-driven double-barrel flintlock pistol simulator in Unity. Update reads the mouse or
 * touch and passes it to GUITexture hit tests or to raycasts against named colliders. Those start
 * coroutines that play animations on the gun body, flask and rod, emit particles and play sounds.
 * Shared flags such as isBusy, isHammered, isFrizzened, isChambered, isReloading, isTilting and
 * the zoom flags keep these coroutines from clashing: entry points check the flags, and the
 * coroutines set and clear them around their waits. Awake must find the GUI objects before Start
 * configures them, and slow motion scales both Time.timeScale and the slowMoFactor that most waits
 * multiply by.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DoubleBarrelFlintlockConstructor : MonoBehaviour {
	
	public bool recursive = false;
	
	/// <summary>
	/// Set in Start from two PlayerPrefs integers; either one being 1 makes it true.
	/// </summary>
	public bool hasBaseWeaponPack;
	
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
	/// Set when the rod is rammed in SlideTouch and cleared by FireGun; firing needs it true unless
	/// unlimitedAmmo is on.
	/// </summary>
	public bool isChambered = true;
	public bool isReloading = false;
	public bool isReloadable = false;
	public bool isSlideable = false;
	public bool isTilted = false;
	public bool isTilting = false;
	
	public bool rodTouched;
	/// <summary>
	/// Set when the rod is rammed while a charge is already in; that second ram ends the manual
	/// reload through FinishReload instead of asking for another powder charge.
	/// </summary>
	public bool isDoubleChambered = false;
	public float rodCalc;
	public float rodOffset;
	
	public float slideCalc;
	public float slideOffset;
	public bool slideTouched;
	public bool slideOnScreen;
	public BoxCollider slideControl;
	public Transform slideTransform;
	/// <summary>
	/// Local rod position that SlideTouch adds scaled drag offsets to; assigned in
	/// cacheReturnPosition.
	/// </summary>
	public Vector3 slideReturnPosition;
	
	public float slideControlOriginalPosition;
	public float slideControlOriginalPositionX;
	public float slideControlCurrentPosition;
	public float slideControlCurrentPositonX;
	public float slideRotVar = 0;
	
	public BoxCollider flaskControl;	
	public Transform flaskTransform;
	public float flaskCalc;
	public float flaskOffset;
	public float flaskControlOriginalPosition;
	public float flaskControlOriginalPositionX;
	public float flaskControlCurrentPositon;
	public float flaskControlCurrentPositionX;
	/// <summary>
	/// Local flask position that SlideTouch adds scaled drag offsets to; assigned in
	/// cacheReturnPosition.
	/// </summary>
	public Vector3 flaskReturnPosition;
	public bool flaskOnScreen;
	public bool flaskTouched;
	/// <summary>
	/// Stays true after the flask has been grabbed, so that Update lets it fall once the finger
	/// lifts; cleared when it lands in the drop zone or falls off screen.
	/// </summary>
	public bool flaskTouchedOnce;
	public Vector3 flaskReturnRotation;

	public bool hammerTouched;
	public bool slidingHammer;
	/// <summary>
	/// The lock cocks in two stages: isHammered first, then isFrizzened. FireGun and a dry pull
	/// both uncock them.
	/// </summary>
	public bool isHammered;
	public bool isFrizzened;
	public float hammerCalc;
	public float hammerOffset;
	/// <summary>
	/// Allows only one hammer step per touch. SlideTouch clears it after a step, and only the
	/// mouse-up in Update sets it again.
	/// </summary>
	public bool hammerCanSlide = true;

	public Camera mainCamera;
	Vector3 fingerPos;

	/// <summary>
	/// The first mouse-up only sets this flag. Until then, touches and the Escape and Menu keys are
	/// ignored, so the tap that opened the scene cannot press a button.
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
	/// Index 1 to 6 of the current tutorial hint; TutorialStep writes it even when the tutorial is
	/// hidden, so turning the tutorial on shows the latest state.
	/// </summary>
	public int tutorialStep=1;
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
	
	int downX = 0, downY = 0, upX = 0, upY = 0, mouseX = 0, mouseY = 0; //touch stuff
	float touch1 = 0.0f;
	float touch2 = 0.0f;
	float touch3 = 0.0f;
	
	public AudioClip gunShot;
	public AudioClip flintlockSpark;
	public AudioClip silencedGunShot;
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
	public bool userSliding=false;
	public bool triggerSliding=false;
	public bool flaskNeedsGuiding=false;
	public bool flaskJustLoaded=false;
	public bool flaskControlTouched=false;
	/// <summary>
	/// World units the dropped flask falls per frame. Update adds fallingIncrement each frame, so
	/// starting from 0.1815 it falls 0.1925 per frame after ten frames. GetNewFlask sets it to 0.
	/// </summary>
	public float flaskAcceleration=0.1815f;
	public float fallingIncrement=0.0011f;
	public bool levering=false;
	/// <summary>
	/// Number of false position flags, counted at the start of CheckReloadAll; that many load
	/// cycles are then animated.
	/// </summary>
	public float reloadCounter=0;
	public bool gotNewFlask=false;
	
	//reload and chamber variables
	public bool powderLoaded=true;
	public bool powderLoaded1=true;
	public bool powderLoaded2=true;
	public bool powderLoaded3=true;
	public bool powderLoaded4=true;
	public bool powderLoaded5=true;
	public bool powderLoaded6=true;
	
	public GameObject otherColliders;
	
	public bool leverLoad1=true;
	public bool leverLoad2=true;
	public bool leverLoad3=true;
	public bool leverLoad4=true;
	public bool leverLoad5=true;
	public bool leverLoad6=true;
	public bool leverTouched=false;
	public float leverCalc;
	public float leverOffset;
	public float leverReturnPosition;
	
	public bool chambered=true;
	public bool unlimitedAmmo=false;
	public bool regularThumbstick=false;
	public bool triggerPulledBack=false;
	public bool silenced = false;
	public bool slideHold = false;
	public bool userSpinning=false;
	public bool isCocked=false;
	
	//anim booools
	public bool unloadingShells=false;
	public bool slidingBullets=false;
	public bool slidingTrigger=false;
	public bool movingToOtherSide=false;
	public bool canSpin=false;
	public bool chamberSlideSpinning=false;
	public bool zooming=false;
	public bool zoomedIn=false;
	public bool zoomedOut=false;
	public bool isSlowMo=false;
	public bool slideOffsetCalc=false;
	public bool triggerOffsetCalc=false;
	public bool hammerSoundHasTriggered=false;
	public bool needsBump=false;
	public bool topLock=false;
	public bool spinPositionTouched=false;
	public bool chamberSpinning=false;
	/// <summary>
	/// One flag per slot. CheckReloadAll counts the false ones to decide how many loads to animate,
	/// and AnimateShell and UpdateClip set them back to true.
	/// </summary>
	public bool position1;
	public bool position2;
	public bool position3;
	public bool position4;
	public bool position5;
	public bool position6;
	public bool viewNormal=true;
	public float viewDifferentOffset=0;
	public float viewHeightJumpOffset;
	
	//manually entered variables
	public int ammo=6;
	public int shellsInChamber=6;
	public int spentShellsInChamber=0;
	public int zoomDirection=0;
	public int zoomPivot=0;
	
	public int ejectShellReference=1;
	public int ejectBulletReference=1;
	
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	
	/// <summary>
	/// 1 at normal speed and 0.25 in slow motion, always equal to Time.timeScale. Waits multiplied
	/// by it keep their real-time length: 0.016 × 0.25 scaled seconds at timeScale 0.25 lasts 0.016
	/// real seconds.
	/// </summary>
	public float slowMoFactor;
	
	public float inputAcceleration;
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	public float lastTime;
	public float topLockOffset;
	
	/// <summary>
	/// Delay between sprite frames in ShellSpin and BulletSpin; Start sets 0.016 and SlowMo
	/// switches between 0.02 and 0.008.
	/// </summary>
	public float animationFrameTime=0.016f;
	
	public int chamberPosition=6;
	
	public Vector2 originalSlideTouch;
	public Vector3 lastSlideTouch;
	public float spinTouch;
	public Vector3 originalCameraPosition;
	public DoubleBarrelFlintlockCameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	public float speed = 5.0f;
	public Vector3 swipeVector=Vector3.zero;
	public float deceleration=0.8f;
	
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
	public bool reloadOffsetCalc = false;
	public float reloadCalc;
	public Vector3 reloadReturnPosition;
	public float reloadReturnPositionY;
	/// <summary>
	/// Distance along x between neighbouring load objects. The mouse-up handler puts load N back at
	/// reloadReturnPosition minus (N-1) times this value.
	/// </summary>
	public float distanceBetweenBullets;
	public int bulletsToMove;
	public bool chamberOut;
	public bool load1Ready = false;
	public bool load2Ready = false;
	public bool load3Ready = false;
	public bool load4Ready = false;
	public bool load5Ready = false;
	public bool load6Ready = false;
	
	public bool halfSpun = false;
	/// <summary>
	/// Resting position of the reload collider, saved in Start. Zoom raises it 0.09 while zoomed in
	/// and puts it back when zooming out unsilenced.
	/// </summary>
	public Vector3 reloadColliderPosition;

	///////////////////INTERFACE//////////
	
	public virtual void OnApplicationPause(bool paused)
	{
		// When paused, sets the analytics session continuation window to 120000 ms (two minutes)
		// and ends the session; on resume it starts a new session.
		bool PauseState = true;
		if(paused == PauseState)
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
	/// Unity runs Awake before Start, so these lookups are ready when Start enables, disables and
	/// retextures the GUI objects. GameObject.Find returns null for a path that is not in the
	/// scene, and Start would then throw on its first access.
	/// </summary>
	public virtual void Awake ()
	{
		otherSideGUI = GameObject.Find("GUITextures/GUITexture-OtherSide");
		topMenuGUI = GameObject.Find ("GUITextures/GUITexture-SettingsOptions");
		GUISettingsButton = GameObject.Find ("GUITextures/GUITexture-SettingsButton");
		GUIFireButton = GameObject.Find ("GUITextures/GUITexture-FireButton");
		GUIZoomButton = GameObject.Find ("GUITextures/GUITexture-ZoomButton");
		GUITutorialButton = GameObject.Find ("GUITextures/GUITexture-TutorialButton");
		settingsMenuGUI = GameObject.Find ("GUITextures/GUITexture-SettingsPanel");
		accessoriesMenuGUI = GameObject.Find ("GUITextures/GUITexture-Accessories");
		slowMoGUI = GameObject.Find ("GUITextures/GUITexture-Motion");
		unlimitedAmmoGUI = GameObject.Find ("GUITextures/GUITexture-Ammo");
		thumbstickControlGUI = GameObject.Find ("GUITextures/GUITexture-Thumbstick");
		GUIControlCloseMenu = GameObject.Find ("GUIControl/GUIControl-CloseMenu");
		GUIControlReload = GameObject.Find ("GUIControl/GUIControl-Reload");
		GUIControlSelectGun = GameObject.Find ("GUIControl/GUIControl-SelectGun");
		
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
	
	public virtual void Start ()
	{
		// Locks the screen to landscape so the fixed viewport positions used by TutorialStep line
		// up.
		Screen.orientation = ScreenOrientation.LandscapeRight;
		
		
		if(PlayerPrefs.GetInt("testbaseweaponpack") == 1 || PlayerPrefs.GetInt("paidVersion") == 1)
			hasBaseWeaponPack = true;
		else
			hasBaseWeaponPack = false;
		
		
		// Base for every camera lerp in Update, Zoom, SilencerZoom and ReturnCamera; it must be
		// taken before any of them moves the camera.
		originalCameraPosition = mainCamera.transform.position;
		
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		
		ammo = 6;
		
		//set different modes
		unlimitedAmmo = false;
		
		//start UI set
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// Must run while the trigger is still at rest, because it records the trigger's current
		// local x as the position to snap back to on release.
		cacheReturnPosition();
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		
		float retrievedThumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		
		// PlayerPrefs.GetFloat returns 0 for a missing key, so a first launch takes the regular
		// branch; only a saved -1 from SetThumbstick inverts the control.
		if(retrievedThumbstickDirection == -1f)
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
		
		animationFrameTime = 0.016F;
		slowMoFactor = 1f;
		chambered = true;
		
		// load1's start position is the anchor the loads are reset to; the x gap between load1 and
		// load2 becomes the spacing for the rest.
		reloadReturnPosition = load1.transform.position;
		distanceBetweenBullets = load1.transform.position.x - load2.transform.position.x;
		
		position1 = true;
		position2 = true;
		position3 = true;
		position4 = true;
		position5 = true;
		position6 = true;
		// Clears any slow motion left over from a previous scene, because Time.timeScale is global
		// and survives level loads.
		Time.timeScale = 1;
		slowMoFactor = 1;
		reloadColliderPosition = reloadControlCollider.transform.position;
	}
	
	public virtual void AnimationTest () {
	}
	
	/// <summary>
	/// Plays a 32-frame horizontal strip on the shell, then records that slot shellRef is loaded:
	/// it hides the load object, sets ammo and shellsInChamber to shellRef and shows the matching
	/// clip texture. The nested ifs in each case set the first false position flag to true. For
	/// shellRef 3 with position1 true and position2 false, position2 becomes true.
	/// </summary>
	public virtual IEnumerator AnimateShell(GameObject shell, int shellRef)
	{
		// A zero-second wait still yields, so the strip starts on the next frame rather than
		// inside the caller's frame.
		yield return new WaitForSeconds(0);
		
		for (float i=0;i<32;i+=1)
		{
			// 0.03125 is 1/32, so frame i shows column i of the strip, from offset 0 up to 0.96875
			// on the last frame.
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(i*0.03125f,0));
			// Scaled by slowMoFactor so the strip keeps its real-time speed in slow motion.
			yield return new WaitForSeconds(0.016f*slowMoFactor);
		}
		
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
					
					//check second
					if (position1)
						position2 = true;
					else
						position1 = true;
				break;
			case 3:
					clipIndicator.guiTexture.texture = ammo3;
					load3.active = false;
					ammo = 3;
					shellsInChamber = 3;
					
					//check second
					if (position1)
						if (position2)
							position3 = true;
						else
							position2 = true;
					else
						position1 = true;
				break;
			case 4:
					clipIndicator.guiTexture.texture = ammo4;
					load4.active = false;
					ammo = 4;
					shellsInChamber = 4;
					
					if (position1)
						if (position2)
							if (position3)
								position4 = true;
							else
								position3 = true;
						else
							position2 = true;
					else
						position1 = true;
				break;
			case 5:
					clipIndicator.guiTexture.texture = ammo5;
					load5.active = false;
					ammo = 5;
					shellsInChamber = 5;
					
					if (position1)
						if (position2)
							if (position3)
								if (position4)
									position5 = true;
								else
									position4 = true;
							else
								position3 = true;
						else
							position2 = true;
					else
						position1 = true;
				break;
			case 6:
					clipIndicator.guiTexture.texture = ammo6;
					load6.active = false;
					ammo = 6;
					shellsInChamber = 6;
					
					if (position1)
						if (position2)
							if (position3)
								if (position4)
									if (position5)
										position6 = true;
									else
										position5 = true;
								else
									position4 = true;
							else
								position3 = true;
						else
							position2 = true;
					else
						position1 = true;
				break;
		}
	}
	
	/// <summary>
	/// The slide and flask return values are fixed local coordinates; SlideTouch adds drag offsets
	/// to them, so moving either object in the scene also means changing these numbers.
	/// </summary>
	public virtual void cacheReturnPosition() {
		triggerReturnPosition = trigger.transform.localPosition.x;
		slideReturnPosition = new Vector3(-7.9f, -0.2776f, -0.2893f);
		flaskReturnPosition = new Vector3(-4.7555f, -0.0939f, -0.85f);
		flaskReturnRotation = new Vector3(90f, -90f, 0);
	}
		
	public virtual void FixedUpdate() { 
		// Exponential low-pass filter with weight 0.1 that follows the slow, gravity-dominated
		// part of each axis.
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * (0.9f);
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * (0.9f);
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * (0.9f);
		
		// Subtracting the filtered value leaves only sudden changes. A steady device gives about 0
		// here; a sharp flick gives a large value.
		float currentAcceleration1 = Input.acceleration.x - myAccelerometer1;
		float currentAcceleration2 = Input.acceleration.y - myAccelerometer2;
		float currentAcceleration3 = Input.acceleration.z - myAccelerometer3;
		float currentAcceleration = Mathf.Sqrt(currentAcceleration1 * currentAcceleration1 + 
		                                       currentAcceleration2 * currentAcceleration2 +
		                                       currentAcceleration3 * currentAcceleration3);
		
		// A shake of magnitude 2.2 or more fires, at most once per 0.5 s. lastTime is updated even
		// when the gun is busy, so a shake that was refused still starts the cooldown.
		if (currentAcceleration >= 2.2f && Time.time > lastTime + 0.5f)
		{
			if(!isFiring && !isBusy)
				StartCoroutine(FireFromButton());
			lastTime = Time.time;
		}
			
	}
	
	public virtual void Update ()
	{
		bool blah=true;
		
		// Eases the camera back toward its base position plus the side-view offsets set by
		// ToggleOtherSide. Time.deltaTime is scaled, so dividing by slowMoFactor keeps the same
		// real-time speed: at 60 fps normal speed, about 0.42 of the gap closes each frame.
		if (!zoomedIn && mainCamera.transform.position != originalCameraPosition + new Vector3(0,0,viewDifferentOffset))
		{
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime*25/slowMoFactor);
		}
		
		//outside touch stuff
		if (Input.GetKeyUp(KeyCode.Escape) && firstTouch)
		{
			// Escape, which is the Android back key, goes to the "Loading" scene, which reads the
			// LoadLevel preference to pick the gun selection scene. The time scale is reset first
			// so slow motion does not carry over.
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		
		if (Input.GetKeyUp(KeyCode.Menu) && firstTouch)
		{
			// The Menu key toggles settings directly, without the isBusy check that CheckSettings
			// uses.
			audio.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
		}
		
		//move settings
		if (flaskOnScreen)
		{
			// After the flask has been grabbed and released, it falls with growing speed until it
			// is grabbed again.
			if(!flaskTouched && flaskTouchedOnce)
			{
				flaskAcceleration += fallingIncrement;
				float newFlaskPosY = flaskTransform.position.y - flaskAcceleration;
				Vector3 newFlaskPos = flaskTransform.position;
				
				newFlaskPos.y = newFlaskPosY;
				flaskTransform.position = newFlaskPos;
			}
			// Below y -2.2 the flask counts as dropped. While a reload is still open, GetNewFlask
			// brings in a replacement.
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
		
		//inside touch stuff
		if(Input.GetMouseButtonDown (0) && firstTouch)
		{
			 //record finger position on touch
			  downX = (int)Input.mousePosition.x;
			  // fingerPos is the point every GUITexture HitTest check below uses, so it must be
			  // set before they run.
			  downY = (int)Input.mousePosition.y;
			  fingerPos = Input.mousePosition;
			  // Only the panel that is open gets the touch. In normal play, every gun button and
			  // collider is checked; the accessories menu and the settings menu each check only
			  // their own controls.
			  if(!isSettingsMenu)
			  {
					//tutorial button
					CheckTutorial ();
					
					//menu buttons
					CheckOtherSide ();
					CheckZoom ();
					CheckSettings ();
					CheckFireButton ();
					CheckReloadButton ();
					// Both are coroutines, because they wait between animation steps while Update
					// keeps running.
					StartCoroutine ( CheckReloadAll () );
					StartCoroutine ( CheckColliders () );
			  }
			  else if(isAccessoriesMenu)
			  {			
					CheckSilencer();
					CheckSettings ();
					CheckCloseSettings();
					CheckBackToGunSelection();
			  }
			  else
			  {
					CheckSlowMo();
					CheckLimitedAmmo();
					CheckThumbstick();
					CheckCloseSettings();
					CheckSettings ();
					CheckBackToGunSelection();
			  }
		}
		
		if(Input.GetMouseButtonUp (0))
		{	
			if(firstTouch)
			{
					upX = (int)Input.mousePosition.x;
					upY = (int)Input.mousePosition.y;

					// Any release restores the fire button image and re-enables camera navigation,
					// which the button checks turn off while pressed.
					GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
					cameraControlScript.SetNavigate(true);
					
				//interactive objects
					userSpinning = false;
					// Every drag flag is cleared so the next touch captures a new starting point
					// in SlideTouch.
					leverTouched = false;
					flaskTouched=false;
					slideTouched=false;
					rodTouched=false;
					levering=false;
					hammerCanSlide=true;
					hammerTouched=false;
				
					// Restores the normal collider sizes; SlideTouch enlarges both to 0.3 while
					// dragging so a moving finger stays on them.
					slideControl.size = new Vector3(.352f, .069f, .05f);
					flaskControl.size = new Vector3(.25f, .13f, .05f);
			
					if(!isSettingsMenu)
					{
						// The release volume comes from how far the rod was pulled: -slideCalc is
						// clamped to 0..0.08 and divided by 0.08, so slideCalc -0.04 gives volume
						// 0.5. If the hammer sound played during the pull, one round is chambered
						// and ammo drops by one.
						if(userSliding == blah)
						{
							//calc volume
							float rodPosition = -slideCalc;
							rodPosition = Mathf.Clamp(rodPosition, 0, 0.08f);
							rodPosition /=0.08f;
							userSliding=false;
							audio.PlayOneShot(letGo, rodPosition);
							topLock = false;
							topLockOffset = 0;
							if(hammerSoundHasTriggered)
							{
								if(ammo == 0)
									chambered = false;
								if(ammo > 0)
								{
									chambered=true;
									ammo--;
									UpdateClip();
								}
							}
							hammerSoundHasTriggered = false;
							slideOffsetCalc = false;
							originalSlideTouch = Vector2.zero;
						}
						
						
						// Snaps the trigger back to the x recorded by cacheReturnPosition and
						// clears its drag state.
						if(slidingTrigger)
						{
							triggerOffsetCalc = false;
							triggerPulledBack = false;
							Vector3 triggerLocalPosition = trigger.transform.localPosition;
							triggerLocalPosition.x = triggerReturnPosition;
							trigger.transform.localPosition = triggerLocalPosition;
							slidingTrigger=false;
						}
						
						reloadOffsetCalc = false;
						StartCoroutine(ReloadHold ());
					
						spinPositionTouched=false;
					
						//reset bullet animations
						if(load1Ready) load1.transform.position = reloadReturnPosition;
		
						if(load2Ready)load2.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets, 0,0);
		
						if(load3Ready)load3.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets * 2, 0,0);
				
						if(load4Ready)load4.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets * 3, 0,0);
			
						if(load5Ready)load5.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets * 4, 0,0);
				
						if(load6Ready)load6.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets * 5, 0,0);
					}
			}
			else
				firstTouch = true;
		}	
		
		// SlideTouch is started anew on every held frame, so several instances can overlap. The
		// one-shot guards inside it, such as isSlideable, hammerCanSlide and slidingHammer, stop
		// an action from repeating.
		if(Input.GetMouseButton (0) && firstTouch)
		{
			//mouse position
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
		
			//slide touch if not other menus
			if(!isSettingsMenu)
				StartCoroutine(SlideTouch());
		}
		
	}
	
	public virtual void CheckBackToGunSelection()
	{
		// Same exit as the Escape key, triggered by the select-gun control.
		if(GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}
	
	public virtual void CheckZoom() {
		// zooming blocks a second Zoom while one is animating; navigation is turned off so the tap
		// does not also move the camera.
		if(GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming)
			{
				StartCoroutine(Zoom());
				cameraControlScript.SetNavigate(false);
			}
	}
	
	/// <summary>
	/// Cycles between three camera states. Zoomed out goes back to normal. Zoomed in goes to zoomed
	/// out if silenced, otherwise to normal. Normal goes to zoomed in. Each branch steps the field
	/// of view once per 0.016 × slowMoFactor wait, then snaps it to an exact final value and clears
	/// zooming.
	/// </summary>
	public virtual IEnumerator Zoom() {
	
		if(zoomedOut)
		{
			zooming = true;
			zoomedOut = false;
			cameraControlScript.zoomedOut = false;
			
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			
			if(silenced)
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());

			// i runs 27.75, 26.75 … 19.75, nine frames, and the line after the loop snaps to the
			// normal 18.25.
			for (float i=27.75f;i>19;i-=1)
			{
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime*25/slowMoFactor);
				yield return new WaitForSeconds(0.016F*slowMoFactor);
			}
			
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
			
		}
		else if(zoomedIn)
		{
			if(silenced)
			{
				zooming = true;
				zoomedIn = false;
				zoomedOut = true;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.zoomedOut = true;
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				
				// i runs 9 to 26, eighteen frames, while the camera slides 0.23 along x to the
				// zoomed-out spot; the final value is 27.75.
				for (float i=9;i<27;i+=1)
				{
					mainCamera.fieldOfView = i;
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f,0,0), Time.deltaTime*25/slowMoFactor);
					yield return new WaitForSeconds(0.016F*slowMoFactor);
				}
				
				mainCamera.fieldOfView = 27.75f;
				zooming = false;
				
				GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			}
			else
			{
				zooming = true;
				zoomedIn = false;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				
				for (float i=9;i<18;i+=1)
				{
					mainCamera.fieldOfView = i;
					yield return new WaitForSeconds(0.016F*slowMoFactor);
				}
				
				mainCamera.fieldOfView = 18.25f;
				GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
				reloadControlCollider.transform.position = reloadColliderPosition;
				
				zooming = false;
			}
		}
		else
		{
			if(isTutorialOn)
				ToggleTutorialObjects();
			
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
			
			// i runs 18.2, 17.2 … 10.2, nine frames, then snaps to 9.175, while the camera moves
			// toward the close-up offset.
			for(float i=18.2f;i>10;i-=1)
			{
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.25f, 0.0263364f, viewDifferentOffset), Time.deltaTime*25/slowMoFactor);
				yield return new WaitForSeconds(0.016F*slowMoFactor);
			}
			
			mainCamera.fieldOfView = 9.175f;
			// Raises the reload collider 0.09 so it stays under the clip indicator in the
			// close-up; the unsilenced zoom-out branch puts it back.
			reloadControlCollider.transform.position = reloadColliderPosition + new Vector3(0,0.09f,0);
			zooming = false;
		}
	}
		
	/// <summary>
	/// Moves from the normal view straight to the zoomed-out view used when the silencer is
	/// attached; ToggleSilencer starts it when neither zoom flag is set.
	/// </summary>
	public virtual IEnumerator SilencerZoom() {
		
		zooming = true;
		zoomedIn = false;
		zoomedOut = true;
		cameraControlScript.zoomedIn = false;
		cameraControlScript.zoomedOut = true;
		cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
		
		// i runs 18.25 to 26.25, nine frames. This lerp does not divide by slowMoFactor, so in
		// slow motion the camera moves at a quarter of the speed.
		for (float i=18.25f;i<27;i+=1)
		{
			mainCamera.fieldOfView = i;
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f,0,0), Time.deltaTime*25);
					yield return new WaitForSeconds(0.016F*slowMoFactor);
		}
		
		mainCamera.fieldOfView = 27.75f;
		zooming = false;
	}
	
	public virtual void CheckSlowMo () { //check if finger is inside collider
		if(slowMoGUI.guiTexture.HitTest(fingerPos))
		{
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Toggles slow motion. Both branches keep Time.timeScale and slowMoFactor equal (1 or 0.25)
	/// and also set audio pitch, camera speed, the muzzle animation flag and the sprite frame time,
	/// so all of these change together.
	/// </summary>
	public virtual void SlowMo () { 
		if(isSlowMo)
		{
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			
			cameraControlScript.moveTouchPad.slowMoFactor = 1f;
			
			slowMoGUI.guiTexture.texture = fastMo2DTexture;
			
			audio.pitch = 1.0f;
			Time.timeScale = 1;
			slowMoFactor = 1;
			
			//slow mo awesomeness changes
			cameraControlScript.speed = 1f;
			animationFrameTime = 0.02f;
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			isSlowMo = true;
			newMuzzleAnimationScript.isSlowMo = true;
			
			cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			
			slowMoGUI.guiTexture.texture = slowMo2DTexture;
			
			//slow mo awesomeness changes
			Time.timeScale = 0.25f;
			slowMoFactor = 0.25f;
			audio.pitch = .75f;
			cameraControlScript.speed = 2f;
			// Shorter frame delays at a quarter time scale keep shell and bullet sprites from
			// looking too slow.
			animationFrameTime = 0.008f;
		}
	}
	
	public virtual void CheckLimitedAmmo () { //check if finger is inside collider
		if(unlimitedAmmoGUI.guiTexture.HitTest(fingerPos))
		{
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// unlimitedAmmo lets FireFromButton and the trigger collider fire whenever the gun is not
	/// busy, skipping the cocking and chamber checks.
	/// </summary>
	public virtual void LimitAmmo () { 
		if(unlimitedAmmo)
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
	
	public virtual void CheckThumbstick () { //check if finger is inside collider
		if(thumbstickControlGUI.guiTexture.HitTest(fingerPos))
		{
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Flips the thumbstick direction, stores it under the same PlayerPrefs key Start reads, and
	/// updates the camera script and button image.
	/// </summary>
	public virtual void SetThumbstick () { 
		if(regularThumbstick)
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
	
	//accessories
	public virtual void CheckAccessories () { 
	}
	
	/// <summary>
	/// Swaps the settings panel for the accessories panel; isSettingsMenu stays true, so Update
	/// sends touches to the accessories branch.
	/// </summary>
	public virtual void ChooseAccessories ()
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
	
	public virtual void CheckSilencer () { 
	}
	
	/// <summary>
	/// Keeps the camera matched to the silencer. The silenced flag is flipped before Zoom starts so
	/// that Zoom picks the right branch. Removing it from the zoomed-out view zooms back to normal,
	/// and from the normal view it hides the touchpad GUI and recentres the camera. Attaching it
	/// from normal runs SilencerZoom, and from zoomed in Zoom's silenced branch moves to zoomed
	/// out.
	/// </summary>
	public virtual void ToggleSilencer() {
		if(silenced)
		{
			silenced = false;
			cameraControlScript.silenced = false;
			audio.PlayOneShot(menuSound1);
			silencerAttachedGUI.guiTexture.texture = silencerDetachedTexture;
			silencer.active = false;
			
			if(!zoomedIn && !zoomedOut)
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				StartCoroutine(ReturnCamera());
			}
			
			if(zoomedOut)
				StartCoroutine(Zoom());
		}
		else
		{
			silenced = true;
			cameraControlScript.silenced = true;
			audio.PlayOneShot(menuSound2);
			silencerAttachedGUI.guiTexture.texture = silencerAttachedTexture;
			silencer.active = true;
			
			if(!zoomedIn && !zoomedOut)
				StartCoroutine(SilencerZoom());
			
			if(zoomedIn)
				StartCoroutine(Zoom());
		}
	}
	
	/// <summary>
	/// 31 lerp steps toward the base camera position, each closing Time.deltaTime × 25 of the
	/// remaining gap.
	/// </summary>
	public virtual IEnumerator ReturnCamera() {
		
		for (int i=1;i<32;i++)
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime*25);
			yield return new WaitForSeconds(0.016F*slowMoFactor);
		}
	}
	
	public virtual void CheckOtherSide () { //check hittest
		// movingToOtherSide blocks a second toggle while the camera swing is still running.
		if(otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide)
		{
			StartCoroutine(ToggleOtherSide());	
		}
	}
	
	/// <summary>
	/// Swaps between the front and back views in two stages. First it sets offsets that Update
	/// lerps the camera toward, waits, then swaps the gun renderers and smoke emitters and turns
	/// the camera 180 degrees. Then it sets the final offset, 3.4 for the back view and 0 for the
	/// front. movingToOtherSide stays set until the last wait ends, which also blocks the drag
	/// controls in SlideTouch.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide() {
		
		movingToOtherSide = true;
		
		if(viewNormal)
		{
			viewNormal = false;
			viewDifferentOffset = 1.62f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(.25f*slowMoFactor);
			gunBack.renderer.enabled = true;
			gunBody.renderer.enabled = false;
			chamberSmoke.gameObject.active = false;
			chamberSmokeOS.gameObject.active = true;
			if(isTutorialOn)
				TutorialStep(tutorialStep);
			// Moves the unload group 0.7 along local z so it shows correctly from behind.
			unloadParent.transform.localPosition = new Vector3(0,0,0.7f);
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 180;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 3.4f;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(.2f);
			movingToOtherSide = false;
		}
		else 
		{
			viewNormal = true;
			viewDifferentOffset = 1.62f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(.25f*slowMoFactor);
			gunBack.renderer.enabled = false;
			chamberSmoke.gameObject.active = true;
			chamberSmokeOS.gameObject.active = false;
			
			gunBody.renderer.enabled = true;
			if(isTutorialOn)
				TutorialStep(tutorialStep);
			unloadParent.transform.localPosition = new Vector3(0,0,0);
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 0;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(.2f);
			movingToOtherSide = false;
		}
	}
	
	public virtual void CheckSettings () { //check if finger is inside collider
		if(GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
		{
			StartCoroutine(ToggleSettings());
				
		}
	}
	
	/// <summary>
	/// isBusy is held for one frame so a fire, reload or another settings tap in the same frame is
	/// refused. Opening the panel also hides the tutorial overlays.
	/// </summary>
	public virtual IEnumerator ToggleSettings() {
		isBusy = true;
		
		if(isSettingsMenu)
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
			if(isTutorialOn)
				ToggleTutorialObjects();
		}
		yield return null;
		isBusy = false;
	}
	
	public virtual void CheckCloseSettings () { //check if finger is inside collider, close AccessoriesTab or SettingsTab
		// && binds tighter than ||, so the panel closes on a tap outside it while it is open,
		// unless the tap is on the select-gun control, or on any tap on the close control.
		if(!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos)  || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine(ToggleSettings());
		}
	}
	
	//tutorial functions
	public virtual void CheckTutorial() {
		// Each tap toggles the tutorial on or off.
		if(GUITutorialButton.guiTexture.HitTest(fingerPos))
			ToggleTutorialObjects();
	}
	
	/// <summary>
	/// Turning the tutorial on first leaves slow motion and any zoom, and with the silencer in the
	/// zoomed-out view removes the silencer, so the hints line up with the normal view. Turning it
	/// off fades out whichever hint overlays are visible.
	/// </summary>
	public virtual void ToggleTutorialObjects() 
	{
		if(!isTutorialOn)
		{
			if(isSlowMo)
				SlowMo();
			
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.guiTexture.enabled = true;
			if(!silenced)
			{
				if(zoomedIn)
					StartCoroutine(Zoom());
			}
			else
			{
				if(zoomedOut)
					ToggleSilencer();
				else if(zoomedIn)
					StartCoroutine(Zoom());
			}
			
			TutorialStep(tutorialStep);
		}
		else
		{
			isTutorialOn=false;
			tutorialText.guiTexture.enabled = false;
			TutorialArrow.guiTexture.enabled = false;
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
			//fading out coroutines
			if(TutorialTrigger.guiTexture.enabled)
				StartCoroutine(FadeOut(TutorialTrigger));
			if(TutorialChamber.guiTexture.enabled)
				StartCoroutine(FadeOut(TutorialChamber));
			if(TutorialHammer.guiTexture.enabled)
				StartCoroutine(FadeOut(TutorialHammer));
			if(TutorialArrow.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialArrow));
				}
			
		}
	}
	
	/// <summary>
	/// Eases the arrow's x toward arrowDestination about every 0.016 s, closing Time.deltaTime × 4
	/// / slowMoFactor of the gap each step, and stops once the step leaves 4 or the tutorial is
	/// turned off.
	/// </summary>
	public virtual IEnumerator AnimateArrow() {
		TutorialArrow.guiTexture.enabled = true;
		Transform arrowTransform = null;
		arrowTransform = TutorialArrow.transform;
		
		arrowAnimating = true;
		while(tutorialStep == 4 && isTutorialOn)
		{
			float newArrowX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime*4/slowMoFactor);
			Vector3 newArrowPos = arrowTransform.position;
			newArrowPos.x = newArrowX;
			arrowTransform.position = newArrowPos;
			yield return new WaitForSeconds(0.016F);
		}
		arrowAnimating = false;
	}
	
	public virtual void CheckFireButton() {
		if(GUIFireButton.guiTexture.HitTest(fingerPos)) //check hittest
		{
			// The fire button image changes on any tap, but firing is refused while busy or
			// already firing.
			if(!isBusy && !isFiring)
			{
				StartCoroutine(FireFromButton());
				cameraControlScript.SetNavigate(false);
			}
			GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
		}
	}
	
	public virtual IEnumerator FireFromButton() {
		// && binds tighter than ||: a shot needs a free gun with a charge, hammer and frizzen all
		// set, or only a free gun when unlimitedAmmo is on.
		if(!isBusy && !isFiring && isChambered && isHammered && isFrizzened || !isBusy && unlimitedAmmo)
		{
			StartCoroutine(FireGun());
		}
		else
		{
			// Only the hammer cocked: it falls with an empty click and no spark.
			if(isHammered && !isFrizzened)
			{
				gunBody.animation.Play("HammerForward");
				isHammered = false;
				audio.PlayOneShot(emptyClick);
			}
			
			// Both cocked but no charge: the hammer falls, then after 0.08 s the frizzen opens
			// with sparks and a puff, and the tutorial points to loading. The first if has already
			// cleared isHammered, so only one of these two branches runs per call.
			if(isHammered && isFrizzened)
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
	/// Automatic reload, allowed at 5 rounds or fewer when no reload is running. It tilts the gun,
	/// brings in the flask and runs one load cycle per false position flag, each lasting about 1.85
	/// scaled seconds. Each cycle raises ammo by one and starts AnimateShell for the new count,
	/// then the flask leaves and the gun tilts back.
	/// </summary>
	public virtual IEnumerator CheckReloadAll () {
		if(reloadAll.guiTexture.HitTest(fingerPos) && ammo <= 5 && !reloading && !isBusy)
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
			reloadCounter = 0;
			
			// Counts empty slots. With position5 and position6 false, two load cycles run.
			if(position1 == false)
				reloadCounter += 1;
			
			if(position2 == false)
				reloadCounter += 1;
			
			if(position3 == false)
				reloadCounter += 1;
			
			if(position4 == false)
				reloadCounter += 1;
			
			if(position5 == false)
				reloadCounter += 1;
			
			if(position6 == false)
				reloadCounter += 1;
			for (float i=0;i<reloadCounter;i++)
			{
				// Slows time to 0.8 for the flask pour, unless slow motion already owns the time
				// scale.
				if(!isSlowMo)
					Time.timeScale = 0.8f;
				
				flask.animation.Rewind("ShortFlaskIn");
				flask.animation.Play("ShortFlaskIn");
					
				yield return new WaitForSeconds(0.35f);
				
				flask.animation.Rewind("ShortFlaskOut");
				flask.animation.Play("ShortFlaskOut");
				
					
				yield return new WaitForSeconds(0.5f);
				
				if(!isSlowMo)
					Time.timeScale = 1;
				
				gunBody.animation.Rewind("LoadBullet");
				gunBody.animation.Play("LoadBullet");
				
				yield return new WaitForSeconds(0.25f);
				
				// Each cycle raises ammo by one, so the switch picks the next slot; starting from
				// 4, two cycles animate slots 5 and 6.
				ammo = ammo + 1;
				
				switch (ammo)
				{
					case 1:
						StartCoroutine(AnimateShell(load1,1));
						powderLoaded1 = true;
						break;
					case 2:
						StartCoroutine(AnimateShell(load2,2));
						powderLoaded2 = true;
						break;
					case 3:
						StartCoroutine(AnimateShell(load3,3));
						powderLoaded3 = true;
						break;
					case 4:
						StartCoroutine(AnimateShell(load4,4));
						powderLoaded4 = true;
						break;
					case 5:
						StartCoroutine(AnimateShell(load5,5));
						powderLoaded5 = true;
						break;
					case 6:
						StartCoroutine(AnimateShell(load6,6));
						powderLoaded6 = true;
						break;
					}
				yield return new WaitForSeconds(0.55f);
				
				yield return new WaitForSeconds(0.2f);
			}
			if(!isSlowMo)
				Time.timeScale = 0.65f;
			
			yield return new WaitForSeconds(0.35f);
			flask.animation.Play("ShortFlaskExit");
			if(!isSlowMo)
				Time.timeScale = 1;
			gunBody.animation.Play("RevertTilt");
			
			isBusy = false;
			reloading = false;
		}
	}
	
	public virtual void CheckReloadButton () {
		// Tapping the clip indicator drives the manual reload: it starts when the gun is upright
		// and has no charge, and finishes when the gun is tilted and charged. isTilting blocks a
		// tap during either transition.
		if(clipIndicator.guiTexture.HitTest(fingerPos) && !isReloading)
		{
			if(!isTilted && !isTilting && !isChambered)
			{
				StartCoroutine(StartReload());
			}
			if(isTilted && !isTilting && isChambered)
			{
				StartCoroutine(FinishReload());
			}
		}
	}
	
	/// <summary>
	/// Ends a manual reload. It slides the rod back in if it is still out, hides the flask, tilts
	/// the gun back and re-enables the other colliders. isTilting stays set for the 0.6 s the tilt
	/// takes.
	/// </summary>
	public virtual IEnumerator FinishReload () {
		isTilting = true;
		audio.PlayOneShot(menuSound1);
		isTilted = false;
		isReloading = false;
		
		if(isChambered)
			TutorialStep(1);
		else
			TutorialStep(3);
		
		if(isSlideable)
		{
			gunBody.animation.Play("RodSlideIn");
			isSlideable = false;
			yield return new WaitForSeconds(0.5f);
			audio.PlayOneShot(rodSliding);
		}
		if(flaskOnScreen)
			flask.animation.Play("FlaskDisappear");
		yield return new WaitForSeconds(0.05f);
		gunBody.animation.Play("ReloadDeTilt");
		flaskOnScreen = false;
		otherColliders.SetActiveRecursively(true);
		yield return new WaitForSeconds(0.55f);
		isTilting = false;
	}
	
	/// <summary>
	/// Begins a manual reload. The rod and flask colliders are parented to their meshes so they
	/// follow the animations. The rod control stays hidden until powder is dropped, and the other
	/// colliders are disabled so only the reload controls respond while tilted.
	/// </summary>
	public virtual IEnumerator StartReload () {
		isTilting = true;
		slideControl.transform.parent = rod.transform;
		audio.PlayOneShot(menuSound2);
		isReloading = true;
		isTilted = true;
		TutorialStep (4);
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
	
	/// <summary>
	/// Asks for another powder charge without tilting again; SlideTouch calls it after the first
	/// ram on an empty chamber.
	/// </summary>
	public virtual IEnumerator ContinueReload () {
		slideControl.transform.parent = rod.transform;
		audio.PlayOneShot(menuSound2);
		TutorialStep (4);
		flask.animation.Play("FlaskAppear");
		flaskOnScreen = true;
		flaskControl.transform.parent = flask.transform;
		slideControl.gameObject.active = false;
		otherColliders.SetActiveRecursively(false);
		yield return new WaitForSeconds(0.55f);
	}
	
	public virtual IEnumerator HideChamber () {
		// Waits only in the back view; in the front view it finishes at once.
		if(!viewNormal)
			yield return new WaitForSeconds(0.05f);
	}
	
	public virtual IEnumerator ShowChamber () {
		if(!viewNormal)
			yield return new WaitForSeconds(.2f*slowMoFactor);
	}
	
	public virtual void Bump() { //starts bump animation
		// Marks the clip as over-full (7) while showing the six-round texture; Rewind before Play
		// restarts the animation if it is already running.
		ammo = 7;
		audio.PlayOneShot(reload3);
		clipIndicator.guiTexture.texture = ammo6;
		
		if(!topLock)	
			gunBody.animation.Rewind("Bump");
		else
			gunBody.animation.Rewind("BumpToplock");
		
		if(!topLock)
			gunBody.animation.Play("Bump");
		else
			gunBody.animation.Play("BumpToplock");
	}
	
	/// <summary>
	/// Casts a ray up to 5 units from the touch point. A hit on TriggerControl follows the same
	/// fire or dry-fire rules as FireFromButton.
	/// </summary>
	public virtual IEnumerator CheckColliders() {
		if(!isFiring)
        {
	        Ray ray = (Ray)Camera.main.ScreenPointToRay(Input.mousePosition);
	        RaycastHit hit = new RaycastHit();
	
	        if (Physics.Raycast(ray, out hit, 5)) 
	        {
				if(hit.collider.name == "TriggerControl" && !isBusy)
				{
					if(!isBusy && !isFiring && isChambered && isHammered && isFrizzened || !isBusy && unlimitedAmmo)
					{
						StartCoroutine(FireGun());
					}
					else
					{
						if(isHammered && !isFrizzened)
						{
							gunBody.animation.Play("HammerForward");
							isHammered = false;
							audio.PlayOneShot(emptyClick);
						}
			
						if(isHammered && isFrizzened)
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
	/// Fire sequence in scaled time: flint spark at once, pan smoke and sparks after 0.1 s, muzzle
	/// flash and barrel smoke after 0.3 s. All charge and cocking flags are then cleared, and
	/// isBusy stays set for 0.9 s in total so no new action starts mid-shot.
	/// </summary>
	public virtual IEnumerator FireGun () { //main fire function
		isBusy = true;
		TutorialStep (3);
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		audio.PlayOneShot(flintlockSpark);
		yield return new WaitForSeconds(0.1f);
		chamberSmoke.Emit(5);
		chamberSmokeOS.Emit(5);
		smallChamberSpark.Emit(15);
		smallChamberSparkOS.Emit(15);
		yield return new WaitForSeconds(0.2f);
		Flash();
		barrelSmoke.Emit(5);
		
		isReloadable = true;
		isChambered = false;
		isDoubleChambered = false;
		isHammered = false;
		isFrizzened = false;
		
		yield return new WaitForSeconds(0.6f);
		isBusy = false;
	}
	
	public virtual void EjectShell () { 
		
	}
	
	/// <summary>
	/// Animates a sprite sheet with 8 columns (0.125 wide) and rows 0.0625 tall, walking 8 rows
	/// downward. The first pass steps 1+fast columns per frame, and the second pass always steps 2.
	/// With fast = 1 each pass shows 4 frames per row, 32 frames per pass.
	/// </summary>
	public virtual IEnumerator ShellSpin(GameObject shell, int fast) {
		yield return new WaitForSeconds(0.02f);
		
		for (float j=0;j<8;j+=1)
		{
			for(float i=0;i<8;i+=1+fast)
			{
				shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,j*-0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		
		for (float j=0;j<8;j+=1)
		{
			for(float i=0;i<8;i+=2)
			{
				shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,j*-0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		
	}
	
	/// <summary>
	/// Sets the clip texture for 0 to 6 rounds; any other value, such as the 7 set by Bump, leaves
	/// the current texture. With unlimitedAmmo on, reaching 1 refills ammo to 7 and marks every
	/// slot loaded.
	/// </summary>
	public virtual void UpdateClip () {
		switch (ammo)
		{
			case 0:
				clipIndicator.guiTexture.texture = ammo0;
			break;
			case 1:
				clipIndicator.guiTexture.texture = ammo1;
				
				if(unlimitedAmmo)
				{
					ammo = 7 ;
					position1=true;
					position2=true;
					position3=true;
					position4=true;
					position5=true;
					position6=true;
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
	/// Unsilenced shots turn on the muzzle flash object, restart its animation from frame 0 and
	/// play the full report; silenced shots only play the quieter sound.
	/// </summary>
	public virtual void Flash () {
		if(!silenced)
		{
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			audio.PlayOneShot(gunShot);
		}
		else
			audio.PlayOneShot(silencedGunShot);
	}
	
	public virtual void EjectBullet () { 
		
	}
	
	/// <summary>
	/// Same frame walk as ShellSpin, but offset 0.5 in v, so it reads a different block of rows on
	/// the sheet.
	/// </summary>
	public virtual IEnumerator BulletSpin(GameObject bullet, int fast) { 
		yield return new WaitForSeconds(0.02f);
		
		for (float j=0;j<8;j+=1)
		{
			for(float i=0;i<8;i+=1+fast)
			{
				bullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,0.5f+(j*-0.0625f)));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		
		for (float j=0;j<8;j+=1)
		{
			for(float i=0;i<8;i+=2)
			{
				bullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,0.5f+(j*-0.0625f)));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		
	}
	
	/// <summary>
	/// isFiring is held for 0.5 s and slideHold for 0.7 s, so the slide stays locked a little
	/// longer than firing is blocked.
	/// </summary>
	public virtual IEnumerator TriggerHold() {
		isFiring = true;
		slideHold = true;
		yield return new WaitForSeconds(.5f);
		isFiring = false;
		yield return new WaitForSeconds(.2f);
		slideHold = false;
	}
	
	public virtual void CheckSlide () {
		
	}
		
	public virtual void SetFilteredTexture (Texture2D newTexture) {
		
	}
	
	/// <summary>
	/// Runs on every frame a finger is held, casting a ray up to 5 units to find which drag control
	/// is under it. For each control, the first contact records a start point, and later frames
	/// turn the finger's movement from that point into an object offset.
	/// </summary>
	public virtual IEnumerator SlideTouch () {
		
	Ray ray = (Ray)Camera.main.ScreenPointToRay(Input.mousePosition);

	RaycastHit hit = new RaycastHit();

        if (Physics.Raycast(ray, out hit, 5)) 
        {

            //flask control
            if(hit.collider.name == "FlaskControl" && !movingToOtherSide  && isReloading)
            {
                if(!flaskTouched)
                {
                    flaskTouched = true;
                    flaskTouchedOnce = true;
                    flaskControlOriginalPosition = hit.point.y;
                    flaskControlOriginalPositionX = hit.point.x;
                }

                float flaskControlCurrentPosition = hit.point.y;
                flaskControlCurrentPositionX = hit.point.x;
                
                // Drag is scaled ×10, with x reversed: moving 0.05 up and 0.02 right moves the
                // flask +0.5 in y and -0.2 in x from its return position.
                float flaskControlOffset = (flaskControlCurrentPosition - flaskControlOriginalPosition) * 10f;
                float flaskControlOffsetX = (flaskControlCurrentPositionX - flaskControlOriginalPositionX) * -10f;
                
                flaskControl.size = new Vector3(.3f,.3f,.05f);

                if(flaskOnScreen)
                {
                	flaskTransform.localPosition = flaskReturnPosition + new Vector3(flaskControlOffsetX, flaskControlOffset, 0);

					Vector3 flaskPosition = flaskTransform.localPosition;

					//if flask is close enough to drop location link the flask mesh with the slide
					if(flaskPosition.x > -2.7672f && flaskPosition.x < -0.9345f && flaskPosition.y < -0.4849f && flaskPosition.y > -1.9267f && !isSlideable)
					{
						//ram set
						isSlideable = true;
						flask.animation.Play("FlaskLoad");
						flaskTouchedOnce = false;
						
						yield return new WaitForSeconds(1f);
						
						gunBody.animation.Play("LoadBullet");
						
						TutorialStep (5);
						
						yield return new WaitForSeconds(.5f);
                        
                        // The rod control appears only once the powder is in, so ramming cannot
                        // come before loading.
                        slideControl.gameObject.active = true;
                        flaskOnScreen = false;
                        flaskNeedsGuiding = false;
                        slideOnScreen = true;
                        isSlideable = true;
						
						yield return new WaitForSeconds(0.83f);
						
						audio.PlayOneShot(loadBullet);
						yield return new WaitForSeconds(.575f);
						audio.PlayOneShot(rodSliding);
					}
				}
			}

		    //rod control
		        
		    if(hit.collider.name == "SlideControl" && !movingToOtherSide && isReloading)
		    {
		    	if(!slideTouched)
                {
                    slideTouched = true;
                    slideControlOriginalPosition = hit.point.y;
                    slideControlOriginalPositionX = hit.point.x;
                }

                slideControlCurrentPosition = hit.point.y;
                float slideControlCurrentPositionX = hit.point.x;

                // Rod drag is scaled ×15, with x reversed like the flask.
                float slideControlOffset = (slideControlCurrentPosition - slideControlOriginalPosition) * 15f;
                float slideControlOffsetX = (slideControlCurrentPositionX - slideControlOriginalPositionX) * -15f;
                
                slideControl.size = new Vector3(.3f,.3f,.05f);

                if(slideOnScreen)
				{
					
					slideTransform.localPosition = slideReturnPosition + new Vector3(slideControlOffsetX,slideControlOffset, 0);
			
					Vector3 slidePosition = slideTransform.localPosition;
					
					// Bringing the rod into this rectangle rams the charge; isSlideable is cleared
					// at once so the ram happens only once.
					if(slidePosition.x > -8.2194f && slidePosition.x < -6.7943f && slidePosition.y < 1.688f && slidePosition.y > 0.5577f && isSlideable)
					{
						//ram set
						isSlideable = false;
						gunBody.animation.Play("RodSlideIn");
						yield return new WaitForSeconds(.15f);
						audio.PlayOneShot(loadingRod);
			
						// The first ram on an empty barrel chambers it and asks for a second
						// charge through ContinueReload; a ram while already chambered marks the
						// gun double-charged and closes the reload.
						if(!isChambered && !isDoubleChambered)
						{
							isChambered = true;
							yield return new WaitForSeconds(1.8f);
							audio.PlayOneShot(rodSliding);
							StartCoroutine(ContinueReload());
						}
						else
						{
							isChambered = true;
							isDoubleChambered = true;
							yield return new WaitForSeconds(1.8f);
							audio.PlayOneShot(rodSliding);
				
							yield return new WaitForSeconds(.5f);
							isReloading = false;
							TutorialStep (1);
							StartCoroutine(FinishReload());
						}
					}
				}
			}
		        
        //hammer
        
			if(hit.collider.name == "HammerControl" && !movingToOtherSide  && !isBusy)
			{
				if(!hammerTouched)
				{
					hammerTouched = true;
					hammerOffset = hit.point.x;
				}
			
				// Horizontal drag from the first contact point. Right after contact hammerCalc is
				// 0, which is below 0.1, so a plain tap counts as a backward pull.
				hammerCalc = hit.point.x - hammerOffset;
		        
				// A backward pull cocks one stage per touch: the hammer on the first touch, the
				// frizzen on the next. hammerCanSlide is cleared after a step and only the release
				// sets it again, so the frizzen block cannot run in the same touch as the hammer.
				if(hammerCalc < 0.1f && !isFrizzened && !slidingHammer) //backwards
				{
		            if(!isHammered && hammerCanSlide)
		            {
		                slidingHammer = true;
						hammerCanSlide = false;
		            	isHammered = true;
						gunBody.animation.Rewind("HammerBack");
						gunBody.animation.Play("HammerBack");
						audio.PlayOneShot(hammerCock);
						yield return new WaitForSeconds(0.01f);
		                slidingHammer = false;
		            }
					
					if(!isFrizzened && isHammered && hammerCanSlide)
					{
						slidingHammer = true;
						hammerCanSlide = false;
						isFrizzened = true;
						gunBody.animation.Rewind("FrizzenBack");
						gunBody.animation.Play("FrizzenBack");
						audio.PlayOneShot(frizzenCock);
						TutorialStep (2);
						yield return new WaitForSeconds(0.01f);
		                slidingHammer = false;
					}
				}
				
				//forwards
				if(hammerCalc > 0.1f && !slidingHammer && isHammered && hammerCanSlide)
				{
		            slidingHammer = true;
					hammerCanSlide = false;
		        	isHammered = false;
					gunBody.animation.Rewind("HammerForward");
					gunBody.animation.Play("HammerForward");
					yield return new WaitForSeconds(0.08f);
					if(isFrizzened)
					{
		                slidingHammer = true;
						hammerCanSlide = false;
						isFrizzened = false;
						gunBody.animation.Rewind("FrizzenForward");
						gunBody.animation.Play("FrizzenForward");
					}
						
					audio.PlayOneShot(letGo);
					
					if(isChambered)
						TutorialStep (1);
					else
						TutorialStep (3);
					
					yield return new WaitForSeconds(0.01f);
		            slidingHammer = false;
				}
			}
	     }
	}
	
	/// <summary>
	/// Brings in a replacement flask unless one has already come. flaskAcceleration is reset to 0
	/// after 0.3 s, so the next drop starts from rest.
	/// </summary>
	public virtual IEnumerator GetNewFlask () {
		yield return new WaitForSeconds(.15f);
		if(!gotNewFlask)
			flask.animation.Play("FlaskAppear");
		flaskOnScreen = true;
		flaskNeedsGuiding = true;
		yield return new WaitForSeconds(0.3f);
		flaskAcceleration = 0;
		gotNewFlask = true;
	}
	
	public virtual IEnumerator ReloadHold () {
		//hold for slide animation to finish
		if(isSlowMo)
		yield return new WaitForSeconds(1*slowMoFactor*2);
		else
		yield return new WaitForSeconds(1);
		
		slidingBullets=false;
	}
	
	/// <summary>
	/// Always stores the step and sets its text. The hint overlays fade in or out only while the
	/// tutorial is on. Steps 1 and 2 place their hint for the front or back view; the positions are
	/// GUITexture screen coordinates from 0 to 1. Step 1 shows the hammer hint, step 2 the trigger,
	/// steps 3 and 6 the chamber, and steps 4 and 5 only hide hints.
	/// </summary>
	public virtual void TutorialStep (int newStep) {
		tutorialStep = newStep;
		
		switch (tutorialStep)
		{
				case 1:
					tutorialText.guiTexture.texture = tutorialStep1;
					if(viewNormal)
					{
						TutorialHammer.transform.position = new Vector3(0.3428306f, 0.7575008f, 0);
						TutorialHammer.guiTexture.texture = slideHammer;
					}
					else
					{
						TutorialHammer.transform.position = new Vector3(0.640299f, 0.7575008f, 0);
						TutorialHammer.guiTexture.texture = slideHammerReverse;
					}
					if(isTutorialOn)
					{
						//fading in coroutines
						if(!TutorialHammer.guiTexture.enabled)
							StartCoroutine(FadeIn(TutorialHammer));
						//fading out coroutines
						if(TutorialChamber.guiTexture.enabled)
							StartCoroutine(FadeOut(TutorialChamber));
						if(TutorialTrigger.guiTexture.enabled)
							StartCoroutine(FadeOut(TutorialTrigger));
					}
					break;
					
				case 2:
					tutorialText.guiTexture.texture = tutorialStep2;
					if(viewNormal)
					{
						TutorialTrigger.transform.position = new Vector3(0.3622445f, 0.447593f, 0);
					}
					else
					{
						TutorialTrigger.transform.position = new Vector3(0.6306494f, 0.447593f, 0);
					}
					if(isTutorialOn)
					{
					//fading out coroutines
						if(TutorialHammer.guiTexture.enabled)
							StartCoroutine(FadeOut(TutorialHammer));
						if(TutorialArrow.guiTexture.enabled)
							StartCoroutine(FadeOut(TutorialArrow));
						if(TutorialChamber.guiTexture.enabled)
							StartCoroutine(FadeOut(TutorialChamber));
						if(!TutorialTrigger.guiTexture.enabled)
							StartCoroutine(FadeIn(TutorialTrigger));
					}
					break;
					
				case 3:
					tutorialText.guiTexture.texture = tutorialStep3;
					if(isTutorialOn)
					{
					//fading out coroutines
						if(TutorialHammer.guiTexture.enabled)
							StartCoroutine(FadeOut(TutorialHammer));
						if(TutorialTrigger.guiTexture.enabled)
							StartCoroutine(FadeOut(TutorialTrigger));
						if(!TutorialChamber.guiTexture.enabled)
							StartCoroutine(FadeIn(TutorialChamber));
					}
					break;
					
				case 4:
					tutorialText.guiTexture.texture = tutorialStep4;
					if(isTutorialOn)
						{
							//fading out coroutines
							if(TutorialChamber.guiTexture.enabled)
								StartCoroutine(FadeOut(TutorialChamber));
						}
					break;
					
				case 5:
					tutorialText.guiTexture.texture = tutorialStep5;
					if(isTutorialOn)
					{
						//fading out coroutines
						if(TutorialChamber.guiTexture.enabled)
							StartCoroutine(FadeOut(TutorialChamber));
						if(TutorialHammer.guiTexture.enabled)
							StartCoroutine(FadeOut(TutorialHammer));
						if(TutorialTrigger.guiTexture.enabled)
							StartCoroutine(FadeOut(TutorialTrigger));
					}
					break;
					
				case 6:
					tutorialText.guiTexture.texture = tutorialStep6;
					if(isTutorialOn)
					{
						//fading in coroutines
						if(!TutorialChamber.guiTexture.enabled)
							StartCoroutine(FadeIn(TutorialChamber));
					
						//fading out coroutines
						if(TutorialArrow.guiTexture.enabled)
							StartCoroutine(FadeOut(TutorialArrow));
						if(TutorialHammer.guiTexture.enabled)
							StartCoroutine(FadeOut(TutorialHammer));
						if(TutorialTrigger.guiTexture.enabled)
							StartCoroutine(FadeOut(TutorialTrigger));
					}
					break;
			}
	}
	
	/// <summary>
	/// Starts fully transparent and enables the overlay, raises alpha by 0.025 each frame for 20
	/// frames up to 0.475, then sets it to exactly 0.5, the same value FadeOut restores.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn) {
	
		Color startColor = fadeIn.color;
		startColor.a = 0;
		fadeIn.color = startColor;
		fadeIn.guiTexture.enabled = true;
		
		for (float i=0;i<0.5f;i+=0.025f)
		{
			float localColor = i;
			Color currentColor = fadeIn.color;
			currentColor.a = localColor;
			fadeIn.color = currentColor;
			yield return null;
		}
		
		float localColor2 = 0.5f;
		Color currentColor2 = fadeIn.color;
		currentColor2.a = localColor2;
		fadeIn.color = currentColor2;
	}

	public virtual IEnumerator FadeOut(GUITexture fadeOut) {

		// Lowers alpha from 0.5 by 0.025 each frame, then disables the overlay and sets alpha back
		// to 0.5, so a later enable without FadeIn shows it at its normal strength.
		for (float i=0.5f;i>0;i-=0.025f)
		{
			float localColor = i;
			Color currentColor = fadeOut.color;
			currentColor.a = localColor;
			fadeOut.color = currentColor;
			yield return null;
		}

		fadeOut.guiTexture.enabled = false;
		
		float localColor2 = 0.5f;
		Color currentColor2 = fadeOut.color;
		currentColor2.a = localColor2;
		fadeOut.color = currentColor2;
	}
	
	public virtual void Main () {
		// Fetches the camera control and muzzle animation components that the zoom, slow-motion
		// and flash code call into. The flash starts hidden and is parented to gunBody so it moves
		// with the gun.
		cameraControlScript = mainCamera.GetComponent(typeof(DoubleBarrelFlintlockCameraControl)) as DoubleBarrelFlintlockCameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
		newMuzzleFlash.transform.parent = gunBody.transform;
	}
}
