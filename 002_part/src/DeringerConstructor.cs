/*
 * Simulates a two-barrel break-open pistol on a touch device. It turns taps, drags and
 * accelerometer shakes into cocking, firing, latching, opening, ejecting and loading, and drives
 * the matching gun animations, sounds, ammo indicator, camera zoom, side view, settings menu and
 * tutorial overlay. Shared state lives in public flags such as isCocked, barrelLocked,
 * isOpenSimple, chambered1/2 with their spent flags, isBusy and isFiring. Coroutines set and clear
 * these flags across frames, so each action checks them before it starts. Update routes a press to
 * the Check* hit tests and a held touch to SlideTouch, while FixedUpdate handles shakes. Firing
 * runs FireFromButton or CheckColliders, then PrepFireGun, FireGun, Flash and UpdateClip, and most
 * actions end by calling TutorialStep.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class DeringerConstructor : MonoBehaviour
{
	/// <summary>
	/// Its animation component plays every gun-body clip used here: HammerBack, HammerForward,
	/// Fire, LatchForward, LatchBack, Open, Close, OpenSimple, CloseSimple, Bump and BumpToplock.
	/// </summary>
	public GameObject gunBody;
	public GameObject gunFront;
	public GameObject gunBack;
	public GameObject barrel;
	public GameObject barrelOtherSide;
	public GameObject trigger;
	public GameObject hammer;
	public GameObject gunBehind;
	/// <summary>
	/// Rounds 1 and 2 are shown during the automated Reload cycle, and rounds 3 and 4 by
	/// EjectBullet3 and EjectBullet4 while the barrel is open by hand.
	/// </summary>
	public GameObject ejectionBullet1;
	public GameObject ejectionBullet2;
	public GameObject ejectionBullet3;
	public GameObject ejectionBullet4;
	public GameObject barrelRelease;
	/// <summary>
	/// The first two load rounds play in Reload; LoadBullet3 and LoadBullet4 use the other two for
	/// hand loading, one chamber each.
	/// </summary>
	public GameObject loadBullet1;
	public GameObject loadBullet2;
	public GameObject loadBullet3;
	public GameObject loadBullet4;
	/// <summary>
	/// Deactivated while the barrel is open so the hammer can't be dragged back, and reactivated by
	/// CloseBarrel and by the dry-fire branches of FireGun.
	/// </summary>
	public GameObject hammerControlCollider;
	public GameObject barrelReleaseControlCollider;
	public GameObject barrelControlCollider;
	public GameObject TouchPad;
	public GameObject newMuzzleFlash;
	public Camera mainCamera;
	/// <summary>
	/// Screen position captured on mouse-down; every GUITexture HitTest in the Check* methods tests
	/// this point rather than the live mouse position.
	/// </summary>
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
	public GameObject ammoPileGUI;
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
	public GUITexture silencerAttachedGUI;
	public Texture2D silencerAttachedTexture;
	public Texture2D silencerDetachedTexture;
	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	public Texture2D tutorialStep5;
	public Texture2D tutorialStep6;
	public Texture2D tutorialStep7;
	public Texture2D tutorialStep8;
	public GUITexture TutorialArrow;
	public GUITexture TutorialArrowVertical;
	public GUITexture TutorialTrigger;
	public GUITexture TutorialSafety;
	public Texture2D safetyNormalTexture;
	public Texture2D safetyOtherSideTexture;
	public GUITexture TutorialHammer;
	public Texture2D hammerTexture;
	public Texture2D hammerReverseTexture;
	/// <summary>
	/// Current tutorial page, 1 to 8, written only through TutorialStep; the arrow coroutines keep
	/// running only while it stays at their page.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public bool arrowAnimating;
	/// <summary>
	/// Target x of the horizontal arrow in viewport units (0 to 1), which AnimateArrow eases
	/// toward; set per page and view side by TutorialStep.
	/// </summary>
	public float arrowDestination;
	public bool verticalArrowAnimating;
	/// <summary>
	/// Stays false until the first mouse release, so the touch already down when the scene starts
	/// is ignored by the press, hold, Escape and Menu handlers.
	/// </summary>
	public bool firstTouch;
	public float arrowDestinationVertical;
	public bool firstBulletFired;
	public bool isCocked;
	/// <summary>
	/// True while the latch holds the barrel shut. Shakes fire only in this state, and SlideTouch's
	/// release drag flips it after a 0.2 s latch animation.
	/// </summary>
	public bool barrelLocked = true;
	public bool barrelTouched;
	public Vector2 barrelTouchPosition;
	/// <summary>
	/// True for the 0.25 s of OpenBarrel or CloseBarrel; it blocks hammer cocking and a second
	/// barrel move during that time.
	/// </summary>
	public bool barrelAnimating;
	public bool reloadAnimationPlaying;
	public bool bullet1Loading;
	public bool bullet2Loading;
	public bool bullet3Loading;
	public bool bullet4Loading;
	/// <summary>
	/// Set when a hand load finishes and cleared when that round is ejected; Reload reads them to
	/// choose which chamber to fill next.
	/// </summary>
	public bool bullet3Loaded;
	public bool bullet4Loaded;
	public Transform cameraTransform;
	public GUITexture clipIndicator;
	public Texture2D ammo1b;
	public Texture2D ammo2;
	public Texture2D ammo1;
	public Texture2D ammo0;
	public Texture2D ammo2SS;
	public Texture2D ammo2SU;
	public Texture2D ammo2US;
	public Texture2D ammo1bS;
	public Texture2D ammo1S;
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
	public AudioClip barrelOpenSound;
	public AudioClip barrelCloseSound;
	public AudioClip bulletLoadSound;
	public AudioClip barrelLockSound;
	/// <summary>
	/// Delay in seconds before PlayBulletLoadSound plays the load sound inside the Reload cycle.
	/// </summary>
	public float timingSound = 0.7f;
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	public bool isSwiping;
	/// <summary>
	/// Held true for 0.2 s by triggerHold after a shot; it blocks CheckColliders, shake firing and
	/// the fire button from firing again.
	/// </summary>
	public bool isFiring;
	/// <summary>
	/// General lock held by multi-step coroutines such as Reload, latch moves and ToggleSettings,
	/// so a second action can't start mid-sequence.
	/// </summary>
	public bool isBusy;
	public bool userSliding;
	public bool triggerSliding;
	/// <summary>
	/// isOpen belongs to the automated Reload path; isOpenSimple is true while the barrel has been
	/// opened by drag or shake, and it enables hand loading and gravity ejection.
	/// </summary>
	public bool isOpen;
	public bool isOpenSimple;
	/// <summary>
	/// One flag per chamber says a cartridge is present, and the matching IsSpent flag says it has
	/// been fired. FireGun fires chamber 2 (top muzzle) before chamber 1 (bottom muzzle).
	/// </summary>
	public bool chambered1 = true;
	public bool chambered2 = true;
	public bool chambered1IsSpent;
	public bool chambered2IsSpent;
	public bool unlimitedAmmo;
	/// <summary>
	/// Mirrors the stored thumbstickDirection preference: true for direction 1, false for -1.
	/// </summary>
	public bool regularThumbstick;
	public bool triggerPulledBack;
	public bool bulletsLoadedThisSession;
	public int deviceOrientationIs;
	public bool bullet3Ejecting;
	public bool bullet4Ejecting;
	/// <summary>
	/// World-space point where the current drag on the barrel release began; later hits more than
	/// 0.025 to either side unlatch or relatch.
	/// </summary>
	public bool barrelLockTouched;
	public Vector2 barrelLockTouchPosition;
	public bool barrelLockMoving;
	/// <summary>
	/// True while the ammo pile GUI replaces the clip indicator; set on opening or ejecting and
	/// cleared by CloseBarrel.
	/// </summary>
	public bool ammoPileShown;
	public bool silenced;
	public bool textureFiltered;
	/// <summary>
	/// Held for 0.3 s after a shot by triggerHold; while set, Update doesn't start SlideTouch, so
	/// the firing touch can't also drag the hammer or latch.
	/// </summary>
	public bool slideHold;
	public bool movingToOtherSide;
	/// <summary>
	/// True for the front view; ToggleOtherSide clears it when it turns the camera 180 degrees, and
	/// tutorial hint positions and the gravity-eject orientation depend on it.
	/// </summary>
	public bool viewNormal = true;
	/// <summary>
	/// Extra z and y offsets added to originalCameraPosition to form the target that Update eases
	/// the camera toward; ToggleOtherSide changes them in two stages.
	/// </summary>
	public float viewDifferentOffset;
	public float viewHeightJumpOffset;
	/// <summary>
	/// zooming guards Zoom against re-entry. zoomedIn and zoomedOut are the two non-default views;
	/// both false is the normal framing.
	/// </summary>
	public bool zooming;
	public bool zoomedIn;
	public bool zoomedOut;
	public bool isSlowMo;
	public bool slideOffsetCalc;
	public bool triggerOffsetCalc;
	public bool hammerSoundHasTriggered;
	public bool needsBump;
	public bool topLock;
	/// <summary>
	/// Rounds left for limited firing; each limited shot takes one, Bump refills it to 15 and
	/// enabling unlimited ammo sets it to 2.
	/// </summary>
	public int ammo = 15;
	public int zoomDirection;
	public int zoomPivot;
	/// <summary>
	/// Cycles 1 to 6 to alternate between the two pooled shell objects.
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
	/// 1 normally, 0.25 in slow motion. Waits are multiplied by it and lerp rates divided by it to
	/// cancel Time.timeScale: at timeScale 0.25 a wait of 0.016 * 0.25 = 0.004 scaled seconds lasts
	/// 0.016 real seconds.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration;
	/// <summary>
	/// Low-pass averages of the three acceleration axes, used by FixedUpdate to strip out gravity
	/// and slow tilt.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	/// <summary>
	/// Time of the last shake response; shakes within 0.5 s of it are ignored.
	/// </summary>
	public float lastTime;
	public float topLockOffset;
	/// <summary>
	/// Seconds between sprite-sheet frames in ShellSpin and BulletSpin; 0.016 at start, then 0.02
	/// or 0.008 as SlowMo sets it.
	/// </summary>
	public float animationFrameTime = 0.016f;
	public Vector3 originalCameraPosition;
	public PistolCameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	/// <summary>
	/// Local y of the muzzle flash for the top and bottom barrel; FireGun moves the flash to the
	/// barrel that fired.
	/// </summary>
	public float muzzleTopPosition = -11.58866f;
	public float muzzleBottomPosition = -11.65762f;
	public bool hammerTouched;
	/// <summary>
	/// World y where the current hammer drag began; the hammer cocks once the touch moves more than
	/// 0.025 below it.
	/// </summary>
	public float hammerTouchPosition;
	public float speed = 5f;
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;
	/// <summary>
	/// Two pooled objects each for spent shells and live rounds; EjectShell and EjectBullet
	/// alternate between them so one can still be animating while the other starts.
	/// </summary>
	public GameObject ejectShell1;
	public GameObject ejectShell2;
	public GameObject ejectBullet1;
	public GameObject ejectBullet2;
	/// <summary>
	/// Looks up the menu GUI objects by hierarchy path and loads the button textures from Resources
	/// before Start uses them; a missing object leaves its field null, which makes the later
	/// guiTexture accesses fail.
	/// </summary>
	public virtual void  Awake (){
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
	/// Ends the analytics session when the app is paused, allowing it to resume within 120000 ms
	/// (two minutes), and starts a session again on resume.
	/// </summary>
	public virtual void  OnApplicationPause ( bool paused  ){

		if (paused==true)
		{
			
			FlurryAndroid.setContinueSessionMillis((long )120000);
			FlurryAndroid.onEndSession();
			
		}
		else
		{
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
		}
	}

	/// <summary>
	/// Resets ammo, menu visibility, thumbstick direction and time scale to their defaults when the
	/// scene loads.
	/// </summary>
	public virtual void  Start (){
		// Every camera target in Update, Zoom and ReturnCamera is an offset from this starting
		// position, so it must be read before any of them move the camera.
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		ammo = 15;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// ClampForever holds each gun clip on its last frame; HammerBack, for instance, keeps the
		// hammer drawn until another clip plays.
		gunBody.animation.wrapMode = WrapMode.ClampForever;
		// Taken before the trigger is ever moved; mouse release snaps the trigger back to this
		// cached local x.
		cacheReturnPosition();
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		// GetFloat returns 0 when the key has never been saved, so a first run falls into the
		// regular (1) branch.
		float thumbstickDir = PlayerPrefs.GetFloat("thumbstickDirection");
		if(thumbstickDir==-1){
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
			regularThumbstick = false;
		}
		else{
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
			regularThumbstick = true;
		}
		animationFrameTime = 0.016f;
		// Parenting the flash and the two control colliders to the moving parts makes them follow
		// those parts through the animations.
		newMuzzleFlash.transform.parent = gunFront.transform;
		barrelReleaseControlCollider.transform.parent = barrelRelease.transform;
		barrelControlCollider.transform.parent = barrel.transform;
		// Time.timeScale is global and survives scene loads, so a leftover 0.25 from slow motion
		// is cleared here and slowMoFactor is matched to it.
		Time.timeScale = 1;
		slowMoFactor = 1;
	}

	/// <summary>
	/// Stores the trigger's resting x in local and world space.
	/// </summary>
	public virtual void  cacheReturnPosition (){
		localTriggerReturnPosition = trigger.transform.localPosition.x;
		triggerReturnPosition = trigger.transform.position.x;
	}

	/// <summary>
	/// Shake detector. Each axis keeps a running average of 10% new reading and 90% old, and the
	/// reading minus that average gives the sudden part of the motion. Example: with the average
	/// near 0, an x jump to 2.5 moves the average to 0.25 and leaves 2.25, which reaches the 2.2
	/// threshold.
	/// </summary>
	public virtual void  FixedUpdate (){
		myAccelerometer1 = ((Input.acceleration.x * 0.1f) + (myAccelerometer1 * 0.9f));
		myAccelerometer2 = ((Input.acceleration.y * 0.1f) + (myAccelerometer2 * 0.9f));
		myAccelerometer3 = ((Input.acceleration.z * 0.1f) + (myAccelerometer3 * 0.9f));
		float FilteredAccelerationX = (Input.acceleration.x - myAccelerometer1);
		float FilteredAccelerationY = (Input.acceleration.y - myAccelerometer2);
		float FilteredAccelerationZ = (Input.acceleration.z - myAccelerometer3);
		float RawShakeValue = Mathf.Sqrt((((FilteredAccelerationX * FilteredAccelerationX) + (FilteredAccelerationY * FilteredAccelerationY)) + (FilteredAccelerationZ * FilteredAccelerationZ)));
		// 2.2 is the magnitude of the filtered acceleration vector, so a shake on any axis or mix
		// of axes counts.
		if((RawShakeValue>=2.2f)){
			if((Time.time>(lastTime+0.5f))){
				// A latched, cocked gun fires on a shake. An unlatched gun opens if closed; if
				// open it closes, except in portrait, where loaded chambers are ejected first and
				// the barrel closes only after both are empty.
				if(barrelLocked)
				{
					if((!isFiring&&(!isBusy&&(!isOpen&&(!isOpenSimple&&isCocked))))){
						FireFromButton();
					}
				}
				else
				{
					if(!barrelAnimating)
					{
						if(!isOpenSimple) StartCoroutine(OpenBarrel());
						else
						{
							if(Input.deviceOrientation != DeviceOrientation.Portrait)
							{
								if(!bullet4Ejecting && !bullet3Ejecting && !bullet3Loading && !bullet4Loading) StartCoroutine(CloseBarrel());
							}
							else
							{
								if(!chambered1 && !chambered2)
								{
									if(!bullet4Ejecting && !bullet3Ejecting && !bullet3Loading && !bullet4Loading) StartCoroutine(CloseBarrel());
								}
								else
								{
									if(chambered1) StartCoroutine(EjectBullet4());
									if(chambered2) StartCoroutine(EjectBullet3());
								}
							}
						}
					}
				}
				// Updated whether or not an action started, so every strong shake restarts the 0.5
				// s debounce.
				lastTime = Time.time;
			}
		}
	}
	/// <summary>
	/// Runs gravity ejection, hardware keys, camera easing and touch dispatch every frame.
	/// </summary>
	public virtual void  Update (){
		// With the barrel open, holding the device upright (portrait for the front view, upside
		// down for the other side) tips out any loaded round. Eject clears the chamber flag at
		// once, so each round starts one eject; a round still loading is left until its load
		// finishes.
		if(isOpenSimple){
			if(chambered1 || chambered2){
				if(viewNormal){
					if(Input.deviceOrientation == DeviceOrientation.Portrait){
						if(chambered1 && !bullet4Loading) StartCoroutine(EjectBullet4());
						if(chambered2 && !bullet3Loading) StartCoroutine(EjectBullet3());
					}
				}
				else{
					if(Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown){
						if(chambered1 && !bullet4Loading) StartCoroutine(EjectBullet4());
						if(chambered2 && !bullet3Loading) StartCoroutine(EjectBullet3());
					}
				}
			}
		}
		
			// The Escape key resets time scale, saves the next scene name and loads the loading
			// scene; the Menu key toggles the settings panel.
			if(Input.GetKeyUp(KeyCode.Escape)&&firstTouch)
			{
				Time.timeScale = 1;
				PlayerPrefs.SetString("LoadLevel","GunSelection3");
				audio.PlayOneShot(menuSound1);
				Application.LoadLevel("Loading");
			}
			if(Input.GetKeyUp(KeyCode.Menu)&&firstTouch)
			{
				audio.PlayOneShot(menuSound1);
				StartCoroutine(ToggleSettings());
				
				
			}
		
		// Eases the camera toward the target for the current zoom state. The factor deltaTime * 25
		// / slowMoFactor is about 0.42 per frame at 60 fps and stays the same in real time under
		// slow motion.
		if(!zoomedIn&&!zoomedOut)
		{
			// Skipped entirely while silenced, so in that mode the camera stays where the zoom
			// coroutines left it.
			if(!silenced&&mainCamera.transform.position!=originalCameraPosition+new Vector3(0,0,viewDifferentOffset)) cameraTransform.position = Vector3.Lerp(cameraTransform.position,originalCameraPosition+new Vector3(0,viewHeightJumpOffset,viewDifferentOffset),Time.deltaTime*25/slowMoFactor);
		}
			
		else if(!zoomedIn&&zoomedOut)
		{
			if(mainCamera.transform.position!=originalCameraPosition+new Vector3(0.23f,0,viewDifferentOffset)) cameraTransform.position = Vector3.Lerp(cameraTransform.position,originalCameraPosition+new Vector3(0.23f,viewHeightJumpOffset,viewDifferentOffset),Time.deltaTime*25/slowMoFactor);
		}
			
		else if(zoomedIn)
		{
			// When zoomed in only z is eased (to follow side changes); x and y stay where Zoom
			// placed them.
			if(mainCamera.transform.position.z!=(originalCameraPosition.z+viewDifferentOffset))
			{
				float z = Mathf.Lerp(cameraTransform.position.z,(originalCameraPosition.z+viewDifferentOffset),Time.deltaTime*25/slowMoFactor);
				Vector3 pos = cameraTransform.position;
				pos.z = z;
				cameraTransform.position = pos;
			}
		}
		
		// A press records its position and runs the hit tests for the current menu state. The
		// order matters: once CheckCloseSettings starts ToggleSettings, isBusy is already set, so
		// the following CheckSettings can't reopen the panel from the same tap.
		if(Input.GetMouseButtonDown(0)&&firstTouch)
		{
			downX=(int)Input.mousePosition.x;
			downY=(int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			if(!isSettingsMenu){
				CheckTutorial();
				CheckOtherSide();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				CheckColliders();
			}
			else{
				if(isAccessoriesMenu){
					CheckSettings();
					CheckCloseSettings();
					CheckBackToGunSelection();
				}
				else{
					CheckSlowMo();
					CheckLimitedAmmo();
					CheckThumbstick();
					CheckCloseSettings();
					CheckSettings();
					CheckBackToGunSelection();
				}
			}
		}
		// The first release only arms firstTouch. Later releases re-enable camera navigation,
		// reset the fire button and clear the drag-start flags so the next drag records new start
		// points, then put the trigger back at its cached x.
		if(Input.GetMouseButtonUp(0))
		{
			if(firstTouch)
			{
				upX=(int)Input.mousePosition.x;
				upY=(int)Input.mousePosition.y;
				cameraControlScript.SetNavigate(true);
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				if(!isSettingsMenu){
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					hammerTouched = false;
					barrelTouched = false;
					barrelLockTouched = false;
					gunBody.animation.wrapMode = WrapMode.ClampForever;
					float xPos = localTriggerReturnPosition;
					Vector3 triggerPos = trigger.transform.localPosition;
					triggerPos.x = xPos;
					trigger.transform.localPosition = triggerPos;
				}
			}
			else firstTouch = true;
		}

		// A held touch starts a new SlideTouch each frame, except in the menu or during the
		// post-shot slideHold.
		if(Input.GetMouseButton(0)&&firstTouch)
		{
			mouseX= (int)Input.mousePosition.x;
			mouseY= (int)Input.mousePosition.y;
			if(!isSettingsMenu&&!slideHold) StartCoroutine(SlideTouch());
		}
	}
	/// <summary>
	/// Leaves the simulator through the loading scene, setting time scale back to 1 first because
	/// slow motion changes it globally.
	/// </summary>
	public virtual void  CheckBackToGunSelection (){
		if(GUIControlSelectGun.guiTexture.HitTest(fingerPos)){
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel","GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}
	/// <summary>
	/// The zooming flag stops a second tap from starting overlapping zoom loops; SetNavigate(false)
	/// keeps camera navigation off until the next mouse release.
	/// </summary>
	public virtual void  CheckZoom (){
		if(GUIZoomButton.guiTexture.HitTest(fingerPos)&&!zooming){
			StartCoroutine(Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}
	/// <summary>
	/// Cycles views: normal to zoomedIn, zoomedIn back to normal or (when silenced) to zoomedOut,
	/// and zoomedOut to normal. Each loop steps fieldOfView by 1 per tick and then snaps it to the
	/// final value. Example: normal to zoomedIn runs 18.2, 17.2 ... 10.2 (nine ticks of 0.016 *
	/// slowMoFactor) and then sets 9.175.
	/// </summary>
	public virtual IEnumerator  Zoom (){
		if(zoomedOut){
			zooming = true;
			zoomedOut = false;
			cameraControlScript.zoomedOut = false;
			if(silenced) cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			for(float i = 27.75f;i>19;i-=1)
			{
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position,originalCameraPosition+new Vector3(0,0,viewDifferentOffset),Time.deltaTime*25/slowMoFactor);
				yield return new WaitForSeconds(0.016f*slowMoFactor);
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		}
		else if(zoomedIn){
			if(silenced){
				zooming = true;
				zoomedIn = false;
				zoomedOut = true;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.zoomedOut = true;
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				for(float i = 9;i<27;i+=1)
				{
					mainCamera.fieldOfView = i;
					cameraTransform.position = Vector3.Lerp(cameraTransform.position,originalCameraPosition+new Vector3(0.23f,0,viewDifferentOffset),Time.deltaTime*25/slowMoFactor);
					yield return new WaitForSeconds(0.016f*slowMoFactor);
				}
				mainCamera.fieldOfView = 27.75f;
				zooming = false;
				GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			}
			
			else{
				zooming = true;
				zoomedIn = false;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
				for(float i = 9;i<18;i+=1)
				{
					mainCamera.fieldOfView = i;
					yield return new WaitForSeconds(0.016f*slowMoFactor);
				}
				mainCamera.fieldOfView = 18.25f;
				zooming = false;
			}
		}
		else{
			// Entering zoom turns the tutorial off, since its overlay positions are laid out for
			// the normal field of view.
			if(isTutorialOn) ToggleTutorialObjects();
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
			for(float i = 18.2f;i>10;i-=1)
			{
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position,originalCameraPosition+new Vector3(-0.0537082f,0.0449276f,viewDifferentOffset),Time.deltaTime*25);
				yield return new WaitForSeconds(0.016f*slowMoFactor);
			}
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}
		
	}
	/// <summary>
	/// Widens from the normal 18.25 field of view straight to the zoomed-out 27.75 and slides the
	/// camera 0.23 along x, setting the same flags as Zoom's silenced branch.
	/// </summary>
	public virtual IEnumerator  SilencerZoom (){
		zooming = true;
		zoomedIn = false;
		zoomedOut = true;
		cameraControlScript.zoomedIn = false;
		cameraControlScript.zoomedOut = true;
		cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
		for(float i = 18.25f;i<27;i+=1)
		{
			mainCamera.fieldOfView = i;
			cameraTransform.position = Vector3.Lerp(cameraTransform.position,originalCameraPosition+new Vector3(0.23f,0,viewDifferentOffset),Time.deltaTime*25);
			yield return new WaitForSeconds(0.016f*slowMoFactor);
		}
		mainCamera.fieldOfView = 27.75f;
		zooming = false;
	}
	/// <summary>
	/// A hit on the motion button toggles slow motion and keeps navigation off for this touch.
	/// </summary>
	public virtual void  CheckSlowMo (){
		if(slowMoGUI.guiTexture.HitTest(fingerPos))
		{
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}
	/// <summary>
	/// Toggles slow motion across the global time scale, the muzzle and touch-pad scripts, audio
	/// pitch and sprite frame time. Slow motion runs at 0.25 speed with pitch 0.75 and 0.008 s
	/// sprite frames; normal runs at speed 1 with pitch 1 and 0.02 s frames.
	/// </summary>
	public virtual void  SlowMo (){
		if(isSlowMo){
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
		else{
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
	
	public virtual void  CheckLimitedAmmo (){
		if(unlimitedAmmoGUI.guiTexture.HitTest(fingerPos)){
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Turning unlimited ammo on sets ammo to 2 and refreshes the indicator, which shows the
	/// full-two texture for as long as unlimited is on; turning it off leaves ammo unchanged.
	/// </summary>
	public virtual void  LimitAmmo (){
		if(unlimitedAmmo){
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture;
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.guiTexture.texture = unlimitedAmmoTexture;
			ammo = 2;
			UpdateClip();
		}
	}
	public virtual void  CheckThumbstick (){
		if(thumbstickControlGUI.guiTexture.HitTest(fingerPos)){
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Flips the thumbstick direction, saves it to PlayerPrefs so Start restores it next session,
	/// and passes it to the camera control script.
	/// </summary>
	public virtual void  SetThumbstick (){
		if(regularThumbstick){
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection",-1);
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection",1);
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
		}
		
	}
	public virtual void  CheckAccessories (){
	}
	
	/// <summary>
	/// Hides the settings controls and shows the accessories panel; after this, Update routes
	/// presses only to CheckSettings, CheckCloseSettings and CheckBackToGunSelection.
	/// </summary>
	public virtual void  ChooseAccessories (){
		isAccessoriesMenu = true;
		audio.PlayOneShot(menuSound2);
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		accessoriesMenuGUI.guiTexture.enabled = true;
	}
	public virtual void  CheckSilencer (){
	}
	
	public virtual void  ToggleSilencer (){
	}
	
	/// <summary>
	/// Runs 31 lerp ticks toward originalCameraPosition, one per 0.016 * slowMoFactor seconds,
	/// without changing the view flags.
	/// </summary>
	public virtual IEnumerator  ReturnCamera (){
		for(int i = 1; i<32;i++){
			cameraTransform.position = Vector3.Lerp(cameraTransform.position,originalCameraPosition,Time.deltaTime*25);
			yield return new WaitForSeconds(0.016f*slowMoFactor);
		}
	}
	/// <summary>
	/// movingToOtherSide blocks a second toggle until the current one finishes.
	/// </summary>
	public virtual void  CheckOtherSide (){
		if(otherSideGUI.guiTexture.HitTest(fingerPos)&&!movingToOtherSide) StartCoroutine(ToggleOtherSide());
	}
	/// <summary>
	/// Switches sides in two stages. It first sets an intermediate offset (z 1.72, y 0.175) for
	/// Update to ease toward, then after 0.25 s swaps the front and back gun renderers, turns the
	/// camera to 180 or 0 degrees and sets the final z offset (3.5 or 0). The flag clears 0.2 s
	/// later. viewNormal flips first, so TutorialStep places hints for the new side.
	/// </summary>
	public virtual IEnumerator  ToggleOtherSide (){
		movingToOtherSide = true;
		if(viewNormal){
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f*slowMoFactor);
			gunBack.renderer.enabled = true;
			gunFront.renderer.enabled = false;
			if(isTutorialOn) TutorialStep(tutorialStep);
			int newDegrees = 180;
			Vector3 rotation = mainCamera.transform.localEulerAngles;
			rotation.y = newDegrees;
			mainCamera.transform.localEulerAngles = rotation;
				viewDifferentOffset = 3.5f;
				viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
		else{
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f*slowMoFactor);
			gunBack.renderer.enabled = false;
			gunFront.renderer.enabled = true;
			if(isTutorialOn) TutorialStep(tutorialStep);
			int newDegrees = 0;
			Vector3 rotation = mainCamera.transform.localEulerAngles;
			rotation.y = newDegrees;
			mainCamera.transform.localEulerAngles = rotation;
				viewDifferentOffset = 0;
				viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
	}
	/// <summary>
	/// Opens settings only; closing is left to CheckCloseSettings, and isBusy blocks a tap during a
	/// toggle already under way.
	/// </summary>
	public virtual void  CheckSettings (){
		if(GUISettingsButton.guiTexture.HitTest(fingerPos)&&!isSettingsMenu&&!isBusy) StartCoroutine(ToggleSettings());
	}
	/// <summary>
	/// Shows or hides the settings controls and swaps the side-view button for the top menu. isBusy
	/// stays set for one frame so taps handled in the same frame can't toggle again.
	/// </summary>
	public virtual IEnumerator  ToggleSettings (){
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
			if(isTutorialOn) ToggleTutorialObjects();
			
		}
		yield return null;
		isBusy = false;
	}
	/// <summary>
	/// Closes when the tap lands outside the settings panel and off the select-gun control, or on
	/// the close control. &amp;&amp; binds tighter than ||, so a hit on the close control is enough
	/// by itself.
	/// </summary>
	public virtual void  CheckCloseSettings (){
		if(!settingsMenuGUI.guiTexture.HitTest(fingerPos)&&isSettingsMenu&&!GUIControlSelectGun.guiTexture.HitTest(fingerPos)||GUIControlCloseMenu.guiTexture.HitTest(fingerPos)){
			StartCoroutine(ToggleSettings());
		}
			
		
	}
	
	public virtual void  CheckTutorial (){
		if(GUITutorialButton.guiTexture.HitTest(fingerPos)) ToggleTutorialObjects();
	}
	/// <summary>
	/// Turning on cancels slow motion and any zoom and shows the page for the current tutorialStep.
	/// Turning off hides every hint and moves the horizontal arrow back to x 0.5.
	/// </summary>
	public virtual void  ToggleTutorialObjects (){
		if(!isTutorialOn){
			if(isSlowMo)SlowMo();
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.guiTexture.enabled = true;
			if(!silenced){
				if(zoomedIn) StartCoroutine(Zoom());
			}
			else{
				if(zoomedOut)ToggleSilencer();
				else if(zoomedIn) StartCoroutine(Zoom());
			}
			TutorialStep(tutorialStep);
		}
		else{
			isTutorialOn = false;
			tutorialText.guiTexture.enabled = false;
			TutorialArrow.guiTexture.enabled = false;
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
			float arrowX = 0.5f;
			Vector3 arrowPos = TutorialArrow.transform.position;
			arrowPos.x = arrowX;
			TutorialArrow.transform.position = arrowPos;
			TutorialTrigger.guiTexture.enabled = false;
			TutorialSafety.guiTexture.enabled = false;
			TutorialHammer.guiTexture.enabled = false;
			TutorialArrowVertical.guiTexture.enabled = false;
		}
	}
	/// <summary>
	/// Eases the horizontal arrow's x toward arrowDestination at deltaTime * 4 / slowMoFactor per
	/// tick for pages 1, 3 and 8. Each loop ends as soon as the page changes or the tutorial turns
	/// off.
	/// </summary>
	public virtual IEnumerator  AnimateArrow (){
		TutorialArrow.guiTexture.enabled = true;
		Transform arrowTransform = null;
		arrowTransform = TutorialArrow.transform;
		if(tutorialStep==1){
			while(tutorialStep==1&&isTutorialOn)
			{
				float newPosition = Mathf.Lerp(arrowTransform.position.x,arrowDestination,Time.deltaTime*4/slowMoFactor);
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.x = newPosition;
				arrowTransform.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
			}
		}
		if(tutorialStep==3){
			while(tutorialStep==3&&isTutorialOn)
			{
				float newPosition = Mathf.Lerp(arrowTransform.position.x,arrowDestination,Time.deltaTime*4/slowMoFactor);
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.x = newPosition;
				arrowTransform.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
			}
		}
		if(tutorialStep==8){
			while(tutorialStep==8&&isTutorialOn)
			{
				float newPosition = Mathf.Lerp(arrowTransform.position.x,arrowDestination,Time.deltaTime*4/slowMoFactor);
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.x = newPosition;
				arrowTransform.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
			}
		}
	}
	/// <summary>
	/// Same easing as AnimateArrow but on y toward arrowDestinationVertical, for pages 4 and 7.
	/// </summary>
	public virtual IEnumerator  AnimateArrowVertical (){
		TutorialArrowVertical.guiTexture.enabled = true;
		Transform arrowTransform = null;
		arrowTransform = TutorialArrowVertical.transform;
		if(tutorialStep==4){
			while(tutorialStep==4&&isTutorialOn)
			{
				float newPosition = Mathf.Lerp(arrowTransform.position.y,arrowDestinationVertical,Time.deltaTime*4/slowMoFactor);
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.y = newPosition;
				arrowTransform.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
			}
		}
		if(tutorialStep==7){
			while(tutorialStep==7&&isTutorialOn)
			{
				float newPosition = Mathf.Lerp(arrowTransform.position.y,arrowDestinationVertical,Time.deltaTime*4/slowMoFactor);
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.y = newPosition;
				arrowTransform.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
			}
		}
	}
	/// <summary>
	/// The button texture goes active on any hit, even while busy or firing, and mouse release sets
	/// it back. An uncocked press only clicks.
	/// </summary>
	public virtual void  CheckFireButton() {
		if(GUIFireButton.guiTexture.HitTest(fingerPos))
		{
			if(!isBusy&&!isFiring){
				if(isCocked) FireFromButton();
				else audio.PlayOneShot(emptyClick);
				cameraControlScript.SetNavigate(false);
			}
			GUIFireButton.guiTexture.texture = fireButtonActiveGUI ;
		}
	}
	/// <summary>
	/// Fires only with the barrel shut. With a chamber flag set it fires, takes one from ammo when
	/// limited and starts the triggerHold lockout. Example: at ammo 0 the shot still fires, then
	/// chambered1 is cleared. With no chambers, unlimited ammo still fires; otherwise the hammer
	/// falls on an empty click.
	/// </summary>
	public virtual void  FireFromButton() {
		if(!isBusy&&!isOpen&&!isOpenSimple){
			if(chambered1||chambered2){
				PrepFireGun();
				if(!unlimitedAmmo){
					if(ammo==0)chambered1 = false;
					if(ammo>0){
						ammo-=1;
					}
				}
				StartCoroutine(triggerHold());
			}
			else{
				if(unlimitedAmmo) FireGun();
				else{
					audio.PlayOneShot(emptyClick);
					StartCoroutine(FireEmpty());
				}
			}
		}
	}
	/// <summary>
	/// Starts Reload; that coroutine decides between hand loading one chamber and the full
	/// automated cycle.
	/// </summary>
	public virtual void  CheckReloadButton (){
		if(GUIControlReload.guiTexture.HitTest(fingerPos)){
			cameraControlScript.SetNavigate(false);
			StartCoroutine(Reload());
		}
	}
	
	/// <summary>
	/// Loads the top chamber (chambered2). The chamber flag is set at the start so Update's gravity
	/// eject and a repeated Reload skip it; the round counts as live only after the 1 s load clip.
	/// The tutorial moves to page 7 once both chambers hold live rounds, otherwise to page 6.
	/// </summary>
	public virtual IEnumerator  LoadBullet3 (){
		bullet3Loading = true;
		chambered2 = true;
		loadBullet3.renderer.enabled = true;
		loadBullet3.animation.Play("Load");
		yield return new WaitForSeconds(1);
		audio.PlayOneShot(bulletLoadSound);
		bullet3Loaded = true;
		bullet3Loading = false;
		chambered2IsSpent = false;
		loadBullet3.renderer.enabled = false;
		UpdateClip();
			if(chambered1 && !chambered1IsSpent && chambered2 && !chambered2IsSpent) TutorialStep(7);
			else TutorialStep(6);
	}
	
	/// <summary>
	/// Loads the bottom chamber (chambered1) the same way; Reload fills this one first.
	/// </summary>
	public virtual IEnumerator  LoadBullet4 (){
		bullet4Loading = true;
		chambered1 = true;
		loadBullet4.renderer.enabled = true;
		loadBullet4.animation.Play("Load");
		yield return new WaitForSeconds(1);
		audio.PlayOneShot(bulletLoadSound);
		bullet4Loaded = true;
		bullet4Loading = false;
		chambered1IsSpent = false;
		loadBullet4.renderer.enabled = false;
		UpdateClip();
			if(chambered1 && !chambered1IsSpent && chambered2 && !chambered2IsSpent) TutorialStep(7);
			else TutorialStep(6);
	}
	
	/// <summary>
	/// Refills ammo to 15 and plays the bump clip, choosing the toplock variant when topLock is
	/// set. Rewind restarts the clip even if it is already playing. The tutorial page depends on
	/// whether the bottom chamber is loaded.
	/// </summary>
	public virtual void  Bump (){
		ammo = 15;
		audio.PlayOneShot(reload3);
		if(!topLock){
			gunBody.animation.Rewind("Bump");
			gunBody.animation.Play("Bump");
		}
		else{
			gunBody.animation.Rewind("BumpToplock");
			gunBody.animation.Play("BumpToplock");
		}
		if(!chambered1) TutorialStep(1);
		else TutorialStep(3);
	}
	
	/// <summary>
	/// With the barrel open by hand, each call loads one chamber, bottom first. Otherwise it runs
	/// the full cycle under isBusy: unlatch if locked (0.25 s), open and eject both and load two
	/// (0.5 + 0.65 s), close (0.5 s), relatch (0.25 s), about 2.15 s in all. It ends with both
	/// chambers live and the barrel latched.
	/// </summary>
	public virtual IEnumerator  Reload (){
		if(isOpenSimple){
			if(!bullet4Loading && !bullet4Loaded) StartCoroutine(LoadBullet4());
			else if(!bullet3Loading && !bullet3Loaded) StartCoroutine(LoadBullet3());
		}
		else{
		if(!isOpen && !isBusy && !reloadAnimationPlaying){
			isBusy = true;
			reloadAnimationPlaying = true;
			if(barrelLocked){
				gunBody.animation.Play("LatchForward");
				audio.PlayOneShot(barrelLockSound);
				yield return new WaitForSeconds(0.25f);
			}
			if(chambered1) ejectionBullet1.renderer.enabled = true;
			if(chambered2) ejectionBullet2.renderer.enabled = true;
			// A vertical offset of -0.5 shifts the round's texture by half its height, so spent
			// rounds are drawn from the other half of the sheet.
			if(chambered1IsSpent) ejectionBullet1.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0,-0.5f));
			else ejectionBullet1.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0,0));
			if(chambered2IsSpent) ejectionBullet2.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0,-0.5f));
			else ejectionBullet2.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0,0));
			gunBody.animation.Play("Open");
			ejectionBullet1.animation.Play("Eject");
			ejectionBullet2.animation.Play("Eject");
			loadBullet1.animation.Play("Load");
			loadBullet2.animation.Play("Load");
			loadBullet1.renderer.enabled = true;
			loadBullet2.renderer.enabled = true;
			audio.PlayOneShot(barrelOpenSound);
			StartCoroutine(PlayBulletLoadSound());
			yield return new WaitForSeconds(0.5f);
			
			// The indicator shows ammo0 while the chambers are empty and switches to ammo2 at the
			// moment the new rounds are drawn in.
			clipIndicator.guiTexture.texture = ammo0;
			yield return new WaitForSeconds(0.65f);
			clipIndicator.guiTexture.texture = ammo2;
			loadBullet1.renderer.enabled = false;
			loadBullet2.renderer.enabled = false;
			ejectionBullet1.renderer.enabled = false;
			ejectionBullet2.renderer.enabled = false;
			gunBody.animation.Play("Close");
			audio.PlayOneShot(barrelCloseSound);
			yield return new WaitForSeconds(0.5f);
			gunBody.animation.Play("LatchBack");
			audio.PlayOneShot(barrelLockSound);
			yield return new WaitForSeconds(0.25f);
			chambered1IsSpent = false;
			chambered1 = true;
			chambered2IsSpent = false;
			chambered2 = true;
			isBusy = false;
			isOpen = false;
			barrelLocked = true;
			reloadAnimationPlaying = false;
			TutorialStep(1);
		}
		}
	}
	
	public virtual IEnumerator  PlayBulletLoadSound (){
		yield return new WaitForSeconds(timingSound);
		audio.PlayOneShot(bulletLoadSound);
	}
	/// <summary>
	/// Casts a ray up to 5 units from the tap and responds only to the collider named
	/// TriggerControl. Its firing rules match FireFromButton, except the hammer must be cocked
	/// first; otherwise the tap only clicks.
	/// </summary>
	public virtual void  CheckColliders() {
		if(!isFiring){
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray,out hit,5)){
				Transform objectHit = hit.transform;
				if(hit.collider.name =="TriggerControl"){
					if(isCocked){
						cameraControlScript.SetNavigate(false);
						if(!isBusy&&!isOpen&&!isOpenSimple){
							if(chambered1||chambered2){
								PrepFireGun();
								if(!unlimitedAmmo){
									if(ammo==0)chambered1 = false;
									if(ammo>0){
										ammo-=1;
									}
								}
								StartCoroutine(triggerHold());
							}
							else{
								if(unlimitedAmmo) FireGun();
								else{
									audio.PlayOneShot(emptyClick);
									StartCoroutine(FireEmpty());
								}
							}
						}
					}
					else audio.PlayOneShot(emptyClick);
				}
			}
		}
	}
	
	public virtual void  PrepFireGun (){
		FireGun();
	}
	
	/// <summary>
	/// Chooses which barrel fires: top (chambered2) while it holds a live round, then bottom
	/// (chambered1), then a dry click. Callers check isCocked. Example with both live: the first
	/// call fires top and goes to page 1, the second fires bottom and goes to page 3, and with
	/// limited ammo the third clicks.
	/// </summary>
	public virtual void  FireGun (){
	
	
		// The first shot of a tutorial session fades out the trigger hint.
		if(isTutorialOn && !firstBulletFired){
			firstBulletFired = true;
			StartCoroutine(TriggerFade());
		}
		if(chambered1IsSpent&&chambered2IsSpent){//Can't fire from empty:
			if(unlimitedAmmo){//UNLIMITED AMMO, so fires.
				// Both chambers spent with unlimited ammo: the flash alternates barrels by
				// checking which exact y it currently sits at.
				if(newMuzzleFlash.transform.localPosition.y==muzzleTopPosition){
					float yPos = muzzleBottomPosition;
					Vector3 muzzlePos = newMuzzleFlash.transform.localPosition;
					muzzlePos.y = yPos;
					newMuzzleFlash.transform.localPosition = muzzlePos;
				}
				else{
					float yPos = muzzleTopPosition;
					Vector3 muzzlePos = newMuzzleFlash.transform.localPosition;
					muzzlePos.y = yPos;
					newMuzzleFlash.transform.localPosition = muzzlePos;
				}
				gunBody.animation.Rewind("Fire");
				gunBody.animation.Play("Fire");
				isCocked = false;
				Flash();
			}
			else//LIMITED AMMO so doesn't fire.
			{
				if(isCocked){
					gunBody.animation.Play("HammerForward");
				}
				// Reactivated so the hammer can be dragged back again after the dry fire.
				hammerControlCollider.active = true;
				isCocked = false;
				audio.PlayOneShot(emptyClick);
			}
		}
		else{
			//IF BULLET 2 IS IN CHAMBER
			if(chambered2&&!chambered2IsSpent){
				float yPos = muzzleTopPosition;
				Vector3 muzzlePos = newMuzzleFlash.transform.localPosition;
				muzzlePos.y = yPos;
				newMuzzleFlash.transform.localPosition = muzzlePos;
				gunBody.animation.Rewind("Fire");
				gunBody.animation.Play("Fire");
				isCocked = false;
				Flash();
			}
			else if(chambered1&&!chambered1IsSpent){
				float yPos = muzzleBottomPosition;
				Vector3 muzzlePos = newMuzzleFlash.transform.localPosition;
				muzzlePos.y = yPos;
				newMuzzleFlash.transform.localPosition = muzzlePos;
				gunBody.animation.Rewind("Fire");
				gunBody.animation.Play("Fire");
				isCocked = false;
				Flash();
			}
			else//Can't fire from empty:
			{
				if(isCocked){
					gunBody.animation.Play("HammerForward");
				}
				hammerControlCollider.active = true;
				isCocked = false;
				audio.PlayOneShot(emptyClick);
			}
		}
		// Marks the round that just fired as spent, top chamber first, matching the order above;
		// in the dry-fire cases neither condition holds.
		if(!chambered2IsSpent&&chambered2){
			chambered2IsSpent = true;
			TutorialStep(1);
		}
		else if(!chambered1IsSpent&&chambered1){
			chambered1IsSpent = true;
			TutorialStep(3);
		}
		UpdateClip();
	}
	
	/// <summary>
	/// Dry-fire motion. An uncocked hammer is drawn back for two frames, then it falls forward for
	/// two frames and the gun ends uncocked.
	/// </summary>
	public virtual IEnumerator  FireEmpty (){
	if(!isCocked){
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
	
	/// <summary>
	/// The shell object is picked from ejectShellReference. Odd values use the first shell object and even values the second.
	/// </summary>
	public virtual IEnumerator  EjectShell (){
		ejectionBullet1.renderer.enabled = false;
		GameObject ejectedShell = null;
		// Integer Random.Range excludes the upper bound, so this picks one of three landing sounds
		// (0, 1 or 2).
		int shellSoundReference = Random.Range(0,3);
		switch(ejectShellReference){
		case 1: case 3: case 5: ejectedShell = ejectShell1;
			break;
		case 2: case 4: case 6: ejectedShell = ejectShell2;
			break;
		}
		// Starts on the first sprite column before ShellSpin takes over the offset.
		ejectedShell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f,0));
		ejectedShell.active = true;
		ejectedShell.animation.Play("Eject");
		// Taking the remainder before the increment keeps the value in 1 to 6: 6 % 6 = 0, then it
		// becomes 1.
		ejectShellReference %= 6;
		ejectShellReference++;
		// random origin spin
		int spinSpeed = 0;
		// In slow motion half the ejections spin faster (1 skips every other frame in ShellSpin's
		// first pass and adds a third pass when zoomed out); at normal speed spinSpeed stays 0.
		if(isSlowMo) spinSpeed = Random.Range(0,2);
		StartCoroutine(ShellSpin(ejectedShell,spinSpeed));
		// random wait time (up to .5 of a second)
		float waitTime = Random.Range(0,6);
		waitTime/=10;
		yield return new WaitForSeconds(0.5f+waitTime);
		switch(shellSoundReference){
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
	}
	
	/// <summary>
	/// Plays an 8 x 8 sprite sheet by moving the UV offset: each column is 0.125 across and each
	/// row 0.0625 down. The first pass shows all 64 frames (32 when fast is 1), the second shows
	/// every other column (32 frames), and a third runs only when zoomed out and fast. At 0.016 s
	/// per frame the first two passes last about 1.5 s.
	/// </summary>
	public virtual IEnumerator  ShellSpin (GameObject shell ,int fast) {
		yield return new WaitForSeconds(0.02f);
		float j = 0;
		float i;
		while (j < 8) {
		i = 0;
			while (i < 8) {
				shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f*i, j*-0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i = i+1+fast;
			}
			j+=1;
		}
		j = 0;
		while (j < 8) {
		i = 0;
			while (i < 8) {
				shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f*i, j*-0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i=i+2;
			}
			j+=1;
		}
		if(zoomedOut&&fast==1){
		j = 0;
		while (j < 8) {
		i = 0;
			while (i < 8) {
				shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f*i, j*-0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i=i+2;
			}
			j+=1;
		}
		}
	}
	
	/// <summary>
	/// Chooses the indicator texture from the four chamber flags. Examples: both live gives ammo2,
	/// both spent gives ammo2SS, neither present gives ammo0, and one spent with the other live
	/// gives ammo2SU whichever chamber is spent. Unlimited ammo always shows ammo2.
	/// </summary>
	public virtual void  UpdateClip (){
		if(!unlimitedAmmo){
			if(chambered1){
				if(chambered1IsSpent){
					if(chambered2){
						if(chambered2IsSpent){
							clipIndicator.guiTexture.texture = ammo2SS;
						}
						else clipIndicator.guiTexture.texture = ammo2SU;
					}
					else clipIndicator.guiTexture.texture = ammo1bS;
				}
				else{
					if(chambered2){
						if(chambered2IsSpent)
						{
							clipIndicator.guiTexture.texture = ammo2SU;
						}
						else clipIndicator.guiTexture.texture = ammo2;
					}
					else clipIndicator.guiTexture.texture = ammo1b;
				}
			}
			else{
				if(chambered2){
						if(chambered2IsSpent){
							clipIndicator.guiTexture.texture = ammo1S;
						}
						else clipIndicator.guiTexture.texture = ammo1;
				}
				else clipIndicator.guiTexture.texture = ammo0;
			}
		}
		else{
			clipIndicator.guiTexture.texture = ammo2;
		}
	}
	/// <summary>
	/// Unsilenced shots show the muzzle flash and set its animation index back to 0 so it plays
	/// from the start; silenced shots only play the quieter sound.
	/// </summary>
	public virtual void  Flash (){
		if(!silenced)
		{
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			audio.PlayOneShot(gunShot);
		}
		else audio.PlayOneShot(silencedGunShot);
	}
	
	/// <summary>
	/// Ejects the top chamber. chambered2 is cleared right away, so Update won't start another
	/// eject on the next frame. The first eject swaps the clip indicator for the ammo pile. After
	/// the 1 s clip the sound plays and the round no longer counts as loaded; the spent flag stays
	/// until LoadBullet3 resets it.
	/// </summary>
	public virtual IEnumerator  EjectBullet3 (){
		bullet3Ejecting = true;
		chambered2 = false;
		if(!ammoPileShown){
			ammoPileShown = true;
			ammoPileGUI.guiTexture.enabled = true;
			clipIndicator.guiTexture.enabled = false;
		}
		UpdateClip();
		ejectionBullet3.renderer.enabled = true;
		ejectionBullet3.animation.Play("Eject");
		yield return new WaitForSeconds(1);
		audio.PlayOneShot(shellEmpty);
		bullet3Loaded = false;
		ejectionBullet3.renderer.enabled = false;
		bullet3Ejecting = false;
			if(chambered1 && !chambered1IsSpent && chambered2 && !chambered2IsSpent) TutorialStep(7);
			else TutorialStep(6);
	}
	
	/// <summary>
	/// Same as EjectBullet3 for the bottom chamber; it also clears bulletsLoadedThisSession.
	/// </summary>
	public virtual IEnumerator  EjectBullet4 (){
		bullet4Ejecting = true;
		chambered1 = false;
		if(!ammoPileShown){
			ammoPileShown = true;
			ammoPileGUI.guiTexture.enabled = true;
			clipIndicator.guiTexture.enabled = false;
		}
		UpdateClip();
		ejectionBullet4.renderer.enabled = true;
		ejectionBullet4.animation.Play("Eject");
		yield return new WaitForSeconds(1);
		audio.PlayOneShot(shellEmpty2);
		ejectionBullet4.renderer.enabled = false;
		bullet4Loaded = false;
		bulletsLoadedThisSession = false;
		bullet4Ejecting = false;
			if(chambered1 && !chambered1IsSpent && chambered2 && !chambered2IsSpent) TutorialStep(7);
			else TutorialStep(6);
	}
	
	public virtual IEnumerator  EjectBullet () {
	GameObject ejectedBullet = null;
	switch (ejectBulletReference) {
		case 1: case 3: case 5: ejectedBullet = ejectBullet1;
			break;
		case 2: case 4: case 6: ejectedBullet = ejectBullet2;
			break;
		}
		// Like EjectShell, but the 0.5 vertical offset selects the live-round half of the texture
		// and a full-round sound plays on landing.
		ejectionBullet1.renderer.enabled = false;
		ejectedBullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0, 0.5f));
		ejectedBullet.active = true;
		ejectedBullet.animation.Play("Eject");
		// Same 1..6 cycle as ejectShellReference. Odd values map to the first object and even values to the second.
		ejectBulletReference %= 6;
		ejectBulletReference++;
		// random origin spin
		int spinSpeed = 0;
		if(isSlowMo) spinSpeed = Random.Range(0,2);
		StartCoroutine(BulletSpin(ejectedBullet,spinSpeed));
		
		// random wait time (up to .5 of a second)
		float waitTime = Random.Range(0,6);
		waitTime/=10;
		yield return new WaitForSeconds(0.5f+waitTime);
		audio.PlayOneShot(shellFull);
	}
	/// <summary>
	/// Same frame stepping as ShellSpin, with the rows offset by 0.5 in the first two passes so the
	/// live-round half of the sheet is used.
	/// </summary>
	public virtual IEnumerator  BulletSpin (GameObject bullet ,int fast) {
		yield return new WaitForSeconds(0.02f);
		float j = 0;
		float i;
		while (j < 8) {
		i = 0;
			while (i < 8) {
				bullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f*i, 0.5f+j*-0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i = i+1+fast;
			}
			j+=1;
		}
		j = 0;
		while (j < 8) {
		i = 0;
			while (i < 8) {
				bullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f*i, 0.5f+j*-0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i=i+2;
			}
			j+=1;
		}
		if(zoomedOut&&fast==1){
		j = 0;
		while (j < 8) {
		i = 0;
			while (i < 8) {
				bullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f*i, j*-0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i=i+2;
			}
			j+=1;
		}
		}
	}
	/// <summary>
	/// Timeline after a shot: 0 to 0.2 s blocks firing (isFiring) and 0 to 0.3 s blocks SlideTouch
	/// (slideHold). Both waits scale with Time.timeScale.
	/// </summary>
	public virtual IEnumerator  triggerHold (){
		isFiring = true;
		slideHold = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
		yield return new WaitForSeconds(0.1f);
		slideHold = false;
	}
	
	public virtual void  CheckSlide (){
	}
	
	/// <summary>
	/// Raycasts the held touch up to 5 units and handles drags on three controls, measuring each
	/// from the point where the drag began. Update starts one per frame; only the latch branches
	/// yield, and isBusy with barrelLockMoving keeps those from starting twice.
	/// </summary>
	public virtual IEnumerator  SlideTouch (){
		// Construct a ray from the current touch coordinates
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast (ray,out hit,5)) {
			if(hit.collider.name =="HammerControl"&&!movingToOtherSide){
				if(!isOpen&&!isOpenSimple&&!movingToOtherSide){
					if(!hammerTouched){
						hammerTouched = true;
						// hit.point is in world units. Example: a drag starting at y 1.00 cocks
						// once a hit lands below 0.975.
						hammerTouchPosition = hit.point.y;
					}
					if(hit.point.y>=hammerTouchPosition-0.025f){
					}
					else
					{
						if(!isCocked&&!barrelAnimating&&!isBusy&&!movingToOtherSide){
							isCocked = true;
							gunBody.animation.Play("HammerBack");
							audio.PlayOneShot(hammerBack);
							// After cocking, the tutorial shows the trigger page if a live round
							// is chambered, or the release-latch page if none is.
							if(chambered1&&!chambered1IsSpent) TutorialStep(2);
							else if(chambered2&&!chambered2IsSpent) TutorialStep(2);
							else TutorialStep(3);
						}
					}
				}
			}
			if(hit.collider.name =="BarrelControl"&&!movingToOtherSide){
				if(!barrelTouched){
					barrelTouched = true;
					barrelTouchPosition.x = hit.point.x;
					barrelTouchPosition.y = hit.point.y;
				}
				// Closed barrel: dragging up more than 0.05 opens it. Open barrel: dragging right
				// or up more than 0.05 closes it, but not while a hand load is in progress.
				if(!isOpenSimple)
				{
				 if(hit.point.y<=barrelTouchPosition.y+0.05f){
				 }
				 else
				 {
					if(!barrelAnimating && !isBusy) StartCoroutine(OpenBarrel());
				 }
				}
				else
				{
					if(hit.point.x<=barrelTouchPosition.x+0.05f){	
					}
					else
					{
						if(!barrelAnimating && !isBusy && !bullet3Loading && !bullet4Loading) StartCoroutine(CloseBarrel());
					}
					if(hit.point.y<=barrelTouchPosition.y+0.05f){	
					}
					else
					{
						if(!barrelAnimating && !isBusy && !bullet3Loading && !bullet4Loading) StartCoroutine(CloseBarrel());
					}
				}
			}
			if(hit.collider.name =="BarrelReleaseControl"){
				if(!barrelLockTouched){
					barrelLockTouched = true;
					barrelLockTouchPosition.x = hit.point.x;
					barrelLockTouchPosition.y = hit.point.y;
				}
				// Dragging right more than 0.025 unlatches: after 0.2 s the barrel collider turns
				// on and barrelLocked clears. Dragging left relatches, turns the collider off and
				// picks the tutorial page from the chamber state.
				if(hit.point.x>barrelLockTouchPosition.x+0.025f){
					if(barrelLocked){
						if(!isBusy && !isOpen && !isOpenSimple && !barrelLockMoving){
							isBusy = true;
							barrelLockMoving = true;
							gunBody.animation.Play("LatchForward");
							audio.PlayOneShot(barrelLockSound);
							yield return new WaitForSeconds(0.2f);
							barrelControlCollider.active = true;
							isBusy = false;
							barrelLocked = false;
							barrelLockMoving = false;
							TutorialStep(4);
						}
					}
				}
				if(hit.point.x<barrelLockTouchPosition.x-0.025f){
					if(!barrelLocked){
						if(!isBusy && !isOpen && !isOpenSimple && !barrelLockMoving){
							isBusy = true;
							barrelLockMoving = true;
							gunBody.animation.Play("LatchBack");
							audio.PlayOneShot(barrelLockSound);
							yield return new WaitForSeconds(0.2f);
							barrelControlCollider.active = false;
							isBusy = false;
							barrelLocked = true;
							barrelLockMoving = false;
							if(!chambered1IsSpent && chambered1){
								if(isCocked) TutorialStep(2);
								else TutorialStep(1);
							}
							else if(!chambered2IsSpent && chambered2){
								if(isCocked) TutorialStep(2);
								else TutorialStep(1);
							}
							else{
								TutorialStep(3);
							}
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Opening turns off the hammer collider at once. After 0.25 s the barrel counts as open, so
	/// loading and gravity ejection become possible. If either chamber is empty the ammo pile
	/// replaces the clip indicator.
	/// </summary>
	public virtual IEnumerator  OpenBarrel (){
		barrelAnimating = true;
		gunBody.animation.Play("OpenSimple");
		hammerControlCollider.active = false;
		yield return new WaitForSeconds(0.25f);
		audio.PlayOneShot(barrelOpenSound);
		barrelAnimating = false;
		isOpenSimple = true;
		if(chambered1&&chambered2) TutorialStep(5);
		else TutorialStep(6);
		if(!chambered1||!chambered2){
			clipIndicator.guiTexture.enabled = false;
			ammoPileGUI.guiTexture.enabled = true;
		}
	}
	
	/// <summary>
	/// Re-enables the hammer collider and clears the open flag after 0.25 s. The clip indicator
	/// returns if the pile was showing. The tutorial goes to page 8 with two live rounds, otherwise
	/// to page 4.
	/// </summary>
	public virtual IEnumerator  CloseBarrel (){
		barrelAnimating = true;
		bulletsLoadedThisSession = false;
		gunBody.animation.Play("CloseSimple");
		hammerControlCollider.active = true;
		ejectionBullet3.renderer.enabled = false;
		ejectionBullet3.renderer.enabled = false;
		yield return new WaitForSeconds(0.25f);
		audio.PlayOneShot(barrelCloseSound);
		barrelAnimating = false;
		isOpenSimple = false;
		if(ammoPileShown){
			ammoPileShown = false;
			clipIndicator.guiTexture.enabled = true;
			ammoPileGUI.guiTexture.enabled = false;
		}
			if(chambered1 && !chambered1IsSpent && chambered2 && !chambered2IsSpent) TutorialStep(8);
			else TutorialStep(4);
	}
	
	/// <summary>
	/// Waits one frame after the hammer starts forward, then plays the click and uncocks.
	/// </summary>
	public virtual IEnumerator  ReleaseHammer (){
		gunBody.animation.Play("HammerForward");
		yield return null;
		audio.PlayOneShot(emptyClick);
		isCocked = false;
	}
	
	/// <summary>
	/// Sets the page text and places the hints in viewport coordinates (0 to 1), using mirrored
	/// positions when viewNormal is false. Text and positions change even with the tutorial off;
	/// fades and arrow coroutines run only while it is on. Pages 3, 4, 7 and 8 start the arrow
	/// animations, which run until the page changes.
	/// </summary>
	public virtual void  TutorialStep ( int newStep  ){
		tutorialStep = newStep;
		switch(tutorialStep){
		case 1:
			tutorialStep = 1;
			tutorialText.guiTexture.texture = tutorialStep1;
			if(viewNormal){
				TutorialHammer.transform.position = new Vector3(0.2642872f,0.8166f,1);
				TutorialHammer.guiTexture.texture = hammerTexture;
			}
			else{
				TutorialHammer.transform.position = new Vector3(0.7182889f,0.7923549f,1);
				TutorialHammer.guiTexture.texture = hammerReverseTexture;
			}
			TutorialTrigger.guiTexture.enabled = false;
			if(isTutorialOn){
				if(TutorialHammer.guiTexture.enabled==false) StartCoroutine(FadeIn(TutorialHammer));
				if(TutorialTrigger.guiTexture.enabled==true) StartCoroutine(FadeOut(TutorialTrigger));
				if(TutorialArrowVertical.guiTexture.enabled==true) StartCoroutine(FadeOut(TutorialArrowVertical));
				if(TutorialArrow.guiTexture.enabled==true) StartCoroutine(FadeOut(TutorialArrow));
			}
			break;
		case 2:
			tutorialStep = 2;
			firstBulletFired = false;
			tutorialText.guiTexture.texture = tutorialStep2;
			TutorialTrigger.transform.position = new Vector3(0.5026321f,0.4517f,1);
			if(isTutorialOn){
				if(TutorialHammer.guiTexture.enabled==true) StartCoroutine(FadeOut(TutorialHammer));
				if(TutorialTrigger.guiTexture.enabled==false) StartCoroutine(FadeIn(TutorialTrigger));
				if(TutorialArrowVertical.guiTexture.enabled==true) StartCoroutine(FadeOut(TutorialArrowVertical));
			}
				
			break;
		case 3:
			tutorialStep = 3;
			tutorialText.guiTexture.texture = tutorialStep3;
			if(viewNormal){
				TutorialArrow.transform.position = new Vector3(0.3465f,0.4958f,0f);
				TutorialArrow.transform.localScale = new Vector3(-0.05875f,0.08541f,1);
				arrowDestination = 0.595f;
			}
			else{
				TutorialArrow.transform.position = new Vector3(0.595f,0.495f,0f);
				TutorialArrow.transform.localScale = new Vector3((0.05875f),0.08541f,1);
				arrowDestination = 0.31f;
			}
			if(isTutorialOn){
				StartCoroutine(AnimateArrow());
				if(TutorialTrigger.guiTexture.enabled==true) StartCoroutine(FadeOut(TutorialTrigger));
				if(TutorialHammer.guiTexture.enabled==true) StartCoroutine(FadeOut(TutorialHammer));
				if(TutorialArrowVertical.guiTexture.enabled==true) StartCoroutine(FadeOut(TutorialArrowVertical));
			}
			break;
		case 4:
			tutorialStep = 4;
			tutorialText.guiTexture.texture = tutorialStep4;
			if(viewNormal){
					TutorialArrowVertical.transform.position = new Vector3(0.631f,0.4889f,1);
					arrowDestinationVertical = 0.857f;
			}
			else{
					TutorialArrowVertical.transform.position = new Vector3(0.2534f,0.5094f,1);
				arrowDestinationVertical = 0.844f;
			}
			if(isTutorialOn){
				StartCoroutine(AnimateArrowVertical());
				if(TutorialTrigger.guiTexture.enabled==true) StartCoroutine(FadeOut(TutorialTrigger));
				if(TutorialHammer.guiTexture.enabled==true) StartCoroutine(FadeOut(TutorialHammer));
				if(TutorialArrow.guiTexture.enabled==true) StartCoroutine(FadeOut(TutorialArrow));
			}
			
			break;
		case 5:
			tutorialStep = 5;
			tutorialText.guiTexture.texture = tutorialStep5;
			if(isTutorialOn){
				if(TutorialTrigger.guiTexture.enabled==true) StartCoroutine(FadeOut(TutorialTrigger));
				if(TutorialHammer.guiTexture.enabled==true) StartCoroutine(FadeOut(TutorialHammer));
				if(TutorialArrow.guiTexture.enabled==true) StartCoroutine(FadeOut(TutorialArrow));
				if(TutorialArrowVertical.guiTexture.enabled==true) StartCoroutine(FadeOut(TutorialArrowVertical));
			}
			break;
		case 6:
			tutorialStep = 6;
			tutorialText.guiTexture.texture = tutorialStep6;
			if(isTutorialOn){
				if(TutorialTrigger.guiTexture.enabled==true) StartCoroutine(FadeOut(TutorialTrigger));
				if(TutorialHammer.guiTexture.enabled==true) StartCoroutine(FadeOut(TutorialHammer));
				if(TutorialArrow.guiTexture.enabled==true) StartCoroutine(FadeOut(TutorialArrow));
				if(TutorialArrowVertical.guiTexture.enabled==true) StartCoroutine(FadeOut(TutorialArrowVertical));
			}
		break;
		case 7:
			tutorialStep = 7;
			tutorialText.guiTexture.texture = tutorialStep7;
			if(viewNormal){
				TutorialArrowVertical.transform.position = new Vector3(0.159f,0.579f,1);
				int yEuler = 0;
				Vector3 eulers = TutorialArrowVertical.transform.localScale;
				eulers.y = yEuler;
				TutorialArrowVertical.transform.localScale = eulers;
				arrowDestinationVertical = 0.857f;
			}
			else{
				TutorialArrowVertical.transform.position = new Vector3(0.774f,0.546f,1);
				int yEuler = 0;
				Vector3 eulers = TutorialArrowVertical.transform.localScale;
				eulers.y = yEuler;
				TutorialArrowVertical.transform.localScale = eulers;
				arrowDestinationVertical = 0.857f;
			}
			if(isTutorialOn){
				StartCoroutine(AnimateArrowVertical());
				if(TutorialTrigger.guiTexture.enabled==true) StartCoroutine(FadeOut(TutorialTrigger));
				if(TutorialHammer.guiTexture.enabled==true) StartCoroutine(FadeOut(TutorialHammer));
				if(TutorialArrow.guiTexture.enabled==true) StartCoroutine(FadeOut(TutorialArrow));
			}
			break;
		case 8:
			tutorialStep = 8;
			tutorialText.guiTexture.texture = tutorialStep8;
			if(viewNormal){
				TutorialArrow.transform.position = new Vector3(0.608f,0.504f,0f);
				int xScale = 0;
				Vector3 arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = xScale;
				TutorialArrow.transform.localScale = arrowScale;
				arrowDestination = 0.32f;
			}
			else{
				TutorialArrow.transform.position = new Vector3(0.2753f,0.504f,0f);
				float xScale = -0.2f;
				Vector3 arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = xScale;
				TutorialArrow.transform.localScale = arrowScale;
				arrowDestination = 0.57f;
			}
			if(isTutorialOn){
				StartCoroutine(AnimateArrow());
				if(TutorialTrigger.guiTexture.enabled==true) StartCoroutine(FadeOut(TutorialTrigger));
				if(TutorialHammer.guiTexture.enabled==true) StartCoroutine(FadeOut(TutorialHammer));
				if(TutorialArrowVertical.guiTexture.enabled==true) StartCoroutine(FadeOut(TutorialArrowVertical));
			}
			
			break;
		}
	}
	/// <summary>
	/// Lowers the trigger hint's alpha from 0.5 by 0.025 per frame (about 20 frames, regardless of
	/// slow motion), hides it, then puts alpha back to 0.5 so it shows normally when enabled again.
	/// </summary>
	public virtual IEnumerator  TriggerFade (){
		for(float toFade = 0.5f;toFade>0;toFade-=0.025f){
			float newAlpha = toFade;
			Color alphaColor = TutorialTrigger.color;
			alphaColor.a = newAlpha;
			TutorialTrigger.color = alphaColor;
			yield return null;
		}
		TutorialTrigger.guiTexture.enabled = false;
		float newAlpha2 = 0.5f;
		Color alphaColor2 = TutorialTrigger.color;
		alphaColor2.a = newAlpha2;
		TutorialTrigger.color = alphaColor2;
	}
	/// <summary>
	/// Enables the texture at alpha 0, raises alpha by 0.025 per frame to 0.5 (about 20 frames) and
	/// ends exactly at 0.5 so rounding can't leave it slightly off.
	/// </summary>
	public virtual IEnumerator  FadeIn ( GUITexture fadeIn  ){
		float newAlpha0 = 0;
		Color alphaColor0 = fadeIn.color;
		alphaColor0.a = newAlpha0;
		fadeIn.color = alphaColor0;
		fadeIn.guiTexture.enabled = true;
		for(float toFadeIn = 0;toFadeIn<0.5f;toFadeIn+=0.025f){
			float newAlpha = toFadeIn;
			Color alphaColor = fadeIn.color;
			alphaColor.a = newAlpha;
			fadeIn.color = alphaColor;
			yield return null;
		}
		float newAlpha2 = 0.5f;
		Color alphaColor2 = fadeIn.color;
		alphaColor2.a = newAlpha2;
		fadeIn.color = alphaColor2;
	}
	/// <summary>
	/// Fades from 0.5 to 0 over about 20 frames, hides the texture and resets alpha to 0.5 for the
	/// next FadeIn or direct enable.
	/// </summary>
	public virtual IEnumerator  FadeOut ( GUITexture fadeOut  ){
		for(float toFade = 0.5f;toFade>0;toFade-=0.025f){
			float newAlpha = toFade;
			Color alphaColor = fadeOut.color;
			alphaColor.a = newAlpha;
			fadeOut.color = alphaColor;

			yield return null;
		}
		fadeOut.guiTexture.enabled = false;
			float newAlpha2 = 0.5f;
			Color alphaColor2 = fadeOut.color;
			alphaColor2.a = newAlpha2;
			fadeOut.color = alphaColor2;
	}
	public virtual void  Main (){

		// Gets the muzzle flash's animation script, which Flash and SlowMo use, and hides the
		// flash until the first shot.
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
