/*
 * Drives an interactive bolt-action rifle model in a Unity scene, turning taps, drags, key presses
 * and device shakes into firing, bolt cycling, reloading, camera moves and menu changes. Update
 * sends each mouse-down to hit-test helpers, chosen by whether the settings or accessories menu is
 * open. While the pointer is held, SlideTouch turns drags into a slide position, and Update then
 * reads that position to eject, chamber and count rounds. Shared flags such as isBusy, isFiring,
 * chambered, chamberedIsSpent, needsBump, handleUp and slideInFirePosition gate each action, and
 * timed coroutines set and clear them. A numbered tutorial follows the bolt state through
 * TutorialStep, and slow motion scales time and the timed waits through slowMoFactor.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Start and Update use the inspector-assigned parts, GUI textures, camera and clips directly, so
/// each of them must be assigned before the scene runs.
/// </summary>
[Serializable]
public class M1903Constructor : global::UnityEngine.MonoBehaviour
{
    // model
    public global:: UnityEngine.GameObject gunBody;
    /// <summary>
    /// The slide moves only along world x. Update and SlideTouch compare that x against fixed
    /// stops, from about -0.19 (pulled fully back) up to the cached rest position.
    /// </summary>
    public global:: UnityEngine.GameObject slide;
    public global:: UnityEngine.GameObject slideOtherSide;
    public global:: UnityEngine.GameObject handle;
    public global:: UnityEngine.GameObject handleOtherSide;
    public global:: UnityEngine.GameObject knife;
    public global:: UnityEngine.GameObject knifeOtherSide;
    public global:: UnityEngine.GameObject innerBarrel;
    public global:: UnityEngine.GameObject bolt;
    public global:: UnityEngine.GameObject gunBack;
    public global:: UnityEngine.GameObject grenadeLauncher;
    public global:: UnityEngine.GameObject grenadeLauncherOtherSide;
    public global:: UnityEngine.GameObject grenade;
    public global:: UnityEngine.GameObject grenadeLoad;
    public global:: UnityEngine.GameObject grenadeLoadOtherSide;
    /// <summary>
    /// Deactivated while the handle is raised (PushHandleUp, boltAnimationUp) and reactivated when
    /// it is lowered.
    /// </summary>
    public global:: UnityEngine.GameObject triggerCollider;
    /// <summary>
    /// Start caches its local x as muzzleOriginalPosition. ToggleGrenadeLauncher moves it to -0.04
    /// while the launcher is attached and puts it back on detach.
    /// </summary>
    public global:: UnityEngine.GameObject newMuzzleFlash;
    public global:: UnityEngine.GameObject clipFull;
    public global:: UnityEngine.GameObject explosion;
    public global:: UnityEngine.GameObject flash;
    
    // user controls
    public global:: UnityEngine.Camera mainCamera;
    /// <summary>
    /// Holds the position of the latest press. Every Check* hit test uses it, so a held press keeps
    /// testing where it began.
    /// </summary>
    private global::UnityEngine.Vector3 fingerPos; //track finger 
    public bool firstTouch = false; //this is to prevent immediate firing right when augmented applications starts
    public global:: UnityEngine.GUITexture otherSideGUI;
    public global:: UnityEngine.GUITexture topMenuGUI;
    public global:: UnityEngine.GUITexture GUISettingsButton;
    public global:: UnityEngine.Texture2D settingsButtonActiveGUI;
    public global:: UnityEngine.Texture2D settingsButtonInactiveGUI;
    public global:: UnityEngine.GUITexture GUIFireButton;
    public global:: UnityEngine.Texture2D fireButtonActiveGUI;
    public global:: UnityEngine.Texture2D fireButtonInactiveGUI;
    public global:: UnityEngine.GUITexture GUIZoomButton;
    public global:: UnityEngine.Texture2D zoomButtonActiveGUI;
    public global:: UnityEngine.Texture2D zoomButtonInactiveGUI;
    public global:: UnityEngine.GUITexture GUITutorialButton;
    public global:: UnityEngine.Texture2D tutorialButtonActiveGUI;
    public global:: UnityEngine.Texture2D tutorialButtonInactiveGUI;
    public global:: UnityEngine.GUITexture GUIControlCloseMenu;
    public global:: UnityEngine.GUITexture GUIControlReload;
    public global:: UnityEngine.GUITexture GUIControlSelectGun;
    public global:: UnityEngine.GUITexture settingsMenuGUI;
    public global:: UnityEngine.GUITexture accessoriesMenuGUI;
    public global:: UnityEngine.GUITexture slowMoGUI;
    public global:: UnityEngine.Texture2D slowMo2DTexture;
    public global:: UnityEngine.Texture2D fastMo2DTexture;
    public global:: UnityEngine.GUITexture unlimitedAmmoGUI;
    public global:: UnityEngine.Texture2D unlimitedAmmoTexture;
    public global:: UnityEngine.Texture2D limitedAmmoTexture;
    public global:: UnityEngine.GUITexture thumbstickControlGUI;
    public global:: UnityEngine.Texture2D regularControlTexture;
    public global:: UnityEngine.Texture2D invertedControlTexture;
    public global:: UnityEngine.GUITexture silencerAttachedGUI;
    public global:: UnityEngine.Texture2D silencerAttachedTexture;
    public global:: UnityEngine.Texture2D silencerDetachedTexture;
    public global:: UnityEngine.GUITexture fireModeGUI;
    public global:: UnityEngine.Texture2D autoFireTexture;
    public global:: UnityEngine.Texture2D round3Texture;
    public global:: UnityEngine.GUITexture knifeAttachedGUI;
    public global:: UnityEngine.GUITexture grenadeAttachedGUI;
    public global:: UnityEngine.GUITexture tutorialText;
    public global:: UnityEngine.Texture2D tutorialStep1;
    public global:: UnityEngine.Texture2D tutorialStep2;
    public global:: UnityEngine.Texture2D tutorialStep3;
    public global:: UnityEngine.Texture2D tutorialStep4;
    public global:: UnityEngine.Texture2D tutorialStep5;
    public global:: UnityEngine.Texture2D tutorialStep6;
    public global:: UnityEngine.Texture2D tutorialStep7;
    public global:: UnityEngine.GUITexture TutorialArrow;
    public global:: UnityEngine.GUITexture TutorialArrowVertical;
    public global:: UnityEngine.GUITexture TutorialTrigger;
    public global:: UnityEngine.GUITexture tutorialGrenade;
    public global:: UnityEngine.GUITexture GUIGrenade;
    /// <summary>
    /// Current tutorial stage, 1 to 7. TutorialStep sets it even while the tutorial is hidden, so
    /// the right stage shows once the tutorial is turned on. The arrow coroutines end when it
    /// changes.
    /// </summary>
    public int tutorialStep = 1;
    public bool isTutorialOn = false;
    public bool arrowAnimating = false;
    public bool arrowVerticalAnimating = false;
    /// <summary>
    /// Target x that AnimateArrow eases the horizontal arrow toward; arrowDestinationVertical is
    /// the matching target y for the vertical arrow.
    /// </summary>
    public float arrowDestination = 0.0f;
    public float arrowDestinationVertical = 0.0f;
    /// <summary>
    /// Cached from mainCamera in Start; every camera lerp writes through it.
    /// </summary>
    public global::UnityEngine.Transform cameraTransform;
    public global:: UnityEngine.GUITexture clipIndicator;
    // to attach prefab select texture2D in inspector
    public global:: UnityEngine.Texture2D ammo5;
    public global:: UnityEngine.Texture2D ammo4;
    public global:: UnityEngine.Texture2D ammo3;
    public global:: UnityEngine.Texture2D ammo2;
    public global:: UnityEngine.Texture2D ammo1;
    public global:: UnityEngine.Texture2D ammo0;
    public global:: UnityEngine.Texture2D ammoBump;
    public global:: UnityEngine.Texture2D ammoBumpReverse;
    // touch positions
    private int downX;
    private int downY;
    private int upX;
    private int upY;
    private int mouseX;
    private int mouseY;
    private float touch1 = 0.0f;
    private float touch2 = 0.0f;
    private float touch3 = 0.0f;
    // audio clips assigned in the inspector
    public global:: UnityEngine.AudioClip gunShot;
    public global:: UnityEngine.AudioClip silencedGunShot;
    public global:: UnityEngine.AudioClip pullBack;
    public global:: UnityEngine.AudioClip letGo;
    public global:: UnityEngine.AudioClip slideUp;
    public global:: UnityEngine.AudioClip slideDown;
    public global:: UnityEngine.AudioClip emptyClick;
    public global:: UnityEngine.AudioClip shellEmpty;
    public global:: UnityEngine.AudioClip shellEmpty2;
    public global:: UnityEngine.AudioClip shellEmpty3;
    public global:: UnityEngine.AudioClip shellFull;
    public global:: UnityEngine.AudioClip reload1;
    public global:: UnityEngine.AudioClip reload2;
    public global:: UnityEngine.AudioClip reload3;
    public global:: UnityEngine.AudioClip menuSound1;
    public global:: UnityEngine.AudioClip menuSound2;
    public global:: UnityEngine.AudioClip grenadeLoadSound;
    public global:: UnityEngine.AudioClip grenadeFire;
    public global:: UnityEngine.AudioClip grenadeExplodeSound;
    public global:: UnityEngine.AudioClip whoosh;
    public int whileLoopReference = 0;
    // bools
    public bool triggerHeldDown = false;
    /// <summary>
    /// True for 110 ms after each release. During that window a new press keeps the old
    /// currentTapReference.
    /// </summary>
    public bool autoFireHold = false;
    /// <summary>
    /// Burst mode. CheckAutoFire stops rescheduling once bulletsFired reaches three.
    /// </summary>
    public bool is3Round = false;
    public bool isSettingsMenu = false;
    public bool isAccessoriesMenu = false;
    public bool isSwiping = false;
    /// <summary>
    /// Held true for 0.2 s after each shot by triggerHold. During that time it blocks another shot,
    /// a shake shot, the trigger raycast and ejection on pull-back.
    /// </summary>
    public bool isFiring = false;
    /// <summary>
    /// Set during settings toggles, bayonet thrusts and the loading part of Reload. While it is
    /// set, firing, slide dragging and opening settings are refused.
    /// </summary>
    public bool isBusy = false;
    public bool isReloading = false;
    public bool userSliding = false;
    public bool triggerSliding = false;
    /// <summary>
    /// A round sits in the chamber. chamberedIsSpent says whether it was fired, which decides
    /// between ejecting a shell and ejecting a live bullet.
    /// </summary>
    public bool chambered = false;
    /// <summary>
    /// When on, UpdateClip lifts a count of 1 to 6, so the clip keeps feeding rounds.
    /// </summary>
    public bool unlimitedAmmo = false;
    public bool regularThumbstick = false;
    public bool triggerPulledBack = false;
    public bool silenced = false;
    /// <summary>
    /// Knife and grenade launcher exclude each other: toggling one on first toggles the other off.
    /// Either one makes Update ease only the camera's z.
    /// </summary>
    public bool knifeActive = false;
    public bool textureFiltered = false;
    public bool grenadeLauncherAttached = false;
    /// <summary>
    /// Becomes true only at the end of LoadGrenade. While true, FireGun launches a grenade instead
    /// of a bullet.
    /// </summary>
    public bool grenadeLoaded = false;
    public bool grenadeOnScreen = false;
    public bool grenadeLoading = false;
    public bool followingGrenade = false;
    public bool firingGrenade = false;
    public bool manualExplosionReturn = false;
    /// <summary>
    /// The bolt handle is lifted. SlideTouch only drags the slide freely while it is up.
    /// </summary>
    public bool handleUp = false;
    public bool handleMoving = false;
    /// <summary>
    /// The bolt starts forward. A pull past -0.167 makes it middle, and the full-back stop clears
    /// both flags until the slide returns.
    /// </summary>
    public bool boltForward = true;
    public bool boltMiddle = false;
    public bool zooming = false;
    /// <summary>
    /// zoomedIn switches Update to easing z only, which keeps the x shift that Zoom applied.
    /// zooming marks a zoom transition in progress.
    /// </summary>
    public bool zoomedIn = false;
    public bool zoomedOut = false;
    public bool isSlowMo = false;
    /// <summary>
    /// Cleared on release, so the next SlideTouch hit re-anchors slideOffset and originalHity.
    /// </summary>
    public bool slideOffsetCalc = false;
    public bool triggerOffsetCalc = false;
    /// <summary>
    /// Marks that the current stroke has reached the full-back stop. The return branch in Update
    /// needs it before it will chamber a round.
    /// </summary>
    public bool hammerSoundHasTriggered = false;
    /// <summary>
    /// Jam state. While it is set, firing is refused, and the reload button or a shake performs
    /// Bump instead.
    /// </summary>
    public bool needsBump = false;
    public bool topLock = false;
    public bool chamberedIsSpent = false;
    /// <summary>
    /// Cleared when the handle is lifted and set when the bolt is locked forward. Both fire paths
    /// require it.
    /// </summary>
    public bool slideInFirePosition;
    /// <summary>
    /// Blocks another ToggleOtherSide until the current one finishes.
    /// </summary>
    public bool movingToOtherSide = false;
    // ints
    public int ammo = 5;
    public int zoomDirection = 0;
    public int zoomPivot = 0;
    /// <summary>
    /// Incremented on each release. ConstantFireTimer compares it with currentTapReference,
    /// captured at press time, so a shot scheduled before a release does not fire after it.
    /// </summary>
    public int triggerTapReference = 0;
    public int currentTapReference = 0;
    public int bulletsFired = 0;
    /// <summary>
    /// Shared index, 1 to 8, into both the shell pool and the bullet pool. EjectShell and
    /// EjectBullet each advance it.
    /// </summary>
    public int ejectShellReference = 1;
    public int ejectBulletReference = 1;
    // floats
    public float slideOffset = 0.0f;
    public float slideCalc = 0.0f;
    /// <summary>
    /// Rest x of the slide, cached by cacheReturnPosition 0.2 s after Start. It is 0 until then. It
    /// caps dragging, and Reload restores slideReturnPosition from it.
    /// </summary>
    public float originalSlideReturnPosition = 0.0f;
    /// <summary>
    /// Updated on each release to where the slide stopped, so the next drag continues from there.
    /// </summary>
    public float slideReturnPosition = 0.0f;
    public float triggerOffset = 0.0f;
    public float triggerCalc = 0.0f;
    public float triggerReturnPosition = 0.0f;
    /// <summary>
    /// 1 normally and 0.25 in slow motion. Waits are multiplied by it and lerp rates divided by it,
    /// so motion keeps its real-time pace while Time.timeScale is 0.25.
    /// </summary>
    public float slowMoFactor = 0.0f;
    public float inputAcceleration = 0.0f;
    /// <summary>
    /// Low-pass filtered accelerometer axes. FixedUpdate compares raw readings with them to detect
    /// shakes.
    /// </summary>
    public float myAccelerometer1 = 0.0f;
    public float myAccelerometer2 = 0.0f;
    public float myAccelerometer3 = 0.0f;
    /// <summary>
    /// Time of the last shake response, used for the 0.5 s debounce.
    /// </summary>
    public float lastTime = 0.0f;
    /// <summary>
    /// When true, Bump refills the clip without playing its animation.
    /// </summary>
    public float topLockOffset = 0.0f;
    /// <summary>
    /// Seconds per texture frame in the shell spin coroutines. SlowMo sets it to 0.016 normally and
    /// 0.010 in slow motion.
    /// </summary>
    public float animationFrameTime = 0.0f;
    public float boltSlideOffset = 0.0f;
    /// <summary>
    /// Camera x minus its anchor x. Update uses it to keep the trigger hint lined up with the gun.
    /// </summary>
    public float tutorialCameraOffset = 0.0f;
    /// <summary>
    /// True when viewing the original side; false after ToggleOtherSide turns the camera 180
    /// degrees.
    /// </summary>
    public bool viewNormal = true;
    /// <summary>
    /// Extra z the camera eases toward: 0 in the normal view, 3.4 on the other side, and 1.72
    /// halfway through a switch.
    /// </summary>
    public float viewDifferentOffset = 0.0f;
    /// <summary>
    /// Extra camera y of 0.175 during the first half of a side switch, and 0 otherwise.
    /// </summary>
    public float viewHeightJumpOffset = 0.0f;
    public global::UnityEngine.Vector3 originalCameraPosition;
    /// <summary>
    /// Hit y at the start of a drag. Moving above it lifts the handle and moving below it lowers
    /// the handle.
    /// </summary>
    public float originalHity = 0.0f;
    public float currentHity = 0.0f;
    public float muzzleOriginalPosition = 0.0f;
    /// <summary>
    /// Extra camera x while following a grenade: 3.5 in flight and 0 otherwise.
    /// </summary>
    public float grenadeFollowOffset = 0.0f;
    public M1903CameraControl cameraControlScript;
    public AnimatedTextureUV newMuzzleAnimationScript;
    //these are variables for the new camera method
    public float speed = 5.0f;
    public global::UnityEngine.Vector3 swipeVector = global::UnityEngine.Vector3.zero;
    public float deceleration = 0.8f;
    /// <summary>
    /// Lerp rate for the grenade-following camera: 1.75 while following, for a slow pan, and 25
    /// otherwise.
    /// </summary>
    public float smoothing = 25;

    //these are to cycle through shells
    public global:: UnityEngine.GameObject shell1;
    public global:: UnityEngine.GameObject shell2;
    public global:: UnityEngine.GameObject shell3;
    public global:: UnityEngine.GameObject shell4;
    public global:: UnityEngine.GameObject shell5;
    public global:: UnityEngine.GameObject shell6;
    public global:: UnityEngine.GameObject shell7;
    public global:: UnityEngine.GameObject shell8;
    public global:: UnityEngine.GameObject bullet1;
    public global:: UnityEngine.GameObject bullet2;
    public global:: UnityEngine.GameObject bullet3;
    public global:: UnityEngine.GameObject bullet4;
    public global:: UnityEngine.GameObject bullet5;
    public global:: UnityEngine.GameObject bullet6;
    public global:: UnityEngine.GameObject bullet7;
    public global:: UnityEngine.GameObject bullet8;
    
    
    public void OnApplicationPause (bool paused)
    { /* pause */
        if (paused == true)
        { /* pause */
            global::FlurryAndroid.setContinueSessionMillis(120000); /* session expiration just after backgrounding */
            global::FlurryAndroid.onEndSession(); /* in 2 minutes on Android since end session is required by Flurry */
        } else
            global::FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY"); /* when app resumes update/record user activity again */
    }
        
    /// <summary>
    /// Puts the scene in its starting state: landscape orientation, normal time, limited ammo, a
    /// clip of 5, menus hidden, and the thumbstick direction restored from PlayerPrefs. The camera
    /// position cached here is the anchor that every camera lerp returns to.
    /// </summary>
    public void Start ()
    {
        FlurryAndroid.onPageView();
        FlurryAndroid.logEvent("Launched Gun - M1903",false);
        
        //set landscape orientation
        Screen.orientation = global::UnityEngine.ScreenOrientation.Landscape;
        
        //camera offsets calculated
        originalCameraPosition = mainCamera.transform.position;
        slowMoGUI.texture = fastMo2DTexture; //initial slowmo texture
        
        ammo = 5;//set variable at game start
        unlimitedAmmo = false;
        userSliding = false;
        triggerSliding = false;
        triggerPulledBack = false;
        // model starts
        gunBody.animation.wrapMode = global::UnityEngine.WrapMode.ClampForever;//MENU animations STAY IN PLACE
        // The slide rest position is read 0.2 s later. Until then originalSlideReturnPosition is 0
        // and the drag clamp uses that value.
        StartCoroutine(cacheReturnPosition());
        cameraTransform = mainCamera.transform;
        
        //set off the settings menu and slowMo buttons at beginning
        isSettingsMenu = false;
        settingsMenuGUI.enabled = false;
        slowMoGUI.enabled = false;
        unlimitedAmmoGUI.enabled = false;
        thumbstickControlGUI.enabled = false;
        
        //set thumbstick
        float intensity = PlayerPrefs.GetFloat("thumbstickDirection");
        if(intensity == -1)
        {
            cameraControlScript.thumbstickDirection = -1;
            thumbstickControlGUI.texture = invertedControlTexture;
            regularThumbstick = false;
        }else
        {
            cameraControlScript.thumbstickDirection = 1;
            thumbstickControlGUI.texture = regularControlTexture;
            regularThumbstick = true;
        }
        
        // Kept so ToggleGrenadeLauncher can put the muzzle flash back after detaching the
        // launcher.
        muzzleOriginalPosition = newMuzzleFlash.transform.localPosition.x;
        
        // Reset together with slowMoFactor, because waits and lerps assume the two agree: 1 with
        // 1, or 0.25 with 0.25.
        Time.timeScale = 1;//sets slowmo to regular speed
        slowMoFactor = 1;
        slideInFirePosition = true;
    }



    public IEnumerator cacheReturnPosition()
    {
        //set model defaults
        yield return new WaitForSeconds(.2f);
        slideReturnPosition = slide.transform.position.x;
        originalSlideReturnPosition = slideReturnPosition;
        triggerReturnPosition = -.1538711f;
    }


    /// <summary>
    /// Detects a shake. Each axis goes through a 0.1/0.9 low-pass filter, and the distance between
    /// the raw and filtered vectors measures sudden change. The filter updates before the
    /// subtraction, so the result is 0.9 times the raw vector's distance from the previous filtered
    /// value. A jolt 2.45 away gives 0.9 × 2.45 ≈ 2.2, which just meets the threshold. A held-still
    /// device gives about 0.
    /// </summary>
    public void FixedUpdate ()
    {
        myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
        myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
        myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
        
        var x = Input.acceleration.x- myAccelerometer1;
        var y = Input.acceleration.y- myAccelerometer2;
        var z = Input.acceleration.z- myAccelerometer3;
        var differenceX = Mathf.Sqrt(x*x + y*y + z*z);
        
        if(differenceX >= 2.2f)
        {
            // At most one response per 0.5 s. If nothing blocks it, the response fires the gun; if
            // the gun is jammed, it clears the jam with Bump.
            if (Time.time > lastTime + 0.5f)
            {
                if (!needsBump && !isFiring && !isBusy)
                    FireFromButton();
                if(needsBump)
                {
                    // Cleared before Bump starts, so the next shake fires instead of bumping
                    // again.
                    needsBump = false;
                    StartCoroutine(Bump());
                }
                lastTime = Time.time;
            }
        }
    }
    
    /// <summary>
    /// Runs each frame in three parts. It eases the camera toward the position implied by zoom,
    /// view side and attachments; it turns slide drags from SlideTouch into bolt events; and it
    /// routes presses and releases to the hit-test helpers. The Escape and Menu keys count only
    /// after firstTouch is set.
    /// </summary>
    public void Update ()
    {

        //mainCamera haptic transitiining smothness
        if(!zoomedIn)
        {
            // With the knife or grenade launcher attached, the camera either follows the grenade,
            // easing all axes including grenadeFollowOffset on x, or eases only z and keeps its
            // current x and y.
            if(grenadeLauncherAttached || knifeActive)
            {
                if(followingGrenade)
                {
                    if(mainCamera.transform.position != originalCameraPosition + new global::UnityEngine.Vector3(grenadeFollowOffset,0,viewDifferentOffset))
                        cameraTransform.position = global::UnityEngine.Vector3.Lerp(cameraTransform.position, originalCameraPosition+new global::UnityEngine.Vector3(grenadeFollowOffset,viewHeightJumpOffset,viewDifferentOffset),Time.deltaTime * smoothing);
                    
                }else
                {
                    if(!object.Equals(mainCamera.transform.position.z, originalCameraPosition+new global::UnityEngine.Vector3(0,0,viewDifferentOffset)))
                    {
                        // Dividing by slowMoFactor cancels the 0.25 time scale. At 60 fps the rate
                        // is about 0.0167 × 25 = 0.42 normally, and in slow motion 0.0042 × 25 /
                        // 0.25 is the same 0.42.
                        var zZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z+viewDifferentOffset,Time.deltaTime*25/slowMoFactor);
                        var yyy = cameraTransform.position;
                        yyy.z = zZ;
                        cameraTransform.position = yyy;
                        tutorialCameraOffset =  cameraTransform.position.x-originalCameraPosition.x;
                        if(isTutorialOn)
                            if(viewNormal)
                            {
                                // The trigger hint moves 1.22 screen units per world unit of
                                // camera drift, mirrored on the other side. For example, a drift
                                // of 0.05 puts it at .2212 − .061 = .160.
                                var xx = (.2212f - (tutorialCameraOffset*1.22f));
                                var myPos2 = TutorialTrigger.transform.position;
                                myPos2.x = xx;
                                TutorialTrigger.transform.position = myPos2;
                            }else
                            {
                                var xxx = (.6314f + (tutorialCameraOffset*1.22f));
                                var yy = TutorialTrigger.transform.position;
                                yy.x = xxx;
                                TutorialTrigger.transform.position = yy;
                            }
                    }
                }
                
            }else
            {
                if(mainCamera.transform.position != originalCameraPosition+new global::UnityEngine.Vector3(0,0,viewDifferentOffset))
                {
                    // With no attachment, all three axes ease back to the anchor plus the view
                    // offsets.
                    cameraTransform.position = global::UnityEngine.Vector3.Lerp(cameraTransform.position, originalCameraPosition+new global::UnityEngine.Vector3(0,viewHeightJumpOffset,viewDifferentOffset),Time.deltaTime * 25/slowMoFactor);
                }
            }
        }else
        {
        		
            if(mainCamera.transform.position.z != originalCameraPosition.z+viewDifferentOffset)
            {
                // Zoomed in: only z is eased, so the sideways shift Zoom applied stays in place.
                var zZ3 = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z+viewDifferentOffset,Time.deltaTime*25/slowMoFactor);
                var yyy3 = cameraTransform.position;
                yyy3.z = zZ3;
                cameraTransform.position = yyy3;
            }
        }
        
        //back to menu button
	    if(Input.GetKeyUp(KeyCode.Escape)&&firstTouch)
	    {
            // Time scale is reset first so slow motion does not carry into the next scene. The
            // destination scene name is stored under LoadLevel before switching to the Loading
            // scene.
            Time.timeScale = 1;
            PlayerPrefs.SetString("LoadLevel","GunSelection3");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }
        
	    //menu key opens the settings
	    if(Input.GetKeyUp(KeyCode.Menu)&&firstTouch)
	    {
            // ToggleSettings sets isBusy, so repeated key presses in the same frame do not stack.
            audio.PlayOneShot(menuSound1);
            StartCoroutine(ToggleSettings());
        }
        
        //detaching the slide from the back of the gun when at rest
        if (userSliding)
        {
            // The slide has passed -0.1845 for the first time this stroke. It snaps to the
            // full-back stop at -0.19, the bolt counts as open, and a chambered round is thrown
            // out: a shell if spent, a bullet if live. hammerSoundHasTriggered makes this run once
            // until the slide returns.
            if (slideCalc < -.1845f && !hammerSoundHasTriggered)
            {
                var xxp = -.19f;
                var yyp = slide.transform.position;
                yyp.x = xxp;
                slide.transform.position = yyp;
                
                audio.PlayOneShot(pullBack);
                hammerSoundHasTriggered = true;
                boltForward = false;
                boltMiddle = false;
                // chambered stays as it is here; the return branch below decides it again from the
                // ammo count.
                if (chambered)
                    if(chamberedIsSpent)
                    {
                        if(!isFiring)
                            StartCoroutine(EjectShell());
                    }else
                    {
                        if (!isFiring)
                            StartCoroutine(EjectBullet());
                    }
                    
                // With rounds left the prompt is to push forward (step 3); with an empty clip it
                // is step 6.
                if (ammo>0)
                    TutorialStep(3);
                else
                    TutorialStep(6);
            }
            // Passing -0.167 moves the bolt from forward to middle. This comes before the
            // full-back stop, so a half stroke sets boltMiddle without ejecting anything.
            if (slideCalc < -.167f && boltForward)
            {
                boltForward = false;
                boltMiddle = true;

                if(tutorialStep == 4)
                        TutorialStep(3);
            }
            
            //slide returned forward, chambering a round
            if (slideCalc >= -.139f && hammerSoundHasTriggered)
            {
                boltForward = true;
                boltMiddle = false;
                if (ammo == 0)
                    chambered = false;
                if (ammo > 0)
                {
                    chambered = true;
                    chamberedIsSpent = false;
                    ammo -= 1;
                    UpdateClip();
                }
                var xx = -.138f;
                var yy = slide.transform.position;
                yy.x = xx;
                slide.transform.position = yy;
                userSliding = false;
                audio.PlayOneShot(letGo);
                hammerSoundHasTriggered = false;
                // The tutorial advances only after a stroke that took the slide out of fire
                // position: step 4 if the handle is still up, otherwise step 5, and the slide is
                // marked ready.
                if(chambered&&!slideInFirePosition)
                    if (handleUp)
                        TutorialStep(4);
                    else
                        {
                            TutorialStep(5);
                            slideInFirePosition = true;
                        }
            }
        }

        //get finger touches or mouse clicks so they dont register as firings
        if (Input.GetMouseButtonDown(0) && firstTouch)
        {
            // fingerPos keeps this press position for every hit test this frame and while the
            // press is held.
            downX = (int)Input.mousePosition.x;
            downY = (int)Input.mousePosition.y;
            fingerPos = Input.mousePosition;
            
            // There are three button sets: the gun view, the accessories menu and the settings
            // menu. Each helper hit-tests on its own. In the menu branches, CheckCloseSettings
            // runs before CheckSettings; ToggleSettings sets isBusy synchronously, so
            // CheckSettings cannot reopen a menu that was just closed.
            if(!isSettingsMenu)//if we are on the settings menu or not
            {
                //check for firing buttons first
                CheckTutorial();
                CheckOtherSide();
                CheckZoom();
                CheckSettings();
                CheckFireButton();
                CheckReloadButton();
                // A coroutine because its camera-return branch waits; the trigger branch finishes
                // within this frame.
                StartCoroutine(CheckColliders());
                if(GUIGrenade.enabled) //check the grenade load button, but only if its enabled
                    CheckGrenadeLoader();
                
            }else if (isAccessoriesMenu)
            {
                CheckSilencer();
                CheckSettings();
                CheckCloseSettings();
                CheckBackToGunSelection();
            }else
            {
                CheckSlowMo();
                CheckLimitedAmmo();
                CheckThumbstick();
                CheckCloseSettings();
                CheckSettings();
                CheckBackToGunSelection();
            }
        }
        //detect finger up and stop firing
        if (Input.GetMouseButtonUp(0))
            if(firstTouch)
            {
                // Each release invalidates any pending automatic shot, ends the hold, resets the
                // burst count and opens the 110 ms autoFireHold window. The very first release in
                // the scene only sets firstTouch and does nothing else.
                triggerTapReference+=1;
                triggerHeldDown = false;
                bulletsFired = 0;
                StartCoroutine(AutoFireHold());
                
                upX = (int)Input.mousePosition.x;
                upY = (int)Input.mousePosition.y;
                GUIFireButton.texture = fireButtonInactiveGUI;
                if(!isSettingsMenu)
                {
                    // Ending a drag saves the slide's position as the new base, and clearing
                    // slideOffsetCalc makes the next drag re-anchor on its first hit.
                    if (userSliding)
                    {
                        slideOffsetCalc = false;
                        boltSlideOffset = slideCalc;
                        slideReturnPosition = slide.transform.position.x;
                    }
                    
                    // Dragging switches the gun animation to WrapMode.Once; this restores
                    // ClampForever.
                    gunBody.animation.wrapMode = global::UnityEngine.WrapMode.ClampForever;//MENU animations STAY IN PLACE
                }
                
            }else
                firstTouch = true;
                
        
        //track finger to hit slide
        if (Input.GetMouseButton(0) && firstTouch)
        {
            mouseX = (int)Input.mousePosition.x;
            mouseY = (int)Input.mousePosition.y;
            
            
            // Slide dragging is skipped while a menu is open or isBusy is set.
            if(!isSettingsMenu)
            {
                if(!isBusy)
                    SlideTouch();
            }
        }
    }
    
    public void CheckBackToGunSelection ()
    {
        // Leaves the same way as the Escape key: normal time, destination stored, then the Loading
        // scene.
        if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
        {
            Time.timeScale = 1;
            PlayerPrefs.SetString("LoadLevel","GunSelection3");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }
    }
    
    public void CheckFireMode ()
    {
    }
    
    /// <summary>
    /// Switches CheckAutoFire between three-round bursts and continuous fire, and swaps the icon to
    /// match.
    /// </summary>
    public void ToggleFireMode ()
    {
        if(is3Round)
        {
            is3Round = false;
            fireModeGUI.texture = autoFireTexture;
        }else
        {
            is3Round = true;
            fireModeGUI.texture = round3Texture;
        }
    }
    
    

    public void CheckZoom ()
    {
        // The zooming flag keeps a second tap from starting a zoom while one is still running.
        if (GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming)
        {
            StartCoroutine(Zoom());
            cameraControlScript.SetNavigate(false);
        }
    }
    
    /// <summary>
    /// Toggles the field of view between about 18 and 9 in one-degree steps. Each step waits 0.016
    /// × slowMoFactor seconds of scaled time, which is 0.016 real seconds at either speed. Zooming
    /// in runs 18.2, 17.2 … 10.2 (nine steps) while easing the camera x toward −0.07588 from its
    /// anchor, then settles at 9.175. Zooming out runs 9 … 17 and settles at 18.25.
    /// </summary>
    public IEnumerator Zoom ()
    {
        if (zoomedIn)
        {
            zooming = true;
            zoomedIn = false;
            cameraControlScript.zoomedIn = false;
            // When leaving zoom, the touch pad GUI is hidden unless the silencer or the knife is
            // on, in which case it is flashed.
            if(!silenced && !knifeActive)
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
            else
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
            GUIZoomButton.texture = zoomButtonInactiveGUI;
            for (float i = 9; i < 18; i += 1){
                mainCamera.fieldOfView = i;
                yield return new WaitForSeconds(.016f* slowMoFactor);
            }
            mainCamera.fieldOfView = 18.25f;
            zooming = false;
        }else
        {
            // The tutorial is switched off before zooming in, and switching the tutorial on zooms
            // back out, so the two are kept apart.
            if(isTutorialOn)
                ToggleTutorialObjects();
            zooming = true;
            zoomedIn = true;
            cameraControlScript.zoomedIn = true;
            cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
            GUIZoomButton.texture = zoomButtonActiveGUI;
            // Set the target position of the camera to point at the focus point
            for (float i = 18.2f; i > 10; i -= 1){
                mainCamera.fieldOfView = i;
                cameraTransform.position = global::UnityEngine.Vector3.Lerp(cameraTransform.position, originalCameraPosition+new global::UnityEngine.Vector3(-.07588f,0,viewDifferentOffset),global::UnityEngine.Time.deltaTime * 25/slowMoFactor);
                yield return new WaitForSeconds(.016f*slowMoFactor);
            }
            
            mainCamera.fieldOfView = 9.175f;
            zooming = false;
        }
    }

    public void CheckSlowMo ()
    {
        if (slowMoGUI.guiTexture.HitTest(fingerPos))
        {
            SlowMo();
            cameraControlScript.SetNavigate(false);
        }
    }
    /// <summary>
    /// Toggles slow motion as one unit. Time.timeScale and slowMoFactor both go to 0.25 or back to
    /// 1, audio pitch drops to 0.75, the muzzle animation and the touch pad get the new factor,
    /// camera control speed doubles, and shell spin frames shorten to 0.010 s. Waits and rates
    /// elsewhere rely on slowMoFactor matching the time scale.
    /// </summary>
    public void SlowMo ()
    {
        if(isSlowMo)
        {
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
        }else
        {
            audio.PlayOneShot(menuSound2);
            isSlowMo = true;
            newMuzzleAnimationScript.isSlowMo = true;
            cameraControlScript.moveTouchPad.slowMoFactor = .25f;
            slowMoGUI.texture = slowMo2DTexture;
            Time.timeScale = .25f;
            slowMoFactor = .25f;
            audio.pitch = .75f;
            cameraControlScript.speed = 2;
            animationFrameTime = 0.010f;
        }
        
    }
    public void CheckLimitedAmmo ()
    {
        if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos))
        {
            LimitAmmo();
            cameraControlScript.SetNavigate(false);
        }
    }
    /// <summary>
    /// Turning unlimited ammo on refills the clip to 5 and redraws it. Turning it off keeps the
    /// current count.
    /// </summary>
    public void LimitAmmo ()
    {
        if(unlimitedAmmo)
        {
            audio.PlayOneShot(menuSound1);
            unlimitedAmmo = false;
            unlimitedAmmoGUI.texture = limitedAmmoTexture;
        }else
        {
            audio.PlayOneShot(menuSound2);
            unlimitedAmmo = true;
            unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
            ammo = 5;
            UpdateClip();
        }
    }
    
    public void CheckThumbstick ()
    {
        if (thumbstickControlGUI.guiTexture.HitTest(fingerPos))
        {
            SetThumbstick();
            cameraControlScript.SetNavigate(false);
        }
    }
    /// <summary>
    /// Flips the thumbstick direction and saves it as ±1 under thumbstickDirection, the key Start
    /// reads back.
    /// </summary>
    public void SetThumbstick ()
    {
        if(regularThumbstick)
        {
            audio.PlayOneShot(menuSound1);
            regularThumbstick = false;
            PlayerPrefs.SetFloat("thumbstickDirection", -1);
            cameraControlScript.thumbstickDirection = -1;
            thumbstickControlGUI.texture = invertedControlTexture;
        }else
        {
            audio.PlayOneShot(menuSound2);
            regularThumbstick = true;
            PlayerPrefs.SetFloat("thumbstickDirection", 1);
            cameraControlScript.thumbstickDirection = 1;
            thumbstickControlGUI.texture = regularControlTexture;
        }
    }
    
    /// <summary>
    /// Swaps the settings page for the accessories page. Update only uses the accessories branch
    /// while isSettingsMenu is also true.
    /// </summary>
    public void ChooseAccessories ()
    {
        isAccessoriesMenu = true;
        audio.PlayOneShot(menuSound2);
        settingsMenuGUI.enabled = false;
        slowMoGUI.enabled = false;
        unlimitedAmmoGUI.enabled = false;
        thumbstickControlGUI.enabled = false;
        accessoriesMenuGUI.enabled = true;
        knifeAttachedGUI.enabled = true;
        grenadeAttachedGUI.enabled = true;
    }
    public void CheckSilencer ()
    {
    }
    /// <summary>
    /// Toggles silenced on both this script and the camera control script, and switches the knife
    /// object on or off with it. When neither zoom flag is set, turning it off also hides the touch
    /// pad GUI and eases the camera back.
    /// </summary>
    public void ToggleSilencer ()
    {
        if(silenced)
        {
            silenced = false;
            cameraControlScript.silenced = false;
            audio.PlayOneShot(menuSound1);
            silencerAttachedGUI.texture = silencerDetachedTexture;
            knife.active = false;
            if(!zoomedIn && !zoomedOut)
            {
                
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
                StartCoroutine(ReturnCamera());
            }
        }else
        {
            silenced = true;
            cameraControlScript.silenced = true;
            audio.PlayOneShot(menuSound2);
            silencerAttachedGUI.texture = silencerAttachedTexture;
            knife.active = true;
            if(!zoomedIn && !zoomedOut)
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
        }
    }

    public void CheckKnife ()
    {
    }
    
    public void CheckGrenadeLauncher ()
    {
    }
    
    /// <summary>
    /// Attaching first detaches the knife through ToggleKnife, moves the muzzle flash to local x
    /// −0.04, shows the launcher on the current side, and offers the load button if no grenade is
    /// loaded. Detaching hides both launcher renderers and the load button and restores the cached
    /// muzzle x.
    /// </summary>
    public void ToggleGrenadeLauncher ()
    {
        if(grenadeLauncherAttached)
        {
            grenadeLauncherAttached = false;
            grenadeLauncher.renderer.enabled = false;
            grenadeLauncherOtherSide.renderer.enabled = false;
            cameraControlScript.knifeActive = false;
          
            GUIGrenade.enabled = false;
            audio.PlayOneShot(menuSound1);
            grenadeAttachedGUI.texture = silencerDetachedTexture;
            var xx = muzzleOriginalPosition;
            var yy = newMuzzleFlash.transform.localPosition;
            yy.x = xx;
            newMuzzleFlash.transform.localPosition = yy;
            if(!zoomedIn && !zoomedOut)
            {
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
                StartCoroutine(ReturnCamera());
            }
        }else
        {
            if(knifeActive)
                ToggleKnife();
            grenadeLauncherAttached = true;

            audio.PlayOneShot(menuSound2);
    
            cameraControlScript.knifeActive = true;
            grenadeAttachedGUI.texture = silencerAttachedTexture;
            var xxx = -.04f;
            var yyy = newMuzzleFlash.transform.localPosition;
            yyy.x = xxx;
            newMuzzleFlash.transform.localPosition = yyy;
            if(!grenadeLoaded)
                GUIGrenade.enabled = true;
            if(viewNormal)
                grenadeLauncher.renderer.enabled = true;
            else
                grenadeLauncherOtherSide.renderer.enabled = true;
            if(!zoomedIn && !zoomedOut)
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
            cameraControlScript.knifeActive = true;
        
        }        
    }
    
    public void CheckGrenadeLoader ()
    {
    }
    /// <summary>
    /// Plays the grenade appearing (0.7 s) and then loading (1.5 s). grenadeLoaded becomes true
    /// only at the end, so FireGun still fires bullets during these 2.2 s.
    /// </summary>
    public IEnumerator LoadGrenade ()
    {
        grenadeLoad.renderer.enabled = true;
        grenadeLoading = false;
        GUIGrenade.enabled = false;
        if(isTutorialOn && tutorialGrenade.enabled)
            StartCoroutine(FadeOut(tutorialGrenade));
        grenadeLoad.animation.Play("Appear");
        yield return new WaitForSeconds(.7f);
        grenadeLoad.animation.Play("Load");
        yield return new WaitForSeconds(1.5f);
        grenadeLoading = false;
        grenadeLoaded = true;
    }

    /// <summary>
    /// Only the renderer for the current view side changes. ToggleOtherSide swaps the two knife
    /// renderers when the view flips. Attaching the knife first detaches the grenade launcher.
    /// </summary>
    public void ToggleKnife ()
    {
        if(knifeActive)
        {
            knifeActive = false;
            cameraControlScript.knifeActive = false;
            audio.PlayOneShot(menuSound1);
            knifeAttachedGUI.texture = silencerDetachedTexture;
            if(viewNormal)
                knife.renderer.enabled = false;
            else
                knifeOtherSide.renderer.enabled = false;
            if(!zoomedIn && !zoomedOut)
            {
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
                StartCoroutine(ReturnCamera());
            }
        }else
        {
            if(grenadeLauncherAttached)
                ToggleGrenadeLauncher();
            knifeActive = true;
            audio.PlayOneShot(menuSound2);
            knifeAttachedGUI.texture = silencerAttachedTexture;
            if(viewNormal)
                knife.renderer.enabled = true;
            else
                knifeOtherSide.renderer.enabled = true;
            if(!zoomedIn && !zoomedOut)
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
            cameraControlScript.knifeActive = true;
        }
    }
    /// <summary>
    /// Eases the camera toward its anchor for 31 steps of 0.016 × slowMoFactor seconds, about half
    /// a real second. The rate is 25 × deltaTime with no slow-motion correction.
    /// </summary>
    public IEnumerator ReturnCamera ()
    {
        for (int i = 1; i < 32; i ++)
        {
            cameraTransform.position = global::UnityEngine.Vector3.Lerp(cameraTransform.position, originalCameraPosition+new global::UnityEngine.Vector3(0,0,viewDifferentOffset),global::UnityEngine.Time.deltaTime * 25);
            yield return new WaitForSeconds(.016f* slowMoFactor);
        }
    }
    public void CheckOtherSide ()
    {
        // movingToOtherSide ignores taps until the current switch is finished.
        if (otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide)
                StartCoroutine(ToggleOtherSide());
    }
    /// <summary>
    /// Flips the view to the gun's other side in two stages that Update animates. First the camera
    /// targets z 1.72, raised by 0.175. After 0.25 real seconds the parts for the new side appear,
    /// the camera yaws to 180 or 0, and the target becomes z 3.4 or 0. The clip indicator is
    /// mirrored by the sign of its x scale, and the tutorial step is redrawn for the new side.
    /// </summary>
    public IEnumerator ToggleOtherSide ()
    {
        movingToOtherSide = true;
        if(viewNormal)
        {
            viewNormal = false;
            viewDifferentOffset = 1.72f;
            viewHeightJumpOffset = 0.175f;
            yield return new WaitForSeconds(.25f*slowMoFactor);
           
            gunBack.renderer.enabled = true;
            if(grenadeLauncherAttached)
                grenadeLauncherOtherSide.renderer.enabled = true;
            if(knifeActive)
            {
                knife.renderer.enabled = false;
                knifeOtherSide.renderer.enabled = true;
            }
            handleOtherSide.renderer.enabled = true;
            handle.renderer.enabled = false;
            innerBarrel.renderer.enabled = false;
            gunBody.renderer.enabled = false;
            clipIndicator.transform.localScale = new global::UnityEngine.Vector3(-.1388f,.1458f,1);
            if(needsBump)
                clipIndicator.texture = ammoBumpReverse;
            if(isTutorialOn)
                TutorialStep(tutorialStep);
            var a = 180;
            global::UnityEngine.Vector3 b = mainCamera.transform.localEulerAngles;
            b.y = a;
            mainCamera.transform.localEulerAngles = b;
            
                
            viewDifferentOffset = 3.4f;
            viewHeightJumpOffset = 0;
            yield return new WaitForSeconds(.2f);
            // Released 0.2 s of scaled time after the final target is set.
            movingToOtherSide = false;
        }else
        {
            viewNormal = true;
            viewDifferentOffset = 1.72f;
            viewHeightJumpOffset = 0.175f;
            yield return new WaitForSeconds(.25f*slowMoFactor);
            gunBack.renderer.enabled = false;
            if(grenadeLauncherAttached)
                grenadeLauncher.renderer.enabled = true;
            if(knifeActive)
            {
                knife.renderer.enabled = true;
                knifeOtherSide.renderer.enabled = false;
            }
            handleOtherSide.renderer.enabled = false;
            handle.renderer.enabled = true;
            innerBarrel.renderer.enabled = true;
            gunBody.renderer.enabled = true;
            clipIndicator.transform.localScale = new global::UnityEngine.Vector3(.1388f,.1458f,1);
            if(needsBump)
                clipIndicator.texture = ammoBump;
            if(isTutorialOn)
                TutorialStep(tutorialStep);
            var a = 0;
            global::UnityEngine.Vector3 b = mainCamera.transform.localEulerAngles;
            b.y = a;
            mainCamera.transform.localEulerAngles = b;
            
                
            viewDifferentOffset = 0;
            viewHeightJumpOffset = 0;
            yield return new WaitForSeconds(.2f);
            movingToOtherSide = false;
        }
    }
    public void CheckTutorial ()
    {
        if (GUITutorialButton.guiTexture.HitTest(fingerPos))
            ToggleTutorialObjects();
    }
    /// <summary>
    /// Turning the tutorial on first leaves slow motion and zoom. If the silencer is on and
    /// zoomedOut is set, it removes the silencer instead. Then it redraws the current step. Turning
    /// the tutorial off hides the text and arrows and fades the trigger hint. Running arrow
    /// coroutines stop by themselves because they loop only while isTutorialOn is set.
    /// </summary>
    public void ToggleTutorialObjects ()
    {
        if(!isTutorialOn)
        {
            if(isSlowMo)
                SlowMo();
            GUITutorialButton.texture = tutorialButtonActiveGUI;
            isTutorialOn = true;
            tutorialText.enabled = true;
            if(!silenced)
            {
                if(zoomedIn)
                    StartCoroutine(Zoom());
            }else
            {
                if(zoomedOut)
                    ToggleSilencer();
                else if(zoomedIn)
                    StartCoroutine(Zoom());
            }
                
            TutorialStep(tutorialStep);
        }else
        {
            isTutorialOn = false;
            tutorialText.enabled = false;
            TutorialArrow.enabled = false;
            TutorialArrowVertical.enabled = false;
            GUITutorialButton.texture = tutorialButtonInactiveGUI;
            if(TutorialTrigger.enabled)
                StartCoroutine(FadeOut(TutorialTrigger));
        }
    }
    /// <summary>
    /// Eases the horizontal arrow's x toward arrowDestination every 16 ms, covering 4 × deltaTime /
    /// slowMoFactor of the remaining gap, for as long as its starting step (2 or 3) stays current
    /// and the tutorial is on. At 60 fps, moving from .235 toward .05, the first step covers about
    /// 6.7 % of the .185 gap and lands near .223.
    /// </summary>
    public IEnumerator AnimateArrow ()
    {
        TutorialArrow.enabled = true;
        TutorialArrowVertical.enabled = false;
        global::UnityEngine.Transform arrowTransform = null;
        arrowTransform = TutorialArrow.transform;
        if(tutorialStep == 2)
            while(tutorialStep == 2&&isTutorialOn)
            {
                var Xx = Mathf.Lerp(arrowTransform.position.x, arrowDestination,Time.deltaTime * 4/slowMoFactor);
                var arrowxx = arrowTransform.position;
                arrowxx.x = Xx;
                arrowTransform.position = arrowxx;
                yield return new WaitForSeconds(.016f);
            }
        if(tutorialStep == 3)
            while(tutorialStep == 3&&isTutorialOn)
            {
                var Xx = Mathf.Lerp(arrowTransform.position.x, arrowDestination,Time.deltaTime * 4/slowMoFactor);
                var arrowxx = arrowTransform.position;
                arrowxx.x = Xx;
                arrowTransform.position = arrowxx;
                yield return new WaitForSeconds(.016f);
            }
    }
    
    /// <summary>
    /// The vertical counterpart of AnimateArrow. It eases y toward arrowDestinationVertical while
    /// step 1 or step 4 stays current.
    /// </summary>
    public IEnumerator AnimateArrowVertical ()
    {
        TutorialArrow.enabled = false;
        TutorialArrowVertical.enabled = true;
        global::UnityEngine.Transform arrowTransform = null;
        arrowTransform = TutorialArrowVertical.transform;
        if(tutorialStep == 1)
            while(tutorialStep == 1&&isTutorialOn)
            {
                var Xx = Mathf.Lerp(arrowTransform.position.y, arrowDestinationVertical,Time.deltaTime * 4/slowMoFactor);
                var arrowxx = arrowTransform.position;
                arrowxx.y = Xx;
                arrowTransform.position = arrowxx;
                yield return new WaitForSeconds(.016f);
            }
        if(tutorialStep == 4)
            while(tutorialStep == 4&&isTutorialOn)
            {
                var Xx = Mathf.Lerp(arrowTransform.position.y, arrowDestinationVertical,Time.deltaTime * 4/slowMoFactor);
                var arrowxx = arrowTransform.position;
                arrowxx.y = Xx;
                arrowTransform.position = arrowxx;
                yield return new WaitForSeconds(.016f);
            }
    }
    
    
    public void CheckSettings ()
    {
        // Only opens the menu, and not while isBusy is set; closing goes through
        // CheckCloseSettings.
        if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
                StartCoroutine(ToggleSettings());
    }
    /// <summary>
    /// isBusy is raised before the first yield and cleared a frame later. This blocks firing and
    /// dragging for that frame and keeps CheckSettings, which Update calls right after
    /// CheckCloseSettings, from reopening the menu. Opening the menu also ends the tutorial.
    /// </summary>
    public IEnumerator ToggleSettings ()
    {
		isBusy = true;
        if(isSettingsMenu)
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
        }else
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
            if(isTutorialOn)
                ToggleTutorialObjects();
        }
        yield return null;
        isBusy = false;
    }
    public void CheckCloseSettings ()
    {
        // Closes on the close button, or on any tap outside the settings panel that does not hit
        // the gun-selection button. The isSettingsMenu test keeps the outside-tap rule inactive
        // while the menu is shut.
        if ((!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos)) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
            StartCoroutine(ToggleSettings());
    }
    public void CheckFireButton ()
    {
        if (GUIFireButton.guiTexture.HitTest(fingerPos))
        {
            // A press within 110 ms of the last release leaves currentTapReference behind
            // triggerTapReference, so ConstantFireTimer will not continue automatic fire for that
            // press.
            if(!autoFireHold)
                currentTapReference = triggerTapReference;
            triggerHeldDown = true;
            if (!isBusy && !isFiring)
                FireFromButton();
            GUIFireButton.texture = fireButtonActiveGUI;
        }
    }
    /// <summary>
    /// Fires only when there is no jam, nothing is busy, a live round is chambered and the bolt is
    /// in fire position. Otherwise the press thrusts the bayonet if the knife is on, or plays an
    /// empty click. The shot marks the round spent, so the bolt must be cycled before the next
    /// bullet. In unlimited mode, a jam right after firing also clears chambered.
    /// </summary>
    public void FireFromButton ()
    {
        if (!isBusy && !needsBump)
        	if (chambered && !chamberedIsSpent && slideInFirePosition)
                {
                    FireGun();
                    if(unlimitedAmmo)
	                    if(needsBump)
	                        chambered = false;
                    StartCoroutine(triggerHold());
                }else
                 	if(!knifeActive)
                         audio.PlayOneShot(emptyClick);
                    else
                    	StartCoroutine(FireBayonet());
    }
    public IEnumerator AutoFireHold ()
    {
        // Opens the 110 ms window that CheckFireButton and CheckColliders test.
        autoFireHold = true;
        yield return new WaitForSeconds(.110f);
        autoFireHold = false;
    }
    /// <summary>
    /// Schedules the next automatic shot 0.1 s later, only if no release has happened since the
    /// press that captured currentTapReference.
    /// </summary>
    public IEnumerator ConstantFireTimer ()
    {
        yield return new WaitForSeconds(.100f);
        if(triggerTapReference == currentTapReference)
            CheckAutoFire();
    }
    /// <summary>
    /// Fires one automatic shot, reschedules itself, and feeds the next round straight from the
    /// clip, so no bolt cycling is needed between these shots. Once ammo is 0 the chamber empties,
    /// and the following call clicks empty without rescheduling.
    /// </summary>
    public void CheckAutoFire ()
    {

        if(triggerHeldDown)
            if (chambered)
            {
                //this is for single fire vs burst fire
                FireGun();
                // FireGun has already counted this shot, so at bulletsFired 1 and 2 another shot
                // is scheduled, and at 3 the burst ends.
                if(is3Round)
                {
                    if(bulletsFired < 3)
                        StartCoroutine(ConstantFireTimer());
                }else
                    StartCoroutine(ConstantFireTimer());
                
                if (ammo == 0)
                    chambered = false;
                if (ammo > 0)
                {
                    ammo -= 1;
                    UpdateClip();
                }
                if(unlimitedAmmo)
	                    if(needsBump)
	                        chambered = false;
            }else
                audio.PlayOneShot(emptyClick);
    }
    public void CheckReloadButton ()
    {
        // In the normal view any hit on the reload button counts; in the mirrored view the press
        // must also be below 100 pixels from the bottom. Either way, a jam is cleared with Bump
        // instead of a reload, and isReloading keeps reloads from overlapping.
        if (GUIControlReload.guiTexture.HitTest(fingerPos)&&!isReloading)
            if (viewNormal)
            {
                if (!needsBump)
                {
                    cameraControlScript.SetNavigate(false);
                    StartCoroutine(Reload());
                }else
                {
                    needsBump = false;
                    StartCoroutine(Bump());
                }
            }else //if the gun is malfunctioned the button becomes only a bump button
                if(downY < 100 )
                {
                    if (!needsBump)
                    {
                        cameraControlScript.SetNavigate(false);
                        StartCoroutine(Reload());
                    }else
                    {
                        needsBump = false;
                        StartCoroutine(Bump());
                    }
                }
    }
    /// <summary>
    /// Refills the clip and chambers a round in one timed sequence. If the bolt is closed, the
    /// handle is raised, the breech opened and any chambered round ejected. Unless busy or firing,
    /// the clip is then filled one round at a time up to 5, 0.05 s and one sound per round. Last,
    /// the handle drops, the breech closes and one round moves to the chamber. For example,
    /// starting at 3 the count goes 4, 5, then 4 with a live round chambered.
    /// </summary>
    public IEnumerator Reload ()
    {
        isReloading = true;
        float ammoFloat = ammo;
        // In unlimited mode a count of 6 is drawn as one round. Each round shifts the clip texture
        // 0.07812 along u, so ammo 3 starts the strip at 0.234.
        if(unlimitedAmmo && ammo == 6)
       	ammoFloat = 1;
        clipFull.renderer.material.SetTextureOffset("_MainTex", new global::UnityEngine.Vector2(ammoFloat * 0.07812f, 0) );
        clipFull.renderer.enabled = true;
        if (boltForward||boltMiddle)
        {
            if(!handleUp)
            {
                StartCoroutine(PushHandleUp());
                yield return new WaitForSeconds(.1f);
            }
            
            gunBody.animation.Play("Open");
            yield return new WaitForSeconds(.1f);
            if (chambered)
                if(chamberedIsSpent)
                {
                    StartCoroutine(EjectShell());
                    chamberedIsSpent = false;
                }else
                {
                    StartCoroutine(EjectBullet());
                }
            yield return new WaitForSeconds(.1f);
        }
        if (!isBusy && !isFiring)
        {
            isBusy = true;
            clipFull.animation.Play("Load");
            yield return new WaitForSeconds(.65f);
            audio.PlayOneShot(reload1);
            // ammoFloat keeps the starting count, so each later test compares against it rather
            // than the growing ammo; every branch from that count upward runs.
            if (ammoFloat == 0)
                {
                    audio.PlayOneShot(reload1);
                    yield return new WaitForSeconds(.05f);
                    ammo = 1;
                    UpdateClip();
                }
            if (ammoFloat < 2)
                {
                    audio.PlayOneShot(reload1);
                    yield return new WaitForSeconds(.05f);
                    ammo = 2;
                    UpdateClip();
                }
            if (ammoFloat < 3)
                {
                    audio.PlayOneShot(reload1);
                    yield return new WaitForSeconds(.05f);
                    ammo = 3;
                    UpdateClip();
                }
            if (ammoFloat < 4)
                {
                    audio.PlayOneShot(reload1);
                    yield return new WaitForSeconds(.05f);
                    ammo = 4;
                    UpdateClip();
                }
            if (ammoFloat < 5)
                {
                    audio.PlayOneShot(reload1);
                    yield return new WaitForSeconds(.05f);
                    ammo = 5;
                    UpdateClip();
                }
            isBusy = false;
        }
        if(!handleUp)
        {
            StartCoroutine(PushHandleUp());
            yield return new WaitForSeconds(.1f);
        }
        
        clipFull.renderer.enabled = false;
        yield return new WaitForSeconds(.5f);
        gunBody.animation.Play("Close");
        yield return new WaitForSeconds(.1f);
        StartCoroutine(PushHandleDown());
        // The next drag starts from the rest position again, whatever position the last stroke
        // left.
        slideReturnPosition = originalSlideReturnPosition;
        ammo -= 1;
        UpdateClip();
        slideInFirePosition = true;
        chamberedIsSpent = false;
        chambered = true;
        isReloading = false;
    }
    /// <summary>
    /// Clears a jam by refilling the clip to 5 and playing the bump animation unless topLock is
    /// set. After 0.5 s the tutorial points at the next bolt action: lift the handle (step 1) or
    /// pull back (step 2) if the bolt is forward, otherwise push forward (step 3).
    /// </summary>
    public IEnumerator Bump ()
    {
        ammo = 5;
        UpdateClip();
        audio.PlayOneShot(reload3);
        if(!topLock)
        {
            gunBody.animation.Rewind("Bump");
            gunBody.animation.Play("Bump");
        }
        yield return new WaitForSeconds(.5f);
        if(boltForward)
            if(!handleUp)
                TutorialStep(1);
            else
                TutorialStep(2);
        else
            TutorialStep(3);
    }
    public IEnumerator CheckColliders ()
    {
        // Raycasts up to 5 units from the tap through the main camera and acts on two named
        // colliders. Nothing happens during the 0.2 s after a shot.
        if (!isFiring)
        {
            var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast (ray, out hit, 5))
            {        
                //return camera to gun after the explosion
                if(hit.collider.name == "ReturnCameraControl")
                {
                    // Ends a grenade follow early. manualExplosionReturn tells FollowGrenade not
                    // to repeat the return, and the load button comes back after 0.5 s.
                    manualExplosionReturn = true;
                    grenadeFollowOffset = 0;
                    smoothing = 25;
                    yield return new WaitForSeconds(.5f);
                    GUIGrenade.enabled = true;
                    grenadeOnScreen = true;
                    firingGrenade = false;
                    yield return new WaitForSeconds(.25f);
                    cameraControlScript.followingGrenade = false;
                    followingGrenade = false;
                }
                if(hit.collider.name == "TriggerControl")
                {
                    // Fires under the same rules as FireFromButton, but an empty chamber only
                    // clicks; the bayonet is not used here.
                    if(!autoFireHold)
                        currentTapReference = triggerTapReference;
                    triggerHeldDown = true;
                    cameraControlScript.SetNavigate(false);
                    if (!isBusy && !needsBump)
	                    if (chambered && !chamberedIsSpent && slideInFirePosition)
	                    {
	                        FireGun();
	                        if(unlimitedAmmo)
	                            if(needsBump)
	                                chambered = false;
	                        StartCoroutine(triggerHold());
	                    }else
	                        audio.PlayOneShot(emptyClick);
                    
                }
            }
        }
    }
    /// <summary>
    /// Blocks other actions for 1 s while the thrust animation plays, with the whoosh at the
    /// midpoint.
    /// </summary>
    public IEnumerator FireBayonet ()
    {
		isBusy = true;
		gunBody.animation.Rewind("FireBayonet");
        gunBody.animation.Play("FireBayonet");
		yield return new WaitForSeconds(.5f);
		audio.PlayOneShot(whoosh);
		yield return new WaitForSeconds(.5f);
		isBusy = false;
	}
    /// <summary>
    /// With no loaded grenade, it plays the fire animation, flash and sound, marks the round spent,
    /// and moves the tutorial to lifting the handle, or to the empty-clip step. With a grenade
    /// loaded and the launcher attached, it launches the grenade instead and also marks the round
    /// spent. With a grenade loaded and no launcher, nothing happens. bulletsFired counts bullet
    /// shots for burst mode.
    /// </summary>
    public void FireGun ()
    {
        
        if(!grenadeLoaded)
        {
            if(isTutorialOn && TutorialTrigger.enabled)
                StartCoroutine(FadeOut(TutorialTrigger));
            gunBody.animation.Rewind("Fire");
            gunBody.animation.Play("Fire");
            Flash();
            chamberedIsSpent = true;
            if(ammo > 0)
                TutorialStep(1);
            else
                TutorialStep(6);
            bulletsFired += 1;
        }else
        {
            if(grenadeLauncherAttached)
            {
                manualExplosionReturn = false;
                StartCoroutine(FollowGrenade());
                gunBody.animation.Rewind("FireGrenade");
                gunBody.animation.Play("FireGrenade");
                grenadeLoad.animation.Play("Fire");
                audio.PlayOneShot(grenadeFire);
                grenadeLoaded = false;
                chamberedIsSpent = true;
                if(TutorialTrigger.enabled)
                    StartCoroutine(FadeOut(TutorialTrigger));
            }
        }
    }
    /// <summary>
    /// Pans the camera after a grenade. The target shifts 3.5 along x at the slow smoothing of
    /// 1.75, and the grenade explodes after 1.2 s. 1.5 s later the camera returns at smoothing 25,
    /// unless ReturnCameraControl already returned it. The load button reappears 0.5 s after that.
    /// </summary>
    public IEnumerator FollowGrenade ()
    {
        cameraControlScript.followingGrenade = true;
        followingGrenade = true;
        grenadeFollowOffset = 3.5f;
        smoothing = 1.75f;
        yield return new WaitForSeconds(1.2f);
        grenadeLoad.renderer.enabled = false;
        ExplodeGrenade();
        yield return new WaitForSeconds(1.5f);
        if(!manualExplosionReturn)
        {
            followingGrenade = false;
            cameraControlScript.followingGrenade = false;
            grenadeFollowOffset = 0;
            smoothing = 25;
            yield return new WaitForSeconds(.5f);
            GUIGrenade.enabled = true;
            grenadeOnScreen = true;
            firingGrenade = false;
        }
    }
    public void ExplodeGrenade ()
    {
        audio.PlayOneShot(grenadeExplodeSound);
        // Each blast emits nine particles from the explosion object.
        explosion.particleEmitter.Emit(9);
    }
    /// <summary>
    /// Takes the next of the eight pooled shells, restarts its eject animation, spins its texture
    /// at a random speed, and after the wait plays one of three landing sounds.
    /// </summary>
    public IEnumerator EjectShell ()
    {
        global::UnityEngine.GameObject ejectedShell = null;
        int shellSoundReference;
        switch(ejectShellReference)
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
       }
       ejectedShell.active = true;
        ejectedShell.animation.Rewind("Eject");
        ejectedShell.animation.Play("Eject");
        
       //randomly select a spin sequence
        var randomShellSpeed = global::UnityEngine.Random.Range(0, 2);
            // Integer Random.Range excludes its upper bound, so this is 0 or 1.
            if(randomShellSpeed == 0)
                StartCoroutine(ShellSpinSlow(ejectedShell));
            else
                StartCoroutine(ShellSpinFast(ejectedShell));
       float waitTime = .6f + ejectShellReference/10;
       // Cycles the shared index: 3 % 8 + 1 gives 4, and 8 % 8 + 1 wraps to 1.
       ejectShellReference%=8;
       ejectShellReference+=1 ;
       yield return new WaitForSeconds(waitTime);
       // 0, 1 or 2, one value per landing sound.
       shellSoundReference = global::UnityEngine.Random.Range(0, 3);
        switch(shellSoundReference)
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
    /// Steps the shell texture through a sprite sheet of 0.125-wide columns and 0.0625-tall rows.
    /// It runs columns 1 to 7 over the top four rows, then again over the next four: 56 frames with
    /// one animationFrameTime wait each, about 0.9 s at 0.016.
    /// </summary>
    public IEnumerator ShellSpinSlow (global::UnityEngine.GameObject shell)
    {
        yield return new WaitForSeconds(.02f); //to get shell to eject but also delay texture change
        for (float i = 1; i < 8; i += 1){
            shell.renderer.material.SetTextureOffset("_MainTex", new global::UnityEngine.Vector2(0.125f* i, 0) ); //once per frame
            yield return new WaitForSeconds(animationFrameTime);
            shell.renderer.material.SetTextureOffset("_MainTex", new global::UnityEngine.Vector2(0.125f* i, -0.0625f) ); //once per frame
            yield return new WaitForSeconds(animationFrameTime);
            shell.renderer.material.SetTextureOffset("_MainTex", new global::UnityEngine.Vector2(0.125f* i, -0.125f) ); //once per frame
            yield return new WaitForSeconds(animationFrameTime);
            shell.renderer.material.SetTextureOffset("_MainTex", new global::UnityEngine.Vector2(0.125f* i, -0.1875f) ); //once per frame
            yield return new WaitForSeconds(animationFrameTime);
        }

        for (float i = 1; i < 8; i += 1){
            shell.renderer.material.SetTextureOffset("_MainTex", new global::UnityEngine.Vector2(0.125f* i, -0.25f) ); //once per frame
            yield return new WaitForSeconds(animationFrameTime);
            shell.renderer.material.SetTextureOffset("_MainTex", new global::UnityEngine.Vector2(0.125f* i, -0.3125f) ); //once per frame
            yield return new WaitForSeconds(animationFrameTime);
            shell.renderer.material.SetTextureOffset("_MainTex", new global::UnityEngine.Vector2(0.125f* i, -0.375f) ); //once per frame
            yield return new WaitForSeconds(animationFrameTime);
            shell.renderer.material.SetTextureOffset("_MainTex", new global::UnityEngine.Vector2(0.125f* i, -0.4375f) ); //once per frame
            yield return new WaitForSeconds(animationFrameTime);
        }
    }
    /// <summary>
    /// Uses every other row (offsets 0, −0.125, −0.25, −0.375) and runs its 28-frame pass twice. It
    /// also shows 56 frames, but the spin cycle repeats twice as often.
    /// </summary>
    public IEnumerator ShellSpinFast (global::UnityEngine.GameObject shell)
    {
        for (int p = 0; p < 2; p += 1){
            for (float i = 1; i < 8; i += 1){
                shell.renderer.material.SetTextureOffset("_MainTex", new global::UnityEngine.Vector2(0.125f* i, 0) ); //once per frame
                yield return new WaitForSeconds(animationFrameTime);
                shell.renderer.material.SetTextureOffset("_MainTex", new global::UnityEngine.Vector2(0.125f* i, -0.1250f) ); //once per frame
                yield return new WaitForSeconds(animationFrameTime);
            }
            for (float i = 1; i < 8; i += 1){
                shell.renderer.material.SetTextureOffset("_MainTex", new global::UnityEngine.Vector2(0.125f* i, -0.25f) ); //once per frame
                yield return new WaitForSeconds(animationFrameTime);
                shell.renderer.material.SetTextureOffset("_MainTex", new global::UnityEngine.Vector2(0.125f* i, -0.375f) ); //once per frame
                yield return new WaitForSeconds(animationFrameTime);
            }
        }
    }
    
    public void UpdateClip ()
    {
        // Shows the clip texture for counts 0 to 5; any other count leaves the texture unchanged.
        // In unlimited mode, reaching 1 sets ammo to 6, so the next round fed brings it to 5 and
        // the clip never empties: 2 → 1, drawn as one round but stored as 6, → 5.
        switch(ammo)
        {
            case 0:
                clipIndicator.texture = ammo0;
                break;
            case 1:
                clipIndicator.texture = ammo1;
                if(unlimitedAmmo)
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
        }
    }
    
    //toggleflash
    public void Flash ()
    {
        // Resetting animationIndex to 0 restarts the muzzle flash animation from its first frame
        // on every shot.
        newMuzzleFlash.active = true;
        newMuzzleAnimationScript.animationIndex = 0;
            audio.PlayOneShot(gunShot);
    }
    
    /// <summary>
    /// Works like EjectShell but uses the live-bullet objects and a single landing sound. It
    /// advances the same ejectShellReference, so shells and bullets share one position in the
    /// cycle.
    /// </summary>
    public IEnumerator EjectBullet ()
    {
        
        global::UnityEngine.GameObject ejectedShell = null;
        switch(ejectShellReference)
        {
            case 1:
                ejectedShell = bullet1;
            break;
            case 2:
                ejectedShell = bullet2;
            break;
            case 3:
                ejectedShell = bullet3;
            break;
            case 4:
                ejectedShell = bullet4;
            break;
            case 5:
                ejectedShell = bullet5;
            break;
            case 6:
                ejectedShell = bullet6;
            break;
            case 7:
                ejectedShell = bullet7;
            break;
            case 8:
                ejectedShell = bullet8;
            break;
       }
        ejectedShell.active = true;
        ejectedShell.animation.Rewind("Eject");
        ejectedShell.animation.Play("Eject");
        
        //randomly select a spin sequence
        var randomShellSpeed = global::UnityEngine.Random.Range(0, 2);
            if(randomShellSpeed == 0)
                StartCoroutine(ShellSpinSlow(ejectedShell));
            else
                StartCoroutine(ShellSpinFast(ejectedShell));
        float waitTime = .6f + ejectShellReference/10;
        ejectShellReference%=8;
        ejectShellReference+=1;
        yield return new WaitForSeconds(waitTime);
        audio.PlayOneShot(shellEmpty);
        
    }
    

    /// <summary>
    /// Keeps isFiring set for 0.2 s of scaled time after a shot, which the fire, shake, raycast and
    /// eject paths all check.
    /// </summary>
    public IEnumerator triggerHold ()
    {
        isFiring = true;
        yield return new WaitForSeconds(.2f);
        isFiring = false;

    }
    public void CheckSlide ()
    {
    }
    public void ToggleFilteredTexture ()
    {
    
    }
    //for inspection of gun
    public void SlideTouch ()
    {
        // Handles a drag on the SlideControl collider, raycasting 5 units each held frame. The
        // first hit of a drag anchors x and y. Moving above or below the anchor y lifts or lowers
        // the handle, and moving along x drags the slide while the handle is up. Update then reads
        // slideCalc to eject and chamber.
        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast (ray, out hit, 5))
        {        
            if (hit.collider.name == "SlideControl")
            {
                cameraControlScript.SetNavigate(false);
                if (!slideOffsetCalc)
                {
                    slideOffset = hit.point.x;
                    originalHity = hit.point.y;
                    slideOffsetCalc = true;
                    currentHity = originalHity;
                }
                currentHity = hit.point.y;
                // Lifting the handle takes the slide out of fire position until a full stroke or a
                // lowering near the front restores it.
                if(currentHity > originalHity)
                {
                    if(!handleUp)
                    {
                        handleUp = true;
                        slideInFirePosition = false;
                        StartCoroutine(PushHandleUp());
                    }
                }
                // Lowering snaps the slide to a stop. From near the front (x above −0.14) it seats
                // at −0.11 and is ready to fire; from the middle (−0.141 to −0.185) it jumps back
                // to −0.19. Between −0.14 and −0.141 it stays put.
                if (currentHity < originalHity)
                {
                    if (handleUp)
                    {
                        handleUp = false;
                        StartCoroutine(PushHandleDown());
                        var tm = slide.transform;
                        var pos = tm.position.x;
                        if(pos > -.1400f)
                        {
                            var xxx = -.11f;
                            var yyy = tm.position;
                            yyy.x = xxx;
                            tm.position = yyy;
                            slideInFirePosition = true;
                        }
                        if(pos < -.1410f && pos > -.1850f)
                        {
                            var xxx3 = -.19f;
                            var yyy3 = slide.transform.position;
                            yyy3.x = xxx3;
                            slide.transform.position = yyy3;
                        }
                    }
                }
                if (handleUp)
                {
                    // Example: with slideReturnPosition −0.11 and a drag 0.05 to the left,
                    // slideCalc is −0.16 and the slide moves there. Targets at or past −0.181, or
                    // at or beyond the rest position, are not applied, but slideCalc still
                    // updates, and Update tests slideCalc.
                    slideCalc = slideReturnPosition + (hit.point.x - slideOffset);
                    if(slideCalc > -.1810f && slideCalc < originalSlideReturnPosition)
                    {
                        var xx = slideCalc;
                        var sl = slide.transform.position;
                        sl.x = xx;
                        slide.transform.position = sl;
                    }
                    userSliding = true;
                    gunBody.animation.wrapMode = global::UnityEngine.WrapMode.Once;
                }else
                if(slideCalc < -.1820f)
                {
                    // With the handle down, the slide can still be dragged while slideCalc is
                    // below −0.182, so a slide left fully back can be pushed forward.
                    slideCalc = slideReturnPosition + (hit.point.x - slideOffset);
                    if(slideCalc > -.1810f && slideCalc < originalSlideReturnPosition)
                    {
                        var xx2 = slideCalc;
                        var sl2 = slide.transform.position;
                        sl2.x = xx2;
                        slide.transform.position = sl2;
                    }
                    userSliding = true;
                    gunBody.animation.wrapMode = global::UnityEngine.WrapMode.Once;
                        
                }
            }
        }
    }
    
    

    /// <summary>
    /// Animates the handle up over six frames, shifting both sides' textures by −0.03125 per frame
    /// every 16 ms, with the trigger collider off. It then sets handleUp and picks a tutorial step:
    /// pull back (2) if the chamber is empty or spent, or lower the handle (4) if a live round is
    /// chambered and the bolt is forward. The pull-back prompt is skipped when the stroke has
    /// already reached full back.
    /// </summary>
    public IEnumerator PushHandleUp ()
    {
        triggerCollider.active = false;
        audio.PlayOneShot(slideUp);
        float handleFrameIndex = 1.0f;
        while (handleFrameIndex <= 6)
        {
            handle.renderer.material.SetTextureOffset("_MainTex", new global::UnityEngine.Vector2(-0.03125f* handleFrameIndex, 0) ); //once per frame
            handleOtherSide.renderer.material.SetTextureOffset("_MainTex", new global::UnityEngine.Vector2(-0.03125f* handleFrameIndex, 0) ); //once per frame
            yield return new WaitForSeconds(.016f);
            handleFrameIndex += 1.0f;
        }
        handleUp = true;
        handleMoving = false;
        if(!chambered)
        {
            if (!hammerSoundHasTriggered)
                TutorialStep(2);
        }else
        {
            if (chamberedIsSpent)
            {
                if (!hammerSoundHasTriggered)
                    TutorialStep(2);
            }else
                if(boltForward)
                    TutorialStep(4);
        }

    }
    
    /// <summary>
    /// Runs the same texture strip in reverse, frames 6 down to 0, and re-enables the trigger
    /// collider. With the bolt forward it then shows step 5 (pull the trigger) for a live round, or
    /// step 1 (lift the handle) otherwise.
    /// </summary>
    public IEnumerator PushHandleDown ()
    {
        triggerCollider.active = true;
        audio.PlayOneShot(slideDown);
        float handleFrameIndex = 6.0f;
        while (handleFrameIndex >= 0)
        {
            handle.renderer.material.SetTextureOffset("_MainTex", new global::UnityEngine.Vector2(-0.03125f* handleFrameIndex, 0) ); //once per frame
            handleOtherSide.renderer.material.SetTextureOffset("_MainTex", new global::UnityEngine.Vector2(-0.03125f* handleFrameIndex, 0) ); //once per frame
            yield return new WaitForSeconds(.016f);
            handleFrameIndex -= 1.0f;
        }
        handleUp = false;
        handleMoving = false;
        if(boltForward)
            if(!chambered)
                TutorialStep(1);
            else
                if(chamberedIsSpent)
                    TutorialStep(1);
                else
                    TutorialStep(5);
    }
    
    /// <summary>
    /// Two-frame vertical texture step for the bolt, drawn only in the normal view. The handle
    /// flags are set on either side.
    /// </summary>
    public IEnumerator boltAnimationUp ()
    {
        triggerCollider.active = false;

        if (viewNormal)
        {
            float boltFrameIndex = 1.0f;
            while (boltFrameIndex <= 2)
            {
                bolt.renderer.material.SetTextureOffset("_MainTex", new global::UnityEngine.Vector2(0,-0.03125f*boltFrameIndex) ); //once per frame
                yield return new WaitForSeconds(.016f);
                boltFrameIndex += 1.0f;
            }
        }

        handleUp = true;
        handleMoving = false;
    }
    /// <summary>
    /// Reverses boltAnimationUp over frames 2, 1 and 0 and re-enables the trigger collider.
    /// </summary>
    public IEnumerator boltAnimationDown ()
    {
        triggerCollider.active = true;

        if (viewNormal)
        {
            float boltFrameIndex = 2.0f;
            while (boltFrameIndex >= 0)
            {
                bolt.renderer.material.SetTextureOffset("_MainTex", new global::UnityEngine.Vector2(0,-0.03125f*boltFrameIndex) ); //once per frame
                yield return new WaitForSeconds(.016f);
                boltFrameIndex -= 1.0f;
            }
        }

        handleUp = false;
        handleMoving = false;
    }
    
    /// <summary>
    /// Stores the step and redraws its prompt. Steps 1 and 4 use the vertical arrow at x .342 (.70
    /// mirrored), rising from .41 to .6 or, with the y scale flipped, falling from .6 to .41. Steps
    /// 2 and 3 use the horizontal arrow, flipped by the sign of its x scale: step 2 moves .235 →
    /// .05 (.67 → .9 mirrored), and step 3 moves the reverse way. Step 5 places the trigger hint,
    /// steps 6 and 7 show text only, and other values change only tutorialStep.
    /// </summary>
    public void TutorialStep (int newStep)
    	{
	    	tutorialStep = newStep;
	    	switch(tutorialStep)
	    	{
		    	case 1:
		    		tutorialText.texture = tutorialStep1;
		    		TutorialArrow.enabled = false;
		    		var newLocalScaleYY = .0979f;
		    		var lS = TutorialArrowVertical.transform.localScale;
		    		lS.y = newLocalScaleYY;
		    		TutorialArrowVertical.transform.localScale = lS;
		    		if(viewNormal)
		    		{
						var newPositionX = .3420f;
						var p = TutorialArrowVertical.transform.position;
						p.x = newPositionX;
						TutorialArrowVertical.transform.position = p;
					}else
					{
						var newPositionXX = .7000f;
						var p3 = TutorialArrowVertical.transform.position;
						p3.x = newPositionXX;
						TutorialArrowVertical.transform.position = p3;
					}
					var newPositionYY = .4099308f;
					var pS = TutorialArrowVertical.transform.position;
					pS.y = newPositionYY;
					TutorialArrowVertical.transform.position = pS;
					arrowDestinationVertical =  .6f;
		    		// Geometry is updated even while the tutorial is hidden, but the arrow
		    		// coroutine and the grenade hint start only when it is on.
		    		if(isTutorialOn)
		    		{
		    			StartCoroutine(AnimateArrowVertical());
		    			if(grenadeLauncherAttached && !tutorialGrenade.enabled)
		    				StartCoroutine(FadeIn(tutorialGrenade));
		    		}
		    	break;
		    		
		    	case 2:
		    		tutorialText.texture = tutorialStep2;
		    		TutorialArrowVertical.enabled = false;
		    		if(viewNormal)
		    		{
			    		var newLocalScaleX = .0652f;
			    		var lX = TutorialArrow.transform.localScale;
			    		lX.x = newLocalScaleX;
			    		TutorialArrow.transform.localScale = lX;
		    			var newPositionY = .235f;
		    			var p2 = TutorialArrow.transform.position;
						p2.x = newPositionY;
						TutorialArrow.transform.position = p2;
						arrowDestination = .05f;
					}else
					{
			    		var newLocalScaleXX = -.0652f;
			    		var lXX = TutorialArrow.transform.localScale;
			    		lXX.x = newLocalScaleXX;
			    		TutorialArrow.transform.localScale = lXX;
		    			var newPositionYYY = .670f;
		    			var p2YYY = TutorialArrow.transform.position;
						p2YYY.x = newPositionYYY;
						TutorialArrow.transform.position = p2YYY;
						arrowDestination = .9f;
					}
					if(isTutorialOn)
		    		{
		    			StartCoroutine(AnimateArrow());
						if(grenadeLauncherAttached && tutorialGrenade.enabled && !grenadeLoaded)
		    				StartCoroutine(FadeOut(tutorialGrenade));
					}
				break;
				
		    	case 3:
		    		tutorialText.texture = tutorialStep3;
		    		TutorialArrowVertical.enabled = false;
		    		if(viewNormal)
		    		{
						var newLocalScaleXXX = -.0652f;
						var lXXX = TutorialArrow.transform.localScale;
						lXXX.x = newLocalScaleXXX;
						TutorialArrow.transform.localScale = lXXX;
						var newPositionYYYY = .0500f;
						var p2YYYY = TutorialArrow.transform.position;
						p2YYYY.x = newPositionYYYY;
						TutorialArrow.transform.position = p2YYYY;
						arrowDestination = .235f;
					}else
					{
						var newLocalScaleXXXX = .0652f;
						var lXXXX = TutorialArrow.transform.localScale;
						lXXXX.x = newLocalScaleXXXX;
						TutorialArrow.transform.localScale = lXXXX;
						var newPositionYYYYY = .90f;
						var p2YYYYY = TutorialArrow.transform.position;
						p2YYYYY.x = newPositionYYYYY;
						TutorialArrow.transform.position = p2YYYYY;
						arrowDestination = .670f;
					}
						if(isTutorialOn)
		    			{
			    			StartCoroutine(AnimateArrow());
			    			if(grenadeLauncherAttached && tutorialGrenade.enabled)
			    				StartCoroutine(FadeOut(tutorialGrenade));
			    		}
		    	break;
		    	
		    	
		    	case 4:
		    		tutorialText.texture = tutorialStep4;
		    		TutorialArrow.enabled = false;
		    		var newLocalScaleYYYY = -.0979f;
		    		var lSS = TutorialArrowVertical.transform.localScale;
		    		lSS.y = newLocalScaleYYYY;
		    		TutorialArrowVertical.transform.localScale = lSS;
		    		if(viewNormal)
		    		{
						var newPositionXXXX = .3420f;
						var p3XXX = TutorialArrowVertical.transform.position;
						p3XXX.x = newPositionXXXX;
						TutorialArrowVertical.transform.position = p3XXX;
					}else
					{
						var newPositionXXXXX = .7000f;
						var p3XXXX = TutorialArrowVertical.transform.position;
						p3XXXX.x = newPositionXXXXX;
						TutorialArrowVertical.transform.position = p3XXXX;
					}
					var newPositionYYYYYY = .600f;
					var pSS = TutorialArrowVertical.transform.position;
					pSS.y = newPositionYYYYYY;
					TutorialArrowVertical.transform.position = pSS;
					arrowDestinationVertical = .4099308f;
					if(isTutorialOn)
			    	{
			    		StartCoroutine(AnimateArrowVertical());
			    		if(grenadeLauncherAttached && !tutorialGrenade.enabled && !grenadeLoaded)
		    				StartCoroutine(FadeIn(tutorialGrenade));
					}
					// The trigger hint is faded out here because this step asks for the handle to
					// go down first.
					if(TutorialTrigger.enabled)
						StartCoroutine(FadeOut(TutorialTrigger));
		    	break;
		    	
		    	
		    	case 5:
		    		tutorialText.texture = tutorialStep5;
		    		TutorialArrow.enabled = false;
		    		TutorialArrowVertical.enabled = false;
		    		if(viewNormal)
		    			TutorialTrigger.transform.position = new global::UnityEngine.Vector3(.344996261f,.483868718f,-1);
		    		else
		    			TutorialTrigger.transform.position = new global::UnityEngine.Vector3(.665700614f,.483868718f,-1);
					if(!TutorialTrigger.enabled && isTutorialOn)
		    			StartCoroutine(FadeIn(TutorialTrigger));
		    	break;
		    	
		    	case 6:
		    		tutorialText.texture = tutorialStep6;
		    		TutorialArrow.enabled = false;
		    		TutorialArrowVertical.enabled = false;
		    	break;
		    	
		    	case 7:
		    		tutorialText.texture = tutorialStep7;
		    		TutorialArrow.enabled = false;
		    		TutorialArrowVertical.enabled = false;
		    	break;
	    	}
    	}
    
    /// <summary>
    /// Raises alpha from 0 to 0.5 in steps of 0.025, one per frame (about 20 frames), then sets it
    /// to exactly 0.5.
    /// </summary>
    public IEnumerator FadeIn (global::UnityEngine.GUITexture fadeIn)
    {
        var startColor = fadeIn.color;
        startColor.a = 0;
        fadeIn.color = startColor;
		fadeIn.enabled = true;
		for (float i = 0; i < 0.5f; i += 0.025f)
		{
			var stepColor = fadeIn.color;
			stepColor.a = i;
			fadeIn.color = stepColor;
		    yield return null;
		}   
	    var endColor = fadeIn.color;
	    endColor.a = 0.5f;
	    fadeIn.color = endColor;
    }
    
    /// <summary>
    /// Lowers alpha from 0.5 toward 0 over about 20 frames and disables the texture. It then
    /// restores alpha to 0.5, so the texture is at the usual hint alpha if it is later enabled
    /// directly.
    /// </summary>
    public IEnumerator FadeOut (global::UnityEngine.GUITexture fadeOut)
    {
      	for (float i = .5f; i > 0; i -= 0.025f)
      	{
      	    var stepColor = fadeOut.color;
      	    stepColor.a = i;
      	    fadeOut.color = stepColor;
      		yield return null;
      	}
	    fadeOut.enabled = false;
	    var endColor = fadeOut.color;
	    endColor.a = 0.5f;
	    fadeOut.color = endColor;
    }
    
    public void Main ()
    {
        // Looks up the camera control script on the main camera and the animation script on the
        // muzzle flash, then hides the flash until Flash activates it. Other methods rely on both
        // references.
        cameraControlScript = mainCamera.GetComponent(typeof(M1903CameraControl)) as M1903CameraControl;
        newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
        newMuzzleFlash.active = false;
    }

}
