/*
 * Runs an interactive grenade launcher model with a rotating chamber, driven by touch, mouse and
 * accelerometer input. Update polls the pointer and hit-tests each press against GUI textures and
 * scene colliders, then routes it to toggles (zoom, settings, slow motion, side view, sights view,
 * follow camera, tutorial) or to firing and reloading. Firing runs PrepFireGun, FireGun,
 * FireGrenade, EjectShell and AdvanceChamber; reloading runs Reload, LoadShell and AdvanceChamber;
 * both paths share loadedGroup, currentChamber and currentLoadChamber. Most actions are coroutines
 * that raise flags such as isBusy, isFiring, zooming, movingToOtherSide, movingToSightsView and
 * loadingDelayActive while they run, and the Check methods test those flags to refuse overlapping
 * work. slowMoFactor scales coroutine waits and camera easing. Start reads cameraControlScript, so
 * Main or the inspector must set it first.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript;
/// <summary>
/// Nearly every field is public, so the initial values here can be overridden in the inspector, but
/// Start still resets ammo, animationFrameTime, slowMoFactor and Time.timeScale on its own.
/// </summary>
[Serializable]
public class Arwen37Constructor : MonoBehaviour
{
	/// <summary>
	/// Set in Start from PlayerPrefs. Nothing else in this class reads it.
	/// </summary>
	public bool hasBaseWeaponPack;
	public GameObject chamberParent;
	public GameObject gunBody;
	public GameObject gunFront;
	public GameObject gunBack;
	public GameObject gunFrontBehind;
	public GameObject gunFrontBehindOtherSide;
	public GameObject chamberBehind;
	public GameObject chamberBehindOtherSide;
	public GameObject trigger;
	public GameObject slide;
	public GameObject slideOtherSide;
	public GameObject frontSights;
	public GameObject rearSights;
	public GameObject frontSightsOtherSide;
	public GameObject rearSightsOtherSide;
	/// <summary>
	/// The sights drag fields work in pairs: the Touched flag marks that the first contact of a
	/// press has been recorded, TouchPosition is that contact's world x, Current is the angle at
	/// the last release, and Offset is the unclamped angle being dragged to.
	/// </summary>
	public bool frontSightsTouched;
	public bool rearSightsTouched;
	public float frontSightsTouchPosition;
	public float rearSightsTouchPosition;
	public float frontSightsOffset;
	public float frontSightsCurrent;
	public float rearSightsOffset;
	public float rearSightsCurrent;
	/// <summary>
	/// Degrees of sight rotation per world unit of horizontal drag. At 1200, a 0.01 unit drag turns
	/// a sight 12 degrees.
	/// </summary>
	public float sightsMultiplier = 1200;
	/// <summary>
	/// grenadeGroup holds the visible grenade models per chamber slot and uses the same indices as
	/// loadedGroup. grenadeLoadGroup is a ring of loading models that LoadShell cycles through
	/// using grenadeLoadReference.
	/// </summary>
	public GameObject[] grenadeGroup;
	public GameObject[] spinnerGroup;
	public GameObject[] grenadeLoadGroup;
	public int grenadeLoadReference;
	public bool loadingDelayActive;
	public float loadingDelayTime = 0.8f;
	public float fullLoadingTime = 0.45f;
	public bool shellWaitingOnscreen;
	public GameObject bolt3D;
	public GameObject bolt3DFree;
	public GameObject boltControlCollider;
	/// <summary>
	/// One flag per chamber slot, true while that slot holds a grenade. Firing clears a slot and
	/// LoadShell sets one.
	/// </summary>
	public bool[] loadedGroup;
	/// <summary>
	/// Slot that the chamber animation currently shows. AdvanceChamber steps it modulo 5.
	/// </summary>
	public int currentChamber;
	/// <summary>
	/// Slot that the next reload fills. It advances together with currentChamber, so it stays three
	/// slots ahead modulo 5 (0 and 3, then 1 and 4, then 2 and 0).
	/// </summary>
	public int currentLoadChamber = 3;
	public float chamberAdvanceTime = 0.1f;
	public GameObject sightsView;
	public bool sightsViewActive;
	public Vector3 sightsViewCameraPosition = new Vector3(-0.7897327f, 0.4277877f, -0.3813951f);
	/// <summary>
	/// Added to raw accelerometer input in FixedUpdate while sights view is active, so the tilt
	/// captured at calibration reads as zero aim movement.
	/// </summary>
	public Vector3 sightsCalibrationVector;
	public GameObject cameraTarget;
	public Transform cameraTargetTransform;
	/// <summary>
	/// Aim target speed in sights view, in units per second at full tilt, because the tilt offset
	/// is clamped to length 1 before scaling.
	/// </summary>
	public float objspeed = 10;
	/// <summary>
	/// True while the camera moves into or out of sights view. It pauses tilt aiming in FixedUpdate
	/// and blocks the side, sights and sight-drag controls.
	/// </summary>
	public bool movingToSightsView;
	public Vector3 cameraTargetReturnPosition;
	public Vector3 sightsViewBoltOffset;
	public Vector3 aimingOffset;
	public GameObject otherColliders;
	public GameObject rigidBricks;
	public GameObject rigidWood;
	public GameObject EjectShellPrefab;
	public GameObject ejectShellParent;
	public GameObject ejectShellParentSightView;
	public Vector3 ejectForce;
	public Vector3 ejectTorque;
	public GameObject reloadControlCollider;
	public GameObject clipFull;
	public GameObject clipEmpty;
	public GameObject FireGrenadePrefab;
	public GameObject SmokeGrenadePrefab;
	public GameObject FireGrenadePrefabSightsView;
	public Transform fireGrenadeParent;
	public BoxCollider grenadeBounceCollider;
	public Transform explosionMarkTransform;
	public GameObject explosionMark;
	public Camera mainCamera;
	/// <summary>
	/// Stays false until the first pointer release, so a press already in progress when the scene
	/// starts is never handled as a tap.
	/// </summary>
	public bool firstTouch;
	/// <summary>
	/// Screen position of the latest press. Every Check method hit-tests against this value, not
	/// the live pointer.
	/// </summary>
	private Vector3 fingerPos;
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
	public GUITexture GUIControlReloadOtherSide;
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
	public GUITexture grenadeGUI;
	public Texture2D explosiveTexture;
	public Texture2D smokeTexture;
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
	public GUITexture TutorialArrow;
	public GUITexture TutorialHammer;
	public GUITexture TutorialTrigger;
	public GUITexture TutorialChamber;
	public GUITexture TutorialReload;
	public Texture2D slideHammer;
	public Texture2D slideHammerReverse;
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public bool arrowAnimating;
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
	public AudioClip spinChamberSound;
	public AudioClip openChamberSound;
	public AudioClip closeChamberSound;
	public AudioClip boltLoadSound;
	public AudioClip stringSlidingSound;
	public AudioClip stringSlidingSoundReverse;
	public AudioClip chamberMove;
	public AudioClip grenadeLoad;
	public bool slidingSoundPlayed;
	public bool slidingSoundReversePlayed;
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	public bool isSwiping;
	/// <summary>
	/// True for 0.4 seconds after each shot (see TriggerHold). It blocks new shots from every fire
	/// path.
	/// </summary>
	public bool isFiring;
	/// <summary>
	/// Briefly true while ToggleSettings runs, and it blocks fire, reload and sights toggles. When
	/// set synchronously, it also stops later Check calls in the same tap from acting.
	/// </summary>
	public bool isBusy;
	public bool userSliding;
	public bool triggerSliding;
	public bool chambered = true;
	public bool unlimitedAmmo;
	public bool regularThumbstick;
	public bool triggerPulledBack;
	public bool silenced;
	public bool slideHold;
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
	public bool viewNormal = true;
	/// <summary>
	/// viewDifferentOffset and viewHeightJumpOffset are added to the camera rest position that
	/// Update eases toward. ToggleOtherSide sets them in two phases to swing the camera around the
	/// model.
	/// </summary>
	public float viewDifferentOffset;
	public float viewHeightJumpOffset;
	public int ammo = 6;
	public int shellsInChamber = 6;
	public int spentShellsInChamber;
	public int zoomDirection;
	public int zoomPivot;
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	public float slideOffset;
	public float slideCalc;
	public float slideReturnPosition;
	public float slideReturnPositionOtherSide;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	public float triggerReturnPositionLocal;
	/// <summary>
	/// Mirrors Time.timeScale: 1 normally, 0.25 in slow motion. Coroutine waits are multiplied by
	/// it, so they last the same real time at either speed.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration;
	/// <summary>
	/// Low-pass filtered accelerometer axes used by the shake detector in FixedUpdate.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	/// <summary>
	/// Game time of the last shake that fired or reloaded, used for the half-second cooldown.
	/// </summary>
	public float lastTime;
	public float topLockOffset;
	/// <summary>
	/// Wait per frame in ShellSpin and BulletSpin. SlowMo switches it between 0.02 and 0.008.
	/// </summary>
	public float animationFrameTime = 0.016f;
	public int chamberPosition = 6;
	public Vector2 originalSlideTouch;
	public Vector3 lastSlideTouch;
	public float spinTouch;
	public Vector3 originalCameraPosition;
	public bool followingGrenade;
	/// <summary>
	/// Sideways camera shift used while following a grenade: 4.3 from the normal side, 4 from the
	/// other side, 0 when not following.
	/// </summary>
	public float grenadeFollowOffset;
	public float smoothing = 25;
	/// <summary>
	/// True once the camera has actually swung to follow a grenade, as opposed to follow mode
	/// merely being enabled. While it is true, zoom, reload and sights view are blocked.
	/// </summary>
	public bool cameraHasFollowed;
	public Vector3 fireGrenadeReturnPosition;
	public bool grenadeLaunched;
	public bool boltTouched;
	public Vector2 boltTouchPosition;
	public Transform boltTransform;
	public Vector2 boltOffset;
	public bool boltOnscreen;
	public Vector2 boltReturnPosition;
	public float boltRotationMultiplier = 2000;
	public bool boltLoading;
	public bool explosiveGrenadeActive;
	public bool boltAppearing;
	public Arwen37CameraControl cameraControlScript;
	public float speed = 5;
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
	public virtual void Start()
	{
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		// Replaces the scene-wide gravity with a downward pull of 1 unit per second squared. Every
		// rigidbody in the scene, including launched grenades and ejected shells, falls at this
		// rate.
		Physics.gravity = new Vector3(0, -1, 0);
		// Missing keys read as 0, so the pack flag is only set when either key has been stored as
		// exactly 1.
		if (PlayerPrefs.GetInt("testbaseweaponpack") == 1 || PlayerPrefs.GetInt("paidVersion") == 1)
		{
			hasBaseWeaponPack = true;
		}
		else
		{
			hasBaseWeaponPack = false;
		}
		// Rest position that Update, ReturnCamera and MoveCameraFromSightsView ease the camera
		// back to. It must be captured before any camera movement starts.
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.texture = fastMo2DTexture;
		ammo = 6;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// Records the trigger's rest x while it is still untouched. SlideTouch bounds the drag by
		// the world value, and a release restores the local value.
		cacheReturnPosition();
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		// GetFloat returns 0 for a missing key, which falls into the regular branch. Only a stored
		// -1 gives the inverted thumbstick.
		float thumbstickPlayerPref = PlayerPrefs.GetFloat("thumbstickDirection");
		if (thumbstickPlayerPref == -1f)
		{
			cameraControlScript.thumbstickDirection = -1f;
			thumbstickControlGUI.texture = invertedControlTexture;
			regularThumbstick = false;
		}
		else
		{
			cameraControlScript.thumbstickDirection = +1f;
			thumbstickControlGUI.texture = regularControlTexture;
			regularThumbstick = true;
		}
		animationFrameTime = 0.016f;
		slowMoFactor = 1;
		Time.timeScale = 1;
		slowMoFactor = 1;
		// Parents the chamber under the gun body so that the body's Fire, Bump and load animations
		// carry the chamber with them.
		chamberParent.transform.parent = gunBody.transform;
		// Baseline spawn point for grenades. ToggleOtherSide shifts from this value and restores
		// it.
		fireGrenadeReturnPosition = fireGrenadeParent.transform.localPosition;
	}
	public virtual void AnimationTest()
	{
	}
	/// <summary>
	/// Flips a shell texture through a 4 by 4 grid of offsets 0.0625 apart, one cell per 0.016
	/// seconds times slowMoFactor, then waits 0.192 more. That is about 0.45 seconds in real time
	/// at either speed. It then updates the clip indicator, hides the matching load object and sets
	/// ammo and shellsInChamber to shellRef. For example, shellRef 3 shows ammo3, hides load3 and
	/// sets both counts to 3. A shellRef outside 1 to 6 changes nothing after the animation.
	/// </summary>
	public virtual IEnumerator AnimateShell(GameObject shell, int shellRef)
	{
		bool position1 = default(bool);
		bool position2 = default(bool);
		bool position3 = default(bool);
		bool position4 = default(bool);
		bool position5 = default(bool);
		yield return new WaitForSeconds(0);
		float j = 0;
		while (j < 4)
		{
			float i = 0;
			while (i < 4)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(i * 0.0625f, j * -0.0625f));
				// WaitForSeconds counts scaled time, so in slow motion 0.016 × 0.25 is 0.004 game
				// seconds, which is again 0.016 real seconds.
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				i += 1;
			}
			j += 1;
		}
		yield return new WaitForSeconds(0.192f * slowMoFactor);
		int shellNumber = shellRef;
		if (shellNumber == 1)
		{
			clipIndicator.texture = ammo1;
			load1.active = false;
			ammo = 1;
			shellsInChamber = 1;
			position1 = true;
		}
		else if (shellNumber == 2)
		{
			clipIndicator.texture = ammo2;
			load2.active = false;
			ammo = 2;
			shellsInChamber = 2;
			if (position1)
			{
				position2 = true;
			}
			else
			{
				position1 = true;
			}
		}
		else if (shellNumber == 3)
		{
			clipIndicator.texture = ammo3;
			load3.active = false;
			ammo = 3;
			shellsInChamber = 3;
			if (position1)
			{
				if (position2)
				{
					position3 = true;
				}
				else
				{
					position2 = true;
				}
			}
			else
			{
				position1 = true;
			}
		}
		else if (shellNumber == 4)
		{
			clipIndicator.texture = ammo4;
			load4.active = false;
			ammo = 4;
			shellsInChamber = 4;
			if (position1)
			{
				if (position2)
				{
					if (position3)
					{
						position4 = true;
					}
					else
					{
						position3 = true;
					}
				}
				else
				{
					position2 = true;
				}
			}
			else
			{
				position1 = true;
			}
		}
		else if (shellNumber == 5)
		{
			clipIndicator.texture = ammo5;
			load5.active = false;
			ammo = 5;
			shellsInChamber = 5;
			if (position1)
			{
				if (position2)
				{
					if (position3)
					{
						if (position4)
						{
							position5 = true;
						}
						else
						{
							position4 = true;
						}
					}
					else
					{
						position3 = true;
					}
				}
				else
				{
					position2 = true;
				}
			}
			else
			{
				position1 = true;
			}
		}
		else if (shellNumber == 6)
		{
			clipIndicator.texture = ammo6;
			load6.active = false;
			ammo = 6;
			shellsInChamber = 6;
			if (position1)
			{
				if (position2)
				{
					if (position3)
					{
						if (position4)
						{
							if (position5)
							{
								bool position6 = true;
							}
							else
							{
								position5 = true;
							}
						}
						else
						{
							position4 = true;
						}
					}
					else
					{
						position3 = true;
					}
				}
				else
				{
					position2 = true;
				}
			}
			else
			{
				position1 = true;
			}
		}
	}
	/// <summary>
	/// Stores both the world and local trigger x, because they are used differently: the world x
	/// bounds the drag and the local x restores the trigger.
	/// </summary>
	public virtual void cacheReturnPosition()
	{
		triggerReturnPosition = trigger.transform.position.x;
		triggerReturnPositionLocal = trigger.transform.localPosition.x;
		cameraTargetReturnPosition = cameraTargetTransform.localPosition;
	}
	/// <summary>
	/// Uses the accelerometer in one of two ways. Outside sights view it detects shakes that fire
	/// or reload. In sights view, outside a camera transition, it steers the aim target with the
	/// tilt and turns the camera toward it.
	/// </summary>
	public virtual void FixedUpdate()
	{
		float differenceX;
		float differenceY;
		float difference;
		float totalDifference;
		Vector3 offset;
		Vector3 cameraTargetPosition2;
		float camX;
		Vector3 camTargetPosition;
		float camY;
		Vector3 camTargetPosition2;
		if (!sightsViewActive)
		{
			// Each axis keeps 90% of its previous filtered value and takes 10% of the new reading,
			// so the filtered value follows slow tilt while sudden jolts stand out in the
			// difference.
			myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
			myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
			myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
			differenceX = Input.acceleration.x - myAccelerometer1;
			differenceY = Input.acceleration.y - myAccelerometer2;
			difference = Input.acceleration.z - myAccelerometer3;
			totalDifference = Mathf.Sqrt(differenceX * differenceX + differenceY * differenceY + difference * difference);
			// A shake counts when the jolt magnitude is at least 2.2 and half a second of game
			// time has passed since the last one. For example, from rest a sudden x reading of 2.5
			// moves the filter to 0.25, giving a difference of 2.25, which triggers. In slow
			// motion the cooldown lasts 2 real seconds.
			if (!(totalDifference < 2.2f) && !(Time.time <= lastTime + 0.5f))
			{
				// While the chamber is out a shake reloads. Otherwise it fires, unless a shot or a
				// settings toggle is in progress.
				if (chamberOut)
				{
					Reload();
				}
				else if (!isFiring && !isBusy)
				{
					FireFromButton();
				}
				// The cooldown restarts even when the fire or reload call did nothing.
				lastTime = Time.time;
			}
		}
		else if (!movingToSightsView)
		{
			offset = Vector3.zero;
			// Adding the calibration vector makes the tilt relative to the pose at calibration.
			// Sideways tilt (x) moves the target vertically with the sign flipped, and forward
			// tilt (y) moves it along z.
			cameraTargetPosition2 = Input.acceleration;
			cameraTargetPosition2 = sightsCalibrationVector + cameraTargetPosition2;
			offset.x = 0;
			offset.y = -cameraTargetPosition2.x;
			offset.z = cameraTargetPosition2.y;
			// Caps the offset at unit length so that strong tilts cannot push the target faster
			// than objspeed.
			if (!(offset.sqrMagnitude <= 1))
			{
				offset.Normalize();
			}
			// With fixedDeltaTime 0.033 and objspeed 10, a full tilt moves the target 0.33 units
			// per physics step. Translate moves it in its own local axes.
			offset *= Time.fixedDeltaTime;
			cameraTargetTransform.Translate(offset * objspeed);
			// Keeps the aim target inside a fixed box: z from -1.47 to 0.6 and y from -0.3 to 0.8.
			// The camera therefore cannot look past those limits.
			camX = Mathf.Clamp(cameraTargetTransform.localPosition.z, -1.47f, 0.6f);
			camTargetPosition = cameraTargetTransform.localPosition;
			camTargetPosition.z = camX;
			cameraTargetTransform.localPosition = camTargetPosition;
			camY = Mathf.Clamp(cameraTargetTransform.localPosition.y, -0.3f, 0.8f);
			camTargetPosition2 = cameraTargetTransform.localPosition;
			camTargetPosition2.y = camY;
			cameraTargetTransform.localPosition = camTargetPosition2;
			cameraTransform.LookAt(cameraTargetTransform);
		}
	}
	/// <summary>
	/// Eases the camera back to its rest pose each frame, then routes pointer presses, releases and
	/// holds. Presses are dispatched to the Check methods for either the gun screen or the settings
	/// screen.
	/// </summary>
	public virtual void Update()
	{
		float camPosZ;
		Vector3 cameraPos;
		if (!sightsViewActive)
		{
			if (!zoomedIn)
			{
				if (mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset, 0, viewDifferentOffset))
				{
					// Each frame moves the camera 25 × deltaTime / slowMoFactor of the remaining
					// distance. At a 0.016 second frame that is 0.4 of the gap. Dividing by
					// slowMoFactor cancels the quartered deltaTime in slow motion, so easing keeps
					// its real-time speed.
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				}
			}
			else if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
			{
				camPosZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
				cameraPos = cameraTransform.position;
				cameraPos.z = camPosZ;
				cameraTransform.position = cameraPos;
			}
		}
		if (Input.GetMouseButtonDown(0) && firstTouch)
		{
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			// Order matters because coroutines started here run up to their first yield at once. A
			// tap that zooms in sets zoomedIn before the check below, so the same tap never
			// reaches CheckColliders. A tap that opens settings sets isBusy before
			// CheckFireButton, so it cannot also fire.
			if (!isSettingsMenu)
			{
				CheckFollowMode();
				CheckGrenadeMode();
				CheckTutorial();
				CheckOtherSide();
				CheckSightsView();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				if (!zoomedIn)
				{
					CheckColliders();
				}
			}
			else
			{
				if (isAccessoriesMenu)
				{
					// CheckCloseSettings runs before CheckSettings in both menu branches. Closing
					// sets isSettingsMenu to false and isBusy to true, so CheckSettings cannot
					// reopen the menu on the same tap.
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
		}
		if (Input.GetMouseButtonUp(0))
		{
			if (firstTouch)
			{
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				// Every release resets the fire button art and re-enables camera navigation that a
				// press may have suspended.
				GUIFireButton.texture = fireButtonInactiveGUI;
				cameraControlScript.SetNavigate(true);
				if (!isSettingsMenu)
				{
					// A trigger that was dragged snaps straight back to its rest local x. Clearing
					// triggerPulledBack arms it to fire again on the next pull.
					if (slidingTrigger)
					{
						triggerOffsetCalc = false;
						triggerPulledBack = false;
						trigger.transform.localPosition = new Vector3(triggerReturnPositionLocal, trigger.transform.localPosition.y, trigger.transform.localPosition.z);
						slidingTrigger = false;
					}
					otherColliders.SetActiveRecursively(true);
					boltTouched = false;
					userSliding = false;
					frontSightsTouched = false;
					rearSightsTouched = false;
					// localEulerAngles reports angles from 0 to 360, but the front sight is
					// clamped to -90 to 0. A stored angle of -30 therefore reads back as 330 and
					// is shifted to -30. The rear sight's 0 to 90 range needs no shift. These
					// values become the base for the next drag.
					frontSightsCurrent = frontSights.transform.localEulerAngles.z;
					if (!(frontSightsCurrent <= 90))
					{
						frontSightsCurrent -= 360;
					}
					rearSightsCurrent = rearSights.transform.localEulerAngles.z;
				}
			}
			else
			{
				firstTouch = true;
			}
		}
		// While the pointer is held, SlideTouch runs every frame so that sight and trigger drags
		// follow the finger.
		if (Input.GetMouseButton(0) && firstTouch)
		{
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
			if (!isSettingsMenu && firstTouch)
			{
				SlideTouch();
			}
		}
	}
	/// <summary>
	/// Shows the bolt and plays the body's Appear animation. boltAppearing blocks firing, reloading
	/// and sights toggles during the 0.5 second wait.
	/// </summary>
	public virtual IEnumerator BoltAppear()
	{
		boltAppearing = true;
		boltControlCollider.active = true;
		bolt3D.renderer.enabled = true;
		gunBody.animation.Play("Appear");
		yield return new WaitForSeconds(0.5f);
		boltOnscreen = true;
		boltAppearing = false;
	}
	public virtual void CheckBackToGunSelection()
	{
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			// Time scale and physics step are global and stay in effect after a scene load, so
			// they are returned to normal before leaving. The target scene name is left in
			// PlayerPrefs for the Loading scene.
			Time.fixedDeltaTime = 0.033f;
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}
	public virtual void CheckZoom()
	{
		// Refused while a zoom is animating or the camera is following a grenade.
		if (GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming && !cameraHasFollowed)
		{
			StartCoroutine_Auto(Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}
	/// <summary>
	/// Toggles zoom by stepping the field of view one degree per 0.016 × slowMoFactor seconds, then
	/// setting an exact final value. Zooming out runs 9 to 17 and ends at 18.25. Zooming in runs
	/// 18.2 down to 10.2 and ends at 9.175. Each direction takes nine steps, about 0.14 real
	/// seconds. zoomedIn flips before the first yield, so callers in the same frame see the new
	/// state.
	/// </summary>
	public virtual IEnumerator Zoom()
	{
		float i;
		float j;
		if (zoomedIn)
		{
			zooming = true;
			zoomedIn = false;
			cameraControlScript.zoomedIn = false;
			cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
			GUIZoomButton.texture = zoomButtonInactiveGUI;
			i = 9;
			while (i < 18)
			{
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				i += 1;
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		}
		else
		{
			// The tutorial is switched off on zooming in. ToggleTutorialObjects does not zoom on
			// the way off, so the two cannot trigger each other.
			if (isTutorialOn)
			{
				ToggleTutorialObjects();
			}
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.texture = zoomButtonActiveGUI;
			j = 18.2f;
			while (j > 10)
			{
				mainCamera.fieldOfView = j;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				j -= 1;
			}
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}
	}
	/// <summary>
	/// Widens the field of view from 18.25 in one-degree steps up to 26.25, then sets 27.75, while
	/// nudging the camera 0.23 along x from its rest position. zoomedIn and zoomedOut on both this
	/// class and the camera control are set before the first yield.
	/// </summary>
	public virtual IEnumerator SilencerZoom()
	{
		float i;
		zooming = true;
		zoomedIn = false;
		zoomedOut = true;
		cameraControlScript.zoomedIn = false;
		cameraControlScript.zoomedOut = true;
		cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
		i = 18.25f;
		while (i < 27)
		{
			mainCamera.fieldOfView = i;
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, 0, 0), Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
			i += 1;
		}
		mainCamera.fieldOfView = 27.75f;
		zooming = false;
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
	/// Switches between normal speed and quarter speed. Time scale, slowMoFactor, the camera
	/// control's factors, audio pitch, shell frame time and physics step change together. The
	/// physics step is in game time: 0.016 at scale 0.25 gives about 16 steps per real second,
	/// against about 30 at 0.033 and scale 1.
	/// </summary>
	public virtual void SlowMo()
	{
		if (isSlowMo)
		{
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.texture = fastMo2DTexture;
			audio.pitch = 1;
			Time.timeScale = 1;
			slowMoFactor = 1;
			cameraControlScript.speed = 1;
			animationFrameTime = 0.02f;
			Time.fixedDeltaTime = 0.033f;
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			slowMoGUI.texture = slowMo2DTexture;
			Time.timeScale = 0.25f;
			slowMoFactor = 0.25f;
			audio.pitch = 0.75f;
			cameraControlScript.speed = 2;
			animationFrameTime = 0.008f;
			Time.fixedDeltaTime = 0.016f;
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
	/// Enabling unlimited ammo sets ammo to 1. PrepFireGun then fires without checking loadedGroup
	/// or isCocked.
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
			ammo = 1;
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
	/// Persists the choice as -1 or +1 under the key that Start reads, so it survives restarts.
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
			PlayerPrefs.SetFloat("thumbstickDirection", +1f);
			cameraControlScript.thumbstickDirection = +1f;
			thumbstickControlGUI.texture = regularControlTexture;
		}
	}
	public virtual void CheckAccessories()
	{
	}
	/// <summary>
	/// Setting isAccessoriesMenu switches Update's settings-screen branch to the accessories
	/// checks, which leave out the slow motion, ammo and thumbstick toggles.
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
		silencerAttachedGUI.enabled = true;
	}
	/// <summary>
	/// Eases the camera toward its rest position for 31 steps of 0.016 × slowMoFactor seconds,
	/// taking 25 × deltaTime of the gap each step.
	/// </summary>
	public virtual IEnumerator ReturnCamera()
	{
		int i = 1;
		while (i < 32)
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
			i++;
		}
	}
	public virtual void CheckGrenadeMode()
	{
		if (grenadeGUI.HitTest(fingerPos))
		{
			ToggleGrenadeMode();
		}
	}
	/// <summary>
	/// The flag chosen here decides which prefab FireGrenade spawns.
	/// </summary>
	public virtual void ToggleGrenadeMode()
	{
		if (explosiveGrenadeActive)
		{
			audio.PlayOneShot(menuSound1);
			explosiveGrenadeActive = false;
			grenadeGUI.texture = smokeTexture;
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			explosiveGrenadeActive = true;
			grenadeGUI.texture = explosiveTexture;
		}
	}
	public virtual void CheckFollowMode()
	{
		if (followIndicator.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine_Auto(ToggleFollowMode());
		}
	}
	/// <summary>
	/// Turning follow mode off rebuilds the scene: brick rigidbodies are removed only if the camera
	/// actually followed, Rebuild animations play, wood pieces are reset, reparented and made
	/// kinematic, and the camera yaw returns to 0 or 180 by side. Turning it on swings the camera
	/// only while a grenade launched in the last second is in flight and the view is not zoomed.
	/// </summary>
	public virtual IEnumerator ToggleFollowMode()
	{
		Rigidbody[] allRigidBodies;
		int i;
		Transform boltObject;
		Vector3 cameraAngles;
		if (followingGrenade)
		{
			followingGrenade = false;
			grenadeFollowOffset = 0;
			if (cameraHasFollowed)
			{
				allRigidBodies = rigidBricks.GetComponentsInChildren<Rigidbody>();
				foreach (Rigidbody brickBody in allRigidBodies)
				{
					// Destroying the Rigidbody removes only that component, so the bricks stay in
					// place for the Rebuild animation.
					UnityEngine.Object.Destroy(brickBody);
				}
				rigidBricks.animation.Play("Rebuild");
			}
			rigidWood.animation.Play("Rebuild");
			RigiWoodScript[] allWoodScripts = rigidWood.GetComponentsInChildren<RigiWoodScript>();
			allRigidBodies = rigidWood.GetComponentsInChildren<Rigidbody>();
			foreach (RigiWoodScript woodScript in allWoodScripts)
			{
				bool[] connections = woodScript.connectionStatus;
				for (int connectionIndex = 0; connectionIndex < connections.Length; connectionIndex++)
				{
					// The array is the script's own reference, so writing through it resets every
					// connection on that piece.
					connections[connectionIndex] = true;
				}
				woodScript.hasBrokenAway = false;
				woodScript.hasLoneConnection = false;
				woodScript.hitsOccurred = 0;
				if (!woodScript.isMultiPiece)
				{
					woodScript.transform.parent = rigidWood.transform;
				}
			}
			foreach (Rigidbody woodBody in allRigidBodies)
			{
				woodBody.isKinematic = true;
			}
			cameraHasFollowed = false;
			followIndicator.texture = followNO;
			if (viewNormal)
			{
				cameraAngles = mainCamera.transform.localEulerAngles;
				cameraAngles.y = 0;
				mainCamera.transform.localEulerAngles = cameraAngles;
			}
			else
			{
				cameraAngles = mainCamera.transform.localEulerAngles;
				cameraAngles.y = 180;
				mainCamera.transform.localEulerAngles = cameraAngles;
			}
			audio.PlayOneShot(menuSound1);
			i = 0;
			// Searches by name for one leftover bolt clone per frame and destroys it. Destroy
			// takes effect at the end of the frame, which is why each pass yields before searching
			// again.
			while (i < fireGrenadeParent.transform.childCount)
			{
				boltObject = fireGrenadeParent.transform.Find("BoltFree(Clone)");
				if (boltObject)
				{
					UnityEngine.Object.Destroy(boltObject.gameObject);
				}
				yield return null;
				i++;
			}
		}
		else
		{
			followingGrenade = true;
			followIndicator.texture = followYES;
			// followingGrenade was just set, so this depends only on zoom and on grenadeLaunched,
			// which FireGrenade keeps true for one second after a shot.
			if (followingGrenade && !zoomedIn && grenadeLaunched)
			{
				cameraHasFollowed = true;
				if (viewNormal)
				{
					grenadeFollowOffset = 4.3f;
					cameraAngles = mainCamera.transform.localEulerAngles;
					cameraAngles.y = 61.5f;
					mainCamera.transform.localEulerAngles = cameraAngles;
				}
				else
				{
					grenadeFollowOffset = 4;
					cameraAngles = mainCamera.transform.localEulerAngles;
					cameraAngles.y = 116;
					mainCamera.transform.localEulerAngles = cameraAngles;
				}
			}
			audio.PlayOneShot(menuSound2);
		}
	}
	public virtual void CheckOtherSide()
	{
		if (otherSideGUI.guiTexture.HitTest(fingerPos) && !sightsViewActive && !movingToOtherSide && !movingToSightsView)
		{
			StartCoroutine_Auto(ToggleOtherSide());
		}
	}
	/// <summary>
	/// Swings the camera to the other side of the model in two phases. It first sets an
	/// intermediate offset (1.62 deep, 0.175 up) for Update to ease toward over 0.25 × slowMoFactor
	/// seconds, then swaps which side's renderers are visible, turns the camera yaw and sets the
	/// final offset. movingToOtherSide stays true through both waits and blocks repeat taps.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide()
	{
		Vector3 cameraAngles;
		movingToOtherSide = true;
		if (viewNormal)
		{
			viewNormal = false;
			viewDifferentOffset = 1.62f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBack.renderer.enabled = true;
			gunFrontBehind.renderer.enabled = false;
			gunFrontBehindOtherSide.renderer.enabled = true;
			chamberBehind.renderer.enabled = false;
			chamberBehindOtherSide.renderer.enabled = true;
			frontSightsOtherSide.renderer.enabled = true;
			rearSightsOtherSide.renderer.enabled = true;
			frontSights.renderer.enabled = false;
			rearSights.renderer.enabled = false;
			gunFront.renderer.enabled = false;
			// Grenades spawned from the other side start 0.019 units back along local z. The
			// normal side restores the cached position.
			fireGrenadeParent.transform.localPosition = fireGrenadeReturnPosition + new Vector3(0, 0, -0.019f);
			if (isTutorialOn)
			{
				TutorialStep(tutorialStep);
			}
			if (!cameraHasFollowed)
			{
				cameraAngles = mainCamera.transform.localEulerAngles;
				cameraAngles.y = 180;
				mainCamera.transform.localEulerAngles = cameraAngles;
			}
			else
			{
				cameraAngles = mainCamera.transform.localEulerAngles;
				cameraAngles.y = 116;
				mainCamera.transform.localEulerAngles = cameraAngles;
				grenadeFollowOffset = 4;
			}
			viewDifferentOffset = 3.42f;
			viewHeightJumpOffset = 0;
			// This wait is not scaled by slowMoFactor, so in slow motion the lock lasts 0.8 real
			// seconds.
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
		else
		{
			viewNormal = true;
			viewDifferentOffset = 1.62f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBack.renderer.enabled = false;
			gunFrontBehind.renderer.enabled = true;
			gunFrontBehindOtherSide.renderer.enabled = false;
			chamberBehind.renderer.enabled = true;
			chamberBehindOtherSide.renderer.enabled = false;
			frontSightsOtherSide.renderer.enabled = false;
			rearSightsOtherSide.renderer.enabled = false;
			frontSights.renderer.enabled = true;
			rearSights.renderer.enabled = true;
			gunFront.renderer.enabled = true;
			if (isTutorialOn)
			{
				TutorialStep(tutorialStep);
			}
			fireGrenadeParent.transform.localPosition = fireGrenadeReturnPosition;
			if (cameraHasFollowed)
			{
				grenadeFollowOffset = 4.3f;
				cameraAngles = mainCamera.transform.localEulerAngles;
				cameraAngles.y = 61.5f;
				mainCamera.transform.localEulerAngles = cameraAngles;
			}
			else
			{
				cameraAngles = mainCamera.transform.localEulerAngles;
				cameraAngles.y = 0;
				mainCamera.transform.localEulerAngles = cameraAngles;
			}
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
	}
	/// <summary>
	/// Re-centers the aim target and re-zeroes the sideways tilt axis from the current reading. The
	/// forward axis keeps the value captured on entering sights view.
	/// </summary>
	public virtual void Calibrate()
	{
		audio.PlayOneShot(menuSound1);
		Vector3 calibrationVector = Input.acceleration;
		cameraTargetTransform.localPosition = cameraTargetReturnPosition;
		sightsCalibrationVector.x = -calibrationVector.x;
	}
	public virtual void CheckSightsView()
	{
		// Both checks run on the same tap: calibration needs sights view to be on already, while
		// the toggle is refused during follow, bolt appearance, busy state or a camera transition.
		if (calibrateGUI.HitTest(fingerPos) && !cameraHasFollowed && sightsViewActive)
		{
			Calibrate();
		}
		if (ADSViewGUI.HitTest(fingerPos) && !cameraHasFollowed && !boltAppearing && !isBusy && !movingToSightsView)
		{
			ToggleSightsView();
		}
	}
	public virtual void ToggleSightsView()
	{
		bool grenadeSightsViewTrigger = true;
		GameObject i = default(GameObject);
		int grenadeIndex;
		if (sightsViewActive)
		{
			sightsViewActive = false;
			ADSViewGUI.texture = ADSViewInactiveTexture;
			calibrateGUI.enabled = false;
			cameraControlScript.sightsViewActive = false;
			viewNormal = true;
			viewDifferentOffset = 0;
			StartCoroutine_Auto(MoveCameraFromSightsView());
			gunFront.renderer.enabled = true;
			gunFrontBehind.renderer.enabled = true;
			chamberBehind.renderer.enabled = true;
			frontSights.renderer.enabled = true;
			rearSights.renderer.enabled = true;
			grenadeIndex = 0;
			// grenadeIndex steps in parallel with loadedIndex, so only slots still marked loaded
			// get their grenade shown again. grenadeGroup must be at least as long as loadedGroup.
			for (int loadedIndex = 0; loadedIndex < loadedGroup.Length; loadedIndex++)
			{
				if (loadedGroup[loadedIndex] == grenadeSightsViewTrigger)
				{
					grenadeGroup[grenadeIndex].renderer.enabled = true;
				}
				grenadeIndex++;
			}
			foreach (GameObject spinner in spinnerGroup)
			{
				i = spinner;
				i.renderer.enabled = true;
			}
			sightsView.renderer.enabled = false;
			trigger.renderer.enabled = true;
		}
		else
		{
			sightsViewActive = true;
			ADSViewGUI.texture = ADSViewActiveTexture;
			calibrateGUI.enabled = true;
			cameraTargetTransform.localPosition = cameraTargetReturnPosition;
			cameraControlScript.sightsViewActive = true;
			// The current tilt becomes the neutral pose. x and y are negated so that FixedUpdate
			// reads this pose as zero offset.
			sightsCalibrationVector = Input.acceleration;
			sightsCalibrationVector.x = -Input.acceleration.x;
			sightsCalibrationVector.y = -Input.acceleration.y;
			StartCoroutine_Auto(MoveCameraToSightsView());
			gunBack.renderer.enabled = false;
			foreach (GameObject grenade in grenadeGroup)
			{
				i = grenade;
				i.renderer.enabled = false;
			}
			foreach (GameObject spinner in spinnerGroup)
			{
				i = spinner;
				i.renderer.enabled = false;
			}
			gunFront.renderer.enabled = false;
			trigger.renderer.enabled = false;
			gunFrontBehind.renderer.enabled = false;
			chamberBehind.renderer.enabled = false;
			chamberBehindOtherSide.renderer.enabled = false;
			gunFrontBehindOtherSide.renderer.enabled = false;
			frontSights.renderer.enabled = false;
			rearSights.renderer.enabled = false;
			sightsView.renderer.enabled = true;
		}
	}
	/// <summary>
	/// Over 48 steps of 0.016 × slowMoFactor seconds, eases the camera toward the sights position
	/// and its yaw toward 90, each step taking smoothing × deltaTime of the gap. The flag it holds
	/// pauses tilt aiming until the move ends.
	/// </summary>
	public virtual IEnumerator MoveCameraToSightsView()
	{
		movingToSightsView = true;
		int i = 0;
		while (i < 48)
		{
			cameraTransform.localPosition = Vector3.Lerp(cameraTransform.position, sightsViewCameraPosition, Time.deltaTime * smoothing);
			float angleY = Mathf.Lerp(cameraTransform.localEulerAngles.y, 90, Time.deltaTime * smoothing);
			Vector3 cameraAngles = cameraTransform.localEulerAngles;
			cameraAngles.y = angleY;
			cameraTransform.localEulerAngles = cameraAngles;
			yield return new WaitForSeconds(0.016f * slowMoFactor);
			i++;
		}
		movingToSightsView = false;
	}
	/// <summary>
	/// Zeroes the rotation at once, then eases position and rotation back toward the rest pose over
	/// 64 steps and sets the rotation exactly at the end.
	/// </summary>
	public virtual IEnumerator MoveCameraFromSightsView()
	{
		movingToSightsView = true;
		cameraTransform.localEulerAngles = new Vector3(0, 0, 0);
		int i = 0;
		while (i < 64)
		{
			cameraTransform.localPosition = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * smoothing);
			cameraTransform.localEulerAngles = Vector3.Lerp(cameraTransform.localEulerAngles, Vector3.zero, Time.deltaTime * smoothing);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
			i++;
		}
		cameraTransform.localEulerAngles = Vector3.zero;
		movingToSightsView = false;
	}
	public virtual void CheckSettings()
	{
		if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
		{
			StartCoroutine_Auto(ToggleSettings());
		}
	}
	/// <summary>
	/// Flips the settings screen and holds isBusy for one frame, which blocks a second toggle and
	/// the fire, reload and sights checks from the same tap. Opening also hides the other-side
	/// button and switches the tutorial off.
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
		// && binds before ||, so this closes on a tap outside the panel that is not on the
		// select-gun control, or on any tap on the close control.
		if (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine_Auto(ToggleSettings());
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
	/// Turning the tutorial on cancels slow motion, zooms out if zoomed in and shows the current
	/// step. Turning it off hides the text and fades out any hint textures still visible.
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
					StartCoroutine_Auto(Zoom());
				}
			}
			else
			{
				if (zoomedIn)
				{
					StartCoroutine_Auto(Zoom());
				}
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
			if (TutorialChamber.enabled)
			{
				StartCoroutine_Auto(FadeOut(TutorialChamber));
			}
			if (TutorialHammer.enabled)
			{
				StartCoroutine_Auto(FadeOut(TutorialHammer));
			}
			if (TutorialArrow.enabled)
			{
				StartCoroutine_Auto(FadeOut(TutorialArrow));
			}
		}
	}
	/// <summary>
	/// Slides the tutorial arrow's x toward arrowDestination, covering 4 × deltaTime / slowMoFactor
	/// of the gap each pass, for as long as the tutorial is on and still at step 1.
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
			yield return new WaitForSeconds(0.016f);
		}
		arrowAnimating = false;
	}
	public virtual void CheckFireButton()
	{
		// The button art turns active on any touch, even when the shot is refused. The next
		// release resets it.
		if (GUIFireButton.guiTexture.HitTest(fingerPos))
		{
			if (!isBusy && !isFiring && !boltAppearing)
			{
				FireFromButton();
				cameraControlScript.SetNavigate(false);
			}
			GUIFireButton.texture = fireButtonActiveGUI;
		}
	}
	public virtual void FireFromButton()
	{
		if (!isBusy && !isFiring && !isReloadingAuto)
		{
			PrepFireGun();
		}
	}
	public virtual void CheckReloadButton()
	{
		// The reload control that is hit-tested depends on which side the camera is viewing from.
		if (viewNormal)
		{
			if (GUIControlReload.guiTexture.HitTest(fingerPos) && !boltAppearing && !isReloadingAuto && !cameraHasFollowed)
			{
				cameraControlScript.SetNavigate(false);
				Reload();
			}
		}
		else
		{
			if (GUIControlReloadOtherSide.HitTest(fingerPos) && !boltAppearing && !isReloadingAuto && !cameraHasFollowed)
			{
				cameraControlScript.SetNavigate(false);
				Reload();
			}
		}
	}
	public virtual void Reload()
	{
		// loadingDelayActive blocks a second load until the first load has finished. Each
		// tap therefore starts at most one LoadShell at a time.
		if (!sightsViewActive && !isBusy && !loadingDelayActive)
		{
			// A slot that is already loaded is skipped by rotating once without loading, so the
			// next tap targets the following slot.
			if (!loadedGroup[currentLoadChamber])
			{
				StartCoroutine_Auto(LoadShell(currentLoadChamber));
			}
			else
			{
				AdvanceChamber(false);
			}
		}
	}
	/// <summary>
	/// Animates the next loading model from the ring, then marks chamberToFix loaded after about
	/// 1.25 seconds (0.8 + 0.45). The slot index is captured at call time, so the AdvanceChamber
	/// inside does not change which slot is filled. These waits are not scaled by slowMoFactor.
	/// </summary>
	public virtual IEnumerator LoadShell(int chamberToFix)
	{
		GameObject shellWaiting;
		GameObject shellNext;
		int offLoaded;
		loadingDelayActive = true;
		shellWaiting = grenadeLoadGroup[grenadeLoadReference];
		// The ring wraps around: with three loading models and reference 2, shellNext is model 0
		// and the reference becomes 0.
		shellNext = grenadeLoadGroup[(grenadeLoadReference + 1) % grenadeLoadGroup.Length];
		shellWaiting.animation.Rewind("Load");
		shellWaiting.animation.Play("Load");
		shellWaiting.renderer.enabled = true;
		grenadeLoadReference++;
		grenadeLoadReference = grenadeLoadReference % grenadeLoadGroup.Length;
		yield return new WaitForSeconds(loadingDelayTime);
		shellWaitingOnscreen = false;
		offLoaded = 0;
		{
			int loadedIndex = 0;
			bool[] loadedStates = loadedGroup;
			int loadedCount = loadedStates.Length;
			// Stops counting at a second empty slot. If another slot besides this one is empty,
			// the next loading model is shown. A count of exactly 1 means this load fills the
			// chamber, and the tutorial goes back to step 1.
			while (loadedIndex < loadedCount)
			{
				if (!loadedStates[loadedIndex])
				{
					offLoaded++;
				}
				if (offLoaded > 1)
				{
					shellWaitingOnscreen = true;
					shellNext.renderer.enabled = true;
					shellNext.animation.Rewind("Appear");
					shellNext.animation.Play("Appear");
					break;
				}
				loadedIndex++;
			}
		}
		if (offLoaded == 1)
		{
			TutorialStep(1);
		}
		// The load sound plays 0.25 seconds before the model hides and the chamber rotates.
		yield return new WaitForSeconds(fullLoadingTime - 0.25f);
		audio.PlayOneShot(grenadeLoad);
		yield return new WaitForSeconds(0.25f);
		shellWaiting.renderer.enabled = false;
		AdvanceChamber(false);
		loadedGroup[chamberToFix] = true;
		grenadeGroup[chamberToFix].renderer.enabled = true;
		loadingDelayActive = false;
	}
	public virtual void ShowNextShell()
	{
		GameObject nextShell = null;
		shellWaitingOnscreen = true;
		nextShell = grenadeLoadGroup[grenadeLoadReference];
		nextShell.renderer.enabled = true;
		nextShell.animation.Rewind("Appear");
		nextShell.animation.Play("Appear");
	}
	/// <summary>
	/// Sets ammo to 7, shows the full-clip texture and plays the bump animation that matches
	/// topLock.
	/// </summary>
	public virtual void Bump()
	{
		ammo = 7;
		audio.PlayOneShot(reload3);
		clipIndicator.texture = ammo6;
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
	}
	/// <summary>
	/// Casts a ray up to 5 units from the pointer. Only the trigger collider fires from here, and
	/// only while the chamber is in.
	/// </summary>
	public virtual void CheckColliders()
	{
		if (!isFiring)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = default(RaycastHit);
			if (Physics.Raycast(ray, out hit, 5))
			{
				if (hit.collider.name == "TriggerControl" && !chamberOut)
				{
					cameraControlScript.SetNavigate(false);
					if (!isBusy && !isFiring && !isReloadingAuto)
					{
						PrepFireGun();
					}
				}
			}
		}
	}
	/// <summary>
	/// With limited ammo, a shot needs the gun to be cocked and the slot after currentChamber to be
	/// loaded, because FireGun's AdvanceChamber moves to that slot. For example, at currentChamber
	/// 4 slot 0 is checked. An empty slot clicks and rotates, and an uncocked gun only clicks.
	/// </summary>
	public virtual void PrepFireGun()
	{
		bool loadedState = true;
		if (unlimitedAmmo)
		{
			StartCoroutine_Auto(FireGun());
		}
		else
		{
			if (isCocked)
			{
				if (loadedGroup[(currentChamber + 1) % 5] == loadedState)
				{
					StartCoroutine_Auto(FireGun());
				}
				else
				{
					audio.PlayOneShot(emptyClick);
					AdvanceChamber(false);
				}
			}
			else
			{
				audio.PlayOneShot(emptyClick);
			}
		}
	}
	/// <summary>
	/// Starts the trigger lock and the grenade launch, plays Fire and rotates to the next slot,
	/// marking it empty. The grenade model of the new current slot is hidden one frame later, and
	/// the shot sound plays then.
	/// </summary>
	public virtual IEnumerator FireGun()
	{
		int howManyEmpty;
		topLockOffset = 0;
		chambered = false;
		boltOnscreen = false;
		slidingSoundPlayed = false;
		StartCoroutine_Auto(TriggerHold());
		StartCoroutine_Auto(FireGrenade());
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		AdvanceChamber(true);
		if (!unlimitedAmmo && !shellWaitingOnscreen)
		{
			ShowNextShell();
		}
		yield return null;
		grenadeGroup[currentChamber].renderer.enabled = false;
		if (!firstBulletFired)
		{
			firstBulletFired = true;
			if (TutorialTrigger.enabled)
			{
				StartCoroutine_Auto(FadeOut(TutorialTrigger));
			}
		}
		audio.PlayOneShot(gunShot);
		howManyEmpty = 0;
		{
			int loadedIndex = 0;
			bool[] loadedStates = loadedGroup;
			int loadedCount = loadedStates.Length;
			// Counts empty slots. Once five have been counted, the tutorial moves to the reload
			// step and a loading model is shown if none is waiting.
			while (loadedIndex < loadedCount)
			{
				if (!loadedStates[loadedIndex])
				{
					howManyEmpty++;
				}
				if (howManyEmpty == 5)
				{
					TutorialStep(2);
					if (!shellWaitingOnscreen)
					{
						ShowNextShell();
					}
				}
				loadedIndex++;
			}
		}
	}
	/// <summary>
	/// Both indices step modulo 5, and the animation played is chosen from the new current slot:
	/// slots 0 to 3 play RotateTo1 to RotateTo4, and slot 4 plays RotateTo0. Only the firing path
	/// passes true to clear the new slot.
	/// </summary>
	public virtual void AdvanceChamber(bool willSetEmpty)
	{
		audio.PlayOneShot(chamberMove);
		currentChamber = (currentChamber + 1) % 5;
		currentLoadChamber = (currentLoadChamber + 1) % 5;
		if (willSetEmpty)
		{
			loadedGroup[currentChamber] = false;
		}
		int chamber = currentChamber;
		if (chamber == 0)
		{
			chamberParent.animation.Play("RotateTo1");
		}
		else if (chamber == 1)
		{
			chamberParent.animation.Play("RotateTo2");
		}
		else if (chamber == 2)
		{
			chamberParent.animation.Play("RotateTo3");
		}
		else if (chamber == 3)
		{
			chamberParent.animation.Play("RotateTo4");
		}
		else if (chamber == 4)
		{
			chamberParent.animation.Play("RotateTo0");
		}
	}
	/// <summary>
	/// Spawns the selected grenade prefab and pushes it. In sights view it starts at the sights
	/// muzzle and is aimed along the line to the aim target. Otherwise it starts at the launch
	/// point with a randomized push. If following is on and the view is not zoomed, the camera
	/// swings to follow, leaving sights view without the usual camera move back.
	/// </summary>
	public virtual IEnumerator FireGrenade()
	{
		grenadeLaunched = true;
		GameObject grenade = null;
		Quaternion sightsViewDirection = default(Quaternion);
		Vector3 sightsViewVector = default(Vector3);
		FindBricksTrigger FindBricksScript;
		float randomVelocityMultiplier;
		float randomHeightMultiplier;
		float randomSideMultiplier;
		Vector3 forceDirection;
		if (sightsViewActive)
		{
			sightsViewDirection = sightsView.transform.rotation;
			sightsViewVector = cameraTransform.localEulerAngles;
			if (explosiveGrenadeActive)
			{
				grenade = Instantiate(FireGrenadePrefab, sightsView.transform.position + sightsViewBoltOffset, Quaternion.identity) as GameObject;
			}
			else
			{
				grenade = Instantiate(SmokeGrenadePrefab, sightsView.transform.position + sightsViewBoltOffset, Quaternion.identity) as GameObject;
			}
		}
		else if (explosiveGrenadeActive)
		{
			grenade = Instantiate(FireGrenadePrefab, fireGrenadeParent.position, fireGrenadeParent.rotation) as GameObject;
		}
		else
		{
			grenade = Instantiate(SmokeGrenadePrefab, fireGrenadeParent.position, fireGrenadeParent.rotation) as GameObject;
		}
		grenade.transform.parent = fireGrenadeParent;
		FindBricksScript = grenade.GetComponent(typeof(FindBricksTrigger)) as FindBricksTrigger;
		// Random push factors: speed from 1 to 1.15, height from -0.7 to 2.6, side from -1.8 to
		// 1.8. Outside sights view, normal speed gives an x force of 250 to 287.5, a y force of -7
		// to 26 and a z force of -18 to 18. Slow motion doubles all three.
		randomVelocityMultiplier = UnityEngine.Random.Range(1, 1.15f);
		randomHeightMultiplier = UnityEngine.Random.Range(-0.7f, 2.6f);
		randomSideMultiplier = UnityEngine.Random.Range(-1.8f, 1.8f);
		if (sightsViewActive)
		{
			randomHeightMultiplier = 1f;
		}
		forceDirection = default(Vector3);
		// Equals the aim target minus the muzzle minus aimingOffset, normalized. It is only
		// applied in sights view.
		forceDirection = -(sightsView.transform.position + sightsViewBoltOffset - cameraTargetTransform.position + aimingOffset);
		forceDirection.Normalize();
		if (sightsViewActive)
		{
			// Rolls the grenade so its model points along the camera's current yaw.
			grenade.transform.localEulerAngles = new Vector3(0, 0, 90.5f - cameraTransform.localEulerAngles.y);
			if (!isSlowMo)
			{
				grenade.rigidbody.AddForce(250 * forceDirection);
			}
			else
			{
				grenade.rigidbody.AddForce(500 * forceDirection);
			}
		}
		else if (!isSlowMo)
		{
			grenade.rigidbody.AddForce(new Vector3(250 * randomVelocityMultiplier, randomHeightMultiplier * 10, randomSideMultiplier * 10));
		}
		else
		{
			grenade.rigidbody.AddForce(new Vector3(500 * randomVelocityMultiplier, randomHeightMultiplier * 20, randomSideMultiplier * 20));
		}
		if (followingGrenade && !zoomedIn)
		{
			if (sightsViewActive)
			{
				sightsViewActive = false;
				ADSViewGUI.texture = ADSViewInactiveTexture;
				sightsView.renderer.enabled = false;
				if (viewNormal)
				{
					gunFront.renderer.enabled = true;
					trigger.renderer.enabled = true;
				}
				else
				{
					gunBack.renderer.enabled = true;
				}
				calibrateGUI.enabled = false;
			}
			cameraHasFollowed = true;
			if (viewNormal)
			{
				grenadeFollowOffset = 4.3f;
				mainCamera.transform.localEulerAngles = new Vector3(0, 61.5f, 0);
			}
			else
			{
				grenadeFollowOffset = 4;
				mainCamera.transform.localEulerAngles = new Vector3(0, 116, 0);
			}
		}
		StartCoroutine_Auto(EjectShell());
		// grenadeLaunched stays true for one game second, which is the window in which
		// ToggleFollowMode can swing the camera after a shot.
		yield return new WaitForSeconds(1);
		grenadeLaunched = false;
	}
	/// <summary>
	/// Spawns an ejected shell under the parent for the current view, pushes and spins it, then
	/// plays the landing sound after a random delay.
	/// </summary>
	public virtual IEnumerator EjectShell()
	{
		GameObject ejectedShell = null;
		Rigidbody ejectRigidbody = null;
		float waitTime;
		if (sightsViewActive)
		{
			ejectedShell = Instantiate(EjectShellPrefab, ejectShellParentSightView.transform.position, ejectShellParentSightView.transform.rotation) as GameObject;
			ejectedShell.transform.parent = ejectShellParentSightView.transform;
		}
		else
		{
			ejectedShell = Instantiate(EjectShellPrefab, ejectShellParent.transform.position, ejectShellParent.transform.rotation) as GameObject;
			ejectedShell.transform.parent = ejectShellParent.transform;
		}
		ejectRigidbody = ejectedShell.rigidbody;
		ejectRigidbody.AddForce(ejectForce);
		ejectRigidbody.AddTorque(ejectTorque);
		// The integer overload of Random.Range excludes 6, so this gives 0 to 5, and the total
		// delay is 0.5 to 1.0 seconds in steps of 0.1.
		waitTime = UnityEngine.Random.Range(0, 6);
		waitTime /= 10;
		yield return new WaitForSeconds(0.5f + waitTime);
		audio.PlayOneShot(shellEmpty);
	}
	/// <summary>
	/// Steps a shell texture through offsets 0.125 apart in x and 0.0625 apart in y over eight
	/// rows, one frame per animationFrameTime. In the first pass, fast skips columns: 0 gives 8
	/// frames per row and 1 gives 4 (columns 0, 2, 4, 6). The second pass always uses 4 frames per
	/// row.
	/// </summary>
	public virtual IEnumerator ShellSpin(GameObject shell, int fast)
	{
		yield return new WaitForSeconds(0.02f);
		float j = 0;
		int i;
		while (j < 8)
		{
			i = 0;
			while (i < 8)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i = i + 1 + fast;
			}
			j += 1;
		}
		j = 0;
		while (j < 8)
		{
			i = 0;
			while (i < 8)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i += 2;
			}
			j += 1;
		}
	}
	public virtual void UpdateClip()
	{
	}
	public virtual void Flash()
	{
		if (!silenced)
		{
			audio.PlayOneShot(gunShot);
		}
		else
		{
			audio.PlayOneShot(silencedGunShot);
		}
	}
	public virtual void EjectBullet()
	{
	}
	/// <summary>
	/// Same frame stepping as ShellSpin, read from texture rows offset by 0.5 in y.
	/// </summary>
	public virtual IEnumerator BulletSpin(GameObject bullet, int fast)
	{
		yield return new WaitForSeconds(0.02f);
		float j = 0;
		int i;
		while (j < 8)
		{
			i = 0;
			while (i < 8)
			{
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5f + j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i = i + 1 + fast;
			}
			j += 1;
		}
		j = 0;
		while (j < 8)
		{
			i = 0;
			while (i < 8)
			{
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5f + j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i += 2;
			}
			j += 1;
		}
	}
	/// <summary>
	/// Holds isFiring for 0.4 game seconds after each shot, which blocks every fire path during
	/// that time.
	/// </summary>
	public virtual IEnumerator TriggerHold()
	{
		isFiring = true;
		slideHold = true;
		yield return new WaitForSeconds(0.4f);
		isFiring = false;
	}
	public virtual void CheckSlide()
	{
	}
	public virtual void SetFilteredTexture(Texture2D newTexture)
	{
	}
	/// <summary>
	/// Handles held-pointer drags on scene colliders within 5 units of the camera. The front sight
	/// rotates between -90 and 0 degrees and the rear sight between 0 and 90, both relative to the
	/// angle at the last release. The trigger can be dragged only when zoomed in and outside sights
	/// view.
	/// </summary>
	public virtual void SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = default(RaycastHit);
		if (Physics.Raycast(ray, out hit, 5))
		{
			float frontSightsAngle;
			Vector3 frontSightsRotation;
			float rearSightsAngle;
			Vector3 rearSightsRotation;
			float triggerX;
			Vector3 triggerPosition;
			if (hit.collider.name == "FrontSightsControl" && !movingToOtherSide && !sightsViewActive && !movingToSightsView)
			{
				// The first hit of a press fixes the anchor, so the angle follows the total drag
				// from that point rather than the per-frame movement.
				if (!frontSightsTouched)
				{
					frontSightsTouched = true;
					frontSightsTouchPosition = hit.point.x;
				}
				frontSightsOffset = frontSightsCurrent + (hit.point.x - frontSightsTouchPosition) * sightsMultiplier;
				frontSightsAngle = Mathf.Clamp(frontSightsOffset, -90, 0);
				frontSightsRotation = frontSights.transform.localEulerAngles;
				frontSightsRotation.z = frontSightsAngle;
				frontSights.transform.localEulerAngles = frontSightsRotation;
			}
			if (hit.collider.name == "RearSightsControl" && !movingToOtherSide && !sightsViewActive && !movingToSightsView)
			{
				if (!rearSightsTouched)
				{
					rearSightsTouched = true;
					rearSightsTouchPosition = hit.point.x;
				}
				rearSightsOffset = rearSightsCurrent + (hit.point.x - rearSightsTouchPosition) * sightsMultiplier;
				rearSightsAngle = Mathf.Clamp(rearSightsOffset, 0, 90);
				rearSightsRotation = rearSights.transform.localEulerAngles;
				rearSightsRotation.z = rearSightsAngle;
				rearSights.transform.localEulerAngles = rearSightsRotation;
			}
			if (hit.collider.name == "TriggerControl" && zoomedIn && !sightsViewActive)
			{
				slidingTrigger = true;
				cameraControlScript.SetNavigate(false);
				if (!triggerOffsetCalc)
				{
					triggerOffset = hit.point.x;
					triggerOffsetCalc = true;
				}
				// The trigger moves half as far as the finger: a drag of 0.06 units moves it 0.03.
				// It is only moved while the result lies strictly between -0.072 and its rest x,
				// so it stops at both ends.
				triggerCalc = triggerReturnPosition + (hit.point.x - triggerOffset) / 2;
				if (!(triggerCalc <= -0.072f) && !(triggerCalc >= triggerReturnPosition))
				{
					triggerX = triggerCalc;
					triggerPosition = trigger.transform.position;
					triggerPosition.x = triggerX;
					trigger.transform.position = triggerPosition;
				}
				// Passing -0.07 fires once per press, because triggerPulledBack is cleared only on
				// release.
				if (!(triggerCalc >= -0.07f) && !triggerPulledBack)
				{
					triggerPulledBack = true;
					if (!isBusy)
					{
						PrepFireGun();
					}
				}
				triggerSliding = true;
			}
		}
	}
	/// <summary>
	/// Disables the bolt collider and plays the bolt-load animation that matches the cocked state.
	/// After 0.5 seconds it sets chambered and moves the tutorial to step 3 if cocked, otherwise to
	/// step 1. TutorialStep has branches only for 1 and 2, so step 3 just records the number.
	/// </summary>
	public virtual IEnumerator AttachBolt()
	{
		boltControlCollider.active = false;
		boltLoading = true;
		if (isCocked)
		{
			gunBody.animation.Play("LoadBoltShort");
		}
		else
		{
			gunBody.animation.Play("LoadBoltShortUncocked");
		}
		audio.PlayOneShot(boltLoadSound);
		yield return new WaitForSeconds(0.5f);
		chambered = true;
		boltLoading = false;
		if (isCocked)
		{
			TutorialStep(3);
		}
		else
		{
			TutorialStep(1);
		}
	}
	/// <summary>
	/// Records the step and, for steps 1 and 2, sets the hint text and places the trigger or reload
	/// hint in screen space for the current side. While the tutorial is on, it fades in that step's
	/// hint and fades out the other one.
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
				TutorialTrigger.transform.position = new Vector3(0.3188f, 0.2123f, 0);
			}
			else
			{
				TutorialTrigger.transform.position = new Vector3(0.4994f, 0.2123f, 0);
			}
			if (isTutorialOn)
			{
				if (!TutorialTrigger.enabled)
				{
					StartCoroutine_Auto(FadeIn(TutorialTrigger));
				}
				if (TutorialReload.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialReload));
				}
			}
		}
		else if (step == 2)
		{
			tutorialText.texture = tutorialStep2;
			if (viewNormal)
			{
				TutorialReload.transform.position = new Vector3(0.631f, 0.196f, 0);
			}
			else
			{
				TutorialReload.transform.position = new Vector3(0.1383f, 0.196f, 0);
			}
			if (isTutorialOn)
			{
				if (TutorialTrigger.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialTrigger));
				}
				if (!TutorialReload.enabled)
				{
					StartCoroutine_Auto(FadeIn(TutorialReload));
				}
			}
		}
	}
	/// <summary>
	/// Raises alpha from 0 toward 0.5 in steps of 0.025 per frame, about 20 frames, and then sets
	/// exactly 0.5.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn)
	{
		Color fadeColor = fadeIn.color;
		fadeColor.a = 0;
		fadeIn.color = fadeColor;
		fadeIn.enabled = true;
		float i = 0;
		while (i < 0.5f)
		{
			fadeColor = fadeIn.color;
			fadeColor.a = i;
			fadeIn.color = fadeColor;
			yield return null;
			i += 0.025f;
		}
		fadeColor = fadeIn.color;
		fadeColor.a = 0.5f;
		fadeIn.color = fadeColor;
	}
	/// <summary>
	/// Lowers alpha from 0.5 in steps of 0.025 per frame, then disables the texture and restores
	/// alpha to 0.5. A texture enabled directly later therefore shows at 0.5 rather than staying
	/// invisible.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut)
	{
		float i;
		Color fadeColor;
		i = 0.5f;
		while (i > 0)
		{
			fadeColor = fadeOut.color;
			fadeColor.a = i;
			fadeOut.color = fadeColor;
			yield return null;
			i -= 0.025f;
		}
		fadeOut.enabled = false;
		fadeColor = fadeOut.color;
		fadeColor.a = 0.5f;
		fadeOut.color = fadeColor;
	}
	public virtual void Main()
	{
		// Start, Update and most toggles dereference this reference, so it must be found before
		// Start runs or be assigned in the inspector.
		cameraControlScript = mainCamera.GetComponent(typeof(Arwen37CameraControl)) as Arwen37CameraControl;
	}
}
