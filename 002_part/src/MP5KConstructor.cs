/*
 * Runs a touch-driven simulator of a compact submachine gun. It turns screen taps, drags and
 * device shakes into slide racks, trigger pulls, fire-mode changes, magazine removal and
 * insertion, reloads, and settings and tutorial menus. Update polls the pointer each frame:
 * presses go to the Check methods, held drags go to SlideTouch, and releases settle the slide,
 * trigger and magazine. FixedUpdate turns a sharp jolt into a shot or a magazine bump. Coroutines
 * share flags such as ammo, chambered, isBusy, isFiring, triggerHeldDown, the tap counters and
 * slowMoFactor. Start and the delayed cacheReturnPosition must run first, because every drag and
 * release measures against the rest positions they capture.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class MP5KConstructor : MonoBehaviour {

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
    public GameObject innerChamber;

    public GameObject magazine;

    public GameObject fireSelectorAuto;
    public GameObject fireSelectorSemi;
    public GameObject fireSelectorSafe;

    public GameObject gunParent;

    /// <summary>
    /// True while a drag that began on the magazine collider is in progress. SlideTouch keeps
    /// following the finger even off the collider while this is set, and the next release clears
    /// it.
    /// </summary>
    public bool ammoControlTouched;
    /// <summary>
    /// World y of the hit point where the magazine drag began. Every later drag offset is measured
    /// from it.
    /// </summary>
    public float ammoControlOriginalPosition;
    public float ammoControlCurrentPosition;
    /// <summary>
    /// Becomes false once the magazine is pulled more than 0.25 scaled units down. It becomes true
    /// again after Reload or a completed insertion in SlideTouch.
    /// </summary>
    public bool ammoAttached = true;
    /// <summary>
    /// Vertical drag distance multiplied by 10. For example, 0.03 world units down gives -0.3.
    /// </summary>
    public float ammoControlOffset;
    public float ammoControlAdjustedOffset;
    /// <summary>
    /// Resting local y of the magazine, read in cacheReturnPosition. Drags add their offset to it,
    /// and a release while still attached snaps back to it.
    /// </summary>
    public float ammoCrateReturnPosition;
    /// <summary>
    /// True while the removed magazine is still visible. Update lets it fall and clears this once
    /// its local y drops below -15.
    /// </summary>
    public bool ammoOnscreen = true;
    /// <summary>
    /// True from GetNewAmmo until the replacement is inserted or falls away. While set, SlideTouch
    /// moves the magazine in two axes toward the gun.
    /// </summary>
    public bool newAmmoOnScreen;
    public Transform ammoTransform;
    /// <summary>
    /// Extra fall per frame for a released magazine. It grows by 0.015 each frame and returns to 0
    /// once the magazine leaves the screen.
    /// </summary>
    public float ammoAcceleration;
    public bool ammoNeedsGuiding;
    /// <summary>
    /// Local start point of the replacement magazine. SlideTouch adds both drag offsets to it
    /// rather than to the current position.
    /// </summary>
    public Vector3 newAmmoReturnPosition;
    public float ammoControlOriginalPositionX;
    public float ammoControlCurrentPositionX;
    /// <summary>
    /// Horizontal drag distance multiplied by -10, so world x and local x run in opposite
    /// directions.
    /// </summary>
    public float ammoControlOffsetX;
    /// <summary>
    /// Set the first time the replacement magazine is touched. Only after that does releasing it
    /// let it fall.
    /// </summary>
    public bool newAmmoTouchedOnce;
    public bool gettingAmmo;

    public GameObject magazineCollider;
    public BoxCollider magazineBoxCollider;
    public GameObject otherColliders;
    public GameObject slideColliderControl;
    public GameObject newMuzzleFlash;
    public Camera mainCamera;

    /// <summary>
    /// Screen position of the latest press. Every GUI HitTest in the Check methods tests this
    /// point.
    /// </summary>
    private Vector3 fingerPos;
    /// <summary>
    /// Input is ignored until the first release. That release only sets this flag, so the press
    /// that opened the scene never fires or drags.
    /// </summary>
    public bool firstTouch;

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

    public GameObject GUIControlCloseMenu, GUIControlReload, GUIControlSelectGun;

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

    public GameObject silencerAttachedGUI;
    public Texture2D silencerAttachedTexture;
    public Texture2D silencerDetachedTexture;

    public GameObject fireModeGUI;
    public Texture2D autoFireTexture;
    public Texture2D round3Texture;

    public GameObject knifeAttachedGUI;

	public GUITexture tutorialText;
	public Texture2D tutorialStep1, tutorialStep2, tutorialStep3, tutorialStep4, tutorialStep5;
	/// <summary>
	/// Current tutorial stage, 1 to 5. It selects the text texture and marker placement in
	/// TutorialStep.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn = false;
    public GUITexture TutorialArrow, TutorialSlide, TutorialTrigger;
    public bool arrowAnimating;
    /// <summary>
    /// Screen-space x that AnimateArrow eases the tutorial arrow toward. TutorialStep sets it, and
    /// Update also sets it while the knife branch moves the camera.
    /// </summary>
    public float arrowDestination;
    public bool firstBulletFired;

    /// <summary>
    /// triggerHeldDown is set only in fire mode 1 and cleared on release. It is what keeps
    /// CheckAutoFire shooting. autoFireHold marks a short window after release, and is3Round caps a
    /// held burst at three shots through bulletsFired.
    /// </summary>
    public bool triggerHeldDown, autoFireHold, is3Round;
    /// <summary>
    /// isBusy blocks firing, settings toggles and drags while a reload, bayonet or settings
    /// coroutine runs. isFiring stays true for 0.2 s after a shot (triggerHold). chambered means a
    /// round sits in the chamber.
    /// </summary>
    public bool isSettingsMenu, isAccessoriesMenu, isSwiping, isFiring, isBusy, userSliding, triggerSliding, chambered;
    /// <summary>
    /// unlimitedAmmo makes UpdateClip refill to 30 whenever the count reaches 1. regularThumbstick
    /// mirrors the saved thumbstick direction.
    /// </summary>
    public bool unlimitedAmmo, regularThumbstick, triggerPulledBack;
    /// <summary>
    /// silenced chooses the quiet shot sound and the zoom-out GUI behaviour. knifeActive turns an
    /// empty-chamber trigger pull into a bayonet thrust and changes how Update moves the camera.
    /// </summary>
    public bool silenced, knifeActive;
    /// <summary>
    /// True when the camera looks at the gun's normal side. ToggleOtherSide flips it, and the fire
    /// selector, tutorial markers and clip indicator all depend on it.
    /// </summary>
    public bool viewNormal = true;
    /// <summary>
    /// viewDifferentOffset is added to the camera's z: 0 on the normal side, 3.36 on the other
    /// side, and 1.72 mid-turn. viewHeightJumpOffset lifts the camera by 0.175 only during that
    /// turn.
    /// </summary>
    public float viewDifferentOffset, viewHeightJumpOffset;
    /// <summary>
    /// True during the first half of ToggleOtherSide. SlideTouch ignores slide drags while it is
    /// set.
    /// </summary>
    public bool movingToOtherSide;
    /// <summary>
    /// zooming is true while Zoom animates the field of view, so CheckZoom ignores presses until it
    /// ends. zoomedIn records which way the last zoom went.
    /// </summary>
    public bool zooming, zoomedIn, zoomedOut, isSlowMo;

    /// <summary>
    /// Rounds left in the magazine, 0 to 30. It does not count a chambered round, and UpdateClip
    /// maps it to an indicator texture.
    /// </summary>
    public int ammo = 30;
    public int zoomDirection, zoomPivot;
    /// <summary>
    /// triggerTapReference goes up on every release. currentTapReference copies it at a trigger
    /// press. While the two are equal, the same press is still held and automatic fire may
    /// continue.
    /// </summary>
    public int triggerTapReference, currentTapReference;
    /// <summary>
    /// Shots since the last release. FireGun increments it and the three-round cap reads it.
    /// </summary>
    public int bulletsFired;
    /// <summary>
    /// World x of the finger when a slide drag began. slideCalc is the slide position that drag
    /// asks for.
    /// </summary>
    public float slideOffset;
    public float slideCalc;
    /// <summary>
    /// slideOffsetCalc records whether slideOffset has been captured for this drag.
    /// hammerSoundHasTriggered marks that the slide reached full travel and the rack counts.
    /// </summary>
    public bool slideOffsetCalc, triggerOffsetCalc, hammerSoundHasTriggered, needsBump, topLock;
    /// <summary>
    /// Rest positions of the slide (world x) and trigger (local x), read in cacheReturnPosition.
    /// Releases restore them.
    /// </summary>
    public float slideReturnPosition, triggerOffset, triggerCalc, triggerReturnPosition;
    public Vector3 magazineReturnPosition;
    /// <summary>
    /// Rotating indices into the pooled shells (1 to 16) and bullets (1 to 7). Each ejection
    /// advances one and wraps back to 1.
    /// </summary>
    public int ejectShellReference = 1, ejectBulletReference = 1;
    /// <summary>
    /// 1 at normal speed and 0.25 in slow motion. Lerp rates divide by it, and many coroutine waits
    /// multiply by it, so animations keep their real-time pace while Time.timeScale is 0.25.
    /// </summary>
    public float slowMoFactor;
    /// <summary>
    /// Low-pass filtered accelerometer axes. FixedUpdate compares raw readings against them to
    /// detect a shake.
    /// </summary>
    public float inputAcceleration, myAccelerometer1, myAccelerometer2, myAccelerometer3;
    /// <summary>
    /// lastTime is when the last shake was acted on, enforcing a 0.5 s gap. animationFrameTime is
    /// the wait between sprite frames in the spin coroutines.
    /// </summary>
    public float lastTime, globalTriggerReturnPosition, topLockOffset, animationFrameTime;
    /// <summary>
    /// Fire selector position. 1 shows Auto and enables held fire, 2 and 4 show Semi, and 3 shows
    /// Safe, which stops any shot. CheckColliders cycles 1, 2, 3, 4 and back to 1.
    /// </summary>
    public float fireMode = 1;
    /// <summary>
    /// Camera position captured in Start. Every camera offset in Update, Zoom and ReturnCamera is
    /// relative to it.
    /// </summary>
    public Vector3 originalCameraPosition;
    /// <summary>
    /// Camera x distance from its starting x. Update scales it by 1.22 to keep tutorial markers
    /// over the gun while the camera slides.
    /// </summary>
    public float tutorialCameraOffset;
    public MP5KCameraControl cameraControlScript;
    public AnimatedTextureUV newMuzzleAnimationScript;
    public float speed = 5f;
    public Vector3 swipeVector = Vector3.zero;
    public float deceleration = .8f;
    public Transform cameraTransform;
    public Texture2D accessoriesNone;

    public GUITexture clipIndicator;
    public Texture2D ammoBumpReverse, ammoBump;
    /// <summary>
    /// One indicator texture per round count. UpdateClip picks the one matching ammo.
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

    /// <summary>
    /// Pixel coordinates of the press, release and held pointer, truncated to ints from
    /// Input.mousePosition.
    /// </summary>
    private int downX, downY, upX, upY, mouseX, mouseY;
    private float touch1, touch2, touch3;

    public AudioClip gunShot, silencedGunShot, pullBack, letGo, emptyClick, shellEmpty, shellEmpty2, shellEmpty3, shellFull;
    public AudioClip reload1, reload2, reload3;
    public AudioClip menuSound1, menuSound2, selectiveFireSound, whoosh;

    public GameObject shell1, shell2, shell3, shell4, shell5, shell6, shell7, shell8, shell9, shell10, shell11, shell12, shell13, shell14, shell15, shell16;
    public GameObject bullet1, bullet2, bullet3, bullet4, bullet5, bullet6, bullet7, bullet8;
    /// <summary>
    /// Pool of sources for unsilenced shots. Flash uses them in turn, so a new shot restarts the
    /// next source instead of cutting off the last one until the pool wraps.
    /// </summary>
    public AudioSource[] soundMaker;
    public AudioSource[] shellSoundMaker;
    /// <summary>
    /// Index of the next source in soundMaker and shellSoundMaker. Each wraps to 0 at the array
    /// length.
    /// </summary>
    private int soundEmitter;
    private int shellSoundEmitter;

    public virtual void OnApplicationPause(bool paused)
    {
        // On pause, allows a resumed session to continue within 120000 ms (two minutes), then ends
        // the analytics session. Resuming starts a new one.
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

    public virtual void Awake()
    {
        // Finds each GUI object by its full hierarchy path. Start and the Check methods use these
        // without null checks, so the paths must match the scene.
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

        // Loads the on and off textures for each menu button from a Resources folder. Those
        // toggles swap the textures in place.
        settingsButtonActiveGUI = (Texture2D) (Resources.Load("SimulatorGUI/Menu-SettingsActive"));
        settingsButtonInactiveGUI = (Texture2D) (Resources.Load("SimulatorGUI/Menu-SettingsInactive"));
        fireButtonActiveGUI = (Texture2D) (Resources.Load("SimulatorGUI/Menu-FireActive"));
        fireButtonInactiveGUI = (Texture2D) (Resources.Load("SimulatorGUI/Menu-FireInactive"));
        zoomButtonActiveGUI = (Texture2D) (Resources.Load("SimulatorGUI/Menu-ZoomActive"));
        zoomButtonInactiveGUI = (Texture2D) (Resources.Load("SimulatorGUI/Menu-ZoomInactive"));
        tutorialButtonActiveGUI = (Texture2D) (Resources.Load("SimulatorGUI/Menu-TutorialActive"));
        tutorialButtonInactiveGUI = (Texture2D) (Resources.Load("SimulatorGUI/Menu-TutorialInactive"));
        slowMo2DTexture = (Texture2D) (Resources.Load("SimulatorGUI/Menu-MotionSlow"));
        fastMo2DTexture = (Texture2D) (Resources.Load("SimulatorGUI/Menu-MotionNormal"));

        unlimitedAmmoTexture = (Texture2D) (Resources.Load("SimulatorGUI/Menu-AmmoUnlimited"));
        limitedAmmoTexture = (Texture2D) (Resources.Load("SimulatorGUI/Menu-AmmoLimited"));

        regularControlTexture = (Texture2D) (Resources.Load("SimulatorGUI/Menu-ThumbstickRegular"));
        invertedControlTexture = (Texture2D) (Resources.Load("SimulatorGUI/Menu-ThumbstickInverted"));

    }

    public virtual void Start()
    {
        // Forces landscape-left so the fixed screen-space positions used by the tutorial markers
        // line up.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        hasBaseWeaponPack = true;
        is3Round = false;
        // Records the scene's camera position once. Later camera moves are offsets from it, so
        // moving the camera before Start would shift every view.
        originalCameraPosition = mainCamera.transform.position;
        // Starts every scene at normal speed with a full, limited magazine and all menu panels
        // hidden, whatever was set in an earlier scene.
        slowMoGUI.guiTexture.texture = fastMo2DTexture;
		ammo = 30;
		unlimitedAmmo = false;
		userSliding = triggerSliding = triggerPulledBack = false;
        // Rest positions are read only after a short delay. Slide and magazine logic compares
        // against them, so it is meaningful only once that coroutine has finished.
        StartCoroutine(cacheReturnPosition());
        cameraTransform = mainCamera.transform;
        isSettingsMenu = false;
        settingsMenuGUI.guiTexture.enabled = false;
        slowMoGUI.guiTexture.enabled = false;
        unlimitedAmmoGUI.guiTexture.enabled = false;
        thumbstickControlGUI.guiTexture.enabled = false;
        // GetFloat returns 0 for a missing key, so a first run falls into the regular branch. Only
        // a saved -1 selects inverted.
        float thumbstickSetting = PlayerPrefs.GetFloat("thumbstickDirection");
        if(thumbstickSetting == -1)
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
        // Time.timeScale is global and survives scene loads, so it is reset here in case slow
        // motion was left on.
        Time.timeScale = 1;
        slowMoFactor = 1;
    }

    public virtual IEnumerator cacheReturnPosition()
    {
        // Waits 0.2 s, then captures the rest values that releases and drags measure against.
        yield return new WaitForSeconds(.2f);
        slideReturnPosition = slide.transform.position.x;
        globalTriggerReturnPosition = trigger.transform.position.x;
        triggerReturnPosition = trigger.transform.localPosition.x;
        ammoTransform = magazine.transform;
        // Parents the magazine's collider to the magazine so it moves with the magazine during
        // drags and falls.
        magazineCollider.transform.parent = ammoTransform;
        ammoCrateReturnPosition = ammoTransform.localPosition.y;
        // Fixed local spot where a replacement magazine appears. SlideTouch's insertion window is
        // measured around this point.
        newAmmoReturnPosition = new Vector3(-3.764f, -2.436f, -.307f);
        magazineReturnPosition = magazine.transform.position;

    }

    public virtual void FixedUpdate()
    {   
        // Exponential smoothing with weight 0.1 on the new sample.
        myAccelerometer1 = Input.acceleration.x * .1f + myAccelerometer1 * .9f;
        myAccelerometer2 = Input.acceleration.y * .1f + myAccelerometer2 * .9f;
        myAccelerometer3 = Input.acceleration.z * .1f + myAccelerometer3 * .9f;

        // Subtracting the smoothed value leaves only the sudden change. For example, a jolt of 2.5
        // on x from rest moves the filter to 0.25, so deltaX is 2.25, which passes the 2.2
        // threshold.
        float deltaX = Input.acceleration.x - myAccelerometer1;
        float deltaY = Input.acceleration.y - myAccelerometer2;
        float deltaZ = Input.acceleration.z - myAccelerometer3;

        float vector = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);

        if (vector >= 2.2f)
        {
            // Allows at most one shake action per 0.5 s of game time.
            if (Time.time > lastTime + .5f)
            {
                // A shake fires like a button press only when no bump is pending and the gun is
                // idle, not mid-shot, not busy and not holding the trigger.
                if(!needsBump)
                {
                    if (!isFiring)
                    {
                        if (!isBusy)
                        {
                            if (!triggerHeldDown)
                            {
                                FireFromButton();   
                            }
                        }
                    }
                }

                // With a bump pending, the same shake performs the bump instead. The flag is
                // cleared first so the next shake cannot repeat it.
                if (needsBump == true)
                {
                    needsBump = false;
                    StartCoroutine(Bump());
                }
                
                lastTime = Time.time;
            }
        }
    }
    
    public virtual void Update()
    {


        // Eases the camera toward its target pose every frame. The rate is Time.deltaTime × 25 /
        // slowMoFactor. Because deltaTime shrinks with timeScale, dividing by 0.25 in slow motion
        // restores the normal rate. At 60 fps both cases give about 0.42 per frame.
        if (!zoomedIn)
        {
            if (!zoomedOut)
            {
                if (!knifeActive)
                {
                    if (mainCamera.transform.position != originalCameraPosition + new Vector3(0, 0, viewDifferentOffset))
                    {
                        cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
                    }
                }
                else
                {
                    // With the knife branch, only z is eased, so x and y stay where they are.
                    if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
                    {
                        cameraTransform.position = new Vector3(cameraTransform.position.x, cameraTransform.position.y, Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor));
                        tutorialCameraOffset = cameraTransform.position.x - originalCameraPosition.x;
                        // Keeps the tutorial trigger and slide markers over the gun while the
                        // camera slides. The marker positions mirror around different anchors for
                        // each side.
                        if (isTutorialOn)
                        {
                            if (viewNormal == true)
                            {
                                TutorialTrigger.transform.position = new Vector3(0.2587f - tutorialCameraOffset * 1.22f, TutorialTrigger.transform.position.y, TutorialTrigger.transform.position.z);
                                TutorialSlide.transform.position = new Vector3(0.2142f - tutorialCameraOffset * 1.22f, TutorialSlide.transform.position.y, TutorialSlide.transform.position.z);
                                arrowDestination = 0.1448f - tutorialCameraOffset * 1.22f;
                            }
                            else
                            {
                                TutorialTrigger.transform.position = new Vector3(0.5683f + tutorialCameraOffset * 1.22f, TutorialTrigger.transform.position.y, TutorialTrigger.transform.position.z);
                                TutorialSlide.transform.position = new Vector3(0.668f + tutorialCameraOffset * 1.22f, TutorialSlide.transform.position.y, TutorialSlide.transform.position.z);
                                arrowDestination = 0.7382f + tutorialCameraOffset * 1.22f;
                            }
                        }
                    }
                }
            }
            else
            {
                // This branch adds 0.23 to x.
                if (mainCamera.transform.position != originalCameraPosition + new Vector3(.23f, 0, viewDifferentOffset))
                {
                    cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(.23f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
                }
            }
        }
        else
        {
            // While zoomed in, only z is eased, leaving x to Zoom's own lerp.
            if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
            {
                cameraTransform.position = new Vector3(cameraTransform.position.x, cameraTransform.position.y, Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor));
            }
        }

        

        // The back key returns to gun selection through the loading scene, which reads the
        // LoadLevel preference. Time scale is reset first so slow motion does not carry over.
        if (Input.GetKeyUp (KeyCode.Escape) && firstTouch == true)
        {
            Time.timeScale = 1;
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }

        // The hardware menu key opens or closes the settings panel.
        if (Input.GetKeyUp (KeyCode.Menu) && firstTouch == true)
        {
            audio.PlayOneShot(menuSound1);
            StartCoroutine(ToggleSettings());
        }

        // A pulled-out magazine that is not held falls faster each frame. It drops 0.05, then
        // 0.065, then 0.08 local units, and so on.
        if (ammoAttached == false && ammoOnscreen == true)
        {
           
            if (ammoControlTouched == false)
            {
                ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoTransform.localPosition.y - (.05f + ammoAcceleration), ammoTransform.localPosition.z);
                ammoAcceleration += .015f;
            }

            // Once below -15 it counts as gone, and a replacement is requested.
            if (ammoTransform.localPosition.y < -15)
            {
                ammoOnscreen = false;
                StartCoroutine(GetNewAmmo());
                ammoAcceleration = 0;
            }
        }

        // The replacement magazine only falls after it has been touched and let go. Until then it
        // waits where GetNewAmmo's animation left it.
        if (newAmmoOnScreen == true && ammoAttached == false)
        {
            if (ammoControlTouched == false && newAmmoTouchedOnce == true)
            {
                ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoTransform.localPosition.y - (.05f + ammoAcceleration), ammoTransform.localPosition.z);
                ammoAcceleration += .015f;
            }

            if (ammoTransform.localPosition.y < -15)
            {
                newAmmoOnScreen = false;
                StartCoroutine(GetNewAmmo());
                ammoAcceleration = 0;
                newAmmoTouchedOnce = false;
            }
        }

        //keep the slide open if it's pulled back
        if (userSliding == true)
        {
            //if the slide is less than this, we're at the full position
            if (slideCalc < .135f)
            {
                // Runs once per rack, on the first frame the slide passes full travel. The slide
                // is pinned at 0.132, which matches SlideTouch's lower limit.
                if (hammerSoundHasTriggered == false)
                {
                    slide.transform.position = new Vector3(.132f, slide.transform.position.y, slide.transform.position.z);
                    audio.PlayOneShot(pullBack);
                    hammerSoundHasTriggered = true;
                    // The tutorial moves to step 2 (release the slide) when rounds remain, or to
                    // step 4 when the magazine is empty.
                    if (ammo > 0)
                        TutorialStep(2);
                    else
                        TutorialStep(4);

                    // Racking over a chambered round throws out a live bullet. This is skipped
                    // while a shot is still in progress.
                    if (chambered == true && isFiring == false)
                    {
                        StartCoroutine(EjectBullet());
                    }
                }
            }

        }

        // A press records its position for the HitTests, then tries each control. Several controls
        // can react to the same press.
        if (Input.GetMouseButtonDown(0) && firstTouch == true)
        {
            downX = (int)Input.mousePosition.x;
            downY = (int)Input.mousePosition.y;
            fingerPos = Input.mousePosition;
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
                // The accessories panel answers fewer controls than the main settings panel.
                if (isAccessoriesMenu == true)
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
                    // CheckSettings comes after CheckCloseSettings. A close has already set isBusy
                    // inside ToggleSettings, so the same press cannot reopen the panel.
                    CheckSettings();
                    CheckBackToGunSelection();
                }
            }
  
        }

        if(Input.GetMouseButtonUp(0))
        {
            if (firstTouch == true)
            {
                // Bumping the counter ends automatic fire. Any pending ConstantFireTimer from this
                // press now sees a different value and stops.
                triggerTapReference++;
                triggerHeldDown = false;
                bulletsFired = 0;
                // Opens a short window in which a fresh press does not renew currentTapReference,
                // so quick taps fire single shots.
                StartCoroutine(AutoFireHold());
                GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;

                upX = (int)Input.mousePosition.x;
                upY = (int)Input.mousePosition.y;
                if(isSettingsMenu == false)
                {
                    if(userSliding == true)
                    {
                        //set volume based on how far the distance travelled was. i.e. if you just barely ticked it, the sound should be much softer
                        float soundCalc = slideReturnPosition - slideCalc;
                        soundCalc = Mathf.Clamp(soundCalc,0,.08f);
                        soundCalc /= .08f;
                        userSliding = false;
                        audio.PlayOneShot(letGo, soundCalc);
                        topLock = false;
                        topLockOffset = 0;
                        // Only a full rack feeds the chamber. With rounds left it chambers one and
                        // lowers ammo. With none it leaves the chamber empty.
                        if (hammerSoundHasTriggered == true)
                        {
                            if (ammo == 0)
                                chambered = false;

                            if (ammo > 0)
                            {
                                chambered = true;
                                ammo--;
                                UpdateClip();
                                TutorialStep(3);
                            }
                        }
                        hammerSoundHasTriggered = false;
                        slideOffsetCalc = false;
                        // Returns the slide to rest. Clearing slideOffsetCalc makes the next drag
                        // capture a new start point.
                        slide.transform.position = new Vector3(slideReturnPosition, slide.transform.position.y, slide.transform.position.z);
                        
                    }

                    triggerOffsetCalc = false;
                    triggerPulledBack = false;
                    trigger.transform.localPosition = new Vector3(triggerReturnPosition, trigger.transform.localPosition.y, trigger.transform.localPosition.z);

                    // Restores the colliders that SlideTouch switched off while the magazine was
                    // being dragged.
                    otherColliders.SetActiveRecursively(true);
                    magazineCollider.active = true;

                    // A magazine drag that ends while still attached snaps back to its rest
                    // height. The box collider shrinks from its enlarged drag size.
                    if (ammoControlTouched == true)
                    {
                        if (ammoAttached == true)
                        {
                            ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x,ammoCrateReturnPosition, ammoTransform.localPosition.z);
                        }
                        magazineBoxCollider.size = new Vector3(.09f, .12f, .05f);
                    }

                    ammoControlTouched = false;
                }
                
            }
            else
            {
                // The first release only enables input; see firstTouch.
                firstTouch = true;
            }
        }
        if (Input.GetMouseButton(0) && firstTouch == true)
        {
            mouseX = (int)Input.mousePosition.x;
            mouseY = (int)Input.mousePosition.y;
            // Each held frame starts a new SlideTouch. It raycasts once and usually finishes in
            // that same frame.
            if (isSettingsMenu == false && isBusy == false)
            {
                StartCoroutine(SlideTouch());
            }
        }
    }

    public virtual void CheckBackToGunSelection()
    {
        // Same exit path as the back key.
        if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
        {
            Time.timeScale = 1;
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }
    }

    public virtual void CheckZoom()
    {
        // Presses are ignored while a zoom is still animating.
        if (GUIZoomButton.guiTexture.HitTest(fingerPos) && zooming == false)
        {
            StartCoroutine(Zoom());
            cameraControlScript.SetNavigate(false);
        }
    }

    public virtual IEnumerator Zoom()
    {
        // Zooming out steps the field of view from 9 to 17 in whole degrees, then sets 18.25. Each
        // wait is 0.016 × slowMoFactor scaled seconds, so it lasts about 0.016 real seconds at
        // either speed.
        if (zoomedIn == true)
        {
            zooming = true;
            zoomedIn = false;
            cameraControlScript.zoomedIn = false;
            // Either hides or flashes the move pad GUI, depending on the silenced and knife flags.
            if (silenced == false && knifeActive == false)
            {
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
            }
            else
            {
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
            }
            GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
            for (int i = 9; i < 18; i++)
            {
                mainCamera.fieldOfView = i;
                yield return new WaitForSeconds(.016f * slowMoFactor);
            }
            mainCamera.fieldOfView = 18.25f;
            zooming = false;
        }
        else
        {
            // Zooming in closes the tutorial first.
            if (isTutorialOn == true)
                ToggleTutorialObjects();

            zooming = true;
            zoomedIn = true;
            cameraControlScript.zoomedIn = true;
            cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
            GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
            // Steps 18.2, 17.2 and so on down to 10.2 (nine frames) while easing the camera toward
            // an x offset of -0.128, then settles at 9.175.
            for (float i = 18.200f; i > 10; i--)
            {
                mainCamera.fieldOfView = i;
                cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-.1284743f, 0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
                yield return new WaitForSeconds(.016f * slowMoFactor);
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

    public virtual void SlowMo()
    {
        // Slow motion sets the global time scale to 0.25 and lowers audio pitch. It also gives the
        // camera, touch pad and muzzle animation their own slow settings. Spin frames use 0.01
        // scaled seconds, which is 0.04 real seconds at that scale.
        if (isSlowMo == true)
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
            animationFrameTime = .016f;
        }
        else
        {
            audio.PlayOneShot(menuSound2);
            isSlowMo = true;
            newMuzzleAnimationScript.isSlowMo = true;
            cameraControlScript.moveTouchPad.slowMoFactor = .25f;
            slowMoGUI.guiTexture.texture = slowMo2DTexture;
            Time.timeScale = .25f;
            slowMoFactor = .25f;
            audio.pitch = .75f;
            cameraControlScript.speed = 2;
            animationFrameTime = .01f;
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

    public virtual void LimitAmmo()
    {
        // Turning unlimited ammo on also refills the magazine to 30 and redraws the indicator.
        if (unlimitedAmmo == true)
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
            ammo = 30;
            UpdateClip();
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

    public virtual void SetThumbstick()
    {
        // Saves the choice as -1 or 1 under the key Start reads, so it persists between sessions.
        if (regularThumbstick == true)
        {
            audio.PlayOneShot(menuSound1);
            regularThumbstick = false;
            PlayerPrefs.SetFloat("thumbstickDirection", -1f);
            cameraControlScript.thumbstickDirection =  -1f;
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

    public virtual void ChooseAccessories()
    {
        // Swaps the settings panel for the accessories panel and sets the flag that limits which
        // controls Update checks.
        isAccessoriesMenu = true;
        audio.PlayOneShot(menuSound2);
        settingsMenuGUI.guiTexture.enabled = false;
        slowMoGUI.guiTexture.enabled = false;
        unlimitedAmmoGUI.guiTexture.enabled = false;
        thumbstickControlGUI.guiTexture.enabled = false;
        accessoriesMenuGUI.guiTexture.enabled = true;
        knifeAttachedGUI.guiTexture.enabled = true;
    }

    public virtual IEnumerator ReturnCamera()
    {
        // Eases the camera toward its base pose plus viewDifferentOffset over 31 steps. This rate
        // is not divided by slowMoFactor.
        for(int i = 1; i < 32; i++)
        {
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, 0, viewDifferentOffset), Time.deltaTime * 25);
            yield return new WaitForSeconds(.016f * slowMoFactor);
        }
    }

    public virtual void CheckOtherSide()
    {
        if (otherSideGUI.guiTexture.HitTest(fingerPos))
        {
            StartCoroutine(ToggleOtherSide());
        }
    }

    public virtual IEnumerator ToggleOtherSide()
    {
        // The move happens in two phases. First the offsets are set to a midpoint with a small
        // lift, and Update's easing starts the move. After 0.25 × slowMoFactor seconds the gun
        // halves swap visibility and the camera yaw flips 180°. The final offset is then set.
        if (viewNormal == true)
        {
            movingToOtherSide = true;
            viewNormal = false;
            viewDifferentOffset = 1.72f;
            viewHeightJumpOffset = .175f;
            yield return new WaitForSeconds(.25f*slowMoFactor);
            gunBody.renderer.enabled = false;
            gunBack.renderer.enabled = true;
            slide.renderer.enabled = true;
            // A negative x scale mirrors the clip indicator on the far side.
            clipIndicator.transform.localScale = new Vector3(-.08875f,.3125f,1);
            if (needsBump == true)
                clipIndicator.guiTexture.texture = ammoBumpReverse;

            // Re-runs the current step so the tutorial markers move to the positions for the new
            // side.
            if (isTutorialOn == true)
                TutorialStep(tutorialStep);
            mainCamera.transform.localEulerAngles = mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 180, mainCamera.transform.localEulerAngles.z);
            viewDifferentOffset = 3.36f;
            viewHeightJumpOffset = 0;
            movingToOtherSide = false;
        }
        else
        {
            movingToOtherSide = true;
            viewNormal = true;
            viewDifferentOffset = 1.72f;
            viewHeightJumpOffset = .175f;
            yield return new WaitForSeconds(.25f * slowMoFactor);
            gunBody.renderer.enabled = true;
            gunBack.renderer.enabled = false;
            slide.renderer.enabled = false;
            if (needsBump == true)
                clipIndicator.guiTexture.texture = ammoBump;
            clipIndicator.transform.localScale = new Vector3(.08875f, .3125f, 1);
            if (isTutorialOn == true)
                TutorialStep(tutorialStep);
            mainCamera.transform.localEulerAngles = mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 0, mainCamera.transform.localEulerAngles.z);
            // Back on the normal side, both offsets return to 0, so Update eases the camera to its
            // original position.
            viewDifferentOffset = 0;
            viewHeightJumpOffset = 0;
            movingToOtherSide = false;
        }
    }

    public virtual void CheckSettings()
    {
        // Only opens the panel. Closing goes through CheckCloseSettings.
        if (GUISettingsButton.guiTexture.HitTest(fingerPos) && isSettingsMenu == false && isBusy == false)
        {
            StartCoroutine(ToggleSettings());
        }
    }

    public virtual IEnumerator ToggleSettings()
    {
        // isBusy is held for one frame. Checks later in the same press, such as firing, reloading
        // and reopening, see it and skip.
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
            isAccessoriesMenu = false;
            GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
            settingsMenuGUI.guiTexture.enabled = true;
            accessoriesMenuGUI.guiTexture.enabled = false;
            slowMoGUI.guiTexture.enabled = true;
            unlimitedAmmoGUI.guiTexture.enabled = true;
            thumbstickControlGUI.guiTexture.enabled = true;
            otherSideGUI.guiTexture.enabled = false;
            topMenuGUI.guiTexture.enabled = true;
            // Opening settings also closes the tutorial so its markers do not sit over the panel.
            if (isTutorialOn == true)
                ToggleTutorialObjects();
        }
        yield return null;
        isBusy = false;
    }

    public virtual void CheckCloseSettings()
    {
        // Closes on a tap outside the panel that is not on the gun-select control, or on the close
        // control, even if that control lies inside the panel.
        if((!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu == true && !GUIControlSelectGun.guiTexture.HitTest(fingerPos)) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
            StartCoroutine(ToggleSettings());
    }

    public virtual void CheckTutorial()
    {
        if (GUITutorialButton.guiTexture.HitTest(fingerPos))
        {
            ToggleTutorialObjects();
        }
    }

    public virtual void ToggleTutorialObjects()
    {
        // Turning the tutorial on drops slow motion and zooms out, then redraws the current step.
        // Turning it off fades out only the markers that are showing.
        if (isTutorialOn == false)
        {
            if (isSlowMo == true)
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
                if (zoomedIn == true)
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

            if (TutorialSlide.guiTexture.enabled == true)
                StartCoroutine(FadeOut(TutorialSlide));
        }
    }

    public virtual IEnumerator AnimateArrow()
    {
        // Runs only while the tutorial is on step 1. Each frame it eases the arrow's x toward
        // arrowDestination at rate deltaTime × 4 / slowMoFactor. arrowAnimating stops TutorialStep
        // from starting a second loop.
        TutorialArrow.guiTexture.enabled = true;

        Transform arrowTransform;
        arrowTransform = TutorialArrow.transform;
        arrowAnimating = true;
        while(tutorialStep == 1 && isTutorialOn == true)
        {
            arrowTransform.position = new Vector3(Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor), arrowTransform.position.y, arrowTransform.position.z);
            yield return new WaitForSeconds(.016f);
        }
        arrowAnimating = false;
    }

    public virtual void CheckFireButton()
    {
        if (GUIFireButton.guiTexture.HitTest(fingerPos))
        {
            // Inside the post-release window the old reference is kept. Example: the press copies
            // 0, the release makes the counter 1, and a new press within 0.11 s keeps 0. After
            // 0.0667 s the auto-fire timer sees 1 ≠ 0 and fires nothing more.
            if(autoFireHold == false)
                currentTapReference = triggerTapReference;
            GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
            // Only fire mode 1 marks the trigger as held, so only it continues into automatic
            // fire.
            if (fireMode == 1)
                triggerHeldDown = true;
            
            if (isBusy == false)
            {
                if (isFiring == false)
                {
                    FireFromButton();
                }
            }
        }
    }
    public virtual void FireFromButton()
    {
        // Re-parents the magazine to the gun body before anything else, so it moves with the
        // firing animation.
        magazine.transform.parent = gunBody.transform;
        if (isBusy == false)
        {
            // Fire mode 3 blocks the shot here, so the else branch plays an empty click (or
            // bayonet thrust) instead.
            if (chambered == true && fireMode != 3)
            {
                FireGun();

                StartCoroutine(ConstantFireTimer());

                // The zero check comes before the decrement. With ammo 1, a shot leaves ammo 0 and
                // the chamber full, and the next shot empties the chamber.
                if (ammo == 0)
                    chambered = false;

                if (ammo > 0)
                {
                    ammo--;
                    UpdateClip();
                }

                // With unlimited ammo and a bump pending, the chamber is emptied after this shot.
                if ((unlimitedAmmo == true) && needsBump == true)
                    chambered = false;

                // Marks the gun as firing for 0.2 s, which blocks shake-fire, reloading and
                // collider presses.
                StartCoroutine(triggerHold());
            }
            else
            {
                if (knifeActive == false)
                    audio.PlayOneShot(emptyClick);
                else
                    StartCoroutine(FireBayonet());
            }
        }
    }

    public virtual IEnumerator AutoFireHold()
    {
        autoFireHold = true;
        // Window length is 0.11 scaled seconds, or 0.05 in slow motion. At a 0.25 time scale that
        // is 0.2 real seconds.
        if (isSlowMo == false)
            yield return new WaitForSeconds(.11f);
        else
            yield return new WaitForSeconds(.05f);
        autoFireHold = false;
    }

    public virtual IEnumerator ConstantFireTimer()
    {
        // Waits 0.0667 scaled seconds, about 15 shots per second. It continues only if the same
        // press is still held.
        yield return new WaitForSeconds(.0667f);
        if (triggerTapReference == currentTapReference)
            CheckAutoFire();
    }

    public virtual void CheckAutoFire()
    {
        if (triggerHeldDown == true)
        {
            if (chambered == true)
            {
                FireGun();

                // Each shot schedules the next one. With is3Round, FireGun's counter stops the
                // chain at three shots in a hold: the first shot makes it 1, the next makes it 2
                // and schedules again, and the third makes it 3 and stops.
                if (is3Round == true)
                {
                    if (bulletsFired < 3)
                        StartCoroutine(ConstantFireTimer());
                }
                else
                {
                    StartCoroutine(ConstantFireTimer());
                }

                if (ammo == 0)
                    chambered = false;

                if (ammo > 0)
                {
                    ammo--;
                    UpdateClip();
                }

                if ((unlimitedAmmo == true) && needsBump == true)
                    chambered = false;
            }
            else
            {
                // An empty chamber during a held burst clicks once. The chain then stops because
                // nothing reschedules it.
                audio.PlayOneShot(emptyClick);
            }
        }

    }

    public virtual void CheckReloadButton()
    {
        if(GUIControlReload.guiTexture.HitTest(fingerPos))
        {
            // With a bump pending, the reload control performs the bump. Otherwise it runs a full
            // reload.
            if(needsBump == false)
            {
                cameraControlScript.SetNavigate(false);
                StartCoroutine(Reload());
            }
            else
            {
                needsBump = false;
                StartCoroutine(Bump());
            }
        }
    }

	/// <summary>
	/// Drains the count first, unless the reload is refused because the gun is busy or firing.
	/// </summary>
	public virtual IEnumerator Reload()
    {
        // Refused while busy or mid-shot. Otherwise the count drops to 0 at once, so the indicator
        // and tutorial treat the gun as empty during the animation.
        if (isBusy == false && isFiring == false)
        {
            ammo = 0;
            isBusy = true;
            // When a replacement is already showing, the clip-out animation and its 0.8 s wait are
            // skipped.
            if (newAmmoOnScreen == true)
            {
            }
            else
            {
                audio.PlayOneShot(reload1);
                gunBody.animation.Rewind("ClipOut");
                gunBody.animation.Play("ClipOut");
                yield return new WaitForSeconds(.8f);
            }
            gunBody.animation.Rewind("ClipIn");
            gunBody.animation.Play("ClipIn");

            // Waits for the clip-in animation. The slow-motion wait is longer in scaled time.
            if (isSlowMo == false)
                yield return new WaitForSeconds(.41f);
            else
                yield return new WaitForSeconds(.6f);

            audio.PlayOneShot(reload2);
            magazine.active = true;
            isBusy = false;
            ammo = 30;

            // The tutorial goes to step 1 (rack the slide) if the chamber is empty, or step 3
            // (pull the trigger) if a round is already chambered.
            if (chambered == false)
                TutorialStep(1);
            else
                TutorialStep(3);
            UpdateClip();
            // Clears every drag and fall flag so Update stops moving the magazine.
            newAmmoOnScreen = false;
            ammoNeedsGuiding = false;
            ammoAttached = true;
            ammoOnscreen = true;
        }
    }

    public virtual IEnumerator GetNewAmmo()
    {
        // gettingAmmo is true only during the 0.5 s before the replacement appears.
        gettingAmmo = true;
        audio.PlayOneShot(reload3);
        clipIndicator.guiTexture.enabled = true;
        yield return new WaitForSeconds(.5f);
        gunBody.animation.Play("ClipAppear");
        newAmmoOnScreen = true;
        ammoNeedsGuiding = true;
        gettingAmmo = false;
    }

    public virtual IEnumerator Bump()
    {
        // Refills to 30 at once. The animation variant depends on whether topLock is set.
        ammo = 30;
        UpdateClip();
        audio.PlayOneShot(reload3);
        if (topLock == false)
        {
            gunBody.animation.Rewind("Bump");
            gunBody.animation.Play("Bump");
        }
        else
        {
            gunBody.animation.Rewind("BumpToplock");
            gunBody.animation.Play("BumpToplock");
        }
        yield return new WaitForSeconds(.3f);
    }

    public virtual void CheckColliders()
    {
        // Casts from the main camera through the press point, up to 5 units. It then matches the
        // hit collider's name against the control names.
        if (isFiring == false)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(ray, out hit, 5))
            {
                if(hit.collider.name == "MagReleaseControl")
                {
                    StartCoroutine(Reload());
                }
                if (hit.collider.name == "FireSelectControl")
                {
                    // The selector responds only on the normal side.
                    if(viewNormal == true)
                    {
                        audio.PlayOneShot(menuSound2);
                        if (fireMode == 1)
                        {
                            fireMode = 2;
                            fireSelectorAuto.renderer.enabled = false;
                            fireSelectorSemi.renderer.enabled = true;
                        }
                        else if (fireMode == 2)
                        {
                            fireMode = 3;
                            fireSelectorSemi.renderer.enabled = false;
                            fireSelectorSafe.renderer.enabled = true;
                        }
                        else if (fireMode == 3)
                        {
                            fireMode = 4;
                            fireSelectorSafe.renderer.enabled = false;
                            fireSelectorSemi.renderer.enabled = true;
                        }
                        else if (fireMode == 4)
                        {
                            fireMode = 1;
                            fireSelectorSemi.renderer.enabled = false;
                            fireSelectorAuto.renderer.enabled = true;
                        }
                    }
                }

                if (hit.collider.name == "TriggerControl")
                {
                    // Unlike the fire button, the trigger also snaps the magazine back to its
                    // cached world position.
                    magazine.transform.parent = gunBody.transform;
                    magazine.transform.position = magazineReturnPosition;
                    if (autoFireHold == false)
                        currentTapReference = triggerTapReference;

                    if (fireMode == 1)
                        triggerHeldDown = true;
                    
                    cameraControlScript.SetNavigate(false);
                    if (isBusy == false)
                    {
                        // Same firing path as FireFromButton, except an empty chamber always
                        // clicks here, with no bayonet.
                        if (chambered == true && fireMode != 3)
                        {
                            FireGun();

                            StartCoroutine(ConstantFireTimer());

                            if (ammo == 0)
                                chambered = false;

                            if (ammo > 0)
                            {
                                ammo--;
                                UpdateClip();
                            }

                            if((unlimitedAmmo == true) && needsBump == true)
                                chambered = false;

                            StartCoroutine(triggerHold());
                        }
                        else
                        {
                            audio.PlayOneShot(emptyClick);
                        }
                    }
                }
            }
        }
    }

    public virtual void FireGun()
    {
        if (isTutorialOn == true && firstBulletFired == false)
        {
            firstBulletFired = false;
            StartCoroutine(FadeOut(TutorialTrigger));
        }
        // Firing with ammo 0 means the last chambered round is going, so the tutorial moves to its
        // reload step.
        if (ammo == 0)
            TutorialStep(4);

        gunBody.animation.Rewind("Fire");
        gunBody.animation.Play("Fire");
        // Each shot ejects a shell, shows the flash or silenced sound, and counts toward the
        // three-round cap.
        StartCoroutine(EjectShell());
        Flash();
        bulletsFired++;
    }

    public virtual IEnumerator FireBayonet()
    {
        // Holds isBusy for about 0.85 scaled seconds. The whoosh plays 0.35 s in.
        isBusy = true;
        gunBody.animation.Rewind("FireBayonet");
        gunBody.animation.Play("FireBayonet");
        yield return new WaitForSeconds(.35f);
        audio.PlayOneShot(whoosh);
        yield return new WaitForSeconds(.5f);
        isBusy = false;
    }

	public virtual IEnumerator EjectShell()
    {
        GameObject ejectedShell = null;
        // Takes the next pooled shell in rotation.
        switch (ejectShellReference)
        {
            case 1:
                ejectedShell = shell1;
                break;
            case 2:
                ejectedShell = shell2;
                break;
            case 3:
                ejectedShell = shell3;
                break;
            case 4:
                ejectedShell = shell4;
                break;
            case 5:
                ejectedShell = shell5;
                break;
            case 6:
                ejectedShell = shell6;
                break;
            case 7:
                ejectedShell = shell7;
                break;
            case 8:
                ejectedShell = shell8;
                break;
            case 9:
                ejectedShell = shell9;
                break;
            case 10:
                ejectedShell = shell10;
                break;
            case 11:
                ejectedShell = shell11;
                break;
            case 12:
                ejectedShell = shell12;
                break;
            case 13:
                ejectedShell = shell13;
                break;
            case 14:
                ejectedShell = shell14;
                break;
            case 15:
                ejectedShell = shell15;
                break;
            case 16:
                ejectedShell = shell16;
                break;
        } 
        ejectedShell.active = true;
        ejectedShell.animation.Rewind("Eject");
        ejectedShell.animation.Play("Eject");
        StartCoroutine(ShellSpin(ejectedShell, 0));
        // Both operands are ints, so the division truncates. References 1 to 9 wait 0.6 s and
        // references 10 to 16 wait 1.6 s before the landing sound.
        float waitTime = 0.6f + ejectShellReference/10;
        // Wraps 16 back to 1. For example, 16 % 16 is 0, plus 1 gives 1, while 5 becomes 6.
        ejectShellReference = ejectShellReference % 16;
        ejectShellReference++;
        yield return new WaitForSeconds(waitTime);
        // Plays the landing sound on the next pooled source, wrapping at the array length.
        shellSoundMaker[shellSoundEmitter].Stop();
        shellSoundMaker[shellSoundEmitter].Play();
        shellSoundEmitter++;
        if (shellSoundEmitter == shellSoundMaker.Length)
            shellSoundEmitter = 0;
    }
    
    public virtual IEnumerator ShellSpin(GameObject shell, int fast)
    {
        yield return new WaitForSeconds(.02f);
        // The sprite sheet is 8 columns wide (0.125) and its rows are 0.0625 tall. The first pass
        // walks 8 rows, every column, or every other column when fast is 1. The second pass walks
        // 6 rows, every other column. That is 88 frames at normal speed.
        for (float i = 0; i < 8; i++)
        {
            for (int j = 0; j < 8; j += 1 + fast)
            {
                shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f * j, i * (-.0625f)));
                yield return new WaitForSeconds(animationFrameTime);
            }
        }
        for (float i = 0; i < 6; i++)
        {
            for (int j = 0; j < 8; j += 2)
            {
                shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f * j, i * (-.0625f)));
                yield return new WaitForSeconds(animationFrameTime);
            }
        }
    }

    public virtual void UpdateClip()
    {
        // Counts outside 0 to 30 match no case and leave the indicator unchanged.
        switch (ammo)
        {
            case 0:
                clipIndicator.guiTexture.texture = ammo0;
                break;
            case 1:
                clipIndicator.guiTexture.texture = ammo1;
                // With unlimited ammo, reaching 1 refills to 30. This branch sets only the 1
                // texture; ammo30 appears the next time this method runs.
                if (unlimitedAmmo == true)
                    ammo = 30;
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
            case 11:
                clipIndicator.guiTexture.texture = ammo11;
                break;
            case 12:
                clipIndicator.guiTexture.texture = ammo12;
                break;
            case 13:
                clipIndicator.guiTexture.texture = ammo13;
                break;
            case 14:
                clipIndicator.guiTexture.texture = ammo14;
                break;
            case 15:
                clipIndicator.guiTexture.texture = ammo15;
                break;
            case 16:
                clipIndicator.guiTexture.texture = ammo16;
                break;
            case 17:
                clipIndicator.guiTexture.texture = ammo17;
                break;
            case 18:
                clipIndicator.guiTexture.texture = ammo18;
                break;
            case 19:
                clipIndicator.guiTexture.texture = ammo19;
                break;
            case 20:
                clipIndicator.guiTexture.texture = ammo20;
                break;
            case 21:
                clipIndicator.guiTexture.texture = ammo21;
                break;
            case 22:
                clipIndicator.guiTexture.texture = ammo22;
                break;
            case 23:
                clipIndicator.guiTexture.texture = ammo23;
                break;
            case 24:
                clipIndicator.guiTexture.texture = ammo24;
                break;
            case 25:
                clipIndicator.guiTexture.texture = ammo25;
                break;
            case 26:
                clipIndicator.guiTexture.texture = ammo26;
                break;
            case 27:
                clipIndicator.guiTexture.texture = ammo27;
                break;
            case 28:
                clipIndicator.guiTexture.texture = ammo28;
                break;
            case 29:
                clipIndicator.guiTexture.texture = ammo29;
                break;
            case 30:
                clipIndicator.guiTexture.texture = ammo30;
                break;
        }

    }

    public virtual void Flash()
    {
        // An unsilenced shot enables the muzzle flash, restarts its animation and plays the next
        // pooled source. A silenced shot plays one quiet clip.
        if (silenced == false)
        {
            newMuzzleFlash.active = true;
            newMuzzleAnimationScript.animationIndex = 0;
            soundMaker[soundEmitter].Stop();
            soundMaker[soundEmitter].Play();
            soundEmitter++;
            if (soundEmitter == soundMaker.Length)
                soundEmitter = 0;
        }
        else
        {
            audio.PlayOneShot(silencedGunShot);
        }
    }

    
	public virtual IEnumerator EjectBullet()
    {
        GameObject ejectedBullet = null;
        // Takes the next pooled live bullet.
        switch (ejectBulletReference)
        {
            case 1:
                ejectedBullet = bullet1;
                break;
            case 2:
                ejectedBullet = bullet2;
                break;
            case 3:
                ejectedBullet = bullet3;
                break;
            case 4:
                ejectedBullet = bullet4;
                break;
            case 5:
                ejectedBullet = bullet5;
                break;
            case 6:
                ejectedBullet = bullet6;
                break;
            case 7:
                ejectedBullet = bullet7;
                break;
        }
        // A y offset of 0.5 starts on the half of the sheet that holds the bullet frames.
        ejectedBullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, 0.5f));
        ejectedBullet.active = true;
        ejectedBullet.animation.Rewind("Eject");
        ejectedBullet.animation.Play("Eject");
        // Wraps 7 back to 1, so the pool cycles through seven bullets.
        ejectBulletReference %= 7;
        ejectBulletReference++;
        int spinSpeed = 0;
        // Random.Range with ints excludes the upper bound, so slow motion randomly picks 0 (every
        // frame) or 1 (every other frame).
        if (isSlowMo == true)
            spinSpeed = UnityEngine.Random.Range(0, 2);
        StartCoroutine(BulletSpin(ejectedBullet, spinSpeed));
        // Gives an int from 0 to 5, so the landing sound comes 0.5 to 1.0 s after ejection.
        float waitTime = UnityEngine.Random.Range(0, 6);
        waitTime /= 10;
        yield return new WaitForSeconds(.5f + waitTime);
        audio.PlayOneShot(shellFull);
    }

    public virtual IEnumerator BulletSpin(GameObject bullet, int fast)
    {
        yield return new WaitForSeconds(.02f);
        for (float i = 0; i < 8; i++)
        {
            for (int j = 0; j < 8; j += 1 + fast)
            {
                // Same walk as ShellSpin, shifted 0.5 down the sheet to the bullet frames.
                bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f * j, .5f + (i * (-.0625f))));
                yield return new WaitForSeconds(animationFrameTime);
            }
        }
        for (float i = 0; i < 6; i++)
        {
            for (int j = 0; j < 8; j += 2)
            {
                bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f * j, .5f + (i * (-.0625f))));
                yield return new WaitForSeconds(animationFrameTime);
            }
        }
    }



    public virtual IEnumerator triggerHold()
    {
        // isFiring stays true for 0.2 s. Reload, CheckColliders, FixedUpdate's shake and the rack
        // ejection in Update all read it.
        isFiring = true;
        yield return new WaitForSeconds(.2f);
        isFiring = false;
    }


    public virtual void CheckSlide()
    {
    }
    
    

    public virtual void ToggleFilteredTexture()
    {
    }

    public virtual IEnumerator SlideTouch()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(ray, out hit, 5))
        {
            // Slide drags are ignored while the camera is turning to the other side.
            if (hit.collider.name == "SlideControl" && movingToOtherSide == false)
            {
                cameraControlScript.SetNavigate(false);
                // The first hit of a drag fixes the reference x. Later frames move the slide by
                // how far the finger has travelled since then.
                if (slideOffsetCalc == false)
                {
                    slideOffset = hit.point.x;
                    slideOffsetCalc = true;
                }

                // Example: rest 0.2, drag start 0.5 and current 0.45 give 0.15. That lies inside
                // (0.132, 0.2), so the slide moves. Below 0.135, Update treats the rack as
                // complete.
                slideCalc = slideReturnPosition + hit.point.x - slideOffset;

                if (slideCalc > .132f && slideCalc < slideReturnPosition)
                    slide.transform.position = new Vector3(slideCalc, slide.transform.position.y, slide.transform.position.z);

                userSliding = true;
            }

            // Once a magazine drag has started, it continues even when the ray no longer hits the
            // magazine. It does not continue while zoomed in.
            if (((hit.collider.name == "MagazineControl" && zoomedIn == false) || (ammoControlTouched == true && zoomedIn == false)))
            {
                if(ammoControlTouched == false)
                {
                    ammoControlTouched = true;
                    ammoControlOriginalPosition = hit.point.y;
                    ammoControlOriginalPositionX = hit.point.x;

                    // Other colliders are switched off and the magazine's box is enlarged to 0.3,
                    // so the finger keeps hitting it until release.
                    otherColliders.SetActiveRecursively(false);
                    if (newAmmoOnScreen == true)
                        newAmmoTouchedOnce = true;
                    magazineBoxCollider.size = new Vector3(.3f, .3f, .05f);
                }


                ammoControlCurrentPosition = hit.point.y;
                ammoControlCurrentPositionX = hit.point.x;

                ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10;
                ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX) * -10;

                if(ammoAttached == true)
                {
                    // While attached, the magazine only follows downward movement.
                    if(ammoControlOffset <= 0)
                    {
                        ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoCrateReturnPosition + ammoControlOffset, ammoTransform.localPosition.z);
                        
                    }

                    // Example: dragging 0.03 world units down gives an offset of -0.3, past -0.25,
                    // so the magazine detaches and the count goes to 0.
                    if(ammoControlOffset < -.25f)
                    {
                        if (ammoAttached == true)
                        {
                            ammoAttached = false;
                            ammo = 0;
                            audio.PlayOneShot(reload1);
                        }
                    }
                }
                else
                {
                    if(ammoOnscreen == true)
                    {
                        // A detached old magazine follows the finger vertically from its rest
                        // height.
                        ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoCrateReturnPosition + ammoControlOffset, ammoTransform.localPosition.z);
                    }
                    if(newAmmoOnScreen == true)
                    {
                        //vertical offset is y and x reversed
                        ammoTransform.localPosition = newAmmoReturnPosition + new Vector3(ammoControlOffsetX, ammoControlOffset, 0);
                        
                        // Tilts the magazine by (local y + 0.7) × 10 degrees. At the start height
                        // of -2.436 that is about -17.4°.
                        float rotationAxis = (ammoTransform.localPosition.y + .7f) * 10;
                        ammoTransform.localEulerAngles = new Vector3(ammoTransform.localEulerAngles.x, ammoTransform.localEulerAngles.y, rotationAxis);
                        
                        Vector3 ammoPosition = ammoTransform.localPosition;
                        // Insertion window. From the start point it needs an x offset of 0.222 to
                        // 0.528 and a y offset of -0.327 to 0.045. That is roughly 0.022 to 0.053
                        // world units of finger movement in x and -0.033 to 0.005 in y.
                        if (ammoPosition.x > -3.542 && ammoPosition.x < -3.236 && ammoPosition.y < -2.391 && ammoPosition.y > -2.763 && ammoAttached == false)
                        { 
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
                            // Pauses this drag coroutine for 0.5 s after insertion.
                            yield return new WaitForSeconds(.5f);
                        }
                    }
                }
            }
        }
  
    }

    public virtual void TutorialStep(int newStep)
    {
        // Records the step, swaps the text, and places the step's markers for the current side.
        // Markers fade only while the tutorial is showing.
        tutorialStep = newStep;
        switch (tutorialStep)
        {
            case 1:
                tutorialText.guiTexture.texture = tutorialStep1;
                if (viewNormal == true)
                        {
                            TutorialSlide.transform.position = new Vector3(.7856821f, 0.8870519f, 1);
                            TutorialArrow.transform.position = new Vector3(.7806638f, 0.8708889f, 1);
                            float xPos = .05875f;
                            TutorialArrow.transform.localScale = new Vector3(xPos, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z);
                            arrowDestination = .6043915f;
                        }
                else
                {
                    TutorialSlide.transform.position = new Vector3(.1982177f, 0.8870519f, 1);
                    TutorialArrow.transform.position = new Vector3(.2001245f, 0.8708889f, 1);
                    float xPos = -.05875f;
                    TutorialArrow.transform.localScale = new Vector3(xPos, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z);
                    arrowDestination = .3705601f;  
                }

                if (isTutorialOn == true)
                {
                    if (TutorialSlide.guiTexture.enabled == false)
                    {
                        StartCoroutine(FadeIn(TutorialSlide));
                    }

                    if (TutorialArrow.guiTexture.enabled == false)
                    {
                        StartCoroutine(FadeIn(TutorialArrow));
                    }

                    // Starts the arrow loop only if one is not already running.
                    if (arrowAnimating == false)
                        StartCoroutine(AnimateArrow());

                }

                break;
            case 2:
                tutorialText.guiTexture.texture = tutorialStep2;
                if (isTutorialOn == true)
                {
                    // Step 2 hides the slide markers once the slide has been racked.
                    if (TutorialArrow.guiTexture.enabled == true)
                    {
                        StartCoroutine(FadeOut(TutorialArrow));
                    }

                    if (TutorialSlide.guiTexture.enabled == true)
                        StartCoroutine(FadeOut(TutorialSlide));
                }
                
                break;
            case 3:
                tutorialText.guiTexture.texture = tutorialStep3;
                if (viewNormal == true)
                    TutorialTrigger.transform.position = new Vector3(.3983247f, .4416517f, 1);
                else
                    TutorialTrigger.transform.position = new Vector3(.6067224f, .4416517f, 1);

                if(isTutorialOn == true)
                    if(TutorialTrigger.guiTexture.enabled == false)
                        StartCoroutine(FadeIn(TutorialTrigger));

                break;
            case 4:
                tutorialText.guiTexture.texture = tutorialStep4;
                break;
            case 5:
                tutorialText.guiTexture.texture = tutorialStep5;
                break;
        }
    }

    public virtual IEnumerator FadeIn(GUITexture fadeIn)
    {
        // Starts transparent, then raises alpha by 0.025 each frame until 0.5 (20 frames), and
        // ends at exactly 0.5.
        fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, 0);
        fadeIn.guiTexture.enabled = true;
        for(float i = 0; i < .5f; i+=.025f)
        {
            fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, i);
            yield return null;
        }
        fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, .5f);
    }

    public virtual IEnumerator FadeOut(GUITexture fadeOut)
    {
        // Lowers alpha from 0.5 by 0.025 each frame, then disables the texture. Alpha is restored
        // to 0.5 so the next time it is enabled it shows at the usual strength.
        for(float i = .5f; i > 0 ; i-=.025f)
        {
            fadeOut.color = new Color(fadeOut.color.r, fadeOut.color.g, fadeOut.color.b, i);
            yield return null;
        }
        fadeOut.guiTexture.enabled = false;
        fadeOut.color = new Color(fadeOut.color.r, fadeOut.color.g, fadeOut.color.b, .5f);
    }

    public virtual void Main()
    {
        // Fetches the camera-control and muzzle-animation components that the rest of the class
        // uses without null checks, then hides the muzzle flash until the first shot.
        cameraControlScript = mainCamera.GetComponent(typeof(MP5KCameraControl)) as MP5KCameraControl;
        newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
        newMuzzleFlash.active = false;
    }
}
