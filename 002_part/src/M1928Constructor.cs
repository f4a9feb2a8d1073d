/*
 * Simulates a handheld gun on a touch screen. Each frame, Update eases the camera toward a target
 * chosen by zoom, knife and view-side state, then routes a new press to the HUD button checks or
 * to the settings or accessories menu checks. While a finger is held, SlideTouch raycasts into the
 * scene: dragging the slide cocks the gun, dragging the sight turns it, and dragging the magazine
 * drops it or inserts a fresh one. Shots start from the trigger collider, the fire button or a
 * device shake and pass through PrepFireGun, FireGun and CheckAutoFire, which lower ammo, eject
 * pooled shells and cycle pooled audio sources. Shared flags such as isBusy, isFiring, chambered,
 * hammerSoundHasTriggered and the tap counters decide which of these coroutines may start.
 */
using System;

using System.Collections;

using Boo.Lang.Runtime;

using UnityEngine;

using UnityScript.Lang;

[Serializable]
public class M1928Constructor : MonoBehaviour
{
	public bool hasBaseWeaponPack;

	public GameObject gunBody;

	public GameObject slide;

	public GameObject trigger;

	public GameObject knife;

	public GameObject sight;

	public GameObject sightOS;

	public GameObject gunBack;

	public GameObject slideOtherSide;

	public GameObject slideHandleOtherSide;

	public GameObject innerBarrel;

	public GameObject innerSpring;

	public GameObject innerSpringOtherSide;

	public GameObject chamber;

	/// <summary>
	/// True while a magazine drag is in progress. SlideTouch sets it on the first hit and the touch
	/// release clears it; while it is set, SlideTouch keeps moving the magazine even if the ray no
	/// longer hits MagazineControl.
	/// </summary>
	public bool ammoControlTouched;

	public float ammoControlOriginalPosition;

	public float ammoControlCurrentPosition;

	/// <summary>
	/// Whether the magazine sits in the gun. A downward drag past an offset of -0.25 clears it, and
	/// an insert in SlideTouch or Reload sets it again.
	/// </summary>
	public bool ammoAttached = true;

	public float ammoControlOffset;

	public float ammoControlAdjustedOffset;

	public float ammoCrateReturnPosition;

	/// <summary>
	/// While the detached magazine is still on screen, Update lets it fall until its local y drops
	/// below -7, then fetches a new one.
	/// </summary>
	public bool ammoOnscreen = true;

	/// <summary>
	/// Set by GetNewAmmo. Once the offered magazine has been touched and released it falls, and
	/// below local y -10 another one is fetched.
	/// </summary>
	public bool newAmmoOnScreen;

	public Transform ammoTransform;

	/// <summary>
	/// Extra fall per frame. Each frame moves the magazine by 0.05 plus this value, and the value
	/// then grows by 0.015, so the steps run 0.05, 0.065, 0.08 and so on; it is reset to 0 when a
	/// new magazine is fetched.
	/// </summary>
	public float ammoAcceleration;

	public bool ammoNeedsGuiding;

	public Vector3 newAmmoReturnPosition;

	public float ammoControlOriginalPositionX;

	public float ammoControlCurrentPositionX;

	public float ammoControlOffsetX;

	public bool newAmmoTouchedOnce;

	public bool gettingAmmo;

	public GameObject magazineCollider;

	public BoxCollider magazineBoxCollider;

	public GameObject otherColliders;

	public GameObject slideColliderControl;

	public GameObject newMuzzleFlash;

	public GameObject clipFull;

	public Camera mainCamera;

	/// <summary>
	/// Screen position captured at the latest press. Every Check* hit test uses this point, not the
	/// finger's current position.
	/// </summary>
	private Vector3 fingerPos;

	/// <summary>
	/// False until the first release. That release only sets this flag, so until then presses,
	/// Escape and Menu are all ignored.
	/// </summary>
	public bool firstTouch;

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

	public int tutorialStep = 1;

	public bool isTutorialOn;

	public bool arrowAnimating;

	/// <summary>
	/// X target toward which AnimateArrow eases the tutorial arrow. Both TutorialStep and the knife
	/// camera branch of Update rewrite it.
	/// </summary>
	public float arrowDestination;

	public bool firstBulletFired;

	public Transform cameraTransform;

	public Texture2D accessoriesNone;

	public GUITexture clipIndicator;

	public Texture2D ammoBumpReverse;

	public Texture2D ammoBump;

	public Texture2D ammo50;

	public Texture2D ammo49;

	public Texture2D ammo48;

	public Texture2D ammo47;

	public Texture2D ammo46;

	public Texture2D ammo45;

	public Texture2D ammo44;

	public Texture2D ammo43;

	public Texture2D ammo42;

	public Texture2D ammo41;

	public Texture2D ammo40;

	public Texture2D ammo39;

	public Texture2D ammo38;

	public Texture2D ammo37;

	public Texture2D ammo36;

	public Texture2D ammo35;

	public Texture2D ammo34;

	public Texture2D ammo33;

	public Texture2D ammo32;

	public Texture2D ammo31;

	public Texture2D ammo30;

	public Texture2D ammo29;

	public Texture2D ammo28;

	public Texture2D ammo27;

	public Texture2D ammo26;

	public Texture2D ammo25;

	public Texture2D ammo24;

	public Texture2D ammo23;

	public Texture2D ammo22;

	public Texture2D ammo21;

	public Texture2D ammo20;

	public Texture2D ammo19;

	public Texture2D ammo18;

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
	/// True from a press on the trigger or the fire button until the release. CheckAutoFire only
	/// keeps firing while it holds, and it also stops shakes from firing.
	/// </summary>
	public bool triggerHeldDown;

	/// <summary>
	/// True for 0.11 s after each release. A press inside that window keeps the old
	/// currentTapReference, so the ConstantFireTimer check fails and a quick re-tap fires only
	/// single shots.
	/// </summary>
	public bool autoFireHold;

	/// <summary>
	/// When true, CheckAutoFire stops scheduling shots once bulletsFired reaches 3. The counter is
	/// reset to 0 on every release.
	/// </summary>
	public bool is3Round;

	public bool isSettingsMenu;

	public bool isAccessoriesMenu;

	public bool isSwiping;

	/// <summary>
	/// Set for 0.2 s by triggerHold after a trigger-collider press. While set it blocks
	/// CheckColliders, Reload, shake firing and the live-round ejection on slide pull.
	/// </summary>
	public bool isFiring;

	/// <summary>
	/// Held during Reload, ToggleSettings and FireBayonet. It blocks firing, reloading, the
	/// settings button and SlideTouch.
	/// </summary>
	public bool isBusy;

	public bool userSliding;

	public bool triggerSliding;

	/// <summary>
	/// Whether a round sits in the chamber. It is set when the slide returns with ammo left and
	/// cleared when ammo runs out.
	/// </summary>
	public bool chambered;

	public bool unlimitedAmmo;

	public bool regularThumbstick;

	public bool triggerPulledBack;

	public bool silenced;

	public bool knifeActive;

	public bool viewNormal = true;

	/// <summary>
	/// Z offset of the camera target: 0 on the normal side, 3.36 on the other side and 1.72 during
	/// the 0.25 s switch between them.
	/// </summary>
	public float viewDifferentOffset;

	/// <summary>
	/// Raises the camera target by 0.175 only while the side switch is under way.
	/// </summary>
	public float viewHeightJumpOffset;

	public bool zooming;

	public bool zoomedIn;

	public bool zoomedOut;

	public bool isSlowMo;

	/// <summary>
	/// True once slideOffset holds the grab point of the current slide drag. The release clears it
	/// so the next drag measures from its own start.
	/// </summary>
	public bool slideOffsetCalc;

	public bool triggerOffsetCalc;

	/// <summary>
	/// Cocked state. It is set when the slide is pulled past its threshold, and firing through
	/// PrepFireGun requires it; a dry fire at zero ammo clears it.
	/// </summary>
	public bool hammerSoundHasTriggered;

	/// <summary>
	/// When set, a shake or the reload button runs Bump instead of firing or reloading, and
	/// ToggleOtherSide swaps the counter to a bump texture.
	/// </summary>
	public bool needsBump;

	/// <summary>
	/// Set when the finger is lifted while the slide is held back and cocked. It makes Bump play
	/// the BumpToplock clip.
	/// </summary>
	public bool topLock;

	/// <summary>
	/// Rounds left, shown by UpdateClip for values 0 to 50. Start overwrites this initial 18 with
	/// 50.
	/// </summary>
	public int ammo = 18;

	public int zoomDirection;

	public int zoomPivot;

	/// <summary>
	/// Incremented on every release. ConstantFireTimer keeps auto fire going only while it still
	/// equals currentTapReference, so lifting the finger ends the chain.
	/// </summary>
	public int triggerTapReference;

	public int currentTapReference;

	public int bulletsFired;

	/// <summary>
	/// Next pooled shell to eject. EjectShell advances it as (n % 14) + 1, so it runs 1 to 14 and
	/// then wraps: 14 % 14 + 1 = 1.
	/// </summary>
	public int ejectShellReference = 1;

	/// <summary>
	/// Next pooled bullet for EjectBullet. It advances as (n % 8) + 1 and covers 1 to 8.
	/// </summary>
	public int ejectBulletReference = 1;

	public float slideOffset;

	public float slideCalc;

	public float slideReturnPosition;

	public float triggerOffset;

	public float triggerCalc;

	public float triggerReturnPosition;

	/// <summary>
	/// 1 normally and 0.25 in slow motion. Lerp rates are divided by it and WaitForSeconds delays
	/// multiplied by it, so camera easing and these waits keep their real-time speed even though
	/// Time.timeScale is scaled.
	/// </summary>
	public float slowMoFactor;

	public float inputAcceleration;

	/// <summary>
	/// Low-pass filtered acceleration, mixing 10% of each new sample into 90% of the old value.
	/// FixedUpdate measures shakes as the raw reading minus this.
	/// </summary>
	public float myAccelerometer1;

	public float myAccelerometer2;

	public float myAccelerometer3;

	/// <summary>
	/// Time of the last detected shake. Another shake counts only after 0.5 s.
	/// </summary>
	public float lastTime;

	public float globalTriggerReturnPosition;

	public float topLockOffset;

	/// <summary>
	/// Delay between shell and bullet sprite frames. SlowMo sets it to 0.016 at normal speed and
	/// 0.01 in slow motion.
	/// </summary>
	public float animationFrameTime;

	public Vector3 originalCameraPosition;

	/// <summary>
	/// Camera x distance from its original position. It shifts the tutorial hints by 1.22 times
	/// this value.
	/// </summary>
	public float tutorialCameraOffset;

	public M1928CameraControl cameraControlScript;

	public AnimatedTextureUV newMuzzleAnimationScript;

	public float speed = 5.0f;

	public Vector3 swipeVector;

	public float deceleration = 0.80f;

	public GameObject shell1;

	public GameObject shell2;

	public GameObject shell3;

	public GameObject shell4;

	public GameObject shell5;

	public GameObject shell6;

	public GameObject shell7;

	public GameObject shell8;

	public GameObject shell9;

	public GameObject shell10;

	public GameObject shell11;

	public GameObject shell12;

	public GameObject shell13;

	public GameObject shell14;

	public GameObject shell15;

	public GameObject shell16;

	public GameObject bullet1;

	public GameObject bullet2;

	public GameObject bullet3;

	public GameObject bullet4;

	public GameObject bullet5;

	public GameObject bullet6;

	public GameObject bullet7;

	public GameObject bullet8;

	/// <summary>
	/// Pool of gunshot sources used round-robin by Flash, so a new shot does not cut off the one
	/// before it; soundEmitter wraps at Length.
	/// </summary>
	public AudioSource[] soundMaker;

	public AudioSource[] shellSoundMaker;

	private int soundEmitter;

	private int shellSoundEmitter;

	public bool canFire;

	public bool sightsTouched;

	public float sightsOriginal;

	/// <summary>
	/// Base sight angle to which drags add. cacheReturnPosition sets it to 0.
	/// </summary>
	public float sightsCurrent;

	/// <summary>
	/// True during the 0.25 s side switch. It blocks sight dragging.
	/// </summary>
	public bool movingToOtherSide;

	/// <summary>
	/// Ends the analytics session on pause, asking for 120000 ms (two minutes) of continuation.
	/// Resuming starts a new session.
	/// </summary>
	public virtual void OnApplicationPause(bool paused)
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
	/// Sets up a fresh session: full 50-round magazine, real-time speed, menus hidden, and the
	/// thumbstick direction read from saved preferences.
	/// </summary>
	public virtual void Start()
	{
		FlurryAndroid.onPageView();
		FlurryAndroid.logEvent("Launched Gun - M1928", false);
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		hasBaseWeaponPack = true;
		is3Round = false;
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.texture = fastMo2DTexture;
		ammo = 50;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// Rest positions are read later by this coroutine. SlideTouch and the magazine code depend
		// on the values it caches.
		StartCoroutine(cacheReturnPosition());
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		// PlayerPrefs.GetFloat returns 0 when the key is missing, so a first run takes the regular
		// branch. Only a saved -1 selects the inverted control.
		float thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		if (thumbstickDirection == -1f)
		{
			cameraControlScript.thumbstickDirection = -1f;
			thumbstickControlGUI.texture = invertedControlTexture;
			regularThumbstick = false;
		}
		else
		{
			cameraControlScript.thumbstickDirection = 1f;
			thumbstickControlGUI.texture = regularControlTexture;
			regularThumbstick = true;
		}
		// Time.timeScale is global and survives scene loads, so any slow motion left from earlier
		// is reset here along with slowMoFactor.
		Time.timeScale = 1;
		slowMoFactor = 1;
	}

	/// <summary>
	/// Waits 0.2 s, then caches the slide and trigger rest x values and the magazine's rest local
	/// y. Parenting the magazine collider to the magazine makes the collider follow every drag.
	/// </summary>
	public virtual IEnumerator cacheReturnPosition()
	{
		yield return new WaitForSeconds(0.2f);
		slideReturnPosition = slide.transform.position.x;
		globalTriggerReturnPosition = trigger.transform.position.x;
		triggerReturnPosition = trigger.transform.localPosition.x;
		ammoTransform = clipFull.transform;
		magazineCollider.transform.parent = ammoTransform;
		ammoCrateReturnPosition = ammoTransform.localPosition.y;
		newAmmoReturnPosition = new Vector3(-1.2f, -1.24f, -0.09f);
		sightsCurrent = 0;
	}

	/// <summary>
	/// Detects shakes by high-pass filtering the accelerometer. For example, with the filter at 0
	/// and x jumping to 3, the filter becomes 0.3 and the delta is 2.7, which is at least 2.2 and
	/// counts as a shake if over 0.5 s has passed since the last one.
	/// </summary>
	public virtual void FixedUpdate()
	{
		myAccelerometer1 = (Input.acceleration.x * 0.1f) + (myAccelerometer1 * 0.9f);
		myAccelerometer2 = (Input.acceleration.y * 0.1f) + (myAccelerometer2 * 0.9f);
		myAccelerometer3 = (Input.acceleration.z * 0.1f) + (myAccelerometer3 * 0.9f);
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		float shakeStrength = ((float)Math.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ) );
		if (!(shakeStrength < 2.20d) && !(Time.time <= lastTime + 0.50f))
		{
			// A shake fires like the fire button, but only when no bump is pending and the gun is
			// not busy, firing or held. If a bump is pending, the shake runs Bump instead.
			if (!needsBump && !isFiring && !isBusy && !triggerHeldDown)
			{
				FireFromButton();
			}
			if (needsBump)
			{
				needsBump = false;
				StartCoroutine(Bump());
			}
			// The cooldown restarts on every strong shake, even one that did nothing.
			lastTime = Time.time;
		}
	}

	public virtual void Update()
	{
		// Compared with userSliding below; it is only the constant true.
		bool isTrue = true;
		// Camera target by priority: zoomed in eases only z; zoomed out aims 0.23 to the right;
		// knife mode eases only z and drags the tutorial hints along; otherwise the camera aims at
		// the original position plus the side offsets.
		if (!zoomedIn)
		{
			if (!zoomedOut)
			{
				if (!knifeActive)
				{
					if (mainCamera.transform.position != originalCameraPosition + new Vector3(0, 0, viewDifferentOffset))
					{
						// Moves a fraction deltaTime*25/slowMoFactor of the remaining distance. At
						// 60 fps and normal speed that is about 0.42 per frame, so the camera
						// settles within a few frames.
						cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
					}
				}
				else if (!RuntimeServices.EqualityOperator(mainCamera.transform.position.z, originalCameraPosition + new Vector3(0, 0, viewDifferentOffset)))
				{
					float cameraZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
					Vector3 position = cameraTransform.position;
					position.z = cameraZ;
					cameraTransform.position = position;
					// The hint markers follow the camera's sideways drift at 1.22 times its x
					// offset, mirrored in sign on the other side.
					tutorialCameraOffset = cameraTransform.position.x - originalCameraPosition.x;
					if (isTutorialOn)
					{
						if (viewNormal)
						{
							float triggerHintX = 0.25870000f - tutorialCameraOffset * 1.22f;
							Vector3 triggerHintPosition = TutorialTrigger.transform.position;
							triggerHintPosition.x = triggerHintX;
							TutorialTrigger.transform.position = triggerHintPosition;
							float slideHintX = 0.21420001f - tutorialCameraOffset * 1.22f;
							Vector3 slideHintPosition = TutorialSlide.transform.position;
							slideHintPosition.x = slideHintX;
							TutorialSlide.transform.position = slideHintPosition;
							arrowDestination = 0.14480001f - tutorialCameraOffset * 1.22f;
						}
						else
						{
							float triggerHintX = 0.56830001f + tutorialCameraOffset * 1.22f;
							Vector3 triggerHintPosition = TutorialTrigger.transform.position;
							triggerHintPosition.x = triggerHintX;
							TutorialTrigger.transform.position = triggerHintPosition;
							float slideHintX = .66800000f + tutorialCameraOffset * 1.22f;
							Vector3 slideHintPosition = TutorialSlide.transform.position;
							slideHintPosition.x = slideHintX;
							TutorialSlide.transform.position = slideHintPosition;
							arrowDestination = .73820000f + tutorialCameraOffset * 1.22f;
						}
					}
				}
			}
			else if (mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset))
			{
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
			}
		}
		else if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
		{
			float cameraZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
			Vector3 position = cameraTransform.position;
			position.z = cameraZ;
			cameraTransform.position = position;
		}
		// A detached magazine that is not held falls with growing speed. Once it is below -7 it
		// leaves the screen and a new one is requested.
		if (!ammoAttached && ammoOnscreen)
		{
			if (!ammoControlTouched)
			{
				float ammoY = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
				Vector3 ammoPosition = ammoTransform.localPosition;
				ammoPosition.y = ammoY;
				ammoTransform.localPosition = ammoPosition;
				ammoAcceleration = ammoAcceleration + 0.015f;
			}
			if (ammoTransform.localPosition.y < -7)
			{
				ammoOnscreen = false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration = 0;
			}
		}
		// A fresh magazine hovers until it has been touched once. After that, letting go drops it,
		// and below -10 another one is requested.
		if (newAmmoOnScreen && !ammoAttached)
		{
			if (!ammoControlTouched && newAmmoTouchedOnce)
			{
				float ammoY = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
				Vector3 ammoPosition = ammoTransform.localPosition;
				ammoPosition.y = ammoY;
				ammoTransform.localPosition = ammoPosition;
				ammoAcceleration = ammoAcceleration + 0.015f;
			}
			if (ammoTransform.localPosition.y < -10)
			{
				newAmmoOnScreen = false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration = 0;
				newAmmoTouchedOnce = false;
			}
		}
		// Escape stores GunSelection3 as the level the Loading scene should load next.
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
			StartCoroutine(ToggleSettings());
		}
		// The slide state machine. Pulling slideCalc below -0.0114 cocks the gun once; bringing it
		// back within 0.01 of the rest position, while still touching, releases it and chambers a
		// round if any remain.
		if (userSliding == isTrue)
		{
			if (!(slideCalc >= -0.01140f) && !hammerSoundHasTriggered)
			{
				hammerSoundHasTriggered = true;
				float slideX = 0.06880f;
				Vector3 slidePosition = slide.transform.localPosition;
				slidePosition.x = slideX;
				slide.transform.localPosition = slidePosition;
				// Pulling the slide on a chambered round throws that live round out, except while
				// a trigger press is still active.
				if (chambered && !isFiring)
				{
					StartCoroutine(EjectBullet());
				}
				audio.PlayOneShot(pullBack);
				if (ammo > 0)
				{
					TutorialStep(2);
				}
				else
				{
					TutorialStep(4);
				}
			}
			// Uses the uncapped slideCalc. With a rest x of 0.05, the release fires once slideCalc
			// exceeds 0.04, and it uncocks the gun.
			if (!(slideCalc <= slideReturnPosition - 0.01f) && hammerSoundHasTriggered)
			{
				hammerSoundHasTriggered = false;
				float slideX = slideReturnPosition;
				Vector3 slidePosition = slide.transform.position;
				slidePosition.x = slideX;
				slide.transform.position = slidePosition;
				if (ammo > 0)
				{
					chambered = true;
					ammo--;
					UpdateClip();
				}
				else
				{
					chambered = false;
				}
				audio.PlayOneShot(letGo);
				if (ammo > 0)
				{
					TutorialStep(1);
				}
				else
				{
					TutorialStep(4);
				}
			}
		}
		// A new press is routed by menu state: the HUD checks in play, the accessory toggles in
		// the accessories menu, and the settings toggles otherwise.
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
			else if (isAccessoriesMenu)
			{
				CheckSilencer();
				CheckKnife();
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
		if (Input.GetMouseButtonUp(0))
		{
			// The first release after load only sets firstTouch. Every later release ends the
			// current trigger hold and auto-fire chain, and opens the 0.11 s re-tap window.
			if (firstTouch)
			{
				triggerTapReference++;
				triggerHeldDown = false;
				bulletsFired = 0;
				StartCoroutine(AutoFireHold());
				GUIFireButton.texture = fireButtonInactiveGUI;
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				if (!isSettingsMenu)
				{
					if (userSliding == isTrue)
					{
						// Lifting the finger while cocked leaves the slide held back with topLock
						// set, and the gun stays cocked.
						if (hammerSoundHasTriggered)
						{
							topLock = true;
						}
						else
						{
							// The release click gets louder with pull depth: -slideCalc is clamped
							// to 0..0.08 and divided by 0.08, so slideCalc -0.04 gives 0.5 and any
							// slideCalc at or above 0 gives silence.
							float letGoVolume = -slideCalc;
							letGoVolume = Mathf.Clamp(letGoVolume, 0, 0.080f);
							letGoVolume = letGoVolume / 0.080f;
							userSliding = false;
							audio.PlayOneShot(letGo, letGoVolume);
							topLock = false;
							topLockOffset = 0;
							if (hammerSoundHasTriggered)
							{
								if (ammo == 0)
								{
									chambered = false;
								}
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
							float slideX = slideReturnPosition;
							Vector3 slidePosition = slide.transform.position;
							slidePosition.x = slideX;
							slide.transform.position = slidePosition;
						}
					}
					// The trigger always snaps back to its cached local x on release, and
					// colliders disabled during a magazine drag are switched back on.
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					float triggerX = triggerReturnPosition;
					Vector3 triggerPosition = trigger.transform.localPosition;
					triggerPosition.x = triggerX;
					trigger.transform.localPosition = triggerPosition;
					sightsTouched = false;
					otherColliders.SetActiveRecursively(true);
					magazineCollider.active = true;
					// An attached magazine that was only partly pulled returns to its rest height.
					// The enlarged drag collider goes back to its small size.
					if (ammoControlTouched)
					{
						if (ammoAttached)
						{
							float ammoY = ammoCrateReturnPosition;
							Vector3 ammoPosition = ammoTransform.localPosition;
							ammoPosition.y = ammoY;
							ammoTransform.localPosition = ammoPosition;
						}
						magazineBoxCollider.size = new Vector3(0.090f, 0.120f, 0.050f);
					}
					ammoControlTouched = false;
					userSliding = false;
				}
			}
			else
			{
				firstTouch = true;
			}
		}
		// While held, SlideTouch raycasts every frame, unless a menu is open or the gun is busy.
		if (Input.GetMouseButton(0))
		{
			if (firstTouch)
			{
				mouseX = (int)Input.mousePosition.x;
				mouseY = (int)Input.mousePosition.y;
				if (!isSettingsMenu && !isBusy)
				{
					StartCoroutine(SlideTouch());
				}
			}
		}
	}

	/// <summary>
	/// Resets timeScale before leaving so the next scene starts at normal speed, then loads via the
	/// Loading scene.
	/// </summary>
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

	/// <summary>
	/// The zooming flag ignores presses while a zoom animation runs, and the press does not also
	/// steer the camera.
	/// </summary>
	public virtual void CheckZoom()
	{
		if (GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming)
		{
			StartCoroutine(Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Steps the field of view one degree per 0.016 s of real time. Zooming out runs 9 to 17 and
	/// then lands on 18.25; zooming in runs 18.2, 17.2 down to 11.2 (eight steps) and lands on
	/// 9.175, pulling the camera 0.128 left as it goes.
	/// </summary>
	public virtual IEnumerator Zoom()
	{
		if (zoomedIn)
		{
			zooming = true;
			zoomedIn = false;
			cameraControlScript.zoomedIn = false;
			// Leaving zoom hides the touch pad, except when silencer or knife mode still uses it,
			// in which case it flashes.
			if (!silenced && !knifeActive)
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
			}
			else
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			}
			GUIZoomButton.texture = zoomButtonInactiveGUI;
			for (float i = 9; i < 18; i += 1)
			{
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds(0.01600f * slowMoFactor);
			}
			mainCamera.fieldOfView = 18.25000f;
			zooming = false;
		}
		else
		{
			if (isTutorialOn)
			{
				ToggleTutorialObjects();
			}
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.texture = zoomButtonActiveGUI;
			for (float j = 18.20000f; j > 10; j -= 1)
			{
				mainCamera.fieldOfView = j;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.12847430f, 0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				yield return new WaitForSeconds(0.01600f * slowMoFactor);
			}
			mainCamera.fieldOfView = 9.17500f;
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
	/// Toggles between real time and quarter speed. It sets timeScale, slowMoFactor, audio pitch,
	/// camera speed and sprite frame time together, so they must stay in step if one is changed.
	/// </summary>
	public virtual void SlowMo()
	{
		if (isSlowMo)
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
			animationFrameTime = 0.01600f;
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			isSlowMo = true;
			newMuzzleAnimationScript.isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			slowMoGUI.texture = slowMo2DTexture;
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
	/// Turning unlimited ammo on refills to 50 at once. After that, UpdateClip refills whenever the
	/// count reaches 1.
	/// </summary>
	public virtual void LimitAmmo()
	{
		if (unlimitedAmmo)
		{
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.texture = limitedAmmoTexture;
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
			ammo = 50;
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
	/// Inverts the camera thumbstick and saves the choice, which Start reads back on the next
	/// launch.
	/// </summary>
	public virtual void SetThumbstick()
	{
		if (regularThumbstick)
		{
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1f);
			cameraControlScript.thumbstickDirection = -1f;
			thumbstickControlGUI.texture = invertedControlTexture;
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1f);
			cameraControlScript.thumbstickDirection = 1f;
			thumbstickControlGUI.texture = regularControlTexture;
		}
	}

	public virtual void CheckAccessories()
	{
	}

	/// <summary>
	/// Opens the accessories panel in place of the settings toggles. isAccessoriesMenu then routes
	/// presses in Update to the silencer and knife checks.
	/// </summary>
	public virtual void ChooseAccessories()
	{
		isAccessoriesMenu = true;
		audio.PlayOneShot(menuSound2);
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		accessoriesMenuGUI.enabled = true;
		knifeAttachedGUI.enabled = true;
	}

	public virtual void CheckSilencer()
	{
	}

	/// <summary>
	/// Flips the silencer, which makes Flash play the silenced clip instead of the muzzle flash and
	/// pooled shot sources. Here the knife object's visibility follows silenced. Outside zoom, the
	/// touch pad is flashed on attach; on detach it is hidden and the camera eased back.
	/// </summary>
	public virtual void ToggleSilencer()
	{
		if (silenced)
		{
			silenced = false;
			cameraControlScript.silenced = false;
			audio.PlayOneShot(menuSound1);
			silencerAttachedGUI.texture = silencerDetachedTexture;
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
			silencerAttachedGUI.texture = silencerAttachedTexture;
			knife.active = true;
			if (!zoomedIn && !zoomedOut)
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			}
		}
	}

	public virtual void CheckKnife()
	{
	}

	/// <summary>
	/// Flips knife mode, which switches Update to the z-only camera branch. The button shows the
	/// same attached and detached textures as the silencer button.
	/// </summary>
	public virtual void ToggleKnife()
	{
		if (knifeActive)
		{
			knifeActive = false;
			cameraControlScript.knifeActive = false;
			audio.PlayOneShot(menuSound1);
			knifeAttachedGUI.texture = silencerDetachedTexture;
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
			knifeAttachedGUI.texture = silencerAttachedTexture;
			knife.active = true;
			if (!zoomedIn && !zoomedOut)
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			}
		}
	}

	/// <summary>
	/// Eases the camera back toward its side's base position for 31 steps of 0.016 s real time. The
	/// lerp factor is not divided by slowMoFactor, so in slow motion it moves slower per step.
	/// </summary>
	public virtual IEnumerator ReturnCamera()
	{
		int i = 1;
		while (i < 32)
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, 0, viewDifferentOffset), Time.deltaTime * 25);
			yield return new WaitForSeconds(0.01600f * slowMoFactor);
			i++;
		}
	}

	public virtual void CheckOtherSide()
	{
		if (otherSideGUI.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine(ToggleOtherSide());
		}
	}

	/// <summary>
	/// Switches sides in two phases. It first sets the transition offsets (1.72 back, 0.175 up) so
	/// Update starts moving the camera; after 0.25 s real time it swaps which meshes render, turns
	/// the camera to 180 or 0 degrees and sets the final offset (3.36 or 0).
	/// </summary>
	public virtual IEnumerator ToggleOtherSide()
	{
		if (viewNormal)
		{
			movingToOtherSide = true;
			viewNormal = false;
			viewDifferentOffset = 1.72000f;
			viewHeightJumpOffset = 0.17500f;
			yield return new WaitForSeconds(0.25000f * slowMoFactor);
			gunBody.renderer.enabled = false;
			innerBarrel.renderer.enabled = false;
			sight.renderer.enabled = false;
			sightOS.renderer.enabled = true;
			gunBack.renderer.enabled = true;
			if (needsBump)
			{
				clipIndicator.texture = ammoBumpReverse;
			}
			if (isTutorialOn)
			{
				TutorialStep(tutorialStep);
			}
			int cameraAngleY = 180;
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = cameraAngleY;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 3.36000f;
			viewHeightJumpOffset = 0;
			movingToOtherSide = false;
		}
		else
		{
			movingToOtherSide = true;
			viewNormal = true;
			viewDifferentOffset = 1.72000f;
			viewHeightJumpOffset = 0.17500f;
			yield return new WaitForSeconds(0.25000f * slowMoFactor);
			gunBody.renderer.enabled = true;
			innerBarrel.renderer.enabled = true;
			sight.renderer.enabled = true;
			sightOS.renderer.enabled = false;
			gunBack.renderer.enabled = false;
			if (needsBump)
			{
				clipIndicator.texture = ammoBump;
			}
			if (isTutorialOn)
			{
				TutorialStep(tutorialStep);
			}
			int cameraAngleY = 0;
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = cameraAngleY;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			movingToOtherSide = false;
		}
	}

	public virtual void CheckSettings()
	{
		if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
		{
			StartCoroutine(ToggleSettings());
		}
	}

	/// <summary>
	/// Toggles the settings panel and holds isBusy for one frame. When CheckCloseSettings closes
	/// the menu, CheckSettings runs next in the same press and finds isBusy still set, so the panel
	/// does not reopen at once.
	/// </summary>
	public virtual IEnumerator ToggleSettings()
	{
		isBusy = true;
		if (isSettingsMenu)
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
		}
		else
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
			if (isTutorialOn)
			{
				ToggleTutorialObjects();
			}
		}
		yield return null;
		isBusy = false;
	}

	public virtual void CheckCloseSettings()
	{
		// By C# precedence this reads (outside the panel and menu open and not on the select-gun
		// button) or on the close button. Any tap off the panel therefore closes it.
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
		}
	}

	/// <summary>
	/// Starting the tutorial first leaves slow motion and zoom, or detaches the silencer when
	/// zoomed out, so the hint positions line up with the normal view. Stopping it fades out
	/// whichever hints are visible.
	/// </summary>
	public virtual void ToggleTutorialObjects()
	{
		if (!isTutorialOn)
		{
			if (isSlowMo)
			{
				SlowMo();
			}
			GUITutorialButton.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.enabled = true;
			if (!silenced)
			{
				if (zoomedIn)
				{
					StartCoroutine(Zoom());
				}
			}
			else if (zoomedOut)
			{
				ToggleSilencer();
			}
			else if (zoomedIn)
			{
				StartCoroutine(Zoom());
			}
			TutorialStep(tutorialStep);
		}
		else
		{
			isTutorialOn = false;
			tutorialText.enabled = false;
			TutorialArrow.enabled = false;
			GUITutorialButton.texture = tutorialButtonInactiveGUI;
			if (TutorialTrigger.enabled)
			{
				StartCoroutine(FadeOut(TutorialTrigger));
			}
			if (TutorialSlide.enabled)
			{
				StartCoroutine(FadeOut(TutorialSlide));
			}
		}
	}

	/// <summary>
	/// Eases the arrow toward arrowDestination every 0.016 s for as long as the tutorial stays on
	/// step 1. arrowAnimating stops TutorialStep from starting a second copy.
	/// </summary>
	public virtual IEnumerator AnimateArrow()
	{
		TutorialArrow.enabled = true;
		Transform arrowTransform = TutorialArrow.transform;
		arrowAnimating = true;
		while (tutorialStep == 1 && isTutorialOn)
		{
			float arrowX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
			Vector3 arrowPosition = arrowTransform.position;
			arrowPosition.x = arrowX;
			arrowTransform.position = arrowPosition;
			yield return new WaitForSeconds(0.01600f);
		}
		arrowAnimating = false;
	}

	public virtual void CheckFireButton()
	{
		if (GUIFireButton.guiTexture.HitTest(fingerPos))
		{
			if (!autoFireHold)
			{
				// Outside the 0.11 s re-tap window, this press becomes the current tap, so
				// ConstantFireTimer can keep firing while it is held.
				currentTapReference = triggerTapReference;
			}
			triggerHeldDown = true;
			if (!isBusy && !isFiring)
			{
				FireFromButton();
			}
			GUIFireButton.texture = fireButtonActiveGUI;
		}
	}

	/// <summary>
	/// Fires only when cocked; otherwise it plays the empty click. isBusy is checked again because
	/// shakes call this directly.
	/// </summary>
	public virtual void FireFromButton()
	{
		if (!isBusy)
		{
			if (hammerSoundHasTriggered)
			{
				PrepFireGun();
			}
			else
			{
				audio.PlayOneShot(emptyClick);
			}
		}
	}

	public virtual IEnumerator AutoFireHold()
	{
		autoFireHold = true;
		yield return new WaitForSeconds(0.11000f);
		autoFireHold = false;
	}

	/// <summary>
	/// Fires the next auto shot 0.075 s later, but only if no release has happened since the press
	/// that started the chain.
	/// </summary>
	public virtual IEnumerator ConstantFireTimer()
	{
		yield return new WaitForSeconds(0.07500f);
		if (triggerTapReference == currentTapReference)
		{
			CheckAutoFire();
		}
	}

	/// <summary>
	/// One step of held fire. With is3Round, the first shot from PrepFireGun makes bulletsFired 1,
	/// this step makes it 2 and schedules another, and the next makes it 3 and stops. Otherwise it
	/// keeps going until release or until the chamber empties.
	/// </summary>
	public virtual void CheckAutoFire()
	{
		if (triggerHeldDown)
		{
			if (chambered)
			{
				FireGun();
				if (is3Round)
				{
					if (bulletsFired < 3)
					{
						StartCoroutine(ConstantFireTimer());
					}
				}
				else
				{
					StartCoroutine(ConstantFireTimer());
				}
				// A shot made with ammo already at 0 empties the chamber, so the next timer tick
				// takes the empty branch and stops the chain.
				if (ammo == 0)
				{
					chambered = false;
				}
				if (ammo > 0)
				{
					ammo--;
					UpdateClip();
				}
				if (unlimitedAmmo && needsBump)
				{
					chambered = false;
				}
			}
			else
			{
				isBusy = false;
				gunBody.animation.Play("FireEmpty");
				audio.PlayOneShot(emptyClick);
			}
		}
	}

	/// <summary>
	/// While a bump is pending, the reload button performs the bump instead of a full reload.
	/// </summary>
	public virtual void CheckReloadButton()
	{
		if (GUIControlReload.guiTexture.HitTest(fingerPos))
		{
			if (!needsBump)
			{
				cameraControlScript.SetNavigate(false);
				StartCoroutine(Reload());
			}
			else
			{
				needsBump = false;
				StartCoroutine(Bump());
			}
		}
	}

	/// <summary>
	/// Zeroes ammo at once, then refills to 50 after the animations. A fresh magazine already on
	/// screen is slotted in after 0.11 s; otherwise the clip-out and clip-in clips take 0.8 s and
	/// 0.45 s. This is skipped while busy or firing.
	/// </summary>
	public virtual IEnumerator Reload()
	{
		if (!isBusy && !isFiring)
		{
			ammo = 0;
			isBusy = true;
			if (newAmmoOnScreen)
			{
				gunBody.animation.Rewind("InsertClipFloat");
				gunBody.animation.Play("InsertClipFloat");
				yield return new WaitForSeconds(0.11000f);
				audio.PlayOneShot(reload2);
			}
			else
			{
				audio.PlayOneShot(reload1);
				gunBody.animation.Rewind("ClipOut");
				gunBody.animation.Play("ClipOut");
				yield return new WaitForSeconds(0.80000f);
				gunBody.animation.Rewind("ClipIn");
				gunBody.animation.Play("ClipIn");
				yield return new WaitForSeconds(0.45000f);
				audio.PlayOneShot(reload2);
			}
			clipFull.active = true;
			isBusy = false;
			ammo = 50;
			if (!chambered)
			{
				TutorialStep(1);
			}
			else
			{
				TutorialStep(3);
			}
			UpdateClip();
			newAmmoOnScreen = false;
			ammoNeedsGuiding = false;
			ammoAttached = true;
			ammoOnscreen = true;
		}
	}

	/// <summary>
	/// Shows the counter and, 0.5 s after the sound, plays the clip-appear animation and marks a
	/// fresh magazine as ready to drag.
	/// </summary>
	public virtual IEnumerator GetNewAmmo()
	{
		gettingAmmo = true;
		audio.PlayOneShot(reload3);
		clipIndicator.enabled = true;
		yield return new WaitForSeconds(0.50000f);
		gunBody.animation.Play("ClipAppear");
		newAmmoOnScreen = true;
		ammoNeedsGuiding = true;
		gettingAmmo = false;
	}

	/// <summary>
	/// Refills to 50 at once and plays the bump clip, which changes when the slide is locked back.
	/// </summary>
	public virtual IEnumerator Bump()
	{
		ammo = 50;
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
		yield return new WaitForSeconds(0.30000f);
	}

	/// <summary>
	/// Casts up to 5 units from the main camera through the touch point. Only a TriggerControl hit
	/// fires, and triggerHold then marks firing for 0.2 s.
	/// </summary>
	public virtual void CheckColliders()
	{
		if (!isFiring)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = default(RaycastHit);
			if (Physics.Raycast(ray,out hit, 5))
			{
				Transform transform = hit.transform as Transform;
				if (hit.collider.name == "TriggerControl")
				{
					if (!autoFireHold)
					{
						currentTapReference = triggerTapReference;
					}
					triggerHeldDown = true;
					cameraControlScript.SetNavigate(false);
					if (!isBusy)
					{
						if (hammerSoundHasTriggered)
						{
							PrepFireGun();
						}
						else
						{
							audio.PlayOneShot(emptyClick);
						}
						StartCoroutine(triggerHold());
					}
				}
			}
		}
	}

	/// <summary>
	/// With ammo at 0 it dry-fires and uncocks the gun. Otherwise it fires, starts the auto-fire
	/// timer and then lowers ammo. Because the gun stays cocked, each later press fires again until
	/// ammo is spent: at 1 round the shot leaves 0, and the next press dry-fires.
	/// </summary>
	public virtual void PrepFireGun()
	{
		if (ammo == 0)
		{
			chambered = false;
			gunBody.animation.Play("FireEmpty");
			audio.PlayOneShot(letGo);
			hammerSoundHasTriggered = false;
		}
		if (ammo > 0 && hammerSoundHasTriggered)
		{
			chambered = true;
			FireGun();
			StartCoroutine(ConstantFireTimer());
			if (ammo == 0)
			{
				chambered = false;
			}
			if (ammo > 0)
			{
				ammo--;
				UpdateClip();
			}
		}
	}

	/// <summary>
	/// Plays the recoil clip, then the shell ejection and the flash or sound. bulletsFired feeds
	/// the three-round limit in CheckAutoFire.
	/// </summary>
	public virtual void FireGun()
	{
		if (isTutorialOn && !firstBulletFired)
		{
			firstBulletFired = false;
			StartCoroutine(FadeOut(TutorialTrigger));
		}
		if (ammo == 0)
		{
			TutorialStep(4);
		}
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		StartCoroutine(EjectShell());
		Flash();
		bulletsFired++;
	}

	/// <summary>
	/// Plays the bayonet thrust, sounds the whoosh after 0.35 s and keeps the gun busy for 0.85 s
	/// in total.
	/// </summary>
	public virtual IEnumerator FireBayonet()
	{
		isBusy = true;
		gunBody.animation.Rewind("FireBayonet");
		gunBody.animation.Play("FireBayonet");
		yield return new WaitForSeconds(0.35000f);
		audio.PlayOneShot(whoosh);
		yield return new WaitForSeconds(0.50000f);
		isBusy = false;
	}

	/// <summary>
	/// After 0.065 s, shows the next pooled shell on its first sprite frame and plays its Eject
	/// clip. Random.Range(0, 6) with int arguments gives 0 to 5, so the landing sound comes 0.5 to
	/// 1.0 s later on the next pooled shell source.
	/// </summary>
	public virtual IEnumerator EjectShell()
	{
		yield return new WaitForSeconds(0.06500f);
		GameObject ejectedShell = null;
		int shellIndex = ejectShellReference;
		if (shellIndex == 1)
		{
			ejectedShell = shell1;
		}
		else if (shellIndex == 2)
		{
			ejectedShell = shell2;
		}
		else if (shellIndex == 3)
		{
			ejectedShell = shell3;
		}
		else if (shellIndex == 4)
		{
			ejectedShell = shell4;
		}
		else if (shellIndex == 5)
		{
			ejectedShell = shell5;
		}
		else if (shellIndex == 6)
		{
			ejectedShell = shell6;
		}
		else if (shellIndex == 7)
		{
			ejectedShell = shell7;
		}
		else if (shellIndex == 8)
		{
			ejectedShell = shell8;
		}
		else if (shellIndex == 9)
		{
			ejectedShell = shell9;
		}
		else if (shellIndex == 10)
		{
			ejectedShell = shell10;
		}
		else if (shellIndex == 11)
		{
			ejectedShell = shell11;
		}
		else if (shellIndex == 12)
		{
			ejectedShell = shell12;
		}
		else if (shellIndex == 13)
		{
			ejectedShell = shell13;
		}
		else if (shellIndex == 14)
		{
			ejectedShell = shell14;
		}
		else if (shellIndex == 15)
		{
			ejectedShell = shell15;
		}
		else if (shellIndex == 16)
		{
			ejectedShell = shell16;
		}
		ejectedShell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.12500f, 0));
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		ejectShellReference %= 14;
		ejectShellReference = ejectShellReference + 1;
		int spinSpeed = 0;
		if (isSlowMo)
		{
			// In slow motion, a spin speed of 1 makes ShellSpin skip every other sprite column, so
			// shells tumble at mixed rates.
			spinSpeed = UnityEngine.Random.Range(0, 2);
		}
		StartCoroutine(ShellSpin(ejectedShell, spinSpeed));
		float waitTime = UnityEngine.Random.Range(0, 6);
		waitTime /= 10;
		yield return new WaitForSeconds(0.50000f + waitTime);
		shellSoundMaker[shellSoundEmitter].Stop();
		shellSoundMaker[shellSoundEmitter].Play();
		shellSoundEmitter = shellSoundEmitter + 1;
		if (shellSoundEmitter == shellSoundMaker.Length)
		{
			shellSoundEmitter = 0;
		}
	}

	/// <summary>
	/// Walks an 8-column sheet (u steps of 0.125, v steps of -0.0625). The first pass covers 8
	/// rows, every column or every other column when fast is 1; the second covers 6 rows at every
	/// other column, so 88 frames at speed 0 and 56 at speed 1.
	/// </summary>
	public virtual IEnumerator ShellSpin(GameObject shell, int fast)
	{
		yield return new WaitForSeconds(0.02000f);
		for (float i = 0; i < 8; i += 1)
		{
			for (float j = 0; j < 8; j = j + 1 + fast)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.12500f * j, i * -0.06250f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		for (float k = 0; k < 6; k += 1)
		{
			for (float l = 0; l < 8; l += 2)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.12500f * l, k * -0.06250f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	/// <summary>
	/// Maps ammo values 0 to 50 to their counter textures; any other value leaves the texture
	/// unchanged. Under unlimited ammo, a count of 1 resets ammo to 50 while the counter still
	/// shows the 1 texture until the next call.
	/// </summary>
	public virtual void UpdateClip()
	{
		int ammoCount = ammo;
		if (ammoCount == 0)
		{
			clipIndicator.texture = ammo0;
		}
		else if (ammoCount == 1)
		{
			clipIndicator.texture = ammo1;
			if (unlimitedAmmo)
			{
				ammo = 50;
			}
		}
		else if (ammoCount == 2)
		{
			clipIndicator.texture = ammo2;
		}
		else if (ammoCount == 3)
		{
			clipIndicator.texture = ammo3;
		}
		else if (ammoCount == 4)
		{
			clipIndicator.texture = ammo4;
		}
		else if (ammoCount == 5)
		{
			clipIndicator.texture = ammo5;
		}
		else if (ammoCount == 6)
		{
			clipIndicator.texture = ammo6;
		}
		else if (ammoCount == 7)
		{
			clipIndicator.texture = ammo7;
		}
		else if (ammoCount == 8)
		{
			clipIndicator.texture = ammo8;
		}
		else if (ammoCount == 9)
		{
			clipIndicator.texture = ammo9;
		}
		else if (ammoCount == 10)
		{
			clipIndicator.texture = ammo10;
		}
		else if (ammoCount == 11)
		{
			clipIndicator.texture = ammo11;
		}
		else if (ammoCount == 12)
		{
			clipIndicator.texture = ammo12;
		}
		else if (ammoCount == 13)
		{
			clipIndicator.texture = ammo13;
		}
		else if (ammoCount == 14)
		{
			clipIndicator.texture = ammo14;
		}
		else if (ammoCount == 15)
		{
			clipIndicator.texture = ammo15;
		}
		else if (ammoCount == 16)
		{
			clipIndicator.texture = ammo16;
		}
		else if (ammoCount == 17)
		{
			clipIndicator.texture = ammo17;
		}
		else if (ammoCount == 18)
		{
			clipIndicator.texture = ammo18;
		}
		else if (ammoCount == 19)
		{
			clipIndicator.texture = ammo19;
		}
		else if (ammoCount == 20)
		{
			clipIndicator.texture = ammo20;
		}
		else if (ammoCount == 21)
		{
			clipIndicator.texture = ammo21;
		}
		else if (ammoCount == 22)
		{
			clipIndicator.texture = ammo22;
		}
		else if (ammoCount == 23)
		{
			clipIndicator.texture = ammo23;
		}
		else if (ammoCount == 24)
		{
			clipIndicator.texture = ammo24;
		}
		else if (ammoCount == 25)
		{
			clipIndicator.texture = ammo25;
		}
		else if (ammoCount == 26)
		{
			clipIndicator.texture = ammo26;
		}
		else if (ammoCount == 27)
		{
			clipIndicator.texture = ammo27;
		}
		else if (ammoCount == 28)
		{
			clipIndicator.texture = ammo28;
		}
		else if (ammoCount == 29)
		{
			clipIndicator.texture = ammo29;
		}
		else if (ammoCount == 30)
		{
			clipIndicator.texture = ammo30;
		}
		else if (ammoCount == 31)
		{
			clipIndicator.texture = ammo31;
		}
		else if (ammoCount == 32)
		{
			clipIndicator.texture = ammo32;
		}
		else if (ammoCount == 33)
		{
			clipIndicator.texture = ammo33;
		}
		else if (ammoCount == 34)
		{
			clipIndicator.texture = ammo34;
		}
		else if (ammoCount == 35)
		{
			clipIndicator.texture = ammo35;
		}
		else if (ammoCount == 36)
		{
			clipIndicator.texture = ammo36;
		}
		else if (ammoCount == 37)
		{
			clipIndicator.texture = ammo37;
		}
		else if (ammoCount == 38)
		{
			clipIndicator.texture = ammo38;
		}
		else if (ammoCount == 39)
		{
			clipIndicator.texture = ammo39;
		}
		else if (ammoCount == 40)
		{
			clipIndicator.texture = ammo40;
		}
		else if (ammoCount == 41)
		{
			clipIndicator.texture = ammo41;
		}
		else if (ammoCount == 42)
		{
			clipIndicator.texture = ammo42;
		}
		else if (ammoCount == 43)
		{
			clipIndicator.texture = ammo43;
		}
		else if (ammoCount == 44)
		{
			clipIndicator.texture = ammo44;
		}
		else if (ammoCount == 45)
		{
			clipIndicator.texture = ammo45;
		}
		else if (ammoCount == 46)
		{
			clipIndicator.texture = ammo46;
		}
		else if (ammoCount == 47)
		{
			clipIndicator.texture = ammo47;
		}
		else if (ammoCount == 48)
		{
			clipIndicator.texture = ammo48;
		}
		else if (ammoCount == 49)
		{
			clipIndicator.texture = ammo49;
		}
		else if (ammoCount == 50)
		{
			clipIndicator.texture = ammo50;
		}
	}

	/// <summary>
	/// A silenced shot plays its clip on the main source. An unsilenced shot restarts the muzzle
	/// animation and plays the next pooled shot source, wrapping to 0 at the end of the pool.
	/// </summary>
	public virtual void Flash()
	{
		if (silenced)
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
			if (soundEmitter == soundMaker.Length)
			{
				soundEmitter = 0;
			}
		}
	}

	/// <summary>
	/// Throws out a live round when a chambered slide is pulled back. It works like EjectShell with
	/// 8 pooled objects, no start delay and the lower half of the sprite sheet (v offset 0.5), and
	/// ends with the full-round sound.
	/// </summary>
	public virtual IEnumerator EjectBullet()
	{
		GameObject ejectedBullet = null;
		int bulletIndex = ejectBulletReference;
		if (bulletIndex == 1)
		{
			ejectedBullet = bullet1;
		}
		else if (bulletIndex == 2)
		{
			ejectedBullet = bullet2;
		}
		else if (bulletIndex == 3)
		{
			ejectedBullet = bullet3;
		}
		else if (bulletIndex == 4)
		{
			ejectedBullet = bullet4;
		}
		else if (bulletIndex == 5)
		{
			ejectedBullet = bullet5;
		}
		else if (bulletIndex == 6)
		{
			ejectedBullet = bullet6;
		}
		else if (bulletIndex == 7)
		{
			ejectedBullet = bullet7;
		}
		else if (bulletIndex == 8)
		{
			ejectedBullet = bullet8;
		}
		ejectedBullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, 0.50000f));
		ejectedBullet.active = true;
		ejectedBullet.animation.Rewind("Eject");
		ejectedBullet.animation.Play("Eject");
		ejectBulletReference %= 8;
		ejectBulletReference = ejectBulletReference + 1;
		int spinSpeed = 0;
		if (isSlowMo)
		{
			spinSpeed = UnityEngine.Random.Range(0, 2);
		}
		StartCoroutine(BulletSpin(ejectedBullet, spinSpeed));
		float waitTime = UnityEngine.Random.Range(0, 6);
		waitTime /= 10;
		yield return new WaitForSeconds(0.50000f + waitTime);
		audio.PlayOneShot(shellFull);
	}

	/// <summary>
	/// Same frame walk as ShellSpin, shifted by 0.5 in v so it stays on the bullet rows of the
	/// sheet.
	/// </summary>
	public virtual IEnumerator BulletSpin(GameObject bullet, int fast)
	{
		yield return new WaitForSeconds(0.02000f);
		for (float i = 0; i < 8; i += 1)
		{
			for (float j = 0; j < 8; j = j + 1 + fast)
			{
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.12500f * j, 0.50000f + i * -0.06250f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		for (float k = 0; k < 6; k += 1)
		{
			for (float l = 0; l < 8; l += 2)
			{
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.12500f * l, 0.50000f + k * -0.06250f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	public virtual IEnumerator triggerHold()
	{
		isFiring = true;
		yield return new WaitForSeconds(0.20000f);
		isFiring = false;
	}

	public virtual void CheckSlide()
	{
	}

	public virtual void ToggleFilteredTexture()
	{
	}

	/// <summary>
	/// One frame of drag handling from a raycast up to 5 units. slideCalc = rest + (hit x − grab
	/// x); with rest 0.05, grab 0.30 and finger 0.24 it is −0.01. The slide is drawn only between
	/// −0.012 and rest, but the uncapped value drives the cocking checks in Update.
	/// </summary>
	public virtual IEnumerator SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = default(RaycastHit);
		if (Physics.Raycast(ray,out hit, 5))
		{
			if (hit.collider.name == "SlideControl")
			{
				cameraControlScript.SetNavigate(false);
				if (!slideOffsetCalc)
				{
					slideOffset = hit.point.x;
					slideOffsetCalc = true;
				}
				slideCalc = slideReturnPosition + hit.point.x - slideOffset;
				if (!(slideCalc <= -0.01200f) && !(slideCalc >= slideReturnPosition))
				{
					float slideX = slideCalc;
					Vector3 slidePosition = slide.transform.position;
					slidePosition.x = slideX;
					slide.transform.position = slidePosition;
				}
				userSliding = true;
			}
			if (hit.collider.name == "SightControl" && !movingToOtherSide && !userSliding)
			{
				if (!sightsTouched)
				{
					sightsTouched = true;
					sightsOriginal = hit.point.x;
				}
				// Each 0.01 of drag turns the sight 12 degrees from sightsCurrent, clamped to
				// 0..90; a 0.03 drag gives 36 degrees.
				float sightAngle = sightsCurrent + (hit.point.x - sightsOriginal) * 1200;
				float clampedSightAngle = Mathf.Clamp(sightAngle, 0, 90);
				Vector3 sightAngles = sight.transform.localEulerAngles;
				sightAngles.z = clampedSightAngle;
				sight.transform.localEulerAngles = sightAngles;
			}
			if (hit.collider.name == "MagazineControl" || ammoControlTouched)
			{
				// On the first magazine hit, other colliders are switched off and the magazine
				// collider grows to 0.3, so the finger stays on it during the drag.
				if (!ammoControlTouched)
				{
					ammoControlTouched = true;
					ammoControlOriginalPosition = hit.point.y;
					ammoControlOriginalPositionX = hit.point.x;
					otherColliders.SetActiveRecursively(false);
					if (newAmmoOnScreen)
					{
						newAmmoTouchedOnce = true;
					}
					magazineBoxCollider.size = new Vector3(0.30000f, 0.30000f, 0.05000f);
				}
				ammoControlCurrentPosition = hit.point.y;
				ammoControlCurrentPositionX = hit.point.x;
				// Vertical drag is scaled by 10 and horizontal by −10, so a 0.03 downward drag
				// gives an offset of −0.3.
				ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10;
				ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX) * -10;
				if (ammoAttached)
				{
					// An attached magazine only moves down. Past −0.25 it detaches and the rounds
					// are lost.
					if (!(ammoControlOffset > 0))
					{
						float ammoY = ammoCrateReturnPosition + ammoControlOffset;
						Vector3 ammoPosition = ammoTransform.localPosition;
						ammoPosition.y = ammoY;
						ammoTransform.localPosition = ammoPosition;
					}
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
						float ammoY = ammoCrateReturnPosition + ammoControlOffset;
						Vector3 ammoPosition = ammoTransform.localPosition;
						ammoPosition.y = ammoY;
						ammoTransform.localPosition = ammoPosition;
					}
					if (newAmmoOnScreen)
					{
						// The fresh magazine follows the finger from newAmmoReturnPosition and
						// tilts (y + 0.7) × 10 degrees; at the start y of −1.24 that is −5.4.
						ammoTransform.localPosition = newAmmoReturnPosition + new Vector3(ammoControlOffsetX, ammoControlOffset, 0);
						float tilt = (ammoTransform.localPosition.y + 0.70000f) * 10;
						Vector3 rotation = ammoTransform.localEulerAngles;
						rotation.z = tilt;
						ammoTransform.localEulerAngles = rotation;
						Vector3 ammoPosition = ammoTransform.localPosition;
						// It inserts when its local x lies strictly between −0.9 and −0.2 and its
						// y between −0.34 and 0.14.
						if (!(ammoPosition.x <= -0.90000f) && !(ammoPosition.x >= -0.20000f) && !(ammoPosition.y >= 0.14000f) && !(ammoPosition.y <= -0.34000f) && !ammoAttached)
						{
							audio.PlayOneShot(reload2);
							gunBody.animation.Play("InsertClip");
							ammo = 50;
							UpdateClip();
							ammoAttached = true;
							ammoOnscreen = true;
							newAmmoOnScreen = false;
							ammoNeedsGuiding = false;
							newAmmoTouchedOnce = false;
							ammoAttached = true;
							yield return new WaitForSeconds(0.50000f);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Stores the step and updates the hints. Step 1 shows the slide hint and animated arrow,
	/// mirrored by view side; step 2 shows the trigger hint with the tutorialStep3 texture; steps 4
	/// and 5 change only the text; step 3 is stored with no visible change.
	/// </summary>
	public virtual void TutorialStep(int newStep)
	{
		tutorialStep = newStep;
		int step = tutorialStep;
		if (step == 1)
		{
			tutorialText.texture = tutorialStep1;
			if (viewNormal)
			{
				TutorialSlide.transform.position = new Vector3(0.51200f, 0.73900f, 1);
				TutorialArrow.transform.position = new Vector3(0.39200f, 0.65900f, 1);
				float xScale = 0.06520f;
				Vector3 scale = TutorialArrow.transform.localScale;
				scale.x = xScale;
				TutorialArrow.transform.localScale = scale;
				arrowDestination = 0.33500f;
			}
			else
			{
				TutorialSlide.transform.position = new Vector3(0.48900f, 0.73900f, 1);
				TutorialArrow.transform.position = new Vector3(0.52200f, 0.65900f, 1);
				float xScale = -0.06520f;
				Vector3 scale = TutorialArrow.transform.localScale;
				scale.x = xScale;
				TutorialArrow.transform.localScale = scale;
				arrowDestination = 0.56000f;
			}
			if (isTutorialOn)
			{
				if (TutorialTrigger.enabled)
				{
					StartCoroutine(FadeOut(TutorialTrigger));
				}
				if (!TutorialSlide.enabled)
				{
					StartCoroutine(FadeIn(TutorialSlide));
				}
				if (!TutorialArrow.enabled)
				{
					StartCoroutine(FadeIn(TutorialArrow));
				}
				if (!arrowAnimating)
				{
					StartCoroutine(AnimateArrow());
				}
			}
		}
		else if (step == 2)
		{
			tutorialText.texture = tutorialStep3;
			if (viewNormal)
			{
				TutorialTrigger.transform.position = new Vector3(0.49900f, 0.56200f, 1);
			}
			else
			{
				TutorialTrigger.transform.position = new Vector3(0.49900f, 0.56200f, 1);
			}
			if (isTutorialOn)
			{
				if (!TutorialTrigger.enabled)
				{
					StartCoroutine(FadeIn(TutorialTrigger));
				}
				if (TutorialSlide.enabled)
				{
					StartCoroutine(FadeOut(TutorialSlide));
				}
				if (TutorialArrow.enabled)
				{
					StartCoroutine(FadeOut(TutorialArrow));
				}
			}
		}
		else if (step == 4)
		{
			tutorialText.texture = tutorialStep4;
		}
		else if (step == 5)
		{
			tutorialText.texture = tutorialStep5;
		}
	}

	/// <summary>
	/// Raises alpha from 0 to 0.5 in steps of 0.025, one per frame, so about 20 frames whatever the
	/// timeScale.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn)
	{
		int startAlpha = 0;
		Color color = fadeIn.color;
		color.a = startAlpha;
		fadeIn.color = color;
		fadeIn.enabled = true;
		for (float i = 0; i < 0.50000f; i += 0.02500f)
		{
			float alpha = i;
			color = fadeIn.color;
			color.a = alpha;
			fadeIn.color = color;
			yield return null;
		}
		float endAlpha = 0.50000f;
		color = fadeIn.color;
		color.a = endAlpha;
		fadeIn.color = color;
	}

	/// <summary>
	/// Lowers alpha to 0 over about 20 frames and disables the texture. Alpha is then restored to
	/// 0.5, so a later direct enable, as AnimateArrow does, shows it at full hint strength.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut)
	{
		for (float i = 0.50000f; i > 0; i -= 0.02500f)
		{
			float alpha = i;
			Color color = fadeOut.color;
			color.a = alpha;
			fadeOut.color = color;
			yield return null;
		}
		fadeOut.enabled = false;
		float endAlpha = 0.50000f;
		Color endColor = fadeOut.color;
		endColor.a = endAlpha;
		fadeOut.color = endColor;
	}

	/// <summary>
	/// Looks up the camera-control and muzzle-animation components that the rest of the class
	/// calls, then hides the muzzle flash until the first unsilenced shot.
	/// </summary>
	public virtual void Main()
	{
		cameraControlScript = (M1928CameraControl) mainCamera.GetComponent(
			typeof(M1928CameraControl)) as M1928CameraControl;
		newMuzzleAnimationScript = (AnimatedTextureUV) newMuzzleFlash.GetComponent(
			typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
