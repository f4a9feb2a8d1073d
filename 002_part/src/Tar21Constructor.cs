/*
 * Drives an interactive rifle model in Unity. Mouse-button (touch) input and the accelerometer
 * work a slide, a trigger, a magazine and on-screen buttons, and the class plays the matching
 * animations, sounds, shell ejection and ammo display. Update polls input every frame: a press
 * goes to the Check* hit tests (main view, settings or accessories), a held touch goes to
 * SlideTouch raycasts, and a release handles slide release, chambering and resets. FixedUpdate
 * turns a hard shake into a shot or a refill. Shared flags such as isBusy, isFiring, chambered,
 * ammo and slowMoFactor gate these paths, and the timed steps run as coroutines that also advance
 * the tutorial through TutorialStep.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
public class Tar21Constructor : MonoBehaviour
{
    public bool hasBaseWeaponPack;
    public GameObject gunBody;
    public GameObject slide;
    public GameObject trigger;
    public GameObject knife;
    public GameObject gunBack;
    public GameObject slideOtherSide;
    public GameObject slideHandleOtherSide;
    public GameObject innerBarrel;
    public GameObject innerSpring;
    public GameObject innerSpringOtherSide;
    public GameObject chamber;
    /// <summary>
    /// Magazine-drag state. ammoControlTouched stays true from the first MagazineControl hit until
    /// the touch is released. The Original/Current pairs hold hit-point y and x values, from which
    /// SlideTouch derives ammoControlOffset and ammoControlOffsetX.
    /// </summary>
    public bool ammoControlTouched;
    public float ammoControlOriginalPosition;
    public float ammoControlCurrentPosition;
    /// <summary>
    /// Magazine mode: attached and on screen, detached and falling (ammoOnscreen with
    /// !ammoAttached), or a replacement on screen (newAmmoOnScreen) waiting to be dragged into
    /// place.
    /// </summary>
    public bool ammoAttached = true;
    public float ammoControlOffset;
    public float ammoControlAdjustedOffset;
    /// <summary>
    /// Local y of the seated magazine, captured in cacheReturnPosition; drags and release snap-back
    /// are measured from it.
    /// </summary>
    public float ammoCrateReturnPosition;
    public bool ammoOnscreen = true;
    public bool newAmmoOnScreen;
    public Transform ammoTransform;
    /// <summary>
    /// Extra drop added on each frame to a falling magazine; it grows by 0.015 per frame and is
    /// reset to 0 when a new magazine is fetched.
    /// </summary>
    public float ammoAcceleration;
    public bool ammoNeedsGuiding;
    public Vector3 newAmmoReturnPosition;
    public float ammoControlOriginalPositionX;
    public float ammoControlCurrentPositionX;
    public float ammoControlOffsetX;
    public bool newAmmoTouchedOnce;
    public bool gettingAmmo;
    public GameObject magazineCollider;
    public BoxCollider magazineBoxCollider;
    public GameObject otherColliders;
    public GameObject slideColliderControl;
    public GameObject newMuzzleFlash;
    public GameObject clipFull;
    public Camera mainCamera;
    /// <summary>
    /// Screen position of the latest press; every HitTest check in this class reads it, so it must
    /// be set before those checks run.
    /// </summary>
    private Vector3 fingerPos;
    /// <summary>
    /// Stays false until the first mouse release; until then presses, holds and the Escape/Menu
    /// keys are ignored.
    /// </summary>
    public bool firstTouch;
    public GUITexture otherSideGUI;
    public GUITexture topMenuGUI;
    public GUITexture GUISettingsButton;
    public Texture2D settingsButtonActiveGUI;
    public Texture2D settingsButtonInactiveGUI;
    public GUITexture GUIFireButton;
    public Texture2D fireButtonActiveGUI;
    public Texture2D fireButtonInactiveGUI;
    public GUITexture GUIZoomButton;
    public Texture2D zoomButtonActiveGUI;
    public Texture2D zoomButtonInactiveGUI;
    public GUITexture GUITutorialButton;
    public Texture2D tutorialButtonActiveGUI;
    public Texture2D tutorialButtonInactiveGUI;
    public GUITexture GUIControlCloseMenu;
    public GUITexture GUIControlReload;
    public GUITexture GUIControlSelectGun;
    public GUITexture settingsMenuGUI;
    public GUITexture accessoriesMenuGUI;
    public GUITexture slowMoGUI;
    public Texture2D slowMo2DTexture;
    public Texture2D fastMo2DTexture;
    public GUITexture unlimitedAmmoGUI;
    public Texture2D unlimitedAmmoTexture;
    public Texture2D limitedAmmoTexture;
    public GUITexture thumbstickControlGUI;
    public Texture2D regularControlTexture;
    public Texture2D invertedControlTexture;
    public GUITexture silencerAttachedGUI;
    public Texture2D silencerAttachedTexture;
    public Texture2D silencerDetachedTexture;
    public GUITexture fireModeGUI;
    public Texture2D autoFireTexture;
    public Texture2D round3Texture;
    public GUITexture knifeAttachedGUI;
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
    /// Current tutorial stage, 1 to 5; TutorialStep sets the text texture and hint objects from it.
    /// </summary>
    public int tutorialStep = 1;
    public bool isTutorialOn;
    public bool arrowAnimating;
    public float arrowDestination;
    public bool firstBulletFired;
    public Transform cameraTransform;
    public Texture2D accessoriesNone;
    public GUITexture clipIndicator;
    public Texture2D ammoBumpReverse;
    public Texture2D ammoBump;
    /// <summary>
    /// Per-count magazine indicator images; UpdateClip picks ammo30 to ammo0 by the current value
    /// of ammo.
    /// </summary>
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
    /// <summary>
    /// True while a press that began on the fire button or TriggerControl is held; cleared on
    /// release, which stops the auto-fire chain in CheckAutoFire.
    /// </summary>
    public bool triggerHeldDown;
    public bool autoFireHold;
    public bool is3Round;
    public bool isSettingsMenu;
    public bool isAccessoriesMenu;
    public bool isSwiping;
    public bool isFiring;
    /// <summary>
    /// Set by reload, settings toggling and bayonet coroutines; while true, firing, sliding and
    /// reloading requests are refused.
    /// </summary>
    public bool isBusy;
    public bool userSliding;
    public bool triggerSliding;
    /// <summary>
    /// Whether a round sits in the chamber, separate from ammo, the count left in the magazine;
    /// firing needs it.
    /// </summary>
    public bool chambered;
    public bool unlimitedAmmo;
    public bool regularThumbstick;
    public bool triggerPulledBack;
    public bool silenced;
    public bool knifeActive;
    /// <summary>
    /// True while the camera faces the normal side of the gun; ToggleOtherSide flips it and the
    /// tutorial hint positions depend on it.
    /// </summary>
    public bool viewNormal = true;
    public float viewDifferentOffset;
    public float viewHeightJumpOffset;
    public bool zooming;
    public bool zoomedIn;
    public bool zoomedOut;
    public bool isSlowMo;
    public bool slideOffsetCalc;
    public bool triggerOffsetCalc;
    public bool hammerSoundHasTriggered;
    /// <summary>
    /// When set, the reload button, a shake or FixedUpdate call Bump instead of a normal reload,
    /// and the clip indicator uses the ammoBump textures.
    /// </summary>
    public bool needsBump;
    public bool topLock;
    /// <summary>
    /// Start overwrites this with 30 before any shot.
    /// </summary>
    public int ammo = 18;
    public int zoomDirection;
    public int zoomPivot;
    /// <summary>
    /// A burst is tied to one touch. Each release increments triggerTapReference, and a press
    /// copies it into currentTapReference. ConstantFireTimer keeps firing only while the two still
    /// match, that is, while no release has happened since the press.
    /// </summary>
    public int triggerTapReference;
    public int currentTapReference;
    /// <summary>
    /// Shots since the last release; CheckAutoFire compares it with 3 in three-round mode.
    /// </summary>
    public int bulletsFired;
    /// <summary>
    /// Index 1 to 8 into the shell1..shell8 / bullet1..bullet8 pools; both eject coroutines advance
    /// the same counter.
    /// </summary>
    public int ejectShellReference = 1;
    public int ejectBulletReference = 1;
    /// <summary>
    /// slideOffset is the hit x at the start of a pull, slideCalc the slide x the finger asks for,
    /// and slideReturnPosition the resting world x restored on release.
    /// </summary>
    public float slideOffset;
    public float slideCalc;
    public float slideReturnPosition;
    public float triggerOffset;
    public float triggerCalc;
    public float triggerReturnPosition;
    /// <summary>
    /// 1 at normal speed and 0.25 in slow motion. Waits are multiplied by it and lerp rates divided
    /// by it, so those animations keep their real-time pace while Time.timeScale is 0.25.
    /// </summary>
    public float slowMoFactor;
    public float inputAcceleration;
    /// <summary>
    /// Low-pass filtered accelerometer axes; FixedUpdate subtracts them from the raw reading to
    /// keep only sudden movement.
    /// </summary>
    public float myAccelerometer1;
    public float myAccelerometer2;
    public float myAccelerometer3;
    /// <summary>
    /// Time of the last accepted shake; another shake is ignored until 0.5 s later.
    /// </summary>
    public float lastTime;
    public float globalTriggerReturnPosition;
    public float topLockOffset;
    /// <summary>
    /// Delay between shell sprite frames, set by SlowMo to 0.016 or 0.010.
    /// </summary>
    public float animationFrameTime;
    /// <summary>
    /// Camera rest position captured in Start; all camera easing targets are this plus offsets.
    /// </summary>
    public Vector3 originalCameraPosition;
    public float tutorialCameraOffset;
    public Tar21CameraControl cameraControlScript;
    public AnimatedTextureUV newMuzzleAnimationScript;
    public float speed = 5f;
    public Vector3 swipeVector = Vector3.zero;
    public float deceleration = 0.8f;
    /// <summary>
    /// Reused shell objects cycled by ejectShellReference, so at most eight shells animate at once.
    /// </summary>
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
    /// Round-robin audio sources; Flash and EjectShell each step through their own array so that a
    /// new sound does not cut off the previous one.
    /// </summary>
    public AudioSource[] soundMaker;
    public AudioSource[] shellSoundMaker;
    private int soundEmitter;
    private int shellSoundEmitter;
    /// <summary>
    /// On pause, sets a 120000 ms session-continuation window and ends the analytics session; on
    /// resume, starts a session again.
    /// </summary>
    public virtual void  OnApplicationPause(bool paused) {
        bool isPaused = true;
        if (paused == isPaused) {
            FlurryAndroid.setContinueSessionMillis(120000);
            FlurryAndroid.onEndSession();
        }
        else {
            FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
        }
    }
    public virtual void  Start() {
        FlurryAndroid.onPageView();
        FlurryAndroid.logEvent("Launched Gun - Tar21", false);
        Screen.orientation = ScreenOrientation.Landscape;
        hasBaseWeaponPack = true;
        is3Round = false;
        // Must be captured before any camera movement, because every camera lerp in Update, Zoom
        // and ReturnCamera targets an offset from this point.
        originalCameraPosition = mainCamera.transform.position;
        slowMoGUI.texture = fastMo2DTexture;
        ammo = 30;
        unlimitedAmmo = false;
        userSliding = false;
        triggerSliding = false;
        triggerPulledBack = false;
        // ClampForever holds the last frame of gun animations; SlideTouch later switches the mode
        // to Once.
        gunBody.animation.wrapMode = WrapMode.ClampForever;
        // Rest positions are read after a short delay rather than here; see cacheReturnPosition.
        StartCoroutine(cacheReturnPosition());
        cameraTransform = mainCamera.transform;
        isSettingsMenu = false;
        settingsMenuGUI.enabled = false;
        slowMoGUI.enabled = false;
        unlimitedAmmoGUI.enabled = false;
        thumbstickControlGUI.enabled = false;
        // GetFloat returns 0 when the key has never been saved, so a first run falls to the else
        // branch and uses the regular thumbstick direction.
        float thumbstickPreference = PlayerPrefs.GetFloat("thumbstickDirection");
        if (thumbstickPreference == -1) {
            cameraControlScript.thumbstickDirection = -1;
            thumbstickControlGUI.texture = invertedControlTexture;
            regularThumbstick = false;
            }
        else {
            cameraControlScript.thumbstickDirection = 1;
            thumbstickControlGUI.texture = regularControlTexture;
            regularThumbstick = true;
            }
        // Time.timeScale carries over between scene loads, so it is reset here together with
        // slowMoFactor to match the non-slow-motion state.
        Time.timeScale = 1;
        slowMoFactor = 1;
    }
    /// <summary>
    /// After 0.2 s, records the resting positions of slide, trigger and magazine; before then these
    /// fields are zero and ammoTransform is null. The magazine collider is reparented under the
    /// magazine so that it follows every drag, and newAmmoReturnPosition is the local start point
    /// that SlideTouch offsets when a replacement magazine is dragged.
    /// </summary>
    public virtual IEnumerator  cacheReturnPosition() {
        yield return new WaitForSeconds(0.2f);
        slideReturnPosition = slide.transform.position.x;
        globalTriggerReturnPosition = trigger.transform.position.x;
        // The trigger is recorded both in world x and in local x; the mouse-release code restores
        // the local value.
        triggerReturnPosition = trigger.transform.localPosition.x;
        ammoTransform = clipFull.transform;
        magazineCollider.transform.parent = ammoTransform;
        ammoCrateReturnPosition = ammoTransform.localPosition.y;
        newAmmoReturnPosition = new Vector3(-4.89f, -2.29f, -0.09f);
    }
    /// <summary>
    /// Detects a shake with a high-pass filter. Each axis is smoothed as 0.1·new + 0.9·old, and the
    /// raw value minus the smoothed one is the sudden part. Example: resting at x 0, then a reading
    /// of 3 gives a smoothed value of 0.3 and a difference of 2.7, above 2.2, so it counts as a
    /// shake.
    /// </summary>
    public virtual void  FixedUpdate() {
        myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
        myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
        myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
        float xAccel = Input.acceleration.x - myAccelerometer1;
        float yAccel = Input.acceleration.y - myAccelerometer2;
        float zAccel = Input.acceleration.z - myAccelerometer3;
        float spacialAcceleration = Mathf.Sqrt(xAccel * xAccel + yAccel * yAccel + zAccel * zAccel);
        // Movement magnitudes under 2.2 are treated as normal handling and do nothing.
        if (spacialAcceleration < 2.2f) {
        }
        else {
            // Debounce: a shake within 0.5 s of the last accepted one is ignored, so one shake
            // causes one action.
            if (Time.time <= lastTime + 0.5f) {
            }
            else {
                // A shake fires only when idle: no pending bump, no shot in its 0.2 s hold,
                // nothing busy, and no trigger held. Otherwise it may refill through Bump.
                if (!needsBump && !isFiring && !isBusy && !triggerHeldDown) FireFromButton();
                if (needsBump) {
                    needsBump = false;
                    StartCoroutine(Bump());
                }
                lastTime = Time.time;
            }
        }
    }
    public virtual void  Update() {
        if (!zoomedIn) {
            if (!zoomedOut) {
                if (!knifeActive) {
                    // Default view: eases the camera toward rest plus the side and height offsets.
                    // Time.deltaTime·25 is about 0.42 per frame at 60 fps; dividing by
                    // slowMoFactor (0.25) cancels the slowed deltaTime, so the ease keeps its
                    // real-time speed.
                    if (mainCamera.transform.position != originalCameraPosition + new Vector3(0, 0, viewDifferentOffset)) cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
                }
                else {
                    // With the knife active, only z is eased, leaving the camera's x free.
                    Vector3 cameraPosition = cameraTransform.position;
                    cameraPosition.z = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
                    cameraTransform.position = cameraPosition;
                    // Tutorial hints follow the camera's sideways shift at 1.22 screen units per
                    // world unit. Example: an offset of 0.1 on the normal side puts the trigger
                    // hint at 0.2587 − 0.122 = 0.1367.
                    tutorialCameraOffset = cameraTransform.position.x - originalCameraPosition.x;
                    if (isTutorialOn) {
                        if (viewNormal) {
                            Vector3 triggerHintPosition = TutorialTrigger.transform.position;
                            triggerHintPosition.x = 0.2587f - tutorialCameraOffset * 1.22f;
                            TutorialTrigger.transform.position = triggerHintPosition;
                            Vector3 slideHintPosition = TutorialSlide.transform.position;
                            slideHintPosition.x = 0.2142f - tutorialCameraOffset * 1.22f;
                            TutorialSlide.transform.position = slideHintPosition;
                            arrowDestination = 0.1448f - tutorialCameraOffset * 1.22f;
                        }
                        else {
                            Vector3 triggerHintPosition = TutorialTrigger.transform.position;
                            triggerHintPosition.x = 0.5683f + tutorialCameraOffset * 1.22f;
                            TutorialTrigger.transform.position = triggerHintPosition;
                            Vector3 slideHintPosition = TutorialSlide.transform.position;
                            slideHintPosition.x = 0.668f + tutorialCameraOffset * 1.22f;
                            TutorialSlide.transform.position = slideHintPosition;
                            arrowDestination = 0.7382f + tutorialCameraOffset * 1.22f;
                        }
                    }
                }
            }
            else {
                // Same easing, shifted 0.23 in x.
                if (mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset)) cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
            }
        }
        else {
            // While zoomed in, only z is eased; the x position set by Zoom is kept.
            if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset) {
                Vector3 cameraPosition = cameraTransform.position;
                cameraPosition.z = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
                cameraTransform.position = cameraPosition;
            }
        }
        // Escape leaves for the loading scene with GunSelection3 as its target, resetting the time
        // scale first because it carries into the next scene.
        if (Input.GetKeyUp(KeyCode.Escape) && firstTouch) {
            Time.timeScale = 1;
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }
        if (Input.GetKeyUp(KeyCode.Menu) && firstTouch) {
            audio.PlayOneShot(menuSound1);
            StartCoroutine(ToggleSettings());
        }
        // A detached magazine that is not being held falls with growing speed: 0.05 units on the
        // first frame, 0.065 on the next, 0.08 after that, and so on.
        if (!ammoAttached && ammoOnscreen) {
            if (!ammoControlTouched) {
                Vector3 ammoPosition = ammoTransform.localPosition;
                ammoPosition.y -= 0.05f + ammoAcceleration;
                ammoTransform.localPosition = ammoPosition;
                ammoAcceleration += 0.015f;
            }
            // Once below −7 it leaves play; clearing ammoOnscreen first keeps GetNewAmmo from
            // starting again on later frames.
            if (ammoTransform.localPosition.y < -7) {
                ammoOnscreen = false;
                StartCoroutine(GetNewAmmo());
                ammoAcceleration = 0;
            }
        }
        // A replacement magazine falls only after it has been grabbed once and let go; below −10
        // it is fetched again through GetNewAmmo.
        if (newAmmoOnScreen && !ammoAttached) {
            if (!ammoControlTouched && newAmmoTouchedOnce) {
                Vector3 ammoPosition = ammoTransform.localPosition;
                ammoPosition.y -= 0.05f + ammoAcceleration;
                ammoTransform.localPosition = ammoPosition;
                ammoAcceleration += 0.015f;
            }
            if (ammoTransform.localPosition.y < -10) {
                newAmmoOnScreen = false;
                StartCoroutine(GetNewAmmo());
                ammoAcceleration = 0;
                newAmmoTouchedOnce = false;
            }
        }
        // A pull past 0.034 locks the slide at 0.0331. hammerSoundHasTriggered makes the sound,
        // tutorial step and ejection happen once per pull.
        if (userSliding == true) {
            if (slideCalc < 0.034f) {
                if (!hammerSoundHasTriggered) {
                    Vector3 slidePosition = slide.transform.position;
                    slidePosition.x = 0.0331f;
                    slide.transform.position = slidePosition;
                    audio.PlayOneShot(pullBack);
                    hammerSoundHasTriggered = true;
                    // With rounds left the tutorial moves on to releasing the slide (step 2); an
                    // empty magazine goes to step 4.
                    if (ammo > 0) TutorialStep(2);
                    else TutorialStep(4);
                    // Racking a loaded gun ejects the chambered round unless a shot is still in
                    // its 0.2 s hold.
                    if (chambered && !isFiring) StartCoroutine(EjectBullet());
                }
            }
        }
        // Press: stores the touch point, then runs the hit tests for whichever screen is showing.
        // Each test checks fingerPos on its own, so more than one may react to the same press.
        if (Input.GetMouseButtonDown(0) && firstTouch) {
            downX = (int)Input.mousePosition.x;
            downY = (int)Input.mousePosition.y;
            fingerPos = Input.mousePosition;
            if (isSettingsMenu == false) {
                CheckTutorial();
                CheckOtherSide();
                CheckZoom();
                CheckSettings();
                CheckFireButton();
                CheckReloadButton();
                CheckColliders();
            }
            else {
                // The accessories submenu and the plain settings menu have separate button sets;
                // both can close the menu or return to gun selection.
                if (isAccessoriesMenu == true) {
                    CheckSilencer();
                    CheckKnife();
                    CheckSettings();
                    CheckCloseSettings();
                    CheckBackToGunSelection();
                } else {
                    CheckSlowMo();
                    CheckLimitedAmmo();
                    CheckThumbstick();
                    CheckCloseSettings();
                    CheckSettings();
                    CheckBackToGunSelection();
                }
            }
        }
        // Release ends the current touch. The tap counter stops any pending auto-fire,
        // bulletsFired resets the three-round count, and AutoFireHold opens a 0.11 s window in
        // which a new press keeps the old tap reference.
        if (Input.GetMouseButtonUp(0)) {
            if (firstTouch) {
                triggerTapReference += 1;
                triggerHeldDown = false;
                bulletsFired = 0;
                StartCoroutine(AutoFireHold());
                upX = (int)Input.mousePosition.x;
                upY = (int)Input.mousePosition.y;
                GUIFireButton.texture = fireButtonInactiveGUI;
                if (isSettingsMenu == false) {
                    if (userSliding == true) {
                        float spreadIntensity;
                        // The release volume grows with how far the slide was pulled. A pull of
                        // 0.04 gives 0.04 / 0.08 = 0.5 volume; anything past 0.08 plays at full
                        // volume.
                        spreadIntensity = slideReturnPosition - slideCalc;
                        spreadIntensity = Mathf.Clamp(spreadIntensity, 0, 0.08f);
                        spreadIntensity /= 0.08f;
                        userSliding = false;
                        audio.PlayOneShot(letGo, spreadIntensity);
                        topLock = false;
                        topLockOffset = 0;
                        // A round is chambered only if the slide reached its locked position
                        // during the pull. Example: ammo 30 gives chambered = true and ammo 29;
                        // ammo 0 leaves the chamber empty.
                        if (hammerSoundHasTriggered) {
                            if (ammo == 0) chambered = false;
                            if (ammo > 0) {
                                chambered = true;
                                ammo -= 1;
                                UpdateClip();
                                TutorialStep(3);
                            }
                        }
                        hammerSoundHasTriggered = false;
                        slideOffsetCalc = false;
                        Vector3 slidePosition = slide.transform.position;
                        slidePosition.x = slideReturnPosition;
                        slide.transform.position = slidePosition;
                    }
                    // Trigger position and the colliders disabled during a magazine drag are
                    // restored on every release, whether or not the slide moved.
                    triggerOffsetCalc = false;
                    triggerPulledBack = false;
                    Vector3 triggerPosition = trigger.transform.localPosition;
                    triggerPosition.x = triggerReturnPosition;
                    trigger.transform.localPosition = triggerPosition;
                    otherColliders.SetActiveRecursively(true);
                    magazineCollider.active = true;
                    // A magazine still attached after a drag snaps back to its seat, and its
                    // collider returns from the enlarged drag size to normal.
                    if (ammoControlTouched) {
                        if (ammoAttached) {
                            Vector3 ammoPosition = ammoTransform.localPosition;
                            ammoPosition.y = ammoCrateReturnPosition;
                            ammoTransform.localPosition = ammoPosition;
                        }
                        magazineBoxCollider.size = new Vector3(0.09f, 0.12f, 0.05f);
                    }
                    ammoControlTouched = false;
                }
            }
            else {
                // The first release after the scene starts only arms input through firstTouch and
                // does nothing else.
                firstTouch = true;
            }
        }
        // While held, SlideTouch raycasts every frame to move the slide or the magazine, unless a
        // menu is open or the gun is busy.
        if (Input.GetMouseButton(0) && firstTouch) {
            mouseX = (int)Input.mousePosition.x;
            mouseY = (int)Input.mousePosition.y;
            if (isSettingsMenu == false && !isBusy) StartCoroutine(SlideTouch());
        }
    }
    /// <summary>
    /// Returns to gun selection the same way as the Escape key, through the loading scene.
    /// </summary>
    public virtual void  CheckBackToGunSelection() {
        if (GUIControlSelectGun.guiTexture.HitTest(fingerPos)) {
            Time.timeScale = 1;
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }
    }
    public virtual void  CheckFireMode() {
    }
    /// <summary>
    /// Switches between full auto and three-round bursts; CheckAutoFire reads is3Round.
    /// </summary>
    public virtual void  ToggleFireMode() {
        audio.PlayOneShot(selectiveFireSound);
        if (is3Round) {
            is3Round = false;
            fireModeGUI.texture = autoFireTexture;
        }
        else {
            is3Round = true;
            fireModeGUI.texture = round3Texture;
        }
    }
    /// <summary>
    /// Taps during a zoom animation are ignored, so Zoom never runs twice at once.
    /// </summary>
    public virtual void  CheckZoom() {
        if (GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming) {
            StartCoroutine(Zoom());
            cameraControlScript.SetNavigate(false);
        }
    }
    /// <summary>
    /// Toggles the zoom. Zooming out steps the field of view 9→17 over 9 frames, then sets 18.25;
    /// zooming in steps 18.2→10.2 over 9 frames, then sets 9.175. Each wait is 0.016·slowMoFactor
    /// scaled seconds, which is the same real time in slow motion.
    /// </summary>
    public virtual IEnumerator  Zoom() {
        if (zoomedIn) {
            zooming = true;
            zoomedIn = false;
            cameraControlScript.zoomedIn = false;
            // The move pad stays visible after zooming out only when the silencer or knife is on;
            // otherwise it is hidden.
            if (!silenced && !knifeActive) cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
            else cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
            GUIZoomButton.texture = zoomButtonInactiveGUI;
            float fov = 9;
            while (fov < 18) {
                mainCamera.fieldOfView = fov;
                yield return new WaitForSeconds(0.016f * slowMoFactor);
                fov += 1;
            }
            mainCamera.fieldOfView = 18.25f;
            zooming = false;
        }
        else {
            // Zooming in turns the tutorial off first.
            if (isTutorialOn) ToggleTutorialObjects();
            zooming = true;
            zoomedIn = true;
            cameraControlScript.zoomedIn = true;
            cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
            GUIZoomButton.texture = zoomButtonActiveGUI;
            float fov = 18.2f;
            while (fov > 10) {
                mainCamera.fieldOfView = fov;
                // During zoom-in the camera is also eased sideways toward its zoomed position;
                // Update then keeps that x and eases only z.
                cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.1284743f, 0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
                yield return new WaitForSeconds(0.016f * slowMoFactor);
                fov -= 1;
            }
            mainCamera.fieldOfView = 9.175f;
            zooming = false;
        }
    }
    public virtual void  CheckSlowMo() {
        if (slowMoGUI.guiTexture.HitTest(fingerPos)) {
            SlowMo();
            cameraControlScript.SetNavigate(false);
        }
    }
    /// <summary>
    /// Toggles slow motion. The time scale and slowMoFactor change together, and the muzzle-flash
    /// animation, move pad, audio pitch, camera speed and shell frame delay are set to match.
    /// </summary>
    public virtual void  SlowMo() {
        if (isSlowMo) {
            audio.PlayOneShot(menuSound1);
            isSlowMo = false;
            newMuzzleAnimationScript.isSlowMo = false;
            cameraControlScript.moveTouchPad.slowMoFactor = 1;
            slowMoGUI.texture = fastMo2DTexture;
            audio.pitch = 1;
            Time.timeScale = 1;
            slowMoFactor = 1;
            cameraControlScript.speed = 1;
            animationFrameTime = 0.016f;
        }
        else {
            audio.PlayOneShot(menuSound2);
            isSlowMo = true;
            newMuzzleAnimationScript.isSlowMo = true;
            cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
            slowMoGUI.texture = slowMo2DTexture;
            // Time.timeScale 0.25 slows physics and scaled waits to a quarter speed; shell frames
            // drop to 0.010 scaled seconds, which is 0.04 real seconds each.
            Time.timeScale = 0.25f;
            slowMoFactor = 0.25f;
            audio.pitch = 0.75f;
            cameraControlScript.speed = 2;
            animationFrameTime = 0.010f;
        }
    }
    public virtual void  CheckLimitedAmmo() {
        if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos)) {
            LimitAmmo();
            cameraControlScript.SetNavigate(false);
        }
    }
    /// <summary>
    /// Toggles unlimited ammo; turning it on also refills the magazine to 30 and updates the
    /// indicator.
    /// </summary>
    public virtual void  LimitAmmo() {
        if (unlimitedAmmo == true) {
            audio.PlayOneShot(menuSound1);
            unlimitedAmmo = false;
            unlimitedAmmoGUI.texture = limitedAmmoTexture;
        }
        else {
            audio.PlayOneShot(menuSound2);
            unlimitedAmmo = true;
            unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
            ammo = 30;
            UpdateClip();
        }
    }
    public virtual void  CheckThumbstick() {
        if (thumbstickControlGUI.guiTexture.HitTest(fingerPos)) {
            SetThumbstick();
            cameraControlScript.SetNavigate(false);
        }
    }
    /// <summary>
    /// Flips the thumbstick direction and saves it as ±1 in PlayerPrefs, where Start reads it back
    /// on the next launch.
    /// </summary>
    public virtual void  SetThumbstick() {
        if (regularThumbstick) {
            audio.PlayOneShot(menuSound1);
            regularThumbstick = false;
            PlayerPrefs.SetFloat("thumbstickDirection", -1);
            cameraControlScript.thumbstickDirection = -1;
            thumbstickControlGUI.texture = invertedControlTexture;
        }
        else {
            audio.PlayOneShot(menuSound2);
            regularThumbstick = true;
            PlayerPrefs.SetFloat("thumbstickDirection", 1);
            cameraControlScript.thumbstickDirection = 1;
            thumbstickControlGUI.texture = regularControlTexture;
        }
    }
    public virtual void  CheckAccessories() {
    }
    /// <summary>
    /// Swaps the settings widgets for the accessories panel and marks the accessories submenu open,
    /// which changes the hit tests Update runs on a press.
    /// </summary>
    public virtual void  ChooseAccessories() {
        isAccessoriesMenu = true;
        audio.PlayOneShot(menuSound2);
        settingsMenuGUI.enabled = false;
        slowMoGUI.enabled = false;
        unlimitedAmmoGUI.enabled = false;
        thumbstickControlGUI.enabled = false;
        accessoriesMenuGUI.enabled = true;
        knifeAttachedGUI.enabled = true;
    }
    public virtual void  CheckSilencer() {
    }
    /// <summary>
    /// Toggles the silencer. Removing it while not zoomed hides the move pad and eases the camera
    /// back with ReturnCamera; attaching it flashes the pad.
    /// </summary>
    public virtual void  ToggleSilencer() {
        if (silenced == true) {
            silenced = false;
            cameraControlScript.silenced = false;
            audio.PlayOneShot(menuSound1);
            silencerAttachedGUI.texture = silencerDetachedTexture;
            knife.active = false;
            if (!zoomedIn && !zoomedOut) {
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
                StartCoroutine(ReturnCamera());
            }
        }
        else {
            silenced = true;
            cameraControlScript.silenced = true;
            audio.PlayOneShot(menuSound2);
            silencerAttachedGUI.texture = silencerAttachedTexture;
            knife.active = true;
            if (!zoomedIn && !zoomedOut) cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
        }
    }
    public virtual void  CheckKnife() {
    }
    /// <summary>
    /// Toggles the knife with the same camera and move-pad handling as the silencer.
    /// </summary>
    public virtual void  ToggleKnife() {
        if (knifeActive == true) {
            knifeActive = false;
            cameraControlScript.knifeActive = false;
            audio.PlayOneShot(menuSound1);
            knifeAttachedGUI.texture = silencerDetachedTexture;
            knife.active = false;
            if (!zoomedIn && !zoomedOut) {
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
                StartCoroutine(ReturnCamera());
            }
        }
        else {
            knifeActive = true;
            cameraControlScript.knifeActive = true;
            audio.PlayOneShot(menuSound2);
            knifeAttachedGUI.texture = silencerAttachedTexture;
            knife.active = true;
            if (!zoomedIn && !zoomedOut) cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
        }
    }
    /// <summary>
    /// Eases the camera toward rest over 31 steps of 0.016·slowMoFactor seconds.
    /// </summary>
    public virtual IEnumerator  ReturnCamera() {
        for (int i = 1; i < 32; i++) {
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, 0, viewDifferentOffset), Time.deltaTime * 25);
            yield return new WaitForSeconds(0.016f * slowMoFactor);
        }
    }
    /// <summary>
    /// A tap on the other-side button starts the side switch.
    /// </summary>
    public virtual void  CheckOtherSide() {
        if (otherSideGUI.guiTexture.HitTest(fingerPos)) StartCoroutine(ToggleOtherSide());
    }
    /// <summary>
    /// Switches sides in two stages. First an intermediate offset (1.72 back, 0.175 up) lets Update
    /// move the camera away. After 0.25 s scaled, it swaps which gun parts render, mirrors the clip
    /// indicator and hints, turns the camera 180° or back to 0°, and sets the final offset (3.36 or
    /// 0).
    /// </summary>
    public virtual IEnumerator  ToggleOtherSide() {
        if (viewNormal) {
            viewNormal = false;
            viewDifferentOffset = 1.72f;
            viewHeightJumpOffset = 0.175f;
            yield return new WaitForSeconds(0.25f * slowMoFactor);
            gunBody.renderer.enabled = false;
            innerSpring.renderer.enabled = false;
            innerSpringOtherSide.renderer.enabled = true;
            innerBarrel.renderer.enabled = false;
            slide.renderer.enabled = false;
            slideOtherSide.renderer.enabled = true;
            slideHandleOtherSide.renderer.enabled = true;
            chamber.renderer.enabled = false;
            gunBack.renderer.enabled = true;
            // Negative x scale mirrors the clip indicator so it reads correctly from the reversed
            // camera.
            clipIndicator.transform.localScale = new Vector3(-0.0875f, 0.2604f, 1);
            if (needsBump) clipIndicator.texture = ammoBumpReverse;
            if (isTutorialOn) TutorialStep(tutorialStep);
            Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
            cameraAngles.y = 180;
            mainCamera.transform.localEulerAngles = cameraAngles;
            viewDifferentOffset = 3.36f;
            viewHeightJumpOffset = 0;
        }
        else {
            viewNormal = true;
            viewDifferentOffset = 1.72f;
            viewHeightJumpOffset = 0.175f;
            yield return new WaitForSeconds(0.25f * slowMoFactor);
            gunBody.renderer.enabled = true;
            innerSpring.renderer.enabled = true;
            innerSpringOtherSide.renderer.enabled = false;
            innerBarrel.renderer.enabled = true;
            slide.renderer.enabled = true;
            slideOtherSide.renderer.enabled = false;
            slideHandleOtherSide.renderer.enabled = false;
            chamber.renderer.enabled = true;
            gunBack.renderer.enabled = false;
            if (needsBump) clipIndicator.texture = ammoBump;
            clipIndicator.transform.localScale = new Vector3(0.0875f, 0.2604f, 1);
            if (isTutorialOn) TutorialStep(tutorialStep);
            Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
            cameraAngles.y = 0;
            mainCamera.transform.localEulerAngles = cameraAngles;
            viewDifferentOffset = 0;
            viewHeightJumpOffset = 0;
        }
    }
    /// <summary>
    /// Opens settings only from the main view and when not busy.
    /// </summary>
    public virtual void  CheckSettings() {
        if (GUISettingsButton.guiTexture.HitTest(fingerPos) && isSettingsMenu == false && isBusy == false) StartCoroutine(ToggleSettings());
    }
    /// <summary>
    /// Opens or closes the settings or accessories menu. StartCoroutine runs this body right away
    /// up to the yield, so isSettingsMenu changes within the same press. isBusy stays true until
    /// the next frame, so CheckSettings, which runs later in the same press, cannot reopen a menu
    /// that was just closed.
    /// </summary>
    public virtual IEnumerator  ToggleSettings() {
        isBusy = true;
        if (isSettingsMenu == true) {
            if (isAccessoriesMenu == true) {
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
            unlimitedAmmoGUI.enabled = true;
            thumbstickControlGUI.enabled = true;
            // Opening settings also turns the tutorial off.
            if (isTutorialOn) ToggleTutorialObjects();
        }
        yield return null;
        isBusy = false;
    }
    /// <summary>
    /// A press anywhere outside the settings panel, other than on the gun-selection button, closes
    /// the menu.
    /// </summary>
    public virtual void  CheckCloseSettings() {
        if (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu == true && !GUIControlSelectGun.guiTexture.HitTest(fingerPos)) StartCoroutine(ToggleSettings());
    }
    public virtual void  CheckTutorial() {
        if (GUITutorialButton.guiTexture.HitTest(fingerPos)) ToggleTutorialObjects();
    }
    /// <summary>
    /// Toggles the tutorial. Turning it on cancels slow motion, undoes zoom or detaches the
    /// silencer as the branches below select, and shows the current step's hints. Turning it off
    /// hides the text and arrow and fades out any visible hint.
    /// </summary>
    public virtual void  ToggleTutorialObjects() {
        if (isTutorialOn == false) {
            if (isSlowMo) SlowMo();
            GUITutorialButton.texture = tutorialButtonActiveGUI;
            isTutorialOn = true;
            tutorialText.enabled = true;
            if (silenced) {
                if (zoomedOut) ToggleSilencer();
                else if (zoomedIn) StartCoroutine(Zoom());
            }
            else {
                if (zoomedIn) StartCoroutine(Zoom());
            }
            TutorialStep(tutorialStep);
        }
        else {
            isTutorialOn = false;
            tutorialText.enabled = false;
            TutorialArrow.enabled = false;
            GUITutorialButton.texture = tutorialButtonInactiveGUI;
            if (TutorialTrigger.enabled) StartCoroutine(FadeOut(TutorialTrigger));
            if (TutorialSlide.enabled) StartCoroutine(FadeOut(TutorialSlide));
        }
    }
    /// <summary>
    /// Eases the arrow toward arrowDestination at deltaTime·4/slowMoFactor per step while the
    /// tutorial is on and still at step 1. arrowAnimating keeps TutorialStep from starting a second
    /// loop.
    /// </summary>
    public virtual IEnumerator  AnimateArrow() {
        TutorialArrow.enabled = true;
        Transform arrowTransform = TutorialArrow.transform;
        arrowAnimating = true;
        while (tutorialStep == 1 && isTutorialOn == true) {
            float moveX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
            Vector3 arrowPosition = arrowTransform.position;
            arrowPosition.x = moveX;
            arrowTransform.position = arrowPosition;
            yield return new WaitForSeconds(0.016f);
        }
        arrowAnimating = false;
    }
    /// <summary>
    /// Pressing the fire button takes a fresh tap reference unless it comes within 0.11 s of the
    /// last release, then fires if the gun is idle.
    /// </summary>
    public virtual void  CheckFireButton() {
        if (GUIFireButton.guiTexture.HitTest(fingerPos)) {
            if (autoFireHold == false) currentTapReference = triggerTapReference;
            triggerHeldDown = true;
            GUIFireButton.texture = fireButtonActiveGUI;
            if (isBusy == false && isFiring == false) FireFromButton();
        }
    }
    /// <summary>
    /// Fires the chambered round and starts the auto-fire timer; with nothing chambered it clicks,
    /// or stabs with the bayonet when the knife is active.
    /// </summary>
    public virtual void  FireFromButton() {
        if (!isBusy) {
            if (chambered) {
                FireGun();
                StartCoroutine(ConstantFireTimer());
                // With the magazine empty this shot empties the chamber; otherwise the magazine
                // feeds the next round, as when ammo goes 30→29 while the gun stays chambered.
                if (ammo == 0) chambered = false;
                if (ammo > 0) {
                    ammo -= 1;
                    UpdateClip();
                }
                // With unlimited ammo and a pending bump, the chamber is cleared after the shot.
                if (unlimitedAmmo && needsBump) chambered = false;
                StartCoroutine(triggerHold());
            } else if (!knifeActive) audio.PlayOneShot(emptyClick);
            else StartCoroutine(FireBayonet());
        }
    }
    /// <summary>
    /// Marks the 0.11 s after a release, during which a new press keeps the old tap reference and
    /// so cannot continue auto-fire.
    /// </summary>
    public virtual IEnumerator  AutoFireHold() {
        autoFireHold = true;
        yield return new WaitForSeconds(0.11f);
        autoFireHold = false;
    }
    /// <summary>
    /// Re-fires every 0.066 s, about 15 shots a second, for as long as the same touch is held.
    /// </summary>
    public virtual IEnumerator  ConstantFireTimer() {
        yield return new WaitForSeconds(0.066f);
        if (triggerTapReference == currentTapReference) CheckAutoFire();
    }
    /// <summary>
    /// Fires the next automatic shot. In three-round mode the chain stops at three: the first shot
    /// sets bulletsFired to 1, the next to 2 and schedules again, and the third reaches 3 and
    /// schedules nothing.
    /// </summary>
    public virtual void  CheckAutoFire() {
        if (triggerHeldDown) {
            if (chambered) {
                FireGun();
                if (is3Round) {
                    if (bulletsFired < 3) {
                        StartCoroutine(ConstantFireTimer());
                    }
                }
                else StartCoroutine(ConstantFireTimer());
                if (ammo == 0) chambered = false;
                if (ammo > 0) {
                    ammo -= 1;
                    UpdateClip();
                }
                if (unlimitedAmmo && needsBump) chambered = false;
            } else {
                // An empty chamber clicks and starts no further timer, so the click plays once per
                // burst.
                audio.PlayOneShot(emptyClick);
            }
        }
    }
    /// <summary>
    /// Reloads normally, or performs the bump refill when one is pending.
    /// </summary>
    public virtual void  CheckReloadButton() {
        if (GUIControlReload.guiTexture.HitTest(fingerPos)) {
            if (needsBump == false) {
                cameraControlScript.SetNavigate(false);
                StartCoroutine(Reload());
            }
            else {
                needsBump = false;
                StartCoroutine(Bump());
            }
        }
    }
    /// <summary>
    /// The magazine is emptied at once, unless the reload is refused because the gun is busy or
    /// firing.
    /// </summary>
    public virtual IEnumerator  Reload() {
        if (isBusy == false && isFiring == false) {
            // isBusy blocks firing, sliding and settings for the roughly 1.25 s the animations
            // take.
            isBusy = true;
            ammo = 0;
            // When a replacement magazine is already on screen the old one is gone, so the
            // clip-out step is skipped.
            if (!newAmmoOnScreen) {
                audio.PlayOneShot(reload1);
                gunBody.animation.Rewind("ClipOut");
                gunBody.animation.Play("ClipOut");
                yield return new WaitForSeconds(0.8f);
            }
            gunBody.animation.Rewind("ClipIn");
            gunBody.animation.Play("ClipIn");
            yield return new WaitForSeconds(0.45f);
            audio.PlayOneShot(reload2);
            clipFull.active = true;
            isBusy = false;
            ammo = 30;
            // The tutorial returns to pulling the slide (step 1) when nothing is chambered, or to
            // firing (step 3) when a round is chambered.
            if (chambered == false)TutorialStep(1);
            else TutorialStep(3);
            UpdateClip();
            newAmmoOnScreen = false;
            ammoNeedsGuiding = false;
            ammoAttached = true;
            ammoOnscreen = true;
        }
    }
    /// <summary>
    /// Shows a replacement magazine 0.5 s after the old one drops. Setting newAmmoOnScreen makes
    /// Update and SlideTouch treat ammoTransform as the new magazine.
    /// </summary>
    public virtual IEnumerator  GetNewAmmo() {
        gettingAmmo = true;
        audio.PlayOneShot(reload3);
        clipIndicator.enabled = true;
        yield return new WaitForSeconds(0.5f);
        gunBody.animation.Play("ClipAppear");
        newAmmoOnScreen = true;
        ammoNeedsGuiding = true;
        gettingAmmo = false;
    }
    /// <summary>
    /// Refills the magazine to 30 at once and plays the bump animation; topLock selects the
    /// variant.
    /// </summary>
    public virtual IEnumerator  Bump() {
        ammo = 30;
        UpdateClip();
        audio.PlayOneShot(reload3);
        if (!topLock) {
            gunBody.animation.Rewind("Bump");
            gunBody.animation.Play("Bump");
        }
        else {
            gunBody.animation.Rewind("BumpToplock");
            gunBody.animation.Play("BumpToplock");
        }
        yield return new WaitForSeconds(0.3f);
    }
    /// <summary>
    /// Raycasts up to 5 units from the touch point to find gun parts. It does nothing while a shot
    /// is in its 0.2 s hold.
    /// </summary>
    public virtual void  CheckColliders() {
        if (isFiring == false) {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(ray, out hit, 5)) {
                // Pulling the trigger fires the same way as the fire button, but with no bayonet
                // fallback, and it also stops camera navigation.
                if (hit.collider.name == "TriggerControl") {
                    if (autoFireHold == false) currentTapReference = triggerTapReference;
                    triggerHeldDown = true;
                    cameraControlScript.SetNavigate(false);
                    if (!isBusy) {
                        if (chambered) {
                            FireGun();
                            StartCoroutine(ConstantFireTimer());
                            if (ammo == 0) chambered = false;
                            if (ammo > 0) {
                                ammo -= 1;
                                UpdateClip();
                            }
                            if (unlimitedAmmo && needsBump) chambered = false;
                            StartCoroutine(triggerHold());
                        } else {
                            audio.PlayOneShot(emptyClick);
                        }
                    }
                }
                // Tapping the selector switches between auto and three-round modes.
                if (hit.collider.name == "AutoFireControl") ToggleFireMode();
            }
        }
    }
    /// <summary>
    /// Plays one shot: recoil animation, shell ejection, flash or silenced sound, and bulletsFired
    /// increased for burst counting.
    /// </summary>
    public virtual void  FireGun() {
        if (isTutorialOn && !firstBulletFired) {
            firstBulletFired = false;
            StartCoroutine(FadeOut(TutorialTrigger));
        }
        // Callers reduce ammo after FireGun, so ammo 0 here means the last round is being fired,
        // and the tutorial moves to step 4.
        if (ammo == 0) TutorialStep(4);
        gunBody.animation.Rewind("Fire");
        gunBody.animation.Play("Fire");
        StartCoroutine(EjectShell());
        Flash();
        bulletsFired += 1;
    }
    /// <summary>
    /// Stabs with the bayonet, keeping the gun busy for 0.85 s, with the whoosh sound 0.35 s in.
    /// </summary>
    public virtual IEnumerator  FireBayonet() {
        isBusy = true;
        gunBody.animation.Rewind("FireBayonet");
        gunBody.animation.Play("FireBayonet");
        yield return new WaitForSeconds(0.35f);
        audio.PlayOneShot(whoosh);
        yield return new WaitForSeconds(0.5f);
        isBusy = false;
    }
    /// <summary>
    /// Ejects a shell from the pool of eight with a random slow or fast spin, then after a delay
    /// plays a casing sound on the next shell audio source in turn.
    /// </summary>
    public virtual IEnumerator  EjectShell() {
        GameObject ejectedShell = null;
        int shellIndex = ejectShellReference;
        if (shellIndex == 1) ejectedShell = shell1;
        else if (shellIndex == 2)  ejectedShell = shell2;
        else if (shellIndex == 3)  ejectedShell = shell3;
        else if (shellIndex == 4)  ejectedShell = shell4;
        else if (shellIndex == 5)  ejectedShell = shell5;
        else if (shellIndex == 6)  ejectedShell = shell6;
        else if (shellIndex == 7)  ejectedShell = shell7;
        else if (shellIndex == 8)  ejectedShell = shell8;
        ejectedShell.active = true;
        ejectedShell.animation.Rewind("Eject");
        ejectedShell.animation.Play("Eject");
        int randomShellSpeed = UnityEngine.Random.Range(0, 2);
        if (randomShellSpeed == 0) StartCoroutine(ShellSpinSlow(ejectedShell));
        else StartCoroutine(ShellSpinFast(ejectedShell));
        float waitTime = 0.6f + ejectShellReference / 10;
        // Wraps the index over 1 to 8: 8 % 8 + 1 = 1, and 3 % 8 + 1 = 4.
        ejectShellReference %= 8;
        ejectShellReference += 1;
        yield return new WaitForSeconds(waitTime);
        shellSoundMaker[shellSoundEmitter].Stop();
        shellSoundMaker[shellSoundEmitter].Play();
        shellSoundEmitter++;
        if (shellSoundEmitter == shellSoundMaker.Length) shellSoundEmitter = 0;
    }
    /// <summary>
    /// Steps the shell texture through columns 0.125·i for i = 1 to 7 and eight rows 0.0625 apart,
    /// 56 frames in all, each held for animationFrameTime.
    /// </summary>
    public virtual IEnumerator  ShellSpinSlow(GameObject shell) {
        yield return new WaitForSeconds(0.02f);
        for (int i = 1; i < 8; i++) {
            shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0));
            yield return new WaitForSeconds(animationFrameTime);
            shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.0625f));
            yield return new WaitForSeconds(animationFrameTime);
            shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.125f));
            yield return new WaitForSeconds(animationFrameTime);
            shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.1875f));
            yield return new WaitForSeconds(animationFrameTime);
        }
        for (int i = 1; i < 8; i++) {
            shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.25f));
            yield return new WaitForSeconds(animationFrameTime);
            shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.3125f));
            yield return new WaitForSeconds(animationFrameTime);
            shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.375f));
            yield return new WaitForSeconds(animationFrameTime);
            shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.4375f));
            yield return new WaitForSeconds(animationFrameTime);
        }
    }
    /// <summary>
    /// Covers the same columns but only every other row, repeated twice, also 56 frames; the larger
    /// jumps between images make the spin look faster.
    /// </summary>
    public virtual IEnumerator  ShellSpinFast(GameObject shell) {
        for (int loops = 0; loops < 2; loops++) {
            for (int i = 1; i < 8; i++) {
                shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0));
                yield return new WaitForSeconds(animationFrameTime);
                shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.125f));
                yield return new WaitForSeconds(animationFrameTime);
            }
            for (int i = 1; i < 8; i++) {
                shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.25f));
                yield return new WaitForSeconds(animationFrameTime);
                shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.375f));
                yield return new WaitForSeconds(animationFrameTime);
            }
        }
    }
    /// <summary>
    /// Shows the indicator image for counts 0 to 30; any other count leaves the image unchanged.
    /// </summary>
    public virtual void  UpdateClip() {
        int ammoCount = ammo;
        if (ammoCount == 0) clipIndicator.texture = ammo0;
        else if (ammoCount == 1)  {
            clipIndicator.texture = ammo1;
            // With unlimited ammo, reaching one round resets the count to 30 while the one-round
            // image stays until the next update; the next shot then shows 29.
            if (unlimitedAmmo) ammo = 30;
        }
        else if (ammoCount == 2)  clipIndicator.texture = ammo2;
        else if (ammoCount == 3)  clipIndicator.texture = ammo3;
        else if (ammoCount == 4)  clipIndicator.texture = ammo4;
        else if (ammoCount == 5)  clipIndicator.texture = ammo5;
        else if (ammoCount == 6)  clipIndicator.texture = ammo6;
        else if (ammoCount == 7)  clipIndicator.texture = ammo7;
        else if (ammoCount == 8)  clipIndicator.texture = ammo8;
        else if (ammoCount == 9)  clipIndicator.texture = ammo9;
        else if (ammoCount == 10)  clipIndicator.texture = ammo10;
        else if (ammoCount == 11)  clipIndicator.texture = ammo11;
        else if (ammoCount == 12)  clipIndicator.texture = ammo12;
        else if (ammoCount == 13)  clipIndicator.texture = ammo13;
        else if (ammoCount == 14)  clipIndicator.texture = ammo14;
        else if (ammoCount == 15)  clipIndicator.texture = ammo15;
        else if (ammoCount == 16)  clipIndicator.texture = ammo16;
        else if (ammoCount == 17)  clipIndicator.texture = ammo17;
        else if (ammoCount == 18)  clipIndicator.texture = ammo18;
        else if (ammoCount == 19)  clipIndicator.texture = ammo19;
        else if (ammoCount == 20)  clipIndicator.texture = ammo20;
        else if (ammoCount == 21)  clipIndicator.texture = ammo21;
        else if (ammoCount == 22)  clipIndicator.texture = ammo22;
        else if (ammoCount == 23)  clipIndicator.texture = ammo23;
        else if (ammoCount == 24)  clipIndicator.texture = ammo24;
        else if (ammoCount == 25)  clipIndicator.texture = ammo25;
        else if (ammoCount == 26)  clipIndicator.texture = ammo26;
        else if (ammoCount == 27)  clipIndicator.texture = ammo27;
        else if (ammoCount == 28)  clipIndicator.texture = ammo28;
        else if (ammoCount == 29)  clipIndicator.texture = ammo29;
        else if (ammoCount == 30)  clipIndicator.texture = ammo30;
    }
    /// <summary>
    /// A silenced shot plays its sound as a one-shot with no flash. Otherwise it restarts the
    /// muzzle-flash animation and plays the shot on the next source in soundMaker.
    /// </summary>
    public virtual void  Flash() {
        if (silenced) {
            audio.PlayOneShot(silencedGunShot);
        }
        else {
            newMuzzleFlash.active = true;
            newMuzzleAnimationScript.animationIndex = 0;
            // Restarting the current source and then advancing the index cycles the sources 0, 1,
            // 2, …, back to 0.
            soundMaker[soundEmitter].Stop();
            soundMaker[soundEmitter].Play();
            soundEmitter++;
            if (soundEmitter == soundMaker.Length) soundEmitter = 0;
        }
    }
    /// <summary>
    /// Ejects the chambered cartridge when the slide is racked. It uses the bullet pool but the
    /// same shared ejectShellReference counter, and plays shellEmpty after the delay.
    /// </summary>
    public virtual IEnumerator  EjectBullet() {
        GameObject ejectedShell = null;
        int bulletIndex = ejectShellReference;
        if (bulletIndex == 1) ejectedShell = bullet1;
        else if (bulletIndex == 2)  ejectedShell = bullet2;
        else if (bulletIndex == 3)  ejectedShell = bullet3;
        else if (bulletIndex == 4)  ejectedShell = bullet4;
        else if (bulletIndex == 5)  ejectedShell = bullet5;
        else if (bulletIndex == 6)  ejectedShell = bullet6;
        else if (bulletIndex == 7)  ejectedShell = bullet7;
        else if (bulletIndex == 8)  ejectedShell = bullet8;
        ejectedShell.active = true;
        ejectedShell.animation.Rewind("Eject");
        ejectedShell.animation.Play("Eject");
        int randomShellSpeed = UnityEngine.Random.Range(0, 2);
        if (randomShellSpeed == 0) StartCoroutine(ShellSpinSlow(ejectedShell));
        else StartCoroutine(ShellSpinFast(ejectedShell));
        float waitTime = 0.6f + ejectShellReference / 10;
        ejectShellReference %= 8;
        ejectShellReference += 1;
        yield return new WaitForSeconds(waitTime);
        audio.PlayOneShot(shellEmpty);
    }
    /// <summary>
    /// Keeps isFiring true for 0.2 s after a shot, which blocks trigger raycasts, reloads, shake
    /// fire and ejection during a slide pull.
    /// </summary>
    public virtual IEnumerator  triggerHold() {
        isFiring = true;
        yield return new WaitForSeconds(0.2f);
        isFiring = false;
    }
    public virtual void  CheckSlide() {
    }
    public virtual void  ToggleFilteredTexture() {
    }
    /// <summary>
    /// Runs on every held frame. A hit on the slide drags it between 0.0331 and its rest x.
    /// Example: if the rest x were 0.1 and the pull began at hit x 0.5, a finger at 0.45 gives
    /// slideCalc 0.05, which is inside the range, so the slide moves there.
    /// </summary>
    public virtual IEnumerator  SlideTouch() {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(ray, out hit, 5)) {
            if (hit.collider.name == "SlideControl") {
                cameraControlScript.SetNavigate(false);
                // The pull's starting hit x is recorded once per pull and cleared on release.
                if (!slideOffsetCalc) {
                    slideOffset = hit.point.x;
                    slideOffsetCalc = true;
                }
                slideCalc = slideReturnPosition + hit.point.x - slideOffset;
                if (slideCalc > 0.0331f && slideCalc < slideReturnPosition) {
                    Vector3 slidePosition = slide.transform.position;
                    slidePosition.x = slideCalc;
                    slide.transform.position = slidePosition;
                }
                userSliding = true;
                gunBody.animation.wrapMode = WrapMode.Once;
            }
            // Once a magazine drag has started it continues even if the ray hits another collider.
            // Disabling the other colliders and enlarging this one keeps the finger from being
            // picked up by the trigger or slide mid-drag.
            if (hit.collider.name == "MagazineControl" || ammoControlTouched) {
                if (!ammoControlTouched) {
                    ammoControlTouched = true;
                    ammoControlOriginalPosition = hit.point.y;
                    ammoControlOriginalPositionX = hit.point.x;
                    otherColliders.SetActiveRecursively(false);
                    if (newAmmoOnScreen) newAmmoTouchedOnce = true;
                    magazineBoxCollider.size = new Vector3(0.3f, 0.3f, 0.05f);
                }
                ammoControlCurrentPosition = hit.point.y;
                ammoControlCurrentPositionX = hit.point.x;
                // Hit offsets are scaled by 10 into magazine local units, with x reversed.
                // Example: dragging 0.03 down gives −0.3.
                ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10;
                ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX) * -10;
                if (ammoAttached) {
                    // A seated magazine follows the finger downward only; pulling it more than
                    // 0.25 local units down (0.025 in hit space) detaches it and empties the
                    // magazine count.
                    if (ammoControlOffset <= 0) {
                        Vector3 magazinePosition = ammoTransform.localPosition;
                        magazinePosition.y = ammoCrateReturnPosition + ammoControlOffset;
                        ammoTransform.localPosition = magazinePosition;
                    }
                    if (ammoControlOffset < -0.25f && ammoAttached) {
                        ammoAttached = false;
                        ammo = 0;
                        audio.PlayOneShot(reload1);
                    }
                } else {
                    // A detached magazine still on screen follows the finger vertically until
                    // released, after which Update lets it fall.
                    if (ammoOnscreen) {
                        Vector3 magazinePosition = ammoTransform.localPosition;
                        magazinePosition.y = ammoCrateReturnPosition + ammoControlOffset;
                        ammoTransform.localPosition = magazinePosition;
                    }
                    if (newAmmoOnScreen) {
                        // A replacement magazine follows the finger in both axes from its start
                        // point; entering the window x −1.8 to −1.3, y −1.99 to −1.52 seats it,
                        // fills it to 30 and restores the attached state.
                        ammoTransform.localPosition = newAmmoReturnPosition + new Vector3(ammoControlOffsetX, ammoControlOffset, 0);
                        var ammoPosition = ammoTransform.localPosition;
                        if (ammoPosition.x > -1.8f && ammoPosition.x < -1.3f && ammoPosition.y < -1.52f && ammoPosition.y > -1.99f && !ammoAttached) {
                            audio.PlayOneShot(reload2);
                            gunBody.animation.Play("InsertClip");
                            ammo = 30;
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
                gunBody.animation.wrapMode = WrapMode.Once;
            }
        }
    }
    /// <summary>
    /// Stores the step and updates the tutorial text and hints. Step 1 places the slide hint and
    /// arrow for the current side (a negative x scale mirrors the arrow) and starts the arrow
    /// animation. Step 2 fades those out, step 3 shows the trigger hint, and steps 4 and 5 change
    /// only the text. Other values change only tutorialStep.
    /// </summary>
    public virtual void  TutorialStep(int newStep) {
        tutorialStep = newStep;
        int step = tutorialStep;
        if (step == 1) {
            tutorialText.texture = tutorialStep1;
            if (viewNormal) {
                TutorialSlide.transform.position = new Vector3(0.714f, 0.666f, 1);
                TutorialArrow.transform.position = new Vector3(0.697f, 0.581f, 1);
                float arrowScale = 0.0652f;
                Vector3 arrowLocalScale = TutorialArrow.transform.localScale;
                arrowLocalScale.x = arrowScale;
                TutorialArrow.transform.localScale = arrowLocalScale;
                arrowDestination = 0.37f;
            }
            else {
                TutorialSlide.transform.position = new Vector3(0.275f, 0.671f, 1);
                TutorialArrow.transform.position = new Vector3(0.214f, 0.581f, 1);
                float arrowScale = -0.0652f;
                Vector3 arrowLocalScale = TutorialArrow.transform.localScale;
                arrowLocalScale.x = arrowScale;
                TutorialArrow.transform.localScale = arrowLocalScale;
                arrowDestination = 0.45f;
            }
            if (isTutorialOn) {
                if (!TutorialSlide.enabled) StartCoroutine(FadeIn(TutorialSlide));
                if (!TutorialArrow.enabled) StartCoroutine(FadeIn(TutorialArrow));
                if (!arrowAnimating) StartCoroutine(AnimateArrow());
            }
        }
        else if (step == 2) {
            tutorialText.texture = tutorialStep2;
            if (isTutorialOn) {
                if (TutorialArrow.enabled) StartCoroutine(FadeOut(TutorialArrow));
                if (TutorialSlide.enabled) StartCoroutine(FadeOut(TutorialSlide));
            }
        }
        else if (step == 3) {
            tutorialText.texture = tutorialStep3;
            if (viewNormal) TutorialTrigger.transform.position = new Vector3(0.549f, 0.49f, 1);
            else TutorialTrigger.transform.position = new Vector3(0.442f, 0.49f, 1);
            if (isTutorialOn && !TutorialTrigger.enabled) StartCoroutine(FadeIn(TutorialTrigger));
        }
        else if (step == 4)  tutorialText.texture = tutorialStep4;
        else if (step == 5)  tutorialText.texture = tutorialStep5;
    }
    /// <summary>
    /// Enables the element at alpha 0, raises alpha by 0.025 per frame for 20 frames, then sets it
    /// to exactly 0.5.
    /// </summary>
    public virtual IEnumerator  FadeIn(GUITexture fadeIn) {
        Color startColor = fadeIn.color;
        startColor.a = 0;
        fadeIn.color = startColor;
        fadeIn.enabled = true;
        for (float f = 0; f < 0.5f; f += 0.025f) {
            var c = fadeIn.color;
            c.a = f;
            fadeIn.color = c;
            yield return null;
        }
        Color endColor = fadeIn.color;
        endColor.a = 0.5f;
        fadeIn.color = endColor;
    }
    /// <summary>
    /// Lowers alpha from 0.5 by 0.025 per frame, disables the element, and resets alpha to 0.5 so a
    /// later plain enable shows it at the usual level.
    /// </summary>
    public virtual IEnumerator  FadeOut(GUITexture fadeOut) {
        for (float f = 0.5f; f > 0; f -= 0.025f) {
            var c = fadeOut.color;
            c.a = f;
            fadeOut.color = c;
            yield return null;
        }
        fadeOut.enabled = false;
        Color endColor = fadeOut.color;
        endColor.a = 0.5f;
        fadeOut.color = endColor;
    }
    /// <summary>
    /// Finds the camera-control and muzzle-animation components that other methods use, and hides
    /// the muzzle flash until a shot enables it.
    /// </summary>
    public virtual void  Main() {
        cameraControlScript = (Tar21CameraControl)mainCamera.GetComponent(typeof(Tar21CameraControl));
        newMuzzleAnimationScript = (AnimatedTextureUV)newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV));
        newMuzzleFlash.active = false;
    }
}
