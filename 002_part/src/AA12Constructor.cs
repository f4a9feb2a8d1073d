/*
 * Drives an interactive automatic shotgun on a touch screen: it reads touches, keys and
 * accelerometer shakes and turns them into slide pulls, trigger presses, magazine drags, stock
 * moves, camera moves and menu changes. Update is the hub: each frame it eases the camera, drops a
 * loose magazine, latches the slide, and sends touches to the Check methods for whichever menu is
 * open. Firing runs through FireFromButton or CheckColliders, then PrepFireGun, FireGun and a
 * repeating ConstantFireTimer. Timing is handled by coroutines that set and clear busy flags such
 * as isBusy, isFiring, zooming and movingToOtherSide. Ammo, the clip indicator and the tutorial
 * overlay are all updated by this one class through UpdateClip and TutorialStep.
 */
using System;
using UnityEngine;

[Serializable]
public class AA12Constructor : MonoBehaviour
{
	/// <summary>
	/// Screen position of the latest press, captured on mouse-down and used by every GUI HitTest in
	/// the Check methods.
	/// </summary>
	private Vector3 fingerPos;

	/// <summary>
	/// Stays false until the first mouse release. That release only sets it, so the touch in
	/// progress when the scene opens is never treated as input.
	/// </summary>
	public bool firstTouch;

	public GameObject gunBody;

	public GameObject slide;

	public GameObject trigger;

	public GameObject clipFull;

	public GameObject clipEmpty;

	public GameObject chamber;

	public GameObject boltHandle;

	public GameObject innerBarrel;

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

	public GUITexture upperAccessoriesGUI;

	public Texture2D standardSkinButton;

	public Texture2D jungleSkinButton;

	public Texture2D urbanSkinButton;

	public GUITexture tutorialText;

	/// <summary>
	/// Current tutorial step from 1 to 4. TutorialStep sets it, and AnimateArrow keeps looping only
	/// while it stays at the value the loop began with.
	/// </summary>
	public int tutorialStep = 1;

	public Texture2D tutorialStep1;

	public Texture2D tutorialStep2;

	public Texture2D tutorialStep3;

	public Texture2D tutorialStep4;

	public Texture2D tutorialStep5;

	public GUITexture TutorialArrow;

	public GUITexture TutorialTrigger;

	public bool isTutorialOn;

	public bool arrowAnimating;

	public bool arrow2Animating;

	/// <summary>
	/// Screen x that AnimateArrow eases the tutorial arrow toward, set by TutorialStep according to
	/// which side of the gun is shown.
	/// </summary>
	public float arrowDestination;

	public bool firstBulletFired;

	public bool shellGuardUp;

	public bool shellGuardMovingDown;

	public bool shellGuardMovingUp;

	public bool shellGuardWaiting;

	public GameObject magazineCollider;

	public BoxCollider magazineBoxCollider;

	public GameObject otherColliders;

	public GameObject slideColliderControl;

	public Material jungleMaterial;

	public Material urbanMaterial;

	public Material standardMaterial;

	public bool jungleSkinSet;

	public bool urbanSkinSet;

	public bool standardSkinSet = true;

	public Camera mainCamera;

	public bool backToSettings;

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

	public GUITexture GUIControlSettingsTab;

	public GUITexture GUIControlAccessoriesTab;

	public GUITexture GUIControlReloadGrenade;

	public GUITexture GUIControlGrenade;

	public GUITexture GUIControlNormal;

	public GUITexture settingsMenuGUI;

	public GUITexture accessoriesMenuGUI;

	public GUITexture slowMoGUI;

	public Texture2D slowMo2DTexture;

	public Texture2D fastMo2DTexture;

	public GUITexture skinGUI;

	public Texture2D standard2DTexture;

	public Texture2D urban2DTexture;

	public Texture2D jungle2DTexture;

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

	public Texture2D ammoBumpReverse;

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

	/// <summary>
	/// Last held-touch position. Slide and magazine dragging use raycast hit points instead, so
	/// this is only recorded.
	/// </summary>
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
	/// True while a fire press is held. CheckAutoFire fires again only while it stays true, and
	/// every mouse release clears it.
	/// </summary>
	public bool triggerHeldDown;

	public bool isSettingsMenu;

	public bool isAccessoriesMenu;

	public bool isSwiping;

	public bool isFiring;

	/// <summary>
	/// Blocks firing, reloading and opening settings while a reload or settings toggle coroutine is
	/// running.
	/// </summary>
	public bool isBusy;

	/// <summary>
	/// Set by SlideTouch whenever the finger is on the slide collider. Update uses it to run the
	/// slide latch logic and to decide how to release the slide.
	/// </summary>
	public bool userSliding;

	public bool triggerSliding;

	public bool cockPosition1;

	public bool cockPosition2;

	public bool busyCockingPart1;

	public bool busyCockingPart2;

	/// <summary>
	/// True when a round is in the chamber. CheckAutoFire fires only when this is set and otherwise
	/// plays the empty animation.
	/// </summary>
	public bool chambered;

	public bool unlimitedAmmo;

	public bool regularThumbstick;

	public bool triggerPulledBack;

	public bool lightsOn;

	public bool justShook;

	public bool spentRound;

	public bool movingToOtherSide;

	public bool zooming;

	public bool zoomedIn;

	public bool isSlowMo;

	public bool slideOffsetCalc;

	public bool triggerOffsetCalc;

	/// <summary>
	/// Counts mouse releases. ConstantFireTimer compares it with currentTapReference to tell
	/// whether the same press is still held after a shot.
	/// </summary>
	public int triggerTapReference;

	/// <summary>
	/// Snapshot of triggerTapReference taken when a press starts firing, unless AutoFireHold is
	/// active.
	/// </summary>
	public int currentTapReference;

	public bool autoFireHold;

	/// <summary>
	/// Latch that means the slide has been pulled fully back, past -0.132. Firing requires it, and
	/// PrepFireGun or CheckAutoFire clear it when the slide runs forward on an empty magazine.
	/// </summary>
	public bool hammerSoundHasTriggered;

	public bool needsBump;

	/// <summary>
	/// Set when the finger lifts while the slide latch is set, so the slide stays at the rear
	/// instead of snapping forward.
	/// </summary>
	public bool topLock;

	public bool loadingDelay;

	public bool blueShellSliding;

	public bool blueShellLoading;

	public bool viewNormal = true;

	/// <summary>
	/// Z offset the camera eases toward in Update. ToggleOtherSide sets it to 1.72 partway through
	/// the turn and to 3.4 or 0 when the turn ends.
	/// </summary>
	public float viewDifferentOffset;

	public float viewHeightJumpOffset;

	public bool stockTouched;

	public float stockTouchOriginal;

	public bool stockExtended = true;

	public bool stockMoving;

	public int ammo = 20;

	/// <summary>
	/// Cycles 1 to 4 to pick which of the four pooled casing or shell objects EjectSpent or
	/// EjectBullet animates next.
	/// </summary>
	public int ammoReference = 1;

	public int reloadReference = 1;

	public int projectedAmmo = 20;

	public int zoomDirection;

	/// <summary>
	/// Not read or written by the methods in this class.
	/// </summary>
	public float cockVector;

	public float originalHitPoint;

	public int ejectShellReference = 1;

	public int ejectBulletReference = 1;

	public int blueShellsToLoad;

	/// <summary>
	/// Hit-point x on the slide collider when the drag began. SlideTouch subtracts it so the slide
	/// moves by the finger's change in position rather than jumping to the finger.
	/// </summary>
	public float slideOffset;

	/// <summary>
	/// Slide x the finger is asking for, equal to slideReturnPosition plus the finger's x movement.
	/// Update compares it with -0.132, -0.13 and slideReturnPosition - 0.01 to latch and release
	/// the slide.
	/// </summary>
	public float slideCalc;

	public float slideReturnPosition;

	public float blueShellOffset;

	public float blueShellCalc;

	public bool blueShellCalculated;

	public float triggerOffset;

	public float triggerCalc;

	public float triggerReturnPosition;

	/// <summary>
	/// Multiplier that matches Time.timeScale: 1 normally and 0.25 in slow motion. Waits are
	/// multiplied by it and lerp rates are divided by it, so those motions take the same real time
	/// at either speed.
	/// </summary>
	public float slowMoFactor;

	public float inputAcceleration;

	/// <summary>
	/// The three myAccelerometer fields hold a low-pass filtered copy of the accelerometer. Each
	/// FixedUpdate moves them 10% of the way toward the raw reading.
	/// </summary>
	public float myAccelerometer1;

	public float myAccelerometer2;

	public float myAccelerometer3;

	/// <summary>
	/// Time of the last shake over the threshold. A new shake counts only after 0.5 seconds have
	/// passed since then.
	/// </summary>
	public float lastTime;

	public float topLockOffset;

	public float ammoTextureOffset;

	/// <summary>
	/// Wait between casing and shell spin frames in the Spin coroutines. Only SlowMo sets it, to
	/// 0.016 normally or 0.01 in slow motion.
	/// </summary>
	public float animationFrameTime;

	public float blueShellReturnPosition1;

	public float blueShellReturnPosition2;

	public float blueShellReturnPosition3;

	public float blueShellReturnPosition4;

	/// <summary>
	/// Not read or written by the methods in this class.
	/// </summary>
	public UnityScript.Lang.Array blueShellStatusArray = new UnityScript.Lang.Array(new object[4] { 1, 1, 1, 1 });

	public int currentBlueShell;

	public Vector3 originalCameraPosition;

	public bool ammoControlTouched;

	public float ammoControlOriginalPosition;

	public float ammoControlCurrentPosition;

	/// <summary>
	/// True while the magazine is seated. Pulling it down in SlideTouch clears it and empties the
	/// gun, and a reload or an insert sets it again.
	/// </summary>
	public bool ammoAttached = true;

	public float ammoControlOffset;

	public float ammoControlAdjustedOffset;

	public float ammoCrateReturnPosition;

	/// <summary>
	/// True while the detached original magazine is still falling on screen. Update clears it once
	/// the magazine drops below y -7.
	/// </summary>
	public bool ammoOnscreen = true;

	/// <summary>
	/// True once a fresh magazine from GetNewAmmo is available to drag into the gun.
	/// </summary>
	public bool newAmmoOnScreen;

	public Transform ammoTransform;

	/// <summary>
	/// Extra fall distance per frame for a dropping magazine. It grows by 0.015 each frame so the
	/// fall speeds up, and it resets to 0 when a drop ends.
	/// </summary>
	public float ammoAcceleration;

	public bool ammoNeedsGuiding;

	/// <summary>
	/// Local position where a new magazine starts. Drag offsets are added to it in SlideTouch.
	/// </summary>
	public Vector3 newAmmoReturnPosition;

	public float ammoControlOriginalPositionX;

	public float ammoControlCurrentPositionX;

	public float ammoControlOffsetX;

	/// <summary>
	/// Set when the finger first grabs the new magazine. Until then Update does not let that
	/// magazine fall.
	/// </summary>
	public bool newAmmoTouchedOnce;

	public bool gettingAmmo;

	public AA12CameraControl cameraControlScript;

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
	/// Ends the analytics session when the app pauses and starts one when it resumes. The 120000 ms
	/// continue window (2 minutes) is set before ending so that a short pause can be resumed within
	/// it.
	/// </summary>
	public virtual void OnApplicationPause(bool paused)
	{
		bool pausedState = true;
		if (paused == pausedState)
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
	/// Resets the per-scene state before play begins. It relies on cameraControlScript and
	/// newMuzzleAnimationScript already being assigned, which Main does.
	/// </summary>
	public virtual void Start()
	{
		FlurryAndroid.onPageView();
		FlurryAndroid.logEvent("Launched Gun - AA12", false);
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		cockPosition2 = true;
		cockPosition1 = false;
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.texture = fastMo2DTexture;
		ammo = 20;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		gunBody.animation.wrapMode = WrapMode.ClampForever;
		// The slide, trigger and magazine rest positions are sampled 0.2 seconds later in
		// cacheReturnPosition. Until then slideReturnPosition is 0.
		StartCoroutine_Auto(cacheReturnPosition());
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		// The saved direction is -1 for inverted or 1 for regular. A missing key returns 0, so it
		// falls into the regular branch.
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
		// Each casing and shell quad is set to the first cell of its sprite sheet. The Spin
		// coroutines later step the x offset in 1/16 (0.0625) increments from here.
		spent1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f, 0f));
		spent2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f, 0f));
		spent3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f, 0f));
		spent4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f, 0f));
		bullet1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f, -0.125f));
		bullet2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f, -0.125f));
		bullet3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f, -0.125f));
		bullet4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f, -0.125f));
		// Time.timeScale is global and survives scene loads, so it is reset here together with
		// slowMoFactor to match normal speed.
		Time.timeScale = 1f;
		slowMoFactor = 1f;
		// Parenting the muzzle flash and smoke emitters to the gun body makes them follow its
		// animations.
		newMuzzleFlash.transform.parent = gunBody.transform;
		muzzleSmoke.transform.parent = gunBody.transform;
		chamberSmoke.transform.parent = gunBody.transform;
		chamberPuff.transform.parent = gunBody.transform;
	}

	/// <summary>
	/// Records rest positions after a 0.2 second delay and attaches the magazine collider to the
	/// full clip so that collider moves whenever the clip is dragged or dropped.
	/// </summary>
	public virtual System.Collections.IEnumerator cacheReturnPosition()
	{
		yield return new WaitForSeconds(0.2f);
		slideReturnPosition = slide.transform.position.x;
		triggerReturnPosition = -0.1351616f;
		ammoTransform = clipFull.transform;
		magazineCollider.transform.parent = ammoTransform;
		ammoCrateReturnPosition = ammoTransform.localPosition.y;
		newAmmoReturnPosition = new Vector3(-1.57f, -1.51f, -0.06f);
	}

	/// <summary>
	/// Detects a shake by subtracting the filtered acceleration from the raw acceleration and
	/// measuring what is left. For example, with the filter at 0 and a raw x of 2.5, the filter
	/// becomes 0.25, leaving 2.25, which is at least 2.2 and counts as a shake.
	/// </summary>
	public virtual void FixedUpdate()
	{
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		float shakeMagnitude = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
		// The 0.5 second gate uses lastTime, which is updated for every shake over the threshold,
		// including shakes that could not fire because the gun was busy or firing.
		if (!(shakeMagnitude < 2.2f) && !(Time.time <= lastTime + 0.5f))
		{
			if (!isFiring && !isBusy && !justShook)
			{
				justShook = true;
				// justShook stays true for 0.1 seconds, which keeps FireFromButton from marking
				// the trigger as held. As a result a shake fires a single shot and does not start
				// auto fire.
				StartCoroutine_Auto(ShakeHold());
				FireFromButton();
			}
			lastTime = Time.time;
		}
	}

	public virtual System.Collections.IEnumerator ShakeHold()
	{
		yield return new WaitForSeconds(0.1f);
		justShook = false;
	}

	/// <summary>
	/// Per-frame driver: camera easing, magazine falls, slide latching, and touch routing. Touch
	/// routing depends on firstTouch and on which menu is open.
	/// </summary>
	public virtual void Update()
	{
		bool expectedSliding = true;
		if (!zoomedIn)
		{
			// When not zoomed, the whole camera position eases toward the side-view target with
			// rate deltaTime*25/slowMoFactor. Dividing by 0.25 in slow motion makes up for
			// deltaTime being scaled down.
			if (mainCamera.transform.position != originalCameraPosition + new Vector3(0f, 0f, viewDifferentOffset))
			{
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25f / slowMoFactor);
			}
		}
		else if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
		{
			// When zoomed, only z eases, so the zoomed framing in x and y is not pulled back to
			// the original.
			float cameraZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25f / slowMoFactor);
			Vector3 position = cameraTransform.position;
			position.z = cameraZ;
			cameraTransform.position = position;
		}
		if (!ammoAttached && ammoOnscreen)
		{
			if (!ammoControlTouched)
			{
				// The fall speeds up each frame: it moves 0.05, then 0.065, then 0.08 and so on,
				// while the finger is not holding the magazine.
				float droppedY = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
				Vector3 localPosition = ammoTransform.localPosition;
				localPosition.y = droppedY;
				ammoTransform.localPosition = localPosition;
				ammoAcceleration += 0.015f;
			}
			// Once the dropped magazine is below y -7 it counts as gone, and GetNewAmmo brings in
			// a replacement.
			if (!(ammoTransform.localPosition.y >= -7f))
			{
				ammoOnscreen = false;
				StartCoroutine_Auto(GetNewAmmo());
				ammoAcceleration = 0f;
			}
		}
		if (newAmmoOnScreen && !ammoAttached)
		{
			if (!ammoControlTouched && newAmmoTouchedOnce)
			{
				float droppedY = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
				Vector3 localPosition = ammoTransform.localPosition;
				localPosition.y = droppedY;
				ammoTransform.localPosition = localPosition;
				ammoAcceleration += 0.015f;
			}
			// A new magazine that was grabbed and then let go falls the same way, but it uses a
			// lower -10 cutoff before another replacement is requested.
			if (!(ammoTransform.localPosition.y >= -10f))
			{
				newAmmoOnScreen = false;
				StartCoroutine_Auto(GetNewAmmo());
				ammoAcceleration = 0f;
				newAmmoTouchedOnce = false;
			}
		}
		if (userSliding)
		{
			// Pulling the slide past -0.132 snaps it to -0.133 and sets the latch. The chamber
			// counts as loaded only if the magazine holds ammo.
			if (!(slideCalc >= -0.132f) && !hammerSoundHasTriggered)
			{
				hammerSoundHasTriggered = true;
				Vector3 slidePosition = slide.transform.position;
				slidePosition.x = -0.133f;
				slide.transform.position = slidePosition;
				chambered = ((ammo != 0) ? true : false);
				audio.PlayOneShot(pullBack);
				if (ammo > 0)
				{
					TutorialStep(3);
				}
				else
				{
					TutorialStep(4);
				}
			}
			// Hysteresis: the latch clears only after the slide comes forward past -0.13, so a
			// finger jittering near the back does not retrigger it.
			if (!(slideCalc <= -0.13f) && hammerSoundHasTriggered)
			{
				hammerSoundHasTriggered = false;
			}
			// A latched slide that returns within 0.01 of rest snaps home and feeds a round from
			// the magazine. When the magazine is empty the chamber is left empty instead.
			if (!(slideCalc <= slideReturnPosition - 0.01f) && hammerSoundHasTriggered)
			{
				hammerSoundHasTriggered = false;
				Vector3 slidePosition = slide.transform.position;
				slidePosition.x = slideReturnPosition;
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
		// Back key: resets the time scale before leaving, and stores the target level so the
		// Loading scene can read it.
		if (Input.GetKeyUp(KeyCode.Escape) && firstTouch)
		{
			Time.timeScale = 1f;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		if (Input.GetKeyUp(KeyCode.Menu) && firstTouch)
		{
			audio.PlayOneShot(menuSound1);
			StartCoroutine_Auto(ToggleSettings());
		}
		// A press is sent to one set of checks depending on the open menu. Each check hit-tests
		// fingerPos on its own, so one press can trigger more than one check.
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
				CheckUpperRail();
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
		if (Input.GetMouseButtonUp(0))
		{
			if (firstTouch)
			{
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				// Every release opens a 0.11 second AutoFireHold window and bumps
				// triggerTapReference, which cancels any pending auto-fire chain from the previous
				// press.
				StartCoroutine_Auto(AutoFireHold());
				triggerTapReference++;
				triggerHeldDown = false;
				GUIFireButton.texture = fireButtonInactiveGUI;
				cameraControlScript.SetNavigate(true);
				originalHitPoint = 0f;
				// The release logic for the slide, trigger, stock and magazine runs only outside
				// the settings menu.
				if (!isSettingsMenu)
				{
					if (userSliding == expectedSliding)
					{
						if (hammerSoundHasTriggered)
						{
							// A slide that was pulled fully back stays back instead of springing
							// forward.
							topLock = true;
						}
						else
						{
							// The release click volume scales with how far the slide was pulled.
							// For example, slideCalc -0.09 gives (0.09 - 0.03)/0.08 = 0.75. At
							// slideCalc -0.04 the volume is 0.125, which is not above the cutoff,
							// so the release is silent.
							float pullDistance = 0f - slideCalc - 0.03f;
							pullDistance = Mathf.Clamp(pullDistance, 0f, 0.08f);
							float volume = pullDistance / 0.08f;
							userSliding = false;
							if (!(volume <= 0.125f))
							{
								audio.PlayOneShot(letGo, volume);
							}
							topLock = false;
							topLockOffset = 0f;
							slideOffsetCalc = false;
							Vector3 slidePosition = slide.transform.position;
							slidePosition.x = slideReturnPosition;
							slide.transform.position = slidePosition;
							TutorialStep(1);
						}
					}
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					stockTouched = false;
					// Re-enables the colliders that SlideTouch turned off while the magazine was
					// being dragged.
					otherColliders.SetActiveRecursively(true);
					magazineCollider.active = true;
					if (ammoControlTouched)
					{
						if (ammoAttached)
						{
							Vector3 localPosition = ammoTransform.localPosition;
							localPosition.y = ammoCrateReturnPosition;
							ammoTransform.localPosition = localPosition;
						}
						// Shrinks the magazine collider back from the enlarged 0.3 x 0.3 drag
						// size. An attached magazine that was only partly pulled also snaps back
						// to its seat.
						magazineBoxCollider.size = new Vector3(0.09f, 0.12f, 0.05f);
					}
					ammoControlTouched = false;
				}
			}
			else
			{
				// The first release after the scene loads only turns input on.
				firstTouch = true;
			}
		}
		// While a touch is held, SlideTouch is started every frame and raycasts again from the
		// current pointer position.
		if (Input.GetMouseButton(0) && firstTouch)
		{
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
			if (!isSettingsMenu)
			{
				StartCoroutine_Auto(SlideTouch());
			}
		}
	}

	public virtual void CheckBackToGunSelection()
	{
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			Time.timeScale = 1f;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}

	public virtual void Exit()
	{
		PlayerPrefs.SetString("LoadLevel", "GunSelection");
		audio.PlayOneShot(menuSound1);
		Application.LoadLevel("Loading");
	}

	public virtual void CheckZoom()
	{
		if (GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming)
		{
			StartCoroutine_Auto(Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Toggles zoom by stepping the field of view one degree per wait. Zooming out goes 9 to 17 and
	/// ends at 18.25, and zooming in goes 18.2 to 10.2 and ends at 9.175. Each wait is 0.016
	/// seconds scaled by slowMoFactor, so the real-time speed is the same in slow motion.
	/// </summary>
	public virtual System.Collections.IEnumerator Zoom()
	{
		if (zoomedIn)
		{
			zooming = true;
			zoomedIn = false;
			GUIZoomButton.texture = zoomButtonInactiveGUI;
			for (float i = 9f; i < 18f; i += 1f)
			{
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
			cameraControlScript.SetZoom(false);
		}
		else
		{
			zooming = true;
			zoomedIn = true;
			if (isTutorialOn)
			{
				// The tutorial overlay is switched off before zooming in.
				ToggleTutorialObjects();
			}
			GUIZoomButton.texture = zoomButtonActiveGUI;
			for (float i = 18.2f; i > 10f; i -= 1f)
			{
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
			cameraControlScript.SetZoom(true);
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
	/// Toggles between normal speed and quarter speed. Time.timeScale, slowMoFactor, audio pitch,
	/// casing frame time and the camera control speeds all change together, so they should be kept
	/// in step if any one of them changes.
	/// </summary>
	public virtual void SlowMo()
	{
		if (isSlowMo)
		{
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1f;
			slowMoGUI.texture = fastMo2DTexture;
			audio.pitch = 1f;
			Time.timeScale = 1f;
			slowMoFactor = 1f;
			cameraControlScript.speed = 1f;
			animationFrameTime = 0.016f;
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
			cameraControlScript.speed = 2f;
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
	/// Toggles unlimited ammo. Switching it on also refills the magazine to 20 and refreshes the
	/// indicator, while switching it off leaves the current count as it is.
	/// </summary>
	public virtual void LimitAmmo()
	{
		if (unlimitedAmmo)
		{
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.texture = limitedAmmoTexture;
			return;
		}
		audio.PlayOneShot(menuSound2);
		unlimitedAmmo = true;
		unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
		ammo = 20;
		UpdateClip();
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
	/// Flips the thumbstick direction and saves it in PlayerPrefs, where Start reads it on the next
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
		if (GUIControlAccessoriesTab.guiTexture.HitTest(fingerPos))
		{
			ChooseAccessories();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Switches from the settings panel to the accessories panel. isSettingsMenu stays true, so
	/// Update sends touches to the accessories branch.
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
		upperAccessoriesGUI.enabled = true;
	}

	public virtual void CheckUpperRail()
	{
		if (upperAccessoriesGUI.guiTexture.HitTest(fingerPos))
		{
			ToggleUpperRail();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Cycles the skin standard, then jungle, then urban, then back to standard. skinChanged stops
	/// later blocks in the same call from also running. Without it, a standard skin would become
	/// jungle and then urban within one tap.
	/// </summary>
	public virtual void ToggleUpperRail()
	{
		int skinChanged = 0;
		if (standardSkinSet && skinChanged == 0)
		{
			audio.PlayOneShot(menuSound1);
			standardSkinSet = false;
			jungleSkinSet = true;
			urbanSkinSet = false;
			gunBody.renderer.material = jungleMaterial;
			gunBack.renderer.material = jungleMaterial;
			slide.renderer.material = jungleMaterial;
			trigger.renderer.material = jungleMaterial;
			clipFull.renderer.material = jungleMaterial;
			clipEmpty.renderer.material = jungleMaterial;
			chamber.renderer.material = jungleMaterial;
			boltHandle.renderer.material = jungleMaterial;
			innerBarrel.renderer.material = jungleMaterial;
			// The jungle texture sheet is loaded into the shared material after the material has
			// been assigned to every gun part.
			jungleMaterial.mainTexture = OBBPackageInfo.LoadTexture(OBBPackageInfo.bundleGroups.AA12, "AA12Sheet-Jungle");
			upperAccessoriesGUI.texture = jungleSkinButton;
			skinChanged = 1;
		}
		if (jungleSkinSet && skinChanged == 0)
		{
			audio.PlayOneShot(menuSound1);
			standardSkinSet = false;
			jungleSkinSet = false;
			urbanSkinSet = true;
			gunBody.renderer.material = urbanMaterial;
			gunBack.renderer.material = urbanMaterial;
			slide.renderer.material = urbanMaterial;
			trigger.renderer.material = urbanMaterial;
			clipFull.renderer.material = urbanMaterial;
			clipEmpty.renderer.material = urbanMaterial;
			chamber.renderer.material = urbanMaterial;
			boltHandle.renderer.material = urbanMaterial;
			innerBarrel.renderer.material = urbanMaterial;
			urbanMaterial.mainTexture = OBBPackageInfo.LoadTexture(OBBPackageInfo.bundleGroups.AA12, "AA12Sheet-Urban");
			upperAccessoriesGUI.texture = urbanSkinButton;
			skinChanged = 1;
		}
		if (urbanSkinSet && skinChanged == 0)
		{
			audio.PlayOneShot(menuSound1);
			standardSkinSet = true;
			jungleSkinSet = false;
			urbanSkinSet = false;
			gunBody.renderer.material = standardMaterial;
			gunBack.renderer.material = standardMaterial;
			slide.renderer.material = standardMaterial;
			trigger.renderer.material = standardMaterial;
			clipFull.renderer.material = standardMaterial;
			clipEmpty.renderer.material = standardMaterial;
			chamber.renderer.material = standardMaterial;
			boltHandle.renderer.material = standardMaterial;
			innerBarrel.renderer.material = standardMaterial;
			standardMaterial.mainTexture = OBBPackageInfo.LoadTexture(OBBPackageInfo.bundleGroups.AA12, "AA12Sheet");
			upperAccessoriesGUI.texture = standardSkinButton;
			skinChanged = 1;
		}
	}

	/// <summary>
	/// Outside the accessories panel, the settings button opens settings only when it is closed and
	/// the gun is not busy. Inside the accessories panel, the settings tab returns to the settings
	/// panel and sets backToSettings to choose that branch.
	/// </summary>
	public virtual void CheckSettings()
	{
		if (!isAccessoriesMenu)
		{
			if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
			{
				StartCoroutine_Auto(ToggleSettings());
			}
		}
		else if (GUIControlSettingsTab.guiTexture.HitTest(fingerPos))
		{
			backToSettings = true;
			StartCoroutine_Auto(ToggleSettings());
		}
	}

	/// <summary>
	/// Opens settings, closes it, or returns from accessories to settings, depending on
	/// isSettingsMenu, isAccessoriesMenu and backToSettings. isBusy is held for one frame so a
	/// reload or a second toggle cannot start during the switch.
	/// </summary>
	public virtual System.Collections.IEnumerator ToggleSettings()
	{
		isBusy = true;
		if (isSettingsMenu)
		{
			if (isAccessoriesMenu && !backToSettings)
			{
				audio.PlayOneShot(menuSound1);
				isSettingsMenu = false;
				isAccessoriesMenu = false;
				accessoriesMenuGUI.enabled = false;
				upperAccessoriesGUI.enabled = false;
				isSettingsMenu = false;
				GUISettingsButton.texture = settingsButtonInactiveGUI;
				settingsMenuGUI.enabled = false;
				slowMoGUI.enabled = false;
				unlimitedAmmoGUI.enabled = false;
				thumbstickControlGUI.enabled = false;
				otherSideGUI.enabled = true;
				topMenuGUI.enabled = false;
			}
			else if (isAccessoriesMenu && backToSettings)
			{
				audio.PlayOneShot(menuSound2);
				isSettingsMenu = true;
				isAccessoriesMenu = false;
				upperAccessoriesGUI.enabled = false;
				GUISettingsButton.texture = settingsButtonActiveGUI;
				settingsMenuGUI.enabled = true;
				accessoriesMenuGUI.enabled = false;
				slowMoGUI.enabled = true;
				unlimitedAmmoGUI.enabled = true;
				thumbstickControlGUI.enabled = true;
				otherSideGUI.enabled = false;
				topMenuGUI.enabled = true;
				backToSettings = false;
				if (isTutorialOn)
				{
					ToggleTutorialObjects();
				}
			}
			else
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
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			isAccessoriesMenu = false;
			upperAccessoriesGUI.enabled = false;
			GUISettingsButton.texture = settingsButtonActiveGUI;
			settingsMenuGUI.enabled = true;
			accessoriesMenuGUI.enabled = false;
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

	/// <summary>
	/// A tap outside the settings panel closes it. Taps on the gun-select button are excluded so
	/// that button's own handler can act.
	/// </summary>
	public virtual void CheckCloseSettings()
	{
		if (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine_Auto(ToggleSettings());
		}
	}

	public virtual void CheckOtherSide()
	{
		if (otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide)
		{
			StartCoroutine_Auto(ToggleOtherSide());
		}
	}

	/// <summary>
	/// Turns the camera to the other side of the gun in two phases. It first eases back and up
	/// using offset 1.72 and height 0.175. After 0.25 seconds of real time it swaps the visible
	/// models, rotates the camera 180 degrees, and sets the final offset, 3.4 for the back view or
	/// 0 for the normal view. movingToOtherSide stays set until 0.2 seconds later to block slide
	/// drags and repeat taps.
	/// </summary>
	public virtual System.Collections.IEnumerator ToggleOtherSide()
	{
		movingToOtherSide = true;
		if (viewNormal)
		{
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBody.renderer.enabled = false;
			slide.renderer.enabled = false;
			gunBack.renderer.enabled = true;
			if (isTutorialOn)
			{
				// Re-running the current step moves the arrow and trigger hints to their positions
				// for the new side.
				TutorialStep(tutorialStep);
			}
			Vector3 localEulerAngles = mainCamera.transform.localEulerAngles;
			localEulerAngles.y = 180;
			mainCamera.transform.localEulerAngles = localEulerAngles;
			viewDifferentOffset = 3.4f;
			viewHeightJumpOffset = 0f;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
		else
		{
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBody.renderer.enabled = true;
			slide.renderer.enabled = true;
			gunBack.renderer.enabled = false;
			if (isTutorialOn)
			{
				TutorialStep(tutorialStep);
			}
			Vector3 localEulerAngles = mainCamera.transform.localEulerAngles;
			localEulerAngles.y = 0;
			mainCamera.transform.localEulerAngles = localEulerAngles;
			viewDifferentOffset = 0f;
			viewHeightJumpOffset = 0f;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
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
	/// Turning the tutorial on also leaves slow motion and zooms out before showing the current
	/// step. Turning it off hides the text and arrow and fades out the trigger hint.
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
			if (zoomedIn)
			{
				StartCoroutine_Auto(Zoom());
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
				StartCoroutine_Auto(FadeOut(TutorialTrigger));
			}
		}
	}

	/// <summary>
	/// Slides the tutorial arrow toward arrowDestination. Each 0.016 second wait moves it a
	/// fraction deltaTime*4/slowMoFactor of the remaining distance. The loop ends once the step
	/// changes or the tutorial is turned off, and arrowAnimating or arrow2Animating stops a second
	/// copy from starting.
	/// </summary>
	public virtual System.Collections.IEnumerator AnimateArrow()
	{
		TutorialArrow.enabled = true;
		Transform arrowTransform = TutorialArrow.transform;
		if (tutorialStep == 1)
		{
			arrowAnimating = true;
			while (tutorialStep == 1 && isTutorialOn)
			{
				float arrowX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4f / slowMoFactor);
				Vector3 position = arrowTransform.position;
				position.x = arrowX;
				arrowTransform.position = position;
				yield return new WaitForSeconds(0.016f);
			}
			arrowAnimating = false;
		}
		else if (tutorialStep == 2)
		{
			arrow2Animating = true;
			while (tutorialStep == 2 && isTutorialOn)
			{
				float arrowX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4f / slowMoFactor);
				Vector3 position = arrowTransform.position;
				position.x = arrowX;
				arrowTransform.position = position;
				yield return new WaitForSeconds(0.016f);
			}
			arrow2Animating = false;
		}
	}

	public virtual void CheckFireButton()
	{
		if (GUIFireButton.guiTexture.HitTest(fingerPos))
		{
			triggerHeldDown = true;
			GUIFireButton.texture = fireButtonActiveGUI;
			if (!isBusy && !isFiring)
			{
				FireFromButton();
				cameraControlScript.SetNavigate(false);
			}
		}
	}

	/// <summary>
	/// Shared fire path for the on-screen button and for shakes. It fires only when the slide latch
	/// is set and otherwise clicks. It then starts triggerHold, which keeps isFiring set for 0.2
	/// seconds.
	/// </summary>
	public virtual void FireFromButton()
	{
		if (!justShook)
		{
			triggerHeldDown = true;
		}
		if (!autoFireHold)
		{
			// During the 0.11 second window after a release the old tap reference is kept. It no
			// longer matches the bumped counter, so a very quick re-tap fires once without
			// starting an auto-fire chain.
			currentTapReference = triggerTapReference;
		}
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
			if (ammo == 0)
			{
				chambered = false;
			}
			StartCoroutine_Auto(triggerHold());
		}
	}

	public virtual void CheckReloadButton()
	{
		if (GUIControlReload.guiTexture.HitTest(fingerPos))
		{
			cameraControlScript.SetNavigate(false);
			StartCoroutine_Auto(Reload());
		}
	}

	/// <summary>
	/// Swaps magazines. The old one animates out over 0.8 seconds unless a new one is already on
	/// screen. Then the new one goes in, the count becomes 20, and the tutorial resumes after 0.55
	/// seconds. ammo is set to 0 first so the gun cannot fire from the old magazine during the
	/// swap.
	/// </summary>
	public virtual System.Collections.IEnumerator Reload()
	{
		gettingAmmo = true;
		if (!isBusy && !isFiring)
		{
			ammo = 0;
			isBusy = true;
			if (!newAmmoOnScreen)
			{
				gunBody.animation.Rewind("ClipOut");
				gunBody.animation.Play("ClipOut");
				audio.PlayOneShot(reload1);
				yield return new WaitForSeconds(0.8f);
			}
			gunBody.animation.Rewind("ClipIn");
			gunBody.animation.Play("ClipIn");
			ammo = 20;
			UpdateClip();
			newAmmoOnScreen = false;
			ammoOnscreen = true;
			ammoNeedsGuiding = false;
			newAmmoTouchedOnce = false;
			ammoAttached = true;
			clipFull.renderer.enabled = true;
			clipEmpty.renderer.enabled = false;
			yield return new WaitForSeconds(0.55f);
			audio.PlayOneShot(reload2);
			clipFull.active = true;
			isBusy = false;
			if (hammerSoundHasTriggered)
			{
				TutorialStep(3);
			}
			else
			{
				TutorialStep(1);
			}
		}
		gettingAmmo = false;
	}

	/// <summary>
	/// Brings in a replacement magazine after the old one falls off screen: a 1 second wait, the
	/// appear animation, then 0.5 seconds more before the magazine can be dragged.
	/// </summary>
	public virtual System.Collections.IEnumerator GetNewAmmo()
	{
		clipFull.renderer.enabled = true;
		clipEmpty.renderer.enabled = false;
		gettingAmmo = true;
		audio.PlayOneShot(reload3);
		clipIndicator.enabled = true;
		yield return new WaitForSeconds(1f);
		gunBody.animation.Play("ClipAppear");
		yield return new WaitForSeconds(0.5f);
		newAmmoOnScreen = true;
		ammoNeedsGuiding = true;
		gettingAmmo = false;
	}

	/// <summary>
	/// Adds one round after 0.5 seconds in total, then points the tutorial at the trigger or the
	/// slide depending on whether a round is chambered.
	/// </summary>
	public virtual System.Collections.IEnumerator LoadBlueShell()
	{
		blueShellLoading = true;
		blueShellsToLoad++;
		yield return new WaitForSeconds(0.4f);
		audio.PlayOneShot(loadSound);
		yield return new WaitForSeconds(0.1f);
		ammo++;
		UpdateClip();
		blueShellLoading = false;
		if (ammo < 20)
		{
			if (chambered)
			{
				TutorialStep(3);
			}
			else
			{
				TutorialStep(1);
			}
		}
	}

	/// <summary>
	/// Toggles the light only when the pointer ray hits the LightControl collider within 5 units.
	/// </summary>
	public virtual void CheckLightSwitch()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hitInfo = default(RaycastHit);
		if (Physics.Raycast(ray, out hitInfo, 5f))
		{
			if (hitInfo.collider.name == "LightControl")
			{
				ToggleLight();
			}
		}
	}

	/// <summary>
	/// Lighting is shown by switching texture sheet offsets: the body moves down a quarter sheet
	/// and the chamber moves right an eighth.
	/// </summary>
	public virtual void ToggleLight()
	{
		if (lightsOn)
		{
			lightsOn = false;
			gunBody.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0f));
			chamber.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0f));
			audio.PlayOneShot(switchSound);
		}
		else
		{
			lightsOn = true;
			gunBody.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -0.25f));
			chamber.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f, 0f));
			audio.PlayOneShot(switchSound);
		}
	}

	/// <summary>
	/// Fires when the ray hits the on-gun trigger collider. It follows the same rules as
	/// FireFromButton, but is skipped while isFiring is set.
	/// </summary>
	public virtual void CheckColliders()
	{
		if (!isFiring)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hitInfo = default(RaycastHit);
			if (Physics.Raycast(ray, out hitInfo, 5f))
			{
				if (hitInfo.collider.name == "TriggerControl")
				{
					triggerHeldDown = true;
					cameraControlScript.SetNavigate(false);
					if (!autoFireHold)
					{
						currentTapReference = triggerTapReference;
					}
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
						// With unlimited ammo, needsBump forces the chamber empty after the shot.
						if (unlimitedAmmo && needsBump)
						{
							chambered = false;
						}
						StartCoroutine_Auto(triggerHold());
					}
				}
			}
		}
	}

	/// <summary>
	/// Marks the 0.11 second window after a release in which a new press does not take a fresh tap
	/// reference.
	/// </summary>
	public virtual System.Collections.IEnumerator AutoFireHold()
	{
		autoFireHold = true;
		yield return new WaitForSeconds(0.11f);
		autoFireHold = false;
	}

	/// <summary>
	/// Auto-fire tick: 0.182 seconds after a shot, about 5.5 shots per second, it fires again only
	/// if no release has happened since that shot's press. The FireGun it reaches starts the next
	/// tick.
	/// </summary>
	public virtual System.Collections.IEnumerator ConstantFireTimer()
	{
		yield return new WaitForSeconds(0.182f);
		if (triggerTapReference == currentTapReference)
		{
			CheckAutoFire();
		}
	}

	/// <summary>
	/// Continues auto fire while the trigger is held. An empty chamber plays the empty animation
	/// and sends the slide forward, clearing the latch, which ends the chain.
	/// </summary>
	public virtual void CheckAutoFire()
	{
		if (!triggerHeldDown)
		{
			return;
		}
		if (chambered)
		{
			FireGun();
			if (unlimitedAmmo && needsBump)
			{
				chambered = false;
			}
		}
		else
		{
			gunBody.animation.Play("FireEmpty");
			audio.PlayOneShot(letGo);
			slideCalc = 0f;
			hammerSoundHasTriggered = false;
		}
	}

	/// <summary>
	/// Single-shot entry. An empty magazine drops the slide forward without firing. Otherwise it
	/// fires only if the slide is latched at the rear.
	/// </summary>
	public virtual void PrepFireGun()
	{
		if (ammo == 0)
		{
			chambered = false;
			gunBody.animation.Play("FireEmpty");
			audio.PlayOneShot(letGo);
			slideCalc = 0f;
			hammerSoundHasTriggered = false;
		}
		if (ammo > 0 && hammerSoundHasTriggered)
		{
			chambered = true;
			FireGun();
		}
	}

	/// <summary>
	/// Fires one round: animation, flash, smoke, the next auto-fire tick, the ammo decrement and
	/// casing ejection. ammo equal to 1 on entry means this is the last round, so the tutorial
	/// jumps to step 4.
	/// </summary>
	public virtual void FireGun()
	{
		if (isTutorialOn && !firstBulletFired)
		{
			firstBulletFired = false;
			StartCoroutine_Auto(FadeOut(TutorialTrigger));
		}
		if (ammo == 1)
		{
			TutorialStep(4);
		}
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		Flash();
		StartCoroutine_Auto(MuzzleSmoke());
		StartCoroutine_Auto(ConstantFireTimer());
		if (ammo > 0)
		{
			chambered = true;
			ammo--;
			// projectedAmmo follows ammo after each shot. It is assigned in this class but never
			// read here.
			projectedAmmo = ammo;
			UpdateClip();
		}
		else
		{
			chambered = false;
		}
		EjectSpent();
	}

	/// <summary>
	/// A sideways force is applied for 0.05 seconds, then the muzzle smoke emits for 1.5 seconds
	/// with no force.
	/// </summary>
	public virtual System.Collections.IEnumerator MuzzleSmoke()
	{
		muzzleSmokeAnimator.force = new Vector3(10f, 0.5f, 0f);
		yield return new WaitForSeconds(0.05f);
		muzzleSmokeAnimator.force = Vector3.zero;
		muzzleSmoke.emit = true;
		yield return new WaitForSeconds(1.5f);
		muzzleSmoke.emit = false;
	}

	/// <summary>
	/// The puff force is four times larger in slow motion. It is applied for one frame and cleared,
	/// and after 0.033 seconds the puff emits for 0.125 seconds.
	/// </summary>
	public virtual System.Collections.IEnumerator EmitChamberSmokeAuto()
	{
		if (!isSlowMo)
		{
			chamberPuffAnimator.force = new Vector3(-2.5f, 0.1f, -0.5f);
		}
		else
		{
			chamberPuffAnimator.force = new Vector3(-10f, 0.4f, -2f);
		}
		yield return null;
		chamberPuffAnimator.force = Vector3.zero;
		yield return new WaitForSeconds(0.033f);
		chamberPuff.emit = true;
		yield return new WaitForSeconds(0.125f);
		chamberPuff.emit = false;
	}

	/// <summary>
	/// Shows the indicator texture that matches ammo from 0 to 20. Zero also swaps the full clip
	/// model for the empty one. Counts outside 0 to 20 leave the indicator unchanged.
	/// </summary>
	public virtual void UpdateClip()
	{
		int currentAmmo = ammo;
		if (currentAmmo == 0)
		{
			clipIndicator.texture = ammo0;
			clipFull.renderer.enabled = false;
			clipEmpty.renderer.enabled = true;
			return;
		}
		if (currentAmmo == 1)
		{
			clipIndicator.texture = ammo1;
			// Unlimited ammo refills when the count reaches 1. The ammo1 texture set above stays
			// until UpdateClip runs again.
			if (unlimitedAmmo)
			{
				ammo = 20;
			}
			return;
		}
		if (currentAmmo == 2)
		{
			clipIndicator.texture = ammo2;
			return;
		}
		if (currentAmmo == 3)
		{
			clipIndicator.texture = ammo3;
			return;
		}
		if (currentAmmo == 4)
		{
			clipIndicator.texture = ammo4;
			return;
		}
		if (currentAmmo == 5)
		{
			clipIndicator.texture = ammo5;
			return;
		}
		if (currentAmmo == 6)
		{
			clipIndicator.texture = ammo6;
			return;
		}
		if (currentAmmo == 7)
		{
			clipIndicator.texture = ammo7;
			return;
		}
		if (currentAmmo == 8)
		{
			clipIndicator.texture = ammo8;
			return;
		}
		if (currentAmmo == 9)
		{
			clipIndicator.texture = ammo9;
			return;
		}
		if (currentAmmo == 10)
		{
			clipIndicator.texture = ammo10;
			return;
		}
		if (currentAmmo == 11)
		{
			clipIndicator.texture = ammo11;
			return;
		}
		if (currentAmmo == 12)
		{
			clipIndicator.texture = ammo12;
			return;
		}
		if (currentAmmo == 13)
		{
			clipIndicator.texture = ammo13;
			return;
		}
		if (currentAmmo == 14)
		{
			clipIndicator.texture = ammo14;
			return;
		}
		if (currentAmmo == 15)
		{
			clipIndicator.texture = ammo15;
			return;
		}
		if (currentAmmo == 16)
		{
			clipIndicator.texture = ammo16;
			return;
		}
		if (currentAmmo == 17)
		{
			clipIndicator.texture = ammo17;
			return;
		}
		if (currentAmmo == 18)
		{
			clipIndicator.texture = ammo18;
			return;
		}
		if (currentAmmo == 19)
		{
			clipIndicator.texture = ammo19;
			return;
		}
		if (currentAmmo == 20)
		{
			clipIndicator.texture = ammo20;
		}
	}

	/// <summary>
	/// Resetting the muzzle animation index to 0 restarts the flash sprite from its first frame on
	/// every shot.
	/// </summary>
	public virtual void Flash()
	{
		newMuzzleFlash.active = true;
		newMuzzleAnimationScript.animationIndex = 0;
		audio.PlayOneShot(gunShot);
	}

	/// <summary>
	/// Activates the next pooled casing and plays its eject animation. ammoReference then advances
	/// with wraparound: 4 % 4 + 1 = 1, and 2 % 4 + 1 = 3.
	/// </summary>
	public virtual void EjectSpent()
	{
		int reference = ammoReference;
		if (reference == 1)
		{
			spent1.active = true;
			spentParent1.animation.Play("Eject");
			StartCoroutine_Auto(SpentSpin1());
		}
		else if (reference == 2)
		{
			spent2.active = true;
			spentParent2.animation.Play("Eject");
			StartCoroutine_Auto(SpentSpin2());
		}
		else if (reference == 3)
		{
			spent3.active = true;
			spentParent3.animation.Play("Eject");
			StartCoroutine_Auto(SpentSpin3());
		}
		else if (reference == 4)
		{
			spent4.active = true;
			spentParent4.animation.Play("Eject");
			StartCoroutine_Auto(SpentSpin4());
		}
		ammoReference %= 4;
		ammoReference++;
		audio.PlayOneShot(shellFull);
	}

	/// <summary>
	/// Spins casing 1 through its sprite sheet with a 2 in 3 chance, because Range(0, 3) returns 0,
	/// 1 or 2 and 2 skips the spin. Fifteen columns with two rows each make 30 frames, each held
	/// for animationFrameTime.
	/// </summary>
	public virtual System.Collections.IEnumerator SpentSpin1()
	{
		int randomSpin = UnityEngine.Random.Range(0, 3);
		if (randomSpin != 2)
		{
			yield return new WaitForSeconds(0.02f);
			for (float i = 1f; i < 16f; i += 1f)
			{
				spent1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, 0f));
				yield return new WaitForSeconds(animationFrameTime);
				spent1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	public virtual System.Collections.IEnumerator SpentSpin2()
	{
		int randomSpin = UnityEngine.Random.Range(0, 3);
		if (randomSpin != 2)
		{
			yield return new WaitForSeconds(0.02f);
			for (float i = 1f; i < 16f; i += 1f)
			{
				spent2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, 0f));
				yield return new WaitForSeconds(animationFrameTime);
				spent2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	public virtual System.Collections.IEnumerator SpentSpin3()
	{
		int randomSpin = UnityEngine.Random.Range(0, 3);
		if (randomSpin != 2)
		{
			yield return new WaitForSeconds(0.02f);
			for (float i = 1f; i < 16f; i += 1f)
			{
				spent3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, 0f));
				yield return new WaitForSeconds(animationFrameTime);
				spent3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	public virtual System.Collections.IEnumerator SpentSpin4()
	{
		int randomSpin = UnityEngine.Random.Range(0, 3);
		if (randomSpin != 2)
		{
			yield return new WaitForSeconds(0.02f);
			for (float i = 1f; i < 16f; i += 1f)
			{
				spent4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, 0f));
				yield return new WaitForSeconds(animationFrameTime);
				spent4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	/// <summary>
	/// Same rotation as EjectSpent, but for live shells thrown out while cocking. It shares
	/// ammoReference, so casings and shells take turns through one 1 to 4 cycle.
	/// </summary>
	public virtual System.Collections.IEnumerator EjectBullet()
	{
		int reference = ammoReference;
		if (reference == 1)
		{
			bullet1.active = true;
			shellParent1.animation.Play("Eject");
			StartCoroutine_Auto(EjectSpin1());
		}
		else if (reference == 2)
		{
			bullet2.active = true;
			shellParent2.animation.Play("Eject");
			StartCoroutine_Auto(EjectSpin2());
		}
		else if (reference == 3)
		{
			bullet3.active = true;
			shellParent3.animation.Play("Eject");
			StartCoroutine_Auto(EjectSpin3());
		}
		else if (reference == 4)
		{
			bullet4.active = true;
			shellParent4.animation.Play("Eject");
			StartCoroutine_Auto(EjectSpin4());
		}
		ammoReference %= 4;
		ammoReference++;
		audio.PlayOneShot(shellFull);
		yield return new WaitForSeconds(0.8f);
	}

	/// <summary>
	/// Same 2 in 3 spin as the casings, using the shell rows of the sheet at y offsets -0.125 and
	/// -0.1875.
	/// </summary>
	public virtual System.Collections.IEnumerator EjectSpin1()
	{
		int randomSpin = UnityEngine.Random.Range(0, 3);
		if (randomSpin != 2)
		{
			yield return new WaitForSeconds(0.02f);
			for (float i = 1f; i < 16f; i += 1f)
			{
				bullet1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
				bullet1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, -0.1875f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	public virtual System.Collections.IEnumerator EjectSpin2()
	{
		int randomSpin = UnityEngine.Random.Range(0, 3);
		if (randomSpin != 2)
		{
			yield return new WaitForSeconds(0.02f);
			for (float i = 1f; i < 16f; i += 1f)
			{
				bullet2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
				bullet2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, -0.1875f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	public virtual System.Collections.IEnumerator EjectSpin3()
	{
		int randomSpin = UnityEngine.Random.Range(0, 3);
		if (randomSpin != 2)
		{
			yield return new WaitForSeconds(0.02f);
			for (float i = 1f; i < 16f; i += 1f)
			{
				bullet3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
				bullet3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, -0.1875f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	public virtual System.Collections.IEnumerator EjectSpin4()
	{
		int randomSpin = UnityEngine.Random.Range(0, 3);
		if (randomSpin != 2)
		{
			yield return new WaitForSeconds(0.02f);
			for (float i = 1f; i < 16f; i += 1f)
			{
				bullet4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
				bullet4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, -0.1875f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	/// <summary>
	/// Keeps isFiring set for 0.2 seconds after a trigger press. CheckColliders and the shake path
	/// test it to stop overlapping shots.
	/// </summary>
	public virtual System.Collections.IEnumerator triggerHold()
	{
		isFiring = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
	}

	public virtual void CheckSlide()
	{
	}

	/// <summary>
	/// First half of a cocking cycle: throws out a chambered shell or a spent casing with smoke,
	/// then after 0.1 seconds marks the half-cocked state.
	/// </summary>
	public virtual System.Collections.IEnumerator CockPart1()
	{
		gunBody.animation.Play("cockPart1");
		audio.PlayOneShot(pullBack);
		if (chambered)
		{
			StartCoroutine_Auto(EjectBullet());
		}
		if (spentRound)
		{
			EjectSpent();
			StartCoroutine_Auto(EmitChamberSmoke());
		}
		yield return new WaitForSeconds(0.1f);
		statusGUI.texture = statusHalfTexture;
		cockPosition2 = false;
		cockPosition1 = true;
		busyCockingPart1 = false;
		if (ammo > 0)
		{
			TutorialStep(3);
		}
		else
		{
			TutorialStep(4);
		}
	}

	/// <summary>
	/// Second half of a cocking cycle: after 0.1 seconds it chambers a round from the magazine if
	/// one is left, otherwise it marks the chamber empty. It then updates the status icon and
	/// tutorial step to match.
	/// </summary>
	public virtual System.Collections.IEnumerator CockPart2()
	{
		gunBody.animation.Play("cockPart2");
		audio.PlayOneShot(letGo);
		yield return new WaitForSeconds(0.1f);
		spentRound = false;
		cockPosition2 = true;
		cockPosition1 = false;
		busyCockingPart2 = false;
		chamberSmoke.emit = false;
		if (ammo > 0)
		{
			statusGUI.texture = statusFullTexture;
			chambered = true;
			ammo--;
			projectedAmmo = ammo;
			UpdateClip();
			TutorialStep(3);
		}
		else
		{
			chambered = false;
			statusGUI.texture = statusEmptyTexture;
			TutorialStep(4);
		}
	}

	/// <summary>
	/// Sends an immediate burst of 14 puff particles and runs continuous chamber smoke for 1
	/// second.
	/// </summary>
	public virtual System.Collections.IEnumerator EmitChamberSmoke()
	{
		chamberPuff.Emit(14);
		chamberSmoke.emit = true;
		yield return new WaitForSeconds(1f);
		chamberSmoke.emit = false;
	}

	public virtual System.Collections.IEnumerator EmitMuzzleSmoke()
	{
		muzzleSmoke.Emit(5);
		muzzleSmoke.emit = true;
		yield return new WaitForSeconds(1.5f);
		muzzleSmoke.emit = false;
	}

	/// <summary>
	/// Runs every frame while a touch is held and applies the drag to whichever part the ray hits:
	/// the slide, the magazine or the stock. A magazine drag continues even if the ray leaves its
	/// collider, because ammoControlTouched keeps that branch active.
	/// </summary>
	public virtual System.Collections.IEnumerator SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hitInfo = default(RaycastHit);
		if (Physics.Raycast(ray, out hitInfo, 5f))
		{
			if (hitInfo.collider.name == "SlideControl" && !movingToOtherSide)
			{
				if (!slideOffsetCalc)
				{
					slideOffset = hitInfo.point.x;
					slideOffsetCalc = true;
				}
				// Example: a finger 0.04 to the left of its first contact gives slideCalc = rest -
				// 0.04. The slide moves only while this stays strictly between -0.133 and the rest
				// position.
				slideCalc = slideReturnPosition + (hitInfo.point.x - slideOffset);
				if (!(slideCalc <= -0.133f) && !(slideCalc >= slideReturnPosition))
				{
					Vector3 slidePosition = slide.transform.position;
					slidePosition.x = slideCalc;
					slide.transform.position = slidePosition;
				}
				userSliding = true;
				gunBody.animation.wrapMode = WrapMode.Once;
			}
			if (hitInfo.collider.name == "MagazineControl" || ammoControlTouched)
			{
				// On first contact the grab point is recorded, the other colliders are disabled,
				// and the magazine collider is enlarged to 0.3 x 0.3 so the finger keeps hitting
				// it during the drag.
				if (!ammoControlTouched)
				{
					ammoControlTouched = true;
					ammoControlOriginalPosition = hitInfo.point.y;
					ammoControlOriginalPositionX = hitInfo.point.x;
					otherColliders.SetActiveRecursively(false);
					if (newAmmoOnScreen)
					{
						newAmmoTouchedOnce = true;
					}
					magazineBoxCollider.size = new Vector3(0.3f, 0.3f, 0.05f);
				}
				ammoControlCurrentPosition = hitInfo.point.y;
				ammoControlCurrentPositionX = hitInfo.point.x;
				// Finger movement is multiplied by 10, and x is inverted. For example, a finger
				// 0.03 down gives ammoControlOffset -0.3.
				ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10f;
				ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX) * -10f;
				if (ammoAttached)
				{
					// A seated magazine follows the finger downward only. Upward drags are
					// ignored.
					if (!(ammoControlOffset > 0f))
					{
						Vector3 localPosition = ammoTransform.localPosition;
						localPosition.y = ammoCrateReturnPosition + ammoControlOffset;
						ammoTransform.localPosition = localPosition;
					}
					// Pulling more than 0.25 below the seat, which is 0.025 of finger travel,
					// detaches the magazine and empties the gun. The magazine then falls in
					// Update.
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
						Vector3 localPosition = ammoTransform.localPosition;
						localPosition.y = ammoCrateReturnPosition + ammoControlOffset;
						ammoTransform.localPosition = localPosition;
					}
					if (newAmmoOnScreen)
					{
						ammoTransform.localPosition = newAmmoReturnPosition + new Vector3(ammoControlOffsetX, ammoControlOffset, 0f);
						// The new magazine tilts with its height: at y -0.91 the z rotation is
						// (-0.91 + 0.7) * 10 = -2.1 degrees.
						float tilt = (ammoTransform.localPosition.y + 0.7f) * 10f;
						Vector3 localEulerAngles = ammoTransform.localEulerAngles;
						localEulerAngles.z = tilt;
						ammoTransform.localEulerAngles = localEulerAngles;
						Vector3 ammoPosition = ammoTransform.localPosition;
						// The magazine inserts once its local position falls inside x between
						// -0.022 and 0.06 and y between -1.32 and -0.5. From the start y of -1.51,
						// an upward drag of 0.06 gives y -0.91, which is inside the y range.
						if (!(ammoPosition.x <= -0.022f) && !(ammoPosition.x >= 0.06f) && !(ammoPosition.y >= -0.5f) && !(ammoPosition.y <= -1.32f) && !ammoAttached)
						{
							audio.PlayOneShot(reload2);
							gunBody.animation.Play("InsertClip");
							ammo = 20;
							UpdateClip();
							ammoAttached = true;
							ammoOnscreen = true;
							newAmmoOnScreen = false;
							ammoNeedsGuiding = false;
							newAmmoTouchedOnce = false;
							ammoAttached = true;
							// The wait comes after the magazine is marked seated, so further drag
							// frames during it no longer reach this branch.
							yield return new WaitForSeconds(0.25f);
							if (hammerSoundHasTriggered)
							{
								TutorialStep(3);
							}
							else
							{
								TutorialStep(1);
							}
						}
					}
				}
				gunBody.animation.wrapMode = WrapMode.Once;
			}
			if (hitInfo.collider.name == "StockControl")
			{
				if (!stockTouched)
				{
					stockTouchOriginal = hitInfo.point.x;
					stockTouched = true;
				}
				// Moving more than 0.05 to the right of the first stock touch collapses an
				// extended stock. Moving more than 0.05 to the left extends a collapsed one.
				// stockMoving blocks repeats while the animation runs.
				if (!(hitInfo.point.x <= stockTouchOriginal + 0.05f) && stockExtended && !stockMoving)
				{
					StartCoroutine_Auto(CollapseStock());
				}
				if (!(hitInfo.point.x >= stockTouchOriginal - 0.05f) && !stockExtended && !stockMoving)
				{
					StartCoroutine_Auto(ExtendStock());
				}
			}
		}
	}

	/// <summary>
	/// Sets the tutorial step and its text. When the tutorial is on, it places, fades and animates
	/// the arrow or trigger hint for that step. The positions depend on viewNormal, so after a side
	/// change the step is applied again.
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
				// In the normal view the arrow points left toward x 0.27. In the back view it is
				// mirrored with a negative x scale and moves right toward 0.623.
				TutorialArrow.transform.position = new Vector3(0.536f, 0.64f, 0f);
				Vector3 localScale = TutorialArrow.transform.localScale;
				localScale.x = 0.0652f;
				TutorialArrow.transform.localScale = localScale;
				arrowDestination = 0.27f;
			}
			else
			{
				TutorialArrow.transform.position = new Vector3(0.35f, 0.64f, 0f);
				Vector3 localScale = TutorialArrow.transform.localScale;
				localScale.x = -0.0652f;
				TutorialArrow.transform.localScale = localScale;
				arrowDestination = 0.623f;
			}
			if (isTutorialOn)
			{
				if (!TutorialArrow.enabled)
				{
					StartCoroutine_Auto(FadeIn(TutorialArrow));
				}
				if (TutorialTrigger.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialTrigger));
				}
				if (!arrowAnimating)
				{
					StartCoroutine_Auto(AnimateArrow());
				}
			}
		}
		else if (step == 2)
		{
			tutorialText.texture = tutorialStep2;
			if (isTutorialOn && TutorialArrow.enabled)
			{
				StartCoroutine_Auto(FadeOut(TutorialArrow));
			}
		}
		else if (step == 3)
		{
			tutorialText.texture = tutorialStep3;
			if (viewNormal)
			{
				TutorialTrigger.transform.position = new Vector3(0.418f, 0.472f, 0f);
			}
			else
			{
				TutorialTrigger.transform.position = new Vector3(0.577f, 0.476f, 0f);
			}
			if (isTutorialOn)
			{
				if (!TutorialTrigger.enabled)
				{
					StartCoroutine_Auto(FadeIn(TutorialTrigger));
				}
				if (TutorialArrow.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialArrow));
				}
			}
		}
		else if (step == 4)
		{
			tutorialText.texture = tutorialStep4;
			if (isTutorialOn)
			{
				if (TutorialTrigger.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialTrigger));
				}
				if (TutorialArrow.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialArrow));
				}
			}
		}
	}

	/// <summary>
	/// Fades a GUI texture from alpha 0 to 0.5 in steps of 0.025, one step per frame for 20 frames,
	/// and finishes at exactly 0.5.
	/// </summary>
	public virtual System.Collections.IEnumerator FadeIn(GUITexture fadeIn)
	{
		Color startColor = fadeIn.color;
		startColor.a = 0f;
		fadeIn.color = startColor;
		fadeIn.enabled = true;
		for (float i = 0f; i < 0.5f; i += 0.025f)
		{
			Color stepColor = fadeIn.color;
			stepColor.a = i;
			fadeIn.color = stepColor;
			yield return null;
		}
		Color endColor = fadeIn.color;
		endColor.a = 0.5f;
		fadeIn.color = endColor;
	}

	/// <summary>
	/// Fades alpha from 0.5 toward 0 in 20 frames, then disables the texture and resets alpha to
	/// 0.5 so a later direct enable shows it at full overlay strength.
	/// </summary>
	public virtual System.Collections.IEnumerator FadeOut(GUITexture fadeOut)
	{
		for (float i = 0.5f; i > 0f; i -= 0.025f)
		{
			Color stepColor = fadeOut.color;
			stepColor.a = i;
			fadeOut.color = stepColor;
			yield return null;
		}
		fadeOut.enabled = false;
		Color endColor = fadeOut.color;
		endColor.a = 0.5f;
		fadeOut.color = endColor;
	}

	/// <summary>
	/// Plays the stock collapse animation, using the slow-motion version when slow motion is on,
	/// and holds stockMoving for 0.25 seconds before recording the stock as collapsed.
	/// </summary>
	public virtual System.Collections.IEnumerator CollapseStock()
	{
		stockMoving = true;
		audio.PlayOneShot(stockExtendSound);
		if (isSlowMo)
		{
			gunBody.animation.Play("StockCollapseSM");
		}
		else
		{
			gunBody.animation.Play("StockCollapse");
		}
		yield return new WaitForSeconds(0.25f);
		stockMoving = false;
		stockExtended = false;
	}

	public virtual System.Collections.IEnumerator ExtendStock()
	{
		stockMoving = true;
		audio.PlayOneShot(stockExtendSound);
		if (isSlowMo)
		{
			gunBody.animation.Play("StockExtendSM");
		}
		else
		{
			gunBody.animation.Play("StockExtend");
		}
		yield return new WaitForSeconds(0.25f);
		stockMoving = false;
		stockExtended = true;
	}

	/// <summary>
	/// Looks up the camera control and muzzle animation components and hides the muzzle flash.
	/// Start and the slow-motion and zoom handlers use these references, so this lookup has to run
	/// before them.
	/// </summary>
	public virtual void Main()
	{
		cameraControlScript = mainCamera.GetComponent(typeof(AA12CameraControl)) as AA12CameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
