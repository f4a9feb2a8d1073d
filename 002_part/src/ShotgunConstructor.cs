/*
 * Drives an on-screen gun model with a sliding action. Taps, raycasts against named colliders and
 * accelerometer shakes all act through shared flags (cockPosition1/2, chambered, spentRound,
 * isBusy, isFiring), and these flags decide which coroutine may start next. The normal cycle is
 * CockPart1 (slide back, eject), then CockPart2 (slide forward, chamber a round, take one from
 * ammo), then FireGun. Reload and the side-mounted shells add ammo through timed coroutines that
 * hold isBusy while they run. Update sends each tap either to the main controls or to the settings
 * menu, and it also eases the camera toward the current zoom or side-view target. The tutorial
 * prompts, fades, slow motion and HUD textures follow the same flags.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ShotgunConstructor : MonoBehaviour{

/// <summary>
/// Stays false until the first mouse release in the scene. Until then Update ignores presses and
/// drags, so a touch still held from the previous scene does nothing.
/// </summary>
public bool firstTouch;
/// <summary>
/// Screen position of the current press. It is set on mouse down and used by every Check method for
/// its GUITexture hit test.
/// </summary>
private Vector3 fingerPos;
public GameObject gunBody;
public GameObject slide;
public GameObject trigger;
public GameObject chamber;
public GameObject newMuzzleFlash;
public ParticleEmitter chamberSmoke;
public ParticleEmitter chamberPuff;
public ParticleEmitter muzzleSmoke;
public ParticleAnimator muzzleSmokeAnimator;
//----------------------
public GameObject shellParent1;
public GameObject shellParent2;
public GameObject shellParent3;
public GameObject shellParent4;
//----------------------
public GameObject spentParent1;
public GameObject spentParent2;
public GameObject spentParent3;
public GameObject spentParent4;
//----------------------
//----------------------
public GameObject slideOtherSide;
public GameObject gunBack;
public GameObject shellHolder;
public GameObject blueShellStored1;
public GameObject blueShellStored2;
public GameObject blueShellStored3;
public GameObject blueShellStored4;
public GameObject blueShellLoad1;
public GameObject blueShellLoad2;
public GameObject blueShellLoad3;
public GameObject blueShellLoad4;
public GameObject blueShellLoadControl;
//----------------------
public GUITexture tutorialText;
public Texture2D tutorialStep1;
public Texture2D tutorialStep2;
public Texture2D tutorialStep3;
public Texture2D tutorialStep4;
public Texture2D tutorialStep5;
public GUITexture TutorialArrow;
public GUITexture TutorialTrigger;
/// <summary>
/// Current tutorial step, 1 to 4. TutorialStep sets it, and AnimateArrow keeps looping only while
/// it stays at 1 or 2.
/// </summary>
public int tutorialStep = 1;
public bool isTutorialOn;
/// <summary>
/// True while an AnimateArrow loop for step 1 (or step 2 for arrow2Animating) is running, so
/// TutorialStep does not start a second loop for the same step.
/// </summary>
public bool arrowAnimating;
public bool arrow2Animating;
public float arrowDestination;
public bool firstBulletFired;
//----------------------
public Camera mainCamera;
public GUITexture otherSideGUI;
public GUITexture topMenuGUI;
public GUITexture GUISettingsButton;
public Texture2D settingsButtonActiveGUI;
public Texture2D settingsButtonInactiveGUI;
//----------------------
public GUITexture GUIFireButton;
public Texture2D fireButtonActiveGUI;
public Texture2D fireButtonInactiveGUI;
//----------------------
public GUITexture GUIZoomButton;
public Texture2D zoomButtonActiveGUI;
public Texture2D zoomButtonInactiveGUI;
//----------------------
public GUITexture GUITutorialButton;
public Texture2D tutorialButtonActiveGUI;
public Texture2D tutorialButtonInactiveGUI;
//----------------------
public GUITexture GUIControlCloseMenu;
public GUITexture GUIControlReload;
public GUITexture GUIControlSelectGun;
public GUITexture settingsMenuGUI;
public GUITexture accessoriesMenuGUI;
//----------------------
public GUITexture slowMoGUI;
public Texture2D slowMo2DTexture;
public Texture2D fastMo2DTexture;
//----------------------
public GUITexture unlimitedAmmoGUI;
public Texture2D unlimitedAmmoTexture;
public Texture2D limitedAmmoTexture;
//----------------------
public GUITexture thumbstickControlGUI;
public Texture2D regularControlTexture;
public Texture2D invertedControlTexture;
//----------------------
public GUITexture statusGUI;
public Texture2D statusEmptyTexture;
public Texture2D statusHalfTexture;
public Texture2D statusFullTexture;
//----------------------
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
//----------------------
private int downX;
private int downY;
private int upX;
private int upY;
private int mouseX;
private int mouseY;
private float touch1 = 0.0f;
private float touch2 = 0.0f;
private float touch3 = 0.0f;
//----------------------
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
//----------------------
public bool isSettingsMenu;
public bool isAccessoriesMenu;
public bool isSwiping;
public bool isFiring;
/// <summary>
/// True while a reload, a side-shell return or a settings toggle is in progress. Firing, opening
/// settings and side-shell loading all check it first.
/// </summary>
public bool isBusy;
public bool userSliding;
public bool triggerSliding;
/// <summary>
/// cockPosition1 means the slide is back (set by CockPart1) and cockPosition2 means it is forward
/// (set by Start and CockPart2). Each of these routines sets one of the pair and clears the other.
/// </summary>
public bool cockPosition1;
public bool cockPosition2;
/// <summary>
/// SlideTouch sets these before starting a cocking coroutine, and the coroutine clears its own
/// flag. This way a drag held over many frames starts each part just once.
/// </summary>
public bool busyCockingPart1;
public bool busyCockingPart2;
/// <summary>
/// True when a live round is ready to fire. CockPart2 sets it when ammo remains, and FireGun clears
/// it.
/// </summary>
public bool chambered;
public bool unlimitedAmmo;
public bool regularThumbstick;
public bool triggerPulledBack;
public bool lightsOn;
/// <summary>
/// Set when a shake triggers an action and cleared 0.1 s later by ShakeHold. Within one FixedUpdate
/// it lets at most one of the three shake actions run.
/// </summary>
public bool justShook;
/// <summary>
/// Set by FireGun so that the next CockPart1 ejects an empty casing with smoke. CockPart2 clears
/// it.
/// </summary>
public bool spentRound;
public bool movingToOtherSide;
public bool zooming;
/// <summary>
/// zoomedIn picks which camera target Update eases toward. zooming blocks a second Zoom, and it
/// also blocks slide drags while the field of view is changing.
/// </summary>
public bool zoomedIn;
public bool isSlowMo;
/// <summary>
/// True once the first slide hit point of the current drag has been stored in originalHitPoint.
/// Mouse release clears it.
/// </summary>
public bool slideOffsetCalc;
public bool triggerOffsetCalc;
public bool hammerSoundHasTriggered;
/// <summary>
/// When true, a tap on the reload control clears this flag and calls Bump instead of starting
/// Reload.
/// </summary>
public bool needsBump;
public bool topLock;
/// <summary>
/// True during the first 0.3 s of a regular reload. A Reload started in that window adds nothing to
/// the magazine.
/// </summary>
public bool loadingDelay;
/// <summary>
/// blueShellSliding is true while a side shell is being dragged. blueShellLoading is true while
/// LoadBlueShell runs, so one drag cannot load twice.
/// </summary>
public bool blueShellSliding;
public bool blueShellLoading;
/// <summary>
/// True for the front view. ToggleOtherSide sets it false for the side view, which shows the shell
/// holder.
/// </summary>
public bool viewNormal = true;
//----------------------
public float viewDifferentOffset;
public float viewHeightJumpOffset;
//----------------------
public int ammo = 7;
/// <summary>
/// ammoReference cycles 1 to 4 and picks which of the four eject objects animates next.
/// reloadReference cycles 1 to 5 over shellLoad1 to shellLoad5. Rotating the objects lets
/// animations that overlap use separate objects.
/// </summary>
public int ammoReference = 1;
public int reloadReference = 1;
public int zoomDirection;
//----------------------
public float cockVector;
/// <summary>
/// X coordinate of the first slide hit in the current drag. Later hits are compared with it to tell
/// the drag direction, and mouse release resets it to 0.
/// </summary>
public float originalHitPoint;
//----------------------
public int ejectShellReference = 1;
public int ejectBulletReference = 1;
/// <summary>
/// Counts side shells loaded into the magazine that have not yet been put back in the holder. The
/// full-magazine branch of Reload returns them one per tap.
/// </summary>
public int blueShellsToLoad;
//----------------------
public float slideOffset;
public float slideCalc;
public float slideReturnPosition;
/// <summary>
/// blueShellOffset is the y of the first hit on the shell holder in the current drag. blueShellCalc
/// is the dragged shell's target y, which Update compares with 0.36 to decide when to load.
/// </summary>
public float blueShellOffset;
public float blueShellCalc;
public bool blueShellCalculated;
public float triggerOffset;
public float triggerCalc;
public float triggerReturnPosition;
/// <summary>
/// 1 at normal speed and 0.25 in slow motion, matching Time.timeScale. Waits are multiplied by it
/// and easing rates are divided by it, so these run at the same real-time speed either way.
/// </summary>
public float slowMoFactor;
//----------------------
public float inputAcceleration;
/// <summary>
/// Low-pass filtered accelerometer axes used for shake detection. lastTime is when the last shake
/// was acted on.
/// </summary>
public float myAccelerometer1;
public float myAccelerometer2;
public float myAccelerometer3;
public float lastTime;
public float topLockOffset;
public float ammoTextureOffset;
/// <summary>
/// Wait between frames of the casing spin animations. SlowMo sets it to 0.016 or 0.01.
/// </summary>
public float animationFrameTime;
//----------------------
public float blueShellReturnPosition1;
public float blueShellReturnPosition2;
public float blueShellReturnPosition3;
public float blueShellReturnPosition4;
//----------------------
public UnityScript.Lang.Array blueShellStatusArray = new UnityScript.Lang.Array(new object[] {1, 1, 1, 1});
//----------------------
public int currentBlueShell;
//----------------------
public Vector3 originalCameraPosition;
//----------------------
public ShotgunCameraControl cameraControlScript;
//----------------------
public AnimatedTextureUV newMuzzleAnimationScript;
//----------------------
public float speed = 5.0f;
public Vector3 swipeVector = Vector3.zero;
public float deceleration = 0.8f;
//-----------------------
public GameObject bullet1;
public GameObject bullet2;
public GameObject bullet3;
public GameObject bullet4;
//-----------------------
public GameObject spent1;
public GameObject spent2;
public GameObject spent3;
public GameObject spent4;
//-----------------------
public GameObject shellLoad1;
public GameObject shellLoad2;
public GameObject shellLoad3;
public GameObject shellLoad4;
public GameObject shellLoad5;

/// <summary>
/// Ends the analytics session when the app pauses, allowing 120000 ms (two minutes) for it to
/// continue. When the app resumes, it starts a session again.
/// </summary>
public virtual void OnApplicationPause(bool paused)
{
bool pausedState = true;
if ((( paused ) == ( pausedState ) )) {
FlurryAndroid.setContinueSessionMillis(120000L);
FlurryAndroid.onEndSession();
} else {
FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
}
}

/// <summary>
/// Sets up the starting state: slide forward with nothing chambered, seven rounds, normal speed,
/// settings controls hidden and the thumbstick direction restored. It dereferences
/// cameraControlScript, so Main must already have looked it up.
/// </summary>
public virtual void Start()
{
FlurryAndroid.onPageView();
FlurryAndroid.logEvent("Launched Gun - 870Remington", false);

//STARTS IN LANDSCAPE MODE
Screen.orientation = ScreenOrientation.LandscapeLeft;
//----------------------
cockPosition2 = true;
cockPosition1 = false;
// Captured before any zoom or side switch. Every camera target in Update is an offset from this
// point.
originalCameraPosition = mainCamera.transform.position;
slowMoGUI.texture = fastMo2DTexture;
//----------------------
//----------------------
//----------------------
//WEAPON SETTINGS
ammo = 7;
unlimitedAmmo = false;
userSliding = false;
triggerSliding = false;
triggerPulledBack = false;
// ClampForever holds each gun animation on its last frame, so the slide stays back after cockPart1
// until cockPart2 plays.
gunBody.animation.wrapMode = WrapMode.ClampForever;
// The slide's resting x is read in cacheReturnPosition after a 0.2 s wait, not here.
StartCoroutine(cacheReturnPosition());
//----------------------
cameraTransform = mainCamera.transform;
isSettingsMenu = false;
settingsMenuGUI.enabled = false;
slowMoGUI.enabled = false;
unlimitedAmmoGUI.enabled = false;
thumbstickControlGUI.enabled = false;
// GetFloat returns 0 when the key has never been saved. That value falls to the else branch, so a
// first run uses the regular direction.
float thumbstickPrefs = PlayerPrefs.GetFloat("thumbstickDirection");
if ((( thumbstickPrefs ) == ( -(1) ) )) {
cameraControlScript.thumbstickDirection = -(1);
thumbstickControlGUI.texture = invertedControlTexture;
regularThumbstick = false;
} else {
cameraControlScript.thumbstickDirection = 1;
thumbstickControlGUI.texture = regularControlTexture;
regularThumbstick = true;
}
//----------------------
spent1.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.0625f, 0));
spent2.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.0625f, 0));
spent3.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.0625f, 0));
spent4.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.0625f, 0));
bullet1.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.0625f, -.125f));
bullet2.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.0625f, -.125f));
bullet3.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.0625f, -.125f));
bullet4.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.0625f, -.125f));
//----------------------
Time.timeScale = 1.0f;
slowMoFactor = 1;
// As a child of the gun body, the flash follows the body's transform during the Fire animation.
// The smoke emitters below are parented the same way.
newMuzzleFlash.transform.parent = gunBody.transform;
//----------------------
//----------------------
//----------------------
blueShellReturnPosition1 = blueShellStored1.transform.position.y;
blueShellReturnPosition2 = blueShellStored2.transform.position.y;
blueShellReturnPosition3 = blueShellStored3.transform.position.y;
blueShellReturnPosition4 = blueShellStored4.transform.position.y;
//----------------------
muzzleSmoke.transform.parent = gunBody.transform;
chamberSmoke.transform.parent = gunBody.transform;
chamberPuff.transform.parent = gunBody.transform;
//----------------------
}//END START

/// <summary>
/// Waits 0.2 s, then records the slide's x as its resting position. The trigger's resting value is
/// a fixed constant.
/// </summary>
public virtual IEnumerator cacheReturnPosition()
{
yield return new WaitForSeconds (0.2f);
slideReturnPosition = slide.transform.position.x;
triggerReturnPosition = -0.1351616f;
}//END CACHERETURNPOSITION

/// <summary>
/// Detects a shake. Each axis is low-pass filtered as 0.1 × raw + 0.9 × previous, and the raw
/// reading minus the filtered value is the sudden part. Example: resting at (0, -1, 0), a jolt
/// reading (2, -1, 1) moves the filter to about (0.2, -1, 0.1), giving deltas (1.8, 0, 0.9) and a
/// magnitude near 2.01. That is below 2.2, so nothing happens.
/// </summary>
public virtual void FixedUpdate()
{
//INSTANTIATE ACCELEROMETER
myAccelerometer1 = ((Input.acceleration.x * 0.1f) + (myAccelerometer1 * (1.0f - 0.1f)));
myAccelerometer2 = ((Input.acceleration.y * 0.1f) + (myAccelerometer2 * (1.0f - 0.1f)));
myAccelerometer3 = ((Input.acceleration.z * 0.1f) + (myAccelerometer3 * (1.0f - 0.1f)));
//-----------------------
float deltaX = Input.acceleration.x - myAccelerometer1;
float deltaY = Input.acceleration.y - myAccelerometer2;
float deltaZ = Input.acceleration.z - myAccelerometer3;
float acceleration = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
// The 0.5 s gap after lastTime turns one physical shake into one action. lastTime is updated only
// when the threshold is met after that gap.
if((( acceleration >= 2.2f ) && ( (( Time.time ) > ( lastTime + 0.5f ) )) )) {
// The branches follow the action's cycle. With the slide forward and nothing chambered, a shake
// pulls back; with the slide back, it pushes forward; otherwise it fires. justShook is set at
// once, so later branches are skipped in the same step even though the cocking coroutine flips
// cockPosition only after 0.1 s.
if((( cockPosition2 && (!busyCockingPart1) ) && ( (!justShook) && (!chambered) ) )) {
justShook = true;
StartCoroutine(ShakeHold());
StartCoroutine(CockPart1());
}
if(( cockPosition1 && (!busyCockingPart2) ) && ( !justShook ) )
{
justShook = true;
StartCoroutine(ShakeHold());
StartCoroutine(CockPart2());
}
// FireFromButton fires only with a chambered round and the slide forward. In any other state
// reaching this branch it plays the empty click.
if(( (!isFiring) && (!isBusy) ) && ( !justShook ) )
{
justShook = true;
StartCoroutine(ShakeHold());
FireFromButton();
}
lastTime = Time.time;
}//END IF ACCELERATION
}//END FIXEDUPDATE

/// <summary>
/// Clears justShook 0.1 s after a shake action.
/// </summary>
public virtual IEnumerator ShakeHold()
{
yield return new WaitForSeconds (0.1f);
justShook = false;
}//END SHAKEHOLD

/// <summary>
/// Each frame: eases the camera, handles the hardware keys, turns a far-enough side-shell drag into
/// a load, and routes mouse input.
/// </summary>
public virtual void Update()
{
// When zoomed in, only z is eased toward the view offset and x and y are left as they are. The
// rate 25 × deltaTime / slowMoFactor is about 0.42 of the remaining gap per frame at 60 fps. In
// slow motion the quarter-scaled deltaTime is cancelled by dividing by 0.25.
if(zoomedIn) {
if((( mainCamera.transform.position.z ) != ( originalCameraPosition.z + viewDifferentOffset ) )) {
float newZ = Mathf.Lerp(cameraTransform.position.z, (originalCameraPosition.z + viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
Vector3 cameraPosition = cameraTransform.position;
cameraPosition.z = newZ;
cameraTransform.position = cameraPosition;
}
} else {
// When not zoomed, all three axes ease toward the original position plus the height and depth
// offsets, at the same rate.
if((( mainCamera.transform.position ) != ( originalCameraPosition + new Vector3(0, 0, viewDifferentOffset) ) ))
cameraTransform.position = Vector3.Lerp(cameraTransform.position, (originalCameraPosition + new Vector3(0, viewHeightJumpOffset, viewDifferentOffset)), Time.deltaTime * 25 / slowMoFactor);
}
//IF BACK BUTTON IS PRESSED----------
if((Input.GetKeyUp( KeyCode.Escape ) && firstTouch)) {
Time.timeScale = 1.0f;
PlayerPrefs.SetString("LoadLevel", "GunSelection4");
audio.PlayOneShot(menuSound1);
Application.LoadLevel("Loading");
}
if((Input.GetKeyUp( KeyCode.Menu ) && firstTouch)) {
audio.PlayOneShot(menuSound1);
StartCoroutine(ToggleSettings());
}
//-----------------------------
if(blueShellSliding) {
switch( currentBlueShell ) {
case 0:
{
if((( (( blueShellCalc < 0.36f )) && ( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(blueShellStatusArray[0], 1) && (( ammo < 7 ) && (( !blueShellLoading ) && (!isBusy)) )) ) ))
{
blueShellStatusArray[0] = 0;
blueShellStored1.renderer.enabled = false;
blueShellLoad1.renderer.enabled = true;
blueShellLoad2.renderer.enabled = false;
blueShellLoad3.renderer.enabled = false;
blueShellLoad4.renderer.enabled = false;
gunBody.animation.Rewind("ReloadBlueShell");
gunBody.animation.Play("ReloadBlueShell");
StartCoroutine(LoadBlueShell());
}
//END IF
break;
}
case 1:
{
if((( (( blueShellCalc < 0.36f )) && ( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(blueShellStatusArray[1], 1) && (( ammo < 7 ) && (( !blueShellLoading ) && (!isBusy)) )) ) ))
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
//END IF
break;
}
case 2:
{
if((( (( blueShellCalc < 0.36f )) && ( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(blueShellStatusArray[2], 1) && (( ammo < 7 ) && (( !blueShellLoading ) && (!isBusy)) )) ) ))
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
//END IF
break;
}
case 3:
{
if((( (( blueShellCalc < 0.36f )) && ( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(blueShellStatusArray[3], 1) && (( ammo < 7 ) && (( !blueShellLoading ) && (!isBusy)) )) ) ))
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
//END IF
break;
}
}//END IF
}
//END IF
if((Input.GetMouseButtonDown( 0 ) && firstTouch)) {
downX = ((int) (Input.mousePosition.x));
downY = ((int) (Input.mousePosition.y));
fingerPos = Input.mousePosition;
if(!isSettingsMenu) {
CheckTutorial();
CheckOtherSide();
CheckZoom();
CheckSettings();
CheckFireButton();
CheckReloadButton();
CheckLightSwitch();
CheckColliders();
} else {
CheckSlowMo();
CheckLimitedAmmo();
CheckThumbstick();
CheckCloseSettings();
CheckSettings();
CheckBackToGunSelection();
}
}
//END IF MOUSEDOWN
if(Input.GetMouseButtonUp( 0 ))
if((firstTouch )) {
upX = ((int) (Input.mousePosition.x));
upY = ((int) (Input.mousePosition.y));
cameraControlScript.SetNavigate(true);
originalHitPoint = 0;
slideOffsetCalc = false;
blueShellCalculated = false;
GUIFireButton.texture = fireButtonInactiveGUI;
if(blueShellSliding) {
blueShellSliding = false;
switch( currentBlueShell ) {
case 0:
{
Vector3 tem1 = blueShellStored1.transform.position;
tem1.y = blueShellReturnPosition1;
blueShellStored1.transform.position = tem1;
break;
}
case 1:
{
Vector3 tem2 = blueShellStored2.transform.position;
tem2.y = blueShellReturnPosition2;
blueShellStored2.transform.position = tem2;
break;
}
case 2:
{
Vector3 tem3 = blueShellStored3.transform.position;
tem3.y = blueShellReturnPosition3;
blueShellStored3.transform.position = tem3;
break;
}
case 3:
{
Vector3 tem4 = blueShellStored4.transform.position;
tem4.y = blueShellReturnPosition4;
blueShellStored4.transform.position = tem4;
break;
}
}
}
//END IF
}
else
{
firstTouch = true;
}
//END IF
if(Input.GetMouseButton( 0 ))
if((firstTouch )) {
mouseX = ((int) (Input.mousePosition.x));
mouseY = ((int) (Input.mousePosition.y));
if(!isSettingsMenu)
SlideTouch();
}
}

/// <summary>
/// Same effect as the back key, triggered by a hit on the select-gun control in the settings menu.
/// </summary>
public virtual void CheckBackToGunSelection()
{
if((( GUIControlSelectGun.guiTexture.HitTest( fingerPos ) ))) {
Time.timeScale = 1.0f;
PlayerPrefs.SetString("LoadLevel", "GunSelection4");
audio.PlayOneShot(menuSound1);
Application.LoadLevel("Loading");
}//END TOUCH
}//END CHECK BACK TO GUN SELECTION

/// <summary>
/// Stores a different level name under LoadLevel than the back paths do, then loads the Loading
/// scene.
/// </summary>
public virtual void Exit()
{
PlayerPrefs.SetString("LoadLevel", "GunSelection");
audio.PlayOneShot(menuSound1);
Application.LoadLevel("Loading");
}//END EXIT

/// <summary>
/// Starts a zoom toggle unless one is already running, and stops camera navigation for this press.
/// </summary>
public virtual void CheckZoom()
{
if((( (( GUIZoomButton.guiTexture.HitTest( fingerPos ) )) && (!zooming) ) )) {
StartCoroutine(Zoom());
cameraControlScript.SetNavigate(false);
}//END TOUCH
}//END CHECK ZOOM

/// <summary>
/// Toggles the field of view between 18.25 and 9.175 in 9 one-degree steps. Zooming out goes 9 to
/// 17, zooming in goes 18.2 down to 10.2, and each ends on its exact value. WaitForSeconds counts
/// scaled time, so 0.016 × slowMoFactor is 0.016 s of real time at either speed. The camera control
/// is told the new zoom state only at the end.
/// </summary>
public virtual IEnumerator Zoom()
{
if(zoomedIn) {
zooming = true;
zoomedIn = false;
GUIZoomButton.texture = zoomButtonInactiveGUI;
for(float fov = 9; fov < 18 ; fov++){
mainCamera.fieldOfView = fov;
yield return new WaitForSeconds ((0.016f * slowMoFactor));
}
mainCamera.fieldOfView = 18.25f;
zooming = false;
cameraControlScript.SetZoom(false);
} else {
zooming = true;
zoomedIn = true;
// Zooming in turns the tutorial off.
if(isTutorialOn)
ToggleTutorialObjects();
GUIZoomButton.texture = zoomButtonActiveGUI;
for(float fov = 18.2f; fov > 10 ; fov--){
mainCamera.fieldOfView = fov;
yield return new WaitForSeconds ((0.016f * slowMoFactor));
}
mainCamera.fieldOfView = 9.175f;
zooming = false;
cameraControlScript.SetZoom(true);
}
}//END ZOOM

/// <summary>
/// Toggles slow motion when its settings control is hit.
/// </summary>
public virtual void CheckSlowMo()
{
if((( slowMoGUI.guiTexture.HitTest( fingerPos ) ))) {
SlowMo();
cameraControlScript.SetNavigate(false);
}//END TOUCH
}//END CHECK SLOW MO

/// <summary>
/// Switches between normal and quarter speed, keeping Time.timeScale, slowMoFactor, the touch pad,
/// the muzzle animation and the camera speed in step, and lowering the audio pitch to 0.75. The
/// casing frame wait becomes 0.01 scaled seconds, which is 0.04 s of real time against 0.016 s at
/// normal speed. Casings therefore spin 2.5 times slower.
/// </summary>
public virtual void SlowMo()
{
if(isSlowMo) {
audio.PlayOneShot(menuSound1);
isSlowMo = false;
newMuzzleAnimationScript.isSlowMo = false;
cameraControlScript.moveTouchPad.slowMoFactor = 1;
slowMoGUI.texture = fastMo2DTexture;
audio.pitch = 1;
Time.timeScale = 1.0f;
slowMoFactor = 1;
cameraControlScript.speed = 1;
animationFrameTime = 0.016f;
} else {
audio.PlayOneShot(menuSound2);
isSlowMo = true;
newMuzzleAnimationScript.isSlowMo = true;
cameraControlScript.moveTouchPad.slowMoFactor = .25f;
slowMoGUI.texture = slowMo2DTexture;
Time.timeScale = .25f;
slowMoFactor = .25f;
audio.pitch = .75f;
cameraControlScript.speed = 2;
animationFrameTime = 0.01f;
}
}//END SLOW MO

public virtual void CheckLimitedAmmo()
{
if((( unlimitedAmmoGUI.guiTexture.HitTest( fingerPos ) ))) {
LimitAmmo();
cameraControlScript.SetNavigate(false);
}//END TOUCH
}//END CHECK LIMITED AMMO

/// <summary>
/// Turning unlimited ammo on also refills the magazine to 7 and redraws the clip. Turning it off
/// leaves the count as it is.
/// </summary>
public virtual void LimitAmmo()
{
if(unlimitedAmmo) {
audio.PlayOneShot(menuSound1);
unlimitedAmmo = false;
unlimitedAmmoGUI.texture = limitedAmmoTexture;
} else {
audio.PlayOneShot(menuSound2);
unlimitedAmmo = true;
unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
ammo = 7;
UpdateClip();
}
}//END UNLIMITED AMMO

public virtual void CheckThumbstick()
{
if((( thumbstickControlGUI.guiTexture.HitTest( fingerPos ) ))) {
SetThumbstick();
cameraControlScript.SetNavigate(false);
}//END TOUCH
}//END CHECK THUMBSTICK

/// <summary>
/// Saves -1 (inverted) or 1 (regular) to PlayerPrefs, which Start reads back on the next launch,
/// and applies the value to the camera control at once.
/// </summary>
public virtual void SetThumbstick()
{
if(regularThumbstick) {
audio.PlayOneShot(menuSound1);
regularThumbstick = false;
PlayerPrefs.SetFloat("thumbstickDirection", -(1));
cameraControlScript.thumbstickDirection = -(1);
thumbstickControlGUI.texture = invertedControlTexture;
} else {
audio.PlayOneShot(menuSound2);
regularThumbstick = true;
PlayerPrefs.SetFloat("thumbstickDirection", 1);
cameraControlScript.thumbstickDirection = 1;
thumbstickControlGUI.texture = regularControlTexture;
}
}//END INVERTED THUMBSTICK

/// <summary>
/// Only opens the menu. Closing is handled by CheckCloseSettings and the menu key.
/// </summary>
public virtual void CheckSettings()
{
if((( (( GUISettingsButton.guiTexture.HitTest( fingerPos ) )) && ((!isSettingsMenu) && (!isBusy)) ) )) StartCoroutine(ToggleSettings());
}//END CHECK SETTINGS

/// <summary>
/// If the accessories menu is open, only that layer is closed. Otherwise an open settings panel is
/// hidden and the clip indicator and side-view button return, while opening does the reverse and
/// turns the tutorial off. isBusy stays set for one frame across the yield.
/// </summary>
public virtual IEnumerator ToggleSettings()
{
isBusy = true;
if(isSettingsMenu) {
if(isAccessoriesMenu) {
audio.PlayOneShot(menuSound1);
isSettingsMenu = false;
isAccessoriesMenu = false;
accessoriesMenuGUI.enabled = false;
} else {
audio.PlayOneShot(menuSound1);
isSettingsMenu = false;
GUISettingsButton.texture = settingsButtonInactiveGUI;
settingsMenuGUI.enabled = false;
topMenuGUI.enabled = false;
slowMoGUI.enabled = false;
otherSideGUI.enabled = true;
clipIndicator.enabled = true;
unlimitedAmmoGUI.enabled = false;
thumbstickControlGUI.enabled = false;
}
} else {
audio.PlayOneShot(menuSound2);
isSettingsMenu = true;
GUISettingsButton.texture = settingsButtonActiveGUI;
settingsMenuGUI.enabled = true;
topMenuGUI.enabled = true;
slowMoGUI.enabled = true;
otherSideGUI.enabled = false;
clipIndicator.enabled = false;
unlimitedAmmoGUI.enabled = true;
thumbstickControlGUI.enabled = true;
if(isTutorialOn)
ToggleTutorialObjects();
}
//END IF
yield return null;
isBusy = false;
}//END TOGGLE SETTINGS

/// <summary>
/// Any tap outside the settings panel closes it, except a tap on the select-gun control, which
/// CheckBackToGunSelection handles.
/// </summary>
public virtual void CheckCloseSettings()
{
if((( (( (( !settingsMenuGUI.guiTexture.HitTest( fingerPos ) )) && (isSettingsMenu) ) )) && ( !GUIControlSelectGun.guiTexture.HitTest( fingerPos ) ) )) StartCoroutine(ToggleSettings());
}//END CHECK CLOSE SETTINGS TOUCH

/// <summary>
/// Starts the side switch unless one is already running.
/// </summary>
public virtual void CheckOtherSide()
{
if((( (( otherSideGUI.guiTexture.HitTest( fingerPos ) )) && (!movingToOtherSide) ) )) StartCoroutine(ToggleOtherSide());
}//END CHECKREVERSE

/// <summary>
/// Works in two stages. First the camera eases toward a shared point (depth 1.72, height 0.175) for
/// 0.25 s of real time. Then the visible parts are swapped, the camera turns to 180 or 0 degrees
/// about y, and the final depth is set: 3.5 for the side view, 0 for the front. movingToOtherSide
/// stays set for another 0.2 s.
/// </summary>
public virtual IEnumerator ToggleOtherSide()
{
movingToOtherSide = true;
if(viewNormal) {
viewNormal = false;
viewDifferentOffset = 1.72f;
viewHeightJumpOffset = 0.175f;
yield return new WaitForSeconds ((0.25f * slowMoFactor));
gunBody.renderer.enabled = false;
chamber.renderer.enabled = false;
slideOtherSide.renderer.enabled = true;
slide.renderer.enabled = false;
shellHolder.renderer.enabled = true;
// Only shells still in the holder (status 1) are drawn.
if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(blueShellStatusArray[0], 1))
blueShellStored1.renderer.enabled = true;
if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(blueShellStatusArray[1], 1))
blueShellStored2.renderer.enabled = true;
if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(blueShellStatusArray[2], 1))
blueShellStored3.renderer.enabled = true;
if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(blueShellStatusArray[3], 1))
blueShellStored4.renderer.enabled = true;
gunBack.renderer.enabled = true;
// A negative x scale mirrors the clip indicator in the side view. The front-view branch restores
// the positive 0.4652.
clipIndicator.transform.localScale = new Vector3( -0.4652f, 0.075f, 1);
// Reapplies the current step so the arrow or trigger marker is placed for this view.
if(isTutorialOn)
TutorialStep(tutorialStep);
Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
cameraAngles.y = 180;
mainCamera.transform.localEulerAngles = cameraAngles;
viewDifferentOffset = 3.5f;
viewHeightJumpOffset = 0.0f;
yield return new WaitForSeconds (0.2f);
movingToOtherSide = false;
} else {
viewNormal = true;
viewDifferentOffset = 1.72f;
viewHeightJumpOffset = 0.175f;
yield return new WaitForSeconds ((0.25f * slowMoFactor));
gunBody.renderer.enabled = true;
chamber.renderer.enabled = true;
slideOtherSide.renderer.enabled = false;
slide.renderer.enabled = true;
shellHolder.renderer.enabled = false;
blueShellStored1.renderer.enabled = false;
blueShellStored2.renderer.enabled = false;
blueShellStored3.renderer.enabled = false;
blueShellStored4.renderer.enabled = false;
gunBack.renderer.enabled = false;
clipIndicator.transform.localScale = new Vector3( 0.4652f, 0.075f, 1);
if(isTutorialOn)
TutorialStep(tutorialStep);
Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
cameraAngles.y = 0;
mainCamera.transform.localEulerAngles = cameraAngles;
viewDifferentOffset = 0.0f;
viewHeightJumpOffset = 0.0f;
yield return new WaitForSeconds (0.2f);
movingToOtherSide = false;
}//END IF
}//END TOGGLE OTHER SIDE

/// <summary>
/// Toggles the tutorial when its button is hit.
/// </summary>
public virtual void CheckTutorial()
{
if((( GUITutorialButton.guiTexture.HitTest( fingerPos ) ))) ToggleTutorialObjects();
}//END CHECK TUTORIAL

/// <summary>
/// Turning the tutorial on first leaves slow motion and zooms out, since Zoom toggles and zoomedIn
/// is true. Turning it off hides the arrow at once but fades the trigger marker.
/// </summary>
public virtual void ToggleTutorialObjects()
{
if(!isTutorialOn) {
if(isSlowMo)
SlowMo();
isTutorialOn = true;
tutorialText.enabled = true;
if(zoomedIn)
StartCoroutine(Zoom());
GUITutorialButton.texture = tutorialButtonActiveGUI;
TutorialStep(tutorialStep);
} else {
isTutorialOn = false;
tutorialText.enabled = false;
TutorialArrow.enabled = false;
GUITutorialButton.texture = tutorialButtonInactiveGUI;
if(TutorialTrigger.enabled)
StartCoroutine(FadeOut(TutorialTrigger));
}
}//END TOGGLE TUTORIAL OBJECTS

/// <summary>
/// Each pass moves the arrow's x toward arrowDestination by 4 × deltaTime / slowMoFactor of the
/// gap, then waits about 0.016 s. The loop ends when the step changes or the tutorial is turned
/// off. Step 1 and step 2 each have their own running flag.
/// </summary>
public virtual IEnumerator AnimateArrow()
{
TutorialArrow.enabled = true;
Transform arrowTransform = null;
arrowTransform = TutorialArrow.transform;
if((( tutorialStep ) == ( 1 ) )) {
arrowAnimating = true;
while(( (( tutorialStep == 1 )) && (isTutorialOn) )) {
float arrowX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
Vector3 arrowPosition = arrowTransform.position;
arrowPosition.x = arrowX;
arrowTransform.position = arrowPosition;
yield return new WaitForSeconds (0.016f);
}
arrowAnimating = false;
} else {
if((( tutorialStep ) == ( 2 ) )) {
arrow2Animating = true;
while(( (( tutorialStep == 2 )) && (isTutorialOn) )) {
float arrowX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
Vector3 arrowPosition = arrowTransform.position;
arrowPosition.x = arrowX;
arrowTransform.position = arrowPosition;
yield return new WaitForSeconds (0.016f);
}
arrow2Animating = false;
}
}//END IF
}//END ANIMATE ARROW

/// <summary>
/// Fires when the fire control is hit, no reload is busy and the 0.2 s trigger hold has ended.
/// </summary>
public virtual void CheckFireButton()
{
if((( (( ( GUIFireButton.guiTexture.HitTest( fingerPos ) ) && (!isBusy) )) && (!isFiring) ) )) {
FireFromButton();
cameraControlScript.SetNavigate(false);
}
}//END CHECK_FIRE_BUTTON

/// <summary>
/// Fires only with a round chambered and the slide forward; otherwise it plays the empty click.
/// triggerHold then keeps isFiring set for 0.2 s, which blocks the next shot. The button shows its
/// active texture until mouse release.
/// </summary>
public virtual void FireFromButton()
{
if((!isBusy )) {
if((chambered && cockPosition2)) {
FireGun();
if((( ammo ) == ( 0 ) ))
chambered = false;
if((unlimitedAmmo && needsBump))
chambered = false;
StartCoroutine(triggerHold());
} else audio.PlayOneShot(emptyClick);
GUIFireButton.texture = fireButtonActiveGUI;
}
}//END FIRE_FROM_BUTTON

/// <summary>
/// Calls Bump if needsBump is set. Otherwise it starts Reload and stops camera navigation.
/// </summary>
public virtual void CheckReloadButton()
{
if((( GUIControlReload.guiTexture.HitTest( fingerPos ) ))) if((!needsBump)) {
cameraControlScript.SetNavigate(false);
StartCoroutine(Reload());
} else {
needsBump = false;
Bump();
}
}//END CHECK RELOAD

/// <summary>
/// Has two modes. With room in the magazine, ammo rises at once and the next of five load objects
/// animates; 0.3 s later another reload may start, and at 1.35 s the sound plays and the clip
/// redraws. With a full magazine, a pending side shell is put back in the holder instead.
/// </summary>
public virtual IEnumerator Reload()
{
if((( ammo ) < ( 7 ) )) {
if((!loadingDelay)) {
ammo++;
int reloadSlot = reloadReference;
switch( reloadSlot ) {
case 1:
{
// Advances the rotation 1 to 5: from 5, 5 % 5 = 0 and then +1 gives 1. Overlapping reloads started
// 0.3 s apart therefore use different load objects.
reloadReference %= 5;
reloadReference++;
shellLoad1.active = true;
isBusy = true;
loadingDelay = true;
//LOAD
shellLoad1.animation.Play("Load");
yield return new WaitForSeconds (0.3f);
loadingDelay = false;
yield return new WaitForSeconds (0.95f);
//----
audio.PlayOneShot(loadSound);
yield return new WaitForSeconds (0.1f);
//LOAD
UpdateClip();
shellLoad1.active = false;
isBusy = false;
break;
}
case 2:
{
reloadReference %= 5;
reloadReference++;
shellLoad2.active = true;
isBusy = true;
loadingDelay = true;
//LOAD
shellLoad2.animation.Play("Load");
yield return new WaitForSeconds (0.3f);
loadingDelay = false;
yield return new WaitForSeconds (0.95f);
//----
audio.PlayOneShot(loadSound);
yield return new WaitForSeconds (0.1f);
//LOAD
UpdateClip();
shellLoad2.active = false;
isBusy = false;
break;
}
case 3:
{
reloadReference %= 5;
reloadReference++;
shellLoad3.active = true;
isBusy = true;
loadingDelay = true;
//LOAD
shellLoad3.animation.Play("Load");
yield return new WaitForSeconds (0.3f);
loadingDelay = false;
yield return new WaitForSeconds (0.95f);
//----
audio.PlayOneShot(loadSound);
yield return new WaitForSeconds (0.1f);
//LOAD
UpdateClip();
shellLoad3.active = false;
isBusy = false;
break;
}
case 4:
{
reloadReference %= 5;
reloadReference++;
shellLoad4.active = true;
isBusy = true;
loadingDelay = true;
//LOAD
shellLoad4.animation.Play("Load");
yield return new WaitForSeconds (0.3f);
loadingDelay = false;
yield return new WaitForSeconds (0.95f);
//----
audio.PlayOneShot(loadSound);
yield return new WaitForSeconds (0.1f);
//LOAD
UpdateClip();
shellLoad4.active = false;
isBusy = false;
break;
}
case 5:
{
reloadReference %= 5;
reloadReference++;
shellLoad5.active = true;
isBusy = true;
loadingDelay = true;
//LOAD
shellLoad5.animation.Play("Load");
yield return new WaitForSeconds (0.3f);
loadingDelay = false;
yield return new WaitForSeconds (0.95f);
//----
audio.PlayOneShot(loadSound);
yield return new WaitForSeconds (0.1f);
//LOAD
UpdateClip();
shellLoad5.active = false;
isBusy = false;
break;
}
}//END switch reloadReference
}
} else {
// Full magazine with side shells pending: one shell returns to the first empty holder slot, with
// Blue1 to Blue4 matching the slot. Example: if slots 0 and 2 are empty, slot 0 is refilled. Its
// status goes back to 1 so it can be dragged again, and it is drawn only in the side view.
if((( blueShellsToLoad ) > ( 0 ) )) {
blueShellsToLoad--;
int blueReloadSlot = reloadReference;
switch( blueReloadSlot ) {
case 1:
{
reloadReference %= 5;
reloadReference++;
shellLoad1.active = true;
isBusy = true;
loadingDelay = true;
//LOAD
shellLoad1.animation.Play("LoadBlueGeneral");
yield return new WaitForSeconds (0.3f);
loadingDelay = false;
yield return new WaitForSeconds (0.4f);
if((( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(blueShellStatusArray[0], 0) )))
{
blueShellStatusArray[0] = 1;
shellLoad1.animation.Play("Blue1");
yield return new WaitForSeconds (0.335f);
isBusy = false;
if((!viewNormal))
blueShellStored1.renderer.enabled = true;
shellLoad1.active = false;
}
else
{
if((( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(blueShellStatusArray[1], 0) )))
{
blueShellStatusArray[1] = 1;
shellLoad1.animation.Play("Blue2");
yield return new WaitForSeconds (0.335f);
isBusy = false;
if((!viewNormal))
blueShellStored2.renderer.enabled = true;
shellLoad1.active = false;
}
else
{
if((( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(blueShellStatusArray[2], 0) )))
{
blueShellStatusArray[2] = 1;
shellLoad1.animation.Play("Blue3");
yield return new WaitForSeconds (0.335f);
isBusy = false;
if((!viewNormal))
blueShellStored3.renderer.enabled = true;
shellLoad1.active = false;
}
else
{
if((( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(blueShellStatusArray[3], 0) )))
{
blueShellStatusArray[3] = 1;
shellLoad1.animation.Play("Blue4");
yield return new WaitForSeconds (0.335f);
isBusy = false;
if((!viewNormal))
blueShellStored4.renderer.enabled = true;
shellLoad1.active = false;
}//END IF
}//END IF
}//END IF
}//END IF
//----
audio.PlayOneShot(sideLoadSound);
break;
}
case 2:
{
reloadReference %= 5;
reloadReference++;
shellLoad2.active = true;
isBusy = true;
loadingDelay = true;
//LOAD
shellLoad2.animation.Play("LoadBlueGeneral");
yield return new WaitForSeconds (0.3f);
loadingDelay = false;
yield return new WaitForSeconds (0.4f);
if((( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(blueShellStatusArray[0], 0) )))
{
blueShellStatusArray[0] = 1;
shellLoad2.animation.Play("Blue1");
yield return new WaitForSeconds (0.335f);
isBusy = false;
if((!viewNormal))
blueShellStored1.renderer.enabled = true;
shellLoad2.active = false;
}
else
{
if((( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(blueShellStatusArray[1], 0) )))
{
blueShellStatusArray[1] = 1;
shellLoad2.animation.Play("Blue2");
yield return new WaitForSeconds (0.335f);
isBusy = false;
if((!viewNormal))
blueShellStored2.renderer.enabled = true;
shellLoad2.active = false;
}
else
{
if((( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(blueShellStatusArray[2], 0) )))
{
blueShellStatusArray[2] = 1;
shellLoad2.animation.Play("Blue3");
yield return new WaitForSeconds (0.335f);
isBusy = false;
if((!viewNormal))
blueShellStored3.renderer.enabled = true;
shellLoad2.active = false;
}
else
{
if((( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(blueShellStatusArray[3], 0) )))
{
blueShellStatusArray[3] = 1;
shellLoad2.animation.Play("Blue4");
yield return new WaitForSeconds (0.335f);
isBusy = false;
if((!viewNormal))
blueShellStored4.renderer.enabled = true;
shellLoad2.active = false;
}//END IF
}//END IF
}//END IF
}//END IF
//----
audio.PlayOneShot(sideLoadSound);
break;
}
case 3:
{
reloadReference %= 5;
reloadReference++;
shellLoad3.active = true;
isBusy = true;
loadingDelay = true;
//LOAD
shellLoad3.animation.Play("LoadBlueGeneral");
yield return new WaitForSeconds (0.3f);
loadingDelay = false;
yield return new WaitForSeconds (0.4f);
if((( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(blueShellStatusArray[0], 0) )))
{
blueShellStatusArray[0] = 1;
shellLoad3.animation.Play("Blue1");
yield return new WaitForSeconds (0.335f);
isBusy = false;
if((!viewNormal))
blueShellStored1.renderer.enabled = true;
shellLoad3.active = false;
}
else
{
if((( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(blueShellStatusArray[1], 0) )))
{
blueShellStatusArray[1] = 1;
shellLoad3.animation.Play("Blue2");
yield return new WaitForSeconds (0.335f);
isBusy = false;
if((!viewNormal))
blueShellStored2.renderer.enabled = true;
shellLoad3.active = false;
}
else
{
if((( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(blueShellStatusArray[2], 0) )))
{
blueShellStatusArray[2] = 1;
shellLoad3.animation.Play("Blue3");
yield return new WaitForSeconds (0.335f);
isBusy = false;
if((!viewNormal))
blueShellStored3.renderer.enabled = true;
shellLoad3.active = false;
}
else
{
if((( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(blueShellStatusArray[3], 0) )))
{
blueShellStatusArray[3] = 1;
shellLoad3.animation.Play("Blue4");
yield return new WaitForSeconds (0.335f);
isBusy = false;
if((!viewNormal))
blueShellStored4.renderer.enabled = true;
shellLoad3.active = false;
}//END IF
}//END IF
}//END IF
}//END IF
//----
audio.PlayOneShot(sideLoadSound);
break;
}
case 4:
{
reloadReference %= 5;
reloadReference++;
shellLoad4.active = true;
isBusy = true;
loadingDelay = true;
//LOAD
shellLoad4.animation.Play("LoadBlueGeneral");
yield return new WaitForSeconds (0.3f);
loadingDelay = false;
yield return new WaitForSeconds (0.4f);
if((( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(blueShellStatusArray[0], 0) )))
{
blueShellStatusArray[0] = 1;
shellLoad4.animation.Play("Blue1");
yield return new WaitForSeconds (0.335f);
isBusy = false;
if((!viewNormal))
blueShellStored1.renderer.enabled = true;
shellLoad4.active = false;
}
else
{
if((( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(blueShellStatusArray[1], 0) )))
{
blueShellStatusArray[1] = 1;
shellLoad4.animation.Play("Blue2");
yield return new WaitForSeconds (0.335f);
isBusy = false;
if((!viewNormal))
blueShellStored2.renderer.enabled = true;
shellLoad4.active = false;
}
else
{
if((( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(blueShellStatusArray[2], 0) )))
{
blueShellStatusArray[2] = 1;
shellLoad4.animation.Play("Blue3");
yield return new WaitForSeconds (0.335f);
isBusy = false;
if((!viewNormal))
blueShellStored3.renderer.enabled = true;
shellLoad4.active = false;
}
else
{
if((( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(blueShellStatusArray[3], 0) )))
{
blueShellStatusArray[3] = 1;
shellLoad4.animation.Play("Blue4");
yield return new WaitForSeconds (0.335f);
isBusy = false;
if((!viewNormal))
blueShellStored4.renderer.enabled = true;
shellLoad4.active = false;
}//END IF
}//END IF
}//END IF
}//END IF
//----
audio.PlayOneShot(sideLoadSound);
break;
}
case 5:
{
reloadReference %= 5;
reloadReference++;
shellLoad5.active = true;
isBusy = true;
loadingDelay = true;
//LOAD
shellLoad5.animation.Play("LoadBlueGeneral");
yield return new WaitForSeconds (0.3f);
loadingDelay = false;
yield return new WaitForSeconds (0.4f);
if((( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(blueShellStatusArray[0], 0) )))
{
blueShellStatusArray[0] = 1;
shellLoad5.animation.Play("Blue1");
yield return new WaitForSeconds (0.335f);
isBusy = false;
if((!viewNormal))
blueShellStored1.renderer.enabled = true;
shellLoad5.active = false;
}
else
{
if((( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(blueShellStatusArray[1], 0) )))
{
blueShellStatusArray[1] = 1;
shellLoad5.animation.Play("Blue2");
yield return new WaitForSeconds (0.335f);
isBusy = false;
if((!viewNormal))
blueShellStored2.renderer.enabled = true;
shellLoad5.active = false;
}
else
{
if((( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(blueShellStatusArray[2], 0) )))
{
blueShellStatusArray[2] = 1;
shellLoad5.animation.Play("Blue3");
yield return new WaitForSeconds (0.335f);
isBusy = false;
if((!viewNormal))
blueShellStored3.renderer.enabled = true;
shellLoad5.active = false;
}
else
{
if((( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(blueShellStatusArray[3], 0) )))
{
blueShellStatusArray[3] = 1;
shellLoad5.animation.Play("Blue4");
yield return new WaitForSeconds (0.335f);
isBusy = false;
if((!viewNormal))
blueShellStored4.renderer.enabled = true;
shellLoad5.active = false;
}//END IF
}//END IF
}//END IF
}//END IF
//----
audio.PlayOneShot(sideLoadSound);
break;
}
}//END switch reloadReference
}
}//END IF
// If the magazine still has room, the tutorial is steered back to cocking: step 2 when the slide
// is back, step 1 when it is forward.
if((( ammo ) < ( 7 ) )) {
if(cockPosition1) TutorialStep(2); else TutorialStep(1);
}
}//END RELOAD

/// <summary>
/// Counts the shell as waiting to be returned to the holder, then adds it to ammo 0.5 s later.
/// blueShellLoading blocks another side-shell load during that time.
/// </summary>
public virtual IEnumerator LoadBlueShell()
{
blueShellLoading = true;
blueShellsToLoad++;
yield return new WaitForSeconds (0.4f);
//LOAD
audio.PlayOneShot(loadSound);
yield return new WaitForSeconds (0.1f);
ammo++;
UpdateClip();
blueShellLoading = false;
if((( ammo ) < ( 7 ) )) {
if(cockPosition1) TutorialStep(2); else TutorialStep(1);
}
}//END LOAD SHELL

/// <summary>
/// Casts a ray up to 5 units from the touch point and toggles the lights if it hits the collider
/// named LightControl.
/// </summary>
public virtual void CheckLightSwitch()
{
if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), 5))
{
RaycastHit hit;
if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 5))
{
if( hit.collider.name == "LightControl" )
{
ToggleLight();
}
}//END IF HIT
}//END IF RAYCAST
}//END CHECK LIGHT

/// <summary>
/// Swaps the body and chamber texture offsets between two regions of their textures. lightsOn
/// records which region is showing.
/// </summary>
public virtual void ToggleLight()
{
if(lightsOn) {
lightsOn = false;
gunBody.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, 0));
chamber.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, 0));
audio.PlayOneShot(switchSound);
} else {
lightsOn = true;
gunBody.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.25f));
chamber.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f, 0));
audio.PlayOneShot(switchSound);
}
}//END TOGGLE LIGHT

/// <summary>
/// Refills to 7 directly, shows the full clip texture, and picks the Bump or BumpToplock animation
/// by topLock.
/// </summary>
public virtual void Bump()
{
ammo = 7;
audio.PlayOneShot(reload3);
clipIndicator.texture = ammo7;
if((!topLock)) {
//PLAY
gunBody.animation.Rewind("Bump");
gunBody.animation.Play("Bump");
} else {
//PLAY
gunBody.animation.Rewind("BumpToplock");
gunBody.animation.Play("BumpToplock");
}
}//END BUMP

/// <summary>
/// Applies the same firing rules as FireFromButton when the touch hits the collider named
/// TriggerControl. Camera navigation is stopped even if the gun cannot fire.
/// </summary>
public virtual void CheckColliders()
{
if(!isFiring) {
if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), 5))
{
RaycastHit hit;
if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 5))
{
if( hit.collider.name == "TriggerControl" )
{
cameraControlScript.SetNavigate(false);
if((!isBusy )) {
if((chambered && cockPosition2)) {
FireGun();
if((( ammo ) == ( 0 ) ))
chambered = false;
if((unlimitedAmmo && needsBump))
chambered = false;
StartCoroutine(triggerHold());
} else audio.PlayOneShot(emptyClick);
}
}
}//END IF HIT
}//END IF RAYCAST
}//END IS FIRING
}//END CHECK COLLIDERS

/// <summary>
/// Picks the tutorial prompt: step 4 when the magazine is empty, step 1 (pull back) while the slide
/// is forward, else step 2. It restarts the Fire animation, shows the flash and smoke, and sets
/// spentRound so the next pull-back ejects a casing.
/// </summary>
public virtual void FireGun()
{
if(( isTutorialOn && !firstBulletFired ) ) {
firstBulletFired = false;
StartCoroutine(FadeOut(TutorialTrigger));
}
if((( ammo ) == ( 0 ) )) TutorialStep(4); else if(cockPosition2) TutorialStep(1); else TutorialStep(2);
gunBody.animation.Rewind("Fire");
gunBody.animation.Play("Fire");
Flash();
StartCoroutine(MuzzleSmoke());
chambered = false;
spentRound = true;
statusGUI.texture = statusEmptyTexture;
}//END FIRE_GUN

/// <summary>
/// Pushes the smoke along +x for 0.05 s, then lets it emit freely for 1.5 s.
/// </summary>
public virtual IEnumerator MuzzleSmoke()
{
muzzleSmokeAnimator.force = new Vector3(10, .5f, 0);
yield return new WaitForSeconds (0.05f);
muzzleSmokeAnimator.force = Vector3.zero;
muzzleSmoke.emit = true;
yield return new WaitForSeconds (1.5f);
muzzleSmoke.emit = false;
}//END MUZZLE SMOKE

/// <summary>
/// Picks the clip texture for the current count.
/// </summary>
public virtual void UpdateClip()
{
int clipCount = ammo;
switch( clipCount ) {
case 0:
{
clipIndicator.texture = ammo0;
break;
}
case 1:
{
clipIndicator.texture = ammo1;
// With unlimited ammo, reaching 1 raises the count to 8. The next CockPart2 takes one, giving 7,
// which redraws the full clip.
if(unlimitedAmmo)
ammo = 8;
break;
}
case 2:
{
clipIndicator.texture = ammo2;
break;
}
case 3:
{
clipIndicator.texture = ammo3;
break;
}
case 4:
{
clipIndicator.texture = ammo4;
break;
}
case 5:
{
clipIndicator.texture = ammo5;
break;
}
case 6:
{
clipIndicator.texture = ammo6;
break;
}
case 7:
{
clipIndicator.texture = ammo7;
break;
}
}
}//END UPDATE GUN

/// <summary>
/// Shows the muzzle flash, restarts its animation at index 0 and plays the shot sound.
/// </summary>
public virtual void Flash()
{
newMuzzleFlash.active = true;
newMuzzleAnimationScript.animationIndex = 0;
audio.PlayOneShot(gunShot);
}//END FLASH

/// <summary>
/// Animates the casing object chosen by ammoReference and starts its spin, then advances the
/// rotation 1 to 4 (4 % 4 = 0, +1 gives 1). The shared ammoReference means casings and live shells
/// take turns with the same slot numbers.
/// </summary>
public virtual IEnumerator EjectSpent()
{
int spentSlot = ammoReference;
switch( spentSlot ) {
case 1:
{
spent1.active = true;
spentParent1.animation.Play("Eject");
StartCoroutine(SpentSpin1());
break;
}
case 2:
{
spent2.active = true;
spentParent2.animation.Play("Eject");
StartCoroutine(SpentSpin2());
break;
}
case 3:
{
spent3.active = true;
spentParent3.animation.Play("Eject");
StartCoroutine(SpentSpin3());
break;
}
case 4:
{
spent4.active = true;
spentParent4.animation.Play("Eject");
StartCoroutine(SpentSpin4());
break;
}
}
// ammoReference / 10 is integer division, so for slots 1 to 4 it adds 0 and the wait is 0.25 s
// before the shell sound.
float waitTime = 0.25f + (ammoReference / 10);
ammoReference %= 4;
ammoReference++;
yield return new WaitForSeconds (waitTime);
audio.PlayOneShot(shellFull);
}//END EJECT SPENT

/// <summary>
/// Spins two times in three: Random.Range(0,3) returns 0, 1 or 2, and only 2 skips the spin. It
/// steps u from 0.0625 to 0.9375 over 15 columns, showing rows 0 and -0.0625 for each. That is 30
/// frame waits, about 0.48 s at normal speed.
/// </summary>
public virtual IEnumerator SpentSpin1()
{
int randomSpin = Random.Range(0,3);
if((( randomSpin ) != ( 2 ) )) {
yield return new WaitForSeconds (0.02f);
for(int frame = 1; frame < 16 ; frame++){
spent1.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.0625f * frame, 0));
yield return new WaitForSeconds (animationFrameTime);
spent1.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.0625f * frame, -.0625f));
yield return new WaitForSeconds (animationFrameTime);
}
}//END IF NOT RANDOM SPIN
}//END SPENT SPIN1

/// <summary>
/// Same spin as SpentSpin1, applied to spent2.
/// </summary>
public virtual IEnumerator SpentSpin2()
{
int randomSpin = Random.Range(0,3);
if((( randomSpin ) != ( 2 ) )) {
yield return new WaitForSeconds (0.02f);
for(int frame = 1; frame < 16 ; frame++){
spent2.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.0625f * frame, 0));
yield return new WaitForSeconds (animationFrameTime);
spent2.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.0625f * frame, -.0625f));
yield return new WaitForSeconds (animationFrameTime);
}
}//END IF NOT RANDOM SPIN
}//END SPENT SPIN2

/// <summary>
/// Same spin as SpentSpin1, applied to spent3.
/// </summary>
public virtual IEnumerator SpentSpin3()
{
int randomSpin = Random.Range(0,3);
if((( randomSpin ) != ( 2 ) )) {
yield return new WaitForSeconds (0.02f);
for(int frame = 1; frame < 16 ; frame++){
spent3.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.0625f * frame, 0));
yield return new WaitForSeconds (animationFrameTime);
spent3.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.0625f * frame, -.0625f));
yield return new WaitForSeconds (animationFrameTime);
}
}//END IF NOT RANDOM SPIN
}//END SPENT SPIN3

/// <summary>
/// Same spin as SpentSpin1, applied to spent4.
/// </summary>
public virtual IEnumerator SpentSpin4()
{
int randomSpin = Random.Range(0,3);
if((( randomSpin ) != ( 2 ) )) {
yield return new WaitForSeconds (0.02f);
for(int frame = 1; frame < 16 ; frame++){
spent4.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.0625f * frame, 0));
yield return new WaitForSeconds (animationFrameTime);
spent4.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.0625f * frame, -.0625f));
yield return new WaitForSeconds (animationFrameTime);
}
}//END IF NOT RANDOM SPIN
}//END SPENT SPIN4

/// <summary>
/// Ejects a live shell the same way EjectSpent ejects a casing, using the four bullet objects and
/// the same slot rotation, then waits a further 0.8 s at the end.
/// </summary>
public virtual IEnumerator EjectBullet()
{
int bulletSlot = ammoReference;
switch( bulletSlot ) {
case 1:
{
bullet1.active = true;
shellParent1.animation.Play("Eject");
StartCoroutine(EjectSpin1());
break;
}
case 2:
{
bullet2.active = true;
shellParent2.animation.Play("Eject");
StartCoroutine(EjectSpin2());
break;
}
case 3:
{
bullet3.active = true;
shellParent3.animation.Play("Eject");
StartCoroutine(EjectSpin3());
break;
}
case 4:
{
bullet4.active = true;
shellParent4.animation.Play("Eject");
StartCoroutine(EjectSpin4());
break;
}
}
float waitTime = 0.25f + (ammoReference / 10);
ammoReference %= 4;
ammoReference++;
yield return new WaitForSeconds (waitTime);
audio.PlayOneShot(shellFull);
yield return new WaitForSeconds (0.8f);
}//END EJECT BULLET

/// <summary>
/// Like SpentSpin1, but the texture rows used are -0.125 and -0.1875.
/// </summary>
public virtual IEnumerator EjectSpin1()
{
int randomSpin = Random.Range(0,3);
if((( randomSpin ) != ( 2 ) )) {
yield return new WaitForSeconds (0.02f);
for(int frame = 1; frame < 16 ; frame++){
bullet1.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.0625f * frame, -.125f));
yield return new WaitForSeconds (animationFrameTime);
bullet1.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.0625f * frame, -.1875f));
yield return new WaitForSeconds (animationFrameTime);
}
}//END IF NOT RANDOM SPIN
}//END EJECT SPIN1

/// <summary>
/// Same spin as EjectSpin1, applied to bullet2.
/// </summary>
public virtual IEnumerator EjectSpin2()
{
int randomSpin = Random.Range(0,3);
if((( randomSpin ) != ( 2 ) )) {
yield return new WaitForSeconds (0.02f);
for(int frame = 1; frame < 16 ; frame++){
bullet2.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.0625f * frame, -.125f));
yield return new WaitForSeconds (animationFrameTime);
bullet2.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.0625f * frame, -.1875f));
yield return new WaitForSeconds (animationFrameTime);
}
}//END IF NOT RANDOM SPIN
}//END EJECT SPIN2

/// <summary>
/// Same spin as EjectSpin1, applied to bullet3.
/// </summary>
public virtual IEnumerator EjectSpin3()
{
int randomSpin = Random.Range(0,3);
if((( randomSpin ) != ( 2 ) )) {
yield return new WaitForSeconds (0.02f);
for(int frame = 1; frame < 16 ; frame++){
bullet3.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.0625f * frame, -.125f));
yield return new WaitForSeconds (animationFrameTime);
bullet3.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.0625f * frame, -.1875f));
yield return new WaitForSeconds (animationFrameTime);
}
}//END IF NOT RANDOM SPIN
}//END EJECT SPIN3

/// <summary>
/// Same spin as EjectSpin1, applied to bullet4.
/// </summary>
public virtual IEnumerator EjectSpin4()
{
int randomSpin = Random.Range(0,3);
if((( randomSpin ) != ( 2 ) )) {
yield return new WaitForSeconds (0.02f);
for(int frame = 1; frame < 16 ; frame++){
bullet4.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.0625f * frame, -.125f));
yield return new WaitForSeconds (animationFrameTime);
bullet4.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.0625f * frame, -.1875f));
yield return new WaitForSeconds (animationFrameTime);
}
}//END IF NOT RANDOM SPIN
}//END EJECT SPIN4

/// <summary>
/// Keeps isFiring set for 0.2 s after a shot, which blocks the fire button, shake firing and the
/// trigger collider.
/// </summary>
public virtual IEnumerator triggerHold()
{
isFiring = true;
yield return new WaitForSeconds (0.2f);
isFiring = false;
}//END TRIGGER HOLD

public virtual void CheckSlide()
{
}//END CHECK SLIDE

/// <summary>
/// Plays the pull-back animation and ejects what is in the chamber: a live shell if chambered,
/// and/or a casing with smoke if a shot was fired. After 0.1 s the slide counts as back. The
/// tutorial then points to step 2 if ammo remains, else step 4.
/// </summary>
public virtual IEnumerator CockPart1()
{
//PLAY
gunBody.animation.Play("cockPart1");
audio.PlayOneShot(pullBack);
if(chambered)
StartCoroutine(EjectBullet());
if(spentRound)
{
StartCoroutine(EjectSpent());
StartCoroutine(EmitChamberSmoke());
}
yield return new WaitForSeconds (0.1f);
statusGUI.texture = statusHalfTexture;
cockPosition2 = false;
cockPosition1 = true;
busyCockingPart1 = false;
if((( ammo ) > ( 0 ) )) TutorialStep(2); else TutorialStep(4);
}//END COCK PART1

/// <summary>
/// After 0.1 s the slide counts as forward and the casing flag is cleared. With ammo left, a round
/// is chambered from the magazine: for example 3 becomes 2 and the clip shows 2. With none left,
/// the gun stays empty.
/// </summary>
public virtual IEnumerator CockPart2()
{
//PLAY
gunBody.animation.Play("cockPart2");
audio.PlayOneShot(letGo);
yield return new WaitForSeconds (0.1f);
spentRound = false;
cockPosition2 = true;
cockPosition1 = false;
busyCockingPart2 = false;
chamberSmoke.emit = false;
if((( ammo ) > ( 0 ) )) {
statusGUI.texture = statusFullTexture;
chambered = true;
ammo -= 1;
UpdateClip();
TutorialStep(3);
} else {
chambered = false;
statusGUI.texture = statusEmptyTexture;
TutorialStep(4);
}
}//END COCK PART2

/// <summary>
/// Emits a 14-particle burst, then emits smoke continuously for 1 s.
/// </summary>
public virtual IEnumerator EmitChamberSmoke()
{
chamberPuff.Emit(14);
chamberSmoke.emit = true;
yield return new WaitForSeconds (1);
chamberSmoke.emit = false;
}//END EMIT SMOKE

/// <summary>
/// Emits a 5-particle burst, then emits smoke continuously for 1.5 s.
/// </summary>
public virtual IEnumerator EmitMuzzleSmoke()
{
muzzleSmoke.Emit(5);
muzzleSmoke.emit = true;
yield return new WaitForSeconds (1.5f);
muzzleSmoke.emit = false;
}//END EMIT SMOKE

/// <summary>
/// Runs on every held frame outside the settings menu, casting a ray up to 5 units from the touch
/// point. Example on SlideControl: the first hit stores x = 0.10, and a later hit at 0.09 with the
/// slide forward starts CockPart1. Once the slide is back, moving past 0.10 the other way starts
/// CockPart2, so a back-and-forth drag runs the full cycle.
/// </summary>
public virtual void SlideTouch()
{
RaycastHit hit;
if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 5) && !zooming)
{
if( hit.collider.name == "SlideControl" )
{
if(!slideOffsetCalc)
{
slideOffsetCalc = true;
originalHitPoint = hit.point.x;
}//END IF
if(( hit.point.x < originalHitPoint ) && ( cockPosition2 && !busyCockingPart1 ))
{
//COCK SLIDE
busyCockingPart1 = true;
StartCoroutine(CockPart1());
}//END IF
if(( hit.point.x > originalHitPoint ) && ( cockPosition1 && !busyCockingPart2 ))
{
//COCK SLIDE
busyCockingPart2 = true;
StartCoroutine(CockPart2());
}//END IF
}//END IF SLIDE CONTROL
// Side shells can be dragged only in the side view. The shell is picked once, at the start of each
// drag.
if(( hit.collider.name == "BlueShellLoadControl1" ) && ( !viewNormal ))
{
if(!blueShellCalculated)
{
//SELECTION OF SHELL
float workX = hit.point.x;
// Bands of the hit x choose the shell. For example, -0.02 picks index 1 if that shell is still in
// the holder. A hit in a gap such as -0.0155, or on a shell already used, leaves currentBlueShell
// as it was.
if(( workX > -0.015f ) && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(blueShellStatusArray[0], 1))
{
currentBlueShell = 0;
}//END IF
if(( workX < -0.016f ) && ( workX > -0.038f ) && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(blueShellStatusArray[1], 1))
{
currentBlueShell = 1;
}//END IF
if(( workX < -0.039f ) && ( workX > -0.056f ) && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(blueShellStatusArray[2], 1))
{
currentBlueShell = 2;
}//END IF
if(( workX < -0.057f ) && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(blueShellStatusArray[3], 1))
{
currentBlueShell = 3;
}//END IF
//----
blueShellOffset = hit.point.y;
blueShellCalculated = true;
}
//END IF
blueShellSliding = true;
switch( currentBlueShell ) {
case 0:
{
// The target y is the resting y plus the vertical drag. Example: resting 0.45 and a drag 0.12 down
// gives 0.33, which lies between 0.3 and 0.45, so the shell moves; 0.33 is also below 0.36, so
// Update starts loading. Outside that range the shell stays put, but blueShellCalc is still
// updated.
blueShellCalc = blueShellReturnPosition1 + ((hit.point.y - blueShellOffset));
if(( blueShellCalc > 0.3f ) && ( blueShellCalc < blueShellReturnPosition1 ))
{
Vector3 shellPosition = blueShellStored1.transform.position;
shellPosition.y = blueShellCalc;
blueShellStored1.transform.position = shellPosition;
}//END IF
break;
}
case 1:
{
blueShellCalc = blueShellReturnPosition2 + ((hit.point.y - blueShellOffset));
if(( blueShellCalc > 0.3f ) && ( blueShellCalc < blueShellReturnPosition2 ))
{
Vector3 shellPosition = blueShellStored2.transform.position;
shellPosition.y = blueShellCalc;
blueShellStored2.transform.position = shellPosition;
}//END IF
break;
}
case 2:
{
blueShellCalc = blueShellReturnPosition3 + ((hit.point.y - blueShellOffset));
if(( blueShellCalc > 0.3f ) && ( blueShellCalc < blueShellReturnPosition3 ))
{
Vector3 shellPosition = blueShellStored3.transform.position;
shellPosition.y = blueShellCalc;
blueShellStored3.transform.position = shellPosition;
}//END IF
break;
}
case 3:
{
blueShellCalc = blueShellReturnPosition4 + ((hit.point.y - blueShellOffset));
if(( blueShellCalc > 0.3f ) && ( blueShellCalc < blueShellReturnPosition4 ))
{
Vector3 shellPosition = blueShellStored4.transform.position;
shellPosition.y = blueShellCalc;
blueShellStored4.transform.position = shellPosition;
}//END IF
break;
}
}
}//END IF
}//END IF RAYCAST
}//END SLIDE TOUCH

/// <summary>
/// Sets the prompt texture and places the arrow or trigger marker for the current view. Steps 1 and
/// 2 start the arrow at a fixed point and slide it toward arrowDestination, with the sign of the x
/// scale pointing it. Step 3 shows the trigger marker, and step 4 fades both out. The step number
/// is stored even when the tutorial is off, so turning it on later resumes here.
/// </summary>
public virtual void TutorialStep(int newStep)
{
tutorialStep = newStep;
int currentStep = tutorialStep;
switch( currentStep ) {
case 1:
{
tutorialText.texture = tutorialStep1;
if((viewNormal)) {
TutorialArrow.transform.position = new Vector3(0.7153f, 0.5668f, 0);
Vector3 arrowScale = TutorialArrow.transform.localScale;
arrowScale.x = 0.0652f;
TutorialArrow.transform.localScale = arrowScale;
arrowDestination = 0.4496f;
} else {
TutorialArrow.transform.position = new Vector3(0.2914f, 0.5668f, 0);
Vector3 arrowScale = TutorialArrow.transform.localScale;
arrowScale.x = -0.0652f;
TutorialArrow.transform.localScale = arrowScale;
arrowDestination = 0.4496f;
}//END IF
if(isTutorialOn) {
if((!TutorialArrow.enabled))
StartCoroutine(FadeIn(TutorialArrow));
if((!arrowAnimating))
StartCoroutine(AnimateArrow());
}
break;
}
case 2:
{
tutorialText.texture = tutorialStep2;
if((viewNormal)) {
TutorialArrow.transform.position = new Vector3(0.4729f, 0.4979f, 0);
Vector3 arrowScale = TutorialArrow.transform.localScale;
arrowScale.x = -0.0652f;
TutorialArrow.transform.localScale = arrowScale;
arrowDestination = 0.7291f;
} else {
TutorialArrow.transform.position = new Vector3(0.4355f, 0.4979f, 0);
Vector3 arrowScale = TutorialArrow.transform.localScale;
arrowScale.x = 0.0652f;
TutorialArrow.transform.localScale = arrowScale;
arrowDestination = 0.1934f;
}//END IF
if(isTutorialOn) {
if((!TutorialArrow.enabled))
StartCoroutine(FadeIn(TutorialArrow));
if((!arrow2Animating))
StartCoroutine(AnimateArrow());
}
break;
}
case 3:
{
tutorialText.texture = tutorialStep3;
if((viewNormal)) TutorialTrigger.transform.position = new Vector3(0.3827f, 0.4974f, 0); else TutorialTrigger.transform.position = new Vector3(0.6084f, 0.4974f, 0);
if(isTutorialOn) {
if((!TutorialTrigger.enabled))
StartCoroutine(FadeIn(TutorialTrigger));
if((TutorialArrow.enabled))
StartCoroutine(FadeOut(TutorialArrow));
}
break;
}
case 4:
{
tutorialText.texture = tutorialStep4;
if(isTutorialOn) {
if((TutorialTrigger.enabled))
StartCoroutine(FadeOut(TutorialTrigger));
if((TutorialArrow.enabled))
StartCoroutine(FadeOut(TutorialArrow));
}
break;
}
}
}

/// <summary>
/// Enables the texture at alpha 0 and raises alpha by 0.025 per frame up to 0.5, which takes 20
/// frames, then sets exactly 0.5.
/// </summary>
public virtual IEnumerator FadeIn( GUITexture fadeIn  )
{
Color startColor = fadeIn.color;
startColor.a = 0;
fadeIn.color = startColor;
fadeIn.enabled = true;
for(float alpha = 0; alpha < 0.5f ; alpha += 0.025f){
Color stepColor = fadeIn.color;
stepColor.a = alpha;
fadeIn.color = stepColor;
yield return null;
}
Color endColor = fadeIn.color;
endColor.a = 0.5f;
fadeIn.color = endColor;
}//END FADE IN

/// <summary>
/// Lowers alpha from 0.5 by 0.025 per frame (20 frames), disables the texture, then resets alpha to
/// 0.5 so that enabling it later shows it at half opacity.
/// </summary>
public virtual IEnumerator FadeOut( GUITexture fadeOut  )
{
for(float alpha = 0.5f; alpha > 0 ; alpha -= 0.025f){
Color stepColor = fadeOut.color;
stepColor.a = alpha;
fadeOut.color = stepColor;
yield return null;
}
fadeOut.enabled = false;
Color endColor = fadeOut.color;
endColor.a = 0.5f;
fadeOut.color = endColor;
}//END FADE OUT

/// <summary>
/// Looks up the camera control and the muzzle flash animation components, then hides the flash
/// until Flash turns it on.
/// </summary>
public virtual void Main()
{
cameraControlScript = mainCamera.GetComponent(typeof(ShotgunCameraControl)) as ShotgunCameraControl;
newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
newMuzzleFlash.active = false;
}

}
