/*
 * Runs an interactive gun simulator scene in which touch input, GUI hit tests and raycasts against
 * named colliders drive one gun model and its menus. Update reads presses, holds and releases.
 * Hits on GUI textures route to the Check* methods. A held touch runs SlideTouch so the user can
 * rack the slide or drag magazines. Shots come from the fire button, the trigger collider or a
 * shake found in FixedUpdate, and all of them go through FireGun, which plays the fire animation,
 * spends a round, refreshes the clip indicator, ejects a pooled shell and plays the report. Shared
 * flags such as isBusy, isFiring, chambered, ammo and the menu and zoom states decide which input
 * may act. Timed work runs in coroutines, and slowMoFactor scales their waits and lerps so that UI
 * motion keeps its real-time pace while slow motion is on.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SR25Constructor : MonoBehaviour {
public bool hasBaseWeaponPack;
/// <summary>
/// Screen position of the latest press, captured in Update and used by every GUITexture.HitTest in
/// the Check* methods.
/// </summary>
private Vector3 fingerPos;
/// <summary>
/// Gates every input handler in Update. Only the release branch switches it on, so the first
/// release after load is used up setting it.
/// </summary>
public bool firstTouch = false;
public GameObject gunBody;
public GameObject slide;
public GameObject trigger;
public GameObject knife;
public GameObject stock;
public GameObject stockOS;
public GameObject gunBack;
public GameObject slideOtherSide;
public GameObject slideHandleOtherSide;
public GameObject innerBarrel;
public GameObject innerSpring;
public GameObject innerSpringOtherSide;
public GameObject chamber;
public GameObject clipFull;
public GameObject scope;
public GameObject scopeOS;
public GameObject bipodFolded;
public GameObject bipodExtended;
public GameObject bipodFoldedOS;
public GameObject bipodExtendedOS;
public GameObject laserBeam;
public GameObject laserBeamOS;
public bool slideLocked = false;
public bool stockFolded = false;
/// <summary>
/// Chooses between the BipodFire and Fire animations in FireGun and is flipped by ToggleBipod.
/// </summary>
public bool bipodActive = true;
public bool scopeActive = true;
public GUITexture bipodPositionGUI;
public Texture2D bipodIsExtended;
public Texture2D bipodIsFolded;
public GUITexture scopePositionGUI;
public Texture2D scopeIsOn;
public Texture2D scopeIsOff;
public GUITexture handleHit;
public GUITexture stockHit;
public GUITexture bipodHit;
public bool ammoControlTouched = false;
public float ammoControlOriginalPosition;
public float ammoControlCurrentPosition;
public bool ammoAttached = true;
public float ammoControlOffset;
public float ammoControlAdjustedOffset;
public float ammoCrateReturnPosition;
public bool ammoOnscreen = true;
public bool newAmmoOnScreen = false;
public Transform ammoTransform;
public float ammoAcceleration;
public bool ammoNeedsGuiding = false;
public Vector3 newAmmoReturnPosition;
public float ammoControlOriginalPositionX;
public float ammoControlCurrentPositionX;
public float ammoControlOffsetX;
public bool newAmmoTouchedOnce = false;
public bool gettingAmmo = false;
public GameObject magazineCollider;
public BoxCollider magazineBoxCollider;
public GameObject otherColliders;
public GameObject slideColliderControl;
public GameObject newMuzzleFlash;
public Camera mainCamera;
public bool backToSettings = false;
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
public GUITexture silencerAttachedGUI;
public Texture2D silencerAttachedTexture;
public Texture2D silencerDetachedTexture;
public GUITexture fireModeGUI;
public Texture2D autoFireTexture;
public Texture2D round3Texture;
public GUITexture knifeAttachedGUI;
public Texture2D scopeAttachedTexture;
public Texture2D scopeDetachedTexture;
public Texture2D bipodAttachedTexture;
public Texture2D bipodDetachedTexture;
public GUITexture tutorialText;
public Texture2D tutorialStep1;
public Texture2D tutorialStep2;
public Texture2D tutorialStep3;
public Texture2D tutorialStep4;
public Texture2D tutorialStep5;
public GUITexture TutorialArrow;
public GUITexture TutorialSlide;
public GUITexture TutorialTrigger;
/// <summary>
/// Current tutorial stage, from 1 to 5. TutorialStep sets it and AnimateArrow loops only while it
/// is 1.
/// </summary>
public int tutorialStep = 1;
public bool isTutorialOn = false;
public bool arrowAnimating = false;
/// <summary>
/// Screen-space x that AnimateArrow eases the tutorial arrow toward. It is set per view side by
/// TutorialStep and by the stock branch of Update.
/// </summary>
public float arrowDestination;
public bool firstBulletFired = false;
public Transform cameraTransform;
public Texture2D accessoriesNone;
public GUITexture clipIndicator;
public Texture2D ammoBumpReverse;
public Texture2D ammoBump;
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
public AudioClip selectiveFireSound;
public AudioClip whoosh;
public AudioClip laserActivate;
public AudioClip laserDeactivate;
/// <summary>
/// True while a fire press is held. CheckAutoFire keeps firing only while it stays true, and any
/// release clears it.
/// </summary>
public bool triggerHeldDown = false;
/// <summary>
/// Stays true for 0.11 seconds after each release, so a quick re-press keeps the old
/// currentTapReference instead of taking the new one.
/// </summary>
public bool autoFireHold = false;
public bool is3Round = false;
public bool laserOn = false;
public bool isSettingsMenu = false;
public bool isAccessoriesMenu = false;
public bool isSwiping = false;
public bool isFiring = false;
/// <summary>
/// Blocks firing, sliding and further menu toggles while a reload, bayonet strike or settings
/// change is still running.
/// </summary>
public bool isBusy = false;
public bool userSliding = false;
public bool triggerSliding = false;
/// <summary>
/// A round sits in the chamber. Racking the slide sets it while ammo remains, and FireGun clears it
/// once a shot finds ammo at 0.
/// </summary>
public bool chambered = false;
/// <summary>
/// Rounds left in the magazine, 0 to 10. UpdateClip maps each value to one indicator texture.
/// </summary>
public int ammo = 18;
public bool unlimitedAmmo = false;
public bool regularThumbstick = false;
public bool triggerPulledBack = false;
public bool silenced = false;
public bool knifeActive = false;
public bool viewNormal = true;
/// <summary>
/// Extra z distance added to the camera rest position: 0 on the normal side, 3.36 on the other side
/// and 1.72 midway through the swap.
/// </summary>
public float viewDifferentOffset = 0.00f;
public float viewHeightJumpOffset = 0.00f;
public float stockOffset = 0.00f;
public bool zooming = false;
public bool zoomedIn = false;
public bool zoomedOut = false;
public bool isSlowMo = false;
public bool slideOffsetCalc = false;
public bool triggerOffsetCalc = false;
public bool hammerSoundHasTriggered = false;
/// <summary>
/// When true, the next shake or reload tap runs Bump, which refills to 10, instead of a full
/// reload.
/// </summary>
public bool needsBump = false;
/// <summary>
/// Chooses the BumpToplock animation in Bump. Releasing the slide clears it.
/// </summary>
public bool topLock = false;
public int zoomDirection;
public int zoomPivot;
/// <summary>
/// Counts releases. ConstantFireTimer compares it with currentTapReference to tell whether the same
/// press is still held.
/// </summary>
public int triggerTapReference = 0;
/// <summary>
/// Copy of triggerTapReference taken at the press. When the two differ, a release has happened and
/// auto fire stops.
/// </summary>
public int currentTapReference = 0;
/// <summary>
/// Shots in the current press, reset to 0 on release. Three-round mode stops rescheduling once it
/// reaches 3.
/// </summary>
public int bulletsFired = 0;
/// <summary>
/// Next pooled shell or bullet to eject, cycling 1 to 8. EjectShell and EjectBullet share it.
/// </summary>
public int ejectShellReference = 1;
public int ejectBulletReference = 1;
/// <summary>
/// World x of the touch point when the current slide drag began. SlideTouch measures drag distance
/// from it.
/// </summary>
public float slideOffset;
/// <summary>
/// Target world x of the slide for the current drag, which is the rest x plus how far the finger
/// moved along x.
/// </summary>
public float slideCalc;
public float slideReturnPosition;
public float triggerOffset;
public float triggerCalc;
public float triggerReturnPosition;
/// <summary>
/// 1 at normal speed, 0.25 in slow motion. Waits are multiplied by it and lerp rates divided by it,
/// so effects driven by scaled time keep their real-time pace.
/// </summary>
public float slowMoFactor;
public float inputAcceleration = 0.00f;
/// <summary>
/// Running low-pass averages of the three accelerometer axes, updated in FixedUpdate.
/// </summary>
public float myAccelerometer1 = 0.00f;
public float myAccelerometer2 = 0.00f;
public float myAccelerometer3 = 0.00f;
/// <summary>
/// Time of the last detected shake, used to allow at most one shake action per 0.5 seconds.
/// </summary>
public float lastTime = 0.00f;
public float globalTriggerReturnPosition;
public float topLockOffset;
/// <summary>
/// Seconds per frame of the shell spin sprite animations. SlowMo sets it to 0.016 or 0.01.
/// </summary>
public float animationFrameTime;
/// <summary>
/// Camera position cached at Start. Every camera move in Update, Zoom and ReturnCamera is an offset
/// from it.
/// </summary>
public Vector3 originalCameraPosition;
public float tutorialCameraOffset = 0.00f;
public SR25CameraControl cameraControlScript;
public AnimatedTextureUV newMuzzleAnimationScript;
public float speed = 5.0f;
public Vector3 swipeVector = Vector3.zero;
public float deceleration = 0.8f;
public GameObject shell1;
public GameObject shell2;
public GameObject shell3;
public GameObject shell4;
public GameObject shell5;
public GameObject shell6;
public GameObject shell7;
public GameObject shell8;
public GameObject bullet1;
public GameObject bullet2;
public GameObject bullet3;
public GameObject bullet4;
public GameObject bullet5;
public GameObject bullet6;
public GameObject bullet7;
public GameObject bullet8;
/// <summary>
/// Pool of audio sources for gunshots, used round-robin so that a new shot does not cut off the
/// previous one. Flash indexes it, so it needs at least one element.
/// </summary>
public AudioSource[] soundMaker;
/// <summary>
/// Round-robin pool of audio sources for the delayed shell landing sound in EjectShell.
/// </summary>
public AudioSource[] shellSoundMaker;
private int soundEmitter = 0;
private int shellSoundEmitter = 0;

/// <summary>
/// Ends the analytics session when the app is paused and starts a new one on resume. The 120000 ms
/// setting lets a return within two minutes continue the same session.
/// </summary>
public void OnApplicationPause(bool paused) {
	if (paused == true) { //Pause
		FlurryAndroid.setContinueSessionMillis (120000); //2 minutes before the user is back in the app
		FlurryAndroid.onEndSession (); //End the session
	} else {
		FlurryAndroid.onStartSession ("YOUR_FLURRY_API_KEY"); //Begin a new Flurry session
	}
}

/// <summary>
/// Looks up GUI objects by hierarchy path and loads their textures from Resources. Start and the
/// menu code use these references, and GameObject.Find returns null for a path that does not exist.
/// </summary>
public void Awake () {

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

//Assigning textures
settingsButtonActiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-SettingsActive");
settingsButtonInactiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-SettingsInactive");
fireButtonActiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-FireActive");
fireButtonInactiveGUI= (Texture2D)Resources.Load("SimulatorGUI/Menu-FireInactive");
zoomButtonActiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-ZoomActive");
zoomButtonInactiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-ZoomInactive");
tutorialButtonActiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-TutorialActive");
tutorialButtonInactiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-TutorialInactive");
slowMo2DTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-MotionSlow");
fastMo2DTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-MotionNormal");
unlimitedAmmoTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-AmmoUnlimited");
limitedAmmoTexture =  (Texture2D)Resources.Load("SimulatorGUI/Menu-AmmoLimited");
regularControlTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-ThumbstickRegular");
invertedControlTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-ThumbstickInverted");
}

/// <summary>
/// Sets up the scene state: landscape orientation, a magazine of 10, normal time, hidden settings
/// panels, and the thumbstick direction from saved preferences. It reads mainCamera,
/// newMuzzleFlash, laserBeam and cameraControlScript, so these must be assigned first.
/// </summary>
public void Start() {

Screen.orientation = ScreenOrientation.Landscape;
hasBaseWeaponPack = true;

//Configuring original settings from load
is3Round = false;
originalCameraPosition = mainCamera.transform.position;
// Parenting the muzzle flash and both laser beams to the gun body makes them follow its fire and
// bump animations.
newMuzzleFlash.transform.parent = gunBody.transform;
laserBeam.transform.parent = gunBody.transform;
laserBeamOS.transform.parent = gunBody.transform;
slowMoGUI.guiTexture.texture = fastMo2DTexture;
ammo = 10;
unlimitedAmmo = false;

userSliding = false;
triggerSliding = false;
triggerPulledBack = false;

// Rest positions are read 0.2 seconds later, not here. The slide release, trigger reset and
// magazine logic all depend on them.
StartCoroutine(cacheReturnPosition());

//Set camera transform for animating slide handle and action
cameraTransform = mainCamera.transform;

//Configure Settings Menu
isSettingsMenu = false;
settingsMenuGUI.guiTexture.enabled = false;
slowMoGUI.guiTexture.enabled = false;
unlimitedAmmoGUI.guiTexture.enabled = false;
thumbstickControlGUI.guiTexture.enabled = false;

//Grab thumbstick preference
float thumbstickSetTo = PlayerPrefs.GetFloat("thumbstickDirection");
if (thumbstickSetTo == -1) {
	cameraControlScript.thumbstickDirection=-1;
	thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
	regularThumbstick = false;
} else {
	cameraControlScript.thumbstickDirection=1;
	thumbstickControlGUI.guiTexture.texture = regularControlTexture;
	regularThumbstick = true;
}
Time.timeScale=1;
slowMoFactor = 1;
}


/// <summary>
/// Caches the rest positions of the slide, trigger and magazine that later drags snap back to, and
/// parents the magazine collider to the magazine so it moves with drags.
/// </summary>
public IEnumerator cacheReturnPosition() {
	yield return new WaitForSeconds(.2f); //Do some other scripts first before caching the positions for animations
	slideReturnPosition = slide.transform.position.x; //Caches the slide return position
	globalTriggerReturnPosition = trigger.transform.position.x;
	triggerReturnPosition = trigger.transform.localPosition.x;
	ammoTransform = clipFull.transform;
	magazineCollider.transform.parent = ammoTransform;
	ammoCrateReturnPosition = ammoTransform.localPosition.y;
	
	// Fixed local position at which a fresh magazine appears. SlideTouch adds the drag offset to
	// it while the user guides the new magazine in.
	newAmmoReturnPosition = new Vector3(-2.833f, -1.197f, -0.186f);
}

/// <summary>
/// Detects a shake by high-pass filtering the accelerometer. Each axis keeps a 90/10 running
/// average, and the distance of the raw reading from that average is the sudden change. For
/// example, with a settled average of 0 and a jolt of x = 3, the average becomes 0.3 and the
/// difference is 2.7, which passes the 2.2 threshold.
/// </summary>
public void FixedUpdate() {

myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;

float difference1 = Input.acceleration.x - myAccelerometer1;
float difference2 = Input.acceleration.y - myAccelerometer2;
float difference3 = Input.acceleration.z - myAccelerometer3;

float finalAccel = Mathf.Sqrt( difference1 * difference1 + difference2 * difference2 + difference3 * difference3 );

	// The 0.5 second gap after lastTime keeps one shake, which lasts several physics steps, from
	// firing more than once.
	if (finalAccel >= 2.2f && Time.time > lastTime + 0.5f) {
			
			// A shake fires only when nothing else is in progress and the fire button is not held,
			// as if the fire button had been tapped.
			if (needsBump == false && isFiring == false && isBusy == false && triggerHeldDown == false) {
				FireFromButton();
			}
			// When the magazine needs a bump, the same shake also performs the bump, so one jolt
			// can both fire and refill.
			if (needsBump == true) {
				needsBump = false;
				StartCoroutine(Bump());
			}
			

			lastTime = Time.time;
	} 
}
/// <summary>
/// Runs once per frame. It eases the camera toward the rest position that fits the current zoom,
/// stock and view side, handles the back and menu keys, animates falling magazines, and then
/// dispatches touch press, release and hold.
/// </summary>
public void Update () {

//Animate camera offset
if (zoomedIn == false) {
	if (zoomedOut == false) {
		if (stockFolded == false) {
			// Lerp factor is deltaTime*25/slowMoFactor. At 60 fps that is about 0.42 of the
			// remaining distance per frame. In slow motion deltaTime is a quarter as large and
			// slowMoFactor is 0.25, so the factor stays about 0.42.
			if (mainCamera.transform.position != originalCameraPosition+new Vector3(0, 0, viewDifferentOffset)) {
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition+new Vector3(0, viewHeightJumpOffset, viewDifferentOffset), 
					Time.deltaTime * 25/slowMoFactor);
				}
		} else { //Move camera back toward the user when they fold the stock
			// With the stock folded, only z is eased, and the tutorial markers are moved to
			// positions that depend on the view side.
			if (mainCamera.transform.position.z != originalCameraPosition.z+viewDifferentOffset) { //The offset when they fold it back
				float newCameraZPositionA = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z+viewDifferentOffset, Time.deltaTime * 25/slowMoFactor);
				Vector3 newCameraPositionA = cameraTransform.position;
				newCameraPositionA.z = newCameraZPositionA;
				cameraTransform.position = newCameraPositionA;
				//Recalculate tutorial offset
				tutorialCameraOffset = cameraTransform.position.x - originalCameraPosition.x;
				if (isTutorialOn) {
					if (viewNormal == true) {
						TutorialTrigger.transform.position = new Vector3(0.205f, 0.414f, 1);
						TutorialSlide.transform.position = new Vector3(0.358f, 0.609f, 1);
						arrowDestination = 0.072f;
					} else {
						TutorialTrigger.transform.position = new Vector3(0.642f, 0.414f, 1);
						TutorialSlide.transform.position = new Vector3(0.544f, 0.609f, 1);
						arrowDestination = 0.846f;
					}
				}
			}
		}
	} else {
		// The zoomed-out view shifts the camera 0.23 to the right of its rest position.
		if (mainCamera.transform.position != originalCameraPosition+new Vector3(0.23f, 0, viewDifferentOffset)) {
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, 
						originalCameraPosition+new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), 
						Time.deltaTime * 25/slowMoFactor);
		}
	}
} else { //Move camera back when the user is zoomed in
	// While zoomed in, only z is eased. Zoom moves x and y by itself during its field-of-view
	// animation.
	if (mainCamera.transform.position.z != originalCameraPosition.z+viewDifferentOffset) {
		float newCameraZPositionB = Mathf.Lerp(cameraTransform.position.z, 
		originalCameraPosition.z+viewDifferentOffset, Time.deltaTime * 25/slowMoFactor);
		Vector3 newCameraPositionB = cameraTransform.position;
		newCameraPositionB.z = newCameraZPositionB;
		cameraTransform.position = newCameraPositionB;
	}
}

// Escape is the Android back key. It restores normal time, saves the scene name to return to and
// loads the loading scene, which is expected to read LoadLevel.
if (Input.GetKeyUp(KeyCode.Escape) == true && firstTouch == true) { //back to gun selection
	Time.timeScale=1;
	PlayerPrefs.SetString("LoadLevel", "GunSelection3"); 
	audio.PlayOneShot(menuSound1);
	Application.LoadLevel("Loading");
}

if (Input.GetKeyUp(KeyCode.Menu) == true && firstTouch == true) { //Settings Menu
	audio.PlayOneShot(menuSound1);	
	StartCoroutine(ToggleSettings());
}

// A detached magazine that is not held falls with growing speed: it drops 0.05 plus the
// acceleration each frame, and the acceleration grows by 0.015 per frame. On frame 10 it drops
// 0.05 + 0.135 = 0.185.
if (ammoAttached == false && ammoOnscreen == true) {
	if (ammoControlTouched == false) {
		float y = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
		Vector3 newVectorA = ammoTransform.localPosition;
		newVectorA.y = y;
		ammoTransform.localPosition = newVectorA;
		ammoAcceleration = ammoAcceleration + 0.015f;
	}
	// Once the dropped magazine is below y = -7 it counts as off screen, and GetNewAmmo brings in
	// a replacement.
	if (ammoTransform.localPosition.y < -7) {
ammoOnscreen = false;
		StartCoroutine(GetNewAmmo());
		ammoAcceleration = 0;
	}
}
// A new magazine falls only after the user has touched it once. If it is dropped below y = -10,
// yet another replacement is fetched.
if (newAmmoOnScreen == true && ammoAttached == false) {
	if (ammoControlTouched == false && newAmmoTouchedOnce == true) {
		float newY = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
		Vector3 newVectorB = ammoTransform.localPosition;
		newVectorB.y = newY;
		ammoTransform.localPosition = newVectorB;
		ammoAcceleration = ammoAcceleration + 0.015f;
	}
	if (ammoTransform.localPosition.y < -10) {
		newAmmoOnScreen = false;
		StartCoroutine(GetNewAmmo());
		ammoAcceleration = 0;
		newAmmoTouchedOnce = false;
	}
}

// The slide must be drawn past -0.2205 before the action counts as cocked. The slide then snaps to
// -0.22, the pull sound plays once per drag, and a round already in the chamber is ejected as a
// live bullet.
if (userSliding == true && slideCalc < -0.2205f && hammerSoundHasTriggered == false) { //So the hammer actually has to fall
	Vector3 pulledSlidePosition = slide.transform.position;
	pulledSlidePosition.x = -0.22f;
	slide.transform.position = pulledSlidePosition;
	audio.PlayOneShot(pullBack);
	hammerSoundHasTriggered = true;
	// Tutorial step 2 follows a pull with ammo left, and step 4 follows a pull on an empty
	// magazine.
	if (ammo > 0) TutorialStep(2); else TutorialStep(4);
	if (chambered == true && isFiring==false) {
		StartCoroutine(EjectBullet());
	}
}

if(Input.GetMouseButtonDown(0) && firstTouch) {
	if (firstTouch == true) {
		downX = (int)Input.mousePosition.x;
		downY = (int)Input.mousePosition.y;
		fingerPos = Input.mousePosition;
		// Outside the settings panel, a press can hit toolbar buttons and the gun colliders.
		// Inside it, only the controls of the open tab are tested.
		if (isSettingsMenu == false) {
			CheckTutorial();
			CheckOtherSide();
			CheckZoom();
			CheckSettings();
			CheckFireButton();
			CheckReloadButton();
			CheckColliders();
		} else { //Changes for the Settings panels
			if (isAccessoriesMenu == true) {
				CheckBipod();
				CheckScope();
				CheckSettings();
				CheckCloseSettings();
				CheckBackToGunSelection();
			} else {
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
	else firstTouch = true;
}

// On release, the tap counter moves on so pending auto-fire timers stop, the burst count resets, a
// released slide chambers a round, and the trigger and magazine snap back.
if (Input.GetMouseButtonUp(0)) {
	if (firstTouch == true) {
		triggerTapReference++; 
		triggerHeldDown = false;
		bulletsFired = 0;
		StartCoroutine(AutoFireHold());
		upX = (int)Input.mousePosition.x;
		upY = (int)Input.mousePosition.y;
		GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
		if (isSettingsMenu == false) {
			if (userSliding == true) {
				// Release sound volume follows the slide position: -slideCalc is clamped to 0 to
				// 0.08 and divided by 0.08. For example, slideCalc = -0.04 gives volume 0.5, and
				// anything at or past -0.08 plays at full volume.
				float slideForce = -slideCalc;
				slideForce = Mathf.Clamp(slideForce, 0, 0.08f);
				slideForce = slideForce/0.08f;
				userSliding = false;
				
				audio.PlayOneShot(letGo, slideForce);
				
				topLock = false;
				topLockOffset = 0;
				
				// A round is chambered and taken from the magazine only when the slide went back
				// far enough to cock. An empty magazine leaves the chamber empty.
				if (hammerSoundHasTriggered == true){
					if (ammo == 0) chambered = false;
					if (ammo > 0) {
						chambered = true;
						ammo--;
						UpdateClip();
						TutorialStep(3);
					}
				}
				hammerSoundHasTriggered = false;

				slideOffsetCalc = false;
				Vector3 returnedSlidePosition = slide.transform.position;
				returnedSlidePosition.x = slideReturnPosition;
				slide.transform.position = returnedSlidePosition;
			}
			
			triggerOffsetCalc = false;
			triggerPulledBack = false;
			Vector3 returnedTriggerPosition = trigger.transform.localPosition;
			returnedTriggerPosition.x = triggerReturnPosition;
			trigger.transform.localPosition = returnedTriggerPosition;
			// Colliders that were turned off while the magazine was being dragged come back on
			// here.
			otherColliders.SetActiveRecursively(true);
			magazineCollider.active = true;
			if (ammoControlTouched == true) {
				if (ammoAttached == true) {
					Vector3 returnedAmmoPosition = ammoTransform.localPosition;
					returnedAmmoPosition.y = ammoCrateReturnPosition;
					ammoTransform.localPosition = returnedAmmoPosition;
				}
				// Shrinks the magazine collider back from the enlarged 0.3 size that SlideTouch
				// sets during a drag.
				magazineBoxCollider.size = new Vector3(.09f, .12f, .05f);
			}
			ammoControlTouched = false;
			gunBody.animation.wrapMode = WrapMode.ClampForever;
		}
	}
	else firstTouch = true;
}

// SlideTouch starts each frame while a touch is held. Most of its work runs at once, before its
// only yield.
if(Input.GetMouseButton(0) && firstTouch) {
	mouseX = (int)Input.mousePosition.x;
	mouseY = (int)Input.mousePosition.y;
	if (isSettingsMenu == false && isBusy == false) {
		StartCoroutine(SlideTouch());
	}
}

}

/// <summary>
/// A hit on the gun selection control restores normal time and returns through the loading scene,
/// as the back key does.
/// </summary>
public void CheckBackToGunSelection () {
if (GUIControlSelectGun.guiTexture.HitTest (fingerPos)) {
	Time.timeScale=1;
	PlayerPrefs.SetString("LoadLevel", "GunSelection3");
	audio.PlayOneShot(menuSound1);
	Application.LoadLevel("Loading");
}
}

public void CheckFireMode () {
if (downX > 400 && downX < 465 && downY < 314 && downY > 253) {
	}
}

/// <summary>
/// Switches between automatic and three-round bursts and shows the matching texture on fireModeGUI.
/// CheckAutoFire reads is3Round.
/// </summary>
public void ToggleFireMode () {
audio.PlayOneShot(selectiveFireSound);
if (is3Round == true) {
	is3Round = false;
	fireModeGUI.guiTexture.texture = autoFireTexture;
} else {
	is3Round = true;
	fireModeGUI.guiTexture.texture = round3Texture;
}
}

/// <summary>
/// A zoom is ignored while one is already animating. Zooming also tells the camera control not to
/// treat the touch as navigation.
/// </summary>
public void CheckZoom () {
if (GUIZoomButton.guiTexture.HitTest (fingerPos)) {
		if (zooming == false) {
			StartCoroutine(Zoom());
			cameraControlScript.SetNavigate(false);
		}
}
}

/// <summary>
/// Animates the field of view in steps spaced 0.016 seconds apart, multiplied by slowMoFactor.
/// WaitForSeconds counts scaled time, so the real pace is the same in slow motion.
/// </summary>
public IEnumerator Zoom ()
{

if (zoomedIn == true)
{
	zooming = true;
	zoomedIn = false;
	cameraControlScript.zoomedIn = false;

	GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;

	// Zooming out hides the touch pad, unless the silenced or knife flag is set, in which case it
	// flashes.
	if (silenced == false && knifeActive == false) cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI()); else cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
	
	// Zoom out steps through 9 to 17, nine steps, and then settles at 18.25.
	for (float i = 9; i < 18; i += 1) { //Increase the field of view
		mainCamera.fieldOfView = i;
		yield return new WaitForSeconds(0.016f * slowMoFactor);
	}
	mainCamera.fieldOfView = 18.25f;
	
	zooming = false;
}
else
{
	//This is to make the animation smoother in tutorial mode
	if (isTutorialOn == true) ToggleTutorialObjects();
	
	zooming = true;
	zoomedIn = true;
	cameraControlScript.zoomedIn = true;
	cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
	
	GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
	
	// Zoom in steps through 18.2, 17.2 and so on down to 11.2, eight steps, while easing the
	// camera toward an offset of -0.128 on x, and then snaps to 9.175.
	for (float i = 18.2f; i > 10; i -= 1) { //Decrease the field of view
		mainCamera.fieldOfView = i;
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, 
			originalCameraPosition+new Vector3(-0.1284743f, 0, viewDifferentOffset), 
			Time.deltaTime * 25/slowMoFactor);
		yield return new WaitForSeconds(0.016f * slowMoFactor);
	}
	mainCamera.fieldOfView = 9.175f;
	zooming = false;
} //End of ELSE statement
}

public void CheckSlowMo ()
{
if (slowMoGUI.guiTexture.HitTest (fingerPos)) {
		SlowMo();
		cameraControlScript.SetNavigate(false);
}
}

/// <summary>
/// Toggles between normal speed and quarter speed. Time.timeScale, slowMoFactor, audio pitch, the
/// muzzle and touch pad factors, camera control speed and the shell frame time all change together.
/// </summary>
public void SlowMo() {
	if (isSlowMo == true) { //Back to normal speed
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
		
	} else { //Slow motion
		audio.PlayOneShot(menuSound2);
		isSlowMo = true;
		newMuzzleAnimationScript.isSlowMo = true;
		cameraControlScript.moveTouchPad.slowMoFactor = .25f;
		slowMoGUI.guiTexture.texture = slowMo2DTexture;
		Time.timeScale = .25f;
		slowMoFactor = .25f;
		audio.pitch = 0.75f;
		
		cameraControlScript.speed = 2;
		animationFrameTime = 0.01f;
	}
}

public void CheckLimitedAmmo ()
{
if (unlimitedAmmoGUI.guiTexture.HitTest (fingerPos)) {
		LimitAmmo();
		cameraControlScript.SetNavigate(false);
}
}

/// <summary>
/// Turning unlimited ammo on also refills the magazine to 10 straight away.
/// </summary>
public void LimitAmmo() {
	if (unlimitedAmmo == true) {//Limit ammo
		audio.PlayOneShot(menuSound1);
		unlimitedAmmo = false;
		unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture;
	} else { //Unlimited ammo
		audio.PlayOneShot(menuSound2);
		unlimitedAmmo = true;
		unlimitedAmmoGUI.guiTexture.texture = unlimitedAmmoTexture;
		ammo = 10;
		UpdateClip();
	}
}

public void CheckThumbstick ()
{
if (thumbstickControlGUI.guiTexture.HitTest (fingerPos)) {
		SetThumbstick();
		cameraControlScript.SetNavigate(false);
}
}

/// <summary>
/// Saves the choice to PlayerPrefs as -1 for inverted or 1 for regular, which Start reads back.
/// </summary>
public void SetThumbstick() {
	if (regularThumbstick == true) {//Switch to inverted
		audio.PlayOneShot(menuSound1);
		regularThumbstick = false;
		PlayerPrefs.SetFloat("thumbstickDirection", -1);
		cameraControlScript.thumbstickDirection = -1;
		thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
	} else { //Regular thumbstick
		audio.PlayOneShot(menuSound2);
		regularThumbstick = true;
		PlayerPrefs.SetFloat("thumbstickDirection", 1);
		cameraControlScript.thumbstickDirection = 1;
		thumbstickControlGUI.guiTexture.texture = regularControlTexture;
	}
}

public void CheckAccessories ()
{
if (GUIControlAccessoriesTab.guiTexture.HitTest (fingerPos)) {
	ChooseAccessories();
	cameraControlScript.SetNavigate(false);
}
}

/// <summary>
/// Switches the settings panel to the accessories tab, hiding the settings toggles and showing the
/// accessory panel and its three indicators.
/// </summary>
public void ChooseAccessories() {
	isAccessoriesMenu = true;
	audio.PlayOneShot(menuSound2);
	settingsMenuGUI.guiTexture.enabled = false;
	slowMoGUI.guiTexture.enabled = false;
	unlimitedAmmoGUI.guiTexture.enabled = false;
	thumbstickControlGUI.guiTexture.enabled = false;
	accessoriesMenuGUI.guiTexture.enabled = true;
	silencerAttachedGUI.guiTexture.enabled = true;
	bipodPositionGUI.gameObject.guiTexture.enabled = true;
	scopePositionGUI.gameObject.guiTexture.enabled = true;
}

/// <summary>
/// When the laser is turned on, only the beam for the current view side is shown. ToggleOtherSide
/// swaps the beams later.
/// </summary>
public void LaserSight() {
	if (laserOn == true) { //Laser is on
		laserOn = false;
		laserBeam.renderer.enabled = false;
		laserBeamOS.renderer.enabled = false;
		audio.PlayOneShot(laserDeactivate);
	}
	else { //Laser is off
		laserOn = true;
		if (viewNormal == true) laserBeam.renderer.enabled = true; else laserBeamOS.renderer.enabled = true;
		audio.PlayOneShot(laserActivate);
	}
}

public void CheckStock() {
}

/// <summary>
/// Swaps the stock and stockOS renderers and sets cameraControlScript.silenced to match. Unfolding
/// while neither zoom state is active eases the camera back with ReturnCamera.
/// </summary>
public void ToggleStock() {
	//Fold stock
	
	if (stockFolded == true) {
		stockFolded = false;
		cameraControlScript.silenced = false;
		audio.PlayOneShot(menuSound1);
		silencerAttachedGUI.guiTexture.texture = bipodDetachedTexture;
		stockOS.renderer.enabled = false;
		stock.renderer.enabled = true;
		if (zoomedIn == false && zoomedOut == false) StartCoroutine(ReturnCamera());
	} else {
		stockFolded = true;
		cameraControlScript.silenced = true;
		audio.PlayOneShot(menuSound2);
		silencerAttachedGUI.guiTexture.texture = bipodAttachedTexture;
		stockOS.renderer.enabled = true;
		stock.renderer.enabled = false;
	}
}

/// <summary>
/// Taps on bipodHit toggle the bipod, which changes the fire animation and the visible bipod mesh.
/// </summary>
public void CheckBipod() {
if (bipodHit.guiTexture.HitTest (fingerPos))ToggleBipod();
}

public void ToggleBipod(){
	if (bipodActive == true) {
		bipodActive = false;
		audio.PlayOneShot(menuSound1);
		bipodPositionGUI.texture = bipodDetachedTexture;
		bipodFolded.renderer.enabled = true;
		bipodExtended.renderer.enabled = false;
	} else {
		bipodActive = true;
		audio.PlayOneShot(menuSound2);
		bipodPositionGUI.texture = bipodAttachedTexture;
		bipodFolded.renderer.enabled = false;
		bipodExtended.renderer.enabled = true;
	}
}

public void CheckScope() {
if (handleHit.guiTexture.HitTest (fingerPos))ToggleScope();
}

/// <summary>
/// Only the scope mesh for the current view side is switched. ToggleOtherSide moves the visible
/// scope when the side changes.
/// </summary>
public void ToggleScope(){
	if (scopeActive == true) {
		scopeActive = false;
		audio.PlayOneShot(menuSound1);
		scopePositionGUI.texture = scopeDetachedTexture;
		if (viewNormal == true) scope.renderer.enabled = false; else scopeOS.renderer.enabled = false;
	} else {
		scopeActive = true;
		audio.PlayOneShot(menuSound2);
		scopePositionGUI.texture = scopeAttachedTexture;
		if (viewNormal == true)scope.renderer.enabled = true; else scopeOS.renderer.enabled = true;
	}
}

/// <summary>
/// Eases the camera toward its rest position over 31 steps spaced 0.016 seconds apart, multiplied
/// by slowMoFactor.
/// </summary>
public IEnumerator ReturnCamera() {
	for (int i=1; i<32; i++) {
		cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition+new Vector3(0, 0, viewDifferentOffset), 
			Time.deltaTime*25);
		yield return new WaitForSeconds(0.016f * slowMoFactor);
	}
}

public void CheckOtherSide() {
	if (otherSideGUI.guiTexture.HitTest (fingerPos)) StartCoroutine(ToggleOtherSide());
}
/// <summary>
/// Moves the camera to the opposite side of the gun. It first sets a halfway offset of z 1.72 and
/// height 0.175, which Update eases toward for 0.25 seconds. It then swaps to the other side's
/// meshes, mirrors the clip indicator, turns the camera 180 degrees on y and sets the final z
/// offset of 3.36. Going back reverses this and ends at offset 0.
/// </summary>
public IEnumerator ToggleOtherSide() {
	if (viewNormal == true) {
		viewNormal = false;
		viewDifferentOffset = 1.72f;
		viewHeightJumpOffset = 0.175f;
		yield return new WaitForSeconds(0.25f * slowMoFactor);
		gunBody.renderer.enabled = false;
		innerBarrel.renderer.enabled = false;
		gunBack.renderer.enabled = true;
		if (laserOn == true) {
			laserBeam.renderer.enabled = false;
			laserBeamOS.renderer.enabled = true;
		}
		if (scopeActive == true) {
			scopeOS.renderer.enabled = true;
			scope.renderer.enabled = false;
		}
		
		// Setting the indicator's x scale to -0.26 mirrors it for the reversed view, and the bump
		// hint switches to its mirrored texture.
		clipIndicator.transform.localScale=new Vector3(-0.26f, 0.0f, 1);
		if (needsBump == true) clipIndicator.guiTexture.texture = ammoBumpReverse;
		// Calling TutorialStep again moves the tutorial markers to the positions for the new side.
		if (isTutorialOn == true) TutorialStep(tutorialStep);
		
		Vector3 rotationChangeFactor = mainCamera.transform.localEulerAngles;
		rotationChangeFactor.y=180;
		mainCamera.transform.localEulerAngles=rotationChangeFactor;
		viewDifferentOffset = 3.36f;
		viewHeightJumpOffset = 0;
	} else {
		viewNormal = true;
		viewDifferentOffset = 1.72f;
		viewHeightJumpOffset = 0.175f;
		yield return new WaitForSeconds(0.25f * slowMoFactor);
		gunBody.renderer.enabled = true;
		innerBarrel.renderer.enabled = true;
		gunBack.renderer.enabled = false;
		if (scopeActive == true) {
			scopeOS.renderer.enabled = false;
			scope.renderer.enabled = true;
		}
		if (laserOn == true) {
			laserBeam.renderer.enabled = true;
			laserBeamOS.renderer.enabled = false;
		}
		if (needsBump == true) clipIndicator.guiTexture.texture = ammoBump;
		clipIndicator.transform.localScale=new Vector3(0.0f, 0.0f, 1);
		if (isTutorialOn == true) TutorialStep(tutorialStep);
		
		Vector3 rotationChangeFactorB = mainCamera.transform.localEulerAngles;
		rotationChangeFactorB.y=0;
		mainCamera.transform.localEulerAngles=rotationChangeFactorB;
		viewDifferentOffset = 0;
		viewHeightJumpOffset = 0;
	}
}

/// <summary>
/// The settings button opens the panel only when it is closed and idle. While the accessories tab
/// is open, the settings tab sets backToSettings, so ToggleSettings goes back to the settings tab
/// instead of closing.
/// </summary>
public void CheckSettings () {
	if (isAccessoriesMenu == false) {
		if (GUISettingsButton.guiTexture.HitTest (fingerPos) && isSettingsMenu == false && isBusy == false) StartCoroutine(ToggleSettings());
	} else {
		if (GUIControlSettingsTab.guiTexture.HitTest (fingerPos)) {
			backToSettings = true;
			StartCoroutine(ToggleSettings());
		}
	}
}

/// <summary>
/// Changes the menu state according to isSettingsMenu, isAccessoriesMenu and backToSettings, then
/// holds isBusy for one frame. The hold keeps the same press from also reaching the gun controls or
/// toggling twice.
/// </summary>
public IEnumerator ToggleSettings() {
	isBusy = true;
	if (isSettingsMenu == true) {
		// Accessories tab to gun: hides every panel and indicator and shows the other-side button
		// again.
		if (isAccessoriesMenu == true && backToSettings == false) { //From accessories back to gun
			audio.PlayOneShot(menuSound1);	
			isSettingsMenu = false;
			isAccessoriesMenu = false;
			accessoriesMenuGUI.guiTexture.enabled = false;
			silencerAttachedGUI.guiTexture.enabled = false;
			bipodPositionGUI.gameObject.guiTexture.enabled = false;
			scopePositionGUI.gameObject.guiTexture.enabled = false;
			isSettingsMenu = false;
			GUISettingsButton.guiTexture.texture = settingsButtonInactiveGUI;
			settingsMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = false;
			unlimitedAmmoGUI.guiTexture.enabled = false;
			thumbstickControlGUI.guiTexture.enabled = false;
			otherSideGUI.guiTexture.enabled = true;
			topMenuGUI.guiTexture.enabled = false;
		} else if (isAccessoriesMenu == true && backToSettings == true) {
			
			audio.PlayOneShot(menuSound2);	
			isSettingsMenu = true;
			isAccessoriesMenu = false;
			silencerAttachedGUI.guiTexture.enabled = false;
			bipodPositionGUI.gameObject.guiTexture.enabled = false;
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled = true;
			accessoriesMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;
			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;
			scopePositionGUI.gameObject.guiTexture.enabled = false;
			backToSettings = false;
			if (isTutorialOn == true) ToggleTutorialObjects();
		} else { //From regular settings back to gun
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
	} else { //From gun to regular settings
			audio.PlayOneShot(menuSound2);	
			isSettingsMenu = true;
			isAccessoriesMenu = false;
			silencerAttachedGUI.guiTexture.enabled = false;
			bipodPositionGUI.gameObject.guiTexture.enabled = false;
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled = true;
			accessoriesMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;
			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;
			if (isTutorialOn == true) ToggleTutorialObjects();
		}
			yield return null;
			isBusy = false;
}

/// <summary>
/// The &amp;&amp; operators bind before ||. The menu toggles either when a tap lands outside the
/// panel and off the gun selection control while the menu is open, or when the close control is
/// hit.
/// </summary>
public void CheckCloseSettings () {
	if (settingsMenuGUI.guiTexture.HitTest(fingerPos) == false && isSettingsMenu == true && GUIControlSelectGun.guiTexture.HitTest(fingerPos) == false || GUIControlCloseMenu.guiTexture.HitTest (fingerPos)) StartCoroutine(ToggleSettings());
}

public void CheckTutorial() {
if (GUITutorialButton.guiTexture.HitTest (fingerPos)) ToggleTutorialObjects();
}

/// <summary>
/// Turning the tutorial on forces normal speed and leaves zoom before showing the current step.
/// Turning it off hides the text and arrow and fades out whichever markers are visible.
/// </summary>
public void ToggleTutorialObjects() {
if (isTutorialOn == false) {
	//Tutorial runs at normal speed
	if (isSlowMo == true) SlowMo();
		
	GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
	isTutorialOn = true;
	tutorialText.guiTexture.enabled = true;
	
		if (silenced == false) {
			if (zoomedIn == true) { StartCoroutine(Zoom()); }
		} else {
			// With the silenced flag set, a zoomed-out view is undone by ToggleStock, and
			// otherwise a zoomed-in view is undone by Zoom.
			if (zoomedOut == true) { ToggleStock(); } else { if (zoomedIn == true) { StartCoroutine(Zoom()); } }
		}
		TutorialStep(tutorialStep);
} else {
	isTutorialOn = false;
	tutorialText.guiTexture.enabled = false;
	TutorialArrow.guiTexture.enabled = false;
	GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
	if (TutorialTrigger.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialTrigger));
	if (TutorialSlide.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialSlide));
}
}

/// <summary>
/// Eases the arrow's x toward arrowDestination at about 60 steps per second for as long as the
/// tutorial is on and at step 1. arrowAnimating keeps a second copy from starting.
/// </summary>
public IEnumerator AnimateArrow() {
	TutorialArrow.guiTexture.enabled = true;
	Transform arrowTransform;
	arrowTransform = TutorialArrow.transform;
	arrowAnimating = true;
	while (tutorialStep == 1 && isTutorialOn == true) {
	Vector3 arrowPosition = arrowTransform.position;
	arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, 
	arrowDestination, 
	Time.deltaTime * 4/slowMoFactor);
	arrowTransform.position = arrowPosition;
	yield return new WaitForSeconds(0.016f);
	}
	arrowAnimating = false;
}

/// <summary>
/// A fire button hit marks the trigger as held. It takes the current tap number unless a release
/// happened within the last 0.11 seconds, and it fires unless a shot or other action is in
/// progress.
/// </summary>
public void CheckFireButton() {
	if (GUIFireButton.guiTexture.HitTest (fingerPos)) {
		triggerHeldDown = true;
		if (autoFireHold == false) currentTapReference = triggerTapReference;
		if (isBusy == false && isFiring == false) FireFromButton();
	}
}

/// <summary>
/// Fires when a round is chambered and starts the auto-fire timer and the 0.2 second isFiring
/// window. With an empty chamber it clicks, or strikes with the bayonet when the knife is active.
/// </summary>
public void FireFromButton() {
	if (isBusy == false)
	if (chambered == true) {
		FireGun();
		StartCoroutine(ConstantFireTimer());
		// With unlimited ammo and a pending bump, the chamber empties after the shot, so the user
		// has to bump before firing again.
		if (unlimitedAmmo == true && needsBump == true) chambered = false; //Quick fix to mimic the rest of the clip using a bump
		StartCoroutine(triggerHold());
	} else if (knifeActive == false) audio.PlayOneShot(emptyClick);
		else StartCoroutine(FireBayonet());
	GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
}

/// <summary>
/// Opens a 0.11 second window after each release in which a new press keeps the old tap number.
/// </summary>
public IEnumerator AutoFireHold() {
	autoFireHold = true;
	yield return new WaitForSeconds(0.11f);
	autoFireHold = false;
}

/// <summary>
/// After 0.09 seconds, fires again only if no release happened in between, which gives automatic
/// fire of about 11 rounds per second.
/// </summary>
public IEnumerator ConstantFireTimer() {

	yield return new WaitForSeconds(0.09f);
	if (triggerTapReference == currentTapReference) CheckAutoFire();

}

/// <summary>
/// Fires one more round while the trigger is held. In three-round mode, rescheduling stops once
/// bulletsFired reaches 3: the press fires shot 1, and two timed checks fire shots 2 and 3.
/// </summary>
public void CheckAutoFire() {
	if (triggerHeldDown == true)
	if (chambered == true) {
		FireGun();
		if (is3Round == true) {if (bulletsFired < 3) StartCoroutine(ConstantFireTimer());} else StartCoroutine(ConstantFireTimer());
		if (unlimitedAmmo == true && needsBump == true) chambered = false;  //Quick fix to mimic the rest of the clip using a bump
	} else audio.PlayOneShot(emptyClick);
}

/// <summary>
/// When a bump is pending, the reload control performs the bump. Otherwise it runs the full reload
/// animation.
/// </summary>
public void CheckReloadButton() {
	if (GUIControlReload.guiTexture.HitTest (fingerPos)) if (needsBump == false) {
		cameraControlScript.SetNavigate(false);
	 StartCoroutine(Reload());
	 } else {
	 needsBump = false;
	 StartCoroutine(Bump());
	 }
}

/// <summary>
/// Runs only when idle and not firing, and holds isBusy for the whole sequence. It empties the
/// magazine, plays ClipOut unless a new magazine is already on screen, plays ClipIn, and sets ammo
/// to 10 after about 1.15 seconds, or 0.255 seconds when ClipOut is skipped.
/// </summary>
public IEnumerator Reload() {
	if (isBusy == false && isFiring == false) {
	isBusy = true;
	ammo = 0;
	if (newAmmoOnScreen == false) {
		audio.PlayOneShot(reload1);
		yield return new WaitForSeconds(0.095f);
		gunBody.animation.Rewind("ClipOut");
		gunBody.animation.Play("ClipOut");
		yield return new WaitForSeconds(0.8f);
	}
	gunBody.animation.Rewind("ClipIn");
	gunBody.animation.Play("ClipIn");
	yield return new WaitForSeconds(0.255f);
	audio.PlayOneShot(reload2);
	clipFull.active = true;
	isBusy = false;
	ammo = 10;
	// The tutorial goes back to step 1 to rack the slide when nothing is chambered, and to step 3
	// to fire when a round is.
	if (chambered == false) TutorialStep(1); else TutorialStep(3);
	UpdateClip();					
	newAmmoOnScreen = false;
	ammoNeedsGuiding = false;
	ammoAttached = true;
	ammoOnscreen = true;
}
}

/// <summary>
/// Plays the ClipAppear animation half a second after a dropped magazine leaves the screen, then
/// marks the new magazine as on screen and waiting to be guided in.
/// </summary>
public IEnumerator GetNewAmmo() {
	gettingAmmo = true;
	audio.PlayOneShot(reload3);
	clipIndicator.guiTexture.enabled = true;
	yield return new WaitForSeconds(0.5f);
	gunBody.animation.Play("ClipAppear");
	newAmmoOnScreen = true;
	ammoNeedsGuiding = true;
	gettingAmmo = false;
}

/// <summary>
/// Refills the magazine to 10 at once and plays the bump animation that matches topLock.
/// </summary>
public IEnumerator Bump() {
	ammo = 10;
		UpdateClip();
		audio.PlayOneShot(reload3);
	if (topLock == false) {
		gunBody.animation.Rewind("Bump");
		gunBody.animation.Play("Bump");
	} else {
		gunBody.animation.Rewind("BumpToplock");
		gunBody.animation.Play("BumpToplock");
	}
	
	yield return new WaitForSeconds(0.3f);
}


/// <summary>
/// Raycasts up to 5 units from the touch. The TriggerControl collider fires as the fire button does
/// but without the bayonet, and LaserControl toggles the laser sight. Nothing is tested while the
/// isFiring window is open.
/// </summary>
public void CheckColliders() {
if (isFiring == false) {
  Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
  RaycastHit hit;
  if (Physics.Raycast (ray, out hit, 5)) {
  	if (hit.collider.name == "TriggerControl") {
  		triggerHeldDown = true;
  		if (autoFireHold == false) currentTapReference = triggerTapReference;
  		cameraControlScript.SetNavigate(false);
  		if (isBusy == false)
  		if (chambered == true) {
  			FireGun();
  			StartCoroutine(ConstantFireTimer());
  			if (unlimitedAmmo == true && needsBump == true) chambered = false; //Quick fix to mimic the rest of the clip using a bump
  			StartCoroutine(triggerHold());
  		} else audio.PlayOneShot(emptyClick);
  		}
  	
  	if (hit.collider.name == "LaserControl") LaserSight();
  }
}  	
}	 

/// <summary>
/// Plays the fire animation that matches the bipod state, spends one round when ammo is above 0,
/// and starts the shell ejection and the muzzle effect. Reaching 0 moves the tutorial to step 4.
/// </summary>
public void FireGun() {
	if (bipodActive == true) {
		gunBody.animation.Rewind("BipodFire");
		gunBody.animation.Play("BipodFire");
	} else {
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
	}
	// The chamber is cleared only when the magazine was already empty before this shot.
	if (ammo == 0) chambered = false;
	if (ammo > 0) {
		ammo--;
		UpdateClip();
	}
	if (isTutorialOn == true && firstBulletFired == false) {
		firstBulletFired = false;
		StartCoroutine(FadeOut(TutorialTrigger));
	}
	if (ammo == 0) TutorialStep(4);
	StartCoroutine(EjectShell());
	Flash();
	
	bulletsFired = bulletsFired + 1;
}

/// <summary>
/// Plays the bayonet animation, adds the swing sound after 0.35 seconds, and keeps isBusy set for
/// 0.85 seconds in total.
/// </summary>
public IEnumerator FireBayonet() {
isBusy = true;
gunBody.animation.Rewind("FireBayonet");
gunBody.animation.Play("FireBayonet");
yield return new WaitForSeconds(0.35f);
audio.PlayOneShot(whoosh);
yield return new WaitForSeconds(0.5f);
isBusy = false;
}

/// <summary>
/// Takes the next of eight pooled shell objects, restarts its Eject animation, and spins it fast or
/// slow with equal odds. The landing sound plays from the next pooled source after a delay.
/// </summary>
public IEnumerator EjectShell() {
	GameObject ejectedShell = null;
	switch(ejectShellReference) {
		case 1: ejectedShell = shell1; break;
		case 2: ejectedShell = shell2; break;
		case 3: ejectedShell = shell3; break;
		case 4: ejectedShell = shell4; break;
		case 5: ejectedShell = shell5; break;
		case 6: ejectedShell = shell6; break;
		case 7: ejectedShell = shell7; break;
		case 8: ejectedShell = shell8; break;
	}
	ejectedShell.active = true;
	ejectedShell.animation.Rewind("Eject");
	ejectedShell.animation.Play("Eject");
	
	//Simulating awkward random spinning of the eject shell plus faking out the audio
	int randomShellSpeed = Random.Range(0,2);
	if (randomShellSpeed == 0) { //Slow down
		StartCoroutine(ShellSpinSlow(ejectedShell));
	} else StartCoroutine(ShellSpinFast(ejectedShell)); //Speed up
	// ejectShellReference is an int, so the division is integer division. For references 1 to 8 it
	// gives 0 and the wait is 0.6 seconds.
	float waitTime = 0.6f+ejectShellReference/10;
	// Moves the pool index to the next of 1 to 8: 8 % 8 is 0, plus 1 makes 1.
	ejectShellReference = ejectShellReference % 8;
	ejectShellReference = ejectShellReference + 1;
	
	//This is just to compensate for the fact that I can't do a collider on each individual shell yet
	yield return new WaitForSeconds(waitTime);
	shellSoundMaker[shellSoundEmitter].Stop();
	shellSoundMaker[shellSoundEmitter].Play();
	shellSoundEmitter++;
	if (shellSoundEmitter == shellSoundMaker.Length) shellSoundEmitter = 0;
}

/// <summary>
/// Same as EjectShell, but uses the live bullet objects for a round cleared from the chamber and
/// plays its sound as a one-shot. It shares ejectShellReference, so bullets and shells advance one
/// counter.
/// </summary>
public IEnumerator EjectBullet() {
	GameObject ejectedShell = null;
	switch(ejectShellReference) {
		case 1: ejectedShell = bullet1; break;
		case 2: ejectedShell = bullet2; break;
		case 3: ejectedShell = bullet3; break;
		case 4: ejectedShell = bullet4; break;
		case 5: ejectedShell = bullet5; break;
		case 6: ejectedShell = bullet6; break;
		case 7: ejectedShell = bullet7; break;
		case 8: ejectedShell = bullet8; break;
	}
	ejectedShell.active = true;
	ejectedShell.animation.Rewind("Eject");
	ejectedShell.animation.Play("Eject");
	
	//Simulating awkward random spinning of the eject shell plus faking out the audio
	int randomShellSpeed = Random.Range(0,2);
	if (randomShellSpeed == 0) StartCoroutine(ShellSpinSlow(ejectedShell)); else StartCoroutine(ShellSpinFast(ejectedShell));
	float waitTime = 0.6f+ejectShellReference/10;
	ejectShellReference = ejectShellReference % 8;
	ejectShellReference = ejectShellReference + 1;
	
	//This is just to compensate for the fact that I can't do a collider on each individual shell yet
	yield return new WaitForSeconds(waitTime);
	audio.PlayOneShot(shellEmpty);
}

/// <summary>
/// Steps a sprite sheet laid out in columns 0.125 wide through seven columns by four rows spaced
/// 0.0625 apart, twice (rows 0 to -0.1875, then -0.25 to -0.4375). That makes 56 frames of
/// animationFrameTime each.
/// </summary>
public IEnumerator ShellSpinSlow(GameObject shell) {
	yield return new WaitForSeconds(.02f);
	for (float i = 1; i < 8; i++) {
	shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, 0));
	yield return new WaitForSeconds(animationFrameTime);
	shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, -0.0625f));
	yield return new WaitForSeconds(animationFrameTime);
	shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, -0.125f));
	yield return new WaitForSeconds(animationFrameTime);
	shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, -0.1875f));
	yield return new WaitForSeconds(animationFrameTime);
	}
	for (float j = 1; j < 8; j++) {
	shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * j, -0.25f));
	yield return new WaitForSeconds(animationFrameTime);
	shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * j, -0.3125f));
	yield return new WaitForSeconds(animationFrameTime);
	shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * j, -0.375f));
	yield return new WaitForSeconds(animationFrameTime);
	shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * j, -0.4375f));
	yield return new WaitForSeconds(animationFrameTime);
	}
}

/// <summary>
/// Same sprite sheet, but it uses every other row (0.125 apart), so each pass covers the rows in
/// half the frames. Two passes again make 56 frames.
/// </summary>
public IEnumerator ShellSpinFast(GameObject shell) {
	for (int q = 0; q < 2; q++) {
	for (float i = 1; i < 8; i++) {
	shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, 0));
	yield return new WaitForSeconds(animationFrameTime);
	shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, -0.125f));
	yield return new WaitForSeconds(animationFrameTime);
	}
	for (float j = 1; j < 8; j++) {
	shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * j, -0.25f));
	yield return new WaitForSeconds(animationFrameTime);
	shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * j, -0.375f));
	yield return new WaitForSeconds(animationFrameTime);
	}
	}
}

/// <summary>
/// Shows the indicator texture for the current ammo count. Values outside 0 to 10 leave the texture
/// as it is.
/// </summary>
public void UpdateClip() {
	switch (ammo) {
		case 0:
			clipIndicator.guiTexture.texture = ammo0;
			break;
		case 1:
			clipIndicator.guiTexture.texture = ammo1;
			// With unlimited ammo, dropping to one round resets the count to 10, while the
			// indicator keeps showing the one-round texture until the next update.
			if (unlimitedAmmo == true) ammo = 10; //Quick fix to keep from running out of ammo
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
		case 8:
			clipIndicator.guiTexture.texture = ammo8;
			break;
		case 9:
			clipIndicator.guiTexture.texture = ammo9;
			break;
		case 10:
			clipIndicator.guiTexture.texture = ammo10;
			break;
	}
}

/// <summary>
/// A silenced shot plays only the silenced sound. Otherwise the muzzle flash restarts from frame 0
/// and the next pooled source plays its own clip.
/// </summary>
public void Flash() {

if (silenced == true) audio.PlayOneShot(silencedGunShot); else {
	newMuzzleFlash.active = true;
	newMuzzleAnimationScript.animationIndex = 0;
	soundMaker[soundEmitter].Stop();
	soundMaker[soundEmitter].Play();
	soundEmitter++;
	if (soundEmitter == soundMaker.Length) soundEmitter = 0;
}
}

/// <summary>
/// Keeps isFiring set for 0.2 seconds after a shot. During that time shakes, presses on the trigger
/// collider and re-presses of the fire button cannot fire.
/// </summary>
public IEnumerator triggerHold() {
	isFiring = true;
	yield return new WaitForSeconds(0.2f);
	isFiring = false;
}


public void CheckSlide () {
}

public void ToggleFilteredTexture () {
}

/// <summary>
/// Handles a held touch. Raycasting against SlideControl drags the slide. Raycasting against
/// MagazineControl, when not zoomed in, drags the attached magazine out, or moves a dropped or new
/// magazine and snaps the new one in once it reaches the well.
/// </summary>
public IEnumerator SlideTouch () {
  Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
  RaycastHit hit;
  if (Physics.Raycast (ray, out hit, 5)) {
	
	if (hit.collider.name == "SlideControl") {
 	cameraControlScript.SetNavigate(false);
	// The drag origin is recorded once per drag. The release branch in Update clears
	// slideOffsetCalc for the next drag.
	if (slideOffsetCalc == false) {
		slideOffset = hit.point.x;
		slideOffsetCalc = true;
	}
	slideCalc = slideReturnPosition + hit.point.x - slideOffset;
	
		// The slide mesh moves only between -0.219 and its rest x. Update snaps it to -0.22 once
		// the drag passes -0.2205.
		if (slideCalc > -0.219f && slideCalc < slideReturnPosition) {
			Vector3 slidePosition = slide.transform.position;
			slidePosition.x = slideCalc;
			slide.transform.position = slidePosition;
		}
		userSliding = true;
	} //End of SlideControl if statement
	if (hit.collider.name == "MagazineControl" && zoomedIn == false) {
			//Set these vars only once
			if (ammoControlTouched == false) {
				ammoControlTouched = true;
				ammoControlOriginalPosition = hit.point.y;
				ammoControlOriginalPositionX = hit.point.x;
				otherColliders.SetActiveRecursively(false);
				if (newAmmoOnScreen == true) newAmmoTouchedOnce = true;
				magazineBoxCollider.size = new Vector3(0.3f, 0.3f, 0.05f);
			}
			
			//Calculate positions
			ammoControlCurrentPosition = hit.point.y;
			ammoControlCurrentPositionX = hit.point.x;
			// Finger motion is multiplied by 10 into local magazine offsets, and x is inverted.
			// For example, moving the finger down by 0.03 gives an offset of -0.3.
			ammoControlOffset = (ammoControlCurrentPosition-ammoControlOriginalPosition) * 10;
			ammoControlOffsetX = (ammoControlCurrentPositionX-ammoControlOriginalPositionX) * -10;
			
			
			if (ammoAttached == true) { //If the ammo is attached, then they can take it off
				
				if (ammoControlOffset <= 0) {
					Vector3 draggedAmmoPosition = ammoTransform.localPosition;
					draggedAmmoPosition.y = ammoCrateReturnPosition + ammoControlOffset;
					ammoTransform.localPosition = draggedAmmoPosition;
				}
				// Past an offset of -0.25 the magazine detaches and empties, and Update then lets
				// it fall once it is released.
				if (ammoControlOffset < -0.25f && ammoAttached == true) {
					ammoAttached = false;
					ammo = 0;
					audio.PlayOneShot (reload1);
				}
			} else { //Otherwise, let's make sure they're not flying around if we just got a new clip
				if (ammoOnscreen == true) {
					Vector3 fallingAmmoPosition = ammoTransform.localPosition;
					fallingAmmoPosition.y = ammoCrateReturnPosition + ammoControlOffset;
					ammoTransform.localPosition = fallingAmmoPosition;
				}
				if (newAmmoOnScreen == true) {
					ammoTransform.localPosition = newAmmoReturnPosition + new Vector3(ammoControlOffsetX, ammoControlOffset, 0);
					// The new magazine tilts with its height: at the spawn y of -1.197 the z angle
					// is (-1.197 + 0.7) * 10, about -5 degrees.
					float newAngle = (ammoTransform.localPosition.y+.7f)*10;
					Vector3 ammoAngles = ammoTransform.localEulerAngles;
					ammoAngles.z = newAngle;
					ammoTransform.localEulerAngles = ammoAngles;
					
					
					Vector3 ammoPosition = ammoTransform.localPosition;
					// A new magazine inserts only inside the window x from -1.46 to -0.55 and y
					// from -1.07 to -0.71. Inserting refills to 10 and resets every magazine flag.
					if (ammoPosition.x > -1.46f && ammoPosition.x < -0.55f && ammoPosition.y < -0.71f && ammoPosition.y > -1.07f && ammoAttached == false) {
						audio.PlayOneShot (reload2);
						gunBody.animation.Play("InsertClip");
						ammo = 10;
						UpdateClip();
						ammoAttached = true;
						ammoOnscreen = true;
						newAmmoOnScreen = false;
						ammoNeedsGuiding = false;
						newAmmoTouchedOnce = false;
						ammoAttached = true;
						yield return new WaitForSeconds(0.5f);
					}
				}
			}
		// WrapMode.Once here and ClampForever on release set how the gun body's animations end.
		gunBody.animation.wrapMode = WrapMode.Once;
	} //End of mag control
 }
}

/// <summary>
/// Updates the tutorial text for the given step and places or fades the slide, arrow and trigger
/// markers for the current view side. Step 1 also starts the arrow animation.
/// </summary>
public void TutorialStep (int newStep) {
tutorialStep = newStep;
	switch (tutorialStep) {
	case 1:
		tutorialText.guiTexture.texture = tutorialStep1;
		
		if (viewNormal == true) {
			TutorialSlide.transform.position = new Vector3(0.336f, 0.679f, 1);
			TutorialArrow.transform.position = new Vector3(0.2975f, 0.667f, 1);
			arrowDestination = 0.1200584f;
		} else {
			TutorialSlide.transform.position = new Vector3(0.6615f, 0.682f, 1);
			TutorialArrow.transform.position = new Vector3(0.7179f, 0.667f, 1);
			// On the reversed side, the arrow is flipped horizontally with a negative x scale so
			// it still points the right way.
			Vector3 arrowScale = TutorialArrow.transform.localScale;
			arrowScale.x=-0.06527778f;
			TutorialArrow.transform.localScale = arrowScale;
			arrowDestination = 0.895f;
		}
		
		if (isTutorialOn == true) {
		if (TutorialSlide.guiTexture.enabled == false) StartCoroutine(FadeIn(TutorialSlide));
		if (TutorialArrow.guiTexture.enabled == false) StartCoroutine(FadeIn(TutorialArrow));
		
		if (arrowAnimating == false) StartCoroutine(AnimateArrow());
		
		}
		break;
	case 2:
		tutorialText.guiTexture.texture = tutorialStep2;
		
		if (isTutorialOn == true) {
		if (TutorialArrow.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialArrow));
		if (TutorialSlide.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialSlide));
		}
		
		break;
	case 3:
		tutorialText.guiTexture.texture = tutorialStep3;
		if (viewNormal == true) TutorialTrigger.transform.position = new Vector3(0.406f, 0.517f, 1); else TutorialTrigger.transform.position = new Vector3(0.592f, 0.517f, 1);
		
		if (isTutorialOn == true && TutorialTrigger.guiTexture.enabled == false) StartCoroutine(FadeIn(TutorialTrigger));
		break;
	case 4:
		tutorialText.guiTexture.texture = tutorialStep4;
		break;
	case 5:
		tutorialText.guiTexture.texture = tutorialStep5;
		break;
	}
}


/// <summary>
/// Enables the texture at alpha 0, raises alpha by 0.025 each frame until it reaches 0.5, which
/// takes 20 frames, and then sets it to exactly 0.5.
/// </summary>
public IEnumerator FadeIn (GUITexture fadeIn) {

Color startColor = fadeIn.color;
startColor.a = Mathf.Clamp01(0);
fadeIn.color = startColor;
fadeIn.guiTexture.enabled = true;
for (float alpha=0.0f; alpha<0.5f;alpha+=0.025f) {
			Color fadeColor = fadeIn.color;
			fadeColor.a = alpha;
			fadeIn.color = fadeColor;
            yield return null;
}
Color endColor = fadeIn.color;
endColor.a = Mathf.Clamp01(0.5f);
fadeIn.color = endColor;
}

/// <summary>
/// Lowers alpha from 0.5 by 0.025 each frame, then disables the texture and puts alpha back to 0.5,
/// so a later FadeIn or a plain enable starts from a known value.
/// </summary>
public IEnumerator FadeOut (GUITexture fadeOut) {
for (float alpha=0.5f; alpha>0;alpha-=0.025f) {
			Color fadeColor = fadeOut.color;
			fadeColor.a = alpha;
			fadeOut.color = fadeColor;
            yield return null;
        }
fadeOut.guiTexture.enabled = false;
Color endColor = fadeOut.color;
endColor.a = Mathf.Clamp01(0.5f);
fadeOut.color = endColor;
}

/// <summary>
/// Fetches the camera control and muzzle animation components from their objects and hides the
/// muzzle flash. Start, Zoom, SlowMo and Flash use these references.
/// </summary>
public void Main () {
	cameraControlScript = mainCamera.GetComponent(typeof(SR25CameraControl)) as SR25CameraControl;
	newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
	newMuzzleFlash.active = false;
}
}
