/*
 * Drives an interactive rifle scene. Each frame, touch input goes either to hit-tested GUI buttons
 * or to raycast colliders, and each path changes shared state flags such as chambered, isOpen,
 * isBusy, isFiring, ammo and the menu flags. The firing, reload, slide, magazine and tutorial
 * coroutines all read those flags. Firing flows from a tap, a trigger-collider hit or a device
 * shake into FireGun, which picks a fire or lock-open animation, ejects a pooled shell and plays a
 * pooled shot sound, while the caller decrements ammo and UpdateClip refreshes the counter
 * texture. Dragging the slide past set thresholds chambers a round, and dragging the magazine down
 * detaches it so it falls, after which GetNewAmmo brings in a new magazine that must be dragged
 * into an insert window. Most timed steps multiply their waits by slowMoFactor so that slow motion
 * keeps their real-time length.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class M14Constructor : MonoBehaviour
{
	/// <summary>
	/// Screen position of the latest press, used by every Check method's GUITexture hit test.
	/// </summary>
	private Vector3 fingerPos;
	
	/// <summary>
	/// Stays false until the first release of a mouse button or touch; until then presses,
	/// releases, drags and the Escape and Menu keys are all ignored.
	/// </summary>
	public bool firstTouch;
	
	public GameObject gunBody;
	public GameObject gunFront;
	public GameObject gunBack;
	public GameObject slide;
	public GameObject trigger;
	public GameObject knife;
	
	public GameObject innerBarrel;
	public GameObject chamber;
	public GameObject chamberOtherSide;
	
	public GameObject newMuzzleFlash;
	
	public GameObject clipFull;
	
	public GameObject magazineCollider;
	public BoxCollider magazineBoxCollider;
	public GameObject otherColliders;
	public GameObject slideColliderControl;
	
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
	
	public GUITexture modificationGUI;
	public Texture2D modificationAttachedTexture;
	public Texture2D modificationDetachedTexture;
	
	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;

	public GUITexture TutorialArrow;
	public GUITexture TutorialTrigger;
	
	/// <summary>
	/// Current tutorial step, from 1 to 4; TutorialStep sets it and AnimateArrow keeps looping only
	/// while it stays 2 or 3.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public bool arrowAnimating;
	public float arrowDestination;
	
	public bool firstBulletFired;
	
	public Transform cameraTransform;
	
	public GUITexture clipIndicator;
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
	public AudioClip clipRelease;
	
	public bool triggerHeldDown;
	public bool autoFireHold;
	
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	
	public bool isSwiping;
	public bool isFiring;
	public bool isBusy;
	public bool userSliding;
	public bool triggerSliding;
	
	public bool chambered;
	public bool unlimitedAmmo;
	public bool regularThumbstick;
	public bool triggerPulledBack;
	
	public bool silenced;
	public bool knifeActive;
	public bool isOpen;
	public bool isReloading;
	public bool hasClip = true;
	public bool letGoSoundHasTriggered;
	public bool manualCloseBolt;
	public bool movingToOtherSide;
	
	public bool viewNormal = true;
	
	public float viewDifferentOffset;
	public float viewHeightJumpOffset;
	public bool zooming;
	public bool zoomedIn;
	public bool zoomedOut;
	
	public bool semiAutoFire = true;
	public bool isSlowMo;
	
	public bool slideOffsetCalc;
	
	public bool triggerOffsetCalc;
	
	public bool hammerSoundHasTriggered;
	
	public bool needsBump;
	/// <summary>
	/// Rounds left in the magazine, shown by UpdateClip for values 0 to 20; the round in the
	/// chamber is tracked apart by chambered.
	/// </summary>
	public int ammo = 20;
	public bool topLock;
	
	public int zoomDirection;
	public int zoomPivot;
	
	/// <summary>
	/// Counts releases. A press copies it into currentTapReference, and the automatic-fire chain
	/// continues only while the two still match, that is, while no release has happened since that
	/// press.
	/// </summary>
	public int triggerTapReference;
	public int currentTapReference;
	
	/// <summary>
	/// Selects which of the eight pooled shells or bullets is ejected next; it cycles 1 to 8 and is
	/// shared by EjectShell and EjectBullet.
	/// </summary>
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	public float slideOffset;
	public float slideCalc;
	public float slideReturnPosition;
	
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	
	/// <summary>
	/// Set to 1 in normal play and 0.25 in slow motion. Waits multiply by it and lerp rates divide
	/// by it, offsetting Time.timeScale: WaitForSeconds(0.016f * 0.25f) lasts about 0.016 real
	/// seconds when the time scale is 0.25.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration;
	
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	public float lastTime;
	public float topLockOffset;
	
	/// <summary>
	/// Seconds between shell spin frames; SlowMo sets it to 0.016, or to 0.01 in slow motion.
	/// </summary>
	public float animationFrameTime;
	
	public Vector3 originalCameraPosition;
	
	public bool ammoControlTouched;
	public float ammoControlOriginalPosition;
	public float ammoControlCurrentPosition;
	public bool ammoAttached = true;
	public float ammoControlOffset;
	public float ammoControlAdjustedOffset;
	public float ammoCrateReturnPosition;
	public bool ammoOnscreen = true;
	public bool newAmmoOnScreen;
	
	public Transform ammoTransform;
	/// <summary>
	/// Extra fall per frame for a released magazine. It grows by 0.015 each frame, so the drops are
	/// 0.05, 0.065, 0.08 and so on, and it resets to 0 once the magazine goes off screen.
	/// </summary>
	public float ammoAcceleration;
	
	public bool ammoNeedsGuiding;
	public Vector3 newAmmoReturnPosition;
	
	public float ammoControlOriginalPositionX;
	public float ammoControlCurrentPositionX;
	public float ammoControlOffsetX;
	
	public bool newAmmoTouchedOnce;
	
	public bool gettingAmmo;
	
//All Camera Movement Data
	public M14CameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	public float speed = 5.0f;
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
	/// Pooled sources for shot and shell sounds, used in turn; with N sources, a source is stopped
	/// and replayed only every N shots, so overlapping shots do not cut each other off until the
	/// ring wraps.
	/// </summary>
	public AudioSource[] soundMaker;
	public AudioSource[] shellSoundMaker;
	
	/// <summary>
	/// Next index into soundMaker; it wraps to 0 when it reaches the array length.
	/// </summary>
	private int soundEmitter = 0;
	private int shellSoundEmitter = 0;
	
	/// <summary>
	/// Ends the analytics session when the app pauses, with a 120000 ms continue window, and starts
	/// a session again on resume.
	/// </summary>
	public virtual void OnApplicationPause(bool paused)
	{
		bool pausedBoolean = true;
		
		if(paused == pausedBoolean)
		{
			FlurryAndroid.setContinueSessionMillis(120000);
			FlurryAndroid.onEndSession();
		}
		else
		{
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
		}
	}
	
	/// <summary>
	/// Forces landscape, caches the camera's start position, resets ammo and the slide and trigger
	/// flags, and hides the settings panel and its buttons. It restores the thumbstick direction
	/// from PlayerPrefs: a missing key reads as 0 and falls to the regular branch (1), and only a
	/// stored -1 selects inverted. It also resets Time.timeScale and slowMoFactor to 1 and starts
	/// with a round chambered.
	/// </summary>
	public virtual void Start()
	{
		FlurryAndroid.onPageView();
		FlurryAndroid.logEvent("Launched Gun - M14", false);
		
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.texture = fastMo2DTexture;
		ammo = 20;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// This coroutine fills slideReturnPosition and ammoTransform 0.2 s later; until then those
		// values are unset.
		StartCoroutine(cacheReturnPosition());
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		float thumbstickControlDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		if(thumbstickControlDirection == -1)
		{
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.texture = invertedControlTexture;
			regularThumbstick = false;
		}
		else
		{
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.texture = regularControlTexture;
			regularThumbstick = true;
		}
		Time.timeScale = 1;
		slowMoFactor = 1;
		
		chambered = true;
	}
	
	/// <summary>
	/// After 0.2 s, records the slide's resting x, takes the full magazine's transform as
	/// ammoTransform, parents the magazine collider to it, and stores its resting local y and the
	/// fixed local position where a new magazine appears. Slide dragging and magazine handling both
	/// measure against these values.
	/// </summary>
	public virtual IEnumerator cacheReturnPosition()
	{
		yield return new WaitForSeconds(0.2f);
		slideReturnPosition = slide.transform.position.x;
		ammoTransform = clipFull.transform;
		magazineCollider.transform.parent = ammoTransform;//To have the magazine collider move with the crate
		ammoCrateReturnPosition = ammoTransform.localPosition.y;
		newAmmoReturnPosition = new Vector3(-2.75f, -0.16f, -0.19f);
	}
	
	/// <summary>
	/// Shake detection. Each axis keeps a low-pass estimate that moves 10% toward the current
	/// reading each step, and the jolt is the length of the reading minus that estimate. A jolt of
	/// at least 2.2 counts as a shake, at most once per 0.5 s of game time: it fires a shot if the
	/// gun is idle and no bump is pending, or else performs the pending bump.
	/// </summary>
	public virtual void FixedUpdate()
	{
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * (1.0f - 0.1f);
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * (1.0f - 0.1f);
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * (1.0f - 0.1f);

		// Each delta subtracts its own axis's estimate.
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;

		// Example: with estimates at 0 on x, a reading of 3 on x first moves the x estimate to
		// 0.3, leaving a delta of 2.7 on that axis alone, which is enough for a shake.
		float myAccelerometer = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);

		if(myAccelerometer >= 2.2f && Time.time > lastTime + 0.5f)
		{
			if(!needsBump && !isFiring && !isBusy)
			{
				StartCoroutine(FireFromButton());
			}

			if(needsBump) //Bump Bolt
			{
				needsBump = false;
				StartCoroutine(Bump());
			}
			lastTime = Time.time;
		}
	}
	
	/// <summary>
	/// Each frame this eases the camera toward the position for the current view, lets a detached
	/// magazine fall, and handles the Escape and Menu keys. While the slide is dragged it applies
	/// the slide thresholds. It then dispatches presses, releases and holds: a press goes to the
	/// gameplay checks or to the settings or accessories checks, depending on which menu is open,
	/// and a hold starts SlideTouch again every frame.
	/// </summary>
	public virtual void Update()
	{
		bool aids = true;
		
		// The normal view targets originalCameraPosition plus the side offset and height jump, and
		// the zoomed-out flag adds 0.23 on x. Dividing by slowMoFactor keeps the easing rate the
		// same in real time at both time scales.
		if(!zoomedIn) //Regular View
		{
			if(!zoomedOut)
			{
				// The camera is left where it is while silenced or knifeActive is set.
				if(mainCamera.transform.position != originalCameraPosition + new Vector3(0,0,viewDifferentOffset)
				&& !silenced && !knifeActive)
				{
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				}
			}
			else
			{
				if(mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f,0,viewDifferentOffset))
				{
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				}
			}
		}
		else
		{	
			// When zoomed in, only z is eased, so the x shift that Zoom applied is kept.
			if(mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
			{
				float myCameraZPosition = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
				cameraTransform.position = new Vector3(cameraTransform.position.x,cameraTransform.position.y,myCameraZPosition);
			}
		}
		
		// A detached magazine falls unless the finger is holding it. Below local y -7 it counts as
		// off screen, and GetNewAmmo brings in a replacement.
		if(!ammoAttached && ammoOnscreen)
		{
			if(!ammoControlTouched)
			{
				ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x,ammoTransform.localPosition.y - (0.05f + ammoAcceleration), ammoTransform.localPosition.z);
				ammoAcceleration += 0.015f;
			}
			//Check and see if we haven't moved the ammo crate below the point where it's too far off the screen to see
			if(ammoTransform.localPosition.y < -7)
			{
				ammoOnscreen = false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration = 0;
			}
		}
		// A new magazine starts falling only after it has been touched once and then let go; below
		// -10 it is replaced again.
		if(newAmmoOnScreen && !ammoAttached)
		{	
			if(!ammoControlTouched && newAmmoTouchedOnce)
			{
				ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x,ammoTransform.localPosition.y - (0.05f + ammoAcceleration), ammoTransform.localPosition.z);
				ammoAcceleration += 0.015f;
			}
			//Check and see if we haven't moved the ammo crate below the point where it's too far off the screen to see
			if(ammoTransform.localPosition.y < -10)
			{
				newAmmoOnScreen = false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration = 0;
				newAmmoTouchedOnce = false;
			}
		}
		// Stores the scene name in PlayerPrefs and then loads the "Loading" scene. The time scale
		// is reset first because Time.timeScale persists across scene loads.
		if(Input.GetKeyUp(KeyCode.Escape) && firstTouch == true)
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		if(Input.GetKeyUp(KeyCode.Menu) && firstTouch == true)
		{	
			audio.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
		}
		
		// Slide thresholds, checked only during a slide drag. Pulling past -0.093 locks the slide
		// at -0.095 once per pull (guarded by hammerSoundHasTriggered) and ejects the chambered
		// round unless the gun is mid-fire; with an empty magazine, the magazine is also dropped.
		// Returning past -0.02 closes the bolt, sets manualCloseBolt so the release code does not
		// play the sound again, and chambers a round if any remain.
		if(userSliding == aids)
		{
			if(slideCalc < -0.093f && hammerSoundHasTriggered == false)
			{
				slide.transform.position = new Vector3(-0.095f,slide.transform.position.y,slide.transform.position.z);
				audio.PlayOneShot(pullBack);
				hammerSoundHasTriggered = true;
				letGoSoundHasTriggered = false;
				manualCloseBolt = false;
				
				// The tutorial goes to step 3 when rounds remain in the magazine, otherwise to
				// step 4.
				if(ammo > 0)
				{
					TutorialStep(3);
				}
				else
				{
					TutorialStep(4);
				}
				
				if(chambered == true && isFiring == false)
				{
					StartCoroutine(EjectBullet());
					if(ammo == 0 && hasClip == true)
					{
						gunBody.animation.Play("Eject");
						hasClip = false;
						chambered = false;
					}
				}
			}
			
			if(slideCalc > -0.02f
			&& hammerSoundHasTriggered == true && letGoSoundHasTriggered == false)
			{
				if(ammo == 0 && chambered == false)
				{
					TutorialStep(4);
				}
				else
				{
					TutorialStep(1);
				}
				isOpen = false;
				hammerSoundHasTriggered = false;
				letGoSoundHasTriggered = true;
				slide.transform.position = new Vector3(slideReturnPosition,slide.transform.position.y,slide.transform.position.z);
				audio.PlayOneShot(letGo);
				manualCloseBolt = true;

				// Chambering takes one round from the magazine: 20 in the magazine becomes 19 plus
				// one chambered.
				if(ammo > 0)
				{
					chambered = true;
					ammo -= 1;
					UpdateClip();
				}
			}
			// Any pull beyond -0.021 while on step 1 advances the tutorial to step 2.
			if(slideCalc < -0.021f
			&& tutorialStep == 1)
			{
				TutorialStep(2);
			}
		}
		
		// In the game view every gameplay check runs. CheckColliders is a coroutine because its
		// trigger path can wait. In the settings menu only the menu checks run, and which set runs
		// depends on whether the accessories tab is open.
		if(Input.GetMouseButtonDown(0) && firstTouch == true)
		{
			downX = (int) Input.mousePosition.x;
			downY = (int) Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			
			if(!isSettingsMenu)
			{
				CheckTutorial();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				StartCoroutine(CheckColliders());
				CheckOtherSide();
			}
			else
			{
				if(isAccessoriesMenu)
				{
					CheckModification();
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
		} 
		// On release, the tap counter is bumped so any pending automatic-fire chain stops,
		// AutoFireHold opens a 0.11 s window, and any slide or magazine drag is finished.
		if(Input.GetMouseButtonUp(0) && firstTouch == true)
		{	
			//Increment reference
			triggerTapReference += 1;
			
			triggerHeldDown = false;
			StartCoroutine(AutoFireHold());
		
			upX = (int) Input.mousePosition.x;
			upY = (int) Input.mousePosition.y;
			
			GUIFireButton.texture = fireButtonInactiveGUI;
		
			if(!isSettingsMenu)
			{
				if(userSliding == aids)
				{
					// Let-go volume scales with how far the slide was pulled: slideCalc -0.04
					// gives 0.04 / 0.08 = 0.5, and a pull of 0.08 or more gives full volume.
					float letGoVolume = -slideCalc;
					letGoVolume = Mathf.Clamp(letGoVolume, 0, 0.08f);
					letGoVolume = letGoVolume / 0.08f;
					userSliding = false;
					topLock = false;
					topLockOffset = 0;

					// Releasing after a full pull leaves the bolt locked open (isOpen). Touching
					// and releasing the slide again while it is open closes it and chambers a
					// round, unless the drag itself already closed the bolt.
					if(hammerSoundHasTriggered == true)
					if(isOpen == true && letGoSoundHasTriggered == false && manualCloseBolt == false)
					{
						if(ammo == 0 && chambered == false)
						{
							TutorialStep(4);
						}
						else
						{
							TutorialStep(1);
						}
						letGoSoundHasTriggered = true;
						isOpen = false;
						hammerSoundHasTriggered = false;
						slideOffsetCalc = false;
						slide.transform.position = new Vector3(slideReturnPosition,slide.transform.position.y,slide.transform.position.z);
						audio.PlayOneShot(letGo, letGoVolume);
						
						if(ammo > 0)
						{
							chambered = true;
							ammo -= 1;
							UpdateClip();
						}
					}
					else
					{
						isOpen = true;
						slideOffsetCalc = false;
					}
					else
					{
						// A pull that never reached the lock point springs back. The let-go sound
						// plays unless the drag already closed the bolt and played it.
						hammerSoundHasTriggered = false;
						if(manualCloseBolt == false)
						{
							audio.PlayOneShot(letGo, letGoVolume);
						}
						else
						{
							manualCloseBolt = false;
						}
						slideOffsetCalc = false;
						slide.transform.position = new Vector3(slideReturnPosition,slide.transform.position.y,slide.transform.position.z);
						isOpen = false;
						letGoSoundHasTriggered = true;
					}
				}
				
				triggerOffsetCalc = false;
				triggerPulledBack = false;
				
				// Restores the colliders that were turned off during a magazine drag and shrinks
				// the enlarged magazine collider back to its normal size; an attached magazine
				// also snaps back to its resting height.
				otherColliders.SetActiveRecursively(true);
				magazineCollider.active = true;
				
				if(ammoControlTouched)
				{
					if(ammoAttached)
					{
						ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x,ammoCrateReturnPosition,ammoTransform.localPosition.z);
					}
					magazineBoxCollider.size = new Vector3(0.09f,0.12f,0.05f);
				}

				ammoControlTouched = false;
			}
		} 
		else if(Input.GetMouseButtonUp(0))
		{
			firstTouch = true;
		}
		
		// SlideTouch is started again on every frame the finger is down, so each held frame does
		// one raycast.
		if(Input.GetMouseButton(0) && firstTouch == true)
		{
			mouseX = (int) Input.mousePosition.x;
			mouseY = (int) Input.mousePosition.y;
			if(!isSettingsMenu)
			{
				StartCoroutine(SlideTouch());
			}
		}
	}
	
	/// <summary>
	/// Ignored while a zoom is still animating; a zoom also turns off camera navigation on the
	/// camera script.
	/// </summary>
	public virtual void CheckZoom()
	{	
		if(GUIZoomButton.guiTexture.HitTest(fingerPos) && zooming == false)
		{
			StartCoroutine(Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Performs the same scene switch as the Escape key, reached from the settings menus.
	/// </summary>
	public virtual void CheckBackToGunSelection()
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
	/// Toggles between zoomed in (field of view 9.175) and zoomed out (18.25) over nine steps of
	/// about 0.016 s real time each. Zooming out steps through 9.175, 10.175 and so on up to
	/// 17.175, then sets 18.25. Zooming in steps from 18.2 down to 10.2 while easing the camera
	/// toward an x shift of -0.047945, then sets 9.175. The zooming flag blocks a second toggle
	/// until the animation is done, and zooming in turns the tutorial off first.
	/// </summary>
	public virtual IEnumerator Zoom()
	{
		if(zoomedIn)
		{
			zooming = true;
			zoomedIn = false;
			cameraControlScript.zoomedIn = false;
			
			GUIZoomButton.texture = zoomButtonInactiveGUI;
			
			// When leaving zoom, the touch pad's GUI is hidden, or flashed instead when silenced
			// or knifeActive is set.
			if(!silenced && !knifeActive)
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
			
			else
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			
			for(float i = 9.175f; i < 18; i += 1)
			{
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		}
		else
		{
			if(isTutorialOn)
			{
				ToggleTutorialObjects();
			}
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			
			GUIZoomButton.texture = zoomButtonActiveGUI;
			mainCamera.fieldOfView = 9.175f;
			for(float i = 18.2f; i > 10; i -= 1)
			{
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.047945f,0,viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}
	}
	
	public virtual void CheckSlowMo()
	{	
		if(slowMoGUI.guiTexture.HitTest(fingerPos))
		{
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Switches between full speed and quarter speed. Besides Time.timeScale, it sets slowMoFactor,
	/// the touch pad and muzzle flash slow-motion values, the audio pitch (0.75 in slow motion),
	/// the camera script's speed (2 versus 1) and the shell frame time, so all of these change
	/// together.
	/// </summary>
	public virtual void SlowMo()
	{		
		if(isSlowMo)
		{	
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.texture = fastMo2DTexture;
			audio.pitch = 1.0f;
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
		if(unlimitedAmmoGUI.guiTexture.HitTest(fingerPos))
		{
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Turning unlimited ammo on refills the magazine to 20 at once; turning it off keeps the
	/// current count.
	/// </summary>
	public virtual void LimitAmmo()
	{		
		if(unlimitedAmmo)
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
			ammo = 20;
			UpdateClip();
		}
	}
	
	public virtual void CheckThumbstick()
	{	
		if(thumbstickControlGUI.guiTexture.HitTest(fingerPos))
		{
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Flips the thumbstick direction between 1 and -1 and saves it in PlayerPrefs, where Start
	/// reads it next time.
	/// </summary>
	public virtual void SetThumbstick()
	{		
		if(regularThumbstick)
		{	
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1);
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.texture = invertedControlTexture;
		}
		else
		{	
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1);
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.texture = regularControlTexture;
		}
	}
	
	public virtual void CheckAccessories()
	{	
		if(GUIControlAccessoriesTab.guiTexture.HitTest(fingerPos))
		{
			ChooseAccessories();
			cameraControlScript.SetNavigate(false);
		}
	}

	/// <summary>
	/// Switches the open settings menu to the accessories tab: hides the settings panel and its
	/// three buttons and shows the accessories panel and the modification button. isSettingsMenu
	/// stays true, so presses keep going to the menu checks.
	/// </summary>
	public virtual void ChooseAccessories()
	{
		//Set UI Components
		isAccessoriesMenu = true;
		
		//Audio Feedback
		audio.PlayOneShot(menuSound2);
		
		//Toggle GUI Elements
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		
		accessoriesMenuGUI.enabled = true;
		modificationGUI.enabled = true;
	}
	
	public virtual void CheckModification()
	{	
		if(modificationGUI.guiTexture.HitTest(fingerPos))
		{
			ToggleModification();
		}
	}

	/// <summary>
	/// With semiAutoFire false, FireFromButton and the trigger collider start the ConstantFireTimer
	/// chain; the attached texture marks that state.
	/// </summary>
	public virtual void ToggleModification()
	{		
		if(semiAutoFire)
		{	
			semiAutoFire = false;
			modificationGUI.texture = modificationAttachedTexture;
			audio.PlayOneShot(menuSound1);
		}
		else
		{	
			semiAutoFire = true;
			modificationGUI.texture = modificationDetachedTexture;
			audio.PlayOneShot(menuSound2);
		}
	}
	
	/// <summary>
	/// Eases the camera toward its start position over 31 steps, each waiting about 0.016 s of real
	/// time.
	/// </summary>
	public virtual IEnumerator ReturnCamera()
	{
		for(int i = 1; i < 32; i += 1)
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
	}
	
	public virtual void CheckOtherSide()
	{	
		// Ignored while a side change is already running.
		if(otherSideGUI.guiTexture.HitTest(fingerPos) && movingToOtherSide == false)
		{
			StartCoroutine(ToggleOtherSide());
		}
	}

	/// <summary>
	/// Moves the view to the other side of the gun, or back, in two stages. It first sets an
	/// intermediate offset (z 1.72, height 0.175) that Update eases the camera toward, then waits
	/// 0.25 s of real time. It then swaps which gun parts render, turns the camera yaw to 180 or 0,
	/// moves the tutorial trigger marker and sets the final offset (3.4 or 0). movingToOtherSide
	/// blocks another toggle, and slide drags, during the move.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide()
	{
		movingToOtherSide = true;
		if(viewNormal == true)
		{
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			
			gunFront.renderer.enabled = false;
			gunBack.renderer.enabled = true;
			innerBarrel.renderer.enabled = false;
			chamber.renderer.enabled = false;
			chamberOtherSide.renderer.enabled = true;
			
			slide.renderer.enabled = false;
			
			TutorialTrigger.transform.position = new Vector3(0.5809f,0.4071f, -1);
			
			int target2Angle = 180;
			mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x,target2Angle,mainCamera.transform.localEulerAngles.z);
			// Running the current step again repositions the tutorial markers for the new side.
			if(isTutorialOn)
			{
				TutorialStep(tutorialStep);
			}
			
			viewDifferentOffset = 3.4f;
			viewHeightJumpOffset = 0;
		}
		else
		{
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			
			gunFront.renderer.enabled = true;
			gunBack.renderer.enabled = false;
			chamberOtherSide.renderer.enabled = false;
			chamber.renderer.enabled = true;
			
			slide.renderer.enabled = true;
			innerBarrel.renderer.enabled = true;
			
			TutorialTrigger.transform.position = new Vector3(0.2383f,0.4013f, -1);
			int target2Angle = 0;
			mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x,target2Angle,mainCamera.transform.localEulerAngles.z);
			if(isTutorialOn)
			{
				TutorialStep(tutorialStep);
			}
			
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
		}
		movingToOtherSide = false;
	}
//Menu and Settings Stuff
	public virtual void CheckSettings()
	{
		// From the game view, the settings button opens settings unless a toggle is still in
		// progress (isBusy). From the accessories tab, the settings tab sets backToSettings so
		// that ToggleSettings returns to the settings page instead of closing.
		if(isAccessoriesMenu == false)
		{
			if(GUISettingsButton.guiTexture.HitTest(fingerPos) && isSettingsMenu == false && isBusy == false)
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
	/// Chooses among four moves. From the accessories tab it closes the menu, or, with
	/// backToSettings set, returns to the settings page. From the settings page it closes, and from
	/// the game view it opens the settings page. isBusy stays set until the next frame, so
	/// CheckSettings cannot reopen the menu during the same press that closed it, and button fire
	/// and reload are held off.
	/// </summary>
	public virtual IEnumerator ToggleSettings()
	{
		isBusy = true;
		
		if(isSettingsMenu)
		{
			if(isAccessoriesMenu && backToSettings == false)
			{
				//Audio Feedback
				audio.PlayOneShot(menuSound1);
				
				//No Longer On Settings
				isSettingsMenu = false;
				isAccessoriesMenu = false;
				
				accessoriesMenuGUI.enabled = false;
				modificationGUI.enabled = false;
				
				//Continue On
				isSettingsMenu = false;
				
				//Close GUI Elements
				GUISettingsButton.texture = settingsButtonInactiveGUI;
				settingsMenuGUI.enabled = false;
				slowMoGUI.enabled = false;
				unlimitedAmmoGUI.enabled = false;
				thumbstickControlGUI.enabled = false;
				otherSideGUI.enabled = true;
				topMenuGUI.enabled = false;
			}
			else if(isAccessoriesMenu && backToSettings)
			{
				//Audio Feedback
				audio.PlayOneShot(menuSound2);
				
				//No Longer On Accessories
				isSettingsMenu = true;
				isAccessoriesMenu = false;
				
				modificationGUI.enabled = false;
				
				//Back To Regular Settings
				GUISettingsButton.texture = settingsButtonActiveGUI;
				settingsMenuGUI.enabled = true;
				accessoriesMenuGUI.enabled = false;
				slowMoGUI.enabled = true;
				unlimitedAmmoGUI.enabled = true;
				thumbstickControlGUI.enabled = true;
				otherSideGUI.enabled = false;
				topMenuGUI.enabled = true;

				
				backToSettings = false;
				
				if(isTutorialOn)
				{
					ToggleTutorialObjects();
				}
			}
			else
			{
				//Audio Feedback
				audio.PlayOneShot(menuSound1);
				
				//No Longer On Settings
				isSettingsMenu = false;
				
				//Close GUI Elements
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
			//Audio Feedback
			audio.PlayOneShot(menuSound2);
			
			//On Settings
			isSettingsMenu = true;
			isAccessoriesMenu = false;
			
			modificationGUI.enabled = false;
			
			//Open GUI Elements
			GUISettingsButton.texture = settingsButtonActiveGUI;
			settingsMenuGUI.enabled = true;
			accessoriesMenuGUI.enabled = false;
			slowMoGUI.enabled = true;
			unlimitedAmmoGUI.enabled = true;
			thumbstickControlGUI.enabled = true;
			otherSideGUI.enabled = false;
			topMenuGUI.enabled = true;
			
			// Opening the menu turns the tutorial off if it was on.
			if(isTutorialOn)
			{
				ToggleTutorialObjects();
			}
		}
	
		yield return null;
		isBusy = false;
	}

	public virtual void CheckCloseSettings()
	{	
		// Any press outside both the settings panel and the select-gun button closes the menu.
		if(settingsMenuGUI.guiTexture.HitTest(fingerPos) == false && isSettingsMenu == true && GUIControlSelectGun.guiTexture.HitTest(fingerPos) == false)
		{
			StartCoroutine(ToggleSettings());
		}
	}
//Tutorial Stuff
	public virtual void CheckTutorial()
	{	
		if(GUITutorialButton.guiTexture.HitTest(fingerPos))
		{
			ToggleTutorialObjects();
		}
	}
	
	/// <summary>
	/// Turning the tutorial on first leaves slow motion and zoom, then shows the current step.
	/// Turning it off hides the text and arrow and fades out the trigger marker if it is showing.
	/// </summary>
	public virtual void ToggleTutorialObjects()
	{
		if(!isTutorialOn)
		{
			if(isSlowMo == true)
			{
				SlowMo();
			}
			GUITutorialButton.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.enabled = true;
			if(zoomedIn == true)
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
			if(TutorialTrigger.enabled == true)
			{
				StartCoroutine(FadeOut(TutorialTrigger));
			}
		}
	}
	
	/// <summary>
	/// For steps 2 and 3, eases the arrow's x toward arrowDestination about every 0.016 s until the
	/// step changes or the tutorial is turned off. TutorialStep sets the arrow's start position and
	/// destination before starting this.
	/// </summary>
	public virtual IEnumerator AnimateArrow()
	{
		TutorialArrow.enabled = true;
		Transform arrowTransform = null;
		arrowTransform = TutorialArrow.transform;
		if(tutorialStep == 2)
		{	
			while(tutorialStep == 2 && isTutorialOn == true)
			{
				float myArrowMove = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
				Vector3 myArrowPosition = arrowTransform.position;
				myArrowPosition.x = myArrowMove;
				arrowTransform.position = myArrowPosition;
				yield return new WaitForSeconds(0.016f);
			}
		}
		if(tutorialStep == 3)
		{	
			while(tutorialStep == 3 && isTutorialOn == true)
			{
				float myArrowMove = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
				Vector3 myArrowPosition = arrowTransform.position;
				myArrowPosition.x = myArrowMove;
				arrowTransform.position = myArrowPosition;
				yield return new WaitForSeconds(0.016f);
			}
		}
	}
	
	/// <summary>
	/// Holding the fire button sets triggerHeldDown for automatic fire. The tap reference is
	/// captured only when this press comes more than 0.11 s after the last release. A quicker press
	/// keeps an old reference that no longer matches, so no automatic-fire chain continues for it.
	/// </summary>
	public virtual void CheckFireButton()
	{
		if(GUIFireButton.guiTexture.HitTest(fingerPos))
		{	
			if(autoFireHold == false)
			{
				currentTapReference = triggerTapReference;
			}
			triggerHeldDown = true;
			if(isBusy == false && isFiring == false)
			{
				StartCoroutine(FireFromButton());	
			}
		}
	}
	
	/// <summary>
	/// Marks the 0.11 s that follow each release.
	/// </summary>
	public virtual IEnumerator AutoFireHold()
	{
		autoFireHold = true;
		yield return new WaitForSeconds(0.11f);
		autoFireHold = false;
	}
	
	/// <summary>
	/// Fires one shot when the bolt is closed and the gun is not busy, or plays an empty click when
	/// nothing is chambered. After FireGun, an already empty magazine means the fired round was the
	/// last, so the gun stays unchambered and waits 0.175 s; otherwise one round moves from the
	/// magazine into the chamber. Example: a magazine holding 1 round fires and drops to 0 while
	/// still chambered, and the next shot locks the bolt open. In automatic mode this also starts
	/// the 0.08 s refire chain and holds isFiring for 0.2 s.
	/// </summary>
	public virtual IEnumerator FireFromButton()
	{	
		if(isBusy == false && isOpen == false)
		{
			if(chambered)
			{
				FireGun();
				if (semiAutoFire == false)
				{
					StartCoroutine(ConstantFireTimer());
				}
				
				if (ammo == 0) {
					chambered = false;
					yield return new WaitForSeconds(0.175f);
				}
				
				if (ammo > 0)
				{
					ammo -= 1;
					UpdateClip();
				}
				
				// With unlimited ammo and a pending bump, the gun stays unchambered until the bump
				// happens.
				if (unlimitedAmmo && needsBump)
				{
					chambered = false;
				}
				
				if (semiAutoFire == false)
				{
					StartCoroutine(triggerHold());
				}
				
			}
			else
			{
				audio.PlayOneShot(emptyClick);
			}
			GUIFireButton.texture = fireButtonActiveGUI;
		}
	}
	
	/// <summary>
	/// After 0.08 s, fires again only if no release has happened since the press that started the
	/// chain. CheckAutoFire starts the timer again, so a held trigger fires about every 0.08 s of
	/// game time until release or until nothing is chambered.
	/// </summary>
	public virtual IEnumerator ConstantFireTimer()
	{
		yield return new WaitForSeconds(0.08f);
		if(triggerTapReference == currentTapReference)
		CheckAutoFire();
	}
	
	public virtual void CheckAutoFire()
	{	
		if(triggerHeldDown == true)
		{	
			if(chambered)
			{
				FireGun();
				StartCoroutine(ConstantFireTimer());
				if(ammo == 0)
				{	
					chambered = false;
				}
				if(ammo > 0)
				{
					ammo -= 1;
					UpdateClip();
				}
				if(unlimitedAmmo == true && needsBump == true)
				{
					chambered = false;
				}
			}
			else
			{
				audio.PlayOneShot(emptyClick);
			}
		}
	}

	/// <summary>
	/// A pending bump takes priority over a reload; otherwise a reload starts unless one is already
	/// running.
	/// </summary>
	public virtual void CheckReloadButton()
	{	
		if(GUIControlReload.guiTexture.HitTest(fingerPos))
		{
			if(needsBump == false)
			{	
				cameraControlScript.SetNavigate(false);
				if(isReloading == false)
				{
					StartCoroutine(Reload());
				}
			}
			else
			{
				needsBump = false;
				StartCoroutine(Bump());
			}
		}
	}
	
	/// <summary>
	/// Full reload. It opens the bolt if closed (0.8 s), then, if the gun is neither busy nor
	/// firing, empties the count and plays the magazine-out animation (skipped when a new magazine
	/// is already on screen) and the magazine-in animation. It then resets every magazine flag to
	/// attached, sets 20 rounds, chambers a round and closes the bolt. With the bolt closed and the
	/// old magazine in place this takes 0.8 + 0.8 + 0.55 + 0.7 + 0.05 = 2.9 s of game time, since
	/// these waits are not scaled by slowMoFactor. The tutorial returns to step 1 in every case.
	/// </summary>
	public virtual IEnumerator Reload()
	{
		gettingAmmo = true;
		isReloading = true;
		
		if(isOpen == false)
		{
			gunBody.animation.Play("Open");
			audio.PlayOneShot(pullBack);
			yield return new WaitForSeconds(0.8f);
		}
		
		if(isBusy == false && isFiring == false)
		{
			isBusy = true;
			ammo = 0;
			UpdateClip();
			if(newAmmoOnScreen == true)
			{
				
			}
			else
			{
				gunBody.animation.Rewind("ClipOut");
				gunBody.animation.Play("ClipOut");
				audio.PlayOneShot(reload1);
				yield return new WaitForSeconds(0.8f);
			}
			gunBody.animation.Rewind("ClipIn");
			gunBody.animation.Play("ClipIn");
			yield return new WaitForSeconds(0.55f);
			audio.PlayOneShot(reload2);
			newAmmoOnScreen = false;
			ammoOnscreen = true;
			ammoNeedsGuiding = false;
			newAmmoTouchedOnce = false;
			ammoAttached = true;
			clipFull.active = true;
			isBusy = false;
			ammo = 20;
			UpdateClip();
			chambered = true;
			
			yield return new WaitForSeconds(0.7f);
			
			gunBody.animation.Play("Close");
			yield return new WaitForSeconds(0.05f);
			audio.PlayOneShot(letGo);
			ammo = 20;
			UpdateClip();
			isOpen = false;
		}
		isReloading = false;
		gettingAmmo = false;
		TutorialStep(1);
	}
	
	/// <summary>
	/// After 1 s, brings in a new magazine with the animation that matches the open or closed bolt.
	/// After another 0.5 s it marks the magazine as on screen, so Update and SlideTouch treat it as
	/// the one to guide in.
	/// </summary>
	public virtual IEnumerator GetNewAmmo()
	{
		gettingAmmo = true;
		audio.PlayOneShot(reload3);
		clipIndicator.enabled = true;
		yield return new WaitForSeconds(1);
		if(isOpen == true)
		{
			gunBody.animation.Play("ClipAppear");
		}
		else
		{
			gunBody.animation.Play("ClipAppearClosed");
		}
		yield return new WaitForSeconds(0.5f);
		newAmmoOnScreen = true;
		ammoNeedsGuiding = true;
		gettingAmmo = false;
	}
	
	/// <summary>
	/// Refills the magazine to 20 and plays the bump animation, using the top-lock variant when
	/// topLock is set.
	/// </summary>
	public virtual IEnumerator Bump()
	{
		ammo = 20;
		UpdateClip();
		audio.PlayOneShot(reload3);
		if(!topLock)
		{
			gunBody.animation.Rewind("Bump");
			gunBody.animation.Play("Bump");
			yield return new WaitForSeconds(0.3f);
		}
		else
		{
			gunBody.animation.Rewind("BumpToplock");
			gunBody.animation.Play("BumpToplock");
			yield return new WaitForSeconds(0.3f);
		}
	}
	
	/// <summary>
	/// Raycasts up to 5 units from the press point. A hit on "TriggerControl" fires with the same
	/// rules as FireFromButton, with isFiring checked before the raycast.
	/// </summary>
	public virtual IEnumerator CheckColliders()
	{
		if(!isFiring)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();
			if(Physics.Raycast(ray, out hit, 5))
			{
			    if(hit.collider.name == "TriggerControl")
			    {
			    	triggerHeldDown = true;
					cameraControlScript.SetNavigate(false);
					if(autoFireHold == false)
					{
						currentTapReference = triggerTapReference;
					}
					if(isBusy == false && isOpen == false)
					{
						if(chambered)
						{
							FireGun();
							if (semiAutoFire == false)
							{
								StartCoroutine(ConstantFireTimer());
							}
							
							if (ammo == 0) {
								chambered = false;
								yield return new WaitForSeconds(0.175f);
							}
							
							if (ammo > 0)
							{
								ammo -= 1;
								UpdateClip();
							}
							
							if (unlimitedAmmo && needsBump)
							{
								chambered = false;
							}
							
							if (semiAutoFire == false)
							{
								StartCoroutine(triggerHold());
							}
						}
						else
						{
							audio.PlayOneShot(emptyClick);
						}		
					}
			    }
			}
		}
	}
	
	/// <summary>
	/// Plays the shot effects only; callers adjust the counts. An empty magazine at this point
	/// means the chambered round is the last one, so the lock-open animation plays and the bolt is
	/// marked open. During the tutorial, the first shot fades out the trigger marker.
	/// </summary>
	public virtual void FireGun()
	{
		if(isTutorialOn && firstBulletFired == false)
		{
			firstBulletFired = true;
			if(TutorialTrigger.enabled == true)
			{
				StartCoroutine(FadeOut(TutorialTrigger));
			}
		}
		if(ammo == 0)
		{
			gunBody.animation.Play("FireTopLock");
			isOpen = true;
			TutorialStep(4);
		}
		else
		{
			gunBody.animation.Rewind("Fire");
			gunBody.animation.Play("Fire");
		}
		StartCoroutine(EjectShell());
		Flash();
	}
	
	/// <summary>
	/// Takes the next pooled shell, replays its eject animation, spins its texture at a randomly
	/// chosen speed, and advances the pool index.
	/// </summary>
	public virtual IEnumerator EjectShell()
	{
		GameObject ejectedShell = null;
		switch(ejectShellReference)
		{
			case(1):
			{	
				ejectedShell = shell1;
				break;
			}
			case(2):
			{	
				ejectedShell = shell2;
				break;
			}
			case(3):
			{	
				ejectedShell = shell3;
				break;
			}
			case(4):
			{	
				ejectedShell = shell4;
				break;
			}
			case(5):
			{	
				ejectedShell = shell5;
				break;
			}
			case(6):
			{	
				ejectedShell = shell6;
				break;
			}
			case(7):
			{	
				ejectedShell = shell7;
				break;
			}
			case(8):
			{	
				ejectedShell = shell8;
				break;
			}
		}
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		
		int randomShellSpeed = Random.Range(0,2);
		if(randomShellSpeed == 0)
		{
			StartCoroutine(ShellSpinSlow(ejectedShell));
		}
		else
		{
			StartCoroutine(ShellSpinFast(ejectedShell));
		}

		// ejectShellReference / 10 is integer division, so for values 1 to 8 it adds 0 and the
		// wait is 0.6 s.
		float waitTime = 0.6f + ejectShellReference / 10;
		
		// Maps 1 to 2 through 7 to 8, and 8 % 8 = 0 back to 1, so the eight pooled objects are
		// reused in order.
		ejectShellReference = ejectShellReference % 8;
		ejectShellReference += 1;
		yield return new WaitForSeconds(waitTime);
		
		// Plays the shell sound on the next source in the shell ring after the shell has had time
		// to land.
		shellSoundMaker[shellSoundEmitter].Stop();
		shellSoundMaker[shellSoundEmitter].Play();
		shellSoundEmitter += 1;
		if(shellSoundEmitter == shellSoundMaker.Length)
		{
			shellSoundEmitter = 0;
		}
	}
	
	/// <summary>
	/// Steps the shell's texture offset across a sprite sheet: seven columns 0.125 apart, each with
	/// four rows 0.0625 apart. The first pass covers rows 0 to -0.1875 and the second covers -0.25
	/// to -0.4375, giving 56 frames of animationFrameTime each after a 0.02 s delay.
	/// </summary>
	public virtual IEnumerator ShellSpinSlow(GameObject shell)
	{
		yield return new WaitForSeconds(0.02f);
		for(float i = 1; i < 8; i+=1)
		{
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, 0));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, -0.0625f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, -0.125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, -0.1875f));
			yield return new WaitForSeconds(animationFrameTime);
		}
		
		for(float i = 1; i < 8; i+=1)
		{
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, -0.25f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, -0.3125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, -0.375f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, -0.4375f));
			yield return new WaitForSeconds(animationFrameTime);
		}
	}
	
	/// <summary>
	/// Uses every other row, 0.125 apart, and runs through the sheet twice, which is also 56
	/// frames, with no start delay.
	/// </summary>
	public virtual IEnumerator ShellSpinFast(GameObject shell)
	{
		for(int p = 0; p < 2; p+=1)
		{
			for(float i = 1; i < 8; i+=1)
			{
				shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, 0));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
			for(float i = 1; i < 8; i+=1)
			{
				shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, -0.25f));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, -0.375f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}
	
	/// <summary>
	/// Picks the counter texture for counts 0 to 20; any other value leaves the texture unchanged.
	/// With unlimited ammo, reaching 1 resets the count to 21 while still showing the 1 texture, so
	/// the next shot takes it to 20 and the count never reaches 0.
	/// </summary>
	public virtual void UpdateClip()
	{
		int currentAmmo = ammo;
		if(currentAmmo == 0){clipIndicator.texture = ammo0;}
		if(currentAmmo == 1)
		{
			clipIndicator.texture = ammo1;
			if(unlimitedAmmo)
			{
				ammo = 21;
			}
		}
		if(currentAmmo == 2){clipIndicator.texture = ammo2;}
		if(currentAmmo == 3){clipIndicator.texture = ammo3;}
		if(currentAmmo == 4){clipIndicator.texture = ammo4;}
		if(currentAmmo == 5){clipIndicator.texture = ammo5;}
		if(currentAmmo == 6){clipIndicator.texture = ammo6;}
		if(currentAmmo == 7){clipIndicator.texture = ammo7;}
		if(currentAmmo == 8){clipIndicator.texture = ammo8;}
		if(currentAmmo == 9){clipIndicator.texture = ammo9;}
		if(currentAmmo == 10){clipIndicator.texture = ammo10;}
		if(currentAmmo == 11){clipIndicator.texture = ammo11;}
		if(currentAmmo == 12){clipIndicator.texture = ammo12;}
		if(currentAmmo == 13){clipIndicator.texture = ammo13;}
		if(currentAmmo == 14){clipIndicator.texture = ammo14;}
		if(currentAmmo == 15){clipIndicator.texture = ammo15;}
		if(currentAmmo == 16){clipIndicator.texture = ammo16;}
		if(currentAmmo == 17){clipIndicator.texture = ammo17;}
		if(currentAmmo == 18){clipIndicator.texture = ammo18;}
		if(currentAmmo == 19){clipIndicator.texture = ammo19;}
		if(currentAmmo == 20){clipIndicator.texture = ammo20;}
	}

	/// <summary>
	/// A silenced shot only plays the silenced sound. Otherwise the muzzle flash is shown, its
	/// animation is restarted, and the next pooled shot source is stopped and played again.
	/// </summary>
	public virtual void Flash()
	{
		if(silenced)
		{
			audio.PlayOneShot(silencedGunShot);
		}
		else
		{
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			
			soundMaker[soundEmitter].Stop();
			
			soundMaker[soundEmitter].Play();
			
			soundEmitter += 1;
			
			if(soundEmitter == soundMaker.Length)
			{
				soundEmitter = 0;
			}
		}
	}
	
	/// <summary>
	/// Works like EjectShell, but uses the pooled bullets for a live round pulled from the chamber
	/// and plays the full-round sound after the wait. It shares ejectShellReference with
	/// EjectShell.
	/// </summary>
	public virtual IEnumerator EjectBullet()
	{
		GameObject ejectedShell = null;
		switch(ejectShellReference)
		{
			case(1):
			{	
				ejectedShell = bullet1;
				break;
			}
			case(2):
			{	
				ejectedShell = bullet2;
				break;
			}
			case(3):
			{	
				ejectedShell = bullet3;
				break;
			}
			case(4):
			{	
				ejectedShell = bullet4;
				break;
			}
			case(5):
			{	
				ejectedShell = bullet5;
				break;
			}
			case(6):
			{	
				ejectedShell = bullet6;
				break;
			}
			case(7):
			{	
				ejectedShell = bullet7;
				break;
			}
			case(8):
			{	
				ejectedShell = bullet8;
				break;
			}
		}
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		
		int randomShellSpeed = Random.Range(0,2);
		if(randomShellSpeed == 0)
		{
			StartCoroutine(ShellSpinSlow(ejectedShell));
		}
		else
		{
			StartCoroutine(ShellSpinFast(ejectedShell));
		}
		
		float waitTime = 0.6f + ejectShellReference / 10;
		
		ejectShellReference = ejectShellReference % 8;
		ejectShellReference += 1;
		yield return new WaitForSeconds(waitTime);
		audio.PlayOneShot(shellFull);
	}
	
	/// <summary>
	/// While isFiring is set for 0.2 s, new button shots, trigger-collider shots, shake fire, the
	/// reload sequence and the slide's round ejection are all held off.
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
	/// Raycasts on each held frame. A hit on "SlideControl" drags the slide along x: the first hit
	/// of a drag records the grab point, moved 0.095 further when the bolt is open so the drag
	/// starts from the locked position. Later hits give slideCalc = slideReturnPosition + hit.x -
	/// slideOffset, and the slide only moves while that value lies between -0.095 and its rest
	/// position. A hit on "MagazineControl", or any hit once a magazine drag has started, moves the
	/// magazine instead.
	/// </summary>
	public virtual IEnumerator SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = new RaycastHit();
		if(Physics.Raycast(ray, out hit, 5))
		{	
			if(hit.collider.name == "SlideControl" && movingToOtherSide == false)
			{	
				cameraControlScript.SetNavigate(false);
				if(slideOffsetCalc == false)
				{	
					slideOffset = hit.point.x;
					if(isOpen == true)
					slideOffset = slideOffset + 0.095f;
					slideOffsetCalc = true;
				}
				// Example: with the bolt closed, a grab at x 1.00 and the finger now at 0.90 give
				// slideCalc = slideReturnPosition - 0.10.
				slideCalc = slideReturnPosition + hit.point.x - slideOffset;
				if(slideCalc > -0.095f && slideCalc < slideReturnPosition)
				slide.transform.position = new Vector3(slideCalc,slide.transform.position.y,slide.transform.position.z);
				userSliding = true;
			}
			if((hit.collider.name == "MagazineControl" || ammoControlTouched))
			{
				// On the first frame of a magazine drag, records the start point, disables the
				// other colliders and enlarges the magazine collider so the raycast keeps hitting
				// it; Update's release handling undoes both.
				if(ammoControlTouched == false)
				{
					ammoControlTouched = true;
					ammoControlOriginalPosition = hit.point.y;
					ammoControlOriginalPositionX = hit.point.x;
					otherColliders.SetActiveRecursively(false);
					if(newAmmoOnScreen == true)
					{
						newAmmoTouchedOnce = true;
					}
					magazineBoxCollider.size = new Vector3(0.3f,0.3f,0.05f);
				}
				ammoControlCurrentPosition = hit.point.y;
				ammoControlCurrentPositionX = hit.point.x;
				// Offsets are ten times the finger movement, with x mirrored: a finger moved 0.02
				// down gives an offset of -0.2.
				ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10;
				ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX) * -10;

				if(ammoAttached)
				{
					if (ammoControlOffset <= 0)
					{
						ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x,ammoCrateReturnPosition + ammoControlOffset,ammoTransform.localPosition.z);
					}
					// Below -0.25 (a finger moved 0.025 down), the magazine detaches and the count
					// drops to 0; Update then lets it fall.
					if(ammoControlOffset < -0.25f && ammoAttached == true)
					{
						ammoAttached = false;
						ammo = 0;
						audio.PlayOneShot(reload1);
					}
				}
				else
				{ 
					if(ammoOnscreen == true)
					{
						ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x,ammoCrateReturnPosition + ammoControlOffset,ammoTransform.localPosition.z);
					}
					//This is for checking if the player let it go at any time and has the magazine close enough to the gun...
					if(newAmmoOnScreen == true)
					{	
						// The new magazine follows the finger from its spawn point and tilts ten
						// degrees per unit of x away from -1.8; at the spawn x of -2.75 the tilt
						// is -9.5 degrees.
						ammoTransform.localPosition = newAmmoReturnPosition + new Vector3(ammoControlOffsetX,ammoControlOffset,0);
						float angleRelativeToControl = (ammoTransform.localPosition.x + 1.8f) * 10;
						ammoTransform.localEulerAngles = new Vector3(ammoTransform.localEulerAngles.x,ammoTransform.localEulerAngles.y,angleRelativeToControl);
						Vector3 ammoPosition = ammoTransform.localPosition;
						
						// Inside this window the magazine is inserted: the insert animation
						// matching the bolt plays, the count becomes 20, and all magazine flags
						// return to attached. After 0.5 s the tutorial moves to step 3 if the bolt
						// is open, otherwise to step 1.
						if(ammoPosition.x > -2.09f && ammoPosition.x < -1.5f && ammoPosition.y < 0.15f && ammoPosition.y > -0.09f
						&& ammoAttached == false)
						{
							audio.PlayOneShot(reload2);
							if(isOpen == true)
							{
								gunBody.animation.Play("InsertClip");	
							}
							else
							{
								gunBody.animation.Play("InsertClipClosed");
							}
							ammo = 20;
							UpdateClip();
							
							ammoAttached = true;
							ammoOnscreen = true;
							newAmmoOnScreen = false;
							ammoNeedsGuiding = false;
							newAmmoTouchedOnce = false;
							ammoAttached = true;
							
							yield return new WaitForSeconds(0.5f);
							if(isOpen == true)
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
			}
		}
	}
	
	/// <summary>
	/// Sets the step and updates the text texture, the marker positions (normalized screen
	/// coordinates, which differ by view side) and the arrow. Step 1 shows the trigger marker and
	/// hides the arrow. Steps 2 and 3 set the arrow's start x, x scale and destination, then start
	/// AnimateArrow. Step 4 fades out the arrow and the marker. The texture and positions change
	/// even when the tutorial is off, but the marker fade-in and the arrow animation start only
	/// while it is on.
	/// </summary>
	public virtual void TutorialStep(int newStep)
	{
		tutorialStep = newStep;
		switch(tutorialStep)
		{
			case(1):
			{
				tutorialText.texture = tutorialStep1;
				if(viewNormal == true)
				TutorialTrigger.transform.position = new Vector3(0.3277f,0.4696f, -1);
				else
				TutorialTrigger.transform.position = new Vector3(0.665f,0.4649f, -1);
				if(TutorialTrigger.enabled == false && isTutorialOn == true)
				{
					StartCoroutine(FadeIn(TutorialTrigger));
				}
				TutorialArrow.enabled = false;
				// Re-arms the first-shot check in FireGun.
				firstBulletFired = false;
				break;
			}
			case(2):
			{
				tutorialText.texture = tutorialStep2;
				if(viewNormal == true)
				{
					TutorialArrow.transform.position = new Vector3(0.3705f,TutorialArrow.transform.position.y,TutorialArrow.transform.position.z);
					TutorialArrow.transform.localScale = new Vector3(0,TutorialArrow.transform.localScale.y,TutorialArrow.transform.localScale.z);
					arrowDestination = 0.208f;
				}
				else
				{
					TutorialArrow.transform.position = new Vector3(0.5664f,TutorialArrow.transform.position.y,TutorialArrow.transform.position.z);
					TutorialArrow.transform.localScale = new Vector3(-0.2f,TutorialArrow.transform.localScale.y,TutorialArrow.transform.localScale.z);
					arrowDestination = 0.68f;
				}
				if(isTutorialOn == true)
				{
					StartCoroutine(AnimateArrow());
					if(TutorialTrigger.enabled == true)
					{
						StartCoroutine(FadeOut(TutorialTrigger));
					}
				}
				break;
			}
			case(3):
			{
				tutorialText.texture = tutorialStep3;
				if(viewNormal == true)
				{
					TutorialArrow.transform.position = new Vector3(0.2f,TutorialArrow.transform.position.y,TutorialArrow.transform.position.z);
					TutorialArrow.transform.localScale = new Vector3(-0.2f,TutorialArrow.transform.localScale.y,TutorialArrow.transform.localScale.z);
					arrowDestination = 0.4f;
				}
				else
				{
					TutorialArrow.transform.position = new Vector3(0.68f,TutorialArrow.transform.position.y,TutorialArrow.transform.position.z);
					TutorialArrow.transform.localScale = new Vector3(0,TutorialArrow.transform.localScale.y,TutorialArrow.transform.localScale.z);
					arrowDestination = 0.5f;
				}
				if(isTutorialOn == true)
				{
					StartCoroutine(AnimateArrow());
					if(TutorialTrigger.enabled == true)
					{
						StartCoroutine(FadeOut(TutorialTrigger));
					}
				}
				break;
			}
			case(4):
			{
				tutorialText.texture = tutorialStep4;
				if(TutorialArrow.enabled == true)
				{
					StartCoroutine(FadeOut(TutorialArrow));
				}
				if(isTutorialOn == true && TutorialTrigger.enabled == true)
				{
					StartCoroutine(FadeOut(TutorialTrigger));
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Starts at alpha 0 and raises it by 0.025 per frame for about 20 frames, then sets it to 0.5.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn)
	{
		Color myFadeInAlpha = fadeIn.color;
		float a = 0;
		myFadeInAlpha.a = a;
		fadeIn.color = myFadeInAlpha;
		fadeIn.enabled = true;
		
		for(float f = 0.0f; f < 0.5f; f += 0.025f)
		{
			float myFadeInAlphaChange = f;
			myFadeInAlpha = fadeIn.color;
			myFadeInAlpha.a = myFadeInAlphaChange;
			fadeIn.color = myFadeInAlpha;
			yield return null;
		}
		float myFinalFadeIn = 0.5f;
		myFadeInAlpha = fadeIn.color;
		myFadeInAlpha.a = myFinalFadeIn;
		fadeIn.color = myFadeInAlpha;
	}
	
	/// <summary>
	/// Lowers alpha from 0.5 by 0.025 per frame for about 20 frames, disables the texture, then
	/// sets alpha back to 0.5, so a later plain enable shows it at the tutorial's normal strength.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut)
	{
		for(float f = 0.5f; f > 0.0f; f -= 0.025f)
		{
			float myFadeOutAlphaChange = f;
			Color myFadeOutAlpha = fadeOut.color;
			myFadeOutAlpha.a = myFadeOutAlphaChange;
			fadeOut.color = myFadeOutAlpha;
			yield return null;
		}
		fadeOut.enabled = false;
		float myFinalFadeOut = 0.5f;
		Color myFinalFadeOutColor = fadeOut.color;
		myFinalFadeOutColor.a = myFinalFadeOut;
		fadeOut.color = myFinalFadeOutColor;
	}
	
	/// <summary>
	/// Looks up the camera control script on the main camera and the muzzle animation script on the
	/// flash object, then hides the flash; Flash and SlowMo both rely on these references.
	/// </summary>
	public virtual void Main()
	{
		cameraControlScript = mainCamera.GetComponent(typeof(M14CameraControl)) as M14CameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		
		newMuzzleFlash.active = false;
	}
}
