/*
 * Runs an interactive mounted machine-gun scene in Unity. Each frame, Update passes touch input to
 * hit tests on GUITexture buttons and to raycasts against named colliders. Coroutines play the
 * timed parts: zooming, firing, the lid flipbook, crate reloads and tutorial fades. A shot can
 * come from the fire button, the trigger collider or a device shake, and all of these read the
 * shared chambered, ammo, isBusy and isFiring flags. Held fire repeats through ConstantFireTimer
 * for as long as the tap counter stays unchanged. Slow motion is one shared slowMoFactor, which
 * divides easing rates and multiplies coroutine waits.
 */
using UnityEngine;
using System;
using System.Collections;
using Boo.Lang.Runtime;

[Serializable]
public class Turret50CalConstructor : MonoBehaviour
{
    public  GameObject gunBody;
    public  GameObject slide;
    public  GameObject knife;
    public  GameObject innerBarrel;
    public  GameObject chamberHandle;
    public  GameObject gunBack;
    public  GameObject gunFront;
    public  GameObject crateFix;
    public  GameObject ammoChainLoad;
    public  GameObject ammoChainHider;
    public  GameObject tripod;
    public  GameObject tripodOtherSide;
    public  GameObject tripodBack;
    public  GameObject tripodBackOtherSide;
    public  GameObject[] lidFrames;
    public  GameObject[] ammoLoopFrames;
    public  GameObject[] ammoLowFrames;
    public  GameObject ammoCrate;
    public  GameObject ammoCrateOtherSide;
    public  GameObject ammoChain;
    public  GameObject tiltControlCollider;
    public  GameObject triggerControlCollider;
    public  GameObject shellEjectParent;
    public  GameObject physicsShellPrefab;
    public  GameObject physicsShellPrefab2;
    public  GameObject physicsShellPrefab3;
    public  GameObject newMuzzleFlash;
    public  GameObject gunRotater;
    public  GameObject ammoControlCollider;
    public  GameObject lidControlCollider;
    public  GameObject tripodColliders;
    public  GameObject gunBodyColliders;
    public  bool useRecoil = false;
    public  float lidControlColliderReturnPosition = 0.0f;
    public  float lidControlColliderLowPosition = 0.0f;
    public  Camera mainCamera;
    public  Vector3 fingerPos;
    public  bool firstTouch = false;
    public  GameObject otherSideGUI;
    public  GameObject topMenuGUI;
    public  GameObject GUISettingsButton;
    public  Texture2D settingsButtonActiveGUI;
    public  Texture2D settingsButtonInactiveGUI;
    public  GameObject GUIFireButton;
    public  Texture2D fireButtonActiveGUI;
    public  Texture2D fireButtonInactiveGUI;
    public  GameObject GUIZoomButton;
    public  Texture2D zoomButtonActiveGUI;
    public  Texture2D zoomButtonInactiveGUI;
    public  GameObject GUITutorialButton;
    public  Texture2D tutorialButtonActiveGUI;
    public  Texture2D tutorialButtonInactiveGUI;
    public  GameObject GUIControlCloseMenu;
    public  GameObject GUIControlReload;
    public  GameObject GUIControlSelectGun;
    public  GameObject settingsMenuGUI;
    public  GameObject accessoriesMenuGUI;
    public  GameObject slowMoGUI;
    public  Texture2D slowMo2DTexture;
    public  Texture2D fastMo2DTexture;
    public  GameObject unlimitedAmmoGUI;
    public  Texture2D unlimitedAmmoTexture;
    public  Texture2D limitedAmmoTexture;
    public  GameObject thumbstickControlGUI;
    public  Texture2D regularControlTexture;
    public  Texture2D invertedControlTexture;
    public  Texture2D unfilteredTexture;
    public  Texture2D filteredTexture;
    public  GUITexture silencerAttachedGUI;
    public  Texture2D silencerAttachedTexture;
    public  Texture2D silencerDetachedTexture;
    public  GUITexture knifeAttachedGUI;
    public  GUITexture tutorialText;
    public  Texture2D tutorialStep1;
    public  Texture2D tutorialStep2;
    public  GUITexture TutorialArrow;
    public  GUITexture TutorialArrowVertical;
    public  GUITexture TutorialSlide;
    public  GUITexture TutorialTrigger;
    /// <summary>
    /// Current tutorial stage. TutorialStep reacts only to 1 and 2. The horizontal arrow animates
    /// only while the step stays at 1 or 8, and the vertical arrow only at 4 or 5.
    /// </summary>
    public int tutorialStep = 1;
    public bool isTutorialOn = false;
    public bool arrowAnimating = false;
    public bool arrowAnimatingVertical = false;
    public float arrowDestination = 0.0f;
    public float arrowDestinationVertical = 0.0f;
    public bool firstBulletFired = false;
    public  bool waterCooled = true;
    public  Transform cameraTransform;
    public  GUITexture clipIndicator;
    /// <summary>
    /// Screen pixel coordinates of the last press, the last release and the current held position,
    /// cast to int. CheckKnife tests downX and downY against a fixed pixel box.
    /// </summary>
    private int downX = 0;
    private int downY = 0;
    private int upX = 0;
    private int upY = 0;
    private int mouseX = 0;
    private int mouseY = 0;
    private float touch1 = 0;
    private float touch2 = 0;
    private float touch3 = 0;
    public  AudioClip gunShot;
    public  AudioClip silencedGunShot;
    public  AudioClip pullBack;
    public  AudioClip letGo;
    public  AudioClip emptyClick;
    public  AudioClip shellEmpty;
    public  AudioClip shellEmpty2;
    public  AudioClip shellEmpty3;
    public  AudioClip shellFull;
    public  AudioClip reload1;
    public  AudioClip reload2;
    public  AudioClip reload3;
    public  AudioClip menuSound1;
    public  AudioClip menuSound2;
    public  AudioClip ammoBoxDrop;
    public  AudioClip ammoBoxAttach;
    public  AudioClip ammoChainAttach;
    /// <summary>
    /// Set by a press on the fire button or the trigger collider, and cleared on every release.
    /// CheckAutoFire only fires while it is set, so lifting the finger ends held fire.
    /// </summary>
    public bool triggerHeldDown = false;
    public bool autoFireHold = false;
    public bool isSettingsMenu = false;
    public bool isAccessoriesMenu = false;
    public bool isSwiping = false;
    public bool isFiring = false;
    /// <summary>
    /// Held during a full reload, and for one frame by ToggleSettings. While it is set, fire
    /// presses, the settings button and the reload button do nothing, and a shake does not fire.
    /// </summary>
    public bool isBusy = false;
    public bool userSliding = false;
    public bool triggerSliding = false;
    public bool movingToOtherSide = false;
    public bool chambered = false;
    public bool unlimitedAmmo = false;
    public bool regularThumbstick = false;
    public bool triggerPulledBack = false;
    public bool silenced = false;
    public bool knifeActive = false;
    public bool textureFiltered = false;
    public bool viewNormal = true;
    /// <summary>
    /// Z offset that Update's camera easing adds to originalCameraPosition. Going to the other
    /// side, ToggleOtherSide moves it 0 → 1.72 → 3.35; coming back, 3.35 → 1.72 → 0.
    /// viewHeightJumpOffset lifts the camera 0.175 only during the middle stage.
    /// </summary>
    public float viewDifferentOffset = 0.0f;
    public float viewHeightJumpOffset = 0.0f;
    public bool zooming = false;
    public bool zoomedIn = false;
    public bool zoomedOut = false;
    public bool isSlowMo = false;
    public bool slideOffsetCalc = false;
    public bool triggerOffsetCalc = false;
    public bool hammerSoundHasTriggered = false;
    public bool needsBump = false;
    public bool topLock = false;
    public bool tiltControlTouched = false;
    public float tiltControlOriginalPosition = 0.0f;
    public float tiltControlCurrentPosition = 0.0f;
    public float tiltControlOffset = 0.0f;
    public float tiltControlAdjustedOffset = 0.0f;
    public bool tiltSliding = false;
    public bool lidControlTouched = false;
    public Vector2 lidControlOriginalPosition;
    public Vector2 lidControlCurrentPosition;
    public bool lidOpen = false;
    public bool ammoControlTouched = false;
    public float ammoControlOriginalPosition = 0.0f;
    public float ammoControlCurrentPosition = 0.0f;
    /// <summary>
    /// Crate state. ammoAttached means the crate is on the gun, ammoOnscreen that the current crate
    /// is visible, and newAmmoOnscreen that a replacement is waiting to be dragged.
    /// ammoNeedsGuiding means the crate is attached but the chain still has to be pushed in.
    /// </summary>
    public bool ammoAttached = true;
    public float ammoControlOffset = 0.0f;
    public float ammoControlAdjustedOffset = 0.0f;
    public float ammoCrateReturnPosition = 0.0f;
    public bool ammoOnscreen = true;
    public Transform ammoTransform;
    public float ammoAcceleration = 0.0f;
    public float ammoControlOffsetX = 0.0f;
    public float ammoControlOriginalPositionX = 0.0f;
    public float ammoControlCurrentPositionX = 0.0f;
    public float ammoCrateReturnPositionX = 0.0f;
    public bool newAmmoOnscreen = false;
    public float newAmmoCrateReturnPosition = 0.0f;
    public float newAmmoCrateReturnPositionX = 0.0f;
    public bool ammoAttaching = false;
    /// <summary>
    /// Local y of ammoChainLoad when a fresh chain waits at the feed and when it is fully drawn in.
    /// Drags and LoadBulletsIntoGun move it between these two values, and SlideTouch clamps it to
    /// this range.
    /// </summary>
    public float ammoChainLoadingPosition = -0.1547f;
    public float ammoChainLoadedPosition = -0.5932f;
    public bool ammoNeedsGuiding = false;
    /// <summary>
    /// Local positions of the muzzle flash for each viewing side. ToggleOtherSide swaps between
    /// them; they are local because Start parents the flash to gunBody.
    /// </summary>
    public Vector3 muzzlePositionViewNormal = new Vector3(-8.8156f, 0.4414f, 0.2143f);
    public Vector3 muzzlePositionOtherSide = new Vector3(-8.522f, 0.4283f, -0.04524f);
    public bool newAmmoTouchedOnce = false;
    public float rotationMultiplier = 5.0f;
    public float bulletMoveDistance = 0.011f;
    public float moveSmoothing = 25f;
    /// <summary>
    /// Rounds left in the belt, counted apart from the chambered round. Reloads and bumps set it to
    /// 150. In limited mode each shot subtracts one while it is above zero.
    /// </summary>
    public int ammo = 150;
    public int zoomDirection = 0;
    public int zoomPivot = 0;
    /// <summary>
    /// Tap counters for held fire. triggerTapReference counts every release, and
    /// currentTapReference copies it on a press. ConstantFireTimer keeps firing only while the two
    /// match, which means no release has happened since the press.
    /// </summary>
    public int triggerTapReference = 0;
    public int currentTapReference = 0;
    public int ejectShellReference = 1;
    public int ejectBulletReference = 1;
    public float slideOffset = 0.0f;
    public float slideCalc = 0.0f;
    public float slideReturnPosition = 0.0f;
    public Vector3 slideReturnLocalPosition;
    public float triggerOffset = 0.0f;
    public float triggerCalc = 0.0f;
    public float triggerReturnPosition = 0.0f;
    /// <summary>
    /// 1 at normal speed and 0.25 in slow motion. Easing rates are divided by it and WaitForSeconds
    /// durations multiplied by it. Because Time.deltaTime and WaitForSeconds both follow
    /// Time.timeScale, which is also set to 0.25, these keep their real-time pace.
    /// </summary>
    public float slowMoFactor = 0.0f;
    public float inputAcceleration = 0.0f;
    /// <summary>
    /// Low-pass filtered accelerometer axes that FixedUpdate uses to detect a shake. lastTime holds
    /// the time of the last accepted shake.
    /// </summary>
    public float myAccelerometer1 = 0.0f;
    public float myAccelerometer2 = 0.0f;
    public float myAccelerometer3 = 0.0f;
    public float lastTime = 0.0f;
    public float topLockOffset = 0.0f;
    public float animationFrameTime = 0.0f;
    public Vector3 originalCameraPosition;
    public Turret50CalCameraControl cameraControlScript;
    public AnimatedTextureUV newMuzzleAnimationScript;
    public Transform gunBodyTransform;
    public float speed = 5.0f;
    public Vector3 swipeVector = Vector3.zero;
    public float deceleration = 0.8f;
    /// <summary>
    /// Audio source pools that Flash and EjectShell use round-robin, so consecutive sounds land on
    /// different sources. soundEmitter and shellSoundEmitter point at the next source and wrap back
    /// to 0 at the end.
    /// </summary>
    public AudioSource[] soundMaker;
    public AudioSource[] shellSoundMaker;
    private int soundEmitter;
    private int shellSoundEmitter;
    public virtual void Awake()
    {
        // Finds the GUI objects by hierarchy path. GameObject.Find returns null for a path that
        // does not exist, and any later guiTexture access on that field would then throw.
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
        // Loads textures from Resources by path. Resources.Load returns null for a missing asset,
        // so the cast leaves the field null and the button would later show no texture.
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
    public virtual void OnApplicationPause(bool paused)
    {
        // On pause, gives the analytics session a continue window of 120000 ms and ends it. On
        // resume, starts a new session with the key string passed here.
        bool YES = true;
        if (paused == YES)
        {
            FlurryAndroid.setContinueSessionMillis(120000L);
            FlurryAndroid.onEndSession();
        }
        else
        FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
    }
    public virtual void Start()
    {
        // Sets global gravity to one unit per second squared, downward. This applies to every
        // rigidbody in the scene, including the ejected shells.
        Physics.gravity = new Vector3(0,-1,0);
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        // Start reads cameraControlScript, slowMoGUI and other references, so they must already be
        // assigned when it runs; Main assigns the two script references. The camera position
        // captured here is the base that all zoom and side offsets are added to.
        originalCameraPosition = mainCamera.transform.position;
        slowMoGUI.guiTexture.texture = fastMo2DTexture;
        ammo = 150;
        unlimitedAmmo = false;
        userSliding = false;
        triggerSliding = false;
        triggerPulledBack = false;
        // Started without waiting. The crate rest position it records only exists 0.2 s later, so
        // ammoCrateReturnPosition reads 0 before then.
        StartCoroutine(cacheReturnPosition());
        cameraTransform = mainCamera.transform;
        Debug.Log("Camera return Position is " + originalCameraPosition);
        isSettingsMenu = false;
        settingsMenuGUI.guiTexture.enabled = false;
        slowMoGUI.guiTexture.enabled = false;
        unlimitedAmmoGUI.guiTexture.enabled = false;
        thumbstickControlGUI.guiTexture.enabled = false;
        // A missing key returns 0, so only a stored -1 selects the inverted thumbstick. Every
        // other value falls through to the regular direction.
        float thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
        if (thumbstickDirection == -1.0f)
        {
                Debug.Log("Using Inverted Thumbstick");
                cameraControlScript.thumbstickDirection = -1;
                thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
                regularThumbstick = false;
        }
        else
        {
                Debug.Log("Using Regular Thumbstick");
                cameraControlScript.thumbstickDirection = 1;
                thumbstickControlGUI.guiTexture.texture = regularControlTexture;
                regularThumbstick = true;
        }

        // Parenting the muzzle flash and the shell spawn point to gunBody makes them follow the
        // gun. gunBodyTransform is the rotater, which both the tilt drag and Update's leveling
        // ease rotate.
        newMuzzleFlash.transform.parent = gunBody.transform;
        shellEjectParent.transform.parent = gunBody.transform;
        gunBodyTransform = gunRotater.transform;
        ammoTransform = ammoCrate.transform;
        ammoControlCollider.transform.parent = ammoTransform;
        Time.timeScale = 1.0f;
        slowMoFactor = 1.0f;
        // The gun starts with a round chambered and 150 in the belt, so the first trigger pull
        // fires without working the slide.
        chambered = true;

    }

    public virtual IEnumerator cacheReturnPosition()
    {
        // Waits 0.2 s, then reads the crate's resting local position. The lid values match the
        // literals that OpenLid and CloseLid write. The new-crate values are the origin from which
        // SlideTouch drags a replacement crate.
        yield return new WaitForSeconds(0.2f);
        Debug.Log("slide Returnb Position is " + slideReturnPosition);
        Debug.Log("Trigger Return Position is " + triggerReturnPosition);
        ammoCrateReturnPosition = ammoCrate.transform.localPosition.y;
        ammoCrateReturnPositionX = ammoCrate.transform.localPosition.x;
        lidControlColliderReturnPosition = -11.77f;
        lidControlColliderLowPosition = -11.8f;
        newAmmoCrateReturnPositionX = -3.32f;
        newAmmoCrateReturnPosition = -1.62f;
    }

    public virtual void FixedUpdate()
    {
        // Each axis is blended 10% toward the raw reading, so the filtered value follows slow tilt
        // while a sudden jolt leaves a gap. The filter updates first, so the gap is 0.9 of the
        // jump. A jump of 2.5 from rest gives 2.25, which passes the 2.2 threshold; a jump under
        // about 2.45 does not.
        myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
        myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
        myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
        // Each axis is measured against its filtered value; the differences form a vector whose
        // length says how hard the device was shaken.
        float deltaX = Input.acceleration.x - myAccelerometer1;
        float deltaY = Input.acceleration.y - myAccelerometer2;
        float deltaZ = Input.acceleration.z - myAccelerometer3;
        float shakeMagnitude = Mathf.Sqrt((deltaX * deltaX + deltaY * deltaY) + deltaZ * deltaZ);
        // A shake is acted on only if at least 0.5 s has passed since the last accepted one.
        // lastTime is updated even when neither branch below runs, so a shake while busy or firing
        // still starts the 0.5 s lockout.
        if (((shakeMagnitude >= 2.2) && !(Time.time <= (this.lastTime + 0.5f))))
        {
            // A shake fires one shot, as the fire button does, unless a bump is pending. In that
            // case it clears the flag and runs Bump instead of firing.
            if (((!needsBump && !isFiring) && !(isBusy)))
            {
                FireFromButton();
            }
            if (needsBump)
            {
                needsBump = false;
                StartCoroutine(Bump());
            }
            lastTime = Time.time;
        }
    }

    public virtual void Update()
    {
        // Eases the camera according to the view mode. Zoomed in, only Z moves; zoomed out adds a
        // 0.23 X shift; the normal view skips easing while the silencer or knife is active. The
        // rate Time.deltaTime × 25 / slowMoFactor is the same in real time, because deltaTime
        // shrinks by the same 0.25 that the divisor removes.
        if (zoomedIn)
	    {
		    if(mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset) 
            {    
            float newX = Mathf.Lerp(cameraTransform.position.z ,originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
            cameraTransform.position = new Vector3(cameraTransform.position.x, cameraTransform.position.y, newX);
            }
	    }else if (zoomedOut)
	    {
		    if (mainCamera.transform.position != (originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset)))cameraTransform.position = Vector3.Lerp(
            cameraTransform.position,
			    originalCameraPosition + new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
	    }else
	    {
		    if (mainCamera.transform.position != ( originalCameraPosition + new Vector3(0, 0, viewDifferentOffset)))if(!silenced && !knifeActive)cameraTransform.position = Vector3.Lerp(
            cameraTransform.position,
			    originalCameraPosition + new Vector3(0, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);		
		    // When the tilt handle is not held, the rotater's Z is eased back to level. Euler Z is
		    // reported in 0–360, so a downward tilt of −20° reads as 340 and is eased toward 360
		    // (the >250 branch). An upward tilt of 20° is eased toward 0, and anything within 0.05
		    // snaps to 0.
		    if(tiltControlTouched == false)
		    {    float currentZRot = gunBodyTransform.localEulerAngles.z;
                if (gunBodyTransform.localEulerAngles.z != 0 && Mathf.Abs(currentZRot) > 0.05f && currentZRot > 250)
                {
                    float newZ = Mathf.Lerp(currentZRot, 360, Time.deltaTime * 15 / slowMoFactor);
                    Vector3 newRot = gunBodyTransform.localEulerAngles;
                    newRot.z = newZ;
                    gunBodyTransform.localEulerAngles = newRot;
                }
                else if (Mathf.Abs(currentZRot) > 0.05f)
                {
                    float newZ = Mathf.Lerp(currentZRot, 0, Time.deltaTime * 15 / slowMoFactor);
                    Vector3 newRot = gunBodyTransform.localEulerAngles;
                    newRot.z = newZ;
                    gunBodyTransform.localEulerAngles = newRot;
                }
                else
                {
                    int newZ = 0;
                    Vector3 newRot = gunBodyTransform.localEulerAngles;
                    newRot.z = newZ;
                    gunBodyTransform.localEulerAngles = newRot;
                } 
            }            
	    }
        // The Escape key, which Unity reports for the Android back button, goes back to gun
        // selection. It resets time scale and fixed step, stores GunSelection3 under the LoadLevel
        // preference and loads the Loading scene.
        if (Input.GetKeyUp(KeyCode.Escape) && firstTouch == true)
        {
            Time.timeScale = 1.0f;
            Time.fixedDeltaTime = 0.033f;
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }
        if (Input.GetKeyUp(KeyCode.Menu) && firstTouch == true)
        {
            audio.PlayOneShot(menuSound1);
            StartCoroutine(ToggleSettings());
        }
        // A detached crate falls each frame by 0.05 plus an acceleration that grows by 0.015 per
        // frame, giving steps of 0.05, 0.065, 0.08 and so on. A 7-unit drop takes 28 frames. While
        // the player holds the crate, neither its position nor the acceleration changes. Below
        // local y −7 the crate counts as gone, and GetNewAmmo brings a replacement.
        if (ammoAttached == false && ammoOnscreen == true)
        {
            if (ammoControlTouched == false)
            {
            float newY = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
            Vector3 position = ammoTransform.localPosition; 
            position.y = newY;
            ammoTransform.localPosition = position;
            ammoAcceleration = ammoAcceleration + 0.015f;
            }
            if (ammoTransform.localPosition.y < -7)
            {
                ammoOnscreen = false;
                StartCoroutine(GetNewAmmo());
                ammoAcceleration = 0;
            }
        }
        // A replacement crate falls the same way, but only after it has been grabbed at least
        // once. A fresh crate therefore stays where it appeared until the player touches it.
        if (ammoAttached == false && newAmmoOnscreen == true)
        {
            if (ammoControlTouched == false && newAmmoTouchedOnce == true)
            {
                float newY = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
                Vector3 position = ammoTransform.localPosition; 
                position.y = newY;
                ammoTransform.localPosition = position;
                ammoAcceleration = ammoAcceleration + 0.015f;
            }
            if (ammoTransform.localPosition.y < -7)
            {
                newAmmoOnscreen = false;
                StartCoroutine(GetNewAmmo());
                ammoAcceleration = 0;
            }
        }
        // Sends a press to the controls of the current menu state. The in-game view checks every
        // control. The accessories branch is reached only while isSettingsMenu is also set.
        // Presses are ignored until the first release has set firstTouch.
        if (Input.GetMouseButtonDown(0) && firstTouch == true)
        {
            fingerPos = Input.mousePosition;
            downX = (int)Input.mousePosition.x;
            downY = (int)Input.mousePosition.y;
            if (!isSettingsMenu)
            {
            CheckTutorial();
            CheckZoom();
            CheckSettings();
            CheckFireButton();
            CheckReloadButton();
            CheckColliders();
            CheckOtherSide();
            }
            else if (isAccessoriesMenu)
            {
            CheckSilencer();
            CheckSettings();
            CheckCloseSettings();
            CheckBackToGunSelection();
            }
            else
            {
            CheckSlowMo();
            CheckLimitedAmmo();
            CheckThumbstick();
            // CheckCloseSettings runs first. The isBusy it leaves set until the next frame stops
            // the CheckSettings that follows from reopening the panel on the same tap.
            CheckCloseSettings();
            CheckSettings();
            CheckBackToGunSelection();
            }
        }
        // The very first release only sets firstTouch, so the touch that opened the scene is not
        // taken as input. Every later release counts a new tap, ends any held trigger and opens a
        // 0.11 s AutoFireHold window.
        if (Input.GetMouseButtonUp(0))
        {
            if (firstTouch == true)
            {
            triggerTapReference++;
            triggerHeldDown = false;
            StartCoroutine(AutoFireHold());
            upX = (int)Input.mousePosition.x;
            upY = (int)Input.mousePosition.y;
            GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
            if (!isSettingsMenu)
            {
            // Releasing the slide plays the let-go sound louder the further it was pulled.
            // −slideCalc is clamped to 0–0.08 and scaled to 0–1: slideCalc −0.04 gives volume 0.5,
            // and −0.1 gives 1.
            if (userSliding == true)
            {
                    float volume = -slideCalc;
                    volume = Mathf.Clamp(volume, 0, 0.08f);
                    volume = volume / 0.08f;
                    userSliding = false;                     
                    audio.PlayOneShot(letGo,volume);
                    topLock = false;
                    topLockOffset = 0;
                    // If the slide went far enough to trigger the hammer sound, the release
                    // chambers a round from the belt when one is left. With an empty belt it
                    // leaves the gun unchambered.
                    if (hammerSoundHasTriggered == true)
                    {
                        if (ammo == 0)
                        chambered = false;
                        if (ammo > 0)
                        {
                        chambered = true;
                        ammo-=1;
                        }
                    }
                    hammerSoundHasTriggered = false;
                    slideOffsetCalc = false;
                    Debug.Log("returning Slide");
                    slide.transform.localPosition = slideReturnLocalPosition;
            }
            triggerOffsetCalc = false;
            triggerPulledBack = false;
            tiltControlTouched = false;
            lidControlTouched = false;
            // A crate that is still attached when released, because it was dragged less than the
            // detach threshold, snaps back to its resting height.
            if (ammoControlTouched == true)
            {
                    if (ammoAttached == true)
                    {
                        Vector3 returnPos = ammoTransform.localPosition;
                        returnPos.y = ammoCrateReturnPosition;
                        ammoTransform.localPosition = returnPos;
                        audio.PlayOneShot(reload3);
                    }
                    ammoControlTouched = false;
        	}
            // Turns back on the lid and tripod colliders that SlideTouch switched off while the
            // crate was held.
            ammoAttaching = false;
            lidControlCollider.active = true;
            tripodColliders.SetActiveRecursively(true);                
            }     
            }
            else
                firstTouch = true;
        }    
        // While the finger stays down outside menus, SlideTouch raycasts again every frame to
        // drive the tilt, lid and crate drags.
        if (Input.GetMouseButton(0) && firstTouch == true)
        {
            mouseX = (int)Input.mousePosition.x;
            mouseY = (int)Input.mousePosition.y;
            if (!isSettingsMenu)
            {
                SlideTouch();
            }
        }
    }
    public virtual void CheckZoom()
    {
        // While a zoom animation is running, the zooming flag makes taps on the zoom button do
        // nothing.
        if (GUIZoomButton.guiTexture.HitTest(fingerPos))
        {
            if (zooming == false)
            {
                StartCoroutine(Zoom());
                cameraControlScript.SetNavigate(false);
            }
            else
                Debug.Log("ignored Zoom Command");
        }
    }
    public virtual void CheckBackToGunSelection()
    {
        if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
        {
            // Time scale and fixed step are global, so they are set back to normal before leaving;
            // otherwise slow motion would carry into the next scene.
            Time.fixedDeltaTime = 0.033f;
            Time.timeScale = 1.0f;
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }
    }
    public virtual IEnumerator Zoom()
    {
        // Zooming out steps the field of view through 9, 10 … 17 and settles at 18.25. Zooming in
        // steps through 18.2, 17.2 … 10.2 and settles at 9.175. Each of the nine steps waits 0.016
        // × slowMoFactor scaled seconds, which is 0.016 s of real time at either speed.
        if (zoomedIn == true)
        {
            zooming = true;
            zoomedIn = false;
            cameraControlScript.zoomedIn = false;
            GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
            // Leaving zoom hides the touch-pad GUI, unless the silencer or knife is active, in
            // which case the GUI flashes instead.
            if (!silenced && !knifeActive)cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
            else cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
            for (Int32 i = 9; i < 18; ++i)
            {
                mainCamera.fieldOfView = i;
                yield return new WaitForSeconds(0.016f * slowMoFactor);
            }
            mainCamera.fieldOfView = 18.25f;
            zooming = false;
        }
        else
        {
            zooming = true;
            zoomedIn = true;
            cameraControlScript.zoomedIn = true;  
            cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());         
            GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
            for (float i = 18.2f; i > 10; i-=1)
            {
                mainCamera.fieldOfView = i;
                yield return new WaitForSeconds(0.016f * slowMoFactor);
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
        // Toggles slow motion and passes the state on to the muzzle animation, the touch pad and
        // the camera script. Slow motion sets time scale 0.25, slowMoFactor 0.25, fixed step
        // 0.016, audio pitch 0.75 and camera speed 2; normal speed returns these to 1, 1, 0.033, 1
        // and 1.
        if (isSlowMo == true)
        {
            audio.PlayOneShot(menuSound1);
            isSlowMo = false;
            newMuzzleAnimationScript.isSlowMo = false;
            cameraControlScript.moveTouchPad.slowMoFactor = 1.0f;
            slowMoGUI.guiTexture.texture = fastMo2DTexture;
            audio.pitch = 1.0f;
            Time.timeScale = 1.0f;
            slowMoFactor = 1.0f;
            cameraControlScript.speed = 1;
            animationFrameTime = 0.016f;
            Time.fixedDeltaTime = 0.033f;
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
            animationFrameTime = 0.01f;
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
    public virtual void LimitAmmo()
    {
        // Switching to unlimited refills the belt to 150. The fire paths do not subtract while
        // unlimitedAmmo is set, so the count stays at 150 until limited mode returns.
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
            ammo = 150;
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
        // Flips the thumbstick direction and stores it under thumbstickDirection, the key Start
        // reads, so the choice survives a restart.
        if (regularThumbstick == true)
        {
            audio.PlayOneShot(menuSound1);
            regularThumbstick = false;
            PlayerPrefs.SetFloat("thumbstickDirection", -1.0f);
            cameraControlScript.thumbstickDirection = -1;
            thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
        }
        else
        {
            audio.PlayOneShot(menuSound2);
            regularThumbstick = true;
            PlayerPrefs.SetFloat("thumbstickDirection", 1.0f);
            cameraControlScript.thumbstickDirection = 1;
            thumbstickControlGUI.guiTexture.texture = regularControlTexture;
        }
    }
    public virtual void ChooseAccessories()
    {
        // Hides the settings toggles and shows the accessories panel. Update only uses
        // isAccessoriesMenu when isSettingsMenu is set as well.
        isAccessoriesMenu = true;
        audio.PlayOneShot(menuSound2);
        settingsMenuGUI.guiTexture.enabled = false;
        slowMoGUI.guiTexture.enabled = false;
        unlimitedAmmoGUI.guiTexture.enabled = false;
        thumbstickControlGUI.guiTexture.enabled = false;
        accessoriesMenuGUI.guiTexture.enabled = true;
        knifeAttachedGUI.guiTexture.enabled = true;
    }
    public virtual void CheckSilencer()
    {
    }
    public virtual void ToggleSilencer()
    {
        // The silencer and the knife both show the knife model and stop Update's normal-view
        // camera easing. Turning either off outside zoom hides the touch pad and runs ReturnCamera
        // to bring the camera back. Turning one on flashes the touch pad.
        if (silenced == true)
        {
            silenced = false;
            cameraControlScript.silenced = false;
            audio.PlayOneShot(menuSound1);
            silencerAttachedGUI.guiTexture.texture = silencerDetachedTexture;
            knife.active = false;
            if (!zoomedIn && !zoomedOut)
            {
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
                StartCoroutine(ReturnCamera());
            }
        }
        else
        {
            silenced = true;
            cameraControlScript.silenced = true;
            audio.PlayOneShot(menuSound2);
            silencerAttachedGUI.guiTexture.texture = silencerAttachedTexture;
            knife.active = true;
            if (!zoomedIn && !zoomedOut)cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
        }
    }
    public virtual void CheckKnife()
    {
        // Toggles the knife when the press lands inside the screen-pixel box x 281–341, y 214–235.
        // Both comparisons are strict, so the bounds written in the code are excluded.
        if (downX < 342 && downX > 280)
        {
            if (downY < 236 && downY > 213)
            {
                ToggleKnife();
            }
        }
    }
    public virtual void ToggleKnife()
    {
        if (knifeActive == true)
        {
            knifeActive = false;
            cameraControlScript.knifeActive = false;
            audio.PlayOneShot(menuSound1);
            knifeAttachedGUI.guiTexture.texture = silencerDetachedTexture;
            knife.active = false;
            if (!zoomedIn && !zoomedOut)
            {
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
                StartCoroutine(ReturnCamera());
            }
        }
        else
        {
            knifeActive = true;
            cameraControlScript.knifeActive = true;
            audio.PlayOneShot(menuSound2);
            knifeAttachedGUI.guiTexture.texture = silencerAttachedTexture;
            knife.active = true;
            if (!zoomedIn && !zoomedOut)cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
        }
    }
    public virtual IEnumerator ReturnCamera()
    {
        // Runs 31 easing steps toward originalCameraPosition, one every 0.016 × slowMoFactor
        // seconds. It does not add viewDifferentOffset, so its target is the rest position of the
        // normal side.
        for (int i = 1; i < 32; ++i)
        {
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
            yield return new WaitForSeconds(0.016f * slowMoFactor);
        }
    }

    public virtual void CheckOtherSide()
    {
        if (otherSideGUI.guiTexture.HitTest(fingerPos))
        {
            if (movingToOtherSide == false)
            StartCoroutine(ToggleOtherSide());
        }
    }
    public virtual IEnumerator ToggleOtherSide()
    {

        // movingToOtherSide stops CheckOtherSide from starting a second switch until this one
        // ends. First the offsets pull the camera partway while Update eases it. After 0.25 s the
        // renderers are swapped, the camera's Y angle is set to 180 or 0 and the final offset
        // applied. The guard clears after a further 0.2 s.
        movingToOtherSide = true;
        // Going to the other side hides the front-view parts (barrel, chain pieces, front tripod
        // and crate) and shows the rear-view models. It also moves the muzzle flash to its
        // other-side position.
        if (viewNormal == true)
        {
            viewNormal = false;
            viewDifferentOffset = 1.72f;
            viewHeightJumpOffset = 0.175f;
            yield return new WaitForSeconds(0.25f * slowMoFactor);
            gunFront.renderer.enabled = false;
            innerBarrel.renderer.enabled = false;
            gunBack.renderer.enabled = true;
            ammoChain.renderer.enabled = false;
            ammoChainLoad.renderer.enabled = false;
            ammoChainHider.renderer.enabled = false;
            tripod.renderer.enabled = false;
            tripodBack.renderer.enabled = false;
            tripodOtherSide.renderer.enabled = true;
            tripodBackOtherSide.renderer.enabled = true;
            ammoCrate.renderer.enabled = false;
            crateFix.renderer.enabled = true;
            ammoCrateOtherSide.renderer.enabled = true;
            newMuzzleFlash.transform.localPosition = muzzlePositionOtherSide;
            if (isTutorialOn == true) TutorialStep(tutorialStep);
            int otherSide = 180;
            Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
            cameraAngles.y = otherSide;
            mainCamera.transform.localEulerAngles = cameraAngles;
            viewDifferentOffset = 3.35f;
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
            gunFront.renderer.enabled = true;
            innerBarrel.renderer.enabled = true;
            gunBack.renderer.enabled = false;
            // Coming back, which chain pieces show depends on the feed state. An attached crate
            // shows the belt, or the loading chain and hider while the chain still needs guiding.
            // A detached crate shows the loading chain, plus the hider once a replacement is on
            // screen.
            if (ammoAttached == true)
            {
                if (ammoNeedsGuiding == false)
                ammoChain.renderer.enabled = true;
                else
                {
                    ammoChainHider.renderer.enabled = true;
                    ammoChainLoad.renderer.enabled = true;
                }
            }
            else
            ammoChainLoad.renderer.enabled = true;
            if (newAmmoOnscreen == true)
            {
                ammoChainLoad.renderer.enabled = true;
                ammoChainHider.renderer.enabled = true;
            }
            crateFix.renderer.enabled = false;
            tripod.renderer.enabled = true;
            tripodBack.renderer.enabled = true;
            tripodOtherSide.renderer.enabled = false;
            tripodBackOtherSide.renderer.enabled = false;
            ammoCrate.renderer.enabled = true;
            ammoCrateOtherSide.renderer.enabled = false;
            newMuzzleFlash.transform.localPosition = muzzlePositionViewNormal;
            if (isTutorialOn == true) TutorialStep(tutorialStep);
            int normalSide = 0;
            Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
            cameraAngles.y = normalSide;
            mainCamera.transform.localEulerAngles = cameraAngles;
            viewDifferentOffset = 0;
            viewHeightJumpOffset = 0;
            yield return new WaitForSeconds(0.2f);
            movingToOtherSide = false;
        }
    }

    public virtual void CheckSettings()
    {
        // Only opens the panel, and only when isBusy is clear. Closing is handled by
        // CheckCloseSettings.
        if (GUISettingsButton.guiTexture.HitTest(fingerPos))
        {
            if (!isSettingsMenu)
                if (!isBusy)
                    StartCoroutine(ToggleSettings());
        }
    }
    public virtual IEnumerator ToggleSettings()
    {
        // isBusy stays set until the next frame, which stops CheckSettings, Reload and the fire
        // paths from acting in the same frame as the toggle. Opening the panel also turns the
        // tutorial off.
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
            isAccessoriesMenu = false;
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

    public virtual void CheckCloseSettings()
    {
        // The condition groups as (outside the panel, menu open and not on the gun-select control)
        // or (on the close control). So the close control always toggles, while a tap on the
        // gun-select control leaves the panel to CheckBackToGunSelection.
        if (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
        {
            StartCoroutine(ToggleSettings());
        }
    }
    public virtual void CheckTutorial()
    {
        if (GUITutorialButton.guiTexture.HitTest(fingerPos))
        {
            ToggleTutorialObjects();
            Debug.Log("Tutorial");
        }
    }
    public virtual void ToggleTutorialObjects()
    {
        // Turning the tutorial on first leaves slow motion and zoom. Without the silencer, a
        // zoom-in is undone. With it, a zoomed-out view is cleared by removing the silencer;
        // otherwise a zoom-in is undone. It then shows the text and hint for the current step.
        if (isTutorialOn == false)
        {
            GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
            if(isSlowMo == true)SlowMo();
            isTutorialOn = true;
            tutorialText.guiTexture.enabled = true;
            if (silenced == false)
            {
                if (zoomedIn == true)StartCoroutine(Zoom());
            }
            else
            {
                if (zoomedOut == true)ToggleSilencer();
                else if (zoomedIn == true)StartCoroutine(Zoom());
            }
            TutorialStep(tutorialStep);
        }
        else
        {
            // Turning the tutorial off hides the text and arrows at once, but fades any visible
            // hint out.
            isTutorialOn = false;
            tutorialText.guiTexture.enabled = false;
            TutorialArrow.guiTexture.enabled = false;
            TutorialArrowVertical.guiTexture.enabled = false;
            GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
            if (TutorialTrigger.enabled == true) StartCoroutine(FadeOut(TutorialTrigger));
            if (TutorialSlide.enabled == true) StartCoroutine(FadeOut(TutorialSlide));
        }
    }

    public virtual IEnumerator AnimateArrow()
    {
        TutorialArrow.guiTexture.enabled = true;
        Transform arrowTransform = TutorialArrow.transform;
	    // Each loop eases the arrow's x toward arrowDestination every 0.016 s, until the step
	    // changes or the tutorial is turned off. Only steps 1 and 8 animate; at any other step the
	    // arrow is just shown where it is.
	    if(tutorialStep == 1)
	    {
            arrowAnimating = true;
            while (tutorialStep == 1 && isTutorialOn == true)
            {
                float newX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
                Vector3 tmpX = arrowTransform.position;
                tmpX.x = newX;
                arrowTransform.position = tmpX;
                yield return new WaitForSeconds(0.016f);
            }
            arrowAnimating = false;
	    }
        if (tutorialStep == 8)
        {
            arrowAnimating = true;
            while (tutorialStep == 8 && isTutorialOn == true)
            {
                float newX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
                Vector3 tmpX = arrowTransform.position;
                tmpX.x = newX;
                arrowTransform.position = tmpX;
                yield return new WaitForSeconds(0.016f);
            }
            arrowAnimating = false;

        }
    }
    public virtual IEnumerator AnimateArrowVertical()
    {
        TutorialArrowVertical.guiTexture.enabled = true;
        Transform arrowTransformVertical = TutorialArrowVertical.transform;
        // Uses the same easing on y toward arrowDestinationVertical, for steps 4 and 5 only.
        if (tutorialStep == 4)
        {
            arrowAnimatingVertical = true;
            while (tutorialStep == 4 && isTutorialOn == true)
            {
                float newY = Mathf.Lerp(arrowTransformVertical.position.y, arrowDestinationVertical, Time.deltaTime * 4 / slowMoFactor);
                Vector3 position = arrowTransformVertical.position;
                position.y = newY;
                arrowTransformVertical.position = position;
                yield return new WaitForSeconds(0.016f);
            }
            arrowAnimatingVertical = false;
        }
        if (tutorialStep == 5)
        {
            arrowAnimatingVertical = true;
            while (tutorialStep == 5 && isTutorialOn == true)
            {
                float newY = Mathf.Lerp(arrowTransformVertical.position.y, arrowDestinationVertical, Time.deltaTime * 4 / slowMoFactor);
                Vector3 position = arrowTransformVertical.position;
                position.y = newY;
                arrowTransformVertical.position = position;
                yield return new WaitForSeconds(0.016f);
            }
            arrowAnimatingVertical = false;

        }
    }

    public virtual void CheckFireButton()
    {
        if (GUIFireButton.guiTexture.HitTest(fingerPos))
        {
            // A press outside the 0.11 s AutoFireHold window copies the tap count, so the
            // ConstantFireTimer chain started by this shot can go on. A press inside the window
            // keeps the older count, which no longer matches after the last release, so that press
            // fires a single shot.
            if (autoFireHold == false) currentTapReference = triggerTapReference;           
            triggerHeldDown = true;
            // triggerHold sets isFiring for 0.2 s, which allows at most one fresh shot per 0.2 s
            // from presses. Held fire goes through CheckAutoFire instead.
            if (!isBusy)
            if (!isFiring)
            {
                FireFromButton();
            }          

        }
        
    }
    public virtual IEnumerator AutoFireHold()
    {
        autoFireHold = true;
        yield return new WaitForSeconds(0.11f);
        autoFireHold = false;
    }
    public virtual void FireFromButton()
    {

        Debug.Log("Player Touched the GuiFireButton");
        if (!isBusy)
        {
            // The chambered round fires before the belt is checked. At ammo 1 the shot fires and
            // the belt drops to 0; at ammo 0 the chambered round fires and the gun unchambers. A
            // full belt of 150 plus a chambered round therefore gives 151 shots before the empty
            // click.
            if (chambered)
            {
                FireGun();
                StartCoroutine(ConstantFireTimer());
                if (ammo == 0)
                    chambered = false;
                if (ammo > 0 && !unlimitedAmmo)
                    ammo--;
                // With unlimited ammo the count never falls, so only a pending bump unchambers the
                // gun.
                if (unlimitedAmmo && needsBump)
                    chambered = false;
                StartCoroutine(triggerHold());
            }
            else
            {
                Debug.Log("Not Chambered");
                audio.PlayOneShot(emptyClick);
            }

            // The fire button shows its active texture on any press while not busy, even an empty
            // click. The next release restores the inactive texture.
            GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
        }
    }
    public virtual IEnumerator ConstantFireTimer()
    {
        // Sets 0.08 s between automatic shots. The chain stops at the first timer that finds a
        // release since the press, or in CheckAutoFire once the trigger is no longer held.
        yield return new WaitForSeconds(0.08f);
        if (triggerTapReference == currentTapReference) CheckAutoFire();
    }
    public virtual void CheckAutoFire()
    {
        // Uses the same shot and ammo rules as FireFromButton, but skips the isBusy, isFiring and
        // triggerHold steps, so held fire is paced only by the 0.08 s timer.
        if (triggerHeldDown)
        {
            if (chambered)
            {
                FireGun();
                StartCoroutine(ConstantFireTimer());
                if (ammo == 0)
                    chambered = false;
                if (ammo > 0 && !unlimitedAmmo)
                    ammo--;
                if (unlimitedAmmo && needsBump)
                    chambered = false;
            }
            else
            {
                Debug.Log("Not Chambered");
                audio.PlayOneShot(emptyClick);
            }
        }
    }
    public virtual void CheckReloadButton()
    {
        if (GUIControlReload.guiTexture.HitTest(fingerPos))
        {
            Debug.Log("Touched Reload");
            cameraControlScript.SetNavigate(false);
            // SetNavigate(false) is sent even when the reload is refused because another sequence
            // holds isBusy.
            if (!isBusy)
                StartCoroutine(Reload());
        }
    }
    public virtual IEnumerator Reload()
    {
        audio.PlayOneShot(reload3);
        // In the normal view, a closed lid is opened first and given 0.5 s.
        if (lidOpen == false && viewNormal == true)
        {
        StartCoroutine(OpenLid());    
        yield return new WaitForSeconds(0.5f);
        }
            // With the crate off the gun, Reload only acts once a replacement is on screen, and
            // then plays the automatic load. With the crate still attached, it runs the full swap
            // below.
            if (ammoAttached == false)
            {
                if (newAmmoOnscreen == true)
                {
                    gunBody.animation.Play("LoadAuto");
                    yield return new WaitForSeconds(1.1f);
                    audio.PlayOneShot(ammoBoxAttach);
                    StartCoroutine(LoadBulletsIntoGun());
                    yield return new WaitForSeconds(0.5f);
                    isBusy = false;
                    ammo = 150;
                    newAmmoOnscreen = false;
                    AttachAmmoChain();
                }
            }
            else
            {
                // The full swap takes about 3.2 s plus lid time. The belt is emptied and isBusy
                // set, UnloadAuto plays for 1.1 s, then the drop sound plays and the chain is set
                // at its loading position. Appear plays for 0.5 s and LoadAuto for 1.1 s, the
                // chain is drawn in, and after 0.5 s AttachAmmoChain refills and rechambers.
                if (isBusy == false && isFiring == false)
                {
                    isBusy = true;
                    ammo = 0;
                    ammoChainLoad.renderer.enabled = false;
                    gunBody.animation.Rewind("UnloadAuto");
                    gunBody.animation.Play("UnloadAuto");
                    ammoChainLoad.renderer.enabled = false;
                    ammoOnscreen = true;
                    ammoControlCollider.active = false;
                    ammoAttached = true;
                    yield return new WaitForSeconds(1.1f);
                    audio.PlayOneShot(ammoBoxDrop);
                    if (viewNormal == true)
                    {
                        ammoChainHider.renderer.enabled = true;
                        Vector3 changeable = ammoChainLoad.transform.localPosition;
                        changeable.y = ammoChainLoadingPosition;
                        ammoChainLoad.transform.localPosition = changeable;
                        ammoChainLoad.renderer.enabled = true;
                    }
                    ammoLoopFrames[0].renderer.enabled = false;                    
                    gunBody.animation.Play("Appear");
                    yield return new WaitForSeconds(0.5f);
                    gunBody.animation.Play("LoadAuto");
                    yield return new WaitForSeconds(1.1f);
                    audio.PlayOneShot(ammoBoxAttach);
                    StartCoroutine(LoadBulletsIntoGun());
                    yield return new WaitForSeconds(0.5f);
                    isBusy = false;
                    ammo = 150;
                    newAmmoOnscreen = false;
                    AttachAmmoChain();
                }
            }
        // Every call ends by returning the tutorial to step 1, including a call where neither
        // branch acted.
        TutorialStep(1);
    }
    public virtual IEnumerator LoadBulletsIntoGun()
    {
        // Draws the chain in over 32 steps of 0.016 × slowMoFactor seconds. Each step covers the
        // fraction Time.deltaTime × moveSmoothing of the remaining distance; at 60 fps and normal
        // speed that is about 0.42, so the chain is close to ammoChainLoadedPosition long before
        // the end. Then the loose chain is hidden and the belt's first loop frame shown.
        float i = 0;
        while(i < 32)
        {
            float newY = Mathf.Lerp(ammoChainLoad.transform.localPosition.y, ammoChainLoadedPosition, Time.deltaTime * moveSmoothing);
            Vector3 position = ammoChainLoad.transform.localPosition;
            position.y = newY;
            ammoChainLoad.transform.localPosition = position;
            yield return new WaitForSeconds(0.016f * slowMoFactor);
            i+=1;
        }
        ammoChainHider.renderer.enabled = false;
        ammoChainLoad.renderer.enabled = false;
        ammoLoopFrames[0].renderer.enabled = true;
        StartCoroutine(AnimateBullets());
        audio.PlayOneShot(ammoChainAttach);
    }
    public virtual IEnumerator Bump()
    {
        // Refills the belt and plays the bump animation, using the top-lock variant while topLock
        // is set. The animation is rewound first, so a repeated bump restarts it.
        ammo = 150;
        audio.PlayOneShot(reload3);
        Debug.Log("Bumped");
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
        yield return new WaitForSeconds(0.3f);
    }

    public virtual void CheckColliders()
    {
        // Raycasts up to 5 units from the touch. Hitting the collider named TriggerControl fires
        // with the same rules as FireFromButton, but without changing the fire-button texture.
        if (isFiring == false)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit  = new RaycastHit();
            if (Physics.Raycast(ray, out hit, 5))
            {
                if (hit.collider.name == "TriggerControl")
                {
                    triggerHeldDown = true;
                    Debug.Log("Player Touched the trigger");
                    cameraControlScript.SetNavigate(false);
                    if (autoFireHold == false) currentTapReference = triggerTapReference; 

                    if (!isBusy)
                    {
                        if (chambered == true)
                        {
                            FireGun();
                            StartCoroutine(ConstantFireTimer());
                            if (ammo == 0)
                                chambered = false;
                            if (ammo > 0 && !unlimitedAmmo)
                                ammo--;
                            if (unlimitedAmmo && needsBump)
                                chambered = false;
                            StartCoroutine(triggerHold());
                        }
                        else
                        {
                            Debug.Log("Not Chambered");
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
        // An empty belt moves the tutorial to step 2 even while the tutorial is off, so the right
        // text shows when it is turned on.
        if (ammo == 0)TutorialStep(2);
        // The belt animation, shell ejection and muzzle flash start together. The first two are
        // coroutines and keep running after FireGun returns.
        StartCoroutine(AnimateBullets());
        StartCoroutine(EjectShell());
        Flash();
    }

    public virtual IEnumerator EjectShell()
    {
        GameObject newShell = null;
        // Random.Range with int bounds excludes the maximum, so the result is 0, 1 or 2, and one
        // of the three prefabs is always chosen.
        int randomShell = UnityEngine.Random.Range(0, 3);
        int shellToLaunch = randomShell;
        if (shellToLaunch == 0)
            newShell = (GameObject)GameObject.Instantiate(physicsShellPrefab, shellEjectParent.transform.position, shellEjectParent.transform.rotation);
        else if (shellToLaunch == 1)
            newShell = (GameObject)GameObject.Instantiate(physicsShellPrefab2, shellEjectParent.transform.position, shellEjectParent.transform.rotation);
        else if (shellToLaunch == 2)
            newShell = (GameObject)GameObject.Instantiate(physicsShellPrefab3, shellEjectParent.transform.position, shellEjectParent.transform.rotation);
        // In slow motion the push and the sideways spread are doubled: 0.17 instead of 0.085, and
        // ±0.08 instead of ±0.04.
        if (isSlowMo == false)
        {
            newShell.rigidbody.AddForce(newShell.transform.TransformDirection(Vector3.up) * -0.085f + new Vector3(UnityEngine.Random.Range(-0.04f, 0.04f), 0, 0));
            newShell.rigidbody.AddTorque(0, 0, UnityEngine.Random.Range(-rotationMultiplier, rotationMultiplier));            
        }
        else
        {
            newShell.rigidbody.AddForce(newShell.transform.TransformDirection(Vector3.up) * -0.17f + new Vector3(UnityEngine.Random.Range(-0.08f, 0.08f), 0, 0));
            newShell.rigidbody.AddTorque(0, 0, UnityEngine.Random.Range(-rotationMultiplier, rotationMultiplier));            
        }
        // The shell sound plays 0.3 s after ejection, on the next source in the pool, wrapping to
        // 0 after the last one.
        yield return new WaitForSeconds(0.3f);
        shellSoundMaker[shellSoundEmitter].Stop();
        shellSoundMaker[shellSoundEmitter].Play();
        shellSoundEmitter += 1;
        if (shellSoundEmitter == shellSoundMaker.Length) shellSoundEmitter = 0;
    }

    public virtual void UpdateClip()
    {
        
    }
    public virtual void Flash()
    {
        // A silenced shot plays its sound on the main audio source and shows no muzzle flash. An
        // unsilenced shot shows the flash, restarts its animation at frame 0 and plays on the next
        // pooled source.
        if (silenced == true)
        {
                audio.PlayOneShot(silencedGunShot);
        }
        else
        {
                newMuzzleFlash.active = true;
                newMuzzleAnimationScript.animationIndex = 0;
                soundMaker[soundEmitter].Stop();
                soundMaker[soundEmitter].Play();
                soundEmitter = soundEmitter + 1;
                if (soundEmitter == soundMaker.Length) soundEmitter = 0;
        }
    }
    public virtual void EjectBullet()
    {
        
    }

    public virtual IEnumerator triggerHold()
    {
        // isFiring is true for 0.2 s after each manual shot. During that time it blocks new
        // presses, shake fire and trigger raycasts, and Reload will not start a swap.
        isFiring = true;
        yield return new WaitForSeconds(0.2f);
        isFiring = false;
    }

    public virtual void SlideTouch()
    {
        Ray ray;
        RaycastHit hit;
        ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit, 5))
        {
            // Tilt drags are ignored while zoomed in. The vertical drag since first contact,
            // multiplied by 250, gives degrees, applied only strictly between −75 and 30. A 0.1
            // drag up gives 25°, and 0.2 down gives −50°. A 0.2 drag up gives 50, so the gun stays
            // at its last accepted angle.
            if ((hit.collider.name == "TiltControl") && (zoomedIn == false))
            {
                if (!tiltControlTouched)
                {
                    tiltControlOriginalPosition = hit.point.y;
                    tiltControlTouched = true;
                    Debug.Log("OriginalPosition is " + tiltControlOriginalPosition);
                }
                tiltControlCurrentPosition = hit.point.y;
                tiltControlOffset = tiltControlCurrentPosition - tiltControlOriginalPosition;
                tiltControlAdjustedOffset = tiltControlOffset * 250;
                if (tiltControlAdjustedOffset > -75 && tiltControlAdjustedOffset < 30)
                {
                    float newZ = tiltControlAdjustedOffset;
                    Vector3 newRot = gunBodyTransform.localEulerAngles;
                    newRot.z = newZ;
                    gunBodyTransform.localEulerAngles = newRot;       
                }


            }
            // The lid opens once the finger is 0.05 below where it touched down, and closes once
            // it is 0.05 above. The lidOpen check stops either coroutine from restarting while the
            // drag goes on.
            if (hit.collider.name == "LidControl")
            {
                if (!lidControlTouched)
                {
                    lidControlOriginalPosition.x = hit.point.x;
                    lidControlOriginalPosition.y = hit.point.y;
                    lidControlTouched = true;
                }
                lidControlCurrentPosition.x = hit.point.x;
                lidControlCurrentPosition.y = hit.point.y;
                if (lidControlCurrentPosition.y < lidControlOriginalPosition.y - 0.05f)
                {
                    if (!lidOpen)
                        StartCoroutine(OpenLid());
                }
                if (lidControlCurrentPosition.y > lidControlOriginalPosition.y + 0.05f )
                {
                    if (lidOpen)
                        StartCoroutine(CloseLid());
                }
  
            }
            // Once grabbed, the crate keeps following the finger through whatever collider the ray
            // hits, because ammoControlTouched keeps this branch active until release.
            if ((hit.collider.name == "AmmoControl") || ammoControlTouched == true)
            {
                if ((lidControlTouched == false) && ammoAttaching == false)
                {
                    if (ammoControlTouched == false)
                    {
                        ammoControlTouched = true;
                        ammoControlOriginalPosition = hit.point.y;
                        ammoControlOriginalPositionX = hit.point.x;
                        // The tripod and lid colliders are switched off while the crate is held,
                        // so they do not catch the ray. The mouse-up handler turns them back on.
                        tripodColliders.SetActiveRecursively(false); 
                        lidControlCollider.active = false; 
                        if (ammoAttached == false && newAmmoOnscreen == true) newAmmoTouchedOnce = true;
                    }
                    ammoControlCurrentPosition = hit.point.y;
                    ammoControlCurrentPositionX = hit.point.x;
                    // Hit-point movement is scaled by 10 in y and 11.5 in x to become crate
                    // movement.
                    ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10;
                    ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX) * 11.5f;
                    if (ammoAttached == true)
                    {
                        if (ammoControlOffset > 0)
                        {                                
                            float newY = ammoCrateReturnPosition + ammoControlOffset;
                            Vector3 position = ammoTransform.localPosition;
                            position.y = newY;
                            ammoTransform.localPosition = position;
                        }
                        else
                        {
                            // Dragging down while the chain needs guiding pushes it from
                            // ammoChainLoadingPosition toward ammoChainLoadedPosition, clamped
                            // between the two. Within 0.05 of loaded, the chain attaches. An
                            // offset of −0.4 puts the chain at −0.5547, below −0.5432, so it
                            // attaches.
                            if (ammoNeedsGuiding == true)
                            {
                                float newY = Mathf.Clamp(ammoChainLoadingPosition + ammoControlOffset, ammoChainLoadedPosition, ammoChainLoadingPosition);
                                Vector3 position = ammoChainLoad.transform.localPosition;
                                position.y = newY;
                                ammoChainLoad.transform.localPosition = position;  
                                    if(ammoChainLoad.transform.localPosition.y < ammoChainLoadedPosition + 0.05f)
                                    {
                                        if(ammoNeedsGuiding == true)AttachAmmoChain();
                                    }
                            }
                        }
                        // Dragging an attached crate up by more than 0.4 of offset (0.04 of hit
                        // movement) detaches it. The belt and chamber are emptied, and the crate
                        // falls once released.
                        if (ammoControlOffset > 0.4f)
                        {
                            if (ammoAttached == true)
                            {
                                if (newAmmoOnscreen == false)
                                    if (ammoAttaching == false)
                                    {
                                        ammoAttached = false;
                                        chambered = false;
                                        ammo = 0;
                                        audio.PlayOneShot(ammoBoxAttach);
                                    }

                            }
                        }
                    }
                    else if (ammoOnscreen == true)
                    {
                        float newY = ammoCrateReturnPosition + ammoControlOffset;
                        Vector3 position = ammoTransform.localPosition;
                        position.y = newY;
                        ammoTransform.localPosition = position;
                    }
                    else if (newAmmoOnscreen == true)
                    {
                        float newY = newAmmoCrateReturnPosition + ammoControlOffset;
                        Vector3 position = ammoTransform.localPosition;
                        position.y = newY;
                        ammoTransform.localPosition = position;
                        
                        float newX = newAmmoCrateReturnPositionX - ammoControlOffsetX;                        
                        position = ammoTransform.localPosition;
                        position.x = newX;
                        ammoTransform.localPosition = position;
                        Vector2 coords = new Vector2(ammoTransform.localPosition.x, ammoTransform.localPosition.y);

                        // A replacement crate attaches when its local position enters the box x
                        // −0.3 to 0, y 0.9 to 1.3. From the starting y of −1.62, that takes a y
                        // offset between 2.52 and 2.92, which is a hit movement of about 0.25–0.29
                        // upward.
                        if (coords.x < 0 && coords.x > -0.3f && coords.y > 0.9f && coords.y < 1.3f)
                        {
                            if(ammoAttached == false)
                            {
                                if(ammoAttaching == false)
                                {
                                StartCoroutine(AttachAmmo());                            
                                }
                            }
                        }
                    }
                }
            }
        } 
    }
    public virtual IEnumerator AttachAmmo()
    {
        // The flags change at the start, so Update stops the crate's fall and SlideTouch sends
        // further drags to the attached branch. After the attach animation and sound, the chain
        // must be guided in. The tilt and lid colliders stay off until AttachAmmoChain turns them
        // back on.
        ammoAttaching = true;
        ammoAttached = true;
        newAmmoOnscreen = false;
        ammoOnscreen = true;

        gunBody.animation.Play("AttachShort");
        yield return new WaitForSeconds(0.1f);
        audio.PlayOneShot(ammoBoxAttach);
        yield return new WaitForSeconds(0.1f);
        ammoNeedsGuiding = true;
        tiltControlCollider.active = false;
        lidControlCollider.active = false;
    }
    public virtual void AttachAmmoChain()
    {
        // Completes a reload. It hides the loose chain, shows the belt loop, refills to 150, turns
        // the three control colliders back on and rechambers the gun.
        ammoNeedsGuiding = false;
        audio.PlayOneShot(ammoChainAttach);
        ammoChainLoad.renderer.enabled = false;
        ammo = 150;
        ammoLoopFrames[0].renderer.enabled = true;
        StartCoroutine(AnimateBullets());
        tiltControlCollider.active = true;
        lidControlCollider.active = true;
        ammoControlCollider.active = true;
        ammoAttached = true;
        newAmmoOnscreen = false;
        ammoOnscreen = true;
        chambered = true;
    }

    public virtual IEnumerator OpenLid()
    {
        // Drops the lid collider to −11.8 and turns on crate dragging, then plays the lid flipbook
        // forward. Each step hides frame j and shows frame j+1; the last step shows the final
        // frame again. One step runs every 0.016 × slowMoFactor seconds.
        lidOpen = true;
        Vector3 changeable = lidControlCollider.transform.localPosition;
        changeable.y = -11.8f;
        lidControlCollider.transform.localPosition = changeable;
        ammoControlCollider.active = true;
        int i = 0;
        int j = 0;
        GameObject[] lidFramesArray = lidFrames;
        int lidFramesArrayLength = lidFramesArray.Length;
        while (j < lidFramesArrayLength)
        {
            GameObject frame = lidFramesArray[j];
            frame.renderer.enabled = false;
            if (i < lidFrames.Length - 1) lidFrames[i + 1].renderer.enabled = true;
            else lidFrames[lidFrames.Length - 1].renderer.enabled = true;
            i+=1;
            yield return new WaitForSeconds(0.016f * slowMoFactor);
            j+=1;
        }
    }

    public virtual IEnumerator CloseLid()
    {
        // Puts the collider back at −11.77 and plays the flipbook backward from the last frame,
        // hiding the frame above each newly shown one, so frame 0 ends up visible.
        lidOpen = false;
        Vector3 changeable = lidControlCollider.transform.localPosition;
        changeable.y = -11.77f;
        lidControlCollider.transform.localPosition = changeable;
        int i = lidFrames.Length - 1;
        for (int k = lidFrames.Length - 1; k >= 0; k+=-1)
        {
            lidFrames[i].renderer.enabled = true;
            if (i != lidFrames.Length - 1) lidFrames[i + 1].renderer.enabled = false;
            i-=1;
            yield return new WaitForSeconds(0.016f * slowMoFactor);
        }
    }

    public virtual IEnumerator GetNewAmmo()
    {
            // Sets the loose chain back to its loading position and turns off the lid and tilt
            // colliders while a replacement crate appears; the chain is shown only in the normal
            // view. After 0.75 s and the 0.5 s Appear animation, the new crate can be dragged. It
            // must be touched once before it can fall.
            audio.PlayOneShot(ammoBoxDrop);
            Vector3 changeable = ammoChainLoad.transform.localPosition;
            changeable.y = ammoChainLoadingPosition;
            ammoChainLoad.transform.localPosition = changeable;
            lidControlCollider.active = false; 
            if (viewNormal == true)
            {
            ammoChainLoad.renderer.enabled = true;
            ammoLoopFrames[0].renderer.enabled = false;
            ammoChainHider.renderer.enabled = true;
            }
            tiltControlCollider.active = false;
            yield return new WaitForSeconds(0.75f);
            gunBody.animation.Play("Appear");
            yield return new WaitForSeconds(0.5f);
            newAmmoOnscreen = true;
            newAmmoTouchedOnce = false;
    }
    public virtual IEnumerator AnimateBullets()
    {
        // Above 8 rounds, the belt's four loop frames cycle 0→1→2→3→0 over about 0.14 ×
        // slowMoFactor seconds, so ammoLoopFrames needs at least four entries. At 8 or fewer, the
        // loose chain shows instead and is stepped four times toward a point 4 ×
        // bulletMoveDistance (0.044) lower. Each step places it at the fraction Time.deltaTime ×
        // moveSmoothing measured from the fixed start.
        if (ammo > 8)
        {
            yield return new WaitForSeconds(0.04f * slowMoFactor);        
            ammoLoopFrames[0].renderer.enabled = false;
            ammoLoopFrames[1].renderer.enabled = true;
            yield return new WaitForSeconds(0.033f * slowMoFactor);      
            ammoLoopFrames[1].renderer.enabled = false;
            ammoLoopFrames[2].renderer.enabled = true;
            yield return new WaitForSeconds(0.033f * slowMoFactor);
            ammoLoopFrames[2].renderer.enabled = false;
            ammoLoopFrames[3].renderer.enabled = true;
            yield return new WaitForSeconds(0.033f * slowMoFactor);
            ammoLoopFrames[3].renderer.enabled = false;
            ammoLoopFrames[0].renderer.enabled = true;


        }
        else
        {
            ammoChainLoad.renderer.enabled = true;
            ammoLoopFrames[0].renderer.enabled = false;   
            float ammoChainStartPosition = ammoChainLoad.transform.localPosition.y;        
            float ammoChainEndPosition = ammoChainLoad.transform.localPosition.y - 4*bulletMoveDistance;
            for(int i=1; i <= 4; ++i)
            {
                float newY = Mathf.Lerp(ammoChainStartPosition, ammoChainEndPosition, Time.deltaTime * moveSmoothing);
                Vector3 position = ammoChainLoad.transform.localPosition;
                position.y = newY;
                ammoChainLoad.transform.localPosition = position;
                yield return new WaitForSeconds( 0.016f * slowMoFactor);
            }
        }
    }

    public virtual void TutorialStep(int newStep)
    {
        tutorialStep = newStep;
        // Step 1 shows the first text and fades in the trigger hint, at a screen position that
        // depends on the viewing side. Step 2 switches the text and fades the hint out. Any other
        // step only stores the number.
        if (tutorialStep == 1)
        {
            tutorialText.guiTexture.texture = tutorialStep1;
            if (viewNormal == true)TutorialTrigger.transform.position = new Vector3(-0.009f, 0.4217f, 1);
            else TutorialTrigger.transform.position = new Vector3(0.8509f, 0.4057f, 1);
            if (isTutorialOn == true && TutorialTrigger.enabled == false)StartCoroutine(FadeIn(TutorialTrigger));
        }
        else if (tutorialStep == 2)
        {
            tutorialText.guiTexture.texture = tutorialStep2;
            if (isTutorialOn == true && TutorialTrigger.enabled == true)StartCoroutine(FadeOut(TutorialTrigger));
        }
    }

    public virtual IEnumerator FadeIn(GUITexture fadeIn)
    {
        // Raises alpha from 0 toward 0.5 in steps of 0.025, one per frame, about 20 frames. It
        // then sets exactly 0.5, so float drift in the loop does not affect the final value.
        Color fadeColor = fadeIn.color;
        fadeColor.a = 0;
        fadeIn.color = fadeColor;
        fadeIn.guiTexture.enabled = true;
        for (float i = 0 ; i < 0.5f; i+=0.025f)
        {
            fadeColor = fadeIn.color;
            fadeColor.a = i;
            fadeIn.color = fadeColor;
            yield return null;
        }
        fadeColor = fadeIn.color;
        fadeColor.a = 0.5f;
        fadeIn.color = fadeColor;
    }

    public virtual IEnumerator FadeOut(GUITexture fadeOut)
    {
        Color fadeColor;
        // Lowers alpha from 0.5 by 0.025 per frame, then disables the texture and sets alpha back
        // to 0.5. A later direct enable therefore shows the texture at its usual level.
        for (float i = 0.5f ; i > 0; i-= 0.025f)
        {
            fadeColor = fadeOut.color;
            fadeColor.a = i;
            fadeOut.color = fadeColor;
            yield return null;
        }
        fadeOut.guiTexture.enabled = false;
        fadeColor = fadeOut.color;
        fadeColor.a = 0.5f;
        fadeOut.color = fadeColor;
    }
    public virtual  void Main () {
    // Finds the camera control script on the main camera and the muzzle animation script on the
    // flash, then hides the flash until Flash shows it. Start, Zoom, SlowMo and the toggles all
    // use these two references.
    cameraControlScript = mainCamera.GetComponent(typeof(Turret50CalCameraControl)) as Turret50CalCameraControl;
    newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
    newMuzzleFlash.active = false;
    }
}
