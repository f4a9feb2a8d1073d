/*
 * Drives a single-shot rocket launcher scene in Unity: it reads taps on GUITexture buttons, device
 * shakes and tilt, fires a missile prefab with a physics force, plays smoke and animations, and
 * brings a new launcher in after each shot. Update passes each tap to the Check* hit tests, which
 * call the toggles and coroutines, while FixedUpdate turns shakes into shots or, in the sight
 * view, tilt into aiming. The toggles mostly set shared flags and offsets (viewNormal,
 * perspectiveActive, followingGrenade, grenadeFollowOffset, viewDifferentOffset), and Update eases
 * the camera each frame toward the spot those flags select. Slow motion changes Time.timeScale,
 * and most waits and lerps multiply or divide by slowMoFactor to keep their real-time length.
 * Start depends on Awake having found the GUI objects it hides and retextures.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class AT4Constructor : MonoBehaviour
{

/// <summary>
/// Launcher model for the normal side; it plays the Fire, Reload, Trash and NewLauncher animations,
/// and Start parents the smoke emitters to it.
/// </summary>
public GameObject gunBody;

/// <summary>
/// Sight model shown only in the sight view; its position plus perspectiveViewBoltOffset is where
/// sight-view shots spawn and aim from, and RecoilSights shrinks its scale.
/// </summary>
public GameObject perspective;

/// <summary>
/// Launcher model rendered instead of gunBody while viewNormal is false.
/// </summary>
public GameObject gunBack;

public GameObject trigger;

public GameObject safety;

public GameObject bricks;

/// <summary>
/// Parent whose child Rigidbodies MissileAppear makes kinematic before the next missile shows.
/// </summary>
public GameObject rigidBricks;

public GameObject grenadeSmoke;

public ParticleEmitter rearSmoke;

public ParticleEmitter frontSmoke;

public ParticleEmitter explosiveSmoke;

public ParticleEmitter perspectiveSmoke;

public ParticleEmitter frontExplosiveSmoke;

public ParticleEmitter rubbleParticles;

public GameObject flash;

public BoxCollider missileBoxCollider;

public Transform safetyTransform;

public GameObject clipFull;

/// <summary>
/// Prefab instantiated for each shot; LaunchMissile reads its AT4FindBricksTrigger component
/// without a null check, so the prefab must carry one.
/// </summary>
public GameObject FireGrenadePrefab;

public Transform fireGrenadeParent;

/// <summary>
/// True while the sight view is on; it switches FixedUpdate from shake detection to tilt aiming and
/// changes where Update moves the camera.
/// </summary>
public bool perspectiveActive;

public bool perspectiveFollow;

/// <summary>
/// Set by FireGun and cleared by MissileAppear; Update moves the camera out to follow the shot
/// while it is set.
/// </summary>
public bool missileFired;

public Vector3 mainCameraReturnPosition;

/// <summary>
/// Camera z target in the sight view on the normal side; perspectiveZOffsetOS is the target on the
/// other side.
/// </summary>
public float perspectiveZOffset = -0.172f;

public float perspectiveZOffsetOS = -1.999f;

public GameObject missile3D;

public Transform missile3DTransform;

public Vector3 missile3DReturnLocation;

public ParticleEmitter missileSmoke;

/// <summary>
/// Blocks another PrepFireGun from the start of a shot until 1.1 seconds into LaunchMissile.
/// </summary>
public bool missileFiring;

public GameObject wallV2;

public bool perspectiveViewActive;

public Vector3 perspectiveViewCameraPosition = new Vector3(-0.7897327f, 0.4277877f, -0.3813951f);

/// <summary>
/// Added to the raw accelerometer reading in FixedUpdate; Calibrate sets only its x, so the current
/// sideways tilt reads as zero.
/// </summary>
public Vector3 sightsCalibrationVector;

public GameObject cameraTarget;

public Transform cameraTargetTransform;

/// <summary>
/// Speed of the sight target in units per second at full tilt, since the tilt vector is capped at
/// length 1 and scaled by the fixed step.
/// </summary>
public float objspeed = 10f;

public bool movingToPerspectiveView;

public Vector3 cameraTargetReturnPosition;

public Vector3 perspectiveViewBoltOffset;

public GUITexture ADSViewGUI;

public Texture2D ADSViewActiveTexture;

public Texture2D ADSViewInactiveTexture;

public Camera mainCamera;

public GUITexture calibrateGUI;

public GameObject settingsMenuGUI;

public GameObject accessoriesMenuGUI;

/// <summary>
/// Stays false until the first mouse release; all tap handling in Update is skipped until then.
/// </summary>
public bool firstTouch;

/// <summary>
/// Screen position of the latest press; every Check* hit test reads it, so Update stores it before
/// calling them.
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

public GUITexture followIndicator;

public Texture2D followYES;

public Texture2D followNO;

public GUITexture TutorialArrow;

public GUITexture TutorialTrigger;

public GUITexture TutorialArrowVertical;

public Texture2D slideDown;

public Texture2D slideDownReverse;

public bool arrowAnimating;

public bool arrowAnimatingVertical;

public float arrowDestination;

public float arrowDestinationVertical;

public Texture2D pilotNormal;

public Texture2D pilotReverse;

public Texture2D wheelNormal;

public Texture2D wheelReverse;

public Texture2D triggerNormal;

public Texture2D triggerReverse;

/// <summary>
/// Current tutorial step; TutorialStep lays out hints only for step 1, and the arrow coroutines
/// animate during steps 1, 2, 5 and 9.
/// </summary>
public int tutorialStep = 1;

public bool isTutorialOn;

public bool firstBulletFired;

public bool tempObjectsShowing;

public GUITexture silencerAttachedGUI;

public Texture2D silencerAttachedTexture;

public Texture2D silencerDetachedTexture;

public GUITexture fireModeGUI;

public Texture2D autoFireTexture;

public Texture2D round3Texture;

public GUITexture knifeAttachedGUI;

public Transform cameraTransform;

public GUITexture perspectiveButton;

public GUITexture clipIndicator;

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

public AudioClip loopSound;

public AudioClip loopEnd;

public AudioClip emptyClick;

public AudioClip wheel1;

public AudioClip wheel2;

public AudioClip wheel3;

public AudioClip reload1;

public AudioClip reload2;

public AudioClip reload3;

public AudioClip menuSound1;

public AudioClip menuSound2;

public AudioClip insertMissile;

public AudioClip lockMissile;

public AudioClip explosionSound;

public AudioClip safetySound;

public AudioClip missileSliding;

public AudioClip shootSlowMo;

/// <summary>
/// Set by a press on the fire button or trigger collider and cleared on release; CheckAutoFire
/// keeps its timer chain going only while it is set.
/// </summary>
public bool triggerHeldDown;

public bool autoFireHold;

public bool is3Round;

public bool isSettingsMenu;

public bool isAccessoriesMenu;

public bool isSwiping;

public bool isFiring;

/// <summary>
/// Set while Reload or ToggleSettings runs; firing, reloading and opening settings are refused
/// during it.
/// </summary>
public bool isBusy;

public bool userSliding;

public bool triggerSliding;

public bool chambered;

public bool unlimitedAmmo;

public bool regularThumbstick;

public bool triggerPulledBack;

public bool silenced;

public bool knifeActive;

public bool flameOn;

public bool pilotLit;

public bool isBack;

public bool isMoving;

public bool tankFilling;

/// <summary>
/// Follow mode: when set and not zoomed, a shot turns the camera and moves it out along x by
/// grenadeFollowOffset.
/// </summary>
public bool followingGrenade;

/// <summary>
/// Camera x offset while following a shot: 21.38 on the normal side, 20.42 on the other, 0 when
/// follow is off.
/// </summary>
public float grenadeFollowOffset;

public float smoothing = 25;

/// <summary>
/// True once the camera has swung out to follow a shot; zoom, sight view, calibration and tilt
/// aiming are held off while it is set.
/// </summary>
public bool cameraHasFollowed;

public bool missileTouched;

public Vector3 missileOriginal;

public Vector3 missileCurrent;

public Vector3 missileOffset;

public Vector3 missileReturnLocation;

public Vector3 missileLeftLocation;

public bool specialZoomInitiated;

public bool missileInBarrel;

/// <summary>
/// Cleared at launch and set again at the end of MissileAppear; with limited ammo a shot is
/// possible only while it is true.
/// </summary>
public bool missileInFirePosition;

public float missileAcceleration;

public float missileSpeed;

public bool missileLaunched;

public bool missileSlideSoundPlayed;

public bool grenadeLaunched;

public bool safetyTouched;

public float safetyOriginal;

public bool safetyOn = true;

public bool zooming;

public bool zoomedIn;

public bool zoomedOut;

public bool specialZoom;

public bool isSlowMo;

public bool wheelTopTouched;

public bool wheelBottomTouched;

public bool triggerOffsetCalc;

public bool hammerSoundHasTriggered;

public bool needsBump;

public bool topLock;

/// <summary>
/// Guards ToggleOtherSide against re-entry and blocks button firing while the side switch runs.
/// </summary>
public bool movingToOtherSide;

public bool viewNormal = true;

/// <summary>
/// Camera z offset from originalCameraPosition: 0 on the normal side, 3.4 on the other, 1.62 during
/// the first phase of a switch.
/// </summary>
public float viewDifferentOffset;

/// <summary>
/// Camera lift of 0.175 during the first phase of a side switch, then 0.
/// </summary>
public float viewHeightJumpOffset;

public int ammo;

public int zoomDirection;

public int zoomPivot;

public int triggerTapReference;

public int currentTapReference;

public int bulletsFired;

public int ejectShellReference = 1;

public int ejectBulletReference = 1;

public float slideCalc;

public float slideReturnPosition;

public float triggerOffset;

public float triggerCalc;

public float triggerReturnPosition;

/// <summary>
/// 1 at normal speed and 0.25 in slow motion, matching Time.timeScale.
/// </summary>
public float slowMoFactor;

public float inputAcceleration;

/// <summary>
/// Low-pass filtered accelerometer x; myAccelerometer2 and myAccelerometer3 hold y and z, and
/// FixedUpdate subtracts them from the raw reading to find shakes.
/// </summary>
public float myAccelerometer1;

public float myAccelerometer2;

public float myAccelerometer3;

/// <summary>
/// Time of the last detected shake, used for a 0.5 second cooldown.
/// </summary>
public float lastTime;

public float topLockOffset;

public float animationFrameTime;

/// <summary>
/// Alternates between 1 and 2 on each CheckAutoFire pass; ammo drops only on the passes where it is
/// 1.
/// </summary>
public int ammoUpdateReference;

public int pilotAnimationReference;

public float valveRotationQuotient;

/// <summary>
/// Camera position captured in Start; Update adds the follow and side offsets to it to get the
/// camera's target.
/// </summary>
public Vector3 originalCameraPosition;

public float originalWheelTopTouchPosition;

public float originalWheelBottomTouchPosition;

public AT4CameraControl cameraControlScript;

public float speed = 5f;

public Vector3 swipeVector = Vector3.zero;

public float deceleration = 0.8f;

public FlameLoopScript flameLoopScript;

/// <summary>
/// Binds GUI objects by scene path and textures from Resources; Start and the handlers use these
/// without null checks, so each path must exist.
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
/// On pause calls setContinueSessionMillis with 120000 ms (two minutes) and ends the analytics
/// session; on resume starts one.
/// </summary>
public virtual void OnApplicationPause(bool paused)
{
bool pausedState = true;
if (paused == pausedState)
{
FlurryAndroid.setContinueSessionMillis(120000L);
FlurryAndroid.onEndSession();
}
else
FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
}

/// <summary>
/// Puts the scene in a known state: landscape, gravity of -1 on y, one missile loaded, normal speed
/// and the settings GUI hidden.
/// </summary>
public virtual void Start()
{
Screen.orientation = ScreenOrientation.LandscapeLeft;
// Physics.gravity applies to every Rigidbody in the scene, so this weaker pull affects the missile
// and every brick body.
Physics.gravity = new Vector3(0f, -1f, 0f);
chambered = true;
originalCameraPosition = mainCamera.transform.position;
slowMoGUI.guiTexture.texture = fastMo2DTexture;
ammo = 1;
unlimitedAmmo = false;
userSliding = false;
triggerSliding = false;
triggerPulledBack = false;
gunBody.animation.wrapMode = WrapMode.ClampForever;
// Runs after the camera is read above because it snapshots the camera, missile and sight target
// positions used later as return points.
cacheReturnPosition();
cameraTransform = mainCamera.transform;
isSettingsMenu = false;
settingsMenuGUI.guiTexture.enabled = false;
slowMoGUI.guiTexture.enabled = false;
unlimitedAmmoGUI.guiTexture.enabled = false;
thumbstickControlGUI.guiTexture.enabled = false;
// GetFloat returns 0 for a key never saved, so a first run takes the regular branch; only a stored
// -1 selects inverted.
float thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
if (thumbstickDirection == -1f){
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
slowMoFactor = 1;
// Parenting the emitters to gunBody makes them move with the launcher's animations.
frontSmoke.transform.parent = gunBody.transform;
rearSmoke.transform.parent = gunBody.transform;
frontExplosiveSmoke.transform.parent = gunBody.transform;
explosiveSmoke.transform.parent = gunBody.transform;
// Time.timeScale outlasts scene loads, so it is reset here along with slowMoFactor.
Time.timeScale = 1f;
slowMoFactor = 1;
}

/// <summary>
/// Snapshots return points: missile3DReturnLocation is restored by TogglePerspective and
/// ToggleFollowMode, and cameraTargetReturnPosition by Calibrate.
/// </summary>
public virtual void cacheReturnPosition()
{
mainCameraReturnPosition = mainCamera.transform.position;
missile3DReturnLocation = missile3DTransform.localPosition;
cameraTargetReturnPosition = cameraTarget.transform.position;
}

/// <summary>
/// Outside the sight view, a shake fires; inside it, device tilt moves the sight target and the
/// camera looks at it.
/// </summary>
public virtual void FixedUpdate()
{
if (!perspectiveActive)
{
// Exponential low-pass filter keeping 90% of the old value and taking 10% of the new one. Example:
// filtered x of 0 and a sudden reading of 3 gives 0.3, so deltaX is 2.7.
myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
float deltaX = Input.acceleration.x - myAccelerometer1;
float deltaY = Input.acceleration.y - myAccelerometer2;
float deltaZ = Input.acceleration.z - myAccelerometer3;
float shakeMagnitude = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
// Fires only when the shake is at least 2.2 and more than 0.5 seconds have passed; lastTime
// updates even when firing is refused, so a refused shake still starts the cooldown.
if (!(shakeMagnitude < 2.2f) && !(Time.time <= lastTime + 0.5f))
{
if (!needsBump && !isFiring && !isBusy)
{
FireFromButton();
}
lastTime = Time.time;
}
}
else
{
// Aiming pauses while the view is changing or the camera is following a shot.
if (!movingToPerspectiveView && !cameraHasFollowed)
{
Vector3 tilt = Vector3.zero;
Vector3 input = Input.acceleration;
// The calibration offset is added before mapping, so after Calibrate the sideways tilt at that
// moment maps to zero.
input = sightsCalibrationVector + input;
tilt.x = 0;
// Device x tilt moves the target along local y, negated, and device y tilt along local z; local x
// is never moved.
tilt.y = - input.x;
tilt.z = input.y;
// Caps tilt at unit length. Example: tilt (0, -1.2, 0.9) has length 1.5 and becomes (0, -0.8,
// 0.6).
if (!(tilt.sqrMagnitude <= 1))
{
tilt.Normalize();
}
tilt *= Time.fixedDeltaTime;
cameraTargetTransform.Translate(tilt * objspeed);
float clampedZ;
// Keeps the target in range, local z in -1.5..1.5 and local y in -1.02..1.1; each clamp writes the
// whole localPosition back because the property returns a copy.
clampedZ = Mathf.Clamp(cameraTargetTransform.localPosition.z, - 1.5f, 1.5f);
Vector3 targetPosition = cameraTargetTransform.localPosition;
targetPosition.z = clampedZ;
cameraTargetTransform.localPosition = targetPosition;
float clampedY = Mathf.Clamp(cameraTargetTransform.localPosition.y, - 1.02f, 1.1f);
targetPosition = cameraTargetTransform.localPosition;
targetPosition.y = clampedY;
cameraTargetTransform.localPosition = targetPosition;
cameraTransform.LookAt(cameraTargetTransform);
}
}
}

/// <summary>
/// Each frame first eases the camera toward the spot the view flags select, then handles keys and
/// taps.
/// </summary>
public virtual void Update()
{
if (!zoomedIn && !perspectiveActive)
{
// Outside zoom and the sight view: with a fired missile in follow mode the camera heads to a fixed
// follow spot shifted by grenadeFollowOffset, otherwise back to its original position plus the
// side offsets.
if (followingGrenade && missileFired)
{
if (viewNormal)
cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(grenadeFollowOffset, 0.476f, -5.63f), Time.deltaTime * 15 / slowMoFactor);
else
cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(grenadeFollowOffset, 0.429f, 4.543f), Time.deltaTime * 15 / slowMoFactor);
}
else
{
if (mainCamera.transform.position != (originalCameraPosition + new Vector3(grenadeFollowOffset, 0f, viewDifferentOffset)))
{
cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 15 / slowMoFactor);
}
}
}
else
{
// In the sight view with follow on, the camera holds the sight position until the shot, then heads
// out to the follow spot.
if (perspectiveActive && followingGrenade)
{
if (!missileFired)
{
if (mainCamera.transform.position.z != (originalCameraPosition.z + viewDifferentOffset))
{
if (viewNormal)
cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(- 0.04f, 0.4f, perspectiveZOffset), Time.deltaTime * 25 / slowMoFactor);
else
cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(- 0.04f, 0.4f, perspectiveZOffsetOS), Time.deltaTime * 25 / slowMoFactor);
}
}
if (missileFired)
{
if (viewNormal)
cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(grenadeFollowOffset, 0.476f, -5.63f), Time.deltaTime * 15 / slowMoFactor);
else
cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(grenadeFollowOffset, 0.429f, 4.543f), Time.deltaTime * 15 / slowMoFactor);
}
}
// In the sight view without follow, the camera eases to the sight position for the current side at
// the faster rate of 25.
if (perspectiveActive && !followingGrenade)
{
if (mainCamera.transform.position.z != (originalCameraPosition.z + viewDifferentOffset))
{
if (viewNormal)
cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(- 0.04f, 0.4f, perspectiveZOffset), Time.deltaTime * 25 / slowMoFactor);
else
cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(- 0.04f, 0.4f, perspectiveZOffsetOS), Time.deltaTime * 25 / slowMoFactor);
}
}
// Zoomed outside the sight view, the camera keeps the side offsets but does not move while flameOn
// is set.
if (zoomedIn && !perspectiveActive)
{
if (mainCamera.transform.position.z != (originalCameraPosition.z + viewDifferentOffset) && !flameOn)
{
cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset, 0f, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
}
}
}
// Back key leaves for gun selection through the Loading scene; timeScale and the fixed step are
// restored first because they outlast the scene.
if (Input.GetKeyUp(KeyCode.Escape) && firstTouch)
{
Time.timeScale = 1f;
Time.fixedDeltaTime = 0.033f;
PlayerPrefs.SetString("LoadLevel", "GunSelection3");
audio.PlayOneShot(menuSound1);
Application.LoadLevel("Loading");
}
if (Input.GetKeyUp(KeyCode.Menu) && firstTouch)
{
audio.PlayOneShot(menuSound1);
StartCoroutine(ToggleSettings());
}
// Hit tests run in this order and several can act on one tap if GUI rectangles overlap; with
// settings open only menu buttons are tested.
if (Input.GetMouseButtonDown(0) && firstTouch)
{
downX = (int) Input.mousePosition.x;
downY = (int) Input.mousePosition.y;
fingerPos = Input.mousePosition;
if (!isSettingsMenu)
{
CheckFollowMode();
CheckTutorial();
CheckOtherSide();
CheckPerspective();
CheckZoom();
CheckSettings();
CheckFireButton();
CheckColliders();
CheckCalibrate();
}
else
{
if (isAccessoriesMenu)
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
CheckCloseSettings();
CheckSettings();
CheckBackToGunSelection();
}
}
}
// Release ends a trigger hold: triggerTapReference advances, the burst count resets, the fire
// button image resets and AutoFireHold sets autoFireHold for 0.11 seconds.
if (Input.GetMouseButtonUp(0))
{
if (firstTouch)
{
triggerTapReference++;
triggerHeldDown = false;
bulletsFired = 0;
StartCoroutine(AutoFireHold());
wheelTopTouched = false;
wheelBottomTouched = false;
GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
upX = (int) Input.mousePosition.x;
upY = (int) Input.mousePosition.y;
if (!isSettingsMenu)
{
// Releasing the missile once it is in fire position clears the follow offsets and special zoom.
if (missileTouched)
{
missileTouched = false;
if (missileInFirePosition)
{
grenadeFollowOffset = 0;
cameraControlScript.grenadeOffset = 0;
specialZoom = false;
}
}
safetyTouched = false;
}
}
else
{
// The first release in the scene only sets firstTouch; no tap handling happens for it.
firstTouch = true;
}
}
// While the button is held outside the menu, SlideTouch runs every frame.
if (Input.GetMouseButton(0) && firstTouch && !isSettingsMenu)
{
SlideTouch();
}
}

/// <summary>
/// Restores normal time settings before loading, as the Escape handler in Update does.
/// </summary>
public virtual void CheckBackToGunSelection()
{
if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
{
Time.fixedDeltaTime = 0.033f;
Time.timeScale = 1f;
PlayerPrefs.SetString("LoadLevel", "GunSelection3");
audio.PlayOneShot(menuSound1);
Application.LoadLevel("Loading");
}
}

/// <summary>
/// Ignored while a zoom runs or the camera is following a shot; also calls SetNavigate(false), as
/// the settings buttons do.
/// </summary>
public virtual void CheckZoom()
{
if (GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming && !cameraHasFollowed)
{
StartCoroutine(Zoom());
cameraControlScript.SetNavigate(false);
}
}

/// <summary>
/// Steps the field of view by 1 per wait: zooming out runs 9 to 17 then sets 18.25, zooming in runs
/// 18.2 down to 11.2 then sets 9.175. zooming stays true throughout so CheckZoom ignores taps.
/// </summary>
public virtual IEnumerator Zoom()
{
if (zoomedIn)
{
zooming = true;
zoomedIn = false;
cameraControlScript.zoomedIn = false;
if (!silenced && !knifeActive)
{
cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
}
else
{
cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
}
GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
float i;
i = 9;
while (i < 18)
{
mainCamera.fieldOfView = i;
// WaitForSeconds uses scaled time, so in slow motion 0.016 × 0.25 = 0.004 scaled seconds still
// lasts about 0.016 real seconds.
yield return new WaitForSeconds(0.016f * slowMoFactor);
i += 1;
}
mainCamera.fieldOfView = 18.25f;
zooming = false;
}
else
{
// Zooming in turns the tutorial off first.
if (isTutorialOn)
{
ToggleTutorialObjects();
}
zooming = true;
zoomedIn = true;
cameraControlScript.zoomedIn = true;
cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
float i = 18.2f;
while (i > 10)
{
mainCamera.fieldOfView = i;
yield return new WaitForSeconds(0.016f * slowMoFactor);
i -= 1;
}
mainCamera.fieldOfView = 9.175f;
zooming = false;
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
/// Switches between normal speed (timeScale 1, fixed step 0.033) and quarter speed (timeScale 0.25,
/// fixed step 0.016); slowMoFactor, the touch pad factor, camera speed and audio pitch change with
/// it.
/// </summary>
public virtual void SlowMo()
{
if (isSlowMo)
{
audio.PlayOneShot(menuSound1);
isSlowMo = false;
cameraControlScript.moveTouchPad.slowMoFactor = 1;
slowMoGUI.guiTexture.texture = fastMo2DTexture;
audio.pitch = 1f;
Time.timeScale = 1f;
slowMoFactor = 1;
cameraControlScript.speed = 1;
animationFrameTime = 0.016f;
Time.fixedDeltaTime = 0.033f;
}
else
{
audio.PlayOneShot(menuSound2);
isSlowMo = true;
cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
slowMoGUI.guiTexture.texture = slowMo2DTexture;
Time.timeScale = 0.25f;
slowMoFactor = 0.25f;
audio.pitch = 0.75f;
cameraControlScript.speed = 2;
animationFrameTime = 0.01f;
// At timeScale 0.25 a 0.016 fixed step is 0.064 real seconds, against 0.033 at normal speed.
Time.fixedDeltaTime = 0.016f;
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
/// Turning unlimited ammo on also sets ammo to 1; turning it off leaves ammo as it is.
/// </summary>
public virtual void LimitAmmo()
{
if (unlimitedAmmo)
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
ammo = 1;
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
/// Saves the choice under thumbstickDirection so Start restores it on the next run.
/// </summary>
public virtual void SetThumbstick()
{
if (regularThumbstick)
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

public virtual void CheckAccessories()
{
}

/// <summary>
/// Swaps the settings panel and its buttons for the accessories panel and the knife item.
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
knifeAttachedGUI.guiTexture.enabled = true;
}

public virtual void CheckPerspective()
{
if (!cameraHasFollowed && perspectiveButton.guiTexture.HitTest(fingerPos))
{
TogglePerspective();
}
}

/// <summary>
/// Switches between the launcher view and the sight view, swapping which model and buttons are
/// shown and placing the camera for the current side.
/// </summary>
public virtual void TogglePerspective()
{
if (perspectiveActive)
{
ADSViewGUI.guiTexture.texture = ADSViewInactiveTexture;
movingToPerspectiveView = true;
// Leaving the sight view drops the missile's Rigidbody and returns it to its cached spot, then
// strips every Rigidbody under wallV2 and plays Rebuild.
UnityEngine.Object.Destroy(missile3D.GetComponent(typeof(Rigidbody)));
missile3D.renderer.enabled = false;
missile3DTransform.localPosition = missile3DReturnLocation;
perspectiveActive = false;
// With limited ammo, a launcher that has fired gets a new missile through MissileAppear.
if (missileFired && !unlimitedAmmo)
{
StartCoroutine(MissileAppear());
}
Component[] components = (wallV2.GetComponentsInChildren(typeof(Rigidbody)));
int i = 0;
Component[] rigidbodies = components;
for (int count = rigidbodies.Length; i < count; i++)
{
UnityEngine.Object.Destroy(rigidbodies[i] as Rigidbody);
}
wallV2.animation.Play("Rebuild");
if (viewNormal)
{
mainCamera.transform.position = new Vector3(- 0.015f, 0.2f, - 0.08f);
}
else
{
mainCamera.transform.position = new Vector3(- 0.015f, 0.2f, 0.75f);
}
if (viewNormal)
{
mainCamera.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
}
else
{
mainCamera.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
}
if (viewNormal)
{
gunBody.renderer.enabled = true;
}
else
{
gunBack.renderer.enabled = true;
}
perspective.renderer.enabled = false;
calibrateGUI.guiTexture.enabled = false;
missile3D.renderer.enabled = false;
movingToPerspectiveView = false;
}
else
{
// Entering the sight view turns the camera to yaw 90 and shows the sight model, the calibrate
// button and the missile.
movingToPerspectiveView = true;
perspectiveActive = true;
ADSViewGUI.guiTexture.texture = ADSViewActiveTexture;
if (isTutorialOn)
ToggleTutorialObjects();
if (viewNormal)
{
mainCamera.transform.position = new Vector3(- 0.015f, 0.2f, - 0.08f);
}
else
{
mainCamera.transform.position = new Vector3(- 0.015f, 0.4f, - 0.167f);
}
Vector3 angles = mainCamera.transform.localEulerAngles;
angles.y = 90;
mainCamera.transform.localEulerAngles = angles;
if (viewNormal)
{
gunBody.renderer.enabled = false;
}
else
{
gunBack.renderer.enabled = false;
}
perspective.renderer.enabled = true;
calibrateGUI.guiTexture.enabled = true;
missile3D.renderer.enabled = true;
movingToPerspectiveView = false;
}
}

public virtual void CheckOtherSide()
{
if (otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide && !perspectiveActive)
{
StartCoroutine(ToggleOtherSide());
}
}

/// <summary>
/// Switches between the two sides in two phases: offsets of 1.62 on z and 0.175 up for 0.25
/// seconds, then the final offsets, so the camera eased by Update rises and settles.
/// </summary>
public virtual IEnumerator ToggleOtherSide()
{
movingToOtherSide = true;
if (viewNormal)
{
viewNormal = false;
// From the normal pose the camera faces back (yaw 180); while following a shot or in the sight
// view it takes yaw 120 and the other side's follow offsets.
if (!cameraHasFollowed && !perspectiveActive)
{
Vector3 angles = mainCamera.transform.localEulerAngles;
angles.y = 180;
mainCamera.transform.localEulerAngles = angles;
}
else
{
Vector3 angles = mainCamera.transform.localEulerAngles;
angles.y = 120;
mainCamera.transform.localEulerAngles = angles;
grenadeFollowOffset = 20.42f;
cameraControlScript.grenadeOffset = 19.8f;
}
viewDifferentOffset = 1.62f;
viewHeightJumpOffset = 0.175f;
yield return new WaitForSeconds(0.25f * slowMoFactor);
if (isTutorialOn)
TutorialStep(tutorialStep);
viewDifferentOffset = 3.4f;
viewHeightJumpOffset = 0;
// The sight view keeps the sight model, so the launcher models swap only outside it.
if (!perspectiveActive)
{
gunBack.renderer.enabled = true;
gunBody.renderer.enabled = false;
}
yield return new WaitForSeconds(0.2f);
movingToOtherSide = false;
}
else
{
viewNormal = true;
// Returning to the normal side restores yaw 0, or yaw 48 with the normal follow offsets while
// following or in the sight view.
if (!cameraHasFollowed && !perspectiveActive)
{
Vector3 angles = mainCamera.transform.localEulerAngles;
angles.y = 0;
mainCamera.transform.localEulerAngles = angles;
}
else
{
grenadeFollowOffset = 21.38f;
cameraControlScript.grenadeOffset = 20.6f;
Vector3 angles = mainCamera.transform.localEulerAngles;
angles.y = 48;
mainCamera.transform.localEulerAngles = angles;
}
viewDifferentOffset = 1.62f;
viewHeightJumpOffset = 0.175f;
yield return new WaitForSeconds(0.25f * slowMoFactor);
if (isTutorialOn)
TutorialStep(tutorialStep);
viewDifferentOffset = 0;
viewHeightJumpOffset = 0;
if (!perspectiveActive)
{
gunBack.renderer.enabled = false;
gunBody.renderer.enabled = true;
}
yield return new WaitForSeconds(0.2f);
movingToOtherSide = false;
}
}

public virtual void CheckSettings()
{
if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
{
StartCoroutine(ToggleSettings());
}
}

/// <summary>
/// Opens or closes the settings panel and its option buttons; isBusy is held for one frame, so taps
/// in that frame cannot fire, reload or toggle again.
/// </summary>
public virtual IEnumerator ToggleSettings()
{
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
// Opening settings turns the tutorial off.
if (isTutorialOn)
{
ToggleTutorialObjects();
}
}
yield return null;
isBusy = false;
}

public virtual void CheckCloseSettings()
{
// Reads as (outside the panel and menu open and not on the gun-select button) or on the close
// button, since && binds tighter than ||.
if (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
{
StartCoroutine(ToggleSettings());
}
}

/// <summary>
/// Eases TutorialArrow's x toward arrowDestination every 0.016 seconds while the step stays 1 or 2
/// and the tutorial is on; the loop ends when either changes.
/// </summary>
public virtual IEnumerator AnimateArrow()
{
TutorialArrow.guiTexture.enabled = true;
Transform arrowTransform = TutorialArrow.transform;
if (tutorialStep == 1)
{
arrowAnimating = true;
while (tutorialStep == 1 && isTutorialOn)
{
float newX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
Vector3 arrowPosition = arrowTransform.position;
arrowPosition.x = newX;
arrowTransform.position = arrowPosition;
yield return new WaitForSeconds(0.016f);
}
arrowAnimating = false;
}
if (tutorialStep == 2)
{
arrowAnimating = true;
while (tutorialStep == 2 && isTutorialOn)
{
float newX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
Vector3 arrowPosition = arrowTransform.position;
arrowPosition.x = newX;
arrowTransform.position = arrowPosition;
yield return new WaitForSeconds(0.016f);
}
arrowAnimating = false;
}
}

/// <summary>
/// Same easing on y toward arrowDestinationVertical for steps 5 and 9.
/// </summary>
public virtual IEnumerator AnimateArrowVertical()
{
TutorialArrowVertical.guiTexture.enabled = true;
Transform arrowTransform = TutorialArrowVertical.transform;
if (tutorialStep == 5)
{
arrowAnimatingVertical = true;
while (tutorialStep == 5 && isTutorialOn)
{
float newY = Mathf.Lerp(arrowTransform.position.y, arrowDestinationVertical, Time.deltaTime * 4 / slowMoFactor);
Vector3 arrowPosition = arrowTransform.position;
arrowPosition.y = newY;
arrowTransform.position = arrowPosition;
yield return new WaitForSeconds(0.016f);
}
arrowAnimatingVertical = false;
}
if (tutorialStep == 9)
{
arrowAnimatingVertical = true;
while (tutorialStep == 9 && isTutorialOn)
{
float newY = Mathf.Lerp(arrowTransform.position.y, arrowDestinationVertical, Time.deltaTime * 4 / slowMoFactor);
Vector3 arrowPosition = arrowTransform.position;
arrowPosition.y = newY;
arrowTransform.position = arrowPosition;
yield return new WaitForSeconds(0.016f);
}
arrowAnimatingVertical = false;
}
}

public virtual void CheckTutorial()
{
if (GUITutorialButton.guiTexture.HitTest(fingerPos) && !perspectiveActive)
{
ToggleTutorialObjects();
}
}

/// <summary>
/// Turning the tutorial on leaves slow motion and zoom first, then shows the current step; turning
/// it off fades out whichever hints are showing.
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
if (!silenced)
{
if (zoomedIn)
{
StartCoroutine(Zoom());
}
}
else
{
if (zoomedIn)
{
StartCoroutine(Zoom());
}
}
TutorialStep(tutorialStep);
}
else
{
isTutorialOn = false;
GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
if (TutorialArrow.guiTexture.enabled)
{
StartCoroutine(FadeOutGUITexture(TutorialArrow));
}
if (TutorialArrowVertical.guiTexture.enabled)
{
StartCoroutine(FadeOutGUITexture(TutorialArrowVertical));
}
if (TutorialTrigger.guiTexture.enabled)
{
StartCoroutine(FadeOutGUITexture(TutorialTrigger));
}
}
}

/// <summary>
/// A press on the fire button marks the trigger held and lights the button even when firing is
/// refused.
/// </summary>
public virtual void CheckFireButton()
{
if (GUIFireButton.guiTexture.HitTest(fingerPos))
{
triggerHeldDown = true;
GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
if (!isBusy && !isFiring && !movingToOtherSide)
{
FireFromButton();
}
}
}

/// <summary>
/// Shared by the fire button and shakes; needs no reload or shot in progress, and a missile in fire
/// position or unlimited ammo, else an empty click plays.
/// </summary>
public virtual void FireFromButton()
{
if (!isBusy && !isFiring)
{
if (missileInFirePosition || unlimitedAmmo)
{
if (!missileFiring)
{
PrepFireGun();
}
}
else
{
audio.PlayOneShot(emptyClick);
}
}
}

public virtual void CheckFollowMode()
{
if (followIndicator.guiTexture.HitTest(fingerPos))
{
ToggleFollowMode();
}
}

/// <summary>
/// Turning follow off cleans up a shot like leaving the sight view and turns the camera back to its
/// side's yaw; turning it on after a shot swings the camera out at once.
/// </summary>
public virtual void ToggleFollowMode()
{
if (followingGrenade)
{
followingGrenade = false;
perspectiveFollow = false;
if (perspectiveActive)
perspective.renderer.enabled = true;
UnityEngine.Object.Destroy(missile3D.GetComponent(typeof(Rigidbody)));
missile3D.renderer.enabled = false;
missile3DTransform.localPosition = missile3DReturnLocation;
Component[] components = (wallV2.GetComponentsInChildren(typeof(Rigidbody)));
int i = 0;
Component[] rigidbodies = components;
for (int count = rigidbodies.Length; i < count; i++)
{
UnityEngine.Object.Destroy(rigidbodies[i] as Rigidbody);
}
wallV2.animation.Play("Rebuild");
grenadeFollowOffset = 0;
cameraControlScript.grenadeOffset = 0;
if (cameraHasFollowed)
{
// Runs only after the camera had followed, so this reduces to a fired missile with limited ammo.
if (missileFired && !unlimitedAmmo || !cameraHasFollowed && !unlimitedAmmo)
{
StartCoroutine(MissileAppear());
}
}
cameraHasFollowed = false;
followIndicator.guiTexture.texture = followNO;
if (!perspectiveActive)
{
if (viewNormal)
{
Vector3 angles = mainCamera.transform.localEulerAngles;
angles.y = 0;
mainCamera.transform.localEulerAngles = angles;
}
else
{
Vector3 angles = mainCamera.transform.localEulerAngles;
angles.y = 180;
mainCamera.transform.localEulerAngles = angles;
}
}
audio.PlayOneShot(menuSound1);
}
else
{
followingGrenade = true;
followIndicator.guiTexture.texture = followYES;
if (perspectiveActive && followingGrenade)
perspectiveFollow = true;
// Follow offsets: 21.38 with yaw 48 on the normal side; on the other side grenadeFollowOffset is
// 20.42 and the camera control gets 21.19, with yaw 120.
if (followingGrenade && !zoomedIn && missileFired)
{
if (perspectiveActive)
perspective.renderer.enabled = false;
cameraHasFollowed = true;
if (viewNormal)
{
grenadeFollowOffset = 21.38f;
cameraControlScript.grenadeOffset = 21.38f;
Vector3 angles = mainCamera.transform.localEulerAngles;
angles.y = 48;
mainCamera.transform.localEulerAngles = angles;
}
else
{
grenadeFollowOffset = 20.42f;
cameraControlScript.grenadeOffset = 21.19f;
Vector3 angles = mainCamera.transform.localEulerAngles;
angles.y = 120;
mainCamera.transform.localEulerAngles = angles;
}
}
audio.PlayOneShot(menuSound2);
}
}

/// <summary>
/// Holds autoFireHold true for 0.11 seconds after each release.
/// </summary>
public virtual IEnumerator AutoFireHold()
{
autoFireHold = true;
yield return new WaitForSeconds(0.11f);
autoFireHold = false;
}

/// <summary>
/// Waits 0.65 real seconds, scaled by slowMoFactor, before the next CheckAutoFire.
/// </summary>
public virtual IEnumerator ConstantFireTimer()
{
yield return new WaitForSeconds(0.65f * slowMoFactor);
CheckAutoFire();
}

/// <summary>
/// Repeats through ConstantFireTimer while the trigger is held and ammo is left; with none left it
/// plays an empty click and sets tutorial step 4.
/// </summary>
public virtual void CheckAutoFire()
{
if (triggerHeldDown)
{
if (ammo > 0)
{
// Trace from 0: 0 % 2 + 1 = 1, ammo drops; 1 % 2 + 1 = 2, no drop; 2 % 2 + 1 = 1, ammo drops, so
// every other pass takes one round.
ammoUpdateReference = ammoUpdateReference % 2 + 1;
if (ammoUpdateReference == 1)
{
ammo--;
UpdateClip();
}
StartCoroutine(ConstantFireTimer());
}
else
{
audio.PlayOneShot(emptyClick);
TutorialStep(4);
}
}
}

public virtual void CheckReloadButton()
{
if (GUIControlReload.guiTexture.HitTest(fingerPos) && !needsBump)
{
cameraControlScript.SetNavigate(false);
if (!isBusy)
{
StartCoroutine(Reload());
}
}
}

/// <summary>
/// Empties the count first; with unlimited ammo UpdateClip sets it back to 1 at once. The animation
/// runs only when idle, but valveRotationQuotient and tutorial step 1 reset either way.
/// </summary>
public virtual IEnumerator Reload()
{
ammo = 0;
UpdateClip();
if (!isBusy && !isFiring)
{
isBusy = true;
gunBody.animation.Rewind("Reload");
gunBody.animation.Play("Reload");
audio.PlayOneShot(reload1);
// reload2 plays and clipFull shows 1.15 seconds in; isBusy stays set for that span.
yield return new WaitForSeconds(1.15f);
audio.PlayOneShot(reload2);
clipFull.active = true;
isBusy = false;
}
valveRotationQuotient = 0;
TutorialStep(1);
}

/// <summary>
/// Raycasts the tap up to 5 units from the main camera; a hit on the collider named TriggerControl
/// fires like the fire button, checking isBusy but not isFiring.
/// </summary>
public virtual void CheckColliders()
{
Ray ray = UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition);
RaycastHit hit = new RaycastHit();
if (Physics.Raycast(ray, out hit, 5f))
{
if (hit.collider.name == "TriggerControl")
{
triggerHeldDown = true;
cameraControlScript.SetNavigate(false);
if (!isBusy)
{
if (missileInFirePosition || unlimitedAmmo)
{
if (!missileFiring)
{
PrepFireGun();
}
}
else
{
audio.PlayOneShot(emptyClick);
}
}
}
}
}

/// <summary>
/// Firing from the sight view with follow on drops back to the launcher view first, so the camera
/// can follow the shot.
/// </summary>
public virtual void PrepFireGun()
{
missileFiring = true;
if (perspectiveActive && followingGrenade)
{
perspectiveActive = false;
ADSViewGUI.guiTexture.texture = ADSViewInactiveTexture;
calibrateGUI.guiTexture.enabled = false;
if (viewNormal)
{
gunBody.renderer.enabled = true;
}
else
{
gunBack.renderer.enabled = true;
}
perspective.renderer.enabled = false;
}
FireGun();
if (isTutorialOn)
TutorialTrigger.guiTexture.enabled = false;
}

/// <summary>
/// Plays the shot sound for the current speed and the Fire animation, swings the camera out when
/// following unzoomed, and starts LaunchMissile.
/// </summary>
public virtual void FireGun()
{
missileFired = true;
if (!isSlowMo)
audio.PlayOneShot(gunShot);
else
audio.PlayOneShot(shootSlowMo);
gunBody.animation.Play("Fire");
if (perspectiveActive)
StartCoroutine(RecoilSights());
missile3D.renderer.enabled = true;
if (followingGrenade && !zoomedIn)
{
cameraHasFollowed = true;
Vector3 angles;
if (viewNormal)
{
grenadeFollowOffset = 21.38f;
cameraControlScript.grenadeOffset = 21.38f;
angles = mainCamera.transform.localEulerAngles;
angles.y = 48;
mainCamera.transform.localEulerAngles = angles;
}
else
{
grenadeFollowOffset = 20.42f;
cameraControlScript.grenadeOffset = 20.42f;
angles = mainCamera.transform.localEulerAngles;
angles.y = 120;
mainCamera.transform.localEulerAngles = angles;
}
}
StartCoroutine(LaunchMissile());
}

/// <summary>
/// Spawns the missile at the sight bolt or the launcher parent, pushes it with one force, starts
/// smoke, and after 1.1 seconds allows another shot.
/// </summary>
public virtual IEnumerator LaunchMissile()
{
missile3D.renderer.enabled = true;
GameObject grenade = null;
if (perspectiveActive)
grenade = Instantiate(FireGrenadePrefab, perspective.transform.position + perspectiveViewBoltOffset, Quaternion.identity) as GameObject;
else
grenade = Instantiate(FireGrenadePrefab, fireGrenadeParent.position, fireGrenadeParent.rotation) as GameObject;
grenade.transform.parent = fireGrenadeParent;
AT4FindBricksTrigger FindBricksScript = (grenade.GetComponent(typeof(AT4FindBricksTrigger)) as AT4FindBricksTrigger);
// Without follow mode the missile's AT4FindBricksTrigger gets disablePhysics set.
if (!followingGrenade)
FindBricksScript.disablePhysics = true;
StartCoroutine(EmitSmoke());
grenadeLaunched = true;
missileInBarrel = false;
missileInFirePosition = false;
missileLaunched = true;
missileSpeed = 1.48f;
// The Rigidbody is added at runtime without gravity, so the single force below sets a straight
// flight.
grenade.AddComponent(typeof(Rigidbody));
grenade.rigidbody.useGravity = false;
grenade.rigidbody.isKinematic = false;
float randomVelocityMultiplier;
// Random spread for launcher-view shots. Example: velocity 1.1, height 0.5, side -1 gives a force
// of (495, 5, -10) at normal speed.
randomVelocityMultiplier = UnityEngine.Random.Range(1f, 1.16f);
float randomHeightMultiplier = UnityEngine.Random.Range(-0.45f, 1.1f);
float randomSideMultiplier = UnityEngine.Random.Range(-1.5f, 2.2f);
Vector3 forceDirection = new Vector3();
// Equals target - bolt + (0, 0.25, 0), the direction from the bolt to a point 0.25 above the sight
// target.
forceDirection = -(perspective.transform.position + perspectiveViewBoltOffset - cameraTargetTransform.position + new Vector3(0f, -0.25f, 0f));
forceDirection.Normalize();
if (perspectiveActive)
{
grenade.transform.localEulerAngles = new Vector3(0, 0, 90.5f - cameraTransform.localEulerAngles.y);
if (!isSlowMo)
grenade.rigidbody.AddForce(1000f * forceDirection);
else
grenade.rigidbody.AddForce(2000f * forceDirection);
}
else if (!isSlowMo)
grenade.rigidbody.AddForce(new Vector3(450 * randomVelocityMultiplier, randomHeightMultiplier * 10, randomSideMultiplier * 10));
else
grenade.rigidbody.AddForce(new Vector3(900 * randomVelocityMultiplier, randomHeightMultiplier * 20, randomSideMultiplier * 20));
missileSmoke.emit = true;
if (isTutorialOn)
ToggleTutorialObjects();
yield return new WaitForSeconds(1.1f);
missileFiring = false;
// With limited ammo, outside the sight view and without follow, a new missile appears at once; the
// other cases wait for TogglePerspective or ToggleFollowMode.
if (!perspectiveActive && !followingGrenade && !unlimitedAmmo)
StartCoroutine(MissileAppear());
}

/// <summary>
/// Recoil on the sight: nudges the camera to local x -0.01, then shrinks the sight's x and y scale
/// in steps from 0.089328 to 0.084328 about 0.03 seconds apart.
/// </summary>
public virtual IEnumerator RecoilSights()
{
Vector3 cameraPosition = mainCamera.transform.localPosition;
cameraPosition.x = -0.01f;
mainCamera.transform.localPosition = cameraPosition;
yield return null;
Vector3 scale = perspective.transform.localScale;
scale.x = 0.089328f;
perspective.transform.localScale = scale;
scale = perspective.transform.localScale;
scale.y = 0.089328f;
perspective.transform.localScale = scale;
yield return new WaitForSeconds(0.03f);
scale = perspective.transform.localScale;
scale.x = 0.088328f;
perspective.transform.localScale = scale;
scale = perspective.transform.localScale;
scale.y = 0.088328f;
perspective.transform.localScale = scale;
yield return new WaitForSeconds(0.03f);
scale = perspective.transform.localScale;
scale.x = 0.087328f;
perspective.transform.localScale = scale;
scale = perspective.transform.localScale;
scale.y = 0.087328f;
perspective.transform.localScale = scale;
yield return new WaitForSeconds(0.03f);
scale = perspective.transform.localScale;
scale.x = 0.086328f;
perspective.transform.localScale = scale;
scale = perspective.transform.localScale;
scale.y = 0.086328f;
perspective.transform.localScale = scale;
yield return new WaitForSeconds(0.03f);
scale = perspective.transform.localScale;
scale.x = 0.084328f;
perspective.transform.localScale = scale;
scale = perspective.transform.localScale;
scale.y = 0.084328f;
perspective.transform.localScale = scale;
}

public virtual void CheckCalibrate()
{
if (calibrateGUI.guiTexture.HitTest(fingerPos) && !cameraHasFollowed && perspectiveActive)
{
Calibrate();
}
}

/// <summary>
/// Recenters the sight target on its cached spot and zeroes the current sideways tilt; only the x
/// axis is calibrated. Example: a device reading x of 0.3 sets the offset to -0.3.
/// </summary>
public virtual void Calibrate()
{
audio.PlayOneShot(menuSound1);
Vector3 acceleration = Input.acceleration;
cameraTargetTransform.position = cameraTargetReturnPosition;
sightsCalibrationVector.x = - acceleration.x;
}

/// <summary>
/// Smoke timeline: all emitters for this view start together, the explosive ones stop at 0.3
/// seconds, sight and front smoke at 1.4, rear smoke at 2.0.
/// </summary>
public virtual IEnumerator EmitSmoke()
{
Vector3 frontVelocity = frontSmoke.localVelocity;
frontVelocity.x = 0.15f;
frontSmoke.localVelocity = frontVelocity;
Vector3 rearVelocity = rearSmoke.localVelocity;
rearVelocity.x = -0.1f;
rearSmoke.localVelocity = rearVelocity;
if (perspectiveActive)
perspectiveSmoke.emit = true;
else
{
explosiveSmoke.emit = true;
rearSmoke.emit = true;
frontSmoke.emit = true;
frontExplosiveSmoke.emit = true;
}
StartCoroutine(SlowSmoke());
yield return new WaitForSeconds(0.3f);
explosiveSmoke.emit = false;
frontExplosiveSmoke.emit = false;
yield return new WaitForSeconds(1.1f);
perspectiveSmoke.emit = false;
frontSmoke.emit = false;
yield return new WaitForSeconds(0.6f);
rearSmoke.emit = false;
}

/// <summary>
/// Every 0.05 seconds for 30 steps (1.5 seconds) slows the drift: front x falls 0.005 from 0.15
/// until it reaches 0.01, about 28 steps, and rear x rises 0.003 from -0.1 toward -0.01.
/// </summary>
public virtual IEnumerator SlowSmoke()
{
float i = 0;
while (i < 30)
{
if (!(frontSmoke.localVelocity.x <= 0.01f))
{
float frontX = frontSmoke.localVelocity.x - 0.005f;
Vector3 frontVelocity = frontSmoke.localVelocity;
frontVelocity.x = frontX;
frontSmoke.localVelocity = frontVelocity;
}
if (!(rearSmoke.localVelocity.x >= -0.01f))
{
float rearX = rearSmoke.localVelocity.x + 0.003f;
Vector3 rearVelocity = rearSmoke.localVelocity;
rearVelocity.x = rearX;
rearSmoke.localVelocity = rearVelocity;
}
yield return new WaitForSeconds(0.05f);
i += 1;
}
}

/// <summary>
/// Brings in a new launcher: hides the old missile after 1.25 seconds, plays Trash, then
/// NewLauncher a second later, freezes the brick bodies, and after about 2.8 seconds in all puts a
/// missile in fire position.
/// </summary>
public virtual IEnumerator MissileAppear()
{
missileFired = false;
yield return new WaitForSeconds(0.25f);
yield return new WaitForSeconds(1f);
missile3D.renderer.enabled = false;
gunBody.animation.Play("Trash");
yield return new WaitForSeconds(1f);
gunBody.animation.Play("NewLauncher");
yield return new WaitForSeconds(0.43f);
Component[] allRigidBodies = rigidBricks.GetComponentsInChildren(typeof(Rigidbody));
int i = 0;
Component[] bodies = allRigidBodies;
for (int count = bodies.Length; i < count; i++)
{
(bodies[i] as Rigidbody).isKinematic = true;
}
missileFired = false;
yield return new WaitForSeconds(0.1f);
missile3D.renderer.enabled = true;
missileInBarrel = true;
missileInFirePosition = true;
}

/// <summary>
/// Shows the clip image for 0 or 1 round; other counts leave it unchanged. With unlimited ammo an
/// empty count goes straight back to 1.
/// </summary>
public virtual void UpdateClip()
{
int currentAmmo = ammo;
if (currentAmmo == 0)
{
clipIndicator.guiTexture.texture = ammo0;
if (unlimitedAmmo)
ammo = 1;
}
else
{
if (currentAmmo == 1)
clipIndicator.guiTexture.texture = ammo1;
}
}

/// <summary>
/// Holds isFiring true for one second.
/// </summary>
public virtual IEnumerator TriggerHold()
{
isFiring = true;
yield return new WaitForSeconds(1f);
isFiring = false;
}

public virtual void SlideTouch()
{
Ray ray = UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition);
RaycastHit hit = new RaycastHit();
if (Physics.Raycast(ray, out hit, 5f) && !movingToOtherSide)
{
}
}

/// <summary>
/// Stores the step and lays out hints only for step 1, placing the trigger hint for the current
/// side and fading it in if the tutorial is on and it is hidden.
/// </summary>
public virtual void TutorialStep(int newStep)
{
tutorialStep = newStep;
int step = tutorialStep;
if (step == 1)
{
if (viewNormal)
TutorialTrigger.transform.position = new Vector3(0.4217f, 0.4336f, -1f);
else
TutorialTrigger.transform.position = new Vector3(0.4464f, 0.4336f, -1f);
if (isTutorialOn && !TutorialTrigger.guiTexture.enabled)
StartCoroutine(FadeInGUITexture(TutorialTrigger));
}
}

/// <summary>
/// Lowers alpha from 0.5 by 0.025 per frame, about 20 frames, then hides the texture and resets
/// alpha to 0.5 so it shows at full strength when next enabled.
/// </summary>
public virtual IEnumerator FadeOutGUITexture(GUITexture fadeOut)
{
float i = 0.5f;
while (i > 0)
{
Color fadeColor = fadeOut.color;
fadeColor.a = i;
fadeOut.color = fadeColor;
yield return null;
i -= 0.025f;
}
fadeOut.guiTexture.enabled = false;
Color finalColor = fadeOut.color;
finalColor.a = 0.5f;
fadeOut.color = finalColor;
}

/// <summary>
/// Enables the texture at alpha 0 and raises it by 0.025 per frame to 0.5, about 20 frames.
/// </summary>
public virtual IEnumerator FadeInGUITexture(GUITexture fadeIn)
{
Color startColor = fadeIn.color;
startColor.a = 0;
fadeIn.color = startColor;
fadeIn.guiTexture.enabled = true;
float alpha = 0;
while (alpha < 0.5f)
{
Color fadeColor = fadeIn.color;
fadeColor.a = alpha;
fadeIn.color = fadeColor;
yield return null;
alpha += 0.025f;
}
Color finalColor = fadeIn.color;
finalColor.a = 0.5f;
fadeIn.color = finalColor;
}

/// <summary>
/// Same fade as FadeInGUITexture.
/// </summary>
public virtual IEnumerator FadeIn(GUITexture fadeIn)
{
Color startColor = fadeIn.color;
startColor.a = 0;
fadeIn.color = startColor;
fadeIn.guiTexture.enabled = true;
float alpha = 0;
while (alpha < 0.5f)
{
Color fadeColor = fadeIn.color;
fadeColor.a = alpha;
fadeIn.color = fadeColor;
yield return null;
alpha += 0.025f;
}
Color finalColor = fadeIn.color;
finalColor.a = 0.5f;
fadeIn.color = finalColor;
}

/// <summary>
/// Same fade as FadeOutGUITexture, ending hidden with alpha back at 0.5.
/// </summary>
public virtual IEnumerator FadeOut(GUITexture fadeOut)
{
float alpha = 0.5f;
while (alpha > 0)
{
Color fadeColor = fadeOut.color;
fadeColor.a = alpha;
fadeOut.color = fadeColor;
yield return null;
alpha -= 0.025f;
}
fadeOut.guiTexture.enabled = false;
Color finalColor = fadeOut.color;
finalColor.a = 0.5f;
fadeOut.color = finalColor;
}

/// <summary>
/// Assigns cameraControlScript from the AT4CameraControl on mainCamera, replacing any inspector
/// value; Start and the tap handlers use it directly.
/// </summary>
public virtual void Main() => cameraControlScript = mainCamera.GetComponent(typeof(AT4CameraControl)) as AT4CameraControl;
}
