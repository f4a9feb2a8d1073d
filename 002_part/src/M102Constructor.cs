/*
 * Runs an interactive mounted-gun simulator scene that fires physics grenades, ejects shells,
 * animates a rear cover and reload, and drives the camera, zoom, slow motion, settings menu and
 * tutorial hints. Update polls the mouse or touch each frame; a press stores fingerPos and calls a
 * set of Check methods chosen by the menu state, and these hit-test GUITextures or raycast
 * colliders and start coroutines. Those coroutines share the flag fields (chambered,
 * chamberedIsSpent, ammo, isFiring, isBusy, rearCoverOpen, coverOpening, ammoIsLoading) as their
 * only means of blocking one another. Waits and easing rates use slowMoFactor, so animations keep
 * their real-time pace in slow motion. cameraControlScript and newMuzzleAnimationScript are
 * assigned in Main, which must have run before any handler that uses them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class M102Constructor : MonoBehaviour
{
	/// <summary>
	/// Animations named Open, Close, Fire, Bump and BumpToplock are played on this object, and
	/// Start parents the muzzle flash to it so the flash follows those animations.
	/// </summary>
	public GameObject gunBody;

	/// <summary>
	/// The loose ammo model: its renderer is switched on for the Appear, Load, LoadShort and Unload
	/// animations and off again once a load finishes.
	/// </summary>
	public GameObject ammoLoading;

	/// <summary>
	/// A flipbook of handle poses with one visible at a time; PlayHandleFramesOpen steps forward
	/// through it and PlayHandleFramesClose steps backward.
	/// </summary>
	public GameObject[] handleFrames;

	public GameObject rearCover;

	public GameObject lowerLever;

	public GameObject gunBack;

	/// <summary>
	/// gunFront and gunBack, like tripod and tripodOtherSide, have their renderers swapped by
	/// ToggleOtherSide to match the side the camera is on.
	/// </summary>
	public GameObject gunFront;

	public GameObject tripod;

	public GameObject tripodOtherSide;

	public GameObject tripodBack;

	public GameObject tiltControlCollider;

	public GameObject triggerControlCollider;

	public GameObject shellEjectParent;

	/// <summary>
	/// EjectShell instantiates one of these three shell prefabs, chosen at random.
	/// </summary>
	public GameObject physicsShellPrefab;

	public GameObject physicsShellPrefab2;

	public GameObject physicsShellPrefab3;

	public GameObject newMuzzleFlash;

	public GameObject ammoControlCollider;

	public GameObject tripodColliders;

	public GameObject gunBodyColliders;

	public bool useRecoil;

	public GameObject rigidBricks;

	public GameObject FireGrenadePrefab;

	public Transform fireGrenadeParent;

	/// <summary>
	/// True for one second after each FireGrenade starts; lets ToggleFollowMode turn the camera
	/// when following is switched on while a grenade is in flight.
	/// </summary>
	public bool grenadeLaunched;

	public bool followingGrenade;

	/// <summary>
	/// Set when the camera turns to follow a grenade; switching following off while it is set
	/// removes the brick rigidbodies and plays the Rebuild animation.
	/// </summary>
	public bool cameraHasFollowed;

	public GUITexture followIndicator;

	public Texture2D followYES;

	public Texture2D followNO;

	/// <summary>
	/// X offset added to the camera's target position in Update: 1.188 while the camera follows a
	/// grenade and 0 after following is switched off.
	/// </summary>
	public float grenadeFollowOffset;

	public float lidControlColliderReturnPosition;

	public float lidControlColliderLowPosition;

	public Camera mainCamera;

	private Vector3 fingerPos;

	/// <summary>
	/// Stays false until the first mouse release; before that, every press and hold is ignored and
	/// the first release only sets this flag.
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

	public Texture2D unfilteredTexture;

	public Texture2D filteredTexture;

	public GUITexture silencerAttachedGUI;

	public Texture2D silencerAttachedTexture;

	public Texture2D silencerDetachedTexture;

	public GUITexture knifeAttachedGUI;

	public GUITexture tutorialText;

	public Texture2D tutorialStep1;

	public Texture2D tutorialStep2;

	public GUITexture TutorialArrow;

	public GUITexture TutorialArrowVertical;

	public GUITexture TutorialSlide;

	public GUITexture TutorialTrigger;

	/// <summary>
	/// TutorialStep shows content for steps 1 and 2; the arrow coroutines also check for steps 1,
	/// 8, 4 and 5.
	/// </summary>
	public int tutorialStep = 1;

	public bool isTutorialOn;

	public bool arrowAnimating;

	public bool arrowAnimatingVertical;

	public float arrowDestination;

	public float arrowDestinationVertical;

	public bool firstBulletFired;

	public bool waterCooled = true;

	public Transform cameraTransform;

	public GUITexture clipIndicator;

	/// <summary>
	/// Screen coordinates of the latest press (downX/downY), release (upX/upY) and held position
	/// (mouseX/mouseY), truncated to whole pixels.
	/// </summary>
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

	public AudioClip coverOpenSound;

	public AudioClip coverCloseSound;

	/// <summary>
	/// Set by a press on the fire button or trigger collider and cleared on every release;
	/// CheckAutoFire only fires while it is still set.
	/// </summary>
	public bool triggerHeldDown;

	/// <summary>
	/// True for 0.11 s after each release; while it holds, a new press keeps the previous
	/// currentTapReference.
	/// </summary>
	public bool autoFireHold;

	public bool ammoIsLoading;

	public bool isSettingsMenu;

	public bool isAccessoriesMenu;

	public bool isSwiping;

	/// <summary>
	/// Held true for 0.5 s by triggerHold after each shot; every firing path refuses to fire while
	/// it is set.
	/// </summary>
	public bool isFiring;

	/// <summary>
	/// Set for one frame by ToggleSettings; blocks firing, reloading and reopening the settings
	/// during that frame.
	/// </summary>
	public bool isBusy;

	public bool userSliding;

	public bool triggerSliding;

	public bool movingToOtherSide;

	/// <summary>
	/// Together with chamberedIsSpent this models the chamber: with limited ammo a shot needs
	/// chambered true and chamberedIsSpent false; FireGun marks the round spent, and a reload or
	/// drag-load sets chambered true and chamberedIsSpent false again.
	/// </summary>
	public bool chambered = true;

	public bool chamberedIsSpent;

	public bool unlimitedAmmo;

	public bool regularThumbstick;

	public bool triggerPulledBack;

	public bool silenced;

	public bool knifeActive;

	public bool textureFiltered;

	public bool rearCoverOpen;

	/// <summary>
	/// viewDifferentOffset is the z offset added to the camera target: 0 on the normal side, 3.5 on
	/// the other side, and 1.72 with viewHeightJumpOffset 0.175 during the middle of a side switch.
	/// </summary>
	public bool viewNormal = true;

	public float viewDifferentOffset;

	public float viewHeightJumpOffset;

	public bool zooming;

	public bool zoomedIn;

	public bool zoomedOut;

	public bool isSlowMo;

	public bool slideOffsetCalc;

	public bool triggerOffsetCalc;

	public bool hammerSoundHasTriggered;

	/// <summary>
	/// When set, an accepted shake starts Bump and clears this flag instead of firing.
	/// </summary>
	public bool needsBump;

	public bool topLock;

	public bool handleTouched;

	public float handleTouchPosition;

	public bool handleMoving;

	public bool coverOpening;

	public bool autoReloading;

	public bool lidControlTouched;

	public Vector2 lidControlOriginalPosition;

	public Vector2 lidControlCurrentPosition;

	public bool lidOpen;

	public bool ammoControlTouched;

	public Vector2 ammoControlOriginalPosition;

	public Vector2 ammoControlCurrentPosition;

	public bool ammoAttached = true;

	public Vector2 ammoControlOffset;

	public Vector2 ammoControlAdjustedOffset;

	public Vector2 ammoCrateReturnPosition;

	public bool ammoOnscreen = true;

	public Transform ammoTransform;

	public float ammoAcceleration;

	public float ammoControlOffsetX;

	public float ammoControlOriginalPositionX;

	public float ammoControlCurrentPositionX;

	public float ammoCrateReturnPositionX;

	public bool newAmmoOnscreen;

	public float newAmmoCrateReturnPosition;

	public float newAmmoCrateReturnPositionX;

	public bool ammoAttaching;

	public float ammoChainLoadingPosition = -0.1547f;

	public float ammoChainLoadedPosition = -0.5932f;

	public bool ammoNeedsGuiding;

	public Vector3 muzzlePositionViewNormal = new Vector3(-8.8156f, 0.4414f, 0.2143f);

	public Vector3 muzzlePositionOtherSide = new Vector3(-8.522f, 0.4283f, -0.04524f);

	public bool newAmmoTouchedOnce;

	public float rotationMultiplier = 5;

	public float ejectionSpeed = 5;

	public float bulletMoveDistance = 0.011f;

	public float moveSmoothing = 25f;

	/// <summary>
	/// Rounds left in limited mode; reloads, drag-loads and Bump set it back to 1.
	/// </summary>
	public int ammo = 1;

	public int zoomDirection;

	public int zoomPivot;

	/// <summary>
	/// Incremented on every release; a press copies it into currentTapReference, and
	/// ConstantFireTimer compares the two to tell whether the same press is still held.
	/// </summary>
	public int triggerTapReference;

	public int currentTapReference;

	public int ejectShellReference = 1;

	public int ejectBulletReference = 1;

	public float slideOffset;

	public float slideCalc;

	public float slideReturnPosition;

	public Vector3 slideReturnLocalPosition;

	public float triggerOffset;

	public float triggerCalc;

	public float triggerReturnPosition;

	/// <summary>
	/// 1 at normal speed, 0.25 in slow motion; waits are multiplied by it and easing rates divided
	/// by it to offset Time.timeScale.
	/// </summary>
	public float slowMoFactor;

	public float inputAcceleration;

	/// <summary>
	/// Low-pass filtered accelerometer axes, used by FixedUpdate to detect shakes.
	/// </summary>
	public float myAccelerometer1;

	public float myAccelerometer2;

	public float myAccelerometer3;

	/// <summary>
	/// Time.time of the last accepted shake, used for a 0.5 s cooldown.
	/// </summary>
	public float lastTime;

	public float topLockOffset;

	public float animationFrameTime;

	public Vector3 originalCameraPosition;

	public M102CameraControl cameraControlScript;

	public AnimatedTextureUV newMuzzleAnimationScript;

	public Transform gunBodyTransform;

	public float speed = 5f;

	public Vector3 swipeVector = Vector3.zero;

	public float deceleration = 0.8f;

	/// <summary>
	/// Round-robin pools of audio sources, so a new gunshot or shell sound does not cut off the
	/// previous one; soundEmitter and shellSoundEmitter are the next index to use.
	/// </summary>
	public AudioSource[] soundMaker;

	public AudioSource[] shellSoundMaker;

	private int soundEmitter;

	private int shellSoundEmitter;

	/// <summary>
	/// Ends the analytics session when the app pauses, allowing a 120000 ms (two-minute) window in
	/// which a resume continues it, and starts a session again on resume.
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
	/// Finds the GUI objects by hierarchy path and loads the menu textures from Resources; Start
	/// and the Check methods use them directly, so the objects named here must exist in the scene.
	/// </summary>
	public virtual void Awake()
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
		settingsButtonActiveGUI = (Texture2D)Resources.Load ("SimulatorGUI/Menu-SettingsActive");
		settingsButtonInactiveGUI = (Texture2D)Resources.Load ("SimulatorGUI/Menu-SettingsInactive");
		fireButtonActiveGUI = (Texture2D)Resources.Load ("SimulatorGUI/Menu-FireActive");
		fireButtonInactiveGUI = (Texture2D)Resources.Load ("SimulatorGUI/Menu-FireInactive");
		zoomButtonActiveGUI = (Texture2D)Resources.Load ("SimulatorGUI/Menu-ZoomActive");
		zoomButtonInactiveGUI = (Texture2D)Resources.Load ("SimulatorGUI/Menu-ZoomInactive");
		tutorialButtonActiveGUI = (Texture2D)Resources.Load ("SimulatorGUI/Menu-TutorialActive");
		tutorialButtonInactiveGUI = (Texture2D)Resources.Load ("SimulatorGUI/Menu-TutorialInactive");
		slowMo2DTexture = (Texture2D)Resources.Load ("SimulatorGUI/Menu-MotionSlow");
		fastMo2DTexture = (Texture2D)Resources.Load ("SimulatorGUI/Menu-MotionNormal");
		unlimitedAmmoTexture = (Texture2D)Resources.Load ("SimulatorGUI/Menu-AmmoUnlimited");
		limitedAmmoTexture = (Texture2D)Resources.Load ("SimulatorGUI/Menu-AmmoLimited");
		regularControlTexture = (Texture2D)Resources.Load ("SimulatorGUI/Menu-ThumbstickRegular");
		invertedControlTexture = (Texture2D)Resources.Load ("SimulatorGUI/Menu-ThumbstickInverted");
	}

	public virtual void Start()
	{
		// Physics step of 0.02 s; SlowMo switches it to 0.016 s on and 0.033 s off.
		Time.fixedDeltaTime = 0.02f;
		// Gravity is reduced to -1 on y, so shells and grenades fall slowly.
		Physics.gravity = new Vector3(0f, -1f, 0f);
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		ammo = 1;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// Runs as a coroutine, so the lid collider positions are set 0.2 s after Start and not at
		// once.
		StartCoroutine (cacheReturnPosition());
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		// GetFloat returns 0 for a missing key, so only a stored -1 picks the inverted stick; no
		// stored value falls to the regular branch.
		float thumbPref = PlayerPrefs.GetFloat("thumbstickDirection");
		if (thumbPref == -1)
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
		// Parenting the flash to gunBody makes it follow the Fire animation; parenting the ammo
		// collider to ammoTransform makes it move with the dragged ammo.
		newMuzzleFlash.transform.parent = gunBody.transform;
		ammoControlCollider.transform.parent = ammoTransform;
		Time.timeScale = 1;
		slowMoFactor = 1;
		chambered = true;
	}

	/// <summary>
	/// Sets the lid collider's return and low positions after a 0.2 s delay.
	/// </summary>
	public virtual IEnumerator cacheReturnPosition()
	{
		yield return new WaitForSeconds(0.2f);
		lidControlColliderReturnPosition = -11.77f;
		lidControlColliderLowPosition = -11.8f;
	}

	public virtual void FixedUpdate()
	{
		// Exponential moving average with weight 0.1: each step keeps 90% of the old value and
		// adds 10% of the reading, so from 0 a steady reading of 1 gives 0.1, then 0.19.
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * (1 - 0.1f);
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * (1 - 0.1f);
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * (1 - 0.1f);
		float deltaAccelerometerX = Input.acceleration.x - myAccelerometer1;
		float deltaAccelerometerY = Input.acceleration.y - myAccelerometer2;
		float deltaAccelerometerZ = Input.acceleration.z - myAccelerometer3;
		// Length of the gap between the raw reading and its average, so slow tilts stay small and
		// sudden jolts stand out.
		float accelerometerVelocity = Mathf.Sqrt(deltaAccelerometerX * deltaAccelerometerX + deltaAccelerometerY * deltaAccelerometerY + deltaAccelerometerZ * deltaAccelerometerZ);
		// A shake counts only above 2.2 and more than 0.5 s after the last accepted one; with
		// lastTime 3.0, a jolt at 3.4 is ignored and one at 3.6 is accepted.
		if (accelerometerVelocity < 2.2f || Time.time <= lastTime + 0.5f)
		{
		}
		else
		{
			// A shake fires only when no bump is pending and the gun is idle; the two tests read
			// needsBump separately, so a pending bump is consumed without a shot.
			if (needsBump == false && isFiring == false && isBusy == false)
			{
				FireFromButton();
			}

			if (needsBump == true)
			{
				needsBump = false;
				StartCoroutine(Bump());
			}

			// Any accepted shake restarts the cooldown, even if neither branch acted.
			lastTime = Time.time;
		}
	}

	public virtual void Update()
	{
		// The camera eases toward a target built from the current offsets each frame; the rate
		// deltaTime*25/slowMoFactor keeps the real-time pace: at 60 fps, 0.016*25/1 = 0.4 of the
		// gap per frame, and in slow motion 0.004*25/0.25 = 0.4 as well.
		if (zoomedIn == false)
		{
			if (zoomedOut == false)
			{
				// With silenced or knifeActive set, the camera is not moved by this branch.
				if (mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset, 0, viewDifferentOffset) && silenced == false  && knifeActive == false)
				{
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset), (Time.deltaTime * 25) / slowMoFactor);
				}
			} 
			else if (mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset))
			{
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), (Time.deltaTime * 25) / slowMoFactor);
			}
		}
		else
		{
			// While zoomed in only the z coordinate eases toward its side offset, leaving x and y
			// where they are.
			if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
			{
				float cameraZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, (Time.deltaTime * 25) / slowMoFactor);
				Vector3 cameraPosition = cameraTransform.position;
				cameraPosition.z = cameraZ;
				cameraTransform.position = cameraPosition;
			}
		}

		// Back key: time scale and physics step are restored before the level change, and the
		// LoadLevel preference names the scene the Loading scene is to open.
		if (Input.GetKeyUp(KeyCode.Escape) && firstTouch == true)
		{
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.033f;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}

		if (Input.GetKeyUp(KeyCode.Menu) && firstTouch == true)
		{
			audio.PlayOneShot(menuSound1);
			StartCoroutine (ToggleSettings());
		}

		// A press is routed by menu state: normal view, accessories menu (only reachable with the
		// settings menu open), or settings menu; every Check in a group runs, so one tap can
		// trigger several controls if their areas overlap.
		if (Input.GetMouseButtonDown(0) && firstTouch == true)
		{
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			if (isSettingsMenu == false)
			{
				CheckTutorial();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				CheckFollowMode();
				CheckColliders();
				CheckOtherSide();
			}
			else if (isAccessoriesMenu == true)
			{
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

		if (Input.GetMouseButtonUp(0) == true)
		{
			if (firstTouch == true)
			{
				// Each release ends the current tap for ConstantFireTimer and opens the short
				// AutoFireHold window.
				triggerTapReference += 1;
				triggerHeldDown = false;
				StartCoroutine(AutoFireHold());
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				if (isSettingsMenu == false)
				{
					if (userSliding)
					{
						// Release volume grows with how far slideCalc went below zero, clamped to
						// 0.08 and scaled to 0..1: slideCalc -0.04 gives 0.5, anything at or below
						// -0.08 gives 1.
						float letGoVolume = - slideCalc;
						letGoVolume = Mathf.Clamp(letGoVolume, 0f, 0.08f);
						letGoVolume = letGoVolume / 0.08f;
						userSliding = false;
						audio.PlayOneShot(letGo, letGoVolume);
						topLock = false;
						topLockOffset = 0;
						// If the slide reached the hammer point, a round is chambered from ammo
						// when one is left; with ammo 0 the chamber is emptied.
						if (hammerSoundHasTriggered == true)
						{
							if (ammo == 0)
							{
								chambered = false;
							}

							if (ammo > 0)
							{
								chambered = true;
								ammo -= 1;
							}
						}

						hammerSoundHasTriggered = false;
					}

					triggerOffsetCalc = false;
					triggerPulledBack = false;
					handleTouched = false;
					ammoControlTouched = false;
					// Restores the colliders SlideTouch turns off while the ammo is being dragged.
					tripodColliders.SetActiveRecursively(true);
					gunBodyColliders.SetActiveRecursively(true);
				}
			}
			else
			{
				firstTouch = true;
			}
		}

		// While held, SlideTouch raycasts every frame to drag the handle or the ammo.
		if (Input.GetMouseButton(0) == true && firstTouch == true)
		{
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
			if (isSettingsMenu == false)
			{
				SlideTouch();
			}
		}
	}

	/// <summary>
	/// Starts a zoom toggle unless one is still animating, and stops camera navigation from taking
	/// the same tap.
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
	/// Returns to gun selection through the Loading scene, restoring normal time first as the Back
	/// key does.
	/// </summary>
	public virtual void CheckBackToGunSelection()
	{
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			Time.fixedDeltaTime = 0.033f;
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}

	/// <summary>
	/// Toggles zoom by stepping the field of view one degree per short wait and then setting an
	/// exact end value; each wait is 0.016*slowMoFactor scaled seconds, about one real frame at
	/// either speed.
	/// </summary>
	public virtual IEnumerator Zoom()
	{
		if (zoomedIn == false)
		{
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
			float zoomInFov = 18.2f;
			// Shows 18.2, 17.2 … 10.2 (nine steps) before the final 9.175.
			while (zoomInFov > 10)
			{
				mainCamera.fieldOfView = zoomInFov;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				zoomInFov -= 1;
			}

			mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}
		else
		{
			zooming = true;
			zoomedIn = false;
			cameraControlScript.zoomedIn = false;
			// Leaving zoom hides the touch pad GUI, except with silenced or knifeActive set, where
			// it is flashed instead.
			if (silenced == false && knifeActive == false)
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
			}
			else
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			}

			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			float zoomOutFov = 9;
			// Shows 9, 10 … 17 (nine steps) before the final 18.25.
			while (zoomOutFov < 18)
			{
				mainCamera.fieldOfView = zoomOutFov;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				zoomOutFov += 1;
			}

			mainCamera.fieldOfView = 18.25f;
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
	/// Toggles slow motion: time scale 0.25 with a 0.016 s physics step and lower pitch, or back to
	/// 1 with 0.033 s; slowMoFactor and the touch pad and muzzle scripts are switched with it so
	/// their timing matches.
	/// </summary>
	public virtual void SlowMo()
	{
		if (isSlowMo == false)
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
			Time.fixedDeltaTime = 0.016f;
		}
		else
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
			Time.fixedDeltaTime = 0.033f;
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
	/// Turning unlimited ammo on also refills and chambers a round; turning it off leaves ammo and
	/// chamber as they are.
	/// </summary>
	public virtual void LimitAmmo()
	{
		if (unlimitedAmmo == false)
		{
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.guiTexture.texture = unlimitedAmmoTexture;
			ammo = 1;
			chambered = true;
		}
		else
		{
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture;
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
	/// Flips the stick direction between 1 and -1, stores it in PlayerPrefs for Start to read in
	/// later sessions, and passes it to the camera control.
	/// </summary>
	public virtual void SetThumbstick()
	{
		if (regularThumbstick == false)
		{
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1);
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
		}
		else
		{
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1);
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		}
	}

	public virtual void CheckAccessories()
	{
	}

	/// <summary>
	/// Hides the settings panel and its toggles and shows the accessories panel; isAccessoriesMenu
	/// makes Update route taps to the accessories branch.
	/// </summary>
	public virtual void ChooseAccessories()
	{
		isAccessoriesMenu = true;
		audio.PlayOneShot(menuSound2);
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		accessoriesMenuGUI.guiTexture.enabled = true;
	}

	public virtual void CheckFollowMode()
	{
		if (followIndicator.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine(ToggleFollowMode());
		}

	}

	/// <summary>
	/// Toggles grenade following. Turning it off clears the follow offset, rebuilds the bricks if
	/// the camera had followed, resets the yaw for the current side and removes spawned children
	/// named BoltFree(Clone); turning it on turns the camera only when a grenade is in flight and
	/// the view is not zoomed.
	/// </summary>
	public virtual IEnumerator ToggleFollowMode()
	{
		if (followingGrenade == true)
		{
			followingGrenade = false;
			grenadeFollowOffset = 0;
			if (cameraHasFollowed == true)
			{
				// Removing every child Rigidbody freezes the bricks so the Rebuild animation can
				// move them back.
				Component[] allRigidBodies = rigidBricks.GetComponentsInChildren(typeof(Rigidbody));
				int i = 0;
				for (int length = allRigidBodies.Length; i < length; i++)
				{
					Component brickBody = allRigidBodies[i];
					UnityEngine.Object.Destroy((Rigidbody)brickBody);
				}

				rigidBricks.animation.Play("Rebuild");
			}

			cameraHasFollowed = false;
			followIndicator.guiTexture.texture = followNO;
			if (viewNormal == true)
			{
				Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
				cameraAngles.y = 0;
				mainCamera.transform.localEulerAngles = cameraAngles;
			}
			else
			{
				Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
				cameraAngles.y = 180;
				mainCamera.transform.localEulerAngles = cameraAngles;
			}

			audio.PlayOneShot(menuSound1);
			int childIndex = 0;
			// At most one matching child is destroyed per frame, and the loop stops once its
			// counter reaches the parent's current child count.
			while (true)
			{
				if (childIndex >= fireGrenadeParent.transform.childCount)
				{
					break;
				}

				Transform gun = fireGrenadeParent.transform.Find("BoltFree(Clone)");
				if (gun != null)
				{
					Destroy(gun.gameObject);
				}

				yield return null;
				childIndex++;
			}
		}
		else
		{
			followingGrenade = true;
			followIndicator.guiTexture.texture = followYES;
			if (followingGrenade == true && zoomedIn == false && grenadeLaunched == true)
			{
				cameraHasFollowed = true;
				if (viewNormal == true)
				{
					grenadeFollowOffset = 1.188f;
					Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
					cameraAngles.y = 58;
					mainCamera.transform.localEulerAngles = cameraAngles;
				}
				else
				{
					grenadeFollowOffset = 1.188f;
					Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
					cameraAngles.y = 120;
					mainCamera.transform.localEulerAngles = cameraAngles;
				}
			}

			audio.PlayOneShot(menuSound2);
		}
	}

	/// <summary>
	/// Eases the camera toward its original position over 31 waits of 0.016*slowMoFactor seconds.
	/// </summary>
	public virtual IEnumerator ReturnCamera()
	{
		int i = 1;
		while (true)
		{
			if (i >= 32)
			{
				break;
			}

			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
			i++;
		}
	}

	public virtual void CheckOtherSide()
	{
		// Ignores taps while a side switch is still running.
		if (otherSideGUI.guiTexture.HitTest(fingerPos) && movingToOtherSide == false)
		{
			StartCoroutine(ToggleOtherSide());
			return;
		}
	}

	/// <summary>
	/// Moves the camera to the other side of the gun in two phases: an in-between offset (1.72 with
	/// a 0.175 rise) eased by Update, then after 0.25*slowMoFactor s the model halves are swapped,
	/// the yaw is set, and the final offset applied; movingToOtherSide blocks new switches until
	/// 0.2 s after that.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide()
	{
		movingToOtherSide = true;
		if (viewNormal == true)
		{
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunFront.renderer.enabled = false;
			gunBack.renderer.enabled = true;
			tripod.renderer.enabled = false;
			tripodOtherSide.renderer.enabled = true;
			if (isTutorialOn == true)
			{
				TutorialStep(tutorialStep);
			}

			// Yaw 180 faces the gun from the other side; when the camera has followed a grenade it
			// uses 120 and keeps the follow offset.
			if (cameraHasFollowed == false)
			{
				Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
				cameraAngles.y = 180;
				mainCamera.transform.localEulerAngles = cameraAngles;
			}
			else
			{
				Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
				cameraAngles.y = 120;
				mainCamera.transform.localEulerAngles = cameraAngles;
				grenadeFollowOffset = 1.188f;
			}

			viewDifferentOffset = 3.5f;
			viewHeightJumpOffset = 0;
			// This wait is not scaled by slowMoFactor, so in slow motion it lasts 0.8 real
			// seconds.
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
			gunBack.renderer.enabled = false;
			tripod.renderer.enabled = true;
			tripodOtherSide.renderer.enabled = false;
			if (isTutorialOn == true)
			{
				TutorialStep(tutorialStep);
			}

			// Back on the normal side the yaw is 0, or 58 while following a grenade.
			if (cameraHasFollowed == false)
			{
				Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
				cameraAngles.y = 0;
				mainCamera.transform.localEulerAngles = cameraAngles;
			}
			else
			{
				Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
				cameraAngles.y = 58;
				mainCamera.transform.localEulerAngles = cameraAngles;
				grenadeFollowOffset = 1.188f;
			}

			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
	}

	/// <summary>
	/// Only opens the menu; closing is done by CheckCloseSettings.
	/// </summary>
	public virtual void CheckSettings()
	{
		if (GUISettingsButton.guiTexture.HitTest(fingerPos) && isSettingsMenu == false && isBusy == false)
		{
			StartCoroutine(ToggleSettings());
		}
	}

	/// <summary>
	/// Opens or closes the settings panel and its toggles, swapping the visibility of the
	/// side-switch and top menu GUI; opening while the tutorial runs switches the tutorial off.
	/// </summary>
	public virtual IEnumerator ToggleSettings()
	{
		isBusy = true;
		if (isSettingsMenu == false)
		{
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled = true;
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;
			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;
			if (isTutorialOn == true)
			{
				ToggleTutorialObjects();
			}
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

		// isBusy stays set until the next frame, so the same press cannot also fire or reopen the
		// menu.
		yield return null;
		isBusy = false;
	}

	public virtual void CheckCloseSettings()
	{
		// && binds tighter than ||: the menu closes on a tap outside the panel that is not on the
		// select-gun control while the menu is open, or on any tap on the close control.
		if (settingsMenuGUI.guiTexture.HitTest(fingerPos) == false && isSettingsMenu == true && GUIControlSelectGun.guiTexture.HitTest(fingerPos) == false || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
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
	/// Turning the tutorial on first leaves slow motion and zoom, then shows the current step;
	/// turning it off hides the text and arrows and fades out any visible hint.
	/// </summary>
	public virtual void ToggleTutorialObjects()
	{
		if (isTutorialOn == false)
		{
			if (isSlowMo == true)
			{
				SlowMo();
			}

			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.guiTexture.enabled = true;
			if (zoomedIn == true)
			{
				StartCoroutine(Zoom());
			}

			TutorialStep(tutorialStep);
		}
		else
		{
			isTutorialOn = false;
			tutorialText.guiTexture.enabled = false;
			TutorialArrow.guiTexture.enabled = false;
			TutorialArrowVertical.guiTexture.enabled = false;
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
			if (TutorialTrigger.guiTexture.enabled == true)
			{
				StartCoroutine(FadeOut(TutorialTrigger));
			}

			if (TutorialSlide.guiTexture.enabled == true)
			{
				StartCoroutine(FadeOut(TutorialSlide));
			}
		}
	}

	/// <summary>
	/// Eases the horizontal arrow toward arrowDestination about every 0.016 s while the tutorial is
	/// on and the step stays 1 or 8, clearing arrowAnimating when that ends.
	/// </summary>
	public virtual IEnumerator AnimateArrow()
	{
		TutorialArrow.guiTexture.enabled = true;
		Transform arrowTransform = TutorialArrow.transform;
		if (tutorialStep == 1)
		{
			arrowAnimating = true;
			while (tutorialStep == 1 && isTutorialOn == true)
			{
				float arrowX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.x = arrowX;
				arrowTransform.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
			}

			arrowAnimating = false;
		}

		if (tutorialStep == 8)
		{
			arrowAnimating = true;
			while (true)
			{
				if (tutorialStep != 8)
				{
					break;
				}

				if (isTutorialOn == false)
				{
					break;
				}

				float arrowX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.x = arrowX;
				arrowTransform.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
			}

			arrowAnimating = false;
		}
	}

	/// <summary>
	/// Same easing on y toward arrowDestinationVertical, for steps 4 and 5.
	/// </summary>
	public virtual IEnumerator AnimateArrowVertical()
	{
		TutorialArrowVertical.guiTexture.enabled = true;
		Transform arrowTransformVertical = TutorialArrowVertical.transform;
		if (tutorialStep == 4)
		{
			arrowAnimatingVertical = true;
			while (tutorialStep == 4 && isTutorialOn == true)
			{
				float arrowY = Mathf.Lerp(arrowTransformVertical.position.y, arrowDestinationVertical, Time.deltaTime * 4 / slowMoFactor);
				Vector3 arrowPosition = arrowTransformVertical.position;
				arrowPosition.y = arrowY;
				arrowTransformVertical.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
			}

			arrowAnimatingVertical = false;
		}

		if (tutorialStep == 5)
		{
			arrowAnimatingVertical = true;
			while (true)
			{
				if (tutorialStep != 5)
				{
					break;
				}

				if (isTutorialOn == false)
				{
					break;
				}

				float arrowY = Mathf.Lerp(arrowTransformVertical.position.y, arrowDestinationVertical, Time.deltaTime * 4 / slowMoFactor);
				Vector3 arrowPosition = arrowTransformVertical.position;
				arrowPosition.y = arrowY;
				arrowTransformVertical.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
			}

			arrowAnimatingVertical = false;
		}
	}

	/// <summary>
	/// Outside the AutoFireHold window a press starts a new tap; inside it the old tap reference is
	/// kept.
	/// </summary>
	public virtual void CheckFireButton()
	{
		if (GUIFireButton.guiTexture.HitTest(fingerPos))
		{
			if (!autoFireHold)
			{
				currentTapReference = triggerTapReference;
			}

			triggerHeldDown = true;
			if (!isBusy && !isFiring)
			{
				FireFromButton();
			}

			GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
		}
	}

	/// <summary>
	/// Keeps autoFireHold set for 0.11 s after a release.
	/// </summary>
	public virtual IEnumerator AutoFireHold()
	{
		autoFireHold = true;
		yield return new WaitForSeconds(0.11f);
		autoFireHold = false;
	}

	/// <summary>
	/// Unlimited ammo skips all chamber checks. With limited ammo a live round fires and then ammo
	/// is decremented, or the chamber emptied at 0; from chambered, unspent and ammo 1, a shot
	/// leaves ammo 0 with the round spent, so the next press clicks until a reload.
	/// </summary>
	public virtual void FireFromButton()
	{
		if (!isBusy && !isFiring && !rearCoverOpen)
		{
			if (unlimitedAmmo)
			{
				FireGun();
			}
			else
			{
				if (chambered && !chamberedIsSpent)
				{
					FireGun();
					if (ammo == 0)
					{
						chambered = false;
					}

					if (ammo > 0)
					{
						ammo--;
					}

					StartCoroutine(triggerHold());
				}
				else
				{
					audio.PlayOneShot(emptyClick);
				}
			}
		}
	}

	/// <summary>
	/// Fires once more after 0.5 s if no release has happened since the press: a press at
	/// triggerTapReference 5 stores 5, a release raises it to 6, and the timer then does nothing.
	/// </summary>
	public virtual IEnumerator ConstantFireTimer()
	{
		yield return new WaitForSeconds(0.5f);
		if (triggerTapReference == currentTapReference)
		{
			CheckAutoFire();
		}
	}

	/// <summary>
	/// One extra shot attempt with the same chamber rules as FireFromButton; it does not schedule
	/// itself again.
	/// </summary>
	public virtual void CheckAutoFire()
	{
		if (triggerHeldDown && !isFiring && !rearCoverOpen)
		{
			if (chambered && !chamberedIsSpent)
			{
				FireGun();
				if (ammo == 0)
				{
					chambered = false;
				}

				if (ammo > 0)
				{
					ammo--;
				}
			}
			else
			{
				audio.PlayOneShot(emptyClick);
			}

		}
	}

	/// <summary>
	/// Stops camera navigation from taking the tap even when a reload cannot start.
	/// </summary>
	public virtual void CheckReloadButton()
	{
		if (GUIControlReload.guiTexture.HitTest(fingerPos))
		{
			cameraControlScript.SetNavigate(false);
			if (!isBusy)
			{
				StartCoroutine(Reload());
			}
		}
	}

	/// <summary>
	/// Automatic reload: opens the cover, clears the chamber by ejecting a spent shell or unloading
	/// a live round, shows and loads new ammo, then closes the cover and resets the tutorial to
	/// step 1; autoReloading keeps OpenCover from clearing the chamber a second time.
	/// </summary>
	public virtual IEnumerator Reload()
	{
		autoReloading = true;
		if (!rearCoverOpen)
		{
			StartCoroutine(OpenCover());
		}

		if (chambered)
		{
			if (chamberedIsSpent)
			{
				StartCoroutine(EjectShell());
				chambered = false;
				chamberedIsSpent = false;
				yield return new WaitForSeconds(0.5f);
			}
			else
			{
				ammoLoading.renderer.enabled = true;
				ammoLoading.animation.Play("Unload");
				chambered = false;
				yield return new WaitForSeconds(0.8f);
			}
		}

		// Skipped when a drag-load is already running, so the two loads never overlap.
		if (!ammoIsLoading)
		{
			ammoIsLoading = true;
			// The ammo collider is turned off so the ammo cannot be dragged during the automatic
			// load.
			ammoControlCollider.active = false;
			if (!newAmmoOnscreen)
			{
				ammoLoading.renderer.enabled = true;
				ammoLoading.animation.Play("Appear");
				yield return new WaitForSeconds(0.5f);
				newAmmoOnscreen = true;
			}

			if (newAmmoOnscreen)
			{
				ammoLoading.animation.Play("Load");
				yield return new WaitForSeconds(1f);
				audio.PlayOneShot(reload3);
				ammoLoading.renderer.enabled = false;
				newAmmoOnscreen = false;
				chambered = true;
				ammo = 1;
				chamberedIsSpent = false;
				ammoIsLoading = false;
			}
		}

		if (rearCoverOpen)
		{
			StartCoroutine(CloseCover());
		}

		yield return new WaitForSeconds(0.1f);
		autoReloading = false;
		TutorialStep(1);
	}

	/// <summary>
	/// Plays the opening animation and handle frames and marks the cover open after 0.2 s;
	/// coverOpening blocks SlideTouch from starting another open or close meanwhile. Outside Reload
	/// it then clears the chamber and calls GetNewAmmo so the user can drag in new ammo.
	/// </summary>
	public virtual IEnumerator OpenCover()
	{
		coverOpening = true;
		gunBody.animation.Play("Open");
		StartCoroutine(PlayHandleFramesOpen());
		audio.PlayOneShot(coverOpenSound);
		yield return new WaitForSeconds(0.2f);
		rearCoverOpen = true;
		coverOpening = false;
		if (!autoReloading && chambered)
		{
			if (chamberedIsSpent == true)
			{
				StartCoroutine(EjectShell());
				chambered = false;
				chamberedIsSpent = false;
				yield return new WaitForSeconds(0.5f);
				StartCoroutine(GetNewAmmo());
			}
			else
			{
				ammoLoading.renderer.enabled = true;
				ammoLoading.animation.Play("Unload");
				chambered = false;
				yield return new WaitForSeconds(0.8f);
				StartCoroutine(GetNewAmmo());
				// Round-robin over the shell sound pool: with three sources the index goes 0, 1,
				// 2, 0.
				shellSoundMaker[shellSoundEmitter].Stop();
				shellSoundMaker[shellSoundEmitter].Play();
				shellSoundEmitter += 1;
				if (shellSoundEmitter == shellSoundMaker.Length)
				{
					shellSoundEmitter = 0;
				}
			}
		}
	}

	/// <summary>
	/// Shows the new ammo and turns on its collider so SlideTouch can drag it; newAmmoOnscreen is
	/// set once the 0.5 s Appear animation has run.
	/// </summary>
	public virtual IEnumerator GetNewAmmo()
	{
		ammoLoading.renderer.enabled = true;
		ammoControlCollider.active = true;
		ammoLoading.animation.Play("Appear");
		yield return new WaitForSeconds(0.5f);
		newAmmoOnscreen = true;
	}

	/// <summary>
	/// Plays the closing animation and handle frames and clears rearCoverOpen after 0.2 s.
	/// </summary>
	public virtual IEnumerator CloseCover()
	{
		coverOpening = true;
		gunBody.animation.Play("Close");
		StartCoroutine(PlayHandleFramesClose());
		audio.PlayOneShot(coverCloseSound);
		yield return new WaitForSeconds(0.2f);
		rearCoverOpen = false;
		coverOpening = false;
	}

	/// <summary>
	/// g and d always advance together; each step hides frame d and shows frame d+1, skipping the
	/// last index. With four frames: hide 0 show 1, hide 1 show 2, hide 2 show 3, then one step
	/// with no change.
	/// </summary>
	public virtual IEnumerator PlayHandleFramesOpen()
	{
		int g = 0;
		int d = 0;
		GameObject[] frames = handleFrames;
		int length = frames.Length;
		while (true)
		{
			if (d >= length)
			{
				break;
			}

			if (g < handleFrames.Length - 1)
			{
				frames[d].renderer.enabled = false;
			}

			if (g < handleFrames.Length - 1)
			{
				handleFrames[g + 1].renderer.enabled = true;
			}

			yield return new WaitForSeconds(0.016f * slowMoFactor);
			g++;
			d++;
		}
	}

	/// <summary>
	/// Reverse of the open sequence; with four frames: hide 3 show 2, hide 2 show 1, hide 1 show 0,
	/// then one step with no change.
	/// </summary>
	public virtual IEnumerator PlayHandleFramesClose()
	{
		int t = handleFrames.Length - 1;
		int i = handleFrames.Length - 1;
		while (true)
		{
			if (i < 0)
			{
				break;
			}

			GameObject frame = handleFrames[i];
			if (t > 0)
			{
				frame.renderer.enabled = false;
			}

			if (t > 0)
			{
				handleFrames[t - 1].renderer.enabled = true;
			}

			yield return new WaitForSeconds(0.016f * slowMoFactor);
			t--;
			i--;
		}
	}

	/// <summary>
	/// Refills one round and restarts the Bump animation, or BumpToplock while the slide is
	/// top-locked; Rewind lets a repeated bump play from the start.
	/// </summary>
	public virtual IEnumerator Bump()
	{
		ammo = 1;
		audio.PlayOneShot(reload3);
		if (topLock == false)
		{
			gunBody.animation.Rewind("Bump");
			gunBody.animation.Play("Bump");
		}
		else
		{
			gunBody.animation.Rewind("BumpToplock");
			gunBody.animation.Play("BumpToplock");
		}

		yield return new WaitForSeconds(0.3f);
	}

	/// <summary>
	/// Raycasts up to 5 units from the tap; a hit on TriggerControl fires like the fire button, and
	/// on the limited-ammo path also starts ConstantFireTimer for hold-to-refire.
	/// </summary>
	public virtual void CheckColliders()
	{
		if (!isFiring)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = default(RaycastHit);
			if (Physics.Raycast(ray, out hit, 5f) == true)
			{
				Transform transform = hit.transform as Transform;
				if (hit.collider.name == "TriggerControl")
				{
					triggerHeldDown = true;
					cameraControlScript.SetNavigate(false);
					if (!autoFireHold)
					{
						currentTapReference = triggerTapReference;
					}

					if (!isBusy && !isFiring && !rearCoverOpen)
					{
						if (unlimitedAmmo)
						{
							FireGun();
						}
						else
						{
							if (chambered && !chamberedIsSpent)
							{
								FireGun();
								StartCoroutine(ConstantFireTimer());
								if (ammo == 0)
								{
									chambered = false;
								}

								if (ammo > 0)
								{
									ammo--;
								}

								if (unlimitedAmmo && needsBump)
								{
									chambered = false;
								}

								StartCoroutine(triggerHold());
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
	}

	/// <summary>
	/// Every shot runs the same sequence: tutorial update, Fire animation restarted with Rewind so
	/// quick shots replay it, firing lock, grenade launch, spent-round flag, then flash and sound.
	/// </summary>
	public virtual void FireGun()
	{
		if (isTutorialOn == true && firstBulletFired == false)
		{
			firstBulletFired = false;
			StartCoroutine(FadeOut(TutorialTrigger));
		}

		// With limited ammo each shot moves the tutorial to step 2, which fades out the trigger
		// hint.
		if (unlimitedAmmo == false)
		{
			TutorialStep(2);
		}

		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		StartCoroutine(triggerHold());
		StartCoroutine(FireGrenade());
		UpdateClip();
		chamberedIsSpent = true;
		Flash();
	}

	/// <summary>
	/// Spawns a grenade at fireGrenadeParent and pushes it with random force; unless following, it
	/// is hidden and its brick physics switched off. Normal speed: x 250 to 287.5, y -10 to 26, z
	/// -18 to 18; in slow motion every component is doubled.
	/// </summary>
	public virtual IEnumerator FireGrenade()
	{
		grenadeLaunched = true;
		GameObject grenade = null;
		grenade = Instantiate(FireGrenadePrefab, fireGrenadeParent.position, fireGrenadeParent.rotation) as GameObject;
		if (followingGrenade == false)
		{
			grenade.renderer.enabled = false;
		}

		grenade.transform.parent = fireGrenadeParent;
		float randomVelocityMultiplier = UnityEngine.Random.Range(1f, 1.15f);
		float randomHeightMultiplier = UnityEngine.Random.Range(-1f, 2.6f);
		float randomSideMultiplier = UnityEngine.Random.Range(-1.8f, 1.8f);
		FindBricksTrigger bricksScript = grenade.GetComponent(typeof(FindBricksTrigger)) as FindBricksTrigger;
		if (followingGrenade == false)
		{
			bricksScript.disablePhysics = true;
		}

		if (isSlowMo == false)
		{
			grenade.rigidbody.AddForce(new Vector3(250 * randomVelocityMultiplier, randomHeightMultiplier * 10, randomSideMultiplier * 10));
		}
		else
		{
			grenade.rigidbody.AddForce(new Vector3(500 * randomVelocityMultiplier, randomHeightMultiplier * 20, randomSideMultiplier * 20));
		}

		// Following turns the camera toward the grenade's path: yaw 58 on the normal side, 120 on
		// the other.
		if (followingGrenade == true && zoomedIn == false)
		{
			cameraHasFollowed = true;
			if (viewNormal == true)
			{
				grenadeFollowOffset = 1.188f;
				mainCamera.transform.localEulerAngles = new Vector3(0f, 58f, 0f);
			}
			else
			{
				grenadeFollowOffset = 1.188f;
				mainCamera.transform.localEulerAngles = new Vector3(0f, 120f, 0f);
			}
		}

		yield return new WaitForSeconds(1);
		grenadeLaunched = false;
	}

	public virtual IEnumerator EjectShell()
	{
		GameObject ejectedShell = null;
		// Random.Range with int arguments excludes the maximum, so this picks 0, 1 or 2, one per
		// prefab.
		int randomShellInt = UnityEngine.Random.Range(0, 3);
		switch (randomShellInt)
		{
			case 0:
				ejectedShell = Instantiate(physicsShellPrefab, shellEjectParent.transform.position, shellEjectParent.transform.rotation) as GameObject;
				break;
			case 1:
				ejectedShell = Instantiate(physicsShellPrefab2, shellEjectParent.transform.position, shellEjectParent.transform.rotation) as GameObject;
				break;
			case 2:
				ejectedShell = Instantiate(physicsShellPrefab3, shellEjectParent.transform.position, shellEjectParent.transform.rotation) as GameObject;
				break;
		}

		// Pushes the shell along its own forward axis with a random sideways x push and a spin
		// between -rotationMultiplier and 0 about z; slow motion doubles the forward push and adds
		// random y and z pushes.
		if (isSlowMo == false)
		{
			ejectedShell.rigidbody.AddForce(ejectedShell.transform.TransformDirection(Vector3.forward) * ejectionSpeed + new Vector3(UnityEngine.Random.Range(-5.32f, 5.32f),
				0, 0));
			ejectedShell.rigidbody.AddTorque(0, 0, UnityEngine.Random.Range(-rotationMultiplier, 0));
		}
		else
		{
			ejectedShell.rigidbody.AddForce(ejectedShell.transform.TransformDirection(Vector3.forward) * 2 * ejectionSpeed +
			                                new Vector3(UnityEngine.Random.Range(-4, 4), UnityEngine.Random.Range(-18, 18), UnityEngine.Random.Range(-18, 18)));
			ejectedShell.rigidbody.AddTorque(0, 0, UnityEngine.Random.Range(-rotationMultiplier, 0));
		}

		yield return new WaitForSeconds(UnityEngine.Random.Range(0.6f, 1.1f));
	}

	public virtual void UpdateClip()
	{
	}

	/// <summary>
	/// A silenced shot only plays its sound; otherwise the muzzle flash is shown with its animation
	/// restarted from frame 0 and the gunshot plays from the next source in the pool.
	/// </summary>
	public virtual void Flash()
	{
		if (silenced == true)
		{
			audio.PlayOneShot(silencedGunShot);
			return;
		}

		newMuzzleFlash.active = true;
		newMuzzleAnimationScript.animationIndex = 0;
		soundMaker[soundEmitter].Stop();
		soundMaker[soundEmitter].Play();
		soundEmitter += 1;
		if (soundEmitter == soundMaker.Length)
		{
			soundEmitter = 0;
		}
	}

	public virtual void EjectBullet()
	{
	}

	/// <summary>
	/// Holds isFiring true for 0.5 s, the minimum gap between shots.
	/// </summary>
	public virtual IEnumerator triggerHold()
	{
		isFiring = true;
		yield return new WaitForSeconds(0.5f);
		isFiring = false;
	}

	/// <summary>
	/// Runs each frame while the pointer is held, raycasting up to 5 units to drag the handle or
	/// the ammo.
	/// </summary>
	public virtual void SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = default(RaycastHit);
		if (Physics.Raycast(ray, out hit, 5f) == true)
		{
			if (hit.collider.name == "HandleControl")
			{
				if (handleTouched == false)
				{
					handleTouched = true;
					// The first contact records the handle x; moving more than 0.05 left opens the
					// cover and more than 0.05 right closes it, so from 1.00, dragging to 0.94
					// opens.
					handleTouchPosition = hit.point.x;
				}

				if (hit.point.x < handleTouchPosition - 0.05f && rearCoverOpen == false && coverOpening == false)
				{
					StartCoroutine(OpenCover());
				}

				if (hit.point.x > handleTouchPosition + 0.05f && rearCoverOpen == true && coverOpening == false)
				{
					StartCoroutine(CloseCover());
				}
			}

			if (hit.collider.name == "AmmoControl" && ammoIsLoading == false)
			{
				// The first contact turns off the tripod and body colliders so later raycasts keep
				// hitting the ammo, and records the finger and crate start positions.
				if (ammoControlTouched == false)
				{
					tripodColliders.SetActiveRecursively(false);
					gunBodyColliders.SetActiveRecursively(false);
					ammoControlOriginalPosition = (Vector2)hit.point;
					ammoControlTouched = true;
					ammoCrateReturnPosition = (Vector2)ammoTransform.position;
				}

				ammoControlCurrentPosition = (Vector2)hit.point;
				// The crate follows the finger's displacement from its start: a finger moved by
				// (0.1, -0.05) puts the crate at start plus (0.1, -0.05), with z unchanged.
				ammoControlOffset = ammoControlCurrentPosition - ammoControlOriginalPosition + ammoCrateReturnPosition;
				ammoTransform.position = new Vector3(ammoControlOffset.x, ammoControlOffset.y, ammoTransform.position.z);
				Vector3 ammoPosition = ammoTransform.position;
				// Tilt grows as the crate rises above y 0.4: y 0.45 gives -15 degrees, y 0.5 or
				// higher is clamped to -30, and below 0.4 gives 0.
				float ammoTilt = Mathf.Clamp((ammoPosition.y - 0.4f) * -300, -30, 0);
				Vector3 ammoAngles = ammoTransform.localEulerAngles;
				ammoAngles.x = ammoTilt;
				ammoTransform.localEulerAngles = ammoAngles;
				// Loading starts only with x strictly between -0.43 and -0.25, y strictly between
				// 0.38 and 0.42, no load running and the cover open.
				if (!(ammoPosition.x <= -0.43f) && !(ammoPosition.x >= -0.25f) && !(ammoPosition.y <= 0.38f) &&
				    !(ammoPosition.y >= 0.42f) && ammoIsLoading == false && rearCoverOpen == true)
				{
					StartCoroutine(LoadAmmoShort());
				}
			}
		}
	}

	/// <summary>
	/// Short drag-load: the collider is turned off at once so the drag ends, and after 0.4 s one
	/// round is chambered and ammoIsLoading cleared.
	/// </summary>
	public virtual IEnumerator LoadAmmoShort()
	{
		ammoIsLoading = true;
		ammoLoading.animation.Play("LoadShort");
		ammoControlCollider.active = false;
		audio.PlayOneShot(reload3);
		yield return new WaitForSeconds(0.4f);
		ammoLoading.renderer.enabled = false;
		newAmmoOnscreen = false;
		chambered = true;
		ammo = 1;
		chamberedIsSpent = false;
		ammoIsLoading = false;
	}

	/// <summary>
	/// Stores the step and updates the hint; step 1 places the trigger hint for the current side
	/// and fades it in if hidden, step 2 fades it out, and other values are only stored.
	/// </summary>
	public virtual void TutorialStep(int newStep)
	{
		tutorialStep = newStep;
		switch (tutorialStep)
		{
			case 1:
			{
				tutorialText.guiTexture.texture = tutorialStep1;
				if (viewNormal == true)
				{
					TutorialTrigger.transform.position = new Vector3(0.031f, 0.326f, 1);
				}
				else
				{
					TutorialTrigger.transform.position = new Vector3(0.754f, 0.326f, 1);
				}

				if (isTutorialOn == true && TutorialTrigger.guiTexture.enabled == false)
				{
					StartCoroutine(FadeIn(TutorialTrigger));
					return;
				}
				break;
			}
			case 2:
			{
				tutorialText.guiTexture.texture = tutorialStep2;
				if (isTutorialOn == true && TutorialTrigger.guiTexture.enabled == true)
				{
					StartCoroutine(FadeOut(TutorialTrigger));
				}
				break;
			}
		}
	}

	/// <summary>
	/// Starts at alpha 0 and raises it by 0.025 per frame up to 0.5, about 20 frames, then sets
	/// exactly 0.5.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn)
	{
		Color startColor = fadeIn.color;
		startColor.a = 0f;
		fadeIn.color = startColor;
		fadeIn.guiTexture.enabled = true;
		float i = 0;
		while (i < 0.5f)
		{
			Color fadeColor = fadeIn.color;
			fadeColor.a = i;
			fadeIn.color = fadeColor;
			yield return null;
			i += 0.025f;
		}

		Color finalColor = fadeIn.color;
		finalColor.a = 0.5f;
		fadeIn.color = finalColor;
	}

	/// <summary>
	/// Lowers alpha from 0.5 by 0.025 per frame, about 20 frames, then disables the texture and
	/// restores alpha 0.5 so enabling it again shows it at full hint strength.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut)
	{
		float i = 0.5f;
		while (i > 0)
		{
			Color fadeColor = fadeOut.color;
			fadeColor.a = i;
			fadeOut.color = fadeColor;
			yield return null;
			i -= 0.025f;
		}

		fadeOut.guiTexture.enabled = false;
		Color finalColor = fadeOut.color;
		finalColor.a = 0.5f;
		fadeOut.color = finalColor;
	}

	/// <summary>
	/// Looks up the camera control and muzzle animation components and hides the muzzle flash until
	/// Flash shows it.
	/// </summary>
	public virtual void Main()
	{
		cameraControlScript = mainCamera.GetComponent(typeof(M102CameraControl)) as M102CameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
