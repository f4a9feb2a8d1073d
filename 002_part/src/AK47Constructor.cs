/*
 * Drives an interactive on-screen rifle. Update polls touch and mouse input every frame and sends
 * a press to hit tests on GUI textures and raycasts against named colliders, while a held press
 * runs SlideTouch to drag the slide or the magazine. Firing goes through FireFromButton or the
 * trigger collider. These gate on isBusy, chambered and leverPosition, take a round from ammo,
 * redraw the clip indicator through UpdateClip, and start timed coroutines for held-trigger auto
 * fire, shell ejection and the isFiring window. FixedUpdate watches the accelerometer so a sharp
 * shake fires or bumps in a full magazine, and the settings menu toggles slow motion, unlimited
 * ammo, thumbstick direction, accessories and the tutorial. Shared flags coordinate the
 * coroutines, and Start must run first because cacheReturnPosition records the slide, trigger and
 * magazine positions that later code restores.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AK47Constructor : MonoBehaviour
	{
		/// <summary>
		/// Screen position captured on each press; every Check method hit-tests against this value
		/// rather than the live mouse position.
		/// </summary>
		private Vector3 fingerPos;
		/// <summary>
		/// Stays false until the first release, and that release only sets it; until then presses,
		/// holds, Escape and Menu are all ignored.
		/// </summary>
		public bool firstTouch = false;
		public GameObject gunBody;
		public GameObject slide;
		public GameObject trigger;
		public GameObject knife;
		public GameObject leverAuto;
		public GameObject leverSemi;
		public GameObject leverSafe;
		public GameObject newMuzzleFlash;
		public GameObject clipFull;
		public GameObject gunBack;
		/// <summary>
		/// 1 blocks firing with an empty click, 2 and 4 start the held-trigger auto-fire timer, 3
		/// fires one shot per press; CheckColliders cycles it 1, 2, 3, 4, then back to 1.
		/// </summary>
		public float leverPosition = 2;
		/// <summary>
		/// True from the first frame a drag hits the magazine collider until the release; it pauses
		/// the falling motion in Update and tells the release code to snap the magazine back.
		/// </summary>
		public bool ammoControlTouched = false;
		public float ammoControlOriginalPosition;
		public float ammoControlCurrentPosition;
		/// <summary>
		/// False once the magazine is dragged out; Update then lets the loose magazine fall, and
		/// only an insertion in SlideTouch sets it true again.
		/// </summary>
		public bool ammoAttached = true;
		public float ammoControlOffset;
		public float ammoControlAdjustedOffset;
		/// <summary>
		/// Local y of the seated magazine, cached by cacheReturnPosition; drag offsets are added to
		/// it and a release snaps back to it.
		/// </summary>
		public float ammoCrateReturnPosition;
		public bool ammoOnscreen = true;
		public bool newAmmoOnScreen = false; //Ammo Clip that pops up on screen after the old one has been cleared out
		public Transform ammoTransform; //Tracks the newly-spawned ammo that appears after the first magazine has been cleared out
		public float ammoAcceleration; //Used to offset the speed of magazine dragging by a constant multiplier
		public bool ammoNeedsGuiding = false; //Tracks if the player needs to aim the magazine into the gun
		public Vector3 newAmmoReturnPosition;
		public float ammoControlOriginalPositionX;
		public float ammoControlCurrentPositionX;
		public float ammoControlOffsetX;
		public bool newAmmoTouchedOnce = false; //The player has to have already sized down the magazine at least one frame in order for it to follow the player's movements when he/she resizes
		public bool gettingAmmo = false; //Limits the amount of coroutines called at once Active when animation for disposing a magazine/getting a new one is playing.
		public GameObject magazineCollider;
		public BoxCollider magazineBoxCollider;
		public GameObject otherColliders;
		public Camera mainCamera; //This is the main camera, not the one in the "Collectors" folder. It checks whether a  player is hitting the collider on the magazine to load ammo.
		public GUITexture topMenuGUI;
		public GUITexture otherSideGUI;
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
		public GUITexture GUIControlSilencer;
		public GUITexture GUIControlStock;
		public GUITexture GUIControlScope;
		public GUITexture GUIControlAmmo;
		public GUITexture GUIControlCloseMenu;
		public GUITexture GUIControlFire;
		public GUITexture GUIControlMotion;
		public GUITexture GUIControlOtherSide;
		public GUITexture GUIControlReload;
		public GUITexture GUIControlSelectGun;
		public GUITexture GUIControlSettings;
		public GUITexture GUIControlThumbstick;
		public GUITexture GUIControlTutorial;
		public GUITexture GUIControlZoom;
		public GUITexture GUIControlSettingsTab;
		public GUITexture GUIControlAccessoriesTab;
		public GUITexture settingsMenuGUI;
		public GUITexture accessoriesMenuGUI;
		public Texture2D accAttachedGUI;
		public Texture2D accDetachedGUI;
		public GUITexture menuPanelGUI;
		public GUITexture stockGUI;
		public GUITexture silencerGUI;
		public GUITexture scopeGUI;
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
		public GUITexture TutorialArrow;
		public GUITexture TutorialTrigger;
		public bool backToSettings = false;
		/// <summary>
		/// Selects which of the tutorialStep1 to tutorialStep4 textures is shown; step 1 keeps
		/// AnimateArrow running, and step 3 brings up the trigger hint.
		/// </summary>
		public int tutorialStep = 1;
		public bool isTutorialOn = false;
		public bool arrowAnimating = false;
		public float arrowDestination;
		public bool firstBulletFired = false; //Has the gun been fired since the last magazine replacement? Tutorial ends after first shot.
		public bool viewNormal = true;
		/// <summary>
		/// Z offset added to the camera's cached position; ToggleOtherSide sets it to 1.72 midway
		/// and 3.5 for the far side, and Update eases the camera toward it.
		/// </summary>
		public float viewDifferentOffset = 0;
		public float viewHeightJumpOffset = 0;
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
		/// <summary>
		/// Rounds left in the magazine, kept separate from the chambered round, so a full magazine
		/// plus a chambered round gives 31 shots.
		/// </summary>
		public int ammo = 30;
		public int zoomDirection;
		public int zoomPivot;
		public bool triggerHeldDown;
		/// <summary>
		/// True for 0.11 s after each release; a press inside that window keeps the old
		/// currentTapReference, so the auto-fire chain sees a mismatch and stops after one shot.
		/// </summary>
		public bool autoFireHold;
		/// <summary>
		/// Incremented on every release; ConstantFireTimer continues only while it still equals
		/// currentTapReference, which means no release has happened since the press.
		/// </summary>
		public int triggerTapReference = 0;
		public int currentTapReference;
		public bool isSettingsMenu = false;
		public bool isAccessoriesMenu = false;
		public bool isSwiping;
		public bool isFiring;
		public bool isBusy;
		public int ejectShellReference = 1; //Indicates which shell is the current bullet to eject. Because these animations tend to be fairly long.
		public int ejectBulletReference = 1; //Indicates which dummy cartridge is the current one to eject because they are so small, it's hard to tell that they're multiple dummy cartridges.
		
		public bool userSliding = false;
		public bool triggerSliding;
		public bool chambered = false;
		public bool unlimitedAmmo;
		public bool regularThumbstick;
		public bool triggerPulledBack = false;
		public bool silenced;
		public bool scoped;
		public bool stocked;
		public bool knifeActive;
		public bool textureFiltered;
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
		public bool zooming;
		public bool zoomedIn;
		public bool zoomedOut;
		public bool isSlowMo;
		/// <summary>
		/// Set on the first frame of a slide drag, once the grab point has been stored in
		/// slideOffset, so later frames measure movement from that grab point.
		/// </summary>
		public bool slideOffsetCalc = false;
		public bool triggerOffsetCalc = false;
		public bool hammerSoundHasTriggered = false;
		public bool needsBump = false;
		
		/// <summary>
		/// Chooses between the Bump and BumpToplock animations in Bump; every release clears it.
		/// </summary>
		public bool topLock = false;
		public float speed = 5;
		public Vector3 swipeVector = Vector3.zero;
		public float deceleration = 0.8f;
		public float slideOffset;
		public float slideCalc;
		public float slideReturnPosition;
		public float triggerOffset;
		public float triggerCalc;
		public float triggerReturnPosition;
		public float globalTriggerReturnPosition;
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
		public Vector3 originalCameraPosition;
		public AK47CameraControl cameraControlScript;
		public AnimatedTextureUV newMuzzleAnimationScript;
		public float slowMoFactor;
		public float inputAcceleration;
		/// <summary>
		/// Round-robin pool of audio sources for gunshots; Flash restarts the next one in turn so
		/// rapid shots can overlap.
		/// </summary>
		public AudioSource[] soundMaker;
		public AudioSource[] shellSoundMaker;
		/// <summary>
		/// Low-pass filtered accelerometer axes, updated in FixedUpdate.
		/// </summary>
		public float myAccelerometer1;
		public float myAccelerometer2;
		public float myAccelerometer3;
		/// <summary>
		/// Time.time of the last shake that was acted on, used for the 0.5 s cooldown.
		/// </summary>
		public float lastTime;
		/// <summary>
		/// Delay between shell-spin texture frames; SlowMo sets it to .016 at normal speed and to
		/// .01 in slow motion.
		/// </summary>
		public float animationFrameTime;
		
		public float topLockOffset;
		private int soundEmitter;
		private int shellSoundEmitter;
		
		/// <summary>
		/// Looks up the camera-control and muzzle-animation scripts that Update, Zoom, SlowMo and
		/// Flash dereference, and hides the muzzle flash until Flash shows it.
		/// </summary>
		public void Main()
		{
			cameraControlScript = mainCamera.GetComponent(typeof(AK47CameraControl)) as AK47CameraControl;
			newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
			newMuzzleFlash.active = false;
		}
		
		/// <summary>
		/// Unity calls this on pause and resume: pausing ends the analytics session and allows a
		/// 120000 ms window to continue it, and resuming starts a new session.
		/// </summary>
		void OnApplicationPause(bool paused)
		{
			if (paused == true)
				{ 
			    FlurryAndroid.setContinueSessionMillis(120000L /* 2 minutes*/);
			    FlurryAndroid.onEndSession();
			    }
			else
			    {
			    FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY"); // your API key
			    }
		}
		
		/// <summary>
		/// Logs the launch, locks landscape, resets ammo and slide state, hides the settings
		/// widgets and restores the saved thumbstick direction.
		/// </summary>
		void Start()
		
			{
			FlurryAndroid.onPageView();
			FlurryAndroid.logEvent("Launched Gun - AK47", false);

			Screen.orientation=ScreenOrientation.LandscapeLeft;
			// Cached base camera position; every camera easing in Update and ReturnCamera is
			// measured from it.
			originalCameraPosition = mainCamera.transform.position;
			slowMoGUI.texture = fastMo2DTexture;
			newMuzzleFlash.transform.parent = gunBody.transform;			
			ammo=30;
			unlimitedAmmo=false;
			userSliding=false;
			triggerSliding=false;
			triggerPulledBack=false;
			StartCoroutine(cacheReturnPosition()); //Calls an IEnumerator to give just enough time to cache the position of the slide so it can come back to this position afterward.
			cameraTransform = mainCamera.transform;
			isSettingsMenu = false;
			settingsMenuGUI.enabled = false;
			slowMoGUI.enabled = false;
			unlimitedAmmoGUI.enabled = false;
			thumbstickControlGUI.enabled = false;
			// PlayerPrefs.GetFloat returns 0 for a missing key, so only a stored -1 selects the
			// inverted thumbstick and any other value falls to the regular branch.
			float prefsRandom = PlayerPrefs.GetFloat("thumbstickDirection");
			if (prefsRandom == -1)
				{cameraControlScript.thumbstickDirection = -1;
				thumbstickControlGUI.texture = invertedControlTexture;
				regularThumbstick = false;
				}
				else
				{
				Debug.Log("Using Regular Thumbstick");
				cameraControlScript.thumbstickDirection = 1;
				thumbstickControlGUI.texture = regularControlTexture;
				regularThumbstick = true;
				}

			// Time.timeScale is global and outlives scene loads, so slow motion is cleared here
			// together with the factor the coroutines divide by.
			Time.timeScale=1;
			slowMoFactor = 1;
		}	
													
		public IEnumerator cacheReturnPosition()//Gives time for all objects to be loaded before trying to cache their positions
		{
			yield return new WaitForSeconds(0.2f);
			slideReturnPosition = slide.transform.position.x; //This should cache the slide's global x position on awake
			globalTriggerReturnPosition = trigger.transform.position.x;
			triggerReturnPosition = trigger.transform.localPosition.x; //This should cache the relative position of the center of the trigger
			ammoTransform = clipFull.transform; //Defaults to focus on this first clip until one is spawned.
			// Reparents the magazine's touch collider onto the active clip so the collider moves
			// with the dragged magazine.
			magazineCollider.transform.parent = ammoTransform;
			ammoCrateReturnPosition = ammoTransform.localPosition.y;
			newAmmoReturnPosition = new Vector3(-3.425615f, -1.603215f, -0.1357f); //Position of the magazine that is lying flat  when the player picks up the gun. On the ground x=-3.425615f	 y=-1.603215f
		}		
			
			
		/// <summary>
		/// Filters each axis as filter = 0.1*raw + 0.9*filter and treats raw minus filter as the
		/// sudden part of the motion. For example, with a resting x filter of 0 and a raw x jump to
		/// 2.5, the filter becomes 0.25, deltaX is 2.25 and the magnitude reaches the 2.2
		/// threshold.
		/// </summary>
		void FixedUpdate()

		{ // unit acceleration
			myAccelerometer1 =0.1f*Input.acceleration.x + (1.0f-0.1f)*myAccelerometer1;
			myAccelerometer2 =0.1f*Input.acceleration.y + (1.0f-0.1f)*myAccelerometer2;
			myAccelerometer3 =0.1f*Input.acceleration.z + (1.0f-0.1f)*myAccelerometer3;			
			float deltaX = Input.acceleration.x - myAccelerometer1;
			float deltaY = Input.acceleration.y - myAccelerometer2;
			float deltaZ = Input.acceleration.z - myAccelerometer3;			

			float acceleration = Mathf.Sqrt(deltaX*deltaX + deltaY*deltaY + deltaZ*deltaZ);
			
			
			if (acceleration >= 2.2f)
				{
				// Time.time is scaled time, so the 0.5 s cooldown lasts 2 real seconds when
				// timeScale is .25.
				if (Time.time > lastTime+0.5f)
					{
						// A shake fires the gun only when no trigger is held, no shot is inside
						// its isFiring window and no menu or reload is busy; when a bump is
						// pending, the shake refills the magazine instead.
						if(needsBump == false)
							{
							if	((triggerHeldDown == false)&&(isFiring == false)&&(isBusy==false))
								{
									FireFromButton();
								}
							}
						if(needsBump == true)
							{
							needsBump = false;
							StartCoroutine(Bump());
							}
							
						lastTime = Time.time;
					}
				}
		}
				
		/// <summary>
		/// Runs in a fixed order each frame: camera easing, Escape and Menu keys, falling
		/// magazines, the slide cocking check, then press, release and hold handling.
		/// </summary>
		void Update ()
		
		{
			
			// Outside zoom, eases the camera toward the base position plus the side and height
			// offsets, with zoomedOut adding 0.23 on x. The factor deltaTime*25/slowMoFactor moves
			// about 42% of the remaining distance per frame at 60 fps, and at timeScale .25 the
			// quartered deltaTime is divided by .25, so the real speed stays the same.
			if(zoomedIn == false)
				{
				if(zoomedOut == false)
					{
						// The check leaves out the height offset, so while viewHeightJumpOffset is
						// non-zero the condition stays true and the easing keeps running.
						if(mainCamera.transform.position != originalCameraPosition + new Vector3(0,0,viewDifferentOffset))
							{
							cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition+new Vector3(0,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime*25/slowMoFactor);
							}
					}
						else
						{
						if(mainCamera.transform.position != originalCameraPosition+new Vector3(0.23f,0,viewDifferentOffset))
							{
							cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition+new Vector3(0.23f,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime*25/slowMoFactor);
							}
						}
				}
			// While zoomed in, only z is eased, so the camera's x and y are left as they are.
			if(zoomedIn == true)
				{
						if(mainCamera.transform.position.z != originalCameraPosition.z+viewDifferentOffset)
							{
							float newOtherSidePosition = Mathf.Lerp (cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime*25/slowMoFactor);
							Vector3 myVector = cameraTransform.position;
							myVector.z = newOtherSidePosition;
							cameraTransform.position = myVector;
							}
				}
			


			// Stores the scene to show after the loading scene, then loads the loading scene;
			// timeScale is reset first so slow motion does not carry over.
			if (Input.GetKeyUp(KeyCode.Escape))
				{if (firstTouch==true)
					{
					Time.timeScale=1;
					PlayerPrefs.SetString("LoadLevel","GunSelection4");
					audio.PlayOneShot(menuSound1);
					Application.LoadLevel("Loading");
					}
				}
					
			// The Menu key goes straight to ToggleSettings without the isBusy check that
			// CheckSettings applies.
			if (Input.GetKeyUp(KeyCode.Menu))//Top menu opener
	 			{ 	if (firstTouch==true)
					{audio.PlayOneShot(menuSound1);
					StartCoroutine(ToggleSettings());
					}
				}
				
					
			// Once detached and released, the old magazine falls with growing speed: it drops
			// 0.05, then 0.065, then 0.08 and so on, one step per frame. Clearing ammoOnscreen at
			// y -7 ensures GetNewAmmo is requested only once.
			if  ((ammoAttached)==false)
				{if ((ammoOnscreen)==true)
					{	if((ammoControlTouched)==false)
						{
						Vector3 fallingPosition = ammoTransform.localPosition;
						fallingPosition.y = fallingPosition.y-(0.05f+ammoAcceleration); //Move the crate down the screen
						ammoTransform.localPosition = fallingPosition;
						ammoAcceleration = ammoAcceleration +0.015f;	//Increase the acceleration
						}					
					if (ammoTransform.localPosition.y<-7)//When it goes off screen
						{ammoOnscreen = false;

						StartCoroutine(GetNewAmmo());
						ammoAcceleration = 0;

						}
					}
				}
				
					
			// A new magazine falls only after it has been grabbed once and let go; below y -10 it
			// is discarded and another is requested.
			if(newAmmoOnScreen == true)
				{if  (ammoAttached == false)
					{
					if((ammoControlTouched)==false && newAmmoTouchedOnce==true)
						{
						Vector3 fallingPosition = ammoTransform.localPosition;
						fallingPosition.y = fallingPosition.y-(0.05f+ammoAcceleration);
						ammoTransform.localPosition = fallingPosition;
						ammoAcceleration = ammoAcceleration +0.015f;
						}						
					if(ammoTransform.localPosition.y < -10)
						{
						newAmmoOnScreen = false;
						StartCoroutine(GetNewAmmo());
						ammoAcceleration = 0;
						newAmmoTouchedOnce=false;
						}
					}
				}
		
		
		// The first frame a drag pulls the slide past -.0894 pins it at -.0897, plays the cocking
		// sound and moves the tutorial to step 2, or to step 4 when the magazine is empty. A round
		// already in the chamber is thrown out as a live cartridge. hammerSoundHasTriggered limits
		// this to once per pull until the release clears it.
		if ((userSliding == true) && (slideCalc < -.0894f) && hammerSoundHasTriggered ==false)
			{
			Vector3 cockedSlidePosition = slide.transform.position;
			cockedSlidePosition.x = -.0897f;
			slide.transform.position = cockedSlidePosition;
			audio.PlayOneShot(pullBack);
			hammerSoundHasTriggered = true;
			if (ammo > 0)
				{tutorialStep = 2;
				tutorialText.texture = tutorialStep2;
				TutorialArrow.enabled = false;
				Vector3 arrowPosition = TutorialArrow.transform.position;
				arrowPosition.x = 0.5f;
				TutorialArrow.transform.position = arrowPosition;
				}
				else
				{
				tutorialStep = 4;
				tutorialText.texture = tutorialStep4;
				TutorialArrow.enabled = false;
				Vector3 arrowPosition = TutorialArrow.transform.position;
				arrowPosition.x = 0.5f;
				TutorialArrow.transform.position = arrowPosition;
				}
			if (chambered==true)
				{
					if(isFiring==false)
					{
					StartCoroutine(EjectBullet());
					}
				}
			}


       // The press position is stored once for all Check calls. Outside the menu the tutorial,
       // zoom, settings, fire, reload, collider and side checks each test it; inside the menu, the
       // accessories panel and the settings panel have separate lists.
       if (Input.GetMouseButtonDown(0))
			    {    if (firstTouch==true)
			    		{

						downX = (int)Input.mousePosition.x;
						downY = (int)Input.mousePosition.y;
						fingerPos = Input.mousePosition;
						if (isSettingsMenu==false)
							{					    
					        CheckTutorial();	
					        CheckZoom();
							CheckSettings();
				        	CheckFireButton();
				        	CheckReloadButton();
				        	CheckColliders();	
				        	CheckOtherSide();
				        	}
				        if (isSettingsMenu==true)
				        	{
				        		if (isAccessoriesMenu==true)
					        		{	
					        		CheckSilencer();
					        		CheckScope();
					        		CheckStock();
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
							        // This runs after CheckCloseSettings; if that call just closed
							        // the menu, isBusy stays true until ToggleSettings resumes
							        // next frame, so the same press cannot reopen it.
							        CheckSettings();
							        CheckBackToGunSelection();
							       	}
						    }
					      }
			     }
			     
			    
				// A release ends any held trigger, counts a new tap for ConstantFireTimer and
				// opens the 0.11 s autoFireHold window; the very first release only sets
				// firstTouch.
				if (Input.GetMouseButtonUp(0))
					{
					if (firstTouch==true)
						{triggerTapReference=triggerTapReference+1;
						triggerHeldDown=false;
						StartCoroutine(AutoFireHold());
						upX = (int)Input.mousePosition.x;
						upY = (int)Input.mousePosition.y;
						
						GUIFireButton.texture = fireButtonInactiveGUI;
							
					    if (isSettingsMenu==false)
					    	{
						    // The release volume scales with pull distance: clamp(-slideCalc, 0,
						    // .08)/.08, so slideCalc -0.04 plays at 0.5 and anything at or past
						    // -0.08 plays at full volume.
						    if (userSliding==true)
						    	{
						    	float audioPower = -slideCalc;
						    	audioPower = Mathf.Clamp(audioPower,0.0f,.08f);
						    	audioPower = audioPower/.08f;
						    	
						    	userSliding = false;
						    	audio.PlayOneShot(letGo,audioPower);
						    	
						    	topLock = false;
						    	topLockOffset = 0;
						    	// Only a full pull, marked by hammerSoundHasTriggered, loads the
						    	// chamber: one round moves from the magazine, and with an empty
						    	// magazine the chamber is left empty.
						    	if (hammerSoundHasTriggered==true)
						    		{
						    		if (ammo==0)
						    			{chambered=false;}
						    		if (ammo>0)
						    			{
						    			chambered=true;
						    			
						    			ammo=ammo-1;
						    	
						    			UpdateClip();
						    			tutorialStep = 3;
						    			firstBulletFired = false;
						    			Vector3 triggerHintPosition = TutorialTrigger.transform.position;
						    			// The trigger hint's screen x depends on which side of the
						    			// gun is in view.
						    			if (viewNormal == true)
						    				{triggerHintPosition.x = 0.33f;}
						    				else
						    				{triggerHintPosition.x = 0.575f;}
						    			TutorialTrigger.transform.position = triggerHintPosition;
						    			if (isTutorialOn == true){TutorialTrigger.enabled = true;}
						    			tutorialText.texture = tutorialStep3;
						    			TutorialArrow.enabled = false;
						    			Vector3 arrowPosition = TutorialArrow.transform.position;
						    			arrowPosition.x = 0.5f;
						    			TutorialArrow.transform.position = arrowPosition;
					    				}
						    		}
						    	// Clears the cocking flag and the drag anchor, then returns the
						    	// slide to its cached x.
						    	hammerSoundHasTriggered = false;
						    	slideOffsetCalc = false;
						    	Vector3 slidePosition = slide.transform.position;
						    	slidePosition.x = slideReturnPosition;
						    	slide.transform.position = slidePosition;
						    	}
						    	// Every release outside the menu resets the trigger and re-enables
						    	// the colliders that a magazine drag switched off.
						    	triggerOffsetCalc = false;
						    	triggerPulledBack = false;
						    	Vector3 triggerPosition = trigger.transform.localPosition;
						    	triggerPosition.x = triggerReturnPosition;
						    	trigger.transform.localPosition = triggerPosition;
						    	otherColliders.SetActiveRecursively(true);
						    	magazineCollider.active = true;
						    	// After a magazine drag, a magazine that is still attached snaps
						    	// back to its seat, and the box collider that SlideTouch enlarged
						    	// goes back to its normal size.
						    	if (ammoControlTouched == true)
						    		{
							    	if (ammoAttached == true)
							    		{
							    		Vector3 cratePosition = ammoTransform.localPosition;
							    		cratePosition.y = ammoCrateReturnPosition;
							    		ammoTransform.localPosition = cratePosition;
							    		}
							    	magazineBoxCollider.size = new Vector3(0.09f,0.12f,0.05f);
							    	}
						    	ammoControlTouched = false;
						    	}					      
				        	
						    }
					    else
					        firstTouch = true;
				        }
				        
				        
			    // SlideTouch is started on every held frame; each call runs to completion in the
			    // same frame unless the insertion branch reaches its wait.
			    if(Input.GetMouseButton(0))
			        {
			        
			        	    if (firstTouch==true)
			        	    	{
						        mouseX = (int)Input.mousePosition.x;
						        mouseY = (int)Input.mousePosition.y;

						        	if (isSettingsMenu==false)
						        		{
						        		StartCoroutine(SlideTouch());
						        		}

					        	}

				      }
				      
				}

			/// <summary>
			/// The zooming flag rejects presses while a field-of-view animation is still running.
			/// </summary>
			public void CheckZoom()
		   
		    {
		    if(GUIControlZoom.guiTexture.HitTest(fingerPos))
		    	{
		       if (zooming == false)
		    	   {
		    	   StartCoroutine(Zoom());
		    	   cameraControlScript.SetNavigate(false);
		    	   }
		 	 	else
		 	 	   {Debug.Log("ignored Zoom Command");
		 	 	   }
		 	 	}
		    }
	    
	
		/// <summary>
		/// Only reached from the menu branches of Update; resets timeScale and goes back through
		/// the loading scene.
		/// </summary>
		public void CheckBackToGunSelection()
		
			{
			if(GUIControlSelectGun.guiTexture.HitTest(fingerPos))
				{
			    		   	 Time.timeScale=1;
			    		   	 PlayerPrefs.SetString("LoadLevel","GunSelection3");
			    		   	 audio.PlayOneShot(menuSound1);
			    		   	 Application.LoadLevel("Loading");
				}
			}
			
	    /// <summary>
	    /// Steps the field of view one degree per 0.016*slowMoFactor seconds. Zooming out runs 9 to
	    /// 17 and settles at 18.25; zooming in runs 18.2 down to 11.2 in 8 steps and settles at
	    /// 9.175. WaitForSeconds counts scaled time, so the factor keeps the real duration the same
	    /// in slow motion.
	    /// </summary>
	    public IEnumerator Zoom()
	        
	    	{
				if (zoomedIn==true)
					{zooming = true;
					zoomedIn = false;
					GUIZoomButton.texture = zoomButtonInactiveGUI;	//Switch off texture on zoom button				
					cameraControlScript.zoomedIn = false;
					for (float i2=9; i2<18; i2+=1)
					    {
					    	mainCamera.fieldOfView = i2;
					        yield return new WaitForSeconds(0.016f*slowMoFactor);
					    }
					    mainCamera.fieldOfView = 18.25f;
					    zooming = false;
					
					// Once zoom-out finishes, the touch pad's HideGUI coroutine is started;
					// zooming in starts FlashGUI instead.
					cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());}					    
				else
					{
					if (isTutorialOn ==true){ToggleTutorialObjects();}	//Get rid of tutorial text and arrow and unlit button
					zooming = true;
					zoomedIn = true;
					GUIZoomButton.texture = zoomButtonActiveGUI;	//Light up Texture on zoom button
					cameraControlScript.zoomedIn = true;
					cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
					for (float i=18.2f; i>10; i-=1)
					    {
					    	mainCamera.fieldOfView = i;
					        yield return new WaitForSeconds(0.016f*slowMoFactor);
					    }
					    mainCamera.fieldOfView = 9.175f;
					    zooming = false;}

    			}

	     public void CheckSlowMo()
	     
	    	{
	    	if(slowMoGUI.guiTexture.HitTest(fingerPos))
	    		{	
	            	    	SlowMo();	
	            	    	cameraControlScript.SetNavigate(false);
	            
			   	}
			}
				
			/// <summary>
			/// Switches between normal speed and quarter speed. slowMoFactor mirrors timeScale so
			/// that lerps and waits elsewhere can cancel it out, audio pitch drops to .75, and the
			/// shell-spin frame delay changes.
			/// </summary>
			public void SlowMo()

				{if (isSlowMo==true)
					{audio.PlayOneShot(menuSound1);
						isSlowMo=false;
						newMuzzleAnimationScript.isSlowMo = false;
						cameraControlScript.moveTouchPad.slowMoFactor=1;
						slowMoGUI.texture = fastMo2DTexture;
						audio.pitch = 1;
						Time.timeScale=1;
						slowMoFactor = 1;
						cameraControlScript.speed=1;
						animationFrameTime = .016f;
					}
					
					else
					{audio.PlayOneShot(menuSound2);
						isSlowMo=true;
						newMuzzleAnimationScript.isSlowMo = true;
						cameraControlScript.moveTouchPad.slowMoFactor=.25f;
						slowMoGUI.texture = slowMo2DTexture;
						Time.timeScale=.25f;
						slowMoFactor = .25f;
						audio.pitch = .75f;
						cameraControlScript.speed=2;						
						animationFrameTime = .01f;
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
				
			/// <summary>
			/// Turning unlimited ammo on refills the magazine to 30 right away; turning it off
			/// keeps the current count.
			/// </summary>
			public void LimitAmmo()

				{if (unlimitedAmmo==true)
					{audio.PlayOneShot(menuSound1);
						unlimitedAmmo=false;
						unlimitedAmmoGUI.texture = limitedAmmoTexture;
					}
					
					else
					{audio.PlayOneShot(menuSound2);
						unlimitedAmmo=true;
						unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
						ammo = 30;
						UpdateClip();
					}
				}
				
				
				
		 public void CheckThumbstick()//Change direction from upright thumbstick to reversed thumbstick
		 
		 		{
		    	if(thumbstickControlGUI.guiTexture.HitTest(fingerPos))
		    		{	
		           	    	SetThumbstick();	
		           	    	cameraControlScript.SetNavigate(false);
		           
				   	}
				}
				
			/// <summary>
			/// Flips the camera script's thumbstick direction between 1 and -1 and shows the
			/// matching texture.
			/// </summary>
			public void SetThumbstick()

				{if (regularThumbstick==true)
					{audio.PlayOneShot(menuSound1);
						regularThumbstick=false;
						cameraControlScript.thumbstickDirection = -1;
						thumbstickControlGUI.texture = invertedControlTexture;
					}
					
					else
					{audio.PlayOneShot(menuSound2);
						regularThumbstick=true;
						cameraControlScript.thumbstickDirection = 1;
						thumbstickControlGUI.texture = regularControlTexture;
					}
				}
				
				
	     public void CheckSilencer()
	     
	    	{
	    	if(silencerGUI.guiTexture.HitTest(fingerPos))
	    		{	
	            	    	ToggleSilencer();	
	            	    	cameraControlScript.SetNavigate(false);
	            
			   	}
			}
				
			/// <summary>
			/// Only the flag and its menu texture change here; ToggleTutorialObjects also reads
			/// silenced.
			/// </summary>
			public void ToggleSilencer()

				{if (silenced==true)
					{
					silenced = false;
					audio.PlayOneShot(menuSound1);
					silencerGUI.texture = accDetachedGUI;
					}
					
					else
					{
					silenced = true;
					audio.PlayOneShot(menuSound2);
					silencerGUI.texture = accAttachedGUI;
					}
				}
				
				
	     public void CheckScope()
	     
	    	{
	    	if(scopeGUI.guiTexture.HitTest(fingerPos))
	    		{	
	            	    	ToggleScope();	
	            	    	cameraControlScript.SetNavigate(false);
	            
			   	}
			}
				
			/// <summary>
			/// Changes only the scoped flag and its menu texture.
			/// </summary>
			public void ToggleScope()

				{if (scoped==true)
					{
					scoped = false;
					audio.PlayOneShot(menuSound1);
					scopeGUI.texture = accDetachedGUI;
					}
					
					else
					{
					scoped = true;
					audio.PlayOneShot(menuSound2);
					scopeGUI.texture = accAttachedGUI;
					}
				}		
				
	     public void CheckStock()
	     
	    	{
	    	if(stockGUI.guiTexture.HitTest(fingerPos))
	    		{	
	            	    	ToggleStock();	
	            	    	cameraControlScript.SetNavigate(false);
	            
			   	}
			}
				
			/// <summary>
			/// Changes only the stocked flag and its menu texture.
			/// </summary>
			public void ToggleStock()

				{if (stocked==true)
					{
					stocked = false;
					audio.PlayOneShot(menuSound1);
					stockGUI.texture = accDetachedGUI;
					}
					
					else
					{
					stocked = true;
					audio.PlayOneShot(menuSound2);
					stockGUI.texture = accAttachedGUI;
					}
				}
				
				/// <summary>
				/// Eases the camera toward its base position over 31 steps, each waiting
				/// 0.016*slowMoFactor seconds.
				/// </summary>
				public IEnumerator ReturnCamera()
			
			{	
				for (int i=1; i<32; i+=1)
				    {
				    	cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
				        yield return new WaitForSeconds(0.016f*slowMoFactor);
				    }
			}
			
			
				public void CheckOtherSide()
				
					{if(otherSideGUI.guiTexture.HitTest(fingerPos))
						{StartCoroutine(ToggleOtherSide());	}}
				
			
					/// <summary>
					/// Changes sides in two phases. It first sets a midway offset and a height lift
					/// so that Update eases the camera there, then waits 0.25 s of real time. After
					/// that it swaps the visible gun model, turns the camera 180 degrees on y,
					/// mirrors the clip indicator and the tutorial arrow, and sets the final offset
					/// of 3.5 or 0.
					/// </summary>
					public IEnumerator ToggleOtherSide()
			
						 {
						if (viewNormal == true)
						 {	viewNormal = false;
							viewDifferentOffset = 1.72f;
		 		 		 	viewHeightJumpOffset = 0.175f;
							yield return new WaitForSeconds(0.25f*slowMoFactor);
							gunBody.renderer.enabled = false;
							gunBack.renderer.enabled = true;
						  	if (isTutorialOn == true)
	  		  					{Vector3 arrowScale = TutorialArrow.transform.localScale;
	  		  						arrowScale.x = -.125f;
	  		  						TutorialArrow.transform.localScale = arrowScale;
	  		  						arrowDestination = .6f;
	  		  						Vector3 triggerHintPosition = TutorialTrigger.transform.position;
	  		  						triggerHintPosition.x = .56f;
	  		  						TutorialTrigger.transform.position = triggerHintPosition;
	  		  					}
	  		  				clipIndicator.transform.localScale = new Vector3(-0.1375f,.2666f,1);//scale the shape of the drawn ammo clip to flip with the new view
	  		  				Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
	  		  				cameraAngles.y = 180;
						  	mainCamera.transform.localEulerAngles = cameraAngles;
		 		 		 	viewDifferentOffset = 3.5f;
		 		 		 	viewHeightJumpOffset = 0;
							}
						else
							{viewNormal = true;
							viewDifferentOffset = 1.72f;
		 		 		 	viewHeightJumpOffset = 0.175f;
							yield return new WaitForSeconds(0.25f*slowMoFactor);
							gunBody.renderer.enabled = true;
						  	if (isTutorialOn == true)
	  		  					{Vector3 arrowScale = TutorialArrow.transform.localScale;
	  		  						arrowScale.x = 0;
	  		  						TutorialArrow.transform.localScale = arrowScale;
	  		  						arrowDestination = .3f;
	  		  						Vector3 triggerHintPosition = TutorialTrigger.transform.position;
	  		  						triggerHintPosition.x = .28f;
	  		  						TutorialTrigger.transform.position = triggerHintPosition;
	  		  					}
	  		  				gunBack.renderer.enabled = false;
	  		  				clipIndicator.transform.localScale = new Vector3(0.1375f,.2666f,1);//scale the shape of the drawn ammo clip to flip with the new view
	  		  				Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
	  		  				cameraAngles.y = 0;
						  	mainCamera.transform.localEulerAngles = cameraAngles;
		 		 		 	viewDifferentOffset = 0;
		 		 		 	viewHeightJumpOffset = 0;
							}
						 }
			

	     /// <summary>
	     /// The trigger hint is moved back to the normal-view x on every press in normal view,
	     /// whether or not the tutorial button was hit.
	     /// </summary>
	     public void CheckTutorial()
	     	{
		    	if(GUIControlTutorial.guiTexture.HitTest(fingerPos))
		    		{	ToggleTutorialObjects();
				   	}
				   	
					if (viewNormal == true)
					 {
					 	Vector3 triggerHintPosition = TutorialTrigger.transform.position;
		   	   			triggerHintPosition.x = .33f;
		   	   			TutorialTrigger.transform.position = triggerHintPosition;
		   	   		 }
				}
				
		/// <summary>
		/// Turning the tutorial on leaves slow motion and undoes zoom; with the silencer on and
		/// zoomedOut set, it toggles the silencer instead. Step 1 restarts the arrow animation and
		/// step 3 shows the trigger hint again; turning it off hides the text, arrow and hint and
		/// parks the arrow at x 0.4.
		/// </summary>
		public void ToggleTutorialObjects()
		
			{if (isTutorialOn==false)
				{
					if (isSlowMo == true){SlowMo();}
					isTutorialOn = true;
					GUITutorialButton.texture = tutorialButtonActiveGUI;
					tutorialText.enabled = true;
					if (silenced == false)
						{if (zoomedIn == true){StartCoroutine(Zoom());}}
						else
						{if (zoomedOut == true) {ToggleSilencer();}
						else
						if (zoomedIn == true){StartCoroutine(Zoom());}}
					if (tutorialStep == 1)
						{StartCoroutine (AnimateArrow());}
					if (tutorialStep == 3)//In case the tutorial is on when spawning a new ammo magazine.
						{tutorialStep = 3;
						firstBulletFired = false;
		    			tutorialText.texture = tutorialStep3;
		    			Vector3 triggerHintPosition = TutorialTrigger.transform.position;
		    			if (viewNormal == true){
		    									triggerHintPosition.x = .33f;}
		    				else
		    				{triggerHintPosition.x = .575f;}
		    			TutorialTrigger.transform.position = triggerHintPosition;
		    			// isTutorialOn was set true above, so in this branch the hint is enabled.
		    			if (isTutorialOn == true){TutorialTrigger.enabled = true;}
						}
						
						
				}
			else
				{
					isTutorialOn = false;
					GUITutorialButton.texture = tutorialButtonInactiveGUI;
					tutorialText.enabled = false;
					TutorialArrow.enabled = false;
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.4f;
					TutorialArrow.transform.position = arrowPosition;
					TutorialTrigger.enabled = false;
				}
			}
				
				public IEnumerator AnimateArrow()
				//This function causes the arrow to update its position every frame. Use this to move the tutorial along
			
			{
				// The arrow's destination and mirroring depend on the view side, matching what
				// ToggleOtherSide sets.
				TutorialArrow.enabled = true;

    			Transform arrowTransform = TutorialArrow.transform;
    			Vector3 arrowScale = arrowTransform.localScale;
    			if (viewNormal == true)
    				{arrowDestination = .3f;
    				arrowScale.x = 0;}
    				else
    				{arrowDestination = .6f;
    				arrowScale.x = -.125f;}
    			arrowTransform.localScale = arrowScale;
				// Eases the arrow toward its destination at deltaTime*4/slowMoFactor per step and
				// stops once the tutorial moves past step 1 or is turned off.
				while ((tutorialStep == 1) && (isTutorialOn==true))
				    {
				    	Vector3 arrowPosition = arrowTransform.position;
				    	arrowPosition.x = Mathf.Lerp(arrowTransform.position.x,arrowDestination,Time.deltaTime*4/slowMoFactor);
				    	arrowTransform.position = arrowPosition;
				        yield return new WaitForSeconds(0.016f);
				    }
			}	
			

   			/// <summary>
   			/// This only opens the menu; closing goes through CheckCloseSettings or the Menu key.
   			/// </summary>
   			public void CheckSettings()	
			   {			
				if(GUISettingsButton.guiTexture.HitTest(fingerPos))
					{if (isSettingsMenu==false)
						 {if (isBusy==false)
						 	{StartCoroutine(ToggleSettings());
						 	}
			   	 		}
				   	}
				}
				
			/// <summary>
			/// Holds isBusy for one frame, which also blocks firing and reloading. From the
			/// accessories panel it closes both menu flags and hides only that panel. From the
			/// settings panel it hides all settings widgets and shows the side toggle. From closed
			/// it does the reverse and turns the tutorial off.
			/// </summary>
			public IEnumerator ToggleSettings()
			
				{
				isBusy=true;
				if (isSettingsMenu==true)
		   		
		   			{if (isAccessoriesMenu==true)
		   					{audio.PlayOneShot(menuSound1);
		   						isSettingsMenu = false;
		   						isAccessoriesMenu = false;
		                       	accessoriesMenuGUI.enabled = false;
		 						}
		 			else
		 					{audio.PlayOneShot(menuSound1);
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
						if (isTutorialOn == true){ToggleTutorialObjects();}					
			   			}
			   		yield return null;
			   		isBusy=false;
			   		
				}
						/// <summary>
						/// A press anywhere off the settings panel closes the menu, except a press
						/// on the gun-selection control, which CheckBackToGunSelection handles.
						/// </summary>
						public void CheckCloseSettings()
			    {
			    if(settingsMenuGUI.guiTexture.HitTest(fingerPos)==false)//if you click the background of the menu, close it.
			    	{ if(isSettingsMenu == true)
			    	 	{if(GUIControlSelectGun.guiTexture.HitTest(fingerPos)==false)
			    		 	{StartCoroutine(ToggleSettings());}
			    		}
			    	
			    	}
			    }
				
			
			/// <summary>
			/// triggerHeldDown is set even when busy or firing, so an auto-fire chain that is
			/// already running keeps going while this press is held.
			/// </summary>
			public void CheckFireButton()
				{
		   			if(GUIControlFire.guiTexture.HitTest(fingerPos) == true)
		   				{ 
							if (autoFireHold == false)
								{
							    currentTapReference = triggerTapReference;	
								}
								triggerHeldDown=true;
		   						if (isBusy==false)
		   							{
		   							if (isFiring == false)
		   								{
		   								 FireFromButton();
										}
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
				/// A chambered round is fired when the lever is off position 1. After the shot, the
				/// next round comes from the magazine: with ammo 1 the count drops to 0 and the gun
				/// stays chambered, and the following shot finds ammo 0 and empties the chamber.
				/// triggerHold then blocks another press-fired shot for 0.2 s.
				/// </summary>
				public void FireFromButton()
				{
				if (isBusy==false)
						{
						GUIFireButton.texture = fireButtonActiveGUI;

						if (chambered == true)
							{
							if (leverPosition!=1)
								{
								FireGun();
								// Non-short-circuit OR of two bools; positions 2 and 4 both start
								// the held-trigger chain.
								if (leverPosition==4|leverPosition==2)
									{
									StartCoroutine(ConstantFireTimer());
									}
									
								if (ammo==0)
									{chambered=false;}
								if (ammo>0)
				    				{ammo=ammo-1;
				    				UpdateClip();
				    				}
								if ((unlimitedAmmo == true)&&(needsBump == true))
									{chambered=false;
									}
								StartCoroutine(triggerHold());
								}
							else
								{
								audio.PlayOneShot(emptyClick);
								}
							}
						else
							{
							audio.PlayOneShot(emptyClick);
							}
						}

				}
				
				/// <summary>
				/// After 0.1 s of scaled time, fires again only if no release has happened since
				/// the press: a release raises triggerTapReference past currentTapReference and
				/// ends the chain.
				/// </summary>
				public IEnumerator ConstantFireTimer()
				{
				yield return new WaitForSeconds(0.1f);
				if (triggerTapReference==currentTapReference)
					{

					 CheckAutoFire();
					}
				}
				/// <summary>
				/// Fires and re-arms the 0.1 s timer while the trigger is held and chambered, with
				/// the same round accounting as FireFromButton; the lever and isBusy are checked
				/// only on the first shot.
				/// </summary>
				public void CheckAutoFire()
				{
				if (triggerHeldDown==true)
										{
						if (chambered==true)
							{
							FireGun();
							StartCoroutine(ConstantFireTimer());
							if (ammo==0)
								{chambered=false;}
							if (ammo>0)
				    			{ammo=ammo-1;
				    			UpdateClip();
				    			}
							if ((unlimitedAmmo == true)&&(needsBump == true))
								{
								chambered=false;
								}
							}
						else
							{
							audio.PlayOneShot(emptyClick);
							}
						}
				}
						
				/// <summary>
				/// While a bump is pending, the reload control refills the magazine through Bump
				/// instead of running the reload animation.
				/// </summary>
				public void CheckReloadButton()
			    {
			    if(GUIControlReload.guiTexture.HitTest(fingerPos))
			    	{ if(needsBump==false)
			    		{
			    		cameraControlScript.SetNavigate(false);
			    		StartCoroutine(Reload());
			    		}
			    		else
			    		{ Debug.Log("touch Bump");
			    		  needsBump = false;
			    		  StartCoroutine(Bump());
			    		} 
			    	 }
			    }
			    
			    public IEnumerator Reload()
			    {//Reset the clip/load it up with bullets
			    // The clip is zeroed once the busy check passes.
			    if ((isBusy==false) && (isFiring==false))
			    	{
			    	// ammo stays 0 during the 0.95 s animation; isBusy blocks firing until the
			    	// refill to 30.
			    	ammo=0;
			    	isBusy=true;
			    	gunBody.animation.Rewind("Reload");
					gunBody.animation.Play("Reload");	
					audio.PlayOneShot(reload1);
					yield return new WaitForSeconds(0.95f);
					audio.PlayOneShot(reload2);
					clipFull.active = true;
					isBusy=false;
				
					ammo = 30;
					UpdateClip();
					}
					
				// This tutorial update runs even when the busy check skipped the reload; with
				// nothing chambered the tutorial goes back to step 1, otherwise to step 3.
				if (chambered == false)
					{
					tutorialStep=1;
					tutorialText.texture = tutorialStep1;
					if (isTutorialOn == true){StartCoroutine (AnimateArrow());}
					}
				else
					{
					tutorialStep = 3;
					firstBulletFired = false;
	    			tutorialText.texture = tutorialStep3;
	    			Vector3 triggerHintPosition = TutorialTrigger.transform.position;
	    			if (viewNormal == true){
	    									triggerHintPosition.x = .33f;}
	    				else
	    				{triggerHintPosition.x = .575f;}
	    			TutorialTrigger.transform.position = triggerHintPosition;
	    			if (isTutorialOn == true){TutorialTrigger.enabled = true;}	
					}
			    }
			    
			    
			    /// <summary>
			    /// After 0.5 s the clip-appear animation plays and the new magazine is marked as
			    /// needing guiding; ammo is refilled only when SlideTouch detects the insertion.
			    /// </summary>
			    public IEnumerator GetNewAmmo()
				    	
		   			{//Resupply ammo. 
		   			gettingAmmo = true;
		   			audio.PlayOneShot(reload3);
		   			clipIndicator.enabled = true;
		   			yield return new WaitForSeconds(.5f);
		   			gunBody.animation.Play("ClipAppear");
		   			newAmmoOnScreen = true;
		   			ammoNeedsGuiding = true;
		   			gettingAmmo = false;

		   			}
			   	/// <summary>
			   	/// Refills to 30 at once and plays the animation that matches topLock; nothing
			   	/// follows the 0.3 s wait.
			   	/// </summary>
			   	public IEnumerator Bump()
		   			{//Resupply ammo. 
		   			ammo = 30;
						UpdateClip();
						audio.PlayOneShot(reload3);
						Debug.Log("Bumped");
						if (topLock == false)
							{gunBody.animation.Rewind("Bump");
							gunBody.animation.Play("Bump");
							}
						if (topLock == true)
							{gunBody.animation.Rewind("BumpToplock");
							gunBody.animation.Play("BumpToplock");
							}
						yield return new WaitForSeconds(.3f);
		   			}		   			
			    public void CheckColliders()//Searches for colliders under the touch. Also used for changing levers and ejecting the magazine to avoid needing to use the eject button
			    {if (isFiring==false)
				    {
				    // Casts from the main camera through the touch point, up to 5 units, and
				    // dispatches on the hit collider's name; while isFiring is set, none of these
				    // controls react.
				    Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				    RaycastHit hit;
				    
				    if (Physics.Raycast (ray, out hit,5)) {
				        
				        Transform tempTransform = hit.transform as Transform;
				        
				        //Detect Triggers and check how long they have been held down
				        
				        if (hit.collider.name == "TriggerControl")
				       		{  triggerHeldDown=true;
				       			cameraControlScript.SetNavigate(false);
				       			if (autoFireHold == false)
									{
								    currentTapReference = triggerTapReference;	
									}
				       			if (isBusy==false)
				       			{
				       			if (chambered==true)
				       					{if(leverPosition!=1)
											{FireGun();
											if (leverPosition==4|leverPosition==2)
												{
												StartCoroutine(ConstantFireTimer());
												}
												
											if (ammo==0)
												{chambered=false;}
											if (ammo>0)
							    				{ammo=ammo-1;
							    				UpdateClip();
							    				}
											if ((unlimitedAmmo == true)&&(needsBump == true))
												{chambered=false;
												}
											StartCoroutine(triggerHold());
											}
				       					else
											{Debug.Log("Not Chambered");
											audio.PlayOneShot(emptyClick);
											}
				       					}
				       			else 
				       					{Debug.Log("Not Chambered");
										audio.PlayOneShot(emptyClick);
										}
				       			}
				       		
				       		}
				       		
				       	// Each step hides the previous lever model and shows the next; positions 2
				       	// and 4 both show the auto model.
				       	if (hit.collider.name == "LeverControl")
				       		{float currentPosition;
				       		currentPosition=leverPosition;
				       			if (currentPosition == 1)	//Safe Lever Start Position - After Switch Becomes position 2
				       				{
				       					leverSafe.renderer.enabled = false;
						       			leverAuto.renderer.enabled = true;
						       			audio.PlayOneShot(menuSound1);
						       			leverPosition = 2;
				       				}
				       			else if (currentPosition == 2)	//Auto Lever Start Position - After Switch Becomes position 3
				       				{
				       					leverAuto.renderer.enabled = false;
						       			leverSemi.renderer.enabled = true;
						       			audio.PlayOneShot(menuSound1);
						       			leverPosition = 3;
				       				}
				       			else if (currentPosition == 3)	//Semi Lever Start Position - After Switch Becomes position 4
				       				{
				       					leverSemi.renderer.enabled = false;
						       			leverAuto.renderer.enabled = true;
						       			audio.PlayOneShot(menuSound1);
						       			leverPosition = 4;
				       				}
				       			else if (currentPosition == 4)	//Auto Lever Start Position - After Switch Becomes position 1
				       				{
				       					leverAuto.renderer.enabled = false;
						       			leverSafe.renderer.enabled = true;
						       			audio.PlayOneShot(menuSound1);
						       			leverPosition = 1;
				       				}
				       		}
				       		
				       		if (hit.collider.name == "MagazineReleaseControl")
				       			{
				       			StartCoroutine(Reload());
				       			}

				    	}
				   	}
				}
				
				/// <summary>
				/// With ammo at 0 this shot uses the last chambered round, so the tutorial moves to
				/// step 4; the first shot after loading hides the trigger hint.
				/// </summary>
				public void FireGun()
					{
					if (ammo == 0)
						{tutorialStep=4;
						tutorialText.texture = tutorialStep4;
						}
					if (firstBulletFired == false)
						{firstBulletFired = true;
						TutorialTrigger.enabled = false;}
						gunBody.animation.Rewind("Fire");
						gunBody.animation.Play("Fire");	
						StartCoroutine(EjectShell());
		  				Flash();}
		  
		/// <summary>
		/// Uses the eight shell objects as a ring. The wait is .6 + ref/10, so shell 1 lands after
		/// 0.7 s and shell 8 after 1.4 s. The index then advances as ref%8+1, so 8 wraps to 1 and 3
		/// becomes 4.
		/// </summary>
		public IEnumerator EjectShell()
			{//plays individual animation for a 30 ammo clip. Uses anim animation clip that varies in speed.
			GameObject ejectedShell = null;

			switch	(ejectShellReference)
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
			
			// Integer Random.Range excludes its upper bound, so this picks 0 or 1, choosing the
			// slow or the fast spin.
			int randomShellSpeed = Random.Range(0,2);
			if (randomShellSpeed==0)
				{StartCoroutine(ShellSpinSlow(ejectedShell));
				}
			if (randomShellSpeed==1)
			 	{StartCoroutine(ShellSpinFast(ejectedShell));
			 	}
			 	
			 //Timer for shell ejecion to when it it hits the ground
				 float waitTime = .6f + ejectShellReference/10f; //Shells at the top of the queue will be waiting in the air a little longer
				 
				 ejectShellReference = ejectShellReference%8;
				 ejectShellReference = ejectShellReference+1;
			 
			 //Timer for when the empty sound effect is triggered
				yield return new WaitForSeconds(waitTime);
				// After the landing wait, the next pooled shell source is restarted, and the index
				// wraps at the array length.
				shellSoundMaker[shellSoundEmitter].Stop();
				shellSoundMaker[shellSoundEmitter].Play();
				shellSoundEmitter = shellSoundEmitter +1;
				if (shellSoundEmitter == shellSoundMaker.Length)
					{shellSoundEmitter = 0;
					}
			}
			  
			/// <summary>
			/// Picks a bullet object with the same ejectShellReference ring that shells use, and
			/// advances that ring; the landing sound is a single PlayOneShot of shellEmpty.
			/// </summary>
			public IEnumerator EjectBullet()
			{//plays individual animation for a 30 ammo clip. Uses anim animation clip that varies in speed.
				GameObject ejectedShell = null;
				
				switch	(ejectShellReference)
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
				if (randomShellSpeed==0)
					{StartCoroutine(ShellSpinSlow(ejectedShell));
					}
				if (randomShellSpeed==1)
				 	{StartCoroutine(ShellSpinFast(ejectedShell));
				 	}
				 	
				 //Timer for shell ejecion to when it it hits the ground
				 float waitTime = .6f + ejectShellReference/10f; //Shells at the top of the queue will be waiting in the air a little longer
				 
				 ejectShellReference = ejectShellReference%8;
				 ejectShellReference = ejectShellReference+1;
				 //Timer for when the empty sound effect is triggered
					yield return new WaitForSeconds(waitTime);
					audio.PlayOneShot (shellEmpty);
			}

			/// <summary>
			/// Animates a sprite sheet through texture offsets: columns step by 1/8 in x and rows
			/// by 1/16 in y. Two passes over 7 columns and 4 rows give 56 frames; at a .016 delay
			/// that is about 0.9 s after the first 0.02 s.
			/// </summary>
			public IEnumerator ShellSpinSlow (GameObject shell)
				{
				yield return new WaitForSeconds(0.02f);
	   			for (int i1 = 1; i1 <8; i1+=1)
		  			{
					shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(.125f * i1, 0));
		    		yield return new WaitForSeconds(animationFrameTime);
		    		shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(.125f * i1, -.0625f));
		    		yield return new WaitForSeconds(animationFrameTime);
		    		shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(.125f * i1, -.125f));
		    		yield return new WaitForSeconds(animationFrameTime);
		    		shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(.125f * i1, -.1875f));
		    		yield return new WaitForSeconds(animationFrameTime);
		    		}
		    	for (int i = 1; i <8; i+=1)
	  		  		{
			    	
					shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(.125f * i, -.25f));
		    		yield return new WaitForSeconds(animationFrameTime);
		    		shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(.125f * i, -.3125f));
		    		yield return new WaitForSeconds(animationFrameTime);
		    		shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(.125f * i, -.375f));
		    		yield return new WaitForSeconds(animationFrameTime);
		    		shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(.125f * i, -.4375f));
		    		yield return new WaitForSeconds(animationFrameTime);
		    		}
				}
				
			/// <summary>
			/// Uses every other row (0, -.125, -.25, -.375), which gives 28 frames per pass, and
			/// runs two passes, so the total is also 56 frames.
			/// </summary>
			public IEnumerator ShellSpinFast (GameObject shell)
				{
				for (int i_TwiceThruBecauseFasterSpinMeansMovingThroughQueueQuicker = 0; i_TwiceThruBecauseFasterSpinMeansMovingThroughQueueQuicker <2; i_TwiceThruBecauseFasterSpinMeansMovingThroughQueueQuicker+=1)
		 		 	{
			    	for (int i = 1; i <8; i+=1)
		  			{
					shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(.125f * i, 0));
		    		yield return new WaitForSeconds(animationFrameTime);
		    		shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(.125f * i, -.125f));
		    		yield return new WaitForSeconds(animationFrameTime);
		    		}
		    		
		    	for (int i2 = 1; i2 <8; i2+=1)
	  		  		{
			    	
					shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(.125f * i2, -.25f));
		    		yield return new WaitForSeconds(animationFrameTime);
		    		shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(.125f * i2, -.375f));
		    		yield return new WaitForSeconds(animationFrameTime);
		    		}
		    	}	
				}
				
/// <summary>
/// Maps ammo 0 to 30 onto the matching indicator texture; any other value leaves the indicator
/// unchanged.
/// </summary>
public void UpdateClip()
	{
	
	   switch (ammo)
	   {
	    case 0:
	        clipIndicator.texture = ammo0;
	    break;
	    
	    case 1:
	        clipIndicator.texture = ammo1;
	    	// With unlimited ammo, reaching 1 resets the count to 30 while the indicator still
	    	// shows the 1 texture, so the next shot shows 29 and the magazine never runs dry.
	    	if (unlimitedAmmo == true)
	    		{ammo=30;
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
	   /// Shows the muzzle flash, restarts its animation from frame 0 and plays the next pooled
	   /// gunshot source, wrapping at the pool length.
	   /// </summary>
	   public void Flash()
		   {
			newMuzzleFlash.active = true;
		   	
		   newMuzzleAnimationScript.animationIndex = 0;
		   soundMaker[soundEmitter].Stop();
		   soundMaker[soundEmitter].Play();
		   soundEmitter = soundEmitter +1;
		   if (soundEmitter == soundMaker.Length)
		   	{soundEmitter = 0;
		   	}
		   }
	
		   	
		/// <summary>
		/// Keeps isFiring set for 0.2 s of scaled time, which blocks press-fired shots, shakes and
		/// collider checks.
		/// </summary>
		public IEnumerator triggerHold()
			{isFiring = true;
			yield return new WaitForSeconds(.2f);
			isFiring = false;
			}
				
			public void CheckSlide()
			
				{
		    	}

	 			public void ToggleFilteredTexture()
				{
				}

/// <summary>
/// Runs every held frame. It drags the slide by how far the touch has moved along x since the grab,
/// and drags the magazine using scaled offsets from the point where it was first touched.
/// </summary>
public IEnumerator SlideTouch()
	{ 
		     Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		     RaycastHit hit;
		
		     if (Physics.Raycast (ray, out hit,5)) {

		     if (hit.collider.name == "SlideControl")
				      
				       {
				       		cameraControlScript.SetNavigate(false);

							if (slideOffsetCalc==false)
								{slideOffset = hit.point.x;
								slideOffsetCalc = true;
								}
								
							// Example: with a return position of 0.02, a grab at 0.10 and the
							// finger now at 0.05, slideCalc is 0.02 + 0.05 - 0.10 = -0.03.
							slideCalc = slideReturnPosition + hit.point.x-slideOffset;
								
							// The slide moves only inside the open range from -.0897 to its return
							// position; Update does the final snap once it passes -.0894.
							if ((slideCalc > -.0897f)&&(slideCalc < slideReturnPosition ))
					        	{
					        	Vector3 slidePosition = slide.transform.position;
					        	slidePosition.x = slideCalc;
					        	slide.transform.position = slidePosition;
					        	}

							userSliding = true;	
				       }	
				       
				    if (hit.collider.name == "MagazineControl")
						   {if (zoomedIn == false)
						   		{
						   		// On the first frame of a magazine drag, the start point is
						   		// recorded, other colliders are switched off and the collider is
						   		// enlarged so the finger stays on it.
						   		if (ammoControlTouched == false)
						   			{ammoControlTouched = true;
						   			ammoControlOriginalPosition = hit.point.y;
						   			ammoControlOriginalPositionX = hit.point.x;
						   			otherColliders.SetActiveRecursively(false);
						   			if (newAmmoOnScreen == true)
						   				{newAmmoTouchedOnce = true;}
						   			magazineBoxCollider.size = new Vector3(0.3f,.3f,0.05f);
						   			}
						   		ammoControlCurrentPosition = hit.point.y;
						   		ammoControlCurrentPositionX = hit.point.x;
						   		// Touch movement is scaled by 10 and x is mirrored; a 0.03
						   		// downward move gives an offset of -0.3.
						   		ammoControlOffset = (ammoControlCurrentPosition-ammoControlOriginalPosition)*10;
						   		ammoControlOffsetX = (ammoControlCurrentPositionX-ammoControlOriginalPositionX)*-10;
						   		if((ammoAttached)==true)
						   			{//Cosmetic
						   			if (ammoControlOffset<=0)
						   			{Vector3 cratePosition = ammoTransform.localPosition;
						   			cratePosition.y=ammoCrateReturnPosition+ammoControlOffset; //Move the crate away from the magazine well
						   			ammoTransform.localPosition = cratePosition;
						   			}//Gameplay
					   				// Past an offset of -0.25, which is a 0.025 downward move, the
					   				// magazine detaches and its rounds are lost, while any
					   				// chambered round stays.
					   				if((ammoControlOffset< -0.25f)&&((ammoAttached)==true))
					   					{
					   				    	ammoAttached=false;
					   				    	ammo=0;
					   			    		audio.PlayOneShot(reload1);
					   				     	}
						   			}
						   			
						   		else
						   			{//Move the crate/mag away from the gun
						   			if(ammoOnscreen==true)
						   				{
						   				Vector3 cratePosition = ammoTransform.localPosition;
					   					cratePosition.y=ammoCrateReturnPosition+ammoControlOffset; //Move the crate away from the magazine well
					   					ammoTransform.localPosition = cratePosition;
						   				}
						   			if(newAmmoOnScreen==true)
						   				{ammoTransform.localPosition = newAmmoReturnPosition + new Vector3(ammoControlOffsetX,ammoControlOffset,0);
							   			Vector3 ammoAngles = ammoTransform.localEulerAngles;
							   			ammoAngles.z = (ammoTransform.localPosition.y + .7f) * 10;
							   			ammoTransform.localEulerAngles = ammoAngles;
							   			Vector3 ammoPosition = ammoTransform.localPosition;
							   			// Insertion happens when the magazine's local position
							   			// falls inside x -2.63 to -1.44 and y -1.37 to -.73; this
							   			// refills to 30 and resets every magazine flag.
							   			if ((ammoPosition.x > -2.63f)&&(ammoPosition.x < -1.44f)&&(ammoPosition.y < -.73f)&&(ammoPosition.y > -1.37f)&&((ammoAttached)==false)) //If the clip has hit the alignment device
							   				{audio.PlayOneShot(reload2);
							   				gunBody.animation.Play("InsertClip");
							   				ammo = 30;
											UpdateClip();
									   		ammoAttached = true;
									   		ammoOnscreen = true;
									   		newAmmoOnScreen = false;
									   		ammoNeedsGuiding = false;
									   		newAmmoTouchedOnce = false;
									   		yield return new WaitForSeconds(.5f);
									   		}
						   				}
						   			}
						   		}
						   }
				      }
				}
			}
