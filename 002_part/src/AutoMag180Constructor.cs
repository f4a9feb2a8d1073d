/*
 * Drives an interactive handgun model in which touches on GUI buttons and on named 3D colliders
 * change a shared set of flags and the magazine count. The main flags are chambered, isCocked,
 * safetyOn, decockerUp, topLock, needsBump, isBusy and isFiring, and together with the count they
 * decide which animations, sounds and coroutines run. Each frame, Update eases the camera toward
 * the target of its zoom state. On a press it routes to the Check methods for either the gun view
 * or the settings menu, while held it passes drags of the slide, trigger and hammer to SlideTouch,
 * and on release it settles the slide and trigger. Shots go through FireFromButton, CheckColliders
 * or SlideTouch, which each start PrepFireGun, take a round and start triggerHold. Reload empties
 * the magazine until Bump seats a full one, and FixedUpdate turns a sharp shake into a shot or a
 * Bump.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AutoMag180Constructor : MonoBehaviour
{
    /// <summary>
    /// Hosts the animation clips this class plays by name: HammerBack, HammerForward, SlideReturn,
    /// Fire, FireLock, Reload, ReloadToplock, Bump, BumpToplock and idle.
    /// </summary>
    public GameObject gunBody;
    public GameObject gunFront;
    /// <summary>
    /// gunBack and slideOtherSide are shown only while the camera views the far side, and gunFront
    /// and slide only on the near side, as swapped by ToggleOtherSide.
    /// </summary>
    public GameObject gunBack;
    public GameObject slideOtherSide;
    public GameObject slide;
    public GameObject trigger;
    public GameObject innerBarrel;
    public GameObject barrel;
    public GameObject barrelOtherSide;
    public GameObject magazineBullet;
    /// <summary>
    /// Round drawn in the ejection port; EjectShell and EjectBullet hide it, and FireGun or
    /// ReturnSlide show it again.
    /// </summary>
    public GameObject ejectionBullet;
    public GameObject clipRelease;
    public GameObject safetyNormal;
    public GameObject safetySwitched;
    /// <summary>
    /// Six shell objects reused in turn by EjectShell; ejectShellReference picks the next one, so
    /// up to six can be animating at once.
    /// </summary>
    public GameObject ejectShell1;
    public GameObject ejectShell2;
    public GameObject ejectShell3;
    public GameObject ejectShell4;
    public GameObject ejectShell5;
    public GameObject ejectShell6;
    /// <summary>
    /// Six unfired rounds reused in turn by EjectBullet when a chambered round is racked out.
    /// </summary>
    public GameObject ejectBullet1;
    public GameObject ejectBullet2;
    public GameObject ejectBullet3;
    public GameObject ejectBullet4;
    public GameObject ejectBullet5;
    public GameObject ejectBullet6;
    public GameObject railing;
    public GameObject railingOtherSide;
    /// <summary>
    /// Both control colliders are deactivated when a slide drag begins, so later raycasts in that
    /// drag skip them, and are reactivated when the slide returns or is released.
    /// </summary>
    public GameObject decockerControlCollider;
    public GameObject hammerControlCollider;
    /// <summary>
    /// Reparented under slide in Start so the slide's touch collider follows the slide as it is
    /// dragged.
    /// </summary>
    public GameObject slideCollider;
    public GameObject bulletEject;
    /// <summary>
    /// Deactivated while the magazine is out or the chamber is emptied, and reactivated by Reload;
    /// ReturnSlide shows its renderer only when ammo remains.
    /// </summary>
    public GameObject bulletLoad;
    public GameObject boltHandle;
    public GameObject boltHandleOtherSide;
    public GameObject TouchPad;
    /// <summary>
    /// Reparented under gunFront in Start; Flash activates it and restarts its animation on each
    /// unsilenced shot.
    /// </summary>
    public GameObject newMuzzleFlash;
    public GameObject clipFull;
    public GameObject magazineOtherSide;
    public Camera mainCamera;
    /// <summary>
    /// False until the first Update call sets it, so no input is handled on that first frame; every
    /// pointer and key branch in Update requires it.
    /// </summary>
    public bool firstTouch = false;
    /// <summary>
    /// Pointer position captured on press; every GUI HitTest in the Check methods uses this stored
    /// value, not the live position.
    /// </summary>
    private Vector3 fingerPos;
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
    public GUITexture GUIPanelBottom;
    public GUITexture GUIOtherSide;
    public GUITexture slowMoGUI;
    public Texture2D slowMo2DTexture;
    public Texture2D fastMo2DTexture;
    public GUITexture unlimitedAmmoGUI;
    public Texture2D unlimitedAmmoTexture;
    public Texture2D limitedAmmoTexture;
    public GUITexture thumbstickControlGUI;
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
    /// <summary>
    /// Current tutorial step, 1 to 6, set by TutorialStep; ToggleOtherSide and
    /// ToggleTutorialObjects replay it to reposition the hints.
    /// </summary>
    public int tutorialStep = 1;
    public bool isTutorialOn = false;
    public bool arrowAnimating = false;
    public GUITexture TutorialArrow;
    /// <summary>
    /// Viewport x that AnimateArrow eases the tutorial arrow toward; TutorialStep sets it per side.
    /// </summary>
    public float arrowDestination;
    public GUITexture TutorialTrigger;
    public bool firstBulletFired = false;
    public GUITexture TutorialSafety;
    public Texture2D safetyNormalTexture;
    public Texture2D safetyOtherSideTexture;
    /// <summary>
    /// True while the hammer is back; set by a full slide pull, a hammer drag, PrepFireGun and
    /// FireGun, and cleared by Decock, ReleaseHammer and FireEmpty.
    /// </summary>
    public bool isCocked = false;
    /// <summary>
    /// While true, FireFromButton, CheckColliders and SlideTouch skip firing entirely, without even
    /// the empty click.
    /// </summary>
    public bool safetyOn = false;
    public Transform cameraTransform;
    /// <summary>
    /// Ammo readout; its x scale is negated on the far side, and Reload picks the bump image that
    /// matches the current side.
    /// </summary>
    public GUITexture clipIndicator;
    public Texture2D ammoBumpReverse;
    public Texture2D ammoBump;
    public Texture2D ammo8;
    public Texture2D ammo7;
    public Texture2D ammo6;
    public Texture2D ammo5;
    public Texture2D ammo4;
    public Texture2D ammo3;
    public Texture2D ammo2;
    public Texture2D ammo1;
    public Texture2D ammo0;
    /// <summary>
    /// Rounds left in the magazine, 0 to 8, not counting a chambered round; chambering and firing
    /// each take one when any remain.
    /// </summary>
    public int ammo = 8;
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
    public bool isSettingsMenu = false;
    public bool isAccessoriesMenu = false;
    public bool isSwiping = false;
    /// <summary>
    /// True for 0.2 scaled seconds after a shot via triggerHold; blocks another shot, collider taps
    /// and the ejection of a racked round during that time.
    /// </summary>
    public bool isFiring = false;
    /// <summary>
    /// Held for one frame by ToggleSettings and for about one second by Reload; while set, firing,
    /// shake handling and opening the settings are refused.
    /// </summary>
    public bool isBusy = false;
    /// <summary>
    /// Set by SlideTouch while the slide is dragged; the pointer-up branch in Update reads it to
    /// settle the slide.
    /// </summary>
    public bool userSliding = false;
    public bool triggerSliding = false;
    /// <summary>
    /// Whether a round sits in the chamber; firing requires it, and it is set on release after a
    /// full slide pull with ammo left.
    /// </summary>
    public bool chambered = false;
    public bool unlimitedAmmo = false;
    public bool regularThumbstick = false;
    public bool triggerPulledBack = false;
    public bool silenced = false;
    public bool textureFiltered = false;
    /// <summary>
    /// Set for 0.7 scaled seconds after a shot; while set, Update skips SlideTouch, so slide,
    /// trigger and hammer drags are ignored.
    /// </summary>
    public bool slideHold = false;
    public bool movingToOtherSide = false;
    public bool viewNormal = true;
    /// <summary>
    /// Extra z added to the camera target: 0 on the near side, 3.4 on the far side and 1.72 partway
    /// through a flip.
    /// </summary>
    public float viewDifferentOffset = 0.0f;
    /// <summary>
    /// Extra y added to the camera target during the first half of a flip only, then reset to 0.
    /// </summary>
    public float viewHeightJumpOffset = 0.0f;
    public bool zooming = false;
    /// <summary>
    /// The camera has three states: neither flag set is the default view, zoomedIn is the close
    /// view, and zoomedOut is the wide view, reached only from the silenced paths.
    /// </summary>
    public bool zoomedIn = false;
    public bool zoomedOut = false;
    public bool isSlowMo = false;
    /// <summary>
    /// True once slideOffset holds the grab point of the current drag; cleared when the slide
    /// returns or is released short.
    /// </summary>
    public bool slideOffsetCalc = false;
    public bool triggerOffsetCalc = false;
    /// <summary>
    /// Latch so the full-pull actions in Update run once per drag; the pointer-up branch also uses
    /// it to tell a full pull from a short one.
    /// </summary>
    public bool hammerSoundHasTriggered = false;
    public int zoomDirection = 0;
    public int zoomPivot = 0;
    public float slideOffset = 0.0f;
    /// <summary>
    /// Slide x computed from the drag; Update treats a value below -0.32 as a full pull, and the
    /// release volume is derived from it.
    /// </summary>
    public float slideCalc = 0.0f;
    /// <summary>
    /// Resting world x of slide, cached by cacheReturnPosition; drags are measured from it and the
    /// slide snaps back to it.
    /// </summary>
    public float slideReturnPosition = 0.0f;
    public float triggerOffset = 0.0f;
    public float triggerCalc = 0.0f;
    public float triggerReturnPosition = 0.0f;
    public float localTriggerReturnPosition = 0.0f;
    /// <summary>
    /// 1 normally and 0.25 in slow motion; lerp rates are divided by it and waits multiplied by it,
    /// so their real-time speed stays the same while Time.timeScale is 0.25.
    /// </summary>
    public float slowMoFactor = 0.0f;
    public float inputAcceleration = 0.0f;
    /// <summary>
    /// Next shell to use, cycling 1 through 6.
    /// </summary>
    public int ejectShellReference = 1;
    public int ejectBulletReference = 1;
    /// <summary>
    /// Low-pass filtered accelerometer axes; FixedUpdate subtracts them from the raw reading to
    /// isolate sudden motion.
    /// </summary>
    public float myAccelerometer1 = 0.0f;
    public float myAccelerometer2 = 0.0f;
    public float myAccelerometer3 = 0.0f;
    /// <summary>
    /// Time of the last accepted jolt; further jolts within 0.5 seconds are ignored.
    /// </summary>
    public float lastTime = 0.0f;
    /// <summary>
    /// Set by Reload once the magazine is in but not seated; the next reload-button press or shake
    /// calls Bump instead of reloading or firing.
    /// </summary>
    public bool needsBump = false;
    /// <summary>
    /// Set by FireGun on the last round so the slide stays back; topLockOffset, then 0.31, is
    /// subtracted in SlideTouch so a drag starts from the locked position.
    /// </summary>
    public bool topLock = false;
    public float topLockOffset = 0.0f;
    /// <summary>
    /// Delay in scaled seconds between sprite frames of spinning shells and rounds; SlowMo changes
    /// it along with the time scale.
    /// </summary>
    public float animationFrameTime = 0.016f;
    public Vector3 originalCameraPosition;
	public AutoMag180CameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
    public bool decockerTouched = false;
    public float decockerTouchPosition = 0.0f;
    /// <summary>
    /// Firing and FireEmpty's hammer cycle both require this to be true; this class only reads it.
    /// </summary>
    public bool decockerUp = false;
    public float decockerOffset = 0.0f;
    public float decockerRotation = 0.0f;
    public float lastDecockerRotation = 0.0f;
    public bool hammerTouched = false;
    public float hammerTouchPosition = 0.0f;
    /// <summary>
    /// Set when the hammer is drawn back with the safety on; the next pointer release starts
    /// ReleaseHammer.
    /// </summary>
    public bool releaseHammerOnUp = false;
    public float speed = 5.0f;
    public Vector3 swipeVector = Vector3.zero;
    public float deceleration = 0.8f;

    /// <summary>
    /// On pause the analytics session is ended with a 120000 ms continuation window; on resume a
    /// new session is started.
    /// </summary>
    public void  OnApplicationPause( bool paused)
    {
        if (paused == true)
        {
            FlurryAndroid.setContinueSessionMillis(120000);
            FlurryAndroid.onEndSession();
        }
        else
        {
            FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
        }
    }

    public virtual void  Start ()
    {
        FlurryAndroid.onPageView();
        FlurryAndroid.logEvent("Launched Gun - AutoMag180",false);

		// originalCameraPosition is the base that every camera target in Update, Zoom and
		// ToggleOtherSide is offset from, so it is read before anything moves the camera.
		originalCameraPosition = mainCamera.transform.position;
        slowMoGUI.texture = fastMo2DTexture;
        ammo = 8;
        unlimitedAmmo = false;
        userSliding = false;
        triggerSliding = false;
        triggerPulledBack = false;
        // Runs before any drag, so the cached slide and trigger positions are the resting ones.
        cacheReturnPosition();
        cameraTransform = mainCamera.transform;
        isSettingsMenu = false;
        settingsMenuGUI.enabled = false;
        slowMoGUI.enabled = false;
        unlimitedAmmoGUI.enabled = false;
        thumbstickControlGUI.enabled = false;
        // PlayerPrefs returns 0 for a missing key, which falls to the else branch, so the regular
        // direction is the default.
        float thumbstick = PlayerPrefs.GetFloat("thumbstickDirection");
        if (thumbstick == -1.0f)
        {
            cameraControlScript.thumbstickDirection = -1.0f;
            thumbstickControlGUI.texture = invertedControlTexture;
            regularThumbstick = false;
        }
        else
        {
            cameraControlScript.thumbstickDirection = 1.0f;
            thumbstickControlGUI.texture = regularControlTexture;
            regularThumbstick = true;
        }
        animationFrameTime = 0.016f;
        newMuzzleFlash.transform.parent = gunFront.transform;
        slideCollider.transform.parent = slide.transform;
        // Time.timeScale is global and outlives scene loads, so it and slowMoFactor are put back
        // to normal here.
        Time.timeScale = 1;
        slowMoFactor = 1;
    }

    /// <summary>
    /// The trigger keeps both coordinates because SlideTouch compares drags against its world x
    /// while the pointer-up branch restores its local x.
    /// </summary>
    public virtual void  cacheReturnPosition ()
    {
        slideReturnPosition = slide.transform.position.x;
        localTriggerReturnPosition = trigger.transform.localPosition.x;
        triggerReturnPosition = trigger.transform.position.x;
    }

    public virtual void  FixedUpdate (){
        // Each axis keeps a 10%/90% running average, so subtracting it from the raw reading leaves
        // only sudden change. Example: resting at y = -1 with the average settled there, a jolt
        // reading y = -3.5 moves the average to -1.25, giving dy = -2.25 and a magnitude of 2.25,
        // which passes the 2.2 threshold below.
        myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
        myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
        myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
        float dx = Input.acceleration.x - myAccelerometer1;
        float dy = Input.acceleration.y - myAccelerometer2;
        float dz = Input.acceleration.z - myAccelerometer3;
        float acceleration = Mathf.Sqrt(dx * dx + dy * dy + dz * dz);
        // A jolt counts only if its magnitude reaches 2.2 and at least 0.5 seconds have passed
        // since the last accepted one.
        if (!(acceleration < 2.2f))
        {
            if (!(Time.time <= lastTime + 0.5f))
            {
                // The fire test runs before needsBump is cleared, so one shake either fires or
                // seats a waiting magazine, never both.
                if (!needsBump && !(isFiring) && !(isBusy))
                {
                    FireFromButton();
                }
                if (needsBump)
                {
                    needsBump = false;
                    Bump();
                }
                // Updated for every qualifying jolt, even one that did nothing, so the lockout
                // applies to all of them.
                lastTime = Time.time;
            }
        }
    }

    public virtual void  Update ()
    {
        // The camera eases toward the target of its zoom state. deltaTime*25/slowMoFactor keeps
        // the rate in real time: at 60 fps it is about 0.42 of the remaining distance per frame
        // both normally and in slow motion, since deltaTime shrinks by the same 0.25.
        if (zoomedIn == false)
        {
            if (zoomedOut == false)
            {
                // In the default view the camera follows only while silenced is false; in the wide
                // view the target is shifted 0.23 in x.
                if (silenced == false)
                {
                    if (!(mainCamera.transform.position == originalCameraPosition + new Vector3(0, 0, viewDifferentOffset)))
                    {
                        cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
                    }
                }
            }
            else
            {
                if (!(mainCamera.transform.position == originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset)))
                {
                    cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
                }
            }
        }
        else
        {
            // In the close view only z is eased, so the x and y that Zoom set are kept while a
            // side flip changes viewDifferentOffset.
            if (!(mainCamera.transform.position.z == originalCameraPosition.z + viewDifferentOffset))
            {
                float zTranslation = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
                Vector3 Temp = cameraTransform.position;
                cameraTransform.position = Temp = new Vector3(Temp.x, Temp.y, zTranslation);
            }
        }
        // On Android the back key arrives as KeyCode.Escape; it restores normal time and stores
        // GunSelection3 under LoadLevel before loading the Loading scene.
        if ((Input.GetKeyUp(KeyCode.Escape)) && (firstTouch))
        {
            Time.timeScale = 1;
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }
        if ((Input.GetKeyUp(KeyCode.Menu)) && (firstTouch))
        {
            audio.PlayOneShot(menuSound1);
            StartCoroutine(ToggleSettings());
        }
        // A drag that takes slideCalc below -0.32 is a full pull: the hammer is cocked, the
        // tutorial moves to step 2 with ammo or step 4 without, and a round already chambered is
        // thrown out by EjectBullet unless a shot is in progress. The latch limits this to once
        // per drag.
        if ((userSliding == true) && !(slideCalc >= -0.32f) && !(hammerSoundHasTriggered == true))
        {
            isCocked = true;
            gunBody.animation.Play("HammerBack");
			audio.PlayOneShot (pullBack);
            hammerSoundHasTriggered = true;
            if (ammo > 0)
            {
                TutorialStep(2);
            }
            else
            {
                TutorialStep(4);
            }
            if (chambered && !(isFiring))
            {
                StartCoroutine(EjectBullet());
            }
        }
        if (Input.GetMouseButtonDown(0) && firstTouch)
        {
            downX = (int)Input.mousePosition.x;
            downY = (int)Input.mousePosition.y;
            fingerPos = (Input.mousePosition);
            // In the gun view every check runs against the same fingerPos, so several can act on
            // one press.
            if (isSettingsMenu == false)
            {
                CheckTutorial();
                CheckOtherSide();
                CheckZoom();
                CheckSettings();
                CheckFireButton();
                CheckReloadButton();
                CheckColliders();
            }
            else
            {
                if (isAccessoriesMenu == true)
                {
                    CheckSettings();
                    CheckCloseSettings();
                    CheckBackToGunSelection();
                }
                else
                {
                    // CheckSettings runs after CheckCloseSettings here; since ToggleSettings sets
                    // isBusy before its first yield, a press that has just closed the menu cannot
                    // reopen it.
                    CheckSlowMo();
                    CheckLimitedAmmo();
                    CheckThumbstick();
                    CheckCloseSettings();
                    CheckSettings();
                    CheckBackToGunSelection();
                }
            }
        }
        if (Input.GetMouseButtonUp(0) && firstTouch)
        {
            upX = (int)Input.mousePosition.x;
            upY = (int)Input.mousePosition.y;
            // Every release re-enables camera navigation and resets the fire button image,
            // whatever was touched.
            cameraControlScript.SetNavigate(true);
            GUIFireButton.texture = fireButtonInactiveGUI;
            if (isSettingsMenu == false)
            {
                if (userSliding == true)
                {
                    // Release volume grows as slideCalc goes below zero, capped at 0.08: slideCalc
                    // -0.05 gives 0.05/0.08 = 0.625, anything at or below -0.08 plays at full
                    // volume, and positive values clamp to silence.
                    float slideDistance2 = -slideCalc;
                    float slideDistance = Mathf.Clamp(slideDistance2, 0.0f, 0.08f);
                    slideDistance /= 0.08f;
                    userSliding = false;
                    audio.PlayOneShot(letGo, slideDistance);
                    {
                        // Any slide release clears the slide lock, so dragging a locked slide and
                        // letting go sends it forward.
                        topLock = false;
                        topLockOffset = 0;
                        {
                            // After a full pull, release chambers a round and takes it from the
                            // magazine if any remain, or leaves the chamber empty; ReturnSlide
                            // then animates the slide home. Example: ammo 3 becomes a chambered
                            // round with ammo 2.
                            if (hammerSoundHasTriggered == true)
                            {
                                if (ammo == 0)
                                {
                                    chambered = false;
                                    bulletLoad.active = false;
                                }
                                else
                                {
                                    if (ammo > 0)
                                    {
                                        chambered = true;
                                        ammo -= 1;
                                        UpdateClip();
                                        // Chambering moves the tutorial to step 3, which shows the
                                        // trigger hint, when decockerUp is set, and otherwise to
                                        // step 6, which shows the safety hint.
                                        if (decockerUp == true)
                                        {
                                            TutorialStep(3);
                                        }
                                        else
                                        {
                                            TutorialStep(6);
                                        }
                                    }
                                }
                                StartCoroutine(ReturnSlide());
                                hammerSoundHasTriggered = false;
                            }
                            else
                            {
                                {
                                    // A short pull snaps the slide straight back without
                                    // chambering and re-enables the colliders the drag turned off.
                                    hammerSoundHasTriggered = false;
                                    slideOffsetCalc = false;
                                    {
                                        float temp = slideReturnPosition;
                                        Vector3 temp2 = slide.transform.position;
                                        slide.transform.position = temp2 = new Vector3(temp, temp2.y, temp2.z);
                                    }
                                    decockerControlCollider.active = true;
                                    hammerControlCollider.active = true;
                                }
                            }
                        }
                    }
                }
                // Trigger, decocker and hammer drag state is cleared on every release, so the next
                // press starts a fresh drag.
                triggerOffsetCalc = false;
                triggerPulledBack = false;
                decockerTouched = false;
                hammerTouched = false;
                if (releaseHammerOnUp == true)
                {
                    StartCoroutine(ReleaseHammer());
                }
                {
                    // The trigger snaps back to its cached local x; clearing triggerPulledBack
                    // above lets the next trigger drag fire again.
                    float temp = localTriggerReturnPosition;
                    Vector3 temp2 = trigger.transform.localPosition;
                    trigger.transform.localPosition = temp2 = new Vector3(temp, temp2.y, temp2.z);
                }
            }
        }
        else
        {
            // Set on any frame without an accepted release, which is how the first Update call
            // enables input for later frames.
            firstTouch = true;
        }
        if (Input.GetMouseButton(0) && firstTouch)
        {
            mouseX = (int)Input.mousePosition.x;
            mouseY = (int)Input.mousePosition.y;
            // While the button is held, drags are processed every frame unless the menu is open or
            // a recent shot set slideHold.
            if (!(isSettingsMenu) && !(slideHold))
            {
                SlideTouch();
            }
        }
    }

    public virtual IEnumerator ReturnSlide ()
    {
        // The loaded round is shown only while the magazine still holds one.
        if (ammo > 0)
        {
            bulletLoad.renderer.enabled = true;
        }
        slideOffsetCalc = false;
        gunBody.animation.Play("SlideReturn");
        // After 0.2 scaled seconds the slide is snapped exactly to its resting x, and the port
        // round appears if one was chambered.
        yield return new WaitForSeconds(0.2f);
        {
            float temp = slideReturnPosition;
            Vector3 temp2 = slide.transform.position;
            slide.transform.position = temp2 = new Vector3(temp, temp2.y, temp2.z);
        }
        if (chambered)
        {
            ejectionBullet.renderer.enabled = true;
        }
        decockerControlCollider.active = true;
        hammerControlCollider.active = true;
        
        // With the safety on, only the hammer animation goes forward; isCocked is left as it is.
        if (safetyOn == true)
        {
            gunBody.animation.Play("HammerForward");
        }
    }

    public virtual void  CheckBackToGunSelection (){
        // Restores normal time and leaves for the Loading scene with GunSelection3 stored under
        // LoadLevel, as the back key does.
        if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
        {
            Time.timeScale = 1;
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }
    }

    public virtual void  CheckZoom (){
        // The zooming flag makes a press during a running transition do nothing.
        if ((GUIZoomButton.guiTexture.HitTest(fingerPos)) && zooming == false)
        {
            StartCoroutine(Zoom());
            cameraControlScript.SetNavigate(false);
        }
    }

    public virtual IEnumerator Zoom ()
    {
        // Wide view to default: the field of view steps 27.75, 26.75 down to 19.75, nine frames,
        // then settles at 18.25. Each wait is 0.016 times slowMoFactor in scaled time, which is
        // 0.016 real seconds at either time scale.
        if (zoomedOut == true)
        {
            zooming = true;
            zoomedOut = false;
            cameraControlScript.zoomedOut = false;
            GUIZoomButton.texture = zoomButtonInactiveGUI;
            if (silenced == true)
            {
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
            }
            SetFilteredTexture(unfilteredTexture);
            float j = 27.75f;
            while (j > 19)
            {
                mainCamera.fieldOfView = j;
                cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, 0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
                yield return new WaitForSeconds(0.016f * slowMoFactor);
                j -= 1;
            }
            mainCamera.fieldOfView = 18.25f;
            zooming = false;
        }
        else
        {
            if (zoomedIn == true)
            {
                // From the close view with silenced set, the camera goes to the wide view: the
                // field of view runs 9 to 26 in eighteen steps, then 27.75, and the filtered
                // texture is applied.
                if (silenced)
                {
                    zooming = true;
                    zoomedIn = false;
                    zoomedOut = true;
                    cameraControlScript.zoomedIn = false;
                    cameraControlScript.zoomedOut = true;
                    cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
                    SetFilteredTexture(filtered512);
                    float j = 9;
                    while (j < 27)
                    {
                        mainCamera.fieldOfView = j;
                        cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
                        yield return new WaitForSeconds(0.016f * slowMoFactor);
                        j += 1;
                    }
                    GUIZoomButton.texture = zoomButtonInactiveGUI;
                    mainCamera.fieldOfView = 27.75f;
                    zooming = false;
                }
                else
                {
                    // Otherwise back to the default view: the field of view runs 9 to 17 in nine
                    // steps, then 18.25, and Update's default-view branch eases the position
                    // afterwards.
                    zooming = true;
                    zoomedIn = false;
                    cameraControlScript.zoomedIn = false;
                    cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
                    GUIZoomButton.texture = zoomButtonInactiveGUI;
                    float j = 9;
                    while (j < 18)
                    {
                        mainCamera.fieldOfView = j;
                        yield return new WaitForSeconds(0.016f * slowMoFactor);
                        j += 1;
                    }
                    mainCamera.fieldOfView = 18.25f;
                    zooming = false;
                }
            }
            else
            {
                // Default to the close view: the tutorial is switched off first, then the field of
                // view runs 18.2 down to 10.2 in nine steps and settles at 9.175 while the camera
                // eases toward the close-view offset.
                if (isTutorialOn)
                {
                    ToggleTutorialObjects();
                }
                zooming = true;
                zoomedIn = true;
                cameraControlScript.zoomedIn = true;
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
                GUIZoomButton.texture = zoomButtonActiveGUI;
                float j = 18.2f;
                while (j > 10)
                {
                    mainCamera.fieldOfView = j;
                    cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.0537082f, 0.0449276f, viewDifferentOffset), Time.deltaTime * 25);
                    yield return new WaitForSeconds(0.016f * slowMoFactor);
                    j -= 1;
                }
                mainCamera.fieldOfView = 9.175f;
                zooming = false;
            }
        }
    }

    /// <summary>
    /// Goes straight from the default view to the wide view: the field of view runs 18.25 to 26.25
    /// in nine steps, then 27.75, with the filtered texture applied and the touch pad GUI hidden.
    /// </summary>
    public virtual IEnumerator SilencerZoom ()
    {
        zooming = true;
        zoomedIn = false;
        zoomedOut = true;
        cameraControlScript.zoomedIn = false;
        GUIZoomButton.texture = zoomButtonInactiveGUI;
        cameraControlScript.zoomedOut = true;
        cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
        SetFilteredTexture(filtered512);
        float j = 18.25f;
        while (j < 27)
        {
            mainCamera.fieldOfView = j;
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset), Time.deltaTime * 25);
            yield return new WaitForSeconds(0.016f * slowMoFactor);
            j += 1;
        }
        mainCamera.fieldOfView = 27.75f;
        zooming = false;
    }

    public virtual void  CheckSlowMo (){
        if (slowMoGUI.guiTexture.HitTest(fingerPos))
        {
            SlowMo();
            cameraControlScript.SetNavigate(false);
        }
    }

    /// <summary>
    /// Toggles Time.timeScale between 1 and 0.25 and passes the matching factor to the muzzle flash
    /// and touch pad scripts. Turning it on sets animationFrameTime to 0.008 scaled seconds, which
    /// is 0.032 real seconds per sprite frame at a quarter time scale; turning it off sets 0.02.
    /// </summary>
    public virtual void  SlowMo (){
        if (isSlowMo)
        {
            audio.PlayOneShot(menuSound1);
            isSlowMo = false;
            newMuzzleAnimationScript.isSlowMo = false;
            cameraControlScript.moveTouchPad.slowMoFactor = 1;
            slowMoGUI.texture = fastMo2DTexture;
            audio.pitch = 1.0f;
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
            slowMoGUI.texture = slowMo2DTexture;
            Time.timeScale = 0.25f;
            slowMoFactor = 0.25f;
            audio.pitch = 0.75f;
            cameraControlScript.speed = 2;
            animationFrameTime = 0.008f;
        }
    }

    public virtual void  CheckLimitedAmmo (){
        if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos))
        {
            LimitAmmo();
            cameraControlScript.SetNavigate(false);
        }
    }
    

    /// <summary>
    /// Turning unlimited ammo on refills the magazine to 8, while turning it off leaves the count
    /// as it is; while it is on, UpdateClip resets ammo to 8 whenever the count reaches 1.
    /// </summary>
    public virtual void  LimitAmmo (){
        if (unlimitedAmmo)
        {
            audio.PlayOneShot(menuSound1);
            unlimitedAmmo = false;
            unlimitedAmmoGUI.texture = limitedAmmoTexture;
        }
        else
        {
            audio.PlayOneShot(menuSound2);
            unlimitedAmmo = true;
            unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
            ammo = 8;
           	UpdateClip ();
        }

    }

    public virtual void  CheckThumbstick (){
        if (thumbstickControlGUI.guiTexture.HitTest(fingerPos))
        {
            SetThumbstick();
            cameraControlScript.SetNavigate(false);
        }
    }

    /// <summary>
    /// The choice is saved under thumbstickDirection so Start restores it: -1 is inverted and 1 is
    /// regular.
    /// </summary>
    public virtual void  SetThumbstick (){
        if (regularThumbstick)
        {
            audio.PlayOneShot(menuSound1);
            regularThumbstick = false;
            PlayerPrefs.SetFloat("thumbstickDirection", -1.0f);
            cameraControlScript.thumbstickDirection = -1.0f;
            thumbstickControlGUI.texture = invertedControlTexture;
        }
        else
        {
            audio.PlayOneShot(menuSound2);
            regularThumbstick = true;
            PlayerPrefs.SetFloat("thumbstickDirection", 1.0f);
            cameraControlScript.thumbstickDirection = 1.0f;
            thumbstickControlGUI.texture = regularControlTexture;
        }
    }

    public virtual void  CheckAccessories (){
    }

    /// <summary>
    /// Hides the settings items and shows the accessories panel; with isAccessoriesMenu set, Update
    /// routes presses through the accessories branch.
    /// </summary>
    public virtual void  ChooseAccessories (){
        isAccessoriesMenu = true;
        audio.PlayOneShot(menuSound2);
        settingsMenuGUI.enabled = false;
        slowMoGUI.enabled = false;
        unlimitedAmmoGUI.enabled = false;
        thumbstickControlGUI.enabled = false;
        accessoriesMenuGUI.enabled = true;
    }

    public virtual void  CheckSilencer (){
    }

    public virtual void  ToggleSilencer (){
    }

    /// <summary>
    /// Eases the camera toward originalCameraPosition in 31 steps of 0.016 times slowMoFactor,
    /// ignoring side and zoom offsets.
    /// </summary>
    public virtual IEnumerator ReturnCamera ()
    {
        int temp = 1;
        while (temp < 32)
        {
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
            yield return new WaitForSeconds(0.016f * slowMoFactor);
            temp++;
        }
    }

    public virtual void  CheckOtherSide (){
        if ((otherSideGUI.guiTexture.HitTest(fingerPos)) && (movingToOtherSide == false))
        {
            StartCoroutine(ToggleOtherSide());
        }
    }

    /// <summary>
    /// The flip runs in two phases. First the camera target moves to a middle offset (z 1.72, y
    /// 0.175), and after 0.25 real seconds the near and far renderers are swapped and the camera
    /// yaw is set to 180 or 0. The target then moves to its final z, 3.4 or 0, and 0.2 scaled
    /// seconds later movingToOtherSide clears; Update's lerp does the actual camera motion.
    /// </summary>
    public virtual IEnumerator ToggleOtherSide ()
    {
        movingToOtherSide = true;
        if (viewNormal == true)
        {
            viewNormal = false;
            viewDifferentOffset = 1.72f;
            viewHeightJumpOffset = 0.175f;
            yield return new WaitForSeconds(0.25f * slowMoFactor);
            gunBack.renderer.enabled = true;
            slideOtherSide.renderer.enabled = true;
            // A waiting bump image is swapped for the version drawn for this side.
            if (needsBump){
                clipIndicator.texture = ammoBumpReverse;
            }
            gunFront.renderer.enabled = false;
            slide.renderer.enabled = false;
            clipRelease.renderer.enabled = true;
            // Only the far side shows a safety lever, in whichever position matches safetyOn; the
            // near-side path hides both.
            if (safetyOn)
            {
                safetyNormal.renderer.enabled = false;
                safetySwitched.renderer.enabled = true;
            }
            else
            {
                safetySwitched.renderer.enabled = false;
                safetyNormal.renderer.enabled = true;
            }
            innerBarrel.renderer.enabled = false;
            barrel.renderer.enabled = false;
            barrelOtherSide.renderer.enabled = true;
            railing.renderer.enabled = false;
            railingOtherSide.renderer.enabled = true;
            boltHandle.renderer.enabled = false;
            boltHandleOtherSide.renderer.enabled = true;
            // The negative x scale mirrors the ammo readout to match the camera's 180 degree turn.
            clipIndicator.transform.localScale = new Vector3(-0.113f, 0.343f, 1);
            // Replaying the current step moves the tutorial hints to this side's positions.
            if (isTutorialOn)
            {
                TutorialStep(tutorialStep);
            }
            {
                int temp = 180;
                Vector3 temp2 = mainCamera.transform.localEulerAngles;
                mainCamera.transform.localEulerAngles = temp2 = new Vector3(temp2.x, temp, temp2.z);
            }
            viewDifferentOffset = 3.4f;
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
            if (needsBump)
            {
                clipIndicator.texture = ammoBump;
            }
            gunFront.renderer.enabled = true;
            slide.renderer.enabled = true;
            clipRelease.renderer.enabled = false;
            clipFull.renderer.enabled = true;
            innerBarrel.renderer.enabled = true;
            barrel.renderer.enabled = true;
            barrelOtherSide.renderer.enabled = false;
            railing.renderer.enabled = true;
            railingOtherSide.renderer.enabled = false;
            boltHandle.renderer.enabled = true;
            boltHandleOtherSide.renderer.enabled = false;
            safetyNormal.renderer.enabled = false;
            safetySwitched.renderer.enabled = false;
            if (isTutorialOn)
            {
                TutorialStep(tutorialStep);
            }
            clipIndicator.transform.localScale = new Vector3(0.113f, 0.343f, 1);
            {
                int temp = 0;
                Vector3 temp2 = mainCamera.transform.localEulerAngles;
                mainCamera.transform.localEulerAngles = temp2 = new Vector3(temp2.x, temp, temp2.z);
            }
            viewDifferentOffset = 0;
            viewHeightJumpOffset = 0;
            yield return new WaitForSeconds(0.2f);
            movingToOtherSide = false;
        }
    }

    public virtual void  CheckSettings (){
        // Only opens the menu; closing is left to CheckCloseSettings and the menu key.
        if ((GUISettingsButton.guiTexture.HitTest(fingerPos)) && (isSettingsMenu == false) && !isBusy)
        {
            StartCoroutine(ToggleSettings());
        }
    }

    /// <summary>
    /// isBusy is held from the first half of this body until the next frame, so later checks in the
    /// same press see it set. Opening the menu also hides the other-side button and switches the
    /// tutorial off.
    /// </summary>
    public virtual IEnumerator ToggleSettings ()
    {
        isBusy = true;
        if (isSettingsMenu)
        {
            audio.PlayOneShot(menuSound1);
            isSettingsMenu = false;
            GUISettingsButton.texture = settingsButtonInactiveGUI;
            settingsMenuGUI.enabled = false;
            slowMoGUI.enabled = false;
            unlimitedAmmoGUI.enabled = false;
            thumbstickControlGUI.enabled = false;
            otherSideGUI.enabled = true;
            topMenuGUI.enabled = false;
        }
        else
        {
            audio.PlayOneShot(menuSound2);
            isSettingsMenu = true;
            GUISettingsButton.texture = settingsButtonActiveGUI;
            settingsMenuGUI.enabled = true;
            slowMoGUI.enabled = true;
            unlimitedAmmoGUI.enabled = true;
            thumbstickControlGUI.enabled = true;
            otherSideGUI.enabled = false;
            topMenuGUI.enabled = true;
            if (isTutorialOn)
            {
                ToggleTutorialObjects();
            }
        }
        yield return null;
        isBusy = false;
    }

    public virtual void  CheckCloseSettings (){
        // Closes the menu when the press lands outside the settings panel and not on the
        // gun-select button, or when it lands on the close button.
        if (((settingsMenuGUI.guiTexture.HitTest(fingerPos) == false) && (isSettingsMenu == true) && (GUIControlSelectGun.guiTexture.HitTest(fingerPos) == false)) || (GUIControlCloseMenu.guiTexture.HitTest(fingerPos)))
        {
            StartCoroutine(ToggleSettings());
        }
    }

    public virtual void  CheckTutorial (){
        if (GUITutorialButton.guiTexture.HitTest(fingerPos))
        {
            ToggleTutorialObjects();
        }
    }

    /// <summary>
    /// Turning the tutorial on cancels slow motion, leaves the close view through Zoom and replays
    /// the current step to show its hints. Turning it off hides every hint and parks the arrow at x
    /// 0.5.
    /// </summary>
    public virtual void  ToggleTutorialObjects (){
        if (!isTutorialOn)
        {
            if (isSlowMo)
            {
                SlowMo();
            }
            GUITutorialButton.texture = tutorialButtonActiveGUI;
            isTutorialOn = true;
            tutorialText.enabled = true;
            // When silenced, the wide view is handled by ToggleSilencer and the close view by
            // Zoom.
            if (!silenced)
            {
                if (zoomedIn)
                {
                    StartCoroutine(Zoom());
                }
            }
            else
            {
                if (zoomedOut)
                {
                    ToggleSilencer();
                }
                else
                {
                    if (zoomedIn)
                    {
                        StartCoroutine(Zoom());
                    }
                }
            }
            TutorialStep(tutorialStep);
        }
        else
        {
            isTutorialOn = false;
            tutorialText.enabled = false;
            GUITutorialButton.texture = tutorialButtonInactiveGUI;
            {
                float temp = 0.5f;
                Vector3 temp2 = TutorialArrow.transform.position;
                TutorialArrow.transform.position = temp2 = new Vector3(temp, temp2.y, temp2.z);
            }
            TutorialArrow.enabled = false;
            TutorialTrigger.enabled = false;
            TutorialSafety.enabled = false;
        }
    }

    /// <summary>
    /// Runs only while step 1 is current and the tutorial is on; each pass moves the arrow 4 ×
    /// deltaTime ÷ slowMoFactor of the remaining way to arrowDestination, so it slows as it
    /// arrives, and the loop ends when the step changes.
    /// </summary>
    public virtual IEnumerator AnimateArrow ()
    {
        TutorialArrow.enabled = true;
        Transform arrowTransform = null;
        arrowTransform = TutorialArrow.transform;
        while ((tutorialStep == 1) && (isTutorialOn == true))
        {
            {
                float temp = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
                Vector3 temp2 = arrowTransform.position;
                arrowTransform.position = temp2 = new Vector3(temp, temp2.y, temp2.z);
            }
            yield return new WaitForSeconds(0.016f);
        }
    }

    public virtual void  CheckFireButton (){
        if (GUIFireButton.guiTexture.HitTest(fingerPos))
        {
            if (!isBusy && !isFiring)
            {
                FireFromButton();
                cameraControlScript.SetNavigate(false);
            }
            GUIFireButton.texture = fireButtonActiveGUI;
        }
    }

    public virtual void  FireFromButton (){
        // A shot needs isBusy clear, the safety off, a chambered round and decockerUp. If only the
        // last two fail, the gun clicks and cycles the hammer, and if either of the first two
        // fails nothing happens.
        if (!isBusy && safetyOn == false)
        {
            if (chambered && decockerUp)
            {
                // Order matters here: PrepFireGun may call FireGun right away, and FireGun picks
                // FireLock or Fire from the ammo value it sees. That value is the one from before
                // the decrement below, whether or not the hammer was already cocked.
                StartCoroutine(PrepFireGun());
                // With the magazine empty, this shot uses the chambered round and empties the
                // chamber, so the next pull clicks; otherwise the next round is taken from the
                // magazine. Example: ammo 3 fires, leaving ammo 2 and the chamber still set.
                if (ammo == 0)
                {
                    chambered = false;
                    bulletLoad.active = false;
                }
                else
                {
                    if (ammo > 0)
                    {
                        ammo -= 1;
                        UpdateClip();
                    }
                }
                // With unlimited ammo and a magazine waiting to be seated, the chamber is emptied
                // after the shot.
                if (unlimitedAmmo && needsBump) chambered = false;
                StartCoroutine(triggerHold());
            }
            else
            {
                audio.PlayOneShot(emptyClick);
                StartCoroutine(FireEmpty());
            }
        }
    }

    public virtual void  CheckReloadButton (){
        if (GUIControlReload.guiTexture.HitTest(fingerPos))
        {
            // With a magazine waiting to be seated, the reload button seats it instead of starting
            // another reload.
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

    public virtual IEnumerator Reload ()
    {
        // Refused while busy or firing. The count drops to zero at once and stays there until
        // Bump, and about one scaled second later the bump image and needsBump mark the new
        // magazine as inserted but not seated. The clip variant depends on topLock.
        if (!isBusy && !isFiring)
        {
            ammo = 0;
            isBusy = true;
            bulletLoad.active = false;
            if (!topLock)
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
            yield return new WaitForSeconds(0.50f);
            audio.PlayOneShot(reload2);                       
            if (viewNormal == true){clipIndicator.texture = ammoBump;}
            else {clipIndicator.texture = ammoBumpReverse;}
            bulletLoad.active = true;
            isBusy = false;
            needsBump = true;
            TutorialStep(5);
        }
        // bulletLoad is reactivated even when the reload was refused.
        bulletLoad.active = true;
        
    }

    public virtual void  Bump (){
        // Seats the magazine with a full 8 rounds, then moves the tutorial to step 1 if a round
        // must still be chambered, or to step 3 if one already is.
        ammo = 8;        
        audio.PlayOneShot(reload3);
        UpdateClip();
        if (!topLock)
        {
            gunBody.animation.Rewind("Bump");
            gunBody.animation.Play("Bump");
        }
        else
        {
            gunBody.animation.Rewind("BumpToplock");
            gunBody.animation.Play("BumpToplock");
        }
        if (!chambered)
        {
            TutorialStep(1);
        }
        else
        {
            TutorialStep(3);
        }
        
    }

    public virtual void CheckColliders ()
    {
        // One raycast of length 5 from the pointer; each branch tests the name of the same hit
        // collider, so at most one branch acts per press, and none while a shot is in progress.
        if (!isFiring)
        {
            Ray touchRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit touchHit = new RaycastHit();
            if (Physics.Raycast(touchRay, out touchHit, 5))
            {
                Transform touchedObject = touchHit.transform;
                // A tap fires only outside the close view, where the trigger must be dragged
                // through SlideTouch instead; the firing rules match FireFromButton.
                if ((touchHit.collider.name == "TriggerControl") && (zoomedIn == false))
                {
                    cameraControlScript.SetNavigate(false);
                    if (!isBusy && safetyOn == false)
                    {
                        if (chambered && decockerUp)
                        {
                            StartCoroutine(PrepFireGun());
                            if (ammo == 0)
                            {
                                chambered = false;
                                bulletLoad.active = false;
                            }
                            else
                            {
                                if (ammo > 0)
                                {
                                    ammo -= 1;
                                    UpdateClip();
                                }
                            }
                            if (unlimitedAmmo && needsBump) chambered = false;
                            StartCoroutine(triggerHold());
                        }
                        else
                        {
                            audio.PlayOneShot(emptyClick);
                            StartCoroutine(FireEmpty());
                        }
                    }
                }
                // With the slide locked back, tapping the clip release sends the slide home, sets
                // the lever rotation back to 180 and clears the lock; ammo and chambered are left
                // as they are.
                if ((touchHit.collider.name == "ClipReleaseControl") && (topLock == true))
                {
                    {
                        int temp = 180;
                        Vector3 temp2 = clipRelease.transform.localEulerAngles;
                        clipRelease.transform.localEulerAngles = temp2 = new Vector3(temp2.x, temp2.y, temp);
                    }
                    topLock = false;
                    topLockOffset = 0;
                    audio.PlayOneShot(letGo);
                    gunBody.animation.Play("idle");
                    {
                        float temp = slideReturnPosition;
                        Vector3 temp2 = slide.transform.position;
                        slide.transform.position = temp2 = new Vector3(temp, temp2.y, temp2.z);
                    }
                    decockerControlCollider.active = true;
                    hammerControlCollider.active = true;
                    // ClampForever is set here; SlideTouch sets WrapMode.Once on every drag.
                    gunBody.animation.wrapMode = WrapMode.ClampForever;
                }
                if (touchHit.collider.name == "MagReleaseControl")
                {
                    StartCoroutine(Reload());
                }
                if (touchHit.collider.name == "DecockerControl")
                {
                    ToggleSafety();
                }
            }
        }
    }

    public virtual void  ToggleSafety (){
        // Engaging the safety decocks a cocked hammer, while disengaging it leaves the hammer as
        // it is.
        if (safetyOn == true)
        {
            safetyOn = false;
            safetyNormal.renderer.enabled = true;
            safetySwitched.renderer.enabled = false;
            audio.PlayOneShot(menuSound1);
        }
        else
        {
            safetyOn = true;
            if (isCocked == true)
            {
                Decock();
            }
            safetyNormal.renderer.enabled = false;
            safetySwitched.renderer.enabled = true;
            audio.PlayOneShot(menuSound2);
        }
    }

    public virtual void  Decock (){
        // Drops the hammer with a click without firing.
        isCocked = false;
        
        gunBody.animation.Play("HammerForward");
        audio.PlayOneShot(emptyClick);
    }

    /// <summary>
    /// StartCoroutine runs this body up to its first yield before returning to the caller. When the
    /// hammer is already cocked, FireGun therefore runs before the caller decrements ammo. When it
    /// is not cocked, FireGun runs one frame later but still sees the count from before the decrement.
    /// </summary>
    public virtual IEnumerator PrepFireGun (){
        // ammoAtPull is the count before the caller's decrement. FireGun briefly sees that value
        // and the current count is then put back, so the caller's decrement survives. Example:
        // ammo 1 with the hammer down: the caller drops it to 0, next frame FireGun sees 1 and
        // plays Fire rather than FireLock, then ammo returns to 0.
        int ammoAtPull = ammo;
		// An uncocked hammer is drawn back for one frame first.
		if (!isCocked) {
            gunBody.animation.Play("HammerBack");
            yield return null;
        }
        gunBody.animation.Play("HammerForward");
        int ammoNow = ammo;
        ammo = ammoAtPull;
		FireGun();
        ammo = ammoNow;
    }

    public virtual void  FireGun (){
        // The first shot with the tutorial on fades out the trigger hint; step 3 re-arms this.
        if (isTutorialOn && !(firstBulletFired))
        {
            firstBulletFired = true;
            StartCoroutine(TriggerFade());
        }
        // Firing with an empty magazine locks the slide back: FireLock plays, topLock and a 0.31
        // drag offset are set, the clip release lever turns to 170 and step 4 is shown. Otherwise
        // Fire plays and the port round reappears after 0.1 seconds.
        if (ammo == 0)
        {
           
            gunBody.animation.Rewind("FireLock");
            gunBody.animation.Play("FireLock");
            topLock = true;
            topLockOffset = 0.31f;
            TutorialStep(4);
            {
                int temp = 170;
                Vector3 temp2 = clipRelease.transform.localEulerAngles;
                clipRelease.transform.localEulerAngles = temp2 = new Vector3(temp2.x, temp2.y, temp);
            }
            decockerControlCollider.active = true;
            hammerControlCollider.active = true;
        }
        else
        {
            StartCoroutine(ShowEjectionBulletIn(0.1f));
            gunBody.animation.Rewind("Fire");
            gunBody.animation.Play("Fire");
        }
        // Every shot leaves the hammer cocked, then the shell is ejected and the flash and report
        // follow.
        isCocked = true;       
        StartCoroutine(EjectShell());
        Flash();
    }

    public virtual IEnumerator ShowEjectionBulletIn(float ShowIn)
    {
        // Hides the port round and shows it again after ShowIn scaled seconds.
        ejectionBullet.renderer.enabled = false;
        yield return new WaitForSeconds(ShowIn);
        ejectionBullet.renderer.enabled = true;
    }

    public virtual IEnumerator FireEmpty (){
        // Acts only with decockerUp set: it cocks the hammer if needed, holding each animation for
        // two frames, then drops it and clears isCocked. Otherwise only the caller's click plays.
        if (decockerUp == true)
        {
            if (!isCocked)
            {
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
    }

    public virtual IEnumerator EjectShell (){
        ejectionBullet.renderer.enabled = false;
        GameObject ejectedShell = null;
        // Random.Range with int bounds excludes the upper bound, so this picks 0, 1 or 2.
        int shellSoundReference = Random.Range(0, 3);
        switch (ejectShellReference)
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
		// The modulo and increment cycle the index from 1 to 6: 6 becomes 0 and then 1, and 3
		// becomes 3 and then 4.
		ejectShellReference %=6;
		ejectShellReference += 1;
        // In slow motion spinSpeed is 0 or 1 at random, and 1 skips every other frame in
        // ShellSpin's first pass.
        int spinSpeed = 0;
        if (isSlowMo)
        {
            spinSpeed = Random.Range(0, 2);
        }
        StartCoroutine(ShellSpin(ejectedShell, spinSpeed));
        // waitTime is 0 to 5 tenths, so the landing sound plays 0.5 to 1.0 scaled seconds after
        // the shell appears.
        float waitTime = Random.Range(0, 6);
        waitTime /= 10;
        yield return new WaitForSeconds(0.5f + waitTime);
        switch (shellSoundReference)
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
    /// Steps the shell's texture offset with x in steps of 0.125 and y in steps of -0.0625, waiting
    /// animationFrameTime per frame. The first pass shows 64 frames, or 32 when fast is 1, and the
    /// second always shows 32. A third pass of 32 runs only in the wide view with fast at 1.
    /// Example: at 0.016 seconds a normal spin is 96 frames, about 1.54 seconds.
    /// </summary>
    public virtual IEnumerator ShellSpin (GameObject shell, int fast)
    {
        yield return new WaitForSeconds(0.02f);
        float y = 0;
        float x;
        while (y < 8)
        {
            x = 0;
            while (x < 8)
            {
                shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * x, y * -0.0625f));
                yield return new WaitForSeconds(animationFrameTime);
                x += 1 + fast;
            }
            y += 1;
        }
        y = 0;
        while (y < 8)
        {
            x = 0;
            while (x < 8)
            {
                shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * x, y * -0.0625f));
                yield return new WaitForSeconds(animationFrameTime);
                x += 2;
            }
            y += 1;
        }
        if (zoomedOut && fast == 1)
        {
            y = 0;
            while (y < 8)
            {
                x = 0;
                while (x < 8)
                {
                    shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * x, y * -0.0625f));
                    yield return new WaitForSeconds(animationFrameTime);
                    x += 2;
                }
                y += 1;
            }
        }
    }

    public virtual void  UpdateClip (){
        // Picks the readout image for counts 0 to 8, and any other count leaves it unchanged. With
        // unlimited ammo, reaching 1 shows the one-round image but resets the count to 8, so the
        // next shot leaves 7.
        switch (ammo)
        {
            case 0:
                clipIndicator.texture = ammo0;
                break;
            case 1:
                clipIndicator.texture = ammo1;
                if (unlimitedAmmo) ammo = 8;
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
            case 7:
                clipIndicator.texture = ammo7;
                break;
            case 8:
                clipIndicator.texture = ammo8;
                break;
        }
    }

    public virtual void  Flash (){
			// Only unsilenced shots show the muzzle flash, restarted from frame 0; silenced shots
			// play only the silenced report.
			if(silenced == false){
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			audio.PlayOneShot(gunShot);  
			}
			else{
			 audio.PlayOneShot(silencedGunShot);
				}
	}

    public virtual IEnumerator EjectBullet (){
        // Uses the same index rotation and timing as EjectShell, but with the six unfired rounds,
        // a texture offset with y 0.5 and the full-round landing sound.
        GameObject ejectedBullet = null;
        switch (ejectBulletReference)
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
        ejectionBullet.renderer.enabled = false;
        ejectedBullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, 0.5f));
        ejectedBullet.active = true;
        ejectedBullet.animation.Play("Eject");
		ejectBulletReference %=6;
		ejectBulletReference += 1;
        int spinSpeed = 0;
        if (isSlowMo)
        {
            spinSpeed = Random.Range(0, 2);
        }
        StartCoroutine(BulletSpin(ejectedBullet, spinSpeed));
        float waitTime = Random.Range(0, 6);
        waitTime /= 10;
        yield return new WaitForSeconds(0.5f + waitTime);
        audio.PlayOneShot(shellFull);
    }

    /// <summary>
    /// Same frame sequence and counts as ShellSpin, with 0.5 added to y in the first two passes.
    /// </summary>
    public virtual IEnumerator BulletSpin (GameObject bullet, int fast)
    {
        yield return new WaitForSeconds(0.02f);
        float y = 0;
        float x;
        while (y < 8)
        {
            x = 0;
            while (x < 8)
            {
                bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * x, 0.5f + y * -0.0625f));
                yield return new WaitForSeconds(animationFrameTime);
                x += 1 + fast;
            }
            y += 1;
        }
        y = 0;
        while (y < 8)
        {
            x = 0;
            while (x < 8)
            {
                bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * x, 0.5f + y * -0.0625f));
                yield return new WaitForSeconds(animationFrameTime);
                x += 2;
            }
            y += 1;
        }
        if (zoomedOut && fast == 1)
        {
            y = 0;
            while (y < 8)
            {
                x = 0;
                while (x < 8)
                {
                    bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * x, y * -0.0625f));
                    yield return new WaitForSeconds(animationFrameTime);
                    x += 2;
                }
                y += 1;
            }
        }
    }

    public virtual IEnumerator triggerHold (){
        // isFiring clears after 0.2 scaled seconds and slideHold after 0.7; in slow motion these
        // are 0.8 and 2.8 real seconds.
        isFiring = true;
        slideHold = true;
        yield return new WaitForSeconds(0.2f);
        isFiring = false;
        yield return new WaitForSeconds(0.5f);
        slideHold = false;
    }

    public virtual void  CheckSlide (){
    }

    public virtual void  SetFilteredTexture (Texture2D newTexture){
        // Applies one texture to the main texture of the seven listed parts; Zoom and SilencerZoom
        // switch between the filtered and unfiltered versions.
        gunFront.renderer.material.SetTexture("_MainTex", newTexture);
        gunBack.renderer.material.SetTexture("_MainTex", newTexture);
        slideOtherSide.renderer.material.SetTexture("_MainTex", newTexture);
        slide.renderer.material.SetTexture("_MainTex", newTexture);
        trigger.renderer.material.SetTexture("_MainTex", newTexture);
        innerBarrel.renderer.material.SetTexture("_MainTex", newTexture);
        clipFull.renderer.material.SetTexture("_MainTex", newTexture);
    }

    public virtual void  SlideTouch (){
        // Casts from the live pointer on every held frame; each branch below handles one named
        // collider.
        Ray touchRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit touchHit = new RaycastHit();
        if (Physics.Raycast(touchRay, out touchHit, 5))
        {
            if ((touchHit.collider.name == "SlideControl") && (movingToOtherSide == false))
            {
                cameraControlScript.SetNavigate(false);
                // On the first frame of a slide drag, this records the grab x and turns off the
                // decocker and hammer colliders, and when the slide is locked back it sets the
                // clip release lever to 180.
                if (slideOffsetCalc == false)
                {
                    decockerControlCollider.active = false;
                    hammerControlCollider.active = false;
                    slideOffset = touchHit.point.x;
                    slideOffsetCalc = true;
                    if (topLock)
                    {
                        int temp = 180;
                        Vector3 temp2 = clipRelease.transform.localEulerAngles;                 
                        clipRelease.transform.localEulerAngles = temp2 = new Vector3(temp2.x, temp2.y, temp);
                    }
                }
                // The slide follows the finger from rest, less topLockOffset when locked. Example:
                // grabbed at x g and now at g - 0.1 without the lock, slideCalc =
                // slideReturnPosition - 0.1. The slide moves only while slideCalc stays between
                // -0.351 and the resting x; outside that range it stays where it last was.
                slideCalc = slideReturnPosition + (touchHit.point.x - slideOffset) - topLockOffset;
                if (!(slideCalc <= -0.351f) && !(slideCalc >= slideReturnPosition))
                {
                    {
                        float temp = slideCalc;
                        Vector3 temp2 = slide.transform.position;
                        slide.transform.position = temp2 = new Vector3(temp, temp2.y, temp2.z);
                    }
                }
                userSliding = true;
                gunBody.animation.wrapMode = WrapMode.Once;
            }
            // In the close view the trigger moves at half the finger's speed, bounded between
            // -0.11 and its resting x. Example: a finger 0.04 left of the grab point gives
            // triggerCalc = rest - 0.02.
            if ((touchHit.collider.name == "TriggerControl") && (zoomedIn == true))
            {
                cameraControlScript.SetNavigate(false);
                if (triggerOffsetCalc == false)
                {
                    triggerOffset = touchHit.point.x;
                    triggerOffsetCalc = true;
                }
                triggerCalc = triggerReturnPosition + ((touchHit.point.x - triggerOffset) / 2);
                if (!(triggerCalc <= -0.11f) && !(triggerCalc >= triggerReturnPosition))
                {
                    {
                        float temp = triggerCalc;
                        Vector3 temp2 = trigger.transform.position;
                        trigger.transform.position = temp2 = new Vector3(temp, temp2.y, temp2.z);
                    }
                }
                // Past -0.105 the trigger fires once with the same rules as FireFromButton;
                // triggerPulledBack stays set until the pointer is released.
                if (!(triggerCalc >= -0.105f) && triggerPulledBack == false)
                {
                    triggerPulledBack = true;
                    if (!isBusy && safetyOn == false)
                    {
                        if (chambered && decockerUp)
                        {
                            StartCoroutine(PrepFireGun());
                            if (ammo == 0) chambered = false;
                            if (ammo > 0)
                            {
                                ammo -= 1;
                                UpdateClip();
                                if (unlimitedAmmo && needsBump) chambered = false;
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
            if ((touchHit.collider.name == "HammerControl") && movingToOtherSide == false)
            {
                // The first contact y is stored, and dragging more than 0.025 below it cocks an
                // uncocked hammer; with the safety on, the hammer is set to drop on release.
                if (!(hammerTouched))
                {
                    hammerTouched = true;
                    hammerTouchPosition = touchHit.point.y;
                }
                if (!(touchHit.point.y >= hammerTouchPosition - 0.025f) && (isCocked == false))
                {
                    isCocked = true;
                    gunBody.animation.Play("HammerBack");
                    audio.PlayOneShot(hammerBack);
                    if (safetyOn)
                    {
                        releaseHammerOnUp = true;
                    }
                }
            }
        }
    }

    public virtual IEnumerator ReleaseHammer (){
        // Clears the pending release and plays HammerForward; one frame later it clicks and clears
        // isCocked.
        releaseHammerOnUp = false;
        gunBody.animation.Play("HammerForward");
        yield return null;
        audio.PlayOneShot(emptyClick);
        isCocked = false;
    }

    public virtual void  TutorialStep (int newStep){
        // Stores the step and updates the hints, with positions in viewport coordinates chosen per
        // side. Callers use 1 after seating with nothing chambered and 2 on a full pull with ammo.
        // They use 3 once chambered with decockerUp or seated with a round in, 4 on a full pull or
        // shot with an empty magazine, 5 after a reload, and 6 once chambered without decockerUp.
        // Any other value only changes tutorialStep.
        tutorialStep = newStep;
        switch (tutorialStep)
        {
            case 1:
                tutorialStep = 1;
                tutorialText.texture = tutorialStep1;
                // The arrow's start point, target and x scale sign are flipped to match the side
                // being viewed.
                if (viewNormal)
                {
                    TutorialArrow.transform.position = new Vector3(0.5147f, 0.7622f, 0);
                    arrowDestination = 0.12f;
                    {
                        float temp = 0.0652f;
                        Vector3 temp2 = TutorialArrow.transform.localScale;
                        TutorialArrow.transform.localScale = temp2 = new Vector3(temp, temp2.y, temp2.z);
                    }
                }
                else
                {
                    TutorialArrow.transform.position = new Vector3(0.3763f, 0.7622f, 0);
                    arrowDestination = 0.76f;
                    {
                        float temp = -0.0652f;
                        Vector3 temp2 = TutorialArrow.transform.localScale;
                        TutorialArrow.transform.localScale = temp2 = new Vector3(temp, temp2.y, temp2.z);
                    }
                }
                TutorialTrigger.enabled = false;
                // The arrow animation and the safety fade run only while the tutorial is on,
                // though the step and text are always updated.
                if (isTutorialOn)
                {
                    StartCoroutine(AnimateArrow());
                    if (TutorialSafety.enabled)
                    {
                        StartCoroutine(FadeOut(TutorialSafety));
                    }
                }
                break;
            case 2:
                tutorialStep = 2;
                tutorialText.texture = tutorialStep2;
                TutorialArrow.enabled = false;
                {
                    float temp = 0.5f;
                    Vector3 temp2 = TutorialArrow.transform.position;
                    TutorialArrow.transform.position = temp2 = new Vector3(temp, temp2.y, temp2.z);
                }
                TutorialTrigger.enabled = false;
                break;
            case 3:
                tutorialStep = 3;
                // Clearing firstBulletFired lets the next shot fade the trigger hint again.
                firstBulletFired = false;
                tutorialText.texture = tutorialStep3;
                TutorialArrow.enabled = false;
                {
                    float temp = 0.5f;
                    Vector3 temp2 = TutorialArrow.transform.position;
                    TutorialArrow.transform.position = temp2 = new Vector3(temp, temp2.y, temp2.z);
                }
                if (viewNormal)
                {
                    TutorialTrigger.transform.position = new Vector3(0.4497f, 0.5308f, 0);
                }
                else
                {
                    TutorialTrigger.transform.position = new Vector3(0.5566f, 0.5308f, 0);
                }
                if (isTutorialOn)
                {
                    TutorialTrigger.enabled = true;
                    if (TutorialSafety.enabled)
                    {
                        StartCoroutine(FadeOut(TutorialSafety));
                    }
                }
                break;
            case 4:
                tutorialStep = 4;
                tutorialText.texture = tutorialStep4;
                TutorialArrow.enabled = false;
                {
                    float temp = 0.5f;
                    Vector3 temp2 = TutorialArrow.transform.position;
                    TutorialArrow.transform.position = temp2 = new Vector3(temp, temp2.y, temp2.z);
                }
                TutorialTrigger.enabled = false;
                break;
            case 5:
                tutorialStep = 5;
                tutorialText.texture = tutorialStep5;
                TutorialArrow.enabled = false;
                {
                    float temp = 0.5f;
                    Vector3 temp2 = TutorialArrow.transform.position;
                    TutorialArrow.transform.position = temp2 = new Vector3(temp, temp2.y, temp2.z);
                }
                TutorialTrigger.enabled = false;
                break;
            case 6:
                tutorialStep = 6;
                if (viewNormal)
                {
                    TutorialSafety.transform.position = new Vector3(0.1751f, 0.5469f, 0);
                    TutorialSafety.texture = safetyNormalTexture;
                }
                else
                {
                    TutorialSafety.transform.position = new Vector3(0.7902f, 0.5469f, 0);
                    TutorialSafety.texture = safetyOtherSideTexture;
                }
                // Fades in the safety hint and fades out the trigger and arrow hints if they are
                // showing.
                if (isTutorialOn)
                {
                    if (!(TutorialSafety.enabled))
                    {
                        StartCoroutine(FadeIn(TutorialSafety));
                    }
                    if (TutorialTrigger.enabled)
                    {
                        StartCoroutine(FadeOut(TutorialTrigger));
                    }
                    if (TutorialArrow.enabled)
                    {
                        StartCoroutine(FadeOut(TutorialArrow));
                    }
                }
                break;
        }
    }

    public virtual IEnumerator TriggerFade ()
    {
        // Lowers the trigger hint's alpha from 0.5 by 0.025 per frame, about 20 frames, then
        // disables it and puts alpha back to 0.5, so it appears at that alpha when next enabled.
        float fadeAmount = 0.5f;
        while (fadeAmount > 0)
        {
            {
                float temp = fadeAmount;
                Color temp2 = TutorialTrigger.color;
                TutorialTrigger.color = temp2 = new Color(temp2.r, temp2.g, temp2.b, temp);
            }
            yield return null;
            fadeAmount -= 0.025f;
        }
        TutorialTrigger.enabled = false;
        {
            float temp = 0.5f;
            Color temp2 = TutorialTrigger.color;
            TutorialTrigger.color = temp2 = new Color(temp2.r, temp2.g, temp2.b, temp);
        }
    }

    public virtual IEnumerator FadeIn (GUITexture fadeIn)
    {
        {
            // Starts the texture at alpha 0, enables it, then raises alpha by 0.025 per frame to
            // 0.5, about 20 frames.
            int temp = 0;
            Color temp2 = fadeIn.color;
            fadeIn.color = temp2 = new Color(temp2.r, temp2.g, temp2.b, temp);
        }
        fadeIn.enabled = true;
        float fadeAmount = 0;
        while (fadeAmount < 0.5f)
        {
            {
                float temp = fadeAmount;
                Color temp2 = fadeIn.color;
                fadeIn.color = temp2 = new Color(temp2.r, temp2.g, temp2.b, temp);
            }
            yield return null;
            fadeAmount += 0.025f;
        }
        {
            float temp = 0.5f;
            Color temp2 = fadeIn.color;
            fadeIn.color = temp2 = new Color(temp2.r, temp2.g, temp2.b, temp);
        }
    }

    public virtual IEnumerator FadeOut (GUITexture fadeOut)
    {
        // Same fade as TriggerFade, applied to any GUITexture: disabled at the end with alpha
        // reset to 0.5.
        float fadeAmount = 0.5f;
        while (fadeAmount > 0)
        {
            {
                float temp = fadeAmount;
                Color temp2 = fadeOut.color;
                fadeOut.color = temp2 = new Color(temp2.r, temp2.g, temp2.b, temp);
            }
            yield return null;
            fadeAmount -= 0.025f;
        }
        fadeOut.enabled = false;
        {
            float temp = 0.5f;
            Color temp2 = fadeOut.color;
            fadeOut.color = temp2 = new Color(temp2.r, temp2.g, temp2.b, temp);
        }
    }

    public virtual void Main()
    {
        // Fills cameraControlScript and newMuzzleAnimationScript from components on mainCamera and
        // newMuzzleFlash, replacing any values already assigned, and hides the flash until Flash
        // shows it.
        cameraControlScript = mainCamera.GetComponent(typeof(AutoMag180CameraControl)) as AutoMag180CameraControl;
        newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
        newMuzzleFlash.active = false;
    }
}
