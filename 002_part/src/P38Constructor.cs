/*
 * Drives an interactive handgun model: each frame Update reads one touch as mouse button 0 and
 * routes it to on-screen button checks or, while held, to SlideTouch, which raycasts named
 * colliders to drag the slide, trigger, decocker and hammer. Shots go through PrepFireGun and
 * FireGun, which choose animations by the shared ammo count and spin pooled shells; Reload empties
 * the count and Bump refills it to 7. Flags such as isBusy, isFiring, slideHold, zooming and
 * movingToOtherSide keep coroutines from overlapping, and TutorialStep updates the hint overlay
 * after each state change.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class P38Constructor : MonoBehaviour
{
	/// <summary>
	/// Set by the first mouse-up in Update. That first release does nothing else, and every press,
	/// drag, Escape and Menu handler is skipped until it has happened.
	/// </summary>
	public bool firstTouch;
	/// <summary>
	/// Screen position of the latest press; each Check* button handler tests it with HitTest.
	/// </summary>
	private Vector3 fingerPos;
	public GameObject gunBody;
	public GameObject gunFront;
	public GameObject gunBack;
	public GameObject slideOtherSide;
	public GameObject slide;
	public GameObject trigger;
	public GameObject innerBarrel;
	public GameObject magazineBullet;
	public GameObject clipRelease;
	public GameObject decocker;
	public GameObject decockerControlCollider;
	public GameObject hammerControlCollider;
	public GameObject TouchPad;
	public GameObject newMuzzleFlash;
	public GameObject clipFull;
	public Camera mainCamera;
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
	public Texture2D unfilteredTexture;
	public Texture2D filtered512;
	public GUITexture silencerAttachedGUI;
	public Texture2D silencerAttachedTexture;
	public Texture2D silencerDetachedTexture;
	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	public Texture2D tutorialStep5;
	public GUITexture TutorialArrow;
	public GUITexture TutorialTrigger;
	public GUITexture TutorialSafety;
	public Texture2D safetyNormalTexture;
	public Texture2D safetyOtherSideTexture;
	/// <summary>
	/// Current tutorial stage, 1 to 6. TutorialStep updates it even while the tutorial is off, so
	/// turning the tutorial on resumes at the stage the gun is in.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public bool arrowAnimating;
	/// <summary>
	/// Screen-space x that AnimateArrow eases the arrow toward. TutorialStep case 1 sets it
	/// according to which side is shown.
	/// </summary>
	public float arrowDestination;
	public bool firstBulletFired;
	/// <summary>
	/// True while the hammer is back. PrepFireGun and FireEmpty play HammerBack first when it is
	/// false.
	/// </summary>
	public bool isCocked;
	public Transform cameraTransform;
	public GUITexture clipIndicator;
	public Texture2D ammoBumpReverse;
	public Texture2D ammoBump;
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
	public AudioClip safety;
	public AudioClip hammerBack;
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	public bool isSwiping;
	public bool isFiring;
	public bool isBusy;
	public bool userSliding;
	public bool triggerSliding;
	/// <summary>
	/// True when a round sits in the chamber. A shot needs both this and decockerUp; otherwise the
	/// press only clicks empty.
	/// </summary>
	public bool chambered;
	public bool unlimitedAmmo;
	public bool regularThumbstick;
	public bool triggerPulledBack;
	public bool silenced;
	public bool textureFiltered;
	public bool slideHold;
	public bool movingToOtherSide;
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
	/// Set by Reload. While it is true, the next reload press or a shake calls Bump instead of
	/// starting another reload.
	/// </summary>
	public bool needsBump;
	/// <summary>
	/// Slide locked back after the last round. While set, topLockOffset holds the slide 0.31 units
	/// back for SlideTouch, and the Toplock reload and bump animations are chosen.
	/// </summary>
	public bool topLock;
	public int ammo = 7;
	public int zoomDirection;
	public int zoomPivot;
	/// <summary>
	/// Next pooled shell to use, kept within 1..6 by the modulo-then-increment in EjectShell.
	/// ejectBulletReference works the same way for EjectBullet.
	/// </summary>
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	/// <summary>
	/// slideOffset and triggerOffset hold the hit x from the first frame of a drag. The *Calc
	/// fields hold the latest computed x, and the *ReturnPosition fields hold the rest positions
	/// cached by cacheReturnPosition.
	/// </summary>
	public float slideOffset;
	public float slideCalc;
	public float slideReturnPosition;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	public float localTriggerReturnPosition;
	/// <summary>
	/// 1 normally and 0.25 in slow motion. Lerp rates are divided by it and wait times multiplied
	/// by it, so motion keeps its real-time speed when Time.timeScale is lowered.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration;
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	public float lastTime;
	public float topLockOffset;
	/// <summary>
	/// Seconds between shell and bullet spin frames. SlowMo sets 0.008 when entering slow motion
	/// and 0.02 when leaving it.
	/// </summary>
	public float animationFrameTime = 0.016f;
	public Vector3 originalCameraPosition;
	public P38CameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	public bool decockerTouched;
	/// <summary>
	/// Decocker drag state: the touch y at drag start, the current offset, the resulting angle
	/// clamped to 0..40, and the angle kept at release so the next drag continues from it.
	/// </summary>
	public float decockerTouchPosition;
	public bool decockerUp;
	public float decockerOffset;
	public float decockerRotation;
	public float lastDecockerRotation;
	public bool hammerTouched;
	public float hammerTouchPosition;
	/// <summary>
	/// Set when the hammer is thumbed back while the decocker is down. The next release then runs
	/// ReleaseHammer.
	/// </summary>
	public bool releaseHammerOnUp;
	public float speed = 5f;
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;
	/// <summary>
	/// Six pooled shell objects and six pooled bullet objects, reused round-robin for each
	/// ejection.
	/// </summary>
	public GameObject ejectShell1;
	public GameObject ejectShell2;
	public GameObject ejectShell3;
	public GameObject ejectShell4;
	public GameObject ejectShell5;
	public GameObject ejectShell6;
	public GameObject ejectBullet1;
	public GameObject ejectBullet2;
	public GameObject ejectBullet3;
	public GameObject ejectBullet4;
	public GameObject ejectBullet5;
	public GameObject ejectBullet6;
	
	/// <summary>
	/// On pause the FlurryAndroid analytics session is ended with a 120000 ms continue window. On
	/// resume a new session is started.
	/// </summary>
	public virtual void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			FlurryAndroid.setContinueSessionMillis(120000L);
			FlurryAndroid.onEndSession();
			return;
		}
		FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
	}
	
	/// <summary>
	/// Resets gun state, restores the saved thumbstick direction and caches the slide and trigger
	/// rest positions. timeScale and slowMoFactor are forced to 1 so a slowed state does not carry
	/// over.
	/// </summary>
	public virtual void Start()
	{
		FlurryAndroid.onPageView();
		FlurryAndroid.logEvent("Launched Gun - P38Walther", false);
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.texture = fastMo2DTexture;
		ammo = 7;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		gunBody.animation.wrapMode = WrapMode.ClampForever;
		// Must run while the slide and trigger are at rest, because every release snaps them back
		// to these cached values.
		cacheReturnPosition();
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		// PlayerPrefs returns 0 for a missing key, so only a saved -1 selects the inverted stick;
		// any other value takes the regular branch.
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
		animationFrameTime = 0.016f;
		// Parenting the flash to gunFront makes it follow the front mesh of the gun.
		newMuzzleFlash.transform.parent = gunFront.transform;
		Time.timeScale = 1;
		slowMoFactor = 1;
	}
	
	/// <summary>
	/// Stores the world x of the slide and trigger and the trigger's local x. SlideTouch measures
	/// drags against the world values, and Update restores the trigger through the local one.
	/// </summary>
	public virtual void cacheReturnPosition()
	{
		slideReturnPosition = slide.transform.position.x;
		localTriggerReturnPosition = trigger.transform.localPosition.x;
		triggerReturnPosition = trigger.transform.position.x;
	}
	
	/// <summary>
	/// Shake detection: each axis is low-pass filtered with weights of 0.1 for the new reading and
	/// 0.9 for the old average. The raw reading minus that average gives the fast change.
	/// </summary>
	public virtual void FixedUpdate()
	{
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		// Magnitude of the fast change. For example, deltas of (2, 1, 0) give about 2.24, just
		// over the 2.2 threshold.
		float shakeStrength = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
		// lastTime is updated only after a shake is accepted, so shakes within 0.5 s of the last
		// accepted one are ignored.
		if (shakeStrength < 2.2f || Time.time <= lastTime + 0.5f)
		{
			return;
		}
		// These two branches exclude each other: a shake fires the gun when no reload is pending,
		// and finishes a pending reload with Bump otherwise.
		if (!needsBump && !isFiring && !isBusy)
		{
			FireFromButton();
		}
		if (needsBump)
		{
			needsBump = false;
			Bump();
		}
		lastTime = Time.time;
	}
	
	/// <summary>
	/// Each frame this eases the camera, handles Escape and Menu, checks whether the slide has
	/// reached its cocking point, then handles the press, release and hold of one touch.
	/// </summary>
	public virtual void Update()
	{
		// There are three camera modes. With neither flag set the view is normal; zoomedOut shifts
		// the camera 0.23 to the side; zoomedIn only eases z here, because the zoom coroutine
		// moves x and y.
		if (!zoomedIn)
		{
			if (!zoomedOut)
			{
				if (!silenced && mainCamera.transform.position != originalCameraPosition + new Vector3(0f, 0f, viewDifferentOffset))
				{
					// The rate deltaTime*25/slowMoFactor keeps the ease real-time. At 60 fps
					// deltaTime is about 0.016, giving 0.4; at timeScale 0.25 it is about 0.004,
					// and 0.004*25/0.25 is again 0.4.
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				}
			}
			else if (mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f, 0f, viewDifferentOffset))
			{
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
			}
		}
		else if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
		{
			float cameraZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
			Vector3 cameraPosition = cameraTransform.position;
			cameraPosition.z = cameraZ;
			cameraTransform.position = cameraPosition;
		}
		if (Input.GetKeyUp(KeyCode.Escape) && firstTouch)
		{
			// timeScale is reset before leaving so slow motion does not carry into the next scene.
			// The target scene name is stored under LoadLevel before the Loading scene is loaded.
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection4");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		if (Input.GetKeyUp(KeyCode.Menu) && firstTouch)
		{
			audio.PlayOneShot(menuSound1);
			StartCoroutine_Auto(ToggleSettings());
		}
		// On the first frame the drag passes -0.299, the slide is pinned at -0.3, the gun counts
		// as cocked and the pull sound plays. hammerSoundHasTriggered limits this to once per
		// drag.
		if (userSliding && slideCalc < -0.299f && !hammerSoundHasTriggered)
		{
			isCocked = true;
			if (decockerUp)
			{
				// HammerBack is animated only when the decocker is up, but isCocked is set either
				// way.
				gunBody.animation.Play("HammerBack");
			}
			Vector3 slidePosition = slide.transform.position;
			slidePosition.x = -0.3f;
			slide.transform.position = slidePosition;
			Debug.Log("Pulled Back");
			audio.PlayOneShot(pullBack);
			hammerSoundHasTriggered = true;
			if (ammo > 0)
			{
				TutorialStep(2);
			}
			else
			{
				TutorialStep(4);
			}
			// A round already in the chamber is thrown out, because the release will chamber a new
			// one from the magazine.
			if (chambered && !isFiring)
			{
				StartCoroutine_Auto(EjectBullet());
			}
		}
		// With the settings menu closed, every gun button is checked. The gun colliders are
		// checked only when not zoomed in; when zoomed in, the trigger is dragged in SlideTouch
		// instead.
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
				if (!zoomedIn)
				{
					CheckColliders();
				}
			}
			else if (isAccessoriesMenu)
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
				// CheckCloseSettings runs before CheckSettings. The close starts ToggleSettings,
				// which sets isBusy immediately, so CheckSettings cannot reopen the menu on the
				// same tap.
				CheckCloseSettings();
				CheckSettings();
				CheckBackToGunSelection();
			}
		}
		// A release restores camera navigation and the fire button image, then returns the slide
		// and trigger to rest. The very first release only sets firstTouch.
		if (Input.GetMouseButtonUp(0))
		{
			if (firstTouch)
			{
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				cameraControlScript.SetNavigate(true);
				GUIFireButton.texture = fireButtonInactiveGUI;
				if (!isSettingsMenu)
				{
					if (userSliding)
					{
						// The release sound scales with how far the slide was pulled. A slideCalc
						// of -0.05 gives a volume of 0.05/0.08 = 0.625; anything past -0.08 plays
						// at full volume 1.
						float letGoVolume = -slideCalc;
						letGoVolume = Mathf.Clamp(letGoVolume, 0f, 0.08f);
						letGoVolume /= 0.08f;
						userSliding = false;
						audio.PlayOneShot(letGo, letGoVolume);
						// Grabbing and releasing the slide always clears the slide lock.
						topLock = false;
						topLockOffset = 0f;
						// Only a pull past the cocking point chambers a round: one round moves
						// from the magazine into the chamber, or, with an empty magazine, the
						// chamber is left empty.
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
								if (decockerUp)
								{
									// The tutorial moves to the fire hint when the decocker is up
									// and to the safety hint when it is down.
									TutorialStep(3);
								}
								else
								{
									TutorialStep(6);
								}
							}
						}
						hammerSoundHasTriggered = false;
						slideOffsetCalc = false;
						Debug.Log("returning Slide");
						Vector3 slidePosition = slide.transform.position;
						slidePosition.x = slideReturnPosition;
						slide.transform.position = slidePosition;
						// These colliders were turned off when the drag began so the slide-drag
						// raycasts would not hit them.
						decockerControlCollider.active = true;
						hammerControlCollider.active = true;
					}
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					decockerTouched = false;
					hammerTouched = false;
					// Kept so the next decocker drag adds to the current angle instead of starting
					// from 0.
					lastDecockerRotation = decockerRotation;
					if (releaseHammerOnUp)
					{
						StartCoroutine_Auto(ReleaseHammer());
					}
					// ClampForever is restored here after SlideTouch switched the wrap mode to
					// Once for the drag.
					gunBody.animation.wrapMode = WrapMode.ClampForever;
					Vector3 triggerLocalPosition = trigger.transform.localPosition;
					triggerLocalPosition.x = localTriggerReturnPosition;
					trigger.transform.localPosition = triggerLocalPosition;
				}
			}
			else
			{
				firstTouch = true;
			}
		}
		// While the touch is held, SlideTouch runs every frame unless a menu is open or
		// triggerHold has set slideHold after a shot.
		if (Input.GetMouseButton(0) && firstTouch)
		{
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
			if (!isSettingsMenu && !slideHold)
			{
				SlideTouch();
			}
		}
	}
	
	/// <summary>
	/// Leaves for gun selection by the same path as the Escape key.
	/// </summary>
	public virtual void CheckBackToGunSelection()
	{
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection4");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}
	
	/// <summary>
	/// zooming is true while a Zoom coroutine runs, so taps during a transition are dropped.
	/// </summary>
	public virtual void CheckZoom()
	{
		if (GUIZoomButton.guiTexture.HitTest(fingerPos))
		{
			if (!zooming)
			{
				StartCoroutine_Auto(Zoom());
				cameraControlScript.SetNavigate(false);
			}
			else
			{
				Debug.Log("ignored Zoom Command");
			}
		}
	}
	
	/// <summary>
	/// Cycles the zoom state. Normal goes to zoomedIn; zoomedIn returns to normal, or to zoomedOut
	/// when silenced; zoomedOut returns to normal. Each branch steps the field of view by 1 per
	/// wait, then sets the exact end value.
	/// </summary>
	public virtual IEnumerator Zoom()
	{
		if (zoomedOut)
		{
			zooming = true;
			zoomedOut = false;
			cameraControlScript.zoomedOut = false;
			GUIZoomButton.texture = zoomButtonInactiveGUI;
			if (silenced)
			{
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
			}
			SetFilteredTexture(unfilteredTexture);
			// The field of view goes 27.75, 26.75 … 19.75 in nine steps, then snaps to 18.25, the
			// normal view value.
			float fieldOfView = 27.75f;
			while (fieldOfView > 19f)
			{
				mainCamera.fieldOfView = fieldOfView;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0f, 0f, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				// A wait of 0.016*slowMoFactor in scaled time is about 0.016 s of real time in
				// either mode, so the zoom lasts the same under slow motion.
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				fieldOfView -= 1f;
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		}
		else if (zoomedIn)
		{
			if (silenced)
			{
				zooming = true;
				zoomedIn = false;
				zoomedOut = true;
				GUIZoomButton.texture = zoomButtonInactiveGUI;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.zoomedOut = true;
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
				SetFilteredTexture(filtered512);
				float fieldOfView = 9f;
				while (fieldOfView < 27f)
				{
					mainCamera.fieldOfView = fieldOfView;
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, 0f, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
					yield return new WaitForSeconds(0.016f * slowMoFactor);
					fieldOfView += 1f;
				}
				mainCamera.fieldOfView = 27.75f;
				zooming = false;
			}
			else
			{
				zooming = true;
				zoomedIn = false;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
				GUIZoomButton.texture = zoomButtonInactiveGUI;
				float fieldOfView = 9f;
				while (fieldOfView < 18f)
				{
					mainCamera.fieldOfView = fieldOfView;
					yield return new WaitForSeconds(0.016f * slowMoFactor);
					fieldOfView += 1f;
				}
				mainCamera.fieldOfView = 18.25f;
				zooming = false;
			}
		}
		else
		{
			// Zooming in switches the tutorial off and flashes the touchpad overlay on.
			if (isTutorialOn)
			{
				ToggleTutorialObjects();
			}
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.texture = zoomButtonActiveGUI;
			// The field of view goes from 18.2 down to 10.2 in nine steps, then snaps to 9.175,
			// while the camera eases toward a fixed small offset. This lerp is not divided by
			// slowMoFactor.
			float fieldOfView = 18.2f;
			while (fieldOfView > 10f)
			{
				mainCamera.fieldOfView = fieldOfView;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.0537082f, 0.0449276f, viewDifferentOffset), Time.deltaTime * 25);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				fieldOfView -= 1f;
			}
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}
	}
	
	/// <summary>
	/// Performs the same move as the silenced zoom-out branch, but starts from the normal 18.25
	/// field of view instead of from zoomed in.
	/// </summary>
	public virtual IEnumerator SilencerZoom()
	{
		zooming = true;
		zoomedIn = false;
		zoomedOut = true;
		cameraControlScript.zoomedIn = false;
		cameraControlScript.zoomedOut = true;
		cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
		SetFilteredTexture(filtered512);
		float fieldOfView = 18.25f;
		while (fieldOfView < 27f)
		{
			mainCamera.fieldOfView = fieldOfView;
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, 0f, viewDifferentOffset), Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
			fieldOfView += 1f;
		}
		mainCamera.fieldOfView = 27.75f;
		zooming = false;
	}
	
	/// <summary>
	/// Each menu button handler tests fingerPos against its own GUI texture, toggles its option,
	/// and stops camera navigation for this touch.
	/// </summary>
	public virtual void CheckSlowMo()
	{
		if (slowMoGUI.guiTexture.HitTest(fingerPos))
		{
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Slow motion sets timeScale and slowMoFactor to 0.25 together, because many waits and lerps
	/// multiply or divide by the factor to cancel the scale. Audio pitch, camera speed, muzzle
	/// animation, touchpad factor and shell frame time switch with it.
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
			audio.pitch = 1f;
			Time.timeScale = 1;
			slowMoFactor = 1;
			cameraControlScript.speed = 1;
			animationFrameTime = 0.02f;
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
			animationFrameTime = 0.008f;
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
	/// Turning unlimited ammo on refills the magazine to 7 and redraws the clip indicator.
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
	/// The direction is saved to PlayerPrefs so Start can restore it on the next launch.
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
	
	/// <summary>
	/// Eases the camera toward its original position over 31 waits.
	/// </summary>
	public virtual IEnumerator ReturnCamera()
	{
		int step = 1;
		while (step < 32)
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
			step++;
		}
	}
	
	/// <summary>
	/// movingToOtherSide blocks a second toggle until the current one finishes.
	/// </summary>
	public virtual void CheckOtherSide()
	{
		if (otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide)
		{
			StartCoroutine_Auto(ToggleOtherSide());
		}
	}
	
	/// <summary>
	/// Switches sides in two phases. First the camera offsets are set so Update eases the camera
	/// back and up. After 0.25 s the visible meshes swap and the camera yaw turns 180 degrees; then
	/// the offset for the new side is set, and 0.2 s later movingToOtherSide clears.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide()
	{
		movingToOtherSide = true;
		if (viewNormal)
		{
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBack.renderer.enabled = true;
			slideOtherSide.renderer.enabled = true;
			// A pending bump keeps its image, mirrored for the new side. The negative x scale
			// below mirrors the clip indicator as well.
			if (needsBump)
			{
				clipIndicator.texture = ammoBumpReverse;
			}
			gunFront.renderer.enabled = false;
			slide.renderer.enabled = false;
			clipRelease.renderer.enabled = true;
			decocker.renderer.enabled = true;
			clipIndicator.transform.localScale = new Vector3(-0.125f, 0.2916f, 1f);
			if (isTutorialOn)
			{
				TutorialStep(tutorialStep);
			}
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 180;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 3.5f;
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
			gunBack.renderer.enabled = false;
			slideOtherSide.renderer.enabled = false;
			if (needsBump)
			{
				clipIndicator.texture = ammoBump;
			}
			gunFront.renderer.enabled = true;
			slide.renderer.enabled = true;
			clipRelease.renderer.enabled = false;
			decocker.renderer.enabled = false;
			if (isTutorialOn)
			{
				TutorialStep(tutorialStep);
			}
			clipIndicator.transform.localScale = new Vector3(0.125f, 0.2916f, 1f);
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 0;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 0f;
			viewHeightJumpOffset = 0f;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
	}
	
	public virtual void CheckSettings()
	{
		if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
		{
			StartCoroutine_Auto(ToggleSettings());
		}
	}
	
	/// <summary>
	/// isBusy is held for one frame so firing, reloading and CheckSettings ignore the tap that
	/// opened or closed the menu.
	/// </summary>
	public virtual IEnumerator ToggleSettings()
	{
		isBusy = true;
		if (isSettingsMenu)
		{
			if (isAccessoriesMenu)
			{
				audio.PlayOneShot(menuSound1);
				isSettingsMenu = false;
				isAccessoriesMenu = false;
				accessoriesMenuGUI.enabled = false;
			}
			else
			{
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
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			GUISettingsButton.texture = settingsButtonActiveGUI;
			settingsMenuGUI.enabled = true;
			topMenuGUI.enabled = true;
			slowMoGUI.enabled = true;
			otherSideGUI.enabled = false;
			unlimitedAmmoGUI.enabled = true;
			thumbstickControlGUI.enabled = true;
			// Opening the settings menu switches the tutorial off.
			if (isTutorialOn)
			{
				ToggleTutorialObjects();
			}
		}
		yield return null;
		isBusy = false;
	}
	
	/// <summary>
	/// Any tap outside the settings panel closes it, except a tap on the gun selection button,
	/// which leaves the scene instead.
	/// </summary>
	public virtual void CheckCloseSettings()
	{
		if (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos))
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
	/// Turning the tutorial on first leaves slow motion and zoom, then shows the hint for the
	/// current tutorialStep. Turning it off hides every hint texture and recenters the arrow.
	/// </summary>
	public virtual void ToggleTutorialObjects()
	{
		if (!isTutorialOn)
		{
			if (isSlowMo)
			{
				SlowMo();
			}
			isTutorialOn = true;
			GUITutorialButton.texture = tutorialButtonActiveGUI;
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
			GUITutorialButton.texture = tutorialButtonInactiveGUI;
			tutorialText.enabled = false;
			TutorialArrow.enabled = false;
			Vector3 arrowPosition = TutorialArrow.transform.position;
			arrowPosition.x = 0.5f;
			TutorialArrow.transform.position = arrowPosition;
			TutorialTrigger.enabled = false;
			TutorialSafety.enabled = false;
		}
	}
	
	/// <summary>
	/// Eases the arrow toward arrowDestination, about one step per 0.016 s, until the tutorial
	/// leaves step 1 or is turned off.
	/// </summary>
	public virtual IEnumerator AnimateArrow()
	{
		TutorialArrow.enabled = true;
		Transform arrowTransform = TutorialArrow.transform;
		while (tutorialStep == 1 && isTutorialOn)
		{
			// The rate deltaTime*4/slowMoFactor is divided for the same real-time reason as the
			// camera ease.
			float arrowX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
			Vector3 arrowPosition = arrowTransform.position;
			arrowPosition.x = arrowX;
			arrowTransform.position = arrowPosition;
			yield return new WaitForSeconds(0.016f);
		}
	}
	
	public virtual void CheckFireButton()
	{
		if (GUIFireButton.guiTexture.HitTest(fingerPos) && !isBusy && !isFiring)
		{
			FireFromButton();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// The shared fire path. With a chambered round and the decocker up, it fires, takes the next
	/// round from the magazine and locks out input for a time through triggerHold. Otherwise it
	/// clicks and FireEmpty animates the hammer.
	/// </summary>
	public virtual void FireFromButton()
	{
		Debug.Log("Player Touched the GuiFireButton");
		if (!isBusy)
		{
			if (chambered && decockerUp)
			{
				// If the hammer is already cocked, PrepFireGun reaches FireGun before the
				// decrement below runs. If it is not cocked, it waits one frame first, but FireGun
				// still sees the count from before it. FireGun checks ammo == 0 to choose the
				// slide-lock animation.
				StartCoroutine_Auto(PrepFireGun());
				// Example: with ammo 1 and a chambered round, the gun fires normally, ammo becomes
				// 0 and the chamber stays loaded. The next press fires with ammo 0, FireGun locks
				// the slide, and chambered is cleared here.
				if (ammo == 0)
				{
					chambered = false;
				}
				if (ammo > 0)
				{
					ammo--;
					UpdateClip();
				}
				// With unlimited ammo and a reload pending, the chamber is left empty after the
				// shot.
				if (unlimitedAmmo && needsBump)
				{
					chambered = false;
				}
				StartCoroutine_Auto(triggerHold());
			}
			else
			{
				Debug.Log("Not Chambered");
				audio.PlayOneShot(emptyClick);
				StartCoroutine_Auto(FireEmpty());
			}
			GUIFireButton.texture = fireButtonActiveGUI;
		}
	}
	
	/// <summary>
	/// A reload press first runs Reload. The next press, once needsBump is set, seats the magazine
	/// with Bump.
	/// </summary>
	public virtual void CheckReloadButton()
	{
		if (GUIControlReload.guiTexture.HitTest(fingerPos))
		{
			if (!needsBump)
			{
				cameraControlScript.SetNavigate(false);
				StartCoroutine_Auto(Reload());
			}
			else
			{
				needsBump = false;
				Bump();
			}
		}
	}
	
	/// <summary>
	/// Empties the count and plays the reload animation, the Toplock one if the slide is locked.
	/// After 0.8 s it shows the bump image on the clip indicator and sets needsBump. isBusy blocks
	/// firing and other reloads meanwhile.
	/// </summary>
	public virtual IEnumerator Reload()
	{
		if (!isBusy && !isFiring)
		{
			ammo = 0;
			isBusy = true;
			if (!topLock)
			{
				gunBody.animation.Rewind("Reload");
				gunBody.animation.Play("Reload");
			}
			else
			{
				Debug.Log("TopLock Reload");
				gunBody.animation.Rewind("ReloadToplock");
				gunBody.animation.Play("ReloadToplock");
			}
			audio.PlayOneShot(reload1);
			yield return new WaitForSeconds(0.3f);
			yield return new WaitForSeconds(0.5f);
			audio.PlayOneShot(reload2);
			if (viewNormal)
			{
				clipIndicator.texture = ammoBump;
			}
			else
			{
				clipIndicator.texture = ammoBumpReverse;
			}
			isBusy = false;
			needsBump = true;
			TutorialStep(5);
		}
	}
	
	/// <summary>
	/// Seats a full magazine of 7 without touching the chamber. The tutorial then moves to racking
	/// the slide if the chamber is empty, or to firing if it is loaded.
	/// </summary>
	public virtual void Bump()
	{
		ammo = 7;
		audio.PlayOneShot(reload3);
		Debug.Log("Bumped");
		clipIndicator.texture = ammo7;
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
		if (!chambered)
		{
			TutorialStep(1);
		}
		else
		{
			TutorialStep(3);
		}
	}
	
	/// <summary>
	/// Raycasts 5 units from the press point and acts on the collider's name. TriggerControl fires
	/// the same way as FireFromButton; ClipReleaseControl drops a locked slide back to rest.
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
					cameraControlScript.SetNavigate(false);
					if (!isBusy)
					{
						if (chambered && decockerUp)
						{
							StartCoroutine_Auto(PrepFireGun());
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
							StartCoroutine_Auto(triggerHold());
						}
						else
						{
							Debug.Log("Not Chambered");
							audio.PlayOneShot(emptyClick);
							StartCoroutine_Auto(FireEmpty());
						}
					}
				}
				if (hitInfo.collider.name == "ClipReleaseControl" && topLock)
				{
					// Resets the clip release texture to its first frame and restores the slide
					// and its colliders, just as a slide release does in Update.
					clipRelease.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0f));
					topLock = false;
					topLockOffset = 0f;
					audio.PlayOneShot(letGo);
					gunBody.animation.Play("idle");
					Vector3 slidePosition = slide.transform.position;
					slidePosition.x = slideReturnPosition;
					slide.transform.position = slidePosition;
					decockerControlCollider.active = true;
					hammerControlCollider.active = true;
					gunBody.animation.wrapMode = WrapMode.ClampForever;
				}
			}
		}
	}
	
	/// <summary>
	/// Fires after the hammer animation. When the hammer is not cocked, HammerBack plays and one
	/// frame passes first.
	/// </summary>
	public virtual IEnumerator PrepFireGun()
	{
		int ammoAtPull = ammo;
		if (!isCocked)
		{
			gunBody.animation.Play("HammerBack");
			yield return null;
		}
		gunBody.animation.Play("HammerForward");
		// ammo is set back to its value at the moment of the pull just for FireGun's check, then
		// restored, so the caller's decrement is kept.
		int ammoNow = ammo;
		ammo = ammoAtPull;
		FireGun();
		ammo = ammoNow;
	}
	
	/// <summary>
	/// Picks the fire animation by magazine count. A count of 0 plays FireLock and locks the slide
	/// back; any other count plays a normal Fire. Both paths eject a shell and flash.
	/// </summary>
	public virtual void FireGun()
	{
		if (isTutorialOn && !firstBulletFired)
		{
			firstBulletFired = true;
			StartCoroutine_Auto(TriggerFade());
		}
		if (ammo == 0)
		{
			gunBody.animation.Rewind("FireLock");
			gunBody.animation.Play("FireLock");
			topLock = true;
			// Matches SlideTouch, which subtracts this value so the next drag starts from the
			// locked-back slide.
			topLockOffset = 0.31f;
			TutorialStep(4);
			// An offset of 0.1666667 is one sixth of the texture width, showing the clip release's
			// second frame. SlideTouch and the clip release path reset it to 0.
			clipRelease.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.1666667f, 0f));
			decockerControlCollider.active = true;
			hammerControlCollider.active = true;
		}
		else
		{
			gunBody.animation.Rewind("Fire");
			gunBody.animation.Play("Fire");
		}
		StartCoroutine_Auto(EjectShell());
		Flash();
	}
	
	/// <summary>
	/// Dry fire happens only with the decocker up. The hammer goes back if needed and then falls,
	/// each step lasting two frames, leaving isCocked false.
	/// </summary>
	public virtual IEnumerator FireEmpty()
	{
		if (decockerUp)
		{
			if (!isCocked)
			{
				gunBody.animation.Play("HammerBack");
				yield return null;
				yield return null;
				isCocked = true;
			}
			gunBody.animation.Play("HammerForward");
			yield return null;
			yield return null;
			isCocked = false;
		}
	}
	
	/// <summary>
	/// Takes the next pooled shell and starts its eject animation and spin. After 0.5 to 1.0 s it
	/// plays one of three landing sounds.
	/// </summary>
	public virtual IEnumerator EjectShell()
	{
		GameObject ejectedShell = null;
		// Random.Range with int arguments excludes the upper bound, so this is 0, 1 or 2.
		int shellSoundReference = UnityEngine.Random.Range(0, 3);
		switch (ejectShellReference)
		{
		case 1:
			ejectedShell = ejectShell1;
			break;
		case 2:
			ejectedShell = ejectShell2;
			break;
		case 3:
			ejectedShell = ejectShell3;
			break;
		case 4:
			ejectedShell = ejectShell4;
			break;
		case 5:
			ejectedShell = ejectShell5;
			break;
		case 6:
			ejectedShell = ejectShell6;
			break;
		}
		ejectedShell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f, 0f));
		ejectedShell.active = true;
		ejectedShell.animation.Play("Eject");
		// 6 % 6 is 0, so after 6 the reference wraps back to 1.
		ejectShellReference = ejectShellReference % 6;
		ejectShellReference++;
		int rapidFire = 0;
		if (isSlowMo)
		{
			// In slow motion, a random half of ejections spin with a double column step.
			rapidFire = UnityEngine.Random.Range(0, 2);
		}
		StartCoroutine_Auto(ShellSpin(ejectedShell, rapidFire));
		// An integer from 0 to 5 divided by 10 gives an extra delay in 0.1 s steps.
		float waitTime = UnityEngine.Random.Range(0, 6);
		waitTime /= 10f;
		yield return new WaitForSeconds(0.5f + waitTime);
		switch (shellSoundReference)
		{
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
	/// Flips through an 8 by 8 sprite sheet: the column offset is 0.125 per frame and the row
	/// offset is -0.0625 per row, with one frame per animationFrameTime.
	/// </summary>
	public virtual IEnumerator ShellSpin(GameObject shell, int fast)
	{
		yield return new WaitForSeconds(0.02f);
		for (float row = 0f; row < 8f; row += 1f)
		{
			// When fast is 1, the loop steps two columns at a time, halving the first pass from 64
			// frames to 32.
			for (float column = 0f; column < 8f; column = column + 1f + fast)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, row * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		// The second pass always uses every other column, for 32 frames.
		for (float row = 0f; row < 8f; row += 1f)
		{
			for (float column = 0f; column < 8f; column += 2f)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, row * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		// An extra 32-frame pass runs only for a fast spin while zoomed out.
		if (zoomedOut && fast == 1)
		{
			for (float row = 0f; row < 8f; row += 1f)
			{
				for (float column = 0f; column < 8f; column += 2f)
				{
					shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, row * -0.0625f));
					yield return new WaitForSeconds(animationFrameTime);
				}
			}
		}
	}
	
	/// <summary>
	/// Shows the texture for the current count. Counts outside 0..7 leave the texture unchanged.
	/// </summary>
	public virtual void UpdateClip()
	{
		switch (ammo)
		{
		case 0:
			clipIndicator.texture = ammo0;
			break;
		case 1:
			clipIndicator.texture = ammo1;
			// Unlimited ammo wraps here: a count of 1 becomes 8, so the next shot brings it to 7
			// and shots never bring the count to 0.
			if (unlimitedAmmo)
			{
				ammo = 8;
			}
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
	/// Unsilenced shots restart the muzzle flash at frame 0 and play the gunshot sound; silenced
	/// shots only play the silenced clip.
	/// </summary>
	public virtual void Flash()
	{
		if (!silenced)
		{
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			audio.PlayOneShot(gunShot);
		}
		else
		{
			audio.PlayOneShot(silencedGunShot);
		}
	}
	
	/// <summary>
	/// Uses the same pooling and timing as EjectShell for a live round, but draws from the upper
	/// half of the sheet (v offset 0.5) and plays a single landing sound.
	/// </summary>
	public virtual IEnumerator EjectBullet()
	{
		GameObject ejectedBullet = null;
		switch (ejectBulletReference)
		{
		case 1:
			ejectedBullet = ejectBullet1;
			break;
		case 2:
			ejectedBullet = ejectBullet2;
			break;
		case 3:
			ejectedBullet = ejectBullet3;
			break;
		case 4:
			ejectedBullet = ejectBullet4;
			break;
		case 5:
			ejectedBullet = ejectBullet5;
			break;
		case 6:
			ejectedBullet = ejectBullet6;
			break;
		}
		ejectedBullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0.5f));
		ejectedBullet.active = true;
		ejectedBullet.animation.Play("Eject");
		ejectBulletReference = ejectBulletReference % 6;
		ejectBulletReference++;
		int rapidFire = 0;
		if (isSlowMo)
		{
			rapidFire = UnityEngine.Random.Range(0, 2);
		}
		StartCoroutine_Auto(BulletSpin(ejectedBullet, rapidFire));
		float waitTime = UnityEngine.Random.Range(0, 6);
		waitTime /= 10f;
		yield return new WaitForSeconds(0.5f + waitTime);
		audio.PlayOneShot(shellFull);
	}
	
	/// <summary>
	/// Walks the same frames as ShellSpin, shifted 0.5 up the sheet.
	/// </summary>
	public virtual IEnumerator BulletSpin(GameObject bullet, int fast)
	{
		yield return new WaitForSeconds(0.02f);
		for (float row = 0f; row < 8f; row += 1f)
		{
			for (float column = 0f; column < 8f; column = column + 1f + fast)
			{
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, 0.5f + row * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		for (float row = 0f; row < 8f; row += 1f)
		{
			for (float column = 0f; column < 8f; column += 2f)
			{
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, 0.5f + row * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
		if (zoomedOut && fast == 1)
		{
			for (float row = 0f; row < 8f; row += 1f)
			{
				for (float column = 0f; column < 8f; column += 2f)
				{
					bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * column, row * -0.0625f));
					yield return new WaitForSeconds(animationFrameTime);
				}
			}
		}
	}
	
	/// <summary>
	/// isFiring blocks another shot and the collider checks for 0.2 s; slideHold blocks SlideTouch
	/// for 0.7 s in total.
	/// </summary>
	public virtual IEnumerator triggerHold()
	{
		isFiring = true;
		slideHold = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
		yield return new WaitForSeconds(0.5f);
		slideHold = false;
	}
	
	public virtual void CheckSlide()
	{
	}
	
	/// <summary>
	/// Applies one texture to every gun mesh. Zoom uses it to switch between the unfiltered and
	/// filtered512 textures.
	/// </summary>
	public virtual void SetFilteredTexture(Texture2D newTexture)
	{
		gunFront.renderer.material.SetTexture("_MainTex", newTexture);
		gunBack.renderer.material.SetTexture("_MainTex", newTexture);
		slideOtherSide.renderer.material.SetTexture("_MainTex", newTexture);
		slide.renderer.material.SetTexture("_MainTex", newTexture);
		trigger.renderer.material.SetTexture("_MainTex", newTexture);
		innerBarrel.renderer.material.SetTexture("_MainTex", newTexture);
		clipFull.renderer.material.SetTexture("_MainTex", newTexture);
	}
	
	/// <summary>
	/// Runs every frame a touch is held. It raycasts 5 units and handles whichever control collider
	/// is under the finger, so sliding off a collider stops moving that control.
	/// </summary>
	public virtual void SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hitInfo = default(RaycastHit);
		if (!Physics.Raycast(ray, out hitInfo, 5f))
		{
			return;
		}
		if (hitInfo.collider.name == "SlideControl" && !movingToOtherSide)
		{
			cameraControlScript.SetNavigate(false);
			// The first frame of a slide drag records the grab point and disables the decocker and
			// hammer colliders so later raycasts reach the slide.
			if (!slideOffsetCalc)
			{
				decockerControlCollider.active = false;
				hammerControlCollider.active = false;
				slideOffset = hitInfo.point.x;
				slideOffsetCalc = true;
				if (topLock)
				{
					clipRelease.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0f));
				}
			}
			// The slide follows the finger's x change from the grab point. With a rest x of 0.0, a
			// finger moved 0.1 left gives -0.1; with topLock, the extra -0.31 starts it already
			// pulled back. Values at or past -0.3 are not applied, and Update pins the slide at
			// -0.3.
			slideCalc = slideReturnPosition + (hitInfo.point.x - slideOffset) - topLockOffset;
			if (slideCalc > -0.3f && slideCalc < slideReturnPosition)
			{
				Vector3 slidePosition = slide.transform.position;
				slidePosition.x = slideCalc;
				slide.transform.position = slidePosition;
			}
			userSliding = true;
			// The wrap mode stays Once during the drag; the release restores ClampForever.
			gunBody.animation.wrapMode = WrapMode.Once;
		}
		if (hitInfo.collider.name == "TriggerControl" && zoomedIn)
		{
			cameraControlScript.SetNavigate(false);
			if (!triggerOffsetCalc)
			{
				triggerOffset = hitInfo.point.x;
				triggerOffsetCalc = true;
			}
			// The trigger moves half the finger's distance: a drag of 0.1 moves it 0.05.
			triggerCalc = triggerReturnPosition + (hitInfo.point.x - triggerOffset) / 2;
			Debug.Log("triggerCalc is " + triggerCalc);
			if (triggerCalc > -0.129f && triggerCalc < triggerReturnPosition)
			{
				Vector3 triggerPosition = trigger.transform.position;
				triggerPosition.x = triggerCalc;
				trigger.transform.position = triggerPosition;
			}
			// Crossing -0.1 fires once; triggerPulledBack stays set until the release.
			if (triggerCalc < -0.1f && !triggerPulledBack)
			{
				Debug.Log("Trigger pulled Back");
				triggerPulledBack = true;
				if (!isBusy)
				{
					if (chambered && decockerUp)
					{
						StartCoroutine_Auto(PrepFireGun());
						if (ammo == 0)
						{
							chambered = false;
						}
						if (ammo > 0)
						{
							ammo--;
							UpdateClip();
							if (unlimitedAmmo && needsBump)
							{
								chambered = false;
							}
						}
						StartCoroutine_Auto(triggerHold());
					}
					else
					{
						Debug.Log("Not Chambered");
						audio.PlayOneShot(emptyClick);
						StartCoroutine_Auto(FireEmpty());
					}
				}
			}
			triggerSliding = true;
			gunBody.animation.wrapMode = WrapMode.Once;
		}
		// The decocker angle is the finger's y change times -720, added to the angle kept from the
		// last drag and clamped to 0..40. Starting from 0, moving the finger 0.05 down gives 36,
		// past 30, so the decocker goes down.
		if (hitInfo.collider.name == "DecockerControl" && !movingToOtherSide)
		{
			if (!decockerTouched)
			{
				decockerTouchPosition = hitInfo.point.y;
				decockerTouched = true;
				Debug.Log("Decocker Touched at " + decockerTouchPosition);
			}
			decockerOffset = hitInfo.point.y - decockerTouchPosition;
			decockerRotation = -decockerOffset * 720;
			decockerRotation += lastDecockerRotation;
			decockerRotation = Mathf.Clamp(decockerRotation, 0f, 40f);
			Vector3 decockerAngles = decocker.transform.localEulerAngles;
			decockerAngles.z = decockerRotation;
			decocker.transform.localEulerAngles = decockerAngles;
			// The decocker goes down above 30 degrees and up below 5. The gap stops it flipping
			// back and forth near a single angle. Going down also drops a cocked hammer.
			if (decockerRotation > 30f && decockerUp)
			{
				audio.PlayOneShot(safety);
				decockerUp = false;
				if (isCocked)
				{
					gunBody.animation.Play("HammerForward");
					isCocked = false;
				}
				if (chambered)
				{
					TutorialStep(6);
				}
				else
				{
					TutorialStep(1);
				}
			}
			if (decockerRotation < 5f && !decockerUp)
			{
				decockerUp = true;
				audio.PlayOneShot(safety);
				if (isCocked)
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
				else
				{
					TutorialStep(1);
				}
			}
		}
		// Dragging 0.025 below the first touch point cocks the hammer, once per cock.
		if (hitInfo.collider.name == "HammerControl" && !movingToOtherSide)
		{
			if (!hammerTouched)
			{
				hammerTouched = true;
				hammerTouchPosition = hitInfo.point.y;
			}
			if (hitInfo.point.y < hammerTouchPosition - 0.025f && !isCocked)
			{
				isCocked = true;
				gunBody.animation.Play("HammerBack");
				audio.PlayOneShot(hammerBack);
				if (!decockerUp)
				{
					releaseHammerOnUp = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Drops a hammer that was cocked with the decocker down, with a click one frame later.
	/// </summary>
	public virtual IEnumerator ReleaseHammer()
	{
		releaseHammerOnUp = false;
		gunBody.animation.Play("HammerForward");
		yield return null;
		audio.PlayOneShot(emptyClick);
		isCocked = false;
	}
	
	/// <summary>
	/// Sets the tutorial stage and positions its hints for the current side. Hints appear only when
	/// isTutorialOn, so calling this while the tutorial is off just records the stage.
	/// </summary>
	public virtual void TutorialStep(int newStep)
	{
		tutorialStep = newStep;
		switch (tutorialStep)
		{
		case 1:
		{
			tutorialStep = 1;
			tutorialText.texture = tutorialStep1;
			Vector3 arrowScale;
			if (viewNormal)
			{
				// The arrow's start point, destination and x-scale sign are mirrored between the
				// two sides.
				TutorialArrow.transform.position = new Vector3(0.5147f, 0.7622f, 0f);
				arrowDestination = 0.12f;
				arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = 0.0652f;
				TutorialArrow.transform.localScale = arrowScale;
			}
			else
			{
				TutorialArrow.transform.position = new Vector3(0.3763f, 0.7622f, 0f);
				arrowDestination = 0.76f;
				arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = -0.0652f;
				TutorialArrow.transform.localScale = arrowScale;
			}
			TutorialTrigger.enabled = false;
			if (isTutorialOn)
			{
				StartCoroutine_Auto(AnimateArrow());
				if (TutorialSafety.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialSafety));
				}
			}
			break;
		}
		case 2:
		{
			tutorialStep = 2;
			tutorialText.texture = tutorialStep2;
			TutorialArrow.enabled = false;
			Vector3 arrowPosition = TutorialArrow.transform.position;
			arrowPosition.x = 0.5f;
			TutorialArrow.transform.position = arrowPosition;
			TutorialTrigger.enabled = false;
			break;
		}
		case 3:
		{
			tutorialStep = 3;
			// Re-armed so the next shot during the tutorial fades the trigger hint through
			// FireGun.
			firstBulletFired = false;
			tutorialText.texture = tutorialStep3;
			TutorialArrow.enabled = false;
			Vector3 arrowPosition = TutorialArrow.transform.position;
			arrowPosition.x = 0.5f;
			TutorialArrow.transform.position = arrowPosition;
			if (viewNormal)
			{
				TutorialTrigger.transform.position = new Vector3(0.4372f, 0.4964f, 0f);
			}
			else
			{
				TutorialTrigger.transform.position = new Vector3(0.5533f, 0.4964f, 0f);
			}
			if (isTutorialOn)
			{
				TutorialTrigger.enabled = true;
				if (TutorialSafety.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialSafety));
				}
			}
			break;
		}
		case 4:
		{
			tutorialStep = 4;
			tutorialText.texture = tutorialStep4;
			TutorialArrow.enabled = false;
			Vector3 arrowPosition = TutorialArrow.transform.position;
			arrowPosition.x = 0.5f;
			TutorialArrow.transform.position = arrowPosition;
			TutorialTrigger.enabled = false;
			break;
		}
		case 5:
		{
			tutorialStep = 5;
			tutorialText.texture = tutorialStep5;
			TutorialArrow.enabled = false;
			Vector3 arrowPosition = TutorialArrow.transform.position;
			arrowPosition.x = 0.5f;
			TutorialArrow.transform.position = arrowPosition;
			TutorialTrigger.enabled = false;
			break;
		}
		// The safety hint fades in, and the trigger and arrow hints fade out if they are shown.
		case 6:
			tutorialStep = 6;
			if (viewNormal)
			{
				TutorialSafety.transform.position = new Vector3(0.1993f, 0.6782f, 0f);
				TutorialSafety.texture = safetyNormalTexture;
			}
			else
			{
				TutorialSafety.transform.position = new Vector3(0.7602f, 0.6782f, 0f);
				TutorialSafety.texture = safetyOtherSideTexture;
			}
			if (isTutorialOn)
			{
				if (!TutorialSafety.enabled)
				{
					StartCoroutine_Auto(FadeIn(TutorialSafety));
				}
				if (TutorialTrigger.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialTrigger));
				}
				if (TutorialArrow.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialArrow));
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Fades the trigger hint from alpha 0.5 by 0.025 per frame, about 20 frames, then hides it and
	/// restores alpha 0.5 for its next showing.
	/// </summary>
	public virtual IEnumerator TriggerFade()
	{
		Color triggerColor;
		float alpha = 0.5f;
		while (alpha > 0f)
		{
			triggerColor = TutorialTrigger.color;
			triggerColor.a = alpha;
			TutorialTrigger.color = triggerColor;
			yield return null;
			alpha -= 0.025f;
		}
		TutorialTrigger.enabled = false;
		triggerColor = TutorialTrigger.color;
		triggerColor.a = 0.5f;
		TutorialTrigger.color = triggerColor;
	}
	
	/// <summary>
	/// Alpha is set to 0 before enabling so the texture never pops in; it then rises by 0.025 per
	/// frame to 0.5.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn)
	{
		Color fadeColor = fadeIn.color;
		fadeColor.a = 0f;
		fadeIn.color = fadeColor;
		fadeIn.enabled = true;
		float alpha = 0f;
		while (alpha < 0.5f)
		{
			fadeColor = fadeIn.color;
			fadeColor.a = alpha;
			fadeIn.color = fadeColor;
			yield return null;
			alpha += 0.025f;
		}
		fadeColor = fadeIn.color;
		fadeColor.a = 0.5f;
		fadeIn.color = fadeColor;
	}
	
	/// <summary>
	/// Performs the same fade as TriggerFade for any GUI texture passed in.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut)
	{
		Color fadeColor;
		float alpha = 0.5f;
		while (alpha > 0f)
		{
			fadeColor = fadeOut.color;
			fadeColor.a = alpha;
			fadeOut.color = fadeColor;
			yield return null;
			alpha -= 0.025f;
		}
		fadeOut.enabled = false;
		fadeColor = fadeOut.color;
		fadeColor.a = 0.5f;
		fadeOut.color = fadeColor;
	}
	
	/// <summary>
	/// Fills cameraControlScript and newMuzzleAnimationScript from components on the camera and the
	/// muzzle flash, then hides the flash. Many handlers dereference these two fields, so this must
	/// run before them.
	/// </summary>
	public virtual void Main()
	{
		cameraControlScript = mainCamera.GetComponent(typeof(P38CameraControl)) as P38CameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
