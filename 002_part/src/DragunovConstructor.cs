/*
 * Simulates handling a scoped rifle on a touch screen: each frame Update reads the pointer and key
 * presses, sends taps to the hit-test checks for on-screen GUI buttons or to raycasts against
 * named colliders, and sends held drags to SlideTouch, which moves the slide and the magazine.
 * Shared flags (chambered, needsBump, ammoAttached, isBusy, isFiring, gettingAmmo) gate firing and
 * reloading, so a full cycle runs slide pull to chamber a round, shots, magazine drop, new
 * magazine insertion, and a bump that refills to 10. FixedUpdate turns a device shake into a shot
 * or a bump. Settings and accessories panels toggle slow motion, unlimited ammo, thumbstick
 * direction and scope visibility, and a five-step tutorial overlay follows the state. Timed
 * behaviour comes from coroutines that set a flag, wait, then clear it or continue.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Timers;

/// <summary>
/// Uses the AudioSource on its own GameObject through audio.PlayOneShot, and the Animation
/// component on gunBody for every gun animation clip it plays by name.
/// </summary>
[Serializable()]
public class DragunovConstructor : MonoBehaviour
{
	/// <summary>
	/// Root model whose Animation component plays the Fire, ClipOut, ClipIn, InsertClip,
	/// ClipAppear, Bump and tripod clips; Start reparents the muzzle flash under it.
	/// </summary>
	public GameObject gunBody;
	/// <summary>
	/// Moved along world x by SlideTouch between slideReturnPosition and about -0.154; its renderer
	/// is hidden while viewing the other side.
	/// </summary>
	public GameObject slide;
	public GameObject innerBarrel;
	public GameObject gunBack;
	public GameObject gunFront;
	public GameObject handle;
	/// <summary>
	/// Scope renderer for the normal view; scopeOS is its counterpart for the other side, and only
	/// the one matching viewNormal is shown when scopeActive is set.
	/// </summary>
	public GameObject scope;
	public GameObject scopeOS;
	/// <summary>
	/// Shown instead of clipFull while the camera looks from the other side.
	/// </summary>
	public GameObject magazineOS;
	/// <summary>
	/// Round visible in the gun; hidden when the last round is fired or ejected with an empty
	/// magazine, shown again by Reload.
	/// </summary>
	public GameObject bullet;
	public GameObject newMuzzleFlash;
	/// <summary>
	/// Magazine model; cacheReturnPosition makes its transform the ammoTransform that the drag and
	/// fall code moves.
	/// </summary>
	public GameObject clipFull;
	/// <summary>
	/// Reparented under the magazine so it moves with it; deactivated while the slide is dragged so
	/// the ray keeps hitting the slide, reactivated on release.
	/// </summary>
	public GameObject magazineCollider;
	/// <summary>
	/// Enlarged while the magazine is dragged so the ray keeps hitting it as the finger moves,
	/// restored to its small size on release.
	/// </summary>
	public BoxCollider magazineBoxCollider;
	/// <summary>
	/// Deactivated while the magazine is dragged so raycasts cannot hit the slide or trigger,
	/// reactivated on release.
	/// </summary>
	public GameObject otherColliders;	
	public bool scopeActive = true;
	
	public GUITexture scopeAttachedGUI;
	public Texture2D scopeAttachedTexture;
	public Texture2D scopeDetachedTexture;
	
	public Camera mainCamera;
	
	/// <summary>
	/// Set when the settings tab is tapped inside the accessories panel; it makes ToggleSettings
	/// switch back to the settings panel instead of closing, and ToggleSettings clears it.
	/// </summary>
	public bool backToSettings;
	
	/// <summary>
	/// Pointer position captured on each press; every Check method hit-tests against it rather than
	/// the live mouse position.
	/// </summary>
	private Vector3 fingerPos;	
	/// <summary>
	/// Stays false until the first pointer release, which only sets it; presses, drags and the back
	/// and menu keys are ignored before that.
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
	/// Current tutorial step, 1 to 5; TutorialStep stores it even while the tutorial is off, so
	/// switching the tutorial on resumes at the step matching the gun state.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public bool arrowAnimating;
	/// <summary>
	/// Screen x that AnimateArrow eases the tutorial arrow toward, set by TutorialStep for the
	/// current side.
	/// </summary>
	public float arrowDestination;
	public bool firstBulletFired;
	
	/// <summary>
	/// True while a press that hit the fire button or trigger is held; any release clears it.
	/// </summary>
	public bool triggerHeldDown;	
	/// <summary>
	/// True for 0.11 s after each release; while it is set a new trigger press keeps the old
	/// currentTapReference.
	/// </summary>
	public bool autoFireHold;
	
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	public bool isSwiping;	
	
	/// <summary>
	/// Set for 0.2 s after each shot by triggerHold; blocks shake firing, button firing, raycast
	/// handling and ejection during that window.
	/// </summary>
	public bool isFiring;
	/// <summary>
	/// Set while ToggleSettings runs and during the timed part of Reload; blocks firing and a
	/// second settings toggle.
	/// </summary>
	public bool isBusy;
	/// <summary>
	/// Set while SlideTouch is hitting the slide collider and cleared on release; Update checks it
	/// to detect a full pull and to handle letting go.
	/// </summary>
	public bool userSliding;
	public bool triggerSliding;	
	public bool movingToOtherSide;	
	/// <summary>
	/// A round sits in the chamber; set when the slide is released after a full pull with ammo
	/// left, cleared when the last round is fired.
	/// </summary>
	public bool chambered;
	public bool unlimitedAmmo;	
	public bool regularThumbstick;
	
	public bool triggerPulledBack;
	public bool silenced;
	public bool knifeActive;
	
	public bool slideSoundPlayed;
	
	public bool superZoom;	
	/// <summary>
	/// True when the camera views the gun from its normal side; flipped by ToggleOtherSide and used
	/// to pick which model parts and tutorial positions apply.
	/// </summary>
	public bool viewNormal = true;
	/// <summary>
	/// Extra z added to originalCameraPosition as the camera target: 0 on the normal side, 3.4 on
	/// the other side, 1.72 while the view is flipping.
	/// </summary>
	public float viewDifferentOffset;
	/// <summary>
	/// Extra y lift added to the camera target during a side flip (0.175), zero otherwise.
	/// </summary>
	public float viewHeightJumpOffset;
	public bool zooming;
	public bool zoomedIn;	
	public bool zoomedOut;
	public bool isSlowMo;
	
	/// <summary>
	/// Rounds left in the magazine, 0 to 10, separate from the chambered round; UpdateClip shows it
	/// on the clip indicator.
	/// </summary>
	public int ammo = 10;
	public int zoomDirection;
	public int zoomPivot;
	
	/// <summary>
	/// World x where the finger first hit the slide in the current drag; slideCalc is the rest
	/// position plus the finger's travel from this point.
	/// </summary>
	public float slideOffset;
	public bool slideOffsetCalc;	
	public float slideCalc;
	public float triggerOffset;
	public bool triggerOffsetCalc;	
	public float triggerCalc;	
	
	/// <summary>
	/// Resting world x of the slide, cached 0.2 s after Start; the slide snaps back here on
	/// release.
	/// </summary>
	public float slideReturnPosition;
	public float triggerReturnPosition;
	
	/// <summary>
	/// 1 at normal speed, 0.25 in slow motion; coroutine waits are multiplied by it and lerp rates
	/// divided by it so their real-time speed matches the normal one.
	/// </summary>
	public float slowMoFactor;
	
	/// <summary>
	/// Incremented on every release; currentTapReference copies it at press time, and
	/// ConstantFireTimer fires again only if the two still match, meaning no release happened since
	/// the press.
	/// </summary>
	public int triggerTapReference;
	public int currentTapReference;
	
	/// <summary>
	/// Set once the slide is pulled past the full-pull threshold; the release chambers a round only
	/// if it is set, and the release clears it.
	/// </summary>
	public bool hammerSoundHasTriggered;
	
	public float inputAcceleration;	
	/// <summary>
	/// Low-pass filtered accelerometer axes (10% new sample, 90% previous) used by FixedUpdate as
	/// the steady baseline a shake is measured against.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	/// <summary>
	/// Index 1 to 8 choosing which pooled shell or round object the next ejection reuses; both
	/// ejection coroutines share and advance it.
	/// </summary>
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	/// <summary>
	/// Time of the last accepted shake; shakes within 0.5 s of it are ignored.
	/// </summary>
	public float lastTime;
	/// <summary>
	/// Set after a new magazine is seated; firing and chambering are refused until a bump (shake,
	/// reload control or touching the magazine) runs Bump and clears it.
	/// </summary>
	public bool needsBump;
	public bool	topLock;
	public float topLockOffset;
	/// <summary>
	/// Delay between shell spin frames: 0.016 s at normal speed, 0.01 s in slow motion, set by
	/// SlowMo.
	/// </summary>
	public float animationFrameTime;
	
	/// <summary>
	/// True from the first ray hit on the magazine until release; once set, SlideTouch keeps moving
	/// the magazine even when the ray hits something else.
	/// </summary>
	public bool ammoControlTouched;
	/// <summary>
	/// Finger world y and x at the start of a magazine drag; the current hit is measured against
	/// these.
	/// </summary>
	public float ammoControlOriginalPosition;
	public float ammoControlCurrentPosition;
	public bool ammoAttached = true;
	/// <summary>
	/// Vertical drag distance times 10, applied to the magazine's local y.
	/// </summary>
	public float ammoControlOffset;
	public float ammoControlAdjustedOffset;
	/// <summary>
	/// Resting local y of the attached magazine, cached 0.2 s after Start.
	/// </summary>
	public float ammoCrateReturnPosition;
	/// <summary>
	/// The dropped magazine is still visible; Update lets it fall until its local y is below -7.
	/// </summary>
	public bool ammoOnscreen = true;
	/// <summary>
	/// A fresh magazine has been presented by GetNewAmmo and can be dragged into the gun.
	/// </summary>
	public bool newAmmoOnscreen;
	public Transform ammoTransform;
	/// <summary>
	/// Extra downward step added each frame while a magazine falls, growing by 0.015 per frame and
	/// reset once it is off screen.
	/// </summary>
	public float ammoAcceleration;
	public bool ammoNeedsGuiding;
	/// <summary>
	/// Local position that the new magazine's drag offsets are added to.
	/// </summary>
	public Vector3 newAmmoReturnPosition;
	public float ammoControlOriginalPositionX;
	public float ammoControlCurrentPositionX;
	public float ammoControlOffsetX;
	/// <summary>
	/// A presented magazine falls only after it has been grabbed once and let go.
	/// </summary>
	public bool newAmmoTouchedOnce;
	/// <summary>
	/// Set during Reload and GetNewAmmo; shots from the fire button, the shake and the trigger
	/// collider are refused while it is set.
	/// </summary>
	public bool gettingAmmo;
	/// <summary>
	/// Shows the round count texture, or the bump prompt texture; its x scale is mirrored on the
	/// other side.
	/// </summary>
	public GUITexture clipIndicator;	
	
	public bool tripodTouched;	
	
	public float tripodOriginalPositionX;
	public float tripodOriginalPositionY;
	public float tripodCurrentPositionX;
	public float tripodCurrentPositionY;
	public bool tripodUp;
	public bool tripodMoving;
	
	public Texture2D ammoBump;	
	public Texture2D ammoBumpReverse;
	
	/// <summary>
	/// Camera position at Start; every camera target in Update, Zoom and ReturnCamera is an offset
	/// from it.
	/// </summary>
	public Vector3 originalCameraPosition;
	public Transform cameraTransform;
	
	public DragunovCameraControl cameraControlScript;	
	public AnimatedTextureUV newMuzzleAnimationScript;
	
	public float speed = 5.0f;	
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;	
	
	
	private int downX;
	private int downY;
	private int upX;
	private int upY;
	private int mouseX;
	private int mouseY;
	
	private float touch1;	
	private float touch2;
	private float touch3;
	
	/// <summary>
	/// Clip indicator textures picked by UpdateClip for 10 down to 0 rounds.
	/// </summary>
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
	/// Pool of eight unfired-round objects reused in turn by EjectBullet when a chambered round is
	/// racked out.
	/// </summary>
	public GameObject bullet1;
	public GameObject bullet2;
	public GameObject bullet3;	
	public GameObject bullet4;
	public GameObject bullet5;	
	public GameObject bullet6;
	public GameObject bullet7;	
	public GameObject bullet8;
	
	
	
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
	
	/// <summary>
	/// Looks up GUI objects by their hierarchy path and loads button textures from Resources before
	/// Start runs, so Start and the toggles can use them; a missing object or resource leaves the
	/// field null.
	/// </summary>
	public void Awake()
	{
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
		
		settingsButtonActiveGUI = Resources.Load("SimulatorGUI/Menu-SettingsActive") as Texture2D;
		settingsButtonInactiveGUI = Resources.Load("SimulatorGUI/Menu-SettingsInactive") as Texture2D;
		fireButtonActiveGUI = Resources.Load("SimulatorGUI/Menu-FireActive") as Texture2D;
		fireButtonInactiveGUI = Resources.Load("SimulatorGUI/Menu-FireInactive") as Texture2D;
		zoomButtonActiveGUI = Resources.Load("SimulatorGUI/Menu-ZoomActive") as Texture2D;
		zoomButtonInactiveGUI = Resources.Load("SimulatorGUI/Menu-ZoomInactive") as Texture2D;
		tutorialButtonActiveGUI = Resources.Load("SimulatorGUI/Menu-TutorialActive") as Texture2D;
		tutorialButtonInactiveGUI = Resources.Load("SimulatorGUI/Menu-TutorialInactive") as Texture2D;
		slowMo2DTexture = Resources.Load("SimulatorGUI/Menu-MotionSlow") as Texture2D;
		fastMo2DTexture = Resources.Load("SimulatorGUI/Menu-MotionNormal") as Texture2D;
		unlimitedAmmoTexture = Resources.Load("SimulatorGUI/Menu-AmmoUnlimited") as Texture2D;
		limitedAmmoTexture = Resources.Load("SimulatorGUI/Menu-AmmoLimited") as Texture2D;
		regularControlTexture = Resources.Load("SimulatorGUI/Menu-ThumbstickRegular") as Texture2D;
		invertedControlTexture = Resources.Load("SimulatorGUI/Menu-ThumbstickInverted") as Texture2D;
		
		
	}	
	
	/// <summary>
	/// Ends the analytics session on pause, allowing 120000 ms (two minutes) for it to be
	/// continued, and starts a session again when the app resumes.
	/// </summary>
	public void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			FlurryAndroid.setContinueSessionMillis(120000);
            FlurryAndroid.onEndSession();
		}
		else
		{
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY"); // Change the ID here
		}
	}
	
	/// <summary>
	/// Puts the scene into its starting state: landscape, full magazine, limited ammo, menus
	/// hidden, saved thumbstick direction applied, normal time scale.
	/// </summary>
	public void Start ()
	{
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		// Cached before Update starts easing the camera, since every later camera target is
		// relative to this position.
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		ammo = 10;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		
		newMuzzleFlash.transform.parent = gunBody.transform;
		
		// The slide and magazine rest positions are read 0.2 s later in cacheReturnPosition, not
		// here.
		StartCoroutine(cacheReturnPosition());
		
		cameraTransform = mainCamera.transform;
		
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;	
		
		// PlayerPrefs.GetFloat returns 0 when the key was never saved, so a first run falls into
		// the regular branch; only a stored -1 inverts.
		float thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		
		if(thumbstickDirection == -1)
		{
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
			regularThumbstick = false;
		}
		else
		{
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
			regularThumbstick = true;
		}
		
		// Time.timeScale is global and survives scene loads, so it is reset here along with
		// slowMoFactor to start at normal speed.
		Time.timeScale = 1;
		slowMoFactor = 1;
		
	}	
	
	/// <summary>
	/// After a 0.2 s wait, records the slide's resting x and the magazine's resting local y, and
	/// parents the magazine collider to the magazine so it follows drags.
	/// </summary>
	public IEnumerator cacheReturnPosition()
	{
		yield return new WaitForSeconds(0.2f);	
		slideReturnPosition = slide.transform.position.x;
		
		ammoTransform = clipFull.transform;
		magazineCollider.transform.parent = ammoTransform;
		ammoCrateReturnPosition = ammoTransform.localPosition.y;
		
		newAmmoReturnPosition = new Vector3(-2.779f, -0.607f, -0.124f);
	}
	
	/// <summary>
	/// Detects a device shake by comparing raw acceleration with its low-pass filtered value.
	/// Example: filtered y is -1 and a jerk reads -3.5; the filter moves to -1.25, the difference
	/// is -2.25, and with the other axes steady the magnitude 2.25 passes the 2.2 threshold.
	/// </summary>
	public void FixedUpdate()
	{		
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
 
		var deltaAcceleration1 = Input.acceleration.x - myAccelerometer1;
		var deltaAcceleration2 = Input.acceleration.y - myAccelerometer2;
		var deltaAcceleration3 = Input.acceleration.z - myAccelerometer3;
		
		float shake = Mathf.Sqrt(deltaAcceleration1 * deltaAcceleration1 + deltaAcceleration2 * deltaAcceleration2 + deltaAcceleration3 * deltaAcceleration3);
		
		// A shake needs magnitude at least 2.2 and more than 0.5 s since the last accepted one, so
		// one jerk does not trigger on several consecutive physics steps.
		if(shake >= 2.2f && !(Time.time <= lastTime + 0.5f))
		{
			// The two branches exclude each other: without a pending bump the shake fires, with
			// one it performs the bump instead.
			if(!needsBump && !isFiring && !isBusy)
				FireFromButton();
			if(needsBump)
			{	
				needsBump = false;
				StartCoroutine(Bump());
			}
			lastTime = Time.time; 
		}
	}
	
	/// <summary>
	/// Per-frame driver: eases the camera toward its view target, handles the back and menu keys,
	/// lets dropped magazines fall, detects a full slide pull, and routes pointer press, release
	/// and hold to the handlers.
	/// </summary>
	public void Update ()
	{
		// Never changes, so comparing userSliding with it is the same as testing userSliding.
		bool tilted = true;
		
		// Eases the camera each frame at rate 25 * deltaTime / slowMoFactor; in slow motion
		// deltaTime shrinks to a quarter and the divisor 0.25 restores it, e.g. 0.004 / 0.25 * 25
		// = 0.4, the same fraction per frame as 0.016 * 25 at normal speed.
		if(!zoomedIn)
		{
			if(!zoomedOut)
			{
				// Skipped while silenced or knifeActive is set, leaving the camera where it is.
				if(mainCamera.transform.position != (originalCameraPosition + new Vector3(0, 0, viewDifferentOffset)) && !silenced && !knifeActive)
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25/slowMoFactor);
			}
			else
			{
				if(mainCamera.transform.position != (originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset)))
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25/slowMoFactor);
			}
		}
		else
		{
			// While zoomed in only z is eased, so the x offset Zoom moved the camera to is kept.
			if(mainCamera.transform.position.z != (originalCameraPosition.z + viewDifferentOffset))
			{
				var zPos = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25/slowMoFactor);
				var newPos = cameraTransform.position;
				newPos.z = zPos;
				cameraTransform.position = newPos;
			}		
		}
		
		// Escape (the device back button) stores the gun selection scene name in PlayerPrefs and
		// loads the Loading scene, at normal time scale.
		if(Input.GetKeyUp (KeyCode.Escape) && firstTouch)
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
			
		if(Input.GetKeyUp (KeyCode.Menu) && firstTouch)
		{
			audio.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
		}
		
		// A released magazine falls by 0.05 plus a growing step per frame; a drop of 7 units takes
		// 28 frames (0.05 * 28 + 0.0075 * 28 * 27 = 7.07).
		if(!ammoAttached && ammoOnscreen)
		{
			if(!ammoControlTouched)
			{				
				var ammoPosY = (ammoTransform.localPosition.y - (0.05f + ammoAcceleration));
				var ammoPos = ammoTransform.localPosition;
				ammoPos.y = ammoPosY;
				ammoTransform.localPosition = ammoPos;
				ammoAcceleration += 0.015f;
			}		
			// Once the old magazine is below -7 it counts as off screen and GetNewAmmo presents a
			// new one.
			if(ammoTransform.localPosition.y < -7)
			{
				ammoOnscreen = false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration = 0;
			}
		}		
		
		// A presented magazine that was grabbed and let go without being seated falls too, and
		// falling below -7 requests yet another.
		if(newAmmoOnscreen && !ammoAttached)
		{
			if(!ammoControlTouched && newAmmoTouchedOnce)
			{
				var ammoPosY = (ammoTransform.localPosition.y - (0.05f + ammoAcceleration));
				var ammoPos = ammoTransform.localPosition;
				ammoPos.y = ammoPosY;
				ammoTransform.localPosition = ammoPos;
				ammoAcceleration += 0.015f;
			}		
			if(ammoTransform.localPosition.y < -7)
			{
				newAmmoOnscreen = false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration = 0;
				newAmmoTouchedOnce = false;
			}
		}
		
		if(userSliding == tilted)
		{
			// A full pull is slideCalc below -0.1555, handled once per drag: the slide snaps to
			// -0.154, the pull sound plays, and a chambered round is ejected unless a shot is
			// still cycling.
			if(slideCalc < -0.1555f && !hammerSoundHasTriggered)
			{
				var newPos = slide.transform.position;
				newPos.x = -0.154f;
				slide.transform.position = newPos;
				// Tutorial moves to step 2 (let go of the slide) when rounds remain, otherwise to
				// step 4 (change the magazine).
				if (ammo>0)
					TutorialStep(2);
				else
					TutorialStep(4);
				audio.PlayOneShot(pullBack);
				hammerSoundHasTriggered = true;
				
				if(chambered && !needsBump)
				{
					if(!isFiring)
					StartCoroutine(EjectBullet());
					if(ammo == 0)
					{
					TutorialStep(4);
					bullet.renderer.enabled = false;
					}
				}
			}
		}
	
		
		// A press runs a different set of hit-test checks for play, the accessories panel and the
		// settings panel; in play one press can trigger several checks.
		if(Input.GetMouseButtonDown(0) && firstTouch)	
        {
			downX = (int)Input.mousePosition.x;
            downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			if(!isSettingsMenu)
			{
				CheckTutorial();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();				
				CheckColliders();
				CheckOtherSide();
			}
			else if(isAccessoriesMenu)
			{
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
		// Each release advances triggerTapReference, which cancels any pending repeat shot from
		// ConstantFireTimer, and starts the 0.11 s AutoFireHold window.
		if(Input.GetMouseButtonUp(0))
        {
			if(firstTouch)
			{
				triggerTapReference++;
				triggerHeldDown = false;
				StartCoroutine(AutoFireHold());
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				if(!isSettingsMenu)
				{
					if(userSliding == tilted)
					{
						// Release volume scales with how far the slide was pulled: -slideCalc
						// clamped to 0..0.08 and divided by 0.08, so slideCalc -0.04 gives 0.5 and
						// anything past -0.08 gives 1.
						var soundController = -slideCalc;
						soundController = Mathf.Clamp(soundController, 0, 0.08f);
						soundController /= 0.08f;
						userSliding = false;
						audio.PlayOneShot(letGo, soundController);
						topLock = false;
						topLockOffset = 0;
						
						// Only a full pull with no pending bump moves a round: with rounds left
						// one leaves the magazine for the chamber; with none, the chamber stays
						// empty because the pull ejected its round.
						if(hammerSoundHasTriggered && !needsBump)
						{
							if (ammo == 0)
								chambered = false;
							if (ammo>0)
							{
								chambered = true;
								ammo--;
								UpdateClip();
								TutorialStep(3);
							}
						}
						
						hammerSoundHasTriggered = false;
						slideSoundPlayed = false;
						slideOffsetCalc = false;
						// The slide snaps back to its rest x on release whether or not the pull
						// was full.
						var newPos = slide.transform.position;
						newPos.x = slideReturnPosition;
						slide.transform.position = newPos;

					}
					triggerOffsetCalc = false;
					
					triggerPulledBack = false;
					// Restores the colliders switched off during slide or magazine drags.
					otherColliders.SetActiveRecursively(true);
					magazineCollider.active = true;
					if(ammoControlTouched)
					{
						// A magazine let go while still attached snaps back to its rest height,
						// undoing a partial pull.
						if(ammoAttached)
						{
							var newPos = ammoTransform.localPosition;
							newPos.y = ammoCrateReturnPosition;
							ammoTransform.localPosition = newPos;
						}
						magazineBoxCollider.size = new Vector3(0.09f, 0.12f, 0.1f);
					}
					ammoControlTouched = false;
				}
				if(tripodTouched)
				{
					tripodTouched = false;
				}
			}
			else
				firstTouch = true;
		}
		// While held, SlideTouch runs every frame to track slide and magazine drags, outside the
		// menus only.
		if(Input.GetMouseButton(0) && firstTouch)	
		{	
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
			if(!isSettingsMenu)
			StartCoroutine(SlideTouch());
		}
		
	}	
	
	/// <summary>
	/// Starts a zoom toggle when the zoom button is hit and none is running; like every button
	/// handler here it also calls SetNavigate(false) on the camera script.
	/// </summary>
	public void CheckZoom()
	{
		if(GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming)
		{
			StartCoroutine(Zoom());
			cameraControlScript.SetNavigate(false);
		}		
	}
	
	/// <summary>
	/// Leaves for the gun selection scene through the Loading scene, resetting time scale first.
	/// </summary>
	public void CheckBackToGunSelection()
	{
		if(GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");	
		}
	}
	
	/// <summary>
	/// Toggles zoom by stepping the field of view: out goes 9..15 then 16.5 in seven steps, in goes
	/// 16..11 then 9.175 in six. Each step waits 0.016 * slowMoFactor scaled seconds, which keeps
	/// the real-time pace equal in slow motion; zooming blocks a second toggle meanwhile.
	/// </summary>
	public IEnumerator Zoom()
	{
		if(zoomedIn)
		{
			zooming = true;
			zoomedIn = false;
			cameraControlScript.zoomedIn = false;
			// Chooses which of the camera touch pad's coroutines to start when zooming out,
			// depending on silenced and knifeActive.
			if(!silenced && !knifeActive)
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
			else
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
				for ( var i = 9; i<16; i+=1)
				{
					mainCamera.fieldOfView = i;
					yield return new WaitForSeconds(.016f * slowMoFactor);
				}
				mainCamera.fieldOfView = 16.5f;	
			zooming = false;
		}
		else
		{
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
				for ( var i = 16; i>10; i-=1)
				{
					mainCamera.fieldOfView = i;
		
					// During zoom-in the camera is also eased toward an x offset of -0.25;
					// Update's zoomed branch then only eases z, so this offset stays.
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.25f, 0, viewDifferentOffset), Time.deltaTime * 25/slowMoFactor);
					yield return new WaitForSeconds(.016f * slowMoFactor);
				}
				mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}
	}
	
	public void CheckSlowMo()
	{		
		if(slowMoGUI.guiTexture.HitTest(fingerPos))
		{
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}		
	}
	
	/// <summary>
	/// Switches between normal speed and quarter speed, keeping the muzzle animation, touch pad and
	/// camera scripts, audio pitch, shell frame time and slowMoFactor in step with Time.timeScale.
	/// </summary>
	public void SlowMo()
	{		
		if(isSlowMo)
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
	
	public void CheckLimitedAmmo()
	{
		if(unlimitedAmmoGUI.guiTexture.HitTest(fingerPos))
		{
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}		
	}
	
	/// <summary>
	/// Toggles unlimited ammo; switching it on also refills the magazine to 10 and updates the
	/// indicator.
	/// </summary>
	public void LimitAmmo()
	{			
		if(unlimitedAmmo)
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
	
	public void CheckThumbstick()
	{
		if(thumbstickControlGUI.guiTexture.HitTest(fingerPos))
		{
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}		
	}
	
	/// <summary>
	/// Flips the thumbstick direction between 1 and -1, saves it in PlayerPrefs so Start restores
	/// it next time, and passes it to the camera script.
	/// </summary>
	public void SetThumbstick()
	{			
		if(regularThumbstick)
		{
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1);
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		}
		else
		{	
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1);
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
		}
	}
	
	public void CheckAccessories()
	{
		if(GUIControlAccessoriesTab.guiTexture.HitTest(fingerPos))
		{
			ChooseAccessories();
			cameraControlScript.SetNavigate(false);
		}		
	}
	
	/// <summary>
	/// Swaps the settings panel for the accessories panel; isSettingsMenu stays set, so Update
	/// routes presses to the accessories branch.
	/// </summary>
	public void ChooseAccessories()
	{
		isAccessoriesMenu = true;
		audio.PlayOneShot(menuSound2);
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		accessoriesMenuGUI.guiTexture.enabled = true;
		scopeAttachedGUI.guiTexture.enabled = true;
	}
	
	public void CheckScope()
	{
		if(scopeAttachedGUI.guiTexture.HitTest(fingerPos))
			ToggleScope();
	}
	
	/// <summary>
	/// Only the scope renderer for the current side changes; ToggleOtherSide consults scopeActive
	/// when it swaps sides.
	/// </summary>
	public void ToggleScope()
	{
		
		if(scopeActive)
		{
			scopeActive = false;
			if(viewNormal)
			scope.renderer.enabled = false;
			else
			scopeOS.renderer.enabled = false;
			scopeAttachedGUI.guiTexture.texture = scopeDetachedTexture;
			audio.PlayOneShot(menuSound1);
		}
		else
		{
			scopeActive = true;
			if(viewNormal)
			scope.renderer.enabled = true;
			else
			scopeOS.renderer.enabled = true;	
			scopeAttachedGUI.guiTexture.texture = scopeAttachedTexture;
			audio.PlayOneShot(menuSound1);
		}
	}
	
	/// <summary>
	/// Eases the camera back to originalCameraPosition over 31 steps; the lerp rate is not divided
	/// by slowMoFactor, unlike Update.
	/// </summary>
	public IEnumerator ReturnCamera()
	{
		for ( var i = 1; i<32; i++)
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
			yield return new WaitForSeconds(.016f * slowMoFactor);
		}
	}
	
	public void CheckOtherSide()
	{
		if(otherSideGUI.guiTexture.HitTest(fingerPos))
		{			
			if(!movingToOtherSide)
			StartCoroutine(ToggleOtherSide());
		}
	}
	
	/// <summary>
	/// Flips the viewing side in stages: offsets first lift the camera halfway, after 0.25 s the
	/// visible parts are swapped, the clip indicator mirrored and the camera turned 180 degrees
	/// about y, then the final offset is set and flips stay blocked for another 0.2 s.
	/// </summary>
	public IEnumerator ToggleOtherSide()
	{
		movingToOtherSide = true;
		if(viewNormal)
		{
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;

			yield return new WaitForSeconds(0.25f * slowMoFactor);
			
			gunFront.renderer.enabled = false;
			innerBarrel.renderer.enabled = false;
			
			scope.renderer.enabled = false;
			if(scopeActive)
			scopeOS.renderer.enabled = true;
			gunBack.renderer.enabled = true;
			
			slide.renderer.enabled = false;
			clipFull.renderer.enabled = false;
			magazineOS.renderer.enabled = true;
			
			// A negative x scale mirrors the clip indicator so it reads correctly from behind.
			var scale = clipIndicator.transform.localScale;
			scale.x = -0.1f;
			clipIndicator.transform.localScale = scale;
			
			// Re-applies the current step so tutorial hints move to positions for the new side.
			if(isTutorialOn)
			TutorialStep(tutorialStep);
			
			var deg = 180;
			var angles = mainCamera.transform.localEulerAngles;
			angles.y = deg;
			mainCamera.transform.localEulerAngles = angles;
			
			viewDifferentOffset = 3.4f;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
		else
		{
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
		
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			
			gunFront.renderer.enabled = true;
			innerBarrel.renderer.enabled = true;
			if(scopeActive)
			scope.renderer.enabled = true;
			scopeOS.renderer.enabled = false;
			gunBack.renderer.enabled = false;
			
			slide.renderer.enabled = true;
			clipFull.renderer.enabled = true;
			magazineOS.renderer.enabled = false;
			
			var scale = clipIndicator.transform.localScale;
			scale.x = 0.1f;
			clipIndicator.transform.localScale = scale;
			
			if(isTutorialOn)
			TutorialStep(tutorialStep);
			
			var deg = 0;
			
			var angles = mainCamera.transform.localEulerAngles;
			angles.y = deg;
			mainCamera.transform.localEulerAngles = angles;
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
	}
	
	/// <summary>
	/// In play opens settings from the settings button unless busy; inside accessories the settings
	/// tab returns to the settings panel.
	/// </summary>
	public void CheckSettings()
	{
		if(!isAccessoriesMenu)
		{
			if(GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu  && !isBusy)
			{
				StartCoroutine(ToggleSettings());
			}
		}
		else
		{
			if(GUIControlSettingsTab.guiTexture.HitTest(fingerPos))
			{	
				backToSettings = true;
				StartCoroutine(ToggleSettings());			
			}
		}
	}
	
	 	
	/// <summary>
	/// Opens or closes the panels: from accessories either closes everything or returns to
	/// settings, depending on backToSettings; from settings closes; otherwise opens settings.
	/// isBusy is held for the frame the coroutine yields.
	/// </summary>
	public IEnumerator ToggleSettings()
	{
		isBusy = true;
			
		if(isSettingsMenu)
		{
			if(isAccessoriesMenu && !backToSettings)
			{
				audio.PlayOneShot(menuSound1);
				isSettingsMenu = false;
				isAccessoriesMenu = false;
				accessoriesMenuGUI.guiTexture.enabled = false;
				scopeAttachedGUI.guiTexture.enabled = false;
				
				isSettingsMenu = false;
				GUISettingsButton.guiTexture.texture = settingsButtonInactiveGUI;
				settingsMenuGUI.guiTexture.enabled = false;
				slowMoGUI.guiTexture.enabled = false;
				unlimitedAmmoGUI.guiTexture.enabled = false;
				thumbstickControlGUI.guiTexture.enabled = false;
				otherSideGUI.guiTexture.enabled = true;
				topMenuGUI.guiTexture.enabled = false;
				yield return null;
			}
			else if (isAccessoriesMenu && backToSettings)
			{
				audio.PlayOneShot(menuSound2);
				isSettingsMenu = true;
				isAccessoriesMenu = false;
				scopeAttachedGUI.guiTexture.enabled = false;
				
				GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
				settingsMenuGUI.guiTexture.enabled = true;
				accessoriesMenuGUI.guiTexture.enabled = false;
				slowMoGUI.guiTexture.enabled = true;
				unlimitedAmmoGUI.guiTexture.enabled = true;
				thumbstickControlGUI.guiTexture.enabled = true;
				otherSideGUI.guiTexture.enabled = false;
				topMenuGUI.guiTexture.enabled = true;
				backToSettings = false;
				// Opening settings switches the tutorial off by toggling it.
				if(isTutorialOn)
					ToggleTutorialObjects();
				yield return null;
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
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			isAccessoriesMenu = false;
			scopeAttachedGUI.guiTexture.enabled = false;
			
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled = true;
			accessoriesMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;
			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;
			if(isTutorialOn)
			ToggleTutorialObjects();
			yield return null;
		}
		
		isBusy = false;
	}
	
	/// <summary>
	/// Closes the menu on a tap outside the settings panel (except on the gun selection control) or
	/// on the close control.
	/// </summary>
	public void CheckCloseSettings()
	{
		if((!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos)) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
		StartCoroutine(ToggleSettings());
	}
	
	public void CheckTutorial()
	{
		if(GUITutorialButton.guiTexture.HitTest(fingerPos))
		{
			ToggleTutorialObjects();
		}
	}
	
	/// <summary>
	/// Turning the tutorial on first returns to normal speed and zooms out, then shows the current
	/// step; turning it off hides the text and arrow and fades out any visible hint.
	/// </summary>
	public void ToggleTutorialObjects()
	{
		if(!isTutorialOn)	
		{
			if(isSlowMo)
				SlowMo();	
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.guiTexture.enabled = true;
			if(zoomedIn)
				StartCoroutine(Zoom());
			TutorialStep(tutorialStep);
		}
		else
		{
			isTutorialOn = false;
			tutorialText.guiTexture.enabled = false;
			TutorialArrow.guiTexture.enabled = false;
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
			if(TutorialTrigger.enabled)
				StartCoroutine(FadeOut(TutorialTrigger));
			if(TutorialSlide.enabled)
				StartCoroutine(FadeOut(TutorialSlide));
		}
	}
	
	/// <summary>
	/// Slides the tutorial arrow's x toward arrowDestination every 0.016 s while step 1 is active
	/// and the tutorial is on; arrowAnimating prevents a second copy.
	/// </summary>
	public IEnumerator AnimateArrow()
	{
		TutorialArrow.guiTexture.enabled = true;
		
		Transform arrowTransform = null;
		arrowTransform = TutorialArrow.transform;
			
		arrowAnimating = true;
		
		while(tutorialStep == 1 && isTutorialOn)
		{
		var NavPosX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4/slowMoFactor);
		
		var newPos = arrowTransform.position;
		newPos.x = NavPosX;
		arrowTransform.position = newPos;
			yield return new WaitForSeconds(.016f);
		}
		arrowAnimating = false;
	}	
	
	/// <summary>
	/// A fire button press records the tap reference unless in the 0.11 s hold window, marks the
	/// trigger held and fires if no shot is cycling.
	/// </summary>
	public void CheckFireButton()
	{
		if(GUIFireButton.guiTexture.HitTest(fingerPos))
		{
			if(!autoFireHold)
			currentTapReference = triggerTapReference;
			triggerHeldDown = true;
			GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
			if(!isBusy && !isFiring)
			FireFromButton();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Opens the 0.11 s window during which a new press keeps the earlier tap reference.
	/// </summary>
	public IEnumerator AutoFireHold()
	{
		autoFireHold = true;
		yield return new WaitForSeconds(0.110f);
		autoFireHold = false;
	}
	
	/// <summary>
	/// Fires the chambered round and then takes the next one from the magazine, so n rounds plus a
	/// chambered one give n + 1 shots: with ammo 1, the first shot leaves ammo 0 still chambered,
	/// and the second fires, hides the round and clears chambered. Without a chambered round or
	/// with a bump pending it only clicks.
	/// </summary>
	public void FireFromButton()
	{
		if(!isBusy && !gettingAmmo)								
		{
			if(chambered && !needsBump)
			{
				FireGun();
				if(ammo == 0)
				chambered = false;
				if(ammo > 0)
				{
					ammo--;
					UpdateClip();
				}
				if(unlimitedAmmo && needsBump)
				chambered = false;
				StartCoroutine(triggerHold());
			}
			else
				audio.PlayOneShot(emptyClick);
		}		
	}
	
	/// <summary>
	/// After 0.1 s, fires again only if no release has advanced triggerTapReference since the
	/// press.
	/// </summary>
	public IEnumerator ConstantFireTimer()
	{	
		yield return new WaitForSeconds(0.1f);
		if(triggerTapReference == currentTapReference)
		CheckAutoFire();
	}
	
	/// <summary>
	/// Fires again while the trigger is still held, using the same ammo bookkeeping as a single
	/// shot.
	/// </summary>
	public void CheckAutoFire()
	{
		if(triggerHeldDown)
		{
			if(chambered)
			{
				FireGun();
				if(ammo == 0)
				chambered = false;
				if(ammo > 0)
				{
					ammo--;
					UpdateClip();
				}
				if(unlimitedAmmo && needsBump)
				chambered = false;
			}
			else
				audio.PlayOneShot(emptyClick);
		}
	}
	
	/// <summary>
	/// The reload control performs the pending bump when one is due, otherwise starts a reload.
	/// </summary>
	public void CheckReloadButton()
	{
		if(GUIControlReload.guiTexture.HitTest(fingerPos))
			if(!needsBump)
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
	
	/// <summary>
	/// Animated reload: empties the count, plays ClipOut (0.9 s) if a magazine is attached, then
	/// ClipIn or InsertClip (0.705 s), sets the bump prompt and ammo 10. The indicator keeps the
	/// bump prompt until Bump calls UpdateClip.
	/// </summary>
	public IEnumerator Reload()
	{
		// Set before the busy check, so even a refused reload blocks firing for the frame it runs.
		gettingAmmo = true;
		
		if(!isBusy && !isFiring)
		{
			ammo = 0;
			isBusy = true;
			
			if(ammoAttached)
			{
				gunBody.animation.Rewind("ClipOut");
				gunBody.animation.Play("ClipOut");
				audio.PlayOneShot(reload1);
				
				yield return new WaitForSeconds(0.9f);	
			}
			
			bullet.renderer.enabled = true;
			if(!newAmmoOnscreen)
			{
				gunBody.animation.Rewind("ClipIn");
				gunBody.animation.Play("ClipIn");
			}
			else
			{
				gunBody.animation.Rewind("InsertClip");
				gunBody.animation.Play("InsertClip");
			}
			yield return new WaitForSeconds(0.705f);
		
			audio.PlayOneShot(reload2);
			
			if(viewNormal)
				clipIndicator.guiTexture.texture = ammoBump;
			else
				clipIndicator.guiTexture.texture = ammoBumpReverse;
			clipFull.active = true;
			
			isBusy = false;
			needsBump = true;
			ammo = 10;
			TutorialStep(5);
		}

		gettingAmmo = false;
	}
		
	/// <summary>
	/// After the old magazine leaves the screen, waits 1 s, plays ClipAppear, waits 0.5 s more and
	/// then allows the new magazine to be dragged in.
	/// </summary>
	public IEnumerator GetNewAmmo()
	{
		gettingAmmo = true;
		
		audio.PlayOneShot(reload3);
		
		clipIndicator.guiTexture.enabled = true;
		yield return new WaitForSeconds(1f);
		gunBody.animation.Play("ClipAppear");
		yield return new WaitForSeconds(0.5f);
		newAmmoOnscreen = true;
		ammoNeedsGuiding = true;
		gettingAmmo = false;
		TutorialStep(4);
	}
	
	/// <summary>
	/// Completes a reload: refills to 10, plays the Bump clip, and after 0.3 s marks the magazine
	/// attached and clears the new-magazine state; the tutorial points to the slide if nothing is
	/// chambered, else to the trigger.
	/// </summary>
	public IEnumerator Bump()
	{
		ammo = 10;
		UpdateClip();
		
		audio.PlayOneShot(reload3);
		
		gunBody.animation.Rewind("Bump");
		gunBody.animation.Play("Bump");
		yield return new WaitForSeconds(0.3f);
		ammoAttached = true;
		ammoOnscreen = true;
		newAmmoOnscreen = false;
		ammoNeedsGuiding = false;
		newAmmoTouchedOnce = false;
		if(!chambered)
			TutorialStep(1);
		else
			TutorialStep(3);
	}
	
	public void CheckColliders()
	{
		
		if(!isFiring)
		{//this is the part that actually fires the gun
			// Casts from the main camera through the pointer up to 5 units and acts on the hit
			// collider's name.
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, 5))
			{
					// The magazine release collider starts the animated reload.
					if(hit.collider.name == "MagRelease")
					StartCoroutine(Reload());
					
					if(hit.collider.name == "TriggerControl")
					{
						triggerHeldDown = true;
						cameraControlScript.SetNavigate(false);
						
						if(!autoFireHold)
						currentTapReference = triggerTapReference;
						
						if(!isBusy && !gettingAmmo)					
						{
							if(chambered && !needsBump)
							{
								FireGun();
								
								if(ammo == 0)
								chambered = false;
								if(ammo > 0)
								{
									ammo--;
									UpdateClip();
								}
								if(unlimitedAmmo && needsBump)
								chambered = false;
								StartCoroutine(triggerHold());
							}
							else
								audio.PlayOneShot(emptyClick);	
						}
					}
			}		
		} 
	}
	
	
	/// <summary>
	/// Plays the shot effects only: the ammo bookkeeping is done by the caller afterwards, so ammo
	/// 0 here means the chambered last round is being fired.
	/// </summary>
	public void FireGun()
	{	
		if(isTutorialOn && !firstBulletFired)
		{
			firstBulletFired = false;
			StartCoroutine(FadeOut(TutorialTrigger));
		}
		if(ammo == 0)
		{
			TutorialStep(4);
			bullet.renderer.enabled = false;
		}
		
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		
		StartCoroutine(EjectShell());		
		StartCoroutine(Flash());
	}
	
	/// <summary>
	/// Reuses the next pooled casing, spins it at a random speed, and plays one of three casing
	/// sounds after 0.6 + index / 10 s, e.g. 0.9 s for index 3, so later casings in the cycle land
	/// later.
	/// </summary>
	public IEnumerator EjectShell()
	{
		GameObject ejectedShell = null;
		
		if(ejectShellReference == 1)
			ejectedShell = shell1;
		else if (ejectShellReference == 2)
			ejectedShell = shell2;
		else if (ejectShellReference == 3)
			ejectedShell = shell3;
		else if (ejectShellReference == 4)
			ejectedShell = shell4;
		else if (ejectShellReference == 5)
			ejectedShell = shell5;
		else if (ejectShellReference == 6)
			ejectedShell = shell6;
		else if (ejectShellReference == 7)
			ejectedShell = shell7;
		else if (ejectShellReference == 8)
			ejectedShell = shell8;
		
		int shellSoundReference;
		
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		
		// Integer Random.Range excludes its maximum, so this yields 0 or 1, and the sound pick
		// below yields 0, 1 or 2.
		var randomShellSpeed = UnityEngine.Random.Range(0, 2);
		if(randomShellSpeed == 0)
		StartCoroutine(ShellSpinSlow(ejectedShell));
		else
		StartCoroutine(ShellSpinFast(ejectedShell));
		
		var waitTime = 0.6f + ejectShellReference / 10.0f;
		
		// Modulo then increment cycles 1..8: index 8 becomes 0 then 1, index 3 becomes 3 then 4.
		ejectShellReference %= 8;
		ejectShellReference++;
		
		yield return new WaitForSeconds(waitTime);
		
		shellSoundReference = UnityEngine.Random.Range(0, 3);
		if(shellSoundReference == 0)
			audio.PlayOneShot(shellEmpty);
		else if (shellSoundReference == 1)
			audio.PlayOneShot(shellEmpty2);
		else if (shellSoundReference == 2)
			audio.PlayOneShot(shellEmpty3);
	}
	
	/// <summary>
	/// Animates the casing sprite sheet: columns 1..7 are 0.125 wide and rows 0.0625 tall; it walks
	/// every column through four rows and then through the next four, 56 frames each
	/// animationFrameTime apart.
	/// </summary>
	public IEnumerator ShellSpinSlow(GameObject shell)
	{	
		yield return new WaitForSeconds(0.02f);
		
		for ( var i = 1; i<8; i+=1)
		{
			shell.renderer.material.SetTextureOffset("_MainTex",  new Vector2(0.125f * i, 0));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex",  new Vector2(0.125f * i, -0.0625f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex",  new Vector2(0.125f * i, -0.125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex",  new Vector2(0.125f * i, -0.1875f));
			yield return new WaitForSeconds(animationFrameTime);	
		}
		for ( var i = 1; i<8; i+=1)
		{
			shell.renderer.material.SetTextureOffset("_MainTex",  new Vector2(0.125f * i, -0.25f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex",  new Vector2(0.125f * i, -0.3125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex",  new Vector2(0.125f * i, -0.375f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex",  new Vector2(0.125f * i, -0.4375f));
			yield return new WaitForSeconds(animationFrameTime);
		}
	}
	
	/// <summary>
	/// Faster spin over the same sheet by stepping two rows at a time (0.125), 28 frames per pass
	/// and two passes.
	/// </summary>
	public IEnumerator ShellSpinFast(GameObject shell)
	{	
		for(var p = 0; p < 2; p++)
		{
			for ( var i = 1; i<8; i+=1)
			{
				shell.renderer.material.SetTextureOffset("_MainTex",  new Vector2(0.125f * i, 0));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex",  new Vector2(0.125f * i, -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
			for ( var i = 1; i<8; i+=1)
			{
				shell.renderer.material.SetTextureOffset("_MainTex",  new Vector2(0.125f * i, -0.25f));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex",  new Vector2(0.125f * i, -0.375f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}
	
	/// <summary>
	/// Maps 0..10 rounds to the matching texture; other values leave it unchanged. With unlimited
	/// ammo, reaching 1 round refills to 10 after the 1-round texture is set, so the count runs 10
	/// down to 1 and back.
	/// </summary>
	public void UpdateClip()
	{
		if(ammo == 0)
			clipIndicator.guiTexture.texture = ammo0;
		else if(ammo == 1)
		{
			clipIndicator.guiTexture.texture = ammo1;
			if(unlimitedAmmo)
				ammo = 10;
		}
		else if(ammo == 2)
			clipIndicator.guiTexture.texture = ammo2;
		else if(ammo == 3)
			clipIndicator.guiTexture.texture = ammo3;
		else if(ammo == 4)
			clipIndicator.guiTexture.texture = ammo4;
		else if(ammo == 5)
			clipIndicator.guiTexture.texture = ammo5;
		else if(ammo == 6)
			clipIndicator.guiTexture.texture = ammo6;
		else if(ammo == 7)
			clipIndicator.guiTexture.texture = ammo7;
		else if(ammo == 8)
			clipIndicator.guiTexture.texture = ammo8;
		else if(ammo == 9)
			clipIndicator.guiTexture.texture = ammo9;
		else if(ammo == 10)
			clipIndicator.guiTexture.texture = ammo10;
	}

	/// <summary>
	/// A silenced shot plays only its sound; otherwise the muzzle flash object is activated with
	/// its animation restarted from frame 0.
	/// </summary>
	public IEnumerator Flash()
	{	
		
		if(silenced)
			audio.PlayOneShot(silencedGunShot);
		else
		{
			newMuzzleFlash.active = true;	
			newMuzzleAnimationScript.animationIndex = 0;
	
			audio.PlayOneShot(gunShot);
			yield return null;
		}
	}
	
	/// <summary>
	/// Ejects an unfired round from the same pool index used for casings, so casings and rounds
	/// share one rotation, and plays the full-round sound after the wait.
	/// </summary>
	public IEnumerator EjectBullet()
	{
		GameObject ejectedShell = null;
		
		if(ejectShellReference == 1)
			ejectedShell = bullet1;
		else if (ejectShellReference == 2)
			ejectedShell = bullet2;
		else if (ejectShellReference == 3)
			ejectedShell = bullet3;
		else if (ejectShellReference == 4)
			ejectedShell = bullet4;
		else if (ejectShellReference == 5)
			ejectedShell = bullet5;
		else if (ejectShellReference == 6)
			ejectedShell = bullet6;
		else if (ejectShellReference == 7)
			ejectedShell = bullet7;
		else if (ejectShellReference == 8)
			ejectedShell = bullet8;
		
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		
		var randomShellSpeed = UnityEngine.Random.Range(0, 2);
		if(randomShellSpeed == 0)
		StartCoroutine(ShellSpinSlow(ejectedShell));
		else
		StartCoroutine(ShellSpinFast(ejectedShell));
		
		var waitTime = 0.6f + ejectShellReference / 10;
		
		ejectShellReference %= 8;
		ejectShellReference++;
		
		yield return new WaitForSeconds(waitTime);
		
		audio.PlayOneShot(shellFull);
	
	}
	
	/// <summary>
	/// Keeps isFiring set for 0.2 s after a shot.
	/// </summary>
	public IEnumerator triggerHold()
	{
		isFiring = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
	}

	public void CheckSlide()
	{
	}
	
	public void ToggleFilteredTexture()
	{
	}
	
	/// <summary>
	/// Runs every frame the pointer is held outside the menus, dragging the slide or the magazine
	/// under the finger. Slide example: rest 0.0, first hit at x 0.30, finger now at 0.20 gives
	/// slideCalc -0.10, which lies in the allowed range, so the slide moves there.
	/// </summary>
	public IEnumerator SlideTouch()
	{	
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 5))
		{
			if(hit.collider.name == "SlideControl")
			{
				cameraControlScript.SetNavigate(false);
				
				if(!slideOffsetCalc)
				{
					slideOffset = hit.point.x;
					slideOffsetCalc = true;
					magazineCollider.active = false;
				}
				
					slideCalc = (slideReturnPosition + hit.point.x - slideOffset);
					// The slide stops moving beyond -0.153 while slideCalc keeps following the
					// finger, and Update compares slideCalc with -0.1555 to detect the full pull.
					if(slideCalc > -0.153f && slideCalc < slideReturnPosition)
					{
						var newPos = slide.transform.position;
						newPos.x = slideCalc;
						slide.transform.position = newPos;
					}
					userSliding = true;
			} 
		
			
		if((hit.collider.name == "MagazineControl" || ammoControlTouched))
		{
			// At the start of a magazine drag, stores the hit point, disables the other colliders
			// and enlarges the magazine collider so the ray keeps hitting it.
			if(!ammoControlTouched)
			{
				ammoControlTouched = true;	
				ammoControlOriginalPosition = hit.point.y;
				ammoControlOriginalPositionX = hit.point.x;
				
				otherColliders.SetActiveRecursively(false);
				if(newAmmoOnscreen)
					newAmmoTouchedOnce = true;
				
				magazineBoxCollider.size = new Vector3(0.3f, 0.3f, 0.05f);
			}
			
			ammoControlCurrentPosition = hit.point.y;
			ammoControlCurrentPositionX = hit.point.x;
			
			// Drag distances are scaled by 10, and x is negated so moving the finger one way moves
			// the magazine's local x the other.
			ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10;
			ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX) * -10;
	
			
			if(ammoAttached && !needsBump)
			{
				// Pulling the attached magazine downward moves it; once the offset passes -0.25
				// (0.025 world units of finger travel) it detaches and the count drops to 0, and
				// Update makes it fall after release.
				if(ammoControlOffset <= 0)
				{
					var newPos = ammoTransform.localPosition;
					newPos.y = ammoCrateReturnPosition + ammoControlOffset;
					ammoTransform.localPosition = newPos;
				}
				if(ammoControlOffset < -0.25f && ammoAttached)
				{
					ammoAttached = false;
					ammo = 0;
					audio.PlayOneShot(reload1);

				}

			}
			else
			{
				if(ammoOnscreen) 
				{
					var newPos = ammoTransform.localPosition;
					newPos.y = ammoCrateReturnPosition + ammoControlOffset;
					ammoTransform.localPosition = newPos	;
				}
				// Touching the magazine while a bump is pending performs the bump.
				if(needsBump)
				{
					needsBump = false;
					StartCoroutine(Bump());
				}

				if(newAmmoOnscreen)
				{
					// The new magazine follows the finger from newAmmoReturnPosition and tilts by
					// (y + 0.7) * 10 degrees, e.g. y = -0.607 gives 0.93 degrees.
					ammoTransform.localPosition = newAmmoReturnPosition + new Vector3(ammoControlOffsetX, ammoControlOffset, 0);
					
					var deg = (ammoTransform.localPosition.y + 0.7f) * 10;
					
					var angles = ammoTransform.localEulerAngles;
					angles.z = deg;
					ammoTransform.localEulerAngles = angles;
					
					var ammoPosition = ammoTransform.localPosition;
					
					// Seating needs local x in (-1.7, 0.86) and y in (-0.62, -0.29); it plays
					// InsertClip, marks the magazine attached and after 0.5 s requires a bump.
					if(ammoPosition.x > -1.7f && ammoPosition.x < 0.86f && ammoPosition.y < -0.29f && ammoPosition.y > -0.62f && !ammoAttached)
					{
						audio.PlayOneShot(reload2);
						gunBody.animation.Play("InsertClip");
						ammoAttached = true;
						yield return new WaitForSeconds(0.5f);
						needsBump = true;						
						if(viewNormal)
							clipIndicator.guiTexture.texture = ammoBump;
						else
							clipIndicator.guiTexture.texture = ammoBumpReverse;
						TutorialStep(5);
					}
				}
			}
		}
		} 
	}
	
	/// <summary>
	/// Plays the tripod raise clip, the fast variant in slow motion, keeping tripodMoving set for
	/// 0.3 s before marking the tripod up.
	/// </summary>
	public IEnumerator MoveTripodUp()
	{
		tripodMoving = true;
		audio.PlayOneShot(tripodSound);
		if(isSlowMo)
		{
			gunBody.animation.Play("TripodUpFast");
			yield return new WaitForSeconds(0.3f);
		}
		else
		{
			gunBody.animation.Play("TripodUp");
			yield return new WaitForSeconds(0.3f);
		}
		tripodUp = true;
		tripodMoving = false;
	}
	
	/// <summary>
	/// Mirror of MoveTripodUp for lowering.
	/// </summary>
	public IEnumerator MoveTripodDown()
	{
		tripodMoving = true;
		audio.PlayOneShot(tripodSound);
		if(isSlowMo)
		{
			gunBody.animation.Play("TripodDownFast");
			yield return new WaitForSeconds(0.3f);
		}
		else
		{
			gunBody.animation.Play("TripodDown");
			yield return new WaitForSeconds(0.3f);
		}
		tripodUp = false;
		tripodMoving = false;
	}
	
	/// <summary>
	/// Fetches the camera control and muzzle animation scripts by component name and hides the
	/// muzzle flash.
	/// </summary>
	public void Main () {
		
		cameraControlScript = mainCamera.GetComponent("DragunovCameraControl") as DragunovCameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent("AnimatedTextureUV") as AnimatedTextureUV;
		
		newMuzzleFlash.active = false;

	}
	
	/// <summary>
	/// Sets the tutorial text for the step and, when the tutorial is on, fades hints in or out:
	/// step 1 shows the slide hint and moving arrow, step 3 the trigger hint, steps 2, 4 and 5 hide
	/// all hints. Hint positions are screen fractions chosen by viewNormal.
	/// </summary>
	public void TutorialStep(int newStep)
	{
		tutorialStep = newStep;
		
		if(tutorialStep == 1)
		{
			tutorialText.guiTexture.texture = tutorialStep1;
			if(viewNormal)
			{
				TutorialSlide.transform.position = new Vector3(0.3978f, 0.5007f, 1.0f);
				TutorialArrow.transform.position = new Vector3(0.2839f, 0.5167f, 1.0f);
				var arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = 0;
				TutorialArrow.transform.localScale = arrowScale;
				arrowDestination = 0.097f;
			}
			else
			{
				TutorialSlide.transform.position = new Vector3(0.5102f, 0.5007f, 1.0f);
				TutorialArrow.transform.position = new Vector3(0.6211f, 0.5167f, 1.0f);
				var arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = -0.2f;
				TutorialArrow.transform.localScale = arrowScale;
				arrowDestination = 0.8094f;
			}
			
			if(isTutorialOn)
			{
				if(!TutorialSlide.enabled)
				StartCoroutine(FadeIn(TutorialSlide));
				
				if(!TutorialArrow.enabled)
				StartCoroutine(FadeIn(TutorialArrow));
				
				if(TutorialTrigger.enabled)
				StartCoroutine(FadeOut(TutorialTrigger));
				
				if(!arrowAnimating)
				StartCoroutine(AnimateArrow()); 
			}
		}
		else if(tutorialStep == 2)
		{
			tutorialText.guiTexture.texture = tutorialStep2;
			
			if(isTutorialOn)
			{
				if(TutorialArrow.enabled)
					StartCoroutine(FadeOut(TutorialArrow));
				if(TutorialSlide.enabled)
					StartCoroutine(FadeOut(TutorialSlide));
				if(TutorialTrigger.enabled)
					StartCoroutine(FadeOut(TutorialTrigger));
			}
		}
		else if(tutorialStep == 3)
		{
			tutorialText.guiTexture.texture = tutorialStep3;
			if(viewNormal)
			{
				TutorialTrigger.transform.position = new Vector3(0.1919f, 0.3226f, 1.0f);
			}
			else
			{
				TutorialTrigger.transform.position = new Vector3(0.608f, 0.3226f, 1.0f);
			}
			
			if(isTutorialOn)
			{
				if(!TutorialTrigger.enabled)
					StartCoroutine(FadeIn(TutorialTrigger));
				if(TutorialArrow.enabled)
					StartCoroutine(FadeOut(TutorialArrow));
				if(TutorialSlide.enabled)
					StartCoroutine(FadeOut(TutorialSlide));
			}
		}
		else if(tutorialStep == 4)
		{
			tutorialText.guiTexture.texture = tutorialStep4;
			
			if(isTutorialOn)
			{
				if(TutorialArrow.enabled)
					StartCoroutine(FadeOut(TutorialArrow));
				if(TutorialSlide.enabled)
					StartCoroutine(FadeOut(TutorialSlide));
				if(TutorialTrigger.enabled)
					StartCoroutine(FadeOut(TutorialTrigger));
			}
		}
		else if(tutorialStep == 5)
		{
			tutorialText.guiTexture.texture = tutorialStep5;
			
			if(isTutorialOn)
			{
				if(TutorialArrow.enabled)
					StartCoroutine(FadeOut(TutorialArrow));
				if(TutorialSlide.enabled)
					StartCoroutine(FadeOut(TutorialSlide));
				if(TutorialTrigger.enabled)
					StartCoroutine(FadeOut(TutorialTrigger));
			}
		}
	}
	
	/// <summary>
	/// Enables the GUI texture and raises its alpha from 0 by 0.025 per frame to 0.5, which takes
	/// 20 frames.
	/// </summary>
	public IEnumerator FadeIn (GUITexture fadeIn)
	{
		var a = 0.0f;
		var temp = fadeIn.color;
		temp.a = a;
		fadeIn.color = temp;
		fadeIn.guiTexture.enabled = true;
		
		var lerpedValue = 0.0f;
		
		while (lerpedValue < 0.5f)
		{
	        var alpha = lerpedValue;
			var temp2 = fadeIn.color;
			temp2.a = alpha;
			fadeIn.color = temp2;
			
			yield return null;
			
			lerpedValue += 0.025f;
		}
		
		a = 0.5f;
		var temp3 = fadeIn.color;
		temp3.a = a;
		fadeIn.color = temp3;
	}
	
	/// <summary>
	/// Lowers alpha from 0.5 by 0.025 per frame, disables the texture, then restores alpha to 0.5
	/// so a later enable shows it at that alpha.
	/// </summary>
	public IEnumerator FadeOut (GUITexture fadeOut)
	{
		var lerpedValue = 0.5f;
	
		while (lerpedValue > 0)
		{	
			var alpha = lerpedValue;
			var temp2 = fadeOut.color;
			temp2.a = alpha;
			fadeOut.color = temp2;
			
			yield return null;
			
			lerpedValue -= 0.025f;
		}
		
		fadeOut.guiTexture.enabled = false;
	
		var a = 0.5f;
		var temp = fadeOut.color;
		temp.a = a;
		fadeOut.color = temp;
	}
}
