/*
 * Drives an interactive pump shotgun model in Unity. Touches, device shakes and the Escape and
 * Menu keys become firing, slide pumping, shell loading, stock folding, zoom, view flipping, slow
 * motion, settings toggles and a tutorial overlay. Update reads input each frame and sends a press
 * to the Check* hit-test methods, or to the settings-menu set while isSettingsMenu is true; it
 * sends drags to SlideTouch and finishes a slide pull when the touch is released. Timed effects
 * run as coroutines that share public flags such as isBusy, isFiring, zooming, stockMoving and
 * movingToOtherSide, which refuse a second request until the first ends. ammo, projectedAmmo and
 * chambered track the rounds, UpdateClip mirrors ammo on the clip indicator, and TutorialStep is
 * called after most state changes to move the hints.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class M1014Constructor : MonoBehaviour
{
	/// <summary>
	/// Unity calls this with true on pause and false on resume. On pause the analytics session is
	/// given a 120000 ms continue window and then ended; on resume a session is started again.
	/// </summary>
	public virtual void OnApplicationPause(System.Boolean paused)
	{
		if (paused == true)
		{
			FlurryAndroid.setContinueSessionMillis(120000L);
			FlurryAndroid.onEndSession();
		}
		else
		{
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
		}
	}

	/// <summary>
	/// Screen position of the latest press, stored in Update on mouse down and hit-tested by every
	/// Check* method during that press.
	/// </summary>
	private Vector3 fingerPos;

	/// <summary>
	/// Stays false until the first mouse release, and that release only sets it. Until then
	/// presses, drags, Escape and Menu are all ignored.
	/// </summary>
	public bool firstTouch;

	public GameObject gunBody;

	public GameObject slide;

	public GameObject trigger;

	public GameObject chamber;

	public GameObject boltHandle;

	public GameObject stock;

	public GameObject stockOtherSide;

	public GameObject stockPole;

	public GameObject stockPoleOtherSide;

	public GameObject shellGuard;

	public GameObject newMuzzleFlash;

	public ParticleEmitter chamberSmoke;

	public ParticleEmitter chamberPuff;

	public ParticleEmitter muzzleSmoke;

	public ParticleAnimator muzzleSmokeAnimator;

	public ParticleAnimator chamberPuffAnimator;

	public GameObject shellParent1;

	public GameObject shellParent2;

	public GameObject shellParent3;

	public GameObject shellParent4;

	public GameObject spentParent1;

	public GameObject spentParent2;

	public GameObject spentParent3;

	public GameObject spentParent4;

	public GameObject slideOtherSide;

	public GameObject gunBack;

	public GameObject shellHolder;

	public GameObject blueShellStored1;

	public GameObject blueShellStored2;

	public GameObject blueShellStored3;

	public GameObject blueShellStored4;

	public GameObject blueShellLoad1;

	public GameObject blueShellLoad2;

	public GameObject blueShellLoad3;

	public GameObject blueShellLoad4;

	public GameObject blueShellLoadControl;

	public GUITexture tutorialText;

	public Texture2D tutorialStep1;

	public Texture2D tutorialStep2;

	public Texture2D tutorialStep3;

	public Texture2D tutorialStep4;

	public Texture2D tutorialStep5;

	public GUITexture TutorialArrow;

	public GUITexture TutorialTrigger;

	/// <summary>
	/// Current tutorial step, 1 to 4, written only through TutorialStep. AnimateArrow keeps looping
	/// only while this stays at the value it started with.
	/// </summary>
	public int tutorialStep = 1;

	public bool isTutorialOn;

	/// <summary>
	/// Set while AnimateArrow runs its step-1 loop, so TutorialStep does not start a second arrow
	/// coroutine.
	/// </summary>
	public bool arrowAnimating;

	public bool arrow2Animating;

	/// <summary>
	/// Screen x that AnimateArrow eases the tutorial arrow toward; TutorialStep picks it for the
	/// current view side.
	/// </summary>
	public float arrowDestination;

	/// <summary>
	/// Only read in FireGun's tutorial check.
	/// </summary>
	public bool firstBulletFired;

	public bool shellGuardUp;

	public bool shellGuardMovingDown;

	public bool shellGuardMovingUp;

	public bool shellGuardWaiting;

	public bool isAccessoriesMenu;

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

	public GUITexture statusGUI;

	public Texture2D statusEmptyTexture;

	public Texture2D statusHalfTexture;

	public Texture2D statusFullTexture;

	public Transform cameraTransform;

	public GUITexture clipIndicator;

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

	public AudioClip pullBack;

	public AudioClip letGo;

	public AudioClip emptyClick;

	public AudioClip shellEmpty;

	public AudioClip shellFull;

	public AudioClip reload1;

	public AudioClip reload2;

	public AudioClip reload3;

	public AudioClip menuSound1;

	public AudioClip menuSound2;

	public AudioClip switchSound;

	public AudioClip loadSound;

	public AudioClip sideLoadSound;

	public AudioClip stockExtendSound;

	/// <summary>
	/// Selects which set of hit tests a press runs in Update, and stops SlideTouch and the release
	/// handling of the slide while set.
	/// </summary>
	public bool isSettingsMenu;

	/// <summary>
	/// Not read by the methods shown here.
	/// </summary>
	public bool isSwiping;

	/// <summary>
	/// True for 0.2 s after a shot (see triggerHold). It blocks shake firing, the fire button and
	/// the trigger collider, and it stops a slide pull from ejecting the chambered round.
	/// </summary>
	public bool isFiring;

	/// <summary>
	/// Set by ToggleSettings for one frame and by each shell load in Reload for about 1.35 s.
	/// Firing and opening settings are refused while it is set.
	/// </summary>
	public bool isBusy;

	/// <summary>
	/// True while a drag on SlideControl is in progress. The next mouse release reads it to decide
	/// whether a pump stroke has to be finished.
	/// </summary>
	public bool userSliding;

	public bool triggerSliding;

	/// <summary>
	/// cockPosition1 and cockPosition2 are set as an opposite pair. Firing requires cockPosition2,
	/// which Start sets to true.
	/// </summary>
	public bool cockPosition1;

	public bool cockPosition2;

	public bool busyCockingPart1;

	public bool busyCockingPart2;

	/// <summary>
	/// A round sits ready to fire. It is set by a finished slide stroke, by FireGun while rounds
	/// remain, and by CockPart2.
	/// </summary>
	public bool chambered;

	/// <summary>
	/// When set, UpdateClip turns a count of 1 into 9 so the tube never runs dry (see UpdateClip).
	/// </summary>
	public bool unlimitedAmmo;

	public bool regularThumbstick;

	public bool triggerPulledBack;

	public bool lightsOn;

	/// <summary>
	/// Blocks shake firing for 0.1 s after a shake shot (see ShakeHold).
	/// </summary>
	public bool justShook;

	public bool spentRound;

	public bool movingToOtherSide;

	public bool zooming;

	public bool zoomedIn;

	public bool isSlowMo;

	public bool slideOffsetCalc;

	public bool triggerOffsetCalc;

	/// <summary>
	/// Set once per drag when the slide passes -0.109, so the pull-back sound, tutorial update and
	/// ejection happen only once per stroke. The release then treats the stroke as complete.
	/// </summary>
	public bool hammerSoundHasTriggered;

	/// <summary>
	/// Redirects the reload button to Bump and makes a shot with unlimited ammo leave the chamber
	/// empty. Only CheckReloadButton clears it.
	/// </summary>
	public bool needsBump;

	/// <summary>
	/// Chooses between the Bump and BumpToplock animations. The slide release clears it, together
	/// with topLockOffset.
	/// </summary>
	public bool topLock;

	/// <summary>
	/// True during the first 0.3 s of each shell load, so Reload refuses a new shell in that
	/// window.
	/// </summary>
	public bool loadingDelay;

	public bool blueShellSliding;

	public bool blueShellLoading;

	/// <summary>
	/// True when the camera faces the normal side of the gun. ToggleOtherSide flips it, and
	/// TutorialStep uses it to mirror the hint positions.
	/// </summary>
	public bool viewNormal = true;

	/// <summary>
	/// Z offset added to the camera's start position. Update eases the camera toward it every
	/// frame, and ToggleOtherSide changes it in two phases.
	/// </summary>
	public float viewDifferentOffset;

	/// <summary>
	/// Extra camera height during the first phase of ToggleOtherSide. It is applied only while not
	/// zoomed in.
	/// </summary>
	public float viewHeightJumpOffset;

	public bool stockTouched;

	/// <summary>
	/// World x where the current stock touch began. SlideTouch compares later touch points against
	/// it, with a 0.05 dead zone.
	/// </summary>
	public float stockTouchOriginal;

	public bool stockExtended = true;

	public bool stockMoving;

	/// <summary>
	/// Rounds in the tube, from 0 to 8. In unlimited mode UpdateClip can briefly set it to 9.
	/// </summary>
	public int ammo = 8;

	/// <summary>
	/// Cycles 1 to 4 and picks which of the four pooled objects EjectSpent and EjectBullet reuse.
	/// Both methods advance the same counter.
	/// </summary>
	public int ammoReference = 1;

	/// <summary>
	/// Cycles 1 to 5 and picks which shellLoad object the next Reload animates.
	/// </summary>
	public int reloadReference = 1;

	/// <summary>
	/// Rounds counted with the loads still in progress. Reload raises it at once, so rapid taps
	/// stop at 8 before ammo catches up 1.35 s later.
	/// </summary>
	public int projectedAmmo = 8;

	public int zoomDirection;

	public float cockVector;

	public float originalHitPoint;

	public int ejectShellReference = 1;

	public int ejectBulletReference = 1;

	public int blueShellsToLoad;

	/// <summary>
	/// World x of the touch on SlideControl when the current drag began. It is captured once per
	/// drag through slideOffsetCalc.
	/// </summary>
	public float slideOffset;

	/// <summary>
	/// Slide x computed from the latest drag. The release also reads it to set the let-go volume.
	/// </summary>
	public float slideCalc;

	/// <summary>
	/// Rest x of the slide. It keeps its default 0 until cacheReturnPosition records it 0.2 s after
	/// Start.
	/// </summary>
	public float slideReturnPosition;

	public float blueShellOffset;

	public float blueShellCalc;

	public bool blueShellCalculated;

	public float triggerOffset;

	public float triggerCalc;

	public float triggerReturnPosition;

	/// <summary>
	/// 1 normally and 0.25 in slow motion, matching Time.timeScale. Lerp rates divide by it and
	/// some waits multiply by it, so those motions keep their real-time speed.
	/// </summary>
	public float slowMoFactor;

	public float inputAcceleration;

	/// <summary>
	/// myAccelerometer1 to 3 are low-pass filtered accelerometer axes for shake detection in
	/// FixedUpdate.
	/// </summary>
	public float myAccelerometer1;

	public float myAccelerometer2;

	public float myAccelerometer3;

	/// <summary>
	/// Time of the last shake that crossed the threshold, used for a 0.5 s cooldown.
	/// </summary>
	public float lastTime;

	public float topLockOffset;

	public float ammoTextureOffset;

	/// <summary>
	/// Delay between frames in the spin coroutines. It stays 0 until SlowMo first sets 0.016 or
	/// 0.01.
	/// </summary>
	public float animationFrameTime;

	public float blueShellReturnPosition1;

	public float blueShellReturnPosition2;

	public float blueShellReturnPosition3;

	public float blueShellReturnPosition4;

	public UnityScript.Lang.Array blueShellStatusArray = new UnityScript.Lang.Array(new System.Object[]{1, 1, 1, 1});

	public int currentBlueShell;

	/// <summary>
	/// Camera position captured in Start. Every view offset in Update is applied relative to it.
	/// </summary>
	public Vector3 originalCameraPosition;

	public M1014CameraControl cameraControlScript;

	public AnimatedTextureUV newMuzzleAnimationScript;

	public float speed = 5f;

	public Vector3 swipeVector = Vector3.zero;

	public float deceleration = 0.8f;

	public GameObject bullet1;

	public GameObject bullet2;

	public GameObject bullet3;

	public GameObject bullet4;

	public GameObject spent1;

	public GameObject spent2;

	public GameObject spent3;

	public GameObject spent4;

	public GameObject shellLoad1;

	public GameObject shellLoad2;

	public GameObject shellLoad3;

	public GameObject shellLoad4;

	public GameObject shellLoad5;

	/// <summary>
	/// Puts the gun into its starting state: slide forward, 8 rounds, normal speed, settings panels
	/// hidden and the saved thumbstick direction applied.
	/// </summary>
	public virtual void Start()
	{
		FlurryAndroid.onPageView();
		FlurryAndroid.logEvent("Launched Gun - M1014", false);
		UnityEngine.Screen.orientation = ScreenOrientation.LandscapeLeft;
		this.cockPosition2 = true;
		this.cockPosition1 = false;
		this.originalCameraPosition = this.mainCamera.transform.position;
		this.slowMoGUI.texture = this.fastMo2DTexture;
		this.ammo = 8;
		this.unlimitedAmmo = false;
		this.userSliding = false;
		this.triggerSliding = false;
		this.triggerPulledBack = false;
		// The slide's rest x is read after a delay (see cacheReturnPosition), so slide drags
		// before then measure from 0.
		StartCoroutine_Auto(cacheReturnPosition());
		this.cameraTransform = this.mainCamera.transform;
		this.isSettingsMenu = false;
		this.settingsMenuGUI.enabled = false;
		this.slowMoGUI.enabled = false;
		this.unlimitedAmmoGUI.enabled = false;
		this.thumbstickControlGUI.enabled = false;
		// PlayerPrefs.GetFloat returns 0 for a missing key. A first run therefore reads 0, which
		// is treated as 1, the regular direction; -1 selects the inverted direction.
		float thumbstickDirectionCached = UnityEngine.PlayerPrefs.GetFloat("thumbstickDirection");
		if (thumbstickDirectionCached == 0)
		{
			thumbstickDirectionCached = 1f;
		}
		if (thumbstickDirectionCached == -1)
		{
			this.cameraControlScript.thumbstickDirection = -1f;
			this.thumbstickControlGUI.texture = this.invertedControlTexture;
			this.regularThumbstick = false;
		}
		else if (thumbstickDirectionCached == 1)
		{
			this.cameraControlScript.thumbstickDirection = 1f;
			this.thumbstickControlGUI.texture = this.regularControlTexture;
			this.regularThumbstick = true;
		}
		// Points every pooled shell material at column 1 of its sprite sheet: 0.0625 is one
		// sixteenth of the width. Spent shells use row y 0 and live shells row y -0.125, the rows
		// their spin coroutines animate.
		this.spent1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f, 0));
		this.spent2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f, 0));
		this.spent3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f, 0));
		this.spent4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f, 0));
		this.bullet1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f, -0.125f));
		this.bullet2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f, -0.125f));
		this.bullet3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f, -0.125f));
		this.bullet4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f, -0.125f));
		// Clears any slow motion that carried over from another scene.
		UnityEngine.Time.timeScale = 1;
		this.slowMoFactor = 1;
		// Parents the flash and smoke emitters to the gun body so they follow its animations.
		this.newMuzzleFlash.transform.parent = this.gunBody.transform;
		this.muzzleSmoke.transform.parent = this.gunBody.transform;
		this.chamberSmoke.transform.parent = this.gunBody.transform;
		this.chamberPuff.transform.parent = this.gunBody.transform;
	}

	/// <summary>
	/// Waits 0.2 s, then records the slide's current x as its rest position. The trigger's rest x
	/// is a fixed constant.
	/// </summary>
	public virtual System.Collections.IEnumerator cacheReturnPosition()
	{
		yield return new WaitForSeconds(0.2f);
		this.slideReturnPosition = this.slide.transform.position.x;
		this.triggerReturnPosition = -0.1351616f;
	}

	/// <summary>
	/// Looks up the camera-control and muzzle-animation components that SlowMo, SetThumbstick, the
	/// Check* methods and Flash dereference, and hides the muzzle flash until Flash shows it.
	/// </summary>
	public virtual void Main()
	{
		this.cameraControlScript = (M1014CameraControl) this.mainCamera.GetComponent(typeof(M1014CameraControl));
		this.newMuzzleAnimationScript = (AnimatedTextureUV) this.newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV));
		this.newMuzzleFlash.active = false;
	}

	/// <summary>
	/// Detects a shake and fires on it. Each axis is filtered as 10% new sample plus 90% old, and
	/// the pulse is the raw sample minus that filter. Example: with the filter at (0,-1,0), a
	/// sample of (2,-1,2) gives a pulse of (2,0,2), magnitude about 2.83, which meets the 2.2
	/// threshold. A shot also needs 0.5 s since the last such shake.
	/// </summary>
	public virtual void FixedUpdate()
	{
		this.myAccelerometer1 = Input.acceleration.x * 0.1f + this.myAccelerometer1 * 0.9f;
		this.myAccelerometer2 = Input.acceleration.y * 0.1f + this.myAccelerometer2 * 0.9f;
		this.myAccelerometer3 = Input.acceleration.z * 0.1f + this.myAccelerometer3 * 0.9f;
		float xPulse = Input.acceleration.x - this.myAccelerometer1;
		float yPulse = Input.acceleration.y - this.myAccelerometer2;
		float zPulse = Input.acceleration.z - this.myAccelerometer3;
		float accelerationTotal = Mathf.Sqrt(xPulse * xPulse + yPulse * yPulse + zPulse * zPulse);
		if (!(accelerationTotal < 2.2f) && !(Time.time <= this.lastTime + 0.5f))
		{
			if (!this.isFiring && !this.isBusy && !this.justShook)
			{
				this.justShook = true;
				StartCoroutine_Auto(ShakeHold());
				this.FireFromButton();
			}
			// The cooldown restarts even when firing was refused as busy, so a strong shake that
			// is ignored still blocks the next 0.5 s.
			this.lastTime = Time.time;
		}
	}

	/// <summary>
	/// Clears justShook after 0.1 s. Shakes are also limited separately by the 0.5 s lastTime
	/// window.
	/// </summary>
	public virtual System.Collections.IEnumerator ShakeHold()
	{
		yield return new WaitForSeconds(0.1f);
		this.justShook = false;
	}

	/// <summary>
	/// Per frame it moves the camera toward the view offset, handles Escape and Menu, and routes
	/// the touch. A press runs the hit tests once, a release finishes a slide stroke, and a held
	/// touch drives SlideTouch.
	/// </summary>
	public virtual void Update()
	{
		// Zoomed in, only z eases toward the view offset; zoomed out, the whole position eases and
		// includes the height jump. The rate of 25 × deltaTime / slowMoFactor gives the same
		// real-time speed at timeScale 0.25, because deltaTime shrinks by the same factor.
		if (!(!this.zoomedIn))
		{
			if (this.mainCamera.transform.position.z != this.originalCameraPosition.z + this.viewDifferentOffset)
			{
				float cameraZ = Mathf.Lerp(this.cameraTransform.position.z, this.originalCameraPosition.z + this.viewDifferentOffset, Time.deltaTime * 25 / this.slowMoFactor);
				Vector3 cameraPosition = this.cameraTransform.position;
				cameraPosition.z = cameraZ;
				this.cameraTransform.position = cameraPosition;
			}
		}
		else
		{
			if (this.mainCamera.transform.position != this.originalCameraPosition + new Vector3(0, 0, this.viewDifferentOffset))
			{
				this.cameraTransform.position = Vector3.Lerp(this.cameraTransform.position, this.originalCameraPosition + new Vector3(0, this.viewHeightJumpOffset, this.viewDifferentOffset), Time.deltaTime * 25 / this.slowMoFactor);
			}
		}
		// Stores the target scene under LoadLevel and loads the Loading scene. timeScale is reset
		// first so slow motion does not follow into the next scene.
		if (Input.GetKeyUp(KeyCode.Escape) && this.firstTouch)
		{
			UnityEngine.Time.timeScale = 1;
			UnityEngine.PlayerPrefs.SetString("LoadLevel", "GunSelection4");
			this.audio.PlayOneShot(this.menuSound1);
			Application.LoadLevel("Loading");
		}
		if (Input.GetKeyUp(KeyCode.Menu) && this.firstTouch)
		{
			this.audio.PlayOneShot(this.menuSound1);
			StartCoroutine_Auto(ToggleSettings());
		}
		// When a drag pulls the slide below -0.109, the slide snaps to -0.111 and the pull-back
		// sound plays once. The tutorial then moves to step 2, or to step 4 when the tube is
		// empty. A chambered round is ejected unless a shot is in progress.
		if (this.userSliding && !(this.slideCalc >= -0.109f) && !this.hammerSoundHasTriggered)
		{
			this.hammerSoundHasTriggered = true;
			Vector3 slidePosition = this.slide.transform.position;
			slidePosition.x = -0.111f;
			this.slide.transform.position = slidePosition;
			this.audio.PlayOneShot(this.pullBack);
			if (this.ammo > 0)
			{
				this.TutorialStep(2);
			}
			else
			{
				this.TutorialStep(4);
			}
			if (this.chambered && !this.isFiring)
			{
				StartCoroutine_Auto(EjectBullet());
			}
		}
		// Settings mode runs CheckCloseSettings before CheckSettings. A close starts
		// ToggleSettings, which sets isSettingsMenu false and isBusy true before its first yield,
		// so CheckSettings then refuses and the same tap cannot reopen the menu.
		if (Input.GetMouseButtonDown(0) && this.firstTouch)
		{
			this.downX = (int) UnityEngine.Input.mousePosition.x;
			this.downY = (int) UnityEngine.Input.mousePosition.y;
			this.fingerPos = UnityEngine.Input.mousePosition;
			if (!this.isSettingsMenu)
			{
				this.CheckTutorial();
				this.CheckOtherSide();
				this.CheckZoom();
				this.CheckSettings();
				this.CheckFireButton();
				this.CheckReloadButton();
				this.CheckColliders();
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
		// A release resets the fire button texture and re-enables camera navigation. It then snaps
		// the slide home and, for a full stroke, loads the next round.
		if (Input.GetMouseButtonUp(0))
		{
			if (this.firstTouch)
			{
				this.upX = (int) UnityEngine.Input.mousePosition.x;
				this.upY= (int) UnityEngine.Input.mousePosition.y;
				this.GUIFireButton.texture = this.fireButtonInactiveGUI;
				this.cameraControlScript.SetNavigate(true);
				this.originalHitPoint = 0;
				if (!this.isSettingsMenu)
				{
					if (this.userSliding == true)
					{
						// Let-go volume comes from how far back the slide sits. Example: slideCalc
						// -0.09 gives 0.09 - 0.03 = 0.06, clamped to 0 to 0.08, then divided by
						// 0.08 to give 0.75. Volumes of 0.125 or less, which is slideCalc of -0.04
						// or more, play no sound.
						float slideVolume = -this.slideCalc - 0.03f;
						slideVolume = Mathf.Clamp(slideVolume, 0, 0.08f);
						slideVolume /= 0.08f;
						this.userSliding = false;
						if (!(slideVolume <= 0.125f))
						{
							this.audio.PlayOneShot(this.letGo, slideVolume);
						}
						this.topLock = false;
						this.topLockOffset = 0;
						this.slideOffsetCalc = false;
						Vector3 slidePosition = this.slide.transform.position;
						slidePosition.x = this.slideReturnPosition;
						this.slide.transform.position = slidePosition;
						// Only a stroke that passed the -0.109 threshold chambers a round. It then
						// takes one from the tube, or marks the gun empty when ammo is 0.
						if (this.hammerSoundHasTriggered)
						{
							if (this.ammo == 0)
							{
								this.chambered = false;
								this.TutorialStep(4);
							}
							if (this.ammo > 0)
							{
								this.chambered = true;
								this.TutorialStep(3);
								this.ammo--;
								this.projectedAmmo = this.ammo;
								this.UpdateClip();
							}
						}
						this.hammerSoundHasTriggered = false;
					}
					this.triggerOffsetCalc = false;
					this.triggerPulledBack = false;
					this.stockTouched = false;
				}
			}
			else
			{
				this.firstTouch = true;
			}
		}
		// While the touch is held, every frame the drag goes to SlideTouch, which moves the slide
		// or the stock.
		if (Input.GetMouseButton(0) && this.firstTouch)
		{
			this.mouseX = (int) UnityEngine.Input.mousePosition.x;
			this.mouseY = (int) UnityEngine.Input.mousePosition.y;
			if (!this.isSettingsMenu)
			{
				this.SlideTouch();
			}
		}
	}

	/// <summary>
	/// A press on the select-gun button in the settings menu stores GunSelection3 as the next scene
	/// and loads the Loading scene at normal speed.
	/// </summary>
	public virtual void CheckBackToGunSelection()
	{
		if (this.GUIControlSelectGun.guiTexture.HitTest(this.fingerPos))
		{
			UnityEngine.Time.timeScale = 1;
			UnityEngine.PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			this.audio.PlayOneShot(this.menuSound1);
			Application.LoadLevel("Loading");
		}
	}

	public virtual void Exit()
	{
		UnityEngine.PlayerPrefs.SetString("LoadLevel", "GunSelection");
		this.audio.PlayOneShot(this.menuSound1);
		Application.LoadLevel("Loading");
	}

	/// <summary>
	/// Starts a zoom toggle unless one is running, and stops the camera navigation from treating
	/// this press as a drag.
	/// </summary>
	public virtual void CheckZoom()
	{
		if (this.GUIZoomButton.guiTexture.HitTest(this.fingerPos) && !this.zooming)
		{
			StartCoroutine_Auto(Zoom());
			this.cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Steps the field of view one degree every 0.016 s, then snaps to the end value. Zooming out
	/// goes 9 to 17 and ends at 18.25; zooming in goes 18.2 down to 10.2 and ends at 9.175, nine
	/// steps each way. The wait is scaled by slowMoFactor: at timeScale 0.25, 0.004 scaled seconds
	/// is still 0.016 real seconds.
	/// </summary>
	public virtual System.Collections.IEnumerator Zoom()
	{
		if (this.zoomedIn)
		{
			this.zooming = true;
			this.zoomedIn = false;
			this.GUIZoomButton.texture = this.zoomButtonInactiveGUI;
			float zoomOutFov;
			for (zoomOutFov = 9; zoomOutFov < 18; zoomOutFov += 1)
			{
				this.mainCamera.fieldOfView = zoomOutFov;
				yield return new WaitForSeconds(0.016f * this.slowMoFactor);
			}
			this.mainCamera.fieldOfView = 18.25f;
			this.zooming = false;
			this.cameraControlScript.SetZoom(false);
		}
		else
		{
			this.zooming = true;
			this.zoomedIn = true;
			// Zooming in switches the tutorial off, and turning the tutorial on zooms back out
			// (see ToggleTutorialObjects).
			if (this.isTutorialOn)
			{
				this.ToggleTutorialObjects();
			}
			this.GUIZoomButton.texture = this.zoomButtonActiveGUI;
			float zoomInFov;
			for (zoomInFov = 18.2f; zoomInFov > 10; zoomInFov -= 1)
			{
				this.mainCamera.fieldOfView = zoomInFov;
				yield return new WaitForSeconds(0.016f * this.slowMoFactor);
			}
			this.mainCamera.fieldOfView = 9.175f;
			this.zooming = false;
			this.cameraControlScript.SetZoom(true);
		}
	}

	public virtual void CheckSlowMo()
	{
		if (this.slowMoGUI.guiTexture.HitTest(this.fingerPos))
		{
			this.SlowMo();
			this.cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Toggles slow motion. The game clock, audio pitch, the muzzle flash script, the touch pad
	/// factor, the camera speed and the spin frame time all change together, and switching back off
	/// restores each of them.
	/// </summary>
	public virtual void SlowMo()
	{
		if (this.isSlowMo)
		{
			this.audio.PlayOneShot(this.menuSound1);
			this.isSlowMo = false;
			this.newMuzzleAnimationScript.isSlowMo = false;
			this.cameraControlScript.moveTouchPad.slowMoFactor = 1f;
			this.slowMoGUI.texture = this.fastMo2DTexture;
			this.audio.pitch = 1f;
			UnityEngine.Time.timeScale = 1f;
			this.slowMoFactor = 1f;
			this.cameraControlScript.speed = 1f;
			animationFrameTime = 0.016f;
		}
		else
		{
			this.audio.PlayOneShot(this.menuSound2);
			this.isSlowMo = true;
			this.newMuzzleAnimationScript.isSlowMo = true;
			this.cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			this.slowMoGUI.texture = this.slowMo2DTexture;
			// timeScale and slowMoFactor must stay equal. Lerp rates divide by slowMoFactor and
			// several waits multiply by it to cancel the slower clock.
			UnityEngine.Time.timeScale = 0.25f;
			this.slowMoFactor = 0.25f;
			this.audio.pitch = 0.75f;
			this.cameraControlScript.speed = 2;
			animationFrameTime = 0.01f;
		}
	}

	public virtual void CheckLimitedAmmo()
	{
		if (this.unlimitedAmmoGUI.guiTexture.HitTest(this.fingerPos))
		{
			this.LimitAmmo();
			this.cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Toggles unlimited ammo. Turning it on refills the tube to 8; turning it off leaves the
	/// current count.
	/// </summary>
	public virtual void LimitAmmo()
	{
		if (this.unlimitedAmmo)
		{
			this.audio.PlayOneShot(this.menuSound1);
			this.unlimitedAmmo = false;
			this.unlimitedAmmoGUI.texture = this.limitedAmmoTexture;
		}
		else
		{
			this.audio.PlayOneShot(this.menuSound2);
			this.unlimitedAmmo = true;
			this.unlimitedAmmoGUI.texture = this.unlimitedAmmoTexture;
			this.ammo = 8;
			this.UpdateClip();
		}
	}

	public virtual void CheckThumbstick()
	{
		if (this.thumbstickControlGUI.guiTexture.HitTest(this.fingerPos))
		{
			this.SetThumbstick();
			this.cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Flips the camera thumbstick direction and saves it as -1 or 1 under thumbstickDirection, the
	/// key Start reads back.
	/// </summary>
	public virtual void SetThumbstick()
	{
		if (this.regularThumbstick)
		{
			this.audio.PlayOneShot(this.menuSound1);
			this.regularThumbstick = false;
			UnityEngine.PlayerPrefs.SetFloat("thumbstickDirection", -1f);
			this.cameraControlScript.thumbstickDirection = -1f;
			this.thumbstickControlGUI.texture = this.invertedControlTexture;
		}
		else
		{
			this.audio.PlayOneShot(this.menuSound2);
			this.regularThumbstick = true;
			UnityEngine.PlayerPrefs.SetFloat("thumbstickDirection", 1f);
			this.cameraControlScript.thumbstickDirection = 1f;
			this.thumbstickControlGUI.texture = this.regularControlTexture;
		}
	}

	/// <summary>
	/// Opens settings only when the button is hit, the menu is closed and nothing is busy.
	/// </summary>
	public virtual void CheckSettings()
	{
		if (this.GUISettingsButton.guiTexture.HitTest(this.fingerPos) && !this.isSettingsMenu && !this.isBusy)
		{
			StartCoroutine_Auto(ToggleSettings());
		}
	}

	/// <summary>
	/// Opens or closes the settings menu. Opening shows the menu panels, hides the other-side
	/// button and switches the tutorial off. Closing takes one of two paths: if the accessories
	/// menu is open it only clears the accessories panel and the menu flags; otherwise it hides the
	/// settings panels and restores the other-side button.
	/// </summary>
	public virtual System.Collections.IEnumerator ToggleSettings()
	{
		this.isBusy = true;
		if (this.isSettingsMenu)
		{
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
				this.GUISettingsButton.texture = this.settingsButtonInactiveGUI;
				this.settingsMenuGUI.enabled = false;
				this.topMenuGUI.enabled = false;
				this.slowMoGUI.enabled = false;
				this.otherSideGUI.enabled = true;
				this.unlimitedAmmoGUI.enabled = false;
				this.thumbstickControlGUI.enabled = false;
			}
		}
		else
		{
			this.audio.PlayOneShot(this.menuSound2);
			this.isSettingsMenu = true;
			this.GUISettingsButton.texture = this.settingsButtonActiveGUI;
			this.settingsMenuGUI.enabled = true;
			this.topMenuGUI.enabled = true;
			this.slowMoGUI.enabled = true;
			this.otherSideGUI.enabled = false;
			this.unlimitedAmmoGUI.enabled = true;
			this.thumbstickControlGUI.enabled = true;
			if (this.isTutorialOn)
			{
				this.ToggleTutorialObjects();
			}
		}
		// isBusy stays set until the next frame, so a second check during the same press is
		// refused.
		yield return null;
		this.isBusy = false;
	}

	/// <summary>
	/// Any press outside both the settings panel and the select-gun button closes the menu.
	/// </summary>
	public virtual void CheckCloseSettings()
	{
		if (!this.settingsMenuGUI.guiTexture.HitTest(this.fingerPos) && this.isSettingsMenu && !this.GUIControlSelectGun.guiTexture.HitTest(this.fingerPos))
		{
			StartCoroutine_Auto(ToggleSettings());
		}
	}

	/// <summary>
	/// Starts a side flip unless one is still running.
	/// </summary>
	public virtual void CheckOtherSide()
	{
		if (this.otherSideGUI.guiTexture.HitTest(this.fingerPos) && !this.movingToOtherSide)
		{
			StartCoroutine_Auto(ToggleOtherSide());
		}
	}

	/// <summary>
	/// Flips the view in two phases. First the camera eases toward offset 1.72, raised by 0.175.
	/// After 0.25 s of real time (the wait is scaled by slowMoFactor) the renderers swap, the
	/// camera turns 180 degrees and the offset becomes 3.5. The flip stays locked for another 0.2
	/// s. Flipping back goes through the same 1.72 phase to offset 0.
	/// </summary>
	public virtual System.Collections.IEnumerator ToggleOtherSide()
	{
		this.movingToOtherSide = true;
		if (this.viewNormal)
		{
			this.viewNormal = false;
			this.viewDifferentOffset = 1.72f;
			this.viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * this.slowMoFactor);
			this.gunBody.renderer.enabled = false;
			this.slide.renderer.enabled = false;
			this.stockOtherSide.renderer.enabled = true;
			this.stock.renderer.enabled = false;
			this.stockPole.renderer.enabled = false;
			this.stockPoleOtherSide.renderer.enabled = true;
			this.gunBack.renderer.enabled = true;
			// A negative x scale mirrors the clip indicator for the reversed view.
			this.clipIndicator.transform.localScale = new Vector3(-0.4652f, 0.0895f, 1);
			// Reapplies the current step so the hints are placed for the new side.
			if (this.isTutorialOn)
			{
				this.TutorialStep(this.tutorialStep);
			}
			Vector3 cameraAngles = this.mainCamera.transform.localEulerAngles;
			cameraAngles.y = 180;
			this.mainCamera.transform.localEulerAngles = cameraAngles;
			this.viewDifferentOffset = 3.5f;
			this.viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			this.movingToOtherSide = false;
		}
		else
		{
			this.viewNormal = true;
			this.viewDifferentOffset = 1.72f;
			this.viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * this.slowMoFactor);
			this.gunBody.renderer.enabled = true;
			this.stockOtherSide.renderer.enabled = false;
			this.stock.renderer.enabled = true;
			this.stockPole.renderer.enabled = true;
			this.stockPoleOtherSide.renderer.enabled = false;
			this.slide.renderer.enabled = true;
			this.gunBack.renderer.enabled = false;
			this.clipIndicator.transform.localScale = new Vector3(0.4652f, 0.0895f, 1);
			if (this.isTutorialOn)
			{
				this.TutorialStep(this.tutorialStep);
			}
			Vector3 cameraAngles = this.mainCamera.transform.localEulerAngles;
			cameraAngles.y = 0;
			this.mainCamera.transform.localEulerAngles = cameraAngles;
			this.viewDifferentOffset = 0;
			this.viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			this.movingToOtherSide = false;
		}
	}

	/// <summary>
	/// The tutorial button toggles the overlay on every press that hits it.
	/// </summary>
	public virtual void CheckTutorial()
	{
		if (this.GUITutorialButton.guiTexture.HitTest(this.fingerPos))
		{
			this.ToggleTutorialObjects();
		}
	}

	/// <summary>
	/// Turning the tutorial on first leaves slow motion and zoom, then shows the current step.
	/// Turning it off hides the text and arrow at once and fades out the trigger hint.
	/// </summary>
	public virtual void ToggleTutorialObjects()
	{
		if (!this.isTutorialOn)
		{
			if (this.isSlowMo)
			{
				this.SlowMo();
			}
			this.GUITutorialButton.texture = this.tutorialButtonActiveGUI;
			this.isTutorialOn = true;
			this.tutorialText.enabled = true;
			if (this.zoomedIn)
			{
				StartCoroutine_Auto(Zoom());
			}
			this.TutorialStep(this.tutorialStep);
		}
		else
		{
			this.isTutorialOn = false;
			this.tutorialText.enabled = false;
			this.TutorialArrow.enabled = false;
			this.GUITutorialButton.texture = this.tutorialButtonInactiveGUI;
			if (this.TutorialTrigger.enabled)
			{
				StartCoroutine_Auto(FadeOut(this.TutorialTrigger));
			}
		}
	}

	/// <summary>
	/// Eases the arrow's x toward arrowDestination at a rate of 4 × deltaTime / slowMoFactor, every
	/// 0.016 s, while the step it started on is current and the tutorial is on. Only steps 1 and 2
	/// animate, and each has its own running flag.
	/// </summary>
	public virtual System.Collections.IEnumerator AnimateArrow()
	{
		this.TutorialArrow.enabled = true;
		Transform arrowTransform = this.TutorialArrow.transform;
		if (tutorialStep == 1)
		{
			this.arrowAnimating = true;
			while (tutorialStep == 1 && this.isTutorialOn)
			{
				Vector3 arrowPosition = arrowTransform.position;
				float arrowX = Mathf.Lerp(arrowTransform.position.x, this.arrowDestination, Time.deltaTime * 4 / this.slowMoFactor);
				arrowPosition.x = arrowX;
				arrowTransform.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
			}
			this.arrowAnimating = false;
		}
		else
		{
			if (tutorialStep == 2)
			{
				this.arrow2Animating = true;
				while (tutorialStep == 2 && this.isTutorialOn)
				{
					Vector3 arrowPosition = arrowTransform.position;
					float arrowX = Mathf.Lerp(arrowTransform.position.x, this.arrowDestination, Time.deltaTime * 4 / this.slowMoFactor);
					arrowPosition.x = arrowX;
					arrowTransform.position = arrowPosition;
					yield return new WaitForSeconds(0.016f);
				}
				this.arrow2Animating = false;
			}
		}
	}

	/// <summary>
	/// The fire button works only when nothing is busy and no shot is in its 0.2 s hold.
	/// </summary>
	public virtual void CheckFireButton()
	{
		if (this.GUIFireButton.guiTexture.HitTest(this.fingerPos) && !this.isBusy)
		{
			if (!this.isFiring)
			{
				this.FireFromButton();
				this.cameraControlScript.SetNavigate(false);
			}
		}
	}

	/// <summary>
	/// Fires only with a round chambered and the pump forward (cockPosition2); otherwise it plays
	/// the empty click. The fire button is shown pressed either way, and Update resets it on
	/// release.
	/// </summary>
	public virtual void FireFromButton()
	{
		if (!this.isBusy)
		{
			if (this.chambered && this.cockPosition2)
			{
				this.FireGun();
				// In unlimited mode with needsBump set, the shot leaves the chamber empty even
				// though FireGun chambered the next round.
				if (this.unlimitedAmmo && this.needsBump)
				{
					this.chambered = false;
				}
				StartCoroutine_Auto(triggerHold());
			}
			else
			{
				this.audio.PlayOneShot(this.emptyClick);
			}
			this.GUIFireButton.texture = this.fireButtonActiveGUI;
		}
	}

	/// <summary>
	/// Raises the shell guard by 0.01 every 0.016 s until it reaches 0.18, holds it for 0.3 s,
	/// lowers it in 0.03 steps to 0.12 or below, then snaps it to rest. Example from 0.1224: six
	/// raises, 0.1224 to 0.1724, then two lowers, 0.1724 and 0.1424.
	/// </summary>
	public virtual System.Collections.IEnumerator BumpShellGuard()
	{
		this.shellGuardMovingUp = true;
		float raisingY;
		for (raisingY = this.shellGuard.transform.localPosition.y; raisingY < 0.18f; raisingY += 0.01f)
		{
			Vector3 guardPosition = this.shellGuard.transform.localPosition;
			guardPosition.y = raisingY;
			this.shellGuard.transform.localPosition = guardPosition;
			yield return new WaitForSeconds(0.016f);
		}
		this.shellGuardMovingUp = false;
		this.shellGuardUp = true;
		yield return new WaitForSeconds(0.3f);
		this.shellGuardUp = false;
		this.shellGuardMovingDown = true;
		float loweringY;
		for (loweringY = this.shellGuard.transform.localPosition.y; loweringY > 0.12f; loweringY -= 0.03f)
		{
			Vector3 guardPosition = this.shellGuard.transform.localPosition;
			guardPosition.y = loweringY;
			this.shellGuard.transform.localPosition = guardPosition;
			yield return new WaitForSeconds(0.016f);
		}
		this.shellGuardMovingDown = false;
		Vector3 restingGuardPosition = this.shellGuard.transform.localPosition;
		restingGuardPosition.y = 0.122409f;
		this.shellGuard.transform.localPosition = restingGuardPosition;
	}

	/// <summary>
	/// Normally loads one shell; while needsBump is set, the press instead clears it and runs Bump.
	/// </summary>
	public virtual void CheckReloadButton()
	{
		if (this.GUIControlReload.guiTexture.HitTest(this.fingerPos))
		{
			if (!this.needsBump)
			{
				this.cameraControlScript.SetNavigate(false);
				StartCoroutine_Auto(Reload());
			}
			else
			{
				this.needsBump = false;
				this.Bump();
			}
		}
	}

	/// <summary>
	/// Loads one shell per call when the tube and projectedAmmo are both below 8 and no load is in
	/// its first 0.3 s. The five branches differ only in the shellLoad object used. Timeline: 0.3
	/// s, then 0.6 s until the guard bump, 0.35 s until the sound, and 0.1 s more until ammo rises,
	/// 1.35 s in all. Loads can overlap after the first 0.3 s, each on the next object.
	/// </summary>
	public virtual System.Collections.IEnumerator Reload()
	{
		if (this.ammo < 8 && this.projectedAmmo < 8 && !this.loadingDelay)
		{
			this.projectedAmmo++;
			int loadIndex = this.reloadReference;
			if (loadIndex == 1)
			{
				// reloadReference % 5 + 1 steps 1→2→3→4→5→1.
				this.reloadReference = this.reloadReference % 5;
				this.reloadReference = this.reloadReference + 1;
				this.shellLoad1.active = true;
				this.isBusy = true;
				this.loadingDelay = true;
				this.shellLoad1.animation.Play("Load");
				yield return new WaitForSeconds(0.3f);
				this.loadingDelay = false;
				yield return new WaitForSeconds(0.6f);
				StartCoroutine_Auto(BumpShellGuard());
				yield return new WaitForSeconds(0.35f);
				this.audio.PlayOneShot(this.loadSound);
				yield return new WaitForSeconds(0.1f);
				this.ammo++;
				this.UpdateClip();
				this.shellLoad1.active = false;
				this.isBusy = false;
			}
			else
			{
				if (loadIndex == 2)
				{
					this.reloadReference = this.reloadReference % 5;
					this.reloadReference = this.reloadReference + 1;
					this.shellLoad2.active = true;
					this.isBusy = true;
					this.loadingDelay = true;
					this.shellLoad2.animation.Play("Load");
					yield return new WaitForSeconds(0.3f);
					this.loadingDelay = false;
					yield return new WaitForSeconds(0.6f);
					StartCoroutine_Auto(BumpShellGuard());
					yield return new WaitForSeconds(0.35f);
					this.audio.PlayOneShot(this.loadSound);
					yield return new WaitForSeconds(0.1f);
					this.ammo++;
					this.UpdateClip();
					this.shellLoad2.active = false;
					this.isBusy = false;
				}
				else
				{
					if (loadIndex == 3)
					{
						this.reloadReference = this.reloadReference % 5;
						this.reloadReference = this.reloadReference + 1;
						this.shellLoad3.active = true;
						this.isBusy = true;
						this.loadingDelay = true;
						this.shellLoad3.animation.Play("Load");
						yield return new WaitForSeconds(0.3f);
						this.loadingDelay = false;
						yield return new WaitForSeconds(0.6f);
						StartCoroutine_Auto(BumpShellGuard());
						yield return new WaitForSeconds(0.35f);
						this.audio.PlayOneShot(this.loadSound);
						yield return new WaitForSeconds(0.1f);
						this.ammo++;
						this.UpdateClip();
						this.shellLoad3.active = false;
						this.isBusy = false;
					}
					else
					{
						if (loadIndex == 4)
						{
							this.reloadReference = this.reloadReference % 5;
							this.reloadReference = this.reloadReference + 1;
							this.shellLoad4.active = true;
							this.isBusy = true;
							this.loadingDelay = true;
							this.shellLoad4.animation.Play("Load");
							yield return new WaitForSeconds(0.3f);
							this.loadingDelay = false;
							yield return new WaitForSeconds(0.6f);
							StartCoroutine_Auto(BumpShellGuard());
							yield return new WaitForSeconds(0.35f);
							this.audio.PlayOneShot(this.loadSound);
							yield return new WaitForSeconds(0.1f);
							this.ammo++;
							this.UpdateClip();
							this.shellLoad4.active = false;
							this.isBusy = false;
						}
						else
						{
							if (loadIndex == 5)
							{
								this.reloadReference = this.reloadReference % 5;
								this.reloadReference = this.reloadReference + 1;
								this.shellLoad5.active = true;
								this.isBusy = true;
								this.loadingDelay = true;
								this.shellLoad5.animation.Play("Load");
								yield return new WaitForSeconds(0.3f);
								this.loadingDelay = false;
								yield return new WaitForSeconds(0.6f);
								StartCoroutine_Auto(BumpShellGuard());
								yield return new WaitForSeconds(0.35f);
								this.audio.PlayOneShot(this.loadSound);
								yield return new WaitForSeconds(0.1f);
								this.ammo++;
								this.UpdateClip();
								this.shellLoad5.active = false;
								this.isBusy = false;
							}
						}
					}
				}
			}
		}
		// Runs even when the load was refused. A full tube moves the tutorial to firing (step 3)
		// if a round is chambered, or to pumping (step 1) if not.
		if (this.ammo == 8)
		{
			if (this.chambered)
			{
				this.TutorialStep(3);
			}
			else
			{
				this.TutorialStep(1);
			}
		}
	}

	/// <summary>
	/// Adds one round after 0.5 s, with the load sound at 0.4 s. While the tube is still short, the
	/// tutorial is pointed at step 2 or 1.
	/// </summary>
	public virtual System.Collections.IEnumerator LoadBlueShell()
	{
		this.blueShellLoading = true;
		this.blueShellsToLoad++;
		yield return new WaitForSeconds(0.4f);
		this.audio.PlayOneShot(this.loadSound);
		yield return new WaitForSeconds(0.1f);
		this.ammo++;
		this.UpdateClip();
		this.blueShellLoading = false;
		if (this.ammo < 8)
		{
			if (this.chambered)
			{
				this.TutorialStep(2);
			}
			else
			{
				this.TutorialStep(1);
			}
		}
	}

	/// <summary>
	/// Casts a 5-unit ray from the main camera through the touch point and toggles the light when
	/// it hits the collider named LightControl.
	/// </summary>
	public virtual void CheckLightSwitch()
	{
		Ray guiRay = UnityEngine.Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);
		RaycastHit touch = default(RaycastHit);
		if (UnityEngine.Physics.Raycast(guiRay, out touch, 5))
		{
			string colliderName = touch.collider.name;
			if (colliderName == "LightControl")
			{
				this.ToggleLight();
			}
		}
	}

	/// <summary>
	/// Switches the gun body and chamber materials between two texture offsets and plays the switch
	/// sound.
	/// </summary>
	public virtual void ToggleLight()
	{
		if (this.lightsOn)
		{
			this.lightsOn = false;
			this.gunBody.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, 0));
			this.chamber.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, 0));
			this.audio.PlayOneShot(this.switchSound);
		}
		else
		{
			this.lightsOn = true;
			this.gunBody.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.25f));
			this.chamber.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f, 0));
			this.audio.PlayOneShot(this.switchSound);
		}
	}

	/// <summary>
	/// Refills the tube to 8 and sets the clip indicator directly. Rewind restarts the Bump or
	/// BumpToplock animation even if it is already playing.
	/// </summary>
	public virtual void Bump()
	{
		this.ammo = 8;
		this.audio.PlayOneShot(this.reload3);
		this.clipIndicator.texture = this.ammo8;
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
	}

	/// <summary>
	/// Casts a 5-unit ray from the main camera. A hit on TriggerControl fires under the same rules
	/// as the fire button but leaves the fire button texture alone. Camera navigation is disabled
	/// even when the gun is busy.
	/// </summary>
	public virtual void CheckColliders()
	{
		if (!this.isFiring)
		{
			Ray guiRay = UnityEngine.Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);
			RaycastHit touch = default(RaycastHit);
			if (UnityEngine.Physics.Raycast(guiRay, out touch, 5))
			{
				string colliderName = touch.collider.name;
				if (colliderName == "TriggerControl")
				{
					this.cameraControlScript.SetNavigate(false);
					if (!this.isBusy)
					{
						if (this.chambered && this.cockPosition2)
						{
							this.FireGun();
							if (this.unlimitedAmmo && this.needsBump)
							{
								this.chambered = false;
							}
							StartCoroutine_Auto(triggerHold());
						}
						else
						{
							this.audio.PlayOneShot(this.emptyClick);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// A shot chambers the next round from the tube while any remain. Example: 3 in the tube and
	/// chambered, then after the shot 2 in the tube and still chambered; at 0 the chamber is left
	/// empty. Every call also plays the animation, flash, smoke and spent-shell ejection.
	/// </summary>
	public virtual void FireGun()
	{
		if (this.isTutorialOn && !this.firstBulletFired)
		{
			this.firstBulletFired = false;
			StartCoroutine_Auto(FadeOut(this.TutorialTrigger));
		}
		if (this.ammo == 0)
		{
			this.TutorialStep(4);
		}
		this.gunBody.animation.Rewind("Fire");
		this.gunBody.animation.Play("Fire");
		this.Flash();
		StartCoroutine_Auto(MuzzleSmoke());
		if (this.ammo > 0)
		{
			this.chambered = true;
			this.ammo--;
			this.projectedAmmo = this.ammo;
			this.UpdateClip();
		}
		else
		{
			this.chambered = false;
		}
		StartCoroutine_Auto(EjectSpent());
		this.statusGUI.texture = this.statusEmptyTexture;
	}

	/// <summary>
	/// Pushes the smoke sideways for 0.05 s, then emits for 1.5 s with no force.
	/// </summary>
	public virtual System.Collections.IEnumerator MuzzleSmoke()
	{
		this.muzzleSmokeAnimator.force = new Vector3(10, 0.5f, 0);
		yield return new WaitForSeconds(0.05f);
		this.muzzleSmokeAnimator.force = Vector3.zero;
		this.muzzleSmoke.emit = true;
		yield return new WaitForSeconds(1.5f);
		this.muzzleSmoke.emit = false;
	}

	/// <summary>
	/// Applies a short chamber-puff force, four times stronger in slow motion, for one frame. After
	/// 0.033 s it emits puff particles for 0.125 s.
	/// </summary>
	public virtual System.Collections.IEnumerator EmitChamberSmokeAuto()
	{
		if (!this.isSlowMo)
		{
			this.chamberPuffAnimator.force = new Vector3(-2.5f, 0.1f, -0.5f);
		}
		else
		{
			this.chamberPuffAnimator.force = new Vector3(-10, 0.4f, -2);
		}
		yield return null;
		this.chamberPuffAnimator.force = Vector3.zero;
		yield return new WaitForSeconds(0.033f);
		this.chamberPuff.emit = true;
		yield return new WaitForSeconds(0.125f);
		this.chamberPuff.emit = false;
	}

	/// <summary>
	/// Maps ammo 0 to 8 onto the matching clip texture; any other value leaves the texture as it
	/// was.
	/// </summary>
	public virtual void UpdateClip()
	{
		int ammoCount = this.ammo;
		if (ammoCount == 0)
		{
			this.clipIndicator.texture = this.ammo0;
		}
		else
		{
			if (ammoCount == 1)
			{
				this.clipIndicator.texture = this.ammo1;
				if (this.unlimitedAmmo)
				{
					// In unlimited mode, a count of 1 becomes 9 so the next shot lands on 8.
					// Example: fire at 2, giving 1, which becomes 9; fire again, giving 8 and the
					// ammo8 texture.
					this.ammo = 9;
				}
			}
			else if (ammoCount == 2)
			{
				this.clipIndicator.texture = this.ammo2;
			}
			else
			{
				if (ammoCount == 3)
				{
					this.clipIndicator.texture = this.ammo3;
				}
				else
				{
					if (ammoCount == 4)
					{
						this.clipIndicator.texture = this.ammo4;
					}
					else
					{
						if (ammoCount == 5)
						{
							this.clipIndicator.texture = this.ammo5;
						}
						else
						{
							if (ammoCount == 6)
							{
								this.clipIndicator.texture = this.ammo6;
							}
							else
							{
								if (ammoCount == 7)
								{
									this.clipIndicator.texture = this.ammo7;
								}
								else
								{
									if (ammoCount == 8)
									{
										this.clipIndicator.texture = this.ammo8;
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Shows the flash object and restarts its texture animation at index 0, with the shot sound.
	/// </summary>
	public virtual void Flash()
	{
		this.newMuzzleFlash.active = true;
		this.newMuzzleAnimationScript.animationIndex = 0;
		this.audio.PlayOneShot(this.gunShot);
	}

	/// <summary>
	/// Activates the pooled spent shell chosen by ammoReference and plays its Eject animation and
	/// spin. The counter then moves on (% 4 + 1: 1→2→3→4→1). ammoReference / 10 is integer
	/// division, 0 for 1 to 4, so the shell sound always follows 0.25 s later.
	/// </summary>
	public virtual System.Collections.IEnumerator EjectSpent()
	{
		int spentIndex = this.ammoReference;
		if (spentIndex == 1)
		{
			this.spent1.active = true;
			this.spentParent1.animation.Play("Eject");
			StartCoroutine_Auto(SpentSpin1());
		}
		else if (spentIndex == 2)
		{
			this.spent2.active = true;
			this.spentParent2.animation.Play("Eject");
			StartCoroutine_Auto(SpentSpin2());
		}
		else if (spentIndex == 3)
		{
			this.spent3.active = true;
			this.spentParent3.animation.Play("Eject");
			StartCoroutine_Auto(SpentSpin3());
		}
		else if (spentIndex == 4)
		{
			this.spent4.active = true;
			this.spentParent4.animation.Play("Eject");
			StartCoroutine_Auto(SpentSpin4());
		}
		float waitTime = 0.25f + this.ammoReference / 10;
		this.ammoReference = this.ammoReference % 4;
		this.ammoReference = this.ammoReference + 1;
		yield return new WaitForSeconds(waitTime);
		this.audio.PlayOneShot(this.shellFull);
	}

	/// <summary>
	/// Random.Range(0, 3) returns 0, 1 or 2, so two shells in three spin. The spin walks columns 1
	/// to 15 of the sheet (x = 0.0625 × i), showing row y 0 and then row y -0.0625 for each column:
	/// 30 frames, each animationFrameTime apart.
	/// </summary>
	public virtual System.Collections.IEnumerator SpentSpin1()
	{
		int randomSpin = UnityEngine.Random.Range(0, 3);
		if (randomSpin != 2)
		{
			yield return new WaitForSeconds(0.02f);
			float i;
			for (i = 1; i < 16; i += 1)
			{
				this.spent1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, 0));
				yield return new WaitForSeconds(animationFrameTime);
				this.spent1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	/// <summary>
	/// Same spin as SpentSpin1, on spent2.
	/// </summary>
	public virtual System.Collections.IEnumerator SpentSpin2()
	{
		int randomSpin = UnityEngine.Random.Range(0, 3);
		if (randomSpin != 2)
		{
			yield return new WaitForSeconds(0.02f);
			float i;
			for (i = 1; i < 16; i += 1)
			{
				this.spent2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, 0));
				yield return new WaitForSeconds(animationFrameTime);
				this.spent2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	/// <summary>
	/// Same spin as SpentSpin1, on spent3.
	/// </summary>
	public virtual System.Collections.IEnumerator SpentSpin3()
	{
		int randomSpin = UnityEngine.Random.Range(0, 3);
		if (randomSpin != 2)
		{
			yield return new WaitForSeconds(0.02f);
			float i;
			for (i = 1; i < 16; i += 1)
			{
				this.spent3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, 0));
				yield return new WaitForSeconds(animationFrameTime);
				this.spent3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	/// <summary>
	/// Same spin as SpentSpin1, on spent4.
	/// </summary>
	public virtual System.Collections.IEnumerator SpentSpin4()
	{
		int randomSpin = UnityEngine.Random.Range(0, 3);
		if (randomSpin != 2)
		{
			yield return new WaitForSeconds(0.02f);
			float i;
			for (i = 1; i < 16; i += 1)
			{
				this.spent4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, 0));
				yield return new WaitForSeconds(animationFrameTime);
				this.spent4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	/// <summary>
	/// Same as EjectSpent but for an unfired shell from the bullet pool, using the same shared
	/// ammoReference counter.
	/// </summary>
	public virtual System.Collections.IEnumerator EjectBullet()
	{
		int bulletIndex = this.ammoReference;
		if (bulletIndex == 1)
		{
			this.bullet1.active = true;
			this.shellParent1.animation.Play("Eject");
			StartCoroutine_Auto(EjectSpin1());
		}
		else if (bulletIndex == 2)
		{
			this.bullet2.active = true;
			this.shellParent2.animation.Play("Eject");
			StartCoroutine_Auto(EjectSpin2());
		}
		else if (bulletIndex == 3)
		{
			this.bullet3.active = true;
			this.shellParent3.animation.Play("Eject");
			StartCoroutine_Auto(EjectSpin3());
		}
		else if (bulletIndex == 4)
		{
			this.bullet4.active = true;
			this.shellParent4.animation.Play("Eject");
			StartCoroutine_Auto(EjectSpin4());
		}
		float waitTime = 0.25f + this.ammoReference / 10;
		this.ammoReference = this.ammoReference % 4;
		this.ammoReference = this.ammoReference + 1;
		yield return new WaitForSeconds(waitTime);
		this.audio.PlayOneShot(this.shellFull);
		yield return new WaitForSeconds(0.8f);
	}

	/// <summary>
	/// Same spin as SpentSpin1, on the live-shell rows y -0.125 and -0.1875.
	/// </summary>
	public virtual System.Collections.IEnumerator EjectSpin1()
	{
		int randomSpin = UnityEngine.Random.Range(0, 3);
		if (randomSpin != 2)
		{
			yield return new WaitForSeconds(0.02f);
			float i;
			for (i = 1; i < 16; i += 1)
			{
				this.bullet1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
				this.bullet1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, -0.1875f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	/// <summary>
	/// Same spin as EjectSpin1, on bullet2.
	/// </summary>
	public virtual System.Collections.IEnumerator EjectSpin2()
	{
		int randomSpin = UnityEngine.Random.Range(0, 3);
		if (randomSpin != 2)
		{
			yield return new WaitForSeconds(0.02f);
			float i;
			for (i = 1; i < 16; i += 1)
			{
				this.bullet2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
				this.bullet2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, -0.1875f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	/// <summary>
	/// Same spin as EjectSpin1, on bullet3.
	/// </summary>
	public virtual System.Collections.IEnumerator EjectSpin3()
	{
		int randomSpin = UnityEngine.Random.Range(0, 3);
		if (randomSpin != 2)
		{
			yield return new WaitForSeconds(0.02f);
			float i;
			for (i = 1; i < 16; i += 1)
			{
				this.bullet3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
				this.bullet3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, -0.1875f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	/// <summary>
	/// Same spin as EjectSpin1, on bullet4.
	/// </summary>
	public virtual System.Collections.IEnumerator EjectSpin4()
	{
		int randomSpin = UnityEngine.Random.Range(0, 3);
		if (randomSpin != 2)
		{
			yield return new WaitForSeconds(0.02f);
			float i;
			for (i = 1; i < 16; i += 1)
			{
				this.bullet4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
				this.bullet4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, -0.1875f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	/// <summary>
	/// Holds isFiring for 0.2 s after a shot, which spaces out successive shots.
	/// </summary>
	public virtual System.Collections.IEnumerator triggerHold()
	{
		this.isFiring = true;
		yield return new WaitForSeconds(0.2f);
		this.isFiring = false;
	}

	public virtual void CheckSlide()
	{
	}

	/// <summary>
	/// Pump-back half of an animation-driven cock. It ejects a chambered shell, or a spent one with
	/// chamber smoke, and after 0.1 s marks the pump as back.
	/// </summary>
	public virtual System.Collections.IEnumerator CockPart1()
	{
		this.gunBody.animation.Play("cockPart1");
		this.audio.PlayOneShot(this.pullBack);
		if (this.chambered)
		{
			StartCoroutine_Auto(EjectBullet());
		}
		if (this.spentRound)
		{
			StartCoroutine_Auto(EjectSpent());
			StartCoroutine_Auto(EmitChamberSmoke());
		}
		yield return new WaitForSeconds(0.1f);
		this.statusGUI.texture = this.statusHalfTexture;
		this.cockPosition2 = false;
		this.cockPosition1 = true;
		this.busyCockingPart1 = false;
		if (this.ammo > 0)
		{
			this.TutorialStep(2);
		}
		else
		{
			this.TutorialStep(4);
		}
	}

	/// <summary>
	/// Pump-forward half. After 0.1 s it chambers a round from the tube if one remains and updates
	/// the status texture and tutorial; otherwise it marks the gun empty.
	/// </summary>
	public virtual System.Collections.IEnumerator CockPart2()
	{
		this.gunBody.animation.Play("cockPart2");
		this.audio.PlayOneShot(this.letGo);
		yield return new WaitForSeconds(0.1f);
		this.spentRound = false;
		this.cockPosition2 = true;
		this.cockPosition1 = false;
		this.busyCockingPart2 = false;
		this.chamberSmoke.emit = false;
		if (this.ammo > 0)
		{
			this.statusGUI.texture = this.statusFullTexture;
			this.chambered = true;
			this.ammo--;
			this.projectedAmmo = this.ammo;
			this.UpdateClip();
			this.TutorialStep(3);
		}
		else
		{
			this.chambered = false;
			this.statusGUI.texture = this.statusEmptyTexture;
			this.TutorialStep(4);
		}
	}

	/// <summary>
	/// Bursts 14 puff particles, then streams chamber smoke for 1 s.
	/// </summary>
	public virtual System.Collections.IEnumerator EmitChamberSmoke()
	{
		this.chamberPuff.Emit(14);
		this.chamberSmoke.emit = true;
		yield return new WaitForSeconds(1);
		this.chamberSmoke.emit = false;
	}

	/// <summary>
	/// Bursts 5 muzzle smoke particles, then streams for 1.5 s.
	/// </summary>
	public virtual System.Collections.IEnumerator EmitMuzzleSmoke()
	{
		this.muzzleSmoke.Emit(5);
		this.muzzleSmoke.emit = true;
		yield return new WaitForSeconds(1.5f);
		this.muzzleSmoke.emit = false;
	}

	/// <summary>
	/// Handles a held touch on the slide or stock colliders, hit by a 5-unit ray from the main
	/// camera.
	/// </summary>
	public virtual void SlideTouch()
	{
		Ray guiRay = UnityEngine.Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);
		RaycastHit touch = default(RaycastHit);
		if (UnityEngine.Physics.Raycast(guiRay, out touch, 5))
		{
			string colliderName = touch.collider.name;
			if (colliderName == "SlideControl")
			{
				if (!this.movingToOtherSide)
				{
					if (!this.slideOffsetCalc)
					{
						this.slideOffset = touch.point.x;
						this.slideOffsetCalc = true;
					}
					// The slide follows the drag relative to its rest x. Example: touch began at x
					// 0.30 and is now 0.25, so slideCalc is the rest x minus 0.05. The slide moves
					// only while slideCalc is strictly between -0.11 and the rest x; beyond that
					// it holds its last position, but slideCalc keeps updating for Update's -0.109
					// check.
					this.slideCalc = this.slideReturnPosition + (touch.point.x - this.slideOffset);
					if (!(this.slideCalc <= -0.11f) && !(this.slideCalc >= this.slideReturnPosition))
					{
						Vector3 slidePosition = this.slide.transform.position;
						slidePosition.x = this.slideCalc;
						this.slide.transform.position = slidePosition;
					}
					this.userSliding = true;
				}
			}
			// Dragging more than 0.05 right of where the stock touch began collapses an extended
			// stock; dragging more than 0.05 left extends a collapsed one. stockMoving keeps one
			// drag from starting both.
			if (colliderName == "StockControl")
			{
				if (!this.stockTouched)
				{
					this.stockTouchOriginal = touch.point.x;
					this.stockTouched = true;
				}
				if (!(touch.point.x <= this.stockTouchOriginal + 0.05f) && this.stockExtended && !this.stockMoving)
				{
					StartCoroutine_Auto(CollapseStock());
				}
				if (!(touch.point.x >= this.stockTouchOriginal - 0.05f) && !this.stockExtended && !this.stockMoving)
				{
					StartCoroutine_Auto(ExtendStock());
				}
			}
		}
	}

	/// <summary>
	/// Stores the step and updates the hint text. Step 1 places the arrow, mirrored on the other
	/// side by a negative x scale, and starts its animation. Step 2 fades the arrow out. Step 3
	/// fades in the trigger hint at the side's trigger position. Step 4 fades both out. The fades
	/// and animation start only while the tutorial is on.
	/// </summary>
	public virtual void TutorialStep(int newStep)
	{
		tutorialStep = newStep;
		int currentStep = tutorialStep;
		if (currentStep == 1)
		{
			this.tutorialText.texture = this.tutorialStep1;
			if (this.viewNormal)
			{
				this.TutorialArrow.transform.position = new Vector3(0.5027f, 0.6364f, 0);
				Vector3 arrowScale = this.TutorialArrow.transform.localScale;
				arrowScale.x = 0.0652f;
				this.TutorialArrow.transform.localScale = arrowScale;
				this.arrowDestination = 0.3311f;
			}
			else
			{
				this.TutorialArrow.transform.position = new Vector3(0.5027f, 0.6364f, 0);
				Vector3 arrowScale = this.TutorialArrow.transform.localScale;
				arrowScale.x = -0.0652f;
				this.TutorialArrow.transform.localScale = arrowScale;
				this.arrowDestination = 0.6673f;
			}
			if (this.isTutorialOn)
			{
				if (!this.TutorialArrow.enabled)
				{
					StartCoroutine_Auto(FadeIn(this.TutorialArrow));
				}
				if (this.TutorialTrigger.enabled)
				{
					StartCoroutine_Auto(FadeOut(this.TutorialTrigger));
				}
				if (!this.arrowAnimating)
				{
					StartCoroutine_Auto(AnimateArrow());
				}
			}
		}
		else
		{
			if (currentStep == 2)
			{
				this.tutorialText.texture = this.tutorialStep2;
				if (this.isTutorialOn)
				{
					if (this.TutorialArrow.enabled)
					{
						StartCoroutine_Auto(FadeOut(this.TutorialArrow));
					}
				}
			}
			else
			{
				if (currentStep == 3)
				{
					this.tutorialText.texture = this.tutorialStep3;
					if (this.viewNormal)
					{
						this.TutorialTrigger.transform.position = new Vector3(0.3729f, 0.4855f, 0);
					}
					else
					{
						this.TutorialTrigger.transform.position = new Vector3(0.6212f, 0.4855f, 0);
					}
					if (this.isTutorialOn)
					{
						if (!this.TutorialTrigger.enabled)
						{
							StartCoroutine_Auto(FadeIn(this.TutorialTrigger));
						}
						if (this.TutorialArrow.enabled)
						{
							StartCoroutine_Auto(FadeOut(this.TutorialArrow));
						}
					}
				}
				else
				{
					if (currentStep == 4)
					{
						this.tutorialText.texture = this.tutorialStep4;
						if (this.isTutorialOn)
						{
							if (this.TutorialTrigger.enabled)
							{
								StartCoroutine_Auto(FadeOut(this.TutorialTrigger));
							}
							if (this.TutorialArrow.enabled)
							{
								StartCoroutine_Auto(FadeOut(this.TutorialArrow));
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Starts the texture at alpha 0 and raises it 0.025 per frame to 0.475, about 20 frames, then
	/// sets 0.5.
	/// </summary>
	public virtual System.Collections.IEnumerator FadeIn(GUITexture fadeIn)
	{
		Color startColor = fadeIn.color;
		startColor.a = 0;
		fadeIn.color = startColor;
		fadeIn.enabled = true;
		float i;
		for (i = 0; i < 0.5f; i += 0.025f)
		{
			Color fadeColor = fadeIn.color;
			fadeColor.a = i;
			fadeIn.color = fadeColor;
			yield return null;
		}
		Color finalColor = fadeIn.color;
		finalColor.a = 0.5f;
		fadeIn.color = finalColor;
	}

	/// <summary>
	/// Lowers alpha from 0.5 by 0.025 per frame, then disables the texture and puts alpha back to
	/// 0.5, so enabling it directly later, as AnimateArrow does, shows it at full hint strength.
	/// </summary>
	public virtual System.Collections.IEnumerator FadeOut(GUITexture fadeOut)
	{
		float j;
		for (j = 0.5f; j > 0; j -= 0.025f)
		{
			Color fadeColor = fadeOut.color;
			fadeColor.a = j;
			fadeOut.color = fadeColor;
			yield return null;
		}
		fadeOut.enabled = false;
		Color finalColor = fadeOut.color;
		finalColor.a = 0.5f;
		fadeOut.color = finalColor;
	}

	/// <summary>
	/// Plays the collapse animation, the slow-motion variant when slow motion is on, and locks the
	/// stock for 0.25 s before recording it as collapsed.
	/// </summary>
	public virtual System.Collections.IEnumerator CollapseStock()
	{
		this.stockMoving = true;
		this.audio.PlayOneShot(this.stockExtendSound);
		if (this.isSlowMo)
		{
			this.gunBody.animation.Play("StockCollapseSM");
		}
		else
		{
			this.gunBody.animation.Play("StockCollapse");
		}
		yield return new WaitForSeconds(0.25f);
		this.stockMoving = false;
		this.stockExtended = false;
	}

	/// <summary>
	/// Mirror of CollapseStock for extending, with the same 0.25 s lock.
	/// </summary>
	public virtual System.Collections.IEnumerator ExtendStock()
	{
		this.stockMoving = true;
		this.audio.PlayOneShot(this.stockExtendSound);
		if (this.isSlowMo)
		{
			this.gunBody.animation.Play("StockExtendSM");
		}
		else
		{
			this.gunBody.animation.Play("StockExtend");
		}
		yield return new WaitForSeconds(0.25f);
		this.stockMoving = false;
		this.stockExtended = true;
	}
}
