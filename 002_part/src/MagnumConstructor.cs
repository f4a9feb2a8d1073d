/*
 * Drives an interactive revolver on a touch screen, turning taps, drags, device shakes and
 * orientation changes into cocking, firing, opening the cylinder, sliding rounds in and dumping
 * shells. Update reads the pointer each frame: presses go to the Check methods, releases to the
 * release logic, and held drags to SlideTouch, while FixedUpdate turns accelerometer shakes into a
 * shot or a reload. Gun state lives in shared fields: ammo, the six position flags for loaded
 * slots, and chamberPosition. Flags such as isFiring, isBusy, zooming and chamberOut decide which
 * actions may start. Timed work runs in coroutines whose scaled waits are multiplied by
 * slowMoFactor, so they keep the same real-time length when Time.timeScale is lowered.
 */
using System.Collections;
using Boo.Lang;
using UnityEngine;
/// <summary>
/// One MonoBehaviour holds all gun, menu, zoom and tutorial state. Scene objects, textures and
/// sounds are public fields assigned in the Inspector, and most runtime state is public too, so the
/// Inspector can show it.
/// </summary>
[System.Serializable]
public class MagnumConstructor : MonoBehaviour {
    /// <summary>
    /// Stays false until the first pointer release. Until then presses, drags, Escape and Menu are
    /// ignored, so a touch already down when the scene starts cannot trigger a control.
    /// </summary>
    public bool firstTouch;
    /// <summary>
    /// Screen position of the latest press. Every GUITexture HitTest in the Check methods, and the
    /// move-strip tests in SlideTouch, use this stored point rather than the live mouse position.
    /// </summary>
    private Vector3 fingerPos;
    public bool hasBaseWeaponPack;
    public GameObject gunBody;
    public GameObject hammer;
    public GameObject trigger;
    public GameObject silencer;
    public GameObject chamber;
    public GameObject unloadParent;
    public GameObject gunBack;
    public GameObject chamberOtherSide;
    public GameObject newMuzzleFlash;
    public GameObject reloadControlCollider;
    public GameObject clipFull;
    public GameObject clipEmpty;
    public Camera mainCamera;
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
    public GUITexture GUIControl6Move;
    public GUITexture GUIControl5Move;
    public GUITexture GUIControl4Move;
    public GUITexture GUIControl3Move;
    public GUITexture GUIControl2Move;
    public GUITexture GUIControl1Move;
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
    /// Current tutorial step, 1 to 5. TutorialStep writes it, and AnimateArrow keeps looping only
    /// while it is 4 and the tutorial is on.
    /// </summary>
    public int tutorialStep = 1;
    public bool isTutorialOn;
    /// <summary>
    /// True while AnimateArrow's loop runs, so TutorialStep(4) does not start a second copy.
    /// </summary>
    public bool arrowAnimating;
    /// <summary>
    /// Viewport x that AnimateArrow eases the tutorial arrow toward; TutorialStep(4) sets it to
    /// 0.6879.
    /// </summary>
    public float arrowDestination;
    public bool firstBulletFired;
    /// <summary>
    /// Set by FireGun when a shot happens on tutorial step 1, so the TutorialStep(2) call that
    /// follows skips fading the trigger hint back in once, then clears the flag.
    /// </summary>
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
    /// Integer pixel coordinates of the last press, release and held position. CheckAccessories
    /// tests downX and downY against a fixed rectangle.
    /// </summary>
    int downX = 0;
    int downY = 0;
    int upX = 0;
    int upY = 0;
    int mouseX = 0;
    int mouseY = 0;
    float touch1 = 0;
    float touch2 = 0;
    float touch3 = 0;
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
    /// <summary>
    /// isBusy blocks new shots and settings toggles while ToggleSettings runs. isFiring is held by
    /// TriggerHold for 0.5 s after a shot. zooming and movingToOtherSide stop their coroutines from
    /// being started again mid-transition.
    /// </summary>
    public bool isSettingsMenu;
    public bool isAccessoriesMenu;
    public bool isSwiping;
    public bool isFiring;
    public bool isBusy;
    /// <summary>
    /// userSliding gates the hammer-release branch in Update; triggerSliding and slidingTrigger are
    /// set while the trigger collider is being dragged.
    /// </summary>
    public bool userSliding;
    public bool triggerSliding;
    /// <summary>
    /// Whether the slot under the hammer holds a live round. PrepFireGun recomputes it from the new
    /// slot's position flag, Reload and the hammer release can set it, and FireGun discharges only
    /// when it is true.
    /// </summary>
    public bool chambered = true;
    public bool unlimitedAmmo;
    public bool regularThumbstick;
    /// <summary>
    /// Latches once a trigger drag passes the firing threshold, so one pull fires once; release
    /// clears it.
    /// </summary>
    public bool triggerPulledBack;
    public bool silenced;
    public bool slideHold;
    /// <summary>
    /// Hammer cocked. Set by PrepFireGun or by dragging the hammer in SlideTouch, and cleared by
    /// FireGun on both a shot and an empty click. It also picks whether the cocking animation
    /// plays.
    /// </summary>
    public bool isCocked;
    /// <summary>
    /// unloadingShells blocks a second dump for one second. slidingBullets blocks tilt-unloading
    /// from the start of a rack drag until ReloadHold clears it.
    /// </summary>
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
    /// When set, the reload button runs Bump instead of Reload and clears the flag.
    /// </summary>
    public bool needsBump;
    /// <summary>
    /// Chooses the BumpToplock animation over Bump; the hammer release clears it together with
    /// topLockOffset.
    /// </summary>
    public bool topLock;
    /// <summary>
    /// spinPositionTouched marks that spinTouch holds the first hit height of the current drag on
    /// the spin control. chamberSpinning stops SpinChamber from overlapping itself.
    /// </summary>
    public bool spinPositionTouched;
    public bool chamberSpinning;
    /// <summary>
    /// Loaded flags for cylinder slots 1 to 6. FireGun clears the slot it fires, AnimateShell sets
    /// the first empty slot as a round goes in, UnloadShells clears all of them, and LimitAmmo and
    /// the unlimited refill in UpdateClip set all of them.
    /// </summary>
    public bool position1;
    public bool position2;
    public bool position3;
    public bool position4;
    public bool position5;
    public bool position6;
    /// <summary>
    /// False while the camera looks at the gun's other side. This flips the rack drag direction,
    /// the tutorial hint positions and which cylinder renderer animates.
    /// </summary>
    public bool viewNormal = true;
    /// <summary>
    /// Offsets added to originalCameraPosition: viewDifferentOffset in z, viewHeightJumpOffset in
    /// y. While not zoomed in, Update eases the camera toward that target every frame.
    /// </summary>
    public float viewDifferentOffset;
    public float viewHeightJumpOffset;
    /// <summary>
    /// Rounds left, normally 0 to 6. Bump and the unlimited refill set 7, which UpdateClip maps to
    /// no texture, so the indicator keeps its last image until the next shot brings the count to 6.
    /// </summary>
    public int ammo = 6;
    /// <summary>
    /// shellsInChamber counts cases in the cylinder, fired ones included; spentShellsInChamber
    /// counts the fired ones. UnloadShells uses both to choose which ejected sprites show as spent,
    /// then zeroes them.
    /// </summary>
    public int shellsInChamber = 6;
    public int spentShellsInChamber;
    /// <summary>
    /// zoomDirection, zoomPivot and the eject references are not read by any method here.
    /// </summary>
    public int zoomDirection;
    public int zoomPivot;
    public int ejectShellReference = 1;
    public int ejectBulletReference = 1;
    /// <summary>
    /// slideCalc sets the volume of the hammer release sound in Update. triggerOffset, triggerCalc
    /// and triggerReturnPosition hold the trigger drag's start x, its computed world x and its
    /// resting world x.
    /// </summary>
    public float slideOffset;
    public float slideCalc;
    public float slideReturnPosition;
    public float triggerOffset;
    public float triggerCalc;
    public float triggerReturnPosition;
    /// <summary>
    /// 1 normally and 0.25 in slow motion, always equal to Time.timeScale as SlowMo sets it. Scaled
    /// waits are multiplied by it so they last the same real time, and per-frame Lerp rates are
    /// divided by it to undo the smaller deltaTime.
    /// </summary>
    public float slowMoFactor;
    public float inputAcceleration;
    /// <summary>
    /// Low-pass filtered accelerometer axes carried between FixedUpdate calls. lastTime is the
    /// Time.time of the last shake that acted.
    /// </summary>
    public float myAccelerometer1;
    public float myAccelerometer2;
    public float myAccelerometer3;
    public float lastTime;
    public float topLockOffset;
    /// <summary>
    /// Scaled wait between sprite frames in ShellSpin, BulletSpin and SpinChamber. SlowMo sets
    /// 0.008 in slow motion, which is 0.032 real seconds at time scale 0.25, and 0.02 otherwise.
    /// </summary>
    public float animationFrameTime = 0.016f;
    /// <summary>
    /// Cylinder slot 1 to 6 under the hammer. PrepFireGun advances it by one with wraparound, and
    /// SpinChamber randomises it. Starting at 6 makes the first advance land on slot 1.
    /// </summary>
    public int chamberPosition = 6;
    public Vector2 originalSlideTouch;
    /// <summary>
    /// Hammer-drag hit point from the previous frame. It is not cleared on release, so the first
    /// frame of a new drag is compared against where the last drag ended.
    /// </summary>
    public Vector3 lastSlideTouch;
    public float spinTouch;
    /// <summary>
    /// Camera position captured in Start. Every view, zoom and reset target is an offset from it.
    /// </summary>
    public Vector3 originalCameraPosition;
    public MagnumCameraControl cameraControlScript;
    public AnimatedTextureUV newMuzzleAnimationScript;
    public float speed = 5F;
    public Vector3 swipeVector = Vector3.zero;
    public float deceleration = 0.8F;
    /// <summary>
    /// Rounds shown in the loading rack while the cylinder is open. load1 sits at
    /// reloadReturnPosition, and round n sits (n-1) times distanceBetweenBullets along -x from it.
    /// </summary>
    public GameObject load1;
    public GameObject load2;
    public GameObject load3;
    public GameObject load4;
    public GameObject load5;
    public GameObject load6;
    /// <summary>
    /// Ejected-shell sprites moved by the Unload animation when the shells are dumped.
    /// </summary>
    public GameObject unload1;
    public GameObject unload2;
    public GameObject unload3;
    public GameObject unload4;
    public GameObject unload5;
    public GameObject unload6;
    /// <summary>
    /// Rack drag state: reloadOffset is the hit x where the drag began, reloadCalc the x the first
    /// round should take, and reloadOffsetCalc marks that the offset has been captured.
    /// </summary>
    public float reloadOffset;
    public bool reloadOffsetCalc;
    public float reloadCalc;
    /// <summary>
    /// Scene position of load1 captured in Start; every rack placement is computed from it.
    /// </summary>
    public Vector3 reloadReturnPosition;
    public float reloadReturnPositionY;
    /// <summary>
    /// Rack spacing captured in Start as load1.x minus load2.x. Placing round n at
    /// reloadReturnPosition minus (n-1) times this value reproduces the scene layout.
    /// </summary>
    public float distanceBetweenBullets;
    /// <summary>
    /// How many rack rounds, counted from load1, follow the drag. It is chosen from the move strip
    /// under the press and keeps its last value if no strip is hit.
    /// </summary>
    public int bulletsToMove;
    /// <summary>
    /// True while the cylinder is swung open. FireGun cannot discharge then, a shake closes the
    /// cylinder instead of firing, and tilting the device can dump the shells.
    /// </summary>
    public bool chamberOut;
    /// <summary>
    /// True while round N waits in the rack. It is cleared as the round crosses into the cylinder
    /// so it is animated only once, and release uses it to snap rounds still waiting back into
    /// place.
    /// </summary>
    public bool load1Ready;
    public bool load2Ready;
    public bool load3Ready;
    public bool load4Ready;
    public bool load5Ready;
    public bool load6Ready;
    /// <summary>
    /// Scene position of the reload drag collider, cached so Zoom can lift it 0.09 in y while
    /// zoomed in and put it back afterwards.
    /// </summary>
    public Vector3 reloadColliderPosition;
    /// <summary>
    /// Ends the analytics session when the app is paused, with a 120000 ms (two-minute) window for
    /// continuing it, and starts a session again on resume.
    /// </summary>
    public virtual void OnApplicationPause(bool paused) {
        var alwaysTrue = true;
        if (paused == alwaysTrue) {
            FlurryAndroid.setContinueSessionMillis(120000L);
            FlurryAndroid.onEndSession();
        } else {
            FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
        }
    }
    /// <summary>
    /// Restores persisted settings and resets the gun to six loaded rounds at normal speed. Update
    /// and the release code rely on originalCameraPosition, reloadReturnPosition,
    /// distanceBetweenBullets and reloadColliderPosition, which are all captured here.
    /// </summary>
    public virtual void Start() {
        FlurryAndroid.onPageView();
        FlurryAndroid.logEvent("Launched Gun - Magnum", false);
        Screen.orientation = ScreenOrientation.Landscape;
        // A value of 1 under either key unlocks the weapon pack; a missing key reads as 0.
        if (PlayerPrefs.GetInt("testbaseweaponpack") == 1) {
            hasBaseWeaponPack = true;
        } else {
            if (PlayerPrefs.GetInt("paidVersion") == 1) {
                hasBaseWeaponPack = true;
            } else {
                hasBaseWeaponPack = false;
            }
        }
        originalCameraPosition = mainCamera.transform.position;
        slowMoGUI.texture = fastMo2DTexture;
        ammo = 6;
        unlimitedAmmo = false;
        userSliding = false;
        triggerSliding = false;
        triggerPulledBack = false;
        // ClampForever holds the body on the last frame of a finished clip, so poses such as the
        // open cylinder stay after their animation ends. SlideTouch switches this to Once while
        // the trigger is dragged, and release restores it.
        gunBody.animation.wrapMode = WrapMode.ClampForever;
        cacheReturnPosition();
        cameraTransform = mainCamera.transform;
        isSettingsMenu = false;
        settingsMenuGUI.enabled = false;
        slowMoGUI.enabled = false;
        unlimitedAmmoGUI.enabled = false;
        thumbstickControlGUI.enabled = false;
        // A missing key reads as 0, so only a stored -1 selects inverted control; any other value
        // counts as regular.
        var thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
        if (thumbstickDirection == (-1F)) {
            cameraControlScript.thumbstickDirection = (-1F);
            thumbstickControlGUI.texture = invertedControlTexture;
            regularThumbstick = false;
        } else {
            cameraControlScript.thumbstickDirection = 1;
            thumbstickControlGUI.texture = regularControlTexture;
            regularThumbstick = true;
        }
        animationFrameTime = 0.016f;
        slowMoFactor = 1;
        chambered = true;
        // Rack geometry is read from the scene, so load1 and load2 must start in their rack
        // positions.
        reloadReturnPosition = load1.transform.position;
        distanceBetweenBullets = (load1.transform.position.x - load2.transform.position.x);
        // Every slot starts loaded, matching ammo 6.
        position1 = true;
        position2 = true;
        position3 = true;
        position4 = true;
        position5 = true;
        position6 = true;
        // Time.timeScale is global and survives level loads, so it is reset here along with
        // slowMoFactor.
        Time.timeScale = 1;
        slowMoFactor = 1;
        // Cache the collider's scene position before any zoom moves it.
        reloadColliderPosition = reloadControlCollider.transform.position;
    }
    public virtual void AnimationTest() {
    }
    /// <summary>
    /// Plays the load sprite on a rack round, then records the round as loaded. The count is set to
    /// shellRef rather than incremented: Reload only readies rounds ammo+1 to 6, so round n
    /// finishing means n rounds are in. The position cascade marks the first empty slot among 1 to
    /// shellRef-1, or slot shellRef if all of those are full.
    /// </summary>
    public virtual IEnumerator AnimateShell(GameObject shell, int shellRef) {
        // A zero-second wait still yields, so the first frame is drawn on a later frame than the
        // SlideTouch call that started this.
        yield return new WaitForSeconds(0);
        var i = 0f;
        while (i < 32) {
            // Each step shifts the texture by 1/32, so 32 steps cover the whole strip. The scaled
            // wait times slowMoFactor keeps the real duration near 32 × 0.016 s in both speeds.
            shell.renderer.material.SetTextureOffset("_MainTex", new Vector2((i * (0.03125f)), 0));
            yield return new WaitForSeconds((0.016f * slowMoFactor));
            i += 1;
        }
        // Example: shellRef 4 with slots 1 and 2 loaded but slot 3 empty sets position3; with
        // slots 1 to 3 loaded it sets position4.
        var roundIndex = shellRef;
        if (roundIndex == 1) {
            clipIndicator.texture = ammo1;
            load1.active = false;
            ammo = 1;
            shellsInChamber = 1;
            position1 = true;
        } else if (roundIndex == 2) {
            clipIndicator.texture = ammo2;
            load2.active = false;
            ammo = 2;
            shellsInChamber = 2;
            if (position1) {
                position2 = true;
            } else {
                position1 = true;
            }
        } else if (roundIndex == 3) {
            clipIndicator.texture = ammo3;
            load3.active = false;
            ammo = 3;
            shellsInChamber = 3;
            if (position1) {
                if (position2) {
                    position3 = true;
                } else {
                    position2 = true;
                }
            } else {
                position1 = true;
            }
        } else if (roundIndex == 4) {
            clipIndicator.texture = ammo4;
            load4.active = false;
            ammo = 4;
            shellsInChamber = 4;
            if (position1) {
                if (position2) {
                    if (position3) {
                        position4 = true;
                    } else {
                        position3 = true;
                    }
                } else {
                    position2 = true;
                }
            } else {
                position1 = true;
            }
        } else if (roundIndex == 5) {
            clipIndicator.texture = ammo5;
            load5.active = false;
            ammo = 5;
            shellsInChamber = 5;
            if (position1) {
                if (position2) {
                    if (position3) {
                        if (position4) {
                            position5 = true;
                        } else {
                            position4 = true;
                        }
                    } else {
                        position3 = true;
                    }
                } else {
                    position2 = true;
                }
            } else {
                position1 = true;
            }
        } else if (roundIndex == 6) {
            clipIndicator.texture = ammo6;
            load6.active = false;
            ammo = 6;
            shellsInChamber = 6;
            if (position1) {
                if (position2) {
                    if (position3) {
                        if (position4) {
                            if (position5) {
                                position6 = true;
                            } else {
                                position5 = true;
                            }
                        } else {
                            position4 = true;
                        }
                    } else {
                        position3 = true;
                    }
                } else {
                    position2 = true;
                }
            } else {
                position1 = true;
            }
        }
    }
    /// <summary>
    /// Resting world x of the trigger. SlideTouch measures trigger drags from here and never moves
    /// the trigger past it.
    /// </summary>
    public virtual void cacheReturnPosition() {
        triggerReturnPosition = (-0.211F);
    }
    /// <summary>
    /// Shake detection. Each axis is low-passed with weight 0.1, and the raw value minus the
    /// filtered value is the sudden part of the motion. Example: from rest, x jumping to 3 gives
    /// filtered 0.3 and delta 2.7, which is above 2.2, so it acts.
    /// </summary>
    public virtual void FixedUpdate() {
        myAccelerometer1 = ((Input.acceleration.x * 0.1F) + (myAccelerometer1 * 0.9F));
        myAccelerometer2 = ((Input.acceleration.y * 0.1F) + (myAccelerometer2 * 0.9F));
        myAccelerometer3 = ((Input.acceleration.z * 0.1F) + (myAccelerometer3 * 0.9F));
        var deltaX = (Input.acceleration.x - myAccelerometer1);
        var deltaY = (Input.acceleration.y - myAccelerometer2);
        var deltaZ = (Input.acceleration.z - myAccelerometer3);
        var shakeMagnitude = Mathf.Sqrt(((deltaX * deltaX) + ((deltaY * deltaY) + (deltaZ * deltaZ))));
        // Acts at most once per 0.5 s of scaled time, which is 2 real seconds in slow motion. An
        // open cylinder closes; otherwise the gun fires if it is idle.
        if (!(shakeMagnitude < 2.2f) && Time.time > (lastTime + 0.5f)) {
            if (chamberOut) {
                Reload();
            } else {
                if (!isFiring && !isBusy) {
                    FireFromButton();
                }
            }
            lastTime = Time.time;
        }
    }
    /// <summary>
    /// Per-frame input hub. It checks tilt-unloading, then keys, then camera easing, then the
    /// pointer press, release and hold in that order.
    /// </summary>
    public virtual void Update() {
        var  alwaysTrue = true;
        // Turning the device over with the cylinder open dumps the shells: upside-down portrait in
        // the normal view, plain portrait in the reversed view. slidingBullets blocks this from
        // the start of a rack drag until ReloadHold clears it after release.
        if ((chamberOut && !unloadingShells) && shellsInChamber > 0) {
            if (Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown && viewNormal && !slidingBullets) {
                StartCoroutine(UnloadShells());
            }
            if (Input.deviceOrientation == DeviceOrientation.Portrait && !viewNormal && !slidingBullets) {
                StartCoroutine(UnloadShells());
            }
        }
        // Escape resets the time scale, stores GunSelection3 under the LoadLevel key and then
        // loads the Loading scene.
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
        // Eases toward the view offset at rate deltaTime × 25 / slowMoFactor. Example at 60 fps in
        // slow motion: 0.0167 × 0.25 × 25 / 0.25 ≈ 0.42 of the remaining distance per frame, the
        // same as at normal speed.
        if (!zoomedIn && mainCamera.transform.position != originalCameraPosition + new Vector3(0, 0, viewDifferentOffset)) {
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
        } else {
            // While zoomed in only z is eased, so the x and y placement that Zoom set is kept.
            if (zoomedIn && mainCamera.transform.position.z != (originalCameraPosition.z + viewDifferentOffset)) {
                var cameraPosition = cameraTransform.position;
                cameraPosition.z = Mathf.Lerp(cameraTransform.position.z, (originalCameraPosition.z + viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
                cameraTransform.position = cameraPosition;
            }
        }
        // Press handling. With the menu closed every control is tested in this order. The collider
        // raycast is skipped while zoomed in, because SlideTouch handles the trigger then.
        if (Input.GetMouseButtonDown(0) && firstTouch) {
            downX = (int)Input.mousePosition.x;
            downY = (int)Input.mousePosition.y;
            fingerPos = Input.mousePosition;
            if (!isSettingsMenu) {
                CheckTutorial();
                CheckOtherSide();
                CheckZoom();
                CheckSettings();
                CheckFireButton();
                CheckReloadButton();
                if (!zoomedIn) {
                    CheckColliders();
                }
            } else {
                // With the menu open only menu controls are tested. CheckCloseSettings closes the
                // menu for any press outside the panel and outside the select-gun button.
                if (isAccessoriesMenu) {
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
        // Release ends hammer, trigger and rack drags and turns camera navigation back on, since
        // the Check methods turn it off for presses on controls.
        if (Input.GetMouseButtonUp(0)) {
            if (firstTouch) {
                upX = (int)Input.mousePosition.x;
                upY = (int)Input.mousePosition.y;
                GUIFireButton.texture = fireButtonInactiveGUI;
                cameraControlScript.SetNavigate(true);
                if (!isSettingsMenu) {
                    if (userSliding == alwaysTrue) {
                        // Volume follows -slideCalc capped at 0.08. For example, slideCalc -0.04
                        // gives 0.5, anything at or below -0.08 gives full volume, and positive
                        // values give silence.
                        var letGoVolume = (-slideCalc);
                        letGoVolume = Mathf.Clamp(letGoVolume, 0, 0.08f);
                        letGoVolume /= 0.08f;
                        userSliding = false;
                        audio.PlayOneShot(letGo, letGoVolume);
                        topLock = false;
                        topLockOffset = 0;
                        // A hammer drag that cocked the gun uses up a round on release. With
                        // rounds left, chambered becomes true and ammo drops by one; with none,
                        // chambered becomes false.
                        if (hammerSoundHasTriggered) {
                            if (ammo == 0) {
                                chambered = false;
                            }
                            if (ammo > 0) {
                                chambered = true;
                                ammo--;
                                UpdateClip();
                            }
                        }
                        hammerSoundHasTriggered = false;
                        slideOffsetCalc = false;
                        originalSlideTouch = Vector2.zero;
                    }
                    // Snap the trigger back to its resting local x and clear the pull latch so the
                    // next pull can fire.
                    if (slidingTrigger) {
                        triggerOffsetCalc = false;
                        triggerPulledBack = false;
                        var triggerPosition = trigger.transform.localPosition;
                        triggerPosition.x = (-0.9775366F);
                        trigger.transform.localPosition = triggerPosition;
                        slidingTrigger = false;
                    }
                    gunBody.animation.wrapMode = WrapMode.ClampForever;
                    reloadOffsetCalc = false;
                    // ReloadHold clears slidingBullets after a delay, which lets tilt-unloading
                    // run again.
                    StartCoroutine(ReloadHold());
                    spinPositionTouched = false;
                    // Rounds still waiting in the rack go back to their spaced positions; rounds
                    // already loaded are left where they are.
                    if (load1Ready) {
                        load1.transform.position = reloadReturnPosition;
                    }
                    if (load2Ready) {
                        load2.transform.position = (reloadReturnPosition - new Vector3(distanceBetweenBullets, 0, 0));
                    }
                    if (load3Ready) {
                        load3.transform.position = (reloadReturnPosition - new Vector3((2 * distanceBetweenBullets), 0, 0));
                    }
                    if (load4Ready) {
                        load4.transform.position = (reloadReturnPosition - new Vector3((3 * distanceBetweenBullets), 0, 0));
                    }
                    if (load5Ready) {
                        load5.transform.position = (reloadReturnPosition - new Vector3((4 * distanceBetweenBullets), 0, 0));
                    }
                    if (load6Ready) {
                        load6.transform.position = (reloadReturnPosition - new Vector3((5 * distanceBetweenBullets), 0, 0));
                    }
                }
            } else {
                // The first release only arms input.
                firstTouch = true;
            }
        }
        // Drags are processed only while the menu is closed.
        if (Input.GetMouseButton(0)) {
            if (firstTouch) {
                mouseX = (int)Input.mousePosition.x;
                mouseY = (int)Input.mousePosition.y;
                if (!isSettingsMenu) {
                    SlideTouch();
                }
            }
        }
    }
    /// <summary>
    /// Same exit path as the Escape key in Update.
    /// </summary>
    public virtual void CheckBackToGunSelection() {
        if (GUIControlSelectGun.guiTexture.HitTest(fingerPos)) {
            Time.timeScale = 1;
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }
    }
    /// <summary>
    /// The zooming flag keeps a second press from starting a transition that overlaps the running
    /// one.
    /// </summary>
    public virtual void CheckZoom() {
        if (GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming) {
            StartCoroutine(Zoom());
            cameraControlScript.SetNavigate(false);
        }
    }
    /// <summary>
    /// Switches among normal (FOV 18.25), zoomed in (9.175) and the wider silencer view (27.75).
    /// Each branch steps the FOV by 1 per scaled wait of 0.016 × slowMoFactor, eases the camera
    /// toward the target, then snaps to the exact FOV and clears zooming. Example: zooming in steps
    /// through 18.2, 17.2 … 10.2, nine frames, then sets 9.175.
    /// </summary>
    public virtual IEnumerator Zoom() {
        // From the silencer view this returns to normal, turning the touch pad's GUI on again if
        // still silenced.
        if (zoomedOut) {
            zooming = true;
            zoomedOut = false;
            cameraControlScript.zoomedOut = false;
            if (silenced) {
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
            }
            var i = 27.75f;
            while (i > 19) {
                mainCamera.fieldOfView = i;
                cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25 / slowMoFactor);
                yield return new WaitForSeconds(0.016f * slowMoFactor);
                i -= 1f;
            }
            mainCamera.fieldOfView = 18.25f;
            zooming = false;
        } else {
            // Leaving zoom goes to the wide silencer view, shifted +0.23 in x, when silenced.
            // Otherwise it goes back to normal and returns the reload collider to its cached
            // position.
            if (zoomedIn) {
                if (silenced) {
                    zooming = true;
                    zoomedIn = false;
                    zoomedOut = true;
                    cameraControlScript.zoomedIn = false;
                    cameraControlScript.zoomedOut = true;
                    cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
                    var i = 9f;
                    while (i < 27) {
                        mainCamera.fieldOfView = i;
                        cameraTransform.position = Vector3.Lerp(cameraTransform.position, (originalCameraPosition + new Vector3(0.23f, 0, 0)), Time.deltaTime * 25 / slowMoFactor);
                        yield return new WaitForSeconds(0.016f * slowMoFactor);
                        i += 1f;
                    }
                    mainCamera.fieldOfView = 27.75f;
                    zooming = false;
                } else {
                    zooming = true;
                    zoomedIn = false;
                    cameraControlScript.zoomedIn = false;
                    cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
                    GUIZoomButton.texture = zoomButtonInactiveGUI;
                    var i = 9f;
                    while (i < 18) {
                        mainCamera.fieldOfView = i;
                        yield return new WaitForSeconds(0.016f * slowMoFactor);
                        i += 1f;
                    }
                    mainCamera.fieldOfView = 18.25f;
                    reloadControlCollider.transform.position = reloadColliderPosition;
                    zooming = false;
                }
            } else {
                // Entering zoom turns the tutorial off first, and at the end lifts the reload
                // collider 0.09 in y; the normal branch restores it.
                if (isTutorialOn) {
                    ToggleTutorialObjects();
                }
                zooming = true;
                zoomedIn = true;
                cameraControlScript.zoomedIn = true;
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
                GUIZoomButton.texture = zoomButtonActiveGUI;
                var i = 18.2f;
                while (i > 10) {
                    mainCamera.fieldOfView = i;
                    cameraTransform.position = Vector3.Lerp(cameraTransform.position, (originalCameraPosition + new Vector3(-0.1508349f, 0.0263364f, viewDifferentOffset)), Time.deltaTime * 25 / slowMoFactor);
                    yield return new WaitForSeconds(0.016f * slowMoFactor);
                    i -= 1f;
                }
                mainCamera.fieldOfView = 9.175f;
                reloadControlCollider.transform.position = (reloadColliderPosition + new Vector3(0, 0.09f, 0));
                zooming = false;
            }
        }
    }
    /// <summary>
    /// Moves from the normal FOV 18.25 to the wide silencer view, using the same flags, GUI hiding
    /// and +0.23 x camera target as the silenced branch of Zoom.
    /// </summary>
    public virtual IEnumerator SilencerZoom() {
        zooming = true;
        zoomedIn = false;
        zoomedOut = true;
        cameraControlScript.zoomedIn = false;
        cameraControlScript.zoomedOut = true;
        cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
        var i = 18.25f;
        while (i < 27) {
            mainCamera.fieldOfView = i;
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, (originalCameraPosition + new Vector3(0.23f, 0, 0)), Time.deltaTime * 25);
            yield return new WaitForSeconds(0.016f * slowMoFactor);
            i += 1f;
        }
        mainCamera.fieldOfView = 27.75f;
        zooming = false;
    }
    /// <summary>
    /// Hit on the slow-motion toggle in the settings menu; navigation is turned off so the tap does
    /// not also move the camera.
    /// </summary>
    public virtual void CheckSlowMo() {
        if (slowMoGUI.guiTexture.HitTest(fingerPos)) {
            SlowMo();
            cameraControlScript.SetNavigate(false);
        }
    }
    /// <summary>
    /// Toggles slow motion and passes the factor to everything that depends on it: time scale,
    /// muzzle animation, touch pad, camera speed, audio pitch and sprite frame time. The lower time
    /// scale also stretches scaled waits, which callers offset by multiplying their waits by
    /// slowMoFactor.
    /// </summary>
    public virtual void SlowMo() {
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
            animationFrameTime = 0.02f;
        } else {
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
    public virtual void CheckLimitedAmmo() {
        if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos)) {
            LimitAmmo();
            cameraControlScript.SetNavigate(false);
        }
    }
    /// <summary>
    /// Turning unlimited ammo on refills all six slots and the indicator. Turning it off keeps the
    /// current count.
    /// </summary>
    public virtual void LimitAmmo() {
        if (unlimitedAmmo) {
            audio.PlayOneShot(menuSound1);
            unlimitedAmmo = false;
            unlimitedAmmoGUI.texture = limitedAmmoTexture;
        } else {
            audio.PlayOneShot(menuSound2);
            unlimitedAmmo = true;
            unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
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
    public virtual void CheckThumbstick() {
        if (thumbstickControlGUI.guiTexture.HitTest(fingerPos)) {
            SetThumbstick();
            cameraControlScript.SetNavigate(false);
        }
    }
    /// <summary>
    /// Flips the thumbstick direction and saves it under the thumbstickDirection key, which Start
    /// reads on the next launch.
    /// </summary>
    public virtual void SetThumbstick() {
        if (regularThumbstick) {
            audio.PlayOneShot(menuSound1);
            regularThumbstick = false;
            PlayerPrefs.SetFloat("thumbstickDirection", (-1F));
            cameraControlScript.thumbstickDirection = (-1F);
            thumbstickControlGUI.texture = invertedControlTexture;
        } else {
            audio.PlayOneShot(menuSound2);
            regularThumbstick = true;
            PlayerPrefs.SetFloat("thumbstickDirection", 1F);
            cameraControlScript.thumbstickDirection = 1;
            thumbstickControlGUI.texture = regularControlTexture;
        }
    }
    /// <summary>
    /// Fixed pixel rectangle, x 177 to 313 and y 116 to 141 because the comparisons are strict,
    /// tested against the press. A hit only turns camera navigation off.
    /// </summary>
    public virtual void CheckAccessories() {
        if (downX < 314 && (downX > 176 && (downY < 142 && downY > 115))) {
            cameraControlScript.SetNavigate(false);
        }
    }
    /// <summary>
    /// Swaps the settings panel for the accessories panel. ToggleSettings later closes it through
    /// its isAccessoriesMenu branch.
    /// </summary>
    public virtual void ChooseAccessories() {
        isAccessoriesMenu = true;
        audio.PlayOneShot(menuSound2);
        settingsMenuGUI.enabled = false;
        slowMoGUI.enabled = false;
        unlimitedAmmoGUI.enabled = false;
        thumbstickControlGUI.enabled = false;
        accessoriesMenuGUI.enabled = true;
        silencerAttachedGUI.enabled = true;
    }
    /// <summary>
    /// Eases the camera back to its start over 31 steps; the easing rate is not divided by
    /// slowMoFactor.
    /// </summary>
    public virtual IEnumerator ReturnCamera() {
        {
            var i = 1;
            while (i < 32) {
                cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, (Time.deltaTime * 25));
                yield return new WaitForSeconds((0.016f * slowMoFactor));
                i++;
            }
        }
    }
    public virtual void CheckOtherSide() {
        if (otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide) {
            StartCoroutine(ToggleOtherSide());
        }
    }
    /// <summary>
    /// Flips between the normal and the reversed view in two phases. First the offsets are set to
    /// an intermediate lift (1.62 z, 0.175 y) that Update eases toward. After 0.25 s the renderers
    /// are swapped, the camera turns to yaw 180 or 0, and the final offsets are set. Another 0.2 s
    /// passes before the next toggle is allowed.
    /// </summary>
    public virtual IEnumerator ToggleOtherSide() {
        movingToOtherSide = true;
        if (viewNormal) {
            viewNormal = false;
            viewDifferentOffset = 1.62f;
            viewHeightJumpOffset = 0.175f;
            yield return new WaitForSeconds((0.25f * slowMoFactor));
            gunBack.renderer.enabled = true;
            // The other-side cylinder is shown only while the cylinder is closed; ShowChamber and
            // HideChamber handle it when the cylinder moves.
            if (!chamberOut) {
                chamberOtherSide.renderer.enabled = true;
            }
            gunBody.renderer.enabled = false;
            if (isTutorialOn) {
                TutorialStep(tutorialStep);
            }
            // The ejected-shell group is shifted 0.7 in local z in the reversed view and set back
            // to 0 in the normal view.
            unloadParent.transform.localPosition = new Vector3(0, 0, 0.7f);
            var cameraAngles = mainCamera.transform.localEulerAngles;
            cameraAngles.y = 180;
            mainCamera.transform.localEulerAngles = cameraAngles;
            viewDifferentOffset = 3.281828f;
            viewHeightJumpOffset = 0;
            yield return new WaitForSeconds(0.2F);
            movingToOtherSide = false;
        } else {
            viewNormal = true;
            viewDifferentOffset = 1.62f;
            viewHeightJumpOffset = 0.175f;
            yield return new WaitForSeconds((0.25f * slowMoFactor));
            gunBack.renderer.enabled = false;
            chamberOtherSide.renderer.enabled = false;
            gunBody.renderer.enabled = true;
            if (isTutorialOn) {
                TutorialStep(tutorialStep);
            }
            unloadParent.transform.localPosition = new Vector3(0, 0, 0);
            var cameraAngles = mainCamera.transform.localEulerAngles;
            cameraAngles.y = 0;
            mainCamera.transform.localEulerAngles = cameraAngles;
            viewDifferentOffset = 0;
            viewHeightJumpOffset = 0;
            yield return new WaitForSeconds(0.2F);
            movingToOtherSide = false;
        }
    }
    public virtual void CheckSettings() {
        if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy) {
            StartCoroutine(ToggleSettings());
        }
    }
    /// <summary>
    /// Opens or closes the settings menu, or closes the accessories panel if that is showing.
    /// Opening also turns the tutorial off.
    /// </summary>
    public virtual IEnumerator ToggleSettings() {
        isBusy = true;
        if (isSettingsMenu) {
            if (isAccessoriesMenu) {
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
            if (isTutorialOn) {
                ToggleTutorialObjects();
            }
        }
        // The one-frame yield keeps isBusy set for the rest of the press that opened the menu, so
        // CheckFireButton, which runs after CheckSettings in the same dispatch, does not fire.
        yield return null;
        isBusy = false;
    }
    public virtual void CheckCloseSettings() {
        if (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos)) {
            StartCoroutine(ToggleSettings());
        }
    }
    public virtual void CheckTutorial() {
        if (GUITutorialButton.guiTexture.HitTest(fingerPos)) {
            ToggleTutorialObjects();
        }
    }
    /// <summary>
    /// Turning the tutorial on forces slow motion off, leaves zoom, and shows the hint for the
    /// current step. Turning it off fades out every hint still shown.
    /// </summary>
    public virtual void ToggleTutorialObjects() {
        if (!isTutorialOn) {
            if (isSlowMo) {
                SlowMo();
            }
            isTutorialOn = true;
            tutorialText.enabled = true;
            if (zoomedIn) {
                StartCoroutine(Zoom());
            }
            TutorialStep(tutorialStep);
            GUITutorialButton.texture = tutorialButtonActiveGUI;
        } else {
            isTutorialOn = false;
            tutorialText.enabled = false;
            TutorialArrow.enabled = false;
            GUITutorialButton.texture = tutorialButtonInactiveGUI;
            if (TutorialTrigger.enabled) {
                StartCoroutine(FadeOut(TutorialTrigger));
            }
            if (TutorialChamber.enabled) {
                StartCoroutine(FadeOut(TutorialChamber));
            }
            if (TutorialHammer.enabled) {
                StartCoroutine(FadeOut(TutorialHammer));
            }
            if (TutorialArrow.enabled) {
                StartCoroutine(FadeOut(TutorialArrow));
            }
        }
    }
    /// <summary>
    /// Eases the arrow's x toward arrowDestination at rate 4 × deltaTime / slowMoFactor every 0.016
    /// s of scaled time, until the step changes or the tutorial is turned off. It leaves the arrow
    /// where it stops; TutorialStep(4) resets its start position.
    /// </summary>
    public virtual IEnumerator AnimateArrow() {
        TutorialArrow.enabled = true;
        Transform arrowTransform = TutorialArrow.transform;
        arrowAnimating = true;
        while (tutorialStep == 4 && isTutorialOn) {
            var arrowX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
            var arrowPosition = arrowTransform.position;
            arrowPosition.x = arrowX;
            arrowTransform.position = arrowPosition;
            yield return new WaitForSeconds(0.016f);
        }
        arrowAnimating = false;
    }
    public virtual void CheckFireButton() {
        if (GUIFireButton.guiTexture.HitTest(fingerPos) && !isBusy && !isFiring) {
            FireFromButton();
            cameraControlScript.SetNavigate(false);
        }
    }
    /// <summary>
    /// Also called by a shake from FixedUpdate. The button texture goes active even when the gun is
    /// busy, and the next release resets it.
    /// </summary>
    public virtual void FireFromButton() {
        if (!isBusy && !isFiring) {
            StartCoroutine(PrepFireGun());
        }
        GUIFireButton.texture = fireButtonActiveGUI;
    }
    /// <summary>
    /// Pressing reload toggles the cylinder unless a bump is pending, in which case it bumps and
    /// clears the flag.
    /// </summary>
    public virtual void CheckReloadButton() {
        if (GUIControlReload.guiTexture.HitTest(fingerPos)) {
            if (!needsBump) {
                cameraControlScript.SetNavigate(false);
                Reload();
            } else {
                needsBump = false;
                Bump();
            }
        }
    }
    /// <summary>
    /// Only the reversed view has a separate cylinder renderer. It is hidden 0.05 s after opening
    /// starts and shown 0.2 × slowMoFactor s after closing starts.
    /// </summary>
    public virtual IEnumerator HideChamber() {
        if (!viewNormal) {
            yield return new WaitForSeconds(0.05f);
            chamberOtherSide.renderer.enabled = false;
        }
    }
    public virtual IEnumerator ShowChamber() {
        if (!viewNormal) {
            yield return new WaitForSeconds((0.2f * slowMoFactor));
            chamberOtherSide.renderer.enabled = true;
        }
    }
    /// <summary>
    /// Opens or closes the cylinder; ignored while a shot is being fired.
    /// </summary>
    public virtual void Reload() {
        if (!isFiring) {
            if (chamberOut) {
                // Closing an empty gun points the tutorial at step 3 (open again); otherwise it
                // points at step 1 (cock).
                if (ammo == 0) {
                    TutorialStep(3);
                } else {
                    TutorialStep(1);
                }
                audio.PlayOneShot(closeChamberSound);
                chamberOut = false;
                if (ammo > 0) {
                    chambered = true;
                }
                if (!isSlowMo) {
                    gunBody.animation.Play("CloseChamber");
                } else {
                    gunBody.animation.Play("CloseFast");
                }
                // Hide the rack rounds and rewind their sprites, which AnimateShell left on its
                // last frame.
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
            } else {
                // Opening a gun that is not full points the tutorial at step 4 (load); a full one
                // points at step 5.
                if (ammo < 6) {
                    TutorialStep(4);
                } else {
                    TutorialStep(5);
                }
                load1.transform.position = reloadReturnPosition;
                load2.transform.position = (reloadReturnPosition - new Vector3(distanceBetweenBullets, 0, 0));
                load3.transform.position = (reloadReturnPosition - new Vector3((2 * distanceBetweenBullets), 0, 0));
                load4.transform.position = (reloadReturnPosition - new Vector3((3 * distanceBetweenBullets), 0, 0));
                load5.transform.position = (reloadReturnPosition - new Vector3((4 * distanceBetweenBullets), 0, 0));
                load6.transform.position = (reloadReturnPosition - new Vector3((5 * distanceBetweenBullets), 0, 0));
                audio.PlayOneShot(openChamberSound);
                chamberOut = true;
                if (!isSlowMo) {
                    gunBody.animation.Play("OpenChamber");
                } else {
                    gunBody.animation.Play("OpenFast");
                }
                StartCoroutine(HideChamber());
                // Only the rounds that would follow the ones already in are put in the rack.
                // Example: ammo 2 readies load3 to load6, and AnimateShell later sets ammo to 3,
                // 4, 5, 6 as each one goes in. With ammo 6 nothing is readied.
                var ammoCount = ammo;
                if (ammoCount == 0) {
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
                } else if (ammoCount == 1) {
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
                } else if (ammoCount == 2) {
                    load3.active = true;
                    load4.active = true;
                    load5.active = true;
                    load6.active = true;
                    load3Ready = true;
                    load4Ready = true;
                    load5Ready = true;
                    load6Ready = true;
                } else if (ammoCount == 3) {
                    load4.active = true;
                    load5.active = true;
                    load6.active = true;
                    load4Ready = true;
                    load5Ready = true;
                    load6Ready = true;
                } else if (ammoCount == 4) {
                    load5.active = true;
                    load6.active = true;
                    load5Ready = true;
                    load6Ready = true;
                } else if (ammoCount == 5) {
                    load6.active = true;
                    load6Ready = true;
                }
            }
        }
    }
    /// <summary>
    /// Refills the count to 7 with the full indicator, so the next shot brings ammo to 6. The
    /// animation variant depends on topLock.
    /// </summary>
    public virtual void Bump() {
        ammo = 7;
        audio.PlayOneShot(reload3);
        clipIndicator.texture = ammo6;
        if (!topLock) {
            gunBody.animation.Rewind("Bump");
            gunBody.animation.Play("Bump");
        } else {
            gunBody.animation.Rewind("BumpToplock");
            gunBody.animation.Play("BumpToplock");
        }
    }
    /// <summary>
    /// Tap on the trigger collider within 5 units starts a shot; Update calls this only when not
    /// zoomed in.
    /// </summary>
    public virtual void CheckColliders() {
        if (!isFiring) {
            var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            var hit = new RaycastHit();
            if (Physics.Raycast(ray, out hit, 5)) {
                if (hit.collider.name == "TriggerControl") {
                    cameraControlScript.SetNavigate(false);
                    if (!isBusy && !isFiring) {
                        StartCoroutine(PrepFireGun());
                    }
                }
            }
        }
    }
    /// <summary>
    /// Cocks if needed, turns the cylinder to the next slot, and decides from that slot's flag
    /// whether a live round is under the hammer, then hands off to FireGun. With the cylinder open
    /// it only cocks, and FireGun then clicks empty.
    /// </summary>
    public virtual IEnumerator PrepFireGun() {
        if (!chamberOut) {
            // Advance with wraparound: slot 6 gives (6 % 6) + 1 = 1, and slot 3 gives 4.
            chamberPosition = (chamberPosition % 6) + 1;
            if (!isCocked) {
                gunBody.animation.Play("ClickFast");
            }
            isCocked = true;
            var chamberSlot = chamberPosition;
            if (chamberSlot == 1) {
                if (position1) {
                    chambered = true;
                } else {
                    chambered = false;
                }
            } else if (chamberSlot == 2) {
                if (position2) {
                    chambered = true;
                } else {
                    chambered = false;
                }
            } else if (chamberSlot == 3) {
                if (position3) {
                    chambered = true;
                } else {
                    chambered = false;
                }
            } else if (chamberSlot == 4) {
                if (position4) {
                    chambered = true;
                } else {
                    chambered = false;
                }
            } else if (chamberSlot == 5) {
                if (position5) {
                    chambered = true;
                } else {
                    chambered = false;
                }
            } else if (chamberSlot == 6) {
                if (position6) {
                    chambered = true;
                } else {
                    chambered = false;
                }
            }
            // Four texture frames at 0.125 spacing show the cylinder turning on whichever side is
            // visible, and the offset is reset to 0 afterwards.
            var i = 1f;
            while (i < 5) {
                if (viewNormal) {
                    chamber.renderer.material.SetTextureOffset("_MainTex", new Vector2((i * 0.125f), 0));
                } else {
                    chamberOtherSide.renderer.material.SetTextureOffset("_MainTex", new Vector2((i * 0.125f), 0));
                }
                yield return new WaitForSeconds((0.016f * slowMoFactor));
                i += 1f;
            }
            if (viewNormal) {
                chamber.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
            } else {
                chamberOtherSide.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
            }
        } else {
            if (!isCocked) {
                gunBody.animation.Play("ClickFast");
            }
            isCocked = true;
        }
        // FireGun starts after the turn animation, so a shot lands four scaled frames after the
        // press.
        StartCoroutine(FireGun());
    }
    /// <summary>
    /// Fires when cocked, chambered, closed and loaded. It empties the slot, counts the round as
    /// spent, holds isFiring through TriggerHold, and plays the fire animation, flash and sound;
    /// otherwise it drops the hammer on an empty click.
    /// </summary>
    public virtual IEnumerator FireGun() {
        // Firing the last round points the tutorial at step 3, opening the cylinder.
        if (ammo == 1) {
            TutorialStep(3);
        }
        // While the tutorial is on, a shot fades the trigger hint; on step 1 it moves to step 2
        // with skipOne set, so that hint is not faded back in.
        if (isTutorialOn && !firstBulletFired) {
            firstBulletFired = false;
            StartCoroutine(FadeOut(TutorialTrigger));
            if (tutorialStep == 1) {
                skipOne = true;
                TutorialStep(2);
            }
        }
        if (isCocked) {
            if (chambered && (!chamberOut && ammo > 0)) {
                var chamberSlot = chamberPosition;
                if (chamberSlot == 1) {
                    position1 = false;
                } else if (chamberSlot == 2) {
                    position2 = false;
                } else if (chamberSlot == 3) {
                    position3 = false;
                } else if (chamberSlot == 4) {
                    position4 = false;
                } else if (chamberSlot == 5) {
                    position5 = false;
                } else if (chamberSlot == 6) {
                    position6 = false;
                }
                // UpdateClip refreshes the indicator and, with unlimited ammo, refills when the
                // count reaches 1.
                if (ammo > 0) {
                    ammo--;
                    spentShellsInChamber++;
                    UpdateClip();
                }
                StartCoroutine(TriggerHold());
                isCocked = false;
                gunBody.animation.Rewind("Fire");
                gunBody.animation.Play("Fire");
                Flash();
                // The coroutine stays alive 0.6 s after the shot, past TriggerHold's 0.5 s
                // isFiring window.
                yield return new WaitForSeconds(0.6F);
            } else {
                isCocked = false;
                gunBody.animation.Play("Hammer");
                audio.PlayOneShot(emptyClick);
            }
        } else {
            // Not cocked: only the close-chamber sound plays.
            audio.PlayOneShot(closeChamberSound);
        }
    }
    public virtual void EjectShell() {
    }
    /// <summary>
    /// Walks an 8-column sprite sheet (0.125 per column) down rows 0.0625 high, over 8 rows. The
    /// first lap steps columns by 1 + fast and the second by 2. With fast 0 that is 64 then 32
    /// frames; with fast 1 it is 32 and 32.
    /// </summary>
    public virtual IEnumerator ShellSpin(GameObject shell, int fast) {
        yield return new WaitForSeconds(0.02F);
        var j = 0f;
        var i = 0f;
        while (j < 8) {
            i = 0;
            while (i < 8) {
                shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(((0.125f) * i), (j * -(0.0625f))));
                yield return new WaitForSeconds(animationFrameTime);
                i = (i + 1) + fast;
            }
            j += 1f;
        }
        j = 0;
        while (j < 8) {
            i = 0;
            while (i < 8) {
                shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(((0.125f) * i), (j * -(0.0625f))));
                yield return new WaitForSeconds(animationFrameTime);
                i += 2;
            }
            j += 1f;
        }
    }
    /// <summary>
    /// Maps the count to the indicator texture; counts outside 0 to 6 leave it unchanged.
    /// </summary>
    public virtual void UpdateClip() {
        var ammoCount = ammo;
        if (ammoCount == 0) {
            clipIndicator.texture = ammo0;
        } else if (ammoCount == 1) {
            clipIndicator.texture = ammo1;
            // Unlimited ammo refills once a shot leaves one round: the count is set to 7 and all
            // slots reloaded, so the next shot shows 6. Example: 2 → fire → 1 → reset to 7 → fire
            // → 6.
            if (unlimitedAmmo) {
                ammo = 7;
                position1 = true;
                position2 = true;
                position3 = true;
                position4 = true;
                position5 = true;
                position6 = true;
            }
        } else if (ammoCount == 2) {
            clipIndicator.texture = ammo2;
        } else if (ammoCount == 3) {
            clipIndicator.texture = ammo3;
        } else if (ammoCount == 4) {
            clipIndicator.texture = ammo4;
        } else if (ammoCount == 5) {
            clipIndicator.texture = ammo5;
        } else if (ammoCount == 6) {
            clipIndicator.texture = ammo6;
        }
    }
    /// <summary>
    /// The silenced shot has no muzzle flash. Otherwise the flash object is turned on and its
    /// animation restarted from frame 0.
    /// </summary>
    public virtual void Flash() {
        if (!silenced) {
            newMuzzleFlash.active = true;
            newMuzzleAnimationScript.animationIndex = 0;
            audio.PlayOneShot(gunShot);
        } else {
            audio.PlayOneShot(silencedGunShot);
        }
    }
    public virtual void EjectBullet() {
    }
    /// <summary>
    /// Same walk as ShellSpin, on the part of the sheet starting 0.5 up in v.
    /// </summary>
    public virtual IEnumerator BulletSpin(GameObject bullet, int fast) {
        yield return new WaitForSeconds(0.02F);
        var j = 0f;
        var i = 0f;
        while (j < 8) {
            i = 0;
            while (i < 8) {
                bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(((0.125f) * i), (0.5f + (j * -(0.0625f)))));
                yield return new WaitForSeconds(animationFrameTime);
                i = (i + 1) + fast;
            }
            j += 1f;
        }
        j = 0;
        while (j < 8) {
            i = 0;
            while (i < 8) {
                bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(((0.125f) * i), (0.5f + (j * -(0.0625f)))));
                yield return new WaitForSeconds(animationFrameTime);
                i += 2;
            }
            j += 1f;
        }
    }
    /// <summary>
    /// isFiring blocks new shots and reloads for 0.5 s after a shot; slideHold stays set 0.2 s
    /// longer.
    /// </summary>
    public virtual IEnumerator TriggerHold() {
        isFiring = true;
        slideHold = true;
        yield return new WaitForSeconds(0.5F);
        isFiring = false;
        yield return new WaitForSeconds(0.2F);
        slideHold = false;
    }
    public virtual void CheckSlide() {
    }
    public virtual void SetFilteredTexture(Texture2D newTexture) {
    }
    /// <summary>
    /// Runs every frame while the pointer is held and raycasts 5 units. The collider it hits
    /// decides whether the drag spins the cylinder, cocks the hammer, pulls the trigger or slides
    /// rack rounds.
    /// </summary>
    public virtual void SlideTouch() {
        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        var hit = new RaycastHit();
        if (Physics.Raycast(ray, out hit, 5)) {
            if (hit.collider.name == "SpinControl") {
                // The first hit of a drag on the spin control records its height; moving below
                // that height with the cylinder open starts one spin.
                if (!spinPositionTouched) {
                    spinPositionTouched = true;
                    spinTouch = hit.point.y;
                }
                if (!(hit.point.y >= spinTouch)) {
                    if ((!chamberSpinning && chamberOut)) {
                        chamberSpinning = true;
                        StartCoroutine(SpinChamber());
                    }
                }
            }
            if (hit.collider.name == "SlideControl") {
                // The start point is stored once per drag; release clears the flag.
                if (!slideOffsetCalc) {
                    slideOffsetCalc = true;
                    originalSlideTouch = hit.point;
                }
                // Cocks only when the hit moved both left and down by more than 0.0005 since the
                // previous frame, so the movement must happen frame to frame. Afterwards the
                // tutorial points at step 2 (fire) if a round is under the hammer, or step 3 if
                // not.
                if (!(hit.point.x >= lastSlideTouch.x - 0.0005f)) {
                    if (!(hit.point.y >= lastSlideTouch.y - 0.0005f)) {
                        if (!isCocked) {
                            hammerSoundHasTriggered = true;
                            isCocked = true;
                            audio.PlayOneShot(pullBack);
                            if (isSlowMo) {
                                gunBody.animation.Play("ClickFast");
                            } else {
                                gunBody.animation.Play("ClickSlow");
                            }
                            if (chambered) {
                                TutorialStep(2);
                            } else {
                                TutorialStep(3);
                            }
                        }
                    }
                }
                lastSlideTouch = hit.point;
            }
            // Trigger drag is active only while zoomed in; a tap while not zoomed is handled by
            // CheckColliders instead.
            if (hit.collider.name == "TriggerControl" && zoomedIn) {
                slidingTrigger = true;
                cameraControlScript.SetNavigate(false);
                if (!triggerOffsetCalc) {
                    triggerOffset = hit.point.x;
                    triggerOffsetCalc = true;
                }
                // Half the finger's x travel moves the trigger. Example: a move of -0.02 gives
                // -0.211 - 0.01 = -0.221, which moves the trigger but does not fire. A move of
                // -0.03 gives -0.226, which fires but leaves the trigger where it was, since the
                // move range is strictly between -0.226 and -0.211.
                triggerCalc = triggerReturnPosition + ((hit.point.x - triggerOffset) / 2);
                if (!(triggerCalc <= -(0.226f)) && !(triggerCalc >= triggerReturnPosition)) {
                    var triggerPosition = trigger.transform.position;
                    triggerPosition.x = triggerCalc;
                    trigger.transform.position = triggerPosition;
                }
                // Passing -0.225 fires once per pull; triggerPulledBack latches until release.
                if (!(triggerCalc >= -(0.225f)) && !triggerPulledBack) {
                    triggerPulledBack = true;
                    if (!isBusy) {
                        StartCoroutine(PrepFireGun());
                    }
                }
                triggerSliding = true;
                // Once makes the body fall back from clips instead of holding their last frame
                // while the trigger is dragged; release restores ClampForever.
                gunBody.animation.wrapMode = WrapMode.Once;
            }
            if (hit.collider.name == "ReloadControl") {
                cameraControlScript.SetNavigate(false);
                if (!reloadOffsetCalc) {
                    reloadOffset = hit.point.x;
                    // All six strips are tested in turn, so if several contain the press the last
                    // match, the smallest count, wins.
                    if (GUIControl6Move.guiTexture.HitTest(fingerPos)) {
                        bulletsToMove = 6;
                    }
                    if (GUIControl5Move.guiTexture.HitTest(fingerPos)) {
                        bulletsToMove = 5;
                    }
                    if (GUIControl4Move.guiTexture.HitTest(fingerPos)) {
                        bulletsToMove = 4;
                    }
                    if (GUIControl3Move.guiTexture.HitTest(fingerPos)) {
                        bulletsToMove = 3;
                    }
                    if (GUIControl2Move.guiTexture.HitTest(fingerPos)) {
                        bulletsToMove = 2;
                    }
                    if (GUIControl1Move.guiTexture.HitTest(fingerPos)) {
                        bulletsToMove = 1;
                    }
                    reloadOffsetCalc = true;
                    slidingBullets = true;
                }
                // In the reversed view the drag direction is mirrored, so the rack still moves
                // toward the cylinder.
                if (viewNormal) {
                    reloadCalc = reloadReturnPosition.x + (hit.point.x - reloadOffset);
                } else {
                    reloadCalc = reloadReturnPosition.x - (hit.point.x - reloadOffset);
                }
                // Rounds follow only while the drag is at or past the start in the loading
                // direction, and each keeps its spacing from the first.
                if (!(reloadCalc < reloadReturnPosition.x)) {
                    if (bulletsToMove > 0 && load1Ready) {
                        var loadPosition = load1.transform.position;
                        loadPosition.x = reloadCalc;
                        load1.transform.position = loadPosition;
                    }
                    if (bulletsToMove > 1 && load2Ready) {
                        var loadPosition = load2.transform.position;
                        loadPosition.x = (reloadCalc - distanceBetweenBullets);
                        load2.transform.position = loadPosition;
                    }
                    if (bulletsToMove > 2 && load3Ready) {
                        var loadPosition = load3.transform.position;
                        loadPosition.x = (reloadCalc - (2 * distanceBetweenBullets));
                        load3.transform.position = loadPosition;
                    }
                    if (bulletsToMove > 3 && load4Ready) {
                        var loadPosition = load4.transform.position;
                        loadPosition.x = (reloadCalc - (3 * distanceBetweenBullets));
                        load4.transform.position = loadPosition;
                    }
                    if (bulletsToMove > 4 && load5Ready) {
                        var loadPosition = load5.transform.position;
                        loadPosition.x = (reloadCalc - (4 * distanceBetweenBullets));
                        load5.transform.position = loadPosition;
                    }
                    if (bulletsToMove > 5 && load6Ready) {
                        var loadPosition = load6.transform.position;
                        loadPosition.x = (reloadCalc - (5 * distanceBetweenBullets));
                        load6.transform.position = loadPosition;
                    }
                    // A waiting round that crosses x 0.108 is loaded: it stops following, plays
                    // its load clip (the fast one in slow motion) and starts AnimateShell, which
                    // updates the count when done.
                    if (!(load1.transform.position.x <= 0.108f) && load1Ready) {
                        load1Ready = false;
                        if (isSlowMo) {
                            load1.animation.Rewind("LoadFast");
                            load1.animation.Play("LoadFast");
                        } else {
                            load1.animation.Rewind("Load");
                            load1.animation.Play("Load");
                        }
                        StartCoroutine(AnimateShell(load1, 1));
                    }
                    if (!(load2.transform.position.x <= 0.108f) && load2Ready) {
                        load2Ready = false;
                        if (isSlowMo) {
                            load2.animation.Rewind("LoadFast");
                            load2.animation.Play("LoadFast");
                        } else {
                            load2.animation.Rewind("Load");
                            load2.animation.Play("Load");
                        }
                        StartCoroutine(AnimateShell(load2, 2));
                    }
                    if (!(load3.transform.position.x <= 0.108f) && load3Ready) {
                        load3Ready = false;
                        if (isSlowMo) {
                            load3.animation.Rewind("LoadFast");
                            load3.animation.Play("LoadFast");
                        } else {
                            load3.animation.Rewind("Load");
                            load3.animation.Play("Load");
                        }
                        StartCoroutine(AnimateShell(load3, 3));
                    }
                    if (!(load4.transform.position.x <= 0.108f) && load4Ready) {
                        load4Ready = false;
                        if (isSlowMo) {
                            load4.animation.Rewind("LoadFast");
                            load4.animation.Play("LoadFast");
                        } else {
                            load4.animation.Rewind("Load");
                            load4.animation.Play("Load");
                        }
                        StartCoroutine(AnimateShell(load4, 4));
                    }
                    if (!(load5.transform.position.x <= 0.108f) && load5Ready) {
                        load5Ready = false;
                        if (isSlowMo) {
                            load5.animation.Rewind("LoadFast");
                            load5.animation.Play("LoadFast");
                        } else {
                            load5.animation.Rewind("Load");
                            load5.animation.Play("Load");
                        }
                        StartCoroutine(AnimateShell(load5, 5));
                    }
                    if (!(load6.transform.position.x <= 0.108f) && load6Ready) {
                        load6Ready = false;
                        if (isSlowMo) {
                            load6.animation.Rewind("LoadFast");
                            load6.animation.Play("LoadFast");
                        } else {
                            load6.animation.Rewind("Load");
                            load6.animation.Play("Load");
                        }
                        // The sixth round finishing makes the gun full, so the tutorial moves to
                        // step 5.
                        TutorialStep(5);
                        StartCoroutine(AnimateShell(load6, 6));
                    }
                }
            }
        }
    }
    /// <summary>
    /// Dumps every case in the cylinder, showing fired ones with the spent sprite row, then empties
    /// the gun and refills the rack with all six rounds ready to load. unloadingShells stays set
    /// for one second to stop Update from starting another dump.
    /// </summary>
    public virtual IEnumerator UnloadShells() {
        unloadingShells = true;
        var shellCount = shellsInChamber;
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
        // Spent cases come first: with 2 spent out of 5 shells, unload1 and unload2 shift one row
        // down in v and the other three keep the full-round frame.
        var spentCount = spentShellsInChamber;
        if (spentCount == 1) {
            unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -(0.0625f)));
        } else if (spentCount == 2) {
            unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -(0.0625f)));
            unload2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -(0.0625f)));
        } else if (spentCount == 3) {
            unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -(0.0625f)));
            unload2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -(0.0625f)));
            unload3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -(0.0625f)));
        } else if (spentCount == 4) {
            unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -(0.0625f)));
            unload2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -(0.0625f)));
            unload3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -(0.0625f)));
            unload4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -(0.0625f)));
        } else if (spentCount == 5) {
            unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -(0.0625f)));
            unload2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -(0.0625f)));
            unload3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -(0.0625f)));
            unload4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -(0.0625f)));
            unload5.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -(0.0625f)));
        } else if (spentCount == 6) {
            unload1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -(0.0625f)));
            unload2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -(0.0625f)));
            unload3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -(0.0625f)));
            unload4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -(0.0625f)));
            unload5.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -(0.0625f)));
            unload6.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -(0.0625f)));
        }
        // The sound coroutine takes the counts before they are zeroed below.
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
        load2.transform.position = (reloadReturnPosition - new Vector3(distanceBetweenBullets, 0, 0));
        load3.transform.position = (reloadReturnPosition - new Vector3((2 * distanceBetweenBullets), 0, 0));
        load4.transform.position = (reloadReturnPosition - new Vector3((3 * distanceBetweenBullets), 0, 0));
        load5.transform.position = (reloadReturnPosition - new Vector3((4 * distanceBetweenBullets), 0, 0));
        load6.transform.position = (reloadReturnPosition - new Vector3((5 * distanceBetweenBullets), 0, 0));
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
        yield return new WaitForSeconds(1);
        unloadingShells = false;
    }
    /// <summary>
    /// After one second, plays one landing sound per shell: the first spent ones use a random spent
    /// sound, from an int range of 0 to 2, and the rest the full-round sound. Gaps are random, 0 to
    /// 0.2 s first and 0 to 0.3 s after.
    /// </summary>
    public virtual IEnumerator UnloadShellSounds(int shells, int spent) {
        yield return new WaitForSeconds(1);
        var randomWaitTime = Random.Range(0 ,0.2f);
        var shellReference = 0;
        var i = 0;
        while (i < shells) {
            if (spent > 0) {
                shellReference = Random.Range(0, 3);
                var soundIndex = shellReference;
                if (soundIndex == 0) {
                    audio.PlayOneShot(shellEmpty);
                } else if (soundIndex == 1) {
                    audio.PlayOneShot(shellEmpty2);
                } else if (soundIndex == 2) {
                    audio.PlayOneShot(shellEmpty3);
                }
                spent--;
            } else {
                audio.PlayOneShot(shellFull);
            }
            yield return new WaitForSeconds(randomWaitTime);
            randomWaitTime = Random.Range(0, 0.3f);
            i++;
        }
    }
    /// <summary>
    /// Picks a random slot; the int range excludes 7, giving 1 to 6. It then shows 36 frames that
    /// cycle texture columns 0 to 4 on the normal-side cylinder, and finally lets SlideTouch start
    /// another spin.
    /// </summary>
    public virtual IEnumerator SpinChamber() {
        chamberPosition = Random.Range(1, 7);
        audio.PlayOneShot(spinChamberSound);
        var spinIndex = 0f;
        var i = 0f;
        while (i <= 35) {
            spinIndex = i % 5;
            chamber.renderer.material.SetTextureOffset("_MainTex", new Vector2((spinIndex * 0.125f), 0));
            yield return new WaitForSeconds(animationFrameTime);
            i += 1;
        }
        chamberSpinning = false;
    }
    /// <summary>
    /// Clears slidingBullets after about one real second normally, and two in slow motion: 1 × 0.25
    /// × 2 = 0.5 scaled seconds at time scale 0.25.
    /// </summary>
    public virtual IEnumerator ReloadHold() {
        if (isSlowMo) {
            yield return new WaitForSeconds((1 * slowMoFactor) * 2);
        } else {
            yield return new WaitForSeconds(1);
        }
        slidingBullets = false;
    }
    /// <summary>
    /// Records the step and its text. When the tutorial is on, it fades in that step's hint and
    /// fades out the others. Hint positions are viewport coordinates, mirrored for the reversed
    /// view where needed.
    /// </summary>
    public virtual void TutorialStep(int newStep) {
        tutorialStep = newStep;
        var step = tutorialStep;
        if (step == 1) {
            tutorialText.texture = tutorialStep1;
            if (viewNormal) {
                TutorialHammer.transform.position = new Vector3(0.0323F, 0.6227f, 0);
                TutorialHammer.texture = slideHammer;
            } else {
                TutorialHammer.transform.position = new Vector3(0.7623F, 0.6227f, 0);
                TutorialHammer.texture = slideHammerReverse;
            }
            if (isTutorialOn) {
                if (!TutorialHammer.enabled) {
                    StartCoroutine(FadeIn(TutorialHammer));
                }
                if (TutorialChamber.enabled) {
                    StartCoroutine(FadeOut(TutorialChamber));
                }
                if (TutorialArrow.enabled) {
                    StartCoroutine(FadeOut(TutorialArrow));
                }
                if (TutorialTrigger.enabled) {
                    StartCoroutine(FadeOut(TutorialTrigger));
                }
            }
        } else if (step == 2) {
            tutorialText.texture = tutorialStep2;
            if (viewNormal) {
                TutorialTrigger.transform.position = new Vector3(0.3179F, 0.4736f, 0);
            } else {
                TutorialTrigger.transform.position = new Vector3(0.6849F, 0.4736f, 0);
            }
            if (isTutorialOn) {
                if (TutorialHammer.enabled) {
                    StartCoroutine(FadeOut(TutorialHammer));
                }
                if (TutorialArrow.enabled) {
                    StartCoroutine(FadeOut(TutorialArrow));
                }
                if (TutorialChamber.enabled) {
                    StartCoroutine(FadeOut(TutorialChamber));
                }
                // skipOne, set by FireGun, suppresses the trigger hint once after the first shot
                // on step 1.
                if (!skipOne) {
                    if (!TutorialTrigger.enabled) {
                        StartCoroutine(FadeIn(TutorialTrigger));
                    }
                } else {
                    skipOne = false;
                }
            }
        } else if (step == 3) {
            tutorialText.texture = tutorialStep3;
            if (isTutorialOn) {
                if (TutorialHammer.enabled) {
                    StartCoroutine(FadeOut(TutorialHammer));
                }
                if (TutorialTrigger.enabled) {
                    StartCoroutine(FadeOut(TutorialTrigger));
                }
                if (!TutorialChamber.enabled) {
                    StartCoroutine(FadeIn(TutorialChamber));
                }
            }
        } else if (step == 4) {
            // The arrow restarts from its left position every time step 4 is entered, and the
            // animation starts only if it is not already running.
            tutorialText.texture = tutorialStep4;
            TutorialArrow.transform.position = new Vector3(0.2987F, 0.2426f, 0);
            arrowDestination = 0.6879f;
            if (isTutorialOn) {
                if (!TutorialArrow.enabled) {
                    StartCoroutine(FadeIn(TutorialArrow));
                    if (!arrowAnimating) {
                        StartCoroutine(AnimateArrow());
                    }
                }
                if (TutorialHammer.enabled) {
                    StartCoroutine(FadeOut(TutorialHammer));
                }
                if (TutorialTrigger.enabled) {
                    StartCoroutine(FadeOut(TutorialTrigger));
                }
                if (TutorialChamber.enabled) {
                    StartCoroutine(FadeOut(TutorialChamber));
                }
            }
        } else if (step == 5) {
            tutorialText.texture = tutorialStep5;
            if (isTutorialOn) {
                if (TutorialArrow.enabled) {
                    StartCoroutine(FadeOut(TutorialArrow));
                }
                if (!TutorialChamber.enabled) {
                    StartCoroutine(FadeIn(TutorialChamber));
                }
                if (TutorialHammer.enabled) {
                    StartCoroutine(FadeOut(TutorialHammer));
                }
                if (TutorialTrigger.enabled) {
                    StartCoroutine(FadeOut(TutorialTrigger));
                }
            }
        }
    }
    /// <summary>
    /// Raises alpha from 0 to 0.5 by 0.025 per frame, about 20 frames, and ends exactly at 0.5.
    /// </summary>
    public virtual IEnumerator FadeIn(GUITexture fadeIn) {
        var startColor = fadeIn.color;
        startColor.a = 0;
        fadeIn.color = startColor;
        fadeIn.enabled = true;
        var i = 0f;
        while (i < 0.5f) {
            var fadeColor = fadeIn.color;
            fadeColor.a = i;
            fadeIn.color = fadeColor;
            yield return null;
            i += 0.025f;
        }
        var endColor = fadeIn.color;
        endColor.a = 0.5f;
        fadeIn.color = endColor;
    }
    /// <summary>
    /// Lowers alpha from 0.5 to near 0 over about 20 frames, disables the texture, then resets
    /// alpha to 0.5 so its color is ready for the next show.
    /// </summary>
    public virtual IEnumerator FadeOut(GUITexture fadeOut) {
        var i = 0.5f;
        while (i > 0) {
            var fadeColor = fadeOut.color;
            fadeColor.a = i;
            fadeOut.color = fadeColor;
            yield return null;
            i -= 0.025f;
        }
        fadeOut.enabled = false;
        var endColor = fadeOut.color;
        endColor.a = 0.5f;
        fadeOut.color = endColor;
    }
    /// <summary>
    /// Looks up the camera-control and muzzle-animation components and parents the hidden muzzle
    /// flash to the gun body so it moves with it. Every method that touches cameraControlScript or
    /// newMuzzleAnimationScript needs these set first.
    /// </summary>
    public virtual void Main() {
        cameraControlScript = (MagnumCameraControl)mainCamera.GetComponent(typeof(MagnumCameraControl));
        newMuzzleAnimationScript = (AnimatedTextureUV)newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV));
        newMuzzleFlash.active = false;
        newMuzzleFlash.transform.parent = gunBody.transform;
    }
}
