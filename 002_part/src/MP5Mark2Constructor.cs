/*
 * Drives an interactive on-screen submachine gun: touches and shakes are turned into slide pulls,
 * trigger pulls, magazine drags, menu toggles and zoom changes. Update routes each new press
 * through hit tests chosen by the menu state, and each held frame through a raycast in SlideTouch
 * that drags the slide, trigger or magazine. Firing paths share the ammo, chambered, fireMode,
 * isBusy and isFiring flags and all end in FireGun, which starts the shell and flash effects.
 * Coroutines handle timed work such as zoom steps, reloads, fades and round-robin shell ejection.
 * Slow motion scales Time.timeScale, and most waits and lerps divide or multiply by slowMoFactor
 * to keep their real-time speed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]

public class MP5Mark2Constructor : MonoBehaviour
{
	/// <summary>
	/// Stays false until the first mouse-button release, so the press that comes with opening the
	/// scene is never treated as input.
	/// </summary>
	public bool firstTouch;
	/// <summary>
	/// Screen position of the latest press; every Check method hit-tests its GUI element against
	/// this value.
	/// </summary>
	private Vector3 fingerPos;
	public GameObject animateGunBody;
	
	public GameObject gunBody;
	public GameObject slide;
	public GameObject knife;
	public GameObject scope;
	public GameObject scopeOtherSide;
	public GameObject stock;
	public GameObject stockOtherSide;
	public GameObject grip;
	public GameObject gripOtherSide;
	public GameObject trigger;
	public GameObject newMuzzleFlash;
	public GameObject clipFull;
	public GameObject gunBack;
	public GameObject fireModeSwitch;
	public GameObject fireModeSwitchOtherSide;
	public GameObject innerBarrel;
	public GameObject chamber;
	public GameObject torchLight;
	public bool torchlightOn;
	public bool ammoControlTouched;
	
	/// <summary>
	/// Magazine drag state: the original fields hold the world hit point at the start of a drag,
	/// the current fields hold the latest one, and the offsets are their differences scaled by 10.
	/// </summary>
	public float ammoControlOriginalPosition;
	public float ammoControlCurrentPosition;
	
	/// <summary>
	/// True while the magazine sits in the gun; a downward drag past the threshold in SlideTouch
	/// clears it.
	/// </summary>
	public bool ammoAttached = true;
	public float ammoControlOffset;
	public float ammoControlAdjustedOffset;
	/// <summary>
	/// Resting local y of the magazine, read once in cacheReturnPosition and used as the base for
	/// drag offsets and for the snap-back on release.
	/// </summary>
	public float ammoCrateReturnPosition;
	public bool ammoOnscreen = true;
	public bool newAmmoOnScreen;
	public Transform ammoTransform;
	
	public float ammoAcceleration;
	public bool ammoNeedsGuiding;
	
	/// <summary>
	/// Local start position of a fresh magazine; SlideTouch adds the drag offsets to it while the
	/// player guides it into the well.
	/// </summary>
	public Vector3 newAmmoReturnPosition;
	public float ammoControlOriginalPositionX;
	public float ammoControlCurrentPositionX;
	public float ammoControlOffsetX;
	
	public bool newAmmoTouchedOnce;
	public bool gettingAmmo;
	
	public GameObject magazineCollider;
	public BoxCollider magazineBoxCollider;
	public GameObject otherColliders;
	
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
	
	public GUITexture stockGUI;
	public Texture2D stockAttachedGUI;
	public Texture2D stockDetachedGUI;
	public GUITexture scopeGUI;
	public Texture2D scopeAttachedGUI;
	public Texture2D scopeDetachedGUI;
	public GUITexture gripGUI;
	public Texture2D gripAttachedGUI;
	public Texture2D gripDetachedGUI;
	
	
	public GUITexture slowMoGUI;
	public Texture2D slowMo2DTexture;
	public Texture2D fastMo2DTexture;
	
	public GUITexture unlimitedAmmoGUI;
	public Texture2D unlimitedAmmoTexture;
	public Texture2D limitedAmmoTexture;
	
	public GUITexture thumbstickControlGUI;
	public Texture2D regularControlTexture;
	public Texture2D invertedControlTexture;
	
	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	public Texture2D tutorialStep5;
	public GUITexture TutorialArrow;
	public GUITexture TutorialSlide;
	public GUITexture TutorialTrigger;
	/// <summary>
	/// Tutorial stages run from 1 to 5; TutorialStep switches on this value to pick text and
	/// markers.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public bool arrowAnimating;
	public float arrowDestination;
	
	public bool firstBulletFired;
	
	public GUITexture switchIndicator;
	public Texture2D switchAuto;
	public Texture2D switchSemi;
	public Texture2D switchSafe;
	public Transform cameraTransform;
	
	public GUITexture clipIndicator;
	public Texture2D ammoBump;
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
	private int downX;
	private int downY;
	private int upX;
	private int upY;
	private int mouseX;
	private int mouseY;
	private float touch1;
	private float touch2;
	private float touch3;
	
	//sound clips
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
	
	/// <summary>
	/// Set while a finger holds the fire button or trigger and cleared on every release;
	/// CheckAutoFire keeps shooting only while it is true.
	/// </summary>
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
	public bool textureFiltered;
	public bool stockActive;
	public bool gripActive;
	public bool scopeActive;
	public bool zooming;
	public bool zoomedIn;
	public bool zoomedOut;
	public bool isSlowMo;
	public bool slideOffsetCalc;
	public bool triggerOffsetCalc;
	public bool hammerSoundHasTriggered;
	public bool needsBump;
	public bool topLock;
	public bool movingToOtherSide;
	public bool viewNormal = true;
	
	
	public float viewDifferentOffset;
	public float viewHeightJumpOffset;
	/// <summary>
	/// Rounds left in the magazine, not counting the one in the chamber; UpdateClip shows the
	/// matching indicator texture for 0 to 30.
	/// </summary>
	public int ammo = 30;
	public int zoomDirection;
	public int zoomPivot;
	/// <summary>
	/// Incremented on every release; a press copies it into currentTapReference, and queued
	/// auto-fire timers only continue while the two still match.
	/// </summary>
	public int triggerTapReference;
	public int currentTapReference;
	/// <summary>
	/// 0 is automatic, 1 is semi-automatic and 2 is safe; ToggleFireMode cycles 0, 1, 2, 0.
	/// </summary>
	public int fireMode;
	/// <summary>
	/// Index from 1 to 14 of the next pooled shell object; EjectShell advances it round-robin.
	/// </summary>
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	/// <summary>
	/// World x where the slide drag began, captured once per drag while slideOffsetCalc is false.
	/// </summary>
	public float slideOffset;
	public float slideCalc;
	public float slideReturnPosition;
	public float triggerOffset;
	public float triggerCalc;
	
	public float triggerReturnPosition;
	public float localTriggerReturnPosition;
	/// <summary>
	/// Either 1 or 0.25, matching Time.timeScale; dividing a deltaTime-based lerp by it, or
	/// multiplying a WaitForSeconds by it, keeps the effect at real-time speed during slow motion.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration;
	/// <summary>
	/// Low-pass filtered accelerometer axes; FixedUpdate subtracts them from the raw reading to
	/// isolate sudden shakes.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	/// <summary>
	/// Time of the last shake that was acted on; further shakes are ignored for 0.5 seconds after
	/// it.
	/// </summary>
	public float lastTime;
	public float topLockOffset;
	/// <summary>
	/// Delay per spin frame in ShellSpin and BulletSpin; SlowMo sets it to 0.016 or 0.010.
	/// </summary>
	public float animationFrameTime;
	public float smoothing = 25f;
	
	public Vector3 originalCameraPosition;
	public MP5Mark2CameraControl cameraControlScript;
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
	/// <summary>
	/// Pools of audio sources used round-robin so a new shot or shell sound does not cut off the
	/// previous one.
	/// </summary>
	public AudioSource[] soundMaker;
	public AudioSource[] shellSoundMaker;
	private int soundEmitter;
	private int shellSoundEmitter;
	
	/// <summary>
	/// Ends the analytics session when the app is paused and starts a new one when it resumes.
	/// </summary>
	void OnApplicationPause(bool paused)
	{
		if (paused) 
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
	/// Sets up landscape orientation, the resting camera position, a full magazine and the
	/// thumbstick direction saved in PlayerPrefs, and starts the delayed position caching.
	/// </summary>
	void Start ()
	{
		
		FlurryAndroid.onPageView();
		FlurryAndroid.logEvent("Launched Gun - MP5", false);
		
		Screen.orientation = ScreenOrientation.Landscape;
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.texture = fastMo2DTexture;
		ammo = 30;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		
		
		StartCoroutine(cacheReturnPosition());
		
		
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		// A missing key yields 0, which falls through to the regular direction; only a saved -1
		// selects inverted.
		float thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		
		if (thumbstickDirection == -1)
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
		
		// Any slow motion left over from an earlier scene is cancelled so timeScale and
		// slowMoFactor agree.
		Time.timeScale = 1;
		slowMoFactor = 1;
	}
	
	/// <summary>
	/// Records the resting positions of the slide, trigger and magazine after a 0.2 second wait;
	/// until it runs, the slide and trigger limits use whatever values the fields already held.
	/// </summary>
	IEnumerator cacheReturnPosition()
	{
		yield return new WaitForSeconds(0.2f);
		slideReturnPosition = slide.transform.position.x;
		triggerReturnPosition = trigger.transform.position.x;
		localTriggerReturnPosition = trigger.transform.localPosition.x;
		
		ammoTransform = clipFull.transform;
		// Parenting the magazine collider to the magazine makes it follow the magazine when it is
		// dragged or falls.
		magazineCollider.transform.parent = ammoTransform;
		ammoCrateReturnPosition = ammoTransform.localPosition.y;
		newAmmoReturnPosition = new Vector3(1.450f, -2.798f, -0.26f);
	}
	
	/// <summary>
	/// Detects a shake of the device and treats it as a fire or bump request.
	/// </summary>
	void FixedUpdate () 
	{
			// Exponential low-pass filter with weight 0.1: from a filtered 0, a raw x of 3 gives a
			// filtered value of 0.3.
			myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * (1.0f - 0.1f);
			myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * (1.0f - 0.1f);
			myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * (1.0f - 0.1f);
	
	        float tempAcceleration1 = Input.acceleration.x - myAccelerometer1;
			float tempAcceleration2 = Input.acceleration.y - myAccelerometer2;
			float tempAcceleration3 = Input.acceleration.z - myAccelerometer3;
	
			// Magnitude of the high-pass part; continuing the example, a sudden reading of 3 on
			// one axis gives 3 - 0.3 = 2.7, which is above the 2.2 threshold.
			float tempAcceleration = Mathf.Sqrt(tempAcceleration1 * tempAcceleration1 + tempAcceleration2 * tempAcceleration2 + tempAcceleration3 * tempAcceleration3);
			
			// Acts only when the shake is strong enough and at least 0.5 seconds after the last
			// one that counted.
			if (!(tempAcceleration < 2.2f || Time.time <= lastTime + 0.5f))
			{
				
				// A shake fires only when nothing else is in progress and no finger is holding the
				// trigger.
				if (!needsBump && !isFiring && !isBusy && !triggerHeldDown)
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
	/// Runs camera easing, back and menu keys, magazine falling, slide-pull detection and per-press
	/// input routing every frame.
	/// </summary>
	void Update ()
	{

		
		// Eases the camera toward the position for the current zoom state: normal view, zoomedOut
		// (stock raised) or zoomedIn.
		if (!zoomedIn && !zoomedOut)
			{
				if (!stockActive) 
				{
					// With timeScale 0.25 a 60 fps frame has deltaTime about 0.0042; dividing by
					// slowMoFactor 0.25 restores about 0.0167, so the lerp weight stays near 0.42
					// per frame in both modes.
					if (mainCamera.transform.position != originalCameraPosition + new Vector3(0, 0, viewDifferentOffset)) cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				}
				
				else
				{
					// With the stock attached only z is eased, leaving x and y to the camera
					// control script.
					if (mainCamera.transform.position.z != (originalCameraPosition.z + viewDifferentOffset))
					{
						float tempZ;
						tempZ = tempZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
						Vector3 TempVect;
						cameraTransform.position = TempVect = new Vector3(cameraTransform.position.x, cameraTransform.position.y, tempZ);
					}
				}
			}
			
			else if (zoomedOut)
			{
				if (mainCamera.transform.position != originalCameraPosition + new Vector3(-0.2f,0, viewDifferentOffset)) cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.2f,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
			}
			
			else 
			{
				if (mainCamera.transform.position.z != (originalCameraPosition.z + viewDifferentOffset))
				{
					float tempZ;
					tempZ = tempZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
					Vector3 TempVect1;
					cameraTransform.position = TempVect1 = new Vector3(cameraTransform.position.x, cameraTransform.position.y, tempZ);
				}
				
			}
		
		
		
		// Back key returns to gun selection through the loading scene, resetting timeScale first
		// so slow motion does not carry over.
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
		
		// A detached magazine that is not being held falls with growing speed: 0.05 on the first
		// frame, then 0.065, 0.08 and so on.
		if (!ammoAttached && ammoOnscreen) 
		{
			if (!ammoControlTouched) 
			{
				ammoTransform.localPosition = ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoTransform.localPosition.y- (0.05f + ammoAcceleration), ammoTransform.localPosition.z); 
				
				ammoAcceleration += 0.015f;
			}
			// Once it drops below local y -7 it is off screen, and a replacement is fetched.
			if (ammoTransform.localPosition.y < -7)
			{
				ammoOnscreen = false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration = 0;
			}
			
		}
		
		// A replacement magazine only falls after it has been grabbed once and then let go.
		if (newAmmoOnScreen && !ammoAttached)
		{
			if (!ammoControlTouched && newAmmoTouchedOnce)
			{
				ammoTransform.localPosition = ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoTransform.localPosition.y- (0.05f + ammoAcceleration), ammoTransform.localPosition.z); 
				ammoAcceleration += 0.015f;
			}
			
			if (ammoTransform.localPosition.y < -7)
			{
				newAmmoOnScreen = false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration = 0;
				newAmmoTouchedOnce = false;
			}
		}
		
		
		// The pull-back sound, the tutorial step and the ejection of a chambered round happen once
		// per slide pull, the first frame the slide passes 0.09.
		if (userSliding)
		{
			if(slideCalc < 0.09f)
			{
				if (!hammerSoundHasTriggered)
				{
					// Snaps the slide to just past the threshold so it sits at the fully pulled
					// position.
					slide.transform.position = slide.transform.position = new Vector3(0.091f, slide.transform.position.y, slide.transform.position.z);
					audio.PlayOneShot(pullBack);
					hammerSoundHasTriggered = true;
					
					if (ammo > 0) TutorialStep(2);
					else TutorialStep(4);
					
					// Pulling the slide on a chambered round throws out that unfired round.
					if (chambered && !isFiring) StartCoroutine(EjectBullet());
				}
			}
		
		}
		
		
		// A new press is routed to the hit tests for the current screen: the gun view, the
		// accessories menu or the settings menu.
		if (Input.GetMouseButtonDown(0) && firstTouch)
		{
			
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			
			fingerPos = Input.mousePosition;
			
			if (!isSettingsMenu)
			{
				CheckTutorial();
				CheckFireMode();
				CheckOtherSide();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				CheckColliders();
			}
			
			else if (isAccessoriesMenu)
			{
				CheckStock();
				CheckScope();
				CheckGrip();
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
		
		// Release ends any hold: it advances the tap reference, starts the short auto-fire grace
		// window and resets the slide, trigger and magazine drags.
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
				if (userSliding)
				{
					userSliding = false;
					audio.PlayOneShot(letGo);
					
					topLock = false;
					topLockOffset = 0;
					
					// Releasing a fully pulled slide chambers a round if the magazine has any,
					// taking it from the count; with an empty magazine the chamber is left empty.
					if (hammerSoundHasTriggered)
					{
						if (ammo == 0) chambered = false;
						if (ammo > 0)
						{
							chambered = true;
							--ammo;
							UpdateClip();
							TutorialStep(3);
						}
					}
					hammerSoundHasTriggered = false;
					
					slideOffsetCalc = false;
					slide.transform.position = slide.transform.position = new Vector3(slideReturnPosition, slide.transform.position.y, slide.transform.position.z );
				}
				
				triggerOffsetCalc = false;
				triggerPulledBack = false;
				trigger.transform.localPosition = trigger.transform.localPosition = new Vector3(localTriggerReturnPosition, trigger.transform.localPosition.y, trigger.transform.localPosition.z );
				
				// Colliders switched off when a magazine drag starts are restored here.
				otherColliders.SetActiveRecursively(true);
				magazineCollider.active = true;
				if (ammoControlTouched) 
				{
					 // A magazine still in the gun springs back to rest, and the enlarged drag
					 // collider is shrunk back.
					 if (ammoAttached) ammoTransform.localPosition = ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoCrateReturnPosition, ammoTransform.localPosition.z);
					magazineBoxCollider.size = new Vector3(0.120f, 0.25f, 0.05f);
				}
				ammoControlTouched = false;
			}
		} else {
			// The first release only arms input; nothing else is processed for it.
			firstTouch = true;
		}
		}
		
		 // While held, SlideTouch runs each frame to follow the finger on the slide, magazine or
		 // trigger.
		 if (Input.GetMouseButton(0))
		 {
			 if (firstTouch){
			 mouseX = (int)Input.mousePosition.x;
			 mouseY = (int)Input.mousePosition.y;
			
			
			 if (!isSettingsMenu)	StartCoroutine(SlideTouch());
			 }
		 }
	}
	
	/// <summary>
	/// A tap on the zoom button starts a zoom step unless one is already running.
	/// </summary>
	public void CheckZoom()
	{
		if (GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming) 
		{
			StartCoroutine(Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}
	
	
	
	public void CheckBackToGunSelection()
	{
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos)) 
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}
	
	/// <summary>
	/// Moves between the three zoom states in fixed field-of-view steps of one degree every 0.016
	/// seconds, then sets the exact end value.
	/// </summary>
	public IEnumerator Zoom()
	{
		
		if (zoomedOut)
		{
			zooming = true;
			zoomedOut = false;
			cameraControlScript.zoomedOut = false;
			if (stockActive) cameraControlScript.moveTouchPad.StartCoroutine( cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.texture = zoomButtonInactiveGUI;
			
			// Zoomed out to normal: 27.75, 26.75 down to 19.75, nine steps, then 18.25.
			for (float i = 27.75f; i > 19; i--)
			{
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, 0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		}
		
		else if (zoomedIn)
		{ 
			// Leaving the close view with the stock attached goes to the zoomed-out stock view
			// instead of the normal one.
			if (stockActive)
			{
				zooming = true;
				zoomedIn = false;
				zoomedOut = true;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.zoomedOut = true;
				cameraControlScript.moveTouchPad.StartCoroutine( cameraControlScript.moveTouchPad.HideGUI());
				GUIZoomButton.texture = zoomButtonInactiveGUI;
				
				// Steps from 9 to 26, eighteen steps, then settles at 27.75.
				for (float i = 9; i < 27; i++)
				{
					mainCamera.fieldOfView = i;
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.2f,0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
					yield return new WaitForSeconds(0.016f * slowMoFactor);
				}
			
				mainCamera.fieldOfView = 27.75f;
				zooming = false;
			}
			else 
			{
				zooming = true;
				zoomedIn = false;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.moveTouchPad.StartCoroutine( cameraControlScript.moveTouchPad.HideGUI());
				GUIZoomButton.texture = zoomButtonInactiveGUI;
				
				// Steps from 9 to 17, nine steps, then settles at 18.25 without moving the camera.
				for (float i = 9; i < 18; i++)
				{
					mainCamera.fieldOfView = i;
					yield return new WaitForSeconds(0.016f * slowMoFactor);
				}
			
				mainCamera.fieldOfView = 18.25f;
				zooming = false;
			}
		}
		
		else
		{
			// Entering the close view closes the tutorial first.
			if (isTutorialOn) ToggleTutorialObjects();
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine( cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.texture = zoomButtonActiveGUI;
			
			// Normal to zoomed in: 18.2 down to 10.2, nine steps, ending at 9.175 while the camera
			// moves toward the sight.
			for (float i = 18.2f; i > 10; i--)
			{
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.157281f,-0.00102f, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}
	}
	
	/// <summary>
	/// Moves from the normal view to the zoomed-out stock view, 18.25 to 26.25 in nine steps, then
	/// 27.75.
	/// </summary>
	public IEnumerator StockZoom()
	{
		zooming = true;
		zoomedIn = false;
		zoomedOut = true;
		cameraControlScript.zoomedIn = false;
		cameraControlScript.zoomedOut = true;
		cameraControlScript.moveTouchPad.StartCoroutine( cameraControlScript.moveTouchPad.HideGUI());
		
		for (float i = 18.25f; i < 27; i++)
			{
				mainCamera.fieldOfView = i;
				// This lerp does not divide by slowMoFactor, unlike the ones in Zoom.
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.2f,0, viewDifferentOffset), Time.deltaTime * 25);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			
		mainCamera.fieldOfView = 27.75f;
		zooming = false;
	}
	
	public void CheckSlowMo()
	{
		if (slowMoGUI.guiTexture.HitTest(fingerPos))
		{
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}
	/// <summary>
	/// Toggles slow motion, setting timeScale, audio pitch, the shared slowMoFactor, the camera and
	/// touch pad speed and the spin frame time together so they stay consistent.
	/// </summary>
	public void SlowMo()
	{
		if (isSlowMo)
		{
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
		}
		
		else
		{
			audio.PlayOneShot(menuSound2);
			isSlowMo = true;
			newMuzzleAnimationScript.isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = .25f;
			slowMoGUI.texture = slowMo2DTexture;
			Time.timeScale = 0.25f;
			slowMoFactor = 0.25f;
			audio.pitch = 0.75f;
			cameraControlScript.speed = 2;
			animationFrameTime = 0.010f;
			
		}
	}
	
	public void CheckLimitedAmmo()
	{
		if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos))
		{
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Toggles unlimited ammo; switching it on also refills the magazine to 30.
	/// </summary>
	public void LimitAmmo()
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
			ammo = 30;
			UpdateClip();
		}
	}
	
	public void CheckThumbstick()
	{
		if (thumbstickControlGUI.guiTexture.HitTest(fingerPos))
		{
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Toggles the thumbstick direction and saves it under the same PlayerPrefs key that Start
	/// reads.
	/// </summary>
	public void SetThumbstick()
	{
		if (regularThumbstick)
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
	
	
	public void CheckAccessories()
	{
		if (GUIControlAccessoriesTab.guiTexture.HitTest(fingerPos))
		{
			ChooseAccessories();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Swaps the settings panel for the accessories panel with its stock, scope and grip buttons.
	/// </summary>
	public void ChooseAccessories()
	{
		isAccessoriesMenu = true;
		audio.PlayOneShot(menuSound2);
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		
		accessoriesMenuGUI.enabled = true;
		
		gripGUI.enabled = true;
		stockGUI.enabled = true;
		scopeGUI.enabled = true;
	}
	
	public void CheckStock()
	{
		if (stockGUI.guiTexture.HitTest(fingerPos)) ToggleStock();
	}
	
	/// <summary>
	/// Removing the stock returns the camera to the normal view; adding it moves to the zoomed-out
	/// view.
	/// </summary>
	public void ToggleStock()
	{
		if (stockActive)
		{
			stockActive = false;
			cameraControlScript.stockActive = false;
			audio.PlayOneShot(menuSound1);
			stockGUI.texture = stockDetachedGUI;
			
			// Only the model for the current viewing side is shown or hidden; ToggleOtherSide
			// swaps it when the side changes.
			if (viewNormal) stock.renderer.enabled = false;
			else stockOtherSide.renderer.enabled = false;
			
			if (!zoomedIn && !zoomedOut)
			{
				cameraControlScript.moveTouchPad.StartCoroutine( cameraControlScript.moveTouchPad.HideGUI());
				StartCoroutine(ReturnCamera());
			}
			
			// The first Zoom runs up to its first yield at once and clears zoomedOut, so the
			// second check only fires when the gun was zoomed in.
			if (zoomedOut) StartCoroutine(Zoom());
			if (zoomedIn) StartCoroutine(Zoom());
		}
		
		else
		{
			stockActive = true;
			cameraControlScript.stockActive = true;
			audio.PlayOneShot(menuSound2);
			stockGUI.texture = stockAttachedGUI;
			
			if (viewNormal) stock.renderer.enabled = true;
			else stockOtherSide.renderer.enabled = true;
			
			if (!zoomedIn && !zoomedOut)
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
				StartCoroutine(StockZoom());
			}
			// Zoom now sees stockActive true, so it moves from the close view to the zoomed-out
			// view.
			if (zoomedIn) StartCoroutine(Zoom());
		}
	}
	
	public void CheckScope()
	{
		if (scopeGUI.guiTexture.HitTest(fingerPos)) ToggleScope();
	}
	
	public void ToggleScope()
	{
		if (scopeActive)
		{
			scopeActive = false;
			audio.PlayOneShot(menuSound1);
			scopeGUI.texture = scopeDetachedGUI;
			
			if (viewNormal) scope.renderer.enabled = false;
			else scopeOtherSide.renderer.enabled = false;
		}
		
		else
		{
			scopeActive = true;
			audio.PlayOneShot(menuSound2);
			scopeGUI.texture = scopeAttachedGUI;
			if (viewNormal) scope.renderer.enabled = true;
			else scopeOtherSide.renderer.enabled = true;
		}
	}
	
	public void CheckGrip()
	{
		if (gripGUI.guiTexture.HitTest(fingerPos)) ToggleGrip();
	}
	
	public void ToggleGrip()
	{
		if (gripActive)
		{
			gripActive = false;
			audio.PlayOneShot(menuSound1);
			gripGUI.texture = gripDetachedGUI;
			
			if (viewNormal) grip.renderer.enabled = false;
			else gripOtherSide.renderer.enabled = false;
		}
		
		else
		{
			gripActive = true;
			audio.PlayOneShot(menuSound2);
			gripGUI.texture = gripAttachedGUI;
			if (viewNormal) grip.renderer.enabled = true;
			else gripOtherSide.renderer.enabled = true;
		}
	}
	
	/// <summary>
	/// Eases the camera back to the normal resting position over 31 short waits.
	/// </summary>
	public IEnumerator ReturnCamera()
	{
		
		for (int i = 1; i < 32; i++)
			{
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, 0, viewDifferentOffset), Time.deltaTime * 25);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
	}
	
		
	public void CheckOtherSide()
	{
		if (otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide) StartCoroutine(ToggleOtherSide() );
	}
	
	/// <summary>
	/// Turns the view to the other side of the gun in two stages: the camera first eases to an
	/// intermediate offset, then renderers swap and the camera yaw flips.
	/// </summary>
	public IEnumerator ToggleOtherSide()
	{
		// Blocks a second toggle and slide dragging until the move is done.
		movingToOtherSide = true;
		if (viewNormal)
		{	
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			// The wait is scaled by slowMoFactor, so it lasts about 0.25 real seconds in both
			// speed modes.
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			
			gunBack.renderer.enabled = true;
			gunBody.renderer.enabled = false;
			slide.renderer.enabled = true;
			innerBarrel.renderer.enabled = false;
			chamber.renderer.enabled = false;
			fireModeSwitch.renderer.enabled = false;
			fireModeSwitchOtherSide.renderer.enabled = true;
			
			if (gripActive)
			{
				gripOtherSide.renderer.enabled = true;
				grip.renderer.enabled = false;
			}
			
			if (stockActive)
			{
				stockOtherSide.renderer.enabled = true;
				stock.renderer.enabled = false;
			}
			
			if (scopeActive)
			{
				scopeOtherSide.renderer.enabled = true;
				scope.renderer.enabled = false;
			}
			
			// A negative x scale mirrors the clip indicator so it reads correctly from this side.
			clipIndicator.transform.localScale = new Vector3(-0.0986f, 0.3125f, 1);
			if (isTutorialOn) TutorialStep(tutorialStep);
			
			int tempAngle;
			Vector3 TempVect3;
			// Yaw 180 points the camera at the other side of the gun.
			mainCamera.transform.localEulerAngles = TempVect3 = new Vector3
			(
				mainCamera.transform.localEulerAngles.x,
				tempAngle = 180,
				mainCamera.transform.localEulerAngles.z
			);
			viewDifferentOffset = 3.35f;
			viewHeightJumpOffset = 0;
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
			chamber.renderer.enabled = true;
			innerBarrel.renderer.enabled = true;
			gunBody.renderer.enabled = true;
			slide.renderer.enabled = false;
		
			if (gripActive)
			{
				grip.renderer.enabled = true;
				gripOtherSide.renderer.enabled = false;
			}
			
			if (stockActive)
			{
				stock.renderer.enabled = true;
				stockOtherSide.renderer.enabled = false;
			}
			
			if (scopeActive)
			{
				scope.renderer.enabled = true;
				scopeOtherSide.renderer.enabled = false;
			}
			
			fireModeSwitch.renderer.enabled = true;
			fireModeSwitchOtherSide.renderer.enabled = false;
			
			if (isTutorialOn) TutorialStep(tutorialStep);
			clipIndicator.transform.localScale = new Vector3(0.0986f, 0.3125f, 1);
			
			int tempAngle;
			Vector3 TempVect4;
			mainCamera.transform.localEulerAngles = TempVect4 = new Vector3
			(
				mainCamera.transform.localEulerAngles.x,
				tempAngle = 0,
				mainCamera.transform.localEulerAngles.z
			);
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
	}
		
	public void CheckFireMode()
	{
		if (switchIndicator.guiTexture.HitTest(fingerPos)) ToggleFireMode();
	}
	
	/// <summary>
	/// Plays the animation for the new selector position and updates the indicator.
	/// </summary>
	public void ToggleFireMode()
	{
		audio.PlayOneShot(menuSound1);
		
		switch (fireMode)
		{
			case 0: 
				fireMode = 1;
				animateGunBody.animation.Play("FireSemi");
				switchIndicator.texture = switchSemi;
				break;
				
			case 1:
				fireMode = 2;
				animateGunBody.animation.Play("FireSafety");
				switchIndicator.texture = switchSafe;
				break;
			
			case 2: 
				fireMode = 0;
				animateGunBody.animation.Play("FireAuto");
				switchIndicator.texture = switchAuto;
				break;
		}
	}
	
	/// <summary>
	/// Opens settings from the gun view, or goes from the accessories panel back to the settings
	/// panel.
	/// </summary>
	public void CheckSettings()
	{
		if (!isAccessoriesMenu)
		{
			if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy) StartCoroutine(ToggleSettings() );
		}
		
		else
		{
			if (GUIControlSettingsTab.guiTexture.HitTest(fingerPos)) 
			{
				backToSettings = true;
				StartCoroutine(ToggleSettings() );
			}
		}
	}
	
	/// <summary>
	/// Switches between the gun view, the settings panel and the accessories panel, showing and
	/// hiding the matching GUI elements; isBusy is held for one frame so the same press cannot fire
	/// or reopen a menu.
	/// </summary>
	public IEnumerator ToggleSettings()
	{
		isBusy = true;
		if (isSettingsMenu)
		{
			// Closing from the accessories panel returns straight to the gun view.
			if (isAccessoriesMenu && !backToSettings)
			{
				audio.PlayOneShot(menuSound1);
				isSettingsMenu = false;
				isAccessoriesMenu = false;
				accessoriesMenuGUI.enabled = false;
				stockGUI.enabled = false;
				scopeGUI.enabled = false;
				gripGUI.enabled = false;
			
			
				isSettingsMenu = false;
				GUISettingsButton.texture = settingsButtonInactiveGUI;
				settingsMenuGUI.enabled = false;
				slowMoGUI.enabled = false;
				unlimitedAmmoGUI.enabled = false;
				thumbstickControlGUI.enabled = false;
				
				otherSideGUI.enabled = true;
				topMenuGUI.enabled = false;
			}
			
			else if (isAccessoriesMenu && backToSettings)
			{
				audio.PlayOneShot(menuSound2);
				isSettingsMenu = true;
				isAccessoriesMenu = false;
				
				stockGUI.enabled = false;
				scopeGUI.enabled = false;
				gripGUI.enabled = false;
				GUISettingsButton.texture = settingsButtonActiveGUI;
				
				settingsMenuGUI.enabled = true;
				accessoriesMenuGUI.enabled = false;
				slowMoGUI.enabled = true;
				unlimitedAmmoGUI.enabled = true;
				thumbstickControlGUI.enabled = true;
				otherSideGUI.enabled = false;
				
				topMenuGUI.enabled = true;
				backToSettings = false;
				if (isTutorialOn) ToggleTutorialObjects();
			}
			
			else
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
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			isAccessoriesMenu = false;
			stockGUI.enabled = false;
			scopeGUI.enabled = false;
			gripGUI.enabled = false;
			GUISettingsButton.texture = settingsButtonActiveGUI;
			
			settingsMenuGUI.enabled = true;
			accessoriesMenuGUI.enabled = false;
			slowMoGUI.enabled = true;
			unlimitedAmmoGUI.enabled = true;
			thumbstickControlGUI.enabled = true;
			otherSideGUI.enabled = false;
			
			topMenuGUI.enabled = true;
			if (isTutorialOn) ToggleTutorialObjects();
		}
		yield return null;
		isBusy = false;
	}
	
	/// <summary>
	/// A tap outside the settings panel closes it, except on the gun-selection button, which leaves
	/// the scene instead.
	/// </summary>
	void CheckCloseSettings()
	{
		if (
			!settingsMenuGUI.guiTexture.HitTest(fingerPos) &&
			isSettingsMenu &&
			!GUIControlSelectGun.guiTexture.HitTest(fingerPos)
			)
			StartCoroutine(ToggleSettings() );
	}
	
	public void CheckTutorial()
	{
		if (GUITutorialButton.guiTexture.HitTest(fingerPos)) ToggleTutorialObjects();
	}
	
	/// <summary>
	/// Turning the tutorial on first cancels slow motion and any stock or close zoom so the
	/// tutorial markers line up with the normal view.
	/// </summary>
	public void ToggleTutorialObjects()
	{
		if (!isTutorialOn)
		{
			if (isSlowMo) SlowMo();
			isTutorialOn = true;
			tutorialText.enabled = true;
			GUITutorialButton.texture = tutorialButtonActiveGUI;
			if (stockActive) ToggleStock();
			else if (zoomedIn) StartCoroutine(Zoom());
			TutorialStep(tutorialStep);
		}
		
		else
		{
			isTutorialOn = false;
			tutorialText.enabled = false;
			TutorialArrow.enabled = false;
			GUITutorialButton.texture = tutorialButtonInactiveGUI;
			
			if (TutorialTrigger.enabled) StartCoroutine (FadeOut(TutorialTrigger));
			if (TutorialSlide.enabled) StartCoroutine (FadeOut (TutorialSlide));
		}
	}
	
	/// <summary>
	/// Eases the tutorial arrow toward arrowDestination for as long as the tutorial stays on step
	/// 1.
	/// </summary>
	public IEnumerator AnimateArrow()
	{
		TutorialArrow.enabled = true;
		Transform arrowTransform;
		arrowTransform = TutorialArrow.transform;
		arrowAnimating = true;
		while (tutorialStep == 1 && isTutorialOn)
		{
			
			float TempFloat;
			Vector3 TempVect5;
			arrowTransform.position = TempVect5 = new Vector3(TempFloat = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor),
															arrowTransform.position.y,
															arrowTransform.position.z);
			yield return new WaitForSeconds(0.016f);
			
		}
		arrowAnimating = false;
	}
	
	
	/// <summary>
	/// Fire button: marks the trigger as held and fires one shot when the gun is free.
	/// </summary>
	public void CheckFireButton()
	{
		if (GUIFireButton.guiTexture.HitTest(fingerPos))
		{
			triggerHeldDown = true;
			
			// A press within 0.11 seconds of the last release keeps the old reference, which no
			// longer matches, so that press fires a single shot without starting an automatic run.
			if (!autoFireHold) currentTapReference = triggerTapReference;
			
			if (!isBusy && !isFiring)
			FireFromButton();
		}
	}
	
	/// <summary>
	/// Opens the short window after a release during which a new press does not restart automatic
	/// fire.
	/// </summary>
	public IEnumerator AutoFireHold()
	{
		autoFireHold = true;
		yield return new WaitForSeconds(0.11f);
		autoFireHold = false;
	}
	
	/// <summary>
	/// Fires once if a round is chambered; on safe it returns before any counting, and with nothing
	/// chambered it clicks.
	/// </summary>
	public void FireFromButton()
	{
		if (!isBusy)
		{
			if (chambered)
			{
				if (fireMode != 2) FireGun();
				else return;
			
				if (fireMode == 0) StartCoroutine(ConstantFireTimer());
			
				// The chambered round is the last one when the magazine is empty, so the chamber
				// empties; otherwise the next round comes from the magazine.
				if (ammo == 0) chambered = false;
				if (ammo > 0)
				{
					ammo--;
					UpdateClip();
				}
			
				if (unlimitedAmmo && needsBump) chambered = false;
			
				
			
				if (fireMode == 0) StartCoroutine (triggerHold());
			}
		
			else
			{
				audio.PlayOneShot(emptyClick);
			}
		
			GUIFireButton.texture = fireButtonActiveGUI;
		}
	}
	
	/// <summary>
	/// Schedules the next automatic shot 0.07 seconds later, only if the same press is still
	/// active.
	/// </summary>
	IEnumerator ConstantFireTimer()
	{
		yield return new WaitForSeconds(0.07f);
		if (triggerTapReference == currentTapReference) CheckAutoFire();
	}
	
	/// <summary>
	/// Each automatic shot schedules the next, so holding gives one shot every 0.07 seconds until
	/// release or until the chamber empties.
	/// </summary>
	public void CheckAutoFire()
	{
		if (triggerHeldDown)
		{
			if (chambered)
			{
				FireGun();
				StartCoroutine(ConstantFireTimer());
			
				if (ammo == 0) chambered = false;
				if (ammo > 0)
				{
					ammo--;
					UpdateClip();
				}
			
				if (unlimitedAmmo && needsBump) chambered = false;
			}
		
			else
			{
				audio.PlayOneShot(emptyClick);
			}
		}
	}
	
	/// <summary>
	/// Reload button starts a reload, or a bump when one is pending.
	/// </summary>
	void CheckReloadButton ()
	{
		if (GUIControlReload.guiTexture.HitTest(fingerPos))
		{
			if (!needsBump)
			{
				cameraControlScript.SetNavigate(false);
				StartCoroutine(Reload());
				
			}
			else
			{
				needsBump = false;
				StartCoroutine(Bump());
			}
		}
	}
	
	/// <summary>
	/// After a dropped magazine leaves the screen, plays the sound and animation for a new one and,
	/// 1.5 seconds later, marks it ready to be dragged in.
	/// </summary>
	IEnumerator GetNewAmmo()
	{
		gettingAmmo = true;
		audio.PlayOneShot(reload3);
		clipIndicator.enabled = true;
		yield return new WaitForSeconds(1);
		animateGunBody.animation.Rewind("ClipAppear");
		animateGunBody.animation.Play("ClipAppear");	
		yield return new WaitForSeconds(0.5f);
		newAmmoOnScreen = true;
		ammoNeedsGuiding = true;
		gettingAmmo = false;
	}
	
	
	
	/// <summary>
	/// Reloads in one go: either the full reload animation or, if a new magazine is already on
	/// screen, only the insert; the count becomes 30 after 0.8 seconds.
	/// </summary>
	public IEnumerator Reload()
	{
		if (!isBusy && !isFiring)
		{
			isBusy = true;
			// The count is zeroed at once so no shot can use the old magazine during the
			// animation.
			ammo = 0;
			if (!newAmmoOnScreen)
			{
				if (!isSlowMo) Time.timeScale = 0.75f;
				
				animateGunBody.animation.Rewind("Reload");
				animateGunBody.animation.Play("Reload");
				
			}
			
			else
			{
				animateGunBody.animation.Rewind("InsertClip");
				animateGunBody.animation.Play("InsertClip");
				ammoOnscreen = true;
				newAmmoOnScreen = false;
				ammoNeedsGuiding = false;
				newAmmoTouchedOnce = false;
				ammoAttached = true;
				
			}
			
			audio.PlayOneShot(reload1);
			yield return new WaitForSeconds(0.8f);
			audio.PlayOneShot(reload2);
			clipFull.active = true;
			isBusy = false;
			ammo = 30;
			UpdateClip();
			// Sends the tutorial to slide pulling if nothing is chambered, otherwise to firing.
			if (!chambered) TutorialStep(1);
			else TutorialStep(3);
			
		}
	}
	
	/// <summary>
	/// Refills to 30 and plays the bump animation that matches the slide lock state.
	/// </summary>
	public IEnumerator Bump()
	{
		ammo = 30;
		UpdateClip();
		audio.PlayOneShot(reload3);
		
		if (!topLock)
		{
			animateGunBody.animation.Rewind("Bump");
			animateGunBody.animation.Play("Bump");
			
		}
		
		else
		{
			animateGunBody.animation.Rewind("BumpToplock");
			animateGunBody.animation.Play("BumpToplock");
		}
		
		yield return new WaitForSeconds(0.3f);
		
		
	}
	
	/// <summary>
	/// Raycasts the press up to 5 units into the scene and acts on the torch, selector switch or
	/// trigger collider it hits.
	/// </summary>
	public void CheckColliders()
	{
		if (!isFiring)
		{
			Ray screenRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(screenRay, out hit, 5))
			{
				// The torch switch can only be reached from the other side of the gun.
				if (hit.collider.name == "TorchControl" && !viewNormal)
				{
					
					if (torchlightOn)
					{
						audio.PlayOneShot(menuSound1);
						torchlightOn = false;
						torchLight.renderer.enabled = false;
					}
					else
					{
						audio.PlayOneShot(menuSound2);
						torchlightOn = true;
						torchLight.renderer.enabled = true;
					}
				}
				
				if (hit.collider.name == "SelectorSwitchControl")
				{
					ToggleFireMode();
				}
				
				
				// In the close view the trigger is dragged through SlideTouch instead, so a tap
				// here is ignored.
				if (hit.collider.name == "TriggerControl" && !zoomedIn)
				{
					
					triggerHeldDown = true;
					cameraControlScript.SetNavigate(false);
					
					if (!autoFireHold) currentTapReference = triggerTapReference;
					
					if (!isBusy)
					{
						if (chambered)
						{
							if (fireMode != 2) FireGun();
							else return;
						
							if (fireMode == 0) StartCoroutine(ConstantFireTimer());
						
							if (ammo == 0) chambered = false;
							if (ammo > 0)
							{
								ammo--;
								UpdateClip();
							}
						
							if (unlimitedAmmo && needsBump) chambered = false;
						
							
						
							// The isFiring hold lasts 0.2 seconds in automatic and 0.08 seconds
							// otherwise, blocking other firing paths meanwhile.
							if (fireMode == 0) 
								StartCoroutine (triggerHold());
							
							else StartCoroutine (SlowTriggerHold());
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
	/// Plays the shot animation, ejects a shell and shows the muzzle flash and sound; ammo counting
	/// is left to the caller.
	/// </summary>
	void FireGun()
	{
		if (isTutorialOn && !firstBulletFired)
		{
			firstBulletFired = false;
			StartCoroutine(FadeOut(TutorialTrigger));
		}
		
		if (ammo == 0) TutorialStep(4);
		
		animateGunBody.animation.Rewind("Fire");
		animateGunBody.animation.Play("Fire");
		StartCoroutine(EjectShell());
		Flash();
	}

	/// <summary>
	/// Ejects the next pooled shell 0.065 seconds after the shot and plays its landing sound 0.5 to
	/// 1.0 seconds later.
	/// </summary>
	public IEnumerator EjectShell()
	{
		yield return new WaitForSeconds(0.065f);
		GameObject ejectedShell = null;
		int tempCase = ejectShellReference;
		
		if (tempCase == 1) ejectedShell = shell1;
		else if (tempCase == 2) ejectedShell = shell2;
		else if (tempCase == 3) ejectedShell = shell3;
		else if (tempCase == 4) ejectedShell = shell4;
		else if (tempCase == 5) ejectedShell = shell5;
		else if (tempCase == 6) ejectedShell = shell6;
		else if (tempCase == 7) ejectedShell = shell7;
		else if (tempCase == 8) ejectedShell = shell8;
		else if (tempCase == 9) ejectedShell = shell9;
		else if (tempCase == 10) ejectedShell = shell10;
		else if (tempCase == 11) ejectedShell = shell11;
		else if (tempCase == 12) ejectedShell = shell12;
		else if (tempCase == 13) ejectedShell = shell13;
		else if (tempCase == 14) ejectedShell = shell14;
		
		// Resets the shell texture to its first frame before the spin animation starts.
		ejectedShell.renderer.material.SetTextureOffset("_MainTex", new Vector2 (0.125f, 0));
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		// Cycles 1 to 14: after 14 the modulo gives 0 and the increment gives 1.
		ejectShellReference %= 14;
		ejectShellReference++;
		
		int spinSpeed = 0;
		// In slow motion the spin randomly runs at normal or double speed.
		if (isSlowMo) spinSpeed = Random.Range(0, 2);
		
		StartCoroutine(ShellSpin(ejectedShell, spinSpeed));
		// Integer Random.Range gives 0 to 5, so the landing sound comes 0.5 to 1.0 seconds after
		// ejection.
		float waitTime = Random.Range(0, 6);
		waitTime /= 10;
		
		yield return new WaitForSeconds(0.5f + waitTime);
		
		shellSoundMaker[shellSoundEmitter].Stop();
		shellSoundMaker[shellSoundEmitter].Play();
		shellSoundEmitter++;
		if (shellSoundEmitter == shellSoundMaker.Length) shellSoundEmitter = 0;
		
	}
	
	/// <summary>
	/// Steps a shell through a sprite sheet by texture offset: 0.125 per column, eight columns, and
	/// 0.0625 per row.
	/// </summary>
	public IEnumerator ShellSpin(GameObject shell, int fast)
	{
		yield return new WaitForSeconds(0.02f);
		float i = 0;
		while (i < 8)
		{
			for (int j = 0; j < 8; j++)
			{
					shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * j, i * -0.0625f));
					yield return new WaitForSeconds(animationFrameTime);
					// With fast set to 1 every other column is skipped, showing columns 0, 2, 4
					// and 6.
					j += fast;
			}
			i++;
		}
		
		i = 0;
		// The last six rows always show every other column, since j also advances inside the loop.
		while (i < 6)
		{
			for (int j = 0; j < 8; j++)
			{
					
					shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * j, i * -0.0625f));
					yield return new WaitForSeconds(animationFrameTime);
					j++;
					
			}
			i++;
		}
	}
	
	/// <summary>
	/// Alternates between two rows of a 16-column sheet for 31 columns.
	/// </summary>
	IEnumerator ShellSpinFast(GameObject shell)
	{
		yield return new WaitForSeconds(0.02f);
		
		for (int i = 1; i < 32; i++)
		{
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, 0));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0625f * i, -0.0625f));
			yield return new WaitForSeconds(animationFrameTime);
		}
	}
	
	/// <summary>
	/// Shows the indicator texture for the current count; counts outside 0 to 30 leave it
	/// unchanged.
	/// </summary>
	void UpdateClip()
	{
		switch (ammo)
		{
			case 0:
				clipIndicator.texture = ammo0;
				break;
				
			case 1:
				clipIndicator.texture = ammo1;
				// With unlimited ammo the count refills to 30 when it reaches 1, while the
				// indicator shows 1 until the next update.
				if (unlimitedAmmo) ammo = 30; 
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
				
			case 8:
				clipIndicator.texture = ammo8;
				break;
				
			case 9:
				clipIndicator.texture = ammo9;
				break;
				
			case 10:
				clipIndicator.texture = ammo10;
				break;
				
			case 11:
				clipIndicator.texture = ammo11;
				break;
				
			case 12:
				clipIndicator.texture = ammo12;
				break;
				
			case 13:
				clipIndicator.texture = ammo13;
				break;
				
			case 14:
				clipIndicator.texture = ammo14;
				break;
				
			case 15:
				clipIndicator.texture = ammo15;
				break;
				
			case 16:
				clipIndicator.texture = ammo16;
				break;
				
			case 17:
				clipIndicator.texture = ammo17;
				break;
				
			case 18:
				clipIndicator.texture = ammo18;
				break;
				
			case 19:
				clipIndicator.texture = ammo19;
				break;
				
			case 20:
				clipIndicator.texture = ammo20;
				break;
				
			case 21:
				clipIndicator.texture = ammo21;
				break;
				
			case 22:
				clipIndicator.texture = ammo22;
				break;
				
			case 23:
				clipIndicator.texture = ammo23;
				break;
				
			case 24:
				clipIndicator.texture = ammo24;
				break;
				
			case 25:
				clipIndicator.texture = ammo25;
				break;
				
			case 26:
				clipIndicator.texture = ammo26;
				break;
				
			case 27:
				clipIndicator.texture = ammo27;
				break;
				
			case 28:
				clipIndicator.texture = ammo28;
				break;
				
			case 29:
				clipIndicator.texture = ammo29;
				break;
			
			case 30:
				clipIndicator.texture = ammo30;
				break;
		}
	}
	
	/// <summary>
	/// A silenced shot only plays its sound; otherwise the muzzle flash animation restarts and the
	/// next pooled audio source plays the shot.
	/// </summary>
	public void Flash() 
	{
		if (silenced) audio.PlayOneShot(silencedGunShot);
		
		else
		{
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			
			soundMaker[soundEmitter].Stop();
			soundMaker[soundEmitter].Play();
			soundEmitter++;
			if (soundEmitter == soundMaker.Length) soundEmitter = 0;
		}
		
	}
	
	
	/// <summary>
	/// Throws out an unfired round from the pool, cycling indexes 1 to 7, and plays its landing
	/// sound 0.5 to 1.0 seconds later.
	/// </summary>
	public IEnumerator EjectBullet()
	{
		GameObject ejectedBullet = null;
		int tempCase = ejectBulletReference;
		
		if (tempCase == 1) ejectedBullet = bullet1;
		else if (tempCase == 2) ejectedBullet = bullet2;
		else if (tempCase == 3) ejectedBullet = bullet3;
		else if (tempCase == 4) ejectedBullet = bullet4;
		else if (tempCase == 5) ejectedBullet = bullet5;
		else if (tempCase == 6) ejectedBullet = bullet6;
		else if (tempCase == 7) ejectedBullet = bullet7;
		
		ejectedBullet.renderer.material.SetTextureOffset("_MainTex", new Vector2 (0, 0.5f));
		ejectedBullet.active = true;
		ejectedBullet.animation.Rewind("Eject");
		ejectedBullet.animation.Play("Eject");
		ejectBulletReference %= 7;
		ejectBulletReference++;
		
		int spinSpeed = 0;
		if (isSlowMo) spinSpeed = Random.Range(0, 2);
		
		StartCoroutine(BulletSpin(ejectedBullet, spinSpeed));
		float waitTime = Random.Range(0, 6);
		waitTime /= 10;
		
		yield return new WaitForSeconds(0.5f + waitTime);
		audio.PlayOneShot(shellFull);
		
	}
	
	/// <summary>
	/// Same sprite stepping as ShellSpin, but on the half of the sheet that starts at vertical
	/// offset 0.5.
	/// </summary>
	public IEnumerator BulletSpin(GameObject bullet, int fast)
	{
		yield return new WaitForSeconds(0.02f);
		float i = 0;
		while (i < 8)
		{
			for (int j = 0; j < 8; j++)
			{
					bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * j, 0.5f + (i * -0.0625f)));
					yield return new WaitForSeconds(animationFrameTime);
					j += fast;
			}
			i++;
		}
		
		i = 0;
		while (i < 6)
		{
			for (int j = 0; j < 8; j++)
			{
					
					bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * j, 0.5f + (i * -0.0625f)));
					yield return new WaitForSeconds(animationFrameTime);
					j++;
					
			}
			i++;
		}
	}
	
	
	
	/// <summary>
	/// Marks the gun as firing for 0.2 seconds.
	/// </summary>
	public IEnumerator triggerHold()
	{
		isFiring = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
	}
	
	/// <summary>
	/// Marks the gun as firing for 0.08 seconds.
	/// </summary>
	public IEnumerator SlowTriggerHold()
	{
		isFiring = true;
		yield return new WaitForSeconds(0.08f);
		isFiring = false;
	}
	/// <summary>
	/// Applies one texture to every gun part that shares the main material slot.
	/// </summary>
	public void SetFilteredTexture(Texture2D newTexture)
	{
		gunBody.renderer.material.SetTexture("_MainTex", newTexture);
		gunBack.renderer.material.SetTexture("_MainTex", newTexture);
		slide.renderer.material.SetTexture("_MainTex", newTexture);
		innerBarrel.renderer.material.SetTexture("_MainTex", newTexture);
		chamber.renderer.material.SetTexture("_MainTex", newTexture);
		scope.renderer.material.SetTexture("_MainTex", newTexture);
		scopeOtherSide.renderer.material.SetTexture("_MainTex", newTexture);
		trigger.renderer.material.SetTexture("_MainTex", newTexture);
		grip.renderer.material.SetTexture("_MainTex", newTexture);
		gripOtherSide.renderer.material.SetTexture("_MainTex", newTexture);
		stock.renderer.material.SetTexture("_MainTex", newTexture);
		stockOtherSide.renderer.material.SetTexture("_MainTex", newTexture);
		clipFull.renderer.material.SetTexture("_MainTex", newTexture);
		
	}
	
	void CheckSlide()
	{
		
	}
	
	void ToggleFilteredTexture()
	{
		
	}
	
	/// <summary>
	/// Runs once per held frame and raycasts the finger up to 5 units to drag the slide, the
	/// magazine or, in the close view, the trigger.
	/// </summary>
	public IEnumerator SlideTouch()
	{
		
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;
		
		if (Physics.Raycast (ray, out hit, 5) && !zooming)
		{
			if (hit.collider.name == "SlideControl" && !movingToOtherSide)
			{
				cameraControlScript.SetNavigate(false);
				// The first hit of a drag fixes the reference x, so later frames move the slide by
				// finger travel rather than jumping to the finger.
				if (!slideOffsetCalc)
				{
					slideOffset = hit.point.x;
					slideOffsetCalc = true;
				}
				
				// For example, with a rest x of 0.2 and the finger moved 0.12 left, slideCalc is
				// 0.08, below the 0.09 pull threshold in Update.
				slideCalc = slideReturnPosition + hit.point.x - slideOffset;
			
				// The slide moves only inside the open range from 0.045 up to its rest position;
				// outside it the slide holds its last spot.
				if (!(slideCalc <= 0.045f || slideCalc >= slideReturnPosition))
				{
					float posx;
					Vector3 TempVect6;
					slide.transform.position = TempVect6 = new Vector3(posx = slideCalc, slide.transform.position.y, slide.transform.position.z);
				}
				
				userSliding = true;
			}
			
			
			// Once a magazine drag starts it continues even if the ray leaves the magazine
			// collider.
			if (hit.collider.name == "MagazineControl" || ammoControlTouched)
			{
				if (!ammoControlTouched)
				{
					ammoControlTouched = true;
					ammoControlOriginalPosition = hit.point.y;
					ammoControlOriginalPositionX = hit.point.x;
					otherColliders.SetActiveRecursively(false);
					if (newAmmoOnScreen) newAmmoTouchedOnce = true;
					// A larger collider during the drag keeps the ray on the magazine as the
					// finger moves.
					magazineBoxCollider.size = new Vector3(0.300f, 0.3f, 0.05f);
				}
				ammoControlCurrentPosition = hit.point.y;
				ammoControlCurrentPositionX = hit.point.x;
			
				// A finger 0.02 units below its start gives an offset of -0.2.
				ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10;
				
				ammoControlOffsetX = ((ammoControlOriginalPositionX - ammoControlCurrentPositionX) * -10);
				
				if (ammoAttached)
				{
					// An attached magazine can only be pulled downward from rest.
					if (!(ammoControlOffset > 0))
					{
						float posy;
						Vector3 TempVect7;
						ammoTransform.localPosition = TempVect7 = new Vector3(ammoTransform.localPosition.x, posy = ammoCrateReturnPosition + ammoControlOffset, ammoTransform.localPosition.z);
					}
			
					// Pulling more than 0.25 below rest, about 0.025 units of finger travel,
					// detaches the magazine and empties the count.
					if (!(ammoControlOffset >= -0.25f || !ammoAttached ))
					{
						ammoAttached = false;
						ammo = 0;
						audio.PlayOneShot(reload1);
				
					}
				}
				
				else
				{
					if (ammoOnscreen)
					{
						float posy;
						Vector3 TempVect8;
						ammoTransform.localPosition = TempVect8 = new Vector3 	(	ammoTransform.localPosition.x, 
																					posy = ammoCrateReturnPosition + ammoControlOffset, 
																					ammoTransform.localPosition.z
																				);
					}
					
					if (newAmmoOnScreen)
					{
						// A new magazine follows the finger in both x and y from its start
						// position.
						ammoTransform.localPosition = newAmmoReturnPosition + new Vector3(ammoControlOffsetX, ammoControlOffset, 0);
						
						float angle;
						Vector3 TempVect9;
						// Tilt follows height: at local y -2.798 the z angle is (-2.798 + 0.7) *
						// 10, about -21 degrees.
						ammoTransform.localEulerAngles = TempVect9 = new Vector3 	(	ammoTransform.localEulerAngles.x, 
																						ammoTransform.localEulerAngles.y, 
																						angle = (ammoTransform.localPosition.y + 0.7f) * 10
																					);
						Vector3 ammoPosition = ammoTransform.localPosition;
						// The magazine seats when its centre is inside the well box, x between
						// -0.613 and 0.123 and y between -2.76 and -2.19; the start height lies
						// just below that range, so it has to be lifted a little.
						if (
							!(ammoPosition.x <= -0.613f) &&
							!(ammoPosition.x >= 0.123f) &&
							!(ammoPosition.y >= -2.19f) &&
							!(ammoPosition.y <= -2.76f) &&
							!ammoAttached 
							)
						{
						
							audio.PlayOneShot(reload2);
							
							animateGunBody.animation.Play("InsertClip");
							ammo = 30;
							UpdateClip();
							ammoOnscreen = true;
							newAmmoOnScreen = false;
							ammoNeedsGuiding = false;
							newAmmoTouchedOnce = false;
							ammoAttached = true;
							yield return new WaitForSeconds(0.5f);
						}
					}
				}
			}
			
			
			
			if (hit.collider.name == "TriggerControl" && zoomedIn)
			{
				cameraControlScript.SetNavigate(false);
				if (!triggerOffsetCalc)
				{
					triggerOffset = hit.point.x;
					triggerOffsetCalc = true;
				}
				
				// The trigger moves at half the finger's speed.
				triggerCalc = triggerReturnPosition + (hit.point.x - triggerOffset) / 2;
			
				// The trigger moves only between -0.213 and its rest position.
				if (!(triggerCalc <= -0.213f || triggerCalc >= triggerReturnPosition))
				{
					float negx;
					Vector3 TempVect10;
					trigger.transform.position = TempVect10 = new Vector3(negx = triggerCalc, trigger.transform.position.y, trigger.transform.position.z);
				}
			
				// Passing -0.211 fires once per pull; triggerPulledBack stays set until release.
				if (!(triggerCalc >= -0.211f || triggerPulledBack))
				{
					triggerPulledBack = true;
					
					triggerHeldDown = true;
					
					if (!autoFireHold) currentTapReference = triggerTapReference;
					
					if (!isBusy)
					{
						if (chambered)
						{
							if (fireMode != 2) FireGun();
							else yield break;
						
							if (fireMode == 0) StartCoroutine(ConstantFireTimer());
						
							if (ammo == 0) chambered = false;
							if (ammo > 0)
							{
								ammo--;
								UpdateClip();
							}
						
							if (unlimitedAmmo && needsBump) chambered = false;
						
							
						
							if (fireMode == 0) 
								StartCoroutine (triggerHold());
							
							else StartCoroutine (SlowTriggerHold());
						}
					
						else
						{
							audio.PlayOneShot(emptyClick);
						}
					}
				}
				
				triggerSliding = true;
			}
		}
		

			
	}
	
	/// <summary>
	/// Stores the new step and updates the tutorial text, arrow, slide marker and trigger marker;
	/// markers are only faded in or out while the tutorial is on.
	/// </summary>
	public void TutorialStep(int newStep)
	{
		tutorialStep = newStep;
		
		switch (tutorialStep)
		{
			case 1: 
				tutorialText.texture = tutorialStep1;
				// Marker positions and arrow direction depend on which side of the gun is shown.
				if (viewNormal)
				{
					TutorialSlide.transform.position = new Vector3(0.7015f, 0.7131f, 0);
					TutorialArrow.transform.position = new Vector3(0.6018f, 0.6825f, -1);
					int TempInt3;
					Vector3 TempVect11;
					TutorialArrow.transform.localScale = TempVect11 = new Vector3(TempInt3 = 0, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z);
					arrowDestination = 0.45f;
				}
				
				else
				{
					TutorialSlide.transform.position = new Vector3(0.2982f, 0.7329f, 0);
					TutorialArrow.transform.position = new Vector3(0.3156f, 0.6825f, -1);
					float negx;
					Vector3 TempVect12;
					TutorialArrow.transform.localScale = TempVect12 = new Vector3(negx = -0.2f, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z);
					arrowDestination = 0.48f;
				}
				
				if (isTutorialOn)
				{
					if (!TutorialSlide.enabled) StartCoroutine (FadeIn (TutorialSlide));
					if (!TutorialArrow.enabled) StartCoroutine (FadeIn (TutorialArrow));
					if (!arrowAnimating) StartCoroutine (AnimateArrow());
				}
				break;
				
			case 2: 
				tutorialText.texture = tutorialStep2;
				if (isTutorialOn)
				{
					if (TutorialArrow.enabled) StartCoroutine(FadeOut (TutorialArrow));
					if (TutorialSlide.enabled) StartCoroutine(FadeOut (TutorialSlide));
				}
				break;
			
			case 3: 
				tutorialText.texture = tutorialStep3;
				if (viewNormal) TutorialTrigger.transform.position = new Vector3(0.3087f, 0.3995f, 0);
				else TutorialTrigger.transform.position = new Vector3(0.7019f, 0.3995f, 0);
				if (isTutorialOn && !TutorialTrigger.enabled) StartCoroutine (FadeIn (TutorialTrigger));
				break;
			
			case 4: 
				tutorialText.texture = tutorialStep4;
				break;
			
			case 5: 
				tutorialText.texture = tutorialStep5;
				break;
		}
	}
	
	/// <summary>
	/// Raises alpha from 0 to 0.5 in steps of 0.025, one step per frame, about 20 frames.
	/// </summary>
	public IEnumerator FadeIn(GUITexture fadeIn)
	{
		fadeIn.color = fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, 0);
		fadeIn.enabled = true;
		for (float t = 0; t < 0.5f; )
		{
			float alpha;
			fadeIn.color = fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, alpha = t);
			yield return null;
			t += 0.025f;
		}
		float finalAlpha;
		fadeIn.color = fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, finalAlpha = 0.5f);
	}
	
	/// <summary>
	/// Lowers alpha from 0.5 over about 20 frames, disables the element and restores alpha 0.5 so a
	/// later enable is visible.
	/// </summary>
	public IEnumerator FadeOut(GUITexture fadeOut)
	{
		for (float t = 0.5f; t > 0; )
		{
			float alpha;
			fadeOut.color = fadeOut.color = new Color(fadeOut.color.r, fadeOut.color.g, fadeOut.color.b, alpha = t);
			yield return null;
			t -= 0.025f;
		}
		fadeOut.enabled = false;
		float finalAlpha;
		fadeOut.color = fadeOut.color = new Color(fadeOut.color.r, fadeOut.color.g, fadeOut.color.b, finalAlpha = 0.5f);

	}
		/// <summary>
		/// Looks up the camera control and muzzle animation components and hides the muzzle flash.
		/// </summary>
		void Main ()
		{
			cameraControlScript = mainCamera.GetComponent<MP5Mark2CameraControl>();
			newMuzzleAnimationScript = newMuzzleFlash.GetComponent<AnimatedTextureUV>();
			newMuzzleFlash.active = false;
		}
	}
