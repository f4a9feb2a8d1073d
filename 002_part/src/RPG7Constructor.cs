/*
 * Runs an interactive RPG-7 launcher scene in Unity, turning touches, device shakes and key
 * presses into loading, arming and firing a missile, along with camera, menu and tutorial changes.
 * Update sends each touch-down to the Check* handlers that fit the current menu state. While a
 * finger stays down, SlideTouch drags the missile along the barrel and flips the safety lever. A
 * shot goes through FireFromButton or CheckColliders into PrepFireGun, FireGun and the
 * LaunchMissile coroutine, which spawns a physics-driven grenade; Explode, the brick physics and
 * MissileAppear then restore the round. Timed work runs in coroutines that share boolean guards
 * such as isBusy, isFiring, zooming and movingToOtherSide, and most delays are scaled by
 * slowMoFactor.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class RPG7Constructor : MonoBehaviour
{
  /// <summary>
  /// Screen position of the latest touch-down; every GUI hit test in the Check* handlers reads this
  /// instead of the live pointer.
  /// </summary>
  private Vector3 fingerPos;
  /// <summary>
  /// Stays false until the first touch is released. Until then Update ignores Escape, Menu and
  /// touch-downs, and that first release only sets this flag.
  /// </summary>
  public bool firstTouch;
  public GameObject gunBody;
  public GameObject gunBack;
  public GameObject missile;
  public GameObject trigger;
  public GameObject safety;
  public GameObject bricks;
  public GameObject rigidBricks;
  public GameObject grenadeSmoke;
  /// <summary>
  /// Legacy particle emitters: EmitSmoke switches their emit flags for each launch, and SlowSmoke
  /// changes the localVelocity of the front and rear emitters.
  /// </summary>
  public ParticleEmitter rearSmoke;
  public ParticleEmitter frontSmoke;
  public ParticleEmitter explosiveSmoke;
  public ParticleEmitter frontExplosiveSmoke;
  public ParticleEmitter rubbleParticles;
  public GameObject flash;
  public BoxCollider missileBoxCollider;
  public Transform missileTransform;
  public Transform safetyTransform;
  public GameObject FireGrenadePrefab;
  public Transform fireGrenadeParent;
  public GameObject wallV2;
  /// <summary>
  /// Camera height used while following a launched grenade; the follow code sets it to plus or
  /// minus 0.0167 depending on the side being viewed.
  /// </summary>
  public float viewHeightOffset;
  public GameObject missileShoot;
  public GameObject missileShooted;
  public GameObject clipFull;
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
  public GUITexture GUIFollowButton;
  public Texture2D followButtonActiveGUI;
  public Texture2D followButtonInactiveGUI;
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
  public GUITexture tutorialText;
  public Texture2D tutorialStep1;
  public Texture2D tutorialStep2;
  public Texture2D tutorialStep3;
  public Texture2D tutorialStep4;
  public GUITexture followIndicator;
  public Texture2D followYES;
  public Texture2D followNO;
  public GUITexture TutorialArrow;
  public GUITexture TutorialTrigger;
  public GUITexture TutorialArrowVertical;
  public Texture2D slideDown;
  public Texture2D slideDownReverse;
  public bool arrowAnimating;
  public bool arrowAnimatingVertical;
  public float arrowDestination;
  public float arrowDestinationVertical;
  public Texture2D pilotNormal;
  public Texture2D pilotReverse;
  public Texture2D wheelNormal;
  public Texture2D wheelReverse;
  public Texture2D triggerNormal;
  public Texture2D triggerReverse;
  /// <summary>
  /// Current tutorial stage read by TutorialStep and the arrow coroutines; it starts at 1 and
  /// SlideTouch, Reload, the safety coroutines and CheckAutoFire change it.
  /// </summary>
  public int tutorialStep;
  public bool isTutorialOn;
  public bool firstBulletFired;
  public bool tempObjectsShowing;
  public GUITexture silencerAttachedGUI;
  public Texture2D silencerAttachedTexture;
  public Texture2D silencerDetachedTexture;
  public GUITexture fireModeGUI;
  public Texture2D autoFireTexture;
  public Texture2D round3Texture;
  public GUITexture knifeAttachedGUI;
  public Transform cameraTransform;
  public GUITexture clipIndicator;
  /// <summary>
  /// Clip indicator images, one per remaining count; UpdateClip picks one by exact match on ammo
  /// from 0 to 17.
  /// </summary>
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
  public AudioClip loopSound;
  public AudioClip loopEnd;
  public AudioClip emptyClick;
  public AudioClip wheel1;
  public AudioClip wheel2;
  public AudioClip wheel3;
  public AudioClip reload1;
  public AudioClip reload2;
  public AudioClip reload3;
  public AudioClip menuSound1;
  public AudioClip menuSound2;
  public AudioClip insertMissile;
  public AudioClip lockMissile;
  public AudioClip explosionSound;
  public AudioClip safetySound;
  public AudioClip missileSliding;
  public AudioClip shootSlowMo;
  public AudioClip bricksFall1;
  public AudioClip bricksFall2;
  /// <summary>
  /// Set when a touch-down lands on the fire button or the trigger collider, and cleared on every
  /// release; CheckAutoFire keeps its loop going only while this is true.
  /// </summary>
  public bool triggerHeldDown;
  public bool autoFireHold;
  public bool is3Round;
  public bool isSettingsMenu;
  public bool isAccessoriesMenu;
  public bool isSwiping;
  /// <summary>
  /// Set true for one second by TriggerHold; while it is set, shake firing, the trigger collider
  /// and the fire button all refuse to fire.
  /// </summary>
  public bool isFiring;
  /// <summary>
  /// Guard raised by ToggleSettings and Reload while they run; firing and opening settings are
  /// refused while it is set.
  /// </summary>
  public bool isBusy;
  public bool userSliding;
  public bool triggerSliding;
  public bool chambered;
  public bool unlimitedAmmo;
  public bool regularThumbstick;
  public bool triggerPulledBack;
  public bool silenced;
  public bool knifeActive;
  public bool flameOn;
  public bool pilotLit;
  public bool isBack;
  public bool isMoving;
  public bool tankFilling;
  public bool followingGrenade;
  /// <summary>
  /// Camera x offset, mirrored into cameraControlScript.grenadeOffset: 0 at rest, 0.55 during the
  /// loading zoom, and 18.56 or 17.247 while following a grenade.
  /// </summary>
  public float grenadeFollowOffset;
  public float smoothing;
  public bool cameraHasFollowed;
  public bool missileTouched;
  /// <summary>
  /// Drag state for the missile: hit point when the grab started, current hit point, their
  /// difference, and the missile's local position at the last release.
  /// </summary>
  public Vector3 missileOriginal;
  public Vector3 missileCurrent;
  public Vector3 missileOffset;
  /// <summary>
  /// Local position cached in Start; Explode moves the missile back here and MissileAppear makes it
  /// the new drag base.
  /// </summary>
  public Vector3 missileReturnLocation;
  public Vector3 missileLeftLocation;
  public bool specialZoomInitiated;
  /// <summary>
  /// Loading stages: in the barrel once the missile is dragged into the insertion window, and in
  /// fire position once it is pushed past local x 1.0. Firing requires fire position.
  /// </summary>
  public bool missileInBarrel;
  public bool missileInFirePosition;
  public float missileAcceleration;
  public float missileSpeed;
  public bool missileLaunched;
  public bool missileSlideSoundPlayed;
  public bool grenadeLaunched;
  public bool safetyTouched;
  public float safetyOriginal;
  /// <summary>
  /// Starts true in the constructor; firing is refused until the player drags the lever down.
  /// </summary>
  public bool safetyOn;
  public bool zooming;
  public bool zoomedIn;
  public bool zoomedOut;
  public bool specialZoom;
  public bool isSlowMo;
  public bool wheelTopTouched;
  public bool wheelBottomTouched;
  public bool triggerOffsetCalc;
  public bool hammerSoundHasTriggered;
  public bool needsBump;
  /// <summary>
  /// Selects the BumpToplock animation instead of Bump when a bump plays.
  /// </summary>
  public bool topLock;
  public bool movingToOtherSide;
  public bool viewNormal;
  /// <summary>
  /// Camera z offset for the current side: 0 for the front view, 3.4 for the rear view, and 1.62
  /// while switching between them.
  /// </summary>
  public float viewDifferentOffset;
  /// <summary>
  /// Temporary camera lift of 0.175, applied only while switching sides.
  /// </summary>
  public float viewHeightJumpOffset;
  /// <summary>
  /// Rounds available; Start sets 1, while LimitAmmo and Bump set 17.
  /// </summary>
  public int ammo;
  public int zoomDirection;
  public int zoomPivot;
  public int triggerTapReference;
  public int currentTapReference;
  public int bulletsFired;
  public int ejectShellReference;
  public int ejectBulletReference;
  public float slideCalc;
  public float slideReturnPosition;
  public float triggerOffset;
  public float triggerCalc;
  public float triggerReturnPosition;
  /// <summary>
  /// 1 in normal time and 0.25 in slow motion. Waits are multiplied by it and lerp rates divided by
  /// it, so they keep real-time pace while Time.timeScale is 0.25.
  /// </summary>
  public float slowMoFactor;
  public float inputAcceleration;
  /// <summary>
  /// Low-pass filtered accelerometer axes; FixedUpdate compares raw readings against them to detect
  /// shakes.
  /// </summary>
  public float myAccelerometer1;
  public float myAccelerometer2;
  public float myAccelerometer3;
  /// <summary>
  /// Time of the last accepted shake, used to space shake triggers at least 0.5 s apart.
  /// </summary>
  public float lastTime;
  public float topLockOffset;
  public float animationFrameTime;
  /// <summary>
  /// Alternates between 1 and 2 on each CheckAutoFire tick so ammo is spent only on every second
  /// tick.
  /// </summary>
  public int ammoUpdateReference;
  public int pilotAnimationReference;
  public float valveRotationQuotient;
  public Vector3 originalCameraPosition;
  public float originalWheelTopTouchPosition;
  public float originalWheelBottomTouchPosition;
  public RPG7CameraControl cameraControlScript;
  public float speed;
  public Vector3 swipeVector;
  public float deceleration;
  public FlameLoopScript flameLoopScript;

  public RPG7Constructor()
  {
    // With tutorialStep at 1 and safetyOn true, a fresh scene shows the first hint and refuses to
    // fire until the safety is moved.
    this.tutorialStep = 1;
    this.smoothing = 25f;
    this.safetyOn = true;
    this.viewNormal = true;
    this.ejectShellReference = 1;
    this.ejectBulletReference = 1;
    this.speed = 5f;
    this.swipeVector = Vector3.zero;
    this.deceleration = 0.8f;
  }

  public virtual void OnApplicationPause(bool paused)
  {
    // On pause the analytics session is ended, with a continuation window of 120000 ms; on resume
    // a new session is started.
    if (paused)
    {
      FlurryAndroid.setContinueSessionMillis(120000L);
      FlurryAndroid.onEndSession();
    }
    else
      FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
  }

  public virtual void Start()
  {
    FlurryAndroid.onPageView();
    FlurryAndroid.logEvent("Launched Gun - RPG7", false);
    // Gravity is lowered to -1 on y, which applies to every rigidbody in the scene that uses
    // gravity.
    Screen.orientation = ScreenOrientation.LandscapeLeft;
    Physics.gravity = new Vector3(0.0f, -1f, 0.0f);
    this.chambered = true;
    this.originalCameraPosition = this.mainCamera.transform.position;
    this.slowMoGUI.texture = (Texture) this.fastMo2DTexture;
    // The launcher starts with a single round.
    this.ammo = 1;
    this.unlimitedAmmo = false;
    this.userSliding = false;
    this.triggerSliding = false;
    this.triggerPulledBack = false;
    this.gunBody.animation.wrapMode = WrapMode.ClampForever;
    // Must run before any drag, because SlideTouch, Explode and MissileAppear depend on the cached
    // missile positions.
    this.cacheReturnPosition();
    this.cameraTransform = this.mainCamera.transform;
    Debug.Log((object) RuntimeServices.op_Addition("Camera return Position is ", (object) this.originalCameraPosition));
    this.isSettingsMenu = false;
    this.settingsMenuGUI.enabled = false;
    this.slowMoGUI.enabled = false;
    this.unlimitedAmmoGUI.enabled = false;
    this.thumbstickControlGUI.enabled = false;
    // Only a stored value of exactly -1 selects the inverted thumbstick; a missing key reads as 0
    // and falls through to the regular direction.
    if ((double) PlayerPrefs.GetFloat("thumbstickDirection") == -1.0)
    {
      Debug.Log((object) "Using Inverted Thumbstick");
      this.cameraControlScript.thumbstickDirection = -1f;
      this.thumbstickControlGUI.texture = (Texture) this.invertedControlTexture;
      this.regularThumbstick = false;
    }
    else
    {
      Debug.Log((object) "Using Regular Thumbstick");
      this.cameraControlScript.thumbstickDirection = 1f;
      this.thumbstickControlGUI.texture = (Texture) this.regularControlTexture;
      this.regularThumbstick = true;
    }
    // The collider is added at runtime and cached so that LaunchMissile and Explode can change its
    // z size, and so the drag raycast can hit the missile.
    this.missile.AddComponent(typeof (BoxCollider));
    this.missileBoxCollider = (BoxCollider) this.missile.GetComponent(typeof (BoxCollider));
    this.missile.animation.wrapMode = WrapMode.Once;
    this.slowMoFactor = 1f;
    // Parenting the emitters to the gun body makes the smoke follow the gun as it animates.
    this.frontSmoke.transform.parent = this.gunBody.transform;
    this.rearSmoke.transform.parent = this.gunBody.transform;
    this.frontExplosiveSmoke.transform.parent = this.gunBody.transform;
    this.explosiveSmoke.transform.parent = this.gunBody.transform;
    // Time.timeScale persists across scene loads, so it is reset here together with slowMoFactor.
    Time.timeScale = 1f;
    this.slowMoFactor = 1f;
  }

  public virtual void cacheReturnPosition()
  {
    this.missileReturnLocation = this.missileTransform.localPosition;
    this.missileLeftLocation = this.missileTransform.localPosition;
  }

  public virtual void FixedUpdate()
  {
    // Each axis mixes 10 percent of the new reading with 90 percent of the old filtered value. The
    // shake is the length of the raw-minus-filtered vector. Example: a sudden x jump from 0 to 3
    // against a filtered 0 gives a filtered value of 0.3 and a delta of 2.7, which is above the
    // 2.2 threshold.
    this.myAccelerometer1 = Input.acceleration.x * 0.1f + this.myAccelerometer1 * 0.9f;
    this.myAccelerometer2 = Input.acceleration.y * 0.1f + this.myAccelerometer2 * 0.9f;
    this.myAccelerometer3 = Input.acceleration.z * 0.1f + this.myAccelerometer3 * 0.9f;
    float deltaX = Input.acceleration.x - this.myAccelerometer1;
    float deltaY = Input.acceleration.y - this.myAccelerometer2;
    float deltaZ = Input.acceleration.z - this.myAccelerometer3;
    float shake = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
    // Weak movement is ignored, and so is any shake within 0.5 s of the last one accepted;
    // lastTime changes only when a shake passes both tests.
    if (shake < 2.2f || Time.time <= this.lastTime + 0.5f)
      return;
    // A shake fires only when no bump is pending and nothing is busy or firing. If a bump is
    // pending, the shake is used for the bump instead and does not fire.
    if (!this.needsBump && !this.isFiring && !this.isBusy)
      this.FireFromButton();
    if (this.needsBump)
    {
      this.needsBump = false;
      this.StartCoroutine_Auto(this.Bump());
    }
    this.lastTime = Time.time;
  }

  public virtual void Update()
  {
    // When not zoomed and following a grenade in flight, the camera eases toward x
    // grenadeFollowOffset at z -5.427 or 4.613, depending on the side. Otherwise it eases back
    // toward the original position plus the side offsets, unless flameOn is set. The rate is 15,
    // or 25 when zoomed, divided by slowMoFactor.
    if (!this.zoomedIn)
    {
      if (this.followingGrenade && this.grenadeLaunched)
      {
        if (this.viewNormal)
          this.cameraTransform.position = Vector3.Lerp(this.cameraTransform.position, new Vector3(this.grenadeFollowOffset, this.viewHeightOffset, -5.427f), Time.deltaTime * 15f / this.slowMoFactor);
        else
          this.cameraTransform.position = Vector3.Lerp(this.cameraTransform.position, new Vector3(this.grenadeFollowOffset, this.viewHeightOffset, 4.613f), Time.deltaTime * 15f / this.slowMoFactor);
      }
      else if (this.mainCamera.transform.position != this.originalCameraPosition + new Vector3(this.grenadeFollowOffset, 0.0f, this.viewDifferentOffset) && !this.flameOn)
        this.cameraTransform.position = Vector3.Lerp(this.cameraTransform.position, this.originalCameraPosition + new Vector3(this.grenadeFollowOffset, this.viewHeightJumpOffset, this.viewDifferentOffset), Time.deltaTime * 15f / this.slowMoFactor);
    }
    else if (this.mainCamera.transform.position.z != this.originalCameraPosition.z + this.viewDifferentOffset && !this.flameOn)
      this.cameraTransform.position = Vector3.Lerp(this.cameraTransform.position, this.originalCameraPosition + new Vector3(this.grenadeFollowOffset, 0.0f, this.viewDifferentOffset), Time.deltaTime * 25f / this.slowMoFactor);
    // Time settings are reset before leaving because they persist. The target name is stored under
    // the LoadLevel key, and then the Loading scene is loaded.
    if (Input.GetKeyUp(KeyCode.Escape) && this.firstTouch)
    {
      Time.timeScale = 1f;
      Time.fixedDeltaTime = 0.033f;
      PlayerPrefs.SetString("LoadLevel", "GunSelection3");
      this.audio.PlayOneShot(this.menuSound1);
      Application.LoadLevel("Loading");
    }
    // The Menu key toggles settings directly, without the isBusy and already-open checks that
    // CheckSettings applies.
    if (Input.GetKeyUp(KeyCode.Menu) && this.firstTouch)
    {
      this.audio.PlayOneShot(this.menuSound1);
      this.StartCoroutine_Auto(this.ToggleSettings());
    }
    // Touch-downs go to different handler sets: game controls when no menu is open, a smaller set
    // in the accessories menu, and the settings toggles otherwise. Each handler does its own hit
    // test, so overlapping textures can make several respond to one touch.
    if (Input.GetMouseButtonDown(0) && this.firstTouch)
    {
      this.downX = (int) Input.mousePosition.x;
      this.downY = (int) Input.mousePosition.y;
      this.fingerPos = Input.mousePosition;
      if (!this.isSettingsMenu)
      {
        this.CheckFollowMode();
        this.CheckTutorial();
        this.CheckOtherSide();
        this.CheckZoom();
        this.CheckSettings();
        this.CheckFireButton();
        this.CheckColliders();
      }
      else if (this.isAccessoriesMenu)
      {
        this.CheckSettings();
        this.CheckCloseSettings();
        this.CheckBackToGunSelection();
      }
      else
      {
        this.CheckSlowMo();
        this.CheckLimitedAmmo();
        this.CheckThumbstick();
        this.CheckCloseSettings();
        this.CheckSettings();
        this.CheckBackToGunSelection();
      }
    }
    if (Input.GetMouseButtonUp(0))
    {
      if (this.firstTouch)
      {
        // Every release clears the trigger hold, so the next auto-fire tick stops the loop.
        // AutoFireHold then raises its flag for 0.11 s.
        ++this.triggerTapReference;
        this.triggerHeldDown = false;
        this.bulletsFired = 0;
        this.StartCoroutine_Auto(this.AutoFireHold());
        this.wheelTopTouched = false;
        this.wheelBottomTouched = false;
        this.GUIFireButton.texture = (Texture) this.fireButtonInactiveGUI;
        this.upX = (int) Input.mousePosition.x;
        this.upY = (int) Input.mousePosition.y;
        if (!this.isSettingsMenu)
        {
          // The missile's position at release becomes the base for the next drag, so successive
          // drags add up instead of snapping back. If the missile is locked in fire position, the
          // loading zoom offset is also cleared.
          if (this.missileTouched)
          {
            this.missileLeftLocation = this.missileTransform.localPosition;
            this.missileTouched = false;
            if (this.missileInFirePosition)
            {
              this.grenadeFollowOffset = 0.0f;
              this.cameraControlScript.grenadeOffset = 0.0f;
              this.specialZoom = false;
            }
          }
          this.safetyTouched = false;
        }
      }
      else
        this.firstTouch = true;
    }
    // While a finger stays down, SlideTouch runs every frame to drag the missile or the safety
    // lever.
    if (Input.GetMouseButton(0) && this.firstTouch && !this.isSettingsMenu)
      this.SlideTouch();
  }

  public virtual void CheckBackToGunSelection()
  {
    if (!this.GUIControlSelectGun.guiTexture.HitTest(this.fingerPos))
      return;
    // Same exit path as Escape, but it stores GunSelection4 instead of GunSelection3.
    Time.fixedDeltaTime = 0.033f;
    Time.timeScale = 1f;
    PlayerPrefs.SetString("LoadLevel", "GunSelection4");
    this.audio.PlayOneShot(this.menuSound1);
    Application.LoadLevel("Loading");
  }

  public virtual void CheckZoom()
  {
    if (!this.GUIZoomButton.guiTexture.HitTest(this.fingerPos))
      return;
    // Zoom requests are ignored while a zoom animation runs or after the camera has followed a
    // shot; navigation is switched off for accepted requests.
    if (!this.zooming && !this.cameraHasFollowed)
    {
      this.StartCoroutine_Auto(this.Zoom());
      this.cameraControlScript.SetNavigate(false);
    }
    else
      Debug.Log((object) "ignored Zoom Command");
  }

  public virtual IEnumerator Zoom()
  {
    // Zooming out steps the field of view 1 degree per 0.016 s of real time, from 9 to 17, and
    // then snaps it to 18.25. That is nine steps, about 0.14 s. zooming blocks new requests until
    // it finishes.
    if (this.zoomedIn)
    {
      this.zooming = true;
      this.zoomedIn = false;
      this.cameraControlScript.zoomedIn = false;
      this.GUIZoomButton.texture = (Texture) this.zoomButtonInactiveGUI;
      // Leaving zoom hides the touch pad GUI, unless silenced or knifeActive is set, in which case
      // the GUI is flashed instead.
      if (!this.silenced && !this.knifeActive)
        this.cameraControlScript.moveTouchPad.StartCoroutine_Auto(this.cameraControlScript.moveTouchPad.HideGUI());
      else
        this.cameraControlScript.moveTouchPad.StartCoroutine_Auto(this.cameraControlScript.moveTouchPad.FlashGUI());
      float fieldOfView = 9f;
      while (fieldOfView < 18f)
      {
        this.mainCamera.fieldOfView = fieldOfView;
        yield return new WaitForSeconds(0.016f * this.slowMoFactor);
        fieldOfView += 1f;
      }
      this.mainCamera.fieldOfView = 18.25f;
      this.zooming = false;
    }
    else
    {
      // Entering zoom switches the tutorial off. This does not call Zoom again, because
      // ToggleTutorialObjects only calls Zoom when it turns the tutorial on.
      if (this.isTutorialOn)
        this.ToggleTutorialObjects();
      this.zooming = true;
      this.zoomedIn = true;
      this.cameraControlScript.zoomedIn = true;
      this.GUIZoomButton.texture = (Texture) this.zoomButtonActiveGUI;
      this.cameraControlScript.moveTouchPad.StartCoroutine_Auto(this.cameraControlScript.moveTouchPad.FlashGUI());
      // Zooming in steps from 18.2 down to 10.2 in nine 1-degree steps, then snaps to 9.175.
      float fieldOfView = 18.2f;
      while (fieldOfView > 10f)
      {
        this.mainCamera.fieldOfView = fieldOfView;
        yield return new WaitForSeconds(0.016f * this.slowMoFactor);
        fieldOfView -= 1f;
      }
      this.mainCamera.fieldOfView = 9.175f;
      this.zooming = false;
    }
  }

  public virtual void CheckSlowMo()
  {
    if (!this.slowMoGUI.guiTexture.HitTest(this.fingerPos))
      return;
    // The slow-motion button also switches off camera navigation, so the tap does not move the
    // view.
    this.SlowMo();
    this.cameraControlScript.SetNavigate(false);
  }

  public virtual void SlowMo()
  {
    // Switches between normal and quarter speed. Slow motion sets timeScale 0.25 with
    // fixedDeltaTime 0.016, audio pitch 0.75 and camera speed 2. Normal time restores 1, 0.033, 1
    // and 1.
    if (this.isSlowMo)
    {
      this.audio.PlayOneShot(this.menuSound1);
      this.isSlowMo = false;
      this.cameraControlScript.moveTouchPad.slowMoFactor = 1f;
      this.slowMoGUI.texture = (Texture) this.fastMo2DTexture;
      this.audio.pitch = 1f;
      Time.timeScale = 1f;
      this.slowMoFactor = 1f;
      this.cameraControlScript.speed = 1f;
      this.animationFrameTime = 0.016f;
      Time.fixedDeltaTime = 0.033f;
    }
    else
    {
      this.audio.PlayOneShot(this.menuSound2);
      this.isSlowMo = true;
      this.cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
      this.slowMoGUI.texture = (Texture) this.slowMo2DTexture;
      Time.timeScale = 0.25f;
      this.slowMoFactor = 0.25f;
      this.audio.pitch = 0.75f;
      this.cameraControlScript.speed = 2f;
      this.animationFrameTime = 0.01f;
      Time.fixedDeltaTime = 0.016f;
    }
  }

  public virtual void CheckLimitedAmmo()
  {
    if (!this.unlimitedAmmoGUI.guiTexture.HitTest(this.fingerPos))
      return;
    this.LimitAmmo();
    this.cameraControlScript.SetNavigate(false);
  }

  public virtual void LimitAmmo()
  {
    // Turning unlimited mode off only swaps which missile mesh is visible; ammo and the loading
    // flags stay as they are.
    if (this.unlimitedAmmo)
    {
      this.audio.PlayOneShot(this.menuSound1);
      this.missileShooted.renderer.enabled = false;
      this.missile.renderer.enabled = true;
      this.unlimitedAmmo = false;
      this.unlimitedAmmoGUI.texture = (Texture) this.limitedAmmoTexture;
    }
    else
    {
      // Unlimited mode shows the loaded missile, marks it as in the barrel and in fire position,
      // and sets 17 rounds, so a shot is possible at once if the safety is off.
      this.audio.PlayOneShot(this.menuSound2);
      this.missileShooted.renderer.enabled = true;
      this.missile.renderer.enabled = false;
      this.missileInFirePosition = true;
      this.missileInBarrel = true;
      this.unlimitedAmmo = true;
      this.unlimitedAmmoGUI.texture = (Texture) this.unlimitedAmmoTexture;
      this.ammo = 17;
      this.UpdateClip();
    }
  }

  public virtual void CheckThumbstick()
  {
    if (!this.thumbstickControlGUI.guiTexture.HitTest(this.fingerPos))
      return;
    this.SetThumbstick();
    this.cameraControlScript.SetNavigate(false);
  }

  public virtual void SetThumbstick()
  {
    // Saves the direction as -1 or 1 under the same key that Start reads, and applies it to the
    // camera script immediately.
    if (this.regularThumbstick)
    {
      this.audio.PlayOneShot(this.menuSound1);
      this.regularThumbstick = false;
      PlayerPrefs.SetFloat("thumbstickDirection", -1f);
      this.cameraControlScript.thumbstickDirection = -1f;
      this.thumbstickControlGUI.texture = (Texture) this.invertedControlTexture;
    }
    else
    {
      this.audio.PlayOneShot(this.menuSound2);
      this.regularThumbstick = true;
      PlayerPrefs.SetFloat("thumbstickDirection", 1f);
      this.cameraControlScript.thumbstickDirection = 1f;
      this.thumbstickControlGUI.texture = (Texture) this.regularControlTexture;
    }
  }

  public virtual void CheckOtherSide()
  {
    // Switch requests are ignored while a switch is already in progress.
    if (!this.otherSideGUI.guiTexture.HitTest(this.fingerPos) || this.movingToOtherSide)
      return;
    this.StartCoroutine_Auto(this.ToggleOtherSide());
  }

  public virtual IEnumerator ToggleOtherSide()
  {
    // The switch runs in two phases. First it sets a midway offset (z 1.62, lift 0.175) so Update
    // eases the camera partway, then waits 0.25 s of real time. Next it swaps which gun mesh is
    // rendered, rotates the camera and sets the final offsets. movingToOtherSide stays set until
    // 0.2 s of scaled time later, which also pauses missile drags.
    this.movingToOtherSide = true;
    if (this.viewNormal)
    {
      this.viewNormal = false;
      this.viewDifferentOffset = 1.62f;
      this.viewHeightJumpOffset = 0.175f;
      yield return new WaitForSeconds(0.25f * this.slowMoFactor);
      this.gunBack.renderer.enabled = true;
      this.gunBody.renderer.enabled = false;
      if (this.isTutorialOn)
        this.StartCoroutine_Auto(this.TutorialStep(this.tutorialStep));
      // Facing the rear view, the yaw is 180, or 120 with the rear follow offset of 17.247 if the
      // camera has already followed a shot.
      if (!this.cameraHasFollowed)
      {
        Vector3 localEulerAngles = this.mainCamera.transform.localEulerAngles;
        localEulerAngles.y = 180f;
        this.mainCamera.transform.localEulerAngles = localEulerAngles;
      }
      else
      {
        Vector3 localEulerAngles = this.mainCamera.transform.localEulerAngles;
        localEulerAngles.y = 120f;
        this.mainCamera.transform.localEulerAngles = localEulerAngles;
        this.grenadeFollowOffset = 17.247f;
        this.cameraControlScript.grenadeOffset = 17.247f;
        this.viewHeightOffset = -0.0167f;
      }
      this.viewDifferentOffset = 3.4f;
      this.viewHeightJumpOffset = 0.0f;
      yield return new WaitForSeconds(0.2f);
      this.movingToOtherSide = false;
    }
    else
    {
      this.viewNormal = true;
      this.viewDifferentOffset = 1.62f;
      this.viewHeightJumpOffset = 0.175f;
      yield return new WaitForSeconds(0.25f * this.slowMoFactor);
      this.gunBack.renderer.enabled = false;
      if (this.isTutorialOn)
        this.StartCoroutine_Auto(this.TutorialStep(this.tutorialStep));
      this.gunBody.renderer.enabled = true;
      // Returning to the front view, a camera that has followed a shot gets yaw 48 and the follow
      // offset 18.56; otherwise the yaw is 0.
      if (this.cameraHasFollowed)
      {
        this.grenadeFollowOffset = 18.56f;
        this.cameraControlScript.grenadeOffset = 18.56f;
        Vector3 localEulerAngles = this.mainCamera.transform.localEulerAngles;
        localEulerAngles.y = 48f;
        this.mainCamera.transform.localEulerAngles = localEulerAngles;
        this.viewHeightOffset = 0.0167f;
      }
      else
      {
        Vector3 localEulerAngles = this.mainCamera.transform.localEulerAngles;
        localEulerAngles.y = 0.0f;
        this.mainCamera.transform.localEulerAngles = localEulerAngles;
      }
      this.viewDifferentOffset = 0.0f;
      this.viewHeightJumpOffset = 0.0f;
      yield return new WaitForSeconds(0.2f);
      this.movingToOtherSide = false;
    }
  }

  public virtual IEnumerator ReturnCamera()
  {
    // Eases the camera toward its original position over 31 iterations of 0.016 s of real time,
    // about half a second in total.
    int step = 1;
    while (step < 32)
    {
      this.cameraTransform.position = Vector3.Lerp(this.cameraTransform.position, this.originalCameraPosition, Time.deltaTime * 25f);
      yield return new WaitForSeconds(0.016f * this.slowMoFactor);
      ++step;
    }
  }

  public virtual void CheckSettings()
  {
    // Only opens the menu; it is ignored while the menu is already open or something is busy.
    // Closing is handled by CheckCloseSettings.
    if (!this.GUISettingsButton.guiTexture.HitTest(this.fingerPos) || this.isSettingsMenu || this.isBusy)
      return;
    this.StartCoroutine_Auto(this.ToggleSettings());
  }

  public virtual IEnumerator ToggleSettings()
  {
    // isBusy is held for one frame, so a second toggle through CheckSettings in the same frame is
    // refused.
    this.isBusy = true;
    if (this.isSettingsMenu)
    {
      // Closing from the accessories menu hides only that panel and clears both flags; the
      // settings panel and buttons keep their current visibility.
      if (this.isAccessoriesMenu)
      {
        this.audio.PlayOneShot(this.menuSound1);
        this.isSettingsMenu = false;
        this.isAccessoriesMenu = false;
        this.accessoriesMenuGUI.enabled = false;
      }
      else
      {
        this.audio.PlayOneShot(this.menuSound1);
        this.isSettingsMenu = false;
        this.GUISettingsButton.texture = (Texture) this.settingsButtonInactiveGUI;
        this.settingsMenuGUI.enabled = false;
        this.topMenuGUI.enabled = false;
        this.slowMoGUI.enabled = false;
        this.otherSideGUI.enabled = true;
        this.GUIFollowButton.enabled = true;
        this.unlimitedAmmoGUI.enabled = false;
        this.thumbstickControlGUI.enabled = false;
      }
    }
    else
    {
      this.audio.PlayOneShot(this.menuSound2);
      this.isSettingsMenu = true;
      this.GUISettingsButton.texture = (Texture) this.settingsButtonActiveGUI;
      this.settingsMenuGUI.enabled = true;
      this.topMenuGUI.enabled = true;
      this.slowMoGUI.enabled = true;
      this.otherSideGUI.enabled = false;
      this.GUIFollowButton.enabled = false;
      this.unlimitedAmmoGUI.enabled = true;
      this.thumbstickControlGUI.enabled = true;
      // Opening the menu switches the tutorial off if it was on.
      if (this.isTutorialOn)
        this.ToggleTutorialObjects();
    }
    yield return null;
    this.isBusy = false;
  }

  public virtual void CheckCloseSettings()
  {
    // A touch anywhere outside the settings panel and off the gun-select button closes the menu.
    if (this.settingsMenuGUI.guiTexture.HitTest(this.fingerPos) || !this.isSettingsMenu || this.GUIControlSelectGun.guiTexture.HitTest(this.fingerPos))
      return;
    this.StartCoroutine_Auto(this.ToggleSettings());
  }

  public virtual IEnumerator AnimateArrow()
  {
    this.TutorialArrow.enabled = true;
    Transform arrowTransform = this.TutorialArrow.transform;
    // Eases the horizontal arrow toward arrowDestination at rate 4 while the tutorial stays on the
    // same step. If step 1 changes to 2 during the loop, the same coroutine continues with step
    // 2's target.
    if (this.tutorialStep == 1)
    {
      this.arrowAnimating = true;
      while (this.tutorialStep == 1 && this.isTutorialOn)
      {
        Vector3 position = arrowTransform.position;
        position.x = Mathf.Lerp(arrowTransform.position.x, this.arrowDestination, Time.deltaTime * 4f / this.slowMoFactor);
        arrowTransform.position = position;
        yield return new WaitForSeconds(0.016f);
      }
      this.arrowAnimating = false;
    }
    if (this.tutorialStep == 2)
    {
      this.arrowAnimating = true;
      while (this.tutorialStep == 2 && this.isTutorialOn)
      {
        Vector3 position = arrowTransform.position;
        position.x = Mathf.Lerp(arrowTransform.position.x, this.arrowDestination, Time.deltaTime * 4f / this.slowMoFactor);
        arrowTransform.position = position;
        yield return new WaitForSeconds(0.016f);
      }
      this.arrowAnimating = false;
    }
  }

  public virtual IEnumerator AnimateArrowVertical()
  {
    this.TutorialArrowVertical.enabled = true;
    Transform arrowTransform = this.TutorialArrowVertical.transform;
    // Same easing as AnimateArrow, but on y toward arrowDestinationVertical, and for steps 5 and
    // 9.
    if (this.tutorialStep == 5)
    {
      this.arrowAnimatingVertical = true;
      while (this.tutorialStep == 5 && this.isTutorialOn)
      {
        Vector3 position = arrowTransform.position;
        position.y = Mathf.Lerp(arrowTransform.position.y, this.arrowDestinationVertical, Time.deltaTime * 4f / this.slowMoFactor);
        arrowTransform.position = position;
        yield return new WaitForSeconds(0.016f);
      }
      this.arrowAnimatingVertical = false;
    }
    if (this.tutorialStep == 9)
    {
      this.arrowAnimatingVertical = true;
      while (this.tutorialStep == 9 && this.isTutorialOn)
      {
        Vector3 position = arrowTransform.position;
        position.y = Mathf.Lerp(arrowTransform.position.y, this.arrowDestinationVertical, Time.deltaTime * 4f / this.slowMoFactor);
        arrowTransform.position = position;
        yield return new WaitForSeconds(0.016f);
      }
      this.arrowAnimatingVertical = false;
    }
  }

  public virtual void CheckTutorial()
  {
    if (!this.GUITutorialButton.guiTexture.HitTest(this.fingerPos))
      return;
    this.ToggleTutorialObjects();
  }

  public virtual void ToggleTutorialObjects()
  {
    // Turning the tutorial on first leaves slow motion and zoom, then shows the text and hints for
    // the current step. Turning it off fades out any visible hint textures instead of hiding them
    // at once.
    if (!this.isTutorialOn)
    {
      if (this.isSlowMo)
        this.SlowMo();
      this.GUITutorialButton.texture = (Texture) this.tutorialButtonActiveGUI;
      this.isTutorialOn = true;
      this.tutorialText.enabled = true;
      if (this.zoomedIn)
        this.StartCoroutine_Auto(this.Zoom());
      this.StartCoroutine_Auto(this.TutorialStep(this.tutorialStep));
    }
    else
    {
      this.isTutorialOn = false;
      this.tutorialText.enabled = false;
      this.GUITutorialButton.texture = (Texture) this.tutorialButtonInactiveGUI;
      if (this.TutorialArrow.enabled)
        this.StartCoroutine_Auto(this.FadeOutGUITexture(this.TutorialArrow));
      if (this.TutorialArrowVertical.enabled)
        this.StartCoroutine_Auto(this.FadeOutGUITexture(this.TutorialArrowVertical));
      if (!this.TutorialTrigger.enabled)
        return;
      this.StartCoroutine_Auto(this.FadeOutGUITexture(this.TutorialTrigger));
    }
  }

  public virtual void CheckFireButton()
  {
    if (!this.GUIFireButton.guiTexture.HitTest(this.fingerPos))
      return;
    // triggerHeldDown is set even when firing is refused, so a held touch still counts for auto
    // fire.
    this.triggerHeldDown = true;
    if (!this.isBusy && !this.isFiring)
      this.FireFromButton();
  }

  public virtual void FireFromButton()
  {
    Debug.Log((object) "Player Touched the GuiFireButton");
    // Shared fire path for the button and for shakes. It fires only with ammo, the safety off and
    // the missile in fire position, and plays the empty click otherwise. The button shows as
    // active in both cases until Update resets it on release.
    if (this.isBusy || this.isFiring)
      return;
    if (this.ammo > 0 && !this.safetyOn && this.missileInFirePosition)
      this.PrepFireGun();
    else
    {
      Debug.Log((object) "Empty");
      this.audio.PlayOneShot(this.emptyClick);
    }
    this.GUIFireButton.texture = (Texture) this.fireButtonActiveGUI;
  }

  public virtual void CheckFollowMode()
  {
    if (!this.GUIFollowButton.guiTexture.HitTest(this.fingerPos))
      return;
    this.ToggleFollowMode();
  }

  public virtual void ToggleFollowMode()
  {
    // Turning follow off after the camera has followed a shot also restores the scene: it brings
    // back a missile unless ammo is unlimited, makes the wall's rigidbodies kinematic, and plays
    // the wall's Rebuild animation. The camera yaw then returns to 0 or 180, depending on the
    // side.
    if (this.followingGrenade)
    {
      this.followingGrenade = false;
      this.grenadeFollowOffset = 0.0f;
      this.cameraControlScript.grenadeOffset = 0.0f;
      if (this.cameraHasFollowed)
      {
        Debug.Log((object) "Fetching Missile");
        if (!this.unlimitedAmmo)
          this.StartCoroutine_Auto(this.MissileAppear());
        foreach (Component component in this.wallV2.GetComponentsInChildren(typeof (Rigidbody)))
          ((Rigidbody) component).isKinematic = true;
        this.wallV2.animation.Play("Rebuild");
      }
      this.cameraHasFollowed = false;
      this.GUIFollowButton.texture = (Texture) this.followButtonInactiveGUI;
      if (this.viewNormal)
      {
        Vector3 localEulerAngles = this.mainCamera.transform.localEulerAngles;
        localEulerAngles.y = 0.0f;
        this.mainCamera.transform.localEulerAngles = localEulerAngles;
      }
      else
      {
        Vector3 localEulerAngles = this.mainCamera.transform.localEulerAngles;
        localEulerAngles.y = 180f;
        this.mainCamera.transform.localEulerAngles = localEulerAngles;
      }
      this.audio.PlayOneShot(this.menuSound1);
    }
    else
    {
      this.followingGrenade = true;
      this.GUIFollowButton.texture = (Texture) this.followButtonActiveGUI;
      // Turning follow on moves the camera to the grenade at once only if a grenade is in flight
      // and the view is not zoomed; otherwise FireGun applies the same offsets at the next shot.
      if (this.followingGrenade && !this.zoomedIn && this.grenadeLaunched)
      {
        this.cameraHasFollowed = true;
        if (this.viewNormal)
        {
          this.grenadeFollowOffset = 18.56f;
          this.cameraControlScript.grenadeOffset = 18.56f;
          this.viewHeightOffset = -0.0167f;
          Vector3 localEulerAngles = this.mainCamera.transform.localEulerAngles;
          localEulerAngles.y = 48f;
          this.mainCamera.transform.localEulerAngles = localEulerAngles;
        }
        else
        {
          this.grenadeFollowOffset = 17.247f;
          this.cameraControlScript.grenadeOffset = 17.247f;
          this.viewHeightOffset = 0.0167f;
          Vector3 localEulerAngles = this.mainCamera.transform.localEulerAngles;
          localEulerAngles.y = 120f;
          this.mainCamera.transform.localEulerAngles = localEulerAngles;
        }
      }
      this.audio.PlayOneShot(this.menuSound2);
    }
  }

  public virtual IEnumerator AutoFireHold()
  {
    // Raises autoFireHold for 0.11 s of scaled time after each release.
    this.autoFireHold = true;
    yield return new WaitForSeconds(0.11f);
    this.autoFireHold = false;
  }

  public virtual IEnumerator ConstantFireTimer()
  {
    // Waits 0.65 s of real time, then checks auto fire; CheckAutoFire starts this timer again,
    // which forms the repeat loop.
    yield return new WaitForSeconds(0.65f * this.slowMoFactor);
    this.CheckAutoFire();
  }

  public virtual void CheckAutoFire()
  {
    Debug.Log((object) "Checking AutoFire");
    if (!this.triggerHeldDown)
      return;
    // With ammo left, it plays the loop sound and spends a round only when ammoUpdateReference
    // becomes 1. Starting from 0, the first tick gives 1 and spends a round, and the second gives
    // 2 and does not. With no ammo left, it stops the flame effects, clicks, and shows tutorial
    // step 4.
    if (this.ammo > 0)
    {
      this.PlayLoopSound();
      this.ammoUpdateReference = this.ammoUpdateReference % 2 + 1;
      if (this.ammoUpdateReference == 1)
      {
        --this.ammo;
        this.UpdateClip();
      }
      this.StartCoroutine_Auto(this.ConstantFireTimer());
    }
    else
    {
      Debug.Log((object) "Empty");
      this.FlameOff();
      this.audio.PlayOneShot(this.emptyClick);
      this.StartCoroutine_Auto(this.TutorialStep(4));
    }
  }

  public virtual void CheckReloadButton()
  {
    if (!this.GUIControlReload.guiTexture.HitTest(this.fingerPos))
      return;
    // A pending bump takes priority over reloading. Otherwise the reload starts, unless something
    // is busy.
    if (!this.needsBump)
    {
      Debug.Log((object) "Touched Reload");
      this.cameraControlScript.SetNavigate(false);
      if (this.isBusy)
        return;
      this.StartCoroutine_Auto(this.Reload());
    }
    else
    {
      Debug.Log((object) "touch Bump");
      this.needsBump = false;
      this.StartCoroutine_Auto(this.Bump());
    }
  }

  public virtual IEnumerator Reload()
  {
    // Ammo is emptied and the clip display updated before the busy check, so the clip reads 0 even
    // when the animation is refused. When the reload does run, isBusy holds for 1.15 s of scaled
    // time. Tutorial step 1 is shown either way.
    this.ammo = 0;
    this.UpdateClip();
    if (!this.isBusy && !this.isFiring)
    {
      this.isBusy = true;
      this.gunBody.animation.Rewind("Reload");
      this.gunBody.animation.Play("Reload");
      this.audio.PlayOneShot(this.reload1);
      yield return new WaitForSeconds(1.15f);
      this.audio.PlayOneShot(this.reload2);
      this.clipFull.active = true;
      this.isBusy = false;
    }
    this.valveRotationQuotient = 0.0f;
    this.StartCoroutine_Auto(this.TutorialStep(1));
  }

  public virtual IEnumerator Bump()
  {
    // Refills to 17 rounds and plays Bump, or BumpToplock when topLock is set; Rewind restarts the
    // clip if it is already playing.
    this.ammo = 17;
    this.UpdateClip();
    this.audio.PlayOneShot(this.reload3);
    Debug.Log((object) "Bumped");
    if (!this.topLock)
    {
      this.gunBody.animation.Rewind("Bump");
      this.gunBody.animation.Play("Bump");
    }
    else
    {
      this.gunBody.animation.Rewind("BumpToplock");
      this.gunBody.animation.Play("BumpToplock");
    }
    yield return new WaitForSeconds(0.3f);
  }

  public virtual void CheckColliders()
  {
    if (this.isFiring)
      return;
    // Casts a ray up to 5 units from the pointer. Only a collider named TriggerControl fires, with
    // the same ammo, safety and fire-position checks as FireFromButton, but the fire button
    // texture is left unchanged.
    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
    RaycastHit hitInfo;
    if (!Physics.Raycast(ray, out hitInfo, 5f))
      return;
    if (hitInfo.collider.name == "TriggerControl")
    {
      this.triggerHeldDown = true;
      Debug.Log((object) "Player Touched the trigger");
      this.cameraControlScript.SetNavigate(false);
      if (!this.isBusy && !this.isFiring)
      {
        if (this.ammo > 0 && !this.safetyOn && this.missileInFirePosition)
          this.PrepFireGun();
        else
        {
          Debug.Log((object) "Empty");
          this.audio.PlayOneShot(this.emptyClick);
        }
      }
    }
  }

  public virtual void PrepFireGun()
  {
    // When the tutorial is on, the trigger hint is hidden at once after firing.
    this.FireGun();
    if (!this.isTutorialOn)
      return;
    this.TutorialTrigger.enabled = false;
  }

  public virtual void FireGun()
  {
    if (!this.isSlowMo)
      this.audio.PlayOneShot(this.gunShot);
    else
      this.audio.PlayOneShot(this.shootSlowMo);
    this.gunBody.animation.Play("Fire");
    Debug.Log((object) RuntimeServices.op_Addition("Fired at", (object) Time.time));
    this.missile.renderer.enabled = false;
    this.missileShooted.renderer.enabled = false;
    // With follow mode on and the view not zoomed, the camera jumps to the follow offset and yaw
    // for the current side before the launch starts.
    if (this.followingGrenade && !this.zoomedIn)
    {
      this.cameraHasFollowed = true;
      if (this.viewNormal)
      {
        this.grenadeFollowOffset = 18.56f;
        this.cameraControlScript.grenadeOffset = 18.56f;
        this.viewHeightOffset = -0.0167f;
        Vector3 localEulerAngles = this.mainCamera.transform.localEulerAngles;
        localEulerAngles.y = 48f;
        this.mainCamera.transform.localEulerAngles = localEulerAngles;
      }
      else
      {
        this.grenadeFollowOffset = 17.247f;
        this.cameraControlScript.grenadeOffset = 17.247f;
        this.viewHeightOffset = 0.0167f;
        Vector3 localEulerAngles = this.mainCamera.transform.localEulerAngles;
        localEulerAngles.y = 120f;
        this.mainCamera.transform.localEulerAngles = localEulerAngles;
      }
    }
    this.StartCoroutine_Auto(this.LaunchMissile());
    this.cameraControlScript.moveTouchPad.StartCoroutine_Auto(this.cameraControlScript.moveTouchPad.FlashGUI());
  }

  public virtual IEnumerator LaunchMissile()
  {
    // The grenade is spawned as a child of fireGrenadeParent and gets a rigidbody without gravity,
    // so the single force push decides its path.
    GameObject grenade = Instantiate(this.FireGrenadePrefab, this.fireGrenadeParent.position, this.fireGrenadeParent.rotation) as GameObject;
    grenade.transform.parent = this.fireGrenadeParent;
    this.StartCoroutine_Auto(this.EmitSmoke());
    this.grenadeLaunched = true;
    this.missileInBarrel = false;
    this.missileInFirePosition = false;
    this.missileLaunched = true;
    this.missileSpeed = 1.48f;
    grenade.AddComponent(typeof (Rigidbody));
    grenade.rigidbody.useGravity = false;
    grenade.rigidbody.isKinematic = false;
    float randomVelocityMultiplier = UnityEngine.Random.Range(1f, 1.16f);
    float randomHeightMultiplier = UnityEngine.Random.Range(0.0f, 2f);
    float randomSideMultiplier = UnityEngine.Random.Range(-1.5f, 2.2f);
    // Slow motion doubles every part of the force. Example: a velocity multiplier of 1.1, height 1
    // and side 0.5 give (440, 10, 5), or (880, 20, 10) in slow motion.
    if (!this.isSlowMo)
      grenade.rigidbody.AddForce(new Vector3(400f * randomVelocityMultiplier, randomHeightMultiplier * 10f, randomSideMultiplier * 10f));
    else
      grenade.rigidbody.AddForce(new Vector3(800f * randomVelocityMultiplier, randomHeightMultiplier * 20f, randomSideMultiplier * 20f));
    // After 0.2 s of scaled time, the missile collider is lengthened to z 1 and the tutorial is
    // closed.
    yield return new WaitForSeconds(0.2f);
    Vector3 colliderSize = this.missileBoxCollider.size;
    colliderSize.z = 1f;
    this.missileBoxCollider.size = colliderSize;
    if (this.isTutorialOn)
      this.ToggleTutorialObjects();
    yield return new WaitForSeconds(1f);
    // After a further 1 s, unlimited mode shows the loaded missile at once. With limited ammo, a
    // new missile appears only when follow mode is off; with follow mode on, ToggleFollowMode
    // brings it back instead.
    if (this.unlimitedAmmo)
    {
      this.missileInFirePosition = true;
      this.missileInBarrel = true;
      this.missileShoot.renderer.enabled = true;
      this.missileShooted.renderer.enabled = true;
    }
    if (!this.followingGrenade && !this.unlimitedAmmo)
      this.StartCoroutine_Auto(this.MissileAppear());
  }

  public virtual IEnumerator Explode()
  {
    // Detonation: sound, 6 smoke and 200 rubble particles, then the missile returns to its cached
    // position with a thin collider, and any rigidbody on it is removed.
    this.grenadeLaunched = false;
    Debug.Log((object) RuntimeServices.op_Addition("Exploded at", (object) Time.time));
    this.audio.PlayOneShot(this.explosionSound);
    this.grenadeSmoke.particleEmitter.Emit(6);
    this.rubbleParticles.Emit(200);
    this.missileLaunched = false;
    this.missile.renderer.enabled = false;
    this.missileTransform.localPosition = this.missileReturnLocation;
    Vector3 colliderSize = this.missileBoxCollider.size;
    colliderSize.z = 0.01f;
    this.missileBoxCollider.size = colliderSize;
    Destroy(this.missile.GetComponent(typeof (Rigidbody)));
    // The flash is shown at three scales, one frame each, and then hidden.
    this.flash.transform.localScale = new Vector3(1f, 2f, 1f);
    this.flash.renderer.enabled = true;
    yield return null;
    this.flash.transform.localScale = new Vector3(4f, 8f, 8f);
    yield return null;
    this.flash.transform.localScale = new Vector3(2f, 4f, 2f);
    yield return null;
    this.flash.renderer.enabled = false;
    this.StartCoroutine_Auto(this.BrickSounds());
    // A new missile returns only when the camera did not follow the shot and ammo is limited. In
    // every other case the wall plays its Explode animation, the static bricks are deactivated
    // after 0.033 s, and the rigid bricks take over.
    if (!this.cameraHasFollowed && !this.unlimitedAmmo)
    {
      this.StartCoroutine_Auto(this.MissileAppear());
    }
    else
    {
      this.bricks.animation.Play("Explode");
      yield return new WaitForSeconds(0.033f);
      this.bricks.SetActiveRecursively(false);
      this.ActivateRigidBodies();
    }
  }

  public virtual IEnumerator BrickSounds()
  {
    // Plays six brick sounds: the first gap is 0.2 to 0.5 s, and later gaps are 0.05 to 0.2 s, or
    // 0.1 to 0.4 s in slow motion. All gaps are in scaled time.
    float randomBrickTime = UnityEngine.Random.Range(0.2f, 0.5f);
    this.audio.PlayOneShot(this.bricksFall2);
    if (!this.isSlowMo)
    {
      yield return new WaitForSeconds(randomBrickTime);
      this.audio.PlayOneShot(this.bricksFall1);
      randomBrickTime = UnityEngine.Random.Range(0.05f, 0.2f);
      yield return new WaitForSeconds(randomBrickTime);
      this.audio.PlayOneShot(this.bricksFall2);
      randomBrickTime = UnityEngine.Random.Range(0.05f, 0.2f);
      yield return new WaitForSeconds(randomBrickTime);
      this.audio.PlayOneShot(this.bricksFall1);
      randomBrickTime = UnityEngine.Random.Range(0.05f, 0.2f);
      yield return new WaitForSeconds(randomBrickTime);
      this.audio.PlayOneShot(this.bricksFall1);
      randomBrickTime = UnityEngine.Random.Range(0.05f, 0.2f);
      yield return new WaitForSeconds(randomBrickTime);
      this.audio.PlayOneShot(this.bricksFall1);
    }
    else
    {
      yield return new WaitForSeconds(randomBrickTime);
      this.audio.PlayOneShot(this.bricksFall1);
      randomBrickTime = UnityEngine.Random.Range(0.1f, 0.4f);
      yield return new WaitForSeconds(randomBrickTime);
      this.audio.PlayOneShot(this.bricksFall1);
      randomBrickTime = UnityEngine.Random.Range(0.1f, 0.4f);
      yield return new WaitForSeconds(randomBrickTime);
      this.audio.PlayOneShot(this.bricksFall1);
      randomBrickTime = UnityEngine.Random.Range(0.1f, 0.4f);
      yield return new WaitForSeconds(randomBrickTime);
      this.audio.PlayOneShot(this.bricksFall2);
      randomBrickTime = UnityEngine.Random.Range(0.1f, 0.4f);
      yield return new WaitForSeconds(randomBrickTime);
      this.audio.PlayOneShot(this.bricksFall1);
    }
  }

  public virtual IEnumerator EmitSmoke()
  {
    // Launch smoke timeline in scaled time: all four emitters start, the explosive puffs stop
    // after 0.3 s, front smoke after 1.4 s and rear smoke after 2 s, while SlowSmoke slows the
    // drift.
    Vector3 frontVelocity = this.frontSmoke.localVelocity;
    frontVelocity.x = 0.15f;
    this.frontSmoke.localVelocity = frontVelocity;
    Vector3 rearVelocity = this.rearSmoke.localVelocity;
    rearVelocity.x = -0.1f;
    this.rearSmoke.localVelocity = rearVelocity;
    this.explosiveSmoke.emit = true;
    this.rearSmoke.emit = true;
    this.frontSmoke.emit = true;
    this.StartCoroutine_Auto(this.SlowSmoke());
    this.frontExplosiveSmoke.emit = true;
    yield return new WaitForSeconds(0.3f);
    this.explosiveSmoke.emit = false;
    this.frontExplosiveSmoke.emit = false;
    yield return new WaitForSeconds(1.1f);
    this.frontSmoke.emit = false;
    yield return new WaitForSeconds(0.6f);
    this.rearSmoke.emit = false;
  }

  public virtual IEnumerator SlowSmoke()
  {
    // Over 30 steps of 0.05 s, the front drift falls by 0.005 per step while above 0.01, and the
    // rear drift rises by 0.003 per step while below -0.01. From 0.15, the front stops after 28
    // steps, at about 0.01.
    float step = 0.0f;
    while (step < 30f)
    {
      if (this.frontSmoke.localVelocity.x > 0.01f)
      {
        Vector3 frontVelocity = this.frontSmoke.localVelocity;
        frontVelocity.x = this.frontSmoke.localVelocity.x - 0.005f;
        this.frontSmoke.localVelocity = frontVelocity;
      }
      if (this.rearSmoke.localVelocity.x < -0.01f)
      {
        Vector3 rearVelocity = this.rearSmoke.localVelocity;
        rearVelocity.x = this.rearSmoke.localVelocity.x + 0.003f;
        this.rearSmoke.localVelocity = rearVelocity;
      }
      yield return new WaitForSeconds(0.05f);
      step += 1f;
    }
  }

  public virtual void ActivateRigidBodies()
  {
    // Each brick becomes non-kinematic and collidable, gets a random x push of 10 times a value
    // from -2.4 to 3.4, and a random relative torque whose y and z share one value.
    foreach (Component component in this.rigidBricks.GetComponentsInChildren(typeof (Rigidbody)))
    {
      float force = UnityEngine.Random.Range(-2.4f, 3.4f);
      float torqueX = UnityEngine.Random.Range(-20f, 20f);
      float torqueYZ = UnityEngine.Random.Range(-10f, 10f);
      Rigidbody brick = (Rigidbody) component;
      brick.isKinematic = false;
      brick.detectCollisions = true;
      brick.AddForce(10f * force, 0.0f, 0.0f);
      brick.AddRelativeTorque(torqueX, torqueYZ, torqueYZ);
    }
  }

  public virtual IEnumerator MissileAppear()
  {
    // grenadeLaunched is cleared at once. After 1 s the missile is shown at its return position
    // and plays Appear. The loading flags are cleared, so the player has to load it again.
    this.grenadeLaunched = false;
    yield return new WaitForSeconds(1f);
    this.missile.renderer.enabled = true;
    this.missileLeftLocation = this.missileReturnLocation;
    this.missile.animation.Play("Appear");
    this.missileInBarrel = false;
    this.missileInFirePosition = false;
  }

  public virtual IEnumerator CameraKickBack()
  {
    // isMoving marks the 0.5 s kick-back, and isBack marks that it has finished.
    this.isMoving = true;
    this.gunBody.animation.Play("Fire");
    yield return new WaitForSeconds(0.5f);
    this.isMoving = false;
    this.isBack = true;
  }

  public virtual IEnumerator CameraKickReturn()
  {
    // If the kick-back has finished, Return plays at once; otherwise it first waits 0.5 s, the
    // length of the kick-back.
    if (this.isBack && !this.isMoving)
    {
      this.gunBody.animation.Play("Return");
      yield return new WaitForSeconds(0.3f);
      this.isBack = false;
    }
    else
    {
      yield return new WaitForSeconds(0.5f);
      this.gunBody.animation.Play("Return");
      yield return new WaitForSeconds(0.3f);
      this.isBack = false;
    }
  }

  public virtual IEnumerator MoveCamera()
  {
    // Pushes the camera's x up to targetX, which rises 0.03 every 0.016 s until it reaches 0.8; it
    // only moves the camera forward, never back.
    float targetX = 0.0f;
    while (targetX < 0.8f)
    {
      if (this.cameraTransform.position.x < targetX)
      {
        Vector3 position = this.cameraTransform.position;
        position.x = targetX;
        this.cameraTransform.position = position;
      }
      yield return new WaitForSeconds(0.016f);
      targetX += 0.03f;
    }
  }

  public virtual void PlayLoopSound()
  {
    this.audio.PlayOneShot(this.loopSound);
  }

  public virtual void FlameOff()
  {
    // Ends sustained fire: holds isFiring for 1 s, fades the flame loop, returns the kick, and
    // resets the gun texture offset. The clip texture offset is set to v 0 for the front view or
    // 0.5 for the rear view.
    this.StartCoroutine_Auto(this.TriggerHold());
    this.flameLoopScript.StartCoroutine_Auto(this.flameLoopScript.FadeOut());
    this.StartCoroutine_Auto(this.CameraKickReturn());
    this.gunBody.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0f, 0.0f));
    if (this.viewNormal)
      this.clipFull.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0f, 0.0f));
    else
      this.clipFull.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0f, 0.5f));
    this.cameraControlScript.flameOffset = 0.0f;
    this.flameOn = false;
  }

  public virtual void EjectShell()
  {
  }

  public virtual void ShellSpinSlow(GameObject shell)
  {
  }

  public virtual void ShellSpinFast(GameObject shell)
  {
  }

  public virtual void UpdateClip()
  {
    // Shows the indicator for exact counts from 0 to 17; any other value leaves the texture
    // unchanged. With unlimited ammo, reaching 1 shows that image and then sets ammo to 18.
    int count = this.ammo;
    if (count == 0)
      this.clipIndicator.texture = (Texture) this.ammo0;
    else if (count == 1)
    {
      this.clipIndicator.texture = (Texture) this.ammo1;
      if (this.unlimitedAmmo)
        this.ammo = 18;
    }
    else if (count == 2)
      this.clipIndicator.texture = (Texture) this.ammo2;
    else if (count == 3)
      this.clipIndicator.texture = (Texture) this.ammo3;
    else if (count == 4)
      this.clipIndicator.texture = (Texture) this.ammo4;
    else if (count == 5)
      this.clipIndicator.texture = (Texture) this.ammo5;
    else if (count == 6)
      this.clipIndicator.texture = (Texture) this.ammo6;
    else if (count == 7)
      this.clipIndicator.texture = (Texture) this.ammo7;
    else if (count == 8)
      this.clipIndicator.texture = (Texture) this.ammo8;
    else if (count == 9)
      this.clipIndicator.texture = (Texture) this.ammo9;
    else if (count == 10)
      this.clipIndicator.texture = (Texture) this.ammo10;
    else if (count == 11)
      this.clipIndicator.texture = (Texture) this.ammo11;
    else if (count == 12)
      this.clipIndicator.texture = (Texture) this.ammo12;
    else if (count == 13)
      this.clipIndicator.texture = (Texture) this.ammo13;
    else if (count == 14)
      this.clipIndicator.texture = (Texture) this.ammo14;
    else if (count == 15)
      this.clipIndicator.texture = (Texture) this.ammo15;
    else if (count == 16)
      this.clipIndicator.texture = (Texture) this.ammo16;
    else if (count == 17)
      this.clipIndicator.texture = (Texture) this.ammo17;
  }

  public virtual void Flash()
  {
  }

  public virtual void EjectBullet()
  {
  }

  public virtual IEnumerator TriggerHold()
  {
    // isFiring stays true for 1 s of scaled time.
    this.isFiring = true;
    yield return new WaitForSeconds(1f);
    this.isFiring = false;
  }

  public virtual void CheckSlide()
  {
  }

  public virtual void ToggleFilteredTexture()
  {
  }

  public virtual void SlideTouch()
  {
    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
    RaycastHit hitInfo;
    // Acts only while the ray hits something within 5 units and no side switch is running. Once
    // the missile is grabbed, the drag continues even if the ray hits another collider.
    if (!Physics.Raycast(ray, out hitInfo, 5f) || this.movingToOtherSide)
      return;
    if (hitInfo.collider.name == "Missile" || this.missileTouched)
    {
      if (!this.missileTouched)
      {
        this.missileTouched = true;
        this.missileOriginal = hitInfo.point;
      }
      // The drag maps the hit-point change, times 12, onto the missile's local position, starting
      // from missileLeftLocation. Example: a hit point 0.1 lower in world x than at the grab gives
      // offset x 0.1, which moves the missile from x 0 to 1.2.
      this.missileCurrent = hitInfo.point;
      this.missileOffset = this.missileOriginal - this.missileCurrent;
      if (!this.missileInBarrel)
      {
        Vector3 position = this.missileTransform.localPosition;
        // x is clamped to -8..7 outside the barrel and to -8..1.05 inside it, so a missile in the
        // barrel can pass the 1.0 fire threshold by at most 0.05.
        position.x = Mathf.Clamp(this.missileLeftLocation.x + this.missileOffset.x * 12f, -8f, 7f);
        this.missileTransform.localPosition = position;
      }
      else
      {
        Vector3 position = this.missileTransform.localPosition;
        position.x = Mathf.Clamp(this.missileLeftLocation.x + this.missileOffset.x * 12f, -8f, 1.05f);
        this.missileTransform.localPosition = position;
      }
      if (!this.missileInBarrel)
      {
        // Right of x -3.56, y is held in one of two bands (6.67 to 8.8, or 4 to 5.95), so the
        // insertion height around 6.31 can be reached only left of -3.56, where y is free.
        if (this.missileTransform.localPosition.x > -3.56f)
        {
          if (this.missileTransform.localPosition.y > 6.3f)
          {
            Vector3 position = this.missileTransform.localPosition;
            position.y = Mathf.Clamp(this.missileLeftLocation.y - this.missileOffset.y * 12f, 6.67f, 8.8f);
            this.missileTransform.localPosition = position;
          }
          else
          {
            Vector3 position = this.missileTransform.localPosition;
            position.y = Mathf.Clamp(this.missileLeftLocation.y - this.missileOffset.y * 12f, 4f, 5.95f);
            this.missileTransform.localPosition = position;
          }
        }
        else
        {
          Vector3 position = this.missileTransform.localPosition;
          position.y = this.missileLeftLocation.y - this.missileOffset.y * 12f;
          this.missileTransform.localPosition = position;
        }
      }
      // Dragging left of x 0 sets a small 0.55 camera offset and shows tutorial step 2; dragging
      // back right of 0 outside the barrel clears it and returns to step 1.
      if (this.missileTransform.localPosition.x < 0.0f && !this.specialZoomInitiated && !this.isFiring && !this.specialZoom)
      {
        this.specialZoom = true;
        this.grenadeFollowOffset = 0.55f;
        this.cameraControlScript.grenadeOffset = 0.55f;
        this.StartCoroutine_Auto(this.TutorialStep(2));
      }
      // Pulling a missile that is in the barrel left of -3.77 takes it out again.
      if (this.missileInBarrel && this.missileTransform.localPosition.x < -3.77f)
        this.missileInBarrel = false;
      // Insertion window: x between -3.7 and -3.5 and y between 6.15 and 6.5. Inside it the
      // missile snaps to y 6.31, counts as in the barrel, and tutorial step 3 is shown.
      if (this.missileTransform.localPosition.y < 6.5f && this.missileTransform.localPosition.y > 6.15f && this.missileTransform.localPosition.x > -3.7f && this.missileTransform.localPosition.x < -3.5f && !this.missileInBarrel)
      {
        this.audio.PlayOneShot(this.insertMissile);
        this.missileInBarrel = true;
        Vector3 position = this.missileTransform.localPosition;
        position.y = 6.31f;
        this.missileTransform.localPosition = position;
        this.StartCoroutine_Auto(this.TutorialStep(3));
      }
      // The slide sound plays once on passing -2.8 to the right and once on passing -3.2 to the
      // left; the flag stops it repeating between those points.
      if (this.missileTransform.localPosition.x > -2.8f && !this.missileSlideSoundPlayed && this.missileInBarrel)
      {
        this.missileSlideSoundPlayed = true;
        this.audio.PlayOneShot(this.missileSliding);
      }
      if (this.missileTransform.localPosition.x < -3.2f && this.missileSlideSoundPlayed && this.missileInBarrel)
      {
        this.missileSlideSoundPlayed = false;
        this.audio.PlayOneShot(this.missileSliding);
      }
      // Past 1.0 in the barrel the missile locks into fire position, and it unlocks below 0.95.
      // The tutorial shows step 4 if the safety is still on, or step 5 if it is off.
      if (this.missileTransform.localPosition.x > 1.0f && this.missileInBarrel && !this.missileInFirePosition)
      {
        this.missileInFirePosition = true;
        this.audio.PlayOneShot(this.lockMissile);
        if (this.safetyOn)
          this.StartCoroutine_Auto(this.TutorialStep(4));
        else
          this.StartCoroutine_Auto(this.TutorialStep(5));
      }
      if (this.missileTransform.localPosition.x < 0.95f && this.missileInBarrel && this.missileInFirePosition)
      {
        this.missileInFirePosition = false;
        this.audio.PlayOneShot(this.missileSliding);
      }
      if (this.missileTransform.localPosition.x > 0.0f && !this.isFiring && this.specialZoom && !this.missileInBarrel)
      {
        this.specialZoom = false;
        this.grenadeFollowOffset = 0.0f;
        this.cameraControlScript.grenadeOffset = 0.0f;
        this.StartCoroutine_Auto(this.TutorialStep(1));
      }
    }
    // The safety drag is handled separately and only when the missile is not grabbed. The first
    // hit sets a reference y; moving below it turns the safety off, and moving above it turns it
    // back on.
    if (hitInfo.collider.name == "SafetyControl" && !this.missileTouched)
    {
      if (!this.safetyTouched)
      {
        this.safetyTouched = true;
        this.safetyOriginal = hitInfo.point.y;
      }
      if (hitInfo.point.y < this.safetyOriginal && this.safetyOn)
        this.StartCoroutine_Auto(this.SafetyOff());
      if (hitInfo.point.y > this.safetyOriginal && !this.safetyOn)
        this.StartCoroutine_Auto(this.SafetyOn());
    }
  }

  public virtual IEnumerator SafetyOff()
  {
    // The flag changes before the animation, so firing is allowed at once. The lever rotates from
    // 0 to -40 in 5-degree steps and stays at -40.
    this.safetyOn = false;
    if (this.missileInFirePosition)
      this.StartCoroutine_Auto(this.TutorialStep(5));
    float angle = 0.0f;
    while (angle > -45f)
    {
      Vector3 localEulerAngles = this.safetyTransform.localEulerAngles;
      localEulerAngles.z = angle;
      this.safetyTransform.localEulerAngles = localEulerAngles;
      yield return new WaitForSeconds(0.016f);
      angle -= 5f;
    }
    this.audio.PlayOneShot(this.safetySound);
  }

  public virtual IEnumerator SafetyOn()
  {
    // The lever steps from -45 to -5 and then snaps to 0, and the flag is set before the animation
    // starts.
    if (this.missileInFirePosition)
      this.StartCoroutine_Auto(this.TutorialStep(4));
    this.safetyOn = true;
    float angle = -45f;
    while (angle < 0.0f)
    {
      Vector3 localEulerAngles = this.safetyTransform.localEulerAngles;
      localEulerAngles.z = angle;
      this.safetyTransform.localEulerAngles = localEulerAngles;
      yield return new WaitForSeconds(0.016f);
      angle += 5f;
    }
    Vector3 finalAngles = this.safetyTransform.localEulerAngles;
    finalAngles.z = 0.0f;
    this.safetyTransform.localEulerAngles = finalAngles;
    this.audio.PlayOneShot(this.safetySound);
  }

  public virtual void PlayWheelSound()
  {
    // The integer overload excludes the upper bound, so each of the three clips has an equal
    // chance.
    int index = UnityEngine.Random.Range(0, 3);
    if (index == 0)
      this.audio.PlayOneShot(this.wheel1);
    else if (index == 1)
      this.audio.PlayOneShot(this.wheel2);
    else if (index == 2)
      this.audio.PlayOneShot(this.wheel3);
  }

  public virtual IEnumerator TutorialStep(int newStep)
  {
    // Stores the step and lays out its hints. Steps 1 and 2 place the horizontal arrow and its
    // target for the current side, and the sign of the scale's x flips its direction. Step 3 shows
    // text only, step 4 fades in the vertical slide arrow after 0.75 s, and step 5 shows the
    // trigger hint. Any other number only stores the step. Hints are faded only while the tutorial
    // is on.
    this.tutorialStep = newStep;
    int step = this.tutorialStep;
    if (step == 1)
    {
      this.tutorialText.texture = (Texture) this.tutorialStep1;
      if (this.viewNormal)
      {
        this.TutorialArrow.transform.position = new Vector3(0.229f, 0.7054f, -1f);
        this.arrowDestination = 0.9f;
        Vector3 localScale = this.TutorialArrow.transform.localScale;
        localScale.x = -0.0652f;
        this.TutorialArrow.transform.localScale = localScale;
      }
      else
      {
        this.TutorialArrow.transform.position = new Vector3(0.7182f, 0.6991f, -1f);
        this.arrowDestination = 0.05f;
        Vector3 localScale = this.TutorialArrow.transform.localScale;
        localScale.x = 0.0652f;
        this.TutorialArrow.transform.localScale = localScale;
      }
      if (this.isTutorialOn)
      {
        this.StartCoroutine_Auto(this.AnimateArrow());
        if (this.TutorialArrowVertical.enabled)
          this.StartCoroutine_Auto(this.FadeOut(this.TutorialArrowVertical));
        if (this.TutorialTrigger.enabled)
          this.StartCoroutine_Auto(this.FadeOut(this.TutorialTrigger));
      }
    }
    else if (step == 2)
    {
      this.tutorialText.texture = (Texture) this.tutorialStep1;
      if (this.viewNormal)
      {
        this.TutorialArrow.transform.position = new Vector3(0.9f, 0.481f, -1f);
        this.arrowDestination = 0.3f;
        Vector3 localScale = this.TutorialArrow.transform.localScale;
        localScale.x = 0.0652f;
        this.TutorialArrow.transform.localScale = localScale;
      }
      else
      {
        this.TutorialArrow.transform.position = new Vector3(0.05f, 0.47719f, -1f);
        this.arrowDestination = 0.65f;
        Vector3 localScale = this.TutorialArrow.transform.localScale;
        localScale.x = -0.0652f;
        this.TutorialArrow.transform.localScale = localScale;
      }
      if (this.isTutorialOn)
      {
        this.StartCoroutine_Auto(this.AnimateArrow());
        if (this.TutorialArrowVertical.enabled)
          this.StartCoroutine_Auto(this.FadeOut(this.TutorialArrowVertical));
        if (this.TutorialTrigger.enabled)
          this.StartCoroutine_Auto(this.FadeOut(this.TutorialTrigger));
      }
    }
    else if (step == 3)
    {
      this.tutorialText.texture = (Texture) this.tutorialStep2;
      if (this.isTutorialOn)
      {
        if (this.TutorialArrow.enabled)
          this.StartCoroutine_Auto(this.FadeOut(this.TutorialArrow));
        if (this.TutorialArrowVertical.enabled)
          this.StartCoroutine_Auto(this.FadeOut(this.TutorialArrowVertical));
        if (this.TutorialTrigger.enabled)
          this.StartCoroutine_Auto(this.FadeOut(this.TutorialTrigger));
      }
    }
    else if (step == 4)
    {
      this.tutorialText.texture = (Texture) this.tutorialStep3;
      if (this.viewNormal)
      {
        this.TutorialArrowVertical.transform.position = new Vector3(0.6153322f, 0.4583f, -1f);
        this.TutorialArrowVertical.texture = (Texture) this.slideDown;
      }
      else
      {
        this.TutorialArrowVertical.transform.position = new Vector3(0.3901936f, 0.4583f, -1f);
        this.TutorialArrowVertical.texture = (Texture) this.slideDownReverse;
      }
      if (this.isTutorialOn)
      {
        if (this.TutorialArrow.enabled)
          this.StartCoroutine_Auto(this.FadeOut(this.TutorialArrow));
        if (this.TutorialTrigger.enabled)
          this.StartCoroutine_Auto(this.FadeOut(this.TutorialTrigger));
        yield return new WaitForSeconds(0.75f);
        if (!this.TutorialArrowVertical.enabled)
          this.StartCoroutine_Auto(this.FadeIn(this.TutorialArrowVertical));
      }
    }
    else if (step == 5)
    {
      this.tutorialText.texture = (Texture) this.tutorialStep4;
      if (this.viewNormal)
        this.TutorialTrigger.transform.position = new Vector3(0.7478f, 0.4395f, -1f);
      else
        this.TutorialTrigger.transform.position = new Vector3(0.2601f, 0.4395f, -1f);
      if (this.isTutorialOn)
      {
        if (!this.TutorialTrigger.enabled)
          this.StartCoroutine_Auto(this.FadeInGUITexture(this.TutorialTrigger));
        if (this.TutorialArrowVertical.enabled)
          this.StartCoroutine_Auto(this.FadeOut(this.TutorialArrowVertical));
      }
    }
  }

  public virtual IEnumerator TriggerFade()
  {
    // Fades alpha from 0.5 to 0 in steps of 0.025, one per frame (20 frames), then disables the
    // texture and restores alpha 0.5, so a later enable shows it at full hint strength.
    float alpha = 0.5f;
    while (alpha > 0.0f)
    {
      Color color = this.TutorialTrigger.color;
      color.a = alpha;
      this.TutorialTrigger.color = color;
      yield return null;
      alpha -= 0.025f;
    }
    this.TutorialTrigger.enabled = false;
    Color resetColor = this.TutorialTrigger.color;
    resetColor.a = 0.5f;
    this.TutorialTrigger.color = resetColor;
  }

  public virtual IEnumerator FadeOutGUITexture(GUITexture fadeOut)
  {
    // Same fade as TriggerFade, applied to the texture passed in.
    float alpha = 0.5f;
    while (alpha > 0.0f)
    {
      Color color = fadeOut.color;
      color.a = alpha;
      fadeOut.color = color;
      yield return null;
      alpha -= 0.025f;
    }
    fadeOut.enabled = false;
    Color resetColor = fadeOut.color;
    resetColor.a = 0.5f;
    fadeOut.color = resetColor;
  }

  public virtual IEnumerator FadeInGUITexture(GUITexture fadeIn)
  {
    // Enables the texture at alpha 0 and raises it by 0.025 per frame, ending at exactly 0.5.
    Color startColor = fadeIn.color;
    startColor.a = 0.0f;
    fadeIn.color = startColor;
    fadeIn.enabled = true;
    float alpha = 0.0f;
    while (alpha < 0.5f)
    {
      Color color = fadeIn.color;
      color.a = alpha;
      fadeIn.color = color;
      yield return null;
      alpha += 0.025f;
    }
    Color finalColor = fadeIn.color;
    finalColor.a = 0.5f;
    fadeIn.color = finalColor;
  }

  public virtual IEnumerator FadeIn(GUITexture fadeIn)
  {
    // Same fade-in as FadeInGUITexture.
    Color startColor = fadeIn.color;
    startColor.a = 0.0f;
    fadeIn.color = startColor;
    fadeIn.enabled = true;
    float alpha = 0.0f;
    while (alpha < 0.5f)
    {
      Color color = fadeIn.color;
      color.a = alpha;
      fadeIn.color = color;
      yield return null;
      alpha += 0.025f;
    }
    Color finalColor = fadeIn.color;
    finalColor.a = 0.5f;
    fadeIn.color = finalColor;
  }

  public virtual IEnumerator FadeOut(GUITexture fadeOut)
  {
    // Same fade-out as FadeOutGUITexture.
    float alpha = 0.5f;
    while (alpha > 0.0f)
    {
      Color color = fadeOut.color;
      color.a = alpha;
      fadeOut.color = color;
      yield return null;
      alpha -= 0.025f;
    }
    fadeOut.enabled = false;
    Color resetColor = fadeOut.color;
    resetColor.a = 0.5f;
    fadeOut.color = resetColor;
  }

  public virtual void Main()
  {
    // Looks up the camera control script on the main camera; the as cast leaves it null if there
    // is none.
    this.cameraControlScript = this.mainCamera.GetComponent(typeof (RPG7CameraControl)) as RPG7CameraControl;
  }
}
