/*
 * Runs an interactive gun model in a Unity scene, turning touches, device shakes and menu taps
 * into slide, trigger, lid, ammo-box, leg, zoom and view changes, each with its own animation and
 * sound. Update is the hub. Each frame it eases the camera toward offsets that the zoom and
 * side-switch routines set, moves a dropped ammo box or a chain being fed, and advances slide
 * cocking from slideCalc. It also sends a new press to one of three groups of hit-test handlers,
 * chosen by isSettingsMenu and isAccessoriesMenu, and a held press to SlideTouch. A trigger pull
 * goes through FireFromButton or CheckColliders to PrepFireGun and FireGun, and ConstantFireTimer
 * keeps firing while the same press stays down. Shared public flags, chiefly isBusy, isFiring,
 * chambered, hammerSoundHasTriggered, lidOpen and the ammo flags, decide which actions are allowed
 * at any moment.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class M240Constructor : MonoBehaviour
{
	public GameObject gunBody;

	public GameObject gunFront;

	public GameObject gunBack;

	public GameObject slide;

	public GameObject knife;

	public GameObject innerBarrel;

	public GameObject chamber;

	public GameObject leftLeg;

	public GameObject rightLeg;

	public GameObject leftLegOtherSide;

	public GameObject rightLegOtherSide;

	public GameObject cover;

	public GameObject coverOtherSide;

	public GameObject coverBackOtherSide;

	public GameObject trigger;

	public GameObject triggerOtherSide;

	public GameObject ammoBox;

	public GameObject ammoBoxOtherSide;

	public GameObject ammoChain;

	public GameObject ammoChainBottom;

	public GameObject ammoLid;

	public GameObject ammoChainFrame1;

	public GameObject ammoChainFrame2;

	public GameObject ammoChainLow8;

	public GameObject ammoChainLow7;

	public GameObject ammoChainLow6;

	public GameObject ammoChainLow5;

	public GameObject ammoChainLow4;

	public GameObject ammoChainLow3;

	public GameObject ammoChainLow2;

	public GameObject ammoChainLow1;

	public GameObject gunBodyColliders;

	public GameObject ammoControlCollider;

	public GameObject newMuzzleFlash;

	public GameObject clipFull;

	public GameObject magazineOtherSide;

	public Camera mainCamera;

	/// <summary>
	/// False until the first mouse or touch release; until then Update ignores presses, holds,
	/// Escape and Menu, and that first release only sets this flag.
	/// </summary>
	public bool firstTouch;

	/// <summary>
	/// Screen position of the current press, read by every Check* handler for its
	/// GUITexture.HitTest.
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

	public Texture2D tutorialStep5;

	public Texture2D tutorialStep6;

	public Texture2D tutorialStep7;

	public GUITexture TutorialArrow;

	public GUITexture TutorialSlide;

	public GUITexture TutorialTrigger;

	/// <summary>
	/// Current tutorial step, 1 to 7, stored by TutorialStep; it picks the tutorial text and
	/// AnimateArrow keeps looping only while it is 1.
	/// </summary>
	public int tutorialStep = 1;

	/// <summary>
	/// Whether tutorial overlays are shown; ToggleTutorialObjects flips it and most marker fades in
	/// TutorialStep check it.
	/// </summary>
	public bool isTutorialOn;

	/// <summary>
	/// True while an AnimateArrow loop runs, so TutorialStep(1) does not start a second loop.
	/// </summary>
	public bool arrowAnimating;

	/// <summary>
	/// Screen x that AnimateArrow eases the arrow toward; TutorialStep(1) sets 0.13 on the normal
	/// side and 0.8 on the other side.
	/// </summary>
	public float arrowDestination;

	public bool firstBulletFired;

	public Transform cameraTransform;

	public GUITexture clipIndicator;

	/// <summary>
	/// True while a trigger press is held; cleared on every release, and CheckAutoFire fires again
	/// only while it is true.
	/// </summary>
	public bool triggerHeldDown;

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
	/// True for a short window after each release (see AutoFireHold). A press inside that window
	/// does not copy triggerTapReference into currentTapReference, so the counters differ and
	/// ConstantFireTimer will not start continuous fire: a quick re-tap fires one shot only.
	/// </summary>
	public bool autoFireHold;

	/// <summary>
	/// Selects which handler group Update runs on a press; set and cleared only by ToggleSettings.
	/// </summary>
	public bool isSettingsMenu;

	/// <summary>
	/// Set by ChooseAccessories; while the settings menu is open it routes presses to the accessory
	/// handlers instead of the settings handlers.
	/// </summary>
	public bool isAccessoriesMenu;

	public bool isSwiping;

	/// <summary>
	/// Set for 0.2 scaled seconds by triggerHold after each trigger pull; while set, shakes, the
	/// fire button and CheckColliders do not fire, and Reload skips emptying the gun.
	/// </summary>
	public bool isFiring;

	/// <summary>
	/// General lock: set while ToggleSettings runs and during Reload. While set, firing, opening
	/// settings, slide or leg dragging and further reload steps are refused.
	/// </summary>
	public bool isBusy;

	/// <summary>
	/// Becomes true on the first frame the slide collider is dragged; the slide cocking logic in
	/// Update runs only while it is true, and a release with the slide forward clears it.
	/// </summary>
	public bool userSliding;

	public bool triggerSliding;

	/// <summary>
	/// A round is ready; CheckAutoFire fires only while this is set and otherwise plays the empty
	/// animation.
	/// </summary>
	public bool chambered;

	/// <summary>
	/// When true, firing does not decrement ammo; turning it on through LimitAmmo refills to 100.
	/// </summary>
	public bool unlimitedAmmo;

	/// <summary>
	/// Mirrors the saved thumbstick direction: true for 1, false for -1.
	/// </summary>
	public bool regularThumbstick;

	public bool triggerPulledBack;

	/// <summary>
	/// Silencer on: Flash plays only the silenced shot with no muzzle flash, and Update stops
	/// easing the camera at default zoom.
	/// </summary>
	public bool silenced;

	/// <summary>
	/// Knife on; like silenced, it stops Update easing the camera at default zoom.
	/// </summary>
	public bool knifeActive;

	/// <summary>
	/// Leg state used by SlideTouch to pick up or down, so each drag direction plays its animation
	/// once.
	/// </summary>
	public bool legsUp;

	/// <summary>
	/// True while CloseLid runs, so further lid drag frames do not start another close.
	/// </summary>
	public bool lidClosing;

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

	public AudioClip legs;

	public AudioClip LidOpen;

	public AudioClip lidClose;

	public AudioClip ammoBoxDrop;

	public AudioClip ammoBoxAttach;

	public AudioClip ammoChainAttach;

	/// <summary>
	/// Which side of the gun is shown. It picks the renderers swapped in ToggleOtherSide, the
	/// marker positions in TutorialStep and which ammo box renderer Reload shows.
	/// </summary>
	public bool viewNormal = true;

	/// <summary>
	/// Z offset added to originalCameraPosition by Update's camera easing: 0 on the normal side,
	/// 3.35 on the other side and 1.72 during the switch.
	/// </summary>
	public float viewDifferentOffset;

	/// <summary>
	/// Y offset used by the same easing; 0.175 during a side switch lifts the camera, and it
	/// returns to 0 at the end.
	/// </summary>
	public float viewHeightJumpOffset;

	/// <summary>
	/// Set while a Zoom field-of-view sweep runs; CheckZoom refuses a new zoom until it clears.
	/// </summary>
	public bool zooming;

	/// <summary>
	/// Zoom state. Zoom flips it and copies it to cameraControlScript, and Update then eases only
	/// the camera's z.
	/// </summary>
	public bool zoomedIn;

	public bool zoomedOut;

	/// <summary>
	/// Slow motion state toggled by SlowMo; it also selects the fast animation variants for the lid
	/// and legs.
	/// </summary>
	public bool isSlowMo;

	/// <summary>
	/// Whether slideOffset has been captured for the current slide drag; a release with the slide
	/// forward clears it.
	/// </summary>
	public bool slideOffsetCalc;

	/// <summary>
	/// Whether the start x of the current leg drag has been recorded; cleared on release.
	/// </summary>
	public bool legControlTouched;

	public bool triggerOffsetCalc;

	/// <summary>
	/// Cocked state: set when the slide is pulled past -0.118 and cleared when it returns near rest
	/// or the gun fires empty. FireFromButton and CheckColliders fire only while it is set, and
	/// otherwise click.
	/// </summary>
	public bool hammerSoundHasTriggered;

	public bool needsBump;

	/// <summary>
	/// Set when the touch is released while the slide is held back; Bump then plays BumpToplock
	/// instead of Bump.
	/// </summary>
	public bool topLock;

	/// <summary>
	/// Guards ToggleOtherSide against starting twice and blocks slide and leg drags while the view
	/// switches.
	/// </summary>
	public bool movingToOtherSide;

	/// <summary>
	/// True from the first frame a lid drag hits LidControl until release; while set, the same
	/// touch cannot also drag the ammo box.
	/// </summary>
	public bool lidControlTouched;

	/// <summary>
	/// Hit point where the lid drag began. Moving 0.05 up from it opens the lid, and 0.05 down or
	/// left closes it.
	/// </summary>
	public Vector2 lidControlOriginalPosition;

	public Vector2 lidControlCurrentPosition;

	/// <summary>
	/// Lid state, set at the start of OpenLid and CloseLid so repeated drag frames or a reload do
	/// not restart them.
	/// </summary>
	public bool lidOpen;

	/// <summary>
	/// True during an ammo drag; it pauses the box fall and chain drop in Update, and release snaps
	/// an attached box back.
	/// </summary>
	public bool ammoControlTouched;

	/// <summary>
	/// World y where the ammo drag began; ammoControlOffset is (current - original) * 10, so a 0.05
	/// finger move gives 0.5.
	/// </summary>
	public float ammoControlOriginalPosition;

	public float ammoControlCurrentPosition;

	public bool ammoAttached = true;

	/// <summary>
	/// Scaled drag distance. Above 0.8 it detaches the box, and while feeding it is added to
	/// ammoChainBoxPosition to lift the chain.
	/// </summary>
	public float ammoControlOffset;

	public float ammoControlAdjustedOffset;

	/// <summary>
	/// Resting local y of the ammo box, cached by cacheReturnPosition; drags and releases place the
	/// box relative to it.
	/// </summary>
	public float ammoCrateReturnPosition;

	/// <summary>
	/// Whether the box is still in view. It is cleared when the falling box passes below local y
	/// -7, and the reload button works only while it is false.
	/// </summary>
	public bool ammoOnscreen = true;

	/// <summary>
	/// Box transform moved by drags and by the fall in Update; it is never assigned in this class.
	/// </summary>
	public Transform ammoTransform;

	/// <summary>
	/// Extra fall per frame, growing 0.015 each frame, so a dropped box moves 0.05, 0.065, 0.08 and
	/// so on; reset to 0 when the box leaves view.
	/// </summary>
	public float ammoAcceleration;

	/// <summary>
	/// Set by Reload: the chain must be lifted from the box over the gun before ammo is restored.
	/// </summary>
	public bool ammoChainNeedsFeeding;

	/// <summary>
	/// Resting local y of the chain, cached at startup; while the box is pulled, the chain is
	/// placed relative to it.
	/// </summary>
	public float ammoChainFeedPosition;

	/// <summary>
	/// Local y where the chain sits inside the box, 0.791 below the feed position; the chain snaps
	/// here when it drops without being lifted.
	/// </summary>
	public float ammoChainBoxPosition;

	public bool ammoChainAttached = true;

	/// <summary>
	/// Chain has dropped into the box; dragging it more than 0.1 up clears this so it can be fed.
	/// </summary>
	public bool ammoChainInBox;

	/// <summary>
	/// Chain transform moved by feeding drags and by the drop in Update; it is never assigned in
	/// this class.
	/// </summary>
	public Transform ammoChainTransform;

	/// <summary>
	/// Set when the dragged chain rises above y 0.38 and cleared below 0.37; the 0.01 gap keeps it
	/// from flickering at one height. While set, a chain dropping below 0.39 counts as loaded.
	/// </summary>
	public bool ammoChainLiftedAboveGun;

	/// <summary>
	/// Chain is seated. It is cleared when the last round is shown fired or the box is pulled, and
	/// set again with ammo = 100 when feeding completes.
	/// </summary>
	public bool ammoChainLoaded = true;

	/// <summary>
	/// Rounds left; 100 is full. Set to 0 when the box detaches or a reload starts.
	/// </summary>
	public int ammo = 100;

	public int zoomDirection;

	public int zoomPivot;

	/// <summary>
	/// Incremented on every release. A press copies it into currentTapReference, and
	/// ConstantFireTimer fires again only while the two match, so any release stops continuous
	/// fire.
	/// </summary>
	public int triggerTapReference;

	public int currentTapReference;

	/// <summary>
	/// Index 1 to 8 of the next shell or bullet object. EjectShell and EjectBullet share it,
	/// advancing with %= 8 then ++ so 8 wraps to 1.
	/// </summary>
	public int ejectShellReference = 1;

	public int ejectBulletReference = 1;

	/// <summary>
	/// World x of the first slide hit in a drag; slideCalc is slideReturnPosition plus the finger's
	/// movement from it.
	/// </summary>
	public float slideOffset;

	/// <summary>
	/// Slide x the finger asks for. Update compares it with -0.118 and slideReturnPosition - 0.01
	/// to cock and release, and firing empty resets it to 0.
	/// </summary>
	public float slideCalc;

	/// <summary>
	/// Resting world x of the slide, cached 0.2 s after Start.
	/// </summary>
	public float slideReturnPosition;

	public float triggerOffset;

	public float triggerCalc;

	public float triggerReturnPosition;

	/// <summary>
	/// 1 normally and 0.25 in slow motion. Waits are multiplied by it and lerp rates are divided by
	/// it, so with Time.timeScale also 0.25 the motion keeps its real-time speed.
	/// </summary>
	public float slowMoFactor;

	public float inputAcceleration;

	/// <summary>
	/// Low-pass filtered accelerometer axes (10% new sample, 90% old) used by FixedUpdate as a
	/// baseline for shake detection.
	/// </summary>
	public float myAccelerometer1;

	public float myAccelerometer2;

	public float myAccelerometer3;

	/// <summary>
	/// Time of the last accepted shake; shakes within 0.5 s of it are ignored.
	/// </summary>
	public float lastTime;

	public float topLockOffset;

	/// <summary>
	/// Wait between shell spin frames: 0.016 after SlowMo turns slow motion off, 0.01 after it
	/// turns slow motion on.
	/// </summary>
	public float animationFrameTime;

	/// <summary>
	/// Camera start position, cached in Start; every camera target is this plus the view offsets.
	/// </summary>
	public Vector3 originalCameraPosition;

	/// <summary>
	/// Finger x where the current leg drag began; legs move when the finger goes 0.05 past it
	/// either way.
	/// </summary>
	public float lastTouchPosition;

	public float currentTouchPosition;

	/// <summary>
	/// Camera control component that receives zoom, silencer, knife, thumbstick and speed settings
	/// and whose moveTouchPad runs the GUI flash and hide routines.
	/// </summary>
	public M240CameraControl cameraControlScript;

	public AnimatedTextureUV newMuzzleAnimationScript;

	public float speed = 5f;

	public Vector3 swipeVector = Vector3.zero;

	public float deceleration = 0.8f;

	/// <summary>
	/// Shells 1 to 8 form a pool that EjectShell cycles through by ejectShellReference, so eight
	/// ejections can be in flight at once.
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
	/// Live-round pool used the same way by EjectBullet, with the same index.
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
	/// Shot sound pool. Flash restarts the next source in turn, so overlapping shots can sound
	/// together up to the pool size.
	/// </summary>
	public AudioSource[] soundMaker;

	/// <summary>
	/// Pool for shell landing sounds, cycled the same way by EjectShell.
	/// </summary>
	public AudioSource[] shellSoundMaker;

	/// <summary>
	/// Round-robin index into soundMaker, wrapped to 0 when it reaches the array length.
	/// </summary>
	private int soundEmitter;

	private int shellSoundEmitter;

	/// <summary>
	/// Dirt budget reset to 30 by Reload; each shot uses one, so dirt from the ground thins out
	/// over a burst.
	/// </summary>
	public int dirtLeft = 30;

	/// <summary>
	/// Boxed particle count from ParticleEmit, unboxed with RuntimeServices.UnboxInt32 when
	/// emitting.
	/// </summary>
	public object particlesToEmit;

	public ParticleEmitter dirtParticles;

	/// <summary>
	/// Ends the analytics session when the app pauses, with a continue window of 120000 ms (two
	/// minutes), and starts a session again on resume.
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
	/// Sets the scene up for play: landscape orientation, cached camera position, full ammo,
	/// cleared slide and trigger flags, hidden settings items, restored thumbstick direction and
	/// normal time scale.
	/// </summary>
	public virtual void Start()
	{
		FlurryAndroid.onPageView();
		FlurryAndroid.logEvent("Launched Gun - M240", false);
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.texture = fastMo2DTexture;
		ammo = 100;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// Started without waiting, so slideReturnPosition and the ammo positions stay 0 for the
		// first 0.2 s.
		StartCoroutine(cacheReturnPosition());
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		// PlayerPrefs.GetFloat returns 0 when the key is missing, so a fresh install takes the
		// regular branch (direction 1); only a stored -1 inverts.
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
		Time.timeScale = 1f;
		slowMoFactor = 1f;
	}

	/// <summary>
	/// Records the resting slide x and the box and chain local y after 0.2 s, once the scene has
	/// settled.
	/// </summary>
	public virtual IEnumerator cacheReturnPosition()
	{
		yield return new WaitForSeconds(0.2f);
		slideReturnPosition = slide.transform.position.x;
		ammoCrateReturnPosition = ammoBox.transform.localPosition.y;
		ammoChainFeedPosition = ammoChain.transform.localPosition.y;
		ammoChainBoxPosition = ammoChain.transform.localPosition.y - 0.791f;
	}

	/// <summary>
	/// Detects a shake by comparing raw acceleration with its filtered baseline. At rest the
	/// deviation is near 0; a jolt whose deviation vector reaches 2.2 (in units of g) counts. An
	/// accepted shake fires the gun when nothing blocks it, or starts Bump when needsBump is set.
	/// </summary>
	public virtual void FixedUpdate()
	{
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		float shakeStrength = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
		if (!(shakeStrength < 2.2f) && !(Time.time <= lastTime + 0.5f))
		{
			if (!needsBump && !isFiring && !isBusy)
			{
				FireFromButton();
			}
			if (needsBump)
			{
				needsBump = false;
				StartCoroutine(Bump());
			}
			lastTime = Time.time;
		}
	}

	/// <summary>
	/// Per-frame driver: camera easing, Back and Menu keys, the ammo box fall, chain feeding, slide
	/// cocking, press dispatch, release cleanup and held-press dragging, in that order.
	/// </summary>
	public virtual void Update()
	{
		bool isTrue = true;
		// Lerp rate is deltaTime * 25 / slowMoFactor. At 60 fps that is about 0.42 of the
		// remaining distance per frame, and in slow motion deltaTime is a quarter while the
		// division by 0.25 multiplies by four, giving the same 0.42.
		if (!zoomedIn)
		{
			if (!zoomedOut)
			{
				if (mainCamera.transform.position != originalCameraPosition + new Vector3(0f, 0f, viewDifferentOffset) && !silenced && !knifeActive)
				{
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25f / slowMoFactor);
				}
			}
			else if (mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f, 0f, viewDifferentOffset))
			{
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25f / slowMoFactor);
			}
		}
		else if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
		{
			float cameraZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25f / slowMoFactor);
			Vector3 position = cameraTransform.position;
			position.z = cameraZ;
			cameraTransform.position = position;
		}
		// Back key: restores time scale, stores the next scene name under LoadLevel and loads the
		// Loading scene; CheckBackToGunSelection does the same.
		if (Input.GetKeyUp(KeyCode.Escape) && firstTouch)
		{
			Time.timeScale = 1f;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		// Menu key opens or closes settings directly, without the isBusy check CheckSettings uses.
		if (Input.GetKeyUp(KeyCode.Menu) && firstTouch)
		{
			audio.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
		}
		// A detached box falls each frame unless the finger holds it. Once below local y -7 it is
		// out of view, and GetNewAmmo shows the chain and clip indicator.
		if (!ammoAttached && ammoOnscreen)
		{
			if (!ammoControlTouched)
			{
				float ammoY = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
				ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoY, ammoTransform.localPosition.z);
				ammoAcceleration += 0.015f;
			}
			if (!(ammoTransform.localPosition.y >= -7f))
			{
				ammoOnscreen = false;
				GetNewAmmo();
				ammoAcceleration = 0f;
				TutorialStep(5);
			}
		}
		// While the chain needs feeding and is not held, it drops 0.1 per frame. Below
		// ammoChainBoxPosition without having been lifted, it snaps into the box. After being
		// lifted above the gun, dropping below 0.39 seats it and restores 100 rounds.
		if (!ammoChainAttached && ammoChainNeedsFeeding && !ammoChainInBox && !ammoChainLoaded && !ammoControlTouched)
		{
			float chainY = ammoChainTransform.localPosition.y - 0.1f;
			ammoChainTransform.localPosition = new Vector3(ammoChainTransform.localPosition.x, chainY, ammoChainTransform.localPosition.z);
			if (!(ammoChainTransform.localPosition.y >= ammoChainBoxPosition) && !ammoChainLiftedAboveGun)
			{
				ammoChainInBox = true;
				float chainBoxY = ammoChainBoxPosition;
				Vector3 chainPosition = ammoChainTransform.localPosition;
				chainPosition.y = chainBoxY;
				ammoChainTransform.localPosition = chainPosition;
			}
			if (!(ammoChainTransform.localPosition.y >= 0.39f) && ammoChainLiftedAboveGun)
			{
				ammoChainLiftedAboveGun = false;
				ammoChainLoaded = true;
				ammo = 100;
				ammoChainNeedsFeeding = false;
				ammoChainBottom.renderer.enabled = false;
				TutorialStep(7);
			}
		}
		// Slide cocking. Pulled past -0.118, the slide locks at -0.122 and becomes cocked, and a
		// round already chambered is thrown out with EjectBullet. Let forward to within 0.01 of
		// rest while cocked, it uncocks, and a round is chambered from ammo if any is left.
		if (userSliding == isTrue)
		{
			if (!(slideCalc >= -0.118f) && !hammerSoundHasTriggered)
			{
				float slideX = -0.122f;
				Vector3 slidePosition = slide.transform.position;
				slidePosition.x = slideX;
				slide.transform.position = slidePosition;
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
				if (chambered && !isFiring)
				{
					StartCoroutine(EjectBullet());
				}
			}
			if (!(slideCalc <= slideReturnPosition - 0.01f) && hammerSoundHasTriggered)
			{
				hammerSoundHasTriggered = false;
				float slideX = slideReturnPosition;
				Vector3 slidePosition = slide.transform.position;
				slidePosition.x = slideX;
				slide.transform.position = slidePosition;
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
		// A new press is recorded and passed to one handler group: the gun handlers when no menu
		// is open, the accessory handlers, or the settings handlers.
		if (Input.GetMouseButtonDown(0) && firstTouch)
		{
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			if (!isSettingsMenu)
			{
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
				CheckSilencer();
				CheckKnife();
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
		// Release. It ends the trigger hold, starts the re-tap window, resets the fire button and
		// ends any lid, leg or ammo drag.
		if (Input.GetMouseButtonUp(0))
		{
			if (firstTouch)
			{
				triggerTapReference++;
				triggerHeldDown = false;
				StartCoroutine(AutoFireHold());
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				GUIFireButton.texture = fireButtonInactiveGUI;
				if (!isSettingsMenu)
				{
					// Released with the slide back, the slide stays locked (topLock). Released
					// forward, it snaps to rest with a volume in proportion to the pull:
					// letGoVolume = clamp(-slideCalc, 0, 0.08) / 0.08, so slideCalc -0.04 gives
					// 0.5.
					if (userSliding == isTrue)
					{
						if (hammerSoundHasTriggered)
						{
							topLock = true;
						}
						else
						{
							float letGoVolume = 0f - slideCalc;
							letGoVolume = Mathf.Clamp(letGoVolume, 0f, 0.08f);
							letGoVolume /= 0.08f;
							userSliding = false;
							audio.PlayOneShot(letGo, letGoVolume);
							topLock = false;
							topLockOffset = 0f;
							hammerSoundHasTriggered = false;
							slideOffsetCalc = false;
							float slideX = slideReturnPosition;
							Vector3 slidePosition = slide.transform.position;
							slidePosition.x = slideX;
							slide.transform.position = slidePosition;
						}
					}
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					legControlTouched = false;
					lidControlTouched = false;
					// A box that is still attached snaps back to rest on release; a detached one
					// keeps falling in Update.
					if (ammoControlTouched)
					{
						if (ammoAttached)
						{
							float ammoY = ammoCrateReturnPosition;
							Vector3 ammoPosition = ammoTransform.localPosition;
							ammoPosition.y = ammoY;
							ammoTransform.localPosition = ammoPosition;
							audio.PlayOneShot(reload3);
						}
						ammoControlTouched = false;
					}
					// Turns back on the gun colliders that SlideTouch turned off when an ammo drag
					// began.
					gunBodyColliders.SetActiveRecursively(true);
				}
			}
			else
			{
				firstTouch = true;
			}
		}
		// While held, SlideTouch raycasts every frame so drags follow the finger.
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

	/// <summary>
	/// Starts a zoom when the zoom button is hit and no zoom is running, and calls
	/// SetNavigate(false) on the camera control.
	/// </summary>
	public virtual void CheckZoom()
	{
		if (GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming)
		{
			StartCoroutine(Zoom());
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
	/// Sweeps the field of view in 1-degree steps, one step per 0.016 * slowMoFactor scaled seconds
	/// (0.016 real seconds at either speed). Zooming out goes 9 to 17 and ends at 18.25; zooming in
	/// goes 18.2 to 10.2 and ends at 9.175. Zooming in also switches the tutorial off.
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
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
			}
			else
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			}
			GUIZoomButton.texture = zoomButtonInactiveGUI;
			for (float i = 9f; i < 18f; i += 1f)
			{
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		}
		else
		{
			if (isTutorialOn)
			{
				ToggleTutorialObjects();
			}
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.texture = zoomButtonActiveGUI;
			for (float i2 = 18.2f; i2 > 10f; i2 -= 1f)
			{
				mainCamera.fieldOfView = i2;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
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
	/// Switches between normal speed and quarter speed. It keeps Time.timeScale, slowMoFactor,
	/// audio pitch, camera speed, the touch pad, the muzzle animation and the shell frame time
	/// consistent with each other.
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
	/// Switches unlimited ammo; turning it on also refills to 100.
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
			ammo = 100;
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
	/// Flips the thumbstick direction and saves it to PlayerPrefs, where Start reads it back on the
	/// next launch.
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

	public virtual void CheckAccessories()
	{
	}

	/// <summary>
	/// Replaces the settings items with the accessories panel. From then on, presses inside the
	/// settings menu go to the accessory handlers.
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
		knifeAttachedGUI.enabled = true;
	}

	public virtual void CheckSilencer()
	{
	}

	/// <summary>
	/// Toggles the silencer and shows or hides the knife object with it. Removing it at default
	/// zoom also hides the touch pad GUI and eases the camera home.
	/// </summary>
	public virtual void ToggleSilencer()
	{
		if (silenced)
		{
			silenced = false;
			cameraControlScript.silenced = false;
			audio.PlayOneShot(menuSound1);
			silencerAttachedGUI.texture = silencerDetachedTexture;
			knife.active = false;
			if (!zoomedIn && !zoomedOut)
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				StartCoroutine(ReturnCamera());
			}
			return;
		}
		silenced = true;
		cameraControlScript.silenced = true;
		audio.PlayOneShot(menuSound2);
		silencerAttachedGUI.texture = silencerAttachedTexture;
		knife.active = true;
		if (!zoomedIn && !zoomedOut)
		{
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
		}
	}

	public virtual void CheckKnife()
	{
	}

	/// <summary>
	/// Toggles the knife in the same way, reusing the silencer attached and detached textures for
	/// its button.
	/// </summary>
	public virtual void ToggleKnife()
	{
		if (knifeActive)
		{
			knifeActive = false;
			cameraControlScript.knifeActive = false;
			audio.PlayOneShot(menuSound1);
			knifeAttachedGUI.texture = silencerDetachedTexture;
			knife.active = false;
			if (!zoomedIn && !zoomedOut)
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				StartCoroutine(ReturnCamera());
			}
			return;
		}
		knifeActive = true;
		cameraControlScript.knifeActive = true;
		audio.PlayOneShot(menuSound2);
		knifeAttachedGUI.texture = silencerAttachedTexture;
		knife.active = true;
		if (!zoomedIn && !zoomedOut)
		{
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
		}
	}

	/// <summary>
	/// Moves the camera toward originalCameraPosition, without view offsets, over 31 steps about
	/// 0.016 real seconds apart.
	/// </summary>
	public virtual IEnumerator ReturnCamera()
	{
		for (int i = 1; i < 32; i++)
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25f);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
	}

	public virtual void CheckOtherSide()
	{
		if (otherSideGUI.guiTexture.HitTest(fingerPos))
		{
			if (!movingToOtherSide)
			{
				StartCoroutine(ToggleOtherSide());
			}
		}
	}

	/// <summary>
	/// Switches between the normal and the other side. Mid-way offsets are set first so Update
	/// lifts and pulls the camera back. After 0.25 real seconds it swaps the renderers for the
	/// facing side, moves the dirt emitter, rotates the camera to 180 or 0 degrees, re-places the
	/// tutorial markers and sets the final offset.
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
			gunFront.renderer.enabled = false;
			gunBack.renderer.enabled = true;
			slide.renderer.enabled = false;
			leftLegOtherSide.renderer.enabled = true;
			rightLegOtherSide.renderer.enabled = true;
			leftLeg.renderer.enabled = false;
			rightLeg.renderer.enabled = false;
			cover.renderer.enabled = false;
			coverOtherSide.renderer.enabled = true;
			ammoBox.renderer.enabled = false;
			ammoBoxOtherSide.renderer.enabled = true;
			float dirtZ = -0.23f;
			Vector3 dirtPosition = dirtParticles.transform.position;
			dirtPosition.z = dirtZ;
			dirtParticles.transform.position = dirtPosition;
			if (isTutorialOn)
			{
				TutorialStep(tutorialStep);
			}
			int cameraAngleY = 180;
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = cameraAngleY;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 3.35f;
			viewHeightJumpOffset = 0f;
		}
		else
		{
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunFront.renderer.enabled = true;
			gunBack.renderer.enabled = false;
			slide.renderer.enabled = true;
			leftLegOtherSide.renderer.enabled = false;
			rightLegOtherSide.renderer.enabled = false;
			leftLeg.renderer.enabled = true;
			rightLeg.renderer.enabled = true;
			cover.renderer.enabled = true;
			coverOtherSide.renderer.enabled = false;
			ammoBox.renderer.enabled = true;
			ammoBoxOtherSide.renderer.enabled = false;
			float dirtZ = -0.349f;
			Vector3 dirtPosition = dirtParticles.transform.position;
			dirtPosition.z = dirtZ;
			dirtParticles.transform.position = dirtPosition;
			if (isTutorialOn)
			{
				TutorialStep(tutorialStep);
			}
			int cameraAngleY = 0;
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = cameraAngleY;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 0f;
			viewHeightJumpOffset = 0f;
		}
		movingToOtherSide = false;
	}

	/// <summary>
	/// Opens settings from the settings button only when it is closed and nothing is busy.
	/// </summary>
	public virtual void CheckSettings()
	{
		if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
		{
			StartCoroutine(ToggleSettings());
		}
	}

	/// <summary>
	/// Opens or closes the settings menu and swaps which GUI items are enabled. isBusy stays set
	/// until the next frame, so a fire button checked later in the same press does not fire.
	/// Opening settings also switches the tutorial off.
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

	/// <summary>
	/// Closes settings on the close button, or on any press outside the settings panel other than
	/// the gun select button.
	/// </summary>
	public virtual void CheckCloseSettings()
	{
		if ((!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos)) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine(ToggleSettings());
		}
	}

	/// <summary>
	/// Switches the tutorial on or off when its button is hit.
	/// </summary>
	public virtual void CheckTutorial()
	{
		if (GUITutorialButton.guiTexture.HitTest(fingerPos))
		{
			ToggleTutorialObjects();
		}
	}

	/// <summary>
	/// Turning on leaves slow motion, zooms out if zoomed in, and removes the silencer when
	/// zoomedOut is set; it then shows the current step. Turning off hides the text and arrow and
	/// fades the slide and trigger markers.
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
					StartCoroutine(Zoom());
				}
			}
			else if (zoomedOut)
			{
				ToggleSilencer();
			}
			else if (zoomedIn)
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
			if (TutorialTrigger.enabled)
			{
				StartCoroutine(FadeOut(TutorialTrigger));
			}
			if (TutorialSlide.enabled)
			{
				StartCoroutine(FadeOut(TutorialSlide));
			}
		}
	}

	/// <summary>
	/// While the tutorial is on and at step 1, eases the arrow's x toward arrowDestination every
	/// 0.016 scaled seconds, at a rate divided by slowMoFactor.
	/// </summary>
	public virtual IEnumerator AnimateArrow()
	{
		TutorialArrow.enabled = true;
		Transform arrowTransform = TutorialArrow.transform;
		arrowAnimating = true;
		while (tutorialStep == 1 && isTutorialOn)
		{
			float arrowX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4f / slowMoFactor);
			arrowTransform.position = new Vector3(arrowX, arrowTransform.position.y, arrowTransform.position.z);
			yield return new WaitForSeconds(0.016f);
		}
		arrowAnimating = false;
	}

	/// <summary>
	/// Fire button press: marks the trigger held, takes the tap reference unless inside the re-tap
	/// window, and fires if the gun is not busy or already firing.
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
			GUIFireButton.texture = fireButtonActiveGUI;
			if (!isBusy && !isFiring)
			{
				FireFromButton();
			}
		}
	}

	/// <summary>
	/// Opens the short re-tap window after a release: 0.11 s at normal speed.
	/// </summary>
	public virtual IEnumerator AutoFireHold()
	{
		autoFireHold = true;
		if (isSlowMo)
		{
			Time.timeScale = 0.4f;
			yield return new WaitForSeconds(0.04f);
			Time.timeScale = 0.2f;
		}
		else
		{
			yield return new WaitForSeconds(0.11f);
		}
		autoFireHold = false;
	}

	/// <summary>
	/// Shared trigger pull for the fire button and shakes. It fires only when cocked and otherwise
	/// clicks, then triggerHold blocks further pulls for 0.2 s.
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
			if (unlimitedAmmo && needsBump)
			{
				chambered = false;
			}
			StartCoroutine(triggerHold());
		}
	}

	/// <summary>
	/// Re-checks fire 0.063 scaled seconds after each shot, about 16 shots per second, and only if
	/// no release has happened since the press.
	/// </summary>
	public virtual IEnumerator ConstantFireTimer()
	{
		yield return new WaitForSeconds(0.063f);
		if (triggerTapReference == currentTapReference)
		{
			CheckAutoFire();
		}
	}

	/// <summary>
	/// Continuous fire step. With ammo 1 the shot fires and ammo becomes 0. On the next tick ammo
	/// is 0, so the chambered round still fires and chambered is then cleared. The tick after that
	/// plays FireEmpty and drops the slide forward.
	/// </summary>
	public virtual void CheckAutoFire()
	{
		if (triggerHeldDown)
		{
			if (chambered)
			{
				FireGun();
				StartCoroutine(ConstantFireTimer());
				if (ammo == 0)
				{
					chambered = false;
				}
				if (ammo > 0)
				{
					if (!unlimitedAmmo)
					{
						ammo--;
					}
					UpdateClip();
				}
				if (unlimitedAmmo && needsBump)
				{
					chambered = false;
				}
				return;
			}
			gunBody.animation.Play("FireEmpty");
			audio.PlayOneShot(letGo);
			slideCalc = 0f;
			hammerSoundHasTriggered = false;
		}
	}

	/// <summary>
	/// Reload works only after the old box has fallen out of view.
	/// </summary>
	public virtual void CheckReloadButton()
	{
		if (GUIControlReload.guiTexture.HitTest(fingerPos) && !ammoOnscreen)
		{
			cameraControlScript.SetNavigate(false);
			StartCoroutine(Reload());
		}
	}

	/// <summary>
	/// Emits dirtLeft / 6 particles using integer division: 30 gives 5, 11 gives 1, and below 6
	/// gives 0. A negative budget is clamped to 0 before use.
	/// </summary>
	public virtual void ParticleEmit()
	{
		if (dirtLeft <= 0)
		{
			dirtLeft = 0;
		}
		particlesToEmit = dirtLeft / 6;
		dirtLeft--;
		dirtParticles.Emit(RuntimeServices.UnboxInt32(particlesToEmit));
	}

	/// <summary>
	/// If the lid is closed, it is opened and the reload waits 0.6 s. The gun is emptied and the box
	/// shown again only if nothing is firing, and the chain is then left needing feeding.
	/// </summary>
	public virtual IEnumerator Reload()
	{
		// Each reload restores the full dirt budget for the next burst.
		dirtLeft = 30;
		if (!lidOpen)
		{
			// isBusy blocks firing and dragging while the lid opens, and is cleared so the check
			// below can pass.
			isBusy = true;
			StartCoroutine(OpenLid());
			yield return new WaitForSeconds(0.6f);
			isBusy = false;
		}
		if (!isBusy && !isFiring)
		{
			ammo = 0;
			isBusy = true;
			gunBody.animation.Play("Reload");
			if (viewNormal)
			{
				ammoBox.renderer.enabled = true;
			}
			else
			{
				ammoBoxOtherSide.renderer.enabled = true;
			}
			ammoOnscreen = true;
			ammoAttached = true;
			clipIndicator.enabled = false;
			// Waits for the Reload animation before asking the user to feed the chain (tutorial
			// step 6).
			yield return new WaitForSeconds(1.2f);
			audio.PlayOneShot(ammoBoxAttach);
			ammoChainNeedsFeeding = true;
			ammoChainAttached = false;
			TutorialStep(6);
		}
		isBusy = false;
	}

	/// <summary>
	/// Refills to 100 and rewinds and plays the bump animation that matches whether the slide is
	/// locked back.
	/// </summary>
	public virtual IEnumerator Bump()
	{
		ammo = 100;
		UpdateClip();
		audio.PlayOneShot(reload3);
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
		yield return new WaitForSeconds(0.3f);
	}

	/// <summary>
	/// Marks the lid open at once so drag frames do not start it again. In slow motion it plays
	/// FastOpen with no wait. It then enables the ammo drag collider and moves the tutorial to step
	/// 4.
	/// </summary>
	public virtual IEnumerator OpenLid()
	{
		lidOpen = true;
		audio.PlayOneShot(reload1);
		if (!isSlowMo)
		{
			gunBody.animation.Rewind("Open");
			gunBody.animation.Play("Open");
			yield return new WaitForSeconds(0.2f);
		}
		else
		{
			gunBody.animation.Rewind("FastOpen");
			gunBody.animation.Play("FastOpen");
		}
		ammoControlCollider.active = true;
		TutorialStep(4);
	}

	/// <summary>
	/// Disables the ammo collider, plays the close animation (0.4 s, or 0.1 s for FastClose), then
	/// returns the tutorial to step 2 if cocked or step 1 if not.
	/// </summary>
	public virtual IEnumerator CloseLid()
	{
		lidClosing = true;
		lidOpen = false;
		ammoControlCollider.active = false;
		if (!isSlowMo)
		{
			gunBody.animation.Rewind("Close");
			gunBody.animation.Play("Close");
			yield return new WaitForSeconds(0.4f);
		}
		else
		{
			gunBody.animation.Rewind("FastClose");
			gunBody.animation.Play("FastClose");
			yield return new WaitForSeconds(0.1f);
		}
		audio.PlayOneShot(lidClose);
		if (hammerSoundHasTriggered)
		{
			TutorialStep(2);
		}
		else
		{
			TutorialStep(1);
		}
		lidClosing = false;
	}

	/// <summary>
	/// Swaps the fallen box for the chain and shows the clip indicator again.
	/// </summary>
	public virtual void GetNewAmmo()
	{
		audio.PlayOneShot(ammoBoxDrop);
		ammoBox.renderer.enabled = false;
		ammoBoxOtherSide.renderer.enabled = false;
		ammoChain.renderer.enabled = true;
		clipIndicator.enabled = true;
	}

	/// <summary>
	/// Raycasts up to 5 units from the press. A hit on TriggerControl acts like the fire button: it
	/// marks the trigger held, takes the tap reference, and fires when cocked or clicks when not.
	/// </summary>
	public virtual void CheckColliders()
	{
		Ray ray;
		if (!isFiring)
		{
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hitInfo = default(RaycastHit);
			if (Physics.Raycast(ray, out hitInfo, 5f) && hitInfo.collider.name == "TriggerControl")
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
					StartCoroutine(triggerHold());
				}
			}
		}
	}

	/// <summary>
	/// Fires one round. At ammo 0 it plays FireEmpty, clears chambered and drops the slide forward.
	/// With ammo left and the gun cocked it fires, schedules continuous fire and decrements ammo
	/// unless unlimited. For example, ammo 1 fires and leaves 0.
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
			StartCoroutine(ConstantFireTimer());
			if (ammo == 0)
			{
				chambered = false;
			}
			if (ammo > 0)
			{
				if (!unlimitedAmmo)
				{
					ammo--;
				}
				UpdateClip();
			}
		}
	}

	/// <summary>
	/// Runs one shot's effects. Callers decrement ammo afterwards, so AnimateBullets and the step 3
	/// check see the count before the shot.
	/// </summary>
	public virtual void FireGun()
	{
		ParticleEmit();
		if (isTutorialOn && !firstBulletFired)
		{
			firstBulletFired = false;
			StartCoroutine(FadeOut(TutorialTrigger));
		}
		if (ammo == 0)
		{
			TutorialStep(3);
		}
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		StartCoroutine(AnimateBullets());
		StartCoroutine(EjectShell());
		Flash();
	}

	/// <summary>
	/// Shows the belt for the pre-shot count. Above 9 it flickers two chain frames over about 0.106
	/// scaled seconds. At 9 it swaps to eight single rounds, and from 8 down to 1 it hides one
	/// round per shot. At 1 the chain is marked empty, and at 0 everything is hidden. The branches
	/// at 9 and below run before any yield, so they finish inside the call.
	/// </summary>
	public virtual IEnumerator AnimateBullets()
	{
		if (ammo > 9)
		{
			yield return new WaitForSeconds(0.04f * slowMoFactor);
			ammoChain.renderer.enabled = false;
			ammoChainFrame1.renderer.enabled = true;
			yield return new WaitForSeconds(0.033f * slowMoFactor);
			ammoChainFrame1.renderer.enabled = false;
			ammoChainFrame2.renderer.enabled = true;
			yield return new WaitForSeconds(0.033f * slowMoFactor);
			ammoChainFrame2.renderer.enabled = false;
			ammoChain.renderer.enabled = true;
			yield break;
		}
		if (ammo > 0)
		{
			int ammoCount = ammo;
			if (ammoCount == 9)
			{
				ammoChain.renderer.enabled = false;
				ammoChainFrame1.renderer.enabled = false;
				ammoChainFrame2.renderer.enabled = false;
				ammoChainLow8.renderer.enabled = true;
				ammoChainLow7.renderer.enabled = true;
				ammoChainLow6.renderer.enabled = true;
				ammoChainLow5.renderer.enabled = true;
				ammoChainLow4.renderer.enabled = true;
				ammoChainLow3.renderer.enabled = true;
				ammoChainLow2.renderer.enabled = true;
				ammoChainLow1.renderer.enabled = true;
				yield break;
			}
			if (ammoCount == 8)
			{
				ammoChain.renderer.enabled = false;
				ammoChainFrame1.renderer.enabled = false;
				ammoChainFrame2.renderer.enabled = false;
				ammoChainLow1.renderer.enabled = false;
				yield break;
			}
			switch (ammoCount)
			{
			case 7:
				ammoChainLow2.renderer.enabled = false;
				break;
			case 6:
				ammoChainLow3.renderer.enabled = false;
				break;
			case 5:
				ammoChainLow4.renderer.enabled = false;
				break;
			case 4:
				ammoChainLow5.renderer.enabled = false;
				break;
			case 3:
				ammoChainLow6.renderer.enabled = false;
				break;
			case 2:
				ammoChainLow7.renderer.enabled = false;
				break;
			case 1:
				ammoChainLow8.renderer.enabled = false;
				ammoChainLoaded = false;
				break;
			}
			yield break;
		}
		ammoChain.renderer.enabled = false;
		ammoChainFrame1.renderer.enabled = false;
		ammoChainFrame2.renderer.enabled = false;
		ammoChainLow8.renderer.enabled = false;
		ammoChainLow2.renderer.enabled = false;
		ammoChainLow3.renderer.enabled = false;
		ammoChainLow4.renderer.enabled = false;
		ammoChainLow5.renderer.enabled = false;
		ammoChainLow6.renderer.enabled = false;
		ammoChainLow7.renderer.enabled = false;
		ammoChainLoaded = false;
	}

	/// <summary>
	/// After 0.07 s, launches the next pooled shell. ejectShellReference starts at 1 and only
	/// changes by %= 8 then ++, so it stays within the eight cases.
	/// </summary>
	public virtual IEnumerator EjectShell()
	{
		yield return new WaitForSeconds(0.07f);
		GameObject ejectedShell = null;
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
		}
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		StartCoroutine(ShellSpinSlow(ejectedShell));
		float landingDelay = 0.6f + ejectShellReference / 10;
		ejectShellReference %= 8;
		ejectShellReference++;
		yield return new WaitForSeconds(landingDelay);
		// After the landing delay, plays the next shell-sound source in turn, wrapping at the
		// array length.
		shellSoundMaker[shellSoundEmitter].Stop();
		shellSoundMaker[shellSoundEmitter].Play();
		shellSoundEmitter++;
		if (shellSoundEmitter == shellSoundMaker.Length)
		{
			shellSoundEmitter = 0;
		}
	}

	/// <summary>
	/// Spins a shell by moving its texture offset over a sprite grid with x steps of 0.125 and y
	/// steps of 0.0625. Columns 1 to 7 are shown for rows 0 to 3, then again for rows 4 to 7,
	/// giving 56 frames each animationFrameTime long. For example i = 3 in the third row gives
	/// offset (0.375, -0.125).
	/// </summary>
	public virtual IEnumerator ShellSpinSlow(GameObject shell)
	{
		yield return new WaitForSeconds(0.02f);
		for (float i = 1f; i < 8f; i += 1f)
		{
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.0625f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.1875f));
			yield return new WaitForSeconds(animationFrameTime);
		}
		for (float i2 = 1f; i2 < 8f; i2 += 1f)
		{
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.25f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.3125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.375f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.4375f));
			yield return new WaitForSeconds(animationFrameTime);
		}
	}

	/// <summary>
	/// Uses the same grid but every second row, repeated twice: 2 × (7×2 + 7×2) = 56 frames, the
	/// same count as ShellSpinSlow but covering the rows twice as fast.
	/// </summary>
	public virtual IEnumerator ShellSpinFast(GameObject shell)
	{
		for (int j = 0; j < 2; j++)
		{
			for (float i = 1f; i < 8f; i += 1f)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0f));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
			for (float i2 = 1f; i2 < 8f; i2 += 1f)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.25f));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.375f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}

	public virtual void UpdateClip()
	{
	}

	/// <summary>
	/// Silenced shots play one sound and skip the flash. Otherwise the muzzle flash is activated
	/// with its animation restarted at index 0, and the next pooled shot source plays.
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
	/// Throws out a live round when the slide is racked with one chambered. It uses the bullet
	/// object at the shared ejectShellReference and randomly picks the slow or fast spin
	/// (Random.Range(0, 2) gives 0 or 1).
	/// </summary>
	public virtual IEnumerator EjectBullet()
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
		}
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		int spinChoice = UnityEngine.Random.Range(0, 2);
		if (spinChoice == 0)
		{
			StartCoroutine(ShellSpinSlow(ejectedShell));
		}
		else
		{
			StartCoroutine(ShellSpinFast(ejectedShell));
		}
		float landingDelay = 0.6f + ejectShellReference / 10;
		ejectShellReference %= 8;
		ejectShellReference++;
		yield return new WaitForSeconds(landingDelay);
		audio.PlayOneShot(shellFull);
	}

	/// <summary>
	/// Marks firing for 0.2 scaled seconds after a trigger pull.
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
	/// Handles a held press by raycasting up to 5 units and acting on the collider name: slide,
	/// legs, lid or ammo box. Nothing happens while busy or when nothing is hit.
	/// </summary>
	public virtual void SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hitInfo = default(RaycastHit);
		if (!Physics.Raycast(ray, out hitInfo, 5f) || isBusy)
		{
			return;
		}
		if (hitInfo.collider.name == "SlideControl" && !movingToOtherSide)
		{
			cameraControlScript.SetNavigate(false);
			if (!slideOffsetCalc)
			{
				slideOffset = hitInfo.point.x;
				slideOffsetCalc = true;
			}
			// For example, with the slide at rest x 0.05 and the finger 0.1 left of where it
			// started, slideCalc is -0.05. The slide is moved only while slideCalc is strictly
			// between -0.122 and rest; Update handles the end positions.
			slideCalc = slideReturnPosition + hitInfo.point.x - slideOffset;
			if (!(slideCalc <= -0.122f) && !(slideCalc >= slideReturnPosition))
			{
				float slideX = slideCalc;
				Vector3 slidePosition = slide.transform.position;
				slidePosition.x = slideX;
				slide.transform.position = slidePosition;
			}
			userSliding = true;
			gunBody.animation.wrapMode = WrapMode.Once;
		}
		// Legs go up when the finger moves more than 0.05 left of where the drag began, and down
		// when it moves more than 0.05 right. legsUp makes each direction act once.
		if (hitInfo.collider.name == "LegControl" && !movingToOtherSide)
		{
			if (!legControlTouched)
			{
				legControlTouched = true;
				lastTouchPosition = hitInfo.point.x;
			}
			currentTouchPosition = hitInfo.point.x;
			if (!(currentTouchPosition >= lastTouchPosition - 0.05f) && !legsUp && !isBusy)
			{
				legsUp = true;
				StartCoroutine(MoveLegsUp());
			}
			if (!(currentTouchPosition <= lastTouchPosition + 0.05f) && legsUp && !isBusy)
			{
				legsUp = false;
				MoveLegsDown();
			}
		}
		// Dragging up more than 0.05 opens the lid; dragging down or left more than 0.05 closes
		// it, unless a close is already running.
		if (hitInfo.collider.name == "LidControl")
		{
			if (!lidControlTouched)
			{
				lidControlOriginalPosition.x = hitInfo.point.x;
				lidControlOriginalPosition.y = hitInfo.point.y;
				lidControlTouched = true;
			}
			lidControlCurrentPosition.x = hitInfo.point.x;
			lidControlCurrentPosition.y = hitInfo.point.y;
			if (!(lidControlCurrentPosition.y <= lidControlOriginalPosition.y + 0.05f) && !lidOpen)
			{
				StartCoroutine(OpenLid());
			}
			if (!(lidControlCurrentPosition.y >= lidControlOriginalPosition.y - 0.05f) && lidOpen && !lidClosing)
			{
				StartCoroutine(CloseLid());
			}
			if (!(lidControlCurrentPosition.x >= lidControlOriginalPosition.x - 0.05f) && lidOpen && !lidClosing)
			{
				StartCoroutine(CloseLid());
			}
		}
		// The ammo box can be dragged only if this touch did not start on the lid.
		if (!(hitInfo.collider.name == "AmmoControl") || lidControlTouched)
		{
			return;
		}
		if (!ammoControlTouched)
		{
			ammoControlTouched = true;
			ammoControlOriginalPosition = hitInfo.point.y;
			// Turns off the gun colliders for the rest of the drag so the ray keeps reaching the
			// ammo control; release turns them back on.
			gunBodyColliders.SetActiveRecursively(false);
		}
		ammoControlCurrentPosition = hitInfo.point.y;
		ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10f;
		// Pulling an attached box moves it by the offset and moves the chain twice as far the
		// other way, or hides the loose rounds at 9 or fewer. For example, a finger move of 0.09
		// gives offset 0.9, which passes 0.8 and detaches the box with the gun emptied.
		if (ammoAttached)
		{
			if (!ammoChainNeedsFeeding)
			{
				if (!(ammoControlOffset <= 0f))
				{
					float ammoY = ammoCrateReturnPosition + ammoControlOffset;
					Vector3 ammoPosition = ammoTransform.localPosition;
					ammoPosition.y = ammoY;
					ammoTransform.localPosition = ammoPosition;
					if (ammo > 0)
					{
						if (ammo > 9)
						{
							if (!(ammoChainTransform.localPosition.y < ammoChainBoxPosition))
							{
								float chainY = ammoChainFeedPosition - ammoControlOffset * 2f;
								Vector3 chainPosition = ammoChainTransform.localPosition;
								chainPosition.y = chainY;
								ammoChainTransform.localPosition = chainPosition;
							}
							if (ammoChainLoaded)
							{
								ammoChainLoaded = false;
							}
						}
						else
						{
							ammoChainLow8.renderer.enabled = false;
							ammoChainLow7.renderer.enabled = false;
							ammoChainLow6.renderer.enabled = false;
							ammoChainLow5.renderer.enabled = false;
							ammoChainLow4.renderer.enabled = false;
							ammoChainLow3.renderer.enabled = false;
							ammoChainLow2.renderer.enabled = false;
							ammoChainLow1.renderer.enabled = false;
							if (ammoChainLoaded)
							{
								ammoChainLoaded = false;
							}
						}
					}
					if (!(ammoControlOffset <= 0.8f) && ammoAttached)
					{
						ammoAttached = false;
						chambered = false;
						ammo = 0;
						audio.PlayOneShot(ammoBoxAttach);
					}
				}
			}
			else
			{
				// While feeding, the chain follows the drag upward from its box position; rising
				// above 0.38 shows the chain's bottom part, and dropping back below 0.37 hides it.
				if (!(ammoControlOffset < 0f))
				{
					if (!(ammoControlOffset <= 0.1f) && ammoChainInBox)
					{
						ammoChainInBox = false;
					}
					float chainY = ammoChainBoxPosition + ammoControlOffset;
					Vector3 chainPosition = ammoChainTransform.localPosition;
					chainPosition.y = chainY;
					ammoChainTransform.localPosition = chainPosition;
					if (!(ammoChainBoxPosition + ammoControlOffset <= 0.38f) && !ammoChainLiftedAboveGun)
					{
						ammoChainLiftedAboveGun = true;
						ammoChainBottom.renderer.enabled = true;
					}
					if (!(ammoChainBoxPosition + ammoControlOffset >= 0.37f) && ammoChainLiftedAboveGun)
					{
						ammoChainLiftedAboveGun = false;
						ammoChainBottom.renderer.enabled = false;
					}
				}
			}
		}
		else if (ammoOnscreen)
		{
			float ammoY = ammoCrateReturnPosition + ammoControlOffset;
			Vector3 ammoPosition = ammoTransform.localPosition;
			ammoPosition.y = ammoY;
			ammoTransform.localPosition = ammoPosition;
		}
	}

	/// <summary>
	/// Plays the legs-back animation, or its slow-motion variant, and the leg sound after 0.12 s
	/// (0.03 s in slow motion).
	/// </summary>
	public virtual IEnumerator MoveLegsUp()
	{
		if (!isSlowMo)
		{
			gunBody.animation.Play("LegsBack");
			yield return new WaitForSeconds(0.12f);
		}
		else
		{
			gunBody.animation.Play("LegsBackSM");
			yield return new WaitForSeconds(0.03f);
		}
		audio.PlayOneShot(legs);
	}

	/// <summary>
	/// Plays the leg sound at once with the forward animation or its slow-motion variant.
	/// </summary>
	public virtual void MoveLegsDown()
	{
		audio.PlayOneShot(legs);
		if (!isSlowMo)
		{
			gunBody.animation.Play("LegsForward");
		}
		else
		{
			gunBody.animation.Play("LegsForwardSM");
		}
	}

	/// <summary>
	/// Stores the step and shows its text. Callers use 1 after the slide is let forward with ammo,
	/// 2 when cocked, 3 when out of ammo, 4 when the lid opens, 5 when the box falls away, 6 after
	/// a reload and 7 when the chain is seated. Step 1 places the slide marker and arrow for the
	/// shown side, mirroring the arrow with a negative x scale on the other side. Step 2 places the
	/// trigger marker. Steps 3 to 7 fade all markers, and steps 4 to 7 do so even with the tutorial
	/// off. Any other value only stores the step.
	/// </summary>
	public virtual void TutorialStep(int newStep)
	{
		tutorialStep = newStep;
		int step = tutorialStep;
		if (step != 1)
		{
			if (step == 2)
			{
				tutorialText.texture = tutorialStep2;
				if (viewNormal)
				{
					TutorialTrigger.transform.position = new Vector3(0.343f, 0.475f, 0f);
				}
				else
				{
					TutorialTrigger.transform.position = new Vector3(0.654f, 0.475f, 0f);
				}
				if (isTutorialOn)
				{
					if (!TutorialTrigger.enabled)
					{
						StartCoroutine(FadeIn(TutorialTrigger));
					}
					if (TutorialArrow.enabled)
					{
						StartCoroutine(FadeOut(TutorialArrow));
					}
					if (TutorialSlide.enabled)
					{
						StartCoroutine(FadeOut(TutorialSlide));
					}
				}
				return;
			}
			if (step == 3)
			{
				tutorialText.texture = tutorialStep3;
				if (isTutorialOn)
				{
					if (TutorialArrow.enabled)
					{
						StartCoroutine(FadeOut(TutorialArrow));
					}
					if (TutorialSlide.enabled)
					{
						StartCoroutine(FadeOut(TutorialSlide));
					}
					if (TutorialTrigger.enabled)
					{
						StartCoroutine(FadeOut(TutorialTrigger));
					}
				}
				return;
			}
			if (step == 4)
			{
				tutorialText.texture = tutorialStep4;
				if (TutorialArrow.enabled)
				{
					StartCoroutine(FadeOut(TutorialArrow));
				}
				if (TutorialSlide.enabled)
				{
					StartCoroutine(FadeOut(TutorialSlide));
				}
				if (TutorialTrigger.enabled)
				{
					StartCoroutine(FadeOut(TutorialTrigger));
				}
				return;
			}
			if (step == 5)
			{
				tutorialText.texture = tutorialStep5;
				if (TutorialArrow.enabled)
				{
					StartCoroutine(FadeOut(TutorialArrow));
				}
				if (TutorialSlide.enabled)
				{
					StartCoroutine(FadeOut(TutorialSlide));
				}
				if (TutorialTrigger.enabled)
				{
					StartCoroutine(FadeOut(TutorialTrigger));
				}
				return;
			}
			if (step == 6)
			{
				tutorialText.texture = tutorialStep6;
				if (TutorialArrow.enabled)
				{
					StartCoroutine(FadeOut(TutorialArrow));
				}
				if (TutorialSlide.enabled)
				{
					StartCoroutine(FadeOut(TutorialSlide));
				}
				if (TutorialTrigger.enabled)
				{
					StartCoroutine(FadeOut(TutorialTrigger));
				}
				return;
			}
			if (step != 7)
			{
				return;
			}
			tutorialText.texture = tutorialStep7;
			if (TutorialArrow.enabled)
			{
				StartCoroutine(FadeOut(TutorialArrow));
			}
			if (TutorialSlide.enabled)
			{
				StartCoroutine(FadeOut(TutorialSlide));
			}
			if (TutorialTrigger.enabled)
			{
				StartCoroutine(FadeOut(TutorialTrigger));
			}
		}
		else
		{
			tutorialText.texture = tutorialStep1;
			if (viewNormal)
			{
				TutorialSlide.transform.position = new Vector3(0.403f, 0.566f, 0f);
				TutorialArrow.transform.position = new Vector3(0.354f, 0.552f, 0f);
				float xScale = 0.0652f;
				Vector3 scale = TutorialArrow.transform.localScale;
				scale.x = xScale;
				TutorialArrow.transform.localScale = scale;
				arrowDestination = 0.13f;
			}
			else
			{
				TutorialSlide.transform.position = new Vector3(0.639f, 0.566f, 0f);
				TutorialArrow.transform.position = new Vector3(0.656f, 0.552f, 0f);
				float xScale = -0.0652f;
				Vector3 scale = TutorialArrow.transform.localScale;
				scale.x = xScale;
				TutorialArrow.transform.localScale = scale;
				arrowDestination = 0.8f;
			}
			if (isTutorialOn)
			{
				if (!TutorialSlide.enabled)
				{
					StartCoroutine(FadeIn(TutorialSlide));
				}
				if (!TutorialArrow.enabled)
				{
					StartCoroutine(FadeIn(TutorialArrow));
				}
				if (!arrowAnimating)
				{
					StartCoroutine(AnimateArrow());
				}
				if (TutorialTrigger.enabled)
				{
					StartCoroutine(FadeOut(TutorialTrigger));
				}
			}
		}
	}

	/// <summary>
	/// Shows a GUI element and raises its alpha from 0 by 0.025 per frame, about 20 frames, ending
	/// at 0.5.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn)
	{
		Color startColor = fadeIn.color;
		startColor.a = 0f;
		fadeIn.color = startColor;
		fadeIn.enabled = true;
		for (float i = 0f; i < 0.5f; i += 0.025f)
		{
			fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, i);
			yield return null;
		}
		fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, 0.5f);
	}

	/// <summary>
	/// Lowers alpha from 0.5 by 0.025 per frame, disables the element, then restores alpha 0.5 so a
	/// later enable shows it at that level.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut)
	{
		for (float i = 0.5f; i > 0f; i -= 0.025f)
		{
			fadeOut.color = new Color(fadeOut.color.r, fadeOut.color.g, fadeOut.color.b, i);
			yield return null;
		}
		fadeOut.enabled = false;
		fadeOut.color = new Color(fadeOut.color.r, fadeOut.color.g, fadeOut.color.b, 0.5f);
	}

	/// <summary>
	/// Looks up the camera control and muzzle animation components and hides the muzzle flash until
	/// the first shot.
	/// </summary>
	public virtual void Main()
	{
		cameraControlScript = mainCamera.GetComponent(typeof(M240CameraControl)) as M240CameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
