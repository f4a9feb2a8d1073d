/*
 * Runs an interactive six-shot revolver simulator in Unity. Each frame, Update reads touch or
 * mouse input and dispatches GUITexture hit tests and raycasts against named colliders, which let
 * the user cock the hammer, drag the trigger, spin the open cylinder and slide cartridges in.
 * FixedUpdate fires or closes the cylinder when the device is shaken. A shot passes through
 * PrepFireGun, which advances chamberPosition and reads the matching positionN flag into
 * chambered, then FireGun, which spends the round, refreshes the ammo indicator and plays the
 * flash and sound. ammo, shellsInChamber, spentShellsInChamber and the six position flags are
 * shared by firing, loading (AnimateShell) and unloading (UnloadShells). Menus, zoom, side
 * switching and a five-step tutorial are coroutines paced by slowMoFactor; Start depends on the
 * GUI objects that Awake looks up.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class CDS38Constructor : MonoBehaviour {
    public bool hasBaseWeaponPack;    
    public int hammerStep = 1;
    public bool canSlideTrigger = true;
    public bool shoopDaWoop;
    /// <summary>
    /// Cleared when FireGun starts and set again only after its final wait. While it is true,
    /// releasing the touch in Update snaps the trigger and hammer back to the positions cached by
    /// cacheReturnPosition.
    /// </summary>
    public bool justFiredLol;
    public bool hammerBackZoom;
    public int tutorialStep = 1;
    public bool viewNormal = true;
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
    /// <summary>
    /// Whether the chamber that will fire next holds a live round. PrepFireGun copies it from the
    /// positionN flag of the advanced chamberPosition, and FireGun will fire only when it is true.
    /// </summary>
    public bool chambered = true;
    /// <summary>
    /// When true, UpdateClip refills ammo to 7 and marks every chamber loaded as soon as ammo drops
    /// to 1, so the count never reaches 0.
    /// </summary>
    public bool unlimitedAmmo;
    public bool regularThumbstick;
    public bool triggerPulledBack;
    public bool silenced;
    public bool slideHold;
    /// <summary>
    /// True while the hammer is back. CheckColliders and PrepFireGun set it; firing and opening or
    /// closing the cylinder clear it. FireGun with it false only plays a sound.
    /// </summary>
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
    public bool needsBump;
    public bool topLock;
    public bool spinPositionTouched;
    public bool chamberSpinning;
    /// <summary>
    /// One flag per cylinder chamber, true while that chamber holds a live round. FireGun clears
    /// the flag of the chamber it fires, AnimateShell sets flags as cartridges are loaded,
    /// UnloadShells clears all six, and Start and LimitAmmo set all six.
    /// </summary>
    public bool position1;
    public bool position2;
    public bool position3;
    public bool position4;
    public bool position5;
    public bool position6;
    public float viewDifferentOffset;
    public float viewHeightJumpOffset;
    /// <summary>
    /// Live rounds counted by the indicator. It normally stays in 0..6; Bump and unlimited mode set
    /// it to 7, which UpdateClip leaves on the indicator unchanged, so the next shot brings it back
    /// to 6.
    /// </summary>
    public int ammo = 6;
    /// <summary>
    /// shellsInChamber sets how many unload props UnloadShells shows, and spentShellsInChamber how
    /// many of those get the spent texture; both drop to 0 on unloading.
    /// </summary>
    public int shellsInChamber = 6;
    public int spentShellsInChamber;
    public int zoomDirection;
    public int zoomPivot;
    /// <summary>
    /// Holds the hammer's z angle as a boxed float. Update unboxes it with a (float) cast, so
    /// assigning any other type here would throw on the next release after a shot.
    /// </summary>
    public object hammerReturnPosition;
    public int ejectShellReference = 1;
    public int ejectBulletReference = 1;
    public float slideOffset;
    public float slideCalc;
    public float slideReturnPosition;
    public float triggerOffset;
    public float triggerCalc;
    public float localTriggerReturnPosition;
    public float triggerReturnPosition;
    public GameObject gunBody;
    public GameObject hammer;
    public GameObject trigger;
    public GameObject silencer;
    public GameObject chamber01;
    public GameObject chamber02;
    public GameObject chamber03;
    public GameObject chamber04;
    public GameObject chamber05;
    public GameObject unloadParent;
    public GameObject gunBack;
    public GameObject chamber01OS;
    public GameObject chamber02OS;
    public GameObject chamber03OS;
    public GameObject chamber04OS;
    public GameObject chamber05OS;
    /// <summary>
    /// Renderers cycled to animate the cylinder turning. Indexing wraps with % 5, so each array
    /// needs at least five entries. The OS set is the one shown from the other side and while the
    /// cylinder is open.
    /// </summary>
    public GameObject[] chamberFrames;
    public GameObject[] chamberFramesOS;
    /// <summary>
    /// 1 at normal speed and 0.25 in slow motion, the same as Time.timeScale. Coroutine waits are
    /// multiplied by it and lerp rates divided by it, which keeps their real-time speed unchanged
    /// in slow motion.
    /// </summary>
    public float slowMoFactor;
    public float inputAcceleration;
    public float myAccelerometer1;
    public float myAccelerometer2;
    public float myAccelerometer3;
    public float lastTime;
    public float topLockOffset;
    /// <summary>
    /// Delay between ShellSpin and BulletSpin frames: 0.016 at start, 0.008 in slow motion and 0.02
    /// after leaving slow motion.
    /// </summary>
    public float animationFrameTime = 0.016f;
    /// <summary>
    /// Chamber lined up to fire, 1..6. Starting at 6 means the first shot advances it to chamber 1.
    /// </summary>
    public int chamberPosition = 6;
    public Vector2 originalSlideTouch;
    public Vector3 lastSlideTouch;
    public float spinTouch;
    public Vector3 originalCameraPosition;
    public CDS38CameraControl cameraControlScript;
    public AnimatedTextureUV newMuzzleAnimationScript;
    public float speed = 5f;
    public Vector3 swipeVector = Vector3.zero;
    public float deceleration = 0.8f;
    public GameObject reloadColl;
    public GameObject load1;
    public GameObject load2;
    public GameObject load3;
    public GameObject load4;
    public GameObject load5;
    public GameObject load6;
    public GameObject newMuzzleFlash;    
    public GameObject unload1;
    public GameObject unload2;
    public GameObject unload3;
    public GameObject unload4;
    public GameObject unload5;
    public GameObject unload6;
    public float reloadOffset;
    public bool reloadOffsetCalc;
    public float reloadCalc;
    public Vector3 reloadReturnPosition;
    public float reloadReturnPositionY;
    /// <summary>
    /// Measured in Start as load1.x minus load2.x. Cartridge loadN rests at reloadReturnPosition
    /// minus (N-1) times this spacing, and dragging keeps the same spacing.
    /// </summary>
    public float distanceBetweenBullets;
    /// <summary>
    /// How many cartridges, counted from load1, one reload drag pushes. It is chosen once per drag
    /// by which GUIControl-BulletN area the press started on.
    /// </summary>
    public int bulletsToMove;
    public bool chamberOut;
    /// <summary>
    /// True while cartridge loadN is shown and can still be pushed in. SlideTouch clears it when
    /// the cartridge crosses the load line, so it is loaded only once.
    /// </summary>
    public bool load1Ready;
    public bool load2Ready;
    public bool load3Ready;
    public bool load4Ready;
    public bool load5Ready;
    public bool load6Ready;
    public GameObject reloadControlCollider;
    public Vector3 reloadColliderPosition;
    public GameObject clipFull;
    public GameObject clipEmpty;
    /// <summary>
    /// Stays false until the first mouse release after the scene loads. That release only sets it,
    /// so the touch that opened the scene never counts as input.
    /// </summary>
    public bool firstTouch;
    /// <summary>
    /// Screen position of the latest press. Every Check* hit test during that press reads it, not
    /// the current pointer position.
    /// </summary>
    private Vector3 fingerPos;
    GameObject otherSideGUI;
    GameObject topMenuGUI;
    GameObject GUISettingsButton;
    Texture2D settingsButtonActiveGUI;
    Texture2D settingsButtonInactiveGUI;
    GameObject GUIFireButton;
    Texture2D fireButtonActiveGUI;
    Texture2D fireButtonInactiveGUI;
    GameObject GUIZoomButton;
    Texture2D zoomButtonActiveGUI;
    Texture2D zoomButtonInactiveGUI;
    GameObject GUITutorialButton;
    Texture2D tutorialButtonActiveGUI;
    Texture2D tutorialButtonInactiveGUI;
    GameObject GUIControlCloseMenu;
    GameObject GUIControlReload;
    GameObject GUIControlSelectGun;
    GameObject GUIControlBullet1;
    GameObject GUIControlBullet2;
    GameObject GUIControlBullet3;
    GameObject GUIControlBullet4;
    GameObject GUIControlBullet5;
    GameObject GUIControlBullet6;
    GameObject settingsMenuGUI;
    GameObject accessoriesMenuGUI;
    GameObject slowMoGUI;
    Texture2D slowMo2DTexture;
    Texture2D fastMo2DTexture;
    GameObject unlimitedAmmoGUI;
    Texture2D unlimitedAmmoTexture;
    Texture2D limitedAmmoTexture;
    GameObject thumbstickControlGUI;
    Texture2D regularControlTexture;
    Texture2D invertedControlTexture;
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
    public bool isTutorialOn;
    public bool arrowAnimating;
    public float arrowDestination;
    public bool firstBulletFired;
    public bool skipOne;
    public GUITexture silencerAttachedGUI;
    public Texture2D silencerAttachedTexture;
    public Texture2D silencerDetachedTexture;
    public Transform cameraTransform;
    public Camera mainCamera;
    public GUITexture clipIndicator;
    public Texture2D ammoBump;
    public Texture2D ammo6;
    public Texture2D ammo5;
    public Texture2D ammo4;
    public Texture2D ammo3;
    public Texture2D ammo2;
    public Texture2D ammo1;
    public Texture2D ammo0;
    int downX;
    int downY;
    int upX;
    int upY;
    int mouseX;
    int mouseY;
    float touch1;
    float touch2;
    float touch3;


    /// <summary>
    /// Ends the analytics session on pause, allowing 120000 ms for it to be continued, and starts a
    /// session again when the app resumes.
    /// </summary>
    public virtual void OnApplicationPause(bool paused) {
        bool pausedState = true;
        if(paused == pausedState) {
            FlurryAndroid.setContinueSessionMillis(120000);
            FlurryAndroid.onEndSession();
        }
        else {
            FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
        }
    }


    /// <summary>
    /// Caches the scene's GUI objects by hierarchy path and loads the button textures from
    /// Resources. GameObject.Find returns null for missing or inactive objects, and later
    /// .guiTexture calls on a null reference would throw.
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
        GUIControlBullet1 = GameObject.Find("GUIControl/GUIControl-Bullet1");
        GUIControlBullet2 = GameObject.Find("GUIControl/GUIControl-Bullet2");
        GUIControlBullet3 = GameObject.Find("GUIControl/GUIControl-Bullet3");
        GUIControlBullet4 = GameObject.Find("GUIControl/GUIControl-Bullet4");
        GUIControlBullet5 = GameObject.Find("GUIControl/GUIControl-Bullet5");
        GUIControlBullet6 = GameObject.Find("GUIControl/GUIControl-Bullet6");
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
        return;
    }


    /// <summary>
    /// Sets up a fresh session: logs the page view, forces landscape, records the camera's home
    /// position and rest positions, and restores the saved thumbstick direction. It also starts
    /// with a full cylinder, limited ammo and normal time scale.
    /// </summary>
    public void Start () {
        FlurryAndroid.onPageView();
        FlurryAndroid.logEvent("Launched Gun - CDS38", false);
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        originalCameraPosition = mainCamera.transform.position;
        slowMoGUI.guiTexture.texture = fastMo2DTexture;
        ammo = 6;
        unlimitedAmmo = false;
        userSliding = false;
        triggerSliding = false;
        triggerPulledBack = false;
        cacheReturnPosition();
        cameraTransform = mainCamera.transform;
        isSettingsMenu = false;
        settingsMenuGUI.guiTexture.enabled = false;
        slowMoGUI.guiTexture.enabled = false;
        unlimitedAmmoGUI.guiTexture.enabled = false;
        thumbstickControlGUI.guiTexture.enabled = false;
        // PlayerPrefs.GetFloat returns 0 when the key is absent, so any value but -1, a first run
        // included, selects the regular direction.
        float thumbstickDirectionTemp = PlayerPrefs.GetFloat("thumbstickDirection");
        if(thumbstickDirectionTemp == -1f) {
            cameraControlScript.thumbstickDirection = -1f;
            thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
            regularThumbstick = false;
        }
        else {
            cameraControlScript.thumbstickDirection = 1f;
            thumbstickControlGUI.guiTexture.texture = regularControlTexture;
            regularThumbstick = true;
        }
        animationFrameTime = 0.016f;
        slowMoFactor = 1;
        chambered = true;
        // Parenting the muzzle flash to the gun body makes it follow the gun's animations.
        newMuzzleFlash.transform.parent = gunBody.transform;
        reloadReturnPosition = load1.transform.position;
        // Spacing between cartridge slots, derived from the two scene positions rather than fixed.
        // If load2 sat 0.01 left of load1, the spacing would be 0.01.
        distanceBetweenBullets = load1.transform.position.x - load2.transform.position.x;
        // All six chambers start loaded, matching ammo = 6 and shellsInChamber = 6.
        position1 = true;
        position2 = true;
        position3 = true;
        position4 = true;
        position5 = true;
        position6 = true;
        Time.timeScale = 1;
        slowMoFactor = 1;
        // Cached so Zoom can raise the reload collider by 0.09 when zooming in and put it back
        // exactly when zooming out.
        reloadColliderPosition = reloadControlCollider.transform.position;
        return;
    }


    public virtual void AnimationTest() {
        return;
    }


    /// <summary>
    /// Runs for each cartridge that SlideTouch pushes past the load line. It plays the cartridge's
    /// texture strip, then records it as loaded and updates the indicator.
    /// </summary>
    public virtual IEnumerator AnimateShell(GameObject shell, int shellRef) {
        yield return new WaitForSeconds(0);
        float _i = 0;
        // Thirty-two frames with an offset step of 0.03125 (1/32) sweep the full texture width.
        // Each wait is scaled by slowMoFactor, so the strip lasts about 0.5 s in real time at
        // either speed.
        while(_i < 32) {
            shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(_i * 0.03125f, 0));
            yield return new WaitForSeconds(0.016f * slowMoFactor);
            _i++;
        }
        // ammo and shellsInChamber are set to the cartridge's index, not incremented, because
        // cartridges enter in order. After pushing load1..load3 the count is 3.
        int refTemp = shellRef;
        if(refTemp == 1) {
            clipIndicator.texture = ammo1;
            load1.active = false;
            ammo = 1;
            shellsInChamber = 1;
            position1 = true;
        }
        else if(refTemp == 2) {
            clipIndicator.texture = ammo2;
            load2.active = false;
            ammo = 2;
            shellsInChamber = 2;
            if(position1) {
                position2 = true;
            }
            else {
                position1 = true;
            }
        }
        else if(refTemp == 3) {
            clipIndicator.texture = ammo3;
            load3.active = false;
            ammo = 3;
            shellsInChamber = 3;
            // Each branch marks the lowest empty chamber among 1..shellRef-1, or chamber shellRef
            // when those are all full. With position1 false and position2 true, loading cartridge
            // 3 sets position1.
            if(position1 == true) {
                if(position2 == true) {
                    position3 = true;
                }
                else {
                    position2 = true;
                }
            }
            else {
                position1 = true;
            }
        }
        else if(refTemp == 4) {
            clipIndicator.texture = ammo4;
            load4.active = false;
            ammo = 4;
            shellsInChamber = 4;
            if(position1 == true) {
                if(position2 == true) {
                    if(position3 == true) {
                        position4 = true;
                    }
                    else {
                        position3 = true;
                    }
                }
                else {
                    position2 = true;
                }
            }
            else {
                position1 = true;
            }
        }
        else if(refTemp == 5) {
            clipIndicator.texture = ammo5;
            load5.active = false;
            ammo = 5;
            shellsInChamber = 5;
            if(position1 == true) {
                if(position2 == true) {
                    if(position3 == true) {
                        if(position4 == true) {
                            position5 = true;
                        }
                        else {
                            position4 = true;
                        }
                    }
                    else {
                        position3 = true;
                    }
                }
                else {
                    position2 = true;
                }
            }
            else {
                position1 = true;
            }
        }
        else if(refTemp == 6) {
            clipIndicator.texture = ammo6;
            load6.active = false;
            ammo = 6;
            shellsInChamber = 6;
            if(position1 == true) {
                if(position2 == true) {
                    if(position3 == true) {
                        if(position4 == true) {
                            if(position5 == true) {
                                position6 = true;
                            }
                            else {
                                position5 = true;
                            }
                        }
                        else {
                            position4 = true;
                        }
                    }
                    else {
                        position3 = true;
                    }
                }
                else {
                    position2 = true;
                }
            }
            else {
                position1 = true;
            }
        }
        yield break;
    }


    /// <summary>
    /// Stores the hammer's resting z angle and the trigger's resting x in both local and world
    /// space. Update uses the local x to snap the trigger back after a shot, and SlideTouch uses
    /// the world x as the origin for trigger dragging.
    /// </summary>
    public virtual void cacheReturnPosition() {
        hammerReturnPosition = hammer.transform.eulerAngles.z;
        localTriggerReturnPosition = trigger.transform.localPosition.x;
        triggerReturnPosition = trigger.transform.position.x;
        return;
    }


    /// <summary>
    /// Detects a shake of the device and treats it as an action: closing the cylinder if it is
    /// open, otherwise firing.
    /// </summary>
    public void FixedUpdate () {
        // This is a low-pass filter on each axis: 10% new reading plus 90% history. With a steady
        // x of 1.0, the filtered value climbs toward 1.0 as about 1 - 0.9^n after n steps.
        myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
        myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
        myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
        // The deviation of the raw reading from its filtered history isolates sudden movement; a
        // slow tilt keeps the deltas near zero.
        float deltaX = Input.acceleration.x - myAccelerometer1;
        float deltaY = Input.acceleration.y - myAccelerometer2;
        float deltaZ = Input.acceleration.z - myAccelerometer3;
        float shakeMagnitude = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
        // The shake threshold is 2.2 in acceleration units. A jolt reading (2.5, 0, 0) against a
        // filtered value near zero gives a magnitude of about 2.5 and triggers.
        if(shakeMagnitude >= 2.2f) {
            if(Time.time > lastTime + 0.5f) {
                // With the cylinder open a shake calls Reload, which closes it; otherwise it
                // fires, but only when no shot or menu toggle is running.
                if(chamberOut == true) {
                    Reload();
                }
                else {
                    if(isFiring == false) {
                        if(isBusy == false) {
                            FireFromButton();
                        }
                    }
                }
                // The 0.5 s cooldown restarts on any accepted shake, even when the busy or firing
                // guards skipped the shot.
                lastTime = Time.time;
            }
        }
        return;
    }


    /// <summary>
    /// Per-frame input hub. It unloads shells when the open gun is tipped, eases the camera toward
    /// its target, handles the Escape and Menu keys, dispatches hit tests on press, finishes drags
    /// on release and feeds held touches to SlideTouch.
    /// </summary>
    public void Update () {
        bool expectedSliding = true;
        // Tipping the open gun muzzle-up dumps the shells: portrait upside down in the normal
        // view, portrait in the reversed view. slidingBullets blocks this during a reload drag and
        // for ReloadHold's delay after it ends.
        if((chamberOut == true && unloadingShells == false) && shellsInChamber > 0) {
            if(Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown && viewNormal && slidingBullets == false) {
                StartCoroutine(UnloadShells());
            }
            if(Input.deviceOrientation == DeviceOrientation.Portrait && viewNormal != true && slidingBullets == false) {
                StartCoroutine(UnloadShells());
            }
        }
        // The camera eases toward the home position plus the side and height offsets at 25 *
        // deltaTime / slowMoFactor per frame, 40% of the gap at 0.016 s frames. The check leaves
        // out the height offset, so easing keeps running while that offset is non-zero.
        if(zoomedIn != true) {
            if(mainCamera.transform.position != originalCameraPosition + new Vector3(0, 0, viewDifferentOffset)) {
                cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
            }
        }
        else {
            // When zoomed in, only depth is eased here; x and y are left to the Zoom coroutine's
            // own lerp.
            if(mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset) {
                float z = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
                Vector3 cameraPosition = cameraTransform.position;
                cameraPosition.z = z;
                cameraTransform.position = cameraPosition;
            }
        }
        // Escape returns to gun selection through the Loading scene, which reads its target from
        // PlayerPrefs "LoadLevel". Time.timeScale is reset first so slow motion does not carry
        // over into the next scene.
        if(Input.GetKeyUp(KeyCode.Escape) && firstTouch) {
            Time.timeScale = 1;
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }
        if(Input.GetKeyUp(KeyCode.Menu) && firstTouch) {
            audio.PlayOneShot(menuSound1);
            StartCoroutine(ToggleSettings());
        }
        // A new press saves fingerPos and runs the hit tests for the current screen. With the menu
        // closed these are the gun controls; colliders are not raycast while zoomed in.
        if(Input.GetMouseButtonDown(0) && firstTouch) {
            downX = (int)Input.mousePosition.x;
            downY = (int)Input.mousePosition.y;
            fingerPos = Input.mousePosition;
            if(isSettingsMenu == false) {
                CheckTutorial();
                CheckOtherSide();
                CheckZoom();
                CheckSettings();
                CheckFireButton();
                CheckReloadButton();
                if(zoomedIn != true)CheckColliders();
            }
            else {
                // Accessories and settings are separate panels sharing the settings state, so a
                // press is tested only against the controls of the panel that is showing.
                if(isAccessoriesMenu) {
                    CheckSilencer();
                    CheckSettings();
                    CheckCloseSettings();
                    CheckBackToGunSelection();
                }
                else {
                    CheckSlowMo();
                    CheckLimitedAmmo();
                    CheckThumbstick();
                    CheckCloseSettings();
                    CheckSettings();
                    CheckBackToGunSelection();
                }
            }
        }
        // Release ends any trigger, reload or spin drag, resets the fire button texture and lets
        // the camera navigate again.
        if(Input.GetMouseButtonUp(0)) {
            if(firstTouch) {
                upX = (int)Input.mousePosition.x;
                upY = (int)Input.mousePosition.y;
                cameraControlScript.SetNavigate(true);
                GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
                if(isSettingsMenu == false) {
                    if(userSliding == expectedSliding) {
                        // Release volume scales with how far the slide was pulled: -slideCalc
                        // clamped to 0..0.08 and divided by 0.08. A slideCalc of -0.04 plays at
                        // volume 0.5.
                        float volume = -slideCalc;
                        volume = Mathf.Clamp(volume, 0, 0.08f);
                        volume = volume / 0.08f;
                        userSliding = false;
                        audio.PlayOneShot(letGo, volume);
                        topLock = false;
                        topLockOffset = 0;
                        // If the hammer was drawn during this slide, releasing it counts as
                        // chambering a round: one round is used, or chambered is cleared when none
                        // are left.
                        if(hammerSoundHasTriggered == true) {
                            if(ammo == 0) {
                                chambered = false;
                            }
                            if(ammo > 0) {
                                chambered = true;
                                ammo--;
                                UpdateClip();
                            }
                        }
                        hammerSoundHasTriggered = false;
                        slideOffsetCalc = false;
                        originalSlideTouch = Vector2.zero;
                    }
                    if(slidingTrigger == true) {
                        triggerOffsetCalc = false;
                        triggerPulledBack = false;
                        slidingTrigger = false;
                    }
                    // ReloadHold keeps slidingBullets true for about a second after release, so
                    // tipping the device right after a reload drag does not dump the shells.
                    reloadOffsetCalc = false;
                    StartCoroutine(ReloadHold());
                    spinPositionTouched = false;
                    // Any cartridge not yet pushed in springs back to its rest slot, keeping the
                    // spacing the drag used.
                    if(load1Ready) {
                        load1.transform.position = reloadReturnPosition;
                    }
                    if(load2Ready) {
                        load2.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets, 0, 0);
                    }
                    if(load3Ready) {
                        load3.transform.position = reloadReturnPosition - new Vector3(2 * distanceBetweenBullets, 0, 0);
                    }
                    if(load4Ready) {
                        load4.transform.position = reloadReturnPosition - new Vector3(3 * distanceBetweenBullets, 0, 0);
                    }
                    if(load5Ready) {
                        load5.transform.position = reloadReturnPosition - new Vector3(4 * distanceBetweenBullets, 0, 0);
                    }
                    if(load6Ready) {
                        load6.transform.position = reloadReturnPosition - new Vector3(5 * distanceBetweenBullets, 0, 0);
                    }
                }
                // After a completed shot, the trigger and hammer are snapped back to their cached
                // rest positions.
                if(justFiredLol) {
                    Vector3 triggerPosition = trigger.transform.localPosition;
                    triggerPosition.x = localTriggerReturnPosition;
                    trigger.transform.localPosition = triggerPosition;
                    object _pos = hammerReturnPosition;
                    Vector3 hammerAngles = hammer.transform.localEulerAngles;
                    hammerAngles.z = (float)_pos;
                    hammer.transform.localEulerAngles = hammerAngles;
                }
                // Re-arming here means each trigger pull needs a fresh touch, because SlideTouch
                // clears this flag once a pull fires.
                canSlideTrigger = true;
            }
            else {
                // Only the very first release reaches here, and it merely enables input.
                firstTouch = true;
            }
        }
        // While held, SlideTouch runs every frame so dragged parts follow the finger; it is
        // skipped while a menu is open.
        if(Input.GetMouseButton(0) && firstTouch) {
            mouseX = (int)Input.mousePosition.x;
            mouseY = (int)Input.mousePosition.y;
            if(isSettingsMenu == false) {
                SlideTouch();
            }
        }
        return;
    }


    /// <summary>
    /// Leaves the simulator the same way the Escape key does.
    /// </summary>
    public virtual void CheckBackToGunSelection() {
        if(GUIControlSelectGun.guiTexture.HitTest(fingerPos)) {
            Time.timeScale = 1;
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }
        return;
    }


    /// <summary>
    /// The zooming guard keeps a second Zoom coroutine from starting while one is still changing
    /// the field of view.
    /// </summary>
    public virtual void CheckZoom() {
        if(GUIZoomButton.guiTexture.HitTest(fingerPos)) {
            if(zooming != true) {
                StartCoroutine(Zoom());
                cameraControlScript.SetNavigate(false);
            }
        }
        return;
    }


    /// <summary>
    /// Steps through three views. Normal (FOV 18.25) goes to zoomed in (9.175). Zoomed in goes to
    /// zoomed out (27.75) when silenced, or back to normal otherwise. Zoomed out goes to normal.
    /// Each step waits 0.016 * slowMoFactor, so real duration is the same at either speed.
    /// </summary>
    public virtual IEnumerator Zoom() {
        // From zoomed out, FOV steps down from 27.75 by 1 while above 19 (nine steps), then
        // settles at 18.25. zoomedIn is already false here, so the result is the normal view.
        if(zoomedOut == true) {
            zooming = true;
            zoomedOut = false;
            cameraControlScript.zoomedOut = false;
            GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
            if(silenced == true)cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
            float _i = 27.75f;
            while(_i > 19) {
                mainCamera.fieldOfView = _i;
                cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(1, 0, 0), Time.deltaTime * 25 / slowMoFactor);
                yield return new WaitForSeconds(0.016f * slowMoFactor);
                _i--;
            }
            mainCamera.fieldOfView = 18.25f;
            zooming = false;
        }
        else {
            if(zoomedIn == true) {
                // The silenced gun leaves zoomed in for the wider zoomed-out view. FOV climbs from
                // 9 to 26 in 18 steps, then settles at 27.75.
                if(silenced == true) {
                    zooming = true;
                    zoomedIn = false;
                    zoomedOut = true;
                    cameraControlScript.zoomedIn = false;
                    cameraControlScript.zoomedOut = true;
                    cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
                    GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
                    float _i = 9;
                    while(_i < 27) {
                        mainCamera.fieldOfView = _i;
                        cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, 0, 0), Time.deltaTime * 25 / slowMoFactor);
                        yield return new WaitForSeconds(0.016f * slowMoFactor);
                        _i++;
                    }
                    mainCamera.fieldOfView = 27.75f;
                    zooming = false;
                }
                else {
                    // The unsilenced gun leaves zoomed in for the normal view and puts the reload
                    // collider back where Start found it.
                    zooming = true;
                    zoomedIn = false;
                    cameraControlScript.zoomedIn = false;
                    cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
                    GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
                    float _i = 9;
                    while(_i < 18) {
                        mainCamera.fieldOfView = _i;
                        yield return new WaitForSeconds(0.016f * slowMoFactor);
                        _i++;
                    }
                    mainCamera.fieldOfView = 18.25f;
                    reloadControlCollider.transform.position = reloadColliderPosition;
                    zooming = false;
                }
            }
            else {
                // Zooming in switches the tutorial off before anything else.
                if(isTutorialOn)ToggleTutorialObjects();
                zooming = true;
                zoomedIn = true;
                cameraControlScript.zoomedIn = true;
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
                GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
                // FOV steps from 18.2 down by 1 while above 10 (18.2, 17.2 … 10.2, nine steps),
                // then settles at 9.175.
                float _i = 18.2f;
                while(_i > 10) {
                    mainCamera.fieldOfView = _i;
                    cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, 0.0263364f, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
                    yield return new WaitForSeconds(0.016f * slowMoFactor);
                    _i--;
                }
                mainCamera.fieldOfView = 9.175f;
                // The reload collider is raised by 0.09 while zoomed in; the zoom-out branch
                // restores it from reloadColliderPosition.
                reloadControlCollider.transform.position = reloadColliderPosition + new Vector3(0, 0.09f, 0);
                zooming = false;
            }
        }
        yield break;
    }


    /// <summary>
    /// Moves straight from the normal view to the zoomed-out view when a silencer is attached
    /// without zooming. FOV climbs from 18.25 in nine steps, then settles at 27.75.
    /// </summary>
    public virtual IEnumerator SilencerZoom() {
        zooming = true;
        zoomedIn = false;
        zoomedOut = true;
        cameraControlScript.zoomedIn = false;
        cameraControlScript.zoomedOut = true;
        cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
        float _i = 18.25f;
        while(_i < 27) {
            mainCamera.fieldOfView = _i;
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, 0, 0), Time.deltaTime * 25);
            yield return new WaitForSeconds(0.016f * slowMoFactor);
            _i++;
        }
        mainCamera.fieldOfView = 27.75f;
        zooming = false;
        yield break;
    }


    public virtual void CheckSlowMo() {
        if(slowMoGUI.guiTexture.HitTest(fingerPos)) {
            SlowMo();
            cameraControlScript.SetNavigate(false);
        }
        return;
    }


    /// <summary>
    /// Toggles slow motion. Time.timeScale and slowMoFactor change together (0.25 or 1) so that
    /// scaled waits and lerps keep their real-time pace. Audio pitch, the muzzle and touch-pad
    /// scripts, camera speed and animationFrameTime are switched with them.
    /// </summary>
    public virtual void SlowMo() {
        if(isSlowMo == true) {
            audio.PlayOneShot(menuSound1);
            isSlowMo = false;
            newMuzzleAnimationScript.isSlowMo = false;
            cameraControlScript.moveTouchPad.slowMoFactor = 1;
            slowMoGUI.guiTexture.texture = fastMo2DTexture;
            audio.pitch = 1;
            Time.timeScale = 1;
            slowMoFactor = 1;
            cameraControlScript.speed = 1;
            // Leaving slow motion sets 0.02, not the 0.016 that Start used, so ShellSpin and
            // BulletSpin frames run slightly slower afterwards.
            animationFrameTime = 0.02f;
        }
        else {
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
        return;
    }


    public virtual void CheckLimitedAmmo() {
        if(unlimitedAmmoGUI.guiTexture.HitTest(fingerPos)) {
            LimitAmmo();
            cameraControlScript.SetNavigate(false);
        }
        return;
    }


    /// <summary>
    /// Toggles unlimited ammo. Turning it on also refills to six rounds with every chamber marked
    /// loaded. Turning it off keeps the current count.
    /// </summary>
    public virtual void LimitAmmo() {
        if(unlimitedAmmo) {
            audio.PlayOneShot(menuSound1);
            unlimitedAmmo = false;
            unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture;
        }
        else {
            audio.PlayOneShot(menuSound2);
            unlimitedAmmo = true;
            unlimitedAmmoGUI.guiTexture.texture = unlimitedAmmoTexture;
            ammo = 6;
            position1 = true;
            position2 = true;
            position3 = true;
            position4 = true;
            position5 = true;
            position6 = true;
            UpdateClip();
        }
        return;
    }


    public virtual void CheckThumbstick() {
        if(thumbstickControlGUI.guiTexture.HitTest(fingerPos)) {
            SetThumbstick();
            cameraControlScript.SetNavigate(false);
        }
        return;
    }


    /// <summary>
    /// Flips the camera thumbstick direction and saves it to PlayerPrefs, where Start reads it back
    /// on the next load.
    /// </summary>
    public virtual void SetThumbstick() {
        if(regularThumbstick == true) {
            audio.PlayOneShot(menuSound1);
            regularThumbstick = false;
            PlayerPrefs.SetFloat("thumbstickDirection", -1f);
            cameraControlScript.thumbstickDirection = -1f;
            thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
        }
        else {
            audio.PlayOneShot(menuSound2);
            regularThumbstick = true;
            PlayerPrefs.SetFloat("thumbstickDirection", 1f);
            cameraControlScript.thumbstickDirection = 1f;
            thumbstickControlGUI.guiTexture.texture = regularControlTexture;
        }
        return;
    }


    public virtual void CheckAccessories() {
        return;
    }


    /// <summary>
    /// Swaps the settings panel for the accessories panel. isAccessoriesMenu makes Update route
    /// presses to the accessory checks instead of the settings ones.
    /// </summary>
    public virtual void ChooseAccessories() {
        isAccessoriesMenu = true;
        audio.PlayOneShot(menuSound2);
        settingsMenuGUI.guiTexture.enabled = false;
        slowMoGUI.guiTexture.enabled = false;
        unlimitedAmmoGUI.guiTexture.enabled = false;
        thumbstickControlGUI.guiTexture.enabled = false;
        accessoriesMenuGUI.guiTexture.enabled = true;
        silencerAttachedGUI.guiTexture.enabled = true;
        return;
    }


    public virtual void CheckSilencer() {
        return;
    }


    /// <summary>
    /// Attaching or removing the silencer also changes the view. A silenced gun ends up in the
    /// zoomed-out view, and removing the silencer returns from zoomed out to normal.
    /// </summary>
    public virtual void ToggleSilencer() {
        if(silenced == true) {
            silenced = false;
            cameraControlScript.silenced = false;
            audio.PlayOneShot(menuSound1);
            silencerAttachedGUI.texture = silencerDetachedTexture;
            silencer.active = false;
            // From the normal view the camera eases back to its home position. From zoomed out,
            // Zoom takes the zoomed-out branch and returns to normal.
            if(zoomedIn != true && zoomedOut != true) {
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
                StartCoroutine(ReturnCamera());
            }
            if(zoomedOut == true) {
                StartCoroutine(Zoom());
            }
        }
        else {
            // silenced is set before Zoom starts because Zoom reads it in its first frame; from
            // zoomed in, the silenced branch then moves to the zoomed-out view.
            silenced = true;
            cameraControlScript.silenced = true;
            audio.PlayOneShot(menuSound2);
            silencerAttachedGUI.texture = silencerAttachedTexture;
            silencer.active = true;
            // From the normal view SilencerZoom moves straight to zoomed out.
            if(zoomedIn != true && zoomedOut != true)StartCoroutine(SilencerZoom());
            if(zoomedIn == true) {
                StartCoroutine(Zoom());
            }
        }
        return;
    }


    /// <summary>
    /// Eases the camera to its home position over 31 steps. The side and height offsets are not
    /// included.
    /// </summary>
    public virtual IEnumerator ReturnCamera() {
        int _i = 1;
        while(_i < 32) {
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
            yield return new WaitForSeconds(0.016f * slowMoFactor);
            _i++;
        }
        yield break;
    }


    public virtual void CheckOtherSide() {
        if(otherSideGUI.guiTexture.HitTest(fingerPos)) {
            if(movingToOtherSide != true)StartCoroutine(ToggleOtherSide());
        }
        return;
    }


    /// <summary>
    /// Moves the camera around the gun in two phases. First it sets an intermediate offset and
    /// height jump so Update eases partway, then swaps the front and back renderers, turns the
    /// camera 180 degrees and sets the final offset. movingToOtherSide blocks re-entry and chamber
    /// spinning until the move is done.
    /// </summary>
    public virtual IEnumerator ToggleOtherSide() {
        movingToOtherSide = true;
        if(viewNormal) {
            viewNormal = false;
            viewDifferentOffset = 1.62f;
            viewHeightJumpOffset = 0.175f;
            yield return new WaitForSeconds(0.25f * slowMoFactor);
            // After the 0.25 s real-time pause the back model is shown instead of the body, and
            // the cylinder switches to its other-side frames.
            gunBack.renderer.enabled = true;
            foreach(GameObject _item in chamberFrames) {
                _item.renderer.enabled = false;
            }
            foreach(GameObject _item2 in chamberFramesOS) {
                _item2.renderer.enabled = true;
            }
            gunBody.renderer.enabled = false;
            if(isTutorialOn)TutorialStep(tutorialStep);
            unloadParent.transform.localPosition = new Vector3(-1.1f, -0.7f, 0.7f);
            Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
            cameraAngles.y = 180;
            mainCamera.transform.localEulerAngles = cameraAngles;
            // Final depth offset for the reversed view; Update's lerp carries the camera there.
            viewDifferentOffset = 3.281828f;
            viewHeightJumpOffset = 0;
            // This wait is not scaled by slowMoFactor, so in slow motion the lock lasts four times
            // longer in real time.
            yield return new WaitForSeconds(0.2f);
            movingToOtherSide = false;
        }
        else {
            viewNormal = true;
            viewDifferentOffset = 1.62f;
            viewHeightJumpOffset = 0.175f;
            yield return new WaitForSeconds(0.25f * slowMoFactor);
            // While the cylinder is open the other-side frames must stay visible, so the front
            // frames are restored only with the cylinder closed.
            if(chamberOut != true) {
                foreach(GameObject _item3 in chamberFrames) {
                    _item3.renderer.enabled = true;
                }
                foreach(GameObject _item4 in chamberFramesOS) {
                    _item4.renderer.enabled = false;
                }
            }
            gunBack.renderer.enabled = false;
            gunBody.renderer.enabled = true;
            if(isTutorialOn)TutorialStep(tutorialStep);
            // The unload parent has a different local position for each side; the first branch
            // uses (-1.1, -0.7, 0.7).
            unloadParent.transform.localPosition = new Vector3(-0.217f, -0.666f, 0f);
            Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
            cameraAngles.y = 0;
            mainCamera.transform.localEulerAngles = cameraAngles;
            viewDifferentOffset = 0;
            viewHeightJumpOffset = 0;
            yield return new WaitForSeconds(0.2f);
            movingToOtherSide = false;
        }
        yield break;
    }


    public virtual void CheckSettings() {
        if(GUISettingsButton.guiTexture.HitTest(fingerPos)) {
            if(isSettingsMenu != true) {
                if(isBusy != true)StartCoroutine(ToggleSettings());
            }
        }
        return;
    }


    /// <summary>
    /// Opens or closes the settings panel. isBusy is set before the first yield, so checks later in
    /// the same Update, and firing, cannot start a second toggle; it is released one frame later.
    /// </summary>
    public virtual IEnumerator ToggleSettings() {
        isBusy = true;
        if(isSettingsMenu == true) {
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
        else {
            audio.PlayOneShot(menuSound2);
            isSettingsMenu = true;
            GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
            settingsMenuGUI.guiTexture.enabled = true;
            slowMoGUI.guiTexture.enabled = true;
            unlimitedAmmoGUI.guiTexture.enabled = true;
            thumbstickControlGUI.guiTexture.enabled = true;
            otherSideGUI.guiTexture.enabled = false;
            topMenuGUI.guiTexture.enabled = true;
            // Opening the settings also switches the tutorial hints off.
            if(isTutorialOn == true)ToggleTutorialObjects();
        }
        yield return null;
        isBusy = false;
        yield break;
    }


    public virtual void CheckCloseSettings() {
        // && binds tighter than ||, so this reads: menu open and the press is outside the panel
        // and not on select-gun, or the press is on the close control. A press on the close button
        // toggles even when the menu is closed.
        if((settingsMenuGUI.guiTexture.HitTest(fingerPos) != true && isSettingsMenu) && GUIControlSelectGun.guiTexture.HitTest(fingerPos) != true || GUIControlCloseMenu.guiTexture.HitTest(fingerPos)) {
            StartCoroutine(ToggleSettings());
        }
        return;
    }


    public virtual void CheckTutorial() {
        if(GUITutorialButton.guiTexture.HitTest(fingerPos)) {
            ToggleTutorialObjects();
        }
        return;
    }


    /// <summary>
    /// Switches the tutorial on or off. Switching on first returns to normal speed and away from
    /// zoom, then shows the current step. Switching off hides the text and arrow and fades out
    /// every hint that is visible.
    /// </summary>
    public virtual void ToggleTutorialObjects() {
        if(isTutorialOn != true) {
            if(isSlowMo == true)SlowMo();
            GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
            isTutorialOn = true;
            tutorialText.enabled = true;
            // Leaving zoom depends on the silencer. An unsilenced zoomed-in view zooms back to
            // normal; a silenced zoomed-out view removes the silencer, which also returns to
            // normal; a silenced zoomed-in view runs Zoom, whose silenced branch goes to zoomed
            // out.
            if(silenced == false) {
                if(zoomedIn == true)StartCoroutine(Zoom());
            }
            else {
                if(zoomedOut)ToggleSilencer();
                else {
                    if(zoomedIn == true)StartCoroutine(Zoom());
                }
            }
            TutorialStep(tutorialStep);
        }
        else {
            isTutorialOn = false;
            tutorialText.guiTexture.enabled = false;
            TutorialArrow.guiTexture.enabled = false;
            GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
            if(TutorialTrigger.guiTexture.enabled)StartCoroutine(FadeOut(TutorialTrigger));
            if(TutorialChamber.guiTexture.enabled)StartCoroutine(FadeOut(TutorialChamber));
            if(TutorialHammer.guiTexture.enabled)StartCoroutine(FadeOut(TutorialHammer));
            if(TutorialArrow.guiTexture.enabled)StartCoroutine(FadeOut(TutorialArrow));
        }
        return;
    }


    /// <summary>
    /// Slides the tutorial arrow toward arrowDestination for as long as step 4 is shown and the
    /// tutorial is on. arrowAnimating keeps TutorialStep from starting a second copy.
    /// </summary>
    public virtual IEnumerator AnimateArrow() {
        TutorialArrow.enabled = true;
        Transform arrowTransform = TutorialArrow.transform;
        arrowAnimating = true;
        while(tutorialStep == 4 && isTutorialOn == true) {
            // Exponential easing in x at 4 * deltaTime / slowMoFactor per frame. With 0.016 s
            // frames, each frame covers about 6% of the remaining distance.
            float x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
            Vector3 arrowPosition = arrowTransform.position;
            arrowPosition.x = x;
            arrowTransform.position = arrowPosition;
            yield return new WaitForSeconds(0.016f);
        }
        arrowAnimating = false;
        yield break;
    }


    public virtual void CheckFireButton() {
        if(GUIFireButton.guiTexture.HitTest(fingerPos)) {
            if(isBusy != true && isFiring != true) {
                FireFromButton();
                cameraControlScript.SetNavigate(false);
            }
            // The button lights up even when a shot is refused as busy; Update resets its texture
            // on release.
            GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
        }
        return;
    }


    /// <summary>
    /// Shared by the fire button and the shake gesture, so both get the same busy and firing
    /// guards.
    /// </summary>
    public virtual void FireFromButton() {
        if(isBusy != true && isFiring != true)StartCoroutine(PrepFireGun());
        return;
    }


    /// <summary>
    /// A press on the reload control toggles the cylinder, or, when needsBump is set, performs one
    /// bump instead and clears the flag.
    /// </summary>
    public virtual void CheckReloadButton() {
        if(GUIControlReload.guiTexture.HitTest(fingerPos)) {
            if(needsBump != true) {
                cameraControlScript.SetNavigate(false);
                Reload();
            }
            else {
                needsBump = false;
                Bump();
            }
        }
        return;
    }


    /// <summary>
    /// Swaps the cylinder frames for the other-side set across two frames when in the normal view,
    /// then enables the reload collider so cartridges can be dragged.
    /// </summary>
    public virtual IEnumerator HideChamber() {
        if(viewNormal) {
            foreach(GameObject _item5 in chamberFrames) {
                _item5.renderer.enabled = false;
            }
            yield return null;
            foreach(GameObject _item6 in chamberFramesOS) {
                _item6.renderer.enabled = true;
            }
        }
        reloadColl.active = true;
        yield break;
    }


    /// <summary>
    /// Waits 0.2 s in real time, then restores the front cylinder frames and disables the reload
    /// collider.
    /// </summary>
    public virtual IEnumerator ShowChamber() {
        if(viewNormal) {
            yield return new WaitForSeconds(0.2f * slowMoFactor);
            foreach(GameObject _item7 in chamberFrames) {
                _item7.renderer.enabled = true;
            }
            yield return null;
            foreach(GameObject _item8 in chamberFramesOS) {
                _item8.renderer.enabled = false;
            }
        }
        reloadColl.active = false;
        yield break;
    }


    /// <summary>
    /// Opens or closes the cylinder. Nothing happens while a shot is in progress. Either way the
    /// hammer is decocked and the matching tutorial step shown.
    /// </summary>
    public virtual void Reload() {
        if(isFiring != true) {
            if(chamberOut == true) {
                // Closing leads the tutorial to step 3 (reload) when empty, otherwise back to step
                // 1.
                if(ammo == 0)TutorialStep(3);
                else TutorialStep(1);
                audio.PlayOneShot(closeChamberSound);
                chamberOut = false;
                isCocked = false;
                if(ammo > 0)chambered = true;
                if(isSlowMo != true)gunBody.animation.Play("CloseChamber");
                else gunBody.animation.Play("CloseFast");
                // Cartridges left in the loading tray are hidden and their texture strips rewound,
                // so the next opening shows fresh cartridges.
                load1.active = false;
                load2.active = false;
                load3.active = false;
                load4.active = false;
                load5.active = false;
                load6.active = false;
                load1.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
                load2.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
                load3.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
                load4.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
                load5.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
                load6.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
                StartCoroutine(ShowChamber());
            }
            else {
                if(ammo < 6)TutorialStep(4);
                else TutorialStep(5);
                // Opening resets every cartridge to its rest slot before any are shown, so an
                // earlier drag cannot leave one out of place.
                load1.transform.position = reloadReturnPosition;
                load2.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets, 0, 0);
                load3.transform.position = reloadReturnPosition - new Vector3(2 * distanceBetweenBullets, 0, 0);
                load4.transform.position = reloadReturnPosition - new Vector3(3 * distanceBetweenBullets, 0, 0);
                load5.transform.position = reloadReturnPosition - new Vector3(4 * distanceBetweenBullets, 0, 0);
                load6.transform.position = reloadReturnPosition - new Vector3(5 * distanceBetweenBullets, 0, 0);
                audio.PlayOneShot(openChamberSound);
                chamberOut = true;
                isCocked = false;
                if(isSlowMo != true)gunBody.animation.Play("OpenChamber");
                else gunBody.animation.Play("OpenFast");
                StartCoroutine(HideChamber());
                // Shows the cartridges for chambers beyond the current count, ammo + 1 to 6. With
                // ammo 2, load3..load6 appear and are ready; with 6 (or 7) none appear.
                switch (ammo) {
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
            }
        }
        return;
    }


    /// <summary>
    /// Forces the count to 7 while the indicator shows six rounds. Rewind restarts the bump clip
    /// even if it is still playing; the top-lock variant is chosen by topLock.
    /// </summary>
    public virtual void Bump() {
        ammo = 7;
        audio.PlayOneShot(reload3);
        clipIndicator.texture = ammo6;
        if(topLock != true) {
            gunBody.animation.Rewind("Bump");
            gunBody.animation.Play("Bump");
        }
        else {
            gunBody.animation.Rewind("BumpToplock");
            gunBody.animation.Play("BumpToplock");
        }
        return;
    }


    /// <summary>
    /// Raycasts up to 5 units from the press point. A hit on SlideControl toggles the hammer
    /// between cocked and decocked, blocked while a shot is in progress.
    /// </summary>
    public virtual void CheckColliders() {
        if(isFiring != true) {
            Ray _ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = new RaycastHit();
            if(Physics.Raycast(_ray, out hit, 5)) {
                if(hit.collider.name == "SlideControl") {
                    if(isCocked != true) {
                        // hammerSoundHasTriggered lets Update's release handling treat this drag
                        // as having drawn the hammer.
                        hammerSoundHasTriggered = true;
                        isCocked = true;
                        hammerBackZoom = true;
                        audio.PlayOneShot(pullBack);
                        gunBody.animation.Play("HammerBack");
                        // Cocking with a live round shows tutorial step 2 (pull the trigger),
                        // otherwise step 3 (reload).
                        if(chambered == true)TutorialStep(2);
                        else TutorialStep(3);
                    }
                    else {
                        hammerSoundHasTriggered = false;
                        isCocked = false;
                        hammerBackZoom = false;
                        audio.PlayOneShot(pullBack);
                        gunBody.animation.Play("HammerForward");
                    }
                }
            }
        }
        return;
    }


    /// <summary>
    /// Prepares a shot, then starts FireGun. With the cylinder closed it advances to the next
    /// chamber, cocks if needed, reads that chamber's load state and animates the cylinder turning,
    /// so the shot is delayed by one 0.016 s wait per frame. With the cylinder open it only cocks.
    /// </summary>
    public virtual IEnumerator PrepFireGun() {
        if(chamberOut != true) {
            // Advances within 1..6 with wraparound: 3 becomes 4, and 6 becomes (6 % 6) + 1 = 1.
            chamberPosition = (chamberPosition % 6) + 1;
            if(isCocked != true) {
                // The hammer animation is skipped while the trigger is being dragged, because
                // SlideTouch already moves the hammer with the finger.
                if(slidingTrigger != true)gunBody.animation.Play("HammerBack");
                isCocked = true;
            }
            // chambered mirrors the position flag of the chamber just lined up. A value outside
            // 1..6 would leave it unchanged.
            int chamber = chamberPosition;
            if(chamber == 1) {
                if(position1 == true)chambered = true;
                else chambered = false;
            }
            else {
                if(chamber == 2) {
                    if(position2 == true)chambered = true;
                    else chambered = false;
                }
                else {
                    if(chamber == 3) {
                        if(position3 == true)chambered = true;
                        else chambered = false;
                    }
                    else {
                        if(chamber == 4) {
                            if(position4 == true)chambered = true;
                            else chambered = false;
                        }
                        else {
                            if(chamber == 5) {
                                if(position5 == true)chambered = true;
                                else chambered = false;
                            }
                            else {
                                if(chamber == 6) {
                                    if(position6 == true)chambered = true;
                                    else chambered = false;
                                }
                            }
                        }
                    }
                }
            }
            // Each step hides the current frame and shows the next, wrapping with % 5.
            int incrementRef2 = 0;
            if(viewNormal) {
                foreach(GameObject _item9 in chamberFrames) {
                    _item9.renderer.enabled = false;
                    chamberFrames[(incrementRef2 + 1) % 5].renderer.enabled = true;
                    incrementRef2++;
                    yield return new WaitForSeconds(0.016f);
                }
            }
            else {
                foreach(GameObject _item10 in chamberFramesOS) {
                    _item10.renderer.enabled = false;
                    chamberFramesOS[(incrementRef2 + 1) % 5].renderer.enabled = true;
                    incrementRef2++;
                    yield return new WaitForSeconds(0.016f);
                }
            }
        }
        else {
            if(slidingTrigger != true && isCocked != true)gunBody.animation.Play("HammerBack");
            isCocked = true;
        }
        StartCoroutine(FireGun());
        yield break;
    }


    /// <summary>
    /// Fires the chamber that PrepFireGun lined up. It needs a cocked hammer, a live round, a
    /// closed cylinder and ammo above zero; otherwise it dry-fires with a click, or only plays a
    /// sound if uncocked. It also moves the tutorial along.
    /// </summary>
    public virtual IEnumerator FireGun() {
        justFiredLol = false;
        // Firing the last round leads the tutorial to step 3 (reload).
        if(ammo == 1)TutorialStep(3);
        if(isTutorialOn == true && firstBulletFired != true) {
            firstBulletFired = false;
            StartCoroutine(FadeOut(TutorialTrigger));
            if(tutorialStep == 1) {
                // skipOne makes the step-2 call below skip fading the trigger hint back in, since
                // it was just faded out.
                skipOne = true;
                TutorialStep(2);
            }
        }
        if(isCocked == true) {
            if(chambered == true && chamberOut != true && ammo > 0) {
                int chamber = chamberPosition;
                if(chamber == 1)position1 = false;
                else {
                    if(chamber == 2)position2 = false;
                    else {
                        if(chamber == 3)position3 = false;
                        else {
                            if(chamber == 4)position4 = false;
                            else {
                                if(chamber == 5)position5 = false;
                                else {
                                    if(chamber == 6)position6 = false;
                                }
                            }
                        }
                    }
                }
                // ammo is decremented before UpdateClip so the indicator shows the remaining
                // count. In unlimited mode, reaching 1 here refills to 7.
                ammo--;
                UpdateClip();
                spentShellsInChamber++;
                // TriggerHold sets isFiring for 0.5 s, blocking new shots, reloads and hammer
                // raycasts during the recoil.
                StartCoroutine(TriggerHold());
                isCocked = false;
                gunBody.animation.Play("HammerForward");
                // The hammer falls first; the fire clip is rewound 0.03 s later so it restarts
                // from the beginning even if still playing.
                yield return new WaitForSeconds(0.03f);
                gunBody.animation.Rewind("Fire");
                gunBody.animation.Play("Fire");
                hammerStep = 1;
                hammerBackZoom = false;
                Flash();
                // justFiredLol becomes true only after this 0.6 s wait, so a release during recoil
                // does not snap the trigger and hammer back early.
                yield return new WaitForSeconds(0.6f);
            }
            else {
                isCocked = false;
                gunBody.animation.Play("HammerForward");
                audio.PlayOneShot(emptyClick);
                hammerStep = 1;
                hammerBackZoom = false;
            }
        }
        else {
            // Pulling an uncocked hammer only plays the close-chamber sound.
            audio.PlayOneShot(closeChamberSound);
        }
        justFiredLol = true;
        shoopDaWoop = false;
        userSliding = false;
        yield break;
    }


    public virtual void EjectShell() {
        return;
    }


    /// <summary>
    /// Plays a spinning-shell sprite sheet of eight columns (x step 0.125) and eight rows of 1/16
    /// height (y step -0.0625), twice over the same rows. The first pass steps columns by 1 + fast
    /// and the second by 2. With fast = 1 both passes show columns 0, 2, 4, 6: 32 frames each.
    /// </summary>
    public virtual IEnumerator ShellSpin(GameObject shell, int fast) {
        yield return new WaitForSeconds(0.02f);
        float _j = 0;
        while(_j < 8) {
            float _i = 0;
            while(_i < 8) {
                shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * _i, _j * -0.0625f));
                yield return new WaitForSeconds(animationFrameTime);
                _i = _i + 1 + fast;
            }
            _j += 1;
        }
        // The second pass repeats the same rows, always at every other column.
        _j = 0;
        while(_j < 8) {
            float _i2 = 0;
            while(_i2 < 8) {
                shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * _i2, _j * -0.0625f));
                yield return new WaitForSeconds(animationFrameTime);
                _i2 += 2;
            }
            _j += 1;
        }
        yield break;
    }


    /// <summary>
    /// Maps ammo 0..6 to the indicator texture. Other values, such as 7, leave the texture
    /// unchanged.
    /// </summary>
    public virtual void UpdateClip() {
        int remaining = ammo;
        if(remaining == 0)clipIndicator.texture = ammo0;
        else {
            if(remaining == 1) {
                clipIndicator.texture = ammo1;
                // In unlimited mode the indicator still shows one round, but the count becomes 7
                // and all chambers are refilled, so the next shot brings it to 6.
                if(unlimitedAmmo != false) {
                    ammo = 7;
                    position1 = true;
                    position2 = true;
                    position3 = true;
                    position4 = true;
                    position5 = true;
                    position6 = true;
                }
            }
            else {
                if(remaining == 2)clipIndicator.texture = ammo2;
                else {
                    if(remaining == 3)clipIndicator.texture = ammo3;
                    else {
                        if(remaining == 4)clipIndicator.texture = ammo4;
                        else {
                            if(remaining == 5)clipIndicator.texture = ammo5;
                            else {
                                if(remaining == 6)clipIndicator.texture = ammo6;
                            }
                        }
                    }
                }
            }
        }
        return;
    }


    /// <summary>
    /// A silenced shot plays only the suppressed sound. Otherwise the muzzle flash is activated
    /// with its animation index reset to 0, and the full shot sound plays.
    /// </summary>
    public virtual void Flash() {
        if(silenced != true) {
            newMuzzleFlash.active = true;
            newMuzzleAnimationScript.animationIndex = 0;
            audio.PlayOneShot(gunShot);
        }
        else {
            audio.PlayOneShot(silencedGunShot);
        }
        return;
    }


    public virtual void EjectBullet() {
        return;
    }


    /// <summary>
    /// Same sprite-sheet walk as ShellSpin, offset by 0.5 in y so it plays the sheet's other half.
    /// </summary>
    public virtual IEnumerator BulletSpin(GameObject bullet, int fast) {
        yield return new WaitForSeconds(0.02f);
        float _j = 0;
        while(_j < 8) {
            float _i = 0;
            while(_i < 8) {
                bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * _i, 0.5f + _j * -0.0625f));
                yield return new WaitForSeconds(animationFrameTime);
                _i = _i + 1 + fast;
            }
            _j += 1;
        }
        _j = 0;
        while(_j < 8) {
            float _i2 = 0;
            while(_i2 < 8) {
                bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * _i2, 0.5f + _j * -0.0625f));
                yield return new WaitForSeconds(animationFrameTime);
                _i2 += 2;
            }
            _j += 1;
        }
        yield break;
    }


    /// <summary>
    /// isFiring blocks new shots for 0.5 s; slideHold lasts another 0.2 s beyond that. Both waits
    /// use scaled time.
    /// </summary>
    public virtual IEnumerator TriggerHold() {
        isFiring = true;
        slideHold = true;
        yield return new WaitForSeconds(0.5f);
        isFiring = false;
        yield return new WaitForSeconds(0.2f);
        slideHold = false;
        yield break;
    }


    public virtual void CheckSlide() {
        return;
    }


    public virtual void SetFilteredTexture(Texture2D newTexture) {
        return;
    }


    /// <summary>
    /// Runs every frame while the press is held. One raycast decides which control the finger is
    /// over: SpinControl spins the open cylinder, TriggerControl drags the trigger and fires,
    /// ReloadControl pushes cartridges into the cylinder.
    /// </summary>
    public virtual void SlideTouch() {
        Ray _ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = new RaycastHit();
        if(Physics.Raycast(_ray, out hit, 5)) {
            // The y of the first contact is the reference. A later hit below it, with the cylinder
            // open and not already spinning, starts one spin per drag.
            if(hit.collider.name == "SpinControl") {
                if(spinPositionTouched != true) {
                    spinPositionTouched = true;
                    spinTouch = hit.point.y;
                }
                if(hit.point.y >= spinTouch || chamberSpinning || chamberOut != true) {
                }
                else {
                    chamberSpinning = true;
                    StartCoroutine(SpinChamber());
                }
            }
            // canSlideTrigger is cleared once a pull fires and re-armed only on release, so one
            // drag fires at most once.
            if(hit.collider.name == "TriggerControl" && canSlideTrigger == true) {
                if(isCocked != true) {
                    slidingTrigger = true;
                    cameraControlScript.SetNavigate(false);
                    if(triggerOffsetCalc != true) {
                        triggerOffset = hit.point.x;
                        triggerOffsetCalc = true;
                    }
                    // The trigger follows the finger at half speed from where the drag started:
                    // moving the finger 0.04 left puts triggerCalc 0.02 left of rest.
                    triggerCalc = triggerReturnPosition + (hit.point.x - triggerOffset) / 2;
                    // The trigger is moved only between world x -0.057 and its rest x; outside
                    // that range it stays at its last position.
                    if(triggerCalc > -0.057f && triggerCalc < triggerReturnPosition) {
                        Vector3 triggerPosition = trigger.transform.position;
                        triggerPosition.x = triggerCalc;
                        trigger.transform.position = triggerPosition;
                    }
                    // The hammer turns 1000 degrees per unit of trigger travel, clamped to -45..0.
                    // The 0.02 pull above gives -20 degrees.
                    float hammerAngle = Mathf.Clamp((triggerCalc - triggerReturnPosition) * 1000, -45, 0);
                    Vector3 hammerAngles = hammer.transform.localEulerAngles;
                    hammerAngles.z = hammerAngle;
                    hammer.transform.localEulerAngles = hammerAngles;
                    // Once the trigger passes world x -0.045 the shot goes off, at most once per
                    // pull. The isBusy and zooming guards can skip the shot while still marking
                    // the pull as done.
                    if(triggerCalc >= -0.045f || triggerPulledBack == true) {
                    }
                    else {
                        canSlideTrigger = false;
                        triggerPulledBack = true;
                        if(isBusy != true && zooming != true)StartCoroutine(PrepFireGun());
                    }
                    triggerSliding = true;
                    gunBody.animation.wrapMode = WrapMode.Once;
                }
                else {
                    // With the hammer already cocked, any touch on the trigger fires at once,
                    // without a drag.
                    slidingTrigger = true;
                    cameraControlScript.SetNavigate(false);
                    canSlideTrigger = false;
                    triggerPulledBack = true;
                    if(isBusy != true && zooming != true)StartCoroutine(PrepFireGun());
                    triggerSliding = true;
                    gunBody.animation.wrapMode = WrapMode.Once;
                }
            }
            if(hit.collider.name == "ReloadControl") {
                cameraControlScript.SetNavigate(false);
                if(reloadOffsetCalc != true) {
                    reloadOffset = hit.point.x;
                    // Later checks overwrite earlier ones, so when several bullet controls contain
                    // the press, the lowest-numbered one decides the count.
                    if(GUIControlBullet6.guiTexture.HitTest(fingerPos))bulletsToMove = 6;
                    if(GUIControlBullet5.guiTexture.HitTest(fingerPos))bulletsToMove = 5;
                    if(GUIControlBullet4.guiTexture.HitTest(fingerPos))bulletsToMove = 4;
                    if(GUIControlBullet3.guiTexture.HitTest(fingerPos))bulletsToMove = 3;
                    if(GUIControlBullet2.guiTexture.HitTest(fingerPos))bulletsToMove = 2;
                    if(GUIControlBullet1.guiTexture.HitTest(fingerPos))bulletsToMove = 1;
                    reloadOffsetCalc = true;
                    slidingBullets = true;
                }
                // Cartridges follow the finger's x from the drag start, mirrored in the reversed
                // view where screen left and right swap.
                if(viewNormal)reloadCalc = reloadReturnPosition.x + (hit.point.x - reloadOffset);
                else reloadCalc = reloadReturnPosition.x - (hit.point.x - reloadOffset);
                // Cartridges move only forward from their rest slots, toward the cylinder; pulling
                // back leaves them in place.
                if(reloadCalc >= reloadReturnPosition.x) {
                    if(bulletsToMove > 0 && load1Ready) {
                        Vector3 loadPosition = load1.transform.position;
                        loadPosition.x = reloadCalc;
                        load1.transform.position = loadPosition;
                    }
                    if(bulletsToMove > 1 && load2Ready) {
                        float x = reloadCalc - distanceBetweenBullets;
                        Vector3 loadPosition = load2.transform.position;
                        loadPosition.x = x;
                        load2.transform.position = loadPosition;
                    }
                    if(bulletsToMove > 2 && load3Ready) {
                        float x = reloadCalc - 2 * distanceBetweenBullets;
                        Vector3 loadPosition = load3.transform.position;
                        loadPosition.x = x;
                        load3.transform.position = loadPosition;
                    }
                    if(bulletsToMove > 3 && load4Ready) {
                        float x = reloadCalc - 3 * distanceBetweenBullets;
                        Vector3 loadPosition = load4.transform.position;
                        loadPosition.x = x;
                        load4.transform.position = loadPosition;
                    }
                    if(bulletsToMove > 4 && load5Ready) {
                        float x = reloadCalc - 4 * distanceBetweenBullets;
                        Vector3 loadPosition = load5.transform.position;
                        loadPosition.x = x;
                        load5.transform.position = loadPosition;
                    }
                    if(bulletsToMove > 5 && load6Ready) {
                        float x = reloadCalc - 5 * distanceBetweenBullets;
                        Vector3 loadPosition = load6.transform.position;
                        loadPosition.x = x;
                        load6.transform.position = loadPosition;
                    }
                    // A cartridge past world x 0.108 counts as inserted. It is no longer ready,
                    // plays its load clip (the fast one in slow motion), and AnimateShell records
                    // it.
                    if(load1.transform.position.x <= 0.108f || load1Ready != true) {
                    }
                    else {
                        load1Ready = false;
                        if(isSlowMo) {
                            load1.animation.Rewind("LoadFast");
                            load1.animation.Play("LoadFast");
                        }
                        else {
                            load1.animation.Rewind("Load");
                            load1.animation.Play("Load");
                        }
                        StartCoroutine(AnimateShell(load1, 1));
                    }
                    if(load2.transform.position.x <= 0.108f || load2Ready != true) {
                    }
                    else {
                        load2Ready = false;
                        if(isSlowMo) {
                            load2.animation.Rewind("LoadFast");
                            load2.animation.Play("LoadFast");
                        }
                        else {
                            load2.animation.Rewind("Load");
                            load2.animation.Play("Load");
                        }
                        StartCoroutine(AnimateShell(load2, 2));
                    }
                    if(load3.transform.position.x <= 0.108f || load3Ready != true) {
                    }
                    else {
                        load3Ready = false;
                        if(isSlowMo) {
                            load3.animation.Rewind("LoadFast");
                            load3.animation.Play("LoadFast");
                        }
                        else {
                            load3.animation.Rewind("Load");
                            load3.animation.Play("Load");
                        }
                        StartCoroutine(AnimateShell(load3, 3));
                    }
                    if(load4.transform.position.x <= 0.108f || load4Ready != true) {
                    }
                    else {
                        load4Ready = false;
                        if(isSlowMo) {
                            load4.animation.Rewind("LoadFast");
                            load4.animation.Play("LoadFast");
                        }
                        else {
                            load4.animation.Rewind("Load");
                            load4.animation.Play("Load");
                        }
                        StartCoroutine(AnimateShell(load4, 4));
                    }
                    if(load5.transform.position.x <= 0.108f || load5Ready != true) {
                    }
                    else {
                        load5Ready = false;
                        if(isSlowMo) {
                            load5.animation.Rewind("LoadFast");
                            load5.animation.Play("LoadFast");
                        }
                        else {
                            load5.animation.Rewind("Load");
                            load5.animation.Play("Load");
                        }
                        StartCoroutine(AnimateShell(load5, 5));
                    }
                    if(load6.transform.position.x <= 0.108f || load6Ready != true) {
                    }
                    else {
                        load6Ready = false;
                        if(isSlowMo) {
                            load6.animation.Rewind("LoadFast");
                            load6.animation.Play("LoadFast");
                        }
                        else {
                            load6.animation.Rewind("Load");
                            load6.animation.Play("Load");
                        }
                        // Inserting the sixth cartridge completes the reload lesson, so the
                        // tutorial moves to step 5.
                        TutorialStep(5);
                        StartCoroutine(AnimateShell(load6, 6));
                    }
                }
            }
        }
        return;
    }


    /// <summary>
    /// Dumps every shell in the open cylinder. It shows one unload prop per shell, gives the spent
    /// ones the spent texture, plays the drop sounds, then empties the gun and lays out six fresh
    /// cartridges ready to load. unloadingShells blocks a repeat for 1 s.
    /// </summary>
    public virtual IEnumerator UnloadShells() {
        unloadingShells = true;
        // Exactly the first shellsInChamber props are shown. With 4 shells, unload1..unload4
        // appear; any other count leaves visibility unchanged.
        int shells = shellsInChamber;
        if(shells == 1) {
            unload1.active = true;
            unload2.active = false;
            unload3.active = false;
            unload4.active = false;
            unload5.active = false;
            unload6.active = false;
        }
        else {
            if(shells == 2) {
                unload1.active = true;
                unload2.active = true;
                unload3.active = false;
                unload4.active = false;
                unload5.active = false;
                unload6.active = false;
            }
            else {
                if(shells == 3) {
                    unload1.active = true;
                    unload2.active = true;
                    unload3.active = true;
                    unload4.active = false;
                    unload5.active = false;
                    unload6.active = false;
                }
                else {
                    if(shells == 4) {
                        unload1.active = true;
                        unload2.active = true;
                        unload3.active = true;
                        unload4.active = true;
                        unload5.active = false;
                        unload6.active = false;
                    }
                    else {
                        if(shells == 5) {
                            unload1.active = true;
                            unload2.active = true;
                            unload3.active = true;
                            unload4.active = true;
                            unload5.active = true;
                            unload6.active = false;
                        }
                        else {
                            if(shells == 6) {
                                unload1.active = true;
                                unload2.active = true;
                                unload3.active = true;
                                unload4.active = true;
                                unload5.active = true;
                                unload6.active = true;
                            }
                        }
                    }
                }
            }
        }
        unload1.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
        unload2.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
        unload3.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
        unload4.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
        unload5.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
        unload6.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
        // The first spentShellsInChamber shown props are shifted to the spent row (y offset
        // -0.0625); the rest keep the live-round look.
        int spent = spentShellsInChamber;
        if(spent == 1)unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
        else {
            if(spent == 2) {
                unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
                unload2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
            }
            else {
                if(spent == 3) {
                    unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
                    unload2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
                    unload3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
                }
                else {
                    if(spent == 4) {
                        unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
                        unload2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
                        unload3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
                        unload4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
                    }
                    else {
                        if(spent == 5) {
                            unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
                            unload2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
                            unload3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
                            unload4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
                            unload5.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
                        }
                        else {
                            if(spent == 6) {
                                unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
                                unload2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
                                unload3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
                                unload4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
                                unload5.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
                                unload6.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f));
                            }
                        }
                    }
                }
            }
        }
        // The sound coroutine receives the counts before they are zeroed below; reordering these
        // lines would pass zeros and play no sounds.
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
        // All six cartridges are rewound, put in their rest slots, shown and marked ready, so the
        // tray offers a full reload right away.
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
        clipIndicator.texture = ammo0;
        // Waits in scaled time, which is 4 s of real time in slow motion.
        yield return new WaitForSeconds(1);
        unloadingShells = false;
        yield break;
    }


    /// <summary>
    /// After a 1 s delay, plays one drop sound per shell with random gaps. Spent shells come first,
    /// each with one of three empty-shell sounds, and the rest use the full-shell sound. With
    /// shells 4 and spent 1: one empty sound, then three full ones.
    /// </summary>
    public virtual IEnumerator UnloadShellSounds(int shells, int spent) {
        yield return new WaitForSeconds(1);
        // The first gap is drawn from 0..0.2 s and every later one from 0..0.3 s.
        float _randomWaitTime = UnityEngine.Random.Range(0, 0.2f);
        int shellReference = default(int);
        int _i = 0;
        while(_i < shells) {
            if(spent > 0) {
                // The int overload of Random.Range excludes its maximum, so this picks 0, 1 or 2,
                // one per empty-shell sound.
                shellReference = UnityEngine.Random.Range(0, 3);
                int soundChoice = shellReference;
                if(soundChoice == 0)audio.PlayOneShot(shellEmpty);
                else {
                    if(soundChoice == 1)audio.PlayOneShot(shellEmpty2);
                    else {
                        if(soundChoice == 2)audio.PlayOneShot(shellEmpty3);
                    }
                }
                spent--;
            }
            else {
                audio.PlayOneShot(shellFull);
            }
            yield return new WaitForSeconds(_randomWaitTime);
            _randomWaitTime = UnityEngine.Random.Range(0, 0.3f);
            _i++;
        }
        yield break;
    }


    /// <summary>
    /// Spins the open cylinder to a random chamber and animates six passes over the other-side
    /// frames. It does nothing while the camera is changing sides, and always clears
    /// chamberSpinning so another spin can start.
    /// </summary>
    public virtual IEnumerator SpinChamber() {
        if(movingToOtherSide != true) {
            // Random.Range(1, 7) yields 1..6. Since PrepFireGun advances before reading, a spin
            // landing on 4 makes the next shot use chamber 5.
            chamberPosition = UnityEngine.Random.Range(1, 7);
            audio.PlayOneShot(spinChamberSound);
            int incrementRef = 0;
            float _i = 0;
            while(_i <= 5) {
                foreach(GameObject _item11 in chamberFramesOS) {
                    _item11.renderer.enabled = false;
                    chamberFramesOS[(incrementRef + 1) % 5].renderer.enabled = true;
                    incrementRef++;
                    yield return new WaitForSeconds(0.016f);
                }
                _i += 1;
            }
            chamberSpinning = false;
        }
        chamberSpinning = false;
        yield break;
    }


    /// <summary>
    /// Keeps slidingBullets set after a reload drag ends. In slow motion the wait is 1 * 0.25 * 2 =
    /// 0.5 s of scaled time, which is 2 s in real time; otherwise 1 s.
    /// </summary>
    public virtual IEnumerator ReloadHold() {
        if(isSlowMo == true)yield return new WaitForSeconds(1 * slowMoFactor * 2);
        else yield return new WaitForSeconds(1);
        slidingBullets = false;
        yield break;
    }


    /// <summary>
    /// Records the current step and places its text and hints in viewport coordinates. Step 1 shows
    /// the hammer hint, 2 the trigger, 3 and 5 the chamber, 4 a sliding arrow. Textures and
    /// positions update even with the tutorial off; fades run only when it is on, so switching it
    /// on later shows the current step.
    /// </summary>
    public virtual void TutorialStep(int newStep) {
        tutorialStep = newStep;
        int step = tutorialStep;
        if(step == 1) {
            tutorialText.transform.position = new Vector3(0.338784f, 0.1729056f, 0f);
            tutorialText.texture = tutorialStep1;
            // The hammer hint is mirrored for the reversed view.
            if(viewNormal == true) {
                TutorialHammer.transform.position = new Vector3(0.2768214f, 0.813439f, 0f);
                TutorialHammer.texture = slideHammer;
            }
            else {
                TutorialHammer.transform.position = new Vector3(0.7307789f, 0.813439f, 0f);
                TutorialHammer.texture = slideHammerReverse;
            }
            if(isTutorialOn == true) {
                if(TutorialHammer.guiTexture.enabled != true)StartCoroutine(FadeIn(TutorialHammer));
                if(TutorialChamber.guiTexture.enabled)StartCoroutine(FadeOut(TutorialChamber));
                if(TutorialArrow.guiTexture.enabled)StartCoroutine(FadeOut(TutorialArrow));
                if(TutorialTrigger.guiTexture.enabled)StartCoroutine(FadeOut(TutorialTrigger));
            }
        }
        else {
            if(step == 2) {
                tutorialText.transform.position = new Vector3(0.338784f, 0.1729056f, 0f);
                tutorialText.texture = tutorialStep2;
                if(viewNormal == true)TutorialTrigger.transform.position = new Vector3(0.505f, 0.4172f, 0f);
                else TutorialTrigger.transform.position = new Vector3(0.4964f, 0.4172f, 0f);
                if(isTutorialOn == true) {
                    if(TutorialHammer.guiTexture.enabled)StartCoroutine(FadeOut(TutorialHammer));
                    if(TutorialArrow.guiTexture.enabled)StartCoroutine(FadeOut(TutorialArrow));
                    if(TutorialChamber.guiTexture.enabled)StartCoroutine(FadeOut(TutorialChamber));
                    // skipOne is consumed here once, so a shot fired at step 1 does not fade the
                    // trigger hint straight back in.
                    if(skipOne != true) {
                        if(TutorialTrigger.guiTexture.enabled != true)StartCoroutine(FadeIn(TutorialTrigger));
                    }
                    else skipOne = false;
                }
            }
            else {
                if(step == 3) {
                    tutorialText.transform.position = new Vector3(0.338784f, 0.1729056f, 0f);
                    tutorialText.texture = tutorialStep3;
                    if(isTutorialOn == true) {
                        if(TutorialHammer.guiTexture.enabled)StartCoroutine(FadeOut(TutorialHammer));
                        if(TutorialTrigger.guiTexture.enabled)StartCoroutine(FadeOut(TutorialTrigger));
                        if(TutorialChamber.guiTexture.enabled != true)StartCoroutine(FadeIn(TutorialChamber));
                    }
                }
                else {
                    if(step == 4) {
                        // The arrow restarts at x 0.2987 on every step-4 call; AnimateArrow then
                        // eases it toward 0.6879.
                        tutorialText.transform.position = new Vector3(0.3704f, 0.3897f, 0f);
                        tutorialText.texture = tutorialStep4;
                        TutorialArrow.transform.position = new Vector3(0.2987f, 0.2426f, 0f);
                        arrowDestination = 0.6879f;
                        if(isTutorialOn == true) {
                            if(TutorialArrow.guiTexture.enabled != true) {
                                StartCoroutine(FadeIn(TutorialArrow));
                                // The arrow animation starts only together with a fade-in, and not
                                // while one is already running.
                                if(arrowAnimating != true)StartCoroutine(AnimateArrow());
                            }
                            if(TutorialHammer.guiTexture.enabled)StartCoroutine(FadeOut(TutorialHammer));
                            if(TutorialTrigger.guiTexture.enabled)StartCoroutine(FadeOut(TutorialTrigger));
                            if(TutorialChamber.guiTexture.enabled)StartCoroutine(FadeOut(TutorialChamber));
                        }
                    }
                    else {
                        if(step == 5) {
                            tutorialText.transform.position = new Vector3(0.338784f, 0.1729056f, 0f);
                            tutorialText.texture = tutorialStep5;
                            if(isTutorialOn == true) {
                                if(TutorialArrow.guiTexture.enabled)StartCoroutine(FadeOut(TutorialArrow));
                                if(TutorialChamber.guiTexture.enabled != true)StartCoroutine(FadeIn(TutorialChamber));
                                if(TutorialHammer.guiTexture.enabled)StartCoroutine(FadeOut(TutorialHammer));
                                if(TutorialTrigger.guiTexture.enabled)StartCoroutine(FadeOut(TutorialTrigger));
                            }
                        }
                    }
                }
            }
        }
        return;
    }


    /// <summary>
    /// Shows the texture at alpha 0, then raises alpha by 0.025 each frame up to 0.5, which takes
    /// 20 frames, and ends exactly at 0.5.
    /// </summary>
    public virtual IEnumerator FadeIn(GUITexture fadeIn) {
        Color _color = fadeIn.color;
        _color.a = 0;
        fadeIn.color = _color;
        fadeIn.guiTexture.enabled = true;
        float _i = 0;
        while(_i < 0.5f) {
            _color = fadeIn.color;
            _color.a = _i;
            fadeIn.color = _color;
            yield return null;
            _i += 0.025f;
        }
        _color = fadeIn.color;
        _color.a = 0.5f;
        fadeIn.color = _color;
        yield break;
    }


    /// <summary>
    /// Lowers alpha from 0.5 by 0.025 each frame, over 20 frames, then disables the texture.
    /// </summary>
    public virtual IEnumerator FadeOut(GUITexture fadeOut) {
        float _i = 0.5f;
        Color _color;
        while(_i > 0) {
            _color = fadeOut.color;
            _color.a = _i;
            fadeOut.color = _color;
            yield return null;
            _i -= 0.025f;
        }
        // After disabling, alpha is put back to 0.5 so the texture appears at half opacity the
        // next time it is enabled directly.
        fadeOut.guiTexture.enabled = false;
        _color = fadeOut.color;
        _color.a = 0.5f;
        fadeOut.color = _color;
        yield break;
    }


    /// <summary>
    /// Fetches the camera-control component from the main camera and the texture-animation
    /// component from the muzzle flash, then hides the flash and parents it to the gun body. Many
    /// methods dereference these two fields, so they must be set before input starts.
    /// </summary>
    public virtual void Main() {
        cameraControlScript = ((CDS38CameraControl)mainCamera.GetComponent(typeof(CDS38CameraControl))) as CDS38CameraControl;
        newMuzzleAnimationScript = ((AnimatedTextureUV)newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV))) as AnimatedTextureUV;
        newMuzzleFlash.active = false;
        newMuzzleFlash.transform.parent = gunBody.transform;
        return;
    }
}
