/*
 * Runs an interactive M203 grenade launcher scene. Update reads mouse-button input and hands taps
 * to hit-test handlers for the on-screen GUI buttons. Held drags are raycast onto named colliders
 * to move the grenade slide, the sights and the trigger. A round goes through a fixed cycle: drag
 * the slide fully open, tap reload to chamber a grenade, drag the slide closed, then fire with the
 * trigger, the fire button or a device shake. Public flags such as isBusy, isFiring, zooming and
 * movingToOtherSide are set and cleared by coroutines so that actions do not overlap.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class M203Constructor : MonoBehaviour {
	// Gun Components
	public bool hasBaseWeaponPack=false;
	public GameObject gunBody;
	public GameObject trigger;
	public GameObject grenadeTubeFront;
	public GameObject grenadeTubeBack;
	public GameObject grenadeTubeFrontOtherSide;
	public GameObject grenadeTubeBackOtherSide;
	public GameObject grenadeLoad;
	public GameObject grenadeLoadOtherSide;
	public GameObject sights;
	public GameObject sightsOtherSide;
	public GameObject grenadeLoadSmoke;
	public GameObject grenadeLoadSmokeOtherSide;
	public GameObject gunBack;
	public GameObject rigidBricks;
	public GameObject rigidWood;
	public GameObject newMuzzleFlash;
	public GameObject FireGrenadePrefab;
	public Transform fireGrenadeParent;
	public GameObject FireGrenadeSmokePrefab;
	public GameObject fireGrenadeLarge;
	public BoxCollider grenadeBounceCollider;
	public Transform explosionMarkTransform;
	public GameObject explosionMark;
	
	public Camera mainCamera;
	
	// Touch
	private Vector3 fingerPos;
	/// <summary>
	/// Stays false until the first button release, which only sets it. Until then Update ignores
	/// presses, drags and the Escape and Menu keys, so that first release is never handled as a
	/// tap.
	/// </summary>
	public bool firstTouch=false;

	// GUI Objects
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
	
	public GUITexture followIndicator;
	public Texture2D followYES;
	public Texture2D followNO;
	
	public GUITexture grenadeTypeIndicator;
	public Texture2D grenadeSmokeTexture;
	public Texture2D grenadeExplosiveTexture;
	
	// GUI Tutorial Objects
	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	public Texture2D tutorialStep5;
	public GUITexture TutorialArrow;
	public GUITexture	TutorialHammer;
	public GUITexture	TutorialTrigger;
	public GUITexture	TutorialChamber;
	public GUITexture	tutorialGrenade;

	public Texture2D	slideHammer;
	public Texture2D	slideHammerReverse;

	/// <summary>
	/// Current tutorial step, from 1 to 4. It changes only in Start and in TutorialStep, and
	/// AnimateArrow keeps looping while it stays at 1 or 3.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn=false;
	public bool arrowAnimating = false;
	public bool arrow2Animating = false;
	/// <summary>
	/// Screen-space x that AnimateArrow eases the tutorial arrow toward. TutorialStep sets it for
	/// steps 1 and 3, with a different value for each view side.
	/// </summary>
	public float arrowDestination = 0.0F;
	public bool firstBulletFired = false;
	public bool skipOne = false;
	
	public GUITexture silencerAttachedGUI;
	public Texture2D silencerAttachedTexture;
	public Texture2D silencerDetachedTexture;
	
	public Transform cameraTransform;
	
	public GUITexture clipIndicator;
	
	private int downX;
	private int downY;
	private int upX;
	private int upY;
	private int mouseX;
	private int mouseY;
	
	private float touch1;
	private float touch2;
	private float touch3;
	
	// Begin Audio
	// Weapon Sounds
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
	
	// GUI Sounds
	public AudioClip menuSound1;
	public AudioClip menuSound2;
	
	public AudioClip spinChamberSound;
	public AudioClip openChamberSound;
	public AudioClip closeChamberSound;
	
	// End Audio
	// States
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	public bool isSwiping;
	public bool isFiring;
	/// <summary>
	/// True while ToggleSettings or the Reload animation is running. Shake-fire, the fire button,
	/// trigger-drag firing and the settings button are all refused while it is set.
	/// </summary>
	public bool isBusy=false;
	public bool userSliding = false;
	public bool triggerSliding = false;
	public bool chambered = true;
	public bool unlimitedAmmo;
	public bool regularThumbstick = false;
	
	public bool triggerPulledBack;
	public bool silenced;
	public bool slideHold;
	public bool isCocked;
	public bool unloadingShells = false;
	public bool slidingBullets = false;
	public bool slidingTrigger = false;
	public bool movingToOtherSide = false;
	public bool grenadeTypeNormal = true;
	public bool zooming = false;
	public bool zoomedIn = false;
	public bool zoomedOut = false;
	public bool isSlowMo = false;
	
	public bool hammerSoundHasTriggered = false;
	
	public bool needsBump = false;
	public bool topLock = false;
	/// <summary>
	/// True for the near side. ToggleOtherSide clears it, shows the mirrored "OtherSide" models and
	/// turns the camera to 180 degrees yaw.
	/// </summary>
	public bool viewNormal = true;
	/// <summary>
	/// Z offset that Update adds to originalCameraPosition. It is 0 on the near side and 3.281828
	/// on the other side, and it is held at 1.62 while the swap is in progress.
	/// </summary>
	public float viewDifferentOffset = 0.0F;
	/// <summary>
	/// Y lift of 0.175 used only halfway through a side swap, so the camera rises while the models
	/// are exchanged and then settles back to 0.
	/// </summary>
	public float viewHeightJumpOffset = 0.0F;
	
	//Variables
	public float deceleration = 0.8f;
	
	public int ammo=6;
	public int shellsInChamber=6;
	public int spentShellsInChamber=0;
	public int zoomDirection;
	public int zoomPivot;
	
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	
	public float slideOffset;
	public float slideCalc;
	public float slideReturnPosition;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	/// <summary>
	/// Set to 1 at normal speed and 0.25 in slow motion. It divides Lerp rates and multiplies
	/// WaitForSeconds times, which run on scaled time. At timeScale 0.25 a wait of 0.016 * 0.25 =
	/// 0.004 scaled seconds still lasts 0.016 real seconds.
	/// </summary>
	public float slowMoFactor;
	public float speed = 5.0f;
	
	public Vector3 swipeVector = Vector3.zero;
	/// <summary>
	/// Low-pass filtered acceleration. FixedUpdate compares it with the raw reading to detect
	/// shakes.
	/// </summary>
	public float inputAcceleration;
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	/// <summary>
	/// Time.time of the last shake that passed the threshold. It is used to ignore further shakes
	/// for 0.5 scaled seconds.
	/// </summary>
	public float lastTime;
	public float topLockOffset = 0.0F;
	/// <summary>
	/// Wait per frame in BulletSpin. It is 0.016 at start, 0.008 in slow motion and 0.020 after
	/// leaving slow motion.
	/// </summary>
	public float animationFrameTime = 0.016f;
	
	public int chamberPosition=6;
	public Vector2 originalSlideTouch;
	public Vector3 lastSlideTouch;
	public float spinTouch;
	
	public bool slideOffsetCalc;
	public bool triggerOffsetCalc;
	public Vector3 originalCameraPosition;
	
	public bool followingGrenade;
	/// <summary>
	/// X offset added to the camera target while the camera follows a launched grenade. It is 3.05
	/// on the near side and 3.5 or 4.0 on the other side, and 0 when follow mode is off.
	/// </summary>
	public float grenadeFollowOffset = 0.0F;
	public float smoothing = 25.0F;
	public bool cameraHasFollowed = false;
	/// <summary>
	/// Local position of the launch point, cached in Start. The other side uses this position
	/// shifted by -0.019 in z.
	/// </summary>
	public Vector3 fireGrenadeReturnPosition;
	/// <summary>
	/// True for 2 scaled seconds after each launch. This lets ToggleFollowMode swing the camera
	/// onto a grenade that is already in flight.
	/// </summary>
	public bool grenadeLaunched = false;
	
	/// <summary>
	/// World x of the finger at the start of a slide drag. Only the finger's movement from this
	/// point moves the slide, so grabbing the slide anywhere does not make it jump.
	/// </summary>
	public float GrenadeSlideOffset;
	public float GrenadeSlideCalc;
	public float GrenadeSlideReturnPosition;
	public float GrenadeSlideCurrentPosition;
	public bool GrenadeSlideOffsetCalc;
	
	public GameObject grenadeSlide;
	
	/// <summary>
	/// Set once the slide passes x 0.32 and snaps to 0.329, and cleared when it drops back below
	/// 0.32. Reload only loads a grenade while this is true.
	/// </summary>
	public bool grenadeSlideOpenFull;
	public bool grenadeSlideOpen;
	
	public AudioClip grenadeSlideOpenSound;
	public AudioClip grenadeSlideCloseSound;
	
	public bool grenadeChambered;
	public Transform grenadeSlideTransform;
	/// <summary>
	/// Set by Reload. It stops the grenade that was just loaded from being ejected while the open
	/// slide is still past 0.28. Closing the slide clears it, hides the loose model and resets the
	/// shell.
	/// </summary>
	public bool grenadeLockedIn;
	public bool grenadeLoadingAuto;
	/// <summary>
	/// True while the slide rests within 0.01 of its return x. A trigger tap or a shake fires only
	/// in that state.
	/// </summary>
	public bool grenadeSlideClosedFull = true;
	
	public Texture2D	grenadeStep1;
	public Texture2D	grenadeStep2;
	public Texture2D	grenadeStep3;
	public Texture2D	grenadeStep4;
	
	public bool firingGrenade;
	/// <summary>
	/// Whether the loose grenade model beside the launcher is shown. It is false while a grenade is
	/// loaded and while GetNewAmmo brings in a new one; the type and side toggles only swap models
	/// while it is true.
	/// </summary>
	public bool grenadeOnScreen = true;

	/// <summary>
	/// Index from 0 to 3 of the spent-shell model in use. FireGrenade advances it modulo 4, so 3
	/// becomes 0.
	/// </summary>
	public int grenadeShellReference;
	public GameObject spentShell1;
	public GameObject spentShell2;
	public GameObject spentShell3;
	public GameObject spentShell4;
	public GameObject unSpentShell;
	/// <summary>
	/// Set by a limited-ammo shot. PrepFireGun refuses to fire while it is true, and the slide
	/// ejection uses it to choose between a spent shell and a live round.
	/// </summary>
	public bool chamberedIsSpent;
	
	public M203CameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	
	public bool sightsTouched=false;
	public float sightsOriginal;
	public float sightsCurrent;
	/// <summary>
	/// Chooses the smoke prefab in FireGrenade. Reload sets it from the selected type; with
	/// unlimited ammo ToggleGrenadeType changes it at once.
	/// </summary>
	public bool smokeGrenadeLoaded;
	
	public Vector3 reloadColliderPosition;

	/// <summary>
	/// Before ending the analytics session on pause, the session continuation window is set to
	/// 120000 ms (two minutes); resuming starts a session again.
	/// </summary>
	public void OnApplicationPause(bool paused) 
	{
		if(paused) 
		{
            FlurryAndroid.setContinueSessionMillis(120000);
			FlurryAndroid.onEndSession();
		}	
        else
		{
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
		}
	}

	// Use this for initialization
	public void Start () {
        FlurryAndroid.onPageView();
		FlurryAndroid.logEvent("Launched Gun - M203", false);
		
		tutorialStep = 1;
		
		Screen.orientation = ScreenOrientation.Landscape;
		// Gravity of -1 on y is about a tenth of Unity's default -9.81, so launched grenades and
		// debris fall slowly.
		Physics.gravity = new Vector3(0, -1, 0);
		
        // PlayerPrefs.GetInt returns 0 for a missing key, so on a fresh install neither flag is 1
        // and the pack stays locked.
        if(PlayerPrefs.GetInt("testbaseweaponpack") == 1 || PlayerPrefs.GetInt("paidVersion") == 1)
			hasBaseWeaponPack = true;
        else
			hasBaseWeaponPack = false;

		// Every camera offset in Update and Zoom is added to this anchor, so it must be read
		// before any offset moves the camera.
		originalCameraPosition = mainCamera.transform.position;
		
		slowMoGUI.texture = fastMo2DTexture;
		ammo = 6;
		
		unlimitedAmmo = false;
		
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		
		gunBody.animation.wrapMode = WrapMode.ClampForever;
		
		// Reads the slide's current x as its closed position, so it has to run before any drag
		// moves the slide.
		cacheReturnPosition();
		cameraTransform = mainCamera.transform;
		
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		
		// GetFloat returns 0 when the key is missing, so only a stored -1 selects inverted; any
		// other value, including a first run, gives regular control.
		float thumbDirection = PlayerPrefs.GetFloat ("thumbstickDirection");

		// -1.0 = inverted, 1.0 = regular
		if(thumbDirection == -1.0f) //inverted
		{
			cameraControlScript.thumbstickDirection = -1.0f;
			thumbstickControlGUI.texture = invertedControlTexture;
			regularThumbstick = false;
		}
		else //regular
		{
			cameraControlScript.thumbstickDirection = 1.0f;
			thumbstickControlGUI.texture = regularControlTexture;
			regularThumbstick = true;
		}
		
		animationFrameTime = 0.016f;	
		
		slowMoFactor = 1;
		chambered = true;
		
		Time.timeScale = 1f; 
		slowMoFactor = 1;

		// Cached after the scene loads; ToggleOtherSide places the launch point relative to this
		// value.
		fireGrenadeReturnPosition = fireGrenadeParent.transform.localPosition;
	}

	/// <summary>
	/// triggerReturnPosition of -0.211 is the trigger's rest world x. SlideTouch measures trigger
	/// travel from it toward the firing point near -0.225.
	/// </summary>
	public void cacheReturnPosition (){
		GrenadeSlideCurrentPosition = grenadeSlide.transform.position.x;
		GrenadeSlideReturnPosition = grenadeSlide.transform.position.x;
		triggerReturnPosition = -0.211f;
	}

	/// <summary>
	/// Exponential filter: each step keeps 90% of the old estimate and adds 10% of the new reading.
	/// Gravity and slow tilting are absorbed, and what is left over is a quick jolt. Example:
	/// estimate 0, raw x jumps to 2.5, so the estimate becomes 0.25 and deltaX is 2.25.
	/// </summary>
	public void FixedUpdate(){
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
 		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
		
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
  		float deltaZ = Input.acceleration.z - myAccelerometer3;
			
		// Magnitude of the jolt vector in g, measured from the filtered baseline.
		float shake = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
		
		// A jolt of 2.2 g or more counts as a shake. lastTime is updated even when firing is
		// refused, so shaking while busy still starts a new half-second lockout. The lockout is in
		// scaled time, so in slow motion it lasts 2 real seconds.
		if (shake >= 2.2f && Time.time > lastTime + 0.5f){
		 	if(!isFiring && !isBusy && grenadeSlideClosedFull){
				FireFromButton ();
			}
			lastTime = Time.time;
		}
	}
	
	// Update is called once per frame
	public void Update () 
	{
		// Make special modifications for hand-held phones
		if(!zoomedIn)
		{
			// Moves the camera part of the way to its target each frame, with t = deltaTime * 25 /
			// slowMoFactor. At 60 fps t is about 0.42. In slow motion deltaTime shrinks by 4 and
			// dividing by 0.25 restores it; Vector3.Lerp clamps t at 1.
			if(mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset, 0, viewDifferentOffset))
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25/slowMoFactor);
		}
		else
		{
			// While zoomed in only z is eased, which keeps the x and y framing that Zoom set up.
			if(mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
			{
				float newZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25/slowMoFactor);
				Vector3 pos = cameraTransform.position;
				pos.z = newZ;
				cameraTransform.position = pos;
			}
		}
		// End special modifications

		if(Input.GetKeyUp(KeyCode.Escape) && firstTouch)
		{
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.033f;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		
		// Toggles the settings menu like the settings button, but without that button's isBusy
		// check.
		if(Input.GetKeyUp(KeyCode.Menu) && firstTouch)
		{
			audio.PlayOneShot(menuSound1);
			StartCoroutine (ToggleSettings ());
		}

		// fingerPos is read by every Check handler's HitTest, so it must be set first. Each
		// handler tests on its own, so a tap can reach several handlers if their GUI rectangles
		// overlap.
		if (Input.GetMouseButtonDown(0) && firstTouch)
		{ 
			// Get touch position
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;

			//touches detected on main game screen
			if(!isSettingsMenu)
			{
				CheckFollowMode();
				CheckTutorial();
				CheckOtherSide();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				CheckGrenadeType();
				
				// Zoomed in, the trigger is pulled by dragging in SlideTouch, so tapping it to
				// fire is only checked while not zoomed.
				if(!zoomedIn)
				{
					CheckColliders();
				}
			}
			else
			{
				if(isAccessoriesMenu)
				{
					CheckSilencer();
					CheckSettings ();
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

		// Handlers call SetNavigate(false) on press so a drag does not also move the camera.
		// Release turns navigation back on and shows the fire button as not pressed.
		if(Input.GetMouseButtonUp(0)){ 
			if(firstTouch)
			{
				// Get final touch position for swipe
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
							
				cameraControlScript.SetNavigate(true);
				GUIFireButton.texture = fireButtonInactiveGUI;

				if(!isSettingsMenu)
				{
					// The let-go volume follows slide travel: vol = clamp(-slideCalc, 0, 0.08) /
					// 0.08. For example, slideCalc -0.04 gives volume 0.5.
					if(userSliding)
					{
						float vol;
						vol = -slideCalc;
						vol = Mathf.Clamp(vol, 0, 0.08f);
						vol /= 0.08f;
						userSliding = false;
						audio.PlayOneShot(letGo, vol);
						
						topLock = false;
						topLockOffset = 0;
						// A rack that reached the hammer sound chambers a round, taking one from
						// ammo if any is left; otherwise it leaves the gun unchambered.
						if(hammerSoundHasTriggered)
						{
							if(ammo == 0)
							{
								chambered = false;
							}
							
							if(ammo > 0)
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
					
					// Snaps the trigger back to its rest local x and clears triggerPulledBack so
					// that the next pull can fire again.
					if(slidingTrigger)
					{
						triggerOffsetCalc = false;
						triggerPulledBack = false;

						trigger.transform.localPosition = new Vector3(-0.9775366f, trigger.transform.localPosition.y, trigger.transform.localPosition.z);
						slidingTrigger = false;
					}
					
					// Ends the slide drag and records where the slide now sits. The next drag then
					// starts from there instead of from the closed position.
					GrenadeSlideOffsetCalc = false;
					GrenadeSlideCurrentPosition = grenadeSlide.transform.position.x;
					
					// Records the sights' current angle in the same way, as the starting point for
					// the next sights drag.
					sightsTouched = false;
					sightsCurrent = sights.transform.localEulerAngles.z;
					
					// Restores the ClampForever wrap mode that SlideTouch changes to Once during a
					// trigger drag.
					gunBody.animation.wrapMode = WrapMode.ClampForever;
				} 
			}
			else
			{
				firstTouch = true;
			}
		}

		// While the button is held, SlideTouch raycasts every frame so the slide, sights and
		// trigger follow the finger.
		if(Input.GetMouseButton(0) && firstTouch){
			// Get mouse position
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
		
			if(!isSettingsMenu)
			{
				SlideTouch ();
			}
		}
	}
	
	/// <summary>
	/// Leaves the scene the same way as the Escape key, resetting time settings before loading.
	/// </summary>
	public void CheckBackToGunSelection()
	{
		if(GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			Time.fixedDeltaTime = 0.033f;
			Time.timeScale = 1f;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}
	
	/// <summary>
	/// Zoom taps are ignored while a zoom animation is running or while the camera is following a
	/// grenade, because both move the same camera.
	/// </summary>
	public void CheckZoom()
	{
		// first determine if the user tapped the zoom button
		if(GUIZoomButton.guiTexture.HitTest(fingerPos))
		{
			if (!zooming && !cameraHasFollowed)
			{
				StartCoroutine(Zoom());
				cameraControlScript.SetNavigate(false);
			}
			else
			{
				Debug.Log("ignored Zoom Command");
			}
		}
	}
	
	/// <summary>
	/// Three-state zoom. From zoomedOut it returns to normal FOV 18.25. From zoomedIn it goes to
	/// wide FOV 27.75 if silenced, otherwise to 18.25. From neither it zooms in to FOV 9.175. Each
	/// loop changes FOV by 1 per 0.016 real seconds and then snaps to the exact final value.
	/// </summary>
	public IEnumerator Zoom()
	{			
		if(zoomedOut)
		{
			zooming = true;
			zoomedOut = false;
			cameraControlScript.zoomedOut = false;
			GUIZoomButton.texture = zoomButtonInactiveGUI;
			
			if(silenced) // flash the screen
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());	
			}

			// FOV steps through 27.75, 26.75 and so on down to 19.75 (nine frames), and the line
			// after the loop sets 18.25.
			for (float i = 27.75f; i > 19; i--)
			{			
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25/slowMoFactor);
				yield return new WaitForSeconds (0.016f * slowMoFactor);	
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		}
		else if(zoomedIn)
		{
			if(silenced)
			{		
				zooming = true;
				zoomedIn = false;
				zoomedOut = true;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.zoomedOut = true;
				
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				
				GUIZoomButton.texture = zoomButtonInactiveGUI;
				
				// Steps through the whole numbers 9 to 26 and then sets 27.75, the wide view used
				// with the silencer.
				for (int i = 9; i < 27; i++)
				{
					mainCamera.fieldOfView = i;
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, 0.0f, 0.0f), Time.deltaTime * 25/slowMoFactor);
					yield return new WaitForSeconds (0.016f * slowMoFactor);		
				}
				
				mainCamera.fieldOfView = 27.75f;
				zooming = false;
			}
			else
			{
				zooming = true;
				zoomedIn = false;
				
				cameraControlScript.zoomedIn = false;
				
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				
				GUIZoomButton.texture = zoomButtonInactiveGUI;
				
				for (int i = 9; i < 18; i++)
				{
					mainCamera.fieldOfView = i;
					yield return new WaitForSeconds (0.016f * slowMoFactor);		
				}
				
				mainCamera.fieldOfView = 18.25f;
				zooming = false;
			}
		}
		else
		{
			// The tutorial is turned off before zooming in.
			if(isTutorialOn)
			{
				ToggleTutorialObjects();
			}
			
			zooming = true;
			
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			
			GUIZoomButton.texture = zoomButtonActiveGUI;
			

				// Steps 18.2, 17.2 and so on to 10.2 while easing the camera to the sight offset,
				// then sets 9.175.
				for (float i = 18.2f; i > 10; i--)
				{
					mainCamera.fieldOfView = i;
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.1508349f, 0.0263364f, viewDifferentOffset), Time.deltaTime * 25/slowMoFactor);
					yield return new WaitForSeconds (0.016f * slowMoFactor);		
				}
			
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}
	}
	
	/// <summary>
	/// Goes from normal FOV 18.25 to the wide 27.75 view: the loop covers 18.25 to 26.25 one step
	/// at a time, then sets the end value.
	/// </summary>
	public IEnumerator SilencerZoom()
	{
			zooming = true;
			zoomedIn = false;
			zoomedOut = true;
			cameraControlScript.zoomedIn = false;
			cameraControlScript.zoomedOut = true;
			
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
			
			for (float i = 18.25f; i < 27; i++)
			{
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, 0.0f, 0.0f), Time.deltaTime * 25);
				yield return new WaitForSeconds (0.016f * slowMoFactor);		
			}
			
			mainCamera.fieldOfView = 27.75f;
			zooming = false;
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
	/// Toggles between timeScale 1 and 0.25. Audio pitch, the muzzle animation, the touchpad factor
	/// and camera speed are changed together so that they match the chosen speed.
	/// </summary>
	public void SlowMo()
	{
		if(isSlowMo)
		{
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.texture = fastMo2DTexture;
			audio.pitch = 1;
			Time.timeScale = 1f; 
			slowMoFactor = 1;
			cameraControlScript.speed = 1;
			animationFrameTime = 0.020f;
			
			Time.fixedDeltaTime = 0.033f;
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
			
			Time.fixedDeltaTime = 0.016f;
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
	/// Turning unlimited ammo on refills ammo to 6 and clears chamberedIsSpent, so the loaded
	/// grenade can fire again. FireGrenade never marks it spent while this mode is on.
	/// </summary>
	public void LimitAmmo()
	{
		if(unlimitedAmmo)
		{
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.texture = limitedAmmoTexture;
			
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			chamberedIsSpent = false;
			unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
			ammo = 6;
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
		/// Stores -1 or 1 under "thumbstickDirection", which Start reads back in later sessions.
		/// </summary>
		public void SetThumbstick()
	{
		if(regularThumbstick)
		{
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1.0f);
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.texture = invertedControlTexture;
			
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1.0f);
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.texture = regularControlTexture;
		}
	}
	
	
	
	public void CheckAccessories()
	{

	}

	/// <summary>
	/// Replaces the settings panel with the accessories panel. While isAccessoriesMenu is set,
	/// Update sends taps to the accessory handlers.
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
		silencerAttachedGUI.enabled = true;
	}
	
	public void CheckSilencer()
	{
	}
	
	public void ToggleSilencer()
	{
	}
	
	/// <summary>
	/// Eases the camera back to originalCameraPosition over 31 steps, each using the Lerp factor
	/// deltaTime * 25.
	/// </summary>
	public IEnumerator ReturnCamera()
	{
		for (int i = 1; i < 32; i++)
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
			yield return new WaitForSeconds (0.016f * slowMoFactor);
		}
	}
	
	public void CheckGrenadeType()
	{
		if(grenadeTypeIndicator.guiTexture.HitTest(fingerPos))
		{
			ToggleGrenadeType();
		}
	}
	
	/// <summary>
	/// With limited ammo the new type only takes effect at the next Reload. With unlimited ammo
	/// smokeGrenadeLoaded is changed at once. If the loose grenade is showing, it is swapped on the
	/// current side.
	/// </summary>
	public void ToggleGrenadeType()
	{
		if(grenadeTypeNormal)
		{
			grenadeTypeNormal = false;
			
			if(unlimitedAmmo)
			{
				smokeGrenadeLoaded = true;
				chamberedIsSpent = false;
			}
			grenadeTypeIndicator.texture = grenadeSmokeTexture;
			audio.PlayOneShot(menuSound1);
			
			if(grenadeOnScreen)
			{
				grenadeLoad.renderer.enabled = false;
				grenadeLoadOtherSide.renderer.enabled = false;
				
				if(viewNormal)
				{
					grenadeLoad.animation.Play("Appear");
					grenadeLoadSmoke.renderer.enabled = true;
					
				}
				else
				{
					grenadeLoadOtherSide.animation.Play("Appear");
					grenadeLoadSmokeOtherSide.renderer.enabled = true;
				}
			}
		}
		else
		{
			grenadeTypeNormal = true;
			grenadeTypeIndicator.texture = grenadeExplosiveTexture;
			audio.PlayOneShot(menuSound2);
			
			if(unlimitedAmmo)
			{
				smokeGrenadeLoaded = false;
				chamberedIsSpent = false;
			}
			
			if(grenadeOnScreen)
			{
				grenadeLoadSmoke.renderer.enabled = false;
				grenadeLoadSmokeOtherSide.renderer.enabled = false;
				
				if(viewNormal)
				{
					grenadeLoad.animation.Play("Appear");
					grenadeLoad.renderer.enabled = true;
				}
				else
				{
					grenadeLoadOtherSide.animation.Play("Appear");
					grenadeLoadOtherSide.renderer.enabled = true;
				}
			}
		}
	}
	
	public void CheckFollowMode()
	{
		if(followIndicator.guiTexture.HitTest(fingerPos))
		{
			ToggleFollowMode();
		}
	}
	
	/// <summary>
	/// Turning follow mode off resets the wood pieces every time. The bricks are reset only if the
	/// camera had actually followed a shot. The camera yaw is then set to 0 or 180 to match the
	/// current side.
	/// </summary>
	public void ToggleFollowMode()
	{
		if(followingGrenade)
		{
			followingGrenade = false;
			grenadeFollowOffset = 0.0f;

			if(cameraHasFollowed)
			{
				// Making every brick kinematic stops physics from moving them, so the "Rebuild"
				// animation alone controls their positions.
				Component[] brickBodies = rigidBricks.GetComponentsInChildren(typeof(Rigidbody));
				for (int i=0; i<brickBodies.Length; i++) // set all rigidbodies to be immobile
				{
					(brickBodies[i] as Rigidbody).isKinematic = true;
				}
				rigidBricks.animation.Play("Rebuild");
				
				if(isTutorialOn)
				{
					tutorialText.enabled = true;
				}

				TutorialStep(1);
			}
			
			rigidWood.animation.Play("Rebuild");
			
			// Each wood piece gets all its connections back and its hit count reset. Single pieces
			// are moved back under rigidWood; multi-piece ones keep their current parent.
			Component[] woodScripts = rigidWood.GetComponentsInChildren(typeof(RigiWoodScript));
			Component[] woodBodies = rigidWood.GetComponentsInChildren(typeof(Rigidbody));
			
			for (int i = 0; i < woodScripts.Length; i++)
			{
				RigiWoodScript woodScript = woodScripts[i] as RigiWoodScript;
				
				for(int j = 0; j < woodScript.connectionStatus.Length; j++)
					woodScript.connectionStatus[j] = true;
				
				woodScript.hasBrokenAway = false;
				woodScript.hasLoneConnection = false;
				woodScript.hitsOccurred = 0;

				if(!woodScript.isMultiPiece)
					woodScript.transform.parent = rigidWood.transform;
			}
			
			for (int i=0; i<woodBodies.Length; i++) // set all rigidbodies to be immobile
			{
				(woodBodies[i] as Rigidbody).isKinematic = true;
			}

			cameraHasFollowed = false;
			followIndicator.texture = followNO;
			
			if(viewNormal)
			{
				Vector3 angles = mainCamera.transform.localEulerAngles;
				angles.y = 0.0f;
				mainCamera.transform.localEulerAngles = angles;
			}
			else
			{
				Vector3 angles = mainCamera.transform.localEulerAngles;
				angles.y = 180.0f;
				mainCamera.transform.localEulerAngles = angles;
			}
			
			audio.PlayOneShot(menuSound1);
		}
		else
		{
			followingGrenade = true;
			followIndicator.texture = followYES;
			
			// The camera swings right away only if a grenade was launched in the last 2 seconds
			// and the view is not zoomed. Otherwise FireGrenade makes the swing at the next
			// launch.
			if(followingGrenade && !zoomedIn && grenadeLaunched)
			{
				cameraHasFollowed = true;
				
				if(viewNormal)
				{
					grenadeFollowOffset = 3.05f;
					Vector3 angles = mainCamera.transform.localEulerAngles;
					angles.y = 65.0f;
					mainCamera.transform.localEulerAngles = angles;
				}
				else
				{
					grenadeFollowOffset = 4.0f;
					Vector3 angles = mainCamera.transform.localEulerAngles;
					angles.y = 105.0f;
					mainCamera.transform.localEulerAngles = angles;
				}
			}
			audio.PlayOneShot(menuSound2);
		}
	}
	
	public void CheckOtherSide()
	{
		if(otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide)
		{
			StartCoroutine(ToggleOtherSide());
		}
	}
	
	/// <summary>
	/// The camera first lifts (z 1.62, y 0.175) for 0.25 * slowMoFactor scaled seconds, which is
	/// 0.25 real seconds at either speed. Then the side's models are swapped, the launch point and
	/// yaw are set, and the final offset is applied. movingToOtherSide stays set for another 0.2
	/// seconds and blocks new swaps and sights drags.
	/// </summary>
	public IEnumerator ToggleOtherSide()
	{
		movingToOtherSide = true;
		
		if(viewNormal)
		{
			viewNormal = false;
			viewDifferentOffset = 1.62f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			
			gunBack.renderer.enabled = true;
			sights.renderer.enabled = false;
			sightsOtherSide.renderer.enabled = true;
			grenadeTubeFront.renderer.enabled = false;
			grenadeTubeFrontOtherSide.renderer.enabled = true;
			grenadeTubeBack.renderer.enabled = false;
			grenadeTubeBackOtherSide.renderer.enabled = true;
			
			if(grenadeOnScreen)
			{
				if(grenadeTypeNormal)
				{
					grenadeLoad.renderer.enabled = false;
					grenadeLoadOtherSide.renderer.enabled = true;
				}
				else
				{
					grenadeLoadSmoke.renderer.enabled = false;
					grenadeLoadSmokeOtherSide.renderer.enabled = true;
				}
			}
			
			gunBody.renderer.enabled = false;
		
			// On the other side the launch point is moved -0.019 in z from its cached position.
			fireGrenadeParent.transform.localPosition = fireGrenadeReturnPosition + new Vector3(0.0f, 0.0f, -0.019f);
	
			if(isTutorialOn)
			{
				TutorialStep(tutorialStep);
			}
			
			if(!cameraHasFollowed)
			{
				Vector3 angles = mainCamera.transform.localEulerAngles;
				angles.y = 180.0f;
				mainCamera.transform.localEulerAngles = angles;
			}
			else
			{
				Vector3 angles = mainCamera.transform.localEulerAngles;
				angles.y = 105.0f;
				mainCamera.transform.localEulerAngles = angles;
				// A follow offset of 3.5 on the other side matches the value FireGrenade uses
				// there.
				grenadeFollowOffset = 3.5f;
			}
			
			viewDifferentOffset = 3.281828f;
			viewHeightJumpOffset = 0.0F;
			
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
			gunBody.renderer.enabled = true;
			sights.renderer.enabled = true;
			sightsOtherSide.renderer.enabled = false;
			grenadeTubeFront.renderer.enabled = true;
			grenadeTubeFrontOtherSide.renderer.enabled = false;
			grenadeTubeBack.renderer.enabled = true;
			grenadeTubeBackOtherSide.renderer.enabled = false;
			
			if(grenadeOnScreen)
			{
				if(grenadeTypeNormal)
				{
					grenadeLoad.renderer.enabled = true;
					grenadeLoadOtherSide.renderer.enabled = false;
				}
				else
				{
					grenadeLoadSmoke.renderer.enabled = true;
					grenadeLoadSmokeOtherSide.renderer.enabled = false;
				}
			}
			
			if(isTutorialOn)
			{
				TutorialStep(tutorialStep);
			}
			
			fireGrenadeParent.transform.localPosition = fireGrenadeReturnPosition;
			
			if(cameraHasFollowed)
			{
				grenadeFollowOffset = 3.05f;
				Vector3 angles = mainCamera.transform.localEulerAngles;
				angles.y = 65.0f;
				mainCamera.transform.localEulerAngles = angles;
			}
			else
			{
				Vector3 angles = mainCamera.transform.localEulerAngles;
				angles.y = 0.0f;
				mainCamera.transform.localEulerAngles = angles;
			}
			
			viewDifferentOffset = 0.0F;
			viewHeightJumpOffset = 0.0F;
			
			yield return new WaitForSeconds(0.2f);
			
			movingToOtherSide = false;
		}
		
	}
	
		
	
	public void CheckSettings()
	{
		if(GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
		{
			StartCoroutine (ToggleSettings());
		}
	}
	
	/// <summary>
	/// isBusy stays true until the next frame. A tap on the menu's own settings button runs
	/// CheckCloseSettings and then CheckSettings in the same Update; without the flag, the menu
	/// would close and reopen at once.
	/// </summary>
	public IEnumerator ToggleSettings()
	{
		isBusy = true;
		
		if(isSettingsMenu)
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
			
			if(isTutorialOn)
			{
				ToggleTutorialObjects();
			}
		}
		
		yield return null;
		
		isBusy = false;
	}

	
	public void CheckCloseSettings()
	{
		// && binds more tightly than ||, so this is (a tap outside the panel while the menu is
		// open and not on the gun-select button) or (any tap on the close button).
		if(!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine (ToggleSettings ());
		}
	}
	
	public void CheckTutorial()
	{
		if(GUITutorialButton.guiTexture.HitTest(fingerPos))
		{
			ToggleTutorialObjects();
		}
	}
	
	/// <summary>
	/// Turning the tutorial on switches back to normal speed and zooms out if zoomed in, then shows
	/// the current step. Turning it off fades out the helper graphics that are showing.
	/// </summary>
	public void ToggleTutorialObjects()
	{
		if(!isTutorialOn)
		{
			if(isSlowMo)
			{
				SlowMo();
			}
			
			GUITutorialButton.texture = tutorialButtonActiveGUI;
			
			isTutorialOn = true;
			tutorialText.enabled = true;
			
			
			if(!silenced)
			{
				if(zoomedIn)
				StartCoroutine(Zoom());
			}
			else
			{
				if(zoomedOut)
				{
					ToggleSilencer();
				}
				else
				{
					if(zoomedIn)
					StartCoroutine(Zoom());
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
			if(TutorialTrigger.enabled)
				StartCoroutine(FadeOut(TutorialTrigger));
			
			if(tutorialGrenade.enabled)
				StartCoroutine(FadeOut(tutorialGrenade));
			
			if(TutorialArrow.enabled)
				StartCoroutine(FadeOut(TutorialArrow));
		}
	}
	
	/// <summary>
	/// Eases the arrow's x toward arrowDestination every 0.016 seconds for as long as the step
	/// stays at 1 or 3 and the tutorial is on. If the step changes straight from 1 to 3, the same
	/// coroutine carries on into the second loop. arrowAnimating stops TutorialStep from starting a
	/// second copy.
	/// </summary>
	public IEnumerator AnimateArrow()
	{
		TutorialArrow.enabled = true;
		Transform arrowTransform = null;
		arrowTransform = TutorialArrow.transform;
		
		if(tutorialStep == 1)
		{
			arrowAnimating = true;

			while(tutorialStep == 1 && isTutorialOn)
			{
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4/slowMoFactor);
				arrowTransform.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
			}
			
			arrowAnimating = false;
		}

		if(tutorialStep == 3)
		{
			arrowAnimating = true;
			
			while(tutorialStep == 3 && isTutorialOn)
			{
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4/slowMoFactor);
				arrowTransform.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
			}
			
			arrowAnimating = false;
		}
	}

	/// <summary>
	/// The button shows as pressed even when firing is refused; the release branch of Update
	/// restores it.
	/// </summary>
	public void CheckFireButton()
	{
		if(GUIFireButton.guiTexture.HitTest(fingerPos))
		{
			if(!isBusy && !isFiring)
			{
				FireFromButton();
				cameraControlScript.SetNavigate(false);
			}
			
			GUIFireButton.texture = fireButtonActiveGUI;
		}
	}
	
	public void FireFromButton()
	{
		if(!isBusy && !isFiring)
		{
			PrepFireGun ();
		}
	}
	
	/// <summary>
	/// A pending bump takes priority over reloading and is cleared by this tap.
	/// </summary>
	public void CheckReloadButton()
	{
		if(GUIControlReload.guiTexture.HitTest(fingerPos))
		{
			if(!needsBump)
			{
				cameraControlScript.SetNavigate(false);
				StartCoroutine (Reload ());
			}
			else
			{
				needsBump=false;
				Bump();
			}
		}
	}
	
	public void HideChamber()
	{

	}
	
	public void ShowChamber()
	{

	}

	/// <summary>
	/// Loads only while the slide is fully open and nothing is chambered. isBusy holds for 0.6 *
	/// slowMoFactor scaled seconds, which is 0.6 real seconds, while "Load" plays. The smoke flag
	/// comes from the type selected at that moment, and the tutorial moves to step 3.
	/// </summary>
	public IEnumerator Reload()
	{
		if(grenadeSlideOpenFull)
		{
			if(!grenadeChambered)
			{
				if(viewNormal)
				{
					isBusy = true;
					grenadeLoad.animation.Play("Load");
					yield return new WaitForSeconds(0.6f * slowMoFactor);
					grenadeLockedIn = true;
					grenadeChambered = true;
					chamberedIsSpent = false;
					grenadeOnScreen = false;
					isBusy = false;
				}
				else
				{
					isBusy = true;
					grenadeLoadOtherSide.animation.Play("Load");
					yield return new WaitForSeconds(0.6f * slowMoFactor);
					grenadeLockedIn = true;
					grenadeChambered = true;
					chamberedIsSpent = false;
					grenadeOnScreen = false;
					isBusy = false;
				}
				
				
				
				if(grenadeTypeNormal)
				{
					smokeGrenadeLoaded = false;
				}
				else
				{
					smokeGrenadeLoaded = true;
				}
				
				TutorialStep(3);
			}
		}
	}
	
	public void Bump()
	{
	}
	
	public void CheckColliders()
	{
		if(!isFiring)
		{
			// Casts a ray up to 5 units through the pointer. A hit on "TriggerControl" fires only
			// while the slide is fully closed.
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast(ray, out hit, 5))
			{	
				Transform tapObject = hit.transform as Transform;
				
				if(hit.collider.name == "TriggerControl" && grenadeSlideClosedFull)
				{
					cameraControlScript.SetNavigate(false);
					PrepFireGun();
				} 
			}
		}
	}
	
	/// <summary>
	/// Central firing gate: a grenade must be chambered and not spent.
	/// </summary>
	public void PrepFireGun()
	{
		if(grenadeChambered && !chamberedIsSpent)
		{
			FireGun ();
		}
	}

	public void FireGun()
	{
		
		if(isTutorialOn && !firstBulletFired)
		{
			firstBulletFired = false;
			StartCoroutine(FadeOut(TutorialTrigger));
			
			if(tutorialStep == 1)
			{
				skipOne = true;
				TutorialStep(2);
			}
			
		}
		// Launches only with ammo above 0; otherwise it plays the empty click.
		if(grenadeChambered && ammo > 0)
		{
			StartCoroutine(FireGrenade());
			StartCoroutine(TriggerHold());
			isCocked = false;
			gunBody.animation.Rewind ("Fire");
			gunBody.animation.Play ("Fire");
			audio.PlayOneShot(gunShot);
		}
		else
		{
			audio.PlayOneShot(emptyClick);
		}
	}

	public IEnumerator FireGrenade()
	{
		if(!unlimitedAmmo)
		{
			// With limited ammo the round is marked spent, which blocks PrepFireGun until the
			// slide ejects it.
			chamberedIsSpent = true;
		}
		
		unSpentShell.active = false;
		
		grenadeLaunched = true;
		
		GameObject grenade = null;
		
		if(!smokeGrenadeLoaded)
			grenade = Instantiate(FireGrenadePrefab, fireGrenadeParent.position, fireGrenadeParent.rotation) as GameObject; 
		else
			grenade = Instantiate(FireGrenadeSmokePrefab, fireGrenadeParent.position, fireGrenadeParent.rotation) as GameObject; 
	
		grenade.transform.parent = fireGrenadeParent;
		
		// AddForce in the default Force mode pushes for one physics step, so the push grows with
		// fixedDeltaTime. Normal speed gives 250 * 0.033, about 8.25, and slow motion gives 500 *
		// 0.016 = 8, so doubling the force keeps the shot nearly the same. Height varies from 0 to
		// 27.5 and side from -10 to 50.
		float randomVelocityMultiplier = Random.Range(0.9f,1.1f);
		float randomHeightMultiplier = Random.Range(0.0f,2.75f);
		float randomSideMultiplier = Random.Range(-1.0f,5.0f);
		
		if(!isSlowMo)
			grenade.rigidbody.AddForce(new Vector3(250 * randomVelocityMultiplier,randomHeightMultiplier * 10, randomSideMultiplier * 10));
		else
			grenade.rigidbody.AddForce(new Vector3(500 * randomVelocityMultiplier, randomHeightMultiplier * 20, randomSideMultiplier * 20));
		
		FindBricksTrigger FindBricksScript = grenade.GetComponent(typeof(FindBricksTrigger)) as FindBricksTrigger;
	
		// When the camera is not following, the grenade's brick-finding script has physics turned
		// off.
		if(!followingGrenade)
			FindBricksScript.disablePhysics = true;
		
		// For example, a reference of 3 becomes 0, which shows spentShell1; the slide later ejects
		// the shell with this same index.
		grenadeShellReference++; //increment through the four shells loaded into the launcher...
		grenadeShellReference %= 4; //...indefinitely
		
		if(!unlimitedAmmo)
		{
			switch(grenadeShellReference)
			{
				case 0:
					spentShell1.active = true;
					break;
				case 1:
					spentShell2.active = true;
					break;
				case 2:
					spentShell3.active = true;
					break;
				case 3:
					spentShell4.active = true;
					break;
			}
		}
		// Points the camera at the grenade's flight path. If the camera does not follow, the
		// tutorial goes back to step 1 instead.
		if(followingGrenade && !zoomedIn)
		{
			tutorialText.enabled = false;
			cameraHasFollowed = true;
			
			if(viewNormal)
			{
				grenadeFollowOffset = 3.05f;
				Vector3 angles = mainCamera.transform.localEulerAngles;
				angles.y = 65.0f;
				mainCamera.transform.localEulerAngles = angles;
			}
			else
			{
				grenadeFollowOffset = 3.5f;
				Vector3 angles = mainCamera.transform.localEulerAngles;
				angles.y = 105.0f;
				mainCamera.transform.localEulerAngles = angles;
			}
		}
		else
			TutorialStep(1);
		// grenadeLaunched lasts 2 scaled seconds, which is the window in which ToggleFollowMode
		// can still catch this grenade.
		yield return new WaitForSeconds(2);
		grenadeLaunched = false;
	}
	
	public void EjectShell()
	{

	}
	
	/// <summary>
	/// Steps through a 4 × 8 grid of texture-sheet offsets in 0.125 steps: u goes 0 to -0.875 in
	/// each row, over 32 frames of 0.016 real seconds each.
	/// </summary>
	public IEnumerator ShellSpin(GameObject shell)
	{
		float j = 0;
		while(j < 4)
		{
			float i = 0;
			
			while(i > -8)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, j * 0.125f));
				yield return new WaitForSeconds(0.016f*slowMoFactor);
				i--;
			}
			
			j+=1;
		}
	}
	
	public void UpdateClip()
	{
	}

	public void Flash()
	{
		if(!silenced)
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

	public void EjectBullet()
	{
	}

	/// <summary>
	/// Two passes over 8 rows, with v going from 0.5 down to 0.0625 in steps of 0.0625. In the
	/// first pass u advances by 1 + fast columns, so fast = 1 shows 4 frames per row; the second
	/// pass always shows every other column.
	/// </summary>
	public IEnumerator BulletSpin(GameObject bullet, int fast)
	{ 
		yield return new WaitForSeconds(0.02f);
		float j = 0;
		
		while(j < 8)
		{
			float i = 0;
			
			while(i < 8)
			{
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5f + j * -0.0625f ));
				yield return new WaitForSeconds(animationFrameTime);
				i+=1 + fast;
			}
			j+=1;
		}
		
		j = 0;
		while(j < 8)
		{
			float i = 0;
			
			while(i < 8)
			{
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0.5f + j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i+=2;
			}
			j+=1;
		}
	}

	/// <summary>
	/// isFiring blocks another shot for 0.4 scaled seconds, which is 1.6 real seconds in slow
	/// motion.
	/// </summary>
	public IEnumerator TriggerHold()
	{
	  	isFiring = true;
	   	slideHold = true;
	    yield return new WaitForSeconds(0.4f);
	    isFiring = false;
	}
	
	public void CheckSlide()
	{
	}
	
	public void SetFilteredTexture(Texture2D newTexture)
	{
	}
	
	/// <summary>
	/// The slide is moved by finger travel since the drag began, clamped between its closed x and
	/// 0.329; firingGrenade freezes it. The x thresholds are checked in order: past 0.28 ejects,
	/// past 0.32 snaps fully open, leaving rest+0.01 opens, returning under rest+0.01 closes, and
	/// under 0.32 clears fully open. Example: finger moving +0.1 from a slide at x 0.2 gives 0.3,
	/// which ejects.
	/// </summary>
	public void SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = new RaycastHit();
		if (Physics.Raycast(ray, out hit, 5))
		{	
			Transform tapObject = hit.transform as Transform;
			
			if(hit.collider.name == "GrenadeSlideControl")
			{
				cameraControlScript.SetNavigate(false);
				if(!GrenadeSlideOffsetCalc)
				{
					GrenadeSlideOffset = hit.point.x;
					GrenadeSlideOffsetCalc = true;
				}
				
				GrenadeSlideCalc = GrenadeSlideCurrentPosition + (hit.point.x - GrenadeSlideOffset);
				
				if(!firingGrenade)
				{
					Vector3 slidePosition = grenadeSlideTransform.position;
					slidePosition.x = Mathf.Clamp(GrenadeSlideCalc, GrenadeSlideReturnPosition, 0.329f);
					grenadeSlideTransform.position = slidePosition;
				}
				
				// grenadeLockedIn stops a grenade that Reload just loaded from being ejected
				// straight away, since the slide is still at 0.329 when loading finishes.
				if(grenadeSlideTransform.position.x > 0.28f && grenadeChambered && !grenadeLockedIn)
				{
					if(chamberedIsSpent)
					{	
						grenadeChambered = false;
						chamberedIsSpent = false;
						
						// Ejects the shell whose model FireGrenade turned on for this same index.
						switch(grenadeShellReference)
						{
							case 0:
								spentShell1.active = true;
								spentShell1.animation.Play("Eject");
								StartCoroutine(ShellSpin(spentShell1));
								break;
							case 1:
								spentShell2.active = true;
								spentShell2.animation.Play("Eject");
								StartCoroutine (ShellSpin(spentShell2));
								break;
							case 2:
								spentShell3.active = true;
								spentShell3.animation.Play("Eject");
								StartCoroutine (ShellSpin(spentShell3));
								break;
							case 3:
								spentShell4.active = true;
								spentShell4.animation.Play("Eject");
								StartCoroutine (ShellSpin(spentShell4));
								break;
						}
					}
					else
					{
						// A round that was never fired comes out as the unspent shell model.
						grenadeChambered = false;
						chamberedIsSpent = false;
						unSpentShell.active = true;
						unSpentShell.animation.Rewind("Eject");
						unSpentShell.active = true;
						unSpentShell.animation.Play("Eject");
						StartCoroutine (ShellSpin(unSpentShell));
						
					}
					
					// GetNewAmmo brings a new loose grenade into view after 1 real second.
					StartCoroutine (GetNewAmmo());
				}
				
				if(grenadeSlideTransform.position.x > 0.32f)
				{
					// The open sound plays once when the slide first crosses 0.32. It plays again
					// only after the slide drops below 0.32 while no shot is in progress.
					if(!grenadeSlideOpen || (!grenadeSlideOpenFull && !firingGrenade))
					{
						audio.PlayOneShot(grenadeSlideOpenSound);
						grenadeSlideOpen = true;
						grenadeSlideOpenFull = true;
						Vector3 openPosition = grenadeSlide.transform.position;
						openPosition.x = 0.329f;
						grenadeSlide.transform.position = openPosition;
						if(!grenadeChambered)
						{
							TutorialStep(2);
						}
					}
				}
				
				if(grenadeSlideTransform.position.x > GrenadeSlideReturnPosition + 0.01f)
				{
					if(grenadeSlideClosedFull)
					{
						grenadeSlideClosedFull = false;
						grenadeSlideOpen = true;
						
						if(grenadeChambered)
						{
							TutorialStep(3);
						}
					}
				}
				
				// Closing runs once, when the slide comes back within 0.01 of rest. A grenade that
				// was locked in gets its loose model hidden and its shell reset, and the tutorial
				// moves to step 4 when a round is loaded.
				if(grenadeSlideTransform.position.x < GrenadeSlideReturnPosition + 0.01f)
				{
					if(grenadeSlideOpen)
					{
						Vector3 closedPosition = grenadeSlideTransform.position;
						closedPosition.x = GrenadeSlideCalc;
						grenadeSlideTransform.position = closedPosition;
						
						grenadeSlideOpen = false;
						grenadeSlideClosedFull = true;
						
						if(grenadeLockedIn)
						{ 
							HideGrenadeLoad();
						}
						
						if(grenadeLockedIn)
						{
							grenadeLockedIn = false;
							unSpentShell.animation.Play("Reset");
							unSpentShell.active = true;
						}
						
						audio.PlayOneShot(grenadeSlideCloseSound);
						
						if(grenadeChambered)
						{
							TutorialStep(4);
						}
					}
				}
				
				if(grenadeSlideTransform.position.x < 0.32f)
				{
					if(grenadeSlideOpenFull)
					{
						grenadeSlideOpenFull = false;
						
						if(!grenadeChambered)
						{
							TutorialStep(1);
						}
					}
				} 
				
			}
			
			if(hit.collider.name == "SightControl" && !movingToOtherSide)
			{
				if(!sightsTouched)
				{
					sightsTouched = true;
					sightsOriginal = hit.point.x;
				}
				
				// Rotates the sights 1200 degrees per world unit of finger travel, clamped from 0
				// to 90. Example: 0.05 units of travel gives 60 degrees.
				float sightsCalc = sightsCurrent + (hit.point.x - sightsOriginal) * 1200;
				Vector3 sightsAngles = sights.transform.localEulerAngles;
				sightsAngles.z = Mathf.Clamp(sightsCalc, 0, 90);
				sights.transform.localEulerAngles = sightsAngles;
			}
			
			
			// Dragging the trigger works only while zoomed in. The trigger moves half the finger's
			// distance from -0.211 toward -0.226. Going past -0.225 fires once, and
			// triggerPulledBack blocks another shot until release. Example: -0.03 of finger travel
			// gives -0.226, which fires but is not drawn, because the move condition needs a value
			// above -0.226.
			if(hit.collider.name == "TriggerControl" && zoomedIn)
			{
				slidingTrigger = true;
				cameraControlScript.SetNavigate(false);
				
				if(!triggerOffsetCalc)
				{
					triggerOffset = hit.point.x;
					triggerOffsetCalc = true;
				}
				
				triggerCalc = triggerReturnPosition + (hit.point.x - triggerOffset)/2;
				
				if(triggerCalc > -0.226f && triggerCalc < triggerReturnPosition)
				{
					Vector3 triggerPosition = trigger.transform.position;
					triggerPosition.x = triggerCalc;
					trigger.transform.position = triggerPosition;
				}

				if(triggerCalc < -0.225f && !triggerPulledBack)
				{ 
					triggerPulledBack = true;
					if(!isBusy)
					{
						PrepFireGun();
					}
				}
				
				triggerSliding = true;
				
				// Switches the gun's animation to play once during a trigger drag; release sets
				// ClampForever again.
				gunBody.animation.wrapMode = WrapMode.Once;
			}
		}
	}
	
	/// <summary>
	/// Hides only the loose model that matches the current side and grenade type.
	/// </summary>
	public void HideGrenadeLoad()
	{
		if(viewNormal)
		{
			if(grenadeTypeNormal)
				grenadeLoad.renderer.enabled = false;
			else
				grenadeLoadSmoke.renderer.enabled = false;
		}
		else
		{
			if(grenadeTypeNormal)
				grenadeLoadOtherSide.renderer.enabled = false;
			else
				grenadeLoadSmokeOtherSide.renderer.enabled = false;
		}
	}
	
	/// <summary>
	/// grenadeOnScreen is false for the whole delay, so the type and side toggles do not swap
	/// models partway through. After 1 * slowMoFactor scaled seconds (1 real second), the model for
	/// the current type is shown and "Appear" plays on that side's explosive model. Step 2 follows
	/// 0.6 seconds later.
	/// </summary>
	public IEnumerator GetNewAmmo()
	{
		grenadeOnScreen = false;
		yield return new WaitForSeconds(1 * slowMoFactor);
		
		if(viewNormal)
		{
			if(grenadeTypeNormal)
			{
				grenadeLoad.renderer.enabled = true;
				grenadeLoadSmoke.renderer.enabled = false;
			}
			else
			{
				grenadeLoadSmoke.renderer.enabled = true;
				grenadeLoad.renderer.enabled = false;
			}
			grenadeLoad.animation.Play("Appear");
		}
		else
		{
			if(grenadeTypeNormal)
			{
				grenadeLoadOtherSide.renderer.enabled = true;
				grenadeLoadSmokeOtherSide.renderer.enabled = false;
			}
			else
			{
				grenadeLoadSmokeOtherSide.renderer.enabled = true;
				grenadeLoadOtherSide.renderer.enabled = false;
			}
			grenadeLoadOtherSide.animation.Play("Appear");
		}
		yield return new WaitForSeconds(0.6f);
		
		TutorialStep(2);
		grenadeOnScreen = true;
	}
	
	/// <summary>
	/// Random.Range(0, 5) on ints returns 0 to 4. Only cases 0 to 2 play a sound, so about two in
	/// five spent shells are silent. Each shell after the first waits a random 0 to 0.3 seconds;
	/// the first waits 0 to 0.5.
	/// </summary>
	public IEnumerator UnloadShellSounds(int shells, int spent)
	{
		yield return new WaitForSeconds(1);
		float randomWaitTime = Random.Range(0.0f,0.5f);
		int shellReference=0;
		
		for(int i = 0; i < shells; i++)
		{
			if(spent > 0)
			{
				
				shellReference = Random.Range(0, 5);
				switch(shellReference)
				{	
					case(0):
						audio.PlayOneShot(shellEmpty);
						break;
					case(1):
						audio.PlayOneShot(shellEmpty2);
						break;
					case(2):
						audio.PlayOneShot(shellEmpty3);
						break;
				}
				spent --;
			}
			else
			{
				audio.PlayOneShot(shellFull);
			}
			yield return new WaitForSeconds(randomWaitTime);
			randomWaitTime = Random.Range(0.0f, 0.3f);
		}
	}
	
	public void SpinChamber()
	{
	}
	
	/// <summary>
	/// In slow motion the wait is 1 * 0.25 * 2 = 0.5 scaled seconds, which is 2 real seconds;
	/// otherwise it is 1 second.
	/// </summary>
	public IEnumerator ReloadHold()
	{
		if(isSlowMo)
			yield return new WaitForSeconds(1 * slowMoFactor * 2);
		else
			yield return new WaitForSeconds(1);
		
		slidingBullets = false;
	}
	
	/// <summary>
	/// The call sites give the order. Step 1 is set when the slide closes empty or the camera does
	/// not follow a shot. Step 2 comes when the slide is fully open and empty, or once new ammo
	/// appears. Step 3 comes after loading or when a loaded slide leaves rest, and step 4 once a
	/// loaded slide closes.
	/// </summary>
	public void TutorialStep(int newStep)
	{
		tutorialStep = newStep;
		
		switch(tutorialStep)
		{
			case 1:
				tutorialText.texture = grenadeStep1;
				
				if(tutorialGrenade.enabled)
					StartCoroutine(FadeOut(tutorialGrenade));
				
				// On the near side the arrow starts at 0.514 and slides to 0.8; on the other side
				// it goes from 0.38 to 0.03. Step 3 uses the same pairs in reverse.
				if(viewNormal)
				{
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.514f;
					TutorialArrow.transform.position = arrowPosition;
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = -0.2f;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.8f;
				}
				else
				{
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.38f;
					TutorialArrow.transform.position = arrowPosition;
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = 0.0f;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.03f;
				}
				
				if(isTutorialOn)
				{
					TutorialArrow.enabled = true;
					
					if(!arrowAnimating)
						StartCoroutine(AnimateArrow());
					
					if(TutorialTrigger.enabled)
						StartCoroutine(FadeOut(TutorialTrigger));
					
					if(tutorialGrenade.enabled)
						StartCoroutine(FadeOut(tutorialGrenade));
				}
				
				break;
				
			case 2:
				tutorialText.texture = grenadeStep2;
				TutorialArrow.enabled = false;
				
				if(isTutorialOn)
				{
					if(!tutorialGrenade.enabled)
						StartCoroutine (FadeIn(tutorialGrenade));
					
					if(TutorialTrigger.enabled)
						StartCoroutine(FadeOut(TutorialTrigger));
				}
				break;
				
			case 3:
				tutorialText.texture = grenadeStep3;
				
				if(viewNormal)
				{
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.8f;
					TutorialArrow.transform.position = arrowPosition;
					arrowDestination = 0.514f;
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = 0.0f;
					TutorialArrow.transform.localScale = arrowScale;
				}
				else
				{
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.03f;
					TutorialArrow.transform.position = arrowPosition;
					arrowDestination = 0.38f;
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = -0.2f;
					TutorialArrow.transform.localScale = arrowScale;
				}
			
				if(isTutorialOn)
				{
					if(!TutorialArrow.enabled)
						TutorialArrow.enabled = true;
					
					if(!arrowAnimating)
						StartCoroutine(AnimateArrow());
					
					if(tutorialGrenade.enabled)
						StartCoroutine(FadeOut(tutorialGrenade));
					
					if(TutorialTrigger.enabled)
						StartCoroutine(FadeOut(TutorialTrigger));
				}
				break;
				
			case 4:
				tutorialText.texture = grenadeStep4;
				
				if(viewNormal)
					TutorialTrigger.transform.position = new Vector3(0.338f, 0.218f, 0.0f);
				else
					TutorialTrigger.transform.position = new Vector3(0.49f, 0.218f, 0.0f);
				
				if(isTutorialOn)
				{
					if(!TutorialTrigger.enabled)
					{	
						StartCoroutine(FadeIn(TutorialTrigger));
					}
					
					if(TutorialArrow.enabled)
						StartCoroutine(FadeOut(TutorialArrow));
					
					if(tutorialGrenade.enabled)
						StartCoroutine(FadeOut(tutorialGrenade));
				}
				break;
		}
	}
	
	/// <summary>
	/// Raises alpha from 0 toward 0.5 by 0.025 each frame, about 20 frames, and then sets exactly
	/// 0.5 because the float steps can stop just short.
	/// </summary>
	public IEnumerator FadeIn(GUITexture fadeIn)
	{
		Color fadeColor = fadeIn.color;
		fadeColor.a = 0;
		fadeIn.color = fadeColor;
		fadeIn.enabled = true;
		
		for(float f = 0f; f < 0.5f; f += 0.025f)
		{
			fadeColor = fadeIn.color;
			fadeColor.a = f;
			fadeIn.color = fadeColor;
			yield return null;
		}
	
		fadeColor = fadeIn.color;
		fadeColor.a = 0.5f;
		fadeIn.color = fadeColor;
	}
	
	/// <summary>
	/// Fades alpha from 0.5 toward 0, disables the texture, and sets alpha back to 0.5 so the next
	/// enable or FadeIn starts from the usual value.
	/// </summary>
	public IEnumerator FadeOut(GUITexture fadeOut)
	{
		Color fadeColor;
		for(float f = 0.5f; f > 0; f -= 0.025f)
		{
			fadeColor = fadeOut.color;
			fadeColor.a = f;
			fadeOut.color = fadeColor;
			yield return null;
		}
		fadeOut.enabled = false;
		fadeColor = fadeOut.color;
		fadeColor.a = 0.5f;
		fadeOut.color = fadeColor;
	}

	/// <summary>
	/// Finds the camera-control and muzzle-animation components that many handlers use, so it must
	/// run before input is handled. It also hides the flash and parents it to the gun body so that
	/// it moves with the gun.
	/// </summary>
	public void Main()
	{
		cameraControlScript = mainCamera.GetComponent(typeof(M203CameraControl)) as M203CameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
		newMuzzleFlash.transform.parent = gunBody.transform;
	}

}
