/// <summary>
/// Drives an interactive rifle scene: it turns taps, drags and device shakes into firing, working
/// the bolt, reloading, zooming, flipping the view to the other side of the gun, a settings menu
/// and a step-by-step tutorial overlay. Update polls touch each frame. A press is routed to the
/// Check* hit tests for whichever menu is open, a held touch drags the slide through SlideTouch,
/// and a release settles the bolt. Firing, ejection, reload and fades run as coroutines that share
/// the flags isBusy, isFiring, isOpen and chambered. Those flags decide which later input is
/// accepted. The ammo count and the clip indicator stay in step only through UpdateClip, which must
/// be called after every change to ammo.
/// </summary>
[System.Serializable]
public class SVT40Constructor : UnityEngine.MonoBehaviour {
    public UnityEngine.GameObject gunBody;
    /// <summary>
    /// Stays false until the first touch release in the scene. Until then, presses, holds and the
    /// Escape and Menu keys are all ignored.
    /// </summary>
    public bool firstTouch;
    private UnityEngine.Vector3 fingerPos;
    public UnityEngine.GameObject gunFront;
    public UnityEngine.GameObject gunBack;
    public UnityEngine.GameObject slide;
    public UnityEngine.GameObject trigger;
    public UnityEngine.GameObject knife;
    public UnityEngine.GameObject innerBarrel;
    public UnityEngine.GameObject chamber;
    public UnityEngine.GameObject newMuzzleFlash;
    public UnityEngine.GameObject clipFull;
    public UnityEngine.Camera mainCamera;
    public UnityEngine.GUITexture otherSideGUI;
    public UnityEngine.GUITexture topMenuGUI;
    public UnityEngine.GUITexture GUISettingsButton;
    public UnityEngine.Texture2D settingsButtonActiveGUI;
    public UnityEngine.Texture2D settingsButtonInactiveGUI;
    public UnityEngine.GUITexture GUIFireButton;
    public UnityEngine.Texture2D fireButtonActiveGUI;
    public UnityEngine.Texture2D fireButtonInactiveGUI;
    public UnityEngine.GUITexture GUIZoomButton;
    public UnityEngine.Texture2D zoomButtonActiveGUI;
    public UnityEngine.Texture2D zoomButtonInactiveGUI;
    public UnityEngine.GUITexture GUITutorialButton;
    public UnityEngine.Texture2D tutorialButtonActiveGUI;
    public UnityEngine.Texture2D tutorialButtonInactiveGUI;
    public UnityEngine.GUITexture GUIControlCloseMenu;
    public UnityEngine.GUITexture GUIControlReload;
    public UnityEngine.GUITexture GUIControlSelectGun;
    public UnityEngine.GUITexture settingsMenuGUI;
    public UnityEngine.GUITexture accessoriesMenuGUI;
    public UnityEngine.GUITexture slowMoGUI;
    public UnityEngine.Texture2D slowMo2DTexture;
    public UnityEngine.Texture2D fastMo2DTexture;
    public UnityEngine.GUITexture unlimitedAmmoGUI;
    public UnityEngine.Texture2D unlimitedAmmoTexture;
    public UnityEngine.Texture2D limitedAmmoTexture;
    public UnityEngine.GUITexture thumbstickControlGUI;
    public UnityEngine.Texture2D regularControlTexture;
    public UnityEngine.Texture2D invertedControlTexture;
    public UnityEngine.GUITexture silencerAttachedGUI;
    public UnityEngine.Texture2D silencerAttachedTexture;
    public UnityEngine.Texture2D silencerDetachedTexture;
    public UnityEngine.GUITexture knifeAttachedGUI;
    public UnityEngine.GUITexture tutorialText;
    public UnityEngine.Texture2D tutorialStep1;
    public UnityEngine.Texture2D tutorialStep2;
    public UnityEngine.Texture2D tutorialStep3;
    public UnityEngine.Texture2D tutorialStep4;
    public UnityEngine.GUITexture TutorialArrow;
    public UnityEngine.GUITexture TutorialTrigger;
    /// <summary>
    /// Current tutorial stage, from 1 to 4. TutorialStep sets it, and AnimateArrow loops only while
    /// it keeps the value the loop started with.
    /// </summary>
    public int tutorialStep = 1;
    public bool isTutorialOn;
    public bool arrowAnimating;
    public float arrowDestination;
    public bool firstBulletFired;
    public bool triggerHeldDown;
    public bool autoFireHold;
    public bool isSettingsMenu;
    public bool isAccessoriesMenu;
    public bool isSwiping;
    /// <summary>
    /// Set for 0.2 s by triggerHold after each shot. While it is set, shake firing, trigger
    /// raycasts, chamber ejection on slide pull and the reload insert step are all blocked.
    /// </summary>
    public bool isFiring;
    /// <summary>
    /// Held during ToggleSettings and the reload insert animation. It stops settings from reopening
    /// and stops button and shake fire.
    /// </summary>
    public bool isBusy;
    public bool userSliding;
    public bool triggerSliding;
    /// <summary>
    /// True when a round is in the chamber and the next trigger pull fires instead of clicking
    /// empty.
    /// </summary>
    public bool chambered;
    public bool unlimitedAmmo;
    public bool regularThumbstick;
    public bool triggerPulledBack;
    public bool silenced;
    public bool knifeActive;
    public bool textureFiltered;
    /// <summary>
    /// True when the bolt is held back, either by firing the last round or by releasing a drag that
    /// stayed at the rear. Button fire is refused while it is set.
    /// </summary>
    public bool isOpen;
    public bool isReloading;
    public bool hasClip = true;
    public bool movingToOtherSide;
    public bool viewNormal = true;
    /// <summary>
    /// Z offset added to originalCameraPosition, which Update eases the camera toward.
    /// ToggleOtherSide sets it to 0 for the front view and 3.5 for the rear view, with 1.72 used
    /// while the flip is in progress.
    /// </summary>
    public float viewDifferentOffset;
    public float viewHeightJumpOffset;
    public UnityEngine.Transform cameraTransform;
    public bool zooming;
    public bool zoomedIn;
    public bool zoomedOut;
    public bool isSlowMo;
    public bool slideOffsetCalc;
    public bool triggerOffsetCalc;
    /// <summary>
    /// Set once the slide has been dragged past the rear threshold. Together with
    /// letGoSoundHasTriggered it makes the pull and release sounds and the chamber/eject actions
    /// happen once per stroke.
    /// </summary>
    public bool hammerSoundHasTriggered;
    /// <summary>
    /// When set, a shake or a tap on reload plays Bump instead of firing or reloading. Shots fired
    /// with unlimited ammo then leave the chamber empty.
    /// </summary>
    public bool needsBump;
    public bool topLock;
    public bool letGoSoundHasTriggered;
    public bool manualCloseBolt;
    /// <summary>
    /// Rounds left in the magazine, not counting the chambered one. Start sets 9 with a round
    /// chambered, which gives 10 shots in total.
    /// </summary>
    public int ammo = 10;
    public int zoomDirection;
    public int zoomPivot;
    /// <summary>
    /// Counts touch releases. A burst of automatic fire keeps going only while this still equals
    /// currentTapReference, so any release ends the burst.
    /// </summary>
    public int triggerTapReference;
    public int currentTapReference;
    /// <summary>
    /// Cycles 1..8 and chooses which of the eight shell or bullet objects the next ejection reuses.
    /// </summary>
    public int ejectShellReference = 1;
    public int ejectBulletReference = 1;
    /// <summary>
    /// Hit-point x recorded at the start of a slide drag. Later hit points are measured against it.
    /// </summary>
    public float slideOffset;
    /// <summary>
    /// Slide x the drag asks for. It is near slideReturnPosition when the bolt is closed and falls
    /// toward -0.15 as the slide is pulled back.
    /// </summary>
    public float slideCalc;
    /// <summary>
    /// Resting x of the slide, captured by cacheReturnPosition 0.2 s after Start. It is 0 until
    /// then.
    /// </summary>
    public float slideReturnPosition;
    public float triggerOffset;
    public float triggerCalc;
    public float triggerReturnPosition;
    /// <summary>
    /// 1 normally and 0.25 in slow motion. Coroutine waits are multiplied by it and lerp rates are
    /// divided by it, so their real-time pace survives the time-scale change.
    /// </summary>
    public float slowMoFactor;
    public float inputAcceleration;
    /// <summary>
    /// Low-pass filtered accelerometer axes, updated in FixedUpdate. Each new sample gets 10%
    /// weight.
    /// </summary>
    public float myAccelerometer1;
    public float myAccelerometer2;
    public float myAccelerometer3;
    public float lastTime;
    public float topLockOffset;
    /// <summary>
    /// Seconds per frame of the shell spin animations: 0.016 normally and 0.01 in slow motion.
    /// </summary>
    public float animationFrameTime;
    public UnityEngine.Vector3 originalCameraPosition;
    public UnityEngine.GUITexture clipIndicator;
    public UnityEngine.Texture2D ammo10;
    public UnityEngine.Texture2D ammo9;
    public UnityEngine.Texture2D ammo8;
    public UnityEngine.Texture2D ammo7;
    public UnityEngine.Texture2D ammo6;
    public UnityEngine.Texture2D ammo5;
    public UnityEngine.Texture2D ammo4;
    public UnityEngine.Texture2D ammo3;
    public UnityEngine.Texture2D ammo2;
    public UnityEngine.Texture2D ammo1;
    public UnityEngine.Texture2D ammo0;
    private int downX;
    private int downY;
    private int upX;
    private int upY;
    private int mouseX;
    private int mouseY;
    private float touch1;
    private float touch2;
    private float touch3;
    public UnityEngine.AudioClip gunShot;
    public UnityEngine.AudioClip silencedGunShot;
    public UnityEngine.AudioClip pullBack;
    public UnityEngine.AudioClip letGo;
    public UnityEngine.AudioClip emptyClick;
    public UnityEngine.AudioClip shellEmpty;
    public UnityEngine.AudioClip shellEmpty2;
    public UnityEngine.AudioClip shellEmpty3;
    public UnityEngine.AudioClip shellFull;
    public UnityEngine.AudioClip reload1;
    public UnityEngine.AudioClip reload2;
    public UnityEngine.AudioClip reload3;
    public UnityEngine.AudioClip menuSound1;
    public UnityEngine.AudioClip menuSound2;
    public UnityEngine.AudioClip clipRelease;
    public SVT40CameraControl cameraControlScript;
    public AnimatedTextureUV newMuzzleAnimationScript;
    public float speed = 5.0f;
    public UnityEngine.Vector3 swipeVector = UnityEngine.Vector3.zero;
    public float deceleration = 0.8f;
    public UnityEngine.GameObject shell1;
    public UnityEngine.GameObject shell2;
    public UnityEngine.GameObject shell3;
    public UnityEngine.GameObject shell4;
    public UnityEngine.GameObject shell5;
    public UnityEngine.GameObject shell6;
    public UnityEngine.GameObject shell7;
    public UnityEngine.GameObject shell8;
    public UnityEngine.GameObject bullet1;
    public UnityEngine.GameObject bullet2;
    public UnityEngine.GameObject bullet3;
    public UnityEngine.GameObject bullet4;
    public UnityEngine.GameObject bullet5;
    public UnityEngine.GameObject bullet6;
    public UnityEngine.GameObject bullet7;
    public UnityEngine.GameObject bullet8;
    /// <summary>
    /// On pause, sets a 120000 ms (two minute) continuation window and ends the analytics session.
    /// On resume, it starts a new session.
    /// </summary>
    public virtual void OnApplicationPause(bool paused) {
        if (paused == true) {
            FlurryAndroid.setContinueSessionMillis(120000L);
            FlurryAndroid.onEndSession();
        } else FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
    }
    /// <summary>
    /// Resets the scene state: landscape orientation, the camera home position, 9 rounds in the
    /// magazine plus one chambered, normal time scale and hidden settings widgets. The slide's rest
    /// position is cached after a delay.
    /// </summary>
    public virtual void Start() {
        FlurryAndroid.onPageView();
        FlurryAndroid.logEvent("Launched Gun - SVT40", false);
        UnityEngine.Screen.orientation = UnityEngine.ScreenOrientation.LandscapeLeft;
        originalCameraPosition = mainCamera.transform.position;
        slowMoGUI.texture = fastMo2DTexture;
        ammo = 9;
        unlimitedAmmo = false;
        userSliding = false;
        triggerSliding = false;
        triggerPulledBack = false;
        // ClampForever holds the gun's animations on their last frame. SlideTouch switches the
        // mode to Once during a drag, and a release sets ClampForever again.
        gunBody.animation.wrapMode = UnityEngine.WrapMode.ClampForever;
        StartCoroutine_Auto(cacheReturnPosition());
        cameraTransform = mainCamera.transform;
        isSettingsMenu = false;
        settingsMenuGUI.enabled = false;
        slowMoGUI.enabled = false;
        unlimitedAmmoGUI.enabled = false;
        thumbstickControlGUI.enabled = false;
        // GetFloat returns 0 when the key has never been saved, so only a stored -1 selects
        // inverted control. Every other value falls through to regular.
        float thumbstickDirectionPref = UnityEngine.PlayerPrefs.GetFloat("thumbstickDirection");
        if (thumbstickDirectionPref == -1.0f) {
            cameraControlScript.thumbstickDirection = -1.0f;
            thumbstickControlGUI.texture = invertedControlTexture;
            regularThumbstick = false;
        } else {
            cameraControlScript.thumbstickDirection = 1.0f;
            thumbstickControlGUI.texture = regularControlTexture;
            regularThumbstick = true;
        }
        UnityEngine.Time.timeScale = 1;
        slowMoFactor = 1;
        chambered = true;
    }
    /// <summary>
    /// Waits 0.2 s before reading the slide's x as its rest position. Until this runs,
    /// slideReturnPosition keeps its previous value, which is 0 on a fresh component.
    /// </summary>
    public virtual System.Collections.IEnumerator cacheReturnPosition() {
        {
            yield return new UnityEngine.WaitForSeconds(0.2f);
        }
        slideReturnPosition = slide.transform.position.x;
    }
    /// <summary>
    /// Detects a shake. Each axis is low-passed with weights 0.9/0.1, the high-pass residue is
    /// sample minus filter, and a residue vector of length 2.2 or more counts as a shake.
    /// </summary>
    public virtual void FixedUpdate() {
        myAccelerometer1 = UnityEngine.Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
        myAccelerometer2 = UnityEngine.Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
        myAccelerometer3 = UnityEngine.Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
        // Each delta is measured against its axis's filter value; movement is the length of the
        // (deltaX, deltaY, deltaZ) vector.
        float deltaX = UnityEngine.Input.acceleration.x - myAccelerometer1;
        float deltaY = UnityEngine.Input.acceleration.y - myAccelerometer2;
        float deltaZ = UnityEngine.Input.acceleration.z - myAccelerometer3;
        float movement = UnityEngine.Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
        // Shakes closer than 0.5 s to the last accepted one are ignored. With needsBump set, a
        // shake plays Bump instead of firing.
        if (movement >= 2.2f && (UnityEngine.Time.time > lastTime + 0.5f)) {
            if (!needsBump && !isFiring && !isBusy) FireFromButton();
            if (needsBump) {
                needsBump = false;
                StartCoroutine_Auto(Bump());
            }
            lastTime = UnityEngine.Time.time;
        }
    }
    /// <summary>
    /// Each frame it eases the camera toward the target for the current zoom and side, handles the
    /// back and menu keys, settles the slide by its drag position, and sends presses, releases and
    /// holds to the matching handlers.
    /// </summary>
    public virtual void Update() {
        if (zoomedIn == false) {
            if (zoomedOut == false) {
                // Lerp factor is deltaTime*25/slowMoFactor. At 60 fps and normal speed that is
                // 0.0167*25 ≈ 0.42. In slow motion deltaTime shrinks to about 0.0042, and dividing
                // by 0.25 restores about 0.42, so the camera moves at the same real-time speed.
                if (mainCamera.transform.position != (originalCameraPosition + new UnityEngine.Vector3(0, 0, viewDifferentOffset)) && silenced == false && knifeActive == false) cameraTransform.position = UnityEngine.Vector3.Lerp(cameraTransform.position, originalCameraPosition + new UnityEngine.Vector3(0, viewHeightJumpOffset, viewDifferentOffset), UnityEngine.Time.deltaTime * 25 / slowMoFactor);
            } else {
                // zoomedOut shifts the target 0.23 along x. The silencer and knife checks that
                // apply to the normal target are not used here.
                if (mainCamera.transform.position != (originalCameraPosition + new UnityEngine.Vector3(0.23f, 0, viewDifferentOffset)))
                    cameraTransform.position = UnityEngine.Vector3.Lerp(cameraTransform.position, originalCameraPosition + new UnityEngine.Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), UnityEngine.Time.deltaTime * 25 / slowMoFactor);
            }
        } else {
            // While zoomed in, only z is eased toward the side offset. x and y are left where the
            // camera control put them.
            if (mainCamera.transform.position.z != (originalCameraPosition.z + viewDifferentOffset)) {
                cameraTransform.position = UnityEngine.Vector3.Lerp(cameraTransform.position, new UnityEngine.Vector3(cameraTransform.position.x, cameraTransform.position.y, originalCameraPosition.z + viewDifferentOffset), UnityEngine.Time.deltaTime * 25 / slowMoFactor);
            }
        }
        if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Escape) && firstTouch) {
            UnityEngine.Time.timeScale = 1;
            UnityEngine.PlayerPrefs.SetString("LoadLevel", "GunSelection4");
            audio.PlayOneShot(menuSound1);
            UnityEngine.Application.LoadLevel("Loading");
        }
        if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Menu) && firstTouch) {
            audio.PlayOneShot(menuSound1);
            StartCoroutine_Auto(ToggleSettings());
        }
        // Acts on the drag position the frame after SlideTouch computes it. This is how the bolt
        // closes by itself once the user pushes the slide forward again.
        if (userSliding == true) {
            // Passing -0.148 snaps the slide to its rear limit of -0.15 and plays the pull sound
            // once. If a round is chambered and no shot is in progress, that round is ejected. The
            // chamber is only emptied when the magazine is also empty, because the return stroke
            // refills it otherwise.
            if (slideCalc < -0.148f && hammerSoundHasTriggered == false) {
                slide.transform.position = new UnityEngine.Vector3(-0.15f, slide.transform.position.y, slide.transform.position.z);
                audio.PlayOneShot(pullBack);
                hammerSoundHasTriggered = true;
                letGoSoundHasTriggered = false;
                manualCloseBolt = false;
                if (ammo > 0) TutorialStep(3); else TutorialStep(4);
                if (chambered == true && isFiring == false) {
                    StartCoroutine_Auto(EjectBullet());
                    if (ammo == 0) {
                        chambered = false;
                    }
                }
            }
            // Forward past -0.1 after a full pull closes the bolt. If the magazine has rounds, one
            // moves from it into the chamber (ammo 9 becomes 8). manualCloseBolt tells the release
            // handler that the close sound has already played.
            if (slideCalc > -0.1f && hammerSoundHasTriggered == true && letGoSoundHasTriggered == false) {
                if (ammo == 0 && chambered == false) TutorialStep(4); else TutorialStep(1);
                isOpen = false;
                hammerSoundHasTriggered = false;
                letGoSoundHasTriggered = true;
                slide.transform.position = new UnityEngine.Vector3(slideReturnPosition, slide.transform.position.y, slide.transform.position.z);
                audio.PlayOneShot(letGo);
                manualCloseBolt = true;
                if (ammo > 0) {
                    chambered = true;
                    ammo--;
                    UpdateClip();
                }
            }
            // Any rearward drag past -0.101 moves the tutorial from step 1 to step 2.
            if (slideCalc < -0.101f && tutorialStep == 1) TutorialStep(2);
        }
        if (UnityEngine.Input.GetMouseButtonDown(0)) {
            if (firstTouch == true) {
                downX = (int)UnityEngine.Input.mousePosition.x;
                downY = (int)UnityEngine.Input.mousePosition.y;
                fingerPos = UnityEngine.Input.mousePosition;
                // Which hit tests run depends on the menu. Gun controls run only with no menu
                // open. In the settings menu, CheckCloseSettings runs before CheckSettings, and
                // the isBusy flag it raises keeps CheckSettings from reopening the menu on the
                // same tap.
                if (isSettingsMenu == false) {
                    CheckTutorial();
                    CheckZoom();
                    CheckSettings();
                    CheckFireButton();
                    CheckReloadButton();
                    CheckColliders();
                    CheckOtherSide();
                } else if (isAccessoriesMenu == true) {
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
        // Every release bumps triggerTapReference, which ends any automatic burst. It also opens a
        // 0.11 s AutoFireHold window in which a new press keeps the old tap reference.
        if (UnityEngine.Input.GetMouseButtonUp(0)) {
            if (firstTouch) {
                triggerTapReference++;
                triggerHeldDown = false;
                StartCoroutine_Auto(AutoFireHold());
                upX = (int)UnityEngine.Input.mousePosition.x;
                upY = (int)UnityEngine.Input.mousePosition.y;
                GUIFireButton.texture = fireButtonInactiveGUI;
                if (isSettingsMenu == false) {
                    if (userSliding == true) {
                        // Release volume grows with how far the slide was pulled. It is clamped to
                        // 0..0.08 and divided by 0.08, so slideCalc -0.04 plays at 0.5 and
                        // anything past -0.08 plays at full volume.
                        float volumeCalc = -slideCalc;
                        volumeCalc = UnityEngine.Mathf.Clamp(volumeCalc, 0, 0.08f);
                        volumeCalc = volumeCalc / 0.08f;
                        userSliding = false;
                        topLock = false;
                        topLockOffset = 0;
                        if (hammerSoundHasTriggered == true) {
                            // After a full pull: if the bolt was already locked open and has not
                            // closed during the drag, the release closes it and chambers a round.
                            // Otherwise the bolt stays open at the rear until the next stroke.
                            if (isOpen == true && letGoSoundHasTriggered == false && manualCloseBolt == false) {
                                letGoSoundHasTriggered = true;
                                isOpen = false;
                                hammerSoundHasTriggered = false;
                                slideOffsetCalc = false;
                                slide.transform.position = new UnityEngine.Vector3(slideReturnPosition, slide.transform.position.y, slide.transform.position.z);
                                audio.PlayOneShot(letGo, volumeCalc);
                                if (ammo > 0) {
                                    chambered = true;
                                    ammo--;
                                    UpdateClip();
                                }
                            } else {
                                isOpen = true;
                                slideOffsetCalc = false;
                            }
                        } else {
                            hammerSoundHasTriggered = false;
                            if (manualCloseBolt == false) audio.PlayOneShot(letGo, volumeCalc); else manualCloseBolt = false;
                            slideOffsetCalc = false;
                            slide.transform.position = new UnityEngine.Vector3(slideReturnPosition, slide.transform.position.y, slide.transform.position.z);
                            isOpen = false;
                            letGoSoundHasTriggered = true;
                        }
                    }
                    triggerOffsetCalc = false;
                    triggerPulledBack = false;
                    gunBody.animation.wrapMode = UnityEngine.WrapMode.ClampForever;
                }
            }
            else firstTouch = true;
        }
        // While held, outside menus, the slide follows the finger through SlideTouch.
        if (UnityEngine.Input.GetMouseButton(0)) {
            if (firstTouch == true) {
                mouseX = (int)UnityEngine.Input.mousePosition.x;
                mouseY = (int)UnityEngine.Input.mousePosition.y;
                if (isSettingsMenu == false) SlideTouch();
            }
        }
    }
    /// <summary>
    /// A tap on the zoom button starts the zoom coroutine only when no zoom animation is running,
    /// so taps during a transition are dropped.
    /// </summary>
    public virtual void CheckZoom() {
        if (GUIZoomButton.guiTexture.HitTest(fingerPos) && zooming == false) {
            StartCoroutine_Auto(Zoom());
            cameraControlScript.SetNavigate(false);
        }
    }
    public virtual void CheckBackToGunSelection() {
        if (GUIControlSelectGun.guiTexture.HitTest(fingerPos)) {
            UnityEngine.Time.timeScale = 1;
            UnityEngine.PlayerPrefs.SetString("LoadLevel", "GunSelection4");
            audio.PlayOneShot(menuSound1);
            UnityEngine.Application.LoadLevel("Loading");
        }
    }
    /// <summary>
    /// Toggles zoom by stepping the field of view once per 0.016*slowMoFactor seconds. Zooming out
    /// goes 9.175, 10.175 … 15.175 and then snaps to 16.5. Zooming in goes 16, 15 … 11 and then
    /// settles at 9.175. zooming blocks a new toggle until the steps finish.
    /// </summary>
    public virtual System.Collections.IEnumerator Zoom() {
        if (zoomedIn == true) {
            zooming = true;
            zoomedIn = false;
            cameraControlScript.zoomedIn = false;
            if (silenced == false && knifeActive == false) cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI()); else cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
            GUIZoomButton.texture = zoomButtonInactiveGUI;
            for (float fov = 9.175f; fov < 16; fov += 1) {
                mainCamera.fieldOfView = fov;
                {
                    yield return new UnityEngine.WaitForSeconds(0.016f * slowMoFactor);
                }
            }
            mainCamera.fieldOfView = 16.5f;
            zooming = false;
        } else {
            // Zooming in turns the tutorial off first, and ToggleTutorialObjects zooms back out
            // when the tutorial is turned on, so the two are never active together.
            if (isTutorialOn == true) ToggleTutorialObjects();
            zooming = true;
            GUIZoomButton.texture = zoomButtonActiveGUI;
            zoomedIn = true;
            cameraControlScript.zoomedIn = true;
            cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
            mainCamera.fieldOfView = 9.175f;
            for (float fov = 16; fov > 10; fov -= 1) {
                mainCamera.fieldOfView = fov;
                {
                    yield return new UnityEngine.WaitForSeconds(0.016f * slowMoFactor);
                }
            }
            mainCamera.fieldOfView = 9.175f;
            zooming = false;
        }
    }
    public virtual void CheckSlowMo() {
        if (slowMoGUI.guiTexture.HitTest(fingerPos)) {
            SlowMo();
            cameraControlScript.SetNavigate(false);
        }
    }
    /// <summary>
    /// Toggles slow motion. The global time scale drops to 0.25, audio pitch to 0.75, and the
    /// muzzle, touch-pad, camera speed and shell frame timing are all switched together. Turning it
    /// off restores each of them to its normal value.
    /// </summary>
    public virtual void SlowMo() {
        if (isSlowMo == true) {
            audio.PlayOneShot(menuSound1);
            isSlowMo = false;
            newMuzzleAnimationScript.isSlowMo = false;
            cameraControlScript.moveTouchPad.slowMoFactor = 1;
            slowMoGUI.texture = fastMo2DTexture;
            audio.pitch = 1;
            UnityEngine.Time.timeScale = 1;
            slowMoFactor = 1;
            cameraControlScript.speed = 1;
            animationFrameTime = 0.016f;
        } else {
            audio.PlayOneShot(menuSound2);
            isSlowMo = true;
            newMuzzleAnimationScript.isSlowMo = true;
            cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
            slowMoGUI.texture = slowMo2DTexture;
            UnityEngine.Time.timeScale = 0.25f;
            slowMoFactor = 0.25f;
            audio.pitch = 0.75f;
            cameraControlScript.speed = 2;
            animationFrameTime = 0.01f;
        }
    }
    public virtual void CheckLimitedAmmo() {
        if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos)) {
            LimitAmmo();
            cameraControlScript.SetNavigate(false);
        }
    }
    /// <summary>
    /// Turning unlimited ammo on also refills the magazine to 10. From then on, UpdateClip tops it
    /// back up to 9 whenever it reaches 1.
    /// </summary>
    public virtual void LimitAmmo() {
        if (unlimitedAmmo == true) {
            audio.PlayOneShot(menuSound1);
            unlimitedAmmo = false;
            unlimitedAmmoGUI.texture = limitedAmmoTexture;
        } else {
            audio.PlayOneShot(menuSound2);
            unlimitedAmmo = true;
            unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
            ammo = 10;
            UpdateClip();
        }
    }
    public virtual void CheckThumbstick() {
        if (thumbstickControlGUI.guiTexture.HitTest(fingerPos)) {
            SetThumbstick();
            cameraControlScript.SetNavigate(false);
        }
    }
    /// <summary>
    /// Flips the thumbstick direction between 1 and -1 and stores it in PlayerPrefs, so Start
    /// restores it in later sessions.
    /// </summary>
    public virtual void SetThumbstick() {
        if (regularThumbstick == true) {
            audio.PlayOneShot(menuSound1);
            regularThumbstick = false;
            UnityEngine.PlayerPrefs.SetFloat("thumbstickDirection", -1.0f);
            cameraControlScript.thumbstickDirection = -1.0f;
            thumbstickControlGUI.texture = invertedControlTexture;
        } else {
            audio.PlayOneShot(menuSound2);
            regularThumbstick = true;
            UnityEngine.PlayerPrefs.SetFloat("thumbstickDirection", 1.0f);
            cameraControlScript.thumbstickDirection = 1.0f;
            thumbstickControlGUI.texture = regularControlTexture;
        }
    }
    /// <summary>
    /// Eases the camera back to its original position over 31 steps, each waiting
    /// 0.016*slowMoFactor seconds.
    /// </summary>
    public virtual System.Collections.IEnumerator ReturnCamera() {
        for (int i = 1; i < 32; i++) {
            cameraTransform.position = UnityEngine.Vector3.Lerp(cameraTransform.position, originalCameraPosition, UnityEngine.Time.deltaTime * 25);
            {
                yield return new UnityEngine.WaitForSeconds(0.016f * slowMoFactor);
            }
        }
    }
    public virtual void CheckOtherSide() {
        if (otherSideGUI.guiTexture.HitTest(fingerPos) && movingToOtherSide == false) {
            StartCoroutine_Auto(ToggleOtherSide());
        }
    }
    /// <summary>
    /// Flips the view in two stages. First the offsets move the camera partway and 0.175 up. After
    /// 0.25 s, the front and back models are swapped, the camera is turned to yaw 180 or 0, the
    /// clip indicator is mirrored by negating its x scale, and the final offset is set. Update does
    /// the camera movement itself.
    /// </summary>
    public virtual System.Collections.IEnumerator ToggleOtherSide() {
        movingToOtherSide = true;
        if (viewNormal == true) {
            viewNormal = false;
            viewDifferentOffset = 1.72f;
            viewHeightJumpOffset = 0.175f;
            yield return new UnityEngine.WaitForSeconds(0.25f * slowMoFactor);
            gunFront.active = false;
            gunBack.active = true;
            int cameraYaw = 180;
            UnityEngine.Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
            cameraAngles.y = cameraYaw;
            mainCamera.transform.localEulerAngles = cameraAngles;
            float clipScaleX = -0.1527f;
            UnityEngine.Vector3 clipScale = clipIndicator.transform.localScale;
            clipScale.x = clipScaleX;
            clipIndicator.transform.localScale = clipScale;
            if (isTutorialOn == true) TutorialStep(tutorialStep);
            viewDifferentOffset = 3.5f;
            viewHeightJumpOffset = 0;
        } else {
            viewNormal = true;
            viewDifferentOffset = 1.72f;
            viewHeightJumpOffset = 0.175f;
            yield return new UnityEngine.WaitForSeconds(0.25f * slowMoFactor);
            gunFront.active = true;
            gunBack.active = false;
            int cameraYaw = 0;
            UnityEngine.Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
            cameraAngles.y = cameraYaw;
            mainCamera.transform.localEulerAngles = cameraAngles;
            float clipScaleX = 0.1527f;
            UnityEngine.Vector3 clipScale = clipIndicator.transform.localScale;
            clipScale.x = clipScaleX;
            clipIndicator.transform.localScale = clipScale;
            if (isTutorialOn == true) TutorialStep(tutorialStep);
            viewDifferentOffset = 0;
            viewHeightJumpOffset = 0;
        }
        // movingToOtherSide blocks another flip and slide dragging until this point is reached.
        movingToOtherSide = false;
    }
    public virtual void CheckSettings() {
        if (GUISettingsButton.guiTexture.HitTest(fingerPos) && isSettingsMenu == false && isBusy == false) {
            StartCoroutine_Auto(ToggleSettings());
        }
    }
    /// <summary>
    /// Opens or closes the settings menu, or closes the accessories menu if that one is open. The
    /// single-frame yield keeps isBusy set until the next frame, so the same tap cannot toggle the
    /// menu again.
    /// </summary>
    public virtual System.Collections.IEnumerator ToggleSettings() {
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
            // Opening settings hides the tutorial overlay.
            if (isTutorialOn == true) ToggleTutorialObjects();
        }
        yield return null;
        isBusy = false;
    }
    public virtual void CheckCloseSettings() {
        // Any tap outside the settings panel closes it, except a tap on the gun-selection button,
        // which leaves the scene through CheckBackToGunSelection.
        if (settingsMenuGUI.guiTexture.HitTest(fingerPos) == false && isSettingsMenu == true && GUIControlSelectGun.guiTexture.HitTest(fingerPos) == false) {
            StartCoroutine_Auto(ToggleSettings());
        }
    }
    public virtual void CheckTutorial() {
        if (GUITutorialButton.guiTexture.HitTest(fingerPos)) {
            ToggleTutorialObjects();
        }
    }
    /// <summary>
    /// Turning the tutorial on cancels slow motion and zoom, then redraws the current step. Turning
    /// it off hides the text and arrow and fades out the trigger marker.
    /// </summary>
    public virtual void ToggleTutorialObjects() {
        if (isTutorialOn == false) {
            if (isSlowMo == true) SlowMo();
            GUITutorialButton.texture = tutorialButtonActiveGUI;
            isTutorialOn = true;
            tutorialText.enabled = true;
            if (zoomedIn == true) StartCoroutine_Auto(Zoom());
            TutorialStep(tutorialStep);
        } else {
            isTutorialOn = false;
            GUITutorialButton.texture = tutorialButtonInactiveGUI;
            tutorialText.enabled = false;
            TutorialArrow.enabled = false;
            if (TutorialTrigger.enabled) StartCoroutine_Auto(FadeOut(TutorialTrigger));
        }
    }
    /// <summary>
    /// Eases the arrow's x toward arrowDestination at a rate of deltaTime*4/slowMoFactor. The loop
    /// lasts only while the step that started it is current and the tutorial is on, so changing the
    /// step ends the old animation.
    /// </summary>
    public virtual System.Collections.IEnumerator AnimateArrow() {
        TutorialArrow.enabled = true;
        UnityEngine.Transform arrowTransform = TutorialArrow.transform;
        if (tutorialStep == 2) {
            while (tutorialStep == 2 && isTutorialOn == true) {
                float arrowX = UnityEngine.Mathf.Lerp(arrowTransform.position.x, arrowDestination, UnityEngine.Time.deltaTime * 4 / slowMoFactor);
                UnityEngine.Vector3 arrowPosition = arrowTransform.position;
                arrowPosition.x = arrowX;
                arrowTransform.position = arrowPosition;
                yield return new UnityEngine.WaitForSeconds(0.016f);
            }
        }
        if (tutorialStep == 3) {
            while (tutorialStep == 3 && isTutorialOn == true) {
                float arrowX = UnityEngine.Mathf.Lerp(arrowTransform.position.x, arrowDestination, UnityEngine.Time.deltaTime * 4 / slowMoFactor);
                UnityEngine.Vector3 arrowPosition = arrowTransform.position;
                arrowPosition.x = arrowX;
                arrowTransform.position = arrowPosition;
                yield return new UnityEngine.WaitForSeconds(0.016f);
            }
        }
    }
    /// <summary>
    /// currentTapReference is refreshed only outside the 0.11 s window after a release, so a quick
    /// re-press continues the previous tap's reference.
    /// </summary>
    public virtual void CheckFireButton() {
        if (GUIFireButton.guiTexture.HitTest(fingerPos)) {
            if (autoFireHold == false) currentTapReference = triggerTapReference;
            triggerHeldDown = true;
            if (isBusy == false && isFiring == false) FireFromButton();
        }
    }
    public virtual System.Collections.IEnumerator AutoFireHold() {
        autoFireHold = true;
        yield return new UnityEngine.WaitForSeconds(0.11f);
        autoFireHold = false;
    }
    /// <summary>
    /// Fires if the bolt is closed and a round is chambered, otherwise clicks empty. With ammo 0
    /// the shot is the last one and leaves the chamber empty. Otherwise a magazine round replaces
    /// it (ammo 3 becomes 2). The button texture turns active for any attempt made while not busy.
    /// </summary>
    public virtual void FireFromButton() {
        if (isBusy == false && isOpen == false) {
            if (chambered == true) {
                FireGun();
                if (ammo == 0) chambered = false;
                if (ammo > 0) {
                    ammo--;
                    UpdateClip();
                }
                if (unlimitedAmmo == true && needsBump == true) chambered = false;
                StartCoroutine_Auto(triggerHold());
            } else audio.PlayOneShot(emptyClick);
            GUIFireButton.texture = fireButtonActiveGUI;
        }
    }
    /// <summary>
    /// After 0.1 s, fires again only if no release has happened since the burst began.
    /// </summary>
    public virtual System.Collections.IEnumerator ConstantFireTimer() {
        yield return new UnityEngine.WaitForSeconds(0.1f);
        if (triggerTapReference == currentTapReference) CheckAutoFire();
    }
    /// <summary>
    /// Each automatic shot schedules the next ConstantFireTimer, so a held trigger repeats every
    /// 0.1 s until it is released or the chamber is empty.
    /// </summary>
    public virtual void CheckAutoFire() {
        if (triggerHeldDown == true) {
            if (chambered == true) {
                FireGun();
                StartCoroutine_Auto(ConstantFireTimer());
                if (ammo == 0) chambered = false;
                if (ammo > 0) {
                    ammo--;
                    UpdateClip();
                }
                if (unlimitedAmmo == true && needsBump == true) chambered = false;
            } else audio.PlayOneShot(emptyClick);
        }
    }
    /// <summary>
    /// With needsBump set, the reload button plays Bump instead. Otherwise it starts Reload unless
    /// one is already running.
    /// </summary>
    public virtual void CheckReloadButton() {
        if (GUIControlReload.guiTexture.HitTest(fingerPos)) {
            if (needsBump == false) {
                cameraControlScript.SetNavigate(false);
                if (isReloading == false) StartCoroutine_Auto(Reload());
            } else {
                needsBump = false;
                StartCoroutine_Auto(Bump());
            }
        }
    }
    /// <summary>
    /// Reload sequence: the bolt opens if it is closed (0.8 s), the magazine is set to 10, and
    /// then, unless busy or firing, the insert animation runs (0.95 s), a round is chambered, the
    /// bolt closes after 0.7 s, and the count ends at 9 in the magazine plus one chambered. If busy
    /// or firing, only the count is refilled and nothing is chambered.
    /// </summary>
    public virtual System.Collections.IEnumerator Reload() {
        isReloading = true;
        if (isOpen == false) {
            gunBody.animation.Play("Open");
            audio.PlayOneShot(pullBack);
            yield return new UnityEngine.WaitForSeconds(0.8f);
        }
        audio.PlayOneShot(reload1);
        ammo = 10;
        UpdateClip();
        if (isBusy == false && isFiring == false) {
            isBusy = true;
            gunBody.animation.Rewind("Insert");
            gunBody.animation.Play("Insert");
            yield return new UnityEngine.WaitForSeconds(0.95f);
            audio.PlayOneShot(reload2);
            clipFull.active = true;
            hasClip = true;
            isBusy = false;
            ammo = 10;
            UpdateClip();
            chambered = true;
            yield return new UnityEngine.WaitForSeconds(0.7f);
            gunBody.animation.Play("Close");
            yield return new UnityEngine.WaitForSeconds(0.05f);
            audio.PlayOneShot(reload3);
            ammo = 9;
            UpdateClip();
            isOpen = false;
        }
        isReloading = false;
        TutorialStep(1);
    }
    /// <summary>
    /// Refills the magazine to 10 and plays the bump animation. The top-lock variant is used while
    /// the slide drag is held at the rear.
    /// </summary>
    public virtual System.Collections.IEnumerator Bump() {
        ammo = 10;
        UpdateClip();
        audio.PlayOneShot(reload3);
        if (topLock == false) {
            gunBody.animation.Rewind("Bump");
            gunBody.animation.Play("Bump");
        } else {
            gunBody.animation.Rewind("BumpToplock");
            gunBody.animation.Play("BumpToplock");
        }
        yield return new UnityEngine.WaitForSeconds(0.3f);
    }
    /// <summary>
    /// Raycasts up to 5 units from the touch point. A hit on the collider named TriggerControl
    /// fires like the fire button. Here the chamber is emptied at ammo 0 only while hasClip is
    /// true.
    /// </summary>
    public virtual void CheckColliders() {
        if (isFiring == false) {
            UnityEngine.Ray ray = UnityEngine.Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);
            UnityEngine.RaycastHit hit;
            if (UnityEngine.Physics.Raycast(ray, out hit, 5)) {
                if (hit.collider.name == "TriggerControl") {
                    triggerHeldDown = true;
                    cameraControlScript.SetNavigate(false);
                    if (autoFireHold == false) currentTapReference = triggerTapReference;
                    if (isBusy == false && isOpen == false) {
                        if (chambered == true) {
                            FireGun();
                            if (ammo == 0 && hasClip == true) chambered = false;
                            if (ammo > 0) {
                                ammo--;
                                UpdateClip();
                            }
                            if (unlimitedAmmo == true && needsBump == true) chambered = false;
                            StartCoroutine_Auto(triggerHold());
                        } else audio.PlayOneShot(emptyClick);
                    }
                }
            }
        }
    }
    /// <summary>
    /// An empty magazine plays the locked-open firing animation and opens the bolt, which moves the
    /// tutorial to step 4. Any other shot rewinds and replays the normal firing animation. Every
    /// shot ejects a shell and shows the muzzle effect.
    /// </summary>
    public virtual void FireGun() {
        if (isTutorialOn == true && firstBulletFired == false) {
            firstBulletFired = true;
            if (TutorialTrigger.enabled) StartCoroutine_Auto(FadeOut(TutorialTrigger));
        }
        // Callers read ammo after calling FireGun, so the count checked here is the one before
        // this shot's magazine decrement.
        if (ammo == 0) {
            gunBody.animation.Play("FireTopLock");
            isOpen = true;
            TutorialStep(4);
        } else {
            gunBody.animation.Rewind("Fire");
            gunBody.animation.Play("Fire");
        }
        StartCoroutine_Auto(EjectShell());
        Flash();
    }
    /// <summary>
    /// Reuses one of eight pooled shells, chosen by ejectShellReference, plays its ejection
    /// animation with a random slow or fast spin, and plays one of three landing sounds after a
    /// delay.
    /// </summary>
    public virtual System.Collections.IEnumerator EjectShell() {
        UnityEngine.GameObject ejectedShell = null;
        int shellSoundReference;
        shellSoundReference = default(int);
        int shellIndex = ejectShellReference;
        if (shellIndex == 1) ejectedShell = shell1;
        else if (shellIndex == 2) ejectedShell = shell2;
        else if (shellIndex == 3) ejectedShell = shell3;
        else if (shellIndex == 4) ejectedShell = shell4;
        else if (shellIndex == 5) ejectedShell = shell5;
        else if (shellIndex == 6) ejectedShell = shell6;
        else if (shellIndex == 7) ejectedShell = shell7;
        else if (shellIndex == 8) ejectedShell = shell8;
        ejectedShell.active = true;
        ejectedShell.animation.Rewind("Eject");
        ejectedShell.animation.Play("Eject");
        int randomShellSpeed = UnityEngine.Random.Range(0, 2);
        if (randomShellSpeed == 0) StartCoroutine_Auto(ShellSpinSlow(ejectedShell));
        else StartCoroutine_Auto(ShellSpinFast(ejectedShell));
        // ejectShellReference / 10 is integer division, so for indexes 1..8 it adds 0 and the
        // delay is 0.6 s.
        float waitTime = 0.6f + ejectShellReference / 10;
        // Advances the pool index through 1..8: 3 becomes 4, and 8 wraps through 0 to 1.
        ejectShellReference = ejectShellReference % 8;
        ejectShellReference++;
        yield return new UnityEngine.WaitForSeconds(waitTime);
        shellSoundReference = UnityEngine.Random.Range(0, 3);
        int soundIndex = shellSoundReference;
        if (soundIndex == 0) audio.PlayOneShot(shellEmpty);
        else if (soundIndex == 1) audio.PlayOneShot(shellEmpty2);
        else if (soundIndex == 2) audio.PlayOneShot(shellEmpty3);
    }
    /// <summary>
    /// Steps the shell's texture offset over an 8-column sheet. The first pass covers rows 0 to
    /// -0.1875 and the second covers -0.25 to -0.4375, in 0.0625 steps. That is 7 columns × 4 rows
    /// × 2 passes = 56 frames after a 0.02 s delay.
    /// </summary>
    public virtual System.Collections.IEnumerator ShellSpinSlow(UnityEngine.GameObject shell) {
        yield return new UnityEngine.WaitForSeconds(0.02f);
        for (float i = 1; i < 8; i += 1) {
            shell.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0.125f * i, 0));
            {
                yield return new UnityEngine.WaitForSeconds(animationFrameTime);
            }
            shell.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0.125f * i, -0.0625f));
            {
                yield return new UnityEngine.WaitForSeconds(animationFrameTime);
            }
            shell.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0.125f * i, -0.125f));
            {
                yield return new UnityEngine.WaitForSeconds(animationFrameTime);
            }
            shell.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0.125f * i, -0.1875f));
            {
                yield return new UnityEngine.WaitForSeconds(animationFrameTime);
            }
        }
        for (float i = 1; i < 8; i += 1) {
            shell.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0.125f * i, -0.25f));
            {
                yield return new UnityEngine.WaitForSeconds(animationFrameTime);
            }
            shell.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0.125f * i, -0.3125f));
            {
                yield return new UnityEngine.WaitForSeconds(animationFrameTime);
            }
            shell.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0.125f * i, -0.375f));
            {
                yield return new UnityEngine.WaitForSeconds(animationFrameTime);
            }
            shell.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0.125f * i, -0.4375f));
            {
                yield return new UnityEngine.WaitForSeconds(animationFrameTime);
            }
        }
    }
    /// <summary>
    /// Plays the same sheet using every other row (0.125 steps), repeated twice. That is also 56
    /// frames, so it covers the sheet twice as fast.
    /// </summary>
    public virtual System.Collections.IEnumerator ShellSpinFast(UnityEngine.GameObject shell) {
        for (int p = 0; p < 2; p++) {
            for (float i = 1; i < 8; i += 1) {
                shell.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0.125f * i, 0));
                {
                    yield return new UnityEngine.WaitForSeconds(animationFrameTime);
                }
                shell.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0.125f * i, -0.125f));
                {
                    yield return new UnityEngine.WaitForSeconds(animationFrameTime);
                }
            }
            for (float i = 1; i < 8; i += 1) {
                shell.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0.125f * i, -0.25f));
                {
                    yield return new UnityEngine.WaitForSeconds(animationFrameTime);
                }
                shell.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0.125f * i, -0.375f));
                {
                    yield return new UnityEngine.WaitForSeconds(animationFrameTime);
                }
            }
        }
    }
    /// <summary>
    /// Shows the indicator texture for ammo 0..10. Counts outside that range leave the texture
    /// unchanged. With unlimited ammo, reaching 1 resets the count to 9 while this call still shows
    /// the 1-round texture.
    /// </summary>
    public virtual void UpdateClip() {
        int ammoCount = ammo;
        if (ammoCount == 0) clipIndicator.texture = ammo0;
        else if (ammoCount == 1) {
            clipIndicator.texture = ammo1;
            if (unlimitedAmmo == true) ammo = 9;
        } else if (ammoCount == 2) clipIndicator.texture = ammo2;
        else if (ammoCount == 3) clipIndicator.texture = ammo3;
        else if (ammoCount == 4) clipIndicator.texture = ammo4;
        else if (ammoCount == 5) clipIndicator.texture = ammo5;
        else if (ammoCount == 6) clipIndicator.texture = ammo6;
        else if (ammoCount == 7) clipIndicator.texture = ammo7;
        else if (ammoCount == 8) clipIndicator.texture = ammo8;
        else if (ammoCount == 9) clipIndicator.texture = ammo9;
        else if (ammoCount == 10) clipIndicator.texture = ammo10;
    }
    /// <summary>
    /// The silenced shot plays only its sound. The normal shot activates the muzzle flash and
    /// restarts its animation at frame 0.
    /// </summary>
    public virtual void Flash() {
        if (silenced == true) audio.PlayOneShot(silencedGunShot);
        else {
            newMuzzleFlash.active = true;
            newMuzzleAnimationScript.animationIndex = 0;
            audio.PlayOneShot(gunShot);
        }
    }
    /// <summary>
    /// Ejects a live round from the same 8-slot index and timing as EjectShell, but uses the bullet
    /// objects and plays the full-round sound after 0.6 s.
    /// </summary>
    public virtual System.Collections.IEnumerator EjectBullet() {
        UnityEngine.GameObject ejectedShell = null;
        int bulletIndex = ejectShellReference;
        if (bulletIndex == 1) ejectedShell = bullet1;
        else if (bulletIndex == 2) ejectedShell = bullet2;
        else if (bulletIndex == 3) ejectedShell = bullet3;
        else if (bulletIndex == 4) ejectedShell = bullet4;
        else if (bulletIndex == 5) ejectedShell = bullet5;
        else if (bulletIndex == 6) ejectedShell = bullet6;
        else if (bulletIndex == 7) ejectedShell = bullet7;
        else if (bulletIndex == 8) ejectedShell = bullet8;
        ejectedShell.active = true;
        ejectedShell.animation.Rewind("Eject");
        ejectedShell.animation.Play("Eject");
        int randomShellSpeed = UnityEngine.Random.Range(0, 2);
        if (randomShellSpeed == 0) StartCoroutine_Auto(ShellSpinSlow(ejectedShell));
        else StartCoroutine_Auto(ShellSpinFast(ejectedShell));
        float waitTime = 0.6f + ejectShellReference / 10;
        ejectShellReference = ejectShellReference % 8;
        ejectShellReference++;
        yield return new UnityEngine.WaitForSeconds(waitTime);
        audio.PlayOneShot(shellFull);
    }
    /// <summary>
    /// Marks a shot in progress for 0.2 s of scaled time.
    /// </summary>
    public virtual System.Collections.IEnumerator triggerHold() {
        isFiring = true;
        yield return new UnityEngine.WaitForSeconds(0.2f);
        isFiring = false;
    }
    public virtual void CheckSlide() {
    }
    public virtual void ToggleFilteredTexture() {
    }
    /// <summary>
    /// Raycasts up to 5 units to the SlideControl collider. The first hit of a drag records
    /// slideOffset, and later hits move the slide by the finger's x travel from that point. The
    /// slide is drawn only while the result stays strictly between -0.15 and the rest position.
    /// </summary>
    public virtual void SlideTouch() {
        UnityEngine.Ray ray = UnityEngine.Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);
        UnityEngine.RaycastHit hit;
        if (UnityEngine.Physics.Raycast(ray, out hit, 5) && hit.collider.name == "SlideControl" && movingToOtherSide == false) {
            cameraControlScript.SetNavigate(false);
            if (slideOffsetCalc == false) {
                slideOffset = hit.point.x;
                // When the bolt is locked open, the drag starts 0.065 further back, so the slide
                // begins from its held-open position instead of jumping forward.
                if (isOpen == true) slideOffset += 0.065f;
                slideOffsetCalc = true;
            }
            slideCalc = slideReturnPosition + hit.point.x - slideOffset;
            if (!(slideCalc <= -0.15f) && !(slideCalc >= slideReturnPosition)) {
                slide.transform.position = new UnityEngine.Vector3(slideCalc, slide.transform.position.y, slide.transform.position.z);
            }
            userSliding = true;
            gunBody.animation.wrapMode = UnityEngine.WrapMode.Once;
        }
    }
    /// <summary>
    /// Sets the tutorial stage and updates its overlay. Step 1 shows the trigger marker. Steps 2
    /// and 3 run the arrow in opposite directions. Step 4 fades out both markers. Each position has
    /// a mirrored version for the rear view, and the arrow's x scale is negated there.
    /// </summary>
    public virtual void TutorialStep(int newStep) {
        tutorialStep = newStep;
        int step = tutorialStep;
        if (step == 1) {
            tutorialText.texture = tutorialStep1;
            if (viewNormal == true) TutorialTrigger.transform.position = new UnityEngine.Vector3(0.312f, 0.4804f, 0); else TutorialTrigger.transform.position = new UnityEngine.Vector3(0.6772f, 0.4789f, 0);
            if (TutorialTrigger.enabled == false && isTutorialOn == true) StartCoroutine_Auto(FadeIn(TutorialTrigger));
            TutorialArrow.enabled = false;
            // Clearing firstBulletFired lets the next shot fade out the trigger marker again.
            firstBulletFired = false;
        } else {
            if (step == 2) {
                tutorialText.texture = tutorialStep2;
                if (viewNormal == true) {
                    TutorialArrow.transform.position = new UnityEngine.Vector3(0.3672f, 0.5208f, -1);
                    float arrowScaleX = 0.0652f;
                    UnityEngine.Vector3 arrowScale = TutorialArrow.transform.localScale;
                    arrowScale.x = arrowScaleX;
                    TutorialArrow.transform.localScale = arrowScale;
                    arrowDestination = 0.1927f;
                } else {
                    TutorialArrow.transform.position = new UnityEngine.Vector3(0.5187f, 0.5208f, -1);
                    float arrowScaleX = -0.0652f;
                    UnityEngine.Vector3 arrowScale = TutorialArrow.transform.localScale;
                    arrowScale.x = arrowScaleX;
                    TutorialArrow.transform.localScale = arrowScale;
                    arrowDestination = 0.7228f;
                }
                if (isTutorialOn == true) {
                    StartCoroutine_Auto(AnimateArrow());
                    if (TutorialTrigger.enabled) StartCoroutine_Auto(FadeOut(TutorialTrigger));
                }
            } else if (step == 3) {
                tutorialText.texture = tutorialStep3;
                if (viewNormal == true) {
                    TutorialArrow.transform.position = new UnityEngine.Vector3(0.1927f, 0.5208f, -1);
                    float arrowScaleX = -0.0652f;
                    UnityEngine.Vector3 arrowScale = TutorialArrow.transform.localScale;
                    arrowScale.x = arrowScaleX;
                    TutorialArrow.transform.localScale = arrowScale;
                    arrowDestination = 0.3672f;
                } else {
                    TutorialArrow.transform.position = new UnityEngine.Vector3(0.7228f, 0.5208f, -1);
                    float arrowScaleX = 0.0652f;
                    UnityEngine.Vector3 arrowScale = TutorialArrow.transform.localScale;
                    arrowScale.x = arrowScaleX;
                    TutorialArrow.transform.localScale = arrowScale;
                    arrowDestination = 0.5187f;
                }
                if (isTutorialOn == true) {
                    StartCoroutine_Auto(AnimateArrow());
                    if (TutorialTrigger.enabled) StartCoroutine_Auto(FadeOut(TutorialTrigger));
                }
            } else if (step == 4) {
                tutorialText.texture = tutorialStep4;
                if (TutorialArrow.enabled == true) StartCoroutine_Auto(FadeOut(TutorialArrow));
                if (isTutorialOn == true && TutorialTrigger.enabled) StartCoroutine_Auto(FadeOut(TutorialTrigger));
            }
        }
    }
    /// <summary>
    /// Starts the texture fully transparent, enables it, and raises alpha by 0.025 each frame up to
    /// 0.475 (20 frames), then sets it to exactly 0.5.
    /// </summary>
    public virtual System.Collections.IEnumerator FadeIn(UnityEngine.GUITexture fadeIn) {
        int startAlpha = 0;
        UnityEngine.Color startColor = fadeIn.color;
        startColor.a = startAlpha;
        fadeIn.color = startColor;
        fadeIn.enabled = true;
        for (float i = 0; i < 0.5f; i += 0.025f) {
            float alpha = i;
            UnityEngine.Color fadeColor = fadeIn.color;
            fadeColor.a = alpha;
            fadeIn.color = fadeColor;
            yield return null;
        }
        float endAlpha = 0.5f;
        UnityEngine.Color endColor = fadeIn.color;
        endColor.a = endAlpha;
        fadeIn.color = endColor;
    }
    /// <summary>
    /// Lowers alpha by 0.025 each frame from 0.5, then disables the texture. Alpha is reset to 0.5
    /// so the texture has its resting alpha if it is enabled again without a fade.
    /// </summary>
    public virtual System.Collections.IEnumerator FadeOut(UnityEngine.GUITexture fadeOut) {
        for (float i = 0.5f; i > 0; i -= 0.025f) {
            float alpha = i;
            UnityEngine.Color fadeColor = fadeOut.color;
            fadeColor.a = alpha;
            fadeOut.color = fadeColor;
            yield return null;
        }
        fadeOut.enabled = false;
        float resetAlpha = 0.5f;
        UnityEngine.Color resetColor = fadeOut.color;
        resetColor.a = resetAlpha;
        fadeOut.color = resetColor;
    }
    /// <summary>
    /// Finds the camera control and muzzle animation components and hides the muzzle flash. SlowMo,
    /// Zoom, Flash and the hit tests all dereference these two references.
    /// </summary>
    public virtual void Main() {
        cameraControlScript = mainCamera.GetComponent(typeof(SVT40CameraControl)) as SVT40CameraControl;
        newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
        newMuzzleFlash.active = false;
    }
}
