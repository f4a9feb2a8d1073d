/*
 * Drives an interactive revolving-rifle simulator on a touch screen. Each frame, Update sends taps
 * to hit-test checks on GUI textures and to raycasts against named colliders, and it passes held
 * touches to SlideTouch. SlideTouch cocks the hammer, opens or closes the barrel, spins the
 * cylinder and drags loader bullets. A shot goes through PrepFireGun, which advances
 * chamberPosition and rotates the cylinder frames, and then FireGun, which spends the round in
 * that chamber and plays the effects. Ammo state is shared through ammo, shellsInChamber, the six
 * position flags and the six loadNReady flags, and AnimateShell writes it back as each dragged
 * bullet seats. Awake must resolve GUI objects and textures before Start reads them.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RevolvingRifleConstructor : MonoBehaviour
{
    /// <summary>
    /// Field defaults describe a full six-round cylinder with chamberPosition at 6, so the first
    /// PrepFireGun wraps it to chamber 1. Start assigns several of these again (ammo, chambered,
    /// animationFrameTime).
    /// </summary>
    public RevolvingRifleConstructor()
    {
        tutorialStep = 1;
        ableToOpen = true;
        chambered = true;
        viewNormal = true;
        ammo = 6;
        shellsInChamber = 6;
        ejectShellReference = 1;
        ejectBulletReference = 1;
        animationFrameTime = 0.016f;
        chamberPosition = 6;
        speed = 5f;
        swipeVector = Vector3.zero;
        deceleration = 0.8f;
    }
    
    /// <summary>
    /// Screen position of the latest press, captured in Update on mouse-down. Every GUI HitTest
    /// check reads it, so a check made later in the same press, such as the bullet-hint lookup in
    /// SlideTouch, still tests where the touch began rather than where the finger is now.
    /// </summary>
    private Vector3 fingerPos;
    /// <summary>
    /// Stays false until the first mouse-up. Until then Update ignores the back and menu keys,
    /// presses and held drags, so the first completed touch only arms input.
    /// </summary>
    public bool firstTouch;
    public bool hasBaseWeaponPack;
    public GameObject revolvingRifle;
    public GameObject gunBody;
    public GameObject hammer;
    public GameObject trigger;
    public GameObject silencer;
    public GameObject unloadParent;
    public GameObject gunBack;
    public GameObject barrel;
    public GameObject barrelOS;
    public GameObject latch;
    public GameObject latchOS;
    public GameObject reloadColl;
    public GameObject newMuzzleFlash;
    public GameObject reloadControlCollider;
    public GameObject clipFull;
    public GameObject clipEmpty;
    /// <summary>
    /// Cylinder frame objects for the near and far side. Rotation code hides one frame and shows
    /// the next by array index, wrapping with a modulo, so the arrays are expected to hold enough
    /// entries for those indices.
    /// </summary>
    public GameObject[] chamberFrames;
    public GameObject[] chamberFramesOS;
    /// <summary>
    /// SpinChamber iterates these second arrays only to pace its loops, while it switches renderers
    /// on the first arrays.
    /// </summary>
    public GameObject[] chamberFrames2;
    public GameObject[] chamberFramesOS2;
    public Camera mainCamera;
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
    public GameObject GUIControlBullet1;    
    public GameObject GUIControlBullet2;    
    public GameObject GUIControlBullet3;    
    public GameObject GUIControlBullet4;    
    public GameObject GUIControlBullet5;    
    public GameObject GUIControlBullet6;    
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
    public GUITexture tutorialText; 
    public Texture2D tutorialStep1; 
    public Texture2D tutorialStep2; 
    public Texture2D tutorialStep3; 
    public Texture2D tutorialStep4; 
    public Texture2D tutorialStep5; 
    public GUITexture TutorialArrow;    
    public GUITexture TutorialHammer;   
    public GUITexture TutorialTrigger;  
    public GUITexture TutorialChamber;  
    public Texture2D slideHammer;   
    public Texture2D slideHammerReverse;    
    /// <summary>
    /// Current hint stage, 1 to 5. TutorialStep sets it even while hints are hidden, so turning the
    /// tutorial on later shows the stage that matches the gun's state.
    /// </summary>
    public int tutorialStep;
    public bool isTutorialOn;   
    public bool arrowAnimating; 
    public float arrowDestination;  
    public bool firstBulletFired;   
    public bool skipOne;    
    public GUITexture silencerAttachedGUI;  
    public Texture2D silencerAttachedTexture;   
    public Texture2D silencerDetachedTexture;   
    public Transform cameraTransform;   
    public GUITexture clipIndicator;    
    public Texture2D ammoBump;  
    public Texture2D ammo6; 
    public Texture2D ammo5; 
    public Texture2D ammo4; 
    public Texture2D ammo3; 
    public Texture2D ammo2; 
    public Texture2D ammo1; 
    public Texture2D ammo0; 
    /// <summary>
    /// Press point in whole pixels, read by the fixed rectangle test in CheckAccessories.
    /// </summary>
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
    public AudioClip spinChamberSound;  
    public AudioClip openChamberSound;  
    public AudioClip closeChamberSound; 
    public bool isSettingsMenu; 
    public bool isAccessoriesMenu;  
    public bool isSwiping;  
    public bool isFiring;   
    public bool isBusy; 
    public bool userSliding;    
    public bool triggerSliding; 
    public bool halfSpun;   
    public bool barrelTouched;  
    public float barrelReturnPosition;  
    public float barrelCalc;    
    public float barrelOffset;  
    public bool reloading;  
    public bool ableToOpen; 
    public bool barrelOpen; 
    public bool chambered;  
    public bool unlimitedAmmo;  
    public bool regularThumbstick;  
    public bool triggerPulledBack;  
    public bool silenced;   
    public bool slideHold;  
    public bool isCocked;   
    public bool unloadingShells;    
    public bool slidingBullets; 
    public bool slidingTrigger; 
    public bool movingToOtherSide;  
    public bool zooming;    
    public bool zoomedIn;   
    public bool zoomedOut;  
    public bool isSlowMo;   
    public bool slideOffsetCalc;    
    public bool triggerOffsetCalc;  
    public bool hammerSoundHasTriggered;    
    /// <summary>
    /// When true, the reload control runs Bump instead of Reload and clears this flag first, so one
    /// press bumps once.
    /// </summary>
    public bool needsBump;  
    /// <summary>
    /// Chooses between the Bump and BumpToplock animations. Releasing the hammer clears it together
    /// with topLockOffset.
    /// </summary>
    public bool topLock;    
    public bool spinPositionTouched;    
    /// <summary>
    /// True while SpinChamber runs. SlideTouch won't start another spin, and PrepFireGun gives the
    /// shot only a random chance instead of firing for sure.
    /// </summary>
    public bool chamberSpinning;    
    /// <summary>
    /// One loaded flag per chamber, position1 to position6. PrepFireGun copies the flag of the
    /// chamber it moves to into chambered, FireGun clears it after a shot, and AnimateShell,
    /// LimitAmmo and UpdateClip set flags again.
    /// </summary>
    public bool position1;  
    public bool position2;  
    public bool position3;  
    public bool position4;  
    public bool position5;  
    public bool position6;  
    /// <summary>
    /// True on the near side. ToggleOtherSide sets it false when the camera turns 180 degrees, and
    /// that mirrors the reload drag math and the hint positions.
    /// </summary>
    public bool viewNormal; 
    /// <summary>
    /// Offsets added to originalCameraPosition; Update eases the camera toward them every frame.
    /// ToggleOtherSide sets them in two stages to move the view around the gun.
    /// </summary>
    public float viewDifferentOffset;   
    public float viewHeightJumpOffset;  
    /// <summary>
    /// Rounds available, normally 0 to 6. Bump sets it to 7, and so does UpdateClip when unlimited
    /// ammo reaches 1. UpdateClip has no case for 7, so the indicator keeps whatever texture it
    /// already shows.
    /// </summary>
    public int ammo;    
    /// <summary>
    /// shellsInChamber is set by AnimateShell and decides how many unload objects UnloadShells
    /// shows. spentShellsInChamber counts shots fired since the last unload and decides how many of
    /// those show as spent.
    /// </summary>
    public int shellsInChamber; 
    public int spentShellsInChamber;    
    public int zoomDirection;   
    public int zoomPivot;   
    public int ejectShellReference; 
    public int ejectBulletReference;    
    public float slideOffset;   
    public float slideCalc; 
    public float slideReturnPosition;   
    public float triggerOffset; 
    public float triggerCalc;   
    public float localTriggerReturnPosition;    
    public float triggerReturnPosition; 
    /// <summary>
    /// Either 1 or 0.25. WaitForSeconds runs on scaled time, so multiplying a wait by 0.25 under
    /// Time.timeScale 0.25 keeps frame-stepped animations at their normal real-time pace. Dividing
    /// Lerp rates by it makes up for the quartered deltaTime.
    /// </summary>
    public float slowMoFactor;  
    public float inputAcceleration; 
    /// <summary>
    /// Low-pass filtered accelerometer axes; FixedUpdate subtracts them from the raw readings to
    /// detect a shake.
    /// </summary>
    public float myAccelerometer1;  
    public float myAccelerometer2;  
    public float myAccelerometer3;  
    /// <summary>
    /// Time.time of the last accepted shake, used for the 0.5 second throttle in FixedUpdate.
    /// </summary>
    public float lastTime;  
    public float topLockOffset; 
    /// <summary>
    /// Delay per frame in ShellSpin and BulletSpin. SlowMo switches it between 0.02 and 0.008.
    /// </summary>
    public float animationFrameTime;    
    /// <summary>
    /// Current chamber, 1 to 6. PrepFireGun advances it before each shot and SpinChamber randomizes
    /// it.
    /// </summary>
    public int chamberPosition; 
    public Vector2 originalSlideTouch;  
    public Vector3 lastSlideTouch;  
    public float spinTouch; 
    public Vector3 originalCameraPosition;  
    public RevolvingRifleCameraControl cameraControlScript; 
    public AnimatedTextureUV newMuzzleAnimationScript;  
    public float speed;  
    public Vector3 swipeVector; 
    public float deceleration;  
    public GameObject load1;    
    public GameObject load2;    
    public GameObject load3;    
    public GameObject load4;    
    public GameObject load5;    
    public GameObject load6;    
    public GameObject unload1;  
    public GameObject unload2;  
    public GameObject unload3;  
    public GameObject unload4;  
    public GameObject unload5;  
    public GameObject unload6;  
    /// <summary>
    /// reloadOffset is the finger's x at first contact with the reload control. reloadCalc is the x
    /// that load1 is dragged to, and the other bullets trail behind it.
    /// </summary>
    public float reloadOffset;  
    public bool reloadOffsetCalc;   
    public float reloadCalc;    
    /// <summary>
    /// load1's world position, read in Start. Every reset of the loader row rebuilds each bullet
    /// from it.
    /// </summary>
    public Vector3 reloadReturnPosition;    
    public float reloadReturnPositionY; 
    /// <summary>
    /// x spacing from load1 to load2. Bullet k+1 is placed at reloadReturnPosition minus k
    /// spacings.
    /// </summary>
    public float distanceBetweenBullets;    
    /// <summary>
    /// How many loader bullets, counted from load1, follow the drag. It is set from the bullet hint
    /// that the press landed on.
    /// </summary>
    public int bulletsToMove;   
    /// <summary>
    /// True while the barrel is open for loading. A shake then closes the barrel instead of firing,
    /// and PrepFireGun only clicks.
    /// </summary>
    public bool chamberOut; 
    /// <summary>
    /// True while that loader bullet waits in the row. It is cleared when the bullet seats, so
    /// seating happens once, and mouse-up snaps bullets that are still ready back into the row.
    /// </summary>
    public bool load1Ready; 
    public bool load2Ready; 
    public bool load3Ready; 
    public bool load4Ready; 
    public bool load5Ready; 
    public bool load6Ready; 
    /// <summary>
    /// Default position of the reload collider. Zoom raises the collider by 0.09 while zoomed in
    /// and restores this position when zooming out.
    /// </summary>
    public Vector3 reloadColliderPosition;
    
    public virtual void Awake() 
    {
        // Each hierarchy path must exist in the scene, because Start and the Check methods use
        // these objects through guiTexture without null checks.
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
        GUIControlBullet6 = GameObject.Find("GUIControl/GUIControl-Bullet6");
        GUIControlBullet5 = GameObject.Find("GUIControl/GUIControl-Bullet5");
        GUIControlBullet4 = GameObject.Find("GUIControl/GUIControl-Bullet4");
        GUIControlBullet3 = GameObject.Find("GUIControl/GUIControl-Bullet3");
        GUIControlBullet2 = GameObject.Find("GUIControl/GUIControl-Bullet2");
        GUIControlBullet1 = GameObject.Find("GUIControl/GUIControl-Bullet1");
        // Active and inactive texture pairs come from a Resources folder; the toggles swap them
        // onto the buttons as their states change.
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
        // On pause, sets a 120000 ms continue window and ends the session. On resume, starts a
        // session with the configured key string.
        bool flag = true;
        if(paused == flag)
        {
            FlurryAndroid.setContinueSessionMillis(120000L);
            FlurryAndroid.onEndSession();
        }
        else
        {
            FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
        }
    }
    
    public virtual void Start() 
    {
        // The GUI hit areas and pixel rectangles below assume this landscape layout.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        // GetInt returns 0 for an unset key, so the flag is true only when either key was stored
        // as exactly 1.
        if(PlayerPrefs.GetInt("testbaseweaponpack") == 1 || PlayerPrefs.GetInt("paidVersion") == 1)
        {
            hasBaseWeaponPack = true;
        }
        else
        {
            hasBaseWeaponPack = false;
        }
        // Cached anchor that every camera Lerp in Update, Zoom, SilencerZoom and ReturnCamera
        // eases toward, with offsets added.
        originalCameraPosition = mainCamera.transform.position;
        slowMoGUI.guiTexture.texture = (Texture)fastMo2DTexture;
        ammo = 6;
        unlimitedAmmo = false;
        userSliding = false;
        triggerSliding = false;
        triggerPulledBack = false;
        // ClampForever keeps rifle animations posed on their last frame. For example, the barrel
        // stays down after BarrelDown until BarrelUp is played.
        revolvingRifle.animation.wrapMode = WrapMode.ClampForever;
		cacheReturnPosition();
        cameraTransform = mainCamera.transform;
        isSettingsMenu = false;
        settingsMenuGUI.guiTexture.enabled = false;
        slowMoGUI.guiTexture.enabled = false;
        unlimitedAmmoGUI.guiTexture.enabled = false;
        thumbstickControlGUI.guiTexture.enabled = false;
        // GetFloat returns 0 when the key is unset, so any stored value other than exactly -1,
        // including a first run, selects regular control.
        float float1 = PlayerPrefs.GetFloat("thumbstickDirection");
        if(float1 == -1f)
        {
            cameraControlScript.thumbstickDirection = -1f;
            thumbstickControlGUI.guiTexture.texture = (Texture)invertedControlTexture;
            regularThumbstick = false;
        }
        else
        {
            cameraControlScript.thumbstickDirection = 1f;
            thumbstickControlGUI.guiTexture.texture = (Texture)regularControlTexture;
            regularThumbstick = true;
        }
		animationFrameTime = 0.016f;
        slowMoFactor = 1;
        chambered = true; 
        newMuzzleFlash.transform.parent = gunBody.transform; 
        reloadReturnPosition = load1.transform.position; 
        // Example: load1 at x 0.05 and load2 at x 0.03 give a spacing of 0.02, so resets later put
        // load3 at 0.01 and load6 at -0.05.
        distanceBetweenBullets = load1.transform.position.x - load2.transform.position.x; 
        // All six chambers start loaded, which matches ammo 6.
        position1 = true;
        position2 = true;
        position3 = true;
        position4 = true;
        position5 = true;
        position6 = true;
        // Slow motion always starts off here, whatever time scale was in effect when the scene
        // loaded.
        Time.timeScale = 1;
        slowMoFactor = 1;
        reloadColliderPosition = reloadControlCollider.transform.position; //Get the reloadControlCollider's default position
    }
    
    public virtual void AnimationTest() 
    {

    }
    
    /// <summary>
    /// Plays a 32-frame seating animation on a loader bullet by shifting its texture offset 1/32 of
    /// the width per frame; frame 16 sits at 0.5. Each frame waits 0.016 scaled by slowMoFactor,
    /// and only after the last one does the load take effect.
    /// </summary>
    public virtual IEnumerator AnimateShell(GameObject shell, int shellRef) 
    {
        yield return new WaitForSeconds(0);
        for(float i = 0; i < 32; i+=1)
        {
            shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(i * 0.03125f, 0));
            yield return new WaitForSeconds(0.016f * slowMoFactor);
        }
        // Applies load k. The indicator, ammo and shellsInChamber are set to k rather than
        // incremented, and the lowest empty chamber among 1 to k-1 is marked loaded, or chamber k
        // if those are all loaded. Example: k 4 with position1 true and position2 false sets
        // position2.
        switch(shellRef)
        {
            case 1:
                clipIndicator.guiTexture.texture = (Texture)ammo1;
                load1.active = false;
                ammo = 1;
                shellsInChamber = 1;
                position1 = true;
                break;
            case 2:
                clipIndicator.guiTexture.texture = (Texture)ammo2;
                load2.active = false;
                ammo = 2;
                shellsInChamber = 2;
                if(position1)
                {
                    position2 = true;
                }
                else
                {
                    position1 = true;
                }
                break;
            case 3:
                clipIndicator.guiTexture.texture = (Texture)ammo3;
                load3.active = false;
                ammo = 3;
                shellsInChamber = 3;
                if(position1)
                {
                    if(position2)
                    {
                        position3 = true;
                    }
                    else
                    {
                        position2 = true;
                    }
                }
                else
                {
                    position1 = true;
                }
                break;
            case 4:
                clipIndicator.guiTexture.texture = (Texture)ammo4;
                load4.active = false;
                ammo = 4;
                shellsInChamber = 4;
                if(position1)
                {
                    if(position2)
                    {
                        if(position3)
                        {
                            position4 = true;
                        }
                        else
                        {
                            position3 = true;
                        }
                    }
                    else
                    {
                        position2 = true;
                    }
                }
                else
                {
                    position1 = true;
                }
                break;
            case 5:
                clipIndicator.guiTexture.texture = (Texture)ammo5;
                load5.active = false;
                ammo = 5;
                shellsInChamber = 5;
                if(position1)
                {
                    if(position2)
                    {
                        if(position3)
                        {
                            if(position4)
                            {
                                position5 = true;
                            }
                            else
                            {
                                position4 = true;
                            }
                        }
                        else
                        {
                            position3 = true;
                        }
                    }
                    else
                    {
                        position2 = true;
                    }
                }
                else
                {
                    position1 = true;
                }
                break;
            case 6:
                clipIndicator.guiTexture.texture = (Texture)ammo6;
                load6.active = false;
                ammo = 6;
                shellsInChamber = 6;
                if(position1)
                {
                    if(position2)
                    {
                        if(position3)
                        {
                            if(position4)
                            {
                                if(position5)
                                {
                                    position6 = true;
                                }
                                else
                                {
                                    position5 = true;
                                }
                            }
                            else
                            {
                                position4 = true;
                            }
                        }
                        else
                        {
                            position3 = true;
                        }
                    }
                    else
                    {
                        position2 = true;
                    }
                }
                else
                {
                    position1 = true;
                }
			break;
        }
    }
	
	/// <summary>
	/// Stores the barrel's local y and the trigger's local and world x. Mouse-up restores the
	/// trigger to localTriggerReturnPosition.
	/// </summary>
	public virtual void cacheReturnPosition() 
    {
        barrelReturnPosition = barrel.transform.localPosition.y;
		localTriggerReturnPosition = trigger.transform.localPosition.x;
        triggerReturnPosition = trigger.transform.position.x;	
    }
    
    public virtual void FixedUpdate() 
    {
        // Exponential low-pass filter: each step keeps 90% of the running value and adds 10% of
        // the new reading, so it follows gravity and slow tilting.
        myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
        myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
        myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
        // Subtracting the filter leaves only sudden change. Example: resting at y -1, the filter
        // sits at -1. A jolt to 1.5 first moves the filter to -0.75, leaving a difference of 2.25,
        // just over the 2.2 threshold.
        float x = Input.acceleration.x - myAccelerometer1;
        float y = Input.acceleration.y - myAccelerometer2;
        float z = Input.acceleration.z - myAccelerometer3;
        float length = Mathf.Sqrt((x * x) + (y * y) + (z * z));
        if(length >= 2.2f)
        {
            // At most one shake is accepted per 0.5 seconds of Time.time. Time.time is scaled, so
            // the window lasts two real seconds during slow motion.
            if(Time.time > lastTime + 0.5f)
            {
                // A shake while the barrel is open closes it through Reload. Otherwise it fires,
                // but only when no shot or settings toggle is in progress.
                if(chamberOut == true)
                {
                    Reload();
                }
                else
                {
                    if(isFiring == false && isBusy == false)
                    {
                        FireFromButton();
                    }
                }
                lastTime = Time.time;
            }
        }
    }
    
    public virtual void Update() 
    {
        bool isTrue = true;
        if(zoomedIn == false)
        {
		    // Outside zoom, eases the camera toward the side-view anchor every frame at
		    // deltaTime*25/slowMoFactor. In slow motion the quartered deltaTime is multiplied back
		    // by 4, so the move takes the same real time.
		    if(mainCamera.transform.position != originalCameraPosition + new Vector3(0,0,viewDifferentOffset))
            {
		        cameraTransform.position = Vector3.Lerp(cameraTransform.position,
		            originalCameraPosition + new Vector3 (0, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
            }
        }
        else
        {
            // While zoomed in, only z follows the side offset, so the x and y framing set by Zoom
            // stay in place.
            if(mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
            {
		        cameraTransform.position = Vector3.Lerp(cameraTransform.position,
		            new Vector3(cameraTransform.position.x, cameraTransform.position.y, originalCameraPosition.z + viewDifferentOffset), 
                    Time.deltaTime * 25 / slowMoFactor);
            }
        }
        // The back key restores normal time, stores "GunSelection3" as the next level and loads
        // the "Loading" scene.
        if(Input.GetKeyUp(KeyCode.Escape) && firstTouch == true)
        {
            Time.timeScale = 1;
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            this.audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }
        if(Input.GetKeyUp(KeyCode.Menu) && firstTouch == true)
        {
            this.audio.PlayOneShot(menuSound1);
            StartCoroutine(ToggleSettings());
        }
        // Press dispatch. Outside settings every control check runs against fingerPos; inside
        // settings only menu checks run, and the accessories page has its own smaller set.
        if(Input.GetMouseButtonDown(0) && firstTouch == true)
        {
            downX = (int)Input.mousePosition.x;
            downY = (int)Input.mousePosition.y;
            fingerPos = Input.mousePosition;
            if(isSettingsMenu == false)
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
                // In the accessories branch CheckSettings runs while the menu is still open, so it
                // does nothing. In the other branch it runs after CheckCloseSettings, whose
                // ToggleSettings coroutine has already set isBusy synchronously, so the menu can't
                // reopen on the same press.
                if(isAccessoriesMenu == true)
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
        // Release resets the fire button, allows the barrel gesture again through ableToOpen and
        // turns camera navigation back on. It then finishes whatever drag was in progress.
        if(Input.GetMouseButtonUp(0))
        {
            if(firstTouch == true)
            {
                upX = (int)Input.mousePosition.x;
                upY = (int)Input.mousePosition.y;
                GUIFireButton.guiTexture.texture = (Texture)fireButtonInactiveGUI;
                barrelTouched = false;
                ableToOpen = true;
                cameraControlScript.SetNavigate(true);
                if(isSettingsMenu == false)
                {
                    // Ends a hammer drag. letGo volume is clamp(-slideCalc, 0, 0.08)/0.08, so
                    // slideCalc -0.04 plays at 0.5 and any positive slideCalc plays silent.
                    if (userSliding == isTrue)
                    {
                        float calcRef = -slideCalc;
                        calcRef = Mathf.Clamp(calcRef, 0, 0.08f);
                        calcRef = calcRef / 0.08f;
                        userSliding = false;
                        this.audio.PlayOneShot(letGo, calcRef);
                        topLock = false;
                        topLockOffset = 0;
                        // Only a release that follows a cock in SlideTouch changes chamber state.
                        // With ammo 0 the chamber reads as unloaded; otherwise one round is taken
                        // and the indicator updated.
                        if(hammerSoundHasTriggered == true)
                        {
                            if(ammo == 0)
                            {
                                chambered = false;
                            }
                            if(ammo > 0)
                            {
                                chambered = true;
                                ammo -= 1;
                                UpdateClip();
                            }
                        }
                        hammerSoundHasTriggered = false;
                        slideOffsetCalc = false;
                        originalSlideTouch = Vector2.zero;
                    }
                    // The trigger is set to a fixed local x here, and the assignment after this
                    // block then sets it to the cached localTriggerReturnPosition.
                    if (slidingTrigger == true)
                    {
                        triggerOffsetCalc = false;
                        triggerPulledBack = false;
                        trigger.transform.localPosition = new Vector3(-0.9775366f, trigger.transform.localPosition.y, trigger.transform.localPosition.z);
                        slidingTrigger = false;
                    }
                    revolvingRifle.animation.wrapMode = WrapMode.ClampForever;
                    reloadOffsetCalc = false;
                    // ReloadHold clears slidingBullets after a delay rather than at once.
                    StartCoroutine(ReloadHold());
                    spinPositionTouched = false;
                    // Loader bullets that did not seat snap back to their slots, each k-1 spacings
                    // behind load1's start.
                    if (load1Ready == true)
                    {
                        load1.transform.position = reloadReturnPosition;
                    }
                    if (load2Ready == true)
                    {
                        load2.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets, 0, 0);
                    }
                    if (load3Ready == true)
                    {
                        load3.transform.position = reloadReturnPosition - new Vector3(2 * distanceBetweenBullets, 0, 0);
                    }
                    if (load4Ready == true)
                    {
                        load4.transform.position = reloadReturnPosition - new Vector3(3 * distanceBetweenBullets, 0, 0);
                    }
                    if (load5Ready == true)
                    {
                        load5.transform.position = reloadReturnPosition - new Vector3(4 * distanceBetweenBullets, 0, 0);
                    }
                    if (load6Ready == true)
                    {
                        load6.transform.position = reloadReturnPosition - new Vector3(5 * distanceBetweenBullets, 0, 0);
                    }
                }
                // Runs on every release, including inside settings, so the trigger always ends at
                // the position cached by cacheReturnPosition.
                trigger.transform.localPosition = new Vector3(localTriggerReturnPosition, trigger.transform.localPosition.y, trigger.transform.localPosition.z);
            }
            else
            {
                // The first release only arms input; it does nothing else.
                firstTouch = true;
            }
        }
        if(Input.GetMouseButton(0))
        {
            if(firstTouch == true)
            {
                // While held, SlideTouch raycasts every frame, outside settings only.
                mouseX = (int)Input.mousePosition.x;
                mouseY = (int)Input.mousePosition.y;
                if(isSettingsMenu == false)
                {
                    SlideTouch();
                }
            }
        }
    }
    
    public virtual void CheckBackToGunSelection() 
    {
        // Same scene exit as the back key, started from the select-gun control.
        if(GUIControlSelectGun.guiTexture.HitTest(fingerPos))
        {
            Time.timeScale = 1;
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            this.audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }
    }

    public virtual void CheckZoom() 
    {
        // zooming blocks a second Zoom while one is animating. Navigation is switched off for this
        // press, and mouse-up turns it back on.
        if(GUIZoomButton.guiTexture.HitTest(fingerPos) && zooming == false)
        {
            StartCoroutine(Zoom());
            cameraControlScript.SetNavigate(false);
        }
    }
    
    /// <summary>
    /// Cycles three states by flags. Normal (FOV 18.25) goes to zoomedIn (9.175). zoomedIn goes
    /// back to normal, or, with the silencer attached, to zoomedOut (27.75). zoomedOut goes back to
    /// normal. Each branch holds zooming true while it steps FOV one degree per 0.016*slowMoFactor
    /// wait.
    /// </summary>
    public virtual IEnumerator Zoom() 
    {
        if(zoomedOut == true)
        {
            zooming = true;
            zoomedOut = false;
            cameraControlScript.zoomedOut = false;
            GUIZoomButton.guiTexture.texture = (Texture)zoomButtonInactiveGUI;
            if(silenced == true)
            {
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
            }
            // i runs 27.75, 26.75 … 19.75, nine frames, easing the camera toward one unit right of
            // the anchor. FOV then lands on 18.25 directly.
            for(float i = 27.75f; i > 19; i -= 1)
            {
                mainCamera.fieldOfView = i;
                cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(1, 0, 0), Time.deltaTime * 25 / slowMoFactor);
                yield return new WaitForSeconds(0.016f * slowMoFactor);
            }
            mainCamera.fieldOfView = 18.25f;
            zooming = false;
        }
        else if(zoomedIn == true)
        {
            if(silenced == true)
            {
                zooming = true;
                zoomedIn = false;
                zoomedOut = true;
                GUIZoomButton.guiTexture.texture = (Texture)zoomButtonInactiveGUI;
                cameraControlScript.zoomedIn = false;
                cameraControlScript.zoomedOut = true;
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
                // Eighteen frames from FOV 9 to 26 while easing toward a point 0.23 right of the
                // anchor, then FOV lands on 27.75.
                for(float i = 9; i < 27; i += 1)
                {
                    mainCamera.fieldOfView = i;
                    cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, 0, 0), Time.deltaTime * 25 / slowMoFactor);
                    yield return new WaitForSeconds(0.016f * slowMoFactor);
                }
                mainCamera.fieldOfView = 27.75f;
                // Zooming in raised the reload collider, so both zoom-out paths put it back.
                reloadControlCollider.transform.position = reloadColliderPosition;
                zooming = false;
            }
            else
            {
                zooming = true;
                zoomedIn = false;
                cameraControlScript.zoomedIn = false;
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
                GUIZoomButton.guiTexture.texture = (Texture)zoomButtonInactiveGUI;
                // Nine frames from FOV 9 to 17 with no camera move here; Update's non-zoomed
                // branch then eases the camera back to its anchor.
                for(float i = 9; i < 18; i += 1)
                {
                    mainCamera.fieldOfView = i;
                    yield return new WaitForSeconds(0.016f * slowMoFactor);
                }
                mainCamera.fieldOfView = 18.25f;
                reloadControlCollider.transform.position = reloadColliderPosition;
                zooming = false;
            }
        }
        else
        {
            // Zooming in turns the tutorial hints off first.
            if(isTutorialOn == true)
            {
                ToggleTutorialObjects();
            }
            zooming = true;
            zoomedIn = true;
            cameraControlScript.zoomedIn = true;
            cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
            GUIZoomButton.guiTexture.texture = (Texture)zoomButtonActiveGUI;
            // FOV runs 18.2 down to 10.2 in nine frames, easing toward a point slightly left of
            // and above the anchor, with the side offset kept in z.
            for(float i = 18.2f; i > 10; i -= 1)
            {
                mainCamera.fieldOfView = i;
                cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.05f, 0.0263364f, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
                yield return new WaitForSeconds(0.016f * slowMoFactor);
            }
            mainCamera.fieldOfView = 9.175f;
            // The collider moves 0.09 up while zoomed in, and either zoom-out branch restores
            // reloadColliderPosition.
            reloadControlCollider.transform.position = reloadColliderPosition + new Vector3(0, 0.09f, 0);
            zooming = false;
        }
    }
    
    /// <summary>
    /// Goes straight into the wide zoomedOut state. FOV runs 18.25 to 26.25 in nine frames, then
    /// lands on 27.75, while the camera eases toward 0.23 right of the anchor.
    /// </summary>
    public virtual IEnumerator SilencerZoom() 
    {
        zooming = true;
        zoomedIn = false;
        zoomedOut = true;
        cameraControlScript.zoomedIn = false;
        cameraControlScript.zoomedOut = true;
        cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
        for(float i = 18.25f; i < 27; i += 1)
        {
            mainCamera.fieldOfView = i;
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, 0, 0), Time.deltaTime * 25);
            yield return new WaitForSeconds(0.016f * slowMoFactor);
        }
        mainCamera.fieldOfView = 27.75f;
        zooming = false;
    }
    
    public virtual void CheckSlowMo() 
    {
        if(slowMoGUI.guiTexture.HitTest(fingerPos))
        {
            SlowMo();
			cameraControlScript.SetNavigate(false);
        }
    }
    
    /// <summary>
    /// Toggles slow motion as a whole. Time scale, slowMoFactor, audio pitch, frame time, camera
    /// speed, the touch pad's factor and the muzzle script's flag all change together, so any new
    /// time-based code should also read slowMoFactor.
    /// </summary>
    public virtual void SlowMo() 
    {
        if(isSlowMo == true)
        {
            this.audio.PlayOneShot(menuSound1);
            isSlowMo = false;
            newMuzzleAnimationScript.isSlowMo = false;
            cameraControlScript.moveTouchPad.slowMoFactor = 1;
            slowMoGUI.guiTexture.texture = (Texture)fastMo2DTexture;
            this.audio.pitch = 1f;
            Time.timeScale = 1;
            slowMoFactor = 1;
            cameraControlScript.speed = 1;
			// Turning slow motion off sets the frame time to 0.02, not the 0.016 set in Start.
			animationFrameTime = 0.02f;
        }
        else
        {
            this.audio.PlayOneShot(menuSound2);
            isSlowMo = true;
            newMuzzleAnimationScript.isSlowMo = true;
            cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
            slowMoGUI.guiTexture.texture = (Texture)slowMo2DTexture;
            // At 0.25, one scaled second lasts four real seconds, which is why waits elsewhere
            // multiply by slowMoFactor.
            Time.timeScale = 0.25f;
            slowMoFactor = 0.25f;
            this.audio.pitch = 0.75f;
            cameraControlScript.speed = 2;
			animationFrameTime = 0.008f;
        }
    }
    
    public virtual void CheckLimitedAmmo() 
    {
        if(unlimitedAmmoGUI.guiTexture.HitTest(fingerPos))
        {
            LimitAmmo();
			cameraControlScript.SetNavigate(false);
        }
    }
    
    /// <summary>
    /// Switching to unlimited refills to six rounds and marks every chamber loaded. Switching back
    /// leaves ammo and chambers as they are.
    /// </summary>
    public virtual void LimitAmmo() 
    {
        if(unlimitedAmmo == true)
        {
            this.audio.PlayOneShot(menuSound1);
            unlimitedAmmo = false;
            unlimitedAmmoGUI.guiTexture.texture = (Texture)limitedAmmoTexture;
        }
        else
        {
            this.audio.PlayOneShot(menuSound2);
            unlimitedAmmo = true;
            unlimitedAmmoGUI.guiTexture.texture = (Texture)unlimitedAmmoTexture;
            // UpdateClip shows the six-round indicator for the refilled ammo.
            ammo = 6;
            position1 = true;
            position2 = true;
            position3 = true;
            position4 = true;
            position5 = true;
            position6 = true;
            UpdateClip();
        }
    }
    
    public virtual void CheckThumbstick() 
    {
        if(thumbstickControlGUI.guiTexture.HitTest(fingerPos))
        {
            SetThumbstick();
			cameraControlScript.SetNavigate(false);
        }
    }
    
    /// <summary>
    /// Saved to PlayerPrefs so Start restores the direction next launch: -1 is inverted, 1 is
    /// regular.
    /// </summary>
    public virtual void SetThumbstick() 
    {
        if(regularThumbstick == true)
        {
            this.audio.PlayOneShot(menuSound1);
            regularThumbstick = false;
            PlayerPrefs.SetFloat("thumbstickDirection", -1f);
            cameraControlScript.thumbstickDirection = -1f;
            thumbstickControlGUI.guiTexture.texture = (Texture)invertedControlTexture;
        }
        else
        {
            this.audio.PlayOneShot(menuSound2);
            regularThumbstick = true;
            PlayerPrefs.SetFloat("thumbstickDirection", 1f);
            cameraControlScript.thumbstickDirection = 1f;
            thumbstickControlGUI.guiTexture.texture = (Texture)regularControlTexture;
        }
    }
    
    public virtual void CheckAccessories() 
    {
        // Strict pixel rectangle, x 177 to 313 and y 116 to 141. A press inside only turns camera
        // navigation off.
        if(downX < 314 && downX > 176 && downY < 142 && downY > 115)
        {
            cameraControlScript.SetNavigate(false);
        }
    }
    
    /// <summary>
    /// Hides the settings panel and its toggles, then shows the accessories panel and the silencer
    /// indicator. isAccessoriesMenu makes Update send later presses to the accessories checks.
    /// </summary>
    public virtual void ChooseAccessories() 
    {
        isAccessoriesMenu = true;
        this.audio.PlayOneShot(menuSound2);
        settingsMenuGUI.guiTexture.enabled = false;
        slowMoGUI.guiTexture.enabled = false;
        unlimitedAmmoGUI.guiTexture.enabled = false;
        thumbstickControlGUI.guiTexture.enabled = false;
        accessoriesMenuGUI.guiTexture.enabled = true;
        silencerAttachedGUI.guiTexture.enabled = true;
    }
    
    /// <summary>
    /// Eases the camera toward the anchor over 31 steps at deltaTime*25, with waits scaled by
    /// slowMoFactor.
    /// </summary>
    public virtual IEnumerator ReturnCamera() 
    {
        for(int i = 1; i < 32; i++)
        {
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
            yield return new WaitForSeconds(0.016f * slowMoFactor);
        }
    }
    
    public virtual void CheckOtherSide() 
    {
        // movingToOtherSide blocks a second toggle until the current one finishes.
        if(otherSideGUI.guiTexture.HitTest(fingerPos) && movingToOtherSide == false)
        {
            StartCoroutine(ToggleOtherSide());
        }
    }
    
    /// <summary>
    /// Moves around the gun in two stages. Intermediate offsets (1.62 along z, 0.175 up) give
    /// Update a target to ease toward. After 0.25 scaled seconds it swaps which renderers show,
    /// turns the camera yaw, sets the final offset (3.281828 far, 0 near), and unlocks after
    /// another 0.2 seconds.
    /// </summary>
    public virtual IEnumerator ToggleOtherSide() 
    {
        movingToOtherSide = true;
        if(viewNormal == true)
        {
            viewNormal = false;
            viewDifferentOffset = 1.62f;
            viewHeightJumpOffset = 0.175f;
            yield return new WaitForSeconds(0.25f * slowMoFactor);
            gunBody.renderer.enabled = false;
            gunBack.renderer.enabled = true;
            barrel.renderer.enabled = false;
            barrelOS.renderer.enabled = true;
            latch.renderer.enabled = false;
            latchOS.renderer.enabled = true;
            foreach (GameObject cylinder in chamberFrames)
            {
                cylinder.renderer.enabled = false;
            }
            foreach (GameObject cylinder in chamberFramesOS)
            {
                cylinder.renderer.enabled = true;
            }
            if(isTutorialOn == true)
            {
                // TutorialStep places hints by viewNormal, so calling it again here moves them to
                // the mirrored side.
                TutorialStep(tutorialStep);
            }
            // On the far side the unload parent moves 0.7 along local z.
            unloadParent.transform.localPosition = new Vector3(0, 0, 0.7f);
            Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
            cameraAngles.y = 180;
            mainCamera.transform.localEulerAngles = cameraAngles;
            viewDifferentOffset = 3.281828f;
            viewHeightJumpOffset = 0;
            yield return new WaitForSeconds(0.2f);
            movingToOtherSide = false;
        }
        else
        {
            viewNormal = true;
            viewDifferentOffset = 1.62f;
            viewHeightJumpOffset = 0.175f;
            yield return new WaitForSeconds(0.25f * slowMoFactor);
            // With the barrel open, the near-side cylinder frames stay hidden when returning.
            if(chamberOut == false)
            {
                foreach (GameObject cylinder in chamberFrames)
                {
                    cylinder.renderer.enabled = true;
                }
                foreach (GameObject cylinder in chamberFramesOS)
                {
                    cylinder.renderer.enabled = false;
                }
            }
            gunBack.renderer.enabled = false;
            gunBody.renderer.enabled = true;
            barrel.renderer.enabled = true;
            barrelOS.renderer.enabled = false;
            latch.renderer.enabled = true;
            latchOS.renderer.enabled = false;
            if(isTutorialOn == true)
            {
                TutorialStep(tutorialStep);
            }
            unloadParent.transform.localPosition = new Vector3(0, 0, 0);
            Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
            cameraAngles.y = 0;
            mainCamera.transform.localEulerAngles = cameraAngles;
            viewDifferentOffset = 0;
            viewHeightJumpOffset = 0;
            yield return new WaitForSeconds(0.2f);
            movingToOtherSide = false;
        }
    }
    
    public virtual void CheckSettings() 
    {
        if(GUISettingsButton.guiTexture.HitTest(fingerPos) && isSettingsMenu == false && isBusy == false)
        {
            StartCoroutine(ToggleSettings());
        }
    }
    
    /// <summary>
    /// isBusy stays true for exactly one frame, until yield return null. That stops firing, a shake
    /// shot and a second settings toggle from acting in the same frame.
    /// </summary>
    public virtual IEnumerator ToggleSettings() 
    {
        isBusy = true;
        if(isSettingsMenu == true)
        {
            this.audio.PlayOneShot(menuSound1);
            isSettingsMenu = false;
            GUISettingsButton.guiTexture.texture = (Texture)settingsButtonInactiveGUI;
            settingsMenuGUI.guiTexture.enabled = false;
            slowMoGUI.guiTexture.enabled = false;
            unlimitedAmmoGUI.guiTexture.enabled = false;
            thumbstickControlGUI.guiTexture.enabled = false;
            otherSideGUI.guiTexture.enabled = true;
            topMenuGUI.guiTexture.enabled = false;
        }
        else
        {
            this.audio.PlayOneShot(menuSound2);
            isSettingsMenu = true;
            isAccessoriesMenu = false;
            GUISettingsButton.guiTexture.texture = (Texture)settingsButtonActiveGUI;
            settingsMenuGUI.guiTexture.enabled = true;
            accessoriesMenuGUI.guiTexture.enabled = false;
            slowMoGUI.guiTexture.enabled = true;
            unlimitedAmmoGUI.guiTexture.enabled = true;
            thumbstickControlGUI.guiTexture.enabled = true;
            otherSideGUI.guiTexture.enabled = false;
            topMenuGUI.guiTexture.enabled = true;
            // Opening settings turns tutorial hints off.
            if(isTutorialOn == true)
            {
                ToggleTutorialObjects();
            }
        }
        yield return null;
        isBusy = false;
    }
    
    public virtual void CheckCloseSettings() 
    {
        // && binds tighter than ||. The menu closes on a tap outside the panel while it is open,
        // unless that tap is on the select-gun control, and it always closes when the close
        // control is hit.
        if(!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu == true && !GUIControlSelectGun.guiTexture.HitTest(fingerPos) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
        {
            StartCoroutine(ToggleSettings());
        }
    }
    
    public virtual void CheckTutorial() 
    {
        if(GUITutorialButton.guiTexture.HitTest(fingerPos))
        {
            ToggleTutorialObjects();
        }
    }
    
    /// <summary>
    /// Turning hints on leaves slow motion, starts a zoom-out if zoomed in (with or without the
    /// silencer) and shows the current step. Turning them off fades out each hint that is showing.
    /// </summary>
    public virtual void ToggleTutorialObjects() 
    {
        if(isTutorialOn == false)
        {
            if(isSlowMo == true)
            {
                SlowMo();
            }
            GUITutorialButton.guiTexture.texture = (Texture)tutorialButtonActiveGUI;
            isTutorialOn = true;
            tutorialText.guiTexture.enabled = true;
            if(silenced == false)
            {
                if(zoomedIn == true)
                {
                    StartCoroutine(Zoom());
                }
            }
            else
            {
                if(zoomedIn == true)
                {
                    StartCoroutine(Zoom());
                }
            }
            TutorialStep(tutorialStep);
        }
        else
        {
            isTutorialOn = false;
            tutorialText.guiTexture.enabled = false;
            TutorialArrow.guiTexture.enabled = false;
            GUITutorialButton.guiTexture.texture = (Texture)tutorialButtonInactiveGUI;
            if(TutorialTrigger.enabled == true)
            {
                StartCoroutine(FadeOut(TutorialTrigger));   
            }
            if(TutorialChamber.enabled == true)
            {
                StartCoroutine(FadeOut(TutorialChamber));   
            }
            if(TutorialHammer.enabled == true)
            {
                StartCoroutine(FadeOut(TutorialHammer));   
            }
            if(TutorialArrow.enabled == true)
            {
                StartCoroutine(FadeOut(TutorialArrow));   
            }
        }
    }
    
    /// <summary>
    /// While the step is 4 and the tutorial is on, eases the arrow's x toward arrowDestination at
    /// deltaTime*4/slowMoFactor every 0.016 seconds. arrowAnimating prevents a second loop, and the
    /// loop ends once the step changes.
    /// </summary>
    public virtual IEnumerator AnimateArrow() 
    {
        TutorialArrow.guiTexture.enabled = true;
        Transform arrowTransform = null;
        arrowTransform = TutorialArrow.transform;
        arrowAnimating = true;
        while(tutorialStep == 4 && isTutorialOn == true)
        {
            Vector3 arrowPosition = arrowTransform.position;
            arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, ((Time.deltaTime * 4) / slowMoFactor));
            arrowTransform.position = arrowPosition;
            yield return new WaitForSeconds(0.016f);
        }
        arrowAnimating = false;
    }
    
    /// <summary>
    /// The button shows its active texture on any hit, even when the shot is refused; mouse-up puts
    /// the inactive texture back.
    /// </summary>
    public virtual void CheckFireButton() 
    {
        if(GUIFireButton.guiTexture.HitTest(fingerPos))
        {
            if(isBusy == false && isFiring == false)
            {
                FireFromButton();
                cameraControlScript.SetNavigate(false);
            }
            GUIFireButton.guiTexture.texture = (Texture)fireButtonActiveGUI;
        }
    }
    
    /// <summary>
    /// Shared by the fire button and the shake gesture; the same isBusy and isFiring gate applies
    /// to both.
    /// </summary>
    public virtual void FireFromButton() 
    {
        if(isBusy == false && isFiring == false)
            StartCoroutine(PrepFireGun());
    }
    
    /// <summary>
    /// The reload control either bumps, when needsBump is set, or toggles the barrel.
    /// </summary>
    public virtual void CheckReloadButton() 
    {
        if(GUIControlReload.guiTexture.HitTest(fingerPos))
        {
            if(needsBump == false)
            {
                cameraControlScript.SetNavigate(false);
                Reload();
            }
            else
            {
                needsBump = false;
                Bump();
            }
        }
    }
    
    /// <summary>
    /// Toggles the barrel according to barrelOpen, and does nothing while isFiring is true. Callers
    /// are the reload control, the shake gesture and the barrel drag in SlideTouch.
    /// </summary>
    public virtual void Reload() 
    {
        reloading = true;
        if(isFiring == false)
        {
            if(barrelOpen == true)
            {
                // Closing path: the hint goes to step 3 when empty, otherwise to step 1.
                if(ammo == 0)
                    TutorialStep(3);
                else
                    TutorialStep(1);
                this.audio.PlayOneShot(closeChamberSound);
                chamberOut = false;
                barrelOpen = false;
                if(ammo > 0)
                    chambered = true;
                revolvingRifle.animation.Rewind("BarrelUp");
                revolvingRifle.animation.Play("BarrelUp");
                reloadColl.active = false;
                load1.active = false;
                load2.active = false;
                load3.active = false;
                load4.active = false;
                load5.active = false;
                load6.active = false;
                // Loader textures go back to their first frame so the next opening shows them
                // unseated.
                load1.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
                load2.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
                load3.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
                load4.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
                load5.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
                load6.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
            }
            else
            {
                // Opening path: the hint goes to step 4 while there is room for rounds, and to
                // step 5 when full.
                if(ammo < 6)
                    TutorialStep(4);
                else
                    TutorialStep(5);
                // Rebuilds the loader row from load1's start, one spacing per bullet.
                load1.transform.position = reloadReturnPosition; 
                load2.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets, 0, 0); 
                load3.transform.position = reloadReturnPosition - new Vector3(2 * distanceBetweenBullets, 0, 0); 
                load4.transform.position = reloadReturnPosition - new Vector3(3 * distanceBetweenBullets, 0, 0); 
                load5.transform.position = reloadReturnPosition - new Vector3(4 * distanceBetweenBullets, 0, 0); 
                load6.transform.position = reloadReturnPosition - new Vector3(5 * distanceBetweenBullets, 0, 0); 
                this.audio.PlayOneShot(openChamberSound);
                chamberOut = true;
                barrelOpen = true;
                reloadColl.active = true;
                revolvingRifle.animation.Rewind("BarrelDown");
                revolvingRifle.animation.Play("BarrelDown");
                // Shows only bullets for empty slots: with ammo k, load k+1 to load6 appear and
                // are marked ready. Example: ammo 4 shows load5 and load6.
                switch(ammo)
                {
                    case 0:
                        load1.active = true;
                        load2.active = true;
                        load3.active = true;
                        load4.active = true;
                        load5.active = true;
                        load6.active = true;
                        load1Ready = true;
                        load2Ready = true;
                        load3Ready = true;
                        load4Ready = true;
                        load5Ready = true;
                        load6Ready = true;
                        break;
                    case 1:
                        load2.active = true;
                        load3.active = true;
                        load4.active = true;
                        load5.active = true;
                        load6.active = true;
                        load2Ready = true;
                        load3Ready = true;
                        load4Ready = true;
                        load5Ready = true;
                        load6Ready = true;
                        break;
                    case 2:
                        load3.active = true;
                        load4.active = true;
                        load5.active = true;
                        load6.active = true;
                        load3Ready = true;
                        load4Ready = true;
                        load5Ready = true;
                        load6Ready = true;
                        break;
                    case 3:
                        load4.active = true;
                        load5.active = true;
                        load6.active = true;
                        load4Ready = true;
                        load5Ready = true;
                        load6Ready = true;
                        break;
                    case 4:
                        load5.active = true;
                        load6.active = true;
                        load5Ready = true;
                        load6Ready = true;
                        break;
                    case 5:
                        load6.active = true;
                        load6Ready = true;
                        break;
                }
                // A full gun shows no loader bullets and turns the reload collider off.
                if(ammo == 6)
                    reloadColl.active = false;
            }
        }
        reloading = false;
    }

    /// <summary>
    /// Forces ammo to 7 and the full indicator, then plays the bump animation that matches topLock.
    /// </summary>
    public virtual void Bump() 
    {
        ammo = 7;
        this.audio.PlayOneShot(reload3);
        clipIndicator.guiTexture.texture = (Texture)ammo6;
        if(topLock == false)
        {
            revolvingRifle.animation.Rewind("Bump");
            revolvingRifle.animation.Play("Bump");
        }
        else
        {
            revolvingRifle.animation.Rewind("BumpToplock");
            revolvingRifle.animation.Play("BumpToplock");
        }
    }
    
    public virtual void CheckColliders() 
    {
        if(isFiring == false)
        {
            // Raycasts up to 5 units from the tap. Hitting the trigger collider starts the shot
            // unless busy, firing or zooming.
            Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast (ray, out hit, 5)) 
            {
                Transform objectHit = hit.transform;
                if(hit.collider.name == "TriggerControl")
                {
                    cameraControlScript.SetNavigate(false);
                    if(isBusy == false && isFiring == false && zooming == false)
                    {
                        StartCoroutine(PrepFireGun());
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Rotates to the next chamber, then hands off to FireGun. While the cylinder is spinning, the
    /// shot fires only by chance.
    /// </summary>
    public virtual IEnumerator PrepFireGun() 
    {
        if(chamberOut == false && isCocked == true)
        {
            // Advances with wraparound: (6 % 6) + 1 = 1, and (3 % 6) + 1 = 4.
            chamberPosition = (chamberPosition % 6) + 1;
            // chambered mirrors the loaded flag of the chamber just reached.
            switch(chamberPosition)
            {
                case 1:
                    if(position1 == true)
                        chambered = true;
                    else
                        chambered = false;
                    break;
                case 2:
                    if(position2 == true)
                        chambered = true;
                    else
                        chambered = false;
                    break;
                case 3:
                    if(position3 == true)
                        chambered = true;
                    else
                        chambered = false;
                    break;
                case 4:
                    if(position4 == true)
                        chambered = true;
                    else
                        chambered = false;
                    break;
                case 5:
                    if(position5 == true)
                        chambered = true;
                    else
                        chambered = false;
                    break;
                case 6:
                    if(position6 == true)
                        chambered = true;
                    else
                        chambered = false;
                    break;
            }
            // Each step hides the current cylinder frame and shows the next index, wrapping with %
            // 6 back to frame 0, 16 ms apart. The waits are not scaled by slowMoFactor, so in slow
            // motion the rotation takes four times longer in real time.
            int incrementRef2 = 0;
            if(viewNormal == true)
            {
                foreach (GameObject cylinder in chamberFrames)
                {
                    cylinder.renderer.enabled = false;
                    
                    chamberFrames[(incrementRef2 + 1) % 6].renderer.enabled = true;
                    incrementRef2++;
                    yield return new WaitForSeconds(0.016f);
                }
            }
            else
            {
                foreach (GameObject cylinder in chamberFramesOS)
                {
                    cylinder.renderer.enabled = false;
                    
                    chamberFramesOS[(incrementRef2 + 1) % 6].renderer.enabled = true;
                    incrementRef2++;
                    yield return new WaitForSeconds(0.016f);
                }
            }
        }
        else
        {
            // With the barrel open or the hammer down, only a click plays here, and the code still
            // goes on to FireGun below.
            this.audio.PlayOneShot(emptyClick);
        }
        if(chamberSpinning == false)
        {
            StartCoroutine(FireGun());
        }
        else
        {
            int chamberRotVar;
            // Random.Range with ints excludes the maximum, giving 0 to 9. Draws of 6 to 9 fire (4
            // in 10); anything else drops the hammer on a click.
            chamberRotVar = Random.Range(0, 10);
            if(chamberRotVar > 5)
            {
                StartCoroutine(FireGun());
            }
            else
            {
                isCocked = false;
                revolvingRifle.animation.Play("HammerForward");
                this.audio.PlayOneShot(emptyClick);
            }
        }
    }
    
    public virtual IEnumerator FireGun() 
    {
        // The last round moves the hint to step 3 first. A shot that goes off sets the step again
        // after firing.
        if(ammo == 1)
        {
            TutorialStep(3);
        }
        // On the first shot with hints on, the trigger hint fades. From step 1 it jumps to step 2
        // with skipOne set, so TutorialStep(2) doesn't fade that hint straight back in.
        if(isTutorialOn == true && firstBulletFired == false)
        {
            firstBulletFired = false;
            StartCoroutine(FadeOut(TutorialTrigger));
            if(tutorialStep == 1)
            {
                skipOne = true;
                TutorialStep(2);
            }
        }
        if(isCocked == true)
        {
            // A live shot needs a loaded chamber, a closed barrel and ammo above zero; anything
            // else gives a hammer-forward click.
            if(chambered == true && chamberOut == false && ammo > 0)
            {
                // Marks the fired chamber empty, so the next time the cylinder reaches it, it
                // reads as unloaded.
                switch(chamberPosition)
                {
                    case 1:
                        position1 = false;
                        break;
                    case 2:
                        position2 = false;
                        break;
                    case 3:
                        position3 = false;
                        break;
                    case 4:
                        position4 = false;
                        break;
                    case 5:
                        position5 = false;
                        break;
                    case 6:
                        position6 = false;
                        break;
                }
                // After the decrement, UpdateClip with unlimited ammo on turns a count of 1 into 7
                // and marks every chamber loaded.
                if(ammo > 0)
                {
                    ammo -= 1;
                    spentShellsInChamber += 1;
                    UpdateClip();
                }
                // TriggerHold keeps isFiring true for 0.5 seconds, which blocks new shots, Reload
                // and barrel drags.
                StartCoroutine(TriggerHold());
                isCocked = false;
                revolvingRifle.animation.Rewind("Fire");
                revolvingRifle.animation.Play("Fire");
                if(ammo > 0)
                {
                    TutorialStep(1);
                }
                else
                {
                    TutorialStep(3);
                }
                Flash();
                // Nothing follows this wait; it only delays the end of the coroutine.
                yield return new WaitForSeconds(0.6f);
            }
            else
            {
                isCocked = false;
                revolvingRifle.animation.Play("HammerForward");
                this.audio.PlayOneShot(emptyClick);
            }
        }
        else
        {
            // Pulling the trigger with the hammer down plays only this sound.
            this.audio.PlayOneShot(closeChamberSound);
        }
    }
    
    public virtual void EjectShell() 
    {
    }
    
    /// <summary>
    /// Walks a grid of 1/8-wide, 1/16-tall texture cells. Each of eight rows is stepped across with
    /// stride 1+fast, so fast 0 gives 8 cells and fast 1 gives 4, followed by a second pass at
    /// stride 2. fast 0 makes 64 + 32 = 96 frames, each waiting animationFrameTime.
    /// </summary>
    public virtual IEnumerator ShellSpin(GameObject shell, int fast) {
        yield return new WaitForSeconds(0.02f);
        for (int i = 0; i < 8; i+=1) {
            for (int j = 0; j < 8; j = (j + 1 + fast)) {
                shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(j * 0.125f, i * -0.0625f));
                yield return new WaitForSeconds(animationFrameTime);
            }
        }
        
        for (int i = 0; i < 8; i+=1) {
            for (int j = 0; j < 8; j+=2) {
                shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(j * 0.125f, i * -0.0625f));
                yield return new WaitForSeconds(animationFrameTime);
            }
        }
    }
    
    /// <summary>
    /// Maps ammo to its indicator texture. At 1 it marks all six chambers loaded in either ammo
    /// mode, and with unlimited ammo it also sets ammo to 7. Values outside 0 to 6 leave the
    /// texture unchanged.
    /// </summary>
    public virtual void UpdateClip() 
    {
        switch(ammo)
        {
            case 0:
                clipIndicator.guiTexture.texture = (Texture)ammo0;
                break;
            case 1:
                clipIndicator.guiTexture.texture = (Texture)ammo1;
                if(unlimitedAmmo == true)
                {
                    ammo = 7;
                }
                position1 = true;
                position2 = true;
                position3 = true;
                position4 = true;
                position5 = true;
                position6 = true;
                break;
            case 2:
                clipIndicator.guiTexture.texture = (Texture)ammo2;
                break;
            case 3:
                clipIndicator.guiTexture.texture = (Texture)ammo3;
                break;
            case 4:
                clipIndicator.guiTexture.texture = (Texture)ammo4;
                break;
            case 5:
                clipIndicator.guiTexture.texture = (Texture)ammo5;
                break;
            case 6:
                clipIndicator.guiTexture.texture = (Texture)ammo6;
                break;
        }
    }
    
    /// <summary>
    /// Without the silencer, activates the muzzle flash object, sets its animationIndex to 0 and
    /// plays the loud shot. With the silencer, only the quieter sound plays.
    /// </summary>
    public virtual void Flash() 
    {
        if(silenced == false)
        {
            newMuzzleFlash.active = true;
            newMuzzleAnimationScript.animationIndex = 0;
            this.audio.PlayOneShot(gunShot);
        }
        else
        {
            this.audio.PlayOneShot(silencedGunShot);
        }
    }
    
    public virtual void EjectBullet() 
    {
    }
    
    /// <summary>
    /// Same grid walk as ShellSpin, with every row offset shifted by 0.5, eight cell heights, so it
    /// uses another band of the texture.
    /// </summary>
    public virtual IEnumerator BulletSpin(GameObject bullet, int fast) {
        yield return new WaitForSeconds(0.02f);
        for (int i = 0; i < 8; i+=1) {
            for (int j = 0; j < 8; j = (j + 1 + fast)) {
                bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(j * 0.125f, 0.5f + (i * -0.0625f)));
                yield return new WaitForSeconds(animationFrameTime);
            }
        }
        
        
        for (int i = 0; i < 8; i+=1) {
            for (int j = 0; j < 8; j+=2) {
                bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(j * 0.125f, 0.5f + (i * -0.0625f)));
                yield return new WaitForSeconds(animationFrameTime);
            }
        }
        
        
    }
    
    /// <summary>
    /// Timeline in scaled seconds: isFiring for 0.5, then slideHold for a further 0.2, 0.7 in all.
    /// </summary>
    public virtual IEnumerator TriggerHold() {
        isFiring = true;
        slideHold = true;
        yield return new WaitForSeconds(0.5f);
        isFiring = false;
        yield return new WaitForSeconds(0.2f);
        slideHold = false;
    }
    
    public virtual void CheckSlide() 
    {
    
    }
    
    public virtual void SetFilteredTexture(Texture2D newTexture) 
    {
    }
    
    /// <summary>
    /// Raycasts every held frame and acts by collider name. Each gesture records an anchor on its
    /// first contact, held in a flag that mouse-up clears, so the next press starts fresh.
    /// </summary>
    public virtual void SlideTouch() 
    {
        Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast (ray, out hit, 5)) 
        {
            if(hit.collider.name == "BarrelControl" && isFiring == false && reloading == false)
            {
                // The first contact anchors the barrel drag.
                if(barrelTouched == false)
                {
                    barrelTouched = true;
                    barrelOffset = hit.point.y;
                }
                // Example: touch at y 0.30, then drag to 0.24, gives -0.06, past -0.05, which
                // opens the barrel. With ableToOpen now false, closing needs a new press that
                // drags up by more than 0.07.
                barrelCalc = hit.point.y - barrelOffset;
                if(barrelCalc < -0.05f && ableToOpen == true && barrelOpen == false)
                {
                    ableToOpen = false;
                    chamberOut = true;
                    // Reload decides open or close from barrelOpen and sets chamberOut itself.
                    Reload();
                }
                if(barrelCalc > 0.07f && ableToOpen == true && barrelOpen == true)
                {
                    ableToOpen = false;
                    chamberOut = false;
                    Reload();
                }
            }
            // Any move below the first contact point while the barrel is open starts one spin.
            if(hit.collider.name == "SpinControl")
            {
                if(spinPositionTouched == false)
                {
                    spinPositionTouched = true;
                    spinTouch = hit.point.y;
                }
                if(hit.point.y < spinTouch && chamberSpinning == false && chamberOut == true)
                {
                    chamberSpinning = true;
                    StartCoroutine(SpinChamber());
                }
            }
            // Cocks when contact moves both left and down by more than 0.0005 world units since
            // the previous frame's point. lastSlideTouch carries over between presses.
            if(hit.collider.name == "SlideControl")
            {
                if(slideOffsetCalc == false)
                {
                    slideOffsetCalc = true;
                    originalSlideTouch = hit.point;
                }
                if(hit.point.x < lastSlideTouch.x - 0.0005f)
                {
                    if(hit.point.y < lastSlideTouch.y - 0.0005f)
                    {
                        if(isCocked == false)
                        {
                            // Marks this press as a cock; mouse-up then applies the chamber and
                            // ammo change.
                            hammerSoundHasTriggered = true;
                            isCocked = true;
                            this.audio.PlayOneShot(pullBack);
                            revolvingRifle.animation.Play("HammerBack");
                            if(chambered == true)
                            {
                                TutorialStep(2);
                            }
                            else
                            {
                                TutorialStep(3);
                            }
                        }					
                    }
                }
                lastSlideTouch = hit.point;
            }
            if(hit.collider.name == "ReloadControl")
            {
                cameraControlScript.SetNavigate(false);
                // First contact records the x anchor and which bullet hint was pressed;
                // reloadOffsetCalc keeps these fixed for the rest of the press.
                if(reloadOffsetCalc == false)
                {
                    reloadOffset = hit.point.x;
                    // The mapping is inverse: Bullet1 makes all six follow, Bullet6 only load1. If
                    // hints overlap, the later check wins.
                    if(GUIControlBullet1.guiTexture.HitTest(fingerPos))
                        bulletsToMove = 6;
                    if(GUIControlBullet2.guiTexture.HitTest(fingerPos))
                        bulletsToMove = 5;
                    if(GUIControlBullet3.guiTexture.HitTest(fingerPos))
                        bulletsToMove = 4;
                    if(GUIControlBullet4.guiTexture.HitTest(fingerPos))
                        bulletsToMove = 3;
                    if(GUIControlBullet5.guiTexture.HitTest(fingerPos))
                        bulletsToMove = 2;
                    if(GUIControlBullet6.guiTexture.HitTest(fingerPos))
                        bulletsToMove = 1;
                    reloadOffsetCalc = true;
                    slidingBullets = true;
                }
                // The camera faces the other way on the far side, so the drag direction is
                // mirrored there.
                if(viewNormal == true)
                {
                    reloadCalc = reloadReturnPosition.x + (hit.point.x - reloadOffset);
                }
                else
                {
                    reloadCalc = reloadReturnPosition.x - (hit.point.x - reloadOffset);
                }
                // Only forward drags move bullets. Pulled back past the start, they keep their
                // last position.
                if(reloadCalc >= reloadReturnPosition.x)
                {
                    // Example: start x 0.05, spacing 0.02, drag +0.07 gives reloadCalc 0.12. load1
                    // at 0.12 passes 0.108 and seats; load2 at 0.10 has not passed it yet.
                    if(bulletsToMove > 0 && load1Ready == true)
                    {
                        load1.transform.position = new Vector3(reloadCalc, 
                            load1.transform.position.y, load1.transform.position.z);
                    }
                    if(bulletsToMove > 1 && load2Ready == true)
                    {
                        load2.transform.position = new Vector3(reloadCalc - distanceBetweenBullets, 
                            load2.transform.position.y, load2.transform.position.z);
                    }
                    if(bulletsToMove > 2 && load3Ready == true)
                    {
                        load3.transform.position = new Vector3(reloadCalc - (2 * distanceBetweenBullets), 
                            load3.transform.position.y, load3.transform.position.z);
                    }
                    if(bulletsToMove > 3 && load4Ready == true)
                    {
                        load4.transform.position = new Vector3(reloadCalc - (3 * distanceBetweenBullets), 
                            load4.transform.position.y, load4.transform.position.z);
                    }
                    if(bulletsToMove > 4 && load5Ready == true)
                    {
                        load5.transform.position = new Vector3(reloadCalc - (4 * distanceBetweenBullets), 
                            load5.transform.position.y, load5.transform.position.z);
                    }
                    if(bulletsToMove > 5 && load6Ready == true)
                    {
                        load6.transform.position = new Vector3(reloadCalc - (5 * distanceBetweenBullets), 
                            load6.transform.position.y, load6.transform.position.z);
                    }
                    // Seating threshold is world x 0.108. Clearing the ready flag makes each
                    // bullet seat once. LoadFast replaces Load in slow motion, and AnimateShell
                    // applies the load after its 32 frames.
                    if(load1.transform.position.x > 0.108f && load1Ready == true)
                    {
                        load1Ready = false;
                        if(isSlowMo == true)
                        {
                            load1.animation.Rewind("LoadFast");
                            load1.animation.Play("LoadFast");
                        }
                        else
                        {
                            load1.animation.Rewind("Load");
                            load1.animation.Play("Load");
                        }
                        StartCoroutine(AnimateShell(load1, 1));
                    }
                    if(load2.transform.position.x > 0.108f && load2Ready == true)
                    {
                        load2Ready = false;
                        if(isSlowMo == true)
                        {
                            load2.animation.Rewind("LoadFast");
                            load2.animation.Play("LoadFast");
                        }
                        else
                        {
                            load2.animation.Rewind("Load");
                            load2.animation.Play("Load");
                        }
                        StartCoroutine(AnimateShell(load2, 2));
                    }
                    if(load3.transform.position.x > 0.108f && load3Ready == true)
                    {
                        load3Ready = false;
                        if(isSlowMo == true)
                        {
                            load3.animation.Rewind("LoadFast");
                            load3.animation.Play("LoadFast");
                        }
                        else
                        {
                            load3.animation.Rewind("Load");
                            load3.animation.Play("Load");
                        }
                        StartCoroutine(AnimateShell(load3, 3));
                    }
                    if(load4.transform.position.x > 0.108f && load4Ready == true)
                    {
                        load4Ready = false;
                        if(isSlowMo == true)
                        {
                            load4.animation.Rewind("LoadFast");
                            load4.animation.Play("LoadFast");
                        }
                        else
                        {
                            load4.animation.Rewind("Load");
                            load4.animation.Play("Load");
                        }
                        StartCoroutine(AnimateShell(load4, 4));
                    }
                    if(load5.transform.position.x > 0.108f && load5Ready == true)
                    {
                        load5Ready = false;
                        if(isSlowMo == true)
                        {
                            load5.animation.Rewind("LoadFast");
                            load5.animation.Play("LoadFast");
                        }
                        else
                        {
                            load5.animation.Rewind("Load");
                            load5.animation.Play("Load");
                        }
                        StartCoroutine(AnimateShell(load5, 5));
                    }
                    if(load6.transform.position.x > 0.108f && load6Ready == true)
                    {
                        load6Ready = false;
                        if(isSlowMo == true)
                        {
                            load6.animation.Rewind("LoadFast");
                            load6.animation.Play("LoadFast");
                        }
                        else
                        {
                            load6.animation.Rewind("Load");
                            load6.animation.Play("Load");
                        }
                        // Seating load6 moves the hint to step 5.
                        TutorialStep(5);
                        StartCoroutine(AnimateShell(load6, 6));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows one unload object per shell and marks the first spentShellsInChamber of them as spent
    /// with a row offset of -0.0625. It then empties every chamber, resets the loader row to six
    /// ready bullets, plays Unload and keeps unloadingShells true for one second. Counts outside 1
    /// to 6 show no branch change.
    /// </summary>
    public virtual IEnumerator UnloadShells() {
        unloadingShells = true;
        int shellCount = shellsInChamber;
        if (shellCount == 1) {
            unload1.active = true;
            unload2.active = false;
            unload3.active = false;
            unload4.active = false;
            unload5.active = false;
            unload6.active = false;
        } else if (shellCount == 2) {
            unload1.active = true;
            unload2.active = true;
            unload3.active = false;
            unload4.active = false;
            unload5.active = false;
            unload6.active = false;
        } else if (shellCount == 3) {
            unload1.active = true;
            unload2.active = true;
            unload3.active = true;
            unload4.active = false;
            unload5.active = false;
            unload6.active = false;
        } else if (shellCount == 4) {
            unload1.active = true;
            unload2.active = true;
            unload3.active = true;
            unload4.active = true;
            unload5.active = false;
            unload6.active = false;
        } else if (shellCount == 5) {
            unload1.active = true;
            unload2.active = true;
            unload3.active = true;
            unload4.active = true;
            unload5.active = true;
            unload6.active = false;
        } else if (shellCount == 6) {
            unload1.active = true;
            unload2.active = true;
            unload3.active = true;
            unload4.active = true;
            unload5.active = true;
            unload6.active = true;
        }
        unload1.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
        unload2.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
        unload3.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
        unload4.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
        unload5.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
        unload6.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
        int spentCount = spentShellsInChamber;
        if (spentCount == 1) {
            unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
        } else if (spentCount == 2) {
            unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
            unload2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
        } else if (spentCount == 3) {
            unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
            unload2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
            unload3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
        } else if (spentCount == 4) {
            unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
            unload2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
            unload3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
            unload4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
        } else if (spentCount == 5) {
            unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
            unload2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
            unload3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
            unload4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
            unload5.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
        } else if (spentCount == 6) {
            unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
            unload2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
            unload3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
            unload4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
            unload5.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
            unload6.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
        }
        // The counts are passed by value before the next lines zero them.
        StartCoroutine(UnloadShellSounds(shellsInChamber, spentShellsInChamber));
        shellsInChamber = 0;
        spentShellsInChamber = 0;
        ammo = 0;
        position1 = false;
        position2 = false;					
        position3 = false;
        position4 = false;
        position5 = false;
        position6 = false;
        load1.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
        load2.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
        load3.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
        load4.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
        load5.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
        load6.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
        load1.transform.position = reloadReturnPosition; 
        load2.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets, 0, 0); 
        load3.transform.position = reloadReturnPosition - new Vector3(2 * distanceBetweenBullets, 0, 0); 
        load4.transform.position = reloadReturnPosition - new Vector3(3 * distanceBetweenBullets, 0, 0); 
        load5.transform.position = reloadReturnPosition - new Vector3(4 * distanceBetweenBullets, 0, 0); 
        load6.transform.position = reloadReturnPosition - new Vector3(5 * distanceBetweenBullets, 0, 0); 
        load1.active = true;
        load2.active = true;
        load3.active = true;
        load4.active = true;
        load5.active = true;
        load6.active = true;
        load1Ready = true;
        load2Ready = true;
        load3Ready = true;
        load4Ready = true;
        load5Ready = true;
        load6Ready = true;
        unloadParent.animation.Play("Unload");
        clipIndicator.guiTexture.texture = ammo0;
        yield return new WaitForSeconds(1);
        unloadingShells = false;
    }
    
    /// <summary>
    /// After one second, plays one sound per shell. Spent ones come first, each a random pick of
    /// three (int Range gives 0 to 2), then full ones. Gaps are random, 0 to 0.2 for the first and
    /// 0 to 0.3 after. Example: 4 shells with 1 spent give one empty sound and three full.
    /// </summary>
    public virtual IEnumerator UnloadShellSounds(int shells, int spent) 
    {
        yield return new WaitForSeconds(1);
        float randomWaitTime = Random.Range(0, 0.2f);
        int shellReference = 0;
        for (int i = 0; i < shells; i++)
        {
            if(spent > 0)
            {
                shellReference = Random.Range(0, 3);
                switch(shellReference)
                {
                    case 0:
                        this.audio.PlayOneShot(shellEmpty);
                        break;
                    case 1:
                        this.audio.PlayOneShot(shellEmpty2);
                        break;
                    case 2:
                        this.audio.PlayOneShot(shellEmpty3);
                        break;
                }
                spent -= 1;
            }
            else
            {
                this.audio.PlayOneShot(shellFull);
            }
            yield return new WaitForSeconds(randomWaitTime);
            randomWaitTime = Random.Range(0, 0.3f);
        }
    }
    
    /// <summary>
    /// Advances the chamber 1 to 6 with wraparound even when busy. When not busy, halfSpun
    /// alternates the frame modulo between 5 and 10 on each call, then it animates at 16 ms and
    /// clicks.
    /// </summary>
    public virtual IEnumerator spinSpinSpin() {
        if (chamberPosition < 6) {
            chamberPosition += 1;
        } else {
            chamberPosition = 1;
        }
        if (!isBusy) {
            chamberSpinning = true;
            int chamberVar;
            int incrementRef4 = 0;
            if (halfSpun == true) {
                halfSpun = false;
                chamberVar = 5;
            } else {
                halfSpun = true;
                chamberVar = 10;
            }
            if (viewNormal == true) {
                foreach (GameObject cylinder in chamberFrames) {
                    cylinder.renderer.enabled = false;
                    chamberFrames[((incrementRef4 + 1) % chamberVar)].renderer.enabled = true;
                    incrementRef4++;
                    yield return new WaitForSeconds(0.016f);
                }
            } else {
                foreach (GameObject cylinder in chamberFramesOS) {
                    cylinder.renderer.enabled = false;
                    chamberFramesOS[((incrementRef4 + 1) % chamberVar)].renderer.enabled = true;
                    incrementRef4++;
                    yield return new WaitForSeconds(0.016f);
                }
            }
            
            audio.PlayOneShot(emptyClick);
            chamberSpinning = false;
        }
    }
    
    /// <summary>
    /// Int Random.Range excludes 7, so the chamber becomes 1 to 6. Six outer passes (0 to 5
    /// inclusive) each step through the second frame array, showing first-array frames
    /// (incrementRef + 1) % 5, which cycles indices 0 to 4. At the end it clears chamberSpinning,
    /// which SlideTouch set before starting.
    /// </summary>
    public virtual IEnumerator SpinChamber() {
        //Its a randomizing chamber rotation!
        chamberPosition = Random.Range(1, 7);
        audio.PlayOneShot(spinChamberSound);

        int incrementRef = 0;
        if (viewNormal == false) {
            for (float i = 0; i <= 5; i += 1) {
                foreach (GameObject cylinder in chamberFramesOS2) {
                    cylinder.renderer.enabled = false;
                    chamberFramesOS[((incrementRef + 1) % 5)].renderer.enabled = true;
                    incrementRef++;
                    yield return new WaitForSeconds(0.016f);
                    
                }
                
            }
            
        } else {
            for (float j = 0; j <= 5; j += 1) {
                foreach (GameObject cylinder in chamberFrames2) {
                    cylinder.renderer.enabled = false;
                    chamberFrames[((incrementRef + 1) % 5)].renderer.enabled = true;
                    incrementRef++;
                    yield return new WaitForSeconds(0.016f);
                    
                }
                
            }
            
        }
        
        chamberSpinning = false;
    }
    
    /// <summary>
    /// In slow motion it waits 1 * 0.25 * 2 = 0.5 scaled seconds, two real seconds at scale 0.25;
    /// otherwise one second. Then bullet sliding ends.
    /// </summary>
    public virtual IEnumerator ReloadHold() {
        if (isSlowMo == true) {
            yield return new WaitForSeconds(1 * slowMoFactor * 2);
        } else {
            yield return new WaitForSeconds(1);
        }

        slidingBullets = false;
    }
    
    /// <summary>
    /// Stores the step and sets its text even with hints off. Step 1 is the hammer hint, 2 the
    /// trigger, 3 and 5 the chamber, 4 the moving arrow; positions are viewport coordinates
    /// mirrored by viewNormal. Fades run only when hints are on, and the enabled checks keep a
    /// visible hint from fading in again.
    /// </summary>
    public virtual void TutorialStep(int newStep) 
    {
        tutorialStep = newStep;
        switch(tutorialStep)
        {
            case 1:
                tutorialText.guiTexture.texture = tutorialStep1;
                if(viewNormal == true)
                {
                    TutorialHammer.transform.position = new Vector3(0.2577751f, 0.539f, 0);
                    TutorialHammer.guiTexture.texture = slideHammer;
                }
                else
                {
                    TutorialHammer.transform.position = new Vector3(0.7563706f, 0.536f, 0);
                    TutorialHammer.guiTexture.texture = slideHammerReverse;
                }
                if(isTutorialOn == true)
                {
                    if(TutorialHammer.enabled == false)
                    {
                        StartCoroutine(FadeIn(TutorialHammer));   
                    }
                    if(TutorialChamber.enabled == true)
                    {
                        StartCoroutine(FadeOut(TutorialChamber));   
                    }
                    if(TutorialArrow.enabled == true)
                    {
                        StartCoroutine(FadeOut(TutorialArrow));   
                    }
                    if(TutorialTrigger.enabled == true)
                    {
                        StartCoroutine(FadeOut(TutorialTrigger));   
                    }
                }
            break;
            case 2:
                tutorialText.guiTexture.texture = tutorialStep2;
                if(viewNormal == true)
                {
                    TutorialTrigger.transform.position = new Vector3(0.3784671f, 0.483f, 0);
                }
                else
                {
                    TutorialTrigger.transform.position = new Vector3(0.6271608f, 0.4886f, 0);
                }
                if(isTutorialOn == true)
                {
                    if(TutorialHammer.enabled == true)
                    {
                        StartCoroutine(FadeOut(TutorialHammer));   
                    }
                    if(TutorialArrow.enabled == true)
                    {
                        StartCoroutine(FadeOut(TutorialArrow));   
                    }
                    if(TutorialChamber.enabled == true)
                    {
                        StartCoroutine(FadeOut(TutorialChamber));   
                    }
                    // skipOne suppresses the trigger fade-in once, right after FireGun fades that
                    // hint out.
                    if(skipOne == false)
                    {
                        if(TutorialTrigger.enabled == false)
                        {
                            StartCoroutine(FadeIn(TutorialTrigger));   
                        }
                    }
                    else
                    {
                        skipOne = false;
                    }
                }
            break;
            case 3:
                tutorialText.guiTexture.texture = tutorialStep3;
                if(isTutorialOn == true)
                {
                    if(TutorialHammer.enabled == true)
                    {
                        StartCoroutine(FadeOut(TutorialHammer));   
                    }
                    if(TutorialTrigger.enabled == true)
                    {
                        StartCoroutine(FadeOut(TutorialTrigger));   
                    }
                    if(TutorialChamber.enabled == false)
                    {
                        StartCoroutine(FadeIn(TutorialChamber));   
                    }
                }
            break;
            case 4:
                tutorialText.guiTexture.texture = tutorialStep4;
                // Entering step 4 always resets the arrow to its start; AnimateArrow then eases it
                // toward 0.6879.
                TutorialArrow.transform.position = new Vector3(0.2987f, 0.2426f, 0);
                arrowDestination = 0.6879f;
                if(isTutorialOn == true)
                {
                    if(TutorialArrow.enabled == false)
                    {
                        StartCoroutine(FadeIn(TutorialArrow));   
                        if(arrowAnimating == false)
                        {
                            StartCoroutine(AnimateArrow());   
                        }
                    }
                    if(TutorialHammer.enabled == true)
                    {
                        StartCoroutine(FadeOut(TutorialHammer));   
                    }
                    if(TutorialTrigger.enabled == true)
                    {
                        StartCoroutine(FadeOut(TutorialTrigger));   
                    }
                    if(TutorialChamber.enabled == true)
                    {
                        StartCoroutine(FadeOut(TutorialChamber));   
                    }
                }
            break;
            case 5:
                tutorialText.guiTexture.texture = tutorialStep5;
                if(isTutorialOn == true)
                {
                    if(TutorialArrow.enabled == true)
                    {
                        StartCoroutine(FadeOut(TutorialArrow));   
                    }
                    if(TutorialChamber.enabled == false)
                    {
                        StartCoroutine(FadeIn(TutorialChamber));   
                    }
                    if(TutorialHammer.enabled == true)
                    {
                        StartCoroutine(FadeOut(TutorialHammer));   
                    }	
                    if(TutorialTrigger.enabled == true)
                    {
                        StartCoroutine(FadeOut(TutorialTrigger));   
                    }
                }
            break;
        }
    }
    
    /// <summary>
    /// Alpha rises from 0 by 0.025 per frame to just under 0.5, about 20 frames, then is set to
    /// exactly 0.5, so hints never reach full opacity.
    /// </summary>
    public virtual IEnumerator FadeIn(GUITexture fadeIn) 
    {
        fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, 0);
        fadeIn.guiTexture.enabled = true;
        for(float i = 0; i < 0.5f; i+=0.025f)
        {
            fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, i);
            yield return null;
        }
        fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, 0.5f);
    }

    /// <summary>
    /// Fades from 0.5 over about 20 frames, disables the texture, then restores alpha 0.5 so the
    /// next enable starts from the usual value.
    /// </summary>
    public virtual IEnumerator FadeOut(GUITexture fadeOut) 
    {
        for(float i = 0.5f; i > 0; i-=0.025f)
        {
            fadeOut.color = new Color(fadeOut.color.r, fadeOut.color.g, fadeOut.color.b, i);
            yield return null;
        }
        fadeOut.guiTexture.enabled = false;
        fadeOut.color = new Color(fadeOut.color.r, fadeOut.color.g, fadeOut.color.b, 0.5f);
    }
    
    /// <summary>
    /// Resolves the camera control and muzzle scripts from components, hides the muzzle flash and
    /// parents it to the gun body. Start, Zoom, SlowMo and Flash use these references.
    /// </summary>
    public virtual void Main() 
    {
        cameraControlScript = ((RevolvingRifleCameraControl)mainCamera.GetComponent(typeof(RevolvingRifleCameraControl)));
        newMuzzleAnimationScript = ((AnimatedTextureUV)newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)));
        newMuzzleFlash.active = false;
        newMuzzleFlash.transform.parent = gunBody.transform;
    }

}
