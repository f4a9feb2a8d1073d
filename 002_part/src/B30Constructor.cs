/*
 * Runs a touch-driven mounted-gun scene in Unity. Each frame, Update reads the mouse or touch and
 * sends a press either to GUITexture hit tests or to physics raycasts against colliders found by
 * name, and it eases the camera and gun tilt back toward rest. A shot can start from
 * FireFromButton, from CheckColliders or from a shake in FixedUpdate. Every path is gated by the
 * shared flags isBusy, isFiring, chambered and lidOpen, and each shot starts coroutines for
 * animation, shell ejection, ammo-chain texture steps and sound. Settings, accessories and an
 * eight-step tutorial are driven by flags that Update reads to choose which checks run. Start
 * dereferences cameraControlScript, so it must already be assigned, either in the inspector or by
 * Main.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class B30Constructor : MonoBehaviour {
	/// <summary>
	/// Stays false until the first mouse or touch release. The key handlers, press handling and
	/// hold handling in Update all require it, so that first release only arms input.
	/// </summary>
	public bool firstTouch;
	/// <summary>
	/// Screen position captured on the press frame. Every Check* hit test reads it, so they test
	/// where the touch began, not where the finger is now.
	/// </summary>
	private Vector3 fingerPos;
	public GameObject gunBody;
	public GameObject slide;
	public GameObject knife;
	public GameObject innerBarrel;
	public GameObject chamberHandle;
	public GameObject gunBack;
	public GameObject gunFront;
	public GameObject backCradle;
	public GameObject backCradleOtherSide;
	public GameObject waterBarrel;
	public GameObject waterBarrelOtherSide;
	public GameObject airBarrel;
	public GameObject airBarrelOtherSide;
	public GameObject waterCan;
	public GameObject waterCanOtherSide;
	public GameObject tripod;
	public GameObject tripodOtherSide;
	public GameObject dangleChain;
	public GameObject airSights;
	public GameObject airSightsOtherSide;
	public GameObject waterSights;
	public GameObject waterSightsOtherSide;
	public GameObject tripodHandle;
	public GameObject tripodLever;
	public GameObject ammoCrate;
	public GameObject ammoLid;
	public GameObject ammoCrateOtherSide;
	public GameObject waterSightsNub;
	public GameObject lid;
	public GameObject lidOtherSide;
	public GameObject ammoChain;
	public GameObject tiltControlCollider;
	public GameObject triggerControlCollider;
	public GameObject shellEjectParent;
	public GameObject physicsShellPrefab;
	public GameObject physicsShellPrefab2;
	public GameObject physicsShellPrefab3;
	public GameObject newMuzzleFlash;
	public GameObject gunRotater;
	public GameObject ammoControlCollider;
	public GameObject tripodColliders;
	public GameObject gunBodyColliders;
	
	public bool useRecoil;
	public Camera mainCamera;
	/// <summary>
	/// Set when the accessories panel's settings tab is tapped, so ToggleSettings returns to the
	/// settings panel instead of closing every menu. ToggleSettings clears it after use.
	/// </summary>
	public bool backToSettings = false;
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
	public GUITexture coolingGUI;
	public Texture2D waterCoolingGUI;
	public Texture2D airCoolingGUI;
	public GUITexture slowMoGUI;
	public Texture2D slowMo2DTexture;
	public Texture2D fastMo2DTexture;
	public GUITexture unlimitedAmmoGUI;
	public Texture2D unlimitedAmmoTexture;
	public Texture2D limitedAmmoTexture;
	public GUITexture thumbstickControlGUI;
	public Texture2D regularControlTexture;
	public Texture2D invertedControlTexture;
	public Texture2D unfilteredTexture;
	public Texture2D filteredTexture;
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
	public Texture2D tutorialStep6;
	public Texture2D tutorialStep7;
	public Texture2D tutorialStep8;
	public GUITexture TutorialArrow;
	public GUITexture TutorialArrowVertical;
	public GUITexture TutorialSlide;
	public GUITexture TutorialTrigger;
	/// <summary>
	/// Current tutorial stage, 1 to 8, set only through TutorialStep. AnimateArrow keeps looping
	/// while it is 1 or 8, and AnimateArrowVertical while it is 4 or 5.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public bool arrowAnimating;
	public bool arrowAnimatingVertical;
	/// <summary>
	/// Target x that the horizontal tutorial arrow eases toward. TutorialStep sets it for steps 1
	/// and 8, with a different value for each view side.
	/// </summary>
	public float arrowDestination;
	public float arrowDestinationVertical;
	public bool firstBulletFired;
	/// <summary>
	/// Chooses whether the water or air barrel and sights are shown, where the muzzle flash sits,
	/// and whether ChainDance runs on each shot. ToggleOtherSide also reads it to decide which set
	/// of meshes to swap.
	/// </summary>
	public bool waterCooled = true;
	public Transform cameraTransform;
	public GUITexture clipIndicator;
	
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
	public AudioClip ammoBoxDrop;
	public AudioClip ammoBoxAttach;
	public AudioClip ammoChainAttach;
	
	/// <summary>
	/// Set by a press on the fire button or the trigger collider and cleared by the next release.
	/// CheckAutoFire keeps firing only while it is set, and ChainDance plays its second half only
	/// once it is clear.
	/// </summary>
	public bool triggerHeldDown;
	/// <summary>
	/// True for 0.11 s after each release. While it is set, a new press does not copy
	/// triggerTapReference into currentTapReference, so a quick re-tap fires its single shot but
	/// starts no auto-fire chain.
	/// </summary>
	public bool autoFireHold;
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	public bool isSwiping;
	/// <summary>
	/// True for 0.2 s after a shot from the button, trigger collider or shake (see triggerHold). It
	/// blocks those entry points, the eject on a full slide pull, and the body of Reload.
	/// </summary>
	public bool isFiring;
	/// <summary>
	/// Set by FireGun, ToggleSettings and Reload. It is cleared on every release in Update and at
	/// the end of ToggleSettings and Reload. While it is set, button shots, shake shots, lid drags
	/// and opening settings are refused.
	/// </summary>
	public bool isBusy;
	public bool userSliding;
	public bool triggerSliding;
	public bool movingToOtherSide;
	/// <summary>
	/// A shot needs this flag. It becomes true when the slide is released after reaching full
	/// travel with ammo above 0, and it is cleared when a shot fires with ammo already at 0, when
	/// the crate is pulled off, or when a slide pull completes with no ammo.
	/// </summary>
	public bool chambered;
	public bool unlimitedAmmo;
	public bool regularThumbstick;
	public bool triggerPulledBack;
	
	public bool silenced;
	public bool knifeActive;
	
	public bool textureFiltered;
	public bool viewNormal = true;
	/// <summary>
	/// Camera offset along z, added to originalCameraPosition. It is 0 on the normal side and 3.5
	/// on the other side, and 1.72 while ToggleOtherSide is turning, paired with a height lift of
	/// 0.175 in viewHeightJumpOffset.
	/// </summary>
	public float viewDifferentOffset;
	public float viewHeightJumpOffset;
	
	public bool zooming;
	public bool zoomedIn;
	public bool zoomedOut;
	
	public bool isSlowMo;
	
	/// <summary>
	/// Set on the first frame of a slide drag so that slideOffset keeps the hit x where the drag
	/// began. It is cleared on release, so the next drag measures from its own start.
	/// </summary>
	public bool slideOffsetCalc;
	public bool triggerOffsetCalc;
	public bool hammerSoundHasTriggered;
	
	/// <summary>
	/// When set, a shake restocks through Bump instead of firing. With unlimitedAmmo on, it also
	/// makes each shot unchamber, so the slide must be worked again.
	/// </summary>
	public bool needsBump;
	/// <summary>
	/// Chooses the BumpToplock animation over Bump. It is cleared, with topLockOffset, whenever the
	/// slide is released.
	/// </summary>
	public bool topLock;
	
	public bool tiltControlTouched;
	public float tiltControlOriginalPosition;
	public float tiltControlCurrentPosition;
	public float tiltControlOffset;
	public float tiltControlAdjustedOffset;
	public bool tiltSliding;
	
	public bool lidControlTouched;
	public Vector2 lidControlOriginalPosition;
	public Vector2 lidControlCurrentPosition;
	public bool lidOpen;
	
	public bool ammoControlTouched;
	public float ammoControlOriginalPosition;
	public float ammoControlCurrentPosition;
	/// <summary>
	/// Together with ammoOnscreen this gives three crate states: attached (resting on the gun),
	/// detached but on screen (falling each frame unless held), and off screen (only then does the
	/// reload button respond).
	/// </summary>
	public bool ammoAttached = true;
	public float ammoControlOffset;
	public float ammoControlAdjustedOffset;
	/// <summary>
	/// Local y of the crate, cached 0.2 s after Start. It is used to snap an attached crate back on
	/// release and as the base that crate drags are added to.
	/// </summary>
	public float ammoCrateReturnPosition;
	public bool ammoOnscreen = true;
	public Transform ammoTransform;
	/// <summary>
	/// Extra drop added to the falling crate each frame. It grows by 0.015 per frame and returns to
	/// 0 once the crate passes below -7.
	/// </summary>
	public float ammoAcceleration;
	
	/// <summary>
	/// Hit x where the current slide drag began. SlideTouch subtracts it so that the slide moves by
	/// the drag distance from its rest position.
	/// </summary>
	public float slideOffset;
	public float slideCalc;
	public float slideReturnPosition;
	public Vector3 slideReturnLocalPosition;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	
	/// <summary>
	/// Rounds left outside the chamber. Releasing a fully pulled slide moves one round into the
	/// chamber, so a refill of 250 still gives 250 shots in total.
	/// </summary>
	public int ammo = 250;
	
	public int zoomDirection;
	public int zoomPivot;
	
	/// <summary>
	/// 1 at normal speed and 0.25 in slow motion, always equal to Time.timeScale as set by SlowMo.
	/// Lerp rates divide by it and coroutine waits multiply by it, which keeps those motions at the
	/// same real-time speed.
	/// </summary>
	public float slowMoFactor;
	
	public float inputAcceleration;
	/// <summary>
	/// Low-pass baselines of the accelerometer axes. FixedUpdate measures a shake as the distance
	/// between the raw reading and these baselines.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	public float lastTime;
	
	public float topLockOffset;
	
	/// <summary>
	/// Incremented on every release after the first. A press copies it into currentTapReference,
	/// and ConstantFireTimer keeps auto fire going only while the two still match, that is, while
	/// the press that started the chain has not been released.
	/// </summary>
	public int triggerTapReference;
	public int currentTapReference;
	
	public float animationFrameTime;
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	
	/// <summary>
	/// Captured in Start. Every camera target in Update is this position plus the view offsets.
	/// </summary>
	public Vector3 originalCameraPosition;
	
	public B30CameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	
	public Transform gunBodyTransform;
	public Transform dangleTransform;
	
	public float speed = 5.0f;
	
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;
	
	/// <summary>
	/// Round-robin pools of audio sources. Flash and EjectShell each keep their own index into
	/// them, so a new sound cuts off only the source used one full pool earlier.
	/// </summary>
	public AudioSource[] soundMaker;
	public AudioSource[] shellSoundMaker;
	
	/// <summary>
	/// Index of the next gunshot source in soundMaker. It wraps to 0 when it reaches the array
	/// length, and an empty array would make Flash index out of range.
	/// </summary>
	private int soundEmitter;
	private int shellSoundEmitter;

/// <summary>
/// Passes 120000 ms to setContinueSessionMillis and ends the analytics session when the app pauses,
/// then starts a session again when it resumes.
/// </summary>
public virtual void OnApplicationPause(bool paused){if(paused==true){FlurryAndroid.setContinueSessionMillis(120000);
FlurryAndroid.onEndSession();

}else{FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
}}

public virtual void Start () {

FlurryAndroid.onPageView();
FlurryAndroid.logEvent("Launched Gun - 30CalBrowning", false);
// Sets scene-wide gravity to 1 unit/s² downward. This includes the ejected shell rigidbodies, so
// they fall slowly.
Physics.gravity = new Vector3(0,-1,0);

	Screen.orientation = ScreenOrientation.LandscapeLeft;
	
originalCameraPosition = mainCamera.transform.position;
	
	slowMoGUI.texture = fastMo2DTexture;
	
	ammo = 250;
	unlimitedAmmo = false;
	
	userSliding = false;
	triggerSliding = false;
	triggerPulledBack = false;
	
	// Rest positions are read only 0.2 s later by this coroutine. Until then slideReturnPosition
	// and ammoCrateReturnPosition keep their default of 0.
	StartCoroutine(cacheReturnPosition());
	
		cameraTransform = mainCamera.transform;
	
	isSettingsMenu = false;
	
	settingsMenuGUI.enabled = false;
	slowMoGUI.enabled = false;
	unlimitedAmmoGUI.enabled = false;
	thumbstickControlGUI.enabled = false;
	
	// PlayerPrefs.GetFloat returns 0 for a missing key, so a first run takes the regular branch.
	// Only a stored -1, written by SetThumbstick, selects inverted control.
	float dirSetting = PlayerPrefs.GetFloat("thumbstickDirection");
	
	if(dirSetting == -1.0f) {
		cameraControlScript.thumbstickDirection = -1.0f;
		thumbstickControlGUI.texture = invertedControlTexture;
		regularThumbstick = false;
	} else {
		cameraControlScript.thumbstickDirection = 1.0f;
		thumbstickControlGUI.texture = regularControlTexture;
		regularThumbstick = true;
	}
	
	// Parents the muzzle flash and shell spawn point to gunBody so they follow its transform when
	// it animates or moves.
	newMuzzleFlash.transform.parent = gunBody.transform;
	shellEjectParent.transform.parent = gunBody.transform;
	
	gunBodyTransform = gunRotater.transform;
	dangleTransform = dangleChain.transform;
	
	ammoTransform = ammoCrate.transform;
	
	// Parents the crate's drag collider to the crate so the collider travels with the crate while
	// it is dragged or falling.
	ammoControlCollider.transform.parent = ammoTransform;
	
// Starts the chain texture one 1/32 step down. CloseLid sets the same offset, and LoadNextAmmoLink
// steps on from it by further multiples of 1/32.
ammoChain.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-0.03125f));

	// Resets timeScale and slowMoFactor so a scene always starts at normal speed with the two in
	// agreement.
	Time.timeScale = 1;
	slowMoFactor = 1;
	
	}
	
	/// <summary>
	/// Caches the slide's world x and local position and the crate's local y, which the release and
	/// drag code later snap back to.
	/// </summary>
	public virtual IEnumerator cacheReturnPosition() {

	yield return new WaitForSeconds (0.2f);
	
	slideReturnPosition = slide.transform.position.x;
	slideReturnLocalPosition = slide.transform.localPosition;
	ammoCrateReturnPosition = ammoCrate.transform.localPosition.y;
	
	}

public virtual void FixedUpdate ()
{
	// Shake: fire, or restock ammo when a bump is pending
myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * (1.0f - 0.1f);
	// Each baseline moves 10% of the way toward the new reading per physics step, so slow tilting
	// is absorbed and only sudden jolts leave a large difference. For example, with the device at
	// rest and a jolt adding 2.5 on x, shakeAmount is about 2.5, which passes the 2.2 threshold.
	myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * (1.0f - 0.1f);
	myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * (1.0f - 0.1f);
    float xMag = Input.acceleration.x - myAccelerometer1;
    float yMag = Input.acceleration.y - myAccelerometer2;
    float zMag = Input.acceleration.z - myAccelerometer3;

    float shakeAmount = Mathf.Sqrt(xMag * xMag + yMag * yMag + zMag * zMag);
    if(shakeAmount >= 2.2f)
    {
        // The 0.5 s cooldown uses scaled Time.time, so in slow motion (timeScale 0.25) it lasts
        // about 2 real seconds. lastTime only moves when a shake is accepted.
        if (Time.time > lastTime + 0.5f)
        {
			// The two branches exclude each other: a shake fires only while no bump is pending,
			// and a pending bump is consumed instead of firing.
			if((needsBump == false)&&(isFiring == false)&&(isBusy == false)) {
	FireFromButton();
	}
			if(needsBump == true) {
			needsBump = false;
			StartCoroutine(Bump());
			}
            lastTime =  Time.time;
            
        }
    }}

public virtual void Update () {
	
	// Chooses one of three camera targets: the normal target (only when neither silencer nor knife
	// is active), a target shifted 0.23 in x when zoomedOut, or, when zoomed in, easing on z alone
	// so x and y stay free.
	if(zoomedIn == false) {
		if(zoomedOut == false) {
			if((mainCamera.transform.position != originalCameraPosition + new Vector3(0, 0, viewDifferentOffset))&&(silenced == false)&&(knifeActive == false)) {
				// Time.deltaTime is already scaled by timeScale, so dividing by slowMoFactor
				// restores the real-time rate. At 60 fps the factor is about 0.0167 × 25 ≈ 0.42
				// normally, and 0.00417 × 25 / 0.25 ≈ 0.42 in slow motion.
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
			}
			
			if(tiltControlTouched == false) {
				// Euler z is read back in the range 0 to 360, so a downward tilt of -20 reads as
				// 340. Values above 250 ease toward 360 and the rest toward 0, so the gun turns
				// back the short way. The tilt drag allows -75 to 30, which reads as 285 to 30.
				float previousValue = gunBodyTransform.localEulerAngles.z;
					if(gunBodyTransform.localEulerAngles.z != 0) {
						if(Mathf.Abs(previousValue) > 0.05f) {
							if(previousValue > 250) {
								float newTiltLevel = Mathf.Lerp(previousValue, 360, Time.deltaTime * 15 / slowMoFactor);
								gunBodyTransform.localEulerAngles = new Vector3(gunBodyTransform.localEulerAngles.x, gunBodyTransform.localEulerAngles.y, newTiltLevel);
							} else {
								float newTiltLevel2 = Mathf.Lerp(previousValue, 0, Time.deltaTime * 15 / slowMoFactor);
								gunBodyTransform.localEulerAngles = new Vector3(gunBodyTransform.localEulerAngles.x, gunBodyTransform.localEulerAngles.y, newTiltLevel2);
							}
							// Holds the dangling chain's world z rotation at 0 so it hangs level
							// while the gun body turns back.
							float dangleRotation = 0;
							Vector3 dangleAngles = dangleTransform.eulerAngles;
							dangleAngles.z = dangleRotation;
							dangleTransform.eulerAngles = dangleAngles;
						} else {
							float dangleRotation2 = 0;
							gunBodyTransform.localEulerAngles = new Vector3(gunBodyTransform.localEulerAngles.x, gunBodyTransform.localEulerAngles.y, dangleRotation2);
						}
					}
					}
		} else {
			if(mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset)) {
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
		}
		}
		} else {
			if(mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset) {
			Vector3 cameraPosition = cameraTransform.position;
			cameraPosition.z = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
			cameraTransform.position = cameraPosition;
				}
			}
	

	if((Input.GetKeyUp(KeyCode.Escape))&&(firstTouch == true)) {
		// timeScale and fixedDeltaTime are global and survive a scene load, so they are reset
		// before leaving. The next level name is stored under LoadLevel before the Loading scene
		// is loaded.
		Time.timeScale = 1 ;
		Time.fixedDeltaTime = 0.033f;
		PlayerPrefs.SetString("LoadLevel", "GunSelection3");
		audio.PlayOneShot(menuSound1);
		Application.LoadLevel("Loading");
	}
	
	if((Input.GetKeyUp(KeyCode.Menu))&&(firstTouch == true)) {
		audio.PlayOneShot(menuSound1);
		StartCoroutine(ToggleSettings());
	}
	
	// A detached crate that is still on screen falls each rendered frame, not each second, unless
	// the finger holds it. The drops run 0.05, 0.065, 0.08 and so on, because ammoAcceleration
	// grows by 0.015 per frame.
	if((ammoAttached == false)&&(ammoOnscreen == true)) {
		
		if(ammoControlTouched == false) {
			Vector3 fallingPosition = ammoTransform.localPosition;
			fallingPosition.y = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
			ammoTransform.localPosition = fallingPosition;
			ammoAcceleration += 0.015f;
		}
		
		// Below -7 the crate counts as gone. Setting ammoOnscreen to false stops the fall and is
		// the condition CheckReloadButton waits for.
		if(ammoTransform.localPosition.y < -7) {
			ammoOnscreen = false;
			GetNewAmmo();
			ammoAcceleration = 0;
		}
	}
	
	// Full slide travel happens once per pull: past -0.275 the slide snaps to -0.28 and the
	// hammerSoundHasTriggered latch stops it from repeating. The tutorial then points to the next
	// action: step 2 with ammo left; otherwise 4 with the lid closed, 5 with the lid open and
	// crate attached, or 7 with the crate off.
	if((userSliding == true)&&(slideCalc < -0.275f)&&(!hammerSoundHasTriggered)) {
			Vector3 slidePosition = slide.transform.position;
			slidePosition.x = -0.28f;
			slide.transform.position = slidePosition;
			audio.PlayOneShot(pullBack);
			hammerSoundHasTriggered = true;
			if(ammo > 0) {
				TutorialStep(2);
			} else {
				if(lidOpen == false) {
					TutorialStep(4);
				} else {
					if(ammoAttached == true) {
						TutorialStep(5);
					} else {
						TutorialStep(7);
					}
				}
			}
			if((chambered == true)&&(isFiring == false)) {
				EjectBullet();
			}
		}
	
	// The routing depends on which menu is open, and within a branch the order matters.
	// StartCoroutine runs ToggleSettings up to its yield at once, so isSettingsMenu changes before
	// later checks run. What stops CheckSettings from reopening the menu in the same tap is
	// isBusy, which is cleared only after that yield.
	if(Input.GetMouseButtonDown(0)&&(firstTouch == true)) {
	downX = (int)Input.mousePosition.x;
	downY = (int)Input.mousePosition.y;
	fingerPos = Input.mousePosition;

	if(isSettingsMenu == false) {
	CheckTutorial();
	CheckZoom();
	CheckSettings();
	CheckFireButton();
	CheckReloadButton();
	CheckColliders();
	CheckOtherSide();
	} else {
		if(isAccessoriesMenu == true) {
			CheckCooling();
			CheckSettings();
			CheckCloseSettings();
			CheckBackToGunSelection();
		} else {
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
	
	if(Input.GetMouseButtonUp(0)) {
		if(firstTouch == true) {
			// Bumping triggerTapReference makes the pending ConstantFireTimer see a mismatch and
			// end auto fire. AutoFireHold then starts the 0.11 s window in which a new press keeps
			// the old reference.
			triggerTapReference++;
	triggerHeldDown = false;
	StartCoroutine(AutoFireHold());
	upX = (int)Input.mousePosition.x;
	upY = (int)Input.mousePosition.y;
	
	GUIFireButton.texture = fireButtonInactiveGUI;
	
	isBusy = false;
	
	if(isSettingsMenu == false) {
	
		if(userSliding == true) {
		// Let-go volume comes from the negated slide x, clamped to 0 to 0.08 and divided by 0.08.
		// For example, x = -0.04 gives 0.5, and any x at or left of -0.08 gives full volume.
		float temp1 = -slideCalc;
		temp1 = Mathf.Clamp(temp1, 0, 0.08f);
		temp1 = temp1/0.08f;
		userSliding = false;
		
		audio.PlayOneShot(letGo, temp1);
		
		topLock = false;
		topLockOffset = 0;
		// Chambering happens only if the pull reached full travel. With ammo above 0 one round
		// moves into the chamber; with none the chamber is left empty. The step-3 prompt follows
		// only a successful chamber.
		if(hammerSoundHasTriggered == true) {
			
			if(ammo == 0) {
				chambered = false;
			}
			
		if(ammo > 0) {
			chambered = true;
			ammo--;
			TutorialStep(3);
			}
			
		}
		
		hammerSoundHasTriggered = false;
		
		slideOffsetCalc = false;
		
		// Restores the cached local rest position rather than the world x, so the slide returns
		// correctly even if its parent has moved or tilted.
		slide.transform.localPosition = slideReturnLocalPosition;
		
		}
		
		triggerOffsetCalc = false;
		
		triggerPulledBack = false;
		
		tiltControlTouched = false;
		
		lidControlTouched = false;
		
		// An attached crate snaps back to its rest y with a sound when let go. A detached one
		// stays where the finger left it, and the falling code in Update takes over.
		if(ammoControlTouched == true) {
			if(ammoAttached == true) {
				Vector3 returnPosition = ammoTransform.localPosition;
				returnPosition.y = ammoCrateReturnPosition;
				ammoTransform.localPosition = returnPosition;
				audio.PlayOneShot(reload3);
			}
			ammoControlTouched = false;
		}
	
	// Re-enables the tripod and gun body colliders. SlideTouch disables them while the crate is
	// held, so during a drag they cannot be the nearest raycast hit.
	tripodColliders.SetActiveRecursively(true);
	gunBodyColliders.SetActiveRecursively(true);
	
	}
	 
		} else {
			// The first release only sets firstTouch, so any press that was already in progress
			// when the scene started is ignored.
			firstTouch = true;
		}
	}
	
	
	
	if(Input.GetMouseButton(0)&&(firstTouch == true)) {
	mouseX = (int)Input.mousePosition.x;
	mouseY = (int)Input.mousePosition.y;
	
	if(isSettingsMenu == false) {
		// Runs every frame the finger is held so drags on the slide, tilt, lid and crate follow
		// the finger continuously.
		SlideTouch();
	}
	
	}
}

public virtual void CheckZoom () {
// Taps during a zoom animation are refused through the zooming flag. Each accepted GUI tap also
// calls SetNavigate(false) on the camera control script.
if(GUIZoomButton.guiTexture.HitTest(fingerPos))
			if(zooming == false) {
			StartCoroutine(Zoom());
			cameraControlScript.SetNavigate(false);
			} else {
			Debug.Log("ignored Zoom Command");
	} 
}

public virtual void CheckBackToGunSelection() {
	if(GUIControlSelectGun.guiTexture.HitTest(fingerPos))
			{		
			Time.fixedDeltaTime = 0.033f;
			Time.timeScale = 1 ;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
			}
	
}

/// <summary>
/// Toggles between zoomed in and out, setting zooming for the whole animation so Update and
/// CheckZoom see the transition.
/// </summary>
public virtual IEnumerator Zoom () {
if(zoomedIn == true)
	{
	zooming = true;
	zoomedIn = false;
	
	cameraControlScript.zoomedIn = false;
	
	if((silenced == true)||(knifeActive == true))
		{
		cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());	
		} else {
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
		}
	
	GUIZoomButton.texture = zoomButtonInactiveGUI;

		// Zooming out steps the field of view through 9, 10 … 17 and settles on 18.25. Each wait
		// is 0.016 × slowMoFactor scaled seconds, which is about 0.016 real seconds at either
		// speed, because WaitForSeconds uses scaled time.
		for (float i = 9; i < 18; i += 1){
		
		mainCamera.fieldOfView = i;
		yield return new WaitForSeconds (0.016f * slowMoFactor);
		}
	
	mainCamera.fieldOfView = 18.25f;
	zooming = false;

	}
	else {
	zooming = true;
	zoomedIn = true;
	
	cameraControlScript.zoomedIn = true;
	
	cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
	GUIZoomButton.texture = zoomButtonActiveGUI;
	
		// Zooming in steps through 18.2, 17.2 … 10.2 (nine frames) and settles on 9.175.
		for (float i2 = 18.20f; i2 > 10; i2 -= 1){
		
		mainCamera.fieldOfView = i2;
		yield return new WaitForSeconds (0.016f * slowMoFactor);
		}

	mainCamera.fieldOfView = 9.175f;
	zooming = false;
	}	
}

public virtual void CheckSlowMo () {
if(slowMoGUI.guiTexture.HitTest(fingerPos)) {
SlowMo();
cameraControlScript.SetNavigate(false);
	}
}

/// <summary>
/// Switches every speed-dependent setting together: timeScale and slowMoFactor (1 or 0.25),
/// fixedDeltaTime (0.033 or 0.016), audio pitch (1 or 0.75), camera speed (1 or 2), the muzzle
/// animation flag and the touch pad factor. Other methods assume slowMoFactor equals timeScale.
/// </summary>
public virtual void SlowMo () 
{
	if(isSlowMo == true) {
	audio.PlayOneShot(menuSound1);
	isSlowMo = false;
		newMuzzleAnimationScript.isSlowMo = false;
		cameraControlScript.moveTouchPad.slowMoFactor = 1;
		slowMoGUI.texture = fastMo2DTexture;
		audio.pitch = 1;	
		Time.timeScale = 1 ;
		slowMoFactor = 1;
		cameraControlScript.speed = 1;
		animationFrameTime = 0.016f;
		
		Time.fixedDeltaTime = 0.033f;
		} else {
	audio.PlayOneShot(menuSound2);
	isSlowMo = true;
		newMuzzleAnimationScript.isSlowMo = true;
		cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
		slowMoGUI.texture = slowMo2DTexture;
		Time.timeScale = 0.25f ;
		slowMoFactor = 0.25f;
		audio.pitch = 0.75f;
		cameraControlScript.speed = 2;
		animationFrameTime = 0.01f;
		
		Time.fixedDeltaTime = 0.016f;
		}
}

public virtual void CheckLimitedAmmo () {
	if(unlimitedAmmoGUI.guiTexture.HitTest(fingerPos)) {
	LimitAmmo();
	cameraControlScript.SetNavigate(false);
	}
}

/// <summary>
/// Turning unlimited ammo on refills to 250. Turning it off leaves the current count as it is.
/// </summary>
public virtual void LimitAmmo () 
{
	if(unlimitedAmmo == true) {
	audio.PlayOneShot(menuSound1);
	unlimitedAmmo = false;
	unlimitedAmmoGUI.texture = limitedAmmoTexture;
		} else {
	audio.PlayOneShot(menuSound2);
	unlimitedAmmo = true;
	unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
	ammo = 250;
		}
}

public virtual void CheckThumbstick () {
	if(thumbstickControlGUI.guiTexture.HitTest(fingerPos)) {
	SetThumbstick();
	cameraControlScript.SetNavigate(false);
	}
}

/// <summary>
/// Persists the choice under thumbstickDirection as 1 or -1. Start reads it back on the next load.
/// </summary>
public virtual void SetThumbstick()
{
	if(regularThumbstick == true) {
	audio.PlayOneShot(menuSound1);
	
	regularThumbstick = false;
	PlayerPrefs.SetFloat("thumbstickDirection", -1.0f);
	cameraControlScript.thumbstickDirection = -1.0f;
	
	thumbstickControlGUI.texture = invertedControlTexture;
		} else {
	audio.PlayOneShot(menuSound2);
	
	regularThumbstick = true;
	PlayerPrefs.SetFloat("thumbstickDirection", 1.0f);
	cameraControlScript.thumbstickDirection = 1.0f;
	
	thumbstickControlGUI.texture = regularControlTexture;
		}
}

public virtual void CheckAccessories () {
	if(GUIControlAccessoriesTab.guiTexture.HitTest(fingerPos)) {
		
		Debug.Log("About the run Accessories");
		
		ChooseAccessories();
		
	cameraControlScript.SetNavigate(false);
	}
}

/// <summary>
/// Replaces the settings panel with the accessories panel. isSettingsMenu stays true, and
/// isAccessoriesMenu makes Update route taps to the accessories checks.
/// </summary>
public virtual void ChooseAccessories() {
	isAccessoriesMenu = true;
	
	audio.PlayOneShot(menuSound2);
	
	settingsMenuGUI.enabled = false;
	slowMoGUI.enabled = false;
	unlimitedAmmoGUI.enabled = false;
	thumbstickControlGUI.enabled = false;
	
	accessoriesMenuGUI.enabled = true;
	coolingGUI.enabled = true;
}

public virtual void CheckCooling () {
	if(coolingGUI.guiTexture.HitTest(fingerPos)) {
	ToggleCooling();
	}
}

/// <summary>
/// Only the meshes of the side currently in view are swapped. ToggleOtherSide reads waterCooled
/// when turning, so the hidden side is brought in line then. The muzzle flash local x moves to -6.2
/// for air and -6.8 for water.
/// </summary>
public virtual void ToggleCooling()
{
	if(waterCooled == true) {
	waterCooled = false;
	
	audio.PlayOneShot(menuSound1);
	
	coolingGUI.texture = airCoolingGUI;
			dangleChain.renderer.enabled = false;
			
			float temp1 = -6.2f;
			Vector3 temp2 = newMuzzleFlash.transform.localPosition;
			temp2.x = temp1;
			newMuzzleFlash.transform.localPosition = temp2;
		
		if(viewNormal == true) {
			airBarrel.renderer.enabled = true;
			airSights.renderer.enabled = true;
			
			waterBarrel.renderer.enabled = false;
			waterSights.renderer.enabled = false;
			waterCan.renderer.enabled = false;
		} else {
			airBarrelOtherSide.renderer.enabled = true;
			airSightsOtherSide.renderer.enabled = true;
			
			waterBarrelOtherSide.renderer.enabled = false;
			waterSightsOtherSide.renderer.enabled = false;
			waterCanOtherSide.renderer.enabled = false;
		}
	} else {
	waterCooled = true;
	
	audio.PlayOneShot(menuSound2);
	
	coolingGUI.texture = waterCoolingGUI;
			dangleChain.renderer.enabled = true;
			
			float temp3 = -6.8f;
			Vector3 temp4 = newMuzzleFlash.transform.localPosition;
			temp4.x = temp3;
			newMuzzleFlash.transform.localPosition = temp4;
			
		if(viewNormal == true) {
			airBarrel.renderer.enabled = false;
			airSights.renderer.enabled = false;
			
			waterBarrel.renderer.enabled = true;
			waterSights.renderer.enabled = true;
			waterCan.renderer.enabled = true;
		} else {
			airBarrelOtherSide.renderer.enabled = false;
			airSightsOtherSide.renderer.enabled = false;
			
			waterBarrelOtherSide.renderer.enabled = true;
			waterSightsOtherSide.renderer.enabled = true;
			waterCanOtherSide.renderer.enabled = true;
		}
	}
}

public virtual IEnumerator ReturnCamera () {
		
			for (int i = 1; i < 32; i++) {
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
			yield return new WaitForSeconds (0.016f * slowMoFactor);
			}
			
			
}

/// <summary>
/// movingToOtherSide refuses new taps until the whole turn, including its final 0.2 s wait, has
/// finished.
/// </summary>
public virtual void CheckOtherSide () {
	if(otherSideGUI.guiTexture.HitTest(fingerPos)) {
		if(movingToOtherSide == false) {
	StartCoroutine(ToggleOtherSide());
		}
	}
}

/// <summary>
/// A turn has three steps. First the offsets are set to 1.72 with a 0.175 lift, so Update eases the
/// camera aside for 0.25 × slowMoFactor s. Then the side's meshes are swapped and the camera is
/// rotated 180° about y (or back to 0). Finally the resting offset is set: 3.5 on the other side, 0
/// back home.
/// </summary>
public virtual IEnumerator ToggleOtherSide () 
{
	movingToOtherSide = true;
	
	if(viewNormal == true) {
		// viewNormal flips before the meshes are swapped, so the TutorialStep call below places
		// the markers for the new side.
		viewNormal = false;
		
		viewDifferentOffset = 1.72f;
		viewHeightJumpOffset = 0.175f;
		
		yield return new WaitForSeconds (0.25f * slowMoFactor);
			
		gunFront.renderer.enabled = false;
		innerBarrel.renderer.enabled = false;
		slide.renderer.enabled = false;
		
		gunBack.renderer.enabled = true;
		chamberHandle.renderer.enabled = false;
		backCradle.renderer.enabled = false;
		backCradleOtherSide.renderer.enabled = true;
		
		// The ammo chain stays hidden on the other side. LoadNextAmmoLink only steps its texture
		// while viewNormal is true.
		ammoChain.renderer.enabled = false;
		
		if(waterCooled == true) {
		waterBarrel.renderer.enabled = false;
		waterBarrelOtherSide.renderer.enabled = true;
		waterCan.renderer.enabled = false;
		waterCanOtherSide.renderer.enabled = true;
		waterSights.renderer.enabled = false;
		waterSightsOtherSide.renderer.enabled = true;
		} else {
		airBarrel.renderer.enabled = false;
		airBarrelOtherSide.renderer.enabled = true;
		airSights.renderer.enabled = false;
		airSightsOtherSide.renderer.enabled = true;
		}
		
		tripod.renderer.enabled = false;
		tripodOtherSide.renderer.enabled = true;
		
		ammoCrate.renderer.enabled = false;
		ammoLid.renderer.enabled = false;
		ammoCrateOtherSide.renderer.enabled = true;
		
		lid.renderer.enabled = false;
		lidOtherSide.renderer.enabled = true;
		
		// The muzzle flash moves in local z to -0.94 on the other side and back to -0.018 on the
		// normal side.
		float temp1 = -0.94f;
		Vector3 temp2 = newMuzzleFlash.transform.localPosition;
		temp2.z = temp1;
		newMuzzleFlash.transform.localPosition = temp2;
	
	if(isTutorialOn == true) {
	TutorialStep(tutorialStep);
	}

		int temp3 = 180;
		Vector3 temp4 = mainCamera.transform.localEulerAngles;
		temp4.y = temp3;
		mainCamera.transform.localEulerAngles = temp4;
		
		viewDifferentOffset = 3.5f;
		viewHeightJumpOffset = 0;
	
		yield return new WaitForSeconds(0.2f);
		
		movingToOtherSide = false;
		
	} else {
		viewNormal = true;
		
		viewDifferentOffset = 1.72f;
		viewHeightJumpOffset = 0.175f;
		
		yield return new WaitForSeconds (0.25f * slowMoFactor);
		
		gunFront.renderer.enabled = true;
		innerBarrel.renderer.enabled = true;
		slide.renderer.enabled = true;
		
		gunBack.renderer.enabled = false;
		chamberHandle.renderer.enabled = true;
		backCradle.renderer.enabled = true;
		backCradleOtherSide.renderer.enabled = false;
		ammoChain.renderer.enabled = true;
		
		if(waterCooled == true) {
		waterBarrel.renderer.enabled = true;
		waterBarrelOtherSide.renderer.enabled = false;
		waterCan.renderer.enabled = true;
		waterCanOtherSide.renderer.enabled = false;
		waterSights.renderer.enabled = true;
		waterSightsOtherSide.renderer.enabled = false;
		} else {
		airBarrel.renderer.enabled = true;
		airBarrelOtherSide.renderer.enabled = false;
		airSights.renderer.enabled = true;
		airSightsOtherSide.renderer.enabled = false;
		}
		
		lid.renderer.enabled = true;
		lidOtherSide.renderer.enabled = false;
		tripod.renderer.enabled = true;
		tripodOtherSide.renderer.enabled = false;
		
		ammoCrate.renderer.enabled = true;
		ammoLid.renderer.enabled = true;
		ammoCrateOtherSide.renderer.enabled = false;
	
		float temp5 = -0.018f;
		Vector3 temp6 = newMuzzleFlash.transform.localPosition;
		temp6.z = temp5;
		newMuzzleFlash.transform.localPosition = temp6;
	
	if(isTutorialOn == true) {
	TutorialStep(tutorialStep);
	}

		int temp7 = 0;
		Vector3 temp8 = mainCamera.transform.localEulerAngles;
		temp8.y = temp7;
		mainCamera.transform.localEulerAngles = temp8;
		
		viewDifferentOffset = 0;
		viewHeightJumpOffset = 0;
	
		yield return new WaitForSeconds(0.2f);
		
		movingToOtherSide = false;
	}
}

/// <summary>
/// Inside the accessories panel the settings tab sets backToSettings, so ToggleSettings goes back
/// to the settings panel rather than closing.
/// </summary>
public virtual void CheckSettings () {
if(isAccessoriesMenu == false) {
if(GUISettingsButton.guiTexture.HitTest(fingerPos)) {
	if((isSettingsMenu == false)&&(isBusy == false)) {
	StartCoroutine(ToggleSettings());
	}
	}} else {
		if(GUIControlSettingsTab.guiTexture.HitTest(fingerPos)) {
		backToSettings = true;
		StartCoroutine(ToggleSettings());
		}
	}
}

/// <summary>
/// The outcome depends on the current state. From closed, it opens settings. From accessories
/// without backToSettings, it closes everything. From accessories with backToSettings, it returns
/// to settings. From settings, it closes. isBusy covers the single frame until the yield.
/// </summary>
public virtual IEnumerator ToggleSettings ()
{
	isBusy = true;
	
	if(isSettingsMenu == true) {
		if((isAccessoriesMenu == true)&&(backToSettings==false)) {
	audio.PlayOneShot(menuSound1);
	isSettingsMenu = false;
	isAccessoriesMenu = false;
	accessoriesMenuGUI.enabled = false;
	coolingGUI.enabled = false;
	
	isSettingsMenu = false;
	
	GUISettingsButton.texture = settingsButtonInactiveGUI;
	
	settingsMenuGUI.enabled = false;
	slowMoGUI.enabled = false;
	unlimitedAmmoGUI.enabled = false;
	thumbstickControlGUI.enabled = false;
	otherSideGUI.enabled = true;
	topMenuGUI.enabled = false;
		} else if((isAccessoriesMenu == true)&&(backToSettings==true)) {
	audio.PlayOneShot(menuSound2);
	isSettingsMenu = true;
	isAccessoriesMenu = false;
	coolingGUI.enabled = false;
	
	GUISettingsButton.texture = settingsButtonActiveGUI;
	
	settingsMenuGUI.enabled = true;
	accessoriesMenuGUI.enabled = false;
	slowMoGUI.enabled = true;
	unlimitedAmmoGUI.enabled = true;
	thumbstickControlGUI.enabled = true;
	otherSideGUI.enabled = false;
	topMenuGUI.enabled = true;
	backToSettings = false;
	
	// ToggleTutorialObjects flips the tutorial, so opening settings while the tutorial is on turns
	// the tutorial off.
	if(isTutorialOn) {
	ToggleTutorialObjects();
	}
	
	} else {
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

		} else {
	audio.PlayOneShot(menuSound2);
	isSettingsMenu = true;
	isAccessoriesMenu = false;
	coolingGUI.enabled = false;
	
	GUISettingsButton.texture = settingsButtonActiveGUI;
	
	settingsMenuGUI.enabled = true;
	accessoriesMenuGUI.enabled = false;
	slowMoGUI.enabled = true;
	unlimitedAmmoGUI.enabled = true;
	thumbstickControlGUI.enabled = true;
	otherSideGUI.enabled = false;
	topMenuGUI.enabled = true;
	
	if(isTutorialOn) {
	ToggleTutorialObjects();
	}
		}

	yield return null;
	isBusy = false;
}

public virtual void CheckCloseSettings () {
	// Any tap outside the settings panel that is not on the select-gun button closes the menu.
	if((settingsMenuGUI.guiTexture.HitTest(fingerPos) == false)&&(isSettingsMenu == true)&&(GUIControlSelectGun.guiTexture.HitTest(fingerPos)==false)) {
	StartCoroutine(ToggleSettings());
	} 
}

public virtual void CheckTutorial () {
	if(GUITutorialButton.guiTexture.HitTest(fingerPos)) {
	ToggleTutorialObjects();
	Debug.Log("Tutorial");
	} 
}

public virtual void ToggleTutorialObjects ()
{
// Turning the tutorial on forces normal speed and, because Zoom toggles, zooms out only if zoomed
// in. It then shows the recorded tutorialStep. Turning it off hides the text and arrows at once
// but fades the slide and trigger markers.
if(isTutorialOn == false) {
	
	if(isSlowMo == true) {
	SlowMo();
	}
	
	isTutorialOn = true;

	tutorialText.enabled = true;
	GUITutorialButton.texture = tutorialButtonActiveGUI;
	
	if(zoomedIn == true) {
	StartCoroutine(Zoom());
	}
	
	TutorialStep(tutorialStep);
} else {
	isTutorialOn = false;

	tutorialText.enabled = false;
	TutorialArrow.enabled = false;
	TutorialArrowVertical.enabled = false;
	GUITutorialButton.texture = tutorialButtonInactiveGUI;
	
	if(TutorialTrigger.enabled) {
	StartCoroutine(FadeOut(TutorialTrigger));
	}
	
	if(TutorialSlide.enabled) {
	StartCoroutine(FadeOut(TutorialSlide));
	}
}	
}

/// <summary>
/// Eases the horizontal arrow's x toward arrowDestination at deltaTime × 4 / slowMoFactor per tick.
/// Because the step-8 block follows the step-1 loop, a change from step 1 to step 8 while it runs
/// carries the same coroutine straight into the step-8 loop.
/// </summary>
public virtual IEnumerator AnimateArrow () {

	TutorialArrow.enabled = true;
	
	Transform arrowTransform;
	
	arrowTransform = TutorialArrow.transform;
	
	if(tutorialStep == 1) {
	arrowAnimating = true;
		while((tutorialStep == 1)&&(isTutorialOn == true)) {
		float tempX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
		Vector3 temp3 = arrowTransform.position;
		temp3.x = tempX;
		arrowTransform.position = temp3;
		
		yield return new WaitForSeconds(0.016f);
		}
	arrowAnimating = false;
	}
	
if(tutorialStep == 8) {
	arrowAnimating = true;
		while((tutorialStep == 8)&&(isTutorialOn == true)) {
		float tempX2 = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
		Vector3 temp4 = arrowTransform.position;
		temp4.x = tempX2;
		arrowTransform.position = temp4;
		
		yield return new WaitForSeconds(0.016f);
		}
	arrowAnimating = false;
	}
}

/// <summary>
/// Works like AnimateArrow, but in y for steps 4 and 5. When TutorialStep(5) arrives during the
/// step-4 loop, arrowAnimatingVertical is still set, so no second coroutine starts and this one
/// moves on into the step-5 block.
/// </summary>
public virtual IEnumerator AnimateArrowVertical () {

	TutorialArrowVertical.enabled = true;
	
	Transform arrowTransformVertical;
	
	arrowTransformVertical = TutorialArrowVertical.transform;
	
	if(tutorialStep == 4) {
	arrowAnimatingVertical = true;
		while((tutorialStep == 4)&&(isTutorialOn == true)) {
		float tempY = Mathf.Lerp(arrowTransformVertical.position.y, arrowDestinationVertical, Time.deltaTime * 4 / slowMoFactor);
		Vector3 temp1 = arrowTransformVertical.position;
		temp1.y = tempY;
		arrowTransformVertical.position = temp1;
		
		yield return new WaitForSeconds(0.016f);
		}
	arrowAnimatingVertical = false;
	}
	
if(tutorialStep == 5) {
	arrowAnimatingVertical = true;
		while((tutorialStep == 5)&&(isTutorialOn == true)) {
		float tempY2 = Mathf.Lerp(arrowTransformVertical.position.y, arrowDestinationVertical, Time.deltaTime * 4 / slowMoFactor);
		Vector3 temp2 = arrowTransformVertical.position;
		temp2.y = tempY2;
		arrowTransformVertical.position = temp2;
		
		yield return new WaitForSeconds(0.016f);
		}
	arrowAnimatingVertical = false;
	}
}

public virtual void CheckFireButton () {
		if(GUIFireButton.guiTexture.HitTest(fingerPos)) {
	// A press during the 0.11 s window after a release keeps the old currentTapReference, so the
	// timer from this press finds a mismatch and stops after the single shot.
	if(!autoFireHold) {
	currentTapReference = triggerTapReference;
	}
	triggerHeldDown = true;
	
	if(!isBusy) {
		if(!isFiring) {
	FireFromButton();
	}
	}
	}
}

public virtual IEnumerator AutoFireHold () {
autoFireHold = true;
yield return new WaitForSeconds(0.11f);
autoFireHold = false;
}

/// <summary>
/// A shot needs isBusy clear, a chambered round and a closed lid; otherwise it gives an empty
/// click. For example, with ammo 1 and a round chambered, the first shot leaves ammo 0 and still
/// chambered, and the second shot fires and unchambers.
/// </summary>
public virtual void FireFromButton() {

Debug.Log("Player Touched the GuiFireButton");
	
	if(!isBusy) {
	
	
	if((chambered == true)&&(lidOpen == false)) {
	FireGun();
	StartCoroutine(ConstantFireTimer());
	
	if(ammo == 0) {
	chambered = false;
	}
	
	if(ammo > 0) {
	ammo--;
	}
	
	if((unlimitedAmmo == true)&&(needsBump == true)) {
		chambered = false;
		}
	
	// Keeps isFiring set for 0.2 s, which blocks the next button, collider or shake shot until it
	// ends.
	StartCoroutine(triggerHold());
	} else {
	Debug.Log("Not Chambered");
	audio.PlayOneShot(emptyClick);
	}
	
	GUIFireButton.texture = fireButtonActiveGUI;
}}

/// <summary>
/// Auto fire runs at one shot per 0.1 scaled seconds, which is about 0.4 real seconds in slow
/// motion. The chain continues only while the press that started it has not been released.
/// </summary>
public virtual IEnumerator ConstantFireTimer () {
	
	yield return new WaitForSeconds(0.1f);
	
	if(triggerTapReference == currentTapReference) {
	CheckAutoFire();
}}

/// <summary>
/// Continues auto fire. Unlike the first shot, this path checks only triggerHeldDown and chambered,
/// because FireGun keeps isBusy set until release. Each shot schedules the next timer.
/// </summary>
public virtual void CheckAutoFire () {
if(triggerHeldDown == true) {	
	if(chambered == true) {
	FireGun();
	StartCoroutine(ConstantFireTimer());
	
	if(ammo == 0) {
	chambered = false;
	}
	
	if(ammo > 0) {
	ammo--;
	}
	
	if((unlimitedAmmo == true)&&(needsBump == true)) {
		chambered = false;
		}
	} else {
	Debug.Log("Not Chambered");
	audio.PlayOneShot(emptyClick);
	}
}
}

public virtual void CheckReloadButton () {
	// Reload is accepted only after the detached crate has fallen off screen.
	if((GUIControlReload.guiTexture.HitTest(fingerPos))&&(ammoOnscreen == false)) {
	Debug.Log("Touched Reload");
	cameraControlScript.SetNavigate(false);
	StartCoroutine(Reload());
	}
}

/// <summary>
/// Opens the lid first if needed, then holds isBusy through the AmmoLock animation and its sounds,
/// about 2.1 s. During that time ammo stays 0, and it is refilled to 250 at the end.
/// </summary>
public virtual IEnumerator Reload () {

audio.PlayOneShot(reload3);

if(lidOpen == false) {
	StartCoroutine(OpenLid());	
	yield return new WaitForSeconds (0.5f);
	}
	
// The reload is skipped if the gun is firing or busy, and in that case ammo is kept.
if((isBusy == false)&&(isFiring == false)) {
isBusy = true;
ammo = 0;

gunBody.animation.Rewind ("AmmoLock");
gunBody.animation.Play ("AmmoLock");

	if(viewNormal == true) {
	ammoCrate.renderer.enabled = true;
	ammoLid.renderer.enabled = true;
	ammoChain.renderer.enabled = true;
	} else {
	ammoCrateOtherSide.renderer.enabled = true;
	}
	
ammoOnscreen = true;

	// Disables the crate's drag collider so the new crate cannot be pulled off until OpenLid
	// enables it again.
	ammoControlCollider.active = false;
	
	ammoAttached = true;
	
	clipIndicator.enabled = false;
	
	yield return new WaitForSeconds (1.6f);
	
	audio.PlayOneShot(ammoBoxAttach);
	yield return new WaitForSeconds (0.5f);
	
	audio.PlayOneShot(ammoChainAttach);
	
	isBusy = false;

ammo = 250;
TutorialStep(8);	
	}}

/// <summary>
/// Refills to 250 without changing chambered. The animation chosen depends on whether the slide is
/// top-locked.
/// </summary>
public virtual IEnumerator Bump () {
ammo = 250;
audio.PlayOneShot(reload3);
Debug.Log("Bumped");
if(topLock == false) {
		gunBody.animation.Rewind ("Bump");
		gunBody.animation.Play ("Bump");
} else {
	gunBody.animation.Rewind ("BumpToplock");
		gunBody.animation.Play ("BumpToplock");
}
yield return new WaitForSeconds (0.3f);
}

/// <summary>
/// Casts from the pressed point up to 5 units and fires when the first hit is the collider named
/// TriggerControl. It uses the same gating and ammo bookkeeping as FireFromButton and is skipped
/// entirely while isFiring.
/// </summary>
public virtual void CheckColliders() {
	if(isFiring == false) {
	Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
	RaycastHit hit;
	
	if (Physics.Raycast (ray, out hit, 5.0f))
   		{
    	if (hit.collider.name == "TriggerControl") {
    		
    		triggerHeldDown = true;
    		
    		cameraControlScript.SetNavigate(false);
    		
	if(!autoFireHold) {
	currentTapReference = triggerTapReference;
	}
				if(!isBusy) {
	if((chambered == true)&&(lidOpen == false)) {
	FireGun();
	StartCoroutine(ConstantFireTimer());
	
	if(ammo == 0) {
	chambered = false;
	}
	
	if(ammo > 0) {
	ammo--;
	}
	
	if((unlimitedAmmo == true)&&(needsBump == true)) {
		chambered = false;
		}
	
	StartCoroutine(triggerHold());
	} else {
	Debug.Log("Not Chambered");
	audio.PlayOneShot(emptyClick);
	}
	}
	
	}}}
}

/// <summary>
/// Sets isBusy, which only a release clears, so no further button or shake shots happen while the
/// finger stays down. With ammo already 0, this is the last chambered round, so the tutorial shows
/// step 4.
/// </summary>
public virtual void FireGun() {
isBusy = true;

if((isTutorialOn == true)&&(firstBulletFired == false)) {
firstBulletFired = false;

StartCoroutine(FadeOut(TutorialTrigger));
}

if(ammo == 0) {
	TutorialStep(4);
}

gunBody.animation.Rewind ("Fire");
gunBody.animation.Play ("Fire");

// StartCoroutine runs LoadNextAmmoLink's ammo check at once, before the caller decrements ammo, so
// the last chambered round (ammo 0) hides the chain.
StartCoroutine(LoadNextAmmoLink());
StartCoroutine(EjectShell());
if(waterCooled) {
StartCoroutine(ChainDance());
}
Flash();
}

/// <summary>
/// Steps the dangling chain's texture x offset by 1/32 every 0.033 s: offsets 1 to 4, then 5 to 8
/// only if the trigger is already released, then back to 0. Under auto fire each shot plays only
/// the first half.
/// </summary>
public virtual IEnumerator ChainDance() {

for (float i = 1; i < 5; i += 1) {
		yield return new WaitForSeconds (0.033f);
		dangleChain.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.03125f * i, 0));
		}
		
if(!triggerHeldDown) {
		for (float i2 = 5; i2 < 9; i2 += 1) {
		yield return new WaitForSeconds (0.033f);
		dangleChain.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.03125f * i2, 0));
		}
		}
		
		dangleChain.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0, 0));
}

public virtual IEnumerator EjectShell() {
GameObject shellToEject = null;
int temp1;
// Random.Range with int arguments excludes the upper bound, so the result is 0, 1 or 2 and one of
// the three shell prefabs is always chosen.
temp1 = Random.Range(0, 3);

	int temp2 = temp1;

		if(temp2 == 0) {
		//shell1
		shellToEject = Instantiate(physicsShellPrefab,shellEjectParent.transform.position,shellEjectParent.transform.rotation) as GameObject;
		} else if(temp2 == 1) {
		//shell2
		shellToEject = Instantiate(physicsShellPrefab2,shellEjectParent.transform.position,shellEjectParent.transform.rotation) as GameObject;
		} else if(temp2 == 2) {
		//shell3
		shellToEject = Instantiate(physicsShellPrefab3,shellEjectParent.transform.position,shellEjectParent.transform.rotation) as GameObject;
		}
		
		// In slow motion the push is doubled and the sideways spread widened from ±0.04 to ±0.08.
		if(isSlowMo == false) 
		{
		shellToEject.rigidbody.AddForce( shellToEject.transform.TransformDirection(Vector3.up)* -0.085f + new Vector3(Random.Range(-0.04f, 0.04f), 0, 0));
		} else {
		shellToEject.rigidbody.AddForce( shellToEject.transform.TransformDirection(Vector3.up)* -0.17f + new Vector3(Random.Range(-0.08f, 0.08f), 0, 0));
		}
		
	// The shell sound plays 0.3 scaled seconds after ejection from the next source in
	// shellSoundMaker, whose index wraps at the array length.
	yield return new WaitForSeconds(0.3f);
	shellSoundMaker[shellSoundEmitter].Stop();
	shellSoundMaker[shellSoundEmitter].Play();
	
	shellSoundEmitter++;
	
	if(shellSoundEmitter == shellSoundMaker.Length) {
	shellSoundEmitter = 0;
	}
	
}

public virtual void UpdateClip() {

}

/// <summary>
/// Unsilenced shots enable the muzzle flash, reset its animationIndex to 0 and restart the next
/// pooled source with Stop then Play. Silenced shots only play a one-shot on this object's audio
/// source.
/// </summary>
public virtual void Flash() {
	if(silenced == false) {
	newMuzzleFlash.active = true;
	
	newMuzzleAnimationScript.animationIndex = 0;
	
		soundMaker[soundEmitter].Stop();
		soundMaker[soundEmitter].Play();
		soundEmitter++;

		if(soundEmitter == soundMaker.Length) {
		soundEmitter = 0;
		}
	
	} else {
		audio.PlayOneShot(silencedGunShot);
	}
}

public virtual void EjectBullet() {
}

/// <summary>
/// Holds isFiring for 0.2 scaled seconds, about 0.8 real seconds in slow motion.
/// </summary>
public virtual IEnumerator triggerHold() {
isFiring = true;
yield return new WaitForSeconds (0.2f);
isFiring = false;
}

public virtual void CheckSlide() {}

/// <summary>
/// Switches _MainTex on the listed gun meshes between the filtered and unfiltered textures and
/// records the choice in textureFiltered.
/// </summary>
public virtual void SetFilteredTexture(bool filterSetting)
{
	if(filterSetting == false) {
		textureFiltered = false;
		gunBody.renderer.material.SetTexture("_MainTex", unfilteredTexture);
		slide.renderer.material.SetTexture("_MainTex", unfilteredTexture);
		innerBarrel.renderer.material.SetTexture("_MainTex", unfilteredTexture);
		chamberHandle.renderer.material.SetTexture("_MainTex", unfilteredTexture);
		gunBack.renderer.material.SetTexture("_MainTex", unfilteredTexture);
		backCradle.renderer.material.SetTexture("_MainTex", unfilteredTexture);
		backCradleOtherSide.renderer.material.SetTexture("_MainTex", unfilteredTexture);
		waterBarrel.renderer.material.SetTexture("_MainTex", unfilteredTexture);
		waterBarrelOtherSide.renderer.material.SetTexture("_MainTex", unfilteredTexture);
		airBarrel.renderer.material.SetTexture("_MainTex", unfilteredTexture);
		airBarrelOtherSide.renderer.material.SetTexture("_MainTex", unfilteredTexture);
		waterCan.renderer.material.SetTexture("_MainTex", unfilteredTexture);
		waterCanOtherSide.renderer.material.SetTexture("_MainTex", unfilteredTexture);
		tripod.renderer.material.SetTexture("_MainTex", unfilteredTexture);
		tripodOtherSide.renderer.material.SetTexture("_MainTex", unfilteredTexture);
		dangleChain.renderer.material.SetTexture("_MainTex", unfilteredTexture);
		airSights.renderer.material.SetTexture("_MainTex", unfilteredTexture);
		airSightsOtherSide.renderer.material.SetTexture("_MainTex", unfilteredTexture);
		waterSights.renderer.material.SetTexture("_MainTex", unfilteredTexture);
		waterSightsOtherSide.renderer.material.SetTexture("_MainTex", unfilteredTexture);
		ammoCrate.renderer.material.SetTexture("_MainTex", unfilteredTexture);
		ammoLid.renderer.material.SetTexture("_MainTex", unfilteredTexture);
		ammoCrateOtherSide.renderer.material.SetTexture("_MainTex", unfilteredTexture);
	} else {
		textureFiltered = true;
		gunBody.renderer.material.SetTexture("_MainTex", filteredTexture);
		slide.renderer.material.SetTexture("_MainTex", filteredTexture);
		innerBarrel.renderer.material.SetTexture("_MainTex", filteredTexture);
		chamberHandle.renderer.material.SetTexture("_MainTex", filteredTexture);
		gunBack.renderer.material.SetTexture("_MainTex", filteredTexture);
		backCradle.renderer.material.SetTexture("_MainTex", filteredTexture);
		backCradleOtherSide.renderer.material.SetTexture("_MainTex", filteredTexture);
		waterBarrel.renderer.material.SetTexture("_MainTex", filteredTexture);
		waterBarrelOtherSide.renderer.material.SetTexture("_MainTex", filteredTexture);
		airBarrel.renderer.material.SetTexture("_MainTex", filteredTexture);
		airBarrelOtherSide.renderer.material.SetTexture("_MainTex", filteredTexture);
		waterCan.renderer.material.SetTexture("_MainTex", filteredTexture);
		waterCanOtherSide.renderer.material.SetTexture("_MainTex", filteredTexture);
		tripod.renderer.material.SetTexture("_MainTex", filteredTexture);
		tripodOtherSide.renderer.material.SetTexture("_MainTex", filteredTexture);
		dangleChain.renderer.material.SetTexture("_MainTex", filteredTexture);
		airSights.renderer.material.SetTexture("_MainTex", filteredTexture);
		airSightsOtherSide.renderer.material.SetTexture("_MainTex", filteredTexture);
		waterSights.renderer.material.SetTexture("_MainTex", filteredTexture);
		waterSightsOtherSide.renderer.material.SetTexture("_MainTex", filteredTexture);
		ammoCrate.renderer.material.SetTexture("_MainTex", filteredTexture);
		ammoLid.renderer.material.SetTexture("_MainTex", filteredTexture);
		ammoCrateOtherSide.renderer.material.SetTexture("_MainTex", filteredTexture);
	} 
}

/// <summary>
/// Runs every held frame and handles four drag controls, picked by the name of the collider hit
/// first within 5 units.
/// </summary>
public virtual void SlideTouch () {

Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
	RaycastHit hit;
	
	if (Physics.Raycast (ray, out hit, 5.0f))
   		{
   		if (hit.collider.name == "SlideControl") {
	cameraControlScript.SetNavigate(false);
	
	if(slideOffsetCalc == false) {
	slideOffset = hit.point.x;
	slideOffsetCalc = true;
	}
	
	// slideCalc is the slide's rest x plus the drag distance. For example, with rest 0, a start
	// hit at 0.5 and a current hit at 0.3, it is -0.2, which is inside the range, so the slide
	// moves there. A drag to 0.21 gives -0.29, which leaves the slide in place but still counts as
	// full travel in Update. Drags forward of rest are ignored.
	slideCalc = slideReturnPosition + hit.point.x - slideOffset;
	if(slideCalc > -0.28f) {
	if(slideCalc < slideReturnPosition) {
	Vector3 slidePosition = slide.transform.position;
	slidePosition.x = slideCalc;
	slide.transform.position = slidePosition;
		}
		}
	userSliding = true;
	}
	
	if((hit.collider.name == "TiltControl")&&(zoomedIn == false)) {
	
	if(tiltControlTouched == false) {
	tiltControlOriginalPosition = hit.point.y;
	tiltControlTouched = true;
	}
	
	tiltControlCurrentPosition = hit.point.y;
	
	tiltControlOffset = tiltControlCurrentPosition - tiltControlOriginalPosition;
	
	// Each world unit of vertical drag becomes 250 degrees of tilt. A drag of 0.1 gives 25°, which
	// is applied; 0.2 gives 50°, which is outside the -75 to 30 range, so the gun keeps its last
	// angle.
	tiltControlAdjustedOffset = tiltControlOffset * 250;
	  
	      if(tiltControlAdjustedOffset > -75) {
	       if(tiltControlAdjustedOffset < 30) {
			Vector3 tiltAngles = gunBodyTransform.localEulerAngles;
			tiltAngles.z = tiltControlAdjustedOffset;
			gunBodyTransform.localEulerAngles = tiltAngles;
			
			int dangleRotation = 0;
			Vector3 dangleAngles = dangleTransform.eulerAngles;
			dangleAngles.z = dangleRotation;
			dangleTransform.eulerAngles = dangleAngles;
			}
		}}
		
	if((hit.collider.name == "LidControl")&&(isBusy==false)) {
	
	if(lidControlTouched == false) {
	lidControlOriginalPosition.x = hit.point.x;
	lidControlOriginalPosition.y = hit.point.y;
	lidControlTouched = true;
	}
	
	lidControlCurrentPosition.x = hit.point.x;
	lidControlCurrentPosition.y = hit.point.y;
	
	// The lid opens when dragged 0.05 up and closes when dragged 0.05 down or left. OpenLid and
	// CloseLid flip lidOpen at once, so later frames of the same drag do not restart them.
	if(lidControlCurrentPosition.y > lidControlOriginalPosition.y + 0.05f) {
		if(lidOpen == false) {
	StartCoroutine(OpenLid());
	}}
	
	if(lidControlCurrentPosition.y < lidControlOriginalPosition.y - 0.05f) {
		if(lidOpen == true) {
	StartCoroutine(CloseLid());
	}}
	
		if(lidControlCurrentPosition.x < lidControlOriginalPosition.x - 0.05f) {
		if(lidOpen == true) {
	StartCoroutine(CloseLid());
	}}
		}
	
// A drag that started on the lid cannot grab the crate, because lidControlTouched stays set until
// release.
if((hit.collider.name == "AmmoControl")&&(lidControlTouched == false)) {

	if(ammoControlTouched == false) {
		ammoControlTouched = true;
		ammoControlOriginalPosition = hit.point.y;
		
		tripodColliders.SetActiveRecursively(false);
		gunBodyColliders.SetActiveRecursively(false);
	}
	
	ammoControlCurrentPosition = hit.point.y;
	
	// The offset is the vertical drag times 10. While the crate is attached, upward drags lift it,
	// and an offset past 0.8 (a 0.08 world-unit drag) detaches it, empties the chamber and zeroes
	// ammo. Once it is detached but still on screen, the crate follows the drag in either
	// direction.
	ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10;
	
	if(ammoAttached == true) {
	if(ammoControlOffset > 0) {
		Vector3 ammoPosition = ammoTransform.localPosition;
		ammoPosition.y = ammoCrateReturnPosition + ammoControlOffset;
		ammoTransform.localPosition = ammoPosition;
	} 
	
	if(ammoControlOffset > 0.8f) {
		if(ammoAttached == true) {
			ammoAttached = false;
			chambered = false;
			ammo = 0;
			audio.PlayOneShot(ammoBoxAttach);
			TutorialStep(6);
		}
	}
	} else if(ammoOnscreen) {
		Vector3 loosePosition = ammoTransform.localPosition;
		loosePosition.y = ammoCrateReturnPosition + ammoControlOffset;
		ammoTransform.localPosition = loosePosition;
	}
}
//END OF RAY CASTER
}}

/// <summary>
/// lidOpen is set before any wait, so firing is blocked and other drags see the open lid at once.
/// In slow motion FastOpen is used with no wait. Afterwards the crate collider is enabled and the
/// tutorial moves to step 5 or 7.
/// </summary>
public virtual IEnumerator OpenLid () {
	lidOpen = true;
	audio.PlayOneShot(reload1);
	
	if(isSlowMo == false) {
		gunBody.animation.Rewind ("Open");
		gunBody.animation.Play ("Open");
	yield return new WaitForSeconds (0.2f);
	} else {
		gunBody.animation.Rewind ("FastOpen");
		gunBody.animation.Play ("FastOpen");
	}
	
	ammoChain.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,0));
	ammoControlCollider.active = true;
	
	if(ammoAttached) {
	TutorialStep(5);
	} else {
	TutorialStep(7);
	}
}

/// <summary>
/// The crate collider is disabled first, so it cannot be dragged while the lid closes. The chain
/// offset returns to -1/32 after the close wait. The tutorial then moves to step 3 if chambered,
/// step 1 if ammo remains, otherwise step 4.
/// </summary>
public virtual IEnumerator CloseLid () {
	lidOpen = false;
	
	ammoControlCollider.active = false;

if(isSlowMo == false) {
		gunBody.animation.Rewind ("Close");
		gunBody.animation.Play ("Close");
	yield return new WaitForSeconds (0.4f);
	ammoChain.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-0.03125f));
} else {
		gunBody.animation.Rewind ("FastClose");
		gunBody.animation.Play ("FastClose");
		yield return new WaitForSeconds (0.1f);
		ammoChain.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-0.03125f));
	}
	
		audio.PlayOneShot(reload2);
		
		if(chambered) {
	TutorialStep(3);
	} else {
		if(ammo > 0) {
		TutorialStep(1);
		} else {
	TutorialStep(4);
	}
	}
}

/// <summary>
/// Hides the crate and chain on both sides and shows the clip indicator, which Reload hides again.
/// </summary>
public virtual void GetNewAmmo() {
audio.PlayOneShot(ammoBoxDrop);
ammoCrate.renderer.enabled = false;
ammoLid.renderer.enabled = false;
ammoCrateOtherSide.renderer.enabled = false;
ammoChain.renderer.enabled = false;

clipIndicator.enabled = true;

TutorialStep(7);

}

/// <summary>
/// On the normal side, steps the chain texture offset to -1/32, -2/32 and -3/32 about 0.033 s
/// apart. With no ammo at the time of the shot, the chain is hidden instead.
/// </summary>
public virtual IEnumerator LoadNextAmmoLink () {
if(ammo > 0) {
	yield return new WaitForSeconds (0.04f);
	if(viewNormal == true) {
	ammoChain.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-0.03125f));
		
			yield return new WaitForSeconds (0.033f);
			
	ammoChain.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-0.0625f));
		
			yield return new WaitForSeconds (0.033f);
		
	ammoChain.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-0.09375f));
			
			}
	} else {
	ammoChain.renderer.enabled = false;
	}
}

/// <summary>
/// Always records the step and its text, even when the tutorial is off, so ToggleTutorialObjects
/// can later show the recorded step. Marker positions are in normalized screen coordinates and
/// depend on viewNormal. Fades and arrow animations start only while the tutorial is on.
/// </summary>
public virtual void TutorialStep (int newStep) {
tutorialStep = newStep;

Vector3 arrowScale;

switch (tutorialStep) {
	case 1 :
		tutorialText.texture = tutorialStep1;
		if(viewNormal == true) {
			TutorialSlide.transform.position = new Vector3(0.3526f,0.6828f,1);
			TutorialArrow.transform.position = new Vector3(0.2106f,0.6022f,1);
			arrowScale = TutorialArrow.transform.localScale;
			arrowScale.x = 0;
			TutorialArrow.transform.localScale = arrowScale;
			
			arrowDestination = 0.072f;
		} else {
			TutorialSlide.transform.position = new Vector3(0.6417f,0.6828f,1);
			TutorialArrow.transform.position = new Vector3(0.6932f,0.6022f,1);
			arrowScale = TutorialArrow.transform.localScale;
			arrowScale.x = -0.2f;
			TutorialArrow.transform.localScale = arrowScale;
			
			arrowDestination = 0.906f;
		}
		
		if(isTutorialOn) {
		
		if(!TutorialSlide.enabled) {
		StartCoroutine(FadeIn(TutorialSlide));
		}
		
		if(!TutorialArrow.enabled) {
		StartCoroutine(FadeIn(TutorialArrow));
		}
		
		StartCoroutine(AnimateArrow());
		
		if(TutorialArrowVertical.enabled) {
		StartCoroutine(FadeOut(TutorialArrowVertical));
		}
		}
	break;
	
	case 2 :
		tutorialText.texture = tutorialStep2;
		
		if(isTutorialOn) {
		if(TutorialArrow.enabled) {
		StartCoroutine(FadeOut(TutorialArrow));
		}
		
		if(TutorialSlide.enabled) {
		StartCoroutine(FadeOut(TutorialSlide));
		}
		}
	break;
	
	case 3 :
		tutorialText.texture = tutorialStep3;
		
		if(viewNormal == true) {
		TutorialTrigger.transform.position = new Vector3(0.1103f,0.5959f,1);
		} else {
		TutorialTrigger.transform.position = new Vector3(0.868f,0.5959f,1);
		}
		
		if(isTutorialOn) {
			
		if(!TutorialTrigger.enabled) {
		StartCoroutine(FadeIn(TutorialTrigger));
		}
		
		if(TutorialArrow.enabled) {
		StartCoroutine(FadeOut(TutorialArrow));
		}
		
		if(TutorialArrowVertical.enabled) {
		StartCoroutine(FadeOut(TutorialArrowVertical));
		}
		}
	break;
	
	case 4 :
		tutorialText.texture = tutorialStep4;
		if(viewNormal == true) {
			TutorialArrowVertical.transform.position = new Vector3(0.2459f,0.6356f,1);
			
			arrowDestinationVertical = 0.84f;
		} else {
			TutorialArrowVertical.transform.position = new Vector3(0.6609f,0.6356f,1);
			
			arrowDestinationVertical = 0.84f;
		}
		
		if(isTutorialOn) {
		if(TutorialSlide.enabled) {
		StartCoroutine(FadeOut(TutorialSlide));
		}
		if(!TutorialArrowVertical.enabled) {
		StartCoroutine(FadeIn(TutorialArrowVertical));
		}
		if(TutorialTrigger.enabled)
		{
		StartCoroutine(FadeOut(TutorialTrigger));
		}
		
		if(!arrowAnimatingVertical) {
		StartCoroutine(AnimateArrowVertical());
		}
		}
	break;
	
	case 5 :
	
		tutorialText.texture = tutorialStep5;
		
		if(viewNormal == true) {
			TutorialArrowVertical.transform.position = new Vector3(0.3609f,0.3893f,1);
			
			arrowDestinationVertical = 0.84f;
		} else {
			TutorialArrowVertical.transform.position = new Vector3(0.5893f,0.3008f,1);
			
			arrowDestinationVertical = 0.84f;
		}
		
		if(isTutorialOn) {
		if(TutorialSlide.enabled) {
		StartCoroutine(FadeOut(TutorialSlide));
		}
		
		if(TutorialArrow.enabled) {
		StartCoroutine(FadeOut(TutorialArrow));
		}
	
		if(!TutorialArrowVertical.enabled) {
		StartCoroutine(FadeIn(TutorialArrowVertical));
		}
		
		if(TutorialTrigger.enabled)
		{
		StartCoroutine(FadeOut(TutorialTrigger));
		}
		
		if(!arrowAnimatingVertical) {
		StartCoroutine(AnimateArrowVertical());
		}
		}
		
	break;
	
	case 6 :
	tutorialText.texture = tutorialStep6;
	
	if(isTutorialOn) {
		if(TutorialSlide.enabled) {
		StartCoroutine(FadeOut(TutorialSlide));
		}
		
		if(TutorialArrow.enabled) {
		StartCoroutine(FadeOut(TutorialArrow));
		}
	
		if(TutorialArrowVertical.enabled) {
		StartCoroutine(FadeOut(TutorialArrowVertical));
		}
		
		if(TutorialTrigger.enabled)
		{
		StartCoroutine(FadeOut(TutorialTrigger));
		}
	}
	break;
	
	case 7 :
		tutorialText.texture = tutorialStep7;
		
		if(isTutorialOn) {
		if(TutorialSlide.enabled) {
		StartCoroutine(FadeOut(TutorialSlide));
		}
		
		if(TutorialArrow.enabled) {
		StartCoroutine(FadeOut(TutorialArrow));
		}
	
		if(TutorialArrowVertical.enabled) {
		StartCoroutine(FadeOut(TutorialArrowVertical));
		}
		
		if(TutorialTrigger.enabled)
		{
		StartCoroutine(FadeOut(TutorialTrigger));
		}
		}
	break;
	
	case 8 :
		tutorialText.texture = tutorialStep8;
		
		if(viewNormal == true) {
			TutorialArrow.transform.position = new Vector3(0.4523f,0.8f,1);
			arrowScale = TutorialArrow.transform.localScale;
			arrowScale.x = 0;
			TutorialArrow.transform.localScale = arrowScale;
			
			arrowDestination = 0.145f;
		} else {
			TutorialArrow.transform.position = new Vector3(0.4072f,0.8f,1);
			arrowScale = TutorialArrow.transform.localScale;
			arrowScale.x = -0.2f;
			TutorialArrow.transform.localScale = arrowScale;
			
			arrowDestination = 0.76f;
		}
		
		if(isTutorialOn) {
		
		if(!TutorialArrow.enabled) {
		StartCoroutine(FadeIn(TutorialArrow));
		}
		
		if(!arrowAnimating) {
		StartCoroutine(AnimateArrow());
		}
		}
	break;
}

}

/// <summary>
/// Raises alpha from 0 by 0.025 per frame up to 0.5, about 20 frames regardless of time scale, then
/// sets exactly 0.5.
/// </summary>
public virtual IEnumerator FadeIn (GUITexture fadeIn) {
Color fadeColor = fadeIn.color;
fadeColor.a = 0;
fadeIn.color = fadeColor;
fadeIn.enabled = true;

	for(float i = 0; i < 0.5f; i += 0.025f) {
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
/// Lowers alpha from 0.5 by 0.025 per frame, then disables the texture and restores alpha to 0.5.
/// Code that only checks enabled therefore sees the texture as visible until the fade finishes.
/// </summary>
public virtual IEnumerator FadeOut(GUITexture fadeOut) {
Color fadeColor;

	for(float i = 0.5f; i > 0; i -= 0.025f) {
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

public virtual void Main () {
	// Looks up the camera control and muzzle animation components and hides the muzzle flash until
	// Flash enables it.
	cameraControlScript = mainCamera.GetComponent(typeof(B30CameraControl)) as B30CameraControl;
	
	newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
	
	newMuzzleFlash.active = false;
}
}
