/*
 * Drives an interactive bolt-action rifle model: presses, a shake of the device and GUI buttons
 * arrive through Update and FixedUpdate, go to small check methods that hit-test GUITextures or
 * raycast named colliders, and those start coroutines that move parts, play gunBody animations and
 * sounds. All state is public flags on this one component, shared between Update and many
 * overlapping coroutines, so guard flags such as isBusy, isFiring, zooming, stockMoving and
 * movingToOtherSide keep actions from stacking. A shot needs a chambered, unspent round with the
 * slide in fire position, and dragging the bolt back and forward ejects the old round and chambers
 * the next. A tutorial state (steps 1 to 7) is advanced from these action points, and Start must
 * run before input, with slide and magazine positions cached 0.2 seconds later.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class M200Constructor : MonoBehaviour
{
public GameObject gunBody;
public GameObject slide;
public GameObject handle;
public GameObject handleOtherSide;
public GameObject knife;
public GameObject gunBack;
public GameObject triggerCollider;
public GameObject newMuzzleFlash;
public GameObject clipFull;
public GameObject frontLeg;
public GameObject backLeg;
public GameObject frontLegOtherSide;
public GameObject backLegOtherSide;
public GameObject slideOtherSide;
public GameObject stockFront;
public GameObject stockBack;
public GameObject stockLeg;
public GameObject stockFrontOtherSide;
public GameObject stockBackOtherSide;
public GameObject stockLegOtherSide;
public GameObject handleFrame2;
public GameObject handleFrame3;
public GameObject handleFrame4;
public GameObject handleFrame2OtherSide;
public GameObject handleFrame3OtherSide;
public GameObject handleFrame4OtherSide;
public GameObject safetyOn;
public GameObject safetyOff;
public GameObject stockHolder;
public GameObject stockHolderOtherSide;
public GameObject stockCollider;
public GameObject slideCollider;
public GameObject magazineCollider;
public BoxCollider magazineBoxCollider;
public GameObject otherColliders;
public GameObject slideColliderControl;
public Camera mainCamera;
/// <summary>
/// Screen position of the latest press; every GUI HitTest check reads it, so it must be set before
/// the checks run.
/// </summary>
private Vector3 fingerPos;
/// <summary>
/// False until the first release; while false, presses, Escape and Menu are ignored, and that first
/// release only sets this flag.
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
public Texture2D tutorialStep6;
public Texture2D tutorialStep7;
public GUITexture TutorialArrow;
public GUITexture TutorialArrowVertical;
public GUITexture TutorialTrigger;
/// <summary>
/// Current tutorial step, set only through TutorialStep; the arrow coroutines keep looping only
/// while it still equals their step.
/// </summary>
public int tutorialStep = 1;
public bool isTutorialOn;
public bool arrowAnimating;
public bool arrowVerticalAnimating;
/// <summary>
/// Targets that AnimateArrow and AnimateArrowVertical ease toward; TutorialStep sets them along
/// with the arrow's start position.
/// </summary>
public float arrowDestination;
public float arrowDestinationVertical;
public Transform cameraTransform;
public GUITexture clipIndicator;
public Texture2D ammo7;
public Texture2D ammo6;
public Texture2D ammo5;
public Texture2D ammo4;
public Texture2D ammo3;
public Texture2D ammo2;
public Texture2D ammo1;
public Texture2D ammo0;
public Texture2D ammoBump;
public Texture2D ammoBumpReverse;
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
public AudioClip slideUp;
public AudioClip slideDown;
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
public AudioClip stockExtendSound;
public AudioClip legs;
/// <summary>
/// Rounds left in the magazine, apart from the one in the chamber; UpdateClip maps 0 to 7 onto
/// indicator textures.
/// </summary>
public int ammo = 7;
public int whileLoopReference;
/// <summary>
/// True from a press on the trigger or fire button until the next release; CheckAutoFire only fires
/// while it holds.
/// </summary>
public bool triggerHeldDown;
/// <summary>
/// True for 0.11 seconds after each release; during that window a new press keeps the old
/// currentTapReference.
/// </summary>
public bool autoFireHold;
/// <summary>
/// When true, CheckAutoFire stops scheduling more shots once bulletsFired reaches 3.
/// </summary>
public bool is3Round;
public bool isSettingsMenu;
public bool isAccessoriesMenu;
public bool isSwiping;
public bool isFiring;
/// <summary>
/// Set while a reload or settings toggle runs; firing, shaking and opening settings all check it.
/// </summary>
public bool isBusy;
/// <summary>
/// True while the bolt is being dragged; Update then watches slideCalc to cock and release the
/// bolt.
/// </summary>
public bool userSliding;
public bool triggerSliding;
/// <summary>
/// chambered means a round sits in the chamber; chamberedIsSpent marks it fired, which blocks
/// further shots until the bolt is cycled.
/// </summary>
public bool chambered;
public bool unlimitedAmmo;
public bool regularThumbstick;
public bool triggerPulledBack;
public bool silenced;
public bool knifeActive;
public bool textureFiltered;
/// <summary>
/// True while the bolt handle is lifted; the trigger collider is off then and the slide can be
/// dragged from any position.
/// </summary>
public bool handleUp;
public bool handleMoving;
/// <summary>
/// boltForward and boltMiddle track bolt travel: forward at rest, middle once the drag passes
/// -0.16, neither once fully back.
/// </summary>
public bool boltForward = true;
public bool boltMiddle;
public bool safetyIsOn;
public bool zooming;
public bool zoomedIn;
public bool zoomedOut;
public bool isSlowMo;
public bool slideOffsetCalc;
public bool triggerOffsetCalc;
public bool hammerSoundHasTriggered;
/// <summary>
/// While true, firing is refused and the reload button or a shake calls Bump instead of reloading
/// or firing.
/// </summary>
public bool needsBump;
/// <summary>
/// When true, Bump refills ammo without playing its animation.
/// </summary>
public bool topLock;
public bool chamberedIsSpent;
/// <summary>
/// Cleared when the handle is lifted; set again when the handle is pushed down with the slide
/// forward, or when the bolt returns with the handle down.
/// </summary>
public bool slideInFirePosition;
public bool movingToOtherSide;
public int zoomDirection;
public int zoomPivot;
/// <summary>
/// triggerTapReference counts releases; currentTapReference snapshots it at a press, and
/// ConstantFireTimer continues only while the two still match.
/// </summary>
public int triggerTapReference;
public int currentTapReference;
public int bulletsFired;
/// <summary>
/// Index 1 to 8 of the next pooled shell or bullet object; EjectShell and EjectBullet share it and
/// wrap 8 back to 1.
/// </summary>
public int ejectShellReference = 1;
public int ejectBulletReference = 1;
/// <summary>
/// Hit x where the current slide drag began; slide movement is the distance from it.
/// </summary>
public float slideOffset;
public float slideCalc;
/// <summary>
/// Slide x at rest, cached once; it is the upper bound a drag may move the slide to.
/// </summary>
public float originalSlideReturnPosition;
/// <summary>
/// Slide x where the current drag started; each release stores the slide's position here so the
/// next drag continues from it.
/// </summary>
public float slideReturnPosition;
public bool stockTouched;
public float stockTouchOriginal;
public bool stockExtended = true;
public bool stockMoving;
public bool legControlTouched;
public float legTouchOriginalPosition;
public float legTouchCurrentPosition;
public bool legsUp = true;
public float triggerOffset;
public float triggerCalc;
public float triggerReturnPosition;
/// <summary>
/// 1 normally or 0.25 in slow motion; waits are multiplied by it and lerp rates divided by it so
/// they keep their real-time speed.
/// </summary>
public float slowMoFactor;
public float inputAcceleration;
/// <summary>
/// Low-pass filtered accelerometer axes; FixedUpdate measures how far the raw reading jumps away
/// from them.
/// </summary>
public float myAccelerometer1;
public float myAccelerometer2;
public float myAccelerometer3;
/// <summary>
/// Time of the last shake action; shakes within 0.5 seconds of it are ignored.
/// </summary>
public float lastTime;
public float topLockOffset;
/// <summary>
/// Wait between shell spin frames; it stays 0 until SlowMo first runs, so until then each frame
/// waits a single game frame.
/// </summary>
public float animationFrameTime;
public float boltSlideOffset;
public bool viewNormal = true;
/// <summary>
/// Z offset added to the camera's resting position: 0 on the normal side, 3.4 on the other side and
/// 1.72 during the switch.
/// </summary>
public float viewDifferentOffset;
/// <summary>
/// Upward camera offset used only during the side switch, 0.175, so the camera rises while it
/// moves.
/// </summary>
public float viewHeightJumpOffset;
public Vector3 originalCameraPosition;
/// <summary>
/// Hit y at the first touch of a slide drag; later hits above or below it lift or lower the handle.
/// </summary>
public float originalHity;
public float currentHity;
public bool ammoControlTouched;
public float ammoControlOriginalPosition;
public float ammoControlCurrentPosition;
public bool ammoAttached = true;
/// <summary>
/// Vertical magazine drag times 10; negative values mean the finger moved down.
/// </summary>
public float ammoControlOffset;
public float ammoControlAdjustedOffset;
/// <summary>
/// Resting local y of the attached magazine; drags and releases move it relative to this.
/// </summary>
public float ammoCrateReturnPosition;
/// <summary>
/// ammoOnscreen is the old magazine still visible; newAmmoOnScreen is a replacement waiting to be
/// dragged in.
/// </summary>
public bool ammoOnscreen = true;
public bool newAmmoOnScreen;
public Transform ammoTransform;
public float ammoAcceleration;
public bool ammoNeedsGuiding;
/// <summary>
/// Local position where a fresh magazine appears; drags of a new magazine are offsets from it.
/// </summary>
public Vector3 newAmmoReturnPosition;
public float ammoControlOriginalPositionX;
public float ammoControlCurrentPositionX;
public float ammoControlOffsetX;
public bool newAmmoTouchedOnce;
/// <summary>
/// True while a reload or new-magazine sequence runs; stock and leg drags are ignored then.
/// </summary>
public bool gettingAmmo;
public AwpCameraControl cameraControlScript;
public AnimatedTextureUV newMuzzleAnimationScript;
public float speed = 5f;
public Vector3 swipeVector = Vector3.zero;
public float deceleration = 0.8f;
/// <summary>
/// Pool of eight spent-casing objects reused in turn by EjectShell.
/// </summary>
public GameObject shell1;
public GameObject shell2;
public GameObject shell3;
public GameObject shell4;
public GameObject shell5;
public GameObject shell6;
public GameObject shell7;
public GameObject shell8;
/// <summary>
/// Pool of eight live-round objects reused in turn by EjectBullet.
/// </summary>
public GameObject bullet1;
public GameObject bullet2;
public GameObject bullet3;
public GameObject bullet4;
public GameObject bullet5;
public GameObject bullet6;
public GameObject bullet7;
public GameObject bullet8;

/// <summary>
/// Ends the analytics session when the app is paused, allowing 2 * 60 * 1000 = 120000 ms to
/// continue it, and starts one again on resume.
/// </summary>
public virtual void OnApplicationPause( bool paused ) //for flurry analytics
{
	if ( paused )
	{
		FlurryAndroid.setContinueSessionMillis( 2 * 60 * 1000 );
		FlurryAndroid.onEndSession();
	}
	else
	{
		FlurryAndroid.onStartSession( "YOUR_FLURRY_API_KEY" );
	}
}   

	
/// <summary>
/// Logs the launch, locks landscape, resets ammo and input flags, restores the saved thumbstick
/// direction and parents the muzzle flash and colliders to moving parts so they follow them.
/// </summary>
public virtual void Start()
{
	FlurryAndroid.onPageView();
	FlurryAndroid.logEvent( "Launched Gun - M200Intervention", false );
	Screen.orientation = ScreenOrientation.LandscapeLeft;
	originalCameraPosition = mainCamera.transform.position;
	slowMoGUI.texture = fastMo2DTexture;
	ammo = 7;
	unlimitedAmmo = false;
	userSliding =false;
	triggerSliding = false;
	triggerPulledBack = false;
	gunBody.animation.wrapMode = WrapMode.ClampForever;
	// Started as a coroutine because the slide and magazine positions are read 0.2 seconds later
	// rather than now.
	StartCoroutine(cacheReturnPosition());
	cameraTransform = mainCamera.transform;
	isSettingsMenu = false;
	settingsMenuGUI.enabled = false;
	slowMoGUI.enabled = false;
	unlimitedAmmoGUI.enabled = false;
	thumbstickControlGUI.enabled = false;

	// PlayerPrefs.GetFloat returns 0 for a missing key, so anything but -1, including a first run,
	// gives the regular direction.
	var temp = PlayerPrefs.GetFloat("thumbstickDirection");
	if ( temp == -1 ) {
		cameraControlScript.thumbstickDirection = -1;
		thumbstickControlGUI.texture = invertedControlTexture;
		regularThumbstick = false;
	} else {
		cameraControlScript.thumbstickDirection = 1;
		thumbstickControlGUI.texture = regularControlTexture;
		regularThumbstick = true;
	}
	newMuzzleFlash.transform.parent = gunBody.transform;

	stockCollider.transform.parent = stockFront.transform;
	slideCollider.transform.parent = slide.transform;
	// Time.timeScale is global and survives scene loads, so it and slowMoFactor are reset here
	// together.
	Time.timeScale = 1;
	slowMoFactor = 1;
	slideInFirePosition = true;
	
}

/// <summary>
/// Caches resting positions of the slide and magazine after a 0.2 second wait; slide and magazine
/// drags compute from these values, so they need to be set before such input.
/// </summary>
public virtual IEnumerator cacheReturnPosition()
{
	yield return new WaitForSeconds(0.2f);
	slideReturnPosition = slide.transform.position.x;
	originalSlideReturnPosition = slideReturnPosition;
	triggerReturnPosition = -0.1538711f;
	ammoTransform = clipFull.transform;
	magazineCollider.transform.parent = ammoTransform;
	ammoCrateReturnPosition = ammoTransform.localPosition.y;
	// Worked out, this places a new magazine at local (-1.12, -1.64, -0.124).
	newAmmoReturnPosition = new Vector3(-112.0f * 0.01f,-164.0f * 0.01f,-0.124f);
}

/// <summary>
/// Detects a shake: each axis is filtered as new = raw * 0.1 + old * 0.9, and the length of raw
/// minus filtered is compared to 2.2. For example, with filtered x at 0 and raw x jumping to 3,
/// filtered becomes 0.3 and the jump is 2.7, which triggers.
/// </summary>
public virtual void FixedUpdate ()
{
	myAccelerometer1 = Input.acceleration.x * 0.1f + (myAccelerometer1 * (1.0f-0.1f));
	myAccelerometer2 = Input.acceleration.y * 0.1f + (myAccelerometer2 * (1.0f-0.1f));
	myAccelerometer3 = Input.acceleration.z * 0.1f + (myAccelerometer3 * (1.0f-0.1f));
    float deltaX = Input.acceleration.x - myAccelerometer1;
    float deltaY = Input.acceleration.y - myAccelerometer2;
    float deltaZ = Input.acceleration.z - myAccelerometer3;
    float acceleration = Mathf.Sqrt( deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ );
	if (acceleration >= 2.2f)
	{
		// lastTime is updated whenever the threshold is met, even if neither action runs, so any
		// shake starts a new 0.5 second cooldown.
		if (Time.time > lastTime + 0.5f)
		{
			if (needsBump == false && isFiring == false && isBusy == false)
				FireFromButton();
			if (needsBump == true)
			{
				needsBump = false;
				StartCoroutine(Bump());
			}
			lastTime = Time.time;
		}
	}
}
/// <summary>
/// Eases the camera, handles back and menu keys, animates falling magazines, turns the slide drag
/// into cocking and chambering, and dispatches presses, releases and held touches.
/// </summary>
public virtual void Update()
{
	if (zoomedIn == false)
	{ //normal aiming
		// Time.deltaTime is already scaled by timeScale, so dividing by slowMoFactor (0.25) keeps
		// this ease at the same real-time speed in slow motion.
		if (mainCamera.transform.position != originalCameraPosition + new Vector3(0,0,viewDifferentOffset))
			cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition + new Vector3(0,viewHeightJumpOffset,viewDifferentOffset) ,Time.deltaTime * 25 / slowMoFactor);
	}
	else
	{
		// While zoomed, only z is eased, so the x shift that Zoom applies stays in place.
		if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
			cameraTransform.position = new Vector3(cameraTransform.position.x,cameraTransform.position.y,Mathf.Lerp (cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset ,Time.deltaTime * 25 / slowMoFactor));
	}

	// Android's back key arrives as Escape; the target scene name is stored in PlayerPrefs and the
	// Loading scene is opened, with time scale reset first.
	if (Input.GetKeyUp(KeyCode.Escape) && firstTouch == true)
	{
		Time.timeScale = 1;
		PlayerPrefs.SetString("LoadLevel", "GunSelection3");
		audio.PlayOneShot(menuSound1);
		Application.LoadLevel("Loading");
	}
	
	if (Input.GetKeyUp(KeyCode.Menu) && firstTouch == true)
	{
		audio.PlayOneShot(menuSound1);
		StartCoroutine(ToggleSettings());
	}

	
	// A released magazine falls frame by frame, faster each frame: 0.05, then 0.065, then 0.08
	// units. Below local y -7 it counts as gone and a new one is fetched.
	if (ammoAttached == false && ammoOnscreen == true)
	{
		if (ammoControlTouched == false)
		{ //animate clip down by itself
			Vector3 clipPosition = ammoTransform.localPosition;
			clipPosition.y = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
			ammoTransform.localPosition = clipPosition;
			ammoAcceleration += 0.015f;
		}
		if (ammoTransform.localPosition.y < -7) 
		{ //if clip down, then guide new clip in
			ammoOnscreen = false;
			StartCoroutine(GetNewAmmo());
			ammoAcceleration = 0;
		}
	}
	
	// A new magazine that was touched and then let go falls the same way and is replaced by
	// another one.
	if (newAmmoOnScreen == true && ammoAttached == false)
	{
		if (ammoControlTouched == false && newAmmoTouchedOnce == true)
		{ //animate clip down by itself
			Vector3 clipPosition = ammoTransform.localPosition;
			clipPosition.y = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
			ammoTransform.localPosition = clipPosition;
			ammoAcceleration += 0.015f;
		}
		if (ammoTransform.localPosition.y < -7) 
		{ //if clip down, then guide new clip in
			newAmmoOnScreen = false;
			StartCoroutine(GetNewAmmo());
			ammoAcceleration = 0;
			newAmmoTouchedOnce = false;
		}
	}
	
	if (userSliding == true)
	{
		// Once the drag passes -0.23, the slide snaps fully back to -0.234 and the chambered round
		// is ejected, spent as a shell and live as a bullet. hammerSoundHasTriggered makes this
		// run once per pull.
		if (slideCalc < -0.23f && hammerSoundHasTriggered == false)
		{ //grab slide and pull back - known as cocking the gun
			Vector3 slidePosition = slide.transform.position;
			slidePosition.x = -0.234f;
			slide.transform.position = slidePosition;
			audio.PlayOneShot(pullBack);
			hammerSoundHasTriggered = true;
			boltForward = false;
			boltMiddle = false;
			if (chambered == true)
 				if (chamberedIsSpent == true)
 				{
 					if (isFiring == false)
 						StartCoroutine(EjectShell());
 				} else {
 					if (isFiring == false)
 						StartCoroutine(EjectBullet());
 				}
			if (ammo > 0)
				TutorialStep(3);
			else
				TutorialStep(6);
		}
		// Passing -0.16 moves the bolt from forward to middle once; at tutorial step 4 it points
		// the user back to step 3.
		if (slideCalc < -0.16f)
		{
			if (boltForward == true)
			{
				boltForward = false;
				boltMiddle = true;
				if (tutorialStep == 4)
					TutorialStep(3);
			}
	   	}
		// Dragging the bolt past -0.15 extends a collapsed stock.
		if (slideCalc < -0.15f && stockExtended == false && stockMoving == false)
			StartCoroutine(ExtendStock());
		// The return threshold -0.155 lies above the cocking threshold -0.23, so the bolt must
		// travel most of the way forward before it locks at -0.14444 and chambers a round.
		if (slideCalc >= -0.155f && hammerSoundHasTriggered == true)
		{  //let go of slide after cocking, causes slide to go forward - known as letting go of cocking mechanism
			boltForward = true;
			boltMiddle = false;
			//ammo is decremented here, not hammer eject so this function can run before gun is reloaded
			if (ammo == 0)
				chambered = false;
			if (ammo > 0)
			{
				chambered = true;
				chamberedIsSpent = false;
				ammo -= 1;
				UpdateClip();
			}
			Vector3 slidePosition = slide.transform.position;
			slidePosition.x = -0.14444f;
			slide.transform.position = slidePosition;
			userSliding = false;
			audio.PlayOneShot(letGo);
			hammerSoundHasTriggered = false;
			// slideInFirePosition is false only after the handle was lifted, so this tutorial
			// branch runs only when the bolt was worked with the handle.
			if (chambered == true && slideInFirePosition == false)
				if (handleUp == true)
					TutorialStep(4);
				else
				{
					TutorialStep(5);
					slideInFirePosition = true;
				}
		}
	}

	
	// On a press, the coordinates are recorded and the checks for the open menu run; each check
	// hit-tests fingerPos itself, so several can react to one press.
	if (Input.GetMouseButtonDown(0) && firstTouch == true)
	{
		downX = (int)Input.mousePosition.x;
		downY = (int)Input.mousePosition.y;
		fingerPos = Input.mousePosition;
		if (isSettingsMenu == false)
		{
			CheckTutorial ();
			CheckOtherSide ();
			CheckZoom ();
			CheckSettings ();
			CheckFireButton ();
			CheckReloadButton ();
			CheckColliders ();
		}
		else
		{
			if (isAccessoriesMenu == true)
			{
				CheckSilencer ();
				CheckKnife();
				CheckSettings ();
				// CheckCloseSettings starts ToggleSettings, which sets isBusy before its first
				// yield, so CheckSettings on the same press cannot reopen the menu.
				CheckCloseSettings ();
				CheckBackToGunSelection ();
			}
			else
			{
				CheckSlowMo ();
				CheckLimitedAmmo();
				CheckThumbstick();

				CheckCloseSettings ();
				CheckSettings ();
				CheckBackToGunSelection();
			}
		}
	}
	
	// A release increments triggerTapReference so any pending ConstantFireTimer sees a mismatch
	// and stops, opens the 0.11 second AutoFireHold window and resets the burst count.
	if (Input.GetMouseButtonUp(0))
	{
		if (firstTouch == true)
		{
			triggerTapReference++;
			triggerHeldDown = false;
			bulletsFired = 0;
			StartCoroutine(AutoFireHold());
			upX = (int)Input.mousePosition.x;
			upY = (int)Input.mousePosition.y;
			GUIFireButton.texture = fireButtonInactiveGUI;
			if (isSettingsMenu == false)
			{
				// Storing the slide's current x as the new return position lets the next drag
				// continue from where this one stopped.
				if (userSliding == true)
				{
					slideOffsetCalc = false;
					boltSlideOffset = slideCalc;
					slideReturnPosition = slide.transform.position.x;
				}
				stockTouched = false;
				legControlTouched = false;
				// Colliders that drags turned off are switched back on, so each drag starts with
				// every control reachable.
				stockCollider.active = true;
				slideCollider.active = true;
				triggerOffsetCalc = false;
				triggerPulledBack = false;
				otherColliders.SetActiveRecursively(true);
				slideColliderControl.SetActiveRecursively(true);
				magazineCollider.active = true;

				// An attached magazine that was only partly pulled snaps back to its resting y;
				// the enlarged drag collider is restored to 0.09 by 0.12 by 0.05.
				if (ammoControlTouched == true)
				{
					if (ammoAttached == true)
					{
						Vector3 clipPosition = ammoTransform.localPosition;
						clipPosition.y = ammoCrateReturnPosition;
						ammoTransform.localPosition = clipPosition;
					}
					magazineBoxCollider.size = new Vector3(9.0f * 0.01f, 12.0f * 0.01f, 5.0f * 0.01f);
				}
				ammoControlTouched = false;
			}
		}
		else 
			firstTouch = true;
	}
	
	// Held touches are tracked every frame; SlideTouch is started as a coroutine because it can
	// wait after seating a magazine.
	if (Input.GetMouseButton(0) && firstTouch == true)
	{ //Used with raycast for accurate detection - similar to mouse up above, this tells the code that user is touching screen
		mouseX = (int)Input.mousePosition.x;
		mouseY = (int)Input.mousePosition.y;
		if (isSettingsMenu == false)
			StartCoroutine(SlideTouch());
	}
}

/// <summary>
/// Leaves for the gun selection scene through the Loading scene, the same way the back key does.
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

public virtual void CheckFireMode()
{
}


/// <summary>
/// Swaps between three-round and automatic fire and shows the matching texture.
/// </summary>
public virtual void ToggleFireMode()
{
	if (is3Round == true)
	{
		is3Round = false;
		fireModeGUI.texture = autoFireTexture;
	}
	else
	{
		is3Round = true;
		fireModeGUI.texture = round3Texture;
	}
}

/// <summary>
/// Ignored while a zoom animation is still running; navigation is turned off so the press does not
/// also steer the camera.
/// </summary>
public virtual void CheckZoom()
{
	if (GUIZoomButton.guiTexture.HitTest(fingerPos) && zooming == false)
	{
		StartCoroutine(Zoom());
		cameraControlScript.SetNavigate(false);
	}
}

/// <summary>
/// Zooming out steps the field of view 9 to 17, one value per 0.016 * slowMoFactor seconds, then
/// sets 18.25. Zooming in steps 18.2, 17.2 and so on down to 10.2, nine values, while shifting the
/// camera -0.07588 on x, then sets 9.175.
/// </summary>
public virtual IEnumerator Zoom()
{
	if (zoomedIn == true)
	{
		zooming = true;
		zoomedIn = false;
		cameraControlScript.zoomedIn = false;
		// With the silencer or knife on, the touch pad GUI flashes on zoom out instead of hiding.
		if (silenced == false && knifeActive == false)
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI ());
		else
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
		GUIZoomButton.texture = zoomButtonInactiveGUI;
		for (var i2 = 9; i2 < 18; i2++) //animates towards original position
		{
			mainCamera.fieldOfView = i2;
			// WaitForSeconds runs on scaled time, so multiplying by slowMoFactor keeps each step
			// near 0.016 real seconds in slow motion.
			yield return new WaitForSeconds (0.016f * slowMoFactor);
		}
		mainCamera.fieldOfView = 18.25f;
		zooming = false;
	}
	else
	{
		// The tutorial is switched off before zooming in.
		if (isTutorialOn == true)
			ToggleTutorialObjects();
		zooming = true;
		zoomedIn = true;
		cameraControlScript.zoomedIn = true;
		cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
		GUIZoomButton.texture = zoomButtonActiveGUI;
		for (var i = 18.2f; i > 10; i--)
		{
			mainCamera.fieldOfView = i;
			cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition + new Vector3(-0.07588f,0,viewDifferentOffset) ,Time.deltaTime * 25 / slowMoFactor);
			yield return new WaitForSeconds (0.016f * slowMoFactor);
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
/// Toggles slow motion between time scale 1 and 0.25, mirroring the factor into slowMoFactor, the
/// touch pad and the muzzle animation, and lowering audio pitch to 0.75 while slow.
/// </summary>
public virtual void SlowMo()
{
	if (isSlowMo == true)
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
		animationFrameTime = 0.016f;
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
		// 0.01 seconds of scaled time at time scale 0.25 is 0.04 real seconds per shell frame.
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
/// Switching unlimited ammo on also refills the magazine to 7 and updates the indicator.
/// </summary>
public virtual void LimitAmmo()
{
	if (unlimitedAmmo == true)
	{
		audio.PlayOneShot(menuSound1);
		unlimitedAmmo = false;
		unlimitedAmmoGUI.texture = limitedAmmoTexture;
	} else {
		audio.PlayOneShot(menuSound2);
		unlimitedAmmo = true;
		unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
		ammo = 7;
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
/// Flips the thumbstick direction and saves it under the same key that Start reads.
/// </summary>
public virtual void SetThumbstick()
{
	if (regularThumbstick == true)
	{
		audio.PlayOneShot(menuSound1);
		regularThumbstick = false;
		PlayerPrefs.SetFloat("thumbstickDirection", -1);
		cameraControlScript.thumbstickDirection = -1;
		thumbstickControlGUI.texture = invertedControlTexture;
	} else {
		audio.PlayOneShot(menuSound2);
		regularThumbstick = true;
		PlayerPrefs.SetFloat("thumbstickDirection", 1);
		cameraControlScript.thumbstickDirection = 1;
		thumbstickControlGUI.texture = regularControlTexture;
	}
}

public virtual void CheckAccessories()
{
}

/// <summary>
/// Replaces the settings panel with the accessories panel; isSettingsMenu stays true, so presses go
/// to the accessories branch in Update.
/// </summary>
public virtual void ChooseAccessories()
{
	isAccessoriesMenu = true;
	audio.PlayOneShot(menuSound2);
	settingsMenuGUI.enabled = false;
	slowMoGUI.enabled = false;
	unlimitedAmmoGUI.enabled = false;
	thumbstickControlGUI.enabled = false;
	accessoriesMenuGUI.enabled = true ;
	knifeAttachedGUI.enabled = true;
	
}

public virtual void CheckSilencer()
{
}

/// <summary>
/// Toggles the silencer flag here and in the camera script; Flash reads it to choose the shot
/// sound. It also shows or hides the knife object, and detaching outside zoom hides the touch pad
/// and eases the camera home.
/// </summary>
public virtual void ToggleSilencer()
{
	if (silenced == true)
	{
		silenced = false;
		cameraControlScript.silenced = false;
		audio.PlayOneShot(menuSound1);
		silencerAttachedGUI.texture = silencerDetachedTexture;
		knife.active = false;
		if (zoomedIn == false && zoomedOut == false)
		{
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
			StartCoroutine(ReturnCamera());
		}
	} else {
		silenced = true;
		cameraControlScript.silenced = true;
		audio.PlayOneShot(menuSound2);
		silencerAttachedGUI.texture = silencerAttachedTexture;
		knife.active = true;
		if (zoomedIn == false && zoomedOut == false)
			cameraControlScript.moveTouchPad.StartCoroutine (cameraControlScript.moveTouchPad.FlashGUI ());
	}
}

public virtual void CheckKnife()
{
}

/// <summary>
/// Same pattern as ToggleSilencer for knifeActive, using the silencer textures for its button.
/// </summary>
public virtual void ToggleKnife()
{
	if (knifeActive == true)
	{
		knifeActive = false;
		cameraControlScript.knifeActive = false;
		audio.PlayOneShot(menuSound1);
		knifeAttachedGUI.texture = silencerDetachedTexture;
		knife.active = false;
		if (zoomedIn == false && zoomedOut == false)
		{
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
			StartCoroutine(ReturnCamera());
		}
	} else {
		knifeActive = true;
		cameraControlScript.knifeActive = true;
		audio.PlayOneShot(menuSound2);
		knifeAttachedGUI.texture = silencerAttachedTexture;
		knife.active = true;
		if (zoomedIn == false && zoomedOut == false)
			cameraControlScript.moveTouchPad.StartCoroutine (cameraControlScript.moveTouchPad.FlashGUI ());
	}
}

/// <summary>
/// Eases the camera toward its original position over 31 steps.
/// </summary>
public virtual IEnumerator ReturnCamera ()
{
	for (var i = 1; i < 32; i++)
	{
		cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition,Time.deltaTime * 25);
		yield return new WaitForSeconds (0.016f * slowMoFactor);
	}
}

/// <summary>
/// Ignored while a side switch is still running.
/// </summary>
public virtual void CheckOtherSide()
{
	if (otherSideGUI.guiTexture.HitTest (fingerPos) && movingToOtherSide == false)
	{
		StartCoroutine(ToggleOtherSide());
	}
}

//converts left handed to right handed
 
 public virtual IEnumerator ToggleOtherSide()
{
	// First sets mid offsets so Update lifts the camera and moves it partway, waits a quarter
	// second, swaps every part to the mirrored model, turns the camera 180 degrees and sets the
	// final offset. The closing 0.2 second wait keeps another switch from starting.
	movingToOtherSide = true;
	if (viewNormal == true)
	{ //converts gun/ui to right side
		viewNormal = false;
		viewDifferentOffset = 1.72f;
		viewHeightJumpOffset = 0.175f;
		yield return new WaitForSeconds (0.25f * slowMoFactor);
	
		gunBack.renderer.enabled = true;
		slide.renderer.enabled = false;
		slideOtherSide.renderer.enabled = true;
		backLeg.renderer.enabled = false;
		frontLeg.renderer.enabled = false;
		backLegOtherSide.renderer.enabled = true;
		frontLegOtherSide.renderer.enabled = true;
		handle.renderer.enabled = false;
		handleFrame4.renderer.enabled = false;
		handleFrame2.renderer.enabled = false;
		handleFrame3.renderer.enabled = false;
		// Only the handle frame that matches handleUp is shown on the new side, so the handle
		// keeps its raised or lowered look.
		if (handleUp == true)
			handleFrame4OtherSide.renderer.enabled = true;
		else
			handleOtherSide.renderer.enabled = true;
		stockFront.renderer.enabled = false;
		stockBack.renderer.enabled = false;
		stockLeg.renderer.enabled = false;
		stockFrontOtherSide.renderer.enabled = true;
		stockBackOtherSide.renderer.enabled = true;
		stockLegOtherSide.renderer.enabled = true;
		safetyOn.renderer.enabled = false;
		safetyOff.renderer.enabled = false;
		stockHolder.renderer.enabled = false;
		stockHolderOtherSide.renderer.enabled = true;
		gunBody.renderer.enabled = false;
		// A negative x scale of -0.1388 mirrors the magazine indicator for this side.
		clipIndicator.transform.localScale = new Vector3(-13.88f * 0.01f, 23.12f * 0.01f, 1);
		if (needsBump == true)
			clipIndicator.texture = ammoBumpReverse;
		// Redrawing the current step moves the tutorial arrows to this side's positions, since
		// TutorialStep reads viewNormal.
		if (isTutorialOn == true)
			TutorialStep(tutorialStep);
		Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
		cameraAngles.y = 180;
		mainCamera.transform.localEulerAngles = cameraAngles;
		viewDifferentOffset = 3.4f;
		viewHeightJumpOffset = 0;
		yield return new WaitForSeconds (0.2f);
		movingToOtherSide = false;
	} else { //converts back to left handed
		viewNormal = true;
		viewDifferentOffset = 1.72f;
		viewHeightJumpOffset = 0.175f;
		yield return new WaitForSeconds (0.25f * slowMoFactor);
		gunBack.renderer.enabled = false;
		slide.renderer.enabled = true;
		slideOtherSide.renderer.enabled = false;
		backLeg.renderer.enabled = true;
		frontLeg.renderer.enabled = true;
		backLegOtherSide.renderer.enabled = false;
		frontLegOtherSide.renderer.enabled = false;
		if (handleUp == false)
			handle.renderer.enabled = true;
		else
			handleFrame4.renderer.enabled = true;
		handleOtherSide.renderer.enabled = false;
		handleFrame2OtherSide.renderer.enabled = false;
		handleFrame3OtherSide.renderer.enabled = false;
		handleFrame4OtherSide.renderer.enabled = false;
		stockFront.renderer.enabled = true;
		stockBack.renderer.enabled = true;
		stockLeg.renderer.enabled = true;
		stockFrontOtherSide.renderer.enabled = false;
		stockBackOtherSide.renderer.enabled = false;
		stockLegOtherSide.renderer.enabled = false;
		// The safety pieces are hidden on the other side, so returning shows the one that matches
		// safetyIsOn.
		if (safetyIsOn == true)
			safetyOn.renderer.enabled = true;
		else
			safetyOff.renderer.enabled = true;
		stockHolder.renderer.enabled = true;
		stockHolderOtherSide.renderer.enabled = false;
		gunBody.renderer.enabled = true;
		clipIndicator.transform.localScale = new Vector3(13.88f * 0.01f, 23.12f * 0.01f, 1);
		if (needsBump == true)
			clipIndicator.texture = ammoBump;
		if (isTutorialOn == true)
			TutorialStep(tutorialStep);
		Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
		cameraAngles.y = 0;
		mainCamera.transform.localEulerAngles = cameraAngles;
		viewDifferentOffset = 0;
		viewHeightJumpOffset = 0;
		yield return new WaitForSeconds (0.2f);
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
 /// Turning the tutorial on leaves slow motion, zooms out and, with the silencer on and zoomedOut
 /// set, detaches it before showing the current step. Turning it off hides text and arrows and
 /// fades out the trigger hint.
 /// </summary>
 public virtual void ToggleTutorialObjects()
{
	if (isTutorialOn == false)
	{
		if (isSlowMo == true)
			SlowMo();
		GUITutorialButton.texture = tutorialButtonActiveGUI;
		isTutorialOn = true;
		tutorialText.enabled = true;
		if (silenced == false)
		{
			if (zoomedIn == true)
				StartCoroutine(Zoom());
		} else {
			if (zoomedOut == true)
				ToggleSilencer();
			else if (zoomedIn == true)
				StartCoroutine(Zoom());
		}
		TutorialStep(tutorialStep);		
	}  else {
		isTutorialOn = false;
		tutorialText.enabled = false;
		TutorialArrow.enabled = false;
		TutorialArrowVertical.enabled = false;
		GUITutorialButton.texture = tutorialButtonInactiveGUI;
		if (TutorialTrigger.enabled == true)
			StartCoroutine(FadeOut(TutorialTrigger));
	}
}

 /// <summary>
 /// Eases the horizontal arrow toward arrowDestination every 0.016 seconds for steps 2 and 3; the
 /// loop ends when the step changes or the tutorial turns off.
 /// </summary>
 public virtual IEnumerator AnimateArrow()
{
	TutorialArrow.enabled = true;
	TutorialArrowVertical.enabled = false;
	var arrowTransform = TutorialArrow.transform;
	if (tutorialStep == 2)
		while (tutorialStep == 2 && isTutorialOn == true)
		{
			Vector3 arrowPosition = arrowTransform.position;
			arrowPosition.x = Mathf.Lerp (arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
			arrowTransform.position = arrowPosition;
			yield return new WaitForSeconds (0.016f);
		}
	if (tutorialStep == 3)
		while (tutorialStep == 3 && isTutorialOn == true)
		{
			Vector3 arrowPosition = arrowTransform.position;
			arrowPosition.x = Mathf.Lerp (arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
			arrowTransform.position = arrowPosition;
			yield return new WaitForSeconds (0.016f);
		}
}

 /// <summary>
 /// Same as AnimateArrow on the y axis, for steps 1 and 4.
 /// </summary>
 public virtual IEnumerator AnimateArrowVertical()
{
	TutorialArrowVertical.enabled = true;
	TutorialArrow.enabled = false;
	var arrowTransform = TutorialArrowVertical.transform;
	if (tutorialStep == 1)
		while (tutorialStep == 1 && isTutorialOn == true)
		{
			Vector3 arrowPosition = arrowTransform.position;
			arrowPosition.y = Mathf.Lerp (arrowTransform.position.y, arrowDestinationVertical, Time.deltaTime * 4 / slowMoFactor);
			arrowTransform.position = arrowPosition;
			yield return new WaitForSeconds (0.016f);
		}
	if (tutorialStep == 4)
		while (tutorialStep == 4 && isTutorialOn == true)
		{
			Vector3 arrowPosition = arrowTransform.position;
			arrowPosition.y = Mathf.Lerp (arrowTransform.position.y, arrowDestinationVertical, Time.deltaTime * 4 / slowMoFactor);
			arrowTransform.position = arrowPosition;
			yield return new WaitForSeconds (0.016f);
		}
}


 /// <summary>
 /// Only opens the menu; closing goes through CheckCloseSettings.
 /// </summary>
 public virtual void CheckSettings()
{
	if (GUISettingsButton.guiTexture.HitTest(fingerPos) && isSettingsMenu == false && isBusy == false)
	{
		StartCoroutine(ToggleSettings());
	}
}

 /// <summary>
 /// Closes the accessories view, closes the settings menu or opens it and stops the tutorial.
 /// isBusy is held for one frame, which blocks firing and stops the same press from toggling again.
 /// </summary>
 public virtual IEnumerator ToggleSettings()
{
 isBusy = true;
 if (isSettingsMenu == true)
 {
 	if (isAccessoriesMenu == true)
 	{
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
	if (isTutorialOn == true)
		ToggleTutorialObjects();
}
yield return null;
isBusy = false;
}

 /// <summary>
 /// A press outside both the settings panel and the select-gun button closes the menu.
 /// </summary>
 public virtual void CheckCloseSettings()
{
	if (settingsMenuGUI.guiTexture.HitTest(fingerPos) == false && isSettingsMenu == true && GUIControlSelectGun.guiTexture.HitTest(fingerPos) == false)
	{
		StartCoroutine(ToggleSettings());
	}
}

 /// <summary>
 /// Takes the tap snapshot only outside the AutoFireHold window, marks the trigger held, shows the
 /// pressed texture and fires if nothing blocks it.
 /// </summary>
 public virtual void CheckFireButton()
{
	if (GUIFireButton.guiTexture.HitTest(fingerPos))
	{
		if (autoFireHold == false)
			currentTapReference = triggerTapReference;
		triggerHeldDown = true;
		GUIFireButton.texture = fireButtonActiveGUI;
		if (isBusy == false && isFiring == false)
			FireFromButton();
	}
}

 /// <summary>
 /// Fires only when not busy, no bump is pending and an unspent round is chambered with the slide
 /// in fire position; otherwise it plays an empty click. triggerHold then blocks shots for 0.2
 /// seconds.
 /// </summary>
 public virtual void FireFromButton()
{
	if (isBusy == false && needsBump == false)
		if (chambered == true && chamberedIsSpent == false && slideInFirePosition == true)
		{
			FireGun();
			// With unlimited ammo and a pending bump, the chamber is cleared after the shot.
			if (unlimitedAmmo == true && needsBump == true)
				chambered = false;
			StartCoroutine(triggerHold());
		} else {
			audio.PlayOneShot(emptyClick);
		}
}

 /// <summary>
 /// Opens a 0.11 second window after each release.
 /// </summary>
 public virtual IEnumerator AutoFireHold()
{
	autoFireHold = true;
	yield return new WaitForSeconds (0.11f);
	autoFireHold = false;
}



 /// <summary>
 /// After 0.1 seconds, fires again only if no release has happened since the snapshot was taken.
 /// </summary>
 public virtual IEnumerator ConstantFireTimer()
{
	yield return new WaitForSeconds (0.1f);
	if (triggerTapReference == currentTapReference)
		CheckAutoFire();
}

 /// <summary>
 /// Fires and schedules the next shot through ConstantFireTimer, stopping after 3 in three-round
 /// mode. Here ammo drops with each shot, and the chamber empties once ammo is 0.
 /// </summary>
 public virtual void CheckAutoFire()
{ //runs continually while trigger held down
	if (triggerHeldDown == true)
	{
		if (chambered == true)
		{
			FireGun();
			if (is3Round == true)
			{
				if (bulletsFired < 3)
					StartCoroutine(ConstantFireTimer());
					
			} else {
				StartCoroutine (ConstantFireTimer ());
			}
			
			if (ammo == 0)
				chambered = false;
			if (ammo > 0)
			{
				ammo -= 1;
				UpdateClip();
			}
			if (unlimitedAmmo == true && needsBump == true)
				chambered = false;
		} else {
			audio.PlayOneShot(emptyClick);
		}
	}
}

 /// <summary>
 /// On the normal side any press on the button counts; on the other side only presses less than 100
 /// pixels from the bottom do. A pending bump takes priority over a reload.
 /// </summary>
 public virtual void CheckReloadButton()
{
	if (GUIControlReload.guiTexture.HitTest(fingerPos))
	{
		if (viewNormal == true)
		{	
			if (needsBump == false)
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
		else
		{
			if (downY < 100)
			{
				if (needsBump == false)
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
	}
}

 /// <summary>
 /// Runs ClipOut for 0.95 seconds unless a new magazine is already on screen, in which case that
 /// magazine is marked attached. Then ClipIn plays and ammo becomes 7 after 0.45 seconds. If busy
 /// or firing, only gettingAmmo is set and cleared.
 /// </summary>
 public virtual IEnumerator Reload()
{
	gettingAmmo = true;
	if (isBusy == false && isFiring == false)
	{
		// Reload empties the count once the busy check passes and sets it to 7 only when the
		// sequence completes.
		ammo = 0;
		isBusy = true;
		if (newAmmoOnScreen == false)
		{ //normal reload - slides clip down and new clip comes up
			gunBody.animation.Rewind("ClipOut");
			gunBody.animation.Play("ClipOut");
			audio.PlayOneShot(reload1);
			yield return new WaitForSeconds (0.95f);
		} else {
			ammoAttached = true;
			ammoOnscreen = true;
			newAmmoOnScreen = false;
			ammoNeedsGuiding = false;
			newAmmoTouchedOnce = false;
		}
		//this sequence also runs when restocked with new clip without reload
		gunBody.animation.Rewind("ClipIn");
		gunBody.animation.Play("ClipIn");
		yield return new WaitForSeconds (0.45f);
		audio.PlayOneShot(reload2);
		isBusy = false;
		ammo = 7;
		UpdateClip();
		
	}
	gettingAmmo = false;
}

 /// <summary>
 /// Runs after a magazine falls off screen: plays a sound, shows the indicator, waits 1 second,
 /// plays ClipAppear and after 0.5 seconds lets the new magazine be dragged in.
 /// </summary>
 public virtual IEnumerator GetNewAmmo()
{
	gettingAmmo = true;
	audio.PlayOneShot(reload3);
	clipIndicator.enabled = true;
	yield return new WaitForSeconds (1.0f);
	gunBody.animation.Play("ClipAppear");
	yield return new WaitForSeconds (0.5f);
	newAmmoOnScreen = true;
	ammoNeedsGuiding = true;
	gettingAmmo = false;
	TutorialStep(4);
}

 /// <summary>
 /// Refills to 7 at once, plays Bump unless topLock is set, then after 0.5 seconds picks the
 /// tutorial step: bolt forward with handle down gives 1, bolt forward with handle up gives 2, bolt
 /// back gives 3.
 /// </summary>
 public virtual IEnumerator Bump()
{
	ammo = 7;
	UpdateClip();
	audio.PlayOneShot(reload3);
	if (topLock == false)
	{
		gunBody.animation.Rewind("Bump");
		gunBody.animation.Play("Bump");
	}
	yield return new WaitForSeconds (0.5f);
	if (boltForward == true)
		if (handleUp == false)
			TutorialStep(1);
		else
			TutorialStep(2);
	else
		TutorialStep(3);
}

 

 /// <summary>
 /// Casts a ray up to 5 units from the press; a hit on TriggerControl acts like the fire button and
 /// also stops camera navigation. Nothing happens while isFiring is set.
 /// </summary>
 public virtual void CheckColliders()
{
	if (isFiring == false)
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 5))
		{
			if (hit.collider.name == "TriggerControl")
			{
				if (autoFireHold == false)
					currentTapReference = triggerTapReference;
				triggerHeldDown = true;
				cameraControlScript.SetNavigate(false);
				if (isBusy == false && needsBump == false)
					if (chambered == true && chamberedIsSpent == false && slideInFirePosition == true)
					{
						FireGun();
						if (unlimitedAmmo == true && needsBump == true)
							chambered = false;
						StartCoroutine(triggerHold());
					} else {
						audio.PlayOneShot(emptyClick);
					}
			}
		}
	}
}

 /// <summary>
 /// Plays the shot and marks the chambered round spent, so the next shot needs the bolt cycled.
 /// Ammo is not reduced here; bulletsFired feeds three-round mode.
 /// </summary>
 public virtual void FireGun()
{
	if (isTutorialOn == true && TutorialTrigger.enabled == true)
		StartCoroutine( FadeOut (TutorialTrigger));
	gunBody.animation.Rewind("Fire");
	gunBody.animation.Play("Fire");
	Flash();
	chamberedIsSpent = true;
	if (ammo > 0)
		TutorialStep(1);
	else
		TutorialStep(6);
	bulletsFired++;
}

 
 /// <summary>
 /// Activates the pooled shell at the current index, plays its Eject animation with a random spin
 /// speed, advances the index and plays one of three casing sounds after the wait.
 /// </summary>
 public virtual IEnumerator EjectShell ()
{
	GameObject ejectedShell= null;
	int shellSoundReference = new int();
	switch (ejectShellReference)
	{
		case 1:
			ejectedShell = shell1;
			break;
		case 2:
			ejectedShell = shell2;
			break;
		case 3:
			ejectedShell = shell3;
			break;
		case 4:
			ejectedShell = shell4;
			break;
		case 5:
			ejectedShell = shell5;
			break;
		case 6:
			ejectedShell = shell6;
			break;
		case 7:
			ejectedShell = shell7;
			break;
		case 8:
			ejectedShell = shell8;
			break;
		default:
			break;
	}
	ejectedShell.active = true;
	ejectedShell.animation.Rewind("Eject");
	ejectedShell.animation.Play("Eject");
	// Random.Range with ints excludes the maximum, so this gives 0 or 1 and the later call gives
	// 0, 1 or 2.
	var randomShellSpeed = UnityEngine.Random.Range(0,2);
	if (randomShellSpeed == 0)
		StartCoroutine(ShellSpinSlow(ejectedShell));
	else
		StartCoroutine(ShellSpinFast(ejectedShell));
	// ejectShellReference / 10 is integer division, which is 0 for indices 1 to 8, so the wait
	// comes to 0.6 seconds.
	float waitTime = .6f + ejectShellReference / 10;
	// Wraps the index: 8 % 8 is 0 and becomes 1, while 3 % 8 is 3 and becomes 4.
	ejectShellReference = ejectShellReference % 8;
	ejectShellReference++;
	yield return new WaitForSeconds(waitTime);
	shellSoundReference = UnityEngine.Random.Range(0,3);
	switch (shellSoundReference) {
		case 0:
			audio.PlayOneShot(shellEmpty);
			break;
		case 1:
			audio.PlayOneShot(shellEmpty2);
			break;
		case 2:
			audio.PlayOneShot(shellEmpty3);
			break;
	}
				
}

 /// <summary>
 /// Steps a sprite sheet through texture offsets: 15 columns at x = i2 / 16, each showing rows at y
 /// 0, -0.03125, -0.0625 and -0.09375, which makes 60 frames.
 /// </summary>
 public virtual IEnumerator ShellSpinSlow(GameObject shell)
{
	yield return new WaitForSeconds (0.02f);
	for (int i2 = 1; i2 < 16; i2++)
	{
		shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(i2 * 0.0625f, 0));
		yield return new WaitForSeconds (animationFrameTime);
		shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(i2 * 0.0625f, -0.25f * 0.125f));
		yield return new WaitForSeconds (animationFrameTime);
		shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(i2 * 0.0625f, -0.5f * 0.125f));
		yield return new WaitForSeconds (animationFrameTime);
		shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(i2 * 0.0625f, -0.75f * 0.125f));
		yield return new WaitForSeconds (animationFrameTime);
	}
}

 /// <summary>
 /// Faster spin: 31 column steps with two rows each, at y 0 and -0.0625, which makes 62 frames.
 /// </summary>
 public virtual IEnumerator ShellSpinFast(GameObject shell)
{
	yield return new WaitForSeconds (0.02f);
	for (int i2 = 1; i2 < 32; i2++)
	{
		shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(i2 * 0.0625f, 0));
		yield return new WaitForSeconds (animationFrameTime);
		shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(i2 * 0.0625f, -0.5f * 0.125f));
		yield return new WaitForSeconds (animationFrameTime);
	}
}

 


 /// <summary>
 /// Shows the indicator texture for ammo 0 to 7; other values leave it unchanged.
 /// </summary>
 public virtual void UpdateClip()
{
	switch(ammo)
	{
		case 0:
			clipIndicator.texture = ammo0;
			break;
		case 1:
			clipIndicator.texture = ammo1;
			// With unlimited ammo, reaching 1 resets the count to 8 while the 1 texture stays
			// shown, so the next decrement lands on 7.
			if (unlimitedAmmo == true)
				ammo = 8;
			break;
		case 2:
			clipIndicator.texture = ammo2;
			break;
		case 3:
			clipIndicator.texture = ammo3;
			break;
		case 4:
			clipIndicator.texture = ammo4;
			break;
		case 5:
			clipIndicator.texture = ammo5;
			break;
		case 6:
			clipIndicator.texture = ammo6;
			break;
		case 7:
			clipIndicator.texture = ammo7;
			break;
		
	}
}


 /// <summary>
 /// Silenced shots play only the silenced sound; otherwise the muzzle flash is enabled, its
 /// animation restarted from frame 0 and the normal shot sound played.
 /// </summary>
 public virtual void Flash()
{
	if (silenced == true)
			audio.PlayOneShot(silencedGunShot);
	else {
		newMuzzleFlash.active = true;
		newMuzzleAnimationScript.animationIndex = 0;
		audio.PlayOneShot(gunShot);
	}
}



/// <summary>
/// Same as EjectShell but with the live-round pool and one fixed sound; it shares
/// ejectShellReference, so shells and bullets advance the same index.
/// </summary>
public virtual IEnumerator EjectBullet ()
{
	GameObject ejectedShell = null;
	switch (ejectShellReference)
	{
		case 1:
			ejectedShell = bullet1;
			break;
		case 2:
			ejectedShell = bullet2;
			break;
		case 3:
			ejectedShell = bullet3;
			break;
		case 4:
			ejectedShell = bullet4;
			break;
		case 5:
			ejectedShell = bullet5;
			break;
		case 6:
			ejectedShell = bullet6;
			break;
		case 7:
			ejectedShell = bullet7;
			break;
		case 8:
			ejectedShell = bullet8;
			break;
		default:
			break;
	}
	ejectedShell.active = true;
	ejectedShell.animation.Rewind("Eject");
	ejectedShell.animation.Play("Eject");
	var randomShellSpeed = UnityEngine.Random.Range(0,2);
	if (randomShellSpeed == 0)
		StartCoroutine(ShellSpinSlow(ejectedShell));
	else
		StartCoroutine(ShellSpinFast(ejectedShell));
	float waitTime = .6f + ejectShellReference / 10;
	ejectShellReference = ejectShellReference % 8;
	ejectShellReference++;
	yield return new WaitForSeconds(waitTime);
	audio.PlayOneShot(shellEmpty);

}
/// <summary>
/// Blocks firing and ejection for 0.2 seconds of scaled time after a shot.
/// </summary>
public virtual IEnumerator triggerHold ()
{
	isFiring = true;
	yield return new WaitForSeconds (0.2f);
	isFiring = false;
}


public virtual void CheckSlide ()
{
}

 public virtual void ToggleFilteredTexture()
{
}

 /// <summary>
 /// Runs every frame while touching, raycasts once and handles whichever control was hit: slide,
 /// magazine, stock or legs.
 /// </summary>
 public virtual IEnumerator SlideTouch ()
{
	Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
	RaycastHit hit;
	if (Physics.Raycast(ray, out hit, 5))
	{
		if (hit.collider.name == "SlideControl")
		{
			cameraControlScript.SetNavigate(false);
			// On the first frame of a slide drag, the magazine and stock colliders are turned off
			// so the finger cannot switch controls, and the start point is stored.
			if (slideOffsetCalc == false)
			{
				magazineCollider.active = false;
				stockCollider.active = false;
				stockCollider.active = false;
				slideOffset = hit.point.x;
				originalHity = hit.point.y;
				slideOffsetCalc = true;
				currentHity = originalHity;
			}
			currentHity = hit.point.y;
			// Moving above the first hit lifts the handle and takes the slide out of fire
			// position; moving below it lowers the handle.
			if (currentHity > originalHity && handleUp == false)
			{
				handleUp = true;
				slideInFirePosition = false;
				StartCoroutine(PushHandleUp());
			}
			if (currentHity < originalHity && handleUp == true)
			{
				handleUp = false;
				StartCoroutine(PushHandleDown());
				Transform slideTransform = slide.transform;
				var slideMeasurement = slideTransform.position.x;
				// Lowering with the slide forward of -0.155 locks it at -0.14 in fire position; a
				// slide between -0.159 and -0.156 snaps to -0.159.
				if (slideMeasurement > -0.155f)
				{
					Vector3 slidePosition = slideTransform.position;
					slidePosition.x = -0.14f;
					slideTransform.position = slidePosition;
					slideInFirePosition = true;
				}
				if (slideMeasurement < -0.156f && slideMeasurement > -0.159f)
				{
					Vector3 slidePosition = slideTransform.position;
					slidePosition.x = -0.159f;
					slideTransform.position = slidePosition;
				}
			}
			
			
			if (handleUp == true)
			{
				// Slide x is the drag start plus finger travel. Starting at -0.144 and moving the
				// hit x by -0.09 gives about -0.234, which is outside the open range, so the slide
				// is not moved, but Update sees a value below -0.23 and snaps it back.
				slideCalc = slideReturnPosition + (hit.point.x - slideOffset);
				
				if (slideCalc > -0.234f && slideCalc < originalSlideReturnPosition)
				{
					Vector3 slidePosition = slide.transform.position;
					slidePosition.x = slideCalc;
					slide.transform.position = slidePosition;
				}
				userSliding = true;
				gunBody.animation.wrapMode = WrapMode.Once;
			} else if (slideCalc < -0.159f) {
				slideCalc = slideReturnPosition + (hit.point.x - slideOffset);
				if (slideCalc > -0.234f && slideCalc < originalSlideReturnPosition)
				{
					Vector3 slidePosition = slide.transform.position;
					slidePosition.x = slideCalc;
					slide.transform.position = slidePosition;
				}
				userSliding = true;
				gunBody.animation.wrapMode = WrapMode.Once;
			}
		}
		// Once a magazine drag has started, it continues even when the ray hits something else;
		// the collider is enlarged to 0.3 so the finger stays on it.
		if (hit.collider.name == "MagazineControl" || ammoControlTouched == true)
		{
			if (ammoControlTouched == false)
			{
				ammoControlTouched = true;
				ammoControlOriginalPosition = hit.point.y;
				ammoControlOriginalPositionX = hit.point.x;
				otherColliders.SetActiveRecursively(false);
				slideColliderControl.SetActiveRecursively(false);
				if (newAmmoOnScreen == true) {
					newAmmoTouchedOnce = true;}
				magazineBoxCollider.size = new Vector3(0.3f,0.3f,0.05f);
			}
			ammoControlCurrentPosition = hit.point.y;
			ammoControlCurrentPositionX = hit.point.x;
			// Finger travel is scaled by 10, with x inverted, before moving the magazine.
			ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10;
			ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX) * -10;
		
			if (ammoAttached == true && needsBump == false)
			{
				// An attached magazine can only be pulled down; past -0.25 it detaches and ammo
				// becomes 0, and Update then lets it fall.
				if (ammoControlOffset <= 0)
				{
					Vector3 clipPosition = ammoTransform.localPosition;
					clipPosition.y = ammoCrateReturnPosition + ammoControlOffset;
					ammoTransform.localPosition = clipPosition;
				}
				if (ammoControlOffset < -0.25f && ammoAttached == true)
				{
					ammoAttached = false;
					ammo = 0;
					audio.PlayOneShot(reload1);
				}
			} else {
				if (ammoOnscreen == true)
				{
					Vector3 clipPosition = ammoTransform.localPosition;
					clipPosition.y = ammoCrateReturnPosition + ammoControlOffset;
					ammoTransform.localPosition = clipPosition;
				}
				if (newAmmoOnScreen == true)
				{
					// A new magazine follows the finger from newAmmoReturnPosition and tilts by (y
					// + 0.7) * 10 degrees; at y -0.5 that is 2 degrees.
					ammoTransform.localPosition = newAmmoReturnPosition + new Vector3(ammoControlOffsetX,ammoControlOffset,0);
					Vector3 clipAngles = ammoTransform.localEulerAngles;
					clipAngles.z = (ammoTransform.localPosition.y + 70f * 0.01f) * 10;
					ammoTransform.localEulerAngles = clipAngles;
					var ammoPosition = ammoTransform.localPosition;
					// Inside x -1.0 to -0.7 and y -0.55 to -0.28, the magazine seats: the
					// InsertClip animation plays, ammo becomes 7 and all magazine flags reset.
					if (ammoPosition.x > -100f * 0.01f && ammoPosition.x < -70f * 0.01f)
						if (ammoPosition.y < -28f * 0.01f && ammoPosition.y > -55f * 0.01f)
							if (ammoAttached == false)
							{
								audio.PlayOneShot(reload2);
								gunBody.animation.Play("InsertClip");
								ammo = 7;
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
		
		if (hit.collider.name == "StockControl")
		{
			// Stock and leg drags are ignored while ammo is being fetched or a new magazine is on
			// screen; touching the stock turns off the slide collider.
			if (stockTouched == false && gettingAmmo == false && newAmmoOnScreen == false)
			{
				slideCollider.active = false;
				stockTouchOriginal = hit.point.x;
				stockTouched = true;
			}
			// Moving more than 0.05 along x past the first hit collapses an extended stock, and
			// moving more than 0.05 the other way extends a collapsed one.
			if (hit.point.x > stockTouchOriginal + 5f * 0.01f && stockExtended == true && stockMoving == false && gettingAmmo == false && newAmmoOnScreen == false)
				StartCoroutine(CollapseStock());
			if (hit.point.x < stockTouchOriginal - 5f * 0.01f && stockExtended == false && stockMoving == false && gettingAmmo == false && newAmmoOnScreen == false)
				StartCoroutine(ExtendStock());
		}
		if (hit.collider.name == "LegControl" && movingToOtherSide == false)
		{
			if (legControlTouched == false && gettingAmmo == false && newAmmoOnScreen == false)
			{
				legControlTouched = true;
				legTouchOriginalPosition = hit.point.y;
			}
			legTouchCurrentPosition = hit.point.y;
			// Moving 0.05 up raises the legs and 0.05 down lowers them; legsUp is set right away
			// so repeated frames do not restart the animation.
			if (legTouchCurrentPosition > legTouchOriginalPosition + 5f * 0.01f && legsUp == false && gettingAmmo == false && newAmmoOnScreen == false)
			{
				legsUp = true;
				StartCoroutine(MoveLegsUp());
			}
			if (legTouchCurrentPosition < legTouchOriginalPosition - 5f * 0.01f && legsUp == true && gettingAmmo == false && newAmmoOnScreen == false)
			{
				legsUp = false;
				MoveLegsDown();
			}
		}
			
	}	
}

 /// <summary>
 /// Plays LegsUp and starts the sound 0.03 seconds later.
 /// </summary>
 public virtual IEnumerator MoveLegsUp()
{
	gunBody.animation.Play("LegsUp");
	yield return new WaitForSeconds(0.03f);
	audio.PlayOneShot(legs);
	
}

 public virtual void MoveLegsDown()
{
	audio.PlayOneShot(legs);
	gunBody.animation.Play("LegsDown");
}

 /// <summary>
 /// stockMoving blocks another stock move for 0.25 seconds; stockExtended changes only after that
 /// wait.
 /// </summary>
 public virtual IEnumerator CollapseStock()
{
	stockMoving = true;
	audio.PlayOneShot(stockExtendSound);
	gunBody.animation.Play("StockCollapse");
	yield return new WaitForSeconds(0.25f);
	stockMoving = false;
	stockExtended = false;
}

 public virtual IEnumerator ExtendStock()
{
	stockMoving = true;
	audio.PlayOneShot(stockExtendSound);
	gunBody.animation.Play("StockExtend");
	yield return new WaitForSeconds(0.25f);
	stockMoving = false;
	stockExtended = true;
}

 /// <summary>
 /// Turns the trigger collider off so raycast presses cannot fire with the handle up, and swaps the
 /// handle through three frames on the visible side, 0.016 * slowMoFactor seconds apart.
 /// </summary>
 public virtual IEnumerator PushHandleUp ()
{
	triggerCollider.active = false;
	audio.PlayOneShot(slideUp);
	if (viewNormal == true)
	{
		handle.renderer.enabled = false;
		handleFrame2.renderer.enabled = true;
		yield return new WaitForSeconds (0.016f * slowMoFactor);
		handleFrame2.renderer.enabled = false;
		handleFrame3.renderer.enabled = true;
		yield return new WaitForSeconds (0.016f * slowMoFactor);
		handleFrame3.renderer.enabled = false;
		handleFrame4.renderer.enabled = true;
	} else {
		handleOtherSide.renderer.enabled = false;
		handleFrame2OtherSide.renderer.enabled = true;
		yield return new WaitForSeconds (0.016f * slowMoFactor);
		handleFrame2OtherSide.renderer.enabled = false;
		handleFrame3OtherSide.renderer.enabled = true;
		yield return new WaitForSeconds (0.016f * slowMoFactor);
		handleFrame3OtherSide.renderer.enabled = false;
		handleFrame4OtherSide.renderer.enabled = true;
	}
	handleMoving = false;
	// Chooses the tutorial step: an empty or spent chamber asks for the bolt to be pulled (2)
	// unless it is already cocked, and a live round with the bolt forward asks for the handle to
	// be lowered (4).
	if (chambered == false)
	{
		if (hammerSoundHasTriggered == false)
			TutorialStep(2);
	} else {
		if (chamberedIsSpent == true)
		{ 
			if (hammerSoundHasTriggered == false)
			TutorialStep(2);
		} else if (boltForward == true)
				TutorialStep(4);
	}
}

 /// <summary>
 /// Reverse of PushHandleUp: turns the trigger collider back on, plays the frames back to the
 /// resting handle and, with the bolt forward, shows step 5 for a live round or step 1 otherwise.
 /// </summary>
 public virtual IEnumerator PushHandleDown ()
{
	triggerCollider.active = true;
	audio.PlayOneShot(slideDown);
	if (viewNormal == true)
	{
		handleFrame4.renderer.enabled = false;
		handleFrame3.renderer.enabled = true;
		yield return new WaitForSeconds (0.016f * slowMoFactor);
		handleFrame3.renderer.enabled = false;
		handleFrame2.renderer.enabled = true;
		yield return new WaitForSeconds (0.016f * slowMoFactor);
		handleFrame2.renderer.enabled = false;
		handle.renderer.enabled = true;
	} else {
		handleFrame4OtherSide.renderer.enabled = false;
		handleFrame3OtherSide.renderer.enabled = true;
		yield return new WaitForSeconds (0.016f * slowMoFactor);
		handleFrame3OtherSide.renderer.enabled = false;
		handleFrame2OtherSide.renderer.enabled = true;
		yield return new WaitForSeconds (0.016f * slowMoFactor);
		handleFrame2OtherSide.renderer.enabled = false;
		handleOtherSide.renderer.enabled = true;
		
	}
	handleMoving = false;
	if (boltForward == true)
		if (chambered == false)
			TutorialStep(1);
		else
		{
			if (chamberedIsSpent == true)
				TutorialStep(1);
			else
				TutorialStep(5);
		}
	
	
}

 /// <summary>
 /// Stores the step and sets the text and arrows for it. Positions are GUITexture screen fractions,
 /// so 21 * 0.01 means 21 percent across. Arrow animation starts only while the tutorial is on, so
 /// calls while it is off just record the step.
 /// </summary>
 public virtual void TutorialStep (int newStep)
{
	tutorialStep = newStep;
	var switchvar = tutorialStep;
	if (switchvar == 1)
	{
		tutorialText.texture = tutorialStep1;
		TutorialArrow.enabled = false;
		Vector3 arrowScale = TutorialArrowVertical.transform.localScale;
		arrowScale.y = 5.69f * 0.01f;
		TutorialArrowVertical.transform.localScale = arrowScale;
		Vector3 arrowPosition = TutorialArrowVertical.transform.position;
		if (viewNormal == true)
			arrowPosition.x = 21f * 0.01f;
		else
			arrowPosition.x = 70 * 0.01f;
		TutorialArrowVertical.transform.position = arrowPosition;
		arrowPosition = TutorialArrowVertical.transform.position;
		// Step 1 starts the vertical arrow at y 0.41 and eases it up to 0.60; step 4 flips it and
		// runs from 0.60 down to 0.41.
		arrowPosition.y = 40.99308f * 0.01f;
		TutorialArrowVertical.transform.position = arrowPosition;
		arrowDestinationVertical = 60f * 0.01f;
		if (isTutorialOn == true)
			StartCoroutine(AnimateArrowVertical());
	} else if (switchvar == 2)
	{
		tutorialText.texture = tutorialStep2;
		TutorialArrowVertical.enabled = false;
		Vector3 arrowScale = TutorialArrow.transform.localScale;
		Vector3 arrowPosition = TutorialArrow.transform.position;
		if (viewNormal == true)
		{
			// The horizontal arrow runs from 0.235 to 0.05 on the normal side and is mirrored from
			// 0.67 to 0.90 on the other side; step 3 reverses both.
			arrowScale.x = 6.52f * 0.01f;
			TutorialArrow.transform.localScale = arrowScale;
			arrowPosition.x = 23.5f * 0.01f;
			TutorialArrow.transform.position = arrowPosition;
			arrowDestination = 5 * 0.01f;
		} else {
			arrowScale.x = -6.52f * 0.01f;
			TutorialArrow.transform.localScale = arrowScale;
			arrowPosition.x = 67 * 0.01f;
			TutorialArrow.transform.position = arrowPosition;
			arrowDestination = 90 * 0.01f; 
		}
		if (isTutorialOn == true)
			StartCoroutine(AnimateArrow());
	} else if (switchvar == 3)
	{
		tutorialText.texture = tutorialStep3;
		TutorialArrowVertical.enabled = false;
		Vector3 arrowScale = TutorialArrow.transform.localScale;
		Vector3 arrowPosition = TutorialArrow.transform.position;
		if (viewNormal == true)
		{
			arrowScale.x = -6.52f * 0.01f;
			TutorialArrow.transform.localScale = arrowScale;
			arrowPosition.x = 5 * 0.01f;
			TutorialArrow.transform.position = arrowPosition;
			arrowDestination = 23.5f * 0.01f;
		} else {
			arrowScale.x = 6.52f * 0.01f;
			TutorialArrow.transform.localScale = arrowScale;
			arrowPosition.x = 90 * 0.01f;
			TutorialArrow.transform.position = arrowPosition;
			arrowDestination = 67 * 0.01f;
		}
		if (isTutorialOn == true)
			StartCoroutine(AnimateArrow());
	} else if (switchvar == 4)
	{
		tutorialText.texture = tutorialStep4;
		TutorialArrow.enabled = false;
		Vector3 arrowScale = TutorialArrowVertical.transform.localScale;
		arrowScale.y = -5.69f * 0.01f;
		TutorialArrowVertical.transform.localScale = arrowScale;
		Vector3 arrowPosition = TutorialArrowVertical.transform.position;
		if (viewNormal == true)
			arrowPosition.x = 21f * 0.01f;
		else
			arrowPosition.x = 70 * 0.01f;
		TutorialArrowVertical.transform.position = arrowPosition;
		arrowPosition = TutorialArrowVertical.transform.position;
		arrowPosition.y = 60f * 0.01f;
		TutorialArrowVertical.transform.position = arrowPosition;
		arrowDestinationVertical = 40.99308f * 0.01f;
		if (isTutorialOn == true)
			StartCoroutine(AnimateArrowVertical());
		if (TutorialTrigger.enabled == true)
			StartCoroutine(FadeOut (TutorialTrigger));
	} else if (switchvar == 5)
	{
		tutorialText.texture = tutorialStep5;
		TutorialArrow.enabled = false;
		TutorialArrowVertical.enabled = false;
		// Step 5 places the trigger hint over the trigger on the current side and fades it in if
		// it is hidden.
		if (viewNormal == true)
			TutorialTrigger.transform.position = new Vector3(31.9f * 0.01f, 47.9f * 0.01f, -1 );
		else
			TutorialTrigger.transform.position = new Vector3(68.7f * 0.01f, 47.9f * 0.01f, -1 );
		if (TutorialTrigger.enabled == false && isTutorialOn == true)
			StartCoroutine(FadeIn (TutorialTrigger));
	} else if (switchvar == 6)
	{
		tutorialText.texture = tutorialStep6;
		TutorialArrow.enabled = false;
		TutorialArrowVertical.enabled = false;
	} else if (switchvar == 7)
	{
		tutorialText.texture = tutorialStep7;
		TutorialArrow.enabled = false;
		TutorialArrowVertical.enabled = false;
	}
}

 /// <summary>
 /// Fades alpha from 0 to 0.5 in 0.025 steps, one per frame, about 20 frames, then sets 0.5
 /// exactly.
 /// </summary>
 public virtual IEnumerator FadeIn (GUITexture fadeIn)
{
	Color fadeColor = fadeIn.color;
	fadeColor.a = 0;
	fadeIn.color = fadeColor;
	fadeIn.enabled = true;
	for (float i = 0; i < 50.0f * 0.01f; i += 0.025f)
	{
		Color stepColor = fadeIn.color;
		stepColor.a = i;
		fadeIn.color = stepColor;
		yield return null;
	}
	Color endColor = fadeIn.color;
	endColor.a = 50 * 0.01f;
	fadeIn.color = endColor;
}

 /// <summary>
 /// Fades alpha from 0.5 to about 0 over about 20 frames, disables the texture, then restores alpha
 /// to 0.5.
 /// </summary>
 public virtual IEnumerator FadeOut (GUITexture fadeOut)
{
	for (float i = 50.0f * 0.01f; i > 0.00f; i -= 0.025f)
	{
		Color stepColor = fadeOut.color;
		stepColor.a = i;
		fadeOut.color = stepColor;
		yield return null;
	}
	fadeOut.enabled = false;
	Color endColor = fadeOut.color;
	endColor.a = 50.0f * 0.01f;
	fadeOut.color = endColor;
}

/// <summary>
/// Caches the camera control and muzzle animation components and hides the flash; Start, SlowMo,
/// Flash and the menu code all use these references.
/// </summary>
public virtual void Main()
{
	cameraControlScript = mainCamera.GetComponent(typeof(AwpCameraControl)) as AwpCameraControl;
	newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
	newMuzzleFlash.active = false;
}
}
