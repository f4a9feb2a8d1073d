/*
 * Runs an interactive machine-gun model in Unity. Each frame, Update routes touch presses through
 * GUI hit tests and physics raycasts, and held touches through SlideTouch. These let the player
 * pull the slide to chamber a round, fire with automatic repeat while the trigger is held, drop
 * and replace the magazine, raise the tripod, and unscrew, drop and refit the barrel. FixedUpdate
 * also treats a sharp shake of the device as a trigger pull. Almost all state is shared through
 * public flags read by Update and many coroutines: isBusy, isFiring, gettingNewAmmo,
 * gettingNewBarrel and latchOpen gate firing, while chambered and ammo count rounds and UpdateClip
 * shows the count. Coroutines pace animations and sounds with WaitForSeconds, often scaled by
 * slowMoFactor, and TutorialStep moves and fades the tutorial overlays as each action completes.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BrenConstructor : MonoBehaviour {
	/// <summary>
	/// Screen position saved on the frame a touch begins; every Check* hit test uses this value
	/// rather than the live pointer.
	/// </summary>
	private Vector3 fingerPos;
	/// <summary>
	/// Becomes true on the first frame with no mouse-button release (the else branch in Update).
	/// Until then presses, holds and the hardware keys are all ignored.
	/// </summary>
	public bool firstTouch;
	//Calculations
	public GameObject gunBody;
	/// <summary>
	/// Moved directly in world X by SlideTouch, between -0.26 and slideReturnPosition, and snapped
	/// back to slideReturnPosition when the touch is released.
	/// </summary>
	public GameObject slide;
	public GameObject knife;
	public GameObject innerBarrel;
	public GameObject chamber;
	public GameObject gunBack;
	public GameObject gunFront;
	public GameObject barrel;
	/// <summary>
	/// Re-parented under barrelTransform in cacheReturnPosition, so it follows the barrel drags
	/// that are applied to barrelTransform.
	/// </summary>
	public GameObject barrelOtherSide;
	public GameObject frontLeg;
	public GameObject backLeg;
	public GameObject frontLegOtherSide;
	public GameObject barrelLatch;
	public GameObject barrelLatchOtherSide;
	/// <summary>
	/// Shown in place of barrelLatchOtherSide on the far side whenever latchOpen is true; the near
	/// side has no open-latch renderer and simply hides barrelLatch.
	/// </summary>
	public GameObject barrelLatchOtherSideOpen;
	/// <summary>
	/// Parented under barrelTransform in cacheReturnPosition so the BarrelControl raycast target
	/// moves with the dragged barrel.
	/// </summary>
	public GameObject barrelCollider;
	public Transform barrelTransform;
	/// <summary>
	/// Kept 100 units to the left in local X at all times except while a dropped barrel falls; the
	/// release handler in Update restores it and GetNewBarrel parks it again.
	/// </summary>
	public Transform barrelBounceTransform;
	public GameObject handle;
	public GameObject barrelHandle;
	public GameObject barrelHandleOtherSide;
	/// <summary>
	/// Spawn position and rotation for every ejected spent shell and unspent round.
	/// </summary>
	public Transform shellEjectParent;
	/// <summary>
	/// One of these three spent-shell prefabs is picked at random for each shot by EjectShell.
	/// </summary>
	public GameObject physicsShellPrefab;
	public GameObject physicsShellPrefab2;
	public GameObject physicsShellPrefab3;
	/// <summary>
	/// One of these three unspent-round prefabs is picked at random by EjectBullet when a chambered
	/// round is cleared by the slide.
	/// </summary>
	public GameObject physicsUnspentPrefab4;
	public GameObject physicsUnspentPrefab5;
	public GameObject physicsUnspentPrefab6;
	/// <summary>
	/// Moved 20 units along X while the tripod is up and put back at groundColliderReturnPosition
	/// when it is lowered.
	/// </summary>
	public GameObject groundCollider;
	/// <summary>
	/// Activated by Flash on every unsilenced shot, with its AnimatedTextureUV frame index reset to
	/// 0 so the flash animation restarts.
	/// </summary>
	public GameObject newMuzzleFlash;
	/// <summary>
	/// The magazine object; its transform becomes ammoTransform. When it falls below local Y -7 its
	/// Rigidbody component is destroyed and a replacement is requested.
	/// </summary>
	public GameObject clipFull;
	/// <summary>
	/// Parented under the magazine in cacheReturnPosition. It is disabled while the slide is being
	/// dragged and re-enabled on every release.
	/// </summary>
	public GameObject magazineCollider;
	/// <summary>
	/// Enlarged to 0.25 x 0.25 when a magazine drag starts and shrunk back to 0.09 x 0.12 on
	/// release, so the drag has a bigger raycast target while the finger moves.
	/// </summary>
	public BoxCollider magazineBoxCollider;
	/// <summary>
	/// Disabled recursively while the magazine is dragged so the ray reaches only the magazine,
	/// then re-enabled on every release.
	/// </summary>
	public GameObject otherColliders;
	
	public Camera mainCamera;
	/// <summary>
	/// Button that flips the view to the other side of the gun; it is disabled while the settings
	/// menu is open.
	/// </summary>
	public GUITexture otherSideGUI;
	public GUITexture topMenuGUI;
	public GUITexture GUISettingsButton;
	public Texture2D settingsButtonActiveGUI;
	public Texture2D settingsButtonInactiveGUI;
	
	/// <summary>
	/// The active texture is set on every fire attempt, including empty clicks, and the inactive
	/// one is restored on every touch release.
	/// </summary>
	public GUITexture GUIFireButton;
	public Texture2D fireButtonActiveGUI;
	public Texture2D fireButtonInactiveGUI;
	
	/// <summary>
	/// Shows zoomButtonActiveGUI while zoomed in and zoomButtonInactiveGUI otherwise; Zoom swaps
	/// it.
	/// </summary>
	public GUITexture GUIZoomButton;
	public Texture2D zoomButtonActiveGUI;
	public Texture2D zoomButtonInactiveGUI;
	
	public GUITexture GUITutorialButton;
	public Texture2D tutorialButtonActiveGUI;
	public Texture2D tutorialButtonInactiveGUI;
	
	public GUITexture GUIControlCloseMenu;
	/// <summary>
	/// A tap here either reloads or, when needsBump is set, runs Bump.
	/// </summary>
	public GUITexture GUIControlReload;
	/// <summary>
	/// Hit by CheckBackToGunSelection, which leaves the scene; CheckCloseSettings also treats a tap
	/// on it as inside the menu.
	/// </summary>
	public GUITexture GUIControlSelectGun;

	public GUITexture settingsMenuGUI;
	public GUITexture accessoriesMenuGUI;
	/// <summary>
	/// Holds fastMo2DTexture at normal speed and slowMo2DTexture during slow motion; SlowMo swaps
	/// it.
	/// </summary>
	public GUITexture slowMoGUI;
	public Texture2D slowMo2DTexture;
	public Texture2D fastMo2DTexture;
	
	//GUI for unlimited Ammo
	public GUITexture unlimitedAmmoGUI;
	
	public Texture2D unlimitedAmmoTexture;
	public Texture2D limitedAmmoTexture;
	
	//GUI for ThumbstickControl
	public GUITexture thumbstickControlGUI;
	
	public Texture2D regularControlTexture;
	public Texture2D invertedControlTexture;
	//GUI for Accessories
	public GUITexture silencerAttachedGUI;
	public Texture2D silencerAttachedTexture;
	public Texture2D silencerDetachedTexture;
	
	public GUITexture knifeAttachedGUI;
	
	//GUI for Tutorial
	public GUITexture tutorialText;
	
	/// <summary>
	/// Texture shown in tutorialText for each of the ten cases in TutorialStep.
	/// </summary>
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	public Texture2D tutorialStep5;
	public Texture2D tutorialStep6;
	public Texture2D tutorialStep7;
	public Texture2D tutorialStep8;
	public Texture2D tutorialStep9;
	public Texture2D tutorialStep10;
	
	/// <summary>
	/// Horizontal tutorial arrow. TutorialStep places it and sets arrowDestination, then
	/// AnimateArrow eases it toward that X.
	/// </summary>
	public GUITexture TutorialArrow;
	public GUITexture TutorialArrowVertical;
	/// <summary>
	/// Tutorial overlays placed in GUI viewport coordinates by TutorialStep and shown or hidden
	/// through FadeIn and FadeOut.
	/// </summary>
	public GUITexture TutorialSlide;
	public GUITexture TutorialTrigger;
	public GUITexture TutorialLatch;
	/// <summary>
	/// Current tutorial step, 1 to 10. Gameplay events update it even while the tutorial is off, so
	/// turning the tutorial on shows the step that matches the gun's present state.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn;
	/// <summary>
	/// Set while AnimateArrow or AnimateArrowVertical is looping, so that TutorialStep never starts
	/// a second copy of the same coroutine.
	/// </summary>
	public bool arrowAnimating;
	public bool arrowAnimatingVertical;

	/// <summary>
	/// GUI-space X that TutorialArrow eases toward (arrowDestinationVertical is the Y for the
	/// vertical arrow).
	/// </summary>
	public float arrowDestination;
	public float arrowDestinationVertical;

	public bool firstBulletFired = false;
	
	//clip Indicators
	public Transform cameraTransform;
	/// <summary>
	/// Remaining-ammo indicator. Its X scale is mirrored to -0.1305 on the far side so it reads
	/// correctly after the camera turns 180 degrees.
	/// </summary>
	public GUITexture clipIndicator;
	public Texture2D ammoBump;
	public Texture2D ammoBumpReverse;
	
	/// <summary>
	/// One texture for each count from 30 down to 0; UpdateClip assigns the texture that matches
	/// ammo.
	/// </summary>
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
	
	// these are used for manipulating gui buttons
	public bool triggerHeldDown;
	/// <summary>
	/// True for 0.11 seconds after every touch release. A press made while it is set does not
	/// refresh currentTapReference, so that press fires one shot without automatic repeat.
	/// </summary>
	public bool autoFireHold;
	//These are used for figuring swipe distance
	private int downX, downY, upX, upY;

	private int mouseX, mouseY;
	
	//These are used for the time between shots
	private float touch1, touch2, touch3;

	/// <summary>
	/// Chooses which checks a press runs in Update: in-game controls when false, menu toggles when
	/// true.
	/// </summary>
	public bool isSettingsMenu;
	/// <summary>
	/// Set only together with isSettingsMenu; while set, a press runs only the settings, close and
	/// gun-selection checks.
	/// </summary>
	public bool isAccessoriesMenu;

	public bool isSwiping;
	public bool isFiring;
	/// <summary>
	/// Set by Reload for the length of its animations and by ToggleSettings for one frame; while
	/// set, firing, shaking and reopening the settings are blocked.
	/// </summary>
	public bool isBusy;
	
	//Animation Steps
	public bool userSliding;
	public bool triggerSliding;
	public bool movingToOtherSide;
	/// <summary>
	/// A round is ready to fire. Releasing the slide after a full pull sets it and takes one round
	/// from ammo; it clears when a shot is fired with ammo already at 0.
	/// </summary>
	public bool chambered;
	/// <summary>
	/// While set, UpdateClip refills ammo to 30 whenever the count reaches 1, so the magazine never
	/// empties.
	/// </summary>
	public bool unlimitedAmmo;
	public bool regularThumbstick;
	
	public bool triggerPulledBack;
	public bool silenced;
	public bool knifeActive;
	/// <summary>
	/// True when viewing the normal side. It selects which renderers, latch logic and tutorial
	/// positions apply.
	/// </summary>
	public bool viewNormal = true;
	/// <summary>
	/// Z offset added to the camera rest position: 0 on the normal side, 1.72 halfway through a
	/// flip and 3.4 on the far side. Update eases the camera toward it every frame.
	/// </summary>
	public float viewDifferentOffset = 0;
	/// <summary>
	/// Extra camera height used only during a flip: 0.175 while moving, back to 0 once the side is
	/// reached.
	/// </summary>
	public float viewHeightJumpOffset = 0;
	public bool zooming;
	public bool zoomedIn;
	public bool zoomedOut;
	
	//Slow-Mo
	public bool isSlowMo;
	/// <summary>
	/// Either 1 or 0.25, matching Time.timeScale. Coroutine waits are multiplied by it and lerp
	/// rates divided by it, so those animations keep real-time speed; for example,
	/// WaitForSeconds(0.016*0.25) at quarter time scale still lasts 0.016 real seconds.
	/// </summary>
	public float slowMoFactor;

	/// <summary>
	/// Set once the first hit X of a slide drag has been saved in slideOffset; the release handler
	/// clears it so the next drag takes a new origin.
	/// </summary>
	public bool slideOffsetCalc;
	/// <summary>
	/// Shared flag. Slide release clears it, and barrel drags use it so the slide sound plays only
	/// once on each crossing of the -1.3 region.
	/// </summary>
	public bool slideSoundPlayed;
	public bool triggerOffsetCalc;

	/// <summary>
	/// Set when the slide has reached the pull-back point during the current drag; it makes the
	/// pull-back sound play once and decides whether release chambers a round.
	/// </summary>
	public bool hammerSoundHasTriggered;
	
	/// <summary>
	/// Increased on every touch release. ConstantFireTimer compares it with currentTapReference and
	/// continues automatic fire only while the two match.
	/// </summary>
	public int triggerTapReference;
	public int currentTapReference;

	/// <summary>
	/// While set, a shake, a reload tap or a magazine touch runs Bump instead of the usual action.
	/// FireFromButton and CheckAutoFire also clear chambered when it is set together with
	/// unlimitedAmmo.
	/// </summary>
	public bool needsBump;
	public bool topLock;
	public float topLockOffset;
	
	//Ammo
	public bool reloading;
	/// <summary>
	/// Rounds left in the magazine, 0 to 30, not counting the round in the chamber.
	/// </summary>
	public int ammo = 30;
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;

	public int zoomDirection;
	public int zoomPivot;
	
	//Positions
	public float slideOffset;
	
	/// <summary>
	/// Candidate slide X for the current drag: slideReturnPosition plus how far the hit point has
	/// moved since the drag began.
	/// </summary>
	public float slideCalc;
	/// <summary>
	/// World X the slide rests at, read in cacheReturnPosition 0.2 seconds after Start.
	/// </summary>
	public float slideReturnPosition;
	
	public float triggerOffset;
	
	public float triggerCalc;
	public float triggerReturnPosition;
	
	public float inputAcceleration;
	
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
	
	public AudioClip slideSound;
	public AudioClip tripodSound;
	public AudioClip barrelDropSound;
	public AudioClip barrelChink;
	
	
	/// <summary>
	/// Delay between frames in the ShellSpin coroutines; SlowMo sets it to 0.016 at normal speed
	/// and 0.01 in slow motion.
	/// </summary>
	public float animationFrameTime;
	
	/// <summary>
	/// A magazine drag is in progress. Once set it keeps the drag active in SlideTouch even after
	/// the ray stops hitting MagazineControl.
	/// </summary>
	public bool ammoControlTouched;
	public float ammoControlOriginalPosition;
	public float ammoControlCurrentPosition;
	public bool ammoAttached = true;
	/// <summary>
	/// Vertical drag distance times 10; for example, a finger moving 0.02 world units up gives 0.2.
	/// </summary>
	public float ammoControlOffset;
	public float ammoControlAdjustedOffset;
	/// <summary>
	/// Local Y of the seated magazine, read in cacheReturnPosition and used to snap the magazine
	/// back.
	/// </summary>
	public float ammoCrateReturnPosition;
	
	/// <summary>
	/// The old magazine is still on screen; it is cleared when that magazine falls below -7.
	/// </summary>
	public bool ammoOnscreen = true;
	/// <summary>
	/// The replacement magazine has appeared and is waiting to be dragged into the gun.
	/// </summary>
	public bool newAmmoOnscreen = false;
	
	public Transform ammoTransform;
	/// <summary>
	/// Extra fall distance per frame for a released magazine. It grows by 0.01 each frame for the
	/// old magazine and by 0.015 for the replacement, and is reset to 0 after each fall.
	/// </summary>
	public float ammoAcceleration;
	
	public bool ammoNeedsGuiding;
	/// <summary>
	/// Local starting position of the replacement magazine; drag offsets are added to it.
	/// </summary>
	public Vector3 newAmmoReturnPosition;
	/// <summary>
	/// Set while the old magazine falls freely and cleared by GetNewAmmo. It blocks firing and
	/// tripod drags.
	/// </summary>
	public bool gettingNewAmmo;
	
	public float ammoControlOriginalPositionX;
	public float ammoControlCurrentPositionX;
	public float ammoControlOffsetX;
	/// <summary>
	/// The replacement magazine falls only after it has been grabbed at least once and then let go.
	/// </summary>
	public bool newAmmoTouchedOnce;
	
	public bool tripodTouched;
	/// <summary>
	/// Hit point where the current tripod drag began; drags are measured against it.
	/// </summary>
	public float tripodOriginalPositionX;
	public float tripodOriginalPositionY;
	
	public float tripodCurrentPositionX;
	public float tripodCurrentPositionY;
	public bool tripodUp;
	/// <summary>
	/// Set during the 0.3 second tripod animation so that a drag cannot start another move before
	/// it ends.
	/// </summary>
	public bool tripodMoving;
	
	/// <summary>
	/// Opened or closed through LatchControl. While open it blocks firing and allows the barrel to
	/// be dragged.
	/// </summary>
	public bool latchOpen;
	
	/// <summary>
	/// The barrel has been unscrewed and can slide along X; ScrewBarrel clears it.
	/// </summary>
	public bool barrelTurned = false;
	public bool barrelTouched = false;
	/// <summary>
	/// Hit Y where the current barrel drag began; drags of 0.005 up or down from it unscrew or
	/// screw the barrel.
	/// </summary>
	public float barrelOriginalPosition;
	public float barrelOriginalPositionX;
	
	public float barrelCurrentPosition;
	public float barrelCurrentPositionX;
	/// <summary>
	/// Set while UnscrewBarrel or ScrewBarrel is animating, which freezes barrel position updates
	/// and blocks another turn.
	/// </summary>
	public bool barrelMoving = false;
	/// <summary>
	/// Local position of the fitted barrel; drags are clamped so the barrel X never goes past this
	/// value.
	/// </summary>
	public Vector3 barrelReturnPosition;
	public float barrelOffsetX;
	/// <summary>
	/// The barrel X is below -1.6. Releasing the touch in this state drops the barrel.
	/// </summary>
	public bool barrelMovedOffGun = false;
	public Vector3 barrelBounceOriginalPosition;
	/// <summary>
	/// Barrel X offset carried from one drag to the next. Release stores the current offset so the
	/// next drag continues from there, GetNewBarrel sets it to -0.465 for the replacement, and
	/// ScrewBarrel resets it to 0.
	/// </summary>
	public float newBarrelOffset;
	public bool newBarrelOnScreen;
	public bool gettingNewBarrel;
	/// <summary>
	/// Set from the release that drops the barrel until GetNewBarrel finishes; it stops drags from
	/// moving the falling barrel.
	/// </summary>
	public bool barrelDropped;
	/// <summary>
	/// Camera position read in Start before any offset is applied; all view offsets are measured
	/// from it.
	/// </summary>
	public Vector3 originalCameraPosition;
	public Vector3 groundColliderReturnPosition;
	public BrenCameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	public float speed = 5.0f;
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;
	public GameObject shell1, shell2, shell3, shell4, shell5, shell6, shell7, shell8;

	public GameObject bullet1, bullet2, bullet3, bullet4, bullet5, bullet6, bullet7, bullet8;
	/// <summary>
	/// Pool of gunshot sources used in turn by Flash. Each shot stops and replays only the next
	/// source, so sounds from earlier shots keep playing over rapid fire.
	/// </summary>
	public AudioSource[] soundMaker;
	/// <summary>
	/// Pool of shell-landing sources, used in turn by EjectShell in the same way.
	/// </summary>
	public AudioSource[] shellSoundMaker;
	private int soundEmitter;
	private int shellSoundEmitter;

	/// <summary>
	/// On pause, ends the FlurryAndroid analytics session after setting a 120000 ms continue
	/// window; on resume, starts a new session.
	/// </summary>
	public void OnApplicationPause(bool paused)
	{

		if(paused){
			//App went out of focus
			FlurryAndroid.setContinueSessionMillis(120000);
			FlurryAndroid.onEndSession();
		}else{
			// App returned to focus
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
		}
	}
	/// <summary>
	/// Logs the launch, forces landscape, saves the camera rest position, resets ammo and slide
	/// state, and schedules cacheReturnPosition.
	/// </summary>
	public void Start () {
		// Start Flurry
		FlurryAndroid.onPageView();
		FlurryAndroid.logEvent("Launched Gun - BrenLMG", false);
		
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		originalCameraPosition = mainCamera.transform.position;	
		//load Ammo
		
		slowMoGUI.texture = fastMo2DTexture;
		ammo = 30;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		StartCoroutine(cacheReturnPosition());
		cameraTransform = mainCamera.transform;
		Debug.Log("Camera return Position is "+originalCameraPosition);

		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		
		unlimitedAmmoGUI.enabled = false;
		
		thumbstickControlGUI.enabled = false;
		//Check Thumbstick
		float direction = PlayerPrefs.GetFloat("thumbstickDirection");
		if(direction == -1){
			
			Debug.Log("Using Inverted Thumbstick");			
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.texture = invertedControlTexture;
			regularThumbstick = false;
		}else{
			Debug.Log("Using Regular Thumbstick");
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.texture = regularControlTexture;
			regularThumbstick = true;
		}
		
		// Time.timeScale is global and survives scene loads, so it is reset here together with
		// slowMoFactor so the scene starts at normal speed.
		Time.timeScale = 1;
		slowMoFactor = 1;
	}
	
	/// <summary>
	/// After a 0.2 second wait, saves the rest positions of the slide, magazine, barrel and ground
	/// collider, and parents the magazine and barrel colliders under the objects they follow.
	/// </summary>
	public IEnumerator cacheReturnPosition () {
		yield return new WaitForSeconds(0.2f);
		slideReturnPosition = slide.transform.position.x;
		Debug.Log("slide Returnb Position is "+slideReturnPosition);

		Debug.Log("Trigger Return Position is "+triggerReturnPosition);

		ammoTransform = clipFull.transform;
		magazineCollider.transform.parent = ammoTransform;
		barrelCollider.transform.parent = barrelTransform;
		
		ammoCrateReturnPosition = ammoTransform.localPosition.y;
		// Fixed local starting position for the replacement magazine; the insertion window checked
		// in SlideTouch is measured against drags from here.
		newAmmoReturnPosition = new Vector3(-0.882f,1.46f, -0.208f);
		
		groundColliderReturnPosition = groundCollider.transform.position;
		barrelReturnPosition = barrelTransform.localPosition;
		barrelOtherSide.transform.parent = barrelTransform;
		
		barrelBounceOriginalPosition = barrelBounceTransform.localPosition;
		// Parks the bounce transform 100 units to the left; it returns to its saved position only
		// while a dropped barrel falls.
		barrelBounceTransform.localPosition = barrelBounceTransform.localPosition + new Vector3(-100, 0, 0);
		Vector3 newBarrelReturnPosition = new Vector3(-1.315f, barrelReturnPosition.y, barrelReturnPosition.z);
	}

	/// <summary>
	/// Detects shakes. Each axis is low-pass filtered with weight 0.1, and what is left over is the
	/// sudden part. For example, with a filtered X of 0, a jolt to 2.5 updates the filter to 0.25
	/// and gives delta 2.25, which passes the 2.2 threshold.
	/// </summary>
	public void FixedUpdate(){
		myAccelerometer1 = Input.acceleration.x*0.1F + myAccelerometer1*0.9f;
		myAccelerometer2 = Input.acceleration.y*0.1F + myAccelerometer2*0.9f;
		myAccelerometer3 = Input.acceleration.z*0.1F + myAccelerometer3*0.9f;
		
		float deltaX = Input.acceleration.x - myAccelerometer1; 
		float deltaY = Input.acceleration.y - myAccelerometer2;  
		float deltaZ = Input.acceleration.z - myAccelerometer3; 
		
		float deltaAcceleration = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
		
		// Allows at most one shake action every 0.5 seconds of game time; lastTime records the
		// last one.
		if (deltaAcceleration >= 2.2f && Time.time > lastTime + 0.5f){
			
			// A shake fires the gun like the fire button, but only when no bump is pending and
			// nothing is busy or already firing.
			if(!needsBump && !isFiring && !isBusy)FireFromButton();
			if(needsBump){
				needsBump = false;
				StartCoroutine(Bump());
			}
			lastTime = Time.time;
		}
	}

	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	public float lastTime;
	
	
	public void Update ()
	{	
		// Eases the camera toward its target: when not zoomed, toward rest plus the side and
		// height offsets (0.23 further in X for zoomedOut); when zoomed in, only Z is eased, so
		// the X and Y framing stays as it is.
		if(!zoomedIn){
			if(!zoomedOut){
				// Skipped while silenced or knifeActive. The rate Time.deltaTime*25/slowMoFactor
				// keeps the same step per frame in slow motion, because deltaTime shrinks by the
				// same factor.
				if(mainCamera.transform.position != originalCameraPosition+new Vector3(0,0,viewDifferentOffset))
					if(!silenced && !knifeActive)cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition+new Vector3(0,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime*25/slowMoFactor);
				}else{
				if(mainCamera.transform.position != originalCameraPosition+new Vector3(0.23f,0,viewDifferentOffset))
					cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition+new Vector3(0.23f,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime*25/slowMoFactor);
				}
		}else{
			if(mainCamera.transform.position.z != originalCameraPosition.z+viewDifferentOffset){
			float moveZ = Mathf.Lerp (cameraTransform.position.z, originalCameraPosition.z+viewDifferentOffset, Time.deltaTime*25/slowMoFactor);
			Vector3 newCamPosition = cameraTransform.position;
			newCamPosition.z = moveZ;
			cameraTransform.position = newCamPosition;}
		}
		// The back key restores normal time, stores the scene to load next in PlayerPrefs, and
		// loads the Loading scene.
		if (Input.GetKeyUp(KeyCode.Escape) && firstTouch)//back key or android "back" key
		{
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.033f;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel ("Loading");
		}
		if (Input.GetKeyUp(KeyCode.Menu) && firstTouch)//menu key
		{	
			audio.PlayOneShot(menuSound1);
			
			StartCoroutine(ToggleSettings());
		}
		
		// While the detached old magazine is on screen and not held, it falls faster every frame:
		// 0.05, then 0.06, 0.07 and so on in local Y.
		if(!ammoAttached && ammoOnscreen){
			if(!ammoControlTouched){
				gettingNewAmmo = true;
				ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x,ammoTransform.localPosition.y-(0.05f+ammoAcceleration),ammoTransform.localPosition.z);
				ammoAcceleration += 0.01f;
			}

			// Below Y -7 the magazine's Rigidbody is removed and a replacement is requested;
			// clearing ammoOnscreen stops this block from firing again.
			if(ammoTransform.localPosition.y < -7f){
				
				Destroy(clipFull.GetComponent(typeof(Rigidbody)));
				ammoOnscreen = false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration = 0;
			}
		}
		// The replacement magazine falls only if it was grabbed once and then let go; falling
		// below -7 requests another replacement.
		if( newAmmoOnscreen && !ammoAttached){
			if(!ammoControlTouched && newAmmoTouchedOnce){
				ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x,ammoTransform.localPosition.y-(0.05f+ammoAcceleration),ammoTransform.localPosition.z);
				ammoAcceleration += 0.015f;
			}
			if(ammoTransform.localPosition.y < -7f){
				
				newAmmoOnscreen = false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration = 0;
				newAmmoTouchedOnce = false;
			}
			
		}
			
		// Once the slide is dragged past -0.255 it snaps to -0.26, plays the pull-back sound once
		// per drag and advances the tutorial. A round that is already chambered is ejected as an
		// unspent round.
		if(userSliding==true && slideCalc < -0.255f && !hammerSoundHasTriggered){
			
			slide.transform.position = new Vector3(-0.26f, slide.transform.position.y, slide.transform.position.z);
			Debug.Log("Pulled Back");
			
			audio.PlayOneShot(pullBack);
			hammerSoundHasTriggered = true;
			
			if(!latchOpen){
				if(ammo > 0){
				TutorialStep(2);
				}else{
				TutorialStep(4);
				}
			}
			
			if(chambered && !isFiring) StartCoroutine(EjectBullet());
		}

		// On the frame a touch begins, runs the hit tests that apply to the current menu state;
		// each check tests fingerPos on its own.
		if(Input.GetMouseButtonDown(0)&& firstTouch)
		{
			 downX = (int)Input.mousePosition.x;
			 downY =(int) Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			
			if(!isSettingsMenu){
				CheckTutorial();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				CheckColliders();


				CheckOtherSide();}
			else{
				if(isAccessoriesMenu){
				CheckSettings();
				CheckCloseSettings();
				CheckBackToGunSelection();
				
				}else{
				CheckSlowMo();
				CheckLimitedAmmo();
				CheckThumbstick();
				CheckCloseSettings();
				CheckSettings();
				CheckBackToGunSelection();
				
				}
				
			  }
		}
		
		// Every release ends automatic fire by advancing triggerTapReference, and starts the 0.11
		// second AutoFireHold window.
		if(Input.GetMouseButtonUp(0))
			if(firstTouch){
				
				
				triggerTapReference ++;
				triggerHeldDown = false;
				StartCoroutine(AutoFireHold());
				
				upX = (int)Input.mousePosition.x;
				upY =(int) Input.mousePosition.y;
				GUIFireButton.texture = fireButtonInactiveGUI;
				
			if(!isSettingsMenu){
				if(userSliding==true){
					// Release volume grows with how far the slide was pulled: clamp(-slideCalc, 0,
					// 0.08) / 0.08. For example, slideCalc -0.04 gives 0.5, and anything past
					// -0.08 gives full volume.
					float calc = -slideCalc;
					calc = Mathf.Clamp(calc, 0, 0.08f);
					calc /=0.08f;
					
					
					userSliding = false;
					audio.PlayOneShot(letGo,calc);
					topLock = false;
					topLockOffset = 0;
					
					// A round is chambered only if the pull reached the pull-back point during
					// this drag. With ammo at 0 chambered is cleared, because a round ejected at
					// pull-back is not replaced.
					if(hammerSoundHasTriggered){
						if(ammo == 0) chambered = false;
						if(ammo > 0){
							chambered = true;
							ammo--;
							UpdateClip();
							
							TutorialStep(3);
							
						}}
					
					hammerSoundHasTriggered = false;
					slideSoundPlayed = false;
					
					slideOffsetCalc = false;
					Debug.Log("returning Slide");
					slide.transform.position = new Vector3(slideReturnPosition, slide.transform.position.y, slide.transform.position.z);
					
				}
				triggerOffsetCalc = false;
				triggerPulledBack = false;
				// Restores the colliders that slide and magazine drags switch off, on every
				// release.
				otherColliders.SetActiveRecursively(true);
				magazineCollider.active = true;
				// A magazine that is still attached snaps back to its seat; a detached one keeps
				// its position and falls through Update.
				if(ammoControlTouched){
					
					if(ammoAttached){
						ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x,ammoCrateReturnPosition,ammoTransform.localPosition.z);
					}
				magazineBoxCollider.size = new Vector3(0.09f,0.12f,0.05f);
				
				}
				ammoControlTouched = false;
				
				tripodTouched = false;
				
				// Saves where the barrel was left so the next drag continues from there. If it was
				// released past -1.6 on its first drop, it gets a Rigidbody, falls, and
				// GetNewBarrel is started.
				if(barrelTouched){
					newBarrelOffset = barrelTransform.localPosition.x - barrelReturnPosition.x;
					barrelTouched = false;
					
					if(barrelMovedOffGun && !barrelDropped){
						barrelDropped = true;
						barrelBounceTransform.localPosition = barrelBounceOriginalPosition;
						barrel.AddComponent(typeof(Rigidbody));
						
						StartCoroutine(GetNewBarrel());
					}
				}}
		}else{ firstTouch = true;}
		
		// While a touch is held outside the menu, SlideTouch runs every frame to follow the slide,
		// magazine, tripod and barrel drags.
		if(Input.GetMouseButton(0) && firstTouch)
		{
			
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
			
			if(!isSettingsMenu)
					SlideTouch();

		}
		
	}
	
	
	/// <summary>
	/// Starts Zoom only when no zoom animation is running, and turns off camera navigation for this
	/// touch.
	/// </summary>
	public void CheckZoom()
	{
		if(GUIZoomButton.guiTexture.HitTest(fingerPos))
			if(!zooming){
			StartCoroutine(Zoom());
			cameraControlScript.SetNavigate (false);
		}else Debug.Log("ignored Zoom Command");
			
	}
	/// <summary>
	/// Restores normal time, stores the scene to load next in PlayerPrefs, and loads the Loading
	/// scene.
	/// </summary>
	public void CheckBackToGunSelection(){
		if(GUIControlSelectGun.guiTexture.HitTest(fingerPos)){
			Time.fixedDeltaTime = 0.033f;
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection4");
			
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel ("Loading");   
		}
	}
	
	/////////////////////

	public IEnumerator Zoom(){
		// Zooming out steps the field of view from 9 to 17 in whole degrees and then sets 18.25.
		// Zooming in steps from 18.2 down to 11.2 and then sets 9.175. Each step waits 0.016 *
		// slowMoFactor seconds.
		if(zoomedIn){
		zooming = true;
		zoomedIn = false;
		GUIZoomButton.texture = zoomButtonInactiveGUI;
		cameraControlScript.zoomedIn = false;
		// On zoom-out the touch pad runs HideGUI, unless silenced or knifeActive is set, in which
		// case it runs FlashGUI.
		if(!silenced && !knifeActive)cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
		else cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
		for(float i = 9; i<18;i +=1){
			mainCamera.fieldOfView = i;
			yield return new WaitForSeconds(0.016f*slowMoFactor);
		}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
			}
		else{
			zooming = true;
			zoomedIn = true;
			GUIZoomButton.texture = zoomButtonActiveGUI;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			// Zooming in turns the tutorial off. ToggleTutorialObjects calls Zoom only when
			// zoomedIn is set, which takes the zoom-out branch, so the two calls never loop.
			if(isTutorialOn)ToggleTutorialObjects();
			
			for(float i = 18.2f; i>10;i -=1){
					mainCamera.fieldOfView = i;
					yield return new WaitForSeconds(0.016f*slowMoFactor);
					}
					mainCamera.fieldOfView = 9.175f;
					zooming = false;
			}
	}
	/// <summary>
	/// Toggles slow motion and turns off camera navigation for this touch.
	/// </summary>
	public void CheckSlowMo(){
		if(slowMoGUI.guiTexture.HitTest(fingerPos))
		{
			SlowMo();
			cameraControlScript.SetNavigate (false);
		}
	}
	
	/// <summary>
	/// Switches between normal speed and quarter speed, updating the time scale, audio pitch,
	/// touch-pad and camera speed factors, and the shell-spin frame time together.
	/// </summary>
	public void SlowMo(){
		
		if(isSlowMo){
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
			Time.fixedDeltaTime = 0.033f;
		}else{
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
			// The physics step in game time is halved, so at quarter speed a step comes every
			// 0.064 real seconds instead of 0.132. FixedUpdate, and so the shake filter, runs on
			// this step too.
			Time.fixedDeltaTime = 0.016f;
		}
	}
	
	///////////////
	public void CheckLimitedAmmo(){
		// Toggles unlimited ammo and turns off camera navigation for this touch.
		if(unlimitedAmmoGUI.guiTexture.HitTest(fingerPos))
		{
			LimitAmmo();
			cameraControlScript.SetNavigate (false);
		}
	}
	
	/// <summary>
	/// Switching unlimited ammo on also refills the magazine to 30 and updates the indicator;
	/// switching it off leaves the count unchanged.
	/// </summary>
	public void LimitAmmo(){
		
		if(unlimitedAmmo){
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.texture = limitedAmmoTexture;
		}else{
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
			ammo = 30;
			UpdateClip();
		}
	}
	
	
	/// <summary>
	/// Toggles thumbstick inversion and turns off camera navigation for this touch.
	/// </summary>
	public void CheckThumbstick(){
		if(thumbstickControlGUI.guiTexture.HitTest(fingerPos))
		{
			SetThumbstick();
			cameraControlScript.SetNavigate (false);
		}
	}
	/// <summary>
	/// Saves the choice as -1 or 1 in PlayerPrefs, the value Start reads on the next load, and
	/// applies it to the camera control at once.
	/// </summary>
	public void SetThumbstick(){
		

		if(regularThumbstick){
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1);
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.texture = invertedControlTexture;
		}else{
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1);
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.texture = regularControlTexture;
		}
	}
	
	
	///////////////////
	public IEnumerator ReturnCamera(){
		// Moves the camera toward its rest position over 31 steps; the lerp rate here is not
		// divided by slowMoFactor.
		for(int i=1; i<32; i++){
		cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition, Time.deltaTime*25);
		yield return new WaitForSeconds(0.016f*slowMoFactor);
		}
	}
	
	
	/// <summary>
	/// Starts a flip only when no flip is in progress, since ToggleOtherSide changes the same
	/// offsets and renderers.
	/// </summary>
	public void CheckOtherSide(){
		if(otherSideGUI.guiTexture.HitTest(fingerPos)){
			
			if(!movingToOtherSide){
			StartCoroutine(ToggleOtherSide());}
		}
	}
	
	/// <summary>
	/// Flips in two stages. The offsets are first set to 1.72 and 0.175 so Update swings the camera
	/// partway and up; after 0.25 seconds the visible renderers swap, the camera turns to the other
	/// side and the final offsets apply. movingToOtherSide clears 0.2 seconds later.
	/// </summary>
	public IEnumerator ToggleOtherSide(){
		
		movingToOtherSide = true;
		
		if(viewNormal){
		    viewNormal = false;
			
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			
			yield return new WaitForSeconds(0.25f*slowMoFactor);
			
			gunFront.renderer.enabled = false;
			innerBarrel.renderer.enabled = false;
			handle.renderer.enabled = false;
			barrel.renderer.enabled = false;
			barrelOtherSide.renderer.enabled = true;
			frontLeg.renderer.enabled = false;
			frontLegOtherSide.renderer.enabled = true;
			barrelLatch.renderer.enabled = false;
			// The far-side latch model shown depends on latchOpen.
			if(latchOpen)barrelLatchOtherSideOpen.renderer.enabled = true;
			else
			barrelLatchOtherSide.renderer.enabled = true;
			barrelHandleOtherSide.renderer.enabled = true;
			barrelHandle.renderer.enabled = false;
			gunBack .renderer.enabled = true;
			slide.renderer.enabled = false;
			
			clipIndicator.transform.localScale = new Vector3(-0.1305f,0.266f,1);
			
			// Calls TutorialStep again so the overlays move to their positions for the new side.
			if(isTutorialOn)TutorialStep(tutorialStep);
			
			
			int angle = 180;
			Vector3 angles = mainCamera.transform.localEulerAngles;
				angles.y = angle;
				mainCamera.transform.localEulerAngles = angles;
			
			viewDifferentOffset = 3.4f;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
			
		}else{
		    viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f*slowMoFactor);
			
			gunFront.renderer.enabled = true;
			innerBarrel.renderer.enabled = true;
			handle.renderer.enabled = true;
			barrel.renderer.enabled = true;
			barrelOtherSide.renderer.enabled = false;
			frontLeg.renderer.enabled = true;
			frontLegOtherSide.renderer.enabled = false;
			// The near side has no open-latch model, so an open latch is shown simply by hiding
			// barrelLatch.
			if(!latchOpen)barrelLatch.renderer.enabled = true;
			barrelLatchOtherSide.renderer.enabled = false;
			barrelLatchOtherSideOpen.renderer.enabled = false;

			barrelHandleOtherSide.renderer.enabled = false;
			barrelHandle.renderer.enabled = true;
			gunBack .renderer.enabled = false;
			slide.renderer.enabled = true;
			
			clipIndicator.transform.localScale = new Vector3(0.1305f,0.266f,1);
			if(isTutorialOn)TutorialStep(tutorialStep);
			
			
			int angle = 0;
			Vector3 angles = mainCamera.transform.localEulerAngles;
				angles.y = angle;
				mainCamera.transform.localEulerAngles = angles;
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}			
	}
	
	/////////////

	
	public void CheckSettings()
	{
		// Opens the settings only when they are closed and no toggle is running.
		if(GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
		{
			StartCoroutine(ToggleSettings());
		}
	}
	/// <summary>
	/// Toggles the menus. isBusy is set before the first yield and held for one frame. When
	/// CheckCloseSettings closes the menu, the CheckSettings call later in the same press sees
	/// isBusy and does not reopen it.
	/// </summary>
	public IEnumerator ToggleSettings(){
		isBusy = true;
		if(isSettingsMenu){
			// Leaving the accessories menu hides only the accessories panel and clears both menu
			// flags; the settings panel and its buttons keep their enabled state.
			if(isAccessoriesMenu){
			audio.PlayOneShot(menuSound1);
		    isSettingsMenu = false;
			isAccessoriesMenu = false;
			accessoriesMenuGUI.enabled = false;
			}else{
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
			
		}else{
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			GUISettingsButton.texture = settingsButtonActiveGUI;
			settingsMenuGUI.enabled = true;
			topMenuGUI.enabled = true;
			slowMoGUI.enabled = true;
			otherSideGUI.enabled = false;
			unlimitedAmmoGUI.enabled = true;
			thumbstickControlGUI.enabled = true;
			// Opening the settings turns the tutorial off.
			if(isTutorialOn)ToggleTutorialObjects();
			
		}
		yield return null;
		isBusy = false;
	}
	
	public void CheckCloseSettings(){
		// A tap outside the settings panel closes the menu, except a tap on the gun-selection
		// button, which CheckBackToGunSelection handles.
		if(!settingsMenuGUI.guiTexture.HitTest(fingerPos))
		{
			if(isSettingsMenu)
			if(!GUIControlSelectGun.guiTexture.HitTest(fingerPos))
				StartCoroutine(ToggleSettings());
			
		}
	}
	
	public void CheckTutorial(){
		if(GUITutorialButton.guiTexture.HitTest(fingerPos))
			ToggleTutorialObjects();
	}
	
	/// <summary>
	/// Turning the tutorial on cancels slow motion and zoom, then shows the current step. Turning
	/// it off hides the text and arrow at once and fades out the trigger and slide overlays.
	/// </summary>
	public void ToggleTutorialObjects(){
		if(!isTutorialOn){
			if(isSlowMo)SlowMo();
			GUITutorialButton.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.enabled = true;
			if(zoomedIn)StartCoroutine(Zoom());
			TutorialStep(tutorialStep);
		}else{
			isTutorialOn = false;
			tutorialText.enabled = false;
			TutorialArrow.enabled = false;
			GUITutorialButton.texture = tutorialButtonInactiveGUI;
			
			if(TutorialTrigger.enabled) StartCoroutine(FadeOut(TutorialTrigger));
			if(TutorialSlide.enabled) StartCoroutine(FadeOut(TutorialSlide));
		}
	}

	/// <summary>
	/// Eases the arrow X toward arrowDestination every 0.016 seconds, covering about deltaTime*4 of
	/// the remaining gap each time, until the step changes or the tutorial is turned off. If step 1
	/// turns into 6 or 8 during the loop, the later block continues in the same coroutine.
	/// </summary>
	public IEnumerator AnimateArrow(){
		TutorialArrow.enabled = true;
		Transform arrowTransform = TutorialArrow.transform;
		if(tutorialStep == 1){
	arrowAnimating = true;
		while(tutorialStep == 1 && isTutorialOn){
		float moveX = Mathf.Lerp (arrowTransform.position.x, arrowDestination, Time.deltaTime*4/slowMoFactor);
		Vector3 newPosition = arrowTransform.position;
		newPosition.x = moveX;
		arrowTransform.position = newPosition;
		yield return new WaitForSeconds(0.016f);
		}
	
		arrowAnimating = false;
	}
	
	if(tutorialStep == 6){
	arrowAnimating = true;
		while(tutorialStep == 6 && isTutorialOn){
		float moveX = Mathf.Lerp (arrowTransform.position.x, arrowDestination, Time.deltaTime*4/slowMoFactor);
		Vector3 newPosition = arrowTransform.position;
		newPosition.x = moveX;
		arrowTransform.position = newPosition;
		yield return new WaitForSeconds(0.016f);
		}	
		arrowAnimating = false;
	}
	
	if(tutorialStep == 8){
	arrowAnimating = true;
		while(tutorialStep == 8 && isTutorialOn){
		float moveX = Mathf.Lerp (arrowTransform.position.x, arrowDestination, Time.deltaTime*4/slowMoFactor);
		Vector3 newPosition = arrowTransform.position;
		newPosition.x = moveX;
		arrowTransform.position = newPosition;
		yield return new WaitForSeconds(0.016f);
		}
	arrowAnimating = false;
	}
	}
	/// <summary>
	/// Does the same for the vertical arrow in Y, for steps 5 and 9. A change from 5 to 9 during
	/// the loop is picked up by the second block.
	/// </summary>
	public IEnumerator AnimateArrowVertical(){
		TutorialArrowVertical.enabled = true;
		Transform arrowTransform = TutorialArrowVertical.transform;
		
		if(tutorialStep == 5){
		arrowAnimatingVertical = true;
		while(tutorialStep == 5 && isTutorialOn){
		float moveX = Mathf.Lerp (arrowTransform.position.y, arrowDestinationVertical, Time.deltaTime*4/slowMoFactor);
		Vector3 newPosition = arrowTransform.position;
		newPosition.y = moveX;
		arrowTransform.position = newPosition;
		yield return new WaitForSeconds(0.016f);
		}
	
		arrowAnimatingVertical = false;
		}
		
		if(tutorialStep == 9){
		arrowAnimatingVertical = true;
		while(tutorialStep == 9 && isTutorialOn){
		float moveX = Mathf.Lerp (arrowTransform.position.y, arrowDestinationVertical, Time.deltaTime*4/slowMoFactor);
		Vector3 newPosition = arrowTransform.position;
		newPosition.y = moveX;
		arrowTransform.position = newPosition;
		yield return new WaitForSeconds(0.016f);
		}
	
		arrowAnimatingVertical = false;
		}
	}
	
	
	///////////////	//Firing and Jamming
	public void CheckFireButton(){
		// Saves the tap reference only outside the AutoFireHold window, so only a fresh press
		// starts automatic fire. triggerHeldDown stays set until the next release.
		if(GUIFireButton.guiTexture.HitTest(fingerPos))
		{	if(!autoFireHold)currentTapReference = triggerTapReference;
			triggerHeldDown = true;
		if(!isBusy && !isFiring)
			FireFromButton();
			
		}
	}
	
	
	/// <summary>
	/// Sets autoFireHold for 0.11 seconds after a release; presses during that window fire only
	/// once.
	/// </summary>
	public IEnumerator AutoFireHold(){
		autoFireHold = true;
		yield return new WaitForSeconds(0.11f);
		autoFireHold = false;
		
	}
	
	/// <summary>
	/// Fires only when no reload, magazine change, barrel change or open latch is in progress. Each
	/// shot takes the next round from ammo, so chambered stays set; for example, ammo 1 fires
	/// twice: the first shot takes ammo to 0 and the second clears chambered.
	/// </summary>
	public void FireFromButton(){
		
		Debug.Log("Player Touched the GuiFireButton");
					
			if(!isBusy && !gettingNewAmmo && !gettingNewBarrel && !latchOpen){
				if(chambered){
				FireGun();
				StartCoroutine(ConstantFireTimer());

					if(ammo == 0)chambered = false;
					if(ammo > 0){
						ammo--;
						UpdateClip();
						}
					// With unlimited ammo and a pending bump, chambering stops after this shot.
					if(unlimitedAmmo){if(needsBump)chambered = false;}
			// triggerHold sets isFiring for 0.2 seconds, which blocks another button shot, shake
			// shots and trigger raycasts during that time.
			StartCoroutine(triggerHold());
				}else{
					Debug.Log ("Not Chambered");
					audio.PlayOneShot(emptyClick);
				}
			GUIFireButton.texture = fireButtonActiveGUI;
		
		}	
	}
	
	
	
	/// <summary>
	/// Repeats fire every 0.125 seconds of game time, or 0.5 real seconds at quarter speed. Any
	/// release in between advances triggerTapReference, so the comparison fails and the chain ends.
	/// </summary>
	public IEnumerator ConstantFireTimer(){
		yield return new WaitForSeconds(0.125f);
		
		if(triggerTapReference == currentTapReference){
			CheckAutoFire();
		}
	}
	
	/// <summary>
	/// Automatic shot: fires again if the trigger is still held and a round is chambered, then
	/// schedules the next check. Without a chambered round it plays the empty click and the chain
	/// stops.
	/// </summary>
	public void CheckAutoFire(){

		
		if(triggerHeldDown)
			if(chambered){

				FireGun();
				StartCoroutine(ConstantFireTimer());

				
					if(ammo == 0)chambered = false;
					if(ammo > 0){
						ammo--;
						UpdateClip();
						}
					if(unlimitedAmmo){if(needsBump)chambered = false;}
			} else{
					Debug.Log ("Not Chambered");
					audio.PlayOneShot(emptyClick);
				}
	}
	
	
	/////////////////
	//Reloading
	public void CheckReloadButton(){
		// Without a pending bump, this starts Reload, except while a new barrel is being fitted;
		// with a bump pending it runs Bump instead.
		if(GUIControlReload.guiTexture.HitTest(fingerPos)){
			if(!needsBump){
					Debug.Log ("Touched Reload");
					cameraControlScript.SetNavigate (false);
					if(!gettingNewBarrel) StartCoroutine(Reload());
				
			}else{
				Debug.Log ("touch Bump");
				needsBump = false;
				StartCoroutine(Bump());
			}
		}
	}
	
	/// <summary>
	/// Plays ClipOut for 1.2 seconds if a magazine is attached, then ClipIn for 0.8 seconds, and
	/// refills to 30. ammo is 0 throughout, and isBusy blocks firing meanwhile. A chambered round
	/// is kept, so the tutorial moves on to step 3 in that case.
	/// </summary>
	public IEnumerator Reload(){
		reloading = true;
		if(!isBusy && !isFiring){
			ammo = 0;
			isBusy = true;
			if(ammoAttached){
				gunBody.animation.Rewind("ClipOut");
				gunBody.animation.Play("ClipOut");
				audio.PlayOneShot(reload1);

				yield return new WaitForSeconds(1.2f);
			}
			gunBody.animation.Rewind("ClipIn");
			gunBody.animation.Play("ClipIn");
			yield return new WaitForSeconds(0.8f);
			audio.PlayOneShot(reload2);
			clipFull.active = true;
			isBusy = false;
			ammo = 30;
			UpdateClip();
			
		if(!latchOpen){
			if(!chambered){
				TutorialStep(1);
			}else{
				TutorialStep(3);
			}
			
		}
		}
			reloading = false;
		
	}
	
	/// <summary>
	/// After 1.5 seconds, which includes the magazine-appear animation, the replacement becomes
	/// draggable and gettingNewAmmo clears, allowing firing again.
	/// </summary>
	public IEnumerator GetNewAmmo(){
		reloading = true;
		audio.PlayOneShot(reload3);
		clipIndicator.enabled = true;
		yield return new WaitForSeconds(1);
		gunBody.animation.Play("ClipAppear");
		yield return new WaitForSeconds(0.5f);
		newAmmoOnscreen = true;
		ammoNeedsGuiding = true;
		gettingNewAmmo = false;
		if(!latchOpen)TutorialStep(4);
		
		reloading = false;
	}
	
	/// <summary>
	/// Refills ammo and the indicator at once; the magazine counts as attached only after the 0.3
	/// second bump animation.
	/// </summary>
	public IEnumerator Bump(){
		ammo = 30;
		UpdateClip();
		audio.PlayOneShot(reload3);
		Debug.Log("Bumped");
		gunBody.animation.Rewind("Bump");
		gunBody.animation.Play("Bump");
		yield return new WaitForSeconds(0.3f);
		ammoAttached = true;
		ammoOnscreen = true;
		newAmmoOnscreen = false;
		ammoNeedsGuiding = false;
		newAmmoTouchedOnce = false;
		
	}
	
	///////////////

	public void CheckColliders(){
		
		// Casts a ray up to 5 units from the main camera through the pointer; nothing is checked
		// while a shot is in progress.
		if(!isFiring){

			Ray ray = UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray,out hit,5)) {
				
				// Touching the trigger model follows the same path as the fire button, except that
				// the button texture is not changed.
				if(hit.collider.name == "TriggerControl"){
					triggerHeldDown = true;
					Debug.Log("Player Touched the trigger");
					cameraControlScript.SetNavigate (false);
					if(!autoFireHold)currentTapReference = triggerTapReference;
					if(!isBusy && !gettingNewAmmo && !gettingNewBarrel && !latchOpen){
						if(chambered){
						FireGun();
						StartCoroutine(ConstantFireTimer());


					if(ammo == 0)chambered = false;
					if(ammo > 0){
						ammo--;
						UpdateClip();
						}
					if(unlimitedAmmo){if(needsBump)chambered = false;}
			StartCoroutine(triggerHold());
						}else{
							Debug.Log ("Not Chambered");
							audio.PlayOneShot(emptyClick);
						}
						
						}}
						
				if(hit.collider.name == "LatchControl"){
					if(!barrelTurned && !barrelMoving){
						// The latch can be toggled only from the far side, or at tutorial step 10,
						// and never while the barrel is unscrewed or turning.
						if(!viewNormal || tutorialStep == 10){
							
							if(latchOpen){
								audio.PlayOneShot(menuSound1);
								latchOpen = false;
								if(viewNormal)barrelLatch.renderer.enabled = true;
								else{
									barrelLatchOtherSide.renderer.enabled = true; 
									barrelLatchOtherSideOpen.renderer.enabled = false;
									
								}
								
								//Tutorial Step 3 or 4
									if(chambered)TutorialStep(3);
									else if(ammo > 0)TutorialStep(1);
									else TutorialStep(4);
								
							}else{
								audio.PlayOneShot(menuSound2);
								latchOpen = true;
								if(viewNormal)barrelLatch.renderer.enabled = false;
								else{
								barrelLatchOtherSide.renderer.enabled = false; 
								barrelLatchOtherSideOpen.renderer.enabled = true;
									
								}
								
								//Tutorial Step 5
								TutorialStep(5);
							}
						}
					}
				}
			}
		}
	}
	////////////
	//Update Clip and Fire
	public void FireGun(){
		// The first shot with the tutorial on fades out the trigger hint.
		if(isTutorialOn){
		if(!firstBulletFired){
		firstBulletFired = false;
		StartCoroutine(FadeOut(TutorialTrigger));
		}}
		// The shot that uses the last chambered round from an empty magazine moves the tutorial to
		// the reload step.
		if(ammo == 0)TutorialStep(4);
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		StartCoroutine(EjectShell());
	
	
		Flash();
	}
	
	
	/// <summary>
	/// Spawns a random spent shell. Random.Range(0,3) on integers returns 0, 1 or 2, so exactly one
	/// of the three cases always runs.
	/// </summary>
	public IEnumerator EjectShell(){
	 GameObject ejectedShell = null;
		
		int randomShellInt = Random.Range(0,3);
		switch(randomShellInt)
		{
		case 0:

			ejectedShell = Instantiate(physicsShellPrefab,
			                           shellEjectParent.position, 
			                           shellEjectParent.rotation)
			as GameObject;
			break;
		
		
		case 1:
			
			ejectedShell = Instantiate(physicsShellPrefab2,
			                           shellEjectParent.position, 
			                           shellEjectParent.rotation)
			as GameObject;
			break;
		
		case 2:

			ejectedShell = Instantiate(physicsShellPrefab3,
			                           shellEjectParent.position, 
			                           shellEjectParent.rotation)
			as GameObject;
			break;
		
		}
		
		if(isSlowMo){
		// In slow motion the shell gets twice the push and twice the sideways spread.
		ejectedShell.rigidbody.AddForce(ejectedShell.transform.TransformDirection(Vector3.up) * -0.25f + new Vector3(Random.Range(-0.08f,0.08f),0,0));
		}else{
		ejectedShell.rigidbody.AddForce(ejectedShell.transform.TransformDirection(Vector3.up) * -0.125f + new Vector3(Random.Range(-0.04f,0.04f),0,0));
		
		}
		// Integer arguments pick the int overload, so the spin is a whole number from -2 to 1.
		float randomSpin = Random.Range(-2,2);
		
		ejectedShell.rigidbody.AddRelativeTorque(new Vector3(0, 0, randomSpin));
		
		yield return new WaitForSeconds(0.3f);
		
		// The landing sound plays 0.3 seconds later on the next pooled source, wrapping back to
		// index 0 at the end of the array.
		shellSoundMaker[shellSoundEmitter].Stop();
		
		shellSoundMaker[shellSoundEmitter].Play();
		shellSoundEmitter ++;
		if(shellSoundEmitter == shellSoundMaker.Length)shellSoundEmitter = 0;
	}
	
	public IEnumerator ShellSpinSlow(GameObject shell){
		yield return new WaitForSeconds(0.02f);
		// Steps the texture offset across 15 columns of 0.0625 and four rows of -0.03125, waiting
		// animationFrameTime after each frame: 60 frames in all.
		for(float i = 1; i<16; i+= 1){
		shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, 0));
		yield return new WaitForSeconds(animationFrameTime);
		shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, -0.03125f));
		yield return new WaitForSeconds(animationFrameTime);
		shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, -0.0625f));
		yield return new WaitForSeconds(animationFrameTime);
		shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, -0.09375f));
		yield return new WaitForSeconds(animationFrameTime);
		}
	}
	
	public IEnumerator ShellSpinFast(GameObject shell){
		yield return new WaitForSeconds(0.02f);
		// Steps the texture offset across 31 columns of 0.0625 and two rows of -0.0625, waiting
		// animationFrameTime after each frame.
		for(float i = 1; i<32; i+= 1){
		shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, 0));
		yield return new WaitForSeconds(animationFrameTime);
		shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f*i, -0.0625f));
		yield return new WaitForSeconds(animationFrameTime);
		}
		
	}
	
	public void UpdateClip(){
		
		// A count outside 0 to 30 matches no case and leaves the indicator unchanged.
		switch(ammo){
		case 0:

			clipIndicator.texture = ammo0;
			break;
		case 1:

			clipIndicator.texture = ammo1;
			// With unlimited ammo, dropping to 1 refills to 30 while still showing the 1 texture;
			// the next UpdateClip call shows the new count.
			if(unlimitedAmmo){ammo = 30;}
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
		case 8:

			clipIndicator.texture = ammo8;
			break;
		case 9:
		
			clipIndicator.texture = ammo9;
			break;
		case 10:
		
			clipIndicator.texture = ammo10;
			break;
		case 11:

			clipIndicator.texture = ammo11;
			break;
		case 12:

			clipIndicator.texture = ammo12;
			break;
		case 13:

			clipIndicator.texture = ammo13;
			break;
		case 14:
			clipIndicator.texture = ammo14;
			break;
		case 15:

			clipIndicator.texture = ammo15;
			break;
		case 16:

			clipIndicator.texture = ammo16;
			break;
		case 17:

			clipIndicator.texture = ammo17;
			break;
		case 18:

			clipIndicator.texture = ammo18;
			break;
		case 19:

			clipIndicator.texture = ammo19;
			break;
		case 20:

			clipIndicator.texture = ammo20;
			break;
		case 21:

			clipIndicator.texture = ammo21;
			break;
		case 22:

			clipIndicator.texture = ammo22;
			break;
		case 23:

			clipIndicator.texture = ammo23;
			break;
		case 24:

			clipIndicator.texture = ammo24;
			break;
		case 25:

			clipIndicator.texture = ammo25;
			break;
		case 26:

			clipIndicator.texture = ammo26;
			break;
		case 27:

			clipIndicator.texture = ammo27;
			break;
		case 28:

			clipIndicator.texture = ammo28;
			break;
		case 29:

			clipIndicator.texture = ammo29;
			break;
		case 30:

			clipIndicator.texture = ammo30;
			break;
		
		}
	
	}
	
	
		public void Flash(){
		// A silenced shot only plays its sound. Otherwise the muzzle flash restarts and the next
		// pooled gunshot source plays, wrapping back to index 0.
		if(silenced) audio.PlayOneShot(silencedGunShot);
		
		else{
			
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			
		
		soundMaker[soundEmitter].Stop();
		
		soundMaker[soundEmitter].Play();
		soundEmitter ++;
		if(soundEmitter == soundMaker.Length)soundEmitter = 0;
		
		}
	
	}
	
	
	/// <summary>
	/// Ejects an unspent round when the slide is pulled with a round chambered; unlike EjectShell
	/// it always uses the normal-speed push.
	/// </summary>
	public IEnumerator EjectBullet() {
		GameObject ejectedShell = null;
		
		int randomShellInt = Random.Range(0,3);
		switch(randomShellInt)
		{
		case 0:
			ejectedShell = Instantiate(physicsUnspentPrefab4,
			                           shellEjectParent.position, 
			                           shellEjectParent.rotation)
			as GameObject;
			break;
		
		case 1:
			ejectedShell = Instantiate(physicsUnspentPrefab5,
			                           shellEjectParent.position, 
			                           shellEjectParent.rotation)
			as GameObject;
			break;
		
		case 2:
			ejectedShell = Instantiate(physicsUnspentPrefab6,
			                           shellEjectParent.position, 
			                           shellEjectParent.rotation)
			as GameObject;
			break;
		
		}
			ejectedShell.rigidbody.AddForce(ejectedShell.transform.TransformDirection(Vector3.up) * -0.125f + new Vector3(Random.Range(-0.04f,0.04f),0,0));
		float randomSpin = Random.Range(-2,2);
		
		ejectedShell.rigidbody.AddRelativeTorque(new Vector3(0, 0, randomSpin));
		
		yield return new WaitForSeconds(0.3f);
		audio.PlayOneShot(shellFull);
	}
	
	/// <summary>
	/// Keeps isFiring set for 0.2 seconds of game time after a button or trigger shot.
	/// </summary>
	public IEnumerator triggerHold(){
		
		isFiring = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
	
	}
	
	public void CheckSlide(){
		
	}
	
	public void ToggleFilteredTexture(){
		
	}
	
	/// <summary>
	/// Runs every frame while a touch is held, with one raycast of up to 5 units. The magazine and
	/// barrel drags continue after the ray leaves their colliders, but only while the ray still
	/// hits some collider, whose hit point is then used.
	/// </summary>
	public void SlideTouch(){
		
		Ray ray = UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = new RaycastHit();
		
		if (Physics.Raycast( ray,out hit,5)) {
			
			if(hit.collider.name == "SlideControl"){
				cameraControlScript.SetNavigate(false);
				// The first hit X of each drag is saved, and the magazine collider is switched off
				// so the slide drag cannot grab it.
				if(slideOffsetCalc == false){
						 slideOffset = hit.point.x;
						 slideOffsetCalc = true;
							Debug.Log("slideOffset is "+slideOffset);
							magazineCollider.active = false;
				    }
				    // For example, with slideReturnPosition 0, grabbing at X 0.5 and moving to 0.4
				    // gives slideCalc -0.1, so the slide moves to -0.1. Moving to 0.24 gives
				    // -0.26, which is outside the range, so the slide stays put, but Update sees
				    // slideCalc below -0.255 and snaps it to the pull-back point.
				    slideCalc = slideReturnPosition + hit.point.x - slideOffset;
				  
				if(slideCalc > -0.26f && slideCalc < slideReturnPosition)
					slide.transform.position = new Vector3(slideCalc, slide.transform.position.y, slide.transform.position.z);
					// Set on every slide hit, even when slideCalc is outside the range and the
					// slide does not move.
					userSliding = true;
				}
			
			if(hit.collider.name == "MagazineControl" || ammoControlTouched){
				if(!ammoControlTouched){
					magazineBoxCollider.size = new Vector3(0.25f,0.25f,0.05f);
					ammoControlTouched = true;
					ammoControlOriginalPosition = hit.point.y;
					ammoControlOriginalPositionX = hit.point.x;
					
					otherColliders.SetActiveRecursively(false);
					if(newAmmoOnscreen)newAmmoTouchedOnce = true;
					
				}
				ammoControlCurrentPosition = hit.point.y;
				ammoControlCurrentPositionX = hit.point.x;
				// Drag offsets are scaled by 10; X is also negated, so moving the hit point toward
				// negative X gives a positive offset.
				ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition)*10;
				ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX)*-10;
				
				// An attached magazine follows only upward drags. Once the offset passes 0.1, a
				// finger move of just over 0.01 world units, it detaches and ammo drops to 0.
				if(ammoAttached && !needsBump){
					if(ammoControlOffset >= 0)
				ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x,ammoCrateReturnPosition + ammoControlOffset, ammoTransform.localPosition.z);
					if(ammoControlOffset > 0.1f && ammoAttached){
						//Remove Clip, make Empty
						ammoAttached = false;
						ammo = 0;
						//Change Sound
						audio.PlayOneShot(reload1);

					}
					
				}else{
					
					// A detached old magazine follows the vertical drag from its seat height.
					if(ammoOnscreen)ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x,(float)(ammoCrateReturnPosition + ammoControlOffset), ammoTransform.localPosition.z);
				
				if(needsBump){
					needsBump = false;
					StartCoroutine(Bump());
				}
				
				if(newAmmoOnscreen){
					// The replacement follows the drag from newAmmoReturnPosition, with Y clamped
					// to 0.58..2, and tilts (Y + 0.7) * 10 degrees; for example, Y 0.6 gives 13
					// degrees.
					ammoTransform.localPosition = newAmmoReturnPosition + new Vector3(ammoControlOffsetX, ammoControlOffset, 0);
					ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x ,Mathf.Clamp(ammoTransform.localPosition.y, 0.58f, 2),ammoTransform.localPosition.z);
					Vector3 angles = ammoTransform.localEulerAngles;
					angles.z = (ammoTransform.localPosition.y+0.7f)*10;
					ammoTransform.localEulerAngles = angles;
					
					Vector3 reference = ammoTransform.localPosition;
					// Inserts the clip once the magazine reaches X -0.4..-0.1 and Y 0.5..0.8; with
					// the clamp, Y is 0.58..0.8. From the start X of -0.882, that needs an X
					// offset of 0.482..0.782, a finger move of 0.048..0.078 toward negative X.
					if(reference.x > -0.4f && reference.x < -0.1f && reference.y < 0.8f && reference.y > 0.5f){
						if(!ammoAttached)InsertClip();}
					}
				}
				
			}
			
			// Starting from the first hit point, a move toward negative X of over 0.005, or up by
			// over 0.01, raises the tripod; the opposite moves lower it. Tripod moves are ignored
			// during any reload, magazine change or barrel change.
			if(hit.collider.name == "TripodControl"){
			if(!tripodTouched){
				tripodOriginalPositionX = hit.point.x;
				tripodOriginalPositionY = hit.point.y;
				tripodTouched = true;}
			
			tripodCurrentPositionY = hit.point.y;
			tripodCurrentPositionX = hit.point.x;
			
			if(!gettingNewAmmo && !gettingNewBarrel &&!reloading){
			
			//DragUp
			if(tripodCurrentPositionX < tripodOriginalPositionX - 0.005f && !tripodUp && !tripodMoving) StartCoroutine(MoveTripodUp());
			if(tripodCurrentPositionY > tripodOriginalPositionY + 0.01f && !tripodUp && !tripodMoving) StartCoroutine(MoveTripodUp());
			
			//Drag Down
			if(tripodCurrentPositionX > tripodOriginalPositionX + 0.005f && tripodUp && !tripodMoving) StartCoroutine(MoveTripodDown());
			if(tripodCurrentPositionY < tripodOriginalPositionY - 0.01f && tripodUp&& !tripodMoving) StartCoroutine(MoveTripodDown());
			}
			}
			
			if(hit.collider.name == "BarrelControl" || barrelTouched){
				// The barrel responds only while the latch is open. Moving the hit point up more
				// than 0.005 unscrews it; moving down screws it back, but only near the gun (X
				// above -1).
				if(latchOpen){
				
					
				if(!barrelTouched){
					barrelOriginalPosition = hit.point.y;
					barrelOriginalPositionX = hit.point.x;
				barrelTouched = true;
					Debug.Log ("BarrelTouched");
				}
				barrelCurrentPosition = hit.point.y;
				barrelCurrentPositionX = hit.point.x;

				if(barrelCurrentPosition > barrelOriginalPosition + 0.005f && !barrelTurned && !barrelMoving) StartCoroutine(UnscrewBarrel());
				if(barrelCurrentPosition < barrelOriginalPosition - 0.005f && barrelTurned && !barrelMoving) if(barrelTransform.localPosition.x > -1)StartCoroutine(ScrewBarrel());
				
				if(barrelTurned){
					barrelOffsetX = barrelOriginalPositionX - barrelCurrentPositionX;
					// The barrel X is barrelReturnPosition.x + barrelOffsetX * 10 +
					// newBarrelOffset, clamped to -8..barrelReturnPosition.x, so the barrel moves
					// toward negative X as the hit point moves toward positive X; for example, a
					// move of 0.05 shifts it by 0.5.
					if(!barrelMoving && !barrelDropped) barrelTransform.localPosition = new Vector3(Mathf.Clamp(barrelReturnPosition.x + barrelOffsetX*10+newBarrelOffset, -8, barrelReturnPosition.x), barrelTransform.localPosition.y, barrelTransform.localPosition.z);
					// Crossing -1.6 in either direction flips barrelMovedOffGun once and moves the
					// tutorial to step 7 or 6 accordingly.
					if(!barrelMovedOffGun)if(barrelTransform.localPosition.x < -1.6f){
						barrelMovedOffGun = true;
						
						//Tutorial Step 7
						TutorialStep(7);
						}
					
					if(barrelMovedOffGun)if(barrelTransform.localPosition.x > -1.6f){
						barrelMovedOffGun = false;
						
						//Tutorial Step 6
						TutorialStep(6);
						}
						
					// At step 8, sliding the replacement back past -1 moves the tutorial to step 9
					// and plays the seating sound.
					if(tutorialStep == 8)
						if(barrelTransform.localPosition.x > -1){
						TutorialStep(9);
						audio.PlayOneShot(barrelChink);
						}
					
					if(tutorialStep == 7)
						if(barrelTransform.localPosition.x > -1){
						audio.PlayOneShot(barrelChink);
						}
					
					// The gap between -1.31 and -1.29, together with slideSoundPlayed, makes the
					// slide sound play once on each crossing instead of every frame near the edge.
					if(barrelTransform.localPosition.x < -1.31f)
						if(!slideSoundPlayed){
						slideSoundPlayed = true;
						audio.PlayOneShot(slideSound);
						}
						
					if(barrelTransform.localPosition.x > -1.29f)
						if(slideSoundPlayed){
						slideSoundPlayed = false;
						audio.PlayOneShot(slideSound);
						}
				}
				}
			}
			
			
		}
		
	}
	
	
	
	/// <summary>
	/// Plays four frames of the turning texture on the visible side, then sets the hidden side to
	/// the same final offsets so both match after a flip.
	/// </summary>
	public IEnumerator UnscrewBarrel(){
		barrelMoving = true;
		if(!viewNormal){
			for(float i = 1; i < 5; i+=1){
				barrelOtherSide.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f*i));
				barrelHandleOtherSide.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, i*-0.125f));
				yield return new WaitForSeconds(0.033f*slowMoFactor);
				
			}
			barrel.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.25f));
			barrelHandle.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.5f));
		}else{
		for(float i = 1; i < 5; i+=1){
			barrel.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f*i));
			barrelHandle.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, i*-0.125f));
			yield return new WaitForSeconds(0.033f*slowMoFactor);
		
		}
		barrelOtherSide.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.25f));
		barrelHandleOtherSide.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.5f));
		}
		
		barrelTurned = true;
		barrelMoving = false;
		
		//Tutorial step 6
		TutorialStep(6);
	}
	
	/// <summary>
	/// Plays the texture frames back from 4 to 0, then snaps the barrel to its fitted X, clears the
	/// carried offset and moves the tutorial to step 10.
	/// </summary>
	public IEnumerator ScrewBarrel(){
		barrelMoving = true;
		
		if(!viewNormal){
			for(float i = 4; i >= 0; i-=1){
				barrelOtherSide.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f*i));
				barrelHandleOtherSide.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, i*-0.125f));
				yield return new WaitForSeconds(0.033f*slowMoFactor);
				
			}
			barrel.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, 0.00f));
			barrelHandle.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, 0));
		}else{
		for(float i = 4; i >= 0; i-=1){
			barrel.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -0.0625f*i));
			barrelHandle.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, i*-0.125f));
			yield return new WaitForSeconds(0.033f*slowMoFactor);
		}
		barrelOtherSide.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, 0));
		barrelHandleOtherSide.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, 0));
		
		}
		
		barrelTransform.localPosition = new Vector3(barrelReturnPosition.x, barrelTransform.localPosition.y, barrelTransform.localPosition.z);
		newBarrelOffset = 0;
		barrelTurned = false;
		barrelMoving = false;
		
		//Tutorial Step 10
		TutorialStep(10);
	}
	
	
	/// <summary>
	/// Timeline in game seconds: the drop sound at 1.25; at 2.5 the bounce transform is parked, the
	/// Rigidbody removed and the replacement appears 0.465 off its seat; the seating sound at 3.75;
	/// the barrel is usable again at 4.6.
	/// </summary>
	public IEnumerator GetNewBarrel(){
		gettingNewBarrel = true;
		yield return new WaitForSeconds(1.25f);
		audio.PlayOneShot(barrelDropSound);
		yield return new WaitForSeconds(1.25f);
		barrelBounceTransform.localPosition = barrelBounceOriginalPosition + new Vector3(-100, 0, 0);
		Destroy(barrel.GetComponent(typeof(Rigidbody)));
		barrelTransform.localRotation = Quaternion.identity;
		gunBody.animation.Play("BarrelAppear");
		newBarrelOnScreen = true;
		newBarrelOffset = -0.465f;
		barrelMovedOffGun = false;
		yield return new WaitForSeconds(1.25f);
		audio.PlayOneShot(barrelChink);
		yield return new WaitForSeconds(0.85f);
		gettingNewBarrel = false;
		barrelDropped = false;
		
		TutorialStep(8);
		
	}
	
	
	/// <summary>
	/// Seats the replacement magazine and sets the count to 30. The tutorial step depends on
	/// whether a round is already chambered.
	/// </summary>
	public void InsertClip(){
		audio.PlayOneShot(reload2);
		gunBody.animation.Play("InsertClip");
		
		
		ammoAttached = true;
		ammo = 30;
		ammoAttached = true;
		ammoOnscreen = true;
		newAmmoOnscreen = false;
		ammoNeedsGuiding = false;
		newAmmoTouchedOnce = false;
		
		if(!chambered){
			TutorialStep(1);
		}else{
			TutorialStep(3);
		}
	}
	
	
	/// <summary>
	/// After the 0.3 second animation (the Fast clip in slow motion), the ground collider is
	/// shifted 20 units along X and the tripod counts as up.
	/// </summary>
	public IEnumerator MoveTripodUp(){
		
		Debug.Log ("TripodUp");
		tripodMoving = true;
		audio.PlayOneShot(tripodSound);
		if(isSlowMo){
		gunBody.animation.Play("TripodUpFast");
		yield return new WaitForSeconds(0.3f);
		}else{
		gunBody.animation.Play ("TripodUp");
		yield return new WaitForSeconds(0.3f);
		}
		// The shift is applied to groundColliderReturnPosition rather than the current position,
		// so repeated raises never drift.
		groundCollider.transform.position = groundColliderReturnPosition + new Vector3(20, 0, 0);
		tripodUp = true;
		tripodMoving = false;
	}
	
	public IEnumerator MoveTripodDown(){
		Debug.Log("TripodDown");
		tripodMoving = true;
		audio.PlayOneShot(tripodSound);
		if(isSlowMo){
		gunBody.animation.Play("TripodDownFast");
		yield return new WaitForSeconds(0.3f);
		}else{
		gunBody.animation.Play ("TripodDown");
		yield return new WaitForSeconds(0.3f);
		}
		groundCollider.transform.position = groundColliderReturnPosition;
		
		tripodUp = false;
		tripodMoving = false;
	}
	
	
	
	//TUTORIAL
	public void TutorialStep(int newStep){
		// The step is always recorded, and its text and positions always updated; only while the
		// tutorial is on are overlays faded and arrows animated. Positions are GUI viewport
		// coordinates from 0 to 1.
		tutorialStep = newStep;
		switch(tutorialStep){
		case 1:
			tutorialText.texture = tutorialStep1;
			if(viewNormal){
				TutorialSlide.transform.position = new Vector3(0.3625f, 0.5627f, 1);
				TutorialArrow.transform.position = new Vector3(0.2235f, 0.4831f, 1);
				// Arrow direction is set by localScale.x: 0 here and -0.2 on the far side, each
				// paired with its own arrowDestination.
				int facingLeft = 0;
				Vector3 angles = TutorialArrow.transform.localScale;
				angles.x = facingLeft;
				TutorialArrow.transform.localScale = angles;
				arrowDestination = 0.02f;
			}else{
				TutorialSlide.transform.position = new Vector3(0.6509f, 0.5627f, 1);
				TutorialArrow.transform.position = new Vector3(0.6852f, 0.483f, 1);
				float facingLeft= -0.2f;
				Vector3 angles = TutorialArrow.transform.localScale;
				angles.x = facingLeft;
				TutorialArrow.transform.localScale = angles;
				arrowDestination = 0.89f;
			}
			if(isTutorialOn){
			if(!TutorialSlide.enabled)StartCoroutine(FadeIn(TutorialSlide));
			if(!TutorialArrow.enabled)StartCoroutine(FadeIn(TutorialArrow));
			if(!arrowAnimating)StartCoroutine(AnimateArrow());
			if(TutorialLatch.enabled)StartCoroutine(FadeOut(TutorialLatch));
			if(TutorialArrowVertical.enabled)StartCoroutine(FadeOut(TutorialArrowVertical));
			}
			break;
			
		case 2:
			tutorialText.texture = tutorialStep2;
			if(isTutorialOn){
			if(TutorialArrow.enabled)StartCoroutine(FadeOut(TutorialArrow));
			if(TutorialSlide.enabled)StartCoroutine(FadeOut(TutorialSlide));
			if(TutorialLatch.enabled)StartCoroutine(FadeOut(TutorialLatch));
			if(TutorialArrowVertical.enabled)StartCoroutine(FadeOut(TutorialArrowVertical));
			}
			break;
			
		case 3:
			tutorialText.texture = tutorialStep3;
			
			if(viewNormal){
				TutorialTrigger.transform.position = new Vector3(0.3355f, 0.4576f, 1);
			}else{
				TutorialTrigger.transform.position = new Vector3(0.6644f, 0.4576f, 1);
			}
			if(isTutorialOn){
			if(!TutorialTrigger.enabled)StartCoroutine(FadeIn(TutorialTrigger));
			if(TutorialLatch.enabled)StartCoroutine(FadeOut(TutorialLatch));
			if(TutorialArrowVertical.enabled)StartCoroutine(FadeOut(TutorialArrowVertical));
			}
			break;
			
		case 4:
			tutorialText.texture = tutorialStep4;
			if(isTutorialOn){
			if(TutorialArrow.enabled)StartCoroutine(FadeOut(TutorialArrow));
			if(TutorialSlide.enabled)StartCoroutine(FadeOut(TutorialSlide));
			if(TutorialTrigger.enabled)StartCoroutine(FadeOut(TutorialTrigger));
			if(TutorialLatch.enabled)StartCoroutine(FadeOut(TutorialLatch));
			if(TutorialArrowVertical.enabled)StartCoroutine(FadeOut(TutorialArrowVertical));
			}
			break;
			
		case 5:
			{
			tutorialText.texture = tutorialStep5;
			// The vertical arrow starts at Y 0.4082 and rises toward 0.7; step 9 reverses both
			// ends and sets a scale Y of -0.3.
			TutorialArrowVertical.transform.position = new Vector3(0.4503f, 0.4082f, 1);
			int facingUp = 0;
			Vector3 angles = TutorialArrowVertical.transform.localScale;
			angles.y = facingUp;
			TutorialArrowVertical.transform.localScale = angles;
			arrowDestinationVertical = 0.7f;
			if(isTutorialOn){
			if(!arrowAnimatingVertical)StartCoroutine(AnimateArrowVertical());
			if(TutorialTrigger.enabled)StartCoroutine(FadeOut(TutorialTrigger));
			if(TutorialArrow.enabled)StartCoroutine(FadeOut(TutorialArrow));
			if(TutorialSlide.enabled)StartCoroutine(FadeOut(TutorialSlide));
			if(!arrowAnimatingVertical)StartCoroutine(AnimateArrowVertical());
			if(TutorialLatch.enabled)StartCoroutine(FadeOut(TutorialLatch));
			}
			}
			break;
			
		case 6:
			tutorialText.texture = tutorialStep6;
			if(viewNormal){
				TutorialArrow.transform.position = new Vector3(0.445f, 0.5341f, 1);
			float facingLeft= -0.2f;
				Vector3 arrowAngles = TutorialArrow.transform.localScale;
				arrowAngles.x = facingLeft;
				TutorialArrow.transform.localScale = arrowAngles;
				arrowDestination = 0.85f;
			}else{
				TutorialArrow.transform.position = new Vector3(0.4642f, 0.5341f, 1);
				int facingRight = 0;
				Vector3 arrowAngles = TutorialArrow.transform.localScale;
				arrowAngles.x = facingRight;
				TutorialArrow.transform.localScale = arrowAngles;
				arrowDestination = 0.02f;
			}
			if(isTutorialOn){
			if(TutorialSlide.enabled)StartCoroutine(FadeOut(TutorialSlide));
			if(!TutorialArrow.enabled)StartCoroutine(FadeIn(TutorialArrow));
			if(TutorialArrowVertical.enabled)StartCoroutine(FadeOut(TutorialArrowVertical));
			if(!arrowAnimating)StartCoroutine(AnimateArrow());
			if(TutorialLatch.enabled)StartCoroutine(FadeOut(TutorialLatch));
			if(TutorialArrowVertical.enabled)StartCoroutine(FadeOut(TutorialArrowVertical));
			}
			break;
			
		case 7:
			tutorialText.texture = tutorialStep7;
			if(isTutorialOn){
			if(TutorialSlide.enabled)StartCoroutine(FadeOut(TutorialSlide));
			if(TutorialArrow.enabled)StartCoroutine(FadeOut(TutorialArrow));
			if(TutorialArrowVertical.enabled)StartCoroutine(FadeOut(TutorialArrowVertical));
			if(TutorialTrigger.enabled)StartCoroutine(FadeOut(TutorialTrigger));
			if(TutorialLatch.enabled)StartCoroutine(FadeOut(TutorialLatch));
			if(TutorialArrowVertical.enabled)StartCoroutine(FadeOut(TutorialArrowVertical));
			}
			break;
			
		case 8:
			tutorialText.texture = tutorialStep8;
			if(viewNormal){
				TutorialArrow.transform.position = new Vector3(0.85f, 0.5341f, 1);
				int facingRight = 0;
				Vector3 arrowAngles = TutorialArrow.transform.localScale;
				arrowAngles.x = facingRight;
				TutorialArrow.transform.localScale = arrowAngles;
				arrowDestination = 0.445f;
			}else{
				TutorialArrow.transform.position = new Vector3(0.02f, 0.5341f, 1);
				float facingLeft= -0.2f;
				Vector3 arrowAngles = TutorialArrow.transform.localScale;
				arrowAngles.x = facingLeft;
				TutorialArrow.transform.localScale = arrowAngles;
				arrowDestination = 0.4642f;
			}
			if(isTutorialOn){
			if(TutorialSlide.enabled)StartCoroutine(FadeOut(TutorialSlide));
			if(!TutorialArrow.enabled)StartCoroutine(FadeIn(TutorialArrow));
			if(TutorialArrowVertical.enabled)StartCoroutine(FadeOut(TutorialArrowVertical));
			if(!arrowAnimating)StartCoroutine(AnimateArrow());
			if(TutorialLatch.enabled)StartCoroutine(FadeOut(TutorialLatch));
			if(TutorialArrowVertical.enabled)StartCoroutine(FadeOut(TutorialArrowVertical));
			}
			break;
			
		case 9:
			{
			tutorialText.texture = tutorialStep9;
			
				TutorialArrowVertical.transform.position = new Vector3(0.4503f, 0.7f, 1);
				float facingUp = -0.3f;
				Vector3 arrowAngles = TutorialArrowVertical.transform.localScale;
				arrowAngles.y = facingUp;
				TutorialArrowVertical.transform.localScale = arrowAngles;
				arrowDestinationVertical = 0.4082f;
			
			if(isTutorialOn){
			if(!arrowAnimatingVertical)StartCoroutine(AnimateArrowVertical());
			if(TutorialTrigger.enabled)StartCoroutine(FadeOut(TutorialTrigger));
			if(TutorialArrow.enabled)StartCoroutine(FadeOut(TutorialArrow));
			if(TutorialSlide.enabled)StartCoroutine(FadeOut(TutorialSlide));
			if(!arrowAnimatingVertical)StartCoroutine(AnimateArrowVertical());
			if(TutorialLatch.enabled)StartCoroutine(FadeOut(TutorialLatch));
			}
			}
			break;
			
		case 10:
			tutorialText.texture = tutorialStep10;
			if(viewNormal){
				TutorialLatch.transform.position = new Vector3(0.5318f, 0.5524f, 1);
			}else{
				TutorialLatch.transform.position = new Vector3(0.4806f, 0.5524f, 1);
			}
			if(isTutorialOn){
			if(TutorialTrigger.enabled)StartCoroutine(FadeOut(TutorialTrigger));
			if(TutorialArrow.enabled)StartCoroutine(FadeOut(TutorialArrow));
			if(TutorialSlide.enabled)StartCoroutine(FadeOut(TutorialSlide));
			if(TutorialArrowVertical.enabled)StartCoroutine(FadeOut(TutorialArrowVertical));
			if(!TutorialLatch.enabled)StartCoroutine(FadeIn(TutorialLatch));
			}
			break;
		}
	}
	
	/// <summary>
	/// Starts the overlay at alpha 0, enables it, and raises alpha by 0.025 each frame, about 20
	/// frames, ending at exactly 0.5.
	/// </summary>
	public IEnumerator FadeIn(GUITexture fadeIn){
		Color fadeColor = fadeIn.color;
		fadeColor.a = 0;
		fadeIn.color = fadeColor;
		fadeIn.enabled = true;
		for(float i = 0; i<0.5f; i +=0.025f){
		fadeColor = fadeIn.color;
		fadeColor.a = i;
		fadeIn.color = fadeColor;
		yield return null;
		}
		fadeColor = fadeIn.color;
		fadeColor.a = 0.5f;
		fadeIn.color = fadeColor;
	}
	
	/// <summary>
	/// Lowers alpha from 0.5 by 0.025 each frame, then disables the overlay and restores alpha 0.5,
	/// so an overlay enabled directly later is not left invisible.
	/// </summary>
	public IEnumerator FadeOut(GUITexture fadeOut){
		Color fadeColor;
		for(float i = 0.5f; i>0; i -=0.025f){
		fadeColor = fadeOut.color;
		fadeColor.a = i;
		fadeOut.color = fadeColor;
		yield return null;
		}
		fadeOut.enabled = false;
		fadeColor = fadeOut.color;
		fadeColor.a = 0.5f;
		fadeOut.color = fadeColor;
	}
				
	/// <summary>
	/// Finds the camera control on the main camera and the muzzle animation on the flash object,
	/// and hides the flash until the first unsilenced shot.
	/// </summary>
	public void Main () {
		cameraControlScript = mainCamera.GetComponent(typeof(BrenCameraControl)) as BrenCameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
