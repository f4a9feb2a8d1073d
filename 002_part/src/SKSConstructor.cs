/*
 * Simulates handling a pistol on a touch screen. Taps, drags along the slide and magazine
 * colliders, device shakes and menu buttons change shared gun state: ammo, chambered, isOpen,
 * magazineOpen, isBusy and isFiring. Update routes each touch to the Check methods and moves the
 * camera. Coroutines then run timed work: firing, shell ejection, reloading, zoom, turning the
 * view and fading tutorial hints. The guard flags are checked before each action and cleared when
 * its coroutine finishes. Every wait is multiplied by slowMoFactor, so timings stay the same in
 * real time when Time.timeScale is lowered.
 */
using UnityEngine;

using System.Collections;

[System.Serializable]
public class SKSConstructor : MonoBehaviour{
    
    public void OnApplicationPause(bool paused)
    {
        // Unity calls this with true when the app goes to the background and with false when it
        // returns. A pause ends the Flurry session and a resume starts a new one.
        bool pause_bool = true;
        
        if (paused == pause_bool)
        {
            // 2 * 60 * 1000 is 120000 milliseconds, or two minutes.
            FlurryAndroid.setContinueSessionMillis(2 * 60 * 1000);
            FlurryAndroid.onEndSession();
        }
        else
        {
            FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
        }
    }
	
	private Vector3 fingerPos;
	/// <summary>
	/// Stays false until the first touch has been released, so the first press after the scene
	/// loads is ignored by every touch handler in Update.
	/// </summary>
	public bool firstTouch;
	
	//Parent gun object
    public GameObject gunBody;
	public GameObject gunFront;
	public GameObject gunBack;
	public GameObject slide;
	public GameObject trigger;
	public GameObject knife;
	
	//Sub gun objects
	public GameObject innerBarrel;
	public GameObject chamber;
	public GameObject magazine;
	public GameObject newMuzzleFlash;
	public GameObject clip10;
	public GameObject clip09;
	public GameObject clip08;
	public GameObject clip07;
	public GameObject clip06;
	public GameObject clip05;
	public GameObject clip04;
	public GameObject clip03;
	public GameObject clip02;
	public GameObject clip01;
	public GameObject clip00;
	
	//Physics shells
	public Transform shellEjectParent;
	public GameObject physicsShellPrefab;
	public GameObject physicsShellPrefab2;
	public GameObject physicsShellPrefab3;
	public GameObject physicsUnspentPrefab4;
	public GameObject physicsUnspentPrefab5;
	public GameObject physicsUnspentPrefab6;
	public GameObject groundCollider;
	public bool magazineTouched;
	public bool magazineOpen;
	public bool movingMagazine;
	/// <summary>
	/// Hit-point x and y where the current drag on the magazine collider began. SlideTouch measures
	/// magazineCalc and magazineCalcY from these values to detect open and close gestures.
	/// </summary>
	public float magazineTouchPosition;
	public float magazineTouchPositionY;
	public float magazineCalc;
	public float magazineCalcY;
	/// <summary>
	/// Set while a magazine open or close animation runs, so the drag coroutine, which starts again
	/// every frame, cannot start a second one.
	/// </summary>
	public bool magazineMoving;
	
	public GameObject magazineDeflect;
	
	public Camera mainCamera;
	
	//Menu GUIs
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
	
	//Accessories
	public GameObject accessoriesMenuGUI;
	
	//Settings
	public GameObject slowMoGUI;
	public Texture2D slowMo2DTexture;
	public Texture2D fastMo2DTexture;
	
	public GameObject unlimitedAmmoGUI;
	public Texture2D unlimitedAmmoTexture;
	public Texture2D limitedAmmoTexture;
	
	public GameObject thumbstickControlGUI;
	public Texture2D regularControlTexture;
	public Texture2D invertedControlTexture;
	
	//Accessories1
	public GameObject silencerAttachedGUI;
	public Texture2D silencerAttachedTexture;
	public Texture2D silencerDetachedTexture;
	public GameObject knifeAttachedGUI;
	
	//Tutorial
	public GUITexture tutorialText;
	/// <summary>
	/// Current tutorial stage, 1 to 4. TutorialStep writes it, and AnimateArrow keeps running while
	/// it stays at 2 or 3.
	/// </summary>
	public int tutorialStep = 1;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	
	public GUITexture TutorialArrow;
	public GUITexture TutorialTrigger;
	
	public bool isTutorialOn;
	public bool arrowAnimating;
	public float arrowDestination;
	/// <summary>
	/// Makes FadeOut of the trigger hint happen only on the first shot after step 1.
	/// TutorialStep(1) resets it.
	/// </summary>
	public bool firstBulletFired;
	
	//Combat
	public bool triggerHeldDown;
	/// <summary>
	/// True for 0.11 seconds after each release. A new press in that window keeps the previous
	/// currentTapReference.
	/// </summary>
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
	
	public Transform cameraTransform;
	
	public bool triggerPulledBack;
	public bool silenced;
	public bool knifeActive;
	public bool isOpen;
	public bool isReloading;
	public bool hasClip = true;
	public bool letGoSoundHasTriggered;
	public bool manualCloseBolt;
	/// <summary>
	/// Set for the whole of ToggleOtherSide, so CheckOtherSide cannot start a second turn and slide
	/// drags are ignored.
	/// </summary>
	public bool movingToOtherSide = false;
	public bool viewNormal = true;
	/// <summary>
	/// Extra camera z distance that Update lerps toward: 0 at the front, 1.72 during a turn and 3.4
	/// at the back.
	/// </summary>
	public float viewDifferentOffset;
	public float viewHeightJumpOffset;
	public bool zooming;
	public bool zoomedIn;
	public bool zoomedOut;
	/// <summary>
	/// Rounds left in the magazine, 0 to 10. Start sets it to 10 and UpdateClip shows it.
	/// </summary>
	public int ammo = 8;
	
	public bool isSlowMo;
	
	//Zoom
	public Vector3 originalCameraPosition;	
	public SKSCameraControl cameraControlScript;
	/// <summary>
	/// zoomDirection and zoomPivot are not read or written anywhere in this class.
	/// </summary>
	public int zoomDirection;
	public int zoomPivot;
	
	//SilencerAnimation
	public AnimatedTextureUV newMuzzleAnimationScript;
	
	public float speed = 5;
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;
	
	public bool slideOffsetCalc;
	public float slideOffset;
	public float slideCalc;
	/// <summary>
	/// World x of the slide at rest. It is cached 0.2 seconds after Start and stays 0 until then.
	/// The slide snaps back to this position on release.
	/// </summary>
	public float slideReturnPosition;
	
	public bool triggerOffsetCalc;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	public bool hammerSoundHasTriggered;
	
	public GameObject shell1;
	public GameObject shell2;
	public GameObject shell3;
	public GameObject shell4;
	public GameObject shell5;
	public GameObject shell6;
	public GameObject shell7;
	public GameObject shell8;
	public GameObject bullet1;
	public GameObject bullet2;
	public GameObject bullet3;
	public GameObject bullet4;
	public GameObject bullet5;
	public GameObject bullet6;
	public GameObject bullet7;
	public GameObject bullet8;
	
	/// <summary>
	/// Counts touch releases. A press copies it into currentTapReference, and ConstantFireTimer
	/// only continues firing while the two values still match, meaning no release has happened
	/// since.
	/// </summary>
	public int triggerTapReference;
	public int currentTapReference;
	/// <summary>
	/// 1 at normal speed and 0.25 in slow motion. Waits are multiplied by it and lerp rates divided
	/// by it, because WaitForSeconds and Time.deltaTime follow the lowered timeScale.
	/// </summary>
	public float slowMoFactor = 1;
	
	/// <summary>
	/// Index 1 to 8 into the pooled shell1..shell8 and bullet1..bullet8 objects. It wraps from 8
	/// back to 1 after each ejection.
	/// </summary>
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	
	public AudioSource[] soundMaker;
	public AudioSource[] shellSoundMaker;
	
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
	public AudioClip clipRelease;
	public AudioClip bulletDrop;
	
	private int soundEmitter;
	private int shellSoundEmitter;
	
	/// <summary>
	/// Low-pass filtered accelerometer axes, updated in FixedUpdate. lastTime records the last
	/// accepted shake so shakes at least 0.5 seconds apart can register.
	/// </summary>
	public float inputAcceleration;
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	public float lastTime;
	
	//Ammo indicator
	public GUITexture clipIndicator;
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
	
	//TOP LOCK
	public bool needsBump;
	public bool topLock;
	public float topLockOffset;
	
	public float animationFrameTime;

    /// <summary>
    /// Screen positions from the last press, the last release and the current hold.
    /// </summary>
    int downX;
    int downY;
    int upX;
    int upY;
    int mouseX;
    int mouseY;
    float touch1;
    float touch2;
    float touch3;
    
    
	
	
	public void Awake()
	{
		//Menu GUIs
		otherSideGUI = GameObject.Find("GUITextures/GUITexture-OtherSide");
		// Looks up scene objects by hierarchy path. Any missing one leaves its field null, and the
		// first guiTexture access on it then fails.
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
		
		
		// These two lookups are kept only in locals.
		GameObject accessoriesTabGUI = GameObject.Find("GUIControl/GUIControl-AccessoriesTab");
		GameObject settingsTabGUI = GameObject.Find("GUIControl/GUIControl-SettingsTab");
		
		//GUI LOAD
		settingsButtonActiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-SettingsActive");
		settingsButtonInactiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-SettingsInactive");
		
		fireButtonActiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-FireActive");
		fireButtonInactiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-FireInactive");

		zoomButtonActiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-ZoomActive");
		zoomButtonInactiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-ZoomInactive");
		
		tutorialButtonActiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-TutorialActive");
		tutorialButtonInactiveGUI = (Texture2D) Resources.Load("SimulatorGUI/Menu-TutorialInactive");
		
		//Menu Button Load
		slowMo2DTexture = (Texture2D) Resources.Load("SimulatorGUI/Menu-MotionSlow");
		fastMo2DTexture = (Texture2D) Resources.Load("SimulatorGUI/Menu-MotionNormal");
		
		unlimitedAmmoTexture = (Texture2D) Resources.Load("SimulatorGUI/Menu-AmmoUnlimited");
		limitedAmmoTexture = (Texture2D) Resources.Load("SimulatorGUI/Menu-AmmoLimited");
		
		regularControlTexture = (Texture2D) Resources.Load("SimulatorGUI/Menu-ThumbstickRegular");
		invertedControlTexture = (Texture2D) Resources.Load("SimulatorGUI/Menu-ThumbstickInverted");
	}
 	
	
	public void Start()
	{ 
		// Captures the resting camera position. Every camera lerp in Update, Zoom and ReturnCamera
		// is measured from it, so the camera must already be in place when Start runs.
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		originalCameraPosition = mainCamera.transform.position;
		
		//Menu Buttons
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		
		// Starts full at 10 rounds with one chambered, in limited-ammo mode and with no slide or
		// trigger drag in progress.
		ammo = 10;
		unlimitedAmmo = false;
		
		userSliding = false;
		triggerSliding = false;
		
		triggerPulledBack = false;
		
		// Parenting makes the deflector object move with the magazine during its animations.
		magazineDeflect.transform.parent = magazine.transform;
		
		// The slide position is sampled after 0.2 seconds instead of right away.
		StartCoroutine(cacheReturnPosition());
		
		cameraTransform = mainCamera.transform;
		
		//Settings Menu
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		
		// GetFloat returns 0 when the key was never saved. Only a stored -1 selects inverted
		// control, so 0 or 1 both give regular control.
		float thumbDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		
		if(thumbDirection == -1)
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
		// Time.timeScale is global and survives a scene load, so it is reset to normal speed here.
		Time.timeScale = 1;
		slowMoFactor = 1;
		chambered = true;
	}
	
	public IEnumerator cacheReturnPosition()
	{
		yield return new WaitForSeconds(0.2f);
		
		slideReturnPosition = slide.transform.position.x;
	}
	
	public void FixedUpdate()
	{
		// Each axis is an exponential average that keeps 90% of the old value and adds 10% of the
		// new reading. Subtracting it leaves only sudden changes in acceleration.
		myAccelerometer1 = Input.acceleration.x *0.1f + myAccelerometer1 * 0.9f;
		myAccelerometer2 = Input.acceleration.y *0.1f + myAccelerometer2 * 0.9f;
		myAccelerometer3 = Input.acceleration.z *0.1f + myAccelerometer3 * 0.9f;
		
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		
		// Example: filtered (0,-1,0) and a new reading (3,-1,0) move the filter to x 0.3, giving a
		// delta of 2.7. That is at least 2.2, so it counts as a shake. A reading of (2,-1,0) gives
		// 1.8, which does not.
		float shakeAcceleration = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
		
		if (shakeAcceleration >= 2.2f && Time.time > lastTime + 0.5f)
		{
			// A shake fires unless a bump is pending. If a bump is pending, the shake runs Bump
			// instead. Both share the 0.5 second cooldown.
			if(!needsBump && !isFiring && !isBusy)
				FireFromButton();
				
			if(needsBump)
			{
				needsBump = false;
				StartCoroutine(Bump());
			}
			
			lastTime = Time.time;
		}
	
		//UNITY GRAVITY ROTATION
		if(magazineOpen)
		{
			// While the magazine is open, world gravity follows device tilt, so loose rounds fall
			// toward the physical floor. Example: a reading of (0,-1,0) gives gravity (1, 0, 0).
			Vector3 dir = Input.acceleration;
			Physics.gravity = new Vector3(-dir.y, dir.x - Mathf.Abs(dir.z), 0);
		}
	}
	
	public void Update()
	{
		// Eases the camera toward its target every frame. Unzoomed, the target is the resting spot
		// plus the side-turn offsets. The zoomedOut state uses a spot moved 0.23 along x. Zoomed
		// in, only z is eased, so Zoom keeps control of x and y. Multiplying by 25 and dividing by
		// slowMoFactor keeps the easing rate the same in real time during slow motion.
		if (zoomedIn == false)
		{
			if (zoomedOut == false)
			{
				if (mainCamera.transform.position != originalCameraPosition + new Vector3(0, 0, viewDifferentOffset) && silenced == false && knifeActive == false)
				{
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				}
			}
		
			else if (mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset))
			{
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
			}
		}
		
		else if (zoomedIn == true)
		{
			if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
			{
				float newCameraPositionZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime*25/slowMoFactor);
				Vector3 tempCamPos = cameraTransform.position;
				tempCamPos.z = newCameraPositionZ;
				cameraTransform.position = tempCamPos;
			}
		}
		
		// Escape is also what Unity reports for the Android back key. Time.timeScale is reset
		// first so slow motion does not carry into the next scene.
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
		
		// Slide drag state machine, run every frame while a drag is active. Past -0.13 the slide
		// locks at -0.136, plays the pull-back sound and ejects any chambered round. When it is
		// dragged forward past -0.02 again, it snaps home and chambers the next round.
		// hammerSoundHasTriggered and letGoSoundHasTriggered make each half happen once per cycle.
		if (userSliding == true)
		{
		    if (slideCalc >= -0.13f)
			{}
		    else if (hammerSoundHasTriggered == false)
            {
                slide.transform.position = new Vector3(-0.136f, slide.transform.position.y, slide.transform.position.z);
                audio.PlayOneShot(pullBack);
                hammerSoundHasTriggered = true;
                letGoSoundHasTriggered = false;
                manualCloseBolt = false;
                if (ammo > 0) TutorialStep(3);
                else TutorialStep(4);
                
                // Ejects the chambered round only when no shot is in progress. With no rounds left
                // this empties the gun completely, so the next release has nothing to chamber.
                if (chambered == true && isFiring == false)
                {
                    StartCoroutine(EjectBullet());
                    
                    if (ammo == 0 && hasClip == true)
                    {
                        hasClip = false;
                        chambered = false;
                    }
                }
            }
			
			if (slideCalc <= -0.02f)
			{}
			else if (hammerSoundHasTriggered == true && letGoSoundHasTriggered == false)
			{
			    if (ammo == 0 && chambered == false) TutorialStep(4);
			    else TutorialStep(1);
			    
			    isOpen = false;
				hammerSoundHasTriggered = false;
				letGoSoundHasTriggered = true;
				// Forward travel with the finger still down closes the bolt here. manualCloseBolt
				// then tells the release handler not to play the let-go sound a second time.
				slide.transform.position = new Vector3(slideReturnPosition, slide.transform.position.y, slide.transform.position.z);
				
				audio.PlayOneShot(letGo);
				manualCloseBolt = true;
				
				// Closing the slide takes the next round from the magazine only if one is left. An
				// empty magazine leaves chambered as it was.
				if (ammo > 0)
				{ 
                    chambered = true;
					ammo--;
					UpdateClip();
				}
			}
			
			if (slideCalc < -0.021f && tutorialStep == 1) TutorialStep(2);
		}
		
		
		
		// Every press updates the screen position for the HitTest calls. The menu state decides
		// which buttons are active. The accessories branch is only reached while isSettingsMenu is
		// true.
		if (Input.GetMouseButtonDown(0) && firstTouch)
		{
			downX = (int)Input.mousePosition.x;
		    downY = (int)Input.mousePosition.y;
		    fingerPos = Input.mousePosition;
			
			
			if(isSettingsMenu == false)
			{
				CheckTutorial();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				// CheckReloadButton is a coroutine because it may wait for the magazine to close
				// before reloading.
				StartCoroutine(CheckReloadButton());
				CheckColliders();
				CheckOtherSide();
			}
			else if(isAccessoriesMenu == true)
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
		
		if (Input.GetMouseButtonUp(0))
		{
			if(firstTouch)
			{
				// Counts this release so a pending ConstantFireTimer started by the earlier press
				// sees a different value.
				triggerTapReference++;
				
				triggerHeldDown = false;
				StartCoroutine(AutoFireHold());
			
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				
				if(isSettingsMenu == false)
				{
					if (userSliding == true)
				    {
				        // Release volume grows with how far the slide was pulled. Example:
				        // slideCalc -0.04 clamps to 0.04, and 0.04 / 0.08 gives volume 0.5. Pulls
				        // beyond 0.08 give 1.
				        float slidePower = Mathf.Clamp( -slideCalc, 0, 0.08f);
				        slidePower /= 0.08f;
				        
				        userSliding = false;
						topLock = false;
						topLockOffset = 0;
				        
				        if(hammerSoundHasTriggered == true)
						{
							// Released while locked back. If the bolt had not already closed
							// during the drag, it closes now and chambers a round when ammo is
							// above 0. Otherwise the slide stays open and waits for the next drag.
							if (isOpen == true && letGoSoundHasTriggered == false && manualCloseBolt == false)
							{
							    if (ammo == 0 && chambered == false) TutorialStep(4);
							    else TutorialStep(1);
							    
							    letGoSoundHasTriggered = true;
							    isOpen = false;						
								hammerSoundHasTriggered = false;
								slideOffsetCalc = false;
								slide.transform.position = new Vector3(slideReturnPosition, slide.transform.position.y, slide.transform.position.z);
								
								audio.PlayOneShot(letGo, slidePower);
								if (ammo > 0)
								{ 
				                    chambered = true;
									ammo--;
									UpdateClip();
								}
							}
							else
							{
								// Clearing slideOffsetCalc makes the next drag capture a new grab
								// point, shifted by 0.095 because the slide is back.
								isOpen = true;
								slideOffsetCalc = false;
							}
						}
						else
						{
							// Released before the lock point. The slide returns home, and the
							// let-go sound plays unless the bolt already closed during the drag.
							hammerSoundHasTriggered = false;
							if (manualCloseBolt == false) audio.PlayOneShot(letGo, slidePower);
							else manualCloseBolt = false;
							
							slideOffsetCalc = false;
							slide.transform.position = new Vector3(slideReturnPosition, slide.transform.position.y, slide.transform.position.z);
							
							isOpen = false;
							letGoSoundHasTriggered = true;
						}
				    }
					
					// Every release clears the magazine drag origin and the trigger state, so the
					// next gesture starts from zero.
					magazineTouchPosition = 0;
					magazineTouchPositionY = 0;
					
					magazineCalc = 0;
					magazineCalcY = 0;
					
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					
					magazineTouched = false;
				}
			}
			else firstTouch = true;
		}
		
		
		if (Input.GetMouseButton(0) && firstTouch)
		{	
			mouseX = (int)Input.mousePosition.x;
		    mouseY = (int)Input.mousePosition.y;
			
			// Starts a new SlideTouch every frame the finger is held down. Those coroutines can
			// overlap, so the work inside them relies on the magazineMoving and movingToOtherSide
			// guards.
			if(isSettingsMenu == false)StartCoroutine(SlideTouch());
		}
	}
	
	public void CheckZoom()
	{
		// The zooming flag ignores taps while a zoom animation is still running.
		if (GUIZoomButton.guiTexture.HitTest(fingerPos) && zooming == false)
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
	/// Toggles the zoom. Zooming out steps the field of view from 9.175 up by 1 for nine frames to
	/// 17.175, then sets 18.25. Zooming in steps from 18.2 down by 1 for nine frames to 10.2,
	/// easing the camera toward a small x offset, then sets 9.175. Each step waits 0.016 real
	/// seconds whatever the time scale.
	/// </summary>
	public IEnumerator Zoom()
	{
		if (zoomedIn)
		{
			zooming = true;
			zoomedIn = false;
			
			cameraControlScript.zoomedIn = false;
			
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			
			// The move touch pad is hidden when zooming out with the plain gun and flashed in the
			// other cases.
			if (silenced == false && knifeActive == false) cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
			else cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			
			float i = 9.175f;
			
			while (i<18)
	        {
	            mainCamera.fieldOfView = i;
	            yield return new WaitForSeconds(0.016f * slowMoFactor);
	            i = i + 1;
	        }
	        
	        mainCamera.fieldOfView = 18.25f;
	        zooming = false;
		}
		
		else
		{	
			// Zooming in turns the tutorial off first.
			if (isTutorialOn) ToggleTutorialObjects();
			zooming = true;
			zoomedIn = true;
			
			cameraControlScript.zoomedIn = true;
			
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
			
			mainCamera.fieldOfView = 9.175f;
			
			float i = 18.2f;
			
			while(i > 10)
			{
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.047945f, 0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
				i = i - 1;
			}
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}
	}
	
	public void CheckSlowMo()
	{
		if(slowMoGUI.guiTexture.HitTest(fingerPos))
		{
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	public void SlowMo()
	{
		// Slow motion runs at timeScale 0.25 with audio pitch 0.75 and shell animation frames of
		// 0.01 instead of 0.016. The camera script and the touch pad receive matching factors.
		if (isSlowMo)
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
			
			animationFrameTime = 0.01f;
		}
	}
	
	public void CheckLimitedAmmo()
	{
		if(unlimitedAmmoGUI.guiTexture.HitTest(fingerPos))
		{
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	public void LimitAmmo()
	{
		// Turning unlimited ammo on refills to 10 immediately. Turning it off leaves the current
		// count as it is.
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
			
			ammo = 10;
			UpdateClip();
		}
	}
	
	public void CheckThumbstick()
	{
		if(thumbstickControlGUI.guiTexture.HitTest(fingerPos))
		{
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// The choice is saved in PlayerPrefs, which Start reads on the next load, and is also sent
	/// straight to the camera script.
	/// </summary>
	public void SetThumbstick()
	{
		if (regularThumbstick == true)
		{
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1);
			
			cameraControlScript.thumbstickDirection = -1;
			
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		}	
			
		else
		{
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;

			PlayerPrefs.SetFloat("thumbstickDirection", 1);

			cameraControlScript.thumbstickDirection = 1;
			
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
		}
	}
	
	public void CheckAccessories()
	{
	}
	
	public void ChooseAccessories()
	{
		// Replaces the settings panel and its three buttons with the accessories panel and the
		// knife button.
		isAccessoriesMenu = true;
		audio.PlayOneShot(menuSound2);
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		
		accessoriesMenuGUI.guiTexture.enabled = true;
		knifeAttachedGUI.guiTexture.enabled = true;
	}
	
	public IEnumerator ReturnCamera()
	{
		// Eases the camera back to its resting spot over 31 steps of 0.016 scaled seconds. Unlike
		// the other lerps, the rate here is not divided by slowMoFactor.
		int i = 1;
				
		while (i<32)
        {
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
			
			yield return new WaitForSeconds(0.016f * slowMoFactor);

            i++;
        }
	}
	
	public void CheckOtherSide()
	{
		if (otherSideGUI.guiTexture.HitTest(fingerPos) && movingToOtherSide == false)
		{
			StartCoroutine(ToggleOtherSide());
		}
	}
	
	
	/// <summary>
	/// Turns the camera to the other side of the gun. The first step moves to a midway offset of
	/// 1.72 with a 0.175 height lift, which Update eases toward. After 0.25 real seconds, the front
	/// and back models swap, the camera yaw flips between 0 and 180, and the offset moves on to 3.4
	/// or back to 0.
	/// </summary>
	public IEnumerator ToggleOtherSide()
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
			// The trigger hint moves to match the flipped view. TutorialStep then places the other
			// tutorial hints again for that side.
			TutorialTrigger.transform.position = new Vector3(0.5809f,0.4071f,-1);
			mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 180, mainCamera.transform.localEulerAngles.z);
			if (isTutorialOn) TutorialStep(tutorialStep);
			
			viewDifferentOffset = 3.4f;
			viewHeightJumpOffset = 0;
		}	
			
		else
		{
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			
			yield return new WaitForSeconds(0.25f * slowMoFactor);

			gunFront.renderer.enabled = true;
			gunBack.renderer.enabled = false;
			TutorialTrigger.transform.position = new Vector3(0.2383f,0.4013f,-1);
			mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 0, mainCamera.transform.localEulerAngles.z);
			if (isTutorialOn) TutorialStep(tutorialStep);
			
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
		}
		
		movingToOtherSide = false;
		
	}
	
	
	public void CheckSettings()
	{
		if (GUISettingsButton.guiTexture.HitTest(fingerPos) && isSettingsMenu == false && isBusy == false) StartCoroutine(ToggleSettings());
	}
	
	public IEnumerator ToggleSettings()
	{	
		// isBusy is held for one frame. The settings-menu branch of Update calls
		// CheckCloseSettings before CheckSettings. The coroutine runs synchronously up to its
		// first yield, so the same tap cannot close the menu and then open it again.
		isBusy = true;
		
		if(isSettingsMenu == true)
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
			
			// Opening settings turns the tutorial off if it is showing.
			if (isTutorialOn) ToggleTutorialObjects();
		}
		
		yield return null;
		
		isBusy = false;
	}
	
	public void CheckCloseSettings()
	{
		// Closes the menu on a tap anywhere outside the settings panel except the gun-select
		// button, or on the close button.
		if((!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu == true && !GUIControlSelectGun.guiTexture.HitTest(fingerPos)) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
		StartCoroutine(ToggleSettings());
	}
	
	
	public void CheckTutorial()
	{
		if (GUITutorialButton.guiTexture.HitTest(fingerPos)) ToggleTutorialObjects();
	}
	
	public void ToggleTutorialObjects()
	{
		if (isTutorialOn == false) 
		{
			// Turning the tutorial on returns to normal speed and zooms out before it shows the
			// current step.
			if (isSlowMo == true) SlowMo();
			
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.guiTexture.enabled = true;
			
			if (silenced == false) 
			{
				if (zoomedIn == true) StartCoroutine(Zoom());
			}
			
			else
			{
				if (zoomedIn == true) StartCoroutine(Zoom());
			}
			
			TutorialStep(tutorialStep);
		}
		
		else 
		{
			isTutorialOn = false;
			tutorialText.guiTexture.enabled = false;
			TutorialArrow.guiTexture.enabled = false;
			
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
			
			// The trigger hint fades instead of vanishing. The text and arrow are hidden at once.
			if (TutorialTrigger.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialTrigger));
		}
	}
	
	/// <summary>
	/// Eases the arrow's x toward arrowDestination every 0.016 seconds, covering about a quarter of
	/// the remaining gap per real second. It ends as soon as the step changes or the tutorial is
	/// turned off. Only one of the two loops runs, chosen by the step at entry.
	/// </summary>
	public IEnumerator AnimateArrow()
	{
		TutorialArrow.guiTexture.enabled = true;
		Transform arrowTransform = null;
		arrowTransform = TutorialArrow.transform;
		
		if (tutorialStep == 2)
		{
			while (tutorialStep == 2 && isTutorialOn == true)
			{
				float newArrowPos = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime*4 / slowMoFactor);
				Vector3 tempArrow = arrowTransform.position;
				tempArrow.x = newArrowPos;
				arrowTransform.position = tempArrow;
				
				yield return new WaitForSeconds(0.016f);
			}
		}
		
		if (tutorialStep == 3)
		{
			while (tutorialStep == 3 && isTutorialOn == true)
			{
				float newArrowPos = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime*4 / slowMoFactor);
				Vector3 tempArrow = arrowTransform.position;
				tempArrow.x = newArrowPos;
				arrowTransform.position = tempArrow;
				
				yield return new WaitForSeconds(0.016f);
			}
		}
	}
	
	
	public void CheckFireButton()
	{
		
		if (GUIFireButton.guiTexture.HitTest(fingerPos))
		{
			// A press within 0.11 seconds of the last release keeps the earlier tap reference, so
			// fast repeated taps count as one continuous hold.
			if(autoFireHold == false)
			{
				currentTapReference = triggerTapReference;
			}
			triggerHeldDown = true;
			
			if (isBusy == false && isFiring == false)
			{
				FireFromButton();
				GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
			}
		}
	}
	
	public IEnumerator AutoFireHold()
	{
		autoFireHold = true;
		yield return new WaitForSeconds(0.11f);
		autoFireHold = false;
	}
	
	/// <summary>
	/// Fires one round when the gun is idle and closed. A chambered gun always fires and then
	/// spends a magazine round to rechamber. With 0 rounds left, chambered is cleared instead.
	/// Example: 1 round and chambered becomes 0 rounds, and FireGun then locks the slide open.
	/// triggerHold blocks the next shot for 0.2 seconds.
	/// </summary>
	public void FireFromButton()
	{
		if (isBusy == false && isOpen == false && magazineOpen == false && isReloading == false && magazineMoving == false)
		{
			if (chambered == true)
			{
				if (ammo > 0)
				{
					ammo--;
					UpdateClip();
				}
				else chambered = false;
				
				FireGun();
				if(unlimitedAmmo == true && needsBump == true) chambered = false;
				StartCoroutine(triggerHold());
			}
			else
			{
				audio.PlayOneShot(emptyClick);
			}
		}
	}
	
	public IEnumerator ConstantFireTimer()
	{
		yield return new WaitForSeconds(0.1f);
		
		// Continues firing only if no release has happened since the press that started this
		// timer.
		if(currentTapReference == triggerTapReference)
		{
			CheckAutoFire();
		}
	}
	
	/// <summary>
	/// One automatic shot. If the trigger is still held, it schedules another check 0.1 seconds
	/// later, so holding fires about ten shots a second until the trigger is released or the
	/// chamber runs empty.
	/// </summary>
	public void CheckAutoFire()
	{
		{
			if (triggerHeldDown == true)
			{
				if (chambered == true)
				{
					FireGun();
					StartCoroutine(ConstantFireTimer());
					
					if (ammo == 0) chambered = false;
					if (ammo > 0)
					{
						ammo--;
						UpdateClip();
					}
					if(unlimitedAmmo == true && needsBump == true) chambered = false;
				}
				else
				{
					audio.PlayOneShot(emptyClick);
				}
			}
		}
	}
	
	public IEnumerator CheckReloadButton()
	{
		if (GUIControlReload.guiTexture.HitTest(fingerPos))
		{
			if(!needsBump)
			{
				cameraControlScript.SetNavigate(false);
				
				// An open magazine is closed first. The one-second wait lets the close animation
				// finish before the reload starts.
				if (magazineOpen == true)
				{
				    gunBody.animation.Rewind("MagClose");
					gunBody.animation.Play("MagClose");
	
					magazineOpen = false;
					audio.PlayOneShot(emptyClick);
					yield return new WaitForSeconds(1);
				}
				// Reloading is skipped when the magazine is already full at 10.
				if (isReloading == false && ammo < 10)
				{
					StartCoroutine(Reload());
				}
			}
			else
			{
				needsBump = false;
				StartCoroutine(Bump());
			}
		}
	}
	
	/// <summary>
	/// Refills to 10 at once and plays the bump animation, or its slide-locked variant when topLock
	/// is set.
	/// </summary>
	public IEnumerator Bump()
	{
		ammo = 10;
		UpdateClip();
		audio.PlayOneShot(reload3);
		if(topLock == false)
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
	
	public IEnumerator Reload()
	{
		isReloading = true;
		
		// Reloading with a round still chambered marks hasClip false until the refill completes.
		if (chambered == true) hasClip = false;
		
		// Shows the clip model that matches the current count. clip10 stands for 0 rounds and
		// clip01 for 9.
		if (ammo == 0) clip10.renderer.enabled = true;
		if (ammo == 1) clip09.renderer.enabled = true;
		if (ammo == 2) clip08.renderer.enabled = true;
		if (ammo == 3) clip07.renderer.enabled = true;
		if (ammo == 4) clip06.renderer.enabled = true;
		if (ammo == 5) clip05.renderer.enabled = true;
		if (ammo == 6) clip04.renderer.enabled = true;
		if (ammo == 7) clip03.renderer.enabled = true;
		if (ammo == 8) clip02.renderer.enabled = true;
		if (ammo == 9) clip01.renderer.enabled = true;
		
		// Skipped entirely while busy or firing. In that case only the flags below are reset.
		if (isBusy == false && isFiring == false)
		{
			isBusy = true;
		    gunBody.animation.Rewind("ClipIn");
			gunBody.animation.Play("ClipIn");
			yield return new WaitForSeconds(0.95f);
			
			audio.PlayOneShot(reload2);
				
			// Each round added moves to the next clip model, updates the indicator and waits 0.033
			// seconds. Every later step runs once its threshold is met. Example: from 7, the
			// checks at 7 and 8 raise the count to 9, and the final step gives 10. From 0, all
			// nine steps run and then the last.
			if (ammo == 0)
			{
				clip10.renderer.enabled = false;
				clip09.renderer.enabled = true;
				ammo++;
				audio.PlayOneShot(reload1);
				UpdateClip();
				yield return new WaitForSeconds(0.033f);
			}
			
			if (ammo <= 1)
			{
				clip09.renderer.enabled = false;
				clip08.renderer.enabled = true;
				ammo++;
				audio.PlayOneShot(reload1);
				UpdateClip();
				yield return new WaitForSeconds(0.033f);
			}
			
			if (ammo <= 2)
			{
				clip08.renderer.enabled = false;
				clip07.renderer.enabled = true;
				ammo++;
				audio.PlayOneShot(reload1);
				UpdateClip();
				yield return new WaitForSeconds(0.033f);
			}
			
			if (ammo <= 3)
			{
				clip07.renderer.enabled = false;
				clip06.renderer.enabled = true;
				ammo++;
				audio.PlayOneShot(reload1);
				UpdateClip();
				yield return new WaitForSeconds(0.033f);
			}
			
			if (ammo <= 4)
			{
				clip06.renderer.enabled = false;
				clip05.renderer.enabled = true;
				ammo++;
				audio.PlayOneShot(reload1);
				UpdateClip();
				yield return new WaitForSeconds(0.033f);
			}
			
			if (ammo <= 5)
			{
				clip05.renderer.enabled = false;
				clip04.renderer.enabled = true;
				ammo++;
				audio.PlayOneShot(reload1);
				UpdateClip();
				yield return new WaitForSeconds(0.033f);
			}
			
			if (ammo <= 6)
			{
				clip04.renderer.enabled = false;
				clip03.renderer.enabled = true;
				ammo++;
				audio.PlayOneShot(reload1);
				UpdateClip();
				yield return new WaitForSeconds(0.033f);
			}
			
			if (ammo <= 7)
			{
				clip03.renderer.enabled = false;
				clip02.renderer.enabled = true;
				ammo++;
				audio.PlayOneShot(reload1);
				UpdateClip();
				yield return new WaitForSeconds(0.033f);
			}
			
			if (ammo <= 8)
			{
				clip02.renderer.enabled = false;
				clip01.renderer.enabled = true;
				ammo++;
				audio.PlayOneShot(reload1);
				UpdateClip();
				yield return new WaitForSeconds(0.033f);
			}
			
			// This last step always runs. Because the reload button requires fewer than 10 rounds,
			// the count ends at exactly 10.
			clip01.renderer.enabled = false;
			clip00.renderer.enabled = true;
			ammo++;
			UpdateClip();
			
			hasClip = true;
			
			isBusy = false;
			// Closes and chambers after the refill, then plays the clip-out animation and the
			// end-of-reload sound.
			chambered = true;
			
			yield return new WaitForSeconds(0.7f);
			
			gunBody.animation.Play("ClipOut");
			
			yield return new WaitForSeconds(0.05f);
			audio.PlayOneShot(reload3);
			
			isOpen = false;
			yield return new WaitForSeconds(0.5f);
		}
		isReloading = false;
		TutorialStep(1);
	}
	
	
	public void CheckColliders()
	{
		if (isFiring == false)
		{
			// Looks for the trigger collider within 5 units of the camera along the touch ray. The
			// firing rules match FireFromButton, but a hit here also blocks camera navigation.
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();
			
			if (Physics.Raycast(ray, out hit, 5))
			{
				Transform objectHit = hit.transform;
				
				if (hit.collider.name == "TriggerControl")
				{
					if (magazineOpen == false && isReloading == false && magazineMoving == false)
					{
						triggerHeldDown = true;
						cameraControlScript.SetNavigate(false);
						
						if(autoFireHold == false)
						{
							currentTapReference = triggerTapReference;
						}
						
						if (isBusy == false && isOpen == false)
						{
							if (chambered == true)
							{
								if (ammo > 0)
					            {
					                ammo--;
									UpdateClip();
					            }
					            else chambered = false;
								
								FireGun();
								
								if(unlimitedAmmo == true && needsBump == true) chambered = false;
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
	/// Plays the shot. With no rounds left the slide locks back (isOpen) and the tutorial goes to
	/// its reload stage. Otherwise the normal fire animation plays. The shell ejects and the muzzle
	/// flash or silenced sound follows in both cases.
	/// </summary>
	public void FireGun()
	{
		if (isTutorialOn == true && firstBulletFired == false)
		{
			firstBulletFired = true;
			if (TutorialTrigger.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialTrigger));
		}
		
		if (ammo == 0)
		{
			gunBody.animation.Play("FireTopLock");
			isOpen = true;
			TutorialStep(4);
		}
		
		else
		{
		    gunBody.animation.Rewind("Fire");
			gunBody.animation.Play("Fire");
		}
		StartCoroutine(EjectShell());
		Flash();
	}
	
	public IEnumerator EjectShell()
	{
		GameObject ejectedShell = null;
		
		// Takes the next pooled casing in turn. The switch needs ejectShellReference to be between
		// 1 and 8.
		switch(ejectShellReference)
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
		
		int randomShellSpeed = Random.Range(0,2);
		
		if (randomShellSpeed == 0)
		{
			StartCoroutine(ShellSpinSlow(ejectedShell));
		}
		else
		{
			StartCoroutine(ShellSpinFast(ejectedShell));
		}
		
		// ejectShellReference / 10 is integer division, so for 1 to 8 it adds 0 and the landing
		// sound always plays 0.6 seconds later.
		float waitTime = 0.6f + (ejectShellReference / 10);
		
		// Wraps the pool index: 3 becomes 4, and 8 % 8 gives 0, which becomes 1.
		ejectShellReference = ejectShellReference % 8;
		ejectShellReference++;
		
		yield return new WaitForSeconds(waitTime);
		
		int shellSoundReference = Random.Range(0,3);
		
		switch(shellSoundReference)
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
	/// Steps the casing's texture through a sprite sheet. Columns are 0.125 wide and rows 0.0625
	/// tall. The slow spin shows columns 1 to 7 over rows 0 to 3, then over rows 4 to 7, for 56
	/// frames in all.
	/// </summary>
	public IEnumerator ShellSpinSlow(GameObject shell)
	{
		yield return new WaitForSeconds(0.02f);

		for (int i = 1; i < 8; i++)
		{
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f* i, 0));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f* i, -0.0625f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f* i, -0.125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f* i, -0.1875f));
			yield return new WaitForSeconds(animationFrameTime);
		}
		
		for (int i = 1; i < 8; i++)
		{
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f* i, -0.25f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f* i, -0.3125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f* i, -0.375f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f* i, -0.4375f));
			yield return new WaitForSeconds(animationFrameTime);
		}
	}
	
	/// <summary>
	/// The fast spin uses every other row (0.125 steps) and repeats the sequence twice, again 56
	/// frames, so it turns twice as far in the same time.
	/// </summary>
	public IEnumerator ShellSpinFast(GameObject shell)
	{
		for (int i = 0; i < 2; i++)
		{
			for (int j = 1; j < 8; j++)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f* j, 0));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f* j, -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		
			for (int j = 1; j < 8; j++)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f* j, -0.25f));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f* j, -0.375f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}
	
	/// <summary>
	/// Shows the indicator texture for 0 to 10 rounds. Counts outside that range leave the texture
	/// unchanged.
	/// </summary>
	public void UpdateClip()
	{
		switch (ammo)
		{
			case 0:
			clipIndicator.guiTexture.texture = ammo0;
			break;
			
			case 1:
			clipIndicator.guiTexture.texture = ammo1;
			
			// With unlimited ammo, reaching 1 round refills the count to 10 right away, so the
			// magazine never empties.
			if (unlimitedAmmo == true) ammo = 10;
			
			break;
			
			case 2:
			clipIndicator.guiTexture.texture = ammo2;
			break;
			
			case 3:
			clipIndicator.guiTexture.texture = ammo3;
			break;
			
			case 4:
			clipIndicator.guiTexture.texture = ammo4;
			break;
			
			case 5:
			clipIndicator.guiTexture.texture = ammo5;
			break;
			
			case 6:
			clipIndicator.guiTexture.texture = ammo6;
			break;
			
			case 7:
			clipIndicator.guiTexture.texture = ammo7;
			break;
			
			case 8:
			clipIndicator.guiTexture.texture = ammo8;
			break;
			
			case 9:
			clipIndicator.guiTexture.texture = ammo9;
			break;
			
			case 10:
			clipIndicator.guiTexture.texture = ammo10;
			break;
		}
	}
	
	
	public void Flash()
	{
		// The silencer skips the muzzle flash and only changes the sound. Resetting animationIndex
		// restarts the flash animation from its first frame.
		if (silenced == true)
		{
			audio.PlayOneShot(silencedGunShot);
		}
			
		else
		{
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			
			audio.PlayOneShot(gunShot);
		}
	}
	
	/// <summary>
	/// Ejects a live round while the slide is racked. It uses the same index and wrap as EjectShell
	/// but the bullet pool, and plays the full-round sound 0.6 seconds later.
	/// </summary>
	public IEnumerator EjectBullet()
	{
		GameObject ejectedShell = null;
		
		switch(ejectShellReference)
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
		
		int randomShellSpeed = Random.Range(0,2);
		
		if (randomShellSpeed == 0)
		{
			StartCoroutine(ShellSpinSlow(ejectedShell));
		}
		else
		{
			StartCoroutine(ShellSpinFast(ejectedShell));
		}
		
		float waitTime = 0.6f + (ejectShellReference / 10);
		
		ejectShellReference = ejectShellReference % 8;
		ejectShellReference++;
		
		yield return new WaitForSeconds(waitTime);
		
		audio.PlayOneShot(shellFull);
	}
	
	
	/// <summary>
	/// Marks a shot in progress for 0.2 seconds. Firing, racking and reloading all check isFiring.
	/// </summary>
	public IEnumerator triggerHold()
	{
		isFiring = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
	}
	
	public void CheckSlide()
	{
	}
	
	public void ToggleFilteredTexture()
    {
	}
	
	
	/// <summary>
	/// Runs every frame during a hold. It casts a ray of up to 5 units from the touch and handles a
	/// drag on either the slide collider or the magazine collider.
	/// </summary>
	public IEnumerator SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = new RaycastHit();
		
		if (Physics.Raycast(ray, out hit, 5))
		{
			if (hit.collider.name == "SlideControl" && movingToOtherSide == false)
			{
				cameraControlScript.SetNavigate(false);
				
			    // The grab point is captured once per drag, so the slide follows the finger's
			    // movement rather than jumping to it. If the slide is already back, the offset
			    // moves by 0.095 to account for that.
			    if(slideOffsetCalc == false)
			    {
			    	slideOffset = hit.point.x;
					if (isOpen == true) slideOffset += 0.095f;
			        
			        slideOffsetCalc = true;
			    }
			    
			    // Example: return position 0, grab at x 0.30 and finger now at 0.20 gives
			    // slideCalc -0.10. That is inside (-0.136, 0), so the slide moves there.
			    slideCalc = (slideReturnPosition) + hit.point.x - (slideOffset); 
				
			    if (slideCalc > -0.136f && slideCalc < slideReturnPosition)
			    {
			        var slidePos = slideCalc;
			        slide.transform.position = new Vector3(slidePos, slide.transform.position.y, slide.transform.position.z);
			    }
				userSliding = true;
			}
			
			if (hit.collider.name == "MagazineControl" && zooming == false)
			{
				
				if (magazineTouched == false)
				{
					magazineTouchPosition = hit.point.x;
					magazineTouchPositionY = hit.point.y;
					
					magazineTouched = true;
				}
				
				magazineCalc = hit.point.x - magazineTouchPosition;
				magazineCalcY = hit.point.y - magazineTouchPositionY;
				
				
				// Dragging more than 0.025 down or right opens the magazine. It then drops one
				// loose round every 0.066 seconds with a landing sound until it is empty or closed
				// again.
				if (magazineCalcY < -0.025f && magazineOpen == false && magazineMoving == false)
				{
					magazineMoving = true;
				    gunBody.animation.Rewind("MagOpen");
					gunBody.animation.Play("MagOpen");
					magazineOpen = true;
					
					// With unlimited ammo the magazine unlocks after 0.25 seconds, before the
					// rounds drop. Otherwise it stays locked until all the rounds have dropped.
					if (unlimitedAmmo == true)
					{
						yield return new WaitForSeconds(0.25f);
						
						magazineMoving = false;
					}
					
					while(ammo > 0 && magazineOpen == true)
					{
						
						ammo--;
						StartCoroutine(EjectShells());
						UpdateClip();
						yield return new WaitForSeconds(0.066f);
						
						int shellSoundReference = Random.Range(0,3);
						
						switch(shellSoundReference)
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
					
					TutorialStep(4);
					
					audio.PlayOneShot(emptyClick);
					
					if (unlimitedAmmo == false)
					{
						yield return new WaitForSeconds(0.25f);
					
						magazineMoving = false;
					}
				}
				
				if (magazineCalc > 0.025f && magazineOpen == false && magazineMoving == false)
				{
					magazineMoving = true;
				    gunBody.animation.Rewind("MagOpen");
					gunBody.animation.Play("MagOpen");
					magazineOpen = true;
					
					if (unlimitedAmmo == true)
					{
						yield return new WaitForSeconds(0.25f);
						
						magazineMoving = false;
					}
					
					while(ammo > 0 && magazineOpen == true)
					{
						
						ammo--;
						StartCoroutine(EjectShells());
						UpdateClip();
						yield return new WaitForSeconds(0.066f);
						
						int shellSoundReference = Random.Range(0,3);
						
						switch(shellSoundReference)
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
					
					TutorialStep(4);
					
					audio.PlayOneShot(emptyClick);
					
					if (unlimitedAmmo == false)
					{
						yield return new WaitForSeconds(0.25f);
					
						magazineMoving = false;
					}
				}
				
				// Dragging more than 0.05 up or 0.025 left closes an open magazine. It stays
				// locked for 0.25 seconds.
				if (magazineCalcY > 0.05f && magazineOpen == true && magazineMoving == false)
				{
					magazineMoving = true;
				    gunBody.animation.Rewind("MagClose");
					gunBody.animation.Play("MagClose");
					
					magazineOpen = false;
					audio.PlayOneShot(emptyClick);
					
					yield return new WaitForSeconds(0.25f);
					
					magazineMoving = false;
				}
				
				if (magazineCalc < -0.025f && magazineOpen == true && magazineMoving == false)
				{
					magazineMoving = true;
				    gunBody.animation.Rewind("MagClose");
					gunBody.animation.Play("MagClose");
			
					magazineOpen = false;
					audio.PlayOneShot(emptyClick);
					
					yield return new WaitForSeconds(0.25f);
					
					magazineMoving = false;
				}
			}
		}
	}
	
	
	
	/// <summary>
	/// Spawns one of three loose-round prefabs at the ejection point and pushes it opposite its
	/// local up with a small random sideways force. It plays a drop sound 0.3 seconds later.
	/// </summary>
	public IEnumerator EjectShells()
	{
		GameObject ejectedShell = null;
				
		int randomShellInt = Random.Range(0,3);
		
		switch (randomShellInt)
		{
			case 0:
			ejectedShell = Instantiate(physicsUnspentPrefab4, shellEjectParent.position, shellEjectParent.rotation) as GameObject;
			break;
			
			case 1:
			ejectedShell = Instantiate(physicsUnspentPrefab5, shellEjectParent.position, shellEjectParent.rotation) as GameObject;
			break;
			
			case 2:
			ejectedShell = Instantiate(physicsUnspentPrefab6, shellEjectParent.position, shellEjectParent.rotation) as GameObject;
			break;
		}
		
		//Ejecting shell direction
		ejectedShell.rigidbody.AddForce(ejectedShell.transform.TransformDirection(Vector3.up) * -0.125f + new Vector3(Random.Range(-0.04f,0.04f), 0, 0));
		
		// The integer overload of Random.Range excludes its upper bound, so the spin is -2, -1, 0
		// or 1.
		float randomSpin = Random.Range(-2, 2);
		ejectedShell.rigidbody.AddRelativeTorque(new Vector3(0, 0, randomSpin));
	    
	    yield return new WaitForSeconds(0.3f);
	    
	    audio.PlayOneShot(bulletDrop);
	}
	
	
	/// <summary>
	/// Sets the tutorial stage and places its hints for the current side of the gun. Step 1 fades
	/// in the trigger hint, steps 2 and 3 animate the arrow in opposite directions, and step 4
	/// fades out the arrow and trigger hint. The text texture changes even when the tutorial is
	/// off, so turning it on later shows the right step.
	/// </summary>
	public void TutorialStep(int newStep)
	{
		tutorialStep = newStep;
		
		if (tutorialStep == 1)
		{	
			tutorialText.guiTexture.texture = tutorialStep1;
			
			if (viewNormal == true) TutorialTrigger.transform.position = new Vector3(0.3505142f,0.5101774f,-1);
			else TutorialTrigger.transform.position = new Vector3(0.6488853f,0.5101774f,-1);
			
			if (TutorialTrigger.guiTexture.enabled == false && isTutorialOn == true) StartCoroutine(FadeIn(TutorialTrigger));
			
			TutorialArrow.guiTexture.enabled = false;
			firstBulletFired = false;
		}
		
		else if (tutorialStep == 2)
		{
			tutorialText.guiTexture.texture = tutorialStep2;
			
			if (viewNormal == true)
			{
				TutorialArrow.transform.position = new Vector3(0.5234684f,TutorialArrow.transform.position.y,TutorialArrow.transform.position.z);
				// A negative x scale mirrors the arrow so it points toward arrowDestination.
				TutorialArrow.transform.localScale = new Vector3(0.05875f,TutorialArrow.transform.localScale.y,TutorialArrow.transform.localScale.z);
				arrowDestination = 0.3491962f;
			}
				
			else
			{
				TutorialArrow.transform.position = new Vector3(0.4722653f,TutorialArrow.transform.position.y,TutorialArrow.transform.position.z);
				TutorialArrow.transform.localScale = new Vector3(-0.05875f,TutorialArrow.transform.localScale.y,TutorialArrow.transform.localScale.z);
				arrowDestination = 0.6455799f;
			}
			
			if (isTutorialOn == true)
			{
				StartCoroutine(AnimateArrow());
				
				if (TutorialTrigger.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialTrigger));
			}
		}
		
		else if (tutorialStep == 3)
		{
			tutorialText.guiTexture.texture = tutorialStep3;
			
			if (viewNormal == true)
			{
				TutorialArrow.transform.position = new Vector3(0.3491962f,TutorialArrow.transform.position.y,TutorialArrow.transform.position.z);
				TutorialArrow.transform.localScale = new Vector3(-0.05875f,TutorialArrow.transform.localScale.y,TutorialArrow.transform.localScale.z);
				arrowDestination = 0.5234684f;
			}
			
			else
			{
				TutorialArrow.transform.position = new Vector3(0.6455799f,TutorialArrow.transform.position.y,TutorialArrow.transform.position.z);
				TutorialArrow.transform.localScale = new Vector3(0.05875f,TutorialArrow.transform.localScale.y,TutorialArrow.transform.localScale.z);
				arrowDestination = 0.4722653f;
			}
			
			if (isTutorialOn == true)
			{
				StartCoroutine(AnimateArrow());
				
				if (TutorialTrigger.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialTrigger));
			}
		}
		
		else if (tutorialStep == 4)
		{
			tutorialText.guiTexture.texture = tutorialStep4;
			
			if (TutorialArrow.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialArrow));
			
			if (isTutorialOn == true && TutorialTrigger.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialTrigger));
		}
	}
	
	/// <summary>
	/// Raises alpha from 0 to 0.5 in steps of 0.025, one step per frame, over 20 frames, and then
	/// sets exactly 0.5.
	/// </summary>
	public IEnumerator FadeIn(GUITexture fadeIn)
	{
		Color fadeColor = fadeIn.color;
		fadeColor.a = 0;
		fadeIn.color = fadeColor;
		fadeIn.guiTexture.enabled = true;
		
		for (float i = 0; i < 0.5f; i += 0.025f)
		{	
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
	/// Lowers alpha from 0.5 to 0 over about 20 frames and hides the texture. The alpha is then
	/// reset to 0.5 so that enabling it again shows it at full strength.
	/// </summary>
	public IEnumerator FadeOut(GUITexture fadeOut)
	{	
		Color fadeColor;
		for (float i=0.5f; i>0; i -= 0.025f)
		{	
			fadeColor = fadeOut.color;
			fadeColor.a = i;
			fadeOut.color = fadeColor;
			yield return null;
		}
		fadeOut.guiTexture.enabled = false;
		fadeColor = fadeOut.color;
		fadeColor.a = 0.5f;
		fadeOut.color = fadeColor;
	}

	public void Main ()
	{
		// Gets the camera control and muzzle animation components and hides the muzzle flash until
		// the first unsilenced shot.
		cameraControlScript = mainCamera.GetComponent(typeof(SKSCameraControl)) as SKSCameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
