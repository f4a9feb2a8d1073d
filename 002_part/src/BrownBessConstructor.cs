/*
 * Runs an interactive flintlock musket in Unity. Awake finds the GUI texture objects and loads the
 * menu textures. Each frame, Update reads the mouse or touch, hit-tests GUI buttons at the press
 * point, and raycasts into the scene so the player can drag the hammer, the powder flask and the
 * loading rod. Firing needs isHammered and isFrizzened both set, plus isChambered or
 * unlimitedAmmo; FireGun then clears all three, so the StartReload, flask-drop, rod-slide and
 * FinishReload sequence must run before the next shot. Many coroutines treat isBusy, isFiring,
 * zooming and movingToOtherSide as locks against overlapping animations, and slow motion changes
 * Time.timeScale and slowMoFactor together.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class BrownBessConstructor : MonoBehaviour
{
	public bool recursive = false;
	/// <summary>
	/// Start sets this from two PlayerPrefs integer flags; it is true when either flag equals 1.
	/// </summary>
	public bool hasBaseWeaponPack;
	public GameObject gunBody;
	public GameObject hammer;
	public GameObject frizzen;
	public GameObject trigger;
	public GameObject silencer;
	public GameObject unloadParent;
	public GameObject rod;
	public GameObject flask;
	public GameObject flask2;
	public GameObject gunBack;
	public GameObject reloadAll;
	public GameObject newMuzzleFlash;
	public GameObject reloadControlCollider;
	public GameObject ReloadAllGUI;
	public GameObject clipFull;
	public GameObject clipEmpty;
	public ParticleEmitter smallChamberSmoke;
	public ParticleEmitter smallChamberSmokeOS;
	public ParticleEmitter smallChamberSpark;
	public ParticleEmitter smallChamberSparkOS;
	public ParticleEmitter chamberSmoke;
	public ParticleEmitter chamberSmokeOS;
	public ParticleEmitter flaskPowder;
	/// <summary>
	/// True while a load sits in the barrel. FireGun clears it, and the rod-slide step in
	/// SlideTouch sets it again. Firing needs it unless unlimitedAmmo is on.
	/// </summary>
	public bool isChambered = true;
	/// <summary>
	/// Set by StartReload and cleared when the rod is pushed home or FinishReload runs. It gates
	/// flask and rod dragging in SlideTouch, and it decides whether a dropped flask comes back
	/// through GetNewFlask.
	/// </summary>
	public bool isReloading;
	public bool isReloadable;
	/// <summary>
	/// Set once the flask is dropped into the muzzle window. The rod-slide step consumes it, and
	/// FinishReload uses it to retract a rod left out.
	/// </summary>
	public bool isSlideable;
	/// <summary>
	/// isTilted marks the reload pose. isTilting stays true while the tilt animations play, so
	/// CheckReloadButton ignores presses during them.
	/// </summary>
	public bool isTilted;
	public bool isTilting;
	public bool rodTouched;
	public float rodCalc;
	public float rodOffset;
	public float slideCalc;
	public float slideOffset;
	public bool slideTouched;
	public bool slideOnScreen;
	public BoxCollider slideControl;
	public Transform slideTransform;
	public Vector3 slideReturnPosition;
	public float slideControlOriginalPosition;
	public float slideControlOriginalPositionX;
	public float slideControlCurrentPosition;
	public float slideControlCurrentPositonX;
	public float slideRotVar;
	public BoxCollider flaskControl;
	public Transform flaskTransform;
	public float flaskCalc;
	public float flaskOffset;
	public float flaskControlOriginalPosition;
	public float flaskControlOriginalPositionX;
	public float flaskControlCurrentPositon;
	public float flaskControlCurrentPositionX;
	public Vector3 flaskReturnPosition;
	public bool flaskOnScreen;
	/// <summary>
	/// flaskTouched holds only while the finger is on the flask. flaskTouchedOnce survives release,
	/// so Update keeps the flask falling after the first drag.
	/// </summary>
	public bool flaskTouched;
	public bool flaskTouchedOnce;
	public Vector3 flaskReturnRotation;
	public bool hammerTouched;
	public bool slidingHammer;
	/// <summary>
	/// Both hammer and frizzen must be cocked before a trigger press or fire button can fire.
	/// </summary>
	public bool isHammered;
	public bool isFrizzened;
	public float hammerCalc;
	public float hammerOffset;
	/// <summary>
	/// Cleared by the first hammer action of a press and reset on release, which allows one hammer
	/// or frizzen action per press.
	/// </summary>
	public bool hammerCanSlide = true;
	public Camera mainCamera;
	/// <summary>
	/// The first mouse release only sets this flag. Until then, presses, holds and the Escape and
	/// Menu keys do nothing.
	/// </summary>
	public bool firstTouch;
	/// <summary>
	/// Screen point of the latest press. All GUI HitTest checks read it, so they test where the
	/// touch began, not where it is now.
	/// </summary>
	private Vector3 fingerPos;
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
	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	public Texture2D tutorialStep5;
	public Texture2D tutorialStep6;
	public GUITexture TutorialArrow;
	public GUITexture TutorialHammer;
	public GUITexture TutorialTrigger;
	public GUITexture TutorialChamber;
	public Texture2D slideHammer;
	public Texture2D slideHammerReverse;
	/// <summary>
	/// Selects one of the six tutorial text textures and marker layouts in TutorialStep; values
	/// outside 1 to 6 change nothing there.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public bool arrowAnimating;
	public float arrowDestination;
	public bool firstBulletFired;
	public bool skipOne;
	public GameObject silencerAttachedGUI;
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
	public AudioClip flintlockSpark;
	public AudioClip hammerCock;
	public AudioClip frizzenCock;
	public AudioClip loadBullet;
	public AudioClip rodSliding;
	public AudioClip loadingRod;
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
	public bool reloading;
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	public bool isSwiping;
	public bool isFiring;
	public bool isBusy;
	public bool userSliding;
	public bool triggerSliding;
	public bool flaskNeedsGuiding;
	public bool flaskJustLoaded;
	public bool flaskControlTouched;
	/// <summary>
	/// Distance the released flask falls in the current frame. Update adds fallingIncrement to it
	/// every frame before moving the flask. Starting from 0 after GetNewFlask, the tenth frame
	/// drops 0.011 units and the flask has fallen 0.0011 × 55 = 0.0605 units in total.
	/// </summary>
	public float flaskAcceleration = 0.1815f;
	public float fallingIncrement = 0.0011f;
	public bool levering;
	public float reloadCounter;
	public bool gotNewFlask;
	/// <summary>
	/// Per-slot powder flags, set to true by CheckReloadAll as each slot is filled.
	/// </summary>
	public bool powderLoaded = true;
	public bool powderLoaded1 = true;
	public bool powderLoaded2 = true;
	public bool powderLoaded3 = true;
	public bool powderLoaded4 = true;
	public bool powderLoaded5 = true;
	public bool powderLoaded6 = true;
	public GameObject otherColliders;
	public bool leverLoad1 = true;
	public bool leverLoad2 = true;
	public bool leverLoad3 = true;
	public bool leverLoad4 = true;
	public bool leverLoad5 = true;
	public bool leverLoad6 = true;
	public bool leverTouched;
	public float leverCalc;
	public float leverOffset;
	public float leverReturnPosition;
	/// <summary>
	/// Set on slide release when a round is fed. It stays false when ammo is 0 at that moment.
	/// </summary>
	public bool chambered = true;
	public bool unlimitedAmmo;
	public bool regularThumbstick;
	public bool triggerPulledBack;
	public bool silenced;
	public bool slideHold;
	public bool userSpinning;
	public bool isCocked;
	public bool unloadingShells;
	public bool slidingBullets;
	public bool slidingTrigger;
	public bool movingToOtherSide;
	public bool canSpin;
	public bool chamberSlideSpinning;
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
	/// Chamber-slot flags. CheckReloadAll counts the false ones to decide how many loads to add,
	/// and AnimateShell sets one back to true per load.
	/// </summary>
	public bool position1;
	public bool position2;
	public bool position3;
	public bool position4;
	public bool position5;
	public bool position6;
	public bool viewNormal = true;
	public float viewDifferentOffset;
	public float viewHeightJumpOffset;
	/// <summary>
	/// Loads left, shown by UpdateClip for 0 to 6. Bump and unlimited mode set it to 7, a value
	/// UpdateClip has no texture case for, so the indicator keeps its last texture.
	/// </summary>
	public int ammo = 6;
	public int shellsInChamber = 6;
	public int spentShellsInChamber;
	public int zoomDirection;
	public int zoomPivot;
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	/// <summary>
	/// 1 at normal speed and 0.25 in slow motion, matching Time.timeScale except during
	/// CheckReloadAll's temporary changes. WaitForSeconds counts scaled time, so a wait of 0.016 ×
	/// 0.25 = 0.004 game seconds still lasts about 0.016 real seconds, and animation steps keep
	/// their real-time pace.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration;
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	public float lastTime;
	public float topLockOffset;
	/// <summary>
	/// Delay between sprite frames in ShellSpin and BulletSpin. SlowMo sets it to 0.020 or 0.008.
	/// </summary>
	public float animationFrameTime = 0.016f;
	public int chamberPosition = 6;
	public Vector2 originalSlideTouch;
	public Vector3 lastSlideTouch;
	public float spinTouch;
	public Vector3 originalCameraPosition;
	public BrownBessCameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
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
	/// X gap between load1 and load2, measured in Start. The release code subtracts multiples of it
	/// from reloadReturnPosition to lay out load2 to load6 in a row.
	/// </summary>
	public float distanceBetweenBullets;
	public int bulletsToMove;
	public bool chamberOut;
	/// <summary>
	/// When one of these is set, a mouse release snaps the matching load object back to its place
	/// in the row.
	/// </summary>
	public bool load1Ready;
	public bool load2Ready;
	public bool load3Ready;
	public bool load4Ready;
	public bool load5Ready;
	public bool load6Ready;
	public bool halfSpun;
	public Vector3 reloadColliderPosition;
	public virtual void OnApplicationPause(bool paused)
	{
		// paused is compared with true: pausing ends the session, and resuming starts a new one.
		bool pausedState = true;
		if (paused == pausedState)
		{
			// Sets the continue-session window to 120000 ms (two minutes) before ending the
			// session.
			FlurryAndroid.setContinueSessionMillis(120000L);
			FlurryAndroid.onEndSession();
		}
		else
		{
			// Starts a session again with the configured key on resume.
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
		}
	}

	public virtual void Awake()
	{
		// These paths overwrite any inspector values. A missing path returns null, and Start
		// dereferences several of these objects without a check.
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
		GameObject accessoriesTabGUI = GameObject.Find("GUIControl/GUIControl-AccessoriesTab");
		GameObject settingsTabGUI = GameObject.Find("GUIControl/GUIControl-SettingsTab");
		// Resources.Load looks under a Resources folder; a missing asset leaves the field null,
		// and the button then shows no texture.
		settingsButtonActiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-SettingsActive");
		settingsButtonInactiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-SettingsInactive");
		fireButtonActiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-FireActive");
		fireButtonInactiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-FireInactive");
		zoomButtonActiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-ZoomActive");
		zoomButtonInactiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-ZoomInactive");
		tutorialButtonActiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-TutorialActive");
		tutorialButtonInactiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-TutorialInactive");
		slowMo2DTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-MotionSlow");
		fastMo2DTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-MotionNormal");
		unlimitedAmmoTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-AmmoUnlimited");
		limitedAmmoTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-AmmoLimited");
		regularControlTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-ThumbstickRegular");
		invertedControlTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-ThumbstickInverted");
	}

	public virtual void Start()
	{
		// Locks the screen to landscape, the layout the hard-coded GUI and tutorial marker
		// positions are placed for.
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		// GetInt returns 0 for a missing key, so on a first run both flags read as not set.
		if (PlayerPrefs.GetInt("testbaseweaponpack") == 1 || PlayerPrefs.GetInt("paidVersion") == 1)
		{
			hasBaseWeaponPack = true;
		}
		else
		{
			hasBaseWeaponPack = false;
		}

		// Base point for the camera lerps in Update, Zoom, SilencerZoom and ReturnCamera; every
		// view offset is added to it.
		originalCameraPosition = mainCamera.transform.position;
		// Parents the rod's drag collider to the rod so it moves with the rod animation.
		slideControl.transform.parent = rod.transform;
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		ammo = 6;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// Must run before any release resets the trigger, because that reset reads
		// triggerReturnPosition.
		cacheReturnPosition();
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		// GetFloat returns 0 when the key is absent. Any value other than -1, including 0 on a
		// first run, selects the regular direction.
		float thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		if (thumbstickDirection == -1.0f)
		{
			cameraControlScript.thumbstickDirection = -1.0f;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
			regularThumbstick = false;
		}
		else
		{
			cameraControlScript.thumbstickDirection = 1.0f;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
			regularThumbstick = true;
		}

		animationFrameTime = 0.016f;
		slowMoFactor = 1;
		chambered = true;
		// Row anchor for the load objects. With load1 at x 0.5 and load2 at x 0.4,
		// distanceBetweenBullets is 0.1, and a released load4 returns to x 0.5 − 3 × 0.1 = 0.2.
		reloadReturnPosition = load1.transform.position;
		distanceBetweenBullets = load1.transform.position.x - load2.transform.position.x;
		// All six slots start full, matching ammo = 6.
		position1 = true;
		position2 = true;
		position3 = true;
		position4 = true;
		position5 = true;
		position6 = true;
		// Time.timeScale carries over between scenes, so resetting it here starts this scene at
		// normal speed.
		Time.timeScale = 1;
		slowMoFactor = 1;
		// Saved so Zoom can raise the reload collider while zoomed in and put it back afterwards.
		reloadColliderPosition = reloadControlCollider.transform.position;
	}

	public virtual void AnimationTest()
	{
	}

	public virtual IEnumerator AnimateShell(GameObject shell, int shellRef)
	{
		// A zero-second wait still holds the coroutine until a later frame, so the shell starts
		// animating after its caller continues.
		yield return new WaitForSeconds(0);
		// Steps the texture offset through 32 columns of 1/32 = 0.03125 each, from 0 to 0.96875.
		float k = 0;
		while (k < 32)
		{
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(k * 0.03125f, 0));
			// Scaled by slowMoFactor, so each step lasts about 0.016 real seconds in either speed
			// mode.
			yield return new WaitForSeconds(0.016f * slowMoFactor);
			k = k + 1;
		}

		// After the animation, the clip indicator, ammo and shellsInChamber are set to the shell's
		// number, and that load object is hidden.
		int shellNumber = shellRef;
		// Marks the lowest false flag among position1 to positionN, and positionN itself only when
		// the lower ones are already true. For shellRef 3 with position1 true and position2 false,
		// position2 becomes true and position3 is untouched.
		if (shellNumber == 1)
		{
			clipIndicator.guiTexture.texture = ammo1;
			load1.active = false;
			ammo = 1;
			shellsInChamber = 1;
			position1 = true;
		}
		else if (shellNumber == 2)
		{
			clipIndicator.guiTexture.texture = ammo2;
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
			clipIndicator.guiTexture.texture = ammo3;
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
			clipIndicator.guiTexture.texture = ammo4;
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
			clipIndicator.guiTexture.texture = ammo5;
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
			clipIndicator.guiTexture.texture = ammo6;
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
								position6 = true;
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

	public virtual void cacheReturnPosition()
	{
		// The trigger's x comes from the scene. The slide and flask origins are fixed local
		// coordinates, and SlideTouch adds drag offsets to them.
		triggerReturnPosition = trigger.transform.localPosition.x;
		slideReturnPosition = new Vector3(-8.021f, -1.144f, -0.165f);
		flaskReturnPosition = new Vector3(-3.309f, 0.3704f, -0.8f);
		flaskReturnRotation = new Vector3(90, -90, 0);
	}

	/// <summary>
	/// Shake-to-fire. A low-pass filter with factor 0.1 tracks gravity, and the deviation from it
	/// is the shake. Each axis filter is fed back into itself, and each delta subtracts the filter
	/// of its own axis.
	/// </summary>
	public virtual void FixedUpdate()
	{
		// Worked case: at rest with a filter value of 0, a sudden x reading of 3 moves the filter
		// to 0.3 and gives a delta of 2.7, which passes the 2.2 threshold.
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * (1.0f - 0.1f);
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * (1.0f - 0.1f);
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * (1.0f - 0.1f);
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		float shakeAcceleration = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
		// 0.5 s cooldown. lastTime is updated even when the gun is busy, so a shake during an
		// animation also starts the cooldown.
		if (shakeAcceleration >= 2.2f && Time.time > lastTime + 0.5f)
		{
			// FireFromButton handles the uncocked and unloaded cases with a click or a pan spark,
			// so a shake does not fire when the gun is not ready.
			if (!isFiring && !isBusy)
			{
				StartCoroutine(FireFromButton());
			}

			lastTime = Time.time;
		}
	}

	public virtual void Update()
	{
		// Constant compared with userSliding below.
		bool slidingState = true;
		// Eases the camera toward the current side-view offset whenever it is not zoomed in.
		// Time.deltaTime is scaled, so dividing by slowMoFactor keeps the easing rate in real
		// time: at 60 fps, 0.0167 × 25 ≈ 0.42 of the gap per frame, and in slow motion 0.0042 × 25
		// / 0.25 gives the same 0.42.
		if (!zoomedIn && mainCamera.transform.position != originalCameraPosition + new Vector3(0, 0, viewDifferentOffset))
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
		}

		// Escape is the Android back key. Time.timeScale is reset before leaving because it
		// persists into the next scene, and the target scene name is stored in PlayerPrefs under
		// LoadLevel before the Loading scene is loaded.
		if (Input.GetKeyUp(KeyCode.Escape) && firstTouch)
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}

		if (Input.GetKeyUp(KeyCode.Menu) && firstTouch)
		{
			audio.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
		}

		// Once released after a drag, the flask falls faster each frame. Falling below y = -2.2
		// counts as a drop.
		if (flaskOnScreen)
		{
			if (!flaskTouched && flaskTouchedOnce)
			{
				flaskAcceleration = flaskAcceleration + fallingIncrement;
				float flaskPositionY = flaskTransform.position.y - flaskAcceleration;
				Vector3 flaskPosition = flaskTransform.position;
				flaskPosition.y = flaskPositionY;
				flaskTransform.position = flaskPosition;
			}

			if (flaskTransform.position.y < -2.2f)
			{
				// Clearing gotNewFlask makes GetNewFlask replay the appear animation for the
				// replacement flask.
				gotNewFlask = false;
				audio.PlayOneShot(letGo);
				flaskOnScreen = false;
				if (isReloading)
				{
					StartCoroutine(GetNewFlask());
				}

				flaskTouchedOnce = false;
			}
		}

		// A press is routed by menu state: gameplay checks, accessories-panel checks, or
		// settings-panel checks. Each check hit-tests fingerPos by itself, so one press can
		// trigger more than one if the button areas overlap.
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
				StartCoroutine(CheckReloadAll());
				StartCoroutine(CheckColliders());
			}
			else if (isAccessoriesMenu)
			{
				CheckSilencer();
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

		// Release ends all drags: it clears the touch flags, returns navigation to the camera, and
		// restores the collider sizes that SlideTouch enlarges while dragging.
		if (Input.GetMouseButtonUp(0))
		{
			if (firstTouch)
			{
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				cameraControlScript.SetNavigate(true);
				userSpinning = false;
				leverTouched = false;
				flaskTouched = false;
				slideTouched = false;
				rodTouched = false;
				levering = false;
				hammerCanSlide = true;
				hammerTouched = false;
				slideControl.size = new Vector3(0.352f, 0.069f, 0.05f);
				flaskControl.size = new Vector3(0.25f, 0.13f, 0.05f);
				if (!isSettingsMenu)
				{
					if (userSliding == slidingState)
					{
						// Release volume comes from how far the slide was pulled: -slideCalc is
						// clamped to 0–0.08, then divided by 0.08. A slideCalc of -0.04 plays at
						// 0.5; any positive value plays silently.
						float letGoVolume = -slideCalc;
						letGoVolume = Mathf.Clamp(letGoVolume, 0, 0.08f);
						letGoVolume /= 0.08f;
						userSliding = false;
						audio.PlayOneShot(letGo, letGoVolume);
						topLock = false;
						topLockOffset = 0;
						// A round is fed only if the pull went far enough to trigger the hammer
						// sound: ammo is decremented, and UpdateClip may refill it in unlimited
						// mode.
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
							}
						}

						hammerSoundHasTriggered = false;
						slideOffsetCalc = false;
						originalSlideTouch = Vector2.zero;
					}

					if (slidingTrigger)
					{
						triggerOffsetCalc = false;
						triggerPulledBack = false;
						// Snaps the trigger back to the x captured in cacheReturnPosition.
						float returnX = this.triggerReturnPosition;
						Vector3 triggerPosition = trigger.transform.localPosition;
						triggerPosition.x = returnX;
						trigger.transform.localPosition = triggerPosition;
						slidingTrigger = false;
					}

					reloadOffsetCalc = false;
					// Clears slidingBullets after one second, or two real seconds in slow motion.
					StartCoroutine(ReloadHold());
					spinPositionTouched = false;
					if (load1Ready)
					{
						load1.transform.position = reloadReturnPosition;
					}

					if (load2Ready)
					{
						load2.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets, 0, 0);
					}

					if (load3Ready)
					{
						load3.transform.position = reloadReturnPosition - new Vector3(2 * distanceBetweenBullets, 0, 0);
					}

					if (load4Ready)
					{
						load4.transform.position = reloadReturnPosition - new Vector3(3 * distanceBetweenBullets, 0, 0);
					}

					if (load5Ready)
					{
						load5.transform.position = reloadReturnPosition - new Vector3(4 * distanceBetweenBullets, 0, 0);
					}

					if (load6Ready)
					{
						load6.transform.position = reloadReturnPosition - new Vector3(5 * distanceBetweenBullets, 0, 0);
					}
				}
			}
			else
			{
				firstTouch = true;
			}
		}

		// A new SlideTouch coroutine starts on every held frame. The guards inside it
		// (hammerCanSlide, slidingHammer, isSlideable, the touched flags) keep one drag from
		// repeating its action across these overlapping runs.
		if (Input.GetMouseButton(0))
		{
			if (firstTouch)
			{
				mouseX = (int)Input.mousePosition.x;
				mouseY = (int)Input.mousePosition.y;
				if (!isSettingsMenu)
				{
					StartCoroutine(SlideTouch());
				}
			}
		}
	}

	public virtual void CheckBackToGunSelection()
	{
		// Works like the Escape key path in Update: it resets the time scale, stores the target
		// scene under LoadLevel and loads the Loading scene.
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}

	public virtual void CheckZoom()
	{
		// The zooming flag blocks a second Zoom until the current field-of-view animation ends.
		// Navigation is turned off for this touch, and Update's release turns it back on.
		if (GUIZoomButton.guiTexture.HitTest(fingerPos))
		{
			if (!zooming)
			{
				StartCoroutine(Zoom());
				cameraControlScript.SetNavigate(false);
			}
		}
	}

	public virtual IEnumerator Zoom()
	{
		// Three view states: zoomedOut is the wide silencer view, zoomedIn is the close view, and
		// neither means the normal view. The wide and close views return to normal here, except a
		// silenced close view, which goes to wide.
		if (zoomedOut)
		{
			zooming = true;
			zoomedOut = false;
			cameraControlScript.zoomedOut = false;
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			if (silenced)
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			}

			// Runs 27.75, 26.75 … 19.75 (nine frames), then snaps to the normal 18.25.
			float fieldOfView = 27.75f;
			while (fieldOfView > 19)
			{
				mainCamera.fieldOfView = fieldOfView;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25 / slowMoFactor);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				fieldOfView--;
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
				cameraControlScript.zoomedIn = false;
				cameraControlScript.zoomedOut = true;
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				// Runs 9, 10 … 26 (eighteen frames), then settles on the wide 27.75 while the
				// camera eases 0.23 to the side.
				float fieldOfView = 9;
				while (fieldOfView < 27)
				{
					mainCamera.fieldOfView = fieldOfView;
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, 0, 0), Time.deltaTime * 25 / slowMoFactor);
					yield return new WaitForSeconds(0.016f * slowMoFactor);
					fieldOfView++;
				}

				mainCamera.fieldOfView = 27.75f;
				zooming = false;
				GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			}
			else
			{
				zooming = true;
				zoomedIn = false;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				// Runs 9 … 17 (nine frames), then snaps to 18.25. This branch moves the camera
				// only through Update's lerp.
				float fieldOfView = 9;
				while (fieldOfView < 18)
				{
					mainCamera.fieldOfView = fieldOfView;
					yield return new WaitForSeconds(0.016f * slowMoFactor);
					fieldOfView++;
				}

				mainCamera.fieldOfView = 18.25f;
				GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
				// Puts the reload collider back at the position saved in Start, undoing the
				// zoom-in lift.
				reloadControlCollider.transform.position = reloadColliderPosition;
				zooming = false;
			}
		}
		else
		{
			// Opening the close view turns the tutorial off, since ToggleTutorialObjects turns it
			// off when it is on.
			if (isTutorialOn)
			{
				ToggleTutorialObjects();
			}

			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
			// Runs 18.2, 17.2 … 10.2 (nine frames), then snaps to 9.175 while the camera eases
			// toward the close-view offset.
			float fieldOfView = 18.2f;
			while (fieldOfView > 10)
			{
				mainCamera.fieldOfView = fieldOfView;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.25f, 0.0263364f, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				fieldOfView--;
			}

			mainCamera.fieldOfView = 9.175f;
			// Lifts the reload collider 0.09 while zoomed in; leaving the close view restores it.
			reloadControlCollider.transform.position = reloadColliderPosition + new Vector3(0, 0.09f, 0);
			zooming = false;
		}
	}

	/// <summary>
	/// Goes from the normal view to the wide silencer view: 18.25 … 26.25 over nine frames, then
	/// 27.75.
	/// </summary>
	public virtual IEnumerator SilencerZoom()
	{
		zooming = true;
		zoomedIn = false;
		zoomedOut = true;
		cameraControlScript.zoomedIn = false;
		cameraControlScript.zoomedOut = true;
		cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
		float fieldOfView = 18.25f;
		while (fieldOfView < 27)
		{
			mainCamera.fieldOfView = fieldOfView;
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, 0, 0), Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
			fieldOfView++;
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

	public virtual void SlowMo()
	{
		// Switches between normal speed and quarter speed. Time.timeScale, slowMoFactor, the touch
		// pad factor, audio pitch, camera speed and animationFrameTime all change together, and
		// other code relies on Time.timeScale and slowMoFactor matching.
		if (isSlowMo)
		{
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.guiTexture.texture = fastMo2DTexture;
			audio.pitch = 1.0f;
			Time.timeScale = 1;
			slowMoFactor = 1;
			cameraControlScript.speed = 1;
			animationFrameTime = 0.020f;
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

	public virtual void LimitAmmo()
	{
		// Toggles whether firing needs a chambered load. The choice is not saved, and Start resets
		// it to limited.
		if (unlimitedAmmo)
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

	public virtual void SetThumbstick()
	{
		// Flips the thumbstick direction and saves it to PlayerPrefs, where Start reads it on the
		// next load.
		if (regularThumbstick)
		{
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1.0f);
			cameraControlScript.thumbstickDirection = -1.0f;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1.0f);
			cameraControlScript.thumbstickDirection = 1.0f;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
		}
	}

	public virtual void CheckAccessories()
	{
	}

	public virtual void ChooseAccessories()
	{
		// Replaces the settings panel with the accessories panel. isSettingsMenu stays true, which
		// Update needs in order to reach the isAccessoriesMenu branch.
		isAccessoriesMenu = true;
		audio.PlayOneShot(menuSound2);
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		accessoriesMenuGUI.guiTexture.enabled = true;
		silencerAttachedGUI.guiTexture.enabled = true;
	}

	public virtual void CheckSilencer()
	{
	}

	public virtual void ToggleSilencer()
	{
		// Detaching the silencer from the normal view hides the touch-pad GUI and eases the camera
		// home. From the wide view, Zoom's zoomedOut branch returns the camera to normal.
		if (silenced)
		{
			silenced = false;
			cameraControlScript.silenced = false;
			audio.PlayOneShot(menuSound1);
			silencerAttachedGUI.guiTexture.texture = silencerDetachedTexture;
			silencer.active = false;
			if (!zoomedIn && !zoomedOut)
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				StartCoroutine(ReturnCamera());
			}

			if (zoomedOut)
			{
				StartCoroutine(Zoom());
			}
		}
		else
		{
			// Attaching the silencer from the normal view moves to the wide view through
			// SilencerZoom. From the close view, Zoom's silenced zoomedIn branch does the same.
			silenced = true;
			cameraControlScript.silenced = true;
			audio.PlayOneShot(menuSound2);
			silencerAttachedGUI.guiTexture.texture = silencerAttachedTexture;
			silencer.active = true;
			if (!zoomedIn && !zoomedOut)
			{
				StartCoroutine(SilencerZoom());
			}

			if (zoomedIn)
			{
				StartCoroutine(Zoom());
			}
		}
	}

	public virtual IEnumerator ReturnCamera()
	{
		// Thirty-one lerp steps toward originalCameraPosition. Each moves 25 × deltaTime of the
		// remaining gap, so the camera ends close to, but not exactly at, the base position.
		int step = 1;
		while (step < 32)
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
			step++;
		}
	}

	public virtual void CheckOtherSide()
	{
		if (otherSideGUI.guiTexture.HitTest(fingerPos))
		{
			// movingToOtherSide blocks a second flip until ToggleOtherSide finishes.
			if (!movingToOtherSide)
			{
				StartCoroutine(ToggleOtherSide());
			}
		}
	}

	public virtual IEnumerator ToggleOtherSide()
	{
		// The flip has two phases. First an intermediate offset (1.62 forward, 0.175 up) lets
		// Update's lerp pull the camera out for 0.25 s. Then renderers and smoke emitters swap,
		// the camera yaw is set to 180 or 0, and the final offset is applied.
		movingToOtherSide = true;
		if (viewNormal)
		{
			viewNormal = false;
			viewDifferentOffset = 1.62f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBack.renderer.enabled = true;
			gunBody.renderer.enabled = false;
			chamberSmoke.gameObject.active = false;
			chamberSmokeOS.gameObject.active = true;
			if (isTutorialOn)
			{
				// Re-runs the current step so the markers move to their positions for the new
				// side.
				TutorialStep(tutorialStep);
			}

			// Moves the unload objects 0.7 along z for the reverse view; the return branch puts
			// them back at zero.
			unloadParent.transform.localPosition = new Vector3(0, 0, 0.7f);
			int angle = 180;
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = angle;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 3.4f;
			viewHeightJumpOffset = 0;
			// This settle wait is not scaled by slowMoFactor, so it lasts longer in real time in
			// slow motion.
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
			chamberSmoke.gameObject.active = true;
			chamberSmokeOS.gameObject.active = false;
			gunBody.renderer.enabled = true;
			if (isTutorialOn)
			{
				TutorialStep(tutorialStep);
			}

			unloadParent.transform.localPosition = new Vector3(0, 0, 0);
			int angle = 0;
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = angle;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
	}

	public virtual void CheckSettings()
	{
		// Only opens the panel; closing goes through CheckCloseSettings, which Update calls while
		// the menu is open.
		if (GUISettingsButton.guiTexture.HitTest(fingerPos))
		{
			if (!isSettingsMenu)
			{
				if (!isBusy)
				{
					StartCoroutine(ToggleSettings());
				}
			}
		}
	}

	public virtual IEnumerator ToggleSettings()
	{
		// isBusy is held for one frame, so fire, shake and reload-all requests made during the
		// toggle are refused.
		isBusy = true;
		if (isSettingsMenu)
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
		else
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
			// Opening settings turns the tutorial off.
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
		// && binds tighter than ||, so this closes on either a press outside the panel while the
		// menu is open (other than on the select-gun button) or any press on the close button.
		if (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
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

	public virtual void ToggleTutorialObjects()
	{
		// Turning the tutorial on first returns to normal speed and the normal view. A close view
		// zooms back out; a silenced wide view detaches the silencer, which ToggleSilencer turns
		// back into a zoom to normal.
		if (!isTutorialOn)
		{
			if (isSlowMo)
			{
				SlowMo();
			}

			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.guiTexture.enabled = true;
			if (!silenced)
			{
				if (zoomedIn)
				{
					StartCoroutine(Zoom());
				}
			}
			else
			{
				if (zoomedOut)
				{
					ToggleSilencer();
				}
				else
				{
					if (zoomedIn)
					{
						StartCoroutine(Zoom());
					}
				}
			}

			TutorialStep(tutorialStep);
		}
		else
		{
			// Turning the tutorial off hides the text and arrow at once and fades out any markers
			// still shown.
			isTutorialOn = false;
			tutorialText.guiTexture.enabled = false;
			TutorialArrow.guiTexture.enabled = false;
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
			if (TutorialTrigger.guiTexture.enabled)
			{
				StartCoroutine(FadeOut(TutorialTrigger));
			}

			if (TutorialChamber.guiTexture.enabled)
			{
				StartCoroutine(FadeOut(TutorialChamber));
			}

			if (TutorialHammer.guiTexture.enabled)
			{
				StartCoroutine(FadeOut(TutorialHammer));
			}

			if (TutorialArrow.guiTexture.enabled)
			{
				StartCoroutine(FadeOut(TutorialArrow));
			}
		}
	}

	public virtual IEnumerator AnimateArrow()
	{
		TutorialArrow.guiTexture.enabled = true;
		Transform arrowTransform = TutorialArrow.transform;
		arrowAnimating = true;
		// Runs only while step 4 is active and the tutorial is on, easing the arrow's x toward
		// arrowDestination at a rate divided by slowMoFactor.
		while (tutorialStep == 4 && isTutorialOn)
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
		// The button shows its pressed texture even when the gun is busy; Update's release path
		// resets it.
		if (GUIFireButton.guiTexture.HitTest(fingerPos))
		{
			if (!isBusy && !isFiring)
			{
				StartCoroutine(FireFromButton());
				cameraControlScript.SetNavigate(false);
			}

			GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
		}
	}

	public virtual IEnumerator FireFromButton()
	{
		// Fires only when both pieces are cocked and the gun is loaded or ammo is unlimited. yield
		// break skips the dry-fire handling below.
		if (!isBusy && !isFiring && isHammered && isFrizzened)
		{
			if (unlimitedAmmo || isChambered)
			{
				StartCoroutine(FireGun());
				yield break;
			}
		}

		// Hammer cocked without the frizzen: the hammer falls with a click.
		if (isHammered && !isFrizzened)
		{
			gunBody.animation.Play("HammerForward");
			isHammered = false;
			audio.PlayOneShot(emptyClick);
		}

		// Both cocked but nothing fired (for example, no load with limited ammo): the hammer
		// falls, and 0.08 s later the frizzen follows with a pan spark and a puff. The tutorial
		// then moves to step 3.
		if (isHammered && isFrizzened)
		{
			isHammered = false;
			gunBody.animation.Play("HammerForward");
			yield return new WaitForSeconds(0.08f);
			isFrizzened = false;
			gunBody.animation.Play("FrizzenForward");
			audio.PlayOneShot(emptyClick);
			smallChamberSpark.Emit(10);
			smallChamberSparkOS.Emit(10);
			smallChamberSmoke.Emit(1);
			smallChamberSmokeOS.Emit(1);
			TutorialStep(3);
		}
	}

	public virtual IEnumerator CheckReloadAll()
	{
		if (reloadAll.guiTexture.HitTest(fingerPos))
		{
			// Refuses when all six loads are present, or when a reload or another busy action is
			// running.
			if (ammo <= 5)
			{
				if (!reloading)
				{
					if (!isBusy)
					{
						reloading = true;
						isBusy = true;
						ReloadAllGUI.guiTexture.guiTexture.enabled = false;
						if (ammo == 0)
						{
							TutorialStep(3);
						}
						else
						{
							TutorialStep(1);
						}

						if (ammo > 0)
						{
							chambered = true;
						}

						gunBody.animation.Play("Tilt");
						yield return new WaitForSeconds(0.4f);
						flask.animation.Play("ShortFlaskEnter");
						yield return new WaitForSeconds(0.7f);
						// Counts empty slots into reloadCounter. With position4 to position6 false
						// and reloadCounter at 0, it becomes 3, and ammo 3 climbs to 4, 5 and 6
						// over three passes of the loop.
						if (!position1)
						{
							reloadCounter = reloadCounter + 1;
						}

						if (!position2)
						{
							reloadCounter = reloadCounter + 1;
						}

						if (!position3)
						{
							reloadCounter = reloadCounter + 1;
						}

						if (!position4)
						{
							reloadCounter = reloadCounter + 1;
						}

						if (!position5)
						{
							reloadCounter = reloadCounter + 1;
						}

						if (!position6)
						{
							reloadCounter = reloadCounter + 1;
						}

						float j = 0;
						while (j < reloadCounter)
						{
							if (!isSlowMo)
							{
								// Slows time to 0.8 for the flask dip, then restores it, unless
								// slow motion already controls the time scale.
								Time.timeScale = 0.8f;
							}

							flask.animation.Rewind("ShortFlaskIn");
							flask.animation.Play("ShortFlaskIn");
							yield return new WaitForSeconds(0.35f);
							flask.animation.Rewind("ShortFlaskOut");
							flask.animation.Play("ShortFlaskOut");
							yield return new WaitForSeconds(0.5f);
							if (!isSlowMo)
							{
								Time.timeScale = 1;
							}

							// Rewind then Play restarts the clip from its first frame, even if it
							// was still playing from the previous pass.
							gunBody.animation.Rewind("LoadBullet");
							gunBody.animation.Play("LoadBullet");
							yield return new WaitForSeconds(0.25f);
							ammo++;
							// The new ammo count chooses which load object is animated and which
							// powder flag is set. Counts above 6 match no branch.
							int loadedAmmo = ammo;
							if (loadedAmmo == 1)
							{
								StartCoroutine(AnimateShell(load1, 1));
								powderLoaded1 = true;
							}
							else if (loadedAmmo == 2)
							{
								StartCoroutine(AnimateShell(load2, 2));
								powderLoaded2 = true;
							}
							else if (loadedAmmo == 3)
							{
								StartCoroutine(AnimateShell(load3, 3));
								powderLoaded3 = true;
							}
							else if (loadedAmmo == 4)
							{
								StartCoroutine(AnimateShell(load4, 4));
								powderLoaded4 = true;
							}
							else if (loadedAmmo == 5)
							{
								StartCoroutine(AnimateShell(load5, 5));
								powderLoaded5 = true;
							}
							else if (loadedAmmo == 6)
							{
								StartCoroutine(AnimateShell(load6, 6));
								powderLoaded6 = true;
							}

							// With the two waits at the top of the loop, each pass takes 1.85 game
							// seconds, about 1.76 s at the brief 0.8 time scale.
							yield return new WaitForSeconds(0.55f);
							yield return new WaitForSeconds(0.2f);
							j++;
						}

						if (!isSlowMo)
						{
							Time.timeScale = 0.65f;
						}

						yield return new WaitForSeconds(0.35f);
						flask.animation.Play("ShortFlaskExit");
						if (!isSlowMo)
						{
							Time.timeScale = 1;
						}

						gunBody.animation.Play("RevertTilt");
						isBusy = false;
						reloading = false;
					}
				}
			}
		}
	}

	public virtual void CheckReloadButton()
	{
		// The clip indicator doubles as the manual reload button. An upright, unloaded gun starts
		// a reload; a tilted, loaded one finishes it.
		if (clipIndicator.guiTexture.HitTest(fingerPos))
		{
			if (!isReloading)
			{
				if (!isTilted)
				{
					if (!isTilting)
					{
						if (!isChambered)
						{
							StartCoroutine(StartReload());
						}
					}
				}

				// StartCoroutine runs StartReload up to its first yield at once, setting isTilting
				// first, so this second check fails on the same press and both cannot run
				// together.
				if (isTilted)
				{
					if (!isTilting)
					{
						if (isChambered)
						{
							StartCoroutine(FinishReload());
						}
					}
				}
			}
		}
	}

	public virtual IEnumerator FinishReload()
	{
		isTilting = true;
		audio.PlayOneShot(menuSound1);
		isTilted = false;
		isReloading = false;
		if (isChambered)
		{
			TutorialStep(1);
		}
		else
		{
			TutorialStep(3);
		}

		// If the flask was loaded but the rod was never pushed, the rod animation is retracted
		// before de-tilting.
		if (isSlideable)
		{
			gunBody.animation.Play("RodSlideIn");
			isSlideable = false;
			yield return new WaitForSeconds(0.5f);
		}

		if (flaskOnScreen)
		{
			flask.animation.Play("FlaskDisappear");
		}

		yield return new WaitForSeconds(0.05f);
		gunBody.animation.Play("ReloadDeTilt");
		flaskOnScreen = false;
		// Re-enables the colliders that StartReload turned off.
		otherColliders.SetActiveRecursively(true);
		yield return new WaitForSeconds(0.55f);
		isTilting = false;
	}

	public virtual IEnumerator StartReload()
	{
		isTilting = true;
		// Leaves the close view first. Zoom moves the reload collider, and the reload animations
		// expect the normal view.
		if (zoomedIn)
		{
			StartCoroutine(Zoom());
		}

		audio.PlayOneShot(menuSound2);
		isReloading = true;
		isTilted = true;
		TutorialStep(4);
		gunBody.animation.Play("ReloadTilt");
		yield return new WaitForSeconds(0.15f);
		flask.animation.Play("FlaskAppear");
		flaskOnScreen = true;
		// Parents the flask's drag collider to the flask so it follows the flask animations.
		flaskControl.transform.parent = flask.transform;
		slideControl.gameObject.active = false;
		// Inactive objects drop out of physics raycasts, so during a reload only the flask and
		// slide colliders respond in SlideTouch and CheckColliders.
		otherColliders.SetActiveRecursively(false);
		yield return new WaitForSeconds(0.55f);
		isTilting = false;
	}

	public virtual IEnumerator HideChamber()
	{
		// Pauses only when the reverse side is shown; it changes no state.
		if (!viewNormal)
		{
			yield return new WaitForSeconds(0.05f);
		}
	}

	public virtual IEnumerator ShowChamber()
	{
		if (!viewNormal)
		{
			yield return new WaitForSeconds(0.2f * slowMoFactor);
		}
	}

	public virtual void Bump()
	{
		// Sets ammo to 7 while showing the six-load texture; topLock picks which bump animation
		// plays.
		ammo = 7;
		audio.PlayOneShot(reload3);
		clipIndicator.guiTexture.texture = ammo6;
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

	public virtual IEnumerator CheckColliders()
	{
		if (!isFiring)
		{
			// Casts up to 5 units from the press point through the camera tagged MainCamera.
			// Hitting TriggerControl behaves like the fire button, with the same fire, click and
			// spark outcomes.
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = default(RaycastHit);
			if (Physics.Raycast(ray, out hit, 5))
			{
				if (hit.collider.name == "TriggerControl")
				{
					if (!isBusy)
					{
						if (!isFiring)
						{
							if (isHammered && isFrizzened)
							{
								if (unlimitedAmmo || isChambered)
								{
									StartCoroutine(FireGun());
									yield break;
								}
							}
						}

						if (isHammered && !isFrizzened)
						{
							gunBody.animation.Play("HammerForward");
							isHammered = false;
							audio.PlayOneShot(emptyClick);
						}

						if (isHammered && isFrizzened)
						{
							isHammered = false;
							gunBody.animation.Play("HammerForward");
							yield return new WaitForSeconds(0.08f);
							isFrizzened = false;
							gunBody.animation.Play("FrizzenForward");
							audio.PlayOneShot(emptyClick);
							smallChamberSpark.Emit(10);
							smallChamberSparkOS.Emit(10);
							smallChamberSmoke.Emit(1);
							smallChamberSmokeOS.Emit(1);
							TutorialStep(3);
						}
					}
				}
			}
		}
	}

	public virtual IEnumerator FireGun()
	{
		// Firing sequence: flint sound at once, pan smoke and spark at 0.1 s, barrel smoke and
		// flash at 0.3 s. isBusy is held until 0.9 s.
		isBusy = true;
		TutorialStep(3);
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		audio.PlayOneShot(flintlockSpark);
		yield return new WaitForSeconds(0.1f);
		smallChamberSmoke.Emit(2);
		smallChamberSmokeOS.Emit(2);
		smallChamberSpark.Emit(15);
		smallChamberSparkOS.Emit(15);
		yield return new WaitForSeconds(0.2f);
		chamberSmoke.Emit(5);
		chamberSmokeOS.Emit(5);
		Flash();
		// Clearing the cocked and chambered flags forces a full reload and a re-cock before the
		// next shot.
		isReloadable = true;
		isChambered = false;
		isHammered = false;
		isFrizzened = false;
		yield return new WaitForSeconds(0.6f);
		isBusy = false;
	}

	public virtual void EjectShell()
	{
	}

	public virtual IEnumerator ShellSpin(GameObject shell, int fast)
	{
		// Plays frames from a sheet of 8 columns (0.125 wide) over rows 0.0625 tall, walking
		// downward. The first pass steps columns by 1 + fast: fast 0 shows 64 frames and fast 1
		// shows 32. The second pass always shows 32 frames, so fast 0 takes 96 frames, about 1.5 s
		// at 0.016 per frame.
		yield return new WaitForSeconds(0.02f);
		float j = 0;
		float i;
		while (j < 8)
		{
			for (i = 0; i < 8; i = i + 1 + fast)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}

			j++;
		}

		j = 0;
		while (j < 8)
		{
			for (i = 0; i < 8; i = i + 2)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}

			j++;
		}
	}

	public virtual void UpdateClip()
	{
		// Maps ammo 0 to 6 onto the indicator textures.
		int currentAmmo = ammo;
		if (currentAmmo == 0)
		{
			clipIndicator.guiTexture.texture = ammo0;
		}
		else if (currentAmmo == 1)
		{
			clipIndicator.guiTexture.texture = ammo1;
			// Unlimited refill: when a feed leaves one load, ammo jumps to 7 and every slot is
			// marked full, so the next feed reads 6. For example, 2 becomes 1, then 7, then 6.
			if (unlimitedAmmo)
			{
				ammo = 7;
				position1 = true;
				position2 = true;
				position3 = true;
				position4 = true;
				position5 = true;
				position6 = true;
			}
		}
		else if (currentAmmo == 2)
		{
			clipIndicator.guiTexture.texture = ammo2;
		}
		else if (currentAmmo == 3)
		{
			clipIndicator.guiTexture.texture = ammo3;
		}
		else if (currentAmmo == 4)
		{
			clipIndicator.guiTexture.texture = ammo4;
		}
		else if (currentAmmo == 5)
		{
			clipIndicator.guiTexture.texture = ammo5;
		}
		else if (currentAmmo == 6)
		{
			clipIndicator.guiTexture.texture = ammo6;
		}
	}

	public virtual void Flash()
	{
		// Unsilenced shots show the muzzle flash and restart its animation at frame 0; silenced
		// shots only play the quieter sound.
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

	public virtual void EjectBullet()
	{
	}

	/// <summary>
	/// Same stepping as ShellSpin, but the rows start at 0.5, the other half of the sheet.
	/// </summary>
	public virtual IEnumerator BulletSpin(GameObject bullet, int fast)
	{
		yield return new WaitForSeconds(0.02f);
		float j = 0;
		float i;
		while (j < 8)
		{
			for (i = 0; i < 8; i = i + 1 + fast)
			{
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5f + j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}

			j++;
		}

		j = 0;
		while (j < 8)
		{
			for (i = 0; i < 8; i = i + 2)
			{
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5f + j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}

			j++;
		}
	}

	public virtual IEnumerator TriggerHold()
	{
		// isFiring clears after 0.5 s and slideHold after 0.7 s.
		isFiring = true;
		slideHold = true;
		yield return new WaitForSeconds(0.5f);
		isFiring = false;
		yield return new WaitForSeconds(0.2f);
		slideHold = false;
	}

	public virtual void CheckSlide()
	{
	}

	public virtual void SetFilteredTexture(Texture2D newTexture)
	{
	}

	public virtual IEnumerator SlideTouch()
	{
		// Three draggable colliders are handled: FlaskControl, SlideControl and HammerControl. The
		// first hit on each drag stores an anchor, and later frames measure the finger's distance
		// from it.
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = default(RaycastHit);
		if (Physics.Raycast(ray, out hit, 5))
		{
			if (hit.collider.name == "FlaskControl")
			{
				if (!movingToOtherSide)
				{
					if (isReloading)
					{
						if (!flaskTouched)
						{
							flaskTouched = true;
							flaskTouchedOnce = true;
							flaskControlOriginalPosition = hit.point.y;
							flaskControlOriginalPositionX = hit.point.x;
						}

						float flaskControlCurrentPosition = hit.point.y;
						flaskControlCurrentPositionX = hit.point.x;
						// Drag offsets are scaled by 10, with x inverted. Starting from
						// flaskReturnPosition (-3.309, 0.3704), the flask enters the load window
						// when the hit point moves about -0.189 to -0.285 in x and -0.078 to
						// -0.158 in y.
						float flaskControlOffset = (flaskControlCurrentPosition - flaskControlOriginalPosition) * 10;
						float flaskControlOffsetX = (flaskControlCurrentPositionX - flaskControlOriginalPositionX) * -10;
						flaskControl.size = new Vector3(0.3f, 0.3f, 0.05f);
						if (flaskOnScreen)
						{
							flaskTransform.localPosition = flaskReturnPosition + new Vector3(flaskControlOffsetX, flaskControlOffset, 0);
							Vector3 flaskPosition = flaskTransform.localPosition;
							if (flaskPosition.x < -0.459f && flaskPosition.x > -1.419f && flaskPosition.y < -0.405f && flaskPosition.y > -1.205f)
							{
								// isSlideable ensures the load sequence runs once even though
								// SlideTouch restarts every held frame. After the flask load and
								// bullet load animations, the rod collider appears and the flask
								// is hidden.
								if (!isSlideable)
								{
									isSlideable = true;
									flask.animation.Play("FlaskLoad");
									yield return null;
									gunBody.animation.Play("LoadBullet");
									TutorialStep(5);
									yield return new WaitForSeconds(0.5f);
									slideControl.gameObject.active = true;
									flaskOnScreen = false;
									flaskNeedsGuiding = false;
									flaskTouchedOnce = false;
									slideOnScreen = true;
									isSlideable = true;
									yield return new WaitForSeconds(0.82f);
									audio.PlayOneShot(loadBullet);
									yield return new WaitForSeconds(0.225f);
									audio.PlayOneShot(rodSliding);
								}
							}
						}
					}
				}
			}

			if (hit.collider.name == "SlideControl")
			{
				if (!movingToOtherSide)
				{
					if (isReloading)
					{
						if (!slideTouched)
						{
							slideTouched = true;
							slideControlOriginalPosition = hit.point.y;
							slideControlOriginalPositionX = hit.point.x;
						}

						slideControlCurrentPosition = hit.point.y;
						float slideControlCurrentPositionX = hit.point.x;
						// Slide offsets are scaled by 15, with x inverted. From
						// slideReturnPosition, the rod reaches the seat window when the hit point
						// rises about 0.070 to 0.122 in y, with x between about -0.018 and +0.038.
						float slideControlOffset = (slideControlCurrentPosition - slideControlOriginalPosition) * 15;
						float slideControlOffsetX = (slideControlCurrentPositionX - slideControlOriginalPositionX) * -15;
						slideControl.size = new Vector3(0.3f, 0.3f, 0.05f);
						if (slideOnScreen)
						{
							slideTransform.localPosition = slideReturnPosition + new Vector3(slideControlOffsetX, slideControlOffset, 0);
							Vector3 slidePosition = slideTransform.localPosition;
							if (slidePosition.x < -7.7516f && slidePosition.x > -8.5841f && slidePosition.y < 0.6922f && slidePosition.y > -0.0894f)
							{
								if (isSlideable)
								{
									gunBody.animation.Play("RodSlideIn");
									isSlideable = false;
									yield return new WaitForSeconds(0.155f);
									audio.PlayOneShot(loadingRod);
									// The load counts as chambered shortly after the rod starts
									// in. The reload then ends with tutorial step 1 and
									// FinishReload.
									isChambered = true;
									yield return new WaitForSeconds(0.5f + 0.7f);
									audio.PlayOneShot(rodSliding);
									yield return new WaitForSeconds(0.3f);
									isReloading = false;
									TutorialStep(1);
									StartCoroutine(FinishReload());
								}
							}
						}
					}
				}
			}

			if (hit.collider.name == "HammerControl")
			{
				if (!movingToOtherSide)
				{
					if (!isBusy)
					{
						if (!hammerTouched)
						{
							hammerTouched = true;
							hammerOffset = hit.point.x;
						}

						// At first contact hammerCalc is 0, so a plain tap counts as the cock
						// gesture. A move of more than 0.05 right of the anchor lowers the hammer,
						// and exactly 0.05 does nothing.
						hammerCalc = hit.point.x - hammerOffset;
						if (hammerCalc >= 0.05f)
						{
						}
						else
						{
							if (isFrizzened)
							{
							}
							else
							{
								// One press cocks the hammer. hammerCanSlide then stays false
								// until release, so the frizzen block below waits for a second
								// press, which cocks the frizzen and advances the tutorial to step
								// 2.
								if (slidingHammer == false)
								{
									if (!isHammered)
									{
										if (hammerCanSlide)
										{
											slidingHammer = true;
											hammerCanSlide = false;
											isHammered = true;
											gunBody.animation.Rewind("HammerBack");
											gunBody.animation.Play("HammerBack");
											audio.PlayOneShot(pullBack);
											yield return new WaitForSeconds(0.01f);
											slidingHammer = false;
										}
									}
								}

								if (slidingHammer == false)
								{
									if (!isFrizzened)
									{
										if (isHammered)
										{
											if (hammerCanSlide)
											{
												slidingHammer = true;
												hammerCanSlide = false;
												isFrizzened = true;
												gunBody.animation.Rewind("FrizzenBack");
												gunBody.animation.Play("FrizzenBack");
												audio.PlayOneShot(pullBack);
												TutorialStep(2);
												yield return new WaitForSeconds(0.01f);
												slidingHammer = false;
											}
										}
									}
								}
							}
						}

						if (hammerCalc > 0.05f)
						{
							if (slidingHammer == false)
							{
								if (isHammered)
								{
									if (hammerCanSlide)
									{
										slidingHammer = true;
										hammerCanSlide = false;
										isHammered = false;
										gunBody.animation.Rewind("HammerForward");
										gunBody.animation.Play("HammerForward");
										yield return new WaitForSeconds(0.08f);
										// Decocking drops the frizzen 0.08 s after the hammer if
										// it was cocked too.
										if (isFrizzened)
										{
											slidingHammer = true;
											hammerCanSlide = false;
											isFrizzened = false;
											gunBody.animation.Rewind("FrizzenForward");
											gunBody.animation.Play("FrizzenForward");
										}

										audio.PlayOneShot(letGo);
										if (isChambered)
										{
											TutorialStep(1);
										}
										else
										{
											TutorialStep(3);
										}

										yield return new WaitForSeconds(0.01f);
										slidingHammer = false;
									}
								}
							}
						}
					}
				}
			}
		}
	}

	public virtual IEnumerator GetNewFlask()
	{
		// gotNewFlask is false after a drop, so the appear animation plays. acceleration is reset
		// after 0.3 s so the next fall starts slowly.
		yield return new WaitForSeconds(0.15f);
		if (!gotNewFlask)
		{
			flask.animation.Play("FlaskAppear");
		}

		flaskOnScreen = true;
		flaskNeedsGuiding = true;
		yield return new WaitForSeconds(0.3f);
		flaskAcceleration = 0;
		gotNewFlask = true;
	}

	public virtual IEnumerator ReloadHold()
	{
		if (isSlowMo)
		{
			// In slow motion this waits 1 × 0.25 × 2 = 0.5 game seconds, about 2 real seconds at a
			// 0.25 time scale.
			yield return new WaitForSeconds(1 * slowMoFactor * 2);
		}
		else
		{
			yield return new WaitForSeconds(1);
		}

		slidingBullets = false;
	}

	public virtual void TutorialStep(int newStep)
	{
		// The text texture changes even while the tutorial is off; markers fade in or out only
		// while it is on, and only when their enabled state needs changing.
		tutorialStep = newStep;
		int currentStep = tutorialStep;
		if (currentStep == 1)
		{
			tutorialText.guiTexture.texture = tutorialStep1;
			// The hammer marker's screen position and texture depend on which side of the gun is
			// shown.
			if (viewNormal)
			{
				TutorialHammer.transform.position = new Vector3(0.3469306f, 0.6685116f, 0);
				TutorialHammer.guiTexture.texture = slideHammer;
			}
			else
			{
				TutorialHammer.transform.position = new Vector3(0.636699f, 0.6685116f, 0);
				TutorialHammer.guiTexture.texture = slideHammerReverse;
			}

			if (isTutorialOn)
			{
				if (!TutorialHammer.guiTexture.enabled)
				{
					StartCoroutine(FadeIn(TutorialHammer));
				}

				if (TutorialChamber.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialChamber));
				}

				if (TutorialTrigger.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialTrigger));
				}
			}
		}
		else if (currentStep == 2)
		{
			tutorialText.guiTexture.texture = tutorialStep2;
			if (viewNormal)
			{
				TutorialTrigger.transform.position = new Vector3(0.3311564f, 0.5196533f, 0);
			}
			else
			{
				TutorialTrigger.transform.position = new Vector3(0.6673375f, 0.5196533f, 0);
			}

			if (isTutorialOn)
			{
				if (TutorialHammer.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialHammer));
				}

				if (TutorialArrow.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialArrow));
				}

				if (TutorialChamber.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialChamber));
				}

				if (!TutorialTrigger.guiTexture.enabled)
				{
					StartCoroutine(FadeIn(TutorialTrigger));
				}
			}
		}
		else if (currentStep == 3)
		{
			tutorialText.guiTexture.texture = tutorialStep3;
			if (isTutorialOn)
			{
				if (TutorialHammer.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialHammer));
				}

				if (TutorialTrigger.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialTrigger));
				}

				if (!TutorialChamber.guiTexture.enabled)
				{
					StartCoroutine(FadeIn(TutorialChamber));
				}
			}
		}
		else if (currentStep == 4)
		{
			tutorialText.guiTexture.texture = tutorialStep4;
			if (isTutorialOn)
			{
				if (TutorialChamber.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialChamber));
				}
			}
		}
		else if (currentStep == 5)
		{
			tutorialText.guiTexture.texture = tutorialStep5;
			if (isTutorialOn)
			{
				if (TutorialChamber.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialChamber));
				}

				if (TutorialHammer.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialHammer));
				}

				if (TutorialTrigger.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialTrigger));
				}
			}
		}
		else if (currentStep == 6)
		{
			tutorialText.guiTexture.texture = tutorialStep6;
			if (isTutorialOn)
			{
				if (TutorialArrow.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialArrow));
				}

				if (!TutorialChamber.guiTexture.enabled)
				{
					StartCoroutine(FadeIn(TutorialChamber));
				}

				if (TutorialHammer.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialHammer));
				}

				if (TutorialTrigger.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialTrigger));
				}
			}
		}
	}

	public virtual IEnumerator FadeIn(GUITexture fadeIn)
	{
		// Fades from alpha 0 to 0.5 in steps of 0.025, one per frame (about 20 frames), then sets
		// exactly 0.5. Speed follows frame rate, not time scale.
		Color startColor = fadeIn.color;
		startColor.a = 0;
		fadeIn.color = startColor;
		fadeIn.guiTexture.enabled = true;
		float i;
		for (i = 0; i < 0.5f; i += 0.025f)
		{
			Color stepColor = fadeIn.color;
			stepColor.a = i;
			fadeIn.color = stepColor;
			yield return null;
		}

		Color endColor = fadeIn.color;
		endColor.a = 0.5f;
		fadeIn.color = endColor;
	}

	public virtual IEnumerator FadeOut(GUITexture fadeOut)
	{
		float i;
		// After about 20 frames the marker is disabled and its alpha reset to 0.5, so a later
		// enable without FadeIn shows it at full marker strength.
		for (i = 0.5f; i > 0; i -= 0.025f)
		{
			Color stepColor = fadeOut.color;
			stepColor.a = i;
			fadeOut.color = stepColor;
			yield return null;
		}

		fadeOut.guiTexture.enabled = false;
		Color endColor = fadeOut.color;
		endColor.a = 0.5f;
		fadeOut.color = endColor;
	}

	public virtual void Main()
	{
		// These component lookups fill the references that Start, Zoom, SlowMo and Flash
		// dereference.
		cameraControlScript = (BrownBessCameraControl)mainCamera.GetComponent(typeof(BrownBessCameraControl));
		newMuzzleAnimationScript = (AnimatedTextureUV)newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV));
		// The muzzle flash starts hidden and is parented to gunBody so it follows the gun; Flash
		// turns it on per unsilenced shot.
		newMuzzleFlash.active = false;
		newMuzzleFlash.transform.parent = gunBody.transform;
	}
}
