/*
 * Runs an interactive shotgun model in a Unity scene. Update reads mouse or touch input. A tap is
 * sent to GUITexture hit tests and collider raycasts, or to the settings handlers while
 * isSettingsMenu is set. A held press goes to SlideTouch, which cocks the slide or bolt and folds
 * the stock by dragging named colliders. FixedUpdate turns a strong accelerometer jolt into a
 * half-cock or a shot. Firing, cocking, reloading and the tutorial all read and write the shared
 * ammo, chambered, cockPosition1/cockPosition2, isBusy and isFiring flags. Most timing runs in
 * coroutines that set a flag, wait, then clear it, with waits and easing scaled by slowMoFactor.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Spas12Constructor : MonoBehaviour
{
	//globals

	// temporary game object variables
	private Vector3 fingerPos;
	/// <summary>
	/// Input is armed only after the first button release seen by Update. Until then, presses,
	/// holds and key presses are ignored, so the first tap after loading only sets this flag.
	/// </summary>
	public bool firstTouch;

	// gun body, sides
	public GameObject gunBody;
	public GameObject slide;
	public GameObject trigger;
	public GameObject chamber;
	public GameObject chamberHandle;
	public GameObject innerBarrel;
	
	public GameObject gunBodyNoStock;
	public GameObject gunBodyNoStockOtherSide;
	
	// gun parts
	public GameObject stockFront;
	public GameObject stockBack;
	public GameObject stockFrontOtherSide;
	public GameObject stockBackOtherSide;
	public GameObject stockPad;
	public GameObject stockPadOtherSide;
	public Transform stockTransform;
	public GameObject stockFoldControl;
	public GameObject boltControl;
	public Transform boltTransform;
	public GameObject slideControl;
	



	// gun fx
	public GameObject newMuzzleFlash;
	public ParticleEmitter chamberSmoke;
	public ParticleEmitter chamberPuff;
	public ParticleEmitter muzzleSmoke;
	public ParticleAnimator muzzleSmokeAnimator;
	public ParticleAnimator chamberPuffAnimator;

	public Transform ejectorParentTransform;
	public GameObject unspentPrefab;
	public GameObject spentPrefab;
	public GameObject shellParent1;
	public GameObject shellParent2;
	public GameObject shellParent3;
	public GameObject shellParent4;
	public GameObject spentParent1;
	public GameObject spentParent2;
	public GameObject spentParent3;
	public GameObject spentParent4;

	public GameObject slideOtherSide;
	public GameObject gunBack;
	
	// gun control gui
	public GUITexture fireModeIndicator;	
	public Texture2D fireModeSemi;
	public Texture2D fireModeFull;
	public Texture2D fireModePump;



	// Translations and tutorial
	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	public Texture2D tutorialStep5;
	public GUITexture TutorialArrow;
	public GUITexture TutorialTrigger;
	/// <summary>
	/// The current tutorial stage, 1 to 4, used by TutorialStep and AnimateArrow. It is updated
	/// even while the tutorial is hidden.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public bool arrowAnimating;
	public bool arrow2Animating;
	public float arrowDestination;
	public bool firstBulletFired;

	//booleans
	public bool stockFolded = true;
	/// <summary>
	/// True while the unfolded stock has been dragged to the ±180 degree stop. FireGun then picks
	/// the "Stock" animation variants, and CheckColliders unlocks it from there.
	/// </summary>
	public bool stockLockedBack;
	/// <summary>
	/// Selects manual cocking (slide control active) over semi-automatic (bolt control active).
	/// ToggleFireMode flips it and swaps the two control objects.
	/// </summary>
	public bool pumpAction;
	public bool fullAuto;

	// view
	public bool viewNormal = true;
	/// <summary>
	/// Every camera target below is built from originalCameraPosition plus viewDifferentOffset on
	/// z. The offset is 0 on the normal side, 3.4 on the other side, and 1.72 during the
	/// turn-around in ToggleOtherSide.
	/// </summary>
	public Camera mainCamera;
	public GUITexture otherSideGUI;
	public float viewDifferentOffset;
	public float viewHeightJumpOffset;

	//Settings Menu
	public GUITexture topMenuGUI;
	public GUITexture GUISettingsButton;
	public Texture2D settingsButtonActiveGUI;
	public Texture2D settingsButtonInactiveGUI;

	// GUI Fire Button
	public GUITexture GUIFireButton;
	public Texture2D fireButtonActiveGUI;
	public Texture2D fireButtonInactiveGUI;
		
	// GUI Zoom Button
	public GUITexture GUIZoomButton;
	public Texture2D zoomButtonActiveGUI;
	public Texture2D zoomButtonInactiveGUI;

	//Tutorial Menu
	public GUITexture GUITutorialButton;
	public Texture2D tutorialButtonActiveGUI;
	public Texture2D tutorialButtonInactiveGUI;
	
	// Control Bar Items
	public GUITexture GUIControlCloseMenu;
	public GUITexture GUIControlReload;
	public GUITexture GUIControlSelectGun;
	public GUITexture GUIControlFireMode;
	
	// Setting Menu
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


	// GUI Status Bar
	public GUITexture statusGUI;
	public Texture2D statusEmptyTexture;
	public Texture2D statusHalfTexture;
	public Texture2D statusFullTexture;
	
	public Transform cameraTransform;
	
	public GUITexture clipIndicator;
	public Texture2D ammoBump;
	public Texture2D ammo8;
	public Texture2D ammo7;
	public Texture2D ammo6; 
	public Texture2D ammo5;
	public Texture2D ammo4;
	public Texture2D ammo3;
	public Texture2D ammo2;
	public Texture2D ammo1;
	public Texture2D ammo0;
	
	//Settableswipe vars
	public int ammo = 7;
	public int ammoReference = 1;
	/// <summary>
	/// Cycles 1 to 5 to pick which shellLoad object animates the next reload. For example, 5 % 5 +
	/// 1 gives 1 and 3 % 5 + 1 gives 4, so consecutive loads use different objects.
	/// </summary>
	public int reloadReference = 1;
	public int zoomDirection;
	public float cockVector;
	
	// Swiping vars
	private int downX;
	private int downY;
	private int upX;
	private int upY;
	private int mouseX;
	private int mouseY;
	private float touch1;
	private float touch2;
	private float touch3;
	
	// Sounds
	public AudioClip gunShot; 
	public AudioClip pullBack; 
	public AudioClip letGo; 
	public AudioClip emptyClick;
	public AudioClip shellEmpty;
	public AudioClip shellFull;
	public AudioClip reload1;
	public AudioClip reload2;
	public AudioClip reload3;
	public AudioClip menuSound1;
	public AudioClip menuSound2;
	public AudioClip switchSound;
	public AudioClip loadSound;
	public AudioClip sideLoadSound;
	public AudioClip stockLock;

	
	//Client booleans
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	
	public bool isSwiping;
	public bool isFiring;
	public bool isBusy;
	public bool userSliding;
	public bool triggerSliding;
	/// <summary>
	/// Every assignment in this class sets these two as a pair. cockPosition2 means the action is
	/// forward and ready to fire; cockPosition1 means it is pulled back and waiting to go forward.
	/// </summary>
	public bool cockPosition1;
	public bool cockPosition2;
	/// <summary>
	/// Set before CockPart1/CockPart2 is started and cleared by that coroutine after 0.1 s. This
	/// stops a held drag or a shake from starting the same half-cycle again every frame.
	/// </summary>
	public bool busyCockingPart1 = false;
	public bool busyCockingPart2 = false;
	/// <summary>
	/// A round is ready. Firing from the button, trigger collider or shake needs both this flag and
	/// cockPosition2; otherwise only the empty click plays.
	/// </summary>
	public bool chambered;
	public bool unlimitedAmmo;
	public bool regularThumbstick;
	public bool triggerPulledBack;
	public bool lightsOn;
	
	public bool stockFoldTouched;
	public float stockFoldLeftRotation = 0;
	public float stockFoldOriginal;
	public float stockFoldOffset;
	
	public bool boltTouched;
	public float boltOriginal;
	public float boltReturnPosition;
	public float boltOffset;
	
	public bool justShook;
	public bool spentRound;
	public bool movingToOtherSide;
	public bool zooming;
	public bool zoomedIn;
	public bool zoomedOut;
	public bool isSlowMo;
	public bool slideOffsetCalc;
	public bool triggerOffsetCalc;
	public bool hammerSoundHasTriggered;
	/// <summary>
	/// When set, the reload button runs Bump (instant full refill) instead of the one-shell Reload.
	/// </summary>
	public bool needsBump;
	public bool topLock;
	/// <summary>
	/// Held true for the first 0.3 s of each single-shell load, so taps closer together than that
	/// are ignored by Reload.
	/// </summary>
	public bool loadingDelay;
	public bool blueShellSliding;
	public bool blueShellLoading;
	
	
	public float originalHitPoint;
	
	//GameObject shellReferences
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	public int blueShellsToLoad;
	
	public float slideOffset; 		// Slide GameObject offset
	public float slideCalc;			// Slider offset temp
	public float slideReturnPosition;	// Slider return position
	public float blueShellOffset;	// Blue Shell GameObject offset
	public float blueShellCalc;		// Blue Shell offset temp
	public bool blueShellCalculated;	// Blue shell offset calc check
	
	
	public float triggerOffset;		// Trigger GameObject offset
	public float triggerCalc;		// Trigger offset temp
	public float triggerReturnPosition;	// Trigger return position
	
	public float slowMoFactor;			// Slow mo factor
	public float inputAcceleration; 	// Accelerometer input spike
	public UnityScript.Lang.Array blueShellStatusArray = new UnityScript.Lang.Array(new object[] { 1, 1, 1, 1 }); // Bullet counter used for removing floating bullets in blue shell
	public int currentBlueShell;	// Current blue shell out of the four

	public Vector3 originalCameraPosition;
	public Spas12CameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;

	public float speed = 5.0f;
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;

	/// <summary>
	/// Per-axis low-pass averages of Input.acceleration, kept across FixedUpdate steps. The average
	/// follows gravity and slow tilting, so subtracting it leaves only sudden motion.
	/// </summary>
	public float myAccelerometer1 = 0;
	public float myAccelerometer2 = 0;
	public float myAccelerometer3 = 0;
	
	public float lastTime = 0.0f;			// Last time checked for shaking game
	
	public float topLockOffset;
	public float ammoTextureOffset;
	/// <summary>
	/// Delay between texture frames in the spin coroutines. SlowMo sets it to 0.016 s at normal
	/// speed and 0.01 s in slow motion.
	/// </summary>
	public float animationFrameTime;
	
	public GameObject bullet1;
	public GameObject bullet2;
	public GameObject bullet3;
	public GameObject bullet4;
	public GameObject spent1;
	public GameObject spent2;
	public GameObject spent3;
	public GameObject spent4;
	public GameObject shellLoad1;
	public GameObject shellLoad2;
	public GameObject shellLoad3;
	public GameObject shellLoad4;
	public GameObject shellLoad5;

	public float blueShellReturnPosition1;
	public float blueShellReturnPosition2;
	public float blueShellReturnPosition3;
	public float blueShellReturnPosition4;
	
	/// <summary>
	/// Pauses and resumes the analytics session. allGood is always true, so the test is simply
	/// paused == true. On pause the session ends with a two-minute continuation window (120 * 1000
	/// ms); on resume a new session starts.
	/// </summary>
	public virtual void OnApplicationPause(bool paused)
	{

		bool allGood = true;
		if (paused == allGood) {
			FlurryAndroid.setContinueSessionMillis(120 * 1000); // 2 minutes
			FlurryAndroid.onEndSession();
		}
		else
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
	}

	/// <summary>
	/// Puts the gun forward and ready (cockPosition2) with a full magazine of 8 and normal time
	/// scale. It hides the settings widgets and restores the saved thumbstick direction.
	/// cameraControlScript, newMuzzleAnimationScript and the scene references must already be set,
	/// because they are used here without checks.
	/// </summary>
	public virtual void Start()
	{
		FlurryAndroid.onPageView();
		FlurryAndroid.logEvent("Launched Gun - Spas12", false);
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		cockPosition2 = true;
		cockPosition1 = false;
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.texture = fastMo2DTexture;
		ammo = 8;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// Return positions are read 0.2 s later by cacheReturnPosition. Until then, drag code that
		// uses slideReturnPosition or boltReturnPosition sees the serialized values.
		StartCoroutine(cacheReturnPosition());
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		
		// Verify controls
		float gunValue = PlayerPrefs.GetFloat("thumbstickDirection");

		// PlayerPrefs.GetFloat returns 0 for a missing key. Only a stored -1 selects inverted
		// control; any other value, including no saved value, selects regular control.
		if (gunValue == -1f) {
			cameraControlScript.thumbstickDirection = -1f;
			thumbstickControlGUI.texture = invertedControlTexture;
			regularThumbstick = false;
			}
		else {
			cameraControlScript.thumbstickDirection = 1f;
			thumbstickControlGUI.texture = regularControlTexture;
			regularThumbstick = true;
			}
		


		// Set the bullet and spent UV
		spent1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f,0));
		spent2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f,0));
		spent3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f,0));
		spent4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f,0));
		// The spin strips are 16 columns wide (0.0625 = 1/16 of the texture). Spent shells above
		// start in row 0 and unspent bullets in row -0.125, each at column 1, which the spin
		// coroutines then step through.
		bullet1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f,-0.125f));
		bullet2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f,-0.125f));
		bullet3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f,-0.125f));
		bullet4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f,-0.125f));
		

		Time.timeScale = 1;
		slowMoFactor = 1;

		// The muzzle flash and chamber emitters are parented to gunBody so they move with its fire
		// and cocking animations.
		newMuzzleFlash.transform.parent = gunBody.transform;
		chamberSmoke.transform.parent = gunBody.transform;
		chamberPuff.transform.parent = gunBody.transform;

		gunBody.animation.Play("Manual");
		// 0.02 s is the normal-speed physics step; SlowMo uses 0.016 s and switches back to this.
		Time.fixedDeltaTime = 0.02f;
	}
	
	/// <summary>
	/// Waits 0.2 s, then records the slide's world x and the chamber's local x as the spots the
	/// slide and bolt snap back to. The trigger rest position is a fixed constant, and the stock
	/// rest angle is reset to 0.
	/// </summary>
	public virtual IEnumerator cacheReturnPosition () {
		// Verify the defaults are set
		yield return new WaitForSeconds(0.2f);
		slideReturnPosition = slide.transform.position.x;
		triggerReturnPosition = -0.1351616f;
		stockFoldLeftRotation = 0;
		boltReturnPosition = chamber.transform.localPosition.x;

		}


	public virtual void FixedUpdate()
	{
		// An exponential filter with weight 0.1. Each step keeps 90% of the old average and adds
		// 10% of the new sample. Subtracting it below gives the fast component: a sudden +2.5 on x
		// from a settled average gives x of about 2.25, and delta of about 2.25 passes the 2.2
		// threshold.
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * (1.0f - 0.1f);
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * (1.0f -0.1f);
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * (1.0f - 0.1f);
			
		float x = Input.acceleration.x - myAccelerometer1;
		float y = Input.acceleration.y - myAccelerometer2;
		float z = Input.acceleration.z - myAccelerometer3;
	
		float delta = Mathf.Sqrt(x*x + y*y + z*z);
		float shakeFactor = 2.2f;
		
		// A single shake is registered
		if (delta >= shakeFactor) {	

			// Accepted shakes are at least 0.5 s apart. lastTime is only updated inside this
			// branch, so jolts that fall below the threshold don't push the window back.
			if (Time.time > (lastTime + 0.5f)) 
			{
			
				// The three checks run in order in one step, and the first one that matches sets
				// justShook, which blocks the rest. So one shake does exactly one thing. Forward
				// with an empty chamber starts the pull-back; pulled back starts the push-forward;
				// otherwise it tries to fire.
				if (cockPosition2 && busyCockingPart1 == false && justShook == false && chambered == false) {
						justShook = true;
						StartCoroutine(ShakeHold());
						StartCoroutine(CockPart1());
						}
				
				if (cockPosition1 && busyCockingPart2 == false && justShook == false) {
						justShook = true;
						StartCoroutine(ShakeHold());
						StartCoroutine(CockPart2());
						}
				
				// FireFromButton still checks chambered and cockPosition2 itself. A shake that
				// reaches this point with nothing chambered only plays the empty click.
				if (isFiring == false && isBusy == false && justShook == false) {
						justShook = true;
						StartCoroutine(ShakeHold());
						FireFromButton();
						}

			lastTime = Time.time;
			}
			
		}

	}
	
	/// <summary>
	/// Clears justShook after 0.1 s of scaled time. The 0.5 s window in FixedUpdate already
	/// separates accepted shakes, so the flag mainly blocks the later checks of the same step.
	/// </summary>
	public virtual IEnumerator ShakeHold () {
		yield return new WaitForSeconds(0.1f);
		justShook = false;
		}


	// Update is called once per frame
	public virtual void Update()
	{
		
		// Do camera movement if not zoomed in
		if (zoomedIn == false) {
			// Each frame, Update eases the camera toward the target for the current zoom and stock
			// state. The rate Time.deltaTime*25/slowMoFactor keeps real-time speed constant: at
			// time scale 0.25, deltaTime shrinks fourfold and dividing by 0.25 restores it.
			if (zoomedOut == false) {
				// With the stock folded, the whole position eases toward the neutral target,
				// including the height jump. With it unfolded, only z is eased, so x and y are
				// left to other code.
				if (stockFolded) {
					if (mainCamera.transform.position != originalCameraPosition + new Vector3(0,0,viewDifferentOffset))
						cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime*25/slowMoFactor);
					}
				else 
					if (mainCamera.transform.position.z != originalCameraPosition.z + 	viewDifferentOffset) {
						Vector3 cameraPosition = cameraTransform.position;
						cameraPosition.z = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime*25/slowMoFactor);
						cameraTransform.position = cameraPosition;
						}
				}
			else {
				// The -0.120 x offset matches the zoomed-out target used by Zoom and StockZoom, so
				// this keeps the camera there.
				if (mainCamera.transform.position != originalCameraPosition + new Vector3(-0.120f,0,viewDifferentOffset)) 
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.120f,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime*25/slowMoFactor);
				}
			}
		else {
			// While zoomed in, only z is eased; Zoom sets x and y on the way in.
			if (mainCamera.transform.position.z != originalCameraPosition.z + 	viewDifferentOffset) {
				Vector3 cameraPosition = cameraTransform.position;
				cameraPosition.z = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime*25/slowMoFactor);
				cameraTransform.position = cameraPosition;
				}
			}
			
		
		
		
		// KEYBOARD :: Exit to Gun Selection
		if (Input.GetKeyUp(KeyCode.Escape) && firstTouch) {
			// Restores normal time before leaving, so the next scene doesn't start in slow motion.
			// The target level is passed through PlayerPrefs "LoadLevel" to the "Loading" scene.
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}

		// KEYBOARD :: Tap Settings
		if (Input.GetKeyUp(KeyCode.Menu) && firstTouch)
		{
			// The Menu key opens or closes settings the same way as tapping the settings button.
			audio.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
		}

		// IOS :: DOWN
		if (Input.GetMouseButtonDown(0) && firstTouch)
			{
			// The press position is stored in fingerPos, which every HitTest check below uses.
			// downX/downY are only recorded here.
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;

			// With the menu closed, several handlers can act on one tap if their screen areas
			// overlap. CheckSettings comes after the zoom and side toggles, and its ToggleSettings
			// sets isBusy at once, so CheckFireButton in the same tap won't fire.
			if (isSettingsMenu == false) {
				CheckFireMode();
				CheckTutorial();
				CheckOtherSide();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				CheckColliders();
				}
			else {
				// CheckCloseSettings runs before CheckSettings. Its ToggleSettings call clears
				// isSettingsMenu and sets isBusy before its first yield, so CheckSettings in the
				// same tap can't reopen the menu.
				CheckSlowMo();
				CheckLimitedAmmo();
				CheckThumbstick();
				CheckCloseSettings();
				CheckSettings();
				CheckBackToGunSelection();
				}
			}

			
		// IOS :: UP
		if (Input.GetMouseButtonUp(0))
			if (firstTouch) {
				// On release, the control handlers that called SetNavigate(false) give camera
				// navigation back. Resetting originalHitPoint and slideOffsetCalc makes the next
				// slide drag take a new anchor.
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				GUIFireButton.texture = fireButtonInactiveGUI;
				cameraControlScript.SetNavigate(true);
				originalHitPoint = 0;
				slideOffsetCalc = false;

				stockFoldTouched = false;	
				// localEulerAngles.z is reported in 0..360, so subtracting 360 moves it into the
				// -360..0 range. For example, 350 becomes -10 and stays; 0 becomes -360 and is
				// mapped back to 0. The result is the base angle SlideTouch adds drag to.
				stockFoldLeftRotation = stockTransform.localEulerAngles.z-360;
				if (stockFoldLeftRotation == -360) stockFoldLeftRotation = 0;
				
				// Releasing the bolt snaps it back to boltReturnPosition. If the drag had reached
				// the pulled-back point (cockPosition1), the cycle completes here: a round is
				// chambered when ammo remains. With unlimited ammo and an empty magazine, it
				// refills to 8 but leaves the chamber empty.
				if (boltTouched) {
					// Reset bolt position if manualy setting bolt offset back or transition to auto
					Vector3 boltPosition = boltTransform.localPosition;
					boltPosition.x = boltReturnPosition;
					boltTransform.localPosition = boltPosition;
					
					// The bolt never reached the pulled-back point, so only a quieter release
					// sound plays and no state changes.
					if (cockPosition2) audio.PlayOneShot(letGo, 0.3f);
					else {
						cockPosition1 = false;
						cockPosition2 = true;
						audio.PlayOneShot(letGo);
						if (ammo > 0) {
							chambered = true;
							UpdateClip();
							}
						else {
							chambered = false;
							if (unlimitedAmmo) {
								ammo = 8;
								UpdateClip();
								}

						}
					}
				// boltTouched must be cleared, or SlideTouch would keep driving the bolt on the
				// next press without the finger being on the bolt collider.
				boltTouched = false;
				}

			}
		else firstTouch = true;
	
		// IOS :: HOLD
		if (Input.GetMouseButton(0) && firstTouch){ // mouse over the object
			mouseX=(int)Input.mousePosition.x;
			mouseY=(int)Input.mousePosition.y;
			if (isSettingsMenu == false)
				SlideTouch();
		}
	}
	
	
	public virtual void CheckBackToGunSelection () {
		// Leaves through the loading scene toward the gun selection level, with time scale reset
		// to 1 first.
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos)) {
			Time.fixedDeltaTime = 0.033f;
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}
	
	public virtual void Exit () {
			// Loads the "Loading" scene with "GunSelection" as its target.
			PlayerPrefs.SetString("LoadLevel", "GunSelection");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");

	}

	// Zoom
	public virtual void CheckZoom () {
		// The zooming flag blocks a new tap until the current Zoom or StockZoom animation has
		// finished.
		if (GUIZoomButton.guiTexture.HitTest(fingerPos) && zooming == false) {
			StartCoroutine(Zoom());
			cameraControlScript.SetNavigate(false);
			}
	}
	
	/// <summary>
	/// Steps through three camera states. Neutral goes to zoomedIn; zoomedIn goes to zoomedOut when
	/// the stock is unfolded, or back to neutral when it is folded; zoomedOut goes to neutral. Each
	/// step changes field of view by 1 degree, then waits 0.016*slowMoFactor scaled seconds, which
	/// is 0.016 s of real time at any speed. A final fixed value is then set.
	/// </summary>
	public virtual IEnumerator Zoom () {
		if (zoomedOut) {
			zooming = true;
			zoomedOut = false;
			cameraControlScript.zoomedOut = false;
			GUIZoomButton.texture = zoomButtonInactiveGUI;
			if (!stockFolded) cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			// From 27.75, the loop sets 27.75, 26.75 and so on down to 19.75 (nine steps), then
			// snaps to the neutral 18.25.
			for (float i = 27.75f; i > 19; i -= 1) {
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0,0,viewDifferentOffset), Time.deltaTime*25/slowMoFactor);
				yield return new WaitForSeconds(0.016f*slowMoFactor);
				}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
			}
		else if (zoomedIn) {
			if (!stockFolded) {
				zooming = true;
				zoomedIn = false;
				zoomedOut = true;
				GUIZoomButton.texture = zoomButtonInactiveGUI;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.zoomedOut = true;
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
	
				// From 9 up to 22 in 14 steps while sliding x to the -0.120 zoomed-out offset,
				// then snaps to 23.75.
				for (float i = 9; i < 23; i += 1) {
					mainCamera.fieldOfView = i;
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.120f,0,viewDifferentOffset), Time.deltaTime*25/slowMoFactor);
					yield return new WaitForSeconds(0.016f*slowMoFactor);
					}
				mainCamera.fieldOfView = 23.75f;
				zooming = false;
				}
			else {
				zooming = true;
				zoomedIn = false;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				
				GUIZoomButton.texture = zoomButtonInactiveGUI;
				
				
				// With the stock folded there is no zoomed-out state, so the camera returns
				// straight to the neutral field of view and position.
				for (float i = 9; i < 18; i += 1) {
					mainCamera.fieldOfView = i;
					yield return new WaitForSeconds(0.016f*slowMoFactor);
					}
				mainCamera.fieldOfView = 18.25f;
				zooming = false;
				}
			
			}
		else {
			// The tutorial is closed before zooming in, because ToggleTutorialObjects zooms back
			// out when the tutorial is turned on.
			if (isTutorialOn) ToggleTutorialObjects();
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
		
			GUIZoomButton.texture = zoomButtonActiveGUI;
			
			// Sets 18.2 down to 10.2 in 9 steps while moving the camera to the sight offset, then
			// snaps to 9.175.
			for (float i = 18.2f; i > 10; i -= 1) {
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.157281f,-0.00102f,viewDifferentOffset), Time.deltaTime*25/slowMoFactor);
				yield return new WaitForSeconds(0.016f*slowMoFactor);
				}
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
			}
	}

	// Tap Settings
	public virtual void CheckSlowMo () {
		// Settings-menu tap on the slow-motion toggle; camera navigation is suspended until
		// release.
		if (slowMoGUI.guiTexture.HitTest(fingerPos)) {
			SlowMo();
		cameraControlScript.SetNavigate(false);
			}
	}
	
	/// <summary>
	/// Switches between normal speed and quarter speed. slowMoFactor is the shared scale: lerp
	/// rates elsewhere divide by it and waits multiply by it. At 0.25, Update's camera rate of
	/// deltaTime*25/0.25 matches normal real-time speed. Audio pitch, the camera-control speed, the
	/// spin frame time and the physics step change with it.
	/// </summary>
	public virtual void SlowMo () {
		if (isSlowMo) {
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.texture = fastMo2DTexture;
			audio.pitch = 1;
			Time.timeScale = 1;
			slowMoFactor = 1;
			cameraControlScript.speed = 1;
			animationFrameTime = 0.016f;
			Time.fixedDeltaTime = 0.02f;
			}
		else {
			audio.PlayOneShot(menuSound2);
			isSlowMo = true;
			newMuzzleAnimationScript.isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			slowMoGUI.texture = slowMo2DTexture;
			// Physics steps at 0.016 s of scaled time, or 0.064 s of real time, at quarter speed.
			Time.timeScale = 0.25f;
			slowMoFactor = 0.25f;
			audio.pitch = 0.75f;
			cameraControlScript.speed = 2;
			animationFrameTime = 0.01f;
			Time.fixedDeltaTime = 0.016f;
			}
	}
	
	// Tap Settings
	public virtual void CheckLimitedAmmo () {
		// Settings-menu tap on the ammo mode toggle.
		if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos)) {
			LimitAmmo();
		cameraControlScript.SetNavigate(false);
			}
	}
	
	/// <summary>
	/// Turning unlimited ammo on also refills to 8. With it on, UpdateClip keeps the count from
	/// running out.
	/// </summary>
	public virtual void LimitAmmo () {
		if (unlimitedAmmo) {
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.texture = limitedAmmoTexture;
			}
		else {
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
			ammo = 8;
			UpdateClip();
			}
	}	
	
	// Tap Settings
	public virtual void CheckThumbstick () {
		// Settings-menu tap on the thumbstick direction toggle.
		if (thumbstickControlGUI.guiTexture.HitTest(fingerPos)) {
			SetThumbstick();
		cameraControlScript.SetNavigate(false);
			}
	}
	
	/// <summary>
	/// Flips the camera thumbstick direction and saves it under "thumbstickDirection", which Start
	/// reads back on the next load.
	/// </summary>
	public virtual void SetThumbstick() {
		if (regularThumbstick) {
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1.0f);
			cameraControlScript.thumbstickDirection = -1.0f;
			thumbstickControlGUI.texture = invertedControlTexture;
			}
		else {
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1.0f);
			cameraControlScript.thumbstickDirection = 1.0f;
			thumbstickControlGUI.texture = regularControlTexture;
			}
	}	
	
	
	// Tap Settings
	public virtual void CheckSettings () {
		// Only opens the menu. Closing goes through CheckCloseSettings, the Menu key, or the
		// button path inside the menu branch.
		if (GUISettingsButton.guiTexture.HitTest(fingerPos) && isSettingsMenu == false && isBusy == false) 
			StartCoroutine(ToggleSettings());
	}
	
	/// <summary>
	/// isBusy is set before the first yield and cleared one frame later. Any other check in the
	/// same tap that tests isBusy (settings, fire button, firing) is therefore blocked.
	/// </summary>
	public virtual IEnumerator ToggleSettings () {
		isBusy = true;
		if (isSettingsMenu) {
			if (isAccessoriesMenu) {
				audio.PlayOneShot(menuSound1);
				isSettingsMenu = false;
				isAccessoriesMenu = false;
				accessoriesMenuGUI.enabled = false;
			} else {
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
		else {
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			GUISettingsButton.texture = settingsButtonActiveGUI;
			settingsMenuGUI.enabled = true;
			topMenuGUI.enabled = true;
			slowMoGUI.enabled = true;
			otherSideGUI.enabled = false;
			unlimitedAmmoGUI.enabled = true;
			thumbstickControlGUI.enabled = true;
			// Opening settings hides the tutorial overlays.
			if (isTutorialOn) ToggleTutorialObjects();
			}
		yield return null;
		isBusy = false;
	} 
	
	public virtual void CheckCloseSettings () {
		// A tap anywhere outside the settings panel closes it, unless it lands on the
		// back-to-gun-selection button, which CheckBackToGunSelection handles.
		if (settingsMenuGUI.guiTexture.HitTest(fingerPos) == false && isSettingsMenu == true && GUIControlSelectGun.guiTexture.HitTest(fingerPos) == false)
			StartCoroutine(ToggleSettings());
	}
	
	public virtual IEnumerator ReturnCamera () {
		// Eases the camera to the neutral target over 31 steps. Unlike Update's easing, the rate
		// here is not divided by slowMoFactor.
		for (int i = 1; i < 32; i ++) {
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, 0, viewDifferentOffset), Time.deltaTime*25);
			yield return new WaitForSeconds(0.016f*slowMoFactor);
			}
	}

	// Toggle other side
	public virtual void CheckOtherSide () {
		// movingToOtherSide blocks a second flip until the current one, including its final 0.2 s
		// hold, is done.
		if (otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide) 
			StartCoroutine(ToggleOtherSide());
	}
	
	/// <summary>
	/// Turns the view to the other side of the gun in two stages. First an intermediate offset (z
	/// 1.72, raised 0.175) lets Update ease the camera toward the midpoint. After 0.25 s, the
	/// renderers for the other face are swapped in, the camera is turned 180 degrees on y (or back
	/// to 0), and the final offset is set. Which stock meshes show depends on stockFolded.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide () {
		movingToOtherSide = true;
		if (viewNormal) {
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f*slowMoFactor);
			gunBody.renderer.enabled = false;
			chamber.renderer.enabled = false;
			slideOtherSide.renderer.enabled = true;
			slide.renderer.enabled = false;
			gunBack.renderer.enabled = true;
			chamberHandle.renderer.enabled = false;
			innerBarrel.renderer.enabled = false;
			gunBodyNoStock.renderer.enabled = false;
			gunBody.renderer.enabled = false;
			stockFront.renderer.enabled = false;
			stockBack.renderer.enabled = false;
			stockPad.renderer.enabled = false;
			if (stockFolded) {
				gunBack.renderer.enabled = true;
				gunBodyNoStockOtherSide.renderer.enabled = false;
				stockFrontOtherSide.renderer.enabled = false;
				stockBackOtherSide.renderer.enabled = false;
				stockPadOtherSide.renderer.enabled = false;
				}
			else {
				gunBodyNoStockOtherSide.renderer.enabled = true;
				gunBack.renderer.enabled = false;
				stockFrontOtherSide.renderer.enabled = true;
				stockBackOtherSide.renderer.enabled = true;
				stockPadOtherSide.renderer.enabled = true;
				}
			// A negative x scale mirrors the magazine indicator so it reads correctly from behind.
			clipIndicator.transform.localScale = new Vector3(-0.4652f, 0.0895f, 1);
			// Arrow and trigger hint positions depend on viewNormal, so the current step is shown
			// again for the new side.
			if (isTutorialOn) TutorialStep(tutorialStep);
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 180;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 3.4f;
			viewHeightJumpOffset = 0;
			// movingToOtherSide stays set for another 0.2 s while the camera eases in; SlideTouch
			// ignores stock drags during that time.
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
			} 
		else {
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f*slowMoFactor);
			gunBody.renderer.enabled = true;
			chamber.renderer.enabled = true;
			slideOtherSide.renderer.enabled = false;
			slide.renderer.enabled = true;
			gunBack.renderer.enabled = false;
			chamberHandle.renderer.enabled = true;
			innerBarrel.renderer.enabled = true;
			gunBack.renderer.enabled = false;
			gunBodyNoStockOtherSide.renderer.enabled = false;
			stockFrontOtherSide.renderer.enabled = false;
			stockBackOtherSide.renderer.enabled = false;
			stockPadOtherSide.renderer.enabled = false;
			if (stockFolded) {
				gunBodyNoStock.renderer.enabled = false;
				gunBody.renderer.enabled = true;
				}
			else {
				gunBody.renderer.enabled = false;
				gunBodyNoStock.renderer.enabled = true;
				stockFront.renderer.enabled = true;
				stockBack.renderer.enabled = true;
				stockPad.renderer.enabled = true;
				}
			clipIndicator.transform.localScale = new Vector3(0.4652f, 0.0895f, 1);
			if (isTutorialOn) TutorialStep(tutorialStep);
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 0;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
			}
	
	}

	public virtual void CheckTutorial () {
		// Tutorial button tap toggles the tutorial overlays.
		if (GUITutorialButton.guiTexture.HitTest(fingerPos))
			ToggleTutorialObjects();
	}
	
	/// <summary>
	/// Turning the tutorial on cancels slow motion and leaves zoomed-in view, then shows the stage
	/// kept in tutorialStep. Turning it off hides the text and arrow at once and fades the trigger
	/// hint.
	/// </summary>
	public virtual void ToggleTutorialObjects() {
		if (!isTutorialOn) {
			if (isSlowMo) SlowMo();
				GUITutorialButton.texture = tutorialButtonActiveGUI;
				isTutorialOn = true;
				tutorialText.enabled = true;
				if (zoomedIn) StartCoroutine(Zoom());

				TutorialStep(tutorialStep);
			}
		else {
			isTutorialOn = false;
			tutorialText.enabled = false;
			TutorialArrow.enabled = false;
			GUITutorialButton.texture = tutorialButtonInactiveGUI;
			if (TutorialTrigger.enabled) StartCoroutine(FadeOut(TutorialTrigger));
			}
	}
	
	/// <summary>
	/// Keeps sliding the arrow's x toward arrowDestination only while the tutorial stays on the
	/// stage it started on. arrowAnimating and arrow2Animating tell TutorialStep a loop is already
	/// running, so a second loop is not started.
	/// </summary>
	public virtual IEnumerator AnimateArrow () {
		TutorialArrow.enabled = true;
		Transform arrowTransform;
		arrowTransform = TutorialArrow.transform;
		
		
		if (tutorialStep == 1) {
			arrowAnimating = true;
			while(tutorialStep == 1 && isTutorialOn == true) {
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.x = Mathf.Lerp(arrowTransform.position.x,arrowDestination,Time.deltaTime*4/slowMoFactor);
				arrowTransform.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
				}

			arrowAnimating = false;
			}
		else if (tutorialStep == 2) {
			arrow2Animating = true;
			while(tutorialStep == 2 && isTutorialOn == true) {
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.x = Mathf.Lerp(arrowTransform.position.x,arrowDestination,Time.deltaTime*4/slowMoFactor);
				arrowTransform.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
				}

			arrow2Animating = false;
			}
	}		

	// Tap Fire Button
	public virtual void CheckFireButton () {
			// Fire button tap. A shot is refused while isFiring is held by triggerHold or while a
			// reload or menu toggle holds isBusy.
			if (GUIFireButton.guiTexture.HitTest(fingerPos) && !isBusy && !isFiring) {
			FireFromButton();
			cameraControlScript.SetNavigate(false);
			}
	}
	
	/// <summary>
	/// Fires only with a round chambered and the action forward; otherwise it clicks. An empty
	/// magazine after the shot leaves the chamber empty. triggerHold then sets isFiring for 0.25 s,
	/// which blocks another shot, collider taps and fire-mode changes.
	/// </summary>
	public virtual void FireFromButton () {
		if (!isBusy) {
			if (chambered && cockPosition2) {
					FireGun();
					if (ammo == 0) chambered = false;
					if (unlimitedAmmo && needsBump) chambered = false;
					StartCoroutine(triggerHold());
					}
				else {
					audio.PlayOneShot(emptyClick);
					}
			GUIFireButton.texture = fireButtonActiveGUI;
			}
	}
	
	
	// Tap Reload Button
	public virtual void CheckReloadButton () {
		// Tap on the reload control. It adds one shell, or does an instant full refill when
		// needsBump is set.
		if (GUIControlReload.guiTexture.HitTest(fingerPos)) 
				if (!needsBump) {
					cameraControlScript.SetNavigate(false);
					StartCoroutine(Reload());
					}
				else {
					needsBump = false;
					Bump();
					}
	}
	
	/// <summary>
	/// Loads one shell per call, up to 8. ammo is raised at once, but the indicator only changes
	/// after 0.3 + 0.95 + 0.1 = 1.35 s. Because loadingDelay lasts only 0.3 s, taps can overlap up
	/// to about five loads (1.35 / 0.3 = 4.5). Each overlapping load uses its own shellLoad object
	/// through reloadReference.
	/// </summary>
	public virtual IEnumerator Reload () {
		if (ammo < 8) {
			if (!loadingDelay) {
				// The round is counted before the animation, so a shot fired during a load already
				// sees the new count.
				ammo++;
					int reloadReferenceCase = reloadReference;
					
					if (reloadReferenceCase == 1) {
						// Advances to the next shell object before this load's waits, so a reload
						// started 0.3 s later uses a different one.
						reloadReference %= 5;
						reloadReference += 1;
						shellLoad1.active = true;
						isBusy = true;
						// isBusy is set for the load's full 1.35 s. The first load to finish
						// clears it, even if a later overlapping load is still running.
						loadingDelay = true;
						shellLoad1.animation.Play("Load");
						yield return new WaitForSeconds(0.3f);
						loadingDelay = false;
						yield return new WaitForSeconds(0.95f);
						audio.PlayOneShot(loadSound);
						yield return new WaitForSeconds(0.1f);
						UpdateClip();
						shellLoad1.active = false;
						isBusy = false;
					}
					else if (reloadReferenceCase == 2) {
						reloadReference %= 5;
						reloadReference += 1;
						shellLoad2.active = true;
						isBusy = true;
						loadingDelay = true;
						shellLoad2.animation.Play("Load");
						yield return new WaitForSeconds(0.3f);
						loadingDelay = false;
						yield return new WaitForSeconds(0.95f);
						audio.PlayOneShot(loadSound);
						yield return new WaitForSeconds(0.1f);
						UpdateClip();
						shellLoad2.active = false;
						isBusy = false;
					}
					else if (reloadReferenceCase == 3) {
						reloadReference %= 5;
						reloadReference += 1;
						shellLoad3.active = true;
						isBusy = true;
						loadingDelay = true;
						shellLoad3.animation.Play("Load");
						yield return new WaitForSeconds(0.3f);
						loadingDelay = false;
						yield return new WaitForSeconds(0.95f);
						audio.PlayOneShot(loadSound);
						yield return new WaitForSeconds(0.1f);
						UpdateClip();
						shellLoad3.active = false;
						isBusy = false;
					}
					else if (reloadReferenceCase == 4) {
						reloadReference %= 5;
						reloadReference += 1;
						shellLoad4.active = true;
						isBusy = true;
						loadingDelay = true;
						shellLoad4.animation.Play("Load");
						yield return new WaitForSeconds(0.3f);
						loadingDelay = false;
						yield return new WaitForSeconds(0.95f);
						audio.PlayOneShot(loadSound);
						yield return new WaitForSeconds(0.1f);
						UpdateClip();
						shellLoad4.active = false;
						isBusy = false;
					}
					else if (reloadReferenceCase == 5) {
						reloadReference %= 5;
						reloadReference += 1;
						shellLoad5.active = true;
						isBusy = true;
						loadingDelay = true;
						shellLoad5.animation.Play("Load");
						yield return new WaitForSeconds(0.3f);
						loadingDelay = false;
						yield return new WaitForSeconds(0.95f);
						audio.PlayOneShot(loadSound);
						yield return new WaitForSeconds(0.1f);
						UpdateClip();
						shellLoad5.active = false;
						isBusy = false;
					}
				}
			}
		// The else belongs to the inner if. With ammo below 8 at the end of the load, the tutorial
		// points to the next cocking move; at 8 it stays on its current stage.
		if (ammo < 8) if (cockPosition1) TutorialStep(2);
				else TutorialStep(1);
	}
	
	public virtual void LoadBlueShell () {
		}
		
	public virtual void CheckFireMode () {
		// The fire mode cannot change during the 0.25 s after a shot.
		if (GUIControlFireMode.guiTexture.HitTest(fingerPos) && !isFiring)
			ToggleFireMode();
	}
	
	/// <summary>
	/// Pump mode activates the slide control object and semi mode activates the bolt control
	/// object, and the matching gun pose animation plays.
	/// </summary>
	public virtual void ToggleFireMode() {
		if (pumpAction) {
			audio.PlayOneShot(menuSound1);
			gunBody.animation.Play("Semi");
			pumpAction = false;
			fireModeIndicator.texture = fireModeSemi;
			boltControl.active = true;
			slideControl.active = false;
			}
		else {
			audio.PlayOneShot(menuSound2);
			gunBody.animation.Play("Manual");
			pumpAction = true;
			fireModeIndicator.texture = fireModePump;
			boltControl.active = false;
			slideControl.active = true;
			}
	}
	
	
	
	public virtual void CheckLightSwitch () {
		RaycastHit hit5;
		Ray ray5 = Camera.main.ScreenPointToRay(Input.mousePosition);
		
		// Raycasts at most 5 units from the camera through the pointer and toggles the lights when
		// the hit collider is named "LightControl".
		if (Physics.Raycast (ray5, out hit5, 5)) {
			
			Transform transform5;
			
			transform5 = (hit5.transform as Transform);
			
			if (hit5.collider.name == "LightControl")
				ToggleLight();
			}

	}
	
	/// <summary>
	/// Switches the gun body and chamber materials between two regions of their texture atlas by
	/// changing the main texture offset.
	/// </summary>
	public virtual void ToggleLight() {
		if (lightsOn) {
			lightsOn = false;
			gunBody.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0f,0.0f));
			chamber.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0f,0.0f));
			audio.PlayOneShot(switchSound);
			}
		else {
			lightsOn = true;
			gunBody.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0f,-0.25f));
			chamber.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f,0.0f));
			audio.PlayOneShot(switchSound);
			}
	}
	
	/// <summary>
	/// Instant full refill. The indicator is set directly to the 8-round texture without
	/// UpdateClip. Rewind before Play restarts the animation even if it is already running, and
	/// topLock selects which variant plays.
	/// </summary>
	public virtual void Bump() {
		ammo = 8;
		audio.PlayOneShot(reload3);
		clipIndicator.texture = ammo8;
		if (!topLock) {
			gunBody.animation.Rewind("Bump");
			gunBody.animation.Play("Bump");
		}
		else {
			gunBody.animation.Rewind("BumpToplock");
			gunBody.animation.Play("BumpToplock");
		}
		
	}
	
	public virtual void CheckColliders () {
		// Collider taps are ignored during the 0.25 s after a shot.
		if (!isFiring) {
			RaycastHit hit4;
			Ray ray4 = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			// Picks the first collider within 5 units under the pointer and acts by collider name.
			if (Physics.Raycast (ray4, out hit4, 5)) {
				
				Transform transform4;
				
				transform4 = (hit4.transform as Transform);
				
				if (hit4.collider.name == "TriggerControl") {
					cameraControlScript.SetNavigate(false);
					if (!isBusy) {
						// Same fire rule as FireFromButton: chambered and forward fires; anything
						// else clicks.
						if (chambered && cockPosition2) {
							FireGun();
							if (ammo == 0) chambered = false;
							if (unlimitedAmmo && needsBump) chambered = false;
							StartCoroutine(triggerHold());
						} else {
							audio.PlayOneShot(emptyClick);
							}
						}
				}
				
				if (hit4.collider.name == "StockUnlockControl") {
					// UnlockStock clears stockFolded before returning, so both tests can't act on
					// a stock that starts folded unless stockLockedBack is also set.
					if (stockFolded) StartCoroutine(UnlockStock());
					if (stockLockedBack) StartCoroutine(UnLockStockFromBack());
				}
				}
			}
	}

	/// <summary>
	/// Unfolds the stock. It zooms out, shows the stock meshes for the side in view, and marks the
	/// camera control as unfolded. After one frame it sets the stock angle to -10, which Update
	/// later reads on release (as 350, mapped to -10) as the drag base.
	/// </summary>
	public virtual IEnumerator UnlockStock () {
		audio.PlayOneShot(stockLock);
		StartCoroutine(StockZoom());
		stockFoldControl.active = true;
		
		stockFolded = false;
		cameraControlScript.stockFolded = false;
		cameraControlScript.stockOffset = 1;
		
		if (viewNormal) {
			gunBodyNoStock.renderer.enabled = true;
			gunBody.renderer.enabled = false;
			stockFront.renderer.enabled = true;
			stockBack.renderer.enabled = true;
			stockPad.renderer.enabled = true;
		}
		else {
			gunBodyNoStockOtherSide.renderer.enabled = true;
			gunBack.renderer.enabled = false;
			stockFrontOtherSide.renderer.enabled = true;
			stockBackOtherSide.renderer.enabled = true;
			stockPadOtherSide.renderer.enabled = true;
			
		}
		
		// Waits a frame before rotating, so the rotation is applied after the renderer swap above.
		yield return null;
		
		int randomValue = -10;
		Vector3 localRotation = stockTransform.localEulerAngles;
		localRotation.z  = randomValue;
		stockTransform.localEulerAngles = localRotation;
	}
	
	public virtual IEnumerator UnLockStockFromBack () {
		audio.PlayOneShot(stockLock);
		stockFoldControl.active = true;
		
		yield return null;
		
		// -170 moves the stock off the ±180 stop that sets stockLockedBack, so it can be dragged
		// forward again.
		int randomValue = -170;
		Vector3 localRotation = stockTransform.localEulerAngles;
		localRotation.z  = randomValue;
		stockTransform.localEulerAngles = localRotation;
		stockLockedBack = false;
	}
	
	/// <summary>
	/// Folds the stock. The fold control is hidden and the folded meshes are shown for the side in
	/// view. After 0.033 s, if StockZoom had left the camera zoomed out, Zoom's zoomedOut branch
	/// brings it back to neutral.
	/// </summary>
	public virtual IEnumerator LockStock () {
		audio.PlayOneShot(stockLock);
		stockFoldControl.active = false;
		
		stockFolded = true;
		cameraControlScript.stockFolded = true;
		cameraControlScript.stockOffset = 0;
		
		if (viewNormal) {
			gunBodyNoStock.renderer.enabled = false;
			gunBody.renderer.enabled = true;
			stockFront.renderer.enabled = false;
			stockBack.renderer.enabled = false;
			stockPad.renderer.enabled = false;
		}
		else {
			gunBodyNoStockOtherSide.renderer.enabled = false;
			gunBack.renderer.enabled = true;
			stockFrontOtherSide.renderer.enabled = false;
			stockBackOtherSide.renderer.enabled = false;
			stockPadOtherSide.renderer.enabled = false;
		}
		
		yield return new WaitForSeconds(0.033f);
		
		if (zoomedOut) StartCoroutine(Zoom());
	}
	
	/// <summary>
	/// Zooms out when the stock unfolds, from 18.25 to 22.25 in five 1-degree steps, then 23.75.
	/// zooming stays true one more second, which blocks the zoom button and stock dragging in
	/// SlideTouch.
	/// </summary>
	public virtual IEnumerator StockZoom () {
			zooming = true;
			zoomedIn = false;
			zoomedOut = true;
			cameraControlScript.zoomedIn = false;
			cameraControlScript.zoomedOut = true;

			for (float i = 18.25f; i < 23; i += 1) {
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.120f,0,viewDifferentOffset), Time.deltaTime*25);
				yield return new WaitForSeconds(0.016f*slowMoFactor);
				}
			mainCamera.fieldOfView = 23.75f;
			yield return new WaitForSeconds(1);
			zooming = false;
	}
	
	/// <summary>
	/// Plays one shot. In semi mode with rounds left, firing uses up a round and the action
	/// rechambers itself while the spent shell is ejected at once; for example, ammo 8 gives 7, and
	/// chambered stays true. In pump mode, or with the magazine empty, only the manual animation
	/// plays and ammo is not changed here. In pump mode the round was already counted when
	/// CockPart2 chambered it, and spentRound is left for the next pull-back to eject.
	/// </summary>
	public virtual void FireGun() {
		if (isTutorialOn && firstBulletFired == false) {
			firstBulletFired = false;
			StartCoroutine(FadeOut(TutorialTrigger));
		}
		// With no ammo left, the tutorial goes to stage 4. Otherwise it goes back to the pull-back
		// stage, or to stage 2 if the action is back.
		if (ammo == 0) TutorialStep(4);
		else if (cockPosition2) TutorialStep(1);
		else TutorialStep(2);

		if (!pumpAction && ammo > 0) {
			if (!stockLockedBack) {
				gunBody.animation.Rewind("Fire");
				gunBody.animation.Play("Fire");
				}
			else {
				gunBody.animation.Rewind("FireStock");
				gunBody.animation.Play("FireStock");
				}
			// UpdateClip runs right after the decrement. With unlimited ammo, this is where a
			// count of 1 wraps to 9.
			ammo--;
			UpdateClip();
		} 
		else if (!stockLockedBack) {
			gunBody.animation.Rewind("FireManual");
			gunBody.animation.Play("FireManual");
		}
		else {
			gunBody.animation.Rewind("FireManualStock");
			gunBody.animation.Play("FireManualStock");
		}
		Flash();
		StartCoroutine(MuzzleSmoke());
		
		// Pump mode leaves the chamber empty and the shell in it. CockPart1 or a bolt pull later
		// ejects it and starts the chamber smoke.
		if (pumpAction) {
			chambered = false;
			spentRound = true;
		} 
		else {
			if (ammo > 0) chambered = true;
			StartCoroutine(EmitChamberSmokeAuto());
			StartCoroutine(EjectSpent());
		}
		statusGUI.texture = statusEmptyTexture;
	}

	/// <summary>
	/// Applies a strong sideways force for one frame to push out existing smoke, then removes it.
	/// Emission runs for 1.5 s. A shot during an active puff doesn't start a second timer, so the
	/// first call still ends emission.
	/// </summary>
	public virtual IEnumerator MuzzleSmoke () {
		muzzleSmokeAnimator.force = new Vector3(600, 0.5f, 0);
		yield return null;
		muzzleSmokeAnimator.force = Vector3.zero;
		if (muzzleSmoke.emit == false) {
			muzzleSmoke.emit = true;
			yield return new WaitForSeconds(1.5f);
			muzzleSmoke.emit = false;
			}
	}
	
	/// <summary>
	/// Maps ammo 0 to 8 to the indicator textures; any other value leaves the texture as it is.
	/// With unlimited ammo, a count of 1 is shown and then set to 9. The next semi shot takes it to
	/// 8, so the count keeps cycling from 8 down to 1.
	/// </summary>
	public virtual void UpdateClip () {
 		if (ammo == 0) {
 			clipIndicator.texture = ammo0;
 			}
 		else if (ammo == 1) {
 			clipIndicator.texture = ammo1;
 			if (unlimitedAmmo) ammo = 9;
 			}
 		else if (ammo == 2)
 			clipIndicator.texture = ammo2;
 		else if (ammo == 3)
 			clipIndicator.texture = ammo3;
 		else if (ammo == 4)
 			clipIndicator.texture = ammo4;
 		else if (ammo == 5)
 			clipIndicator.texture = ammo5;
 		else if (ammo == 6)
 			clipIndicator.texture = ammo6;
 		else if (ammo == 7)
 			clipIndicator.texture = ammo7;
 		else if (ammo == 8)
 			clipIndicator.texture = ammo8;
	}
	
	public virtual void Flash() {
		newMuzzleFlash.active = true;
		// Index 0 restarts the flash animation from its first frame.
		newMuzzleAnimationScript.animationIndex = 0;
		audio.PlayOneShot(gunShot);
	}
	

	/// <summary>
	/// Spawns a spent shell with random upward and sideways force plus random spin, and plays its
	/// sound after 0.3 s.
	/// </summary>
	public virtual IEnumerator EjectSpent() {
		float pumpOffset;
		// In semi mode the shell spawns 0.04 units toward -x. The same offset scaled by 175 adds
		// -7 to the sideways force, so semi ejections fly a bit further.
		if (pumpAction) pumpOffset = 0; else pumpOffset = -0.04f; 
		GameObject ejectedShell;
		
		// Set random force upwards
		float randomHeight = Random.Range
		(5.0f,12.5f);
		
		// Set random X
		float randomX = Random.Range
		(-20.0f,-1.0f);
		
		// Instantiate shell
		ejectedShell = Instantiate(spentPrefab, ejectorParentTransform.position + new Vector3(pumpOffset,0,0), Quaternion.identity) as GameObject;
		
		// Have shells thrown out in parent thats rotated on Y axis
		ejectedShell.transform.parent = ejectorParentTransform;
		
		// Add random force
		ejectedShell.rigidbody.AddForce(new Vector3(randomX + pumpOffset * 175, randomHeight, -3));
		
		// Add random spin
		float randomYSpin = Random.Range(0.1f,1.0f);
		// Both bounds are ints, so Unity's integer overload applies and returns -90 to 89.
		float randomXSpin = Random.Range(-90,90);
		
		ejectedShell.rigidbody.AddRelativeTorque(new Vector3(randomXSpin,randomYSpin * 1080,0));
		yield return new WaitForSeconds(0.3f);
		audio.PlayOneShot(shellFull);
		}
		
	/// <summary>
	/// Spins the spent1 texture two times in three: Random.Range(0, 3) returns 0, 1 or 2, and only
	/// 2 skips. Columns 1 to 15 of the 16-column strip are each shown in two rows, 0 and -0.0625.
	/// That is 30 frames at animationFrameTime apiece, for example 0.48 s at 0.016.
	/// </summary>
	public virtual IEnumerator SpentSpin1 () {
		// Check to see if we randomly don't spin ~ expensive use performance preference
		int randomSpin = Random.Range(0,3);
		
		if (randomSpin != 2) {
			
			yield return new WaitForSeconds(0.02f);
			for (float i = 1; i < 16; i = i + 1) {
				spent1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i,0));
				yield return new WaitForSeconds(animationFrameTime);
				spent1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i,-0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				}
			}
		}


	/// <summary>
	/// Same two-in-three spin as SpentSpin1, applied to spent2.
	/// </summary>
	public virtual IEnumerator SpentSpin2 () {
		// Check to see if we randomly don't spin ~ expensive use performance preference
		int randomSpin = Random.Range(0,3);
		
		if (randomSpin != 2) {
			
			yield return new WaitForSeconds(0.02f);
			for (float i = 1; i < 16; i = i + 1) {
				spent2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i,0));
				yield return new WaitForSeconds(animationFrameTime);
				spent2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i,-0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				}
			}
		}


	/// <summary>
	/// Same two-in-three spin as SpentSpin1, applied to spent3.
	/// </summary>
	public virtual IEnumerator SpentSpin3 () {
		// Check to see if we randomly don't spin ~ expensive use performance preference
		int randomSpin = Random.Range(0,3);
		
		if (randomSpin != 2) {
			
			yield return new WaitForSeconds(0.02f);
			for (float i = 1; i < 16; i = i + 1) {
				spent3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i,0));
				yield return new WaitForSeconds(animationFrameTime);
				spent3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i,-0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				}
			}
		}


	/// <summary>
	/// Same two-in-three spin as SpentSpin1, applied to spent4.
	/// </summary>
	public virtual IEnumerator SpentSpin4 () {
		// Check to see if we randomly don't spin ~ expensive use performance preference
		int randomSpin = Random.Range(0,3);
		
		if (randomSpin != 2) {
			
			yield return new WaitForSeconds(0.02f);
			for (float i = 1; i < 16; i = i + 1) {
				spent4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i,0));
				yield return new WaitForSeconds(animationFrameTime);
				spent4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i,-0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				}
			}
		}


	/// <summary>
	/// Spawns an unspent round at the ejector with random force and spin, as EjectSpent does but
	/// with no mode offset. It is used when a chambered round is cleared by cocking.
	/// </summary>
	public virtual IEnumerator EjectBullet() {
		// Instantiate shell
		GameObject ejectedShell;
		
		// Set random force upwards
		float randomHeight = Random.Range
		(5.0f,12.5f);
		
		// Set random X
		float randomX = Random.Range
		(-20.0f,-1.0f);
		
		// Instantiate shell
		ejectedShell = Instantiate(unspentPrefab, ejectorParentTransform.position, Quaternion.identity) as GameObject;
		
		// Have shells thrown out in parent thats rotated on Y axis
		ejectedShell.transform.parent = ejectorParentTransform;
		
		// Add random force
		ejectedShell.rigidbody.AddForce(new Vector3(randomX, randomHeight, -3));
		
		// Add random spin
		float randomYSpin = Random.Range(0.1f,1.0f);
		// The integer overload gives -180 to 179, twice the spin range of a spent shell.
		float randomXSpin = Random.Range(-180,180);
		
		ejectedShell.rigidbody.AddRelativeTorque(new Vector3(randomXSpin,randomYSpin * 1080,0));
		yield return new WaitForSeconds(0.3f);
		audio.PlayOneShot(shellFull);
		}
		
	/// <summary>
	/// Spins bullet1 two times in three, over the unspent rows -0.125 and -0.1875 of the same
	/// 16-column strip. That is 30 frames at animationFrameTime.
	/// </summary>
	public virtual IEnumerator EjectSpin1 () {
		// Check to see if we randomly don't spin ~ expensive use performance preference
		int randomSpin = Random.Range(0,3);
		
		if (randomSpin != 2) {
			
			yield return new WaitForSeconds(0.02f);
			for (float i = 1; i < 16; i = i + 1) {
				bullet1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i,-0.125f));
				yield return new WaitForSeconds(animationFrameTime);
				bullet1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i,-0.1875f));
				yield return new WaitForSeconds(animationFrameTime);
				}
			}
		}


	/// <summary>
	/// Same spin as EjectSpin1, applied to bullet2.
	/// </summary>
	public virtual IEnumerator EjectSpin2 () {
		// Check to see if we randomly don't spin ~ expensive use performance preference
		int randomSpin = Random.Range(0,3);
		
		if (randomSpin != 2) {
			
			yield return new WaitForSeconds(0.02f);
			for (float i = 1; i < 16; i = i + 1) {
				bullet2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i,-0.125f));
				yield return new WaitForSeconds(animationFrameTime);
				bullet2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i,-0.1875f));
				yield return new WaitForSeconds(animationFrameTime);
				}
			}
		}


	/// <summary>
	/// Same spin as EjectSpin1, applied to bullet3.
	/// </summary>
	public virtual IEnumerator EjectSpin3 () {
		// Check to see if we randomly don't spin ~ expensive use performance preference
		int randomSpin = Random.Range(0,3);
		
		if (randomSpin != 2) {
			
			yield return new WaitForSeconds(0.02f);
			for (float i = 1; i < 16; i = i + 1) {
				bullet3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i,-0.125f));
				yield return new WaitForSeconds(animationFrameTime);
				bullet3.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i,-0.1875f));
				yield return new WaitForSeconds(animationFrameTime);
				}
			}
		}


	/// <summary>
	/// Same spin as EjectSpin1, applied to bullet4.
	/// </summary>
	public virtual IEnumerator EjectSpin4 () {
		// Check to see if we randomly don't spin ~ expensive use performance preference
		int randomSpin = Random.Range(0,3);
		
		if (randomSpin != 2) {
			
			yield return new WaitForSeconds(0.02f);
			for (float i = 1; i < 16; i = i + 1) {
				bullet4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i,-0.125f));
				yield return new WaitForSeconds(animationFrameTime);
				bullet4.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i,-0.1875f));
				yield return new WaitForSeconds(animationFrameTime);
				}
			}
		}

	

	/// <summary>
	/// The 0.25 s lockout after every shot; FireFromButton, CheckFireButton, CheckColliders,
	/// CheckFireMode and the shake path all test isFiring.
	/// </summary>
	public virtual IEnumerator triggerHold () {
		isFiring = true;
		yield return new WaitForSeconds(0.25f);
		isFiring = false;
		}
	
	
	
	//Slide
	public virtual void CheckSlide () {
	}
	
		
	
	/// <summary>
	/// The pull-back half of a manual cycle. A chambered live round is thrown out, and a spent
	/// shell comes out with chamber smoke. After 0.1 s the action is marked back and
	/// busyCockingPart1 is released. The tutorial then shows stage 2, or stage 4 if the magazine is
	/// empty.
	/// </summary>
	public virtual IEnumerator CockPart1() {
		gunBody.animation.Play("cockPart1");
		audio.PlayOneShot(pullBack);

		if (chambered) StartCoroutine(EjectBullet());
		if (spentRound) {
			StartCoroutine(EjectSpent());
			StartCoroutine(EmitChamberSmoke());
			}

		yield return new WaitForSeconds(0.1f);
		statusGUI.texture = statusHalfTexture;
		
		cockPosition2 = false;
		cockPosition1 = true;
		busyCockingPart1 = false;
		if (ammo > 0) TutorialStep(2);
		else TutorialStep(4);
	}
		
	/// <summary>
	/// The push-forward half. After 0.1 s the action is marked forward and the chamber smoke stops.
	/// If the magazine has rounds, one is moved into the chamber; for example, ammo 8 with an empty
	/// chamber leaves 7 in the magazine plus one chambered. Otherwise the chamber stays empty.
	/// </summary>
	public virtual IEnumerator CockPart2() {
		gunBody.animation.Play("cockPart2");
		audio.PlayOneShot(letGo);
		yield return new WaitForSeconds(0.1f);
		
		spentRound = false;
		cockPosition2 = true;
		cockPosition1 = false;
		busyCockingPart2 = false;
		chamberSmoke.emit = false;

		if (ammo > 0) {
			statusGUI.texture = statusFullTexture;
			chambered = true;
			ammo--;
			UpdateClip();
			TutorialStep(3);
			}
		else {
			chambered = false;
			statusGUI.texture = statusEmptyTexture;
			TutorialStep(4);
			}
			
	}
	
	/// <summary>
	/// A burst of 14 puff particles plus 1 s of continuous chamber smoke. CockPart2 may stop the
	/// smoke sooner.
	/// </summary>
	public virtual IEnumerator EmitChamberSmoke () {
		chamberPuff.Emit(14);
		chamberSmoke.emit = true;
		yield return new WaitForSeconds(1);
		chamberSmoke.emit = false;
	}
	
	/// <summary>
	/// Pushes existing puff particles for one frame, four times harder in slow motion, then removes
	/// the force. After 0.033 s it emits for 0.125 s.
	/// </summary>
	public virtual IEnumerator EmitChamberSmokeAuto () {
		if (!isSlowMo) {
			chamberPuffAnimator.force = new Vector3(-2.5f, 0.1f, -0.5f);
		}
		else {
			chamberPuffAnimator.force = new Vector3(-10, 0.4f, -2);
		}
		yield return null;
		// Nullify force
		chamberPuffAnimator.force = Vector3.zero;
		yield return new WaitForSeconds(0.033f);
		chamberPuff.emit = true;
		yield return new WaitForSeconds(0.125f);
		chamberPuff.emit = false;
	}
		
	
	public virtual void EmitMuzzleSmoke () {
	
	}


	/// <summary>
	/// Handles a held press each frame. One raycast of up to 5 units is tested against the slide,
	/// stock and bolt controls by collider name.
	/// </summary>
	public virtual void SlideTouch() {
		RaycastHit hit2;
		Ray ray2 = Camera.main.ScreenPointToRay(Input.mousePosition);

		if (Physics.Raycast (ray2, out hit2, 5)) {
			if (hit2.collider.name == "SlideControl") {

				// The first hit of a drag fixes the anchor x; Update clears it on release.
				if (!slideOffsetCalc) {
					slideOffsetCalc = true;
					originalHitPoint = hit2.point.x;
					}
				
				// Moving left of the anchor pulls the slide back and moving right pushes it
				// forward. A single drag left then right past its start point does a full cycle.
				if (hit2.point.x < originalHitPoint && cockPosition2 && busyCockingPart1 == false) {
							
					// Play first half cock anim
					busyCockingPart1 = true;
					StartCoroutine(CockPart1());
					}
				if (hit2.point.x > originalHitPoint && cockPosition1 && busyCockingPart2 == false) {
							
					//Play second half cok animation
					busyCockingPart2 = true;
					StartCoroutine(CockPart2());
					}
				}
			
			
			///////////////////////////////////////
			///////////////////////////////////////
			////////// STOCK FOLDS STOCK //////////
			///////////////////////////////////////
			///////////////////////////////////////
			if (hit2.collider.name == "StockFoldControl" || stockFoldTouched) {
				// Once the stock is grabbed, stockFoldTouched keeps it following the finger even
				// after the ray leaves its collider. Dragging is paused while zooming or turning
				// the view.
				if (!zooming && !movingToOtherSide) {
					if (!stockFoldTouched) {
						stockFoldTouched = true;
						stockFoldOriginal = hit2.point.x;
						}
					
					// The new angle is the base angle minus 460 degrees per unit of leftward
					// finger movement. For example, base -10 and 0.1 units left gives -10 - 46 =
					// -56. It is clamped to -180..0, and the pad turns half as far, clamped to
					// -90..0.
					stockFoldOffset = stockFoldLeftRotation - ((stockFoldOriginal - hit2.point.x) * 460);
					float stockClamp = Mathf.Clamp	(stockFoldOffset,-180,0);
					Vector3 stockRotation = stockTransform.localEulerAngles;
					stockRotation.z = stockClamp;
					stockTransform.localEulerAngles = stockRotation;
					float stockPadClamp = Mathf.Clamp(stockFoldOffset/2,-90,0);
					Vector3 stockPadRotation = stockPad.transform.localEulerAngles;
					stockPadRotation.z = stockPadClamp;
					stockPad.transform.localEulerAngles = stockPadRotation;
					// Reaching the end stop locks the stock back and hides the fold control until
					// CheckColliders unlocks it.
					if (stockLockedBack == false) 
						if (stockTransform.localEulerAngles.z == -180 || stockTransform.localEulerAngles.z == 180) {
							stockLockedBack = true;
							stockFoldControl.active = false;
							audio.PlayOneShot(stockLock);
						}
					// Reaching 0 folds the stock. LockStock sets stockFolded before its first
					// yield, so it starts only once.
					if (stockFolded == false)
						if (stockTransform.localEulerAngles.z == 0 || stockTransform.localEulerAngles.z == 360) 
							StartCoroutine(LockStock());
				}
				
			}
		
			///////////////////////////////////////
			///////////////////////////////////////
			////////////// BOLT ACTIONS ///////////
			///////////////////////////////////////
			///////////////////////////////////////
			if (hit2.collider.name == "BoltControl" || boltTouched) {
				// As with the stock, boltTouched keeps the bolt following the finger once it is
				// grabbed, and the grab point is recorded once per drag.
				if (!boltTouched) {
					boltTouched = true;
					boltOriginal = hit2.point.x;
					}
				
				// The bolt moves 12 times the finger's leftward travel. For example, 0.005 units
				// left moves it 0.06 units. It is clamped between the return position and -0.34.
				boltOffset = boltReturnPosition + ((boltOriginal - hit2.point.x) * 12);
				Vector3 boltPosition = boltTransform.localPosition;
				boltPosition.x = Mathf.Clamp(boltOffset,boltReturnPosition,-0.34f);
				boltTransform.localPosition = boltPosition;
				// Past -0.35 in semi mode with the action forward, the bolt counts as pulled back.
				// A live round is ejected if one is chambered; otherwise a spent shell with smoke
				// is ejected. Release in Update then completes the cycle.
				if (boltTransform.localPosition.x > -0.35f && cockPosition2 == true && cockPosition1 == false && pumpAction == false) 
					{
					audio.PlayOneShot(pullBack);
					cockPosition2 = false;
					cockPosition1 = true;
						
						if (chambered) StartCoroutine(EjectBullet());
						else if (spentRound) {
							StartCoroutine(EjectSpent());
							StartCoroutine(EmitChamberSmoke());
							spentRound = false;
							}
					}
			}
		}
	}
	
	/// <summary>
	/// Gives one material to fifteen renderers covering both faces of the body, stock, chamber,
	/// slide and trigger.
	/// </summary>
	public virtual void SetFilteredMaterial (Material newMaterial) {
		gunBody.renderer.material = newMaterial;
		gunBack.renderer.material = newMaterial;
		gunBodyNoStock.renderer.material = newMaterial;
		gunBodyNoStockOtherSide.renderer.material = newMaterial;
		stockFront.renderer.material = newMaterial;
		stockFrontOtherSide.renderer.material = newMaterial;
		stockBack.renderer.material = newMaterial;
		stockBackOtherSide.renderer.material = newMaterial;
		stockPad.renderer.material = newMaterial;
		stockPadOtherSide.renderer.material = newMaterial;
		chamber.renderer.material = newMaterial;
		chamberHandle.renderer.material = newMaterial;
		slide.renderer.material = newMaterial;
		slideOtherSide.renderer.material = newMaterial;
		trigger.renderer.material = newMaterial;
		}


	public virtual void SetFilteredTexture (Texture2D newTexture) {
		}

	
	/// <summary>
	/// Stores the stage and its text even when the tutorial is hidden, so turning it on later
	/// matches the gun's state. Stages 1 and 2 slide the arrow between the same two screen points
	/// in opposite directions, mirrored for the other side. Stage 3 swaps the arrow for the trigger
	/// hint, and stage 4 hides both.
	/// </summary>
	public virtual void TutorialStep (int newStep) {
		tutorialStep = newStep;
		switch (tutorialStep) {
			/////////////////////////
			///////// STEP 1 ////////
			/////////////////////////
			case 1:
				tutorialText.texture = tutorialStep1;
				// The x scale of 0 or -0.2 sets the arrow's direction. Normal view moves it from
				// 0.7291 to 0.4729 here; the other side uses 0.1934 to 0.4355.
				if (viewNormal) {
					TutorialArrow.transform.position = new Vector3(0.7291f,0.4979f,0);
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = 0;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.4729f;
					}
				else {
					TutorialArrow.transform.position = new Vector3(0.1934f,0.4979f,0);
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = -0.2f;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.4355f;
					}
				// Fade-in and animation start only while the tutorial is shown, and only if they
				// aren't already running.
				if (isTutorialOn) {
					if (!TutorialArrow.enabled) StartCoroutine(FadeIn(TutorialArrow));
					if (!arrowAnimating) StartCoroutine(AnimateArrow());
					
				}
			break;
			/////////////////////////
			///////// STEP 2 ////////
			/////////////////////////
			case 2:
				tutorialText.texture = tutorialStep2;
				if (viewNormal) {
					TutorialArrow.transform.position = new Vector3(0.4729f,0.4979f,0);
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = -0.2f;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.7291f;
					}
				else {
					TutorialArrow.transform.position = new Vector3(0.4355f,0.4979f,0);
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = 0;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.1934f;
					}
				if (isTutorialOn) {
					if (!TutorialArrow.enabled) StartCoroutine(FadeIn(TutorialArrow));
					if (!arrow2Animating) StartCoroutine(AnimateArrow());
					
				}
			break;
			/////////////////////////
			///////// STEP 3 ////////
			/////////////////////////
			case 3:
				tutorialText.texture = tutorialStep3;
				// The trigger hint sits near the left edge in normal view and at the mirrored x (1
				// - 0.1837 = 0.8163) on the other side.
				if (viewNormal) TutorialTrigger.transform.position = new Vector3(0.1837f,0.4779f,0);
				else TutorialTrigger.transform.position = new Vector3(0.8163f,0.4779f,0);
				if (isTutorialOn) {
					if (!TutorialTrigger.enabled) StartCoroutine(FadeIn(TutorialTrigger));
					if (TutorialArrow.enabled) StartCoroutine(FadeOut(TutorialArrow));
					
				}
			break;
			/////////////////////////
			///////// STEP 4 ////////
			/////////////////////////
			case 4:
				tutorialText.texture = tutorialStep4;
				if (isTutorialOn) {
					if (TutorialTrigger.enabled) StartCoroutine(FadeOut(TutorialTrigger));
					if (TutorialArrow.enabled) StartCoroutine(FadeOut(TutorialArrow));
				
				}
			break;
		
		}
	
	}

	/// <summary>
	/// Enables the texture at alpha 0, then raises alpha by 0.025 per frame for 20 frames and ends
	/// at 0.5.
	/// </summary>
	public virtual IEnumerator FadeIn (GUITexture fadeIn) {
		// Return indicator to be invisible
		Color fadeColor = fadeIn.color;
		fadeColor.a = 0;
		fadeIn.color = fadeColor;
		fadeIn.enabled = true;
		for (float i = 0; i < 0.5f; i += 0.025f) {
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
	/// Lowers alpha from 0.5 by 0.025 per frame for 20 frames, then disables the texture. Alpha is
	/// reset to 0.5 so code that enables it directly, such as AnimateArrow, shows it at half
	/// opacity.
	/// </summary>
	public virtual IEnumerator FadeOut (GUITexture fadeOut) {
		Color fadeColor;
		for (float i = 0.5f; i > 0; i -= 0.025f) {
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
	
	/// <summary>
	/// Looks up the camera control and muzzle animation components. Start, Zoom, SlowMo, Flash and
	/// the input handlers use both without null checks. The flash stays hidden until Flash
	/// activates it.
	/// </summary>
	public virtual void Main () {
		cameraControlScript = mainCamera.GetComponent(typeof(Spas12CameraControl)) as Spas12CameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
		}
		
	}
