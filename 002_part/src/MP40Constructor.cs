/*
 * Simulates a touch-controlled MP40 on screen, turning taps, drags, phone shakes and the Escape
 * and Menu keys into slide pulls, trigger pulls, reloads, zoom, side swaps and settings toggles.
 * Update sends each tap to a set of Check methods chosen by which menu is open, and those start
 * coroutines that share flags such as isBusy, isFiring, zooming and movingToOtherSide to keep
 * actions from overlapping. Shots go through PrepFireGun or CheckAutoFire into FireGun, which
 * plays the animation, starts EjectShell and calls Flash; ammo and chambered track the magazine
 * and UpdateClip redraws the clip indicator. Slow motion changes Time.timeScale together with
 * slowMoFactor, which several waits multiply by and several lerps divide by. A tutorial overlay
 * driven by TutorialStep, FadeIn, FadeOut and AnimateArrow follows the slide, trigger and reload
 * state.
 */
using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MP40Constructor : MonoBehaviour
{
	public Camera mainCamera;

	public AudioClip emptyClick;

	public AudioClip gunShot;

	public AudioClip letGo;

	public AudioClip menuSound1;

	public AudioClip menuSound2;

	public AudioClip pullBack;

	public AudioClip reload1;

	public AudioClip reload2;

	public AudioClip reload3;

	public AudioClip shellEmpty;

	public AudioClip shellEmpty2;

	public AudioClip shellEmpty3;

	public AudioClip shellFull;

	public AudioClip silencedGunShot;

	/// <summary>
	/// Set true when the fire button or the trigger collider is touched and cleared on every
	/// release; CheckAutoFire keeps shooting only while it is true.
	/// </summary>
	public bool triggerHeldDown;

	/// <summary>
	/// True for 0.11 s after each release (see AutoFireHold); a press inside that window leaves
	/// currentTapReference stale, so that press gives a single shot with no automatic follow-up.
	/// </summary>
	public bool autoFireHold;

	public bool isSettingsMenu;

	public bool isAccessoriesMenu;

	public bool isSwiping;

	/// <summary>
	/// True for 0.2 s after each trigger action (triggerHold); it blocks further shake or button
	/// shots, trigger-collider checks, reloads and live-round ejection on a slide pull.
	/// </summary>
	public bool isFiring;

	/// <summary>
	/// Set by Reload for its whole run and by ToggleSettings for one frame; while set, firing,
	/// reloading and opening settings are refused.
	/// </summary>
	public bool isBusy;

	public bool userSliding;

	public bool triggerSliding;

	/// <summary>
	/// Whether a round sits in the chamber; CheckAutoFire fires only while this is true, and
	/// pulling the slide with it set ejects a live round.
	/// </summary>
	public bool chambered;

	public bool unlimitedAmmo;

	public bool regularThumbstick;

	public bool triggerPulledBack;

	public bool silenced;

	public bool knifeActive;

	public bool textureFiltered;

	public bool slideReturned;

	public bool movingToOtherSide;

	public bool zooming;

	public bool zoomedIn;

	public bool zoomedOut;

	public bool isSlowMo;

	public bool slideOffsetCalc;

	public bool triggerOffsetCalc;

	/// <summary>
	/// Set once the slide is dragged past -0.117, meaning the gun is cocked; PrepFireGun fires only
	/// while it is set, and a dry fire or returning the slide forward clears it.
	/// </summary>
	public bool hammerSoundHasTriggered;

	public GameObject slide;

	public GameObject trigger;

	public GameObject knife;

	public GameObject newMuzzleFlash;

	public GameObject shell1;

	public GameObject shell2;

	public GameObject shell3;

	public GameObject shell4;

	public GameObject shell5;

	public GameObject shell6;

	public GameObject shell7;

	public GameObject shell8;

	public GameObject shell9;

	public GameObject shell10;

	public GameObject shell11;

	public GameObject shell12;

	public GameObject shell13;

	public GameObject shell14;

	public GameObject bullet1;

	public GameObject bullet2;

	public GameObject bullet3;

	public GameObject bullet4;

	public GameObject bullet5;

	public GameObject bullet6;

	public GameObject bullet7;

	public GameObject bullet8;

	public GameObject gunBody;

	public GameObject clipFull;

	public GameObject magazineOtherSide;

	public GameObject gunFront;

	public GameObject gunBack;

	public GameObject innerBarrel;

	public GameObject innerBarrelOtherside;

	public GameObject slideOtherSide;

	/// <summary>
	/// Stays false until the first touch release, so that first release and the taps, drags and
	/// keys before it are ignored.
	/// </summary>
	public bool firstTouch;

	private Vector3 fingerPos;

	/// <summary>
	/// Set when a reload finishes; the next reload tap or shake then calls Bump instead of firing
	/// or reloading again.
	/// </summary>
	public bool needsBump;

	/// <summary>
	/// Set when the finger lifts while the slide is cocked, so the slide stays held at its rear
	/// position instead of springing forward.
	/// </summary>
	public bool topLock;

	/// <summary>
	/// True while the gun is seen from its normal side; ToggleOtherSide flips it and TutorialStep
	/// and Reload pick mirrored positions and textures from it.
	/// </summary>
	public bool viewNormal = true;

	public bool hammerPulled;

	public Texture2D ammoBump;

	public Texture2D ammoBumpReverse;

	/// <summary>
	/// Extra z offset added to the camera's rest position; Update moves the camera toward it, and
	/// ToggleOtherSide sets it to 1.72 during a swap, then to 3.5 or 0 at the end.
	/// </summary>
	public float viewDifferentOffset;

	public float viewHeightJumpOffset;

	public GUITexture otherSideGUI;

	public Texture2D ammo32;

	public Texture2D ammo31;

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

	public GUITexture topMenuGUI;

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

	public GUITexture knifeAttachedGUI;

	public GUITexture tutorialText;

	public Texture2D tutorialStep1;

	public Texture2D tutorialStep2;

	public Texture2D tutorialStep3;

	public Texture2D tutorialStep4;

	public GUITexture TutorialArrow;

	public GUITexture TutorialSlide;

	public GUITexture TutorialTrigger;

	/// <summary>
	/// Current tutorial stage from 1 to 4; TutorialStep stores it even while the tutorial is hidden
	/// so reopening shows the right stage.
	/// </summary>
	public int tutorialStep = 1;

	public Transform cameraTransform;

	public bool isTutorialOn;

	public bool arrowAnimating;

	public float arrowDestination;

	public bool firstBulletFired;

	public GUITexture clipIndicator;

	private int downX;

	private int downY;

	/// <summary>
	/// One-based index into shell1..shell14, cycled by EjectShell so each shot reuses the next
	/// pooled shell.
	/// </summary>
	public int ejectShellReference = 1;

	/// <summary>
	/// Start overwrites this with 32 before any shot can be taken.
	/// </summary>
	public int ammo = 19;

	/// <summary>
	/// World x of the first slide hit in the current drag, so SlideTouch moves the slide by how far
	/// the finger travels and not to where it is.
	/// </summary>
	public float slideOffset;

	/// <summary>
	/// Requested slide x for the current drag; Update compares it with -0.117 and with
	/// slideReturnPosition to cock or uncock the gun.
	/// </summary>
	public float slideCalc;

	/// <summary>
	/// Resting world x of the slide, read once by cacheReturnPosition; it stays 0 until that
	/// coroutine runs.
	/// </summary>
	public float slideReturnPosition;

	public int zoomDirection;

	public int zoomPivot;

	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	public float globalTriggerReturnPosition;
	/// <summary>
	/// Incremented on every release; a ConstantFireTimer whose captured currentTapReference no
	/// longer matches stops the automatic chain.
	/// </summary>
	public int triggerTapReference;
	/// <summary>
	/// Snapshot of triggerTapReference taken when a press starts a burst.
	/// </summary>
	public int currentTapReference;
	/// <summary>
	/// One-based index into bullet1..bullet7, cycled by EjectBullet.
	/// </summary>
	public int ejectBulletReference = 1;
	/// <summary>
	/// 1 in normal play and 0.25 in slow motion; waits are multiplied by it and lerp speeds divided
	/// by it so effects keep their pace on screen.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration;
	/// <summary>
	/// Low-pass filtered accelerometer axes used by FixedUpdate to find sudden jolts.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	/// <summary>
	/// Time of the last accepted shake; FixedUpdate ignores shakes within 0.5 s of it.
	/// </summary>
	public float lastTime;
	public float topLockOffset;
	/// <summary>
	/// Delay between sprite frames in ShellSpin and BulletSpin; SlowMo sets it to 0.016 or 0.01.
	/// </summary>
	public float animationFrameTime;
	public Vector3 originalCameraPosition;
	public MP40CameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	public float speed = 5f;
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;
	private int upX;
	private int upY;
	private int mouseX;
	private int mouseY;
	private float touch1;
	private float touch2;
	private float touch3;

	/// <summary>
	/// Pool of sources played in turn by Flash so a new shot restarts only one source while earlier
	/// shots keep sounding on the others.
	/// </summary>
	public AudioSource[] soundMaker;

	public AudioSource[] shellSoundMaker;

	/// <summary>
	/// Next index into soundMaker, wrapped to 0 when it reaches the array length.
	/// </summary>
	private int soundEmitter;

	/// <summary>
	/// Next index into shellSoundMaker, wrapped the same way as soundEmitter.
	/// </summary>
	private int shellSoundEmitter;

	/// <summary>
	/// Ends the Flurry session on pause with a 120000 ms continuation window and starts a new
	/// session on resume.
	/// </summary>
	public virtual void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			FlurryAndroid.setContinueSessionMillis(120000L);
			FlurryAndroid.onEndSession();
		}
		else
		{
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
		}
	}

	public virtual void Start()
	{
		FlurryAndroid.onPageView();
		FlurryAndroid.logEvent("Launched Gun - MP40", false);
		// Fixes the screen to landscape; camera and overlay positions below assume this layout.
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.texture = fastMo2DTexture;
		ammo = 32;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// ClampForever holds the last frame of a gun animation; SlideTouch switches to Clamp while
		// dragging and the release code switches back.
		gunBody.animation.wrapMode = WrapMode.ClampForever;
		// Rest positions are read after a short delay instead of here; see cacheReturnPosition.
		StartCoroutine_Auto(cacheReturnPosition());
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		// PlayerPrefs.GetFloat returns 0 when the key was never saved, so any value but -1 counts
		// as regular control.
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
		// Resets time scaling that a previous slow-motion session may have left.
		Time.timeScale = 1f;
		slowMoFactor = 1f;
	}

	/// <summary>
	/// Waits 0.2 s and then records the slide's world x and the trigger's world and local x;
	/// release code restores the trigger from the local value.
	/// </summary>
	public virtual IEnumerator cacheReturnPosition()
	{
		yield return new WaitForSeconds(0.2f);
		slideReturnPosition = slide.transform.position.x;
		globalTriggerReturnPosition = trigger.transform.position.x;
		triggerReturnPosition = trigger.transform.localPosition.x;
	}

	public virtual void FixedUpdate()
	{
		// Each axis keeps 90% of its old filtered value and takes 10% of the new reading, so the
		// filter follows only slow changes like tilt.
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
		// A sudden jolt shows as the gap between the raw and filtered reading; for example a jump
		// in x from 0 to 3 with a filter at 0 gives a filtered 0.3 and a delta of 2.7, which
		// passes the 2.2 threshold.
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		float shakeMagnitude = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
		// Below 2.2 the motion counts as ordinary handling and nothing happens.
		if (!(shakeMagnitude < 2.2f))
		{
			// Cooldown: a shake is acted on only if more than 0.5 s passed since the last accepted
			// one.
			if (!(!(Time.time > lastTime + 0.5f)))
			{
				// A shake fires the gun when no bump is pending and the gun is idle; with a bump
				// pending it seats the magazine instead.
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
		}
	}

	public virtual void Update()
	{
		// Eases the camera toward one of three targets: the plain rest position, the rest position
		// shifted 0.23 in x when zoomedOut is set, or only the z component while zoomed in so the
		// x and y from Zoom are kept.
		if (!zoomedIn)
		{
			if (!zoomedOut)
			{
				if (mainCamera.transform.position != originalCameraPosition + new Vector3(0f, 0f, viewDifferentOffset))
				{
					// Time.deltaTime already shrinks with Time.timeScale, so dividing by
					// slowMoFactor keeps the per-frame step the same; at 60 fps the camera covers
					// about 25/60, or 42%, of the remaining gap each frame in both modes.
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25f / slowMoFactor);
				}
			}
			else
			{
				if (mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f, 0f, viewDifferentOffset))
				{
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25f / slowMoFactor);
				}
			}
		}
		else
		{
			if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
			{
				float z = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25f / slowMoFactor);
				Vector3 cameraPosition = cameraTransform.position;
				cameraPosition.z = z;
				cameraTransform.position = cameraPosition;
			}
		}
		// Escape returns to gun selection by storing the scene name for the Loading scene to pick
		// up.
		if (Input.GetKeyUp(KeyCode.Escape) && firstTouch)
		{
			Time.timeScale = 1f;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		// The Menu key opens or closes settings the same way as the on-screen button, but without
		// the isBusy check.
		if (Input.GetKeyUp(KeyCode.Menu) && firstTouch)
		{
			audio.PlayOneShot(menuSound1);
			StartCoroutine_Auto(ToggleSettings());
		}
		if (userSliding)
		{
			// Dragging past -0.117 cocks the gun: the slide snaps to -0.118 and the pull sound
			// plays once, since hammerSoundHasTriggered is then set.
			if (!(slideCalc >= -0.117f) && !hammerSoundHasTriggered)
			{
				Vector3 pulledPosition = slide.transform.position;
				pulledPosition.x = -0.118f;
				slide.transform.position = pulledPosition;
				audio.PlayOneShot(pullBack);
				hammerSoundHasTriggered = true;
				if (ammo > 0)
				{
					TutorialStep(2);
				}
				else
				{
					TutorialStep(3);
				}
				// Pulling the slide with a round chambered throws out that live round, unless a
				// shot is still in progress.
				if (chambered && !isFiring)
				{
					StartCoroutine_Auto(EjectBullet());
				}
			}
			// Dragging the cocked slide back to within 0.01 of its rest position uncocks it and
			// feeds a round: with 32 in the magazine, chambered becomes true and ammo 31.
			if (!(slideCalc <= slideReturnPosition - 0.01f))
			{
				if (hammerSoundHasTriggered)
				{
					hammerSoundHasTriggered = false;
					Vector3 returnedPosition = slide.transform.position;
					returnedPosition.x = slideReturnPosition;
					slide.transform.position = returnedPosition;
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
						TutorialStep(3);
					}
				}
			}
		}
		// Taps are tested against controls only on the press; which set is tested depends on
		// whether settings or accessories are open.
		if (Input.GetMouseButtonDown(0) && firstTouch)
		{
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			if (!isSettingsMenu)
			{
				// Order matters: a fire-button hit sets isFiring through triggerHold, so
				// CheckColliders then skips the trigger collider and the same tap does not fire
				// twice.
				CheckTutorial();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				CheckColliders();
				CheckOtherSide();
			}
			else if (isAccessoriesMenu)
			{
				CheckSettings();
				CheckCloseSettings();
				CheckBackToGunSelection();
			}
			else
			{
				// CheckCloseSettings runs before CheckSettings so that, once it starts closing the
				// menu, isBusy is already set and CheckSettings cannot reopen it in the same tap.
				CheckSlowMo();
				CheckLimitedAmmo();
				CheckThumbstick();
				CheckCloseSettings();
				CheckSettings();
				CheckBackToGunSelection();
			}
		}
		if (Input.GetMouseButtonUp(0))
		{
			if (firstTouch)
			{
				// Bumping the tap counter breaks any pending ConstantFireTimer chain, which stops
				// automatic fire on release.
				triggerTapReference++;
				triggerHeldDown = false;
				StartCoroutine_Auto(AutoFireHold());
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				GUIFireButton.texture = fireButtonInactiveGUI;
				if (!isSettingsMenu)
				{
					// Releasing a cocked slide leaves it locked back; releasing an uncocked slide
					// springs it forward with a sound scaled by how far it was pulled.
					if (userSliding)
					{
						if (hammerSoundHasTriggered)
						{
							topLock = true;
						}
						else
						{
							// Pull distance becomes a 0..1 volume: slideCalc -0.04 gives 0.04 /
							// 0.08 = 0.5, and any pull past 0.08 plays at full volume.
							float letGoVolume = 0f - slideCalc;
							letGoVolume = Mathf.Clamp(letGoVolume, 0f, 0.08f);
							letGoVolume /= 0.08f;
							userSliding = false;
							audio.PlayOneShot(letGo, letGoVolume);
							topLock = false;
							topLockOffset = 0f;
							hammerSoundHasTriggered = false;
							slideOffsetCalc = false;
							Vector3 slidePosition = slide.transform.position;
							slidePosition.x = slideReturnPosition;
							slide.transform.position = slidePosition;
						}
					}
					// Every release outside settings also puts the trigger back at its cached
					// local x.
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					gunBody.animation.wrapMode = WrapMode.ClampForever;
					Vector3 triggerPosition = trigger.transform.localPosition;
					triggerPosition.x = triggerReturnPosition;
					trigger.transform.localPosition = triggerPosition;
				}
			}
			else
			{
				// The first release of a session only arms input through firstTouch and does
				// nothing else.
				firstTouch = true;
			}
		}
		// While the finger stays down the slide follows it each frame through SlideTouch.
		if (Input.GetMouseButton(0) && firstTouch)
		{
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
			if (!isSettingsMenu)
			{
				SlideTouch();
			}
		}
	}

	public virtual void CheckZoom()
	{
		// The zooming flag keeps a second tap from starting a zoom while one is still running.
		if (GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming)
		{
			StartCoroutine_Auto(Zoom());
			cameraControlScript.SetNavigate(false);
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

	/// <summary>
	/// Toggles zoom by stepping the field of view once per 0.016 * slowMoFactor seconds; zooming is
	/// set for the whole run so taps and slide drags are refused meanwhile.
	/// </summary>
	public virtual IEnumerator Zoom()
	{
		if (zoomedIn)
		{
			zooming = true;
			zoomedIn = false;
			cameraControlScript.zoomedIn = false;
			if (!silenced && !knifeActive)
			{
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
			}
			else
			{
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
			}
			GUIZoomButton.texture = zoomButtonInactiveGUI;
			// Zooming out steps the field of view from 9 to 17 in nine steps and then settles at
			// 18.25.
			float i = 9f;
			while (i < 18f)
			{
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				i += 1f;
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
			yield break;
		}
		// The tutorial overlay is closed before zooming in.
		if (isTutorialOn)
		{
			ToggleTutorialObjects();
		}
		zooming = true;
		zoomedIn = true;
		cameraControlScript.zoomedIn = true;
		cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
		GUIZoomButton.texture = zoomButtonActiveGUI;
		// Zooming in steps from 18.2 down to 10.2 in nine steps while easing the camera toward an
		// offset of -0.14 in x and 0.016 in y, then settles at 9.175.
		float j = 18.2f;
		while (j > 10f)
		{
			mainCamera.fieldOfView = j;
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.14f, 0.016f, viewDifferentOffset), Time.deltaTime * 25f / slowMoFactor);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
			j -= 1f;
		}
		mainCamera.fieldOfView = 9.175f;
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
	/// Toggles slow motion; the branches set time scale, slowMoFactor, sprite frame time, audio
	/// pitch and the camera script's speed as one group so all effects match.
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
			// A time scale of 0.25 slows physics and scaled waits to a quarter speed.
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
	/// Turning unlimited ammo on refills the magazine to 32 at once; turning it off leaves the
	/// current count.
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
			ammo = 32;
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
	/// Flips the thumbstick direction and saves it under the key Start reads, so the choice
	/// survives restarts.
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
	/// Eases the camera toward its original position over 31 steps, each waiting 0.016 *
	/// slowMoFactor seconds, without slowMoFactor in the lerp speed.
	/// </summary>
	public virtual IEnumerator ReturnCamera()
	{
		int i = 1;
		while (i < 32)
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25f);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
			i++;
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
	/// Swaps the view to the gun's other side in two phases: it sets an intermediate offset of 1.72
	/// so Update starts moving the camera, waits 0.25 s (scaled by slowMoFactor), then swaps which
	/// meshes render, mirrors the clip indicator, turns the camera and sets the final offset.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide()
	{
		movingToOtherSide = true;
		if (viewNormal)
		{
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBody.renderer.enabled = false;
			slide.renderer.enabled = false;
			slideOtherSide.renderer.enabled = true;
			innerBarrel.renderer.enabled = false;
			innerBarrelOtherside.renderer.enabled = true;
			gunBack.renderer.enabled = true;
			// A negative x scale mirrors the clip indicator so it reads correctly from the far
			// side.
			clipIndicator.transform.localScale = new Vector3(-0.0597f, -0.3979f, 1f);
			if (needsBump)
			{
				clipIndicator.texture = ammoBumpReverse;
			}
			if (isTutorialOn)
			{
				// Re-running the current step moves the tutorial overlays to their mirrored
				// positions.
				TutorialStep(tutorialStep);
			}
			Vector3 reverseAngles = mainCamera.transform.localEulerAngles;
			reverseAngles.y = 180f;
			mainCamera.transform.localEulerAngles = reverseAngles;
			viewDifferentOffset = 3.5f;
			viewHeightJumpOffset = 0f;
		}
		else
		{
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBody.renderer.enabled = true;
			slide.renderer.enabled = true;
			slideOtherSide.renderer.enabled = false;
			innerBarrel.renderer.enabled = true;
			innerBarrelOtherside.renderer.enabled = false;
			gunBack.renderer.enabled = false;
			clipIndicator.transform.localScale = new Vector3(0.0597f, -0.3979f, 1f);
			if (needsBump)
			{
				clipIndicator.texture = ammoBump;
			}
			if (isTutorialOn)
			{
				TutorialStep(tutorialStep);
			}
			Vector3 normalAngles = mainCamera.transform.localEulerAngles;
			normalAngles.y = 0f;
			mainCamera.transform.localEulerAngles = normalAngles;
			viewDifferentOffset = 0f;
			viewHeightJumpOffset = 0f;
		}
		movingToOtherSide = false;
	}

	public virtual void CheckSettings()
	{
		if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
		{
			StartCoroutine_Auto(ToggleSettings());
		}
	}

	/// <summary>
	/// Opens or closes the settings menu, or closes the accessories menu when it is open, and holds
	/// isBusy for one frame so the same tap cannot toggle the menu twice.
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
			// Opening settings hides the tutorial.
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
		// A tap outside the settings panel closes it, except a tap on the gun-selection button,
		// which CheckBackToGunSelection handles.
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
	/// Showing the tutorial first leaves slow motion and starts a zoom-out if zoomed in, then draws
	/// the current step; hiding it fades out whichever overlays are visible.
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
			if (TutorialSlide.enabled)
			{
				StartCoroutine_Auto(FadeOut(TutorialSlide));
			}
		}
	}

	/// <summary>
	/// Eases the arrow's x toward arrowDestination every 0.016 s while the tutorial stays on step
	/// 1; arrowAnimating keeps TutorialStep from starting a second copy.
	/// </summary>
	public virtual IEnumerator AnimateArrow()
	{
		TutorialArrow.enabled = true;
		Transform arrowTransform = TutorialArrow.transform;
		arrowAnimating = true;
		while (tutorialStep == 1 && isTutorialOn)
		{
			float arrowX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4f / slowMoFactor);
			Vector3 arrowPosition = arrowTransform.position;
			arrowPosition.x = arrowX;
			arrowTransform.position = arrowPosition;
			yield return new WaitForSeconds(0.016f);
		}
		arrowAnimating = false;
	}

	/// <summary>
	/// The press is recorded even while busy, so a held fire button can still carry automatic fire
	/// if a shot chain is running.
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
		}
	}

	public virtual IEnumerator AutoFireHold()
	{
		autoFireHold = true;
		yield return new WaitForSeconds(0.11f);
		autoFireHold = false;
	}

	/// <summary>
	/// Fires only when cocked; otherwise it plays an empty click, and in both cases triggerHold
	/// marks the trigger busy for 0.2 s.
	/// </summary>
	public virtual void FireFromButton()
	{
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
			// With unlimited ammo and a reload waiting for its bump, the chamber is emptied so
			// automatic fire stops until the bump.
			if (unlimitedAmmo && needsBump)
			{
				chambered = false;
			}
			StartCoroutine_Auto(triggerHold());
			GUIFireButton.texture = fireButtonActiveGUI;
		}
	}

	/// <summary>
	/// Drives automatic fire: each shot schedules one more check 0.11 s later, about nine shots per
	/// second. For example, a press sets both counters to 5; after 0.11 s they still match and the
	/// gun fires again; a release raises triggerTapReference to 6 and the next check stops.
	/// </summary>
	public virtual IEnumerator ConstantFireTimer()
	{
		yield return new WaitForSeconds(0.11f);
		if (triggerTapReference == currentTapReference)
		{
			CheckAutoFire();
		}
	}

	/// <summary>
	/// Fires the chambered round and then takes one from the magazine; with ammo 1 the shot leaves
	/// 0, the next shot sets chambered false, and the check after that plays the dry-fire animation
	/// and uncocks the gun.
	/// </summary>
	public virtual void CheckAutoFire()
	{
		if (triggerHeldDown)
		{
			if (chambered)
			{
				FireGun();
				StartCoroutine_Auto(ConstantFireTimer());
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
			}
			else
			{
				gunBody.animation.Play("FireEmpty");
				audio.PlayOneShot(letGo);
				slideCalc = 0f;
				hammerSoundHasTriggered = false;
			}
		}
	}

	/// <summary>
	/// One button does both jobs: it starts a reload, or finishes a pending one with a bump.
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
	/// The ammo count is cleared at once, unless the reload is refused because the gun is busy.
	/// needsBump then waits for a tap or a shake to call Bump and refill to 32.
	/// </summary>
	public virtual IEnumerator Reload()
	{
		if (!isBusy && !isFiring)
		{
			ammo = 0;
			isBusy = true;
			// Rewind before Play restarts the reload animation from its first frame even if it is
			// already playing.
			gunBody.animation.Rewind("Reload");
			gunBody.animation.Play("Reload");
			audio.PlayOneShot(reload1);
			yield return new WaitForSeconds(0.95f);
			audio.PlayOneShot(reload2);
			if (viewNormal)
			{
				clipIndicator.texture = ammoBump;
			}
			else
			{
				clipIndicator.texture = ammoBumpReverse;
			}
			// Shows the full magazine model once the reload sound has played.
			clipFull.active = true;
			isBusy = false;
			needsBump = true;
			TutorialStep(4);
		}
	}

	/// <summary>
	/// Seats the magazine: ammo becomes 32 and the tutorial moves to firing if the gun is already
	/// cocked, or to pulling the slide if not.
	/// </summary>
	public virtual void Bump()
	{
		gunBody.animation.Play("Bump");
		ammo = 32;
		UpdateClip();
		audio.PlayOneShot(reload3);
		if (hammerSoundHasTriggered)
		{
			TutorialStep(2);
		}
		else
		{
			TutorialStep(1);
		}
	}

	/// <summary>
	/// Casts a ray up to 5 units from the touch point and acts only on a collider named
	/// TriggerControl, repeating the fire-button logic for a finger on the modelled trigger.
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
	/// With an empty magazine it dry-fires and uncocks; with ammo left and the gun cocked it
	/// chambers, fires, starts the automatic timer and then takes one round, so ammo 3 becomes 2.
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
			StartCoroutine_Auto(ConstantFireTimer());
			if (ammo == 0)
			{
				chambered = false;
			}
			if (ammo > 0)
			{
				ammo--;
				UpdateClip();
			}
		}
	}

	public virtual void FireGun()
	{
		if (isTutorialOn && !firstBulletFired)
		{
			firstBulletFired = false;
			StartCoroutine_Auto(FadeOut(TutorialTrigger));
		}
		// The last magazine round moves the tutorial to the reload step.
		if (ammo == 0)
		{
			TutorialStep(3);
		}
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		StartCoroutine_Auto(EjectShell());
		Flash();
	}

	/// <summary>
	/// Waits 0.065 s after the shot, then launches the next pooled shell, spins its sprite and
	/// plays a landing sound 0.5 to 1.0 s later.
	/// </summary>
	public virtual IEnumerator EjectShell()
	{
		yield return new WaitForSeconds(0.065f);
		GameObject ejectedShell = null;
		int shellIndex = ejectShellReference;
		if (shellIndex == 1)
		{
			ejectedShell = shell1;
		}
		else if (shellIndex == 2)
		{
			ejectedShell = shell2;
		}
		else if (shellIndex == 3)
		{
			ejectedShell = shell3;
		}
		else if (shellIndex == 4)
		{
			ejectedShell = shell4;
		}
		else if (shellIndex == 5)
		{
			ejectedShell = shell5;
		}
		else if (shellIndex == 6)
		{
			ejectedShell = shell6;
		}
		else if (shellIndex == 7)
		{
			ejectedShell = shell7;
		}
		else if (shellIndex == 8)
		{
			ejectedShell = shell8;
		}
		else if (shellIndex == 9)
		{
			ejectedShell = shell9;
		}
		else if (shellIndex == 10)
		{
			ejectedShell = shell10;
		}
		else if (shellIndex == 11)
		{
			ejectedShell = shell11;
		}
		else if (shellIndex == 12)
		{
			ejectedShell = shell12;
		}
		else if (shellIndex == 13)
		{
			ejectedShell = shell13;
		}
		else if (shellIndex == 14)
		{
			ejectedShell = shell14;
		}
		// Resets the shell's sprite sheet to its starting frame before it becomes visible.
		ejectedShell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f, 0f));
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		// Modulo then increment keeps the index in 1..14: 14 becomes 0 then 1, and 5 stays 5 then
		// becomes 6.
		ejectShellReference %= 14;
		ejectShellReference++;
		int fast = 0;
		// In slow motion half the shells randomly skip every other frame, so they do not all spin
		// alike.
		if (isSlowMo)
		{
			fast = UnityEngine.Random.Range(0, 2);
		}
		StartCoroutine_Auto(ShellSpin(ejectedShell, fast));
		// Random.Range with integers excludes the upper bound, so this picks 0..5 and gives a
		// delay of 0.5 to 1.0 s.
		float waitTime = UnityEngine.Random.Range(0, 6);
		waitTime /= 10f;
		yield return new WaitForSeconds(0.5f + waitTime);
		shellSoundMaker[shellSoundEmitter].Stop();
		shellSoundMaker[shellSoundEmitter].Play();
		shellSoundEmitter++;
		if (shellSoundEmitter == shellSoundMaker.Length)
		{
			shellSoundEmitter = 0;
		}
	}

	/// <summary>
	/// Walks a sprite sheet eight frames wide (0.125 per column) with rows 0.0625 apart: eight rows
	/// using every column, or every other column when fast is 1, then six rows using every other
	/// column, one frame per animationFrameTime.
	/// </summary>
	public virtual IEnumerator ShellSpin(GameObject shell, int fast)
	{
		yield return new WaitForSeconds(0.02f);
		float i = 0f;
		while (i < 8f)
		{
			float j = 0f;
			while (j < 8f)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * j, i * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				j = j + 1f + (float)fast;
			}
			i += 1f;
		}
		float k = 0f;
		while (k < 6f)
		{
			float l = 0f;
			while (l < 8f)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * l, k * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				l += 2f;
			}
			k += 1f;
		}
	}

	/// <summary>
	/// Steps the texture offset 0.0625 in x 31 times, alternating each step between the first row
	/// and the next one down.
	/// </summary>
	public virtual IEnumerator ShellSpinFast(GameObject shell)
	{
		yield return new WaitForSeconds(0.02f);
		float i = 1f;
		while (i < 32f)
		{
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, 0f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, -0.0625f));
			yield return new WaitForSeconds(animationFrameTime);
			i += 1f;
		}
	}

	/// <summary>
	/// Shows the clip texture for the current count from 0 to 32; any other count leaves the
	/// texture unchanged.
	/// </summary>
	public virtual void UpdateClip()
	{
		int ammoCount = ammo;
		if (ammoCount == 0)
		{
			clipIndicator.texture = ammo0;
		}
		else if (ammoCount == 1)
		{
			clipIndicator.texture = ammo1;
			// With unlimited ammo a count of 1 jumps to 33, so the next shot leaves 32 and the
			// magazine never runs dry.
			if (unlimitedAmmo)
			{
				ammo = 33;
			}
		}
		else if (ammoCount == 2)
		{
			clipIndicator.texture = ammo2;
		}
		else if (ammoCount == 3)
		{
			clipIndicator.texture = ammo3;
		}
		else if (ammoCount == 4)
		{
			clipIndicator.texture = ammo4;
		}
		else if (ammoCount == 5)
		{
			clipIndicator.texture = ammo5;
		}
		else if (ammoCount == 6)
		{
			clipIndicator.texture = ammo6;
		}
		else if (ammoCount == 7)
		{
			clipIndicator.texture = ammo7;
		}
		else if (ammoCount == 8)
		{
			clipIndicator.texture = ammo8;
		}
		else if (ammoCount == 9)
		{
			clipIndicator.texture = ammo9;
		}
		else if (ammoCount == 10)
		{
			clipIndicator.texture = ammo10;
		}
		else if (ammoCount == 11)
		{
			clipIndicator.texture = ammo11;
		}
		else if (ammoCount == 12)
		{
			clipIndicator.texture = ammo12;
		}
		else if (ammoCount == 13)
		{
			clipIndicator.texture = ammo13;
		}
		else if (ammoCount == 14)
		{
			clipIndicator.texture = ammo14;
		}
		else if (ammoCount == 15)
		{
			clipIndicator.texture = ammo15;
		}
		else if (ammoCount == 16)
		{
			clipIndicator.texture = ammo16;
		}
		else if (ammoCount == 17)
		{
			clipIndicator.texture = ammo17;
		}
		else if (ammoCount == 18)
		{
			clipIndicator.texture = ammo18;
		}
		else if (ammoCount == 19)
		{
			clipIndicator.texture = ammo19;
		}
		else if (ammoCount == 20)
		{
			clipIndicator.texture = ammo20;
		}
		else if (ammoCount == 21)
		{
			clipIndicator.texture = ammo21;
		}
		else if (ammoCount == 22)
		{
			clipIndicator.texture = ammo22;
		}
		else if (ammoCount == 23)
		{
			clipIndicator.texture = ammo23;
		}
		else if (ammoCount == 24)
		{
			clipIndicator.texture = ammo24;
		}
		else if (ammoCount == 25)
		{
			clipIndicator.texture = ammo25;
		}
		else if (ammoCount == 26)
		{
			clipIndicator.texture = ammo26;
		}
		else if (ammoCount == 27)
		{
			clipIndicator.texture = ammo27;
		}
		else if (ammoCount == 28)
		{
			clipIndicator.texture = ammo28;
		}
		else if (ammoCount == 29)
		{
			clipIndicator.texture = ammo29;
		}
		else if (ammoCount == 30)
		{
			clipIndicator.texture = ammo30;
		}
		else if (ammoCount == 31)
		{
			clipIndicator.texture = ammo31;
		}
		else if (ammoCount == 32)
		{
			clipIndicator.texture = ammo32;
		}
	}

	/// <summary>
	/// A silenced shot only plays its one-shot sound; otherwise the muzzle flash is shown and
	/// restarted from frame 0 and the next pooled source plays.
	/// </summary>
	public virtual void Flash()
	{
		if (silenced)
		{
			audio.PlayOneShot(silencedGunShot);
			return;
		}
		newMuzzleFlash.active = true;
		newMuzzleAnimationScript.animationIndex = 0;
		soundMaker[soundEmitter].Stop();
		soundMaker[soundEmitter].Play();
		soundEmitter++;
		if (soundEmitter == soundMaker.Length)
		{
			soundEmitter = 0;
		}
	}

	/// <summary>
	/// Like EjectShell, but throws a live round from the seven-item bullet pool at once, with no
	/// delay, and plays the full-round sound on landing.
	/// </summary>
	public virtual IEnumerator EjectBullet()
	{
		GameObject ejectedBullet = null;
		int bulletIndex = ejectBulletReference;
		if (bulletIndex == 1)
		{
			ejectedBullet = bullet1;
		}
		else if (bulletIndex == 2)
		{
			ejectedBullet = bullet2;
		}
		else if (bulletIndex == 3)
		{
			ejectedBullet = bullet3;
		}
		else if (bulletIndex == 4)
		{
			ejectedBullet = bullet4;
		}
		else if (bulletIndex == 5)
		{
			ejectedBullet = bullet5;
		}
		else if (bulletIndex == 6)
		{
			ejectedBullet = bullet6;
		}
		else if (bulletIndex == 7)
		{
			ejectedBullet = bullet7;
		}
		// Bullet frames use the sheet's offset 0.5 in y, so shells and bullets can share one
		// layout.
		ejectedBullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0.5f));
		ejectedBullet.active = true;
		ejectedBullet.animation.Rewind("Eject");
		ejectedBullet.animation.Play("Eject");
		// Keeps the index in 1..7: 7 becomes 0 then 1.
		ejectBulletReference %= 7;
		ejectBulletReference++;
		int fast = 0;
		if (isSlowMo)
		{
			fast = UnityEngine.Random.Range(0, 2);
		}
		StartCoroutine_Auto(BulletSpin(ejectedBullet, fast));
		float waitTime = UnityEngine.Random.Range(0, 6);
		waitTime /= 10f;
		yield return new WaitForSeconds(0.5f + waitTime);
		audio.PlayOneShot(shellFull);
	}

	/// <summary>
	/// Same frame walk as ShellSpin, shifted 0.5 in y.
	/// </summary>
	public virtual IEnumerator BulletSpin(GameObject bullet, int fast)
	{
		yield return new WaitForSeconds(0.02f);
		float i = 0f;
		while (i < 8f)
		{
			float j = 0f;
			while (j < 8f)
			{
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * j, 0.5f + i * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				j = j + 1f + (float)fast;
			}
			i += 1f;
		}
		float k = 0f;
		while (k < 6f)
		{
			float l = 0f;
			while (l < 8f)
			{
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * l, 0.5f + k * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				l += 2f;
			}
			k += 1f;
		}
	}

	/// <summary>
	/// Marks the trigger busy for 0.2 s of scaled time; shakes, collider taps and reloads are
	/// refused meanwhile.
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
	/// Follows a drag on the collider named SlideControl: the first hit fixes slideOffset, and
	/// slideCalc is the rest x plus how far the finger moved, so with rest 0, first hit 0.05 and
	/// current hit 0.01 the slide goes to -0.04.
	/// </summary>
	public virtual void SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hitInfo = default(RaycastHit);
		if (Physics.Raycast(ray, out hitInfo, 5f) && !zooming && hitInfo.collider.name == "SlideControl" && !movingToOtherSide)
		{
			cameraControlScript.SetNavigate(false);
			if (!slideOffsetCalc)
			{
				slideOffset = hitInfo.point.x;
				slideOffsetCalc = true;
			}
			slideCalc = slideReturnPosition + hitInfo.point.x - slideOffset;
			// The slide moves only while slideCalc lies strictly between -0.118 and its rest x;
			// outside that range it stays where it was and Update handles snapping.
			if (!(slideCalc <= -0.118f) && !(slideCalc >= slideReturnPosition))
			{
				Vector3 slidePosition = slide.transform.position;
				slidePosition.x = slideCalc;
				slide.transform.position = slidePosition;
			}
			userSliding = true;
			// Clamp instead of ClampForever while dragging; the release code restores
			// ClampForever.
			gunBody.animation.wrapMode = WrapMode.Clamp;
		}
	}

	/// <summary>
	/// Stores the step and sets its text even when the tutorial is hidden; the overlays fade in or
	/// out only while the tutorial is on.
	/// </summary>
	public virtual void TutorialStep(int newStep)
	{
		tutorialStep = newStep;
		int currentStep = tutorialStep;
		if (currentStep == 1)
		{
			tutorialText.texture = tutorialStep1;
			if (viewNormal)
			{
				// GUITexture positions are screen fractions from 0 to 1; the other-side branch
				// mirrors positions, arrow scale and arrow target.
				TutorialSlide.transform.position = new Vector3(0.4396445f, 0.6957f, 0f);
				TutorialArrow.transform.position = new Vector3(0.3826527f, 0.6832f, -1f);
				Vector3 arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = 0.0652f;
				TutorialArrow.transform.localScale = arrowScale;
				arrowDestination = 0.1335f;
			}
			else
			{
				TutorialSlide.transform.position = new Vector3(0.5477439f, 0.6722178f, 0f);
				TutorialArrow.transform.position = new Vector3(0.6051182f, 0.6597006f, -1f);
				Vector3 reversedArrowScale = TutorialArrow.transform.localScale;
				reversedArrowScale.x = -0.0652f;
				TutorialArrow.transform.localScale = reversedArrowScale;
				arrowDestination = 0.8244503f;
			}
			if (isTutorialOn)
			{
				if (!TutorialSlide.enabled)
				{
					StartCoroutine_Auto(FadeIn(TutorialSlide));
				}
				if (!TutorialArrow.enabled)
				{
					StartCoroutine_Auto(FadeIn(TutorialArrow));
				}
				if (!arrowAnimating)
				{
					StartCoroutine_Auto(AnimateArrow());
				}
				if (TutorialTrigger.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialTrigger));
				}
			}
		}
		else if (currentStep == 2)
		{
			tutorialText.texture = tutorialStep2;
			if (viewNormal)
			{
				TutorialTrigger.transform.position = new Vector3(0.2152f, 0.4753f, 0f);
			}
			else
			{
				TutorialTrigger.transform.position = new Vector3(0.7714406f, 0.4753f, 0f);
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
				if (TutorialSlide.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialSlide));
				}
			}
		}
		else if (currentStep == 3)
		{
			tutorialText.texture = tutorialStep3;
			if (isTutorialOn)
			{
				if (TutorialArrow.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialArrow));
				}
				if (TutorialSlide.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialSlide));
				}
				if (TutorialTrigger.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialTrigger));
				}
			}
		}
		else if (currentStep == 4)
		{
			tutorialText.texture = tutorialStep4;
			if (isTutorialOn)
			{
				if (TutorialArrow.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialArrow));
				}
				if (TutorialSlide.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialSlide));
				}
				if (TutorialTrigger.enabled)
				{
					StartCoroutine_Auto(FadeOut(TutorialTrigger));
				}
			}
		}
	}

	/// <summary>
	/// Raises alpha from 0 to 0.5 in steps of 0.025, one step per frame, so the fade takes about 20
	/// frames.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn)
	{
		Color startColor = fadeIn.color;
		startColor.a = 0f;
		fadeIn.color = startColor;
		fadeIn.enabled = true;
		float i = 0f;
		while (i < 0.5f)
		{
			Color fadeColor = fadeIn.color;
			fadeColor.a = i;
			fadeIn.color = fadeColor;
			yield return null;
			i += 0.025f;
		}
		Color endColor = fadeIn.color;
		endColor.a = 0.5f;
		fadeIn.color = endColor;
	}

	/// <summary>
	/// Lowers alpha from 0.5 to 0 over about 20 frames, disables the texture, then resets alpha to
	/// 0.5 so a later direct enable shows it at the usual strength.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut)
	{
		float i = 0.5f;
		while (i > 0f)
		{
			Color fadeColor = fadeOut.color;
			fadeColor.a = i;
			fadeOut.color = fadeColor;
			yield return null;
			i -= 0.025f;
		}
		fadeOut.enabled = false;
		Color resetColor = fadeOut.color;
		resetColor.a = 0.5f;
		fadeOut.color = resetColor;
	}

	/// <summary>
	/// Finds the camera-control and muzzle-animation scripts that the rest of the class calls
	/// through, and hides the muzzle flash until the first unsilenced shot.
	/// </summary>
	public virtual void Main()
	{
		cameraControlScript = mainCamera.GetComponent(typeof(MP40CameraControl)) as MP40CameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
