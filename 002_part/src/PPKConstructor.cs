/*
 * Simulates an interactive handgun model. Update and FixedUpdate turn touches, the back and menu
 * keys, and device shakes into hit tests against GUI textures and raycasts against named
 * colliders. Those tests start coroutines that play gunBody animations, move the slide and
 * trigger, eject pooled shells and play sounds. Shared flags (chambered, isCocked, safetyOff,
 * isBusy, isFiring, needsBump, topLock) and the ammo counter form the gun's state, which firing,
 * racking, reloading and bumping all read and change. Every frame the camera is lerped toward a
 * target chosen by the zoom and side state, and TutorialStep is called from most actions to
 * advance an on-screen guide. Start relies on the GUI objects and textures that Awake looks up.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class PPKConstructor : MonoBehaviour
{
/// <summary>
/// Decocker state: 1 means the next touch on DecockerControl engages the safety and sets it to 2; 2
/// means the next touch releases it and sets it back to 1.
/// </summary>
public int safeState = 1;
public GameObject gunBody;
public GameObject gunFront;
public GameObject gunBack;
public GameObject slideOtherSide;
public GameObject slide;
public GameObject trigger;
public GameObject innerBarrel;
public GameObject innerBarrelOtherSide;
public GameObject magazineBullet;
public GameObject magazineBulletOS;
public GameObject ejectionBullet;
public GameObject slideRelease;
public GameObject decocker;
public GameObject decockerOtherSide;
public GameObject decockerControlCollider;
public GameObject hammerControlCollider;
public GameObject TouchPad;
public GameObject newMuzzleFlash;
public GameObject clipFull;
public GameObject magazineOtherSide;
/// <summary>
/// Must be true for any live shot and for cocking the hammer; CheckColliders clears it when the
/// safety is engaged.
/// </summary>
public bool safetyOff = true;
public Camera mainCamera;
public PPKCameraControl cameraControlScript;
public AnimatedTextureUV newMuzzleAnimationScript;
/// <summary>
/// Screen position of the latest press; every Check* hit test reads it, so it has to be set before
/// they run.
/// </summary>
private Vector3 fingerPos;
/// <summary>
/// Stays false until the first mouse-button release, so the first press-and-release cycle is
/// swallowed, and Escape and Menu are ignored until then.
/// </summary>
public bool firstTouch;
private GameObject otherSideGUI;
private GameObject topMenuGUI;
private GameObject GUISettingsButton;
private Texture2D settingsButtonActiveGUI;
private Texture2D settingsButtonInactiveGUI;
private GameObject GUIFireButton;
private Texture2D fireButtonActiveGUI;
private Texture2D fireButtonInactiveGUI;
private GameObject GUIZoomButton;
private Texture2D zoomButtonActiveGUI;
private Texture2D zoomButtonInactiveGUI;
private GameObject GUITutorialButton;
private Texture2D tutorialButtonActiveGUI;
private Texture2D tutorialButtonInactiveGUI;
private GameObject GUIControlCloseMenu;
private GameObject GUIControlReload;
private GameObject GUIControlSelectGun;
private GameObject settingsMenuGUI;
private GameObject accessoriesMenuGUI;
private GameObject slowMoGUI;
private Texture2D slowMo2DTexture;
private Texture2D fastMo2DTexture;
private GameObject unlimitedAmmoGUI;
private Texture2D unlimitedAmmoTexture;
private Texture2D limitedAmmoTexture;
private GameObject thumbstickControlGUI;
private Texture2D regularControlTexture;
private Texture2D invertedControlTexture;
public Texture2D unfilteredTexture;
public Texture2D filtered512;
public GUITexture silencerAttachedGUI;
public Texture2D silencerAttachedTexture;
public Texture2D silencerDetachedTexture;
/// <summary>
/// Text panel whose texture TutorialStep swaps for each step.
/// </summary>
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
public int tutorialStep = 1;
public bool isTutorialOn;
public bool arrowAnimating;
/// <summary>
/// Screen-space x that AnimateArrow eases the tutorial arrow toward, set by TutorialStep(1)
/// according to the viewed side.
/// </summary>
public float arrowDestination;
public bool firstBulletFired;
/// <summary>
/// True while the hammer is back; PrepFireGun plays HammerBack first when this is false.
/// </summary>
public bool isCocked;
public Transform cameraTransform;
public GUITexture clipIndicator;
public Texture2D ammoBumpReverse;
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
public bool isSettingsMenu;
public bool isAccessoriesMenu;
public bool isSwiping;
public bool isFiring;
public bool isBusy;
public bool userSliding;
public bool triggerSliding;
public bool chambered;
public bool unlimitedAmmo;
public bool regularThumbstick;
public bool triggerPulledBack;
public bool silenced;
public bool textureFiltered;
public bool slideHold;
public bool movingToOtherSide;
public bool viewNormal = true;
/// <summary>
/// z offset added to originalCameraPosition for the camera target: 0 on the normal side, 3.5 on the
/// other side, and 1.72 during the switch.
/// </summary>
public float viewDifferentOffset;
/// <summary>
/// y lift added to the camera target during a side switch (0.175), then cleared to 0.
/// </summary>
public float viewHeightJumpOffset;
public bool zooming;
/// <summary>
/// zoomedIn and zoomedOut are never both true; when both are false the camera uses the default
/// framing.
/// </summary>
public bool zoomedIn;
public bool zoomedOut;
public bool isSlowMo;
public bool slideOffsetCalc;
public bool triggerOffsetCalc;
public bool hammerSoundHasTriggered;
/// <summary>
/// Set by Reload once the new magazine is in with ammo at 0; Bump clears it and refills the
/// magazine to 6.
/// </summary>
public bool needsBump;
/// <summary>
/// True after the last round locks the slide back; topLockOffset (0.31) is then subtracted from the
/// slide position on the next drag.
/// </summary>
public bool topLock;
/// <summary>
/// Rounds left in the magazine, not counting a chambered one; Start sets it to 6 and UpdateClip
/// only has textures for 0 to 6.
/// </summary>
public int ammo = 15;
public int zoomDirection;
public int zoomPivot;
/// <summary>
/// Index 1 to 6 of the next pooled shell to eject, cycled by EjectShell; ejectBulletReference does
/// the same for whole rounds.
/// </summary>
public int ejectShellReference = 1;
public int ejectBulletReference = 1;
/// <summary>
/// World x of the raycast hit at the start of a slide drag; the slide follows the finger relative
/// to this point.
/// </summary>
public float slideOffset;
public float slideCalc;
/// <summary>
/// World x of the slide at rest, cached by cacheReturnPosition; the slide is snapped back here.
/// </summary>
public float slideReturnPosition;
public float triggerOffset;
public float triggerCalc;
public float triggerReturnPosition;
public float localTriggerReturnPosition;
/// <summary>
/// 1 normally, 0.25 in slow motion. WaitForSeconds counts scaled time, so waits multiplied by it
/// keep their wall-clock length while Time.timeScale is 0.25, and lerp rates divided by it keep
/// their real-time speed.
/// </summary>
public float slowMoFactor;
public float inputAcceleration;
public float myAccelerometer1;
public float myAccelerometer2;
public float myAccelerometer3;
public float lastTime;
public float topLockOffset;
/// <summary>
/// Scaled seconds per frame in ShellSpin and BulletSpin. At 0.008 with timeScale 0.25, each frame
/// lasts 0.032 real seconds, so spins look slower in slow motion.
/// </summary>
public float animationFrameTime = 0.016f;
/// <summary>
/// Captured by PrepFireGun before the ammo decrement; FireGun uses it to pick the slide-lock
/// animation.
/// </summary>
private bool fireFromEmptyMagazine;
/// <summary>
/// Camera position at Start; every camera lerp target is built by adding offsets to it.
/// </summary>
public Vector3 originalCameraPosition;
public bool decockerTouched;
public float decockerTouchPosition;
public bool decockerUp;
public float decockerOffset;
public float decockerRotation;
public float lastDecockerRotation;
public bool hammerTouched;
public float hammerTouchPosition;
/// <summary>
/// When true, releasing the touch starts ReleaseHammer.
/// </summary>
public bool releaseHammerOnUp;
public float speed = 5;
public Vector3 swipeVector = Vector3.zero;
public float deceleration = 0.8f;
/// <summary>
/// Pool of six shell objects reused in turn by EjectShell; ejectBullet1 to 6 below serve
/// EjectBullet the same way.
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
/// When the app pauses, the analytics session is ended and may be continued within 120000 ms (two
/// minutes); on resume a session is started again.
/// </summary>
public virtual void OnApplicationPause(bool paused)
{
bool isPaused = paused == true;
if (isPaused)
{
FlurryAndroid.setContinueSessionMillis(120000L);
FlurryAndroid.onEndSession();
}
else
FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
}

/// <summary>
/// Looks up the scene's GUI objects by hierarchy path and loads paired active and inactive button
/// textures from Resources; a path that doesn't exist leaves its field null.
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
/// Sets the starting state: the camera origin, a 6-round magazine, limited ammo, closed menus, the
/// saved thumbstick direction and normal time scale.
/// </summary>
public virtual void Start()
{
FlurryAndroid.onPageView();
FlurryAndroid.logEvent("Launched Gun - P99", false);
// Every later camera target is an offset from this point, so it must be captured before any zoom
// or side switch.
originalCameraPosition = mainCamera.transform.position;
slowMoGUI.guiTexture.texture = fastMo2DTexture;
ammo = 6;
unlimitedAmmo = false;
userSliding = false;
triggerSliding = false;
triggerPulledBack = false;
// ClampForever holds the last frame of each animation, so the hammer and slide poses stay put
// after they play.
gunBody.animation.wrapMode = WrapMode.ClampForever;
// Must run while the slide, trigger and decocker are at rest, because their snap-back positions
// come from here.
cacheReturnPosition();
cameraTransform = mainCamera.transform;
isSettingsMenu = false;
settingsMenuGUI.guiTexture.enabled = false;
slowMoGUI.guiTexture.enabled = false;
unlimitedAmmoGUI.guiTexture.enabled = false;
thumbstickControlGUI.guiTexture.enabled = false;
// PlayerPrefs.GetFloat returns 0 when the key is missing, so only a saved -1 selects inverted
// control; any other value means regular.
float loadedThumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
if (loadedThumbstickDirection == -1)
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
// Parenting the muzzle flash to gunFront makes it follow the front part of the gun.
newMuzzleFlash.transform.parent = gunFront.transform;
// Time.timeScale is global and survives level loads, so it is reset here together with
// slowMoFactor.
Time.timeScale = 1;
slowMoFactor = 1;
}

/// <summary>
/// Records the rest positions that the release handling, ReturnSlide and the drag range checks
/// compare against: slide world x, trigger local and world x, and decocker z rotation.
/// </summary>
public virtual void cacheReturnPosition()
{
slideReturnPosition = slide.transform.position.x;
localTriggerReturnPosition = trigger.transform.localPosition.x;
triggerReturnPosition = trigger.transform.position.x;
lastDecockerRotation = decocker.transform.localEulerAngles.z;
}

/// <summary>
/// Detects a shake: a low-pass filter with weight 0.1 tracks the slow part of the acceleration, and
/// the raw reading minus that filtered value is the sudden part.
/// </summary>
public virtual void FixedUpdate()
{
myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
float xDiff = Input.acceleration.x - myAccelerometer1;
float yDiff = Input.acceleration.y - myAccelerometer2;
float zDiff = Input.acceleration.z - myAccelerometer3;
float shakeThreshold = Mathf.Sqrt(xDiff * xDiff + yDiff * yDiff + zDiff * zDiff);
// A shake needs a jolt magnitude of at least 2.2 and at least 0.5 s since the last shake, so one
// jerk can't fire twice.
bool shaken = shakeThreshold >= 2.2f && Time.time > lastTime + 0.5f;
if (shaken)
{
// canFire requires needsBump to be false and mustBump requires it to be true, so a single shake
// either fires or seats the magazine, never both.
bool canFire = needsBump == false && isFiring == false && isBusy == false;
if (canFire)
FireFromButton();
bool mustBump = needsBump == true;
if (mustBump)
{
needsBump = false;
Bump();
}
lastTime = Time.time;
}
}

public virtual void Update()
{
// Chooses the camera target by zoom state. The default framing eases toward the side offsets,
// unless the silencer is attached. Zoomed out adds 0.23 in x. Zoomed in adjusts only z and leaves
// the x and y set by Zoom.
bool notZoomedIn = zoomedIn == false;
if (notZoomedIn)
{
bool notZoomedOut = zoomedOut == false;
if (notZoomedOut)
{
bool cameraAway = silenced == false && mainCamera.transform.position != originalCameraPosition + new Vector3(0, 0, viewDifferentOffset);
if (cameraAway)
cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
}
else
{
bool cameraAwayZoomedOut = mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset);
if (cameraAwayZoomedOut)
cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
}
}
else
{
bool cameraZOff = mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset;
if (cameraZOff)
{
float newZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
Vector3 vec = cameraTransform.position;
float cameraZ = newZ;
vec.z = cameraZ;
cameraTransform.position = vec;
}
}
// Unity reports the Android back button as KeyCode.Escape. The target scene name is stored in
// PlayerPrefs under LoadLevel for the Loading scene, and timeScale is reset first so slow motion
// doesn't carry over.
bool backPressed = Input.GetKeyUp(KeyCode.Escape) && firstTouch == true;
if (backPressed)
{
Time.timeScale = 1;
PlayerPrefs.SetString("LoadLevel", "GunSelection3");
audio.PlayOneShot(menuSound1);
Application.LoadLevel("Loading");
}
bool menuPressed = Input.GetKeyUp(KeyCode.Menu) && firstTouch == true;
if (menuPressed)
{
audio.PlayOneShot(menuSound1);
StartCoroutine(ToggleSettings());
}
// Fires once per drag when the slide passes x = -0.16. It snaps the slide to the locked-back
// position -0.1615, cocks the hammer only if the safety is off, and ejects a round that was
// already chambered, unless a shot is in progress.
bool slidPastCock = userSliding == true && slideCalc >= -0.16f == false && hammerSoundHasTriggered == false;
if (slidPastCock)
{
bool canCock = safetyOff == true;
if (canCock)
{
gunBody.animation.Play("HammerBack");
isCocked = true;
}
float cockedX = -0.1615f;
Vector3 vec = slide.transform.position;
float slideX = cockedX;
vec.x = slideX;
slide.transform.position = vec;
audio.PlayOneShot(pullBack);
hammerSoundHasTriggered = true;
bool hasAmmo = ammo > 0;
if (hasAmmo)
TutorialStep(2);
else
TutorialStep(4);
bool ejectChambered = chambered == true && isFiring == false;
if (ejectChambered)
StartCoroutine(EjectBullet());
}
// Routes a press by menu state. In the main view every GUI button is tested, then the colliders
// are raycast, except while zoomed in. With settings open, the accessories panel and the settings
// panel each get their own set of buttons.
bool pressed = Input.GetMouseButtonDown(0) && firstTouch == true;
if (pressed)
{
downX = (int)Input.mousePosition.x;
downY = (int)Input.mousePosition.y;
fingerPos = Input.mousePosition;
bool noSettings = isSettingsMenu == false;
if (noSettings)
{
CheckTutorial();
CheckOtherSide();
CheckZoom();
CheckSettings();
CheckFireButton();
CheckReloadButton();
bool canCheckColliders = zoomedIn == false;
if (canCheckColliders)
StartCoroutine(CheckColliders());
}
else
{
bool inAccessories = isAccessoriesMenu == true;
if (inAccessories)
{
// CheckSettings is a no-op here while the menu is open, because it requires isSettingsMenu to be
// false.
CheckSettings();
CheckCloseSettings();
CheckBackToGunSelection();
}
else
{
CheckSlowMo();
CheckLimitedAmmo();
CheckThumbstick();
// CheckCloseSettings runs before CheckSettings. ToggleSettings sets isBusy before its first yield,
// so the CheckSettings call right after sees isBusy and can't reopen the menu on the same press.
CheckCloseSettings();
CheckSettings();
CheckBackToGunSelection();
}
}
}
bool released = Input.GetMouseButtonUp(0);
if (released)
{
bool touchedBefore = firstTouch == true;
if (touchedBefore)
{
upX = (int)Input.mousePosition.x;
upY = (int)Input.mousePosition.y;
cameraControlScript.SetNavigate(true);
GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
bool outsideSettings = isSettingsMenu == false;
if (outsideSettings)
{
bool wasSliding = userSliding == true;
if (wasSliding)
{
// The release sound's volume reflects how far the slide was pulled: -slideCalc is clamped to 0 to
// 0.08 and divided by 0.08, so a slide at x = -0.04 plays at volume 0.5.
float eject = -slideCalc;
eject = Mathf.Clamp(eject, 0, 0.08f);
eject /= 0.08f;
userSliding = false;
audio.PlayOneShot(letGo, eject);
topLock = false;
topLockOffset = 0;
// A full rack chambers the next round from the magazine. A partial pull only snaps the slide back
// and re-enables the decocker and hammer colliders that SlideTouch disabled.
bool slidFully = hammerSoundHasTriggered == true;
if (slidFully)
{
// With an empty magazine the rack leaves the chamber empty. A round already chambered was ejected
// earlier by EjectBullet, when the slide passed the cock point.
bool outOfAmmo = ammo == 0;
if (outOfAmmo)
chambered = false;
bool ammoLeft = ammo > 0;
if (ammoLeft)
{
chambered = true;
ammo--;
UpdateClip();
bool decockerRaised = decockerUp == true;
if (decockerRaised)
TutorialStep(3);
else
TutorialStep(6);
}
StartCoroutine(ReturnSlide());
hammerSoundHasTriggered = false;
}
else
{
hammerSoundHasTriggered = false;
slideOffsetCalc = false;
float oldXPos = slideReturnPosition;
Vector3 vec = slide.transform.position;
float slideX = oldXPos;
vec.x = slideX;
slide.transform.position = vec;
decockerControlCollider.active = true;
hammerControlCollider.active = true;
}
}
// Clears the per-touch drag and hit state so the next touch starts fresh offsets and a new trigger
// pull.
triggerOffsetCalc = false;
triggerPulledBack = false;
decockerTouched = false;
hammerTouched = false;
lastDecockerRotation = decocker.transform.localEulerAngles.z;
bool hammerPending = releaseHammerOnUp == true;
if (hammerPending)
StartCoroutine(ReleaseHammer());
// Restores ClampForever, which SlideTouch switched to Once for the duration of the drag.
gunBody.animation.wrapMode = WrapMode.ClampForever;
float returnX = localTriggerReturnPosition;
Vector3 triggerPos = trigger.transform.localPosition;
float triggerX = returnX;
triggerPos.x = triggerX;
// The trigger springs back to its cached local rest x whenever the touch ends.
trigger.transform.localPosition = triggerPos;
}
}
else
{
firstTouch = true;
}
}
// While the touch is held, SlideTouch runs every frame, except with settings open or during
// slideHold, which triggerHold sets for 0.7 s after a shot.
bool holding = Input.GetMouseButton(0) && firstTouch == true;
if (holding)
{
mouseX = (int)Input.mousePosition.x;
mouseY = (int)Input.mousePosition.y;
bool canSlide = isSettingsMenu == false && slideHold == false;
if (canSlide)
SlideTouch();
}
}

/// <summary>
/// Animates the slide returning after a full rack. The top round in the magazine is shown,
/// SlideReturn plays, and after 0.1 s of real time the slide is snapped to rest. The top round is
/// hidden again if one was chambered, and the hammer and decocker colliders are re-enabled.
/// </summary>
public virtual IEnumerator ReturnSlide()
{
if (viewNormal)
{
if (ammo > 0)
magazineBullet.renderer.enabled = true;
}
else
{
if (ammo > 0)
magazineBulletOS.renderer.enabled = true;
}
slideOffsetCalc = false;
gunBody.animation.Play("SlideReturn");
yield return new WaitForSeconds(0.1f * slowMoFactor);
float oldXPos = slideReturnPosition;
Vector3 vec = slide.transform.position;
float slideX = oldXPos;
vec.x = slideX;
slide.transform.position = vec;
bool isChambered = chambered == true;
if (isChambered)
{
bool normalView = viewNormal == true;
if (normalView)
magazineBullet.renderer.enabled = false;
else
magazineBulletOS.renderer.enabled = false;
}
decockerControlCollider.active = true;
hammerControlCollider.active = true;
}

public virtual void CheckBackToGunSelection()
{
// Does the same as the back key: stores the target scene for the Loading scene and resets
// timeScale.
bool touched = GUIControlSelectGun.guiTexture.HitTest(fingerPos) == true;
if (touched)
{
Time.timeScale = 1;
PlayerPrefs.SetString("LoadLevel", "GunSelection3");
audio.PlayOneShot(menuSound1);
Application.LoadLevel("Loading");
}
}

public virtual void CheckZoom()
{
// Ignored while a zoom animation is running, because zooming stays true until Zoom finishes.
bool touched = GUIZoomButton.guiTexture.HitTest(fingerPos) == true && zooming == false;
if (touched)
{
StartCoroutine(Zoom());
cameraControlScript.SetNavigate(false);
}
}

/// <summary>
/// Cycles the camera zoom. Zoomed out goes to normal. Zoomed in goes to zoomed out if the silencer
/// is attached, otherwise to normal. Normal goes to zoomed in. Each step sets the field of view,
/// waits 0.016 s scaled by slowMoFactor, and finishes by snapping to an exact value.
/// </summary>
public virtual IEnumerator Zoom()
{
bool wasZoomedOut = zoomedOut == true;
if (wasZoomedOut)
{
zooming = true;
zoomedOut = false;
cameraControlScript.zoomedOut = false;
GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
bool withSilencer = silenced == true;
if (withSilencer)
cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
SetFilteredTexture(unfilteredTexture);
// Steps the field of view down from 27.75 to 19.75 in 9 frames, then snaps to the normal 18.25;
// the unfiltered texture is restored first.
for (float i4 = 27.75f; i4 > 19; i4 -= 1)
{
mainCamera.fieldOfView = i4;
cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, 0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
yield return new WaitForSeconds(0.016f * slowMoFactor);
}
mainCamera.fieldOfView = 18.25f;
zooming = false;
}
else
{
bool wasZoomedIn = zoomedIn == true;
if (wasZoomedIn)
{
bool silencerAttached = silenced == true;
if (silencerAttached)
{
zooming = true;
zoomedIn = false;
zoomedOut = true;
cameraControlScript.zoomedIn = false;
cameraControlScript.zoomedOut = true;
cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
SetFilteredTexture(filtered512);
// Steps from 9 to 26 in 18 frames, then snaps to 27.75, while the camera eases 0.23 to the side;
// the parts get the filtered texture for the wide view.
for (float i3 = 9; i3 < 27; i3 += 1)
{
mainCamera.fieldOfView = i3;
cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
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
for (float i2 = 9; i2 < 18; i2 += 1)
{
mainCamera.fieldOfView = i2;
yield return new WaitForSeconds(0.016f * slowMoFactor);
}
mainCamera.fieldOfView = 18.25f;
zooming = false;
}
}
else
{
// Zooming in turns the tutorial off first; ToggleTutorialObjects likewise leaves zoom-in when the
// tutorial is switched on, so the two never show together.
bool tutorialOn = isTutorialOn == true;
if (tutorialOn)
ToggleTutorialObjects();
zooming = true;
zoomedIn = true;
cameraControlScript.zoomedIn = true;
cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
// Steps from 18.2 to 10.2 in 9 frames, then snaps to 9.175; the camera target here is offset in x
// and y toward the trigger area.
for (float i1 = 18.2f; i1 > 10; i1 -= 1)
{
mainCamera.fieldOfView = i1;
cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.0537082f, 0.0449276f, viewDifferentOffset), Time.deltaTime * 25);
yield return new WaitForSeconds(0.016f * slowMoFactor);
}
mainCamera.fieldOfView = 9.175f;
zooming = false;
}
}
}

/// <summary>
/// Goes straight from the normal framing to zoomed out: the filtered texture is set, and the field
/// of view steps from 18.25 to 26.25 in 9 frames, then snaps to 27.75.
/// </summary>
public virtual IEnumerator SilencerZoom()
{
zooming = true;
zoomedIn = false;
zoomedOut = true;
cameraControlScript.zoomedIn = false;
cameraControlScript.zoomedOut = true;
cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
SetFilteredTexture(filtered512);
for (float i3 = 18.25f; i3 < 27; i3 += 1)
{
mainCamera.fieldOfView = i3;
cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset), Time.deltaTime * 25);
yield return new WaitForSeconds(0.016f * slowMoFactor);
}
mainCamera.fieldOfView = 27.75f;
zooming = false;
}

public virtual void CheckSlowMo()
{
bool touched = slowMoGUI.guiTexture.HitTest(fingerPos) == true;
if (touched)
{
SlowMo();
cameraControlScript.SetNavigate(false);
}
}

/// <summary>
/// Toggles slow motion. Time.timeScale and slowMoFactor go to 0.25 together and audio pitch drops
/// to 0.75. The camera script speed, the touch pad factor and the spin frame time are changed to
/// match, and all are restored when slow motion is turned off.
/// </summary>
public virtual void SlowMo()
{
bool wasSlowMo = isSlowMo == true;
if (wasSlowMo)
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
cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
slowMoGUI.guiTexture.texture = slowMo2DTexture;
Time.timeScale = 0.25f;
slowMoFactor = 0.25f;
audio.pitch = 0.75f;
cameraControlScript.speed = 2;
animationFrameTime = 0.008f;
}
}

public virtual void CheckLimitedAmmo()
{
bool touched = unlimitedAmmoGUI.guiTexture.HitTest(fingerPos) == true;
if (touched)
{
LimitAmmo();
cameraControlScript.SetNavigate(false);
}
}

/// <summary>
/// Toggles unlimited ammo; turning it on also refills the magazine to 6 and updates the indicator.
/// </summary>
public virtual void LimitAmmo()
{
bool wasUnlimited = unlimitedAmmo == true;
if (wasUnlimited)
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
ammo = 6;
UpdateClip();
}
}

public virtual void CheckThumbstick()
{
bool touched = thumbstickControlGUI.guiTexture.HitTest(fingerPos) == true;
if (touched)
{
SetThumbstick();
cameraControlScript.SetNavigate(false);
}
}

/// <summary>
/// Flips the thumbstick direction and saves it to PlayerPrefs, where Start reads it back on the
/// next launch.
/// </summary>
public virtual void SetThumbstick()
{
bool wasRegular = regularThumbstick == true;
if (wasRegular)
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
/// Hides the settings controls and shows the accessories panel; isAccessoriesMenu makes Update
/// route presses to the accessories branch.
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
}

/// <summary>
/// Eases the camera toward originalCameraPosition, with no side or zoom offsets, over 31 steps of
/// 0.016 s scaled by slowMoFactor.
/// </summary>
public virtual IEnumerator ReturnCamera()
{
for (int i = 1; i < 32; i++)
{
cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
yield return new WaitForSeconds(0.016f * slowMoFactor);
}
}

public virtual void CheckOtherSide()
{
// movingToOtherSide blocks a second switch until the current one finishes; it also blocks slide,
// hammer and decocker touches.
bool touched = otherSideGUI.guiTexture.HitTest(fingerPos) == true && movingToOtherSide == false;
if (touched)
StartCoroutine(ToggleOtherSide());
}

/// <summary>
/// Switches between the two sides of the gun. Transitional camera offsets are set first, and after
/// 0.25 s of real time the renderers are swapped. The clip indicator is mirrored with a negative x
/// scale, the camera is turned to y = 180 or 0, and the final offsets are set. The closing 0.2 s
/// wait isn't multiplied by slowMoFactor.
/// </summary>
public virtual IEnumerator ToggleOtherSide()
{
movingToOtherSide = true;
bool wasNormal = viewNormal == true;
if (wasNormal)
{
viewNormal = false;
viewDifferentOffset = 1.72f;
viewHeightJumpOffset = 0.175f;
yield return new WaitForSeconds(0.25f * slowMoFactor);
gunBack.renderer.enabled = true;
slideOtherSide.renderer.enabled = true;
// A pending bump shows the bump indicator texture drawn for this side.
bool bumpPending = needsBump == true;
if (bumpPending)
clipIndicator.texture = ammoBumpReverse;
gunFront.renderer.enabled = false;
slide.renderer.enabled = false;
decocker.renderer.enabled = true;
clipFull.renderer.enabled = false;
magazineOtherSide.renderer.enabled = true;
magazineBullet.renderer.enabled = false;
magazineBulletOS.renderer.enabled = true;
innerBarrel.renderer.enabled = false;
clipIndicator.transform.localScale = new Vector3(-0.1305f, 0.3333f, 1);
bool tutorialOn = isTutorialOn == true;
// Re-running the current tutorial step repositions its hints for the new side.
if (tutorialOn)
TutorialStep(tutorialStep);
int flippedAngle = 180;
Vector3 angles = mainCamera.transform.localEulerAngles;
float angleY = flippedAngle;
angles.y = angleY;
mainCamera.transform.localEulerAngles = angles;
viewDifferentOffset = 3.5f;
viewHeightJumpOffset = 0;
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
bool bumpPending = needsBump == true;
if (bumpPending)
clipIndicator.texture = ammoBump;
gunFront.renderer.enabled = true;
slide.renderer.enabled = true;
decocker.renderer.enabled = false;
clipFull.renderer.enabled = true;
magazineOtherSide.renderer.enabled = false;
magazineBullet.renderer.enabled = true;
magazineBulletOS.renderer.enabled = false;
innerBarrel.renderer.enabled = true;
bool tutorialOn = isTutorialOn == true;
if (tutorialOn)
TutorialStep(tutorialStep);
clipIndicator.transform.localScale = new Vector3(0.1305f, 0.3333f, 1);
int normalAngle = 0;
Vector3 angles = mainCamera.transform.localEulerAngles;
float angleY = normalAngle;
angles.y = angleY;
mainCamera.transform.localEulerAngles = angles;
viewDifferentOffset = 0;
viewHeightJumpOffset = 0;
yield return new WaitForSeconds(0.2f);
movingToOtherSide = false;
}
}

public virtual void CheckSettings()
{
// Opens the settings only when they are closed and no busy action is running; isBusy also covers a
// reload in progress.
bool touched = GUISettingsButton.guiTexture.HitTest(fingerPos) == true && isSettingsMenu == false && isBusy == false;
if (touched)
StartCoroutine(ToggleSettings());
}

/// <summary>
/// Opens or closes the settings. isBusy is held for one frame so other presses in the same frame
/// can't act. Opening the menu also turns off the tutorial.
/// </summary>
public virtual IEnumerator ToggleSettings()
{
isBusy = true;
bool wasOpen = isSettingsMenu == true;
if (wasOpen)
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
isAccessoriesMenu = false;
GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
settingsMenuGUI.guiTexture.enabled = true;
accessoriesMenuGUI.guiTexture.enabled = false;
slowMoGUI.guiTexture.enabled = true;
unlimitedAmmoGUI.guiTexture.enabled = true;
thumbstickControlGUI.guiTexture.enabled = true;
otherSideGUI.guiTexture.enabled = false;
topMenuGUI.guiTexture.enabled = true;
bool tutorialOn = isTutorialOn == true;
if (tutorialOn)
ToggleTutorialObjects();
}
yield return 0;
isBusy = false;
}

public virtual void CheckCloseSettings()
{
// && binds tighter than ||, so the menu closes on a press outside the panel while it is open
// (other than on the gun-select button), or on any press of the close button.
bool closeRequested = settingsMenuGUI.guiTexture.HitTest(fingerPos) == false && isSettingsMenu == true && GUIControlSelectGun.guiTexture.HitTest(fingerPos) == false || GUIControlCloseMenu.guiTexture.HitTest(fingerPos) == true;
if (closeRequested)
StartCoroutine(ToggleSettings());
}

public virtual void CheckTutorial()
{
bool touched = GUITutorialButton.guiTexture.HitTest(fingerPos) == true;
if (touched)
ToggleTutorialObjects();
}

/// <summary>
/// Switching the tutorial on first leaves slow motion and leaves zoom-in (in either silencer
/// state), then shows the current step. Switching it off hides all hints and parks the arrow at x =
/// 0.5.
/// </summary>
public virtual void ToggleTutorialObjects()
{
bool wasOff = isTutorialOn == false;
if (wasOff)
{
bool wasSlowMo = isSlowMo == true;
if (wasSlowMo)
SlowMo();
GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
isTutorialOn = true;
tutorialText.enabled = true;
bool notSilenced = silenced == false;
if (notSilenced)
{
bool zoomed = zoomedIn == true;
if (zoomed)
StartCoroutine(Zoom());
}
else
{
bool zoomed = zoomedIn == true;
if (zoomed)
StartCoroutine(Zoom());
}
TutorialStep(tutorialStep);
}
else
{
isTutorialOn = false;
tutorialText.enabled = false;
GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
TutorialArrow.enabled = false;
float hiddenX = 0.5f;
Vector3 arrowPos = TutorialArrow.transform.position;
float arrowX = hiddenX;
arrowPos.x = arrowX;
TutorialArrow.transform.position = arrowPos;
TutorialTrigger.enabled = false;
TutorialSafety.enabled = false;
}
}

/// <summary>
/// Eases the arrow toward arrowDestination by a fraction of deltaTime*4/slowMoFactor every 0.016 s,
/// for as long as the tutorial is on and still at step 1.
/// </summary>
public virtual IEnumerator AnimateArrow()
{
TutorialArrow.enabled = true;
Transform arrowTransform = null;
arrowTransform = TutorialArrow.transform;
while (tutorialStep == 1 && isTutorialOn == true)
{
float lerpedX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
Vector3 arrowPos = arrowTransform.position;
float arrowX = lerpedX;
arrowPos.x = arrowX;
arrowTransform.position = arrowPos;
yield return new WaitForSeconds(0.016f);
}
}

public virtual void CheckFireButton()
{
// The fire button shows its active texture on any press, even one that doesn't fire; Update
// restores the inactive texture on release.
bool touched = GUIFireButton.guiTexture.HitTest(fingerPos) == true;
if (touched)
{
bool ready = isBusy == false && isFiring == false;
if (ready)
{
FireFromButton();
cameraControlScript.SetNavigate(false);
}
GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
}
}

/// <summary>
/// Fires only when not busy, with a chambered round and the safety off; otherwise it clicks and
/// animates a dry fire.
/// </summary>
public virtual void FireFromButton()
{
bool busy = isBusy == true;
if (busy)
return;
bool canFire = chambered == true && safetyOff == true;
if (canFire)
{
// StartCoroutine runs PrepFireGun up to its first yield right away, so it records
// fireFromEmptyMagazine before ammo is decremented below.
StartCoroutine(PrepFireGun());
// The chamber is emptied only when the magazine was already empty. For example, at ammo 1 a shot
// leaves ammo 0 with a round still chambered; the next shot finds ammo 0, clears chambered and
// locks the slide.
bool outOfAmmo = ammo == 0;
if (outOfAmmo)
chambered = false;
bool ammoLeft = ammo > 0;
if (ammoLeft)
{
ammo--;
UpdateClip();
}
// In unlimited mode with a bump pending, a shot empties the chamber.
bool unchamber = unlimitedAmmo == true && needsBump == true;
if (unchamber)
chambered = false;
// Starting triggerHold marks the shot as in progress and blocks slide dragging for a moment.
StartCoroutine(triggerHold());
}
else
{
audio.PlayOneShot(emptyClick);
StartCoroutine(FireEmpty());
}
}

public virtual void CheckReloadButton()
{
bool touched = GUIControlReload.guiTexture.HitTest(fingerPos) == true;
if (touched)
{
// While a new magazine is waiting to be seated, the reload button seats it with Bump instead of
// starting another reload.
bool noBump = needsBump == false;
if (noBump)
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
/// Drops the magazine and inserts a new one. ammo becomes 0 until Bump refills it, and a chambered
/// round stays chambered. These waits aren't multiplied by slowMoFactor, so at timeScale 0.25 they
/// last four times as long in real time.
/// </summary>
public virtual IEnumerator Reload()
{
// The top round of the magazine is shown or hidden on the current side to match whether any ammo
// is left before the reload.
bool normalView = viewNormal == true;
if (normalView)
{
bool hasAmmo = ammo > 0;
if (hasAmmo)
magazineBullet.renderer.enabled = true;
else
magazineBullet.renderer.enabled = false;
}
else
{
bool hasAmmo = ammo > 0;
if (hasAmmo)
magazineBulletOS.renderer.enabled = true;
else
magazineBulletOS.renderer.enabled = false;
}
bool ready = isBusy == false && isFiring == false;
if (ready)
{
isBusy = true;
ammo = 0;
// A locked-back slide needs the Toplock version of the animation; Rewind restarts a clip that is
// already playing.
bool notLocked = topLock == false;
if (notLocked)
{
gunBody.animation.Rewind("Reload");
gunBody.animation.Play("Reload");
}
else
{
gunBody.animation.Rewind("ReloadToplock");
gunBody.animation.Play("ReloadToplock");
}
audio.PlayOneShot(reload1);
yield return new WaitForSeconds(0.5f);
bool showNormal = viewNormal == true;
if (showNormal)
magazineBullet.renderer.enabled = true;
else
magazineBulletOS.renderer.enabled = true;
yield return new WaitForSeconds(0.7f);
audio.PlayOneShot(reload2);
bool bumpNormal = viewNormal == true;
// The bump texture has a mirrored version for the other side, where the indicator is flipped.
if (bumpNormal)
clipIndicator.texture = ammoBump;
else
clipIndicator.texture = ammoBumpReverse;
isBusy = false;
needsBump = true;
TutorialStep(5);
}
}

/// <summary>
/// Seats the magazine with 6 rounds. The tutorial goes to step 1 (rack the slide) if nothing is
/// chambered, or to step 3 if a round is already chambered.
/// </summary>
public virtual void Bump()
{
ammo = 6;
audio.PlayOneShot(reload3);
UpdateClip();
bool notLocked = topLock == false;
if (notLocked)
{
gunBody.animation.Rewind("Bump");
gunBody.animation.Play("Bump");
}
else
{
gunBody.animation.Rewind("BumpToplock");
gunBody.animation.Play("BumpToplock");
}
bool notChambered = chambered == false;
if (notChambered)
TutorialStep(1);
else
TutorialStep(3);
}

/// <summary>
/// Casts a ray up to 5 units from the main camera through the pointer and acts on the collider name
/// hit, so at most one of the handlers below runs per press; nothing happens during a shot.
/// </summary>
public virtual IEnumerator CheckColliders()
{
bool notFiring = isFiring == false;
if (notFiring)
{
Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
RaycastHit hit = new RaycastHit();
bool didHit = Physics.Raycast(ray, out hit, 5);
if (didHit)
{
// Manual cocking works only when the hammer is down and the safety is off, and not during a side
// switch.
bool cockHammer = hit.collider.name == "HammerControl" && movingToOtherSide == false && isCocked == false && safetyOff == true;
if (cockHammer)
{
isCocked = true;
gunBody.animation.Play("HammerBack");
audio.PlayOneShot(hammerBack);
}
bool decockerHit = hit.collider.name == "DecockerControl" && movingToOtherSide == false;
if (decockerHit)
{
var state = safeState;
switch (state)
{
// Engaging the safety first drops a cocked hammer and waits 0.1 s scaled before the Safe pose, so
// the hammer is always down while safe.
case 1:
safetyOff = false;
bool wasCocked = isCocked == true;
if (wasCocked)
{
audio.PlayOneShot(hammerBack);
gunBody.animation.Play("HammerForward");
yield return new WaitForSeconds(0.1f);
isCocked = false;
}
gunBody.animation.Play("Safe");
audio.PlayOneShot(safety);
safeState = 2;
break;
case 2:
safetyOff = true;
gunBody.animation.Play("Semi");
audio.PlayOneShot(safety);
safeState = 1;
break;
}
}
// The trigger collider fires with the same rules as FireFromButton.
bool triggerHit = hit.collider.name == "TriggerControl";
if (triggerHit)
{
cameraControlScript.SetNavigate(false);
bool notBusy = isBusy == false;
if (notBusy)
{
bool canFire = chambered == true && safetyOff == true;
if (canFire)
{
StartCoroutine(PrepFireGun());
bool outOfAmmo = ammo == 0;
if (outOfAmmo)
chambered = false;
bool ammoLeft = ammo > 0;
if (ammoLeft)
{
ammo--;
UpdateClip();
}
bool unchamber = unlimitedAmmo == true && needsBump == true;
if (unchamber)
chambered = false;
StartCoroutine(triggerHold());
}
else
{
audio.PlayOneShot(emptyClick);
StartCoroutine(FireEmpty());
}
}
}
// The magazine release is reachable only on the other side of the gun.
bool magReleaseHit = hit.collider.name == "MagReleaseControl" && viewNormal == false;
if (magReleaseHit)
StartCoroutine(Reload());
}
}
}

/// <summary>
/// Cocks the hammer first if needed, waiting one frame so HammerBack takes effect, then drops it
/// and fires. fireFromEmptyMagazine is set before the yield so it reflects ammo at the moment of
/// the shot.
/// </summary>
public virtual IEnumerator PrepFireGun()
{
fireFromEmptyMagazine = ammo == 0;
bool notCocked = isCocked == false;
if (notCocked)
{
gunBody.animation.Play("HammerBack");
yield return 0;
}
gunBody.animation.Play("HammerForward");
StartCoroutine(FireGun());
}

/// <summary>
/// On the tutorial's first shot, the trigger hint is faded out. A shot fired with an empty magazine
/// locks the slide back (FireLock, topLock, offset 0.31) and re-enables the hammer and decocker
/// colliders. Other shots flash the next round and play Fire 0.025 s after HammerForward. Every
/// shot ejects a shell and flashes.
/// </summary>
public virtual IEnumerator FireGun()
{
bool firstTutorialShot = isTutorialOn == true && firstBulletFired == false;
if (firstTutorialShot)
{
firstBulletFired = true;
StartCoroutine(TriggerFade());
}
bool lastRound = fireFromEmptyMagazine;
if (lastRound)
{
gunBody.animation.Rewind("FireLock");
gunBody.animation.Play("FireLock");
topLock = true;
topLockOffset = 0.31f;
TutorialStep(4);
decockerControlCollider.active = true;
hammerControlCollider.active = true;
magazineBullet.renderer.enabled = false;
magazineBulletOS.renderer.enabled = false;
}
else
{
StartCoroutine(ShowEjectionBulletIn(0.1f));
gunBody.animation.Rewind("HammerForward");
gunBody.animation.Play("HammerForward");
yield return new WaitForSeconds(0.025f);
gunBody.animation.Rewind("Fire");
gunBody.animation.Play("Fire");
}
StartCoroutine(EjectShell());
Flash();
}

/// <summary>
/// Shows the magazine's top round on the current side for ShowIn scaled seconds, then hides it on
/// both sides.
/// </summary>
public virtual IEnumerator ShowEjectionBulletIn(float ShowIn)
{
bool normalView = viewNormal == true;
if (normalView)
magazineBullet.renderer.enabled = true;
else
magazineBulletOS.renderer.enabled = true;
yield return new WaitForSeconds(ShowIn);
magazineBullet.renderer.enabled = false;
magazineBulletOS.renderer.enabled = false;
}

/// <summary>
/// Animates a dry fire only when decockerUp is set: the hammer is cocked if needed and then
/// dropped, two frames apart each time.
/// </summary>
public virtual IEnumerator FireEmpty()
{
bool decockerRaised = decockerUp == true;
if (decockerRaised)
{
bool notCocked = isCocked == false;
if (notCocked)
{
gunBody.animation.Play("HammerBack");
yield return 0;
yield return 0;
isCocked = true;
}
gunBody.animation.Play("HammerForward");
yield return 0;
yield return 0;
isCocked = false;
}
}

/// <summary>
/// Ejects the next pooled shell. Its texture offset is reset, the object is shown and its Eject
/// animation plays. The pool index advances 1 to 6 and wraps, for example 6 % 6 = 0 and then ++
/// gives 1.
/// </summary>
public virtual IEnumerator EjectShell()
{
GameObject ejectedShell = null;
// Random.Range with int bounds excludes the maximum, so this picks sound 0, 1 or 2.
int shellSoundReference = UnityEngine.Random.Range(0, 3);
var shellIndex = ejectShellReference;
switch (shellIndex)
{
case 1:
ejectedShell = ejectShell1;
break;
case 2:
ejectedShell = ejectShell2;
break;
case 3:
ejectedShell = ejectShell3;
break;
case 4:
ejectedShell = ejectShell4;
break;
case 5:
ejectedShell = ejectShell5;
break;
case 6:
ejectedShell = ejectShell6;
break;
}
ejectedShell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f, 0));
ejectedShell.active = true;
ejectedShell.animation.Play("Eject");
ejectShellReference %= 6;
ejectShellReference++;
int spinSpeed = 0;
bool slowMotion = isSlowMo == true;
// In slow motion a spin step of 0 or 1 is chosen at random; 1 skips every other frame in
// ShellSpin's first pass.
if (slowMotion)
spinSpeed = UnityEngine.Random.Range(0, 2);
StartCoroutine(ShellSpin(ejectedShell, spinSpeed));
// The landing sound plays after 0.5 plus 0 to 0.5 scaled seconds in steps of 0.1, because Range(0,
// 6) yields 0 to 5.
float waitTime = UnityEngine.Random.Range(0, 6);
waitTime /= 10;
yield return new WaitForSeconds(0.5f + waitTime);
var soundIndex = shellSoundReference;
switch (soundIndex)
{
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
/// Plays a sprite-sheet spin on the shell by stepping its texture offset: 8 columns of 0.125 in u,
/// and rows moving 0.0625 down in v. The first pass shows 64 frames, or 32 when fast is 1. The
/// second pass shows 32. A third pass of 32 runs only when zoomed out with fast set to 1.
/// </summary>
public virtual IEnumerator ShellSpin(GameObject shell, int fast)
{
yield return new WaitForSeconds(0.02f);
for (float j = 0; j < 8; j += 1)
{
for (float i = 0; i < 8; i = i + 1 + fast)
{
shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
yield return new WaitForSeconds(animationFrameTime);
}
}
for (float j = 0; j < 8; j += 1)
{
for (float i = 0; i < 8; i += 2)
{
shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
yield return new WaitForSeconds(animationFrameTime);
}
}
if (zoomedOut && fast == 1)
{
for (float j = 0; j < 8; j += 1)
{
for (float i = 0; i < 8; i += 2)
{
shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
yield return new WaitForSeconds(animationFrameTime);
}
}
}
}

/// <summary>
/// Sets the clip indicator texture for ammo 0 to 6; other values leave it unchanged. In unlimited
/// mode, reaching 1 refills to 6 while the indicator still shows 1, so the next shot shows 5.
/// </summary>
public virtual void UpdateClip()
{
var count = ammo;
switch (count)
{
case 0:
clipIndicator.texture = ammo0;
break;
case 1:
clipIndicator.texture = ammo1;
bool refill = unlimitedAmmo == true;
if (refill)
ammo = 6;
break;
case 2:
clipIndicator.texture = ammo2;
break;
case 3:
clipIndicator.texture = ammo3;
break;
case 4:
clipIndicator.texture = ammo4;
break;
case 5:
clipIndicator.texture = ammo5;
break;
case 6:
clipIndicator.texture = ammo6;
break;
}
}

/// <summary>
/// Without the silencer, the muzzle flash is activated with its animation restarted from frame 0
/// and the full gunshot plays; with the silencer, only the silenced clip plays.
/// </summary>
public virtual void Flash()
{
bool notSilenced = silenced == false;
if (notSilenced)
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

/// <summary>
/// Ejects a whole unfired round from its own six-object pool, with the same cycling, random spin
/// and random delay as EjectShell, followed by a single sound.
/// </summary>
public virtual IEnumerator EjectBullet()
{
GameObject ejectedBullet = null;
var bulletIndex = ejectBulletReference;
switch (bulletIndex)
{
case 1:
ejectedBullet = ejectBullet1;
break;
case 2:
ejectedBullet = ejectBullet2;
break;
case 3:
ejectedBullet = ejectBullet3;
break;
case 4:
ejectedBullet = ejectBullet4;
break;
case 5:
ejectedBullet = ejectBullet5;
break;
case 6:
ejectedBullet = ejectBullet6;
break;
}
ejectedBullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, 0.5f));
ejectedBullet.active = true;
ejectedBullet.animation.Play("Eject");
ejectBulletReference %= 6;
ejectBulletReference++;
int spinSpeed = 0;
bool slowMotion = isSlowMo == true;
if (slowMotion)
spinSpeed = UnityEngine.Random.Range(0, 2);
StartCoroutine(BulletSpin(ejectedBullet, spinSpeed));
float waitTime = UnityEngine.Random.Range(0, 6);
waitTime /= 10;
yield return new WaitForSeconds(0.5f + waitTime);
audio.PlayOneShot(shellFull);
}

/// <summary>
/// Spins the round the same way ShellSpin does, using rows shifted 0.5 in v for the first two
/// passes.
/// </summary>
public virtual IEnumerator BulletSpin(GameObject bullet, int fast)
{
yield return new WaitForSeconds(0.02f);
for (float j = 0; j < 8; j += 1)
{
for (float i = 0; i < 8; i = i + 1 + fast)
{
bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5f + (j * -0.0625f)));
yield return new WaitForSeconds(animationFrameTime);
}
}
for (float j = 0; j < 8; j += 1)
{
for (float i = 0; i < 8; i += 2)
{
bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5f + (j * -0.0625f)));
yield return new WaitForSeconds(animationFrameTime);
}
}
if (zoomedOut && fast == 1)
{
for (float j = 0; j < 8; j += 1)
{
for (float i = 0; i < 8; i += 2)
{
bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
yield return new WaitForSeconds(animationFrameTime);
}
}
}
}

/// <summary>
/// Marks a shot in progress for 0.2 scaled seconds, which blocks further shots, reloads and
/// collider touches. It then blocks slide dragging for another 0.5 s, 0.7 s in total.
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
/// Puts the same texture into _MainTex on all seven gun parts at once, so the zoomed-out view and
/// the normal view each show one consistent set.
/// </summary>
public virtual void SetFilteredTexture(Texture2D newTexture)
{
gunFront.renderer.material.SetTexture("_MainTex", newTexture);
gunBack.renderer.material.SetTexture("_MainTex", newTexture);
slideOtherSide.renderer.material.SetTexture("_MainTex", newTexture);
slide.renderer.material.SetTexture("_MainTex", newTexture);
trigger.renderer.material.SetTexture("_MainTex", newTexture);
innerBarrel.renderer.material.SetTexture("_MainTex", newTexture);
clipFull.renderer.material.SetTexture("_MainTex", newTexture);
}

/// <summary>
/// Handles a held touch each frame by raycasting. A hit on the slide drags the slide, and while
/// zoomed in, a hit on the trigger drags the trigger and fires once it passes the break point.
/// </summary>
public virtual void SlideTouch()
{
Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
RaycastHit hit = new RaycastHit();
bool didHit = Physics.Raycast(ray, out hit, 5);
if (didHit)
{
bool slideHit = hit.collider.name == "SlideControl" && movingToOtherSide == false;
if (slideHit)
{
cameraControlScript.SetNavigate(false);
bool firstSlideTouch = slideOffsetCalc == false;
// On the first frame of a drag, the hammer and decocker colliders are disabled so later raycasts
// in the drag can't hit them; the start point is recorded and topLock is cleared, while
// topLockOffset stays until release.
if (firstSlideTouch)
{
decockerControlCollider.active = false;
hammerControlCollider.active = false;
slideOffset = hit.point.x;
slideOffsetCalc = true;
bool locked = topLock == true;
if (locked)
topLock = false;
}
// The slide follows the finger's x movement from the start point, moved back further by
// topLockOffset if it was locked.
slideCalc = slideReturnPosition + (hit.point.x - slideOffset) - topLockOffset;
// The slide is moved only while -0.161 < slideCalc < rest. For example, with rest at 0, a drag to
// -0.05 moves it; a drag to -0.17 is rejected here, but Update sees slideCalc below -0.16 and
// snaps the slide to -0.1615.
bool inRange = slideCalc <= -0.161f == false && slideCalc >= slideReturnPosition == false;
if (inRange)
{
float newX = slideCalc;
Vector3 vec = slide.transform.position;
float slideX = newX;
vec.x = slideX;
slide.transform.position = vec;
}
userSliding = true;
gunBody.animation.wrapMode = WrapMode.Once;
}
bool triggerHit = hit.collider.name == "TriggerControl" && zoomedIn == true;
if (triggerHit)
{
cameraControlScript.SetNavigate(false);
bool firstTriggerTouch = triggerOffsetCalc == false;
if (firstTriggerTouch)
{
triggerOffset = hit.point.x;
triggerOffsetCalc = true;
}
// The trigger moves half as far as the finger, so it needs a longer swipe than the slide.
triggerCalc = triggerReturnPosition + ((hit.point.x - triggerOffset) / 2);
bool triggerInRange = triggerCalc <= -0.0106f == false && triggerCalc >= triggerReturnPosition == false;
if (triggerInRange)
{
float newX = triggerCalc;
Vector3 vec = trigger.transform.position;
float triggerX = newX;
vec.x = triggerX;
trigger.transform.position = vec;
}
// The shot breaks once triggerCalc drops below -0.0102, and triggerPulledBack limits this to one
// shot per touch until release clears it.
bool pulledBack = triggerCalc >= -0.0102f == false && triggerPulledBack == false;
if (pulledBack)
{
triggerPulledBack = true;
bool notBusy = isBusy == false;
if (notBusy)
{
bool canFire = chambered == true && safetyOff == true;
if (canFire)
{
StartCoroutine(PrepFireGun());
bool outOfAmmo = ammo == 0;
if (outOfAmmo)
chambered = false;
bool ammoLeft = ammo > 0;
if (ammoLeft)
{
ammo--;
UpdateClip();
// Unlike the other firing paths, this path empties the chamber in unlimited mode only after a
// round was taken from the magazine.
bool unchamber = unlimitedAmmo == true && needsBump == true;
if (unchamber)
chambered = false;
}
StartCoroutine(triggerHold());
}
else
{
audio.PlayOneShot(emptyClick);
StartCoroutine(FireEmpty());
}
}
}
triggerSliding = true;
gunBody.animation.wrapMode = WrapMode.Once;
}
}
}

/// <summary>
/// Clears the pending flag, drops the hammer, and plays the click a frame later once the animation
/// has started.
/// </summary>
public virtual IEnumerator ReleaseHammer()
{
releaseHammerOnUp = false;
gunBody.animation.Play("HammerForward");
yield return 0;
audio.PlayOneShot(emptyClick);
isCocked = false;
}

/// <summary>
/// Stores the step and updates the tutorial hints for steps 1 to 6; other values are stored with no
/// visible change. The hints are shown or faded only while the tutorial is on, so switching it on
/// later shows the stored step.
/// </summary>
public virtual void TutorialStep(int newStep)
{
tutorialStep = newStep;
var step = tutorialStep;
switch (step)
{
case 1:
tutorialStep = 1;
tutorialText.texture = tutorialStep1;
bool normalSide = viewNormal == true;
if (normalSide)
{
// Arrow placement and destination depend on the side, and a negative x scale mirrors the arrow on
// the other side.
TutorialArrow.transform.position = new Vector3(0.5147f, 0.7622f, 0);
arrowDestination = 0.12f;
float facingX = 0.0652f;
Vector3 arrowScale = TutorialArrow.transform.localScale;
float scaleX = facingX;
arrowScale.x = scaleX;
TutorialArrow.transform.localScale = arrowScale;
}
else
{
TutorialArrow.transform.position = new Vector3(0.3763f, 0.7622f, 0);
arrowDestination = 0.76f;
float facingX = -0.0652f;
Vector3 arrowScale = TutorialArrow.transform.localScale;
float scaleX = facingX;
arrowScale.x = scaleX;
TutorialArrow.transform.localScale = arrowScale;
}
TutorialTrigger.enabled = false;
bool tutorialActive = isTutorialOn == true;
if (tutorialActive)
{
StartCoroutine(AnimateArrow());
bool safetyVisible = TutorialSafety.enabled == true;
if (safetyVisible)
StartCoroutine(FadeOut(TutorialSafety));
}
break;
case 2:
tutorialStep = 2;
tutorialText.texture = tutorialStep2;
TutorialArrow.enabled = false;
float restX = 0.5f;
Vector3 restPos = TutorialArrow.transform.position;
float restArrowX = restX;
restPos.x = restArrowX;
TutorialArrow.transform.position = restPos;
TutorialTrigger.enabled = false;
break;
case 3:
tutorialStep = 3;
// Clearing firstBulletFired lets the next shot in this step fade out the trigger hint through
// FireGun.
firstBulletFired = false;
tutorialText.texture = tutorialStep3;
TutorialArrow.enabled = false;
float resetX = 0.5f;
Vector3 resetPos = TutorialArrow.transform.position;
float resetArrowX = resetX;
resetPos.x = resetArrowX;
TutorialArrow.transform.position = resetPos;
bool normalSideForTrigger = viewNormal == true;
if (normalSideForTrigger)
TutorialTrigger.transform.position = new Vector3(0.5650783f, 0.5475144f, 0);
else
TutorialTrigger.transform.position = new Vector3(0.4349405f, 0.5475144f, 0);
bool tutorialActiveForTrigger = isTutorialOn == true;
if (tutorialActiveForTrigger)
{
TutorialTrigger.enabled = true;
bool safetyVisibleForTrigger = TutorialSafety.enabled == true;
if (safetyVisibleForTrigger)
StartCoroutine(FadeOut(TutorialSafety));
}
break;
case 4:
tutorialStep = 4;
tutorialText.texture = tutorialStep4;
TutorialArrow.enabled = false;
float parkX = 0.5f;
Vector3 parkPos = TutorialArrow.transform.position;
float parkArrowX = parkX;
parkPos.x = parkArrowX;
TutorialArrow.transform.position = parkPos;
TutorialTrigger.enabled = false;
break;
case 5:
tutorialStep = 5;
tutorialText.texture = tutorialStep5;
TutorialArrow.enabled = false;
float homeX = 0.5f;
Vector3 homePos = TutorialArrow.transform.position;
float homeArrowX = homeX;
homePos.x = homeArrowX;
TutorialArrow.transform.position = homePos;
TutorialTrigger.enabled = false;
break;
// Step 6 keeps the current text, shows the safety hint positioned for this side, and fades out the
// trigger and arrow hints.
case 6:
tutorialStep = 6;
bool normalSideForSafety = viewNormal == true;
if (normalSideForSafety)
{
TutorialSafety.transform.position = new Vector3(0.0955f, 0.8164f, 0);
TutorialSafety.texture = safetyNormalTexture;
}
else
{
TutorialSafety.transform.position = new Vector3(0.5833f, 0.7047f, 0);
TutorialSafety.texture = safetyOtherSideTexture;
}
bool tutorialActiveForSafety = isTutorialOn == true;
if (tutorialActiveForSafety)
{
bool safetyHidden = TutorialSafety.enabled == false;
if (safetyHidden)
StartCoroutine(FadeIn(TutorialSafety));
bool triggerVisible = TutorialTrigger.enabled == true;
if (triggerVisible)
StartCoroutine(FadeOut(TutorialTrigger));
bool arrowVisible = TutorialArrow.enabled == true;
if (arrowVisible)
StartCoroutine(FadeOut(TutorialArrow));
}
break;
}
}

/// <summary>
/// Lowers the trigger hint's alpha from 0.5 by 0.025 per frame, about 20 frames, then disables it
/// and restores alpha 0.5 so it shows correctly next time.
/// </summary>
public virtual IEnumerator TriggerFade()
{
for (float i = 0.5f; i > 0; i -= 0.025f)
{
float alpha = i;
Color color = TutorialTrigger.color;
float newAlpha = alpha;
color.a = newAlpha;
TutorialTrigger.color = color;
yield return 0;
}
TutorialTrigger.enabled = false;
float fullAlpha = 0.5f;
Color resetColor = TutorialTrigger.color;
float resetAlpha = fullAlpha;
resetColor.a = resetAlpha;
TutorialTrigger.color = resetColor;
}

/// <summary>
/// Starts at alpha 0 before enabling, so there is no flash at full opacity, rises to 0.5 over about
/// 20 frames, and ends exactly at 0.5.
/// </summary>
public virtual IEnumerator FadeIn(GUITexture fadeIn)
{
float startAlpha = 0;
Color startColor = fadeIn.color;
float initialAlpha = startAlpha;
startColor.a = initialAlpha;
fadeIn.color = startColor;
fadeIn.enabled = true;
for (float i = 0; i < 0.5f; i += 0.025f)
{
float alpha = i;
Color color = fadeIn.color;
float newAlpha = alpha;
color.a = newAlpha;
fadeIn.color = color;
yield return 0;
}
float fullAlpha = 0.5f;
Color endColor = fadeIn.color;
float endAlpha = fullAlpha;
endColor.a = endAlpha;
fadeIn.color = endColor;
}

/// <summary>
/// Same fade as TriggerFade for any GUI texture: it is disabled at the end and its alpha reset to
/// 0.5 for the next FadeIn or enable.
/// </summary>
public virtual IEnumerator FadeOut(GUITexture fadeOut)
{
for (float i = 0.5f; i > 0; i -= 0.025f)
{
float alpha = i;
Color color = fadeOut.color;
float newAlpha = alpha;
color.a = newAlpha;
fadeOut.color = color;
yield return 0;
}
fadeOut.enabled = false;
float fullAlpha = 0.5f;
Color resetColor = fadeOut.color;
float resetAlpha = fullAlpha;
resetColor.a = resetAlpha;
fadeOut.color = resetColor;
}

/// <summary>
/// Gets the camera-control and muzzle-animation components from their objects and hides the muzzle
/// flash until Flash activates it.
/// </summary>
public virtual void Main()
{
cameraControlScript = (PPKCameraControl)mainCamera.GetComponent(typeof(PPKCameraControl)) as PPKCameraControl;
newMuzzleAnimationScript = (AnimatedTextureUV)newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
newMuzzleFlash.active = false;
}
}
