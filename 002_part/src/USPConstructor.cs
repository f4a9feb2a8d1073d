/*
 * Drives an interactive pistol model on a touch screen, reading one pointer (mouse button 0) in
 * Update. A press is sent either to GUI hit tests or to a physics raycast against named colliders.
 * A held press drags the slide, the trigger or the hammer through SlideTouch, and the release
 * settles into chambering a round, returning the slide or dropping the hammer. Three paths can
 * fire: the fire button or a device shake, the trigger collider, and a trigger drag while zoomed
 * in. Each of them starts PrepFireGun, decrements ammo, refreshes the clip texture and starts
 * triggerHold. Shared flags such as isBusy, isFiring, slideHold, zooming and movingToOtherSide
 * block re-entry while coroutines run; zoom, the other-side view, the settings and accessories
 * menus and the step-driven tutorial overlay all read and write this same state.
 */
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class USPConstructor : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject gunBody;

	public UnityEngine.GameObject gunFront;

	public UnityEngine.GameObject gunBack;

	public UnityEngine.GameObject slideOtherSide;

	public UnityEngine.GameObject slide;

	public UnityEngine.GameObject slide2;

	public UnityEngine.GameObject trigger;

	public UnityEngine.GameObject flashlight1;

	public UnityEngine.GameObject flashlight2;

	public UnityEngine.GameObject flashlightOS1;

	public UnityEngine.GameObject flashlightOS2;

	public UnityEngine.GameObject silencer;

	public UnityEngine.GameObject silencerOS;

	public UnityEngine.GameObject torchLight;

	public UnityEngine.GameObject laserLight;

	public UnityEngine.GameObject innerBarrel;

	public UnityEngine.GameObject innerBarrelOtherSide;

	public UnityEngine.GameObject magazineBullet;

	public UnityEngine.GameObject magazineBulletOS;

	public UnityEngine.GameObject ejectionBullet;

	public UnityEngine.GameObject slideRelease;

	public UnityEngine.GameObject decocker;

	public UnityEngine.GameObject decockerOtherSide;

	public UnityEngine.GameObject decockerControlCollider;

	public UnityEngine.GameObject hammerControlCollider;

	public UnityEngine.GameObject TouchPad;

	public UnityEngine.GameObject newMuzzleFlash;

	public UnityEngine.GameObject clipFull;

	public UnityEngine.GameObject magazineOtherSide;

	/// <summary>
	/// Cycles 1, 2, 3 and back to 1 on each tap of the decocker control in CheckColliders: 1 leads
	/// to safe, 2 to full, and 3 decocks and returns to 1.
	/// </summary>
	public int safeState = 1;

	/// <summary>
	/// Together with chambered, decides whether a trigger action fires a shot or only clicks; set
	/// false in state 2 and true in state 3 of the safeState cycle.
	/// </summary>
	public bool safetyOff = true;

	public UnityEngine.Camera mainCamera;

	/// <summary>
	/// Set by the settings tab in the accessories menu so that ToggleSettings switches back to the
	/// settings panel instead of closing the menus.
	/// </summary>
	public bool backToSettings;

	/// <summary>
	/// Screen position of the latest press; every Check* GUI method hit-tests against it, so it
	/// must be set before they run.
	/// </summary>
	private UnityEngine.Vector3 fingerPos;

	/// <summary>
	/// Stays false until the first pointer release, so a press already held when the scene starts
	/// is not treated as input.
	/// </summary>
	public bool firstTouch;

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

	public UnityEngine.GUITexture GUIControlSettingsTab;

	public UnityEngine.GUITexture GUIControlAccessoriesTab;

	public UnityEngine.GUITexture settingsMenuGUI;

	public UnityEngine.GUITexture accessoriesMenuGUI;

	public UnityEngine.GUITexture GUIPanelBottom;

	public UnityEngine.GUITexture GUIOtherSide;

	public UnityEngine.GUITexture slowMoGUI;

	public UnityEngine.Texture2D slowMo2DTexture;

	public UnityEngine.Texture2D fastMo2DTexture;

	public UnityEngine.GUITexture unlimitedAmmoGUI;

	public UnityEngine.Texture2D unlimitedAmmoTexture;

	public UnityEngine.Texture2D limitedAmmoTexture;

	public UnityEngine.GUITexture thumbstickControlGUI;

	public UnityEngine.Texture2D regularControlTexture;

	public UnityEngine.Texture2D invertedControlTexture;

	public UnityEngine.Texture2D unfilteredTexture;

	public UnityEngine.Texture2D filtered512;

	public UnityEngine.GUITexture silencerAttachedGUI;

	public UnityEngine.Texture2D silencerAttachedTexture;

	public UnityEngine.Texture2D silencerDetachedTexture;

	public UnityEngine.GUITexture laserAttachedGUI;

	public UnityEngine.Texture2D laserAttachedTexture;

	public UnityEngine.Texture2D laserDetachedTexture;

	public UnityEngine.GUITexture tutorialText;

	public UnityEngine.Texture2D tutorialStep1;

	public UnityEngine.Texture2D tutorialStep2;

	public UnityEngine.Texture2D tutorialStep3;

	public UnityEngine.Texture2D tutorialStep4;

	public UnityEngine.Texture2D tutorialStep5;

	public UnityEngine.GUITexture TutorialArrow;

	public UnityEngine.GUITexture TutorialTrigger;

	public UnityEngine.GUITexture TutorialSafety;

	public UnityEngine.Texture2D safetyNormalTexture;

	public UnityEngine.Texture2D safetyOtherSideTexture;

	/// <summary>
	/// Current tutorial stage 1 to 6, as set by TutorialStep; ToggleOtherSide and
	/// ToggleTutorialObjects re-apply it so the overlays match the current view.
	/// </summary>
	public int tutorialStep = 1;

	public bool isTutorialOn;

	public bool arrowAnimating;

	/// <summary>
	/// Screen x that AnimateArrow eases the tutorial arrow toward; it depends on which side of the
	/// gun is shown.
	/// </summary>
	public float arrowDestination;

	/// <summary>
	/// Makes TriggerFade run only once per tutorial step 3; TutorialStep(3) clears it again.
	/// </summary>
	public bool firstBulletFired;

	/// <summary>
	/// Hammer state; when false, PrepFireGun first plays the hammer going back before it fires.
	/// </summary>
	public bool isCocked;

	public UnityEngine.Transform cameraTransform;

	public UnityEngine.GUITexture clipIndicator;

	public UnityEngine.Texture2D ammoBumpReverse;

	public UnityEngine.Texture2D ammoBump;

	public UnityEngine.Texture2D ammo15;

	public UnityEngine.Texture2D ammo14;

	public UnityEngine.Texture2D ammo13;

	public UnityEngine.Texture2D ammo12;

	public UnityEngine.Texture2D ammo11;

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

	public UnityEngine.AudioClip laserOn;

	public UnityEngine.AudioClip laserOff;

	public UnityEngine.AudioClip flashlightOn;

	public UnityEngine.AudioClip flashlightOff;

	public UnityEngine.AudioClip gunShot;

	public UnityEngine.AudioSource fireSound;

	public UnityEngine.AudioSource silencedSound;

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

	public UnityEngine.AudioClip safety;

	public UnityEngine.AudioClip hammerBack;

	public bool torchLightActive;

	public bool laserLightActive;

	public bool isSettingsMenu;

	public bool isAccessoriesMenu;

	public bool isSwiping;

	/// <summary>
	/// True for 0.2 scaled seconds after a shot, set by triggerHold; it blocks the fire button,
	/// shake fire, reloads and collider taps.
	/// </summary>
	public bool isFiring;

	/// <summary>
	/// Held by Reload for its whole duration and by ToggleSettings for one frame; while it is true,
	/// firing and opening the settings are refused.
	/// </summary>
	public bool isBusy;

	public bool userSliding;

	public bool triggerSliding;

	/// <summary>
	/// Whether a round sits in the chamber; racking the slide with ammo left sets it, and firing
	/// with ammo 0 clears it.
	/// </summary>
	public bool chambered;

	public bool unlimitedAmmo;

	public bool regularThumbstick;

	public bool triggerPulledBack;

	public bool silenced;

	public bool laserActive;

	public bool textureFiltered;

	/// <summary>
	/// Blocks slide and trigger dragging for 0.7 scaled seconds after a shot, so the drag code does
	/// not fight the fire animation.
	/// </summary>
	public bool slideHold;

	public bool movingToOtherSide;

	public bool viewNormal = true;

	/// <summary>
	/// Extra camera z offset that Update and Zoom add to the original camera position;
	/// ToggleOtherSide sets it to 1.72 mid-turn, then to 3.5 for the other side and to 0 for the
	/// normal side.
	/// </summary>
	public float viewDifferentOffset;

	/// <summary>
	/// Extra camera height used only during the other-side turn: 0.175 while turning, 0 once it has
	/// settled.
	/// </summary>
	public float viewHeightJumpOffset;

	public bool zooming;

	public bool zoomedIn;

	public bool zoomedOut;

	public bool isSlowMo;

	public bool slideOffsetCalc;

	public bool triggerOffsetCalc;

	/// <summary>
	/// Latches once per slide drag when the slide passes the cocking point, so the pull-back sound
	/// and the round ejection happen only once; the release handler reads it to decide whether to
	/// chamber.
	/// </summary>
	public bool hammerSoundHasTriggered;

	/// <summary>
	/// Set after the magazine is pulled out by Reload; the next reload tap or shake then seats the
	/// magazine through Bump instead of starting a new reload.
	/// </summary>
	public bool needsBump;

	/// <summary>
	/// Slide locked back after the last round; it selects the TopLock animation variants and is
	/// cleared by dragging the slide or by the slide release.
	/// </summary>
	public bool topLock;

	/// <summary>
	/// Rounds left in the magazine, 0 to 15; UpdateClip only has textures for that range.
	/// </summary>
	public int ammo = 15;

	public int zoomDirection;

	public int zoomPivot;

	/// <summary>
	/// Picks which of the six pooled shell objects the next ejection uses; it cycles 1 to 6.
	/// </summary>
	public int ejectShellReference = 1;

	public int ejectBulletReference = 1;

	/// <summary>
	/// World x of the ray hit when a slide drag began; later hits are measured from it.
	/// </summary>
	public float slideOffset;

	/// <summary>
	/// Slide x computed from the drag; Update compares it with -0.105 to detect cocking, and the
	/// release handler turns it into the volume of the let-go sound.
	/// </summary>
	public float slideCalc;

	/// <summary>
	/// Resting world x of the slide, captured by cacheReturnPosition; every slide reset snaps back
	/// to it.
	/// </summary>
	public float slideReturnPosition;

	public float triggerOffset;

	/// <summary>
	/// Trigger x computed from the drag; crossing below -0.046 fires once per press.
	/// </summary>
	public float triggerCalc;

	public float triggerReturnPosition;

	public float localTriggerReturnPosition;

	/// <summary>
	/// 1 at normal speed and 0.25 in slow motion. Waits are multiplied by it and lerp rates divided
	/// by it, so their real-time pace stays the same when Time.timeScale changes.
	/// </summary>
	public float slowMoFactor;

	public float inputAcceleration;

	/// <summary>
	/// Low-pass filtered accelerometer axes; FixedUpdate subtracts them from the raw reading to
	/// isolate sudden shakes.
	/// </summary>
	public float myAccelerometer1;

	public float myAccelerometer2;

	public float myAccelerometer3;

	/// <summary>
	/// Time of the last shake over the threshold; shakes less than 0.5 seconds later are ignored.
	/// </summary>
	public float lastTime;

	/// <summary>
	/// 0.31 while the slide is locked back, otherwise 0; SlideTouch subtracts it so that a drag
	/// starts from the locked-back position.
	/// </summary>
	public float topLockOffset;

	/// <summary>
	/// Delay between sprite frames in ShellSpin and BulletSpin, measured in scaled time.
	/// </summary>
	public float animationFrameTime = 0.016f;

	public UnityEngine.Vector3 originalCameraPosition;

	public HKP8CameraControl cameraControlScript;

	public AnimatedTextureUV newMuzzleAnimationScript;

	public bool decockerTouched;

	public float decockerTouchPosition;

	public bool decockerUp;

	public float decockerOffset;

	public float decockerRotation;

	public float lastDecockerRotation;

	public bool hammerTouched;

	public float hammerTouchPosition;

	/// <summary>
	/// Set when the hammer is thumbed back while the decocker is down, so that releasing the
	/// pointer lets the hammer fall through ReleaseHammer.
	/// </summary>
	public bool releaseHammerOnUp;

	public float speed = 5f;

	public UnityEngine.Vector3 swipeVector;

	public float deceleration = 0.8f;

	public UnityEngine.GameObject ejectShell1;

	public UnityEngine.GameObject ejectShell2;

	public UnityEngine.GameObject ejectShell3;

	public UnityEngine.GameObject ejectShell4;

	public UnityEngine.GameObject ejectShell5;

	public UnityEngine.GameObject ejectShell6;

	public UnityEngine.GameObject ejectBullet1;

	public UnityEngine.GameObject ejectBullet2;

	public UnityEngine.GameObject ejectBullet3;

	public UnityEngine.GameObject ejectBullet4;

	public UnityEngine.GameObject ejectBullet5;

	public UnityEngine.GameObject ejectBullet6;

	/// <summary>
	/// Pool of gunshot audio sources played in turn by Flash; ToggleSilencer rewrites its first
	/// four entries, so it needs at least four elements.
	/// </summary>
	public UnityEngine.AudioSource[] soundMaker;

	public UnityEngine.AudioSource[] shellSoundMaker;

	/// <summary>
	/// Index of the next soundMaker entry to play; Flash advances it and wraps it to 0 at the array
	/// length.
	/// </summary>
	private int soundEmitter;

	private int shellSoundEmitter;

	public virtual void Start()
	{
		// Every camera target in Update, Zoom and ReturnCamera is an offset from this captured
		// starting position.
		this.originalCameraPosition = this.mainCamera.transform.position;
		this.slowMoGUI.texture = this.fastMo2DTexture;
		this.ammo = 15;
		this.unlimitedAmmo = false;
		this.userSliding = false;
		this.triggerSliding = false;
		this.triggerPulledBack = false;
		// Must run while the slide, trigger and decocker are at rest, since these values become
		// the positions they snap back to.
		this.cacheReturnPosition();
		this.cameraTransform = this.mainCamera.transform;
		this.isSettingsMenu = false;
		this.settingsMenuGUI.enabled = false;
		this.slowMoGUI.enabled = false;
		this.unlimitedAmmoGUI.enabled = false;
		this.thumbstickControlGUI.enabled = false;
		// PlayerPrefs.GetFloat returns 0 for a missing key, so only a stored -1 selects inverted
		// control; anything else, including a first run, gives regular.
		if (UnityEngine.PlayerPrefs.GetFloat("thumbstickDirection") == -1f)
		{
			this.cameraControlScript.thumbstickDirection = -1f;
			this.thumbstickControlGUI.texture = this.invertedControlTexture;
			this.regularThumbstick = false;
		}
		else
		{
			this.cameraControlScript.thumbstickDirection = 1f;
			this.thumbstickControlGUI.texture = this.regularControlTexture;
			this.regularThumbstick = true;
		}
		this.animationFrameTime = 0.016f;
		// Parenting makes the muzzle flash and both lights follow the animated gun parts they are
		// attached to.
		this.newMuzzleFlash.transform.parent = this.gunFront.transform;
		this.laserLight.transform.parent = this.gunBody.transform;
		this.torchLight.transform.parent = this.gunBody.transform;
		// Clears any slow motion left over, so timeScale and slowMoFactor start out agreeing.
		UnityEngine.Time.timeScale = 1f;
		this.slowMoFactor = 1f;
	}

	public virtual void cacheReturnPosition()
	{
		// The slide is stored in world x, while the trigger keeps both a local x (used to reset
		// it) and a world x (used for drag math).
		this.slideReturnPosition = this.slide.transform.position.x;
		this.localTriggerReturnPosition = this.trigger.transform.localPosition.x;
		this.triggerReturnPosition = this.trigger.transform.position.x;
		this.lastDecockerRotation = this.decocker.transform.localEulerAngles.z;
	}

	public virtual void FixedUpdate()
	{
		// Exponential smoothing with weight 0.1 on the new sample; it tracks slow tilt so the
		// difference below keeps only sudden movement.
		this.myAccelerometer1 = UnityEngine.Input.acceleration.x * 0.1f + this.myAccelerometer1 * 0.9f;
		this.myAccelerometer2 = UnityEngine.Input.acceleration.y * 0.1f + this.myAccelerometer2 * 0.9f;
		this.myAccelerometer3 = UnityEngine.Input.acceleration.z * 0.1f + this.myAccelerometer3 * 0.9f;
		float deltaX = UnityEngine.Input.acceleration.x - this.myAccelerometer1;
		float deltaY = UnityEngine.Input.acceleration.y - this.myAccelerometer2;
		float deltaZ = UnityEngine.Input.acceleration.z - this.myAccelerometer3;
		// Example: filtered x of 0 and a jump to 3 on x alone make the filtered value 0.3, a delta
		// of 2.7 and a magnitude of 2.7, which passes 2.2.
		float shakeMagnitude = UnityEngine.Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
		if (shakeMagnitude >= 2.2f && UnityEngine.Time.time > this.lastTime + 0.5f)
		{
			// Only one branch can act per shake: with the magazine seated a shake fires, and while
			// the magazine is out (needsBump) it seats it instead.
			if (!this.needsBump && !this.isFiring && !this.isBusy)
			{
				this.FireFromButton();
			}
			if (this.needsBump)
			{
				this.needsBump = false;
				this.Bump();
			}
			// Updated on every strong shake, even if nothing happened, which debounces repeated
			// shakes.
			this.lastTime = UnityEngine.Time.time;
		}
	}

	public virtual void Update()
	{
		// Camera follow: zoomed in eases only z, zoomed out eases toward an x of 0.13 plus the
		// height offset, and the normal unsilenced view eases toward the bare offsets. Dividing
		// deltaTime by slowMoFactor undoes timeScale, for example 0.004 × 25 / 0.25 gives 0.4 per
		// frame in slow motion.
		if (this.zoomedIn)
		{
			if (this.mainCamera.transform.position.z != this.originalCameraPosition.z + this.viewDifferentOffset)
			{
				float cameraZ = UnityEngine.Mathf.Lerp(this.cameraTransform.position.z, this.originalCameraPosition.z + this.viewDifferentOffset, UnityEngine.Time.deltaTime * 25f / this.slowMoFactor);
				UnityEngine.Vector3 position = this.cameraTransform.position;
				position.z = cameraZ;
				this.cameraTransform.position = position;
			}
		}
		else if (this.zoomedOut)
		{
			if (this.mainCamera.transform.position != this.originalCameraPosition + new UnityEngine.Vector3(0.23f, 0f, this.viewDifferentOffset))
			{
				this.cameraTransform.position = UnityEngine.Vector3.Lerp(this.cameraTransform.position, this.originalCameraPosition + new UnityEngine.Vector3(0.13f, this.viewHeightJumpOffset, this.viewDifferentOffset), UnityEngine.Time.deltaTime * 25f / this.slowMoFactor);
			}
		}
		else if (!this.silenced && this.mainCamera.transform.position != this.originalCameraPosition + new UnityEngine.Vector3(0f, 0f, this.viewDifferentOffset))
		{
			this.cameraTransform.position = UnityEngine.Vector3.Lerp(this.cameraTransform.position, this.originalCameraPosition + new UnityEngine.Vector3(0f, this.viewHeightJumpOffset, this.viewDifferentOffset), UnityEngine.Time.deltaTime * 25f / this.slowMoFactor);
		}
		// The slide has been dragged past the cocking point: it cocks the hammer, snaps the slide
		// to the -0.109 limit that SlideTouch also uses, and, if a round was already chambered,
		// ejects it whole.
		if (this.userSliding && this.slideCalc < -0.105f && !this.hammerSoundHasTriggered)
		{
			this.isCocked = true;
			if (this.decockerUp)
			{
				this.gunBody.animation.Play("HammerBack");
			}
			UnityEngine.Vector3 slidePosition = this.slide.transform.position;
			slidePosition.x = -0.109f;
			this.slide.transform.position = slidePosition;
			this.audio.PlayOneShot(this.pullBack);
			this.hammerSoundHasTriggered = true;
			// The tutorial moves on to step 2 if there is ammo to chamber, or to step 4 if the
			// magazine is empty.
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
				this.StartCoroutine_Auto(this.EjectBullet());
			}
		}
		// Press routing depends on the menu state: gun view, accessories menu, or settings menu.
		if (UnityEngine.Input.GetMouseButtonDown(0) && this.firstTouch)
		{
			this.downX = (int)UnityEngine.Input.mousePosition.x;
			this.downY = (int)UnityEngine.Input.mousePosition.y;
			this.fingerPos = UnityEngine.Input.mousePosition;
			if (!this.isSettingsMenu)
			{
				this.CheckTutorial();
				this.CheckOtherSide();
				this.CheckZoom();
				// CheckSettings runs after the other gun-view checks; ToggleSettings sets
				// isSettingsMenu before its first yield, so the view changes within this same
				// frame.
				this.CheckSettings();
				this.CheckFireButton();
				this.CheckReloadButton();
				this.StartCoroutine_Auto(this.CheckColliders());
			}
			else if (this.isAccessoriesMenu)
			{
				this.CheckSilencer();
				this.CheckLaser();
				this.CheckSettings();
				this.CheckCloseSettings();
				this.CheckBackToGunSelection();
			}
			else
			{
				this.CheckSlowMo();
				this.CheckLimitedAmmo();
				this.CheckThumbstick();
				// CheckCloseSettings runs before CheckSettings; the close leaves isBusy true until
				// the next frame, so the same tap cannot reopen the menu.
				this.CheckCloseSettings();
				this.CheckSettings();
				this.CheckAccessories();
				this.CheckBackToGunSelection();
			}
		}
		if (UnityEngine.Input.GetMouseButtonUp(0))
		{
			if (this.firstTouch)
			{
				this.upX = (int)UnityEngine.Input.mousePosition.x;
				this.upY = (int)UnityEngine.Input.mousePosition.y;
				// Gives camera navigation back to the camera script; the Check* methods that
				// handled the press had turned it off.
				this.cameraControlScript.SetNavigate(true);
				this.GUIFireButton.texture = this.fireButtonInactiveGUI;
				if (!this.isSettingsMenu)
				{
					if (this.userSliding)
					{
						// Let-go volume grows with the pull distance up to 0.08. Example:
						// slideCalc -0.04 gives 0.04 / 0.08 = 0.5.
						float volume = -this.slideCalc;
						volume = UnityEngine.Mathf.Clamp(volume, 0f, 0.08f);
						volume /= 0.08f;
						this.userSliding = false;
						this.audio.PlayOneShot(this.letGo, volume);
						this.topLock = false;
						this.topLockOffset = 0f;
						// The drag passed the cocking point: with ammo it moves a round from the
						// magazine into the chamber, then the slide animates back.
						if (this.hammerSoundHasTriggered)
						{
							if (this.ammo == 0)
							{
								this.chambered = false;
							}
							if (this.ammo > 0)
							{
								this.chambered = true;
								this.ammo--;
								this.UpdateClip();
								if (this.decockerUp)
								{
									this.TutorialStep(3);
								}
								else
								{
									this.TutorialStep(6);
								}
							}
							this.StartCoroutine_Auto(this.ReturnSlide());
							this.hammerSoundHasTriggered = false;
						}
						else
						{
							// The drag stopped short of cocking: the slide snaps back at once, and
							// the colliders that SlideTouch turned off are turned on again.
							this.hammerSoundHasTriggered = false;
							this.slideOffsetCalc = false;
							UnityEngine.Vector3 position = this.slide.transform.position;
							position.x = this.slideReturnPosition;
							this.slide.transform.position = position;
							this.decockerControlCollider.active = true;
							this.hammerControlCollider.active = true;
						}
					}
					// Resets every per-press latch, so the next press can pull the trigger, touch
					// the hammer or touch the decocker again.
					this.triggerOffsetCalc = false;
					this.triggerPulledBack = false;
					this.decockerTouched = false;
					this.hammerTouched = false;
					this.lastDecockerRotation = this.decocker.transform.localEulerAngles.z;
					if (this.releaseHammerOnUp)
					{
						this.StartCoroutine_Auto(this.ReleaseHammer());
					}
					UnityEngine.Vector3 triggerPosition = this.trigger.transform.localPosition;
					triggerPosition.x = this.localTriggerReturnPosition;
					this.trigger.transform.localPosition = triggerPosition;
				}
			}
			else
			{
				// The first release only arms input; it is not handled as a tap.
				this.firstTouch = true;
			}
		}
		if (UnityEngine.Input.GetMouseButton(0) && this.firstTouch)
		{
			this.mouseX = (int)UnityEngine.Input.mousePosition.x;
			this.mouseY = (int)UnityEngine.Input.mousePosition.y;
			// slideHold stops drags for a short time after each shot.
			if (!this.isSettingsMenu && !this.slideHold)
			{
				this.SlideTouch();
			}
		}
	}

	public virtual IEnumerator ReturnSlide()
	{
		this.slideOffsetCalc = false;
		this.gunBody.animation.Play("SlideReturn");
		// Scaling the wait by slowMoFactor keeps it at 0.1 real seconds: in slow motion 0.025
		// scaled seconds pass in 0.1 real seconds.
		yield return new UnityEngine.WaitForSeconds(0.1f * this.slowMoFactor);
		UnityEngine.Vector3 position = this.slide.transform.position;
		position.x = this.slideReturnPosition;
		this.slide.transform.position = position;
		// Turns back on the decocker and hammer colliders that SlideTouch turned off, so they can
		// be hit again.
		this.decockerControlCollider.active = true;
		this.hammerControlCollider.active = true;
		yield break;
	}

	public virtual void CheckBackToGunSelection()
	{
		if (this.GUIControlSelectGun.guiTexture.HitTest(this.fingerPos))
		{
			// The next scene starts at normal speed; the level to open is passed through
			// PlayerPrefs to the "Loading" scene.
			UnityEngine.Time.timeScale = 1f;
			UnityEngine.PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			this.audio.PlayOneShot(this.menuSound1);
			UnityEngine.Application.LoadLevel("Loading");
		}
	}

	public virtual void CheckZoom()
	{
		if (this.GUIZoomButton.guiTexture.HitTest(this.fingerPos))
		{
			// The zooming flag stops a second tap from starting another transition while one is
			// still running.
			if (!this.zooming)
			{
				this.StartCoroutine_Auto(this.Zoom());
				this.cameraControlScript.SetNavigate(false);
			}
		}
	}

	public virtual IEnumerator Zoom()
	{
		// Three-way toggle: zoomed out goes to normal, zoomed in goes to normal (or to zoomed out
		// when silenced), and normal goes to zoomed in.
		if (this.zoomedOut)
		{
			this.zooming = true;
			this.zoomedOut = false;
			this.cameraControlScript.zoomedOut = false;
			this.GUIZoomButton.texture = this.zoomButtonInactiveGUI;
			if (this.silenced)
			{
				this.cameraControlScript.moveTouchPad.StartCoroutine_Auto(this.cameraControlScript.moveTouchPad.FlashGUI());
			}
			// Steps the field of view 27.75, 26.75 … 19.75 (nine frames), then sets it to exactly
			// 18.25, the normal value.
			float fov = 27.75f;
			while (fov > 19f)
			{
				this.mainCamera.fieldOfView = fov;
				this.cameraTransform.position = UnityEngine.Vector3.Lerp(this.cameraTransform.position, this.originalCameraPosition + new UnityEngine.Vector3(0f, 0f, this.viewDifferentOffset), UnityEngine.Time.deltaTime * 25f / this.slowMoFactor);
				yield return new UnityEngine.WaitForSeconds(0.016f * this.slowMoFactor);
				fov -= 1f;
			}
			this.mainCamera.fieldOfView = 18.25f;
			this.zooming = false;
		}
		else if (this.zoomedIn)
		{
			if (this.silenced)
			{
				this.zooming = true;
				this.zoomedIn = false;
				this.zoomedOut = true;
				this.cameraControlScript.zoomedIn = false;
				this.cameraControlScript.zoomedOut = true;
				this.cameraControlScript.moveTouchPad.StartCoroutine_Auto(this.cameraControlScript.moveTouchPad.HideGUI());
				// Steps 9 … 26 and then settles on 27.75, the zoomed-out field of view.
				for (float fov = 9f; fov < 27f; fov += 1f)
				{
					this.mainCamera.fieldOfView = fov;
					yield return new UnityEngine.WaitForSeconds(0.016f * this.slowMoFactor);
				}
				this.GUIZoomButton.texture = this.zoomButtonInactiveGUI;
				this.mainCamera.fieldOfView = 27.75f;
				this.zooming = false;
			}
			else
			{
				this.zooming = true;
				this.zoomedIn = false;
				this.cameraControlScript.zoomedIn = false;
				this.cameraControlScript.moveTouchPad.StartCoroutine_Auto(this.cameraControlScript.moveTouchPad.HideGUI());
				this.GUIZoomButton.texture = this.zoomButtonInactiveGUI;
				for (float fov = 9f; fov < 18f; fov += 1f)
				{
					this.mainCamera.fieldOfView = fov;
					yield return new UnityEngine.WaitForSeconds(0.016f * this.slowMoFactor);
				}
				this.mainCamera.fieldOfView = 18.25f;
				this.zooming = false;
			}
		}
		else
		{
			// The tutorial overlay is turned off before zooming in.
			if (this.isTutorialOn)
			{
				this.ToggleTutorialObjects();
			}
			this.zooming = true;
			this.zoomedIn = true;
			this.cameraControlScript.zoomedIn = true;
			this.cameraControlScript.moveTouchPad.StartCoroutine_Auto(this.cameraControlScript.moveTouchPad.FlashGUI());
			this.GUIZoomButton.texture = this.zoomButtonActiveGUI;
			// Steps 18.2 … 10.2 (nine frames), then sets the zoomed-in field of view of 9.175.
			for (float fov = 18.2f; fov > 10f; fov -= 1f)
			{
				this.mainCamera.fieldOfView = fov;
				this.cameraTransform.position = UnityEngine.Vector3.Lerp(this.cameraTransform.position, this.originalCameraPosition + new UnityEngine.Vector3(-0.0537082f, 0.0449276f, this.viewDifferentOffset), UnityEngine.Time.deltaTime * 25f);
				yield return new UnityEngine.WaitForSeconds(0.016f * this.slowMoFactor);
			}
			this.mainCamera.fieldOfView = 9.175f;
			this.zooming = false;
		}
		yield break;
	}

	public virtual IEnumerator SilencerZoom()
	{
		// Moves from the normal view straight to zoomed out; ToggleSilencer uses it when a
		// silencer is attached.
		this.zooming = true;
		this.zoomedIn = false;
		this.zoomedOut = true;
		this.cameraControlScript.zoomedIn = false;
		this.cameraControlScript.zoomedOut = true;
		this.cameraControlScript.moveTouchPad.StartCoroutine_Auto(this.cameraControlScript.moveTouchPad.HideGUI());
		for (float i = 18.25f; i < 27f; i += 1f)
		{
			this.mainCamera.fieldOfView = i;
			// The x of 0.13 matches the zoomed-out target in Update, which takes over once this
			// finishes.
			this.cameraTransform.position = UnityEngine.Vector3.Lerp(this.cameraTransform.position, this.originalCameraPosition + new UnityEngine.Vector3(0.13f, 0f, this.viewDifferentOffset), UnityEngine.Time.deltaTime * 25f);
			yield return new UnityEngine.WaitForSeconds(0.016f * this.slowMoFactor);
		}
		this.mainCamera.fieldOfView = 25f;
		this.zooming = false;
		yield break;
	}

	public virtual void CheckSlowMo()
	{
		if (this.slowMoGUI.guiTexture.HitTest(this.fingerPos))
		{
			this.SlowMo();
			this.cameraControlScript.SetNavigate(false);
		}
	}

	public virtual void SlowMo()
	{
		// Toggles between normal speed and quarter speed. The same factor is passed to the
		// camera's touch pad and the muzzle animation so that they stay in step.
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
			// In scaled time, slow motion uses 0.008 per frame, which is 0.032 real seconds at
			// timeScale 0.25, against 0.020 at normal speed; spinning shells therefore play more
			// slowly in real time.
			this.animationFrameTime = 0.020f;
		}
		else
		{
			this.audio.PlayOneShot(this.menuSound2);
			this.isSlowMo = true;
			this.newMuzzleAnimationScript.isSlowMo = true;
			this.cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			this.slowMoGUI.texture = this.slowMo2DTexture;
			UnityEngine.Time.timeScale = 0.25f;
			this.slowMoFactor = 0.25f;
			this.audio.pitch = 0.75f;
			this.cameraControlScript.speed = 2f;
			this.animationFrameTime = 0.008f;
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
			// Turning unlimited ammo on refills the magazine to 15; UpdateClip then keeps it from
			// running out.
			this.ammo = 15;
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

	public virtual void SetThumbstick()
	{
		if (this.regularThumbstick)
		{
			this.audio.PlayOneShot(this.menuSound1);
			this.regularThumbstick = false;
			// The stored value is read back by Start in later sessions.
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

	public virtual void CheckAccessories()
	{
		if (this.GUIControlAccessoriesTab.guiTexture.HitTest(this.fingerPos))
		{
			this.ChooseAccessories();
			this.cameraControlScript.SetNavigate(false);
		}
	}

	public virtual void ChooseAccessories()
	{
		// isSettingsMenu stays true, and this flag sends later presses in Update to the
		// accessories branch.
		this.isAccessoriesMenu = true;
		this.audio.PlayOneShot(this.menuSound2);
		this.settingsMenuGUI.enabled = false;
		this.slowMoGUI.enabled = false;
		this.unlimitedAmmoGUI.enabled = false;
		this.thumbstickControlGUI.enabled = false;
		this.accessoriesMenuGUI.enabled = true;
		this.silencerAttachedGUI.enabled = true;
		this.laserAttachedGUI.enabled = true;
	}

	public virtual void CheckLaser()
	{
		if (this.laserAttachedGUI.guiTexture.HitTest(this.fingerPos))
		{
			this.ToggleLaser();
		}
	}

	public virtual void ToggleLaser()
	{
		// laserActive means the light attachment is mounted. Removing it hides its beam and torch
		// renderers and the model on whichever side is shown; CheckColliders lets the torch and
		// laser controls work only while it is mounted.
		if (this.laserActive)
		{
			this.laserActive = false;
			this.audio.PlayOneShot(this.menuSound1);
			this.laserAttachedGUI.texture = this.laserDetachedTexture;
			this.torchLight.renderer.enabled = false;
			this.laserLight.renderer.enabled = false;
			if (this.viewNormal)
			{
				this.flashlight1.renderer.enabled = false;
				this.flashlight2.renderer.enabled = false;
			}
			else
			{
				this.flashlightOS1.renderer.enabled = false;
				this.flashlightOS2.renderer.enabled = false;
			}
		}
		else
		{
			this.laserActive = true;
			this.audio.PlayOneShot(this.menuSound1);
			this.laserAttachedGUI.texture = this.laserAttachedTexture;
			if (this.viewNormal)
			{
				this.flashlight1.renderer.enabled = true;
				this.flashlight2.renderer.enabled = true;
			}
			else
			{
				this.flashlightOS1.renderer.enabled = true;
				this.flashlightOS2.renderer.enabled = true;
			}
		}
	}

	public virtual void CheckSilencer()
	{
		if (this.silencerAttachedGUI.guiTexture.HitTest(this.fingerPos))
		{
			this.ToggleSilencer();
			this.cameraControlScript.SetNavigate(false);
		}
	}

	public virtual void ToggleSilencer()
	{
		// Swapping the first four soundMaker entries changes the sound of every later shot.
		if (this.silenced)
		{
			this.silenced = false;
			this.cameraControlScript.silenced = false;
			this.audio.PlayOneShot(this.menuSound1);
			this.silencerAttachedGUI.texture = this.silencerDetachedTexture;
			if (this.viewNormal)
			{
				this.silencer.renderer.enabled = false;
			}
			else
			{
				this.silencerOS.renderer.enabled = false;
			}
			this.soundMaker[0] = this.fireSound;
			this.soundMaker[1] = this.fireSound;
			this.soundMaker[2] = this.fireSound;
			this.soundMaker[3] = this.fireSound;
			// Removing the silencer: from the normal view the camera eases home, and from zoomed
			// out Zoom returns to normal.
			if (!this.zoomedIn && !this.zoomedOut)
			{
				this.cameraControlScript.moveTouchPad.StartCoroutine_Auto(this.cameraControlScript.moveTouchPad.HideGUI());
				this.StartCoroutine_Auto(this.ReturnCamera());
			}
			if (this.zoomedOut)
			{
				this.StartCoroutine_Auto(this.Zoom());
			}
		}
		else
		{
			this.silenced = true;
			this.cameraControlScript.silenced = true;
			this.audio.PlayOneShot(this.menuSound2);
			this.silencerAttachedGUI.texture = this.silencerAttachedTexture;
			this.soundMaker[0] = this.silencedSound;
			this.soundMaker[1] = this.silencedSound;
			this.soundMaker[2] = this.silencedSound;
			this.soundMaker[3] = this.silencedSound;
			if (this.viewNormal)
			{
				this.silencer.renderer.enabled = true;
			}
			else
			{
				this.silencerOS.renderer.enabled = true;
			}
			// Attaching the silencer moves the camera to the zoomed-out view, either from normal
			// through SilencerZoom or from zoomed in through Zoom.
			if (!this.zoomedIn && !this.zoomedOut)
			{
				this.StartCoroutine_Auto(this.SilencerZoom());
			}
			if (this.zoomedIn)
			{
				this.StartCoroutine_Auto(this.Zoom());
			}
		}
	}

	public virtual void ToggleLaserLight()
	{
		if (this.laserLightActive)
		{
			this.laserLightActive = false;
			this.laserLight.renderer.enabled = false;
			this.audio.PlayOneShot(this.laserOff);
		}
		else
		{
			this.laserLightActive = true;
			this.laserLight.renderer.enabled = true;
			this.audio.PlayOneShot(this.laserOn);
		}
	}

	public virtual void ToggleTorchLight()
	{
		if (this.torchLightActive)
		{
			this.torchLightActive = false;
			this.torchLight.renderer.enabled = false;
			this.audio.PlayOneShot(this.flashlightOff);
		}
		else
		{
			this.torchLightActive = true;
			this.torchLight.renderer.enabled = true;
			this.audio.PlayOneShot(this.flashlightOn);
		}
	}

	public virtual IEnumerator ReturnCamera()
	{
		// 31 eased steps toward the original camera position, each about 0.016 real seconds apart.
		for (int i = 1; i < 32; i++)
		{
			this.cameraTransform.position = UnityEngine.Vector3.Lerp(this.cameraTransform.position, this.originalCameraPosition, UnityEngine.Time.deltaTime * 25f);
			yield return new UnityEngine.WaitForSeconds(0.016f * this.slowMoFactor);
		}
		yield break;
	}

	public virtual void CheckOtherSide()
	{
		// movingToOtherSide stops a new turn from starting while one is still running.
		if (this.otherSideGUI.guiTexture.HitTest(this.fingerPos) && !this.movingToOtherSide)
		{
			this.StartCoroutine_Auto(this.ToggleOtherSide());
		}
	}

	public virtual IEnumerator ToggleOtherSide()
	{
		this.movingToOtherSide = true;
		// Two-phase turn. First the intermediate offsets are set, which Update eases the camera
		// toward. After 0.25 real seconds the renderers swap, the camera yaw flips, and the final
		// offset is applied.
		if (this.viewNormal)
		{
			this.viewNormal = false;
			this.viewDifferentOffset = 1.72f;
			this.viewHeightJumpOffset = 0.175f;
			yield return new UnityEngine.WaitForSeconds(0.25f * this.slowMoFactor);
			this.gunBack.renderer.enabled = true;
			if (this.needsBump)
			{
				this.clipIndicator.texture = this.ammoBumpReverse;
			}
			this.gunFront.renderer.enabled = false;
			this.slideRelease.renderer.enabled = true;
			this.decocker.renderer.enabled = true;
			if (this.silenced)
			{
				this.silencer.renderer.enabled = false;
				this.silencerOS.renderer.enabled = true;
			}
			if (this.laserActive)
			{
				this.flashlight1.renderer.enabled = false;
				this.flashlight2.renderer.enabled = false;
				this.flashlightOS1.renderer.enabled = true;
				this.flashlightOS2.renderer.enabled = true;
			}
			// A negative x scale mirrors the clip indicator for the reversed view.
			this.clipIndicator.transform.localScale = new UnityEngine.Vector3(-0.39f, 0f, 1f);
			if (this.isTutorialOn)
			{
				this.TutorialStep(this.tutorialStep);
			}
			UnityEngine.Vector3 angles = this.mainCamera.transform.localEulerAngles;
			angles.y = 180;
			this.mainCamera.transform.localEulerAngles = angles;
			this.viewDifferentOffset = 3.5f;
			this.viewHeightJumpOffset = 0f;
			// This wait is not scaled by slowMoFactor, so in slow motion it lasts 0.8 real
			// seconds.
			yield return new UnityEngine.WaitForSeconds(0.2f);
			this.movingToOtherSide = false;
		}
		else
		{
			this.viewNormal = true;
			this.viewDifferentOffset = 1.72f;
			this.viewHeightJumpOffset = 0.175f;
			yield return new UnityEngine.WaitForSeconds(0.25f * this.slowMoFactor);
			this.gunBack.renderer.enabled = false;
			if (this.silenced)
			{
				this.silencer.renderer.enabled = true;
				this.silencerOS.renderer.enabled = false;
			}
			if (this.laserActive)
			{
				this.flashlight1.renderer.enabled = true;
				this.flashlight2.renderer.enabled = true;
				this.flashlightOS1.renderer.enabled = false;
				this.flashlightOS2.renderer.enabled = false;
			}
			if (this.needsBump)
			{
				this.clipIndicator.texture = this.ammoBump;
			}
			this.gunFront.renderer.enabled = true;
			this.slideRelease.renderer.enabled = false;
			this.decocker.renderer.enabled = false;
			if (this.isTutorialOn)
			{
				this.TutorialStep(this.tutorialStep);
			}
			this.clipIndicator.transform.localScale = new UnityEngine.Vector3(0f, 0f, 1f);
			UnityEngine.Vector3 angles = this.mainCamera.transform.localEulerAngles;
			angles.y = 0;
			this.mainCamera.transform.localEulerAngles = angles;
			this.viewDifferentOffset = 0f;
			this.viewHeightJumpOffset = 0f;
			yield return new UnityEngine.WaitForSeconds(0.2f);
			this.movingToOtherSide = false;
		}
		yield break;
	}

	public virtual void CheckSettings()
	{
		// Outside the accessories menu the settings button only opens the menu. Inside it, the
		// settings tab asks ToggleSettings to switch panels.
		if (!this.isAccessoriesMenu)
		{
			if (this.GUISettingsButton.guiTexture.HitTest(this.fingerPos))
			{
				if (!this.isSettingsMenu && !this.isBusy)
				{
					this.StartCoroutine_Auto(this.ToggleSettings());
				}
			}
		}
		else if (this.GUIControlSettingsTab.guiTexture.HitTest(this.fingerPos))
		{
			this.backToSettings = true;
			this.StartCoroutine_Auto(this.ToggleSettings());
		}
	}

	public virtual IEnumerator ToggleSettings()
	{
		this.isBusy = true;
		// Four cases: open settings from the gun view, switch from accessories back to settings,
		// close from accessories, and close from settings.
		if (!this.isSettingsMenu)
		{
			this.audio.PlayOneShot(this.menuSound2);
			this.isSettingsMenu = true;
			this.isAccessoriesMenu = false;
			this.laserAttachedGUI.enabled = false;
			this.silencerAttachedGUI.enabled = false;
			this.GUISettingsButton.texture = this.settingsButtonActiveGUI;
			this.settingsMenuGUI.enabled = true;
			this.accessoriesMenuGUI.enabled = false;
			this.slowMoGUI.enabled = true;
			this.unlimitedAmmoGUI.enabled = true;
			this.thumbstickControlGUI.enabled = true;
			this.otherSideGUI.enabled = false;
			this.topMenuGUI.enabled = true;
			if (this.isTutorialOn)
			{
				this.ToggleTutorialObjects();
			}
		}
		else if (this.isAccessoriesMenu && this.backToSettings)
		{
			this.audio.PlayOneShot(this.menuSound2);
			this.isSettingsMenu = true;
			this.isAccessoriesMenu = false;
			this.laserAttachedGUI.enabled = false;
			this.silencerAttachedGUI.enabled = false;
			this.GUISettingsButton.texture = this.settingsButtonActiveGUI;
			this.settingsMenuGUI.enabled = true;
			this.accessoriesMenuGUI.enabled = false;
			this.slowMoGUI.enabled = true;
			this.unlimitedAmmoGUI.enabled = true;
			this.thumbstickControlGUI.enabled = true;
			this.otherSideGUI.enabled = false;
			this.topMenuGUI.enabled = true;
			this.backToSettings = false;
			if (this.isTutorialOn)
			{
				this.ToggleTutorialObjects();
			}
		}
		else if (this.isAccessoriesMenu && !this.backToSettings)
		{
			this.audio.PlayOneShot(this.menuSound1);
			this.isSettingsMenu = false;
			this.isAccessoriesMenu = false;
			this.accessoriesMenuGUI.enabled = false;
			this.laserAttachedGUI.enabled = false;
			this.silencerAttachedGUI.enabled = false;
			this.isSettingsMenu = false;
			this.GUISettingsButton.texture = this.settingsButtonInactiveGUI;
			this.settingsMenuGUI.enabled = false;
			this.slowMoGUI.enabled = false;
			this.unlimitedAmmoGUI.enabled = false;
			this.thumbstickControlGUI.enabled = false;
			this.otherSideGUI.enabled = true;
			this.topMenuGUI.enabled = false;
		}
		else
		{
			this.audio.PlayOneShot(this.menuSound1);
			this.isSettingsMenu = false;
			this.GUISettingsButton.texture = this.settingsButtonInactiveGUI;
			this.settingsMenuGUI.enabled = false;
			this.slowMoGUI.enabled = false;
			this.unlimitedAmmoGUI.enabled = false;
			this.thumbstickControlGUI.enabled = false;
			this.otherSideGUI.enabled = true;
			this.topMenuGUI.enabled = false;
		}
		// isBusy stays true for one frame so that other checks in the same press cannot undo this
		// toggle.
		yield return null;
		this.isBusy = false;
		yield break;
	}

	public virtual void CheckCloseSettings()
	{
		// Closes the menu on a tap outside the settings panel (except on the gun-select button) or
		// on the close button.
		if ((!this.settingsMenuGUI.guiTexture.HitTest(this.fingerPos) && this.isSettingsMenu && !this.GUIControlSelectGun.guiTexture.HitTest(this.fingerPos)) || this.GUIControlCloseMenu.guiTexture.HitTest(this.fingerPos))
		{
			this.StartCoroutine_Auto(this.ToggleSettings());
		}
	}

	public virtual void CheckTutorial()
	{
		if (this.GUITutorialButton.guiTexture.HitTest(this.fingerPos))
		{
			this.ToggleTutorialObjects();
		}
	}

	public virtual void ToggleTutorialObjects()
	{
		// Turning the tutorial on restores normal speed and leaves the zoomed-in view. When
		// silenced and zoomed out, it removes the silencer, which zooms back to normal.
		if (!this.isTutorialOn)
		{
			if (this.isSlowMo)
			{
				this.SlowMo();
			}
			this.GUITutorialButton.texture = this.tutorialButtonActiveGUI;
			this.isTutorialOn = true;
			this.tutorialText.enabled = true;
			if (!this.silenced)
			{
				if (this.zoomedIn)
				{
					this.StartCoroutine_Auto(this.Zoom());
				}
			}
			else if (this.zoomedOut)
			{
				this.ToggleSilencer();
			}
			else if (this.zoomedIn)
			{
				this.StartCoroutine_Auto(this.Zoom());
			}
			this.TutorialStep(this.tutorialStep);
		}
		else
		{
			this.isTutorialOn = false;
			this.tutorialText.enabled = false;
			this.TutorialArrow.enabled = false;
			this.GUITutorialButton.texture = this.tutorialButtonInactiveGUI;
			// The arrow's x is reset so that the next step 1 starts it from the middle.
			UnityEngine.Vector3 position = this.TutorialArrow.transform.position;
			position.x = 0.5f;
			this.TutorialArrow.transform.position = position;
			this.TutorialTrigger.enabled = false;
			this.TutorialSafety.enabled = false;
		}
	}

	public virtual IEnumerator AnimateArrow()
	{
		this.TutorialArrow.enabled = true;
		UnityEngine.Transform arrowTransform = this.TutorialArrow.transform;
		// Runs only while step 1 is active, easing the arrow toward arrowDestination; it ends by
		// itself once the step changes.
		while (this.tutorialStep == 1 && this.isTutorialOn)
		{
			float arrowX = UnityEngine.Mathf.Lerp(arrowTransform.position.x, this.arrowDestination, UnityEngine.Time.deltaTime * 4f / this.slowMoFactor);
			UnityEngine.Vector3 position = arrowTransform.position;
			position.x = arrowX;
			arrowTransform.position = position;
			yield return new UnityEngine.WaitForSeconds(0.016f);
		}
		yield break;
	}

	public virtual void CheckFireButton()
	{
		if (this.GUIFireButton.guiTexture.HitTest(this.fingerPos))
		{
			if (!this.isBusy && !this.isFiring)
			{
				this.FireFromButton();
				this.cameraControlScript.SetNavigate(false);
			}
			// The button shows as pressed even when a shot is refused; the pointer release resets
			// it.
			this.GUIFireButton.texture = this.fireButtonActiveGUI;
		}
	}

	public virtual void FireFromButton()
	{
		if (!this.isBusy)
		{
			if (this.chambered && this.safetyOff)
			{
				// PrepFireGun runs up to its first yield at once, so a cocked gun calls FireGun
				// with the count from before the decrement below. Example: with one round left,
				// FireGun sees 1 and plays a normal shot, then ammo becomes 0; the next shot sees
				// 0, locks the slide back and unchambers.
				this.StartCoroutine_Auto(this.PrepFireGun());
				if (this.ammo == 0)
				{
					this.chambered = false;
				}
				if (this.ammo > 0)
				{
					this.ammo--;
					this.UpdateClip();
				}
				// With unlimited ammo and the magazine out, the chamber empties after each shot.
				if (this.unlimitedAmmo && this.needsBump)
				{
					this.chambered = false;
				}
				this.StartCoroutine_Auto(this.triggerHold());
			}
			else
			{
				// An empty or safe gun only clicks, and FireEmpty moves the hammer.
				this.audio.PlayOneShot(this.emptyClick);
				this.StartCoroutine_Auto(this.FireEmpty());
			}
		}
	}

	public virtual void CheckReloadButton()
	{
		if (this.GUIControlReload.guiTexture.HitTest(this.fingerPos))
		{
			// A pulled magazine is seated first; only a gun with its magazine seated starts a new
			// reload.
			if (this.needsBump)
			{
				this.needsBump = false;
				this.Bump();
			}
			else
			{
				this.cameraControlScript.SetNavigate(false);
				this.StartCoroutine_Auto(this.Reload());
			}
		}
	}

	/// <summary>
	/// The ammo count is cleared after the busy check, so a reload tapped during a busy or firing
	/// moment keeps the count and plays no reload.
	/// </summary>
	public virtual IEnumerator Reload()
	{
		if (!this.isBusy && !this.isFiring)
		{
			this.ammo = 0;
			this.isBusy = true;
			// The top-lock variant is used when the slide is locked back.
			if (!this.topLock)
			{
				this.gunBody.animation.Rewind("Reload");
				this.gunBody.animation.Play("Reload");
			}
			else
			{
				this.gunBody.animation.Rewind("ReloadTopLock");
				this.gunBody.animation.Play("ReloadTopLock");
			}
			this.audio.PlayOneShot(this.reload1);
			// The two waits give one scaled second between pulling the magazine and the second
			// sound.
			yield return new UnityEngine.WaitForSeconds(0.5f);
			yield return new UnityEngine.WaitForSeconds(0.5f);
			this.audio.PlayOneShot(this.reload2);
			// The indicator shows the pulled-magazine texture, mirrored for the other side.
			if (this.viewNormal)
			{
				this.clipIndicator.texture = this.ammoBump;
			}
			else
			{
				this.clipIndicator.texture = this.ammoBumpReverse;
			}
			this.isBusy = false;
			this.needsBump = true;
			this.TutorialStep(5);
		}
		yield break;
	}

	public virtual void Bump()
	{
		// Seating the magazine always refills it to 15.
		this.ammo = 15;
		this.audio.PlayOneShot(this.reload3);
		this.UpdateClip();
		if (!this.topLock)
		{
			this.gunBody.animation.Rewind("Bump");
			this.gunBody.animation.Play("Bump");
		}
		else
		{
			this.gunBody.animation.Rewind("BumpTopLock");
			this.gunBody.animation.Play("BumpTopLock");
		}
		// The tutorial asks for the slide to be racked if nothing is chambered; otherwise it moves
		// to the firing step.
		if (!this.chambered)
		{
			this.TutorialStep(1);
		}
		else
		{
			this.TutorialStep(3);
		}
	}

	public virtual IEnumerator CheckColliders()
	{
		if (!this.isFiring)
		{
			UnityEngine.Ray ray = UnityEngine.Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);
			UnityEngine.RaycastHit hit = default(UnityEngine.RaycastHit);
			// Raycasts up to 5 units from the press point and acts on the collider's name; one
			// press can match at most one name.
			if (UnityEngine.Physics.Raycast(ray, out hit, 5f))
			{
				UnityEngine.Transform objecthit = hit.transform as UnityEngine.Transform;
				// The decocker control works only from the other side and not during a turn.
				if (hit.collider.name == "DecockerControl" && !this.movingToOtherSide && !this.viewNormal)
				{
					int state = this.safeState;
					if (state != 1)
					{
						if (state != 2)
						{
							if (state == 3)
							{
								// State 3: decocks, drops the hammer if it was cocked, lets the
								// lever return up, and resets the cycle to 1.
								this.gunBody.animation.Play("DecockDown");
								if (this.isCocked)
								{
									this.isCocked = false;
									this.audio.PlayOneShot(this.safety);
									yield return new UnityEngine.WaitForSeconds(0.1f);
									this.gunBody.animation.Play("HammerForward");
								}
								yield return new UnityEngine.WaitForSeconds(0.1f);
								this.audio.PlayOneShot(this.safety);
								this.gunBody.animation.Play("DecockUp");
								if (this.chambered)
								{
									this.TutorialStep(6);
								}
								else
								{
									this.TutorialStep(1);
								}
								this.safeState = 1;
							}
						}
						else
						{
							this.safetyOff = true;
							this.gunBody.animation.Play("Full");
							this.audio.PlayOneShot(this.safety);
							this.safeState = 3;
						}
					}
					else
					{
						this.safetyOff = false;
						this.gunBody.animation.Play("Safe");
						this.audio.PlayOneShot(this.safety);
						this.safeState = 2;
					}
				}
				// When zoomed in, the trigger is dragged through SlideTouch instead; this tap path
				// uses the same fire sequence as FireFromButton.
				if (hit.collider.name == "TriggerControl" && !this.zoomedIn)
				{
					this.cameraControlScript.SetNavigate(false);
					if (!this.isBusy)
					{
						if (this.chambered && this.safetyOff)
						{
							this.StartCoroutine_Auto(this.PrepFireGun());
							if (this.ammo == 0)
							{
								this.chambered = false;
							}
							if (this.ammo > 0)
							{
								this.ammo--;
								this.UpdateClip();
							}
							if (this.unlimitedAmmo && this.needsBump)
							{
								this.chambered = false;
							}
							this.StartCoroutine_Auto(this.triggerHold());
						}
						else
						{
							this.audio.PlayOneShot(this.emptyClick);
							this.StartCoroutine_Auto(this.FireEmpty());
						}
					}
				}
				if (hit.collider.name == "SlideReleaseControl")
				{
					// Only acts while the slide is locked back: it chambers a round if the
					// magazine has one, lowers the lever and snaps the slide home cocked.
					if (this.topLock)
					{
						if (this.ammo > 0)
						{
							this.chambered = true;
						}
						this.hammerSoundHasTriggered = true;
						this.isCocked = true;
						UnityEngine.Vector3 angles = this.slideRelease.transform.localEulerAngles;
						angles.z = 0;
						this.slideRelease.transform.localEulerAngles = angles;
						this.topLock = false;
						this.topLockOffset = 0f;
						this.audio.PlayOneShot(this.letGo);
						this.gunBody.animation.Play("HammerBack");
						UnityEngine.Vector3 position = this.slide.transform.position;
						position.x = this.slideReturnPosition;
						this.slide.transform.position = position;
						this.decockerControlCollider.active = true;
						this.hammerControlCollider.active = true;
					}
				}
				if (hit.collider.name == "MagReleaseControl")
				{
					this.StartCoroutine_Auto(this.Reload());
				}
				if (hit.collider.name == "TorchControl")
				{
					if (this.laserActive)
					{
						this.ToggleTorchLight();
					}
				}
				if (hit.collider.name == "LaserControl")
				{
					if (this.laserActive)
					{
						this.ToggleLaserLight();
					}
				}
			}
		}
		yield break;
	}

	public virtual IEnumerator PrepFireGun()
	{
		// Double action: the hammer goes back, and one frame later the gun fires. The caller has
		// already decremented ammo by then, so the pre-shot count is put back for FireGun, and the
		// current count is restored afterward. Example: 5 drops to 4 in the caller, FireGun sees
		// 5, and ammo ends at 4.
		if (!this.isCocked)
		{
			int ammoAtPull = this.ammo;
			this.gunBody.animation.Play("HammerBack");
			yield return null;
			int ammoNow = this.ammo;
			this.ammo = ammoAtPull;
			this.gunBody.animation.Play("HammerForward");
			this.FireGun();
			this.ammo = ammoNow;
			yield break;
		}
		this.gunBody.animation.Play("HammerForward");
		this.FireGun();
		yield break;
	}

	public virtual void FireGun()
	{
		// The first shot of a tutorial round fades out the trigger hint.
		if (this.isTutorialOn && !this.firstBulletFired)
		{
			this.firstBulletFired = true;
			this.StartCoroutine_Auto(this.TriggerFade());
		}
		// Checked against the count from before the caller's decrement, so ammo 0 here means this
		// was the last round and the slide locks back.
		if (this.ammo == 0)
		{
			this.gunBody.animation.Rewind("FireTopLock");
			this.gunBody.animation.Play("FireTopLock");
			this.topLock = true;
			// The slide is left 0.31 back, and the slide release is turned 15 degrees to show it
			// raised.
			this.topLockOffset = 0.31f;
			this.TutorialStep(4);
			UnityEngine.Vector3 angles = this.slideRelease.transform.localEulerAngles;
			angles.z = -15;
			this.slideRelease.transform.localEulerAngles = angles;
			this.decockerControlCollider.active = true;
			this.hammerControlCollider.active = true;
		}
		else
		{
			this.StartCoroutine_Auto(this.ShowEjectionBulletIn(0.1f));
			this.gunBody.animation.Rewind("Fire");
			this.gunBody.animation.Play("Fire");
		}
		// A spent shell and a muzzle flash come with every real shot, whether or not the slide
		// locks.
		this.StartCoroutine_Auto(this.EjectShell());
		this.Flash();
	}

	public virtual IEnumerator ShowEjectionBulletIn(float ShowIn)
	{
		yield return new UnityEngine.WaitForSeconds(ShowIn);
		yield break;
	}

	public virtual IEnumerator FireEmpty()
	{
		// Only moves the hammer when the decocker is up: it cocks if needed, then falls, two
		// frames each.
		if (this.decockerUp)
		{
			if (!this.isCocked)
			{
				this.gunBody.animation.Play("HammerBack");
				yield return null;
				yield return null;
				this.isCocked = true;
			}
			this.gunBody.animation.Play("HammerForward");
			yield return null;
			yield return null;
			this.isCocked = false;
		}
		yield break;
	}

	public virtual IEnumerator EjectShell()
	{
		UnityEngine.GameObject ejectedShell = null;
		// Random.Range with int bounds excludes the maximum, so the sound index is 0, 1 or 2.
		int shellSoundReference = UnityEngine.Random.Range(0, 3);
		int shellIndex = this.ejectShellReference;
		if (shellIndex != 1)
		{
			if (shellIndex != 2)
			{
				if (shellIndex != 3)
				{
					if (shellIndex != 4)
					{
						if (shellIndex != 5)
						{
							if (shellIndex == 6)
							{
								ejectedShell = this.ejectShell6;
							}
						}
						else
						{
							ejectedShell = this.ejectShell5;
						}
					}
					else
					{
						ejectedShell = this.ejectShell4;
					}
				}
				else
				{
					ejectedShell = this.ejectShell3;
				}
			}
			else
			{
				ejectedShell = this.ejectShell2;
			}
		}
		else
		{
			ejectedShell = this.ejectShell1;
		}
		ejectedShell.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0.125f, 0f));
		ejectedShell.active = true;
		ejectedShell.animation.Play("Eject");
		// Round-robin over six shells: 6 becomes 0 after the modulo, then 1; 3 becomes 4.
		this.ejectShellReference %= 6;
		this.ejectShellReference++;
		int spinSpeed = 0;
		// In slow motion, half the shells at random spin at double frame step.
		if (this.isSlowMo)
		{
			spinSpeed = UnityEngine.Random.Range(0, 2);
		}
		this.StartCoroutine_Auto(this.ShellSpin(ejectedShell, spinSpeed));
		// Range 0 to 5 divided by 10 makes the landing sound wait 0.5 to 1.0 scaled seconds.
		float waitTime = (float)UnityEngine.Random.Range(0, 6);
		waitTime /= 10f;
		yield return new UnityEngine.WaitForSeconds(0.5f + waitTime);
		int soundIndex = shellSoundReference;
		if (soundIndex != 0)
		{
			if (soundIndex != 1)
			{
				if (soundIndex == 2)
				{
					this.audio.PlayOneShot(this.shellEmpty3);
				}
			}
			else
			{
				this.audio.PlayOneShot(this.shellEmpty2);
			}
		}
		else
		{
			this.audio.PlayOneShot(this.shellEmpty);
		}
		yield break;
	}

	public virtual IEnumerator ShellSpin(UnityEngine.GameObject shell, int fast)
	{
		yield return new UnityEngine.WaitForSeconds(0.02f);
		// Walks the texture offset through 8 x steps of 0.125 and 8 y steps of -0.0625. With fast
		// = 1 it skips every other x step: 32 frames instead of 64.
		for (float j = 0f; j < 8f; j += 1f)
		{
			for (float i = 0f; i < 8f; i += (float)(1 + fast))
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0.125f * i, j * -0.0625f));
				yield return new UnityEngine.WaitForSeconds(this.animationFrameTime);
			}
		}
		// A second, always half-rate pass of 32 frames.
		for (float j = 0f; j < 8f; j += 1f)
		{
			for (float i = 0f; i < 8f; i += 2f)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0.125f * i, j * -0.0625f));
				yield return new UnityEngine.WaitForSeconds(this.animationFrameTime);
			}
		}
		// A third pass only when zoomed out and fast.
		if (this.zoomedOut && fast == 1)
		{
			for (float j = 0f; j < 8f; j += 1f)
			{
				for (float i = 0f; i < 8f; i += 2f)
				{
					shell.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0.125f * i, j * -0.0625f));
					yield return new UnityEngine.WaitForSeconds(this.animationFrameTime);
				}
			}
		}
		yield break;
	}

	public virtual void UpdateClip()
	{
		// Maps counts 0 to 15 to their textures; any other count leaves the indicator unchanged.
		int ammoCount = this.ammo;
		if (ammoCount != 0)
		{
			if (ammoCount == 1)
			{
				this.clipIndicator.texture = this.ammo1;
				// With unlimited ammo, showing one round refills the magazine, so the next shot
				// shows 14 instead of 0.
				if (this.unlimitedAmmo)
				{
					this.ammo = 15;
				}
			}
			else if (ammoCount == 2)
			{
				this.clipIndicator.texture = this.ammo2;
			}
			else if (ammoCount == 3)
			{
				this.clipIndicator.texture = this.ammo3;
			}
			else if (ammoCount == 4)
			{
				this.clipIndicator.texture = this.ammo4;
			}
			else if (ammoCount == 5)
			{
				this.clipIndicator.texture = this.ammo5;
			}
			else if (ammoCount == 6)
			{
				this.clipIndicator.texture = this.ammo6;
			}
			else if (ammoCount == 7)
			{
				this.clipIndicator.texture = this.ammo7;
			}
			else if (ammoCount == 8)
			{
				this.clipIndicator.texture = this.ammo8;
			}
			else if (ammoCount == 9)
			{
				this.clipIndicator.texture = this.ammo9;
			}
			else if (ammoCount == 10)
			{
				this.clipIndicator.texture = this.ammo10;
			}
			else if (ammoCount == 11)
			{
				this.clipIndicator.texture = this.ammo11;
			}
			else if (ammoCount == 12)
			{
				this.clipIndicator.texture = this.ammo12;
			}
			else if (ammoCount == 13)
			{
				this.clipIndicator.texture = this.ammo13;
			}
			else if (ammoCount == 14)
			{
				this.clipIndicator.texture = this.ammo14;
			}
			else if (ammoCount == 15)
			{
				this.clipIndicator.texture = this.ammo15;
			}
		}
		else
		{
			this.clipIndicator.texture = this.ammo0;
		}
	}

	public virtual void Flash()
	{
		// Stop then Play restarts this source. Rotating through the pool lets earlier shots keep
		// ringing on the other sources.
		this.soundMaker[this.soundEmitter].Stop();
		this.soundMaker[this.soundEmitter].Play();
		this.soundEmitter++;
		if (this.soundEmitter == Boo.Lang.Runtime.RuntimeServices.Len(this.soundMaker))
		{
			this.soundEmitter = 0;
		}
		// The silencer suppresses the visible flash; resetting animationIndex restarts the flash
		// animation from its first frame.
		if (!this.silenced)
		{
			this.newMuzzleFlash.active = true;
			this.newMuzzleAnimationScript.animationIndex = 0;
		}
	}

	/// <summary>
	/// Same as EjectShell but for a live round pulled out by the slide, using its own six-object
	/// pool and the lower half of the texture (y offset 0.5).
	/// </summary>
	public virtual IEnumerator EjectBullet()
	{
		UnityEngine.GameObject ejectedBullet = null;
		int bulletIndex = this.ejectBulletReference;
		if (bulletIndex != 1)
		{
			if (bulletIndex != 2)
			{
				if (bulletIndex != 3)
				{
					if (bulletIndex != 4)
					{
						if (bulletIndex != 5)
						{
							if (bulletIndex == 6)
							{
								ejectedBullet = this.ejectBullet6;
							}
						}
						else
						{
							ejectedBullet = this.ejectBullet5;
						}
					}
					else
					{
						ejectedBullet = this.ejectBullet4;
					}
				}
				else
				{
					ejectedBullet = this.ejectBullet3;
				}
			}
			else
			{
				ejectedBullet = this.ejectBullet2;
			}
		}
		else
		{
			ejectedBullet = this.ejectBullet1;
		}
		ejectedBullet.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0f, 0.5f));
		ejectedBullet.active = true;
		ejectedBullet.animation.Play("Eject");
		this.ejectBulletReference %= 6;
		this.ejectBulletReference++;
		int spinSpeed = 0;
		if (this.isSlowMo)
		{
			spinSpeed = UnityEngine.Random.Range(0, 2);
		}
		this.StartCoroutine_Auto(this.BulletSpin(ejectedBullet, spinSpeed));
		float waitTime = (float)UnityEngine.Random.Range(0, 6);
		waitTime /= 10f;
		yield return new UnityEngine.WaitForSeconds(0.5f + waitTime);
		this.audio.PlayOneShot(this.shellFull);
		yield break;
	}

	public virtual IEnumerator BulletSpin(UnityEngine.GameObject bullet, int fast)
	{
		yield return new UnityEngine.WaitForSeconds(0.02f);
		// Same frame walk as ShellSpin, shifted by 0.5 in y.
		for (float j = 0f; j < 8f; j += 1f)
		{
			for (float i = 0f; i < 8f; i += (float)(1 + fast))
			{
				bullet.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0.125f * i, 0.5f + j * -0.0625f));
				yield return new UnityEngine.WaitForSeconds(this.animationFrameTime);
			}
		}
		for (float j = 0f; j < 8f; j += 1f)
		{
			for (float i = 0f; i < 8f; i += 2f)
			{
				bullet.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0.125f * i, 0.5f + j * -0.0625f));
				yield return new UnityEngine.WaitForSeconds(this.animationFrameTime);
			}
		}
		if (this.zoomedOut && fast == 1)
		{
			for (float j = 0f; j < 8f; j += 1f)
			{
				for (float i = 0f; i < 8f; i += 2f)
				{
					bullet.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0.125f * i, 0.5f + j * -0.0625f));
					yield return new UnityEngine.WaitForSeconds(this.animationFrameTime);
				}
			}
		}
		yield break;
	}

	public virtual IEnumerator triggerHold()
	{
		// isFiring ends after 0.2 scaled seconds, and slideHold 0.5 seconds later.
		this.isFiring = true;
		this.slideHold = true;
		yield return new UnityEngine.WaitForSeconds(0.2f);
		this.isFiring = false;
		yield return new UnityEngine.WaitForSeconds(0.5f);
		this.slideHold = false;
		yield break;
	}

	public virtual void CheckSlide()
	{
	}

	public virtual void SetFilteredTexture(UnityEngine.Texture2D newTexture)
	{
		// Applies the same main texture to these seven gun parts at once.
		this.gunFront.renderer.material.SetTexture("_MainTex", newTexture);
		this.gunBack.renderer.material.SetTexture("_MainTex", newTexture);
		this.slideOtherSide.renderer.material.SetTexture("_MainTex", newTexture);
		this.slide.renderer.material.SetTexture("_MainTex", newTexture);
		this.trigger.renderer.material.SetTexture("_MainTex", newTexture);
		this.innerBarrel.renderer.material.SetTexture("_MainTex", newTexture);
		this.clipFull.renderer.material.SetTexture("_MainTex", newTexture);
	}

	public virtual void SlideTouch()
	{
		UnityEngine.Ray ray = UnityEngine.Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);
		UnityEngine.RaycastHit raycastHit = default(UnityEngine.RaycastHit);
		if (UnityEngine.Physics.Raycast(ray, out raycastHit, 5f))
		{
			// Slide drag. The slide's rest x plus the pointer's travel since the first hit, minus
			// topLockOffset, gives the new x. Example with rest 0: a first hit at 0.02 and a
			// current hit at -0.03 give -0.05, which lies inside (-0.109, 0) and moves the slide.
			if (raycastHit.collider.name == "SlideControl" && !this.movingToOtherSide)
			{
				this.cameraControlScript.SetNavigate(false);
				if (!this.slideOffsetCalc)
				{
					// The decocker and hammer colliders are turned off during the drag so later
					// rays reach the slide; they come back on when the slide returns.
					this.decockerControlCollider.active = false;
					this.hammerControlCollider.active = false;
					this.slideOffset = raycastHit.point.x;
					this.slideOffsetCalc = true;
					if (this.topLock)
					{
						UnityEngine.Vector3 angles = this.slideRelease.transform.localEulerAngles;
						angles.z = 0;
						this.slideRelease.transform.localEulerAngles = angles;
					}
				}
				this.slideCalc = this.slideReturnPosition + (raycastHit.point.x - this.slideOffset) - this.topLockOffset;
				if (this.slideCalc > -0.109f && this.slideCalc < this.slideReturnPosition)
				{
					UnityEngine.Vector3 position = this.slide.transform.position;
					position.x = this.slideCalc;
					this.slide.transform.position = position;
				}
				this.userSliding = true;
			}
			// The trigger follows the drag at half rate. Example: -0.1 of pointer travel moves it
			// 0.05 back from rest.
			if (raycastHit.collider.name == "TriggerControl" && this.zoomedIn)
			{
				this.cameraControlScript.SetNavigate(false);
				if (!this.triggerOffsetCalc)
				{
					this.triggerOffset = raycastHit.point.x;
					this.triggerOffsetCalc = true;
				}
				this.triggerCalc = this.triggerReturnPosition + (raycastHit.point.x - this.triggerOffset) / 2f;
				if (this.triggerCalc > -0.045f && this.triggerCalc < this.triggerReturnPosition)
				{
					UnityEngine.Vector3 position = this.trigger.transform.position;
					position.x = this.triggerCalc;
					this.trigger.transform.position = position;
				}
				// triggerPulledBack stays true until release, so one pull fires at most once.
				if (this.triggerCalc < -0.046f && !this.triggerPulledBack)
				{
					this.triggerPulledBack = true;
					if (!this.isBusy)
					{
						if (this.chambered && this.safetyOff)
						{
							this.StartCoroutine_Auto(this.PrepFireGun());
							if (this.ammo == 0)
							{
								this.chambered = false;
							}
							if (this.ammo > 0)
							{
								this.ammo--;
								this.UpdateClip();
								if (this.unlimitedAmmo && this.needsBump)
								{
									this.chambered = false;
								}
							}
							this.StartCoroutine_Auto(this.triggerHold());
						}
						else
						{
							this.audio.PlayOneShot(this.emptyClick);
							this.StartCoroutine_Auto(this.FireEmpty());
						}
					}
				}
				this.triggerSliding = true;
			}
			// The hammer cocks once the pointer drops 0.025 below where it first touched the
			// hammer.
			if (raycastHit.collider.name == "HammerControl" && !this.movingToOtherSide)
			{
				if (!this.hammerTouched)
				{
					this.hammerTouched = true;
					this.hammerTouchPosition = raycastHit.point.y;
				}
				if (raycastHit.point.y < this.hammerTouchPosition - 0.025f && !this.isCocked)
				{
					this.isCocked = true;
					this.gunBody.animation.Play("HammerBack");
					this.audio.PlayOneShot(this.hammerBack);
					// With the decocker down, the cocked hammer is set to fall when the pointer is
					// released.
					if (!this.decockerUp)
					{
						this.releaseHammerOnUp = true;
					}
				}
			}
		}
	}

	public virtual IEnumerator ReleaseHammer()
	{
		this.releaseHammerOnUp = false;
		this.gunBody.animation.Play("HammerForward");
		// The click plays one frame after the hammer animation starts.
		yield return null;
		this.audio.PlayOneShot(this.emptyClick);
		this.isCocked = false;
		yield break;
	}

	public virtual void TutorialStep(int newStep)
	{
		// Configures the overlays for steps 1 to 6; any other value is stored but changes nothing.
		// Step 6 keeps the current text and only fades in the safety marker.
		this.tutorialStep = newStep;
		int step = this.tutorialStep;
		if (step != 1)
		{
			if (step != 2)
			{
				if (step != 3)
				{
					if (step != 4)
					{
						if (step != 5)
						{
							if (step == 6)
							{
								this.tutorialStep = 6;
								if (this.viewNormal)
								{
									this.TutorialSafety.transform.position = new UnityEngine.Vector3(0.0955f, 0.8164f, 0f);
									this.TutorialSafety.texture = this.safetyNormalTexture;
								}
								else
								{
									this.TutorialSafety.transform.position = new UnityEngine.Vector3(0.5833f, 0.7047f, 0f);
									this.TutorialSafety.texture = this.safetyOtherSideTexture;
								}
								if (this.isTutorialOn)
								{
									if (!this.TutorialSafety.enabled)
									{
										this.StartCoroutine_Auto(this.FadeIn(this.TutorialSafety));
									}
									if (this.TutorialTrigger.enabled)
									{
										this.StartCoroutine_Auto(this.FadeOut(this.TutorialTrigger));
									}
									if (this.TutorialArrow.enabled)
									{
										this.StartCoroutine_Auto(this.FadeOut(this.TutorialArrow));
									}
								}
							}
						}
						else
						{
							this.tutorialStep = 5;
							this.tutorialText.texture = this.tutorialStep5;
							this.TutorialArrow.enabled = false;
							UnityEngine.Vector3 position = this.TutorialArrow.transform.position;
							position.x = 0.5f;
							this.TutorialArrow.transform.position = position;
							this.TutorialTrigger.enabled = false;
						}
					}
					else
					{
						this.tutorialStep = 4;
						this.tutorialText.texture = this.tutorialStep4;
						this.TutorialArrow.enabled = false;
						UnityEngine.Vector3 position = this.TutorialArrow.transform.position;
						position.x = 0.5f;
						this.TutorialArrow.transform.position = position;
						this.TutorialTrigger.enabled = false;
					}
				}
				else
				{
					this.tutorialStep = 3;
					// Re-arms the one-time fade of the trigger hint for the next shot.
					this.firstBulletFired = false;
					this.tutorialText.texture = this.tutorialStep3;
					this.TutorialArrow.enabled = false;
					UnityEngine.Vector3 position = this.TutorialArrow.transform.position;
					position.x = 0.5f;
					this.TutorialArrow.transform.position = position;
					if (this.viewNormal)
					{
						this.TutorialTrigger.transform.position = new UnityEngine.Vector3(0.4174f, 0.3928f, 0f);
					}
					else
					{
						this.TutorialTrigger.transform.position = new UnityEngine.Vector3(0.3453f, 0.3822f, 0f);
					}
					if (this.isTutorialOn)
					{
						this.TutorialTrigger.enabled = true;
						if (this.TutorialSafety.enabled)
						{
							this.StartCoroutine_Auto(this.FadeOut(this.TutorialSafety));
						}
					}
				}
			}
			else
			{
				this.tutorialStep = 2;
				this.tutorialText.texture = this.tutorialStep2;
				this.TutorialArrow.enabled = false;
				UnityEngine.Vector3 position = this.TutorialArrow.transform.position;
				position.x = 0.5f;
				this.TutorialArrow.transform.position = position;
				this.TutorialTrigger.enabled = false;
			}
		}
		else
		{
			this.tutorialStep = 1;
			this.tutorialText.texture = this.tutorialStep1;
			if (this.viewNormal)
			{
				this.TutorialArrow.transform.position = new UnityEngine.Vector3(0.5147f, 0.7622f, 0f);
				this.arrowDestination = 0.12f;
				// A zero x scale on the normal side and a negative one on the other side set the
				// arrow's horizontal scale for each view.
				int scaleX = 0;
				UnityEngine.Vector3 scale = this.TutorialArrow.transform.localScale;
				scale.x = scaleX;
				this.TutorialArrow.transform.localScale = scale;
			}
			else
			{
				this.TutorialArrow.transform.position = new UnityEngine.Vector3(0.3763f, 0.7622f, 0f);
				this.arrowDestination = 0.76f;
				UnityEngine.Vector3 scale = this.TutorialArrow.transform.localScale;
				scale.x = -0.2f;
				this.TutorialArrow.transform.localScale = scale;
			}
			this.TutorialTrigger.enabled = false;
			if (this.isTutorialOn)
			{
				this.StartCoroutine_Auto(this.AnimateArrow());
				if (this.TutorialSafety.enabled)
				{
					this.StartCoroutine_Auto(this.FadeOut(this.TutorialSafety));
				}
			}
		}
	}

	public virtual IEnumerator TriggerFade()
	{
		// Lowers alpha from 0.5 to 0 in steps of 0.025, one per frame (20 frames). It then
		// disables the overlay and restores alpha 0.5 for the next time it is shown.
		for (float i = 0.5f; i > 0f; i -= 0.025f)
		{
			UnityEngine.Color color = this.TutorialTrigger.color;
			color.a = i;
			this.TutorialTrigger.color = color;
			yield return null;
		}
		this.TutorialTrigger.enabled = false;
		UnityEngine.Color endColor = this.TutorialTrigger.color;
		endColor.a = 0.5f;
		this.TutorialTrigger.color = endColor;
		yield break;
	}

	public virtual IEnumerator FadeIn(UnityEngine.GUITexture fadeIn)
	{
		// The overlay starts fully transparent and is enabled before fading up to 0.5 over 20
		// frames.
		int startAlpha = 0;
		UnityEngine.Color startColor = fadeIn.color;
		startColor.a = startAlpha;
		fadeIn.color = startColor;
		fadeIn.enabled = true;
		for (float i = 0f; i < 0.5f; i += 0.025f)
		{
			UnityEngine.Color color = fadeIn.color;
			color.a = i;
			fadeIn.color = color;
			yield return null;
		}
		UnityEngine.Color endColor = fadeIn.color;
		endColor.a = 0.5f;
		fadeIn.color = endColor;
		yield break;
	}

	public virtual IEnumerator FadeOut(UnityEngine.GUITexture fadeOut)
	{
		for (float i = 0.5f; i > 0f; i -= 0.025f)
		{
			UnityEngine.Color color = fadeOut.color;
			color.a = i;
			fadeOut.color = color;
			yield return null;
		}
		fadeOut.enabled = false;
		UnityEngine.Color endColor = fadeOut.color;
		endColor.a = 0.5f;
		fadeOut.color = endColor;
		yield break;
	}

	public virtual void Main()
	{
		// Looks up the camera control and muzzle animation scripts that the menus, zoom and Flash
		// rely on, and hides the muzzle flash until the first shot.
		this.cameraControlScript = (HKP8CameraControl)this.mainCamera.GetComponent(typeof(HKP8CameraControl));
		this.newMuzzleAnimationScript = (AnimatedTextureUV)this.newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV));
		this.newMuzzleFlash.active = false;
	}
}
