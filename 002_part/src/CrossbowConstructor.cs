/*
 * Runs a touch-driven crossbow simulator scene. Awake binds GUI objects and loads button textures,
 * and Start caches rest positions and restores saved settings. Update then passes each touch-down
 * position in fingerPos through a chain of Check methods, which either hit-test GUI textures or
 * raycast against named colliders. The weapon cycle runs through shared flags: dragging the string
 * in SlideTouch cocks the bow, a bolt is placed by dragging it or by Reload, and PrepFireGun and
 * FireGun launch a physics bolt from FireGrenade. FixedUpdate reads the accelerometer, either to
 * turn a shake into a reload or a shot, or, in sights view, to steer the camera target. Coroutines
 * animate zoom, side switching, menus and tutorial hints, and flags such as isBusy, isFiring,
 * zooming and movingToOtherSide keep these actions from overlapping.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CrossbowConstructor : MonoBehaviour {
	/// <summary>
	/// Set in Start from two PlayerPrefs keys, and true when either key holds 1.
	/// </summary>
	public bool hasBaseWeaponPack;
	public GameObject gunBody;
	public GameObject gunFront;
	public GameObject trigger;
	public GameObject slide;
	public GameObject slideOtherSide;
	public GameObject unloadParent;
	public GameObject arcBehind;
	public GameObject sights;
	public GameObject sightsOtherSide;
	public GameObject stringObject;
	public GameObject stringObjectOtherSide;
	public GameObject railOtherSide;
	public GameObject bolt3D;
	public GameObject bolt3DFree;
	public GameObject boltControlCollider;
	public GameObject explosiveTip;
	public GameObject explosiveTipFire;
	public GameObject sightsView;
	public bool sightsViewActive = false;
	/// <summary>
	/// Position the camera is eased toward by MoveCameraToSightsView.
	/// </summary>
	public Vector3 sightsViewCameraPosition = new Vector3(-0.7897327f,0.4277877f,-0.3813951f);
	/// <summary>
	/// Added to the raw accelerometer reading in sights view so that the tilt captured on entry or
	/// on Calibrate counts as neutral.
	/// </summary>
	public Vector3 sightsCalibrationVector;
	public GameObject cameraTarget;
	public Transform cameraTargetTransform;
	/// <summary>
	/// Scales how far the camera target moves per fixed step for a given tilt in sights view.
	/// </summary>
	public float objspeed = 10.0f;
	public bool movingToSightsView;
	public Vector3 cameraTargetReturnPosition;
	public Vector3 sightsViewBoltOffset;
	public GameObject otherColliders;
	public GameObject gunBack;
	public bool sightsAttached = true;
	public GameObject rigidBricks;
	public GameObject rigidWood;
	public GameObject reloadControlCollider;
	public GameObject clipFull;
	public GameObject clipEmpty;
	public GameObject FireGrenadePrefab;
	public GameObject FireGrenadePrefabSightsView;
	public Transform fireGrenadeParent;
	public BoxCollider grenadeBounceCollider;
	public Transform explosionMarkTransform;
	public GameObject explosionMark;
	public Camera mainCamera;
	/// <summary>
	/// Stays false until the first touch release after load. That release only sets the flag, so no
	/// touch input is handled before it.
	/// </summary>
	public bool firstTouch;
	/// <summary>
	/// Touch-down position that every GUI HitTest in the Check methods reads.
	/// </summary>
	Vector3 fingerPos = new Vector3();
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
	public GUITexture arrowModeGUI;
	public Texture2D explosiveButton;
	public Texture2D regularButton;
	public GUITexture calibrateGUI;
	public GUITexture ADSViewGUI;
	public Texture2D ADSViewActiveTexture;
	public Texture2D ADSViewInactiveTexture;
	public GUITexture followIndicator;
	public Texture2D followYES;
	public Texture2D followNO;
	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public GUITexture TutorialArrow;
	public GUITexture TutorialHammer;
	public GUITexture TutorialTrigger;
	public GUITexture TutorialChamber;
	public Texture2D slideHammer;
	public Texture2D slideHammerReverse;
	/// <summary>
	/// Current tutorial hint step from 1 to 3. TutorialStep keeps it up to date even while the
	/// tutorial is hidden, so turning the tutorial on resumes at the right step.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public bool arrowAnimating;
	/// <summary>
	/// Screen x that AnimateArrow eases the tutorial arrow toward. It is set per side in
	/// TutorialStep.
	/// </summary>
	public float arrowDestination;
	public bool firstBulletFired;
	public bool skipOne;
	public GUITexture silencerAttachedGUI;
	public Texture2D silencerAttachedTexture;
	public Texture2D silencerDetachedTexture;
	public Transform cameraTransform;
	public GUITexture clipIndicator;
	public Texture2D ammoBump;
	public Texture2D ammo6;
	public Texture2D ammo5;
	public Texture2D ammo4;
	public Texture2D ammo3;
	public Texture2D ammo2;
	public Texture2D ammo1;
	public Texture2D ammo0;
	int downX;
	int downY;
	int upX;
	int upY;
	int mouseX;
	int mouseY;
	float touch1;
	float touch2;
	float touch3;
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
	public AudioClip spinChamberSound;
	public AudioClip openChamberSound;
	public AudioClip closeChamberSound;
	public AudioClip boltLoadSound;
	public AudioClip stringSlidingSound;
	public AudioClip stringSlidingSoundReverse;
	public bool slidingSoundPlayed;
	public bool slidingSoundReversePlayed;
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	public bool isSwiping;
	public bool isFiring;
	public bool isBusy;
	public bool userSliding;
	public bool triggerSliding;
	/// <summary>
	/// True when a bolt sits on the string ready to fire. FireGun clears it, and Reload and
	/// AttachBolt set it.
	/// </summary>
	public bool chambered = true;
	public bool unlimitedAmmo;
	public bool regularThumbstick;
	public bool triggerPulledBack;
	public bool silenced;
	public bool slideHold;
	/// <summary>
	/// True once the string is drawn past the cock threshold. PrepFireGun only fires a chambered
	/// bolt while this is set.
	/// </summary>
	public bool isCocked;
	public bool unloadingShells;
	public bool slidingBullets;
	public bool slidingTrigger;
	public bool movingToOtherSide;
	public bool isReloadingAuto;
	public bool zooming;
	public bool zoomedIn;
	public bool zoomedOut;
	public bool isSlowMo;
	public bool slideOffsetCalc;
	public bool triggerOffsetCalc;
	public bool hammerSoundHasTriggered;
	public bool needsBump;
	public bool topLock;
	public bool spinPositionTouched;
	public bool chamberSpinning;
	/// <summary>
	/// Slot flags that Start sets to true and AnimateShell fills from the lowest false slot upward.
	/// </summary>
	public bool position1;
	public bool position2;
	public bool position3;
	public bool position4;
	public bool position5;
	public bool position6;
	public bool viewNormal = true;
	/// <summary>
	/// Z offset added to the camera rest position. It is 0 on the normal side, 3.22 on the other
	/// side, and 1.62 while ToggleOtherSide is part way through.
	/// </summary>
	public float viewDifferentOffset;
	/// <summary>
	/// Extra height added to the camera rest position during a side switch. It is 0.175 mid-move
	/// and 0 otherwise.
	/// </summary>
	public float viewHeightJumpOffset;
	public int ammo = 6;
	public int shellsInChamber = 6;
	public int spentShellsInChamber;
	public int zoomDirection;
	public int zoomPivot;
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	public float slideOffset;
	/// <summary>
	/// Unclamped string x computed in SlideTouch. Update compares it against the cock thresholds,
	/// and the touch release uses it to set the sound volume.
	/// </summary>
	public float slideCalc;
	public float slideReturnPosition;
	public float slideReturnPositionOtherSide;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	public float triggerReturnPositionLocal;
	public float slowMoFactor;
	public float inputAcceleration;
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	public float lastTime;
	/// <summary>
	/// Either 0 or -0.238. It is added to slideCalc so that grabbing an already cocked string
	/// starts from the cocked position instead of the rest position.
	/// </summary>
	public float topLockOffset;
	/// <summary>
	/// Delay between sprite frames in ShellSpin and BulletSpin. SlowMo switches it between 0.02 and
	/// 0.008.
	/// </summary>
	public float animationFrameTime = 0.016f;
	public int chamberPosition = 6;
	public Vector2 originalSlideTouch;
	public Vector3 lastSlideTouch;
	public float spinTouch;
	public Vector3 originalCameraPosition;
	public bool followingGrenade = false;
	/// <summary>
	/// X offset added to the camera rest position while the camera follows a launched bolt: 4.78 on
	/// the normal side, 4 on the other side, 0 when not following.
	/// </summary>
	public float grenadeFollowOffset = 0;
	/// <summary>
	/// Lerp speed factor for the sights-view camera moves. The per-step weight is Time.deltaTime
	/// times this value.
	/// </summary>
	public float smoothing = 25; 
	public bool cameraHasFollowed;
	public Vector3 fireGrenadeReturnPosition;
	public bool grenadeLaunched;
	public bool boltTouched;
	public Vector2 boltTouchPosition;
	public Transform boltTransform;
	public Vector2 boltOffset;
	public bool boltOnscreen;
	public Vector2 boltReturnPosition;
	/// <summary>
	/// Turns the bolt's local height into tilt in SlideTouch. For example, each 0.001 below a local
	/// y of 0.05 removes 2 degrees from 90.
	/// </summary>
	public float boltRotationMultiplier = 2000.0f;
	public bool boltLoading;
	public bool explosiveBoltsActive;
	public bool boltAppearing;
	public CrossbowCameraControl cameraControlScript;
	public float speed = 5.0f;
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;
	public GameObject load1;
	public GameObject load2;
	public GameObject load3;
	public GameObject load4;
	public GameObject load5;
	public GameObject load6;
	public GameObject unload1;
	public GameObject unload2;
	public GameObject unload3;
	public GameObject unload4;
	public GameObject unload5;
	public GameObject unload6;
	public float reloadOffset;
	public bool reloadOffsetCalc;
	public float reloadCalc;
	public Vector3 reloadReturnPosition;
	public float reloadReturnPositionY;
	/// <summary>
	/// Spacing on x between the first two load objects, measured in Start.
	/// </summary>
	public float distanceBetweenBullets;
	public int bulletsToMove;
	public bool chamberOut;
	public bool load1Ready;
	public bool load2Ready;
	public bool load3Ready;
	public bool load4Ready;
	public bool load5Ready;
	public bool load6Ready;
	public Vector3 reloadColliderPosition;
	
	/// <summary>
	/// GameObject.Find takes a hierarchy path, and Resources.Load with as Texture2D gives null when
	/// the asset is missing or is not a texture. Start and the Check methods dereference these
	/// results without checks, so every path must exist in the scene.
	/// </summary>
	public virtual void Awake() {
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
		settingsButtonActiveGUI = Resources.Load ("SimulatorGUI/Menu-SettingsActive") as Texture2D;
		settingsButtonInactiveGUI = Resources.Load ("SimulatorGUI/Menu-SettingsInactive") as Texture2D;
		fireButtonActiveGUI = Resources.Load ("SimulatorGUI/Menu-FireActive") as Texture2D;
		fireButtonInactiveGUI = Resources.Load ("SimulatorGUI/Menu-FireInactive") as Texture2D;
		zoomButtonActiveGUI = Resources.Load ("SimulatorGUI/Menu-ZoomActive") as Texture2D;
		zoomButtonInactiveGUI = Resources.Load ("SimulatorGUI/Menu-ZoomInactive") as Texture2D;
		tutorialButtonActiveGUI = Resources.Load ("SimulatorGUI/Menu-TutorialActive") as Texture2D;
		tutorialButtonInactiveGUI = Resources.Load ("SimulatorGUI/Menu-TutorialInactive") as Texture2D;
		slowMo2DTexture = Resources.Load ("SimulatorGUI/Menu-MotionSlow") as Texture2D;
		fastMo2DTexture = Resources.Load ("SimulatorGUI/Menu-MotionNormal") as Texture2D;
		unlimitedAmmoTexture = Resources.Load ("SimulatorGUI/Menu-AmmoUnlimited") as Texture2D;
		limitedAmmoTexture = Resources.Load ("SimulatorGUI/Menu-AmmoLimited") as Texture2D;
		regularControlTexture = Resources.Load ("SimulatorGUI/Menu-ThumbstickRegular") as Texture2D;
		invertedControlTexture = Resources.Load ("SimulatorGUI/Menu-ThumbstickInverted") as Texture2D;
	}
	
	/// <summary>
	/// Looks up the camera-control component on mainCamera. Start and most handlers dereference
	/// cameraControlScript, so this lookup must have happened before they run.
	/// </summary>
	public virtual void Main () {
		cameraControlScript = mainCamera.GetComponent(typeof(CrossbowCameraControl)) as CrossbowCameraControl;
	}
	
	/// <summary>
	/// Ends the analytics session when the app is paused, with a 120000 ms (two minute)
	/// continuation window, and starts a session again on resume.
	/// </summary>
	public virtual void OnApplicationPause(bool paused){
		if(paused == true){
			FlurryAndroid.setContinueSessionMillis(120000);
			FlurryAndroid.onEndSession();	
		}else{			
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");			
		}
	}
	// Use this for initialization
	public virtual void Start () {
		// Fixes the screen to landscape, because the touch mapping and the GUI layout assume it.
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		// Lowers gravity to -1 on y, well below the physics default of -9.81, so launched bolts
		// fly on long, slow arcs.
		Physics.gravity = new Vector3(0,-1,0);
		// PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install has no weapon pack.
		if(PlayerPrefs.GetInt("testbaseweaponpack") == 1 || PlayerPrefs.GetInt("paidVersion") == 1){
			hasBaseWeaponPack = true;
		}else{
			hasBaseWeaponPack = false;
		}
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		ammo = 6;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// Must run before any string or trigger drag, because SlideTouch clamps against these
		// cached rest positions and the touch release snaps back to them.
		cacheReturnPosition();
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		// GetFloat returns 0 when nothing is saved, so only an explicit stored -1 selects the
		// inverted thumbstick and every other value means regular.
		float thumbstickChoice = PlayerPrefs.GetFloat("thumbstickDirection");
		if(thumbstickChoice == -1){
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
			regularThumbstick = false;
		}else{
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
			regularThumbstick = true;
		}
		animationFrameTime = 0.016f;
		slowMoFactor = 1;
		// Caches load1's world position and the x gap to load2. For example, load objects at x
		// 0.30 and 0.25 give a spacing of 0.05.
		reloadReturnPosition = load1.transform.position;
		distanceBetweenBullets = load1.transform.position.x - load2.transform.position.x;
		position1 = true;
		position2 = true;
		position3 = true;
		position4 = true;
		position5 = true;
		position6 = true;
		Time.timeScale = 1;
		slowMoFactor = 1;
		// Cached so ToggleOtherSide can shift the bolt spawn point for the other side and restore
		// it exactly afterwards.
		fireGrenadeReturnPosition = fireGrenadeParent.transform.localPosition;	
		// Parents the bolt's touch collider to the bolt mesh so the collider moves with the bolt
		// during drags and animations.
		boltControlCollider.transform.parent = bolt3D.transform;
	}
	
	public virtual void AnimationTest() {
		
	}
	
	/// <summary>
	/// Plays 16 frames of a 4x4 block of sprite cells, each cell 0.0625 of the texture, with one
	/// frame every 0.016 seconds scaled by slowMoFactor. It then commits shellRef as the new ammo
	/// count. A shellRef outside 1 to 6 plays the animation and changes nothing.
	/// </summary>
	public virtual IEnumerator AnimateShell(GameObject shell, int shellRef) {
		yield return new WaitForSeconds(0);
		float j = 0;
		while(j < 4){
			float i = 0;
			while(i < 4){
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(i * 0.0625f, j * -0.0625f));
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				i++;			
			}
			j++;	
		}
		yield return new WaitForSeconds(0.192f * slowMoFactor);
		// Each case sets ammo and shellsInChamber to shellRef, hides that load object, and marks
		// the lowest slot from 1 to shellRef that is still false as true. For example, shellRef 3
		// with position1 true and position2 false sets position2. Case 1 sets position1 without
		// checking.
		switch(shellRef){
			case 1:
				clipIndicator.guiTexture.texture = ammo1;
				load1.active = false;
				ammo = 1;
				shellsInChamber = 1;
				position1 = true;
				break;
			case 2:
				clipIndicator.guiTexture.texture = ammo2;
				load2.active = false;
				ammo = 2;
				shellsInChamber = 2;
				if(position1)
					position2 = true;
				else
					position1 = true;
				break;
			case 3:
				clipIndicator.guiTexture.texture = ammo3;
				load3.active = false;
				ammo = 3;
				shellsInChamber = 3;
				if(position1){
					if(position2){
						position3 = true;
					}else{
						position2 = true;
					}
				}else{
					position1 = true;
				}
				break;
			case 4:
				clipIndicator.guiTexture.texture = ammo4;
				load4.active = false;
				ammo = 4;
				shellsInChamber = 4;
				if(position1){
					if(position2){
						if(position3){
							position4 = true;
						}else{
							position3 = true;
						}
					}else{
						position2 = true;
					}
				}else{
					position1 = true;
				}
				break;
			case 5:
				clipIndicator.guiTexture.texture = ammo5;
				load5.active = false;
				ammo = 5;
				shellsInChamber = 5;
				if(position1){
					if(position2){
						if(position3){
							if(position4){
								position5 = true;
							}else{
								position4 = true;
							}
						}else{
							position3 = true;
						}
					}else{
						position2 = true;
					}
				}else{
					position1 = true;
				}
				break;
			case 6:
				clipIndicator.guiTexture.texture = ammo6;
				load6.active = false;
				ammo = 6;
				shellsInChamber = 6;
				if(position1){
					if(position2){
						if(position3){
							if(position4){
								if(position5){
									position6 = true;
								}else{
									position5 = true;
								}
							}else{
								position4 = true;
							}
						}else{
							position3 = true;
						}
					}else{
						position2 = true;
					}
				}else{
					position1 = true;
				}
				break;
			default: break;
		}
	}
	
	/// <summary>
	/// Records the rest poses that SlideTouch, the touch release, Calibrate and ToggleSightsView
	/// return to: world x of both strings and the trigger, local x of the trigger, and the camera
	/// target's local position.
	/// </summary>
	public virtual void cacheReturnPosition() {
		slideReturnPosition = slide.transform.position.x;
		triggerReturnPosition = trigger.transform.position.x;
		triggerReturnPositionLocal = trigger.transform.localPosition.x;
		slideReturnPositionOtherSide = slideOtherSide.transform.position.x;
		cameraTargetReturnPosition = cameraTargetTransform.localPosition;
	}
	
	public virtual void FixedUpdate () {
		if(!sightsViewActive){
			// This is a low-pass filter with a weight of 0.1 on the new sample. For example, a
			// reading of 1.0 against a filtered value of 0 gives 0.1, then 0.19 on the next step.
			// Each axis keeps its own history, and each delta below subtracts the filtered value
			// of its own axis.
			myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * (1.0f - 0.1f);
			myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * (1.0f - 0.1f);
			myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * (1.0f - 0.1f);
			// Each delta is what remains after taking away the filtered value, so slow tilt
			// cancels out and only sudden jolts remain. Input.acceleration is in units of g, so a
			// jolt above 2.2 g counts as a shake.
			float deltaX = Input.acceleration.x - myAccelerometer1;
			float deltaY = Input.acceleration.y - myAccelerometer2;
			float deltaZ = Input.acceleration.z - myAccelerometer3;
			float shakeAcceleration = Mathf.Sqrt(deltaX*deltaX + deltaY*deltaY + deltaZ*deltaZ);
			if(shakeAcceleration >= 2.2f){
				// Shakes less than 0.5 s of game time apart are ignored. Time.time follows
				// timeScale, so under slow motion at 0.25 this becomes 2 s of real time.
				if(Time.time > lastTime + 0.5f){
					// A shake reloads when chamberOut is set, and otherwise fires, but only when
					// no shot or other action is already running.
					if(chamberOut)
						StartCoroutine(Reload());
					else if (!isFiring && !isBusy)
						FireFromButton();
					lastTime = Time.time;
				}
			}
		}else{
			// While the camera is easing into or out of sights view, tilt steering is suspended.
			if(!movingToSightsView){
				Vector3 dir = Vector3.zero;
				Vector3 accelerometer = Input.acceleration;
				accelerometer = sightsCalibrationVector + accelerometer;
				// Device x tilt drives the target's vertical axis (negated), device y tilt drives
				// depth, and local x never moves.
				dir.x = 0;
				dir.y = -accelerometer.x;
				dir.z = accelerometer.y;
				// Vectors longer than 1 are normalized, so small tilts stay proportional but steep
				// tilts cannot move the target faster.
				if (dir.sqrMagnitude > 1)
					dir.Normalize();
				// For example, with a fixed step of 0.02 s, a calibrated x tilt of 0.5 moves the
				// target -0.5 × 0.02 × 10 = -0.1 units on y per step.
				dir *= Time.fixedDeltaTime;
				cameraTargetTransform.Translate(dir*objspeed);
				// Holds the target inside a box of z from -1.47 to 0.6 and y from -0.3 to 0.8, so
				// the aim cannot leave the scene.
				float newZ = Mathf.Clamp(cameraTargetTransform.localPosition.z, -1.47f, 0.6f);
				Vector3 v0 = cameraTargetTransform.localPosition;
				v0.z = newZ;
				cameraTargetTransform.localPosition = v0;
				float newY = Mathf.Clamp(cameraTargetTransform.localPosition.y, -0.3f, 0.8f);
				Vector3 v1 = cameraTargetTransform.localPosition;
				v1.y = newY;
				cameraTargetTransform.localPosition = v1;
				cameraTransform.LookAt(cameraTargetTransform);			
			}
		}
	}
	
	public virtual void Update () {
		// Outside sights view, the camera eases each frame toward its rest position plus the
		// follow, height and side offsets. Time.deltaTime shrinks under slow motion, and dividing
		// by slowMoFactor (0.25) restores the same real-time easing speed.
		if(!sightsViewActive){
			if(!zoomedIn){
				// The inequality test leaves out viewHeightJumpOffset, but the lerp target
				// includes it.
				if(mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset, 0, viewDifferentOffset)){
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25/slowMoFactor);
				}
			}else{
				// When zoomed in, only z is eased, so the side offset still applies and the x and
				// y that were zoomed onto are kept.
				if(mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset){
					float cameraPosition = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25/slowMoFactor);
					Vector3 newCameraPosition = cameraTransform.position;
					newCameraPosition.z = cameraPosition;
					cameraTransform.position = newCameraPosition;
				}
			}
		}
		// The cock threshold is -0.143 on the normal side and -0.148 on the other side. On the
		// first frame past it, pullBack plays once and the tutorial moves to step 3 if a bolt is
		// chambered, or to step 2 if not.
		if(userSliding == true){
			if(viewNormal){
				if(slideCalc < -0.143f){
					if(!hammerSoundHasTriggered){
						audio.PlayOneShot(pullBack);
						hammerSoundHasTriggered = true;
						if(chambered)
							TutorialStep(3);
						else
							TutorialStep(2);
					}
				}
			}else{
				if(slideCalc < -0.148f){
					if(!hammerSoundHasTriggered){
						audio.PlayOneShot(pullBack);
						hammerSoundHasTriggered = true;
						if(chambered)
							TutorialStep(3);
						else
							TutorialStep(2);
					}
				}
			}
		}
		// On Android the back key arrives as Escape. Time settings are restored before the scene
		// change, and the target scene name is stored in PlayerPrefs for the Loading scene to
		// read.
		if(Input.GetKeyUp(KeyCode.Escape)){
			if(firstTouch){
				Time.timeScale = 1;
				Time.fixedDeltaTime = 0.033f;
				PlayerPrefs.SetString("LoadLevel", "GunSelection3");
				audio.PlayOneShot(menuSound1);
				Application.LoadLevel("Loading");
			}
		}
		if(Input.GetKeyUp(KeyCode.Menu)){
			if(firstTouch){
				audio.PlayOneShot(menuSound1);
				// Started by name, so that StopCoroutine by name could stop it.
				StartCoroutine("ToggleSettings");
			}
		}
		// Every Check method tests the same fingerPos, so one tap over overlapping controls can
		// trigger several of them. With the settings menu open, only the menu checks run, and the
		// accessories state narrows them further.
		if(Input.GetMouseButtonDown(0)){
			if(firstTouch){
				downX = (int) Input.mousePosition.x;
				downY = (int) Input.mousePosition.y;
				fingerPos = Input.mousePosition;
				if(!isSettingsMenu){
					CheckFollowMode();
					CheckArrowMode();
					CheckTutorial();
					CheckOtherSide();
					CheckSightsView();
					CheckZoom();
					CheckSettings();
					CheckFireButton();
					CheckReloadButton();
					// Skipped when zoomed in, because the trigger is then dragged through
					// SlideTouch instead of tapped.
					if(!zoomedIn)
						CheckColliders();
				}else{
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
		}
		// touch up
		if(Input.GetMouseButtonUp(0)){
			if(firstTouch){
				upX = (int) Input.mousePosition.x;
				upY = (int) Input.mousePosition.y;
				// Resets the fire button image and turns camera navigation back on, which many
				// Check methods turn off while they handle a tap.
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				cameraControlScript.SetNavigate(true);
				if(!isSettingsMenu){
					if(userSliding){
						// Turns draw distance into volume for the release sound: 0.08 or more of
						// pull gives full volume, 0.04 gives 0.5, and a non-negative slideCalc
						// gives silence.
						float pitcher = -slideCalc;
						pitcher = Mathf.Clamp(pitcher, 0, 0.08f);
						pitcher /= 0.08f;
						userSliding = false;
						audio.PlayOneShot(letGo, pitcher);
						// A string released short of the threshold snaps back to its cached rest x
						// and uncocks. Past the threshold, it locks at -0.143 or -0.148 with
						// topLockOffset -0.238, and if no bolt is chambered or shown, a new bolt
						// is brought on screen.
						if(!hammerSoundHasTriggered){
							slide.transform.position = new Vector3(slideReturnPosition, slide.transform.position.y, slide.transform.position.z);
							slideOtherSide.transform.position = new Vector3(slideReturnPositionOtherSide, slideOtherSide.transform.position.y, slideOtherSide.transform.position.z);
							topLockOffset = 0;
							isCocked = false;
							slidingSoundPlayed = false;
						}else{
							slide.transform.position = new Vector3(-0.143f, slide.transform.position.y, slide.transform.position.z);
							slideOtherSide.transform.position = new Vector3(-0.148f, slideOtherSide.transform.position.y, slideOtherSide.transform.position.z);
							topLockOffset = -0.238f;
							isCocked = true;
							if(chambered == false && boltOnscreen == false)
								StartCoroutine("BoltAppear");
						}
						hammerSoundHasTriggered = false;
						slideOffsetCalc = false;
						originalSlideTouch = Vector2.zero;
					}
					if(slidingTrigger){
						triggerOffsetCalc = false;
						triggerPulledBack = false;
						trigger.transform.localPosition = new Vector3(triggerReturnPositionLocal, trigger.transform.localPosition.y, trigger.transform.localPosition.z);
						slidingTrigger = false;
					}
					// Turns back on the colliders that a bolt drag turned off, and ends any bolt
					// or string drag.
					otherColliders.SetActiveRecursively(true);
					boltTouched = false;
					userSliding = false;
				}
			}else{
				// The first release after load only arms input. See firstTouch.
				firstTouch = true;
			}
		}
		//mouse down
		if(Input.GetMouseButton(0)){
			// While the touch is held, SlideTouch raycasts every frame, so string, bolt and
			// trigger drags follow the finger continuously.
			if(firstTouch){
				mouseX = (int) Input.mousePosition.x;
				mouseY = (int) Input.mousePosition.y;		
				if(!isSettingsMenu){
					if(firstTouch){
						SlideTouch();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Shows the bolt and its collider and plays Appear. For the 0.5 s of scaled time that follow,
	/// boltAppearing blocks firing, sights view and reload.
	/// </summary>
	public virtual IEnumerator BoltAppear() {
		boltAppearing = true;
		boltControlCollider.active = true;
		bolt3D.renderer.enabled = true;
		if(explosiveBoltsActive)
			explosiveTip.renderer.enabled = true;
		gunBody.animation.Play("Appear");
		yield return new WaitForSeconds(0.5f);
		boltOnscreen = true;
		boltAppearing = false;
	}
	
	public virtual void CheckBackToGunSelection () {
		// Resets timeScale and the fixed step before leaving, because both carry across scene
		// loads and slow motion may have changed them.
		if(GUIControlSelectGun.guiTexture.HitTest(fingerPos)){
			Time.fixedDeltaTime = 0.033f;
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}
	
	public virtual void CheckZoom () {
		// Ignored while a zoom animation runs or while the camera follows a bolt.
		if(GUIZoomButton.guiTexture.HitTest(fingerPos)){
			if(!zooming){
				if(!cameraHasFollowed){
					StartCoroutine("Zoom");
					cameraControlScript.SetNavigate(false);
				}
			}			
		}
	}
	
	/// <summary>
	/// Toggles the field of view. Zooming out steps it through 9 to 17 and ends at 18.25. Zooming
	/// in steps it through 18.2, 17.2 and so on down to 10.2, then ends at 9.175. The zooming flag
	/// stays set for the whole animation, which stops CheckZoom from starting a second one.
	/// </summary>
	public virtual IEnumerator Zoom() {
		if(zoomedIn){
			zooming = true;
			zoomedIn = false;
			cameraControlScript.zoomedIn = false;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			for(int i = 9; i < 18; i++){
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds(0.016f*slowMoFactor);
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		}else{
			// The tutorial is hidden before zooming in.
			if(isTutorialOn)
				ToggleTutorialObjects();
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
			for(float i = 18.2f; i > 10; i--){
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds(0.016f*slowMoFactor);
			}
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}
	}
	
	/// <summary>
	/// Widens the field of view from 18.25 through 26.25 in nine steps and ends at 27.75, while
	/// easing the camera toward its rest position shifted 0.23 on x. It sets the zoomedOut state on
	/// both scripts.
	/// </summary>
	public virtual IEnumerator SilencerZoom() {
		zooming = true;
		zoomedIn = false;
		zoomedOut = true;
		cameraControlScript.zoomedIn = false;
		cameraControlScript.zoomedOut = true;
		cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
		for(float i = 18.25f; i < 27; i++){
			mainCamera.fieldOfView = i;		
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, 0, 0), Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f*slowMoFactor);
		}
		mainCamera.fieldOfView = 27.75f;
		zooming = false;
	}
	
	public virtual void CheckSlowMo () {
		if(slowMoGUI.guiTexture.HitTest(fingerPos)){
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Toggles slow motion. WaitForSeconds uses scaled time, so multiplying waits by slowMoFactor
	/// (0.25) keeps animation frames at the same real length. Halving the fixed step to 0.016 keeps
	/// physics smooth while time runs at a quarter speed.
	/// </summary>
	public virtual void SlowMo () {
		if(isSlowMo){
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.guiTexture.texture = fastMo2DTexture;
			audio.pitch = 1;
			Time.timeScale = 1;
			slowMoFactor = 1;
			cameraControlScript.speed = 1;
			animationFrameTime = 0.02f;
			Time.fixedDeltaTime = 0.033f;
		}else{
			audio.PlayOneShot(menuSound2);
			isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			slowMoGUI.guiTexture.texture = slowMo2DTexture;
			Time.timeScale = 0.25f;
			slowMoFactor = 0.25f;
			audio.pitch = 0.75f;
			cameraControlScript.speed = 2;
			animationFrameTime = 0.008f;
			Time.fixedDeltaTime = 0.016f;
		}
	}
	
	public virtual void CheckLimitedAmmo () {
		if(unlimitedAmmoGUI.guiTexture.HitTest(fingerPos)){
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	public virtual void LimitAmmo () {
		// Unlimited ammo makes PrepFireGun fire without checking cocked or chambered. Turning it
		// on sets ammo to 1 and calls UpdateClip.
		if(unlimitedAmmo){
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture;
		}else{
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.guiTexture.texture = unlimitedAmmoTexture;
			ammo = 1;
			UpdateClip();
		}
	}
	
	public virtual void CheckThumbstick () {
		if(thumbstickControlGUI.guiTexture.HitTest(fingerPos)){
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Saves the choice as -1 or 1 under the same PlayerPrefs key that Start reads, and passes it
	/// on to the camera control.
	/// </summary>
	public virtual void SetThumbstick () {
		if(regularThumbstick){
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1);
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		}else{
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1);
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
		}
	}
	
	public virtual void CheckAccessories () {
	}
	
	/// <summary>
	/// Hides the settings panel textures and shows the accessories panel and silencer indicator.
	/// Setting isAccessoriesMenu changes which checks Update runs on touch-down.
	/// </summary>
	public virtual void ChooseAccessories () {
		isAccessoriesMenu = true;
		audio.PlayOneShot(menuSound2);
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;		
		accessoriesMenuGUI.guiTexture.enabled = true;
		silencerAttachedGUI.guiTexture.enabled = true;
	}
	
	/// <summary>
	/// Eases the camera back to its rest position over 31 steps of 0.016 s scaled by slowMoFactor.
	/// </summary>
	public virtual IEnumerator ReturnCamera() {
		for(int i = 1; i < 32; i ++){
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f*slowMoFactor);		
		}
	}
	
	public virtual void CheckArrowMode() {
		if(arrowModeGUI.HitTest(fingerPos)){
			StartCoroutine("ToggleArrowMode");
		}
	}
	
	/// <summary>
	/// The explosive tip is shown or hidden only when a bolt is chambered or on screen, so a bare
	/// string never shows a tip. Switching to explosive also removes regular bolts left in the
	/// scene.
	/// </summary>
	public virtual IEnumerator ToggleArrowMode() {
		if(explosiveBoltsActive){
			audio.PlayOneShot(menuSound1);
			explosiveBoltsActive = false;
			arrowModeGUI.guiTexture.texture = regularButton;
			if(chambered || boltOnscreen)
				explosiveTip.renderer.enabled = false;
		}else{
			audio.PlayOneShot(menuSound2);
			explosiveBoltsActive = true;
			arrowModeGUI.guiTexture.texture = explosiveButton;
			if(chambered || boltOnscreen)
				explosiveTip.renderer.enabled = true;
			// Find matches only the exact name "BoltFree(Clone)". Explosive bolts are renamed in
			// FireGrenade, so they stay. One frame passes between finds, and Destroy takes effect
			// at the end of the frame.
			for(int i = 0; i < fireGrenadeParent.transform.childCount; ++i) { 
				Transform child = fireGrenadeParent.transform.Find("BoltFree(Clone)"); 
				if(child) 
					Destroy(child.gameObject);
				yield return null; 
			}
		}
	}
	
	public virtual void CheckFollowMode() {
		if(followIndicator.HitTest(fingerPos)){
			StartCoroutine("ToggleFollowMode");
		}
	}
	
	/// <summary>
	/// Turning follow off rebuilds the target structures and points the camera back at the gun,
	/// with yaw 0 on the normal side and 180 on the other. Turning it on jumps the camera to follow
	/// only if a bolt was launched within the last second and the view is not zoomed in.
	/// </summary>
	public virtual IEnumerator ToggleFollowMode() {
		if(followingGrenade){
			followingGrenade = false;
			grenadeFollowOffset = 0;
			Component[] allRigidBodies;
			if(cameraHasFollowed){
				// Brick rigidbodies are removed only if the camera actually followed a shot, and
				// then the Rebuild animation plays.
				allRigidBodies = rigidBricks.GetComponentsInChildren(typeof(Rigidbody));
				foreach(Rigidbody childRigidBody in allRigidBodies){
					Destroy(childRigidBody);
				}
				rigidBricks.animation.Play("Rebuild");
			}
			rigidWood.animation.Play("Rebuild");
			// Resets every wood piece: all connections count as intact, the break state and hit
			// count are cleared, single pieces are re-parented to rigidWood, and all wood bodies
			// become kinematic so Rebuild can move them.
			Component[] allWoodScripts = rigidWood.GetComponentsInChildren(typeof(RigiWoodScript));
			allRigidBodies = rigidWood.GetComponentsInChildren(typeof(Rigidbody));
			foreach(RigiWoodScript currentScript in allWoodScripts){
				for(int c = 0; c < currentScript.connectionStatus.Length; c++){
					currentScript.connectionStatus[c] = true;
	       		}
				currentScript.hasBrokenAway = false;
				currentScript.hasLoneConnection = false;
				currentScript.hitsOccurred = 0;
				if(currentScript.isMultiPiece == false){
					currentScript.transform.parent = rigidWood.transform;
				}
			}
			foreach(Rigidbody childRigidBody in allRigidBodies){
				childRigidBody.isKinematic = true;
			}
			cameraHasFollowed = false;
			followIndicator.guiTexture.texture = followNO;
			if(viewNormal){
				mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 0, mainCamera.transform.localEulerAngles.z);
			}else{
				mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 180, mainCamera.transform.localEulerAngles.z);
			}
			audio.PlayOneShot(menuSound1);
			for(int i = 0; i < fireGrenadeParent.transform.childCount; ++i) { 
				Transform child = fireGrenadeParent.transform.Find("BoltFree(Clone)"); 
				if(child) 
					Destroy(child.gameObject);
				yield return null; 
			}
		}else{
			followingGrenade = true;
			followIndicator.guiTexture.texture = followYES;
			if(followingGrenade == true && zoomedIn == false && grenadeLaunched == true){
				cameraHasFollowed = true;
				if(viewNormal){
					// Follow placement: offset 4.78 with yaw 58 on the normal side, offset 4 with
					// yaw 116 on the other side. ToggleOtherSide and FireGrenade use the same
					// pairs.
					grenadeFollowOffset = 4.78f;
					mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 58, mainCamera.transform.localEulerAngles.z);
				}else{
					grenadeFollowOffset = 4;
					mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 116, mainCamera.transform.localEulerAngles.z);
				}
			}
			audio.PlayOneShot(menuSound2);
		}
	}
	
	public virtual void CheckOtherSide() {
		// Blocked in sights view and while a side switch or a sights-view camera move is running.
		if(otherSideGUI.guiTexture.HitTest(fingerPos)){
			if(!sightsViewActive){
				if(!movingToOtherSide){
					if(!movingToSightsView){
						StartCoroutine("ToggleOtherSide");
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Switches sides in two phases. The first phase sets a midpoint offset (z 1.62, height 0.175)
	/// that Update eases the camera toward. After 0.25 s of scaled time, the renderers are swapped,
	/// the camera is turned and the final offset is set. movingToOtherSide stays set until 0.2 s
	/// later.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide() {
		movingToOtherSide = true;
		if(viewNormal){
			viewNormal = false;
			viewDifferentOffset = 1.62f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f*slowMoFactor);
			gunBack.renderer.enabled = true;
			if(sightsAttached){
				sightsOtherSide.renderer.enabled = true;
				sights.renderer.enabled = false;
			}
			stringObject.renderer.enabled = false;
			stringObjectOtherSide.renderer.enabled = true;
			railOtherSide.renderer.enabled = true;
			arcBehind.renderer.enabled = false;
			gunFront.renderer.enabled = false;
			// On the other side, the bolt spawn point moves -0.019 on local z from its cached
			// position.
			fireGrenadeParent.transform.localPosition = fireGrenadeReturnPosition + new Vector3(0,0,-0.019f);
			if(isTutorialOn)
				TutorialStep(tutorialStep);
			// The camera faces back (yaw 180), or uses the other side's follow angle if the camera
			// is following a bolt.
			if(!cameraHasFollowed){
				mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 180, mainCamera.transform.localEulerAngles.z);
			}else{
				mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 116, mainCamera.transform.localEulerAngles.z);
				grenadeFollowOffset = 4;
			}
			trigger.renderer.enabled = false;
			viewDifferentOffset = 3.22f;
			viewHeightJumpOffset = 0f;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}else{
			viewNormal = true;
			viewDifferentOffset = 1.62f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f*slowMoFactor);
			gunBack.renderer.enabled = false;
			gunFront.renderer.enabled = true;
			if(sightsAttached){
				sightsOtherSide.renderer.enabled = false;
				sights.renderer.enabled = true;
			}
			stringObject.renderer.enabled = true;
			stringObjectOtherSide.renderer.enabled = false;
			railOtherSide.renderer.enabled = false;
			arcBehind.renderer.enabled = true;
			if(isTutorialOn)
				TutorialStep(tutorialStep);
			fireGrenadeParent.transform.localPosition = fireGrenadeReturnPosition;
			if(cameraHasFollowed){
				grenadeFollowOffset = 4.78f;
				mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 58, mainCamera.transform.localEulerAngles.z);
			}else{
				mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 0, mainCamera.transform.localEulerAngles.z);
			}
			trigger.renderer.enabled = true;
			viewDifferentOffset = 0f;
			viewHeightJumpOffset = 0f;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
	}
	
	public virtual void Calibrate() {
		audio.PlayOneShot(menuSound1);
		Vector3 accelerometer = Input.acceleration;
		// This restores the cached local position of the target. Only the x
		// tilt is re-zeroed, and the y calibration from entering the view is kept.
		cameraTargetTransform.localPosition = cameraTargetReturnPosition;
		sightsCalibrationVector.x = -accelerometer.x;
	}
	
	public virtual void CheckSightsView() {
		// Calibrate works only while sights view is active and the camera is not following a bolt.
		if(calibrateGUI.HitTest(fingerPos)){
			if(!cameraHasFollowed){
				if(sightsViewActive)
					Calibrate();
			}
		}
		// The sights-view toggle is refused while following a bolt, while a bolt is appearing,
		// while busy, or while the camera is already moving.
		if(ADSViewGUI.HitTest(fingerPos)){
			if(!cameraHasFollowed){
				if(!boltAppearing){
					if(!isBusy){
						if(!movingToSightsView){
							ToggleSightsView();
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Leaving sights view always returns to the normal side: viewNormal is set to true and the
	/// offset to 0, and the normal-side renderers are shown. Entering resets the camera target,
	/// captures the current tilt as neutral, hides the gun model and shows the sightsView overlay.
	/// </summary>
	public virtual void ToggleSightsView() {
		if(sightsViewActive){
			sightsViewActive = false;
			ADSViewGUI.guiTexture.texture = ADSViewInactiveTexture;
			calibrateGUI.guiTexture.enabled = false;
			cameraControlScript.sightsViewActive = false;
			viewNormal = true;
			viewDifferentOffset = 0;
			StartCoroutine(MoveCameraFromSightsView());
			gunFront.renderer.enabled = true;
			bolt3D.renderer.enabled = true;
			if(sightsAttached)
				sights.renderer.enabled = true;
			stringObject.renderer.enabled = true;
			arcBehind.renderer.enabled = true;
			sightsView.renderer.enabled = false;
			trigger.renderer.enabled = true;
		}else{
			sightsViewActive = true;
			ADSViewGUI.guiTexture.texture = ADSViewActiveTexture;
			calibrateGUI.guiTexture.enabled = true;
			cameraTargetTransform.localPosition = cameraTargetReturnPosition;
			cameraControlScript.sightsViewActive = true;
			// The current tilt becomes neutral. x and y are negated so that adding them in
			// FixedUpdate cancels the current tilt.
			sightsCalibrationVector = Input.acceleration;
			sightsCalibrationVector.x = - Input.acceleration.x;
			sightsCalibrationVector.y = - Input.acceleration.y;
			StartCoroutine(MoveCameraToSightsView());
			gunBack.renderer.enabled = false;
			bolt3D.renderer.enabled = false;
			if(sightsAttached){
				sightsOtherSide.renderer.enabled = false;
				sights.renderer.enabled = false;
			}
			stringObject.renderer.enabled = false;
			stringObjectOtherSide.renderer.enabled = false;
			railOtherSide.renderer.enabled = false;
			arcBehind.renderer.enabled = false;
			gunFront.renderer.enabled = false;
			trigger.renderer.enabled = false;
			sightsView.renderer.enabled = true;
		}
	}
	
	/// <summary>
	/// Over 48 steps, eases the camera toward sightsViewCameraPosition and its yaw toward 90. For
	/// example, with a frame time of 0.016 s and smoothing of 25, each step covers 0.4 of the
	/// remaining gap, so a yaw of 0 moves to 36 on the first step.
	/// </summary>
	public virtual IEnumerator MoveCameraToSightsView() {
		movingToSightsView = true;
		bolt3D.renderer.enabled = false;
		for(int i = 0; i < 48; i++){
			cameraTransform.localPosition = Vector3.Lerp(cameraTransform.position , sightsViewCameraPosition, Time.deltaTime * smoothing);
			float endRotation = Mathf.Lerp(cameraTransform.localEulerAngles.y, 90, Time.deltaTime * smoothing);
			Vector3 eulerVector = new Vector3(cameraTransform.localEulerAngles.x, endRotation, cameraTransform.localEulerAngles.z);
			cameraTransform.localEulerAngles = eulerVector;
			yield return new WaitForSeconds(0.016f*slowMoFactor);
		}
		movingToSightsView = false;
	}
	
	/// <summary>
	/// Zeroes rotation first and then eases position back to the rest position over 64 steps.
	/// Rotation is set to zero again at the end so no lerp remainder is left.
	/// </summary>
	public virtual IEnumerator MoveCameraFromSightsView() {
		movingToSightsView = true;
		cameraTransform.localEulerAngles = new Vector3(0,0,0);
		for(int i = 0; i < 64; i++){
			cameraTransform.localPosition = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * smoothing);
			cameraTransform.localEulerAngles = Vector3.Lerp(cameraTransform.localEulerAngles, Vector3.zero, Time.deltaTime * smoothing);
			yield return new WaitForSeconds(0.016f*slowMoFactor);
		}
		cameraTransform.localEulerAngles = Vector3.zero;
		movingToSightsView = false;
	}
	
	/// <summary>
	/// Only opens the menu. Closing goes through CheckCloseSettings or the Menu key.
	/// </summary>
	public virtual void CheckSettings() {
		if(GUISettingsButton.guiTexture.HitTest(fingerPos)){
			if(!isSettingsMenu){
				if(!isBusy){
					StartCoroutine("ToggleSettings");
				}
			}			
		}
	}
	
	/// <summary>
	/// isBusy is held for one frame around the toggle, so firing and reloading are refused while
	/// the menu state changes. Opening the menu hides any tutorial hints.
	/// </summary>
	public virtual IEnumerator ToggleSettings() {
		isBusy = true;
		if(isSettingsMenu){
			audio.PlayOneShot(menuSound1);
			isSettingsMenu = false;
			GUISettingsButton.guiTexture.texture = settingsButtonInactiveGUI;
			settingsMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = false;
			unlimitedAmmoGUI.guiTexture.enabled = false;
			thumbstickControlGUI.guiTexture.enabled = false;
			otherSideGUI.guiTexture.enabled = true;
			topMenuGUI.guiTexture.enabled = false;
		}else{
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled = true;
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;
			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;
			if(isTutorialOn){
				ToggleTutorialObjects();
			}
		}
		yield return null;
		isBusy = false;
	}
	
	public virtual void CheckCloseSettings() {
		// && binds tighter than ||, so this toggles when the menu is open and the tap is outside
		// both the panel and the gun-select control, or whenever the close control is hit.
		if(!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu == true && !GUIControlSelectGun.guiTexture.HitTest(fingerPos) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos)) StartCoroutine("ToggleSettings");
	}
	
	public virtual void CheckTutorial () {
		if(GUITutorialButton.guiTexture.HitTest(fingerPos)){
			ToggleTutorialObjects();	
		}
	}
	/// <summary>
	/// Turning the tutorial on cancels slow motion, zooms out if zoomed in (Zoom toggles), and
	/// shows the stored step. Turning it off fades out whichever hint textures are visible.
	/// </summary>
	public virtual void ToggleTutorialObjects () {
		if(!isTutorialOn){
			if(isSlowMo)
				SlowMo();
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.guiTexture.enabled = true;
			if(!silenced){
				if(zoomedIn)
					StartCoroutine("Zoom");
			}else{
				if(zoomedIn)
					StartCoroutine("Zoom");
			}
			TutorialStep(tutorialStep);
		}else{
			isTutorialOn = false;
			tutorialText.guiTexture.enabled = false;
			TutorialArrow.guiTexture.enabled = false;
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
			if(TutorialTrigger.enabled)
				StartCoroutine("FadeOut", TutorialTrigger);
			if(TutorialChamber.enabled)
				StartCoroutine("FadeOut", TutorialChamber);
			if(TutorialHammer.enabled)
				StartCoroutine("FadeOut", TutorialHammer);
			if(TutorialArrow.enabled)
				StartCoroutine("FadeOut", TutorialArrow);
		}
	}
	
	/// <summary>
	/// While the tutorial is on and at step 1, eases the arrow's screen x toward arrowDestination
	/// every 0.016 s. arrowAnimating stops TutorialStep from starting a second copy.
	/// </summary>
	public virtual IEnumerator AnimateArrow () {
		TutorialArrow.guiTexture.enabled = true;
		Transform arrowTransform = null;
		arrowTransform = TutorialArrow.transform;
		arrowAnimating = true;
		while(tutorialStep == 1 && isTutorialOn == true){
			float newLocation = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4/slowMoFactor);
			
			Vector3 newPosition = arrowTransform.position;
			newPosition.x = newLocation;
			arrowTransform.position = newPosition;
			yield return new WaitForSeconds(0.016f);
		}
		arrowAnimating = false;
	}
	
	public virtual void CheckFireButton () {
		if(GUIFireButton.guiTexture.HitTest(fingerPos)){
			if(!isBusy && !isFiring && !boltAppearing){
				FireFromButton();
				cameraControlScript.SetNavigate(false);	
			}
			// The button shows as pressed even when firing is blocked. The touch release restores
			// its image.
			GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
		}
	}
	
	
	public virtual void FireFromButton () {		
		// Also refuses while the automatic reload animation runs.
		if(!isBusy && !isFiring && !isReloadingAuto){
			PrepFireGun();
		}
	}
	
	public virtual void CheckReloadButton () {
		if(GUIControlReload.guiTexture.HitTest(fingerPos)){
			// Blocked while following a bolt, while a bolt is appearing, or while an automatic
			// reload is already running.
			if(!cameraHasFollowed){
				if(!boltAppearing){
					if(!isReloadingAuto){
						cameraControlScript.SetNavigate(false);
						StartCoroutine("Reload");
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Does nothing in sights view, while busy, or when already chambered. A bolt already on screen
	/// is loaded in 0.5 s. Otherwise the string is first drawn by the ReloadAuto animation if
	/// uncocked (2.4 s), then a bolt appears (0.8 s) and is loaded (0.5 s).
	/// </summary>
	public virtual IEnumerator Reload () {
		if(!sightsViewActive){
			if(!isBusy){
				if(!chambered){
					// The bolt's drag collider is turned off so the bolt cannot be grabbed while
					// it is being loaded.
					boltControlCollider.active = false;
					if(boltOnscreen){
						isBusy = true;
						gunBody.animation.Play("LoadBolt");
						yield return new WaitForSeconds(0.5f);
						boltOnscreen = false;
						chambered = true;
						isBusy = false;
					}else{
						if(isCocked == false){
							isReloadingAuto = true;
							gunBody.animation.Play("ReloadAuto");
							yield return new WaitForSeconds(1.4f);
							yield return new WaitForSeconds(1);
							isReloadingAuto = false;
							isCocked = true;
						}
						isBusy = true;
						bolt3D.renderer.enabled = true;
						gunBody.animation.Play("Appear");
						yield return new WaitForSeconds(0.8f);
						gunBody.animation.Play("LoadBolt");
						yield return new WaitForSeconds(0.5f);
						chambered = true;
						isBusy = false;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Sets ammo to 7, shows the six-round indicator, and replays the Bump animation from its
	/// start. The topLock variant is used when topLock is set.
	/// </summary>
	public virtual void Bump () {
		ammo = 7;
		audio.PlayOneShot(reload3);
		clipIndicator.guiTexture.texture = ammo6;
		if(!topLock){
			gunBody.animation.Rewind("Bump");
			gunBody.animation.Play("Bump");
		}else{
			gunBody.animation.Rewind("BumpToplock");
			gunBody.animation.Play("BumpToplock");
		}
	}
	
	public virtual void CheckColliders () {
		if(!isFiring){
			// Raycasts up to 5 units from the touch. A tap on TriggerControl fires only when no
			// shot, busy state or automatic reload is running.
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
	        RaycastHit hit = new RaycastHit();
	        if (Physics.Raycast(ray, out hit, 5)){
				if(hit.collider.name == "TriggerControl"){
					if(!chamberOut){
						cameraControlScript.SetNavigate(false);
						if(!isBusy && !isFiring && !isReloadingAuto)
							PrepFireGun();		
					}					
				}
			}	
		}
	}
	
	/// <summary>
	/// Decides the outcome of a trigger pull. With unlimited ammo it always fires. When cocked with
	/// a bolt it fires. When cocked without a bolt the string is dry-released (Fire animation and
	/// sound, uncocked, no projectile). When uncocked it only clicks.
	/// </summary>
	public virtual void PrepFireGun () {
		if(unlimitedAmmo){
			FireGun();
		}else{
			if(isCocked){
				if(chambered){
					FireGun();
				}else{
					bolt3D.renderer.enabled = false;
					boltControlCollider.active = false;
					topLockOffset = 0;
					gunBody.animation.Rewind("Fire");
					gunBody.animation.Play("Fire");
					audio.PlayOneShot(gunShot);
					isCocked = false;
					boltOnscreen = false;
					slidingSoundPlayed = false;
				}
			}else{
				audio.PlayOneShot(emptyClick);
			}
		}
	}
	
	/// <summary>
	/// FireGrenade runs synchronously up to its first yield, so the projectile is spawned and
	/// pushed before the flags below are cleared. The bolt mesh is parked at (100,100,100), away
	/// from view, until the next bolt appears. TriggerHold blocks further shots for 0.4 s.
	/// </summary>
	public virtual void FireGun() {
		topLockOffset = 0;
		StartCoroutine("FireGrenade");
		chambered = false;
		isCocked = false;
		boltOnscreen = false;
		slidingSoundPlayed = false;
		StartCoroutine("TriggerHold");
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		bolt3D.renderer.enabled = false;
		if(explosiveBoltsActive)
			explosiveTip.renderer.enabled = false;
		bolt3D.transform.position = new Vector3(100,100,100);
		audio.PlayOneShot(gunShot);
		TutorialStep(1);
	}
	
	/// <summary>
	/// Spawns the projectile under fireGrenadeParent, which ToggleArrowMode and ToggleFollowMode
	/// search for it by name. grenadeLaunched stays true for 1 s after launch, which is the window
	/// in which turning on follow mode still catches this shot.
	/// </summary>
	public virtual IEnumerator FireGrenade() {
		grenadeLaunched = true;
		GameObject grenade = null;
		Quaternion sightsViewDirection = new Quaternion();
		Vector3 sightsViewVector = new Vector3();
		if(sightsViewActive){
			sightsViewDirection = sightsView.transform.rotation;
			sightsViewVector = cameraTransform.localEulerAngles;
			grenade = Instantiate(FireGrenadePrefab, sightsView.transform.position + sightsViewBoltOffset, Quaternion.identity) as GameObject;
		}else{
			grenade = Instantiate(FireGrenadePrefab, fireGrenadeParent.position, fireGrenadeParent.rotation) as GameObject;
		}
		grenade.transform.parent = fireGrenadeParent;
		FindBricksTrigger FindBricksScript = grenade.GetComponent(typeof(FindBricksTrigger)) as FindBricksTrigger;
		
		// Explosive bolts get a new name so the regular-bolt cleanup skips them. Regular bolts
		// lose their Tip child and their DestroyMe component.
		if(explosiveBoltsActive){
			grenade.name = "BoltFree(Clone)Explosive";
			FindBricksScript.boltExplosive = true;		
			FindBricksScript.boltNormal = false;
		}else{
			FindBricksScript.boltExplosive = false;
			FindBricksScript.boltNormal = true;
			Destroy(grenade.transform.Find("Tip").gameObject);
			Destroy(grenade.GetComponent("DestroyMe"));
		}
		// Outside sights view, shots scatter. Speed is scaled by 1 to 1.15, lift by -0.7 to 2.6
		// and sideways push by -1.8 to 1.8. For example, 1.1, 1 and 0 give a force of (275, 10,
		// 0), and slow motion doubles every term.
		float randomVelocityMultiplier = Random.Range(1, 1.15f);
		float randomHeightMultiplier = Random.Range(-0.7f, 2.6f);
		float randomSideMultiplier = Random.Range(-1.8f, 1.8f);
		if(sightsViewActive)
			randomHeightMultiplier = 1;
		Vector3 forceDirection = new Vector3();
		// This works out to the camera target minus the spawn point, raised 0.25 on y, so in
		// sights view the bolt flies toward where the player is aiming. After normalizing, it is
		// pushed with 1000, or 2000 under slow motion.
		forceDirection = -(sightsView.transform.position + sightsViewBoltOffset - cameraTargetTransform.position + new Vector3(0,-0.25f,0));
		forceDirection.Normalize();
		if(sightsViewActive){
			grenade.transform.localEulerAngles = new Vector3(0,0,90.5f - cameraTransform.localEulerAngles.y);
			if(!isSlowMo)
				grenade.rigidbody.AddForce((1000) * forceDirection);
			else
				grenade.rigidbody.AddForce((2000) * forceDirection);
		}
		else
			if(!isSlowMo)
				grenade.rigidbody.AddForce(new Vector3(250 * randomVelocityMultiplier, randomHeightMultiplier * 10, randomSideMultiplier * 10));
			else
				grenade.rigidbody.AddForce(new Vector3(500 * randomVelocityMultiplier, randomHeightMultiplier * 20, randomSideMultiplier * 20));
		// In follow mode, a shot from sights view first leaves that view and restores the
		// renderers of the current side, then the camera jumps to the follow placement.
		if(followingGrenade == true && zoomedIn == false){
			if(sightsViewActive){
				sightsViewActive = false;
				ADSViewGUI.guiTexture.texture = ADSViewInactiveTexture;
				sightsView.renderer.enabled = false;
				if(viewNormal){
					gunFront.renderer.enabled = true;
					stringObject.renderer.enabled = true;
					arcBehind.renderer.enabled = true;
					trigger.renderer.enabled = true;
					sights.renderer.enabled = true;
				}else{
					sightsOtherSide.renderer.enabled = true;
					stringObjectOtherSide.renderer.enabled = true;
					railOtherSide.renderer.enabled = true;
					gunBack.renderer.enabled = true;
				}
				calibrateGUI.guiTexture.enabled = false;
			}
			cameraHasFollowed = true;
			if(viewNormal){
				grenadeFollowOffset = 4.78f;
				mainCamera.transform.localEulerAngles = new Vector3(0, 58, 0);
			}else{
				grenadeFollowOffset = 4;
				mainCamera.transform.localEulerAngles = new Vector3(0, 116, 0);
			}
		}
		yield return new WaitForSeconds(1);
		grenadeLaunched = false;
	}
	
	public virtual void EjectShell () {
		
	}
	
	/// <summary>
	/// Steps through an 8-column sprite sheet (column width 0.125, row height 0.0625). The first
	/// pass moves 1 + fast columns per frame, so fast 0 shows every column and fast 1 every second
	/// one. The second pass always shows every second column.
	/// </summary>
	public virtual IEnumerator ShellSpin(GameObject shell, int fast) {
		yield return new WaitForSeconds(0.02f);
		for(float j = 0; j < 8; j++){
			for(float i = 0; i < 8; i = i + 1 + fast){
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		for(float j = 0; j < 8; j++){
			for(float i = 0; i < 8; i = i + 2){
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}
	
	public virtual void UpdateClip () {
		
	}
	
	/// <summary>
	/// Plays the silenced shot sound when silenced is set, and the normal shot sound otherwise.
	/// </summary>
	public virtual void Flash () {
		if(!silenced)
			audio.PlayOneShot(gunShot);
		else
			audio.PlayOneShot(silencedGunShot);
	}
	
	public virtual void EjectBullet () {
		
	}
	
	/// <summary>
	/// Same stepping as ShellSpin, but the rows are shifted by 0.5 so it reads the other half of
	/// the sheet.
	/// </summary>
	public virtual IEnumerator BulletSpin(GameObject bullet, int fast) {
		yield return new WaitForSeconds(0.02f);
		for(float j = 0; j < 8; j++){
			for(float i = 0; i < 8; i = i + 1 + fast){
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5f + j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		for(float j = 0; j < 8; j++){
			for(float i = 0; i < 8; i = i + 2){
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5f + j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}
	
	/// <summary>
	/// isFiring blocks new shots, shakes and tap-to-fire for 0.4 s of scaled time.
	/// </summary>
	public virtual IEnumerator TriggerHold() {
		isFiring = true;
		slideHold = true;
		yield return new WaitForSeconds(0.4f);
		isFiring = false;
	}
	
	public virtual void CheckSlide () {
		
	}
	
	public virtual void SetFilteredTexture(Texture2D newTexture) {

	}
	
	/// <summary>
	/// Called each frame the touch is held. It raycasts up to 5 units and handles the string, bolt
	/// or trigger depending on the name of the collider that was hit.
	/// </summary>
	public virtual void SlideTouch () {
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(ray, out hit, 5)){
			if(hit.collider.name == "SlideControl"){
				if(!movingToOtherSide){
					if(!sightsViewActive){
						// The first contact records where the drag started. If the string was
						// already cocked, topLockOffset is put back so the drag continues from the
						// cocked position.
						if(!slideOffsetCalc){
							slideOffsetCalc = true;
							originalSlideTouch = hit.point;
							userSliding = true;
							if(hammerSoundHasTriggered)
								topLockOffset = -0.238f;
						}
						// Once the string is drawn more than 0.075 behind its rest x, the draw
						// sound plays once per draw.
						if(!(slideCalc >= slideReturnPosition - 0.075f)){
							if(!slidingSoundPlayed){
								slidingSoundPlayed = true;
								slidingSoundReversePlayed = false;
								audio.PlayOneShot(stringSlidingSound);
							}
						}
						if(viewNormal){
							// The string follows the finger's x movement from the first contact.
							// For example, a rest x of 0.1 and a 0.3 drag to the left give
							// slideCalc -0.2, which is clamped to -0.153 on screen and is past the
							// cock threshold that Update checks.
							slideCalc = slideReturnPosition + topLockOffset + (hit.point.x - originalSlideTouch.x);
							float slideX = Mathf.Clamp(slideCalc, -0.153f, slideReturnPosition);
							slide.transform.position = new Vector3(slideX, slide.transform.position.y, slide.transform.position.z);		
						}else{
							slideCalc = slideReturnPositionOtherSide + topLockOffset + (hit.point.x - originalSlideTouch.x);
							float slideX = Mathf.Clamp(slideCalc, -0.158f, slideReturnPositionOtherSide);
							slideOtherSide.transform.position = new Vector3(slideX, slideOtherSide.transform.position.y, slideOtherSide.transform.position.z);		
						}
						// Pushing a cocked string forward past -0.14 uncocks it and plays the
						// reverse sound once.
						if(hammerSoundHasTriggered){
							if(slideCalc > -0.14f){
								hammerSoundHasTriggered = false;
								if(slidingSoundPlayed){
									if(!slidingSoundReversePlayed){
										slidingSoundReversePlayed = true;
										audio.PlayOneShot(stringSlidingSoundReverse);
									}
								}
							}
						}
					}
				}
			}
			if(hit.collider.name == "BoltControl"){
				if(!movingToOtherSide){
					if(!sightsViewActive){
						// The first contact caches the touch point and the bolt position, and
						// turns off the other colliders so they cannot catch the raycast while the
						// bolt is dragged.
						if(!boltTouched){
							boltTouched = true;
							boltTouchPosition = hit.point;
							boltReturnPosition = boltTransform.position;
							otherColliders.SetActiveRecursively(false);
						}
						boltOffset.x = boltReturnPosition.x + (hit.point.x - boltTouchPosition.x);
						boltOffset.y = boltReturnPosition.y + (hit.point.y - boltTouchPosition.y);
						boltTransform.position = new Vector3(boltOffset.x, boltTransform.position.y, boltTransform.position.z);
						boltTransform.position = new Vector3(boltTransform.position.x, boltOffset.y, boltTransform.position.z);
						Vector3 boltPosition = boltTransform.localPosition;
						// The bolt tilts as it is raised or lowered. For example, a local y of
						// 0.035 gives 90 + (-0.015 × 2000) = 60 degrees, and the result is clamped
						// to the range 55 to 90.
						float boltRotation = Mathf.Clamp(90 + ((boltPosition.y - 0.05f) * boltRotationMultiplier), 55, 90);
						boltTransform.localEulerAngles = new Vector3(boltRotation, boltTransform.localEulerAngles.y, boltTransform.localEulerAngles.z);
						// The bolt attaches when its local position enters a small window (x
						// between -0.06 and 0.02, y between 0.005 and 0.02) while nothing is
						// chambered or being loaded.
						if(boltPosition.x > -0.06f){
							if(boltPosition.x < 0.02f){
								if(boltPosition.y < 0.02f){
									if(boltPosition.y > 0.005f){
										if(!boltLoading){
											if(!chambered){
												StartCoroutine("AttachBolt");
											}
										}
									}
								}
							}
						}
					}
				}
			}
			if(hit.collider.name == "TriggerControl"){
				// The trigger can only be dragged when zoomed in. It moves half as far as the
				// finger, and is shown only between -0.072 and its rest x.
				if(zoomedIn == true){
					if(!sightsViewActive){
						slidingTrigger = true;
						cameraControlScript.SetNavigate(false);	
						if(!triggerOffsetCalc){
							triggerOffset = hit.point.x;
							triggerOffsetCalc = true;
						}
						triggerCalc = triggerReturnPosition + ((hit.point.x - triggerOffset) / 2);
						if(triggerCalc > -0.072f && triggerCalc < triggerReturnPosition){
							trigger.transform.position = new Vector3(triggerCalc, trigger.transform.position.y, trigger.transform.position.z);		
						}
						// Past -0.07, the trigger fires once per press. triggerPulledBack is
						// cleared on touch release.
						if(triggerCalc < -0.07f){
							if(!triggerPulledBack){
								triggerPulledBack = true;
								if(!isBusy)
									PrepFireGun();
							}
						}
						triggerSliding = true;
					}
				}
			}		
		}
	}
	
	/// <summary>
	/// Turns off the drag collider, plays the short load animation for the cocked or uncocked
	/// state, then after 0.5 s marks the bolt chambered. The tutorial moves to step 3 (ready to
	/// fire) if the string is cocked, or to step 1 otherwise.
	/// </summary>
	public virtual IEnumerator AttachBolt() {
		boltControlCollider.active = false;
		boltLoading = true;
		if(isCocked)
			gunBody.animation.Play("LoadBoltShort");
		else
			gunBody.animation.Play("LoadBoltShortUncocked");
		audio.PlayOneShot(boltLoadSound);
		yield return new WaitForSeconds(0.5f);
		chambered = true;
		boltLoading = false;
		if(isCocked)
			TutorialStep(3);
		else
			TutorialStep(1);
	}
	
	/// <summary>
	/// Stores the step and updates the hint text even when the tutorial is off. Arrow and trigger
	/// hints only start or fade while isTutorialOn. Positions are in screen fractions and differ by
	/// side, and any step other than 1 to 3 changes nothing further.
	/// </summary>
	public virtual void TutorialStep (int newStep) {
		tutorialStep = newStep;
		switch(tutorialStep){
			case 1:
				tutorialText.guiTexture.texture = tutorialStep1;
				if(viewNormal){
					TutorialArrow.transform.position = new Vector3(0.6252f,0.52f,1);
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = 0;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.17f;
				}else{
					TutorialArrow.transform.position = new Vector3(0.314f,0.507f,1);
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = -0.2f;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.708f;
				}
				if(isTutorialOn){
					if(TutorialTrigger.enabled){
						StartCoroutine("FadeOut", TutorialTrigger);
					}
					if(!arrowAnimating){
						StartCoroutine("AnimateArrow");
					}
				}
				break;
			case 2:
				tutorialText.guiTexture.texture = tutorialStep2;
				if(isTutorialOn){
					if(TutorialArrow.enabled){
						StartCoroutine("FadeOut", TutorialArrow);
					}
				}
				break;
			case 3:
				tutorialText.guiTexture.texture = tutorialStep3;
				if(viewNormal){
					TutorialTrigger.transform.position = new Vector3(0.3512f,0.2779f,0);
				}else{
					TutorialTrigger.transform.position = new Vector3(0.4642f,0.3473f,0);
				}
				if(isTutorialOn){
					if(TutorialTrigger.enabled == false){
						StartCoroutine("FadeIn", TutorialTrigger);
					}
					if(TutorialArrow.enabled){
						StartCoroutine("FadeOut", TutorialArrow);
					}
				}
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// Makes the hint fully transparent, enables it, then raises alpha by 0.025 per frame over 20
	/// frames and ends at 0.5.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn) {
		float currentAlpha = 0;
		Color endAlpha = fadeIn.color;
		endAlpha.a = currentAlpha;
		fadeIn.color = endAlpha;
		fadeIn.guiTexture.enabled = true;
		for(float i = 0; i < 0.5f; i+=0.025f){
			float currentAlphaLoop = i;
			Color endAlphaLoop = fadeIn.color;
			endAlphaLoop.a = currentAlphaLoop;
			fadeIn.color = endAlphaLoop;
			yield return null;
		}
		float finalAlpha = 0.5f;
		Color finalEndAlpha = fadeIn.color;
		finalEndAlpha.a = finalAlpha;
		fadeIn.color = finalEndAlpha;
	}
	
	/// <summary>
	/// Lowers alpha from 0.5 by 0.025 per frame, then disables the hint and sets alpha back to 0.5,
	/// so the enabled flag is what later checks read to tell whether a hint is showing.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut) {
		for(float i = 0.5f; i > 0; i-=0.025f){
			float currentAlphaLoop = i;
			Color endAlphaLoop = fadeOut.color;
			endAlphaLoop.a = currentAlphaLoop;
			fadeOut.color = endAlphaLoop;
			yield return null;
		}
		fadeOut.guiTexture.enabled = false;
		float finalAlpha = 0.5f;
		Color finalEndAlpha = fadeOut.color;
		finalEndAlpha.a = finalAlpha;
		fadeOut.color = finalEndAlpha;
	}
}
