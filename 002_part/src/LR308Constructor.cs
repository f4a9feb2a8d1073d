/*
 * Runs a touch-driven rifle simulator scene. Update polls the pointer each frame. A tap is routed
 * to GUI hit tests whose set depends on which menu is open, and a held touch is routed to
 * SlideTouch raycasts that work the slide and the magazine. Shots can come from the fire button,
 * the trigger collider or a device shake; each passes through FireGun, which spends ammo,
 * refreshes the clip indicator, ejects a shell and plays the muzzle flash and sound. Timed
 * sequences run as coroutines (reload, zoom, side switch, fades), coordinated through shared flags
 * such as isBusy, isFiring, chambered, ammoAttached and newAmmoOnScreen.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Boo.Lang;

[Serializable]
public class LR308Constructor : MonoBehaviour
{
	/// <summary>
	/// Plays every gun animation clip used here (Fire, BipodFire, ClipOut, ClipIn, ClipAppear,
	/// InsertClip, Bump, BumpToplock, FireBayonet). Its renderer is swapped with gunBack when the
	/// view changes side.
	/// </summary>
	public GameObject gunBody;
	public GameObject slide;
	public GameObject trigger;
	public GameObject knife;
	public GameObject stock;
	public GameObject stockOS;
	public GameObject gunBack;
	public GameObject slideOtherSide;
	public GameObject slideHandleOtherSide;
	public GameObject innerBarrel;
	public GameObject innerSpring;
	public GameObject innerSpringOtherSide;
	public GameObject chamber;
	/// <summary>
	/// The magazine model. cacheReturnPosition stores its transform in ammoTransform, which the
	/// drag and fall code then moves.
	/// </summary>
	public GameObject clipFull;
	public GameObject scope;
	public GameObject scopeOS;
	public GameObject bipodFolded;
	public GameObject bipodExtended;
	public GameObject bipodFoldedOS;
	public GameObject bipodExtendedOS;
	public bool slideLocked;
	public bool stockFolded;
	public bool bipodActive = true;
	public bool scopeActive = true;
	public GUITexture bipodPositionGUI;
	public Texture2D bipodIsExtended;
	public Texture2D bipodIsFolded;
	public GUITexture scopePositionGUI;
	public Texture2D scopeIsOn;
	public Texture2D scopeIsOff;
	public GUITexture handleHit;
	public GUITexture stockHit;
	public GUITexture bipodHit;
	/// <summary>
	/// True from the first frame a drag hits MagazineControl until the pointer is released. While
	/// it is set, the falling-magazine code in Update does not move the magazine.
	/// </summary>
	public bool ammoControlTouched;
	public float ammoControlOriginalPosition;
	public float ammoControlCurrentPosition;
	/// <summary>
	/// False once the magazine has been dragged out. Reload and a successful insert in SlideTouch
	/// set it true again.
	/// </summary>
	public bool ammoAttached = true;
	public float ammoControlOffset;
	public float ammoControlAdjustedOffset;
	/// <summary>
	/// Local y of the seated magazine. Dragging the attached magazine is measured from this value,
	/// and releasing the drag snaps the magazine back to it.
	/// </summary>
	public float ammoCrateReturnPosition;
	public bool ammoOnscreen = true;
	public bool newAmmoOnScreen;
	public Transform ammoTransform;
	/// <summary>
	/// Extra fall distance per frame for a dropped magazine. It grows by 0.015 each frame and is
	/// reset when the magazine leaves the screen.
	/// </summary>
	public float ammoAcceleration;
	public bool ammoNeedsGuiding;
	/// <summary>
	/// Local position where a fresh magazine is placed while it is being dragged toward the gun.
	/// </summary>
	public Vector3 newAmmoReturnPosition;
	public float ammoControlOriginalPositionX;
	public float ammoControlCurrentPositionX;
	public float ammoControlOffsetX;
	public bool newAmmoTouchedOnce;
	public bool gettingAmmo;
	public GameObject magazineCollider;
	/// <summary>
	/// Enlarged while a magazine drag is in progress so the ray keeps hitting it. It is restored to
	/// its normal size on release.
	/// </summary>
	public BoxCollider magazineBoxCollider;
	public GameObject otherColliders;
	public GameObject slideColliderControl;
	public GameObject newMuzzleFlash;
	public Camera mainCamera;
	public bool backToSettings;
	/// <summary>
	/// Screen position of the latest press. Every Check* hit test reads it.
	/// </summary>
	private Vector3 fingerPos;
	/// <summary>
	/// Until the first pointer release has been seen, all press, hold and key handling in Update is
	/// ignored. That release only sets this flag.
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
	public GameObject GUIControlCloseMenu;
	public GameObject GUIControlReload;
	public GameObject GUIControlSelectGun;
	public GameObject GUIControlSettingsTab;
	public GameObject GUIControlAccessoriesTab;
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
	/// Current tutorial hint, 1 to 5. TutorialStep sets it, and AnimateArrow keeps running only
	/// while it equals 1.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn;
	/// <summary>
	/// Guards against starting a second AnimateArrow loop while one is already running.
	/// </summary>
	public bool arrowAnimating;
	public float arrowDestination;
	public bool firstBulletFired;
	public Transform cameraTransform;
	public Texture2D accessoriesNone;
	/// <summary>
	/// Shows the round count through the ammo0 to ammo10 textures. Its x scale is negated to mirror
	/// it while viewing the other side.
	/// </summary>
	public GUITexture clipIndicator;
	public Texture2D ammoBumpReverse;
	public Texture2D ammoBump;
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
	/// True while the fire button or trigger collider is held. CheckAutoFire keeps shooting only
	/// while it stays set.
	/// </summary>
	public bool triggerHeldDown;
	/// <summary>
	/// True for 0.11 s after each release. A press inside that window does not refresh
	/// currentTapReference, so it cannot start an automatic chain.
	/// </summary>
	public bool autoFireHold;
	public bool is3Round;
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	public bool isSwiping;
	/// <summary>
	/// Set for 0.2 s by triggerHold after each button or trigger shot. It blocks live-round
	/// ejection, Reload, collider checks and shake firing.
	/// </summary>
	public bool isFiring;
	/// <summary>
	/// Set during Reload, FireBayonet and one frame of ToggleSettings. While set it blocks slide
	/// and magazine dragging, firing and opening the settings.
	/// </summary>
	public bool isBusy;
	public bool userSliding;
	public bool triggerSliding;
	/// <summary>
	/// Whether a round sits in the chamber. Releasing a slide pulled far enough back sets it, and
	/// FireGun clears it when it fires with an empty magazine.
	/// </summary>
	public bool chambered;
	public bool unlimitedAmmo;
	public bool regularThumbstick;
	public bool triggerPulledBack;
	public bool silenced;
	public bool knifeActive;
	public bool viewNormal = true;
	/// <summary>
	/// Camera z offset from the original position. It is 0 on the normal side and 3.36 on the far
	/// side, with 1.72 used as a midpoint while turning.
	/// </summary>
	public float viewDifferentOffset;
	public float viewHeightJumpOffset;
	public float stockOffset;
	public bool zooming;
	public bool zoomedIn;
	public bool zoomedOut;
	public bool isSlowMo;
	public bool slideOffsetCalc;
	public bool triggerOffsetCalc;
	public bool hammerSoundHasTriggered;
	/// <summary>
	/// When set, a shake or the reload control calls Bump instead of firing or reloading. Bump
	/// refills the magazine.
	/// </summary>
	public bool needsBump;
	public bool topLock;
	/// <summary>
	/// Rounds in the magazine, not counting a chambered one. Start resets it to 10 and UpdateClip
	/// draws values from 0 to 10.
	/// </summary>
	public int ammo = 18;
	public int zoomDirection;
	public int zoomPivot;
	/// <summary>
	/// Incremented on every pointer release. A pending ConstantFireTimer continues only if this
	/// still equals currentTapReference, so a release ends the automatic chain.
	/// </summary>
	public int triggerTapReference;
	public int currentTapReference;
	public int bulletsFired;
	/// <summary>
	/// Index from 1 to 8 of the next shell or bullet object to eject. EjectShell and EjectBullet
	/// share it.
	/// </summary>
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	/// <summary>
	/// World x of the pointer when the current slide drag first hit SlideControl. Later drag points
	/// are measured from it.
	/// </summary>
	public float slideOffset;
	/// <summary>
	/// Slide x requested by the current drag. Update compares it with -0.2365 to detect a full
	/// pull, and scales it into the release sound volume.
	/// </summary>
	public float slideCalc;
	public float slideReturnPosition;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	/// <summary>
	/// 1 normally and 0.25 in slow motion. Lerp rates divide by it and coroutine waits multiply by
	/// it so that motion keeps the same real-time speed.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration;
	/// <summary>
	/// Low-pass filtered acceleration per axis. FixedUpdate takes the difference from it to isolate
	/// sudden shakes.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	/// <summary>
	/// Time of the last accepted shake. Further shakes within 0.5 s are ignored.
	/// </summary>
	public float lastTime;
	public float globalTriggerReturnPosition;
	public float topLockOffset;
	/// <summary>
	/// Delay between frames of the shell spin sprite animation: 0.016 at normal speed and 0.01 in
	/// slow motion.
	/// </summary>
	public float animationFrameTime;
	public Vector3 originalCameraPosition;
	public float tutorialCameraOffset;
	public LR308CameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	public float speed = 5f;
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;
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
	/// Pool of sources used in rotation for gunshots, so that quick shots overlap instead of
	/// cutting each other off. shellSoundMaker is rotated the same way for shell landings.
	/// </summary>
	public AudioSource[] soundMaker;
	public AudioSource[] shellSoundMaker;
	private int soundEmitter;
	private int shellSoundEmitter;


	public virtual void Awake()
	{
		// Looks up GUI objects by hierarchy path. A wrong path leaves the field null, and the
		// first hit test on it then fails.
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
		GUIControlAccessoriesTab = GameObject.Find("GUIControl/GUIControl-AccessoriesTab");
		GUIControlSettingsTab = GameObject.Find("GUIControl/GUIControl-SettingsTab");
		// Loads the menu button textures from a Resources folder. Each menu toggle swaps between
		// an active and an inactive pair.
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
		// On pause, sets a session-continuation window of 120000 ms and ends the session. On
		// resume, it starts the session again.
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
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		is3Round = false;
		originalCameraPosition = mainCamera.transform.position;
		newMuzzleFlash.transform.parent = gunBody.transform;
		// The motion button starts on the normal-speed texture, matching the timeScale of 1 set at
		// the end of Start.
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		// Overrides the field default of 18 so that each session starts with a full 10-round
		// magazine.
		ammo = 10;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// ClampForever holds finished clips on their last frame. SlideTouch switches this to Once
		// during drags, and a release switches it back.
		gunBody.animation.wrapMode = WrapMode.ClampForever;
		// Rest positions are captured 0.2 s later rather than here. Until that happens,
		// slideReturnPosition, triggerReturnPosition and ammoTransform stay unset.
		StartCoroutine_Auto(cacheReturnPosition());
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		// GetFloat returns 0 when the key has never been saved, so a first run takes the else
		// branch and uses regular thumbstick direction 1.
		var thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		if (thumbstickDirection == -1f)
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
		Time.timeScale = 1;
		slowMoFactor = 1;
	}


	/// <summary>
	/// Waits 0.2 s, then records the rest x of the slide and trigger, the seated magazine height
	/// and the fresh-magazine spawn point. SlideTouch and the pointer release in Update measure
	/// from and restore these values.
	/// </summary>
	public virtual IEnumerator cacheReturnPosition()
	{
		yield return new WaitForSeconds(0.2f);
		slideReturnPosition = slide.transform.position.x;
		globalTriggerReturnPosition = trigger.transform.position.x;
		triggerReturnPosition = trigger.transform.localPosition.x;
		ammoTransform = clipFull.transform;
		// Parents the magazine collider to the magazine, so the collider travels with it while the
		// magazine is dragged or falls.
		magazineCollider.transform.parent = ammoTransform;
		ammoCrateReturnPosition = ammoTransform.localPosition.y;
		newAmmoReturnPosition = new Vector3(-2.833f, -1.197f, -0.186f);
	}


	public virtual void FixedUpdate()
	{
		// Exponential smoothing gives each new sample 10% weight. For example, a filter at 0 and a
		// sudden reading of 3 give 0.3.
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
		// Subtracting the smoothed value leaves only the sudden part. In the example above, 3 -
		// 0.3 = 2.7.
		var deltaX = Input.acceleration.x - myAccelerometer1;
		var deltaY = Input.acceleration.y - myAccelerometer2;
		var deltaZ = Input.acceleration.z - myAccelerometer3;
		var shakeMagnitude = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
		// A shake counts only when its magnitude is 2.2 or more and at least 0.5 s have passed
		// since the last accepted one. The 2.7 example qualifies.
		if (!(shakeMagnitude < 2.2f) && !(Time.time <= lastTime + 0.5f))
		{
			// A shake fires only when the gun is idle and needs no bump. When needsBump is set,
			// the same shake performs the Bump refill instead.
			if (!needsBump && !isFiring && !isBusy && !triggerHeldDown)
				FireFromButton();
			if (needsBump)
			{
				needsBump = false;
				StartCoroutine_Auto(Bump());
			}
			lastTime = Time.time;
		}
	}


	public virtual void Update()
	{
		float letGoVolume;
		// Picks the camera target from the zoom state and the stock state and eases toward it. At
		// 60 fps the factor 0.0167 * 25 covers about 42% of the gap per frame. In slow motion
		// deltaTime shrinks to a quarter and dividing by 0.25 restores the same rate.
		if (!zoomedIn)
		{
			if (!zoomedOut)
			{
				if (!stockFolded)
				{
					if (mainCamera.transform.position != (originalCameraPosition + new Vector3(0, 0, viewDifferentOffset)))
						cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, viewHeightJumpOffset, viewDifferentOffset), (Time.deltaTime * 25) / slowMoFactor);
				}
				else
				{
					// The stock-folded path eases only the z coordinate. It then repositions the
					// tutorial trigger and slide hints for the side being viewed.
					if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((object)mainCamera.transform.position.z, (object)(originalCameraPosition + new Vector3(0, 0, viewDifferentOffset))))
					{
						float cameraZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, (Time.deltaTime * 25) / slowMoFactor);
						Vector3 cameraPosition = cameraTransform.position;
						cameraPosition.z = cameraZ;
						cameraTransform.position = cameraPosition;
						// Horizontal drift of the camera from its original position.
						tutorialCameraOffset = cameraTransform.position.x - originalCameraPosition.x;
						if (isTutorialOn)
							if (viewNormal)
							{
								TutorialTrigger.transform.position = new Vector3(0.205f, 0.414f, 1);
								TutorialSlide.transform.position = new Vector3(0.358f, 0.609f, 1);
								arrowDestination = 0.072f;
							}
							else
							{
								TutorialTrigger.transform.position = new Vector3(0.642f, 0.414f, 1);
								TutorialSlide.transform.position = new Vector3(0.544f, 0.609f, 1);
								arrowDestination = 0.846f;
							}
					}
				}
			}
			else if (mainCamera.transform.position != (originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset)))
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), (Time.deltaTime * 25) / slowMoFactor);
		}
		else
		{
			// While zoomed in, only z is eased. The x and y positions are left to the Zoom
			// coroutine.
			if (mainCamera.transform.position.z != (originalCameraPosition.z + viewDifferentOffset))
			{
				float cameraZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, (Time.deltaTime * 25) / slowMoFactor);
				Vector3 cameraPosition = cameraTransform.position;
				cameraPosition.z = cameraZ;
				cameraTransform.position = cameraPosition;
			}
		}
		// Back restores normal speed and loads the Loading scene. The LoadLevel preference names
		// the scene that should follow.
		if (Input.GetKeyUp(KeyCode.Escape) && firstTouch)
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		if (Input.GetKeyUp(KeyCode.Menu) && firstTouch)
		{
			audio.PlayOneShot(menuSound1);
			StartCoroutine_Auto(ToggleSettings());
		}
		// A dropped magazine falls with growing speed. It moves 0.05 in the first frame, then
		// 0.065, then 0.08, and so on. Once it drops below -7 it leaves the screen and GetNewAmmo
		// brings a fresh one.
		if (!ammoAttached && ammoOnscreen)
		{
			if (!ammoControlTouched)
			{
				Vector3 ammoPosition = ammoTransform.localPosition;
				ammoPosition.y = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
				ammoTransform.localPosition = ammoPosition;
				ammoAcceleration += 0.015f;
			}
			if (!(ammoTransform.localPosition.y >= -7))
			{
				ammoOnscreen = false;
				StartCoroutine_Auto(GetNewAmmo());
				ammoAcceleration = 0;
			}
		}
		// A fresh magazine falls only after it has been touched once and then let go. If it drops
		// below -10, it is discarded and another one is fetched.
		if (newAmmoOnScreen && !ammoAttached)
		{
			if (!ammoControlTouched && newAmmoTouchedOnce)
			{
				Vector3 ammoPosition = ammoTransform.localPosition;
				ammoPosition.y = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
				ammoTransform.localPosition = ammoPosition;
				ammoAcceleration += 0.015f;
			}
			if (!(ammoTransform.localPosition.y >= -10))
			{
				newAmmoOnScreen = false;
				StartCoroutine_Auto(GetNewAmmo());
				ammoAcceleration = 0;
				newAmmoTouchedOnce = false;
			}
		}
		// A full pull is reached once slideCalc passes -0.2365. The slide then snaps to -0.236 and
		// the pull sound plays once per drag. The tutorial advances to step 2, or to step 4 if the
		// magazine is empty. A live round already chambered is ejected.
		if (userSliding && !(slideCalc >= -0.2365f) && !hammerSoundHasTriggered)
		{
			Vector3 slidePosition = slide.transform.position;
			slidePosition.x = -0.236f;
			slide.transform.position = slidePosition;
			audio.PlayOneShot(pullBack);
			hammerSoundHasTriggered = true;
			if (ammo > 0)
				TutorialStep(2);
			else
				TutorialStep(4);
			if (chambered && !isFiring)
				StartCoroutine_Auto(EjectBullet());
		}
		// Every check listed for the current menu state runs on the same press. A coroutine
		// started by one check runs up to its first yield before the next check, so later checks
		// see the menu flags it changed.
		if (Input.GetMouseButtonDown(0) && firstTouch)
		{
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			if (!isSettingsMenu)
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
				if (isAccessoriesMenu)
				{
					CheckBipod();
					CheckScope();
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
					CheckAccessories();
					CheckBackToGunSelection();
				}
		}
		// The first release only arms input through firstTouch. Each later release ends the hold,
		// cancels any pending automatic chain by bumping triggerTapReference, resets the burst
		// count and opens the 0.11 s AutoFireHold window.
		if (Input.GetMouseButtonUp(0))
			if (firstTouch)
			{
				triggerTapReference++;
				triggerHeldDown = false;
				bulletsFired = 0;
				StartCoroutine_Auto(AutoFireHold());
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				if (!isSettingsMenu)
				{
					if (userSliding)
					{
						// Release volume is the negated slideCalc, clamped to 0..0.08 and scaled
						// to 0..1. For example, slideCalc -0.04 gives 0.5, and -0.2 clamps to full
						// volume.
						letGoVolume = -slideCalc;
						letGoVolume = Mathf.Clamp(letGoVolume, 0, 0.08f);
						letGoVolume /= 0.08f;
						userSliding = false;
						audio.PlayOneShot(letGo, letGoVolume);
						topLock = false;
						topLockOffset = 0;
						// A round is chambered only if this drag reached the full-pull point.
						// Chambering takes one round from the magazine. If the magazine is empty,
						// the chamber is left empty.
						if (hammerSoundHasTriggered)
						{
							if (ammo == 0) chambered = false;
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
						Vector3 slidePosition = slide.transform.position;
						slidePosition.x = slideReturnPosition;
						slide.transform.position = slidePosition;
					}
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					Vector3 triggerPosition = trigger.transform.localPosition;
					triggerPosition.x = triggerReturnPosition;
					trigger.transform.localPosition = triggerPosition;
					// Re-enables the colliders that were switched off during a magazine drag, and
					// the magazine collider itself.
					otherColliders.SetActiveRecursively(true);
					magazineCollider.active = true;
					// An attached magazine that was dragged snaps back to its seated height. Its
					// collider shrinks back from the 0.3 drag size.
					if (ammoControlTouched)
					{
						if (ammoAttached)
						{
							Vector3 ammoPosition = ammoTransform.localPosition;
							ammoPosition.y = ammoCrateReturnPosition;
							ammoTransform.localPosition = ammoPosition;
						}
						magazineBoxCollider.size = new Vector3(0.09f, 0.12f, 0.05f);
					}
					ammoControlTouched = false;
					gunBody.animation.wrapMode = WrapMode.ClampForever;
				}
			}
			else
				firstTouch = true;
		// Starts a new SlideTouch coroutine every frame the pointer is held, unless a menu is open
		// or the gun is busy. Each call handles one ray.
		if (Input.GetMouseButton(0) && firstTouch)
		{
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
			if (!isSettingsMenu && !isBusy)
				StartCoroutine_Auto(SlideTouch());
		}
	}


	public virtual void CheckBackToGunSelection()
	{
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}


	public virtual void CheckFireMode()
	{
	}


	/// <summary>
	/// Switches between automatic fire and 3-round bursts. CheckAutoFire reads is3Round to decide
	/// whether to stop after three shots.
	/// </summary>
	public virtual void ToggleFireMode()
	{
		audio.PlayOneShot(selectiveFireSound);
		if (is3Round)
		{
			is3Round = false;
			fireModeGUI.guiTexture.texture = autoFireTexture;
		}
		else
		{
			is3Round = true;
			fireModeGUI.guiTexture.texture = round3Texture;
		}
	}


	public virtual void CheckZoom()
	{
		// The zooming guard prevents a second Zoom from starting while the field-of-view animation
		// is still running.
		if (GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming)
		{
			StartCoroutine_Auto(Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}


	/// <summary>
	/// Toggles zoom by stepping the field of view. Zooming out steps from 9 to 17 in whole degrees
	/// and then settles at 18.25. Zooming in steps from 18.2 down to 11.2 while easing the camera
	/// sideways, then settles at 9.175. With timeScale 0.25 each wait is 0.004 scaled seconds,
	/// which is still 0.016 real seconds.
	/// </summary>
	public virtual IEnumerator Zoom()
	{
		float zoomOutFov;
		float zoomInFov;
		if (zoomedIn)
		{
			zooming = true;
			zoomedIn = false;
			cameraControlScript.zoomedIn = false;
			if (!silenced && !knifeActive)
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
			else
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			for (zoomOutFov = 9; zoomOutFov < 18; zoomOutFov += 1)
			{
				mainCamera.fieldOfView = zoomOutFov;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		}
		else
		{
			// Zooming in switches the tutorial off, because ToggleTutorialObjects turns it off
			// when it is on.
			if (isTutorialOn)
				ToggleTutorialObjects();
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
			for (zoomInFov = 18.2f; zoomInFov > 10; zoomInFov -= 1)
			{
				mainCamera.fieldOfView = zoomInFov;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.1284743f, 0, viewDifferentOffset), (Time.deltaTime * 25) / slowMoFactor);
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


	/// <summary>
	/// Toggles slow motion. It sets the game timeScale and slowMoFactor to 0.25 or back to 1,
	/// forwards the factor to the touch pad and muzzle animation, and lowers the audio pitch. It
	/// also shortens animationFrameTime to 0.01, which is 0.04 real seconds at quarter speed.
	/// </summary>
	public virtual void SlowMo()
	{
		if (isSlowMo)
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
			animationFrameTime = 0.016f;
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


	/// <summary>
	/// Turning unlimited ammo on also refills the magazine to 10. Turning it off leaves the current
	/// count unchanged.
	/// </summary>
	public virtual void LimitAmmo()
	{
		if (unlimitedAmmo)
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
			ammo = 10;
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


	/// <summary>
	/// Flips the thumbstick direction and saves it under thumbstickDirection, which Start reads in
	/// the next session.
	/// </summary>
	public virtual void SetThumbstick()
	{
		if (regularThumbstick)
		{
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1f);
			cameraControlScript.thumbstickDirection = -1f;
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
		if (GUIControlAccessoriesTab.guiTexture.HitTest(fingerPos))
		{
			ChooseAccessories();
			cameraControlScript.SetNavigate(false);
		}
	}


	/// <summary>
	/// Swaps the settings panel for the accessories panel. isSettingsMenu stays true, so Update now
	/// routes taps to the accessories checks.
	/// </summary>
	public virtual void ChooseAccessories()
	{
		isAccessoriesMenu = true;
		audio.PlayOneShot(menuSound2);
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		accessoriesMenuGUI.guiTexture.enabled = true;
		silencerAttachedGUI.guiTexture.enabled = true;
		bipodPositionGUI.guiTexture.enabled = true;
		scopePositionGUI.guiTexture.enabled = true;
	}


	public virtual void CheckStock()
	{
	}


	/// <summary>
	/// Flips stockFolded and copies the new value into the camera control's silenced flag. It also
	/// swaps the silencer indicator texture and which stock mesh is drawn. Unfolding while not
	/// zoomed glides the camera back with ReturnCamera.
	/// </summary>
	public virtual void ToggleStock()
	{
		if (stockFolded)
		{
			stockFolded = false;
			cameraControlScript.silenced = false;
			audio.PlayOneShot(menuSound1);
			silencerAttachedGUI.guiTexture.texture = silencerDetachedTexture;
			stockOS.renderer.enabled = false;
			stock.renderer.enabled = true;
			if (!zoomedIn && !zoomedOut)
				StartCoroutine_Auto(ReturnCamera());
		}
		else
		{
			stockFolded = true;
			cameraControlScript.silenced = true;
			audio.PlayOneShot(menuSound2);
			silencerAttachedGUI.guiTexture.texture = silencerAttachedTexture;
			stockOS.renderer.enabled = true;
			stock.renderer.enabled = false;
		}
	}


	public virtual void CheckBipod()
	{
		if (bipodPositionGUI.guiTexture.HitTest(fingerPos))
			ToggleBipod();
	}


	/// <summary>
	/// bipodActive decides whether FireGun plays the BipodFire clip or the plain Fire clip.
	/// </summary>
	public virtual void ToggleBipod()
	{
		if (bipodActive)
		{
			bipodActive = false;
			audio.PlayOneShot(menuSound1);
			bipodPositionGUI.guiTexture.texture = bipodIsFolded;
			bipodFolded.renderer.enabled = true;
			bipodExtended.renderer.enabled = false;
		}
		else
		{
			bipodActive = true;
			audio.PlayOneShot(menuSound2);
			bipodPositionGUI.guiTexture.texture = bipodIsExtended;
			bipodFolded.renderer.enabled = false;
			bipodExtended.renderer.enabled = true;
		}
	}


	public virtual void CheckScope()
	{
		if (scopePositionGUI.guiTexture.HitTest(fingerPos))
			ToggleScope();
	}


	/// <summary>
	/// Only the scope mesh for the side currently viewed is shown or hidden. The other side's mesh
	/// keeps its earlier state.
	/// </summary>
	public virtual void ToggleScope()
	{
		if (scopeActive)
		{
			scopeActive = false;
			audio.PlayOneShot(menuSound1);
			scopePositionGUI.guiTexture.texture = scopeIsOff;
			if (viewNormal)
				scope.renderer.enabled = false;
			else
				scopeOS.renderer.enabled = false;
		}
		else
		{
			scopeActive = true;
			audio.PlayOneShot(menuSound2);
			scopePositionGUI.guiTexture.texture = scopeIsOn;
			if (viewNormal)
				scope.renderer.enabled = true;
			else
				scopeOS.renderer.enabled = true;
		}
	}


	/// <summary>
	/// Eases the camera toward the normal-view position for 31 steps about 0.016 real seconds
	/// apart. Its lerp factor is not divided by slowMoFactor.
	/// </summary>
	public virtual IEnumerator ReturnCamera()
	{
		int i;
		for (i = 1; i < 32; i++)
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, 0, viewDifferentOffset), Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
	}


	public virtual void CheckOtherSide()
	{
		if (otherSideGUI.guiTexture.HitTest(fingerPos))
			StartCoroutine_Auto(ToggleOtherSide());
	}


	/// <summary>
	/// Turns the view to the other side of the gun. It first sets midpoint offsets so Update eases
	/// the camera toward the middle, then waits 0.25 s. It then swaps the visible meshes, mirrors
	/// the clip indicator, turns the camera to yaw 180 or back to 0, and sets the final offsets.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide()
	{
		if (viewNormal)
		{
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBody.renderer.enabled = false;
			innerBarrel.renderer.enabled = false;
			gunBack.renderer.enabled = true;
			Vector3 indicatorScale = clipIndicator.transform.localScale;
			indicatorScale.x = -0.0902f;
			clipIndicator.transform.localScale = indicatorScale;
			// The bump indicator has a mirrored texture, so the one matching the side being viewed
			// is chosen.
			if (needsBump)
				clipIndicator.guiTexture.texture = ammoBumpReverse;
			if (isTutorialOn)
				TutorialStep(tutorialStep);
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 180;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 3.36f;
			viewHeightJumpOffset = 0;
		}
		else
		{
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBody.renderer.enabled = true;
			innerBarrel.renderer.enabled = true;
			gunBack.renderer.enabled = false;
			if (needsBump)
				clipIndicator.guiTexture.texture = ammoBump;
			Vector3 indicatorScale = clipIndicator.transform.localScale;
			indicatorScale.x = 0.0902f;
			clipIndicator.transform.localScale = indicatorScale;
			if (isTutorialOn)
				TutorialStep(tutorialStep);
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 0;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
		}
	}


	/// <summary>
	/// On the main screen, the settings button opens the settings unless they are already open or
	/// the gun is busy. In the accessories panel, the settings tab sets backToSettings so
	/// ToggleSettings returns to the settings panel instead of closing.
	/// </summary>
	public virtual void CheckSettings()
	{
		if (!isAccessoriesMenu)
		{
			if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
				StartCoroutine_Auto(ToggleSettings());
		}
		else
			if (GUIControlSettingsTab.guiTexture.HitTest(fingerPos))
			{
				backToSettings = true;
				StartCoroutine_Auto(ToggleSettings());
			}
	}


	/// <summary>
	/// Chooses one of four transitions: open the settings, close from the settings, close from the
	/// accessories, or go back from the accessories to the settings. isBusy is held for one frame
	/// so a drag or shot cannot start during the same press.
	/// </summary>
	public virtual IEnumerator ToggleSettings()
	{
		isBusy = true;
		if (isSettingsMenu)
			if (isAccessoriesMenu && !backToSettings)
			{
				audio.PlayOneShot(menuSound1);
				isSettingsMenu = false;
				isAccessoriesMenu = false;
				accessoriesMenuGUI.guiTexture.enabled = false;
				scopePositionGUI.guiTexture.enabled = false;
				bipodPositionGUI.guiTexture.enabled = false;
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
				if (isAccessoriesMenu && backToSettings)
				{
					audio.PlayOneShot(menuSound2);
					isSettingsMenu = true;
					isAccessoriesMenu = false;
					scopePositionGUI.guiTexture.enabled = false;
					bipodPositionGUI.guiTexture.enabled = false;
					GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
					settingsMenuGUI.guiTexture.enabled = true;
					accessoriesMenuGUI.guiTexture.enabled = false;
					slowMoGUI.guiTexture.enabled = true;
					unlimitedAmmoGUI.guiTexture.enabled = true;
					thumbstickControlGUI.guiTexture.enabled = true;
					otherSideGUI.guiTexture.enabled = false;
					topMenuGUI.guiTexture.enabled = true;
					backToSettings = false;
					// Opening the settings also switches the tutorial off if it is on.
					if (isTutorialOn)
						ToggleTutorialObjects();
				}
				else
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
			scopePositionGUI.guiTexture.enabled = false;
			bipodPositionGUI.guiTexture.enabled = false;
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled = true;
			accessoriesMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;
			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;
			if (isTutorialOn)
				ToggleTutorialObjects();
		}
		yield return null;
		isBusy = false;
	}


	public virtual void CheckCloseSettings()
	{
		// Closes the menu when the tap lands outside the settings panel while the settings are
		// open and not on the select-gun control, or when it hits the close control.
		if ((!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos)) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
			StartCoroutine_Auto(ToggleSettings());
	}


	public virtual void CheckTutorial()
	{
		if (GUITutorialButton.guiTexture.HitTest(fingerPos))
			ToggleTutorialObjects();
	}


	/// <summary>
	/// Turning the tutorial on first leaves slow motion. It undoes zoom, or folds the stock back
	/// when the silenced flag and zoomedOut are both set, then shows the hint for the current step.
	/// Turning it off hides the text and arrow and fades out any visible hint.
	/// </summary>
	public virtual void ToggleTutorialObjects()
	{
		if (!isTutorialOn)
		{
			if (isSlowMo)
				SlowMo();
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.guiTexture.enabled = true;
			if (!silenced)
			{
				if (zoomedIn)
					StartCoroutine_Auto(Zoom());
			}
			else
				if (zoomedOut)
					ToggleStock();
				else
					if (zoomedIn)
						StartCoroutine_Auto(Zoom());
			TutorialStep(tutorialStep);
		}
		else
		{
			isTutorialOn = false;
			tutorialText.guiTexture.enabled = false;
			TutorialArrow.guiTexture.enabled = false;
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
			if (TutorialTrigger.enabled)
				StartCoroutine_Auto(FadeOut(TutorialTrigger));
			if (TutorialSlide.enabled)
				StartCoroutine_Auto(FadeOut(TutorialSlide));
		}
	}


	/// <summary>
	/// Eases the arrow's x toward arrowDestination roughly every 0.016 s for as long as the
	/// tutorial stays on step 1. Update and TutorialStep can move the destination while this runs.
	/// </summary>
	public virtual IEnumerator AnimateArrow()
	{
		TutorialArrow.guiTexture.enabled = true;
		Transform arrowTransform = TutorialArrow.transform;
		arrowAnimating = true;
		while (tutorialStep == 1 && isTutorialOn)
		{
			float arrowX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, (Time.deltaTime * 4) / slowMoFactor);
			Vector3 arrowPosition = arrowTransform.position;
			arrowPosition.x = arrowX;
			arrowTransform.position = arrowPosition;
			yield return new WaitForSeconds(0.016f);
		}
		arrowAnimating = false;
	}


	/// <summary>
	/// A press on the fire button holds the trigger. A press more than 0.11 s after the last
	/// release refreshes currentTapReference, which lets ConstantFireTimer start automatic fire.
	/// </summary>
	public virtual void CheckFireButton()
	{
		if (GUIFireButton.guiTexture.HitTest(fingerPos))
		{
			triggerHeldDown = true;
			if (!autoFireHold)
				currentTapReference = triggerTapReference;
			if (!isBusy && !isFiring)
				FireFromButton();
			GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
		}
	}


	/// <summary>
	/// With a round chambered, fires and schedules the first automatic check 0.09 s later, and
	/// marks isFiring for 0.2 s. With nothing chambered, plays an empty click, or thrusts the
	/// bayonet when knifeActive is set.
	/// </summary>
	public virtual void FireFromButton()
	{
		if (!isBusy)
			if (chambered)
			{
				FireGun();
				StartCoroutine_Auto(ConstantFireTimer());
				// In unlimited mode, a shot while a bump is pending empties the chamber, so no
				// further shot happens until the slide is cycled.
				if (unlimitedAmmo && needsBump)
					chambered = false;
				StartCoroutine_Auto(triggerHold());
			}
			else
				if (!knifeActive)
					audio.PlayOneShot(emptyClick);
				else
					StartCoroutine_Auto(FireBayonet());
	}


	/// <summary>
	/// Opens the 0.11 s window after a release. For example, a release bumps triggerTapReference to
	/// N+1. A re-press within 0.11 s keeps currentTapReference at N, so the timer from that shot
	/// finds N+1 ≠ N and fires only once.
	/// </summary>
	public virtual IEnumerator AutoFireHold()
	{
		autoFireHold = true;
		yield return new WaitForSeconds(0.11f);
		autoFireHold = false;
	}


	/// <summary>
	/// Continues the automatic chain only if no release has happened since the press that started
	/// it.
	/// </summary>
	public virtual IEnumerator ConstantFireTimer()
	{
		yield return new WaitForSeconds(0.09f);
		if (triggerTapReference == currentTapReference)
			CheckAutoFire();
	}


	/// <summary>
	/// Fires one more round while the trigger is held and a round is chambered, then schedules the
	/// next check. In 3-round mode the first shot makes bulletsFired 1, the next two make it 2 and
	/// then 3, and at 3 no more checks are scheduled.
	/// </summary>
	public virtual void CheckAutoFire()
	{
		if (triggerHeldDown)
			if (chambered)
			{
				FireGun();
				if (is3Round)
				{
					if (bulletsFired < 3)
						StartCoroutine_Auto(ConstantFireTimer());
				}
				else
					StartCoroutine_Auto(ConstantFireTimer());
				if (unlimitedAmmo && needsBump)
					chambered = false;
			}
			else
				audio.PlayOneShot(emptyClick);
	}


	public virtual void CheckReloadButton()
	{
		if (GUIControlReload.guiTexture.HitTest(fingerPos))
			if (!needsBump)
			{
				cameraControlScript.SetNavigate(false);
				StartCoroutine_Auto(Reload());
			}
			else
			{
				needsBump = false;
				StartCoroutine_Auto(Bump());
			}
	}


	/// <summary>
	/// Takes no action while busy or firing. It empties the magazine and plays the clip-out
	/// animation for 0.8 s, which is skipped if a fresh magazine is already on screen. Clip-in then
	/// takes 0.415 s, after which the magazine is refilled to 10 and all magazine flags are reset
	/// to seated.
	/// </summary>
	public virtual IEnumerator Reload()
	{
		if (!isBusy && !isFiring)
		{
			ammo = 0;
			isBusy = true;
			if (!newAmmoOnScreen)
			{
				audio.PlayOneShot(reload1);
				gunBody.animation.Rewind("ClipOut");
				gunBody.animation.Play("ClipOut");
				yield return new WaitForSeconds(0.8f);
			}
			gunBody.animation.Rewind("ClipIn");
			gunBody.animation.Play("ClipIn");
			yield return new WaitForSeconds(0.415f);
			audio.PlayOneShot(reload2);
			clipFull.active = true;
			isBusy = false;
			ammo = 10;
			// Without a chambered round the tutorial goes back to the slide hint (step 1).
			// Otherwise it shows the trigger hint (step 3).
			if (!chambered)
				TutorialStep(1);
			else
				TutorialStep(3);
			UpdateClip();
			newAmmoOnScreen = false;
			ammoNeedsGuiding = false;
			ammoAttached = true;
			ammoOnscreen = true;
		}
	}


	/// <summary>
	/// After 0.5 s, plays ClipAppear and marks a fresh magazine as on screen. SlideTouch and Update
	/// then let the player drag it or drop it.
	/// </summary>
	public virtual IEnumerator GetNewAmmo()
	{
		gettingAmmo = true;
		audio.PlayOneShot(reload3);
		clipIndicator.guiTexture.enabled = true;
		yield return new WaitForSeconds(0.5f);
		gunBody.animation.Play("ClipAppear");
		newAmmoOnScreen = true;
		ammoNeedsGuiding = true;
		gettingAmmo = false;
	}


	/// <summary>
	/// Refills the magazine to 10 without a full reload. The BumpToplock clip plays instead of Bump
	/// while topLock is set.
	/// </summary>
	public virtual IEnumerator Bump()
	{
		ammo = 10;
		UpdateClip();
		audio.PlayOneShot(reload3);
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


	/// <summary>
	/// Casts a ray up to 5 units from the press. TriggerControl fires in the same way as the fire
	/// button but never uses the bayonet, and AutoFireControl switches the fire mode. Nothing is
	/// checked while isFiring is set.
	/// </summary>
	public virtual void CheckColliders()
	{
		if (!isFiring)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = default(RaycastHit);
			if (Physics.Raycast(ray, out hit, 5))
			{
				if (hit.collider.name == "TriggerControl")
				{
					triggerHeldDown = true;
					if (!autoFireHold)
						currentTapReference = triggerTapReference;
					cameraControlScript.SetNavigate(false);
					if (!isBusy)
						if (chambered)
						{
							FireGun();
							StartCoroutine_Auto(ConstantFireTimer());
							if (unlimitedAmmo && needsBump)
								chambered = false;
							StartCoroutine_Auto(triggerHold());
						}
						else
							audio.PlayOneShot(emptyClick);
				}
				if (hit.collider.name == "AutoFireControl")
					ToggleFireMode();
			}
		}
	}


	/// <summary>
	/// Plays the fire animation and spends ammo. With ammo at 1, a shot leaves ammo 0 and the
	/// chamber still full, so one more shot is possible. That next shot, with ammo already 0,
	/// clears chambered. A full magazine plus a chambered round therefore gives 11 shots.
	/// </summary>
	public virtual void FireGun()
	{
		if (bipodActive)
		{
			gunBody.animation.Rewind("BipodFire");
			gunBody.animation.Play("BipodFire");
		}
		else
		{
			gunBody.animation.Rewind("Fire");
			gunBody.animation.Play("Fire");
		}
		// This check must come before the decrement. Otherwise the round drawn on the last shot
		// would be treated as missing.
		if (ammo == 0) chambered = false;
		if (ammo > 0)
		{
			ammo--;
			UpdateClip();
		}
		if (isTutorialOn && !firstBulletFired)
		{
			firstBulletFired = false;
			StartCoroutine_Auto(FadeOut(TutorialTrigger));
		}
		// Once the magazine reads 0, the tutorial moves to the reload hint (step 4).
		if (ammo == 0)
			TutorialStep(4);
		StartCoroutine_Auto(EjectShell());
		Flash();
		bulletsFired++;
	}


	/// <summary>
	/// Holds isBusy for 0.85 s while the bayonet thrust plays, with the whoosh sound 0.35 s in.
	/// </summary>
	public virtual IEnumerator FireBayonet()
	{
		isBusy = true;
		gunBody.animation.Rewind("FireBayonet");
		gunBody.animation.Play("FireBayonet");
		yield return new WaitForSeconds(0.35f);
		audio.PlayOneShot(whoosh);
		yield return new WaitForSeconds(0.5f);
		isBusy = false;
	}


	/// <summary>
	/// Ejects the shell object chosen by ejectShellReference and gives it a randomly chosen slow or
	/// fast spin. It then advances the index: 8 % 8 + 1 = 1 wraps back to the start, and 3 % 8 + 1
	/// = 4. After the wait, the next shell sound source in the pool plays.
	/// </summary>
	public virtual IEnumerator EjectShell()
	{
		GameObject ejectedShell = null;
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
		// Random.Range with integer bounds excludes the upper bound, so the result is 0 or 1.
		int randomShellSpeed = UnityEngine.Random.Range(0, 2);
		if (randomShellSpeed == 0)
			StartCoroutine_Auto(ShellSpinSlow(ejectedShell));
		else
			StartCoroutine_Auto(ShellSpinFast(ejectedShell));
		float waitTime = 0.6f + ejectShellReference / 10;
		ejectShellReference = ejectShellReference % 8;
		ejectShellReference++;
		yield return new WaitForSeconds(waitTime);
		shellSoundMaker[shellSoundEmitter].Stop();
		shellSoundMaker[shellSoundEmitter].Play();
		shellSoundEmitter++;
		if (shellSoundEmitter == shellSoundMaker.Length)
			shellSoundEmitter = 0;
	}


	/// <summary>
	/// Walks an 8 by 8 sprite sheet. For each of 7 columns it steps the v offset by 0.0625 through
	/// eight rows over two loops, giving 56 frames that are each animationFrameTime apart.
	/// </summary>
	public virtual IEnumerator ShellSpinSlow(GameObject shell)
	{
		yield return new WaitForSeconds(0.02f);
		float i;
		for (i = 1; i < 8; i += 1)
		{
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0 - 0.0625f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0 - 0.125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0 - 0.1875f));
			yield return new WaitForSeconds(animationFrameTime);
		}
		for (i = 1; i < 8; i += 1)
		{
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0 - 0.25f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0 - 0.3125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0 - 0.375f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0 - 0.4375f));
			yield return new WaitForSeconds(animationFrameTime);
		}
	}


	/// <summary>
	/// Uses every other row of the same sheet (0, -0.125, -0.25, -0.375) and repeats the sweep
	/// twice, so it advances in larger steps than ShellSpinSlow.
	/// </summary>
	public virtual IEnumerator ShellSpinFast(GameObject shell)
	{
		for (int j = 0; j < 2; j++)
		{
			int i;
			for (i = 1; i < 8; i += 1)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0 - 0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
			for (i = 1; i < 8; i += 1)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0 - 0.25f));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0 - 0.375f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}


	/// <summary>
	/// Shows the indicator texture for the current count. Counts outside 0..10 leave the texture
	/// unchanged. In unlimited mode, reaching 1 refills the magazine to 10, while the indicator
	/// still shows 1 until the next update.
	/// </summary>
	public virtual void UpdateClip()
	{
		int ammoCount = ammo;
		if (ammoCount == 0) clipIndicator.guiTexture.texture = ammo0;
		else if (ammoCount == 1)
		{
			clipIndicator.guiTexture.texture = ammo1;
			if (unlimitedAmmo)
				ammo = 10;
		}
		else if (ammoCount == 2) clipIndicator.guiTexture.texture = ammo2;
		else if (ammoCount == 3) clipIndicator.guiTexture.texture = ammo3;
		else if (ammoCount == 4) clipIndicator.guiTexture.texture = ammo4;
		else if (ammoCount == 5) clipIndicator.guiTexture.texture = ammo5;
		else if (ammoCount == 6) clipIndicator.guiTexture.texture = ammo6;
		else if (ammoCount == 7) clipIndicator.guiTexture.texture = ammo7;
		else if (ammoCount == 8) clipIndicator.guiTexture.texture = ammo8;
		else if (ammoCount == 9) clipIndicator.guiTexture.texture = ammo9;
		else if (ammoCount == 10) clipIndicator.guiTexture.texture = ammo10;
	}


	/// <summary>
	/// A silenced shot only plays its sound. An unsilenced shot activates the muzzle flash,
	/// restarts its animation from frame 0 and plays the next source in the gunshot pool.
	/// </summary>
	public virtual void Flash()
	{
		if (silenced)
			audio.PlayOneShot(silencedGunShot);
		else
		{
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			soundMaker[soundEmitter].Stop();
			soundMaker[soundEmitter].Play();
			soundEmitter++;
			if (soundEmitter == soundMaker.Length)
				soundEmitter = 0;
		}
	}


	/// <summary>
	/// Ejects a live round when the slide is pulled on a chambered gun. It shares
	/// ejectShellReference with EjectShell, so shells and bullets cycle through one common 1 to 8
	/// index.
	/// </summary>
	public virtual IEnumerator EjectBullet()
	{
		GameObject ejectedShell = null;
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
		if (randomShellSpeed == 0)
			StartCoroutine_Auto(ShellSpinSlow(ejectedShell));
		else
			StartCoroutine_Auto(ShellSpinFast(ejectedShell));
		float waitTime = 0.6f + ejectShellReference / 10;
		ejectShellReference = ejectShellReference % 8;
		ejectShellReference++;
		yield return new WaitForSeconds(waitTime);
		audio.PlayOneShot(shellEmpty);
	}


	/// <summary>
	/// Marks isFiring for 0.2 s after a shot. This blocks live-round ejection, Reload, collider
	/// checks and shake firing for that time.
	/// </summary>
	public virtual IEnumerator triggerHold()
	{
		isFiring = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
	}


	public virtual void CheckSlide()
	{
	}


	public virtual void ToggleFilteredTexture()
	{
	}


	/// <summary>
	/// Handles one ray for a held pointer. SlideControl moves the slide relative to the first
	/// contact point. MagazineControl drags the attached magazine down to detach it, or steers a
	/// fresh magazine into the well.
	/// </summary>
	public virtual IEnumerator SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = default(RaycastHit);
		if (Physics.Raycast(ray, out hit, 5))
		{
			if (hit.collider.name == "SlideControl")
			{
				cameraControlScript.SetNavigate(false);
				if (!slideOffsetCalc)
				{
					slideOffset = hit.point.x;
					slideOffsetCalc = true;
				}
				// For example, with a rest x of -0.2, a grab at 0.5 and the pointer now at 0.47,
				// slideCalc is -0.23. That lies inside (-0.237, -0.2), so the slide moves. Values
				// beyond either bound are ignored, so the slide cannot go forward of rest.
				slideCalc = slideReturnPosition + hit.point.x - slideOffset;
				if (!(slideCalc <= -0.237f) && !(slideCalc >= slideReturnPosition))
				{
					Vector3 slidePosition = slide.transform.position;
					slidePosition.x = slideCalc;
					slide.transform.position = slidePosition;
				}
				userSliding = true;
				gunBody.animation.wrapMode = WrapMode.Once;
			}
			if (hit.collider.name == "MagazineControl" && !zoomedIn)
			{
				if (!ammoControlTouched)
				{
					// The first frame of a magazine drag records the start point, disables the
					// other colliders and enlarges this collider so later rays keep hitting it.
					ammoControlTouched = true;
					ammoControlOriginalPosition = hit.point.y;
					ammoControlOriginalPositionX = hit.point.x;
					otherColliders.SetActiveRecursively(false);
					if (newAmmoOnScreen)
						newAmmoTouchedOnce = true;
					magazineBoxCollider.size = new Vector3(0.3f, 0.3f, 0.05f);
				}
				ammoControlCurrentPosition = hit.point.y;
				ammoControlCurrentPositionX = hit.point.x;
				// Pointer movement is scaled by 10, and x is negated so that dragging left moves
				// the magazine in positive local x.
				ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10;
				ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX) * -10;
				if (ammoAttached)
				{
					// The attached magazine follows only downward movement. An upward offset
					// leaves it seated.
					if (!(ammoControlOffset > 0))
					{
						Vector3 magazinePosition = ammoTransform.localPosition;
						magazinePosition.y = ammoCrateReturnPosition + ammoControlOffset;
						ammoTransform.localPosition = magazinePosition;
					}
					// Pulling down past an offset of -0.25 detaches it and empties the magazine.
					// For example, a drop of 0.03 in pointer y gives an offset of -0.3. The
					// falling code in Update then takes over.
					if (!(ammoControlOffset >= -0.25f) && ammoAttached)
					{
						ammoAttached = false;
						ammo = 0;
						audio.PlayOneShot(reload1);
					}
				}
				else
				{
					if (ammoOnscreen)
					{
						Vector3 magazinePosition = ammoTransform.localPosition;
						magazinePosition.y = ammoCrateReturnPosition + ammoControlOffset;
						ammoTransform.localPosition = magazinePosition;
					}
					if (newAmmoOnScreen)
					{
						ammoTransform.localPosition = newAmmoReturnPosition + new Vector3(ammoControlOffsetX, ammoControlOffset, 0);
						// Tilts the fresh magazine by its height. At the spawn y of -1.197 the
						// angle is (-1.197 + 0.7) * 10 ≈ -4.97 degrees.
						float magazineTilt = (ammoTransform.localPosition.y + 0.7f) * 10;
						Vector3 magazineAngles = ammoTransform.localEulerAngles;
						magazineAngles.z = magazineTilt;
						ammoTransform.localEulerAngles = magazineAngles;
						Vector3 ammoPosition = ammoTransform.localPosition;
						// The magazine is inserted once its position lies strictly inside x
						// (-1.46, -0.55) and y (-1.07, -0.71). Insertion refills it to 10 and
						// resets every magazine flag to seated.
						if (!(ammoPosition.x <= -1.46f) && !(ammoPosition.x >= -0.55f) && !(ammoPosition.y >= -0.71f) && !(ammoPosition.y <= -1.07f) && !ammoAttached)
						{
							audio.PlayOneShot(reload2);
							gunBody.animation.Play("InsertClip");
							ammo = 10;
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
	/// Sets the hint for a step. Step 1 places the slide hint and arrow for the current side and
	/// starts the arrow animation. Step 2 fades those out. Step 3 shows the trigger hint. Steps 4
	/// and 5 only change the text. Other values only store the step number.
	/// </summary>
	public virtual void TutorialStep(int newStep)
	{
		tutorialStep = newStep;
		int currentStep = tutorialStep;
		if (currentStep == 1)
		{
			tutorialText.guiTexture.texture = tutorialStep1;
			if (viewNormal)
			{
				TutorialSlide.transform.position = new Vector3(0.254f, 0.6f, 1);
				TutorialArrow.transform.position = new Vector3(0.198f, 0.581f, 1);
				Vector3 arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = 0;
				TutorialArrow.transform.localScale = arrowScale;
				arrowDestination = 0.019f;
			}
			else
			{
				TutorialSlide.transform.position = new Vector3(0.653f, 0.6f, 1);
				TutorialArrow.transform.position = new Vector3(0.707f, 0.581f, 1);
				Vector3 arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = -0.2f;
				TutorialArrow.transform.localScale = arrowScale;
				arrowDestination = 0.911f;
			}
			// Overlays are faded in only while the tutorial is on, but the text texture and
			// positions update regardless, so they are correct when it is switched on.
			if (isTutorialOn)
			{
				if (!TutorialSlide.enabled)
					StartCoroutine_Auto(FadeIn(TutorialSlide));
				if (!TutorialArrow.enabled)
					StartCoroutine_Auto(FadeIn(TutorialArrow));
				if (!arrowAnimating)
					StartCoroutine_Auto(AnimateArrow());
			}
		}
		else if (currentStep == 2)
		{
			tutorialText.guiTexture.texture = tutorialStep2;
			if (isTutorialOn)
			{
				if (TutorialArrow.enabled)
					StartCoroutine_Auto(FadeOut(TutorialArrow));
				if (TutorialSlide.enabled)
					StartCoroutine_Auto(FadeOut(TutorialSlide));
			}
		}
		else if (currentStep == 3)
		{
			tutorialText.guiTexture.texture = tutorialStep3;
			if (viewNormal)
				TutorialTrigger.transform.position = new Vector3(0.307f, 0.388f, 1);
			else
				TutorialTrigger.transform.position = new Vector3(0.536f, 0.388f, 1);
			if (isTutorialOn && !TutorialTrigger.enabled)
				StartCoroutine_Auto(FadeIn(TutorialTrigger));
		}
		else if (currentStep == 4) tutorialText.guiTexture.texture = tutorialStep4;
		else if (currentStep == 5) tutorialText.guiTexture.texture = tutorialStep5;
	}


	/// <summary>
	/// Starts the overlay fully transparent and raises alpha by 0.025 each frame up to 0.5, which
	/// takes 20 frames, then sets it to exactly 0.5.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn)
	{
		Color fadeColor = fadeIn.color;
		fadeColor.a = 0;
		fadeIn.color = fadeColor;
		fadeIn.guiTexture.enabled = true;
		float i = 0;
		while (i < 0.5f)
		{
			fadeColor = fadeIn.color;
			fadeColor.a = i;
			fadeIn.color = fadeColor;
			yield return null;
			i += 0.025f;
		}
		fadeColor = fadeIn.color;
		fadeColor.a = 0.5f;
		fadeIn.color = fadeColor;
	}


	/// <summary>
	/// Lowers alpha from 0.5 by 0.025 each frame, disables the overlay, then restores alpha to 0.5.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut)
	{
		float i;
		Color fadeColor;
		for (i = 0.5f; i > 0; i -= 0.025f)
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


	/// <summary>
	/// Fetches the camera control and muzzle animation components, which Zoom, SlowMo, Flash and
	/// the settings handlers dereference. It also hides the muzzle flash until Flash activates it.
	/// </summary>
	public virtual void Main()
	{
		cameraControlScript = mainCamera.GetComponent(typeof(LR308CameraControl)) as LR308CameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
